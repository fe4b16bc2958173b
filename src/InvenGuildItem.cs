/*
 * Shows the guild item inventory as a grid of 64 slot buttons made from a prefab, fills each slot
 * from the guild item manager, and opens a detail popup with sell and combine actions for the
 * clicked slot. ShowItem creates the buttons on its first call and refreshes icons and counts on
 * every call. A click stores select_itemSlot and selectItemData, which OpenPopupUI, CombineItem
 * and SellItem then read. Selling passes through a yes/no popup and a guild level check, then
 * sends a reward packet whose callback redraws the grid and closes the popup.
 */
using TalvoLio;
using PacketModel;
using System;
using UnityEngine;
using EvvafenStd;

public class InvenGuildItem : MonoBehaviour
{
	private const int INVENSLOT = 64;

	/// <summary>
	/// Slot button transforms, filled by ShowItem; SendMessageClick compares the clicked button
	/// against them to find its slot.
	/// </summary>
	private UnityEngine.Transform[] c_item = new UnityEngine.Transform[64];

	private int cur_page;

	public GameObject bt_item;

	private int maxSlot = 64;

	private int maxColumns = 8;

	private int spacing = 80;

	/// <summary>
	/// False until the first ShowItem finishes, so the buttons are created only once; later calls
	/// just refresh their content.
	/// </summary>
	private bool slotExist;

	private int select_itemSlot = -1;

	private HiGuildItem selectItemData;

	private void Awake()
	{
		// maxSlot only bounds the selection check in OpenPopupUI; the grid is still built with 64
		// slots.
		maxSlot = Singleton<TalvoLio.GuildItemManager>.Instance.itemInventory.max_slot;
	}

	public void StartUI()
	{
		Singleton<UI_Control>.Instance.StartUI(eGUISetID.InvenGuildItem);
	}

