/*
 * Drives the City as the seed player through the GameTest harness, against the seeded server
 * database: the inbox sidebar and message popup, the battle-log lists and popup, and the events
 * and battle-event stages loaded at start. Each test first calls ReachCity, whose override fails
 * unless the logged-in id is SeedId, so every count of seeded mail, logs and glory below rests on
 * that account. The constructor fills the data cache with the profile key and username before
 * ReachCity runs. The Collection attribute puts these tests in one xUnit collection, so they never
 * run in parallel with the other server tests.
 */
using System;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using TMPro;
using UnityEngine.UI;
using Xunit;

// From the start, as the seed player, whose mail, battle logs and events are in the seed: the inbox
// and its rewards, the battle-log screen, the events loaded by key.
[Collection("Server")]
public class InboxTests : GameTest
{
    /// <summary>
    /// The seed account's id; besides the ReachCity check, it is the path segment under Inbox/ and
    /// PlayerLog/ in the database reads and writes below.
    /// </summary>
    const string SeedId = "5EED000000000001";

    public InboxTests()
    {
        // xUnit builds a new instance for each test, so these cache entries are set again before
        // every test's ReachCity.
        BRIVETO.DataCache.DataCache.SetMasterKey(NetworkConfigs.ProfileId);
        BRIVETO.DataCache.DataCache.SetString("PlayFab.Username", "SEEDPLAYER");
    }

    protected override void ReachCity()
    {
        base.ReachCity();
        // Stops the test at once if the start reached the City as any other account, since every
        // later expectation counts the seed's data.
        Assert.Equal(SeedId, Player.Default.PlayerId);
    }

    static string Text(string path)
    {
        // The path must resolve and carry a TextMeshProUGUI, or the chained calls throw instead of
        // returning text.
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    static Inbox_ItemUI[] Items(string list)
    {
        // GetComponentsInChildren searches the whole subtree under the named list, so nested items
        // are counted too.
        return Engine.Player.Find("CityLayer/Sidebar_Inbox/" + list).GetComponentsInChildren<Inbox_ItemUI>();
    }

    static Inbox_ItemUI Item(string list, string title)
    {
        // Single throws when no item has the title and also when two do, so a duplicated mail
        // fails here as well.
        return Items(list).Single(item => item.Model.Meta._title == title);
    }

    static string[] Column(string list, string text)
    {
        // Rows are read in child order, so the returned array is the on-screen order that the
        // newest-first checks compare; each row must have a child with the given text name.
        var rows = Engine.Player.Find("CityLayer/BattleLogs/" + list).transform;
        return Enumerable.Range(0, rows.childCount)
            .Select(i => rows.GetChild(i).Find(text).GetComponent<TextMeshProUGUI>().text).ToArray();
    }

    [Fact]
    public void ClaimingAResourceRewardMailAddsItsResourceOnceAndMarksItDone()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonInbox");
        _player.Run("wait 1");
        Assert.Equal(4, Items("Messages").Length);
        Assert.Equal(new[] { "Maintenance done", "Spring update" }, Items("News").Select(i => i.Model.Meta._title));
        // The badge reads six while the lists hold four messages and two news items; claiming the
        // gold mail below lowers it to five.
        Assert.Equal("6", Text("CityLayer/ButtonInbox/Unread"));

        // Taken before the claim so the later checks can require exactly +500, once.
        int gold = Player.Default.Gold;
        // Clicked on the frame loop, as the player clicks: the body's database read continues
        // there, not on a pool thread racing the frames.
        Inbox_ItemUI item = Item("Messages", "A gift of gold");
        Runtime.Run(() => item.GetComponent<Button>().onClick.Invoke());
        _player.Run("wait 1");
        // Opening a reward mail only marks it Read; the Claim action is what moves it to Done.
        Assert.Equal(InboxStatus.Read, item.Model.Status);
        Assert.Equal("500 gold for your treasury.", Text("GameCanvas/PopupNode/Popup_InboxMessage*/Content"));
        Assert.Equal("Claim", Text("GameCanvas/PopupNode/Popup_InboxMessage*/ButtonAction/Text"));

        _player.Run("click GameCanvas/PopupNode/Popup_InboxMessage*/ButtonAction");
        _player.Run("wait 1");
        Assert.Equal(gold + 500, Player.Default.Gold);
        Assert.Equal(InboxStatus.Done, item.Model.Status);
        Assert.Equal("Claimed", Text("GameCanvas/PopupNode/Popup_InboxMessage*/ButtonAction/Text"));
        // After the claim the button is disabled, which is why the second claim below calls
        // DoAction directly instead of clicking.
        Assert.False(Engine.Player.Find("GameCanvas/PopupNode/Popup_InboxMessage*/ButtonAction").GetComponent<Button>().interactable);
        // The database record itself holds Done, so the state is stored on the server and not only
        // shown on screen.
        Assert.Equal("Done", (string)GameServer.Current.Database.Get("Inbox/" + SeedId + "/-Mail0002/Status"));
        Assert.Equal("5", Text("CityLayer/ButtonInbox/Unread"));

        // A second claim is refused and leaves the mail Done.
        var popup = Engine.Player.Find("GameCanvas/PopupNode/Popup_InboxMessage*").GetComponent<Popup_InboxMessage>();
        // Run on the frame loop like the click, with an empty completion callback; gold staying at
        // gold + 500 shows the repeated action adds nothing.
        Runtime.Run(() => item.Model.DoAction(popup, () => { }));
        _player.Run("wait 1");
        Assert.Equal(gold + 500, Player.Default.Gold);
        Assert.Equal(InboxStatus.Done, item.Model.Status);
    }

