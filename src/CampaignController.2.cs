/*
 * Drives the campaign map scene. OnAwake reads an optional chapter id and a flag from the bundle
 * and turns on TouchScript input. When the CampaignLayer reports in, the controller picks a
 * chapter: the requested id, else the player's saved current chapter, else a default that depends
 * on whether the tutorial flow has ended. OnStart then builds that chapter's map and informs the
 * layer. Stage taps are answered by claiming a reward, opening a stage popup or showing a toast.
 */
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.UI.Section;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CampaignController : BaseController
{
    [SerializeField] protected Transform campaignNode;
    [SerializeField] protected GameObject popupStageRef;

    private DataManagement _dataManagement;
    private CampaignLayer _campaignLayer;

    [SerializeField, Sirenix.OdinInspector.AssetsOnly]
    private ChapterAsset _preferredChapterAsset;
    /// <summary>
    /// Empty means no chapter was requested through the bundle.
    /// </summary>
    private string _preferredChapterId = string.Empty;

    private GameObject _chapterObj;
    private CampaignData_Container _campaignData;
    private ChapterAsset _currentChapterAsset;
    private bool _checkToScrollNext;

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(CampaignLayer));

        if (bundleData != null && bundleData.Object != null)
        {
            // Expects an object array holding a string chapter id and a bool, as
            // BattleController.ExitBattle builds for campaign exits; any other shape fails the
            // casts.
            var data = (object[]) bundleData.Object;
            _preferredChapterId = (string)data[0];
            _checkToScrollNext = (bool)data[1];
        }

        _useTouchSctipt = true;
        _dataManagement = DataManagement.Instance;
    }
    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        _campaignLayer = (CampaignLayer)layer;
        _campaignData = _campaignLayer.CampaignData;

        string chapterStringId = Player.Prefs.GetString("Chapter.Current");
        if (string.IsNullOrEmpty(chapterStringId))
        {
            // Players still in the tutorial flow start at "Campaign.0", the rest at "Campaign.1".
            if (TutorialController.Default.FlowEnded)
                chapterStringId = "Campaign.1";
            else
                chapterStringId = "Campaign.0";
        }

        ChapterAsset placeholder = _campaignData.Get(chapterStringId);
        // A requested chapter wins when the campaign data knows it. A bundle id unknown to the
        // data falls back to the chapter from prefs or the default.
        if (!string.IsNullOrEmpty(_preferredChapterId))
        {
            _preferredChapterAsset = _campaignData.Get(_preferredChapterId);
            if (_preferredChapterAsset == null)
                _preferredChapterAsset = placeholder;
        }
        else
        {
            _preferredChapterAsset = placeholder;
        }
    }
    protected override void OnStart()
    {
        base.OnStart();

        LoadingEffect.Default.FadeOut();

        // Uses _campaignLayer and _preferredChapterAsset from OnPreferredLayerLoaded, so the layer
        // must have reported in before Start runs.
        _dataManagement.RefreshChapterModel();
        ChapterMap map = LoadChapter(_preferredChapterAsset);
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

    public ChapterMap LoadChapter(ChapterAsset chapterAsset)
    {
        // Returns null without changes for a missing asset or the chapter already shown, so
        // repeated calls do not rebuild the map.
        if (chapterAsset == null || chapterAsset == _currentChapterAsset)
            return null;

        if (_chapterObj != null)
        {
            GameObject.Destroy(_chapterObj);
        }

        string chapterId = chapterAsset.ChapterId;
        GameObject map = chapterAsset.MapRef;
        GameObject chapterPrefab = chapterAsset.ChapterRef;

        // The chapter is instantiated under campaignNode keeping its world position. Scale and
        // position are reset below, so the chapter ends up at the node's origin.
        GameObject chapterObj = GameObject.Instantiate(chapterPrefab, campaignNode, true);
        GameObject mapObj = GameObject.Instantiate(map);

        ChapterMap chapterMap = chapterObj.GetComponent<ChapterMap>();
        chapterMap.SetStageNodeFocusedListener(OnStageFocused);
        chapterMap.SetStageNodeSelectedListener(OnStageSelected);

        _chapterObj = chapterObj;
        _currentChapterAsset = chapterAsset;

        chapterMap.SetMap(mapObj.transform);
        chapterMap.SetData(chapterId);

        chapterMap.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
        chapterMap.transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
        return chapterMap;
    }
    private void OnStageFocused(StageNode stageNode)
    {
    }
    private void OnStageSelected(StageNode stageNode)
    {
        if (stageNode.CanClaimReward)
        {
            stageNode.ClaimReward();
        }
        else
        {
            // A tutorial stage that already has stars shows the toast instead of a popup. Every
            // other stage opens the popup, whose second argument tells it whether the stage is
            // unlocked.
            if (stageNode.StarCount == 0 || !stageNode.IsTutorial)
            {
                Popup_Stage popup = Instantiate(popupStageRef).GetComponent<Popup_Stage>();
                if (stageNode.Unlocked)
                {
                    popup.ShowWithStage(stageNode, true);
                }
                else
                {
                    popup.ShowWithStage(stageNode, false);
                }
            }
            else
            {
                Toast.Message("common.liberated");
            }
        }
    }

    private IEnumerator LoadNextChapter(string chapterId)
    {
        // Waits one second, then loads the chapter after chapterId; when GetNext returns null
        // nothing is loaded.
        yield return new WaitForSeconds(1.0f);
        ChapterAsset chapterAsset = _campaignData.GetNext(chapterId);
        if (chapterAsset != null)
        {
            ChapterMap mapview = LoadChapter(chapterAsset);
        }
    }
}
