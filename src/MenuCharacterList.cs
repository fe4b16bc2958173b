/*
 * Builds and keeps a horizontal row of character buttons, one per hired character held by
 * KnightManager, plus a trailing hire button while fewer than 12 are hired. Awake creates the hire
 * button and three hidden team markers, and Start calls ShowItem, which sorts the roster, draws
 * every slot through DrawKnightSlot and sets the drag span. DrawKnightSlot creates a missing
 * button on demand, so the position of a button in ltKnightObjList always equals its KnightManager
 * slot index. The dispatch and team-mark methods later tint, flag or re-parent parts of those same
 * buttons, looked up by that slot index.
 */
using UnityEngine;
using System.Collections.Generic;

using PrinoNia;
using GameAsset;
using TalvoLio;

public class MenuCharacterList : MonoBehaviour
{
    // 리스트 형식 UI ( 프리팹 )
    public GameObject bt_select_character, bt_select_character_empty;

    // 마커 형식 UI ( 프리팹 )
    public GameObject mark_v_og;

    // 리스트 들의 부모~
    private Cha_Control_House script_chaControl;
    private UI_House script_ui;

    // 버튼 모음
    private List<Transform> ltKnightObjList;

    // 캐릭터 고용
    private Transform bt_newCharacter;
    /// <summary>
    /// A single marker that MainChaMark moves onto the main character's button; it only takes the
    /// button's position and is not re-parented.
    /// </summary>
    public Transform mark_mainCha;

    /// <summary>
    /// Set on the first ShowItem call, so only that call snaps the list to its start position and
    /// later redraws keep the user's scroll.
    /// </summary>
    private bool firstArray = false;

    // 팀 선택 마크 ( 선택 인덱스 표시용, 전투 팀선택과 관계X )
    private Transform[] mark_v = new Transform[3];

    // Item Width
    private int spacing = 110;

    /// <summary>
    /// Awake overwrites this with the manager's count; DrawKnightSlot and DrawKnightEnergyGaugeAll
    /// refresh it again.
    /// </summary>
    private int knightCount = 1; // +Rookie

    private void Awake()
    {
        script_chaControl = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
        script_ui = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        ltKnightObjList = new List<Transform>();

        // Sort & Thumbnail Flag Init
        KnightManager.Instance.UpdateThumbnail(true);
        knightCount = KnightManager.Instance.GetCount();

        // The same cap of 12 is applied in ShowItem and DrawKnightSlot, which destroys this button
        // once the roster reaches 12.
        if (knightCount < 12)
        {
            // 캐릭터 고용 버튼
            CreatPlusButton();
        }

        // 마커 생성
        for (int i = 0; i < 3; i++)
        {
            // Each marker starts under the list root at zero scale and inactive. BattleReady
            // switches it active and AddTeamMark scales it up, so it is visible only after both
            // calls.
            mark_v[i] = NGUITools.AddChild(this.gameObject, mark_v_og).transform;
            mark_v[i].localScale = Vector3.zero;
            mark_v[i].gameObject.SetActive(false);
        }
    }

    void Start()
    {
        ShowItem();
    }

    public void ShowTutorialMark(bool _on)
    {
        script_ui.Mark_Tutorial(_on, bt_newCharacter, Vector3.zero);
    }

    /// <summary>
    /// 전투 준비시 팀 선택마크 표시
    /// </summary>
    /// <param name="_on"></param>
    public void BattleReady(bool _on)
    {
        for (int i = 0; i < 3; i++)
        {
            // Each marker is re-centred on its current parent. Markers still under the list root
            // keep zero scale, so activating them shows nothing.
            mark_v[i].localPosition = Vector3.zero;
            mark_v[i].gameObject.SetActive(_on);
        }
    }

    private void CreatPlusButton()
    {
        GameObject obj = NGUITools.AddChild(gameObject, bt_select_character_empty);
        bt_newCharacter = obj.transform;

        EventDelegate.Add(bt_newCharacter.GetComponent<UIButton>().onClick, OnClick_newCharacter);
    }

    public void NewMark(bool _on)
    {
        this.transform.parent.Find("bt_cha/icon_new").gameObject.SetActive(_on);
    }

    private void CreateKnightObjList()
    {
        int idx = ltKnightObjList.Count;    // 리스트에 담긴 갯수가 인덱스 값

        GameObject obj = NGUITools.AddChild(gameObject, bt_select_character);
        Transform item = obj.transform;
        // OnClick_KnightList reads this index to map the clicked button back to its slot.
        item.GetComponent<ButtonHelper>().index = idx;
        // Slots are laid out left to right, for example index 2 at x = 2 * 110 = 220.
        item.localPosition = new Vector3(idx * spacing, 0, 0);
        item.gameObject.SetActive(true);

        // 버튼 이벤트 등록
        EventDelegate.Add(item.GetComponent<UIButton>().onClick, OnClick_KnightList);

        ltKnightObjList.Add(item);
    }

