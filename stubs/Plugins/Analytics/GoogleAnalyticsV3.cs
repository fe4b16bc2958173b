// Stands in for the Google Analytics plug-in: a component that only logs that it started.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	void Start()
	{
		Debug.Log("[GoogleAnalyticsV3] started (stand-in: nothing is sent)");
	}
}
