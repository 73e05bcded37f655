/*
 * Runs the battle scene. On awake it takes the battle parameters from the scene bundle, applies
 * the environment's background and weather prefab, adjusts the camera for narrow screens and asks
 * for BattleLayer as its preferred layer. The Send_ methods report battle start, end and bonus
 * claims to the game server, mostly as cloud-script commands queued through PlayFabClient. Their
 * callbacks write the server's score and rewards back into the shared BattleResultData before the
 * caller's callback runs. Send_Start and Send_End hold the request shape shared by the campaign,
 * arena and training variants, and use the battle data manager's DefenderId as the target.
 * ExitBattle and ExitAndReplayBattle choose the next scene from the battle type.
 */
using BRIVETO.Action;
using BRIVETO.Firebase;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Sound;
using BRIVETO.Util;
using BRIVETO.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using BRIVETO.Toast;
using PlayFab;
using PlayFab.ServerModels;
using Ionic.Zlib;
using Spine;

public class BattleController : BaseController
{
    [SerializeField] private AudioAsset _musicBG;
    [SerializeField] private UnityEngine.SpriteRenderer _background;
    [SerializeField] private Transform _weather;
    [SerializeField] private Transform _testHud;

    private DataManagement _dataManagement;
    private BattleDataManager _battleDataMan;
    private BattleParam _battleParam;

    protected override void OnAwake(BundleData bundleData)
    {
        if (bundleData != null && bundleData.Object != null)
        {
            _battleParam = (BattleParam)bundleData.Object;
        }

        _dataManagement = DataManagement.Instance;
        _battleDataMan = _dataManagement.BattleDataManager;

        if (_testHud != null)
        {
            _testHud.gameObject.SetActive(false);
        }

        BattleEnvironment enviroment = _battleDataMan.Enviroment;
        if (enviroment != null)
        {
            // Destroy is deferred until the end of the frame, so childCount stays the same during
            // the loop and every existing weather child is removed.
            for (int i = 0; i < _weather.childCount; ++i)
                Destroy(_weather.GetChild(i).gameObject);

            if (enviroment != null && enviroment.Background != null)
            {
                var background = enviroment.Background;
                _background.sprite = background;
            }

            var weatherEffect = enviroment.Weather;

            if (weatherEffect != null)
            {
                // The weather prefab is parented to _weather with worldPositionStays false, so its
                // own local coordinates are kept.
                Instantiate(weatherEffect, _weather, false);
            }
        }

        var screenRatio = (float)Screen.width / (float)Screen.height;
        // Catches screens at or below about 4:3. For 1024x768 the ratio is 1.333, so the camera
        // size becomes 4.8 and the background returns to the origin. For 1920x1080 the ratio is
        // 1.78, so the scene's own settings stay.
        if (screenRatio < 1.34)
        {
            Camera.main.orthographicSize = 4.8F;
            _background.transform.localPosition = new Vector3(0, 0, 0);
        }

        SetPreferredLayerType(typeof(BattleLayer));
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        base.OnPreferredLayerLoaded(layer);
    }

    protected override void OnStart()
    {
        base.OnStart();

        BRIVETO.Sound.SoundManager.BGM_Stop();
        BRIVETO.Sound.SoundManager.BGM_Play(_musicBG);
    }

    /// <summary>
    /// Left empty so the Escape key does nothing during a battle.
    /// </summary>
    protected override void OnBackPressed()
    {
    }

    #region Property
    public BattleParam BattleParam
    {
        get { return _battleParam; }
    }
    #endregion

    #region Operation
    public void ExitBattle(BattleType battleType)
    {
        // TestBalance returns to the balance loader without animation, carrying the result data in
        // the bundle. None stays in the battle scene, and Campaign goes back to the campaign map.
        // Every other type falls through to the city with a fade.
        switch (battleType)
        {
            case BattleType.TestBalance:
                BundleData bundleData01 = new BundleData();
                bundleData01.Object = Battle.Instance.BattleResultData;
                LoadScene(SceneType.LoadingBalance, false, bundleData01);
                return;

            case BattleType.None:
                return;

            case BattleType.Campaign:
                var campaignId = _battleDataMan.CampaignId;
                var stageId = _battleDataMan.StageId;
                BundleData bundleData = new BundleData();
                // CampaignController reads this array as the chapter id at index 0 and a bool at
                // index 1, so the order and types must match.
                bundleData.Object = new object[] { campaignId, true };
                LoadScene(SceneType.Campaign, true, bundleData);
                return;
        }

        LoadScene(SceneType.City);
    }
    public void ExitAndReplayBattle(BattleType battleType)
    {
        // Only campaign battles have a replay path, back to stage info; for other types this call
        // has no effect.
        switch (battleType)
        {
            case BattleType.Campaign:
                LoadScene(SceneType.StageInfo, true);
                return;
        }
    }
    #endregion

