/*
 * Compares the chest and reward package assets loaded from Resources with the JSON title data of a
 * freshly opened GameServer. Each test instance opens its server in its own temporary folder, and
 * Dispose resets the engine and deletes that folder. The chest test checks the full set of chest
 * names both ways, each numeric field, and one chest's display name, animations and derived rare
 * counts. The package test walks the server's packages and checks each one's items in order.
 */
using System;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

// The chest data: the client's chest and reward package tables are the ones the server rolls from.
[Collection("Server")]
public class ChestDataTests : IDisposable
{
    /// <summary>
    /// The Guid gives each test instance its own folder, so tests never share server files.
    /// </summary>
    readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "chest-data-tests-" + Guid.NewGuid().ToString("N"));

    public ChestDataTests()
    {
        // The reset runs before the server opens, so engine state left by an earlier test class
        // does not carry over.
        Runtime.Reset();
        GameServer.Open(_folder);
    }

    public void Dispose()
    {
        Runtime.Reset();
        // The check keeps Dispose from throwing when the folder was never created.
        if (System.IO.Directory.Exists(_folder))
        {
            System.IO.Directory.Delete(_folder, true);
        }
    }

    [Fact]
    public void TheChestTableIsTheServers()
    {
        var container = Resources.Load<ChestInfo_Container>("ChestInfo_Container");
        JObject server = JObject.Parse(GameServer.Current.TitleData["ChestInfo"]);
        var exported = (System.Collections.Generic.Dictionary<string, ChestInfoAsset>)container.GetDataObject();
        // Both name lists are sorted, so their order does not matter, but a missing or extra chest
        // on either side fails.
        Assert.Equal(server.Properties().Select(p => p.Name).OrderBy(n => n), exported.Keys.OrderBy(n => n));
        foreach (JProperty chest in server.Properties())
        {
            ChestInfoAsset info = container.GetChestInfo(chest.Name);
            Assert.Equal((int)chest.Value["Gold"], info.Gold);
            Assert.Equal((int)chest.Value["GoldVariant"], info.GoldVariant);
            Assert.Equal((int)chest.Value["CardCount"], info.CardCount);
            Assert.Equal((int)chest.Value["DifferentCard"], info.DifferentCard);
            Assert.Equal((double)chest.Value["RareRatio"], info.RareRatio);
            Assert.Equal((double)chest.Value["EpicRatio"], info.EpicRatio);
            Assert.Equal((double)chest.Value["LegendRatio"], info.LegendRatio);
        }

        ChestInfoGroupAsset wood = container.GetChestInfoGroup("Chest.Wood.0");
        Assert.Equal("Wooden Chest", wood.DisplayName);
        Assert.Equal(new[] { "Appear", "Open", "Reopen" }, wood.SkeletonDataAsset.animations.Select(a => a.name));
        // 8 cards at a rare ratio of 5: one rare for sure and a 60% chance of a second.
        ChestInfoAsset woodInfo = container.GetChestInfo("Chest.Wood.0");
        Assert.Equal(1, woodInfo.Rare);
        // Compared to six decimal places because the chance is a computed fraction.
        Assert.Equal(0.6, woodInfo.RareChance, 6);
    }

    [Fact]
    public void TheRewardPackagesAreTheServers()
    {
        var container = Resources.Load<RewardPackage_Container>("RewardPackage_Container");
        JObject server = JObject.Parse(GameServer.Current.TitleData["RewardPackage"]);
        foreach (JProperty package in server.Properties())
        {
            RewardPackageAsset asset = container.GetPackage(package.Name);
            // Each item is compared as "Id Qty" in sequence, so the items' order must match as
            // well as their values.
            Assert.Equal(package.Value["Items"].Select(i => (string)i["Id"] + " " + (int)i["Qty"]), asset.Items.Select(i => i.Id + " " + i.Qty));
        }
    }
}
