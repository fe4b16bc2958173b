using System.Linq;
using GameAsset;
using TalvoLio;
using UnityEngine;
using Xunit;

public class StageModeTests : System.IDisposable
{
	int tutorial = -1;

	// The house as a guest with a team of three.
	void ToHouse()
	{
		TestGame.ToHouse();
		tutorial = GuildManager.Instance.GetParam(11);
		StageTests.TeamOfThree();
	}

	// The tutorial steps a stage started here passed are the shared guest's again for the tests that follow.
	public void Dispose()
	{
		if (tutorial >= 0)
			GuildManager.Instance.SetParam(11, tutorial, 1);
	}

	// Waits for the stage scene a start moves to.
	static void ToStageScene()
	{
		for (int i = 0; i < 30 && Application.loadedLevelName != "Stage"; i++)
			Commands.Wait(1f);
	}

	// Hires a knight of a job with cash, as the hire screen does for a job not yet unlocked.
	static void Hire(short job)
	{
		GuildManager.Instance.ChargeMoney(2, 1000, false, 0);
		HouseTests.OpenBuy(job).ClickedYes();
		TestGame.Run("call UIPopupYesNo.ClickedYes", "wait 3");
	}

	[Fact]
	public void WeeklyDungeonStartsTheStageOfTheDaysKnightAndItsClearKeepsTheEntriesLeft()
	{
		ToHouse();
		TestGame.Run("call UI_House.UIOn_Weekly", "wait 1");
		int job = StageManager.Instance.m_weeklyJobType;
		Assert.Contains(job, StageManager.Instance.GetTodayWeeklyData().knightCodeList);
		if (KnightManager.Instance.FindJob((short)job) == null)
			Hire((short)job);
		TestGame.Run("call UI_House.UIOn_Weekly", "wait 1", "call UIStage_Weekly.SelectKnightAuto");
		int entries = (int)GuildManager.Instance.GetData().weeklyCount;
		TestGame.Run("call UIStage_Weekly.StageStart");
		ToStageScene();
		Assert.Equal(GAMEMODE.WEEKLY, StageManager.Instance.m_gameMode);
		Assert.Equal(job, StageManager.Instance.m_selectStageAsset._mode);
		Assert.Equal(entries - 1, (int)GuildManager.Instance.GetData().weeklyCount);

		Commands.Wait(3f);
		TestGame.Active<Cha_Control>().StageClear();
		for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
			Commands.Wait(1f);
		Assert.Equal("Reward", Application.loadedLevelName);
		Assert.Equal(entries - 1, (int)GuildManager.Instance.GetData().weeklyCount);
	}

	[Fact]
	public void DefenceStartsItsStageFromTheHouseWithTheDaysEntries()
	{
		ToHouse();
		int entries = (int)GuildManager.Instance.GetData().defenseCount;
		Assert.True(entries > 0);
		TestGame.Run("call UI_House.UIOn_StageDefense", "wait 1", "call UIStage_Defence.StageStart");
		ToStageScene();
		Assert.Equal(GAMEMODE.DEFENSE, StageManager.Instance.m_gameMode);
		Assert.Equal(entries - 1, (int)GuildManager.Instance.GetData().defenseCount);

		// Each round of waves ends with a boss whose fall is scored; the best score is kept for the next login.
		// The knights' fire is helped, as a team too weak may see the time run out before the first boss.
		for (int i = 0; i < 300 && Application.loadedLevelName != "Reward"; i++)
		{
			foreach (Enemy_Control monster in StageTests.Monsters())
				monster.BulletHit(new bulletStat { _damage = 1000000 }, monster.transform);
			Commands.Wait(1f);
		}
		int score = StageManager.Instance.GetPlayData().GetScore();
		Assert.True(score > 0);
		TestGame.ToHouse();
		Assert.True((int)GuildManager.Instance.GetData().defenseBestScore >= score);
	}

