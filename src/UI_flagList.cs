/*
 * Builds a 6-column grid of 60 guild flag buttons, tints each as owned, unlockable or locked, and
 * shows the details of the selected flag. Ownership lives in a 64-bit mask from GuildManager,
 * where bit n set means flag n is owned. ShowItem starts from the saved icon index and paints
 * every button, then calls RefreshSelectItem. A click also calls RefreshSelectItem, which unlocks
 * the flag when its condition holds, creates the reward packet and saves the new mask. ChangeFlag
 * then stores the selected index as the guild icon.
 */
using UnityEngine;
using PacketModel;
using TalvoLio;
using GameAsset;
using EvvafenStd;

public class UI_flagList : MonoBehaviour
{
	/// <summary>
	/// Each child of this Scroll View is a button: child 0 is the flag image, child 1 is the sprite
	/// given to SelectMark_RoundBox, and child 2 is the marker for flags that can be unlocked but
	/// are not owned.
	/// </summary>
	Transform flags;
	public GameObject bt_item;
	UI_House script_UI_House;
	/// <summary>
	/// -1 means nothing is selected, and RefreshSelectItem returns early while it is negative.
	/// </summary>
	int selectIndex = -1;

	//테이블 만들기
	int maxColumns = 6;	
	int spacing = 90;
	
	void Awake()
	{		
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		flags = transform.GetChild(0); //Scroll View        

        GameObject onParent = flags.gameObject;
        // With 6 columns of 90 units, centerX is 270 and centerY is (60/6)*90*0.5 = 450. Button 7
        // sits in column 1, row 1, at x = -270+1.5*90 = -135 and y = 450-1.5*90 = 315.
        float centerX = spacing * maxColumns * 0.5f;
        float centerY = ((60 / maxColumns)) * spacing * 0.5f;

        for (int i = 0; i < 60; i++)
        {
            Transform t = NGUITools.AddChild(onParent, bt_item).transform;
            t.localPosition = new Vector3(-centerX + ((i % maxColumns) + 0.5f) * spacing, centerY - ((i / maxColumns) + 0.5f) * spacing, 0);
            t.GetComponent<ButtonHelper>().index = i;

            // All buttons share one handler, which tells them apart by the index stored in
            // ButtonHelper.
            EventDelegate.Add(t.GetComponent<UIButton>().onClick, SendMessageClick);
            UISprite img = t.GetChild(0).GetComponent<UISprite>();
            img.spriteName = "guild_flag" + i;
        }
    }

	void OnStartUI()
	{   
		ShowItem();
	}
	
	void OnCloseUI()
	{		
	}
	
	void SendMessageClick()
	{          
		Transform t = UIButton.current.transform;        
		selectIndex = t.GetComponent<ButtonHelper>().index;        
		GameManager.Instance.SelectMark_RoundBox(t.GetChild(1).GetComponent<UISprite>());
        // Hides the unlockable marker before RefreshSelectItem does the unlock for this flag.
        t.GetChild(2).gameObject.SetActive(false);

		RefreshSelectItem();
	}

    //Script
	public void ChangeFlag()
	{
        // Saves the selection as the guild icon, then refreshes the house panel and the guild
        // level reward panel so both show it.
        GuildManager.Instance.SetIconIndex(selectIndex, true);

		script_UI_House.RefreshGuildLevel();
        Transform t = UI_Control.Instance.GetUIObj(eGUISetID.GuildlReward);
        t.GetComponent<UI_GuildLevelReward>().SetFlag();
    }

	void RefreshSelectItem()
	{		
		if (selectIndex < 0)
			return;

        AssetFlag flagLoot = AssetManager.Instance.FlagList[selectIndex];

        long myFlagFlag = GuildManager.Instance.GetGuildFlag();
        int requestType = flagLoot._unLockType;
        int requestValue = flagLoot._unLockValue;

		string str = string.Empty;
		Transform parent = transform.Find("set_info");
        int i2 = selectIndex;
        
        //리스트 상태 설정
        if ((myFlagFlag & ((long)1 << i2)) == 0)
        {
            //해금 가능여부 확인        
            if (ValidFlagCheck(requestType, requestValue))
            {
                //해금처리
                myFlagFlag += ((long)1 << (i2 & 63));                

                //보상 지급
                CUserRewardPacket packet = new CUserRewardPacket();
                // The flag index travels as paramStr so the reward is tied to the flag that was
                // unlocked.
                packet.reqType = (int)eCreateRewardType.UnLockFlag;
                packet.isSave = true;
                packet.showUI = true;
                packet.paramStr = i2.ToString();
                packet.AddReward(flagLoot._rewardType, (long)flagLoot._rewardCode, flagLoot._rewardCount, 0, string.Empty);
                RewardManager.Instance.Create(packet);

                // The bit was clear, so adding it sets exactly that bit. The mask is saved only
                // after the reward packet is created.
                GuildManager.Instance.SetGuildFlag(myFlagFlag, true);
            }            
        }

        //아래 조건/보상은 플래그 해금에 상관없이 설정
        str = Localization.Get("unlock_flag_Condition" + requestType);
        parent.FindChild("txt_info").GetComponent<UILabel>().text = string.Format(str, requestValue);

        parent.FindChild("txt_title").GetComponent<UILabel>().text = Localization.Get("flag_title" + (i2 + 1));        
        parent.FindChild("img_flag").GetComponent<UISprite>().spriteName = "guild_flag" + i2;
        
        // Reads the local mask, so a flag unlocked a moment ago shows the select button instead of
        // its reward.
        if ((myFlagFlag & ((long)1 << i2)) > 0)
        {
            parent.FindChild("reward").gameObject.SetActive(false);
            parent.FindChild("select").gameObject.SetActive(true);
        }
        else
        {
            parent.FindChild("select").gameObject.SetActive(false);
            parent.FindChild("reward").gameObject.SetActive(true);

            parent.FindChild("reward/txt_reward").GetComponent<UILabel>().text = flagLoot._rewardCount.ToString();
        }
	}

