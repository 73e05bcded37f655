/*
 * Controls the conquest map scene. If the conquer manager already has data, OnStart fades out at
 * once and refreshes data and UI and loads the map for the manager's environment id; otherwise it
 * sends a reset command, whose callback does the same and fades out. Selecting a stage without a
 * score opens a stage popup. Confirming fills battle data and passes the starting troop size to
 * stage info in a bundle.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using PlayFab.ClientModels;


using BRIVETO.Json;
using BRIVETO.Data;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.Tutorial;

public class ConquerController : BaseController
{
    #region Inspector
    [SerializeField] GameObject _popupStageRef;

    [SerializeField] Transform _mapNode;
    #endregion Inspector


    #region Fields
    private GameObject _chapterObj;

    ConquerManager _conquerManager;
    ConquerLayer _conquerLayer;
    #endregion Fields

    #region Rules
    /// <summary>
    /// Resources path prefix completed with the second segment of the environment id, e.g. "X.3"
    /// gives "Asset.Conquer.3".
    /// </summary>
    const string ASSET_CONQUER = "Asset.Conquer.";

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(ConquerLayer));
        _useTouchSctipt = true;
        _conquerManager = DataManagement.Instance.ConquerManager;
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        base.OnPreferredLayerLoaded(layer);
        _conquerLayer = (ConquerLayer)layer;
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (_conquerManager.HasInitData())
        {
            LoadingEffect.Default.FadeOut();
            _conquerManager.RefreshData();
            _conquerLayer.RefreshUI();
            LoadChapter(_conquerManager.EnviromentId);
        }
        else
        {
            ResetConquer(() =>
            {
                LoadingEffect.Default.FadeOut();
            });
        }
    }

    protected override void OnBackScene()
    {
        LoadScene(SceneType.City, true);
    }

    /// <summary>
    /// Sends the reset as a cloud script command at Required priority. The callback ignores the
    /// result and reloads data, UI and map before running the optional callback, a frame later:
    /// the reply's actions, which store the new stages, run right after the callback.
    /// </summary>
    public void ResetConquer(Action callback = null)
    {
        var command = new CloudScriptCommand();
        command.CommandKey = CMD.CONQUER.RESET;
        command.Date = ServerTime.Now;
        command.CallBack = (object result) =>
        {
            StartCoroutine(RefreshAfterReset(callback));
        };

        Network.PushCommand(command, Network.Priority.Required);
    }

    private System.Collections.IEnumerator RefreshAfterReset(Action callback)
    {
        yield return null;
        _conquerManager.RefreshData();
        _conquerLayer.RefreshUI();
        LoadChapter(_conquerManager.EnviromentId);

        if(callback != null)
        {
            callback();
        }
    }

    private void LoadChapter(string environmentId)
    {
        // An id without a dot is ignored and the current map stays in place; only the second
        // segment picks the asset.
        var splitted = environmentId.Split('.');

        if (splitted.Length > 1)
        {
            if (_chapterObj != null)
            {
                Destroy(_chapterObj);
            }

            var chapterId = splitted[1];

            var assetRef = ASSET_CONQUER + chapterId;
            // Resources.Load returns null for a missing asset, and the MapRef access below then
            // throws.
            ConquerAsset conquerAsset = Resources.Load<ConquerAsset>(assetRef);

            var mapRef = conquerAsset.MapRef;
            var chapterRef = conquerAsset.ChapterRef;
            GameObject chapterObj = Instantiate(chapterRef, _mapNode, true);
            GameObject mapObj = Instantiate(mapRef);
            var chapter = chapterObj.GetComponent<ChapterMap_Conquer>();

            _chapterObj = chapterObj;

            chapter.SetMap(mapObj.transform);
            // The chapter gets an empty id, and the selection listener is attached after the map
            // and data are set.
            chapter.SetData(string.Empty);
            chapter.SetStageNodeSelectedListener(OnStageSelected);
        }
    }
   
    void OnStageSelected(StageNode stageNode)
    {
        var chapterId = stageNode.ChapterId;
        var stageId = stageNode.StageId;
        var displayName = stageNode.DisplayName;
        var bossImg = stageNode.spriteRenderer.sprite;
        var unlocked = stageNode.Unlocked;
        var conquerModel = _conquerManager.GetModel(stageId);
        var progress = conquerModel._progress;
        var reward = progress.Rewards;
        var score = progress.Score;
        var troopSize = progress.TroopSize;
        var environmentId = progress.EnvironmentId;
        var rewardTroop = new List<RewardItemData>();
        var armyData = new ArmyData_Battle(progress.EnemyArmy);
        var environment = BattleEnvironment.Create(environmentId);

        // Stages with any score show the liberated toast and stop. The model lookups above still
        // run, so GetModel must return a model with progress for every stage.
        if(progress.Score > 0)
        {
            Toast.Message("common.liberated");
            return;
        }

        StageNodeData stageNodeData = new StageNodeData()
        {
            _chapterId = chapterId,
            _stageId = stageId,
            _armyData = armyData,
            _rewardItems = reward,
            _rewardCards = rewardTroop,
            _score = score,
            _environment= environment,
        };

        var battleDataMan = DataManagement.Instance.BattleDataManager;
        // Enemy tech is cleared when the popup opens; this popup has no hint.
        var popup = Instantiate(_popupStageRef).GetComponent<Popup_Stage>();
        battleDataMan.SetTechData(new List<TechData>(), Team.Enemy);
        popup.ShowWithStage(stageNodeData, 
                                      displayName, 
                                      bossImg, 
                                      null,
                                      unlocked, () =>
                                      {
                                          // Only the troop size travels in the bundle; the rest
                                          // goes through the battle data manager, and the hint is
                                          // cleared.
                                          BundleData bundle = new BundleData();
                                          var param = new Bundle_StageInfo_Conquer();
                                          bundle.Object = param;
                                          param._type = StageInfoType.Conquer;
                                          param._initCharSize = troopSize;
                                          battleDataMan.SetEnviroment(stageNodeData._environment);
                                          battleDataMan.SetHintRef(null);
                                          battleDataMan.SetArmyData(armyData, Team.Enemy);
                                          battleDataMan.DefenderId = stageId;
                                          battleDataMan.BattleType = BattleType.Conquer;
                                          battleDataMan.CampaignId = chapterId;
                                          battleDataMan.StageId = stageId;
                                          LoadScene(SceneType.StageInfo, true, bundle);
                                      });
    }
    #endregion Rules
}
