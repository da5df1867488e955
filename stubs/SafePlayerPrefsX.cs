// Replacement for the SafePlayerPrefsX prefs helper: plain values on UnityEngine.PlayerPrefs, and
// string arrays kept as one string joined by '|', a character the game's entries never hold.
using UnityEngine;

public static class SafePlayerPrefsX
{
	const char Separator = '|';

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static void Save() { PlayerPrefs.Save(); }

	/// <summary>The stored array whole, or defaultSize copies of defaultValue when the key is missing.</summary>
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetString(key, "").Split(Separator);
		string[] array = new string[defaultSize];
		for (int i = 0; i < defaultSize; i++) array[i] = defaultValue;
		return array;
	}

	public static void SetStringArray(string key, string[] array)
	{
		PlayerPrefs.SetString(key, string.Join(Separator.ToString(), array));
	}
}
