using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BRIVETO.PlayFab;
using Engine;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 30: the balance loop, started at its own scene: a seeded test battle is fetched, fought
// and logged, then the next one is fetched.
[Collection("Server")]
public class BalanceTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "balance-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public BalanceTests()
    {
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    [Fact]
    public void OneLoopAppendsTheBattleIdAndARatioToTheLog()
    {
        _player.Start("LoadingBalance");
        _player.Run("wait 6");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        for (int i = 0; i < 120 && SceneManager.GetActiveScene().name != "LoadingBalance"; i++)
        {
            _player.Run("wait 1");
        }
        Assert.Equal("LoadingBalance", SceneManager.GetActiveScene().name);

        string log = Assert.Single(Directory.GetFiles(Path.Combine(_folder, "Logs")));
        string[] line = File.ReadAllLines(log).Last().Split(", ");
        Assert.Equal("5EED000000000002", line[0]);
        Assert.True(float.Parse(line[1], CultureInfo.InvariantCulture) > 0);
        Assert.InRange(Math.Abs(float.Parse(line[2], CultureInfo.InvariantCulture)), 1f, 2f);
        // The loop goes on with the next seeded battle.
        _player.Run("wait 5");
        Assert.Equal("5EED000000000003", DataManagement.Instance.BattleDataManager.DefenderId);
    }
}
