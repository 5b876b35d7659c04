using System;
using CyveTix.Game.Utility;
using UnityEngine;

/// <summary>
/// The game's start: gives the haptics their options, and keeps the best results per colour count,
/// all-time and today's.
/// </summary>
public class GameManager : MonoBehaviour
{
    // OFF first; the stored level's default, 7, is the other option, so a new player has haptics on.
    public HapticOption[] hapticOptions =
    {
        new HapticOption { name = "OFF", value = HapticFeedbackLevel.None },
        new HapticOption { name = "ON", value = (HapticFeedbackLevel)7 }
    };

    void Awake()
    {
        HapticFeedback.InitOptions(hapticOptions);
    }

    static int Today
    {
        get { return (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay); }
    }

    public static int GetBestResult(int colors)
    {
        return PlayerPrefs.GetInt("best" + colors, 0);
    }

    public static void SetBestResult(int colors, int score)
    {
        PlayerPrefs.SetInt("best" + colors, score);
    }

    /// <summary>
    /// Starts again at 0 on a new day.
    /// </summary>
    public static int GetBestToday(int colors)
    {
        return PlayerPrefs.GetInt("bestDay" + colors, 0) == Today ? PlayerPrefs.GetInt("bestToday" + colors, 0) : 0;
    }

    /// <summary>
    /// Keeps the higher of today's best and score.
    /// </summary>
    public static void SetBestToday(int colors, int score)
    {
        if (score > GetBestToday(colors))
        {
            PlayerPrefs.SetInt("bestToday" + colors, score);
            PlayerPrefs.SetInt("bestDay" + colors, Today);
        }
    }
}
