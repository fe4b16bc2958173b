/*
 * Moves the object from startPos back to its scene position at 230 units per second for duration
 * seconds. It then resets to startPos and deactivates, so each reactivation replays the entry.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
	public float duration = 1f;

	public Vector3 startPos = new Vector3(0f, 40f, 20f);

	private Transform myTransform;

	private Vector3 originPos;

	private float t;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.originPos = this.myTransform.position;
		this.myTransform.position = this.startPos;
	}

	private void Update()
	{
		if (this.t < this.duration)
		{
			this.t += Time.deltaTime;
			this.myTransform.position = Vector3.MoveTowards(this.myTransform.position, this.originPos, Time.deltaTime * 230f);
		}
		else
		{
			this.myTransform.position = this.startPos;
			this.t = 0f;
			base.gameObject.SetActive(false);
		}
	}
}