	public void CloseUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.InvenGuildItem);
	}

	private void OpenPopupUI()
	{
		if (select_itemSlot < 0 || select_itemSlot >= maxSlot)
		{
			return;
		}
		GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_PopDetail();
		UI_PopupDetail component = Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Popup_Detail).GetComponent<UI_PopupDetail>();

		component.SetPos(Vector3.up * -430f);
		component.SetSize(580, 260);

		int code = selectItemData.GetCode();
		string sprName = selectItemData.assetData._sprName;
		string itemNameString = selectItemData.GetItemNameString();
		string itemInfoString = selectItemData.GetItemInfoString();
		short num = selectItemData.assetData._grade;
		component.SetTitle(bActive: true, itemNameString);
		component.SetInfo(true, itemInfoString, new Vector3(32f, 20f, 0f));
		component.SetIconImg(true, sprName, num);
		component.SetSellBtn(true, SellItem);
		// Only combinable items get a combine option. With fewer than five copies an error line is
		// shown instead, and the cost comes from the item's grade.
		if (selectItemData.assetData._combine > 0)
		{
			if (selectItemData.GetCount() >= 5)
			{
				component.SetCombineBtn(true, CombineItem, BALANCE.CostCombine(num));
			}
			else
			{
				component.SetError(true, Localization.Get("combineError"));
			}
		}
	}

	public void ClosePopupUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
	}

	private void OnStartUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
		ShowItem();
	}

	private void OnCloseUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Detail);
	}

	private void SendMessageClick()
	{
		UnityEngine.Transform currentTrans = UIButton.current.transform;
		// The clicked slot is found by matching the button that raised the event against each
		// stored slot transform.
		for (int i = cur_page; i < 64 + cur_page; i++)
		{
			if (currentTrans == c_item[i])
			{
				select_itemSlot = i;
				selectItemData = Singleton<TalvoLio.GuildItemManager>.Instance.FindIndex(select_itemSlot);
				if (selectItemData != null)
				{
					// Child 3 of a slot button is the sprite that receives the selection mark.
					GameManager.Instance.SelectMark_RoundBox(c_item[i].GetChild(3).GetComponent<UISprite>());
					OpenPopupUI();
				}
				break;
			}
		}
	}

	public void ShowItem()
	{
		// With spacing 80 and 8 columns, num and num2 are both 320, half the grid's width and
		// height. Slot 9 lands in column 1, row 1, at x = -320 + 1.5*80 = -200 and y = 320 -
		// 1.5*80 = 200.
		float num = (float)spacing * (float)maxColumns * 0.5f;
		float num2 = (float)(64 / maxColumns * spacing) * 0.5f;
		GameObject gameObject = base.transform.GetChild(0).gameObject;
		for (int i = cur_page; i < 64 + cur_page; i++)
		{
			if (!slotExist)
			{
				GameObject gameObject2 = NGUITools.AddChild(gameObject, bt_item);
				c_item[i] = gameObject2.transform;
				c_item[i].localPosition = new Vector3(0f - num + ((float)(i % maxColumns) + 0.5f) * (float)spacing, num2 - ((float)(i / maxColumns) + 0.5f) * (float)spacing, 0f);
				EventDelegate.Add(c_item[i].GetComponent<UIButton>().onClick, SendMessageClick);
			}
			HiGuildItem hiGuildItem = Singleton<TalvoLio.GuildItemManager>.Instance.FindIndex(i);
			// Children 0, 1 and 2 are the icon, the count label and the grade star.
			UISprite component = c_item[i].GetChild(0).GetComponent<UISprite>();
			UILabel component2 = c_item[i].GetChild(1).GetComponent<UILabel>();
			UISprite component3 = c_item[i].GetChild(2).GetComponent<UISprite>();
			if (hiGuildItem != null)
			{
				component.spriteName = hiGuildItem.assetData._sprName;
				component2.text = hiGuildItem.GetCount().ToString();
				component3.spriteName = "star_circle_" + hiGuildItem.assetData._grade;
			}
			else
			{
				// Slots with no item are cleared, so a sold item does not leave an old icon
				// behind.
				component.spriteName = string.Empty;
				component2.text = string.Empty;
				component3.spriteName = string.Empty;
			}
		}
		slotExist = true;
	}

	public void CombineItem()
	{
		if (selectItemData == null)
		{
			return;
		}
		// With exactly five copies the popup is closed before the request; with more copies it
		// stays open.
		if (selectItemData.GetCount() == 5)
		{
			ClosePopupUI();
		}
		// ShowItem is registered with both managers, so the grid redraws once the combine result
		// arrives.
		Singleton<TalvoLio.RewardManager>.Instance.SetCallbackAction(new Action(ShowItem));
		Singleton<TalvoLio.GuildItemManager>.Instance.CombineItem(selectItemData, 1, new Action(ShowItem));
	}

	public void SellItem()
	{
		if (selectItemData != null)
		{
			int count = selectItemData.GetCount();
			ActionParam actionParam = new ActionParam();
			// The shown gold is the unit sell price times the stack; for example 30 gold times 4
			// copies gives 120.
			actionParam["int"] = selectItemData.assetData._sellGold * count;
			actionParam["string"] = "icon_coin";
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, string.Format(Localization.Get("confirm_sell"), count), SellItemConfirm, SellItemCancel, actionParam);
		}
	}

	public void SellItemConfirm()
	{
		// Selling needs guild level 7, and the toast puts that same number into its message.
		if (Singleton<TalvoLio.GuildManager>.Instance.GetLevel() < 7)
		{
			string text = string.Format(Localization.Get("errorMsg_021"), 7);
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text);
			return;
		}
		int code = selectItemData.GetCode();
		int count = selectItemData.GetCount();
		Singleton<TalvoLio.RewardManager>.Instance.SetCallbackAction(new Action(SellItem_CB));
		CUserRewardPacket cUserRewardPacket = new CUserRewardPacket();
		cUserRewardPacket.reqType = 23;
		cUserRewardPacket.isSave = true;
		cUserRewardPacket.showUI = true;
		cUserRewardPacket.paramStr = code.ToString();
		// The packet removes the whole stack as a negative count and adds the gold total, using
		// the same price formula as the confirmation popup.
		cUserRewardPacket.AddReward(20, code, -count);
		int num = selectItemData.assetData._sellGold * count;
		cUserRewardPacket.AddReward(1, 0L, num);
		Singleton<TalvoLio.RewardManager>.Instance.Create(cUserRewardPacket, new Action(SellItem_CB));
	}

	/// <summary>
	/// Redraws the grid so the sold slot shows as empty, then closes the detail popup.
	/// </summary>
	private void SellItem_CB()
	{
		ShowItem();
		ClosePopupUI();
	}

	public void SellItemCancel()
	{
		ClosePopupUI();
	}
}
