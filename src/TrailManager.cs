/*
 * On each enable, sets the trail time to startTime and waits duration seconds. Update then lowers
 * the trail time by one per second until it reaches zero, e.g. startTime 1 reaches zero one second
 * after the wait.
 */
using UnityEngine;
using System.Collections;

public class TrailManager : MonoBehaviour {
	public float duration = 1.0f;
	public float startTime = 1.0f;
	float curStartTime = 1.0f;
	TrailRenderer mytrail;

	void Awake()
	{
		mytrail = GetComponent<TrailRenderer>();
	}

	void OnEnable()
	{
		mytrail.time = startTime;
		curStartTime = startTime;
		finish = false;
		StartCoroutine(Finish());
	}

	bool finish = false;
	IEnumerator Finish()
	{
		yield return new WaitForSeconds(duration);
		finish = true;
	}

	void Update()
	{
		if(finish)
		{
			curStartTime = Mathf.MoveTowards(curStartTime, 0f, Time.deltaTime);
			mytrail.time = curStartTime;
		}
	}
}
