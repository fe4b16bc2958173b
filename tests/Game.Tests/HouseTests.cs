/*
 * Drives the house scene through its managers and screens, checking what the player would see and
 * what the server keeps. Most tests enter with TestGame.ToHouse, act through manager calls or
 * SendMessage("OnClick") on UI children, and wait with Commands.Wait for replies. Many then enter
 * again to prove the change persisted. The helpers prepare shared game state: GoldJob frees or
 * finds a knight job that gold can hire, ToLevelUpTutorial clears pending tutorial steps, and
 * OpenBuy opens the hire screen on a job. Two tests skip the scene and feed rows straight into a
 * LoadedBuilds instance to check the building rules on their own.
 */
using System;
using System.Linq;
using EvvafenStd;
using GameAsset;
using TalvoLio;
using UnityEngine;
using Xunit;

public class HouseTests
{
	// A building list already loaded, as the server's load leaves it.
	class LoadedBuilds : BuildManager
	{
		public LoadedBuilds()
		{
			m_LoadData = true;
		}
	}

	/// <summary>
	/// Builds one server row for LoadNetData: the building's code, its level and its point, with a
	/// ChargeTime of zero stored as a long.
	/// </summary>
	static ActionResult BuildRow(int code, int level, int point)
	{
		var row = new ActionResult();
		row["Code"] = code;
		row["Level"] = level;
		row["Point"] = point;
		row["ChargeTime"] = 0L;
		return row;
	}

	// A job not yet hired that gold buys. The server keeps hired knights, so with all hired the last is
	// let go there (a knight save of type delete) and the game loaded again without it.
	static short GoldJob()
	{
		// Holds the last gold job seen that is already hired; when the loop finds no free one,
		// that knight is the one sent away below.
		short hired = 0;
		for (short job = 1; job <= 12; job++)
		{
			// Jobs whose unlock type is not zero are passed over, so only jobs with unlock type
			// zero are considered.
			if (AssetManager.Instance.KnightList.FindJob(job)._unLockType != 0)
				continue;
			if (!KnightManager.Instance.IsExistJob(job))
				return job;
			hired = job;
		}
		KnightManager.Instance.Send_KnightData(3, (int)KnightManager.Instance.FindJob(hired).code);
		TestGame.ToHouse();
		return hired;
	}

	// Completes the tutorial's house steps that come before the knight level-up one, as their
	// screens would; the level-up refuses to run while another step is pending.
	static void ToLevelUpTutorial()
	{
		// Stops as soon as no step is pending (a negative index) or the level-up step is current;
		// the cap of five keeps the loop bounded if completing a step does not move the index.
		for (int i = 0; i < 5 && GameManager.Instance.GetTutorialIndex() >= 0 && GameManager.Instance.GetTutorialIndex() != (int)eTutorial.knightLevelup; i++)
			GameManager.Instance.CompleteTutorialIndex();
	}

	// The hire screen with a job's row chosen.
	internal static UIPopupBuyCharacter OpenBuy(short job)
	{
		UIPopupBuyCharacter buy = TestGame.Open<UIPopupBuyCharacter>("BuyCha");
		// The scroll view's rows are picked by job number, so job 1 is child 0; OnClick is sent to
		// the row directly.
		buy.scrollView.transform.GetChild(job - 1).gameObject.SendMessage("OnClick");
		return buy;
	}

