using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// From the start: a chapter's start and completion are reported once each; a rewarded video pays
// for a research boost.
[Collection("Server")]
public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Matches the whole ToString text exactly, so an event whose wording changes counts as zero
    /// rather than failing on a mismatch.
    /// </summary>
    static int Count(string analyticsLine)
    {
        return Analytics.Events.Count(e => e.ToString() == analyticsLine);
    }

    /// <summary>
    /// Each call enters Campaign and returns to City with a two-second wait after each load; the
    /// assertion checks that the first load really reached the campaign scene.
    /// </summary>
    void VisitCampaign()
    {
        _player.Run("scene Campaign");
        _player.Run("wait 2");
        Assert.Equal("Campaign", SceneManager.GetActiveScene().name);
        _player.Run("scene City");
        _player.Run("wait 2");
    }

    [Fact]
    public void StartingAndCompletingAChapterIsReportedOnceEach()
    {
        ReachCity();
        Assert.Equal(1, Count("GameAnalytics Initialize"));

        VisitCampaign();
        Assert.Equal(1, Count("GameAnalytics Progression Start Campaign:Campaign.0"));
        Assert.Equal(1, Count("AppsFlyer af_campaign_start af_content_id=Campaign.0"));
        // No stage has been won yet, so there is no completion report.
        Assert.Equal(0, Count("GameAnalytics Progression Complete Campaign:Campaign.0"));

        // Every stage of the chapter won, as the battle's reply reports it.
        foreach (StageData_Editor stage in DataManagement.Instance.DatabaseManager.CampaignDataNormal.Get("Campaign.0").Stages)
        {
            // Marks each stage won with three stars through the action directly, without fighting
            // any battle.
            new UpdateCampaignAction(stage.StageId, new CampaignProgressData { Score = 3 }).Run();
        }
        // The first visit after the wins brings the completion report; the second shows it is not
        // sent again, and the start report stays at one.
        VisitCampaign();
        VisitCampaign();

        Assert.Equal(1, Count("GameAnalytics Progression Start Campaign:Campaign.0"));
        Assert.Equal(1, Count("AppsFlyer af_campaign_start af_content_id=Campaign.0"));
        Assert.Equal(1, Count("GameAnalytics Progression Complete Campaign:Campaign.0"));
        Assert.Equal(1, Count("AppsFlyer af_campaign_completed af_content_id=Campaign.0"));
        Assert.Equal(1, Count("GameAnalytics Design Campaign:CompletedAtLevel:Campaign.0:Lvl.1"));
    }

    [Fact]
    public void ARewardedVideoEndsARunningResearchWithoutDiamonds()
    {
        const string Research = "GameCanvas/PopupNode/Popup_Research*";
        JObject levels = JObject.Parse(GameServer.Current.TitleData["ResearchUpgrade"]);
        // Lengthens level 1's research time before _player.Start, so the research is still running
        // when the video button is pressed.
        levels["1"]["Time"] = 3600000;
        GameServer.Current.TitleData["ResearchUpgrade"] = levels.ToString();
        string techId = ResearchItemsAsset.Load().InfantryItems[0].Id;
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        _player.Run("click CityLayer/ButtonResearch");
        _player.Run("click " + Research + "/Infantry/Content/ResearchItem*");
        _player.Run("click GameCanvas/PopupNode/Popup_UpgradeItem*/ButtonUpgrade");
        _player.Run("wait 1");
        _player.Run("click " + Research + "/ButtonClose");
        _player.Run("click CityLayer/ButtonResearch");
        Assert.Equal(ResearchSlotData.SlotStatus.Upgrading, Player.GetData<ResearchSlotData>(Define.Research_Slot_Id_1).Status);
        // Kept so the assertion at the end can show that the video spent no diamonds.
        int diamonds = Player.Default.Diamond;

        _player.Run("click " + Research + "/Slots/Slot1/Active/ButtonVideo");
        _player.Run("wait 3");

        // Level 1 means the upgrade finished, and the slot is free again.
        Assert.Equal(1, Player.GetData<TechProgressData>(techId).Level);
        Assert.Equal(ResearchSlotData.SlotStatus.Available, Player.GetData<ResearchSlotData>(Define.Research_Slot_Id_1).Status);
        Assert.Equal(diamonds, Player.Default.Diamond);
    }
}
