/*
 * Builds and drives a daily quest screen. Awake creates ten stage buttons, and DrawUI fills each
 * one from DailyDungeonManager's list; slots at or past GetCount stay locked with a VIP-level
 * hint. Clicking a stage stores the chosen dungeon and asks UI_House to open the quest popup,
 * which PopOn fills with cost, stars, rewards and the required knights while counting usable
 * characters into chaCount. StageStart checks that count and maps the dungeon's mode to a
 * StageManager stage mode. Refresh asks for confirmation, sends a reward packet carrying a
 * negative gold amount, and its callback uncleares every dungeon and redraws.
 */
using UnityEngine;
using EvvafenStd;
using System.Collections.Generic;
using TalvoLio;
using GameAsset;

public class UI_Quest : MonoBehaviour {

	/// <summary>
	/// Parent of the stage buttons; DrawUI reads them with GetChild(i), so child order must match
	/// the dungeon index.
	/// </summary>
	private Transform set_stage;

	/// <summary>
	/// Prefab cloned ten times in Awake; each clone needs ButtonHelper, UIButton, a collider, a
	/// UISprite on child 0, and children set_complete, set_lock, txt_title and star.
	/// </summary>
	public GameObject bt_stage;
	/// <summary>
	/// Prefab cloned three times into the popup's set_cha group the first time PopOn finds that
	/// group empty.
	/// </summary>
	public GameObject bt_portrait;
	
	/// <summary>
	/// Index into m_ltDailyDungeon of the selected stage; StageStart passes it to SetDailyIndex and
	/// reads the mode through it.
	/// </summary>
	private int dungeonIndex;
	
	/// <summary>
	/// Dungeon shown in the popup and launched by StageStart.
	/// </summary>
	private HiDailyDungeon curStageData;
	
	private UI_House script_UI_House;
	
	// pop
	private int attackUI;
	/// <summary>
	/// Reset to 0 by SetCurrentDungeon and raised by PopOn, so SetCurrentDungeon must run before
	/// PopOn; StageStart refuses to start while it is below 1.
	/// </summary>
	private int chaCount;
	/// <summary>
	/// Fetched on the first PopOn only, so the start-button listener is added once and repeat opens
	/// don't stack handlers.
	/// </summary>
	private Transform pop_quest;
	
	//Reward
	public GameObject bt_item;

	void Awake()
	{
		Transform t = this.transform;
		// FindWithTag returns null when no object has the "ui" tag, and GetComponent would then
		// throw.
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();

		set_stage = t.Find("set_stage");

		Transform bt_dungeon;
		// Exactly ten buttons, indices 0 to 9, matching max_dungeon in DrawUI.
		for (int i=0; i<10; i++) {
			bt_dungeon = NGUITools.AddChild(set_stage.gameObject, bt_stage).transform;
			bt_dungeon.localPosition = GameManager.Instance.SetIconArrayPosY(10, i, 124) - Vector3.up*260;
			// The stored index lets OnButton_SelectStage find the clicked dungeon through
			// UIButton.current.
			bt_dungeon.GetComponent<ButtonHelper>().index = i;
			EventDelegate.Add( bt_dungeon.GetComponent<UIButton>().onClick, OnButton_SelectStage );
		}

		dungeonIndex = 0;
	}

