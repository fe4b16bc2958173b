/*
 * Builds the stage table and answers lookups over it. RegistryDefaultData calls RegistStage, which
 * derives a stage code, two map codes, exp, gold and a reward code from a few numbers and passes
 * the full row to RegistData and the inherited Add. Rows are registered in this order: main and
 * secret story, daily dungeons, defense and arena, weekly jobs, dispatch areas, then the tutorial.
 * FindStage and FindStageList scan the inherited assetDataList and return the first match, null,
 * or a newly built list.
 */
using System.Collections.Generic;
using TalvoLio;

namespace GameAsset
{
    public class AssetStageData_Helper : AssetHelper<AssetStageData>
    {
        public AssetStageData_Helper() { }

        public bool RegistData(int ID, int _code, short _index, int _mapType, short _mode, short _chapterNum, short _stageNum, int _lockLevel, short _level, int _mapCode1, int _mapCode2, int _mapCode3, int _bossmonCode, int _clearExp, int _clearGold, int _rewardCode, int _rewardGrade, int _condType, int _sexType, int _weekType, int _jobType1, int _jobType2, int _jobType3, int _needHeart)
        {
            AssetStageData data = new AssetStageData(ID, _code, _index, _mapType, _mode, _chapterNum, _stageNum, _lockLevel, _level, _mapCode1, _mapCode2, _mapCode3, _bossmonCode, _clearExp, _clearGold, _rewardCode, _rewardGrade, _condType, _sexType, _weekType, _jobType1, _jobType2, _jobType3, _needHeart);
            return Add(ID, _code, _index, data);
        }

        // 코드 : 110 + 맵타입(2) + 챕터(2) + 스테이지(2), 보상코드는 스테이지 00
        void RegistStage(short _index, int _mapType, short _mode, short _chapter, short _stage, short _level, int _map, int _boss, int _job, int _needHeart, int _condType = 0, int _job2 = 0, int _job3 = 0)
        {
            // Chapter and stage each take two decimal digits. For example, map type t, chapter 3
            // and stage 5 give 110000000 + t * 10000 + 305, so values above 99 would run into the
            // neighbouring field.
            int code = 110000000 + _mapType * 10000 + _chapter * 100 + _stage;
            // Map indexes wrap modulo 25 to the same HiMapCode layout that AssetMapData_Helper
            // registers. With _map = 24, map1 uses index 24 and map2 uses index 0.
            int map1 = new HiMapCode(_map % 25, 1, _map % 25 + 1)._code;
            int map2 = new HiMapCode((_map + 1) % 25, 1, (_map + 1) % 25 + 1)._code;
            // Exp and gold scale with level, so level 12 gives 120 exp and 1200 gold. The reward
            // code is the stage code with its stage digits zeroed, which makes it shared by all
            // stages of one chapter. Lock level, sex type and week type are always 0.
            RegistData(code, code, _index, _mapType, _mode, _chapter, _stage, 0, _level, map1, map2, 0, _boss, _level * 10, _level * 100, code - _stage, 1, _condType, 0, 0, _job, _job2, _job3, _needHeart);
        }

