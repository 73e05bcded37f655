using System.Linq;
using Engine;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 14: an arena raid from the City: the scout and its stakes on the StageInfo screen.
[Collection("Server")]
public class ArenaTests : GameTest
{
    const string HUD = "StageInfoCanvas/StageInfoLayer_Offensive/RaidRewardHud";

    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void ScoutingFillsTheEnemyArmyFromTheOpponentsDefenceDeckAndTheStakesFromTheReply()
    {
        ReachCity();
        _player.Run("click CityLayer/ButtonArena");
        _player.Run("wait 2");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);

        // A new player (0 glory) meets the nearest in glory, Rival Three (600), whose defence deck
        // is 20 swordsmen of level 1.
        BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
        Assert.Equal("5EED000000000004", battleData.DefenderId);
        CharData_Battle enemy = Assert.Single(battleData.GetArmyData(Team.Enemy).charDatas);
        Assert.Equal(("Troop.Inf.Swordsman", 1, 20), (enemy._charId, enemy._level, enemy._quantity));
        Transform enemyUnits = Engine.Player.Find("Battle/RightArmy/Chars").transform;
        Assert.Equal(20, enemyUnits.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name == "Troop.Inf.Swordsman (E)"));

        // The stakes: 5% of its 1500 gold, and 25 glory moved by the 600 glory gap / 40.
        Assert.Equal("Rival Three", Text(HUD + "/txtEnemyName"));
        Assert.Equal("3", Text(HUD + "/txtEnemyLevel"));
        Assert.Equal("75 <sprite=0>", Text(HUD + "/txtRaidGold"));
        Assert.Equal("40 <sprite=0>", Text(HUD + "/txtWinGp"));
        Assert.Equal("10 <sprite=0>", Text(HUD + "/txtLoseGp"));
        Assert.Equal(40, battleData.DefenderData.WinGp);
    }

    [Fact]
    public void AScoutThatFindsNobodyEndsTheWaitAndGoesBack()
    {
        foreach (Account account in GameServer.Current.Accounts)
        {
            account.ReadOnlyData.Remove("Army");
        }
        ReachCity();
        _player.Run("click CityLayer/ButtonArena");
        _player.Run("wait 3");

        Assert.False(Spy.Scouting);
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        Assert.Equal("No opponent found to raid", Engine.Player.Find("Toast/Text").GetComponent<UnityEngine.UI.Text>().text);
    }
}
