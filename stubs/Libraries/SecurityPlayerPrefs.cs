// Stand-in for SecurityPlayerPrefs (a plugin keeping PlayerPrefs values encrypted): here keys and
// values go to UnityEngine.PlayerPrefs as they are; nothing is encrypted.
using System.Globalization;
using UnityEngine;

public static class SecurityPlayerPrefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static long GetLong(string key, long defaultValue = 0)
	{
		return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out long v) ? v : defaultValue;
	}
	public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
}
