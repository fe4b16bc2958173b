/*
 * Runs the delivery stock and the delivery quest list as one shared singleton and keeps both in
 * encrypted player preferences. LoadData must run before the stock is used. It either restores the
 * saved JSON and id counters or, when the stored data version does not match, seeds a starting
 * stock and fresh quests. Stock changes go through NewItem and DelItem, which save when asked.
 * Category delivery sums coin values, empties that category and raises each item's delivery count.
 * Quests are checked against the stock by item code and marked done by CompleteDelivery.
 */
#define DEBUG_LOG_CONTENTS
using System.Collections.Generic;
using EvvafenStd;
using GameAsset;
using Newtonsoft.Json;
using UnityEngine;
using ProtoBuf;
using LitJson;

namespace TalvoLio
{
    public class DeliveryManager : Singleton<DeliveryManager>
    {
        public DeliveryManager()
        {
            itemGenId = 0;
            questGenId = 0;
            bLoadData = false;
            itemInven = new HiDeliveryInventory();
            // questInven is the list that is saved and restored; questTypeInven gets one list for
            // each index 0 to 3, passed as the third argument.
            questInven = new DeliveryQuestInven(5, 0, 4);

            questTypeInven = new DeliveryQuestInven[4];
            for (int count = 0; count < 4; ++count) {
                questTypeInven[count] = new DeliveryQuestInven(5, 0, (short)count);
            }
        }

        /// <summary>
        /// Mirrors the last id written to the deliveryIndex preference; GenerateItemIndex reloads
        /// it from there before incrementing.
        /// </summary>
        public long itemGenId
        { get; protected set; }
        // 유니크 생성
        public long questGenId
        { get; protected set; }
        // Load status.
        public bool bLoadData
        { get; protected set; }
        // Inventory.
        public HiDeliveryInventory itemInven
        { get; private set; }
        public DeliveryQuestInven questInven
        { get; private set; }
        public DeliveryQuestInven[] questTypeInven
        { get; private set; }

        // Clear data.
        public void ClearData()
        {
            // Empties both inventories and clears the loaded flag, so a later LoadData reads from
            // preferences again.
            itemInven.Clear();
            questInven.Clear();

            for(int count = 0; count < 4; count++) {
                questTypeInven[count].Clear();
            }

            bLoadData = false;
        }

        // Set default data.
        public void SetDefaultData()
        {
            // Stores the version tag that LoadData checks before trusting saved data.
            Singleton<VersionManager>.Instance.Save("quest_data_ver", "150318a");

            itemGenId = 0;
            // Both id counters restart at zero and are written straight to preferences.
            Crypto.SetPrefsLong("deliveryIndex", itemGenId);

            questGenId = 0;
            Crypto.SetPrefsLong("questGenerateIndex", questGenId);

            // Clearing comes after the counter reset and before anything new is created, so the
            // fresh quests and seeded items are the only content.
            ClearData();

            // 초기 퀘스트 및 아이템 갯수.
            questInven.RenewQuestList();

            for (int count = 0; count < 4; count++) {
                questTypeInven[count].RenewQuestList();
            }

            // Seeds three of each listed code. Each accepted new code draws an id from
            // GenerateItemIndex, so after the reset the first one gets 1.
            itemInven.NewItem(10001101, 3);
            itemInven.NewItem(10001102, 3);
            itemInven.NewItem(10001103, 3);
            itemInven.NewItem(10001104, 3);
            itemInven.NewItem(10001105, 3);
            itemInven.NewItem(10001106, 3);
            itemInven.NewItem(10001201, 3);
            itemInven.NewItem(10001202, 3);
            itemInven.NewItem(10001203, 3);
            itemInven.NewItem(10001204, 3);
            itemInven.NewItem(10001205, 3);
            itemInven.NewItem(10001206, 3);
            itemInven.NewItem(10001301, 3);
            itemInven.NewItem(10001302, 3);
            itemInven.NewItem(10001303, 3);
            itemInven.NewItem(10001304, 3);
            itemInven.NewItem(10001305, 3);
            itemInven.NewItem(10001306, 3);
            itemInven.NewItem(10001401, 3);
            itemInven.NewItem(10001402, 3);
            itemInven.NewItem(10001403, 3);
            itemInven.NewItem(10001404, 3);
            itemInven.NewItem(10001405, 3);
            itemInven.NewItem(10001406, 3);
            itemInven.NewItem(10001501, 3);
            itemInven.NewItem(10001502, 3);
            itemInven.NewItem(10001503, 3);
            itemInven.NewItem(10001504, 3);
            itemInven.NewItem(10001505, 3);
            itemInven.NewItem(10001506, 3);

            // SaveData also sets bLoadData, so after a reset the manager counts as loaded.
            SaveData();
        }

