/*
 * Drives a detail popup for an equipment item or a character. Awake caches the child widgets by
 * fixed hierarchy names. When the popup opens, DefaultPopupUI hides everything, and the caller
 * then enables pieces through the Set methods, which also store the button callbacks. The button
 * handler methods run the stored callback if one is set. On close, the equipment inventory's
 * ability totals are refreshed when that window is open, and ChattingShare posts a chat link for
 * the code given to SetEquipItemCode.
 */
using UnityEngine;
using EvvafenStd;
using PrinoNia;
using TalvoLio;
using GameAsset;

public class UI_PopupDetail : MonoBehaviour
{
    /// <summary>
    /// This is set by SetEquipItemCode and read only by ChattingShare, so it must be set before
    /// sharing.
    /// </summary>
    private int equipCode;
    //-----------------------------
	// UI Base Element
	//-----------------------------
	private UILabel pTitleStr;
    private UILabel pInfoStr;
    private UILabel pErrorStr;
    private UISprite pItemIcon;
    private UISprite pItemIconOl;
    private UISprite pItemGrade;
    private UILabel pItemUpgrade;

    private Transform pBtnEquip;
    private Transform pBtnSell;
    private Transform pBtnDissolve;
    private Transform pBtnUnEquip;
    private Transform pBtnCombine;
    private Transform pBtnCompose;
    private Transform pBtnUpgrade;
    private Transform pBtnShop;
    private Transform pBtnPolishing;
    private Transform pBtnExtraction;
	private Transform pBtnShare;

    private Transform portrait;
    private UISprite bg;

    private UILabel[] pAbilStr;

    private OnButtonDelegate fpEquipBtn = null;
    private OnButtonDelegate fpSellBtn = null;
	private OnButtonDelegate fpDissolveBtn = null;
    private OnButtonDelegate fpUnEquipBtn = null;
    private OnButtonDelegate fpCombineBtn = null;
    private OnButtonDelegate fpComposeBtn = null;
    private OnButtonDelegate fpUpgradeBtn = null;
    private OnButtonDelegate fpPolishingBtn = null;
    private OnButtonDelegate fpExtractionBtn = null;

    private Transform myTransform;
    private int count_ability = 0;

    //-----------------------------

    void Awake()
    {
        // There are four ability labels; SetAbilityText and DefaultPopupUI rely on the same count.
        pAbilStr = new UILabel[4];

		myTransform = this.transform;
        // Transform.Find returns null for a missing name, and the following GetComponent call then
        // throws, so these names must match the prefab hierarchy.
        pTitleStr = myTransform.Find("txt_title").GetComponent<UILabel>();
        pInfoStr = myTransform.Find("txt_info").GetComponent<UILabel>();
        pErrorStr = myTransform.Find("txt_error").GetComponent<UILabel>();
		pItemIcon = myTransform.Find("img_item").GetComponent<UISprite>();
        pItemIconOl = myTransform.Find("img_item/ol").GetComponent<UISprite>();
        pItemGrade = myTransform.Find("icon_star").GetComponent<UISprite>();
        pItemUpgrade = pItemIcon.transform.Find("num_upgrade").GetComponent<UILabel>();
        pBtnEquip = myTransform.Find("bt_equip");
        pBtnSell = myTransform.Find("bt_sell");
        pBtnDissolve = myTransform.Find("bt_dissolve");
        pBtnUnEquip = myTransform.Find("bt_equip_cancel");
        pBtnCombine = myTransform.Find("bt_combine");
        pBtnCompose = myTransform.Find("bt_compose");
        pBtnUpgrade = myTransform.Find("bt_upgrade");
        pBtnShop = myTransform.Find("bt_shop");
        pBtnPolishing = myTransform.Find("bt_polishing");
        pBtnExtraction = myTransform.Find("bt_extraction");
        pBtnShare = myTransform.Find("bt_share");

        bg = myTransform.Find("bg").GetComponent<UISprite>();

        portrait = myTransform.Find("portrait");

        // Label i is the i-th child of txt_ability, so the child order sets which label each
        // ability index fills.
        Transform abTrans = myTransform.Find("txt_ability");
        for (int i = 0; i < 4; i++)
        {
            pAbilStr[i] = abTrans.GetChild(i).GetComponent<UILabel>();
        }
    }

    void OnOpenPopupUI()
    {
        // This resets the popup to a blank state, so a reused popup shows only what the current
        // caller enables after opening.
        DefaultPopupUI();
    }

