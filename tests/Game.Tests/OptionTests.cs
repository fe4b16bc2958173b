/*
 * Exercises the house's option screen and the screens reached beside it: volumes, language,
 * logout, push notices, account linking, the staff cheat and master screens, screenshots, quitting
 * and guild or clan flags. Most steps run through TestGame.Run command strings (call, click, type,
 * wait, screen), with the screen text checked for localisation keys. Several tests re-enter the
 * house to prove a setting or reward persisted. Those that touch process-wide state (language,
 * working directory, quit flag) put it back in finally blocks.
 */
using System.Linq;
using EvvafenStd;
using TalvoLio;
using UnityEngine;
using Xunit;

public class OptionTests
{
	static UI_Option OpenOptions()
	{
		// Opens the option screen from the house and returns its component after a one-second
		// wait.
		TestGame.Run("call UI_House.UIOn_Option", "wait 1");
		return TestGame.Active<UI_Option>();
	}

	[Fact]
	public void VolumesSetInOptionsAreSavedAndReadBack()
	{
		TestGame.ToHouse();
		UI_Option option = OpenOptions();
		// The trailing number sets each slider: music 0.8, effects 0.3.
		TestGame.Run("click UIPanel/set_option(Clone)/bgm/Slider 0.8", "click UIPanel/set_option(Clone)/sfx/Slider 0.3");
		Assert.Equal(0.8f, GameObject.Find("BGM").GetComponent<AudioSource>().volume);

		// Reloading the house must restore the music volume from saved settings.
		TestGame.Run("call GameManager.MoveScene House", "wait 5");
		Assert.Equal(0.8f, GameObject.Find("BGM").GetComponent<AudioSource>().volume);
		// The effects volume is read from Crypto prefs with 0.5 as the fallback, so 0.3 shows it
		// was saved.
		Assert.Equal(0.3f, Crypto.GetPrefsFloat("volume_sfx", 0.5f));
		option = OpenOptions();
		Assert.Equal(0.8f, option.transform.Find("bgm/Slider").GetComponent<UISlider>().value);
		Assert.Equal(0.3f, option.transform.Find("sfx/Slider").GetComponent<UISlider>().value);
	}

	[Fact]
	public void LanguageChosenChangesTheIconAndStays()
	{
		TestGame.ToHouse();
		UI_Option option = OpenOptions();
		TestGame.Run("call UI_Option.ShowLanguageUI");
		// The language is put back in finally so later tests run in the language they started
		// with.
		string before = Localization.language;
		try
		{
			TestGame.Run("click UIPanel/set_option(Clone)/set_popup_language/japanese", "wait 1");
			Assert.Equal("Japanese", Localization.language);
			// Japanese switches the option icon to icon_jp, closes the popup and is saved under
			// Language.
			Assert.Equal("icon_jp", option.transform.Find("language/icon_language").GetComponent<UISprite>().spriteName);
			Assert.False(option.transform.Find("set_popup_language").gameObject.activeSelf);
			Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
		}
		finally
		{
			Localization.language = before;
		}
	}

	[Fact]
	public void LogOutReturnsToTheLoginScreen()
	{
		TestGame.ToHouse();
		OpenOptions();
		// Logging out clears the token and leaves the login screen on show.
		string shown = TestGame.Run("call UI_Option.LogOut", "wait 5", "screen");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.False(UserManager.Instance.HasLoginAuthToken());
		Assert.Contains("UI_LogIn", shown);
	}

	[Fact]
	public void PushToggleTurnsPushesOffAndOn()
	{
		TestGame.ToHouse();
		UI_Option option = OpenOptions();
		Transform toggle = option.transform.Find("set_house/pushAlarm/Toggle");
		Assert.True(toggle.GetComponent<UIToggle>().value);
		// A notice is scheduled first so switching pushes off can be seen to clear it.
		UTNotifications.Manager.Instance.ScheduleNotification(600, "t", "x", 1, null, null);
		TestGame.Run("click UIPanel/set_option(Clone)/set_house/pushAlarm/Toggle", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("pushOn"));
		Assert.Empty(UTNotifications.Manager.Instance.Scheduled);
		// Switching back on stores 1 again.
		TestGame.Run("click UIPanel/set_option(Clone)/set_house/pushAlarm/Toggle", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("pushOn"));
	}