        /// <summary>
        /// Load items. 아이템 정보를 불러온다.
        /// </summary>
        public void LoadData()
        {
            // A second call does nothing until ClearData resets the flag.
            if(IsLoadedData()) {
                return;
            }

            if(!Singleton<VersionManager>.Instance.Check("quest_data_ver", "150318a")) {
                SetDefaultData();
                return;
            }

            ClearData();

            // The id counters are restored so new ids continue after the saved ones.
            itemGenId = Crypto.GetPrefsLong("deliveryIndex", 0);
            questGenId = Crypto.GetPrefsLong("questGenerateIndex", 0);

            // Load item data.
            Debug.Log("LoadData - delivery item data.");
            string itemJSON = Crypto.GetPrefsString("delivery_item_list", string.Empty);
            List<DeliveryItemData> item_list = new List<DeliveryItemData>();
            // An empty string means nothing was saved and leaves an empty list. Saving writes with
            // Newtonsoft.Json and this reads the same text with LitJson's JsonMapper.
            if(itemJSON.Length > 0) {
                item_list = JsonMapper.ToObject<List<DeliveryItemData>>(itemJSON);
            }

            for(int count = 0; count < item_list.Count; ++count)
            {
                DeliveryItemData item_data = item_list[count];
                // Each entry goes through AddItem, so an entry with an unknown code or a repeated
                // id is dropped, and one with an already loaded code is merged.
                itemInven.AddItem(item_data);
            }

            // Load quest data.
            Debug.Log("LoadData - delivery quest data.");
            string deliveryQuestJSON = Crypto.GetPrefsString("delivery_quest_list", string.Empty);
            List<DeliveryQuestData> deliveryQuestList = new List<DeliveryQuestData>();
            if(deliveryQuestJSON.Length > 0) {
                deliveryQuestList = JsonMapper.ToObject<List<DeliveryQuestData>>(deliveryQuestJSON);
            }

            for(short count = 0; count < deliveryQuestList.Count; ++count) {
                DeliveryQuestData packet = deliveryQuestList[count];
                // Only questInven is restored here.
                questInven.AddItem(packet);
            }

            bLoadData = true;
        }

        /// <summary>
        /// Writes the whole stock and the questInven list as JSON on every call and marks the data
        /// as loaded. The lists in questTypeInven are not written.
        /// </summary>
        public void SaveData()
        {
            // Save delivery item data.
            List<DeliveryItemData> item_list = new List<DeliveryItemData>();
            for(int count = 0; count < itemInven.itemList.Count; count++)
            {
                HiDeliveryItem item = itemInven.itemList[count];
                // Stores each entry's live DeliveryItemData, so the JSON shows the counts at the
                // moment of the call.
                item_list.Add(item.Data);
            }
            Debug.Log("SaveData - deliveryitem data.");
            string itemJSON = JsonConvert.SerializeObject(item_list);
            Crypto.SetPrefsString("delivery_item_list", itemJSON);

            // Save quest data.
            List<DeliveryQuestData> deliveryQuestList = new List<DeliveryQuestData>();
            for(short count = 0; count < questInven.questList.size; count++) {
                DeliveryQuestData data = questInven.questList[count].Data;
                deliveryQuestList.Add(data);
            }
            Debug.Log("SaveData - delivery quest data.");
            string deliveryQuestJSON = JsonConvert.SerializeObject(deliveryQuestList);
            Crypto.SetPrefsString("delivery_quest_list", deliveryQuestJSON);

            bLoadData = true;
        }

        public bool IsLoadedData()
        {
            return bLoadData;
        }

        // Generate a unique id.
        public long GenerateItemIndex()
        {
            // Reads the counter back from preferences before incrementing and writes it at once,
            // so ids keep rising across sessions even if SaveData is never called. With 41 stored,
            // the call stores and returns 42.
            itemGenId = Crypto.GetPrefsLong("deliveryIndex", 0);
            itemGenId++;
            Crypto.SetPrefsLong("deliveryIndex", itemGenId);

            return itemGenId;
        }

