/*
 * Holds a guild's saved progress (currencies, level, PvP, raid, ride, explore, chapter and clan
 * state) in anti-cheat obscured value types, built either with defaults through Init or from a
 * SaveGuildData snapshot. The copying constructor builds each list anew and sizes them to match
 * Init: paramList is forced to exactly 17 entries and idKeyList to at least 4. Mutators clamp
 * currencies to fixed caps, pack on/off switches into bits of houseEventObj and optionData, and
 * store chapter data by chapter number minus one. Several setters can ask GuildManager to save at
 * once, and the time-based checks read the current server time from UserManager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAsset;
using EvvafenStd;
using System;
using System.Collections.Generic;

namespace TalvoLio
{
    // 길드 데이터
    public class GuildData
    {
        /// <summary>
        /// 마지막 접속일
        /// </summary>
        public ObscuredLong todayLoginTime;

        /// <summary>
        /// 길드 레벨
        /// </summary>
        public ObscuredInt level { get; protected set; }

        /// <summary>
        /// 길드 경험치
        /// </summary>
        public ObscuredInt exp { get; protected set; }

        /// <summary>
        /// 길드 골드
        /// </summary>
        public ObscuredInt gold { get; protected set; }

        /// <summary>
        /// 캐쉬
        /// </summary>
        public ObscuredInt cash { get; protected set; }

        /// <summary>
        /// 코인
        /// </summary>
        public ObscuredInt coin { get; protected set; }

        /// <summary>
        /// 결정
        /// </summary>
        public ObscuredInt redCube { get; protected set; }

        /// <summary>
        /// 현재 아레나 칭호
        /// </summary>
        public ObscuredInt arenaIndex { get; protected set; }

        /// <summary>
        /// One level per guild skill index. It is filled only from a save copy; Init leaves it
        /// empty, and SetGuildSkillLevel never grows it.
        /// </summary>
        public List<ObscuredInt> guildSkillLevel { get; protected set; }

        /// <summary>
        /// 던전 입장권 수
        /// </summary>
        public ObscuredInt dungeonTicket;

        /// <summary>
        /// 집에서 사용하는 시간값
        /// </summary>
        public ObscuredLong houseEventTime;

        /// <summary>
        /// 집에서 사용하는 비트값
        /// </summary>
        public ObscuredInt houseEventObj;

        /// <summary>
        /// 일일 충전(발렌타인 초콜릿)
        /// </summary>
        public ObscuredInt dailyStageHeart;

        /// <summary>
        /// 파라메터 리스트
        /// </summary>
        public List<ObscuredInt> paramList;

        /// <summary>
        /// 기타 옵션 데이터
        /// </summary>
        public ObscuredLong optionData;

        /// <summary>
        /// pvp포인트
        /// </summary>
        public ObscuredInt pvpPoint;

        /// <summary>
        /// 레이드 보스 hp
        /// </summary>
        public ObscuredInt raidBossHP;

        /// <summary>
        /// 레이드 보스 인덱스
        /// </summary>
        public ObscuredInt raidBossIndex;

        /// <summary>
        /// 레이드 보스 레벨
        /// </summary>
        public ObscuredInt raidBossLevel;

        /// <summary>
        /// 펫 레벨
        /// </summary>
        public ObscuredInt rideLevel;

        /// <summary>
        /// 펫 경험치
        /// </summary>
        public ObscuredInt rideExp;

        /// <summary>
        /// 탐사 완료 시각
        /// </summary>
        public ObscuredLong exploreTime;

        /// <summary>
        /// 탐사 타입
        /// </summary>
        public ObscuredInt exploreType;

        /// <summary>
        /// 퀘스트 클리어 카운트
        /// </summary>
        public ObscuredInt questClearCount;

        /// <summary>
        /// 길드 아이콘 인덱스
        /// </summary>
        public ObscuredInt iconIndex;

        /// <summary>
        /// 챕터 클리어 목록
        /// </summary>
        public List<ObscuredInt> chapterClearList;

        /// <summary>
        /// 챕터 보상 목록
        /// </summary>
        public List<ObscuredInt> chapterRewardList;

        /// <summary>
        /// 길드 플래그
        /// </summary>
        public ObscuredLong guildFlag;

        /// <summary>
        /// 갱신 완료 확인 키
        /// </summary>
        public List<ObscuredLong> idKeyList;

        /// <summary>
        /// 본계정 로그인 상태일때
        /// 푸시를 보낼 서브계정 추천 대상
        /// </summary>
        public ObscuredString recommendName;

        /// <summary>
        /// pvp시간 제한 시각
        /// </summary>
        public ObscuredLong pvpWaitTimeTick;

        /// <summary>
        /// 주간보상 기사회생
        /// </summary>
        public ObscuredInt weeklyCount;

        /// <summary>
        /// pvp매칭포인트
        /// </summary>
        public ObscuredInt pvpMatchPoint;

        /// <summary>
        /// VIP포인트
        /// </summary>
        public ObscuredInt vipPoint;

        /// <summary>
        /// pvp시즌종료시 추천받은 기사 리스트
        /// </summary>
        public List<int> pvpKnightList;

        /// <summary>
        /// 방어전 횟수
        /// </summary>
        public ObscuredInt defenseCount;

        /// <summary>
        /// 방어전 점수
        /// </summary>
        public ObscuredInt defenseScore;

        /// <summary>
        /// 방어전 최고 점수
        /// </summary>
        public ObscuredInt defenseBestScore;

        /// <summary>
        /// 주간보상 코인스테이지 진행 횟수
        /// </summary>
        public ObscuredInt weeklyClearCount;

        /// <summary>
        /// 길드 클랜ID
        /// </summary>
        public ObscuredInt clanID;

        /// <summary>
        /// 길드 클랜명
        /// </summary>
        public ObscuredString clanName;

        /// <summary>
        /// 이전 가입 날짜
        /// 클랜 진급왕 코인을 뽑을 때, 최신순으로 뽑을 때 사용
        /// </summary>
        public ObscuredLong clanJoinDate;

        /// <summary>
        /// 가챠 포인트
        /// </summary>
        public ObscuredInt gachaPoint;

        /// <summary>
        /// Defaults come from Init, which reads the server time from UserManager.Instance, so that
        /// singleton must already be usable when this runs.
        /// </summary>
        public GuildData()
        {
            Init();
        }

        // 생성자
        public GuildData(SaveGuildData copyData)
        {
            // Field-by-field copy of a saved snapshot. The source lists other than pvpKnightList
            // are walked with foreach without a null check, so they must be non-null.
            level = copyData.level;
            exp = copyData.exp;
            gold = copyData.gold;
            cash = copyData.cash;
            coin = copyData.coin;
            redCube = copyData.redCube;
            arenaIndex = copyData.arenaIndex;
            todayLoginTime = copyData.todayLoginTime;
            // A new list is built rather than the source list being kept, so later edits here do
            // not reach copyData's list.
            guildSkillLevel = new List<ObscuredInt>();
            foreach (var value in copyData.guildSkillLevel)
            {
                guildSkillLevel.Add((ObscuredInt)value);
            }
            dungeonTicket = copyData.dungeonTicket;
            houseEventTime = copyData.houseEventTime;
            houseEventObj = copyData.houseEventObj;
            dailyStageHeart = copyData.dailyStageHeart;
            paramList = new List<ObscuredInt>();
            foreach (var value in copyData.paramList)
            {
                paramList.Add((ObscuredInt)value);
            }
            // Normalizes paramList to exactly 17 entries. A longer source is cut to its first 17
            // values; for example, 20 saved values leave indices 0 to 16.
            if (paramList.Count > 17)
            {
                paramList.Clear();
                // Rebuilds from the source list and stops once 17 entries are held, so any extra
                // saved values are dropped.
                for (int i = 0; i < copyData.paramList.Count; ++i)
                {
                    paramList.Add((ObscuredInt)copyData.paramList[i]);
                    if (paramList.Count >= 17)
                        break;
                }
            }
            else
            {
                // A shorter source is padded with zeros. For example, 10 saved values get 7 zeros
                // appended, giving indices 0 to 16 for SetParam.
                for (int i = 0; i < 17; ++i)
                {
                    if (i >= paramList.Count)
                        paramList.Add((ObscuredInt)0);
                }
            }
            optionData = copyData.optionData;
            pvpPoint = copyData.pvpPoint;
            raidBossHP = copyData.raidBossHP;
            raidBossIndex = copyData.raidBossIndex;
            raidBossLevel = copyData.raidBossLevel;
            rideLevel = copyData.rideLevel;
            rideExp = copyData.rideExp;
            exploreTime = copyData.exploreTime;
            exploreType = copyData.exploreType;
            questClearCount = copyData.questClearCount;
            iconIndex = copyData.iconIndex;
            chapterClearList = new List<ObscuredInt>();
            foreach (var value in copyData.chapterClearList)
            {
                chapterClearList.Add((ObscuredInt)value);
            }
            chapterRewardList = new List<ObscuredInt>();
            foreach (var value in copyData.chapterRewardList)
            {
                chapterRewardList.Add((ObscuredInt)value);
            }
            guildFlag = copyData.guildFlag;
            idKeyList = new List<ObscuredLong>();
            foreach (var value in copyData.idKeyList)
            {
                idKeyList.Add((ObscuredLong)value);
            }
            // idKeyList is padded with zeros up to 4 entries but never truncated. A save holding 6
            // keys keeps all 6, and one holding 1 key gains 3 zeros.
            for (int i = 0; i < 4; ++i)
            {
                if (i >= idKeyList.Count)
                    idKeyList.Add((ObscuredLong)0);
            }
            recommendName = copyData.recommendName;
            pvpWaitTimeTick = copyData.pvpWaitTimeTick;
            weeklyCount = copyData.weeklyCount;
            pvpMatchPoint = copyData.pvpMatchPoint;
            pvpKnightList = new List<int>();
            // pvpKnightList is the only source list checked for null; a missing list yields an
            // empty one.
            if (copyData.pvpKnightList != null)
            {
                foreach (var value in copyData.pvpKnightList)
                {
                    pvpKnightList.Add(value);
                }
            }
            defenseCount = copyData.defenseCount;
            defenseScore = copyData.defenseScore;
            defenseBestScore = copyData.defenseBestScore;
            weeklyClearCount = copyData.weeklyClearCount;
            clanID = copyData.clanID;
            clanName = copyData.clanName;
            clanJoinDate = copyData.clanJoinDate;
            gachaPoint = copyData.gachaPoint;
        }

        // 초기화
        public void Init()
        {
            // Starting values: level and arenaIndex begin at 1, weeklyCount at 3 and defenseCount
            // at 2. Most other counters start at zero.
            level = 1;
            exp = 0;
            gold = 0;
            cash = 0;
            coin = 0;
            redCube = 0;
            arenaIndex = 1;
            todayLoginTime = 0;
            // Left empty, so SetGuildSkillLevel returns false for every index until the list is
            // replaced from a save.
            guildSkillLevel = new List<ObscuredInt>();
            dungeonTicket = 0;
            // Both this and pvpWaitTimeTick start at the current server tick rather than at zero.
            houseEventTime = UserManager.Instance.GetServerTimeTick();
            houseEventObj = 0;
            dailyStageHeart = 0;
            paramList = new List<ObscuredInt>();
            // Makes the same 17 slots that the copying constructor enforces, so SetParam accepts
            // indices 0 to 16.
            for (int i = 0; i < 17; ++i)
            {
                paramList.Add((ObscuredInt)0);
            }
            optionData = 0;
            pvpPoint = 0;
            raidBossHP = 0;
            raidBossIndex = 0;
            raidBossLevel = 0;
            rideLevel = 0;
            rideExp = 0;
            exploreTime = 0;
            exploreType = 0;
            questClearCount = 0;
            iconIndex = 0;
            chapterClearList = new List<ObscuredInt>();
            chapterRewardList = new List<ObscuredInt>();
            guildFlag = 0;
            idKeyList = new List<ObscuredLong>();
            // Four zero keys, matching the minimum size the copying constructor pads to.
            for (int i = 0; i < 4; ++i)
            {
                idKeyList.Add((ObscuredLong)0);
            }
            recommendName = (ObscuredString)(string.Empty);
            pvpWaitTimeTick = UserManager.Instance.GetServerTimeTick();
            weeklyCount = 3;
            pvpMatchPoint = 0;
            vipPoint = 0;
            pvpKnightList = new List<int>();
            defenseCount = 2;
            defenseScore = 0;
            defenseBestScore = 0;
            weeklyClearCount = 0;
            clanID = 0;
            clanName = (ObscuredString)(string.Empty);
            clanJoinDate = 0;
            gachaPoint = 0;
        }

        /// <summary>
        /// 길드 기본 정보 셋팅
        /// </summary>
        /// <param name="level"></param>
        /// <param name="exp"></param>
        /// <param name="gold"></param>
        /// <param name="cash"></param>
        /// <param name="coin"></param>
        /// <param name="redCube"></param>
        /// <param name="arenaIndex"></param>
        public void SetGuildData(int level, int exp, int gold, int cash, int coin, int redCube, int arenaIndex)
        {
            // Stores the seven basic values as given, without the clamping that AddGold, SetCash
            // and the other currency methods apply.
            this.level = level;
            this.exp = exp;
            this.gold = gold;
            this.cash = cash;
            this.coin = coin;
            this.redCube = redCube;
            this.arenaIndex = arenaIndex;
        }

        /// <summary>
        /// 길드 레벨 설정
        /// </summary>
        /// <param name="level"></param>
        public void SetLevel(int level)
        {
            // Plain assignment with no range check.
            this.level = level;
        }

        /// <summary>
        /// 길드 경험치 설정
        /// </summary>
        /// <param name="exp"></param>
        public void SetExp(int exp)
        {
            // Plain assignment with no range check.
            this.exp = exp;
        }

        #region 길드 스킬 데이터
        public bool SetGuildSkillLevel(int index, int level)
        {
            // Both bounds must hold: the index must be below the GuildStory asset count and below
            // the current list length. Failing either returns false and changes nothing.
            if (index < 0 || index >= AssetManager.Instance.GuildStory.GetCount())
                return false;

            if (index >= guildSkillLevel.Count)
                return false;

            // The int converts implicitly to ObscuredInt on assignment.
            guildSkillLevel[index] = level;
            return true;
        }
        #endregion

        #region 골드 관련
        /// <summary>
        /// 골드 증가
        /// </summary>
        /// <param name="_gold"></param>
        /// <returns></returns>
        public int AddGold(int _gold)
        {
            // The amount may be negative to spend gold. The sum is then clamped to 0 to
            // 999,999,999; for example, 100 plus -250 stores 0.
            gold += _gold;
            if (gold < 0)
                gold = 0;
            else if (gold > 999999999)
                gold = 999999999;
            // Returns the balance after clamping, not the amount requested.
            return gold;
        }

        public int SetGold(int _gold)
        {
            // Same clamp as AddGold, applied to an absolute value.
            gold = _gold;
            if (gold < 0)
                gold = 0;
            else if (gold > 999999999)
                gold = 999999999;
            return gold;
        }
        #endregion

        #region 캐쉬 관련
        /// <summary>
        /// 캐쉬 수치 증가
        /// </summary>
        /// <param name="cash"></param>
        public int AddCash(int cash)
        {
            // Cash is clamped to 0 to 999,999. For example, 999,990 plus 20 stores 999,999 and
            // returns it.
            this.cash += cash;
            if (this.cash < 0)
                this.cash = 0;
            else if (this.cash > 999999)
                this.cash = 999999;
            return this.cash;
        }

        public int SetCash(int cash)
        {
            // Same 0 to 999,999 clamp as AddCash, applied to an absolute value.
            this.cash = cash;
            if (this.cash < 0)
                this.cash = 0;
            else if (this.cash > 999999)
                this.cash = 999999;
            return this.cash;
        }
        #endregion

        #region 코인 관련
        public int AddCoin(int coin)
        {
            // Coins are clamped to 0 to 99,999, and the stored value is returned.
            this.coin += coin;
            if (this.coin < 0)
                this.coin = 0;
            else if (this.coin > 99999)
                this.coin = 99999;
            return this.coin;
        }

        public void SetCoin(int _coin)
        {
            // Same 0 to 99,999 clamp as AddCoin, but nothing is returned.
            coin = _coin;
            if (coin < 0)
                coin = 0;
            else if (coin > 99999)
                coin = 99999;
        }
        #endregion

        #region 결정 수치 설정
        /// <summary>
        /// 결정
        /// </summary>
        /// <param name="_redCube"></param>
        /// <returns></returns>
        public int AddRedCube(int _redCube)
        {
            // Shares the coin cap: redCube stays within 0 to 99,999, and the clamped value is
            // returned.
            redCube += _redCube;
            if (redCube < 0)
                redCube = 0;
            else if (redCube > 99999)
                redCube = 99999;
            return redCube;
        }

        public void SetRedCube(int _redCube)
        {
            // Same 0 to 99,999 clamp, with no return value.
            redCube = _redCube;
            if (redCube < 0)
                redCube = 0;
            else if (redCube > 99999)
                redCube = 99999;
        }
        #endregion


        #region 아레나 인덱스 설정
        /// <summary>
        /// 아레나 인덱스 설정
        /// </summary>
        /// <param name="_arenaIndex"></param>
        public void SetArenaIndex(int _arenaIndex)
        {
            // Clamps to 1 to 11 (12 - 1). For example, 0 becomes 1 and 15 becomes 11.
            arenaIndex = _arenaIndex;
            if (arenaIndex < 1)
                arenaIndex = 1;
            else if (arenaIndex > 12 - 1)
                arenaIndex = 12 - 1;
        }
        #endregion

        #region 집에서 사용하는 비트값
        /// <summary>
        /// Reads bit _objType of houseEventObj as 1 or 0. Types outside 0 to 23 read as 0.
        /// </summary>
        public int GetHouseEventObj(int _objType)
        {
            if (_objType < 0 || _objType >= 24)
                return 0;

            // Math.Pow(2, n) is exact for n below 24, so the cast gives the single-bit mask. For
            // example, type 2 gives 4; with houseEventObj = 5 (bits 0 and 2), 5 & 4 is 4 and the
            // method returns 1.
            int flag = (int)Math.Pow(2, _objType);
            if ((houseEventObj & flag) > 0)
                return 1;
            return 0;
        }

        /// <summary>
        /// Turns bit _objType on or off. It returns false only when the type is outside 0 to 23.
        /// </summary>
        public bool SetHouseEventObj(int _objType, bool _on)
        {
            if (_objType < 0 || _objType >= 24)
                return false;

            int flag = (int)Math.Pow(2, _objType);
            if (_on == true)
            {
                houseEventObj |= flag;
            }
            else
            {
                // Subtracts only when the bit is set, so this clears the bit and leaves other bits
                // alone. For example, 5 with type 2 becomes 1; clearing a bit that is already off
                // changes nothing.
                if ((houseEventObj & flag) > 0)
                {
                    houseEventObj -= flag;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 정수형 파라메터 설정
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="_value"></param>
        public bool SetParam(int _index, int _value)
        {
            // Valid indices are 0 to paramList.Count - 1, which is 0 to 16 after Init or the
            // copying constructor. The list is never grown here.
            if (_index < 0 || _index >= paramList.Count)
                return false;

            paramList[_index] = _value;
            return true;
        }

        public bool SetIdKey(int _index, long _value)
        {
            // The index must fall within the existing keys: at least 0 to 3, or more if a save
            // held more. The list is never grown here.
            if (_index < 0 || _index >= idKeyList.Count)
                return false;

            idKeyList[_index] = _value;
            return true;
        }

        #region 옵션 데이터
        // 옵션 데이터 얻어오기
        public long GetOptionData(long _optionType)
        {
            // optionData holds 49 switches, bits 0 to 48 of a long. The result is 1L or 0L, and
            // types outside that range read as 0.
            if (_optionType < 0 || _optionType >= 49)
                return 0L;
            // Powers of two up to 2^48 are exact in a double, so the cast gives the exact
            // single-bit mask.
            long flag = (long)Math.Pow(2, _optionType);
            if ((optionData & flag) > 0)
                return 1L;
            return 0L;
        }

        // 옵션 데이터 설정
        public bool SetOptionData(long _optionType, bool _on)
        {
            // Same 0 to 48 range as GetOptionData. Out-of-range types return false without
            // changing optionData.
            if (_optionType < 0 || _optionType >= 49)
                return false;
            long flag = (long)Math.Pow(2, _optionType);
            if (_on == true)
            {
                optionData |= flag;
            }
            else
            {
                // Subtracts only when the bit is set, which clears that bit alone.
                if ((optionData & flag) > 0)
                {
                    optionData -= flag;
                }
            }
            return true;
        }

        // 옵션 데이터 전체 설정
        public void SetFullOptionData()
        {
            // Turns on each of bits 0 to 48 through SetOptionData and leaves bits 49 and above as
            // they were.
            for (int i = 0; i < 49; ++i)
            {
                SetOptionData(i, true);
            }
        }
        #endregion


        #region pvpPoint
        public int GetPvpPoint()
        {
            // ObscuredInt converts implicitly back to int on return.
            return pvpPoint;
        }
        public void SetPvpPoint(int _point, bool _save)
        {
            // With _save true, the guild data is saved at once through
            // GuildManager.SaveGameData(1). Otherwise the change stays in memory until some later
            // save.
            pvpPoint = _point;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }

        public void ChangePvpPoint(int _point, bool _save)
        {
            // The delta may be negative. The total is floored at 0 but has no upper cap.
            pvpPoint += _point;
            if (pvpPoint < 0)
            {
                pvpPoint = 0;
            }
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }
        #endregion

        #region raid
        public int GetRaidBossHP()
        {
            return raidBossHP;
        }
        public void SetRaidBossHP(int _bossHp, bool _save)
        {
            // Raw assignment. The _save flag works as in SetPvpPoint.
            raidBossHP = _bossHp;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }

        public int GetRaidBossIndex()
        {
            return raidBossIndex;
        }
        public void SetRaidBossIndex(int _bossIndex, bool _save)
        {
            // Raw assignment. The _save flag works as in SetPvpPoint.
            raidBossIndex = _bossIndex;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }

        public int GetRaidBossLevel()
        {
            return raidBossLevel;
        }
        public void SetRaidBossLevel(int _level, bool _save)
        {
            // Raw assignment. The _save flag works as in SetPvpPoint.
            raidBossLevel = _level;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }

        #endregion

        #region RideInfo
        public int GetRideLevel()
        {
            return rideLevel;
        }
        public void SetRideLevel(int _level, bool _save)
        {
            // Raw assignment. The _save flag works as in SetPvpPoint.
            rideLevel = _level;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }

        public int GetRideExp()
        {
            return rideExp;
        }
        public void SetRideExp(int _exp, bool _save)
        {
            // Raw assignment. The _save flag works as in SetPvpPoint.
            rideExp = _exp;
            if (_save == true)
                GuildManager.Instance.SaveGameData(1);
        }
        #endregion

        #region exploreTime
        public long GetExploreTime()
        {
            // The explore end time in server ticks; 0 means no exploration has been started.
            return exploreTime;
        }

        public void SetExploreTime(long _time)
        {
            // Stores an absolute end time as given.
            exploreTime = _time;
        }

        public void AddExploreTime(long _addTime)
        {
            // Despite the name, the new end is now plus _addTime. Any earlier end time is
            // replaced, not extended.
            long currTime = UserManager.Instance.GetServerTimeTick();
            exploreTime = currTime + _addTime;
        }

        public bool IsExploreApplyTime()
        {
            // 0 is treated as "never set" and never counts as active.
            if (exploreTime == 0)
                return false;

            long currTime = UserManager.Instance.GetServerTimeTick();
            // Active only while the end time is still in the future; at or after it, the method
            // returns false.
            if (exploreTime > currTime)
                return true;

            return false;
        }
        #endregion

        //탐험
        public int GetExploreType()
        {
            // Plain read of the explore type set by SetExploreType.
            return exploreType;
        }

        public void SetExploreType(int _type)
        {
            // Plain assignment with no range check.
            exploreType = _type;
        }

        public int GetQuestClearCount()
        {
            // Plain read of the quest clear count.
            return questClearCount;
        }

        public void SetQuestClearCount(int _count)
        {
            // Plain assignment with no range check.
            questClearCount = _count;
        }

        public void SetIconIndex(int _index)
        {
            // Plain assignment with no range check.
            iconIndex = _index;
        }

        public void SetGuildFlag(long _flag)
        {
            // Replaces the whole guildFlag value; no single bits are set here.
            guildFlag = _flag;
        }

        public void SetRecommendName(string _name)
        {
            // The string converts implicitly to ObscuredString.
            recommendName = _name;
        }

        #region pvpWaitTime
        public int GetPvpRemainSecond()
        {
            // Guild parameter 12, read through GuildManager, gates the wait: when it is 0 the
            // remaining time is 0 whatever pvpWaitTimeTick holds.
            int pvp_Next = GuildManager.Instance.GetParam(12);
            if (pvp_Next == 0) //지금 가능
                return 0;

            DateTime timeNow = UserManager.Instance.GetServerTime();
            // pvpWaitTimeTick is turned into a DateTime and compared with the server's current
            // time. A past end time yields 0.
            DateTime endTime = NetTimeUtil.TimeFromTimestamp(pvpWaitTimeTick);
            if (timeNow > endTime)
                return 0;
            // Fractional seconds are cut off by the cast. For example, 12.7 seconds left returns
            // 12.
            return (int)(endTime - timeNow).TotalSeconds;
        }

        public void SetPvpRemainSecond(int _second)
        {
            // Zero or negative seconds set the wait end to the current server tick, so
            // GetPvpRemainSecond returns 0 from then on.
            long endTime = UserManager.Instance.GetServerTimeTick();
            // Ticks are stepped in thousandths of a second here, so 30 seconds sets the end to now
            // plus 30,000.
            if (_second > 0)
                endTime += _second * 1000;

            pvpWaitTimeTick = endTime;
        }
        #endregion

        public void SetWeeklyCount(int _count)
        {
            // Plain assignment with no range check.
            weeklyCount = _count;
        }

        public void SetPvpMatchPoint(int _point)
        {
            // Plain assignment with no range check.
            pvpMatchPoint = _point;
        }

        #region chapterClearCount
        public int GetChapterClearCount(int _chapterNum)
        {
            // Chapters are numbered 1 to 40 and stored at index chapter minus 1. A chapter outside
            // that range, or one not yet in the list, reads as 0.
            if (_chapterNum <= 0 || _chapterNum > 40)
                return 0;
            int Index = _chapterNum - 1;
            if (Index >= chapterClearList.Count)
                return 0;
            return chapterClearList[Index];
        }

        public bool SetChapterClearCount(int _chapterNum, int _count)
        {
            if (_chapterNum <= 0 || _chapterNum > 40)
                return false;
            // The list grows on demand with zero counts up to the chapter being written. For
            // example, with 2 entries, writing chapter 5 appends 3 zeros and then sets index 4.
            if (_chapterNum > chapterClearList.Count)
            {
                int addCnt = _chapterNum - chapterClearList.Count;
                for (int i = 0; i < addCnt; ++i)
                {
                    chapterClearList.Add((ObscuredInt)0);
                }
            }
            int Index = _chapterNum - 1;
            chapterClearList[Index] = _count;
            return true;
        }

        public bool AddChapterClearCount(int _chapterNum)
        {
            // Reads the count, then writes it back plus one. A chapter outside 1 to 40 reads as 0,
            // and the write then returns false without storing.
            int newCount = GetChapterClearCount(_chapterNum) + 1;
            return SetChapterClearCount(_chapterNum, newCount);
        }
        #endregion

        #region chapterRewardType
        public int GetChapterRewardType(int _chapterNum)
        {
            // Same 1 to 40 chapter numbering as the clear counts. Unset or out-of-range chapters
            // read as reward type 0.
            if (_chapterNum <= 0 || _chapterNum > 40)
                return 0;
            int Index = _chapterNum - 1;
            if (Index >= chapterRewardList.Count)
                return 0;
            return chapterRewardList[Index];
        }

        public bool SetChapterRewardType(int _chapterNum, int _type)
        {
            if (_chapterNum <= 0 || _chapterNum > 40)
                return false;
            // Grows the list with zeros up to _chapterNum, just as SetChapterClearCount does for
            // its own list.
            if (_chapterNum > chapterRewardList.Count)
            {
                int addCnt = _chapterNum - chapterRewardList.Count;
                for (int i = 0; i < addCnt; ++i)
                {
                    chapterRewardList.Add((ObscuredInt)0);
                }
            }
            int Index = _chapterNum - 1;
            chapterRewardList[Index] = _type;
            return true;
        }
        #endregion

        public void SetDefenseCount(int _count)
        {
            // Plain assignment with no range check.
            defenseCount = _count;
        }

        public void SetDefenseScore(int _Score)
        {
            // Plain assignment; defenseBestScore is not updated alongside it.
            defenseScore = _Score;
        }

        public void SetDefenseBestScore(int _Score)
        {
            // Plain assignment with no check against defenseScore.
            defenseBestScore = _Score;
        }

        public void SetWeeklyClearCount(int _count)
        {
            // Plain assignment with no range check.
            weeklyClearCount = _count;
        }

        public void AddWeeklyClearCount(int _count)
        {
            // The delta may be negative. The result is floored at 0; for example, 2 plus -5 stores
            // 0.
            weeklyClearCount += _count;
            if (weeklyClearCount <= 0)
                weeklyClearCount = 0;
        }

        public void SetClanID(int _clanID)
        {
            // Plain assignment with no range check.
            clanID = _clanID;
        }

        public void SetClanName(string _name)
        {
            // The string converts implicitly to ObscuredString.
            clanName = _name;
        }

        public void SetClanJoinDate(long _joinTick)
        {
            // Stores the join time as given, in the same tick form as the other time fields.
            clanJoinDate = _joinTick;
        }

        public void SetGachaPoint(int _point)
        {
            // Plain assignment with no range check.
            gachaPoint = _point;
        }

        public void ChangeGachaPoint(int _point)
        {
            // Adds the delta as is, with no floor or cap, unlike the currency methods above.
            gachaPoint += _point;
        }
    }
}