	[Fact]
	public void AccountLinkGivesTheGuestAnAccount()
	{
		TestGame.ToHouse();
		UI_Option option = OpenOptions();
		// The tick-based suffix gives the account id a different value on different runs.
		string id = "linked" + System.DateTime.Now.Ticks % 1000000;
		TestGame.Run("call UI_Option.ShowAccountUI", "call UI_Option.AccountLink_Evvafen");
		option.transform.Find("set_signUp/set_input_id/bg_input").GetComponent<UIInput>().value = id;
		option.transform.Find("set_signUp/set_input_pw/bg_input").GetComponent<UIInput>().value = "secret";
		// The first confirm shows a popup whose text carries the emptyID key; accepting it
		// completes the link.
		Assert.Contains("\"emptyID", TestGame.Run("call UI_Option.AccountLink_Evvafen_Confirm", "wait 3", "screen"));
		Assert.Contains("\"AccountLinkSuccess\"", TestGame.Run("call UIPopupYesNo.ClickedYes", "wait 3", "screen"));
		Assert.Equal((int)LoginMethod.EVVAFEN, UserManager.Instance.AccountType);
		// Logged in to the game server again: requests go with the linked account's session.
		Assert.Equal(PlayerPrefs.GetInt("s_EvvafenId"), NetWriter.UserID);

		OpenOptions();
		TestGame.Run("call UI_Option.ShowAccountUI");
		// The account screen now names the linked id and hides the link options.
		Assert.Equal(string.Format(Localization.Get("Current Account"), id), option.transform.Find("set_popup_account/set_logOut/txt_currentInfo").GetComponent<UILabel>().text);
		Assert.False(option.transform.Find("set_popup_account/set_link").gameObject.activeSelf);
	}

	// A staff account, as the server marks it at login.
	static void ToHouseAsMaster()
	{
		TestGame.ToHouseAsOperator();
	}

	[Fact]
	public void CheatConsoleOfAStaffAccountGivesGold()
	{
		ToHouseAsMaster();
		GameObject root = GameObject.FindWithTag("pack_ui");
		Assert.True(root.transform.Find("bt_cheat").gameObject.activeSelf);
		// If the story is running, the first cheat call only ends it, so the cheat screen is
		// opened again after.
		if (TestGame.Active<Cha_Control_House>().IsStoryOn())
		{
			TestGame.Run("call UI_House.UIOn_Cheat", "wait 1");
			Assert.False(TestGame.Active<Cha_Control_House>().IsStoryOn());
		}
		TestGame.Run("call UI_House.UIOn_Cheat", "wait 1");
		int gold = GuildManager.Instance.GetGold();
		TestGame.Run("call UI_cheat.Cheat_Gold");
		// Cheat_Gold adds 500000.
		Assert.Equal(gold + 500000, GuildManager.Instance.GetGold());
		TestGame.Run("wait 1", "call UI_cheat.Click_NextPage", "wait 1");
		UI_cheat cheat = TestGame.Active<UI_cheat>();
		Assert.True(cheat.transform.Find("Panel/Page2").gameObject.activeSelf);
		Assert.False(cheat.transform.Find("Panel/Page1").gameObject.activeSelf);

		// After a new start: the weapon cheat, which saves the main knight alone, leaves the other knights; the full
		// hearts leave hearts above their cap (the bread of a guild level saved meanwhile may come on top); the full
		// gauge gives back the day's friend quests, one of them spent.
		int knights = KnightManager.Instance.GetCount();
		// Hearts are set to 150 and saved before the cheats, so their count can be compared after
		// a new start.
		GuildManager.Instance.SetHeartCount(defHeartIndex.Stage, 150);
		GuildManager.Instance.SaveGameData(1);
		// A friend quest is spent first so the full gauge's refill to three shows after the
		// reload.
		Singleton<FriendManager>.Instance.Send_FriendCommand(5, 0);
		// Bread of guild level rewards still on its way (an earlier level up's) comes with these replies.
		TestGame.Run("wait 1");
		// Hearts are read after the replies; the count after reload may only be equal or higher.
		int hearts = GuildManager.Instance.GetHeartCount(defHeartIndex.Stage);
		TestGame.Run("call UI_cheat.Cheat_UpgradePlus", "call UI_cheat.Max_Full_Gauge", "wait 1", "call UI_cheat.Cheat_Heart", "wait 1");
		TestGame.ToHouse();
		Assert.Equal(knights, KnightManager.Instance.GetCount());
		Assert.True(GuildManager.Instance.GetHeartCount(defHeartIndex.Stage) >= hearts);
		Assert.Equal(3, GuildManager.Instance.GetParam(10));
	}

