/*
 * Opens the shop popup from the City and checks two cases. A gold purchase is checked against
 * player gold, card copies and the item's purchased flag, and a cash pack against the toast and
 * the diamond count.
 */
using Engine;
using Server;
using UnityEngine.UI;
using Xunit;

// The shop, reached from the City: a daily card bought with gold, a cash pack unpaid.
[Collection("Server")]
public class ShopTests : GameTest
{
    /// <summary>
    /// Reaches the City first, then fails at once if the shop popup did not appear.
    /// </summary>
    void OpenShop()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonShop");
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Shop*"));
    }

    /// <summary>
    /// Counts copies held of a card, treating a card with no progress data as zero.
    /// </summary>
    static int Copies(string cardId)
    {
        CardProgressData card = Player.GetData<CardProgressData>(cardId);
        return card == null ? 0 : card.Qty;
    }

    [Fact]
    public void BuyingADailyCardWithGoldAddsTheCardAndTakesItsPrice()
    {
        OpenShop();
        int gold = Player.Default.Gold;
        int copies = Copies("Card.Inf.Swordsman");

        // The first daily item is the seed's five swordsman cards for 100 gold.
        _player.Run("click GameCanvas/PopupNode/Popup_Shop*/Pages/Content/Cards/Daily/ItemCard*");
        // The buy button sits in the detail popup that the item click opened.
        _player.Run("click GameCanvas/PopupNode/ShopDetailCard*/ButtonBuy");
        _player.Run("wait 1");

        Assert.Equal(gold - 100, Player.Default.Gold);
        Assert.Equal(copies + 5, Copies("Card.Inf.Swordsman"));
        ShopItemModel bought = DataManagement.Instance.ShopManager.GetShop(KEYS.SHOP.DAILY).Items[0];
        Assert.True(bought._purchased);
    }

    [Fact]
    public void ACashPackIsRefusedAsUnpaid()
    {
        OpenShop();
        int diamonds = Player.Default.Diamond;

        // This click alone, with no buy step, ends in the unpaid toast, and diamonds stay
        // unchanged.
        _player.Run("click GameCanvas/PopupNode/Popup_Shop*/Pages/Content/Diamond/ItemDiamond*");
        _player.Run("wait 1");

        Assert.Equal("The purchase was not paid.", Engine.Player.Find("Toast/Text").GetComponent<Text>().text);
        Assert.Equal(diamonds, Player.Default.Diamond);
    }
}
