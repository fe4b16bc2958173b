/*
 * Plays stages from the house through to the reward scene: team setup, stage start, monster hits,
 * rewards, the heart check and a PvP match against another account. TeamOfThree fills the three
 * team slots, hiring a knight when no free one exists. ToStage builds on it to start an explore
 * stage and wait for monsters. Monsters and Rival are shared helpers that also serve other test
 * classes. Results are read from managers and asset tables, some through reflection on private
 * fields.
 */
using System.Linq;
using PacketModel;
using GameAsset;
using TalvoLio;
using UnityEngine;
using Xunit;

public class StageTests
{
	// A stage needs a team of three: an empty slot takes a knight out of the team, else one hired with gold.
	internal static void TeamOfThree()
	{
		KnightManager knights = KnightManager.Instance;
		for (int slot = 0; slot < 3; slot++)
		{
			if (knights.GetGameTeamId(slot) != 0)
				continue;
			// Takes the first owned knight whose id is not in the team list; this is null when
			// every knight is already placed.
			KnightPlayer free = Enumerable.Range(0, knights.GetCount()).Select(i => knights.ltKnightPlayer[i]).FirstOrDefault(k => !knights.ltGameTeamId.Contains(k.id));
			if (free == null)
			{
				GuildManager.Instance.ChargeMoney(1, 200000, false, 0);
				short job = 1;
				// Starts at job 1 and skips owned jobs and those whose table entry has a non-zero
				// unlock type.
				while (knights.IsExistJob(job) || AssetManager.Instance.KnightList.FindJob(job)._unLockType != 0)
					job++;
				HouseTests.OpenBuy(job).ClickedYes();
				// Waits three seconds for the hire to finish before the knight is looked up by
				// job.
				Commands.Wait(3f);
				free = knights.FindJob(job);
			}
			UI_House ui = TestGame.Active<UI_House>();
			ui.OnClick_PlusButton(slot);
			ui.BattleReady_Add(free, slot, true);
		}
	}