        // Generate a unique id.
        public long GenerateQuestIndex()
        {
            // Same scheme as GenerateItemIndex, on its own counter.
            questGenId = Crypto.GetPrefsLong("questGenerateIndex", 0);
            questGenId++;
            Crypto.SetPrefsLong("questGenerateIndex", questGenId);

            return questGenId;
        }

        public int GetItemCount()
        {
            return itemInven.GetCount ();
        }

        /// <summary>
        /// index is a position in the inventory list, not an item id; out-of-range values give
        /// null.
        /// </summary>
        public HiDeliveryItem FindIndex(int index)
        {
            if (index < 0 || index >= GetItemCount ()) {
                return null;
            }

            return itemInven.itemList[index];
        }

        public HiDeliveryItem GetItem(long itemId)
        {
            HiDeliveryItem item = null;

            item = itemInven.FindItem(itemId);

            return item;
        }

        /// <summary>
        /// Returns 0 both for an unknown id and for an entry whose count has dropped to zero.
        /// </summary>
        public int GetItemCount(long itemId)
        {
            HiDeliveryItem item = GetItem(itemId);
            if(item == null) {
                return 0;
            }

            return item.GetItemCount();
        }

        public HiDeliveryItem GetItemCode(int itemCode)
        {
            HiDeliveryItem item = null;

            item = itemInven.FindItemCode(itemCode);

            return item;
        }

        /// <summary>
        /// Quests test stock with this, by code rather than by id.
        /// </summary>
        public int GetItemCodeCount(int itemCode)
        {
            HiDeliveryItem item = GetItemCode(itemCode);
            if (item == null) {
                return 0;
            }

            return item.GetItemCount();
        }

        // 아이템을 더 추가할 수 있나?
        public bool IsAddItem(int itemCode, short itemCount)
        {
            return itemInven.IsAddItem(itemCode, itemCount);
        }

        /// <summary>
        /// Saves only when the add succeeded and IsSave is set; passing false lets a caller group
        /// several changes into one SaveData.
        /// </summary>
        public bool NewItem(int itemCode, short itemCount, bool IsSave)
        {
            bool result = itemInven.NewItem(itemCode, itemCount);

            if (result && IsSave) {
                SaveData ();
            }

            return result;
        }

        /// <summary>
        /// Refuses to take more than is held; otherwise it lowers the count in place. The entry
        /// stays in the list even at zero, keeping its level and delivery count. With 3 held,
        /// taking 3 leaves an entry at 0, and taking 4 returns false.
        /// </summary>
        public bool DelItem(HiDeliveryItem pFindItem, int itemCount, bool IsSave)
        {
            if (itemCount > pFindItem.GetItemCount()) {
                return false;
            }

            // 줄어든 수량.
            int changeItemCount = (short)(pFindItem.GetItemCount() - itemCount);
            pFindItem.Data.SetItemCount(changeItemCount);

            if (IsSave) {
                SaveData ();
            }

            return true;
        }

        public bool DelItem(long itemId, short itemCount, bool IsSave)
        {
            HiDeliveryItem pFindItem = GetItem(itemId);
            if (pFindItem == null) {
                return false;
            }

            return DelItem (pFindItem, itemCount, IsSave);
        }

        public bool DelItemCode(int itemCode, short itemCount, bool IsSave)
        {
            HiDeliveryItem pFindItem = GetItemCode(itemCode);
            if(pFindItem == null) {
                return false;
            }

            return DelItem(pFindItem, itemCount, IsSave);
        }

        /// <summary>
        /// Sums the counts of every entry whose asset _lifeType matches. Every entry's assetData is
        /// read, so each entry needs an asset record.
        /// </summary>
        public int GetDeliveryItemCount(short lifeType)
        {
            int count = 0;
            for (int i = 0; i < itemInven.itemList.Count; ++i)
            {
                HiDeliveryItem item = itemInven.itemList[i];
                if (item.assetData._lifeType == lifeType)
                    count += item.GetItemCount();
            }
            return count;
        }

