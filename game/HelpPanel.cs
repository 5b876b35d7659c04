/*
 * A paged help dialog: Next advances the horizontal scroll snap, or closes the dialog on the last
 * page, and PageChange keeps the page marker and the button label in step with the current page.
 */
using TMPro;
using CyveTix.Game.UI;
using UnityEngine;
using CyveTix.Game.Utility;

public class HelpPanel : UISimpleDialog
{
    public TextMeshProUGUI buttonText;

    public UnityEngine.UI.Extensions.HorizontalScrollSnap horizontal;
    public Transform pageMark;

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
        buttonText.text = "NEXT";
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        ShowAnimation("ShowPausePanel");
    }
    public void PageChange()
    {
        // Moves the marker to the sibling slot that matches the zero-based page index.
        pageMark.SetSiblingIndex(horizontal.CurrentPage);
        // With 3 pages, pages 0 and 1 read NEXT and page 2 reads CLOSE.
        buttonText.text = horizontal.CurrentPage+1<horizontal.PageCount?"NEXT":"CLOSE";
    }
    public void Next()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Push);
        CyveTix.Audio.AudioManager.PlaySound("button");
        if(horizontal.CurrentPage+1<horizontal.PageCount)
            horizontal.NextScreen();
        else
            Close();
    }
    public override void Close()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
        CyveTix.Audio.AudioManager.PlaySound("button");
        CyveTix.Audio.AudioManager.PlaySound("dialog");
        HideAnimation("HidePausePanel");
    }

}
