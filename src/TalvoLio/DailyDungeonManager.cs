/*
 * Builds, stores and restores the player's list of daily dungeons. DailyDungeonData is the
 * serialized record of one entry, HiDailyDungeon pairs it with its stage asset, and
 * DailyDungeonManager owns the list. RenewalDailyDungeon draws stage codes at random and assigns
 * levels near the player's highest chapter. SaveDungeon writes the records as JSON to encrypted
 * prefs and, when asked and online, to the server. LoadDungeon reads them back when the load flag
 * is clear and rebuilds when nothing is stored; ClearDungeon only drops the flag so the next
 * LoadDungeon rereads.
 */
namespace TalvoLio
{
    using GameAsset;
    using PrinoNia;
    using EvvafenStd;
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Its public fields are exactly what Newtonsoft writes in SaveDungeon and LitJson reads in
    /// LoadDungeon. Renaming a field would stop previously saved strings from mapping onto it.
    /// </summary>
    public class DailyDungeonData
    {
        public int m_Index;
        public int m_Code;
        public int m_Ticket;
        public int m_Level;
        public bool m_Clear;

        /// <summary>
        /// LitJson needs this parameterless constructor to create entries while reading the saved
        /// list.
        /// </summary>
        public DailyDungeonData()
        {
            ClearData();
        }
        public DailyDungeonData(int _index, int _code, int _ticket, int _level, bool _clear)
        {
            m_Index = _index;
            m_Code = _code;
            m_Ticket = _ticket;
            m_Level = _level;
            m_Clear = _clear;

        }

        /// <summary>
        /// Copy constructor: HiDailyDungeon uses it so a wrapper never shares its data object with
        /// the list it was loaded from.
        /// </summary>
        public DailyDungeonData(DailyDungeonData _pCopyData)
        {
            m_Index = _pCopyData.m_Index;
            m_Code = _pCopyData.m_Code;
            m_Ticket = _pCopyData.m_Ticket;
            m_Level = _pCopyData.m_Level;
            m_Clear = _pCopyData.m_Clear;
        }

        /// <summary>
        /// A reset entry counts as cleared (m_Clear true), unlike the entries RenewalDailyDungeon
        /// creates with false.
        /// </summary>
        public void ClearData()
        {
            m_Index = 0;
            m_Code = 0;
            m_Ticket = 0;
            m_Level = 0;
            m_Clear = true;
            return;
        }

        /// <summary>
        /// Uses Newtonsoft like SaveDungeon, so this string has the same field names as the stored
        /// list.
        /// </summary>
        public string ToJson()
        {
            string _data = Newtonsoft.Json.JsonConvert.SerializeObject(this);
            return _data;
        }

        public override string ToString()
        {
            string _str = "index:" + m_Index + ",code:" + m_Code + ",ticket:" + m_Ticket + ",level:" + m_Level + ",clear:" + m_Clear;
            return _str;
        }

    }

    /// <summary>
    /// m_Assset is null after the default constructor or ClearData, and also when FindCode finds no
    /// stage for m_Code.
    /// </summary>
    public class HiDailyDungeon
    {
        public DailyDungeonData m_Data;
        public AssetStageData m_Assset { get; private set; }

        public HiDailyDungeon()
        {
            m_Data = new DailyDungeonData();
            m_Assset = null;
        }

        public HiDailyDungeon(DailyDungeonData pData)
        {
            m_Data = new DailyDungeonData(pData);
            UpdateLocalData();
        }

        public HiDailyDungeon(int _index, int _code, int _ticket, int _level, bool _clear)
        {
            m_Data = new DailyDungeonData(_index, _code, _ticket, _level, _clear);
            UpdateLocalData();
        }

        public void ClearData()
        {
            m_Data.ClearData();
            m_Assset = null;
        }

        /// <summary>
        /// Must be called again after m_Data.m_Code changes, because nothing else refreshes
        /// m_Assset.
        /// </summary>
        public void UpdateLocalData()
        {
            m_Assset = Singleton<AssetManager>.Instance.StageList.FindCode(m_Data.m_Code);
        }

