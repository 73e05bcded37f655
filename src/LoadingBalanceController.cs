/*
 * Loops automated balance battles through this scene. Each visit appends a line to a per-client
 * log file: the previous battle's result when the scene receives a BattleResultData bundle,
 * otherwise a blank line. It then downloads master data, requests a test battle from a server
 * cloud script, fills both armies, counts down about four seconds and loads the arena battle
 * scene. Failures set a retry timer that OnUpdate counts down before calling LoadData again.
 */
using System.Collections.Generic;
using UnityEngine;
using BRIVETO.PlayFab;
using BRIVETO.Json;
using UnityEngine.Events;
using BRIVETO.Action;
using System;
using UnityEngine.SceneManagement;

using PlayFab;
using PlayFab.ServerModels;
using System.IO;

public class LoadingBalanceController : BaseController
{
    #region Inspector
    [SerializeField] LoadingManager _loadingManager;
    #endregion Inspector

    #region Fields
    LoadingBalanceLayer _loadingLayer;

    DataManagement _dataMan;
    BattleDataManager _battleDataMan;

    ActionTask _actionTask;

    float _countdown = 0f;
    float _retryTime = 0f;
    string _logPath = string.Empty;
    string _retryReason = string.Empty;

    /// <summary>
    /// Static, so the id and its log file stay the same across scene reloads for the whole run.
    /// Format: "&lt;ticks&gt;_&lt;8-digit random&gt;".
    /// </summary>
    static string _clientId = string.Empty;
    #endregion Fields

    #region Rule

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(LoadingBalanceLayer));

        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;
        _battleDataMan.BattleType = BattleType.TestBalance;

        if (string.IsNullOrEmpty(_clientId))
        {
            _clientId = $"{string.Empty}{DateTime.Now.Ticks}_{UnityEngine.Random.Range(10000000, 99999999)}";
        }

        // The log directory is created under persistentDataPath if needed; each line is appended
        // as "battleId, time, ratio".
        var root = Application.persistentDataPath + "/Logs";
        if (!Directory.Exists(root))
        {
            Directory.CreateDirectory(root);
        }

        _logPath = Path.Combine(root, $"{_clientId}.txt");

        // Get prev battle
        if (bundleData != null)
        {
            var battleResult = (BattleResultData)bundleData.Object;
            string battleId = battleResult._battleId;
            float battleTime = battleResult._battleTime;
            // On a win the ratio is the attacker's casualty rate plus one; otherwise it is minus
            // the defender's rate plus one. For example, a win at 0.25 gives 1.250 and a loss at
            // 0.4 gives -1.400. The sign shows the outcome, and any non-Win result is negative.
            float ratio = battleResult._result == ResultStatus.Win ? battleResult._casualtiesRateAtk + 1 : -(battleResult._casualtiesRateDef + 1);
            File.AppendAllText(_logPath, $"{battleId}, {battleTime:0.00}, {ratio:0.000}" + "\n");
        }
        else
        {
            File.AppendAllText(_logPath, "\n");
        }
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        _loadingLayer = (LoadingBalanceLayer)layer;
        _loadingLayer.SetLogPath(_logPath);
    }

    protected override void OnStart()
    {
        // The loading manager reports completion through this listener, so it must be set before
        // LoadData starts the download.
        _loadingManager.SetLoadingFinishedListener(OnLoadingFinished);
        LoadData();

        Application.targetFrameRate = 60;
    }


    protected override void OnUpdate()
    {
        // Two independent timers run here. When the retry timer reaches zero, LoadData runs again;
        // when the countdown reaches zero, the battle starts. Both show whole seconds, truncated.
        if (_retryTime > 0)
        {
            _retryTime -= Time.deltaTime;
            _loadingLayer.SetContent($"{_retryReason}, Retry: {(int)_retryTime}") ;

            if (_retryTime <= 0)
            {
                LoadData();
            }
        }

        if (_countdown > 0)
        {
            _countdown -= Time.deltaTime;
            _loadingLayer.SetContent($"{_battleDataMan.DefenderId}, start " + " " + (int)_countdown);

            if (_countdown <= 0)
            {
                StartBattle();
            }
        }
    }

    void LoadData()
    {
        _loadingLayer.SetContent("Downloading data...");
        // The download runs inside a ParallelAction, followed in series by OnFinishLoading; the
        // result arrives in OnLoadingFinished.
        var downloadMasterData = new ParallelAction().AddChild(new ActionFunction(9, _loadingManager.DownloadMasterDataTask));
        _actionTask = new SeriesAction()
                        .AddChild(downloadMasterData)
                        .AddChild(new ActionFunction(_loadingManager.OnFinishLoading));

        ActionManager.Instance.AddAction(_actionTask);
    }

    void OnLoadingFinished(bool succeed)
    {
        if (succeed)
        {
            Send_GetBattle();
        }
        else
        {
            _loadingLayer.SetContent("Download data false");
            _retryReason = "Download data false";
            // A failed download waits 60 s before retrying.
            _retryTime = 60;
        }
    }

    void StartBattle()
    {
        LoadScene(SceneType.BattleArena, false);
    }
    #endregion Rule

    #region Action
    void Send_GetBattle()
    {
        _loadingLayer.SetContent($"Get battle data...");

        PlayFabSettings.DeveloperSecretKey = Environment.GetEnvironmentVariable("PLAYFAB_DEVELOPER_SECRET_KEY");

        PlayFabSettings.TitleId = NetworkConfigs.PlayFab.TitleId;
        var request = new ExecuteCloudScriptServerRequest();
        request.PlayFabId = "YOUR_TEST_PLAYFAB_ID";
        request.FunctionName = "GetBattleTest";
        PlayFabServerAPI.ExecuteCloudScript(request,
            (result) =>
            {
                JsonReader reader = null;
                var success = false;

                // On success the countdown is set to 3.99 and shows 3, 2, 1, 0 before starting.
                // "No more battle" or a null result retries after 10 s, and an API error after 60
                // s.
                if (result.FunctionResult != null)
                {
                    reader = new JsonReader(result.FunctionResult);
                    success = reader.GetBool("Success");

                    if (success)
                    {
                        var battleId = reader.GetString("BattleId");
                        var p1 = reader.Get("BattleData").Deserialize<ArmyData_Server>("PlayerArmy");
                        var p2 = reader.Get("BattleData").Deserialize<ArmyData_Server>("EnemyArmy");

                        _battleDataMan.DefenderId = battleId;
                        // Both teams get empty tech lists so the test compares the armies alone.
                        _battleDataMan.SetTechData(new List<BRIVETO.Data.TechData>(), Team.Player);
                        _battleDataMan.SetTechData(new List<BRIVETO.Data.TechData>(), Team.Enemy);
                        _battleDataMan.SetArmyData(new ArmyData_Battle(p1), Team.Player);
                        _battleDataMan.SetArmyData(new ArmyData_Battle(p2), Team.Enemy);
                        _countdown = 3.99f;
                    }
                    else
                    {
                        _retryReason = "No more battle";
                        _retryTime = 10;
                    }
                }
                else
                {
                    _retryReason = "Get battle error";
                    _retryTime = 10;
                }
            }, (error) =>
            {
                _retryReason = "Get battle error";
                _retryTime = 60;
            });
    }
    #endregion Action
}
