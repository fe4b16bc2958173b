/*
 * Drifts along +z at 0.1 units per second and deactivates past z 0.1; trigger contacts get a
 * Reflect message, and EraseBulletOn moves it back to the origin.
 */
using UnityEngine;

public class EraseBullet : MonoBehaviour
{
	private Transform myTransform;

	private void Awake()
	{
		this.myTransform = base.transform;
	}

	public void EraseBulletOn()
	{
		this.myTransform.position = Vector3.zero;
	}

	private void OnTriggerEnter(Collider other)
	{
		other.SendMessage("Reflect", SendMessageOptions.DontRequireReceiver);
	}

	private void Update()
	{
		this.myTransform.position += Vector3.forward * Time.deltaTime * 0.1f;
		if (this.myTransform.position.z > 0.1f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
