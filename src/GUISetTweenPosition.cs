/*
 * Shows and hides an object through its TweenPosition. TweenStart(true) activates it and plays the
 * tween from the beginning; TweenStart(false) or setDisable plays it back. Update deactivates the
 * object once the factor is zero while tweenStartOn is false.
 */
using UnityEngine;

public class GUISetTweenPosition : MonoBehaviour
{
	private TweenPosition tween;
	public float duration;
	private float playTime;
	private bool tweenStartOn = false;
	public bool playAutomatically = false;

	void Awake()
	{
		//다시 불러오는 방식으로 수정
		if(tween == null)
		{
			tween = GetComponent<TweenPosition>();
			tween.duration = 0.2f;
		}
	}

	void OnEnable()
	{
		tweenStartOn = false;
		if(playAutomatically)
			TweenStart(true, 0);
	}

	public void TweenStartOn()
	{
		TweenStart(true, 0);
	}

	public void TweenStart(bool _show, float _duration)
	{
		tweenStartOn = _show;

		//다시 불러오는 방식으로 수정
		if(tween == null)
		{
			tween = GetComponent<TweenPosition>();
			tween.duration = 0.2f;
		}

		if (_show)
		{
			gameObject.SetActive(true);

			duration = _duration;
			playTime = 0f;
Debug.Log("tweenStart" + gameObject.name);
			tween.ResetToBeginning();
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
		//중복실행이 계속 문제가 됨, -> 가장 바깥쭉 UI를 닫을떄 알아서 해결해줌
		if(! tweenStartOn && tween.tweenFactor == 0)
		{
			gameObject.SetActive(false);
			tweenStartOn = false;
		}

		// Timed hide, e.g. with duration 2, playTime grows each frame until it exceeds 2. The
		// reverse then starts once, because duration drops to 0.
		if(duration > 0)
		{
			if(playTime > duration)
			{
				tweenStartOn = false;
				duration = 0f;
				setDisable();
			}
			else
			{
				playTime += Time.deltaTime;
			}
		}
	}
}
