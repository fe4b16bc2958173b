/*
 * Holds the guild's item stacks in one list, with at most one entry per item code and at most 64
 * distinct entries. The list is re-sorted ascending by asset code after each new entry and after
 * each removal. Adding to a held code merges into that stack and clamps it to the asset's _max. A
 * new code needs a free slot and a positive count. IsAddItem holds these rules, and both AddItem
 * and NewItem check it before changing anything. Setting a count of 0 or less removes the entry.
 */
using UnityEngine;
using EvvafenStd;
using System;
using System.Collections.Generic;
using GameAsset;

#pragma warning disable // 비활성화
#pragma warning restore // 프래그마 경고 메시지에 대한 경고 수준을 복원
#pragma warning disable 0414 // 이 경고 비활성화 하면서 설정한 Filed는, 사용하지 않아도 로그가 남지 않음...

namespace TalvoLio
{
    public class HiGuildInventory
    {
        public BetterList<HiGuildItem> itemList { get; private set; }

        /// <summary>
        /// Limits the number of distinct codes, not the total units; stacking onto a held code is
        /// not counted against it.
        /// </summary>
        public int max_slot { get; private set; }

        public HiGuildInventory()
        {
            itemList = new BetterList<HiGuildItem>();
            max_slot = 64;
        }

        public void Clear()
        {
            itemList.Clear();
        }

        public int GetCount()
        {
            return itemList.size;
        }

        /// <summary>
        /// Fills a new list with every held code, widened to long, in sorted order.
        /// </summary>
        public void GetCodeList(out List<long> outCodeList)
        {
            outCodeList = new List<long>();
            for (int i = 0; i < itemList.size; i++)
            {
                outCodeList.Add(itemList[i].GetCode());
            }
        }

        public HiGuildItem FindItem(int itemCode)
        {
            for (int i = 0; i < itemList.size; i++)
            {
                if (itemList[i].Data.code == itemCode)
                    return itemList[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the first match in sorted order, or null when nothing matches.
        /// </summary>
        public HiGuildItem FindItem(short type, short grade, short index)
        {
            for (int i = 0; i < itemList.size; i++)
            {
                if (itemList[i].assetData._type == type &&
                    itemList[i].assetData._grade == grade &&
                    itemList[i].assetData._index == index)
                    return itemList[i];
            }
            return null;
        }

        /// <summary>
        /// Only checks that the code exists in the asset table; the count is ignored.
        /// </summary>
        public bool IsValidData(int _itemCode, int _itemCount)
        {
            AssetItemData pAssetItemData = Singleton<AssetManager>.Instance.ItemList.FindCode(_itemCode);
            if (pAssetItemData == null)
                return false;

            return true;
        }

        public bool IsMaxSlot(int _addItemCode, int _itemCount)
        {
            if (IsValidData(_addItemCode, _itemCount) == false)
                return false;

            if (FindItem(_addItemCode) == null && GetCount() >= max_slot)
                return true;


            return false;
        }

        /// <summary>
        /// Unknown codes always fail. For a held code, the new total must stay above 0: for
        /// example, 5 held plus -2 passes. For a new code, a free slot and a positive count are
        /// required.
        /// </summary>
        public bool IsAddItem(int _itemCode, int _itemCount)
        {
            AssetItemData pAssetItemData = Singleton<AssetManager>.Instance.ItemList.FindCode(_itemCode);
            if (pAssetItemData == null)
                return false;

            int tempCount = 0;
            HiGuildItem findItem = FindItem(_itemCode);
            if (findItem != null)
            {
                tempCount = findItem.GetCount() + _itemCount;
            }
            else
            {
                tempCount = _itemCount;
                if (GetCount() >= max_slot)
                {
                    return false;
                }
            }

            if (tempCount <= 0)
                return false;
            
            return true;
        }

        /// <summary>
        /// The stored entry is built from a copy of pItemData, so the caller's object is not kept
        /// in the list.
        /// </summary>
        public bool AddItem(GuildItemData pItemData)
        {
            if (IsAddItem(pItemData.code,pItemData.count) == false)
                return false;

            // 같은 류의 아이템이 있으면 갯수를 넣어준다.
            HiGuildItem pGrantItem = FindItem(pItemData.code);
            if (pGrantItem != null)
            {
                int itemcount = pGrantItem.Data.count + pItemData.count;
                if (itemcount > pGrantItem.assetData._max)
                {
                    itemcount = pGrantItem.assetData._max;
                }
                pGrantItem.Data.SetCount(itemcount);
                return true;
            }

            // 새로운 아이템 생성.
            HiGuildItem pNewItem = new HiGuildItem(pItemData);
            itemList.Add(pNewItem);
            SortItemList();
            return true;
        }

        public bool NewItem(int code, int count)
        {
            // Rejects non-positive counts up front, because IsAddItem on its own would let a
            // negative count reduce a held stack.
            if (count <= 0)
                return false;

            if (IsAddItem(code,count) == false)
                return false;

            // 같은 류의 아이템이 있으면 갯수를 넣어준다.
            HiGuildItem pGrantItem = FindItem(code);
            if (pGrantItem != null)
            {
                int itemcount = pGrantItem.Data.count + count;
                if (itemcount > pGrantItem.assetData._max)
                {
                    itemcount = pGrantItem.assetData._max;
                }
                pGrantItem.Data.SetCount(itemcount);
                return true;
            }

            // 새로운 아이템 생성.
            HiGuildItem pNewItem = new HiGuildItem(code, count);
            itemList.Add(pNewItem);
            SortItemList();
            return true;
        }

        /// <summary>
        /// An unheld code is created through NewItem, which fails for counts of 0 or less.
        /// </summary>
        public bool SetItemCount(int code, int count)
        {
            HiGuildItem pItem = FindItem(code);
            if (pItem == null)
            {
                return NewItem(code, count);
            }
            return SetItemCount(pItem, count);
        }

        public bool SetItemCount(HiGuildItem pItem, int count)
        {
            if (pItem == null)
                return false;

            // A count of 0 or less removes the whole entry instead of storing an empty stack.
            if (count <= 0)
            {
                return DelItem(pItem.GetCode());
            }

            int itemcount = count;
            if (itemcount > pItem.assetData._max)
            {
                itemcount = pItem.assetData._max;
            }
            pItem.Data.SetCount(itemcount);
            return true;
        }


        /// <summary>
        /// Removes the first entry with this code and reports whether one was found.
        /// </summary>
        public bool DelItem(int itemCode)
        {
            for (int ii = 0; ii < itemList.size; ii++)
            {
                if (itemList[ii].Data.code == itemCode)
                {
                    bool removed = itemList.Remove(itemList[ii]);
                    SortItemList();

                    return removed;
                }
            }
            return false;
        }

        void SortItemList()
        {
            itemList.Sort(SortItemCodeFunc);
        }

        /// <summary>
        /// Orders entries ascending by asset code; equal codes compare as 0. Every entry reaching
        /// the sort therefore needs a non-null assetData.
        /// </summary>
        int SortItemCodeFunc(HiGuildItem leftData, HiGuildItem rightData)
        {
            if (leftData.assetData._code > rightData.assetData._code)
            {
                return 1;
            }
            else if (leftData.assetData._code < rightData.assetData._code)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    
    }
}
