/*
 * Drives an eagle projectile that follows a knight until it is fired, then climbs to a sky point,
 * dives at a target and flies back up. SetBullet must run first. It picks a follow offset and
 * facing for the bullet's side and fetches the parent knight from Cha_Control. MagicStart then
 * sets a first target and starts FireOn. While FireOn runs, the fire flag is true and Update stops
 * its follow motion. Every trigger contact reports a hit through Cha_Control.BulletShootImpact
 * with the stored stat.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_eagle : MonoBehaviour
{
	Transform myTransform;
	public bool explode;
	public bool hitHigh;
	private bulletStat myBulletStat = new bulletStat();
	public TrailRenderer[] trail = new TrailRenderer[2];
	public int skyPosY = 21;
	public int accelSpeed = 4;
	private Cha_Control script_cha;
		
	Vector3 targetPos;
	/// <summary>
	/// True only while FireOn runs; Update skips its follow logic while it is set.
	/// </summary>
	bool fire;
	Transform myParent;
	Transform targetObj;
	Vector3 followPos;
	Vector3 forwardOg;
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	void Start ()
	{
		myTransform.GetChild(0).animation["flap"].speed = 0.6f;
	}

	void OnEnable ()
	{

	}

	public void SetBullet (bulletStat _myStat)
	{
		myBulletStat = _myStat;
		if(myBulletStat._isEnemyBullet)
		{
			gameObject.layer = 18;
			// Enemy eagles hover on the +z side of their knight and face -z, while ally eagles
			// hover at z -2 and face +z.
			followPos = new Vector3(0, 5, 2);
			forwardOg = -Vector3.forward * 4f;
		}
		else
		{
			followPos = new Vector3(0, 5, -2);
			forwardOg = Vector3.forward * 4f;
		}
		myBulletStat._jump = hitHigh;
		myBulletStat._explode = explode;
		
		myParent = script_cha.GetKnight(myBulletStat._chaIndex);
	}

	public void MagicStart ()
	{
		// Starting target lies below the ground at z 30 at the eagle's own x; it is used until a
		// target object is found.
		targetPos = new Vector3(myTransform.position.x, -10f, 30f);
		
		targetObj = script_cha.GetTargetObj(myBulletStat._chaIndex);
		
		StartCoroutine(FireOn());
	}

	void OnTriggerEnter(Collider other)
	{
		Vector3 impactPos = Vector3.zero;
		impactPos = other.bounds.center;
		script_cha.BulletShootImpact(other.transform, impactPos, myBulletStat);
	}

	IEnumerator FireOn ()
	{
		fire = true;
		Vector3 mypos = myTransform.position;
		float dx = targetPos.x;
		
		// The climb point sits 30% of the way along z toward the target, at height skyPosY; from z
		// 0 toward z 30 it lies at z 9.
		Vector3 skyPos = new Vector3(dx, skyPosY, (targetPos.z-mypos.z)*0.3f + mypos.z);
		for(int i = 0; i < 2; i++)
		{
			trail[i].time = 0.3f;
		}
		// The lerp only approaches skyPos, so the loop stops once the eagle is within 1 unit in y.
		while(Mathf.Abs(myTransform.position.y - skyPos.y) > 1)
		{
			Vector3 dir = targetPos - myTransform.position;
			myTransform.position = Vector3.Lerp(myTransform.position, skyPos, Time.deltaTime*accelSpeed);
			myTransform.rotation = Quaternion.LookRotation(skyPos - myTransform.position + dir*0.02f);
			yield return null;
		}

		float speed = 0f;
		// The dive lasts until the eagle is below the target's y; with accelSpeed 4, speed grows
		// by 120 units per second each second.
		while(myTransform.position.y > targetPos.y)
		{
			if(targetObj)
			{
				targetPos = targetObj.position;
			}
			else
			{
				targetObj = script_cha.GetTargetObj(myBulletStat._chaIndex);
			}
			speed += Time.deltaTime*accelSpeed*30;
			
			Vector3 dir = targetPos - myTransform.position;
			// Guards against a zero direction, which would give no usable forward vector; the
			// eagle points straight down instead.
			if(dir == Vector3.zero) dir = -Vector3.up;
			myTransform.forward = Vector3.Lerp(myTransform.forward, dir, Time.deltaTime*5f);
			myTransform.position += myTransform.forward * Time.deltaTime * speed;
			yield return null;
		}
		targetPos.y = 5;
		// The return point is at height 5, halfway in z between the last target and the knight.
		targetPos.z = (targetPos.z+myParent.position.z)*0.5f;
		
		// Once y reaches 4, fire is cleared and Update's follow motion takes over again.
		while(myTransform.position.y < 4)
		{
			yield return null;
			
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 5f);
		}
		fire = false;

		for(int i = 0; i < 2; i++)
		{
			trail[i].time = 0f;
		}
	}

	void Update ()
	{
		if(myParent == null)
			return;
		
		if(!fire)
		{
			Vector3 followAble = myParent.position + followPos;
			myTransform.position = Vector3.Lerp(myTransform.position, myParent.position + followPos, Time.deltaTime * 2f);
			// Adding forwardOg makes the eagle face along its side's forward axis even when it
			// sits on its follow point.
			Vector3 dx = followAble - myTransform.position + forwardOg;
			if(dx != Vector3.zero)
			{
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(dx), Time.deltaTime * 8f);
			}
			else
			{
				// LookRotation needs a non-zero vector, so in that case the eagle copies the
				// knight's rotation instead.
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, myParent.rotation, Time.deltaTime * 8f);
			}
		}
	}
}
