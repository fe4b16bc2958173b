/*
 * On each enable, zeroes the trail's time and restores the time read in Awake one frame later.
 */
using UnityEngine;
using System.Collections;

public class TrailDisable : MonoBehaviour
{
	float		trailTime;
	TrailRenderer	myTrail;

	void Awake()
	{
		myTrail = GetComponent<TrailRenderer>();
		trailTime = myTrail.time;
	}

	void OnEnable()
	{
		myTrail.time = 0f;
		StartCoroutine(TrailOn());
	}

	IEnumerator TrailOn()
	{
		yield return null;
		myTrail.time = trailTime;
	}
}
