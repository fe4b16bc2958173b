/*
 * Shows PvP and defence ranking tabs in a scrolling list. OnStartUI restores the saved tab, styles
 * the tab buttons, and either shows loaded data or asks the matching rank manager to refresh with
 * an Init_ method as callback. Each Init_ method stores the list in rankData, gives the populator
 * one index per row, and fills the player's own row. RefreshItem fills one row from an ActionParam
 * holding the row transform and its index into rankData, and ButtonClickObject_0 opens that row's
 * user in the other-knights view.
 */
using UnityEngine;
using System.Collections.Generic;
using TalvoLio;
using EvvafenStd;

public class UI_Ranking : MonoBehaviour {

    /// <summary>
    /// Number of tabs; it also sizes loadComplete.
    /// </summary>
    const int MAXTAB = 2;
    
	public InfiniteListPopulator populator;

	private int tabIndex;

	/// <summary>
	/// Holds whichever list the last Init_ method loaded; RefreshItem and ButtonClickObject_0 index
	/// into it, so row indices refer to the current tab.
	/// </summary>
	private List<Packet_RankData> rankData = new List<Packet_RankData>();
	/// <summary>
	/// Set per tab by its Init_ method; once true, later visits reuse the Init_ method without
	/// sending a refresh request.
	/// </summary>
	private bool[] loadComplete = new bool[MAXTAB];

	void Awake () {

	}

	public void Init_pvpRank()
	{
		Debug.Log("pvp rank show!!!");
		loadComplete[0] = true;

		rankData = EvvafenStd.Singleton<PvpRankManager>.Instance.GetRankList();
		
		List<int> dataList = new List<int>();
		// The populator receives indices 0 to Count-1, not the rank records themselves.
		for(int i=0;i<rankData.Count;i++)
		{
			dataList.Add(i);
		}
		populator.InitNew(dataList, gameObject);
		GetMyPvpRank();
	}

	public void Init_defenceRank()
	{
		Debug.Log("defence rank show!!!");
		loadComplete[1] = true;

		rankData = EvvafenStd.Singleton<DefenceRankManager>.Instance.GetRankList();
		List<int> dataList = new List<int>();
		for(int i=0; i<rankData.Count; i++)
		{
			dataList.Add(i);
		}
		populator.InitNew(dataList, gameObject);
		GetMyDefenceRank();
	}
	
	/// <summary>
	/// Saves the clicked tab under "rankingFactor"; OnStartUI reads it back, so the choice persists
	/// between openings.
	/// </summary>
	public void SetTabIndex()
	{
		tabIndex = UIButton.current.GetComponent<ButtonHelper>().index;
		PlayerPrefs.SetInt("rankingFactor", tabIndex);
		
		OnStartUI();
	}
	void OnStartUI(){
	
		// GetInt returns 0 when the key was never saved, so the PvP tab is the default.
		tabIndex = PlayerPrefs.GetInt("rankingFactor");
		tabIndex = Mathf.Clamp(tabIndex, 0, MAXTAB);

		// btn change UI
		Transform setTab = transform.Find("tabs");
		for(int i=0; i<MAXTAB; i++)
		{
			Transform child = setTab.GetChild(i);
			Transform btn = child.GetChild(0);

			// The selected tab uses bg_tab2 at height 60 and y -24; the others use bg_tab3 at
			// height 50 and y -22.
			if(i == tabIndex)
			{
				btn.GetComponent<UISprite>().spriteName = "bg_tab2";
				btn.GetComponent<UISprite>().height = 60;
				btn.localPosition = Vector3.up*-24;
			}
			else
			{
				btn.GetComponent<UISprite>().spriteName = "bg_tab3";
				btn.GetComponent<UISprite>().height = 50;
				btn.localPosition = Vector3.up*-22;
			}
		}
		
		switch(tabIndex)
		{
		case 0:		
			if(loadComplete[0]) Init_pvpRank();
			else
			{
				EvvafenStd.Singleton<PvpRankManager>.Instance.SetRefreshCallBack( Init_pvpRank);
				EvvafenStd.Singleton<PvpRankManager>.Instance.Send_RefreshPvpRankList();
			}
			break;
		case 1:
			if(loadComplete[1]) Init_defenceRank();
			else
			{
				EvvafenStd.Singleton<DefenceRankManager>.Instance.SetRefreshCallBack( Init_defenceRank );
				EvvafenStd.Singleton<DefenceRankManager>.Instance.Send_RefreshRankList();
			}
			break;
		}
	}
	void OnCloseUI(){
		
	}
	
