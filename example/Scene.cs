/*
 * The scene's object tree is built under root, which stays inactive until the end of the
 * constructor, so components become active only after all their fields are set. The camera object
 * carries the shader, the camera and the canvas changer; the five panels hang under the dialog
 * group, each starting inactive with an Animator; and the match effect, loading text and title
 * follow. Prefab objects are parented under prefabs rather than root. The dialogs array is shared
 * by the group, which opens panels by object name, and by Program, which scans it to find open
 * dialogs, so the object names given here are the ones commands use. The static helpers create one
 * named child each and fill in the parts the panels need.
 */
using CyveTix.Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Does Unity's part of loading the game's scene: builds its objects in code out of the game's
/// classes, sets their fields and wires the controls to their handlers, then activates it.
/// Prefabs wait under an inactive holder, as assets do.
/// </summary>
public class Scene
{
    public readonly GameObject root = new GameObject("Scene");
    /// <summary>
    /// Prefab objects are kept here, outside root, so they stay inactive when the scene is
    /// activated.
    /// </summary>
    public readonly GameObject prefabs = new GameObject("Prefabs");
    /// <summary>
    /// This order decides the order in which Print lists dialogs that become active in the same
    /// step.
    /// </summary>
    public readonly UISimpleDialog[] dialogs;
    public readonly OptionsPanel options;
    public readonly PausePanel pause;
    public readonly HelpPanel help;
    public readonly RecordPanel records;
    public readonly ResultPanel result;
    public readonly CameraShader shader;
    public readonly CanvasChanger canvas;
    public readonly FlyBoxArea effect;
    public readonly LoadingText loading;
    public readonly HeadBase title;

    public Scene()
    {
        // Components added while root is inactive wait for the SetActive(true) at the end.
        root.SetActive(false);
        prefabs.SetActive(false);
        // options and pause share this one array instance.
        Color[] hapticColors = { new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.8f, 0.3f) };

        // The camera object carries the CameraShader, the Camera and the CanvasChanger together;
        // Program reads the orthographic size through Camera.main.
        shader = Add<CameraShader>("Main Camera", root.transform);
        shader.gameObject.AddComponent<Camera>();
        shader.mat = new Material();
        canvas = shader.gameObject.AddComponent<CanvasChanger>();
        // The canvas scaler sits on its own object, and the changer holds a reference to it.
        canvas.canvasScaler = Add<CanvasScaler>("Canvas", root.transform);
        canvas.resolutions = new[] { new Vector2(1080, 1920), new Vector2(1080, 2340) };
        canvas.orthoBasic = 10;
        // GameManager's Awake passes its haptic options to HapticFeedback.
        Add<GameManager>("GameManager", root.transform);
        var group = Add<UISimpleDialogGroup>("Dialogs", root.transform);

