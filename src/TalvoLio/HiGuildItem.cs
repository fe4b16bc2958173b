/*
 * Three classes represent one guild item. SaveGuildItemData is a plain int and long snapshot used
 * for JSON storage. GuildItemData keeps code, count and update time in obscured types from
 * CodeStage.AntiCheat. HiGuildItem pairs that data with its asset row. Converting between the
 * first two copies the three values with casts. Every HiGuildItem constructor except the
 * parameterless one builds its own GuildItemData and then calls SetLocalData to bind the asset and
 * clamp the count.
 */
using System;
using EvvafenStd;
using GameAsset;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalvoLio
{
    /// <summary>
    /// SaveData serialises lists of this type to JSON, and LoadData builds them back from JSON.
    /// </summary>
    [Serializable()]
    public class SaveGuildItemData
    {
        public int code { get; private set; }
        public int count { get; private set; }

        public long updateTime { get; private set; }

        public SaveGuildItemData() { }

        /// <summary>
        /// Casts each obscured value to its plain type so that it can be serialised.
        /// </summary>
        public SaveGuildItemData(GuildItemData pItemData)
        {
            this.code = (int)pItemData.code;
            this.count = (int)pItemData.count;
            this.updateTime = (long)pItemData.updateTime;
        }
    }

    public class GuildItemData
    {
        public ObscuredInt code { get; private set; }		// 아이템 code
        public ObscuredInt count { get; private set; }     // 개수

        public ObscuredLong updateTime { get; private set; }     // 변경시간

        /// <summary>
        /// Starts with code, count and time all at 0, which HiGuildItem.IsExist treats as empty.
        /// </summary>
        public GuildItemData()
        {
            SetData(0, 0, 0);
        }

        public GuildItemData(GuildItemData pItemData)
        {
            this.code = pItemData.code;
            this.count = pItemData.count;
            this.updateTime = pItemData.updateTime;
        }

        public GuildItemData(SaveGuildItemData pItemData)
        {
            this.code = pItemData.code;
            this.count = pItemData.count;
            this.updateTime = pItemData.updateTime;
        }

        /// <summary>
        /// Stamps the update time with the current server tick from UserManager.
        /// </summary>
        public GuildItemData(int code, int count)
        {
            SetData(code, count, EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick());
        }

        public GuildItemData(int code, int count, long updateTime)
        {
            SetData(code, count, updateTime);
        }

        public void SetData(int code, int count, long updateTime)
        {
            this.code = code;
            this.count = count;
            this.updateTime = updateTime;
        }

        public void SetCode(int code)
        {
            this.code = code;
        }

        public void SetCount(int count)
        {
            this.count = count;
        }

        public void SetUpdateTime(long time)
        {
            this.updateTime = time;
        }

        public void ClearData()
        {
            this.code = 0;
            this.count = 0;
            this.updateTime = 0;
        }

        public override string ToString()
        {
            string log = "code:" + code + ",count:" + count + ",updateTime:" + updateTime;
            return log;
        }
    }

    public class HiGuildItem
    {
        public GuildItemData Data { get; private set; }
        public GameAsset.AssetItemData assetData { get; private set; }

        /// <summary>
        /// Leaves assetData null until SetCode or SetItem binds an asset row.
        /// </summary>
        public HiGuildItem()
        {
            this.Data = new GuildItemData();
            this.assetData = null;
        }
        public HiGuildItem(GuildItemData pGuildItem)
        {
            this.Data = new GuildItemData(pGuildItem);
            SetLocalData();
        }
        public HiGuildItem(SaveGuildItemData pGuildItem)
        {
            this.Data = new GuildItemData(pGuildItem);
            SetLocalData();
        }
        public HiGuildItem(int code, int itemCount)
        {
            this.Data = new GuildItemData(code, itemCount);
            SetLocalData();
        }
        public HiGuildItem(int code, int itemCount, long updateTime)
        {
            this.Data = new GuildItemData(code, itemCount, updateTime);
            SetLocalData();
        }

        public void ClearData()
        {
            this.Data.ClearData();
            this.assetData = null;
        }

        /// <summary>
        /// Looks up the asset row by code and lowers the count to the asset's _max when it is above
        /// it. For example, 120 with _max 99 becomes 99.
        /// </summary>
        public void SetLocalData()
        {
            this.assetData = Singleton<AssetManager>.Instance.ItemList.FindCode(this.Data.code);
            if (this.Data.count > this.assetData._max)
            {
                this.Data.SetCount(this.assetData._max);
            }
        }

        public int GetCode()
        {
            return this.Data.code;
        }

        public int GetCount()
        {
            return this.Data.count;
        }

        public bool IsExist()
        {
            if (this.Data.code == 0)
                return false;
            return true;
        }

        public void UpdateTime()
        {
            this.Data.SetUpdateTime(Singleton<UserManager>.Instance.GetServerTimeTick());
        }
        /// <summary>
        /// Accepts only codes found in the asset table. The count is kept as it is, and the update
        /// time is refreshed.
        /// </summary>
        public bool SetCode(int code)
        {
            AssetItemData pAssetData = Singleton<AssetManager>.Instance.ItemList.FindCode(code);
            if (pAssetData == null)
                return false;

            this.Data.SetCode(code);
            this.assetData = pAssetData;
            UpdateTime();
            return true;
        }

        /// <summary>
        /// Validates the code before overwriting, so an unknown code leaves this item unchanged.
        /// SetLocalData then re-clamps the copied count.
        /// </summary>
        public bool SetItem(GuildItemData pGuildItem)
        {
            AssetItemData pAssetData = Singleton<AssetManager>.Instance.ItemList.FindCode(pGuildItem.code);
            if (pAssetData == null)
                return false;

            this.Data.SetData(pGuildItem.code, pGuildItem.count, pGuildItem.updateTime);
            SetLocalData();
            return true;
        }

        public bool SetItem(int code, int count, long updateTime)
        {
            AssetItemData pAssetData = Singleton<AssetManager>.Instance.ItemList.FindCode(code);
            if (pAssetData == null)
                return false;

            this.Data.SetData(code, count, updateTime);
            SetLocalData();
            return true;
        }

        public override string ToString()
        {
            string log = "code:" + Data.code + ",count:" + Data.count + ",updateTime:" + Data.updateTime;
            return log;
        }

        public string GetItemNameString()
        {
            // Builds the same key as GuildItemManager.GetItemName, from the code modulo 100000.
            string itemName = "item_name_" + (GetCode() % 100000);
            return Localization.Get(itemName);
        }

        public string GetItemInfoString()
        {
            string itemInfo = "item_info_" + (GetCode() % 100000);
            return Localization.Get(itemInfo);
        }
    }
}
