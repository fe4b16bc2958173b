/*
 * Drives the explore screen's stage picker: it reads the saved world, chapter and stage, draws
 * stage slots, enemy icons, the required attack level and star totals, and starts a single or
 * repeated stage run. DrawUI is the central redraw; stage taps, chapter arrows and opening the
 * screen change curWorld, curChapter or curStage and then call it. SetChapterIcon runs alongside
 * as a coroutine that slides the stage panel and swaps the boss model, guarded by chapterMove. The
 * two reward paths build a CUserRewardPacket and hand it to RewardManager, whose callbacks refresh
 * the star and repeat-clear widgets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PacketModel;
using PrinoNia;

using GameAsset;
using TalvoLio;
using EvvafenStd;

public class UIStage_Explore : MonoBehaviour 
{
	// current
	Transform set_stageInfo, set_stage, set_repeatClear, set_stageStart; 
    UI_House script_UI_House;

	/// <summary>
	/// Zero-based index of the highest cleared stage in the current world; it is -1 until DrawUI
	/// finds a cleared stage, and it keeps its last value when the score lookup returns no stage.
	/// </summary>
	int high_stage_index = -1;
	/// <summary>
	/// Chapter and stage are 1-based: DrawUI uses curStage-1 as a slot child index and
	/// (curChapter-1)*GetMaxStage() as the first stage index of a chapter.
	/// </summary>
	int curChapter = 1;
	int curStage = 1;
	int curWorld = 1;

	Transform panel = null;
	Transform ef_stage;
	
	/// <summary>
	/// Set by the cancel button and read once per frame by the countdown coroutine, which clears it
	/// again when it reacts.
	/// </summary>
	bool cancelRepeatReady = false;
	Transform set_repeatPlay = null;
	/// <summary>
	/// The stage chosen by the last DrawUI; both start paths pass it to StageManager, so DrawUI
	/// must have run first.
	/// </summary>
	AssetStageData stageAssetData = null;
	/// <summary>
	/// Boss model for the shown chapter; SetChapterIcon and OnCloseUI destroy it before a new one
	/// is loaded or the screen closes.
	/// </summary>
	Transform boss = null;
	/// <summary>
	/// Guards SetChapterIcon: while one call is sliding the panel, later calls exit at once.
	/// </summary>
	bool chapterMove = false;


	// functions start

	void Awake()
	{
		Transform myTransform = this.transform;
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		
		set_stageInfo = myTransform.Find("set_stageInfo");
		set_stage = myTransform.Find("set_stage");
        ef_stage = set_stage.Find("ef");
		
		set_repeatClear = myTransform.Find("set_repeatClear");
		set_stageStart = myTransform.Find("set_stageStart");
		
		// The loop-play button shows only from guild level 10 upward; it is set once here, so a
		// level change while this object lives does not update it.
		if(GuildManager.Instance.GetLevel() < 10)
		{
			set_stageStart.Find("bt_loopPlay").gameObject.SetActive(false);
		}else{
			set_stageStart.Find("bt_loopPlay").gameObject.SetActive(true);
		}
	}

	public void StageStart_Repeat()
	{
		// Repeat play needs VIP level 2 and at least three team members; each failed check shows a
		// toast and starts nothing.
		if (GuildManager.Instance.GetVIPLevel() < 2) 
		{
			string _msg = string.Format(Localization.Get("need_vipLv"), 2);
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, _msg);
			return;
		}

		int gameteamKnightCount = KnightManager.Instance.GetGameTeamCount();
		if(gameteamKnightCount < 3)
		{
			string msg = Localization.Get("errorMsg_007");
			GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.TOAST, msg);
			return;
		}

        StartCoroutine(StageStart_RepeatReady());
	}


	public void UIOn_World()
	{
		script_UI_House.UIOn_World();
	}

	public void CancelRepeatReady()
	{
		cancelRepeatReady = true;
	}

	IEnumerator StageStart_RepeatReady()
    {
		// The repeat overlay is loaded on first use and then reused, so the cancel handler is
		// added only once.
		if(set_repeatPlay == null)
		{
			GameObject pack_ui = GameObject.FindWithTag("pack_ui");
			set_repeatPlay = GameManager.Instance.ResourcesLoadGUI(pack_ui, @"ui/set_repeatPlay");
			EventDelegate.Add(set_repeatPlay.Find("bt_cancel").GetComponent<UIButton>().onClick, CancelRepeatReady);
		}
		set_repeatPlay.gameObject.SetActive(true);
		UILabel num_count = set_repeatPlay.Find("num_count").GetComponent<UILabel>();
		
		float delay = 3.0f;
		
		// Three-second countdown. The label shows (int)delay+1, so with 2.4 seconds left it reads
		// 3, and with 0.3 left it reads 1.
		while (delay > 0.0f)
		{
			// Cancel is noticed at most one frame late; repeat mode is switched off and the flag
			// is reset so the next countdown is not cancelled at once.
			if( cancelRepeatReady )
			{
				cancelRepeatReady = false;
				set_repeatPlay.gameObject.SetActive(false);
				StageManager.Instance.SetRepeatMode(false);
                yield break;
			}
			
			delay -= Time.deltaTime;
			num_count.text = ( (int)delay+1 ).ToString();
			
			yield return null;
		}
		
		// Repeat mode is set before the stage is started, so the stage sees it already enabled.
		StageManager.Instance.SetRepeatMode(true);
        StageManager.Instance.SetStageMode(0, stageAssetData);
	}

	public void StageStart()
	{
        int gameteamKnightCount = KnightManager.Instance.GetGameTeamCount();
        if(gameteamKnightCount < 3)
        {
            string _msg = Localization.Get("errorMsg_007");
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, _msg);
            return;
        }

        // A normal start clears any repeat mode left from a previous repeat run.
        StageManager.Instance.SetRepeatMode(false);
        if(GameManager.Instance.GetTutorialIndex() == 2)
		{
			GameManager.Instance.CompleteTutorialIndex();
		}
        StageManager.Instance.SetStageMode(0, stageAssetData);
	}


    void DrawUI()
    {
        // A positive high stage id is turned into its list index; with no cleared stage the
        // previous high_stage_index is kept.
        int highStage = ScoreManager.Instance.GetHighStageId(curWorld);
        if(highStage > 0)
        {
            AssetStageData assetStage = AssetManager.Instance.StageList.FindID(highStage);
			high_stage_index = assetStage._index;
        }
        
		curStage = Mathf.Max(curStage, 1);
		curChapter = Mathf.Max(curChapter, 1);

		// Shows only the child panel for the current world (index curWorld-1) and remembers it in
		// panel, which later code and SetChapterIcon read.
		for(int i=0; i<2; i++)
        {
            Transform _panel = set_stage.GetChild(0).GetChild(i);
            if(i == curWorld-1)
            {
                panel = _panel;
				_panel.gameObject.SetActive(true);
            }else{
				_panel.gameObject.SetActive(false);
            }
        }

		stageAssetData = AssetManager.Instance.StageList.FindStage(curWorld, curChapter, curStage);
		int curStage_index = stageAssetData._index;
        
		// Saves the selected stage id under the "curStageId" prefs key.
		Crypto.SetPrefsInt("curStageId", stageAssetData.ID);

		Transform curPanel_stage = panel.GetChild(0);
        // nextIndex is the first uncleared stage. If the high index is 4, stage index 5 is
        // playable and index 6 is locked.
        int nextIndex = high_stage_index + 1;
        // A locked stage hides the start button behind the lock panel and turns off the selection
        // effect.
        if(nextIndex < curStage_index)
        {
			HideStartButton(true);

			ef_stage.gameObject.SetActive(false);
            if(GameManager.Instance.GetTutorialIndex() == 2)
			{
				script_UI_House.Mark_Tutorial(true, curPanel_stage.GetChild(0), Vector3.zero);
			}
		}else{
			HideStartButton(false);

			set_stageStart.Find("bt_stageStart/num_amount").GetComponent<UILabel>().text = stageAssetData._needHeart.ToString();
            
			ef_stage.gameObject.SetActive(true);
			ef_stage.GetChild(0).gameObject.SetActive(true);
			// The selection effect is moved under the chosen slot and centred; it is scaled larger
			// (70 against 50) when the stage number is 6.
			ef_stage.parent = curPanel_stage.GetChild(curStage-1);
			ef_stage.localPosition = Vector3.zero;
			if(stageAssetData._stageNum == 6)
			{
				ef_stage.GetChild(1).localScale = Vector3.one * 70.0f;
			}else{
				ef_stage.GetChild(1).localScale = Vector3.one * 50.0f;
			}
            
			if(GameManager.Instance.GetTutorialIndex() == 2)
			{
				script_UI_House.Mark_Tutorial(true, set_stageStart.Find("bt_stageStart"), Vector3.zero);
			}
		}
		
        int[] _mapCodes = new int[3];
        _mapCodes[0] = stageAssetData._mapCode1;
        _mapCodes[1] = stageAssetData._mapCode2;
        _mapCodes[2] = stageAssetData._mapCode3;

        int[] _mapIndex = new int[3];
        Transform stageIcon = set_stageInfo.GetChild(0);
        string mapName = string.Empty;
        // Only the first two map codes are read; each fills two enemy icons, so slots 0–3 of the
        // stage icon hold the monsters of map 1 then map 2.
        for(int i=0; i<2; i++)
        {
            AssetMapData assetMap = AssetManager.Instance.MapList.FindCode( _mapCodes[i] );
            _mapIndex[i] = assetMap._index;
            if(i==0) 
            {
				// The stage title uses the first map's resource name as a localization key,
				// prefixed by the 1-based stage index.
				mapName = assetMap._resName;
			}
			
            int _code1 = assetMap._monCode1;
            int _code2 = assetMap._monCode2;
            
            int _mon1_index = AssetManager.Instance.MonList.FindCode(_code1)._index;
            int _mon2_index = AssetManager.Instance.MonList.FindCode(_code2)._index;

            stageIcon.GetChild(i*2).GetComponent<UISprite>().spriteName = "enemy" + _mon1_index.ToString();
            stageIcon.GetChild(i*2+1).GetComponent<UISprite>().spriteName = "enemy" + _mon2_index.ToString();
        }

        set_stageInfo.GetChild(1).GetComponent<UILabel>().text = (curStage_index+1).ToString() + ". " + Localization.Get(mapName);

		//  AttributePoint
		int levelPoint = (int)(StageManager.Instance.GetRequireAttackPoint( (int)stageAssetData._level, 50) * 1.6f);
        // levelPoint is the required attack point for the stage level scaled by 1.6; requirePoint
        // holds the team's current total.
        int requirePoint = script_UI_House.GetTotalAtkPoint();

		UILabel num_levelpoint = set_stageInfo.Find("requireAtkLevel").GetChild(0).GetComponent<UILabel>();
		UILabel num_currentpoint = set_stageInfo.Find("requireAtkLevel").GetChild(1).GetComponent<UILabel>();

        num_levelpoint.text = levelPoint.ToString();
		num_currentpoint.text = "( " + Localization.Get("current") + "  " + requirePoint.ToString() + " )";

		// Colours the requirement by a ±10% band: with levelPoint 1000, a total above 1100 is
		// green, below 900 red, otherwise yellow.
		if (requirePoint > levelPoint*1.1f)
		{
			num_levelpoint.color = Color.green;
		}
		else if (requirePoint < levelPoint*0.9f)
		{
			num_levelpoint.color = Color.red;
		}
		else
		{
			num_levelpoint.color = Color.yellow;
		}
        
		int maxstage = GetMaxStage();
        // Stage indexes of a chapter are taken as consecutive: in world 1 (6 stages) chapter 2
        // covers indexes 6 to 11.
        int start_stageNum = (curChapter-1) * maxstage;
        int starCount = 0;
        for(int i=0; i<maxstage; i++)
        {
			int _curStage_index = i+start_stageNum;
			
			Transform _curStage = curPanel_stage.GetChild(i);
			UISprite _iconSprite = _curStage.GetChild(1).GetComponent<UISprite>();
            Transform _label = _curStage.GetChild(2);
			UISprite _bg = _curStage.GetChild(0).GetComponent<UISprite>();
			
			_label.GetComponent<UILabel>().text = curChapter.ToString() + " - " + (i+1).ToString();
			// Each slot shows the next stage as highlighted, later stages as locked, earlier
			// stages as cleared with their best stars; the sixth slot (i == 5) keeps its own
			// background.
			if(_curStage_index == nextIndex)
			{
				if(i!= 5)
				{
					_bg.SetDimensions(120,120);
					_bg.spriteName = @"gamemode3";
				}
                _iconSprite.spriteName = string.Empty;
			}else if(_curStage_index > nextIndex)
			{
				if(i!= 5)
				{
					_bg.SetDimensions(72,72);
					_bg.spriteName = @"icon_lock1";
				}
                _iconSprite.spriteName = string.Empty;
			}else{
				if(i!= 5)
				{
					_bg.SetDimensions(98,98);
					_bg.spriteName = @"bt_levelup";
				}

                int stageId = AssetManager.Instance.StageList.FindIndex(_curStage_index).ID;
				HiScoreData localData = ScoreManager.Instance.FindStageID(stageId);

				// Only cleared stages with a saved score add to starCount; a cleared stage without
				// score data shows no star icon.
				if(localData != null)
				{
					int _starcount = localData.m_Data.m_BestStarCount;
                    starCount += _starcount;

					_iconSprite.spriteName = "star_circle_"+_starcount.ToString();
				}else{
                    _iconSprite.spriteName = string.Empty;
				}
			}
        }

		int clearcount = GuildManager.Instance.GetChapterClearCount(curChapter);
        // The repeat-clear bar fills at five clears: 3 clears gives 0.6.
        set_repeatClear.GetChild(0).GetComponent<UIProgressBar>().value = clearcount/5.0f;
        
		Transform label_starnum = panel.transform.Find("set_starReward/txt_countStar");

        int starReward_type = GuildManager.Instance.GetChapterRewardType(curChapter);
		// Reward type 2 shows the cleared label; otherwise the star count is shown out of
		// maxstage*3 (18 in world 1, 12 in world 2).
		if( starReward_type == 2) //clear
		{
			label_starnum.gameObject.SetActive(false);
			panel.transform.Find("set_starReward/txt_clear").gameObject.SetActive(true);
		}else{ //not clear
            label_starnum.gameObject.SetActive(true);
            label_starnum.GetComponent<UILabel>().text = starCount.ToString() + "/" + (maxstage*3).ToString();
            panel.transform.Find("set_starReward/txt_clear").gameObject.SetActive(false);
            
			// The star animates only when every stage has full stars; otherwise it is stopped and
			// its rotation and scale are reset so it does not freeze mid-pose.
			if(starCount >= maxstage*3)
			{
                panel.transform.Find("set_starReward/star").animation.Play();
			}else{
                Animation anim = panel.transform.Find("set_starReward/star").animation;
                anim.Stop();

				anim.transform.rotation = Quaternion.identity;
				anim.transform.localScale = Vector3.one;
            }            
		}

        // The repeat reward button animates from five clears, with the same stop-and-reset
        // otherwise.
        if(clearcount >= 5)
        {
            set_repeatClear.Find("bt_reward").GetChild(0).animation.Play();
        }else{
            Animation anim_repeat = set_repeatClear.Find("bt_reward").GetChild(0).animation;
            anim_repeat.Stop();

			anim_repeat.transform.rotation = Quaternion.identity;
			anim_repeat.transform.localScale = Vector3.one;
        }
    }
	
    
	// btn action : reward
	public void GetChapterAllClearReward() 
	{
		ChapterAllClearReward(curChapter);
	}
	
	public void ChapterAllClearReward(int _chapterNum) 
	{
        // The reward type is refreshed first; only type 1 continues, so a chapter not yet complete
        // or already rewarded (type 2) returns without a packet.
        ScoreManager.Instance.RefreshChapterRewardType(_chapterNum);
        int starReward_type = GuildManager.Instance.GetChapterRewardType( _chapterNum );
        if(starReward_type != 1) //chapterClear but not Receipt
        {
            return;
        }

        List<int> reward_index = new List<int>();

        for (int index = 0; index < AssetManager.Instance.ChapterReward.GetCount(); index++)
        {
            AssetChapterReward _chapterReward = AssetManager.Instance.ChapterReward[index];
            // Collects indexes of reward rows for this chapter with clear type 2; with none, the
            // reward type is left unchanged.
            if (_chapterReward._chapterNum == _chapterNum && _chapterReward._clearType == 2)
            {
                reward_index.Add(index);
            }
        }

		if (reward_index.Count <= 0) return;

        // The type is set to 2 before the reward is created, so a second press returns at the
        // check above.
        GuildManager.Instance.SetChapterRewardType(_chapterNum, 2, false);    //allclearType 으로 바꿈
        
		// reward-pack
        CUserRewardPacket _packet;
        
        _packet = new CUserRewardPacket();
        _packet.reqType = 16; //StageAllClear
        _packet.isSave = true;
        _packet.showUI = true;       
		_packet.paramStr = _chapterNum.ToString(); //chapterNum
        
		// in local
		if(NetManager.Instance.IsNetworkPlay() == false)
		{
			foreach(int index in reward_index)
			{
				AssetChapterReward _chapterReward = AssetManager.Instance.ChapterReward[index];
				_packet.AddReward((int) _chapterReward._rewardType, _chapterReward._rewardCode, _chapterReward._rewardValue, 0, string.Empty);
			}
		}
		
		// call
        RewardManager.Instance.SetCallbackAction(ChapterAllClearReward_CB);
        RewardManager.Instance.Create(_packet, ChapterAllClearReward_CB);
    }

    /// <summary>
    /// Runs after the all-clear reward: stops and resets the star, swaps the count label for the
    /// cleared label and asks the house UI to recheck the star orb.
    /// </summary>
    void ChapterAllClearReward_CB()
	{
        Animation anim = panel.transform.Find("set_starReward/star").animation;
        anim.Stop();

        anim.transform.rotation = Quaternion.identity;
        anim.transform.localScale = Vector3.one;

        Transform label_starnum = panel.transform.Find("set_starReward/txt_countStar");
        label_starnum.gameObject.SetActive(false);
        panel.transform.Find("set_starReward/txt_clear").gameObject.SetActive(true);

        script_UI_House.CheckStarOrb();
    }

	public void GetRepeatReward() 
	{
		ChapterRepeatReward(curChapter);
	}
	
	public void ChapterRepeatReward(int _chapterNum) 
	{
        int clearCount = GuildManager.Instance.GetChapterClearCount(_chapterNum);
        // The repeat reward needs five clears of the chapter; below that nothing happens.
        if(clearCount < 5)
            return;

        List<AssetChapterReward> rewardList = new List<AssetChapterReward>();
        
        for (int index = 0; index < AssetManager.Instance.ChapterReward.GetCount(); index++)
        {
            AssetChapterReward _chapterReward = AssetManager.Instance.ChapterReward[index];
            // Rows with clear type 1 are the repeat rewards; with none, no packet is built.
            if (_chapterReward._chapterNum == _chapterNum && _chapterReward._clearType == 1)
            {
				rewardList.Add(_chapterReward);
            }
        }
		
		if (rewardList.Count <= 0) return;


        RewardManager.Instance.SetCallbackAction(ChapterRepeatReward_CB);
        
		// reward-pack
        CUserRewardPacket _packet;
		_packet = new CUserRewardPacket(15, true, true);
        
		if(NetManager.Instance.IsNetworkPlay() == false)
		{
			foreach(AssetChapterReward _chapterReward in rewardList)
			{
				_packet.AddReward((int) _chapterReward._rewardType, _chapterReward._rewardCode, _chapterReward._rewardValue, 0, string.Empty);
			}
		}

        _packet.paramStr = _chapterNum.ToString(); //chapterNum
		if(NetManager.Instance.IsNetworkPlay() == false)
		{
			// Offline, resultStr1 holds the clear count left after spending five: 7 clears gives
			// "2".
			_packet.resultStr1 = (clearCount - 5).ToString(); //chapter clear count
		}
		
		// call
        RewardManager.Instance.Create(_packet, ChapterRepeatReward_CB);
    }

    /// <summary>
    /// Redraws the repeat bar and button animation from the clear count after the reward, e.g. 7
    /// clears leaves the button animated, 4 stops it, then resets its pose either way.
    /// </summary>
    void ChapterRepeatReward_CB()
    {
        int clearCount = GuildManager.Instance.GetChapterClearCount(curChapter);
        set_repeatClear.GetChild(0).GetComponent<UIProgressBar>().value = clearCount / 5.0f;

        Animation anim_repeat = set_repeatClear.Find("bt_reward").GetChild(0).animation;
        if (clearCount < 5)
        {
            anim_repeat.Stop();
        }
        else
        {
            anim_repeat.Play();
        }

        anim_repeat.transform.rotation = Quaternion.identity;
        anim_repeat.transform.localScale = Vector3.one;


        script_UI_House.CheckStarOrb();
    }

	
	
	// btn action : ui_stage
	public void SetStage()
	{
        // The tapped button's ButtonHelper index becomes the 1-based stage number before
        // redrawing.
        curStage = UIButton.current.transform.GetComponent<ButtonHelper>().index;
        DrawUI();
    }
    
    void LoadChapter()
    {
		//reset
        switch(curWorld)
        {
            case 1: 
                curStage = Crypto.GetPrefsInt("curStage", 1);
                curChapter = Crypto.GetPrefsInt("curChapter", 1);
                break;
            case 2: 
                curStage = Crypto.GetPrefsInt("curStage2", 1);
                curChapter = Crypto.GetPrefsInt("curChapter2", 1);
                break;
        }
    }

    public void ChapterNext()
    {
        // Chapters wrap from 40 back to 1, but never pass one beyond the highest completed
        // chapter. With chapter 3 and highChapter 3, _num stays 3 and dir 0, so the panel does not
        // slide.
        int _num = (curChapter % 40) + 1;
        int highChapter = ScoreManager.Instance.GetHighChapterComplete()+1;

        int dir = 1;
        if(_num > highChapter)
        {
            _num = highChapter;
            dir = 0;
        }
        
        curChapter = _num;

        StartCoroutine( SetChapterIcon(curChapter, dir));
        DrawUI();
    }

    public void ChapterPrev()
    {
        // Going below chapter 1 wraps to 40 only when highChapter equals 40; otherwise it stays at
        // 1 with no slide.
        int _num = curChapter - 1;

        int dir = -1;
        if(_num < 1)
        {
            int highChapter = ScoreManager.Instance.GetHighChapterComplete()+1;
            if(highChapter == 40)
                _num = 40;
            else
    	    { 
            	_num = 1;
            	dir = 0;
			} 
        }

        curChapter = _num;
        StartCoroutine(SetChapterIcon(curChapter, dir));
        DrawUI();
    }
    
    /// <summary>
    /// Stages per chapter: 6 in world 1, 4 in world 2, 0 for any other world.
    /// </summary>
    int GetMaxStage()
    {
        int max = 0;
        switch(curWorld)
        {
            case 1: max = 6; break;
            case 2: max = 4; break;
               
        }
        return max;        
    }

    IEnumerator SetChapterIcon(int _index, int _dir)
    {
		// A call made while another is running is dropped, though the caller still redraws.
		if(chapterMove) yield break;
		
		chapterMove = true;
		
		if(boss != null)
		{
			Destroy(boss.gameObject);
		}
		
		// One frame passes so the Destroy above has completed before the new boss is loaded.
		yield return null;
		
		// With dir 1 the panel slides out to x = -400, jumps to +400 and slides back to 0; dir -1
		// mirrors this. It only slides from rest at x = 0.
		if(_dir != 0)
		{
			if(set_stage.localPosition.x == 0.0f)
			{
				Vector3 targetPos = new Vector3( 400*-_dir, 250, 0 );
				while( set_stage.localPosition != targetPos)
				{
					set_stage.localPosition = Vector3.MoveTowards( set_stage.localPosition, targetPos, 8000 * Time.deltaTime); 
					yield return null;
				}
				targetPos = new Vector3( 0, 250, 0 );
				set_stage.localPosition = new Vector3( 400*_dir, 250, 0);
				while( set_stage.localPosition != targetPos)
				{
					set_stage.localPosition = Vector3.MoveTowards( set_stage.localPosition, targetPos, 8000 * Time.deltaTime); 
					yield return null;
				}
			}
		}
		
		set_stage.localPosition = Vector3.up * 250;
		
		// The boss comes from the chapter's last stage, found with GetMaxStage() as the stage
		// number.
		AssetStageData bossStage = AssetManager.Instance.StageList.FindStage(curWorld, curChapter, GetMaxStage());
		AssetMonData monData = AssetManager.Instance.MonList.FindCode(bossStage._bossmonCode);
		boss = GameManager.Instance.ResourcesLoadGameObject(@"Enemy/" + monData._resName);
        boss.localScale *= 0.015f;
        boss.localPosition = new Vector3(0.29f, 30.29f, -0.3f);
        boss.localRotation = Quaternion.Euler(0, -150, 0);
        boss.animation["idle_enemy"].speed = 0.1f;

		// panel is assigned by DrawUI, which its callers run right after starting this coroutine;
		// the yields above mean DrawUI has run by this line.
		panel.transform.Find( "txt_chapter" ).GetComponent<UILabel>().text = Localization.Get("Chapter" + curChapter.ToString());
		chapterMove = false;
    }

    /// <summary>
    /// true shows the lock panel and hides the start set; false does the reverse.
    /// </summary>
    void HideStartButton(bool _on)
    {
        transform.Find("set_stageInfo_lock").gameObject.SetActive(_on);
        set_stageStart.gameObject.SetActive(!_on);
    }


    void OnStartUI()
    {
        script_UI_House.SetBg_pattern(true, 1);

        // The world must be read before LoadChapter, which picks prefs keys by world.
        curWorld = StageManager.Instance.GetWorld();
        LoadChapter();

        // Started with dir 0, so the panel does not slide; it only loads the boss and chapter
        // title.
        StartCoroutine(SetChapterIcon(curChapter, 0));
        DrawUI();
        // Clears a cancel flag that may have been left set while no countdown was running.
        cancelRepeatReady = false;

        script_UI_House.ShowBoostItem(true);
    }


    void OnCloseUI()
    {
        script_UI_House.SetBg_pattern(false, 1);

        if(boss != null)
        {
            Destroy(boss.gameObject);
        }

        // Hides a repeat countdown overlay that is still showing when the screen closes.
        if(set_repeatPlay != null)
        {
            set_repeatPlay.gameObject.SetActive(false);
        }
    }

    public void ExitUI()
    {
        UI_Control.Instance.CloseUI(eGUISetID.GameMode_Explore);
    }
}
