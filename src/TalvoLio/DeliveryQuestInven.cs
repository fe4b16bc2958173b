/*
 * Keeps the delivery quest slots: a list capped at Max_Slot in which no two quests share an id.
 * The list is re-sorted by the quest data's m_lifeType after every add or remove, so the indexes
 * used by GetData and DelIndex shift whenever it changes. New quests either wrap supplied
 * DeliveryQuestData (AddItem) or take a fresh index from DeliveryManager (NewItem). RenewQuestList
 * rebuilds the whole list and stamps renewalTime with the server tick, and Clear resets that time
 * to 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalvoLio
{
    public class DeliveryQuestInven
    {
        public enum eSortType
        {
            ASC, DesC
        }

        /// <summary>
        /// The capacity and renewal time are stored as given; lifeType is handed to every quest
        /// that NewItem creates.
        /// </summary>
        public DeliveryQuestInven(int _max, long _renewalTime, short lifeType)
        {
            questList = new BetterList<HiDeliveryQuest>();
            Max_Slot = _max;
            renewalTime = _renewalTime;
            qeustLifeType = lifeType;
        }

        public BetterList<HiDeliveryQuest> questList { get; private set; }
        public int Max_Slot { get; private set; }
        public long renewalTime { get; private set; }
        public short qeustLifeType { get; private set; }

        public void Clear()
        {
            questList.Clear();
            renewalTime = 0;
        }

        public int GetCount()
        {
            return questList.size;
        }

        public long GetRenewalTime()
        {
            return renewalTime;
        }

        /// <summary>
        /// Always assigns a new list, which is empty when there are no quests; the ids come out in
        /// the current sorted order.
        /// </summary>
        public void GetIdList(out List<long> outIdList)
        {
            outIdList = new List<long>();
            System.Int16 PosLoop = 0;
            for (PosLoop = 0; PosLoop < questList.size; ++PosLoop)
            {
                outIdList.Add(questList[PosLoop].Data.GetID());
            }
        }

        /// <summary>
        /// Linear search on Data.m_Id that returns the first match, or null when none matches.
        /// </summary>
        public HiDeliveryQuest FindItem(long questId)
        {
            for (int itr = 0; itr < questList.size; ++itr)
            {
                if (questList[itr].Data.m_Id == questId)
                    return questList[itr];
            }

            return null;
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing, and DelIndex relies on that to
        /// report false.
        /// </summary>
        public HiDeliveryQuest GetData(int index)
        {
            if (index < 0 || index >= questList.size)
                return null;

            return questList[index];
        }

        /// <summary>
        /// Both add paths pass through this check: it returns false when all Max_Slot slots are
        /// full or when the id is already present.
        /// </summary>
        public bool IsAddItem(long questId)
        {
            if (GetCount() >= Max_Slot)
                return false;

            if (FindItem(questId) != null)
                return false;

            return true;
        }

        /// <summary>
        /// Slot n, counted from 0, asks for grade value n + 1, so with Max_Slot 3 the values 1, 2
        /// and 3 are requested. Any value that NewItem rejects leaves its slot empty, so the list
        /// can end up with fewer than Max_Slot quests.
        /// </summary>
        public void RenewQuestList()
        {
            questList.Clear();

            for (System.Int16 PosLoop = 0; PosLoop < Max_Slot; ++PosLoop)
            {
                NewItem((TalvoLio.eKnightLifeGrade)(PosLoop + 1));
            }

            // The time is stamped after the refill, even when some slots stayed empty.
            renewalTime = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
        }

        public bool AddItem(DeliveryQuestData pQuestData)
        {
            if (IsAddItem(pQuestData.GetID()) == false)
                return false;

            HiDeliveryQuest newItem = new HiDeliveryQuest(pQuestData);
            questList.Add(newItem);

            SortGrade(eSortType.ASC);
            return true;
        }

        /// <summary>
        /// Rolls 1 to 100 and maps each band of 20 to one grade, so each grade has a one-in-five
        /// chance. A roll of 37 is past 20 but not past 40, which gives Grade_2. The last branch
        /// covers 81 to 100, so every roll sets a grade.
        /// </summary>
        public bool NewItem()
        {
            int iPercent = UnityEngine.Random.Range(1, 101);
            eKnightLifeGrade grade = eKnightLifeGrade.Grade_1;
            if (iPercent <= 20)
            {
                grade = eKnightLifeGrade.Grade_1;
            }
            else if (iPercent <= 40)
            {
                grade = eKnightLifeGrade.Grade_2;
            }
            else if (iPercent <= 60)
            {
                grade = eKnightLifeGrade.Grade_3;
            }
            else if (iPercent <= 80)
            {
                grade = eKnightLifeGrade.Grade_4;
            }
            else if (iPercent <= 100)
            {
                grade = eKnightLifeGrade.Grade_5;
            }
                
            return NewItem(grade);
        }

        /// <summary>
        /// Grade_Min and Grade_Max are exclusive bounds: a grade at or beyond either one returns
        /// false before any index is generated.
        /// </summary>
        public bool NewItem(eKnightLifeGrade questGrade)
        {
            if (questGrade <= eKnightLifeGrade.Grade_Min ||
                questGrade >= eKnightLifeGrade.Grade_Max)
                return false;

            long idx = EvvafenStd.Singleton<DeliveryManager>.Instance.GenerateItemIndex();
            if (IsAddItem(idx) == false)
                return false;

            HiDeliveryQuest newItem = null;
            newItem = new HiDeliveryQuest(idx, qeustLifeType);
            questList.Add(newItem);

            SortGrade(eSortType.ASC);
            return true;
        }

        /// <summary>
        /// Returns false when the id is unknown; otherwise it removes the quest and re-sorts.
        /// </summary>
        public bool DelItem(long questId)
        {
            HiDeliveryQuest item = FindItem(questId);
            if (item == null)
                return false;

            questList.Remove(item);
            SortGrade(eSortType.ASC);
            return true;
        }

        public bool DelIndex(int index)
        {
            HiDeliveryQuest item = GetData(index);
            if (item == null)
                return false;

            questList.Remove(item);
            SortGrade(eSortType.ASC);
            return true;
        }

        /// <summary>
        /// Orders quests by Data.m_lifeType with the smaller value first; equal types compare as 0.
        /// </summary>
        public int SortLifeTypeAscFunc(HiDeliveryQuest questData1, HiDeliveryQuest questData2)
        {
            if (questData1.Data.m_lifeType > questData2.Data.m_lifeType)
                return 1;
            else if (questData1.Data.m_lifeType < questData2.Data.m_lifeType)
                return -1;
            return 0;
        }

        public int SortLifeTypeDescFunc(HiDeliveryQuest questData1, HiDeliveryQuest questData2)
        {
            if (questData1.Data.m_lifeType > questData2.Data.m_lifeType)
                return 1;
            else if (questData1.Data.m_lifeType < questData2.Data.m_lifeType)
                return -1;
            return 0;
        }

        /// <summary>
        /// Called after every change so the list stays ordered by life type.
        /// </summary>
        private void SortGrade(eSortType sortType)
        {
            if (eSortType.ASC == sortType)
            {
                questList.Sort(SortLifeTypeAscFunc);
            }
            else if (eSortType.DesC == sortType)
            {
                questList.Sort(SortLifeTypeDescFunc);
            }
        }

    }
}
