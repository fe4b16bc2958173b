/*
 * Runs the knight info screen for the knight held in KnightManager.Instance.selectPlayer. It shows
 * stats, five equipment slot buttons and three look-costume slots, and drives the level up,
 * level-grade up, weapon upgrade, polishing and material combine flows, each of which spends gold
 * or items. Popup transforms are fetched lazily the first time their open handler runs. Each
 * action sends a request through RewardManager, NetKnight or GuildItemManager and does its visual
 * follow-up in a matching *_CB method, which redraws through RefreshIcons, DrawCharStatus,
 * DrawEquipItem or RefreshWeaponUI. Awake must run before any drawing, because it builds the slot
 * buttons that DrawEquipItem and ShowInvenEquip index into.
 */
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using TalvoLio;
using EvvafenStd;
using PrinoNia;
using GameAsset;
using PacketModel;

/// <summary>
/// Expects set_costume, set_lookCostume, pop_char_status and bt_item_equip assigned in the
/// inspector, a child named subMenu, and scene objects tagged ui and Player; Awake dereferences all
/// of these without null checks.
/// </summary>
public class InvenKnightEquip : MonoBehaviour {

	// 캐릭터 정보
	public Transform pop_char_status; // 캐릭터 능력치 그룹

	private const int MAXSUBMENU = 2;
    private Transform subMenu;
    /// <summary>
    /// Fetched from UI_Control in OnOpenWeaponUI and null until then, so OnStartMaterial,
    /// OnCloseMaterial and Ef_WeaponUpgrade need that popup to have opened at least once.
    /// </summary>
    private Transform set_weaponUpgrade;
    /// <summary>
    /// Fetched in OnOpenLevelGradeUpUI and null until then; OnClosePopCombine reads it during
    /// tutorial step 18.
    /// </summary>
    private Transform set_levelUp;

    private UI_House script_UI_House;
    private Cha_Control_House script_HouseControl;

    [HeaderAttribute("코스튬")]
    public Transform set_costume;
    public Transform set_lookCostume;
    /// <summary>
    /// select_itemSlot is a 0-4 index into both ltBtnCostumeItem and arrCostumeItemType;
    /// select_equipType is the matching type code, which Awake sets to 11 before anything reads the
    /// -1.
    /// </summary>
    int select_itemSlot = 0, select_equipType = -1;
    KnightPlayer targetKnightPlayer;
    InvenEquip myInven;

    /// <summary>
    /// Equipment type codes in button order, so slot i maps to arrCostumeItemType[i] (slot 2 gives
    /// 13); AutoEquip and UnEquipAll use the same five codes 11-15.
    /// </summary>
    int[] arrCostumeItemType = new int[]{11, 12, 13, 14, 15};
    /// <summary>
    /// One button per entry of arrCostumeItemType, added in Awake in the same order, so list index
    /// equals slot index.
    /// </summary>
    List<Transform> ltBtnCostumeItem;

    public GameObject bt_item_equip;

    /// <summary>
    /// Look-costume slot 0-2 chosen in SetCostumeVisible and kept so SetCostumeVisible_CB knows
    /// which slot to reapply.
    /// </summary>
    int select_custumeSlot;
    /// <summary>
    /// True while switching between knights with the screen still open; passed to ChaInfoOn and
    /// cleared at the end of OnStartUI.
    /// </summary>
    bool reOpen = false;
    /// <summary>
    /// Set by level up, level-grade up and UnEquipAll; when true, OnCloseUI refreshes every
    /// character slot and rechecks unlocks.
    /// </summary>
    bool changeSort = false;

    Transform set_polishing;
    Transform pop_combine;
    Transform pop_material;
    /// <summary>
    /// Grade taken from the clicked button's ButtonHelper index in OpenPopCombine; a value of zero
    /// makes CombineMaterialConfirm return without combining.
    /// </summary>
    short combineMaterialGrade;
    /// <summary>
    /// Holder whose first child shows the weapon-only model during weapon upgrade; copied from
    /// UI_House in Awake.
    /// </summary>
    Transform weaponParent;



	void Awake()
    {


		// Every later subMenu.Find path ("bt_level", "info_level/...", "bg_name/...") is relative
		// to this child.
		subMenu = this.transform.Find ("subMenu");



        // Cached for the lifetime of the component; FindWithTag returning nothing here would make
        // GetComponent throw and abort Awake.
        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        script_HouseControl = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();

        ltBtnCostumeItem = new List<Transform>();
        
        // Starts on the first slot, whose type is arrCostumeItemType[0] = 11.
        select_itemSlot = 0;
        select_equipType = 11;
        // The existing first child is detached while buttons are added and reattached afterwards,
        // which appends it after them; ShowInvenEquip and the tutorial markers address buttons by
        // set_costume.GetChild(index), so the new buttons must take the first child indices.
        Transform chileCache = set_costume.GetChild(0);
        chileCache.parent = null;
        // j caches the array length so SetIconArrayPosX receives the total count alongside each
        // index.
        for (int i = 0, j = arrCostumeItemType.Length; i < j; i++)
        {
            GameObject newBtPartsUpgrade = (GameObject)NGUITools.AddChild(set_costume.gameObject, bt_item_equip);
            Transform newbtPartsTrans = newBtPartsUpgrade.transform;
            
            // Receives the button count, this button's index and the 80f spacing argument to place
            // the button in the row.
            newbtPartsTrans.localPosition = GameManager.Instance.SetIconArrayPosX(j, i, 80f);
            
            // All buttons share one handler; the index stored on ButtonHelper_Long is how
            // OnButton_EquipSlotClick tells them apart.
            EventDelegate.Add(newBtPartsUpgrade.GetComponent<UIButton>().onClick, OnButton_EquipSlotClick);
            newbtPartsTrans.GetComponent<ButtonHelper_Long>().index = i;

            // Child 1 is the frame that marks selection: this dim black at 0.3 alpha is the
            // unselected look, which ShowInvenEquip restores on every slot it does not select.
            UISprite spr_rarity = newbtPartsTrans.GetChild(1).GetComponent<UISprite>();
            spr_rarity.color = new Color(0, 0, 0, 0.3f);
            spr_rarity.SetDimensions (76, 76);

            // Removing UIDragScrollView stops drags on these buttons being forwarded to a scroll
            // view.
            GameObject.Destroy(newbtPartsTrans.GetComponent<UIDragScrollView>());



            // Stored in creation order so ltBtnCostumeItem[i] pairs with arrCostumeItemType[i].
            ltBtnCostumeItem.Add(newbtPartsTrans);
        }
        chileCache.parent = set_costume;



        weaponParent = script_UI_House.weaponParent;
	}

    public int GetSelectEquipSlotType()
    {
        return select_equipType;
    }

    public int GetSelectItemSlot()
    {
        return select_itemSlot;
    }


    #region ###Customize
    /// <summary>
    /// Toggles whether a look costume is shown. The sign of equipCodeN carries the state: 0 means
    /// nothing registered, positive is drawn normally and negative is greyed in DrawEquipItem. A
    /// positive code sets the flag true, the flip makes it false and 0 is sent; a negative code
    /// leaves it false, flips to true and sends 1. Example: equipCode2 = -7 on slot 1 sends 1 for
    /// slot 1.
    /// </summary>
    public void SetCostumeVisible()
    {
        // UIButton.current is only set while a click is being handled, so this must run as a
        // button callback.
        select_custumeSlot = UIButton.current.GetComponent<ButtonHelper>().index;
        bool custumeVisible = false;
        // An index outside 0-2 matches no case, leaving the flag false, so 1 is sent for that
        // slot.
        switch (select_custumeSlot)
        {
            case 0:
                // An empty slot shows an error and sends nothing.
                if (targetKnightPlayer.equipCode1 == 0)
                { // 등록되지 않은 코스튬은 선택할 수 없습니다
                    GameManager.Instance.SimpleError ("How To Change");
                    return;
                }
                else if (targetKnightPlayer.equipCode1 > 0)
                {
                    custumeVisible = true;
                }
                break;
            case 1:
                if (targetKnightPlayer.equipCode2 == 0)
                { // 등록되지 않은 코스튬은 선택할 수 없습니다
                    GameManager.Instance.SimpleError ("How To Change");
                    return;
                }
                else if (targetKnightPlayer.equipCode2 > 0)
                {
                    custumeVisible = true;
                }
                break;
            case 2:
                if (targetKnightPlayer.equipCode3 == 0)
                { // 등록되지 않은 코스튬은 선택할 수 없습니다
                    GameManager.Instance.SimpleError ("How To Change");
                    return;
                }
                else if (targetKnightPlayer.equipCode3 > 0)
                {
                    custumeVisible = true;
                }
                break;
        }
        // Inverts the current state so the request asks for the opposite of what is shown.
        custumeVisible = !custumeVisible;

        int _start = (custumeVisible) ? 1 : 0;
        // Sends the knight code, slot and 0/1 flag; SetCostumeVisible_CB runs when the request
        // completes.
        NetKnight.Send_UpdateKnight(1, targetKnightPlayer.code, select_custumeSlot, _start, string.Empty, SetCostumeVisible_CB);
    }

    /// <summary>
    /// Reapplies the chosen slot on the 3D model: slots 0 and 2 go through
    /// CharacterManager.SetCharacter with part numbers 1 and 3, slot 1 through
    /// ChangeBodyFocusKnight. The toast depends on the sign of the code read now, "Change
    /// Completed" when positive and "Change Release" otherwise, then the slots are redrawn and the
    /// knight's thumbnail refreshed.
    /// </summary>
    public void SetCostumeVisible_CB()
    {
        int equipCodeCache = 0;
		switch(select_custumeSlot)
		{
            case 0:
			    equipCodeCache = targetKnightPlayer.equipCode1;
				CharacterManager.Instance.SetCharacter(1, equipCodeCache, (long)targetKnightPlayer.id);
				break;
            case 1:
			    equipCodeCache = targetKnightPlayer.equipCode2;
			    GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().ChangeBodyFocusKnight(targetKnightPlayer, equipCodeCache);
				break;
            case 2:
			    equipCodeCache = targetKnightPlayer.equipCode3;
				CharacterManager.Instance.SetCharacter(3, equipCodeCache, (long)targetKnightPlayer.id);
				break;
		}
        if (equipCodeCache > 0)
        {
            GameManager.Instance.SimpleError ("Change Completed");
        }
        else
        {
            GameManager.Instance.SimpleError ("Change Release");
        }

        DrawEquipItem ();
        targetKnightPlayer.SetThumbnail(false);
    }
    #endregion

	/** @property 	StartUI
	 *	@brief		UI 호출 */
	public void StartUI(){
		UI_Control.Instance.StartUI(eGUISetID.KnightInfo);
	}

	/** @property 	CloseUI
	 *	@brief		UI 닫음 */
	public void CloseUI(){
		UI_Control.Instance.CloseUI(eGUISetID.KnightInfo);
	}

	/// <summary>
	/// Both callees reload targetKnightPlayer from KnightManager, so this always draws the current
	/// selection.
	/// </summary>
	public void DrawUI()
	{
		DrawCharStatus();
		DrawEquipItem();
	}
	
	/// <summary>
	/// Entry point for the screen and for every knight switch (NextCha, PrevCha, SetTargetCha). It
	/// takes the selected knight, updates its status, draws stats, slots and upgrade buttons, and
	/// refreshes the equipment inventory if that is open.
	/// </summary>
	void OnStartUI()
	{
        script_HouseControl.ChaInfoOn(true, reOpen);

        targetKnightPlayer = KnightManager.Instance.selectPlayer;
        targetKnightPlayer.UpdateStatus ();
        // On a fresh open the status, costume and sub-menu groups are shown; on a switch they keep
        // their state and the new knight's body is reset to no rotation at 50 units up.
        if(!reOpen)
		{
            OffAllSet(true);
		}
        else
        {
            targetKnightPlayer.body.rotation = Quaternion.identity;
            targetKnightPlayer.body.position = (Vector3.up * 50);
        }
        

        DrawUI();
		RefreshIcons ();
        
		// Reuses myInven, which is only assigned in ShowInvenEquip, so the inventory is refreshed
		// for the new knight.
		if(UI_Control.Instance.IsOpenUI(eGUISetID.InvenEquip))
		{
			myInven.OnStartUI ();
		}
        // Cleared last so the ChaInfoOn call above still saw whether this was a switch.
        reOpen = false;
        
        // Subject to the guild-level gate in ShowLookCostume.
        ShowLookCostume (true);
	}

