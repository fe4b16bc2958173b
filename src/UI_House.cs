/*
 * Drives the house screen: it caches scene components and top-bar labels on wake, refreshes
 * currency labels when enabled, and on start builds one floating icon per building slot, lays out
 * the shortcut buttons and picks the first popup, story step or hint to show. Most UIOn_ methods
 * load a prefab under the UI root on first use, register it with UI_Control by set ID with the
 * names of its open and close callbacks, and start it; later calls only start it again. Shared
 * state ties the methods together: uiOff gates menus, messages and tutorial overlays, areaIndex
 * picks between the game-mode view (0) and the knight-list view, and the two 17-slot icon arrays
 * are indexed by build index, which is the build ID minus one. Update polls the local clock every
 * frame and does per-minute and per-second refresh work unless stageStart is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using EvvafenStd;
using TalvoLio;
using PrinoNia;
using GameAsset;

public class UI_House : MonoBehaviour {

	public enum eCommonPopupType
	{
		TOAST = 0,
		TOAST_SIMPLE,
		CONFIRM,
		YESNO,
		YESNO_LARGE,
		PERSUADE,
		MAX,			
	}
	
	/// <summary>
	/// Starts at 1 and is overwritten by RefreshGuildLevel, which OnEnable calls before Start.
	/// ShowGuildLevelUp indexes the reward table with guildLv - 1, so the value must be 1 or more
	/// by then.
	/// </summary>
	int guildLv = 1;
	public Transform topBar;
	public Transform shortCut_main_c;
	public Transform shortCut_main_r;
	public Transform shortCut_main_l;
	public Transform shortCut_side;

    public Transform bg_pattern;
	public Transform weaponParent;
	public TextMesh num_pvpPoint;

	UILabel txt_gold;
	UILabel txt_cash;
    UILabel txt_coin;
    UILabel txt_bread;
    TextMesh txt_breadTime;

    public Transform set_character_info;
    Transform set_banner;
    Transform set_levelGrade;
    Transform set_pop_detail;
    Transform set_gameMode_Explore;
    Transform set_gameMode_Pvp;
    Transform set_quest;
    Transform set_gameMode_Weekly;
    Transform set_gameMode_Defense;
    Transform set_chatting;
    Transform set_supporter;
    Transform set_book;
    Transform set_polishing;
    Transform set_clan;
    Transform set_world;
    Transform set_clanWar;
    Transform set_notice;
    Transform set_changeNick;
    Transform set_arena;

    public Transform ui_nameCard;
    public Transform txt_speech;
    public GameObject set_selectGameMode;

	public Transform buildShortCuts;
	public Transform set_boostItem;

	public GameObject set_buildIcon;

	/// <summary>
	/// Only stored and returned through SetTotalAtkPoint and GetTotalAtkPoint; nothing here
	/// computes it.
	/// </summary>
	int totalAtkPoint=0;

	public Transform goldEmitter;
	/// <summary>
	/// gold, cash and coin hold the values the labels last showed. The Refresh*UI methods animate
	/// from these to the manager's current amount and size the gain effect from the difference, so
	/// OnEnable must seed them before any animated refresh.
	/// </summary>
	int gold;
	int cash;
	int coin;

    Cha_Control_House script_cha;
	MenuCharacterList script_knightList;
	Camera_Main_House script_cam;
	Sound_manager script_sound;
	public UI_SelectTeam script_selectTeam;
	UI_GameMode script_gameMode;
	public Transform set_knightList;
	public GameObject icon_buildLV_item;
	public GameObject icon_buildLV_product;
	public GameObject icon_buildLV_friend;
	public GameObject icon_buildLV_npc;
	public GameObject icon_unlock;
	/// <summary>
	/// One slot per build index 0..16, holding the floating icon built by SetBuildIcon, or null
	/// when that building has no icon. Build IDs used elsewhere (BuildIconAlarm, tutorial marks)
	/// map to slot ID - 1.
	/// </summary>
	GameObject[] c_icon_buildLV = new GameObject[17];
	/// <summary>
	/// True when the slot holds the locked-state icon; RefreshBuildIconLV_Index uses it to replace
	/// that icon once the building gains a level.
	/// </summary>
	bool[] c_icon_unlock = new bool[17];
	private GameObject uiRoot;
    public GameObject txt_nickName;

	/// <summary>
	/// Set by ShowEvent and read by JudgeGuildLevelUp to decide whether the second present popup
	/// opens.
	/// </summary>
	bool eventOn = false;
	public Transform icon_auto;
	
	public GameObject icon_buildShortCut;	
	
	public GameObject chat_mini;
	/// <summary>
	/// Countdown for the mini chat bubble. Every ShowChat call sets it to 5 seconds, so a message
	/// arriving while the bubble is up just extends the running countdown.
	/// </summary>
	float duration_chat = 3f;

	int curDeck = 0;

	/// <summary>
	/// Current open state of the side menu, flipped by SideMenuOn.
	/// </summary>
	bool sideMenuOn = false;
	public TweenAlpha bg_black;

	public Transform bt_close;
	Transform set_guildLvUp;

	public GameObject txt_msg;
	/// <summary>
	/// Countdown for the text shown by ShowMsg; a later ShowMsg call overwrites it, which extends
	/// the message already on screen.
	/// </summary>
	float delay_msg = 0f;
	public GameObject txt_tutorialFinish;

	Transform set_inven_equip;
	Transform set_guild;
	Transform set_guildQuest;
	Transform set_delivery;
	Transform set_myMap;
	Transform set_option;
	Transform set_shop;
	Transform set_mailbox;
	Transform set_friend;
	Transform set_buyCha;
	Transform set_shop_material;
	Transform set_roulette;
	Transform set_cheat;
	Transform set_master;
	Transform set_gameMode_ride;
	Transform set_popUpShort;
	Transform set_screenShot;
    Transform set_dispatch;
    Transform set_present;
    Transform set_present2;
    Transform set_flag;
    Transform set_flagClan;
	Transform set_weaponUpgrade;
	Transform pop_quest;
    Transform pop_material;
    Transform pop_combine;
    Transform pop_compose;
    Transform set_inventory_box;
	Transform set_daily_mission;
	Transform set_leagueGuide;
	Transform set_leagueGuide2;
	Transform set_friendQuest;
	Transform set_solution;
	Transform set_ranking;
	Transform set_teamSet;
	Transform set_gacha_reward_info;
    Transform set_otherKnight;

	Transform tutorialEtcBase;

	public GameObject areaMenu;

	public Transform cam_extra;
	
	/// <summary>
	/// -1 until SetArea or HouseLevelUpFinish reads the current step from GameManager;
	/// SetTutorialMark and RefreshTutorialMark cast it to eTutorial.
	/// </summary>
	int tutorialIndex = -1;

	/// <summary>
	/// Starts true, so ShowMsg, TutorialAddOn and ShowBattleGuide wait until UnuseUIOff(false)
	/// clears it; DisplaySpeechOn also refuses unforced speech while it is true.
	/// </summary>
	bool uiOff = true;
	/// <summary>
	/// Countdown for the speech bubble. A positive value means a DisplaySpeechOff coroutine is
	/// already counting it down.
	/// </summary>
	float speechDelay;

	public Transform mark_tutorial;
	public Transform mark_tutorial_drag;

	/// <summary>
	/// Scroll item code chosen by UseBoostItem when the player has none left; RefillScrollConfirm
	/// reads it later when the purchase popup is confirmed.
	/// </summary>
	int curScrollCode = 0;

	/// <summary>
	/// Pose of the NPC saved by ShowNPC(true) and restored by ShowNPC(false). If false is called
	/// first, the NPC is moved to the origin with no rotation.
	/// </summary>
	Vector3 npcOriginPos=Vector3.zero;
	Quaternion npcOriginRot=Quaternion.identity;
	/// <summary>
	/// Tint given back to the NPC when ShowNPC(false) returns it; SetNight changes it from white to
	/// the night tint.
	/// </summary>
	Color npcTargetColor = Color.white;
	/// <summary>
	/// 0 is the area the camera reaches at x -80, where team selection and the game-mode menu show;
	/// any other value shows the knight list and name card.
	/// </summary>
	int areaIndex = 1;
	/// <summary>
	/// Starts as the default DateTime, so the first Update sees a different minute (unless the
	/// clock minute is 0) and runs the per-minute checks at once.
	/// </summary>
	System.DateTime saveDateTime;
	/// <summary>
	/// Team slot chosen by OnClick_PlusButton; the two-argument BattleReady_Add fills this slot.
	/// </summary>
	int selectBattleSlot = -1;
	int num_bread = -1;
	/// <summary>
	/// Tab passed to UI_Shop.SelectTab_Init; the UIOn_Shop_* wrappers set it to 0 for event, 1 for
	/// gacha, 2 for material, 3 for gold and 4 for cash before opening the shop.
	/// </summary>
	int curShopIndex = 1;
	bool battleReady;
	/// <summary>
	/// While true, Update skips the clock checks.
	/// </summary>
	bool stageStart;
	
	void Awake()
	{
        // Every lazily loaded panel is created under this object, so it must be found before any
        // UIOn_ method runs.
        uiRoot = GameObject.FindWithTag("pack_ui");

		GameObject cha = GameObject.FindWithTag("Player");
		script_cha = cha.GetComponent<Cha_Control_House>();

		script_sound = GameObject.FindWithTag("sound").GetComponent<Sound_manager>() ;

		script_knightList = set_knightList.GetChild(0).GetComponent<MenuCharacterList>();
		script_cam = Camera.main.GetComponent<Camera_Main_House>() ;
		script_gameMode = set_selectGameMode.GetComponent<UI_GameMode>() ;

		// Cached here because Unity calls OnEnable right after Awake, and OnEnable writes these
		// labels through the Refresh*UI methods.
		txt_gold = topBar.Find("box_gold/num_gold").GetComponent<UILabel>();
		txt_cash = topBar.Find("box_cash/num_cash").GetComponent<UILabel>();
        txt_coin = topBar.Find("box_coin/num_coin").GetComponent<UILabel>();
        txt_bread = topBar.Find("gauge_bread/num_amount").GetComponent<UILabel>();
        txt_breadTime = topBar.Find("gauge_bread/txt_time").GetComponent<TextMesh>();

        // The knight info panel is the one set registered at wake; several later popups (material,
        // combine, weapon upgrade, level grade, polishing) pass set_character_info as their second
        // transform when they register.
        UI_Control.Instance.RegistUI(eGUISetID.KnightInfo, eTwinUI_Type.Scale, eGUILayer.Main1, set_character_info, set_character_info, "OnStartUI", "OnCloseUI");

        EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.StartScene(eSceneType.House);

		// The cheat button is shown only when UserManager reports a development build.
		if(UserManager.Instance.IsDevelopType())
		{
			uiRoot.transform.Find("bt_cheat").gameObject.SetActive(true);
		}
		else
		{
			uiRoot.transform.Find("bt_cheat").gameObject.SetActive(false);
		}

		// bt_master sits beside the right main shortcuts and is shown only for the Master GM
		// level.
		if(UserManager.Instance.GetGMLevel()==GM.GMLv.Master)
		{
			shortCut_main_r.parent.Find("bt_master").gameObject.SetActive(true);
		}
		else
		{
			shortCut_main_r.parent.Find("bt_master").gameObject.SetActive(false);
		}
	}

    public void RefreshGameMode()
    {
        script_gameMode.UnlockMode();
    }

	void OnEnable()
	{
		// Non-animated refreshes write the labels directly and set the stored baselines, so a
		// later animated refresh starts from the right number.
		RefreshCashUI(false);
        RefreshCoinUI(false); 
        RefreshGoldUI(false);
		RefreshGuildLevel();
		KnightManager.Instance.CheckEnergyTime(false);
        // Passes the current clan ID to the chat connection check each time the screen is enabled.
        NetChat.Instance.CheckConnectProc(ClanManager.Instance.GetID());
	}

	void Start()
	{
		// The first child of the centre shortcut holds the main buttons, including ranking and
		// clan, laid out further down.
		Transform area0 = shortCut_main_c.GetChild(0) ;
		
		// Builds icons for build index 0..16. For buildings of type 1 or 3 with a level,
		// SetBuildIcon also adds a shortcut button, so RefreshBuildShortCut has to run after this
		// loop to place them.
		for(int i=0; i< 17; ++i)
		{
			SetBuildIcon(i);
		}

		RefreshBuildShortCut();
        GuildManager.Instance.UpdateHeartData();
        Refresh_HeartUI();
		ShowEvent();
		RefreshBuildIconPoint();
		// Decides the opening flow (level-up celebration, story, popups) after icons exist, since
		// the tutorial marks it can set look up entries in c_icon_buildLV.
		JudgeGuildLevelUp();
		Time.timeScale = 1.0f;

		CheckStarOrb();

		CheckMaterialShopItem() ;

		KnightUnlockCheck();

		//////////////////////////////////////PVP버튼 활성/////////////////////////
		int point = GuildManager.Instance.GetData().GetPvpPoint() ;
		// A negative PVP point total is shown as 0.
		point = Mathf.Max( 0, point ) ;
		num_pvpPoint.text = point.ToString() ;


		Transform bt_community = shortCut_side.Find("bt_community");
		// Korea shows the community icon, Singapore and Philippines show the question icon on the
		// same button, and every other server hides it.
		switch(GameManager.Instance.GetServer())
		{
			case Server.Korea:
				bt_community.gameObject.SetActive(true);
				bt_community.GetChild(0).GetComponent<UISprite>().spriteName = "icon_Right_Comm";
			break;
			
			case Server.Singapore:
			case Server.Philippines:
				bt_community.gameObject.SetActive(true);
				bt_community.GetChild(0).GetComponent<UISprite>().spriteName = "icon_Right_question";
			break;
			
			default : 
				bt_community.gameObject.SetActive(false);
			break;
		}

        // arrayCount is the number of slots SetIconArrayPosX spaces across: it starts at 6 and
        // drops by one for each of the two buttons hidden below. For example, guild level 7 with
        // clans enabled hides only ranking, so five buttons are spaced.
        int arrayCount = 6;
        
        //랭킹버튼 10레벨부터 활성화
        if( 10 > EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() )
        {
            area0.Find("bt_ranking").gameObject.SetActive(false);
            --arrayCount;
        }
        else
        {
            area0.Find("bt_ranking").gameObject.SetActive(true);
        }

        //클랜버튼 5레벨부터 활성화 
        string isClanOn = EvvafenStd.Singleton<ServerAsset>.Instance.Get("ClanProcessOn", "1");
        if (5 > EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() || isClanOn != "1")
        {
            area0.Find("bt_clan").gameObject.SetActive(false);
            --arrayCount;
        }
        else
        {
            area0.Find("bt_clan").gameObject.SetActive(true);
        }


		int index = 0;

		// Only active children take a slot, and they take consecutive slot numbers, so hidden
		// buttons leave no gap.
		for( int i = 0; i < area0.childCount; ++i )
		{
			Transform child = area0.GetChild(i);
			
			if(child.gameObject.activeSelf)
			{
				child.localPosition = GameManager.Instance.SetIconArrayPosX(arrayCount, index, 90f);
				++index;
			}
		}

		shortCut_side.Find("bt_playgame").gameObject.SetActive(true);
		shortCut_side.Find("bt_recommend").gameObject.SetActive(false);

		// When an explore timer is still pending, a local push is scheduled for its end. The tick
		// difference is divided by 1000 and truncated to whole seconds, so 90500 becomes 90
		// seconds. A timer already past produces no push.
		if(GuildManager.Instance.GetData().IsExploreApplyTime())
		{
			long currentTime = UserManager.Instance.GetServerTimeTick();
			long applyTime = GuildManager.Instance.GetExploreTime();
			
			long subtractTime = applyTime - currentTime;
			
			if( subtractTime > 0 )
			{
                GameManager.Instance.SetPush(19, DateTime.Now.AddSeconds((int)(subtractTime/1000)), Localization.Get("push_dispatch"));
			}
		}

		// Called last, after the side buttons above are toggled, so the layout and background
		// height match what is visible.
		ShortCut_SideArray();
		RefreshVipLevel();
	}

    /// <summary>
    /// Hides the event shop button when the server value EventLoginRewardIndex is 0. Otherwise it
    /// shows the button only while server time is strictly between the start and end dates. eventOn
    /// is true only while the claimed login-reward count is below the number of reward entries. A
    /// non-numeric index makes Convert.ToInt32 throw.
    /// </summary>
    private void ShowEvent()
    {
        string sEventOn = EvvafenStd.Singleton<ServerAsset>.Instance.Get("EventLoginRewardIndex", "0");
        int aEvent = Convert.ToInt32(sEventOn);
        
        if ( aEvent == 0 )
        {
            this.shortCut_main_l.Find("bt_shop_event").gameObject.SetActive(false);
            this.eventOn = false;
        }
        else
        {
            // With no dates set, both default to DateTime.MinValue; now is after the start but not
            // before the end, so the button stays hidden.
            string sDate = EvvafenStd.Singleton<ServerAsset>.Instance.Get("EventLogin_StartDate", DateTime.MinValue.ToString());
            string eDate = EvvafenStd.Singleton<ServerAsset>.Instance.Get("EventLogin_EndDate", DateTime.MinValue.ToString());
            DateTime sTime = Convert.ToDateTime(sDate);
            DateTime eTime = Convert.ToDateTime(eDate);
            DateTime nowTime = UserManager.Instance.GetServerTime();

            if(nowTime > sTime && nowTime < eTime)
            {
                if(GuildManager.Instance.GetParam((int)GuildManager.eParam.eventLoginReward) < AssetManager.Instance.LoginReward.GetCount())
                {
                    this.eventOn = true;
                }
                else
                {
                    this.eventOn = false;
                }
                
                this.shortCut_main_l.Find("bt_shop_event").gameObject.SetActive(true);
            }
            else
            {
                this.shortCut_main_l.Find("bt_shop_event").gameObject.SetActive(false);
                this.eventOn = false;
            }
        }
    }

	/// <summary>
	/// Registered with UI_Control as the open callback of the notice panel; it fills the title and
	/// body from GameManager and does nothing before the panel is loaded.
	/// </summary>
	void ShowNotice()
	{
		if( null == set_notice )
		{
			return;
		}

		set_notice.Find("txt_title").GetComponent<UILabel>().text = GameManager.Instance.GetNoticeTitle();
		set_notice.Find("txt_context").GetComponent<UILabel>().text = GameManager.Instance.GetNoticeContext();
	}

	/// <summary>
	/// VIP level 0 hides the label; any other level is written into it. The method returns quietly
	/// if the guild button has no such label.
	/// </summary>
	public void RefreshVipLevel()
	{
		int vipLevel = GuildManager.Instance.GetVIPLevel();

		Transform num_vipLv = shortCut_main_c.Find("bt_guild/num_vipLv");

		if(null==num_vipLv)
			return;

		if(vipLevel==0)
		{
			num_vipLv.gameObject.SetActive(false);
		}
		else
		{
			num_vipLv.gameObject.SetActive(true);
			num_vipLv.GetComponent<UILabel>().text = vipLevel.ToString();
		}

	}

	public void HideRecommend()
	{
		shortCut_side.Find("bt_recommend").gameObject.SetActive(false);
		ShortCut_SideArray();
	}

	/// <summary>
	/// Stacks the active side buttons downward 80 units apart and sizes the background to fit. The
	/// last child is left out of the layout. With 4 active buttons they sit at y 0, -80, -160 and
	/// -240 and the background height is 340.
	/// </summary>
	void ShortCut_SideArray()
	{
		int cnt = shortCut_side.childCount - 1;
		
		int childIndex = 0;

		for( int i = 0; i < cnt; ++i )
		{
			Transform child =shortCut_side.GetChild(i);

			if(child.gameObject.activeSelf)
			{
				child.localPosition = Vector3.up * -80f * (float)childIndex;
				++childIndex;
			}
		}

		shortCut_side.Find("bg").GetComponent<UISprite>().height = (childIndex *80 +20);
	}

	/// <summary>
	/// Chooses the opening flow. A pending guild level-up plays first. Otherwise a story step hides
	/// the next-work hint. Without a story, the camera or main knight is placed, then at most one
	/// popup opens in priority order, and the next-work hint is shown.
	/// </summary>
	void JudgeGuildLevelUp()
	{
		// The flag is read from encrypted prefs and cleared inside ShowGuildLevelUp, so the
		// celebration plays once per level-up.
		int guildLvUp = Crypto.GetPrefsInt("GuildLvUp", 0) ;

		if( 0 < guildLvUp )
		{
			StartCoroutine( ShowGuildLevelUp() );
		}
		else
		{
			if( script_cha.SetStory() )
			{
				ShowNextWork(false) ;
			}
			else
			{
				// With three or more knights the camera jumps to x -80 and the area is set to 0;
				// otherwise the main knight is selected in place.
				if( 3 <= KnightManager.Instance.GetCount() )
				{
					script_cam.SetPosX_Direct( -80f, true ) ;
					areaIndex = 0 ;
				}
				else
				{			
					script_cha.SelectMainKnight( KnightManager.Instance.GetMainKnight(), false) ;
				}
				
                // The first present popup opens until the first-guide parameter equals 1. The
                // second opens only when guild parameter 15 is not 1 and the login event has an
                // unclaimed reward.
                if (1 != GuildManager.Instance.GetParam((int)GuildManager.eParam.firstGuide))
				{
                    UIOn_Present();
				}
                else if (1 != GuildManager.Instance.GetParam(15) && eventOn == true)
                {
                    UIOn_Present2();
                }
				else
                {
                    // Restores the normal menus before any of the remaining popups opens on top of
                    // them.
                    UnuseUIOff(false);


                    // From guild level 15 the rating prompt is offered until the review pref is
                    // set by either answer. The return here also skips ShowNextWork(true) below.
                    if (15 <= this.guildLv && 0 == PlayerPrefs.GetInt("review"))
                    {
                        string msg = Localization.Get("review");
                        
                        GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, msg, MoveUrl_Yes, MoveUrl_no);
                       
                        return;
                    }



                    // The solution panel takes precedence and leaves prevGameMode untouched.
                    // Values 4 to 9 reopen quests, 10 PVP, 12 weekly, 13 defense and 19 arena;
                    // other values of 4 or more open nothing. Every value of 4 or more is reset to
                    // 0. Below 4, the event shop opens if popupEventShop is still 0.
                    int aGameMode = PlayerPrefs.GetInt("prevGameMode", 0);

                    if (StageManager.Instance.GetSolution())
                    {
                        UIOn_Solution();
                    }
                    else if (4 <= aGameMode)
                    {
						switch (aGameMode)
						{
                            case 10:
                                UIOn_StagePvp();
                                break;

                            case 19:
                                UIOn_StageArena();
                                break;
                                
                            case 12:
                                UIOn_Weekly();
								break;

							case 13:
								UIOn_StageDefense();
								break;
							
							case 4:
							case 5:
							case 6:
							case 7:
							case 8:
							case 9:
								UIOn_Quest();
								break;
						}
						PlayerPrefs.SetInt("prevGameMode", 0);
					}
                    else if (0 == PlayerPrefs.GetInt("popupEventShop"))
                    {
                        UIOn_Shop_Event();
                    }
                }
				ShowNextWork(true);
			}
        }
	}

	/// <summary>
	/// With _on, it asks BuildManager for the build with the biggest point and shows that
	/// building's sprite and alarm key on icon_auto. The icon's ButtonHelper.index receives the
	/// building's action point x, truncated to int, and the icon hides itself after 5 seconds. A
	/// result of 0 or less, or _on false, hides the icon.
	/// </summary>
	public void ShowNextWork(bool _on)
	{
		if(_on)
		{
			int buildIndex = BuildManager.Instance.GetIndexBiggestPoint(1);
			if( 0 < buildIndex )
			{
				icon_auto.GetChild(0).GetComponent<UISprite>().spriteName = ("houseicon"+buildIndex.ToString());
				icon_auto.GetChild(1).GetComponent<UILabel>().text = "houseicon_alram"+buildIndex;
				icon_auto.gameObject.SetActive(true) ;
				HiBuildData curBuildAsset = BuildManager.Instance.FindID(buildIndex);
				string sprName =	curBuildAsset.m_Assset._spriteName;
				Transform targetPoint = script_cha.actionPoint.Find(curBuildAsset.m_Assset._pointName);
				icon_auto.GetComponent<ButtonHelper>().index = (int)targetPoint.position.x;
				StartCoroutine(CloseNextWork());
			}
			else
			{
				icon_auto.gameObject.SetActive(false) ;
			}
		}
		else
		{
			icon_auto.gameObject.SetActive(false) ;
		}
	}

	IEnumerator CloseNextWork()
	{
		yield return new WaitForSeconds(5.0f);
		ShowNextWork(false);
	}

	/// <summary>
	/// Both answers set the review pref so JudgeGuildLevelUp does not ask again. Only Korea and
	/// Philippines have a store address; every other server leaves url empty and nothing is opened.
	/// </summary>
	public void MoveUrl_Yes()
	{
		PlayerPrefs.SetInt("review", 1);

        string url = string.Empty;
        
        switch( GameManager.Instance.GetServer() )
        {
            case Server.Korea:
                url = "market://details?id=" + "com.example.game";
            break;
            
            case Server.Philippines:
                url = "market://details?id=" + "com.example.game.eastasia";
            break;
            
            case Server.China:
                url = string.Empty;
            break;
        }

        if( string.Empty != url )
        {
            Application.OpenURL(url);
        }
	}

	public void MoveUrl_no()
	{
		PlayerPrefs.SetInt("review", 1);
	}

	/// <summary>
	/// Orders the building shortcut buttons by ButtonHelper.index, largest first. SetBuildIcon
	/// fills that index with the building's point x, so with x values 10, 30 and 20 the order
	/// becomes 30, 20, 10. Each button then gets an evenly spaced slot 50 units apart.
	/// </summary>
	public void RefreshBuildShortCut()
	{

		Transform area0 = buildShortCuts.GetChild(0);

        List<Transform> targets = new List<Transform>();

		for(int i=0; i< area0.childCount; ++i)
		{
			Transform child = area0.GetChild(i);
			targets.Add(child);
		}
		
		targets.Sort(delegate(Transform rtObj, Transform ltObj) {
			int index = rtObj.GetComponent<ButtonHelper>().index;
			return ltObj.GetComponent<ButtonHelper>().index.CompareTo(index);
		}) ;

		for(int i=0; i<targets.Count; ++i)
		{
			targets[i].localPosition = GameManager.Instance.SetIconArrayPosX(targets.Count, i, 50f);
		}
	}

	public void GotoHome()
	{
		script_cam.SetPosX_Direct( 0, false) ;
	}

	public void GotoBattle()
	{
		script_cam.SetPosX_Direct( -80f, false) ;
	}

	public void GotoPoint()
	{
		// The clicked button's ButtonHelper.index holds the x coordinate to move to, already
		// truncated to an int when it was stored.
		int xPos = UIButton.current.GetComponent<ButtonHelper>().index;
		script_cam.SetPosX_Direct( xPos, false) ;
	}


	/// <summary>
	/// Shows text in the mini chat bubble for 5 seconds. If the bubble is already visible, only the
	/// text and timer are replaced and the coroutine ends, leaving the first coroutine to hide it.
	/// The final null check covers the bubble object being destroyed during the wait.
	/// </summary>
	public IEnumerator ShowChat(string _txt)
	{
		if((null==chat_mini))
		{
			yield break;
		}

		if(chat_mini.activeInHierarchy) {
			this.duration_chat = 5.0f;
			chat_mini.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
			yield break;
		} else {
			this.duration_chat = 5.0f;
			chat_mini.SetActive(true);
		}
		chat_mini.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
		
		while(this.duration_chat>0)
		{
			this.duration_chat -= Time.deltaTime;
			yield return null;
		}

		if( null != chat_mini )
		{
			chat_mini.SetActive(false);	
		}
	}

	/// <summary>
	/// The mission button's new mark is shown if any daily achievement has UserCompleteType 1, and
	/// hidden otherwise, including when the list is empty.
	/// </summary>
	public void MissionCheck()
	{

		//퀘스트 list 정보를 가져온다.
		List<PacketModel.CAchiveData> dailyList = AchiveManager.Instance.GetDailyList();
		
		for(int i=0; i< dailyList.Count ; ++i)
		{
			if(dailyList[i].UserCompleteType==1)
			{
				shortCut_main_c.GetChild(0).Find("bt_mission/icon_new").gameObject.SetActive(true);
				return;
			}
		}

		shortCut_main_c.GetChild(0).Find("bt_mission/icon_new").gameObject.SetActive(false);
	}

	/// <summary>
	/// Performs the same daily-list check and sets the same mission mark as MissionCheck.
	/// </summary>
	public void AchivementCheck()
	{
		//퀘스트 list 정보를 가져온다.
		List<PacketModel.CAchiveData> dailyList = AchiveManager.Instance.GetDailyList();
		
		for(int i=0; i< dailyList.Count ; ++i)
		{
			if(dailyList[i].UserCompleteType==1)
			{
				shortCut_main_c.GetChild(0).Find("bt_mission/icon_new").gameObject.SetActive(true);
				return;
			}
		}

		shortCut_main_c.GetChild(0).Find("bt_mission/icon_new").gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills team slots 0..2 with the first three knights in list order that have a spawned body. A
	/// slot already holding that knight is left alone. With fewer than three such knights, the
	/// remaining slots keep whatever they held. Each change passes save false, and the list is
	/// saved once at the end.
	/// </summary>
	public void AutoDeck()
	{
		int cnt = KnightManager.Instance.GetCount();
		int addCount = 0;
		
		for (int i = 0; i < cnt; i++)
		{
			KnightPlayer knightPlayer = KnightManager.Instance.ltKnightPlayer[i] ;
			
			if(null==knightPlayer)
				continue;

			if(null==knightPlayer.body)
				continue;

			if(knightPlayer!=KnightManager.Instance.GetGameTeamPlayer(addCount))
			{
				BattleReady_Remove(addCount, false) ;
				BattleReady_Add(knightPlayer, addCount, false);
			}

			addCount++;
			
			if(addCount >=3)
				break;
		}

		KnightManager.Instance.SaveSelectKnightList();
	}

	/// <summary>
	/// The clicked button's index picks the deck, and the select marker moves onto that button. For
	/// each of the three slots the saved job is looked up; a deck shorter than three entries uses
	/// job 0 for the rest. Knights without a body, or already in that slot, are skipped.
	/// </summary>
	public void LoadDeck() 
	{
		Transform parentButton = UIButton.current.transform;
		curDeck = parentButton.GetComponent<ButtonHelper>().index;
		Transform decoration = parentButton.parent.Find("select");
		decoration.localPosition = parentButton.localPosition;
		decoration.gameObject.SetActive(true);
		/////deckload
		int[] deck = PlayerPrefsX.GetIntArray("deck"+curDeck.ToString());

		for(int i=0; i<3; ++i)
		{
			short aJob = 0;

			if(deck.Length>i) 
			{
				aJob = (short)deck[i];
			}

			KnightPlayer knightPlayer = KnightManager.Instance.FindJob(aJob);
			
			if(null==knightPlayer)
				continue;

			if(null==knightPlayer.body)
				continue;

			if(knightPlayer==KnightManager.Instance.GetGameTeamPlayer(i))
				continue;
			
			BattleReady_Remove(i, false) ;
			BattleReady_Add(knightPlayer, i, false);
		}

		KnightManager.Instance.SaveSelectKnightList();
	}
	
	/// <summary>
	/// Only decks 1 to 3 are saved, so a curDeck of 0 set before any LoadDeck writes nothing. An
	/// empty slot is stored as 0, the same value LoadDeck uses for a missing entry.
	/// </summary>
	public void SaveDeck()
	{
		if( 1 > curDeck || 3 < curDeck)
			return;

		int[] deck = new int[3];
		
		for(int i=0; i<3; ++i)
		{
			KnightPlayer knightPlayer = KnightManager.Instance.GetGameTeamPlayer(i);

			if(null!=knightPlayer)
			{
				deck[i]= knightPlayer.GetJobIndex();			
			}
		}

		PlayerPrefsX.SetIntArray("deck"+curDeck.ToString(), deck);
	}

	public void PlaySound_click()
	{
		script_sound.Click();
	}
	
	public void PlaySound_open()
	{
		script_sound.OpenUI();
	}
	
	public void PlaySound_close()
	{
		script_sound.CloseUI();
	}

	/// <summary>
	/// Instantiates a friend icon under the building icon root and returns its transform for the
	/// caller to position.
	/// </summary>
	public Transform IconFollow_friend()
	{
		GameObject followIcon = NGUITools.AddChild(set_buildIcon, icon_buildLV_friend);
		return followIcon.transform;
	}

	public void ShowFriendQuestIcon()
	{
		Transform bt_friendQuest = shortCut_main_l.Find("bt_friendQuest");

		bt_friendQuest.gameObject.SetActive(true);
		// The button's click goes to the character's GotoFriend, and the left shortcut row is
		// re-laid out so the newly shown button gets a slot.
		EventDelegate.Add(bt_friendQuest.GetComponent<UIButton>().onClick, new EventDelegate.Callback(script_cha.GotoFriend));
		ArrayShortcut_L() ;
	}

	/// <summary>
	/// Re-applies localized names after a language change. The key uses i + 1, the build ID, and
	/// slots with no icon or no txt_name child are skipped.
	/// </summary>
	public void RefreshBuildIconName()
	{
		
		for(int i=0; i< 17; ++i)
		{
			if(null==c_icon_buildLV[i])
				continue;
			Transform txt_name = c_icon_buildLV[i].transform.GetChild(0).Find("txt_name");
			
			if(null != txt_name)
			{
				c_icon_buildLV[i].transform.GetChild(0).Find("txt_name").GetComponent<UILabel>().text = Localization.Get("build_name"+(i+1).ToString());
			}
		}
	}

	/// <summary>
	/// Creates the floating icon for one building. Level 0 or below: types 1, 6 and 11 to 14 get
	/// the locked icon with no sprite, and other types get none. Level 1 or above: types 1 and 3
	/// get the product icon plus a shortcut button, 11 to 14 the NPC icon with a name, and 6 the
	/// item icon. Any icon is then placed above the building's action point and wired to
	/// ButtonCallBack_ActionButton.
	/// </summary>
	void SetBuildIcon(int _buildIndex)
	{
		HiBuildData hiData = BuildManager.Instance.FindIndex(_buildIndex);

		if(null==hiData)
		    return;
		
		string sprName =	hiData.m_Assset._spriteName;
		int buildType = hiData.m_Assset._buildType;
		
		Vector3 iconPos = Vector3.zero;
		Transform targetPoint = script_cha.actionPoint.Find(hiData.m_Assset._pointName);

		bool isNpc = false;
		bool isUnlock = false;

		if(0 >= (int)hiData.m_Data.m_level)
		{
			switch(buildType)
			{
				case 6://만들수 있음
				case 11:
				case 12:
				case 13:
				case 14:
				case 1:
					c_icon_buildLV[_buildIndex] = NGUITools.AddChild(set_buildIcon, icon_unlock);
					c_icon_unlock[_buildIndex] = true;
					isUnlock = true;
					sprName = string.Empty;
					break;
			}
		}
		else
		{
			switch(buildType)
			{
				case 1:
				case 3://product form
					c_icon_buildLV[_buildIndex] = NGUITools.AddChild(set_buildIcon, icon_buildLV_product);
					GameObject parent = buildShortCuts.GetChild(0).gameObject;
					GameObject icon_shortCut = NGUITools.AddChild(parent, icon_buildShortCut);
					// The shortcut is named by build index so RefreshBuildIconPoint_Index can find
					// it with Find(_index.ToString()).
					icon_shortCut.name = _buildIndex.ToString();

					//쇼트컷 에너지값 표시
					c_icon_buildLV[_buildIndex].transform.GetChild(0).Find("num_energy").GetComponent<UILabel>().text = hiData.m_Assset._requireEnergy.ToString();

					// Storing the action point x here is what lets RefreshBuildShortCut sort by
					// position and GotoPoint move the camera there.
					icon_shortCut.GetComponent<ButtonHelper>().index = (int)targetPoint.position.x;
					EventDelegate.Add(icon_shortCut.GetComponent<UIButton>().onClick, new EventDelegate.Callback(GotoPoint));
					icon_shortCut.transform.GetChild(0).GetComponent<UISprite>().spriteName = sprName;
					break;
				case 11://npc form
				case 12:
				case 13:
				case 14:
					c_icon_buildLV[_buildIndex] = NGUITools.AddChild(set_buildIcon, icon_buildLV_npc);
					c_icon_buildLV[_buildIndex].transform.GetChild(0).Find("txt_name").GetComponent<UILabel>().text = Localization.Get("build_name"+(_buildIndex+1).ToString());
					isNpc = true;
					break;
				case 6:
					c_icon_buildLV[_buildIndex] = NGUITools.AddChild(set_buildIcon, icon_buildLV_item);
					break;
			}
		}

		// Types without a branch above get no icon, and the method stops here.
		if(null==c_icon_buildLV[_buildIndex])
			return;

		Transform child0 = c_icon_buildLV[_buildIndex].transform.GetChild(0);

		if(false == string.IsNullOrEmpty(sprName))
		{
			UISprite iconSprite = child0.Find("icon").GetComponent<UISprite>();
			iconSprite.spriteName = sprName;
		}

		// Non-NPC buildings float 3 units above the action point with the visual raised 100 units;
		// NPC buildings sit 2.6 units above with no offset. A building without an action point is
		// parked 500 units up.
		if(null != targetPoint)
		{
			if(false == BuildManager.Instance.IsBuildNpcType(_buildIndex) )
			{
				iconPos = targetPoint.position + Vector3.up *3f;
				c_icon_buildLV[_buildIndex].transform.GetChild(0).localPosition = Vector3.up * 100f ;
			}
			else
			{
				iconPos = targetPoint.position + Vector3.up *2.6f;
				c_icon_buildLV[_buildIndex].transform.GetChild(0).localPosition = Vector3.zero;
			}
		}
		else {
			iconPos = Vector3.up*500f;
		}

		// NPC and locked icons have no grade star; others show the star for the current level, for
		// example star_circle_3 at level 3.
		if(false == isNpc && false == isUnlock)
		{
			child0.Find("icon_grade").GetComponent<UISprite>().spriteName = "star_circle_"+hiData.m_Data.m_level.ToString();
		}

		EventDelegate.Add(child0.GetComponent<UIButton>().onClick, new EventDelegate.Callback(ButtonCallBack_ActionButton));
        c_icon_buildLV[_buildIndex].GetComponent<UIFollowTarget>().targetPos = iconPos;
		// The button keeps the asset ID, which ButtonCallBack_ActionButton compares with the
		// tutorial's allowed build ID.
		child0.GetComponent<ButtonHelper>().index = hiData.m_Assset.ID ;
	}

	/// <summary>
	/// Each call flips the side menu. Building icons hide while it is open, and boost items follow
	/// them only in area 0.
	/// </summary>
	public void SideMenuOn()
	{
		sideMenuOn = !sideMenuOn;
		shortCut_side.GetComponent<MoveTargetPos>().MoveOn(sideMenuOn);
		set_buildIcon.gameObject.SetActive(!sideMenuOn);
		if(0 == areaIndex)
			set_boostItem.gameObject.SetActive(!sideMenuOn);
	}

	/// <summary>
	/// Closes the side menu if open by toggling it once more; calling it when closed does nothing.
	/// </summary>
	public void ResetSideMenu()
	{
		if( sideMenuOn )
			SideMenuOn();
	}

	public void MainMenuOn(bool _on)
	{
		if(_on)
		{
			shortCut_main_r.parent.gameObject.SetActive(true);
			shortCut_side.gameObject.SetActive(true);
		}
		else
		{
			shortCut_main_r.parent.gameObject.SetActive(false);
			shortCut_side.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fading in is skipped while the pattern background is visible. Fading out only plays the
	/// tween in reverse and leaves the object active.
	/// </summary>
	public void SetBg_black(bool _on)
	{
		if( _on )
		{
			if(bg_pattern.gameObject.activeInHierarchy)
			{
				return;
			}

			bg_black.PlayForward();
			bg_black.gameObject.SetActive(true);
		}
		else
		{
			bg_black.PlayReverse();
		}
	}

	/// <summary>
	/// Colour indexes 1 to 4 pick a tint; any other index keeps the default, which equals index 1.
	/// The colour is set even when the background is being hidden.
	/// </summary>
	public void SetBg_pattern( bool _on, int _colorIndex )
	{
		Color targetColor = new Color(0.13f, 0.12f, 0.27f);
		switch ( _colorIndex )
		{
			case 1:
				targetColor = new Color(0.13f, 0.12f, 0.27f);
			break;
			
			case 2:
				targetColor = new Color(0.3f, 0.09f, 0.15f);
			break;
			
			case 3:
				targetColor = new Color(0.1f, 0.3f, 0.11f);
			break;
			
			case 4:
				targetColor = new Color(0.19f, 0.07f, 0.19f);
			break;
		}
		
		bg_pattern.renderer.material.color = targetColor;
		bg_pattern.gameObject.SetActive(_on);
	}

	public void ShowCloseButton(bool _on)
	{
		bt_close.gameObject.SetActive(_on);
	}

	/// <summary>
	/// Plays the guild level-up sequence: the flag is cleared and the cinema mode starts, and after
	/// 0.5 seconds a popup lists the level's rewards. After 2 more seconds the level's building is
	/// levelled up if the table names one. Otherwise the camera moves to x -80 and the cinema ends
	/// unless a story starts. The panel then fades and is destroyed after 1 second.
	/// </summary>
	IEnumerator ShowGuildLevelUp()
	{
		// Cleared before any wait so a scene reload during the sequence does not play it again.
		Crypto.SetPrefsInt("GuildLvUp", 0) ;

		BlurOn(true);

		script_cha.CinemaOn(true);
    
		if( null == set_guildLvUp )
		{
			// The level label is written only when the panel is first loaded.
			set_guildLvUp = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_guildLvUp");
			set_guildLvUp.GetChild(0).GetChild(0).GetComponent<UILabel>().text = guildLv.ToString();
		}

		// Row guildLv - 1 holds the rewards for the level just reached, so level 5 reads row 4.
		AssetGuildReward pRewardAsset = AssetManager.Instance.GuildReward[guildLv -1];
        
        yield return new WaitForSeconds(0.5f);
        
		List<ConfirmedRewardData> rewardList = new List<ConfirmedRewardData>();

        // Cash, gold and an item are added only when their amounts or code are positive, so the
        // popup lists just what this level grants.
        if (0 < pRewardAsset._rewardCash)
        {
            ConfirmedRewardData reward = new ConfirmedRewardData();
            reward.rewardType = (int)RewardManager.RewardType.Cash;
            reward.count = pRewardAsset._rewardCash;
            rewardList.Add(reward);
        }

        if (0 < pRewardAsset._rewardGold)
        {
            ConfirmedRewardData reward = new ConfirmedRewardData();
            reward.rewardType = (int)RewardManager.RewardType.Gold;
            reward.count = pRewardAsset._rewardGold;
            rewardList.Add(reward);
        }

        if (0 < pRewardAsset._rewardCode)
        {
            ConfirmedRewardData reward = new ConfirmedRewardData();
            reward.rewardType = pRewardAsset._rewardItemType;
            reward.itemCode = pRewardAsset._rewardCode;
            reward.count = pRewardAsset._rewardCount;
            rewardList.Add(reward);
        }

        ItemPopupData pNewPopup = new ItemPopupData();
        pNewPopup.SetPosY(-140);
        pNewPopup.SetAutoDestroy(true);

        for (int i = 0; i < rewardList.Count; i++)
        {
            ConfirmedRewardData pRewardItem = rewardList[i];
            pNewPopup.AddItem(pRewardItem.rewardType, pRewardItem.itemCode, pRewardItem.count.ToString());
        }

        // A line of 10 bread is always appended to the popup, whatever the table row holds.
        pNewPopup.AddItem((int)ItemType.BREAD, 0, 10.ToString());

        ItemPopupManager.Instance.NewItemPopup(pNewPopup);


		script_sound.TempSoundLoad("bgm_guildup", false);
        
        yield return new WaitForSeconds(2.0f);

        BlurOn(false);

        if (0 < pRewardAsset._buildCode)
        {
            // The table gives a build code; its asset index selects the building that HouseManager
            // levels up to the stated level.
            int buildIndex = BuildManager.Instance.FindCode(pRewardAsset._buildCode).m_Assset._index;
            
            HouseManager script_houseManager = GameObject.FindWithTag("houseObjPoint").GetComponent<HouseManager>();
            script_houseManager.SetBuildLevelupObj(buildIndex, pRewardAsset._buildLevel, true);
        }
        else
        {
            script_cam.SetPosX_Direct(-80.0f, true);
            
            if( false == script_cha.SetStory() )
            {				
                script_cha.CinemaOn(false);
            }
        }

		if( null != set_guildLvUp )
        {
			GameManager.Instance.PanelFadeOut( set_guildLvUp.GetComponent<UIPanel>() );
			// Destroy is delayed 1 second so the fade-out can play first.
			Destroy( set_guildLvUp.gameObject, 1.0f);
		}
    }

	/// <summary>
	/// Ends the cinema mode unless a story step takes over; in that case the current tutorial step
	/// is re-read and its mark is placed.
	/// </summary>
	public void HouseLevelUpFinish()
	{
		if(false == script_cha.SetStory() )
		{				
			script_cha.CinemaOn(false);
		}
		else
		{
			tutorialIndex = GameManager.Instance.GetTutorialIndex() ;
			SetTutorialMark(tutorialIndex) ;
		}
		
	}

	public int GetTotalAtkPoint()
	{
		return totalAtkPoint;
	}

	public void SetTotalAtkPoint(int _value)
	{
		totalAtkPoint = _value;
	}
	
	void OnDestroy()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.ClearData();
	}

	/// <summary>
	/// Reads a DateTime stored through ToBinary and returns the whole seconds elapsed since then on
	/// the local clock, truncated by the int cast. A stored time in the future gives a negative
	/// number, and a non-numeric string makes Convert.ToInt64 throw.
	/// </summary>
	int LoadStartTime(string _sStartTime) 
	{
		long lastLoginTime =  Convert.ToInt64(_sStartTime); 
		DateTime sTime = DateTime.FromBinary(lastLoginTime);
		TimeSpan ts = System.DateTime.Now.Subtract(sTime);
		int ssTime = (int)ts.TotalSeconds;
		return ssTime;
	}
	
	/// <summary>
	/// Waits until the UI is on, then sets the text and duration. If the message is already
	/// visible, the running coroutine simply counts down the new duration. Otherwise the message is
	/// shown and hidden when the countdown reaches 0. A null text does nothing.
	/// </summary>
	public IEnumerator ShowMsg(string _txt, float _duration)
	{
        if (_txt == null)
		{
			yield break;
		}

        while (uiOff)
		{
            yield return null;
		}

        delay_msg = _duration;
        
        txt_msg.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
		
		// The one-frame pause comes before the visibility check, so two calls in the same frame
		// both see it hidden and each run a countdown.
		yield return null;
        
        if (txt_msg.activeInHierarchy)
        {
			yield break;
		}

        txt_msg.SetActive(true);

        while (delay_msg > 0)
        {
            yield return null;
			delay_msg -= Time.deltaTime;
        }

		txt_msg.SetActive(false);
	}

    /// <summary>
    /// Shows the message without a timer; it stays until ShowMsgTutoOff hides it.
    /// </summary>
    public void ShowMsgTutoOn(string _txt)
    {
        if (_txt == null)
        {
            return;
        }
        
        txt_msg.SetActive(true);

        txt_msg.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
    }

    /// <summary>
    /// Hides the tutorial message, shows the finish banner for 3 seconds and, below guild level 4,
    /// also plays the battle guide.
    /// </summary>
    public void ShowMsgTutoOff()
    {
        txt_msg.SetActive(false);

        StartCoroutine(ShowTutorialFinish());

        if (GuildManager.Instance.GetLevel() < 4)
        {
            StartCoroutine(ShowBattleGuide());
        }
    }

	/// <summary>
	/// Waits until the UI is on and the view is outside area 0, then shows the battle guide effect
	/// on the battle shortcut for 2 seconds.
	/// </summary>
	IEnumerator ShowBattleGuide()
	{
		while( 0 == areaIndex || uiOff )
		{
			yield return null;
		}

		buildShortCuts.transform.Find("icon_battle/ef_battleGuilde").gameObject.SetActive(true);

		yield return new WaitForSeconds(2f);

		buildShortCuts.transform.Find("icon_battle/ef_battleGuilde").gameObject.SetActive(false);
	}

    IEnumerator ShowTutorialFinish()
    {
        txt_tutorialFinish.SetActive(true);
        
        yield return new WaitForSeconds(3.0f);
        
        txt_tutorialFinish.SetActive(false);
    }

	public bool IsUiOff()
	{
		return uiOff;
	}

	public void HideTopBar(bool _on)
	{
		topBar.gameObject.SetActive(!_on);
	}

	/// <summary>
	/// Waits for the normal UI, then hides it, darkens the background and loads the tutorialsub
	/// base with the named image under it. The base's first child button calls TutorialAddOff.
	/// </summary>
	public IEnumerator TutorialAddOn(string _name)
	{
		while(uiOff)
		{
			yield return null;
		}
        
		UnuseUIOff(true);
		SetBg_black(true);
        
        tutorialEtcBase = GameManager.Instance.ResourcesLoadGUI(GameObject.FindWithTag("pack_ui"), "tutorialImg/tutorialsub");
		GameManager.Instance.ResourcesLoadGUI(tutorialEtcBase.gameObject, "tutorialImg/"+_name);
		
		EventDelegate.Add(tutorialEtcBase.GetChild(0).GetComponent<UIButton>().onClick, new EventDelegate.Callback(TutorialAddOff) ) ;
	}

	public void TutorialAddOff()
	{
		// Destroying the base also removes the image loaded as its child, before the normal UI is
		// restored.
		Destroy(tutorialEtcBase.gameObject) ;
		
		UnuseUIOff(false);
		SetBg_black(false);
	}

	public void RefreshAreaIndex()
	{
		areaIndex = script_cam.GetTargetAreaIndex();
	}

	/// <summary>
	/// The mail button is shown only while there is new mail, and the left row is re-laid out.
	/// </summary>
	public void MailCheck()
	{
		if( 0 < MailManager.Instance.GetNewMailCount() )
		{
			shortCut_main_l.Find("bt_mail").gameObject.SetActive(true);
		}
		else
		{
			shortCut_main_l.Find("bt_mail").gameObject.SetActive(false);
		}
        
        ArrayShortcut_L();
	}

	/// <summary>
	/// A pending notice shows both the side new mark and the left notice button; otherwise both
	/// hide, and the left row is re-laid out.
	/// </summary>
	void NoticeCheck()
	{
		bool hasNotice = GameManager.Instance.GetNotice();
		
		if(false != hasNotice)
		{
			shortCut_side.Find("bt_notice/icon_new").gameObject.SetActive(true);
			shortCut_main_l.Find("bt_notice").gameObject.SetActive(true);
		}
		else
		{
			shortCut_side.Find("bt_notice/icon_new").gameObject.SetActive(false);
			shortCut_main_l.Find("bt_notice").gameObject.SetActive(false);
		}

        ArrayShortcut_L();
	}

    /// <summary>
    /// Places active left shortcut buttons in one row at y -230, starting at x 44 and 64 units
    /// apart; three active buttons land at 44, 108 and 172.
    /// </summary>
    void ArrayShortcut_L()
    {
        int index = 0;
		for( int i = 0; i < shortCut_main_l.childCount; ++i )
		{
			Transform child = shortCut_main_l.GetChild(i);
			if(child.gameObject.activeSelf)
			{
                child.localPosition = new Vector3(44 + (index * 64), -230, 0);
				++index;
			}
		}
    }

	/// <summary>
	/// The friend button's new mark shows while any friend is counted in the UnSentPoint group.
	/// </summary>
	void FriendCheck()
	{
		int friendCount = FriendManager.Instance.GetCount((int)FriendManager.eDataType.UnSentPoint);
		
		if( 0 < friendCount )
		{
			shortCut_main_c.GetChild(0).Find("bt_friend/icon_new").gameObject.SetActive(true);
		}
		else
		{
			shortCut_main_c.GetChild(0).Find("bt_friend/icon_new").gameObject.SetActive(false);
		}
	}

	void AchiveCheck() 
	{
	}

	/// <summary>
	/// Finds the first knight among the first 12 assets (job = index + 1) that is not owned but
	/// meets its unlock rule. It records that job with KnightManager, lights the knight list's new
	/// mark and stops. When none qualifies, the recorded job stays 0 and the mark is cleared.
	/// </summary>
	public void KnightUnlockCheck()
	{
		for(short knightIndex=0; knightIndex<12; ++knightIndex)
		{
			GameAsset.AssetKnightData assetData = AssetManager.Instance.KnightList[knightIndex];
			bool hasKnight = KnightManager.Instance.IsExistJob((short)(knightIndex+1));
		
			if(hasKnight)
			{
				continue;
			}

			int unLockType = assetData._unLockType;
			int unLockValue = assetData._unLockValue;

			// Reset on every not-owned knight so only the first qualifying job is ever recorded.
			KnightManager.Instance.SetUnlockKnight(0);
			switch(unLockType)
			{
				case 1://길드 레벨로 유닛 해금
					// Rule 1 compares the guild level, rule 2 the highest completed chapter, and
					// rule 3 the yard level parameter, each against the asset's unlock value.
					if(unLockValue <= GuildManager.Instance.GetLevel())
					{
						script_knightList.NewMark(true);
						KnightManager.Instance.SetUnlockKnight(assetData._job);

						return;
					}
					break;

				case 2://챕터 클리어로 유닛 해금
					if(unLockValue <= ScoreManager.Instance.GetHighChapterComplete())
					{
						script_knightList.NewMark(true);
						KnightManager.Instance.SetUnlockKnight(assetData._job);
						return;
					}
					break;

				case 3://훈련장 레벨로 유닛 해금
					if(unLockValue <= GuildManager.Instance.GetParam((int)GuildManager.eParam.yardLevel))
					{
						script_knightList.NewMark(true);
						KnightManager.Instance.SetUnlockKnight(assetData._job);
						return;
					}
					break;

				case 4://유닛 레벨로 유닛 해금
					// Rule 4 needs at least two owned knights at or above the unlock value; with
					// value 10 and levels 12, 10 and 4 the count is 2, so it unlocks.
					BetterList<KnightPlayer> ltKnight = KnightManager.Instance.ltKnightPlayer;
					int num = 0;

					for(int i=0;i<ltKnight.size; ++i)
					{
						if(ltKnight[i].level >= unLockValue)
						{
							++num;
						}
					}
					if(2 <= num)
					{
						script_knightList.NewMark(true);
						KnightManager.Instance.SetUnlockKnight(assetData._job);
						return;
					}
					break;
			}
		}

		script_knightList.NewMark(false);
	}

	/// <summary>
	/// Central switch between the bare scene (true) and the normal house UI (false). uiOff is
	/// assigned first because SetArea, called when restoring, only lays out the area while uiOff is
	/// false. Restoring also refreshes every badge, shows the top bar and closes the side menu.
	/// Hiding also clears the boost items, speech, name card, knight list and team selection.
	/// </summary>
	public void UnuseUIOff(bool _on)
	{
		uiOff = _on;
		MainMenuOn(!_on);
		set_buildIcon.SetActive(!_on);
		areaMenu.SetActive(!_on);
		script_selectTeam.bt_plus.gameObject.SetActive(!_on);

		if(false == uiOff)
		{
			SetArea(areaIndex);
			MailCheck();
			FriendCheck();
			AchiveCheck();
			MissionCheck();
			NoticeCheck();
			HideTopBar(false);
			ResetSideMenu();
		}
		else
		{
			ShowBoostItem(false);
			StartCoroutine(DisplaySpeechOff(0f));
			ui_nameCard.gameObject.SetActive(false);
			ShowKnightList(false);
			script_selectTeam.gameObject.SetActive(false);
		}

        // The nickname label is the reverse of the menus: visible only while the UI is off.
        this.txt_nickName.SetActive(this.uiOff);
	}

	/// <summary>
	/// The knight list and the game-mode menu are shown as opposites.
	/// </summary>
	public void KnightSelectModeOn(bool _on)
	{
		ShowKnightList(_on);
		ShowGameMode(!_on);
	}
	

	//전체 건물 아이콘 끄기 필요할때 사용함.
	public void BuildIconOffAll(bool _on)
	{
		set_buildIcon.SetActive(!_on);
	}

	public void SetExtraCam(bool _on)
	{
		cam_extra.gameObject.SetActive(_on);
	}

	/// <summary>
	/// The pose, field of view and projection are applied only when the camera is turned on;
	/// turning it off leaves them as they were.
	/// </summary>
	public void SetExtraCam(bool _on, Vector3 _pos, Quaternion _rot, int _fov, bool _isOrtho)
	{
		cam_extra.gameObject.SetActive(_on);
		
		if(_on)
		{
			cam_extra.position = _pos;
			cam_extra.rotation = _rot;
			cam_extra.camera.fieldOfView = _fov;
			cam_extra.camera.orthographic = _isOrtho;
		}
	}

	/// <summary>
	/// Sets the tint that ShowNPC(false) gives back to NPCs and swaps the matcap texture on three
	/// NPC objects under houseBase.
	/// </summary>
	public void SetNight()
	{
		npcTargetColor = new Color(0.6f,0.5f,1, 1f);

		Transform houseBase = GameObject.FindWithTag("houseBase").transform;

		Transform marketNPC = houseBase.Find("house_npc1");
		Transform armNPC = houseBase.Find("house_npc3");
		Transform soulNPC = houseBase.Find("house_npc4");

		marketNPC.Find("npc").renderer.material.SetTexture("_MatCap",script_cha.nightToonTex);
		armNPC.Find("npc").renderer.material.SetTexture("_MatCap",script_cha.nightToonTex);
		soulNPC.Find("npc").renderer.material.SetTexture("_MatCap",script_cha.nightToonTex);
	}

	/// <summary>
	/// Shows or returns the NPC of the given build type. On: white tint, pose saved, object moved
	/// to a fixed showcase spot, and an orthographic extra camera placed at x 0, 50 above the main
	/// camera. Off: saved pose and night or day tint restored and the extra camera turned off.
	/// </summary>
	public void ShowNPC(bool _on, int _type)
	{
		HiBuildData hiData = BuildManager.Instance.FindNpcByBuildType(_type);

		Transform target = GameObject.FindWithTag("houseBase").transform.Find(hiData.m_Assset._objName);

		if(_on)
		{
			if(null != target.Find("npc"))
			{
				target.Find("npc").renderer.material.color = Color.white;
			}

			npcOriginPos = target.position;
			npcOriginRot = target.rotation;
			
			target.position = new Vector3(-4f, 45f, 0f);
			target.rotation = Quaternion.Euler(0f, 30f, 0f);
		}
		else
		{
			if(null != target.Find("npc"))
			{
				target.Find("npc").renderer.material.color = npcTargetColor;
			}
			
			target.position = npcOriginPos;
			target.rotation = npcOriginRot;
		}

		Transform mainCam = Camera.main.transform;
		Vector3 camPos = mainCam.position;
		camPos.x = 0f;
		camPos.y += 50f;

		SetExtraCam(_on, camPos, mainCam.rotation, (int)Camera.main.fieldOfView, true);
	}
	
	public void MoveCam_chaInfo(int _axis, float _value)
	{		
		MoveTargetPos script_mtp = cam_extra.GetComponent<MoveTargetPos>();

		// The camera script's own extra-camera motion is stopped before MoveTargetPos starts a new
		// one on the same transform.
		script_cam.StopExtraCamPos();

		script_mtp.SetTargetPosAxis(_axis, _value);

		script_mtp.MoveOn(true);
	}
	
	public void MoveCam_chaInfoDirect(int _axis, float _value)
	{
		// Only the local x changes; y and z keep their current values.
		cam_extra.localPosition = new Vector3(_value, cam_extra.localPosition.y, cam_extra.localPosition.z);
	}

    public void CloseLastUI()
    {
        //CloseUI를 사용하려고 하다가 열려있는 UI가 여려개일 경우가 있어 CloseLastUI를 사용.
        EvvafenStd.Singleton<UI_Control>.Instance.CloseLastUI();
    }

	
	public void BlurOn(bool _on)
	{
	}
	
	/// <summary>
	/// Does nothing for a null knight. Otherwise it writes the energy gauge, count, level and name,
	/// and toggles the marker under the name by whether the knight can be upgraded.
	/// </summary>
	public void RefreshNameCard(KnightPlayer _knightPlayer)
	{
		if(null!=_knightPlayer )
		{
			Transform energyGauge = ui_nameCard.Find("gauge_energy");
			int curEnergy = _knightPlayer.GetActionEnergy();
			GameManager.Instance.SetEnergyGauge(curEnergy, energyGauge );
			ui_nameCard.Find("num_level").GetComponent<UILabel>().text = _knightPlayer.level.ToString();
			Transform txt_name = ui_nameCard.Find("txt_name");
			ui_nameCard.Find("txt_name").GetComponent<UILabel>().text = _knightPlayer.GetCharName();
			energyGauge.Find("num_count").GetComponent<UILabel>().text = curEnergy.ToString();
			bool hasUpgradable = _knightPlayer.CheckUpgradeKnight();
			txt_name.GetChild(0).gameObject.SetActive(hasUpgradable);
		}
	}

	/// <summary>
	/// Only one countdown runs: if one is active, the call just replaces the remaining time and
	/// exits. UnuseUIOff passes 0, which hides the bubble at once when idle, or on the running
	/// coroutine's next frame.
	/// </summary>
	public IEnumerator DisplaySpeechOff(float _delay)
	{
		if(speechDelay>0)
		{
			speechDelay = _delay;
			yield break;
		}
		
		speechDelay = _delay;
		while(speechDelay>0)
		{
			this.speechDelay-= Time.deltaTime;
			yield return null;
		}

		txt_speech.gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Returns false and shows nothing while the UI is off unless _force is set. Durations under 1
	/// second become 1 second.
	/// </summary>
	public bool DisplaySpeechOn(string strMsg, float _duration, bool _force )
	{
		if(uiOff && (false==_force))
			return false;
		
		this.txt_speech.GetComponent<UILabel>().text = strMsg;
		
		_duration = Mathf.Max(_duration, 1f);
		
		txt_speech.gameObject.SetActive(true);
		StartCoroutine(DisplaySpeechOff(_duration));
		return true;
	}



	/// <summary>
	/// The animated path tweens from the last shown value to the current gold and plays the gain
	/// effect for increases only. The effect amount is capped later, so 500 to 530 emits 10 pieces.
	/// The baseline is updated in both paths.
	/// </summary>
	public void RefreshGoldUI(bool _animation)
	{
		int gold = EvvafenStd.Singleton<GuildManager>.Instance.GetGold();

		if(_animation)
		{
            StartCoroutine(GameManager.Instance.PointAnimation(txt_gold, 0f, 1f, this.gold, gold));
           
            if( gold > this.gold )
            {
                this.EmitOn_Gold(gold - this.gold);
            }
		}
		else
		{
			txt_gold.text = (gold).ToString();
		}
		this.gold = gold;
	}
	/// <summary>
	/// Same flow as RefreshGoldUI for cash, with its own label, baseline and cash effect.
	/// </summary>
	public void RefreshCashUI(bool _animation)
	{
		int cash = EvvafenStd.Singleton<GuildManager>.Instance.GetCash();

		if(_animation)
		{
            StartCoroutine(GameManager.Instance.PointAnimation(txt_cash, 0f, 1f, this.cash, cash));
            
            if( cash > this.cash )
            {
                this.EmitOn_Cash(cash - this.cash);
            }
		}
		else
		{
			txt_cash.text = (cash).ToString();
		}
		this.cash = cash;
	}
    
    /// <summary>
    /// Same flow for coins.
    /// </summary>
    public void RefreshCoinUI(bool _animation)
    {
        int coin = EvvafenStd.Singleton<GuildManager>.Instance.GetCoin();

        if (_animation)
        {
            StartCoroutine(GameManager.Instance.PointAnimation(txt_coin, 0f, 1f, this.coin, coin));

            if(coin > this.coin)
            {
                this.EmitOn_Coin(coin - this.coin);
            }
        }
        else
        {
            txt_coin.text = (coin).ToString();
        }
        this.coin = coin;
    }
	
	/// <summary>
	/// Also stores the level in guildLv, which the level-up sequence uses as its reward index. A
	/// player without a clan sees the localized "Free Member" text.
	/// </summary>
	public void RefreshGuildLevel()
	{
		guildLv = GuildManager.Instance.GetLevel();
		
		Transform guildButton = shortCut_main_c.Find("bt_guild");
		
		guildButton.Find("num_LV").GetComponent<UILabel>().text = guildLv.ToString();
		guildButton.Find("txt_name").GetComponent<UILabel>().text = UserManager.Instance.NickName;
		
		string clanName = ClanManager.Instance.GetName();
		
		if(string.IsNullOrEmpty(clanName))
		{
			clanName = Localization.Get("Free Member");
		}

		guildButton.Find("txt_clan").GetComponent<UILabel>().text = clanName;
        
        this.txt_nickName.GetComponent<UILabel>().text = UserManager.Instance.NickName;
	}

    /// <summary>
    /// 골드, 캐쉬, 코인 화폐에 따른 금액 별 이미지 에미터 호출.
    /// </summary>
    public void EmitOn_Gold(int _amount)
    {
        // Each emitter method first moves the shared emitter to the last item popup's y so the
        // pieces start from that popup.
        Vector3 localPos = this.goldEmitter.localPosition;

        localPos = ItemPopupManager.Instance.GetLastPosY() * Vector3.up;

        this.goldEmitter.localPosition = localPos;

		// The piece count is capped at 10: an amount of 3 emits 3, and an amount of 250 emits 10.
		_amount = Mathf.Min(_amount, 10);
		this.goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Gold(_amount);
    }

    public void EmitOn_Cash(int _amount)
    {
        Vector3 localPos = this.goldEmitter.localPosition;

        localPos = ItemPopupManager.Instance.GetLastPosY() * Vector3.up;

        this.goldEmitter.localPosition = localPos;

		_amount = Mathf.Min(_amount, 10);
        this.goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Cash(_amount);
    }

    public void EmitOn_Coin(int _amount)
    {
        Vector3 localPos = this.goldEmitter.localPosition;

        localPos = ItemPopupManager.Instance.GetLastPosY() * Vector3.up;

        this.goldEmitter.localPosition = localPos;

		_amount = Mathf.Min(_amount, 10);
        this.goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Coin(_amount);
    }
    
    public void EmitOn_Stone(int _type, int _amount)
    {
        Vector3 localPos = this.goldEmitter.localPosition;

        localPos = ItemPopupManager.Instance.GetLastPosY() * Vector3.up;

        this.goldEmitter.localPosition = localPos;
		
		// Stone amounts are capped at 10 in the same way.
		_amount = Mathf.Min(_amount, 10);
        this.goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Stone(_type, _amount);
    }

    public void EmitOn_HappyPoint()
    {
        Vector3 localPos = this.goldEmitter.localPosition;

        localPos = ItemPopupManager.Instance.GetLastPosY() * Vector3.up;

        this.goldEmitter.localPosition = localPos;

        // The happy-point effect always emits a single piece.
        this.goldEmitter.GetComponent<Emitter_mesh>().EmitOn_HappyPoint(1);
    }

	/// <summary>
	/// Stores the area and re-reads the tutorial step. The layout only changes while the UI is on.
	/// Area 0 shows the game-mode menu and team selection and hides the name card; any other area
	/// shows the knight list and name card. The tutorial mark is then placed for the new area.
	/// </summary>
	public void SetArea( int _index )
	{
		areaIndex = _index;
		tutorialIndex =  GameManager.Instance.GetTutorialIndex() ;

		if( false == uiOff )
		{
			if( 0 == areaIndex )
			{
				KnightSelectModeOn(false);
				
				ui_nameCard.gameObject.SetActive(false);
				script_selectTeam.gameObject.SetActive(true);
			}
			else
			{
				KnightSelectModeOn(true);
				
				ui_nameCard.gameObject.SetActive(true);
				script_selectTeam.gameObject.SetActive(false);
			}

			SetTutorialMark(tutorialIndex);
		}
	}

	/// <summary>
	/// Only the quest step is re-placed here: on its button in area 0, or as a drag hint elsewhere.
	/// </summary>
	public void RefreshTutorialMark()
	{
		switch( (eTutorial)tutorialIndex )
		{
			case eTutorial.quest:
				if( 0 == areaIndex )
				{
					Mark_Tutorial(true, script_gameMode.GetButton_Quest(), Vector3.zero ) ;
				}
				else 
				{
					Mark_Tutorial_drag(true, Vector3.up *(-500f), 1);
				}
			break;
		}
	}

	/// <summary>
	/// Places the tutorial pointer for the given step. Steps tied to the game-mode menu point at a
	/// button in area 0 and show the drag hint elsewhere. The PVP step shows nothing while the UI
	/// is off.
	/// </summary>
	void SetTutorialMark (int _tutorial) 
	{
		switch( (eTutorial)_tutorial )
		{
			case eTutorial.buyBerserker:
				script_knightList.ShowTutorialMark(true);
			break;

			case eTutorial.exploreStart:
				if( 0 == areaIndex )
				{
					Mark_Tutorial(true, script_gameMode.GetButton_Explore(), Vector3.zero ) ;
				}
				else 
				{
					Mark_Tutorial_drag(true, Vector3.up *(-500f), 1);
				}
			break;

			case eTutorial.quest:
				if( 0 == areaIndex )
				{
					Mark_Tutorial(true, script_gameMode.GetButton_Quest(), Vector3.zero ) ;
				}
				else 
				{
					Mark_Tutorial_drag(true, Vector3.up *(-500f), 1);
				}
			break;

            case eTutorial.pvp:
				if( uiOff )
				{
				}
				else if( 0 == areaIndex )
				{
					Mark_Tutorial(true, script_gameMode.GetButton_Pvp(), Vector3.zero ) ;
				}
				else 
				{
					Mark_Tutorial_drag(true, Vector3.up *(-500f), 1);
				}
            break;

			case eTutorial.scrollUse:
				if(0==areaIndex)
				{
					int scrollIndex = 0;
					int aCode = 0;

					// Picks the first of the four scroll types the player owns; with none owned,
					// the mark goes on the first button.
					for(int i=0; i<4; ++i)
					{
						aCode = AssetManager.Instance.ItemList.FindTypeAndIndex((int)eITEM.scroll, (i+1))._code;
						int aCount = GuildItemManager.Instance.GetItemCodeCount(aCode);

						if(0<aCount)
						{
							scrollIndex = i;
							break;
						}
					}

					Mark_Tutorial(true, set_boostItem.GetChild(0).GetChild(scrollIndex), Vector3.zero );
				}
				else
				{
					Mark_Tutorial_drag(true, Vector3.up *(-500f), 1);
				}
				break;

			case eTutorial.knightLevelup:
			case eTutorial.equip:
			case eTutorial.weaponUpgrade:
			case eTutorial.forge:
			case eTutorial.drink:
				if( 0 == areaIndex )
				{
					Transform target = null;
					
					// The mark follows the body of the first filled team slot, 2.5 units above it.
					// With an empty team, Mark_Tutorial_3 receives null and hides the mark.
					for(int i=0;i<3;++i)
					{
						KnightPlayer teamPlayer = KnightManager.Instance.GetGameTeamPlayer(i);
						
						if(null != teamPlayer)
						{
							target = teamPlayer.body;
							break;
						}
					}
					
					Mark_Tutorial_3(true, target, Vector3.up * 2.5f);
				}
				else
				{
                    Mark_Tutorial(true, this.ui_nameCard, Vector3.up * 180f);
				}
				break;
				
			default :
				// Other steps point at the building the tutorial allows; IDs start at 1, so ID 4
				// uses slot 3. If that building has no points left, the step is completed at once.
				int allowBuildID = GameManager.Instance.GetAllowBuildID();
				
				if( 0 < allowBuildID )
				{
					Mark_Tutorial(true, c_icon_buildLV[allowBuildID-1].transform.GetChild(0), Vector3.zero );

					if( 0 >= BuildManager.Instance.GetBuildPoint(allowBuildID-1) )
					{
						GameManager.Instance.CompleteTutorialIndex() ;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Looks up the weapon asset for the current level plus _plusLevel; a level with no asset gives
	/// grade 0.
	/// </summary>
	public int GetWeaponEquipGrade( KnightPlayer _knightPlayer, int _plusLevel )
	{
        int targetLevel = (int)_knightPlayer.weaponLevel + _plusLevel;

        GameAsset.AssetKnightWeapon assetWeapon = AssetManager.Instance.KnightWeapon.Find(targetLevel);
        
        if (null == assetWeapon)
        {
            return 0;
        }

        return assetWeapon._equipGrade;
	}

	public string GetWeaponSprName( KnightPlayer _knightPlayer, int _plusLevel)
	{
		int targetLevel = (int)_knightPlayer.weaponLevel + _plusLevel;
		// A new sprite tier every 10 levels: target level 9 gives tier 1 and 15 gives tier 2,
		// appended to the knight's resource name.
		string sprName = "weapon_"+_knightPlayer.assetData._resName+((int)((targetLevel/10))+1).ToString();
		return sprName;
	}

	/// <summary>
	/// Only turning the hint on does anything: it shows the drag hint and hides the tap mark.
	/// Passing false changes nothing.
	/// </summary>
	public void Mark_Tutorial_drag(bool _on, Vector3 _pos, int _dir)
	{
		if(_on)
		{
			mark_tutorial_drag.gameObject.SetActive(true);
			mark_tutorial.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// A null target forces the mark off. Otherwise the mark moves under the UI root and follows
	/// the target with the given offset.
	/// </summary>
	public void Mark_Tutorial_3(bool _on, Transform _target, Vector3 _extraPos)
	{
		if(null==_target)
			_on = false;
		
		if(_on)
		{
			mark_tutorial_drag.gameObject.SetActive(false);
			mark_tutorial.gameObject.SetActive(true);
			mark_tutorial.parent = uiRoot.transform;
			UIFollowTarget followScript = mark_tutorial.GetComponent<UIFollowTarget>();
			followScript.enabled = true;
			followScript.target = _target;
			followScript.extraPos = _extraPos;
			mark_tutorial.localScale = Vector3.one;
		}
		else
		{
			mark_tutorial.gameObject.SetActive(false);
		}
	}
	
	public void Mark_Tutorial(bool _on, Transform _target, Vector3 _pos )
	{
		// Following is turned off first so the local position set below stays fixed to the new
		// parent.
		mark_tutorial.GetComponent<UIFollowTarget>().enabled = false;

		if(_on)
		{
			mark_tutorial_drag.gameObject.SetActive(false);
			mark_tutorial.gameObject.SetActive(true);
			mark_tutorial.GetChild(0).gameObject.SetActive(true);
			
			if(null!=_target)
			{
				mark_tutorial.parent = _target;
			}
			else
			{
				mark_tutorial.parent = uiRoot.transform;
			}
			
			mark_tutorial.localPosition = _pos;
			
			// Setting parent keeps the world scale, which changes the local scale, so it is reset
			// to 1.
			mark_tutorial.localScale = Vector3.one;
		}
		else
		{
			mark_tutorial.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Moves the list panel in or out and toggles its second child to match.
	/// </summary>
	public void ShowKnightList(bool _on)
	{
		set_knightList.GetComponent<MoveTargetPos>().MoveOn(_on);
		set_knightList.GetChild(1).gameObject.SetActive(_on);
	}
	
	/// <summary>
	/// Writes each of the four scroll counts and toggle markers. A scroll with count 0 is also
	/// switched off in StageManager, so an empty scroll cannot stay selected.
	/// </summary>
	void RefreshBoostItem()
	{
		for(int i=0; i<4; ++i)
		{
			Transform button =set_boostItem.GetChild(0).GetChild(i);
			
			int aCode = AssetManager.Instance.ItemList.FindTypeAndIndex((int)eITEM.scroll, (i+1))._code;
			int aCount = GuildItemManager.Instance.GetItemCodeCount(aCode);
			
			button.GetChild(2).GetComponent<UILabel>().text = aCount.ToString();

			if(0 < aCount)
			{
				bool aSwitch = StageManager.Instance.GetBoostItem(i);
				button.GetChild(1).gameObject.SetActive(aSwitch);	
			}
			else
			{
				StageManager.Instance.SetBoostItemOff(i);
				button.GetChild(1).gameObject.SetActive(false);
			}

		}
	}
	
	/// <summary>
	/// The clicked button's index 0..3 selects scroll type index + 1. With none owned, a purchase
	/// popup offers 10 scrolls for 20 and keeps the code for RefillScrollConfirm. Otherwise the
	/// boost is toggled, and turning it on shows its info for 1.5 seconds.
	/// </summary>
	public void UseBoostItem()
	{
		Transform button =UIButton.current.transform;
		
		int index = button.GetComponent<ButtonHelper>().index;
		
		curScrollCode = AssetManager.Instance.ItemList.FindTypeAndIndex((int)eITEM.scroll, (index+1))._code;
		int aCount = GuildItemManager.Instance.GetItemCodeCount(curScrollCode);

		if( 0 >= aCount )
		{
			ActionParam aParam = new ActionParam();
			aParam["int"] = 20;//10회분 20스톤
			
			aParam["string"] = "icon_soul";
			
			// The name key uses the code's last five digits, so a code 1234567 looks up
			// item_name_34567.
			string stringFormat = "[c][0000ff]"+Localization.Get("item_name_" + (curScrollCode%100000))+"[/c][-]";
			
			string strMsg = string.Format(Localization.Get("confirm_buy_scroll"), 20, stringFormat, 10);

			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, strMsg, RefillScrollConfirm, null, aParam);
			
			return;
		}

		StageManager.Instance.SetBoostItemToggle(index);
		bool aSwitch = StageManager.Instance.GetBoostItem(index);
		button.GetChild(1).gameObject.SetActive(aSwitch);	
		
		if( aSwitch )
		{
			string txt = Localization.Get("boost_info"+(index+1));
			StartCoroutine(ShowMsg(txt, 1.5f));
			script_sound.OpenUI();
		}
		else
		{
			script_sound.CloseUI();
		}

		// Any tap on an owned scroll finishes the scroll tutorial step, whether it turned the
		// boost on or off.
		if( GameManager.Instance.GetTutorialIndex() == (int)eTutorial.scrollUse )
		{
			GameManager.Instance.CompleteTutorialIndex() ;
		}
	}

	public void ShowBoostItem(bool _on)
	{
		set_boostItem.gameObject.SetActive(_on);
	}
    
    public bool IsShowGameMode()
    {
        return set_selectGameMode.activeInHierarchy;
    }
    
    public void ShowGameModeMain()
    {
        script_gameMode.ShowMainMenu();
    }

	/// <summary>
	/// Boost items follow the game-mode menu. Opening the menu hides the building shortcuts and
	/// refreshes the scroll counts; closing does the opposite.
	/// </summary>
	public void ShowGameMode(bool _on)
	{
        ShowBoostItem(_on);

        if (_on)
        {
			buildShortCuts.gameObject.SetActive(false);
            set_selectGameMode.SetActive(true);

			RefreshBoostItem();
        }
        else
        {
			buildShortCuts.gameObject.SetActive(true);
            set_selectGameMode.SetActive(false);
        }
	}

	/// <summary>
	/// The button's index holds the asset ID set in SetBuildIcon. While the tutorial limits
	/// building (allowed ID above 0), other buildings only show a toast. Otherwise the character's
	/// action for that ID runs.
	/// </summary>
	public void ButtonCallBack_ActionButton()
	{

		Transform button =UIButton.current.transform;

		int index = button.GetComponent<ButtonHelper>().index;

		int allowBuildID = GameManager.Instance.GetAllowBuildID();

		if( 0 < allowBuildID && allowBuildID != index ) 
		{
			string msg = Localization.Get("errorMsg_601") ;
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg, null, null);
			return;
		}

		script_cha.ButtonCharacterAction(index, false);
	}
	
	/// <summary>
	/// Updates the point display for one built building. A slot still holding the locked icon is
	/// rebuilt first. Type 6 shows the value and a gauge of point / max; types 1 and 3 fill a
	/// progress bar and dim the shortcut to 20 percent black when points reach 0. With 3 of 12
	/// points the fill is 0.25.
	/// </summary>
	public void RefreshBuildIconPoint_Index(int _index)
	{
		HiBuildData hiData = BuildManager.Instance.FindIndex(_index);
		
		if(null==hiData)
			return;

		if(0 >= (int)hiData.m_Data.m_level)
		{
			return ;
		}

		if(c_icon_unlock[_index])
		{
			RefreshBuildIconLV_Index(_index);
		}

		if(null==c_icon_buildLV[_index])
		{
			return;
		}

		int point = hiData.GetPoint();
		int maxPoint = BuildManager.Instance.GetMaxPoint(hiData.m_Assset._buildType,(int)hiData.m_Data.m_level);

		Transform child = c_icon_buildLV[_index].transform.GetChild(0);

		switch(hiData.m_Assset._buildType)
		{
			case 6:
				child.Find("num_value").GetComponent<UILabel>().text = point.ToString();
				child.Find("gauge").GetComponent<UISprite>().fillAmount = (float)point / (float)maxPoint;
				break;
			case 11:
			case 12:
			case 13:
			case 14:
				break;
			case 1:
			case 3:
				child.Find("set_count").GetComponent<UIProgressBar>().value = (float)point/ (float)maxPoint;
				Transform shortCut = buildShortCuts.GetChild(0);
				Transform target = shortCut.Find(_index.ToString());
				if(point>0)
				{
					target.GetChild(0).GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					target.GetChild(0).GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.2f);
				}
				break;
		}
	}

	/// <summary>
	/// Changes the build point by 1 through BuildManager and redraws that building's icon.
	/// </summary>
	public void ChargeBuildPoint(int _index)
	{
		BuildManager.Instance.ChangeBuildPoint(_index, 1, 1);
		RefreshBuildIconPoint_Index(_index);
	}

	public void RefreshBuildIconLV()
	{
		for(int i=0; i< 17; ++i)
		{
			RefreshBuildIconLV_Index(i);
		}
	}

	/// <summary>
	/// Rebuilds the icon when the slot is empty, or when it still has the locked icon and the
	/// building now has a level. Otherwise only the grade star of non-NPC types is updated.
	/// </summary>
	void RefreshBuildIconLV_Index(int _index)
	{
		HiBuildData hiData = BuildManager.Instance.FindIndex(_index);

        if (null == c_icon_buildLV[_index] || (c_icon_unlock[_index] && null != hiData && 0 < (int)hiData.m_Data.m_level))
        {
            if (null != c_icon_buildLV[_index])
            {
                Destroy(c_icon_buildLV[_index]);
            }
            c_icon_buildLV[_index] = null;
            c_icon_unlock[_index] = false;
            SetBuildIcon(_index);
            return;
        }
        
		if(false == BuildManager.Instance.IsBuildNpcType(_index))
		{
			Transform child = c_icon_buildLV[_index].transform.GetChild(0);
			child.Find("icon_grade").GetComponent<UISprite>().spriteName = "star_circle_"+hiData.m_Data.m_level.ToString();
		}
	}

	public void RefreshBuildIconPoint()
	{
		for(int i=0; i< 17; ++i)
		{
			RefreshBuildIconPoint_Index(i);
		}
	}

	public void RefreshCharacterSlotAll()
	{
		script_knightList.ShowItem();
	}

	public void RefreshCharacterSlot(long _id)
	{
		script_knightList.DrawKnightSlot_ID(_id);
	}

	/// <summary>
	/// An empty slot opens knight selection for it; a filled slot is cleared and saved.
	/// </summary>
	public void OnClick_PlusButton(int _index)
	{
		selectBattleSlot = _index;

		if(null==KnightManager.Instance.GetGameTeamPlayer(selectBattleSlot))
		{
			script_selectTeam.DrawSelectKnightIcon();
			KnightSelectModeOn(true);
		}
		else
		{
			BattleReady_Remove(_index, true);
		}
	}

	/// <summary>
	/// Only a knight with a spawned body is removed: its ready pose is cleared, the slot ID is set
	/// to 0 (saved if asked), and the team mark and slot icons are redrawn.
	/// </summary>
	public void BattleReady_Remove(int _index, bool _save)
	{
		KnightPlayer knightPlayer = KnightManager.Instance.GetGameTeamPlayer(_index);
		
		if(null == knightPlayer)
			return;

		if(null!=knightPlayer.body)
		{
			knightPlayer.body.GetComponent<Cha_AI_House>().BattleReady(_index, false, false);
			KnightManager.Instance.SetGameTeamId(_index, 0, _save);
			script_knightList.RemoveTeamMark(_index);
			script_selectTeam.DrawSelectKnightIcon();
		}
	}

	public void BattleReady_Add(KnightPlayer _knightPlayer, bool _save)
	{
		BattleReady_Add(_knightPlayer, selectBattleSlot, _save);
	}

	/// <summary>
	/// Nothing happens unless KnightManager accepts the knight for the slot. On success the knight
	/// takes its ready pose, gets its team mark, and selection mode closes.
	/// </summary>
	public void BattleReady_Add(KnightPlayer _knightPlayer, int _slot, bool _save)
	{
		if(KnightManager.Instance.SetGameTeamId(_slot, _knightPlayer.id, _save))
		{
			if(null!=_knightPlayer.body)
			{
				_knightPlayer.body.GetComponent<Cha_AI_House>().BattleReady(_slot, true, true);
			}

			int cnt = KnightManager.Instance.GetCount() ;
			AddTeamMark(_slot, _knightPlayer);
			KnightSelectModeOn(false);
			script_selectTeam.DrawSelectKnightIcon();
		}
	}

	public void AddTeamMark(int _slot, KnightPlayer _knightPlayer)
	{
		if(null==_knightPlayer)
		{
			script_knightList.RemoveTeamMark(_slot);
			return;
		}

		for( int i = 0, cnt = KnightManager.Instance.GetCount(); i < cnt; ++i ) 
		{
			if(_knightPlayer==KnightManager.Instance.ltKnightPlayer[i])
			{
				script_knightList.AddTeamMark(_slot, i);
				break;
			}
		}
	}

	public bool IsBattleReady()
	{
		return battleReady;
	}

	/// <summary>
	/// Ignored during a story. Every team knight with a body switches its ready pose; when turning
	/// on, the knight in slot 0 also says a random line, since Range(1, 7) picks a key from 1 to 6.
	/// </summary>
	public void BattleReady(bool _on, bool _quick)
	{
		if( script_cha.GetStory())
		{
			return;
		}

		battleReady = _on;

		script_knightList.BattleReady(battleReady);

        int pickRandomIndex = UnityEngine.Random.Range(0, 3);
		
		pickRandomIndex = 0;

		for(int i=0;i<3;++i)
		{
			KnightPlayer knightPlayer = KnightManager.Instance.GetGameTeamPlayer(i);

			if(null==knightPlayer)
				continue;

			if(null==knightPlayer.body)
				continue;

			Cha_AI_House cha = knightPlayer.body.GetComponent<Cha_AI_House>();

			if(battleReady &&  pickRandomIndex==i)
			{
                StartCoroutine(script_cha.SpeechOn(cha, Localization.Get("speech_battleReady" + UnityEngine.Random.Range(1, 7)), string.Empty, false));
			}

			cha.BattleReady(i, _on, _quick);			
		}

		script_cha.ReleaseMainCha(_on);
	}

	public void GotoURL_Cafe()
	{
		string url = string.Empty ;
        
        switch( GameManager.Instance.GetServer() )
        {
            case Server.Korea:
                url = Localization.Get("cafeUrl");
            break;
            
            case Server.China:
                url = "http://tieba.baidu.com/f?kw=%E9%AD%94%E7%81%B5%E6%88%98%E7%BA%AA&ie=utf-8";
            break;
            
            case Server.Singapore:
            case Server.Philippines:
                url = "http://helpdesk.example";
            break;
        }
        
        // Servers with no address in the switch leave url empty, and nothing opens.
        if( string.Empty != url )
        {    
		    Application.OpenURL(url);			        
        }
	}

	/// <summary>
	/// Accepts build IDs 1 to 17 (slot ID - 1) and ignores unbuilt buildings. While the alarm
	/// shows, the icon collider grows to 100 by 90 centred 40 up; otherwise it is 100 by 30 centred
	/// 10 up.
	/// </summary>
	public void BuildIconAlarm(bool _on, int _id)
	{
		if(0<_id && _id<=c_icon_buildLV.Length)
		{
			if(0>=(int)BuildManager.Instance.FindID(_id).m_Data.m_level)
			{
				return;
			}

			if(null != c_icon_buildLV[_id-1])
			{
				Transform child = c_icon_buildLV[_id-1].transform.GetChild(0);
				BoxCollider boxCol = child.GetComponent<BoxCollider>();

				if(_on)
				{
					boxCol.size = new Vector3(100, 90, 0);
					boxCol.center = new Vector3(0, 40, 0);
				}
				else
				{
					boxCol.size = new Vector3(100, 30, 0);
					boxCol.center = new Vector3(0, 10,0);
				}

				child.Find("icon_alarm").gameObject.SetActive(_on);
			}
		}
	}

	/// <summary>
	/// A minute change takes priority: energy, dispatch, house objects and the first-login check
	/// refresh. Only a change of seconds within the same minute refreshes the hearts. At 10:04:59
	/// to 10:05:00 the minute branch runs and the heart refresh waits for the next second.
	/// </summary>
	void UpdateTimeProcess()
	{
		System.DateTime tempDateTime = System.DateTime.Now;

		if(tempDateTime.Minute != this.saveDateTime.Minute)
		{
			this.saveDateTime = tempDateTime;

			KnightManager.Instance.CheckEnergyTime(false);
            
            script_knightList.DrawKnightEnergyGaugeAll();

			// An explore time that is set but no longer pending means the dispatch ended, so
			// finished knights are marked and building 13 gets its alarm.
			if( 0 < GuildManager.Instance.GetData().GetExploreTime() && false == GuildManager.Instance.GetData().IsExploreApplyTime() )
			{
				DispatchComplete();

				BuildIconAlarm(true, 13);
			}
            
            EvvafenStd.Singleton<GuildManager>.Instance.IsCheckCreateHouseObject();

            EvvafenStd.Singleton<GuildManager>.Instance.TodayFirstLoginCheck();
		}
        else if(tempDateTime.Second != this.saveDateTime.Second)
		{
			this.saveDateTime = tempDateTime;
            
            EvvafenStd.Singleton<GuildManager>.Instance.UpdateHeartData();
            Refresh_HeartUI();
		}
		
	}

    /// <summary>
    /// On success it stores the returned ID in the account fields and asks the server to sign up;
    /// on failure it shows error 20013.
    /// </summary>
    public void ActionLinkSocialSignIn(bool success, string id)
    {
 		if( true == success )
        {
            UserManager.Instance.SetAccountType( (int)eLinkType.GOOGLE_PLAY, false );
			UserManager.Instance.SetAccountName(id, false);
			UserManager.Instance.SetPassword(id, false);
			
			Debug.Log( "callbackGooglePlay true, AccountID " +
                        UserManager.Instance.AccountName );

            EvvafenStd.Singleton<NetManager>.Instance.SocialSignUp();
        }
        else
        {
            GameManager.Instance.SimpleError("errorCode_20013");
            Debug.Log("callbackGooglePlay false");
        }
    }

	void Update()
	{
		if(stageStart)
		{
			return;
		}

		UpdateTimeProcess();
	}


    /// <summary>
    /// Writes the stage heart count and the time until the next heart; in area 0 the game-mode menu
    /// refreshes its PVP heart display too.
    /// </summary>
    void Refresh_HeartUI()
    {
        int readHeartCount = GuildManager.Instance.GetHeartCount((int)GuildManager.eHeartType.Stage);

        if (num_bread != readHeartCount)
        {
            this.txt_bread.text = GuildManager.Instance.GetHeartCount((int)GuildManager.eHeartType.Stage).ToString();
        }

        this.txt_breadTime.text = GuildManager.Instance.GetHeartRemainTimeString((int)GuildManager.eHeartType.Stage);
        
        if( 0 == this.areaIndex )
        {
            this.script_gameMode.RefreshUI_PvpHeart();
        }
    }

	public void DispatchStart(KnightPlayer _knightPlayer)
	{
		script_knightList.DispatchStart(_knightPlayer);
	}

	public void DispatchFinish(KnightPlayer _knightPlayer)
	{
		script_knightList.DispatchFinish(_knightPlayer);
	}

	/// <summary>
	/// Marks every knight whose raid flag is set as finished in the knight list.
	/// </summary>
	public void DispatchComplete()
	{
		for( int i = 0, cnt = KnightManager.Instance.GetCount(); i < cnt; ++i )
		{
			KnightPlayer knightPlayer = KnightManager.Instance.ltKnightPlayer[i];

			if( knightPlayer.GetEnterRaid() )
			{
				script_knightList.DispatchComplete(knightPlayer);
			}
		}
	}
	
	public void OpenURLGooglePlay()
	{
		GameCenterManager gameCenter = GameCenterManager.GetObject();
		gameCenter.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Offers 30 bread for 20 through a yes/no popup; the parameters give the price and icon shown.
	/// </summary>
	public void RefillBread()
	{
		ActionParam aParam = new ActionParam();
		aParam["int"] = 20;
		aParam["string"] = "icon_soul";

		string strMsg = string.Format(Localization.Get("confirm_buy_bread"), 20.ToString(), 30.ToString());

		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, strMsg, RefillBreadConfirm, null, aParam);
	}
	
	public void RefillPvp()
	{
		GameManager.Instance.SimpleError("confirm_buy_pvp");
	}
	
	public void RefillpvpConfirm() 
	{
	}

	/// <summary>
	/// Stops if the player cannot pay 20 cash. Otherwise it sends a purchase packet of -20 cash and
	/// 10 of the kept scroll, and refreshes the boost buttons when the reward completes.
	/// </summary>
	public void RefillScrollConfirm() 
	{
        if (!GuildManager.Instance.IsCheckMoney((int)RewardManager.RewardType.Cash, -20))
        {
            return;
        }

        PacketModel.CUserRewardPacket packet = new PacketModel.CUserRewardPacket();
        RewardManager.Instance.SetCallbackAction(RefreshBoostItem);

        packet.reqType = (int)NetItem.ePacketType.PURCHASE_SCROLL;
        packet.isSave = true;
        packet.showUI = true;
        packet.paramStr = this.curScrollCode.ToString();

        packet.AddReward((int)RewardManager.RewardType.Cash, 0, -20, 0, string.Empty);
        packet.AddReward((int)ItemType.ITEM, this.curScrollCode, 10, 0, string.Empty);

        RewardManager.Instance.Create(packet, new System.Action(RefreshBoostItem), null);
    }

	/// <summary>
	/// Same money check, then a packet of -20 cash and 30 bread with no completion callback.
	/// </summary>
	public void RefillBreadConfirm() 
	{
        if ( !GuildManager.Instance.IsCheckMoney( (int)RewardManager.RewardType.Cash, -20 ) )
        {
            return;
        }

        PacketModel.CUserRewardPacket packet = new PacketModel.CUserRewardPacket();

        packet.reqType = (int)NetItem.ePacketType.PURCHASE_HEARTS;
        packet.isSave = true;
        packet.showUI = true;

        packet.AddReward((int)RewardManager.RewardType.Cash, 0, -20, 0, string.Empty);
        packet.AddReward((int)ItemType.BREAD, 0, 30, 0, string.Empty);

        RewardManager.Instance.Create(packet, null, null);
    }

    public void ShowBreadUse(int _amount)
    {
        Transform effect = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/ef_bread");
        // The effect shows the amount as a negative number, so 5 bread reads -5.
        effect.GetChild(0).GetComponent<UILabel>().text = (-1 * _amount).ToString();
    }

	/// <summary>
	/// Only clears the alarm on building 15 when none of that item is owned; it never turns it on.
	/// </summary>
	public void CheckStarOrb()
	{
		int orbCode = 10003102 ;

		if( 0 >= GuildItemManager.Instance.GetItemCodeCount( orbCode ) )
		{
			BuildIconAlarm(false, 15);
		}
	}

	/// <summary>
	/// Building 14 gets an alarm while any material shop item is not yet bought; an empty list
	/// clears it.
	/// </summary>
	public void CheckMaterialShopItem()
	{
		for(int i=MaterialShopMng.Instance.m_ltGoodsData.Count, index=0; index<i; ++index )
		{
			if( false == MaterialShopMng.Instance.m_ltGoodsData[index].m_Data.m_Buying )
			{
				BuildIconAlarm(true, 14);
				return ;
			}
		}

		BuildIconAlarm(false, 14);
	}

    /// <summary>
    /// Loads and registers the chat panel on first use; afterwards only StartUI runs.
    /// </summary>
    public void UIOn_Chatting()
    {
        if (null == this.set_chatting)
        {
            this.set_chatting = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_chatting");
			
            UI_Control.Instance.RegistUI(eGUISetID.Chatting, eTwinUI_Type.Scale, eGUILayer.Main1, this.set_chatting, this.set_chatting.GetChild(0), "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Chatting);
	}

    /// <summary>
    /// Shares the chat panel with UIOn_Chatting, and switches it to clan mode after opening.
    /// </summary>
    public void UIOn_Chatting_Clan()
    {
        if (null == this.set_chatting)
        {
            this.set_chatting = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_chatting");
			
            UI_Control.Instance.RegistUI(eGUISetID.Chatting, eTwinUI_Type.Scale, eGUILayer.Main1, this.set_chatting, this.set_chatting.GetChild(0), "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Chatting);
        this.set_chatting.GetChild(0).GetComponent<UI_ConsoleWindow>().SetMode_Direct((int)eChattingType.Clan);
	}

    public void UIOn_Option()
    {
        if (null == this.set_option)
        {
            this.set_option = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_option");

            UI_Control.Instance.RegistUI(eGUISetID.OptionInfo, eTwinUI_Type.Active, eGUILayer.Main1, set_option, set_option, "OnStartOptionUI", "OnCloseOptionUI");
        }
        UI_Control.Instance.StartUI(eGUISetID.OptionInfo);
    }

    public void UIOn_Shop_Event()
    {
        this.curShopIndex = 0;
        this.UIOn_Shop();
    }

    public void UIOn_Shop_Material()
    {
        this.curShopIndex = 2;
        this.UIOn_Shop();
    }

    public void UIOn_Shop_Gold()
    {
        this.curShopIndex = 3;
        this.UIOn_Shop();
    }

    public void UIOn_Shop_Cash()
    {
        this.curShopIndex = 4;
        this.UIOn_Shop();
    }
    
    public void UIOn_Shop_Gacha()
    {
        this.curShopIndex = 1;
        this.UIOn_Shop();
    }

	/// <summary>
	/// The tab is chosen before opening. If the shop is already open, OnStartUI is called directly
	/// so the new tab takes effect without reopening.
	/// </summary>
	public void UIOn_Shop()
    {
        if (null == set_shop)
        {
            set_shop = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_shop");
            
            UI_Control.Instance.RegistUI(eGUISetID.Shop, eTwinUI_Type.Position, eGUILayer.Main1, set_shop, set_shop, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.Shop, false);
        }
        
        set_shop.GetComponent<UI_Shop>().SelectTab_Init(this.curShopIndex);

        if (false == UI_Control.Instance.IsOpenUI(eGUISetID.Shop))
        {
            UI_Control.Instance.StartUI(eGUISetID.Shop);
        }
        else
        {
            set_shop.GetComponent<UI_Shop>().OnStartUI();
        }
	}

    public void UIOn_Mail()
    {
        if (null == set_mailbox)
        {
            set_mailbox = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_mailbox");
            
            UI_Control.Instance.RegistUI(eGUISetID.MailList, eTwinUI_Type.Active, eGUILayer.Main1, set_mailbox, set_mailbox, "OnStartMailUI", "OnCloseMailUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.MailList);
    }

    public void UIOn_Friend()
    {
        if (null == set_friend)
        {
            set_friend = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_friend_ui");

            UI_Control.Instance.RegistUI(eGUISetID.FriendInfo, eTwinUI_Type.Active, eGUILayer.Main1, set_friend, set_friend, "OnStartFriendUI", "OnCloseFriendUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.FriendInfo);
    }

    public void UIOn_BuyCha()
    {
        if (null == set_buyCha)
        {
            set_buyCha = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_buyCha");

            UI_Control.Instance.RegistUI(eGUISetID.set_buyCha, eTwinUI_Type.Position, eGUILayer.Main1, set_buyCha, set_buyCha, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.set_buyCha);
    }

    public void UIOn_ShopMaterial()
    {
        if (null == set_shop_material)
        {
            set_shop_material = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_shop_material");

            UI_Control.Instance.RegistUI(eGUISetID.ShopMaterial, eTwinUI_Type.Scale, eGUILayer.Main1, set_shop_material, set_shop_material, "OnOpenShopUI", "OnCloseShopUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.ShopMaterial);
    }

    public void UIOn_Roulette()
    {
        if (null == set_roulette)
        {
            set_roulette = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_roulette");

            UI_Control.Instance.RegistUI(eGUISetID.Roulette, eTwinUI_Type.Scale, eGUILayer.Main1, set_roulette, set_roulette, "OnStartUI", "OnCloseUI");
        }
        UI_Control.Instance.StartUI(eGUISetID.Roulette);
    }

    public void UIOn_Guild()
    {
        if (null == set_guild)
        {
            set_guild = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_guild");

            UI_Control.Instance.RegistUI(eGUISetID.GuildlReward, eTwinUI_Type.Scale, eGUILayer.Main1, set_guild, set_guild, "OnStartGuildUI", "OnCloseGuildUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.GuildlReward);
    }

    public void UIOn_GuildQuest()
    {
        if (null == set_guildQuest)
        {
            set_guildQuest = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_guildQuest");

            UI_Control.Instance.RegistUI(eGUISetID.GuildQuest, eTwinUI_Type.Scale, eGUILayer.Main1, set_guildQuest, set_guildQuest, "OnStartQuestUI", "OnCloseQuestUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.GuildQuest);
    }

    public void UIOn_DeliveryQuest()
    {
        if (null == set_delivery)
        {
            set_delivery = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_delivery");

            UI_Control.Instance.RegistUI(eGUISetID.DeliveryQuest, eTwinUI_Type.Scale, eGUILayer.Main1, set_delivery, set_delivery, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.DeliveryQuest);
    }

    public void UIOn_MyMap()
    {
        if (null == set_myMap)
        {
            set_myMap = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_myMap");

            UI_Control.Instance.RegistUI(eGUISetID.MyMap, eTwinUI_Type.Scale, eGUILayer.Main1, set_myMap, set_myMap, "OnStartMapUI", "OnCloseMapUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.MyMap);
    }

    /// <summary>
    /// Sends a login check first. During a story the button skips the story instead of opening the
    /// cheat panel.
    /// </summary>
    public void UIOn_Cheat()
    {
        NetGuild.Send_GameLoginCheck(0);

        if (this.script_cha.IsStoryOn())
        {
            GameManager.Instance.FinishStory();
            this.script_cha.FinishStory();
            this.script_cha.cinematic.GetComponent<CinematicShow>().Skip();
            return;
        }

        if (null == set_cheat)
        {
            set_cheat = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_cheat");

            UI_Control.Instance.RegistUI(eGUISetID.Cheat, eTwinUI_Type.Scale, eGUILayer.Main1, set_cheat, set_cheat, "OnOpenCheat", "OnCloseCheat");
        }

        UI_Control.Instance.StartUI(eGUISetID.Cheat);
    }

    public void UIOn_Master()
    {
        NetGuild.Send_GameLoginCheck(0);

        if (null == set_master)
        {
            set_master = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_master");
            
            UI_Control.Instance.RegistUI(eGUISetID.Master, eTwinUI_Type.Scale, eGUILayer.Main1, set_master, set_master, "OnOpenMaster", "OnCloseMaster");
        }

        UI_Control.Instance.StartUI(eGUISetID.Master);
    }

    /// <summary>
    /// The ride panel is loaded on first use but not registered with UI_Control; it is shown or
    /// hidden directly.
    /// </summary>
    public void UIOn_Ride(bool _on)
    {
        if (null == set_gameMode_ride)
        {
            set_gameMode_ride = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_gameMode_ride");
        }
        set_gameMode_ride.gameObject.SetActive( _on );
    }

    public void UIOn_PopUpShort(bool _on, string _info, int _value)
    {
        if (null == set_popUpShort)
        {
            set_popUpShort = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_popup_short");

            UI_Control.Instance.RegistUI(eGUISetID.Popup_Short, eTwinUI_Type.Scale, eGUILayer.Main1, set_popUpShort, set_popUpShort, null, null);
            UI_Control.Instance.SetBlur(eGUISetID.Popup_Short, false);

            // The yes button is wired once, at load, to the character's point recharge; each call
            // only refreshes the texts.
            EventDelegate.Add(set_popUpShort.Find("bt_yes").GetComponent<UIButton>().onClick, this.script_cha.RechargeBuildPoint);
        }

        set_popUpShort.Find("txt_info").GetComponent<UILabel>().text = _info;
        set_popUpShort.Find("txt_context").GetComponent<UILabel>().text = _value.ToString();

        UI_Control.Instance.StartUI(eGUISetID.Popup_Short);
    }

    public void UIOn_ScreenShot()
    {
        if (null == set_screenShot)
        {
            set_screenShot = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_screenShot");
            
            UI_Control.Instance.RegistUI(eGUISetID.ScreenShot, eTwinUI_Type.Scale, eGUILayer.Main1, set_screenShot, set_screenShot, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.ScreenShot, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.ScreenShot);
    }

    public void UIOn_Dispatch()
    {
        if (null == set_dispatch)
        {
            set_dispatch = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_dispatch");

            UI_Control.Instance.RegistUI(eGUISetID.Dispatch, eTwinUI_Type.Scale, eGUILayer.Main1, set_dispatch, set_dispatch, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Dispatch);
    }

    public void UIOn_Quest()
    {
        if (null == set_quest)
        {
            set_quest = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_Quest");

			UI_Control.Instance.RegistUI(eGUISetID.Quest, eTwinUI_Type.Position, eGUILayer.Main1, set_quest, set_quest, "OnStartUI", "OnCloseUI");
			UI_Control.Instance.SetBlur(eGUISetID.Quest, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.Quest);
    }

    public void UIOn_Quest_pop()
    {
        if (null == pop_quest)
        {
            pop_quest = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/pop_quest");

            UI_Control.Instance.RegistUI(eGUISetID.Popup_Quest, eTwinUI_Type.Scale, eGUILayer.Sub1, pop_quest, set_quest, "PopOn", "PopOff");
            UI_Control.Instance.SetBlur(eGUISetID.Popup_Quest, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.Popup_Quest);
    }

    public void UIOn_Present()
    {
        if (null == set_present)
        {
            set_present = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_present");

            UI_Control.Instance.RegistUI(eGUISetID.Present, eTwinUI_Type.Scale, eGUILayer.Main1, set_present, set_present, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Present);
    }
    
    public void UIOn_Present2()
    {
        if (null == set_present2)
        {
            set_present2 = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_present2");

            UI_Control.Instance.RegistUI(eGUISetID.Present2, eTwinUI_Type.Scale, eGUILayer.Main1, set_present2, set_present2, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Present2);
    }

    public void UIOn_Flag()
    {
        if (null == set_flag)
        {
            set_flag = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_flag");
            
            UI_Control.Instance.RegistUI(eGUISetID.Flag, eTwinUI_Type.Scale, eGUILayer.Sub1, set_flag, set_flag, "OnStartUI", "OnCloseUI");
        }
        
        UI_Control.Instance.StartUI(eGUISetID.Flag);
    }

    public void UIOn_FlagClan()
    {
        if (null == set_flagClan)
        {
            set_flagClan = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_flagClan");
            
            UI_Control.Instance.RegistUI(eGUISetID.FlagClan, eTwinUI_Type.Scale, eGUILayer.Sub2, set_flagClan, set_flagClan, "OnStartUI", "OnCloseUI");
        }
        
        UI_Control.Instance.StartUI(eGUISetID.FlagClan);
    }

    public void UIOn_Equip()
    {
        if (null == set_inven_equip)
        {
            set_inven_equip = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_invenEquip");
            
            // The empty open callback name registers no open callback for the equipment panel.
            UI_Control.Instance.RegistUI(eGUISetID.InvenEquip, eTwinUI_Type.Active, eGUILayer.Main2, set_inven_equip, set_inven_equip, string.Empty, "OnCloseUI");
        }
        
        UI_Control.Instance.StartUI(eGUISetID.InvenEquip);
    }

    public void UIOn_PopMaterial()
    {
        if (null == pop_material)
        {
            pop_material = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/pop_craft_material");

            UI_Control.Instance.RegistUI(eGUISetID.Popup_Material, eTwinUI_Type.Scale, eGUILayer.Sub1, pop_material, set_character_info, "OnStartMaterial", "OnCloseMaterial");
        }

        UI_Control.Instance.StartUI(eGUISetID.Popup_Material);
    }

    public void UIOn_PopCombine()
    {
        if (null == pop_combine)
        {
            pop_combine = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/pop_combine");

            UI_Control.Instance.RegistUI(eGUISetID.Popup_Combine, eTwinUI_Type.Scale, eGUILayer.Sub2, pop_combine, set_character_info, string.Empty, "OnClosePopCombine");
        }

        UI_Control.Instance.StartUI(eGUISetID.Popup_Combine);
    }

    public void UIOn_PopCompose()
    {
        if (null == pop_compose)
        {
            pop_compose = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/pop_compose");

            UI_Control.Instance.RegistUI(eGUISetID.Popup_Compose, eTwinUI_Type.Scale, eGUILayer.Sub2, pop_compose, set_inven_equip, "OnStartCompose", "OnCloseCompose");
        }

        UI_Control.Instance.StartUI(eGUISetID.Popup_Compose);
    }

    public void UIOn_WeaponUpgrade()
    {
        if (null == set_weaponUpgrade)
        {
            set_weaponUpgrade = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_weaponUpgrade");

            UI_Control.Instance.RegistUI(eGUISetID.UpgradeWeapon, eTwinUI_Type.Scale, eGUILayer.Main2, set_weaponUpgrade, set_character_info, "OnOpenWeaponUI", "OnCloseWeaponUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.UpgradeWeapon);
    }

    public void UIOn_Inven()
    {
        if (null == set_inventory_box)
        {
            set_inventory_box = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_inventory_box");

            UI_Control.Instance.RegistUI(eGUISetID.InvenGuildItem, eTwinUI_Type.Scale, eGUILayer.Main1, set_inventory_box, set_inventory_box.GetChild(0), "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.InvenGuildItem);
    }

    public void UIOn_DailyMission()
    {
        if (null == this.set_daily_mission)
        {
            this.set_daily_mission = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_daily_mission");

            UI_Control.Instance.RegistUI(eGUISetID.DailyMission, eTwinUI_Type.Scale, eGUILayer.Main1, this.set_daily_mission, this.set_daily_mission, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.DailyMission);
    }

	public void UIOn_LeagueGuide()
	{
	    if (null == this.set_leagueGuide)
	    {
			this.set_leagueGuide = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_leagueGuide");
			UI_Control.Instance.RegistUI(eGUISetID.Popup_League, eTwinUI_Type.Scale, eGUILayer.Sub1, this.set_leagueGuide, this.set_gameMode_Pvp, "OnOpenLeagueGuide", "OnCloseLeagueGuide");
	    }
		
		UI_Control.Instance.StartUI(eGUISetID.Popup_League) ;
	}

	public void UIOn_LeagueGuide2()
	{
	    if (null == this.set_leagueGuide2)
	    {
			this.set_leagueGuide2 = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_leagueGuide2");
			UI_Control.Instance.RegistUI(eGUISetID.Popup_League2, eTwinUI_Type.Scale, eGUILayer.Sub1, this.set_leagueGuide2, this.set_gameMode_Pvp, "OnOpenLeagueGuide", "OnCloseLeagueGuide");
	    }
		
		UI_Control.Instance.StartUI(eGUISetID.Popup_League2) ;
	}

	public void UIOff_GachaRewardInfo()
	{
		UI_Control.Instance.CloseUI(eGUISetID.GachaRewardInfo);
	}

	public void UIOn_GachaRewardInfo()
	{
		if(null == this.set_gacha_reward_info)
		{
			this.set_gacha_reward_info = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_gacha_reward_info");
			UI_Control.Instance.RegistUI(eGUISetID.GachaRewardInfo, eTwinUI_Type.Scale, eGUILayer.Sub2, this.set_gacha_reward_info, this.set_gacha_reward_info, "OnStartGachaRewardInfo", "OnCloseGachaRewardInfo");
			UI_Control.Instance.SetBlur(eGUISetID.GachaRewardInfo, false);
			
			// The reward button closes this panel through UIOff_GachaRewardInfo; it is wired once
			// at load.
			EventDelegate.Add(this.set_gacha_reward_info.Find("bt_reward").GetComponent<UIButton>().onClick, this.UIOff_GachaRewardInfo);
		}
		
		UI_Control.Instance.StartUI(eGUISetID.GachaRewardInfo) ;
	}

	public void UIOn_OtherKnight()
	{
		if(null == this.set_otherKnight)
		{
			this.set_otherKnight = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_otherKnight");
			UI_Control.Instance.RegistUI(eGUISetID.OtherKinghts, eTwinUI_Type.Scale, eGUILayer.Sub2, this.set_otherKnight, this.set_otherKnight, "OnStartUI", "OnCloseUI");
		}
		
		UI_Control.Instance.StartUI(eGUISetID.OtherKinghts) ;
	}

	public void UIOn_StageFriend()
	{
		if( null == set_friendQuest )
		{
			set_friendQuest = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_friendQuest");
			
			UI_Control.Instance.RegistUI(eGUISetID.StageFriend, eTwinUI_Type.Active, eGUILayer.Main1, set_friendQuest, set_friendQuest, "OnStartUI", "OnCloseUI");
			UI_Control.Instance.SetBlur(eGUISetID.StageFriend, false);
		}
		
		UI_Control.Instance.StartUI(eGUISetID.StageFriend) ;
	}

    public void UIOn_Solution()
    {
        if (null == set_solution)
        {
            set_solution = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_solution");

            UI_Control.Instance.RegistUI(eGUISetID.Solution, eTwinUI_Type.Scale, eGUILayer.Main1, set_solution, set_solution, "OnStartUI", "OnCloseUI");


            Transform trans = set_solution.GetChild(0);

			// The three solution buttons open the player panel, the weapon upgrade panel and the
			// gacha shop tab, wired once at load.
			EventDelegate.Add(trans.GetChild(0).GetChild(0).GetComponent<UIButton>().onClick, this.script_cha.OpenPlayerUI);
			EventDelegate.Add(trans.GetChild(1).GetChild(0).GetComponent<UIButton>().onClick, this.script_cha.OpenPlayerUI_WeaponUpgrade);
			EventDelegate.Add(trans.GetChild(2).GetChild(0).GetComponent<UIButton>().onClick, this.UIOn_Shop_Gacha);

        }

        UI_Control.Instance.StartUI(eGUISetID.Solution);
    }

	public void UIOn_PopDetail()
	{
		if( null == set_pop_detail )
		{
			set_pop_detail = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_pop_detail");

			UI_Control.Instance.RegistUI(eGUISetID.Popup_Detail, eTwinUI_Type.Scale, eGUILayer.Sub2, set_pop_detail, set_pop_detail, "OnOpenPopupUI", "OnClosePopupUI");
			UI_Control.Instance.SetBlur(eGUISetID.Popup_Detail, false);
		}
		
		UI_Control.Instance.StartUI(eGUISetID.Popup_Detail);
	}

    public void UIOn_StageExplore()
    {

        if (null == set_gameMode_Explore)
        {
            set_gameMode_Explore = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_Stage_Explore");

            UI_Control.Instance.RegistUI(eGUISetID.GameMode_Explore, eTwinUI_Type.Position, eGUILayer.Main1, set_gameMode_Explore, set_gameMode_Explore, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.GameMode_Explore, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.GameMode_Explore);
    }

	public void UIOn_Weekly()
	{
		if( null == set_gameMode_Weekly )
		{
			set_gameMode_Weekly = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_Weekly");

			UI_Control.Instance.RegistUI(eGUISetID.Weekly, eTwinUI_Type.Position, eGUILayer.Main1, set_gameMode_Weekly, set_gameMode_Weekly, "OnStartUI", "OnCloseUI");
			UI_Control.Instance.SetBlur(eGUISetID.Weekly, false);
		}
		
		UI_Control.Instance.StartUI(eGUISetID.Weekly);
	}

    public void UIOn_StagePvp()
    {
        if (null == set_gameMode_Pvp)
        {
            set_gameMode_Pvp = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_Stage_Pvp");

            UI_Control.Instance.RegistUI(eGUISetID.GameMode_Pvp, eTwinUI_Type.Scale, eGUILayer.Main1, set_gameMode_Pvp, set_gameMode_Pvp, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.GameMode_Pvp, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.GameMode_Pvp);
    }

    public void UIOn_LevelGrade()
    {
        if (null == set_levelGrade)
        {
            set_levelGrade = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_pop_levelUP");

            UI_Control.Instance.RegistUI(eGUISetID.LevelGradeUp, eTwinUI_Type.Scale, eGUILayer.Main2, set_levelGrade, set_character_info, "OnOpenLevelGradeUpUI", "OnCloseLevelGradeUpUI");
            UI_Control.Instance.SetBlur(eGUISetID.LevelGradeUp, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.LevelGradeUp);
    }

    public void UIOn_Ranking()
    {
        if (null == set_ranking)
        {
            set_ranking = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_ranking");

            UI_Control.Instance.RegistUI(eGUISetID.Ranking, eTwinUI_Type.Scale, eGUILayer.Main2, set_ranking, set_ranking, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Ranking);
    }

    public void UIOn_Supporters()
    {
        if (null == set_supporter)
        {
            set_supporter = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_supporter");

            UI_Control.Instance.RegistUI(eGUISetID.Supporter, eTwinUI_Type.Scale, eGUILayer.Main1, set_supporter, set_supporter, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.Supporter, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.Supporter);
    }

    public void UIOn_TeamSet()
    {
        if (null == set_teamSet)
        {
            set_teamSet = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_teamSet");

            UI_Control.Instance.RegistUI(eGUISetID.TeamSet, eTwinUI_Type.Scale, eGUILayer.Sub1, set_teamSet, set_teamSet, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.TeamSet, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.TeamSet);
    }

	public void UIOn_StageDefense()
	{
		if( null == set_gameMode_Defense )
		{
			set_gameMode_Defense = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_Stage_Defense");

			UI_Control.Instance.RegistUI(eGUISetID.GameMode_Defense, eTwinUI_Type.Scale, eGUILayer.Main1, set_gameMode_Defense, set_gameMode_Defense, "OnStartUI", "OnCloseUI");
			UI_Control.Instance.SetBlur(eGUISetID.GameMode_Defense, false);
		}
		
		UI_Control.Instance.StartUI(eGUISetID.GameMode_Defense);
	}

    public void UIOn_Book()
    {
        if (null == set_book)
        {
            set_book = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_book");

            UI_Control.Instance.RegistUI(eGUISetID.Book, eTwinUI_Type.Scale, eGUILayer.Main1, set_book, set_book, "OnStartUI", "OnCloseUI");
            UI_Control.Instance.SetBlur(eGUISetID.Book, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.Book);
    }

    public void UIOn_Polishing()
    {
        if (null == set_polishing)
        {
            set_polishing = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/pop_polishing");

            UI_Control.Instance.RegistUI(eGUISetID.Polishing, eTwinUI_Type.Scale, eGUILayer.Main2, set_polishing, set_character_info, "OnStartPolishingUI", "OnClosePolishingUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Polishing);
    }

    public void UIOn_Clan()
    {
        if (null == set_clan)
        {
            set_clan = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_clan");

            UI_Control.Instance.RegistUI(eGUISetID.Clan, eTwinUI_Type.Scale, eGUILayer.Main1, set_clan, set_clan, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Clan);
    }

    public void UIOn_World()
    {
        if (null == set_world)
        {
            set_world = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_world");

            UI_Control.Instance.RegistUI(eGUISetID.World, eTwinUI_Type.Scale, eGUILayer.Main1, set_world, set_world, "OnStartUI", "OnCloseUI");
			UI_Control.Instance.SetBlur(eGUISetID.World, false);
        }

        UI_Control.Instance.StartUI(eGUISetID.World);
    }

    public void UIOn_ClanWar()
    {
        if (null == set_clanWar)
        {
            set_clanWar = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_clanWar");

            UI_Control.Instance.RegistUI(eGUISetID.ClanWar, eTwinUI_Type.Scale, eGUILayer.Main1, set_clanWar, set_clanWar, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.ClanWar);
    }

    public void UIOn_Notice()
    {
        if (null == set_notice)
        {
            set_notice = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_notice");

            // Registered against this object with ShowNotice as its open callback, which fills the
            // panel's texts.
            UI_Control.Instance.RegistUI(eGUISetID.Notice, eTwinUI_Type.Scale, eGUILayer.Main1, set_notice, this.transform, "ShowNotice", string.Empty);
        }

        UI_Control.Instance.StartUI(eGUISetID.Notice);
    }

    public void UIOn_ChangeNick()
    {
        if (null == set_changeNick)
        {
            set_changeNick = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_changeNick");

            // Registered against the shop panel with only an open callback.
            UI_Control.Instance.RegistUI(eGUISetID.ChangeNick, eTwinUI_Type.Scale, eGUILayer.Sub2, set_changeNick, set_shop, "OnStartChangeUI", string.Empty);
        }

        UI_Control.Instance.StartUI(eGUISetID.ChangeNick);
    }

    /// <summary>
    /// Opened directly, or from JudgeGuildLevelUp when the saved previous game mode is 19.
    /// </summary>
    public void UIOn_StageArena()
    {
        if (null == set_arena)
        {
            set_arena = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_arena");

            UI_Control.Instance.RegistUI(eGUISetID.Arena, eTwinUI_Type.Scale, eGUILayer.Main1, set_arena, set_arena, "OnStartUI", "OnCloseUI");
        }

        UI_Control.Instance.StartUI(eGUISetID.Arena);
    }
}
