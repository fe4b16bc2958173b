/*
 * Forwards SetEvent as the named message, with this transform, to target, which defaults to the
 * parent.
 */
using UnityEngine;

public class AnimationReciever : MonoBehaviour
{
	public Transform	target;
	public string		eventName = "SetEvent";

	void Start ()
	{
		if(target == null)
		{
			target = transform.parent;
		}
	}

	public void SetEvent()
	{
		if(target != null)
		{
			target.SendMessage(eventName, transform, SendMessageOptions.DontRequireReceiver);
		}
	}
}