	void DrawUI()
	{
		
		// Must not exceed the ten children made in Awake, or GetChild(i) throws.
		int max_dungeon = 10;
		for(int i=0;i<max_dungeon;i++)
		{
		// Set each dungeon data
			Transform _bt = set_stage.GetChild(i);

			Transform set_complete = _bt.Find("set_complete");
			Transform set_lock = _bt.Find("set_lock");

			int max_dungeon_count = Singleton<DailyDungeonManager>.Instance.GetCount();
			if(i<max_dungeon_count)
			{
				HiDailyDungeon dungeonData = Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[i];

				UISprite dungeonIcon = _bt.GetChild(0).GetComponent<UISprite> ();
				int _mode = dungeonData.m_Assset._mode;

				// A cleared dungeon shows the complete overlay instead of its title.
				if(dungeonData.IsClear())
				{
				    set_complete.gameObject.SetActive(true);
					_bt.Find("txt_title").gameObject.SetActive(false);
				}
				else
				{
					// Display stage
					set_complete.gameObject.SetActive(false);
					_bt.Find("txt_title").gameObject.SetActive(true);

					_bt.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("questName_" + _mode);
				}
				dungeonIcon.spriteName =  "daily_image" + _mode;

				// Set Stage star
				int lv_group = (( dungeonData.m_Data.m_Level -1 ) / 8) + 1;

				int star = dungeonData.m_Data.m_Level % 8;
				if ( star == 0 ) star = 8;

				UISprite imgStar = _bt.Find("star").GetComponent<UISprite>();
				imgStar.spriteName = "star_circle_1_"+lv_group;
				imgStar.SetDimensions( 30 * star, 29);

				// Open
				set_lock.gameObject.SetActive(false);
				_bt.collider.enabled = true;
			}
			else if (i>=max_dungeon_count)
			{
				// VIP level needed to unlock i+1 quests, which is the count that would include
				// this slot.
				int needVipLv = BALANCE.GetVipLevelToQuestCount(i+1);
				set_lock.Find("bg/txt_needLV").GetComponent<UILabel>().text = string.Format(Localization.Get("need_vipLv"), needVipLv);
				
				set_lock.gameObject.SetActive(true);
				_bt.collider.enabled = false;
			}
		}

		// Building 12 holds the refresh count. Below 3 the button shows the next price; at 3 it is
		// hidden, and the early return also skips the tutorial step below.
		HiBuildData quest_dealer = EvvafenStd.Singleton<BuildManager>.Instance.FindID(12);
		if(quest_dealer.m_Data.m_chargeCount < 3)
		{
			this.transform.Find("bt_refresh").gameObject.SetActive(true);
			this.transform.Find("bt_refresh").GetChild(0).GetComponent<UILabel>().text = BALANCE.CostRefreshQuest( EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetDungeonLevel(), (int)quest_dealer.m_Data.m_chargeCount).ToString();
		}
		else
		{
			this.transform.Find("bt_refresh").gameObject.SetActive(false);
			return;
		}
		
		// Tutorial step 10 is completed only when the screen is drawn with refresh still
		// available.
		if(GameManager.Instance.GetTutorialIndex() == 10)
		{
			GameManager.Instance.CompleteTutorialIndex();
		}
	}
	
	void Start () {
	}
	
	
	/// <summary>
	/// Resets chaCount so PopOn counts characters fresh for the newly chosen dungeon.
	/// </summary>
	void SetCurrentDungeon(int _dunIndex)
	{
		chaCount = 0;
		dungeonIndex = _dunIndex;
		curStageData = Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[dungeonIndex];
	}
	
	/// <summary>
	/// Shows a toast when PopOn found no usable character. A mode outside the switch cases starts
	/// nothing.
	/// </summary>
	public void StageStart()
	{
		if(chaCount < 1)
		{
			string msg = Localization.Get("errorMsg_007");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST,
				msg, null, null);
			return;
		}

		if ( curStageData == null) {
			return;
		}

		Singleton<DailyDungeonManager>.Instance.SetDailyIndex( dungeonIndex );
		// Reads the mode through dungeonIndex; this is the same entry as curStageData when
		// SetCurrentDungeon set both.
		int mode = Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[dungeonIndex].m_Assset._mode;

