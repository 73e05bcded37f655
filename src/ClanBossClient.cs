/*
 * Keeps a per-stage record of boss damage for the player's guild and passes each change on to
 * registered listeners. Join marks the room as joined and calls InitEventData. InitEventData
 * builds a database path from the boss event's code and the guild id, loads the existing stage
 * entries once and subscribes to child additions and changes. Every update is parsed into
 * BossBaseData, stored in BossData under its stage key and passed to the listeners. CauseDamage
 * and CheckReward send server commands that carry the guild id and the event code.
 */
using Firebase.Database;
using Firebase.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ClanBossClient : ClanRoomClient
{
    private DatabaseReference _dataRef;
    /// <summary>
    /// This is set only after a non-null boss event was found, so the load and subscriptions happen
    /// once, while a call made before the event exists can run again later.
    /// </summary>
    private bool _initEventData = false;
    public static ClanBossClient Instance { get; private set; }

    private OnBossDataEvent _onBossDataChanged = new OnBossDataEvent();
    private List<ClanSearchInfo> _leaderboard = new List<ClanSearchInfo>();

    public ClanBossClient(ClanManager clanManager) : base(clanManager)
    {

        Instance = this;
        BossData = new Dictionary<string, BossBaseData>();
    }
    public Dictionary<string, BossBaseData> BossData { get; private set; }

    public void AddBossDataChangedListener(UnityAction<string, BossBaseData> listener)
    {
        _onBossDataChanged.AddListener(listener);
    }
    public void RemoveBossDataChangedListener(UnityAction<string, BossBaseData> listener)
    {
        _onBossDataChanged.RemoveListener(listener);
    }



    public override void Join(string roomId, Action<bool> callback)
    {
        // A repeated Join returns before invoking the callback and keeps the first room id.
        if (RoomJoined)
        {
            return;
        }

        RoomJoined = true;
        RoomId = roomId;
        InitEventData();

        if (callback != null)
        {
            callback(true);
        }
    }

    /// <summary>
    /// ChildAdded and ChildChanged both use this handler, and the snapshot key is the stage id, so
    /// a new stage and an updated one both overwrite their BossData entry before listeners run.
    /// </summary>
    private void OnBossDataChanged(object sender, ChildChangedEventArgs e)
    {
        var dataSnapshot = e.Snapshot;
        var bossData = BRIVETO.Json.JsonParser.Parse<BossBaseData>(dataSnapshot.GetRawJsonValue());
        var stageId = dataSnapshot.Key;
        BossData[stageId] = bossData;
        _onBossDataChanged.Invoke(stageId, bossData);
    }

    /// <summary>
    /// This only sends the command, and BossData changes when the database reports the child, not
    /// here.
    /// </summary>
    public void CauseDamage(string stageId, double damage)
    {
        var eventData = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);
        var meta = (BossEventMeta)eventData.Meta;
        var eventCode = meta.EventCode;
        var fields = new Dictionary<string, object>()
        {
            { "Damage" , damage},
            { "BossId", stageId},
            { "ClanId", _clanManager.ClanId},
            { "EventCode",eventCode}
        };
        FbNetwork.Execute("Cmd.ClanBoss.DealDamage", fields, null);

    }
    public BossBaseData GetBossData(string stageId)
    {
        BossBaseData result = null;
        BossData.TryGetValue(stageId, out result);
        return result;
    }
    public Dictionary<string, BossBaseData> GetAllBossData()
    {
        // This returns the cached dictionary itself, so callers see later updates and any edits
        // they make change the cache.
        return BossData;
    }

    public void CheckReward()
    {
        var eventData = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);
        // Before the event has ended, nothing is sent.
        if (eventData != null && eventData.Status == GameEventStatus.Ended)
        {
            var meta = (BossEventMeta)eventData.Meta;
            var eventCode = meta.EventCode;
            Network.PushCommand(new BRIVETO.PlayFab.CloudScriptCommand()
            {
                CommandKey = "Cmd.ClanBoss.CheckReward",
                Parameters = new Dictionary<string, string>()
                {
                     { "ClanId" , _clanManager.ClanId},
                     { "EventCode" , eventCode},
                }
            }, Network.Priority.Required);

        }
    }
    public void InitEventData()
    {
        if (_initEventData)
        {
            return;
        }
        var eventData = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);
        if (eventData != null)
        {
            var meta = (BossEventMeta)eventData.Meta;
            var eventCode = meta.EventCode;

            var dbRef = DataManagement.Instance.FirebaseManager.DatabaseRoot;
            // Children under this path are keyed by stage id, as in Clans/Boss/{event
            // code}/Data/{guild id}/{stage id}.
            _dataRef = dbRef.Child("Clans").Child("Boss").Child(eventCode).Child("Data").Child(_clanManager.ClanId);

            // This fills BossData in the background without notifying listeners.
            _dataRef.GetValueAsync().ContinueWithOnMainThread(resultTask =>
            {
                if (resultTask.IsCompleted && !resultTask.IsFaulted && !resultTask.IsCanceled)
                {
                    var dataSnapshot = resultTask.Result;
                    foreach (var data in dataSnapshot.Children)
                    {
                        var bossData = BRIVETO.Json.JsonParser.Parse<BossBaseData>(data.GetRawJsonValue());
                        var stageId = data.Key;
                        BossData[stageId] = bossData;
                    }
                }
            });
            _dataRef.ChildAdded += OnBossDataChanged;
            _dataRef.ChildChanged += OnBossDataChanged;
            _initEventData = true;
        }
    }

    private class OnBossDataEvent : UnityEvent<string, BossBaseData> { }
}

[Serializable]
public class BossBaseData
{
    public double Damage;
}
