/*
 * Deactivates this object when the tweener currently firing its callback is back at a factor of
 * zero.
 */
using UnityEngine;

public class TweenFinish : MonoBehaviour {
	public void DisableObj()
	{
		if(UITweener.current.tweenFactor == 0)
			gameObject.SetActive(false);
		if(UITweener.current.tweenFactor == 0)
			gameObject.SetActive(false);
		if(UITweener.current.tweenFactor == 0)
			gameObject.SetActive(false);
	}
}
