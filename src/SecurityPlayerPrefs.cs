/*
 * Stores typed values in PlayerPrefs under a SHA-256 hash of the salted key, never under the key
 * itself. Each value is saved as Base64 text of a one-letter type tag, a colon and the value
 * written with the invariant culture. Each getter decodes the stored text and keeps the value only
 * when its tag matches the type asked for.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs under hashed keys with encoded values, so secure data never meets plain data of the
/// same name. A missing key, or a value of another type, reads as the given default.
/// </summary>
public static class SecurityPlayerPrefs
{
	private const string SALT = "SecurityPlayerPrefs:";

	/// <summary>
	/// Prepending the salt before hashing makes the same key always map to the same uppercase
	/// 64-character hex name.
	/// </summary>
	static string HashKey(string key)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(SALT + key)));
		}
	}

	static void Set(string key, string type, string value)
	{
		// For example, SetInt("gold", 5) stores the Base64 of "i:5".
		PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(Encoding.UTF8.GetBytes(type + ":" + value)));
	}

	static string Get(string key, string type)
	{
		string stored = PlayerPrefs.GetString(HashKey(key), null);
		// An absent or empty entry gives null, so the caller's default is used.
		if (string.IsNullOrEmpty(stored)) return null;
		string text = Encoding.UTF8.GetString(Convert.FromBase64String(stored));
		// The tag must match: a value written by SetString and read by GetInt gives null. For
		// "i:5", Substring(2) leaves "5".
		return text.StartsWith(type + ":", StringComparison.Ordinal) ? text.Substring(type.Length + 1) : null;
	}

	public static bool CheckHashKey(string key) { return PlayerPrefs.HasKey(HashKey(key)); }

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(HashKey(key)); }

	public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }

	public static void SetString(string key, string value) { Set(key, "s", value); }

	public static void SetBool(string key, bool value) { Set(key, "b", value.ToString()); }

	/// <summary>
	/// "R" with the invariant culture lets GetFloat parse back the same float whatever the device
	/// locale.
	/// </summary>
	public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }

	public static void SetLong(string key, long value) { Set(key, "l", value.ToString(CultureInfo.InvariantCulture)); }

	public static int GetInt(string key, int defaultValue)
	{
		string v = Get(key, "i");
		return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
	}

	public static string GetString(string key, string defaultValue)
	{
		return Get(key, "s") ?? defaultValue;
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		string v = Get(key, "b");
		return v == null ? defaultValue : bool.Parse(v);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		string v = Get(key, "f");
		return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
	}

	public static long GetLong(string key, long defaultValue)
	{
		string v = Get(key, "l");
		return v == null ? defaultValue : long.Parse(v, CultureInfo.InvariantCulture);
	}
}
