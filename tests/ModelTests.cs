/*
 * Unit checks of the model helpers, run without starting the game: splitting a character id into
 * type, class and name, merging a battle hero into a list by id with its quantity kept at or above
 * zero, and building a battle army from the server's army slots.
 */
using System.Collections.Generic;
using Xunit;

public class ModelTests
{
    [Fact]
    public void ParseCharIdSplitsTypeClassAndName()
    {
        // Each starting value differs from the expected one, so every assert shows ParseCharId
        // actually wrote that ref argument.
        CharType charType = CharType.Troop;
        CharClass charClass = CharClass.None;
        string name = string.Empty;

        GameUtils.ParseCharId("General.Inf.Hanzo", ref charType, ref charClass, ref name);

        Assert.Equal(CharType.General, charType);
        Assert.Equal(CharClass.Inf, charClass);
        Assert.Equal("Hanzo", name);
    }

    [Fact]
    public void UpdateBattleHeroKeepsOneEntryPerIdAndNeverGoesBelowZero()
    {
        var charDatas = new List<CharData_Battle>();
        int added = 0;

        GameUtils.UpdateBattleHero("Troop.Skr.Archer", CharType.Troop, CharClass.Skr, 2, 3, ref charDatas, ref added);
        Assert.Equal(3, added);

        // The same id updates the one existing entry: 3 minus 5 stops at 0, and added reads -3,
        // the amount actually removed, not -5.
        GameUtils.UpdateBattleHero("Troop.Skr.Archer", CharType.Troop, CharClass.Skr, 2, -5, ref charDatas, ref added);
        Assert.Equal(-3, added);
        Assert.Single(charDatas);
        Assert.Equal(0, charDatas[0]._quantity);
    }

    [Fact]
    public void BattleArmyTakesTheFilledSlotsAndTheAdvisorApart()
    {
        var server = new ArmyData_Server();
        server.Inf = new CharData_Server { Id = "Troop.Inf.Swordsman", Lvl = 3, Qty = 40 };
        // An empty slot without an Id is left out, so only the infantry slot reaches charDatas.
        server.Skr = new CharData_Server();
        server.Adv = new CharData_Server { Id = "Advisor.None.Sage", Lvl = 1, Qty = 1 };

        var army = new ArmyData_Battle(server);

        Assert.Single(army.charDatas);
        Assert.Equal(CharClass.Inf, army.charDatas[0]._charClass);
        Assert.Equal(40, army.charDatas[0]._quantity);
        // The advisor goes to advisorData rather than charDatas, with its type taken from the id's
        // Advisor prefix.
        Assert.Equal("Advisor.None.Sage", army.advisorData._charId);
        Assert.Equal(CharType.Advisor, army.advisorData._charType);
    }
}
