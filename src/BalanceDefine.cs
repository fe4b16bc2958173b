/*
 * Holds the game's balance formulas as plain arithmetic over levels, grades, counts and times,
 * several capped by limits from MAX, followed by enums and constants whose numbers are tied to the
 * monster and reward tables.
 */
using System;
using TalvoLio;

public static class BALANCE
{
    // 리그 1 ~ MAX.LEAGUE, 200점마다 한 단계 (승리 +5)
    public static int GetPvpLeague(int _pvpPoint)
    {
        // Negative points count as 0; for example, 450 points gives 450 / 200 = 2, plus 1, so
        // league 3.
        return Math.Min(Math.Max(_pvpPoint, 0) / 200 + 1, MAX.LEAGUE);
    }

    // VIP 3레벨마다 던전 1회 추가 (5 ~ MAX.DAILY_QUEST)
    public static int GetQuestMaxCount(int _vipLevel)
    {
        // For example, VIP 7 gives 5 + 7 / 3 = 7 runs, unless MAX.DAILY_QUEST is lower.
        return Math.Min(5 + _vipLevel / 3, MAX.DAILY_QUEST);
    }

    public static int GetVipLevelToQuestCount(int _questCount)
    {
        // This gives the lowest VIP level that reaches a count under GetQuestMaxCount: a count of
        // 7 gives (7 - 5) * 3 = 6, and VIP 6 gives 5 + 2 = 7.
        return (_questCount <= 5) ? 0 : (_questCount - 5) * 3;
    }

    public static int GetStageHeartMaxToVipLevel(int _vipLevel)
    {
        return MAX.STAGE_HEART + _vipLevel * 2;
    }

    public static int GetPvpHeartMaxToVipLevel(int _vipLevel)
    {
        return MAX.PVP_HEART + _vipLevel / 3;
    }

    public static int CostRefreshQuest(int _dungeonLevel, int _chargeCount)
    {
        return 10 * (_chargeCount + 1) + _dungeonLevel;
    }

    // 건물 행동력 충전 (첫 충전은 무료)
    public static int CostBonusAction(int _buildLevel, long _chargeCount)
    {
        // A charge count of 0 costs 0, so the first charge is free; two earlier charges at
        // building level 3 cost 2 * 5 * 3 = 30.
        return (int)(_chargeCount * 5 * _buildLevel);
    }

    // 장비 능력치 배율
    public static float RarityValue(int _rarity)
    {
        return 1f + _rarity * 0.2f;
    }

    public static int CostCompose(int _grade)
    {
        return 1000 * _grade;
    }

    public static int CostUpgradeEquip(int _grade, int _upgrade)
    {
        // For example, grade 2 at upgrade 3 costs 200 * 2 * 4 = 1600.
        return 200 * _grade * (_upgrade + 1);
    }

    public static int CostCombine(int _grade)
    {
        return 500 * Math.Max(_grade, 1);
    }

    public static int CostLevelUp(int _level)
    {
        return 100 * _level;
    }

    public static int CostMedicine(int _levelGrade)
    {
        return _levelGrade + 1;
    }

    // 회피 쿨타임 (초), 등급마다 짧아짐
    public static float CooltimeEvade(int _levelGrade)
    {
        // Grade 5 gives 5 - 1.5 = 3.5 seconds; from grade 14 on, the 1-second floor applies.
        return Math.Max(1f, 5f - _levelGrade * 0.3f);
    }

    public static int GetRarityStoneCode(int _itemSlot)
    {
        return ITEMCODE_MAGICSTONE.EQUIP_1 + _itemSlot;
    }

    public static int GetNeedRarityItemCount(int _grade)
    {
        return _grade * 2;
    }

    public static int GetRarityUpgradeGold(int _grade)
    {
        return 1000 * _grade;
    }

    // 연마 성공 확률 (0 ~ 1)
    public static float GetProertyRarityUpgrade(int _grade, int _rarity)
    {
        // Grade 2 at rarity 3 gives 1 - 0.6 - 0.1 = 0.3, and the result never falls below 0.05.
        return Math.Max(0.05f, 1f - _rarity * 0.2f - _grade * 0.05f);
    }

    // 각인석 강화 조각 (MAX.UPGRADESTONE_PIECE 종)
    public static int GetItemCodeToUpgradePiece(int _index)
    {
        return 10008101 + _index;
    }

    // 파견 레벨: 파견 기사 전투력 1000마다 1
    public static int DispachLevel(int _attackPoint)
    {
        return Math.Min(1 + _attackPoint / 1000, MAX.DISPATCH_LEVEL);
    }

    public static float RewardDispachRate(int _rewardIndex)
    {
        return 1f / (_rewardIndex + 1);
    }

    // 남은 시간(ms) 10분마다 1
    public static int CostDispatchComplete(int _dispatchLevel, long _remainTime)
    {
        if (_remainTime <= 0)
            return 0;
        // This is a ceiling division into 10-minute blocks: 601000 ms makes 2 blocks, and dispatch
        // level 12 doubles that to 4.
        return (int)((_remainTime + 599999) / 600000) * (1 + _dispatchLevel / 10);
    }

    public static int RewardArenaCount(int _arenaIndex)
    {
        return 10 * _arenaIndex;
    }
}

// 몬스터 테이블 기본 능력치
public static class MonsterInfo
{
    public const short MON_ATK_RANGE_0 = 1;
    public const short MON0_ATK = 10;
    public const short MON0_DEF = 0;
}

// defMonType
public enum MonType
{
    NormalMon = defMonType.Enemy,
    SpecialMon = defMonType.Dungeon,
    DarkBeamMon = defMonType.Boss,
}

// 0, 1 are written as numbers in the monster table.
public enum BulletKind
{
    /// <summary>
    /// The later members follow on as 3 and 4.
    /// </summary>
    Bullet_Sprite = 2,
    Bullet_5Gun,
    Bullet_Snail1,
}

// AssetChapterReward._clearType: 1 반복 클리어, 2 올클리어, 3 기사 등급
public enum eChapterClearType
{
    Normal = 1,
    Boss = 2,
    Treasure = 3,
}

public enum TYPE
{
    COIN = defRewardType.Gold,
    VIDEO = 5,
}

public enum eCoinPoint
{
    Defeat = 1,
    Victory = 2,
}

public enum eGoldPoint
{
    Defeat = 50,
    Victory = 200,
}
