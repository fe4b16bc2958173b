/*
 * Disables a UIButton's collider when it is clicked and shrinks it to zero scale in Update. Each
 * enable turns the collider back on and sets scale to one, whatever scale it had before.
 */
using UnityEngine;

public class GUIButtonManager : MonoBehaviour {

	Transform myTransform;
	bool disabled = false;

	void Awake()
	{
		myTransform = transform;
	}

	void OnEnable()
	{
		disabled = false;
		collider.enabled = true;
		myTransform.localScale = Vector3.one;
		UIButton button = GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, DisableButton);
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
