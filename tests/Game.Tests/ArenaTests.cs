/*
 * Drives the running game through its screens and managers to check the PvP arena and the daily
 * login achievement. Each test reaches the house scene, opens a screen, calls its handlers through
 * TestGame.Run and checks the managers' data. Gold, arena place and player prefs stay in the game
 * between tests.
 */
using System.Linq;
using PacketModel;
using TalvoLio;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	/// <summary>
	/// SetArenaIndex keeps the index in 1 to ArenaPlaces + 1, so 0 becomes 1 and 12 becomes 11, one
	/// past the last place.
	/// </summary>
	const int ArenaPlaces = 10;

	[Fact]
	public void ArenaShowsItsPlacesAndAWinMovesThePlayerOn()
	{
		TestGame.Start();
		// The arena lists the ten players of most PvP points: the rivals save their guild and win a PvP game
		// to stand among them.
		foreach (string nick in new[] { "ArenaA", "ArenaB" })
		{
			OtherPlayer other = StageTests.Rival(nick);
			other.Post("ActionId=4002&Data=" + OtherPlayer.Data(new CGuildPacket { _saveType = 100, _level = 1 }));
			other.Post("ActionId=5001&Data=" + OtherPlayer.Data(new CStageClearPacket { modeType = 10, isClear = true }));
		}
		TestGame.ToHouse();
		StageTests.TeamOfThree();
		// Tops the stage hearts up to 30 before a fight is started.
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 30);
		// The row shown for this place is child place - 1 of set_stage, so place 3 is read from
		// row index 2.
		int place = (int)GuildManager.Instance.GetData().arenaIndex;
		UI_Arena arena = TestGame.Open<UI_Arena>("StageArena");
		Commands.Wait(1f);
		Assert.Contains(ArenaManager.Instance.playerList, p => p.GetUserData().nickName == "ArenaA" && p.GetKnightCount() == 3);
		ArenaPlayerData rival = ArenaManager.Instance.GetArenaPlayer(place);
		Transform row = arena.transform.Find("set_stage").GetChild(place - 1);
		Assert.Equal(rival.GetUserData().nickName, row.Find("txt_name").GetComponent<UILabel>().text);
		Assert.True(arena.transform.Find("set_stageStart").gameObject.activeSelf);

		TestGame.Run("call UI_Arena.StageStart", "wait 5");
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.Equal(GAMEMODE.PVPCONTROL, StageManager.Instance.m_gameMode);
		TestGame.Active<Cha_Control>().StageClear();
		// Waits up to 30 one-second steps for the Reward scene that follows the clear.
		for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
			Commands.Wait(1f);
		// A win raises the arena index by one, for example from 4 to 5.
		Assert.Equal(place + 1, (int)GuildManager.Instance.GetData().arenaIndex);

		TestGame.ToHouse();
		// Rechecked after the move back to the house, so the new place outlasts the scene change.
		Assert.Equal(place + 1, (int)GuildManager.Instance.GetData().arenaIndex);
		// The house opens the screen of the last fight's mode on every entry: other tests start without it.
		PlayerPrefs.SetInt("prevGameMode", 0);
	}

	[Fact]
	public void DailyAchievementMetAtLoginIsShownAndItsRewardTakenOnceAndOnlyWhenMet()
	{
		TestGame.ToHouse();
		TestGame.Open<UI_DailyMission>("DailyMission");
		// Connected is the daily entry met by logging in.
		int index = AchiveManager.Instance.GetDailyList().FindIndex(a => a.ClearType == defAchiveClearType.Connected);
		CAchiveData login = AchiveManager.Instance.GetDailyList()[index];
		Assert.Equal(defAchiveCompleteType.Completed, login.UserCompleteType);
		UI_Control.Instance.CloseUI(eGUISetID.DailyMission);
		Assert.True(TestGame.Active<UI_House>().shortCut_main_c.GetChild(0).Find("bt_mission/icon_new").gameObject.activeSelf);

		int gold = GuildManager.Instance.GetGold();
		TestGame.Open<UI_DailyMission>("DailyMission");
		int allClear = AchiveManager.Instance.GetDailyList().FindIndex(a => a.ClearType == defAchiveClearType.DailyAchiveAllClear);
		// Claiming the all-clear entry before it is met changes neither its state nor the gold.
		TestGame.Run("call UI_DailyMission.ButtonClickObject_0 " + allClear, "wait 1");
		Assert.Equal(defAchiveCompleteType.None, AchiveManager.Instance.GetDailyList()[allClear].UserCompleteType);
		Assert.Equal(gold, GuildManager.Instance.GetGold());

		TestGame.Run("call UI_DailyMission.ButtonClickObject_0 " + index, "wait 1");
		Assert.Equal(defAchiveCompleteType.Received, AchiveManager.Instance.FindDaily(login.AchiveID).UserCompleteType);
		Assert.Equal(gold + login.RewardCount, GuildManager.Instance.GetGold());
		TestGame.Run("call UI_DailyMission.ButtonClickObject_0 " + index, "wait 1");
		Assert.Equal(gold + login.RewardCount, GuildManager.Instance.GetGold());
	}

	[Fact]
	public void ArenaStartNeedsATeamOfThreeAndAPlaceLeft()
	{
		TestGame.ToHouse();
		// Takes the member out of slot 2, leaving a team of two.
		TestGame.Active<UI_House>().BattleReady_Remove(2, true);
		UI_Arena arena = TestGame.Open<UI_Arena>("StageArena");
		// The screen command's output must hold the errorMsg_007 key.
		Assert.Contains("errorMsg_007", TestGame.Run("call UI_Arena.StageStart", "screen"));
		Commands.Wait(3f);
		Assert.Equal("House", Application.loadedLevelName);

		GuildManager.Instance.SetArenaIndex(0);
		Assert.Equal(1, (int)GuildManager.Instance.GetData().arenaIndex);
		GuildManager.Instance.SetArenaIndex(ArenaPlaces + 2);
		Assert.Equal(ArenaPlaces + 1, (int)GuildManager.Instance.GetData().arenaIndex);
		// With the index past the last place, the start button is hidden.
		arena.DrawUI();
		Assert.False(arena.transform.Find("set_stageStart").gameObject.activeSelf);
	}
}
