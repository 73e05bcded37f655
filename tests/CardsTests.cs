/*
 * Drives the Decks popup with scripted clicks and checks the results in the client's data, the
 * in-process server's records and the popup's text. Every UI test first calls OpenDecks, which
 * goes through GameTest's start to the City and opens the popup. Each test reads the card, gold or
 * diamond values before it clicks and compares them after the popup has closed. The last test
 * calls Converter directly, with no UI.
 */
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

// The decks reached from the City: a listed card equipped into deck 1 and kept on close with the
// troop counts, a card upgraded for its copies and gold.
[Collection("Server")]
public class CardsTests : GameTest
{
    const string Decks = "GameCanvas/PopupNode/Popup_ManageCard*";
    const string Upgrade = "GameCanvas/PopupNode/Popup_UpgradeCard*";

    void OpenDecks()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonDecks");
        _player.Run("wait 1");
        // Failing here means the Decks button did not open the popup, rather than a later click
        // finding nothing.
        Assert.NotNull(Engine.Player.Find(Decks));
    }

    [Fact]
    public void EquippingACardIntoDeckOneAndClosingStoresTheNewArmy()
    {
        OpenDecks();
        // The new player's deck 1 holds only the swordsman; the archer waits in its group's list.
        Assert.Null(Player.GetData<ArmyData_Server>(KEYS.ARMY.ATK_1).Skr);

        // Clicking the archer in the card list opens the upgrade popup, and its use button puts
        // the card into deck 1.
        _player.Run("click " + Decks + "/Cards/Skr/CardFull*");
        _player.Run("click " + Upgrade + "/ButtonUse");
        _player.Run("wait 1");
        _player.Run("click " + Decks + "/ButtonClose");
        _player.Run("wait 1");

        ArmyData_Server army = Player.GetData<ArmyData_Server>(KEYS.ARMY.ATK_1);
        Assert.Equal("Troop.Inf.Swordsman", army.Inf.CharId);
        Assert.Equal(20, army.Inf.Qty);
        Assert.Equal("Troop.Skr.Archer", army.Skr.CharId);
        // Reads the server's own stored record, so the test checks that the new army reached the
        // server and not only the client's cache.
        JToken stored = GameServer.Current.FindById(Player.Default.PlayerId).GetRecord(KEYS.ARMY.ATK_1);
        Assert.Equal("Troop.Skr.Archer", (string)stored["Skr"]["Id"]);
    }

    [Fact]
    public void UpgradingACardRaisesItsLevelAndTakesItsPrice()
    {
        OpenDecks();
        CardProgressData card = Player.GetData<CardProgressData>("Card.Inf.Swordsman");
        int level = card.Lvl;
        int copies = card.Qty;
        int gold = Player.Default.Gold;
        // The price is looked up before the click, for the level being reached: a card at level 1
        // pays the Common step of level 2.
        CardUpgradeData step = DataManagement.Instance.DatabaseManager.GetCardUpgradeData(GameUtils.GetCardUpgradeId(CardRarity.Common, level + 1));

        _player.Run("click " + Decks + "/Slots/Inf");
        _player.Run("click " + Upgrade + "/ButtonUpgrade");
        _player.Run("wait 1");
        // The upgrading popup has to be closed before the Decks popup's slot can be read.
        _player.Run("click GameCanvas/PopupNode/Popup_UpgradingCard*/ButtonClose");
        _player.Run("wait 1");

        card = Player.GetData<CardProgressData>("Card.Inf.Swordsman");
        Assert.Equal(level + 1, card.Lvl);
        Assert.Equal(copies - step.CardReq, card.Qty);
        Assert.Equal(gold - step.GoldCost, Player.Default.Gold);
        // The slot shows the new level.
        Assert.Equal((level + 1).ToString(), Engine.Player.Find(Decks + "/Slots/Inf/Level").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void DiamondsPayTheGoldMissingForAnUpgrade()
    {
        // Changes the new-player template before OpenDecks, so the created player starts with 5
        // gold, less than the level 2 step costs.
        GameServer.Current.NewPlayer["ReadOnlyData"]["Profile"]["Profile.Default"]["Resource"]["Gold"] = 5;
        OpenDecks();
        int diamonds = Player.Default.Diamond;
        CardUpgradeData step = DataManagement.Instance.DatabaseManager.GetCardUpgradeData(GameUtils.GetCardUpgradeId(CardRarity.Common, 2));

        _player.Run("click " + Decks + "/Slots/Inf");
        _player.Run("click " + Upgrade + "/ButtonUpgrade");
        _player.Run("click GameCanvas/PopupNode/Popup_Confirm*/ButtonConfirm");
        _player.Run("wait 1");

        Assert.Equal(2, Player.GetData<CardProgressData>("Card.Inf.Swordsman").Lvl);
        Assert.Equal(0, Player.Default.Gold);
        // Only the missing part is paid in diamonds: the step's gold cost minus the 5 gold the
        // player held, which is why gold ends at 0.
        Assert.Equal(diamonds - Converter.GoldToDiamond(step.GoldCost - 5), Player.Default.Diamond);
    }

    [Fact]
    public void GoldBetweenTheLastTwoStepsIsPricedBetweenThem()
    {
        // Halfway from 100000 to 1000000 gold costs halfway from 4500 to 45000 diamonds.
        Assert.Equal(24750, Converter.GoldToDiamond(550000));
        // Past the last step the price stops growing: 2000000 gold, twice the top step, still
        // costs 45000, where carrying the slope on would give 90000.
        Assert.Equal(45000, Converter.GoldToDiamond(2000000));
    }
}
