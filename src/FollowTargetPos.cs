/*
 * Copies the target's world position onto this object every frame while a target is set.
 */
using UnityEngine;

public class FollowTargetPos : MonoBehaviour
{
	public Transform target;

	private Transform myTransform;

	private void Awake()
	{
		this.myTransform = base.transform;
	}

	private void Update()
	{
		if (this.target != null)
		{
			this.myTransform.position = this.target.position;
		}
	}
}