        /// <summary>
        /// Main story indexes run from 0 to 239. Chapter 2, stage 3 gets index 8, level 2, maps at
        /// indexes 1 and 2, and boss Boss0 + 1.
        /// </summary>
        public override void RegistryDefaultData()
        {
            // 메인 스토리 40챕터 x 6스테이지, 시크릿 스토리 40챕터 x 4스테이지
            for (short chapter = 1; chapter <= 40; chapter++)
                for (short stage = 1; stage <= 6; stage++)
                    RegistStage((short)((chapter - 1) * 6 + stage - 1), defMapType.Explorer, 0, chapter, stage, chapter, chapter - 1, defMonCode.Boss0 + chapter - 1, 0, 5);
            // Secret story stages use levels 41 to 80. Their maps start at index 13 and wrap to 0
            // from chapter 13. Bosses cycle through 16 codes from 200001100, and indexes restart
            // at 0 under their own map type.
            for (short chapter = 1; chapter <= 40; chapter++)
                for (short stage = 1; stage <= 4; stage++)
                    RegistStage((short)((chapter - 1) * 4 + stage - 1), defMapType.Explorer2, 0, chapter, stage, (short)(chapter + 40), chapter + 12, 200001100 + (chapter - 1) % 16, 0, 5);

            // 일일 던전 : 모드마다 하나. 특수 임무(모드 15~18)는 속성 하나의 세 직업 기사가 싸운다 (조건 1)
            short[] dailyMode = { 10, 11, 12, 13, 15, 16, 17, 18, 21, 22, 23 };
            // Rows are picked by mode minus 15, so the four rows must stay in the order of modes
            // 15, 16, 17 and 18.
            int[][] missionJobs = { new[] { 1, 3, 6 }, new[] { 2, 10, 11 }, new[] { 5, 8, 9 }, new[] { 4, 7, 12 } };
            for (short i = 0; i < dailyMode.Length; i++)
            {
                // Mode 16 gets jobs 2, 10 and 11. Any other mode gets new int[3], all zeros, so
                // the jobs[0] > 0 test below sets condition type 1 only for modes 15 to 18.
                int[] jobs = dailyMode[i] >= 15 && dailyMode[i] <= 18 ? missionJobs[dailyMode[i] - 15] : new int[3];
                // All daily stages sit in chapter 1 with stage number i + 1, so the eleven modes
                // get stage codes ending 01 to 11. Each one costs MAX.DAILY_STAGE_HEART.
                RegistStage(i, defMapType.Daily, dailyMode[i], 1, (short)(i + 1), 1, i, defMonCode.Boss0 + i, jobs[0], MAX.DAILY_STAGE_HEART, jobs[0] > 0 ? 1 : 0, jobs[1], jobs[2]);
            }

            // 디펜스, 아레나, 주간 던전 (모드 = 직업)
            RegistStage(0, defMapType.Weekly, GAMEMODE.DEFENSE, 1, 1, 10, 5, defMonCode.Boss5, 0, 0);
            RegistStage(1, defMapType.Weekly, GAMEMODE.PVPCONTROL, 1, 2, 10, 6, defMonCode.Boss6, 0, 1);
            // Weekly job stages go in chapter 2, with the job number as both mode and stage
            // number, so they avoid the two chapter-1 rows above. Their indexes start at 2, after
            // defense and arena.
            for (short job = 1; job <= 12; job++)
                RegistStage((short)(job + 1), defMapType.Weekly, job, 2, job, 10, job + 7, defMonCode.Boss0 + job, job, 0);

            // 파견 지역 4곳
            for (short area = 1; area <= 4; area++)
                RegistStage((short)(area - 1), defMapType.Dispatch, STAGE_MODE.DISPATCH, area, 1, area, area * 5, defMonCode.Boss0 + area, 0, 0);

            RegistStage(0, defMapType.Tutorial, GAMEMODE.TUTORIAL, 1, 1, 1, 0, defMonCode.Boss0, 0, 0);
        }

        public AssetStageData FindStage(int _mapType, int _chapterNum, int _stageNum)
        {
            // Matches map type, chapter and stage together and returns the first hit in
            // assetDataList, or null when nothing matches.
            AssetContext context = assetDataList.Find(item => item._assetData._mapType == _mapType && item._assetData._chapterNum == _chapterNum && item._assetData._stageNum == _stageNum);
            if (context == null)
                return null;

            return context._assetData;
        }

        public AssetStageData FindStage(int _chapterNum, int _stageNum)
        {
            // Map type is ignored here, and several map types reuse chapter 1, stage 1. The method
            // returns whichever of those rows comes first in assetDataList.
            AssetContext context = assetDataList.Find(item => item._assetData._chapterNum == _chapterNum && item._assetData._stageNum == _stageNum);
            if (context == null)
                return null;

            return context._assetData;
        }

        public void FindStageList(int _mapType, int _grade, out List<AssetStageData> _outList)
        {
            // Filters by map type first, then drops rows whose _rewardGrade differs. Every default
            // row has grade 1, so any other grade gives an empty list.
            FindStageList(_mapType, out _outList);
            _outList.RemoveAll(item => item._rewardGrade != _grade);
        }

        public void FindStageList(int _mapType, out List<AssetStageData> _outList)
        {
            // A new list is always assigned, so the out value is never null, even when nothing
            // matches.
            _outList = new List<AssetStageData>();

            List<AssetContext> items = assetDataList.FindAll(item => item._assetData._mapType == _mapType);
            for (int i = 0; i < items.Count; i++)
            {
                _outList.Add(items[i]._assetData);
            }
        }
    }
}
