/*
 * Every call goes straight to PlayerPrefs. A missing key returns the given default, which is 0, 0
 * or the empty string unless one is passed.
 */
using UnityEngine;

/// <summary>
/// The game's saved data, kept straight in PlayerPrefs under the same keys.
/// </summary>
public static class MyPlayerPrefs
{
    public static int GetInt(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static float GetFloat(string key, float def = 0) { return PlayerPrefs.GetFloat(key, def); }
    public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
    public static string GetString(string key, string def = "") { return PlayerPrefs.GetString(key, def); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    /// <summary>
    /// Writes the pending values to storage; SaveVolume and GetUserData call it after they set
    /// theirs.
    /// </summary>
    public static void Save() { PlayerPrefs.Save(); }
}
