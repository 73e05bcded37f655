/*
 * Checks research against the shared server: starting the infantry research from the research
 * popup takes level 1's gold cost and fills slot 1, and once its time has passed the tech is at
 * level 1; the research assets list one tech per category with one matching attribute each; and
 * the client's three level assets match the server's ResearchUpgrade title data field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

// A research started from the City's research screen and claimed after its time; its data: a tech
// in each research category, and research levels 1..3 at the server's prices.
[Collection("Server")]
public class ResearchTests : GameTest
{
    [Fact]
    public void StartingAResearchTakesItsPriceAndFillsASlotAndAfterItsTimeTheTechIsOneLevelHigher()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonResearch");
        _player.Run("wait 1");
        int gold = Player.Default.Gold;
        // Element 0 is level 1; the last test checks the assets' order by name.
        ResearchUpgradeAsset level1 = Resources.Load<ResearchCostData_Container>("ResearchCostData_Container").ResearchUpgradeData[0];

        _player.Run("click GameCanvas/PopupNode/Popup_Research*/Infantry/Content/ResearchItem*");
        _player.Run("click GameCanvas/PopupNode/Popup_UpgradeItem*/ButtonUpgrade");
        _player.Run("wait 1");
        Assert.Equal(gold - level1.Cost, Player.Default.Gold);
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Research*/Slots/Slot1/Active"));
        // Until the research ends the tech has no progress record at all, rather than one at level
        // 0.
        Assert.Null(Player.GetData<TechProgressData>("Tech.Inf.MeleeAttack"));

        // The slot's end time is a date, which runs in real time.
        Thread.Sleep(level1.Time);
        _player.Run("wait 3");
        Assert.Equal(1, Player.GetData<TechProgressData>("Tech.Inf.MeleeAttack").Level);
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_UpgradingTech*"));
        // Finishing the research frees slot 1 and opens the upgrading-tech popup.
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Research*/Slots/Slot1/Empty"));
    }

    [Fact]
    public void EachCategoryListsATechThatShowsItsAttribute()
    {
        ResearchItemsAsset items = ResearchItemsAsset.Load();
        // Five category lists; Assert.Single fails if any holds no tech or more than one.
        var categories = new[] { items.InfantryItems, items.SkirmisherItems, items.CalvaryItems, items.GeneralItems, items.AdvisorItems };
        foreach (List<TechAsset> techs in categories)
        {
            TechAsset tech = Assert.Single(techs);
            Assert.StartsWith("Tech.", tech.Id);
            Assert.NotEqual(TechType.None, tech.Type);
            AttributeData attribute = Assert.Single(tech.AttributeAsset.attributes);
            // The single attribute must belong to the same tech type as its tech.
            Assert.Equal(tech.Type, attribute.techType);
            Assert.NotNull(attribute.Format);
            Assert.True(attribute.baseValue > 0);
        }
    }

    [Fact]
    public void ResearchLevelsCostWhatTheServerTakes()
    {
        var container = Resources.Load<ResearchCostData_Container>("ResearchCostData_Container");
        Assert.Equal(new[] { "Research.Upgrade.1", "Research.Upgrade.2", "Research.Upgrade.3" }, container.ResearchUpgradeData.Select(d => d.name));

        JObject levels = JObject.Parse(GameServer.Current.TitleData["ResearchUpgrade"]);
        for (int level = 1; level <= 3; level++)
        {
            ResearchUpgradeAsset asset = container.ResearchUpgradeData[level - 1];
            // The server keys its levels by the level number as a string, "1" to "3".
            JToken server = levels[level.ToString()];
            Assert.Equal((int)server["Cost"], asset.Cost);
            Assert.Equal((int)server["ExpGain"], asset.ExpGain);
            Assert.Equal((int)server["LevelReq"], asset.LevelReq);
            Assert.Equal((int)server["Time"], asset.Time);
        }
    }
}
