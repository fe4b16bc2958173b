/*
 * Keeps the player's equipment inventory as five sorted lists, one per slot type code 11 to 15.
 * Each list holds 16 items per unlocked page, and pages are unlocked through option flags held by
 * GuildManager. Lists are stored per slot as JSON in player prefs through Crypto and read back
 * through AddItem. Server rows arrive through LoadNetData, which merges them by equip id and
 * rewrites local storage. Every add goes through SetAddItem, which aligns the slot type, equips
 * the item on its knight through KnightManager and re-sorts the list. Saves write prefs first,
 * then send packet 4005 for nonzero save types.
 */
using System;
using System.Collections.Generic;
using GameAsset;
using PrinoNia;
using EvvafenStd;
using LitJson;
using Newtonsoft.Json;
using PacketModel;
using UnityEngine;

namespace TalvoLio
{
	public class InvenManager : Singleton<InvenManager>
	{
		public enum SLOT_TYPE { Head = defEquipSlotType.Costume1, Body, Glass, Pet, Wing }
		public enum ARRAY_SLOT_TYPE { Head = defEquipIndex.Head, Body, Glass, Pet, Wing, Max }

		/// <summary>
		/// Last key returned by GuildManager.GenerateIdKey through GenerateItemIndex;
		/// SetDefaultData resets it to 0.
		/// </summary>
		public long equipGenId
		{
			get;
			protected set;
		}

		/// <summary>
		/// True once lists have been loaded or saved, and while true LoadAllData returns 0 without
		/// reading. ClearData resets it so the next LoadAllData reads prefs again.
		/// </summary>
		public bool bLoadData
		{
			get;
			protected set;
		}

		public BetterList<HiEquipItemData> headList
		{
			get;
			private set;
		}

		public BetterList<HiEquipItemData> bodyList
		{
			get;
			private set;
		}

		public BetterList<HiEquipItemData> accessoryList
		{
			get;
			private set;
		}

		public BetterList<HiEquipItemData> wingList
		{
			get;
			private set;
		}

		public BetterList<HiEquipItemData> petList
		{
			get;
			private set;
		}

		public int max_slot
		{
			get;
			private set;
		}

		/// <summary>
		/// Capacity per list, read by GetItemMax with index 0 head, 1 body, 2 accessory, 3 pet, 4
		/// wing. UpdateItemMax sets each entry to unlocked pages times 16.
		/// </summary>
		public int[] itemMax
		{
			get;
			private set;
		}

		/// <summary>
		/// Lists start empty, and capacities come from the option flags GuildManager holds at
		/// construction, so GuildManager is queried when this singleton is first created.
		/// </summary>
		public InvenManager()
		{
			this.equipGenId = 0L;
			this.bLoadData = false;
			this.headList = new BetterList<HiEquipItemData>();
			this.bodyList = new BetterList<HiEquipItemData>();
			this.accessoryList = new BetterList<HiEquipItemData>();
			this.wingList = new BetterList<HiEquipItemData>();
			this.petList = new BetterList<HiEquipItemData>();
			this.max_slot = 200;
			this.itemMax = new int[5];
			this.UpdateItemMax();
		}

		/// <summary>
		/// Maps slot types 11 to 15 to their prefs key; any other value yields an empty string,
		/// which LoadData and SaveData treat as failure.
		/// </summary>
		public string GetSaveKey(int _equipSlotType)
		{
			switch (_equipSlotType)
			{
			case 11:
				return "eqiupitem_head_list";
			case 12:
				return "equipitem_body_list";
			case 13:
				return "equipitem_accessory_list";
			case 15:
				return "equipitem_wing_list";
			case 14:
				return "equipitem_pet_list";
			default:
				return string.Empty;
			}
		}

