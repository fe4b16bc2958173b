/*
 * Shows and hides an object through its TweenScale. TweenStart(true) activates it and plays
 * forward; TweenStart(false) or setDisable plays back. Update deactivates the object whenever the
 * factor is zero, and plays back after a positive duration has elapsed.
 */
using UnityEngine;

public class GUISetTweenScale : MonoBehaviour
{
	private TweenScale tween;
	public float duration;
	private float playTime;
	public bool playAutomatically = false;

	void Awake()
	{
		//다시 불러오는 방식으로 수정
		if(tween == null)
		{
			tween = GetComponent<TweenScale>();
			tween.duration = 0.2f;
		}
	}

	void OnEnable()
	{
		if(playAutomatically)
			TweenStart(true, 0);
	}

	public void TweenStartOn()
	{
		TweenStart(true, 0);
	}

	public void TweenStart(bool _show, float _duration = 0)
	{
		//다시 불러오는 방식으로 수정
		if(tween == null)
		{
			tween = GetComponent<TweenScale>();
			tween.duration = 0.2f;
		}

		if (_show)
		{
			gameObject.SetActive(true);

			duration = _duration;
			playTime = 0f;

			// Starting at 0.1 instead of 0 keeps Update from deactivating the object in the frame
			// the tween starts.
			tween.tweenFactor = 0.1f;
			tween.PlayForward();
		}
		else
		{
			setDisable();
		}
	}
		
	public void setDisable()
	{
		tween.PlayReverse();
	}

	void Update ()
	{
		//강제로 Diable 시키는 식으로 해결
		if(tween.tweenFactor == 0)
		{
			gameObject.SetActive(false);
		}

		if(duration > 0)
		{
			if(playTime > duration)
			{
				setDisable();
			}
			else
			{
				playTime += Time.deltaTime;
			}
		}
	}
}
