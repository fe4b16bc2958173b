/*
 * On ButtonOn, sends methodName as a message to targetObject; if none was assigned, Start looks it
 * up by targetObjectTag.
 */
using UnityEngine;

public class Button_Listener : MonoBehaviour {
	public string methodName;
	public GameObject targetObject;
	public string targetObjectTag;

	void Start()
	{
		if( targetObject == null )
			targetObject = GameObject.FindWithTag(targetObjectTag);
	}

	public void ButtonOn()
	{
		if( targetObject != null )
			targetObject.SendMessage(methodName);
	}
}
