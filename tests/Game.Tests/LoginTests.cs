/*
 * Walks the login scene's paths and the pieces under them: guest entry, account sign-up and login,
 * offline play, account linking, social sign-in, tutorial progress and the network head parser.
 * StartPage restarts the game onto the login start page, optionally after wiping PlayerPrefs, and
 * LogIn types credentials and answers the sign-up prompt. Most tests chain these with waits for
 * server replies. The tests that change guild param 11 put back the value read at their start.
 */
using PrinoNia;
using TalvoLio;
using UnityEngine;
using Xunit;

public class LoginTests
{
	// The login screen's start page, logged out; newDevice also forgets everything the game saved.
	static UI_LogIn StartPage(bool newDevice = false)
	{
		TestGame.Start();
		// Prefs are deleted before the restart so the restart begins from an empty device.
		if (newDevice)
			PlayerPrefs.DeleteAll();
		TestGame.Restart();
		Commands.Wait(4f);
		UIPopupYesNo push = TestGame.Active<UIPopupYesNo>();
		// A yes/no popup may appear on start; it is accepted before the login screen is read.
		if (push != null)
			push.ClickedYes();
		Commands.Wait(1f);
		return TestGame.Active<UI_LogIn>();
	}

	static bool OnStartPage(UI_LogIn login)
	{
		// The start page is showing when the first login box child is active and the second is
		// not.
		return login.loginbox.GetChild(0).gameObject.activeSelf && !login.loginbox.GetChild(1).gameObject.activeSelf;
	}

	static string NewName()
	{
		// Guid "N" format is 32 hex digits, so this makes a ten-character name, between the
		// rejected lengths of five and 41 checked below.
		return "n" + System.Guid.NewGuid().ToString("N").Substring(0, 9);
	}

	// Types an account and logs in; a new one is signed up when the game asks.
	static void LogIn(UI_LogIn login, string id, string pw, bool signUp)
	{
		login.id.value = id;
		login.pw.value = pw;
		login.LogInClick();
		Commands.Wait(1f);
		// Only a new account gets the sign-up question; answering yes creates it.
		if (signUp)
		{
			TestGame.Active<UIPopupYesNo>().ClickedYes();
			Commands.Wait(1f);
		}
	}

	[Fact]
	public void GuestReachesHouseNewAndReturning()
	{
		TestGame.ToHouse();
		Assert.Equal("House", Application.loadedLevelName);
		Assert.True(UserManager.Instance.IsLogined());
		Assert.True(SceneManager.Instance.IsLoadData());
		// A second entry still lands in the house as a device account.
		TestGame.ToHouse();
		Assert.Equal("House", Application.loadedLevelName);
		Assert.Equal((int)CommonValue.eAccountType.DEVICE, UserManager.Instance.AccountType);
	}

	[Fact]
	public void TutorialStepsAndReturningPlayerByToken()
	{
		TestGame.ToHouse();
		// Param 11 holds the completed tutorial steps as bits; its value is kept to restore at the
		// end.
		int done = GuildManager.Instance.GetParam(11);
		GuildManager.Instance.SetParam(11, 0, 1);
		// With no bit set, CheckTutorial gives 0 and no tutorial step is pending (-1).
		Assert.Equal(0, GameManager.Instance.CheckTutorial());
		Assert.Equal(0, GameManager.Instance.GetStoryIndex());
		Assert.Equal(-1, GameManager.Instance.GetTutorialIndex());
		// Bits 0 and 2 set leave bit 1 as the lowest clear one, which both calls report;
		// completing it sets bit 1, giving 0b111, and the next clear bit is 3.
		GuildManager.Instance.SetParam(11, 0b101, 0);
		Assert.Equal(1, GameManager.Instance.CheckTutorial());
		Assert.Equal(1, GameManager.Instance.GetTutorialIndex());
		GameManager.Instance.CompleteTutorialIndex();
		Assert.Equal(0b111, GuildManager.Instance.GetParam(11));
		Assert.Equal(3, GameManager.Instance.CheckTutorial());

		GuildManager.Instance.SetParam(11, 0, 1);
		GameManager.Instance.CheckTutorial();
		GameManager.Instance.CompleteTutorialIndex();
		string nick = UserManager.Instance.NickName;
		// Loading the CI scene restarts the game: the saved token brings the same player back to
		// the house with story step 1 current.
		Application.LoadLevel("CI");
		Commands.Wait(10f);
		Assert.Equal("House", Application.loadedLevelName);
		Assert.Equal(nick, UserManager.Instance.NickName);
		Assert.Equal(1, GameManager.Instance.GetStoryIndex());
		GuildManager.Instance.SetParam(11, done, 1);
	}

