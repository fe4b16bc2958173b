/*
 * Defines a delivery quest as a list of item codes with required counts, all from one life type,
 * plus a wrapper that prices it and tests it against stock. A new quest draws one random
 * requirement for every delivery asset of its type, scaled by the player's level in that item. The
 * reward is the sum of asset points times required counts. IsPossibleComplete compares each
 * requirement with DeliveryManager's current stock, and is_complete blocks a second completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using EvvafenStd;
using GameAsset;
using UnityEngine;

namespace TalvoLio
{
    /// <summary>
    /// One requirement: an item code and the amount needed.
    /// </summary>
    public class CQuestItemData
    {
        public int itemCode;
        public int Count;

        public CQuestItemData()
        {
        }
    }

    /// <summary>
    /// A delivery data.
    /// </summary>
    public class DeliveryQuestData
    {
        public DeliveryQuestData()
        {
            ClearData();
        }

        /// <summary>
        /// m_ltItem is assigned by reference, so the copy and the source share one requirement
        /// list.
        /// </summary>
        public DeliveryQuestData(DeliveryQuestData pQuestData)
        {
            m_Id = pQuestData.m_Id;
            m_lifeType = pQuestData.m_lifeType;
            m_UpdateTime = pQuestData.m_UpdateTime;
            m_ltItem = pQuestData.m_ltItem;
        }

        /// <summary>
        /// Stamps the current server time and then builds a new random requirement list for the
        /// type.
        /// </summary>
        public DeliveryQuestData(long id, short lifetype)
        {
            SetData(id, lifetype, Singleton<UserManager>.Instance.GetServerTimeTick());

            // generate a item lis.
            SetQuestItem(lifetype);
        }
        public long m_Id { get; private set; }
        public short m_lifeType { get; private set; }
        public long m_UpdateTime { get; private set; }
        public List<CQuestItemData> m_ltItem { get; private set; }

        public long GetID()
        {
            return m_Id;
        }

        public void SetData(long id, short lifetype, long updateTime)
        {
            m_Id = id;
            m_lifeType = lifetype;
            m_UpdateTime = updateTime;
        }

        /// <summary>
        /// Overwrites an existing requirement and returns false for an index outside the list.
        /// </summary>
        private bool SetQuestItem(int index, int itemCode, short itemCount)
        {
            if (index < 0 || index >= m_ltItem.Count)
            {
                return false;
            }

            m_ltItem[index].itemCode = itemCode;
            m_ltItem[index].Count = itemCount;
            return true;
        }

        private void RefreshUpdateTime()
        {
            m_UpdateTime = Singleton<UserManager>.Instance.GetServerTimeTick();
        }

        public void ClearData()
        {
            m_Id = 0;
            m_lifeType = 0;
            m_UpdateTime = 0;
            // Leaves an empty list rather than null, so loops over m_ltItem still work on a
            // cleared object.
            m_ltItem = new List<CQuestItemData>();
        }
        private void SetQuestItem(short lifeType)
        {
            // clear item.
            m_ltItem = new List<CQuestItemData>();

            List<AssetDeliveryItem> assetList;
            // Every asset of the life type gets exactly one requirement, in the order of the asset
            // list.
            Singleton<AssetManager>.Instance.DeliveryItem.FindLifeTypeList(lifeType, out assetList);
            for (int count = 0; count < assetList.Count; ++count)
            {
                AssetDeliveryItem item = assetList[count];

                // Items the player does not hold count as level 1.
                short itemLevel = 1;
                HiDeliveryItem findItem = Singleton<DeliveryManager>.Instance.GetItemCode(item._code);
                if (findItem != null) {
                    itemLevel = findItem.Data.m_Level;
                }

                CQuestItemData newItem = new CQuestItemData();
                newItem.itemCode = item._code;
                // The upper bound is ten per level, capped at 999. Unity's integer Random.Range
                // excludes its maximum, so level 1 gives 1 to 9 and level 100 gives 1 to 998.
                int itemCount = itemLevel * 10;
                if(itemCount > 999) {
                    itemCount = 999;
                }
                newItem.Count = UnityEngine.Random.Range(1, itemCount);

                m_ltItem.Add (newItem);
            }
        }
    }

    public class HiDeliveryQuest
    {
        public HiDeliveryQuest()
        {
            Data = new DeliveryQuestData ();
            itemAssetList = new List<AssetDeliveryItem> ();
            rewardPoint = 0;
            is_complete = false;
        }

        public HiDeliveryQuest(DeliveryQuestData pQuestData)
        {
            Data = new DeliveryQuestData (pQuestData);

            UpdateLocalData ();
        }

        public HiDeliveryQuest(long id, short lifeType)
        {
            Data = new DeliveryQuestData (id, lifeType);

            UpdateLocalData ();
        }

        public DeliveryQuestData Data
        { get; private set; }
        // 아이템 애셋 데이터.
        public List<AssetDeliveryItem> itemAssetList
        { get; private set; }
        // 예약 경험치.
        public int rewardPoint
        { get; private set; }
        // complete status.
        public bool is_complete
        { get; private set; }

        void UpdateLocalData()
        {
            itemAssetList = new List<AssetDeliveryItem> ();

            // expected reward exp.
            // 아이템 애셋 데이터를 보상 경험치.
            rewardPoint = 0;
            // An unknown code is logged and skipped, so it adds no reward. itemAssetList can then
            // be shorter than m_ltItem, and its positions no longer line up with it. Example:
            // points 2 and 3 with counts 5 and 4 give 10 + 12 = 22.
            for (int count = 0; count < Data.m_ltItem.Count; ++count) {
                CQuestItemData itemData = Data.m_ltItem [count];
                AssetDeliveryItem itemAsset = Singleton<AssetManager>.Instance.DeliveryItem.FindCode (itemData.itemCode);
                if (itemAsset == null) {
                    Debug.LogError ("HiDeliveryQuest.UpdateLocalData ItemAsset Error!! itemCode=" + itemData.itemCode);
                    continue;
                }

                rewardPoint += itemAsset._point * itemData.Count;

                itemAssetList.Add(itemAsset);
            }

            is_complete = false;
        }

        public void SetComplete(bool on)
        {
            is_complete = on;
        }

        /// <summary>
        /// Each requirement is compared with the total held of that code, and a single shortfall
        /// fails the check.
        /// </summary>
        public bool IsPossibleComplete()
        {
            if(is_complete) {
                return false;
            }

            for (int count = 0; count < Data.m_ltItem.Count; ++count) {
                CQuestItemData itemData = Data.m_ltItem [count];
                int itemCount = Singleton<DeliveryManager>.Instance.GetItemCodeCount (itemData.itemCode);
                int reqCount = itemData.Count;
                if (reqCount > itemCount) {
                    // don't complete.
                    return false;
                }
            }

            return true;
        }
    }
}
