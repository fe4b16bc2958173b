/*
 * Game-master panel: the GM looks up a player by nickname, then mails that player a reward, blocks
 * or unblocks their chat, blocks their account, or broadcasts a notice. Search sends a request,
 * and Search_CB fills the info label and sets searchSuccess, which Supply, Kick, KickOff and Block
 * each require. Each of those four reads the message box into txt_msg and opens a yes/no popup.
 * Its matching Confirm method then sends userNick and txt_msg as they are at confirm time, so a
 * new search made before answering changes the target. Reward type, code and count come from the
 * type buttons and two submit handlers, and SetRewardType_show displays the result.
 */
using UnityEngine;
using System;
using TalvoLio;
using PrinoNia;
using EvvafenStd;

public class UI_Master : MonoBehaviour
{
	// 유저닉네임
	string userNick = string.Empty;

	public UIInput input_nick;

	// 아이템 종류
	public Transform input_itemCode;
	/// <summary>
	/// Popup of reward-type buttons. Start expects its first child to hold the buttons, each
	/// carrying a ButtonHelper whose index is a reward type and a first child whose sprite is that
	/// type's icon.
	/// </summary>
	public Transform set_itemType;
	public Transform iconImg;

	// 보상코드
	int rewardType = (int)RewardManager.ItemType.GOLD;
	/// <summary>
	/// Item code for the selected type. It stays 0 until OnSubmit_ItemCode parses an entry, and it
	/// keeps its last value when the type changes.
	/// </summary>
	int rewardCode;

	// 보상량
	int rewardCount = 1;

	public UIInput input_notice;
	public UIInput input_msg;

	/// <summary>
	/// Snapshot of the message box taken when a popup opens. The Confirm methods send this copy,
	/// not the live input.
	/// </summary>
	string txt_msg = string.Empty;
	
	public UILabel userInfo;

	/// <summary>
	/// Search clears this, and Search_CB sets it whenever a reply arrives, whatever its resultCode.
	/// </summary>
	bool searchSuccess = false;
	void Start()
	{
		// Hooks every button under the first child of set_itemType to SetRewardType.
		int childCount = this.set_itemType.GetChild(0).childCount;
		for (int i = 0; i < childCount; i++)
		{
			EventDelegate.Add(
				this.set_itemType.GetChild(0).GetChild(i).GetComponent<UIButton>().onClick, 
				new EventDelegate.Callback(this.SetRewardType)
				);
		}

		input_msg.label.text = Localization.Get("chatGuide");

		// 지급 된 아이템 이미지 표시.
		SetRewardType_show ();

		// MasterUI
		switch (UserManager.Instance.GetGMLevel())
		{
			// Master GMs get the reward section. Searchers keep search and moderation but lose
			// rewards. Any other level closes the panel at once.
			case GM.GMLv.Master:
				base.transform.Find("set_item").gameObject.SetActive(true);
				break;

			case GM.GMLv.Searcher:
				base.transform.Find("set_item").gameObject.SetActive(false);
				// 유저 검색만
				break;

			default:
				UI_Control.Instance.CloseUI(eGUISetID.Master);
				break;
		}
	}

	// 유저 검색
	public void Search()
	{
		// GM 권한 검사
		if ((int)UserManager.Instance.GetGMLevel() < 1)
			return;

		// This is cleared before the empty-nick check, so an empty search also disables the
		// actions until a later reply arrives.
		searchSuccess = false;
		userNick = input_nick.value;

		if (string.IsNullOrEmpty(userNick))
			return;

		ActionParam param = new ActionParam();
		param["friendUserId"] = 0;
		param["friendNickName"] = input_nick.value;
		param["RequestType"] = 2;
		param["KnightDataType"] = 0;

		// The reply is handled asynchronously by Search_CB.
		GameAction.Send(2101, param, false, Search_CB);
	}

