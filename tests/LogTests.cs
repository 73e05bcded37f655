using System;
using System.IO;
using BRIVETO.Logging;
using UnityEngine;
using Xunit;

public class LogTests : IDisposable
{
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    private readonly Engine.Player _player;

    public LogTests()
    {
        Engine.Runtime.ResourcesDir = Path.Combine(AppContext.BaseDirectory, "data");
        Engine.Runtime.DataDir = _dataDir;
        _player = new Engine.Player(new StringWriter());
        LogManager.Instance.Clear();
    }

    public void Dispose()
    {
        Engine.Runtime.Reset();
        Engine.Runtime.ResourcesDir = null;
        Engine.Runtime.DataDir = null;
        if (Directory.Exists(_dataDir))
            Directory.Delete(_dataDir, true);
    }

    [Fact]
    public void EntriesAreListedAndFilteredByTypeAndByTag()
    {
        _player.Start("LogConsole");
        Log.LogI("Battle", "turn begins");
        Log.LogW("Battle", "slow turn");
        Log.LogE("Network", "timed out");
        _player.Run("click LogLayer/ButtonLog");
        LogLayer layer = UnityEngine.Object.FindObjectOfType<LogLayer>();
        Assert.Contains("turn begins", layer._txtLog.text);
        Assert.Contains("timed out", layer._txtLog.text);

        layer.OnLogTypeChanged((int)BRIVETO.Logging.LogType.Error);
        Assert.Contains("timed out", layer._txtLog.text);
        Assert.DoesNotContain("slow turn", layer._txtLog.text);

        layer.OnLogTypeChanged((int)BRIVETO.Logging.LogType.Info);
        layer.OnTagChanged(LogManager.Instance.Tags.IndexOf("Battle") + 1);
        Assert.Contains("slow turn", layer._txtLog.text);
        Assert.DoesNotContain("timed out", layer._txtLog.text);
    }
}
