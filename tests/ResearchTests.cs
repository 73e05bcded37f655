using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

// Issue 19's data: a tech in each research category, and research levels 1..3 at the server's
// prices.
[Collection("Server")]
public class ResearchTests : IDisposable
{
    readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "research-tests-" + Guid.NewGuid().ToString("N"));

    public ResearchTests()
    {
        Runtime.Reset();
    }

    public void Dispose()
    {
        Runtime.Reset();
        if (System.IO.Directory.Exists(_folder))
        {
            System.IO.Directory.Delete(_folder, true);
        }
    }

    [Fact]
    public void EachCategoryListsATechThatShowsItsAttribute()
    {
        ResearchItemsAsset items = ResearchItemsAsset.Load();
        var categories = new[] { items.InfantryItems, items.SkirmisherItems, items.CalvaryItems, items.GeneralItems, items.AdvisorItems };
        foreach (List<TechAsset> techs in categories)
        {
            TechAsset tech = Assert.Single(techs);
            Assert.StartsWith("Tech.", tech.Id);
            Assert.NotEqual(TechType.None, tech.Type);
            AttributeData attribute = Assert.Single(tech.AttributeAsset.attributes);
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

        GameServer.Open(_folder);
        JObject levels = JObject.Parse(GameServer.Current.TitleData["ResearchUpgrade"]);
        for (int level = 1; level <= 3; level++)
        {
            ResearchUpgradeAsset asset = container.ResearchUpgradeData[level - 1];
            JToken server = levels[level.ToString()];
            Assert.Equal((int)server["Cost"], asset.Cost);
            Assert.Equal((int)server["ExpGain"], asset.ExpGain);
            Assert.Equal((int)server["LevelReq"], asset.LevelReq);
            Assert.Equal((int)server["Time"], asset.Time);
        }
    }
}
