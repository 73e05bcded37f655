using System;
using System.Collections.Generic;
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

// Server replies keep the player's state, and one failed reply stops no later command.
[Collection("Server")]
public class RepliesTests : IDisposable
{
    const string CardId = "Card.Inf.Swordsman";

    readonly string _folder = Path.Combine(Path.GetTempPath(), "replies-tests-" + Guid.NewGuid().ToString("N"));

    public RepliesTests()
    {
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData(true);
    }

    public void Dispose()
    {
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData(true);
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    // Runs frames until done holds, at most a simulated minute.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done(); i++)
        {
            Runtime.Frame();
        }
        Assert.True(done());
    }

    static void NewPlayer()
    {
        bool created = false;
        PlayFabClient.CreateNewUser(ok => created = ok);
        Until(() => created);
    }

    static object Push(string command, Dictionary<string, string> parameters = null)
    {
        object reply = null;
        bool answered = false;
        PlayFabClient.PushCommand(new CloudScriptCommand
        {
            CommandKey = command,
            Parameters = parameters,
            CallBack = r => { reply = r; answered = true; }
        });
        Until(() => answered);
        return reply;
    }

    [Fact]
    public void CardUpgradeReplyChangesGoldCardAndExp()
    {
        NewPlayer();
        Player.ClearDefaultData();
        bool loaded = false;
        Player.Default.LoadDataAsync(ok => loaded = ok);
        Until(() => loaded);

        ProfileData profile = Player.Default.Profile;
        int gold = profile.Gold;
        int exp = profile.Exp;
        int level = profile.Level;
        CardProgressData card = Player.GetData<CardProgressData>(CardId);
        int quantity = card.Qty;
        JToken step = JObject.Parse(GameServer.Current.TitleData["CardUpgrade"])["CardUpgrade.Common." + (card.Lvl + 1)];

        object reply = Push(CMD.CARD.UPGRADE, new Dictionary<string, string> { { "Id", CardId } });
        Assert.True(new BRIVETO.Json.JsonReader(reply).GetBool("Success"));

        // Update.Resource spent the gold, Update.Card patched the stored progress in place, and
        // Update.Exp added the exp.
        Assert.Equal(gold - (int)step["GoldCost"], Player.Default.Gold);
        Assert.Same(card, Player.GetData<CardProgressData>(CardId));
        Assert.Equal(2, card.Lvl);
        Assert.Equal(quantity - (int)step["CardReq"], card.Qty);
        Assert.Equal(level, profile.Level);
        Assert.Equal(exp + (int)step["ExpGain"], profile.Exp);

        // The client now holds what the server stored.
        JToken stored = GameServer.Current.FindById(Player.Default.PlayerId).GetRecord("Profile.Default");
        Assert.Equal((int)stored["Resource"]["Gold"], profile.Gold);
        Assert.Equal((int)stored["Exp"], profile.Exp);
    }

    [Fact]
    public void AFailedReplyStopsNoLaterCommand()
    {
        NewPlayer();

        // A refused command whose callback throws, as a caller reading its missing Data would.
        object first = null;
        PlayFabClient.PushCommand(new CloudScriptCommand
        {
            CommandKey = "Cmd.No.Such",
            CallBack = r =>
            {
                first = r;
                throw new InvalidOperationException("callback fault");
            }
        });
        object second = Push(CMD.TUTORIAL.GET);
        Assert.NotNull(first);
        Assert.False(new BRIVETO.Json.JsonReader(first).GetBool("Success"));
        Assert.Equal("Tutorial.Start", new BRIVETO.Json.JsonReader(second).Get("Data").GetString("Id"));

        // A call the server refuses outright (its account unknown there) answers null; the command
        // queued behind it is still sent and answered once the account is known again.
        string state = Path.Combine(_folder, "server");
        GameServer.Open(Path.Combine(_folder, "elsewhere"));
        object failed = "no answer";
        PlayFabClient.PushCommand(new CloudScriptCommand { CommandKey = CMD.TUTORIAL.GET, CallBack = r => failed = r });
        object next = null;
        PlayFabClient.PushCommand(new CloudScriptCommand { CommandKey = CMD.TUTORIAL.GET, CallBack = r => next = r });
        Until(() => failed == null);
        GameServer.Open(state);
        Until(() => next != null);
        Assert.True(new BRIVETO.Json.JsonReader(next).GetBool("Success"));
    }
}
