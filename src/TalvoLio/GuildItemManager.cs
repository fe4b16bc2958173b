/*
 * Keeps the guild's item inventory on the client: one HiGuildInventory that is filled from
 * encrypted player prefs or from server action results. After a change it is written back to prefs
 * as JSON and can be mirrored to the server as a save packet. LoadData must run before the
 * inventory is relied on, and LoadNetData calls it itself. Methods that persist a change go
 * through SaveData, which always writes prefs and then lets Send_SaveData decide whether a packet
 * goes out: save type 0 keeps the write local, and 9999 sends the whole list. Combining and
 * magic-stone helpers build on the same lookups, and defMoneyType maps currency ids to icon names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PacketModel;
using LitJson;
using EvvafenStd;
using GameAsset;

#pragma warning disable // 비활성화
#pragma warning restore // 프래그마 경고 메시지에 대한 경고 수준을 복원
#pragma warning disable 0414 // 이 경고 비활성화 하면서 설정한 Filed는, 사용하지 않아도 로그가 남지 않음...

namespace TalvoLio
{
    public static class defMoneyType
    {
        public const int Gold = 1;      // Gold
        public const int Cash = 2;      // Cash
        public const int Coin = 3;      // Coin
        public const int RedCube = 4;   // RedCube

        /// <summary>
        /// Returns the icon sprite name for one of the four currency constants above. Any other
        /// value, including 0, falls through the switch and yields an empty string.
        /// </summary>
        public static string GetModeyIcon(int _index)
        {
            string str = string.Empty;

            switch (_index)
            {
                case defMoneyType.Gold:
                     str = "icon_coin";
                    break;
                case defMoneyType.Cash:
                    str = "icon_soul";
                    break;
                case defMoneyType.Coin:
                    str = "icon_medal";
                    break;
                case defMoneyType.RedCube:
                    str = "icon_redcube";
                    break;
            }

            return str;
        }
    }

    public class GuildItemManager : EvvafenStd.Singleton<GuildItemManager>
    {
        /// <summary>
        /// Holds the last key handed out by GenerateItemIndex. SetDefaultData resets it to 0.
        /// </summary>
        public long itemGenId { get; protected set; }

        /// <summary>
        /// Becomes true once the inventory has come from prefs, from defaults or from the server.
        /// LoadData returns early while it stays true, and ClearData is the only method here that
        /// sets it back to false.
        /// </summary>
        public bool bLoadData { get; protected set; }
        public HiGuildInventory itemInventory { get; private set; }

        /// <summary>
        /// Per-index cache of item codes, filled lazily by GetMagicStoneItemCode. A value of 0
        /// marks a slot that is not yet resolved, so a failed asset lookup is retried on the next
        /// call.
        /// </summary>
        public int[] s_MagicStoneCode = new int[5];

        public GuildItemManager()
        {
            this.itemGenId = 0;
            this.bLoadData = false;

            this.itemInventory = new HiGuildInventory();
        }
        
        public void ClearItemData()
        {
            itemInventory.Clear();
        }

        /// <summary>
        /// Stamps the current version tag, empties the inventory and writes the empty list to
        /// prefs. Save type 0 means Send_SaveData sends nothing here.
        /// </summary>
        public void SetDefaultData(bool _netSave)
        {
            EvvafenStd.Singleton<VersionManager>.Instance.Save("guild_item_ver", "150402a");

            itemGenId = 0;

            ClearItemData();

            int saveType = 0;
            this.SaveData(saveType, 0);

            bLoadData = true;
        }

        public void ClearData()
        {
            ClearItemData();
            bLoadData = false;
        }

        /// <summary>
        /// Returns 0 when data is loaded now or was already loaded. Returns 1001 when the stored
        /// version tag does not match; in that case the inventory is reset to empty instead of
        /// being read from prefs.
        /// </summary>
        public int LoadData()
        {
            if (IsLoadedData())
                return 0;

            if (!EvvafenStd.Singleton<VersionManager>.Instance.Check("guild_item_ver", "150402a"))
            {
                SetDefaultData(false);
                return 1001;
            }

            ClearItemData();
            Debug.Log("LoadData - guilditem data.");
            // The list is stored as JSON under this key through Crypto's prefs wrapper. An empty
            // string means nothing was saved yet and leaves the list empty.
            string jsonItemData = Crypto.GetPrefsString("guilditem_data_list", string.Empty);
            List<SaveGuildItemData> saveDataList = new List<SaveGuildItemData>();
            if (jsonItemData.Length > 0)
            {
                saveDataList = JsonMapper.ToObject<List<SaveGuildItemData>>(jsonItemData);
            }

            for (int ii = 0; ii < saveDataList.Count; ii++)
            {
                SaveGuildItemData pItemData = saveDataList[ii];
                GuildItemData pNewItemData = new GuildItemData(pItemData);
                // Each entry goes through AddItem. Codes missing from the asset table,
                // non-positive counts and entries beyond the slot limit are therefore skipped, and
                // counts above the asset maximum are clamped when the HiGuildItem is built.
                itemInventory.AddItem(pNewItemData);
            }

            bLoadData = true;
            return 0;
        }


        /// <summary>
        /// Applies server results, each of which carries Code and Count fields. With _isLoadAll the
        /// inventory is emptied first, so it ends up holding only the listed codes. Otherwise only
        /// the listed codes are touched. A null array is ignored entirely and does not mark data as
        /// loaded.
        /// </summary>
        public void LoadNetData(ActionResult[] _pResultArray, bool _isLoadAll)
        {
            if (_pResultArray == null)
                return;

            // When nothing is loaded yet, local prefs (or defaults on a version mismatch) are read
            // first, so a partial update merges into them instead of into an empty list.
            if (IsLoadedData() == false)
                LoadData();

            if (_isLoadAll)
                this.ClearItemData();

            for (int ii = 0; ii < _pResultArray.Length; ii++)
            {
                ActionResult pActionResult = _pResultArray[ii];

                int itemCode = (int)pActionResult["Code"];
                int itemCount = (int)pActionResult["Count"];

                HiGuildItem pFindItemData = GetItem(itemCode);
                if (pFindItemData == null)
                {
                    GuildItemData pNewItemData = new GuildItemData(itemCode, itemCount);
                    itemInventory.AddItem(pNewItemData);
                }
                else
                {
                    // An existing entry takes the server count as given. New entries, by contrast,
                    // pass through AddItem and its checks.
                    pFindItemData.Data.SetCount(itemCount);
                }
            }

            bLoadData = true;

            // Writes the merged list to prefs only; save type 0 sends no packet.
            SaveData(0, 0);
        }

        /// <summary>
        /// Serialises every entry as a SaveGuildItemData snapshot with Newtonsoft and stores the
        /// result encrypted under the key that LoadData reads. It then passes _saveType and
        /// _itemCode to Send_SaveData, so the local copy is written even when no packet goes out.
        /// </summary>
        public void SaveData(int _saveType, int _itemCode)
        {
            List<SaveGuildItemData> saveDataList = new List<SaveGuildItemData>();

            for (int ii = 0; ii < itemInventory.itemList.size; ii++)
            {
                HiGuildItem pItem = itemInventory.itemList[ii];
                SaveGuildItemData saveData = new SaveGuildItemData(pItem.Data);
                saveDataList.Add(saveData);
            }
            Debug.Log("SaveData - guilditem data.");
            string key = "guilditem_data_list";
            string value = Newtonsoft.Json.JsonConvert.SerializeObject(saveDataList);
            Crypto.SetPrefsString(key, value);

            Send_SaveData(_saveType, _itemCode);

            bLoadData = true;
        }

        /// <summary>
        /// Returns false without sending in three cases: type 0; types 1 and 2 when the code is not
        /// held; type 3 with code 0. Every other nonzero type sends a packet and returns true, even
        /// when its item list is empty. For example, type 3 with code 5 sends one entry of code 5
        /// and count 0.
        /// </summary>
        public bool Send_SaveData(int _saveType, int _itemCode)
        {
            if (_saveType == 0)
                return false;

            // 네트워크 패킷
            CGameItemPacket pGameItemPacket = new CGameItemPacket();
            pGameItemPacket._saveType = _saveType;

            if (_saveType == 100 || _saveType == 9999)  // 100:dbcreate, 9999: 전체
            {
                for (int ii = 0; ii < itemInventory.itemList.size; ii++)
                {
                    CGameItemData pItem = new CGameItemData();
                    pItem.Code = itemInventory.itemList[ii].Data.code;
                    pItem.Count = itemInventory.itemList[ii].Data.count;
                    pGameItemPacket.itemList.Add(pItem);
                }
            }
            else if (_saveType == 2 || _saveType == 1) // 2:추가아템 , 1: 교체아이템
            {
                HiGuildItem pItem = GetItem(_itemCode);
                if (pItem == null)
                    return false;

                CGameItemData pGameItem = new CGameItemData();
                pGameItem.Code = pItem.Data.code;
                pGameItem.Count = pItem.Data.count;
                pGameItemPacket.itemList.Add(pGameItem);
            }
            else if (_saveType == 3) // 3:삭제아템
            {
                if (_itemCode == 0)
                    return false;

                CGameItemData pGameItem = new CGameItemData();
                pGameItem.Code = _itemCode;
                pGameItem.Count = 0;
                pGameItemPacket.itemList.Add(pGameItem);
            }


            // 전송
            GameAction.Send((int)NetAPI.eAction.GAME_DATA_SAVE,
                new ActionParam(pGameItemPacket), false,
                PrinoNia.NetGameItem.Recv_SaveGameItem);

            return true;
        }


        public bool IsLoadedData()
        {
            return bLoadData;
        }

        /// <summary>
        /// Takes the next Item key from GuildManager's generator, stores it in itemGenId and also
        /// returns it.
        /// </summary>
        public long GenerateItemIndex()
        {
            itemGenId = EvvafenStd.Singleton<GuildManager>.Instance.GenerateIdKey(key_generation.Item);
            return itemGenId;
        }

        public int GetInvenItemCount()
        {
            return itemInventory.GetCount();
        }

        /// <summary>
        /// Looks up by position in the sorted list, so index 0 is the entry with the lowest asset
        /// code. Out-of-range indices return null.
        /// </summary>
        public HiGuildItem FindIndex(int index)
        {
            if (index < 0 || index >= GetInvenItemCount())
                return null;

            return itemInventory.itemList[index];
        }

        /// <summary>
        /// GetItem and GetItemCode perform the same linear lookup by code. A null result means the
        /// guild holds none of that code.
        /// </summary>
        public HiGuildItem GetItem(int itemCode)
        {
            HiGuildItem pFindItem = null;
            pFindItem = itemInventory.FindItem(itemCode);
            return pFindItem;
        }
        /// <summary>
        /// Returns 0 for codes that are not held.
        /// </summary>
        public int GetItemCount(int itemCode)
        {
            HiGuildItem pFindItem = GetItem(itemCode);
            if (pFindItem == null)
                return 0;
            return pFindItem.GetCount();
        }

        public HiGuildItem GetItemCode(int itemCode)
        {
            HiGuildItem pFindItem = null;
            pFindItem = itemInventory.FindItem(itemCode);
            return pFindItem;
        }
        public int GetItemCodeCount(int itemCode)
        {
            HiGuildItem pFindItem = GetItemCode(itemCode);
            if (pFindItem == null)
                return 0;
            return pFindItem.GetCount();
        }


        /// <summary>
        /// Adds up the counts of every entry whose asset matches both the type and the life type.
        /// For example, two matching entries holding 3 and 4 give 7.
        /// </summary>
        public int GetItemTypeCount(short itemtype, short lifetype)
        {
            int iCount = 0;
            for (int ii = 0; ii < itemInventory.itemList.size; ii++)
            {
                HiGuildItem pFindItem = itemInventory.itemList[ii];
                if (pFindItem.assetData._type == itemtype && pFindItem.assetData._lifeType == lifetype)
                    iCount += pFindItem.Data.count;
            }
            return iCount;
        }

        /// <summary>
        /// Localisation keys use only the code modulo 100000, so code 110023 looks up
        /// item_name_10023. GetItemInfo and HiGuildItem build keys the same way.
        /// </summary>
        public string GetItemName(int itemCode)
        {
            string strkey = "item_name_" + (itemCode % 100000);
            return Localization.Get(strkey);
        }

        public string GetItemInfo(int itemCode)
        {
            string strkey = "item_info_" + (itemCode % 100000);
            return Localization.Get(strkey);
        }

        public bool IsValidData(int _itemCode, int _itemCount)
        {
            return itemInventory.IsValidData(_itemCode, _itemCount);
        }

        /// <summary>
        /// True only when the code exists in the asset table, is not held yet, and every slot is in
        /// use. A held code never reports full, because it stacks onto its entry.
        /// </summary>
        public bool IsMaxSlot(int _addItemCode, int _itemCount)
        {
            return itemInventory.IsMaxSlot(_addItemCode, _itemCount);
        }

        public bool IsAddItem(int itemCode, int itemCount)
        {
            return itemInventory.IsAddItem(itemCode, itemCount);
        }

        /// <summary>
        /// Adds count to the existing stack or creates a new one through the inventory. With IsSave
        /// the result is written with save type 0, which updates prefs but sends nothing.
        /// </summary>
        public bool NewItem(int itemCode, int itemCount, bool IsSave = false)
        {
            bool bRet = itemInventory.NewItem(itemCode, itemCount);
            if (bRet && IsSave)
            {
                SaveData(0, itemCode);
            }
            return bRet;
        }

        /// <summary>
        /// Sets an absolute count: 0 or less deletes the entry, and an unheld code is created. A
        /// successful save sends the whole list with type 9999, not just this item.
        /// </summary>
        public bool SetItemCount(int _itemCode, int _itemCount, bool _save)
        {
            bool bRet = itemInventory.SetItemCount(_itemCode, _itemCount);
            if (bRet && _save)
            {
                HiGuildItem pItem = GetItemCode(_itemCode);
                SaveData(9999, _itemCode);
            }
            return bRet;
        }


        /// <summary>
        /// Mathf.Abs makes a negative itemCount subtract too, and the first check compares that
        /// magnitude with the stored count. Reaching zero deletes the entry.
        /// </summary>
        public bool DelItem(HiGuildItem pFindItem, int itemCount)
        {
            // pFindItem must be non-null; DelItemCode is the entry point that does the lookup and
            // null check. Example: holding 7 and removing 3 leaves 4, which is saved locally.
            // Holding 3 and removing 3 goes to RemoveItem instead.
            if (Mathf.Abs(itemCount) > pFindItem.GetCount())
                return false;

            int tempCount = pFindItem.GetCount() - Mathf.Abs(itemCount);
            if (tempCount <= 0)
            {
                return RemoveItem(pFindItem.GetCode());
            }
            else
            {
                pFindItem.Data.SetCount(tempCount);
                SaveData(0, pFindItem.GetCode());
                return true;
            }
        }

        public bool DelItemCode(int itemCode, int itemCount)
        {
            HiGuildItem pFindItem = GetItemCode(itemCode);
            if (pFindItem == null)
                return false;

            return DelItem(pFindItem, itemCount);
        }

        /// <summary>
        /// Drops the whole entry regardless of its count. Only when something was actually removed
        /// does it save locally with type 0.
        /// </summary>
        public bool RemoveItem(int itemCode)
        {
            bool bRet = itemInventory.DelItem(itemCode);
            if (bRet)
            {
                SaveData(0, itemCode);
            }
            return bRet;
        }

        /// <summary>
        /// 아이템 합성 
        /// </summary>
        public bool CombineItem(HiGuildItem pFindItem, int combineCount, Action _successCB, Action _failCB = null)
        {
            // The checks run in a fixed order, and each failure shows its own toast: guild level
            // of at least 5, a non-null item, an item grade below 5, enough gold, then enough
            // stock.
            if (EvvafenStd.Singleton<GuildManager>.Instance.GetLevel() < 5)
            {
                string log = Localization.Get("errorMsg_100");
                log = string.Format(log, 5.ToString());
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, log);
                return false;
            }

            if (pFindItem == null)
            {
                string log = Localization.Get("errorMsg_017");
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, log);
                return false;
            }

            if (pFindItem.assetData._grade >= 5)
            {
                string log = Localization.Get("errorMsg_019");
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, log);
                return false;
            }

            //비용 체크
            int itemCount = pFindItem.GetCount();
            short itemGrade = pFindItem.assetData._grade;
            int itemCode = pFindItem.GetCode();

            // 필요 마석 갯수
            int needItemCount = 5 * combineCount;
            // 필요 Gold
            int needGold = BALANCE.CostCombine(itemGrade) * combineCount;

            // Each combine consumes 5 of the item plus CostCombine(grade) gold. For example,
            // combineCount 3 needs 15 items and three times the per-grade cost.
            if (EvvafenStd.Singleton<GuildManager>.Instance.GetGold() < needGold)
            {
                GameManager.Instance.ShortGold();
                return false;
            }

            // 아이템 갯수를 체크한다
            if (itemCount < needItemCount)
            {
                string log = Localization.Get("errorMsg_017");
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, log);
                return false;
            }

            // The result item is the asset with the next grade and the same life type as the
            // source item.
            AssetItemData pAssetItemData = Singleton<AssetManager>.Instance.ItemList.FindGradeAndLifeType((short)(pFindItem.assetData._grade + 1), pFindItem.assetData._lifeType);

            // 네트워크 패킷
            CUserRewardPacket pUserReward = new CUserRewardPacket();
            // The inventory is not changed here. The packet carries a gold deduction, a deduction
            // of needItemCount units of the source code and one unit of the next-grade code, plus
            // the source code and combineCount as strings. It is handed to RewardManager.Create
            // together with both callbacks.
            pUserReward.reqType = 22;
            pUserReward.isSave = true;      // 유저저장
            pUserReward.showUI = true;
            pUserReward.paramStr = pFindItem.GetCode().ToString();
            pUserReward.resultStr1 = combineCount.ToString();

            // 필요 재화가 있으면
            pUserReward.AddReward(1, 0, -1 * needGold);
            // 원본 아이템이 있으면
            pUserReward.AddReward(20, pFindItem.GetCode(), -1 * needItemCount);
            // 지급 아이템이 있으면
            pUserReward.AddReward(20, pAssetItemData._code, 1);

            return Singleton<RewardManager>.Instance.Create(pUserReward, _successCB, _failCB);
        }


        /// <summary>
        /// Only indices 0 to 4 are accepted, matching the cache size. Index 0 looks up the type-11
        /// asset with index 1, and the code is cached once found. Returns 0 when the index is out
        /// of range or no asset matches.
        /// </summary>
        public int GetMagicStoneItemCode(int _index)
        {
            if (_index < 0 || _index >= 5)
                return 0;

            if (s_MagicStoneCode[_index] != 0)
                return s_MagicStoneCode[_index];

            short itemtype = 11;    //10:물약, 11:마석, 12:강화재료, 13:랜덤상자
            int _idx = _index+1;    // 1~5 여서 +1
            AssetItemData pAssetItem = Singleton<AssetManager>.Instance.ItemList.FindTypeAndIndex(itemtype, _idx);
            if (pAssetItem == null)
                return 0;

            s_MagicStoneCode[_index] = pAssetItem._code;
            return pAssetItem._code;
        }

        /// <summary>
        /// Returns the count held for the indexed code. It is 0 for a bad index, an unresolved code
        /// or a code that is not held.
        /// </summary>
        public int GetMagicStoneCount(int _index)
        {
            if (_index < 0 || _index >= 5)
                return 0;

            int magicCode = GetMagicStoneItemCode(_index);
            return GetItemCodeCount(magicCode);
        }

        // 마석 갯수 변경
        public bool ChangeMagicStoneCount(int _index, int _count, bool _save)
        {
            // Applies a signed delta and floors the result at 0. For example, holding 3 with
            // _count -5 gives 0, which deletes the entry through SetItemCount. An unheld code
            // whose result is not positive fails, because creating an entry needs a positive
            // count.
            int magicCode = GetMagicStoneItemCode(_index);
            if (magicCode == 0)
                return false;

            int magicCount = GetMagicStoneCount(_index);
            int newcount = magicCount + _count;
            if (newcount < 0) newcount = 0;

            bool ret = SetItemCount(magicCode, newcount, _save);

            return ret;
        }

    }
}
