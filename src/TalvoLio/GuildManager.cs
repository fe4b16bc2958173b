/*
 * Keeps one in-memory guild record (HiGuildData) for the player: currencies, level and exp, heart
 * counters, bit-packed dungeon tickets, house event objects, indexed params, id keys and the PvP
 * lineup. The record is filled from prefs read through Crypto (LoadData, then LoadHeartData), or
 * overwritten from a server ActionResult (LoadNetData). Setters change it and usually finish with
 * SaveGameData, which writes prefs and then calls Send_SaveData. A save type of 0 or 200 stays
 * local; any other value also sends a GUILD_SAVE packet. bLoadData marks whether the record is
 * ready, and a version string under "guild_data_ver" decides whether stored data is reused or
 * replaced with defaults.
 */
using PacketModel;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAsset;
using PrinoNia;
using EvvafenStd;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TalvoLio
{
    /// <summary>
    /// A single shared instance, reached through Instance (the class itself calls
    /// GuildManager.Instance). Every method reads or writes the same m_GuildData, so callers
    /// anywhere in the game see the same state.
    /// </summary>
    public class GuildManager : Singleton<GuildManager>
    {
        /// <summary>
        /// firstGuide and eventLoginReward reuse BUILD_TYPE values, so they can index paramList the
        /// same way GetParam and SetParam do. yardLevel is a plain literal that is not tied to that
        /// enum.
        /// </summary>
        public enum eParam { firstGuide = BUILD_TYPE.GUILD, yardLevel = 3, eventLoginReward = BUILD_TYPE.LOGIN_REWARD_COUNT }
        public enum eHeartType { Stage = defHeartIndex.Stage }
        /// <summary>
        /// Maps readable names onto defRewardType codes, and the names do not always match the
        /// codes: Crystal is Cash, Potion is RedCube and BonusHeart is PvpHeart.
        /// </summary>
        public enum eValueType { Gold = defRewardType.Gold, Crystal = defRewardType.Cash, Coin = defRewardType.Coin, Potion = defRewardType.RedCube, DailyHeart = defRewardType.Heart, BonusHeart = defRewardType.PvpHeart, GachaPoint = defRewardType.GachaPoint, ArenaIndex = defRewardType.ArenaIndex }

        /// <summary>
        /// LoadData passes this value to VersionManager.Check, and SetDefaultData stores it. Where
        /// the check fails, the saved guild data is replaced with defaults.
        /// </summary>
        private const string s_DefaultDataVersion = "150909e";

        /// <summary>
        /// LoadData replaces this object with a new HiGuildData. A reference taken earlier through
        /// GetData then points to the old record and no longer sees later changes.
        /// </summary>
        private HiGuildData m_GuildData;

        /// <summary>
        /// Set to true by SetDefaultData and by a successful LoadData, and set back to false only
        /// by ClearData. LoadData returns early once it is true, and TodayFirstLoginCheck does
        /// nothing while it is false.
        /// </summary>
        public bool bLoadData { get; private set; } = false;
        public int selectedJobType { get; set; } = 0;
        /// <summary>
        /// Grows by the level difference on each SetLevel call; a lower target level makes it
        /// shrink. Nothing in this class resets it.
        /// </summary>
        public int m_LevelupCount { get; set; }

        /// <summary>
        /// Creates an empty record up front so the getters can be called before any load without
        /// dereferencing null.
        /// </summary>
        public GuildManager()
        {
            bLoadData = false;
            selectedJobType = 0;

            m_GuildData = new HiGuildData();
        }

        /// <summary>
        /// Rebuilds a fresh record and saves it locally. It pushes to the server only when _netSave
        /// is true, and then uses save type 100. The version stamp is stored first, so the next
        /// LoadData accepts this data.
        /// </summary>
        public void SetDefaultData(bool _netSave)
        {
            VersionManager.Instance.Save("guild_data_ver", s_DefaultDataVersion);

            m_GuildData.Init();
            m_GuildData.SetLevel(1);
            m_GuildData.SetGold(5000);
            m_GuildData.SetCash(0);
            m_GuildData.SetCoin(0);
            m_GuildData.todayLoginTime = 0;
            // Passes false so that each of the ticket bits is set without a save; the single local
            // save happens further down.
            SetFullDungeonTicket(false);
            // Starts the house event timer at the current server time, so IsCheckCreateHouseObject
            // counts elapsed intervals from now.
            m_GuildData.houseEventTime = UserManager.Instance.GetServerTimeTick();
            m_GuildData.houseEventObj = 0;
            m_GuildData.InitHeartData(true);
            m_GuildData.dailyStageHeart = 0;
            // Zeroes the params at indexes 0 to BUILD_TYPE.MAX-1. The HiGuildData setter decides
            // what happens to indexes the list does not yet hold.
            for (int i = 0; i < (int)BUILD_TYPE.MAX; i++)
            {
                m_GuildData.SetParam(i, 0);
            }
            SetFullPvpHeart(false);
            // Save type 0 makes Send_SaveData return at once, so these two calls only write prefs.
            // Whether the server is told is decided by _netSave just below.
            SaveGameData(0);
            SaveHeartData(0);

            if (_netSave)
            {
                Send_SaveData(100);
            }

            // Set last, after every default has been written.
            bLoadData = true;
        }

        public bool IsLoadedData()
        {
            return bLoadData;
        }

        public void ClearData()
        {
            bLoadData = false;
        }

        /// <summary>
        /// Returns 1001 after a reset on version mismatch, 0 when data was already loaded or has
        /// just been loaded, and -1 when nothing is stored. The version check runs before the
        /// bLoadData check, so a mismatch resets even data that is already loaded. On -1 the record
        /// is left as it was and bLoadData stays false.
        /// </summary>
        public int LoadData()
        {
            if (VersionManager.Instance.Check("guild_data_ver", s_DefaultDataVersion) == false)
            {
                SetDefaultData(false);
                return 1001;
            }

            if (bLoadData == true)
            {
                return 0;
            }

            // This key must match the one SaveGameData writes.
            string prefsKey = "my_guild_data";
            string prefsValue = Crypto.GetPrefsString(prefsKey, string.Empty);
            // Returns -1 when nothing is stored under the key, so the caller can choose between
            // defaults and a server load.
            if (prefsValue.Length <= 0)
            {
                return -1;
            }
            // The JSON is read with LitJson's JsonMapper but written in SaveGameData with
            // Newtonsoft's JsonConvert. Both libraries must map SaveGuildData's members to the
            // same JSON names for a round trip to work.
            SaveGuildData saveData = JsonMapper.ToObject<SaveGuildData>(prefsValue);
            m_GuildData = new HiGuildData(saveData);
            // A negative icon index is clamped to 0 before any use. LoadNetData applies the same
            // clamp to the value it gets from the server.
            if ((int)m_GuildData.iconIndex < 0)
            {
                m_GuildData.iconIndex = 0;
            }
            // Hearts live under their own keys, so they are read after the main record is built
            // and overwrite whatever heart state the new HiGuildData started with.
            LoadHeartData();
            bLoadData = true;
            return 0;
        }

        /// <summary>
        /// Reads one prefs entry per slot of heartList, keyed "my_guild_heart_" plus the index. A
        /// slot with nothing stored keeps its current state. Saved keys beyond the present list
        /// length are never read.
        /// </summary>
        public void LoadHeartData()
        {
            //  하트 무조건 로드
            for (int i = 0; i < m_GuildData.heartList.Count; i++)
            {
                HiHeartData heartData = m_GuildData.heartList[i];
                string prefsKey = "my_guild_heart_" + i.ToString();
                string prefsValue = Crypto.GetPrefsString(prefsKey, string.Empty);
                if (prefsValue.Length <= 0)
                {
                    continue;
                }
                HeartData saveData = JsonMapper.ToObject<HeartData>(prefsValue);
                heartData.SetData(saveData);
            }
        }

        /// <summary>
        /// Loads local data first when needed, so that fields missing from the server response (for
        /// example todayLoginTime and guild skill levels) keep their stored values. Every listed
        /// server field then overwrites its counterpart. The child arrays are applied by index:
        /// hearts, params, buildings, chapter clears, chapter rewards, id keys, then the PvP
        /// lineup. The result is saved to prefs only.
        /// </summary>
        public void LoadNetData(ActionResult _pActionResult)
        {
            if (bLoadData == false)
            {
                LoadData();
            }

            m_GuildData.SetLevel((int)_pActionResult["Level"]);
            m_GuildData.SetExp((int)_pActionResult["Exp"]);
            m_GuildData.SetGold((int)_pActionResult["Gold"]);
            m_GuildData.SetCash((int)_pActionResult["Cash"]);
            m_GuildData.SetCoin((int)_pActionResult["Coin"]);
            m_GuildData.dungeonTicket = (int)_pActionResult["DungeonTicket"];
            m_GuildData.houseEventTime = (long)_pActionResult["HouseEventTime"];
            m_GuildData.houseEventObj = (int)_pActionResult["HouseEventObj"];
            m_GuildData.dailyStageHeart = (int)_pActionResult["DailyStageHeart"];
            m_GuildData.optionData = (long)_pActionResult["OptionData"];
            m_GuildData.pvpPoint = (int)_pActionResult["PvpStageInfo"];
            m_GuildData.raidBossHP = (int)_pActionResult["RaidBossHP"];
            m_GuildData.raidBossIndex = (int)_pActionResult["RaidBossIndex"];
            m_GuildData.raidBossLevel = (int)_pActionResult["RaidBossLevel"];
            m_GuildData.rideLevel = (int)_pActionResult["RideLevel"];
            m_GuildData.rideExp = (int)_pActionResult["RideExp"];
            m_GuildData.exploreTime = (long)_pActionResult["ExploreTime"];
            m_GuildData.exploreType = (int)_pActionResult["ExploreType"];
            m_GuildData.questClearCount = (int)_pActionResult["QuestClearCount"];
            m_GuildData.iconIndex = (int)_pActionResult["IconIndex"];
            if ((int)m_GuildData.iconIndex < 0)
            {
                m_GuildData.iconIndex = 0;
            }
            m_GuildData.guildFlag = (long)_pActionResult["GuildFlag"];
            m_GuildData.recommendName = (string)_pActionResult["RecommendName"];
            int pvpRemainSecond = (int)_pActionResult["PvpRemainSecond"];
            m_GuildData.SetPvpRemainSecond(pvpRemainSecond);

            m_GuildData.weeklyCount = (int)_pActionResult["WeeklyCount"];
            m_GuildData.pvpMatchPoint = (int)_pActionResult["PvpMatchPoint"];

            int vipPoint = (int)_pActionResult["UserVipPoint"];
            m_GuildData.SetVipPoint(vipPoint);

            int defenceCount = (int)_pActionResult["DefenceCount"];
            m_GuildData.SetDefenseCount(defenceCount);

            int defenceScore = (int)_pActionResult["DefenceScore"];
            m_GuildData.SetDefenseScore(defenceScore);

            int defenceBestScore = (int)_pActionResult["DefenceBestScore"];
            m_GuildData.SetDefenseBestScore(defenceBestScore);

            int weeklyClearCount = (int)_pActionResult["WeeklyClearCount"];
            m_GuildData.SetWeeklyClearCount(weeklyClearCount);

            int clanId = (int)_pActionResult["ClanID"];
            m_GuildData.SetClanID(clanId);

            string clanName = (string)_pActionResult["ClanName"];
            m_GuildData.SetClanName(clanName);

            long clanJoinDate = (long)_pActionResult["ClanJoinDate"];
            m_GuildData.SetClanJoinDate(clanJoinDate);

            int gachaPoint = (int)_pActionResult["GachaPoint"];
            m_GuildData.SetGachaPoint(gachaPoint);

            int redCube = (int)_pActionResult["RedCube"];
            m_GuildData.SetRedCube(redCube);

            int arenaIndex = (int)_pActionResult["ArenaIndex"];
            m_GuildData.SetArenaIndex(arenaIndex);

            // Heart entries are matched by position. When GetHeartData returns null for a server
            // index, that entry is skipped rather than added.
            ActionResult[] arHeartDataList = (ActionResult[])_pActionResult["Children_1"];
            for (int i = 0; i < arHeartDataList.Length; i++)
            {
                HiHeartData heartData = m_GuildData.GetHeartData(i);
                if (heartData == null)
                {
                    continue;
                }
                heartData.m_Data.count = (int)arHeartDataList[i]["Count"];
                heartData.m_Data.chargeTime = (long)arHeartDataList[i]["ChargeTime"];
                heartData.UpdateHeart(false);
            }

            // Params present locally are overwritten in place. Extra server entries are appended,
            // so the list grows to the server's length but never shrinks.
            ActionResult[] arParamDataList = (ActionResult[])_pActionResult["Children_2"];
            for (int i = 0; i < arParamDataList.Length; i++)
            {
                ActionResult rParamData = arParamDataList[i];
                int paramValue = (int)rParamData["ParamValue"];
                if (i >= m_GuildData.paramList.Count)
                {
                    m_GuildData.paramList.Add(paramValue);
                }
                else
                {
                    m_GuildData.SetParam(i, paramValue);
                }
            }

            ActionResult[] arBuildDataList = (ActionResult[])_pActionResult["Children_3"];
            // Building rows are handed straight to BuildManager; nothing about them is stored in
            // this record.
            BuildManager.Instance.LoadNetData(true, arBuildDataList);

            ActionResult[] arChapterClearList = (ActionResult[])_pActionResult["Children_4"];
            // Both chapter lists are cleared before the loop, so they end up exactly equal to the
            // server arrays, in server order.
            m_GuildData.chapterClearList.Clear();
            for (int i = 0; i < arChapterClearList.Length; i++)
            {
                ActionResult rClearData = arChapterClearList[i];
                int clearCount = (int)rClearData["Value"];
                if (i >= m_GuildData.chapterClearList.Count)
                {
                    m_GuildData.chapterClearList.Add(clearCount);
                }
                else
                {
                    m_GuildData.chapterClearList[i] = clearCount;
                }
            }

            ActionResult[] arChapterRewardList = (ActionResult[])_pActionResult["Children_5"];
            m_GuildData.chapterRewardList.Clear();
            for (int i = 0; i < arChapterRewardList.Length; i++)
            {
                ActionResult rRewardData = arChapterRewardList[i];
                int rewardType = (int)rRewardData["Value"];
                if (i >= m_GuildData.chapterRewardList.Count)
                {
                    m_GuildData.chapterRewardList.Add(rewardType);
                }
                else
                {
                    m_GuildData.chapterRewardList[i] = rewardType;
                }
            }

            // Not cleared first: server values overwrite by index and extra ones are appended,
            // while local entries beyond the server's count are kept.
            ActionResult[] arIdKeyList = (ActionResult[])_pActionResult["Children_6"];
            for (int i = 0; i < arIdKeyList.Length; i++)
            {
                ActionResult rIdKeyData = arIdKeyList[i];
                long idKeyValue = (long)rIdKeyData["Value"];
                if (i >= m_GuildData.idKeyList.Count)
                {
                    m_GuildData.idKeyList.Add(idKeyValue);
                }
                else
                {
                    m_GuildData.SetIdKey(i, idKeyValue);
                }
            }

            // The PvP lineup is rebuilt from scratch in server order.
            m_GuildData.pvpKnightList.Clear();
            ActionResult[] arPvpKnightList = (ActionResult[])_pActionResult["Children_7"];
            foreach (ActionResult rValueData in arPvpKnightList)
            {
                int knightJob = (int)rValueData["Value"];
                m_GuildData.pvpKnightList.Add(knightJob);
            }
            // Save type 0 writes prefs only, so data that just came from the server is not sent
            // back to it.
            SaveGameData(0);
            SaveHeartData(0);
        }

        /// <summary>
        /// Serializes a SaveGuildData snapshot of the record under "my_guild_data", then hands
        /// _saveType to Send_SaveData. 0 or 200 stop at the prefs write; other values also send the
        /// packet.
        /// </summary>
        public void SaveGameData(int _saveType)
        {
            string prefsKey = "my_guild_data";
            SaveGuildData saveData = new SaveGuildData(m_GuildData);
            string prefsValue = JsonConvert.SerializeObject(saveData);
            Debug.Log("SaveData - " + prefsKey);
            Crypto.SetPrefsString(prefsKey, prefsValue);
            Send_SaveData(_saveType);
        }

        /// <summary>
        /// Writes every heart slot to its own key. It passes 0 for each slot whatever _saveType
        /// holds, so it never sends a packet.
        /// </summary>
        void SaveHeartData(int _saveType)
        {
            for (int i = 0; i < m_GuildData.heartList.Count; i++)
            {
                SaveHeartData(i, 0);
            }
        }

        /// <summary>
        /// Returns false without writing when _heartIndex is outside heartList. The key format must
        /// match LoadHeartData's.
        /// </summary>
        public bool SaveHeartData(int _heartIndex, int _saveType)
        {
            if (_heartIndex < 0 || _heartIndex >= m_GuildData.heartList.Count)
            {
                return false;
            }

            // The heart's m_Data object is serialized as it stands, the same shape LoadHeartData
            // reads back as HeartData.
            var saveData = m_GuildData.heartList[_heartIndex].m_Data;
            string prefsValue = JsonConvert.SerializeObject(saveData);
            string prefsKey = "my_guild_heart_" + _heartIndex.ToString();
            Debug.Log("SaveData - " + prefsKey);
            Crypto.SetPrefsString(prefsKey, prefsValue);
            Send_SaveData(_saveType);
            return true;
        }

        /// <summary>
        /// Does nothing for save types 0 and 200. Otherwise it copies the listed scalar fields,
        /// every heart (count and charge time) and every param, in index order, into a
        /// CGuildPacket. The reply goes to NetGuild.Recv_SaveGuild. Clan, VIP, chapter, id-key and
        /// PvP-lineup data are not part of this packet.
        /// </summary>
        public void Send_SaveData(int _saveType)
        {
            if (_saveType == 0 || _saveType == 200)
            {
                return;
            }

            CGuildPacket param = new CGuildPacket();
            param._saveType = _saveType;
            param._level = (int)m_GuildData.level;
            param._exp = (int)m_GuildData.exp;
            param._gold = (int)m_GuildData.gold;
            param._cash = (int)m_GuildData.cash;
            param._coin = (int)m_GuildData.coin;
            param._dungeonTicket = (int)m_GuildData.dungeonTicket;
            param._houseEventTime = (long)m_GuildData.houseEventTime;
            param._houseEventObj = (int)m_GuildData.houseEventObj;
            param._dailyStageHeart = (int)m_GuildData.dailyStageHeart;
            param._optionData = (long)m_GuildData.optionData;
            param._pvpStageInfo = (int)m_GuildData.pvpPoint;
            param._raidBossHP = (int)m_GuildData.raidBossHP;
            param._raidBossIndex = (int)m_GuildData.raidBossIndex;
            param._raidBossLevel = (int)m_GuildData.raidBossLevel;
            param._rideLevel = (int)m_GuildData.rideLevel;
            param._rideExp = (int)m_GuildData.rideExp;
            param._exploreTime = (long)m_GuildData.exploreTime;
            param._exploreType = (int)m_GuildData.exploreType;
            param._questClearCount = (int)m_GuildData.questClearCount;
            param._iconIndex = (int)m_GuildData.iconIndex;
            param._guildFlag = (long)m_GuildData.guildFlag;
            param._redCube = (int)m_GuildData.redCube;

            for (int i = 0; i < m_GuildData.heartList.Count; i++)
            {
                CHeartData heartData = new CHeartData();
                heartData.Count = m_GuildData.heartList[i].m_Data.count;
                heartData.ChargeTime = m_GuildData.heartList[i].m_Data.chargeTime;
                param.heartDataList.Add(heartData);
            }

            for (int i = 0; i < m_GuildData.paramList.Count; i++)
            {
                int paramValue = (int)m_GuildData.paramList[i];
                param.paramDataList.Add(paramValue);
            }

            GameAction.Send((int)NET_TYPE.GUILD_SAVE, new ActionParam(param), true, NetGuild.Recv_SaveGuild);
        }

        /// <summary>
        /// Returns the live record. Changes made through it skip every save call in this class
        /// until some other setter saves.
        /// </summary>
        public HiGuildData GetData()
        {
            return m_GuildData;
        }

        public int GetLevel()
        {
            return m_GuildData.level;
        }

        public int GetExp()
        {
            return m_GuildData.exp;
        }

        public int GetGold()
        {
            return m_GuildData.gold;
        }

        public int GetCash()
        {
            return m_GuildData.cash;
        }

        public int GetCoin()
        {
            return m_GuildData.coin;
        }

        public int GetRedCube()
        {
            return m_GuildData.redCube;
        }

        public long GetTodayLoginTime()
        {
            return m_GuildData.todayLoginTime;
        }

        public void SetTodayLoginTime(long time, bool is_save)
        {
            m_GuildData.todayLoginTime = time;
            if (is_save)
            {
                SaveGameData(0);
            }
        }

        /// <summary>
        /// Takes zero-based indexes and converts them to the one-based numbers FindStage expects.
        /// For example, chapterIndex 0 and stageIndex 2 look up chapter 1, stage 3. Returns 0 when
        /// the stage is not found.
        /// </summary>
        public int GetStageId(int chapterIndex, int stageIndex)
        {
            int chapter = chapterIndex + 1;
            int stage = stageIndex + 1;
            AssetStageData pStage = AssetManager.Instance.StageList.FindStage(chapter, stage);
            if (pStage == null)
            {
                return 0;
            }
            return pStage._index;
        }

        /// <summary>
        /// Inverse of GetStageId: a stage whose _chapterNum is 4 gives index 3. An unknown stageId
        /// also gives 0, which callers cannot tell apart from the first chapter.
        /// </summary>
        public int GetChapterIndex(int stageId)
        {
            AssetStageData pStage = AssetManager.Instance.StageList.FindIndex(stageId);
            if (pStage == null)
            {
                return 0;
            }
            int chapterIndex = pStage._chapterNum - 1;
            return chapterIndex;
        }

        /// <summary>
        /// The index must be inside both the GuildStory asset count and the stored guildSkillLevel
        /// list; otherwise 0 is returned.
        /// </summary>
        public int GetGuildSkillLevel(int index)
        {
            if ((index < 0) || (index >= AssetManager.Instance.GuildStory.GetCount()))
            {
                return 0;
            }
            if (index >= m_GuildData.guildSkillLevel.Count)
            {
                return 0;
            }
            return m_GuildData.guildSkillLevel[index];
        }

        /// <summary>
        /// Looks the dungeon up by code and allows entry when the guild level is at least the
        /// stage's _lockLevel. For example, level 10 against lock 12 gives false. An unknown code
        /// also gives false.
        /// </summary>
        public bool IsPossibleDungeonEnter(int _code)
        {
            AssetStageData pAssetData = AssetManager.Instance.StageList.FindCode(_code);
            if (pAssetData == null)
            {
                return false;
            }
            int guildLevel = GetLevel();
            if (guildLevel >= pAssetData._lockLevel)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// _type is one-based and maps to bit (_type - 1) of dungeonTicket. For example, _type 3
        /// tests flag 4 (binary 100). Returns 1 when the bit is set, and 0 when it is clear or the
        /// type is out of range.
        /// </summary>
        public int GetDungeonTicket(int _type)
        {
            int typeIndex = _type - 1;
            if (typeIndex < 0 || typeIndex >= (int)DUNGEON_TYPE.MAX_COUNT)
            {
                return 0;
            }
            int flag = 1 << typeIndex;
            if ((m_GuildData.dungeonTicket & flag) != 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Setting ORs the bit in. Clearing subtracts the flag only when the bit is set, so other
        /// bits are never disturbed. For example, 5 (binary 101) with type 1 cleared becomes 4.
        /// Returns false only when the type is out of range.
        /// </summary>
        public bool SetDungeonTicket(int _type, bool _ticket, bool is_save)
        {
            int typeIndex = _type - 1;
            if (typeIndex < 0 || typeIndex >= (int)DUNGEON_TYPE.MAX_COUNT)
            {
                return false;
            }
            int flag = 1 << typeIndex;
            if (_ticket == true)
            {
                m_GuildData.dungeonTicket = (m_GuildData.dungeonTicket | flag);
            }
            else
            {
                if ((m_GuildData.dungeonTicket & flag) != 0)
                {
                    m_GuildData.dungeonTicket -= flag;
                }
            }

            if (is_save)
            {
                SaveGameData(1);
            }
            return true;
        }

        /// <summary>
        /// Sets the bit for each dungeon type with saving off, then saves at most once, with save
        /// type 1.
        /// </summary>
        public void SetFullDungeonTicket(bool is_save)
        {
            for (int typeIndex = 0; typeIndex < (int)DUNGEON_TYPE.MAX_COUNT; typeIndex++)
            {
                SetDungeonTicket(typeIndex + 1, true, false);
            }
            if (is_save)
            {
                SaveGameData(1);
            }
        }

        public long GetHouseEventTime()
        {
            return m_GuildData.houseEventTime;
        }

        public void SetHouseEventTime(long _time, bool _save)
        {
            m_GuildData.houseEventTime = _time;
            if (_save)
            {
                SaveGameData(1);
            }
        }

        /// <summary>
        /// Counts the slots among 24 for which the record reports exactly 1.
        /// </summary>
        public int GetCountHouseEventObj()
        {
            int count = 0;
            for (int i = 0; i < 24; i++)
            {
                if (m_GuildData.GetHouseEventObj(i) == 1)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetHouseEventObj(int _objType)
        {
            return m_GuildData.GetHouseEventObj(_objType);
        }

        /// <summary>
        /// Compares the object count before and after the change. When the count reaches 24, or
        /// drops from 24 to below it, the house event timer restarts at the server time. Turning an
        /// object off with a real count change calls OnDeleteHouseEventObject. Saving happens only
        /// if the record reports a change and _save is true.
        /// </summary>
        public bool SetHouseEventObj(int _objType, bool _on, bool _save)
        {
            int countBefore = GetCountHouseEventObj();

            bool bSetObj = m_GuildData.SetHouseEventObj(_objType, _on);
            int countAfter = GetCountHouseEventObj();
            if (countAfter >= 24)
            {
                SetHouseEventTime(UserManager.Instance.GetServerTimeTick(), false);
            }
            else
            {
                if (countBefore >= 24 && countAfter < 24)
                {
                    SetHouseEventTime(UserManager.Instance.GetServerTimeTick(), false);
                }
            }

            if (_on == false)
            {
                if (countBefore != countAfter)
                {
                    OnDeleteHouseEventObject(_objType);
                }
            }

            if (bSetObj && _save)
            {
                SaveGameData(1);
            }
            return bSetObj;
        }

        /// <summary>
        /// Places up to _newCount objects in free slots, but never lets the total exceed 5. For
        /// example, with 3 present and 4 requested, only 2 are placed. Returns the number placed,
        /// which is 0 when there is no room or the random pick fails.
        /// </summary>
        public int NewHouseRandomObj(int _newCount, bool _save)
        {
            int resultCount = 0;
            int count = GetCountHouseEventObj();
            if (count >= 5)
            {
                return resultCount;
            }
            int newReserveCount = _newCount;
            if ((count + _newCount) > 5)
            {
                newReserveCount = 5 - count;
            }

            // Collects the free slot numbers. Random picks are indexes into this list, so only
            // empty slots can be chosen.
            List<int> ltObj = new List<int>();
            for (int i = 0; i < 24; i++)
            {
                if (GetHouseEventObj(i) == 0)
                {
                    ltObj.Add(i);
                }
            }

            // Cannot ask for more picks than there are free slots.
            if (newReserveCount > ltObj.Count)
            {
                newReserveCount = ltObj.Count;
            }

            List<int> outSelectedIndex;
            // Asks for newReserveCount indexes in the range 0 to ltObj.Count-1. A false result or
            // an empty selection ends with nothing placed.
            bool bRandom = HiStdUtil.OutRandomRangeNumber(0, ltObj.Count - 1, newReserveCount, out outSelectedIndex);
            if (bRandom == false)
            {
                return resultCount;
            }

            if (outSelectedIndex.Count <= 0)
            {
                return resultCount;
            }

            long serverTime = UserManager.Instance.GetServerTimeTick();
            long eventTime = GetHouseEventTime();
            for (int i = 0; i < outSelectedIndex.Count; i++)
            {
                int objType = ltObj[outSelectedIndex[i]];
                m_GuildData.SetHouseEventObj(objType, true);
                // Each placed object consumes one 1000*3600-tick interval from the stored event
                // time. This is the same interval IsCheckCreateHouseObject divides by, so elapsed
                // time is spent one interval per object.
                eventTime = eventTime + (1000L * 3600L);
                SetHouseEventTime(eventTime, false);
                resultCount++;
            }

            count = GetCountHouseEventObj();
            // When the house is full or the consumed time has caught up with now, the timer snaps
            // to the server time so unused elapsed time is not kept. For example, with 3 objects
            // and an interval and a half elapsed, 1 is placed and half an interval stays on the
            // timer. With 2 objects and 2 intervals elapsed, 2 are placed and the timer resets.
            if (count >= 5 || eventTime >= serverTime)
            {
                SetHouseEventTime(serverTime, false);
            }

            // The scene refresh and the save happen only when at least one object was placed.
            if (resultCount > 0)
            {
                OnCreateHouseEventObject();
                if (_save)
                {
                    SaveGameData(1);
                }
            }
            return resultCount;
        }

        /// <summary>
        /// Tops the house up to 5 objects. Reaching 5 makes NewHouseRandomObj reset the timer to
        /// the server time.
        /// </summary>
        public void SetFullHouseObj(bool _save)
        {
            int count = GetCountHouseEventObj();
            if (count >= 5)
            {
                return;
            }
            int newCount = 5 - count;
            NewHouseRandomObj(newCount, _save);
        }

        /// <summary>
        /// An option counts as present only when the record returns exactly 1 for it.
        /// </summary>
        public bool IsExistOptionData(long _optionType)
        {
            long optionData = m_GuildData.GetOptionData(_optionType);
            return optionData == 1;
        }

        /// <summary>
        /// Tests four inclusive OPTION_TYPE ranges, so the result depends on the enum's member
        /// order staying grouped.
        /// </summary>
        public bool IsInvenOptionType(long _optionType)
        {
            if (_optionType >= (long)OPTION_TYPE.INVEN_BALANCE && _optionType <= (long)OPTION_TYPE.INVEN_MAGIC_RATE)
            {
                return true;
            }
            if (_optionType >= (long)OPTION_TYPE.INVEN_BALANCE_MAX && _optionType <= (long)OPTION_TYPE.INVEN_MAGIC_RATE_MAX)
            {
                return true;
            }
            if (_optionType >= (long)OPTION_TYPE.INVEN_BALANCE_CUBE && _optionType <= (long)OPTION_TYPE.INVEN_MAGIC_RATE_CUBE)
            {
                return true;
            }
            if (_optionType >= (long)OPTION_TYPE.INVEN_POWER && _optionType <= (long)OPTION_TYPE.INVEN_LUCKY_STAT)
            {
                return true;
            }
            return false;
        }

        public bool SetOptionData(long _optionType, bool _on, bool _save)
        {
            bool bSetData = m_GuildData.SetOptionData(_optionType, _on);
            if (bSetData && _save)
            {
                SaveGameData(1);
            }
            return bSetData;
        }

        public int GetDailyStageHeart()
        {
            return m_GuildData.dailyStageHeart;
        }

        /// <summary>
        /// The hard level cap. AddExp, SetLevel and both gauge methods compare against it.
        /// </summary>
        public int GetMaxLevel()
        {
            return 100;
        }

        /// <summary>
        /// Reads the exp needed at nowLevel from the GuildReward table. With no row it returns
        /// 99999999, which makes further levels practically unreachable and keeps the gauge near
        /// empty.
        /// </summary>
        public int GetLevelupNeedExp(int nowLevel)
        {
            AssetGuildReward pGuild = AssetManager.Instance.GuildReward.FindID(nowLevel);
            if (pGuild != null)
            {
                return pGuild._exp;
            }
            return 99999999;
        }

        public float GetExpGaugeValue()
        {
            return GetExpGaugeValue(GetExp(), GetLevel());
        }

        /// <summary>
        /// At or above the cap the gauge is full. Otherwise it is exp divided by the need for that
        /// level, capped at 1. For example, 150 of 600 gives 0.25.
        /// </summary>
        public float GetExpGaugeValue(int _exp, int _level)
        {
            if (_level >= GetMaxLevel())
            {
                return 1.0f;
            }

            float value = (float)_exp;
            float max = (float)GetLevelupNeedExp(_level);

            float guageValue = value / max;
            if (guageValue > 1.0f)
            {
                guageValue = 1.0f;
            }
            return guageValue;
        }

        /// <summary>
        /// Gives text such as "150/600", or the localized "Max" text at the cap.
        /// </summary>
        public string GetExpGaugeString()
        {
            if (GetLevel() >= GetMaxLevel())
            {
                return Localization.Get("Max");
            }
            int exp = GetExp();
            int maxExp = GetLevelupNeedExp(GetLevel());
            string expString = exp.ToString() + "/" + maxExp.ToString();
            return expString;
        }

        /// <summary>
        /// Ignores non-positive amounts. At the cap it zeroes exp and returns false. Otherwise the
        /// loop spends exp level by level. For example: level 5, exp 100, add 900, with a need of
        /// 600 at level 5 and 800 at level 6. The total of 1000 reaches level 6 with 400 left, 400
        /// is below 800, so the loop stops. Each level reached goes through SetLevel, so its
        /// rewards run one level at a time. The final save is local only.
        /// </summary>
        public bool AddExp(int exp)
        {
            if (exp <= 0)
            {
                return false;
            }

            if (m_GuildData.level >= GetMaxLevel())
            {
                m_GuildData.SetExp(0);
                return false;
            }

            int totalExp = m_GuildData.exp + exp;
            m_GuildData.SetExp(totalExp);

            int levelupCount = 0;
            for (int level = m_GuildData.level; level < GetMaxLevel(); level++)
            {
                int maxExp = GetLevelupNeedExp(level);
                if (totalExp >= maxExp)
                {
                    totalExp -= maxExp;

                    int nextLevel = level + 1;
                    // Save type 0 keeps each step local. A failed SetLevel ends the method with
                    // false, after the exp for this step has already been stored.
                    if (SetLevel(nextLevel, 0) == false)
                    {
                        return false;
                    }
                    m_GuildData.SetExp(totalExp);

                    if (m_GuildData.level >= GetMaxLevel())
                    {
                        m_GuildData.SetExp(0);
                    }
                }
                else
                {
                    break;
                }
            }

            SaveGameData(0);
            return true;
        }

        /// <summary>
        /// Refuses the current level and anything above the cap; a lower level is accepted. It
        /// records the difference in m_LevelupCount, sets the "GuildLvUp" pref, runs LevelupReward
        /// for the new level and saves with _saveType.
        /// </summary>
        public bool SetLevel(int level, int _saveType)
        {
            if (m_GuildData.level == level)
            {
                return false;
            }
            if (level > GetMaxLevel())
            {
                return false;
            }

            int orgValue = m_GuildData.level;
            m_GuildData.SetLevel(level);
            int addValue = m_GuildData.level - orgValue;
            m_LevelupCount += addValue;
            Crypto.SetPrefsInt("GuildLvUp", (int)eYesNo.Yes);
            LevelupReward(level);
            SaveGameData(_saveType);
            return true;
        }

        /// <summary>
        /// _gold is a signed change. It is valid only if the resulting total is not negative; for
        /// example, 300 gold with -500 gives false. The other Valid* methods follow the same rule.
        /// </summary>
        public bool ValidGold(int _gold)
        {
            int totalGold = m_GuildData.gold + _gold;
            if (totalGold < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets an absolute amount and returns whatever the record's setter reports.
        /// </summary>
        public int SetGold(int _gold, int _saveType = 0)
        {
            int setValue = m_GuildData.SetGold(_gold);
            SaveGameData(_saveType);
            return setValue;
        }

        /// <summary>
        /// Adds a signed change without checking it. ChargeMoney validates with IsCheckMoney before
        /// calling this and the other Change* helpers.
        /// </summary>
        int ChangeGold(int _gold, int _saveType)
        {
            int value = m_GuildData.AddGold(_gold);
            SaveGameData(_saveType);
            return value;
        }

        public bool ValidCash(int _cash)
        {
            int totalCash = m_GuildData.cash + _cash;
            if (totalCash < 0)
            {
                return false;
            }
            return true;
        }

        public int SetCash(int _cash, int _saveType = 0)
        {
            int setValue =  m_GuildData.SetCash(_cash);
            SaveGameData(_saveType);
            return setValue;
        }

        int ChangeCash(int _cash, int _saveType)
        {
            int value = m_GuildData.AddCash(_cash);
            SaveGameData(_saveType);
            return value;
        }

        public bool ValidCoin(int _coin)
        {
            int totalCoin = m_GuildData.coin + _coin;
            if (totalCoin < 0)
            {
                return false;
            }
            return true;
        }

        public void SetCoin(int _coin, int _saveType = 0)
        {
            m_GuildData.SetCoin(_coin);
            SaveGameData(_saveType);
        }

        int ChangeCoin(int _coin, int _saveType)
        {
            int value = m_GuildData.AddCoin(_coin);
            SaveGameData(_saveType);
            return value;
        }

        public bool ValidRedCube(int _redCube)
        {
            int totalRedCube = m_GuildData.redCube + _redCube;
            if (totalRedCube < 0)
            {
                return false;
            }
            return true;
        }

        public void SetRedCube(int _redCube, int _saveType = 0)
        {
            m_GuildData.SetRedCube(_redCube);
            SaveGameData(_saveType);
        }

        int ChangeRedCube(int _redCube, int _saveType)
        {
            int value = m_GuildData.AddRedCube(_redCube);
            SaveGameData(_saveType);
            return value;
        }

        /// <summary>
        /// Refills hearts through InitHeartData(true) and saves the main record. The per-heart
        /// prefs keys are written only through SaveHeartData.
        /// </summary>
        public void SetHeartAllMax(int _saveType)
        {
            m_GuildData.InitHeartData(true);
            SaveGameData(_saveType);
        }

        /// <summary>
        /// Passes the current stage heart count plus _value to the record. For example, 3 hearts
        /// with a bonus of 5 passes 8. Nothing is saved here.
        /// </summary>
        public void BonusStageHeart(int _value)
        {
            int orgValue = GetHeartCount((int)HEART_TYPE.STAGE);
            m_GuildData.BonusStageHeart(_value + orgValue);
        }

        public void SetArenaIndex(int _arenaIndex)
        {
            m_GuildData.SetArenaIndex(_arenaIndex);
        }

        public bool SetGuildSkillLevel(int index, int level)
        {
            bool isSet = m_GuildData.SetGuildSkillLevel(index, level);
            if (isSet == false)
            {
                return false;
            }
            SaveGameData(1);
            return true;
        }

        /// <summary>
        /// Like the other heart helpers, a missing heart slot gives a neutral result (0, false, 0L
        /// or an empty string) instead of an error.
        /// </summary>
        public int GetHeartCount(int _index)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return 0;
            }
            return heartData.GetCount();
        }

        public bool SetHeartCount(int _index, int _count)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return false;
            }
            return heartData.SetHeart(_count);
        }

        public long GetHeartRemainTime(int _index)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return 0L;
            }
            return heartData.GetRemainTime();
        }

        public string GetHeartRemainTimeString(int _index)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return string.Empty;
            }
            return heartData.GetRemainTimeString();
        }

        public bool IsExistHeart(int _index, int _heartCount)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return false;
            }
            if (heartData.GetCount() >= _heartCount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refuses when the count would go negative; for example, 2 hearts and a use of 3 gives
        /// false. No save happens here.
        /// </summary>
        public bool UseHeart(int _index, int _heartCount)
        {
            HiHeartData heartData = m_GuildData.GetHeartData(_index);
            if (heartData == null)
            {
                return false;
            }
            int updateHeartValue = heartData.GetCount() - _heartCount;
            if (updateHeartValue < 0)
            {
                return false;
            }
            heartData.SetHeart(updateHeartValue);
            return true;
        }

        /// <summary>
        /// _money is a signed change, negative for spending. On a shortfall it calls the matching
        /// GameManager shortage handler (coins use ShortMedal) and returns false. An unknown type
        /// returns false with no handler.
        /// </summary>
        public bool IsCheckMoney(int _type, int _money)
        {
            switch (_type)
            {
                case (int)MONEY_TYPE.GOLD:
                    if (ValidGold(_money) == true)
                    {
                        return true;
                    }
                    GameManager.Instance.ShortGold();
                    break;
                case (int)MONEY_TYPE.CASH:
                    if (ValidCash(_money) == true)
                    {
                        return true;
                    }
                    GameManager.Instance.ShortCash();
                    break;
                case (int)MONEY_TYPE.COIN:
                    if (ValidCoin(_money) == true)
                    {
                        return true;
                    }
                    GameManager.Instance.ShortMedal();
                    break;
                case (int)MONEY_TYPE.REDCUBE:
                    if (ValidRedCube(_money) == true)
                    {
                        return true;
                    }
                    GameManager.Instance.ShortRedCube();
                    break;
            }
            return false;
        }

        /// <summary>
        /// Validates first, then applies the change and saves with _saveType. For example, 1000
        /// gold with ChargeMoney(GOLD, -300, true, 1) leaves 700, sends a save and asks the
        /// "ui"-tagged object to refresh gold. Red cube changes have no UI refresh here.
        /// </summary>
        public bool ChargeMoney(int _type, int _money, bool _updateUI, int _saveType)
        {
            if (IsCheckMoney(_type, _money) == false)
            {
                return false;
            }

            switch (_type)
            {
                case (int)MONEY_TYPE.GOLD:
                    ChangeGold(_money, _saveType);
                    if (_updateUI)
                    {
                        GameObject uiRoot = GameObject.FindWithTag("ui");
                        // SendMessage with DontRequireReceiver tolerates a UI root that lacks a
                        // RefreshGoldUI handler.
                        uiRoot.SendMessage("RefreshGoldUI", true, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case (int)MONEY_TYPE.CASH:
                    ChangeCash(_money, _saveType);
                    if (_updateUI)
                    {
                        GameObject uiRoot = GameObject.FindWithTag("ui");
                        uiRoot.SendMessage("RefreshCashUI", true, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case (int)MONEY_TYPE.COIN:
                    ChangeCoin(_money, _saveType);
                    if (_updateUI)
                    {
                        GameObject uiRoot = GameObject.FindWithTag("ui");
                        uiRoot.SendMessage("RefreshCoinUI", true, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case (int)MONEY_TYPE.REDCUBE:
                    ChangeRedCube(_money, _saveType);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Collects the non-zero codes among the asset's ten slots in slot order and picks one
        /// uniformly; the int overload of Random.Range excludes the upper bound. For example, codes
        /// 11, 0, 12 give the list [11, 12] and Range(0, 2). With no codes, assetCode stays 0. Type
        /// and count are copied from the asset.
        /// </summary>
        CRewardData GetConfirmedRewardData(AssetGameReward pRewardAsset)
        {
            CRewardData resultReward = new CRewardData();
            int rewardType = pRewardAsset._rewardType;
            int rewardActualCode = 0;
            int rewardValue = pRewardAsset._rewardValue;
            int selectCodeIndex = 0;

            List<int> lt_RewardItemSlot = new List<int>();
            if (pRewardAsset._code1 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code1);
            }
            if (pRewardAsset._code2 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code2);
            }
            if (pRewardAsset._code3 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code3);
            }
            if (pRewardAsset._code4 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code4);
            }
            if (pRewardAsset._code5 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code5);
            }
            if (pRewardAsset._code6 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code6);
            }
            if (pRewardAsset._code7 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code7);
            }
            if (pRewardAsset._code8 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code8);
            }
            if (pRewardAsset._code9 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code9);
            }
            if (pRewardAsset._code10 != 0)
            {
                lt_RewardItemSlot.Add(pRewardAsset._code10);
            }

            if (lt_RewardItemSlot.Count > 0)
            {
                selectCodeIndex = UnityEngine.Random.Range(0, lt_RewardItemSlot.Count);
                rewardActualCode = lt_RewardItemSlot[selectCodeIndex];
            }

            resultReward.type = rewardType;
            resultReward.assetCode = rewardActualCode;
            resultReward.count = rewardValue;
            return resultReward;
        }

        /// <summary>
        /// Every grade-1 reward is always granted. Rewards above grade 1 form a pool for one draw,
        /// plus a second draw with 20% chance: Range(0, 100) at 80 or above covers 20 of 100
        /// values. Entries with grade 0 or below are ignored. outRewardList is always non-null, and
        /// an empty result is logged and returns false.
        /// </summary>
        public bool GetStageReward(int _stageId, out List<CRewardData> outRewardList)
        {
            outRewardList = new List<CRewardData>();
            AssetStageData stageData = AssetManager.Instance.StageList.FindID(_stageId);
            if (stageData == null)
            {
                return false;
            }
            int rewardCode = stageData._rewardCode;
            List<AssetGameReward> ltReward;
            AssetManager.Instance.GameReward.FindRewardList(rewardCode, out ltReward);
            if (ltReward.Count > 0)
            {
                List<AssetGameReward> ltNormal = new List<AssetGameReward>();
                List<AssetGameReward> ltGradeUpper = new List<AssetGameReward>();
                for (int i = 0; i < ltReward.Count; i++)
                {
                    AssetGameReward pAsset = ltReward[i];
                    if (pAsset._grade == 1)
                    {
                        ltNormal.Add(pAsset);
                    }
                    else if (pAsset._grade > 1)
                    {
                        ltGradeUpper.Add(pAsset);
                    }
                }

                if (ltNormal.Count > 0)
                {
                    foreach (AssetGameReward pAsset in ltNormal)
                    {
                        CRewardData resultData = GetConfirmedRewardData(pAsset);
                        outRewardList.Add(resultData);
                    }
                }

                if (ltGradeUpper.Count > 0)
                {
                    int upperRewardCount = 1;
                    int totalAdditionalProb = 100;
                    int getAdditionalProb = UnityEngine.Random.Range(0, totalAdditionalProb);
                    if (getAdditionalProb >= (totalAdditionalProb - 20))
                    {
                        upperRewardCount += 1;
                    }

                    for (int i = 0; i < upperRewardCount; i++)
                    {
                        // Each draw picks any pool entry, so the same entry can win twice. It is
                        // then kept only if Range(0, 10000) falls below _probability; for example,
                        // 2500 gives a 25% chance.
                        int getRandom = UnityEngine.Random.Range(0, ltGradeUpper.Count);
                        AssetGameReward pAsset = ltGradeUpper[getRandom];
                        bool getItem = false;
                        int getRandomProb = UnityEngine.Random.Range(0, 10000);
                        if (getRandomProb < pAsset._probability)
                        {
                            getItem = true;
                        }
                        if (getItem == true)
                        {
                            CRewardData resultData = GetConfirmedRewardData(pAsset);
                            outRewardList.Add(resultData);
                        }
                    }
                }
            }

            if (outRewardList.Count <= 0)
            {
                Debug.LogError("StageReward Result Error! stageId=" + _stageId);
                return false;
            }
            return true;
        }

        public void UpdateHeartData()
        {
            for (int i = 0; i < m_GuildData.heartList.Count; i++)
            {
                m_GuildData.heartList[i].UpdateHeart(true);
            }
        }

        /// <summary>
        /// Sets every building to the level limit for this guild level; any mismatch is corrected,
        /// upward or downward. It saves the build data locally and calls SetActionEnergy(100, 0) on
        /// each knight. Only offline does it build a reward packet from the GuildReward row. If
        /// that row is missing it returns false, but the building and knight changes have already
        /// been made.
        /// </summary>
        public bool LevelupReward(int guildLevel)
        {
            for (int i = 0; i < (int)BUILD_TYPE.MAX; i++)
            {
                int limitLevel = BuildManager.Instance.GetLimitBuildLevel(guildLevel, i);
                int curLevel = BuildManager.Instance.GetBuildLevel(i);
                if (limitLevel != curLevel)
                {
                    BuildManager.Instance.SetBuildLevel(i, limitLevel, 0);
                }
            }
            BuildManager.Instance.SaveBuildData(0);

            for (int i = 0, endIndex = KnightManager.Instance.GetCount(); i < endIndex; i++)
            {
                KnightManager.Instance.ltKnightPlayer[i].SetActionEnergy(100, 0);
            }

            if (!NetManager.Instance.IsNetworkPlay())
            {
                AssetGuildReward pAsset = AssetManager.Instance.GuildReward.FindID(guildLevel);
                if (pAsset == null)
                {
                    return false;
                }

                CUserRewardPacket stPacket = new CUserRewardPacket();
                stPacket.reqType = (int)GET_TYPE.GUILD;
                stPacket.isSave = true;
                stPacket.showUI = false;
                if (pAsset._rewardGold > 0)
                {
                    stPacket.AddReward((int)MONEY_TYPE.GOLD, 0, pAsset._rewardGold, 0, string.Empty);
                }
                if (pAsset._rewardCash > 0)
                {
                    stPacket.AddReward((int)MONEY_TYPE.CASH, 0, pAsset._rewardCash, 0, string.Empty);
                }
                if (pAsset._rewardCode != 0)
                {
                    stPacket.AddReward(pAsset._rewardItemType, pAsset._rewardCode, pAsset._rewardCount, 0, string.Empty);
                }
                // Every offline level-up adds a fixed 10 HOPE_POINT on top of the table rewards.
                stPacket.AddReward((int)REWARD_TYPE.HOPE_POINT, 0, 10, 0, string.Empty);
                RewardManager.Instance.ExcutePacket(stPacket);
            }
            return true;
        }

        /// <summary>
        /// Runs only once data is loaded and the House scene is active. A new day means the server
        /// date and the stored login timestamp differ in year, month or day. Online, the timestamp
        /// is stored before the server is asked, so later calls on the same day return false;
        /// offline, the daily reset runs directly.
        /// </summary>
        public bool TodayFirstLoginCheck()
        {
            if (bLoadData == false)
            {
                return false;
            }
            if (SceneManager.Instance.GetScene() != eSceneType.House)
            {
                return false;
            }
            DateTime serverTime = UserManager.Instance.GetServerTime();
            DateTime nowTime = NetTimeUtil.TimeFromTimestamp(GetTodayLoginTime());
            if (serverTime.Year != nowTime.Year || serverTime.Month != nowTime.Month || serverTime.Day != nowTime.Day)
            {
                if (NetManager.Instance.IsNetworkPlay())
                {
                    long curTime = UserManager.Instance.GetServerTimeTick();
                    SetTodayLoginTime(curTime, false);
                    NetGuild.Send_GameLoginCheck(0);
                }
                else
                {
                    OnTodayFirstLogin();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs the daily reset. Each SetParam call passes save type 0 and so saves nothing,
        /// and the weekly and defense counts are written through GetData without a save. A single
        /// SaveGameData(1) at the end writes and sends all of it.
        /// </summary>
        public void OnTodayFirstLogin()
        {
            PlayerPrefs.SetInt("popupEventShop", (int)eYesNo.No);
            KnightManager.Instance.OnTodayFirstLogin();
            IsCheckCreateHouseObject();
            BuildManager.Instance.RefreshAllBuildPoint(0);
            NetUser.Send_LoadUserGameData();

            //  일일초기화     일일퀘스트
            SetParam((int)BUILD_TYPE.GUILD, 0, 0);

            //  출석부 체크
            if (GetParam((int)BUILD_TYPE.LOGIN_REWARD_COUNT) < AssetManager.Instance.LoginReward.GetCount())
            {
                SetParam((int)BUILD_TYPE.LOGIN_REWARD, 0, 0);
            }

            //  모코코 하트       모코코하트
            SetParam((int)BUILD_TYPE.MOKOKO, (int)MOKOKO_STATUS.RECV | (int)MOKOKO_STATUS.MONOLOGUE, 0);

            //  펫         펫
            SetParam((int)BUILD_TYPE.PET, 0, 0);

            //  모코코 하트       모코코하트
            SetParam((int)BUILD_TYPE.MOKOKO, (int)MOKOKO_STATUS.RECV | (int)MOKOKO_STATUS.MONOLOGUE, 0);

            //  마고마트       마고마트
            SetParam((int)BUILD_TYPE.MAGOMART, 0, 0);

            // Sets the weekly count to 3 and the defense count to 2 directly on the record.
            GetData().SetWeeklyCount(3);
            GetData().SetDefenseCount(2);

            SetTodayLoginTime(UserManager.Instance.GetServerTimeTick(), false);
            FriendManager.Instance.InitSendBreadAll();

            GuildManager.Instance.SetArenaIndex(1);
            SaveGameData(1);
        }

        /// <summary>
        /// A full house (5 objects) restarts the timer at the server time and creates nothing. An
        /// event time in the future also creates nothing. Otherwise whole elapsed intervals are
        /// counted; for example, 2.5 intervals give 2. That many objects are requested from
        /// NewHouseRandomObj, saving with save type 1.
        /// </summary>
        public bool IsCheckCreateHouseObject()
        {
            long serverTime = UserManager.Instance.GetServerTimeTick();
            long eventTime = GetHouseEventTime();

            int maxObjCount = 5;
            int count = GetCountHouseEventObj();
            if (count >= maxObjCount)
            {
                SetHouseEventTime(serverTime, false);
                return false;
            }

            if (eventTime > serverTime)
            {
                return false;
            }

            long timeInterval = serverTime - eventTime;
            int xCreateCount = 0;
            int availableCount = (int)(timeInterval / (1000L * 3600L));
            if (availableCount <= 0)
            {
                return false;
            }
            xCreateCount = NewHouseRandomObj(availableCount, true);
            if (xCreateCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only in the house scene and with a "Player"-tagged object present, it turns each of the
        /// first 24 children of eventDummy on or off to match its slot flag. eventDummy must have
        /// at least 24 children.
        /// </summary>
        public void OnCreateHouseEventObject()
        {
            if (SceneManager.Instance.IsHouse() == false)
            {
                return;
            }

            int maxHouseEventObj = 24;
            GameObject goPlayer = GameObject.FindWithTag("Player");
            if (goPlayer == null)
            {
                return;
            }
            Cha_Control_House pCon_House = goPlayer.GetComponent<Cha_Control_House>();
            for (int i = 0; i < maxHouseEventObj; i++)
            {
                int objIndex = i;

                if (GetHouseEventObj(objIndex) == (int)eYesNo.Yes)
                {
                    pCon_House.eventDummy.GetChild(objIndex).gameObject.SetActive(true);
                }
                else
                {
                    pCon_House.eventDummy.GetChild(objIndex).gameObject.SetActive(false);
                }
            }
        }

        public void OnDeleteHouseEventObject(int _objType)
        {
        }

        public long GetExploreTime()
        {
            return m_GuildData.GetExploreTime();
        }

        public void SetExploreTime(long _time)
        {
            m_GuildData.SetExploreTime(_time);
        }

        public void AddExploreTime(long _addTime)
        {
            m_GuildData.AddExploreTime(_addTime);
        }

        public bool IsExploreApplyTime()
        {
            return m_GuildData.IsExploreApplyTime();
        }

        public int GetExploreType()
        {
            return m_GuildData.GetExploreType();
        }

        public void SetExploreType(int _type)
        {
            m_GuildData.SetExploreType(_type);
        }

        public int GetQuestClearPoint()
        {
            return m_GuildData.GetQuestClearCount();
        }

        /// <summary>
        /// Adds a signed amount and clamps the total at 0; for example, 3 plus -5 stores 0.
        /// </summary>
        public void AddQuestClearPoint(int _point, bool _save)
        {
            int totalClearCount = m_GuildData.questClearCount + _point;
            if (totalClearCount < 0)
            {
                totalClearCount = 0;
            }
            m_GuildData.SetQuestClearCount(totalClearCount);
            if (_save)
            {
                SaveGameData(1);
            }
        }

        /// <summary>
        /// Indexes outside paramList read as 0, so callers cannot tell a missing param from a zero
        /// one.
        /// </summary>
        public int GetParam(int _index)
        {
            if (_index < 0 || _index >= m_GuildData.paramList.Count)
            {
                return 0;
            }
            return m_GuildData.paramList[_index];
        }

        /// <summary>
        /// Saves only when the record reports a change and _saveType is not zero. 200 still writes
        /// prefs but skips the packet.
        /// </summary>
        public bool SetParam(int _index, int _value, int _saveType)
        {
            bool bSetValue = m_GuildData.SetParam(_index, _value);
            if (bSetValue && _saveType != 0)
            {
                SaveGameData(_saveType);
            }
            return bSetValue;
        }

        /// <summary>
        /// Rejects indexes outside the list and results below zero; for example, 2 plus -3 returns
        /// false and leaves the value unchanged.
        /// </summary>
        public bool AddParam(int _index, int _value, int _saveType)
        {
            if (_index < 0 || _index >= m_GuildData.paramList.Count)
            {
                return false;
            }
            int totalValue = GetParam(_index) + _value;
            if (totalValue < 0)
            {
                return false;
            }
            return SetParam(_index, totalValue, _saveType);
        }

        public long GetIdKey(int _index)
        {
            if (_index < 0 || _index >= m_GuildData.idKeyList.Count)
            {
                return 0;
            }
            return m_GuildData.idKeyList[_index];
        }

        public bool SetIdKey(int _index, long _value, bool _save)
        {
            bool bSetValue = m_GuildData.SetIdKey(_index, _value);
            if (bSetValue && _save)
            {
                SaveGameData(0);
            }
            return bSetValue;
        }

        /// <summary>
        /// Bumps and returns the counter at _index; for example, a stored 41 becomes 42 and is
        /// saved locally. A negative stored value is treated as 0 and yields 1. An index outside
        /// the list returns 0, a value this method never produces for a valid slot.
        /// </summary>
        public long GenerateIdKey(int _index)
        {
            if (_index < 0 || _index >= m_GuildData.idKeyList.Count)
            {
                return 0L;
            }
            long uid = GetIdKey(_index);
            if (uid < 0)
            {
                uid = 0;
            }
            uid += 1;
            SetIdKey(_index, uid, true);
            return uid;
        }

        public int GetPvpHeart()
        {
            return GuildManager.Instance.GetHeartCount((int)HEART_TYPE.PVP);
        }

        /// <summary>
        /// Writes the PvP heart slot only; nothing is saved here.
        /// </summary>
        public void SetPvpHeart(int _value, bool _save)
        {
            GuildManager.Instance.SetHeartCount((int)HEART_TYPE.PVP, _value);
        }

        /// <summary>
        /// The maximum comes from the record's GetMaxHeart for the PvP heart type.
        /// </summary>
        public void SetFullPvpHeart(bool _save)
        {
            int maxHeart = GetData().GetMaxHeart((int)HEART_TYPE.PVP);
            SetPvpHeart(maxHeart, _save);
        }

        public bool UsePvpHeart(int _useCount, bool _save)
        {
            int currentCount = GetPvpHeart();
            if (currentCount < _useCount)
            {
                return false;
            }
            currentCount -= _useCount;
            SetPvpHeart(currentCount, _save);
            return true;
        }

        /// <summary>
        /// Like the other AddPvp* and count helpers below, it uses save type 200, a prefs write
        /// with no packet, whatever _save holds.
        /// </summary>
        public bool AddPvpAttackWin(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.PVP_ATTACK_WIN, _value, 200);
        }

        public bool AddPvpAttackLose(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.PVP_ATTACK_LOSE, _value, 200);
        }

        public bool AddPvpDefenceWin(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.PVP_DEFENCE_WIN, _value, 200);
        }

        public bool AddPvpDefenceLose(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.PVP_DEFENCE_LOSE, _value, 200);
        }

        public bool AddQuestClearCount(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.QUEST_CLEAR_COUNT, _value, 200);
        }

        public bool AddDispatchClearCount(int _value, bool _save = false)
        {
            return AddParam((int)PARAM_TYPE.DISPATCH_CLEAR_COUNT, _value, 200);
        }

        public bool AddFriendGameClearCount(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.FRIEND_GAME_CLEAR_COUNT, _value, 200);
        }

        public bool AddFriendGameHeart(int _value, bool _save)
        {
            return AddParam((int)PARAM_TYPE.FRIEND_GAME_PASHUR_COUNT, _value, 200);
        }

        public int GetIconIndex()
        {
            return m_GuildData.iconIndex;
        }

        public void SetIconIndex(int _index, bool _save)
        {
            m_GuildData.SetIconIndex(_index);
            if (_save)
            {
                SaveGameData(1);
            }
        }

        public long GetGuildFlag()
        {
            return m_GuildData.guildFlag;
        }

        public void SetGuildFlag(long _flag, bool _save)
        {
            m_GuildData.SetGuildFlag(_flag);
            if (_save)
            {
                SaveGameData(1);
            }
        }

        public string GetRecommendName()
        {
            return m_GuildData.recommendName;
        }

        public void SetRecommendName(string _name, bool _save)
        {
            m_GuildData.SetRecommendName(_name);
            if (_save)
            {
                SaveGameData(0);
            }
        }

        public int GetChapterClearCount(int _chapterNum)
        {
            return m_GuildData.GetChapterClearCount(_chapterNum);
        }

        public bool SetChapterClearCount(int _chapterNum, int _count, bool _save)
        {
            bool bSetValue = m_GuildData.SetChapterClearCount(_chapterNum, _count);
            if (bSetValue && _save)
            {
                SaveGameData(1);
            }
            return bSetValue;
        }

        public bool AddChapterClearCount(int _chapterNum, bool _save)
        {
            bool bSetValue = m_GuildData.AddChapterClearCount(_chapterNum);
            if (bSetValue && _save)
            {
                SaveGameData(1);
            }
            return bSetValue;
        }

        public int GetChapterRewardType(int _chapterNum)
        {
            return m_GuildData.GetChapterRewardType(_chapterNum);
        }

        public bool SetChapterRewardType(int _chapterNum, int _type, bool _save)
        {
            bool bSetValue = m_GuildData.SetChapterRewardType(_chapterNum, _type);
            if (bSetValue && _save)
            {
                SaveGameData(0);
            }
            return bSetValue;
        }

        public int GetVipPoint()
        {
            return m_GuildData.vipPoint;
        }

        public int GetVIPLevel()
        {
            return m_GuildData.GetVIPLevel();
        }

        /// <summary>
        /// Returns the live list; changing it skips the server update that SetPvpKnightList sends.
        /// </summary>
        public List<int> GetPvpKnightList()
        {
            return m_GuildData.pvpKnightList;
        }

        /// <summary>
        /// Converts the shorts to ints, replaces the lineup and sends it to the server.
        /// </summary>
        public void SetPvpKnightList(List<short> _knightJobList)
        {
            m_GuildData.pvpKnightList.Clear();
            foreach (short knightJob in _knightJobList)
            {
                m_GuildData.pvpKnightList.Add((int)knightJob);
            }
            SavePvpKnightList();
        }

        /// <summary>
        /// Sends the entire lineup as a JSON array through Send_UpdateGuild; it does not write
        /// prefs.
        /// </summary>
        public void SavePvpKnightList()
        {
            int type = (int)eUpdateGuildType.PvpKnightList;
            string serverControlString = JsonConvert.SerializeObject(m_GuildData.pvpKnightList);
            NetGuild.Send_UpdateGuild(type, 0, 0L, serverControlString);
        }

        /// <summary>
        /// Does nothing when no knights are owned. If any listed job is no longer owned, the whole
        /// list is cleared. Then each owned job not yet present is appended in KnightManager order.
        /// For example, a list of [2, 5] with owned knights [2, 3] becomes [2, 3], while [2] with
        /// the same knights becomes [2, 3]. The list is sent only if it changed.
        /// </summary>
        public void RefreshPvpKnightList()
        {
            if (KnightManager.Instance.GetCount() <= 0)
            {
                return;
            }

            bool bDirty = false;
            bool bNeedFullCopy = false;
            foreach (int knightJob in m_GuildData.pvpKnightList)
            {
                if (KnightManager.Instance.FindJob((short)knightJob) == null)
                {
                    bNeedFullCopy = true;
                    bDirty = true;
                }
            }

            if (bNeedFullCopy)
            {
                m_GuildData.pvpKnightList.Clear();
            }

            for (int index = 0; index < KnightManager.Instance.ltKnightPlayer.size; index++)
            {
                KnightPlayer pKnight = KnightManager.Instance.ltKnightPlayer[index];
                int knightJob = pKnight.assetData._job;
                bool isFind = m_GuildData.pvpKnightList.Exists(m => m == knightJob);
                if (isFind == false)
                {
                    m_GuildData.pvpKnightList.Add(knightJob);
                    bDirty = true;
                }
            }
            if (bDirty)
            {
                SavePvpKnightList();
            }
        }
    }
}
