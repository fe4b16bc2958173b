/*
 * Holds the data for a reward popup and the singleton that shows it. ItemPopupData collects up to
 * 16 reward entries plus display options. NewItemPopup stores one instance as the pending data and
 * passes the popup object built in Awake to GameManager. UIPopupToastReward reads that data back
 * through GetItemPopup when it is enabled. DelItemPopup and DeleteAllItemPopup clear the data and
 * hide the popup, so only one popup's data is held at a time.
 */
using UnityEngine;
using EvvafenStd;

namespace TalvoLio
{
	/// <summary>
	/// One reward entry: a type, an asset code and a count held as text.
	/// </summary>
	public struct stRewardItemData
	{
		public int m_Type;
		public int m_Code;
		public string m_Count;

		public stRewardItemData(int _type, int _code, string _count)
		{
			m_Type = _type;
			m_Code = _code;
			m_Count = _count;
		}
	}

	/// <summary>
	/// Options and reward list for one popup. The default constructor gives an auto-destroying
	/// popup at Y 0 with event 0, not opened directly, and with no rewards.
	/// </summary>
	public class ItemPopupData
	{
		public enum ePopupEvent { NONE = 0 }

		public bool m_bAutoDestroy;
		public int m_posY;
		public int m_event;
		public bool m_directOpen;
		public System.Collections.Generic.List<stRewardItemData> m_ltRewardItem;

		public ItemPopupData()
		{
			m_bAutoDestroy = true;
			m_posY = 0;
			m_event = 0;
			m_directOpen = false;
			m_ltRewardItem = new System.Collections.Generic.List<stRewardItemData>();
		}

		/// <summary>
		/// Copies the options and rebuilds the reward list through AddItem, so the copy has its own
		/// list and keeps at most the first 16 entries.
		/// </summary>
		public ItemPopupData(ItemPopupData pCopyData)
		{
			m_bAutoDestroy = pCopyData.m_bAutoDestroy;
			m_posY = pCopyData.m_posY;
			m_event = pCopyData.m_event;
			m_directOpen = pCopyData.m_directOpen;
			m_ltRewardItem = new System.Collections.Generic.List<stRewardItemData>();

			foreach (stRewardItemData data in pCopyData.m_ltRewardItem)
			{
				this.AddItem(data.m_Type, data.m_Code, data.m_Count);
			}
		}

		/// <summary>
		/// Builds a popup holding a single reward, with the integer count turned into text.
		/// </summary>
		public ItemPopupData(bool _directOpen,
									bool _autoDestroy,
									int _posY,
									int _event,
									GameObject _obj,
									int _rewardType,
									int _assetCode,
									int _itemCount)
		{
			m_bAutoDestroy = _autoDestroy;
			m_posY = _posY;
			m_event = _event;
			m_directOpen = _directOpen;

			m_ltRewardItem = new System.Collections.Generic.List<stRewardItemData>();

			stRewardItemData aa = new stRewardItemData(_rewardType, _assetCode, _itemCount.ToString());
			m_ltRewardItem.Add( aa );
		}


		public int GetRewardCount() { return m_ltRewardItem.Count; }
		public bool IsAutoDestroy() { return m_bAutoDestroy; }
		public int GetPosY() { return m_posY; }
		public int GetEvent() { return m_event; }
		public bool GetDirectOpen() { return m_directOpen; }

		/// <summary>
		/// Each indexed getter returns a default (0, or an empty string for the count) for an index
		/// outside the list instead of throwing.
		/// </summary>
		public int GetRewardType(int _index)
		{
			if( _index < 0 || _index >= m_ltRewardItem.Count)
				return 0;
			return m_ltRewardItem[_index].m_Type;
		}
		public int GetAssetCode(int _index)
		{
			if( _index < 0 || _index >= m_ltRewardItem.Count)
				return 0;
			return m_ltRewardItem[_index].m_Code;
		}
		public string GetItemCount(int _index)
		{
			if( _index < 0 || _index >= m_ltRewardItem.Count)
				return string.Empty;
			return m_ltRewardItem[_index].m_Count;
		}

		public void SetDirectOpen(bool _set) { m_directOpen = _set; }
		public void SetAutoDestroy(bool _set) { m_bAutoDestroy = _set; }
		/// <summary>
		/// Also records the value as the manager's last Y, so this call reaches the singleton and
		/// creates it if none exists yet.
		/// </summary>
		public void SetPosY(int _value)
		{
			m_posY = _value;
			ItemPopupManager.Instance.SetLastPosY(_value);
		}
		public void SetEvent(int _index) { m_event = _index; }

		/// <summary>
		/// Returns false once 16 entries are held, e.g. a 17th call adds nothing.
		/// </summary>
		public bool AddItem(int _rewardType, int _assetCode, string _itemCount)
		{
			if(m_ltRewardItem.Count >= 16 )
				return false;

			stRewardItemData aa = new stRewardItemData(_rewardType, _assetCode, _itemCount);
			m_ltRewardItem.Add(aa);
			return true;
		}
	}

