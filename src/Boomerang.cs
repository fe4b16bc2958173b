/*
 * Throws the shield held at the character's hand dummy along an arc, brings it back and gives it
 * back to the dummy. SetBullet must run first: it stores the stats, finds the dummy, saves the
 * scale and hides the object. MagicStart moves the shield under this object and detaches it. While
 * throwOn is non-zero, Update runs phase 1, a slowing outward swing, and then phase 2, a speeding
 * return. Trigger hits are reported to Cha_Control with the stored stats.
 */
using UnityEngine;

public class Boomerang : MonoBehaviour
{
	private	Transform		myTransform;
	private Transform		myParent = null;
	private	Vector3			dir = Vector3.zero;
	private	short			throwOn = 0;
	private Vector3			originScale = Vector3.one;
	
	private bulletStat		myBulletStat = new bulletStat();
	private	float			speedShoot = 0;
	private Transform		shield;
	private Vector3			rotAxis = Vector3.zero;
	
	private Cha_Control 	script_cha;
	public bool explode = false;

	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	public void MagicStart()
	{
		// Does nothing while a throw is in flight, before SetBullet has found a dummy, or when the
		// dummy holds no shield.
		if(throwOn > 0) return;

		if(myParent == null)
		{
			return;
		}
		if(myParent.childCount == 0)
			return;
		
		throwOn = 1;
		shield = myParent.GetChild(0);

		myTransform.position += Vector3.up * 2f;
		shield.parent = myTransform;
		shield.localPosition = Vector3.zero;
		shield.localRotation = Quaternion.identity;
		
		myTransform.parent = null;
		
		// speedShoot starts at 60 and drops by 60 each second, so the outward phase lasts about
		// one second.
		speedShoot = 60;
		
		rotAxis = Vector3.Cross(Vector3.up, myTransform.forward);

		myTransform.up = new Vector3(5f, 1f, 0f);
	}

	public void SetBullet(bulletStat _myStat)
	{
		myBulletStat = _myStat;
		
		if(myBulletStat._isEnemyBullet)
			gameObject.layer = 18;

		myBulletStat._explode = explode;

		myParent = script_cha.GetLeftHandDummy(_myStat._chaIndex);
		originScale = myTransform.localScale;

		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter( Collider other)
	{
		Vector3 hitPos = other.bounds.center;
		
		script_cha.BulletShootImpact(other.transform, hitPos, myBulletStat);
	}
	
	public void Dead()
	{
		Destroy(gameObject);
	}
	
	void Update ()
	{
		if(throwOn > 0)
		{
			if(throwOn == 1)
			{
				if(speedShoot < 0)
				{
					throwOn = 2;
					speedShoot = 0;
				}else
				{
					speedShoot -= Time.deltaTime * 60;
					
					myTransform.RotateAround(Vector3.up * -78.5f, rotAxis, Time.deltaTime * speedShoot);
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, originScale * 2, Time.deltaTime * 5f);
				}

			}else 
			{
				if(myParent != null)
				{
					dir = myParent.position - myTransform.position;
					rotAxis = Vector3.Cross(Vector3.up, dir);
		
					speedShoot += Time.deltaTime * 60;
					
					myTransform.RotateAround(Vector3.up * -78.5f, rotAxis, Time.deltaTime * speedShoot);
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, originScale, Time.deltaTime * 1f);
					// Only the z distance is checked; within 2 units, the shield goes back to the
					// dummy, the scale is restored and this object is hidden.
					if(Mathf.Abs(myTransform.position.z - myParent.position.z) < 2f)
					{
						throwOn = 0;
						myTransform.localScale = originScale;
						shield.parent = myParent;
						shield.localPosition = Vector3.zero;
						shield.localRotation = Quaternion.identity;
						gameObject.SetActive(false);
						return;
					}
				}else
				{
					gameObject.SetActive(false);
				}
			}
			myTransform.Rotate(-Vector3.right * Time.deltaTime * 2000);
		}
	}
}
