/*
 * Holds the widgets of one mail row for UI_MailBox.RefreshItem to fill.
 */
using UnityEngine;

public class UI_MailSlot : MonoBehaviour 
{
	//Header
	public UISprite		pImg_Sender;
	public UILabel		pLabel_SendName;

	//Title
	public UILabel	pLabel_Title;

	//RemainTime
	public UILabel	pLabel_RemainTime;

	//Item_0
	public UISprite		pImg_RewardIcon;
	public UILabel		pLabel_Amount;

	/// <summary>
	/// Looks the widgets up by child path on wake, replacing any inspector assignments. If the row
	/// prefab lacks one of these names, Find returns null and the GetComponent call throws.
	/// </summary>
	void Awake() {
		Transform trans = transform;
		
		this.pImg_Sender			= trans.Find( "img_item" ).GetComponent<UISprite>();
		this.pLabel_SendName		= trans.Find( "txt_send_name" ).GetComponent<UILabel>();
		this.pLabel_Title			= trans.Find( "txt_mail_body" ).GetComponent<UILabel>();
		this.pLabel_RemainTime		= trans.Find( "bg_time" ).Find("txt_timestr").GetComponent<UILabel>();

		this.pImg_RewardIcon		= trans.Find( "bt_item" ).Find("img_item").GetComponent<UISprite>();
		this.pLabel_Amount			= trans.Find( "bt_item" ).Find("num_amount").GetComponent<UILabel>();
	}
}
