using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// Runs the game as the start does: the server stand-in on a free loopback port, the host's scene
// table and typed commands, with the player's settings in a file of its own.
public static class TestGame
{
	static WebSocketSharp.Server.HttpServer server;

	static string Here([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(file);
	}

	public static void Start()
	{
		if (server == null)
		{
			System.Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.GetFullPath(Path.Combine(Here(), "../../src/Resources")));
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			server = Program.Start(port);
			string url = "http://127.0.0.1:" + port;
			System.Environment.SetEnvironmentVariable("GAME_SERVER", url);
			System.Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + port + ".json"));
			Net.ServerUrl = url;
			GameScenes.Register();
		}
	}

	// Runs typed commands of the start and gives back what they printed.
	public static string Run(params string[] lines)
	{
		Start();
		var output = new StringWriter();
		var commands = new Commands(output);
		foreach (string line in lines)
			commands.Run(line);
		return output.ToString();
	}

	// The first active script of a type, as the start's "call" finds it.
	// Opens a screen of the house through its menu handler, and gives its script.
	public static T Open<T>(string screen) where T : MonoBehaviour
	{
		Run("call UI_House.UIOn_" + screen, "wait 1");
		return Active<T>();
	}

	public static T Active<T>() where T : MonoBehaviour
	{
		return PlayerLoop.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).OfType<T>().FirstOrDefault();
	}

	// Logs out and opens the game again at its logo, once a loading screen under way has ended (else the
	// game keeps loading the scene it was going to), as a player waits for it before leaving.
	public static void Restart()
	{
		Start();
		EndLoading();
		GameManager.Instance.LogOutDontMoveScene();
		Application.LoadLevel("CI");
	}

	// Brings the game to the house as an operator: the setting names the player's account, and the
	// game is started again for its login to give the operator's GM level.
	public static void ToHouseAsOperator()
	{
		ToHouse();
		System.Environment.SetEnvironmentVariable("GAME_OPERATORS", PlayerPrefs.GetString("s_AccountId"));
		ToHouse();
	}

	static void EndLoading()
	{
		Time.timeScale = 1;
		var loading = typeof(GameManager).GetField("loadSceneOn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		for (int i = 0; i < 120 && (bool)loading.GetValue(GameManager.Instance); i++)
			Commands.Wait(0.5f);
	}

	// The tutorial's hint points at a knight's ultimate: the player taps that knight's portrait.
	public static void TapUltimateHint()
	{
		UI_ingame stage = Active<UI_ingame>();
		Transform portrait = stage != null && stage.mark_finger != null && stage.mark_finger.gameObject.activeInHierarchy ? stage.mark_finger.parent.parent : null;
		if (portrait != null && portrait.GetComponent<UIButton>() != null)
			portrait.gameObject.SendMessage("OnClick");
	}

	// Brings the game, from any state, to the house as a logged-in guest, as a player does: log out,
	// logo, login screen (push question, guest button, nickname), then for a new guest the story and the
	// tutorial stage, where the player uses the ultimates its hint points at, and whose end moves to the house.
	public static void ToHouse()
	{
		Restart();
		bool named = false, skipped = false;
		for (float t = 0; t < 600 && Application.loadedLevelName != "House"; t += 0.5f)
		{
			Commands.Wait(0.5f);
			UI_LogIn login = Active<UI_LogIn>();
			if (Application.loadedLevelName == "LogIn" && login != null)
			{
				UIPopupYesNo popup = Active<UIPopupYesNo>();
				if (popup != null)
					popup.ClickedYes();
				else if (TalvoLio.UserManager.Instance.IsLogined() && string.IsNullOrEmpty(TalvoLio.UserManager.Instance.NickName))
				{
					if (!named)
					{
						login.nickname.value = "T" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
						login.SetNickName();
						named = true;
					}
				}
				else if (login.loginbox.GetChild(0).gameObject.activeSelf && !login.loginbox.GetChild(1).gameObject.activeSelf)
					login.GuestBtnClick();
			}
			else if (Application.loadedLevelName == "Intro" && !skipped && Active<UI_Intro>() != null)
			{
				Active<UI_Intro>().Skip();
				skipped = true;
			}
			else if (Application.loadedLevelName == "Stage")
				TapUltimateHint();
		}
		Commands.Wait(2f);
		// A story shown on entering the house closes the screens opened meanwhile: the player waits for its end.
		for (int i = 0; i < 60 && Active<Cha_Control_House>() != null && Active<Cha_Control_House>().IsStoryOn(); i++)
			Commands.Wait(1f);
	}
}
