/*
 * Runs an equipment inventory panel for the selected knight. Awake builds a 16-slot grid (8
 * columns by 2 rows) and 8 page tabs once, and the grid is then refilled from InvenManager for the
 * current equipment slot type. Clicking a slot sets select_equipitem_id, and OpenPopupUI loads
 * that item into pEquipItem and sets up the detail popup's buttons. Upgrade, dissolve, sell,
 * extract and compose each build a CUserRewardPacket and pass it to RewardManager with a callback
 * that redraws the grid and counters. composeMode and multiSelectMode change what a slot click
 * does and which page index is used. Update turns a horizontal drag in the lower screen area into
 * page turns with a slide animation.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAsset;
using TalvoLio;
using EvvafenStd;
using PacketModel;
using PrinoNia;

/// <summary>
/// Expects child 0/0 to hold the item grid and child 1 the page tabs, plus children named
/// set_unlock and set_magicStone, which are looked up by name.
/// </summary>
public class InvenEquip : MonoBehaviour {
	
	/// <summary>
	/// Prefab cloned 16 times into the grid. Each clone needs ButtonHelper_Long and UIButton, and
	/// children 0 to 5 in the order DrawItemSlot reads them: icon with an overlay child,
	/// background, star, upgrade label, equipped marker and new marker.
	/// </summary>
	public GameObject bt_item_equip;
	/// <summary>
	/// Prefab cloned 8 times as page tabs. It needs a UIButton, a sprite at child 0 that switches
	/// between lock and dot, and a child named spr_bg that SetTabColor tints.
	/// </summary>
	public GameObject bt_equipitem_type;
	
	#region ##### InvenData #####
	/// <summary>
	/// Id of the last clicked item. 0 means none, and OpenPopupUI returns at once on 0.
	/// ShowItem_Compose also uses it to leave the base item out of the candidate list.
	/// </summary>
	private long select_equipitem_id = 0;
	/// <summary>
	/// Costume slot index taken from the knight panel. It picks the magic stone type and the sprite
	/// name "magicstone" + (slot + 1), so slot 0 gives magicstone1. Extraction also uses it to pick
	/// which of the knight's three equip codes to change.
	/// </summary>
	private int select_equipType_slot = 0;
	#endregion
	
	private InvenKnightEquip script_knightInfo;
	private UI_House script_UI_House;
	private UI_PopupDetail script_pop;
	/// <summary>
	/// The 16 grid slots in row-major order. The same objects are reused for every page, so redraws
	/// must overwrite or clear every one of them.
	/// </summary>
	private List<Transform> ltEquipItemObj;
	/// <summary>
	/// The 8 page tabs. A tab's list index is its page index.
	/// </summary>
	private List<Transform> ltEquipPageObj;

	/// <summary>
	/// Grid geometry used only in Awake: 8 columns, 82 units apart.
	/// </summary>
	private int maxColumns = 8;
	private int spacing = 82;
	
	/// <summary>
	/// Equipment slot type from the knight panel, -1 when none. SetSelectPageIndex reads it again
	/// on every call and refuses to work on -1.
	/// </summary>
	private int select_equipType = -1;
	/// <summary>
	/// Normal mode and compose mode keep separate page indices, so leaving compose returns to the
	/// normal page that was shown before.
	/// </summary>
	private int select_page_index = 0;
	private int select_page_index_compose = 0;
	/// <summary>
	/// Sex and job of the selected knight, read by IsValidEquip to tint slots red. Sex -1 turns the
	/// sex check off, and the job check applies only when the job is above 0.
	/// </summary>
	private int sort_sex_type = -1;
	private int sort_job_type = -1;
	
	/// <summary>
	/// Item shown in the detail popup. OpenPopupUI fetches it again from select_equipitem_id. It is
	/// the target of upgrade, dissolve, sell and extraction, and the base item of a compose.
	/// </summary>
	private HiEquipItemData pEquipItem;
	/// <summary>
	/// Second compose material, picked from the grid while composeMode is on. OnCloseCompose and
	/// Compose_CB clear it.
	/// </summary>
	private HiEquipItemData pEquipItem_compose;

	/// <summary>
	/// Grid container. Update moves its localPosition to animate a page drag.
	/// </summary>
	private Transform items;
	/// <summary>
	/// Number of compose candidate pages, worked out as (count + 15) / 16.
	/// </summary>
	private int maxComposePage;
	private bool composeMode = false;
	
	/// <summary>
	/// Compose popup, fetched on the first OnStartCompose. Because it is kept, the combine click
	/// handler is added only once.
	/// </summary>
	private Transform pop_compose;
	
	/// <summary>
	/// Knights wearing the main and second compose materials. They are saved before the packet is
	/// sent so Compose_CB can re-equip or un-equip them after both items are gone.
	/// </summary>
	private int mainEquipKnightCode = 0;
	private int subEquipKnightCode = 0;
	/// <summary>
	/// Magic stone count last shown. It is where the count-up animation starts, and the gain is
	/// measured from it.
	/// </summary>
	private int curMagicStoneCount = 0;
	
	/// <summary>
	/// Row of function buttons. Child 0 toggles multi-select and hides during compose; child 1
	/// shows only while at least one item is picked.
	/// </summary>
	public Transform bt_funtion_all;
	
	/// <summary>
	/// Normal slot background tint. Items the knight cannot wear get a red tint, and picked items
	/// in multi-select get green.
	/// </summary>
	private Color defaultColor = new Color (1.0f, 0.6f, 0.3f, 0.4f);
	private bool multiSelectMode = false;
	/// <summary>
	/// Item ids picked in multi-select mode. SellAllConfirm and the DissolveAll methods use this
	/// list.
	/// </summary>
	private List<long> ltTempEquipID = new List<long> ();
	
	//new control
	private bool keyDown;
	/// <summary>
	/// Drag phase: 0 means the grid follows the finger, 1 means it slides out to change page, 2
	/// means it eases back to the centre.
	/// </summary>
	private short changePage;
	private float dragPosX;
	private float startPosX;
	/// <summary>
	/// +1 turns to the next page (drag to the left), -1 to the previous page.
	/// </summary>
	private int dragDir = 1;
	/// <summary>
	/// True only when the press started in the bottom quarter of the screen; only those presses can
	/// drag pages.
	/// </summary>
	private bool dragOn = false;

	void Awake() {
		// Finds the UI_House through the GameObject tagged "ui", so that object must exist when
		// this component wakes.
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>(); 
		script_knightInfo = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.KnightInfo).GetComponent<InvenKnightEquip>();
		items = transform.GetChild(0).GetChild(0);
		
		// Item Slot
		ltEquipItemObj = new List<Transform>();
		// Half the grid width, 8 * 82 * 0.5 = 328. It is subtracted so the columns are centred on
		// x = 0.
		float fMidItemSlot = maxColumns * spacing * 0.5f;
		// 16 / maxColumns is integer division, giving 2 rows, so this is 2 * 82 * 0.5 = 82, half
		// the grid height.
		float fRowsCount = 16 / maxColumns * spacing * 0.5f;
		GameObject goItemParent = items.gameObject;
		
		for (int i = 0; i < 16; ++i) {
			GameObject go = NGUITools.AddChild(goItemParent, bt_item_equip);
			Transform tr = go.transform;
			// Slot 0 lands at (-328 + 0.5 * 82, 82 - 0.5 * 82) = (-287, 41). Slot 15 (column 7,
			// row 1) lands at (287, -41).
			tr.localPosition = new Vector3(-fMidItemSlot + ((i % maxColumns) + 0.5f) * spacing,
			                                  fRowsCount - ((i / maxColumns) + 0.5f) * spacing, 0);
			// Index 0 marks an empty slot, and OnButton_ItemClick ignores clicks on it.
			tr.GetComponent<ButtonHelper_Long>().index = 0;
			
			// All slots share one handler, which uses UIButton.current to tell which slot was
			// clicked.
			EventDelegate.Add(tr.GetComponent<UIButton>().onClick, OnButton_ItemClick);
			ltEquipItemObj.Add(tr);
		}
		
		ltEquipPageObj = new List<Transform>();
		// Tabs are placed from x = -140 to x = 140, 40 units apart.
		GameObject goSelectPageParent = transform.GetChild(1).gameObject;
		for (int i = 0; i < 8; ++i)
		{
			GameObject go = NGUITools.AddChild(goSelectPageParent, bt_equipitem_type);
			Transform tr = go.transform;
			tr.localPosition = new Vector3(-140 + i * 40, 0);
			EventDelegate.Add(tr.GetComponent<UIButton>().onClick, this.BtnClick_SelectItemPage);
			ltEquipPageObj.Add(tr);
		}
	}

	/// <summary>
	/// Shows the panel for the knight panel's current slot. It reads the slot type and slot index,
	/// starts the sex/job filters from the selected knight, shows page 0, draws the tab locks and
	/// sorts the list, then fills the grid. The sort runs before ShowItem so the grid shows the
	/// sorted order.
	/// </summary>
	public void OnStartUI()
	{
		select_equipType = script_knightInfo.GetSelectEquipSlotType();
		select_equipType_slot = script_knightInfo.GetSelectItemSlot();
		
		KnightPlayer knightPlayer = KnightManager.Instance.selectPlayer;
		// Only the sex filter is reset to -1 here; the job filter changes only when a knight is
		// selected.
		sort_sex_type = -1;
		if (knightPlayer != null) {
			sort_sex_type = knightPlayer.assetData._sex;
			sort_job_type = knightPlayer.assetData._job;
		}
		
		select_page_index = 0;
		DrawItemPage (select_equipType);
		SetSelectPageIndex(select_page_index);
		
		InvenManager.Instance.SortItemList(select_equipType);
		
		// Sets the stone count without animation, so opening the panel does not count up or emit
		// stones.
		RefreshMagicStoneUI(false);

		ShowItem();
		script_knightInfo.ShowSubMenu(false);

		// MultiSelectModeOn toggles, so calling it while the flag is set turns multi-select off.
		if(multiSelectMode) {
			this.MultiSelectModeOn();
		}
	}

	/// <summary>
	/// Undoes what the panel changed on the knight screen. It shows the submenu again, leaves
	/// multi-select, points the forge tutorial at costume slot 0, ends compose mode and dims the
	/// background of the costume slot that was edited.
	/// </summary>
	void OnCloseUI()
	{
		script_knightInfo.ShowSubMenu(true);

		if(multiSelectMode) {
			this.MultiSelectModeOn();
		}

		// 퀘스트 진행상태이면 UI 안내로 넘어감
		if(GameManager.Instance.GetTutorialIndex() == (int) eTutorial.forge){
			script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(0), Vector3.zero);
		}
		
		composeMode = false;
		
		// Child select_equipType_slot of set_costume is the slot that was edited; its child 1
		// sprite gets a dark, semi-transparent tint.
		UISprite spr = script_knightInfo.set_costume.GetChild(select_equipType_slot).GetChild(1).GetComponent<UISprite>();
		spr.color = new Color(0.0f, 0.0f, 0.0f, 0.3f);
	}


	//===================================================================================
	//합성 UI
	private void DrawItemPageCompose(int _itemCount){
		// Compose pages cannot be bought, so the unlock overlay is hidden and the grid is always
		// shown.
		transform.Find("set_unlock").gameObject.SetActive(false);
		items.gameObject.SetActive(true);
		
		// Rounds up: 17 candidates give (17 + 15) / 16 = 2 pages, and 0 candidates give 0, which
		// locks all eight tabs.
		maxComposePage = (_itemCount + 15) / 16;
		
		for(int i = 0;  i < 8; i++) {
			Transform pageParent = ltEquipPageObj[i];
			
			if(i >= maxComposePage) {
				pageParent.GetChild(0).GetComponent<UISprite>().spriteName = "icon_lock2";
			} else {
				pageParent.GetChild(0).GetComponent<UISprite>().spriteName = "dot";
			}
		}
	}


	//아이템 페이지 출력
	private void DrawItemPage(int _equipSlotType) {
		// Tabs at or above the unlocked page count show a lock. With 3 unlocked pages, tabs 0 to 2
		// show a dot and tabs 3 to 7 show a lock.
		int maxItemPage = InvenManager.Instance.GetMaxItemPage(_equipSlotType);
		
		for(int i = 0;  i < 8; i++) {
			Transform pageParent = ltEquipPageObj[i];
			
			if(i >= maxItemPage) {
				pageParent.GetChild(0).GetComponent<UISprite>().spriteName = "icon_lock2";
			} else {
				pageParent.GetChild(0).GetComponent<UISprite>().spriteName = "dot";
			}
		}
	}
	
	/// <summary>
	/// Switches the panel into compose mode for pEquipItem, so OpenPopupUI must have set it first.
	/// It sets the compose cost label, shows the base item in From slot 0, leaves From slot 1 blank
	/// and shows the result star one grade higher. It then lists the candidates and hides the
	/// costume and status panels.
	/// </summary>
	private void OnStartCompose(){
		GameManager.Instance.SetUIcamLayer(20);
		composeMode = true;
		select_page_index_compose = 0;
		SetTabColor(0);
		
		bt_funtion_all.GetChild(0).gameObject.SetActive(false);
		
		if(pop_compose == null){
			pop_compose = EvvafenStd.Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Popup_Compose);		
			EventDelegate.Add(pop_compose.Find("bt_combine").GetComponent<UIButton>().onClick, ComposeConfirm);
		}
		
		int grade = pEquipItem.GetGrade();
		// The cost shown depends only on the base item's grade, and ComposeConfirm checks and
		// charges this same amount.
		pop_compose.Find("bt_combine/num_upgrade").GetComponent<UILabel>().text = BALANCE.CostCompose(grade).ToString();
		
		Transform tr_from = pop_compose.Find("From").GetChild(0);
		Transform tr_from2 = pop_compose.Find("From").GetChild(1);
		UISprite spr_icon_from = tr_from.GetChild(0).GetComponent<UISprite>();
		UISprite spr_iconOl_from = tr_from.GetChild(0).GetChild(0).GetComponent<UISprite>();
		UISprite spr_star_from = tr_from.Find("spr_star").GetComponent<UISprite>();
		
		UISprite spr_icon_from2 = tr_from2.GetChild(0).GetComponent<UISprite>();
		UISprite spr_iconOl_from2 = tr_from2.GetChild(0).GetChild(0).GetComponent<UISprite>();
		UISprite spr_star_from2 = tr_from2.Find("spr_star").GetComponent<UISprite>();
		
		Transform tr_mid = pop_compose.Find("To");
		// Only one outcome is shown, centred, until a second material is picked;
		// OnButton_ItemClick may then show a second outcome for a job-specific result.
		tr_mid.GetChild(1).gameObject.SetActive(false);
		tr_mid.GetChild(0).localPosition = Vector3.zero;
		
		// For grade 2, the materials show star_circle_2 and the result shows star_circle_3.
		string star = "star_circle_" + grade;
		string star2 = "star_circle_" + (grade + 1);
			
		spr_icon_from.spriteName = pEquipItem.assetEquip._resName;
		spr_iconOl_from.spriteName = pEquipItem.assetEquip._resName + "_ol";
		spr_iconOl_from.color = GameManager.Instance.SetGradeColorEquip(pEquipItem.GetRarity());
		spr_star_from.spriteName = star;

		spr_icon_from2.spriteName = string.Empty;
		spr_iconOl_from2.spriteName = string.Empty;
		spr_star_from2.spriteName = star;

		((UISprite)tr_mid.GetChild(0).GetComponent<UISprite>()).spriteName = string.Empty;

		((UISprite)tr_mid.GetChild(0).GetChild(0).GetComponent<UISprite>()).spriteName = star2;
		((UISprite)tr_mid.GetChild(1).GetChild(0).GetComponent<UISprite>()).spriteName = star2;
		
		((UILabel)tr_mid.GetChild(0).GetChild(1).GetComponent<UILabel>()).text = string.Empty;

		ShowItem_Compose();
		script_knightInfo.SetActiveCostume(false);
		script_knightInfo.SetActiveStatus(false);
	}

	/// <summary>
	/// Leaves compose mode and restores what OnStartCompose hid. composeMode is cleared before
	/// OpenPopupUI, so the detail popup for the base item opens again. The normal grid and tabs are
	/// then redrawn for the normal page index.
	/// </summary>
	private void OnCloseCompose() {
		GameManager.Instance.SetUIcamLayer(0);
		composeMode = false;
		
		bt_funtion_all.GetChild(0).gameObject.SetActive(true);
		
		script_knightInfo.SetActiveCostume(true);
		script_knightInfo.SetActiveStatus(true);
		
		pEquipItem_compose = null;
		
		this.OpenPopupUI();
		
		this.ShowItem();
		this.DrawItemPage(select_equipType);
	}
	
	private void OpenComposeUI() {
		script_UI_House.UIOn_PopCompose();
	}
	
	/// <summary>
	/// Checks that both materials are set, have the same grade and are both at +9 or higher, and
	/// that there is enough gold. It then picks a result code one grade higher in the same slot
	/// type and sends one packet that charges the gold, removes both items and adds the new one.
	/// Any failed check returns without a message, except a gold shortage, which calls ShortGold.
	/// </summary>
	public void ComposeConfirm(){
		if(pEquipItem == null || pEquipItem_compose == null){
			return;
		}
		
		// 합성 자격 확인부터
		if (pEquipItem.GetGrade() != pEquipItem_compose.GetGrade()) {
			return; // 레어리티가 다른 아이템
		}
		
		if (pEquipItem.Data.upgrade < 9 || pEquipItem_compose.Data.upgrade < 9) {
			return; // +9 이하 아이템
		}

		// 잔액이 충분한지 확인
		if (GuildManager.Instance.GetGold() < BALANCE.CostCompose (pEquipItem.GetGrade())) {
			GameManager.Instance.ShortGold ();
			return;
		}
		
		int newGrade = pEquipItem.GetGrade() + 1;
		EquipOptionData option = new EquipOptionData();
		// The result keeps the base item's slot type, and minGrade and maxGrade are equal, so the
		// grade is fixed at exactly old grade + 1.
		option.equipType = pEquipItem.GetEquipSlotType();
		option.minGrade = newGrade;
		option.maxGrade = newGrade;
		
		// 코스튬 계열
		if (select_equipType == (int)eEquipSlot.COSTUME_3 ||
		    select_equipType == (int)eEquipSlot.ARMOR) {
			// 코스튬 계열 합성은 성별 제한 없음
		} else {
			// Outside COSTUME_3 and ARMOR, the result's sex comes from the base item when it has
			// one (0 or more). Otherwise it comes from the knight wearing the base item. If
			// neither applies, no sex is set.
			if (pEquipItem.GetSexType () >= 0) {
				option.sexType = pEquipItem.GetSexType (); // 무장 계열 합성은 장착 기사와 같은 성별로 훈련
			} else {
				if (pEquipItem.Data.knightCode > 0) {
					KnightPlayer knight = KnightManager.Instance.Find(pEquipItem.Data.knightCode);
					option.sexType = knight.assetData._sex;
				}
			}
		}
		
		// 둘 다 전용 장비 중 공통 장비만 직업에서 나오도록 한다
		if(pEquipItem.GetJobType() == pEquipItem_compose.GetJobType()){
			if(pEquipItem.GetJobType() != 0){
				option.jobType = pEquipItem.GetJobType();
			} else {
				option.jobType = 0;
			}
		} else {
			// 하나는 전용  장비
			if(pEquipItem.GetJobType() != 0){
				if(Random.Range(0, 100) >= 80){
					option.jobType = pEquipItem.GetJobType();
				} else {
					option.jobType = 0;
				}
			} else {
				option.jobType = 0;
			}
		}
		
		// The result code is drawn here, so the preview icon shown when the material was picked is
		// not necessarily the item that will be created.
		int rewardItemCode = RewardManager.Instance.GetRandomEquipCode(option);
		ConfirmedRewardData data = new ConfirmedRewardData((int) eREWARDTYPE.EQUIP, rewardItemCode, 1);

		if (data != null) {
			// Wearers are recorded before the packet removes the items, so Compose_CB can still
			// act on them afterwards.
			mainEquipKnightCode = 0;
			subEquipKnightCode = 0;

			if (pEquipItem.IsEquiped())
				mainEquipKnightCode = pEquipItem.Data.knightCode;

			if (pEquipItem_compose.IsEquiped())
				subEquipKnightCode = pEquipItem_compose.Data.knightCode;
			
			RewardManager.Instance.SetCallbackAction(Compose_CB);
			
			CUserRewardPacket rewardPacket = new CUserRewardPacket();
			rewardPacket.reqType = (int) WEB.PROTOCOL.USER_EQUIP_COMPOSE;
			rewardPacket.isSave = true;
			rewardPacket.showUI = true;
			
			// 비용 지출
			rewardPacket.AddReward(1, 0, -BALANCE.CostCompose (pEquipItem.GetGrade ()));
			// 기존 아이템 제거
			rewardPacket.AddReward((int) eREWARDTYPE.EQUIP, pEquipItem.GetID());
			rewardPacket.AddReward((int) eREWARDTYPE.EQUIP, pEquipItem_compose.GetID());
			
			// 새로운 아이템 획득
			rewardPacket.AddReward(data.rewardType, (int)data.itemCode, data.count);
			
			// Compose_CB is both set as the callback action and passed to Create.
			RewardManager.Instance.Create(rewardPacket, Compose_CB);
			
		}
	}

	/// <summary>
	/// Runs after the compose packet. It closes the popup, forgets both materials and takes the
	/// slot type's last item id as the new item. That item is equipped on the knight who wore the
	/// main material, and the knight who wore the second material has that slot cleared. The knight
	/// panel is redrawn only if one of these changes succeeded.
	/// </summary>
	private void Compose_CB() {
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Compose);
		
		pEquipItem = null;
		pEquipItem_compose = null;
		select_equipitem_id = InvenManager.Instance.FindLastItemId(select_equipType);  
		
		bool res1 = false;
		bool res2 = false;
		if (mainEquipKnightCode > 0)
			res1 = InvenManager.Instance.SetKnightEquip(mainEquipKnightCode, select_equipType, 
			                                            select_equipitem_id, true);
		
		// 부 기사의 기존 장비를 원상복귀시켜 준다
		if (subEquipKnightCode > 0)
			res2 = InvenManager.Instance.KnightEqiupCancel(subEquipKnightCode, select_equipType, true, true);
		
		if (res1 || res2) {
			script_knightInfo.DrawUI();
			script_knightInfo.ChangeSort ();
		}
	}

	// 강화
	private void Upgrade()
	{
		// Asks for confirmation before upgrading. ActionParam passes the stone cost and the stone
		// icon for the popup to show. During the forge tutorial the marker moves to the popup's
		// Yes button.
		ActionParam ap = new ActionParam();
		ap["int"] = BALANCE.CostUpgradeEquip(pEquipItem.GetGrade(), pEquipItem.Data.upgrade);
		ap["string"] = "magicstone" + (select_equipType_slot + 1).ToString();
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("confirm_upgrade"), UpgradeConfirfm, PopupCancel, ap);		
		
		int tutorial_index = GameManager.Instance.GetTutorialIndex();
		if(tutorial_index == (int) eTutorial.forge){
			script_UI_House.Mark_Tutorial(true, GameManager.Instance.GetPopUpYesButton(), Vector3.zero);
		}
	}
	
	/// <summary>
	/// Confirms an upgrade: it refuses items at +9 or higher, checks the slot's stone count against
	/// the cost for the item's grade and current level, then sends a packet that spends the stones.
	/// paramStr carries the item id and resultStr1 the target level, so an item at +3 sends "4".
	/// </summary>
	public void UpgradeConfirfm()
	{
		if (pEquipItem == null)
			return;
		
		// +9 이상 강화시킬 수 없음
		if (pEquipItem.Data.upgrade >= 9) {
			GameManager.Instance.SimpleError("errorMsg_019");
			return;
		}

		// The forge tutorial step is completed before the stone check, so it completes even when
		// the stones are short.
		if(GameManager.Instance.GetTutorialIndex() == (int) eTutorial.forge){
			GameManager.Instance.CompleteTutorialIndex();
		}
		
		// 마법석이 충분한지 체크
		int cost = BALANCE.CostUpgradeEquip(pEquipItem.GetGrade(), pEquipItem.Data.upgrade);
		int stoneCount = GuildItemManager.Instance.GetMagicStoneCount(select_equipType_slot);
		if (stoneCount < cost) {
			GameManager.Instance.SimpleError("errorMsg_005");
			return;
		}

		int itemCode = GuildItemManager.Instance.GetMagicStoneItemCode(select_equipType_slot);
		
		// 강화 성공
		RewardManager.Instance.SetCallbackAction(Upgrade_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_UPGRADE;
		rewardPacket.isSave = true;
		rewardPacket.showUI = true;
		
		// 비용 지출
		rewardPacket.AddReward (20, itemCode, -cost); // 마법석
		
		rewardPacket.paramStr = pEquipItem.GetID().ToString();
		int upgradeLevel = pEquipItem.Data.upgrade + 1;
		rewardPacket.resultStr1 = upgradeLevel.ToString();
		
		RewardManager.Instance.Create(rewardPacket, Upgrade_CB);
	}
	
	/// <summary>
	/// Runs after an upgrade. It shows a popup labelled with pEquipItem.Data.upgrade as it stands
	/// when the callback runs, then redraws the knight panel and grid. It reopens the detail popup
	/// so the buttons match the new level: at +9 the upgrade button is replaced by compose. It also
	/// animates the stone counter.
	/// </summary>
	private void Upgrade_CB() {
		// 아이템 등급이 바뀌었으니 새로 구성
		ItemPopupData popupData = new ItemPopupData();
		popupData.SetAutoDestroy(true);
		popupData.SetPosY(0);
		popupData.AddItem((int)eREWARDTYPE.EQUIP, pEquipItem.GetCode(), "+" + pEquipItem.Data.upgrade.ToString());
		ItemPopupManager.Instance.NewItemPopup(popupData);

		script_knightInfo.DrawUI ();
		
		ShowItem();
		
		OpenPopupUI();

		// 마법석 갱신
		RefreshMagicStoneUI (true);
		
		// 현재 캐릭터가 착용한 장비이라면 갱신
		if (pEquipItem.IsEquiped ()) {
			script_knightInfo.ChangeSort ();
		}
	}
	
	// 분해
	public void Dissolve()
	{
		// Items of grade 4 or higher, or upgraded at all, get an extra warning before the stone
		// confirmation; plain items go straight to it.
		if ((int)pEquipItem.GetGrade() >= 4 || pEquipItem.Data.upgrade > 0) {
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("notice Dissolve"), DissolveReady, PopupCancel);
		} else {
			DissolveReady();
		}
	}
	
	/// <summary>
	/// The confirmation shows the item asset's _magicStone value with the slot's stone icon.
	/// </summary>
	public void DissolveReady() {
		ActionParam ap = new ActionParam();
		ap["int"] = pEquipItem.assetEquip._magicStone;
		ap["string"] = "magicstone" + (select_equipType_slot + 1).ToString();
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("confirm_dissolve"), DissolveConfirm, PopupCancel, ap);
	}
	
	/// <summary>
	/// Sends the dissolve packet. It requires the guild level to reach the eUNLOCK.DISSOLVE value
	/// and otherwise shows a toast with that level. The packet adds GetDissolveMagicStone() stones
	/// of the slot's type and removes the item.
	/// </summary>
	public void DissolveConfirm()
	{
		if (pEquipItem == null) {
			return;
		}
		
		// 레벨 제한
		if (GuildManager.Instance.GetLevel() < (int) eUNLOCK.DISSOLVE) {
			var sendStr = string.Format (Localization.Get ("errorMsg_021"), (int)eUNLOCK.DISSOLVE);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, sendStr);
			return;
		}
		
		// 분해 성공
		int magicStoneCount = pEquipItem.GetDissolveMagicStone();
		int itemCode = GuildItemManager.Instance.GetMagicStoneItemCode(select_equipType_slot);
		
		RewardManager.Instance.SetCallbackAction(Dissolve_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_DISSOLVE;
		rewardPacket.isSave = true;
		rewardPacket.showUI = true;
		rewardPacket.paramStr = pEquipItem.GetID().ToString();
		
		// 마법석 획득
		rewardPacket.AddReward (20, itemCode, magicStoneCount);
		
		// 기존 장비 삭제
		rewardPacket.AddReward ((int)eREWARDTYPE.EQUIP, pEquipItem.GetID()); 
		
		RewardManager.Instance.Create(rewardPacket, Dissolve_CB);
	}
	
	/// <summary>
	/// Closes the detail popup, refreshes the grid and animates the stone count up from the old
	/// value.
	/// </summary>
	private void Dissolve_CB(){
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
		
		ShowItem();
		
		// 마법석 갱신
		RefreshMagicStoneUI (true);
	}
	
	// 추출
	private bool JudgeExtraction() {
		if (IsCostumeEnableType (select_equipType) == false) {
			return false;
		}
		
		KnightPlayer knight = KnightManager.Instance.selectPlayer;
		
		if (pEquipItem.assetEquip._sexType != -1 && pEquipItem.assetEquip._sexType != knight.assetData._sex) {
			GameManager.Instance.SimpleError("errorMsg_009");
			return false;
		}
		
		if (pEquipItem.assetEquip._jobType != 0 && pEquipItem.assetEquip._jobType != knight.assetData._job) {
			GameManager.Instance.SimpleError("errorMsg_012");
			return false;
		}
		
		if (pEquipItem.IsEquiped()) {
			GameManager.Instance.SimpleError("Change Notice2");
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Starts extraction after a level gate at eUNLOCK.CHANGE_COSTUME. It prompts with the cost of
	/// 3 shown beside icon_soul. If the knight already has a code in the matching slot (equipCode1,
	/// 2 or 3 for slots 0, 1 or 2), the message key becomes "Change Notice3"; any other slot keeps
	/// "Change Notice".
	/// </summary>
	public void Extraction()
	{
		if (GuildManager.Instance.GetLevel() < (int) eUNLOCK.CHANGE_COSTUME) {
			var sendStr = string.Format (Localization.Get ("errorMsg_021"), (int)eUNLOCK.CHANGE_COSTUME);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, sendStr);
			return;
		}

		if (!JudgeExtraction())
			return;
		
		string messageKey = "Change Notice";
		ActionParam ap = new ActionParam();
		ap["int"] = 3;
		ap["string"] = "icon_soul";
		
		var knight = KnightManager.Instance.selectPlayer;
		switch (select_equipType_slot) {
		case 0:
			if (knight.equipCode1 != 0)
				messageKey = "Change Notice3";
			break;
		case 1:
			if (knight.equipCode2 != 0)
				messageKey = "Change Notice3";
			break;
		case 2:
			if (knight.equipCode3 != 0)
				messageKey = "Change Notice3";
			break;
		}
		
		// 코스튬 추출 알람
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get(messageKey), ExtractionReady, PopupCancel, ap);
	}

	/// <summary>
	/// Same extra warning as dissolving for items of grade 4 or higher, or upgraded, before the
	/// confirmation.
	/// </summary>
	private void ExtractionReady() {
		if ((int)pEquipItem.GetGrade() >= 4 || pEquipItem.Data.upgrade > 0) {
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("notice Dissolve"), ExtractionConfirm, PopupCancel);
		} else {
			ExtractionConfirm();
		}
	}
	
	/// <summary>
	/// Sends the extraction packet. paramStr is the item id and resultStr1 the target knight's
	/// code. The -3 charge matches the 3 shown in the Extraction prompt, and the item is removed.
	/// Unlike the other packets, showUI is not set here.
	/// </summary>
	private void ExtractionConfirm()
	{
		if (!JudgeExtraction())
			return;
		
		KnightPlayer knight = KnightManager.Instance.selectPlayer;
		
		RewardManager.Instance.SetCallbackAction(Extraction_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_EXTRACT;
		rewardPacket.isSave = true;

		rewardPacket.paramStr = pEquipItem.GetID().ToString();

		// 장비를 추출할 기사 코드
		rewardPacket.resultStr1 = knight.code.ToString();
		
		// 코스튬 추출 비용 지출
		rewardPacket.AddReward (2, 0, -3); // 혼석

		// 추출할 장비
		rewardPacket.AddReward ((int)eREWARDTYPE.EQUIP, pEquipItem.GetID());

		
		RewardManager.Instance.Create(rewardPacket, Extraction_CB);

	}
	
	/// <summary>
	/// Applies the extracted item's asset code to the selected knight. Slot 0 sets equipCode1 and
	/// character part 1, slot 1 changes the body through the Cha_Control_House on the object tagged
	/// "Player", and slot 2 sets equipCode3 and part 3. pEquipItem is not cleared on this path, so
	/// its asset code can still be read after the item is removed. The portrait thumbnail is saved
	/// again last.
	/// </summary>
	private void Extraction_CB()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
		
		ShowItem();
		
		KnightPlayer knight = KnightManager.Instance.selectPlayer;
		int eCode = pEquipItem.assetEquip._code;

		switch (select_equipType_slot) {
		case 0:  knight.SetEquipCode1(eCode);
				 CharacterManager.Instance.SetCharacter(1, eCode, knight.id);
			break;
		case 1:  GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().ChangeBodyFocusKnight(knight, eCode);
			break;
		case 2:  knight.SetEquipCode3(pEquipItem.assetEquip._code);
				 CharacterManager.Instance.SetCharacter(3, eCode, knight.id);
			break;
		}

		script_knightInfo.DrawEquipItem();
		GameManager.Instance.SimpleError("Change Completed");

		// 초상화 저장
		knight.SetThumbnail(false);
	}

	//마도스톤 획득 버튼 연출
	public void PointEffect_Stone(){
		// Plays the legacy Animation component on the count label under set_magicStone.
		transform.Find("set_magicStone").GetChild(0).animation.Play();
	}
	
	/// <summary>
	/// Shows the slot's stone count with the matching stone icon. Without animation the label is
	/// set directly. With animation it counts up from curMagicStoneCount, and stones are emitted
	/// only for a gain: 10 to 25 emits 15, and a drop emits nothing. curMagicStoneCount is updated
	/// last so the next animation starts from this value.
	/// </summary>
	private void RefreshMagicStoneUI(bool _animation) {
		int count = GuildItemManager.Instance.GetMagicStoneCount(select_equipType_slot);
		
		Transform magicStone = transform.Find("set_magicStone");
		
		((UISprite)magicStone.GetChild(1).GetComponent<UISprite>()).spriteName = "magicstone" + (select_equipType_slot + 1).ToString();
		
		UILabel txt_count = magicStone.GetChild(0).GetComponent<UILabel>();
		
		if(!_animation) {
			txt_count.text = count.ToString();
		} else {
			StartCoroutine(GameManager.Instance.PointAnimation(txt_count, 0f, 1f, curMagicStoneCount, count));

			if(count > curMagicStoneCount){
				script_UI_House.EmitOn_Stone(select_equipType_slot, count - curMagicStoneCount);
			}
		}
		
		curMagicStoneCount = count;
	}


	#region ##### popup #####
	/// <summary>
	/// The slot types where extraction is allowed.
	/// </summary>
	private bool IsCostumeEnableType(int _slotType){
		switch (_slotType) {
		case (int) eEquipSlot.WEAPON : 
		case (int) eEquipSlot.COSTUME_2 : 
		case (int) eEquipSlot.ARMOR :
			return true; 
		}
		return false;
	}
	/// <summary>
	/// Fetches pEquipItem again from select_equipitem_id on every call, so the popup shows the
	/// item's current state. In compose mode it only updates pEquipItem and returns; compose clicks
	/// do not change the id, so pEquipItem stays the base item. Otherwise it sets up the detail
	/// popup's title, icon, stats, restriction text and the buttons allowed for the item's equipped
	/// state, upgrade level, grade and event type.
	/// </summary>
	public void OpenPopupUI() {
		if (select_equipitem_id == 0)
			return;

		pEquipItem = InvenManager.Instance.GetItem (select_equipType, select_equipitem_id);
		if (pEquipItem == null)
			return;

		if(composeMode){
			return;
		}

		script_UI_House.UIOn_PopDetail();

		if (script_pop == null) {
			script_pop = EvvafenStd.Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Popup_Detail).GetComponent<UI_PopupDetail>();
		}

		//NewMark 체크
		if(pEquipItem.Data.newMark) {
			pEquipItem.Data.SetNewMark(false);
			InvenManager.Instance.SaveData(0, select_equipType, select_equipitem_id);
			UIButton.current.transform.GetChild(5).gameObject.SetActive(false);
		}
		

		script_pop.SetPos (new Vector3 (130, -80, 0));
		script_pop.SetSize (470, 360);
		
		// Polishing is offered only for rarity below 5 and event type below 2.
		if (pEquipItem.GetRarity() < 5 && pEquipItem.assetEquip._eventType < 2) 
			script_pop.SetPolishingBtn (true, OpenPolishingUI);

		// The rarity name is shown in NGUI superscript after the item title.
		string title = pEquipItem.GetItemTitleString() + "[sup] " + Localization.Get("item_Rarity" + pEquipItem.assetEquip._rarity) + "[/sup]";

		
		script_pop.SetEquipItemCode (pEquipItem.GetCode ());
		script_pop.SetShareBtn (true);
		
		script_pop.SetIconImg (true, pEquipItem.GetSpriteName (), pEquipItem.GetGrade (), pEquipItem.Data.upgrade, pEquipItem.assetEquip._rarity);

		int ii = 0;

		var abilityList = pEquipItem.abilityList;
		for (int i =0; i < abilityList.Count; i++) {
			// Stat = base value * rarity multiplier + upgrade * per-level bonus. A base of 10, a
			// multiplier of 1.2, +3 and a bonus of 2 give 12 + 6 = 18, rounded to one decimal and
			// coloured blue.
			float stat = (abilityList[i]._value * BALANCE.RarityValue(pEquipItem.assetEquip._rarity)) 
				+ (pEquipItem.Data.upgrade * abilityList[i]._lvupValue);

			string tmp = string.Format(Localization.Get(abilityList[i]._name), "[c][0066ff]" + System.Math.Round(stat, 1) + "[-][/c]");
			script_pop.SetAbilityText(ii, true, tmp);
			ii++;
		}

		script_knightInfo.SetTxtTotalAbility (pEquipItem);
		
		int sexType = pEquipItem.GetSexType ();
		int jobType = pEquipItem.GetJobType ();

		var knight = KnightManager.Instance.selectPlayer;
		

		string msg = string.Empty;
		// A job restriction takes priority over a sex restriction for the message; an item with
		// neither shows an empty message.
		if (jobType > 0) {
			msg = "(" + string.Format (Localization.Get ("errorMsg_011"), Localization.Get ("knight_name_" + pEquipItem.assetEquip._jobType))+ ")";
		} else if (sexType != -1) {
			msg = "(" + string.Format (Localization.Get ("errorMsg_011"), Localization.Get ("Sex" + sexType.ToString())) + ")";
		}
		
		bool isCorrectEquip = true;
		// Unequipped items can always be dissolved. Below +9 a non-event item can be upgraded; at
		// +9 a grade below eRarity.L can be composed. Equip is enabled only when the knight
		// matches the job and sex, and only then can extraction be offered.
		if (!pEquipItem.IsEquiped()) {

			string magicStoneIcon = "magicstone" + (select_equipType_slot+1).ToString();
			script_pop.SetDissolveBtn (true, magicStoneIcon, Dissolve);
			if (pEquipItem.Data.upgrade < 9) {
				if (pEquipItem.assetEquip._eventType < 2) 
				{
					SetUpgradeBtn();
				}
			} else {
				if (pEquipItem.GetGrade() < (int)eRarity.L)
				{
					if(pEquipItem.assetEquip._eventType < 2) {
						script_pop.SetComposeBtn (true, OpenComposeUI);
					}
				}
			}
			// When the knight does not match, Equip is shown disabled and isCorrectEquip turns the
			// restriction text red.
			if (knight.assetData._job != jobType && jobType > 0) {
				isCorrectEquip = false;
				script_pop.SetEquipBtn (true, false, EquipItem);
			} else if (knight.assetData._sex != sexType && sexType != -1) {
				isCorrectEquip = false;
				script_pop.SetEquipBtn (true, false, EquipItem);
			} else {
				script_pop.SetEquipBtn (true, true, EquipItem);

				if (IsCostumeEnableType (select_equipType))
				{
					if (pEquipItem.GetGrade() < (int)eRarity.L)
						script_pop.SetExtractionBtn(true, Extraction);
				}
			}
		} else {
			// Equipped items can be unequipped but not dissolved. The wearer's portrait is shown
			// only when that wearer is not the selected knight.
			script_pop.SetUnEquipBtn (true, UnEquipItem);
			
			int knightCode = pEquipItem.Data.knightCode;
			KnightPlayer targetKnight = KnightManager.Instance.Find(knightCode);
			if (targetKnight != KnightManager.Instance.selectPlayer) {
				script_pop.SetPortrait(targetKnight);
			}

			if (pEquipItem.Data.upgrade < 9)
			{
				if (pEquipItem.assetEquip._eventType < 2)
					SetUpgradeBtn();
			} else {
				if (pEquipItem.GetGrade() < (int)eRarity.L && pEquipItem.assetEquip._eventType < 2)
				{
					script_pop.SetComposeBtn (true, OpenComposeUI);
				}
			}
		}
		
		int tutorial_index = GameManager.Instance.GetTutorialIndex();
		switch((eTutorial) tutorial_index) {
			case eTutorial.equip :
				if(pEquipItem.IsEquiped() == false && select_equipType == (int) eEquipSlot.ARMOR){
					script_UI_House.Mark_Tutorial(true, script_pop.GetEquipBtn(), Vector3.zero);
				}
				break;
			case eTutorial.forge :
				if(select_equipType == (int) eEquipSlot.WEAPON){
					script_UI_House.Mark_Tutorial(true, script_pop.GetUpgradeBtn(), Vector3.zero);
				}
				break;				
		}
		
		script_pop.SetTitle(true, title);
		// The restriction text is blue when the item fits the selected knight and red when it does
		// not.
		if (isCorrectEquip) {
			script_pop.SetInfo (true, "\n[c][0000ff]" + msg + "[-][/c]", new Vector3(0, 94, 0));
		} else {
			script_pop.SetInfo (true, "\n[c][ff0000]" + msg + "[-][/c]", new Vector3(0, 94, 0));
		} 

		// Moves the camera for the popup; ClosePopupUI moves it back to 0.
		script_UI_House.MoveCam_chaInfo(0, -3.2f);

		script_knightInfo.pop_char_status.Find("arrows").gameObject.SetActive(false);
		script_knightInfo.ShowLookCostume(false);

	}

	private void OpenPolishingUI() {
		script_UI_House.UIOn_Polishing();
	}

	private void SetUpgradeBtn() {
		// The cost turns red when it exceeds the stone count: cost 5 with 3 stones is shown red.
		int count = GuildItemManager.Instance.GetMagicStoneCount(select_equipType_slot);
		int cost = BALANCE.CostUpgradeEquip(pEquipItem.GetGrade(), pEquipItem.Data.upgrade);

		if(cost > count) {
			script_pop.SetUpgradeBtn (true, Upgrade, cost.ToString(), Color.red, "magicstone" + (select_equipType_slot+1).ToString());
		} else {
			script_pop.SetUpgradeBtn (true, Upgrade, cost.ToString(), Color.white, "magicstone" + (select_equipType_slot+1).ToString());
		}
	}

	/// <summary>
	/// Clears the selection box, points the current tutorial step at its next target (the first
	/// grid slot when the slot type matches the step, otherwise a costume slot), restores the
	/// camera and shows the costume arrows again.
	/// </summary>
	public void ClosePopupUI() {
		GameManager.Instance.SelectMark_RoundBox (null);

		// 퀘스트 진행상태이면 UI 안내로 넘어감
		if(GameManager.Instance.GetTutorialIndex() == (int) eTutorial.equip) {		// 무장
			if(select_equipType == (int) eEquipSlot.ARMOR){
				script_UI_House.Mark_Tutorial(true, ltEquipItemObj[0], Vector3.zero);
			} else {
				script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(2), Vector3.zero);
			}
		}

		int tutorial_index = GameManager.Instance.GetTutorialIndex();
		switch((eTutorial) tutorial_index) {
			case eTutorial.equip :
				if(select_equipType == (int) eEquipSlot.ARMOR){
					script_UI_House.Mark_Tutorial(true, ltEquipItemObj[0], Vector3.zero);
				} else {
					script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(2), Vector3.zero);
				}
				break;
			case eTutorial.forge :
				if(select_equipType == (int) eEquipSlot.WEAPON){
					script_UI_House.Mark_Tutorial(true, ltEquipItemObj[0], Vector3.zero);
				} else {
					script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(0), Vector3.zero);
				}
				break;				
		}
		
		script_UI_House.MoveCam_chaInfo(0, 0f);

		script_knightInfo.pop_char_status.Find("arrows").gameObject.SetActive(true);
		script_knightInfo.ShowLookCostume(true);


	}
	
	/// <summary>
	/// Jumps to the knight wearing pEquipItem. It closes the detail popup and this panel only when
	/// that knight has a body, then focuses it.
	/// </summary>
	public void SelectEquipKnight() {
		int knightCode = pEquipItem.Data.knightCode;
		var knight =  KnightManager.Instance.Find(knightCode);
		if (knight.body != null) {
			EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
			EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.InvenEquip);
			script_knightInfo.SetTargetCha(knight);
		}

	}

	public void ResetSetTxtTotalAbility() {
		script_knightInfo.SetTxtTotalAbility (null);
	}
	#endregion

	//다음 슬롯으로 이동
	private bool NextPage(int _dir) {
		int tmpPageIndex = 0;
		int maxPage = 0;
		
		if(!composeMode) {
			maxPage = InvenManager.Instance.GetMaxItemPage(select_equipType);
		} else {
			maxPage = maxComposePage;
		}
		
		if(maxPage == 8){
			maxPage = 7;
		}
		
		if(!composeMode) {
			tmpPageIndex = select_page_index + _dir;
		} else {
			tmpPageIndex = select_page_index_compose + _dir;
		}
		
		if(tmpPageIndex < 0 || tmpPageIndex > maxPage ) {
			tmpPageIndex = Mathf.Clamp(tmpPageIndex, 0, maxPage);
			return false;
		}
		
		SetSelectPageIndex(tmpPageIndex);
		if(!composeMode) {
			ShowItem();
		} else {
			ShowItem_Compose();
		}
		
		return true;
	}
	
	/// <summary>
	/// Finds the clicked tab by comparing transforms and uses its list position as the page index.
	/// </summary>
	private void BtnClick_SelectItemPage(){
		Transform tr = UIButton.current.transform;
		
		for(int i = 0; i < ltEquipPageObj.Count; ++i){
			if(tr == ltEquipPageObj[i]){
				SetSelectPageIndex(i);
				
				if(!composeMode){
					ShowItem();
				} else {
					ShowItem_Compose();
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows page _pageIndex in the current mode. It reads the slot type again, refuses -1 and
	/// pages outside 0 to 7, highlights the tab, and stores the index for normal or compose mode.
	/// Pages past the unlocked count show the unlock overlay for 40 and hide the grid: with 3
	/// unlocked pages, page 3 gives 3 + 1 &gt; 3. The unlocked count comes from InvenManager in
	/// both modes.
	/// </summary>
	private bool SetSelectPageIndex(int _pageIndex){
		select_equipType = script_knightInfo.GetSelectEquipSlotType();
		if(select_equipType == -1) {
			return false;
		}
		
		if (_pageIndex < 0 || _pageIndex >= 8) {
			return false;
		}
		
		SetTabColor (_pageIndex);
		
		if(!composeMode) {
			select_page_index = _pageIndex;
		} else {
			select_page_index_compose = _pageIndex;
		}

		int MaxItemPage = InvenManager.Instance.GetMaxItemPage(select_equipType);
		
		//unlock
		Transform unlock = transform.Find("set_unlock");
		if(_pageIndex + 1 > MaxItemPage)
		{
			unlock.gameObject.SetActive(true);
			unlock.Find("num_cost").GetComponent<UILabel>().text = "40";
			items.gameObject.SetActive(false);
		} else {
			unlock.gameObject.SetActive(false);
			items.gameObject.SetActive(true);
		}
		
		return true;
	}
	
	/// <summary>
	/// Buys one more page for 40 cash, after checking the balance.
	/// </summary>
	public void BuyEquipSlotConfirm() {
		if (EvvafenStd.Singleton<GuildManager>.Instance.GetCash() < 40) {
			GameManager.Instance.ShortCash();
			return;
		}
		
		EvvafenStd.Singleton<RewardManager>.Instance.SetCallbackAction(BuyEquipSlotConfirm_CB);
		EvvafenStd.Singleton<RewardManager>.Instance.Create((int)eREWARDTYPE.CURRENCY_CASH, 0, -40, (int) eCASH_FLOW.ADD_CARGO_WEAPON_STORAGE, true, true, BuyEquipSlotConfirm_CB);
	}
	
	/// <summary>
	/// Adds the page for the current slot type, then redraws the tab locks and the current page, so
	/// the overlay disappears once the page is unlocked.
	/// </summary>
	private void BuyEquipSlotConfirm_CB()
	{
		InvenManager.Instance.SetExtendInven(select_equipType);
		
		DrawItemPage(select_equipType);
		SetSelectPageIndex(select_page_index);
	}
	
	// 리스트 중 하나를 선택했다.
	private void SetTabColor(int _page){
		
		// The selected tab is cyan and the others share one warm tint.
		for(int i = 0; i < ltEquipPageObj.Count; ++i){
			if(i == _page){
				ltEquipPageObj[i].Find("spr_bg").GetComponent<UISprite>().color = Color.cyan;
			} else {
				ltEquipPageObj[i].Find("spr_bg").GetComponent<UISprite>().color = new Color(1.0f, 0.7f, 0.5f);
			}
		}
	}
	
	//===================================================================================
	//장비 아이템
	//===================================================================================
	public void SetSelectItemId(long _id) {
		Debug.Log("select_equipitem_id   " + _id);
		select_equipitem_id = _id;
	}
	
	/// <summary>
	/// A slot click does one of three things. In multi-select it adds or removes the item id,
	/// refusing equipped items, and returns. In compose mode it sets the second material and
	/// previews the result. Otherwise it selects the item. The last two then mark the slot and call
	/// OpenPopupUI.
	/// </summary>
	private void OnButton_ItemClick(){
		Transform tr = UIButton.current.transform;
		long id = tr.GetComponent<ButtonHelper_Long>().index;
		if (id == 0) {
			return;
		}
		
		if(multiSelectMode) {
			HiEquipItemData pItem = InvenManager.Instance.FindItem(id);
			
			if(ltTempEquipID.Contains(id)) {
				ltTempEquipID.Remove(id);
					
				// A removed pick returns to its validity tint, just as DrawItemSlot would draw it.
				bool isValid = IsValidEquip(pItem);
				
				if(isValid) {
					tr.GetChild(1).GetComponent<UISprite>().color = defaultColor;
				} else {
					tr.GetChild(1).GetComponent<UISprite>().color = new Color(1.0f, 0.3f, 0.3f);
				}
			} else {
				if(pItem.IsEquiped() == false) {
					ltTempEquipID.Add(id);
					
					tr.GetChild(1).GetComponent<UISprite>().color = Color.green;
				} else {
					string msg = Localization.Get("errorMsg_024");
					GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg);
				}
			}
			
			this.SetMultiSelectButton(true, ltTempEquipID.Count);

			return;
		}
		
		if(composeMode){
			pEquipItem_compose = InvenManager.Instance.FindItem(id);
			if(pEquipItem_compose != null){
				Transform tr_from = pop_compose.Find("From").GetChild(1);
				
				((UISprite)(tr_from.GetChild(0).GetComponent<UISprite>())).spriteName = pEquipItem_compose.assetEquip._resName;
				UISprite spr_iconOl_from = tr_from.GetChild(0).GetChild(0).GetComponent<UISprite>();
				spr_iconOl_from.spriteName = pEquipItem_compose.assetEquip._resName + "_ol";
				spr_iconOl_from.color = GameManager.Instance.SetGradeColorEquip(pEquipItem_compose.GetRarity());
				
				Transform tr_mid = pop_compose.Find("To");
				
				// The preview mirrors ComposeConfirm's job rule but sets no sex, so a sampled icon
				// is only an example of the result.
				int newGrade = pEquipItem.GetGrade() + 1;
				EquipOptionData option = new EquipOptionData();
				option.equipType = pEquipItem.GetEquipSlotType();
				option.minGrade = newGrade;
				option.maxGrade = newGrade;
				
				int itemcode = 0;
				
				//descript
				if(pEquipItem.GetJobType() == pEquipItem_compose.GetJobType()) {
					// Same job on both materials gives a single outcome at 100%; the icon comes
					// from a sampled code only when that job is not 0.
					tr_mid.GetChild(1).gameObject.SetActive(false);
					tr_mid.GetChild(0).localPosition = Vector3.zero;
					tr_mid.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "100%";
					
					if(pEquipItem.GetJobType() != 0) {
						option.jobType = pEquipItem.GetJobType();
						itemcode = RewardManager.Instance.GetRandomEquipCode(option);
					}
				} else {
					if(pEquipItem.GetJobType() != 0) {
						// Different jobs with a job-specific base show two outcomes: the
						// job-specific one (child 0, icon from a sampled code) at 20% and the
						// other (child 1) at 80%, matching the roll in ComposeConfirm.
						tr_mid.GetChild(1).gameObject.SetActive(true);
						
						tr_mid.GetChild(0).localPosition = Vector3.right * -60f;
						tr_mid.GetChild(1).localPosition = Vector3.right * 60f;
						
						option.jobType = pEquipItem.GetJobType();
						itemcode = RewardManager.Instance.GetRandomEquipCode(option);
					
						tr_mid.GetChild(0).GetChild(1).GetComponent<UILabel>().text = (int)20 + "%";
						tr_mid.GetChild(1).GetChild(1).GetComponent<UILabel>().text = (int)80 + "%";
					} else {
						tr_mid.GetChild(1).gameObject.SetActive(false);	
						tr_mid.GetChild(0).localPosition = Vector3.zero;
						tr_mid.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "100%";
					}
				}
				
				//icon
				if(itemcode != 0) {
					string resName = AssetManager.Instance.EquipList.FindCode(itemcode)._resName;
					tr_mid.GetChild(0).GetComponent<UISprite>().spriteName = resName;
				} else {
					tr_mid.GetChild(0).GetComponent<UISprite>().spriteName = "random";
				}
			}
		} else {
			if (this.select_equipitem_id != id) {
				this.select_equipitem_id = id;
			}
		}
		
		GameManager.Instance.SelectMark_RoundBox (tr.GetChild(1).GetComponent<UISprite>());
		this.OpenPopupUI ();
	}
	
	/// <summary>
	/// An item is wearable unless both sides state a sex (not -1) and differ, or both state a job
	/// (above 0) and differ. A knight of sex 0 and an item of sex 1 fail; an item of sex -1 always
	/// passes the sex check.
	/// </summary>
	bool IsValidEquip(HiEquipItemData equipItem) {
		var isValid = true;
		if (sort_sex_type != -1 && equipItem.GetSexType() != -1 && sort_sex_type != equipItem.GetSexType())
			isValid = false;
		if (sort_job_type > 0 && equipItem.GetJobType() > 0 && sort_job_type != equipItem.GetJobType())
			isValid = false;
		
		return isValid;
	}
	
	//선택한 아이템을 체크관리하기위해 자료를 목록에 넣어준다
	private void DrawItemSlot(int _equipSlotType)
	{
		var invenList = InvenManager.Instance.GetItemList(_equipSlotType);
		if (invenList == null) {
			return;
		}


		// 다른 아이템 정보를 수용하기 위해 초기화
		multiSelectMode = false;
		ltTempEquipID.Clear();
		SetMultiSelectButton(multiSelectMode, 0);
			
		int itemIdx = 0;
		int startIdx = select_page_index * 16;
		
		bool bSelected = false;
		for (int i = startIdx; i < invenList.size; ++i) {
			if (itemIdx >= ltEquipItemObj.Count) {
				break;
			}
			
			var eqipData = invenList [i];
			
			bool isValid = IsValidEquip(eqipData);

			Transform itemSlot = ltEquipItemObj[itemIdx];
			// The slot stores the item id so a click can find the item.
			itemSlot.GetComponent<ButtonHelper_Long>().index = eqipData.GetID();
			 
			UISprite icon = itemSlot.GetChild(0).GetComponent<UISprite>();
			UISprite iconOl = itemSlot.GetChild(0).GetChild(0).GetComponent<UISprite>();
			UISprite bg = itemSlot.GetChild(1).GetComponent<UISprite>();
			UISprite starIcon = itemSlot.GetChild(2).GetComponent<UISprite>();
			UILabel count = itemSlot.GetChild(3).GetComponent<UILabel>();


			string tmp = eqipData.GetSpriteName();
			icon.spriteName = tmp;
			iconOl.spriteName = tmp + "_ol";
			iconOl.color = GameManager.Instance.SetGradeColorEquip(eqipData.GetRarity());

			starIcon.spriteName = "star_circle_" + eqipData.GetGrade().ToString();


			if (select_equipitem_id == eqipData.GetID()) {
				GameManager.Instance.SelectMark_RoundBox(bg);			
				bSelected = true;
			}

			int upgradeCount = eqipData.Data.upgrade;
			if (upgradeCount > 0) { 
				count.gameObject.SetActive(true);
				count.text = "+" + upgradeCount.ToString();
			} else {
				count.gameObject.SetActive(false);
			}
				
			if(isValid) {
				bg.color = defaultColor;
			} else {
				bg.color = new Color(1.0f, 0.3f, 0.3f);
			}
			
			if(eqipData.IsEquiped()) {
				itemSlot.GetChild(4).gameObject.SetActive(true);
			} else {
				itemSlot.GetChild(4).gameObject.SetActive(false);
			}

			bool isNew = eqipData.Data.newMark;
			itemSlot.GetChild(5).gameObject.SetActive(isNew);
			
			++itemIdx;

		}
		
		// 빈 슬롯을 굳이 채울 필요가 없음. 있던 아이템 슬롯을 비우기 위해
		// Clear
		if (itemIdx < ltEquipItemObj.Count) {
			for (int i = itemIdx; i < ltEquipItemObj.Count; ++i) {
				Transform itemSlot = ltEquipItemObj[i];
				
				itemSlot.GetComponent<ButtonHelper_Long>().index = 0;
				
											
				UISprite icon = itemSlot.GetChild(0).GetComponent<UISprite>();
				UISprite iconOl = itemSlot.GetChild(0).GetChild(0).GetComponent<UISprite>();
				UISprite bg = itemSlot.GetChild(1).GetComponent<UISprite>();
				UISprite starIcon = itemSlot.GetChild(2).GetComponent<UISprite>();
				UILabel count = itemSlot.GetChild(3).GetComponent<UILabel>();
			
				// Empty slots hide the overlay by making it fully transparent; the compose redraw
				// clears its sprite name instead.
				iconOl.color = Color.clear;

				itemSlot.GetChild(4).gameObject.SetActive(false);
				itemSlot.GetChild(5).gameObject.SetActive(false);
				
				count.gameObject.SetActive(false);

				icon.spriteName = string.Empty; 
				
				bg.color = defaultColor;
				starIcon.spriteName = string.Empty;
			}

		}
		
		if (!bSelected) {
			GameManager.Instance.SelectMark_RoundBox(null);
		}

		int tutorial_index = GameManager.Instance.GetTutorialIndex();
		switch((eTutorial) tutorial_index) {
		case eTutorial.equip :
			if(select_equipType == (int) eEquipSlot.ARMOR){
				script_UI_House.Mark_Tutorial(true, ltEquipItemObj[0], Vector3.zero);
			} else {
				script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(2), Vector3.zero);
			}
			break;
		case eTutorial.forge :
			if(select_equipType == (int) eEquipSlot.WEAPON){
				// In the forge tutorial, a weapon list with no items completes the step, since no
				// slot can be marked.
				if(invenList.size > 0) {
					script_UI_House.Mark_Tutorial(true, ltEquipItemObj[0], Vector3.zero);
				} else {
					GameManager.Instance.CompleteTutorialIndex();
				}
			} else {
				script_UI_House.Mark_Tutorial(true, script_knightInfo.set_costume.GetChild(0), Vector3.zero);
			}
			break;				
		}
	}
	
	public void ShowItem() {
		DrawItemSlot(select_equipType);
	}
	
	/// <summary>
	/// Lists compose candidates: items of the base item's grade at +9 or higher, not counting the
	/// base item itself, so pEquipItem must be set. cnt counts every candidate, including those
	/// past the grid, so the tab locks cover all of them. The first page * 16 candidates are
	/// skipped: on page 1 the 17th candidate lands in slot 0.
	/// </summary>
	private void ShowItem_Compose() {
		var invenList = InvenManager.Instance.GetItemList(select_equipType);
		if (invenList == null) {
			return;
		}
		
		int itemIdx = 0;
		int startIdx = select_page_index_compose * 16;
		
		int cnt = 0;
		for (int i = 0; i < invenList.size; ++i) {
			
			var eqipData = invenList [i];
			
			//합성등급 +9 강화한 장비만 합성이 가능하도록 한다
			if(eqipData.GetGrade() != pEquipItem.GetGrade()) {
				continue;
			}

			if(select_equipitem_id == eqipData.GetID()){
				continue;
			}

			int upgradeCount = eqipData.Data.upgrade;
			if(upgradeCount >= 9) {
				// Once the grid is full, the remaining candidates are only counted.
				if (itemIdx >= ltEquipItemObj.Count) {
					++cnt;
					continue;
				}
				UILabel count = ltEquipItemObj[itemIdx].GetChild(3).GetComponent<UILabel>();
				count.gameObject.SetActive(true);
				count.text = "+" + upgradeCount.ToString();
			}else{
				continue;
			}
			
			++cnt;
			
			if(cnt <= startIdx){
				continue;
			}
			
			bool isValid = IsValidEquip(eqipData);
			

			Transform itemSlot = ltEquipItemObj[itemIdx];
			itemSlot.GetComponent<ButtonHelper_Long>().index = eqipData.GetID();
			
			UISprite icon = itemSlot.GetChild(0).GetComponent<UISprite>();
			UISprite iconOl = itemSlot.GetChild(0).GetChild(0).GetComponent<UISprite>();
			UISprite bg = itemSlot.GetChild(1).GetComponent<UISprite>();
			UISprite starIcon = itemSlot.GetChild(2).GetComponent<UISprite>();
			
			
			string tmp = eqipData.GetSpriteName();
			icon.spriteName = tmp;
			iconOl.spriteName = tmp + "_ol";
			iconOl.color = GameManager.Instance.SetGradeColorEquip(eqipData.GetRarity());

			starIcon.spriteName = "star_circle_" + eqipData.GetGrade().ToString();
			
			if(isValid) {
				bg.color = defaultColor;
			} else {
				bg.color = new Color(1.0f, 0.4f, 0.4f);
			}
			
			if(eqipData.IsEquiped()) {
				itemSlot.GetChild(4).gameObject.SetActive(true);
			} else {
				itemSlot.GetChild(4).gameObject.SetActive(false);
			}

			bool isNew = eqipData.Data.newMark;
			itemSlot.GetChild(5).gameObject.SetActive(isNew);
			
			++itemIdx;

		}
		
		// 빈 슬롯을 굳이 채울 필요가 없음. 있던 아이템 슬롯을 비우기 위해
		if (itemIdx < ltEquipItemObj.Count) {
			for (int i = itemIdx; i < ltEquipItemObj.Count; ++i) {
				Transform itemSlot = ltEquipItemObj[i];
				
				itemSlot.GetComponent<ButtonHelper_Long>().index = 0;
				
				UISprite icon = itemSlot.GetChild(0).GetComponent<UISprite>();
				UISprite iconOl = itemSlot.GetChild(0).GetChild(0).GetComponent<UISprite>();
				UISprite bg = itemSlot.GetChild(1).GetComponent<UISprite>();
				UISprite starIcon = itemSlot.GetChild(2).GetComponent<UISprite>();
				UILabel count = itemSlot.GetChild(3).GetComponent<UILabel>();
				
				
				itemSlot.GetChild(4).gameObject.SetActive(false);
				itemSlot.GetChild(5).gameObject.SetActive(false);
				count.gameObject.SetActive(false);
				icon.spriteName = string.Empty; 
				iconOl.spriteName = string.Empty;
				
				bg.color = defaultColor;
				starIcon.spriteName = string.Empty;
				
			}
		}
		
		// The candidate count sets the compose tab locks: 20 candidates unlock 2 tabs.
		DrawItemPageCompose(cnt);
	}
	
	//===================================================================================
	//Equip UI 연출
	#region ##### Equip, UnEquip #####	
	// 장착
	public void EquipItem() {
		if (pEquipItem == null)
			return;
		
		KnightPlayer knight = KnightManager.Instance.selectPlayer;
		if (knight == null)
			return;
		
		bool bEquiped = InvenManager.Instance.SetKnightEquip(knight.code, pEquipItem.GetEquipSlotType(), pEquipItem.GetID(), true);
		if (bEquiped)
		{		
			OpenPopupUI();
			
			script_knightInfo.DrawUI ();
			script_knightInfo.ChangeSort ();

			ShowItem();

		}
		
		// 튜토리얼 진행상태이면 완료 처리
		if(GameManager.Instance.GetTutorialIndex() == (int) eTutorial.equip && select_equipType == (int) eEquipSlot.ARMOR){
			GameManager.Instance.CompleteTutorialIndex();
		}
	}
	
	// 탈착
	public void UnEquipItem() {
		if (pEquipItem == null)
			return;
		
		if (!pEquipItem.IsEquiped ())
			return;
		
		int knightCode = pEquipItem.Data.knightCode;
		
		if (knightCode == 0)
			return;
		
		if (KnightManager.Instance.Find(knightCode).GetEnterRaid()) {
			string msg = Localization.Get("errorMsg_031");
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg);
			return;
		}
		
		int equipSlotType = pEquipItem.GetEquipSlotType();
		
		bool bEquiped = InvenManager.Instance.KnightEqiupCancel(knightCode, equipSlotType, true, true);
		
		if (bEquiped)
		{
			OpenPopupUI();
		
			script_knightInfo.DrawUI ();
			script_knightInfo.ChangeSort ();


			// 재정렬
			ShowItem();

		}
	}
	
	//===================================================================================
	// 판매
	// 한개 판매
	
	public void SellItem()
	{
		ActionParam ap = new ActionParam();
		ap["int"] = pEquipItem.assetEquip._sellGold;
		ap["string"] = "icon_coin";
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("confirm_sell"), SellItemConfirm, PopupCancel, ap);
	}
	
	/// <summary>
	/// Selling uses the same eUNLOCK.DISSOLVE level gate as dissolving. The packet removes the item
	/// and adds its sell gold.
	/// </summary>
	public void SellItemConfirm()
	{
		// 레벨 제한
		if (GuildManager.Instance.GetLevel() < (int) eUNLOCK.DISSOLVE) {
			var sendStr = string.Format (Localization.Get ("errorMsg_021"), (int)eUNLOCK.DISSOLVE);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, sendStr);
			return;
		}
		
		// 판매 성공
		int sellGold = pEquipItem.GetSellGold();
		
		RewardManager.Instance.SetCallbackAction(Sell_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_SELL;
		rewardPacket.isSave = true;
		rewardPacket.showUI = true;
		rewardPacket.paramStr = pEquipItem.GetID().ToString();
		
		// 기존 장비 삭제
		rewardPacket.AddReward ((int)eREWARDTYPE.EQUIP, pEquipItem.GetID()); 

		// 골드 획득
		rewardPacket.AddReward (1, 0, sellGold);
		
		RewardManager.Instance.Create(rewardPacket, Sell_CB);
	}
	
	private void Sell_CB()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
		
		ShowItem();
	}
	
	
	//===================================================================================
	// 장비 일괄 관리
	//===================================================================================
	public void MultiSelectModeOn() {
		if(!multiSelectMode) {
			multiSelectMode = true;
			GameManager.Instance.SelectMark_RoundBox(null);
			
			EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
		} else {
			multiSelectMode = false;
			ShowItem();
		}
		
		ltTempEquipID.Clear();
		SetMultiSelectButton(multiSelectMode, 0);
	}
	
	/// <summary>
	/// While multi-select is on, the costume panel is hidden, the toggle reads "cancel" on green
	/// and a guide is shown. Child 1 appears only while at least one item is picked.
	/// </summary>
	void SetMultiSelectButton(bool _on, int _selectCount) {
		script_knightInfo.set_costume.gameObject.SetActive (!_on);
		script_knightInfo.ShowLookCostume(!_on);
		
		if(_on) {
			bt_funtion_all.GetChild(0).Find("txt_start").GetComponent<UILabel>().text = Localization.Get("cancel");
			bt_funtion_all.GetChild(0).Find("bg_button").GetComponent<UISprite>().color = Color.green;

			script_knightInfo.set_costume.parent.Find("guide_multiSelect").gameObject.SetActive(true);
		} else {
			bt_funtion_all.GetChild(0).Find("txt_start").GetComponent<UILabel>().text = Localization.Get("multiSelect");
			bt_funtion_all.GetChild(0).Find("bg_button").GetComponent<UISprite>().color = new Color(0.66f, 0.27f, 0.2f, 1f);

			script_knightInfo.set_costume.parent.Find("guide_multiSelect").gameObject.SetActive(false);
		}
		
		if(_selectCount > 0) {
			bt_funtion_all.GetChild(1).gameObject.SetActive(true);
		} else {
			bt_funtion_all.GetChild(1).gameObject.SetActive(false);

		}
	}
	
	/// <summary>
	/// Sells every picked item in one packet after the level gate. Gold entries are added only when
	/// IsNetworkPlay() is false.
	/// </summary>
	public void SellAllConfirm() {
		// 레벨 제한
		if (GuildManager.Instance.GetLevel() < (int) eUNLOCK.DISSOLVE) {
			var sendStr = string.Format (Localization.Get ("errorMsg_021"), (int)eUNLOCK.DISSOLVE);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, sendStr);
			return;
		}
		
		// 판매 성공
		
		RewardManager.Instance.SetCallbackAction(SellAll_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_SELL_ALL;
		rewardPacket.isSave = true;
		rewardPacket.showUI = true;

		for (int i =0; i < ltTempEquipID.Count; ++i) {
			HiEquipItemData pItem = InvenManager.Instance.FindItem(ltTempEquipID[i]);

			// 기존 장비 삭제 추가
			rewardPacket.AddReward ((int)eREWARDTYPE.EQUIP, pItem.GetID());

			// 골드 획득 로컬에서만
			if(NetManager.Instance.IsNetworkPlay() == false){
				rewardPacket.AddReward (1, 0, pItem.GetSellGold());
			}
		}
		
		RewardManager.Instance.Create(rewardPacket, SellAll_CB);
	}
	
	/// <summary>
	/// Called while multi-select is on, so the toggle turns it off and redraws the grid.
	/// </summary>
	private void SellAll_CB() {
		MultiSelectModeOn();
	}
	
	/// <summary>
	/// One warning covers the whole batch if any picked item is grade 4 or higher, or upgraded.
	/// </summary>
	public void DissolveAll() {
		for (int i =0; i < ltTempEquipID.Count; ++i) {
			HiEquipItemData pItem = InvenManager.Instance.FindItem(ltTempEquipID[i]);
			
			if ((int)pItem.GetGrade() >= 4 || pItem.Data.upgrade > 0) {
				GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("notice Dissolve"), DissolveAllReady, PopupCancel);
				return;
			}
		}

		DissolveAllReady();
	}

	/// <summary>
	/// Sums the stones for all picks for the confirmation; picks giving 2, 2 and 5 show 9.
	/// </summary>
	public void DissolveAllReady() {
		// 마법석 증가값을 먼저 구한다.
		int _magicstone = 0;
		for (int i =0; i < ltTempEquipID.Count; ++i) {
			HiEquipItemData pItem = InvenManager.Instance.FindItem(ltTempEquipID[i]);
			_magicstone += pItem.GetDissolveMagicStone();
		}
		
		// 창에 재화 변경량을 전달
		ActionParam ap = new ActionParam();
		ap["int"] = _magicstone;
		ap["string"] = "magicstone" + (select_equipType_slot+1).ToString();
		
		GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("confirm_dissolve"), DissolveAllConfirm, PopupCancel, ap);
	}
	
	/// <summary>
	/// Dissolves all picks in one packet after the level gate. Stone entries, all of the current
	/// slot's stone type, are added only when IsNetworkPlay() is false.
	/// </summary>
	public void DissolveAllConfirm()
	{
		// 레벨 제한
		if (GuildManager.Instance.GetLevel() < (int) eUNLOCK.DISSOLVE) {
			var sendStr = string.Format (Localization.Get ("errorMsg_021"), (int)eUNLOCK.DISSOLVE);
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, sendStr);
			return;
		}
		
		// 분해 성공
		int itemCode = GuildItemManager.Instance.GetMagicStoneItemCode(select_equipType_slot);

		RewardManager.Instance.SetCallbackAction(DissolveAll_CB);
		
		var rewardPacket = new PacketModel.CUserRewardPacket ();
		rewardPacket.reqType = (int)WEB.PROTOCOL.USER_EQUIP_DISSOLVE_ALL;
		rewardPacket.isSave = true;
		rewardPacket.showUI = true;
		
		for (int i =0; i < ltTempEquipID.Count; ++i) {
			HiEquipItemData pItem = InvenManager.Instance.FindItem(ltTempEquipID[i]);

			// 기존 장비 삭제 추가
			rewardPacket.AddReward ((int)eREWARDTYPE.EQUIP, pItem.GetID());

			// 마법석 증가는 로컬에서만
			if(NetManager.Instance.IsNetworkPlay() == false){
				rewardPacket.AddReward (20, itemCode, pItem.GetDissolveMagicStone());
			}
		}

		RewardManager.Instance.Create(rewardPacket, DissolveAll_CB);
	}
	
	/// <summary>
	/// Leaves multi-select and animates the stone count from its last shown value.
	/// </summary>
	private void DissolveAll_CB() {
		MultiSelectModeOn();
		RefreshMagicStoneUI (true);
	}
	#endregion

	/// <summary>
	/// On No in the forge tutorial with weapons, the marker goes back to the popup's upgrade
	/// button.
	/// </summary>
	void PopupCancel() {
		int tutorial_index = GameManager.Instance.GetTutorialIndex();
		if(tutorial_index == (int) eTutorial.forge && select_equipType == (int) eEquipSlot.WEAPON){
			script_UI_House.Mark_Tutorial(true, script_pop.GetUpgradeBtn(), Vector3.zero);
		}
	}

	public HiEquipItemData GetSelectEquipData() {
		return pEquipItem;
	}
	
	/// <summary>
	/// A press records its start x. Only presses that start in the bottom quarter of the screen
	/// (mouse y is measured from the bottom) update dragPosX. Past 40 pixels the grid slides out at
	/// 3000 units per second. Past 400 units NextPage runs; if it succeeds the grid jumps to the
	/// opposite side (800 * dragDir), then eases back to 0. Dragging left by 50 gives dragDir 1:
	/// the grid slides to -400, NextPage(1), jumps to 800 and eases in.
	/// </summary>
	void Update()
	{
		#region 마우스로 넘기는 퀸
		if (Input.anyKey) {
			if(keyDown == false) {

				// keyDown stays false while a popup is open, so every frame of the press re-checks
				// and no drag starts.
				if(GameManager.Instance.IsPopupOn()) {
					return;
				}

				if(Input.mousePosition.y < Screen.height * 0.25f) {
					dragOn = true;
				} else {
					dragOn = false;
				}

				keyDown = true;
				changePage = 0;
				
				startPosX = Input.mousePosition.x;
				dragPosX = 0;
			} else if(dragOn) {
				dragPosX = Input.mousePosition.x - startPosX;
			}
		} else {
			if(keyDown) {
				keyDown = false;
				// A release below the threshold sends the grid back to the centre.
				if(changePage == 0) {				// 페이지 이동 안함
					changePage = 2;
				}
			}
		}

		if(changePage == 0) {				// 페이지 이동 안함
			if(Mathf.Abs(dragPosX) > 40) {
				dragDir = dragPosX < 0 ? 1 : -1;
				changePage = 1;
			} else if(Mathf.Abs(dragPosX) > 0) {
				// Below the threshold the grid follows the finger one to one.
				items.localPosition = Vector3.right * dragPosX;
			}
		} else if(changePage == 1) {
			if(Mathf.Abs(items.localPosition.x) > 400) {
				if(NextPage(dragDir)) {
					items.localPosition = Vector3.right * dragDir * 800f;
				}
				changePage = 2;
			} else {
				// While sliding, dragPosX is no longer read, so releasing or dragging back does
				// not stop the page turn.
				items.localPosition -= Vector3.right * Time.deltaTime * dragDir * 3000;
			}
		} else {
			// Eases toward the centre by a factor of deltaTime * 20 each frame, and stays there
			// while idle.
			items.localPosition = Vector3.Lerp(items.localPosition, Vector3.zero, Time.deltaTime * 20f);
		}

		#endregion

	}
	
}
