using UnityEngine;

public enum PrefsKeys
{
    ApplyPrivate,
    is_GDPR_EU_Country
}

/// <summary>
/// Typed access to PlayerPrefs, one key per PrefsKeys name.
/// </summary>
public static class Prefs
{
    /// <summary>
    /// PlayerPrefs reads its file on first use, so nothing is set up here and values stored
    /// before this call stay.
    /// </summary>
    public static void Initialize()
    {
    }

    public static void SetBoolean(PrefsKeys key, bool value)
    {
        PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
    }

    public static bool GetBoolean(PrefsKeys key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) == 1;
    }
}
