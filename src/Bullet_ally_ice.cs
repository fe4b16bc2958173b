/*
 * Places an ice effect on the owner's current target, or at an offset spot when there is none,
 * plays its two child particle systems, and hides after duration seconds. SetBullet stores the
 * stat and deactivates the object, and MagicStart does the placement and starts the Finish timer.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_ice : MonoBehaviour
{
	Transform myTransform;
	private bulletStat myBulletStat = new bulletStat();
	
	public float duration = 1f;
	public int explode;
	public bool hitHigh;
	public int startPosZ;
	public int startPosY;
	
	Cha_Control script_cha;

	void Awake ()
	{
        myTransform = transform;
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	public void SetBullet (bulletStat _myStat)
	{
		myBulletStat = _myStat;
		if(myBulletStat._isEnemyBullet)
		{
			gameObject.layer = 18;
		}
		myBulletStat._jump = hitHigh;
		// explode is an int here, and any positive value sets the explode flag.
		myBulletStat._explode = explode>0;
		gameObject.SetActive(false);
	}

	public void MagicStart ()
	{
		Transform targetobj = script_cha.GetTargetObj(myBulletStat._chaIndex);
		if(targetobj)
		{
			myTransform.position = targetobj.position;
		}
		else
		{
			if(startPosY != 0)
			{
				myTransform.position += myTransform.up * startPosY;
			}
			
			if(startPosZ != 0)
			{
				if(!myBulletStat._isEnemyBullet)
					myTransform.RotateAround(-Vector3.up * 78.5f, Vector3.right, startPosZ);
				else
					myTransform.RotateAround(-Vector3.up * 78.5f, -Vector3.right, startPosZ);
			}
		}

		myTransform.GetChild(0).particleSystem.Play();
		myTransform.GetChild(1).particleSystem.Play();
		
		StartCoroutine(Finish());
	}

	IEnumerator Finish ()
	{
		yield return new WaitForSeconds(duration);
		DestroyObj();
	}

	void DestroyObj ()
	{
		gameObject.SetActive(false);
		// Hidden effects are parked at height 60.
		myTransform.position = Vector3.up*60;
	}
}
