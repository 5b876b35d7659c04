/*
 * Tests check statistics lookup against the shipped asset, the game clock counting down or up to a
 * limit, and haptic feedback reaching the Android vibrator. GameTimeUtility and HapticFeedback
 * keep their state in statics, so each test first resets what it relies on: RemoveEvents for clock
 * handlers, and the Haptics helper for the haptic switch, level and recorded vibrations.
 */
using System;
using System.Collections.Generic;
using CyveTix.Game.Data;
using CyveTix.Game.Utility;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void StatisticsComeFromTheShippedAsset()
    {
        Assert.Equal("best_score", GameStatistics.GetStatisticsData("best_score").Id);
        Assert.Null(GameStatistics.GetStatisticsData("unknown"));
        // The order of the ids is asserted as well as their set.
        Assert.Equal(new[] { "games_played", "boxes_matched", "best_score", "time_played" }, GameStatistics.Statistics.GetStatisticsIds());
    }

    [Fact]
    public void CountDownToItsLimitReportsEachUpdateAndFiresTheLimitOnceThenStops()
    {
        var changed = new List<double>();
        int limits = 0;
        // Handlers added by an earlier test would otherwise still fire and distort the counts.
        GameTimeUtility.RemoveEvents();
        GameTimeUtility.TimeChanged += time => changed.Add(time.TotalSeconds);
        GameTimeUtility.TimeLimit += limit => limits++;
        GameTimeUtility.Init(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(10), GameTimeUtility.TimeState.DecreaseToLimit);
        for (int second = 0; second < 60; second++)
            GameTimeUtility.Update(1);
        Assert.Equal(1, limits);
        // 51 is the number of whole seconds from 60 down to 10 inclusive, and the first reported
        // value is the starting 60, not 59.
        Assert.Equal(51, changed.Count);
        Assert.Equal(new double[] { 60, 59, 58 }, changed.GetRange(0, 3));
        // Sixty one-second updates would reach zero, so the time stopping at 10 shows that the
        // clock stops at its limit.
        Assert.Equal(TimeSpan.FromSeconds(10), GameTimeUtility.Time);
    }

    [Fact]
    public void CountUpClampsAtItsLimit()
    {
        GameTimeUtility.RemoveEvents();
        GameTimeUtility.TimeLimit += limit => { };
        GameTimeUtility.Init(TimeSpan.Zero, TimeSpan.FromSeconds(2.5), GameTimeUtility.TimeState.IncreaseToLimit);
        // Five one-second updates would pass 2.5 by the third step; both the clock time and
        // TimeUsed must stay at 2.5.
        for (int second = 0; second < 5; second++)
            GameTimeUtility.Update(1);
        Assert.Equal(TimeSpan.FromSeconds(2.5), GameTimeUtility.Time);
        Assert.Equal(TimeSpan.FromSeconds(2.5), GameTimeUtility.TimeUsed);
    }

    [Fact]
    public void EachPulseReachesTheVibratorWithItsLengthAndAmplitude()
    {
        HapticFeedback haptic = Haptics((HapticFeedbackLevel)7);
        haptic.vibrate(HapticFeedbackType.Pop);
        haptic.vibrate(HapticFeedbackType.Push);
        haptic.vibrate(HapticFeedbackType.Impact, HapticFeedbackLevel.Light);
        // AndroidJavaObject.vibrations records each vibrator call as text; Pop yields -1 as its
        // amplitude, while Push and Impact at Light yield 25 and 50.
        Assert.Equal(new[] { "40 ms at amplitude -1", "60 ms at amplitude 25", "80 ms at amplitude 50" }, AndroidJavaObject.vibrations);
    }

    [Fact]
    public void NoPulseWhenTheLevelLacksItsBitOrHapticsAreOff()
    {
        HapticFeedback haptic = Haptics(HapticFeedbackLevel.Light);
        // The level holds only Light, so a HeavyClick impact is dropped before the switch is even
        // turned off.
        haptic.vibrate(HapticFeedbackType.Impact, HapticFeedbackLevel.HeavyClick);
        HapticFeedback.UseHapticFeedback = false;
        haptic.vibrate(HapticFeedbackType.Pop);
        haptic.vibrate(HapticFeedbackType.Impact, HapticFeedbackLevel.Light);
        Assert.Empty(AndroidJavaObject.vibrations);
    }

    [Fact]
    public void CancelReachesTheVibratorAndDoesNothingWhereNoneWasObtained()
    {
        HapticFeedback haptic = Haptics((HapticFeedbackLevel)7);
        haptic.cancel();
        // The vibrator is cleared, then restored in finally even if an assertion fails, so the
        // object keeps its vibrator afterwards.
        AndroidJavaObject vibrator = haptic.vibrator;
        haptic.vibrator = null;
        try
        {
            haptic.cancel();
            Assert.False(haptic.HasVibrator);
        }
        finally
        {
            haptic.vibrator = vibrator;
        }
        // Only the first cancel is recorded; the one without a vibrator does nothing.
        Assert.Equal(new[] { "cancel" }, AndroidJavaObject.vibrations);
    }

    [Fact]
    public void OptionsWrapBothWaysAndStoreTheLevel()
    {
        // The stored level is set first, so InitOptions selects the matching option at index 2.
        HapticFeedback.HapticLevel = (HapticFeedbackLevel)7;
        HapticFeedback.InitOptions(new[]
        {
            new HapticOption { name = "OFF", value = HapticFeedbackLevel.None },
            new HapticOption { name = "LIGHT", value = HapticFeedbackLevel.Light },
            new HapticOption { name = "ALL", value = (HapticFeedbackLevel)7 }
        });
        Assert.Equal(2, HapticFeedback.HapticOptionIndex);
        // Next wraps from the last index 2 to 0 and stores that option's level; Prev then wraps
        // back to 2.
        HapticFeedback.NextOption();
        Assert.Equal(0, HapticFeedback.HapticOptionIndex);
        Assert.Equal(HapticFeedbackLevel.None, HapticFeedback.HapticLevel);
        HapticFeedback.PrevOption();
        Assert.Equal("ALL", HapticFeedback.CurrOption.name);
        Assert.Equal((HapticFeedbackLevel)7, HapticFeedback.HapticLevel);
    }

    /// <summary>
    /// Turns haptics on, sets the level and clears the recorded vibrations, since these statics
    /// persist from one test to the next.
    /// </summary>
    static HapticFeedback Haptics(HapticFeedbackLevel level)
    {
        HapticFeedback haptic = HapticFeedback.Instance;
        HapticFeedback.UseHapticFeedback = true;
        HapticFeedback.HapticLevel = level;
        AndroidJavaObject.vibrations.Clear();
        return haptic;
    }
}
