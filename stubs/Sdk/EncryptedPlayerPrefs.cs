// Stand-in for the community script EncryptedPlayerPrefs: stores through UnityEngine.PlayerPrefs, unencrypted.
using UnityEngine;

/// <summary>
/// Keys and values reach PlayerPrefs unchanged; the keys array has no effect.
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
}
