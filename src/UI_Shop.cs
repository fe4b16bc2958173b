/*
 * Lists the store's goods and buys them on a shop screen. SetGoodsKind rebuilds ltGoods from the
 * billing table for the current tab, and NextPage draws it up to six slots at a time, so BuyGoods
 * and GetPackageGoodsCount turn a slot index back into a list index through curPage.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvafenStd;
using TalvoLio;
using GameAsset;

/// <summary>
/// The shop screen: lists this store's billing goods of the selected tab (their _type; the gems
/// tab its gem goods), a page at a time, and asks the store for a purchase. The game's tables hold
/// no goods sold for gold, so the gold tab stays empty.
/// </summary>
public class UI_Shop : MonoBehaviour
{
	/// <summary>
	/// Slots per page; slot children past this count are always hidden.
	/// </summary>
	const int PAGE_SLOT = 6;
	const string PLATFORM = "onestore_android";
	const int TAB_CASH = 4;

	public Transform set_goods;

	int curTab;
	int curPage;
	List<AssetBillingItem> ltGoods = new List<AssetBillingItem>();
	UI_House script_UI_House;

	void Awake()
	{
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
	}

	public void SelectTab_Init(int _tab)
	{
		curTab = _tab;
		curPage = 0;
	}

	public void SelectTab()
	{
		SelectTab_Init(UIButton.current.GetComponent<ButtonHelper>().index);
		SetGoodsKind();
	}

	public void OnStartUI()
	{
		script_UI_House.SetBg_pattern(true, 2);
		SetGoodsKind();
	}

	void OnCloseUI()
	{
		script_UI_House.SetBg_pattern(false, 2);
	}

	// 현재 탭의 상품을 다시 읽고 그린다.
	public void SetGoodsKind()
	{
		ltGoods.Clear();
		List<AssetBillingItem> buyList = Singleton<AssetManager>.Instance.BillingItem.FindList(PLATFORM);
		if (buyList != null)
		{
			foreach (AssetBillingItem goods in buyList)
			{
				// The cash tab takes goods of _type 0 that have no event type. Every other tab
				// takes goods whose _type equals the tab number.
				if (curTab == TAB_CASH ? goods._type == 0 && goods._eventType == 0 : goods._type == curTab)
				{
					ltGoods.Add(goods);
				}
			}
		}
		NextPage(0);
	}

	public void NextPage(int _dir)
	{
		// For example, 13 goods give maxPage (13 - 1) / 6 = 2, so pages 0 to 2. An empty list
		// gives page 0 with every slot hidden.
		int maxPage = Mathf.Max(0, (ltGoods.Count - 1) / PAGE_SLOT);
		curPage = Mathf.Clamp(curPage + _dir, 0, maxPage);

		for (int i = 0; i < set_goods.childCount; i++)
		{
			Transform slot = set_goods.GetChild(i);
			int index = curPage * PAGE_SLOT + i;
			if (i >= PAGE_SLOT || index >= ltGoods.Count)
			{
				slot.gameObject.SetActive(false);
				continue;
			}
			AssetBillingItem goods = ltGoods[index];
			slot.gameObject.SetActive(true);
			// The slot stores its position within the page, not within the list, and BuyGoods adds
			// curPage * PAGE_SLOT back.
			slot.GetComponent<ButtonHelper>().index = i;
			slot.Find("icon").GetComponent<UISprite>().spriteName = goods._icon;
			slot.Find("txt_name").GetComponent<UILabel>().text = Localization.Get(goods._name);
			slot.Find("num_cash").GetComponent<UILabel>().text = (goods._BuyCash + goods._BonusCash).ToString();
			slot.Find("num_cost").GetComponent<UILabel>().text = goods._cost.ToString();
		}
	}

	public void Back()
	{
		// Back turns pages back first and closes the shop only from the first page.
		if (curPage > 0)
		{
			NextPage(-1);
		}
		else
		{
			Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Shop);
		}
	}

	public void BuyGoods()
	{
		int index = curPage * PAGE_SLOT + UIButton.current.GetComponent<ButtonHelper>().index;
		if (index < 0 || index >= ltGoods.Count)
		{
			return;
		}
		AssetBillingItem goods = ltGoods[index];
		OneStoreIapManager.CallPaymentRequest(goods._ProductID, Localization.Get(goods._name));
	}

	public void OnMarketPurchase_OneStore()
	{
		// After a purchase, the list is rebuilt without resetting curPage; NextPage(0) clamps it
		// if the list shrank.
		SetGoodsKind();
	}

	public string GetPackageGoodsCount(int _index)
	{
		int index = curPage * PAGE_SLOT + _index;
		if (index < 0 || index >= ltGoods.Count)
		{
			return string.Empty;
		}
		return ltGoods[index]._itemCount.ToString();
	}
}
