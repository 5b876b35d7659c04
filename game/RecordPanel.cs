/*
 * Fills two three-row tables from GameManager, one for today's best and one for the all-time best,
 * covering 3, 4 and 5 colors, after starting the show animation.
 */
using TMPro;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using UnityEngine;
using System.Globalization;

public class RecordPanel : UISimpleDialog
{
    public UITextList[] recordsToday;
    public UITextList[] recordsAlltime;

    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public override void Show(UnityEngine.Events.UnityAction action)
    {

        base.Show(action);
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        ShowAnimation("ShowPausePanel");
        // Row i covers i + 3 colors, so both arrays need at least three entries.
        for(int i=0; i<3; i++)
        {

            recordsToday[i].SetText(0, (i+3).ToString()+" COLORS");
            // The en-US n0 format adds comma grouping and no decimals, so 12345 becomes 12,345.
            recordsToday[i].SetText(1, GameManager.GetBestToday(i+3).ToString("n0", new CultureInfo("en-US")));
            
        }
        for(int i=0; i<3; i++)
        {

            recordsAlltime[i].SetText(0, (i+3).ToString()+" COLORS");
            recordsAlltime[i].SetText(1, GameManager.GetBestResult(i+3).ToString("n0", new CultureInfo("en-US")));
            
        }
    }
    public override void Close()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
        CyveTix.Audio.AudioManager.PlaySound("button");
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        HideAnimation("HidePausePanel");
    }

}
