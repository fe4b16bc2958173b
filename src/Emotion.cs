/*
 * Drives a character face Animator: blinking on a random loop, a speech flag held for a duration,
 * timed emotions that fall back to a default face, and timed left or right looks. Emotions are
 * played by their enum name, so the Animator state names must match those names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum eFaceEmotionKind
{
	noFace,
	smile,
	angry,
	coward,
	embarrass,
	disappoint,
	surprised,
	tired
}

public class Emotion : MonoBehaviour
{

	private Animator myAnim;

	private int hash_blink;

	private string defaultEmotion = "noface";

	private float speechDuration;
	private float delay_emotion;

	void Awake()
	{
		myAnim = GetComponent<Animator> ();

		hash_blink = Animator.StringToHash ("blink");
	}

	void Start()
	{
		StartCoroutine (Blink ());
	}

	public void SpeechOn(float _duration)
	{
		if (myAnim != null && gameObject.activeInHierarchy)
		{
			myAnim.SetBool("speechOn", true);
			StartCoroutine (SpeechOff(_duration));
		}
	}

	/// <summary>
	/// If a countdown is already running, only its remaining time is replaced, so repeated SpeechOn
	/// calls extend one countdown instead of stacking several.
	/// </summary>
	IEnumerator SpeechOff(float _duration)
	{
		if (speechDuration > 0)
			speechDuration = _duration;
		else
		{
			speechDuration = _duration;
			while (speechDuration > 0)
			{
				speechDuration -= Time.deltaTime;
				yield return null;
			}
			myAnim.SetBool("speechOn", false);
		}
	}

	public void ResetEmotion()
	{
		delay_emotion = 0;
	
	}

	public void EmotionOnDirect (eEmotionKind _tt, float _delay)
	{
		// Plays the state at once, with no crossfade and no return to the default face; _delay is
		// not used.
		myAnim.Play(_tt.ToString());
	}

	public void EmotionOn (eEmotionKind _tt, float _delay)
	{
		EmotionOn(_tt.ToString(), _delay);
	}

	public void EmotionOn (string _tt, float _delay)
	{
		if (!gameObject.activeInHierarchy)
			return;

		// Every emotion is held for at least 1.2 s, so the branch below is taken.
		if (_delay < 1.2f)
			_delay = 1.2f;

		myAnim.CrossFade(_tt.ToString(), 1.1f);

		if (_delay > 0)
		{
			// If a NoFace countdown is already running, it is only reset; otherwise a new one is
			// started.
			if (delay_emotion > 0)
			{
				delay_emotion = _delay;
			}
			else
			{
				delay_emotion = _delay;
				StartCoroutine(NoFace());
			}
		}
	}

	public void SetDefaultEmotion(eEmotionKind _name)
	{
		defaultEmotion = _name.ToString ();
		if (delay_emotion <= 0)
			StartCoroutine (NoFace ());
	}

	public IEnumerator EmotionChange (string _from, string _to, float _delay)
	{
		myAnim.Play (_from);
		yield return new WaitForSeconds (_delay);
		myAnim.CrossFade(_to, 1.1f);
	}

	IEnumerator NoFace ()
	{
		while (delay_emotion > 0)
		{
			yield return null;
			delay_emotion -= Time.deltaTime;
		}

		delay_emotion = 0;
		myAnim.CrossFade(defaultEmotion, 1.1f);
	}


	public IEnumerator LookLeft (float _duration)
	{
		myAnim.CrossFade("look_L", 0.2f);
		yield return new WaitForSeconds (_duration);
		myAnim.CrossFade("noLook", 0.2f);
	}

	public IEnumerator LookRight (float _duration)
	{
		myAnim.CrossFade("look_R", 0.2f);
		yield return new WaitForSeconds (_duration);
		myAnim.CrossFade("noLook", 0.2f);
	}

	public void ResetLook ()
	{
		myAnim.CrossFade("noLook", 0.1f);
	}
	
	IEnumerator Blink ()
	{
		// The first blink comes after 1 to 3 s, and later blinks every 2 to 5 s.
		float delay = Random.Range (1f, 3f);
		while (true)
		{
			yield return new WaitForSeconds (delay);
			myAnim.SetTrigger (hash_blink);
			delay = Random.Range (2f, 5f);
		}
	}
}
