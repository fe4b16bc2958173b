/*
 * Loops a drag hint. The object starts at the mirror of targetPos on x and eases toward it with
 * the trail on until within 10 units on x. Then the trail is switched off, and after 0.2 seconds
 * the loop starts again.
 */
using UnityEngine;
using System.Collections;

public class Mark_Drag : MonoBehaviour
{
	Transform myTransform;
	TrailRenderer trail;
	public Vector3 targetPos = new Vector3(-120, 0, 0);

	void Awake()
	{
		myTransform = transform;
		trail = myTransform.GetChild(0).GetComponent<TrailRenderer>();
	}

	void OnEnable()
	{
		StartCoroutine( Show() );
	}

	IEnumerator Show()
	{
		// E.g. targetPos (-120,0,0) gives a start of (120,0,0).
		Vector3 startPos = targetPos;
		startPos.x *= -1;
		myTransform.localPosition = startPos;
		trail.time = 0.5f;

	    while( Mathf.Abs(myTransform.localPosition.x - targetPos.x) > 10 )
		{
			myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * 3);
	        yield return null;
		}

		trail.time = 0;
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine( Show() );
	}
}
