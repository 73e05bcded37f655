/*
 * Holds the replay recording for one battle as protobuf messages, filed either under a battle
 * frame, where several may share a frame, or under a unique string id. While recording, the Add
 * methods file messages. On playback, the Get and Remove methods look them up and consume them.
 * Serialize packs every record together with the version, replay id and shared global data into
 * one RReplays message. Deserialize clears the current records and rebuilds both lookups from such
 * bytes. StartRecord keeps the armies a recorded battle starts with; StartPlayback readies their
 * battle again from a replay file.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using PB;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

[Serializable]
public class ReplayManager : IManager
{
    int _replayId;

    int _version;

    [ShowInInspector, ReadOnly]
    bool _isRun;

    [ShowInInspector, ReadOnly]
    ReplayMode _mode;

    /// <summary>
    /// Each frame maps to its records in the order they were added. A key stays present only while
    /// its list is non-empty, because Remove_FrameRecord drops a frame once its last record is
    /// gone.
    /// </summary>
    Dictionary<int, List<FrameRecord>> _recordsByFrame = new Dictionary<int, List<FrameRecord>>();
    /// <summary>
    /// Keys are unique: adding a second record with the same id throws, since AddRecord uses
    /// Dictionary.Add.
    /// </summary>
    Dictionary<string, IdRecord> _recordById = new Dictionary<string, IdRecord>();
    PB.RGlobalData _globalData = new PB.RGlobalData();

    public static ReplayManager Instance => DataManagement.Instance.ReplayManager;

    public ReplayMode ReplayMode
    {
        get => _mode;
        set => _mode = value;
    }

    public PB.RGlobalData GlobalData => _globalData;

    public bool IsRun => _isRun;

    public int ReplayId => _replayId;

    public int Version => _version;

    /// <summary>
    /// Resets only the records and the global data; replay id, version, run flag and mode keep
    /// their values.
    /// </summary>
    public void Clear()
    {
        _globalData = new PB.RGlobalData();
        _recordsByFrame.Clear();
        _recordById.Clear();
    }

    public void Save()
    {
        string fileNewPath = Application.persistentDataPath + "/replay.gz";
        byte[] bytes = Serialize();
        using (var ms = new MemoryStream(bytes))
        {
            using (FileStream fs = File.Create(fileNewPath))
            {
                using (GZipStream gs = new GZipStream(fs, CompressionMode.Compress))
                {
                    ms.CopyTo(gs);
                }
            }
        }

        FileInfo fileInfo = new FileInfo(fileNewPath);
        long length = fileInfo.Length;
        var fSize = (float)(length) / 1024f;
        string log = string.Format("{0:0} ({1:0.00}Kb)", length, fSize) + ", Origin: " + bytes.Length;
    }

    public void Load()
    {
        string fileNewPath = Application.persistentDataPath + "/replay.gz";
        byte[] bytes = null;
        using (FileStream f = File.OpenRead(fileNewPath))
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gs = new GZipStream(f, CompressionMode.Decompress))
                {
                    gs.CopyTo(ms);
                }

                bytes = ms.ToArray();
            }
        }

        Deserialize(bytes);
    }

    /// <summary>
    /// A recording starts with no records and keeps the two armies the battle starts with.
    /// </summary>
    public void StartRecord(ArmyData_Battle playerArmy, ArmyData_Battle enemyArmy)
    {
        Clear();
        _globalData.LoadBattle = Get_LoadBattle(playerArmy, enemyArmy);
    }

    /// <summary>
    /// Readies an arena battle that plays back a replay file kept as Send_EndBattle_Arena keeps it
    /// (zlib): its records, playback mode, its armies and the replay tag that ExitBattle takes back
    /// to the City. The caller then loads the BattleArena scene.
    /// </summary>
    public void StartPlayback(byte[] compressedData, BattleDataManager battleDataMan, string battleTag)
    {
        Deserialize(Ionic.Zlib.ZlibStream.UncompressBuffer(compressedData));
        _mode = ReplayMode.Playback;

        RLoadBattle loadBattle = _globalData.LoadBattle ?? new RLoadBattle();
        battleDataMan.BattleType = BattleType.Arena;
        battleDataMan.BattleTag = battleTag;
        battleDataMan.SetArmyData(Get_ArmyData(loadBattle.PlayerHeroes, loadBattle.PlayerAdvisor), Team.Player);
        battleDataMan.SetArmyData(Get_ArmyData(loadBattle.EnemyHeroes, loadBattle.EnemyAdvisor), Team.Enemy);
    }

    public void SetRun(bool isRun)
    {
        _isRun = isRun;
    }

    public void SetReplayId(int replayId)
    {
        _replayId = replayId;
    }

    public void SetVersion(int version)
    {
        _version = version;
    }

    /// <summary>
    /// Several records may share a frame and even a type. They are kept in call order, which
    /// decides what GetFirst_FrameReplayData returns.
    /// </summary>
    public void Add_FrameRecord(int battleFrame, RType type, IMessage data)
    {
        FrameRecord record = new FrameRecord();
        record.Frame = battleFrame;
        record.Type = type;
        record.Data = data;

        AddRecord(record);
    }

    /// <summary>
    /// Throws ArgumentException if keyId is already recorded, because each id maps to exactly one
    /// record.
    /// </summary>
    public void Add_IdRecord(string keyId, RType type, IMessage data)
    {
        IdRecord idRecord = new IdRecord();
        idRecord.Id = keyId;
        idRecord.Type = type;
        idRecord.Data = data;
        AddRecord(idRecord);
    }

    /// <summary>
    /// Returns the earliest-added record of the given type at that frame, or null when the frame
    /// has no records or none of that type. The record stays stored; pair this with
    /// Remove_FrameRecord to consume it.
    /// </summary>
    public IMessage GetFirst_FrameReplayData(int frame, RType type)
    {
        _recordsByFrame.TryGetValue(frame, out var records);
        if (records != null)
        {
            for (int i = 0, num = records.Count; i < num; i++)
            {
                var record = records[i];
                if (record.Type == type)
                {
                    return record.Data;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Always returns a new list, empty when nothing matches. Records whose Data is null are
    /// skipped here, unlike in GetFirst_FrameReplayData.
    /// </summary>
    public List<IMessage> Get_FrameRecords(int frameBattle, RType type)
    {
        List<IMessage> instances = new List<IMessage>();
        _recordsByFrame.TryGetValue(frameBattle, out var records);
        if (records != null)
        {
            for (int i = 0, num = records.Count; i < num; i++)
            {
                var record = records[i];
                if (record.Type == type && record.Data != null)
                {
                    instances.Add(record.Data);
                }
            }
        }

        return instances;
    }

    /// <summary>
    /// Matching is by reference, so data must be the same instance a Get method returned, not an
    /// equal copy. Only the first matching record is removed.
    /// </summary>
    public void Remove_FrameRecord(int frameBattle, IMessage data)
    {
        if (data == null)
        {
            return;
        }

        _recordsByFrame.TryGetValue(frameBattle, out var records);
        if (records != null)
        {
            for (int i = 0, num = records.Count; i < num; i++)
            {
                var record = records[i];
                if (record.Data == data)
                {
                    // The loop breaks right after the removal because the list has shrunk while
                    // num still holds the old count. Dropping an emptied list keeps the frame out
                    // of Serialize and CheckRecordLeft.
                    bool isRemoved = records.Remove(record);
                    if (isRemoved && records.Count == 0)
                    {
                        _recordsByFrame.Remove(frameBattle);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Consumes the id, so a second call with the same key returns null. Also returns null when the
    /// stored record itself is null; a null keyId makes the dictionary throw.
    /// </summary>
    public IMessage IdRecord_Get_And_Remove(string keyId)
    {
        IdRecord record = null;
        IMessage data = null;
        if (_recordById.TryGetValue(keyId, out record))
        {
            if (record != null)
            {
                data = record.Data;
            }

            _recordById.Remove(keyId);
        }

        return data;
    }

    /// <summary>
    /// Walks every frame that still holds records, totals them, and lists each frame's record types
    /// comma-separated in stored order.
    /// </summary>
    public void CheckRecordLeft()
    {
        int frameCount = 0;
        string log = "Records Left:\n";
        foreach (int battleFrame in _recordsByFrame.Keys)
        {
            _recordsByFrame.TryGetValue(battleFrame, out var records);
            if (records != null)
            {
                frameCount += records.Count;

                log += $"\tBattle frame: {battleFrame}, type: ";
                for (int i = 0; i < records.Count; i++)
                {
                    if (i == records.Count - 1)
                    {
                        log += records[i].Type;
                    }
                    else
                    {
                        log += records[i].Type + ", ";
                    }
                }

                log += "\n";
            }
        }

        log += "Total: " + frameCount;
    }

    /// <summary>
    /// Frame records are flattened frame by frame in dictionary enumeration order. Their position
    /// does not carry the grouping, because Deserialize regroups by each parsed record's Frame
    /// value.
    /// </summary>
    public byte[] Serialize()
    {
        List<PB.RFrameRecord> frameRecords = new List<PB.RFrameRecord>();
        List<PB.RIdRecord> idRecords = new List<PB.RIdRecord>();

        List<int> keyFrames = new List<int>(_recordsByFrame.Keys);
        List<string> keyIds = new List<string>(_recordById.Keys);
        for (int i = 0, iMax = keyFrames.Count; i < iMax; i++)
        {
            int frame = keyFrames[i];
            List<FrameRecord> listFrameRecord = _recordsByFrame[frame];
            List<PB.RFrameRecord> positionRecords = new List<PB.RFrameRecord>();
            ReplayUtils.ParseRecords(listFrameRecord, ref positionRecords);
            frameRecords.AddRange(positionRecords);
        }

        for (int i = 0, iMax = keyIds.Count; i < iMax; i++)
        {
            string keyId = keyIds[i];
            IdRecord idRecord = _recordById[keyId];
            PB.RIdRecord pbIdRecord = new PB.RIdRecord();
            ReplayUtils.ParseRecord(idRecord, ref pbIdRecord);
            idRecords.Add(pbIdRecord);
        }

        PB.RReplays replays = new PB.RReplays();
        replays.Version = _version;
        replays.ReplayId = _replayId;
        replays.GlobalData = _globalData;
        replays.FrameRecords.AddRange(frameRecords);
        replays.IdRecords.Add(idRecords);

        byte[] bytes = replays.ToByteArray();
        return bytes;
    }

    /// <summary>
    /// Replaces all records rather than merging: Clear runs first, then the version, replay id and
    /// global data come from the bytes. If the bytes hold no global data field, GlobalData is an
    /// empty message.
    /// </summary>
    public void Deserialize(byte[] data)
    {
        Clear();
        PB.RReplays replays = new PB.RReplays();
        replays.MergeFrom(data);

        _version = replays.Version;
        _replayId = replays.ReplayId;
        _globalData = replays.GlobalData ?? new PB.RGlobalData();

        _recordsByFrame.Clear();
        for (int i = 0; i < replays.FrameRecords.Count; i++)
        {
            var pbFrameRecord = replays.FrameRecords[i];
            FrameRecord frameRecord = new FrameRecord();
            ReplayUtils.ParseRecord(pbFrameRecord, ref frameRecord);
            // Each record goes through AddRecord, so it lands in the list for its own Frame, in
            // the order it appears in the input.
            AddRecord(frameRecord);
        }

        for (int i = 0, iMax = replays.IdRecords.Count; i < iMax; i++)
        {
            var pbIdRecord = replays.IdRecords[i];
            IdRecord idRecord = new IdRecord();
            ReplayUtils.ParseRecord(pbIdRecord, ref idRecord);
            // A duplicate id among the decoded records throws from Dictionary.Add, and the records
            // before it stay loaded.
            AddRecord(idRecord);
        }
    }

    /// <summary>
    /// Creates the frame's list on first use; TryGetValue leaves listRecord null for a missing key.
    /// </summary>
    private void AddRecord(FrameRecord record)
    {
        int frame = record.Frame;
        _recordsByFrame.TryGetValue(frame, out var listRecord);
        if (listRecord == null)
        {
            listRecord = new List<FrameRecord>();
            _recordsByFrame.Add(frame, listRecord);
        }

        listRecord.Add(record);
    }

    private void AddRecord(IdRecord record)
    {
        string key = record.Id;
        _recordById.Add(key, record);
    }

    private static RLoadBattle Get_LoadBattle(ArmyData_Battle playerArmy, ArmyData_Battle enemyArmy)
    {
        RLoadBattle loadBattle = new RLoadBattle();
        AddHeroes(playerArmy, loadBattle.PlayerHeroes);
        AddHeroes(enemyArmy, loadBattle.EnemyHeroes);
        loadBattle.PlayerAdvisor = Get_AdvisorData(playerArmy.advisorData);
        loadBattle.EnemyAdvisor = Get_AdvisorData(enemyArmy.advisorData);
        return loadBattle;
    }

    private static void AddHeroes(ArmyData_Battle army, RepeatedField<RHeroData> heroes)
    {
        for (int i = 0, num = army.charDatas.Count; i < num; i++)
        {
            CharData_Battle charData = army.charDatas[i];
            heroes.Add(new RHeroData { CharId = charData._charId, Level = charData._level, Quantity = charData._quantity });
        }
    }

    private static RAdvisorData Get_AdvisorData(CharData_Battle advisor)
    {
        if (advisor == null)
        {
            return null;
        }

        return new RAdvisorData { CharId = advisor._charId, Level = advisor._level };
    }

    private static ArmyData_Battle Get_ArmyData(IList<RHeroData> heroes, RAdvisorData advisor)
    {
        ArmyData_Battle army = new ArmyData_Battle();
        for (int i = 0, num = heroes.Count; i < num; i++)
        {
            RHeroData hero = heroes[i];
            army.charDatas.Add(new CharData_Battle(new CharData_Server { Id = hero.CharId, Lvl = hero.Level, Qty = hero.Quantity }));
        }

        if (advisor != null)
        {
            army.advisorData = new CharData_Battle(new CharData_Server { Id = advisor.CharId, Lvl = advisor.Level, Qty = 1 });
        }

        return army;
    }
}
