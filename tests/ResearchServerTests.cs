using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Engine;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

// The server stand-in's side of issue 19: a research takes its price and fills a slot; once its
// time has passed the claim raises the tech one level; a boost ends it at once for diamonds.
[Collection("Server")]
public class ResearchServerTests : IDisposable
{
    const string TechId = "Tech.Inf.MeleeAttack";

    readonly string _folder = Path.Combine(Path.GetTempPath(), "research-server-tests-" + Guid.NewGuid().ToString("N"));

    public ResearchServerTests()
    {
        GameServer.Open(_folder);
        var register = new RegisterPlayFabUserRequest { Username = "RESEARCHER", Password = "123456", DisplayName = "Researcher" };
        PlayFabClientAPI.RegisterPlayFabUser(register, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        Execute("Cmd.Player.Init");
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

    static Account Researcher
    {
        get { return GameServer.Current.FindByUsername("RESEARCHER"); }
    }

    static JObject Level(int level)
    {
        return (JObject)JObject.Parse(GameServer.Current.TitleData["ResearchUpgrade"])[level.ToString()];
    }

    static int Resource(string name)
    {
        return (int)Researcher.GetRecord("Profile.Default")["Resource"][name];
    }

    [Fact]
    public void StartTakesThePriceAndFillsASlotAndTheClaimRaisesTheLevel()
    {
        int gold = Resource("Gold");
        JObject reply = Execute("Cmd.Research.Start", "TechId", TechId);
        Assert.True((bool)reply["Success"]);
        var actions = (JArray)reply["Actions"];
        Assert.Equal(new[] { "Update.Resource", "Update.Research" }, actions.Select(a => (string)a["Type"]));
        Assert.Equal(gold - (int)Level(1)["Cost"], Resource("Gold"));
        JToken slot = Researcher.GetRecord("Slot.Research.1");
        Assert.Equal("Upgrading", (string)slot["Status"]);
        Assert.Equal(TechId, (string)slot["TechId"]);

        // Too early: nothing changes.
        Assert.False((bool)Execute("Cmd.Research.End", "SlotId", "Slot.Research.1")["Success"]);
        Assert.Null(Researcher.GetRecord(TechId));

        Thread.Sleep((int)Level(1)["Time"] + 50);
        reply = Execute("Cmd.Research.End", "SlotId", "Slot.Research.1");
        Assert.True((bool)reply["Success"]);
        actions = (JArray)reply["Actions"];
        Assert.Equal(new[] { "Update.Tech", "Update.Research", "Update.Exp", "Show.TechUpgrade" }, actions.Select(a => (string)a["Type"]));
        Assert.Equal(1, (int)Researcher.GetRecord(TechId)["Level"]);
        Assert.Equal("Available", (string)Researcher.GetRecord("Slot.Research.1")["Status"]);
        Assert.Equal((int)Level(1)["ExpGain"], (int)Researcher.GetRecord("Profile.Default")["Exp"]);
        Assert.Equal("Slot.Research.1", (string)actions[3]["Value"]);
    }

    [Fact]
    public void NoFreeSlotOrTooLowALevelRefusesAndTakesNothing()
    {
        Assert.True((bool)Execute("Cmd.Research.Start", "TechId", "Tech.Inf.MeleeAttack")["Success"]);
        Assert.True((bool)Execute("Cmd.Research.Start", "TechId", "Tech.Skr.RangedAttack")["Success"]);
        int gold = Resource("Gold");
        Assert.False((bool)Execute("Cmd.Research.Start", "TechId", "Tech.Cav.ChargeAttack")["Success"]);
        Assert.Equal(gold, Resource("Gold"));

        // The new player is level 1; a tech at level 1 needs level 3 for its next level.
        Researcher.SetRecord("Tech.Gen.Health", new JObject { ["Level"] = 1 });
        Researcher.SetRecord("Slot.Research.2", new JObject { ["Status"] = "Available", ["TechId"] = "", ["EndDate"] = 0 });
        Assert.True((int)Level(2)["LevelReq"] > 1);
        Assert.False((bool)Execute("Cmd.Research.Start", "TechId", "Tech.Gen.Health")["Success"]);
        Assert.Equal(gold, Resource("Gold"));
    }

    [Fact]
    public void BoostEndsTheResearchNowForDiamonds()
    {
        Researcher.SetRecord("Tech.Inf.MeleeAttack", new JObject { ["Level"] = 2 });
        JObject profile = (JObject)Researcher.GetRecord("Profile.Default");
        profile["Lvl"] = (int)Level(3)["LevelReq"];
        profile["Resource"]["Gold"] = 10000;
        Researcher.SetRecord("Profile.Default", profile);
        Assert.True((bool)Execute("Cmd.Research.Start", "TechId", TechId)["Success"]);

        int diamonds = Resource("Diamond");
        JObject reply = Execute("Cmd.Research.Boost", "SlotId", "Slot.Research.1", "BoostType", "Diamond");
        Assert.True((bool)reply["Success"]);
        Assert.True(Resource("Diamond") < diamonds);
        Assert.True((bool)Execute("Cmd.Research.End", "SlotId", "Slot.Research.1")["Success"]);
        Assert.Equal(3, (int)Researcher.GetRecord(TechId)["Level"]);
    }
}
