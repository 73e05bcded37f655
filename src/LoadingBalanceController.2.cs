/*
 * Runs a repeating balance-test loop. On each entry it appends a line to a log file named after a
 * per-process client id: the previous battle's outcome, or a blank line when no result is passed.
 * It then downloads master data and asks the server's GetBattleTest cloud script for a battle,
 * storing both armies in the battle data manager. After a short countdown it loads the arena scene
 * as a TestBalance battle, whose exit brings the result back here. Failures set a reason and a
 * retry timer that OnUpdate counts down before trying again.
 */
using PlayFab;
using PlayFab.ServerModels;
using BRIVETO.Action;
using BRIVETO.Json;
using BRIVETO.Util;
using System;
using System.IO;
using UnityEngine;

public class LoadingBalanceController : BaseController
{
    [SerializeField] private LoadingManager _loadingManager;

    private LoadingBalanceLayer _loadingLayer;
    private string _logPath = string.Empty;
    private DataManagement _dataMan;
    private BattleDataManager _battleDataMan;

    private ActionTask _actionTask;
    private float _countdown;
    /// <summary>
    /// Seconds left before LoadData is tried again, shown on the layer in whole seconds.
    /// </summary>
    private float _retryTime;
    private string _retryReason = string.Empty;

    protected override void OnAwake(BundleData bundleData)
    {
        SetPreferredLayerType(typeof(LoadingBalanceLayer));

        _dataMan = DataManagement.Instance;
        _battleDataMan = _dataMan.BattleDataManager;
        
        // _clientId is static, so it survives the scene reloads of this loop, and every battle in
        // one run writes to the same log file.
        if (string.IsNullOrEmpty(_clientId))
        {
            // Built from the current tick count and a random number from 10000000 to 99999998,
            // joined by an underscore.
            _clientId = string.Empty + DateTime.Now.Ticks + "_" + UnityEngine.Random.Range(10000000, 99999999);
        }

        string logDir = Application.persistentDataPath + "/Logs";
        if (!Directory.Exists(logDir))
        {
            Directory.CreateDirectory(logDir);
        }

        _logPath = Path.Combine(logDir, _clientId + ".txt");

        if (bundleData != null)
        {
            /* Add result */
            BattleResultData battleResultData = (BattleResultData)bundleData.Object;
            string battleId = battleResultData._battleId;
            float battleTime = battleResultData._battleTime;
            // A win logs the attacker casualty rate plus 1, and any other result logs minus the
            // defender rate plus 1. For example, a win at 0.25 logs 1.250 and a loss at 0.4 logs
            // -1.400.
            float result = battleResultData._result == ResultStatus.Win ? battleResultData._casualtiesRateAtk + 1F : -(battleResultData._casualtiesRateDef + 1F);
            File.AppendAllText(_logPath, $"{battleId}, {battleTime:0.00}, {result:0.000}" + "\n");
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
        _loadingManager.SetLoadingFinishedListener(OnLoadingFinished);
        LoadData();
        Application.targetFrameRate = 60;
    }
    protected override void OnUpdate()
    {
        if (_retryTime > 0F)
        {
            _retryTime -= Time.deltaTime;
            // The int cast truncates, so 9.7 seconds left shows as 9.
            _loadingLayer.SetContent(_retryReason + ", Retry: " + (int)_retryTime);

            if (_retryTime <= 0F)
                LoadData();
        }

        if (_countdown > 0F)
        {
            _countdown -= Time.deltaTime;
            _loadingLayer.SetContent(_battleDataMan.DefenderId + ", start  " + (int)_countdown);

            // The countdown starts at 3.99, so the display runs 3, 2, 1, 0 before StartBattle.
            if (_countdown <= 0F)
                StartBattle();
        }
    }

    #region Local functions
    private void LoadData()
    {
        _loadingLayer.SetContent("Downloading data...");

        ActionTask task01 = new ParallelAction()
            .AddChild(new ActionFunction(9, _loadingManager.DownloadMasterDataTask))
            ;
        // The series runs the download group first and then the loading manager's finish step.
        // OnLoadingFinished is the listener registered in OnStart.
        _actionTask = new SeriesAction()
            .AddChild(task01)
            .AddChild(new ActionFunction(_loadingManager.OnFinishLoading))
            ;
        ActionManager.Instance.AddAction(_actionTask);
    }
    private void OnLoadingFinished(bool succeed)
    {
        if (succeed)
        {
            Send_GetBattle();
        }
        else
        {
            _loadingLayer.SetContent("Download data false");

            _retryReason = "Download data false";
            // A failed download waits 60 seconds before the next attempt.
            _retryTime = 60.0F;
            return;
        }
    }

    private void StartBattle()
    {
        _battleDataMan.BattleType = BattleType.TestBalance;
        LoadScene(SceneType.BattleArena, false);
    }

    private void Send_GetBattle()
    {
        _loadingLayer.SetContent("Get battle data...");
        var serverRequest = new ExecuteCloudScriptServerRequest()
        {
            PlayFabId = "YOUR_PLAYFAB_ID",
            FunctionName = "GetBattleTest",
        };

        PlayFabSettings.DeveloperSecretKey = Environment.GetEnvironmentVariable("PLAYFAB_DEVELOPER_SECRET_KEY");
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";

        PlayFabServerAPI.ExecuteCloudScript(serverRequest, (PlayFab.ServerModels.ExecuteCloudScriptResult result) =>
        {
            JsonReader jReader = null;
            bool succeed = false;
            // Each failure schedules another attempt: a null FunctionResult waits 10 seconds, a
            // false Success flag waits 10 seconds and a request error waits 60 seconds.
            if (result.FunctionResult != null)
            {
                jReader = new JsonReader(result.FunctionResult);
                succeed = jReader.GetBool("Success");

                if (succeed)
                {
                    string battleId = jReader.GetString("BattleId");

                    // Both armies come from the BattleData node and are converted into battle
                    // armies for the player and enemy teams; the battle id is stored as
                    // DefenderId.
                    ArmyData_Server armyDataPlayer = jReader.Get("BattleData").Deserialize<ArmyData_Server>("PlayerArmy");
                    ArmyData_Server armyDataEnemy = jReader.Get("BattleData").Deserialize<ArmyData_Server>("EnemyArmy");

                    _battleDataMan.DefenderId = battleId;
                    _battleDataMan.SetArmyData(new ArmyData_Battle((IArmyData)armyDataPlayer), Team.Player);
                    _battleDataMan.SetArmyData(new ArmyData_Battle((IArmyData)armyDataEnemy), Team.Enemy);
                    _countdown = 3.99F;
                }
                else
                {
                    _retryReason = "No more battle";
                    _retryTime = 10.0F;
                    return;
                }
            }
            else
            {
                _retryReason = "Get battle error";
                _retryTime = 10.0F;
                return;
            }
        }, (error) =>
        {
            _retryReason = "Get battle error";
            _retryTime = 60.0F;
            return;
        });
    }
    #endregion

    /// <summary>
    /// Shared by every instance; empty until the first OnAwake fills it.
    /// </summary>
    private static string _clientId = string.Empty;
}
