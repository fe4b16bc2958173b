/*
 * Moves a bag between its rest pose and an open pose. ButtonOn flips activeOn, plays the open or
 * close clip, and sends StopRun to the Player-tagged object. Each Update eases the position and
 * rotation toward whichever pose activeOn selects.
 */
using UnityEngine;

public class InventoryAnimation : MonoBehaviour {
	Transform myTransform;
	Animation myAnimation;
	
	Vector3 originPos;
	Vector3 targetPos;
	Quaternion originRot;
	bool activeOn = false;
	
	void Awake()
	{
		myTransform = transform;
		myAnimation = animation;
		originPos = myTransform.position;
		originRot = myTransform.rotation;
		
		// The open position is taken from the rest position: x goes to 0, and y and z each drop by
		// 0.5. For example, a rest position of (2, 1, 3) gives (0, 0.5, 2.5).
		targetPos = originPos;
		targetPos.x = 0f;
		targetPos.y -= 0.5f;
		targetPos.z -= 0.5f;
	}
	
	void Start()
	{
		myAnimation["bag_open"].speed = 0.3f;
		myAnimation["bag_close"].speed = 0.3f;
	}
	
	public void ButtonOn()
	{
		if (activeOn)
		{
			activeOn = false;
			myAnimation.Play("bag_close");
		}
		else
		{
			activeOn = true;
			myAnimation.Play("bag_open");
		}
		
		GameObject.FindWithTag("Player").SendMessage("StopRun", SendMessageOptions.DontRequireReceiver);
	}
	void Update()
	{
		if (activeOn)
		{
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 5f);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.Euler(300f, 0f, 0f), Time.deltaTime * 5f);
		}
		else
		{
			myTransform.position = Vector3.Lerp(myTransform.position, originPos, Time.deltaTime * 5f);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, originRot, Time.deltaTime * 5f);
		}
	}
}
