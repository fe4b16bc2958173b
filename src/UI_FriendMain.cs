/*
 * Drives the friend screen, which has four tabs: 1 is my friends, 2 is received requests, 3 is
 * recommendations and 4 is search results. SetFriendMode shows the panels for a tab and points
 * friendList at the matching FriendManager list. It also styles the tab buttons and rebuilds the
 * populator with the indices 0..size-1. RefreshItem fills each row from friendList using its
 * dataIndex. The row-button handlers pick the entry by tab and call FriendManager senders. The
 * screen registers itself with FriendManager only while enabled.
 */
using System;
using System.Collections.Generic;
using TalvoLio;
using EvvafenStd;
using UnityEngine;

public class UI_FriendMain : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		// FriendManager holds a reference to this screen only while it is active; OnDisable clears
		// it.
		Singleton<FriendManager>.Instance.SetUIScript(this);
	}

	private void OnDisable()
	{
		Singleton<FriendManager>.Instance.SetUIScript(null);
	}

	public void StartUI()
	{
		Singleton<UI_Control>.Instance.StartUI(eGUISetID.FriendInfo);
	}

	public void CloseUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.FriendInfo);
	}

	private void OnStartFriendUI()
	{
		// The screen always opens on the my-friends tab.
		this.friendTabIndex = 0;
		this.SetFriendMode(1);
	}

	private void OnCloseFriendUI()
	{
	}

	public void SetFriendMode(int _tapIndex)
	{
		this.friendTabIndex = _tapIndex;
		Transform transform = base.transform.Find("set_countFriends");
		// Both children of the count panel are hidden first, and the branch below turns the right
		// one back on.
		for (int i = 0; i < 2; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		Transform transform2 = base.transform.Find("set_myFriend");
		Transform transform3 = base.transform.Find("set_etc");
		int num = _tapIndex;
		if (num != 1)
		{
			if (num != 4)
			{
				if (num != 3)
				{
					if (num != 2)
					{
						// An unknown index returns at this point, leaving both count children
						// hidden and friendList and the tab styling unchanged.
						return;
					}
					transform.GetChild(0).gameObject.SetActive(true);
					transform.GetChild(0).Find("bts_array").gameObject.SetActive(false);
					transform2.gameObject.SetActive(false);
					transform3.gameObject.SetActive(false);
					this.friendList = Singleton<FriendManager>.Instance.friendData.m_ltReceive;
				}
				else
				{
					transform.GetChild(0).gameObject.SetActive(true);
					transform.GetChild(0).Find("bts_array").gameObject.SetActive(false);
					transform2.gameObject.SetActive(false);
					transform3.gameObject.SetActive(true);
					this.friendList = Singleton<FriendManager>.Instance.friendData.m_ltRecommend;
				}
			}
			else
			{
				transform.GetChild(1).gameObject.SetActive(true);
				transform2.gameObject.SetActive(false);
				transform3.gameObject.SetActive(false);
				this.friendList = Singleton<FriendManager>.Instance.friendData.m_ltSearch;
			}
		}
		else
		{
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(0).Find("bts_array").gameObject.SetActive(true);
			transform2.gameObject.SetActive(true);
			transform3.gameObject.SetActive(false);
			this.friendList = Singleton<FriendManager>.Instance.friendData.m_ltMyFriend;
		}
		for (int j = 0; j < 4; j++)
		{
			Transform transform4 = base.transform.Find("tabs").GetChild(j);
			Vector3 localPosition = transform4.localPosition;
			UISprite component = transform4.GetChild(0).GetComponent<UISprite>();
			if (transform4 != null)
			{
				// Tab children are 0-based while tab indices start at 1, so child j is the active
				// tab when j+1 matches.
				if (j + 1 == this.friendTabIndex)
				{
					localPosition.y = 4f;
					component.color = Color.white;
					component.spriteName = "bg_tab4";
					component.height = 60;
				}
				else
				{
					localPosition.y = 0f;
					component.spriteName = "bg_tab3";
					component.color = new Color(0.95f, 0.48f, 0.26f, 1f);
					component.height = 50;
				}
			}
			transform4.localPosition = localPosition;
		}
		// The counter shows the accepted-friend count against a fixed limit of 50, whatever the
		// tab.
		transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = Singleton<FriendManager>.Instance.GetCount(eFriendType.FRIENDS_TYPE_FRIEND_USER) + "/" + 50;
		if (this.friendList.size <= 0)
		{
			base.transform.Find("txt_message").gameObject.SetActive(true);
			// Only the my-friends tab gets the "no friend" text; every other empty tab shows "no
			// data".
			if (_tapIndex == 1)
			{
				string text = Localization.Get("There is no friend.");
				base.transform.Find("txt_message").GetComponent<UILabel>().text = text;
			}
			else
			{
				string text2 = Localization.Get("There is no data.");
				base.transform.Find("txt_message").GetComponent<UILabel>().text = text2;
			}
		}
		else
		{
			base.transform.Find("txt_message").gameObject.SetActive(false);
		}
		List<int> list = new List<int>();
		for (int k = 0; k < this.friendList.size; k++)
		{
			list.Add(k);
		}
		// The populator gets row indices, not data, and each row later reads friendList by that
		// index.
		this.populator.InitNew(list, base.gameObject);
	}

	public void SetCurrentButton(ActionParam _param)
	{
		this.curParam = _param;
	}

	public void RefreshUI_Simple()
	{
		// If a row was recorded through SetCurrentButton, only that row is redrawn and the record
		// is cleared; otherwise the whole tab is rebuilt.
		if (this.curParam != null)
		{
			this.RefreshItem(this.curParam);
			this.curParam = null;
		}
		else
		{
			this.RefreshUI();
		}
	}

	public void SortFriend_Lv()
	{
		Singleton<FriendManager>.Instance.SortMyFriendLevelDesc();
		// Sorting changes the my-friends list in place, then rebuilds through SetFriendMode so the
		// rows follow the new order.
		this.RefreshUI();
	}

	public void SortFriend_Time()
	{
		Singleton<FriendManager>.Instance.SortMyFriendLoginTimeAsc();
		this.RefreshUI();
	}

	public void RefreshUI()
	{
		this.SetFriendMode(this.friendTabIndex);
	}

	public void OnClick_Tap()
	{
		int index = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		this.SetFriendMode(index);
		int num = 0;
		// The switch maps tab index to a refresh request type: tab 1 to 1, tab 2 to 3 and tab 3 to
		// 4. Tab 4 gets 0, so no refresh is sent.
		switch (index)
		{
		case 1:
			num = 1;
			break;
		case 2:
			num = 3;
			break;
		case 3:
			num = 4;
			break;
		}
		if (num != 0)
		{
			if (num != 4)
			{
				Singleton<FriendManager>.Instance.Send_RefreshFriendInfo(num);
			}
			else if (Singleton<FriendManager>.Instance.friendData.m_ltRecommend.size == 0)
			{
				Singleton<FriendManager>.Instance.Send_RefreshFriendInfo(num);
			}
		}
		base.StartCoroutine(this.populator.ResetList());
	}

	public void RefreshItem(ActionParam _param)
	{
		Transform item = (Transform)_param["item"];
		int num = (int)_param["dataIndex"];
		// This guards rows whose index outran a shrunken list, for example after MinusData or a
		// server update.
		if (this.friendList.size <= 0 || num >= this.friendList.size)
		{
			return;
		}
		BaseFriendData baseFriendData = this.friendList[num];
		item.Find("txt_pname").GetComponent<UILabel>().text = baseFriendData.strNickName;
		long serverTimeTick = Singleton<UserManager>.Instance.GetServerTimeTick();
		// The gap between server time and loginDate is divided by 1000 before formatting. Example:
		// a gap of 90000 gives 90.
		long num2 = (serverTimeTick - baseFriendData.loginDate) / 1000L;
		string text = HiStdUtil.TimeFormatedOnOffline(num2);
		item.Find("txt_logintime").GetComponent<UILabel>().text = text;
		item.Find("num_guildLV").GetComponent<UILabel>().text = baseFriendData.guildLevel.ToString();
		int iconIndex = baseFriendData.iconIndex;
		item.Find("icon_guild").GetComponent<UISprite>().spriteName = "cha_thumbnail" + baseFriendData.knightJobType.ToString();
		item.Find("icon_guild").GetChild(0).GetComponent<UILabel>().text = baseFriendData.knightLevel.ToString();
		Transform transform = item.Find("bt_enter");
		Transform transform2 = item.Find("bt_delete");
		Transform transform3 = item.Find("bt_getBread");
		Transform transform4 = item.Find("bt_sendBread");
		switch (this.friendTabIndex)
		{
		case 1:
			transform.gameObject.SetActive(false);
			transform2.gameObject.SetActive(true);
			// Send-bread shows until bread has been sent, and get-bread shows only while an item
			// is waiting.
			transform4.gameObject.SetActive(!baseFriendData.sendItem);
			transform3.gameObject.SetActive(baseFriendData.recvItem);
			item.Find("icon_collaborate").gameObject.SetActive(!baseFriendData.useFriend);
			break;
		case 2:
			transform.gameObject.SetActive(true);
			transform2.gameObject.SetActive(true);
			transform3.gameObject.SetActive(false);
			transform4.gameObject.SetActive(false);
			item.Find("icon_collaborate").gameObject.SetActive(false);
			transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("Accept");
			break;
		case 3:
			transform.gameObject.SetActive(true);
			transform2.gameObject.SetActive(false);
			transform3.gameObject.SetActive(false);
			transform4.gameObject.SetActive(false);
			item.Find("icon_collaborate").gameObject.SetActive(false);
			transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("RequestFriend");
			break;
		case 4:
			transform.gameObject.SetActive(true);
			transform2.gameObject.SetActive(false);
			transform3.gameObject.SetActive(false);
			transform4.gameObject.SetActive(false);
			// On search results the request button is hidden for the player's own account, for
			// existing friends and for users already in the request list.
			if (baseFriendData.userId == Singleton<UserManager>.Instance.UserId || Singleton<FriendManager>.Instance.GetFriend(eFriendType.FRIENDS_TYPE_FRIEND_USER, baseFriendData.userId) != null || Singleton<FriendManager>.Instance.GetFriend(eFriendType.FRIENDS_TYPE_REQUEST_USER, baseFriendData.userId) != null)
			{
				transform.gameObject.SetActive(false);
			}
			item.Find("icon_collaborate").gameObject.SetActive(false);
			transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("RequestFriend");
			break;
		}
	}

	private void ButtonClickObject_0(int _dataIndex)
	{
		BaseFriendData baseFriendData = null;
		int num = this.friendTabIndex;
		switch (num)
		{
		// On tab 1 the entry is only looked up and no request is sent, but the row is still
		// removed below.
		case 1:
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltMyFriend.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltMyFriend[_dataIndex];
			break;
		case 2:
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltReceive.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltReceive[_dataIndex];
			this.AcceptFriend(baseFriendData);
			break;
		case 3:
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltRecommend.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltRecommend[_dataIndex];
			this.RequestFriend(baseFriendData);
			break;
		case 4:
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltSearch.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltSearch[_dataIndex];
			this.RequestFriend(baseFriendData);
			break;
		}
		// Out-of-range indices return before this line, so only a handled click removes a row from
		// the populator.
		this.populator.MinusData(_dataIndex);
	}

	private void ButtonClickObject_1(int _dataIndex)
	{
		BaseFriendData baseFriendData = null;
		int num = this.friendTabIndex;
		if (num != 1)
		{
			if (num != 2)
			{
				// Delete only acts on the my-friends and received tabs; on the received tab it
				// declines a request through the same delete flow.
				return;
			}
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltReceive.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltReceive[_dataIndex];
			this.DeleteFriend(baseFriendData);
		}
		else
		{
			if (_dataIndex < 0 || _dataIndex >= Singleton<FriendManager>.Instance.friendData.m_ltMyFriend.size)
			{
				return;
			}
			baseFriendData = Singleton<FriendManager>.Instance.friendData.m_ltMyFriend[_dataIndex];
			this.DeleteFriend(baseFriendData);
		}
	}

	private void ButtonClickObject_2(int _dataIndex)
	{
		if (this.friendTabIndex != 1)
		{
			return;
		}
		// The row index is passed straight to FriendManager, so it has to match the order of the
		// my-friends list.
		Singleton<FriendManager>.Instance.SendBreadTo(_dataIndex);
	}

	private void ButtonClickObject_3(int _dataIndex)
	{
		if (this.friendTabIndex != 1)
		{
			return;
		}
		Singleton<FriendManager>.Instance.RecvBreadTo(_dataIndex);
	}

	private void RequestFriend(BaseFriendData friendData)
	{
		// Entries with user id 0 are ignored. The toast appears only when Send_RequestFriend
		// returns true.
		if (friendData.userId == 0L)
		{
			return;
		}
		if (Singleton<FriendManager>.Instance.Send_RequestFriend(eFriendRequestType.REQ_FRIEND_REQUEST, friendData.userId, eFriendType.FRIENDS_TYPE_NONE))
		{
			string text = Localization.Get("errorMsg_801");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text, null, null, null, 0L);
		}
	}

	private void CancelFriend(BaseFriendData friendData)
	{
		if (friendData.userId == 0L)
		{
			return;
		}
		if (Singleton<FriendManager>.Instance.Send_RequestFriend(eFriendRequestType.REQ_FRIEND_CANCEL, friendData.userId, friendData.friendType))
		{
			string text = Localization.Get("errorMsg_804");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text, null, null, null, 0L);
		}
	}

	private void AcceptFriend(BaseFriendData friendData)
	{
		if (friendData.userId == 0L)
		{
			return;
		}
		if (Singleton<FriendManager>.Instance.Send_RequestFriend(eFriendRequestType.REQ_FRIEND_ACCEPT, friendData.userId, friendData.friendType))
		{
			string text = Localization.Get("errorMsg_802");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text, null, null, null, 0L);
		}
	}

	private void DeleteFriend(BaseFriendData friendData)
	{
		if (friendData.userId == 0L)
		{
			return;
		}
		// The confirm callback takes no arguments, so the target is kept here; a second delete
		// before confirming replaces it.
		this.curFriendData = friendData;
		string text = Localization.Get("confirm_delete_friedn");
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, text, new Action(this.DeleteFriendConfirm), null, null, 0L);
	}

	private void DeleteFriendConfirm()
	{
		if (Singleton<FriendManager>.Instance.Send_RequestFriend(eFriendRequestType.REQ_FRIEND_DELETE, this.curFriendData.userId, this.curFriendData.friendType))
		{
			string text = Localization.Get("errorMsg_803");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text, null, null, null, 0L);
		}
	}

	public void OnBtn_FindNickname()
	{
		Transform transform = base.transform.Find("set_countFriends/set_searchFriends/bg_input/text_input");
		UILabel component = transform.GetComponent<UILabel>();
		// Empty input is ignored, and input with a space is rejected with error code 20002 before
		// anything is sent.
		if (component.text.Length <= 0)
		{
			return;
		}
		if (component.text.Contains(" "))
		{
			GameManager.Instance.SimpleError("errorCode_20002");
			return;
		}
		ActionParam actionParam = new ActionParam();
		actionParam["friendUserId"] = 0;
		actionParam["friendNickName"] = component.text;
		// RequestType 2 with user id 0 asks for a lookup by nickname, and
		// FriendManager.Recv_FindUserNickname handles the reply.
		actionParam["RequestType"] = 2;
		actionParam["KnightDataType"] = 0;
		GameAction.Send(2101, actionParam, false, new Action<eNetReceiveType, GameAction>(Singleton<FriendManager>.Instance.Recv_FindUserNickname));
	}

	public void OnBtn_SendBreadAll()
	{
		if (this.friendTabIndex != 1)
		{
			return;
		}
		Singleton<FriendManager>.Instance.SendBreadAll();
	}

	public void OnBtn_RecvBreadAll()
	{
		if (this.friendTabIndex != 1)
		{
			return;
		}
		Singleton<FriendManager>.Instance.RecvBreadAll();
	}

	public void OnBtn_RefreshRecommned()
	{
		// Clicks within one real-time second of the last accepted refresh are ignored. startTime
		// starts at 0, so this also holds during the first second after startup.
		if (Time.realtimeSinceStartup - this.startTime <= 1f)
		{
			return;
		}
		Singleton<FriendManager>.Instance.Send_RefreshFriendInfo(4);
		this.startTime = Time.realtimeSinceStartup;
	}

	public InfiniteListPopulator populator;

	private int friendTabIndex;

	/// <summary>
	/// This list is owned by FriendManager and switched on each tab change; this screen reads it
	/// but never replaces its contents.
	/// </summary>
	private BetterList<BaseFriendData> friendList;

	private ActionParam curParam;

	private BaseFriendData curFriendData;

	private float startTime;
}
