using UnityEngine;
using System.Collections;

/// <summary>
/// An effect whose animation loops: EfOn shows it and plays the animation again and again for
/// duration seconds, then hides it.
/// </summary>
public class Ef_ani_loop : MonoBehaviour
{
	public float duration = 1f;

	public void EfOn()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Loop());
	}

	IEnumerator Loop()
	{
		Animation anim = GetComponent<Animation>();
		float delay = duration;
		while (delay > 0f)
		{
			if (anim != null && !anim.isPlaying)
			{
				anim.Play();
			}
			delay -= Time.deltaTime;
			yield return null;
		}
		if (anim != null)
		{
			anim.Stop();
		}
		gameObject.SetActive(false);
	}
}