		// Several quest modes share a stage mode: 15 to 18 all use 8, and 21 to 23 all use 9.
		switch(mode)
		{
		case 10: Singleton<StageManager>.Instance.SetStageMode(4, curStageData.m_Assset); break;
		case 11: Singleton<StageManager>.Instance.SetStageMode(6, curStageData.m_Assset); break;
		case 12: Singleton<StageManager>.Instance.SetStageMode(7, curStageData.m_Assset); break;
		case 13: Singleton<StageManager>.Instance.SetStageMode(5, curStageData.m_Assset); break;
		case 15:
		case 16:
		case 17:
		case 18: Singleton<StageManager>.Instance.SetStageMode(8, curStageData.m_Assset); break;
		case 21:
		case 22:
		case 23: Singleton<StageManager>.Instance.SetStageMode(9, curStageData.m_Assset); break;
		}
	}
	
	private void PopOn()
	{
		// The refresh button is hidden while the popup is open, and PopOff shows it again.
		this.transform.Find("bt_refresh").gameObject.SetActive(false);

		if(pop_quest == null)
		{
			pop_quest = Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Popup_Quest);
			EventDelegate.Add( pop_quest.Find("bt_stageStart").GetComponent<UIButton>().onClick, StageStart );
		}

		pop_quest.Find("bt_stageStart/num_amount").GetComponent<UILabel>().text = curStageData.m_Assset._needHeart.ToString();
		AssetStageData asset = curStageData.m_Assset;
		int _mode = asset._mode;
		string str_mode = _mode.ToString();
		Transform questInfo = pop_quest.Find("set_questInfo");

		pop_quest.Find("img_quest").GetComponent<UISprite>().spriteName = "daily_image" + _mode;

		// Set Stage star
		int lv_group = (( curStageData.m_Data.m_Level -1 ) / 8) + 1;
		int star = curStageData.m_Data.m_Level % 8;
		if ( star == 0 ) star = 8;
		
		UISprite imgStar = pop_quest.Find("set_difficulty/star").GetComponent<UISprite>();
		imgStar.spriteName = "star_circle_1_"+lv_group;
		imgStar.SetDimensions( 30 * star, 29);

		questInfo.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("questNameDetail_"+str_mode);
		questInfo.Find("txt_info").GetComponent<UILabel>().text = Localization.Get("questInfo_"+str_mode);
		int code = asset._rewardCode;

		List<AssetGameReward> ltReward;
		Singleton<AssetManager>.Instance.GameReward.FindRewardList( code, out ltReward );
		pop_quest.Find("reward/txt_title").GetComponent<UILabel>().text = Localization.Get("questName_" + _mode);

		Transform items = pop_quest.Find("reward/items");
		int cnt = ltReward.Count;
		// Hides every existing slot first, so leftovers from a previous popup with more rewards
		// stay hidden. Rewards then reactivate slots or append new ones; a new child lands at
		// index i, and its child 2 is hidden.
		for(int i=0; i<items.childCount; i++) items.GetChild(i).gameObject.SetActive(false);							   
		for(int i=0; i<cnt; i++)
		{
			if(i >= items.childCount)
			{
				NGUITools.AddChild(items.gameObject, bt_item);
				items.GetChild(i).GetChild(2).gameObject.SetActive(false);
			}
			else items.GetChild(i).gameObject.SetActive(true);

			// Positions are recomputed for the current count, so reused slots are re-laid out each
			// time.
			items.GetChild(i).localPosition = GameManager.Instance.SetIconArrayPosX(cnt, i, 100f);
		}

		for(int i=0; i<cnt; i++)
		{
			int rCode;
			string iconName;
			rCode = ltReward[i]._code1;
			iconName = Singleton<RewardManager>.Instance.GetIconName(ltReward[i]._rewardType, rCode);

			items.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = iconName;
			// The shown amount is the reward value times the stage level; for example, 50 at level
			// 3 shows 150.
			items.GetChild(i).GetChild(1).GetComponent<UILabel>().text = ( ltReward[i]._rewardValue * curStageData.m_Data.m_Level ).ToString();
		}


		Transform goKnight = pop_quest.Find("set_cha");
		// Three portrait slots are made once, at x = -120, 0 and 120.
		if(goKnight.childCount == 0)
		{
			for(int i=0;i<3;i++)
			{
				Transform child = NGUITools.AddChild(goKnight.gameObject, bt_portrait).transform;
				child.localPosition = Vector3.right * (-120 + i*120);
			}
		}

		int[] jobType = new int[3];

		UILabel txtGuide = pop_quest.Find("cha/txt_guide").GetComponent<UILabel>();
		// Condition type 1 names three jobs. Each slot shows the player's knight of that job, or a
		// tinted placeholder with the job icon, and only found knights raise chaCount.
		if( curStageData.m_Assset._condType == 1)
		{
			txtGuide.gameObject.SetActive(false);
			goKnight.gameObject.SetActive(true);

			jobType[0] = curStageData.m_Assset._jobType1;
			jobType[1] = curStageData.m_Assset._jobType2;
			jobType[2] = curStageData.m_Assset._jobType3;

			for(int i=0;i<3;i++)
			{
				KnightPlayer knight = Singleton<KnightManager>.Instance.FindJob( (short)jobType[i] );

				Transform t = goKnight.GetChild(i);
				Transform num_level = t.Find("num_level");

				if(knight != null)
				{
					t.GetChild(0).gameObject.SetActive(true);
					num_level.gameObject.SetActive(true);

					GameManager.Instance.SetPortrait( knight, t.GetChild(0), t.GetChild(1), num_level );

					attackUI += (int)knight.attack;
					chaCount+=1;
					
					t.Find("icon_job").GetComponent<UISprite>().spriteName = string.Empty;
				}
				else
				{
					t.GetChild(0).gameObject.SetActive(false);
					t.GetChild(1).GetComponent<UISprite>().color = new Color(79f/255,61f/255,43f/255);
					num_level.gameObject.SetActive(false);
					
					t.Find("icon_job").GetComponent<UISprite>().spriteName = "jobicon" + jobType[i];
				}
			}
		}
		else
		{
			txtGuide.gameObject.SetActive(true);

			// Condition type 3 shows a blue "all member" guide; any other type shows "no
			// limitation".
			if(curStageData.m_Assset._condType == 3)
			{
				txtGuide.color = Color.blue;
				txtGuide.text = Localization.Get("all member");
			}
			else
			{
				txtGuide.color = new Color(0.2f, 0.1f, 0);
				txtGuide.GetComponent<UILabel>().text = Localization.Get("no limitation");
			}

			goKnight.gameObject.SetActive(false);
			// Without fixed jobs, the whole game team counts, so StageStart needs at least one
			// team member.
			attackUI = script_UI_House.GetTotalAtkPoint();
			chaCount = Singleton<KnightManager>.Instance.GetGameTeamCount();
		}
	}
	
	
	private void PopOff()
	{
		this.transform.Find("bt_refresh").gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// curStageData is replaced before the clear check, so clicking a cleared stage changes it but
	/// leaves dungeonIndex and chaCount as they were.
	/// </summary>
	public void OnButton_SelectStage(){
		
		Transform t = UIButton.current.transform;
		int index = t.GetComponent<ButtonHelper>().index;

		this.curStageData = Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[index];
		if ( this.curStageData.IsClear() == true ) return; // clear
		SetCurrentDungeon(index);
		script_UI_House.UIOn_Quest_pop();
	}
	
	
	/// <summary>
	/// Redraws the list and turns background pattern 3 on; OnCloseUI turns it off.
	/// </summary>
	private void OnStartUI()
	{
		DrawUI();
		script_UI_House.SetBg_pattern(true, 3);
	}
	
	private void OnCloseUI()
	{
		script_UI_House.SetBg_pattern(false, 3);
		
	}
	
	public void ExitUI()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Quest);
	}

	/// <summary>
	/// The price depends on the dungeon level and the current refresh count. It is passed with an
	/// icon name to a yes/no popup whose confirm runs RefreshQuestConfirm.
	/// </summary>
	public void RefreshQuest()
	{
		ActionParam param = new ActionParam();
		HiBuildData quest_dealer = EvvafenStd.Singleton<BuildManager>.Instance.FindID(12);
		param["int"] = BALANCE.CostRefreshQuest( EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetDungeonLevel(), (int)quest_dealer.m_Data.m_chargeCount);
		param["string"] = "icon_soul";

		GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO,
			Localization.Get("confirm_refresh_quest"), RefreshQuestConfirm, null, param);
	}

	void RefreshQuestConfirm()
	{
		HiBuildData quest_dealer = EvvafenStd.Singleton<BuildManager>.Instance.FindID(12);
		// Rechecks the three-refresh limit and the money, since the count may have changed while
		// the popup was open.
		if(quest_dealer.m_Data.m_chargeCount >= 3)
		{
			GameManager.Instance.SimpleError("errorMsg_018");
			return;
		}

		if(!Singleton<GuildManager>.Instance.IsCheckMoney(2, -BALANCE.CostRefreshQuest(EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetDungeonLevel(),(int)quest_dealer.m_Data.m_chargeCount)))
			return;

		// The callback is registered here and also passed to Create.
		Singleton<RewardManager>.Instance.SetCallbackAction(RefreshQust_CB);

		PacketModel.CUserRewardPacket packet = new PacketModel.CUserRewardPacket();

		packet.reqType = 34;
		packet.isSave = true;
		packet.showUI = true;
		int lv = EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetDungeonLevel();
		
		// The packet carries the building code, the dungeon level, a negative gold amount for the
		// cost, and the next refresh count; for example, count 1 sends "2".
		packet.paramStr = quest_dealer.m_Data.m_code.ToString();
		packet.resultStr2 = lv.ToString();
		// buildLv holds the building's refresh count, not a level.
		int buildLv = (int)quest_dealer.m_Data.m_chargeCount;
		packet.AddReward((int)eREWARD_TYPE.Gold, 0, -BALANCE.CostRefreshQuest(lv, buildLv), 0, string.Empty);		
		packet.resultStr1 = (buildLv+1).ToString();
				
		EvvafenStd.Singleton<RewardManager>.Instance.Create(packet, RefreshQust_CB);
	}

	/// <summary>
	/// Resets the clear flag on every dungeon up to GetCount, redraws with the new refresh count,
	/// then has UI_House refresh its game mode.
	/// </summary>
	void RefreshQust_CB()
	{
		int max_dungeon = EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetCount();
		for(int i=0;i<max_dungeon;i++)
		{
			HiDailyDungeon dungeonData = EvvafenStd.Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[i];
			
			dungeonData.SetClear(false);
		}
		
		DrawUI();
		script_UI_House.RefreshGameMode();
	}
}
