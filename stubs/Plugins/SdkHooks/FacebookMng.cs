// Stands in for the Facebook SDK hook: no SDK is reached; Init only logs.
using UnityEngine;

public static class FacebookMng
{
	public static void Init()
	{
		Debug.Log("[FacebookMng] Init (stand-in: no SDK)");
	}
}
