/*
 * Thin wrappers over PlayerPrefs, with 0 and an empty string returned for keys never set.
 */
using UnityEngine;

//本地存储
public static class StorageUtil {
	public static int GetInt(string key) {
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key) {
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
