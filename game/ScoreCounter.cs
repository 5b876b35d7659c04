/*
 * Keeps a score and a fixed-width row of displayed digits that roll toward the score's digits by
 * one step per UpdateNumbers call. ToString returns the displayed digits, and Score returns the
 * real value.
 */
using UnityEngine;

public class ScoreCounter
{
    public int count;
    int[] numbers;
    int[] wanted;
    public int curr;
    public int Score{get{ return curr;}}

    public ScoreCounter(int count)
    {
        InitWithCount(count);
    }

    public void InitWithCount(int count)
    {
        this.count = count;
        numbers = new int[count];
        wanted = new int[count];
        ResetNumbers();
        curr = 0;
    }

    public void ResetNumbers()
    {
        for (int i = 0; i < count; i++)
        {
            numbers[i] = 0;
            wanted[i] = 0;
        }
    }
    public void SetScore(int score)
    {
        curr = score;
        UpdateWanted();
    }
    void UpdateWanted()
    {
        int val = curr;
        for (int i = 0; i < count; i++)
        {
            // Fills digits from the right and drops any beyond count, so count 3 with score 1234
            // gives 2, 3, 4.
            wanted[count - 1 - i] = val % 10;
            val /= 10;
        }
    }

    public void AddScore(int score)
    {
        curr += score;
        UpdateWanted();
    }

    public void UpdateNumbers()
    {
        for (int i = 0; i < count; i++)
        {
            if (wanted[i] != numbers[i])
            {
                // Each call moves a mismatched digit up by one and wraps after 9, so 8 reaches 2
                // in four calls, via 9, 0 and 1.
                numbers[i] = (numbers[i] + 1) % 10;
            }
        }
    }

    public override string ToString()
    {
        string text = "";
        for (int i = 0; i < count; i++)
        {
            text += numbers[i].ToString();
        }

        return text;
    }
}
