/*
 * Toast that closes itself. Each enable starts a 1.8 second timer; when it ends, GameManager hides
 * the TOAST popup and then the optional callback runs. The text goes to the UILabel on the child
 * named txt_context.
 */
using UnityEngine;
using System.Collections;

public class UIPopupToast : MonoBehaviour
{
	System.Action CallbackYesObj;
	float displayTime = 1.8f;

	void OnEnable()
	{
		StartCoroutine(Disable());
	}

	public void SetContextText(string _text)
	{
		Transform tf = transform.Find("txt_context");
		tf.GetComponent<UILabel>().text = _text;
	}

	public void SetCallbackYesObj(System.Action obj)
	{
		CallbackYesObj = obj;
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds(displayTime);
		GameManager.Instance.CommonPopupDisable(GameManager.eCommonPopupType.TOAST);
		if( CallbackYesObj != null )
			CallbackYesObj();
	}
}
