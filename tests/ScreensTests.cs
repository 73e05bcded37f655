/*
 * Checks SceneStackManager without a server: two minimal scene files, each holding one object with
 * a BundleProbe, are written to a temp folder used as both resource and data directory, and
 * pushing and popping scenes is then judged by the active scene's name and by the bundle each
 * probe saw in Awake.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Notes the bundle that its scene's controller would get in Awake.
public class BundleProbe : MonoBehaviour
{
    /// <summary>
    /// Static, so it holds the bundle seen by the most recently woken probe and is overwritten,
    /// with null too, on each scene load.
    /// </summary>
    public static BundleData Last;

    void Awake() { Last = SceneStackManager.Instance.Bundle; }
}

public class ScreensTests : IDisposable
{
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "game-screens-" + Guid.NewGuid().ToString("N"));
    private readonly Engine.Player _player;

    public ScreensTests()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "Scenes"));
        foreach (string scene in new[] { "City", "StageInfo" })
        {
            // Each scene file names its scene and holds one child, Probe, carrying the BundleProbe
            // component.
            File.WriteAllText(Path.Combine(_dir, "Scenes", scene + ".json"),
                "{\"name\": \"" + scene + "\", \"children\": [{\"name\": \"Probe\", \"components\": [{\"type\": \"BundleProbe\"}]}]}");
        }
        // The directories are set before the Player is built; its output goes to a StringWriter.
        Engine.Runtime.ResourcesDir = _dir;
        Engine.Runtime.DataDir = _dir;
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        // The runtime is reset before the directories are cleared and the folder is deleted.
        Engine.Runtime.Reset();
        Engine.Runtime.DataDir = null;
        Engine.Runtime.ResourcesDir = null;
        Directory.Delete(_dir, true);
    }

    private void Go(Action<SceneStackManager> action)
    {
        // The action runs on the runtime's loop, and one frame then runs before the test reads the
        // active scene.
        Engine.Runtime.Run(() => action(SceneStackManager.Instance));
        _player.Run("frames 1");
    }

    [Fact]
    public void PushThenPopReturnsToThePreviousSceneWithItsBundle()
    {
        BundleData cityBundle = new BundleData(new object[] { "Campaign.1", true });

        Go(stack => stack.PushScene(SceneType.City, cityBundle));
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        Assert.Same(cityBundle, BundleProbe.Last);
        // A single scene on the stack has nothing to go back to.
        Assert.False(SceneStackManager.Instance.HasBackScene());

        Go(stack => stack.PushScene(SceneType.StageInfo, null));
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);
        Assert.Null(BundleProbe.Last);
        Assert.True(SceneStackManager.Instance.HasBackScene());

        Go(stack => stack.PopScene());
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        // After the pop the City's probe sees the very same bundle object again, so the stack
        // keeps each scene's bundle with it.
        Assert.Same(cityBundle, BundleProbe.Last);
        Assert.False(SceneStackManager.Instance.HasBackScene());
    }
}
