/*
 * Each time the object is enabled, plays its animation after delayAni; after a further delayFinish
 * it sinks for one second and then deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bamboo : MonoBehaviour
{
	public 	float 		delayAni = 0;
	public	bool		plant = false;

	public	Animation	myAnimation;

	private Transform	myTransform;
	public 	float		delayFinish;

	void Awake()
	{
		myTransform = transform;
		if(plant)
			transform.parent = GameObject.FindWithTag("Respawn").transform;
	}

	void OnEnable()
	{
		myAnimation.Play();
		StartCoroutine(AniStart());
	}
	
	IEnumerator AniStart()
	{
		myAnimation.Stop();
		yield return new WaitForSeconds(delayAni);
		myAnimation.Play();
		
		StartCoroutine(AniFinish());
	}
	
	IEnumerator AniFinish()
	{
		yield return new WaitForSeconds(delayFinish);
		
		float delay = 1f;
		
		// Moves 2 units per second along the object's own down axis, about 2 units in total over
		// the second.
		while(delay > 0)
		{
			delay -= Time.deltaTime;
			yield return null;
			myTransform.position += myTransform.up * -1 * Time.deltaTime * 2;
		}
		gameObject.SetActive(false);
	}
}
