using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// The popup showing a match's score where the match was.
/// </summary>
public class ScoreEffect : MonoBehaviour
{
    public TextMeshProUGUI text;

    public void Setup(int score, Vector3 position)
    {
        transform.position = position;
        text.text = score.ToString("n0", new CultureInfo("en-US"));
    }
}
