/*
 * Fills and animates the reward popup from the data pending in ItemPopupManager. When enabled, it
 * reads that data and fills one slot per reward, cloning the item prefab when the existing slots
 * run out. ShowItem then reveals each slot with particle effects. Unless the data asks for direct
 * opening, FinishUI shows the confirm button or closes the popup after 1 second plus 0.2 per
 * reward.
 */
using UnityEngine;
using System.Collections;
using GameAsset;
using EvvafenStd;
using TalvoLio;

public class UIPopupToastReward : MonoBehaviour
{
	public Transform set_reward;
	public GameObject item;
	public GameObject bt_confirm;

	public ParticleSystem pt_special;
	public ParticleEmitter pt_reward;
	public ParticleEmitter pt_reward2;
	public ParticleEmitter pt_fail1;
	public ParticleEmitter pt_fail2;

	Transform myTransform;
	bool autoDestroy;

	void Awake()
	{
		myTransform = transform;
	}

	/// <summary>
	/// Closes the last UI through UI_Control, then the reward popup, with a fade when data is still
	/// pending.
	/// </summary>
	public void CloseButton()
	{
		UI_Control.Instance.CloseLastUI();
        CloseRewardUI();
	}

	void CloseRewardUI()
	{
		ItemPopupManager.Instance.DelItemPopup(false);
	}

	void OnEnable()
	{
		StartCoroutine( StartItem() );
	}

	IEnumerator StartItem()
	{
		// Reset to full alpha each time the popup opens.
		GetComponent<UIPanel>().alpha = 1;
		
		ItemPopupData pPopupData = ItemPopupManager.Instance.GetItemPopup();
		// No pending data: hide the popup and stop.
		if(pPopupData == null)
		{
			gameObject.SetActive(false);
			yield break;
		}

		autoDestroy = pPopupData.IsAutoDestroy();
		int eventType = pPopupData.GetEvent();
		int posY = pPopupData.GetPosY();
		// Moves the first child, not this object, to the stored Y.
		myTransform.GetChild(0).localPosition = Vector3.up * posY;

		bt_confirm.SetActive(false);
		// E.g. with 3 rewards, FinishUI runs after 1 + 3×0.2 = 1.6 seconds. With direct opening no
		// timer starts, and the confirm button appears only through FinishReady.
		if(pPopupData.GetDirectOpen() == false)
			StartCoroutine( FinishUI(1 + ((pPopupData.GetRewardCount()) * 0.2f)) );

		//슬롯이 부족하면 여기서 생성해준다.
		int slotCount = set_reward.childCount;
		// Hide every existing slot so slots left over from a larger earlier popup stay hidden.
		for(int i=0 ; i<slotCount ; ++i)
			set_reward.GetChild(i).gameObject.SetActive(false);

		int rewardCount = pPopupData.GetRewardCount();
		for(int i=0 ; i<rewardCount ; ++i)
		{
			// Clone the prefab only when rewards outnumber slots; slotCount grows so that
			// GetChild(i) finds the new slot for this index.
			if(i >= slotCount)
			{
				GameObject itemSlot = NGUITools.AddChild (set_reward.gameObject, item);
				itemSlot.transform.localScale = item.transform.localScale;
				++slotCount;
			}

			Transform c_item = set_reward.GetChild(i);
			// Direct opening reveals all slots at once, with effects only on the last one.
			// Otherwise slots appear 0.2 seconds apart, each with effects.
			if(pPopupData.GetDirectOpen())
			{
				StartCoroutine( ShowItem(c_item, 0, eventType, (i==rewardCount-1)? true : false) );
			}
			else
			{
				StartCoroutine( ShowItem(c_item, i*0.2f, eventType, true) );
			}

			int rewardType = pPopupData.GetRewardType(i);
			int itemCode = pPopupData.GetAssetCode(i);
			string itemCount = pPopupData.GetItemCount(i);
			int itemGrade = RewardManager.Instance.GetGrade(rewardType, itemCode);
			string itemName = RewardManager.Instance.GetName(rewardType, pPopupData.GetAssetCode(i));
			string spriteName = RewardManager.Instance.GetIconName(rewardType, itemCode);

			c_item.localPosition = GameManager.Instance.SetIconArrayPosXY(rewardCount, 5, i, 130, 170);

			Transform icon = c_item.GetChild(0);
			icon.GetChild(0).GetComponent<UISprite>().spriteName = spriteName;

			// A negative event grays the frame; otherwise a grade above 3 gives gold and any other
			// grade light blue.
			if(eventType < 0)
			{
				c_item.GetChild(2).GetComponent<UISprite>().color = Color.gray;
			}
			else if(itemGrade > 3)
			{
				c_item.GetChild(2).GetComponent<UISprite>().color = new Color(1,0.8f,0);
			}
			else
			{
				c_item.GetChild(2).GetComponent<UISprite>().color = new Color(0.38f,0.77f,1);
			}

			UISprite outLine = icon.GetChild(4).GetComponent<UISprite>();
			// Only equipment gets an outline sprite, named after the icon plus _ol and tinted by
			// the equipment's rarity; for other types it is cleared.
			if(rewardType != (int)eRewardType.REWARD_TYPE_EQUIP)
			{
				outLine.spriteName = string.Empty;
			}
			else
			{
				outLine.spriteName = spriteName + "_ol";
				outLine.color = GameManager.Instance.SetGradeColorEquip(AssetManager.Instance.EquipList.FindCode(itemCode)._rarity);
			}

			icon.GetChild(1).GetComponent<UILabel>().text = itemCount;
			icon.GetChild(2).GetComponent<UILabel>().text = itemName;
			// The grade picks the sprite, e.g. grade 4 uses star_circle_4.
			icon.GetChild(3).GetComponent<UISprite>().spriteName = "star_circle_" + itemGrade;

			// Fills one slot per frame.
			yield return null;
		}
	}

