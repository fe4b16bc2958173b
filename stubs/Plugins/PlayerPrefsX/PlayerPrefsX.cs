// Stands in for the PlayerPrefsX script the game took from the engine's community: arrays kept in
// PlayerPrefs, here as comma-separated text.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		return text.Length == 0 ? new int[0] : Array.ConvertAll(text.Split(','), int.Parse);
	}
}
