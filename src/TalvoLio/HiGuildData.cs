/*
 * Extends GuildData with per-mode heart records and ties their caps to VIP points. Points turn
 * into a VIP level through the GetVIPCost thresholds. GetMaxHeart then turns that level into the
 * stage cap (index 0) or PvP cap (index 1) through BALANCE. SetVipPoint pushes the new caps into
 * every record through UpdateVipReward and UpdateHeartMax. Each HiHeartData holds a count and a
 * charge time, runs GameUtil.UpdateHeartData after each change and saves through GuildManager.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using EvvafenStd;

namespace TalvoLio
{    
    public class HiGuildData : GuildData            // 길드 데이터 (확장)
    {        
        public List<HiHeartData> heartList;         // 하트 데이터 리스트

        public HiGuildData()
            : base()
        {
            // Both constructors rebuild heartList with zero counts, so the caps come from whatever
            // vipPoint the base constructor left.
            InitHeartData(false);
        }

        public HiGuildData(SaveGuildData pData)
            : base(pData)
        {
            InitHeartData(false);
        }

        public void SetVipPoint(int _point)
        {
            vipPoint = _point;

            UpdateVipReward();
        }

        public void UpdateVipReward()
        {
            UpdateHeartMax();
        }

        public void UpdateHeartMax()
        {
            // Only the cap changes here; counts stay as they are until the next SetHeart or update
            // call.
            foreach(HiHeartData data in heartList)
            {
                int vipMaxHeart = GetMaxHeart(data.m_Index);
                if (data.m_MaxHeart != vipMaxHeart)
                    data.SetMaxHeart(vipMaxHeart);
            }
        }
        

        public static int GetVIPCost(int _level)
        {
            // Level 0 or below costs nothing, and every level above 15 costs 10000.
            if (_level <= 0)
                return 0;

            if (_level > 15)
                return 10000;

            switch(_level)
            {
                case 1: return 100;
                case 2: return 200;
                case 3: return 500;
                case 4: return 1000;
                case 5: return 1500;
                case 6: return 2000;
                case 7: return 2500;
                case 8: return 3000;
                case 9: return 3500;
                case 10: return 4000;
                case 11: return 5000;
                case 12: return 6000;
                case 13: return 7000;
                case 14: return 8000;
                case 15: return 10000;

                case 16: return 12000;
                case 17: return 14000;
                case 18: return 16000;
                case 19: return 18000;
                case 20: return 20000;
                case 21: return 22000;
                case 22: return 24000;
                case 23: return 26000;
                case 24: return 28000;
                case 25: return 30000;
                case 26: return 32000;
                case 27: return 34000;
                case 28: return 36000;
                case 29: return 38000;
                case 30: return 40000;
            }
            
            return 0;
        }

        public int GetVIPLevel()
        {
            // find vip level

            int point = vipPoint;
            if (point <= 0)
                return 0;

            int curLevel = 0;
            // Walks the thresholds from level 1 upward and stops at the first one not met. For
            // example, 1200 points pass 100, 200, 500 and 1000 but not 1500, which gives level 4.
            // The loop ends at 15, so the result is always 0 to 15.
            for (int i = 0; i < 15; ++i)
            {
                int _level = i + 1;
                int _vipLevelPoint = GetVIPCost(_level);
                if (point >= _vipLevelPoint)
                {
                    curLevel = _level;
                    continue;
                }

                break;
            }            

            return curLevel;
        }

        public int GetMaxHeart(int _index)
        {
            int max_heart = 0;

            int vipLevel = GetVIPLevel();
            // Any index other than 0 or 1 gets a cap of 0.
            if (_index == 0)
                max_heart = BALANCE.GetStageHeartMaxToVipLevel(vipLevel);
            else if( _index == 1)
                max_heart = BALANCE.GetPvpHeartMaxToVipLevel(vipLevel);

            return max_heart;
        }

        /// <summary>
        /// With true, each record starts full with charge time 0; with false, as both constructors
        /// use it, counts start at 0 and are stamped with the current server time.
        /// </summary>
        public void InitHeartData(bool _maxHeart)            // 신규 유저 하트 데이터 셋팅
        {
            // The list is replaced first, so any earlier records are discarded.
            heartList = new List<HiHeartData>();

            int max_heart = GetMaxHeart(0);
            int pvp_max_heart = GetMaxHeart(1);

            if (_maxHeart)
            {
                HiHeartData hiHeart = GetHeartData(0);
                HiHeartData pvpHeart = GetHeartData(1);

                if (hiHeart == null)
                    AddHeartData(0, max_heart, 0, max_heart, 300000);
                else if (hiHeart.m_Data.count < max_heart)
                    hiHeart.SetHeart(max_heart);

                if (pvpHeart == null)
                    AddHeartData(1, pvp_max_heart, 0, pvp_max_heart, 1800000);
                else if (hiHeart.m_Data.count < pvp_max_heart)
                    pvpHeart.SetHeart(pvp_max_heart);
            }
            else
            {
                long time = Singleton<UserManager>.Instance.GetServerTimeTick();

                AddHeartData(0, 0, time, max_heart, 300000);
                AddHeartData(1, 0, time, pvp_max_heart, 1800000);
            }
        }

        bool AddHeartData(int _index, int _count, long _time, int _MaxHeart, long _DefChargeTime)
        {
            if (heartList == null)
                heartList = new List<HiHeartData>();

            // Each index appears at most once; a second add for the same index is refused.
            if (heartList.Exists(item => item.m_Index == _index))
                return false;

            HiHeartData pAddHeart = new HiHeartData(_index, _count, _time, _MaxHeart, _DefChargeTime);
            heartList.Add(pAddHeart);

            return true;
        }

        public HiHeartData GetHeartData(int _index)
        {
            // Returns null when no record has that index.
            return heartList.Find(item => item.m_Index == _index);
        }

        /// <summary>
        /// Returns false when the index is missing or the count is unchanged.
        /// </summary>
        public bool SetHeartCount(int _index, int _count)
        {
            HiHeartData pData = GetHeartData(_index);
            if (pData != null)
            {
                return pData.SetHeart(_count);
            }

            return false;
        }

        public void BonusStageHeart(int _value)        // 스테이지 하트 리필 구매
        {
            // Sets the count rather than adding to it. It relies on the first record being index
            // 0, which is the order InitHeartData adds them in.
            heartList[0].SetHeart(_value);
        }
    }
    

    /// <summary>
    /// A plain pair of count and charge time; the third constructor copies both fields into a new
    /// instance.
    /// </summary>
    public class HeartData
    {
        public int count;
        public long chargeTime;

        public HeartData()
        {
            this.count = 0;
            this.chargeTime = 0;
        }

        public HeartData(int _count, long _time)
        {
            this.count = _count;
            this.chargeTime = _time;
        }

        public HeartData(HeartData copyData)
        {
            this.count = copyData.count;
            this.chargeTime = copyData.chargeTime;
        }
    }

    public class HiHeartData                        // 하트 데이터
    {
        public int m_Index;                         // 하트 타입 (0 : 스테이지
        public HeartData m_Data;
        public int m_MaxHeart;                      // 최대 하트수
        public long m_DefChargeTime;                // 기본 충전 시간

        public HiHeartData(int _index, int _count, long _time, int _MaxHeart, long _DefChargeTime)
        {
            m_Index = _index;
            m_Data = new HeartData(_count, _time);
            m_MaxHeart = _MaxHeart;
            m_DefChargeTime = _DefChargeTime;
        }

        /// <summary>
        /// Save keys differ by index, e.g. heartCount_1 and heartChargeTime_1 for index 1.
        /// </summary>
        public string GetHeartKey()
        {
            return "heartCount_" + m_Index.ToString();
        }

        public string GetTimeKey()
        {
            return "heartChargeTime_" + m_Index.ToString();
        }

        public int GetCount() { return m_Data.count; }
        public long GetChargeTime() { return m_Data.chargeTime; }

        public bool SetHeart(int _heart)
        {
            // The unchanged check runs before clamping, so asking for the current count saves
            // nothing.
            if (_heart == m_Data.count)
                return false;

            m_Data.count = _heart;

            // Counts above 9999 are cut to 9999 (12000 becomes 9999) before the charge state is
            // recomputed and saved.
            if (m_Data.count > 9999)
            {
                m_Data.count = 9999;
            }

            GameUtil.UpdateHeartData(ref m_Data.count, ref m_Data.chargeTime, m_MaxHeart, m_DefChargeTime);
            Singleton<GuildManager>.Instance.SaveHeartData(m_Index, 0);
            return true;
        }

        public void SetMaxHeart(int _count) { m_MaxHeart = _count; }

        /// <summary>
        /// Saves only when asked, passing 1 to SaveHeartData where SetHeart and UpdateHeart pass 0.
        /// </summary>
        public void SetChargeTime(long _time, bool _save = false)
        {
            m_Data.chargeTime = _time;
            GameUtil.UpdateHeartData(ref m_Data.count, ref m_Data.chargeTime, m_MaxHeart, m_DefChargeTime);
            if(_save)
                Singleton<GuildManager>.Instance.SaveHeartData(m_Index, 1);
        }
        
        public void SetData(HeartData _heartData)
        {
            // Keeps the passed object itself rather than a copy, so later changes through either
            // reference are shared.
            m_Data = _heartData;
            GameUtil.UpdateHeartData(ref m_Data.count, ref m_Data.chargeTime, m_MaxHeart, m_DefChargeTime);
        }

        public bool UpdateHeart(bool _save)
        {
            // Returns true only when saving was requested and the recomputed count differs;
            // without _save it returns false even if the count changed.
            int savecount = m_Data.count;
            GameUtil.UpdateHeartData(ref m_Data.count, ref m_Data.chargeTime, m_MaxHeart, m_DefChargeTime);
            
            if (_save && savecount != m_Data.count)
            {
                Singleton<GuildManager>.Instance.SaveHeartData(m_Index, 0);
                return true;
            }
            return false;
        }

        public long GetRemainTime()
        {
            return GameUtil.GetHeartRemainTime(m_Data.count, m_Data.chargeTime, m_MaxHeart, m_DefChargeTime);
        }

        public string GetRemainTimeString()
        {
            // At or above the cap the label is the localized Max. Otherwise the remaining time is
            // divided by 1000 before formatting, e.g. 125000 becomes 125.
            if (m_Data.count >= m_MaxHeart)
                return Localization.Get("Max");

            long remainTime = GetRemainTime();
            string str = HiStdUtil.TimeFormatedString(remainTime / 1000);
            return str;
        }
    }
}
