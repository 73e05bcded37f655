/*
 * Joins the battle logs into one screen, the attack and defence lists of InboxUI on the same
 * object. The first time the screen opens it lists the logs at hand, those of the player's
 * read-only data (Player.AttackLogs and DefenceLogs, which Update.BattleLog adds to) and those that
 * BattleLogManager has loaded from the database, each log once and newest first. Then each log
 * that BattleLogManager loads later takes its place by date. The database logs start loading when
 * the screen first opens in a session; the City's polling of BattleLogManager resolves and loads
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleLogScreen : MonoBehaviour
{
    /// <summary>
    /// The manager whose database logs are loading, so that they load once per session.
    /// </summary>
    private static BattleLogManager _loadingManager;

    [SerializeField] private InboxUI _inboxUI;
    [SerializeField] private Transform _attackContent;
    [SerializeField] private Transform _defendContent;

    /// <summary>
    /// The attack dates of the listed logs of each side, newest first, as their rows stand.
    /// </summary>
    private List<double> _attackDates = new List<double>();
    private List<double> _defendDates = new List<double>();
    private HashSet<string> _listedIds = new HashSet<string>();

    private void Start()
    {
        BattleLogManager manager = DataManagement.Instance.BattleLogManager;
        _inboxUI.SetAttackLog(Models(BattleLogType.AttackLog, Player.Default.AttackLogs, manager));
        _inboxUI.SetDefendLog(Models(BattleLogType.DefenceLog, Player.Default.DefenceLogs, manager));
        manager.AddLogDataReceivedListener(OnLogDataReceived);

        if (_loadingManager != manager)
        {
            _loadingManager = manager;
            manager.LoadAysnc(BattleLogType.AttackLog);
            manager.LoadAysnc(BattleLogType.DefenceLog);
        }
    }

    private void OnDestroy()
    {
        if (DataManagement.Instance != null)
        {
            DataManagement.Instance.BattleLogManager.RemoveLogDataReceivedListener(OnLogDataReceived);
        }
    }

    private List<BattleLogModel> Models(BattleLogType type, Dictionary<string, BattleLogData> playerLogs, BattleLogManager manager)
    {
        List<BattleLogData> datas = manager.GetBattleLogDatas(type);
        if (playerLogs != null)
        {
            foreach (KeyValuePair<string, BattleLogData> log in playerLogs)
            {
                // The read-only data keys its logs by id without writing it into them.
                log.Value.LogId = log.Key;
                datas.Add(log.Value);
            }
        }
        datas.Sort((a, b) => b.AttackDate.CompareTo(a.AttackDate));

        List<double> dates = type == BattleLogType.AttackLog ? _attackDates : _defendDates;
        List<BattleLogModel> models = new List<BattleLogModel>();
        foreach (BattleLogData data in datas)
        {
            if (_listedIds.Add(data.LogId))
            {
                models.Add(new BattleLogModel(type, data));
                dates.Add(data.AttackDate);
            }
        }
        return models;
    }

    /// <summary>
    /// A log whose load gave nothing comes as null and is left out.
    /// </summary>
    private void OnLogDataReceived(BattleLogType type, BattleLogData data)
    {
        if (data == null || !_listedIds.Add(data.LogId))
        {
            return;
        }

        List<double> dates = type == BattleLogType.AttackLog ? _attackDates : _defendDates;
        int index = dates.FindIndex(date => date < data.AttackDate);
        if (index < 0)
        {
            index = dates.Count;
        }
        dates.Insert(index, data.AttackDate);

        var models = new List<BattleLogModel> { new BattleLogModel(type, data) };
        Transform content;
        if (type == BattleLogType.AttackLog)
        {
            _inboxUI.SetAttackLog(models);
            content = _attackContent;
        }
        else
        {
            _inboxUI.SetDefendLog(models);
            content = _defendContent;
        }
        content.GetChild(content.childCount - 1).SetSiblingIndex(index);
    }
}
