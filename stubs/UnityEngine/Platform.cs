// Stands in for the Unity engine: PlayerPrefs (kept in a JSON file, path from GAME_PLAYERPREFS,
// default ~/.game-playerprefs.json), Screen (800x1280), SystemInfo, and Input fed by the host.
// Input: the host calls SetMouse / SetMouseButton / SetKey / PressKey between frames; a press or
// release counts as "down"/"up" during the next frame the loop runs (Time.frameCount + 1) only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;
		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-playerprefs.json") : p;
			}
		}

		static Store Data
		{
			get
			{
				if (s_store == null)
					s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_json) : new Store();
				return s_store;
			}
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_json)); }

		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			Data.Int.Remove(key);
			Data.Float.Remove(key);
			Data.String.Remove(key);
			into[key] = value;
			// Each change writes the whole file at once, unlike Unity, which keeps changes in
			// memory until Save or a normal quit.
			Save();
		}

		static T Get<T>(Dictionary<string, T> from, string key, T def) { T v; return from.TryGetValue(key, out v) ? v : def; }

		public static void SetInt(string key, int value) { Set(Data.Int, key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(Data.Int, key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(Data.Float, key, value); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(Data.Float, key, defaultValue); }
		public static void SetString(string key, string value) { Set(Data.String, key, value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(Data.String, key, defaultValue); }
		public static bool HasKey(string key) { return Data.Int.ContainsKey(key) || Data.Float.ContainsKey(key) || Data.String.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Data.Int.Remove(key);
			Data.Float.Remove(key);
			Data.String.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			s_store = new Store();
			Save();
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 1280; } }
		/// <summary>
		/// Fixed too, whatever the host's display; Unity reports the screen's real density.
		/// </summary>
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		static string s_id;
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName + Environment.UserName;
					s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return s_id;
			}
		}
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// A fixed value here; Unity reports the device's hardware model.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class Input
	{
		static Vector3 s_mouse;
		static readonly Dictionary<KeyCode, int> s_downFrame = new Dictionary<KeyCode, int>();
		static readonly Dictionary<KeyCode, int> s_upFrame = new Dictionary<KeyCode, int>();

		static int Frame(Dictionary<KeyCode, int> d, KeyCode k) { int f; return d.TryGetValue(k, out f) ? f : int.MinValue; }

		static bool Held(KeyCode k) { return HeldAt(k, Time.frameCount); }

		static bool HeldAt(KeyCode k, int frame)
		{
			int down = Frame(s_downFrame, k), up = Frame(s_upFrame, k);
			return down != int.MinValue && down <= frame && (up <= down || frame < up);
		}

		// The host: the key or button goes down (or up) from the next frame on.
		public static void SetKey(KeyCode key, bool down)
		{
			int next = Time.frameCount + 1;
			if (HeldAt(key, next) == down) return;
			if (down) s_downFrame[key] = next;
			else s_upFrame[key] = Frame(s_downFrame, key) == next ? next + 1 : next;
		}

		// The host: a tap, down during the next frame and up the frame after.
		public static void PressKey(KeyCode key)
		{
			SetKey(key, true);
			SetKey(key, false);
		}

		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

		public static void SetMouse(Vector3 position, bool down)
		{
			s_mouse = position;
			SetMouseButton(0, down);
		}

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetKey(KeyCode key) { return Held(key); }
		public static bool GetKeyDown(KeyCode key) { return Frame(s_downFrame, key) == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return Frame(s_upFrame, key) == Time.frameCount; }
		public static bool GetMouseButton(int button) { return Held(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static bool anyKey
		{
			get
			{
				foreach (KeyCode k in s_downFrame.Keys)
					if (Held(k)) return true;
				return false;
			}
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach (int f in s_downFrame.Values)
					if (f == Time.frameCount) return true;
				return false;
			}
		}
	}
}
