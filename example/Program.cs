/*
 * Console driver for the scene. The scene is built once and one frame step runs before the first
 * print; after that, each input line is split into words and passed to Command, the frames it asks
 * for are run, and Print reports the result. Print and Command share the list open: Print keeps it
 * in the order dialogs became active, and Command treats its last entry as the dialog that tap,
 * sound, music and suit act on. clockRunning decides whether Frames advances GameTimeUtility, and
 * clockShown limits the clock's output to one line per whole second. A malformed command throws
 * UsageException, which the loop catches: it prints the usage line and skips both frames and
 * Print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CyveTix.Game.Data;
using CyveTix.Game.UI;
using CyveTix.Game.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// Does Unity's part for the game: builds the scene, runs its frames (0.1 s each) and passes the
// player's taps, typed one a line, to their handlers. After each command it prints what the screen
// shows; what the stand-ins log (sounds, vibrations, Debug.Log) is printed as it happens.
// Arguments: the screen's width and height in pixels (1080 1920 if left out).
const float Step = 0.1f;
const string Usage = "usage: options | records | help | pause SCORE | result TIME_BONUS MOVE_BONUS COLORS SCORE COLORS:COUNT... | tap HANDLER [N] | sound V | music V | suit on|off | match BOXES SCORE | fade SPEED | wait SECONDS | clock MODE START LIMIT | count DIGITS NUMBER | stat ID | stats";

// The size is read only when exactly two arguments are given; with any other count, every argument
// is ignored and the screen keeps its defaults.
if (args.Length == 2)
{
    // A non-integer argument throws FormatException here, which ends the program before the scene
    // is built.
    Screen.width = int.Parse(args[0]);
    Screen.height = int.Parse(args[1]);
    // The safe area covers the whole screen, so nothing is inset.
    Screen.safeArea = new Rect(0, 0, Screen.width, Screen.height);
}
var scene = new Scene();
var open = new List<UISimpleDialog>();
bool clockRunning = false;
// int.MinValue differs from every whole second, so a new clock always prints its first value.
int clockShown = int.MinValue;
Frames(Step);
Console.WriteLine($"canvas: reference resolution {scene.canvas.canvasScaler.referenceResolution}, camera size {Camera.main.orthographicSize:0.##}");
Print();

string line;
while ((line = Console.ReadLine()) != null)
{
    // Only spaces separate words, and runs of spaces give no empty words, so "tap  Close" works;
    // tabs stay inside words.
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A blank line is neither echoed nor answered with a print.
    if (word.Length == 0)
        continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        Frames(Command(word));
    }
    catch (UsageException)
    {
        Console.WriteLine(Usage);
        continue;
    }
    // Print runs only after a command that succeeded, so it is also what brings open up to date
    // for the next command's top.
    Print();
}

// Runs the command and gives the seconds of frames to run after it.
float Command(string[] word)
{
    // top comes from open as the last Print left it; it is null when no dialog is shown, and every
    // command that needs it then raises a usage error.
    UISimpleDialog top = open.LastOrDefault();
    switch (word[0])
    {
        case "options":
        case "records":
        case "help":
            // The word must equal the dialog object's name ("options", "records", "help" in
            // Scene); the group ignores any other name.
            UISimpleDialogGroup.Instance.Show(word[0], () => Console.WriteLine(word[0] + " closed"));
            break;
        case "pause":
            // pause receives its score as a boxed int, while result below receives strings.
            scene.pause.Show(new Dictionary<string, object> { ["score"] = Int(word, 1) }, choice => Console.WriteLine("pause closed with choice " + choice));
            break;
        case "result":
            var blocks = new Dictionary<int, int>();
            // Each word after the fifth is COLORS:COUNT, e.g. "3:2" gives blocks[3] = 2; a
            // repeated colour count overwrites the earlier one, and a word without a colon is a
            // usage error.
            foreach (string block in word.Skip(5))
                blocks[Int(block.Split(':'), 0)] = Int(block.Split(':'), 1);
            var data = new Dictionary<string, object>
            {
                ["time_bonus"] = Int(word, 1).ToString(),
                ["move_bonus"] = Int(word, 2).ToString(),
                ["color_count"] = Int(word, 3).ToString(),
                ["score"] = Int(word, 4).ToString(),
                ["blocks"] = blocks
            };
            scene.result.Show(data, () => Console.WriteLine("result closed"));
            break;
        case "tap":
            // GetMethod finds only public methods: "tap Close" looks for Close(), and "tap X 2"
            // looks for X(int); words after the third are ignored.
            MethodInfo handler = top?.GetType().GetMethod(Word(word, 1), word.Length > 2 ? new[] { typeof(int) } : Type.EmptyTypes);
            if (handler == null)
                throw new UsageException();
            handler.Invoke(top, word.Length > 2 ? new object[] { Int(word, 2) } : null);
            break;
        case "sound":
        case "music":
            // The field is looked up by name, soundVolume or musicVolume, so this works only on a
            // dialog with such a public Slider field, which Scene gives options and pause.
            var slider = top?.GetType().GetField(word[0] + "Volume")?.GetValue(top) as Slider;
            if (slider == null)
                throw new UsageException();
            slider.value = Number(word, 1);
            break;
        case "suit":
            // && binds tighter than ||, so the command is rejected when options isn't on top, or
            // when the word is neither on nor off.
            if (top != scene.options || Word(word, 1) != "on" && word[1] != "off")
                throw new UsageException();
            scene.options.SuitToggle.isOn = word[1] == "on";
            break;
        case "match":
            int count = Int(word, 1);
            int score = Int(word, 2);
            // At least one box is needed, because boxes[0] is the match's root.
            if (count < 1)
                throw new UsageException();
            var boxes = new List<Box>();
            // The boxes form a chain along x: for "match 3 500", box 1 at x 0 is the root, box 2
            // is its child and box 3 is box 2's child, all in the same blue.
            for (int i = 0; i < count; i++)
            {
                Box box = new GameObject("box " + (i + 1)).AddComponent<Box>();
                box.transform.position = new Vector3(i, 0, 0);
                box.Color = new Color(0.2f, 0.4f, 1);
                if (i > 0)
                {
                    box.parent = boxes[i - 1];
                    box.parent.childs.Add(box);
                }
                boxes.Add(box);
            }
            scene.effect.AddBoxes(boxes[0], boxes, score);
            break;
        case "fade":
            CameraShader.Instance.Fade(Number(word, 1), () => Console.WriteLine("fade callback"));
            break;
        case "wait":
            // For example, "wait 1.5" runs 15 frames; "wait 0" runs none but still prints.
            return Number(word, 1);
        case "clock":
            // TryParse also accepts numeric strings and ignores case, so IsDefined is what rejects
            // numbers outside the enum.
            if (!Enum.TryParse(Word(word, 1), true, out GameTimeUtility.TimeState mode) || !Enum.IsDefined(mode))
                throw new UsageException();
            TimeSpan start = TimeSpan.FromSeconds(Number(word, 2));
            TimeSpan limit = TimeSpan.FromSeconds(Number(word, 3));
            GameTimeUtility.RemoveEvents();
            // The reset makes the new clock's first second print even if it equals the last one
            // shown.
            clockShown = int.MinValue;
            GameTimeUtility.TimeChanged += time =>
            {
                // The cast truncates, so 2.95 s shows as 2; a line is printed only when the whole
                // second changes.
                if ((int)time.TotalSeconds != clockShown)
                    Console.WriteLine($"clock: {clockShown = (int)time.TotalSeconds} s");
            };
            GameTimeUtility.TimeLimit += time => Console.WriteLine($"clock: time limit {time.TotalSeconds} s reached, time {GameTimeUtility.Time.TotalSeconds:0.#} s, used {GameTimeUtility.TimeUsed.TotalSeconds:0.#} s");
            // Init comes after the handlers are attached, so anything it raises reaches them.
            GameTimeUtility.Init(start, limit, mode);
            // Once set, this is never cleared, so every later Frames call advances the clock.
            clockRunning = true;
            break;
        case "count":
            var counter = new ScoreCounter(Int(word, 1));
            counter.SetScore(Int(word, 2));
            var shown = new List<string> { counter.ToString() };
            // The counter's text after each UpdateNumbers is recorded until a call leaves it
            // unchanged; the starting text is the first entry.
            for (counter.UpdateNumbers(); counter.ToString() != shown.Last(); counter.UpdateNumbers())
                shown.Add(counter.ToString());
            Console.WriteLine("counter: " + string.Join(" ", shown));
            break;
        case "stat":
            StatisticsData statistic = GameStatistics.GetStatisticsData(Word(word, 1));
            Console.WriteLine(statistic == null ? "no statistic " + word[1] : "statistic " + statistic.Id);
            break;
        case "stats":
            Console.WriteLine("statistics: " + string.Join(", ", GameStatistics.Statistics.GetStatisticsIds()));
            break;
        default:
            throw new UsageException();
    }
    // Every other command runs one frame step after it.
    return Step;
}

void Frames(float seconds)
{
    // The count is seconds / Step rounded, e.g. 1 → 10 frames and 0.04 → 0.
    for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
    {
        Time.Run(Step, Step);
        // The game clock advances by the same step after each frame.
        if (clockRunning)
            GameTimeUtility.Update(Step);
    }
}

// The open dialogs, the label, the title, the fade and the match effect. A score popup is shown
// once, then its animation's end calls ClearText.DestroyText, as the animation event does in Unity.
void Print()
{
    // Newly active dialogs are appended, so the latest one opened becomes top; a dialog opened and
    // closed within a single command never appears.
    open.AddRange(scene.dialogs.Where(dialog => dialog.gameObject.activeSelf && !open.Contains(dialog)));
    // Closed dialogs leave the list, so one that is reopened later is appended again at the end.
    open.RemoveAll(dialog => !dialog.gameObject.activeSelf);
    foreach (UISimpleDialog dialog in open)
    {
        Console.WriteLine($"[{dialog.gameObject.name}] plays {dialog.GetComponent<Animator>().state}");
        Widgets(dialog.transform);
    }
    Console.WriteLine($"loading: \"{scene.loading.infoText.text}\", title at {scene.title.rt.localPosition}, its shadow at {scene.title.st.localPosition}");
    // The blend value is printed only while the shader is enabled.
    if (scene.shader.enabled)
        Console.WriteLine($"screen blend: {scene.shader.BlendValue:0.00}");
    Widgets(scene.effect.transform);
    var spheres = new List<Sphere>();
    for (int i = 0; i < scene.effect.transform.childCount; i++)
    {
        Transform child = scene.effect.transform.GetChild(i);
        if (child.GetComponent<Sphere>() is Sphere sphere)
            spheres.Add(sphere);
        child.GetComponent<ClearText>()?.DestroyText();
    }
    if (spheres.Count > 0)
        Console.WriteLine($"  {spheres.Count} spheres {spheres[0].color} at " + string.Join(" ", spheres.Select(sphere => sphere.transform.position)));
}

void Widgets(Transform parent)
{
    for (int i = 0; i < parent.childCount; i++)
    {
        GameObject obj = parent.GetChild(i).gameObject;
        // An inactive object is skipped along with its whole subtree.
        if (!obj.activeSelf)
            continue;
        // A disabled text is not printed, but the object's children are still visited.
        if (obj.GetComponent<TextMeshProUGUI>() is { enabled: true } text)
            Console.WriteLine($"  {obj.name}: \"{text.text}\"");
        if (obj.GetComponent<Slider>() is Slider slider)
            Console.WriteLine($"  {obj.name}: {slider.value:0.##} of {slider.maxValue}");
        if (obj.GetComponent<Toggle>() is Toggle toggle)
            Console.WriteLine($"  {obj.name}: " + (toggle.isOn ? "on" : "off"));
        if (obj.GetComponent<Image>() is { enabled: true } image)
            Console.WriteLine($"  {obj.name}: {image.color}" + (image.fillAmount < 1 ? $", filled {image.fillAmount:0.00}" : ""));
        if (obj.GetComponent<Animator>() is { enabled: true } animator)
            Console.WriteLine($"  {obj.name} plays {animator.state}");
        if (obj.GetComponent<Box>() != null)
            Console.WriteLine($"  {obj.name} at {obj.transform.position}");
        // A pager is shown as its 1-based page number, and its pages are not descended into.
        if (obj.GetComponent<HorizontalScrollSnap>() is HorizontalScrollSnap pager)
            Console.WriteLine($"  {obj.name}: page {pager.CurrentPage + 1} of {pager.PageCount}");
        else
            Widgets(obj.transform);
    }
}

// These helpers turn a missing or unparsable word into a usage error; the invariant culture makes
// "1.5" parse the same on any system locale.
static int Int(string[] word, int index) => word.Length > index && int.TryParse(word[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : throw new UsageException();
static float Number(string[] word, int index) => word.Length > index && float.TryParse(word[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : throw new UsageException();
static string Word(string[] word, int index) => word.Length > index ? word[index] : throw new UsageException();

class UsageException : Exception
{
}
