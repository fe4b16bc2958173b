/*
 * Drives the mode-select menu of the map scene. Awake caches three button groups (set1, set2,
 * set3), the PvP heart labels and the scene's UI_House, then shows set1. Start calls UnlockMode,
 * which greys out and locks each mode button by guild level and fills in its count label. When a
 * mode button is clicked, SetMode checks the same level thresholds again before asking UI_House to
 * open that mode, so the locks that are drawn and the checks that are applied stay in step. Heart
 * labels are refreshed on demand through the RefreshUI methods.
 */
using UnityEngine;

using TalvoLio;
using EvvafenStd;

// map메인씬의 ui를 관리한다.
public class UI_GameMode : MonoBehaviour
{
    // buttons
    private Transform bt_explore;
    private Transform bt_quest;
    private Transform bt_pvp;
    private Transform bt_weekly;
    private Transform bt_defense;
    private Transform bt_arena;
    private Transform bt_mission;

    // 버튼 setting
    private Color buttonColor = new Color(1, 0.9f, 0.8f, 1f);

    /// <summary>
    /// Shared UI_House found by the "ui" tag in Awake; menu switches and mode entry are all passed
    /// to it.
    /// </summary>
    UI_House script_ui;

    Transform set1;
    Transform set2;
    Transform set3;
      UILabel num_pvp;
    UILabel num_pvpTime;
    void Awake()
    {
        set1 = transform.Find("set1");
        set2 = transform.Find("set2");
        set3 = transform.Find("set3");

        bt_explore = set1.Find("bt_explore");
        bt_pvp = set1.Find("bt_pvp");
        bt_mission = set1.Find("bt_mission");

        bt_quest = set2.Find("bt_quest"); // 일일 던전
        bt_weekly = set2.Find("bt_weekly");     // 위클리 던전
        bt_defense = set2.Find("bt_defense");
        bt_arena = set2.Find("bt_arena");

        // The time label is a child of the amount label, so hiding num_pvp in UnlockMode hides
        // both.
        num_pvp = set1.Find("bt_pvp/gauge_pvp/num_amount").GetComponent<UILabel>();
        num_pvpTime = set1.Find("bt_pvp/gauge_pvp/num_amount/num_time").GetComponent<UILabel>();
        // script_ui must be assigned before ShowMainMenu runs, because ShowMainMenu calls
        // RefreshTutorialMark on it.
        script_ui = GameObject.FindWithTag("ui").GetComponent<UI_House>();

        ShowMainMenu();
    }

    public void ShowMainMenu()
    {
        // set1 is the main menu and set2 the sub menu; set3 is kept hidden by both show methods.
        set1.gameObject.SetActive(true);
        set2.gameObject.SetActive(false);
        set3.gameObject.SetActive(false);

        script_ui.RefreshTutorialMark();
    }

    public void ShowSubMenu()
    {
        // The sub menu needs guild level 5, the same threshold as the quest button in SetMode and
        // UnlockMode; below it, an error is shown and the visible set stays as it was.
        if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() < 5)
        {
            // 길드레벨이 달라요.
            string str = string.Format(Localization.Get("errorMsg_100"), 5.ToString());
            GameManager.Instance.SimpleError_Direct(str);
            return;
        }
        set1.gameObject.SetActive(false);
        set2.gameObject.SetActive(true);
        set3.gameObject.SetActive(false);

