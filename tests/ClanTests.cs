/*
 * Runs the game to the City and then joins seeded clans through ClanAction, which talks to the
 * in-process GameServer. The tests check ClanManager's state, the server database at known paths
 * and the text shown in scenes. Every server action is followed by a wait so that its reply is
 * processed before anything is asserted. SetGlory writes the server's copy of the player's
 * statistics, and the tests that join Wolves call it after ReachCity, when the server record
 * exists, and before the join.
 */
using System;
using System.Linq;
using Engine;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// From the City: joining and leaving a seeded clan, donating to a seeded card request, a boss
// fight's damage on the clan boss map, and the player leaderboard.
[Collection("Server")]
public class ClanTests : GameTest
{
    /// <summary>
    /// Ids of clans the server seeds. Wolves is joined only after raising glory, while Lotus is
    /// joined without it.
    /// </summary>
    const string Wolves = "C1A0000000000001";
    const string Lotus = "C1A0000000000002";

    // The player's glory, as the server reads it for a clan's requirement.
    static void SetGlory(int glory)
    {
        // Writes the server-side record directly, so the next join request is judged on this value
        // and the client's data stays as it was.
        GameServer.Current.FindById(Player.Default.PlayerId).Statistics["GloryPoint"] = glory;
    }

    [Fact]
    public void JoiningASeededClanMakesItThePlayersClanAndLeavingClearsIt()
    {
        ReachCity();
        ClanManager clans = DataManagement.Instance.ClanManager;
        string joined = null;
        bool left = false;
        // The listeners record the callbacks, so the test checks that the events fired as well as
        // the resulting state.
        clans.SetClanJoinedListener(id => joined = id);
        clans.SetClanLeavedListener(() => left = true);

        ClanAction.Join(Lotus);
        _player.Run("wait 1");
        Assert.Equal(Lotus, joined);
        Assert.Equal(Lotus, clans.ClanId);
        Assert.Equal(Lotus, Player.Default.Profile.ClanId);
        Assert.Equal("Red Lotus", clans.ClanInfo.Name);
        Assert.Equal(ClanRole.Member, clans.MyInfo.Role);

        ClanAction.Leave();
        _player.Run("wait 1");
        Assert.True(left);
        Assert.False(clans.HasClan);
        Assert.Null(clans.ClanInfo);
        // After leaving, the profile holds an empty string rather than null.
        Assert.Equal(string.Empty, Player.Default.Profile.ClanId);
    }

    // The City's chat sidebar, never shown, kept the joined listener past its scene: the debug
    // mode's restart as a clan's member looped emptying its destroyed list.
    [Fact]
    public void AfterJoiningAClanTheDebugModeRestartReachesTheCityInTheClan()
    {
        ReachCity();
        SetGlory(1000);
        ClanAction.Join(Wolves);
        _player.Run("wait 1");
        _player.Run("scene DebugMode");
        _player.Run("click DebugModeLayer/ButtonSaveReload");
        // The reload restarts the game, and three seconds let it reach the City again before the
        // clan id is checked.
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        Assert.Equal(Wolves, DataManagement.Instance.ClanManager.ClanId);
    }

    [Fact]
    public void DonatingOneCardToASeededRequestAddsADonationTakesTheCardAndGivesTheReward()
    {
        ReachCity();
        SetGlory(1000);
        ClanAction.Join(Wolves);
        _player.Run("wait 1");
        int gold = Player.Default.Gold;
        // Gold and card counts are read after joining and before donating, so only the donation's
        // effect is measured.
        int cards = Player.GetData<CardProgressData>("Card.Inf.Swordsman").Qty;

        _player.Run("click CityLayer/ButtonChat");
        _player.Run("click CityLayer/Sidebar_Chat/Content/ClanRequestCard_ItemUI*/ButtonDonate");
        _player.Run("wait 1");

        // Reads the seeded request's donations straight from the server database. There are two
        // entries: the player's, found by its Donator on the next line, and one other.
        var donations = (Newtonsoft.Json.Linq.JObject)GameServer.Current.Database.Get("Clans/CardRequest/" + Wolves + "/-Seed00000000000004/Content/Donations");
        Assert.Equal(2, donations.Count);
        Assert.Contains(donations.Properties(), d => (string)d.Value["Donator"] == Player.Default.PlayerId);
        // Single also asserts that the client holds exactly one request.
        var request = (ChatContentRequestCard)DataManagement.Instance.ClanManager.ClanDonation.Requests.Single().Content;
        Assert.Equal(2, request.CardDonated);
        Assert.Equal(cards - 1, Player.GetData<CardProgressData>("Card.Inf.Swordsman").Qty);
        // The donation's reward is 10 gold.
        Assert.Equal(gold + 10, Player.Default.Gold);
    }

