/*
 * Every frequency seconds, divides the frames rendered by the real seconds elapsed and shows the
 * rounded rate on the TextMesh on the same object. For example, 31 frames in 0.5 s shows 62 fps.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float frequency = 0.5f;

	public int FramesPerSec
	{
		get;
		protected set;
	}

	private void Start()
	{
		this.myText = base.GetComponent<TextMesh>();
		base.StartCoroutine(this.FPS());
	}

	private IEnumerator FPS()
	{
		for (;;)
		{
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(this.frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			this.FramesPerSec = Mathf.RoundToInt((float)frameCount / timeSpan);
			this.myText.text = this.FramesPerSec.ToString() + " fps";
		}
	}

	private TextMesh myText;
}
