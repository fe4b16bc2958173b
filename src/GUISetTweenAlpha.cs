/*
 * On each enable, plays the TweenAlpha forward over 0.3×speedRatio seconds, then after
 * 0.6×speedRatio seconds plays it back over 0.4×speedRatio seconds.
 */
using UnityEngine;

public class GUISetTweenAlpha : MonoBehaviour
{
	TweenAlpha tween;
	public float speedRatio = 1f;

	void Awake()
	{
		tween = GetComponent<TweenAlpha>();
	}

	void OnEnable()
	{
		StartWhite();
		Invoke("FinishWhite", (0.6f*speedRatio));
	}

	void StartWhite()
	{
		tween.duration = (0.3f*speedRatio);
		tween.PlayForward();
	}

	void FinishWhite()
	{
		tween.duration = (0.4f*speedRatio);
		tween.PlayReverse();
	}
}