	[Fact]
	public void HouseShowsWalkingKnightsAndOpensMenus()
	{
		TestGame.ToHouse();
		Assert.NotNull(TestGame.Active<UI_House>());
		Assert.NotNull(TestGame.Active<HouseManager>());
		Transform body = KnightManager.Instance.ltKnightPlayer[0].body;
		Assert.NotNull(body.GetComponent<Cha_AI_House>());
		Vector3 start = body.position;
		// Polls once a second for up to 60 seconds until the first knight's body has left the spot
		// where it stood.
		for (int i = 0; i < 60 && start == body.position; i++)
			Commands.Wait(1f);
		Assert.NotEqual(start, body.position);

		UI_House ui = TestGame.Active<UI_House>();
		// Hiding the main menu hides the right-hand shortcuts but leaves the house screen itself
		// active.
		ui.MainMenuOn(false);
		Assert.True(ui.gameObject.activeInHierarchy);
		Assert.False(ui.shortCut_main_r.gameObject.activeInHierarchy);
		ui.MainMenuOn(true);
		Assert.True(ui.shortCut_main_r.gameObject.activeInHierarchy);

		Assert.NotNull(TestGame.Open<UI_TeamSet>("TeamSet"));
		UI_Control.Instance.CloseUI(eGUISetID.TeamSet);
		// The wait comes before the check that the team screen is gone.
		Commands.Wait(1f);
		Assert.Null(TestGame.Active<UI_TeamSet>());
		Assert.NotNull(TestGame.Open<UI_OtherKnights>("OtherKnight"));
	}