    // 캐릭터 고용
    private void OnClick_newCharacter()
    {
        script_ui.UIOn_BuyCha();
    }

    private void OnClick_KnightList()
    {
        // NGUI sets UIButton.current to the button whose onClick is being dispatched.
        Transform item = UIButton.current.transform;
        int idx = item.GetComponent<ButtonHelper>().index;
        // This accepts the click only when the index is in range and the stored button at that
        // index is the clicked one.
        if (idx >= ltKnightObjList.Count)
            return;
        if (item == ltKnightObjList[idx])
        {
            KnightPlayer knightTmp = KnightManager.Instance.FindSlot(idx);
            if (knightTmp != null)
            {
                // The checks run in order of precedence. An open weekly stage takes the selection
                // first. During guild exploration, a character in a raid opens the dispatch UI
                // instead. In battle-ready mode the character is added to the team; otherwise it
                // becomes the main character.
                if (EvvafenStd.Singleton<UI_Control>.Instance.IsOpenUI(eGUISetID.Weekly))
                {
                    EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Weekly)
                        .GetComponent<UIStage_Weekly>().SelectKnightConfirm(knightTmp);
                    return;
                }

                if (GuildManager.Instance.GetData().GetExploreTime() > 0)
                {
                    // 길드 탐험중
                    if (knightTmp.GetEnterRaid())
                    {
                        // 탐험중 휴식상태 변경불가
                        script_ui.UIOn_Dispatch();
                        return;
                    }
                }
                if (script_ui.IsBattleReady())
                {
                    script_ui.BattleReady_Add(knightTmp, true);
                }
                else
                {
                    script_chaControl.SelectMainKnight(knightTmp, false);
                }
            }
        }
    }

    public void DispatchStart(KnightPlayer _knightPlayer)
    {
        // 회색으로 그리기
        int index = KnightManager.Instance.FindIndex(_knightPlayer.id);
        // The portrait texture (child 0) gets a half-transparent black tint, and DispatchFinish
        // restores white. The index from FindIndex is used directly, so the character must be in
        // the roster.
        ltKnightObjList[index].GetChild(0).GetComponent<UITexture>().color = new Color(0, 0, 0, 0.5f);

        // A non-negative result is the character's team slot. Dispatching hides that slot's marker
        // and writes id 0 into the slot.
        int teamIdx = _knightPlayer.IsGameTeam();
        if (teamIdx >= 0)
        {
            RemoveTeamMark(teamIdx);

            // 전투팀 내용 제거
            KnightManager.Instance.SetGameTeamId(teamIdx, 0, true);
        }
    }

    public void DispatchComplete(KnightPlayer _knightPlayer)
    {
        int index = KnightManager.Instance.FindIndex(_knightPlayer.id);
        // The alarm icon stays on until DispatchFinish hides it.
        ltKnightObjList[index].Find("icon_alarm").gameObject.SetActive(true);
    }

    public void DispatchFinish(KnightPlayer _knightPlayer)
    {
        int index = KnightManager.Instance.FindIndex(_knightPlayer.id);
        ltKnightObjList[index].GetChild(0).GetComponent<UITexture>().color = Color.white;
        ltKnightObjList[index].Find("icon_alarm").gameObject.SetActive(false);
    }

    private void MainChaMark(Transform _parentIcon)
    {
        mark_mainCha.localPosition = _parentIcon.localPosition;
    }

    public void AddTeamMark(int _teamIndex, int _id)
    {
        // _id is used as a slot index into ltKnightObjList, not as a character id.
        AddTeamMark(_teamIndex, ltKnightObjList[_id]);
    }
    public void AddTeamMark(int _teamIndex, Transform _parentIcon)
    {
        // Parenting the marker to the button makes it follow the button, and scale one makes it
        // visible, but only if BattleReady has activated it.
        mark_v[_teamIndex].parent = _parentIcon;
        mark_v[_teamIndex].localPosition = Vector3.zero;
        mark_v[_teamIndex].localScale = Vector3.one;
    }
    public void RemoveTeamMark(int _teamIndex)
    {
        // The marker goes back under the list root and is hidden by zero scale; its active state
        // is left as it was.
        mark_v[_teamIndex].parent = transform;
        mark_v[_teamIndex].localScale = Vector3.zero;
    }

    public void ShowItem()
    {
        // Sorting first makes FindSlot(i) match the order in which the buttons are drawn.
        KnightManager.Instance.SortKnightList();

        for (int i = 0; i < knightCount; ++i)
        {
            DrawKnightSlot(i);
        }
        // For example, 5 characters give 6 widths and a span of 660. At 12 characters the hire
        // button is gone and the count is capped at 12, giving a span of 1320.
        int tmpBtnCount = (knightCount + 1); // +1은 뽑기 항목. 
        tmpBtnCount = Mathf.Min(tmpBtnCount, 12);    // 초과한도 방지

        int maxPosX = script_chaControl.SetDragSpanX(spacing * tmpBtnCount);
        if (!firstArray)
        {
            // 최초 한 번 실행
            firstArray = true;
            // SetDragSpanX's returned x is applied to the list's own position only on this first
            // call.
            transform.localPosition = Vector3.right * maxPosX;
        }
    }

    // 하나만 다시 그린다.
    public void DrawKnightSlot(int slotIndex)
    {
        // 등록된 용병 갯수 확인
        int tmpknightCount = KnightManager.Instance.GetCount();
        // At most one button is created per call, so ShowItem's ascending loop creates buttons 0,
        // 1, 2 and so on in order. A newly hired character gets its button when its slot is drawn.
        if (tmpknightCount > ltKnightObjList.Count)
        {
            CreateKnightObjList();
            // 용병 뽑기 버튼 있다면 이동시키기
            if (bt_newCharacter != null)
            {
                knightCount = KnightManager.Instance.GetCount();
                if (knightCount >= 12)
                {
                    Destroy(bt_newCharacter.gameObject);
                }
                else
                {
                    // With 4 character buttons, the hire button moves to x = 4 * 110 = 440, just
                    // after the last button.
                    bt_newCharacter.localPosition = new Vector3(ltKnightObjList.Count * spacing, 0, 0);
                }
            }
        }

        // slotIndex must be below the button count, which holds once the buttons up to this slot
        // exist.
        Transform item = ltKnightObjList[slotIndex];
        KnightPlayer knightPlayer = KnightManager.Instance.FindSlot(slotIndex);
        if (knightPlayer != null)
        {
            // 메인 마크 확인
            if (knightPlayer == KnightManager.Instance.GetMainKnight())
                MainChaMark(item);

            // 전투 팀마크 확인
            int indexTeam = knightPlayer.IsGameTeam();
            if (indexTeam >= 0)
                AddTeamMark(indexTeam, item);

            // Main Icon
            Transform parentPortraitIcon = item.GetChild(0);
            GameManager.Instance.SetPortrait(knightPlayer, parentPortraitIcon, item.GetChild(1), item.GetChild(2));

            // Energy Gauge
            GameManager.Instance.SetEnergyGauge(knightPlayer.GetActionEnergy(), item.GetChild(3));

            // Icon_GetReward
            bool tmpChk = knightPlayer.GetMissionReward(); // 임무 완료 보상(이름)
            // During guild exploration the reward icon is always hidden and characters in a raid
            // are dimmed. Otherwise the icon's active state is the inverse of GetMissionReward and
            // the portrait is drawn white.
            if (GuildManager.Instance.GetData().GetExploreTime() > 0)
            {
                // 길드 탐험중
                parentPortraitIcon.GetChild(0).gameObject.SetActive(false);
                if (knightPlayer.GetEnterRaid())
                {
                    // 휴식상태
                    item.GetChild(0).GetComponent<UITexture>().color = new Color(0f, 0f, 0f, 0.5f);
                }
                else
                {
                    item.GetChild(0).GetComponent<UITexture>().color = Color.white;
                }
            }
            else
            {
                parentPortraitIcon.GetChild(0).gameObject.SetActive(!tmpChk);
                item.GetChild(0).GetComponent<UITexture>().color = Color.white;
            }
        }
    }

    /// <summary>
	/// 용병 에너지 UI 갱신
	/// </summary>
    // 난이도 도전시 에너지 변경이 일어난다.
    public void DrawKnightEnergyGaugeAll()
    {
        // The count is re-read from the manager. A button must already exist for every slot, or
        // the list index below is out of range.
        knightCount = KnightManager.Instance.GetCount();

        for (int i = 0; i < knightCount; ++i)
        {
            KnightPlayer knightPlayer = KnightManager.Instance.FindSlot(i);
            Transform item = ltKnightObjList[i];

            // Energy Gauge
            GameManager.Instance.SetEnergyGauge(knightPlayer.GetActionEnergy(), item.GetChild(3));
        }
    }

    // 갱신이 필요한 것만 따로 갱신!
    public void DrawKnightSlot_ID(long knightId)
    {
        // 인덱스 찾아보고
        int indexKnight = KnightManager.Instance.FindIndex(knightId);

        // 못 찾았을때 리턴
        if (indexKnight == -1)
            return;

        // 갱신!!
        DrawKnightSlot(indexKnight);
    }

    /// <summary>
    /// 자동으로 던전 돌려주는 용병 아이콘 표시 예약되지 않은 기능...
    /// </summary>
    public void SetIconAuto(long knightId)
    {
    }
}
