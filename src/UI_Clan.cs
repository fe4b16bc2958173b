/*
 * Drives a five-tab clan panel: clan members, recommended clans, the player's own pending join
 * requests, applicants awaiting the master's approval, and clan search by name. The Show* methods
 * turn the count of one ClanManager list into the indexes 0..n-1 and pass them to the populator,
 * which calls RefreshItem once per row with a dataIndex into the list picked by the current
 * tabIndex. ShowClanInfo recomputes existClan and then calls SetTab, whose command code reports
 * the result of a clan command and decides whether the list is rebuilt. Row buttons go through
 * ButtonClickObject_0/1/2, which store curDataIndex for later use by KickConfirm and by SetTab's
 * join-request case.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TalvoLio;
using EvvafenStd;
using PacketModel;

public class UI_Clan : MonoBehaviour
{
	/// <summary>
	/// Both the loops in JudgeShowTab and SetTab call GetChild for 0..4 on tabs, so tabs needs at
	/// least five children.
	/// </summary>
	private const int MAXTAB = 5;
	/// <summary>
	/// tabIndex is cast straight to this enum, so the order of these values must match the order of
	/// the child buttons under tabs.
	/// </summary>
	enum eClanListType
	{
		CLAN_MEMBER,
		RECOMMEND_CLAN,
		REQUEST_JOIN,
		JOIN_CONFIRM,
		SEARCH
	};

	private Color defaultColor = new Color(1f, 0.6f, 0f);
	// UI_House 참조
	private UI_House script_UI_House = null;

	private Transform clanInfo;
	private Transform clanInfo_empty;
	private Transform tabs;
	public InfiniteListPopulator populator = null;

	//클랜 탭 인덱스. 멤버 , 추천 , 요청 , 가입확인 , 검색 
	private int tabIndex = 0;
	/// <summary>
	/// When set, the next SetTab asks the server again instead of showing the cached list;
	/// ShowRecommendClanList and ShowMemberList clear them.
	/// </summary>
	private bool refresh_Recommend = false;
	private bool refresh_ClanMember = false;

	/// <summary>
	/// Set only in ShowClanInfo from a nonzero ClanManager.GetID(); tab visibility and the join
	/// buttons read it, so ShowClanInfo must run before them.
	/// </summary>
	private bool existClan = false;
	/// <summary>
	/// Flag picked in the create popup: random at open, replaced by SetFlag, and sent as resultStr1
	/// by CreatClan.
	/// </summary>
	int cur_flagIndex = 0;

	void Awake()
	{
		clanInfo = transform.Find ("ClanInfo");
		clanInfo_empty = transform.Find ("ClanInfo_empty");
		tabs = transform.Find ("tabs");

		// Needs a GameObject tagged "ui" carrying UI_House when Awake runs; OnCloseUI, ClanChat
		// and UIOn_ClanWar use this reference.
		script_UI_House = GameObject.FindWithTag ("ui").GetComponent<UI_House> ();
	}

	void OnStartUI()
	{
		// Forces the member tab to fetch fresh data the first time it is shown after opening.
		refresh_ClanMember = true;
		CloseCreatClan ();
		ClanManager.Instance.Send_RequestClanData ();
	}

	//창이 닫힐때 길드 레밸링
	void OnCloseUI()
	{
		script_UI_House.RefreshGuildLevel();
	}

	public void SetTabButton()
	{
		// SetTab(0) matches none of the command cases, so it only rebuilds the list and lays out
		// the tabs.
		tabIndex = UIButton.current.GetComponent<ButtonHelper>().index;
		SetTab (0);
	}

	/// <summary>
	/// The member tab shows only inside a clan, the recommend and request tabs only outside one,
	/// the approval tab only for the master, and search always. If the selected tab ends up hidden,
	/// the first active one is taken: leaving a clan while on tab 0 hides it, tab 1 is active, so
	/// tabIndex becomes 1. activeInHierarchy also needs active parents, so on an inactive panel
	/// tabIndex stays as it was.
	/// </summary>
	private void JudgeShowTab()
	{
		tabs.GetChild (0).gameObject.SetActive(existClan);
		tabs.GetChild (1).gameObject.SetActive(!existClan);
		tabs.GetChild (2).gameObject.SetActive(!existClan);
		tabs.GetChild (3).gameObject.SetActive(ClanManager.Instance.IsMaster());
		tabs.GetChild (4).gameObject.SetActive(true);
		if(!tabs.GetChild (tabIndex).gameObject.activeInHierarchy)
		{
			for(int i=0;i<MAXTAB;i++)
			{
				if(tabs.GetChild (i).gameObject.activeInHierarchy)
				{
					tabIndex = i;
					break;
				}
			}
		}
	}

	//탭 세팅 
	private void SetTab(int _cmdType)
	{
		// Runs first so tabIndex points at a visible tab before any list request or layout uses
		// it.
		JudgeShowTab ();

		// Codes match those sent by Send_ClanCommand in this class: 1 request, 2 cancel, 3 leave,
		// 10 approve, 11 deny, 12 kick, 1000 disband. Cases 3, 10, 12 and 1000 return after asking
		// for clan data again, skipping the list rebuild and tab layout.
		switch(_cmdType)
		{
			//가입 요청 완료
			case 1:
				// curDataIndex comes from the last ButtonClickObject_0 click; a nonzero
				// RequestFlag makes RefreshItem hide that clan's join button. This assumes
				// m_searchList is unchanged since the click.
				ClanManager.Instance.m_searchList[curDataIndex].RequestFlag = 1;
				GameManager.Instance.SimpleError("Request Complete");
				break;
			//가입 요청 취소 완료
			case 2:
				// After a cancel, the next visit to the recommend tab fetches the list again.
				refresh_Recommend = true;
				GameManager.Instance.SimpleError("Cancel Join");
				break;
			//클랜 가입 완료
			case 10:
				refresh_ClanMember = true;
				ClanManager.Instance.Send_RequestClanData ();
				GameManager.Instance.SimpleError ("Approve Complete");
				return;
			//클랜 거절 완료
			case 11:
				GameManager.Instance.SimpleError("Deny Complete");
				break;
			//멤버 추방
			case 12:
				refresh_ClanMember = true;
				ClanManager.Instance.Send_RequestClanData ();
				GameManager.Instance.SimpleError ("Kick Complete");
				return;
			//클랜 탈퇴 완료 (마스터>해체 클랜원>탈퇴)
			case 3:
				ClanManager.Instance.Send_RequestClanData ();
				GameManager.Instance.SimpleError ("Leave Clan Complete");
				return;
			//클랜 해체 완료
			case 1000:
				ClanManager.Instance.Send_RequestClanData ();
				GameManager.Instance.SimpleError ("Disband Clan Complete");
				return;
		}

		//populator 세팅 
		populator.InitNew (new List<int>(), gameObject);
		//이후 갱신 
		switch((eClanListType)tabIndex)
		{
			case eClanListType.CLAN_MEMBER :
				// The cached member list is reused unless it is empty or a refresh was flagged.
				if(ClanManager.Instance.m_memberList.Count == 0 || refresh_ClanMember == true)
					ClanManager.Instance.Send_RequestClanMemberData();
				else
					ShowMemberList ();
				break;
			//추천 & 서치 클랜 리스트 요청 
			case eClanListType.RECOMMEND_CLAN :
				// m_searchList is shared by the recommend and search tabs, so a search result can
				// be shown here until a refresh is flagged.
				if(ClanManager.Instance.m_searchList.Count == 0 || refresh_Recommend == true)
					ClanManager.Instance.Send_RecommandClans(10);
				else
					ShowRecommendClanList ();
				break;
			//요청 한 클랜 리스트 요청 
			case eClanListType.REQUEST_JOIN :
					// The request and approval tabs ask the server on every visit, with no cache
					// check.
					ClanManager.Instance.Send_UserRequestClan();
				break;
			//클랜 멤버 가입 요청 리스트 
			case eClanListType.JOIN_CONFIRM :
					ClanManager.Instance.Send_RequestClanRequestData();
				break;
			//클랜 서치 
			case eClanListType.SEARCH :
				// The search tab stays empty until SearchClan is used.
				break;
		}

		//검색창 , 새로고침 버튼 및 탭 배치 
		Transform set_sub = transform.Find("set_sub");
		// set_sub child 1 (the search box) is shown only on the search tab; the refresh button
		// below only on the recommend tab.
		if(tabIndex == 4)
			set_sub.GetChild(1).gameObject.SetActive(true);
		else
			set_sub.GetChild(1).gameObject.SetActive(false);

		if(tabIndex == 1)
			clanInfo_empty.Find("bt_Refresh").gameObject.SetActive(true);
		else
			clanInfo_empty.Find("bt_Refresh").gameObject.SetActive(false);

		// Visible tabs are placed left to right 200 units apart from -200. Without a clan tabs 1,
		// 2, 4 get -200, 0, 200; a master in a clan gets tabs 0, 3, 4 at the same spots.
		int sx = -200;
		for(int i=0;i<MAXTAB;i++)
		{
			Transform tab = tabs.GetChild (i);
			Transform bg = tabs.GetChild (i).GetChild(0);
			if(tab.gameObject.activeInHierarchy)
			{
				tab.localPosition = Vector3.right * sx;
				sx += 200;
			}
			else
				continue;

			// The selected tab gets the taller 50 background at zero offset; the others are 42
			// high and dropped by 2.
			if(i==tabIndex)
			{
				bg.GetComponent<UISprite> ().spriteName = "bg_tab2";
				bg.GetComponent<UISprite> ().height = 50 ;
				bg.localPosition = Vector3.zero;
			}
			else
			{
				bg.GetComponent<UISprite> ().spriteName = "bg_tab3";
				bg.GetComponent<UISprite> ().height = 42 ;
				bg.localPosition = Vector3.up * -2f;
			}
		}
	}

	//클랜 채팅 바로가기 버튼 이벤트
	public void ClanChat()
	{
		script_UI_House.UIOn_Chatting_Clan ();
	}

	//특정 메뉴로 이동할때도 사용 cmdType 은 해당 클랜작업에 따름 
	public void ShowClanInfo(int _cmdType)
	{
		// existClan must be set before SetTab, since JudgeShowTab reads it.
		int clanID = ClanManager.Instance.GetID ();
		existClan = clanID == 0 ? false : true;

		SetTab (_cmdType);

		if(existClan == false)
		{
			clanInfo.gameObject.SetActive(false);
			clanInfo_empty.gameObject.SetActive(true);

			//여기서 별도로 처리해준다
			string clanName = Crypto.GetPrefsString("ClanName",string.Empty);
			// Clearing the stored name while clanless makes any later join differ from it, so the
			// approval message fires.
			if(clanName != string.Empty)
			{
				Crypto.SetPrefsString("ClanName",string.Empty);
			}
		}
		else
		{
			clanInfo_empty.gameObject.SetActive(false);
			clanInfo.gameObject.SetActive(true);
			
			// The name comes from GuildManager while the other fields come from
			// ClanManager.m_clanData.
			String clanName = (string)GuildManager.Instance.GetData().clanName;
			int personnel = ClanManager.Instance.m_clanData.UserCount;
			clanInfo.Find("num_CP").GetComponent<UILabel>().text = ClanManager.Instance.m_clanData.Point.ToString();
			clanInfo.Find("txt_clanTitle").GetComponent<UILabel>().text = clanName;
			clanInfo.Find("num_clanSince").GetComponent<UILabel>().text = ClanManager.Instance.GetJoinTime().ToString("yyyy-MM-dd");
			clanInfo.Find("num_clanMemb").GetComponent<UILabel>().text = personnel + "/" + ClanManager.Instance.m_clanData.SlotCount.ToString();
			clanInfo.Find("txt_clanMaster").GetComponent<UILabel>().text =  "[c][996633]"+ Localization.Get("Clan Master") + "[-][/c]   " + ClanManager.Instance.m_clanData.MasterName;

			int flagIndex = ClanManager.Instance.m_clanData.FlagIndex;
			Debug.Log(flagIndex);
			clanInfo.Find("icon_clan").GetComponent<UISprite>().spriteName = "guild_flag" + flagIndex;

			// ExitClanConfirm follows the same split: the master disbands, members leave.
			if(ClanManager.Instance.IsMaster())
				clanInfo.Find("bt_Break").GetChild(0).GetComponent<UILabel>().text = Localization.Get("Disband");
			else
				clanInfo.Find("bt_Break").GetChild(0).GetComponent<UILabel>().text = Localization.Get("Leave");

			// Shows the approval message once per new clan: stored "" and current "Foo" gives the
			// message and stores "Foo"; later opens compare equal and stay silent.
			string orgClan = Crypto.GetPrefsString("ClanName",string.Empty);
			if(orgClan != clanName)
			{
				string str = string.Format(Localization.Get("Approve Msg"),"[c][ff00ff]" + clanName + "[-][/c]");
				GameManager.Instance.SimpleError(str);
				Crypto.SetPrefsString("ClanName",clanName);
			}
		}
	}

	//추천&서치 리스트 표시
	public void ShowRecommendClanList()
	{
		refresh_Recommend = false;
		int cnt = ClanManager.Instance.m_searchList.Count;
		List<int> clanLists = new List<int> ();
		for(int i =0; i < cnt ; i++)
		{
			clanLists.Add(i);
		}

		populator.InitNew (clanLists, gameObject);
	}

	//가입 요청 목록 표시
	public void ShowUserRequestClanList()
	{
		int cnt = ClanManager.Instance.m_userRequestClanList.Count;
		List<int> clanLists = new List<int> ();
		for(int i =0; i < cnt ; i++)
		{
			clanLists.Add(i);
		}
		populator.InitNew (clanLists, gameObject);
	}
	
	//멤버 가입 요청 목록 표시
	public void ShowRequestMemberList()
	{
		int cnt = ClanManager.Instance.m_requestList.Count;
		List<int> clanLists = new List<int> ();
		for(int i =0; i < cnt ; i++)
		{
			clanLists.Add(i);
		}
		populator.InitNew (clanLists, gameObject);
	}
	
	//클랜 서치 목록 표시
	public void ShowSearchClanList()
	{
		int cnt = ClanManager.Instance.m_searchList.Count;
		List<int> clanLists = new List<int> ();
		for(int i =0; i < cnt ; i++)
		{
			clanLists.Add(i);
		}
		populator.InitNew (clanLists, gameObject);
		// Flags the recommend list for a refetch, since the search result now fills the shared
		// m_searchList.
		refresh_Recommend = true;
	}

	//멤버 리스트 
	public void ShowMemberList()
	{
		refresh_ClanMember = false;
		int cnt = ClanManager.Instance.m_memberList.Count;
		List<int> clanLists = new List<int> ();
		for(int i =0; i < cnt ; i++)
		{
			clanLists.Add(i);
		}
		
		populator.InitNew (clanLists, gameObject);
	}

	/// <summary>
	/// The ActionParam must hold "item" as a Transform and "dataIndex" as an int. The dataIndex
	/// indexes the list chosen by the current tabIndex, so the tab must not change between InitNew
	/// and row refreshes. Each case sets the active state of the shared widgets itself so a row
	/// shows only its own tab's fields.
	/// </summary>
	public void RefreshItem(ActionParam _param)
	{
		Transform item = (UnityEngine.Transform)_param["item"];
		int dataIndex = (int)_param["dataIndex"];

		//com bg 은 공용임
		Transform num_guildLV = item.Find ("num_guildLV");
		Transform txt_title = item.Find ("txt_title");
		Transform bg = item.Find ("bg");
		// Reset on every call; only member row 0 gets the orange background below.
		bg.GetComponent<UISprite> ().color = new Color (1f, 0.93f, 0.82f);
		Transform item_guild = item.Find("icon_guild");
		Transform icon_chaLV = item_guild.GetChild (0);

		Transform txt_masterName = item.Find ("txt_masterName");
		Transform bt_chat = item.Find ("bt_chat");
		Transform bt_delete = item.Find ("bt_delete");
		Transform bt_join = item.Find ("bt_Join");
		Transform bt_check = item.Find ("bt_check");
		Transform num_clanMemb = item.Find ("num_clanMemb");
		Transform point_clan = item.Find("num_point");
		// The check box and master icon start hidden and are turned on only in the member case.
		bt_check.gameObject.SetActive (false);

		Transform icon_master = item.Find ("icon_master");
		icon_master.gameObject.SetActive (false);
		switch((eClanListType)tabIndex)
		{
			//멤버리스트 
			case eClanListType.CLAN_MEMBER :
				ClanMemberData cmd = ClanManager.Instance.m_memberList[dataIndex];

				txt_title.GetComponent<UILabel>().text = cmd.NickName;
				item_guild.GetComponent<UISprite>().spriteName = "cha_thumbnail" + cmd.knightJobType;
				icon_chaLV.gameObject.SetActive(true);
				icon_chaLV.GetComponent<UILabel>().text = cmd.knightLevel.ToString();
				num_guildLV.gameObject.SetActive(true);
				num_guildLV.GetComponent<UILabel>().text = cmd.guildLevel.ToString();

				txt_masterName.gameObject.SetActive(false);
				num_clanMemb.gameObject.SetActive(false);
				bt_join.gameObject.SetActive(false);

				bt_check.gameObject.SetActive(true);
				// The check mark shows when the member's last login falls on the server's current
				// date.
				if(cmd.loginDate.Date == UserManager.Instance.GetServerTime().Date)
					bt_check.GetChild(0).gameObject.SetActive(true);
				else
					bt_check.GetChild(0).gameObject.SetActive(false);
				
				long curtick = UserManager.Instance.GetServerTimeTick();
				// The difference is divided by 1000 to get offSecond, so a difference of 90000
				// gives 90.
				long offSecond = (curtick - NetTimeUtil.TimestampFromDateTime(cmd.loginDate))/1000;
				string timeStr = HiStdUtil.TimeFormatedOnOffline(offSecond);
				bt_check.Find("txt_logintime").GetComponent<UILabel>().text = timeStr;
				// Only the master sees the kick button, and never on their own row; chat is also
				// hidden on the player's own row.
				if(cmd.UserID != UserManager.Instance.UserId)
				{
					bt_delete.gameObject.SetActive(ClanManager.Instance.IsMaster());
					bt_chat.gameObject.SetActive(true);
				}
				else
				{
					bt_delete.gameObject.SetActive(false);
					bt_chat.gameObject.SetActive(false);
				}
				// Row 0 is treated as the master, which relies on the member list having the
				// master first.
				if(dataIndex == 0)
				{
					icon_master.gameObject.SetActive(true);
					bg.GetComponent<UISprite> ().color = new Color (1f, 0.7f, 0f);
				}

				point_clan.gameObject.SetActive(true);
				point_clan.GetComponent<UILabel>().text = cmd.Point.ToString();
				break;

			//클랜 추천 & 서치 리스트 
			case eClanListType.RECOMMEND_CLAN :
				ClanSearchData clanInfo = ClanManager.Instance.m_searchList[dataIndex];
				txt_title.GetComponent<UILabel>().text = clanInfo.ClanName;
				item_guild.GetComponent<UISprite>().spriteName = "guild_flag" + clanInfo.FlagIndex;
				num_guildLV.gameObject.SetActive(false);
				icon_chaLV.gameObject.SetActive(false);
				txt_masterName.gameObject.SetActive(true);
				txt_masterName.GetComponent<UILabel>().text = Localization.Get("Clan Master") + " : "+clanInfo.MasterName;
				num_clanMemb.gameObject.SetActive(true);
				num_clanMemb.GetComponent<UILabel>().text =  clanInfo.UserCount + "/" + clanInfo.SlotCount;

				// Join shows only for a clan not yet requested and not full: a 20/20 clan gets no
				// button.
				if(clanInfo.RequestFlag == 0)
				{
					if(clanInfo.UserCount >= clanInfo.SlotCount)
						bt_join.gameObject.SetActive(false);
					else
					{
						bt_join.gameObject.SetActive(true);
						bt_join.GetChild(0).GetComponent<UISprite>().spriteName = "icon_v2";
						bt_join.GetChild(1).GetComponent<UILabel>().text = Localization.Get("Join Clan");
						bt_join.GetChild(2).GetComponent<UISprite>().color = Color.cyan;
					}
				}
				else
				{
					bt_join.gameObject.SetActive(false);
				}

				bt_delete.gameObject.SetActive(false);
				bt_chat.gameObject.SetActive(false);
				point_clan.gameObject.SetActive(false);
				break;

			//클랜 요청 리스트
			case eClanListType.REQUEST_JOIN :
				UserRequestClanData clanData = ClanManager.Instance.m_userRequestClanList[dataIndex];

				txt_title.GetComponent<UILabel>().text = clanData.ClanName;
				item_guild.GetComponent<UISprite>().spriteName = "guild_flag" + clanData.FlagIndex;
				num_guildLV.gameObject.SetActive(false);
				icon_chaLV.gameObject.SetActive(false);
				txt_masterName.gameObject.SetActive(true);
				txt_masterName.GetComponent<UILabel>().text = Localization.Get("Request Date") + clanData.RegDate.ToString("  yyyy-MM-dd HH:mm");
				num_clanMemb.gameObject.SetActive(false);
				bt_join.gameObject.SetActive(true);
				bt_join.GetChild(0).GetComponent<UISprite>().spriteName = "icon_x2";
				bt_join.GetChild(1).GetComponent<UILabel>().text = Localization.Get("cancel");
				bt_join.GetChild(2).GetComponent<UISprite>().color = Color.red;

				bt_delete.gameObject.SetActive(false);
				bt_chat.gameObject.SetActive(false);
				point_clan.gameObject.SetActive(false);
				break;
			//클랜 가입 대기표시 
			case eClanListType.JOIN_CONFIRM :
				ClanRequestData crd = ClanManager.Instance.m_requestList[dataIndex];

				txt_title.GetComponent<UILabel>().text = crd.NickName;
				item_guild.GetComponent<UISprite>().spriteName = "cha_thumbnail" + crd.knightJobType;
				num_guildLV.gameObject.SetActive(true);
				num_guildLV.GetComponent<UILabel>().text = crd.guildLevel.ToString();
				icon_chaLV.gameObject.SetActive(true);
				icon_chaLV.GetComponent<UILabel>().text = crd.knightLevel.ToString();

				txt_masterName.gameObject.SetActive(false);
				num_clanMemb.gameObject.SetActive(false);
				bt_join.gameObject.SetActive(true);
				bt_join.GetChild(0).GetComponent<UISprite>().spriteName = "icon_v2";
				bt_join.GetChild(1).GetComponent<UILabel>().text = Localization.Get("Clan Approve");
				bt_join.GetChild(2).GetComponent<UISprite>().color = Color.cyan;

				bt_delete.gameObject.SetActive(true);
				bt_chat.gameObject.SetActive(true);
				point_clan.gameObject.SetActive(false);
				break;
			//클랜 서치
			case eClanListType.SEARCH :
				ClanSearchData csd = ClanManager.Instance.m_searchList[dataIndex];
				txt_title.GetComponent<UILabel>().text = csd.ClanName;
				item_guild.GetComponent<UISprite>().spriteName = "guild_flag" + csd.FlagIndex;
				num_guildLV.gameObject.SetActive(false);
				icon_chaLV.gameObject.SetActive(false);
				txt_masterName.gameObject.SetActive(true);
				txt_masterName.GetComponent<UILabel>().text = Localization.Get("Clan Master") + " : "+csd.MasterName;
				num_clanMemb.gameObject.SetActive(true);
				num_clanMemb.GetComponent<UILabel>().text =  csd.UserCount + "/" + csd.SlotCount;
				// The search tab shows join whenever the player has no clan, without the full or
				// already-requested checks used above.
				bt_join.gameObject.SetActive(existClan == false) ;
				bt_join.GetChild(0).GetComponent<UISprite>().spriteName = "icon_v2";
				bt_join.GetChild(1).GetComponent<UILabel>().text = Localization.Get("Join Clan");
				bt_join.GetChild(2).GetComponent<UISprite>().color = Color.cyan;
				
				bt_delete.gameObject.SetActive(false);
				bt_chat.gameObject.SetActive(false);
				point_clan.gameObject.SetActive(false);
				break;
		}

		// Rows without a level label move the title left into the freed space.
		if(num_guildLV.gameObject.activeInHierarchy == false)
		{
			txt_title.localPosition = new Vector3(-170f,21f,0f);
		}
		else
		{
			txt_title.localPosition = new Vector3(-80f,21f,0f);
		}
	}

	public void OpenCreatClan()
	{
		Transform pop = transform.Find("pop_Create");
		pop.gameObject.SetActive(true);
		// The same 1000000 is checked in CreatClan and deducted in its reward packet.
		pop.Find ("num_Cost").GetComponent<UILabel> ().text = 1000000.ToString();
		// The int overload excludes the upper bound, so the flag is 0..29.
		cur_flagIndex = UnityEngine.Random.Range(0,30);
		pop.Find ("bt_flag/flag").GetComponent<UISprite> ().spriteName = "guild_flag"+cur_flagIndex;
		pop.Find ("inputBox").GetComponent<UIInput> ().label.text = Localization.Get ("input Nick");
	}

	public void OpenFlag()
	{
		GameObject.FindWithTag ("ui").GetComponent<UI_House> ().UIOn_FlagClan ();
	}

	public void SetFlag(int _index)
	{
		// Keeps the chosen flag for CreatClan and updates the preview in the create popup.
		cur_flagIndex = _index;
		transform.Find("pop_Create/bt_flag/flag").GetComponent<UISprite>().spriteName = "guild_flag" + cur_flagIndex;
	}

	public void CloseCreatClan()
	{
		transform.Find("pop_Create").gameObject.SetActive(false);
	}

	/// <summary>
	/// Checks in order: at least 1000000 gold, a nonempty name, no space, and ten minutes since
	/// GetJoinTime. Joined 10:00, now 10:04:30: createTime is 10:10, 5.5 minutes remain, shown as
	/// 5.
	/// </summary>
	public void CreatClan()
	{
		if(GuildManager.Instance.GetGold() < 1000000)
		{
			GameManager.Instance.ShortGold ();
			return;
		}
		
		string clanName = transform.Find("pop_Create/inputBox").GetComponent<UIInput> ().value;
		if(string.IsNullOrEmpty(clanName))
		{
			GameManager.Instance.SimpleError ("input Nick");
			return;
		}
		
		// Only the plain space character is rejected; other whitespace passes.
		if(clanName.Contains(" "))
		{
			GameManager.Instance.SimpleError("errorCode_20002");
			return;
		}

		System.DateTime createTime = ClanManager.Instance.GetJoinTime().AddMinutes(10);
		System.DateTime now = UserManager.Instance.GetServerTime();
		if(createTime > now)
		{
			string str = string.Format(Localization.Get("Create Error Msg"),((int)(createTime-now).TotalMinutes));
			GameManager.Instance.SimpleError_Direct(str);
			return;
		}

		// Sends a reward request that takes 1000000 gold, with the name in paramStr and the flag
		// in resultStr1; CreatClan_CB then asks for clan data again.
		RewardManager.Instance.SetCallbackAction (CreatClan_CB);
		CUserRewardPacket param = new CUserRewardPacket ();
		param.reqType = (int)eREWARDTYPE.CLAN_CREATE;
		param.paramStr = transform.Find("pop_Create/inputBox").GetComponent<UIInput>().value;
		param.resultStr1 = cur_flagIndex.ToString();
		param.isSave = true;
		param.AddReward (1, 0, -1000000, 0, "");
		RewardManager.Instance.Create (param, CreatClan_CB, null);

		// The popup closes right after sending, whatever the result.
		CloseCreatClan();
	}

	public void CreatClan_CB()
	{
		ClanManager.Instance.Send_RequestClanData ();
	}
	
	public void ExitClan()
	{
		if(existClan == false)
			return;
		
		string str = string.Empty;
		
		// 마스터가 나가려면 해체를 해야 한다
		if(ClanManager.Instance.IsMaster())
		{
			// The message is formatted with 10 as its argument.
			str = string.Format(Localization.Get("Disband Clan Msg"),10);
		}
		else
		{
			str = string.Format(Localization.Get("Leave Clan Msg"),10);
		}

		GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.YESNO, str, ExitClanConfirm);
	}
	
	/// <summary>
	/// A master can disband (1000) only when alone; with more than one member an error shows
	/// instead. Others leave with code 3. Both send the clan ID cast to int.
	/// </summary>
	public void ExitClanConfirm()
	{
		if(existClan == false)
			return;
		
		if(ClanManager.Instance.IsMaster())
		{
			if(ClanManager.Instance.m_clanData.UserCount > 1)
				GameManager.Instance.SimpleError("Disband Clan Error");
			else
				ClanManager.Instance.Send_ClanCommand(1000, (int)GuildManager.Instance.GetData().clanID);
		}
		else
		{
			ClanManager.Instance.Send_ClanCommand(3, (int)GuildManager.Instance.GetData().clanID);
		}
	}

	public void SearchClan()
	{
		string searchKeyWord = transform.Find ("set_sub/set_searchFriends/bg_input").GetComponent<UIInput> ().value;
		// An empty keyword sends nothing.
		if(!string.IsNullOrEmpty(searchKeyWord))
			ClanManager.Instance.Send_SearchClanName(searchKeyWord);
	}

	/// <summary>
	/// Starts at 0, so the first refresh is allowed once ten seconds have passed since startup.
	/// </summary>
	private float refreshTime =0f;
	public void RefreshRecommend()
	{
		float timer = Time.realtimeSinceStartup - refreshTime;
		// At 3.4 seconds since the last refresh the message shows (int)6.6, that is 6.
		if(timer < 10f)
		{
			string str = string.Format(Localization.Get("plz wait"),(int)(10f-timer));
			GameManager.Instance.SimpleError_Direct(str);
			return;
		}

		refreshTime = Time.realtimeSinceStartup;
		ClanManager.Instance.Send_RecommandClans(10);
	}

	public void ComiongSoon()
	{
		GameManager.Instance.SimpleError("build_info16");
	}
	#region Clan_War
	public void UIOn_ClanWar()
	{
		script_UI_House.UIOn_ClanWar ();
	}
	#endregion


	//아이템 버튼 클릭 오브젝트
	int curDataIndex = 0;
	/// <summary>
	/// Primary row button. curDataIndex is stored before dispatch so SetTab case 1 can mark the
	/// requested clan.
	/// </summary>
	private void ButtonClickObject_0(int _dataIndex)
	{
		curDataIndex = _dataIndex;
		switch((eClanListType)tabIndex)
		{
			case eClanListType.CLAN_MEMBER :
				break;
			//클랜 가입 확인 
			case eClanListType.JOIN_CONFIRM :
				ClanManager.Instance.Send_ClanCommand(10,ClanManager.Instance.m_requestList[_dataIndex].UserID);
				break;
			//가입 요청 취소 
			case eClanListType.REQUEST_JOIN :
				ClanManager.Instance.Send_ClanCommand(2,ClanManager.Instance.m_userRequestClanList[_dataIndex].ClanID);
				break;
			//추천 목록 - 가입 신청 
			case eClanListType.RECOMMEND_CLAN :
			{
				// The same ten-minute wait after GetJoinTime as CreatClan.
				System.DateTime createTime = ClanManager.Instance.GetJoinTime().AddMinutes(10);
				System.DateTime now = UserManager.Instance.GetServerTime();
				if(createTime > now)
				{
					string str = string.Format(Localization.Get("Create Error Msg"),((int)(createTime-now).TotalMinutes));
					GameManager.Instance.SimpleError_Direct(str);
					return;
				}
				
				// Blocks only when more than five requests are listed, so a sixth still goes
				// through.
				if(ClanManager.Instance.m_userRequestClanList.Count > 5)
				{
					GameManager.Instance.SimpleError("Request Limit Msg");
					return;
				}
				
				if(existClan == false)
					ClanManager.Instance.Send_ClanCommand(1,ClanManager.Instance.m_searchList[_dataIndex].ClanID);
			}
				break;
			//클랜 리스트 - 검색 
			case eClanListType.SEARCH :
				if(existClan == false)
					ClanManager.Instance.Send_ClanCommand(1,ClanManager.Instance.m_searchList[_dataIndex].ClanID);
				break;
		}
	}

	//추방 및 거절 
	private void ButtonClickObject_1(int _dataIndex)
	{
		// Kick asks first and keeps the index for KickConfirm; deny (11) is sent at once.
		curDataIndex = _dataIndex;
		switch((eClanListType)tabIndex)
		{
			//추방 
		case eClanListType.CLAN_MEMBER :
			string str = string.Format(Localization.Get("Kick Msg"),ClanManager.Instance.m_memberList[_dataIndex].NickName);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.YESNO, str, KickConfirm);
			break;
		//거절
		case eClanListType.JOIN_CONFIRM :
			ClanManager.Instance.Send_ClanCommand(11,ClanManager.Instance.m_requestList[_dataIndex].UserID);
			break;
		}
	}

	/// <summary>
	/// Uses curDataIndex from ButtonClickObject_1 and flags the member list for a refetch.
	/// </summary>
	public void KickConfirm()
	{
		refresh_ClanMember = true;
		ClanManager.Instance.Send_ClanCommand(12,ClanManager.Instance.m_memberList[curDataIndex].UserID);
	}

	/// <summary>
	/// Whisper: the nickname comes from the applicant or member list by tab; the chat window is
	/// opened before its console gets the target.
	/// </summary>
	private void ButtonClickObject_2(int _dataIndex)
	{
		switch((eClanListType)tabIndex)
		{
			//클랜 멤버 , 가입요청 목록 : 귓속 말 
			case eClanListType.CLAN_MEMBER :
			case eClanListType.JOIN_CONFIRM :
				string nick = (eClanListType)tabIndex == eClanListType.JOIN_CONFIRM ? ClanManager.Instance.m_requestList[_dataIndex].NickName : ClanManager.Instance.m_memberList[_dataIndex].NickName;
				GameObject.FindWithTag ("ui").GetComponent<UI_House> ().UIOn_Chatting ();
				UI_Control.Instance.GetScriptObj(eGUISetID.Chatting).GetComponent<UI_ConsoleWindow>().SetWhisperNick(nick);
				break;
		}
	}
}
