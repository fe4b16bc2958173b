/*
 * Wraps Google Play Games sign-in, achievement progress and leaderboard scores behind Unity's
 * Social API. Build must run before sign-in because it initialises and activates the Play Games
 * platform. SocialSignIn starts authentication, and HandleAuthenticated stores the outcome in
 * bSigned; when the sign-in came from the login flow, it also reports the result to the UI_LogIn
 * and UI_House objects if they exist. The report and show methods do nothing until bSigned is
 * true.
 */
using System;
using System.Threading;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	private void Start()
	{
		this.bSigned = false;
		// The fixed name "GameCenter" is what lets GetObject find this component with
		// GameObject.Find.
		base.gameObject.name = "GameCenter";
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public static GameCenterManager GetObject()
	{
		GameObject gameObject = GameObject.Find("GameCenter");
		if (gameObject != null)
		{
			return gameObject.GetComponent<GameCenterManager>();
		}
		return null;
	}

	public string Email()
	{
		return "Not surpport";
	}

	public string Id()
	{
		return Social.localUser.id;
	}

	public void OnApplicationQuit()
	{
		this.bSigned = false;
		if (!this.bBuild)
		{
			return;
		}
	}

	public void Build()
	{
		Debug.Log("[GameCenterManager] Build () -1 ");
		// bBuild makes the platform get configured and activated at most once per object.
		if (this.bBuild)
		{
			return;
		}
		Debug.Log("[GameCenterManager] Build () -2 ");
		this.bBuild = true;
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes PlayGamesPlatform the active Social platform, which SocialSignOut relies
		// on when it casts Social.Active.
		PlayGamesPlatform.Activate();
		Debug.Log("[GameCenterManager] Build () -3 ");
	}

	public void SocialSignIn(bool inLoginProcess = true)
	{
		// The flag is kept for the callback, which uses it to turn off the network indicator and
		// to notify the login screens, then clears it.
		this.bLoginProcess = inLoginProcess;
		Debug.Log("[GameCenterManager] SocialSignIn () -1 ");
		if (this.bLoginProcess)
		{
			GameManager.Instance.SetNetworkToggle(true);
		}
		Social.localUser.Authenticate(new Action<bool>(this.HandleAuthenticated));
		Thread.Sleep(5);
		Debug.Log("[GameCenterManager] SocialSignIn () -2 ");
	}

	public void SocialSignOut()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
		this.bSigned = false;
	}

	private void HandleAuthenticated(bool success)
	{
		Debug.Log("***Social Auth " + (success ? "Success!!" : "Failed!!"));
		if (this.bLoginProcess)
		{
			GameManager.Instance.SetNetworkToggle(false);
		}
		if (success)
		{
			this.bSigned = true;
		}
		else
		{
			this.bSigned = false;
		}
		if (this.bLoginProcess)
		{
			this.bLoginProcess = false;
			GameObject gameObject = GameObject.Find("UI_LogIn");
			if (gameObject != null)
			{
				// A failed sign-in passes an empty string instead of the user id.
				gameObject.GetComponent<UI_LogIn>().ActionSocialSignIn(success, (!success) ? string.Empty : this.Id());
			}
			GameObject gameObject2 = GameObject.Find("UI_House");
			if (gameObject2 != null)
			{
				gameObject2.GetComponent<UI_House>().ActionLinkSocialSignIn(success, (!success) ? string.Empty : this.Id());
			}
		}
		else
		{
			this.bLoginProcess = false;
		}
	}

	private void ResultProgress(bool inResult)
	{
	}

	public void ReportProgress(string inArchivementID, double inProgress)
	{
		// Progress sent while not signed in is dropped, not queued.
		if (!this.bSigned)
		{
			return;
		}
		Social.ReportProgress(inArchivementID, inProgress, new Action<bool>(this.ResultProgress));
	}

	public void ShowAchievementsUI()
	{
		if (!this.bSigned)
		{
			return;
		}
		Social.ShowAchievementsUI();
	}

	public void ReportScore(string inBoardName, long inScore)
	{
		if (!this.bSigned)
		{
			return;
		}
		Social.ReportScore(inScore, inBoardName, new Action<bool>(this.ResultProgress));
	}

	/// <summary>
	/// Only HandleAuthenticated sets this to true; Start, sign-out and quit clear it.
	/// </summary>
	private bool bSigned;

	private bool bBuild;

	private bool bLoginProcess;
}
