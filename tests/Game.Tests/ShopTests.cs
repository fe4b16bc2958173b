/*
 * Drives the running game client through its screens and managers and checks that each economy
 * action changes state as the server and UI should: shop purchases and refusals, knight dispatch,
 * rankings, coupons, roulette, the daily present, store purchases, pushes, missions, the item box,
 * guild levels, quest refresh and notices. Each test starts with TestGame.ToHouse and grants what
 * it needs through Give. It then opens a screen with TestGame.Open and fires handlers, either by
 * Click or by TestGame.Run command strings such as "call Class.Method" followed by "wait N".
 * Singletons keep their state between tests, so the tests record counts before acting and assert
 * on the differences rather than on absolute values. Private screen fields are read through Field,
 * and the defence ranking test posts a score as a second account through OtherPlayer.
 */
using System.Linq;
using EvvafenStd;
using Crypto = EvvafenStd.Crypto;
using GameAsset;
using TalvoLio;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// Presses a button of the screen as a touch does.
	static void Click(Transform button)
	{
		// SendMessage calls any method named OnClick on the button's components. The two-second
		// wait lets the server round trip and the label updates finish before the caller asserts.
		button.gameObject.SendMessage("OnClick");
		Commands.Wait(2f);
	}

	// A private field of a screen, which the prefab's widgets would show.
	static T Field<T>(object script, string name)
	{
		// Looks the field up on the runtime type, public or not. If no field has that name,
		// GetField returns null and the call throws. Value-type fields such as int are unboxed by
		// the cast.
		return (T)script.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(script);
	}

	// A reward the server grants, as a stage or a present gives it.
	static void Give(int type, int count, long code = 0)
	{
		// The code stays 0 for currencies and names the item for items. Callers pass a negative
		// count to take items away, as the empty roulette test does.
		RewardManager.Instance.Create(type, code, count, 0, true, false);
		Commands.Wait(1f);
	}

	[Fact]
	public void MaterialShopSpendsGoldAndGivesTheItem()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		MaterialShopMng shop = MaterialShopMng.Instance;
		// The grant of 20000 makes an affordable gold item likely among the rolled goods.
		Give(defRewardType.Gold, 20000);
		int index = -1;
		// Rerolls the shop up to 50 times until FindIndex stops returning -1, that is, until some
		// entry costs gold, fits the current gold and rewards an item.
		for (int n = 0; n < 50 && index < 0; n++)
		{
			shop.RenewalShop(true);
			index = shop.m_ltGoodsData.FindIndex(g => g.m_Assset._buyType == defMoneyType.Gold && g.m_Assset._buyCost <= guild.GetGold() && g.m_Assset._rewardType == defRewardType.Item);
		}
		HiMaterialGoodsData goods = shop.m_ltGoodsData[index];
		// Snapshot before buying. For example, 20500 gold and a cost of 300 must leave 20200
		// afterwards.
		int gold = guild.GetGold(), count = GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode);

		UI_Shop_Material screen = TestGame.Open<UI_Shop_Material>("ShopMaterial");
		// Rows of itemList follow the order of m_ltGoodsData, so the same index addresses both the
		// row and its goods.
		Transform row = screen.itemList[index];
		Assert.Equal(goods.m_Assset._buyCost.ToString(), row.Find("set_cost/num_cost").GetComponent<UILabel>().text);
		Click(row.Find("set_cost/bt_buy"));

		Assert.Equal(gold - goods.m_Assset._buyCost, guild.GetGold());
		Assert.Equal(count + goods.m_Assset._rewardCount, GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode));
		// A bought entry is flagged in its data, and its row swaps in the sold-out label.
		Assert.True(shop.m_ltGoodsData[index].m_Data.m_Buying);
		Assert.True(row.Find("txt_soldOut").gameObject.activeSelf);

		// The refresh spends 10 gems and rolls new goods.
		Give(defRewardType.Cash, 10);
		// Read after the grant, so the 10 gems the refresh costs are surely there.
		int cash = guild.GetCash();
		// Calls the confirm handler directly, skipping the confirmation popup.
		TestGame.Run("call UI_Shop_Material.RefreshItemConfirm", "wait 2");
		Assert.Equal(cash - 10, guild.GetCash());
		Assert.DoesNotContain(shop.m_ltGoodsData, g => g.m_Data.m_Buying);
	}

	[Fact]
	public void KnightIsDispatchedWithPushAndReturnsWithReward()
	{
		TestGame.ToHouse();
		KnightManager knights = KnightManager.Instance;
		// Clears earlier schedules so the check for notification 19 below sees only what this
		// dispatch scheduled.
		UTNotifications.Manager.Instance.CancelAllNotifications();
		// With pushOn at 0, SendAllPush schedules nothing (see the push test), so consent is
		// switched on here.
		PlayerPrefs.SetInt("pushOn", 1);
		UI_Dispatch screen = TestGame.Open<UI_Dispatch>("Dispatch");
		Click(screen.transform.GetChild(0).GetChild(0).GetChild(0));
		// Picks portrait 1, and the test then follows knight 1 of ltKnightPlayer, pairing the two
		// by index.
		Click(Field<Transform[]>(screen, "c_portrait")[1]);
		KnightPlayer knight = knights.ltKnightPlayer[1];
		// SendAllPush runs after DispatchStart so that the dispatch's notification gets scheduled.
		TestGame.Run("call UI_Dispatch.DispatchStart", "call GameManager.SendAllPush", "wait 1");

		Assert.True(knight.GetEnterRaid());
		Assert.True(Singleton<GuildManager>.Instance.GetData().IsExploreApplyTime());
		Assert.True(UTNotifications.Manager.Instance.Scheduled.ContainsKey(19));

		Give(defRewardType.Cash, 1000);
		int cash = Singleton<GuildManager>.Instance.GetCash(), cleared = Singleton<GuildManager>.Instance.GetParam((int)PARAM_TYPE.DISPATCH_CLEAR_COUNT);
		TestGame.Open<UI_Dispatch>("Dispatch");
		// Finishes the dispatch at once for gems. The cost is not computed here, so the check
		// below only requires that cash fell.
		TestGame.Run("call UI_Dispatch.CompleteNowConfirm", "wait 2");
		Assert.False(knight.GetEnterRaid());
		Assert.Equal(cleared + 1, Singleton<GuildManager>.Instance.GetParam((int)PARAM_TYPE.DISPATCH_CLEAR_COUNT));
		Assert.Equal(0L, Singleton<GuildManager>.Instance.GetData().GetExploreTime());
		Assert.True(Singleton<GuildManager>.Instance.GetCash() < cash);
	}

	[Fact]
	public void RankingListsThePlayer()
	{
		TestGame.ToHouse();
		// Factor 0 selects the ranking this test reads; the defence test sets 1.
		PlayerPrefs.SetInt("rankingFactor", 0);
		UI_Ranking screen = TestGame.Open<UI_Ranking>("Ranking");
		string nick = UserManager.Instance.NickName;
		Assert.Equal(nick, screen.transform.Find("myRank/txt_nick").GetComponent<UILabel>().text);
		var ranks = Field<System.Collections.Generic.List<Packet_RankData>>(screen, "rankData");
		Assert.Contains(ranks, r => r.Nickname == nick);
		// The player's row tells its knights from its saves: their count, and the job and level of its best one.
		Packet_RankData mine = ranks.Find(r => r.Nickname == nick);
		BetterList<KnightPlayer> knights = Singleton<KnightManager>.Instance.ltKnightPlayer;
		Assert.Equal(knights.size, mine.KnightCount);
		// Some knight must match the row's best job and level, with the levels compared as text.
		Assert.Contains(Enumerable.Range(0, knights.size), i => knights[i].GetJobIndex() == mine.BestJobType && knights[i].level.ToString() == mine.BestKnightLevel.ToString());
		// Another visible txt_nick label, outside the player's own row, must show the top-ranked
		// nickname, so the list itself is drawn.
		Assert.Contains(PlayerLoop.Objects(), g => g.activeInHierarchy && g.name == "txt_nick" && g.transform.parent != screen.transform.Find("myRank") && g.GetComponent<UILabel>().text == ranks[0].Nickname);

		// A row shows that player's knights.
		TestGame.Run("call UI_Ranking.ButtonClickObject_0 " + ranks.FindIndex(r => r.Nickname == nick), "wait 2");
		Assert.Equal(nick, TestGame.Active<UI_OtherKnights>().transform.Find("set_info_enemy/txt_guildName").GetComponent<UILabel>().text);
	}

	[Fact]
	public void CouponIsRefusedByTheServer()
	{
		TestGame.ToHouse();
		int mails = Singleton<MailManager>.Instance.GetMailCount();
		TestGame.Run("call UI_House.UIOn_Option", "wait 1", "call UI_Option.ShowCouponUI");
		UI_Option option = TestGame.Active<UI_Option>();
		// Writes the input's value as typing would, then sends it.
		option.transform.Find("set_popup_coupon/inputBox").GetComponent<UIInput>().value = "NOSUCHCOUPON";
		TestGame.Run("call UI_Option.SendCouponKey", "wait 1");

		// A refused coupon brings no mail, and its popup stays open.
		Assert.Equal(mails, Singleton<MailManager>.Instance.GetMailCount());
		Assert.True(option.transform.Find("set_popup_coupon").gameObject.activeSelf);
	}

	[Fact]
	public void RouletteSpendsAnOrbAndGivesItsPrize()
	{
		TestGame.ToHouse();
		// The code of the item the test calls orb, the currency the roulette spends.
		int orb = AssetManager.Instance.ItemList.FindTypeAndIndex(14, 1)._code;
		// Two orbs, so one spin is affordable and one orb is left to show on the label.
		Give(defRewardType.Item, 2, orb);
		int orbs = GuildItemManager.Instance.GetItemCodeCount(orb);
		// Counts for all 12 casino goods before the spin, so whichever slot wins can be compared.
		// For example, before[targetIndex] = 4 with a reward count of 2 must become 6.
		var before = Enumerable.Range(0, 12).Select(i => GuildItemManager.Instance.GetItemCodeCount(AssetManager.Instance.CasinoGoods[i]._rewardCode)).ToArray();
		UI_Roulette screen = TestGame.Open<UI_Roulette>("Roulette");
		TestGame.Run("call UI_Roulette.RotationRoulette", "wait 1");
		AssetCasinoGoods prize = Field<AssetCasinoGoods>(screen, "pCasinoData");

		Assert.Equal(defRewardType.Item, prize._rewardType);
		Assert.Equal(before[Field<int>(screen, "targetIndex")] + prize._rewardCount, GuildItemManager.Instance.GetItemCodeCount(prize._rewardCode));
		Assert.Equal(orbs - 1, GuildItemManager.Instance.GetItemCodeCount(orb));
		Assert.Equal((orbs - 1).ToString(), screen.transform.Find("set_cost/num_amount").GetComponent<UILabel>().text);
	}

	[Fact]
	public void RouletteWithoutOrbsSpinsNothing()
	{
		TestGame.ToHouse();
		int orb = AssetManager.Instance.ItemList.FindTypeAndIndex(14, 1)._code;
		int orbs = GuildItemManager.Instance.GetItemCodeCount(orb);
		// A negative grant of the current count takes the count to zero.
		if (orbs > 0)
			Give(defRewardType.Item, -orbs, orb);
		UI_Roulette screen = TestGame.Open<UI_Roulette>("Roulette");
		TestGame.Run("call UI_Roulette.RotationRoulette", "wait 1");

		// Without an orb, no prize is picked, so pCasinoData stays null.
		Assert.Null(Field<AssetCasinoGoods>(screen, "pCasinoData"));
		Assert.Equal(0, GuildItemManager.Instance.GetItemCodeCount(orb));
	}

	[Fact]
	public void TodaysPresentIsTakenOnce()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		// Marks today's present as not yet taken, so opening the screen pays it.
		guild.SetParam((int)eLocalParam.RewardTodayReceive, 0, 0);
		int day = guild.GetParam((int)eLocalParam.RewardDay);
		AssetTodayReward reward = AssetManager.Instance.TodayReward.FindIndex(day);
		int gold = guild.GetGold();
		TestGame.Open<UI_Present>("Present");
		// Opening the screen is enough to take the present; no button is pressed.
		Commands.Wait(1f);

		Assert.Equal(1, guild.GetParam((int)eLocalParam.RewardTodayReceive));
		// The day counter wraps at 28; for example, day 27 becomes 0.
		Assert.Equal((day + 1) % 28, guild.GetParam((int)eLocalParam.RewardDay));
		// Gold grows only when today's reward is gold; other rewards leave it unchanged.
		Assert.Equal(gold + (reward._rewardType == defRewardType.Gold ? reward._rewardValue : 0), guild.GetGold());
		UI_Control.Instance.CloseUI(eGUISetID.Present);
		Commands.Wait(1f);
		// A second opening on the same day must not advance the day again.
		TestGame.Open<UI_Present>("Present");
		Commands.Wait(1f);
		Assert.Equal((day + 1) % 28, guild.GetParam((int)eLocalParam.RewardDay));

		// The server keeps it: a new start neither pays it again nor forgets the day.
		int kept = guild.GetGold();
		// Restarts into the house, so the values below come from the stored state.
		TestGame.ToHouse();
		Assert.Equal(1, guild.GetParam((int)eLocalParam.RewardTodayReceive));
		Assert.Equal((day + 1) % 28, guild.GetParam((int)eLocalParam.RewardDay));
		Assert.Equal(kept, guild.GetGold());
	}

	[Fact]
	public void PurchaseIsNeverPaid()
	{
		TestGame.ToHouse();
		int cash = Singleton<GuildManager>.Instance.GetCash();
		// A pending payload in the encrypted prefs must survive the request unchanged.
		Crypto.SetPrefsString("payload", "pending");
		Assert.NotNull(TestGame.Active<OneStoreIapManager>());
		// Starts a store payment for the product "gem_30". The gems must not arrive.
		OneStoreIapManager.CallPaymentRequest("0910050213", "gem_30");
		Commands.Wait(1f);

		Assert.Equal(cash, Singleton<GuildManager>.Instance.GetCash());
		Assert.Equal("pending", Crypto.GetPrefsString("payload"));
	}

	[Fact]
	public void PushesWaitForThePlayersConsent()
	{
		TestGame.ToHouse();
		UTNotifications.Manager manager = UTNotifications.Manager.Instance;
		manager.CancelAllNotifications();
		// Push 3 is due in an hour and push 4 in five seconds.
		GameManager.Instance.SetPush(3, System.DateTime.Now.AddHours(1), "soon");
		GameManager.Instance.SetPush(4, System.DateTime.Now.AddSeconds(5), "now");
		PlayerPrefs.SetInt("pushOn", 0);
		TestGame.Run("call GameManager.SendAllPush", "wait 1");
		// Without consent, nothing is scheduled at all.
		Assert.Empty(manager.Scheduled);

		PlayerPrefs.SetInt("pushOn", 1);
		TestGame.Run("call GameManager.SendAllPush", "wait 1");
		// With consent, the hour-away push is scheduled with its text, but the five-second one is
		// not.
		Assert.Equal("soon", manager.Scheduled[3].Value.text);
		Assert.False(manager.Scheduled.ContainsKey(4));
	}

	[Fact]
	public void GuildMissionRewardIsTakenOnlyWhenMet()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		UI_DailyMission screen = TestGame.Open<UI_DailyMission>("DailyMission");
		screen.SetTab(1);
		// The screen's private check of whether a mission's unlock condition holds, called through
		// reflection.
		var valid = typeof(UI_DailyMission).GetMethod("ValidFlagCheck", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
		System.Func<int, bool> met = i => (bool)valid.Invoke(screen, new object[] { AssetManager.Instance.FlagList[i]._unLockType, AssetManager.Instance.FlagList[i]._unLockValue });
		// Bit i of the guild flag is set once mission i's reward is taken. For example, with the
		// flag 0b101 and mission 1 met, done is 1.
		int done = Enumerable.Range(0, 60).First(i => (guild.GetGuildFlag() & (1L << i)) == 0 && met(i));
		int notYet = Enumerable.Range(0, 60).First(i => !met(i));
		AssetFlag mission = AssetManager.Instance.FlagList[done];
		int gold = guild.GetGold();

		TestGame.Run("call UI_DailyMission.ButtonClickObject_0 " + notYet, "wait 1");
		// Pressing an unmet mission sets no bit and pays nothing.
		Assert.Equal(0L, guild.GetGuildFlag() & (1L << notYet));
		Assert.Equal(gold, guild.GetGold());

		TestGame.Run("call UI_DailyMission.ButtonClickObject_0 " + done, "wait 1");
		Assert.NotEqual(0L, guild.GetGuildFlag() & (1L << done));
		Assert.Equal(gold + (mission._rewardType == defRewardType.Gold ? mission._rewardCount : 0), guild.GetGold());
		// After a restart, both the bit and the gold are still there.
		TestGame.ToHouse();
		Assert.NotEqual(0L, guild.GetGuildFlag() & (1L << done));
		Assert.Equal(gold + (mission._rewardType == defRewardType.Gold ? mission._rewardCount : 0), guild.GetGold());
	}

	[Fact]
	public void RedCubeShopSpendsCubes()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		RedCubeShopMng shop = RedCubeShopMng.Instance;
		int index = -1;
		for (int n = 0; n < 50 && index < 0; n++)
		{
			shop.RenewalShop(true);
			index = shop.m_ltGoodsData.FindIndex(g => g.m_Assset._buyType == defMoneyType.RedCube && g.m_Assset._rewardType == defRewardType.Item);
		}
		HiRedCubeGoodsData goods = shop.m_ltGoodsData[index];
		// Grants exactly the price, so the purchase is affordable.
		Give(defRewardType.RedCube, goods.m_Assset._buyCost);
		int cubes = guild.GetRedCube(), count = GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode);

		UI_Shop_Material screen = TestGame.Open<UI_Shop_Material>("ShopMaterial");
		// Tab 1 shows the cube goods and the set_cube counter checked next.
		screen.SetTab(1);
		Assert.Equal(cubes.ToString(), Field<GameObject>(screen, "set_cube").transform.Find("num_amount").GetComponent<UILabel>().text);
		Click(screen.itemList[index].Find("set_cost/bt_buy"));
		// A yes/no popup may ask for confirmation; when it opens, it is accepted.
		if (TestGame.Active<UIPopupYesNo>() != null)
			TestGame.Run("call UIPopupYesNo.ClickedYes", "wait 2");

		Assert.Equal(cubes - goods.m_Assset._buyCost, guild.GetRedCube());
		Assert.Equal(count + goods.m_Assset._rewardCount, GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode));
		Assert.True(shop.m_ltGoodsData[index].m_Data.m_Buying);
	}

	[Fact]
	public void MaterialShopRefusesWhatThePlayerCannotPay()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		MaterialShopMng shop = MaterialShopMng.Instance;
		int index = -1;
		for (int n = 0; n < 50 && index < 0; n++)
		{
			shop.RenewalShop(true);
			// Rerolls until a gold-priced entry costs more than the gold the player has.
			index = shop.m_ltGoodsData.FindIndex(g => g.m_Assset._buyType == defMoneyType.Gold && g.m_Assset._buyCost > guild.GetGold());
		}
		HiMaterialGoodsData goods = shop.m_ltGoodsData[index];
		int gold = guild.GetGold(), count = GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode);
		UI_Shop_Material screen = TestGame.Open<UI_Shop_Material>("ShopMaterial");
		Click(screen.itemList[index].Find("set_cost/bt_buy"));

		Assert.Equal(gold, guild.GetGold());
		Assert.Equal(count, GuildItemManager.Instance.GetItemCodeCount(goods.m_Assset._rewardCode));
		Assert.False(shop.m_ltGoodsData[index].m_Data.m_Buying);
		// The price stays visible instead of the sold-out label.
		Assert.True(screen.itemList[index].Find("set_cost").gameObject.activeSelf);
	}

	[Fact]
	public void GuildItemBoxShowsTheItems()
	{
		TestGame.ToHouse();
		int orb = AssetManager.Instance.ItemList.FindTypeAndIndex(14, 1)._code;
		// Three orbs make sure some slot holds that item.
		Give(defRewardType.Item, 3, orb);
		InvenGuildItem box = TestGame.Open<InvenGuildItem>("Inven");
		// Finds the first of 64 slots holding an orb. FindIndex takes a slot number and gives null
		// for an empty slot.
		int slot = Enumerable.Range(0, 64).First(i => GuildItemManager.Instance.FindIndex(i) != null && GuildItemManager.Instance.FindIndex(i).assetData._code == orb);
		Transform item = Field<Transform[]>(box, "c_item")[slot];

		// Child 1 of a slot is its count label, and child 0 is its sprite.
		Assert.Equal(GuildItemManager.Instance.GetItemCodeCount(orb).ToString(), item.GetChild(1).GetComponent<UILabel>().text);
		Assert.Equal(GuildItemManager.Instance.FindIndex(slot).assetData._sprName, item.GetChild(0).GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void GuildScreenShowsLevelAndNextReward()
	{
		TestGame.ToHouse();
		int level = Singleton<GuildManager>.Instance.GetLevel();
		UI_GuildLevelReward screen = TestGame.Open<UI_GuildLevelReward>("Guild");
		Assert.Equal(level.ToString(), screen.transform.Find("bg_guild_info/set_guildLV/num_LV").GetComponent<UILabel>().text);
		UILabel next = screen.transform.Find("bg_guild_info/set_nextLV/txt_title").GetComponent<UILabel>();
		screen.Level_Next();
		// The title ends like "( Lv.5 )". Splitting on "Lv." gives "5 )", and trimming spaces and
		// ')' leaves 5.
		int shown = int.Parse(next.text.Split("Lv.")[1].TrimEnd(' ', ')'));
		screen.Level_Next();
		Assert.EndsWith("( Lv." + (shown + 1) + " )", next.text);
		// The lowest page shows the reward of the level in its title.
		for (int i = 0; i < 100; i++)
			screen.Level_Prev();
		// The loop of 100 Level_Prev calls moves to the lowest page.
		shown = int.Parse(next.text.Split("Lv.")[1].TrimEnd(' ', ')'));
		Assert.Equal(AssetManager.Instance.GuildReward.FindID(shown)._rewardGold.ToString(), next.transform.parent.GetChild(0).GetChild(1).Find("txt_count").GetComponent<UILabel>().text);
	}

	[Fact]
	public void QuestRefreshChargesAndReopensTheDungeons()
	{
		TestGame.ToHouse();
		GuildManager guild = Singleton<GuildManager>.Instance;
		DailyDungeonManager dungeons = Singleton<DailyDungeonManager>.Instance;
		// 100 gems and 100 gold cover the refresh charge.
		Give(defRewardType.Cash, 100);
		Give(defRewardType.Gold, 100);
		// Clears dungeon 0 so that its reopening can be seen.
		dungeons.m_ltDailyDungeon[0].SetClear(true);
		// The charge count of building 12 feeds into the refresh price.
		HiBuildData dealer = Singleton<BuildManager>.Instance.FindID(12);
		// The price is computed before the refresh, from the dungeon level and that charge count.
		int cost = BALANCE.CostRefreshQuest(dungeons.GetDungeonLevel(), (int)dealer.m_Data.m_chargeCount), gold = guild.GetGold();
		TestGame.Open<UI_Quest>("Quest");
		TestGame.Run("call UI_Quest.RefreshQuestConfirm", "wait 1");

		Assert.Equal(gold - cost, guild.GetGold());
		Assert.False(dungeons.m_ltDailyDungeon[0].IsClear());
	}

	[Fact]
	public void DefenceRankingShowsTheOwnScore()
	{
		TestGame.ToHouse();
		// Another player's defence game gives its score to the ranking (the PvP tests' rival, no new name in the arena).
		var rival = new OtherPlayer("rival-Rival", "Rival");
		// Sends a stage clear with mode 13 and score 777, encoded as the client encodes a save's
		// Data field.
		rival.Post("ActionId=5001&Data=" + OtherPlayer.Data(new PacketModel.CStageClearPacket { modeType = 13, score = 777 }));
		// Factor 1 selects the defence ranking.
		PlayerPrefs.SetInt("rankingFactor", 1);
		UI_Ranking screen = TestGame.Open<UI_Ranking>("Ranking");
		// The rival's defence score shows in the PvpPoint field of its row.
		Assert.Contains(Field<System.Collections.Generic.List<Packet_RankData>>(screen, "rankData"), r => r.Nickname == rival.Nick && r.PvpPoint == 777);
		Transform mine = screen.transform.Find("myRank");
		// The own row shows the defence score truncated to an integer.
		Assert.Equal(((int)Singleton<GuildManager>.Instance.GetData().defenseScore).ToString(), mine.Find("num_WinPoint").GetComponent<UILabel>().text);
		Assert.False(mine.Find("num_WinPoint/icon_league").gameObject.activeSelf);
		// A player with no defence score yet has no place; one who played defence in an earlier test has its place.
		int score = (int)Singleton<GuildManager>.Instance.GetData().defenseScore;
		Assert.Equal(score > 0 ? Singleton<DefenceRankManager>.Instance.GetRank().ToString() : "-", mine.Find("num_rank").GetComponent<UILabel>().text);
	}

	[Fact]
	public void NoticeIsDismissedUntilANewOne()
	{
		string file = System.IO.Path.GetTempFileName();
		// The Index comes from the tick count, so each run tends to write a notice the player has
		// not dismissed yet.
		System.IO.File.WriteAllText(file, "{\"Index\":\"" + (System.Environment.TickCount % 100000 + 1) + "\",\"Title\":\"Maintenance\",\"Context\":\"Back at noon\"}");
		// Set before ToHouse, so the start reads this file as the current notice.
		System.Environment.SetEnvironmentVariable("GAME_NOTICE", file);
		TestGame.ToHouse();
		// True while an undismissed notice is waiting.
		Assert.True(GameManager.Instance.GetNotice());
		TestGame.Open<UI_Notice>("Notice");
		// The "screen" command returns the visible texts, where the context appears in quotes.
		Assert.Contains("\"Back at noon\"", TestGame.Run("screen"));
		TestGame.Run("call UI_Notice.Delete", "wait 1");

		// Once the notice is deleted, no notice is pending and the screen is closed.
		Assert.False(GameManager.Instance.GetNotice());
		Assert.Null(TestGame.Active<UI_Notice>());
	}

	[Fact]
	public void CashShopPurchaseIsNotPaid()
	{
		TestGame.ToHouse();
		int cash = Singleton<GuildManager>.Instance.GetCash();
		UI_Shop shop = TestGame.Open<UI_Shop>("Shop_Event");
		// Slot 0 and goods 0 go together, as the cost label check confirms.
		Transform slot = Field<Transform>(shop, "set_goods").GetChild(0);
		AssetBillingItem goods = Field<System.Collections.Generic.List<AssetBillingItem>>(shop, "ltGoods")[0];
		Assert.Equal(goods._cost.ToString(), slot.Find("num_cost").GetComponent<UILabel>().text);

		// Sets UIButton.current as NGUI does during a click, so BuyGoods sees the slot that was
		// pressed. Clearing it afterwards leaves no stale button.
		UIButton.current = slot.GetComponent<UIButton>();
		shop.BuyGoods();
		UIButton.current = null;
		Commands.Wait(2f);
		Assert.Equal(cash, Singleton<GuildManager>.Instance.GetCash());

		// The "not enough gems" popup opens the gems tab with the gem goods.
		GameManager.Instance.ShortCash();
		// ShortCash opens the yes/no popup, and accepting it must fill ltGoods with the gem goods.
		TestGame.Run("call UIPopupYesNo.ClickedYes", "wait 1");
		Assert.Contains(Field<System.Collections.Generic.List<AssetBillingItem>>(shop, "ltGoods"), g => g._name == "gem_30");
	}
}
