using System.Linq;
using Engine;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// An arena raid from the City: the scout and its stakes on the StageInfo screen, and a clan
// member's won raid moving its clan's score on the clan leaderboard.
[Collection("Server")]
public class ArenaTests : GameTest
{
    const string HUD = "StageInfoCanvas/StageInfoLayer_Offensive/RaidRewardHud";
    const string Wolves = "C1A0000000000001";

    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void ScoutingFillsTheEnemyArmyAndTheStakesAndAWonRaidMovesTheClansScore()
    {
        ReachCity();
        ClanAction.Join(Wolves);
        _player.Run("wait 1");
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

        // Won with 30 swordsmen: the 40 glory are the member's GloryPoint in Iron Wolves and so
        // its score; Rival Three's loss moves Red Lotus's the other way.
        for (int i = 0; i < 10; i++)
        {
            _player.Run("click StageInfoCanvas/CardBar/PlayerCards/Troop.Inf.Swordsman/ButtonAdd");
        }
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        _player.Run("wait 180");
        Assert.Equal(40, Player.Default.GloryPoint);
        Assert.Equal(40, (int)GameServer.Current.Database.Get("Clans/Info/" + Wolves + "/Members/" + Player.Default.PlayerId + "/GloryPoint"));
        _player.Run("click BattleResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        _player.Run("click GameCanvas/PopupNode/Popup_Scout*/ButtonClose");
        _player.Run("click CityLayer/ButtonClan");
        _player.Run("wait 1");
        _player.Run("click GameCanvas/PopupNode/Popup_Clan*/ButtonLeaderboard");
        _player.Run("wait 1");
        Transform rows = Engine.Player.Find("GameCanvas/PopupNode/Popup_LeaderBoardClan*/Content").transform;
        var points = Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).Find("Name").GetComponent<TextMeshProUGUI>().text + " " + rows.GetChild(i).Find("Point").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(new[] { "Iron Wolves 2 440", "Night Watch 2 100", "Red Lotus 560" }, points);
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