    public void ShowLookCostume(bool _on)
    {
        // Below guild level 7 the look-costume group is hidden whatever is requested; at level 6 a
        // call with true still hides it.
        if (GuildManager.Instance.GetLevel () < 7)
        {
            _on = false;
        }
        set_lookCostume.gameObject.SetActive (_on);
    }


    /// <summary>
    /// Releases the character focus, re-selects the main knight unless UI_House reports
    /// battle-ready, closes the weapon upgrade and detail popups that belong to this screen, and
    /// refreshes character slots when changeSort was set.
    /// </summary>
    void OnCloseUI()
    {
        script_HouseControl.ChaInfoOn(false, reOpen);

        if (script_UI_House.IsBattleReady () == false)
        {
            script_HouseControl.SelectMainKnight(KnightManager.Instance.GetMainKnight (), false);
        }

        UI_Control.Instance.CloseUI(eGUISetID.UpgradeWeapon);
		UI_Control.Instance.CloseUI(eGUISetID.Popup_Detail);

        if (changeSort)
        {
            script_UI_House.RefreshCharacterSlotAll ();
            script_UI_House.KnightUnlockCheck ();
        }
	}

    public void ChangeSort()
    {
        changeSort = true;
    }

	/// <summary>
	/// Recomputes the level, level-grade and weapon buttons from the knight's state, gold and item
	/// counts, toggling each red/white cost text and alarm badge, then places the tutorial marker
	/// for the current step.
	/// </summary>
	void RefreshIcons()
    {
        // calc values
        int medicinCost = BALANCE.CostLevelUp((short)targetKnightPlayer.level);
        int currentGold = GuildManager.Instance.GetGold();
        int weaponGrade = script_UI_House.GetWeaponEquipGrade(targetKnightPlayer, 0);
        int weaponLevelIndex = GetWeaponLevelIndex(targetKnightPlayer, 0);
        string sprName = script_UI_House.GetWeaponSprName(targetKnightPlayer, 0);

        // level up 버튼 개선
        Transform tr_num_level = subMenu.Find("info_level/num_level");
        // level is truncated through short before comparing with GetMaxLevel.
        int currentLv = (short)targetKnightPlayer.level;
        int currentLG = (int)targetKnightPlayer.levelGrade;
        int maxLv = targetKnightPlayer.GetMaxLevel();
        // At the knight's max level the number is swapped for the max text; the number label is
        // still written so it is current when shown again.
        if (currentLv == maxLv)
        {
            tr_num_level.gameObject.SetActive(false);
            subMenu.Find("info_level/txt_max").gameObject.SetActive(true);
        }
        else
        {
            tr_num_level.gameObject.SetActive(true);
            subMenu.Find("info_level/txt_max").gameObject.SetActive(false);
        }
        tr_num_level.GetComponent<UILabel>().text = currentLv.ToString();
        subMenu.Find("info_level/num_maxLevel").GetComponent<UILabel>().text = maxLv.ToString();

        Transform bt_level = subMenu.Find("bt_level");
        bt_level.Find("num_level").GetComponent<UILabel>().text = currentLv.ToString();

        Transform tr_num_cost = bt_level.Find("num_cost");
        Transform tr_txt_max = bt_level.Find("txt_max");
        // 120 is a fixed cap separate from GetMaxLevel. Below it the cost is shown and the badge
        // lights only if the knight is under its own max and gold covers the cost. Example: level
        // 30, max 40, cost 500, gold 400 gives the red cost and no badge.
        if (currentLv < 120)
        {
            tr_num_cost.gameObject.SetActive(true);
            tr_txt_max.gameObject.SetActive(false);
            UILabel num_cost = tr_num_cost.GetComponent<UILabel>();
            if (currentLv < maxLv && currentGold >= medicinCost)
            {
                num_cost.color = Color.white;
                bt_level.Find("bg_title/icon_alarm").gameObject.SetActive(true);
            }
            else
            {
                num_cost.color = new Color(1f, 0.3f, 0.2f);
                bt_level.Find("bg_title/icon_alarm").gameObject.SetActive(false);
            }
            num_cost.text = medicinCost.ToString();
        }
        else
        {
            bt_level.Find("bg_title/icon_alarm").gameObject.SetActive(false);

            tr_num_cost.gameObject.SetActive(false);
            tr_txt_max.gameObject.SetActive(true);
        }




        // levelGrade up 버튼 개선
        Transform bt_levelGrade = subMenu.Find("bt_levelGrade");
        Transform tr_large_numcost = bt_levelGrade.Find("num_cost");
        Transform tr_large_txtMax = bt_levelGrade.Find("txt_max");

        // needItemCode is the item for the knight's attribute, and needItemCode - 100 is the
        // second item counted here.
        int needItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade(targetKnightPlayer.assetData._attribute);
        int itemCount = GuildItemManager.Instance.GetItemCodeCount(needItemCode);
        int itemCodeLarge = needItemCode - 100;
        int itemCountLarge = GuildItemManager.Instance.GetItemCodeCount(itemCodeLarge);

        // One needItemCode item counts as five of the code-100 item, and the total is compared
        // with need × 5. Example: 3 and 7 owned give 22; with need 4 the threshold is 20, so the
        // badge lights. The label shows only the needItemCode count, here 3/4.
        int itemCountCurrent = (itemCount * 5) + itemCountLarge;
        int currentNeedCount = BALANCE.CostMedicine(currentLG);

        bt_levelGrade.Find("icon").GetComponent<UISprite>().spriteName = 
            AssetManager.Instance.ItemList.FindCode(needItemCode)._sprName;

        // 12 is the grade cap, matching the check in OpenLevelGgradeUp.
        if (currentLG < 12)
        {
            tr_large_numcost.gameObject.SetActive(true);
            tr_large_txtMax.gameObject.SetActive(false);
            tr_large_numcost.GetComponent<UILabel>().text = itemCount + "/" + currentNeedCount;
            if (itemCountCurrent >= currentNeedCount*5)
            {
                tr_large_numcost.GetComponent<UILabel>().color = Color.white;
                bt_levelGrade.Find("bg_title/icon_alarm").gameObject.SetActive(true);
            }
            else
            {
                tr_large_numcost.GetComponent<UILabel>().color = new Color(1f, 0.3f, 0.2f);
                bt_levelGrade.Find("bg_title/icon_alarm").gameObject.SetActive(false);
            }
        }
        else
        {
            tr_large_numcost.gameObject.SetActive(false);
            tr_large_txtMax.gameObject.SetActive(true);
            bt_levelGrade.Find("bg_title/icon_alarm").gameObject.SetActive(false);
        }



		// weapon up 버튼 개선
        Transform bt_craft = subMenu.Find("bt_craft");
        bt_craft.Find("img_item").GetComponent<UISprite>().spriteName = sprName;
        bt_craft.Find("spr_star").GetComponent<UISprite>().spriteName = "star_circle_" + weaponGrade;
        // The +N suffix appears only when the weapon's level index is above zero.
        if (weaponLevelIndex > 0)
        {
            bt_craft.Find("num_upgrade").GetComponent<UILabel>().text = "+" + weaponLevelIndex;
        }
        else
        {
            bt_craft.Find("num_upgrade").GetComponent<UILabel>().text = string.Empty;
        }
        // 49 is the weapon level cap, the same value RefreshWeaponUI uses to switch to the max
        // panel.
        if (targetKnightPlayer.GetWeaponLevel() < 49)
        {
            if (targetKnightPlayer.IsExistWeaponUpgradeItem())
            {
                bt_craft.Find("bg_title/icon_alarm").gameObject.SetActive(true);
            }
            else
            {
                bt_craft.Find("bg_title/icon_alarm").gameObject.SetActive(false);
            }
        }
        else
        {
            bt_craft.Find("bg_title/icon_alarm").gameObject.SetActive(false);
        }




        // 튜토리얼
		int tutorialIndex = GameManager.Instance.GetTutorialIndex ();
		// Marks the control for the active tutorial step. The equip step marks set_costume child 2
		// and forge marks child 0; with the layout built in Awake these are the third and first
		// slot buttons. The drink step marks the level-grade button for job index 1 and otherwise
		// the right arrow, which leads to NextCha.
		switch((eTutorial)tutorialIndex)
		{
		case eTutorial.knightLevelup:
            script_UI_House.Mark_Tutorial(true, subMenu.Find("bt_level"), Vector3.zero);
			break;
        case eTutorial.equip:
            script_UI_House.Mark_Tutorial(true, set_costume.GetChild(2), Vector3.zero);
            break;
		case eTutorial.weaponUpgrade:
            script_UI_House.Mark_Tutorial(true, subMenu.Find("bt_craft"), Vector3.zero);
			break;
        case eTutorial.forge:
            script_UI_House.Mark_Tutorial(true, set_costume.GetChild(0), Vector3.zero);
			break;
        case eTutorial.drink:
            if (targetKnightPlayer.GetJobIndex () == 1)
            {
                script_UI_House.Mark_Tutorial(true, subMenu.Find("bt_levelGrade"), Vector3.zero);
            }
            else
            {
                script_UI_House.Mark_Tutorial(true, pop_char_status.Find("arrows/bt_arrow_r"), Vector3.zero);
            }
			break;
		}
	}

    public void ShowSubMenu(bool _on)
    {
        subMenu.gameObject.SetActive(_on);
    }


	/// <summary>
	/// Moves to the next knight that has a body, wrapping round. Example: four knights, current
	/// index 3, knight 0 without a body gives 0 skipped and 1 chosen. If no knight has a body the
	/// loop makes a full circle back to the current one. reOpen and ChaInfoOn(false) run before
	/// OnStartUI re-enters the screen.
	/// </summary>
	public void NextCha()
	{
        reOpen = true;
        script_HouseControl.ChaInfoOn(false, reOpen);

		KnightPlayer _player = KnightManager.Instance.selectPlayer;
		int _count = KnightManager.Instance.GetCount();
		int _index = -1;
		// If the selected knight is not in the list, _index stays -1 and the first step below
		// lands on 0.
		for(int i=0; i<_count; i++)
		{
			if(_player == KnightManager.Instance.ltKnightPlayer[i])
			{
				_index = i;
				break;
			}
		}
		for(int i=0; i<_count; i++)
		{
			// Modulo keeps the index in 0..count-1, so count 4 turns 3 into 0.
			_index = (_index + 1)%_count;
			if(KnightManager.Instance.ltKnightPlayer[_index].body != null)
			{
				break;
			}
		}
		KnightManager.Instance.selectPlayer = KnightManager.Instance.ltKnightPlayer[_index];
        OnStartUI();
	}


	
	/// <summary>
	/// Mirror of NextCha stepping backwards; an unfound knight (-1) steps to -2, which wraps to
	/// count-1, so the search starts from the last knight.
	/// </summary>
	public void PrevCha()
	{
        reOpen = true;
        script_HouseControl.ChaInfoOn(false, reOpen);

        KnightPlayer _player = KnightManager.Instance.selectPlayer;
        int _count = KnightManager.Instance.GetCount();
        int _index = -1;
        for (int i = 0; i < _count; i++)
        {
            if (_player == KnightManager.Instance.ltKnightPlayer[i])
            {
                _index = i;
                break;
            }
        }
        for (int i = 0; i < _count; i++)
        {
            _index --;
            // Manual wrap because C# % would leave a negative index.
            if(_index<0)
            {
                _index = _count - 1;
            }
            
            if (KnightManager.Instance.ltKnightPlayer[_index].body != null)
            {
                break;
            }
        }

        KnightManager.Instance.selectPlayer = KnightManager.Instance.ltKnightPlayer[_index];
        OnStartUI();
	}



	/// <summary>
	/// Switches to a given knight only when it has a body; reOpen and ChaInfoOn(false, true) are
	/// applied first in either case, and without a body OnStartUI is not called.
	/// </summary>
	public void SetTargetCha (KnightPlayer _knightPlayer)
	{
        reOpen = true;
        script_HouseControl.ChaInfoOn(false, reOpen);

        if (_knightPlayer.body != null)
        {
            KnightManager.Instance.selectPlayer = _knightPlayer;
            this.OnStartUI ();
        }
    }












