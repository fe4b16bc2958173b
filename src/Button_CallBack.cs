/*
 * Holds an optional System.Action and invokes it when ButtonOn is called; a null callback is
 * skipped.
 */
using UnityEngine;

public class Button_CallBack : MonoBehaviour
{
	public System.Action callback;

	void Start()
	{

	}

	public void SetCallBack(System.Action callback)
	{
		this.callback = callback;
	}

	public void ButtonOn()
	{
		if( callback != null )
			callback();
	}
}
