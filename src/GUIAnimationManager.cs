/*
 * Hides a button after its UIPlayAnimation finishes: the finish event turns off the collider, and
 * Update shrinks the scale toward zero at 30 units per second. Re-enabling restores the collider
 * and the scale captured in Awake.
 */
using UnityEngine;

public class GUIAnimationManager : MonoBehaviour {

	Transform myTransform;
	bool disabled = false;
	Vector3 originalScale;

	void Awake()
	{
		myTransform = transform;
		originalScale = myTransform.localScale;
	}

	void OnEnable()
	{
		if(disabled)
		{
			disabled = false;
			collider.enabled = true;
			myTransform.localScale = originalScale;
		}
		UIPlayAnimation button = GetComponent<UIPlayAnimation>();
		EventDelegate.Add(button.onFinished, DisableButton);
	}

	public void DisableButton()
	{
		disabled = true;
		collider.enabled = false;
	}

	void Update()
	{
		//스프라이트가 나왔다가 들어가 버리는 것을 방지
		if(disabled)
		{
			myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.zero, Time.deltaTime * 30);
		}
	}
}
