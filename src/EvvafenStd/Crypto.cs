using System;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace EvvafenStd
{
	// PlayerPrefs values kept obscured with the current key, apart from the plain values of the same
	// name; a value written under another key or another prefs name reads back as the default.
	public static class Crypto
	{
		const string DefaultKey = "EvvafenStd.Crypto";
		static byte[] s_key = Encoding.UTF8.GetBytes(DefaultKey);

		public static void SetCryptoKey(string _key)
		{
			s_key = Encoding.UTF8.GetBytes(_key + DefaultKey);
		}

		public static void SetDefaultKey()
		{
			s_key = Encoding.UTF8.GetBytes(DefaultKey);
		}

		static byte[] Xor(byte[] data)
		{
			byte[] result = new byte[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = (byte)(data[i] ^ s_key[i % s_key.Length] ^ (i * 31));
			}
			return result;
		}

		public static string Encrypt(string _key, string _value)
		{
			return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(_key + "\n" + _value)));
		}

		public static bool Decrypt(string _key, string _data, out string _value)
		{
			_value = null;
			try
			{
				string text = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(_data)));
				if (!text.StartsWith(_key + "\n", StringComparison.Ordinal))
					return false;
				_value = text.Substring(_key.Length + 1);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
		}

		static string PrefsKey(string _key)
		{
			return DefaultKey + "." + _key;
		}

		public static bool HasPrefsKey(string _key)
		{
			return PlayerPrefs.HasKey(PrefsKey(_key));
		}

		public static void SetPrefsString(string _key, string _value)
		{
			PlayerPrefs.SetString(PrefsKey(_key), Encrypt(_key, _value ?? string.Empty));
		}

		public static string GetPrefsString(string _key, string _default = "")
		{
			string value;
			if (!HasPrefsKey(_key) || !Decrypt(_key, PlayerPrefs.GetString(PrefsKey(_key)), out value))
				return _default;
			return value;
		}

		public static void SetPrefsInt(string _key, int _value)
		{
			SetPrefsString(_key, _value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetPrefsInt(string _key, int _default = 0)
		{
			int value;
			return int.TryParse(GetPrefsString(_key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : _default;
		}

		public static void SetPrefsLong(string _key, long _value)
		{
			SetPrefsString(_key, _value.ToString(CultureInfo.InvariantCulture));
		}

		public static long GetPrefsLong(string _key, long _default = 0)
		{
			long value;
			return long.TryParse(GetPrefsString(_key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : _default;
		}

		public static void SetPrefsFloat(string _key, float _value)
		{
			SetPrefsString(_key, _value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetPrefsFloat(string _key, float _default = 0f)
		{
			float value;
			return float.TryParse(GetPrefsString(_key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : _default;
		}
	}
}
