using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Conquer mode, from the City's conquer button to a won stage.
[Collection("Server")]
public class ConquerTests : GameTest
{
    const string LAYER = "StageInfoCanvas/StageInfoLayer_Conquer";
    const string STAGE_1 = "SlideView/MapNode/Chapter*/Stage.1";

    [Fact]
    public void AConfirmedStageOpensStageInfoWithItsTroopSizeAndAWinStoresItsScore()
    {
        ReachCity();

        // No conquer map yet: the first reset gives the title's two stages.
        _player.Run("click CityLayer/ButtonConquer");
        _player.Run("wait 3");
        Assert.NotNull(Engine.Player.Find(STAGE_1));
        Assert.Equal("0", Engine.Player.Find("GameCanvas/ConquerLayer/TotalScore").GetComponent<TextMeshProUGUI>().text);

        _player.Run("click " + STAGE_1);
        _player.Run("click GameCanvas/PopupNode/Popup_Stage*/ButtonConfirm");
        _player.Run("wait 3");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);
        Assert.True(Engine.Player.Find(LAYER) != null);
        Assert.Null(Engine.Player.Find("StageInfoCanvas/StageInfoLayer_Offensive"));
        Assert.False(Engine.Player.Find(LAYER + "/ButtonFight").GetComponent<UnityEngine.UI.Button>().interactable);

        // The deck's swordsmen take the infantry slot with the stage's 8 starting units.
        _player.Run("click StageInfoCanvas/CardBar/PlayerCards/Troop.Inf.EmptyInf");
        Assert.Equal("x8", Engine.Player.Find("StageInfoCanvas/CardBar/PlayerCards/Troop.Inf.Swordsman/TroopCount").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Engine.Player.Find(LAYER + "/ButtonFight").GetComponent<UnityEngine.UI.Button>().interactable);

        _player.Run("click " + LAYER + "/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        _player.Run("wait 120");
        int score = Player.GetData<ConquerProgressData>("Conquer.Stage.1").Score;
        Assert.True(score > 0);

        // Back on the map the stage shows its score, which the total holds.
        _player.Run("click BattleEventResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        Assert.Equal("Conquer", SceneManager.GetActiveScene().name);
        Assert.Equal(string.Empty + score, Engine.Player.Find(STAGE_1 + "/Score").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(string.Empty + score, Engine.Player.Find("GameCanvas/ConquerLayer/TotalScore").GetComponent<TextMeshProUGUI>().text);
    }
}
