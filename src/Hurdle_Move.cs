/*
 * Drives one obstacle or turret that Respawn spawns. Respawn first calls SetInit with the slot
 * index, shadow and hit points; Start then places the object at random across the lane. BulletHit
 * subtracts damage, reports the remaining fraction to the spawner, flashes the hit texture, and
 * calls DestroyObj at zero hit points. Update shows the shadow once the object comes within range
 * and destroys it without reward when it passes behind.
 */
using UnityEngine;
using System.Collections;

public class Hurdle_Move : MonoBehaviour 
{

	public bool turret;
	public bool rotateVertical;

	/// <summary>
	/// These are defaults of 5; SetInit replaces both with the spawner's value.
	/// </summary>
	int hp=5;
	int maxHp=5;

	Material mymaterial;
	Transform myTransform;

	public Transform destroy;

	bool show=false;
	int objIndex;
	Respawn script_spawn;
	Transform shadow;

	bool hitImpact=false;
	bool dead=false;

	//==============================================
	void Awake () 
	{
		myTransform = transform;
		mymaterial=renderer.material;
	}

	void Start()
	{
		if(turret)
		{
			// Turrets always sit 7.5 units to one side, and on the left side they are mirrored on
			// X.
			if(Random.Range(0,2)==1)
			{
				myTransform.position+=Vector3.right*7.5f;
				myTransform.localScale=Vector3.one;
			}
			else
			{
				myTransform.position+=Vector3.right*-7.5f;
				myTransform.localScale=new Vector3(-1f,1f,1f);
			}
		}
		else
		{
			// Other obstacles get a random offset of up to 7 units either way and a uniform scale
			// between 0.3 and 0.4.
			myTransform.position+=Vector3.right*Random.Range(-7f,7f);
			myTransform.localScale=Vector3.one*Random.Range(0.3f,0.4f);

			Bounds mesh = GetComponent<MeshFilter>().mesh.bounds;
			// Lift height is the mesh top times the scale times 0.9: a max.y of 2 at scale 0.35
			// lifts the object by 0.63.
			float objHeight=mesh.max.y*myTransform.localScale.x*0.9f;

			if(rotateVertical)
			{
				int gogo=Random.Range(0,2);
				if(gogo==1)
				{
					myTransform.Rotate(Vector3.forward*90f,Space.World);
					// After the 90-degree roll, the mesh's X extent becomes the vertical one, so
					// the lift uses max.x along the rotated right axis.
					objHeight=mesh.max.x*myTransform.localScale.x*0.9f;
					myTransform.position+=myTransform.right*objHeight;
				}
				else
				{
					myTransform.position+=myTransform.up*objHeight;
				}
			}
			else
			{
				myTransform.position+=myTransform.up*objHeight;
			}

			Vector3 nomal=myTransform.position+Vector3.up*78.5f;
			nomal.x=0f;
			// The axis is the position plus 78.5 up with X zeroed, and the spin is a whole number
			// of degrees from 0 to 359.
			myTransform.RotateAround(myTransform.position,nomal,(float)Random.Range(0,360));
		}

		if(shadow!=null)
		{
			// The shadow takes the object's final X offset.
			shadow.position+=myTransform.position.x*Vector3.right;
		}
	}

	public void SetInit(Respawn _script,int _index,Transform _shadow,int _hp)
	{
		objIndex=_index;
		script_spawn=_script;
		shadow=_shadow;

		maxHp=_hp;
		hp=maxHp;
	}

	public int BulletHit(bulletStat _bulletStat)
	{
		// Hits on an object already at zero hit points count as 0 damage and do nothing.
		if(hp<=0){return 0;};

		hp-=_bulletStat._damage;

		if(objIndex>=0)
		{
			// The fraction is hp/maxHp: max 5 after a 2-damage hit gives 0.6. Overkill can make it
			// negative. A negative objIndex skips the report.
			float fillAmount=(float)hp/(float)maxHp;
			script_spawn.DamageObj(objIndex,fillAmount);
		}

		if(!hitImpact)
		{
			StartCoroutine(ColorChange());
		}

		if(hp<=0)
		{
			DestroyObj(_bulletStat._chaIndex);
		}

		return _bulletStat._damage;
	}

	IEnumerator ColorChange()
	{
		// hitImpact stops a second flash from overlapping the first; the hit texture stays for
		// 0.06 seconds.
		if(hitImpact){yield break;};

		mymaterial.SetTexture("_MatCap",script_spawn.hitToonTex);
		hitImpact=true;

		yield return new WaitForSeconds(0.06f);

		hitImpact=false;
		mymaterial.SetTexture("_MatCap",script_spawn.originToonTex);
	}

	public void DestroyObj(int _chaIndex)
	{
		dead=true;

		// A _chaIndex of -1 comes from Update when the object leaves the range; only a
		// non-negative index drops gold, 2 at a time.
		script_spawn.DestroyObj(_chaIndex,myTransform,-1,objIndex,myTransform.position,mymaterial.mainTexture);

		if(destroy!=null)
		{
			Transform destroyObj=(Transform)Instantiate(destroy);
			destroyObj.parent=myTransform.parent;
			destroyObj.localPosition=myTransform.localPosition;
			destroyObj.localRotation=myTransform.localRotation;
			destroyObj.localScale=myTransform.localScale;

			if(_chaIndex>=0)
			{
				Vector3 normal=Vector3.Normalize(myTransform.position+Vector3.up*78.5f);
				normal=(normal-Vector3.up)*78.5f;
				script_spawn.GetGold(normal,2);
			}

			if(turret)
			{
				// Child 1 is moved under the Respawn-tagged object so it survives
				// Destroy(gameObject), plays fun_npc, and is removed 2 seconds later.
				Transform myTurret=myTransform.GetChild(1);
				myTurret.animation.Play("fun_npc");
				myTurret.parent=GameObject.FindWithTag("Respawn").transform;
				myTurret.localPosition=myTransform.localPosition;

				Destroy(gameObject);
				Destroy(myTurret.gameObject,2f);
			}
			else
			{
				// The coroutine runs on this object, so the object itself can only be destroyed at
				// the end of it.
				StartCoroutine(DestroyObj_Loop(destroyObj,1f));
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	IEnumerator DestroyObj_Loop(Transform _destroy,float _delay)
	{
		// During the first delay, the object is hidden by zero scale and its child collider is
		// switched off. The debris then sinks along its up axis at 3 units per second for one
		// second before both are destroyed.
		myTransform.GetChild(0).collider.enabled=false;
		myTransform.localScale=Vector3.zero;

		if(_delay>0)
		{
			yield return new WaitForSeconds(_delay);
		}
		else
		{
			yield break;
		}

		float delay=1f;
		while(delay>0)
		{
			_destroy.position-=_destroy.up*Time.deltaTime*3f;
			delay-=Time.deltaTime;
			yield return null;
		}

		Destroy(_destroy.gameObject);
		Destroy(gameObject);
	}

	void RegenItem()
	{
		
	}

	void Update () 
	{
		// dead stops Update from calling DestroyObj again while the destroy coroutine is still
		// running.
		if(dead){return;}
		

		if(!show)
		{
			if(myTransform.position.z<40f)
			{
				if(shadow!=null)
				{
					shadow.gameObject.SetActive(true);

					Vector3 nomal=shadow.position+Vector3.up*78.5f;
					nomal.x=0f;
					shadow.up=nomal;
				}

				show=true;
			}
		}

		// Objects past z -12 are removed with no gold.
		if(myTransform.position.z<-12f)
		{
			DestroyObj(-1);
		}
	}
}
