/*
 * Copies the given NGUI sprites onto this object's children, placing each at its sprite's
 * position. It then releases one child every 0.15 s by scaling it to 1.1 and moves released
 * children to targetPos at 2000 units per second. Each child hides on arrival, and the emitter
 * hides when none remain.
 */
using UnityEngine;
using System.Collections;
 
public class Emitter_spr : MonoBehaviour
{
	private Transform myTransform;

	private bool shoot;
	
	public Vector3 targetPos;

	void Awake()
	{
		myTransform = transform;
	}

	void OnEnable()
	{
	}

	public void SetSpr(Transform[] _spr)
	{
		shoot = false;
		gameObject.SetActive(true);
		
		for (int i=0; i<_spr.Length; ++i)
		{
			Transform item = myTransform.GetChild(i);
			item.localScale = Vector3.one;
			item.position = _spr[i].position;
			item.GetComponent<UISprite>().spriteName = _spr[i].GetComponent<UISprite>().spriteName;
			item.gameObject.SetActive(true);
		}

		StartCoroutine(Shoot());
	}

	IEnumerator Shoot()
	{
		for (int i=0; i<myTransform.childCount; ++i)
		{
			Transform itemTrans = myTransform.GetChild(i);

			yield return new WaitForSeconds (0.15f);

			shoot = true;
			itemTrans.localScale = Vector3.one * 1.1f;
		}
	}

	void Update()
	{
		if (!shoot)
			return;

		int i=0;
		for (int j=0; j<myTransform.childCount; ++j)
		{
			Transform item = myTransform.GetChild(j);

			if (!item.gameObject.activeSelf)
				continue;

			i++;

			// A scale above 1 marks a released child; SetSpr resets the scale to 1.
			if (item.localScale.x > 1)
			{
				item.localPosition = Vector3.MoveTowards(item.localPosition, targetPos, Time.deltaTime * 2000);

				if (item.localPosition == targetPos)
				{
					item.gameObject.SetActive(false);
				}
			}
		}

		if (i <= 0)
		{
			shoot = false;
			gameObject.SetActive(false);
		}
	}
}
