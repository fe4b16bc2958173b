/*
 * On each enable, animates every child in turn, staggered 0.2 seconds per index. Each child is
 * shown and spun while its own first child moves to the local origin, then it is hidden and reset.
 * A shared counter disables this object once every child has finished.
 */
using UnityEngine;
using System.Collections;

public class Ef_trailMoveRnd : MonoBehaviour
{
	Transform myTransform;
	int count;

	void Awake()
	{
		myTransform = transform;
	}

	void OnEnable()
	{
		// Reset so Finish counts only this run's completions.
		count = 0;
		for (int i = 0 ; i < myTransform.childCount ; i++)
		{
			StartCoroutine( MoveOn(i*0.2f, myTransform.GetChild(i), Vector3.zero) );
		}
	}

	IEnumerator MoveOn(float _delay, Transform _target, Vector3 _targetPos)
	{
		yield return new WaitForSeconds(_delay);

		Transform child = _target.GetChild(0);
		Vector3 startPos = child.localPosition;
		_target.gameObject.SetActive(true);

		int speed = 2000;
		// Moves at 2000 units per second; MoveTowards lands exactly on the target, so this
		// equality test ends the loop.
		while(child.localPosition != _targetPos)
		{
			_target.Rotate(Vector3.forward * 600 * Time.deltaTime);
			child.localPosition = Vector3.MoveTowards(child.localPosition, _targetPos, Time.deltaTime * speed);
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);
		_target.gameObject.SetActive(false);

		child.localPosition = startPos;
		_target.localRotation = Quaternion.identity;
		Finish();
	}

	void Finish()
	{
		++count;
		if(count >= myTransform.childCount)
			gameObject.SetActive(false);
	}
}
