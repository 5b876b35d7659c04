/*
 * Tests the game's options, pause, help, records and result dialogs in the scene that SceneTest
 * provides. Each test calls the dialogs' public methods and steps the stub frame loop with Frames.
 * Settings go in through static stores such as AudioManager, GameSettings, HapticFeedback and
 * GameManager. The tests read them back from labels, colours, active flags and the clips the stub
 * AudioSource recorded. Close callbacks add to the closed counter, so a test can check how many
 * times a dialog reported closing and at what point.
 */
using System.Collections.Generic;
using System.Linq;
using CyveTix.Audio;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest
{
    /// <summary>
    /// Counts calls to the close callbacks; xUnit builds a new test-class instance for each test,
    /// so it starts at 0 in every test.
    /// </summary>
    int closed;

    [Fact]
    public void OptionsShowTheSettingsChangeThemAndSaveTheSuitOnClose()
    {
        AudioManager.SetSoundVolume(0.25f);
        AudioManager.SetMusicVolume(0.75f);
        GameSettings.UseSuit = true;
        HapticFeedback.SetOption(1);
        HapticFeedback.UseHapticFeedback = true;
        OptionsPanel options = scene.options;
        UISimpleDialogGroup.Instance.Show("options", () => closed++);
        // Volumes stored as 0.25 and 0.75 are expected on the sliders as 25 and 75, so the sliders
        // run on a 0 to 100 scale; setting 40 below reads back as 0.4.
        Assert.Equal(25, options.soundVolume.value);
        Assert.Equal(75, options.musicVolume.value);
        Assert.Equal("ON", options.textHaptic.text);
        // In both colour arrays, index 1 is the "on" look and index 0 the "off" look, as the
        // checks after the toggle and haptic changes show.
        Assert.Equal(options.hapticColors[1], options.imageHaptic.color);
        Assert.Equal(options.buttonColors[1], options.buttons[0].color);
        Assert.True(options.symbols[0].gameObject.activeSelf);

        options.SuitToggle.isOn = false;
        Assert.Equal(options.buttonColors[0], options.buttons[0].color);
        Assert.False(options.symbols[0].gameObject.activeSelf);
        options.soundVolume.value = 40;
        Assert.Equal(0.4f, AudioManager.GetSoundVolume());
        options.ChangeHaptic();
        // The stub AudioSource records volume times volumeScale, and the button click is expected
        // at 0.4, the sound volume just set through the slider.
        Assert.Equal(("button", 0.4f), AudioSource.played.Last());
        Assert.Equal("OFF", options.textHaptic.text);
        Assert.Equal(options.hapticColors[0], options.imageHaptic.color);
        Assert.False(HapticFeedback.UseHapticFeedback);
        options.ChangeHaptic();
        Assert.Equal("ON", options.textHaptic.text);
        Assert.True(HapticFeedback.UseHapticFeedback);

        options.Close();
        // The suit toggle was turned off earlier; this checks that GameSettings holds the off
        // value once Close has run.
        Assert.False(GameSettings.UseSuit);
        Assert.False(options.gameObject.activeSelf);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void PauseShowsTheScoreOpensHelpOnTopAndHandsTheChoiceBack()
    {
        int choice = -1;
        GameSettings.HelpView = false;
        scene.pause.Show(new Dictionary<string, object> { ["score"] = 1234 }, index => choice = index);
        // The pause panel shows the score as "1234" with no thousands separator, unlike the
        // comma-grouped numbers in the records and result panels.
        Assert.Equal("1234", scene.pause.currentScore.text);
        scene.pause.HelpPanel();
        Assert.True(scene.help.gameObject.activeSelf);
        scene.help.Close();
        // Help opens on top of pause: closing it marks HelpView as seen and leaves the pause panel
        // active.
        Assert.True(GameSettings.HelpView);
        Assert.True(scene.pause.gameObject.activeSelf);

        // Clearing first makes played[0] the sound from ChangeHaptic alone.
        AudioSource.played.Clear();
        scene.pause.ChangeHaptic();
        Assert.Equal("button", AudioSource.played[0].clip);
        // The index given to Close reaches the callback passed to Show.
        scene.pause.Close(2);
        Assert.Equal(2, choice);
        Assert.False(scene.pause.gameObject.activeSelf);
    }

    [Fact]
    public void HelpSaysNextUntilTheLastPageWhereNextCloses()
    {
        HelpPanel help = scene.help;
        help.Show(() => closed++);
        // The label is read on the first page and after each Next, so three pages give NEXT, NEXT,
        // CLOSE, and the page mark ends at sibling index 2.
        var labels = new List<string> { help.buttonText.text };
        help.Next();
        labels.Add(help.buttonText.text);
        help.Next();
        labels.Add(help.buttonText.text);
        Assert.Equal(new[] { "NEXT", "NEXT", "CLOSE" }, labels);
        Assert.Equal(help.pageMark, help.pageMark.parent.GetChild(2));
        // Next on the last page closes the panel and fires the callback once.
        help.Next();
        Assert.Equal(1, closed);
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void RecordsShowTodaysAndAllTimeBestPerColourCount()
    {
        for (int colors = 3; colors <= 5; colors++)
        {
            GameManager.SetBestResult(colors, 12345 * colors);
            GameManager.SetBestToday(colors, 1000000 * colors);
        }
        UISimpleDialogGroup.Instance.Show("records", () => closed++);
        // Each row gives a label text and then a value text; today's values are 1000000 times the
        // colour count, for example 3 gives "3,000,000".
        Assert.Equal(new[] { "3 COLORS", "3,000,000", "4 COLORS", "4,000,000", "5 COLORS", "5,000,000" }, scene.records.recordsToday.SelectMany(row => row.texts.Select(text => text.text)));
        // All-time values are 12345 times the colour count: 37,035, 49,380 and 61,725 for 3, 4 and
        // 5 colours.
        Assert.Equal(new[] { "3 COLORS", "37,035", "4 COLORS", "49,380", "5 COLORS", "61,725" }, scene.records.recordsAlltime.SelectMany(row => row.texts.Select(text => text.text)));
    }

    [Fact]
    public void ResultRevealsItsRowsInColourOrderThenCountsDownAndCloses()
    {
        // The block counts are keyed 5, 3, 4, but the rows come out in colour order 3, 4, 5. The
        // expected values work out as colour × count × 100: 3×2×100 = 600, 4×3×100 = 1,200 and
        // 5×1×100 = 500.
        scene.result.Show(Round(3200, new Dictionary<int, int> { [5] = 1, [3] = 2, [4] = 3 }), () => closed++);
        ResultItem[] rows = Rows();
        Assert.Equal(new[] { "3 2 600", "4 3 1,200", "5 1 500" }, rows.Select(row => $"{row.textNum.text} {row.textCount.text} {row.text}"));
        // A move bonus of "0" is expected to show as "-", while the time bonus "1500" shows as
        // "1,500".
        Assert.Equal("-", scene.result.textBlockBonus.text);
        Assert.Equal("1,500", scene.result.textTimeBonus.text);
        Frames(1.6f);
        // After 1.6 s only the first row has been revealed.
        Assert.Equal(new[] { true, false, false }, rows.Select(row => row.Visible));

        // The first Close during the reveal shows every row at once and starts the score animator
        // instead of closing.
        scene.result.Close();
        Assert.All(rows, row => Assert.True(row.Visible));
        Assert.True(scene.result.scoreAnimator.enabled);
        Frames(7.9f);
        Assert.Equal(0, closed);
        Frames(0.2f);
        // The callback fires between 7.9 s and 8.1 s after that Close; then the panel is inactive
        // and resultView has no rows left.
        Assert.Equal(1, closed);
        Assert.False(scene.result.gameObject.activeSelf);
        Assert.Empty(Rows());
    }

    [Fact]
    public void ResultMarksOnlyABeatenRecordAndKeepsTodaysHigherScore()
    {
        // The stored best for 6 colours is 3000, so only the first 3200 beats it. The second 3200
        // only equals the new best, and 1000 is lower, so only the first round shows textNew and
        // plays "newrecord".
        GameManager.SetBestResult(6, 3000);
        var news = new List<bool>();
        foreach (int score in new[] { 3200, 3200, 1000 })
        {
            AudioSource.played.Clear();
            scene.result.Show(Round(score, new Dictionary<int, int> { [6] = 1 }), () => closed++);
            news.Add(scene.result.textNew.gameObject.activeSelf);
            Frames(1.1f);
            Assert.Equal(score == 3200 && news.Count == 1, AudioSource.played.Any(sound => sound.clip == "newrecord"));
            scene.result.Close();
            scene.result.Close();
        }
        Assert.Equal(new[] { true, false, false }, news);
        // No frames run after the last round's two Close calls, yet closed reaches 3. So each
        // round's callback comes from its Close calls, not from the 8-second countdown.
        Assert.Equal(3, closed);
        Assert.Equal(3200, GameManager.GetBestResult(6));
        // Today's best keeps the higher 3200 rather than the later 1000.
        Assert.Equal(3200, GameManager.GetBestToday(6));
    }

    /// <summary>
    /// Builds the round data the result panel reads. Bonuses and score are strings, and color_count
    /// is the largest colour key.
    /// </summary>
    static Dictionary<string, object> Round(int score, Dictionary<int, int> blocks)
    {
        return new Dictionary<string, object>
        {
            ["time_bonus"] = "1500",
            ["move_bonus"] = "0",
            ["color_count"] = blocks.Keys.Max().ToString(),
            ["score"] = score.ToString(),
            ["blocks"] = blocks
        };
    }

    /// <summary>
    /// Reads the ResultItem on each child of resultView, in sibling order.
    /// </summary>
    ResultItem[] Rows()
    {
        Transform view = scene.result.resultView;
        return Enumerable.Range(0, view.childCount).Select(i => view.GetChild(i).GetComponent<ResultItem>()).ToArray();
    }
}
