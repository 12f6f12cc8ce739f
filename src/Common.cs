/*
 * Static fields hold state shared across scenes: the player's UserInfo, a GDPR flag, and the match
 * manager that InGameManager's Awake registers. GetGDPRCountryCode stores in Prefs whether the
 * machine's region is in the country list. ResourceLoad caches Resources loads by path, so each
 * path is loaded once.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum FileType
{
    prefab
}

public static class Common
{
    public static UserInfo mainUserInfo;
    /// <summary>
    /// Starts true. GetGDPRCountryCode writes its result only to Prefs and leaves this field
    /// unchanged.
    /// </summary>
    public static bool isGDPRCountry = true;
    public static InGameManager InGmaeManager;

    // EU and EEA members, and GB
    private static readonly List<string> gdprCountryCodes = new List<string> { "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR",
        "HU", "IE", "IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB" };

    private static Dictionary<string, Object> loadedResources = new Dictionary<string, Object>();

    public static string PatchFileFullPathFromDisk
    {
        get { return Application.persistentDataPath + "/Patch"; }
    }

    public static void GetGDPRCountryCode()
    {
        // The match is exact and case-sensitive on the two-letter region code, so "DE" stores true
        // and "US" stores false.
        Prefs.SetBoolean(PrefsKeys.is_GDPR_EU_Country, gdprCountryCodes.Contains(RegionInfo.CurrentRegion.TwoLetterISORegionName));
    }

    public static string GetSystemLanguage()
    {
        return Application.systemLanguage.ToString();
    }

    /// <summary>
    /// Loads once from Resources and keeps the result for later calls.
    /// </summary>
    public static Object ResourceLoad(string path, FileType fileType)
    {
        Object resource;
        // A path whose load gave null is cached too, so later calls return null without loading
        // again.
        if (!loadedResources.TryGetValue(path, out resource))
        {
            resource = Resources.Load(path);
            loadedResources[path] = resource;
        }
        return resource;
    }
}