	// 유저 정보 받기
	public void Search_CB(eNetReceiveType type, GameAction gameAction)
	{
		searchSuccess = true;
		ActionResult ret = gameAction.GetResponseData();
		int resultCode = (int)ret["resultCode"];

		// A nonzero resultCode leaves the label showing the previous player's info.
		if (resultCode != 0)
		{
			return;
		}

		// 이제 정보 문자열로 만들 차례!
		string userInfoStr = string.Empty;
		userInfoStr += "ID : " + ret["UserId"] + "\n";
		userInfoStr += Localization.Get("Name") + " : " + ret["NickName"] + "\n";
		userInfoStr += Localization.Get("Guild Level") + " : " + ret["GuildLevel"] + "\n";
		userInfoStr += Localization.Get("Clan Title") + " : " + ret["ClanName"] + "\n";
		userInfoStr += "PvpPoint : " + ret["PvpPoint"] + "\n";
		userInfoStr += Localization.Get("Last Login") + NetTimeUtil.TimeFromTimestamp((long)ret["LoginDate"]) + "\n\n";

		userInfoStr += "Main Character : " + Localization.Get("knight_name_" + ret["KnightJobType"]) + "  ";
		userInfoStr += "Lv : " + ret["KnightLevel"] + "\n";
		
		int point = Convert.ToInt32(ret["VipPoint"]);
		// Converts raw VIP points to a level for display. The raw points are shown next to the
		// level in brackets.
		int rewardGrade = GetVIPLevelOther(point);

		userInfoStr += "VIP LV : " + rewardGrade + "   ( " + point + " )";

		userInfo.text = userInfoStr;
	}

	/// <summary>
	/// Returns the highest level from 1 to 15 whose HiGuildData.GetVIPCost the points reach,
	/// stopping at the first level not reached. If costs for levels 1 to 3 were 100, 500 and 1000,
	/// then 600 points would give level 2. Zero or negative points give 0 without any lookup.
	/// </summary>
	private int GetVIPLevelOther(int _point)
	{
		if (_point <= 0)
			return 0;

		int vipLevel = 0;

		for (int i = 0; i < 15; ++i)
		{
			int level = i + 1;
			int cost = HiGuildData.GetVIPCost(level);

			if (_point >= cost)
			{
				vipLevel = level;
			}
			else
			{
				break;
			}
		}

		return vipLevel;
	}

	void OnOpenMaster()
	{
		// Hides the reward-type popup whenever the panel opens.
		CloseRewardType();
	}

	void OnCloseMaster()
	{
	}

