/*
 * Shows three equipped map slots and a 25-slot map inventory, backed by the MapManager found
 * through the data_map tag, and lets the player view, equip and upgrade items. Clicking an
 * inventory item turns on equip mode with that item selected. Clicking an equipped slot then
 * equips the item there, or, outside equip mode, opens the detail popup. equipMode, selectItem,
 * selectSlot and isEquip carry the selection between clicks and into Upgrade. After opening,
 * Update widens the scroll panel's clip each frame.
 */
using UnityEngine;

public class MapList : MonoBehaviour 
{
	public GameObject scrollViewVertical;
	public UIPanel scrollViewScroll;
	public GameObject bt_item;
	public GameObject bt_smallItem;
	public Transform pop_detail;
	public GameObject select_arrow;
	public TweenWidth tween_scroll;

	MapManager script_mapData;

	float clipingX = -300;
	bool is_open_ui;
	
	bool equipMode;
	bool isEquip;
	short selectSlot;
	int selectItem;

	/// <summary>
	/// Only the first three entries are filled.
	/// </summary>
	Transform[] c_item = new Transform[90];
	Transform[] c_item_small = new Transform[25];

	// Use this for initialization
	void Awake () 
	{
		// Gives MapManager this view so it can ask for redraws after changes.
		script_mapData = GameObject.FindWithTag ("data_map").GetComponent<MapManager>();		
		script_mapData.SetUI(transform);
		
		GameObject parent1 = scrollViewScroll.gameObject;
		for(int i=0;i<3; i++)
		{
			GameObject clone = NGUITools.AddChild(parent1, bt_item);
			c_item[i] = clone.transform;
			// Equipped slots sit at x -200, 0 and 200.
			c_item[i].localPosition = new Vector3(i*200-200, 0, 0);
			EventDelegate.Add(c_item[i].GetComponent<UIButton>().onClick, SendMessageClick_order);
		}		

		for(int i = 0; i<25; i++)
		{
			GameObject clone = NGUITools.AddChild(scrollViewVertical, bt_smallItem);
			c_item_small[i] = clone.transform;
			// Inventory rows step down by 84 from y 164, so row 24 sits at -1852.
			c_item_small[i].localPosition = new Vector3(0, -i*84+164, 0);
			EventDelegate.Add(c_item_small[i].GetComponent<UIButton>().onClick, SendMessageClick_item);
		}
		is_open_ui = false;
	}

	public void StartUI()
	{
		UI_Control.Instance.StartUI( eGUISetID.MyMap );
	}
	
	public void CloseUI()
	{
		UI_Control.Instance.CloseUI( eGUISetID.MyMap );
	}
	
	void OnStartMapUI()
	{
		OpenMapUI();
	}
	
	void OnCloseMapUI()
	{
		is_open_ui = false;
	}

	void OpenMapUI()
	{
		// Repeated start calls while open do nothing; OnCloseMapUI clears the flag.
		if(is_open_ui) return;
		// Restarting at -500 with the clip width set to 1 makes Update widen the panel from
		// scratch, after a short pause while the value is still below 1.
		clipingX = -500;

		scrollViewScroll.SetRect(0,0,1,260);

		// EquipModeOn toggles, so this turns equip mode off.
		if (equipMode) EquipModeOn();

		ShowMapOrder();			// 장착된 타입
		ShowMapItem();			// 인벤부분
		((Transform)transform.GetChild(0)).GetComponent<GUISetTweenRotation>().TweenStart(true, 0);

		tween_scroll.ResetToBeginning();
		tween_scroll.PlayForward();
		is_open_ui = true;
	}