        public int GetTicket()
        {
            return m_Data.m_Ticket;
        }
        public void SetTicket(int _ticket)
        {
            m_Data.m_Ticket = _ticket;
        }

        public bool IsClear()
        {
            return m_Data.m_Clear;
        }
        public void SetClear(bool _clear)
        {
            m_Data.m_Clear = _clear;
        }

        /// <summary>
        /// Turns the zero-based index into a one-based quest number, so index 0 asks BALANCE about
        /// quest 1.
        /// </summary>
        public int GetVipLevel()
        {
            int _questIndex = m_Data.m_Index + 1;
            int _minVipLevel = BALANCE.GetVipLevelToQuestCount(_questIndex);
            return _minVipLevel;
        }
    }

    public class DailyDungeonManager : Singleton<DailyDungeonManager>
    {
        /// <summary>
        /// 일일 던전들
        /// </summary>
        public List<HiDailyDungeon> m_ltDailyDungeon { get; private set; }

        /// <summary>
        /// 던전을 읽었냐?
        /// </summary>
        public bool m_LoadData { get; protected set; }

        // 마지막 리셋 시간
        private long m_dailyResetTime = 0;
        /// <summary>
        /// Currently selected dungeon index, limited by SetDailyIndex to 0 through 9. It is not
        /// part of the saved list.
        /// </summary>
        private int m_DailyIndex = 0;

        public DailyDungeonManager()
        {
            m_LoadData = false;
            m_ltDailyDungeon = new List<HiDailyDungeon>();
            m_dailyResetTime = 0;
            m_DailyIndex = 0;
        }

        public int GetCount()
        {
            return m_ltDailyDungeon.Count;
        }

        public long GetDailyResetTime()
        {
            return m_dailyResetTime;
        }

        public int GetDailyIndex()
        {
            return m_DailyIndex;
        }

        public void SetDailyIndex(int _dunIndex)
        {
            // Out-of-range values are ignored without error, so SetDailyIndex(10) keeps the
            // previous index.
            if (_dunIndex < 0 || _dunIndex >= 10)
            {
                return;
            }
            m_DailyIndex = _dunIndex;
        }

        /// <summary>
        /// Stamps the version key and zeroes the stored reset time. It then rebuilds without saving
        /// and saves once using the caller's flag, so the LoadDungeon path, which passes false,
        /// writes only local prefs.
        /// </summary>
        public void SetDefaultData(bool _serverUpdate)
        {
            //	ver 셋팅
            Singleton<VersionManager>.Instance.Save("dungeon_data_ver", "151030a");

            m_dailyResetTime = 0;
            Crypto.SetPrefsLong("dailyDungeonTime", m_dailyResetTime);

            m_ltDailyDungeon.Clear();
            RenewalDailyDungeon(false);
            SaveDungeon(_serverUpdate);

            m_LoadData = true;
        }

        public void ClearDungeon()
        {
            m_LoadData = false;
        }

        public int GetQuestMaxCount()
        {
            // Both RenewalDailyDungeon and AddDailyDungeon call this, so a VIP level change
            // between calls changes the cap.
            int _vipLevel = Singleton<GuildManager>.Instance.GetVIPLevel();
            int _questCount = BALANCE.GetQuestMaxCount(_vipLevel);
            return _questCount;
        }

