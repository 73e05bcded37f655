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

// The server stand-in's side of issue 15: what a new conquer map costs.
[Collection("Server")]
public class ConquerServerTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "conquer-server-tests-" + Guid.NewGuid().ToString("N"));

    public ConquerServerTests()
    {
        GameServer.Open(_folder);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
    }

    static JObject Execute(string command)
    {
        var args = new Dictionary<string, string> { { "Command", command }, { "CommandId", "C1" }, { "Date", "0" } };
        var request = new ExecuteCloudScriptRequest { FunctionName = "Execute", FunctionParameter = args };
        ExecuteCloudScriptResult result = null;
        PlayFabClientAPI.ExecuteCloudScript(request, r => result = r, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        return (JObject)result.FunctionResult;
    }

    [Fact]
    public void TheFirstMapIsFreeThenAResetTakesAnAnchorOrElseDiamonds()
    {
        var register = new RegisterPlayFabUserRequest { Username = "CONQUEROR", Password = "123456", DisplayName = "Conqueror" };
        PlayFabClientAPI.RegisterPlayFabUser(register, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        Execute("Cmd.Player.Init");
        Account player = GameServer.Current.FindByUsername("CONQUEROR");

        JObject first = Execute("Cmd.Conquer.Reset");
        Assert.Equal(new[] { "Update.ConquerProgress", "Update.ConquerProgress" }, ((JArray)first["Actions"]).Select(a => (string)a["Type"]));
        Assert.Equal(3, (int)player.GetRecord("RenewResource.Anchor")["Qty"]);

        Execute("Cmd.Conquer.Reset");
        Assert.Equal(2, (int)player.GetRecord("RenewResource.Anchor")["Qty"]);

        // No anchor left: the reset costs the anchor's 20 diamonds, and with fewer it fails.
        player.SetRecord("RenewResource.Anchor", new JObject { ["Qty"] = 0, ["Max"] = 3, ["NextKeyDate"] = 9e15, ["DiamondCost"] = 20 });
        Assert.True((bool)Execute("Cmd.Conquer.Reset")["Success"]);
        Assert.Equal(80, (int)player.GetRecord("Profile.Default")["Resource"]["Diamond"]);
        var profile = (JObject)player.GetRecord("Profile.Default");
        profile["Resource"]["Diamond"] = 10;
        player.SetRecord("Profile.Default", profile);
        Assert.False((bool)Execute("Cmd.Conquer.Reset")["Success"]);
    }
}
