/*
 * Plays a bouncing Y-axis turn from startRot to targetRot degrees over 0.6 seconds, and setDisable
 * reverses it with a 0.1 second linear tween. Update deactivates the object when the factor is
 * zero. When TweenStart got a positive duration, Update calls setDisable once that time has
 * passed.
 */
using UnityEngine;

public class GUISetTweenRotation : MonoBehaviour
{
	private TweenRotation tween;
	private float duration;
	private float playTime;
	public int startRot = -90;
	public int targetRot = 345;

	void Awake()
	{
	}

	public void TweenStart(bool _show, float _duration)
	{
		if (_show)
		{
			gameObject.transform.rotation = Quaternion.Euler(0, startRot, 0);
			// Toggling off then on runs this object's OnDisable and OnEnable callbacks before the
			// tween begins.
			gameObject.SetActive(false);
			gameObject.SetActive(true);

			duration = _duration;
			playTime = 0f;

			tween = TweenRotation.Begin(gameObject, 0.6f, Quaternion.Euler(0, targetRot, 0));
			tween.delay = 0f;
			tween.method = UITweener.Method.BounceIn;
		}
		else
		{
			setDisable();
		}
	}
		
	public void setDisable()
	{
		//턴의 시작위치가 가운데에 놓이게 되는문제 해결
		if(tween != null)
		{
			tween.method = UITweener.Method.Linear;
			tween.duration = 0.1f;
			tween.PlayReverse();
		}
	}

	void Update ()
	{
		if(tween == null) return;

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