        public void LoadDungeon()
        {
            if (IsLoadedData())
                return;

            // The version check runs only outside network play. When it fails, everything is reset
            // to fresh defaults and nothing is read from prefs.
            if (Singleton<NetManager>.Instance.IsNetworkPlay() == false)
            {
                if (Singleton<VersionManager>.Instance.Check("dungeon_data_ver", "151030a") == false)
                {
                    SetDefaultData(false);
                    return;
                }
            }
            m_dailyResetTime = Crypto.GetPrefsLong("dailyDungeonTime", 0);
            m_ltDailyDungeon.Clear();

            // An empty string means nothing was stored, which triggers RenewalDailyDungeon(true)
            // and an immediate save. Otherwise each stored entry is copied into a wrapper that
            // looks up its stage asset.
            string strDailyDungeonList = Crypto.GetPrefsString("Data_DailyDungeon", string.Empty);
            Debug.Log("-- strDailyDungeonList : " + strDailyDungeonList);

            List<DailyDungeonData> _pLoadDataList = new List<DailyDungeonData>();
            if (strDailyDungeonList.Length > 0)
            {
                _pLoadDataList = JsonMapper.ToObject<List<DailyDungeonData>>(strDailyDungeonList);
                foreach (DailyDungeonData item in _pLoadDataList)
                {
                    HiDailyDungeon _newData = new HiDailyDungeon(item);
                    // 기존 처리
                    m_ltDailyDungeon.Add(_newData);
                }
            }
            else
            {
                RenewalDailyDungeon(true);
            }

            // Set after both branches. ClearDungeon clears it to force the next LoadDungeon to
            // reread.
            m_LoadData = true;
        }

        public void SaveDungeon(bool _serverUpdate)
        {
            // Only the DailyDungeonData part is serialized; the stage assets are looked up again
            // from the codes on load.
            List<DailyDungeonData> _pSomeData = new List<DailyDungeonData>();
            foreach (HiDailyDungeon item in m_ltDailyDungeon)
            {
                _pSomeData.Add(item.m_Data);
            }

            string strKey = "Data_DailyDungeon";

            //	string 저장
            string strSpell = Newtonsoft.Json.JsonConvert.SerializeObject(_pSomeData);
            Crypto.SetPrefsString(strKey, strSpell);

            //	서버에 커넥션 되어있다면 저장
            if (_serverUpdate && Singleton<NetManager>.Instance.IsNetworkPlay() == true)
            {
                NetUser.Send_SaveGameData(2, strKey, strSpell);
            }
        }

        public bool IsLoadedData()
        {
            return m_LoadData;
        }

        /// <summary>
        /// Reads the ticket of the first dungeon, which RenewalDailyDungeon sets to the player's
        /// highest chapter, and caps it at 33. With no dungeons it is 1; for example, a ticket of
        /// 40 gives 33.
        /// </summary>
        public int GetDungeonLevel()
        {
            int _dungeonLevel = 1;
            if (m_ltDailyDungeon.Count > 0)
            {
                _dungeonLevel = m_ltDailyDungeon[0].m_Data.m_Ticket;
            }

            _dungeonLevel = System.Math.Min(_dungeonLevel, 33);
            return _dungeonLevel;
        }

        public HiDailyDungeon FindIndex(int _index)
        {
            // Matches the stored m_Index field, not the list position. List.Find returns null when
            // nothing matches.
            return m_ltDailyDungeon.Find(item => item.m_Data.m_Index == _index);
        }



        //지급해줄 퀘스트 정보 리스트 가져오기
        public void RenewalDailyDungeon(bool _save)
        {
            //지급해줄 스테이지 데이터 리스트
            int _pQuestCount = GetQuestMaxCount();
            // The list is emptied before drawing, so a draw that yields no codes leaves it empty.
            m_ltDailyDungeon.Clear();

            List<int> _pRandomStageList = GetRandomMapList(_pQuestCount);
            // With no codes the method returns before updating the reset time or saving.
            if (_pRandomStageList.Count <= 0)
                return;

            int _pPlayerChapter = Singleton<ScoreManager>.Instance.GetHighChapter();
            int _pMinusCount = _pPlayerChapter - 6;

            for (int i = 0; i < _pRandomStageList.Count; i++)
            {
                int _pCode = _pRandomStageList[i];

                int _pTicket = _pPlayerChapter;
                // Unity's integer Random.Range excludes its upper bound, so the +1 makes the
                // player's chapter reachable. Chapter 10 gives levels 4 to 10. Chapter 3 gives -3
                // to 3, and the clamp turns -3 to 0 into 1, making level 1 the most likely there.
                int _pLevel = Random.Range(_pMinusCount, _pPlayerChapter + 1);
                _pLevel = Mathf.Clamp(_pLevel, 1, 32);

                // AddDailyDungeon refuses when the list is full or a code has no stage asset. The
                // first refusal ends the method, skipping the reset time and the save.
                if (AddDailyDungeon(i, _pCode, _pTicket, _pLevel, false) == false)
                    return;
            }

            // Records the server time of this rebuild; readers get it through GetDailyResetTime.
            m_dailyResetTime = Singleton<UserManager>.Instance.GetServerTimeTick();
            if (_save == true)
            {
                SaveDungeon(true);
            }

        }

