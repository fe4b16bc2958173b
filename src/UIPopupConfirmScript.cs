/*
 * Confirm popup: clicking confirm runs the optional callback, then asks GameManager to hide the
 * CONFIRM popup. SetContextText writes to the UILabel on the child named txt_info.
 */
using UnityEngine;

public class UIPopupConfirmScript : MonoBehaviour
{
	System.Action CallbackConfirmObj;

	public void ClickedConfirm()
	{
		Debug.Log("[INFO] ClickedConfirm - UIPopupConfirmScript");

		if( CallbackConfirmObj != null )
			CallbackConfirmObj();
		GameManager.Instance.CommonPopupDisable(GameManager.eCommonPopupType.CONFIRM);
	}

	public void SetCallbackYesObj(System.Action obj)
	{
		CallbackConfirmObj = obj;
	}

	public void SetContextText(string _text)
	{
		Transform tf = transform.Find("txt_info");
		tf.GetComponent<UILabel>().text = _text;
	}
}
