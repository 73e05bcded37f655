using System.Linq;
using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The army setup before a battle, for a campaign stage.
[Collection("Server")]
public class StageInfoTests : GameTest
{
    static int Units(string chars, string name)
    {
        GameObject node = Engine.Player.Find(chars);
        return node.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name == name);
    }

    const string PLAYER_UNITS = "Battle/LeftArmy/Chars";
    const string ENEMY_UNITS = "Battle/RightArmy/Chars";
    const string LAYER = "StageInfoCanvas/StageInfoLayer_Offensive";
    const string SWORDSMAN_CARD = "StageInfoCanvas/CardBar/PlayerCards/Troop.Inf.Swordsman";

    [Fact]
    public void ACampaignStageLaysOutBothArmiesAndRefusesACardOverTheSizeLimit()
    {
        // A new player reaches the City: level 1 (army size 30), attack deck 1 of 20 swordsmen.
        ReachCity();

        // Stage 0-1 of the campaign map confirmed.
        _player.Run("click CityLayer/ButtonCampaign");
        _player.Run("wait 2");
        _player.Run("click SlideView/CampaignNode/Chapter*/Stage.1");
        _player.Run("click GameCanvas/PopupNode/Popup_Stage*/ButtonConfirm");
        _player.Run("wait 2");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);

        // The deck's swordsmen on the left, the stage's 12 swordsmen on the right.
        Assert.Equal(20, Units(PLAYER_UNITS, "Troop.Inf.Swordsman (P)"));
        Assert.Equal(12, Units(ENEMY_UNITS, "Troop.Inf.Swordsman (E)"));
        Assert.Equal("20/30", Engine.Player.Find(LAYER + "/TxtPlayerUnit").GetComponent<TextMeshProUGUI>().text);

        // Ten more fill the army; the next one is refused.
        for (int i = 0; i < 10; i++)
        {
            _player.Run("click " + SWORDSMAN_CARD + "/ButtonAdd");
        }
        Assert.Equal(30, Units(PLAYER_UNITS, "Troop.Inf.Swordsman (P)"));
        Assert.Equal("30/30", Engine.Player.Find(LAYER + "/TxtPlayerUnit").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(Engine.Player.Find(SWORDSMAN_CARD + "/OverSize"));

        _player.Run("click " + SWORDSMAN_CARD + "/ButtonAdd");
        _player.Run("frames 2");
        Assert.Equal(30, Units(PLAYER_UNITS, "Troop.Inf.Swordsman (P)"));
        Assert.Equal("x30", Engine.Player.Find(SWORDSMAN_CARD + "/TroopCount").GetComponent<TextMeshProUGUI>().text);

        // One taken away leaves room again.
        _player.Run("click " + SWORDSMAN_CARD + "/ButtonRemove");
        _player.Run("frames 2");
        Assert.Equal(29, Units(PLAYER_UNITS, "Troop.Inf.Swordsman (P)"));
        Assert.Null(Engine.Player.Find(SWORDSMAN_CARD + "/OverSize"));

        // Fight keeps the deck's new count and hands both armies to the battle.
        _player.Run("click " + LAYER + "/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        Assert.Equal(29, Player.Default.GetArmySetup(KEYS.ARMY.ATK_1).Inf.Qty);
        BattleDataManager battle = DataManagement.Instance.BattleDataManager;
        Assert.Equal(29, battle.GetArmyData(Team.Player).charDatas.Find(c => c._charId == "Troop.Inf.Swordsman")._quantity);
        Assert.Equal(12, battle.GetArmyData(Team.Enemy).charDatas.Find(c => c._charId == "Troop.Inf.Swordsman")._quantity);
    }
}