        /// <summary>
        /// 랜덤으로 mapcode를 뽑는다.
        /// </summary>
        private int GetRandomCode(int _stageGrade)
        {
            List<AssetStageData> _dungeonList;
            Singleton<AssetManager>.Instance.StageList.FindStageList(3, _stageGrade, out _dungeonList);

            int _count = _dungeonList.Count;
            // Returns 0 when FindStageList yields no stage for 3 and the given grade.
            if (_count <= 0)
            {
                return 0;
            }

            int _idx = Random.Range(0, _count);
            int _pResult = _dungeonList[_idx]._code;

            return _pResult;
        }

        //퀘스트  몇개 줄꺼냐 전달하면 퀘스트 맵 번호를 리턴 
        private List<int> GetRandomMapList(int _stageCount)
        {
            List<int> _pReturnList = new List<int>();

            // 값 구함
            List<AssetStageData> _dungeonList;
            Singleton<AssetManager>.Instance.StageList.FindStageList(3, out _dungeonList);

            // Asking for at least as many stages as exist returns every code in list order, with
            // no randomness; for example, 5 requested of 4 returns all 4.
            if (_stageCount >= _dungeonList.Count) //전체 개수보다 높거나 같으면 전부줌(열리지 않은 레벨도 포함)
            {
                // 개수 만큼 리턴
                foreach (AssetStageData item in _dungeonList)
                {
                    _pReturnList.Add(item._code);
                }
                return _pReturnList;
            }

            //중복 제거(중복되면 다시 돌림)
            List<int> _pRandomList;
            // The drawn values index _dungeonList, so the range is 0 to Count-1. If the helper
            // reports failure, an empty list is returned and RenewalDailyDungeon stops.
            if (HiStdUtil.OutRandomRangeNumber(0, _dungeonList.Count - 1, _stageCount, out _pRandomList) == false)
            {
                return _pReturnList;
            }

            foreach (int item in _pRandomList)
            {
                _pReturnList.Add(_dungeonList[item]._code);
            }

            return _pReturnList;
        }

        private bool AddDailyDungeon(int _index, int _code, int _ticket, int _level, bool _clear)
        {
            // Caps the list at the VIP-dependent quest count, which is read again on every call.
            if (m_ltDailyDungeon.Count >= GetQuestMaxCount())
                return false;

            // 리소스 정보 체크
            AssetStageData _pAsset = Singleton<AssetManager>.Instance.StageList.FindCode(_code);
            if (_pAsset == null)
                return false;

            HiDailyDungeon _newData = new HiDailyDungeon(_index, _code, _ticket, _level, _clear);
            m_ltDailyDungeon.Add(_newData);
            return true;
        }

        /// <summary>
        /// Marks every dungeon as not cleared, the same state RenewalDailyDungeon gives new
        /// entries; tickets are left unchanged.
        /// </summary>
        public void SetFullTicket(bool _save)
        {
            for (int i = 0; i < m_ltDailyDungeon.Count; ++i)
            {
                HiDailyDungeon dailyDungeonData = m_ltDailyDungeon[i];
                dailyDungeonData.SetClear(false);
            }

            if (_save == true)
            {
                SaveDungeon(true);
            }
        }
    }
}