	[Fact]
	public void HouseTellsStoryOfNextStep()
	{
		TestGame.ToHouse();
		int done = GuildManager.Instance.GetParam(11);
		// Only bit 0 set, so the house shows the story of step 1 on entry.
		GuildManager.Instance.SetParam(11, 1, 1);
		Application.LoadLevel("CI");
		for (int i = 0; i < 30 && Application.loadedLevelName != "House"; i++)
			Commands.Wait(0.5f);
		Commands.Wait(1f);
		Cha_Control_House cha = TestGame.Active<Cha_Control_House>();
		Assert.True(cha.GetStory());
		Assert.Equal("story1_0", cha.cinematic.bg_black.Find("txt_story").GetComponent<UILabel>().text);
		Commands.Wait(25f);
		Assert.False(cha.GetStory());
		GuildManager.Instance.SetParam(11, done, 1);
	}

	[Fact]
	public void HeadFormaterTakesOnlyWholePackets()
	{
		var body = new System.IO.MemoryStream();
		var w = new System.IO.BinaryWriter(body);
		w.Write(0); w.Write(5); w.Write(7); w.Write(2); w.Write((byte)'o'); w.Write((byte)'k'); w.Write(2002); w.Write(0); w.Write(42);
		byte[] packet = body.ToArray();
		// The first int is overwritten with the packet's total length, 30 bytes (seven ints and
		// two characters).
		System.BitConverter.GetBytes(packet.Length).CopyTo(packet, 0);
		IHeadFormater formater = Net.Instance.HeadFormater;
		Assert.True(formater.TryParse(packet, out PackageHead head, out byte[] rest));
		// The head reads status, message id, a length-prefixed description and the action id; the
		// 0 after the action id is taken into the head too, since only the bytes of 42 are left
		// over.
		Assert.Equal((5, 7, "ok", 2002), (head.StatusCode, head.MsgId, head.Description, head.ActionId));
		Assert.Equal(System.BitConverter.GetBytes(42), rest);
		// A length one above or below the real 30 is refused, so only a whole packet parses.
		System.BitConverter.GetBytes(packet.Length + 1).CopyTo(packet, 0);
		Assert.False(formater.TryParse(packet, out head, out rest));
		System.BitConverter.GetBytes(packet.Length - 1).CopyTo(packet, 0);
		Assert.False(formater.TryParse(packet, out head, out rest));
	}

	[Fact]
	public void StaleTokenReachesHiNetErrorAndShowsStartPage()
	{
		TestGame.ToHouse();
		// With a stale token saved, the restart ends on the LogIn scene with the token cleared and
		// the start page shown.
		UserManager.Instance.SetLoginAuthToken("stale", true);
		Application.LoadLevel("CI");
		Commands.Wait(5f);
		UI_LogIn login = TestGame.Active<UI_LogIn>();
		Assert.Equal("LogIn", Application.loadedLevelName);
		Assert.False(UserManager.Instance.HasLoginAuthToken());
		Assert.True(OnStartPage(login));
	}

	[Fact]
	public void NewAccountSignsUpNamesItselfAndSeesStory()
	{
		TestGame.ToHouse();
		string taken = UserManager.Instance.NickName, id = NewName();
		UI_LogIn login = StartPage();
		LogIn(login, id, "1234", true);
		Assert.True(UserManager.Instance.IsLogined());
		Assert.Equal((int)eAccountType.Normal, UserManager.Instance.AccountType);
		// A one-letter nickname is refused with error 20001 on screen.
		login.nickname.value = "x";
		login.SetNickName();
		Assert.Contains("errorCode_20001", TestGame.Run("screen"));
		// The guest's nickname is already taken, so the name stays empty and the scene stays on
		// LogIn.
		login.nickname.value = taken;
		login.SetNickName();
		Commands.Wait(1f);
		Assert.Equal("", UserManager.Instance.NickName);
		Assert.Equal("LogIn", Application.loadedLevelName);
		login.nickname.value = NewName();
		login.SetNickName();
		Commands.Wait(4f);
		Assert.Equal("Intro", Application.loadedLevelName);
		UILabel story = GameObject.Find("UI_Intro/bg_black/txt_story").GetComponent<UILabel>();
		Assert.Equal("story0_0", story.text);
		Commands.Wait(2.5f);
		Assert.Equal("story0_1", story.text);
		Commands.Wait(6f);
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.Equal((int)GAMEMODE.TUTORIAL, StageManager.Instance.m_gameMode);
		// The boss stands until the player has used the ultimates the hint points at; then the stage ends in the house.
		Commands.Wait(15f);
		Assert.Equal("Stage", Application.loadedLevelName);
		// Taps the hint every half second for up to 60 seconds until the house loads.
		for (int i = 0; i < 120 && Application.loadedLevelName != "House"; i++)
		{
			TestGame.TapUltimateHint();
			Commands.Wait(0.5f);
		}
		Assert.Equal("House", Application.loadedLevelName);
		// The new account's first login was the day's first: its friend quests are there at the next login.
		LogIn(StartPage(), id, "1234", false);
		for (int i = 0; i < 60 && Application.loadedLevelName != "House"; i++)
			Commands.Wait(0.5f);
		Assert.Equal(3, GuildManager.Instance.GetParam(10));
	}

