/*
 * Cycles the loading label through four dotted variants, advancing one step each time maxTime
 * seconds pass; the label is left untouched until the first step.
 */
using TMPro;
using UnityEngine;

public class LoadingText : MonoBehaviour
{
    string[] textList = { "LOADING", ".LOADING.", "..LOADING..", "...LOADING..." };
    public TextMeshProUGUI infoText;
    int counter;
    public float maxTime;
    float timer;

    void Awake()
    {
        timer = maxTime;
    }


    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            timer = maxTime;
            counter++;
            counter %= textList.Length;
            infoText.text = textList[counter];
        }
    }
}
