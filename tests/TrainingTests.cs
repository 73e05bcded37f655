using Engine;
using UnityEngine.SceneManagement;
using Xunit;

// The training camp, from the City's button to a won mission's crowns and reward.
[Collection("Server")]
public class TrainingTests : GameTest
{
    [Fact]
    public void APickedMissionFillsTheTrainingBattleAndAWinStoresItsCrowns()
    {
        ReachCity();

        // The first mission of the first page: 10 swordsmen against the mission's own army.
        _player.Run("click CityLayer/ButtonTrainingCamp");
        _player.Run("click GameCanvas/PopupNode/Popup_TrainingCamp*/Pages/Content/Page.1/Item*");
        _player.Run("wait 3");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);
        BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
        Assert.Equal(BattleType.Training, battleData.BattleType);
        Assert.Equal("Training.1.0", battleData.DefenderId);
        CharData_Battle enemy = Assert.Single(battleData.GetArmyData(Team.Enemy).charDatas);
        Assert.Equal("Troop.Inf.Swordsman", enemy._charId);
        Assert.Equal(10, enemy._quantity);

        _player.Run("click StageInfoCanvas/StageInfoLayer_Training/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleTraining", SceneManager.GetActiveScene().name);
        _player.Run("wait 120");
        int crowns = Player.GetData<TrainingProgressData>("Training.1.0").Score;
        Assert.True(crowns > 0);
        // The win gives the mission's reward, and the result lists it.
        Assert.Equal("+30", Engine.Player.Find("BattleResultLayer*/Rewards/RewardItemUI*/Quantity").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(1030, Player.Default.Gold);

        // The next visit shows them on the mission.
        _player.Run("click BattleResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        _player.Run("click CityLayer/ButtonTrainingCamp");
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_TrainingCamp*/Pages/Content/Page.1/Item*/Crowns/Crown." + crowns));

        // The second mission, open now, gives its own reward.
        _player.Run("click GameCanvas/PopupNode/Popup_TrainingCamp*/Pages/Content/Page.1/Item*#2");
        _player.Run("wait 3");
        Assert.Equal("Training.1.1", battleData.DefenderId);
        _player.Run("click StageInfoCanvas/StageInfoLayer_Training/ButtonFight");
        _player.Run("wait 122");
        Assert.True(Player.GetData<TrainingProgressData>("Training.1.1").Score > 0);
        Assert.Equal("+40", Engine.Player.Find("BattleResultLayer*/Rewards/RewardItemUI*/Quantity").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(1070, Player.Default.Gold);
    }
}