		public bool IsEquipType(int _equipSlotType)
		{
			switch (_equipSlotType)
			{
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Stamps the current data version, resets the id counter and writes five empty lists
		/// locally, also sending a full save when _netSave is true.
		/// </summary>
		public void SetDefaultData(bool _netSave)
		{
			Singleton<VersionManager>.Instance.Save("equip_data_ver", "150726a");
			this.equipGenId = 0L;
			this.ClearData();
			this.SaveAllData(_netSave);
		}

		/// <summary>
		/// Empties all five lists and every knight's equipment, then rebuilds capacities from page
		/// options; bLoadData goes false so LoadAllData will read prefs again.
		/// </summary>
		public void ClearData()
		{
			this.headList.Clear();
			this.bodyList.Clear();
			this.accessoryList.Clear();
			this.wingList.Clear();
			this.petList.Clear();
			this.itemMax = new int[5];
			for (int i = 0; i < 5; i++)
			{
				this.itemMax[i] = 16;
			}
			this.UpdateItemMax();
			// The index is a short because FindSlot takes a short; slots run from 0 to GetCount
			// minus 1.
			for (short num = 0; num < Singleton<KnightManager>.Instance.GetCount(); num += 1)
			{
				KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.FindSlot(num);
				knightPlayer.myEquip.ClearData();
			}
			this.bLoadData = false;
		}

		public void ClearKnightEquip(int _equipSlotType)
		{
			for (int i = 0; i < Singleton<KnightManager>.Instance.GetCount(); i++)
			{
				KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.FindSlot((short)i);
				knightPlayer.myEquip.ClearEquipData(_equipSlotType);
			}
		}

		/// <summary>
		/// Rebuilds one slot list from its prefs entry and returns false only for a slot type
		/// without a save key. It does not empty the list itself; LoadAllData calls ClearData
		/// first.
		/// </summary>
		public bool LoadData(int _equipSlotType)
		{
			// Knights drop this slot's equipment first because SetAddItem re-equips every loaded
			// item whose knight code is nonzero.
			this.ClearKnightEquip(_equipSlotType);
			Debug.Log("LoadData - equipSlotType: " + _equipSlotType);
			string saveKey = this.GetSaveKey(_equipSlotType);
			if (string.IsNullOrEmpty(saveKey))
			{
				return false;
			}
			string prefsString = Crypto.GetPrefsString(saveKey, string.Empty);
			List<SaveEquipItem> list = new List<SaveEquipItem>();
			// An empty or missing entry leaves the list empty and still returns true.
			if (prefsString.Length > 0)
			{
				list = JsonMapper.ToObject<List<SaveEquipItem>>(prefsString);
			}
			for (int i = 0; i < list.Count; i++)
			{
				SaveEquipItem saveEquipItem = list[i];
				BaseEquipItem pEquipData = new BaseEquipItem(saveEquipItem);
				// Stored items are forced to the slot type of the key they were read from.
				if ((int)pEquipData.slotType != _equipSlotType)
				{
					pEquipData.SetSlotType(_equipSlotType);
				}
				// AddItem silently skips items once the list reaches GetItemMax, and skips items
				// whose id already exists in any list.
				this.AddItem(pEquipData);
			}
			return true;
		}

		/// <summary>
		/// Returns 0 when data is already loaded or was just read from prefs. Returns 1001 when the
		/// stored version differs; the stored lists are then replaced by empty ones without being
		/// read.
		/// </summary>
		public int LoadAllData()
		{
			if (this.IsLoadedData())
			{
				return 0;
			}
			if (!Singleton<VersionManager>.Instance.Check("equip_data_ver", "150726a"))
			{
				this.SetDefaultData(false);
				return 1001;
			}
			// Slots are read in the order head, body, accessory, wing, pet.
			this.ClearData();
			this.LoadData(11);
			this.LoadData(12);
			this.LoadData(13);
			this.LoadData(15);
			this.LoadData(14);
			this.bLoadData = true;
			return 0;
		}

		/// <summary>
		/// Merges server rows into the inventory; with _isLoadAll the lists are emptied first, so
		/// every row becomes a new item. Null input changes nothing.
		/// </summary>
		public void LoadNetData(ActionResult[] _pResultArray, bool _isLoadAll)
		{
			if (_pResultArray == null)
			{
				return;
			}
			// Local data is loaded first so rows can update items already held.
			if (!this.IsLoadedData())
			{
				this.LoadAllData();
			}
			if (_isLoadAll)
			{
				this.ClearData();
			}
			for (int i = 0; i < _pResultArray.Length; i++)
			{
				ActionResult actionResult = _pResultArray[i];
				long equipID = (long)actionResult["EquipID"];
				int code = (int)actionResult["Code"];
				int slotType = (int)actionResult["SlotType"];
				int knightCode = (int)actionResult["KnightCode"];
				int upgrade = (int)actionResult["Upgrade"];
				int param = (int)actionResult["Param1"];
				// A row whose equip id exists in any list updates that item in place. Other rows
				// become new items and pass through SetAddItem, which does no capacity check.
				HiEquipItemData hiEquipItemData = this.FindItem(equipID);
				if (hiEquipItemData != null)
				{
					hiEquipItemData.Data.SetCode(code);
					hiEquipItemData.Data.SetSlotType(slotType);
					hiEquipItemData.Data.SetKnightCode(knightCode);
					hiEquipItemData.Data.SetUpgrade(upgrade);
					hiEquipItemData.Data.SetParam1(param);
				}
				else
				{
					hiEquipItemData = new HiEquipItemData(equipID, code, slotType, knightCode, false);
					hiEquipItemData.Data.SetUpgrade(upgrade);
					hiEquipItemData.Data.SetParam1(param);
					if (!this.SetAddItem(hiEquipItemData))
					{
						Debug.LogError("InvenManager.LoadNetData.SetAddItem() Error! equipId=" + equipID + ", code=" + code + ", type=" + slotType);
					}
				}
			}
			// The merged result is written to prefs only; nothing is sent back to the server.
			this.SaveAllData(false);
			this.bLoadData = true;
		}

		/// <summary>
		/// Writes one slot's list to prefs, then hands the same save type to Send_SaveData. Type 0
		/// stays local, 1 and 2 send one item, 3 sends only an id, and 100 saves and sends all
		/// slots. Returns false for unknown slot types.
		/// </summary>
		public bool SaveData(int _saveType, int _equipSlotType, long _equipId)
		{
			if (_saveType == 100)
			{
				// Type 100 ignores the slot and id arguments.
				this.SaveAllData(true);
				return true;
			}
			List<SaveEquipItem> list = new List<SaveEquipItem>();
			BetterList<HiEquipItemData> itemList = this.GetItemList(_equipSlotType);
			if (itemList == null)
			{
				return false;
			}
			string saveKey = this.GetSaveKey(_equipSlotType);
			if (string.IsNullOrEmpty(saveKey))
			{
				return false;
			}
			for (int i = 0; i < itemList.size; i++)
			{
				HiEquipItemData hiEquipItemData = itemList[i];
				SaveEquipItem item = new SaveEquipItem(hiEquipItemData.Data);
				list.Add(item);
			}
			Debug.Log("SaveData - slotType: " + _equipSlotType);
			string value = JsonConvert.SerializeObject(list);
			Crypto.SetPrefsString(saveKey, value);
			this.Send_SaveData(_saveType, _equipSlotType, _equipId);
			return true;
		}

		/// <summary>
		/// Appends every item of one slot list to the packet without clearing it, so repeated calls
		/// build one combined list; returns false for an unknown slot type.
		/// </summary>
		private bool SetEqipItemPacket(int _equipSlotType, ref CEquipItemPacket itemPacket)
		{
			BetterList<HiEquipItemData> itemList = this.GetItemList(_equipSlotType);
			if (itemList == null)
			{
				return false;
			}
			for (int i = 0; i < itemList.size; i++)
			{
				CEquipItemData item = new CEquipItemData
				{
					EquipID = (long)itemList[i].Data.id,
					Code = (int)itemList[i].Data.code,
					SlotType = (int)itemList[i].Data.slotType,
					KnightCode = (int)itemList[i].Data.knightCode,
					Upgrade = (int)itemList[i].Data.upgrade,
					Param1 = (int)itemList[i].Data.param1
				};
				itemPacket.itemList.Add(item);
			}
			return true;
		}

		/// <summary>
		/// Builds packet 4005 for a save type and sends it with NetEquipItem.Recv_SaveEquipItem as
		/// the callback. Type 0 sends nothing and returns false. Any type other than 1, 2, 3 and
		/// 100 sends a packet with an empty item list.
		/// </summary>
		public bool Send_SaveData(int _saveType, int _equipSlotType, long _equipId)
		{
			if (_saveType == 0)
			{
				return false;
			}
			CEquipItemPacket cEquipItemPacket = new CEquipItemPacket();
			cEquipItemPacket._saveType = _saveType;
			if (_saveType == 100)
			{
				// A full save lists items slot by slot: head, body, accessory, wing, pet.
				this.SetEqipItemPacket(11, ref cEquipItemPacket);
				this.SetEqipItemPacket(12, ref cEquipItemPacket);
				this.SetEqipItemPacket(13, ref cEquipItemPacket);
				this.SetEqipItemPacket(15, ref cEquipItemPacket);
				this.SetEqipItemPacket(14, ref cEquipItemPacket);
			}
			else if (_saveType == 1 || _saveType == 2)
			{
				// Types 1 and 2 need the item to be in the given slot list; otherwise nothing is
				// sent.
				HiEquipItemData item = this.GetItem(_equipSlotType, _equipId);
				if (item == null)
				{
					return false;
				}
				CEquipItemData item2 = new CEquipItemData
				{
					EquipID = (long)item.Data.id,
					Code = (int)item.Data.code,
					SlotType = (int)item.Data.slotType,
					KnightCode = (int)item.Data.knightCode,
					Upgrade = (int)item.Data.upgrade,
					Param1 = (int)item.Data.param1
				};
				cEquipItemPacket.itemList.Add(item2);
			}
			else if (_saveType == 3)
			{
				// Type 3 carries only the id, because RemoveInvenItem sends it after the item has
				// left the lists. Id 0 sends nothing.
				if (_equipId == 0L)
				{
					return false;
				}
				CEquipItemData item2 = new CEquipItemData
				{
					EquipID = _equipId
				};
				cEquipItemPacket.itemList.Add(item2);
			}
			GameAction.Send(4005, new ActionParam(cEquipItemPacket), false, new Action<eNetReceiveType, GameAction>(NetEquipItem.Recv_SaveEquipItem));
			return true;
		}

		/// <summary>
		/// Writes all five lists to prefs with save type 0, which sends nothing per slot, then
		/// sends one full packet when _netSave is true.
		/// </summary>
		public void SaveAllData(bool _netSave)
		{
			this.SaveData(0, 11, 0L);
			this.SaveData(0, 12, 0L);
			this.SaveData(0, 13, 0L);
			this.SaveData(0, 15, 0L);
			this.SaveData(0, 14, 0L);
			this.bLoadData = true;
			if (_netSave)
			{
				this.Send_SaveData(100, 0, 0L);
			}
		}

		public bool IsLoadedData()
		{
			return this.bLoadData;
		}

		/// <summary>
		/// Takes a new key from GuildManager and remembers it in equipGenId; NewItem scales the key
		/// into an item id.
		/// </summary>
		public long GenerateItemIndex()
		{
			this.equipGenId = Singleton<GuildManager>.Instance.GenerateIdKey(1);
			return this.equipGenId;
		}

		public int GetTotalCount()
		{
			int num = this.headList.size + this.bodyList.size + this.accessoryList.size + this.wingList.size + this.petList.size;
			return num;
		}

		/// <summary>
		/// Returns the list for slot types 11 to 15 or null for anything else; callers use null to
		/// reject unknown types.
		/// </summary>
		public BetterList<HiEquipItemData> GetItemList(int _equipSlotType)
		{
			switch (_equipSlotType)
			{
			case 11:
				return this.headList;
			case 12:
				return this.bodyList;
			case 13:
				return this.accessoryList;
			case 14:
				return this.petList;
			case 15:
				return this.wingList;
			default:
				return null;
			}
		}

		public HiEquipItemData GetItem(int _equipType, long equipId)
		{
			HiEquipItemData hiEquipItemData = null;
			hiEquipItemData = this.FindItem(_equipType, equipId);
			return hiEquipItemData;
		}

		/// <summary>
		/// Returns the item with the largest id in the slot, or null when the slot is empty or
		/// unknown.
		/// </summary>
		public HiEquipItemData GetLastItem(int _equipType)
		{
			long num = this.FindLastItemId(_equipType);
			if (num == 0L)
			{
				return null;
			}
			return this.GetItem(_equipType, num);
		}

		/// <summary>
		/// Also covers type 8, which has no list here; other unknown types give an empty name.
		/// </summary>
		public string GetBaseIconName(int equipSlotType)
		{
			switch (equipSlotType)
			{
			case 8:
				return "itembase0";
			case 11:
				return "itembase1";
			case 12:
				return "itembase2";
			case 13:
				return "itembase3";
			case 15:
				return "itembase6";
			case 14:
				return "itembase7";
			default:
				return string.Empty;
			}
		}

		public string GetSpriteName(int _equipCode)
		{
			AssetEquipData assetEquipData = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (assetEquipData == null)
			{
				return string.Empty;
			}
			return assetEquipData._resName;
		}

		/// <summary>
		/// Creates an item with the capacity check on and the new mark set, generating an id when
		/// newItemId is 0. With _save the slot is stored in prefs with type 0, so nothing reaches
		/// the server.
		/// </summary>
		public bool NewInvenItem(long newItemId, int _equipCode, int _EquipKnightCode = 0, bool _save = false)
		{
			bool result = false;
			HiEquipItemData hiEquipItemData = this.NewItem(newItemId, _equipCode, _EquipKnightCode, true);
			if (hiEquipItemData != null)
			{
				result = true;
				if (_save)
				{
					this.SaveData(0, hiEquipItemData.assetEquip._type, hiEquipItemData.GetID());
				}
			}
			return result;
		}

		/// <summary>
		/// Removes the item from whichever list holds it. With _isSave its slot list is rewritten
		/// and a type 3 packet carrying only the id is sent.
		/// </summary>
		public bool RemoveInvenItem(long _equipId, bool _isSave)
		{
			HiEquipItemData hiEquipItemData = this.FindItem(_equipId);
			if (hiEquipItemData == null)
			{
				return false;
			}
			// The slot type comes from the item's asset data and decides both the list it leaves
			// and the key that is saved.
			int type = hiEquipItemData.assetEquip._type;
			bool flag = this.DelItem(hiEquipItemData);
			if (flag)
			{
				if (_isSave)
				{
					this.SaveData(3, type, _equipId);
				}
			}
			return flag;
		}

		/// <summary>
		/// Unequips the given slot of the knight found by code and returns SetEquipCancel's result,
		/// or false when no knight has that code.
		/// </summary>
		public bool KnightEqiupCancel(int knightCode, int slotType, bool bCostumeUpdate, bool IsSave)
		{
			KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.FindCode(knightCode);
			if (knightPlayer == null)
			{
				return false;
			}
			long num = 0L;
			HiEquipItemData itemSlot = knightPlayer.myEquip.GetItemSlot(slotType);
			if (itemSlot != null)
			{
				num = itemSlot.GetID();
			}
			bool flag = knightPlayer.myEquip.SetEquipCancel(slotType, bCostumeUpdate, true);
			return flag;
		}

		/// <summary>
		/// Equips an item from the slot list on a knight, refusing with a toast when sex or job
		/// does not match. The item must not already be equipped and must be in the list for
		/// _equipType; an equip id from another slot returns false.
		/// </summary>
		public bool SetKnightEquip(int _knightCode, int _equipType, long _equipId, bool _save)
		{
			KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.Find(_knightCode);
			if (knightPlayer == null)
			{
				return false;
			}
			HiEquipItemData item = this.GetItem(_equipType, _equipId);
			if (item == null)
			{
				return false;
			}
			if (item.IsEquiped())
			{
				return false;
			}
			int sexType = item.GetSexType();
			int jobType = item.GetJobType();
			// A sex type of -1 lets any knight wear the item.
			if (sexType != -1 && knightPlayer.assetData._sex != sexType)
			{
				string message = Localization.Get("errorMsg_009");
				GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, message, null, null, null, 0L);
				return false;
			}
			// A job type of 0 or below sets no job limit.
			if (jobType > 0 && knightPlayer.assetData._job != jobType)
			{
				string message2 = Localization.Get("errorMsg_012") + "\n" + string.Format(Localization.Get("errorMsg_011"), Localization.Get("knight_name_" + item.assetEquip._jobType));
				GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, message2, null, null, null, 0L);
				return false;
			}
			// The item is passed with the second argument true, while the reload path in
			// SetAddItem passes false.
			bool flag = knightPlayer.myEquip.SetEquipItem(item, true, _save);
			return flag;
		}

