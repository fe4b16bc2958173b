/*
 * Holds the three equipped map values and the 25 inventory values, persisted through PlayerPrefsX.
 * It decodes a selected value into an index, a grade and a localized name for MapList to display.
 * Every change goes through SaveStat, which stores both arrays and re-sorts the inventory so
 * filled slots come first.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {
	/// <summary>
	/// Set by SetEquipItem and SetInvenItem for the popup to read.
	/// </summary>
	public short itemIndex;
	public short itemGrade;
	public string itemName = string.Empty;

	MapList script_mapUI;

	int[]	maporder = new int[3];
	int[]	mapItem = new int[25];

	void Start()
	{
		maporder = PlayerPrefsX.GetIntArray("map");
		mapItem = PlayerPrefsX.GetIntArray("mapItem");
		ArrayMapOrder();
	}

	public void SetUI(Transform _obj)
	{
		script_mapUI = _obj.GetComponent<MapList>();
	}

	public void ArrayMapOrder()					// inventory order
	{
		// Descending order pushes zero (empty) slots to the end, so FindEmptySlot finds the first
		// gap after the items.
		System.Array.Sort(mapItem);
		System.Array.Reverse(mapItem);
	}

	public void EquipMap(int _fromSlot, int _toSlot)
	{
		// Swaps the values: the previously equipped value returns to the inventory slot, or the
		// slot becomes empty when nothing was equipped.
		int temp = maporder[_toSlot];
		maporder[_toSlot] = mapItem[_fromSlot];
		
		if(temp > 0) mapItem[_fromSlot] = temp;
		else mapItem[_fromSlot] = 0;
		
		SaveStat();
		script_mapUI.ShowMapItem();
	}	

	public int FindEmptySlot()
	{
		for(int i = 0; i<25; i++)
		{
			if(mapItem[i]==0) return i;
		}
		return -1;
	}

	public void UnEquipMap(int _slot)
	{
		int temp = FindEmptySlot();
		if(temp!= -1)
		{
			mapItem[temp] = maporder[_slot];
			maporder[_slot] = 0;
			SaveStat();
		}
		script_mapUI.ShowMapItem();
	}

	void SaveStat()
	{
		// The arrays are saved before the re-sort, so the stored inventory may be unsorted; Start
		// sorts it again after loading.
		Debug.Log("save");
		PlayerPrefsX.SetIntArray("map", maporder);
		PlayerPrefsX.SetIntArray("mapItem", mapItem);
		ArrayMapOrder();
	}

	public short Upgrade(bool _isEquip, short _selectSlot)
	{		
		int value = 0;
		if(_isEquip)
		{
			maporder[_selectSlot] += 10000;
			script_mapUI.ShowMapOrder();
		}
		else
		{
			value = mapItem[_selectSlot] += 10000;
			script_mapUI.ShowMapItem();
		}
		
		SaveStat();
		// The re-sort may move the upgraded inventory item, so its new slot is returned.
		return _isEquip ? _selectSlot : (short)System.Array.IndexOf(mapItem, value);
	}	
	
	private void SetItem(int _value)
	{		
		// The lowest three digits are the index and the thousands digit is the grade, so 23045
		// gives index 45 and grade 3.
		itemIndex = (short)(_value % 1000);
		itemGrade = (short)( (_value /1000) % 10 );
	}

	public void ShowItemInfo(short _slot)
	{
		script_mapUI.ShowItemInfo(false, _slot);
	}



	public bool SetEquipItem(int _itemSlot)
	{
		bool rtn = false;
		int tempValue = maporder[_itemSlot];
		// A value of 0 or less counts as empty and leaves the previous item fields untouched.
		if(tempValue>0)
		{
			SetItem(tempValue);
			itemName = Localization.Get("map_name" + itemIndex.ToString());
			rtn = true;
		}
		return rtn;
	}	

	public bool SetInvenItem(int _itemSlot)
	{
		bool rtn = false;

		int tempValue = 0;
		// Out-of-range slots are treated as empty.
		if ( _itemSlot >= 0 && _itemSlot < mapItem.Length ) {
			tempValue = mapItem[_itemSlot];
		}

		if(tempValue > 0)
		{
			SetItem(tempValue);
			itemName = Localization.Get("map_name" + itemIndex.ToString());
			rtn = true;
		}
		return rtn;
	}
}
