// Stands in for NGUI: NGUITools, NGUIText, RealTime and Localization (reads the Localization text asset when there is one).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public static class NGUIText
{
	static readonly Regex mSymbols = new Regex(@"\[(?:-|[biusc]|/[biusc]|sub|sup|/sub|/sup|/url|url=[^\]]*|[0-9a-fA-F]{2}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})\]");

	public static string StripSymbols(string text)
	{
		return text == null ? null : mSymbols.Replace(text, "");
	}
}

public static class RealTime
{
	/// <summary>
	/// This reads Time.realtimeSinceStartup, which still advances within a frame; NGUI's
	/// RealTime.time returns Time.unscaledTime, which stays fixed for the whole frame.
	/// </summary>
	public static float time { get { return Time.realtimeSinceStartup; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static string mLanguage;

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		List<string[]> rows = ReadCSV(asset.text);
		if (rows.Count == 0) return;
		mLanguages = new string[rows[0].Length - 1];
		Array.Copy(rows[0], 1, mLanguages, 0, mLanguages.Length);
		for (int r = 1; r < rows.Count; ++r)
		{
			string[] vals = new string[rows[r].Length - 1];
			Array.Copy(rows[r], 1, vals, 0, vals.Length);
			mDictionary[rows[r][0]] = vals;
		}
	}

	static List<string[]> ReadCSV(string text)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; ++i)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { sb.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(sb.ToString().Replace("\\n", "\n"));
				sb.Length = 0;
				if (c == ',') continue;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
				row.Clear();
			}
			else if (c != '\r') sb.Append(c);
		}
		return rows;
	}

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
				mLanguage = PlayerPrefs.GetString("Language", knownLanguages.Length > 0 ? mLanguages[0] : "English");
			return mLanguage;
		}
		set
		{
			// The setter here only stores the language; NGUI's setter also loads that language and
			// broadcasts OnLocalize, so shown UILocalize texts change at once.
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static bool Exists(string key)
	{
		Load();
		return mDictionary.ContainsKey(key);
	}

	public static string Get(string key)
	{
		Load();
		string[] vals;
		int index = Array.IndexOf(mLanguages, language);
		if (index < 0 || !mDictionary.TryGetValue(key, out vals)) return key;
		string s = index < vals.Length ? vals[index] : null;
		return string.IsNullOrEmpty(s) && vals.Length > 0 ? vals[0] : s;
	}
}
