/*
 * Arcing shot that either waits delay seconds or grows from startScale to full size, then rotates
 * around a pivot below the origin until it has turned 60 degrees. OnEnable resets the travelled
 * range and the pause, derives the arc axis from the current facing, and starts Creat. It bounces
 * off the side limits, and with penetration each contact pauses it briefly instead of ending it.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_reflect : MonoBehaviour
{
	Transform myTransform;
	public bool explode;
	public bool hitHigh;
	public bool penetration;
	public float delay;
	private bulletStat myBulletStat = new bulletStat();
	private Cha_Control script_cha;
	
	const float range = 60;
	private Vector3 axis = Vector3.right;
	/// <summary>
	/// A negative value means the shot is moving; zero or more is the countdown of a hit pause.
	/// </summary>
	float impactDelay = -1;
	float cur_range = 0f;
	Vector3 targetPos;
	public float speed = 40f;
	public int scaleSpeed = 2;
	public Vector3 startScale = new Vector3(1, 1, 0);
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	void OnEnable ()
	{
		cur_range = 0;
		impactDelay = -1;
		axis = Vector3.Cross(Vector3.up, myTransform.forward);
		StartCoroutine(Creat());
	}

    IEnumerator Creat()
    {
		if(delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		else
		{
			myTransform.localScale = startScale;
			// The exact comparison ends the loop because MoveTowards lands on the target exactly;
			// with startScale (1,1,0) and scaleSpeed 2, growing takes 0.5 s.
			while(myTransform.localScale != Vector3.one)
			{
				yield return null;
				
				myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.one, Time.deltaTime*scaleSpeed);
			}
			myTransform.localScale = Vector3.one;
		}
		
		float posY = (myTransform.position.y-1)*3f;
		posY = Mathf.Max(posY, 0f);
		Vector3 rotPos = -Vector3.up * (78.5f - posY);
		
		while(cur_range < range)
		{
			yield return null;
			// Beyond x = ±10 the orbit axis is mirrored so the shot bounces sideways; the
			// position is clamped back to the edge.
			if(myTransform.position.x > 10f)
			{
				Vector3 pos = myTransform.position;
				pos.x = 10;
				myTransform.position = pos;
				axis = Vector3.Reflect(axis, Vector3.forward);
			}
			else if(myTransform.position.x < -10f)
			{
				Vector3 pos = myTransform.position;
				pos.x = -10;
				myTransform.position = pos;
				axis = Vector3.Reflect(axis, Vector3.forward);
			}
			// Paused frames add nothing to cur_range, so hits lengthen the flight time but not the
			// arc.
			if(impactDelay < 0)
			{
				float rot = Time.deltaTime * speed;
				cur_range += rot;
				myTransform.RotateAround(rotPos, axis, rot);
			}
			else
			{
				impactDelay -= Time.deltaTime;
			}
		}
		DestroyObj();
    }
	
	public void SetBullet (bulletStat _myStat)
	{
		myBulletStat = _myStat;
		if(myBulletStat._isEnemyBullet)
		{
			gameObject.layer = 18;
		}
		myBulletStat._jump = hitHigh;
		myBulletStat._explode = explode;
		// Unlike the other shots, penetration is also copied into the stat passed to
		// BulletShootImpact.
		myBulletStat._penetration = penetration;
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		Vector3 impactPos = Vector3.zero;
		impactPos = other.bounds.center;
		script_cha.BulletShootImpact(other.transform, impactPos, myBulletStat);
		
		if(!penetration)
		{
			DestroyObj();
		}
		else
		{
			// Holds the shot still for 0.03 s after each pass-through hit.
			impactDelay = 0.03f;
		}
	}
	
	void DestroyObj ()
	{	
		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
}
