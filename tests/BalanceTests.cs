using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Engine;
using UnityEngine.SceneManagement;
using Xunit;

// The balance loop, started at its own scene: a seeded test battle is fetched, fought, logged and
// its result kept by the server, then the next one is fetched.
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
        Assert.DoesNotContain(UnityEngine.Debug.Lines, l => l.StartsWith("[exception]"));

        string log = Assert.Single(Directory.GetFiles(Path.Combine(_folder, "Logs")));
        string[] line = File.ReadAllLines(log).Last().Split(", ");
        Assert.Equal("5EED000000000002", line[0]);
        Assert.True(float.Parse(line[1], CultureInfo.InvariantCulture) > 0);
        Assert.InRange(Math.Abs(float.Parse(line[2], CultureInfo.InvariantCulture)), 1f, 2f);
        // The loop goes on with the next seeded battle.
        _player.Run("wait 5");
        Assert.Equal("5EED000000000003", DataManagement.Instance.BattleDataManager.DefenderId);
        // The server keeps the won battle's result, the attacker's casualty rate, with the battle.
        var kept = Newtonsoft.Json.Linq.JObject.Parse(Server.GameServer.Current.FindById("5EED000000000002").InternalData["BattleResult"]);
        Assert.Equal(float.Parse(line[2], CultureInfo.InvariantCulture) - 1, (float)kept["Result"], 3);
    }
}