    /// <summary>
    /// The index comes from the button built in Awake; null makes ShowInvenEquip use the knight's
    /// equipped item in that slot.
    /// </summary>
    void OnButton_EquipSlotClick ()
    {
        select_itemSlot = (int)UIButton.current.GetComponent<ButtonHelper_Long>().index;

        ShowInvenEquip (null);
    }

    /// <summary>
    /// Highlights the selected slot button orange and resets the others to the default frame color.
    /// For the selected slot it picks the item (the argument, or myEquip[index] when null), records
    /// select_equipType, opens or fetches the equipment inventory, then selects that item and opens
    /// its detail popup, or closes the detail popup if the slot is empty.
    /// </summary>
    void ShowInvenEquip(HiEquipItemData _pEquipItem)
    {
        for (short index = 0; index < ltBtnCostumeItem.Count; index++)
        {
            if (select_itemSlot == index)
            {
                UISprite spr_rarity = set_costume.GetChild (1).GetComponent<UISprite>();
                set_costume.GetChild ((int)index).GetChild (1).GetComponent<UISprite>().color = new Color (1, 0.6f, 0, 1);
                if (_pEquipItem == null)
                {
                    // myEquip is indexed by slot position 0-4 here, while GetItemSlot elsewhere
                    // takes the type code 11-15.
                    _pEquipItem = targetKnightPlayer.myEquip [index];
                }
                select_equipType = arrCostumeItemType [(int)select_itemSlot];

                // The first call opens the inventory via UI_House and caches its InvenEquip; later
                // calls only restart it if it was closed.
                if (myInven == null)
                {
                    script_UI_House.UIOn_Equip();
                    myInven = UI_Control.Instance.GetUIObj(eGUISetID.InvenEquip).GetComponent<InvenEquip>();
                }
                else if (UI_Control.Instance.IsOpenUI(eGUISetID.InvenEquip) == false)
                {
                    UI_Control.Instance.StartUI(eGUISetID.InvenEquip);
                }

                if(_pEquipItem.IsExist ())
                {
                    myInven.SetSelectItemId(_pEquipItem.GetID());
                    myInven.OnStartUI ();
                    myInven.OpenPopupUI ();
                }
                else
                {
                    myInven.OnStartUI ();
                    UI_Control.Instance.CloseUI(eGUISetID.Popup_Detail);
                }
            }
            else
            {
                set_costume.GetChild ((int)index).GetChild (1).GetComponent<UISprite>().color = new Color (0, 0, 0, 0.3f);
            }
        }
    }


    #region ### Polishing
    /// <summary>
    /// Prepares the polishing popup for the item selected in the inventory: hides the extra camera
    /// and the info groups, wires bt_combine to Polishing once, closes itself for rarity 5 or
    /// above, fills two icon columns, and shows cost, stock, gold and success rate.
    /// </summary>
    void OnStartPolishingUI()
    {
        script_UI_House.SetExtraCam (false);
        OffAllSet (false);

        HiEquipItemData selectedEquipData = myInven.GetSelectEquipData();

        // Wired only on first use so Polishing is not added to onClick again on each open.
        if (set_polishing == null)
        {
            set_polishing = UI_Control.Instance.GetUIObj(eGUISetID.Polishing);
            EventDelegate.Add (set_polishing.Find("bt_combine").GetComponent<UIButton>().onClick, Polishing);
        }

        Transform set_icon = set_polishing.Find ("set_icon");

        string sprName = selectedEquipData.GetSpriteName();
        int grade = selectedEquipData.GetGrade();
        int rarity = selectedEquipData.GetRarity();
        int upgrade = (int)selectedEquipData.Data.upgrade;

        // 현재 레어리티가 유니크일경우 닫아버림
        if(rarity >= 5)
        {
            UI_Control.Instance.CloseUI(eGUISetID.Polishing);
            return;
        }

        // Column 0 shows the current rarity and column 1 the next, because rarity is incremented
        // at the end of each pass and the color is computed at the start. Example: rarity 2 gives
        // item_Rarity2 on the left and item_Rarity3 on the right.
        for(int i=0; i<2; i++)
        {
            UISprite spr_item 		= set_icon.GetChild(i).GetChild(0).GetComponent<UISprite>();
            UISprite spr_item_ol 	= spr_item.transform.GetChild(0).GetComponent<UISprite>();
            UISprite spr_star 		= set_icon.GetChild(i).GetChild(1).GetComponent<UISprite>();
            UILabel lab_num_upgrade = set_icon.GetChild(i).GetChild(2).GetComponent<UILabel>();
            UILabel num_rarity 		= set_icon.GetChild(i).GetChild(3).GetComponent<UILabel>();
            Color itemColor = GameManager.Instance.SetGradeColorEquip (rarity);

            spr_item.spriteName = sprName;
            spr_item_ol.color = itemColor;
            spr_item_ol.spriteName = sprName + "_ol";

            string strColor = string.Empty;
            // Rarity 1 uses white; otherwise each color channel is scaled to 0-255, passed through
            // ToHexString, and the pieces are joined into the NGUI color tag.
            if(rarity == 1)
            {
                strColor = "ffffff";
            }
            else
            {
                strColor += GameManager.Instance.ToHexString ((int)(itemColor.r * 255f));
                strColor += GameManager.Instance.ToHexString ((int)(itemColor.g * 255f));
                strColor += GameManager.Instance.ToHexString ((int)(itemColor.b * 255f));
            }
            num_rarity.text = "[c][" + strColor + "]" + Localization.Get("item_Rarity" + rarity) + "[-][/c]";
            spr_star.spriteName = "star_circle_" + grade;
            
            rarity ++;

            if(upgrade > 0)
            {
                lab_num_upgrade.gameObject.SetActive (true);
                lab_num_upgrade.text = "+" + upgrade;
            }
            else
            {
                lab_num_upgrade.gameObject.SetActive (false);
            }
        }

        // The stone code depends on the selected slot, count and gold on grade; GetRarity() is
        // read again for the rate because the local rarity was incremented by the loop.
        int needItemCode = BALANCE.GetRarityStoneCode (select_itemSlot);
        int needItemCount = BALANCE.GetNeedRarityItemCount (grade);
        int ownedItemCount = GuildItemManager.Instance.GetItemCount (needItemCode);
        int needGold = BALANCE.GetRarityUpgradeGold (grade);
        float probablity = BALANCE.GetProertyRarityUpgrade(grade, selectedEquipData.GetRarity()) * 100f;

        // Rate rounded to two decimals; a returned 0.25 shows as "25 %".
        set_polishing.Find("num_rate").GetComponent<UILabel>().text = Math.Round(probablity, 2) + " %";
        set_polishing.Find("num_require").GetComponent<UILabel>().text = needItemCount.ToString ();
        set_polishing.Find("num_stock").GetComponent<UILabel>().text = ownedItemCount.ToString ();
        set_polishing.Find("img_item").GetComponent<UISprite>().spriteName = AssetManager.Instance.ItemList.FindCode (needItemCode)._sprName;
        // % 100000 keeps the last five digits of the code for the name key, so 123456 yields
        // item_name_23456.
        set_polishing.Find("img_item").GetChild(0).GetComponent<UILabel>().text = Localization.Get ("item_name_" + needItemCode % 100000);
        set_polishing.Find("bt_combine/num_upgrade").GetComponent<UILabel>().text = needGold.ToString ();
        // Hidden until KK shows the outcome.
        set_polishing.Find ("set_result").gameObject.SetActive (false);
    }

    /// <summary>
    /// Restores the info groups and extra camera, then reselects the same inventory item through
    /// ShowInvenEquip so its slot stays highlighted.
    /// </summary>
    void OnClosePolishingUI()
    {
        this.OffAllSet (true);

        Transform tr_cam_extra = Camera.main.transform;
        Vector3 camPos = tr_cam_extra.position;
        camPos.x = 0;
        camPos.y += 50;
        script_UI_House.SetExtraCam(true);

        ShowInvenEquip (myInven.GetSelectEquipData ());
    }

    /// <summary>
    /// Rarity before the request; Polishing_CB compares it with the new rarity to decide success.
    /// </summary>
    int selectRarity;
    /// <summary>
    /// Checks in order: a selected item, rarity below 5, enough stones, enough gold. Each failure
    /// shows its message and returns without sending. On success it sends one request with a
    /// negative stone entry and a negative gold entry and the item id as paramStr, and Polishing_CB
    /// handles the reply.
    /// </summary>
    public void Polishing()
    {
        HiEquipItemData targetData = myInven.GetSelectEquipData();
        if(targetData == null)
        {
            return;
        }

        selectRarity = targetData.GetRarity();
        if(selectRarity >= 5)
        {
            GameManager.Instance.SimpleError ("errorMsg_019");
            return;
        }

		int grade = targetData.GetGrade ();
        int needItemCode = BALANCE.GetRarityStoneCode (select_itemSlot);
        int needItemCount = BALANCE.GetNeedRarityItemCount (grade);
        int ownedItemCount = GuildItemManager.Instance.GetItemCount (needItemCode);
		int needGold = BALANCE.GetRarityUpgradeGold(grade);

        if (ownedItemCount < needItemCount)
        {
            GameManager.Instance.SimpleError ("errorMsg_052");
            return;
        }

        if (GuildManager.Instance.GetGold () < needGold)
        {
            GameManager.Instance.ShortGold ();
            return;
        }

        RewardManager.Instance.SetCallbackAction(Polishing_CB);

        CUserRewardPacket item = new CUserRewardPacket();
        item.reqType = 53;
        item.isSave = true;
        item.showUI = true;
        item.AddReward(20, needItemCode, -needItemCount, 0, string.Empty);
        item.AddReward(1, needItemCode, -needGold, 0, string.Empty);
        item.paramStr = targetData.GetID().ToString();
        RewardManager.Instance.Create(item, Polishing_CB);
    }


    /// <summary>
    /// Shows an item popup for the polished item with its +upgrade suffix. Success is judged only
    /// by the rarity having changed since Polishing ran: event 1 when it changed, -1 otherwise. KK
    /// then plays the result text.
    /// </summary>
    public void Polishing_CB()
    {
        // 연마 결과 UI

        HiEquipItemData editedEquip = myInven.GetSelectEquipData();

        ItemPopupData popupData = new ItemPopupData();
        popupData.SetAutoDestroy(true);
        popupData.SetPosY(0);
        string _upgrade = string.Empty;
        if((int)editedEquip.Data.upgrade > 0)
        {
            _upgrade = "+" + editedEquip.Data.upgrade;
        }
        popupData.AddItem(12, editedEquip.GetCode(), _upgrade);
        bool raritySuccess = false;
        if(selectRarity != editedEquip.GetRarity())
        {
            popupData.SetEvent(1);
            raritySuccess = true;
        }
        else
        {
            popupData.SetEvent(-1);
            raritySuccess = false;
        }

        ItemPopupManager.Instance.NewItemPopup(popupData);

        StartCoroutine(KK(raritySuccess));
    }

