/*
 * Tests the fade shader, canvas scaling, loading label, title sway, popup removal, score counter
 * and match effect by stepping the stub frame loop. Most tests use Frames from SceneTest. The
 * loading test calls Time.Run directly so that each step is one 0.2 s frame. The match test builds
 * its own linked boxes with Box and reads what the effect object holds using Children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void FadeUpReachesOneAndCallsBackOnceThenFadeDownReachesZeroAndDisables()
    {
        int calls = 0;
        scene.shader.Fade(2, () => calls++);
        Frames(1);
        Assert.Equal(1, scene.shader.BlendValue);
        // Fading up to 1 calls back once and leaves the shader enabled; fading down to 0 calls
        // back again and disables it.
        Assert.Equal(1, calls);
        Assert.True(scene.shader.enabled);

        scene.shader.Fade(-2, () => calls++);
        // Fade(-2) moves the blend value off 1 at once, to 0.98, before any frame runs.
        Assert.Equal(0.98f, scene.shader.BlendValue);
        Frames(1);
        Assert.Equal(0, scene.shader.BlendValue);
        Assert.Equal(2, calls);
        Assert.False(scene.shader.enabled);
    }

    [Theory]
    [InlineData(1920, 1920, 10)]
    [InlineData(2340, 2340, 12.1875f)]
    public void CanvasTakesTheResolutionAndCameraSizeOfTheScreensAspect(int height, float referenceHeight, float cameraSize)
    {
        Screen.width = 1080;
        Screen.height = height;
        Frames(0.1f);
        Assert.Equal(referenceHeight, scene.canvas.canvasScaler.referenceResolution.y);
        // At width 1080 the camera size scales with the height over 1920: 1920 gives 10, and 2340
        // gives 10 × 2340 / 1920 = 12.1875.
        Assert.Equal(cameraSize, Camera.main.orthographicSize);
    }

    [Fact]
    public void LoadingLabelCyclesItsFramesEveryMaxTime()
    {
        var shown = new List<string>();
        for (int frame = 0; frame < 12; frame++)
        {
            // Each Run is a single 0.2 s frame, so the label is sampled at 0.2, 0.4 … 2.4 s.
            Time.Run(0.2f, 0.2f);
            shown.Add(scene.loading.infoText.text);
        }
        string[] frames = { "LOADING", ".LOADING.", "..LOADING..", "...LOADING..." };
        // The label moves on at 0.6, 1.2, 1.8 and 2.4 s, that is every 0.6 s, and wraps to the
        // first text after the fourth.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 0 }.Select(i => frames[i]), shown);
    }

    [Fact]
    public void TitleSwaysWithTheShadowAtThreeTimesTheOffset()
    {
        Frames(0.5f);
        // At t = 0.5 s the expected x is sin(2t) × 10 and y is sin(3t) × 5, and the shadow sits at
        // three times each offset.
        Assert.Equal(Mathf.Sin(1) * 10, scene.title.rt.localPosition.x, 3);
        Assert.Equal(Mathf.Sin(1.5f) * 5, scene.title.rt.localPosition.y, 3);
        Assert.Equal(scene.title.rt.localPosition.x * 3, scene.title.st.localPosition.x, 3);
        Assert.Equal(scene.title.rt.localPosition.y * 3, scene.title.st.localPosition.y, 3);
    }

    [Fact]
    public void PopupRemovalDestroysItsObject()
    {
        ClearText popup = new GameObject("popup").AddComponent<ClearText>();
        popup.transform.SetParent(scene.root.transform);
        int count = scene.root.transform.childCount;
        popup.DestroyText();
        Frames(0.1f);
        // DestroyText takes effect within one frame: root loses the child, and the popup is no
        // longer active in the hierarchy.
        Assert.Equal(count - 1, scene.root.transform.childCount);
        Assert.False(popup.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ScoreCounterRollsEachDigitOneStepACallAndDropsDigitsBeyondItsCount()
    {
        var counter = new ScoreCounter(3);
        // With three digits, 1234 keeps only "234". Each UpdateNumbers raises each digit by one
        // toward its target: 000 → 111 → 222 → 233 → 234. AddScore(2) then moves the target to
        // "236", and one step shows "235".
        counter.SetScore(1234);
        var shown = new List<string>();
        for (int call = 0; call < 5; call++)
        {
            counter.UpdateNumbers();
            shown.Add(counter.ToString());
        }
        counter.AddScore(2);
        counter.UpdateNumbers();
        shown.Add(counter.ToString());
        Assert.Equal(new[] { "111", "222", "233", "234", "234", "235" }, shown);
    }

    [Fact]
    public void MatchCollapsesLeafFirstThenBurstsIntoSpheresAndAScore()
    {
        // main sits at x 0 with children chain (x 1) and branch (x −1), and leaf (x 2) hangs under
        // chain. After one step the end boxes leaf and branch have moved onto their parents' x and
        // left the effect.
        Box main = Box(null, 0), chain = Box(main, 1), leaf = Box(chain, 2), branch = Box(main, -1);
        scene.effect.AddBoxes(main, new List<Box> { main, chain, leaf, branch }, 1200);
        Assert.True(scene.effect.Busy);

        Frames(0.1f);
        Assert.Equal(new[] { main, chain }, Children<Box>());
        Assert.Equal(1, leaf.transform.position.x);
        Assert.Equal(0, branch.transform.position.x);

        Frames(0.1f);
        Assert.False(scene.effect.Busy);
        Assert.Empty(Children<Box>());
        Sphere[] spheres = Children<Sphere>();
        // Once all boxes are gone, the burst leaves eight spheres in main's colour and one score
        // effect showing the score with a thousands separator.
        Assert.Equal(8, spheres.Length);
        Assert.All(spheres, sphere => Assert.Equal(main.Color, sphere.color));
        Assert.Equal("1,200", Assert.Single(Children<ScoreEffect>()).text.text);
        Frames(0.1f);
        Assert.Equal(-5.6f, spheres[0].transform.position.x, 3);
    }

    Box Box(Box parent, float x)
    {
        // Builds a box at x in one fixed colour and links it both ways, through parent and the
        // parent's childs list.
        Box box = new GameObject("box").AddComponent<Box>();
        box.transform.position = new Vector3(x, 0, 0);
        box.Color = new Color(1, 0.5f, 0);
        box.parent = parent;
        parent?.childs.Add(box);
        return box;
    }

    T[] Children<T>() where T : Component
    {
        // Collects component T from each child of the effect object, skipping children that lack
        // one.
        return Enumerable.Range(0, scene.effect.transform.childCount).Select(i => scene.effect.transform.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
    }
}
