/*
 * Collapses a tree of boxes into its root step by step, then bursts the root into spheres and a
 * score popup. AddBoxes takes over the root and the boxes; each frame Update raises a shared blend
 * factor t and MoveBoxes pulls childless boxes toward their parents. When t reaches 1 those leaves
 * are unlinked and destroyed, exposing the next layer, until the root has no children.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyBoxArea : MonoBehaviour
{
    private Box mainBox = null;

    private List<Box> boxList = new List<Box>();

    private float t = 0.0f;
    private float time = 0.0f;

    public ScoreEffect scorePrefab = null;
    public Sphere spherePrefab = null;

    private int score;

    public AnimationCurve timeCurve;

    public static FlyBoxArea Instance { get; private set; }

    /// <summary>
    /// True from AddBoxes until the root is destroyed at the end of the collapse.
    /// </summary>
    public bool Busy => mainBox != null;

    void Awake()
    {
        Instance = this;
    }

    public void AddBoxes(Box touchBox, List<Box> boxes, int score)
    {
        t = 0.0f;
        this.score = score;

        mainBox = touchBox;

        foreach (var box in boxes)
        {
            // Keeps world position while moving the box under this area.
            box.transform.SetParent(transform, true);
            boxList.Add(box);
        }

        time = (timeCurve.Evaluate(1.0f / boxList.Count) * 40.0f);
    }

    Box[] FindBoxesWithConnectValue(int c)
    {
        List<Box> list = new List<Box>();

        foreach (var box in boxList)
        {
            if (box.connect == c) list.Add(box);
        }

        return list.ToArray();
    }

    void MoveBoxes(float dt)
    {
        foreach (var box in boxList)
        {
            if (box.parent != null)
            {
                // A box with children stays put until they have all merged into it.
                if (box.childs.Count == 0)
                {
                    box.transform.position = Vector3.Lerp(box.transform.position, box.parent.transform.position, t);
                }
            }
        }
    }

    void CreateSpheres()
    {
        CyveTix.Audio.AudioManager.PlaySound("blob");

        var list = new List<Vector2>()
    {
      new Vector2(-1, 0).normalized,
      new Vector2(1, 0).normalized,
      new Vector2(0, -1).normalized,
      new Vector2(0, 1).normalized,

      new Vector2(1, 1) * 0.75f,
      new Vector2(-1, 1) * 0.75f,
      new Vector2(1, -1) * 0.75f,
      new Vector2(-1, -1) * 0.75f
    };

        for (int i = 0; i < list.Count; i++)
        {
            // Axis directions are unit length at speed 56; diagonals are scaled by 0.75 (length
            // about 1.06) at speed 40.
            var speed = i < 4 ? 56 : 40;

            var newSphere = Instantiate(spherePrefab, transform);
            newSphere.color = mainBox.Color;
            newSphere.Setup(mainBox.transform.position, list[i], speed);
        }
    }

    void Update()
    {
        if (mainBox != null)
        {
            // At 60 fps this adds about 0.25 per frame, so each layer takes roughly four frames.
            t = Mathf.Clamp01(t + Time.deltaTime * 15.0f);

            // Move boxes to parent
            MoveBoxes(t);

            if (t >= 1.0f)
            {
                t = 0.0f;

                List<Box> leaves = new List<Box>();

                foreach (var box in boxList)
                {
                    // Destroy
                    if (box.childs.Count == 0) leaves.Add(box);
                }

                foreach (var box in leaves)
                {
                    // Unlinking lets the parent count as a leaf on the next pass.
                    if (box.parent != null) box.parent.childs.Remove(box);

                    boxList.Remove(box);
                    Destroy(box.gameObject);
                }

                // The burst fires once the root has no children left.
                if (mainBox.childs.Count == 0)
                {
                    CreateSpheres();

                    var scoreEffect = Instantiate(scorePrefab, transform);
                    scoreEffect.Setup(score, mainBox.transform.position);

                    boxList.Clear();

                    Destroy(mainBox.gameObject);

                    mainBox = null;
                }
            }
        }
    }
}
