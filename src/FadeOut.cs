/*
 * After each enable, waits delay seconds or starts at once, then shrinks all axes by speed per
 * second. Once x scale drops below 0.1 it deactivates and restores its original scale; from scale
 * 1 at speed 3 this takes about 0.3 seconds.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
	public float speed = 3f;

	public float delay;

	private bool fadeStart;

	private Transform myTransform;

	private Vector3 originScale;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.originScale = this.myTransform.localScale;
	}

	private void OnEnable()
	{
		if (this.delay > 0f)
		{
			base.Invoke("FadeStart", this.delay);
		}
		else
		{
			this.FadeStart();
		}
	}

	private void FadeStart()
	{
		this.fadeStart = true;
	}

	private void Update()
	{
		if (this.fadeStart)
		{
			this.myTransform.localScale -= Vector3.one * Time.deltaTime * this.speed;
			if (this.myTransform.localScale.x < 0.1f)
			{
				base.gameObject.SetActive(false);
				this.myTransform.localScale = this.originScale;
				this.fadeStart = false;
			}
		}
	}
}
