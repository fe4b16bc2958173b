/*
 * Runs the guild reward window, which has two tabs. Tab 0 shows guild level, experience and the
 * rewards of a browsable next level. Tab 1 shows VIP progress and the benefits of a browsable VIP
 * level. Awake builds twelve building icons from the bt_skill prefab into the skill list slots and
 * hooks their clicks. OnStartGuildUI sets everything up in order: stats first (which load
 * curLevel), then the VIP selection, the skill list, the cleared info panel, and finally tab 0.
 * Clicking a building icon stores its build data and index, then fills the info panel;
 * GetBuildLevelUPCost reads that stored build data.
 */
using UnityEngine;

using EvvafenStd;
using TalvoLio;

public class UI_GuildLevelReward : MonoBehaviour
{
    /// <summary>
    /// Number of building slots; it matches the length of c_skill and the loop count in Awake.
    /// </summary>
    const int BUILDSPOT = 12;

    /// <summary>
    /// Index of the selected building icon; -1 means none, which makes OpenPopupUI close the detail
    /// popup.
    /// </summary>
    private int selectIndex = -1;

    /// <summary>
    /// VIP level browsed on tab 1, held within 1–15 by OnStartGuildUI, NextVip and PrevVip.
    /// </summary>
    private int selectVipLevel = 1;

    // private variable ------------------
    private int curLevel;
	private Transform myTransform;
	
	// [NGUIMAKER] 화면 상단 구조물들
	private Transform set_vip;
	private Transform set_guildStat;
	private Transform set_nextLV;
	private Transform set_skillList;
	private Transform set_skillInfo;


	// [NGUIMAKER] 구조물 수집품은 어레이로 관리
	private Transform[] c_skill = new Transform[12];


	// 미리 생성해둔 프리팹에 인덱스 명시
	public GameObject bt_skill;


	/// <summary>
	/// Build data of the last clicked icon; OpenPopupUI and GetBuildLevelUPCost both read it.
	/// </summary>
	HiBuildData _pBuildData;
    void Awake()
    {
		myTransform = base.transform;
		
		set_vip = myTransform.Find("set_vip");

		set_guildStat = myTransform.Find("bg_guild_info");	
        set_nextLV = set_guildStat.Find("set_nextLV");

        var _skillSet = myTransform.Find("set_skill");
        set_skillList = _skillSet.Find("skillList");
		set_skillInfo = _skillSet.Find("skillInfo");

        // 구조물 12개 만들고 인덱스 명시, 버튼과 기타 애니메이션을 연결한다.
		int _i = 0;
		// The i-th child of skillList receives the i-th icon, whose sprite is "build1" to
		// "build12". _i moves in step with i, so c_skill[i] matches slot i.
		for (int i = 0; i < 12; ++i)
		{
            GameObject child_ = null;

            // 스킬
			child_ = NGUITools.AddChild(set_skillList.GetChild(_i).gameObject, bt_skill);
			c_skill[_i] = child_.transform;
            c_skill[_i].GetChild(0).GetComponent<UISprite>().spriteName = "build" + (i + 1);

            EventDelegate.Add(c_skill[_i].GetComponent<UIButton>().onClick, OnClick_SkillIcon);
			_i++;
		}

        selectIndex = -1;
    }

