/*
 * Drives the guild quest screen. For the guild's current level it looks up a quest entry and fills
 * the banner with that entry's grade, level, job and upgrade requirements. It then builds a scroll
 * list of the knights that pass IsDispatch for that entry. Clicking a row's select or selected
 * button adds or removes that knight's id, and every change reruns ShowQuestList to redraw.
 * BtnClick_Levelup spends a selection of exactly the required size to raise the guild level. Row
 * transforms, their two buttons and the listed ids sit in parallel lists indexed by row position.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvafenStd;

public class UI_GuildQuest : MonoBehaviour 
{
	public GameObject list_quest_item;    
    public GameObject obj_scrollViewQuest;
    public UIScrollView script_scrollView;
	/// <summary>
	/// Rows are created on demand and kept for reuse, so this list only grows; rows beyond the
	/// current knight count are hidden, not destroyed.
	/// </summary>
	private List<Transform> ltKnightListObj;    
    private List<Transform> ltSelectButtonObj;
    private List<Transform> ltSelectedButtonObj;
    private int spacing = 115;
    private UI_House script_UI_House;

    /// <summary>
    /// Knight ids in row order, rebuilt by every ShowQuestList; row i of the button lists shows
    /// ltListKnightId[i].
    /// </summary>
    private List<long> ltListKnightId;
    /// <summary>
    /// Knight ids chosen for dispatch, with no duplicates because both add paths check Exists
    /// first.
    /// </summary>
    private List<long> ltSelectKnightId;
    public GameObject txt_warning;
	

	///////////////////////////////////////////////////////////////////////////////////////////
	// 생성자.
	//
	void Awake()
	{
        ltKnightListObj = new List<Transform>();
        ltSelectButtonObj = new List<Transform>();
        ltSelectedButtonObj = new List<Transform>();
        // An object tagged ui that carries UI_House must already exist by Awake, or GetComponent
        // is called on null.
        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();

        ltListKnightId = new List<long>();
        ltSelectKnightId = new List<long>();
	}

	// for initialization
	void Start() 
    {
	}

    public void StartUI()
    {
        Singleton<UI_Control>.Instance.StartUI(eGUISetID.GuildQuest);
    }

    public void CloseUI()
    {
        Singleton<UI_Control>.Instance.CloseUI(eGUISetID.GuildQuest);
    }

    void OnStartQuestUI()
    {
        // Clearing both lists on open means every visit starts with an empty selection.
        ltListKnightId.Clear();
        ltSelectKnightId.Clear();
        ShowQuestList();
    }

    void OnCloseQuestUI()
    {
    }

    void ButtonSelectClickObject()
    {
        Transform parent = UIButton.current.transform;
        int index = -1;
        // The clicked button is matched by reference to its row position, and that position is
        // also the index into ltListKnightId.
        for (int i = 0; i < ltSelectButtonObj.Count; i++)
        {
            if (parent == ltSelectButtonObj[i])
            {
                index = i;
                Debug.Log("UI_GuildQuest.ButtonSelectClickObject:" + index);
                break;
            }
        }

        // Ignores buttons that were not found and leftover rows from an earlier, longer list.
        if (index < 0 || index >= ltListKnightId.Count)
            return;

        long selectKnightId = ltListKnightId[index];
        // AddDispatchKnight checks eligibility again and redraws; a knight who is already selected
        // is ignored.
        if (ltSelectKnightId.Exists(item => item == selectKnightId) == false)
        {
            AddDispatchKnight(selectKnightId);
        }
    }

    void ButtonSelectedClickObject()
    {
        Transform parent = UIButton.current.transform;
        int index = -1;
        // This loop does not break, so the last matching row would win; each row has its own
        // button, so at most one matches.
        for (int i = 0; i < ltSelectedButtonObj.Count; i++)
        {
            if (parent == ltSelectedButtonObj[i])
            {
                index = i;
                Debug.Log("UI_GuildQuest.ButtonSelectedClickObject:" + index);
            }
        }

        if (index < 0 || index >= ltListKnightId.Count)
            return;

        long selectKnightId = ltListKnightId[index];
        // Removing the id and redrawing puts the row back in its select state.
        if (ltSelectKnightId.Exists(item => item == selectKnightId))
        {
            ltSelectKnightId.Remove(selectKnightId);
            ShowQuestList();
        }
    }

   
    public void ShowQuestList()
    {
        // Everything below is looked up by child path under bg_detail, so renaming a prefab child
        // causes a null reference here.
        Transform parTf = transform.Find("bg_detail");
        int newLevel = Singleton<TalvoLio.GuildManager>.Instance.GetLevel();

        // 타이틀 보이기.
        string guildTitle = Localization.Get("guild_quest_title");
        parTf.Find("bg_title/txt_title").GetComponent<UILabel>().text = guildTitle;
        

        // 레벨별 퀘스트 배너정보 업데이트.
        GameAsset.AssetGuildQuest assetInfo = Singleton<GameAsset.AssetManager>.Instance.GuildQuest.FindLevel(newLevel);
        // With no quest entry for the current level the tags are hidden and the method returns
        // before the knight list or warning is touched, so those keep their last state.
        if (assetInfo == null)
        {
            parTf.Find("tag_grade/icon_grade").gameObject.SetActive(false);
            parTf.Find("tag_level/txt_level").gameObject.SetActive(false);
            parTf.Find("tag_job/txt_job").gameObject.SetActive(false);
            return;
        }
        else
        {
            parTf.Find("tag_grade/icon_grade").gameObject.SetActive(true);
            parTf.Find("tag_level/txt_level").gameObject.SetActive(true);
            parTf.Find("tag_job/txt_job").gameObject.SetActive(true);
        }

        parTf.Find("tag_grade/icon_grade").GetComponent<UISprite>().spriteName = "icon_Grade" + assetInfo._knightGrade;
        // Shows, for example, 30 followed by the localized above word in subscript.
        parTf.Find("tag_level/txt_level").GetComponent<UILabel>().text = assetInfo._limitLevel + " [sub]" + Localization.Get("above") + "[/sub]";
        // A job index of 0 or less means any job is accepted.
        if (assetInfo._jobIndex > 0)
        {
            string jobName = Singleton<GameAsset.AssetManager>.Instance.KnightList.FindResName((short)assetInfo._jobIndex);
            parTf.Find("tag_job/txt_job").GetComponent<UILabel>().text = jobName;
        }
        else
        {
            parTf.Find("tag_job/txt_job").GetComponent<UILabel>().text = Localization.Get("inconsiderable");
        }

        // 업적조건..
        int upgrade = assetInfo._upgrade;
        if (upgrade > 0)
        {
            parTf.Find("tag_upgrade/txt_upgrade").GetComponent<UILabel>().text = upgrade + " [sub]" + Localization.Get("above") + "[/sub]";
        }
        else
        {
            parTf.Find("tag_upgrade/txt_upgrade").GetComponent<UILabel>().text = Localization.Get("inconsiderable");
        }


        // 캐릭터 리스트 보이기.		
        Transform tfCharRoullete = parTf.Find("bt_select_character"); 
        // Resets the summary slot to its empty look: no portrait, the grade 1 colour dimmed to
        // 60%, and no grade icon. The selected knight, if any, is drawn over this afterwards.
        tfCharRoullete.GetChild(0).gameObject.SetActive(false);
        tfCharRoullete.GetChild(1).GetComponent<UISprite>().color = GameManager.Instance.SetGradeColor(1) * 0.6f;
        tfCharRoullete.GetChild(3).gameObject.SetActive(false);
        // 선택된 캐릭터 보이기.
        if (ltSelectKnightId.Count > 0)
        {
            long selesctKnightId = ltSelectKnightId[0];
            TalvoLio.KnightPlayer pSelectKnight = Singleton<KnightManager>.Instance.FindId(selesctKnightId);
            if (pSelectKnight == null)
            {
                // A selected id whose knight no longer exists is dropped from the selection.
                ltSelectKnightId.Remove(selesctKnightId);
            }
            else
            {
                tfCharRoullete.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(GameManager.Instance.LoadPortraitTex(pSelectKnight.GetCaptureImgName(), tfCharRoullete.GetChild(0)));

                tfCharRoullete.GetChild(1).GetComponent<UISprite>().color = GameManager.Instance.SetGradeColor(pSelectKnight.GetMyGrade()) * 0.6f;
                tfCharRoullete.GetChild(3).gameObject.SetActive(true);
                tfCharRoullete.GetChild(3).GetComponent<UISprite>().spriteName = "icon_Grade" + pSelectKnight.GetMyGrade();
            }
        }

        int allKnightCount = Singleton<KnightManager>.Instance.GetCount();
        int listIndex = 0;
        ltListKnightId.Clear();
        for (int i = 0; i < allKnightCount; i++)
        {
            TalvoLio.KnightPlayer pKnightPlayer = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
            bool isDispatch = pKnightPlayer.IsDispatch(assetInfo);                        
            if (isDispatch == false)
                continue;

            // listIndex counts only eligible knights, so it is the 1-based row number and not the
            // index into ltKnightPlayer.
            listIndex++;
            ltListKnightId.Add(pKnightPlayer.id);

            // 현재 리스트 카운트보다 많으면 리스트 추가.
            if (listIndex > ltKnightListObj.Count)
            {
                GameObject objChild = NGUITools.AddChild(obj_scrollViewQuest, list_quest_item);
                Transform tfChild = objChild.transform;
                // Rows stack downward by spacing: row 1 sits at y 105 and row 3 at 105 - 2*115 =
                // -125.
                int position = (listIndex - 1) * spacing;
                tfChild.localPosition = new Vector3(0,  105-(position), 0);
                ltKnightListObj.Add(tfChild);

                Transform tfSelect = tfChild.Find("bt_select");
                ltSelectButtonObj.Add(tfSelect);
                // 선택 버튼 이벤트 추가.
                EventDelegate.Add(tfSelect.GetComponent<UIButton>().onClick, ButtonSelectClickObject);

                Transform tfSelected = tfChild.Find("bt_selected");
                ltSelectedButtonObj.Add(tfSelected);
                // 선택됨 버튼 이벤트 추가.
                EventDelegate.Add(tfSelected.GetComponent<UIButton>().onClick, ButtonSelectedClickObject); 
            }


            Transform tfItem = ltKnightListObj[listIndex - 1];
            tfItem.gameObject.SetActive(true);

            Transform tfCharacter = tfItem.Find("bt_select_character");
            // Portraits load through a coroutine started on this component, so they can appear
            // after the rest of the row.
            StartCoroutine(GameManager.Instance.LoadPortraitTex(pKnightPlayer.GetCaptureImgName(), tfCharacter.GetChild(0)));

            // 캐릭터 레벨 표시
            UILabel txtLevel = tfCharacter.GetChild(1).GetChild(0).GetComponent<UILabel>();
            txtLevel.text = "" + pKnightPlayer.level;
            // 캐릭터 파츠 표시            
            tfCharacter.GetChild(2).GetComponent<UISprite>().color = GameManager.Instance.SetGradeColor(pKnightPlayer.GetMyGrade()) * 0.6f;
            tfCharacter.GetChild(4).GetComponent<UISprite>().spriteName = "icon_Grade" + pKnightPlayer.GetMyGrade();
            tfCharacter.GetChild(5).gameObject.SetActive(false);
            tfCharacter.GetChild(6).gameObject.SetActive(false);
            tfCharacter.GetChild(7).gameObject.SetActive(false);

            // 캐릭터 이름 표시
            tfItem.Find("txt_knight_name").GetComponent<UILabel>().text = pKnightPlayer.GetCharName();

            // Selected rows show bt_selected; every other row reaching this point is eligible and
            // shows bt_select.
            bool isRosterAdd = ltSelectKnightId.Exists(item => item == pKnightPlayer.id);
            if (isRosterAdd)
            {
                tfItem.Find("bt_selected").gameObject.SetActive(true);
                tfItem.Find("bt_select").gameObject.SetActive(false);
            }
            else if (isDispatch)
            {
                tfItem.Find("bt_selected").gameObject.SetActive(false);
                tfItem.Find("bt_select").gameObject.SetActive(true);
            }
            else
            {
                tfItem.Find("bt_selected").gameObject.SetActive(false);
                tfItem.Find("bt_select").gameObject.SetActive(false);
            }
        }

        // 채택 버튼 보이기.
        if (ltSelectKnightId.Count == assetInfo._knightCount)
        {
            transform.Find("bt_conscription").Find("animation/spr_bg/txt_conscription").GetComponent<UILabel>().color = Color.white;
        }
        else
        {
            transform.Find("bt_conscription").Find("animation/spr_bg/txt_conscription").GetComponent<UILabel>().color = Color.gray;
        }

        // @ 경고창 보이기.
        if (ltListKnightId.Count == 0)
            txt_warning.gameObject.SetActive(true);
        else
            txt_warning.gameObject.SetActive(false);

        // 리스트가 남을시 감추기.
        if (ltKnightListObj.Count > ltListKnightId.Count)
        {
            // Hides reused rows past this refresh's count; for example, 5 rows built earlier with
            // 3 eligible now hides rows 4 and 5.
            for (int i = ltListKnightId.Count; i < ltKnightListObj.Count; i++)
            {
                ltKnightListObj[i].gameObject.SetActive(false);
            }
        }        
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////
    // 파견할 병사 추가하기.
    //
    public bool AddDispatchKnight(long knightId)
    {
        // Returns false for an unknown id, a knight already selected, or one failing IsDispatch
        // for the current level's entry. Only on success is the id added and the screen redrawn.
        TalvoLio.KnightPlayer pKnightPlayer = Singleton<KnightManager>.Instance.FindId(knightId);
        if (pKnightPlayer == null)
            return false;

        bool bHave = ltSelectKnightId.Exists(item => item == pKnightPlayer.id);
        if (bHave)
            return false;


        int newLevel = Singleton<TalvoLio.GuildManager>.Instance.GetLevel();
        GameAsset.AssetGuildQuest assetInfo = Singleton<GameAsset.AssetManager>.Instance.GuildQuest.FindLevel(newLevel);
        bool bDispatch = pKnightPlayer.IsDispatch(assetInfo);
        if (bDispatch == false)
            return false;

        ltSelectKnightId.Add(pKnightPlayer.id);
        ShowQuestList();
        return true;
    }

    //////////////////////////////////////////////////////////////////////////////////////////
    // 길드 레벨업!
    //
    public void BtnClick_Levelup()
    {
        int newLevel = Singleton<TalvoLio.GuildManager>.Instance.GetLevel();
        GameAsset.AssetGuildQuest assetInfo = Singleton<GameAsset.AssetManager>.Instance.GuildQuest.FindLevel(newLevel);
        if (assetInfo == null)
            return;

        // The selection must match the required count exactly; reaching or passing it is not
        // enough.
        if (ltSelectKnightId.Count != assetInfo._knightCount)
            return;

        int allKnightCount = Singleton<KnightManager>.Instance.GetCount();
        // At least two knights must stay unselected. With 10 knights and 3 selected, 7 remain and
        // the level-up goes ahead; with 4 and 3, only 1 remains and a toast is shown instead.
        int sufficientKnightCount = allKnightCount - ltSelectKnightId.Count;
        if (sufficientKnightCount < 2)
        {
            string toastMsg = string.Format(Localization.Get("errorMsg_008"), 2);
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, toastMsg);
            return;
        }

        // The chosen knights leave the guild: the level-up spends them.
        for (int i = 0; i < ltSelectKnightId.Count; i++)
            Singleton<KnightManager>.Instance.RemoveKnight((int)Singleton<KnightManager>.Instance.FindId(ltSelectKnightId[i]).code);
        Singleton<KnightManager>.Instance.Send_KnightData(100, 0);

        // Requires an active object named menu_character with a MenuCharacterList below it.
        UnityEngine.GameObject.Find("menu_character").GetComponentInChildren<MenuCharacterList>().ShowItem();


        // The selection is cleared before the level changes, so the redraw for the next level
        // starts empty.
        ltSelectKnightId.Clear();

        // 길드 레벨업.
        int nextLevel = Singleton<TalvoLio.GuildManager>.Instance.GetLevel() + 1;
        // Reads the level again and sets it one higher, then refreshes the house display and
        // redraws for the new level's quest entry.
        Singleton<TalvoLio.GuildManager>.Instance.SetLevel(nextLevel,1);
        script_UI_House.RefreshGuildLevel();
        ShowQuestList();


    }
}