    /// <summary>
    /// Shows the result panel with both texts hidden for 0.5 s, then the success or fail text for 1
    /// s, then hides it and redraws through OnStartPolishingUI, which closes the popup if the item
    /// has now reached rarity 5.
    /// </summary>
    IEnumerator KK(bool _success)
    {
        Transform set_result = set_polishing.Find("set_result");
        set_result.gameObject.SetActive(true);
        set_result.Find("txt_success").gameObject.SetActive(false);
        set_result.Find("txt_fail").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        if(_success)
        {
            set_result.Find("txt_success").gameObject.SetActive(true);
            set_result.Find("txt_fail").gameObject.SetActive(false);
        }
        else
        {
            set_result.Find("txt_success").gameObject.SetActive(false);
            set_result.Find("txt_fail").gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        set_result.gameObject.SetActive(false);
        OnStartPolishingUI();
    }
    #endregion


    #region 보조 UI
    /// <summary>
    /// Shows or hides the status panel, costume slots and sub-menu together; the popup handlers
    /// pass false on open and true on close.
    /// </summary>
    public void OffAllSet(bool _on)
    {
        SetActiveStatus (_on);
        SetActiveCostume (_on);
        ShowSubMenu (_on);
    }

    public void SetActiveCostume(bool _on)
    {
        // Toggles the parent of set_costume, so everything grouped with the slot buttons goes with
        // them.
        set_costume.parent.gameObject.SetActive (_on);
    }

    public void SetActiveStatus(bool _on)
    {
        pop_char_status.gameObject.SetActive (_on);
    }

    /// <summary>
    /// Builds three newline-aligned strings: totals, change preview and underline bars, so line n
    /// of each refers to the same ability. With an item passed it previews equipping it by
    /// subtracting the current item in that type slot and adding the new one. An item's
    /// contribution is value × RarityValue(rarity) + upgrade × lvupValue; value 10, rarity factor
    /// 1.5, upgrade 3 and lvup 2 give 21.
    /// </summary>
    public void SetTxtTotalAbility(HiEquipItemData _newEquipItem)
    {
        UILabel txt_maxhp = pop_char_status.Find("set_stat/stat_maxhp/txt_maxhp").GetComponent<UILabel>();
        txt_maxhp.text = targetKnightPlayer.maxHp.ToString();
        UILabel txt_atk = pop_char_status.Find("set_stat/stat_attack/txt_atk").GetComponent<UILabel>();
        txt_atk.text = targetKnightPlayer.attackUI.ToString();
        UILabel txt_defence = pop_char_status.Find("set_stat/stat_defence/txt_def").GetComponent<UILabel>();
        txt_defence.text = targetKnightPlayer.defence.ToString();




        List<tempAbility> equipApply = new List<tempAbility>();
        if(_newEquipItem != null)
        {
            // Slot looked up by the new item's type code; null when nothing is equipped there, in
            // which case only the new item's values are added.
            HiEquipItemData previousEquip = targetKnightPlayer.myEquip.GetItemSlot(_newEquipItem.assetEquip._type);
            List<AssetAbilityData> previewEquipApply = null;
            List<AssetAbilityData> newEquipApply = _newEquipItem.abilityList;
            if(previousEquip != null)
            {
                previewEquipApply = previousEquip.abilityList;
                for(int i=0; i<previewEquipApply.Count; i++)
                {
                    tempAbility abilityData = new tempAbility();
                    // Stored negated so adding the new item's value yields the net change; 15
                    // removed and 21 added nets +6.
                    abilityData._value = (previewEquipApply[i]._value * BALANCE.RarityValue(previousEquip.assetEquip._rarity) + ((int)previousEquip.Data.upgrade * previewEquipApply[i]._lvupValue) ) * -1;
                    abilityData._type = previewEquipApply[i]._type;
                    equipApply.Add(abilityData);
                }
            }
            for(int i=0; i<newEquipApply.Count; i++)
            {
                bool isExist = false;
                float tempValue = newEquipApply[i]._value * BALANCE.RarityValue(_newEquipItem.assetEquip._rarity) + ((int)_newEquipItem.Data.upgrade * newEquipApply[i]._lvupValue);
                // Merges with an existing entry of the same type; types the old item lacked are
                // appended as new entries below.
                for(int j=0; j<equipApply.Count; j++)
                {
                    if(equipApply[j]._type == newEquipApply[i]._type)
                    {
                        tempAbility item = new tempAbility();
                        item._value = equipApply[j]._value + tempValue;
                        item._type = newEquipApply[i]._type;
                        equipApply[j] = item;
                        isExist = true;
                    }
                }
                if(!isExist)
                {
                    tempAbility abilityData = new tempAbility();
                    abilityData._value = tempValue;
                    abilityData._type = newEquipApply[i]._type;
                    equipApply.Add(abilityData);
                }
            }
        }

        List<AssetAbilityData> totalApply = targetKnightPlayer.GetAbilityAssetList();
        string equipApplyTotalText = string.Empty;
        List<string> checkTempBool = new List<string>();
        string equipApplyCompareText = string.Empty;
        string equipApplyCompareValue = string.Empty;
        string equipApplyCompareBar = string.Empty;
        // Abilities sharing a localized name are shown once, tracked by checkTempBool; separators
        // are added only for entries that are shown, after the first.
        for(int i=0; i<totalApply.Count; i++)
        {
            float currentValue = targetKnightPlayer.GetAbilityValue((eAbilityType)totalApply[i]._type);
            string localizedText = totalApply[i]._name;

            if(checkTempBool.Contains(localizedText) == false)
            {
                if(i != 0)
                {
                    equipApplyTotalText += "\n";
                    equipApplyCompareText += "\n";
                    equipApplyCompareBar += "\n";
                }
                
                float compareValue = 0f;
                for(int j=0; j<equipApply.Count; j++)
                {
                    if(equipApply[j]._type == totalApply[i]._type)
                    {
                        compareValue = equipApply[j]._value;

                        if(compareValue > 0.1f)
                        {
                            equipApplyCompareText += "[c][00ff00]+" + Math.Round(compareValue, 1) + "[-][/c]";
                        }
                        else if(compareValue < -0.1f)
                        {
                            equipApplyCompareText += "[c][ff0000]" + Math.Round(compareValue, 1) + "[-][/c]";
                        }
                        else
                        {
                            equipApplyCompareText += string.Empty;
                        }

                        equipApply.Remove(equipApply[j]);
                    }
                }
                
                checkTempBool.Add(localizedText);

                // Uses the current value plus the previewed change: positive prints the value cyan
                // inside the localized text, otherwise the whole line is red.
                if(currentValue + compareValue > 0)
                {
                    equipApplyTotalText += string.Format(Localization.Get(localizedText), "[c][00ffff]" + Math.Round(currentValue, 1) + "[-][/c]");
                }
                else
                {
                    equipApplyTotalText += string.Format("[c][ff0000]" + Localization.Get(localizedText) + "[-][/c]", Math.Round(currentValue, 1));
                }
                // One underline bar per shown ability keeps the bar label aligned with the text
                // lines.
                equipApplyCompareBar += "[u]                                                                                           [/u]";
                
            }
        }

        // Remaining changes are abilities the knight does not have yet; they are added as new
        // green lines, using the enum name as the localization key.
        for(int i=0; i<equipApply.Count; i++)
        {
            equipApplyTotalText += "\n";
            string compareName = ((eAbilityType)equipApply[i]._type).ToString();

            equipApplyTotalText += string.Format("[c][00ff00]" + Localization.Get(compareName) + "[-][/c]", Math.Round(equipApply[i]._value, 1));
            equipApplyCompareText += "\n[c][00ff00]+" + Math.Round(equipApply[i]._value, 1) + "[-][/c]";
            equipApplyCompareBar += "\n[u]                                                                                           [/u]";
        }



        // 코스튬 옵션 텍스트 추가
        // 머리장비와 몸통장비의 레어코드가 1이상 그리고 동일값일 경우
        int bodyCode = 0;
        int headCode = 0;
        if(targetKnightPlayer.myEquip.head.IsExist ())
        {
            headCode = targetKnightPlayer.myEquip.head.assetEquip._index;
        }
        if(targetKnightPlayer.myEquip.body.IsExist ())
        {
            bodyCode = targetKnightPlayer.myEquip.body.assetEquip._index;
        }
        if(bodyCode != 0 && headCode != 0 && bodyCode == headCode)
        {
            AssetEquipData tempData = targetKnightPlayer.myEquip.head.assetEquip;
            if(tempData._setType != 0)
            {
                set_costume.Find("icon_setEquip").gameObject.SetActive(true);
                equipApplyTotalText += "\n";
                int setCode = tempData._setType;
                AssetAbilityData setAbilityData = AssetManager.Instance.AbilityList.FindCode(setCode);
                string localizedText = ((eAbilityType)setAbilityData._type).ToString();
                equipApplyTotalText += "[c][ff00ff](" + Localization.Get("setAbility") + ") " + string.Format(Localization.Get(localizedText) + "[-][/c]", Math.Round((float)setAbilityData._value, 1));
                // Bar and preview strings get matching lines so all three labels stay aligned.
                equipApplyCompareBar += "\n[u]                                                                                           [/u]";
                equipApplyCompareText += "\n";
            }
            else
            {
                set_costume.Find("icon_setEquip").gameObject.SetActive(false);
            }
        }
        else
        {
            set_costume.Find("icon_setEquip").gameObject.SetActive(false);
        }

        
        Transform tr_txtTotalAbility = pop_char_status.Find("txt_totalAbility");
        tr_txtTotalAbility.GetComponent<UILabel>().text = equipApplyTotalText;
        
        // Shown whenever the string is non-empty, which includes the newline separators added per
        // ability line, not only actual changes.
        if(equipApplyCompareText != string.Empty)
        {
            tr_txtTotalAbility.GetChild(0).gameObject.SetActive(true);
            tr_txtTotalAbility.GetChild(0).animation.Play();
            tr_txtTotalAbility.GetChild(0).GetComponent<UILabel>().text = equipApplyCompareText;
        }
        else
        {
            tr_txtTotalAbility.GetChild(0).gameObject.SetActive(false);
        }
        tr_txtTotalAbility.GetChild(1).GetComponent<UILabel>().text = equipApplyCompareBar;
    }

    /// <summary>
    /// One signed change per ability type for the preview; it is a struct, so entries are replaced
    /// in the list rather than edited in place.
    /// </summary>
    public struct tempAbility
    {
        public int _type;
        public float _value;
    }
    #endregion
	
	/// <summary>
	/// Reloads the selected knight and returns if none. It redraws totals with no preview, then the
	/// attribute icon, the title built from level grade and job, and the name.
	/// </summary>
	public void DrawCharStatus()
	{
        targetKnightPlayer = KnightManager.Instance.selectPlayer;
        if (targetKnightPlayer == null)
        {
            return;
        }
        SetTxtTotalAbility (null);

        subMenu.Find ("bg_name/icon_job").GetComponent<UISprite> ().spriteName = "attribute" + targetKnightPlayer.assetData._attribute;
        subMenu.Find ("bg_name/txt_title").GetComponent<UILabel> ().text = Localization.Get ("title" + targetKnightPlayer.levelGrade) + " " + Localization.Get ("job" + targetKnightPlayer.GetJobIndex ());
        subMenu.Find ("bg_name/txt_name").GetComponent<UILabel> ().text = targetKnightPlayer.GetCharName ();
	}
    


    
    /// <summary>
    /// Redraws the three look-costume slots, then the five equipment buttons. A costume code of 0
    /// shows a dim plus icon; any other code looks up the sprite by its absolute value, positive
    /// drawn white and negative greyed. Example: equipCode1 = -25 draws item 25 at 0.2 grey.
    /// </summary>
    public void DrawEquipItem()
    {
        targetKnightPlayer = KnightManager.Instance.selectPlayer;
        if (targetKnightPlayer == null)
        {
            return;
        }

        UISprite setCostume1 = set_lookCostume.GetChild(0).GetChild(0).GetComponent<UISprite>();
        UISprite setCostume2 = set_lookCostume.GetChild(1).GetChild(0).GetComponent<UISprite>();
        UISprite setCostume3 = set_lookCostume.GetChild(2).GetChild(0).GetComponent<UISprite>();
        if (targetKnightPlayer.equipCode1 != 0)
        {
            set_lookCostume.GetChild(0).gameObject.SetActive(true);
            string res = AssetManager.Instance.EquipList.FindCode(Mathf.Abs(targetKnightPlayer.equipCode1))._resName;
            setCostume1.spriteName = res;
            if (targetKnightPlayer.equipCode1 > 0)
            {
                setCostume1.color = Color.white;
            }
            else
            {
                setCostume1.color = new Color(0.2f, 0.2f, 0.2f, 0.8f);
            }
        }
        else
        {
            setCostume1.color = new Color(0f, 0f, 0f, 0.4f);
            setCostume1.spriteName = "icon_plus";
        }
        
        if (targetKnightPlayer.equipCode2 != 0)
        {
            set_lookCostume.GetChild(1).gameObject.SetActive(true);
            string res = AssetManager.Instance.EquipList.FindCode(Mathf.Abs(targetKnightPlayer.equipCode2))._resName;
            setCostume2.spriteName = res;
            if (targetKnightPlayer.equipCode2 > 0)
            {
                setCostume2.color = Color.white;
            }
            else
            {
                setCostume2.color = new Color(0.2f, 0.2f, 0.2f, 0.8f);
            }
        }
        else
        {
            setCostume2.color = new Color(0f, 0f, 0f, 0.4f);
            setCostume2.spriteName = "icon_plus";
        }
        
        if (targetKnightPlayer.equipCode3 != 0)
        {
            set_lookCostume.GetChild(2).gameObject.SetActive(true);
            string res = AssetManager.Instance.EquipList.FindCode(Mathf.Abs(targetKnightPlayer.equipCode3))._resName;
            setCostume3.spriteName = res;
            if (targetKnightPlayer.equipCode3 > 0)
            {
                setCostume3.color = Color.white;
            }
            else
            {
                setCostume3.color = new Color(0.2f, 0.2f, 0.2f, 0.8f);
            }
        }
        else
        {
            setCostume3.color = new Color(0f, 0f, 0f, 0.4f);
            setCostume3.spriteName = "icon_plus";
        }



        for (short i = 0; i < ltBtnCostumeItem.Count; i++)
        {
            ltBtnCostumeItem [i].gameObject.SetActive (true);

            int equipType = arrCostumeItemType [i];
            HiEquipItemData pEquipItem = targetKnightPlayer.myEquip.GetItemSlot (equipType);
            // An empty slot is skipped, so its button keeps whatever sprites were last drawn on
            // it.
            if (pEquipItem == null)
            {
                continue;
            }
			UISprite spr_character = ltBtnCostumeItem [i].GetChild (0).GetComponent<UISprite>();
			UISprite spr_character_ol = ltBtnCostumeItem [i].GetChild (0).GetChild (0).GetComponent<UISprite>();
            UISprite spr_star = ltBtnCostumeItem[i].GetChild (2).GetComponent<UISprite>();
			UILabel lab_upgrade = ltBtnCostumeItem [i].GetChild (3).GetComponent<UILabel>();
			// The +N label appears only when the upgrade is above zero.
			int value = (int)pEquipItem.Data.upgrade;
			if (value > 0) 
			{
				lab_upgrade.gameObject.SetActive (true);
				lab_upgrade.text = "+" + value;
			} 
			else
			{
				lab_upgrade.gameObject.SetActive (false);
			}

            spr_character.spriteName = targetKnightPlayer.myEquip.GetSpriteName(equipType);
			spr_character_ol.spriteName = spr_character.spriteName + "_ol";
			spr_character_ol.color = GameManager.Instance.SetGradeColorEquip(pEquipItem.GetRarity());
            spr_star.spriteName = "star_circle_" + pEquipItem.GetGrade ();
        }
    }

    #region ###Level Up
    /// <summary>
    /// Hides the info groups, wires confirm and material buttons once, then fills the level-grade
    /// popup from the attribute's needed item. Cost is CostMedicine(grade), red when it exceeds the
    /// owned count. The level range is grade × 10 to +10, so grade 3 shows 30 to 40.
    /// </summary>
    void OnOpenLevelGradeUpUI()
    {
        ShowSubMenu(false);
        SetActiveCostume(false);
        SetActiveStatus(false);

        if (set_levelUp == null)
        {
            set_levelUp = UI_Control.Instance.GetUIObj(eGUISetID.LevelGradeUp);
            EventDelegate.Add (set_levelUp.Find("bt_confirm").GetComponent<UIButton>().onClick, LevelGradeUp);
            EventDelegate.Add (set_levelUp.Find("set_cost/bt_item").GetComponent<UIButton>().onClick, OpenPopCombine);
        }

        targetKnightPlayer = KnightManager.Instance.selectPlayer;

        int needItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade(targetKnightPlayer.assetData._attribute);
        AssetItemData needItemData = AssetManager.Instance.ItemList.FindCode (needItemCode);
        string needItemSprName = needItemData._sprName;

        int ownedItemCount = GuildItemManager.Instance.GetItemCodeCount (needItemCode);
		int levelGrade = (int)targetKnightPlayer.levelGrade;
        int needItemCount = BALANCE.CostMedicine (levelGrade);


        int currentLv = levelGrade * 10;

        set_levelUp.Find("set_icon/img_item").GetComponent<UISprite>().spriteName = needItemSprName;
        set_levelUp.Find("title_from").GetComponent<UILabel>().text = Localization.Get("title" + levelGrade.ToString()) + " " + Localization.Get("job" + targetKnightPlayer.GetJobIndex());
        set_levelUp.Find("title_to").GetComponent<UILabel>().text = Localization.Get("title" + (levelGrade + 1).ToString()) + " " + Localization.Get("job" + targetKnightPlayer.GetJobIndex());
        
        set_levelUp.Find("num_fromLV").GetComponent<UILabel>().text = currentLv.ToString();
        set_levelUp.Find("num_toLV").GetComponent<UILabel>().text = (currentLv + 10).ToString();
        set_levelUp.Find("set_cost/txt_count").GetComponent<UILabel>().text = needItemCount.ToString();

        UILabel num_amount5 = set_levelUp.Find("set_cost/txt_count").GetComponent<UILabel>();
        if (needItemCount > ownedItemCount)
        {
            num_amount5.color = Color.red;
        }
        else
        {
            num_amount5.color = Color.cyan;
        }
        num_amount5.text = needItemCount.ToString();
        set_levelUp.Find("set_cost/bt_item/img_item").GetComponent<UISprite>().spriteName = needItemSprName;
        set_levelUp.Find("set_cost/bt_item/num_amount").GetComponent<UILabel>().text = ownedItemCount.ToString();
        set_levelUp.Find("set_cost/txt_count/txt_itemTitle").GetComponent<UILabel>().text = GuildItemManager.Instance.GetItemName(needItemData._code);

        // 튜토리얼
        if (GameManager.Instance.GetTutorialIndex () == 18)
        {
            if( levelGrade > 1)
            {
                GameManager.Instance.CompleteTutorialIndex ();
                return;
            }
            if(targetKnightPlayer.GetJobIndex() != 1)
            {
                return;
            }
            if (ownedItemCount == 0)
            {// 해당 재료 보유갯수 없음 ->  조합 유도
                script_UI_House.Mark_Tutorial(true, set_levelUp.Find("set_cost/bt_item"), Vector3.zero);
            }
            else
            {// 해당 재료 보유갯수 있음 -> 바로 강화 유도
                script_UI_House.Mark_Tutorial(true, set_levelUp.Find("bt_confirm"), Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Restores the info groups and, during tutorial 18 for job index 1, points the marker back at
    /// the level-grade button.
    /// </summary>
    void OnCloseLevelGradeUpUI()
    {
        ShowSubMenu(true);
        SetActiveCostume(true);
        SetActiveStatus(true);

        if (GameManager.Instance.GetTutorialIndex () == 18 && targetKnightPlayer.GetJobIndex () == 1)
        {
            script_UI_House.Mark_Tutorial(true, subMenu.Find("bt_levelGrade"), Vector3.zero);
        }
    }
    
    /// <summary>
    /// Any active tutorial step other than 4 blocks with errorMsg_601; step 4 is completed and the
    /// level up continues. Then max level, a nonpositive cost (silent return) and gold are checked,
    /// and a request deducting the gold with the knight code is sent. LevelUp_CB applies the
    /// result.
    /// </summary>
    public void LevelUp()
    {
        targetKnightPlayer = KnightManager.Instance.selectPlayer;

        int tutorialIndex = GameManager.Instance.GetTutorialIndex ();
        if (tutorialIndex >= 0)
        {
            if (tutorialIndex == 4)
            {
                GameManager.Instance.CompleteTutorialIndex ();
            }
            else
            {
                string _comment = Localization.Get ("errorMsg_601");
                GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
                return;
            }
        }
        

        if ((short)targetKnightPlayer.level >= targetKnightPlayer.GetMaxLevel())
        {
            string _comment = Localization.Get("errorMsg_013");
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
            return;
        }
        int costGold = BALANCE.CostLevelUp((short)targetKnightPlayer.level);
        if (costGold <= 0)
        {
            return;
        }

        if (GuildManager.Instance.GetGold() < costGold)
        {// 골드 부족
            GameManager.Instance.ShortGold();
            return;
        }

        RewardManager.Instance.SetCallbackAction(LevelUp_CB);

        CUserRewardPacket item = new CUserRewardPacket();
        item.reqType = 24;
        item.paramStr = targetKnightPlayer.code.ToString ();
        item.AddReward(1, 0, -costGold, 0, string.Empty);
        RewardManager.Instance.Create(item, LevelUp_CB);
    }
    #endregion
    /// <summary>
    /// Applies the level locally and plays the smile and levelUp animation. The toast subtracts
    /// attackPow × attackRate × 0.1 from attackUI for the old attack, so 50 × 2 × 0.1 = 10 with
    /// attackUI 120 shows 110 to 120, and max HP always shows a step of 10. Then effects, name
    /// card, buttons, status and changeSort are updated.
    /// </summary>
    void LevelUp_CB()
    {
        targetKnightPlayer.SetLevelUp();

        ((Emotion)targetKnightPlayer.face.GetComponent<Emotion>()).EmotionOn(eEmotionKind.smile, 1f);
        targetKnightPlayer.body.GetComponent<Animator>().Play("levelUp");

        // 최종적으로 교체되는 능력치
        string alarmMsg = string.Empty;
        float tempAtk = targetKnightPlayer.assetData._attackPow * targetKnightPlayer.assetData._attackRate * 0.1f;// 베이스 공격력
        alarmMsg += string.Format(Localization.Get("alarm_baseAttack"), (int)((int)targetKnightPlayer.attackUI - tempAtk), targetKnightPlayer.attackUI) + "\n";
        alarmMsg += string.Format(Localization.Get("alarm_maxHp"), (int)targetKnightPlayer.maxHp - 10, targetKnightPlayer.maxHp);

        ShowHud(alarmMsg, new Vector3(0f, 0f, 0f));


        Transform chaTrans = targetKnightPlayer.body;
        script_HouseControl.EfOn_Upgrade(chaTrans.localPosition + (Vector3.up * 3));

        script_UI_House.RefreshNameCard(targetKnightPlayer);

        RefreshIcons ();
        DrawCharStatus ();

        ChangeSort ();

        script_HouseControl.SoundAnyUpgrade();

    }

    #region ###Level Grade Up
    public void OpenLevelGgradeUp()
    { // 다음 점멸 UI를 호출한다
        // Grade 12 is the cap; reaching it also completes tutorial step 18 so the tutorial cannot
        // stall here.
        if ((int)targetKnightPlayer.levelGrade >= 12)
        {// 이미 최대치이다
            string _comment = Localization.Get ("errorMsg_015");
            GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);

            if (GameManager.Instance.GetTutorialIndex () == 18)
            {
                GameManager.Instance.CompleteTutorialIndex ();
            }
            return;
        }

        script_UI_House.UIOn_LevelGrade();
    }

    public void CloseLevelGgradeUp()
    {
        UI_Control.Instance.CloseUI(eGUISetID.LevelGradeUp);
    }

    /// <summary>
    /// Checks only the needItemCode count against CostMedicine(grade), not the code-100 items
    /// RefreshIcons also counts. Example: cost 6 with 5 owned shows errorMsg_010. Otherwise it
    /// sends a request deducting that cost, and LevelGradeUp_CB applies the grade.
    /// </summary>
    public void LevelGradeUp()
    {
        int levelGrade = (int)targetKnightPlayer.levelGrade;
        int costItem = BALANCE.CostMedicine(levelGrade);

        int needItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade(targetKnightPlayer.assetData._attribute);
        int itemCount = GuildItemManager.Instance.GetItemCodeCount(needItemCode);

        if (itemCount < costItem)
        {
            string _comment = Localization.Get ("errorMsg_010");
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
            return;
        }
        
        RewardManager.Instance.SetCallbackAction(LevelGradeUp_CB);

        CUserRewardPacket item = new CUserRewardPacket();
        item.reqType = 25;
        item.paramStr = targetKnightPlayer.code.ToString ();
        item.AddReward(20, needItemCode, -costItem, 0, string.Empty);
        RewardManager.Instance.Create(item, LevelGradeUp_CB);
    }

    /// <summary>
    /// Raises the grade locally, drops head tracking, plays drink with a 5 s tired face, has the
    /// worker pick the tool and closes the popup. LevelGradeUpFinish then runs the delayed reveal
    /// while the buttons refresh and changeSort is set.
    /// </summary>
    void LevelGradeUp_CB()
    {
        int levelGrade = (int)targetKnightPlayer.levelGrade;
        targetKnightPlayer.SetLevelGrade(levelGrade+1);

        Transform chaTrans = targetKnightPlayer.body;
        Cha_AI_House chaAi = chaTrans.GetComponent<Cha_AI_House>();
        chaAi.SetLookWeight(0);
        chaAi.SetLookWeightDirect();
        chaTrans.GetComponent<Animator>().Play("drink");
        ((Emotion)targetKnightPlayer.face.GetComponent<Emotion>()).EmotionOn(eEmotionKind.tired, 5f);
        GameObject.FindWithTag("Player").GetComponent<KnightWorkControl>().PickLevelUpTool ();

        CloseLevelGgradeUp();


        StartCoroutine(LevelGradeUpFinish(chaTrans, chaAi));

        RefreshIcons ();

        ChangeSort ();
        
        if (GameManager.Instance.GetTutorialIndex () == 18)
        {
            GameManager.Instance.CompleteTutorialIndex ();
        }
    }

    /// <summary>
    /// Locks input, character control and the close button and hides the menus for 1.8 s, then
    /// plays the effect, restores head tracking, unlocks and shows the toast. At grade 5 the level
    /// limit line reads 40 to 50 and the evade line compares CooltimeEvade(4) with
    /// CooltimeEvade(5).
    /// </summary>
    IEnumerator LevelGradeUpFinish(Transform _body, Cha_AI_House _script_ai)
    {
        GameManager.Instance.DisableInput(true);
        script_HouseControl.SetStopControl(true);
        script_UI_House.ShowCloseButton (false);
        
        ShowSubMenu (false);
        set_costume.gameObject.SetActive (false);
        set_lookCostume.gameObject.SetActive (false);

        yield return new WaitForSeconds(1.8f); // 시간 딜레이 추가

        script_HouseControl.SoundAnyUpgrade();
        script_HouseControl.EfOn_Upgrade(_body.position + Vector3.up * 3);
		_script_ai.SetLookWeight (1);
        
        script_HouseControl.SetStopControl(false);
        GameManager.Instance.DisableInput(false);
        script_UI_House.ShowCloseButton (true);
        _script_ai.EmotionAction (eEmotionKind.surprise, 1f);
        
        int levelGrade = (int)targetKnightPlayer.levelGrade;
        int limitLevel = levelGrade*10;
        string alarmMsg = string.Format(Localization.Get("alarm_levelGradeUp"), limitLevel - 10, limitLevel);
        alarmMsg += "\n" + string.Format(Localization.Get ("alarm_evade"), BALANCE.CooltimeEvade (levelGrade - 1), BALANCE.CooltimeEvade (levelGrade));
        ShowHud(alarmMsg, Vector3.zero);


        ShowSubMenu(true);
        set_costume.gameObject.SetActive (true);
        set_lookCostume.gameObject.SetActive (true);
	}
#endregion


    #region ###조합 UI ###

    // ### 보조기어
    void OnStartMaterial()
    {
        // Hides the upgrade panel while the material popup is up; OnCloseMaterial redraws and
        // shows it again.
        set_weaponUpgrade.Find("set_upgrade").gameObject.SetActive(false);
    }

    void OnCloseMaterial()
    {
        RefreshWeaponUI();
        set_weaponUpgrade.Find("set_upgrade").gameObject.SetActive(true);
    }


    /// <summary>
    /// Material life type, taken from the clicked button's index; it selects material codes and
    /// sprites and is the action kind WorkNow passes on.
    /// </summary>
    short selectMaterialType = 1;

    /// <summary>
    /// Must run as a button callback, since it reads UIButton.current; it opens the material popup,
    /// wires bt_go to WorkNow once, and fills the tiers.
    /// </summary>
    void ShowMaterialUI()
    {
        selectMaterialType = (short)UIButton.current.transform.GetComponent<ButtonHelper>().index;

        script_UI_House.UIOn_PopMaterial();

        if (pop_material == null)
        {
            pop_material = UI_Control.Instance.GetUIObj(eGUISetID.Popup_Material);
            EventDelegate.Add(pop_material.Find("bt_go").GetComponent<UIButton>().onClick, WorkNow);
        }

        RefreshMaterialUI();
    }

    /// <summary>
    /// Fills five tiers for the selected type. Tier 0 gets no combine handler; tiers 1-4 open
    /// OpenPopCombine. Sprite is "item_" + type + (i+1), so type 2 tier 0 is item_21; the count
    /// code is 10001100 + i × 100 + type, so type 2 tier 3 is 10001402.
    /// </summary>
    void RefreshMaterialUI()
    {
        pop_material.Find("bt_go/icon").GetComponent<UISprite>().spriteName 
            = "houseicon" + selectMaterialType;


        Transform set_material = pop_material.GetChild(0);
        for (int i = 0; i < 5; i++)
        {
            Transform item = set_material.GetChild(i);
            if (i != 0)
            {
                EventDelegate.Add(item.GetComponent<UIButton>().onClick, OpenPopCombine);
            }

            item.GetChild(0).GetComponent<UISprite>().spriteName
                = "item_" + selectMaterialType + (i + 1);
            int itemCount = GuildItemManager.Instance.GetItemCodeCount(10001100 + i * 100 + selectMaterialType);
            item.GetChild(1).GetComponent<UILabel>().text
                = itemCount.ToString();
        }
    }

    void SetCostUI()
    {

    }

	/// <summary>
	/// Opens the combine popup and wires its three buttons once. If the level-grade popup is open,
	/// medicine mode wins. Otherwise, when weapon upgrade is open, the grade comes from the clicked
	/// button and material mode is used; with neither open nothing is redrawn.
	/// </summary>
	void OpenPopCombine()
    {
        script_UI_House.UIOn_PopCombine();

        if (pop_combine == null)
        {
            pop_combine = UI_Control.Instance.GetUIObj(eGUISetID.Popup_Combine);
			EventDelegate.Add(pop_combine.Find("bt_combine").GetComponent<UIButton>().onClick, CombineConfirm);
			EventDelegate.Add(pop_combine.Find("bt_combine2").GetComponent<UIButton>().onClick, CombineConfirm10);
            EventDelegate.Add(pop_combine.Find("bt_go").GetComponent<UIButton>().onClick, WorkNow);
        }


        if (UI_Control.Instance.IsOpenUI(eGUISetID.LevelGradeUp) == true)
        {
            OpenPopCombine_Medicine();
        }
        else if (UI_Control.Instance.IsOpenUI(eGUISetID.UpgradeWeapon) == true)
        {
            combineMaterialGrade = (short)UIButton.current.transform.GetComponent<ButtonHelper>().index;
            OpenPopCombine_Material();
        }
	}

    /// <summary>
    /// Shows combining combineMaterialGrade into grade + 1 for the same life type. The five source
    /// icons light up to the owned count, and the label turns red under 5. Example: 3 owned lights
    /// slots 0-2 and shows a red "3 / 5". The cost is CostCombine of the source grade.
    /// </summary>
    public void OpenPopCombine_Material()
    {
        AssetItemData matData10 = AssetManager.Instance.ItemList.FindGradeAndLifeType((short)(combineMaterialGrade + 1), selectMaterialType);
        AssetItemData matData1 = AssetManager.Instance.ItemList.FindGradeAndLifeType(combineMaterialGrade, selectMaterialType);

		int matData1Count = GuildItemManager.Instance.GetItemCodeCount(matData1._code);
		int matData10Count = GuildItemManager.Instance.GetItemCodeCount(matData10._code);


        string sprName10 = matData10._sprName;
        string sprName1 = matData1._sprName;


        Transform img_item_from = pop_combine.Find("img_item_from");
        Transform img_item_to = pop_combine.Find("img_item_to");


        for (int i = 0; i < 5; i++)
        {
            UISprite spr = img_item_from.GetChild(i).GetComponent<UISprite>();
            spr.spriteName = sprName1;

            if (i < matData1Count)
            {
                spr.color = Color.white;
            }
            else
            {
                spr.color = new Color(0, 0, 0, 0.4f);
            }
        }
        
        Transform tr_num_amount_from = img_item_from.Find ("txt_count");
        if (matData1Count < 5)
        {
            tr_num_amount_from.GetComponent<UILabel> ().text = "[c][ff0000]" + matData1Count + "[-][/c] / " + 5;
        }
        else
        {
            tr_num_amount_from.GetComponent<UILabel> ().text = matData1Count + " / " + 5;
        }
        tr_num_amount_from.GetChild(0).GetComponent<UILabel>().text
            = GuildItemManager.Instance.GetItemName(matData1._code);



        string itemName10 = GuildItemManager.Instance.GetItemName(matData10._code);
        img_item_to.GetComponent<UISprite>().spriteName = sprName10;
        img_item_to.GetChild(0).GetComponent<UILabel>().text = matData10Count.ToString();
        img_item_to.GetChild(1).GetComponent<UISprite>().spriteName = "star_circle_" + matData10._grade;
        
        pop_combine.Find("txt_title").GetComponent<UILabel>().text
            = (itemName10) + " " + Localization.Get("Combine");

        pop_combine.Find("bt_go/icon").GetComponent<UISprite>().spriteName
            = "houseicon" + selectMaterialType;

        pop_combine.Find("num_upgrade").GetComponent<UILabel>().text
            = BALANCE.CostCombine(matData1._grade).ToString ();
    }

    /// <summary>
    /// The source row shows item needSmallItemCode - 100 and its owned count, the target shows
    /// needSmallItemCode with its owned count, and the cost is CostCombine of the code-100 item's
    /// grade; the variable names do not follow this, so go by the codes. houseicon5 matches action
    /// kind 5 in WorkNow.
    /// </summary>
    public void OpenPopCombine_Medicine()
    {
	    int needSmallItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade (targetKnightPlayer.assetData._attribute);
		int needLargeItemCode = needSmallItemCode - 100;

		int ownedLargeItemCount = GuildItemManager.Instance.GetItemCodeCount (needLargeItemCode);
        int ownedSmallItemCount = GuildItemManager.Instance.GetItemCodeCount(needSmallItemCode);
        
		AssetItemData largeItemData = AssetManager.Instance.ItemList.FindCode (needSmallItemCode);
		AssetItemData smallItemData = AssetManager.Instance.ItemList.FindCode (needLargeItemCode);


		string sprName10 = largeItemData._sprName;
		string sprName1 = smallItemData._sprName;



        Transform img_item_from = pop_combine.Find("img_item_from");
        Transform img_item_to = pop_combine.Find("img_item_to");


        for (int i = 0; i < 5; i++)
        {
            UISprite spr = img_item_from.GetChild(i).GetComponent<UISprite>();
            spr.spriteName = sprName1;

            if (i < ownedLargeItemCount)
            {
                spr.color = Color.white;
            }
            else
            {
                spr.color = new Color(0, 0, 0, 0.4f);
            }
        }



        Transform tr_num_amount_from = img_item_from.Find ("txt_count");
        if (ownedLargeItemCount < 5)
        {
            tr_num_amount_from.GetComponent<UILabel>().text = "[c][ff0000]" + ownedLargeItemCount + "[-][/c] / " + 5;
        }
        else
        {
            tr_num_amount_from.GetComponent<UILabel>().text = ownedLargeItemCount + " / " + 5;
        }

        tr_num_amount_from.GetChild(0).GetComponent<UILabel>().text
            = GuildItemManager.Instance.GetItemName(smallItemData._code);



		string itemName10 = GuildItemManager.Instance.GetItemName(largeItemData._code);

        img_item_to.GetComponent<UISprite>().spriteName = sprName10;
        img_item_to.GetChild(0).GetComponent<UILabel>().text = ownedSmallItemCount.ToString();
        img_item_to.GetChild(1).GetComponent<UISprite>().spriteName = string.Empty;

        pop_combine.Find("txt_title").GetComponent<UILabel>().text
            = itemName10 + " " + Localization.Get("Combine");

        pop_combine.Find("bt_go/icon").GetComponent<UISprite>().spriteName
            = "houseicon5";

        pop_combine.Find("num_upgrade").GetComponent<UILabel>().text
            = BALANCE.CostCombine(smallItemData._grade).ToString ();

        // In tutorial 18, the combine button is marked only for job index 1 with none of the
        // needed item; otherwise the marker is cleared.
        if (GameManager.Instance.GetTutorialIndex () == 18)
        {
            if (GuildItemManager.Instance.GetItemCodeCount (needSmallItemCode) == 0 && targetKnightPlayer.GetJobIndex() == 1)
            {// 해당 재료 보유갯수 없음 ->  조합 유도
                script_UI_House.Mark_Tutorial(true, pop_combine.Find("bt_combine"), Vector3.zero);
            }
            else
            {
                script_UI_House.Mark_Tutorial(false, null, Vector3.zero);
            }
        }
    }





    /// <summary>
    /// In tutorial 18 for job index 1, points the marker at the material button if the owned needed
    /// item is still below CostMedicine, otherwise at confirm.
    /// </summary>
    void OnClosePopCombine()
    {
        if (GameManager.Instance.GetTutorialIndex () == 18)
        {
            if (targetKnightPlayer.GetJobIndex () != 1)
            {
                return;
            }
            int needItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade(targetKnightPlayer.assetData._attribute);
            int itemCount = GuildItemManager.Instance.GetItemCodeCount(needItemCode);
            int currentNeedCount = BALANCE.CostMedicine((int)targetKnightPlayer.levelGrade);
            if (itemCount < currentNeedCount)
            {
                script_UI_House.Mark_Tutorial (true, set_levelUp.Find("set_cost/bt_item"), Vector3.zero);
            }
            else
            {
                script_UI_House.Mark_Tutorial (true, set_levelUp.Find("bt_confirm"), Vector3.zero);
            }
        }
    }

	/// <summary>
	/// Routes by the open popup, medicine before material; with neither open it does nothing.
	/// </summary>
	public void CombineConfirm10()
    {// 10개 만큼 아이템 조합
        if (UI_Control.Instance.IsOpenUI(eGUISetID.LevelGradeUp))
        {
            CombineMedicineConfirm(10);
        }
        else if (UI_Control.Instance.IsOpenUI(eGUISetID.UpgradeWeapon))
        {
            CombineMaterialConfirm(10);
        }
    }

    public void CombineConfirm()
    {// 1개 만큼 아이템 조합
        if (UI_Control.Instance.IsOpenUI(eGUISetID.LevelGradeUp))
        {
            CombineMedicineConfirm(1);
        }
        else if (UI_Control.Instance.IsOpenUI(eGUISetID.UpgradeWeapon))
        {
            CombineMaterialConfirm(1);
        }
    }

    /// <summary>
    /// Combines _amount of the item matching combineMaterialGrade and the selected life type; grade
    /// 0 or no matching asset returns silently. CombineMaterial_CB redraws both popups.
    /// </summary>
    void CombineMaterialConfirm(int _amount)
    {
        if (combineMaterialGrade == 0)
        {// 예외 처리
            return;
        }

        AssetItemData gradeAndLifeType = AssetManager.Instance.ItemList.FindGradeAndLifeType(combineMaterialGrade, selectMaterialType);
        if (gradeAndLifeType == null)
        {
            return;
        }
        HiGuildItem pItem = GuildItemManager.Instance.GetItemCode(gradeAndLifeType._code);

        RewardManager.Instance.SetCallbackAction(CombineMaterial_CB);
        GuildItemManager.Instance.CombineItem(pItem, _amount, CombineMaterial_CB, null);
    }
    void CombineMaterial_CB()
    {
        RefreshMaterialUI();
        OpenPopCombine_Material();
    }



	/// <summary>
	/// Combines the code-100 item, the same one the medicine combine popup shows as the source.
	/// </summary>
	void CombineMedicineConfirm(int _amount)
    {
		int needSmallItemCode = KnightManager.Instance.GetNeedItemCodeLevelGrade (targetKnightPlayer.assetData._attribute);
		int needLargeItemCode = needSmallItemCode - 100;

        RewardManager.Instance.SetCallbackAction(CombineMedicine_CB);
		GuildItemManager.Instance.CombineItem(GuildItemManager.Instance.GetItemCode(needLargeItemCode), _amount, CombineMedicine_CB, null);
    }


	/// <summary>
	/// Redraws the combine popup, reruns the level-grade popup setup (including its tutorial logic)
	/// and the button states so the new counts show.
	/// </summary>
	void CombineMedicine_CB()
    {
        OpenPopCombine_Medicine();
        OnOpenLevelGradeUpUI();

        RefreshIcons();
    }
        
    #endregion


    #region ### Weapon Upgrade
    public void OpenWeaponUpgrade()
    {
        script_UI_House.UIOn_WeaponUpgrade();
    }
    
    public void CloseWeaponUpgrade()
    {
        UI_Control.Instance.CloseUI(eGUISetID.UpgradeWeapon);
    }



    /// <summary>
    /// Wires the four material buttons and the upgrade button once, hides the info groups, shifts
    /// the camera, shows the weapon-only model under weaponParent, makes the knight look at it,
    /// then draws the panel.
    /// </summary>
    void OnOpenWeaponUI()
    {
        if (set_weaponUpgrade == null)
        {
            set_weaponUpgrade = UI_Control.Instance.GetUIObj(eGUISetID.UpgradeWeapon);

            for (int i = 0; i < 4; i++)
            {
                Transform set_materials = set_weaponUpgrade.Find("set_upgrade/set_materials");
                EventDelegate.Add(set_materials.GetChild(i).GetComponent<UIButton>().onClick, ShowMaterialUI);
            }

            EventDelegate.Add(set_weaponUpgrade.Find("set_upgrade/bt_upgrade").GetComponent<UIButton>().onClick, WeaponUpgrade);
        }

        OffAllSet(false);
        script_UI_House.MoveCam_chaInfo(0, -2.8f);

        weaponParent.gameObject.SetActive(true);
        CharacterManager.Instance.ShowWeaponOnly(targetKnightPlayer, weaponParent.GetChild(0), true, true);
        targetKnightPlayer.body.GetComponent<Cha_AI_House>().SetLookObj(weaponParent);

        RefreshWeaponUI();
    }



    /// <summary>
    /// Reverses OnOpenWeaponUI, pointing the knight's gaze back at cam_extra; tutorial 9 re-marks
    /// the craft button.
    /// </summary>
    void OnCloseWeaponUI()
    {
        OffAllSet(true);
        script_UI_House.MoveCam_chaInfo(0, 0);

        weaponParent.gameObject.SetActive(false);
        CharacterManager.Instance.ShowWeaponOnly(targetKnightPlayer, weaponParent.GetChild(0), false, false);
        targetKnightPlayer.body.GetComponent<Cha_AI_House>().SetLookObj(script_UI_House.cam_extra);



		if (GameManager.Instance.GetTutorialIndex () == 9)
		{
            script_UI_House.Mark_Tutorial(true, subMenu.Find("bt_craft"), Vector3.zero);
		}
    }



    /// <summary>
    /// Looks up the weapon row for weaponLevel + _plusLevel and returns its _levelIndex, or 0 when
    /// no row exists.
    /// </summary>
    int GetWeaponLevelIndex(KnightPlayer _knightPlayer, int _plusLevel)
    {
        int weaponLevel = (int)_knightPlayer.weaponLevel + _plusLevel;
        AssetKnightWeapon pWeaponAsset = AssetManager.Instance.KnightWeapon.Find(weaponLevel);
        if (pWeaponAsset == null)
        {
            return 0;
        }
        return pWeaponAsset._levelIndex;
    }

    /// <summary>
    /// Reloads the knight and returns, leaving the panel unchanged, if its weapon level has no row.
    /// The name combines job and grade with the +levelIndex suffix. At 49 or above the max panel
    /// replaces the material list. Then three skill rows are filled.
    /// </summary>
    void RefreshWeaponUI()
    {
        targetKnightPlayer = KnightManager.Instance.selectPlayer;

        string job = targetKnightPlayer.GetJobName ();
        
        int weaponLevel = targetKnightPlayer.GetWeaponLevel();

        AssetKnightWeapon pWeaponAsset = AssetManager.Instance.KnightWeapon.Find (weaponLevel);

        if (pWeaponAsset == null)
        {
            return;
        }
        
        int equipGrade = pWeaponAsset._equipGrade;
        string weaponName = Localization.Get ("equipName_weapon_" + job + equipGrade);
        string weaponIcon = string.Empty;
        if(pWeaponAsset._levelIndex > 0)
        {
            weaponName += " +" + pWeaponAsset._levelIndex;
        }
        set_weaponUpgrade.Find("txt_weaponName").GetComponent<UILabel>().text = weaponName;
        set_weaponUpgrade.Find("icon_grade/spr_star").GetComponent<UISprite>().spriteName = "star_line_" + equipGrade;
        set_weaponUpgrade.Find("icon_grade/num_upgrade").GetComponent<UILabel>().text = "+ " + pWeaponAsset._levelIndex;

        Transform set_materials = set_weaponUpgrade.Find("set_upgrade/set_materials");
        if (weaponLevel >= 49)
        {
            set_weaponUpgrade.Find("set_upgrade").gameObject.SetActive(false);
            set_weaponUpgrade.Find("set_maxLevel").gameObject.SetActive(true);
        }
        else
        {
            set_weaponUpgrade.Find("set_upgrade").gameObject.SetActive(true);
            set_weaponUpgrade.Find("set_maxLevel").gameObject.SetActive(false);

            DrawUpgradeMaterial(set_materials.GetChild(0), pWeaponAsset._needItemCode1, pWeaponAsset._needItemCount1);
            DrawUpgradeMaterial(set_materials.GetChild(1), pWeaponAsset._needItemCode2, pWeaponAsset._needItemCount2);
            DrawUpgradeMaterial(set_materials.GetChild(2), pWeaponAsset._needItemCode3, pWeaponAsset._needItemCount3);
            DrawUpgradeMaterial(set_materials.GetChild(3), pWeaponAsset._needItemCode4, pWeaponAsset._needItemCount4);
        }

        Transform set_char_skill = set_weaponUpgrade.Find("set_char_skill");
        for(int i=0; i<3; i++)
        {
            Transform level = set_char_skill.GetChild(i).GetChild(0);
            Transform icon = set_char_skill.GetChild(i).GetChild(1);
            Transform content = set_char_skill.GetChild(i).GetChild(2);

            int skillIndex = targetKnightPlayer.GetSkillLevel(i);
            // A skill level of 0 shows the lock icon. Row 0 shows weaponLevel + 1 and row 2 the
            // skill level; row 1 only shows its label.
            if(skillIndex > 0)
            {
                if(i == 0)
                {
                    level.GetChild(0).GetComponent<UILabel>().text = (weaponLevel+1).ToString ();
                    level.GetComponent<UISprite>().spriteName = "attack_" + job + skillIndex;
                }
                else
                {
                    if(i == 2)
                    {
                        level.GetChild(0).GetComponent<UILabel>().text = skillIndex.ToString ();
                    }
                    level.GetComponent<UISprite>().spriteName = "skill_" + job + (i + 1).ToString ();
                }
                level.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                level.GetComponent<UISprite>().spriteName = "icon_lock";
                level.GetChild(0).gameObject.SetActive(false);
            }


            icon.GetComponent<UILabel>().text = Localization.Get("skillName_" + job + i);
            
            // Row 0 shows the weapon's attack, row 1 ultimateSkillPow × 100, and row 2 (exSkillPow
            // + exSkillUpgrade × (level - 1)) × 100 with level at least 1. Example: 0.5, 0.1 and
            // level 3 give 70, truncated to int.
            float baseValue = 1f;
            switch(i)
            {
            case 0:
                baseValue = pWeaponAsset._attackPoint;
                break;
            case 1:
                baseValue = targetKnightPlayer.assetData._ultimateSkillPow * 100;
                break;
            case 2:
                int tempIndex = skillIndex;
                tempIndex = Mathf.Max (tempIndex, 1);
                baseValue = (targetKnightPlayer.assetData._exSkillPow + targetKnightPlayer.assetData._exSkillUpgrade * (tempIndex-1)) * 100;
                break;
            }
            string rateText = string.Format(Localization.Get("skillInfo_" + job + i), "[c][00ffff]" + (int)baseValue + "[-][/c]");
            content.GetComponent<UILabel>().text = rateText;

            if (GameManager.Instance.GetTutorialIndex () == 9)
            {
                script_UI_House.Mark_Tutorial(true, set_weaponUpgrade.Find("set_upgrade/bt_upgrade"), Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Same tutorial gate as LevelUp, with step 9 allowed. It then checks materials, looks up the
    /// current level's row, and sends one request deducting its four material counts with the
    /// knight code. WeaponUpgrade_CB applies the level.
    /// </summary>
    public void WeaponUpgrade()
    {
		int tutorialIndex = GameManager.Instance.GetTutorialIndex ();
		if (tutorialIndex >= 0)
		{
			if (tutorialIndex == 9)
			{
				GameManager.Instance.CompleteTutorialIndex ();
			}
			else
			{
				string _comment = Localization.Get ("errorMsg_601");
				GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
				return;
			}
		}

        if (targetKnightPlayer.IsExistWeaponUpgradeItem() == false)
        {// 재료 부족
            string _comment = Localization.Get ("errorMsg_017");
            GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
            return;
        }

        int weaponLevel = (int)targetKnightPlayer.weaponLevel;

        AssetKnightWeapon pWeaponAsset = AssetManager.Instance.KnightWeapon.Find(weaponLevel);
        if (pWeaponAsset == null)
        {
            return;
        }
        
        RewardManager.Instance.SetCallbackAction(WeaponUpgrade_CB);
        CUserRewardPacket item = new CUserRewardPacket();
        item.reqType = 43;
        item.isSave = true;
        item.showUI = true;
        item.paramStr = targetKnightPlayer.code.ToString ();
        item.AddReward(20, pWeaponAsset._needItemCode1, -pWeaponAsset._needItemCount1, 0, string.Empty);
        item.AddReward(20, pWeaponAsset._needItemCode2, -pWeaponAsset._needItemCount2, 0, string.Empty);
        item.AddReward(20, pWeaponAsset._needItemCode3, -pWeaponAsset._needItemCount3, 0, string.Empty);
        item.AddReward(20, pWeaponAsset._needItemCode4, -pWeaponAsset._needItemCount4, 0, string.Empty);
        RewardManager.Instance.Create(item, WeaponUpgrade_CB);
    }

    /// <summary>
    /// If AddWeaponLevel refuses, the max-level message is shown and nothing is redrawn; otherwise
    /// the model and panels update and the effect plays.
    /// </summary>
    void WeaponUpgrade_CB()
    {
		if(!targetKnightPlayer.AddWeaponLevel ())
		{
			string _comment = Localization.Get ("errorMsg_015");
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment);
			return;
		}

        CharacterManager.Instance.SetWeapon(targetKnightPlayer, weaponParent.GetChild(0));

        RefreshWeaponUI();
        RefreshIcons();
        DrawCharStatus ();
        StartCoroutine(Ef_WeaponUpgrade());
    }

    void ShowHud(string _txt, Vector3 _pos)
	{
		GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST_SHORT, _txt);
    }

    /// <summary>
    /// Locks input and hides the upgrade button and materials, hands the four material icons to the
    /// emitter, waits 0.6 s, then plays sound, effect and smile. The toast compares rows
    /// weaponLevel - 1 and weaponLevel, since the level was already raised: level 12 compares rows
    /// 11 and 12.
    /// </summary>
    IEnumerator Ef_WeaponUpgrade()
    {
        GameManager.Instance.DisableInput(true);
        script_HouseControl.SetStopControl(true);

        Transform set_upgrade = set_weaponUpgrade.Find ("set_upgrade/bt_upgrade");
        set_upgrade.gameObject.SetActive (false);

        Transform set_materials = set_weaponUpgrade.Find ("set_upgrade/set_materials");
        set_materials.gameObject.SetActive (false);


        Transform[] spr = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            spr [i] = set_materials.GetChild (i).GetChild (0);
        }
        set_weaponUpgrade.Find ("ef_upgrade").GetComponent<Emitter_spr>().SetSpr (spr);

        yield return new WaitForSeconds(0.6f);

        script_HouseControl.SoundAnyUpgrade();

        Transform body = targetKnightPlayer.body;
        script_HouseControl.EfOn_Upgrade(body.localPosition + (Vector3.up * 6));


        targetKnightPlayer.face.GetComponent<Emotion>().EmotionOn(eEmotionKind.smile, 1f);


        AssetKnightWeapon pWeaponAsset_old = AssetManager.Instance.KnightWeapon.Find((int)targetKnightPlayer.weaponLevel - 1);
        int oldWeaponAtk = (int)(pWeaponAsset_old._attackPoint);
        
        AssetKnightWeapon pWeaponAsset_new = AssetManager.Instance.KnightWeapon.Find((int)targetKnightPlayer.weaponLevel);
        int newWeaponAtk = (int)(pWeaponAsset_new._attackPoint);

        string txt = string.Format(Localization.Get("alarm_weaponAttack"), oldWeaponAtk, newWeaponAtk);


        ShowHud(txt, new Vector3(-300f, 0f, 0f));

        set_upgrade.gameObject.SetActive(true);
        set_materials.gameObject.SetActive(true);

        GameManager.Instance.DisableInput(false);
        script_HouseControl.SetStopControl(false);
    }

    /// <summary>
    /// A missing tile or unknown item code leaves the tile as it was; the required count is white
    /// when owned ≥ required, otherwise red.
    /// </summary>
    void DrawUpgradeMaterial(Transform pBtItem, int itemCode, int itemCount)
    {
        if(pBtItem == null)
        {
            return;
        }
        AssetItemData pItemAsset = AssetManager.Instance.ItemList.FindCode(itemCode);
        if(pItemAsset == null)
        {
            return;
        }
        pBtItem.Find ("img_item").GetComponent<UISprite> ().spriteName = pItemAsset._sprName;
        pBtItem.Find ("num_amount").GetComponent<UILabel> ().text = itemCount.ToString ();
        pBtItem.Find ("icon_grade").GetComponent<UISprite> ().spriteName = "star_circle_" + pItemAsset._grade;

        if (GuildItemManager.Instance.GetItemCodeCount (itemCode) >= itemCount)
        {
            pBtItem.Find ("num_amount").GetComponent<UILabel> ().color = Color.white;
        }
        else
        {
            pBtItem.Find ("num_amount").GetComponent<UILabel> ().color = Color.red;
        }
    }

    /// <summary>
    /// The action kind is 5 from the level-grade popup, selectMaterialType from weapon upgrade
    /// (after hiding the weapon-only model), or 0; all UI is closed before the character action
    /// starts.
    /// </summary>
    public void WorkNow()
    {
        int actionKind = 0;
        if (UI_Control.Instance.IsOpenUI(eGUISetID.LevelGradeUp))
        {
            actionKind = 5;
        }
        else if (UI_Control.Instance.IsOpenUI(eGUISetID.UpgradeWeapon))
        {
            CharacterManager.Instance.ShowWeaponOnly(targetKnightPlayer, weaponParent.GetChild(0), false, false);
            actionKind = selectMaterialType;
        }
        UI_Control.Instance.CloseAllUI();

        GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().ButtonCharacterAction(actionKind, false);
    }
    #endregion




    #region 자동 장착 & 전체 해제
    /// <summary>
    /// Picks the best candidate for each of the five types, then redraws the slots and totals.
    /// </summary>
    public void AutoEquip ()
	{
        AutoEquip_Head(targetKnightPlayer.assetData._job, targetKnightPlayer.assetData._sex);
        AutoEquip_Body(targetKnightPlayer.assetData._job, targetKnightPlayer.assetData._sex);
        AutoEquip_Accessory(targetKnightPlayer.assetData._job, targetKnightPlayer.assetData._sex);
        AutoEquip_Pet(targetKnightPlayer.assetData._job, targetKnightPlayer.assetData._sex);
        AutoEquip_Wing(targetKnightPlayer.assetData._job, targetKnightPlayer.assetData._sex);
		DrawEquipItem ();
		SetTxtTotalAbility (null);
	}

    void AutoEquip_Head(int _job, int _sex)
    {
        BetterList<HiEquipItemData> sameTypeList = InvenManager.Instance.headList;
        int equipType = 11;
        AutoEquip_SelectItem(_job, _sex, sameTypeList, equipType);
    }

    void AutoEquip_Body(int _job, int _sex)
    {
        BetterList<HiEquipItemData> sameTypeList = InvenManager.Instance.bodyList;
        int equipType = 12;
        AutoEquip_SelectItem (_job, _sex, sameTypeList, equipType);
    }

    void AutoEquip_Accessory(int _job, int _sex)
    {
        BetterList<HiEquipItemData> sameTypeList = InvenManager.Instance.accessoryList;
        int equipType = 13;
        AutoEquip_SelectItem(_job, _sex, sameTypeList, equipType);
    }

    void AutoEquip_Pet(int _job, int _sex)
    {
        BetterList<HiEquipItemData> sameTypeList = InvenManager.Instance.petList;
        int equipType = 14;
        AutoEquip_SelectItem(_job, _sex, sameTypeList, equipType);
    }

    void AutoEquip_Wing(int _job, int _sex)
    {
        BetterList<HiEquipItemData> sameTypeList = InvenManager.Instance.wingList;
        int equipType = 15;
        AutoEquip_SelectItem(_job, _sex, sameTypeList, equipType);
    }



    /// <summary>
    /// Skips items whose job does not match, or, for job 0, whose sex differs unless it is -1, and
    /// items on another knight. The score is the first ability's value × RarityValue + upgrade ×
    /// lvupValue; only a strictly higher score replaces the pick, starting from 0, so ties keep the
    /// earlier item and items scoring 0 or less are never equipped.
    /// </summary>
    void AutoEquip_SelectItem(int _job, int _sex, BetterList<HiEquipItemData> sameTypeList, int equipType)
    {
        float compare = 0f;
        HiEquipItemData compareItem = null;
        for (int i = 0, j = sameTypeList.size; i < j; i++)
        {
            // 장비 타입이 없을 경우(몸통) or 장비 타입이 자신과 일치할 경우
            HiEquipItemData equipItem = sameTypeList[i];
            int jobType = equipItem.GetJobType();
            int sexType = equipItem.GetSexType();
            if(jobType == 0)
            {
                if(sexType != -1 && sexType != _sex)
                {// 착용자의 성별과 다를경우
                    continue;
                }
            }else if(jobType != _job)
            {// 착용자의 직업과 다를경우
                continue;
            }
            
            if(equipItem.Data.knightCode != 0 && (int)equipItem.Data.knightCode != (int)targetKnightPlayer.code)
            {// 이미 다른 기사에게 장착되어 있는 장비
                continue;
            }

            float baseValue = equipItem.abilityList[0]._value * BALANCE.RarityValue(equipItem.assetEquip._rarity) 
                + ((int)equipItem.Data.upgrade * equipItem.abilityList[0]._lvupValue);
            if(baseValue > compare)
            {
                compare = baseValue;
                compareItem = equipItem;
            }
        }

        if(compareItem != null)
        {
            InvenManager.Instance.SetKnightEquip((int)targetKnightPlayer.code, equipType, compareItem.GetID(), true);
        }
    }



    /// <summary>
    /// Refused while the knight is in a raid; otherwise every type 11-15 is unequipped, the screen
    /// redrawn and changeSort set.
    /// </summary>
    public void UnEquipAll()
    {
        if (targetKnightPlayer.enterRaid)
        {
            string _comment03 = Localization.Get ("errorMsg_031");
            GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, _comment03);
            return;
        }

        for (int i = 11; i < 16; i++)
        {
            InvenManager.Instance.KnightEqiupCancel((int)targetKnightPlayer.code, i, true, true);
        }

        DrawUI ();
        ChangeSort ();
    }
    #endregion
}
