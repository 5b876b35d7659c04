/*
 * A settings dialog. Show copies the current volumes, haptic option and suit setting into its
 * controls. The slider and haptic handlers write changes straight back to the audio and haptic
 * systems, while the suit toggle is stored in GameSettings only when the dialog closes.
 */
using UnityEngine.UI;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using TMPro;
using UnityEngine;
public class OptionsPanel : UISimpleDialog
{
    // audio
    public Slider soundVolume;
    public Slider musicVolume;
    //haptic
    public Color[] hapticColors;
    public TextMeshProUGUI textHaptic;
    public Image imageHaptic;

    public Image[] buttons;
    public Image[] symbols;
    public Color[] buttonColors;
    public UnityEngine.UI.Toggle SuitToggle;
    /// <summary>
    /// False until the first Show has refreshed the toggle, so that first refresh plays no click.
    /// </summary>
    bool isSuitReady = false;


    public override void Show(UnityEngine.Events.UnityAction action)
    {
        base.Show(action);

        soundVolume.normalizedValue = CyveTix.Audio.AudioManager.GetSoundVolume();
        musicVolume.normalizedValue = CyveTix.Audio.AudioManager.GetMusicVolume();
        textHaptic.text = HapticFeedback.CurrOption.name;
        // hapticColors needs one entry for every haptic option index.
        imageHaptic.color = hapticColors[HapticFeedback.HapticOptionIndex];

        SuitToggle.isOn = GameSettings.UseSuit;
        SuitToggleChange();
        isSuitReady = true;
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        ShowAnimation("ShowPausePanel");
    }
    public void FullVisible()
    {
    }
    public override void Close()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
        CyveTix.Audio.AudioManager.PlaySound("button");
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        // The suit choice is saved here rather than on each toggle change.
        GameSettings.UseSuit = SuitToggle.isOn;
        HideAnimation("HidePausePanel");
    }
    public void SuitToggleChange()
    {

        if (isSuitReady)
            CyveTix.Audio.AudioManager.PlaySound("button");
        if (SuitToggle.isOn)
        {
            // symbols is indexed with the buttons count, so it must be at least as long;
            // buttonColors[1] marks the on state and buttonColors[0] the off state.
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].color = buttonColors[1];
                symbols[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].color = buttonColors[0];
                symbols[i].gameObject.SetActive(false);
            }
        }
    }
    public void UpdateSoundVolume()
    {
        CyveTix.Audio.AudioManager.SetSoundVolume(soundVolume.normalizedValue);
    }
    public void UpdateMusicVolume()
    {
        CyveTix.Audio.AudioManager.SetMusicVolume(musicVolume.normalizedValue);
    }
    public void ChangeHaptic()
    {
        CyveTix.Audio.AudioManager.PlaySound("button");
        HapticFeedback.NextOption();
        // Haptics are switched off only when the newly chosen level is None.
        HapticFeedback.UseHapticFeedback = HapticFeedback.HapticLevel != HapticFeedbackLevel.None;
        textHaptic.text = HapticFeedback.CurrOption.name;
        imageHaptic.color = hapticColors[HapticFeedback.HapticOptionIndex];
        // Vibrates after the switch, so the newly selected option is already in effect.
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
    }
}
