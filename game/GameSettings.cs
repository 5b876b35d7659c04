/*
 * Two player switches, each stored in PlayerPrefs as 1 or 0. Both read false until set, and any
 * stored value other than 1 also reads false.
 */
using UnityEngine;

/// <summary>
/// The player's choices, kept in PlayerPrefs.
/// </summary>
public static class GameSettings
{
    public static bool UseSuit
    {
        get { return PlayerPrefs.GetInt("useSuit", 0) == 1; }
        set { PlayerPrefs.SetInt("useSuit", value ? 1 : 0); }
    }

    public static bool HelpView
    {
        get { return PlayerPrefs.GetInt("helpView", 0) == 1; }
        set { PlayerPrefs.SetInt("helpView", value ? 1 : 0); }
    }
}
