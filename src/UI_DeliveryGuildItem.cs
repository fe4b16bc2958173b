/*
 * Drives the delivery screen. Awake caches the DeliveryManager's item and quest inventories, finds
 * the house manager by its tag and sets up four tab buttons, tagging each with its index through
 * ButtonHelper. Clicking a tab stores select_lifeType and calls DrawUI, which repaints the tab
 * colours, the building's level and experience gauge, the delivery totals and a pooled list of
 * item rows for that type. Delivering, upgrading and gem refreshes each go through a manager
 * singleton, and the screen redraws only when the manager reports success. A delivery also
 * restarts the cart and hands the camera and a timed cover to the cinematic; FinishCinema and the
 * gauge animation in Update both finish with UpdateDelivery followed by DrawUI.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_DeliveryGuildItem : MonoBehaviour
{
    /// <summary>
    /// Number of building tabs. Awake looks up the children bt_tap_buildIcon1 through
    /// bt_tap_buildIcon4, and the tab click handler rejects any index outside 0 to 3.
    /// </summary>
    const int MAX_QUEST_KIND = 4;
    const int MAX_QUEST_LIST = 5;
    const int MAX_QUEST_ITEM = 3;

	public GameObject bt_tap_buildIcon;
    public GameObject list_deliveryItem;
    public GameObject obj_scrollViewQuest;

    private TalvoLio.HiDeliveryInventory itemInven;
    private TalvoLio.DeliveryQuestInven questInven;

    private HouseManager script_houseManager;
    
	/// <summary>
	/// Index of the chosen tab, which is also the life type passed to the delivery lookups; the
	/// building's knight action is one past it. It starts at 0, so the first tab is shown as selected.
	/// </summary>
	private int    select_lifeType;

    /// <summary>
    /// Gauge animation state: Update animates only while bDisplayGaugeMode is true, interpolating
    /// from startPointValue to endPointValue between the two server ticks.
    /// </summary>
    private bool   bDisplayGaugeMode;
    private int    startPointValue;
    private int    endPointValue;
    private int    maxPointValue;
    private long   startGaugeTick;
    private long   endGaugeTick;

    private List<Transform> ltBuildTapBtn;
    /// <summary>
    /// Pool of row transforms for the item list; DrawUI grows it and reuses the rows on later draws
    /// instead of creating them again.
    /// </summary>
    private List<Transform> ltMyItemList;
	
	
	private Transform     gaugeExpObj;
	private UILabel       gaugePointLabel;	

	public Transform       cart;
	public CinematicShow   cinematic;

    void Awake()
    {
        itemInven = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.itemInven;
        questInven = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.questInven;
			
        // Throws if no object carries the houseObjPoint tag or if that object has no HouseManager.
        script_houseManager = GameObject.FindWithTag("houseObjPoint").GetComponent<HouseManager>();
		
        select_lifeType = 0;
        bDisplayGaugeMode = false;
        startPointValue = endPointValue = 0;
        startGaugeTick = endGaugeTick = 0;
            
        ltBuildTapBtn = new List<Transform>();
        ltMyItemList = new List<Transform>();

        // These paths must exist in the prefab; the point label is the first child of
        // quest_Complete/Sprite.
        gaugeExpObj      = transform.Find("quest_Complete").Find("gauge_exp");
		gaugePointLabel = transform.Find("quest_Complete").Find("Sprite").GetChild(0).GetComponent<UILabel>();	
			
        // Each tab shows the icon and localized name for life type itr and stores itr in
        // ButtonHelper, which OnBtnClick_BuildTap reads back through UIButton.current.
        for (int itr=0; itr<MAX_QUEST_KIND; ++itr)
        {
            int iTemp = itr;
            GameAsset.AssetBuildData assetBuildData = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindKnightAction((short)(iTemp + 1));
            Transform tapBtnTransform = transform.Find("bt_tap_buildIcon" + (itr + 1));
            tapBtnTransform.GetComponent<ButtonHelper>().index = itr;
            tapBtnTransform.Find("bt_sprite/Sprite").GetComponent<UISprite>().spriteName = "build" + assetBuildData.ID.ToString();
            string strNameKey = "lifetype_name" + iTemp;
            tapBtnTransform.Find("txt_name").GetComponent<UILabel>().text = Localization.Get(strNameKey);
            EventDelegate.Add(tapBtnTransform.GetComponent<UIButton>().onClick, OnBtnClick_BuildTap);

            ltBuildTapBtn.Add(tapBtnTransform);
        }
    }

    public void StartUI()
    {
        EvvafenStd.Singleton<UI_Control>.Instance.StartUI(eGUISetID.DeliveryQuest);
    }

    public void CloseUI()
    {
        EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.DeliveryQuest);
    }

    private void OnStartUI()
    {
        DrawUI();
    }

    private void OnCloseUI()
    {
    }

    //건설 탭 버튼들
    private void OnBtnClick_BuildTap()
    {
        // UIButton.current is the button whose onClick is firing, so this one handler serves all
        // four tabs.
        Transform clickBTN = UIButton.current.transform;
        int iIndex = clickBTN.GetComponent<ButtonHelper>().index;
        if (iIndex < 0 || iIndex >= MAX_QUEST_KIND)
            return;

        select_lifeType = iIndex;
        DrawUI();
    }

    //보급하기
    public void OnBtnClick_BuildDelivery()
    {
        if (select_lifeType != -1)
        {
            // Nothing visual happens unless the manager accepts the delivery.
            if (EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.DeliveryItemFromType((System.Int16)select_lifeType))
            {
                //연출
				cart.gameObject.SetActive(false);
				// Turning the cart off and then on re-runs its OnDisable and OnEnable handlers, so
				// its run restarts even when the cart was already active.
				cart.gameObject.SetActive(true);
				Camera.main.GetComponent<Camera_Main_House>().FixCam(cart, 0.0f, 0.5f, 3f, false);
                cinematic.SetCoverOn_Delay(3f, this.gameObject);
                // The redraw runs at once, while UpdateDelivery is left to FinishCinema.
                DrawUI();
            }
        }
    }

    //건물 업그레이드
    public void OnBtnClick_BuildLevelUp()
    {
        if (select_lifeType != -1)
        {
            // The building tied to the selected life type; its _index is the key that BuildManager
            // uses for level and experience.
            GameAsset.AssetBuildData assetBuildData = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindKnightAction((System.Int16)(select_lifeType + 1));
            if (assetBuildData != null)
            {
                int BuildIndex = assetBuildData._index;

                // On success, the buildings are saved (and sent to the server), the house scene gets
                // the new level as read back from BuildManager, and then the screen redraws.
                if (EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.SetBuildLevelup(BuildIndex) == true)
                {
                    EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.SaveBuildData(0);
                    int level = EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.GetBuildLevel(BuildIndex);
                    script_houseManager.SetBuildLevelupObj(BuildIndex, level, true);

                    DrawUI();
                }
            }   
        }
    }

    public void DrawUI()
    {
        for (int itr = 0; itr < ltBuildTapBtn.Count; ++itr)
        {
            // The selected tab is tinted orange (1, 0.6, 0.2), and every other tab is reset to
            // white.
            if (select_lifeType == itr)
            {
                ltBuildTapBtn[itr].Find("bt_sprite").GetComponent<UISprite>().color = new Color(1.0f,0.6f,0.2f);
            }
            else
            {
                ltBuildTapBtn[itr].Find("bt_sprite").GetComponent<UISprite>().color = Color.white;
            }
        }

        if (select_lifeType != -1)
        {
            GameAsset.AssetBuildData assetBuildData = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindKnightAction((System.Int16)(select_lifeType + 1));
            if (assetBuildData != null)
            {
                //select  build
                transform.Find("bg_delivery_info/build_icon").GetComponent<UISprite>().spriteName = "build" + assetBuildData.ID.ToString();

                int buildIdx = assetBuildData._index;
                int curLevel = EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.GetBuildLevel(buildIdx);

                transform.Find("bg_delivery_info/build_lv").GetComponent<UILabel>().text = "Lv" + curLevel;

                int curExp = EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.GetBuildExp(buildIdx);
                int maxExp = EvvafenStd.Singleton<TalvoLio.BuildManager>.Instance.GetBuildLevelupExp(buildIdx);

                // From level 5 up, the gauge is shown full with the localized Max label instead of
                // experience numbers.
                if(curLevel >= 5)
                {
                    transform.Find("bg_delivery_info/build_gauge").GetComponent<UIProgressBar>().value = 1.0f;
                    transform.Find("bg_delivery_info/build_gauge/txt_count").GetComponent<UILabel>().text = Localization.Get( "Max" );                	
                }
                else
                {
                    // Fraction of the level's experience: 30 of 120 gives 0.25. Values past 1 are
                    // clamped so that surplus experience never overfills the bar.
                    float gaugePer = ((float)curExp / (float)maxExp);
                    if (gaugePer > 1.0f)
                        gaugePer = 1.0f;

                    transform.Find("bg_delivery_info/build_gauge").GetComponent<UIProgressBar>().value = gaugePer;
                    transform.Find("bg_delivery_info/build_gauge/txt_count").GetComponent<UILabel>().text = curExp + "/" + maxExp;
                }

                int iDelvieryCount = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.GetDeliveryItemCount((System.Int16)select_lifeType);
                int iDeliveryExp = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.GetDeliveryExp((System.Int16)select_lifeType);
                int iDeliveryGold = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.GetDeliveryGold((System.Int16)select_lifeType);

                transform.Find("bg_delivery_info/supply_count/txt_count").GetComponent<UILabel>().text = iDelvieryCount.ToString();
                transform.Find("bg_delivery_info/supply_reward/img_gold/txt_gold").GetComponent<UILabel>().text = iDeliveryGold.ToString();
            }
        }

        // The completion panel is hidden on every redraw.
        Transform questCompleteScreenObj = transform.Find("quest_Complete");
        questCompleteScreenObj.gameObject.SetActive(false);

        //delivery quest list

        ////새로고침 가격 설정
        transform.Find("bt_refresh_list/animation/bt_refresh/icon_cash/txt_price").GetComponent<UILabel>().text = 5.ToString();

        // Counts the rows used for the selected type; it serves as both the pool index and the
        // vertical slot.
        int listCounter = 0;

        // Scans every delivery asset and keeps only those whose _lifeType matches the selected
        // tab.
        for (int itr = 0; itr < EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.DeliveryItem.GetCount(); ++itr)
        {
            GameAsset.AssetDeliveryItem assetItem = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.DeliveryItem[itr];
            if (assetItem._lifeType != select_lifeType)
                continue;

            TalvoLio.HiDeliveryItem hiItem = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.GetItemCode(assetItem._code);

            // The pool grows by one clone of list_deliveryItem under the scroll view whenever this
            // type needs more rows than earlier draws created.
            if (listCounter >= ltMyItemList.Count)
            {
                //readd List
                GameObject btnObj = NGUITools.AddChild(this.obj_scrollViewQuest, this.list_deliveryItem);
                btnObj.SetActive(true);
                Transform trans = btnObj.transform;

                ltMyItemList.Add(trans);
            }

            Transform itemTransform = ltMyItemList[listCounter];

            if (itemTransform == null)
                continue;

            itemTransform.gameObject.SetActive(true);
            // Rows stack downward 100 units apart, starting at y = 175, so the third row
            // (listCounter 2) sits at y = -25.
            itemTransform.localPosition = new UnityEngine.Vector3(0.0f,(175 - listCounter * 100),0.0f);

            int itemCount = 0;
            int addExp = 0;
            int addGold = 0;
            // With no held item the row shows a zero count and zero gold. Otherwise gold is the
            // asset's _coin times the held count, so 4 items at 10 coin show 40.
            if (hiItem != null)
            {
                itemCount = hiItem.GetItemCount();
                addExp = hiItem.assetData._point * hiItem.GetItemCount();
                addGold = hiItem.assetData._coin * hiItem.GetItemCount();
            }

            Transform itemIcon = itemTransform.Find("icon_questItem");
            itemIcon.GetComponent<UISprite>().spriteName = assetItem._sprName;
            itemIcon.Find("txt_amount").GetComponent<UILabel>().text = itemCount.ToString();
            itemTransform.Find("supply_reward/img_gold/txt_gold").GetComponent<UILabel>().text = addGold.ToString();
                    
            listCounter++;
        }

        for (int itr = listCounter; itr < ltMyItemList.Count; ++itr)
        {
            if (ltMyItemList[itr] != null)
                ltMyItemList[itr].gameObject.SetActive(false);
        }
    }

    public void RenewalDeliveryQuest()
    {
        // Requires at least 5 gems, the same price that DrawUI prints on the refresh button. Below
        // that, ShortCash is called and nothing changes; otherwise the gems are spent through
        // RewardManager, the manager renews the quests and the screen redraws.
        if (EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetCash() < 5)
        {
            GameManager.Instance.ShortCash();
            return;
        }

        //보석 사용 액션
        EvvafenStd.Singleton<TalvoLio.RewardManager>.Instance.Create(2, 0, -5, 32, true, true);

        //User 캐쉬 변경 리스폰스 액션
        EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.RenewalDelivery();

        DrawUI();
    }

    /// <summary>
    /// Starts the gauge animation only when points rise. Start and end are server ticks, so the
    /// animation lasts displayTick ticks.
    /// </summary>
    private bool StartPointGaugeDisplay(int startPoint, int endPoint, int maxPoint, long displayTick)
    {
        if (startPoint > endPoint)  //포인트가 증가만 체크한다.
            return false;

        bDisplayGaugeMode = true;
        startPointValue = startPoint;
        endPointValue = endPoint;
        maxPointValue = maxPoint;
        startGaugeTick = (long)EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GetServerTimeTick();
        endGaugeTick = startGaugeTick + displayTick;

        return true;
    }

    /// <summary>
    /// Checks the slot against the quest inventory and asks the manager to complete that quest by
    /// id. The medal and cart cutscene play only when the manager reports success.
    /// </summary>
    private bool QuestComplete(int questSlot)
    {
        if ((questSlot < 0) || (questSlot >= questInven.GetCount()))
            return false;

        TalvoLio.HiDeliveryQuest item = questInven.questList[questSlot];

        int rewardPoint = item.rewardPoint;

        TalvoLio.eKnightLifeGrade grade = TalvoLio.eKnightLifeGrade.Grade_1;
        int iMedalGrade = (int)grade-1;

        //퀘스트 성공 
        bool completeResult = EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.CompleteDelivery(item.Data.GetID());
        if (completeResult == false)
            return false;

        //완료 연출
        UISprite medalSprite = transform.Find("quest_Complete").Find("icon_medal").GetComponent<UISprite>();
        medalSprite.spriteName = "icon_medalPoint_" + (int)grade;

         //연출
		cart.gameObject.SetActive(false);
		cart.gameObject.SetActive(true);
		Camera.main.GetComponent<Camera_Main_House>().FixCam(cart, 0.0f, 0.5f, 3f, false);
        cinematic.SetCoverOn_Delay(3f, this.gameObject);
       

        return true;
    }

    /// <summary>
    /// Applies the pending delivery state and redraws; the same pair of calls ends the gauge
    /// animation in Update.
    /// </summary>
    void FinishCinema()
    {
        EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.UpdateDelivery();
        DrawUI();
    }

    void Update()
    {
        if (bDisplayGaugeMode == true)
        {
            
            long currentTick = EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GetServerTimeTick();
            
            long displayTick = endGaugeTick - startGaugeTick;
            long currentDisplayTick = currentTick - startGaugeTick;
            // Fraction of the display window that has elapsed, capped at 1.
            float displayGaugePercent = (float)currentDisplayTick / (float)displayTick;
            if (displayGaugePercent > 1.0f)
                displayGaugePercent = 1.0f;

            int pointDisplayValue = endPointValue - startPointValue;
            // Points are interpolated and then wrapped by maxPointValue, so the bar starts over
            // after each full level. Going from 30 to 130 with a maximum of 100, the halfway point
            // gives 80 (bar 0.8) and the end gives 130 % 100 = 30 (bar 0.3). maxPointValue must
            // not be zero.
            int displayPointValue = startPointValue + (int)(pointDisplayValue * displayGaugePercent);
            displayPointValue = displayPointValue % maxPointValue;
            float pointPercentValue = (float)displayPointValue / (float)maxPointValue;

            gaugeExpObj.GetComponent<UIProgressBar>().value = pointPercentValue;
            gaugePointLabel.text = displayPointValue.ToString();

            // Holds the final value for 500 more ticks before leaving gauge mode and refreshing.
            if (currentTick >= (endGaugeTick + 500))
            {
                bDisplayGaugeMode = false;
                EvvafenStd.Singleton<TalvoLio.DeliveryManager>.Instance.UpdateDelivery();
                DrawUI();
            }
            
        }
    }
}
