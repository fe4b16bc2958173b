/*
 * Holds the player's delivery stock as a list of entries, with at most one entry per item code.
 * Each entry pairs saved per-item data with the asset record looked up by its code.
 * HiDeliveryInventory first decides whether an add fits: the code must be known, a slot must be
 * free and the result must not go below zero. It then either raises the count on the existing
 * entry or appends a new one. DeliveryItemData is the plain saved state that gets serialized,
 * while HiDeliveryItem wraps its own copy of it with asset data and level progress for display.
 */
using System.Collections.Generic;
using EvvafenStd;
using GameAsset;
using Newtonsoft.Json;

namespace TalvoLio
{
    /// <summary>
    /// Lookups are linear scans with List.Find that return the first match or null. AddItem and
    /// NewItem merge by item code, so each code ends up with at most one entry.
    /// </summary>
    public class HiDeliveryInventory
    {
        public HiDeliveryInventory()
        {
            itemList = new List<HiDeliveryItem>();

            // max number of item slot. 슬롯 최대 수.
            max_slot = 64;
        }

        public List<HiDeliveryItem> itemList
        { get; private set; }

        public int max_slot
        { get; private set; }

        public void Clear()
        {
            itemList.Clear();
        }

        public int GetCount()
        {
            return itemList.Count;
        }

        /// <summary>
        /// Builds a fresh list in the out parameter, in inventory order.
        /// </summary>
        public void GetIdList(out List<long> outIdList)
        {
            outIdList = new List<long>();
            for (short i = 0; i < itemList.Count; ++i)
            {
                outIdList.Add(itemList[i].GetID());
            }
        }

