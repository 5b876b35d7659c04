/*
 * A pause dialog that shows the running score and lets the player adjust volumes and haptics, open
 * the help dialog, or close with an index. That index is stored in the inherited action_value
 * before the hide animation is started.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyveTix.Audio;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using System.Collections.Generic;
using UnityEngine.Events;


public class PausePanel : UISimpleDialog
{
    public Slider soundVolume;
    public Slider musicVolume;
    public Color[] hapticColors;

    public TextMeshProUGUI currentScore;
    public TextMeshProUGUI textHaptic;
    public Image imageHaptic;

    public void UpdateSoundVolume()
    {
        CyveTix.Audio.AudioManager.SetSoundVolume (soundVolume.normalizedValue);
    }
    public void UpdateMusicVolume()
    {
        CyveTix.Audio.AudioManager.SetMusicVolume (musicVolume.normalizedValue);
    }
    public override void Show(Dictionary<string, object> data, UnityAction<int> action)
    {
        base.Show(data, action);

        soundVolume.normalizedValue = CyveTix.Audio.AudioManager.GetSoundVolume();
        musicVolume.normalizedValue = CyveTix.Audio.AudioManager.GetMusicVolume();
        // data must contain a "score" entry, or the indexer throws KeyNotFoundException.
        currentScore.text = data["score"].ToString();
        textHaptic.text = HapticFeedback.CurrOption.name;
        // hapticColors needs one entry for every haptic option index.
        imageHaptic.color = hapticColors[HapticFeedback.HapticOptionIndex];
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        ShowAnimation("ShowPausePanel");
    }
    public override void Close()
    {
        // The plain close path reports index 0.
        Close(0);
    }
    public void Close(int index)
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
        action_value = index;
        CyveTix.Audio.AudioManager.PlaySound("button");
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        HideAnimation("HidePausePanel");
    }
    public void HelpPanel()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Push);
        CyveTix.Audio.AudioManager.PlaySound("button");
        // Opens the dialog registered as "help"; its callback marks the help as viewed in
        // GameSettings.
        UISimpleDialogGroup.Instance.Show("help", ()=>{
            GameSettings.HelpView = true;
        });

    }
    public void ChangeHaptic()
    {
        AudioManager.PlaySound("button");
        HapticFeedback.NextOption();
        // Same cycle as the options dialog: advance the option, enable haptics unless the level is
        // None, refresh the label and color, then vibrate.
        HapticFeedback.UseHapticFeedback = HapticFeedback.HapticLevel != HapticFeedbackLevel.None;
        textHaptic.text = HapticFeedback.CurrOption.name;
        imageHaptic.color = hapticColors[HapticFeedback.HapticOptionIndex];
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
    }
}