	void OnDestroy ()
	{
		rankData.Clear();
	}

	public void ShowLeagueGuide()
	{
		// Each tab opens its own league guide through UI_House.
		switch(tabIndex)
		{
		case 0:
			GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_LeagueGuide();
			break;
		case 1:
			GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_LeagueGuide2();
			break;
		}
	}

	/// <summary>
	/// The player's rank appears only with a positive PvP point, otherwise "-". The icon and level
	/// come from the first knight in ltKnightPlayer, and the total-attack label shows the knight
	/// count.
	/// </summary>
	private void GetMyPvpRank()
	{
		Transform myGuild = transform.Find("myRank");
		
		int pvpPoint = EvvafenStd.Singleton<GuildManager>.Instance.GetData().GetPvpPoint();
		int pvpGrade = BALANCE.GetPvpLeague(pvpPoint);
		
		if(pvpPoint > 0)
		{
			myGuild.Find("num_rank").GetComponent<UILabel>().text = EvvafenStd.Singleton<PvpRankManager>.Instance.GetMyRank().ToString();
		}
		else
		{
			myGuild.Find("num_rank").GetComponent<UILabel>().text = "-";
		}
		
		myGuild.Find("txt_nick").GetComponent<UILabel>().text = EvvafenStd.Singleton<UserManager>.Instance.NickName;
		myGuild.Find("num_guildLV").GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel().ToString();
		myGuild.Find("icon_guild").GetComponent<UISprite>().spriteName = "cha_thumbnail"+EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[0].GetJobIndex();
		myGuild.Find("icon_guild/num_level").GetComponent<UILabel>().text = EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[0].level.ToString();
        
		myGuild.Find("txt_clan").GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetData().clanName;
		
		int myVIP = EvvafenStd.Singleton<GuildManager>.Instance.GetVIPLevel();
		
		Transform setVIP = myGuild.Find("num_vipLv");
		if(myVIP > 0)
		{
			setVIP.gameObject.SetActive(true);
			setVIP.GetComponent<UILabel>().text = myVIP.ToString();
		}
		else setVIP.gameObject.SetActive(false);
		
		myGuild.Find("num_WinPoint").GetComponent<UILabel>().text = pvpPoint.ToString();
		
		myGuild.Find("num_WinPoint/icon_league").gameObject.SetActive(true);
		myGuild.Find("num_WinPoint/icon_league").GetComponent<UISprite>().spriteName = "icon_badge2_"+ pvpGrade;
		
		myGuild.Find("num_totalAtk").GetComponent<UILabel>().text = EvvafenStd.Singleton<KnightManager>.Instance.GetCount().ToString();
	}
	
	/// <summary>
	/// Same layout as the PvP row, but it uses defenseScore and DefenceRankManager's rank and hides
	/// the league icon.
	/// </summary>
	private void GetMyDefenceRank()
	{
		Transform myGuild = transform.Find("myRank");
		
		int defencePoint = (int)EvvafenStd.Singleton<GuildManager>.Instance.GetData().defenseScore;
		
		if(defencePoint > 0)
		{
			myGuild.Find("num_rank").GetComponent<UILabel>().text = EvvafenStd.Singleton<DefenceRankManager>.Instance.GetRank().ToString();
		}
		else
		{
			myGuild.Find("num_rank").GetComponent<UILabel>().text = "-";
		}
		
		myGuild.Find("txt_nick").GetComponent<UILabel>().text = EvvafenStd.Singleton<UserManager>.Instance.NickName;
		myGuild.Find("num_guildLV").GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel().ToString();
		myGuild.Find("icon_guild").GetComponent<UISprite>().spriteName = "cha_thumbnail"+EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[0].GetJobIndex();
		myGuild.Find("icon_guild/num_level").GetComponent<UILabel>().text = EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[0].level.ToString();
		
		myGuild.Find("txt_clan").GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetData().clanName;
		
		int myVIP = EvvafenStd.Singleton<GuildManager>.Instance.GetVIPLevel();
		
		Transform setVIP = myGuild.Find("num_vipLv");
		if(myVIP > 0)
		{
			setVIP.gameObject.SetActive(true);
			setVIP.GetComponent<UILabel>().text = myVIP.ToString();
		}
		else setVIP.gameObject.SetActive(false);
		
		myGuild.Find("num_WinPoint").GetComponent<UILabel>().text = defencePoint.ToString();
		
		myGuild.Find("num_WinPoint/icon_league").gameObject.SetActive(false);
		
		myGuild.Find("num_totalAtk").GetComponent<UILabel>().text = EvvafenStd.Singleton<KnightManager>.Instance.GetCount().ToString();
	}

