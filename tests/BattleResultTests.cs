using System;
using System.Linq;
using Engine;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// After the battle, the server's result, the result screen, rewards and the level-up.
[Collection("Server")]
public class BattleResultTests : GameTest
{
    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    const string RESULT = "BattleResultLayer*";
    const string LEVEL_UP = "PopupNode/Popup_LevelUp*";

    [Fact]
    public void WinningStageOneStoresItsStarsUnlocksStageTwoAndOpensTheLevelUp()
    {
        // A new player (level 1, 0/20 exp, 1 000 gold) reaches the City.
        ReachCity();

        // Stage 0-1 confirmed, as the campaign's stage popup does it, then fought with the deck.
        Runtime.Run(() =>
        {
            ChapterAsset chapter = DataManagement.Instance.DatabaseManager.CampaignDataNormal.Get("Campaign.0");
            StageData_Editor stage = chapter.Stages.Find(s => s.StageId == "Campaign.0.1");
            BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
            battleData.SetEnviroment(stage.Environment);
            battleData.SetHintRef(stage.HintRef);
            battleData.SetArmyData(new ArmyData_Battle(stage.Army), Team.Enemy);
            battleData.DefenderId = stage.StageId;
            battleData.BattleType = BattleType.Campaign;
            battleData.CampaignId = chapter.ChapterId;
            battleData.StageId = stage.StageId;
            BaseController.Controller.LoadScene(SceneType.StageInfo);
        });
        _player.Run("wait 2");
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);

        // The battle music has replaced the campaign's.
        AudioSource music = Engine.Player.Find("SoundManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("Music.Battle", music.clip.name);

        for (int i = 0; i < 36 && Engine.Player.Find(RESULT) == null; i++)
        {
            _player.Run("wait 5");
        }
        _player.Run("wait 3");

        // The victory with its stars and the stage's gold; the reply's Update.Campaign stored them.
        BattleResultLayer result = Engine.Player.Find(RESULT).GetComponent<BattleResultLayer>();
        Assert.NotNull(Engine.Player.Find(RESULT + "/Victory"));
        Assert.Null(Engine.Player.Find(RESULT + "/ButtonRetry"));
        int stars = Player.GetData<CampaignProgressData>("Campaign.0.1").Score;
        Assert.InRange(stars, 1, 3);
        Assert.Equal(stars, result.GetComponentsInChildren<Animator>(true).First(a => a.name == "_cupAnimator").GetInteger("Star"));
        Assert.Equal("Resource.Gold", Text(RESULT + "/Rewards/RewardItemUI*/Name"));
        Assert.Equal("+50", Text(RESULT + "/Rewards/RewardItemUI*/Quantity"));
        Assert.Equal(1050, Player.Default.Gold);

        // The stage's 25 exp lift the player to level 2: the level-up shows the army size growing
        // from 30 by 5 and the archer cards of the level's reward.
        Assert.Equal(2, Player.Default.Profile.Level);
        Assert.Equal("2", Text(LEVEL_UP + "/Level/Value"));
        Assert.Equal("30", Text(LEVEL_UP + "/Stats/Value"));
        Assert.Equal("<color=green>+5", Text(LEVEL_UP + "/Stats/Bonus"));
        Assert.Equal("x2", Text(LEVEL_UP + "/RewardList/Card_Summary*/Number"));
        _player.Run("click " + LEVEL_UP + "/ButtonClose");
        _player.Run("frames 2");
        Assert.Null(Engine.Player.Find(LEVEL_UP));
        Assert.Equal(3, Player.GetData<CardProgressData>("Card.Skr.Archer").Qty);

        // Return leads to the chapter's map: stage 1 has its stars and stage 2 is open.
        _player.Run("click " + RESULT + "/ButtonReturn");
        _player.Run("wait 3");
        Assert.Equal("Campaign", SceneManager.GetActiveScene().name);
        Runtime.Run(() => DataManagement.Instance.RefreshChapterModel(Difficulty.Normal));
        ChapterModel chapterModel = DataManagement.Instance.GetChapterModel("Campaign.0", Difficulty.Normal);
        Assert.Equal(stars, chapterModel.StageModels[0]._score);
        Assert.True(chapterModel.StageModels[1]._unlocked);
    }

    [Fact]
    public void TwoLevelsAtOnceShowOneLevelUpEach()
    {
        const string CITY_LEVEL_UP = "GameCanvas/PopupNode/Popup_LevelUp*";
        ReachCity();

        // The server has the player at level 3; the client gains the exp of both levels at once.
        Account account = GameServer.Current.FindById(Player.Default.PlayerId);
        var profile = (Newtonsoft.Json.Linq.JObject)account.GetRecord("Profile.Default");
        profile["Lvl"] = 3;
        account.SetRecord("Profile.Default", profile);
        Runtime.Run(() =>
        {
            Player.Default.Profile.AddExp(25);
            Player.Default.Profile.AddExp(50);
        });
        _player.Run("wait 5");

        Assert.Equal("2", Text(CITY_LEVEL_UP + "/Level/Value"));
        _player.Run("click " + CITY_LEVEL_UP + "/ButtonClose");
        _player.Run("wait 5");
        Assert.Equal("3", Text(CITY_LEVEL_UP + "/Level/Value"));
        Assert.Equal("x1", Text(CITY_LEVEL_UP + "/RewardList/Card_Summary*/Number"));
        _player.Run("click " + CITY_LEVEL_UP + "/ButtonClose");
        _player.Run("wait 5");
        Assert.Null(Engine.Player.Find(CITY_LEVEL_UP));
    }
}