        public HiDeliveryItem FindItem(long itemId)
        {
            return itemList.Find ((item) => {
                if(item.Data.m_Id == itemId) {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Matches on the asset record's type, grade and index, so it reads assetData of every
        /// entry it tests.
        /// </summary>
        public HiDeliveryItem FindItem(short type, short grade, short index)
        {
            return itemList.Find((item) => {
                if(item.assetData._type == type && item.assetData._grade == grade && item.assetData._index == index) {
                    return true;
                }

                return false;
            });
        }

        public HiDeliveryItem FindItemCode(int itemCode)
        {
            return itemList.Find((item) => {
                if(item.Data.m_ItemCode == itemCode) {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Returns false for a code with no asset record, for a new code when all max_slot slots
        /// are taken, or when the resulting count would go below zero. A negative _itemCount works
        /// as a subtraction check: with 5 held, -7 gives -2 and is refused, while -5 gives 0 and
        /// passes. Stack caps are not checked here; NewItem applies them.
        /// </summary>
        public bool IsAddItem(int _itemCode, int _itemCount)
        {
            AssetDeliveryItem addItem = Singleton<AssetManager>.Instance.DeliveryItem.FindCode(_itemCode);
            if(addItem == null) {
                return false;
            }

            int item_count = 0;
            HiDeliveryItem findItem = FindItemCode(_itemCode);
            if (findItem != null) {
                item_count = findItem.GetItemCount () + _itemCount;
            } else {
                item_count = _itemCount;

                if(GetCount() >= max_slot) {
                    return false;
                }
            }

            if(item_count < 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used when restoring saved data. An entry whose id is already present is refused. If the
        /// code is already held, the incoming count is added to that entry with no cap and the
        /// incoming id is dropped. Only a new code gets its own entry, keeping the saved id, level
        /// and times.
        /// </summary>
        public bool AddItem(DeliveryItemData pItemData)
        {
            if(!IsAddItem(pItemData.m_ItemCode, pItemData.m_ItemCount)) {
                return false;
            }

            // check same id.
            if(FindItem(pItemData.m_Id) != null) {
                return false;
            }

            HiDeliveryItem findItem = FindItemCode(pItemData.m_ItemCode);
            if (findItem != null){
                findItem.Data.SetItemCount((short)(findItem.GetItemCount () + pItemData.m_ItemCount));

                return true;
            }

            HiDeliveryItem newItem = new HiDeliveryItem (pItemData);
            itemList.Add (newItem);

            return true;
        }

        /// <summary>
        /// Adds count of a code to the stock. When the code is held, the total is clamped to the
        /// asset's _max: with _max 10, 8 held and 5 added, the count becomes 10. A new code gets an
        /// id from DeliveryManager.GenerateItemIndex and is not clamped.
        /// </summary>
        public bool NewItem(int code, short count)
        {
            if (!IsAddItem(code, count))
            {
                return false;
            }

            HiDeliveryItem findItem = FindItemCode(code);
            if (findItem != null) {
                int itemCount = (short)(findItem.Data.m_ItemCount + count);
                if(itemCount > findItem.assetData._max) {
                    itemCount = findItem.assetData._max;
                }

                findItem.Data.SetItemCount(itemCount);

                return true;
            }

            HiDeliveryItem newItem = new HiDeliveryItem ((long)Singleton<DeliveryManager>.Instance.GenerateItemIndex(), code, count);
            itemList.Add (newItem);

            return true;
        }

        /// <summary>
        /// Removes the whole entry by id, whatever its count; lowering a count while keeping the
        /// entry is done by DeliveryManager.DelItem.
        /// </summary>
        public bool DelItem(long itemId)
        {
            HiDeliveryItem removeItem = itemList.Find ((item) => {
                if (item.GetID () == itemId) {
                    return true;
                }
                return false;
            });

            if (removeItem == null) {
                return false;
            }

            itemList.Remove (removeItem);

            return true;
        }
    }

    /// <summary>
    ///  아이템 데이터.
    /// </summary>
    public class DeliveryItemData
    {
        public DeliveryItemData()
        {
            ClearData();
        }

        /// <summary>
        /// Copies each field one by one, so later setter calls on the source do not reach the new
        /// object.
        /// </summary>
        public DeliveryItemData(DeliveryItemData pQuestData)
        {
            m_Id = pQuestData.m_Id;
            m_ItemCode = pQuestData.m_ItemCode;
            m_ItemCount = pQuestData.m_ItemCount;
            m_Level = pQuestData.m_Level;
            m_DeliveryCount = pQuestData.m_DeliveryCount;
            m_UpdateTime = pQuestData.m_UpdateTime;
        }

        public DeliveryItemData(long id, int itemCode, int itemCount)
        {
            SetData(id, itemCode, itemCount);
        }

        // 아이템 고유 인덱스 넘버.
        public long m_Id { get; private set; }
        // 아이템 유니크 코드 번호.
        public int m_ItemCode { get; private set; }
        // 아이템 수량.
        public int m_ItemCount { get; private set; }
        // 레벨.
        public short m_Level { get; private set; }
        // 배송 수량.
        public int m_DeliveryCount { get; private set; }
        // 업데이트 시간.
        public long m_UpdateTime { get; private set; }

        /// <summary>
        /// A new entry starts at level 1, with m_DeliveryCount equal to the starting item count and
        /// the current server time.
        /// </summary>
        public void SetData(long id, int itemCode, int itemCount)
        {
            m_Id = id;
            m_ItemCode = itemCode;
            m_ItemCount = itemCount;
            m_Level = 1;
            m_DeliveryCount = itemCount;
            m_UpdateTime = Singleton<UserManager>.Instance.GetServerTimeTick();
        }

        public void ClearData()
        {
            m_Id = 0;
            m_ItemCode = 0;
            m_ItemCount = 0;
            m_Level = 0;
            m_DeliveryCount = 0;
            m_UpdateTime = 0;
        }

        public void SetItemCode(int code)
        {
            m_ItemCode = code;
        }

        public void SetItemCount(int count)
        {
            m_ItemCount = count;
        }

        public void SetLevel(short level)
        {
            m_Level = level;
        }

        /// <summary>
        /// Changing the delivery count also stamps the current server time; the other setters leave
        /// m_UpdateTime alone.
        /// </summary>
        public void SetDeliveryCount(int count)
        {
            m_DeliveryCount = count;
            m_UpdateTime = Singleton<UserManager>.Instance.GetServerTimeTick();
        }

        public void SetUpdateTime(long time)
        {
            m_UpdateTime = time;
        }
    }

    /// <summary>
    /// rewardExp and is_complete live only here, not in DeliveryItemData. They start over as 0 and
    /// false whenever an entry is rebuilt from saved data, and assetData is looked up again from
    /// the code each time.
    /// </summary>
    public class HiDeliveryItem
    {
        public HiDeliveryItem()
        {
            Data = new DeliveryItemData();
            assetData = null;
            rewardExp = 0;
            is_complete = false;
        }

        public HiDeliveryItem(DeliveryItemData pQuestData)
        {
            Data = new DeliveryItemData(pQuestData);

            UpdateLocalData();
        }

        public HiDeliveryItem(long id, int itemCode, int itemCount)
        {
            Data = new DeliveryItemData(id, itemCode, itemCount);

            UpdateLocalData(); 
        }

        // <!-- 서버에서 다운 받는 정보 영역.
        public DeliveryItemData Data
        { get; private set; }

        // 애셋 데이터.
        public AssetDeliveryItem assetData
        { get; private set; }
        // 경험치.
        public int rewardExp
        { get; private set; }
        // complete status.
        public bool is_complete
        { get; private set; }
        // -->

        void UpdateLocalData()
        {
            assetData = Singleton<AssetManager>.Instance.DeliveryItem.FindCode(Data.m_ItemCode);
            rewardExp = 0;
            is_complete = false;
        }

        public long GetID()
        {
            return Data.m_Id;
        }

        public int GetItemCode()
        {
            return Data.m_ItemCode;
        }

        public int GetItemCount()
        {
            return Data.m_ItemCount;
        }

        public void SetComplete(bool on)
        {
            is_complete = on;
        }

        /// <summary>
        /// Experience needed for the next level is ten per level, so level 3 needs 30.
        /// </summary>
        public int GetLevelupExp()
        {
            int exp = (int)(Data.m_Level * 10 * 1f);
            return exp;
        }

        /// <summary>
        /// Progress is m_DeliveryCount divided by GetLevelupExp, capped at 1, and level 100 or
        /// above always shows full. For example, level 2 with 15 delivered gives 15/20 = 0.75.
        /// </summary>
        public float GetLevelupGauge()
        {
            if(Data.m_Level >= 100) {
                return 1f;
            }

            float gauge = (float)Data.m_DeliveryCount / GetLevelupExp();
            if(gauge > 1f) {
                gauge = 1f;
            }

            return gauge;
        }

        /// <summary>
        /// From level 100 on this shows the localized Max text, otherwise the same ratio as text,
        /// such as 15/20.
        /// </summary>
        public string GetLevelExpString()
        {
            string str = string.Empty;
            if (Data.m_Level >= 100)
            {
                str = Localization.Get("Max");
            }
            else
            {
                str = Data.m_DeliveryCount + "/" + GetLevelupExp();
            }
            return str;
        }
    }
}
