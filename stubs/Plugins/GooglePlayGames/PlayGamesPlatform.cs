// Stands in for the Google Play Games plug-in: no sign-in service is reached, so sign-in always
// refuses and nothing is reported.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public string id { get { return string.Empty; } }
		public string userName { get { return string.Empty; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}

		public void SignOut()
		{
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}

		public void ShowAchievementsUI()
		{
		}
	}
}
