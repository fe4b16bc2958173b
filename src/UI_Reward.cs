/*
 * Drives the result screen shown after a stage ends. Start reads the game mode and StagePlayData
 * from StageManager and sets up that mode's panel. It then starts StageSuccess or StageFail and
 * loads the team characters. Both coroutines animate labels, grant rewards through RewardManager
 * and GuildManager, and end by scheduling Home. On most successes a gift box is spawned; once it
 * is tapped (or at once in repeat mode), OpenGiftBox requests the reward, and its callbacks open
 * the box and schedule Home, which either leaves for House or shows the retry and next buttons.
 * Update blends the characters' look-at target every frame and refreshes the heart display once
 * per server-clock second.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EvvafenStd;
using PrinoNia;
using TalvoLio;
using PacketModel;
using GameAsset;
using UnityEngine;

public class UI_Reward : MonoBehaviour
{
    /// <summary>
    /// Animators of the spawned characters, added by LoadCha in team order and driven by Update,
    /// LookUp and OpenGiftBox_CB_Fail.
    /// </summary>
    List<Animator> anim = new List<Animator>();
    /// <summary>
    /// Face transforms added alongside anim in LoadCha; RndMotion reads face[_chaIndex] right after
    /// each add.
    /// </summary>
    List<Transform> face = new List<Transform>();
    List<KnightPlayer> gameTeamPlayers = new List<KnightPlayer>();
    /// <summary>
    /// Pool of motion numbers 0 to 4. RndMotion removes each one it uses, so no two characters get
    /// the same motion and at most five draws are possible.
    /// </summary>
    List<int> motionIndex = new List<int>();

    /// <summary>
    /// Spawned by ShowGiftBox; StageSuccess polls it for a tap, and OpenGiftBox_CB_Success plays
    /// its open animation.
    /// </summary>
    private Transform giftBox;
    public Transform stars;
    public Transform txt_helper;
    public UILabel num_collectedGold;
    public UILabel num_finalScore;
    public GameObject ef_shine;

    private bool isClear;
    private int gameMode;
    /// <summary>
    /// gold, cash and coin hold the value last shown on each currency label; the Refresh methods
    /// animate from it to the manager's current value and then store that value.
    /// </summary>
    private int gold = 0;
    private int cash = 0;
    private int coin = 0;
    /// <summary>
    /// Guild level shown on txt_guildLv, starting from the level recorded when the stage began.
    /// </summary>
    private int guildLv = 1;

    private AssetStageData stageAssetData;

    public UILabel txt_gold;
    public UILabel txt_cash;
    public UILabel txt_coin;
    public UILabel txt_guildLv;
    public UIProgressBar gauge_guildExp;

    public AudioClip snd_openBox;
    public AudioClip snd_dropBox;
    public AudioClip bgm_success;
    public AudioClip bgm_fail;
    public AudioClip[] snd_star = new AudioClip[3];
    /// <summary>
    /// Achievement ids, where index n matches guild level 10*(n+1); Start replaces the array
    /// according to the server region.
    /// </summary>
    private string[] socialCode = new string[10];

    public Transform goldEmitter;



    /// <summary>
    /// Guild level-ups earned by this stage's exp; Home keeps the retry and next buttons disabled
    /// when it is not zero.
    /// </summary>
    private int levelupCount;

    /// <summary>
    /// Index 0 is the normal result panel and index 1 the pvp panel; Start turns one on and the
    /// other off.
    /// </summary>
    public Transform[] set_ui = new Transform[2];

    public GameObject set_stageClear;
	public Transform pt1;
	public Transform pt2;
    /// <summary>
    /// Set only on a mode 0 clear when a different next stage exists; Home's next button and
    /// ToNextStage read it.
    /// </summary>
    private AssetStageData nextStageData;
    /// <summary>
    /// Look-at weight Update applies to every Animator, moved toward 1 or 0 depending on lookMode.
    /// </summary>
    private float lookWeight;
    public RuntimeAnimatorController rewardAni;

    /// <summary>
    /// Server time of the last heart refresh; Update compares only its Second field.
    /// </summary>
    DateTime saveDateTime;

    public UILabel txt_bread;
	public UILabel txt_breadTime;

    
	/// <summary>
	/// Raised by the countdown's cancel button and consumed by StageStart_RepeatReady.
	/// </summary>
	private bool cancelRepeatReady;
    /// <summary>
    /// Created by the first repeat countdown and reused on later ones.
    /// </summary>
    private Transform set_repeatPlay = null;

    public Transform btns;
    /// <summary>
    /// curLookTargetPos trails lookTargetPos smoothly in Update; other methods only move
    /// lookTargetPos.
    /// </summary>
    private Vector3 curLookTargetPos;
    private Vector3 lookTargetPos;


    /// <summary>
    /// Set by RndMotion: true on success or mode 13, false otherwise.
    /// </summary>
    private bool lookMode;


    /// <summary>
    /// Registers the Reward scene and applies the saved effect volume (0.5 if none is stored) to
    /// this object's AudioSource. It also fills the motion pool with 0 to 4 before LoadCha draws
    /// from it in Start.
    /// </summary>
    void Awake()
    {
        Singleton<SceneManager>.Instance.StartScene(eSceneType.Reward);

        float effectValue = Crypto.GetPrefsFloat("volume_sfx", 0.5f);
        audio.volume = effectValue;

        for (int i = 0; i < 5; i++)
        {
            this.motionIndex.Add(i);
        }
    }

    /// <summary>
    /// Reads the mode and play data, builds the mode-specific UI, starts the success or fail
    /// coroutine, loads the characters and picks achievement ids for the server region.
    /// </summary>
    void Start()
    {
        Singleton<SceneManager>.Instance.StartScene(eSceneType.Reward);

        gameMode = Singleton<StageManager>.Instance.m_gameMode;
        // Characters first look at the camera; StageSuccess later aims them at the gift box, and
        // Home aims them back.
        lookTargetPos = Camera.main.transform.position;
        
        StagePlayData playData = Singleton<StageManager>.Instance.GetPlayData();
        // Stores the mode of this result in PlayerPrefs under prevGameMode.
        PlayerPrefs.SetInt("prevGameMode", gameMode);
        switch (gameMode)
        {
            // Mode 10 fills the pvp panel with point total, league badge, nickname and guild flag;
            // for example, icon index 2 gives the flag sprite "guild_flag2".
            case 10:
                set_ui[1].gameObject.SetActive(true);
                set_ui[0].gameObject.SetActive(false);

                int pvpPoint = (int)playData.pvpPoint;
                // The league derived from the point total picks the badge sprite "icon_badge2_"
                // followed by the league number.
                int league = BALANCE.GetPvpLeague(pvpPoint);

                set_ui[1].Find("set_info_ally/num_rank").GetComponent<UILabel>().text = pvpPoint.ToString();
                set_ui[1].Find("set_info_ally/icon_league").GetComponent<UISprite>().spriteName = "icon_badge2_" + league;
                set_ui[1].Find("set_name/txt_guildName").GetComponent<UILabel>().text = Singleton<UserManager>.Instance.NickName;
                string flagSprName = "guild_flag";
                int iconIndex = Singleton<GuildManager>.Instance.GetIconIndex();
                flagSprName += iconIndex.ToString();
                set_ui[1].Find("set_name/flag").GetComponent<UISprite>().spriteName = flagSprName;

                // pvp level stat
                Singleton<GuildManager>.Instance.SetParam(12, 0, 200);
                break;

            case 3:
                // Mode 3 moves to the House scene right away; the rest of Start still runs in this
                // frame.
                ToHouse();
                break;

            case 13:
                // Mode 13 shows the defence panel: the first label counts up to this run's score,
                // and the other two show the stored best and current defence scores.
                Transform guildDefenceUI = GameObject.FindWithTag("pack_ui").transform.Find("set_defence");
                guildDefenceUI.gameObject.SetActive(true);

                int bestScore = (int)EvvafenStd.Singleton<GuildManager>.Instance.GetData().defenseBestScore;
                int myScore = (int)EvvafenStd.Singleton<GuildManager>.Instance.GetData().defenseScore;

                Transform rank = guildDefenceUI.GetChild(0);
                StartCoroutine(GameManager.Instance.PointAnimation(rank.GetChild(0).GetComponent<UILabel>() , 0f, 1f, 0, playData.GetScore()));
                rank.GetChild(1).GetComponent<UILabel>().text = bestScore.ToString();
                rank.GetChild(2).GetComponent<UILabel>().text = myScore.ToString();
                break;

            default:
                set_ui[0].gameObject.SetActive(true);
                set_ui[1].gameObject.SetActive(false);
                break;
        }

        // Buttons stay hidden until Home reveals them, which it does only in mode 0.
        btns.gameObject.SetActive(false);

		// Sets the labels without animation so gold, cash and coin hold starting values for later
		// animated refreshes.
		RefreshGoldUI(false);
		RefreshCashUI(false);
		RefreshCoinUI(false);

        // Level and gauge start from the values saved at stage start, so the gauge animation in
        // StageSuccess runs from the pre-stage state.
        guildLv = (int)playData.startGuildLevel;
        txt_guildLv.text = guildLv.ToString();
        float guildExpVal = Singleton<GuildManager>.Instance.GetExpGaugeValue( (int)playData.startGuildExp, (int)playData.startGuildLevel);
        gauge_guildExp.value = guildExpVal;

        stageAssetData = Singleton<StageManager>.Instance.m_selectStageAsset;
        // Falls back to the first stage asset when none is selected, so later reads of ID,
        // _needHeart and _clearExp have data.
        if (stageAssetData == null) { 
            stageAssetData = Singleton<AssetManager>.Instance.StageList[0];
        }

        // Resets the time scale to 1 so the WaitForSeconds delays in the coroutines run at normal
        // speed.
        Time.timeScale = 1f;

        isClear = playData.IsClear();

        //스테이지 결과에 따라 리워드 다르게 설정
        if (isClear || gameMode == 13)
        {
            // Mode 13 always takes the success path, whatever IsClear returns.
            StartCoroutine(StageSuccess(playData));
        }
        else
        {
            StartCoroutine(StageFail(playData));
        }

        //설정된 캐릭터 불러오기
        LoadCha();
        // EmitOn_* methods place the currency emitter at this popup height.
        ItemPopupManager.Instance.SetLastPosY(200);

        
        // Requests server asset data; nothing in this class waits for the reply.
        Singleton<ServerAsset>.Instance.Send_ReqServerAssetData();

        Server sVer = GameManager.Instance.GetServer();
        // Philippines servers use the PH-prefixed achievement ids; every other server uses the
        // plain ones.
        switch (sVer)
        {
            case Server.Philippines:
                socialCode = new string[10] { "PH_ACHIEVEMENT_ID_01", "PH_ACHIEVEMENT_ID_02", "PH_ACHIEVEMENT_ID_03", "PH_ACHIEVEMENT_ID_04", "PH_ACHIEVEMENT_ID_05", "PH_ACHIEVEMENT_ID_06", "PH_ACHIEVEMENT_ID_07", "PH_ACHIEVEMENT_ID_08", "PH_ACHIEVEMENT_ID_09", "PH_ACHIEVEMENT_ID_10" };
                break;
            default:
                socialCode = new string[10] { "ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04", "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06", "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_10" };
                break;
        }
    }

    /// <summary>
    /// An enabled button turns orange with a cyan heart cost; a disabled one turns gray with a red
    /// cost. A cost of 0 hides the heart label instead. The collider follows the state, so a
    /// disabled button cannot be tapped.
    /// </summary>
    void SetButtonActive(Transform _btn, bool _on, int _needHeart)
    {
        UILabel txt_heart = _btn.Find("num_heart").GetComponent<UILabel>();
        if (_on)
        {
            _btn.GetChild(0).GetComponent<UISprite>().spriteName = "bt_orange";
            if (_needHeart > 0)
            {
				txt_heart.text = _needHeart.ToString();
				txt_heart.color = Color.cyan;
            }
            else
            {
				txt_heart.gameObject.SetActive(false);
            }
			_btn.collider.enabled = true;
        }
        else
        {
            _btn.GetChild(0).GetComponent<UISprite>().spriteName = "bt_gray";
            if (_needHeart > 0)
            {
				txt_heart.text = _needHeart.ToString();
				txt_heart.color = Color.red;
            }
            else
            {
				txt_heart.gameObject.SetActive(false);
            }
			_btn.collider.enabled = false;
        }
    }

    /// <summary>
    /// Loads the Chinese title set when the language is "Chinese1" and the English set otherwise,
    /// then animates one child chosen by mode and isClear.
    /// </summary>
    void ShowResultTxt(string _sprName)
    {
        string spr_name = "set_resultTitle_Eng";
        if (Localization.language == "Chinese1")
        {
            spr_name = "set_resultTitle_Cn";
        }

        Transform set_result = GameManager.Instance.ResourcesLoadGUI(set_stageClear, "ui/" + spr_name);
        Transform sprResult = null;

        switch (this.gameMode)
        {
            // Modes 4, 5, 6, 8 and 9 use quest titles, modes 10 and 19 use victory and defeat, and
            // every other mode uses stage titles.
            case 4:
            case 5:
            case 6:
            case 8:
            case 9:
                if (isClear)
                {
                    sprResult = set_result.Find("Quest Clear");
                }
                else
                {
                    sprResult = set_result.Find("Quest Fail");
                }
                break;

            case 10:
            case 19:
                if (isClear)
                {
                    sprResult = set_result.Find("Victory");
                }
                else
                {
                    sprResult = set_result.Find("Defeat");
                }
                break;

            default:
                if (isClear)
                {
                    sprResult = set_result.Find("Stage Clear");
                }
                else
                {
                    sprResult = set_result.Find("Stage Fail");
                }
                break;
        }
        StartCoroutine(GameManager.Instance.TxtAnimation(sprResult, null, 5));
    }

    /// <summary>
    /// Plays the success music and runs the mode-specific bookkeeping. Mode 13 stops there; other
    /// modes go on to stars, collected gold, the guild exp gauge and level achievements, then spawn
    /// the gift box and wait for it before OpenGiftBox.
    /// </summary>
    IEnumerator StageSuccess(StagePlayData playData)
    {
        audio.PlayOneShot(bgm_success);

        switch (this.gameMode)
        {
            case 0:
				// Only mode 0 turns the star panel on, which later sets the longer 1.5 s delay and
				// starts StarOn.
				stars.gameObject.SetActive(true);
                // gold, guild exp reward
                // reward 이벤트가 있으면 그 설정에 따라 다른 스테이지 정보를 온다.. ㅠㅠ
                int nextStageId = Singleton<StageManager>.Instance.GetNextStageId(stageAssetData.ID);
                // A next id of 0 or less, or one equal to the current id, leaves nextStageData
                // null, which disables the next button in Home.
                if (nextStageId > 0 && nextStageId != stageAssetData.ID)
                {
                    this.nextStageData = Singleton<AssetManager>.Instance.StageList.FindID(nextStageId);
                    Singleton<StageManager>.Instance.SetNextStage(this.nextStageData._chapterNum, this.nextStageData._stageNum);
                }

                int clearStar = playData.GetStarCount();
                // Saved stars stay within 1 to 3: a result of 0 is stored as 1 and 4 as 3.
                clearStar = Mathf.Clamp(clearStar, 1, 3);

                int clearScore = playData.GetScore();
                Singleton<ScoreManager>.Instance.ClearStage(stageAssetData.ID, clearScore, clearStar, true);

                break;

            case 12:
                // Mode 12 saves a level value in the star slot with a score of 0, then credits
                // clan points.
                ShowResultTxt("title_victory");
                {
                    clearScore = 0;
                    clearStar = (int)playData.weeklyLevel;
                    int maxLevel = Singleton<StageManager>.Instance.GetWeeklyMaxLevel();
                    // With max level 10, a weeklyLevel of 12 saves 10 and a weeklyLevel of 5 saves
                    // 9; a max of 1 with a lower level gives 0, raised to 1; saved values never
                    // exceed 40.
                    if (clearStar >= maxLevel)
                    {
                        // MAX 레벨을 잘 깼을 경우엔, 그대로
                        clearStar = maxLevel;

                        if (clearStar > 40)
                        {
                            clearStar = 40;
                        }
                    }
                    else
                    {
                        // 못 깼으면 -1레벨 해서 High Score 남김
                        clearStar = maxLevel - 1;
                        if (clearStar < 1)
                        {
                            clearStar = 1;
                        }
                    }

                    // 현재 레벨과 High Score 기록
                    Singleton<ScoreManager>.Instance.ClearStage(stageAssetData.ID, clearScore, clearStar, true);
                }
                // 공격 성공 - 클랜 포인트 증가, 내 기여도 증가
                int myIndex = Singleton<ClanManager>.Instance.GetIndex(Singleton<UserManager>.Instance.UserId);
                // A user not found in the clan list (index below 0) adds nothing; otherwise both
                // the member and the clan gain the stage's heart cost in points.
                if (myIndex >= 0)
                {
                    Singleton<ClanManager>.Instance.m_memberList[myIndex].Point += stageAssetData._needHeart;
                    Singleton<ClanManager>.Instance.m_clanData.Point += stageAssetData._needHeart;
                }
                break;

            case 10:
                // A mode 10 win is worth a fixed 5 pvp points, applied and shown by ChangePvpPoint
                // after a second.
                int myPvpResultPoint = 5;
                ShowResultTxt("title_victory");
                StartCoroutine(ChangePvpPoint(myPvpResultPoint));
                Singleton<GuildManager>.Instance.AddPvpAttackWin(1, true);
                break;

            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                ShowResultTxt("title_qClear");
                // Quest modes mark today's daily dungeon as cleared, save it, and add one to the
                // quest clear count.
                int dunIndex = Singleton<DailyDungeonManager>.Instance.GetDailyIndex();
                HiDailyDungeon dailyDunData = Singleton<DailyDungeonManager>.Instance.FindIndex(dunIndex);
                dailyDunData.SetClear(true);
                Singleton<DailyDungeonManager>.Instance.SaveDungeon(true);

                Singleton<GuildManager>.Instance.AddQuestClearCount(1, true);
                break;

			case 13:
				// Mode 13 never reaches the gift box: it grants any upgrade pieces after 1.5 s,
				// and GetDefenceReward_CB then schedules Home, either through RewardManager or by
				// a direct call when no pieces were dropped.
				if (playData.GetTotalPieceItem() > 0)
				{
					yield return new WaitForSeconds(1.5f);
					
					CUserRewardPacket _rewardPacket = new CUserRewardPacket();
					_rewardPacket.reqType = (int)PACKET_CODE.ITEM_DROP;
					_rewardPacket.isSave = true;
					_rewardPacket.showUI = true;
					
					int k = 0;
					while (k < playData.pieceItemList.Count)
					{
						// Piece list index k maps to an item code through BALANCE, and each entry
						// becomes one reward line with its count.
						int itemCode = (int)BALANCE.GetItemCodeToUpgradePiece(k);
						int itemCount = (int)playData.pieceItemList[k];
						_rewardPacket.AddReward(20, (long)itemCode, itemCount, 0L, string.Empty);
						k++;
					}
					
					Singleton<RewardManager>.Instance.SetCallbackAction(new Action(this.GetDefenceReward_CB));
					Singleton<RewardManager>.Instance.Create(_rewardPacket, new Action(this.GetDefenceReward_CB), null);
					
					// Ends the coroutine here; RewardManager later calls GetDefenceReward_CB,
					// which was registered both as the callback action and as the Create argument.
					yield break;
				}
				GetDefenceReward_CB();
				yield break;
        }

        // Delay before the gift box drops: 1.5 s when the star panel is active, otherwise 0.5 s.
        float nextDelay = 0.5f;

        int score = playData.GetScore();
        yield return new WaitForSeconds(nextDelay);


        if (stars.gameObject.activeInHierarchy)
        {
            StartCoroutine(StarOn());
            nextDelay = 1.5f;
        }
        else
        {
            nextDelay = 0.5f;
        }

        int collectGold = playData.GetGoldCount();

        // Collected gold counts up on its label and is granted as a Gold item with the
        // STAGE_CLEAR_REWARD code; with no gold, the label's parent is hidden.
        if (collectGold > 0)
        {
            yield return new WaitForSeconds(0.8f);

            // display collected gold
            StartCoroutine(GameManager.Instance.PointAnimation(num_collectedGold, 0f, 1f, 0, collectGold));

            // 텍스트 많아져서 아이템 넣는 방식으로 변경
            Singleton<RewardManager>.Instance.Create(
                (int)eItemCode.Gold,
                0,      // 무시됨, 재화 아이템 통일시킴
                collectGold,
                (int)PACKET_CODE.STAGE_CLEAR_REWARD,
                true,
                true
            );
            // Moves the cached gold forward, so a later animated gold refresh starts from a value
            // that already includes this amount.
            gold += collectGold;
        }
        else
        {
            num_collectedGold.transform.parent.gameObject.SetActive(false);
        }

        // The gauge animates from its start-of-stage value to the value after this stage's exp.
        float oldValue = gauge_guildExp.value;
        // Exp is added locally only when the game is not in network play.
        if (false == Singleton<NetManager>.Instance.IsNetworkPlay())
        {
            Singleton<GuildManager>.Instance.AddExp(stageAssetData._clearExp);
        }
        // Reads the manager's level-up counter and resets it, so these level-ups are counted only
        // once; the count and RefreshGuildLevel go to the gauge animation.
        levelupCount = Singleton<GuildManager>.Instance.m_LevelupCount;
        Singleton<GuildManager>.Instance.m_LevelupCount = 0;

        StartCoroutine(GameManager.Instance.GaugeAnimation(gauge_guildExp, 1f, 1f, oldValue, Singleton<GuildManager>.Instance.GetExpGaugeValue(), levelupCount , RefreshGuildLevel));

        // 소셜 관련 처리
        if (levelupCount > 0)
        {
            List<string> id = new List<string>();
            guildLv = Singleton<GuildManager>.Instance.GetLevel();
            // Only a level that is a multiple of ten reports an achievement: level 30 matches loop
            // 2 and reports socialCode[2] at 100 percent, while levels above 100 match none.
            if (guildLv % 10 == 0)
            {
                for (int loop = 0; loop < 10; loop++)
                {
                    if (guildLv == 10 * (loop + 1))
                    {
                        if (socialCode.Length > loop)
                        {
                            id.Add(socialCode[loop]);
                        }
                        break;
                    }
                }
                for (int loop = 0; loop < id.Count; loop++)
                {
                    GameCenterManager mng = GameCenterManager.GetObject();
                    if (mng != null)
                    {
                        mng.ReportProgress(id[loop], 100f);
                    }
                }
            }
        }

        yield return new WaitForSeconds(nextDelay);

        ShowGiftBox();

        // Polls each frame and keeps the characters looking 2 units above the box's first child.
        // It continues while giftBox_drop plays, then leaves on a tap whose raycast (up to 70
        // units) hits the box itself, or at once in mode 0 repeat mode.
        while (true)
        {
            yield return null;

            lookTargetPos = giftBox.GetChild(0).position + Vector3.up * 2f;
            
            if (giftBox == null)
            {
                continue;
            }
            if (giftBox.animation.IsPlaying("giftBox_drop"))
            {
                continue;
            }

            // 1회 재시도면 자동 오픈
            if (Singleton<StageManager>.Instance.GetRepeatMode() && gameMode == 0)
            {
                giftBox.collider.enabled = false;
                txt_helper.gameObject.SetActive(false);
                break;
            }

            if (Input.anyKeyDown)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit casthit;

                if (Physics.Raycast(ray, out casthit, 70f))
                {
                    if (casthit.transform == giftBox)
                    {
                        giftBox.collider.enabled = false;
                        txt_helper.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }

        OpenGiftBox();
    }

    /// <summary>
    /// Ending for mode 13: Home after 2.6 s, which moves to House because the mode is not 0.
    /// </summary>
    public void GetDefenceReward_CB()
    {
        StartCoroutine(Home(2.6f));
    }

    /// <summary>
    /// Each character plays one of three reward motions chosen at random, with 0.2 s between
    /// characters.
    /// </summary>
    IEnumerator LookUp()
    {
        for (int i = 0; i < anim.Count; i++)
        {
            // Random Motion
            int motion = UnityEngine.Random.Range(0, 3);
            switch (motion)
            {
                case 0:
                    anim[i].Play("getItem");
                    break;
                case 1:
                    anim[i].Play("emo_bazinga");
                    break;
                case 2:
                    anim[i].Play("getItem2");
                    break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Plays the fail music, shows the defeat title, and in most modes tells StageManager about the
    /// defeat. It still grants collected gold, turns repeat mode off and schedules Home after 2 s.
    /// </summary>
    IEnumerator StageFail(StagePlayData playData)
    {
        audio.PlayOneShot(bgm_fail);

        switch(gameMode)
        {
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                ShowResultTxt("title_qDefeat");
                Singleton<StageManager>.Instance.DefeatNow();
                break;

            // A mode 10 loss changes pvp points by 0, records the loss, spawns the flag and
            // requests the loss reward after 0.5 s with no callbacks.
            case 10:
                int myPvpResultPoint = 0;
                ShowResultTxt("title_defeat");
                StartCoroutine(ChangePvpPoint(myPvpResultPoint));

                Singleton<GuildManager>.Instance.AddPvpAttackLose(1, true);

                ShowGiftBox();
                StartCoroutine(GetPvpReward(0.5f, null, null));

                Singleton<StageManager>.Instance.DefeatNow();
                break;

            // Mode 1 shows the defeat title without calling DefeatNow.
            case 1:
                ShowResultTxt("title_defeat");
                break;

            default:
                ShowResultTxt("title_defeat");
                Singleton<StageManager>.Instance.DefeatNow();
                break;
        }
        yield return null;
        // Gold collected before failing is still granted, with the FAILED_STAGE source, and its
        // label counts up over 0.2 s.
        int collectGoldFail = playData.GetGoldCount();
        if (collectGoldFail > 0)
        {
            Singleton<RewardManager>.Instance.Create((int)eItemCode.Gold, 0, collectGoldFail, (int)ITEM_SRC.FAILED_STAGE, true, true);
            StartCoroutine(GameManager.Instance.PointAnimation(num_collectedGold, 0f, 0.2f, 0, collectGoldFail));
        }

        // With repeat mode off, Home does not start the automatic retry countdown.
        Singleton<StageManager>.Instance.SetRepeatMode(false);
        StartCoroutine(Home(2f));
    }

    /// <summary>
    /// After 1 s, applies the pvp point change to the saved guild data only if playData.pvpReward
    /// is false. The rank label animates from the old total to the old total plus the change either
    /// way: for example, 1200 with +5 runs from 1200 to 1205 and shows "+5", while 0 shows "0".
    /// </summary>
    IEnumerator ChangePvpPoint(int _changeValue)
    {
        yield return new WaitForSeconds(1f);

        StagePlayData playData = Singleton<StageManager>.Instance.GetPlayData(); 
        int oldPvpPoint = (int)playData.pvpPoint;

        if (false == (bool)playData.pvpReward)
        {
            Singleton<GuildManager>.Instance.GetData().ChangePvpPoint(_changeValue, false);
            Singleton<GuildManager>.Instance.SaveGameData(0);
        }
        int newPvpPoint = oldPvpPoint + _changeValue;

        // 스코어
        StartCoroutine(GameManager.Instance.PointAnimation(set_ui[1].Find("set_info_ally/num_rank").GetComponent<UILabel>(), 0f, 0.4f, oldPvpPoint, newPvpPoint));

        // 추가 포인트
        Transform ef = set_ui[1].Find("set_info_ally/num_add");
        ef.gameObject.SetActive(true);
        string changeVal = _changeValue.ToString();
        if (_changeValue > 0)
        {
            // 변동값이 0보다 크면 플러스 추가
            changeVal = "+" + changeVal;
        }
        ef.GetComponent<UILabel>().text = changeVal;
    }

    /// <summary>
    /// An animated refresh counts from the cached value and emits coins only when the total grew; a
    /// plain refresh just sets the text. The cache is updated in both cases.
    /// </summary>
    public void RefreshGoldUI(bool _animation)
    {
        int newGold = Singleton<GuildManager>.Instance.GetGold();
        if (_animation)
        {
            StartCoroutine(GameManager.Instance.PointAnimation(txt_gold, 0f, 1f, gold, newGold));
            if (newGold > gold)
            {
                EmitOn_Gold();
            }
        }
        else
        {
            txt_gold.text = newGold.ToString();
        }
        gold = newGold;
    }

    public void RefreshCashUI(bool _animation)
    {
        int newCash = Singleton<GuildManager>.Instance.GetCash();
        if (_animation)
        {
            StartCoroutine(GameManager.Instance.PointAnimation(txt_cash, 0f, 1f, cash, newCash));
            if (newCash > cash)
            {
                EmitOn_Cash();
            }
        }
        else
        {
            txt_cash.text = newCash.ToString();
        }
        cash = newCash;
    }

    /// <summary>
    /// Works like RefreshGoldUI, except that an animated call always emits, whether or not the coin
    /// total grew.
    /// </summary>
    public void RefreshCoinUI(bool _animation)
    {
        int newCoin = Singleton<GuildManager>.Instance.GetCoin();
        if (_animation)
        {
            StartCoroutine(GameManager.Instance.PointAnimation(txt_coin, 0f, 1f, coin, newCoin));
            EmitOn_Coin();
        }
        else
        {
            txt_coin.text = newCoin.ToString();
        }
        coin = newCoin;
    }

    /// <summary>
    /// Passed as the callback of the guild exp gauge animation in StageSuccess; reads the current
    /// level from GuildManager into the label.
    /// </summary>
    public void RefreshGuildLevel()
    {
        guildLv = Singleton<GuildManager>.Instance.GetLevel();
        txt_guildLv.text = guildLv.ToString();
    }

    /// <summary>
    /// Moves the shared emitter up to the last item popup's height in local space and emits 10 gold
    /// pieces; the cash and coin versions differ only in the Emitter_mesh call.
    /// </summary>
    public void EmitOn_Gold()
    {
        Vector3 pos = Vector3.up * ItemPopupManager.Instance.GetLastPosY();
        goldEmitter.localPosition = pos;
        goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Gold(10);
    }

    public void EmitOn_Cash()
    {
        Vector3 pos = Vector3.up * ItemPopupManager.Instance.GetLastPosY();
        goldEmitter.localPosition = pos;
        goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Cash(10);
    }

    public void EmitOn_Coin()
    {
        Vector3 pos = Vector3.up * ItemPopupManager.Instance.GetLastPosY();
        goldEmitter.localPosition = pos;
        goldEmitter.GetComponent<Emitter_mesh>().EmitOn_Coin(10);
    }

    void OnDestroy()
    {
        // Clears UI_Control's data when this screen is destroyed.
        Singleton<UI_Control>.Instance.ClearData();
    }

    /// <summary>
    /// Collects the team for the mode, then spawns each member with the reward animator, a random
    /// motion, and a position set by team size.
    /// </summary>
    void LoadCha()
    {
        Singleton<KnightManager>.Instance.LoadData();
        switch (this.gameMode)
        {
            // Mode 1 uses the main knight plus the selected friend, if any. It records the friend
            // clear, sends the friend a FEEDBACK command and clears the selection.
            case 1:
                KnightPlayer friendMain = Singleton<KnightManager>.Instance.GetMainKnight();
                this.gameTeamPlayers.Add(friendMain);

                KnightPlayer friendPlayer = Singleton<FriendManager>.Instance.GetSelectFriendPlayer();
                if (friendPlayer != null)
                {
                    this.gameTeamPlayers.Add(friendPlayer);
                }

                // friendlist clear count stat
                Singleton<GuildManager>.Instance.AddFriendGameClearCount(1, true);
                BaseFriendData selectFriendData = Singleton<FriendManager>.Instance.GetSelectFriendData();
                if (selectFriendData != null)
                {
                    Singleton<FriendManager>.Instance.Send_FriendCommand((byte)FRIENDCMD.FEEDBACK, selectFriendData.userId);
                    Singleton<FriendManager>.Instance.InitSelectFriend();
                }
                break;
            // Modes 9 and 10 take the first three entries of ltKnightPlayer, skipping nulls.
            case 9:
            case 10:
                for (int i = 0; i < 3; i++)
                {
                    KnightPlayer raidKnight = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
                    if (raidKnight != null)
                    {
                        this.gameTeamPlayers.Add(raidKnight);
                    }
                }
                break;
            // Mode 8 takes one knight for each of the stage's three job types, skipping jobs with
            // no matching knight.
            case 8:
                int[] types = new int[3] { stageAssetData._jobType1, stageAssetData._jobType2, stageAssetData._jobType3 };
                for (int j = 0; j < 3; j++)
                {
                    KnightPlayer questKnight = Singleton<KnightManager>.Instance.FindJob((short)types[j]);
                    if (questKnight != null)
                    {
                        this.gameTeamPlayers.Add(questKnight);
                    }
                }
                break;
            // Mode 12 uses up to three weekly team players.
            case 12:
                for (int i = 0; i < 3; i++)
                {
                    KnightPlayer weeklyKnight = Singleton<KnightManager>.Instance.GetWeeklyTeamPlayer(i);
                    if (weeklyKnight != null)
                    {
                        this.gameTeamPlayers.Add(weeklyKnight);
                    }
                }
                break;
            default:
                // Every other mode adds each game team slot without a null check here; the spawn
                // loop below skips null entries.
                for (int i = 0; i < Singleton<KnightManager>.Instance.GetGameTeamCount(); i++)
                {
                    this.gameTeamPlayers.Add(Singleton<KnightManager>.Instance.GetGameTeamPlayer(i));
                }
                break;
        }

        int playerCount = this.gameTeamPlayers.Count;
        // One member stands at the origin. Two stand at x = 2 and x = -2. Three put the centre
        // member at the origin and the others at x = -3 and 3, one unit back on z.
        Vector3[] po = new Vector3[3];
        switch (playerCount)
        {
            case 1:
                po[0] = Vector3.zero;
                break;
            case 2:
                po[0] = new Vector3(2, 0, 0);
                po[1] = new Vector3(-2, 0, 0);
                break;
            case 3:
                po[0] = Vector3.zero;
                po[1] = new Vector3(-3, 0, -1f);
                po[2] = new Vector3(3, 0, -1f);
                break;
        }

        for (int i = 0; i < playerCount; i++)
        {
            if (this.gameTeamPlayers[i] == null)
            {
                continue;
            }
            // Builds the character model, then swaps in the rewardAni controller so the reward and
            // emotion clips below can be played.
            CharacterManager.Instance.SetCharacterFromDetail(-1, 0, this.gameTeamPlayers[i]);
            Transform tarCha = this.gameTeamPlayers[i].body;
            tarCha.GetComponent<Cha_Animator_Receiver>().Init(transform, 0);

            Animator tarAnim = tarCha.GetComponent<Animator>();
            tarAnim.runtimeAnimatorController = rewardAni;
            anim.Add(tarAnim);
            face.Add(this.gameTeamPlayers[i].face);

            // RndMotion reads face[_chaIndex], so it must run after the face entry is added above.
            this.RndMotion(i, tarAnim);

            tarCha.position = po[i];
        }
    }

    /// <summary>
    /// Draws a random motion from the pool and removes it. For example, with pool {0,1,2,3,4} a
    /// draw of 2 plays emo_V on success or emo_pain on failure and leaves {0,1,3,4}.
    /// </summary>
    void RndMotion(int _chaIndex, Animator _anim)
    {
        int index = UnityEngine.Random.Range(0, motionIndex.Count);
        int motion = motionIndex[index];
        motionIndex.Remove(motion);

		if (isClear || gameMode == 13)
        {
            lookMode = true;
            switch (motion)
            {
                case 0:
                    _anim.Play("emo_clapping");
                    break;
                case 1:
                    _anim.Play("emo_nose");
                    break;
                case 2:
                    _anim.Play("emo_V");
                    break;
                case 3:
                    _anim.Play("emo_thumb");
                    break;
                case 4:
                    _anim.Play("emo_Cheerup");
                    break;
            }
            // On success every motion also switches the face to the noface emotion; on failure the
            // angry motion shows an angry face and the default face becomes tired.
            face[_chaIndex].GetComponent<Emotion>().EmotionOn(eEmotionKind.noface, 1f);
        }
        else
        {
            lookMode = false;
            switch (motion)
            {
                case 0:
                    _anim.Play("emo_disappointing");
                    break;
                case 1:
                    _anim.Play("emo_angry");
                    face[_chaIndex].GetComponent<Emotion>().EmotionOn(eEmotionKind.angry, 1f);
                    break;
                case 2:
                    _anim.Play("emo_pain");
                    break;
                case 3:
                    _anim.Play("emo_what");
                    break;
                case 4:
                    _anim.Play("emo_nose");
                    break;
            }
            face[_chaIndex].GetComponent<Emotion>().SetDefaultEmotion(eEmotionKind.tired);
        }
    }

    /// <summary>
    /// Star children are used as follows: 0 holds the active stars, 1 the inactive ones, and 2 the
    /// condition labels. Each earned star swaps to its active version, plays that star's sound,
    /// turns its label green with a check icon and fires both particle emitters at it. Each missed
    /// star gets a red label with an x icon. Stars are revealed 0.3 s apart.
    /// </summary>
    IEnumerator StarOn()
    {
        for (int i = 0; i < 3; i++)
        {
            Transform txt = stars.GetChild(2).GetChild(i);

            StagePlayData playData = Singleton<StageManager>.Instance.GetPlayData();
            if (playData.GetStar(i))
            {
                Transform star_active = stars.GetChild(0).GetChild(i);
                star_active.gameObject.SetActive(true);
                stars.GetChild(1).GetChild(i).gameObject.SetActive(false);

                audio.PlayOneShot(snd_star[i]);
                txt.GetComponent<UILabel>().color = Color.green;
                txt.GetChild(0).GetComponent<UISprite>().spriteName = "icon_v";

				pt1.position = star_active.position;
				pt2.position = star_active.position;
				pt1.particleEmitter.Emit();
				pt2.particleEmitter.Emit();
            }
            else
            {
                txt.GetComponent<UILabel>().color = Color.red;
                txt.GetChild(0).GetComponent<UISprite>().spriteName = "icon_x";
            }
            txt.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }


    /// <summary>
    /// Spawns the box model for the mode (box for mode 0, flag for mode 10, loot package otherwise)
    /// with its matching helper text.
    /// </summary>
    private void ShowGiftBox()
    {
        string text = string.Empty;

        switch (this.gameMode)
        {
            case 0:
                text = Localization.Get("touchGiftBox");
                this.giftBox = GameManager.Instance.ResourcesLoadGameObject("get_giftbox");
                break;

            case 10:
                text = Localization.Get("touchGiftFlag");
                this.giftBox = GameManager.Instance.ResourcesLoadGameObject("get_pvpflag");
                break;

            default:
                text = Localization.Get("touchGiftPackage");
                this.giftBox = GameManager.Instance.ResourcesLoadGameObject("get_monloot");
                break;
        }

        // Placed 5 units forward and turned 180 degrees around Y.
        this.giftBox.position = Vector3.forward * 5f;
        this.giftBox.rotation = Quaternion.Euler(0f, -180f, 0f);

        if (isClear)
        {
            // On a clear, the drop and open animations are slowed, the tap hint is shown, every
            // face shows surprise, and the drop sound follows 0.5 s later; StageSuccess waits
            // until giftBox_drop stops playing.
            this.giftBox.animation["giftBox_drop"].speed = 0.4f;
            this.giftBox.animation["giftBox_open"].speed = 0.3f;

            txt_helper.GetComponent<UILabel>().text = text;
            txt_helper.gameObject.SetActive(true);

            // Emotion

            for (int i = 0; i < this.face.Count; i++)
            {
                if (this.face[i] != null)
                {
                    this.face[i].GetComponent<Emotion>().EmotionOn(eEmotionKind.surprise, 1f);
                }
            }

            StartCoroutine(SoundBoxDrop());
        }
        else
        {
            // On failure only the fail animation plays, with no tap hint.
            this.giftBox.animation["giftBox_fail"].speed = 0.3f;
            this.giftBox.animation.Play("giftBox_fail");
        }
    }

    IEnumerator SoundBoxDrop()
    {
        yield return new WaitForSeconds(0.5f);
        
        audio.PlayOneShot(this.snd_dropBox);
    }

    /// <summary>
    /// Mode 10 requests the pvp reward at once with the success callback; other modes ask
    /// StageManager for the stage reward with both callbacks.
    /// </summary>
    private void OpenGiftBox()
    {
        switch (this.gameMode)
        {
            case 10:
                StartCoroutine(GetPvpReward(0f, OpenGiftBox_CB_Success, null));
                break;
            default:
                Singleton<StageManager>.Instance.ReceiveReward(OpenGiftBox_CB_Success, OpenGiftBox_CB_Fail);
                break;
        }
    }

    /// <summary>
    /// Opens the box with sound and shine particles, then schedules Home in 3 s while the
    /// characters play LookUp motions.
    /// </summary>
    public void OpenGiftBox_CB_Success()
    {
        this.giftBox.animation.Play("giftBox_open");
        audio.PlayOneShot(this.snd_openBox);

        ef_shine.SetActive(true);
        ef_shine.transform.GetChild(1).particleEmitter.Emit();

        StartCoroutine(Home(3.0f));
        StartCoroutine(LookUp());
    }

    /// <summary>
    /// Uses anim[0], so at least one character must have been spawned.
    /// </summary>
    public void OpenGiftBox_CB_Fail()
    {
        anim[0].Play("emo_what");
        StartCoroutine(Home(1.0f));
    }

    /// <summary>
    /// Reward amounts come from the eCoinPoint and eGoldPoint values for win or loss; gold is
    /// multiplied by the league from the saved pvp points, so league 3 gives three times the base
    /// value. After _delay the packet is built with the win or lose code, and zero amounts are left
    /// out.
    /// </summary>
    IEnumerator GetPvpReward(float _delay, Action _successCB, Action _failCB)
    {
        int pvpPoint = (int)Singleton<GuildManager>.Instance.GetData().pvpPoint;
        int league = BALANCE.GetPvpLeague(pvpPoint);

        int coinCount = 0;
        int goldCount = 0;
        if (isClear)
        {
            coinCount = (int)eCoinPoint.Victory;
            goldCount = (int)eGoldPoint.Victory * league;
        }
        else
        {
            coinCount = (int)eCoinPoint.Defeat;
            goldCount = (int)eGoldPoint.Defeat * league;
        }

        yield return new WaitForSeconds(_delay);

		CUserRewardPacket rewardPacket = new CUserRewardPacket();
		if (isClear)
		{
			rewardPacket.reqType = (int)PACKET_CODE.PVP_WIN_REWARD;
		}
		else
		{
			rewardPacket.reqType = (int)PACKET_CODE.PVP_LOSE_REWARD;
		}
        rewardPacket.isSave = true;
        rewardPacket.showUI = true;

        if (coinCount > 0)
        {
            rewardPacket.AddReward((int)eItemType.Coin, 0, coinCount, 0, string.Empty);
        }
        if (goldCount > 0)
        {
            rewardPacket.AddReward((int)eItemType.Gold, 0, goldCount, 0, string.Empty);
        }

        // 보상을 요청하고 성공했을 때의 콜백이 있으면 보상 이후에 보내준다.
        Singleton<RewardManager>.Instance.SetCallbackAction(_successCB);
        Singleton<RewardManager>.Instance.ExcutePacket(rewardPacket);

        if (_successCB != null)
        {
            _successCB();
        }
    }

    /// <summary>
    /// Blends the look-at weight and target for all characters, refreshes hearts whenever the
    /// server-clock second changes, and lets Escape go to House while the buttons are visible.
    /// </summary>
    void Update()
    {
        if(lookMode)
        {
            // At 3 units per second, a full change between 0 and 1 takes about a third of a
            // second.
            lookWeight = Mathf.MoveTowards(lookWeight, 1f, Time.deltaTime * 3f);
        }
        else
        {
            lookWeight = Mathf.MoveTowards(lookWeight, 0f, Time.deltaTime * 3f);
        }
        // At 60 fps the factor is about 0.17, so roughly a sixth of the remaining distance is
        // covered each frame.
        curLookTargetPos = Vector3.Lerp(curLookTargetPos, lookTargetPos, Time.deltaTime * 10f);
        for(int i = 0; i < anim.Count; i++)
        {
            if(anim[i] != null)
            {
                anim[i].SetLookAtPosition(curLookTargetPos);
                anim[i].SetLookAtWeight(lookWeight);
            }
        }

        DateTime now = Singleton<UserManager>.Instance.GetServerTime();
        // Fires on any change of the Second field, for example from 12:00:05 to 12:00:06.
        if (now.Second != saveDateTime.Second)
        {
            saveDateTime = now;

            Singleton<GuildManager>.Instance.UpdateHeartData();
            Refresh_HeartUI();
        }

		if (btns.gameObject.activeInHierarchy)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ToHouse();
			}
		}
    }

    /// <summary>
    /// Shows the count and refill timer for heart type 0 on the bread labels.
    /// </summary>
    private void Refresh_HeartUI()
    {
        txt_bread.text = Singleton<GuildManager>.Instance.GetHeartCount(0).ToString();
		txt_breadTime.text = Singleton<GuildManager>.Instance.GetHeartRemainTimeString(0);
    }

    /// <summary>
    /// After the delay it turns off the shine, aims the characters back at the camera, clears pvp
    /// enemy knights and item popups, and then leaves or sets up the buttons.
    /// </summary>
    IEnumerator Home(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ef_shine.SetActive(false);

        lookTargetPos = Camera.main.transform.position;
        if (Singleton<PvpManager>.Instance.enemyKnight.GetCount() > 0)
        {
            Singleton<PvpManager>.Instance.enemyKnight.Clear();
        }
        ItemPopupManager.Instance.DeleteAllItemPopup();
        // Only mode 0 stays on this screen; every other mode moves to House.
        if (gameMode != 0)
        {
            ToHouse();
        }
        else
        {
            btns.gameObject.SetActive(true);
            btns.GetChild(0).gameObject.SetActive(true);
            int curHeart = Singleton<GuildManager>.Instance.GetHeartCount(0);
            GameManager.Instance.CheckTutorial();
            int curIndex = GameManager.Instance.GetStoryIndex();
            // The retry and next buttons can be enabled only when the story index is below 0 and
            // no level-up happened; otherwise both are disabled and the marker under the first
            // button is shown.
            if (curIndex < 0 && levelupCount == 0)
            {
                // 무한 반복 조건 체크
                if (curHeart >= stageAssetData._needHeart)
                {
                    // Retry is enabled when current hearts cover this stage's cost.
                    SetButtonActive(btns.GetChild(1), true, stageAssetData._needHeart);

                    // At VIP level 2 or above with repeat mode on, the automatic retry countdown
                    // replaces the buttons and Home ends here.
                    if (Singleton<GuildManager>.Instance.GetVIPLevel() >= 2)
                    {
                        if (Singleton<StageManager>.Instance.GetRepeatMode())
                        {
                            StartCoroutine(StageStart_RepeatReady());
                            btns.gameObject.SetActive(false);
                            yield break;
                        }
                    }
                }
                else
                {
                    SetButtonActive(btns.GetChild(1), false, stageAssetData._needHeart);
                }
                if (isClear && nextStageData != null)
                {
                    // For example, 4 hearts against a next-stage cost of 5 gives a gray button
                    // with a red "5".
                    if (curHeart >= nextStageData._needHeart)
                    {
                        SetButtonActive(btns.GetChild(2), true, nextStageData._needHeart);
                    }
                    else
                    {
                        SetButtonActive(btns.GetChild(2), false, nextStageData._needHeart);
                    }
                }
                else
                {
                    // With no clear or no next stage, the next button is disabled and its heart
                    // label hidden.
                    SetButtonActive(btns.GetChild(2), false, 0);
                }
                btns.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                SetButtonActive(btns.GetChild(1), false, 0);
                SetButtonActive(btns.GetChild(2), false, 0);
                btns.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
        }
    }


	/// <summary>
	/// Hooked to the countdown's cancel button; StageStart_RepeatReady checks the flag each frame.
	/// </summary>
	public void CancelRepeatReady()
	{
		cancelRepeatReady = true;
	}

	/// <summary>
	/// Counts down 3 s with the label showing (int)delay + 1, so 2.4 s left shows "3" and 0.2 s
	/// shows "1". Cancelling turns repeat mode off and reruns Home at once to show the buttons;
	/// finishing keeps repeat mode on and retries the stage.
	/// </summary>
	IEnumerator StageStart_RepeatReady()
	{
		if (set_repeatPlay == null)
		{
			set_repeatPlay = GameManager.Instance.ResourcesLoadGUI(GameObject.FindWithTag("pack_ui"), "ui/set_repeatPlay");
			// The cancel handler is added only when the panel is first created, so it is not
			// registered twice.
			EventDelegate.Add(set_repeatPlay.Find("bt_cancel").GetComponent<UIButton>().onClick, CancelRepeatReady);
		}

		set_repeatPlay.gameObject.SetActive(true);
		UILabel num_count = set_repeatPlay.Find("num_count").GetComponent<UILabel>();

		float delay = 3f;

		while (delay > 0f)
		{
			if (cancelRepeatReady)
			{
				cancelRepeatReady = false;
				set_repeatPlay.gameObject.SetActive(false);
				Singleton<StageManager>.Instance.SetRepeatMode(false);
				
				StartCoroutine(Home(0f));
				yield break;
			}
			delay -= Time.deltaTime;
			num_count.text = ((int)delay + 1).ToString();
			yield return null;
		}
		Singleton<StageManager>.Instance.SetRepeatMode(true);

		ToRetryStage();

	}

    public void ToHouse()
    {
        Debug.Log("house");
        // Turns repeat mode off before changing scene, so leaving ends any automatic retry chain.
        Singleton<StageManager>.Instance.SetRepeatMode(false);
        GameManager.Instance.MoveScene("House");
    }

    public void ToRetryStage()
    {
        Debug.Log("retry");
        // Hands the retry to StageManager; repeat mode keeps whatever value it has at that point.
        Singleton<StageManager>.Instance.SetStageModeRetry();
    }

    public void ToNextStage()
    {
        Debug.Log("next");
        // Passes nextStageData as it is, which is null when Start found no different next stage.
        Singleton<StageManager>.Instance.SetStageModeNext(nextStageData);
    }
}
