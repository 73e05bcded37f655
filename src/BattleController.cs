/*
 * Runs the battle scene and its server traffic. On awake it takes the BattleParam from the bundle,
 * dresses the scene from the battle data manager's environment, fits the camera to narrow screens
 * and asks for BattleLayer. On start it switches to the battle music. Each Send_StartBattle_* and
 * Send_EndBattle_* call builds a CloudScriptCommand from the shared BattleDataManager (defender id
 * and similar values) and pushes it through Network. The end calls copy score and rewards from the
 * reply into the caller's BattleResultData before invoking the caller's callback, and ExitBattle
 * and ExitAndReplayBattle pick the next scene by battle type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zlib;
using PlayFab;
using PlayFab.ServerModels;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Utility;

public class BattleController : BaseController
{
    #region SerializedFields

    /// <summary>
    /// Track started as background music in OnStart, after any playing BGM is stopped.
    /// </summary>
    [SerializeField]
    private BRIVETO.Sound.AudioAsset _musicBG;

    [SerializeField]
    private SpriteRenderer _background;

    /// <summary>
    /// Parent for the environment's weather prefab; it is used without a null check whenever an
    /// environment exists, so it must be assigned in the scene.
    /// </summary>
    [SerializeField]
    private Transform _weather;

    /// <summary>
    /// Optional; hidden on awake when assigned.
    /// </summary>
    [SerializeField]
    private Transform _testHud;

    #endregion SerializedFields

    #region Fields

    private DataManagement _dataManagement;
    private BattleDataManager _battleDataMan;
    /// <summary>
    /// Stays null when the scene opens without a bundle or bundle object; exposed through the
    /// BattleParam property.
    /// </summary>
    private BattleParam _battleParam;

    #endregion Fields

    #region Methods

    /// <summary>
    /// The data manager fields are resolved before the environment is read, and the preferred layer
    /// is requested last, after the scene visuals are set.
    /// </summary>
    protected override void OnAwake(BundleData bundleData)
    {
        if (bundleData != null && bundleData.Object != null)
        {
            // Direct cast, so a bundle object of any other type throws InvalidCastException.
            _battleParam = (BattleParam)bundleData.Object;
        }

        _dataManagement = DataManagement.Instance;
        _battleDataMan = _dataManagement.BattleDataManager;

        GameUtils.SetFrameRate_Battle();
        if (_testHud != null)
        {
            _testHud.gameObject.SetActive(false);
        }

        var env = _battleDataMan.Enviroment;
        if (env != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i)
            // stay stable while this loop walks the old weather objects.
            for (int i = 0; i < _weather.childCount; ++i)
            {
                Destroy(_weather.GetChild(i).gameObject);
            }

            if (env != null && env.Background != null)
            {
                var objEnv = env.Background;
                _background.sprite = objEnv;
            }

            var objWeather = env.Weather;
            if (objWeather != null)
            {
                // Passing false for worldPositionStays places the prefab relative to _weather,
                // keeping its local offsets.
                Instantiate(objWeather, _weather, false);
            }
        }

        // Example: 1024x768 gives 1.333, which is below 1.34, so the camera gets size 4.8 and the
        // background is centred. 1920x1080 gives 1.78, so the camera and background keep their
        // scene values.
        float screenAspect = (float)Screen.width / Screen.height;

        if (screenAspect < 1.34f)
        {
            Camera.main.orthographicSize = 4.8f;
            _background.transform.localPosition = new Vector3(0, 0, 0); ;
        }

        SetPreferredLayerType(typeof(BattleLayer));
    }

    protected override void OnPreferredLayerLoaded(Layer layer)
    {
        base.OnPreferredLayerLoaded(layer);
    }

    /// <summary>
    /// Stops whatever BGM is playing before starting the battle track.
    /// </summary>
    protected override void OnStart() { base.OnStart(); BRIVETO.Sound.SoundManager.BGM_Stop(); BRIVETO.Sound.SoundManager.BGM_Play(_musicBG); }

    /// <summary>
    /// Empty override, so the back button does nothing during battle.
    /// </summary>
    protected override void OnBackPressed() { }

    public BattleParam BattleParam => _battleParam;

    /// <summary>
    /// TestBalance passes the current Battle's result data to LoadingBalance, and TestRaid loads
    /// nothing. Campaign hands the Campaign scene an object array of the campaign id and true, and
    /// Arena sends City a string array of the type name and battle tag. Conquer and ClanBoss open
    /// their own scenes, and every other type goes to City with no bundle.
    /// </summary>
    public void ExitBattle(BattleType battleType)
    {
        if (battleType.Equals(BattleType.TestBalance))
        {
            BundleData bundle = new BundleData();
            bundle.Object = Battle.Instance.BattleResultData;
            this.LoadScene(SceneType.LoadingBalance, false, bundle);
        }
        else if (battleType.Equals(BattleType.TestRaid))
        {
        }
        else if (battleType.Equals(BattleType.Campaign))
        {
            string campaignId = _battleDataMan.CampaignId;
            string stageId = _battleDataMan.StageId;

            BundleData bundleData = new BundleData();
            bundleData.Object = new object[] { campaignId, true };
            this.LoadScene(SceneType.Campaign, true, bundleData);
        }
        else if (battleType.Equals(BattleType.Arena))
        {
            BundleData bundleData = new BundleData();
            bundleData.Object = new string[] { battleType.ToString(), _battleDataMan.BattleTag };
            this.LoadScene(SceneType.City, true, bundleData);
        }
        else if (battleType.Equals(BattleType.Conquer))
        {
            this.LoadScene(SceneType.Conquer, true, null);
        }
        else if (battleType.Equals(BattleType.ClanBoss))
        {
            this.LoadScene(SceneType.ClanBoss, true);
        }
        else
        {
            this.LoadScene(SceneType.City, true, null);
        }
    }

    /// <summary>
    /// Only Campaign has a replay path, reopening StageInfo; any other type leaves the scene as it
    /// is.
    /// </summary>
    public void ExitAndReplayBattle(BattleType battleType)
    {
        if (battleType.Equals(BattleType.Campaign))
        {
            this.LoadScene(SceneType.StageInfo, true);
        }
    }

    /// <summary>
    /// The callback runs when the command's callback fires, whatever the reply holds; it may be
    /// null.
    /// </summary>
    public void Send_ClaimBonus(Action callback)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.RAID.CLAIM_BONUS,
            Date = ServerTime.Now,
            CallBack = result =>
            {
                callback?.Invoke();
            }
        };

        Network.PushCommand(cmd);
    }

    #region Send_StartBattle

    /// <summary>
    /// The local flag is set to true, so Send_Start always runs; Arena starts use the raid command
    /// key.
    /// </summary>
    public void Send_StartBattle_Arena(ArmyData_Battle army)
    {
        bool isConnected = true;
        if (isConnected)
        {
            Send_Start(CMD.RAID.START, army);
        }
    }

    public void Send_StartBattle_Campaign(ArmyData_Battle army)
    {
        bool isConnected = true;
        if (isConnected)
        {
            Send_Start(CMD.CAMPAIGN.START, army);
        }
    }

    public void Send_StartBattle_Event(ArmyData_Battle army)
    {
        bool isConnected = true;
        if (isConnected)
        {
            Send_Start(CMD.BATTLE_EVENT.START, army);
        }
    }

    public void Send_StartBattle_Training(ArmyData_Battle army)
    {
        bool isConnected = true;
        if (isConnected)
        {
            Send_Start(CMD.TRAINING.START, army);
        }
    }

    public void Send_StartBattle_Conquer(ArmyData_Battle army)
    {
        Send_Start(CMD.CONQUER.START, army);
    }

    /// <summary>
    /// Like Send_Start, but it also sends the clan id and the ClanBossBattle event code. The Meta
    /// cast assumes that event's meta is a BossEventMeta, and the reply is ignored.
    /// </summary>
    public void Send_StartBattle_ClanBoss(ArmyData_Battle army, string clanId)
    {
        string defenderId = _battleDataMan.DefenderId;
        ArmyData_Server armyData = new ArmyData_Server(army);
        string serializedAtkArmy = JsonWriter.Serialize(armyData);
        BossEventMeta bossEventMeta = (BossEventMeta)GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle).Meta;
        string eventCode = bossEventMeta.EventCode;

        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.CLAN_BOSS.START,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                {KEYS.SERVER.TARGET, defenderId },
                {KEYS.SERVER.ATK_ARMY, serializedAtkArmy },
                {KEYS.SERVER.CLAN_ID , clanId },
                {KEYS.SERVER.EVENT_CODE, eventCode }
            },
            CallBack = result =>
            {
            }
        };

        Network.PushCommand(cmd);
    }
    #endregion Send_StartBattle

    #region Send_EndBattle

    /// <summary>
    /// Besides the result, it compresses the replay, uploads it, saves it locally under fileName,
    /// and sends that same name as the replay id.
    /// </summary>
    public void Send_EndBattle_Arena(ReplayManager replayManager, ArmyData_Server armyData,
                                     BattleResultData resultData, Action resultResponse)
    {
        bool isConnected = true;
        if (isConnected)
        {
            bool isWin = resultData._result.Equals(ResultStatus.Win);
            string serializedAtkArmy = JsonWriter.Serialize(armyData);
            string serializedBattleStats = JsonWriter.Serialize(resultData._battleStats);

            // Local date in yyyy-MM-dd form as a folder, plus a random name from
            // StringUtils.RandomString. One name serves the upload, the local save and REPLAY_ID.
            string fileName = $"{DateTime.Now.ToString("yyyy-MM-dd")}/{StringUtils.RandomString("llnlnnlnll")}";
            byte[] rawReplayData = replayManager.Serialize();
            // ZlibStream.CompressBuffer returns the zlib-compressed copy of the serialized replay.
            byte[] compressedData = ZlibStream.CompressBuffer(rawReplayData);

            {
                // The replay manager is cleared only after its bytes were taken above.
                replayManager.Clear();
                string storageUrl = $"gs://{NetworkConfigs.Firebase.StorageUrl}";
                // The upload is started and not awaited, so the command below is pushed whether or
                // not it has finished.
                FirebaseFileManager.UploadFileAsync(compressedData, storageUrl, fileName);
                FileUtils.Save(fileName, compressedData);
            }

            // The win flag goes as the bool's text (True or False), and casualty rates go as the
            // fields' default ToString.
            CloudScriptCommand cmd = new CloudScriptCommand()
            {
                CommandKey = CMD.RAID.END,
                Date = ServerTime.Now,
                Parameters = new Dictionary<string, string>()
                {
                    { KEYS.SERVER.RESULT, isWin.ToString() },
                    { KEYS.SERVER.ATK_CASUALTIES, resultData._casualtiesRateAtk.ToString() },
                    { KEYS.SERVER.DEF_CASUALTIES, resultData._casualtiesRateDef.ToString() },
                    { KEYS.SERVER.BATTLE_STATS, serializedBattleStats },
                    { KEYS.SERVER.ATK_ARMY , serializedAtkArmy },
                    { KEYS.SERVER.REPLAY_ID, fileName }
                },
                CallBack = result =>
                {
                    // The reply's Data object supplies Score, which overwrites resultData._score.
                    // Both reward lists are cleared, then any Reward entries are deserialized one
                    // by one into _rewardItems, so _bonusRewardItems ends up empty.
                    JsonReader jResult = new JsonReader(result).Get("Data");
                    var jRewardItems = jResult.Get("Reward");

                    int score = jResult.GetInt("Score");
                    resultData._score = score;
                    resultData._rewardItems.Clear();
                    resultData._bonusRewardItems.Clear();

                    if (jRewardItems != null)
                    {
                        for (int i = 0, length = jRewardItems.Count; i < length; ++i)
                        {
                            var rewardItemData = jRewardItems.Deserialize<RewardItemData>(i);
                            resultData._rewardItems.Add(rewardItemData);
                        }
                    }

                    // Invoked last, so the caller reads the score and rewards already written
                    // above.
                    resultResponse?.Invoke();
                }
            };
            Network.PushCommand(cmd);
        }
    }


    /// <summary>
    /// Sends the defender, win flag, attack casualty rate, total damage, the player's profile clan
    /// id and the current clan boss event code. BATTLE_STATS carries resultData._battleStats and
    /// ATK_ARMY carries armyData.
    /// </summary>
    public void Send_EndBattle_ClanBoss(ArmyData_Server armyData, double totalCausedDamage ,  
                                        BattleResultData resultData , Action resultResponse)
    {
        bool isWin = resultData._result.Equals(ResultStatus.Win);
        string serializedAtkArmy = JsonWriter.Serialize(resultData._battleStats);
        string serializedAtkCasualties = JsonWriter.Serialize(armyData);
        string targetDefender = _battleDataMan.DefenderId;
        string clanId =  Player.Default.Profile.ClanId;
        BossEventMeta bossEventMeta = (BossEventMeta)GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle).Meta;
        string eventCode = bossEventMeta.EventCode;

        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.CLAN_BOSS.END,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { KEYS.SERVER.TARGET, targetDefender },
                { KEYS.SERVER.RESULT, isWin.ToString() },
                { KEYS.SERVER.ATK_CASUALTIES, string.Empty + resultData._casualtiesRateAtk },
                { KEYS.SERVER.BATTLE_STATS, serializedAtkArmy },
                { KEYS.SERVER.ATK_ARMY , serializedAtkCasualties },
                {KEYS.SERVER.DAMAGE , string.Empty + totalCausedDamage },
                {KEYS.SERVER.CLAN_ID , clanId },
                {KEYS.SERVER.EVENT_CODE, eventCode }
            },
            CallBack = result =>
            {
                // Same reply handling as the Arena end: score overwritten, both reward lists
                // cleared, and Reward entries added to _rewardItems before the callback.
                JsonReader jResult = new JsonReader(result).Get("Data");
                var jRewardItems = jResult.Get("Reward");

                int score = jResult.GetInt("Score");
                resultData._score = score;
                resultData._rewardItems.Clear();
                resultData._bonusRewardItems.Clear();
                if (jRewardItems != null)
                {
                    for (int i = 0, length = jRewardItems.Count; i < length; ++i)
                    {
                        var rewardItemData = jRewardItems.Deserialize<RewardItemData>(i);
                        resultData._rewardItems.Add(rewardItemData);
                    }
                }

                resultResponse?.Invoke();
            }
        };
        Network.PushCommand(cmd);
    }
    
    /// <summary>
    /// The stage's earlier score comes from the player's CampaignProgressData for the defender id,
    /// or 0 if none exists. It is read before sending so the cache can compare old and new.
    /// </summary>
    public void Send_EndBattle_Campaign(ArmyData_Server armyData, BattleResultData resultData, Action resultResponse)
    {
        bool isConnected = true;
        if (isConnected)
        {
            string targetDefender = _battleDataMan.DefenderId;
            var progData = Player.GetData<CampaignProgressData>(targetDefender);

            var oldScore = progData == null ? 0 : progData.Score;
            int newScore = oldScore;
            // Example: old score 2 and a reply Score of 3 give StageResultCache(2, 3, rewards).
            // The reward list is already refilled, because Send_End writes rewards before invoking
            // this callback.
            Send_End(CMD.CAMPAIGN.END, armyData, resultData, jResult =>
            {
                resultData._score = jResult.GetInt("Score");
                newScore = resultData._score;
                DataManagement.Instance.StageResultCache = new StageResultCache(oldScore, newScore, resultData._rewardItems);
                resultResponse?.Invoke();
            });
        }
    }

    /// <summary>
    /// Stores the whole Data reader on resultData._jResultData, so event-specific reply fields can
    /// be read later.
    /// </summary>
    public void Send_EndBattle_Event(ArmyData_Server armyData, BattleResultData resultData,
                                     Action resultResponse)
    {
        bool isConnected = true;
        if (isConnected)
        {
            string targetDefender = _battleDataMan.DefenderId;

            Send_End(CMD.BATTLE_EVENT.END, armyData, resultData, jReponseData =>
            {
                resultData._jResultData = jReponseData;

                resultResponse?.Invoke();
            });
        }
    }

    /// <summary>
    /// Same as the event end, keeping the Data reader on resultData, but without the connection
    /// flag.
    /// </summary>
    public void Send_EndBattle_Conquer(ArmyData_Server armyData, BattleResultData resultData, Action resultCallback)
    {
        Send_End(CMD.CONQUER.END, armyData, resultData, jResponseData =>
        {
            resultData._jResultData = jResponseData;
            resultCallback?.Invoke();
        });
    }

    /// <summary>
    /// Score and rewards are written by Send_End; this callback only signals the caller.
    /// </summary>
    public void Send_EndBattle_Training(ArmyData_Server armyData, BattleResultData resultData,
                                        Action resultResponse)
    {
        bool isConnected = true;
        if (isConnected)
        {
            Send_End(CMD.TRAINING.END, armyData, resultData, jReponseData =>
            {
                resultResponse?.Invoke();
            });
        }
    }

    /// <summary>
    /// Goes straight to the PlayFab server API instead of the Network queue. It sets
    /// PlayFabSettings from an environment variable and the configured title id, then runs the
    /// UpdateBattleResult CloudScript with the battle id, the casualty value and the battle data
    /// version.
    /// </summary>
    public void Send_EndBattle_Balance(string battleId, float causualtyValue)
    {
        var parameters = new Dictionary<string, string>
        {
            {"BattleId", battleId },
            {"Result", string.Empty +  causualtyValue },
            {"DataVersion", string.Empty + DataManagement.Instance.DatabaseManager.BattleDataVersion }
        };

        PlayFabSettings.DeveloperSecretKey = Environment.GetEnvironmentVariable("PLAYFAB_DEVELOPER_SECRET_KEY");
        PlayFabSettings.TitleId = NetworkConfigs.PlayFab.TitleId;

        var req = new ExecuteCloudScriptServerRequest
        {
            PlayFabId = "YOUR_PLAYFAB_PLAYER_ID",
            FunctionName = "UpdateBattleResult",
            FunctionParameter = parameters
        };

        PlayFabServerAPI.ExecuteCloudScript(req,
                                            result =>
                                            {
                                                var jResult = new JsonReader(result.FunctionResult);
                                            },
                                            error =>
                                            {
                                                // Failures are only logged with the function name;
                                                // the caller gets no callback either way.
                                                PlayFabClient.LogError(error, "UpdateBattleResult");
                                            });
    }

    #endregion Send_EndBattle

    /// <summary>
    /// Shared start: it sends only the defender id and the serialized ArmyData_Server built from
    /// the battle army, and it ignores the reply.
    /// </summary>
    private void Send_Start(string serverCMD, ArmyData_Battle armyBattle)
    {
        string defenderId = _battleDataMan.DefenderId;
        ArmyData_Server armyData = new ArmyData_Server(armyBattle);
        string serializedAtkArmy = JsonWriter.Serialize(armyData);

        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = serverCMD,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                {KEYS.SERVER.TARGET, defenderId },
                {KEYS.SERVER.ATK_ARMY, serializedAtkArmy }
            },
            CallBack = result =>
            {
            }
        };

        Network.PushCommand(cmd);
    }

    /// <summary>
    /// Shared end for campaign, event, conquer and training. Unlike the Arena call it also sends
    /// the turn count, but it sends no replay.
    /// </summary>
    private void Send_End(string serverCMD, ArmyData_Server atkArmy,
                            BattleResultData resultData, System.Action<JsonReader> responseData)
    {
        bool isWin = resultData._result.Equals(ResultStatus.Win);
        string targetDefender = _battleDataMan.DefenderId;
        string serializedAtkArmy = JsonWriter.Serialize(atkArmy);
        string serializedBattleStats = JsonWriter.Serialize(resultData._battleStats);

        CasualtiesData atkCasualties = new CasualtiesData();
        CasualtiesData defCasualties = new CasualtiesData();
        GameUtils.Fill_CasualtiesData(resultData, ref atkCasualties, ref defCasualties);

        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = serverCMD,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                {KEYS.SERVER.TARGET, targetDefender },
                {KEYS.SERVER.RESULT, isWin.ToString() },
                {KEYS.SERVER.TURN_COUNT, resultData._battleTurn + string.Empty},
                {KEYS.SERVER.ATK_CASUALTIES, resultData._casualtiesRateAtk + string.Empty },
                {KEYS.SERVER.ATK_ARMY, serializedAtkArmy },
                {KEYS.SERVER.BATTLE_STATS, serializedBattleStats }
            },
            CallBack = result =>
            {
                // Only _rewardItems is cleared here, so _bonusRewardItems keeps whatever it held.
                // The Data reader is passed on so each caller can read more fields.
                JsonReader jResult = new JsonReader(result).Get("Data");
                var jRewardItems = jResult.Get("Reward");

                resultData._score = jResult.GetInt("Score");
                resultData._rewardItems.Clear();
                if (jRewardItems != null)
                {
                    for (int i = 0, length = jRewardItems.Count; i < length; ++i)
                    {
                        var rewardItemData = jRewardItems.Deserialize<RewardItemData>(i);
                        resultData._rewardItems.Add(rewardItemData);
                    }
                }

                responseData?.Invoke(jResult);
            }
        };
        Network.PushCommand(cmd);
    }
    #endregion Methods
}