	/// <summary>
	/// Finds which equipped slot sent the click. In equip mode it equips the selected inventory
	/// item there and then toggles equip mode off; otherwise it shows that slot's details.
	/// </summary>
	void SendMessageClick_order()
	{
		Transform temp = UIButton.current.transform;
		for(short i = 0; i<3; i++)
		{
			if(temp == c_item[i])
			{
				isEquip = true;
				selectSlot = i;
				if(equipMode)
				{
					script_mapData.EquipMap(selectItem, i);
					ShowMapOrder();
					EquipModeOn();
				}
				else
				{
					ShowItemInfo(true, selectSlot);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Every row except the clicked one moves back to x 0. Outside equip mode, the clicked row
	/// becomes selectItem and is nudged to x -0.1 before equip mode turns on. Inside equip mode,
	/// the click just toggles the mode off, which resets every row.
	/// </summary>
	void SendMessageClick_item()
	{
		Transform temp2 = UIButton.current.transform;
		for(short i = 0; i<25; i++)
		{						
			if(temp2 == c_item_small[i])
			{
				if(!equipMode)
				{
					selectItem = i;
					Vector3 vec = c_item_small[i].position;
					vec.x = -0.1f;
					c_item_small[i].position = vec;
				}
				EquipModeOn();
			}
			else
			{
				Vector3 vec = c_item_small[i].position;
				vec.x = 0f;
				c_item_small[i].position = vec;
			}
		}
	}
	
	/// <summary>
	/// An empty equipped slot stops here with no popup. Inventory slots open the popup even when
	/// SetInvenItem finds nothing.
	/// </summary>
	public void ShowItemInfo(bool _isEquip, short _slot) 
	{
		isEquip = _isEquip;
		selectSlot = _slot;

		if(isEquip)
		{	
			bool success = script_mapData.SetEquipItem(selectSlot);
			if(!success) return;
			script_mapData.SetEquipItem(selectSlot);
		}
		else
		{
			script_mapData.SetInvenItem(selectSlot);
		}
		
		PopDetailOn();
		((Transform)transform.GetChild(0)).GetComponent<GUISetTweenRotation>().TweenStart(false, 0);
	}

	
	
	string IconSprName(int _index)
	{
		return "mapicon" + script_mapData.itemIndex.ToString();
	}

	/// <summary>
	/// Reads the item name and index that the preceding SetEquipItem or SetInvenItem call stored on
	/// MapManager.
	/// </summary>
	void PopDetailOn()
	{
		if(equipMode) EquipModeOn();
		pop_detail.GetComponent<GUISetTweenRotation>().TweenStart(true, 0);
		
		UISprite sprite = pop_detail.FindChild("img_item").GetComponent<UISprite>();
		pop_detail.FindChild("txt_title").GetComponent<UILabel>().text = script_mapData.itemName;
		sprite.spriteName = IconSprName(script_mapData.itemIndex);
	}

	void PopDetailOff()
	{
		((Transform)transform.GetChild(0)).GetComponent<GUISetTweenRotation>().TweenStart(true, 0);
		pop_detail.GetComponent<GUISetTweenRotation>().TweenStart(false, 0);		
	}

	/// <summary>
	/// Upgrades the slot last chosen through ShowItemInfo or a click, then follows the item to its
	/// slot after the re-sort and reloads its details into MapManager.
	/// </summary>
	public void Upgrade()
	{
		selectSlot = script_mapData.Upgrade(isEquip, selectSlot);
		if(isEquip)
		{
			script_mapData.SetEquipItem(selectSlot);
		}
		else
		{
			script_mapData.SetInvenItem(selectSlot);
		}
	}

	/// <summary>
	/// Toggles equip mode. Turning it off also resets every inventory row's x to 0 and hides the
	/// arrow.
	/// </summary>
	public void EquipModeOn()
	{		
		if(!equipMode)
		{
			equipMode = true;
			select_arrow.SetActive(true);
		}
		else
		{
			for(int i = 0; i<25; i++)
			{
				Vector3 vec = c_item_small[i].position;
				vec.x = 0f;
				c_item_small[i].position = vec;
			}
			
			equipMode = false;
			select_arrow.SetActive(false);
		}
	}
	
	public void ShowMapOrder()		//2
	{
		for(short i = 0; i<3; i++)
		{
		}
	}
	
	public void ShowMapItem()		// 3
	{
		for(short i = 0; i<25;i++)
		{
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Widens the clip by 2500 per second until it reaches 760, applying it only once it is
		// above 1. Starting from -500, that takes about half a second.
		if(clipingX <760f)
		{
			clipingX += Time.deltaTime * 2500f;
			if(clipingX >1f)
			{
				scrollViewScroll.SetRect(0,0,clipingX,260);
			}
		}
	}
}