		public int GetItemCount(int _equipType)
		{
			switch (_equipType)
			{
			case 11:
				return this.headList.size;
			case 12:
				return this.bodyList.size;
			case 13:
				return this.accessoryList.size;
			case 14:
				return this.petList.size;
			case 15:
				return this.wingList.size;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Counts unlocked pages for a slot type, from 1 to 8, or returns -1 for an unknown type.
		/// Each slot owns seven option flags, starting at 0, 7, 14, 21 and 28, and flag base+k
		/// unlocks page k+2.
		/// </summary>
		public int GetMaxItemPage(int _equipType)
		{
			int num = 1;
			switch (_equipType)
			{
			case 11:
				// Each check only raises num, so the highest set flag wins even when lower ones
				// are missing. For head, flags 0 and 3 alone give 5 pages.
				if (Singleton<GuildManager>.Instance.IsExistOptionData(0L) && num < 2)
				{
					num = 2;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(1L) && num < 3)
				{
					num = 3;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(2L) && num < 4)
				{
					num = 4;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(3L) && num < 5)
				{
					num = 5;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(4L) && num < 6)
				{
					num = 6;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(5L) && num < 7)
				{
					num = 7;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(6L) && num < 8)
				{
					num = 8;
				}
				break;
			case 12:
				if (Singleton<GuildManager>.Instance.IsExistOptionData(7L) && num < 2)
				{
					num = 2;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(8L) && num < 3)
				{
					num = 3;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(9L) && num < 4)
				{
					num = 4;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(10L) && num < 5)
				{
					num = 5;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(11L) && num < 6)
				{
					num = 6;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(12L) && num < 7)
				{
					num = 7;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(13L) && num < 8)
				{
					num = 8;
				}
				break;
			case 13:
				if (Singleton<GuildManager>.Instance.IsExistOptionData(14L) && num < 2)
				{
					num = 2;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(15L) && num < 3)
				{
					num = 3;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(16L) && num < 4)
				{
					num = 4;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(17L) && num < 5)
				{
					num = 5;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(18L) && num < 6)
				{
					num = 6;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(19L) && num < 7)
				{
					num = 7;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(20L) && num < 8)
				{
					num = 8;
				}
				break;
			case 14:
				if (Singleton<GuildManager>.Instance.IsExistOptionData(21L) && num < 2)
				{
					num = 2;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(22L) && num < 3)
				{
					num = 3;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(23L) && num < 4)
				{
					num = 4;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(24L) && num < 5)
				{
					num = 5;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(25L) && num < 6)
				{
					num = 6;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(26L) && num < 7)
				{
					num = 7;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(27L) && num < 8)
				{
					num = 8;
				}
				break;
			case 15:
				if (Singleton<GuildManager>.Instance.IsExistOptionData(28L) && num < 2)
				{
					num = 2;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(29L) && num < 3)
				{
					num = 3;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(30L) && num < 4)
				{
					num = 4;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(31L) && num < 5)
				{
					num = 5;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(32L) && num < 6)
				{
					num = 6;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(33L) && num < 7)
				{
					num = 7;
				}
				if (Singleton<GuildManager>.Instance.IsExistOptionData(34L) && num < 8)
				{
					num = 8;
				}
				break;
			default:
				return -1;
			}
			return num;
		}

		/// <summary>
		/// Reads the capacity cached by UpdateItemMax. Unknown types give 0, which makes IsAddItem
		/// refuse them.
		/// </summary>
		public int GetItemMax(int _equipType)
		{
			switch (_equipType)
			{
			case 11:
				return this.itemMax[0];
			case 12:
				return this.itemMax[1];
			case 13:
				return this.itemMax[2];
			case 14:
				return this.itemMax[3];
			case 15:
				return this.itemMax[4];
			default:
				return 0;
			}
		}

		/// <summary>
		/// Call this after any page option changes; a slot with 3 unlocked pages holds 48 items.
		/// </summary>
		public void UpdateItemMax()
		{
			this.itemMax[0] = this.GetMaxItemPage(11) * 16;
			this.itemMax[1] = this.GetMaxItemPage(12) * 16;
			this.itemMax[2] = this.GetMaxItemPage(13) * 16;
			this.itemMax[4] = this.GetMaxItemPage(15) * 16;
			this.itemMax[3] = this.GetMaxItemPage(14) * 16;
		}

		/// <summary>
		/// Reverses the page mapping in GetMaxItemPage, mapping pages 2 to 8 to base+page-2; for
		/// example, body page 3 gives 7+1=8. Page 1 and pages above 8 have no option and give -1.
		/// </summary>
		public int GetPageOptionType(int _equipType, int _pageNum)
		{
			if (_pageNum <= 1 || _pageNum > 8)
			{
				return -1;
			}
			int num = _pageNum - 2;
			switch (_equipType)
			{
			case 11:
				return 0 + num;
			case 12:
				return 7 + num;
			case 13:
				return 14 + num;
			case 14:
				return 21 + num;
			case 15:
				return 28 + num;
			default:
				return -1;
			}
		}

		/// <summary>
		/// Unlocks the next page of a slot by setting its option flag in GuildManager, then
		/// refreshes capacities. It fails for unknown types, at 8 pages, or when SetOptionData
		/// refuses. For example, accessories at 2 pages set option 15 and grow to 48 items.
		/// </summary>
		public bool SetExtendInven(int _equipType)
		{
			int maxItemPage = this.GetMaxItemPage(_equipType);
			if (maxItemPage == -1)
			{
				return false;
			}
			if (maxItemPage >= 8)
			{
				return false;
			}
			int pageNum = maxItemPage + 1;
			int pageOptionType = this.GetPageOptionType(_equipType, pageNum);
			if (pageOptionType == -1)
			{
				return false;
			}
			bool flag = Singleton<GuildManager>.Instance.SetOptionData(pageOptionType, true, true);
			if (!flag)
			{
				return false;
			}
			this.UpdateItemMax();
			return true;
		}

		/// <summary>
		/// Searches head, body, accessory, wing and pet in that order and returns the first item
		/// with the id, or null.
		/// </summary>
		public HiEquipItemData FindItem(long equipId)
		{
			for (int i = 0; i < this.headList.size; i++)
			{
				if ((long)this.headList[i].Data.id == equipId)
				{
					return this.headList[i];
				}
			}
			for (int j = 0; j < this.bodyList.size; j++)
			{
				if ((long)this.bodyList[j].Data.id == equipId)
				{
					return this.bodyList[j];
				}
			}
			for (int k = 0; k < this.accessoryList.size; k++)
			{
				if ((long)this.accessoryList[k].Data.id == equipId)
				{
					return this.accessoryList[k];
				}
			}
			for (int l = 0; l < this.wingList.size; l++)
			{
				if ((long)this.wingList[l].Data.id == equipId)
				{
					return this.wingList[l];
				}
			}
			for (int m = 0; m < this.petList.size; m++)
			{
				if ((long)this.petList[m].Data.id == equipId)
				{
					return this.petList[m];
				}
			}
			return null;
		}

		/// <summary>
		/// Searches only the list for _equipType; returns null for unknown types or absent ids.
		/// </summary>
		private HiEquipItemData FindItem(int _equipType, long _equipId)
		{
			BetterList<HiEquipItemData> itemList = this.GetItemList(_equipType);
			if (itemList == null)
			{
				return null;
			}
			for (int i = 0; i < itemList.size; i++)
			{
				if ((long)itemList[i].Data.id == _equipId)
				{
					return itemList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the largest id in the slot; 0 also stands for an empty or unknown slot.
		/// </summary>
		public long FindLastItemId(int _equipType)
		{
			BetterList<HiEquipItemData> itemList = this.GetItemList(_equipType);
			if (itemList == null)
			{
				return 0L;
			}
			long num = 0L;
			for (int i = 0; i < itemList.size; i++)
			{
				if ((long)itemList[i].Data.id > num)
				{
					num = (long)itemList[i].Data.id;
				}
			}
			return num;
		}

		public bool IsValidData(int _equipCode)
		{
			AssetEquipData assetEquipData = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (assetEquipData == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when the asset's slot is full. Unknown codes give false here, and IsAddItem also
		/// gives false for them, so the two are not exact opposites.
		/// </summary>
		public bool IsMaxItem(int equipCode)
		{
			AssetEquipData assetEquipData = Singleton<AssetManager>.Instance.EquipList.FindCode(equipCode);
			if (assetEquipData != null)
			{
				int type = assetEquipData._type;
				int itemCount = this.GetItemCount(type);
				int itemMax = this.GetItemMax(type);
				if (itemCount >= itemMax)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Looks up the asset slot for the code and allows adding only while that list holds fewer
		/// than GetItemMax items.
		/// </summary>
		public bool IsAddItem(int equipCode)
		{
			AssetEquipData assetEquipData = Singleton<AssetManager>.Instance.EquipList.FindCode(equipCode);
			if (assetEquipData == null)
			{
				return false;
			}
			int type = assetEquipData._type;
			int itemCount = this.GetItemCount(type);
			int itemMax = this.GetItemMax(type);
			if (itemCount >= itemMax)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Used as the gate by LoadData: it refuses full slots and ids already held anywhere before
		/// wrapping the data and adding it.
		/// </summary>
		public bool AddItem(BaseEquipItem pEquipData)
		{
			if (!this.IsAddItem((int)pEquipData.code))
			{
				return false;
			}
			if (this.FindItem((long)pEquipData.id) != null)
			{
				return false;
			}
			HiEquipItemData pItemData = new HiEquipItemData(pEquipData);
			return this.SetAddItem(pItemData);
		}

		/// <summary>
		/// Shorthand that keeps the capacity check on.
		/// </summary>
		private HiEquipItemData NewItem(long newItemId, int _code, int _EquipKnightCode, bool _newMark)
		{
			return this.NewItem(newItemId, _code, _EquipKnightCode, _newMark, true);
		}

		/// <summary>
		/// With _itemCheck false the capacity check is skipped, but the code must still exist in
		/// AssetManager.
		/// </summary>
		private HiEquipItemData NewItem(long newItemId, int _code, int _EquipKnightCode, bool _newMark, bool _itemCheck)
		{
			if (_itemCheck && !this.IsAddItem(_code))
			{
				return null;
			}
			AssetEquipData assetEquipData = Singleton<AssetManager>.Instance.EquipList.FindCode(_code);
			if (assetEquipData == null)
			{
				return null;
			}
			long num = newItemId;
			if (num == 0L)
			{
				// A generated id is the key times 100000 plus a random 0 to 998; for example, key
				// 7 gives 700000 to 700998.
				num = this.GenerateItemIndex() * 100000L + (long)UnityEngine.Random.Range(0, 999);
			}
			HiEquipItemData hiEquipItemData = new HiEquipItemData(num, _code, assetEquipData._type, _EquipKnightCode, _newMark);
			// New items always start with Param1 set to 0.
			hiEquipItemData.Data.SetParam1(0);
			if (!this.SetAddItem(hiEquipItemData))
			{
				return null;
			}
			return hiEquipItemData;
		}

		/// <summary>
		/// Adds an item to the list for its asset slot type and returns false for any other type.
		/// The item's slot type is overwritten with the asset's, so stored or server values never
		/// pick a different list. No duplicate or capacity check is done here.
		/// </summary>
		private bool SetAddItem(HiEquipItemData _pItemData)
		{
			int type = _pItemData.assetEquip._type;
			if ((int)_pItemData.Data.slotType != type)
			{
				_pItemData.Data.SetSlotType(type);
			}
			switch (type)
			{
			case 11:
				this.headList.Add(_pItemData);
				break;
			case 12:
				this.bodyList.Add(_pItemData);
				break;
			case 13:
				this.accessoryList.Add(_pItemData);
				break;
			case 15:
				this.wingList.Add(_pItemData);
				break;
			case 14:
				this.petList.Add(_pItemData);
				break;
			default:
				return false;
			}
			// An item carrying a knight code is equipped on that knight when the knight is found;
			// otherwise SetInventory is called instead.
			if (_pItemData.Data.knightCode != 0)
			{
				KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.Find((int)_pItemData.Data.knightCode);
				if (knightPlayer == null)
				{
					_pItemData.SetInventory();
				}
				else
				{
					knightPlayer.myEquip.SetEquipItem(_pItemData, false, false);
				}
			}
			// The list is re-sorted after every add.
			this.SortItemList(type);
			return true;
		}

		private bool DelItem(long equipId)
		{
			HiEquipItemData hiEquipItemData = this.FindItem(equipId);
			if (hiEquipItemData == null)
			{
				return false;
			}
			return this.DelItem(hiEquipItemData);
		}

		/// <summary>
		/// Removes by reference from the list for the asset's slot type and re-sorts that list;
		/// returns whether the item was in it.
		/// </summary>
		private bool DelItem(HiEquipItemData _equipItem)
		{
			bool flag = false;
			int type = _equipItem.assetEquip._type;
			switch (type)
			{
			case 11:
				flag = this.headList.Remove(_equipItem);
				break;
			case 12:
				flag = this.bodyList.Remove(_equipItem);
				break;
			case 13:
				flag = this.accessoryList.Remove(_equipItem);
				break;
			case 15:
				flag = this.wingList.Remove(_equipItem);
				break;
			case 14:
				flag = this.petList.Remove(_equipItem);
				break;
			default:
				return false;
			}
			this.SortItemList(type);
			return flag;
		}

		/// <summary>
		/// Filters read by SortEquipItemFunc, because the comparer receives only the two items.
		/// SortItemList refreshes them from the selected knight before every sort.
		/// </summary>
		private int sort_cond_sex_type = -1;

		private int sort_cond_job_type;

		/// <summary>
		/// Sorts one slot list, or all five when given 0. Without a selected knight the filters are
		/// sex -1 and job 0.
		/// </summary>
		public void SortItemList(int _equipSlotType)
		{
			this.sort_cond_sex_type = -1;
			this.sort_cond_job_type = 0;
			if (Singleton<KnightManager>.Instance.selectPlayer != null)
			{
				this.sort_cond_sex_type = Singleton<KnightManager>.Instance.selectPlayer.assetData._sex;
				this.sort_cond_job_type = Singleton<KnightManager>.Instance.selectPlayer.assetData._job;
			}
			if (_equipSlotType == 0 || _equipSlotType == 11)
			{
				this.headList.Sort(new BetterList<HiEquipItemData>.CompareFunc(this.SortEquipItemFunc));
			}
			if (_equipSlotType == 0 || _equipSlotType == 12)
			{
				this.bodyList.Sort(new BetterList<HiEquipItemData>.CompareFunc(this.SortEquipItemFunc));
			}
			if (_equipSlotType == 0 || _equipSlotType == 13)
			{
				this.accessoryList.Sort(new BetterList<HiEquipItemData>.CompareFunc(this.SortEquipItemFunc));
			}
			if (_equipSlotType == 0 || _equipSlotType == 15)
			{
				this.wingList.Sort(new BetterList<HiEquipItemData>.CompareFunc(this.SortEquipItemFunc));
			}
			if (_equipSlotType == 0 || _equipSlotType == 14)
			{
				this.petList.Sort(new BetterList<HiEquipItemData>.CompareFunc(this.SortEquipItemFunc));
			}
		}

		/// <summary>
		/// Puts items the selected knight can wear first, then higher grade first, then higher
		/// asset code first; equal grade and code compare as 0.
		/// </summary>
		private int SortEquipItemFunc(HiEquipItemData leftData, HiEquipItemData rightData)
		{
			if (leftData.IsPossibleEquip(this.sort_cond_sex_type, this.sort_cond_job_type) && !rightData.IsPossibleEquip(this.sort_cond_sex_type, this.sort_cond_job_type))
			{
				return -1;
			}
			if (!leftData.IsPossibleEquip(this.sort_cond_sex_type, this.sort_cond_job_type) && rightData.IsPossibleEquip(this.sort_cond_sex_type, this.sort_cond_job_type))
			{
				return 1;
			}
			if (leftData.assetEquip._grade < rightData.assetEquip._grade)
			{
				return 1;
			}
			if (leftData.assetEquip._grade > rightData.assetEquip._grade)
			{
				return -1;
			}
			if (leftData.assetEquip._code < rightData.assetEquip._code)
			{
				return 1;
			}
			if (leftData.assetEquip._code > rightData.assetEquip._code)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Sets the upgrade level and, with _save, stores the slot locally and sends the item with
		/// save type 1.
		/// </summary>
		public void SetUpgradeItem(HiEquipItemData _pItemData, int _upgrade, bool _save)
		{
			_pItemData.Data.SetUpgrade(_upgrade);
			if (_save)
			{
				this.SaveData(1, _pItemData.assetEquip._type, _pItemData.GetID());
			}
		}
	}
}
