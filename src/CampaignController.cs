/*
 * Drives the campaign map scene, from picking the first chapter to shown to handing a chosen stage
 * to the stage info scene. OnAwake reads an optional chapter id and flag from the scene bundle.
 * OnPreferredLayerLoaded picks the normal or hard campaign table from the stored current chapter
 * and resolves the chapter to show first. OnStart refreshes both difficulty models and passes that
 * chapter to the layer. The public LoadChapter builds a chapter from its prefabs, wires stage
 * listeners, sets the chapter twinkle, shows a one-time intro and records start and completion
 * checkpoints. Selecting a stage opens a popup whose confirm callback fills the battle data
 * manager and loads stage info.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using TMPro;
using PlayFab.ClientModels;
using UnityEngine.UI;
using BRIVETO.Json;
using BRIVETO.Data;
using PlayFab;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using BRIVETO.Tutorial;
using BRIVETO.Utility;
using Sirenix.OdinInspector;

public class CampaignController : BaseController
{
    #region Fields
    /// <summary>
    /// Fallback chapter ids used when no current chapter is stored: id 0 while the tutorial flow is
    /// unfinished, id 1 after it. LoadChapter also skips the narrative intro for both.
    /// </summary>
    const string CampaignId_0 = "Campaign.0";
    const string CampaignId_1 = "Campaign.1";

    DataManagement _dataManagement;

    /// <summary>
    /// Both come from the scene bundle in OnAwake; an empty id means the current chapter is shown.
    /// </summary>
    string _preferredChapterId = string.Empty;
    bool _checkToScrollNext = false;

    CampaignLayer _campaignLayer;

    /// <summary>
    /// Track the chapter instance under campaignNode so LoadChapter can destroy it before building
    /// another and ignore a repeat request for the same asset.
    /// </summary>
    GameObject _chapterObj;
    CampaignData_Container _campaignData;
    ChapterAsset _currentChapterAsset;

    #region Inspector
    [SerializeField] protected Transform campaignNode;
    [SerializeField] protected GameObject popupStageRef;
    [SerializeField] protected GameObject popupStageTutorialRef;
    #endregion Inspector

    #endregion Fields

    #region Property
    /// <summary>
    /// Resolved in OnPreferredLayerLoaded and handed to the layer in OnStart.
    /// </summary>
    [SerializeField, AssetsOnly]private ChapterAsset _preferredChapterAsset;
    #endregion Property

    #region Rules

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(CampaignLayer));

        // The bundle object must be an object array of [string chapter id, bool]; any other shape
        // throws an invalid cast.
        if (bundleData != null && bundleData.Object != null)
        {
            var array = (object[])bundleData.Object;
            _preferredChapterId = (string)array[0];
            _checkToScrollNext = (bool)array[1];
        }

        _useTouchSctipt = true;
        _dataManagement = DataManagement.Instance;

        GameUtils.SetFrameRate_City();
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        _campaignLayer = (CampaignLayer)layer;

        // The table is chosen from the last dotted segment before the empty check below. For
        // "Campaign.0002.100", 100 is not above 100, so normal is used, while ".101" selects hard.
        // An empty string splits to [""], TryParse fails and normal is used, so the fallback ids
        // are always looked up in normal data.
        var underConquerChapter = Player.Prefs.GetString("Chapter.Current");
        // eg. Campaign.0002.100 => [ Campaign, 0002, 100]
        var chapterArray = underConquerChapter.Split('.');
        if (int.TryParse(chapterArray[chapterArray.Length - 1], out var difficulty) && difficulty > 100)
        {
            _campaignData = _dataManagement.DatabaseManager.CampaignDataHard;
        }
        else
        {
            _campaignData = _dataManagement.DatabaseManager.CampaignDataNormal;
        }

        if (string.IsNullOrEmpty(underConquerChapter))
        {
            if (TutorialController.Default.FlowEnded)
            {
                underConquerChapter = CampaignId_1;
            }
            else
            {
                underConquerChapter = CampaignId_0;
            }
        }

        var underConquerChapterAsset = _campaignData.Get(underConquerChapter);
        // The preferred id is looked up in the same difficulty table as the current chapter; if it
        // is not found there, the current chapter is shown instead.
        if (!string.IsNullOrEmpty(_preferredChapterId))
        {
            _preferredChapterAsset = _campaignData.Get(_preferredChapterId);
            if (_preferredChapterAsset == null)
            {
                _preferredChapterAsset = underConquerChapterAsset;
            }
        }
        else
        {
            _preferredChapterAsset = underConquerChapterAsset;
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        LoadingEffect.Default.FadeOut();
        // Both difficulties are refreshed so completion state is current before the layer selects
        // a chapter.
        _dataManagement.RefreshChapterModel(Difficulty.Normal);
        _dataManagement.RefreshChapterModel(Difficulty.Hard);

        // Twinkle starts off; LoadChapter turns it on only for a completed chapter whose successor
        // has not been opened.
        _campaignLayer.TwinkleChapter(false);
        _campaignLayer.OnChapterSelected(_preferredChapterAsset);

        if (!TutorialController.Default.FlowEnded)
        {
            MainHud.Default.NormalFlag = MainHudDisplayFlag.ShowCampaignTut1;
            MainHud.Default.DisplayFlag = MainHud.Default.NormalFlag;
        }
        else
        {
            MainHud.Default.NormalFlag = MainHudDisplayFlag.ShowCampaign;
            MainHud.Default.PopupFlag = MainHudDisplayFlag.ShowAllBar;
        }
    }

    protected override void OnBackScene()
    {
        LoadScene(SceneType.City);
    }

    public ChapterMap_Campaign LoadChapter(ChapterAsset chapterAsset)
    {
        // Returns null for a null asset or for the chapter already loaded, so reselecting it does
        // not rebuild the map; callers must handle null.
        if(chapterAsset == null || chapterAsset == _currentChapterAsset)
        {
            return null;
        }

        if (_chapterObj != null)
        {
            Destroy(_chapterObj);
        }

        var chapterId = chapterAsset.ChapterId;

        var mapRef = chapterAsset.MapRef;
        var chapterRef = chapterAsset.ChapterRef;
        // The chapter is parented with world position kept, then its scale and local position are
        // reset below, so it sits at campaignNode's origin whatever the prefab transform. The map
        // is instantiated unparented and passed to the chapter through SetMap.
        GameObject chapterObj = Instantiate(chapterRef, campaignNode, true);
        GameObject mapObj = Instantiate(mapRef);
        var chapter = chapterObj.GetComponent<ChapterMap_Campaign>();
        chapter.SetStageNodeFocusedListener(OnStageFocused);
        chapter.SetStageNodeSelectedListener(OnStageSelected);

        _chapterObj = chapterObj;
        _currentChapterAsset = chapterAsset;

        chapter.SetMap(mapObj.transform);
        chapter.SetData(chapterId, chapterAsset);
        chapter.transform.localScale = new Vector3(1, 1, 1);
        chapter.transform.localPosition = new Vector3(0, 0, 0);

        // The prefs key "Intro.<chapterId>" is set to 1 once a chapter's intro is handled. The
        // next chapter's key tells whether the player has opened it yet.
        var chapterIntro = $"Intro.{chapterId}";

        var chapterModel = _dataManagement.GetChapterModel(chapterId, chapterAsset._difficulty);
        var nextChapter = chapterModel._nextChapter;

        var hadSeenChapterIntro = Player.Prefs.GetInt(chapterIntro);

        var visitedStageId = nextChapter != null ? $"Intro.{nextChapter._chapterId}" : null;
        var hadVisitedStage = nextChapter != null ? Player.Prefs.GetInt(visitedStageId) : 0;

        // Example: "Campaign.0002" is completed and "Intro.Campaign.0003" is still 0, so the
        // chapter twinkles. Chapter 0 never twinkles, and int.Parse throws if the second id
        // segment is not numeric.
        if (chapterModel.Completed)
        {
            string[] chapterIdArr = chapterAsset.ChapterId.Split('.');
            if (nextChapter != null && hadVisitedStage == 0 && int.Parse(chapterIdArr[1]) > 0)
            {
                _campaignLayer.TwinkleChapter(true);
            }
            else
            {
                _campaignLayer.TwinkleChapter(false);
            }
        }
        else if (chapterAsset._difficulty == Difficulty.Normal)
        {
            _campaignLayer.TwinkleChapter(false);
  
            // The key is set even for the two fallback ids, which skip the popup, so each
            // chapter's intro runs at most once. Popup keys are lower-cased ids, e.g.
            // "campaign.0002.header".
            if(hadSeenChapterIntro == 0)
            {
                if (!StringUtils.Compare_NonSensitive(chapterId, CampaignId_0) && !StringUtils.Compare_NonSensitive(chapterId, CampaignId_1))
                {
                    Popup_Narrative.Create( $"{chapterId.ToLower()}.header", $"{chapterId.ToLower()}.title");
                }

                Player.Prefs.SetInt(chapterIntro, 1, true);
            }
        }

        // The design checkpoints make the start and completion analytics fire only once per
        // chapter, even when the chapter is loaded again.
        if (!chapterModel.Completed)
        {
            var checkPoint = DesignCheckPoint.ChapterId_2_CheckPoint(chapterId);
            if (!DesignCheckPoint.HasCheckPoint_Campaign_Start(checkPoint))
            {
                DesignCheckPoint.SetCheckPoint_Campaign_Start(checkPoint);
                AnalyticsUtils.Campaign_Start(chapterId);
                AppsflyerUtils.Campaign_Start(chapterId);
            }
        }

        if (chapterModel.IsLastStage_Completed)
        {
            var checkPoint = DesignCheckPoint.ChapterId_2_CheckPoint(chapterId);
            if (!DesignCheckPoint.HasCheckPoint_Campaign_End(checkPoint))
            {
                DesignCheckPoint.SetCheckPoint_Campaign_End(checkPoint);
                AnalyticsUtils.Campaign_Completed_AtLevel(chapterId);
                AnalyticsUtils.Campaign_Completed(chapterId);
                AppsflyerUtils.Campaign_Completed(chapterId);
            }
        }

        return chapter;
    }
    void OnStageFocused(StageNode stageNode)
    {

    }

    void OnStageSelected(StageNode stageNode)
    {
        // The popup opens for every non-tutorial stage, even a cleared one. A tutorial stage that
        // already has stars only shows the liberated toast.
        if(stageNode.StarCount == 0 || !stageNode.IsTutorial)
        {
            var stageId = stageNode.StageId;
            var armyData = new ArmyData_Battle(stageNode.StageData.Army);
            var reward = new List<RewardItemData>();
            var rewardTroop = new List<RewardItemData>();
            var progressData = Player.GetData<CampaignProgressData>(stageId);
            // A stage with no stored progress counts as score 0.
            var score = progressData == null ? 0 : progressData.Score;
            var hintRef = stageNode.StageData.HintRef;


            foreach (var rewardObj in stageNode.StageData.Reward)
            {
                var rewardGottenData = new RewardItemData(rewardObj);
                reward.Add(rewardGottenData);
            }

            foreach (var rewardTroopObj in stageNode.StageData.CardReward)
            {
                rewardTroop.Add(new RewardItemData(rewardTroopObj));
            }

            StageNodeData stageNodeData = new StageNodeData()
            {
                _chapterId = stageNode.ChapterId,
                _stageId = stageNode.StageId,
                _armyData = armyData,
                _rewardItems = reward,
                _rewardCards = rewardTroop,
                _score = score,
                _environment = stageNode.StageData.Environment

            };

            Popup_Stage popup;
            // The chapter at index 0 uses the tutorial variant of the stage popup.
            if (_currentChapterAsset.Index == 0)
            {
                popup = Instantiate(popupStageTutorialRef).GetComponent<Popup_Stage>();
            }
            else
            {
                popup = Instantiate(popupStageRef).GetComponent<Popup_Stage>();
            }
            

            var battleDataMan = DataManagement.Instance.BattleDataManager;
            // Enemy tech is cleared as soon as the popup opens, so campaign enemies fight with an
            // empty tech list even if the popup is cancelled.
            battleDataMan.SetTechData(new List<TechData>(), Team.Enemy);
            popup.ShowWithStage(stageNodeData,
                                          stageNode.DisplayName,
                                          stageNode.spriteRenderer.sprite,
                                          hintRef,
                                          stageNode.Unlocked, () =>
            {
                // The rest of the battle data is written only on confirm. The chapter and stage
                // are saved to prefs and force-pushed so the city scene can restore CampaignId and
                // StageId later.
                battleDataMan.SetEnviroment(stageNodeData._environment);
                battleDataMan.SetHintRef(hintRef);
                battleDataMan.SetArmyData(armyData, Team.Enemy);
                battleDataMan.DefenderId = stageId;
                battleDataMan.BattleType = BattleType.Campaign;
                battleDataMan.CampaignId = stageNode.ChapterId;
	            battleDataMan.StageId = stageNode.StageId;
                Player.Prefs.SetString(KEYS.PREFS.LAST_CAMPAIGN_FOCUS, stageNode.ChapterId, false);
	            Player.Prefs.SetString(KEYS.PREFS.LAST_STAGE_FOCUS, stageNode.StageId, false);
	            Player.Prefs.ForcePush();
                LoadScene(SceneType.StageInfo);
            });
        }
        else
        {
            Toast.Message("common.liberated");
        }

        // Tutorial stage start is logged on every selection, including the toast branch.
        if (stageNode.IsTutorial)
        {
            AnalyticsUtils.Tutorial_Stage_Start(stageNode.StageId);
        }
    }
    #endregion Rules

    #region Action
    /// <summary>
    /// Waits one second, then loads the chapter after chapterId; does nothing when there is none.
    /// </summary>
    private IEnumerator LoadNextChapter(string chapterId)
    {
        yield return new WaitForSeconds(1);

        var chapterAsset = _campaignData.GetNext(chapterId);
        if (chapterAsset != null)
        {
            var chapter = LoadChapter(chapterAsset);
        }
    }
    #endregion Action
}