	/// <summary>
	/// Scene singleton holding the pending popup data and the one reward popup object.
	/// </summary>
	public class ItemPopupManager : MonoBehaviour
	{
		//Item 획득시 팝업창 출력을 위함.

		ItemPopupData popupData = null;
		/// <summary>
		/// Reward popup instance created in Awake under the object tagged pack_ui and reused for
		/// every popup.
		/// </summary>
		GameObject m_objRewardPopup;


		private static ItemPopupManager s_instance = null;
		/// <summary>
		/// Returns the cached instance; otherwise the first one found in the scene; otherwise a new
		/// GameObject named PopupManager with this component added, whose Awake then builds the
		/// popup object.
		/// </summary>
		public static ItemPopupManager Instance
		{
			get
			{
				if ( null == s_instance)
				{
					//씬내에서 ItemPopupManager Component 검색
					s_instance = UnityEngine.Object.FindObjectOfType(typeof(ItemPopupManager)) as ItemPopupManager;
					//만약 없다면 GameObject를 생성해서 스크립트 추가
					if(s_instance == null)
					{
						var ItemPopupManager = new GameObject("PopupManager");
						s_instance = ItemPopupManager.AddComponent(typeof(ItemPopupManager)) as ItemPopupManager;
					}
				}

				return s_instance;
			}
		}

		void Awake()
		{
			GameObject pack_ui = GameObject.FindWithTag("pack_ui");
			// Loads the prefab at UI/set_popup_toast_reward from Resources and instantiates it as
			// a child of pack_ui.
			m_objRewardPopup = NGUITools.AddChild(pack_ui, Resources.Load("UI/set_popup_toast_reward") as GameObject);
		}

		//팝업창 마다 저장된 Y값을 설정하기 위함
		int lastPosY = 0;
		public void SetLastPosY(int _value) { lastPosY = _value; }
		public int GetLastPosY() { return lastPosY; }

		/// <summary>
		/// Returns the pending data itself, not a copy, so a caller's changes affect the popup
		/// being shown.
		/// </summary>
		public ItemPopupData GetItemPopup()
		{
			//보류중인 팝업이 없을시 null를 리턴
			if(popupData == null) return null;

			//보류중인 팝업이 존재할시 정보 리턴
			return popupData as ItemPopupData;
		}

		public bool IsExistPopupData()
		{
			//보류증인 팝업이 없을시 false, 존재시 true
			return popupData == null ? false : true;
		}

		public void NewItemPopup(ItemPopupData pNewPopup)
		{
			//아이템 획득시 팝업 생성 및  활성화

			//팝업이 출력중인지 검사 출력중인 팝업이 있으면 Disable
			if(m_objRewardPopup.gameObject.activeInHierarchy == true)
			{
				// Hidden at once, with no fade, and its data cleared before the new data replaces
				// it.
				DelItemPopup(true);
			}

			//아이템 획득시 팝업 출력
			popupData = pNewPopup;
			
			
			// The item sound plays only when an object tagged sound exists.
			GameObject obj = GameObject.FindWithTag("sound");
			if(obj != null)
				obj.GetComponent<Sound_manager>().GetItem();

			StartCoroutine( GameManager.Instance.InitActiveGameObject(m_objRewardPopup) );
		}

		/// <summary>
		/// Forwards to the popup's UIPopupToastReward, which shows its confirm button.
		/// </summary>
		public void FinishReady()
		{
			if(m_objRewardPopup != null)
				m_objRewardPopup.GetComponent<UIPopupToastReward>().FinishReady();
		}

		/// <summary>
		/// With no pending data the popup is just hidden. Otherwise the data is cleared and the
		/// popup either fades out through GameManager.PanelFadeOut (_direct false) or is hidden at
		/// once (_direct true).
		/// </summary>
		public void DelItemPopup(bool _direct)
		{
			//팝업창 Disable

			//현재 보류중인 팝업의 정보가 없을시 리턴 팝업창 Disable
			if(popupData == null)
			{
				m_objRewardPopup.SetActive(false);
				return ;
			}

			//보류중인 팝업의 정보가 있을시 데이터 삭제(null), 팝업창 Disable
			popupData = null;
			if(_direct == false)
			{
				GameManager.Instance.PanelFadeOut( m_objRewardPopup.GetComponent<UIPanel>() );
			}
			else
			{
				m_objRewardPopup.SetActive(false);
			}
		}

		/// <summary>
		/// Unlike DelItemPopup, leaves the popup as it is when no data is pending, and reports
		/// whether anything was cleared.
		/// </summary>
		public bool DeleteAllItemPopup()
		{
			if (popupData == null)
				return false;

			popupData = null;
			m_objRewardPopup.SetActive(false);
			return true;
		}

	}
}