    [Fact]
    public void ABossFightsDamageIsStoredForTheClansStageAndLowersItsHealthOnTheMap()
    {
        ReachCity();
        SetGlory(1000);
        ClanAction.Join(Wolves);
        _player.Run("wait 1");

        // City -> clan boss map -> the first boss's StageInfo -> the battle -> its result.
        _player.Run("click CityLayer/ButtonClanBoss");
        _player.Run("wait 3");
        Assert.Equal("ClanBoss", SceneManager.GetActiveScene().name);
        Assert.Equal("100%", Engine.Player.Find("ClanBossLayer/ClanBossMap/Boss1/HpText").GetComponent<UnityEngine.UI.Text>().text);
        _player.Run("click ClanBossLayer/ClanBossMap/Boss1");
        _player.Run("wait 3");
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        // The long wait lets the battle play to its result layer.
        _player.Run("wait 120");
        // The damage text groups its thousands with spaces, as the leaderboard's "2 100" does, so
        // the spaces are removed before parsing.
        int dealt = int.Parse(Engine.Player.Find("ClanBossResultLayer*/DamageDealt").GetComponent<TMPro.TextMeshProUGUI>().text.Replace(" ", ""));
        Assert.True(dealt > 0);
        Assert.Equal("+200", Engine.Player.Find("ClanBossResultLayer*/Rewards/RewardItemUI*/Quantity").GetComponent<TMPro.TextMeshProUGUI>().text);

        _player.Run("click ClanBossResultLayer*/ButtonReturn");
        _player.Run("wait 4");
        Assert.Equal("ClanBoss", SceneManager.GetActiveScene().name);
        // The damage is stored under the boss event key, the clan id and the stage id.
        Assert.Equal(dealt, (int)GameServer.Current.Database.Get("Clans/Boss/ClanBoss.2024/Data/" + Wolves + "/ClanBoss.Stage.1/Damage"));
        Assert.Equal(dealt, DataManagement.Instance.ClanManager.ClanBossClient.GetBossData("ClanBoss.Stage.1").Damage);
        // The map shows 100 minus the damage as a percentage of 5000 health, rounded to the
        // nearest: 1000 damage gives floor(100.5 - 20) = 80%.
        Assert.Equal((int)Math.Floor(100.5 - dealt / 50.0) + "%", Engine.Player.Find("ClanBossLayer/ClanBossMap/Boss1/HpText").GetComponent<UnityEngine.UI.Text>().text);
        // A fight against the first boss leaves the second boss untouched.
        Assert.Equal("100%", Engine.Player.Find("ClanBossLayer/ClanBossMap/Boss2/HpText").GetComponent<UnityEngine.UI.Text>().text);

        // With no boss attack left, a boss gives the toast instead of a fight.
        Player.GetData<RenewResource>("RenewResource.BossAttack")._value = 0;
        _player.Run("click ClanBossLayer/ClanBossMap/Boss2");
        // The scene stays ClanBoss, so no fight was started.
        Assert.Equal("ClanBoss", SceneManager.GetActiveScene().name);
        Assert.Equal("No boss attacks left", Engine.Player.Find("Toast/Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ThePlayerLeaderboardListsTheSeededPlayersInOrderOfPoints()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonLeaderboard");
        _player.Run("wait 1");
        Transform rows = Engine.Player.Find("GameCanvas/PopupNode/Popup_LeaderBoard*/Players").transform;
        var names = Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text).ToList();
        Assert.Equal(new[] { "Clanmate One", "Rival One", "Seed Player", "Rival Two", "Rival Three", Player.Default.Profile.DisplayName }, names);
        // Points use the same space-grouped number format.
        Assert.Equal("2 100", rows.GetChild(0).Find("Point").GetComponent<TMPro.TextMeshProUGUI>().text);
        // The "You" marker is active only on the player's own row.
        Assert.True(rows.GetChild(5).Find("You").gameObject.activeSelf);
        Assert.False(rows.GetChild(0).Find("You").gameObject.activeSelf);

        // Reopened, the board answers from the cache at once.
        _player.Run("click GameCanvas/PopupNode/Popup_LeaderBoard*/ButtonClose");
        _player.Run("wait 1");
        // No wait follows this click, so the six rows must be there without a server round trip.
        _player.Run("click CityLayer/ButtonLeaderboard");
        Assert.Equal(6, Engine.Player.Find("GameCanvas/PopupNode/Popup_LeaderBoard*/Players").transform.childCount);
    }
}