        script_ui.RefreshTutorialMark();
    }

    //---------------------------------------

    public Transform GetButton_Pvp()
    {
        return bt_pvp;
    }

    public Transform GetButton_Quest()
    {
        // Returns the quest button while the sub menu is visible, or when set1 has no mission
        // button; otherwise it returns the main menu's mission button.
        if (set2.gameObject.activeInHierarchy || bt_mission == null)
            return bt_quest;

        return bt_mission;
    }

    public Transform GetButton_Explore()
    {
        return bt_explore;
    }


    //-------------------------------------------

    public void GotoHome()
    {
        script_ui.GotoHome();
    }

    public void AutoDeck()
    {
        script_ui.AutoDeck();
    }


    // 모드 버튼을 클릭했을때.
    public void SetMode()
    {
        // UIButton.current is only set during an NGUI click callback, so SetMode must be wired as
        // a button's onClick. The ButtonHelper index picks the mode, and any index outside 0–5
        // does nothing.
        int _index = UIButton.current.transform.GetComponent<ButtonHelper>().index;

        switch (_index)
        {
            case 0: // 모드진입 pvp
                // PvP needs guild level 10; the threshold is formatted into the errorMsg_100 text.
                if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() >= 10)
                    script_ui.UIOn_StagePvp();
                else
                {
                    string str = string.Format(Localization.Get("errorMsg_100"), 10.ToString());
                    GameManager.Instance.SimpleError_Direct(str);
                }
                break;

            case 1: // 모드진입 nomalmode
                // Normal mode has no level gate but needs at least 3 knights in the team. During
                // tutorial step 2 a deck is built automatically and entry continues; otherwise the
                // error is shown and the method returns.
                if (EvvafenStd.Singleton<KnightManager>.Instance.GetGameTeamCount() < 3)
                {
                    if (GameManager.Instance.GetTutorialIndex() == 2)
                        script_ui.AutoDeck();
                    else
                    {
                        GameManager.Instance.SimpleError("errorMsg_007");   // ==  "형성된 덱이 없습니다." 
                        return;
                    }
                }
                script_ui.UIOn_StageExplore();
                break;

            case 2: // 모드진입 dungeon.
                if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() >= 5)
                    script_ui.UIOn_Quest();
                else
                {
                    string str = string.Format(Localization.Get("errorMsg_100"), 5.ToString());
                    GameManager.Instance.SimpleError_Direct(str);
                }
                break;

            case 3: // 모드진입 weeklydungeon.
                if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() >= 15)
                    script_ui.UIOn_Weekly();
                else
                {
                    string str = string.Format(Localization.Get("errorMsg_100"), 15.ToString());
                    GameManager.Instance.SimpleError_Direct(str);
                }
                break;

            case 4: // 모드진입 defense dungeon.
                if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() >= 20)
                    script_ui.UIOn_StageDefense();
                else
                {
                    string str = string.Format(Localization.Get("errorMsg_100"), 20.ToString());
                    GameManager.Instance.SimpleError_Direct(str);
                }
                break;

            case 5: // 모드진입 arena.
                // Arena needs level 25 and also a non-zero arenaIndex; these two cases show
                // different errors.
                if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() < 25)
                {
                    string str = string.Format(Localization.Get("errorMsg_100"), 25.ToString());
                    GameManager.Instance.SimpleError_Direct(str);
                }
                else if (EvvafenStd.Singleton<GuildManager>.Instance.GetData().arenaIndex == 0)
                    GameManager.Instance.SimpleError("errorCode_10064");  // ==  "랭킹 정보 없음."
                else
                    script_ui.UIOn_StageArena();

                break;
        }
    }


    void Start()
    {
        // Start runs after every Awake, so the buttons and labels cached there already exist when
        // UnlockMode reads them.
        UnlockMode();
    }

    // 모드버튼의 잠금여부 체크 & 각 잠금여부에 따른 UI
    public void UnlockMode()
    {
        // The thresholds below (5, 10, 15, 20, 25) match SetMode, so a button drawn unlocked can
        // also be entered.
        int level = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel();

        // 젤 기본모드인 '탐색' 모드는 항상 잠금 해제 상태입니다.
        bt_explore.Find("bg").GetComponent<UISprite>().color = this.buttonColor;

        if (level < 5) // 1. 퀘스트
        {
            // (!) 잠겨있으면 게이지도 숨겨야 합니다.
            bt_quest.Find("gauge_quest").gameObject.SetActive(false);
            bt_quest.Find("icon_lock").gameObject.SetActive(true);
            bt_quest.Find("bg").GetComponent<UISprite>().color = Color.gray;
            if (null != bt_mission)
            {
                bt_mission.Find("icon_lock").gameObject.SetActive(true);
                bt_mission.Find("bg").GetComponent<UISprite>().color = Color.gray;
            }
        }
        else
        {
            bt_quest.Find("gauge_quest").gameObject.SetActive(true);
            bt_quest.Find("icon_lock").gameObject.SetActive(false);
            bt_quest.Find("bg").GetComponent<UISprite>().color = buttonColor;
            if (null != bt_mission)
            {
                bt_mission.Find("icon_lock").gameObject.SetActive(false);
                bt_mission.Find("bg").GetComponent<UISprite>().color = buttonColor;
            }

            // The gauge shows dungeons left rather than cleared: with 3 daily dungeons and 1
            // cleared, the label reads "2/3".
            int clearCount = 0;
            int count = EvvafenStd.Singleton<DailyDungeonManager>.Instance.GetCount();
            for (int i = 0; i < count; i++)
            {
                HiDailyDungeon hiDungeon = EvvafenStd.Singleton<DailyDungeonManager>.Instance.m_ltDailyDungeon[i];
                if (hiDungeon.IsClear())
                    ++clearCount;
            }

            bt_quest.Find("gauge_quest").GetChild(0).GetComponent<UILabel>().text = (count - clearCount) + "/" + count;
        }

        if (level < 10) // 2. pvp
        {
            bt_pvp.Find("icon_lock").gameObject.SetActive(true);
            bt_pvp.Find("bg").GetComponent<UISprite>().color = Color.gray;
            num_pvp.gameObject.SetActive(false);
        }
        else
        {
            bt_pvp.Find("icon_lock").gameObject.SetActive(false);
            bt_pvp.Find("bg").GetComponent<UISprite>().color = buttonColor;
            // num_pvp is activated before RefreshUI_PvpHeart because that method returns early
            // while the label is inactive in the hierarchy.
            num_pvp.gameObject.SetActive(true);
            RefreshUI_PvpHeart();
        }

        if (level < 15) // 3. weekly
        {
            // (!) 잠겨있으면 게이지도 숨겨야 합니다.
            bt_weekly.Find("gauge_weekly").gameObject.SetActive(false);
            bt_weekly.Find("icon_lock").gameObject.SetActive(true);
            bt_weekly.Find("bg").GetComponent<UISprite>().color = Color.gray;
        }
        else
        {
            bt_weekly.Find("gauge_weekly").gameObject.SetActive(true);
            bt_weekly.Find("icon_lock").gameObject.SetActive(false);
            bt_weekly.Find("bg").GetComponent<UISprite>().color = buttonColor;
            // The weekly label is weeklyCount over a fixed 3, and the defense label below is over
            // a fixed 2.
            bt_weekly.Find("gauge_weekly").GetChild(0).GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetData().weeklyCount + "/" + 3;
        }

        if (level < 20) // 4. defense
        {
            // (!) 잠겨있으면 게이지도 숨겨야 합니다.
            bt_defense.Find("gauge_defense").gameObject.SetActive(false);
            bt_defense.Find("icon_lock").gameObject.SetActive(true);
            bt_defense.Find("bg").GetComponent<UISprite>().color = Color.gray;
        }
        else
        {
            bt_defense.Find("gauge_defense").gameObject.SetActive(true);
            bt_defense.Find("icon_lock").gameObject.SetActive(false);
            bt_defense.Find("bg").GetComponent<UISprite>().color = buttonColor;
            bt_defense.Find("gauge_defense").GetChild(0).GetComponent<UILabel>().text = EvvafenStd.Singleton<GuildManager>.Instance.GetData().defenseCount + "/" + 2;
        }

        // The arena lock also depends on arenaIndex, matching case 5 of SetMode, and its gauge
        // gets no text here.
        if (level < 25 || EvvafenStd.Singleton<GuildManager>.Instance.GetData().arenaIndex == 0) // 5. arena
        {
            // (!) 잠겨있으면 게이지도 숨겨야 합니다.
            bt_arena.Find("gauge_arena").gameObject.SetActive(false);
            bt_arena.Find("icon_lock").gameObject.SetActive(true);
            bt_arena.Find("bg").GetComponent<UISprite>().color = Color.gray;
        }
        else
        {
            bt_arena.Find("gauge_arena").gameObject.SetActive(true);
            bt_arena.Find("icon_lock").gameObject.SetActive(false);
            bt_arena.Find("bg").GetComponent<UISprite>().color = buttonColor;
        }

    }


    // EXPLORE ---------------------
    public void RefreshUI_ExploreHeart(int heartCount, string timeString)
    {
    }


    // DUNGEON ---------------------
    public void RefreshUI_DungeonHeart(int heartCount, string timeString)
    {
    }


    // PVP ---------------------
    public void RefreshUI_PvpHeart()
    {
        // Safe to call before Awake or while PvP is locked: it returns without change in both
        // cases.
        if (null == num_pvp)
            return;

        if (false == num_pvp.gameObject.activeInHierarchy)
            return;

        int heartCount = EvvafenStd.Singleton<GuildManager>.Instance.GetPvpHeart();
        // Heart slot 1 is read for both the count and the timer; with 4 hearts and a max of 10,
        // num_pvp shows "4/10".
        int heartMax = EvvafenStd.Singleton<GuildManager>.Instance.GetData().GetMaxHeart(1);

		num_pvp.text = heartCount.ToString() + "/" + heartMax.ToString();
		num_pvpTime.text = EvvafenStd.Singleton<GuildManager>.Instance.GetHeartRemainTimeString(1);
    }


    // TODAY ---------------------
    public void RefreshUI_TodaysHeart(int heartCount, string timeString)
    {
    }


    // RIDE ---------------------
    public void RefreshUI_RideHeart(int heartCount, string timeString)
    {
    }

    public void Refresh_HeartUI()
    {
        // Reads heart slot 0 and passes its count and timer text to RefreshUI_ExploreHeart.
        int heartCount = EvvafenStd.Singleton<GuildManager>.Instance.GetHeartCount(0);
        string timeString = EvvafenStd.Singleton<GuildManager>.Instance.GetHeartRemainTimeString(0);
        this.RefreshUI_ExploreHeart(heartCount,timeString);
    }


}
