/*
 * Bursts reward items (gold, cash, coin, happy point and magic stones) out from this object's
 * position and flies each one to a fixed counter position. Each EmitOn_ method activates the
 * object, loads its prefab from Resources once, and starts EmitOn. EmitOn spawns one pooled item
 * every 0.05 s at a random sideways scatter point. Update first eases each item to its scatter
 * point, then accelerates it to the target, hiding it with a sound and a shine on arrival. When no
 * item is active, the emitter switches itself off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Emitter_mesh : MonoBehaviour
{
	private Transform myTransform;

	private GameObject item_gold, item_cash, item_coin, item_happyPoint;
	private GameObject[] item_magicStone = new GameObject[5];

	private bool shoot;

	private GameObject particleObj;
	
	public ParticleEmitter ef_shine;
	private Sound_manager script_sound;

	/// <summary>
	/// _dir holds the scatter point during the outward phase and is zeroed to mark the
	/// fly-to-target phase. _dt is the speed, which grows over time.
	/// </summary>
	public class meshParticle
	{
		public int _type;
		public Transform _trans;
		public Vector3 _dir;
		public Vector3 _targetPos;
		public float _dt = 50;
	}

	private List<meshParticle> c_item = new List<meshParticle>();

	void Awake()
	{
		myTransform = transform;
		script_sound = GameObject.FindWithTag ("sound").GetComponent<Sound_manager> ();
	}

	public void EmitOn_Gold(int _count)
	{
		gameObject.SetActive(true);

		if (item_gold == null)
			item_gold = Resources.Load ("item_gold") as GameObject;
		
		StartCoroutine(EmitOn(0, item_gold.transform, _count, new Vector3(100,610,0)));
	}

	public void EmitOn_Cash(int _count)
	{
		gameObject.SetActive(true);
		
		if (item_cash == null)
			item_cash = Resources.Load ("item_cash") as GameObject;
	
		StartCoroutine(EmitOn(1, item_cash.transform, _count, new Vector3(300, 610, 0)));
	}

	public void EmitOn_Coin(int _count)
	{
		gameObject.SetActive(true);
		
		if (item_coin == null)
			item_coin = Resources.Load ("item_coin") as GameObject;
		
		StartCoroutine(EmitOn(2, item_coin.transform, _count,  new Vector3(-100, 610, 0)));
	}

	public void EmitOn_HappyPoint(int _count)
	{
		gameObject.SetActive(true);
		
		if (item_happyPoint == null)
			item_happyPoint = Resources.Load ("item_happyPoint") as GameObject;
		
		StartCoroutine(EmitOn(3, item_happyPoint.transform, _count,  new Vector3(210, -400, 0)));
	}

	public void EmitOn_Stone(int _type, int _count)
	{
		gameObject.SetActive(true);
		
		if (item_magicStone[_type] == null)
			item_magicStone[_type] = Resources.Load ("item_magicStone"+ (_type+1)) as GameObject;
		
		// Stone pool types start at 10: type 0 loads item_magicStone1 and uses pool type 10.
		StartCoroutine(EmitOn(10 + _type, item_magicStone[_type].transform, _count, new Vector3(-300, -300, 0)));
	}

	/// <summary>
	/// Reuses an inactive item of the same type. Otherwise it clones a new one under this
	/// transform, unless more than 20 items are active. In that case it returns null, which ends
	/// the burst.
	/// </summary>
	private meshParticle SetItem(int _type, Transform _trans)
	{
		int now = 0;
		for (int i=0; i<c_item.Count; ++i)
		{
			if (!c_item[i]._trans.gameObject.activeInHierarchy)
			{
				if (c_item[i]._type == _type)
					return c_item[i];
			}
			else
				now++;
		}

		if (now > 20)
			return null;

		meshParticle particle = new meshParticle ();
		Transform objTrans = (Transform)Instantiate(_trans);
		particle._type = _type;
		particle._trans = objTrans;
		particle._trans.parent = myTransform;

		c_item.Add (particle);
		return particle;
	}

	IEnumerator EmitOn(int _type, Transform _trans, int _count, Vector3 _targetPos)
	{
		meshParticle item = null ;

		for (int i = 0; i < _count; ++i)
		{
			yield return new WaitForSeconds (0.05f);

			shoot = true;
	
			item = SetItem(_type, _trans);
			if (item == null)
				yield break;
		
			// A random direction flattened onto the screen plane, with a length of up to 200.
			Vector3 rndDir = Random.onUnitSphere * 200;
			rndDir.z = 0;
			item._trans.localPosition = myTransform.localPosition;
			item._dir = rndDir + item._trans.localPosition ;
			item._dt = 0;
			item._trans.rotation = Random.rotation;
			item._targetPos = _targetPos;
			item._trans.gameObject.SetActive(true);

			script_sound.GetCoin();
		}

		ef_shine.transform.localPosition = _targetPos;
	}

	void Update()
	{
		if (!shoot)
			return;

		int i=0;
		for (int j=0; j<c_item.Count; ++j)
		{
			Transform item = c_item[j]._trans;

			if (item.gameObject.activeInHierarchy)
			{
				if (c_item[j]._dir != Vector3.zero)
				{
					// The scatter phase ends once the item is within about 4.5 units (squared
					// distance below 20).
					if (Vector3.SqrMagnitude(item.localPosition - c_item[j]._dir) < 20)
						c_item[j]._dir = Vector3.zero;
					else
						item.localPosition = Vector3.Lerp(item.localPosition, c_item[j]._dir, Time.deltaTime * 4);
				}
				else
				{
					// Speed grows by 3000 per second, so after 0.1 s the item moves at 300 units
					// per second.
					c_item[j]._dt += Time.deltaTime * 3000;
					item.localPosition = Vector3.MoveTowards(item.localPosition, c_item[j]._targetPos, Time.deltaTime * c_item[j]._dt);

					if (item.localPosition == c_item[j]._targetPos)
					{
						item.gameObject.SetActive(false);
						script_sound.GetCoin();
						ef_shine.transform.localPosition = c_item[j]._targetPos;
						ef_shine.Emit();
					}
				}

				item.GetChild(0).Rotate(Vector3.up * Time.deltaTime * 500);
				i++;
			}
		}
		if (i <= 0)
		{
			shoot = false;
			gameObject.SetActive(false);
		}
	}
}
