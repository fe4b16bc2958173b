/*
 * A recycling scroll list. A fixed pool is made, sized to the visible rows plus a buffer, and laid
 * out one cellHeight apart. InitTableView copies the data and binds pool rows to the first data
 * indices, and the target object fills each row through its RefreshItem message. As rows scroll
 * out of view, ItemIsInvisible moves them one whole pool height up or down and rebinds them to the
 * data index poolSize away. dataTracker maps each bound data index to its pool slot. Clicks reach
 * the target as SetCurrentButton followed by ButtonClickObject_N.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfiniteListPopulator : MonoBehaviour
{
	public float cellHeight=94f;

	public  Transform itemPrefab;
	

	public UIScrollView draggablePanel;

	private Transform grid;

	public bool enableLog=true;

	/// <summary>
	/// CreatPool replaces this value from the panel height.
	/// </summary>
	private int poolSize = 6;

	private List<Transform> itemsPool = new List<Transform>();

	private int startIndex = 0;

	private int extraBuffer = 5;
	
	/// <summary>
	/// Keys are bound data indices and values are pool slots (itemNumber).
	/// </summary>
	private Hashtable dataTracker = new Hashtable();
	private List<int> dataList=new List<int>();

	private GameObject targetObj;

	private int maxDataCount=0;

	private bool isUpdatingList = false;

	//--------------------------------------------------------
	public delegate void InfiniteItemIsClicked (int itemDataIndex);

	public void MinusData (int _dataIndex)
	{
		// _dataIndex is a position in the list; the first entry with that value is removed, and
		// the list is rebound from the top.
		int _myData=dataList[_dataIndex];
		
		dataList.Remove(_myData);
		InitTableView(dataList,0);
	}
	//--------------------------------------------------------

	void Awake() 
	{
		draggablePanel = GetComponent<UIScrollView>();
		// The first child is the grid that all pooled rows are parented to.
		grid = transform.GetChild(0);

		// draggablePanel must be set before CreatPool reads its clip region.
		CreatPool();
	}

	public void InitNew(List<int> _dataList,GameObject _targetObj)
	{
		targetObj=_targetObj;

		InitTableView(_dataList,0);
	}

	void PopulateListItemWithIndex(Transform item, int _dataIndex)
	{
		ActionParam _activeParam=new ActionParam();
		
		_activeParam["item"]=item;
		_activeParam["dataIndex"]=_dataIndex;
		
		// Rows are only refreshed while the target is active in the hierarchy.
		if(targetObj.activeInHierarchy)
		{
			targetObj.SendMessage("RefreshItem", _activeParam);
		}
	}

	public void InitTableView(List<int> _dataList,int _startIndex)
	{
		InitTableViewImp(_dataList,_startIndex);
	}

	private void InitTableViewImp(List<int> inDataList, int inStartIndex)
	{
		RefreshPool();

		startIndex = inStartIndex;
		dataTracker.Clear();

		// The list is copied, so later changes to the caller's list do not reach the rows.
		dataList=new List<int>(inDataList);
		maxDataCount=dataList.Count;

		int _poolIndex=0;

		// Binding stops at the pool size or the data count: 20 entries with a pool of 10 bind data
		// 0 to 9.
		for(int i=0; i<dataList.Count; ++i)
		{
			Transform item=GetItemFromPool(_poolIndex);
			if(item!=null)
			{
				InitListItemWithIndex(item, i, _poolIndex);
				_poolIndex++;
			}
			else
			{
				break;
			}
		}

		StartCoroutine(ResetList());
	}

	public IEnumerator ResetList()
	{
		// Waiting one frame lets the rows enabled this frame settle before the scroll view resets.
		yield return null;
		
		draggablePanel.ResetPosition ();
	}

	public IEnumerator UpdateList()
	{
		yield return null;
		
		draggablePanel.UpdatePosition ();
	}

	private void InitListItemWithIndex(Transform item, int dataIndex, int poolIndex)
	{
		item.GetComponent<InfiniteItemBehavior>().SetItemDataIndex (dataIndex);
		item.GetComponent<InfiniteItemBehavior>().listPopulator = this;
		item.GetComponent<InfiniteItemBehavior>().panel = draggablePanel.panel;
		item.name = "item" + dataIndex;

		PopulateListItemWithIndex (item, dataIndex);

		// itemsPool[poolIndex] is the same transform as item, so this records data index to pool
		// slot.
		dataTracker.Add(itemsPool[poolIndex].GetComponent<InfiniteItemBehavior>().GetItemDataIndex(), itemsPool[poolIndex].GetComponent<InfiniteItemBehavior>().itemNumber);
	}

	//------------------------------------------------------

	private void PrepareListItemWithIndex(Transform item, int newIndex, int oldIndex)
	{
		if(newIndex < oldIndex)
		{
			// Rows jump by a whole pool height: with cellHeight 94 and a pool of 10, that is 940
			// units up when rebinding to a lower index.
			item.localPosition += new Vector3(0f, poolSize * cellHeight, 0f);
		}
		else
		{
			item.localPosition -= new Vector3(0f, poolSize * cellHeight, 0f);
		}

		item.GetComponent<InfiniteItemBehavior>().SetItemDataIndex (newIndex);
		item.name = "item" + newIndex;

		PopulateListItemWithIndex (item, newIndex);

		// The slot moves from the old key to the new one.
		dataTracker.Add (newIndex, dataTracker[oldIndex]);
		dataTracker.Remove (oldIndex);
	}

	public IEnumerator ItemIsInvisible (int itemNumber)
	{
		if (isUpdatingList) {
			yield return null;
		}

		isUpdatingList = true;

		// When there are no more entries than pool rows, every entry already has its own row, so
		// nothing is recycled.
		if (dataList.Count > poolSize) {
			Transform item = itemsPool [itemNumber];

			// Get item data index
			int itemDataIndex = 0;
			itemDataIndex = item.GetComponent<InfiniteItemBehavior>().GetItemDataIndex();

			int indexToCheck = 0;
			InfiniteItemBehavior infItem = null;

			// Check to see if current visible data index is visible - CHECK BEFORE
			if (dataTracker.ContainsKey (itemDataIndex + 1)){
				infItem = itemsPool[(int)dataTracker[(itemDataIndex + 1)]].GetComponent<InfiniteItemBehavior>();

				if(infItem != null && infItem.verifyVisibility())
				{
					// If is visible check for invisible item at the top
					indexToCheck = itemDataIndex - extraBuffer / 2;

					// Check to see if data index exists
					if (dataTracker.ContainsKey (indexToCheck)){
						for(int i = indexToCheck; i >= 0; i--)
						{
							if (dataTracker.ContainsKey (i)){
								infItem = itemsPool[(int)dataTracker[i]].GetComponent<InfiniteItemBehavior>();

								// Check to see if the item is visible - If not then populate it
								if(infItem != null && !infItem.verifyVisibility())
								{
									item = itemsPool [(int)dataTracker [i]];

									//Check bounds
									if((i + poolSize < maxDataCount) && (i > -1))
									{
										PrepareListItemWithIndex(item, i + poolSize, i);
									}
								}
							}
							else {
								break; // If there is no data index then we stop
							}
						}
					}
				}
			}

			// Check to see if current visible data index is visible - CHECK AFTER
			if (dataTracker.ContainsKey (itemDataIndex - 1)){
				infItem = itemsPool[(int)dataTracker[(itemDataIndex - 1)]].GetComponent<InfiniteItemBehavior>();
				
				if(infItem != null && infItem.verifyVisibility())
				{
					// If is visible check for invisible item at the bottom
					indexToCheck = itemDataIndex + extraBuffer / 2;
					
					// Check to see if data index exists
					if (dataTracker.ContainsKey (indexToCheck)){
						for(int i = indexToCheck; i < maxDataCount; i++)
						{
							if (dataTracker.ContainsKey (i)){
								infItem = itemsPool[(int)dataTracker[i]].GetComponent<InfiniteItemBehavior>();
								
								// Check to see if the item is visible - If not then populate it
								if(infItem != null && !infItem.verifyVisibility())
								{
									item = itemsPool [(int)dataTracker [i]];

									//Check bounds
									if((i - poolSize > -1) && (i < maxDataCount))
									{
										PrepareListItemWithIndex(item, i - poolSize, i);
									}
								}
							}
							else {
								break; // If there is no data index then we stop
							}
						}
					}
				}
			}
		}

		isUpdatingList = false;
	}

	public void itemClicked(Transform _clickObj, int btnId, int itemDataIndex)
	{
		if(enableLog)
		{
			Debug.Log("Clicked item " + itemDataIndex);
		}

		ActionParam _activeParam=new ActionParam();
		
		_activeParam["item"]=_clickObj;
		_activeParam["dataIndex"]=itemDataIndex;

		// Only SetCurrentButton may go without a receiver; ButtonClickObject_N uses the default
		// SendMessage options.
		targetObj.SendMessage("SetCurrentButton",_activeParam, SendMessageOptions.DontRequireReceiver);

		string _value="ButtonClickObject_"+btnId;
		targetObj.SendMessage(_value,itemDataIndex);
	}

	private Transform GetItemFromPool (int i)
	{
		// Slots outside the pool return null, which ends the binding loop in InitTableViewImp.
		if(i>=0 && i<poolSize)
		{
			itemsPool [i].gameObject.SetActive (true);
			return itemsPool [i];
		}
		else{
			return null;
		}
	}

	//------------------------------------------------------


	private void CreatPool ()
	{
		// A clip height of 470 with cellHeight 94 gives 5 rows plus the buffer of 5, so 10.
		poolSize = (int)(draggablePanel.panel.baseClipRegion.w / cellHeight)+extraBuffer;

		if (enableLog) {
			Debug.Log ("REFRESH POOL SIZE:::" + poolSize);
		}

		for (int i=0; i< poolSize; ++i)	{
			Transform item = Instantiate (itemPrefab) as Transform;
			item.gameObject.SetActive (false);
			item.GetComponent<InfiniteItemBehavior> ().itemNumber = i;
			item.name = "item" + i;
			item.parent = grid;

			itemsPool.Add (item);
			// Row i is centred at -(cellHeight/2 + i*cellHeight): row 0 at -47 and row 1 at -141.
			item.localPosition = new Vector3 (0f, -(cellHeight / 2f + i * cellHeight), 0f);
		}
	}

	private void RefreshPool ()
	{
		// Every row goes back to its starting slot hidden; only the rows that get bound are
		// enabled again.
		for (int i=0; i< itemsPool.Count; ++i)	{
			Transform item = itemsPool[i];
			item.gameObject.SetActive (false);
			item.localPosition = new Vector3 (0f, -(cellHeight / 2f + i * cellHeight), 0f);
		}
	}


}
