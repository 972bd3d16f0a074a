/*
 * Wraps PlayerPrefs behind named keys. Every setter saves at once; getters fall back to 0, 0.0 or
 * an empty string for missing keys, and booleans are stored as 1 or 0.
 */
using UnityEngine;

public static class SettingsManager
{
    public static string isMusicEnabled = "music_enabled";
    public static string isSoundEnabled = "sound_enabled";
    public static string MusicVolume = "music_volume";
    public static string SoundVolume = "sound_volume";
    public static string lastUsedMode = "last_used_mode";

    public static string isPackagesPreprocessed = "is_packages_preprocessed";
    public static string packagesVersion = "packages_version";

    public static string isMusicLoop = "music_loop";
    public static string CurrentSong = "current_song";
            
    public const string LastPackageCode = "package_code";
    public const string IsRotationEnabled = "is_rotation_enabled";
    public const string IsTutorialShowedWithRotation = "is_tutorial_showed_with_rotation";
    public const string IsTutorialShowedWithoutRotation = "is_tutorial_showed_without_rotation";
    public const string IsTimerShowing = "is_timer_showing";
    public const string CurrentLanguage = "current_language";
    public const string IsStickingEnabled = "is_sticking_enabled";

    /// <summary>
    /// True only if the stored packages version equals the argument and the preprocessed flag is
    /// set: stored version 3 with flag 1 gives true for 3, false for 4.
    /// </summary>
    public static bool isPackagesInActualState(int version)
    {
        if(GetInt(packagesVersion) == version && GetBoolean(isPackagesPreprocessed) == true)
        {
            return true;
        }
        return false;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetBoolean(string key, bool val)
    {
        int valInt = val == true ? 1 : 0;
        SetInt(key, valInt);
    }

    public static bool GetBoolean(string key)
    {
        // A missing key reads as false; any non-zero stored value reads as true.
        return HasKey(key) && GetInt(key) != 0;
    }

    /// <summary>
    /// Saving after each write persists values at once, at the cost of a disk write per call.
    /// </summary>
    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
        Save();
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
        Save();
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        Save();
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 0.0f);
    }

    static void Save()
    {
        PlayerPrefs.Save();
    }
}