	public void StartUI()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.StartUI(eGUISetID.GuildlReward);
	}
	public void CloseUI()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.GuildlReward);
	}

	// 길드보상 창을 초기화
	private void OnStartGuildUI()
	{
		// 1. 길드상태창
		ShowGuildStat();
		// ShowGuildStat must run before RefreshTabs(0) at the end, because RefreshLevelUI reads
		// the curLevel it sets.
		SetFlag();

		selectVipLevel = EvvafenStd.Singleton<GuildManager>.Instance.GetVIPLevel();

		selectVipLevel = Mathf.Clamp(selectVipLevel, 1, 15);

		// 2. 스킬리스트
		DrawSkillUI();
		
		// 4. 스킬클릭 후 확인창 
		set_skillInfo.GetChild(0).gameObject.SetActive(false);
		// Child 0 of skillInfo is the building detail panel and child 1 is its empty state;
		// OpenPopupUI swaps them.
		set_skillInfo.GetChild(1).gameObject.SetActive(true);
		
		// 5. 아이콘 포커스 해제
		GameManager.Instance.SelectMark_RoundBox(null);


		// Opens tab 0 with gauge refresh on, so a VIP gauge animation only starts once the VIP tab
		// is chosen.
		RefreshTabs(0, true);
	}

	// UI종료시 실행됨
	private void OnCloseGuildUI()
	{ 
	}

    public void SetFlag()
    {
        // The flag sprite name is "guild_flag" followed by the guild icon index, for example
        // "guild_flag3".
        string _tex = "guild_flag" + EvvafenStd.Singleton<GuildManager>.Instance.GetIconIndex() + "";
        var _flag = myTransform.Find("bt_flag/flag");

        _flag.GetComponent<UISprite>().spriteName = _tex;
    }

	// 1. 길드상태창
	private void ShowGuildStat()
	{
		curLevel = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel();
        var _guildName = this.transform.Find("txt_guildTitle");

        _guildName.GetComponent<UILabel>().text = EvvafenStd.Singleton<UserManager>.Instance.NickName;

        var _level_ = set_guildStat.Find("set_guildLV/num_LV");
		_level_.GetComponent<UILabel>().text = curLevel + "";

		// 경험치 게이지 값 출력
		set_guildStat.Find("exp_gauge").GetComponent<UIProgressBar>().value = EvvafenStd.Singleton<GuildManager>.Instance.GetExpGaugeValue();
		
		// 경험치 카운트 텍스트 변경
		set_guildStat.Find("exp_gauge/txt_count").GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetExpGaugeString();
	}

	public void SetTabs()
	{
		// Like other NGUI click handlers, this reads UIButton.current, so it must be called from a
		// tab button's onClick; the ButtonHelper index is the tab.
		int idx = UIButton.current.GetComponent<ButtonHelper>().index;
		RefreshTabs(idx, true);
	}

	public void RefreshTabs(int _index, bool _gaugeRefresh)
	{
		// Any index other than 0 shows the VIP tab.
		if(_index == 0)
		{
			set_vip.gameObject.SetActive(false);
			set_guildStat.gameObject.SetActive(true);
            RefreshLevelUI();
		}
		else 
		{
			set_vip.gameObject.SetActive(true);
			set_guildStat.gameObject.SetActive(false);

			ShowUI_VIP(_gaugeRefresh);
		}


		var tabs = myTransform.Find("tabs");
		
		// The chosen tab uses "bg_tab4" at height 50 in its resting place; the other uses
		// "bg_tab3" at height 42, moved down 3 units.
		for(int i=0; i<2; ++i)
		{
			var tab = tabs.GetChild(i).GetChild(0).GetComponent<UISprite>();
			if(i == _index)
			{
                //  on
				tab.spriteName = "bg_tab4";
                tab.height = 50;
                tab.transform.localPosition = Vector3.zero;
            }
			else
			{
				tab.spriteName = "bg_tab3";
                tab.height = 42;
                tab.transform.localPosition = Vector3.up * (-3.0F);
            }
		}
	}

	#region VIP Methods

	public void NextVip()
	{
		if(selectVipLevel < 15)
		{
			selectVipLevel++;
			// Passes false so that browsing levels updates only the text and not the gauge
			// animation.
			RefreshTabs(1, false);
		}
	}

	public void PrevVip()
	{
		if(selectVipLevel > 1)
		{
			selectVipLevel--;
			RefreshTabs(1, false);
		}
	}

	void ShowUI_VIP(bool _refreshGauge)
	{
		int vipLevel = EvvafenStd.Singleton<GuildManager>.Instance.GetVIPLevel();
        int vipPoint = EvvafenStd.Singleton<GuildManager>.Instance.GetVipPoint();

		// 현재 구간 포인트 커버 (ex/ 50, 75, 100점...)
		int costCurrent = HiGuildData.GetVIPCost(vipLevel);

		// 다음 구간 포인트						
		int costUP = HiGuildData.GetVIPCost(vipLevel + 1);

		// 다음 레벨이 Selector되어 있는 상태에서 선택레벨
		int costNext = HiGuildData.GetVIPCost (selectVipLevel);
		
		// Points earned inside the current VIP band; with band costs 50 and 75 and 60 points, this
		// is 10 of 25, a ratio of 0.4.
		int currentPoint = vipPoint - costCurrent; 

		// 1. 게이지 셋팅
		int needPoint = costUP - costCurrent; // 35 - 25 = 10
		if(_refreshGauge)
		{
			var gauge = set_vip.Find("vip_gauge");
			var _ratio = 1.0F;
			// At level 15 or above, both labels read "Max" and the ratio stays 1.
			if(vipLevel >= 15) // max 15
			{
				costUP = 0;
				gauge.Find("txt_count").GetComponent<UILabel>().text = Localization.Get("Max");
				set_vip.Find("txt_nextLvUp").GetComponent<UILabel>().text = Localization.Get("Max");
				set_vip.Find("txt_nextLvUp").GetChild(0).gameObject.SetActive(false);
			}
			else
			{
				gauge.Find("txt_count").GetComponent<UILabel>().text = (currentPoint + "/" + needPoint);
				set_vip.Find("txt_nextLvUp").GetChild(0).gameObject.SetActive(true);
				_ratio = ((float)currentPoint / (float)needPoint);
			}
		
			StartCoroutine(GameManager.Instance.GaugeAnimationRatio(gauge.GetComponent<UIProgressBar>(), 0, vipLevel + 2, _ratio, vipLevel, set_vip.Find("num_vipLv").GetComponent<UILabel>()));
		}


		// ############## 
		// ## 다음 레벨
		// ##############

		// 선택구간 포인트 - 현재 포인트 = 선택업하까지 남은 포인트량
		int remainPoint = costNext - vipPoint;

		// Points still needed for the selected level; if the selected cost is 100 and the guild
		// has 120, it gives -20 and the label shows "-".
		string str = string.Format(Localization.Get("vip condition"), remainPoint);
		
		if(remainPoint <= 0)
			str = "-";
		
		set_vip.Find("txt_nextLvUp").GetComponent<UILabel>().text = str;
		
		
		// ##################
		// ## 리스트 셋팅
		
		// 1. 체력
		int staminaMax = BALANCE.GetStageHeartMaxToVipLevel(selectVipLevel) - 30;
		// 2. pvp 횟수
		int pvpMax = BALANCE.GetPvpHeartMaxToVipLevel(selectVipLevel) - 9;
		// 3. 던전 횟수 
		int questMax = BALANCE.GetQuestMaxCount(selectVipLevel) - 5;
		
		string benefit1 = string.Format(Localization.Get("vip_benefit2"), staminaMax);
		string benefit2 = string.Format(Localization.Get("vip_benefit3"), pvpMax);
		string benefit3 = string.Format(Localization.Get("vip_benefit1"), questMax);
		string benefitInfo = string.Format(Localization.Get("vip_benefit4"), selectVipLevel);
		
		string benefit4 = "";
		string benefit5 = "";
		// Levels 2 and 3 each add one extra benefit line.
		if(selectVipLevel == 2)
		{
			benefit4 = "\n" + Localization.Get("vip_benefit5");
		}
		else if(selectVipLevel == 3)
		{
			benefit5 = "\n" + Localization.Get("vip_benefit6");
		}

		set_vip.Find("set_benefit/txt_title").GetComponent<UILabel>().text = string.Format(Localization.Get("vip_benefitInfo"), selectVipLevel);
		set_vip.Find("set_benefit/txt_benefit").GetComponent<UILabel>().text = benefit1 + "\n" + benefit2 + "\n" + benefit3 + "\n" + benefitInfo + benefit4 +benefit5;
	}
	#endregion

	#region NextLevel Methods

	public void Level_Next()
	{
		if(curLevel < 99)
			curLevel++;

		RefreshLevelUI();
	}
	
	public void Level_Prev()
	{
		// curLevel can fall to 0 here, but RefreshLevelUI clamps it back to 1.
		if(curLevel > 0)
			curLevel--;

		RefreshLevelUI();
	}
	
	private void RefreshLevelUI()
	{
        curLevel = Mathf.Clamp(curLevel, 1, 99);
		if(curLevel < 100)
			set_nextLV.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("Next Level Reward") + " ( Lv." + (curLevel + 1) + " )";
		else
			set_nextLV.Find("txt_title").GetComponent<UILabel>().text = Localization.Get("Max");

		// The reward entry is looked up at curLevel, while the title above names level curLevel +
		// 1. Empty entries leave the slots as they were.
		GameAsset.AssetGuildReward _asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.GuildReward[curLevel];
		if(_asset == null)
			return;
		
		int buttonNum = 0;
		
		var items = new Transform[4];
		for(int i=0; i<4; ++i)
		{
			items[i] = set_nextLV.GetChild(0).GetChild(i);
		}
		
		// Slot 0 is a building, 1 gold, 2 cash and 3 an item; each one is shown only when its
		// reward is present, and buttonNum counts them.
		if(_asset._buildCode != eBuildInfoType.NONE && _asset._buildLevel > 0)
		{			
			items[0].gameObject.SetActive(true);

            var _id = EvvafenStd.Singleton<BuildManager>.Instance.FindCode(_asset._buildCode).m_Assset.ID;
            string str = Localization.Get("build_name" + _id);

            items[0].Find("img_item").GetComponent<UISprite>().spriteName = "build" + _id;
			items[0].Find("icon_grade").GetComponent<UISprite>().spriteName = "star_circle_"+_asset._buildLevel;

			buttonNum++;
		}
		else items[0].gameObject.SetActive(false);
		
		if(_asset._rewardGold > 0)
		{
			items[1].gameObject.SetActive(true);
			items[1].Find("txt_count").GetComponent<UILabel>().text = _asset._rewardGold.ToString();
			buttonNum++;
		}
		else items[1].gameObject.SetActive(false);

		if(_asset._rewardCash > 0)
		{
			items[2].gameObject.SetActive(true);
			items[2].Find("txt_count").GetComponent<UILabel>().text = _asset._rewardCash.ToString();
			buttonNum++;
		}
		else items[2].gameObject.SetActive(false);		
		
		// 보상 아이템
		if(_asset._rewardItemType != 0)
		{
			items[3].gameObject.SetActive(true);
			
			int itemType = _asset._rewardItemType;	
			int code = _asset._rewardCode;
			string _IconName = EvvafenStd.Singleton<RewardManager>.Instance.GetIconName (itemType, code);
			int _grade = EvvafenStd.Singleton<RewardManager>.Instance.GetGrade (itemType, code);

			items[3].Find("img_item").GetComponent<UISprite>().spriteName = _IconName;
			
			items[3].Find("icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + _grade;
			
			buttonNum++;
		}
		else items[3].gameObject.SetActive(false);
		
		int _j = 0;
		for(int i=0; i<4; ++i)
		{
			// activeInHierarchy counts an item only if its parents are active too; RefreshTabs
			// turns set_guildStat on before calling this. Visible items are spread by
			// SetIconArrayPosX with 100-unit spacing.
			if(items[i].gameObject.activeInHierarchy)
			{
				items[i].localPosition = GameManager.Instance.SetIconArrayPosX(buttonNum, _j, 100);
				_j++;
			}
		}
	}

#endregion

#region Draw Skill Methods

    // // [구조물 관리 methods]
    public void DrawSkillUI()
	{
		for (var i = 0; i < BUILDSPOT; i++) 
		{
			// Each slot's TweenPosition is rewound and replayed, so the icons animate in every
			// time the window opens.
			var _t = set_skillList.GetChild(i).GetComponent<TweenPosition>();
			_t.ResetToBeginning();
			_t.PlayForward();
		}

		SetSkillLevel();
	}

	void SetSkillLevel()
	{
		int _i=0;
		for(int i = 0; i < BUILDSPOT; ++i)
		{
			if(c_skill[_i] != null)
			{
				// A building level above 0 shows the star sprite "star_line_" plus the level;
				// level 0 hides the stars.
				var _level_ = EvvafenStd.Singleton<BuildManager>.Instance.GetBuildLevel(i);
				if(_level_ > 0)
				{
					c_skill[_i].GetChild(1).gameObject.SetActive(true);
					c_skill[_i].GetChild(1).GetComponent<UISprite>().spriteName = "star_line_"+_level_;
				}
				else					
					c_skill[_i].GetChild(1).gameObject.SetActive(false);
			}
			_i++;
		}
	}

	public void UIOn_Flag()
	{
		GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_Flag();
	}

	// 스킬을 클릭했을때
	void OnClick_SkillIcon()
	{
		// 그룹의 자식인 오브젝트중 클릭한 오브젝트의 인덱스를 검색한다.		
		var item = UIButton.current.transform;
		int _idx = 0;
		for (int i = 0; i < BUILDSPOT; ++i)
		{
			// Finds the clicked icon's slot by matching it against c_skill; _idx and i stay equal,
			// so i is the building index. If no build data exists, the selection is left
			// unchanged.
			if (item == c_skill[_idx])
			{
				_pBuildData = EvvafenStd.Singleton<BuildManager>.Instance.FindIndex(i);
				if(_pBuildData == null)
					return;

				selectIndex = i;

				// 아이콘 배경 선택 표시
				var bg = item.Find("bg").GetComponent<UISprite>();
				GameManager.Instance.SelectMark_RoundBox(bg);

				OpenPopupUI();
				break;
			}
			_idx++;
		}
	}

	// 스킬팝업창 오픈을 처리한다.
	void OpenPopupUI()
	{
		// 스킬포커스 선택이 없을때
		if (selectIndex == -1)
		{
			// 닫아준다.
            EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
			return;
		}

		set_skillInfo.GetChild(0).gameObject.SetActive(true);
		set_skillInfo.GetChild(1).gameObject.SetActive(false);
		
		// The sprite uses the same "build" + (index + 1) naming as Awake.
		set_skillInfo.GetChild(0).Find("img_item").GetComponent<UISprite>().spriteName = "build" + (selectIndex + 1);
		
		// The display name comes from the ID of the building found by the selected build's code.
		var _id = EvvafenStd.Singleton<BuildManager>.Instance.FindCode(_pBuildData.m_Assset._code).m_Assset.ID;
		string _name = Localization.Get("build_name" + _id);

		set_skillInfo.GetChild(0).Find("txt_title").GetComponent<UILabel>().text = _name;
		
		set_skillInfo.GetChild(0).Find("txt_reward_info").GetComponent<UILabel>().text = Localization.Get("build_info" + _pBuildData.m_Assset.ID);
	}

	int GetBuildLevelUPCost()
	{
		// Cost grows with the current level: an upgrade cost of 200 at level 2 gives 200 × 3 =
		// 600.
		return _pBuildData.m_Assset._upgradeCost * ((int)_pBuildData.m_Data.m_level+1);
	}
#endregion
}