	void ButtonClickObject_0(int _dataIndex)
	{
		SearchUser(rankData[_dataIndex].UserId);
	}
		
	/// <summary>
	/// Opens the other-knights view first, then finds its script to run the search.
	/// </summary>
	private void SearchUser(int _userId)
	{
		GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_OtherKnight();
		
		EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.OtherKinghts).GetComponent<UI_OtherKnights>().SearchUser(_userId);
	}
	
	/// <summary>
	/// Walks VIP levels 1 to 15 and returns the highest whose cost fits the points, stopping at the
	/// first that doesn't. For example, if levels 1 and 2 fit but 3 doesn't, it returns 2. Zero or
	/// negative points return 0.
	/// </summary>
	public int GetVIPLevelOther(int _point)
	{
		if(_point <= 0) return 0;
		
		int lv = 0;
		int maxVip = 15;
		
		for(int i=0; i<maxVip; i++)
		{
			int lvup = i+1;
			int pnt = HiGuildData.GetVIPCost(lvup);
			
			if(_point >= pnt) lv = lvup;
			else break;
		}
		return lv;
	}
	
	public void RefreshItem(ActionParam _param)
	{
		Transform item = (Transform)_param["item"];	
		int dataIndex = (int)_param["dataIndex"];
		
		// The top three rows show the icon_rankBadge1 to icon_rankBadge3 sprites instead of a
		// number.
		if(dataIndex < 3)
		{
			item.Find("icon_rankBadge").gameObject.SetActive(true);
			item.Find("num_rank").gameObject.SetActive(false);
			
			item.Find("icon_rankBadge").GetComponent<UISprite>().spriteName = "icon_rankBadge"+(dataIndex+1);
		}
		else
		{
			item.Find("icon_rankBadge").gameObject.SetActive(false);
			item.Find("num_rank").gameObject.SetActive(true);
		}
		
		item.Find("txt_nick").GetComponent<UILabel>().text = rankData[dataIndex].Nickname;
		item.Find("txt_clan").GetComponent<UILabel>().text = rankData[dataIndex].ClanName;
		
		item.Find("icon_guild").GetComponent<UISprite>().spriteName = "cha_thumbnail"+rankData[dataIndex].BestJobType;
		item.Find("icon_guild/num_level").GetComponent<UILabel>().text = rankData[dataIndex].BestKnightLevel.ToString();
		
		item.Find("num_guildLV").GetComponent<UILabel>().text = rankData[dataIndex].GuildLevel.ToString(); // level to guild
		
		int vipPoint = rankData[dataIndex].VipPoint;
		Transform setVIP = item.Find("num_vipLv");
		// The VIP label appears only when the points reach at least level 1.
		if (vipPoint > 0)
		{
			int vipLv = GetVIPLevelOther(vipPoint);
			if (vipLv > 0)
			{
				setVIP.gameObject.SetActive(true);
				item.Find("num_vipLv").GetComponent<UILabel>().text = vipLv.ToString();
			}
			else setVIP.gameObject.SetActive(false);
		}
		else setVIP.gameObject.SetActive(false);

		int pvpPoint = rankData[dataIndex].PvpPoint;
		int pvpGrade = BALANCE.GetPvpLeague(pvpPoint);

		item.Find("num_WinPoint").GetComponent<UILabel>().text = pvpPoint.ToString();

		// PvpPoint fills the score on both tabs; only the PvP tab shows the league badge.
		switch (tabIndex)
		{
		case 0:
			item.Find("num_WinPoint/icon_league").gameObject.SetActive(true);
			item.Find("num_WinPoint/icon_league").GetComponent<UISprite>().spriteName = "icon_badge2_" + pvpGrade;
			break;
		case 1:
			item.Find("num_WinPoint/icon_league").gameObject.SetActive(false);
			break;
		}

		item.Find("num_totalAtk").GetComponent<UILabel>().text = rankData[dataIndex].KnightCount.ToString();

		// Child 0 shows dataIndex+1, so list order is taken as rank order.
		item.GetChild(0).GetComponent<UILabel>().text = (dataIndex+1).ToString();
	}
}
