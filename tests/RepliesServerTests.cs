using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

// The server stand-in's side of issue 7: a card upgrade answers Update.Resource, Update.Card and
// Update.Exp from the seed data and keeps them in the stored player.
[Collection("Server")]
public class RepliesServerTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "replies-server-tests-" + Guid.NewGuid().ToString("N"));

    public RepliesServerTests()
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
    public void CardUpgradeAnswersResourceCardAndExpFromTheSeed()
    {
        var register = new RegisterPlayFabUserRequest { Username = "UPGRADER", Password = "123456", DisplayName = "Upgrader" };
        PlayFabClientAPI.RegisterPlayFabUser(register, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        Execute("Cmd.Player.Init");

        GameServer server = GameServer.Current;
        JObject step = (JObject)JObject.Parse(server.TitleData["CardUpgrade"])["CardUpgrade.Common.2"];
        JToken start = server.NewPlayer["ReadOnlyData"]["Profile"]["Profile.Default"];
        JToken card = server.NewPlayer["ReadOnlyData"]["Card"]["Card.Inf.Swordsman"];

        JObject reply = Execute("Cmd.Card.Upgrade", "Id", "Card.Inf.Swordsman");
        Assert.True((bool)reply["Success"]);
        var actions = (JArray)reply["Actions"];
        Assert.Equal(new[] { "Update.Resource", "Update.Card", "Update.Exp" }, actions.Select(a => (string)a["Type"]));
        Assert.Equal("Resource.Gold", (string)actions[0]["Id"]);
        Assert.Equal(-(int)step["GoldCost"], (int)actions[0]["Value"]["Delta"]);
        Assert.Equal(2, (int)actions[1]["Value"]["Lvl"]);
        Assert.Equal((int)card["Qty"] - (int)step["CardReq"], (int)actions[1]["Value"]["Qty"]);
        Assert.Equal((int)step["ExpGain"], (int)actions[2]["Value"]);

        Account player = server.FindByUsername("UPGRADER");
        JToken profile = player.GetRecord("Profile.Default");
        Assert.Equal((int)start["Resource"]["Gold"] - (int)step["GoldCost"], (int)profile["Resource"]["Gold"]);
        Assert.Equal((int)step["ExpGain"], (int)profile["Exp"]);
        Assert.Equal(2, (int)player.GetRecord("Card.Inf.Swordsman")["Lvl"]);

        // The cards are spent now: a second upgrade fails and changes nothing.
        JObject again = Execute("Cmd.Card.Upgrade", "Id", "Card.Inf.Swordsman");
        Assert.False((bool)again["Success"]);
        Assert.Empty((JArray)again["Actions"]);
        Assert.Equal(2, (int)player.GetRecord("Card.Inf.Swordsman")["Lvl"]);
    }
}
