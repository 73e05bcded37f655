using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Engine;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

// The server stand-in's side of issues 21, 22 and 23: the clan commands keep the clans, card
// requests and boss damage in the Firebase tree and the player's clan id in the profile.
[Collection("Server")]
public class ClanServerTests : IDisposable
{
    const string Wolves = "C1A0000000000001";
    const string Lotus = "C1A0000000000002";
    const string Request = "-Seed00000000000004";

    readonly string _folder = Path.Combine(Path.GetTempPath(), "clan-server-tests-" + Guid.NewGuid().ToString("N"));
    readonly GameServer _server;
    readonly Account _player;

    public ClanServerTests()
    {
        _server = GameServer.Open(_folder);
        var login = new LoginWithPlayFabRequest { Username = "SEEDPLAYER", Password = "123456" };
        PlayFabClientAPI.LoginWithPlayFab(login, r => { }, e => Assert.Fail(e.ErrorMessage));
        Runtime.Frame();
        _player = _server.FindByUsername("SEEDPLAYER");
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

    string ClanIdOfPlayer()
    {
        return (string)_player.GetRecord("Profile.Default")["ClanId"];
    }

    [Fact]
    public void JoinAndLeaveChangeTheClanAndThePlayersClanId()
    {
        JObject join = Execute("Cmd.Clan.Join", "ClanId", Lotus);
        Assert.True((bool)join["Success"]);
        JToken action = join["Actions"].Single();
        Assert.Equal("Update.ClanId", (string)action["Type"]);
        Assert.Equal(Lotus, (string)action["Value"]);
        Assert.Equal(Lotus, ClanIdOfPlayer());
        JToken clan = _server.Database.Get("Clans/Info/" + Lotus);
        Assert.Equal("Member", (string)clan["Members"][_player.PlayFabId]["Role"]);
        Assert.Equal(600 + 1200, (int)clan["Score"]);

        // In a clan already: a second join is refused.
        Assert.False((bool)Execute("Cmd.Clan.Join", "ClanId", Wolves)["Success"]);

        JObject leave = Execute("Cmd.Clan.Leave", "ClanId", Lotus);
        Assert.True((bool)leave["Success"]);
        Assert.Equal(string.Empty, (string)leave["Actions"].Single()["Value"]);
        Assert.Equal(string.Empty, ClanIdOfPlayer());
        clan = _server.Database.Get("Clans/Info/" + Lotus);
        Assert.Null(clan["Members"][_player.PlayFabId]);
        Assert.Equal(600, (int)clan["Score"]);
    }

    [Fact]
    public void JoinRefusesAClanThatIsNotOpen()
    {
        Assert.False((bool)Execute("Cmd.Clan.Join", "ClanId", "C1A0000000000003")["Success"]);
        Assert.Null(ClanIdOfPlayer());
    }

    [Fact]
    public void CreateMakesTheLeadersClanAndSearchFindsIt()
    {
        JObject create = Execute("Cmd.Clan.Create", "ClanName", "Blue Herons", "Descriptions", "New", "Type", "0",
            "GloryReq", "100", "Location", "0", "IconCode", "Clan.Icon.2");
        Assert.True((bool)create["Success"]);
        string clanId = (string)create["Data"]["ClanId"];
        Assert.Equal(clanId, ClanIdOfPlayer());
        JToken clan = _server.Database.Get("Clans/Info/" + clanId);
        Assert.Equal("Blue Herons", (string)clan["Name"]);
        Assert.Equal("Leader", (string)clan["Members"][_player.PlayFabId]["Role"]);

        JArray found = (JArray)Execute("Cmd.Clan.Search", "Name", "heron")["Data"];
        Assert.Equal(clanId, (string)found.Single()["ClanId"]);
        Assert.Equal(1, (int)found.Single()["Total"]);

        // An empty text lists every clan, best score first.
        JArray all = (JArray)Execute("Cmd.Clan.Search", "Name", "")["Data"];
        Assert.Equal(4, all.Count);
        Assert.Equal(Wolves, (string)all[0]["ClanId"]);
    }

    [Fact]
    public void EditThroughTheCloudFunctionChangesTheSettings()
    {
        var body = new JObject { ["Command"] = "Cmd.Clan.Edit", ["ClanId"] = Wolves, ["Descriptions"] = "Edited", ["GloryReq"] = "800" };
        WebAnswer answer = _server.Web.Post(_server, "https://functions.example/execute", Encoding.UTF8.GetBytes(body.ToString()));
        Assert.Equal(200, answer.Code);
        Assert.True((bool)JObject.Parse(Encoding.UTF8.GetString(answer.Body))["Success"]);
        JToken clan = _server.Database.Get("Clans/Info/" + Wolves);
        Assert.Equal("Edited", (string)clan["Descriptions"]);
        Assert.Equal(800, (int)clan["GloryReq"]);
        Assert.Equal("Iron Wolves", (string)clan["Name"]);
    }

    [Fact]
    public void DonatingTakesTheCardAndGivesTheReward()
    {
        Execute("Cmd.Clan.Join", "ClanId", Wolves);
        JToken before = _player.GetRecord("Profile.Default");
        int cards = (int)_player.GetRecord("Card.Inf.Swordsman")["Qty"];
        Account requester = _server.FindById("5EED000000000002");

        JObject donate = Execute("Cmd.Clan.DonateCard", "CardId", "Card.Inf.Swordsman", "RequestId", Request,
            "TargetId", requester.PlayFabId, "Count", "1");
        Assert.True((bool)donate["Success"]);
        Assert.Equal(cards - 1, (int)_player.GetRecord("Card.Inf.Swordsman")["Qty"]);
        JToken after = _player.GetRecord("Profile.Default");
        Assert.Equal((int)before["Resource"]["Gold"] + 10, (int)after["Resource"]["Gold"]);
        Assert.Contains(donate["Actions"], a => (string)a["Type"] == "Update.Exp" && (int)a["Value"] == 1);
        Assert.Equal(1, (int)requester.GetRecord("Card.Inf.Swordsman")["Qty"]);
        Assert.Equal(1, (int)_server.Database.Get("Clans/Info/" + Wolves)["Members"][_player.PlayFabId]["Donated"]);
    }

    [Fact]
    public void RequestCardOpensOneRequestInTheClansRoom()
    {
        Execute("Cmd.Clan.Join", "ClanId", Lotus);
        JObject request = Execute("Cmd.Clan.RequestCard", "ClanId", Lotus, "CardId", "Card.Cav.Knight");
        Assert.True((bool)request["Success"]);
        JToken stored = _server.Database.Get("Clans/CardRequest/" + Lotus + "/" + (string)request["Data"]["RequestId"]);
        Assert.Equal("ReqCard", (string)stored["Type"]);
        Assert.Equal(_player.PlayFabId, (string)stored["Sender"]);
        Assert.Equal(3, (int)stored["Content"]["Limit"]);

        // The first request is still open.
        Assert.False((bool)Execute("Cmd.Clan.RequestCard", "ClanId", Lotus, "CardId", "Card.Inf.Swordsman")["Success"]);
    }

    [Fact]
    public void ABossFightSpendsAnAttackAndStoresTheDamageForTheClansStage()
    {
        Execute("Cmd.Clan.Join", "ClanId", Wolves);
        string[] boss = { "Target", "ClanBoss.Stage.1", "ClanId", Wolves, "EventCode", "ClanBoss.2024" };
        JObject start = Execute("Cmd.ClanBoss.Start", boss);
        Assert.True((bool)start["Success"]);
        Assert.Equal(2, (int)start["Actions"].Single(a => (string)a["Type"] == "Update.BossAttack")["Value"]["Qty"]);

        JObject end = Execute("Cmd.ClanBoss.End", boss.Concat(new[] { "Damage", "1500" }).ToArray());
        Assert.True((bool)end["Success"]);
        Assert.Equal(1500, (int)end["Data"]["Score"]);
        Assert.Equal(1500, (double)_server.Database.Get("Clans/Boss/ClanBoss.2024/Data/" + Wolves + "/ClanBoss.Stage.1")["Damage"]);
        Execute("Cmd.ClanBoss.End", boss.Concat(new[] { "Damage", "500" }).ToArray());
        Assert.Equal(2000, (double)_server.Database.Get("Clans/Boss/ClanBoss.2024/Data/" + Wolves + "/ClanBoss.Stage.1")["Damage"]);
    }
}
