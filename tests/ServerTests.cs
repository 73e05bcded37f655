/*
 * Runs whole starts against a server whose state lives in the harness's _folder: a new player made
 * at the first start, data it writes read back after Restart reopens the server from that folder,
 * mail written into the database showing in the open inbox, and the profile read through the
 * title's data format. Restart and ReachCity both build a new start, so each test can start the
 * game more than once.
 */
using System;
using System.IO;
using System.Linq;
using BRIVETO.PlayFab;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// From the start: a new player registered by PlayFabClient.CreateNewUser, what it stores on the
// server read back at the next start, and the database's writes heard in the City.
[Collection("Server")]
public class ServerTests : GameTest
{
    // A start from the Loading scene to the City; the licence is agreed on the first.
    protected override void ReachCity()
    {
        // A new Engine.Player is made for each start, writing to a StringWriter.
        _player = new Engine.Player(new StringWriter());
        _player.Start(null);
        _player.Run("wait 3");
        // Find returns null when no licence popup exists, which is the case on every start after
        // the first.
        if (Engine.Player.Find("PopupNode/Popup_EULA*") != null)
        {
            _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
            _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
            _player.Run("wait 3");
        }
        Assert.Equal("City", SceneManager.GetActiveScene().name);
    }

    // The game quits and starts again on the same device; the server starts again from its state.
    void Restart()
    {
        // Pings and queued commands stop and the player's data is cleared before the runtime is
        // reset, and the server reopens from the same folder before the next start reads it back.
        StopPing();
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        ReachCity();
    }

    [Fact]
    public void ANewPlayersArmyPushedThroughPlayFabClientIsReadBackAtTheNextStart()
    {
        ReachCity();
        string id = Player.Default.PlayerId;
        // The server's account found by the player's login id carries the same id the client
        // holds.
        Assert.Equal(id, GameServer.Current.FindByUsername(Player.Default.LoginId).PlayFabId);

        var army = new ArmyData_Server { Inf = new CharData_Server { Id = "Troop.Inf.Swordsman", Lvl = 2, Qty = 33 } };
        Player.Default.SetArmySetup("Army.Attack.2", army);
        // The wait lets the command reach the server before Restart clears the client.
        _player.Run("wait 1");

        Restart();
        Assert.Equal(id, Player.Default.PlayerId);
        ArmyData_Server stored = Player.GetData<ArmyData_Server>("Army.Attack.2");
        // NotSame shows the army was read back as a new object rather than kept from before the
        // restart.
        Assert.NotSame(army, stored);
        Assert.Equal("Troop.Inf.Swordsman", stored.Inf.Id);
        Assert.Equal(33, stored.Inf.Qty);
    }

    [Fact]
    public void MailWrittenOnTheServerReachesTheOpenInboxOfANewPlayer()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonInbox");
        _player.Run("wait 1");
        // A new player's inbox starts with no personal mail.
        Assert.Empty(InboxManager.Instance.personalMetas);

        GameServer.Current.Database.Set("Inbox/" + Player.Default.PlayerId + "/-Mail0001", JObject.Parse(
            "{\"Type\": \"Message\", \"Status\": \"Unread\", \"Timestamp\": 1715000000000, \"Title\": \"Welcome\", \"Content\": \"Hello.\"}"));
        _player.Run("wait 1");
        Inbox_ItemUI item = Engine.Player.Find("CityLayer/Sidebar_Inbox/Messages").GetComponentsInChildren<Inbox_ItemUI>().Single();
        Assert.Equal("Welcome", item.Model.Meta._title);
        // The item's key is the database child key the mail was written under.
        Assert.Equal("-Mail0001", item.Model.Meta._key);
    }

    [Fact]
    public void TheProfileIsReadThroughTheDataFormatAndAPreferenceIsKeptForTheNextLogin()
    {
        var title = GameServer.Current.TitleData;
        // The data format must be loaded before LoadToDict can build a ProfileData from the
        // new-player template's Profile record.
        ServerDataReader.LoadFormat(title["DataFormat"]);
        var record = (JObject)GameServer.Current.NewPlayer["ReadOnlyData"]["Profile"];
        var profile = (ProfileData)ServerDataReader.LoadToDict("Profile", record.ToString())["Profile.Default"];
        Assert.Equal((int)record["Profile.Default"]["Resource"]["Gold"], profile.Gold);

        Assert.Equal(1, profile.Level);

        ReachCity();
        // A new player has no chapter preference, so the read gives an empty string.
        Assert.Equal(string.Empty, Player.Prefs.GetString("Chapter.Current"));
        Player.Prefs.SetString("Chapter.Current", "Campaign.2");
        // The wait lets the preference be sent before Restart, so the next start finds it.
        _player.Run("wait 1");

        Restart();
        Assert.Equal("Campaign.2", Player.Prefs.GetString("Chapter.Current"));
    }
}
