// Stands in for the Unity engine: Application (scene loading through PlayerLoop, paths, quit).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English, Indonesian, Japanese, Korean, Unknown }

	public class Application
	{
		// Set by Quit; the host stops its loop when it sees it.
		public static bool quitRequested;

		public static int targetFrameRate = -1;

		public static string loadedLevelName { get { return PlayerLoop.s_level; } }

		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.LoadLevelAsync(levelName); }

		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
				case "en": return SystemLanguage.English;
				case "id": return SystemLanguage.Indonesian;
				case "ja": return SystemLanguage.Japanese;
				case "ko": return SystemLanguage.Korean;
				}
				return SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// Only logs the address here; Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			foreach (GameObject g in PlayerLoop.Objects())
				PlayerLoop.Send(g, "OnApplicationQuit", null);
		}
	}
}
