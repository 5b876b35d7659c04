/*
 * An end-of-game results dialog. Show parses the bonuses, score, color count and per-color block
 * counts from data. It then updates today's and all-time records, builds one row per color count
 * in ascending order, and schedules the score animation to start after the rows. The animation
 * starts an eight-second countdown in UpdateDialog that closes the dialog by itself. Pressing
 * close before the animation skips straight to it, and OnDisable destroys the rows so each Show
 * starts empty.
 */
using UnityEngine;
using CyveTix.Audio;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Globalization;

public class ResultPanel : UISimpleDialog
{
    List<ResultItem> results = new List<ResultItem>();

    public TextMeshProUGUI textBlockBonus;
    public TextMeshProUGUI textTimeBonus;
    public TextMeshProUGUI textScore;
    public TextMeshProUGUI textNew;

    public Animator scoreAnimator;

    public ResultItem resultPrefab;
    public Transform resultView;

    public GameObject endParticles;
    public GameObject endParticlesS;

    bool timing = false;

    bool button = false;

    const float countTime = 8f;
    float timer = countTime;
    public Image imageProgress;

    void OnDisable()
    {
        foreach(ResultItem item in results)
        {
            Destroy(item.gameObject);
        }
        results.Clear();
    }

    int ToScoreValue(int count)
    {
        // ToScoreValue(4) is 400; each row's points multiply this by its block count.
        return count * 100;
    }

    int SortByValue(int a, int b)
    {
        if (a < b)
            return -1;
        else if (a > b)
            return 1;
        else 
			return 0;
    }
    public override void Show(Dictionary<string, object> data, UnityAction action)
    {
        base.Show(data, action);
        // Both stay false until the score animation starts, so the countdown waits for it and a
        // first press reveals the rows.
        timing = false;
        button = false;
        // Each of these entries must be a string holding an integer: as string yields null for any
        // other type, and int.Parse(null) throws.
        int timeBonus = int.Parse (data ["time_bonus"] as string);
        int blockBonus = int.Parse (data ["move_bonus"] as string);
        int colorCount = int.Parse (data ["color_count"] as string);
        int score = int.Parse (data ["score"] as string);
        Dictionary<int, int> blocks = (data ["blocks"] as Dictionary<int, int>);

        // A zero bonus is shown as a dash rather than 0.
        textTimeBonus.text = timeBonus == 0 ? "-" : timeBonus.ToString("n0", new CultureInfo("en-US"));
        textBlockBonus.text = blockBonus == 0 ? "-" : blockBonus.ToString("n0", new CultureInfo("en-US"));

        endParticles.SetActive(true);
        endParticlesS.SetActive(true);
        timer = countTime;

        textScore.text = score.ToString("n0", new CultureInfo("en-US"));

        // Today's best is handed the score every time, but the all-time record is compared before
        // it is written, so an equal score does not count as new.
        GameManager.SetBestToday(colorCount, score);
        if (score > GameManager.GetBestResult(colorCount))
        {
            GameManager.SetBestResult(colorCount, score);
            textNew.gameObject.SetActive(true);
            AudioManager.PlaySoundAfterDelay("newrecord", 1f, 1f);
        }
        else
            textNew.gameObject.SetActive(false);


        int index = 0;
        List<int> keys = new List<int>(blocks.Keys);
        // Example: blocks {5: 2, 3: 4} gives a row for 3 colors × 4 = 1,200 points, then a row for
        // 5 colors × 2 = 1,000 points.
        keys.Sort(SortByValue);
        foreach (int colors in keys)
        {
            var count = blocks[colors];
            var item = Instantiate(resultPrefab, resultView);
            item.Setup(index);
            int points = ToScoreValue(colors) * count;
            item.SetValues(colors, count, points);
            results.Add(item);
            index++;
        }
        // With two rows the delay is 0.25 × 3 + 1.5 = 2.25 seconds.
        Invoke("PlayScoreAnimation", 0.25f * (index + 1) + 1.5f);
        AudioManager.PlaySound("dialog");
        ShowAnimation("ShowPausePanel");

    }

    void PlayScoreAnimation()
    {
        HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop, HapticFeedbackLevel.HeavyClick);
        AudioManager.PlaySound("show_score");
        scoreAnimator.enabled = true;
        scoreAnimator.Play(0);
        timing = true;
        button = true;
    }

    public override void Close()
    {
        if (button)
        {
            HapticFeedback.Instance.vibrate(HapticFeedbackType.Pop);
            CyveTix.Audio.AudioManager.PlaySound("button");
            CyveTix.Audio.AudioManager.PlaySound("dialog");
            HideAnimation("HidePausePanel");
        }
        else
        {
            // Before the animation, a close press reveals every row at once, cancels the pending
            // timed call and starts the score animation immediately.
            foreach (ResultItem item in results)
            {
                item.ShowNow();
            }
            CancelInvoke("PlayScoreAnimation");
            PlayScoreAnimation();
        }
    }

    protected override void UpdateDialog()
    {
        if (timing)
        {
            timer = Mathf.Clamp(timer - Time.deltaTime, 0, countTime);
            // fillAmount runs from 1 down to 0 over the eight seconds.
            imageProgress.fillAmount = timer / countTime;

            if (timer <= 0)
            {
                timing = false;
                // The timeout reuses Close, which hides the dialog because button is still true at
                // this point.
                Close();
                button = false;
            }
        }
    }
}
