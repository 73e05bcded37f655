/*
 * Keeps the player's attack and defence battle logs. It reads log metadata from Firebase under
 * PlayerLog, then watches for added and changed entries, and queues each meta by status.
 * Unresolved metas wait until FIVE_MINUTE past their modified date before a resolve command goes
 * to the server. Other metas wait for their full log to load, from a local file cache if present
 * and otherwise from Firebase BattleLog. OnUpdate must run regularly: it moves both queues along
 * one item at a time and passes finished logs to the loaded list and to listeners.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using Firebase.Database;
using Firebase.Extensions;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using UnityEngine;
using UnityEngine.Events;
using TimeConverter = BRIVETO.Utility.TimeConverter;

#endregion

public class BattleLogManager
{
    private class OnLogDataReceived : UnityEvent<BattleLogType, BattleLogData> { }

    private class LogModel
    {
        public BattleLogType _type;
        public BattleLogMeta _meta;
        public BattleLogData _data;
        /// <summary>
        /// Set when a fetch attempt ends, including a remote read that produced no data, in which
        /// case _data stays null.
        /// </summary>
        public bool _dataLoaded;

        public string _logId = string.Empty;
    }

    private const string CATALOG_ATTACK = "Attack";
    private const string CATALOG_DEFENCE = "Defence";
    private const string STATUS_UNRESOLVED = "Unresolved";
    /// <summary>
    /// Added to the converted ModifiedDate and compared with ServerTime.Now, so it is in the same
    /// unit as those values.
    /// </summary>
    private const int FIVE_MINUTE = 300000;

    /// <summary> 결과 대기중 -> 결과 요청 -> 결과 확인 -> 로드 대기중 -> 로드 중 -> 로드 완료 </summary>
    private List<LogModel> _logModels_WaitingResolve = new List<LogModel>();

    private List<LogModel> _logModels_WaitingLoad = new List<LogModel>();

    /// <summary>
    /// At most one log loads at a time; OnUpdate clears this once the model's _dataLoaded is set.
    /// </summary>
    private LogModel _loadingModel = null;
    /// <summary>
    /// At most one resolve is in flight. Its reply clears this, whether it succeeded or not, so
    /// the next due log can be resolved.
    /// </summary>
    private LogModel _resolvingModel = null;

    private List<LogModel> _logModels = new List<LogModel>();

    private const float CHECK_INTERVAL = 0.5f;
    /// <summary>
    /// Real-time stamp of the last OnUpdate pass, so the queues are checked at most every
    /// CHECK_INTERVAL seconds, independent of frame rate and time scale.
    /// </summary>
    private float _checkLogTime = 0f;

    private OnLogDataReceived _onLogDataReceived = new OnLogDataReceived();

    /// <summary>
    /// Builds a new list on each call, holding only loaded logs of the requested type, newest
    /// attack first. Logs whose fetch produced no data are left out.
    /// </summary>
    public List<BattleLogData> GetBattleLogDatas(BattleLogType type)
    {
        List<BattleLogData> battleLogDatas = new List<BattleLogData>();
        for (int i = 0; i < _logModels.Count; i++)
        {
            LogModel logModel = _logModels[i];
            if (logModel._type == type)
            {
                if (logModel._data != null)
                {
                    battleLogDatas.Add(logModel._data);
                }
            }
        }

        battleLogDatas.Sort((BattleLogData a, BattleLogData b) =>
        {
            return b.AttackDate.CompareTo(a.AttackDate);
        });

        return battleLogDatas;
    }

    public void AddLogDataReceivedListener(UnityAction<BattleLogType, BattleLogData> listener)
    {
        _onLogDataReceived.AddListener(listener);
    }

    public void RemoveLogDataReceivedListener(UnityAction<BattleLogType, BattleLogData> listener)
    {
        _onLogDataReceived.RemoveListener(listener);
    }

    /// <summary>
    /// The order of steps matters. A finished load is moved out first, which frees the slot so the
    /// next queued log can start in the same pass. Then at most one due Unresolved log is sent for
    /// resolving.
    /// </summary>
    public void OnUpdate(float dt)
    {
        if (Time.realtimeSinceStartup - _checkLogTime >= CHECK_INTERVAL)
        {
            _checkLogTime = Time.realtimeSinceStartup;

            if (_loadingModel != null)
            {
                if (_loadingModel._dataLoaded)
                {
                    AddModel_Loaded(_loadingModel);
                    _loadingModel = null;
                }
            }

            if (_logModels_WaitingLoad.Count > 0)
            {
                if (_loadingModel == null)
                {
                    var logModel = _logModels_WaitingLoad[0];
                    LoadLogData(logModel);
                    _logModels_WaitingLoad.RemoveAt(0);
                    _loadingModel = logModel;
                }
            }

            if (_logModels_WaitingResolve.Count > 0)
            {
                if (_resolvingModel == null)
                {
                    // Takes the first meta in queue order whose ModifiedDate is at least
                    // FIVE_MINUTE old: a meta modified at T is skipped until ServerTime.Now
                    // reaches T + 300000. The break right after RemoveAt keeps the loop from
                    // walking over shifted indexes.
                    for (int i = 0; i < _logModels_WaitingResolve.Count; i++)
                    {
                        var resolveModel = _logModels_WaitingResolve[i];
                        double time = TimeConverter.IsoDateToDouble(resolveModel._meta.ModifiedDate);
                        if (time + FIVE_MINUTE <= ServerTime.Now)
                        {
                            ResolveLog(resolveModel);
                            _logModels_WaitingResolve.RemoveAt(i);
                            // The removed model is not put on the load queue here. A later change
                            // event for this log with a status other than Unresolved is what
                            // queues it for loading.
                            _resolvingModel = resolveModel;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh model and routes it by status: Unresolved goes to the resolve queue, anything
    /// else to the load queue. A log id already in that queue is not added again. With replace true
    /// the queued entry is swapped for the new meta; otherwise the first one stays. Only the target
    /// queue is searched, besides the log loading, the loaded ones and the one being resolved.
    /// </summary>
    private void AddMeta(BattleLogType logType, BattleLogMeta meta, bool replace)
    {
        // A log loading or loaded is not queued again, nor an unresolved one being resolved.
        if (_logModels.Exists(m => m._logId == meta.LogId) || (_loadingModel != null && _loadingModel._logId == meta.LogId)
            || (meta.Status == STATUS_UNRESOLVED && _resolvingModel != null && _resolvingModel._logId == meta.LogId))
        {
            return;
        }

        var logModel = new LogModel();
        logModel._logId = meta.LogId;
        logModel._type = logType;
        logModel._meta = meta;

        if (logModel._meta.Status == STATUS_UNRESOLVED)
        {
            bool add = true;
            for (int i = 0; i < _logModels_WaitingResolve.Count; i++)
            {
                if (_logModels_WaitingResolve[i]._logId == logModel._logId)
                {
                    if (replace)
                    {
                        _logModels_WaitingResolve[i] = logModel;
                    }

                    add = false;
                    break;
                }
            }

            if (add)
            {
                _logModels_WaitingResolve.Add(logModel);
            }
        }
        else
        {
            bool add = true;
            for (int i = 0; i < _logModels_WaitingLoad.Count; i++)
            {
                if (_logModels_WaitingLoad[i]._logId == logModel._logId)
                {
                    if (replace)
                    {
                        _logModels_WaitingLoad[i] = logModel;
                    }

                    add = false;
                    break;
                }
            }

            if (add)
            {
                _logModels_WaitingLoad.Add(logModel);
            }
        }
    }

    /// <summary>
    /// Runs from OnUpdate, so listeners are called on the thread that drives OnUpdate; they may
    /// receive null data for a log that loaded nothing.
    /// </summary>
    private void AddModel_Loaded(LogModel logModel)
    {
        _logModels.Add(logModel);
        _onLogDataReceived.Invoke(logModel._type, logModel._data);
    }

    /// <summary>
    /// Reads the last 20 entries under PlayerLog/&lt;player id&gt;/Attack or Defence and makes each
    /// child a meta keyed by its Firebase key. The callback gets true when the read completed with
    /// a result and false otherwise, and it runs inside the task continuation.
    /// </summary>
    public void LoadAysnc(BattleLogType type, Action<bool> callback = null)
    {
        string catalog = (type == BattleLogType.AttackLog) ? CATALOG_ATTACK : CATALOG_DEFENCE;
        string playerId = Player.Default.PlayerId;

        var playerLogRef = DataManagement.Instance.FirebaseManager.DatabaseRoot
            .Child("PlayerLog").Child(playerId).Child(catalog);

        playerLogRef.LimitToLast(20).GetValueAsync().ContinueWithOnMainThread((resultTask) =>
        {
            if (resultTask.IsCompleted && !resultTask.IsFaulted && !resultTask.IsCanceled && resultTask.Result != null)
            {
                bool receivedModel = false;
                foreach (var each in resultTask.Result.Children)
                {
                    BattleLogMeta meta = JsonParser.Parse<BattleLogMeta>(each.GetRawJsonValue());
                    meta.LogId = each.Key;
                    AddMeta(type, meta, false);

                    receivedModel = true;
                }

                // When entries exist, the added listener goes on a LimitToLast(1) query, so only
                // the newest entry raises added events, while changes are watched on the whole
                // node, so an older entry that gets resolved is queued too. When there are none,
                // the whole node is watched so the first log to appear is caught.
                if (receivedModel)
                {
                    var queryLast = playerLogRef.LimitToLast(1);
                    if (type == BattleLogType.AttackLog)
                    {
                        queryLast.ChildAdded += OnAttackLog_Added;
                        playerLogRef.ChildChanged += OnAttackLog_Changed;
                    }
                    else
                    {
                        queryLast.ChildAdded += OnDefendLog_Added;
                        playerLogRef.ChildChanged += OnDefendLog_Changed;
                    }
                }
                else
                {
                    if (type == BattleLogType.AttackLog)
                    {
                        playerLogRef.ChildAdded += OnAttackLog_Added;
                        playerLogRef.ChildChanged += OnAttackLog_Changed;
                    }
                    else
                    {
                        playerLogRef.ChildAdded += OnDefendLog_Added;
                        playerLogRef.ChildChanged += OnDefendLog_Changed;
                    }
                }

                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        });
    }

    /// <summary>
    /// Tries the local cache first. An empty string there means no cached file and leads to a
    /// Firebase read of BattleLog/&lt;log id&gt;.
    /// </summary>
    private void LoadLogData(LogModel logModel)
    {
        string logId = logModel._logId;
        // Check logID File

        string localData = Local_Load_LogData(logId);
        if (string.IsNullOrEmpty(localData))
        {
            var battleLogRoot = DataManagement.Instance.FirebaseManager.DatabaseRoot.Child("BattleLog");
            var battleLogRef = battleLogRoot.Child(logId);

            battleLogRef.GetValueAsync().ContinueWithOnMainThread((resultTask) =>
            {
                // Set whatever the outcome, so a read with no snapshot still releases the loading
                // slot in OnUpdate, leaving _data null.
                logModel._dataLoaded = true;

                if (resultTask.IsCompleted && !resultTask.IsFaulted && !resultTask.IsCanceled)
                {
                    DataSnapshot dataSnapshot = resultTask.Result;
                    if (dataSnapshot != null)
                    {
                        string content = dataSnapshot.GetRawJsonValue();
                        BattleLogData data = JsonParser.Parse<BattleLogData>(content);
                        data.LogId = logId;
                        data.AttackDate = TimeConverter.TotalTicks(logId);
                        // Only data read from Firebase gets its database Reference; data parsed
                        // from the cache below does not.
                        data.Reference = battleLogRef;
                        logModel._data = data;

                        Local_Save_LogData(logId, content);
                    }
                }
            });
        }
        else
        {
            var data = JsonParser.Parse<BattleLogData>(localData);
            data.LogId = logId;
            data.AttackDate = TimeConverter.TotalTicks(logId);
            logModel._data = data;
            logModel._dataLoaded = true;
        }
    }

    /// <summary>
    /// Writes the JSON to battle_logs/&lt;log id&gt; under persistentDataPath, creating the folder
    /// if needed. It then rewrites battle_log.dat, whose lines each hold a log id and the
    /// ServerTime.Now of a save joined by a comma, adding the new line unless an identical one is
    /// already there.
    /// </summary>
    private void Local_Save_LogData(string logId, string content)
    {
        string logMetaPath = Application.persistentDataPath + "/battle_log.dat"; // LogId,Time
        string logDataFolder = Application.persistentDataPath + "/battle_logs";
        string logDataPath = logDataFolder + "/" + logId;

        List<string> logMetaCache = new List<string>();
        string logMeta = logId + "," + ServerTime.Now;

        if (!Directory.Exists(logDataFolder))
        {
            Directory.CreateDirectory(logDataFolder);
        }

        File.WriteAllText(logDataPath, content);

        if (File.Exists(logMetaPath))
        {
            var lines = File.ReadAllLines(logMetaPath);
            logMetaCache.AddRange(lines);
        }

        if (logMetaCache.Contains(logMeta) == false)
        {
            logMetaCache.Add(logMeta);
        }

        File.WriteAllLines(logMetaPath, logMetaCache.ToArray());
    }

    /// <summary>
    /// Reads only the data file, not the battle_log.dat index; a missing file returns an empty
    /// string.
    /// </summary>
    private string Local_Load_LogData(string logId)
    {
        string logDataFolder = Application.persistentDataPath + "/battle_logs";
        string logDataPath = logDataFolder + "/" + logId;

        if (File.Exists(logDataPath))
        {
            string data = File.ReadAllText(logDataPath);
            return data;
        }

        return string.Empty;
    }

    /// <summary>
    /// Sends the resolve request for this log id as a skippable network command. A log whose
    /// resolve fails leaves the queue until its meta comes again.
    /// </summary>
    private void ResolveLog(LogModel logModel)
    {
        CloudScriptCommand cmd = new CloudScriptCommand
        {
            CommandKey = CMD.RAID.RESOLVE,
            Parameters = new Dictionary<string, string>
            {
                {"LogId", logModel._logId},
            },
            Date = ServerTime.Now,
            CallBack = (result) =>
            {
                _resolvingModel = null;
            },
        };

        Network.PushCommand(cmd, Network.Priority.Skippable);
    }

    /// <summary>
    /// Added events pass replace false, so an entry already queued keeps its first meta. The
    /// changed handlers pass true, so the newer status wins.
    /// </summary>
    private void OnAttackLog_Added(object sender, ChildChangedEventArgs e)
    {
        BattleLogMeta logMeta = JsonParser.Parse<BattleLogMeta>(e.Snapshot.GetRawJsonValue());
        logMeta.LogId = e.Snapshot.Key;
        AddMeta(BattleLogType.AttackLog, logMeta, false);
    }

    private void OnAttackLog_Changed(object sender, ChildChangedEventArgs e)
    {
        BattleLogMeta logMeta = JsonParser.Parse<BattleLogMeta>(e.Snapshot.GetRawJsonValue());
        logMeta.LogId = e.Snapshot.Key;
        AddMeta(BattleLogType.AttackLog, logMeta, true);
    }

    private void OnDefendLog_Added(object sender, ChildChangedEventArgs e)
    {
        BattleLogMeta logMeta = JsonParser.Parse<BattleLogMeta>(e.Snapshot.GetRawJsonValue());
        logMeta.LogId = e.Snapshot.Key;
        AddMeta(BattleLogType.DefenceLog, logMeta, false);
    }

    private void OnDefendLog_Changed(object sender, ChildChangedEventArgs e)
    {
        BattleLogMeta logMeta = JsonParser.Parse<BattleLogMeta>(e.Snapshot.GetRawJsonValue());
        logMeta.LogId = e.Snapshot.Key;
        AddMeta(BattleLogType.DefenceLog, logMeta, true);
    }
}