	public void ShowItem()
	{
        // Opening the list selects the flag currently in use.
        selectIndex = GuildManager.Instance.GetIconIndex();

        long myFlagFlag = GuildManager.Instance.GetGuildFlag();		
		Color lockColor = new Color(0,0,0,0.2f);
        for (int i = 0; i < 60; i++)
		{
			Transform t = flags.GetChild(i);
			UISprite spr = t.GetChild(0).GetComponent<UISprite>();
			int i2 = i;

            bool isOpenFlag = (myFlagFlag & ((long)1 << i2)) > 0;

            //보유한 상태			
            if (isOpenFlag)
            {				
				t.GetChild(2).gameObject.SetActive(false);
				spr.color = Color.white;
			}
			else //미해금 상태
			{                
                // Type-0 flags look owned here even though their bit is clear. The bit is only
                // set, and the reward granted, once such a flag is selected.
                AssetFlag flagLoot = AssetManager.Instance.FlagList[i];
                int requestType = flagLoot._unLockType;
				int requestValue = flagLoot._unLockValue;

                //해금조건이 명시되지 않았을 경우, 처음부터 보유한 상태로 시작함				
				if (requestType == 0)
				{
					t.GetChild(2).gameObject.SetActive(false);
					spr.color = Color.white;
				}
				else if (ValidFlagCheck(requestType, requestValue))
				{
					t.GetChild(2).gameObject.SetActive(true);
					spr.color = Color.white;
				}else{
					t.GetChild(2).gameObject.SetActive(false);
					spr.color = lockColor;
				}
			}
			
            if (selectIndex == i2)
            {
                GameManager.Instance.SelectMark_RoundBox(t.GetChild(1).GetComponent<UISprite>());
            }
        }

		RefreshSelectItem();
	}

	/// <summary>
	/// Returns true when the current progress meets the flag's condition. An unknown type returns
	/// false.
	/// </summary>
	bool ValidFlagCheck(int _unLockType, int _unLockValue)
	{
		bool ret = false;
		
		switch(_unLockType){
			case 0 :	//테이블없음
				ret = true;
	    		break;	
			case 1 :	//길드 레벨제한
	    		if(_unLockValue <= GuildManager.Instance.GetLevel()) ret = true;
				break;
			case 2 :    //미션 진행      
				if (_unLockValue <= ScoreManager.Instance.GetHighChapterComplete()) ret = true;
				break;
			case 3 :    //길드 부스트
				if (_unLockValue <= GuildManager.Instance.GetParam((int)eGuildParam.boostType)) ret = true;
				break;
			case 4 :	//나이트 레벨
				BetterList<KnightPlayer> _KnightPlayer = KnightManager.Instance.ltKnightPlayer;
				int j = 0;
				for(int i=0 ; i < _KnightPlayer.size ;i++)
				{					
					if((short)_KnightPlayer[i].level >= _unLockValue) j++;
				}

				// Needs at least two knights at or above the level. With value 30 and levels 35,
				// 30, 10, j is 2 and the check passes.
				if(2 <= j) ret = true;
				break;
			case 5 :	//나이트 보유
				if(_unLockValue <= KnightManager.Instance.GetCount()) ret = true;	
				break;
			case 6 :	//전체 미션 클리어
				int sum = 0;
				for (int i = 0; i < ScoreManager.Instance.m_scoreList.Count; i++)
				{
					HiScoreData data = ScoreManager.Instance.m_scoreList[i];

					sum += data.m_Data.m_ClearCount;
				}
				// Compares the total clear count across all score entries.
				if (_unLockValue <= sum) ret = true;
				break;
		}				

		return ret;
	}
}