	// 조건에 맞는 유저 지급
	public void Supply()
	{
		// GM 권한 검사
		if (UserManager.Instance.GetGMLevel() != GM.GMLv.Master)
			return;

		// A reply must have arrived and a nickname must be set; otherwise an error is shown
		// instead of the confirm popup.
		if (searchSuccess == false ||
			string.IsNullOrEmpty(userNick))
		{
			GameManager.Instance.SimpleError("Search Target");
			return;
		}

		txt_msg = input_msg.value;

		if (string.IsNullOrEmpty(txt_msg))
		{
			GameManager.Instance.SimpleError_Direct("Fill message please.");
			return;
		}

		string itemName;
		// NGUI markup colors the nickname blue in the popup, and [c] keeps the label tint from
		// changing it.
		string targetInfo = "[c][0000ff]" + userNick + "[-][/c]\n";

		if (rewardCount > 0)
		{
			itemName = RewardManager.Instance.GetName(rewardType, rewardCode);
			targetInfo += itemName + "    x " + (rewardCount);
		}
		else
		{
			// Zero or negative counts stop here without any message.
			return;
		}

		ActionParam param = new ActionParam();
		// The popup receives the count and the reward's icon name under these keys.
		param["int"] = rewardCount;
		param["string"] = RewardManager.Instance.GetIconName(rewardType, rewardCode);
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, targetInfo, SupplyConfirm, null, param);
	}
	
	public void SupplyConfirm()
	{	
		Debug.Log(userNick + "," + rewardType + "," + rewardCode + "," + rewardCount);
		UserManager.Instance.GMC_SendMailItem(userNick, rewardType, rewardCode, rewardCount, txt_msg);
	}

	private void SetRewardType()
	{
		// UIButton.current is the button that fired. Its ButtonHelper index becomes the reward
		// type, and its first child's sprite becomes the shown icon.
		rewardType = UIButton.current.GetComponent<ButtonHelper>().index;
		CloseRewardType();
		iconImg.GetComponent<UISprite>().spriteName = UIButton.current.transform.GetChild(0).GetComponent<UISprite>().spriteName;

		SetRewardType_show();
	}

	public void OpenRewardType()
	{
		set_itemType.gameObject.SetActive(true);
	}

	public void CloseRewardType()
	{
		set_itemType.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only MATERIAL, SCROLL and EQUIP show the item-code input. The name label uses the current
	/// rewardCode, which may be left over from another type.
	/// </summary>
	private void SetRewardType_show()
	{
		switch (rewardType)
		{
			case (int)RewardManager.ItemType.MATERIAL:
			case (int)RewardManager.ItemType.SCROLL:
			case (int)RewardManager.ItemType.EQUIP:
				input_itemCode.gameObject.SetActive(true);
				break;
			default:
				input_itemCode.gameObject.SetActive(false);
				break;
		}

		base.transform.Find("set_item/name").GetComponent<UILabel>().text = RewardManager.Instance.GetName(rewardType, rewardCode);

	}

	// type and count
	public void OnSubmit_ItemCount()
	{
		string itemCount = UIInput.current.value;
		if (!string.IsNullOrEmpty(itemCount))
		{
			// Empty text keeps the previous count; otherwise the text must parse as an int.
			rewardCount = Convert.ToInt32(itemCount);
		}
	}

	public void OnSubmit_ItemCode()
	{
		string itemCode = UIInput.current.value;
		if (!string.IsNullOrEmpty(itemCode))
		{
			rewardCode = Convert.ToInt32(itemCode);
		}

		// The icon and name refresh even when the entry was empty, using the code already held.
		string iconName = RewardManager.Instance.GetIconName(rewardType, rewardCode);
		iconImg.GetComponent<UISprite>().spriteName = iconName;
		base.transform.Find("set_item/name").GetComponent<UILabel>().text = RewardManager.Instance.GetName(rewardType, rewardCode);
	}

	// 강제 퇴장
	public void Kick()
	{
		// GM 권한 검사
		if ((int)UserManager.Instance.GetGMLevel() < 1)
			return;

		// Without a search reply, this returns silently.
		if (searchSuccess == false)
		{
			return;
		}

		txt_msg = input_msg.value;

		if (string.IsNullOrEmpty(txt_msg))
		{
			GameManager.Instance.SimpleError_Direct("Fill message please.");
			return;
		}

		// NGUI markup shows the action word in red above the reason text.
		string msg = "[" + userNick + "]  [c][ff0000]Kick ![-][/c]\n" + txt_msg;
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, msg, KickConfirm);
	}

	public void KickConfirm()
	{
		UserManager.Instance.GMC_Chat_Block(userNick, txt_msg);
	}


	// 강제 퇴장 취소
	public void KickOff()
	{
		// GM 권한 검사
		if ((int)UserManager.Instance.GetGMLevel() < 1)
			return;

		if (searchSuccess == false)
		{
			return;
		}

		txt_msg = input_msg.value;

		if (string.IsNullOrEmpty(txt_msg))
		{
			GameManager.Instance.SimpleError_Direct("Fill message please.");
			return;
		}

		string msg = "[" + userNick + "]  [c][ff0000]Kick ![-][/c]\n" + txt_msg;
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, msg, KickOffConfirm);
	}

	public void KickOffConfirm()
	{
		UserManager.Instance.GMC_Chat_UnBlock(userNick, txt_msg);
	}

	// 계정 블럭
	public void Block()
	{
		// GM 권한 검사
		if ((int)UserManager.Instance.GetGMLevel() < 1)
			return;

		if (searchSuccess == false)
		{
			return;
		}

		txt_msg = input_msg.value;
		if (string.IsNullOrEmpty(txt_msg))
		{
			GameManager.Instance.SimpleError_Direct("Fill message please.");
			return;
		}

		string msg = "[" + userNick + "]  [c][ff0000]Block ![-][/c]\n" + txt_msg;
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, msg, BlockConfirm);
	}

	public void BlockConfirm()
	{
		UserManager.Instance.GMC_BlockUser(userNick, txt_msg);
	}

	// 노티스
	public void Notice()
	{
		// GM 권한 검사
		if ((int)UserManager.Instance.GetGMLevel() < 1)
			return;

		// An empty notice is ignored. After sending, the box is cleared and deselected so the next
		// notice starts fresh.
		if (string.IsNullOrEmpty(input_notice.value))
			return;

		if (!string.IsNullOrEmpty(input_notice.value))
		{
			TNetPacket<NetChat>.Instance.SendNotice(input_notice.value);

			input_notice.value = string.Empty;
			input_notice.isSelected = false;
		}
	}
}
