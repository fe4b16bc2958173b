/*
 * Missile that spins its child for 0.6 s after each enable, then flies an arc by rotating around a
 * point below the origin until it has turned range degrees, and then hides. OnEnable reads the
 * current facing, so the position and rotation must be set before activation. Without penetration,
 * the first contact ends the flight.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_missile : MonoBehaviour
{
	Transform myTransform;
	public bool explode;
	public bool hitHigh;
	public bool penetration;
	private bulletStat myBulletStat = new bulletStat();
	private Cha_Control script_cha;

	private const float range = 60;
	private Vector3 axis = Vector3.right;
	float cur_range = 0f;
	Vector3 targetPos;
	public float speed = 40f;
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	void OnEnable ()
	{
		cur_range = 0;
		// The axis is perpendicular to up and to forward, so the arc sweeps through the vertical
		// plane of travel.
		axis = Vector3.Cross(Vector3.up, myTransform.forward);
		StartCoroutine(Creat());
	}

    IEnumerator Creat()
	{
		float delay = 0.6f;
		int rotZ = 300;
		if(Random.Range(0, 2) == 1)
		{
			rotZ = -300;
		}
		Transform child = myTransform.GetChild(0);
		child.GetComponent<RotationAxis>().speed = rotZ;

		while(delay > 0)
		{
			yield return null;
			delay -= Time.deltaTime;
		}

		child.GetComponent<RotationAxis>().speed = rotZ*2;
		
		// A higher start raises the pivot: at y 3 it rises by 6, to 72.5 below the origin.
		float posY = (myTransform.position.y-1)*3f;
		posY = Mathf.Max(posY, 0f);
		Vector3 rotPos = -Vector3.up * (78.5f - posY);
		
		while(cur_range < range)
        {
			yield return null;
			float rot = Time.deltaTime * speed;
			
			// cur_range counts degrees turned; at speed 40 the 60-degree arc takes 1.5 s.
			cur_range += rot;
			myTransform.RotateAround(rotPos, axis, rot);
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
	}
	
	void DestroyObj ()
	{	
		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
}