	internal static Enemy_Control[] Monsters()
	{
		// Only active objects count, and every Enemy_Control on each of them is collected.
		return PlayerLoop.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Enemy_Control>()).ToArray();
	}

	// From the house, the explore screen's start button, until the first wave of monsters is out. The
	// house closes its screens when a hired knight is shown or the walking knight leaves a building: the
	// player opens it again.
	static void ToStage()
	{
		TestGame.ToHouse();
		TeamOfThree();
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 30);
		for (int i = 0; i < 5 && Application.loadedLevelName == "House"; i++)
			TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.StageStart", "wait 1");
		// Waits up to 60 seconds for the first wave.
		for (int i = 0; i < 60 && Monsters().Length == 0; i++)
			Commands.Wait(1f);
	}

	[Fact]
	public void StageStartedFromTheHouseIsClearedByTheKnightsFireAndEndsInTheRewardScene()
	{
		// Knights of the first level may lose the stage: the player plays it again.
		bool cleared = false;
		for (int attempt = 0; attempt < 3 && !cleared; attempt++)
		{
			ToStage();
			Assert.Equal("Stage", Application.loadedLevelName);
			Assert.NotEmpty(Monsters());
			// Every monster must be parented to the object tagged Respawn.
			Assert.All(Monsters(), m => Assert.Same(GameObject.FindWithTag("Respawn").transform, m.transform.parent));
			// The stage's title slides out once its two seconds are over.
			Commands.Wait(4f);
			Assert.False(TestGame.Active<UI_ingame>().txt_stage.transform.parent.gameObject.activeSelf);
			// Gives the stage up to 300 seconds to end on its own.
			for (int i = 0; i < 300 && Application.loadedLevelName != "Reward"; i++)
				Commands.Wait(1f);
			Assert.Equal("Reward", Application.loadedLevelName);
			cleared = StageManager.Instance.GetPlayData().IsClear();
		}
		Assert.True(cleared);
		// Reads the private m_battleHistory by reflection; a positive sum shows damage was
		// recorded.
		var damage = (System.Collections.Generic.Dictionary<int, long>)typeof(StageManager).GetField("m_battleHistory", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(StageManager.Instance);
		Assert.True(damage.Values.Sum() > 0);
		Assert.NotNull(TestGame.Active<UI_Reward>());
	}

	[Fact]
	public void BulletHitLowersTheMonstersHpAndAnAttributeResistsIt()
	{
		ToStage();
		var hpField = typeof(Enemy_Control).GetField("hp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		var attributeField = typeof(Enemy_Control).GetField("attribute", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Enemy_Control monster = Monsters().First(m => m.name.StartsWith("enemy"));
		// hp is stored as an ObscuredInt and converted to int for comparison.
		int hp = (int)(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)hpField.GetValue(monster);
		monster.BulletHit(new bulletStat { _damage = 3 }, monster.transform);
		Assert.Equal(hp - 3, (int)(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)hpField.GetValue(monster));

		((short[])attributeField.GetValue(monster))[0] = 50;
		// With attribute slot 0 set to 50, a damage-4 hit of attribute 1 removes 2, so hp ends at
		// hp - 3 - 2.
		monster.BulletHit(new bulletStat { _damage = 4, _attribute = 1 }, monster.transform);
		Assert.Equal(hp - 5, (int)(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)hpField.GetValue(monster));
	}

	[Fact]
	public void ClearedStageGrantsItsGoldRewardFromTheGiftBox()
	{
		ToStage();
		TestGame.Active<Cha_Control>().StageClear();
		for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
			Commands.Wait(1f);
		Assert.Equal("Reward", Application.loadedLevelName);
		// Waits three seconds so the clear's own rewards are counted before gold is read.
		Commands.Wait(3f);
		int gold = GuildManager.Instance.GetGold();
		int stageId = (int)StageManager.Instance.GetPlayData().stageId;
		AssetStageData stage = AssetManager.Instance.StageList.FindID(stageId);
		int rewardGold = 0;
		// The last gold row with the stage's reward code gives the expected amount; rows are not
		// summed.
		for (int i = 0; i < AssetManager.Instance.GameReward.GetCount(); i++)
			if (AssetManager.Instance.GameReward[i]._rewardCode == stage._rewardCode && AssetManager.Instance.GameReward[i]._rewardType == defRewardType.Gold)
				rewardGold = AssetManager.Instance.GameReward[i]._rewardValue;
		Assert.DoesNotContain("error", TestGame.Run("click get_giftbox(Clone)", "wait 1"));
		Assert.Equal(gold + rewardGold, GuildManager.Instance.GetGold());
	}

	[Fact]
	public void StageIsRefusedWithoutEnoughHearts()
	{
		TestGame.ToHouse();
		TeamOfThree();
		// Four hearts are too few here: the start is refused, the house stays loaded and the count
		// is still 4.
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 4);
		TestGame.Run("call UI_House.UIOn_StageExplore", "wait 2", "call UIStage_Explore.StageStart", "wait 5");
		Assert.Equal("House", Application.loadedLevelName);
		Assert.Equal(4, GuildManager.Instance.GetHeartCount(defHeartIndex.Stage));
	}

	// Another named player with a team of three, signed up on another device, for the PvP search and the arena to find.
	internal static OtherPlayer Rival(string nick)
	{
		// The account id comes from the nickname alone, so calls with the same nickname pass the
		// same id.
		var rival = new OtherPlayer("rival-" + nick, nick);
		var team = new CKnightPacket { _saveType = 100 };
		// Saves three level-1 knights with ids 1 to 3 and codes 30001001 to 30001003, which the
		// PvP test checks.
		for (int i = 1; i <= 3; i++)
			team.knightList.Add(new CKnightData { knightID = i, Code = 30001000 + i, Level = 1 });
		rival.Post("ActionId=4003&Data=" + OtherPlayer.Data(team));
		return rival;
	}

	[Fact]
	public void PvpFindsAnotherPlayerAndFightsItsTeam()
	{
		TestGame.Start();
		Rival("Rival");
		TestGame.ToHouse();
		TeamOfThree();
		GuildManager.Instance.SetHeartCount(defHeartIndex.Pvp, 9);
		// For up to 300 rounds, opens the PvP screen if it is absent, otherwise searches again,
		// until the enemy is "Rival".
		for (int i = 0; i < 300 && (TestGame.Active<UIStage_Pvp>() == null || PvpManager.Instance.enemyKnight.GetFriendData()?.strNickName != "Rival"); i++)
			TestGame.Run(TestGame.Active<UIStage_Pvp>() == null ? "call UI_House.UIOn_StagePvp" : "call UIStage_Pvp.OnStartUI", "wait 0.5");
		UIStage_Pvp pvp = TestGame.Active<UIStage_Pvp>();
		Assert.Equal("Rival", pvp.transform.Find("set_enemy/txt_name").GetComponent<UILabel>().text);
		Assert.Equal(3, PvpManager.Instance.GetCountPvp());

		TestGame.Run("call UIStage_Pvp.StageStart", "wait 5");
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.Equal(GAMEMODE.PVP, StageManager.Instance.m_gameMode);
		// The enemy's codes are sorted before comparison, so their order does not matter.
		Assert.Equal(new[] { 30001001, 30001002, 30001003 }, PvpManager.Instance.enemyKnight.GetPvpPlayerList().Select(k => (int)k.code).OrderBy(c => c));

		// A win's points are counted and kept by the server.
		int points = GuildManager.Instance.GetData().GetPvpPoint();
		TestGame.Active<Cha_Control>().StageClear();
		for (int i = 0; i < 30 && Application.loadedLevelName != "Reward"; i++)
			Commands.Wait(1f);
		Commands.Wait(3f);
		// The win must add 5 PvP points.
		Assert.Equal(points + 5, GuildManager.Instance.GetData().GetPvpPoint());
		// The gift flag's coins and gold stand after a new start too.
		int coin = GuildManager.Instance.GetCoin();
		TestGame.Run("click get_pvpflag(Clone)", "wait 1");
		Assert.Equal(coin + 2, GuildManager.Instance.GetCoin());
		int gold = GuildManager.Instance.GetGold();
		// After a fresh start, the points and the flag's two coins must remain, and gold must be
		// unchanged.
		TestGame.ToHouse();
		Assert.Equal(points + 5, GuildManager.Instance.GetData().GetPvpPoint());
		Assert.Equal(coin + 2, GuildManager.Instance.GetCoin());
		Assert.Equal(gold, GuildManager.Instance.GetGold());
	}
}