	/// <summary>
	/// Hides the slot's first two children and waits the delay. Any nonzero event adds 0.5 seconds
	/// to that delay and plays pt_special at the slot when effects are on. The slot and its icon
	/// are then shown; with effects on, reward particles are emitted for non-negative events and
	/// fail particles for negative ones.
	/// </summary>
	IEnumerator ShowItem(Transform _item, float _delay, int _eventType, bool _efOn)
	{
		_item.GetChild(0).gameObject.SetActive(false);
		_item.GetChild(1).gameObject.SetActive(false);

		if(_eventType != 0)
		{
			_delay += 0.5f;
			if(_efOn)
			{
				pt_special.transform.position = _item.position;
				pt_special.Play();
			}
		}

		if(_delay > 0)
			yield return new WaitForSeconds(_delay);
		_item.gameObject.SetActive(true);

		// With effects, the reveal waits 0.2 seconds; without them, child 2's scale is set to one
		// at once.
		if(_efOn)
		{
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			_item.GetChild(2).localScale = Vector3.one;
		}

		_item.GetChild(0).gameObject.SetActive(true);
		_item.GetChild(0).GetChild(0).gameObject.SetActive(true);

		if (_eventType >= 0)
		{
			if(_efOn)
			{
				_item.GetChild(1).gameObject.SetActive(true);
				pt_reward.transform.position = _item.position;
				pt_reward2.transform.position = _item.position;
				pt_reward.Emit();
				pt_reward2.Emit();
			}
		}
		else
		{
			if(_efOn)
			{
				pt_fail1.transform.position = _item.position;
				pt_fail2.transform.position = _item.position;
				pt_fail1.Emit();
				pt_fail2.Emit();
			}
		}
	}

	public void FinishReady()
	{
		//아이템 출력이 완료되면 확인 버튼을 출력
		bt_confirm.SetActive(true);
	}

	IEnumerator FinishUI(float _delay)
	{
		yield return new WaitForSeconds(_delay);

		//아이템 출력이 완료되면 자동으로 닫힘
		if(autoDestroy == false)
		{
			bt_confirm.SetActive(true);
		}
		else
		{
			CloseRewardUI();
		}
	}
}
