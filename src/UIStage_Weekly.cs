/*
 * Drives the weekly stage screen: tabs pick one of today's knight codes, arrow buttons step the
 * level up to the weekly maximum, and DrawUI rebuilds the rewards, team and attack labels from
 * StageManager, KnightManager and the reward assets. Awake builds the reward grid and chooses the
 * starting tab from the stored weekly job type. OnStartUI then loads knightCodeList and calls
 * SetTabIndex, which must happen before DrawUI because DrawUI indexes that list with tabIndex.
 * Team slot 0 is fixed to the knight matching the stage's first job type, slots 1 and 2 are filled
 * by hand or automatically, and the start button shows only when all three slots hold usable
 * knights. A repeat-clear gauge fills in tenths of the guild's weekly clear count, and its reward
 * spends ten clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameAsset;
using TalvoLio;
using EvvafenStd;
using PacketModel;

public class UIStage_Weekly : MonoBehaviour {

	public Transform	set_stageInfo;
	private Transform	set_repeatClear;
	public GameObject	list_reward;
	public Transform	set_reward;
	public Transform    set_cha;

    UI_House script_UI_House;
	private	Transform	myTransform;
	private	int		    curLevel = 1;
	private	int		    curMaxLevel = 1;

    List<int>                 knightCodeList;
	List<AssetGameReward>	listRewardData = new List<AssetGameReward>();
	AssetStageData			stageAssetData;
	int		curAtk;
	int		selectKnightSlot;

	/// <summary>
	/// Builds five reward rows of five buttons. Each button's ButtonHelper index is i*10+k+1, which
	/// OpenPopupUI decodes back into a row and a code slot.
	/// </summary>
	void Awake ()
    {
		myTransform = this.transform;
		set_repeatClear = set_cha.Find("set_repeatClear");
        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();

		for (int i=0; i<5; i++)
        {
			Transform group = NGUITools.AddChild(set_reward.gameObject, list_reward).transform;
			group.localPosition	= GameManager.Instance.SetIconArrayPosY( 5, i, 66 );
			for (int k=0; k<5; k++)
            {
				group.GetChild(k).GetComponent<ButtonHelper>().index = i*10+k+1;
				EventDelegate.Add(group.GetChild(k).GetComponent<UIButton>().onClick, OpenPopupUI);
			}

            // Every second row hides its background, giving alternating row shading.
            if (i % 2 == 1)
            {
                group.Find("bg").gameObject.SetActive(false);
            }
		}

        // Selects the tab whose knight code equals the stored weekly job type. If nothing matches,
        // tabIndex stays 0.
        List<int> knightCodeList = StageManager.Instance.GetTodayWeeklyData().knightCodeList;
        for (int i = 0; i < knightCodeList.Count; i++)
        {
            if (StageManager.Instance.m_weeklyJobType == knightCodeList[i])
            {
                tabIndex = i;
                break;
            }
        }
	}

	// 스테이지 돌입
	public void StageStart() {

		// A weekly count of zero or less stops the stage from being entered.
		if ((int)GuildManager.Instance.GetData().weeklyCount <= 0)
        {
            GameManager.Instance.SimpleError("errorMsg_018");
            return;
		}

		StageManager.Instance.SetStageMode(12, stageAssetData);
	}

	public void WeeklyRepeatReward(int _chapterNum) {

		// Needs at least ten stored clears. The count is lowered by ten before the packet is
		// built, so resultStr1 carries the remainder; for example, 13 clears leaves "3".
		if ((int)GuildManager.Instance.GetData().weeklyClearCount >= 10)
        {
			CUserRewardPacket packet = new CUserRewardPacket( 52, true, true);
			//보상
			packet.AddReward( 99, 650001002L, 1, 0, "");

            GuildManager.Instance.GetData().AddWeeklyClearCount(-10);
            packet.resultStr1 = ((int)GuildManager.Instance.GetData().weeklyClearCount).ToString();

			// The gauge refresh is registered both as the reward manager's callback action and as
			// the Create callback, so the gauge redraws from the reduced count.
			RewardManager.Instance.SetCallbackAction( RefrshRepeatGauge );
			RewardManager.Instance.Create( packet, RefrshRepeatGauge );
		}
		else
        {
		}
	}

    /// <summary>
    /// Sets the bar to clears/10, so 7 clears gives 0.7. Below ten clears the reward button's
    /// animation stops and its rotation and scale are reset, so it rests in its neutral pose. At
    /// ten or more the animation plays.
    /// </summary>
    void RefrshRepeatGauge()
    {
        int wCount = (int)GuildManager.Instance.GetData().weeklyClearCount;
        set_repeatClear.GetChild(0).GetComponent<UIProgressBar>().value = (float)wCount / 10f;

        Animation myAni = set_repeatClear.Find("bt_reward").GetChild(0).animation;
        if (wCount < 10)
        {
            myAni.Stop();
            myAni.transform.rotation = Quaternion.identity;
            myAni.transform.localScale = Vector3.one;
        }
        else
        {
            myAni.Play();
        }
    }

	void DrawUI() {
        RefrshRepeatGauge();

        // curAtk is reset here because the team loop below adds each usable knight's attack to it.
        curAtk = 0;
        curMaxLevel = StageManager.Instance.GetWeeklyMaxLevel();
        // The level is clamped against a freshly read maximum, so a smaller maximum after a tab
        // change pulls curLevel down before the stage asset is fetched.
        curLevel = Mathf.Clamp(curLevel, 1, curMaxLevel);
        StageManager.Instance.SetWeeklyLevel(curLevel);
        stageAssetData = StageManager.Instance.GetWeekelyStageAsset();

        // With no stage asset the method returns before the rewards, team and attack labels are
        // touched, so they keep whatever they showed before.
        if (stageAssetData == null)
        {
            return;
        }

        AssetManager.Instance.GameReward.FindRewardList(stageAssetData._rewardCode, out listRewardData);
        set_stageInfo.Find("txt_lv").GetComponent<UILabel>().text = curLevel.ToString() + "[sub]/" + StageManager.Instance.GetWeeklyMaxLevel().ToString() + "[/sub]";
        set_stageInfo.Find("img").GetComponent<UISprite>().spriteName = "chaList_" + knightCodeList[tabIndex];

        for (int i=0; i<5; i++)
        {
            // Only the rows that have reward data stay visible, up to five.
            set_reward.GetChild(i).gameObject.SetActive(i < listRewardData.Count);
        }

        //보상 확률계산.
        if (0 < listRewardData.Count)
        {
            float[] prob = new float[5];
            // Each level above 1 adds 10% to the higher reward tiers. At level 3 the multiplier is
            // 1.2, so an equip rate of 5 with a level-up rate of 1 gives 6.
            float levelupRate = 1.0f + 0.1f *(curLevel -1);
            prob[1] = StageManager.Instance.m_weeklyEquipItemRate2 *StageManager.Instance.m_weeklyLevelupRate *levelupRate;
            prob[2] = StageManager.Instance.m_weeklyEquipItemRate3 *StageManager.Instance.m_weeklyLevelupRate *levelupRate;
            prob[3] = StageManager.Instance.m_weeklyEquipItemRate4 *StageManager.Instance.m_weeklyLevelupRate *levelupRate;
            prob[4] = StageManager.Instance.m_weeklyEquipItemRate5 *StageManager.Instance.m_weeklyLevelupRate *levelupRate;

            // The first tier takes whatever is left of 100%, clamped to 0–100. If tiers 2 to 5 add
            // up to 30, tier 1 shows 70.
            prob[0] = 100 - (prob[1] + prob[2] + prob[3] + prob[4]);
            prob[0] = Mathf.Clamp(prob[0], 0, 100);

            for (int i=0; i<listRewardData.Count; i++)
            {
                Transform group = set_reward.GetChild(i);
                // Rounding to one decimal happens only for display, so the shown percentages may
                // not add up to exactly 100.
                prob[i] = (float)System.Math.Round(prob[i], 1); // 소숫점 첫째자리까지 반올림.

                string txt = "[c][ffff00]" +prob[i].ToString() +"[/c][-]%";
                Transform set_rate = group.Find("txt_rate");
                set_rate.GetComponent<UILabel>().text = txt;
                set_rate.animation.Play();

                int[] codes = new int[5];
                codes[0] = listRewardData[i]._code1;
                codes[1] = listRewardData[i]._code2;
                codes[2] = listRewardData[i]._code3;
                codes[3] = listRewardData[i]._code4;
                codes[4] = listRewardData[i]._code5;
                
                for (int k=0; k<5; k++)
                {
                    // A code of 0 marks an empty slot. Its button is hidden and keeps its old
                    // sprites.
                    group.GetChild(k).gameObject.SetActive(0 != codes[k]);
                    if (0 != codes[k])
                    {
                        group.GetChild(k).GetChild(0).GetComponent<UISprite>().spriteName = RewardManager.Instance.GetIconName(listRewardData[i]._rewardType, codes[k]);
	                    group.GetChild(k).GetChild(1).GetComponent<UISprite>().spriteName = "star_circle_" +RewardManager.Instance.GetGrade(listRewardData[i]._rewardType, codes[k]).ToString();
                    }
                }

            }//for
        }

        // If a knight with the stage's required job exists and is not in a raid, it is forced into
        // slot 0 and removed from slots 1 and 2, so it cannot appear twice.
        var player = KnightManager.Instance.FindJob((short)stageAssetData._jobType1);
        if (player != null && !player.GetEnterRaid())
        {
            KnightManager.Instance.SetWeeklyTeamPlayer(0, player);
            for (int i = 1; i<3; i++)
            {
                if (KnightManager.Instance.GetWeeklyTeamPlayer(i) == player)
                {
                    KnightManager.Instance.SetWeeklyTeamPlayer(i, null);
                }
            }

            myTransform.Find("txt_info").GetComponent<UILabel>().text = Localization.Get("errorMsg_014");
        }
        else
        {
            // Otherwise slot 0 is cleared, and the info label shows the errorMsg_050 format with
            // the required knight's localized name.
            KnightManager.Instance.SetWeeklyTeamPlayer(0, null);
            AssetKnightData knight = AssetManager.Instance.KnightList.FindJob((short)stageAssetData._jobType1);
	        string knightName = string.Format(Localization.Get("errorMsg_050"), Localization.Get("knight_name_" +knight._job));
	        myTransform.Find("txt_info").GetComponent<UILabel>().text = knightName;
        }


		int	count = 0;
        bool firstKnightStatus = false;
		// Walks the three weekly slots. Slots with a knight not in a raid get a portrait and a
		// team mark, and they add to the count and to curAtk. All other slots are drawn empty.
		for (int i=0; i<3; i++) {

			KnightPlayer	tmpPlayer = KnightManager.Instance.GetWeeklyTeamPlayer(i);
			Transform	group = set_cha.GetChild(i);

			if (tmpPlayer != null && !tmpPlayer.GetEnterRaid())
            {
				GameManager.Instance.SetPortrait(tmpPlayer, group.GetChild(0), group.GetChild(1), group.GetChild(2));
                group.GetChild(2).gameObject.SetActive(true);

                script_UI_House.AddTeamMark(i, tmpPlayer);

				count++;
				curAtk += KnightManager.Instance.AttackPointUI(tmpPlayer);

                if (i == 0)
                {
                    firstKnightStatus = true;
                }
			}
			else
            {
                GameManager.Instance.SetPortrait(null, group.GetChild(0), group.GetChild(1), group.GetChild(2));
				group.GetChild(2).gameObject.SetActive(false);

                script_UI_House.AddTeamMark(i, null);
			}
		}

		// Below three usable knights, HideStartButton swaps the start button for the info label.
		// Auto select is offered only when slot 0 is filled, because the auto fill only fills
		// slots 1 and 2.
		if (count < 3)
        {
			HideStartButton(true);

            if (KnightManager.Instance.GetWeeklyTeamPlayer(0) != null)
            {
                myTransform.Find("set_autoSelect").gameObject.SetActive(true);
            }
            else
            {
                myTransform.Find("set_autoSelect").gameObject.SetActive(false);
            }
		}
		else
        {
			HideStartButton(false);
            myTransform.Find("set_autoSelect").gameObject.SetActive(false);
		}

        if (!firstKnightStatus)
        {
        }

		//필요 전투력 등록
		int requireAtk = (int)(StageManager.Instance.GetRequireAttackPoint(curLevel*6, 50) *1.6f);
		var requireAtkLabel = set_stageInfo.Find("requireAtkLevel").GetChild(0).GetComponent<UILabel>();
		var currentAtkLabel = set_stageInfo.Find("requireAtkLevel").GetChild(1).GetComponent<UILabel>();

		requireAtkLabel.text = requireAtk.ToString();
		currentAtkLabel.text = "( " +Localization.Get("current") +"  " +curAtk.ToString() +" )";
	}

    /// <summary>
    /// Clamps the level and stores it in StageManager, then redraws. DrawUI repeats the clamp
    /// against a freshly read maximum.
    /// </summary>
    public void SetStage()
    {
        curLevel = Mathf.Clamp(curLevel, 1, curMaxLevel);
        StageManager.Instance.SetWeeklyLevel(curLevel);
        DrawUI();
    }

    /// <summary>
    /// Steps stay within 1..curMaxLevel. At either end the button does nothing.
    /// </summary>
    public void ChapterNext()
    {
        if (curLevel < curMaxLevel)
        {
            curLevel++;
            SetStage();
        }
    }

    public void ChapterPrev()
    {
        if (curLevel > 1)
        {
            curLevel--;
            SetStage();
        }
    }

    /// <summary>
    /// Opening the knight list hides the auto-select panel, and closing the list shows it again.
    /// </summary>
    void ShowKnightList(bool _on)
    {
        script_UI_House.ShowKnightList(_on);

        myTransform.Find("set_autoSelect").gameObject.SetActive(!_on);
    }

    /// <summary>
    /// Slot 0 is reserved for the stage's required knight, so picking it is refused. For slots 1
    /// and 2 the chosen slot is remembered for SelectKnightConfirm, and the start button is hidden
    /// while the list is open.
    /// </summary>
    public void SelectKnight()
    {
        selectKnightSlot = UIButton.current.GetComponent<ButtonHelper>().index;
        if (selectKnightSlot == 0)
        {
            GameManager.Instance.SimpleError("error_fixedKnight");
            return;
        }

        HideStartButton(true);
        selectKnightSlot = UIButton.current.GetComponent<ButtonHelper>().index;
        ShowKnightList(true);
    }

    /// <summary>
    /// For slots 1 and 2, takes the first knight in ltKnightPlayer order that is not in slot 0, is
    /// not in a raid, and was not just placed in slot 1. With A in slot 0, B and C fill slots 1 and
    /// 2. When no other candidate is found, that slot keeps its previous occupant.
    /// </summary>
    public void SelectKnightAuto()
    {
        KnightPlayer otherPlayer = null;
        for (int k=1; k<3; k++)
        {
            int knightCount = KnightManager.Instance.GetCount();
            for (int i = 0; i < knightCount; i++)
            {
                var iPlayer = KnightManager.Instance.ltKnightPlayer[i];

                if (iPlayer == KnightManager.Instance.GetWeeklyTeamPlayer(0))
                {
                    continue;
                }

                if (iPlayer.GetEnterRaid())
                {
                    continue;
                }

                if (iPlayer != otherPlayer)
                {
                    KnightManager.Instance.SetWeeklyTeamPlayer(k, iPlayer);
                    otherPlayer = iPlayer;
                    break;
                }
            }
        }

        ShowKnightList(false);
        DrawUI();
    }

    public void SelectKnightConfirm(KnightPlayer _player)
    {
        // The list is closed before validation, so a rejected pick still returns to the stage
        // view.
        ShowKnightList(false);

        if (_player == null)
            return;

        if (_player.GetEnterRaid())
        {
	        GameManager.Instance.SimpleError("noticeMsg_1");
            return;
        }

        if (_player == KnightManager.Instance.GetWeeklyTeamPlayer(0))
        {
            GameManager.Instance.SimpleError("error_fixedKnight");
            return;
        }

        // Choosing the knight that already sits in the selected slot empties that slot.
        if (_player == KnightManager.Instance.GetWeeklyTeamPlayer(selectKnightSlot))
        {
            KnightManager.Instance.SetWeeklyTeamPlayer(selectKnightSlot, null);
        }
        else
        {
            // Otherwise the knight is first removed from any other slot, then placed in the
            // selected one, so each knight holds at most one slot.
            for (int i = 1; i < 3; i++)
            {
                if (KnightManager.Instance.GetWeeklyTeamPlayer(i) == _player)
                {
                    KnightManager.Instance.SetWeeklyTeamPlayer(i, null);
                }
            }

            KnightManager.Instance.SetWeeklyTeamPlayer(selectKnightSlot, _player);
        }

        DrawUI();
    }

    /// <summary>
    /// The start button and the info label are always shown opposite to each other.
    /// </summary>
    void HideStartButton(bool _on)
    {
        myTransform.Find("bt_stageStart").gameObject.SetActive(!_on);
        myTransform.Find("txt_info").gameObject.SetActive(_on);
    }

	#region TabFunc
	//------------------------------------------------------------------------------

    int tabIndex;
    public Transform tabs;

    /// <summary>
    /// Turns on background pattern 1, loads today's knight codes, and applies the current tab,
    /// which redraws the screen.
    /// </summary>
    void OnStartUI()
    {
        script_UI_House.SetBg_pattern(true, 1);

        knightCodeList = StageManager.Instance.GetTodayWeeklyData().knightCodeList;
        SetTabIndex(tabIndex);
    }

    /// <summary>
    /// Turns off the background pattern and restores the team marks to the normal game team,
    /// replacing the weekly ones.
    /// </summary>
    void OnCloseUI()
    {
        script_UI_House.SetBg_pattern(false, 1);

        for (int i = 0; i < 3; i++)
        {
            KnightPlayer tmpPlayer = KnightManager.Instance.GetGameTeamPlayer(i);
            script_UI_House.AddTeamMark(i, tmpPlayer);
        }
    }

    public void SetTab()
    {
        tabIndex = UIButton.current.GetComponent<ButtonHelper>().index;
        SetTabIndex(tabIndex);
    }

    public void SetTabIndex(int _index)
    {
        var knights = StageManager.Instance.GetTodayWeeklyData().knightCodeList;
        // The index is clamped to today's knight list, and the weekly job type is set from it
        // before the level and max level are read below.
        _index = Mathf.Clamp(_index, 0, knights.Count-1);

        StageManager.Instance.SetWeeklyJobType(knightCodeList[_index]);

        // Up to four tabs are shown, one per knight code, and extra tabs are hidden. The selected
        // tab uses bg_tab2, is raised 14 units and gets higher depths so it draws above the
        // others.
        for (int i = 0; i < 4; i++ )
        {
            var tabTransform = tabs.GetChild(i);
            if (i < knightCodeList.Count)
            {
                tabTransform.gameObject.SetActive(true);
                var bg = tabTransform.GetChild(0);
                bg.GetChild(0).GetComponent<UISprite>().spriteName = "cha_thumbnail" + knightCodeList[i];

                if (i == _index)
                {
                    bg.GetComponent<UISprite>().spriteName = "bg_tab2";
                    bg.GetComponent<UISprite>().depth = 12;
                    bg.GetChild(0).GetComponent<UISprite>().depth = 13;
                    bg.localPosition = Vector3.up * 14;
                }
                else
                {
                    bg.GetComponent<UISprite>().spriteName = "bg_tab3";
                    bg.GetComponent<UISprite>().depth = 0;
                    bg.GetChild(0).GetComponent<UISprite>().depth = 1;
                    bg.localPosition = Vector3.zero;
                }
            }
            else
            {
                tabTransform.gameObject.SetActive(false);
            }
        }

        // The level comes from StageManager's stored weekly level, and DrawUI clamps it.
        curMaxLevel = StageManager.Instance.GetWeeklyMaxLevel();
        curLevel = StageManager.Instance.m_weeklyLevel;
        DrawUI();
    }

	public void OpenPopupUI()
    {
		int index = UIButton.current.GetComponent<ButtonHelper>().index;

		// Decodes the Awake button index. For example, 23 means row 2 and _code3. Rows past the
		// loaded rewards are ignored.
		int listIndex = (int)(index/10);
		if (listIndex >= listRewardData.Count)
			return;
		index = index%10;
		int _equipcode = 0;
		switch (index) {
		case 1 :
			_equipcode = listRewardData[listIndex]._code1;
			break;
		case 2 :
			_equipcode = listRewardData[listIndex]._code2;
			break;
		case 3 :
			_equipcode = listRewardData[listIndex]._code3;
			break;
		case 4 :
			_equipcode = listRewardData[listIndex]._code4;
			break;
		case 5 :
			_equipcode = listRewardData[listIndex]._code5;
			break;
		}

		AssetEquipData assetData = AssetManager.Instance.EquipList.FindCode(_equipcode);
		// Nothing opens unless the code resolves to an equipment asset. Empty or unmatched codes
		// return here.
		if (assetData == null)
			return;

		script_UI_House.UIOn_PopDetail();
		UI_PopupDetail script_popupUI = UI_Control.Instance.GetUIObj(eGUISetID.Popup_Detail).GetComponent<UI_PopupDetail>();
		script_popupUI.SetPos(new Vector3(120, -80, 0)); //팝업 창 위치
		script_popupUI.SetSize(430, 360);

		string itemName = Localization.Get(AssetManager.Instance.EquipList.FindName(_equipcode)) + "[sup] " + Localization.Get("item_Rarity"+ assetData._rarity) + "[/sup]";
		script_popupUI.SetIconImg(true, assetData._resName, assetData._grade, 0, assetData._rarity );

		int _idx = 0;

		// 카드 능력치
		List<AssetAbilityData>	abilList = new List<AssetAbilityData>();
		if (assetData._abilCode1 != 0 )
			abilList.Add(AssetManager.Instance.AbilityList.FindCode(assetData._abilCode1));

		if (assetData._abilCode2 != 0 )
			abilList.Add(AssetManager.Instance.AbilityList.FindCode(assetData._abilCode2));

		if (assetData._abilCode3 != 0 )
			abilList.Add(AssetManager.Instance.AbilityList.FindCode(assetData._abilCode3));

		if (assetData._abilCode4 != 0 )
			abilList.Add(AssetManager.Instance.AbilityList.FindCode(assetData._abilCode4));

		// Each ability value is scaled by the rarity factor and rounded to one decimal. For
		// example, a value of 10 with a factor of 1.5 shows 15.
		for (int i=0; i<abilList.Count; i++)
        {
			float abilValue = abilList[i]._value * BALANCE.RarityValue(assetData._rarity);
			string abilname = string.Format(Localization.Get(abilList[i]._name), "[c][0066ff]"+ System.Math.Round(abilValue, 1) + "[-][/c]");

			script_popupUI.SetAbilityText(_idx, true, abilname);
			_idx ++;
		}

		int sexType = assetData._sexType;
		int jobType = assetData._jobType;

        KnightPlayer knightPlayer = KnightManager.Instance.selectPlayer;

        string classRecommend = string.Empty;
        // A job type above 0 takes precedence over sex type. A sex type of -1 with no job gives an
        // empty recommendation.
        if (0 < jobType)
        {
            classRecommend = "(" +string.Format(Localization.Get("errorMsg_011"), Localization.Get("knight_name_" +assetData._jobType)) +")";
        }
        else if (sexType != -1)
        {
            classRecommend = "(" +string.Format(Localization.Get("errorMsg_011"), Localization.Get("Sex"+ sexType)) +")";
        }

		script_popupUI.SetTitle(true, itemName);
		script_popupUI.SetInfo(true, "\n[c][0000ff]"+classRecommend+"[-][/c]", new Vector3(0, 94, 0));
	}
	#endregion
}
