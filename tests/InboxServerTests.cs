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

// The server stand-in's side of issues 24, 26 and 27, on the seed player: a mail reward is given
// once, an unresolved raid is settled, the news and the events are answered from the title data.
[Collection("Server")]
public class InboxServerTests : IDisposable
{
    const string SeedId = "5EED000000000001";
    const string UnresolvedLog = "2024-05-03T08:15:00Z";

    readonly string _folder = Path.Combine(Path.GetTempPath(), "inbox-server-tests-" + Guid.NewGuid().ToString("N"));

    public InboxServerTests()
    {
        GameServer.Open(_folder);
        var login = new LoginWithPlayFabRequest { Username = "SEEDPLAYER", Password = "123456" };
        PlayFabClientAPI.LoginWithPlayFab(login, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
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

    static Account Seed
    {
        get { return GameServer.Current.FindById(SeedId); }
    }

    static JObject Profile(Account account)
    {
        return (JObject)account.GetRecord("Profile.Default");
    }

    [Fact]
    public void AResourceRewardIsGivenOnce()
    {
        int gold = (int)Profile(Seed)["Resource"]["Gold"];

        JObject reply = Execute("Cmd.Package.ClaimMailReward", "Id", "Mail.Gold500", "Reward", "");
        Assert.True((bool)reply["Success"]);
        JToken action = reply["Actions"].Single();
        Assert.Equal("Update.Resource", (string)action["Type"]);
        Assert.Equal("Resource.Gold", (string)action["Id"]);
        Assert.Equal(500, (int)action["Value"]["Delta"]);
        Assert.Equal(gold + 500, (int)Profile(Seed)["Resource"]["Gold"]);

        Assert.False((bool)Execute("Cmd.Package.ClaimMailReward", "Id", "Mail.Gold500", "Reward", "")["Success"]);
        Assert.False((bool)Execute("Cmd.Package.ClaimMailReward", "Id", "Mail.NoSuchPackage", "Reward", "")["Success"]);
        Assert.Equal(gold + 500, (int)Profile(Seed)["Resource"]["Gold"]);
    }

    [Fact]
    public void APackRewardGivesEachOfItsItems()
    {
        int gold = (int)Profile(Seed)["Resource"]["Gold"];
        int cards = (int?)Seed.GetRecord("Card.Inf.Swordsman")?["Qty"] ?? 0;

        JObject reply = Execute("Cmd.Package.ClaimMailReward", "Id", "Mail.StarterPack", "Reward", "[]");
        Assert.True((bool)reply["Success"]);
        Assert.Equal(new[] { "Update.Resource", "Update.Card" }, reply["Actions"].Select(a => (string)a["Type"]));
        Assert.Equal(gold + 200, (int)Profile(Seed)["Resource"]["Gold"]);
        Assert.Equal(cards + 5, (int)Seed.GetRecord("Card.Inf.Swordsman")["Qty"]);
        Assert.Equal(2, ((JArray)reply["Data"]["Reward"]).Count);
    }

    [Fact]
    public void AnUnresolvedRaidCountsAsTheAttackersDefeat()
    {
        Database database = GameServer.Current.Database;
        Account attacker = GameServer.Current.FindById("5EED000000000004");
        int defenderGp = (int)Profile(Seed)["Gp"];
        int attackerGp = (int)Profile(attacker)["Gp"];
        Assert.Equal("Unresolved", (string)database.Get("PlayerLog/" + SeedId + "/Defence/" + UnresolvedLog)["Status"]);

        JObject reply = Execute("Cmd.Raid.Resolve", "LogId", UnresolvedLog);
        Assert.True((bool)reply["Success"]);
        Assert.Equal("Resolved", (string)database.Get("PlayerLog/" + SeedId + "/Defence/" + UnresolvedLog)["Status"]);
        Assert.Equal("Resolved", (string)database.Get("PlayerLog/5EED000000000004/Attack/" + UnresolvedLog)["Status"]);
        JToken result = database.Get("BattleLog/" + UnresolvedLog + "/Result");
        Assert.Equal(-25, (int)result["DeltaAtkGp"]);
        Assert.Equal(25, (int)result["DeltaDefGp"]);
        Assert.Equal(defenderGp + 25, (int)Profile(Seed)["Gp"]);
        Assert.Equal(attackerGp - 25, (int)Profile(attacker)["Gp"]);
        JToken glory = reply["Actions"].Single();
        Assert.Equal("Update.Glory", (string)glory["Type"]);
        Assert.Equal(defenderGp + 25, (int)glory["Value"]);

        // Settled once: asking again changes nothing.
        Assert.True((bool)Execute("Cmd.Raid.Resolve", "LogId", UnresolvedLog)["Success"]);
        Assert.Equal(defenderGp + 25, (int)Profile(Seed)["Gp"]);
        Assert.False((bool)Execute("Cmd.Raid.Resolve", "LogId", "2099-01-01T00:00:00Z")["Success"]);
    }

    [Fact]
    public void NewsAndEventsComeFromTheTitleData()
    {
        JObject news = (JObject)Execute("Cmd.News.Fetch")["Data"];
        Assert.Equal(2, news.Count);
        Assert.All(news.Properties(), item => Assert.Equal("NewsFeed", (string)item.Value["Type"]));

        JObject events = (JObject)Execute("Cmd.Event.Info")["Data"];
        Assert.Equal(JObject.Parse(GameServer.Current.TitleData["GameEventData"]), events);
        Assert.Equal("BattleEvent", (string)events["BATTLE_EVENT"]["Type"]);
    }
}
