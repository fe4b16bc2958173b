/*
 * Slides the object's local position between its position at Awake and targetPos, with one
 * coroutine per direction; the shared moveOn flag picks the direction and stops a running
 * coroutine of the other direction once it flips.
 */
using UnityEngine;
using System.Collections;

public class MoveTargetPos : MonoBehaviour {
	public Vector3 targetPos;
	private Vector3 originPos;
	private Transform myTransform;
	private bool  moveOn;
	public bool playAutomatically; // 오브젝트가 활성화되면 앞으로 진행..
	public int speed = 8;
	 
	void Awake()
	{
		myTransform = transform;
		originPos = myTransform.localPosition;
	}
	
void OnEnable() 
{
	moveOn = false;
		
		myTransform.localPosition = originPos;

	if(playAutomatically)
		MoveOn(true);
}

public void MoveOn (bool _on) 
{
	// StartCoroutine cannot run on an inactive object, so the call is dropped.
	if(!gameObject.activeInHierarchy)
		return;
	
	moveOn = _on;
	
	if(moveOn)
		StartCoroutine(MoveForward());
	else
		StartCoroutine(MoveBackward());
}

public void SetTargetPosAxis(int _axis, float _value)
{
	targetPos = transform.localPosition; 
	// _axis 0, 1 or 2 picks x, y or z; other values make the Vector3 indexer throw.
	targetPos[_axis] = _value;
}

public void MoveOnToggle()
{
	moveOn = (moveOn == true)? false:true;
	MoveOn(moveOn);
}


IEnumerator MoveForward() 
{
		yield return null; 
		
	while(myTransform.localPosition != targetPos)
	{
			if(!moveOn)
				yield break;
			
		// At speed 8 and a 0.02 s frame each step is 0.16 units; MoveTowards never overshoots, so
		// the loop ends exactly on the target.
		myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, targetPos, Time.deltaTime * speed);

		yield return null;	
	}	
		myTransform.localPosition = targetPos;
}

IEnumerator MoveBackward() 
{
		yield return null; 
		
	while(myTransform.localPosition != originPos)
	{
			if(moveOn)
				yield break;
		
		myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, originPos, Time.deltaTime * speed);

		yield return null;	
	}	
	
		myTransform.localPosition = originPos;
}

}
