/*
 * Returns one identifier per installation: a random GUID is created and saved to PlayerPrefs the
 * first time, or whenever the stored value is empty.
 */
using UnityEngine;

/// <summary>
/// 端末（インストール）ごとのUUID
/// 初回に作ってPlayerPrefsに保存し、以後は同じ値を返す
/// </summary>
public static class UUIDUtility
{
    private static readonly string PREFS_KEY = "UUID";

    public static string Get()
    {
        string uuid = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        if (string.IsNullOrEmpty(uuid))
        {
            uuid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString(PREFS_KEY, uuid);
            PlayerPrefs.Save();
        }
        return uuid;
    }
}