	[Fact]
	public void BuildingWorkIconShowsOverItsBuildingAndIsTapped()
	{
		TestGame.ToHouse();
		GuildManager guild = GuildManager.Instance;
		// A building counts once it stands at level one or more and its asset's build type is 1.
		System.Predicate<HiBuildData> built = b => b.m_Data.m_level > 0 && b.m_Assset._buildType == 1;
		while (!BuildManager.Instance.m_ltBuildData.Exists(built))
			guild.AddExp(guild.GetLevelupNeedExp(guild.GetLevel()) - guild.GetExp());
		// Saves the guild, then reloads the house so its icons are built from the new building
		// list.
		guild.SaveGameData(1);
		Commands.Wait(1f);
		TestGame.Run("call GameManager.MoveScene House", "wait 5");
		// The player closes the screen the house opens on entering (the last game mode's, or the event shop).
		UI_Control.Instance.CloseAllUI();
		UI_House house = TestGame.Active<UI_House>();
		Transform icons = house.set_buildIcon.transform;
		// Waits up to 30 seconds, in half-second steps, for the icon set to show.
		for (int i = 0; i < 60 && !icons.gameObject.activeInHierarchy; i++)
			Commands.Wait(0.5f);
		HiBuildData build = BuildManager.Instance.m_ltBuildData.Find(built);
		int id = build.m_Assset.ID, place = 0;
		// Finds the icon slot whose button index matches the building's asset ID, since slot order
		// is matched by index here and not by list position.
		while (icons.GetChild(place).GetChild(0).GetComponent<ButtonHelper>().index != id)
			place++;
		// With three or more knights the house opens on the battle area; the building's shortcut brings the camera to it
		// (tapped again while the camera is taken elsewhere).
		for (int i = 0; i < 20 && !icons.GetChild(place).GetChild(0).gameObject.activeInHierarchy; i++)
			TestGame.Run("click " + Commands.Path(house.buildShortCuts.GetChild(0).Find(build.m_Assset._index.ToString())), "wait 0.5");
		Assert.True(icons.GetChild(place).GetChild(0).gameObject.activeInHierarchy);
		TestGame.Run("click " + Commands.Path(icons) + "/" + place + "/child0", "wait 1");
		// buildID is private, so it is read by reflection to confirm the tap chose this building.
		var buildID = typeof(Cha_Control_House).GetField("buildID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.Equal(id, buildID.GetValue(TestGame.Active<Cha_Control_House>()));
	}

	[Fact]
	public void GuildLevelUpBuildsTheBuildingAndTheServerKeepsIt()
	{
		TestGame.ToHouse();
		GuildManager guild = GuildManager.Instance;
		AssetGuildReward reward;
		int gold = guild.GetGold(), rewardGold = 0, bread = guild.GetHeartCount(defHeartIndex.Stage), startLevel = guild.GetLevel();
		do
		{
			// The reward is looked up by the level about to be reached; its gold is summed for
			// every level passed, not only the last.
			reward = AssetManager.Instance.GuildReward.FindID(guild.GetLevel() + 1);
			rewardGold += reward._rewardGold;
			guild.AddExp(guild.GetLevelupNeedExp(guild.GetLevel()) - guild.GetExp());
		}
		while (reward._buildCode == 0);
		int index = AssetManager.Instance.BuildList.FindCode(reward._buildCode)._index;
		// The level-up alone already sets the building's level locally, before any save.
		Assert.Equal(reward._buildLevel, BuildManager.Instance.GetBuildLevel(index));
		// The next guild save tells the server the level, which grants each new level's reward.
		guild.SaveGameData(1);
		Commands.Wait(1f);
		Assert.Equal(gold + rewardGold, guild.GetGold());
		int level = guild.GetLevel();

		// Shown on the way back to the house; then loaded back from the server alone.
		GameManager.Instance.MoveScene("House");
		Commands.Wait(1f);
		for (int i = 0; i < 30 && GameObject.FindWithTag("houseBase") == null; i++)
			Commands.Wait(0.5f);
		Commands.Wait(3f);
		string objName = AssetManager.Instance.BuildList.FindIndex(index)._objName;
		// Each level has its own child under the building's object: level n shows child n - 1, so
		// a level 1 reward turns on child 0.
		Assert.True(GameObject.FindWithTag("houseBase").transform.Find(objName).GetChild(reward._buildLevel - 1).gameObject.activeSelf);
		// Clearing the list and the saved Data_buildList copy leaves the server as the only source
		// when the house loads next.
		BuildManager.Instance.ClearBuildData();
		Crypto.SetPrefsString("Data_buildList", string.Empty);
		TestGame.ToHouse();
		Assert.Equal(reward._buildLevel, BuildManager.Instance.GetBuildLevel(index));
		Assert.Equal(level, guild.GetLevel());
		Assert.Equal(gold + rewardGold, guild.GetGold());
		// Each level gives ten bread (stage hearts) besides, as its popup shows.
		Assert.Equal(bread + 10 * (level - startLevel), guild.GetHeartCount(defHeartIndex.Stage));
	}

	// A knight picked as the main knight gives its gift once a day: the server keeps it taken across a new start.
	[Fact]
	public void KnightGiftComesOnceADay()
	{
		TestGame.ToHouse();
		KnightManager knights = KnightManager.Instance;
		// True only when every knight's GetMissionReward reports its gift as taken.
		Func<bool> allGiven = () => Enumerable.Range(0, knights.GetCount()).All(i => knights.ltKnightPlayer[i].GetMissionReward());
		// Picks the knights in turn, i % count, for at most four rounds, stopping early once all
		// have given.
		for (int i = 0; i < 4 * knights.GetCount() && !allGiven(); i++)
		{
			TestGame.Active<Cha_Control_House>().SelectMainKnight(knights.ltKnightPlayer[i % knights.GetCount()], false);
			Commands.Wait(3f);
		}
		Assert.True(allGiven());
		// A fresh entry must still report every gift as taken.
		TestGame.ToHouse();
		Assert.True(allGiven());
		int gold = GuildManager.Instance.GetGold(), coin = GuildManager.Instance.GetCoin();
		for (int i = 0; i < knights.GetCount(); i++)
		{
			TestGame.Active<Cha_Control_House>().SelectMainKnight(knights.ltKnightPlayer[i], false);
			Commands.Wait(3f);
		}
		// Picking each knight again gives nothing: neither gold nor coin changes.
		Assert.Equal(gold, GuildManager.Instance.GetGold());
		Assert.Equal(coin, GuildManager.Instance.GetCoin());
	}

	[Fact]
	public void KnightIsHiredPutInTheTeamAndLevelledUp()
	{
		TestGame.ToHouse();
		KnightManager knights = KnightManager.Instance;
		short job = GoldJob();
		int count = knights.GetCount();
		// Adds 200000 of currency 1 so the hire is not refused for lack of it.
		GuildManager.Instance.ChargeMoney(1, 200000, false, 0);

		OpenBuy(job).ClickedYes();
		Commands.Wait(3f);
		Assert.Equal(count + 1, knights.GetCount());
		KnightPlayer hired = knights.FindJob(job);
		Assert.NotNull(hired.body);

		UI_House ui = TestGame.Active<UI_House>();
		// Empties team slot 2, presses its plus button, and adds the new knight there.
		ui.BattleReady_Remove(2, true);
		ui.OnClick_PlusButton(2);
		ui.BattleReady_Add(hired, true);
		Assert.Same(hired, knights.GetGameTeamPlayer(2));

		ToLevelUpTutorial();
		// level is read through a short cast here and in the asserts, so before and after compare
		// alike.
		int gold = GuildManager.Instance.GetGold(), knightLevel = (short)hired.level;
		TestGame.Active<Cha_Control_House>().OpenChaDetail(hired);
		Commands.Wait(1f);
		TestGame.Active<InvenKnightEquip>().LevelUp();
		Commands.Wait(2f);
		Assert.Equal(knightLevel + 1, (short)hired.level);
		// The gold taken equals BALANCE.CostLevelUp at the level the knight had before.
		Assert.Equal(gold - BALANCE.CostLevelUp(knightLevel), GuildManager.Instance.GetGold());
		TestGame.ToHouse();
		Assert.Equal(knightLevel + 1, (short)knights.FindJob(job).level);
	}

	[Fact]
	public void KnightHiredWithGoldIsStillThereAfterANewLogin()
	{
		TestGame.ToHouse();
		short job = GoldJob();
		GuildManager.Instance.ChargeMoney(1, 200000, false, 0);
		OpenBuy(job).ClickedYes();
		Commands.Wait(3f);
		Assert.NotNull(KnightManager.Instance.FindJob(job));

		TestGame.ToHouse();
		Assert.NotNull(KnightManager.Instance.FindJob(job));
	}

	[Fact]
	public void KnightIsEquippedFromTheEquipmentScreen()
	{
		TestGame.ToHouse();
		KnightPlayer knight = KnightManager.Instance.FindJob(1);
		// Looks up a head item of the knight's own job in the equipment table.
		AssetEquipData asset = AssetManager.Instance.EquipList.FindEquip((short)EQUIP_SLOT.HEAD, knight.assetData._job, 1);
		var reward = new PacketModel.CUserRewardPacket();
		reward.AddReward(defRewardType.EquipItem, asset._code, 1);
		// Running the reward packet locally adds the item, which is then expected at the end of
		// headList.
		RewardManager.Instance.ExcutePacket(reward);
		BetterList<HiEquipItemData> heads = InvenManager.Instance.headList;
		HiEquipItemData item = heads[heads.size - 1];
		Assert.Equal(asset._code, item.GetCode());

		TestGame.Active<Cha_Control_House>().OpenChaDetail(knight);
		Commands.Wait(1f);
		// The first costume slot opens the equipment inventory.
		TestGame.Active<InvenKnightEquip>().set_costume.GetChild(0).gameObject.SendMessage("OnClick");
		Commands.Wait(1f);
		InvenEquip inven = TestGame.Active<InvenEquip>();
		Transform grid = inven.transform.GetChild(0).GetChild(0);
		// Selects the inventory cell whose button index is the new item's ID; EquipItem then puts
		// it on.
		for (int i = 0; i < grid.childCount; i++)
			if (grid.GetChild(i).GetComponent<ButtonHelper_Long>().index == item.GetID())
				grid.GetChild(i).gameObject.SendMessage("OnClick");
		inven.EquipItem();
		Commands.Wait(1f);
		Assert.Equal(item.GetID(), knight.myEquip.GetItemSlot((int)EQUIP_SLOT.HEAD).GetID());
		Assert.True(item.IsEquiped());
	}

	[Fact]
	public void BuildingLevelUpNeedsExpAndStopsAtFive()
	{
		TestGame.Start();
		var builds = new LoadedBuilds();
		builds.LoadNetData(true, new[] { BuildRow(50000001, 3, 0) });
		builds.SetBuildExp(0, 1999, 0);
		Assert.False(builds.SetBuildLevelup(0));
		Assert.Equal(3, builds.GetBuildLevel(0));
		Assert.Equal(1999, builds.GetBuildExp(0));

		builds.SetBuildExp(0, 2100, 0);
		Assert.True(builds.SetBuildLevelup(0));
		Assert.Equal(4, builds.GetBuildLevel(0));
		Assert.Equal(100, builds.GetBuildExp(0));
		Assert.Equal(80 + 3 * 40, builds.GetBuildPoint(0));

		Assert.True(builds.SetBuildLevelup(0, false));
		Assert.Equal(0, builds.GetBuildExp(0));
		Assert.False(builds.SetBuildLevelup(0, false));
		Assert.Equal(5, builds.GetBuildLevel(0));
	}

	[Fact]
	public void ServerBuildListMergesWithTheTableAndPointsStayInBounds()
	{
		TestGame.Start();
		var builds = new LoadedBuilds();
		builds.LoadNetData(true, new[] { BuildRow(50000011, 2, 0), BuildRow(50000001, 1, 30) });
		Assert.Equal(AssetManager.Instance.BuildList.GetCount(), builds.m_ltBuildData.Count);
		Assert.Equal(2, builds.GetBuildLevel(10));
		Assert.Equal(0, builds.GetBuildLevel(1));
		builds.LoadNetData(false, new[] { BuildRow(50000011, 3, 0) });
		Assert.Equal(3, builds.GetBuildLevel(10));
		Assert.Equal(1, builds.GetBuildLevel(0));

		Assert.False(builds.ChangeBuildPoint(0, -31, 0));
		Assert.Equal(30, builds.GetBuildPoint(0));
		Assert.True(builds.ChangeBuildPoint(0, 500, 0));
		Assert.Equal(80, builds.GetBuildPoint(0));

		Assert.Equal(0, builds.GetLimitBuildLevel(1, 10));
		Assert.Equal(1, builds.GetLimitBuildLevel(2, 10));
	}

	[Fact]
	public void HireAndLevelUpAreRefusedWithoutGoldOrPastTheGradeLimit()
	{
		TestGame.ToHouse();
		KnightManager knights = KnightManager.Instance;
		GuildManager guild = GuildManager.Instance;
		// Both currencies are brought to zero by charging their negated amounts.
		guild.ChargeMoney(1, -guild.GetGold(), false, 0);
		guild.ChargeMoney(2, -guild.GetCash(), false, 0);
		int count = knights.GetCount();
		short job = 1;
		// The first job from 1 that no knight has; the hire must fail for lack of money.
		while (knights.IsExistJob(job))
			job++;
		OpenBuy(job).ClickedYes();
		Commands.Wait(2f);
		Assert.Equal(count, knights.GetCount());
		// The refusal shows a yes/no popup, which is closed together with the hire screen.
		Assert.NotNull(TestGame.Active<UIPopupYesNo>());
		TestGame.Run("call UIPopupYesNo.ClickedNo", "call UIPopupBuyCharacter.ClickedNo", "wait 1");

		ToLevelUpTutorial();
		KnightPlayer knight = knights.ltKnightPlayer[0];
		int level = (short)knight.level;
		TestGame.Active<Cha_Control_House>().OpenChaDetail(knight);
		Commands.Wait(1f);
		TestGame.Active<InvenKnightEquip>().LevelUp();
		Commands.Wait(1f);
		Assert.Equal(level, (short)knight.level);
		TestGame.Run("call UIPopupYesNo.ClickedNo", "wait 1");

		guild.ChargeMoney(1, 1000000, false, 0);
		// With gold now plentiful, only the level cap can refuse the level-up, and the unchanged
		// gold shows nothing was charged.
		knight.SetLevel((short)knight.GetMaxLevel(), true, false);
		TestGame.Active<Cha_Control_House>().OpenChaDetail(knight);
		Commands.Wait(1f);
		TestGame.Active<InvenKnightEquip>().LevelUp();
		Commands.Wait(1f);
		Assert.Equal(knight.GetMaxLevel(), (short)knight.level);
		Assert.Equal(1000000, guild.GetGold());
	}

	[Fact]
	public void TeamTakesEachKnightOnceAndOnlyKnownKnights()
	{
		TestGame.ToHouse();
		KnightManager knights = KnightManager.Instance;
		KnightPlayer first = knights.ltKnightPlayer[0];
		// An id of no known knight is refused.
		Assert.False(knights.SetGameTeamId(0, 987654321L, false));
		knights.SetGameTeamId(0, first.id, false);
		// The same knight again in its own slot is refused; put in slot 1 it moves there and slot
		// 0 empties.
		Assert.False(knights.SetGameTeamId(0, first.id, false));
		Assert.True(knights.SetGameTeamId(1, first.id, false));
		Assert.Same(first, knights.GetGameTeamPlayer(1));
		Assert.Null(knights.GetGameTeamPlayer(0));

		UI_TeamSet teamSet = TestGame.Open<UI_TeamSet>("TeamSet");
		// Saving an emptied team leaves the team screen open.
		teamSet.ClearSet();
		teamSet.SaveTeam();
		Commands.Wait(1f);
		Assert.NotNull(TestGame.Active<UI_TeamSet>());
	}

	[Fact]
	public void GuildQuestTakesAChosenKnightAndRaisesTheGuildLevel()
	{
		TestGame.ToHouse();
		StageTests.TeamOfThree();
		KnightPlayer knight = KnightManager.Instance.ltKnightPlayer[0];
		// A knight of the level and weapon grade the guild's first quest asks.
		knight.SetLevel((short)knight.GetMaxLevel(), true, false);
		knight.SetWeaponLevel(1, 0);
		int level = GuildManager.Instance.GetLevel();
		UI_GuildQuest quest = TestGame.Open<UI_GuildQuest>("GuildQuest");
		int count = KnightManager.Instance.GetCount();
		Transform row = quest.obj_scrollViewQuest.transform.GetChild(0);
		// Choosing the first quest's knight marks the row as selected.
		row.Find("bt_select").gameObject.SendMessage("OnClick");
		Assert.True(row.Find("bt_selected").gameObject.activeSelf);
		TestGame.Run("call UI_GuildQuest.BtnClick_Levelup");
		Assert.Equal(level + 1, GuildManager.Instance.GetLevel());
		// The chosen knight has left the guild, at the next login too.
		Assert.Equal(count - 1, KnightManager.Instance.GetCount());
		TestGame.ToHouse();
		Assert.Null(KnightManager.Instance.FindCode((int)knight.code));
	}

	[Fact]
	public void DeliverySendsALifeTypesItemsAndItsPointsUpgradeTheBuilding()
	{
		TestGame.ToHouse();
		BuildManager builds = BuildManager.Instance;
		// The building found by knight action 1 is the one whose level-up is checked.
		int build = AssetManager.Instance.BuildList.FindKnightAction(1)._index;
		int level = builds.GetBuildLevel(build), gold = GuildManager.Instance.GetGold();
		// Adds one delivery item so the delivery has something to send.
		DeliveryManager.Instance.NewItem(10001501, 1, true);
		TestGame.Open<UI_DeliveryGuildItem>("DeliveryQuest");
		TestGame.Run("call UI_DeliveryGuildItem.OnBtnClick_BuildDelivery", "wait 4");
		Assert.Equal(0, DeliveryManager.Instance.GetDeliveryItemCount(0));
		// At least 5000 gold is paid; more is allowed.
		Assert.True(GuildManager.Instance.GetGold() >= gold + 5000);
		// The house's cart run and cinematic end, and the top bar is back.
		Assert.True(TestGame.Active<UI_House>().topBar.gameObject.activeInHierarchy);
		// Reopens the delivery screen and levels the building with the points the delivery gave.
		TestGame.Run("call UI_House.UIOn_DeliveryQuest", "wait 1", "call UI_DeliveryGuildItem.OnBtnClick_BuildLevelUp");
		Assert.Equal(level + 1, builds.GetBuildLevel(build));

		// The gold, the level and the exp left stand at the next login.
		int exp = builds.GetBuildExp(build);
		gold = GuildManager.Instance.GetGold();
		TestGame.ToHouse();
		Assert.Equal(gold, GuildManager.Instance.GetGold());
		Assert.Equal(level + 1, builds.GetBuildLevel(build));
		Assert.Equal(exp, builds.GetBuildExp(build));
	}

	[Fact]
	public void MapListEquipsAMapAndUpgradesIt()
	{
		TestGame.ToHouse();
		// The maps are kept in the device's settings from the nickname's InitSave: where an earlier
		// logout cleared them, the device gets the table's maps again, as InitSave gives them.
		if (PlayerPrefsX.GetIntArray("mapItem").Length == 0)
		{
			var codes = new System.Collections.Generic.List<int>();
			for (short i = 0; i < AssetManager.Instance.MapList.GetCount(); i++)
				codes.Add(AssetManager.Instance.MapList[i]._code);
			PlayerPrefsX.SetIntArray("mapItem", codes.ToArray());
			PlayerPrefsX.SetIntArray("map", new int[3]);
			TestGame.ToHouse();
		}
		MapList maps = TestGame.Open<MapList>("MyMap");
		// The first inventory entry is expected to hold the largest stored map code.
		int first = System.Linq.Enumerable.Max(PlayerPrefsX.GetIntArray("mapItem"));
		// The first map of the inventory, then the first slot: equipped there; the slot again: its details, and upgrade.
		Transform slot = maps.scrollViewScroll.transform.GetChild(0);
		maps.scrollViewVertical.transform.GetChild(0).gameObject.SendMessage("OnClick");
		slot.gameObject.SendMessage("OnClick");
		Assert.Equal(first, PlayerPrefsX.GetIntArray("map")[0]);
		slot.gameObject.SendMessage("OnClick");
		TestGame.Run("call MapList.Upgrade");
		// Each upgrade adds 10000 to the map's code, so one upgrade takes it from first to first +
		// 10000.
		Assert.Equal(first + 10000, PlayerPrefsX.GetIntArray("map")[0]);

		// The last map of the inventory, upgraded twice, moves up past the map above it: its details and the second upgrade follow it.
		MapManager data = GameObject.FindWithTag("data_map").GetComponent<MapManager>();
		short last = 0;
		// SetInvenItem succeeds while an inventory entry exists at that index, so last ends on the
		// final filled index.
		while (data.SetInvenItem(last + 1))
			last++;
		TestGame.Run("call MapManager.ShowItemInfo " + last);
		short index = data.itemIndex;
		// The stored code whose remainder by 1000 is the item index belongs to that map; for
		// example index 5 matches a code such as 2005, which two upgrades make 22005.
		int value = System.Linq.Enumerable.First(PlayerPrefsX.GetIntArray("mapItem"), v => v > 0 && v % 1000 == index);
		TestGame.Run("call MapList.Upgrade", "call MapList.Upgrade");
		// itemIndex must keep pointing at the same map after it moves up the list.
		Assert.Equal(index, data.itemIndex);
		Assert.Contains(value + 20000, PlayerPrefsX.GetIntArray("mapItem"));
	}
}