        options = Dialog<OptionsPanel>("options", group.transform);
        // Each slider's change listener is the panel's own update handler.
        options.soundVolume = Slider("sound volume", options, options.UpdateSoundVolume);
        options.musicVolume = Slider("music volume", options, options.UpdateMusicVolume);
        options.hapticColors = hapticColors;
        options.textHaptic = Add<TextMeshProUGUI>("haptic", options.transform);
        options.imageHaptic = Add<Image>("haptic button", options.transform);
        options.buttons = new Image[3];
        options.symbols = new Image[3];
        // Three colour buttons, each with its suit symbol as a child image.
        for (int i = 0; i < 3; i++)
        {
            options.buttons[i] = Add<Image>("colour button " + (i + 1), options.transform);
            options.symbols[i] = Add<Image>("suit symbol " + (i + 1), options.buttons[i].transform);
        }
        options.buttonColors = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(1, 1, 1) };
        options.SuitToggle = Add<Toggle>("suit", options.transform);
        options.SuitToggle.onValueChanged.AddListener(options.SuitToggleChange);

        pause = Dialog<PausePanel>("pause", group.transform);
        pause.soundVolume = Slider("sound volume", pause, pause.UpdateSoundVolume);
        pause.musicVolume = Slider("music volume", pause, pause.UpdateMusicVolume);
        pause.hapticColors = hapticColors;
        pause.currentScore = Add<TextMeshProUGUI>("score", pause.transform);
        pause.textHaptic = Add<TextMeshProUGUI>("haptic", pause.transform);
        pause.imageHaptic = Add<Image>("haptic button", pause.transform);

        help = Dialog<HelpPanel>("help", group.transform);
        // The pager's content holds the pages, and the content object is a child of the pager.
        help.horizontal = Add<HorizontalScrollSnap>("pager", help.transform);
        help.horizontal.content = new GameObject("pages").transform;
        help.horizontal.content.SetParent(help.horizontal.transform);
        var marks = new GameObject("page marks").transform;
        marks.SetParent(help.transform);
        // Three pages and three marks; only the first mark is named "page mark", and it becomes
        // pageMark.
        for (int i = 1; i <= 3; i++)
        {
            Add<TextMeshProUGUI>("page " + i, help.horizontal.content).text = "how to play, page " + i;
            Add<Image>(i == 1 ? "page mark" : "page dot", marks);
        }
        help.pageMark = marks.GetChild(0);
        help.buttonText = Add<TextMeshProUGUI>("button", help.transform);
        // Page changes on the pager reach the help panel's PageChange.
        help.horizontal.pageChanged.AddListener(help.PageChange);

        records = Dialog<RecordPanel>("records", group.transform);
        // The today and all-time tables have three rows each.
        records.recordsToday = Rows("today", records.transform);
        records.recordsAlltime = Rows("all-time", records.transform);

        result = Dialog<ResultPanel>("result", group.transform);
        result.textTimeBonus = Add<TextMeshProUGUI>("time bonus", result.transform);
        result.textBlockBonus = Add<TextMeshProUGUI>("move bonus", result.transform);
        result.textNew = Add<TextMeshProUGUI>("new record", result.transform);
        result.textNew.text = "NEW";
        result.textScore = Add<TextMeshProUGUI>("score", result.transform);
        // The score animator starts disabled, so Widgets does not print it until something enables
        // it.
        result.scoreAnimator = result.textScore.gameObject.AddComponent<Animator>();
        result.scoreAnimator.enabled = false;
        result.resultView = new GameObject("rows").transform;
        result.resultView.SetParent(result.transform);
        // The row prefab lives under prefabs; each of its five texts is a child, and "x" and "="
        // are preset.
        result.resultPrefab = Add<ResultItem>("row", prefabs.transform);
        result.resultPrefab.gameObject.AddComponent<Image>();
        result.resultPrefab.textNum = Add<TextMeshProUGUI>("colours", result.resultPrefab.transform);
        result.resultPrefab.textX = Add<TextMeshProUGUI>("x", result.resultPrefab.transform);
        result.resultPrefab.textX.text = "x";
        result.resultPrefab.textCount = Add<TextMeshProUGUI>("count", result.resultPrefab.transform);
        result.resultPrefab.textR = Add<TextMeshProUGUI>("=", result.resultPrefab.transform);
        result.resultPrefab.textR.text = "=";
        result.resultPrefab.textResult = Add<TextMeshProUGUI>("points", result.resultPrefab.transform);
        // Both particle objects start inactive, so Widgets hides them.
        result.endParticles = new GameObject("particles");
        result.endParticlesS = new GameObject("particles small");
        result.endParticles.transform.SetParent(result.transform);
        result.endParticlesS.transform.SetParent(result.transform);
        result.endParticles.SetActive(false);
        result.endParticlesS.SetActive(false);
        result.imageProgress = Add<Image>("countdown", result.transform);

        dialogs = new UISimpleDialog[] { options, pause, help, records, result };
        // The group and Scene.dialogs hold the same array.
        group.dialogs = dialogs;

        effect = Add<FlyBoxArea>("match effect", root.transform);
        // The sphere and score popup prefabs live under prefabs; the popup also carries ClearText,
        // which Print triggers.
        effect.spherePrefab = Add<Sphere>("sphere", prefabs.transform);
        effect.scorePrefab = Add<ScoreEffect>("score popup", prefabs.transform);
        effect.scorePrefab.text = Add<TextMeshProUGUI>("popup", effect.scorePrefab.transform);
        effect.scorePrefab.gameObject.AddComponent<ClearText>();
        // A linear curve from (0, 0) to (1, 1).
        effect.timeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        loading = Add<LoadingText>("loading", root.transform);
        loading.infoText = Add<TextMeshProUGUI>("loading label", loading.transform);
        loading.infoText.text = "LOADING";
        loading.maxTime = 0.5f;

        title = Add<HeadBase>("title", root.transform);
        title.rt = Rect("title", title.transform);
        title.st = Rect("title shadow", title.transform);
        // These four values are given to the title alongside its text and shadow RectTransforms.
        title.SizeX = 10;
        title.SizeY = 5;
        title.SpeedX = 2;
        title.SpeedY = 3;

        // Activation happens only now, after every field above is set.
        root.SetActive(true);
    }

    /// <summary>
    /// Creates an object with the given name under parent and returns its new T component.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj.AddComponent<T>();
    }

    static RectTransform Rect(string name, Transform parent)
    {
        // Passing typeof(RectTransform) makes the object's transform a RectTransform, which the
        // cast relies on.
        var obj = new GameObject(name, typeof(RectTransform));
        obj.transform.SetParent(parent);
        return (RectTransform)obj.transform;
    }

    static T Dialog<T>(string name, Transform group) where T : UISimpleDialog, new()
    {
        T dialog = Add<T>(name, group);
        dialog.gameObject.AddComponent<Animator>();
        // Dialogs stay inactive until Show activates them.
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    static Slider Slider(string name, Component dialog, UnityAction handler)
    {
        Slider slider = Add<Slider>(name, dialog.transform);
        // Slider values run from 0 to 100, as the sound and music commands use them.
        slider.maxValue = 100;
        slider.onValueChanged.AddListener(handler);
        return slider;
    }

    static UITextList[] Rows(string name, Transform parent)
    {
        var rows = new UITextList[3];
        for (int i = 0; i < 3; i++)
        {
            // Rows are named "<name> 3", "<name> 4" and "<name> 5", and each holds two texts, a
            // colours column and a best column, for SetText's columns 0 and 1.
            rows[i] = Add<UITextList>(name + " " + (i + 3), parent);
            rows[i].texts = new[] { Add<TextMeshProUGUI>(rows[i].gameObject.name + " colours", rows[i].transform), Add<TextMeshProUGUI>(rows[i].gameObject.name + " best", rows[i].transform) };
        }
        return rows;
    }
}