    void OnClosePopupUI()
    {
        // 장비 총합 어빌리티 재설정
        if (EvvafenStd.Singleton<UI_Control>.Instance.IsOpenUI(eGUISetID.InvenEquip))
        {
            // Refreshes the inventory's total ability text and then calls its ClosePopupUI.
            InvenEquip _script = EvvafenStd.Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.InvenEquip).GetComponent<InvenEquip>();
            _script.ResetSetTxtTotalAbility();
            _script.ClosePopupUI();
        }
    }

    private void DefaultPopupUI()
    {
        pTitleStr.gameObject.SetActive(false);
        pInfoStr.gameObject.SetActive(false);
        pErrorStr.gameObject.SetActive(false);
        // The overlay and upgrade number are children of img_item, so hiding the icon hides them
        // as well.
        pItemIcon.gameObject.SetActive(false);
        pBtnEquip.gameObject.SetActive(false);
        pBtnSell.gameObject.SetActive(false);
		pBtnDissolve.gameObject.SetActive(false);
        pBtnUnEquip.gameObject.SetActive(false);
        pBtnCombine.gameObject.SetActive(false);
        pBtnCompose.gameObject.SetActive(false);
        pBtnUpgrade.gameObject.SetActive(false);
        pBtnShop.gameObject.SetActive(false);
        pBtnPolishing.gameObject.SetActive(false);
        pBtnExtraction.gameObject.SetActive(false);
        portrait.gameObject.SetActive(false);
        pBtnShare.gameObject.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            pAbilStr[i].gameObject.SetActive(false);
        }

        // Resetting the counter restarts SetAbilityText's vertical layout for each opening.
        count_ability = 0;
    }

    /// <summary>
	/// 해당 팝업의 상단 기준 포지션을 변경한다 ( 팝업시 터치 포지션 기준 )
	/// </summary>
	/// <param name="_pos">X,Y 축 기준점</param>
    public void SetPos( Vector3 _pos )
    {
		myTransform.localPosition = _pos;
    }

    /// <summary>
	/// 해당 팝업의 사이즈를 조정한다 ( 정보양 에 따른 )
    /// </summary>
    /// <param name="_x">X 크기</param>
    /// <param name="_y">Y 크기</param>
    public void SetSize( int _x, int _y )
    {
        // Only the background is resized; the child widgets keep their positions.
        bg.SetDimensions( _x, _y );
    }

    /// <summary>
    /// 팝업 종료
    /// </summary>
    private void PopOff()
    {
        EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
    }

    /// <summary>
    /// 타이틀 텍스트 설정
    /// </summary>
    /// <param name="bActive"></param>
    /// <param name="txt_title"></param>
    public void SetTitle( bool bActive, string txt_title )
    {
        pTitleStr.gameObject.SetActive( bActive );
        // The text is assigned even when the label is hidden.
        pTitleStr.text = txt_title;
    }
    
    /// <summary>
    /// 설명 텍스트 설정
    /// </summary>
    /// <param name="bActive"></param>
    /// <param name="txt_info"></param>
    public void SetInfo( bool bActive, string txt_info, Vector3 _pos )
    {
        pInfoStr.gameObject.SetActive( bActive );
		// The info label is moved to the caller's position on every call.
		pInfoStr.transform.localPosition = _pos;
        pInfoStr.text = txt_info;
    }

    /// <summary>
    /// 에러 텍스트 설정
    /// </summary>
    /// <param name="bActive"></param>
    /// <param name="txt_error"></param>
    public void SetError( bool bActive, string txt_error )
    {
        pErrorStr.gameObject.SetActive( bActive );
        pErrorStr.text = txt_error;
    }

	/// <summary>
	/// 장비 팝업에서 선택된 장비 타겟 지정
	/// </summary>
	public void SearchTargetKnight()
	{
		// If the inventory window is not found, nothing happens. DontRequireReceiver also avoids
		// an error when no component handles SelectEquipKnight.
		Transform _trans = UI_Control.Instance.GetUIObj( eGUISetID.InvenEquip );
		if( null != _trans )
			_trans.SendMessage( "SelectEquipKnight", SendMessageOptions.DontRequireReceiver );
	}

    public void SetEquipItemCode(int _code)
    {
        equipCode = _code;
    }

    public void ChattingShare()
    {
        // The lookup result is used without a null check, so equipCode must name an existing
        // equipment entry.
        AssetEquipData _tmpEquip = AssetManager.Instance.EquipList.FindCode(equipCode);
        int _rarity = _tmpEquip._rarity;

        string _itemName = RewardManager.Instance.GetName((int)eITEM_TYPE.eEQUIP, equipCode);

        // The key is built by appending the rarity number, for example rarity 3 gives
        // "item_Rarity3".
        string _itemRarity = Localization.Get("item_Rarity" + _rarity);
		string _color = "";
		// Grades 5 and 4 each get their own colour tag and all other grades share a default one.
		// The tag is closed by "[-][/c]" after the grade icon and number.
		switch (_tmpEquip._grade) 
        {
		    case 5:
		    _color = "[c][ff00ff]";
		    break;
            
		    case 4:
		    _color = "[c][00ffff]";
		    break;
            
		    default:
		    _color = "[c][ffffff]";
		    break;
		}
        string _starColor = _color + Localization.Get("gradeIcon") + _tmpEquip._grade + "[-][/c]";

		// The result reads: coloured grade, rarity in subscript, then the underlined item name
		// inside a url tag carrying the equipment code, which lets the chat map the link back to
		// the item.
		string _linkStr = _starColor + "[sub]" + _itemRarity + "[/sub]" + "[url=" + _tmpEquip._code + "]" + "[u]" + _itemName + "[/u]" + "[/url]";

        // The message is sent first, then the chat window is opened.
        TNetPacket<NetChat>.Instance.SendInfoMessage(_linkStr);
        GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_Chatting();
    }

    /// <summary>
    /// 아이콘 타입에 [장비 이미지 설정]
    /// </summary>
    /// <param name="bActive"></param>
    /// <param name="_iconName">아틀라스 이름</param>
    /// <param name="_grade">스타 등급</param>
    /// <param name="_upgrade">업그레이드 수치</param>
    public void SetIconImg(bool bActive, string _iconName, int _grade, int _upgrade = 0, int _rarity = 0)
    {
        pItemIcon.gameObject.SetActive(bActive);
        pItemIcon.spriteName = _iconName;
        // The overlay reuses the icon name with "_ol" appended and takes its colour from the
        // rarity.
        pItemIconOl.color = GameManager.Instance.SetGradeColorEquip(_rarity);
        pItemIconOl.spriteName = _iconName + "_ol";
        // The star sprite is picked by grade, for example grade 3 gives "star_line_3".
        pItemGrade.spriteName = "star_line_" + _grade.ToString();
        // The upgrade label appears only for positive values, for example 7 shows "+7".
        if (_upgrade > 0)
        {
            pItemUpgrade.gameObject.SetActive(true);
            pItemUpgrade.text = "+" + _upgrade.ToString();
        }
        else
            pItemUpgrade.gameObject.SetActive(false);
    }
    
	/// <summary>
	/// 아이콘 타입에 [용병 이미지 설정]
	/// </summary>
	/// <param name="_knightPlayer"></param>
    public void SetPortrait(KnightPlayer _knightPlayer)
    {
        portrait.gameObject.SetActive(true);
        GameManager.Instance.SetPortrait(_knightPlayer, portrait.GetChild(0), portrait.GetChild(1).GetChild(0), portrait.GetChild(2));
    }

    public bool SetAbilityText(int _index, bool bActive, string _text)
    {
        // An index of 4 or more is rejected with false and the line count is left unchanged.
        if (_index >= 4)
            return false;

        // Each accepted call counts one more line, even when bActive is false, and then all four
        // labels are repositioned at y = (n - 1) * 14 - 28 * i to centre the block. For n = 3 the
        // labels sit at 28, 0 and -28.
        count_ability++;

        for (int i = 0; i < 4; i++)
            pAbilStr[i].transform.localPosition = Vector3.up * (((count_ability - 1) * 14) - (28 * i));

        pAbilStr[_index].gameObject.SetActive(bActive);
        pAbilStr[_index].text = _text;
        return true;
    }

    public Transform GetEquipBtn()
    {
        return pBtnEquip;
    }

    public Transform GetUpgradeBtn()
    {
        return pBtnUpgrade;
    }

    public void SetEquipBtn( bool bActive, bool _colliderEnable, OnButtonDelegate fpButton)
    {
        pBtnEquip.gameObject.SetActive(bActive);
        // With the collider off the button cannot be clicked. Child 0 shows the enabled look and
        // child 1 the disabled look.
        pBtnEquip.collider.enabled = _colliderEnable;

        if (_colliderEnable)
        {
            pBtnEquip.GetChild(0).gameObject.SetActive(true);
            pBtnEquip.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            pBtnEquip.GetChild(0).gameObject.SetActive(false);
            pBtnEquip.GetChild(1).gameObject.SetActive(true);
        }
        // The callback is replaced on every call, even when the button is hidden; null clears it.
        fpEquipBtn = fpButton;
    }

    public void SetUnEquipBtn(bool bActive, OnButtonDelegate fpButton)
    {
        pBtnUnEquip.gameObject.SetActive(bActive);
        fpUnEquipBtn = fpButton;
    }

    public void SetShopBtn(bool bActive)
    {
        pBtnShop.gameObject.SetActive(bActive);
    }

    public void SetSellBtn(bool bActive, OnButtonDelegate fpButton)
    {
        pBtnSell.gameObject.SetActive(bActive);
        fpSellBtn = fpButton;
    }

	public void SetDissolveBtn(bool bActive, string _iconName, OnButtonDelegate fpButton)
	{
		pBtnDissolve.gameObject.SetActive(bActive);
		// Only the icon under spr_bg_enable is changed.
		pBtnDissolve.Find("spr_bg_enable/icon").GetComponent<UISprite>().spriteName = _iconName;
		fpDissolveBtn = fpButton;
	}

    public void SetCombineBtn(bool bActive, OnButtonDelegate fpButton, int _cost)
    {
        pBtnCombine.gameObject.SetActive(bActive);
        // Child 1 of the combine button is the cost label.
        pBtnCombine.GetChild(1).GetComponent<UILabel>().text = _cost.ToString();
        fpCombineBtn = fpButton;
    }

    public void SetComposeBtn(bool bActive, OnButtonDelegate fpButton)
    {
        pBtnCompose.gameObject.SetActive(bActive);
        fpComposeBtn = fpButton;
    }

    public void SetPolishingBtn(bool bActive, OnButtonDelegate fpButton)
    {
        pBtnPolishing.gameObject.SetActive(bActive);
        fpPolishingBtn = fpButton;
    }

    public void SetExtractionBtn(bool bActive, OnButtonDelegate fpButton)
    {
        pBtnExtraction.gameObject.SetActive(bActive);
        fpExtractionBtn = fpButton;
    }

    public void SetShareBtn(bool bActive)
    {
        pBtnShare.gameObject.SetActive(bActive);
    }

	public void SetUpgradeBtn( bool bActive, OnButtonDelegate fpButton, string _num, Color _numColor,  string _iconName )
	{
		pBtnUpgrade.gameObject.SetActive( bActive );

		// The first child holds the number label, and that label's first child is the icon sprite.
		Transform _type_2 = pBtnUpgrade.GetChild(0);

        _type_2.GetComponent<UILabel>().text = _num;
        _type_2.GetComponent<UILabel>().color = _numColor;
		_type_2.GetChild(0).GetComponent<UISprite>().spriteName = _iconName;

		fpUpgradeBtn = fpButton;
	}

    public void EquipItem()
    {
        // Each handler runs its stored callback and does nothing when none is set. Upgrade and
        // OnUpgradeBtn share the same callback.
        if (fpEquipBtn != null)
            fpEquipBtn();
    }

    public void UnEquipItem()
    {
        if (fpUnEquipBtn != null)
            fpUnEquipBtn();
    }

    public void Upgrade()
	{
		if( fpUpgradeBtn != null )
			fpUpgradeBtn();
	}

    public void SellItem()
    {
        if (fpSellBtn != null)
            fpSellBtn();
    }

	public void Dissolve()
	{
		if( fpDissolveBtn != null )
			fpDissolveBtn();
	}

    public void CombineItem()
    {
        if (fpCombineBtn != null)
            fpCombineBtn();
    }

    public void ComposeEquip()
    {
        if (fpComposeBtn != null)
            fpComposeBtn();
    }

    public void OnUpgradeBtn(){
        if(fpUpgradeBtn != null)
            fpUpgradeBtn();
    }

    public void OnPolishingBtn()
    {
        if(fpPolishingBtn != null)
            fpPolishingBtn();
    }

    public void OnExtractionBtn()
    {
        if (fpExtractionBtn != null)
            fpExtractionBtn();
    }

    public void ToShop(){
        GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_Shop_Gacha();
    }
}
