using System;
using System.Collections.Generic;
using System.IO;
using Engine;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

// The server stand-in's side of issues 18 and 20: the shop's commands from the seed's shop table,
// and the caravan's chests rolled from the chest table.
[Collection("Server")]
public class ShopServerTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "shop-server-tests-" + Guid.NewGuid().ToString("N"));

    public ShopServerTests()
    {
        GameServer.Open(_folder);
        var register = new RegisterPlayFabUserRequest { Username = "SHOPPER", Password = "123456", DisplayName = "Shopper" };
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

    static Account Shopper()
    {
        return GameServer.Current.FindByUsername("SHOPPER");
    }

    static int Resource(string name)
    {
        return (int?)Shopper().GetRecord("Profile.Default")["Resource"][name] ?? 0;
    }

    static int Cards(string cardId)
    {
        return (int?)Shopper().GetRecord(cardId)?["Qty"] ?? 0;
    }

    [Fact]
    public void ShopInfoListsEveryShopOfTheTable()
    {
        JObject info = Execute("Cmd.Shop.Info");
        Assert.True((bool)info["Success"]);
        JObject daily = (JObject)info["Data"]["Shop.Daily"];
        Assert.Equal(4, ((JArray)daily["Items"]).Count);
        Assert.Equal("Daily", (string)daily["Items"][0]["ShopType"]);
        Assert.False((bool)daily["Items"][0]["Purchased"]);
        Assert.True((double)daily["RefreshTime"] > Shop.Now());
        Assert.Equal("SpecialDeal", (string)info["Data"]["Shop.Special"]["Items"][0]["ShopType"]);
    }

    [Fact]
    public void BuyingADailyCardWithGoldAddsTheCardsAndTakesThePriceOncePerDay()
    {
        int gold = Resource("Gold");
        int cards = Cards("Card.Inf.Swordsman");

        JObject reply = Execute("Cmd.Shop.BuyCard", "PackId", "Pack.Daily.0");
        Assert.True((bool)reply["Success"]);
        Assert.Equal(gold - 100, Resource("Gold"));
        Assert.Equal(cards + 5, Cards("Card.Inf.Swordsman"));
        Assert.Equal("Card.Inf.Swordsman", (string)reply["Data"]["Items"][0]["Id"]);

        JObject again = Execute("Cmd.Shop.BuyCard", "PackId", "Pack.Daily.0");
        Assert.False((bool)again["Success"]);
        Assert.Equal(gold - 100, Resource("Gold"));
        Assert.True((bool)Execute("Cmd.Shop.Info")["Data"]["Shop.Daily"]["Items"][0]["Purchased"]);
    }

    [Fact]
    public void BuyingGoldWithDiamondsChangesBoth()
    {
        int gold = Resource("Gold");
        int diamonds = Resource("Diamond");
        Assert.True((bool)Execute("Cmd.Shop.BuyGold", "PackId", "Pack.Gold.0")["Success"]);
        Assert.Equal(gold + 1000, Resource("Gold"));
        Assert.Equal(diamonds - 20, Resource("Diamond"));
    }

    [Fact]
    public void ACashPackIsRefusedUnpaidAndGivesNothing()
    {
        int diamonds = Resource("Diamond");
        JObject reply = Execute("Cmd.Shop.BuyDiamond", "PackId", "Pack.Diamond.0");
        Assert.False((bool)reply["Success"]);
        Assert.Equal("shop.iap.unpaid", (string)reply["Data"]["Error"]);
        Assert.Empty((JArray)reply["Actions"]);
        Assert.Equal(diamonds, Resource("Diamond"));
    }

    [Fact]
    public void NotEnoughDiamondsForAChestChangesNothing()
    {
        Assert.True((bool)Execute("Cmd.Shop.BuyGold", "PackId", "Pack.Gold.0")["Success"]);
        Assert.True((bool)Execute("Cmd.Shop.BuyGold", "PackId", "Pack.Gold.0")["Success"]);
        int diamonds = Resource("Diamond");
        JObject reply = Execute("Cmd.Shop.BuyChest", "PackId", "Pack.Chest.1");
        Assert.False((bool)reply["Success"]);
        Assert.Equal("common.not_enough_diamond", (string)reply["Data"]["Error"]);
        Assert.Equal(diamonds, Resource("Diamond"));
    }

    [Fact]
    public void TheFreeChestIsClaimedOnceThenResetForDiamonds()
    {
        JObject claimed = Execute("Cmd.Shop.ClaimFreeGift", "PackId", "Pack.Free.0");
        Assert.True((bool)claimed["Success"]);
        Assert.NotEmpty((JArray)claimed["Data"]["Items"]);
        Assert.False((bool)Execute("Cmd.Shop.ClaimFreeGift", "PackId", "Pack.Free.0")["Success"]);

        int diamonds = Resource("Diamond");
        Assert.True((bool)Execute("Cmd.Shop.ResetChest")["Success"]);
        Assert.Equal(diamonds - 30, Resource("Diamond"));
        Assert.True((bool)Execute("Cmd.Shop.ClaimFreeGift", "PackId", "Pack.Free.0")["Success"]);
    }

    [Fact]
    public void OpeningAnArrivedCaravanChestGivesExactlyItsItemsAndEmptiesTheSlot()
    {
        JObject refresh = Execute("Cmd.Caravan.Refresh");
        Assert.True((bool)refresh["Success"]);
        Assert.True((double)Shopper().GetRecord("Slot.Caravan.1")["ArrivalDate"] > Shop.Now());

        int gold = Resource("Gold");
        var cards = new Dictionary<string, int>();
        foreach (string id in new[] { "Card.Inf.Swordsman", "Card.Skr.Archer", "Card.Cav.Knight", "Card.Inf.Hanzo", "Card.None.Zhuge" })
        {
            cards[id] = Cards(id);
        }

        JObject opened = Execute("Cmd.Caravan.OpenChest", "Id", "Slot.Caravan.0");
        Assert.True((bool)opened["Success"]);
        int goldGiven = 0, cardsGiven = 0;
        foreach (JToken item in (JArray)opened["Data"]["ChestItems"])
        {
            string id = (string)item["Id"];
            if (id == "Resource.Gold")
            {
                goldGiven += (int)item["Qty"];
            }
            else
            {
                Assert.Equal(cards[id] + (int)item["Qty"], Cards(id));
                cardsGiven += (int)item["Qty"];
            }
        }
        Assert.InRange(goldGiven, 80, 120);
        Assert.Equal(gold + goldGiven, Resource("Gold"));
        Assert.Equal(8, cardsGiven);
        Assert.Null((string)Shopper().GetRecord("Slot.Caravan.0")["ChestId"]);

        // A chest still on its way doesn't open.
        Assert.False((bool)Execute("Cmd.Caravan.OpenChest", "Id", "Slot.Caravan.1")["Success"]);
    }
}
