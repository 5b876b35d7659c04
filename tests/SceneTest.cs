using System;
using UnityEngine;
using Xunit;

// The stand-ins keep the engine's state in statics, as Unity does, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test on the example's scene, built as the game's scene is; destroyed after the test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Scene scene = new Scene();

    protected static void Frames(float seconds)
    {
        Time.Run(0.1f, seconds);
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(scene.root);
        UnityEngine.Object.Destroy(scene.prefabs);
        Frames(0.1f);
    }
}
