/*
 * Yes/no popup: either button first asks GameManager to hide the YESNO popup, then runs its own
 * optional callback. The text setters move and fill children found by name.
 */
using UnityEngine;

public class UIPopupYesNo : MonoBehaviour
{
	System.Action CallbackYesObj;
	System.Action CallbackNoObj;

	void Awake()
	{
	}

	public void ClickedYes()
	{
		GameManager.Instance.CommonPopupDisable(GameManager.eCommonPopupType.YESNO);
		if( CallbackYesObj != null )
			CallbackYesObj();
	}

	public void ClickedNo()
	{
		GameManager.Instance.CommonPopupDisable(GameManager.eCommonPopupType.YESNO);
		if( CallbackNoObj != null )
			CallbackNoObj();
	}

	/// <summary>
	/// Returns null when no child named bt_yes exists.
	/// </summary>
	public Transform GetYesObj()
	{
		return transform.Find("bt_yes");
	}

	public void SetCallbackYesObj(System.Action obj)
	{
		CallbackYesObj = obj;
	}

	public void SetCallbackNoObj(System.Action obj)
	{
		CallbackNoObj = obj;
	}
	
	public void SetInfoText(string _text)
	{
		//확인 질문
		Transform tf = transform.Find("txt_info");
		tf.GetComponent<UILabel>().text = _text;
	}

	/// <summary>
	/// Moves txt_info to Y 70 and hides txt_context, leaving only the question.
	/// </summary>
	public void HideContext()
	{
		//컨텍스트
		transform.Find("txt_info").localPosition = Vector3.up * 70;
		transform.Find("txt_context").gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows txt_context with the number as its text and _text as the sprite name of its first
	/// child, and moves txt_info to Y 106.
	/// </summary>
	public void SetContextText(int _num, string _text)
	{
		//컨텍스트
		transform.Find("txt_info").localPosition = Vector3.up * 106;
		Transform tf = transform.Find("txt_context");
		tf.gameObject.SetActive(true);
		tf.GetComponent<UILabel>().text = _num.ToString();
		tf.GetChild(0).GetComponent<UISprite>().spriteName = _text;
	}
}
