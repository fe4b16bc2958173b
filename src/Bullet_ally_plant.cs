/*
 * Area effect parented under the Respawn-tagged object. Each time it is enabled, it shifts up by
 * startPosY, swings startPosZ degrees around the point 78.5 below the origin, and hides after
 * duration seconds. Every trigger contact reports a hit, and contact does not remove it.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_plant : MonoBehaviour
{
	Transform myTransform;
	public float duration = 1f;
	public bool hitHigh;
	private bulletStat myBulletStat = new bulletStat();
	public int startPosZ;
	public int startPosY;
	
	Cha_Control script_cha;

	void Awake ()
	{
		myTransform = transform;
		myTransform.parent = GameObject.FindWithTag("Respawn").transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	public void SetBullet (bulletStat _myStat)
	{
		myBulletStat = _myStat;
		if(myBulletStat._isEnemyBullet)
		{
			gameObject.layer = 18;
		}
		else
		{
			// Sets the layer for both sides, not only for enemy shots.
			gameObject.layer = 16;
		}
		
		// The high-hit flag comes from the hitHigh field; explode comes from the incoming stat.
		myBulletStat._jump = hitHigh;
		myBulletStat._explode = _myStat._explode;
		gameObject.SetActive(false);
	}

	void OnEnable ()
	{
		if(startPosY != 0)
		{
			// The offsets apply from wherever the object sits at enable time, so its position must
			// be reset before each activation.
			myTransform.position += myTransform.up * startPosY;
		}
		
		if(startPosZ != 0)
		{
			myTransform.RotateAround(-Vector3.up * 78.5f, Vector3.right, startPosZ);
		}
		
		StartCoroutine(Finish());
	}

	void OnTriggerEnter(Collider other)
	{
		Vector3 impactPos = Vector3.zero;
		impactPos = other.bounds.center;
		script_cha.BulletShootImpact(other.transform, impactPos, myBulletStat);
	}
	
	IEnumerator Finish ()
	{
		yield return new WaitForSeconds(duration);
		DestroyObj();
	}
	
	void DestroyObj ()
	{
		myTransform.position = Vector3.up*60;
		gameObject.SetActive(false);
	}
}
