/*
 * Shot that normally arcs for range degrees around a pivot below the origin, shifted in z by the
 * target height, and then either falls away (drop) or hides. A lock-on from SetTarget switches it
 * to straight flight with no range limit and makes it ignore triggers. SetBullet picks the range:
 * 45 for long range, 22 for drop, else 25. Start deactivates the object, so it acts only after a
 * later enable.
 */
using UnityEngine;
using System.Collections;

public class Bullet_homing : MonoBehaviour
{
	Transform myTransform;
	public bool longRange;
	public bool homing;
	public bool explode;
	public bool hitHigh;
	public bool penetration;
	public bool multiHit;
	bool lockOn;
	public bool drop;
	private bulletStat myBulletStat = new bulletStat();
	private Cha_Control script_cha;

	private int range = 25;
	private Vector3 axis = Vector3.right;
	float cur_range = 0f;
	Vector3 targetPos;
	public float speed = 40f;
	Transform target;
	TrailRenderer mytrail;
	bool impact;
	Vector3 gapPos;
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
		
		// The trail is fetched only if homing is set at Awake, and the later homing-only code
		// relies on it.
		if(homing)
		{
			mytrail = myTransform.GetChild(0).GetComponent<TrailRenderer>();
		}
	}

	void Start()
	{
		gameObject.SetActive(false);
	}

	void OnEnable ()
	{
		cur_range = 0;
		lockOn = false;
		axis = Vector3.Cross(Vector3.up, myTransform.forward);
		
		
		float gap = script_cha.GetTargetHight();
		// A target height of 2 moves the pivot 6 units forward.
		gapPos = Vector3.forward*gap*3f;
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
		if(longRange)
		{
			range = 45;
		}
		else
		{
			if(drop)
			{
				range = 22;
			}
			else
			{
				range = 25;
			}
		}
	}

	public void SetTarget (Transform _target, float _side, bool _lockOn)
	{
		impact = false;
		Vector3 forward = myTransform.forward;
		forward.y = 0;
		myTransform.forward = forward;

		lockOn = _lockOn;
		target = _target;
		if(homing)
		{
			targetPos = target.position;
			// Forward was flattened just before, so this mixes 3.4 up, 0.4 per unit of _side to
			// the right and the reversed flat forward: a backward, upward launch.
			myTransform.forward = Vector3.up*3.4f + myTransform.right*(_side*0.4f) - myTransform.forward;
			mytrail.time = 0.2f;
		}
	}
	public void SetTarget (Transform _target)
	{
		target = _target;
		lockOn = true;
	}

	void OnTriggerEnter(Collider other)
	{
		// Locked-on shots pass through trigger contacts without reporting hits.
		if(lockOn)
			return;
		
		Vector3 impactPos = Vector3.zero;
		impactPos = other.bounds.center;
		impact = true;
		
		script_cha.BulletShootImpact(other.transform, impactPos, myBulletStat);
		if(!penetration)
		{
			DestroyObj();
		}
	}
	
    IEnumerator RunAgain()
    {
		yield return new WaitForSeconds(0.02f);
		
		impact = false;
    }
	
	public void Reflect()
	{
		// Points the shot along +z with a random sideways spread of up to 2 units.
		myTransform.forward = Vector3.forward + Vector3.right * Random.Range(-2f, 2f);
	}
	void DestroyObj ()
	{	
		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
		if(homing)
		{
			mytrail.time = 0;
		}
	}

	void Update ()
	{
		if(cur_range < range)
		{
			float rot = Time.deltaTime * speed;
			if(lockOn)
			{
				// cur_range does not grow here, so a locked-on shot keeps flying straight.
				myTransform.position += myTransform.forward*rot;
			}
			else
			{
				cur_range += rot;
				myTransform.RotateAround(-Vector3.up * 78.5f+gapPos, axis, rot);
			}
		}
		else if(drop)
		{
			// A dropping shot tilts down 5 units per second at full speed until it falls below y
			// -16.
			myTransform.forward -= Vector3.up*Time.deltaTime*5f;
			myTransform.position += myTransform.forward * Time.deltaTime * speed;
			
			if(myTransform.position.y < -16f)
				DestroyObj();
		}
		else
		{
			DestroyObj();
		}
	}
}