        /// <summary>
        /// Same scan weighted by the asset's _point: counts 3 and 4 with points 5 and 2 give 15 + 8
        /// = 23.
        /// </summary>
        public int GetDeliveryExp(short lifeType)
        {
            int total_count = 0;
            for (int i = 0; i < itemInven.itemList.Count; ++i)
            {
                HiDeliveryItem item = itemInven.itemList[i];
                if (item.assetData._lifeType == lifeType)
                    total_count += item.assetData._point * item.GetItemCount();
            }
            return total_count;
        }

        /// <summary>
        /// The coin total works the same way, using _coin.
        /// </summary>
        public int GetDeliveryGold(short lifeType)
        {
            int total = 0;
            for (int i = 0; i < itemInven.itemList.Count; ++i)
            {
                HiDeliveryItem item = itemInven.itemList[i];
                if (item.assetData._lifeType == lifeType)
                    total += item.assetData._coin * item.GetItemCount();
            }
            return total;
        }

        /// <summary>
        /// Adds the delivered amount to the entry's running m_DeliveryCount, which the level gauge
        /// reads. This also refreshes the entry's update time.
        /// </summary>
        private void DeliveryReward(HiDeliveryItem pItemData, int deliveryCount)
        {
            int deliveryCnt = pItemData.Data.m_DeliveryCount + deliveryCount;
            pItemData.Data.SetDeliveryCount(deliveryCnt);
        }

        /// <summary>
        /// Delivers the whole held amount of every item in the category at once. Each matching
        /// entry is emptied to zero and its delivery count raised by what it had. Returns false
        /// without saving if the category holds nothing or its total coin value is zero; otherwise
        /// it saves once after the loop.
        /// </summary>
        public bool DeliveryItemFromType(short lifeType)
        {
            int _count = GetDeliveryItemCount(lifeType);
            if (_count <= 0)
                return false;

            int sumGold = 0;
            int sumExp = GetDeliveryExp(lifeType);

            for (int i = 0; i < itemInven.itemList.Count; ++i)
            {
                HiDeliveryItem item = itemInven.itemList[i];
                if (item.assetData._lifeType == lifeType)
                {
                    int deliveryCount = item.GetItemCount();
                    sumGold += item.assetData._coin * deliveryCount;
                    // IsSave is false here so the loop does not write preferences once per item.
                    if (DelItem(item, deliveryCount, false))
                    {
                        DeliveryReward(item, deliveryCount);
                    }
                }
            }

            if (sumGold <= 0)
                return false;

            // The delivered points go to the life type's building (its knight action is one past the
            // life type) and the coins to the guild.
            AssetBuildData buildAsset = Singleton<AssetManager>.Instance.BuildList.FindKnightAction((short)(lifeType + 1));
            Singleton<BuildManager>.Instance.SetBuildExp(buildAsset._index, Singleton<BuildManager>.Instance.GetBuildExp(buildAsset._index) + sumExp, 0);
            Singleton<GuildManager>.Instance.ChargeMoney((int)MONEY_TYPE.GOLD, sumGold, true, 1);

            SaveData();
            return true;
        }

        /// <summary>
        /// Looks only in questInven, so quests in questTypeInven are not found here.
        /// </summary>
        public HiDeliveryQuest GetDeliveryQuest(long questId)
        {
            HiDeliveryQuest item = questInven.FindItem(questId);

            return item;
        }

        /// <summary>
        /// 새로해버리기.
        /// </summary>
        public void RenewalDelivery()
        {
            // Replaces the questInven list and saves at once, so the new quests survive a restart.
            questInven.RenewQuestList();
            SaveData();
        }

        /// <summary>
        /// 실제로 배송해버리기. UI 버튼 눌렀을때.
        /// 실제로 이미 조건은 게임에서 확인 받은 상황.
        /// </summary>
        /// <returns>The delivery.</returns>
        public bool CompleteDelivery(long questId)
        {
            // Succeeds only for a quest that exists, is not yet complete, is covered by the
            // current stock and has a positive reward.
            HiDeliveryQuest pQuest = GetDeliveryQuest(questId);
            if(pQuest == null) {
                return false;
            }

            // 완료 처리 가능한지?
            if(!pQuest.IsPossibleComplete()) {
                return false;
            }
            
            int rewardPoint = pQuest.rewardPoint;
            if(rewardPoint <= 0) {
                return false;
            }

            // Only the quest flag changes here; the stock is not lowered and nothing is saved.
            pQuest.SetComplete(true);

            return true;
        }

        public void UpdateDelivery()
        {
        }
    }
}
