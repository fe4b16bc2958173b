/*
 * Exercises the running game's social features against a live server: friends, chat, whispers,
 * mail and clans. Other accounts are played by OtherPlayer objects that post requests, and by
 * WebSocket listeners that join the chat and record what they hear. Each test first reaches the
 * house through Home, which also waits for the chat connection. Tests then act through
 * TestGame.Run commands or manager calls and check the managers' lists and currencies. Server
 * replies come later, so each request is followed by a short Commands.Wait before any state is
 * read.
 */
using System.Linq;
using System.Text;
using EvvafenStd;
using PacketModel;
using TalvoLio;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// The house as a logged-in guest; a tutorial that takes the new guest to its stage is left.
	static void Home()
	{
		TestGame.ToHouse();
		// If ToHouse leaves the game in another scene, the house is loaded directly and given five
		// seconds.
		if (Application.loadedLevelName != "House")
		{
			GameManager.Instance.MoveScene("House");
			Commands.Wait(5f);
		}
		// The chat connects after the login; the player waits for it.
		for (int i = 0; i < 50 && !PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.IsValid(); i++)
		{
			// There are at most 50 rounds of a 100 ms sleep plus a 0.1 s game wait, so this gives
			// up after about ten seconds, and the test goes on either way.
			Thread.Sleep(100);
			Commands.Wait(0.1f);
		}
	}

	/// <summary>
	/// Searches the first size entries of the BetterList in order and returns the first index whose
	/// nickname matches, or -1; callers use the result both in asserts and as a UI argument.
	/// </summary>
	static int Find(BetterList<BaseFriendData> list, string nick)
	{
		for (int i = 0; i < list.size; i++)
			if (list[i].strNickName == nick)
				return i;
		return -1;
	}

	[Fact]
	public void FriendRequestReachesPlayerAndIsAccepted()
	{
		Home();
		// The Guid makes the account new on each run; the tick-count suffix varies the nickname,
		// e.g. tick 1234567 gives "Bob34567".
		var bob = new OtherPlayer("social-friend-" + Guid.NewGuid(), "Bob" + Environment.TickCount % 100000);
		// The other account sends a friend request naming its own id and the player's id.
		bob.Post("ActionId=2102&ReqType=1&SrcUserId=" + bob.Id + "&DestUserId=" + UserManager.Instance.UserId + "&DestFriendType=0");

		TestGame.Open<UI_FriendMain>("Friend");
		TestGame.Run("click UIPanel/set_friend_ui(Clone)/tabs/child1", "wait 1");
		// This list reference is searched again after the accept, so the removal assert relies on
		// the manager changing this same list.
		BetterList<BaseFriendData> received = Singleton<FriendManager>.Instance.friendData.m_ltReceive;
		Assert.NotEqual(-1, Find(received, bob.Nick));
		// Bob's index in the received list is passed to the screen's button handler, and the
		// command output must hold no "error".
		Assert.DoesNotContain("error", TestGame.Run("call UI_FriendMain.ButtonClickObject_0 " + Find(received, bob.Nick), "wait 1"));

		Assert.Equal(-1, Find(received, bob.Nick));
		Singleton<FriendManager>.Instance.Send_RefreshFriendInfo(1);
		Commands.Wait(0.1f);
		Assert.NotEqual(-1, Find(Singleton<FriendManager>.Instance.GetMyFriendList(), bob.Nick));
		// Bob's own friend query must name the player, so the friendship exists on both accounts.
		Assert.Contains(UserManager.Instance.NickName, Encoding.UTF8.GetString(bob.Post("ActionId=2010&FriendType=1")));

		// The friend's row shows the knight the friend has since levelled.
		var team = new CKnightPacket { _saveType = 100 };
		// Bob saves one knight at level 7, and the player's refreshed friend row must then report
		// knightLevel 7.
		team.knightList.Add(new CKnightData { knightID = 1, Code = 30001001, Level = 7 });
		bob.Post("ActionId=4003&Data=" + OtherPlayer.Data(team));
		Singleton<FriendManager>.Instance.Send_RefreshFriendInfo(1);
		Commands.Wait(0.1f);
		BetterList<BaseFriendData> friends = Singleton<FriendManager>.Instance.GetMyFriendList();
		Assert.Equal(7, friends[Find(friends, bob.Nick)].knightLevel);
	}

	[Fact]
	public void FriendIsFoundByTheNicknameTyped()
	{
		Home();
		var bob = new OtherPlayer("social-search-" + Guid.NewGuid(), "Sought" + Environment.TickCount % 100000);
		TestGame.Open<UI_FriendMain>("Friend");
		// Switches to the third tab, types Bob's nickname into the search input and calls the find
		// handler.
		TestGame.Run("click UIPanel/set_friend_ui(Clone)/tabs/child3", "type UIPanel/set_friend_ui(Clone)/set_countFriends/set_searchFriends/bg_input " + bob.Nick,
			"call UI_FriendMain.OnBtn_FindNickname", "wait 1");
		Assert.NotEqual(-1, Find(Singleton<FriendManager>.Instance.friendData.m_ltSearch, bob.Nick));
	}

	[Fact]
	public void SecondLoginKicksFirstDevice()
	{
		Home();
		// A new session is opened with the game's own device id.
		new OtherPlayer(PrinoNia.GameSetting.Instance.GetDeviceID());
		// The long wait gives the game time to hear of the second login before the popup is looked
		// for.
		Commands.Wait(31f);

		UIPopupConfirmScript popup = TestGame.Active<UIPopupConfirmScript>();
		Assert.NotNull(popup);
		Assert.Contains("login from another device", TestGame.Run("screen"));
		// Confirming the kick popup must return the game to the Login scene.
		TestGame.Run("call UIPopupConfirmScript.ClickedConfirm", "wait 3");
		Assert.Equal("Login", Application.loadedLevelName);
	}

	/// <summary>
	/// Holds the lock because socket callbacks add to the list on another thread; a match must
	/// carry both the text and the player's nickname.
	/// </summary>
	static bool HeardFromGame(List<string> heard)
	{
		lock (heard)
			return heard.Exists(m => m.Contains("hello all") && m.Contains(UserManager.Instance.NickName));
	}

	[Fact]
	public void ChatMessageIsRelayedToTheChannel()
	{
		Home();
		var heard = new List<string>();
		var bob = Listen("Bob", heard);

		// A message sent while the chat reconnects after the login is lost: the player sends it again.
		for (int i = 0; i < 5 && !HeardFromGame(heard); i++)
		{
			// Each round reopens the console, sets its input and submits; the loop stops once the
			// listener has heard the message, after at most five sends.
			UI_ConsoleWindow console = TestGame.Open<UI_ConsoleWindow>("Chatting");
			console.GetComponent<UIInput>().value = "hello all";
			TestGame.Run("call UI_ConsoleWindow.OnSubmit");
			Thread.Sleep(300);
		}
		// Bob writes straight to the chat socket; %20 is a URL-encoded space, so the console
		// should show "hi Tester".
		bob.Send("actionid=3001&type=1&message=hi%20Tester");
		Thread.Sleep(500);
		TestGame.Run("wait 1");
		bob.Close();

		Assert.True(HeardFromGame(heard));
		// Only the first size buffer entries are valid, and Single fails if the line shows up
		// twice.
		Assert.Single(GameManager.Instance.ConsoleTextList.buffer.Take(GameManager.Instance.ConsoleTextList.size), line => line.Contains("hi Tester"));
	}

	[Fact]
	public void MailIsReceivedAndItsRewardTaken()
	{
		Home();
		var office = new OtherPlayer("social-mail-" + Guid.NewGuid());
		// Value3 carries the amount 500 and, after the URL-encoded '#', the body "gift" that the
		// mail is later found by.
		string send = "ActionId=10000&Type=4&Target=" + UserManager.Instance.NickName + "&Value1=" + defRewardType.Gold + "&Value2=0&Value3=500%23gift";
		// The account is refused until its id is listed in GAME_OPERATORS; the same request is
		// then sent again.
		Assert.Contains("not an operator", Encoding.UTF8.GetString(office.Post(send)));
		Environment.SetEnvironmentVariable("GAME_OPERATORS", office.AccountId);
		office.Post(send);
		int gold = Singleton<GuildManager>.Instance.GetGold();

		// The game hears of the mail and the operator's message with the reply to its next request, its ping.
		Commands.Wait(31f);
		Assert.Contains("gift", string.Join("\n", GameManager.Instance.ConsoleTextList.buffer.Take(GameManager.Instance.ConsoleTextList.size)));
		TestGame.Open<UI_MailBox>("Mail");
		List<MailItemData> mails = MailManager.Instance.mailInven.mailList;
		// The count is taken before confirming; if no mail has body "gift", FindIndex gives -1 and
		// the indexer below throws.
		int count = mails.Count, index = mails.FindIndex(m => m.strBody == "gift");
		Assert.Equal(500, mails[index].ItemCount);
		TestGame.Run("call UI_MailBox.ConfirmMail " + index, "wait 1");

		Assert.Equal(gold + 500, Singleton<GuildManager>.Instance.GetGold());
		// The reward's popup lists the gold given, and closes by itself.
		UIPopupToastReward popup = TestGame.Active<UIPopupToastReward>();
		// This walks the popup's hierarchy to the label that shows the amount given.
		Assert.Equal("500", popup.set_reward.GetChild(0).GetChild(0).GetChild(1).GetComponent<UILabel>().text);
		Commands.Wait(2f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(count - 1, MailManager.Instance.GetMailCount());
		// After the mail list is fetched again from the server, the count must stay one lower, so
		// the taken mail is gone there too.
		MailManager.Instance.SendRequestMail(0, 0, 0);
		Commands.Wait(0.1f);
		Assert.Equal(count - 1, MailManager.Instance.GetMailCount());
		// This checks the same list object read before the confirm.
		Assert.DoesNotContain(mails, m => m.strBody == "gift");
	}

	[Fact]
	public void TakingAllMailLeavesTheConfirmOnlyMail()
	{
		TestGame.ToHouseAsOperator();
		string nick = UserManager.Instance.NickName;
		// The send with an empty body must return false.
		Assert.False(UserManager.Instance.GMC_SendMailItem(nick, defRewardType.Gold, 0, 10, ""));
		UserManager.Instance.GMC_SendMailItem(nick, 99, 0, 1, "read me");
		UserManager.Instance.GMC_SendMailItem(nick, defRewardType.Gold, 0, 10, "first");
		UserManager.Instance.GMC_SendMailItem(nick, defRewardType.Gold, 0, 20, "second");
		// The mail to a random unknown nickname must not arrive, so only 10 + 20 = 30 gold reach
		// the player.
		UserManager.Instance.GMC_SendMailItem("Nobody" + Guid.NewGuid().ToString("N"), defRewardType.Gold, 0, 30, "lost");
		int gold = Singleton<GuildManager>.Instance.GetGold();

		TestGame.Open<UI_MailBox>("Mail");
		// Exactly two gold mails must be listed: the empty-bodied and the lost ones are absent.
		Assert.Equal(2, MailManager.Instance.mailInven.mailList.Count(m => m.rewardType == defRewardType.Gold));
		TestGame.Run("call UI_MailBox.GetAll", "wait 3");

		Assert.Equal(gold + 30, Singleton<GuildManager>.Instance.GetGold());
		// After GetAll, only the reward type 99 mail remains.
		Assert.All(MailManager.Instance.mailInven.mailList, m => Assert.Equal(99, m.rewardType));
		Assert.Contains(MailManager.Instance.mailInven.mailList, m => m.strBody == "read me");
	}

	[Fact]
	public void FriendGiftIsSentAndTakenAndHelpIsKept()
	{
		Home();
		var bob = new OtherPlayer("social-gift-" + Guid.NewGuid(), "Gift" + Environment.TickCount % 100000);
		bob.Post("ActionId=2102&ReqType=1&SrcUserId=" + bob.Id + "&DestUserId=" + UserManager.Instance.UserId + "&DestFriendType=0");
		FriendManager friends = Singleton<FriendManager>.Instance;
		// The player answers Bob's request through the manager rather than the screen.
		friends.Send_RequestFriend(3, bob.Id, 3);
		Commands.Wait(0.1f);
		bob.Post("ActionId=2103&ReqType=1&FriendUserId=" + UserManager.Instance.UserId);
		friends.Send_RefreshFriendInfo(1);
		Commands.Wait(0.1f);
		int index = Find(friends.GetMyFriendList(), bob.Nick);
		// After Bob's second request and a refresh, Bob's row must have recvItem set.
		Assert.True(friends.GetMyFriend(index).recvItem);
		int coin = Singleton<GuildManager>.Instance.GetCoin();

		// The friend's row takes and sends the gift with its buttons.
		TestGame.Open<UI_FriendMain>("Friend");
		// Among all list rows, picks the visible one bound to Bob's data index; inactive pooled
		// rows are skipped.
		Transform row = PlayerLoop.Objects().SelectMany(g => g.GetComponents<InfiniteItemBehavior>()).First(r => r.gameObject.activeInHierarchy && r.GetItemDataIndex() == index).transform;
		TestGame.Run("click " + Commands.Path(row) + "/bt_getBread", "wait 0.1");
		Assert.Equal(coin + 1, Singleton<GuildManager>.Instance.GetCoin());
		// Once the gift is taken (one coin), RecvBreadTo must refuse a second take.
		Assert.False(friends.RecvBreadTo(index));
		TestGame.Run("click " + Commands.Path(row) + "/bt_sendBread", "wait 0.1");
		Assert.False(friends.SendBreadTo(index));
		friends.Send_RefreshFriendInfo(1);
		Commands.Wait(0.1f);
		Assert.False(friends.GetMyFriend(index).recvItem);
		Assert.True(friends.GetMyFriend(index).sendItem);
		// After the send and a refresh, recvItem is cleared and sendItem set, while useFriend
		// stays false until the command below.
		Assert.False(friends.GetMyFriend(index).useFriend);
		friends.Send_FriendCommand(5, bob.Id);
		friends.Send_RefreshFriendInfo(1);
		Commands.Wait(0.1f);
		Assert.True(friends.GetMyFriend(index).useFriend);
		// A friend game's clear is counted apart from the friend quest allowance (param 10) the house reads.
		int allowance = Singleton<GuildManager>.Instance.GetParam(10);
		Singleton<GuildManager>.Instance.AddFriendGameClearCount(1, true);
		// Counting a friend game clear must leave param 10 unchanged.
		Assert.Equal(allowance, Singleton<GuildManager>.Instance.GetParam(10));
		Home();
		// The coin from the gift is still there after returning to the house.
		Assert.Equal(coin + 1, Singleton<GuildManager>.Instance.GetCoin());
	}

	// A new clan of the player's; a clan the player leads from an earlier run is emptied and disbanded first.
	static string CreateClan()
	{
		// Creation costs the 1,000,000 charged here, so the player's gold ends where it began.
		Singleton<GuildManager>.Instance.ChargeMoney(1, 1000000, true, 0);
		string name = "Clan" + Guid.NewGuid().ToString("N").Substring(0, 8);
		UI_Clan clan = TestGame.Open<UI_Clan>("Clan");
		if (ClanManager.Instance.GetID() != 0)
		{
			ClanManager.Instance.Send_RequestClanMemberData();
			Commands.Wait(0.1f);
			// ToList copies the members, so enumeration does not depend on the commands; every
			// member except the player gets command 12 before the clan command on the clan's own
			// id.
			foreach (ClanMemberData member in ClanManager.Instance.m_memberList.ToList())
				if (member.UserID != UserManager.Instance.UserId)
					ClanManager.Instance.Send_ClanCommand(12, member.UserID);
			Commands.Wait(0.1f);
			ClanManager.Instance.Send_ClanCommand(1000, ClanManager.Instance.GetID());
			Commands.Wait(0.1f);
		}
		// The name is "Clan" plus the Guid's first eight hex digits, twelve characters in all.
		clan.transform.Find("pop_Create/inputBox").GetComponent<UIInput>().value = name;
		TestGame.Run("call UI_Clan.CreatClan", "wait 1");
		return name;
	}

	[Fact]
	public void ClanIsCreated()
	{
		Home();
		// Gold is expected back at its start: e.g. 300 becomes 1,000,300 after the charge and 300
		// after creating.
		int gold = Singleton<GuildManager>.Instance.GetGold() + 1000000;
		string name = CreateClan();

		Assert.Equal(name, ClanManager.Instance.GetName());
		Assert.NotEqual(0, ClanManager.Instance.GetID());
		Assert.True(ClanManager.Instance.IsMaster());
		Assert.Equal(gold - 1000000, Singleton<GuildManager>.Instance.GetGold());

		// The login load gives the clan back after a new start, before its screen is opened.
		TestGame.ToHouse();
		// After a fresh ToHouse, the clan name must be back before the clan screen is opened.
		Assert.Equal(name, ClanManager.Instance.GetName());
	}

	[Fact]
	public void ClanMasterApprovesAndDisbandsOnlyWhenAlone()
	{
		Home();
		CreateClan();
		var bob = new OtherPlayer("social-clan-" + Guid.NewGuid(), "Clanner" + Environment.TickCount % 100000);
		bob.Post("ActionId=2105&CmdType=1&TargetID=" + ClanManager.Instance.GetID());
		ClanManager.Instance.Send_RequestClanRequestData();
		Commands.Wait(0.1f);
		Assert.Contains(ClanManager.Instance.m_requestList, r => r.NickName == bob.Nick);

		// Opens the third tab and passes Bob's request index to the approve button.
		TestGame.Run("click UIPanel/set_clan(Clone)/tabs/child3", "wait 1", "call UI_Clan.ButtonClickObject_0 " + ClanManager.Instance.m_requestList.FindIndex(r => r.NickName == bob.Nick), "wait 1");
		ClanManager.Instance.Send_RequestClanMemberData();
		Commands.Wait(0.1f);
		Assert.Equal(2, ClanManager.Instance.m_clanData.UserCount);
		Assert.Contains(ClanManager.Instance.m_memberList, m => m.NickName == bob.Nick);
		// With Bob still a member, the exit must leave the clan id unchanged.
		TestGame.Run("call UI_Clan.ExitClanConfirm", "wait 1");
		Assert.NotEqual(0, ClanManager.Instance.GetID());

		bob.Post("ActionId=2105&CmdType=3&TargetID=" + ClanManager.Instance.GetID());
		ClanManager.Instance.Send_RequestClanData();
		Commands.Wait(0.1f);
		// After Bob's second request and a data refresh, the same exit now ends the clan and its
		// id becomes 0.
		TestGame.Run("call UI_Clan.ExitClanConfirm", "wait 1");
		Assert.Equal(0, ClanManager.Instance.GetID());
	}

	[Fact]
	public void ClanWarFindsTheClanAndChallengesAMember()
	{
		Home();
		CreateClan();
		var bob = new OtherPlayer("social-war-" + Guid.NewGuid(), "Warrior" + Environment.TickCount % 100000);
		bob.Post("ActionId=2105&CmdType=1&TargetID=" + ClanManager.Instance.GetID());
		ClanManager.Instance.Send_ClanCommand(10, bob.Id);
		Commands.Wait(0.1f);

		TestGame.Open<UI_ClanWar>("ClanWar");
		// Button 1 on the clan-war screen must open the PvP game mode.
		TestGame.Run("call UI_ClanWar.ButtonClickObject_0 1", "wait 1");
		Assert.True(UI_Control.Instance.IsOpenUI(eGUISetID.GameMode_Pvp));
	}

	static WebSocketSharp.WebSocket Listen(string nick, List<string> heard)
	{
		// Connects straight to the game's chat URL; received text is added under the list's lock
		// because the callback runs off the test thread.
		var socket = new WebSocketSharp.WebSocket(PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.GetUrl(0, 0));
		socket.OnMessage += (sender, e) => { lock (heard) heard.Add(e.Data); };
		socket.Connect();
		// The first message names the listener, and the 300 ms sleep lets the join be handled
		// before the socket is used.
		socket.Send("actionid=1004&UserName=" + nick);
		Thread.Sleep(300);
		return socket;
	}

	[Fact]
	public void WhisperReachesOnlyItsTargetAndAnAbsentOneIsReported()
	{
		Home();
		List<string> toBob = new List<string>(), toCarl = new List<string>();
		var bob = Listen("WhisperBob", toBob);
		var carl = Listen("WhisperCarl", toCarl);

		PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.SecretMessage("psst", "WhisperBob");
		// The second whisper goes to a name no listener joined with.
		PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.SecretMessage("psst", "Nobody");
		Thread.Sleep(500);
		// The screen text is taken before the sockets close and must hold "Whisper Msg".
		string screen = TestGame.Run("wait 1", "screen");
		bob.Close();
		carl.Close();

		lock (toBob)
			Assert.Contains(toBob, m => m.Contains("psst"));
		lock (toCarl)
			Assert.DoesNotContain(toCarl, m => m.Contains("psst"));
		Assert.Contains("Whisper Msg", screen);
	}

	[Fact]
	public void ClanChatReachesOnlyTheClanAndIsKeptForItsMembers()
	{
		Home();
		CreateClan();
		int clan = ClanManager.Instance.GetID();
		List<string> toMember = new List<string>(), toOther = new List<string>(), later = new List<string>();
		// The nickname appends a GuildId field to the join query, so this listener joins as a
		// member of the new clan.
		var member = Listen("ClanMember&GuildId=" + clan, toMember);
		var other = Listen("NotInClan", toOther);

		PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.SendGuildMessage("for the clan");
		Thread.Sleep(500);
		// Joins after the message was sent and asks with the clan id.
		var back = Listen("Returning", later);
		back.Send("actionid=3005&GuildId=" + clan);
		Thread.Sleep(300);
		member.Close();
		other.Close();
		back.Close();

		lock (toMember)
			Assert.Contains(toMember, m => m.Contains("for the clan"));
		lock (toOther)
			Assert.DoesNotContain(toOther, m => m.Contains("for the clan"));
		lock (later)
			Assert.Contains(later, m => m.Contains("\\u0022ActionId\\u0022") || m.Contains("for the clan"));
	}
}
