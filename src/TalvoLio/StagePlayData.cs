/*
 * Tracks one stage run. SetStart resets every counter, stamps the server start time and snapshots
 * the guild's pvp point, exp and level. Gameplay then adds gold, score and equipment pieces and
 * clears star bits, and SetClear ends the run and stamps the end time. Values are held in
 * ObscuredInt, ObscuredBool and ObscuredLong from the CodeStage AntiCheat library, which convert
 * implicitly to and from the plain types the methods take and return. Stars live in the low three
 * bits of starGrade, which starts at 7 with all three bits set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

//==========================================================================
// 스테이지 플레이 데이터.
//==========================================================================
namespace TalvoLio
{
    public sealed class StagePlayData
    {
        //! 게임중?
        public ObscuredBool isStartGame { get; private set; }
        //! Seed
        public ObscuredInt stageSeed { get; private set; }
        //! 1:다크필드, 2:프로텍션 3: 길드던전 4:pvp던전
        public ObscuredInt modeType { get; private set; }
        //! stageId
        public ObscuredInt stageId { get; private set; }
        //! 스테이지에 참여한 기사들.
        public List<ObscuredInt> knightCodeList { get; private set; }
        //! 클리어?
        public ObscuredBool isClear { get; private set; }
        //! 획득한 코인.
        public ObscuredInt goldCount { get; private set; }
        //! 별 정보
        public ObscuredInt starGrade { get; private set; }
        //! 점수 (스코어)
        public ObscuredInt score { get; private set; }
        //! 시작 시간
        public ObscuredLong startTime { get; private set; }
        //! 종료 시간
        public ObscuredLong endTime { get; private set; }
        public ObscuredInt rewardType { get; private set; }
        //! 던전 레벨 
        public ObscuredInt dungeonLevel { get; private set; }
        public ObscuredInt pvpPoint { get; private set; }
        public ObscuredBool pvpReward { get; private set; }
        /// <summary>
        /// Copied from GuildManager at SetStart and not changed afterwards by this class.
        /// </summary>
        public ObscuredInt startGuildExp { get; private set; }
        public ObscuredInt startGuildLevel { get; private set; }
        public ObscuredInt weeklyLevel { get; private set; }
        /// <summary>
        /// Five slots, one for each index 0 to 4, created zeroed by both the constructor and
        /// SetStart.
        /// </summary>
        public List<ObscuredInt> pieceItemList { get; private set; }


        //! 생성자.
        public StagePlayData()
        {
            isStartGame = false;
            stageSeed = 0;
            modeType = 0;
            stageId = 0;
            knightCodeList = new List<ObscuredInt>();
            isClear = false;
            goldCount = 0;
            // 7 is binary 111, so all three star bits start set; score starts at 1000.
            starGrade = 7;
            score = 1000;
            startTime = 0;
            endTime = 0;
            dungeonLevel = 0;
            pvpPoint = 0;
            pvpReward = false;
            startGuildExp = 0;
            startGuildLevel = 0;
            weeklyLevel = 1;
            // 획득한 조각정보.
            pieceItemList = new List<ObscuredInt>();
            for (int i = 0; i < 5; ++i)
            {
                pieceItemList.Add(0);
            }
        }

        // 스테이지 플레이데이터 셋팅.
        public void SetStart(int _seed, int _mode, int _stageId, int _weeklyLevel)
        {
            isStartGame = true;
            stageSeed = _seed;
            modeType = _mode;
            stageId = _stageId;
            // rewardType is the only property SetStart leaves untouched; every other value from a
            // previous run is reset or replaced here.
            knightCodeList.Clear();
            isClear = false;
            goldCount = 0;
            starGrade = 7;
            score = 1000;
            startTime = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
            endTime = 0;
            dungeonLevel = 0;
            // pvpPoint, startGuildExp and startGuildLevel are snapshots taken from GuildManager
            // when the run starts.
            pvpPoint = EvvafenStd.Singleton<GuildManager>.Instance.GetData().GetPvpPoint();
            pvpReward = false;
            startGuildExp = EvvafenStd.Singleton<GuildManager>.Instance.GetExp();
            startGuildLevel = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel();
            weeklyLevel = _weeklyLevel;
            // 획득한 조각정보.
            pieceItemList.Clear();
            for (int i = 0; i < 5; ++i)
            {
                pieceItemList.Add(0);
            }
        }

        //! 시드셋팅.
        public void SetSeed(int _seed)
        {
            stageSeed = _seed;
        }

        //! 모드셋팅.
        public void SetMode(int _mode)
        {
            modeType = _mode;
        }

        //! 스테이지 아이디 셋팅.
        public void SetStageId(int _stageId)
        {
            stageId = _stageId;
        }

        //! 참여 기사 셋팅.
        public void AddKnightCode(int _knightCode)
        {
            knightCodeList.Add(_knightCode);
        }

        //! 클리어?
        public bool IsClear()
        {
            return isClear;
        }

        //! 클리어 여부 셋팅.
        public void SetClear(bool _clear)
        {
            // Ends the run whether or not it was cleared, so isStartGame is false afterwards;
            // endTime comes from the same GetServerTimeTick source as startTime.
            isStartGame = false;
            isClear = _clear;
            endTime = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick(); 
        }

        //! 코인 수.
        public int GetGoldCount()
        {
            return goldCount;
        }

        //! 코인 셋팅.
        public void SetGoldCount(int _coin)
        {
            goldCount = _coin;
        }

        //! 코인 증가.
        public int AddGoldCount(int _coin)
        {
            // Returns the new total, and a negative _coin lowers it.
            goldCount += _coin;
            return goldCount;
        }

        //! 별 갯수
        public int GetStarCount()
        {
            // Counts only set bits 0 to 2. Example: starGrade 5 (binary 101) gives 2.
            int count = 0;
            for (int i = 0; i < 3; ++i) // 별 갯수 0~2.
            {
                if ((starGrade & (1 << i)) > 0)
                {
                    count++;
                }
            }
            return count;
        }

        //! 별 획득인
        public bool GetStar(int _index)
        {
            // True when bit _index is set; with the default value 7, indexes 0 to 2 are true and
            // index 3 is false.
            if ((starGrade & (1 << _index)) > 0)
            {
                return true;
            }
            return false;
        }

        //! 별 감소.
        public void ReduceStar(int _index)
        {
            // Clears bit _index only when it is set, so repeated calls do nothing and starGrade
            // cannot drop below 0. Example: 7 with _index 1 becomes 5.
            if ((starGrade & (1 << _index)) > 0)
            {
                starGrade -= (1 << _index);
            }
        }

        public void ResetStar()
        {
            starGrade = 7;
        }

        //! 점수.
        public int GetScore()
        {
            return score;
        }

        //! 점수셋팅.
        public void SetScore(int _score)
        {
            score = _score;
        }

        //! 점수 증가.
        public int AddScore(int _score)
        {
            // Returns the new total; the score restarts at 1000 on each SetStart.
            score += _score;
            return score;
        }
        
        //! 보상 타입.
        //0. 꽝 1 .아이템 100% , 2.코스트 200%, 3.동료획득 + 락
        public void SetRewardType(int _type)
        {
            rewardType = _type;
        }

        //! 던전 레벨 셋팅.
        public void SetDungeonLevel(int _level)
        {
            dungeonLevel = _level;
        }

        //! 위클리 레벨 셋팅.
        public void SetWeeklyLevel(int _level)
        {
            weeklyLevel = _level;
        }

        public void SetPvpReward(bool _set)
        {
            pvpReward = _set;
        }
        
        //! 장비 조각.
        public int GetPieceItem(int _index)
        {
            // An index outside the list returns 0 instead of throwing.
            if (_index < 0 || _index >= pieceItemList.Count)
                return 0;
            return pieceItemList[_index];
        }

        public int GetTotalPieceItem()
        {
            int iPif = 0;
            // Sums all five slots into a single count.
            foreach (ObscuredInt data in pieceItemList)
                iPif += data;
            return iPif;
        }

        public bool AddPieceItem(int _index, int _count)
        {
            // The index must be 0 to 4 and inside the list, otherwise nothing changes and false is
            // returned. The count is added to the slot, so a negative _count lowers it.
            if ((_index >= 0) && (_index < 5))
            {
                if (_index < pieceItemList.Count)
                {
                    pieceItemList[_index] += _count;
                    return true;
                }
            }
            return false;
        }

    }//end class.
}//end namespace.
