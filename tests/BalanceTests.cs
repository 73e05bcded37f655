using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Engine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 30: the balance loop, started at its own scene: a seeded test battle is fetched, fought
// and logged, then the next one is fetched.
[Collection("Server")]
public class BalanceTests : GameTest
{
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