	[Fact]
	public void AccountLoginChecksLengthsThenPassword()
	{
		string id = NewName();
		UI_LogIn login = StartPage();
		LogIn(login, id, "1234", true);
		login.nickname.value = NewName();
		login.SetNickName();
		Commands.Wait(4f);

		login = StartPage();
		// Ids of 5 and 41 characters give errorMsg_901; passwords of 3 and 33 characters give
		// errorMsg_902; none log in.
		foreach (var (badId, badPw, msg) in new[] { ("abcde", "1234", "errorMsg_901"), (new string('a', 41), "1234", "errorMsg_901"), (id, "123", "errorMsg_902"), (id, new string('p', 33), "errorMsg_902") })
		{
			LogIn(login, badId, badPw, false);
			Assert.Contains(msg, TestGame.Run("screen"));
			Assert.False(UserManager.Instance.IsLogined());
		}
		// EvvafenLogin refuses the five-character account name for either account type.
		UserManager.Instance.SetAccountName("abcde");
		Assert.False(NetManager.Instance.EvvafenLogin(eAccountType.Normal));
		Assert.False(NetManager.Instance.EvvafenLogin(eAccountType.Guest));

		// A wrong password leaves the player logged out on the start page.
		LogIn(login, id, "9999", false);
		Assert.False(UserManager.Instance.IsLogined());
		Assert.True(OnStartPage(login));

		LogIn(login, id, "1234", false);
		Commands.Wait(4f);
		Assert.True(UserManager.Instance.IsLogined());
		Assert.Equal(id, UserManager.Instance.AccountName);
		Assert.NotEqual("LogIn", Application.loadedLevelName);
		// The password is not kept in the device's settings.
		Assert.NotEqual("1234", PlayerPrefs.GetString("save_AccountPw"));
	}

	[Fact]
	public void OfflineLoginMakesLocalUserAskingForName()
	{
		UI_LogIn login = StartPage(true);
		login.OfflineBtnClick();
		Commands.Wait(1f);
		Assert.True(UserManager.Instance.IsLogined());
		Assert.Equal((int)CommonValue.eAccountType.OFFLINE, UserManager.Instance.AccountType);
		// The offline user has id 0, no nickname and no token.
		Assert.Equal(0, UserManager.Instance.UserId);
		Assert.Equal("", UserManager.Instance.NickName);
		Assert.False(UserManager.Instance.HasLoginAuthToken());
	}

	[Fact]
	public void AccountLinkMovesGuestToNewAccount()
	{
		TestGame.ToHouse();
		string nick = UserManager.Instance.NickName, id = NewName();
		UserManager.Instance.SetAccountName(id);
		UserManager.Instance.SetPassword("1234");
		// The account to link is set on the user before the registration request is sent.
		UserManager.Instance.m_AccountLink = (int)LoginMethod.EVVAFEN;
		TNetPacket<NetLogin>.Instance.AccountRegistAuth((int)LoginMethod.EVVAFEN, (int)LoginState.ACCOUNT_EMAIL, id, "1234");
		Commands.Wait(1f);
		TestGame.Active<UIPopupYesNo>().ClickedYes();
		Commands.Wait(1f);
		Assert.Contains("AccountLinkSuccess", TestGame.Run("screen"));
		Assert.Equal(id, UserManager.Instance.AccountName);
		Assert.Equal((int)eAccountType.Normal, UserManager.Instance.AccountType);

		UI_LogIn login = StartPage(true);
		// Logging into the linked account on a wiped device brings back the guest's nickname.
		LogIn(login, id, "1234", false);
		Commands.Wait(4f);
		Assert.True(UserManager.Instance.IsLogined());
		Assert.Equal(nick, UserManager.Instance.NickName);
	}

	[Fact]
	public void ReinstalledGuestGetsSavedDataBack()
	{
		TestGame.ToHouse();
		// The raised gold must come back after the prefs are wiped, so it can only come from the
		// server.
		GuildManager.Instance.SetGold(GuildManager.Instance.GetGold() + 123, 1);
		int gold = GuildManager.Instance.GetGold();
		PlayerPrefs.DeleteAll();
		TestGame.ToHouse();
		Assert.Equal("House", Application.loadedLevelName);
		Assert.Equal(gold, GuildManager.Instance.GetGold());
	}

	[Fact]
	public void GameCenterSignInIsRefused()
	{
		UI_LogIn login = StartPage();
		login.SocialSignIn();
		Commands.Wait(1f);
		// Social sign-in is refused with error 20013 both on the login screen and from the house,
		// where the account stays a device account.
		Assert.Contains("errorCode_20013", TestGame.Run("screen"));
		Assert.False(UserManager.Instance.IsLogined());
		Assert.True(OnStartPage(login));

		TestGame.ToHouse();
		GameCenterManager.GetObject().SocialSignIn(true);
		Commands.Wait(1f);
		Assert.Contains("errorCode_20013", TestGame.Run("screen"));
		Assert.Equal((int)CommonValue.eAccountType.DEVICE, UserManager.Instance.AccountType);
	}
}