	[Fact]
	public void DailyDungeonStartsTheChosenDungeon()
	{
		ToHouse();
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 30);
		UI_Quest quest = TestGame.Open<UI_Quest>("Quest");
		HiDailyDungeon dungeon = DailyDungeonManager.Instance.m_ltDailyDungeon[0];
		// The first dungeon offered is the special mission of the first knight's jobs (mode 15): the
		// player's knights of these jobs fight it.
		dungeon.m_Data.m_Code = AssetManager.Instance.StageList.FindStage(defMapType.Daily, 1, 5)._code;
		dungeon.UpdateLocalData();
		quest.transform.Find("set_stage").GetChild(0).gameObject.SendMessage("OnClick");
		TestGame.Run("wait 1", "call UI_Quest.StageStart");
		ToStageScene();
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.Same(dungeon.m_Assset, StageManager.Instance.m_selectStageAsset);
		Assert.Equal(GAMEMODE.DUNGEON, StageManager.Instance.m_gameMode);
		int[] jobs = { dungeon.m_Assset._jobType1, dungeon.m_Assset._jobType2, dungeon.m_Assset._jobType3 };
		Assert.Equal(jobs.Count(job => KnightManager.Instance.FindJob((short)job) != null), TestGame.Active<UI_ingame>().portraits_ally.transform.childCount);
		Assert.Contains(1, jobs);
	}

	[Fact]
	public void WorldMapEntersTheFirstWorldsExploreScreenAndRefusesTheSecond()
	{
		ToHouse();
		UI_World world = TestGame.Open<UI_World>("World");
		TestGame.Run("call UI_World.NextWorld", "wait 1", "call UI_World.EnterWorld", "wait 1");
		Assert.Same(world, TestGame.Active<UI_World>());
		Assert.Equal("World Map2", world.transform.Find("txt_title").GetComponent<UILabel>().text);
		TestGame.Run("call UI_World.PrevWorld", "wait 1", "call UI_World.EnterWorld", "wait 1");
		Assert.Null(TestGame.Active<UI_World>());
		Assert.NotNull(TestGame.Active<UIStage_Explore>());
	}

	[Fact]
	public void GameModeScreenOpensExploreAndKeepsTheWeeklyDungeonLockedBelowItsGuildLevel()
	{
		ToHouse();
		TestGame.Run("call UI_House.GotoBattle", "wait 2");
		Assert.True(GuildManager.Instance.GetLevel() < 15);
		TestGame.Run("click UI_House/set_selectGameMode/set2/bt_weekly", "wait 1");
		Assert.Null(TestGame.Active<UIStage_Weekly>());
		TestGame.Run("click UI_House/set_selectGameMode/set1/bt_explore", "wait 1");
		Assert.NotNull(TestGame.Active<UIStage_Explore>());
	}

	// Five story clears of a chapter, kept by the server across a new start, give its repeat reward once: the chapter's
	// rows of the game's table, five clears taken.
	[Fact]
	public void ChapterRepeatRewardComesForFiveClears()
	{
		ToHouse();
		GuildManager guild = GuildManager.Instance;
		guild.SetHeartCount(defHeartIndex.Stage, 30);
		guild.SaveGameData(1);
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.StageStart");
		ToStageScene();
		int chapter = StageManager.Instance.m_selectStageAsset._chapterNum;
		while (true)
		{
			Commands.Wait(3f);
			guild.GetData().SetExp(0);
			TestGame.Active<Cha_Control>().StageClear();
			for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
				Commands.Wait(1f);
			Commands.Wait(3f);
			if (guild.GetChapterClearCount(chapter) >= 5)
				break;
			TestGame.Run("call UI_Reward.ToRetryStage");
			ToStageScene();
		}
		int clears = guild.GetChapterClearCount(chapter);
		TestGame.ToHouse();
		Assert.Equal(clears, guild.GetChapterClearCount(chapter));

		int gold = guild.GetGold(), rewardGold = 0;
		for (int i = 0; i < AssetManager.Instance.ChapterReward.GetCount(); i++)
		{
			AssetChapterReward row = AssetManager.Instance.ChapterReward[i];
			rewardGold += row._chapterNum == chapter && row._clearType == 1 && row._rewardType == defRewardType.Gold ? row._rewardValue : 0;
		}
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.ChapterRepeatReward " + chapter, "wait 2",
			"call UIStage_Explore.ChapterRepeatReward " + chapter, "wait 2");
		Assert.Equal(clears - 5, guild.GetChapterClearCount(chapter));
		Assert.Equal(gold + rewardGold, guild.GetGold());
		TestGame.ToHouse();
		Assert.Equal(clears - 5, guild.GetChapterClearCount(chapter));
	}

	// A chapter's eighteen stars give its star reward once: the chapter's rows of clear type 2 of the game's table,
	// taken for good across a new start.
	[Fact]
	public void ChapterStarRewardComesOnce()
	{
		ToHouse();
		GuildManager guild = GuildManager.Instance;
		int chapter = 1, gold = guild.GetGold(), rewardGold = 0;
		for (int i = 0; i < AssetManager.Instance.StageList.GetCount(); i++)
		{
			AssetStageData stage = AssetManager.Instance.StageList[i];
			if (stage._mapType == (int)eWorldType.MAIN_STORY && stage._chapterNum == chapter)
				ScoreManager.Instance.ClearStage(stage.ID, 1, 3, true);
		}
		for (int i = 0; i < AssetManager.Instance.ChapterReward.GetCount(); i++)
		{
			AssetChapterReward row = AssetManager.Instance.ChapterReward[i];
			rewardGold += row._chapterNum == chapter && row._clearType == 2 && row._rewardType == defRewardType.Gold ? row._rewardValue : 0;
		}
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.ChapterAllClearReward " + chapter, "wait 2");
		Assert.Equal(gold + rewardGold, guild.GetGold());
		TestGame.ToHouse();
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.ChapterAllClearReward " + chapter, "wait 2");
		Assert.Equal(2, guild.GetChapterRewardType(chapter));
		Assert.Equal(gold + rewardGold, guild.GetGold());
	}

	[Fact]
	public void StageStartTakesTheStagesHeartsOnTheServerAndItsClearGivesTheStagesExp()
	{
		ToHouse();
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 30);
		GuildManager.Instance.SaveGameData(1);
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.StageStart");
		ToStageScene();
		AssetStageData stage = StageManager.Instance.m_selectStageAsset;
		Assert.Equal(30 - stage._needHeart, GuildManager.Instance.GetHeartCount(defHeartIndex.Stage));

		Commands.Wait(3f);
		GuildManager.Instance.GetData().SetExp(0);
		int level = GuildManager.Instance.GetLevel();
		TestGame.Active<Cha_Control>().StageClear();
		for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
			Commands.Wait(1f);
		Assert.Equal(level, GuildManager.Instance.GetLevel());
		Assert.Equal(stage._clearExp, GuildManager.Instance.GetExp());
		// The server keeps the clear: a new start loads its stars back.
		Commands.Wait(3f);
		int stars = ScoreManager.Instance.GetBestStarCount(stage.ID);
		TestGame.ToHouse();
		Assert.InRange(stars, 1, 3);
		Assert.Equal(stars, ScoreManager.Instance.GetBestStarCount(stage.ID));

		// The map opens on the next stage: the player picks the cleared one by its mark (its chapter's, after a chapter's
		// last stage) and plays it again.
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", stage._stageNum == 6 ? "call UIStage_Explore.ChapterPrev" : "",
			"click UIPanel/set_Stage_Explore(Clone)/set_stage/worlds/child0/child0/child" + (stage._stageNum - 1), "call UIStage_Explore.StageStart");
		ToStageScene();
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.Equal(stage.ID, StageManager.Instance.m_selectStageAsset.ID);
	}
}
