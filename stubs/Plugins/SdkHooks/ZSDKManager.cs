// Stands in for the publisher SDK hook: no SDK and no account behind it, so the player is always a
// visitor and the SDK's screens only log.
using UnityEngine;

public static class ZSDKManager
{
	public static string ZPlaySDK_IsVisitorOrUser()
	{
		return "visitor";
	}

	public static void ZPlaySDK_Conversion()
	{
		Debug.Log("[ZSDKManager] Conversion (stand-in: no SDK)");
	}

	public static void ZPlaySDK_UserCenterWDJ()
	{
		Debug.Log("[ZSDKManager] UserCenter (stand-in: no SDK)");
	}

	public static void UserFeedBack(string title, string text)
	{
		Debug.Log("[ZSDKManager] UserFeedBack " + title + ": " + text);
	}
}
