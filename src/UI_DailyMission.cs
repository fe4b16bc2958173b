/*
 * Drives a two-tab reward list. Tab 0 shows achievement rows from AchiveManager. Tab 1 shows one
 * row per FlagList entry, with its claimed state held as a bit in the guild flag. The populator
 * calls RefreshItem for each row, and button presses arrive in ButtonClickObject_0 with the row's
 * data index. For tab 0, SetTab only calls Send_AchiveList; the rows are built by DrawUIAll from
 * GetDailyList. Claiming a reward builds a reward packet, and AchiveRewardComplete redraws through
 * SetTab.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvafenStd;
using TalvoLio;
using GameAsset;
using PacketModel;

public class UI_DailyMission : MonoBehaviour {
	
	public InfiniteListPopulator populator;
	int curTab = 0;
	List<CAchiveData> achiveData = new List<CAchiveData>();
	
	void Awake()
	{
		
	}
	#region Tab 조작 함수들.
	
	public void SetTab_Button()
	{
		// The pressed button's ButtonHelper index is the tab number.
		int index = UIButton.current.GetComponent<ButtonHelper>().index;
		
		SetTab(index);
	}
	
	public void SetTab ( int _index)
	{
		curTab = _index;
		// 0: 업적, 1:길드.
		switch (curTab)
		{
		case 0:
			Singleton<AchiveManager>.Instance.Send_AchiveList(0,0);
			break;
		case 1:
		{
			// Sixty row indices; each serves both as a FlagList index and as a bit position in the
			// 64-bit guild flag.
			List<int> guildList = new List<int>();
			for (int i =0; i<60;i++)
			{
				guildList.Add(i);
			}
			populator.InitNew(guildList,gameObject);
			break;
		}
		}

		Transform tabs = transform.Find("tabs");
		// Exactly two tab children are restyled. The active tab gets a taller sprite and is set
		// slightly lower.
		for (int i=0; i<2; i++)
		{
			Transform targetTab = tabs.GetChild(i);
			Transform targetBack = targetTab.GetChild(0);
			if (i == curTab)
			{
				targetBack.GetComponent<UISprite>().spriteName = "bg_tab2";
				targetBack.GetComponent<UISprite>().height = 60;
				
				targetBack.localPosition = Vector3.up * -25f;
			}
			else
			{
				targetBack.GetComponent<UISprite>().spriteName = "bg_tab3";
				targetBack.GetComponent<UISprite>().height = 50;
				
				targetBack.localPosition = Vector3.up * -22f;
			}
		}
	}
	
	#endregion
	
	#region 아지랑이 데이터 셋팅 컨트롤.
	public void RefreshItem(ActionParam _param) {
		// _param carries the row transform and its index into the current tab's data.
		Transform item = (Transform)_param["item"];
		int index = (int)_param["dataIndex"];
		
		switch (curTab)
		{
		case 0:
		{
			// The localization key is missionType followed by ClearType, with ConditionValue1
			// filling its placeholder.
			string missionString = string.Format(Localization.Get("missionType"+achiveData[index].ClearType),achiveData[index].ConditionValue1);
			item.Find("txt_context").GetComponent<UILabel>().text = missionString; 
			
			Transform rewardInfo = item.Find("rewardInfo");
			Transform progress = item.Find("gauge_progress");
			Transform bt_reward = item.Find("bt_reward");
			
			rewardInfo.Find("icon_reward").GetComponent<UISprite>().spriteName = Singleton<RewardManager>.Instance.GetIconName(achiveData[index].RewardType,achiveData[index].RewardCode);
			rewardInfo.Find("txt_value").GetComponent<UILabel>().text = achiveData[index].RewardCount.ToString();
			
			// Hidden first so that only state 2 turns it back on.
			item.Find("icon_complete").gameObject.SetActive(false);
			
			switch(achiveData[index].UserCompleteType)
			{
				
			case 0: //완료조건 미충족.
				progress.gameObject.SetActive(true);
				MarkComplete(false,item);
				bt_reward.gameObject.SetActive(false);
				
				// Progress fraction; for example, 30 of 100 sets the bar to 0.3.
				float _value = (float)achiveData[index].UserAchiveValue1/(float)achiveData[index].ConditionValue1;
				
				progress.GetComponent<UIProgressBar>().value = _value;
				progress.Find("num_progress").GetComponent<UILabel>().text = achiveData[index].UserAchiveValue1+ "/" +achiveData[index].ConditionValue1;
				break;
			case 1: //완료조건 충족, 보상 수령 가능.
				MarkComplete(false,item);
				progress.gameObject.SetActive(false);
				bt_reward.gameObject.SetActive(true);
				break;
			case 2: //보상 수령 완료.
				MarkComplete(true,item);
				progress.gameObject.SetActive(false);
				bt_reward.gameObject.SetActive(false);
				item.Find("icon_complete").gameObject.SetActive(true);
				break;
			}
			
			break;
		}
		case 1:
		{
			
			long guildFlag = Singleton<GuildManager>.Instance.GetGuildFlag ();
			AssetFlag assetData =Singleton<AssetManager>.Instance.FlagList[index];

			int _guildAchiveType = assetData._unLockType;
			int _guildAchiveValue = assetData._unLockValue;

			Transform bt_reward = item.Find ("bt_reward");
			Transform progress = item.Find ("gauge_progress");
			Transform rewardInfo = item.Find ("rewardInfo");
			long _index = index;
			// The row index selects a bit. Row 5 tests mask 1<<5 = 32, and a set bit means the
			// reward was already claimed.
			long mask1 = 1L << (int)_index;
			if((guildFlag &mask1) > 0) //완료.
			{
				MarkComplete(true,item);
				bt_reward.gameObject.SetActive(false);
				progress.gameObject.SetActive(false);
				item.Find("icon_complete").gameObject.SetActive(true);
			}
			else //미완료.
			{
				MarkComplete(false,item);
				
				if (_guildAchiveType == 0) // 미션 패스.
				{
				}
				else if ( ValidFlagCheck( _guildAchiveType, _guildAchiveValue ))
				{
					bt_reward.gameObject.SetActive(true);
					progress.gameObject.SetActive(false);
				}
				else
				{
					bt_reward.gameObject.SetActive(false);
					progress.gameObject.SetActive(true);
				}
				
				item.Find("icon_complete").gameObject.SetActive(false);
				
				int validValue = ValidFlagCheckValue( _guildAchiveType, _guildAchiveValue );
				int conditionValue = _guildAchiveValue;
				// Type 4 counts knights at or above the level, compared against a fixed 2, so the
				// gauge reads for example 1/2 rather than using the level value.
				if (_guildAchiveType == 4) conditionValue = 2;
				float ratio = (float)validValue/(float)conditionValue;
				progress.GetComponent<UIProgressBar>().value = ratio;
				progress.Find("num_progress").GetComponent<UILabel>().text = validValue+"/"+conditionValue;
			}
			
			// The localization key is unlock_flag_Condition followed by the unlock type, with the
			// unlock value filling its placeholder.
			string missionString = string.Format( Localization.Get("unlock_flag_Condition"+_guildAchiveType.ToString()),_guildAchiveValue);

			item.Find("txt_context").GetComponent<UILabel>().text = missionString; 
			
			// The reward name is wrapped in NGUI color markup.
			rewardInfo.Find("txt_title").GetComponent<UILabel>().text = "[c][0000ff]"+Singleton<RewardManager>.Instance.GetName(assetData._rewardType,assetData._rewardCode)+"[-][/c]";
			
			rewardInfo.Find("icon_reward").GetComponent<UISprite>().spriteName = Singleton<RewardManager>.Instance.GetIconName(assetData._rewardType,assetData._rewardCode);
			rewardInfo.Find("txt_value").GetComponent<UILabel>().text = assetData._rewardCount.ToString();
			
			break;
		}
			
		}
	}
	
	/// <summary>
	/// Returns the player's current value for an unlock type, following ValidFlagCheck's cases
	/// without the comparison. Type 0 and unknown types give 0.
	/// </summary>
	int ValidFlagCheckValue( int _unLockType, int _unLockValue )
	{
		int user_value = 0;
		switch ( _unLockType )
		{
		case 0 : //체크 불필요.
			break;
		case 1 : //길드 1레벨 이상.
			user_value =Singleton<GuildManager>.Instance.GetLevel();
			break;
		case 2 : //스테이지 3-3 클리어.
			user_value = Singleton<ScoreManager>.Instance.GetHighChapterComplete();
			break;
		case 3 : //최대 이동 스테이지 3-2 이동.
			user_value  = Singleton<GuildManager>.Instance.GetParam(3);
			break;
		case 4 : //조건 레벨 이상 기사 수. 
		{
			BetterList<KnightPlayer> _knightList = Singleton<KnightManager>.Instance.ltKnightPlayer;
			user_value = 0;
			for (int i =0; i< _knightList.size; i++)
			{
				// Counts knights whose level is at or above _unLockValue.
				if ((short)_knightList[i].level >= _unLockValue) user_value++;
			}
			break;
		}
		case 5 : // 기사 6명
			user_value =Singleton<KnightManager>.Instance.GetCount();
			
			break;
		case 6 : // 일일 미션 300개 완료. 
		{
			user_value = 0;
			int getScoreListCount = Singleton<ScoreManager>.Instance.m_scoreList.Count;
			// Sums m_ClearCount over every score entry.
			for (int i = 0; i < getScoreListCount; i++)
			{
				HiScoreData tempScoreData = (HiScoreData)Singleton<ScoreManager>.Instance.m_scoreList[i];
				user_value += tempScoreData.m_Data.m_ClearCount ;
			}
		}
			break;
		default:
			break;
		}
		return user_value;
	}
	
	/// <summary>
	/// Type 0 always passes and unknown types never do. Type 4 passes with at least two knights at
	/// or above the level. Every other type passes once the player value reaches _unLockValue.
	/// </summary>
	bool ValidFlagCheck( int _unLockType, int _unLockValue )
	{
		bool validation = false;
		int user_value = 0;
		switch ( _unLockType )
		{
		case 0 : //체크 불필요.
			validation = true;
			break;
		case 1 : //길드 1레벨 이상.
			user_value =Singleton<GuildManager>.Instance.GetLevel();
			if ( _unLockValue <= user_value ) validation = true;
			break;
		case 2 : //스테이지 3-3 클리어.
			user_value = Singleton<ScoreManager>.Instance.GetHighChapterComplete();
			if ( _unLockValue <= user_value ) validation = true;
			break;
		case 3 : //최대 이동 스테이지 3-2 이동.
			user_value  = Singleton<GuildManager>.Instance.GetParam(3);
			if ( _unLockValue <= user_value ) validation = true;
			break;
		case 4 : //조건 레벨 이상 기사 2명. 
		{
			BetterList<KnightPlayer> _knightList = Singleton<KnightManager>.Instance.ltKnightPlayer;
			user_value = 0;
			for (int i =0; i< _knightList.size; i++)
			{
				if ((short)_knightList[i].level >= _unLockValue) user_value++;
			}
			if (2 <= user_value) validation = true;
			break;
		}
		case 5 : // 기사 6명
			user_value =Singleton<KnightManager>.Instance.GetCount();
			if (_unLockValue <= user_value) validation = true;
			break;
		case 6 : // 일일 미션 300개 완료. 
		{
			user_value = 0;
			int getScoreListCount = Singleton<ScoreManager>.Instance.m_scoreList.Count;
			for (int i = 0; i < getScoreListCount; i++)
			{
				HiScoreData tempScoreData = (HiScoreData)Singleton<ScoreManager>.Instance.m_scoreList[i];
				user_value += tempScoreData.m_Data.m_ClearCount ;
			}
			
			if (_unLockValue <= user_value) validation = true;
		}
			break;
		default:
			break;
		}
		
		return validation;
	}
	#endregion
	#region show and hide
	void OnStartUI()
	{
		// Reopening redraws whichever tab was last shown.
		SetTab(curTab);
	}
	void OnCloseUI()
	{
	}
	#endregion
	
	/// <summary>
	/// Switches a row between the claimed look (warmer background, icon, MissionComplete title) and
	/// the unclaimed look (MissionReward title, no icon).
	/// </summary>
	void MarkComplete (bool _on, Transform _item)
	{
		Transform rewardInfo = _item.Find("rewardInfo");
		if ( _on ) 
		{
			_item.Find("bg").GetComponent<UISprite>().color = new Color(1, 0.67f, 0.28f);
			rewardInfo.Find("icon").gameObject.SetActive(true);
			rewardInfo.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("MissionComplete");
		}
		else
		{
			_item.Find("bg").GetComponent<UISprite>().color = new Color(1, 0.9f, 0.8f);
			rewardInfo.Find("icon").gameObject.SetActive(false);
			rewardInfo.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("MissionReward");
		}
	}
	
	void DrawUIAll()
	{
		achiveData = Singleton<AchiveManager>.Instance.GetDailyList();
		List<int> achiveCount = new List<int>();
		
		// Indices 0 to Count-1 are handed to the populator, and RefreshItem uses them to index
		// achiveData.
		for (int i=0; i<achiveData.Count; i++)
		{
			achiveCount.Add(i);
		}
		
		populator.InitNew(achiveCount,gameObject);
	}
	
	public void ButtonClickObject_0(int _dataIndex)
	{
		switch (curTab)
		{
		case 0 :
			// Only state 1 (condition met, reward not yet taken) can be claimed; any other state
			// returns.
			if (achiveData[_dataIndex].UserCompleteType == 1)
			{
				// The completion callback is registered and also passed to Create.
				Singleton<RewardManager>.Instance.SetCallbackAction(AchiveRewardComplete);
				
				CUserRewardPacket pack = new CUserRewardPacket();
				
				pack.reqType = 47; // 기사 업적 보상 수령.
				pack.isSave = true;
				pack.showUI = true;
				pack.paramStr = achiveData[_dataIndex].AchiveID.ToString();
				pack.AddReward(achiveData[_dataIndex].RewardType, (long)achiveData[_dataIndex].RewardCode, achiveData[_dataIndex].RewardCount); // value1 = 보상타입, value2 = 코드, value3 = 갯수	

				Singleton<RewardManager>.Instance.Create( pack, AchiveRewardComplete );
			}
			else return;
			break;
		case 1 :
			long guildFlag = Singleton<GuildManager>.Instance.GetGuildFlag ();
			long _index = _dataIndex;
			long mask1 = 1L << (int)_index;
			// Only rows whose bit is still clear can be claimed.
			if ( (guildFlag &mask1) == 0) //미완료.
			{
				AssetFlag assetData =Singleton<AssetManager>.Instance.FlagList[_dataIndex];
				int _unLockType = assetData._unLockType;
				int _unLockValue = assetData._unLockValue;
				if ( ValidFlagCheck (_unLockType, _unLockValue)) 
				{
					// 보상 연결.
					guildFlag += mask1; // update value.
					
					Singleton<RewardManager>.Instance.SetCallbackAction(AchiveRewardComplete);
					
					CUserRewardPacket pack = new CUserRewardPacket();
					pack.reqType = 40; // 길드 사명 업적 보상 수령.
					pack.isSave = true;
					pack.showUI = true;
					pack.paramStr = _dataIndex.ToString();
					pack.AddReward(assetData._rewardType, (long)assetData._rewardCode, assetData._rewardCount); // value1 = 보상타입, value2 = 코드, value3 = 갯수	

					// The new flag is stored before the reward packet is created.
					Singleton<GuildManager>.Instance.SetGuildFlag(guildFlag,false);
					Singleton<RewardManager>.Instance.Create( pack, AchiveRewardComplete );
				}
				
			}
			break;
			
		}
		
	}
	
	public void AchiveRewardComplete()
	{
		// Redraws the current tab; for tab 0 this sends a new list request.
		SetTab(curTab);
	}
}