	[Fact]
	public void PlayerSeesNoCheatOrMasterButton()
	{
		TestGame.ToHouse();
		// Dropping the GM level and reloading the house hides both staff buttons; bt_master still
		// exists, inactive.
		UserManager.Instance.SetGMLevel((int)GM.GMLv.None);
		TestGame.Run("call GameManager.MoveScene House", "wait 5");
		Assert.False(GameObject.FindWithTag("pack_ui").transform.Find("bt_cheat").gameObject.activeSelf);
		Assert.Contains(PlayerLoop.Objects(), g => g.name == "bt_master" && !g.activeSelf);
	}

	[Fact]
	public void MasterScreenFindsAPlayerByNickname()
	{
		ToHouseAsMaster();
		string nick = UserManager.Instance.NickName;
		TestGame.Run("call UI_House.UIOn_Master", "wait 1");
		UI_Master master = TestGame.Active<UI_Master>();
		Assert.True(master.transform.Find("set_item").gameObject.activeSelf);
		master.input_nick.value = nick;
		TestGame.Run("call UI_Master.Search", "wait 2");
		// The search fills userInfo with this player's id and nickname.
		Assert.Contains("ID : " + UserManager.Instance.UserId, master.userInfo.text);
		Assert.Contains(" : " + nick + "\n", master.userInfo.text);

		// A material's code and count typed in go into the mail the screen supplies.
		string screen = Commands.Path(master.transform), body = "typed" + System.Environment.TickCount;
		TestGame.Run("call UI_Master.OpenRewardType", "click " + screen + "/set_itemType/grid/bt_material", "type " + screen + "/input_itemCode 10005501",
			"type " + screen + "/input_itemCount 3", "type " + screen + "/input_msg " + body, "call UI_Master.Supply", "wait 1", "call UIPopupYesNo.ClickedYes", "wait 3");
		// The supplied mail reaches this player's own mailbox as an item reward with the typed
		// code and count.
		Assert.Contains(MailManager.Instance.mailInven.mailList, m => m.strBody == body && m.rewardType == defRewardType.Item && m.ItemCode == 10005501 && m.ItemCount == 3);
	}

	[Fact]
	public void MasterScreenAsksForATargetBeforeSupplying()
	{
		ToHouseAsMaster();
		TestGame.Run("call UI_House.UIOn_Master", "wait 1");
		// Supplying before any search shows the Search Target message.
		Assert.Contains("\"Search Target\"", TestGame.Run("call UI_Master.Supply", "wait 1", "screen"));
		// With the GM level dropped, a search no longer fills the player info.
		UserManager.Instance.SetGMLevel((int)GM.GMLv.None);
		UI_Master master = TestGame.Active<UI_Master>();
		master.input_nick.value = UserManager.Instance.NickName;
		master.userInfo.text = string.Empty;
		TestGame.Run("call UI_Master.Search", "wait 2");
		Assert.Equal(string.Empty, master.userInfo.text);
	}

