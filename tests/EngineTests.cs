using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static player loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests : IDisposable
{
    /// <summary>
    /// Static because the listener is built from the static Heard method, and the test sets it to 0
    /// before running frames.
    /// </summary>
    private static int _heard;
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter _out = new StringWriter();
    private readonly Engine.Player _player;

    public EngineTests()
    {
        Engine.Runtime.ResourcesDir = Path.Combine(AppContext.BaseDirectory, "data");
        Engine.Runtime.DataDir = _dataDir;
        _player = new Engine.Player(_out);
    }

    public void Dispose()
    {
        Engine.Runtime.Reset();
        Engine.Runtime.DataDir = null;
        Engine.Runtime.ResourcesDir = null;
        if (Directory.Exists(_dataDir))
        {
            Directory.Delete(_dataDir, true);
        }
    }

    [Fact]
    public void LifetimeDestroysItsObjectAfterItsTime()
    {
        _player.Start("Lifetime");
        _player.Run("wait 0.4");
        Assert.NotNull(GameObject.Find("Temp"));
        _player.Run("wait 0.2");
        Assert.Null(GameObject.Find("Temp"));
    }

    [Fact]
    public void CharButtonLabelCyclesOverFourClicks()
    {
        _player.Start("CharButton");
        List<string> labels = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            _player.Run("click CharButton");
            // The buffer is cleared before "show", so the Label line read next comes from this
            // show only.
            _out.GetStringBuilder().Clear();
            _player.Run("show");
            // Single throws if the output has no Label line or more than one.
            labels.Add(_out.ToString().Split('\n').Single(l => l.Trim().StartsWith("Label")).Trim());
        }
        // Each click adds 5, and the fourth click brings the label back to 0.
        Assert.Equal(new[] { "Label \"5\"", "Label \"10\"", "Label \"15\"", "Label \"0\"" }, labels);
    }

    [Fact]
    public void DontDestroyObjectKeepsTheFirstInstanceAcrossASceneLoad()
    {
        _player.Start("Keeper");
        GameObject first = GameObject.Find("Keeper");
        _player.Run("scene Keeper");
        // Checked with != so that GameObject's own equality operator decides whether the object
        // still exists.
        Assert.True(first != null);
        Assert.Equal("DontDestroyOnLoad", first.scene.name);
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), go => go.name == "Keeper");
        Assert.Contains(SceneManager.GetActiveScene().GetRootGameObjects(), go => go.name == "Other");
    }

    [Fact]
    public void TeaserFinishAnimLoadingCallsItsListenersAtStart()
    {
        // The scene is loaded directly rather than through Start, so no frame runs before the
        // listener is set.
        Engine.Runtime.LoadScene("Teaser");
        Component teaser = GameObject.Find("Teaser").GetComponent(Type.GetType("Teaser_FinishAnimLoading, Game"));
        MethodInfo setListener = teaser.GetType().GetMethod("SetListener");
        Type action = setListener.GetParameters()[0].ParameterType;
        // The delegate is built for whatever type SetListener's parameter declares and points at
        // the static Heard.
        setListener.Invoke(teaser, new object[] { Delegate.CreateDelegate(action, typeof(EngineTests).GetMethod(nameof(Heard), BindingFlags.Static | BindingFlags.NonPublic)) });
        _heard = 0;
        _player.Run("frames 3");
        // Three frames give exactly one call, so the listeners run once at start and not on every
        // frame.
        Assert.Equal(1, _heard);
    }

    private static void Heard() { _heard++; }
}
