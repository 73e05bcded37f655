using System;
using System.Collections.Generic;
using System.IO;
using Engine;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

// The server stand-in's side of issue 16: a training battle's end scores its crowns and keeps the
// best one for the mission.
[Collection("Server")]
public class TrainingServerTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "training-server-tests-" + Guid.NewGuid().ToString("N"));

    public TrainingServerTests()
    {
        GameServer.Open(_folder);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
    }

    static JObject Execute(string command, params string[] pairs)
    {
        var args = new Dictionary<string, string> { { "Command", command }, { "CommandId", "C1" }, { "Date", "0" } };
        for (int i = 0; i < pairs.Length; i += 2)
        {
            args[pairs[i]] = pairs[i + 1];
        }
        var request = new ExecuteCloudScriptRequest { FunctionName = "Execute", FunctionParameter = args };
        ExecuteCloudScriptResult result = null;
        PlayFabClientAPI.ExecuteCloudScript(request, r => result = r, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        return (JObject)result.FunctionResult;
    }

    [Fact]
    public void TrainingEndStoresTheBestCrowns()
    {
        var register = new RegisterPlayFabUserRequest { Username = "TRAINEE", Password = "123456", DisplayName = "Trainee" };
        PlayFabClientAPI.RegisterPlayFabUser(register, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        Execute("Cmd.Player.Init");

        Assert.True((bool)Execute("Cmd.Training.Start", "Target", "Training.1.0")["Success"]);

        JObject won = Execute("Cmd.Training.End", "Target", "Training.1.0", "Result", "True", "AtkCasualties", "0.5");
        Assert.True((bool)won["Success"]);
        Assert.Equal(2, (int)won["Data"]["Score"]);
        var action = (JObject)((JArray)won["Actions"])[0];
        Assert.Equal("Update.Training", (string)action["Type"]);
        Assert.Equal("Training.1.0", (string)action["Id"]);
        Assert.Equal(2, (int)action["Value"]);

        // A lost battle scores nothing and leaves the best crowns stored.
        JObject lost = Execute("Cmd.Training.End", "Target", "Training.1.0", "Result", "False", "AtkCasualties", "1");
        Assert.Equal(0, (int)lost["Data"]["Score"]);
        Assert.Equal(2, (int)((JArray)lost["Actions"])[0]["Value"]);
        Account player = GameServer.Current.FindByUsername("TRAINEE");
        Assert.Equal(2, (int)player.GetRecord("Training.1.0")["Score"]);
    }
}