	[Fact]
	public void ScreenShotIsSavedAndShown()
	{
		TestGame.ToHouse();
		string file = Application.persistentDataPath + "/ScreenShot/screenshot.png";
		// An earlier screenshot is removed so the check reads the new file.
		if (System.IO.File.Exists(file))
			System.IO.File.Delete(file);
		string cwd = System.IO.Directory.GetCurrentDirectory();
		// The capture runs with the working directory at the temp folder, restored in finally.
		System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetTempPath());
		try
		{
			TestGame.Run("call UI_House.UIOn_ScreenShot", "wait 1");
			string shown = TestGame.Run("call UI_ScreenShot.ScreenShot", "wait 1", "screen");
			Assert.Contains("\"screenshot_success", shown);
		}
		finally
		{
			System.IO.Directory.SetCurrentDirectory(cwd);
		}
		// The saved file must start with the listed eight bytes, and the shot is shown on the
		// screen.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, System.IO.File.ReadAllBytes(file).Take(8));
		UI_ScreenShot screen = TestGame.Active<UI_ScreenShot>();
		Assert.True(screen.img_shot.gameObject.activeSelf);
	}

	[Fact]
	public void QuitAsksFirstThenQuits()
	{
		TestGame.ToHouse();
		OpenOptions();
		TestGame.Run("call UI_Option.Quit", "wait 1");
		// Quit from options only opens the quit screen; no quit is requested yet.
		Assert.False(Application.quitRequested);
		UI_Quit quit = TestGame.Active<UI_Quit>();
		// After SetDisable, GameManager.ApplicationQuit leaves the quit screen active.
		TestGame.Run("call UI_Quit.SetDisable", "call GameManager.ApplicationQuit", "wait 1");
		Assert.True(quit.gameObject.activeSelf);
		try
		{
			TestGame.Run("call UI_Quit.Quit");
			Assert.True(Application.quitRequested);
		}
		finally
		{
			// The next test goes on in this process as a new start of the game would.
			Application.quitRequested = false;
			GameManager.Instance.ConsoleTextList = new BetterList<string>();
			GameManager.Instance.ConsoleTextClanChatList = new BetterList<string>();
		}
	}

	static UI_flagList OpenFlags()
	{
		// Opens the guild screen first, since the flag list is reached from it.
		TestGame.Run("call UI_House.UIOn_Guild", "wait 1", "call UI_GuildLevelReward.UIOn_Flag", "wait 1");
		return TestGame.Active<UI_flagList>();
	}

	[Fact]
	public void FlagChosenBecomesTheGuildFlag()
	{
		TestGame.ToHouse();
		UI_flagList flags = OpenFlags();
		// Unlocking flag 0 pays one gem when bit 0 of the flag mask is still clear: with 40 gems
		// and the bit clear, 41 are expected; if already unlocked, 40.
		int gems = GuildManager.Instance.GetCash() + ((GuildManager.Instance.GetGuildFlag() & 1) == 0 ? 1 : 0);
		flags.transform.GetChild(0).GetChild(0).gameObject.SendMessage("OnClick");
		// The unlock's reward stands after the game is opened again, though the guild was saved before its reply.
		TestGame.Run("wait 1");
		TestGame.ToHouse();
		Assert.Equal(gems, GuildManager.Instance.GetCash());
		OpenFlags().transform.GetChild(0).GetChild(0).gameObject.SendMessage("OnClick");
		// Choosing flag 0 again sets it as the icon without paying a second time.
		TestGame.Run("call UI_flagList.ChangeFlag", "wait 1");
		Assert.Equal(0, GuildManager.Instance.GetIconIndex());
		Assert.Equal(1L, GuildManager.Instance.GetGuildFlag() & 1);
		Assert.Equal(gems, GuildManager.Instance.GetCash());
		Assert.Equal("guild_flag0", TestGame.Active<UI_GuildLevelReward>().transform.Find("bt_flag/flag").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void FlagStaysLockedUntilItsConditionIsMet()
	{
		TestGame.ToHouse();
		UI_flagList flags = OpenFlags();
		long mask = GuildManager.Instance.GetGuildFlag();
		// Flag 6 is locked: its icon is tinted black at 0.2 alpha, a tap leaves the mask
		// unchanged, and the info panel shows the reward, not the select button.
		Transform flag = flags.transform.GetChild(0).GetChild(6);
		Assert.Equal(new Color(0, 0, 0, 0.2f), flag.GetChild(0).GetComponent<UISprite>().color);
		flag.gameObject.SendMessage("OnClick");
		Commands.Wait(1f);
		Assert.Equal(mask, GuildManager.Instance.GetGuildFlag());
		Assert.True(flags.transform.Find("set_info/reward").gameObject.activeSelf);
		Assert.False(flags.transform.Find("set_info/select").gameObject.activeSelf);
	}

	[Fact]
	public void ClanFlagChosenGoesOnTheNewClan()
	{
		TestGame.ToHouse();
		TestGame.Run("call UI_House.UIOn_Clan", "wait 2", "call UI_Clan.OpenCreatClan", "call UI_Clan.OpenFlag", "wait 1");
		UI_flagListClan flags = TestGame.Active<UI_flagListClan>();
		// Choosing flag 7 and confirming sets the create popup's flag sprite and closes the flag
		// list.
		flags.transform.GetChild(0).GetChild(7).gameObject.SendMessage("OnClick");
		TestGame.Run("call UI_flagListClan.ChangeFlag", "wait 1");
		Assert.Equal("guild_flag7", TestGame.Active<UI_Clan>().transform.Find("pop_Create/bt_flag/flag").GetComponent<UISprite>().spriteName);
		Assert.False(UI_Control.Instance.IsOpenUI(eGUISetID.FlagClan));
	}
}