    #region Battle
    public void Send_ClaimBonus(System.Action callback)
    {
        CloudScriptCommand command = new CloudScriptCommand()
        {
            CommandKey = CMD.RAID.CLAIM_BONUS,
            Date = ServerTime.Now,
            CallBack = result =>
            {
                // The server result is ignored; the callback only signals that the reply arrived.
                if (callback != null)
                    callback();
            }
        };
        PlayFabClient.PushCommand(command);
    }

    public void Send_StartBattle_Arena(ArmyData_Battle army)
    {
        bool allow = true;
        if (allow)
        {
            if (true)
            {
                Send_Start(CMD.RAID.START, army);
                return;
            }
        }
    }
    public void Send_StartBattle_Campaign(ArmyData_Battle army)
    {
        bool allow = true;
        if (allow)
        {
            if (true)
            {
                Send_Start(CMD.CAMPAIGN.START, army);
                return;
            }
        }
    }
    public void Send_StartBattle_Training(ArmyData_Battle army)
    {
        bool allow = true;
        if (allow)
        {
            if (true)
            {
                Send_Start(CMD.TRAINING.START, army);
                return;
            }
        }
    }

    public void Send_EndBattle_Campaign(BattleResultData resultData, System.Action resultResponse)
    {
        bool allow = true;
        if (allow)
        {
            string stageId = _battleDataMan.DefenderId;
            CampaignProgressData campaignData = Player.GetData<CampaignProgressData>(stageId);
            // A stage with no saved progress counts as score 0, so the cache then compares the
            // server score against 0.
            int oldScore = campaignData != null ? campaignData.Score : 0;
            int newScore = oldScore;

            Send_End(CMD.CAMPAIGN.END, resultData, (jReponseData) =>
            {
                // Send_End has already refreshed _rewardItems and _crown from the same Data node
                // before this runs, so the cache gets the new rewards. For example, an old score
                // of 1 and a reply Score of 3 store a StageResultCache of 1 and 3.
                resultData._crown = jReponseData.GetInt("Score");
                newScore = resultData._crown;
                DataManagement.Instance.StageResultCache = new StageResultCache(oldScore, newScore, resultData._rewardItems);

                if (resultResponse != null)
                    resultResponse();
            });
        }
    }
    public void Send_EndBattle_Arena(ReplayManager replayManager, BattleResultData resultData, System.Action resultResponse)
    {
        bool allow = true;
        if (allow)
        {
            bool isWin = resultData._result == ResultStatus.Win;

            string formatName = "yyyy-MM-dd";
            string csvDate = DateTime.Now.ToString(formatName);
            // The replay name is a date folder plus a random string from StringUtils.RandomString.
            // The same name serves for the storage upload, the local file and the replay id sent
            // to the server.
            string csvName = csvDate + "/" + StringUtils.RandomString("llnlnnlnll");
            // Serialization and compression happen before Clear, which empties the replay manager
            // for the next battle.
            byte[] binBytes = replayManager.Serialize();
            var reducedBytes = ZlibStream.CompressBuffer(binBytes);
            replayManager.Clear();

            string storageRef = "gs://" + NetworkConfigs.Firebase.StorageUrl;
            // The upload is started but not awaited; the command below is pushed right away and
            // refers to the file only by name.
            FirebaseFileManager.UploadFileAsync(reducedBytes, storageRef, csvName);
            FileUtils.Save(csvName, reducedBytes);

            CloudScriptCommand command = new CloudScriptCommand()
            {
                CommandKey = CMD.RAID.END,
                Date = ServerTime.Now,
                Parameters = new Dictionary<string, string>()
                {
                    { KEYS.SERVER.RESULT, isWin.ToString() },
                    { KEYS.SERVER.ATK_CASUALTIES, resultData._casualtiesRateAtk.ToString() },
                    { KEYS.SERVER.DEF_CASUALTIES, resultData._casualtiesRateDef.ToString() },
                    { KEYS.SERVER.REPLAY_ID, csvName }
                },
                CallBack = result =>
                {
                    JsonReader jResult = new JsonReader(result).Get("Data");
                    JsonReader rewardReader = jResult.Get("Reward");
                    JsonReader bonus = jResult.Get("Bonus");
                    JsonReader bonusReward = bonus.Get("Reward");
                    int point = jResult.GetInt("Score");
                    double claimDate = bonus.GetDouble("ClaimDate");

                    resultData._claimDate = claimDate;
                    resultData._crown = point;

                    // Both lists are emptied before refilling, so the result holds only what this
                    // reply lists. Bonus rewards stay empty when the reply has no Bonus.Reward
                    // node.
                    resultData._rewardItems.Clear();
                    resultData._bonusRewardItems.Clear();

                    for (int i = 0, count = rewardReader.Count; i < count; ++i)
                    {
                        var reward01 = rewardReader.Deserialize<RewardItemData>(i);
                        resultData._rewardItems.Add(reward01);
                    }
                    if (bonusReward != null)
                    {
                        for (int i = 0, count = bonusReward.Count; i < count; ++i)
                        {
                            var rewardBonus = bonusReward.Deserialize<RewardItemData>(i);
                            resultData._bonusRewardItems.Add(rewardBonus);
                        }
                    }

                    if (resultResponse != null)
                        resultResponse();
                }
            };
            PlayFabClient.PushCommand(command);
        }
    }
    public void Send_EndBattle_Training(BattleResultData resultData, System.Action resultResponse)
    {
        bool allow = true;
        if (allow)
        {
            string stageId = _battleDataMan.DefenderId;
            // Training needs nothing from the reply beyond what Send_End already writes into
            // resultData.
            Send_End(CMD.TRAINING.END, resultData, jReponseData =>
            {
                if (resultResponse != null)
                    resultResponse();
            });
        }
    }

