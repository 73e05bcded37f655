/*
 * Reaches the campaign map through the EULA and the City button, then checks the map's state. The
 * first test logs in as the seed player and confirms a stage through the stage popup, then checks
 * the battle data it fills. The second test uses a new player and checks that the hard toggle is
 * locked and that a locked chapter only shows a toast.
 */
using Engine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The campaign map, reached from the City.
[Collection("Server")]
public class CampaignTests : GameTest
{
    /// <summary>
    /// Accepts the EULA and opens the campaign from the City, asserting that the scene loaded.
    /// </summary>
    void ReachCampaign()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        _player.Run("click CityLayer/ButtonCampaign");
        _player.Run("wait 2");
        Assert.Equal("Campaign", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ConfirmingStageOneOfChapterOneFillsTheBattleDataAndLoadsStageInfo()
    {
        // The seed player, whose tutorial chapter is won.
        BRIVETO.DataCache.DataCache.SetMasterKey(NetworkConfigs.ProfileId);
        // Set under the master key from the line above, before ReachCampaign starts the game, so
        // the login uses this username.
        BRIVETO.DataCache.DataCache.SetString("PlayFab.Username", "SEEDPLAYER");
        ReachCampaign();

        _player.Run("click SlideView/CampaignNode/Chapter*/Stage.1");
        _player.Run("click GameCanvas/PopupNode/Popup_Stage*/ButtonConfirm");
        _player.Run("wait 2");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);

        BattleDataManager battle = DataManagement.Instance.BattleDataManager;
        Assert.Equal(BattleType.Campaign, battle.BattleType);
        Assert.Equal("Campaign.1", battle.CampaignId);
        Assert.Equal("Campaign.1.1", battle.StageId);
        // For a campaign battle, the defender id is the stage id itself.
        Assert.Equal("Campaign.1.1", battle.DefenderId);
        Assert.NotNull(battle.Enviroment);
        ArmyData_Battle enemy = battle.GetArmyData(Team.Enemy);
        // The stage's enemy army has a single entry: 12 swordsmen.
        CharData_Battle swordsmen = Assert.Single(enemy.charDatas);
        Assert.Equal("Troop.Inf.Swordsman", swordsmen._charId);
        Assert.Equal(12, swordsmen._quantity);
    }

    [Fact]
    public void WithChapterThreeUnwonHardStaysLockedAndALockedChapterOnlyToasts()
    {
        // A new player: the chapter after the tutorial one waits for it.
        ReachCampaign();
        // A new player's map opens on chapter 0.
        Assert.Equal("0", Engine.Player.Find("GameCanvas/CampaignLayer/ChapterNumber").GetComponent<TextMeshProUGUI>().text);

        _player.Run("click GameCanvas/CampaignLayer/ChapterIndicator");
        Toggle hard = Engine.Player.Find("GameCanvas/CampaignLayer/ChaptersUI/Toggles/ToggleHard").GetComponent<Toggle>();
        // Hard stays locked, and Normal is the selected difficulty.
        Assert.False(hard.interactable);
        Assert.True(Engine.Player.Find("GameCanvas/CampaignLayer/ChaptersUI/Toggles/ToggleNormal").GetComponent<Toggle>().isOn);

        _player.Run("click GameCanvas/CampaignLayer/ChaptersUI/Content/Item*");
        // The chapter number is still 0 after the click, so the locked chapter did not load.
        Assert.Equal("Finish the previous chapter first", Engine.Player.Find("Toast/Text").GetComponent<Text>().text);
        Assert.Equal("0", Engine.Player.Find("GameCanvas/CampaignLayer/ChapterNumber").GetComponent<TextMeshProUGUI>().text);
    }
}