    [Fact]
    public void AMessageTurnsReadAndMailWrittenWhileOpenAppearsOnce()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonInbox");
        _player.Run("wait 1");

        Inbox_ItemUI message = Item("Messages", "Welcome, commander");
        Runtime.Run(() => message.GetComponent<Button>().onClick.Invoke());
        _player.Run("wait 1");
        Assert.Equal("Your city is ready. Raise your army and take the field!", Text("GameCanvas/PopupNode/Popup_InboxMessage*/Content"));
        // A message with no reward goes straight to Done when opened, unlike the gift above.
        Assert.Equal(InboxStatus.Done, message.Model.Status);
        // Equivalent to asserting null: the sidebar is gone while the popup is open and returns
        // once the popup is closed.
        Assert.False(Engine.Player.Find("CityLayer/Sidebar_Inbox") != null);
        _player.Run("click GameCanvas/PopupNode/Popup_InboxMessage*/ButtonClose");
        Assert.NotNull(Engine.Player.Find("CityLayer/Sidebar_Inbox"));

        // Written into the database while the inbox is open; after a one-second wait the list
        // grows from four to five and the new title appears exactly once, so the live update
        // neither misses nor doubles it.
        GameServer.Current.Database.Set("Inbox/" + SeedId + "/-Mail0005", JObject.Parse(
            "{\"Type\": \"Message\", \"Status\": \"Unread\", \"Timestamp\": 1715000000000, \"Title\": \"Reinforcements\", \"Content\": \"More troops arrive.\"}"));
        _player.Run("wait 1");
        Assert.Equal(5, Items("Messages").Length);
        Assert.Single(Items("Messages"), i => i.Model.Meta._title == "Reinforcements");
    }

    [Fact]
    public void TheBattleLogsListNewestFirstAndTheUnresolvedOneIsResolved()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonBattleLogs");
        _player.Run("wait 3");

        // Newest first: Rival Two's defeat is listed above Rival One's victory.
        Assert.Equal(new[] { "Rival Two", "Rival One" }, Column("Attack", "Opponent"));
        Assert.Equal(new[] { "Defeat", "Victory" }, Column("Attack", "Result"));
        Assert.Equal(new[] { "Rival Three" }, Column("Defence", "Opponent"));
        Assert.Equal(new[] { "Victory" }, Column("Defence", "Result"));
        // The single defence row is a victory shown with its glory gain of +25.
        Assert.Equal(new[] { "+25" }, Column("Defence", "Glory"));
        // Opening the screen resolved the seed's unresolved defence log, and that status was
        // written back to the database.
        Assert.Equal("Resolved", (string)GameServer.Current.Database.Get("PlayerLog/" + SeedId + "/Defence/2024-05-03T08:15:00Z/Status"));
        Assert.Equal(1225, Player.Default.GloryPoint);

        // The popup then shows the first attack row, Rival Two, with the attacker's casualties at
        // 100%.
        _player.Run("click CityLayer/BattleLogs/Attack/BattleLogItem*");
        Assert.Equal("Rival Two", Text("GameCanvas/PopupNode/BattleLogPopupUI*/Opponent"));
        Assert.Equal("100%", Text("GameCanvas/PopupNode/BattleLogPopupUI*/AtkCasualties"));
    }

    [Fact]
    public void AnUnresolvedLogBelowANewerOneIsListedOnceResolved()
    {
        // A newer defence log, resolved already, puts the seed's unresolved one below the newest.
        var database = GameServer.Current.Database;
        // Copies the seed's battle under a later key so the new defence entry has battle data;
        // DeepClone keeps the two database nodes separate.
        database.Set("BattleLog/2024-05-04T09:00:00Z", database.Get("BattleLog/2024-05-03T08:15:00Z").DeepClone());
        // Stored as Resolved already, so the only entry left to resolve is the seed's older one,
        // now second in the list.
        database.Set("PlayerLog/" + SeedId + "/Defence/2024-05-04T09:00:00Z", JObject.Parse(
            "{\"Status\": \"Resolved\", \"ModifiedDate\": \"2024-05-04T09:05:00Z\"}"));
        ReachCity();
        _player.Run("click CityLayer/ButtonBattleLogs");
        _player.Run("wait 3");

        // Both rows name the same opponent because the second battle is a clone of the first.
        Assert.Equal(new[] { "Rival Three", "Rival Three" }, Column("Defence", "Opponent"));
        // The older entry was resolved even though it was not the newest in the list.
        Assert.Equal("Resolved", (string)database.Get("PlayerLog/" + SeedId + "/Defence/2024-05-03T08:15:00Z/Status"));
    }

    [Fact]
    public void TheTitleDataEventsLoadByKeyWithTheirTypedSettings()
    {
        ReachCity();
        var events = GameEventManager.Instance.AllEvents;

        // Each Meta is cast to its own settings class, so an event loaded with the wrong type
        // fails here with an InvalidCastException.
        var battle = (BattleEventMeta)events[Define.EventKey_BattleEvent].Meta;
        Assert.Equal(new[] { "1", "10", "100" }, battle.Ranges);
        Assert.Equal(GameEventStatus.Running, events[Define.EventKey_BattleEvent].Status);
        Assert.Equal(1000, ((RushResourceEventMeta)events[Define.EventKey_RushEvent].Meta).MaxReward);
        Assert.Equal(20, ((ShopDiscountEventMeta)events[Define.EventKey_ShopDiscountEvent].Meta).DiscountDict["Shop.Gold.1"].Value);
        Assert.Equal(10, ((ArcheryContestMeta)events[Define.EventKey_ArcheryEvent].Meta).StarReward.Qty);
        // These two events are looked up by literal key rather than by a Define constant.
        Assert.Equal(new[] { "Card.Inf.Hanzo" }, ((CardInChestEventMeta)events["CARD_IN_CHEST_EVENT"].Meta).cardIds);
        Assert.Equal("EventResource.DarkSoul", ((ResourceInChestEventMeta)events["RESOURCE_IN_CHEST_EVENT"].Meta).Resource);

        BattleEventDataManager stages = DataManagement.Instance.BattleEventDataManager;
        // UpdateScore recomputes the stages' unlock flags; with the seed's score the first stage
        // is open and the second is not.
        stages.UpdateScore();
        Assert.Equal(new[] { "BattleEvent.Stage.1", "BattleEvent.Stage.2" }, stages.Models.Select(m => m._id));
        Assert.Equal(new[] { true, false }, stages.Models.Select(m => m._unlock));
    }
}