    public void Send_EndBattle_Balance(string battleId, float causualtyValue)
    {
        var requestParam = new Dictionary<string, string>();
        requestParam["BattleId"] = battleId;
        // The float is turned into text by string concatenation, which formats it with the current
        // culture.
        requestParam["Result"] = "" + causualtyValue;
        requestParam["DataVersion"] = "" + DataManagement.Instance.DatabaseManager.BattleDataVersion;

        // PlayFabSettings values are static, so every later PlayFab call in the process uses this
        // key and title id.
        PlayFabSettings.DeveloperSecretKey = Environment.GetEnvironmentVariable("PLAYFAB_DEVELOPER_SECRET_KEY");
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";

        var serverRequest = new ExecuteCloudScriptServerRequest()
        {
            PlayFabId = "YOUR_PLAYFAB_ID",
            FunctionName = "UpdateBattleResult",
            FunctionParameter = requestParam,
        };

        // The success handler only parses FunctionResult; a failure is logged with PlayFab's error
        // report and is not retried.
        PlayFabServerAPI.ExecuteCloudScript(serverRequest, (PlayFab.ServerModels.ExecuteCloudScriptResult result) =>
        {
            JsonReader jReader = new JsonReader(result.FunctionResult);
        }, (error) =>
        {
            Debug.LogError("UpdateBattleResult failed: " + error.GenerateErrorReport());
        });
    }
    #endregion

    #region Local functions
    private void Send_Start(string serverCMD, ArmyData_Battle armyBattle)
    {
        string defId = _battleDataMan.DefenderId;

        // The battle army is converted to its server form and sent as a JSON string under the
        // attacker-army key.
        ArmyData_Server dataArmy = new ArmyData_Server(armyBattle);
        string strDataArmy = JsonWriter.Serialize(dataArmy);

        CloudScriptCommand command = new CloudScriptCommand()
        {
            CommandKey = serverCMD,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { KEYS.SERVER.TARGET, defId },
                { KEYS.SERVER.ATK_ARMY, strDataArmy },
            },
            CallBack = result =>
            {

            }
        };
        PlayFabClient.PushCommand(command);
    }
    private void Send_End(string serverCMD, BattleResultData resultData, System.Action<JsonReader> responseData)
    {
        bool isWin = resultData._result == ResultStatus.Win;
        string defId = _battleDataMan.DefenderId;

        CasualtiesData atkCasualties = new CasualtiesData();
        CasualtiesData defCasualties = new CasualtiesData();
        GameUtils.Fill_CasualtiesData(resultData, ref atkCasualties, ref defCasualties);

        CloudScriptCommand command = new CloudScriptCommand()
        {
            CommandKey = serverCMD,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { KEYS.SERVER.TARGET, defId },
                { KEYS.SERVER.RESULT, isWin.ToString() },
                { KEYS.SERVER.ATK_CASUALTIES, resultData._casualtiesRateAtk + "" },
            },
            CallBack = result =>
            {
                // Only the reply's Data node is used, and callers receive that node too, so their
                // callbacks read Score and other fields relative to Data.
                JsonReader jResult = new JsonReader(result).Get("Data");
                JsonReader rewardReader = jResult.Get("Reward");

                resultData._crown = jResult.GetInt("Score");

                resultData._rewardItems.Clear();
                // A reply without a Reward node leaves the list empty rather than keeping the
                // previous rewards.
                if (rewardReader != null)
                {
                    for (int i = 0, count = rewardReader.Count; i < count; ++i)
                    {
                        var reward01 = rewardReader.Deserialize<RewardItemData>(i);
                        resultData._rewardItems.Add(reward01);
                    }
                }

                if (responseData != null)
                    responseData(jResult);
            }
        };
        PlayFabClient.PushCommand(command);
    }
    #endregion
}
