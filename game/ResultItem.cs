/*
 * A results row that starts hidden and reveals its texts and background image after a staggered
 * delay, with a light haptic pulse and a sound. Setup schedules Show; ShowNow cancels that and
 * shows at once without feedback.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultItem : MonoBehaviour
{
  public TextMeshProUGUI textNum = null;
  public TextMeshProUGUI textCount = null;
  public TextMeshProUGUI textResult = null;
  public TextMeshProUGUI textX = null;
  public TextMeshProUGUI textR = null;

  private Image image;

  public bool Visible { get; private set; }

  public string text { get { return textResult.text; } set { textResult.text = value; } }

  public void SetValues(int num, int count, int result)
  {
    textNum.text = num.ToString();
    textCount.text = count.ToString();
    // Formats with thousands separators, e.g. 1234567 becomes 1,234,567, regardless of device
    // locale.
    textResult.text = result.ToString("n0", new CultureInfo("en-US"));
  }

  private bool sound = true;

  public void Show()
  {
    Visible = true;

    if (sound)
    {
      CyveTix.Game.Utility.HapticFeedback.Instance.vibrate(CyveTix.Game.Utility.HapticFeedbackType.Impact, CyveTix.Game.Utility.HapticFeedbackLevel.Light);
      CyveTix.Audio.AudioManager.PlaySound("button");
    }

    textX.enabled = true;
    textR.enabled = true;

    textNum.enabled = true;
    textCount.enabled = true;
    textResult.enabled = true;
    image.enabled = true;
  }

  public void Hide()
  {
    textX.enabled = false;
    textR.enabled = false;
    textNum.enabled = false;
    textCount.enabled = false;
    textResult.enabled = false;
    image.enabled = false;
  }

  void Awake()
  {
    image = GetComponent<Image>();
    // Image is cached before Hide, which needs it.
    Hide();
  }

  public void Setup(int index)
  {
    // Index 2 appears after 1.5 + 2 × 0.25 = 2.0 seconds.
    Invoke("Show", 1.5f + index * 0.25f);
  }

  public void ShowNow()
  {
    if (!Visible)
    {
      CancelInvoke("Show");
      // Stays false, so later Show calls are silent too.
      sound = false;
      Show();
    }
  }
}
