using System;
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 17: the decks reached from the City: a listed card equipped into deck 1 and kept on close,
// a card upgraded for its copies and gold.
[Collection("Server")]
public class CardsTests : IDisposable
{
    const string Decks = "GameCanvas/PopupNode/Popup_ManageCard*";
    const string Upgrade = "GameCanvas/PopupNode/Popup_UpgradeCard*";

    readonly string _folder = Path.Combine(Path.GetTempPath(), "cards-tests-" + Guid.NewGuid().ToString("N"));
    readonly Engine.Player _player;

    public CardsTests()
    {
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        // The ping listener of the reached City would outlive this test.
        if (LoadingEffect.Default != null && Player.Default.PlayerId != null)
        {
            var handler = (EventHandler<ValueChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ValueChangedEventArgs>), LoadingEffect.Default, "OnDeviceChanged");
            FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").ValueChanged -= handler;
        }
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    void OpenDecks()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        _player.Run("click CityLayer/ButtonDecks");
        _player.Run("wait 1");
        Assert.NotNull(Engine.Player.Find(Decks));
    }

    [Fact]
    public void EquippingACardIntoDeckOneAndClosingStoresTheNewArmy()
    {
        OpenDecks();
        // The new player's deck 1 holds only the swordsman; the archer waits in its group's list.
        Assert.Null(Player.GetData<ArmyData_Server>(KEYS.ARMY.ATK_1).Skr);

        _player.Run("click " + Decks + "/Cards/Skr/CardFull*");
        _player.Run("click " + Upgrade + "/ButtonUse");
        _player.Run("wait 1");
        _player.Run("click " + Decks + "/ButtonClose");
        _player.Run("wait 1");

        ArmyData_Server army = Player.GetData<ArmyData_Server>(KEYS.ARMY.ATK_1);
        Assert.Equal("Troop.Inf.Swordsman", army.Inf.CharId);
        Assert.Equal("Troop.Skr.Archer", army.Skr.CharId);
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
        CardUpgradeData step = DataManagement.Instance.DatabaseManager.GetCardUpgradeData(GameUtils.GetCardUpgradeId(CardRarity.Common, level + 1));

        _player.Run("click " + Decks + "/Slots/Inf");
        _player.Run("click " + Upgrade + "/ButtonUpgrade");
        _player.Run("wait 1");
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
        Assert.Equal(diamonds - Converter.GoldToDiamond(step.GoldCost - 5), Player.Default.Diamond);
    }
}
