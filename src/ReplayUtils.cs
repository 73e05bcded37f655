/*
 * Helpers of the replay: the start of a recording and of a playback, armies and vectors to and
 * from their PB form, the lookup of one character's record among a frame's records, and records
 * to and from their PB form, whose data is the message's bytes, read back with the parser that the
 * record type names.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Ionic.Zlib;
using PB;
using UnityEngine;

public static class ReplayUtils
{
    /// <summary>
    /// A recording starts with no records and keeps the two armies the battle starts with.
    /// </summary>
    public static void StartRecord(ReplayManager replayManager, ArmyData_Battle playerArmy, ArmyData_Battle enemyArmy)
    {
        replayManager.Clear();
        replayManager.GlobalData.LoadBattle = Get_LoadBattle(playerArmy, enemyArmy);
    }

    /// <summary>
    /// Readies an arena battle that plays back a replay file kept as Send_EndBattle_Arena keeps it
    /// (zlib): its records, playback mode, its armies and the replay tag that ExitBattle takes back
    /// to the City. The caller then loads the BattleArena scene.
    /// </summary>
    public static void StartPlayback(ReplayManager replayManager, byte[] compressedData, BattleDataManager battleDataMan, string battleTag)
    {
        replayManager.Deserialize(ZlibStream.UncompressBuffer(compressedData));
        replayManager.ReplayMode = ReplayMode.Playback;

        RLoadBattle loadBattle = replayManager.GlobalData.LoadBattle ?? new RLoadBattle();
        battleDataMan.BattleType = BattleType.Arena;
        battleDataMan.BattleTag = battleTag;
        battleDataMan.SetArmyData(Get_ArmyData(loadBattle.PlayerHeroes, loadBattle.PlayerAdvisor), Team.Player);
        battleDataMan.SetArmyData(Get_ArmyData(loadBattle.EnemyHeroes, loadBattle.EnemyAdvisor), Team.Enemy);
    }

    public static RLoadBattle Get_LoadBattle(ArmyData_Battle playerArmy, ArmyData_Battle enemyArmy)
    {
        RLoadBattle loadBattle = new RLoadBattle();
        AddHeroes(playerArmy, loadBattle.PlayerHeroes);
        AddHeroes(enemyArmy, loadBattle.EnemyHeroes);
        loadBattle.PlayerAdvisor = Get_AdvisorData(playerArmy.advisorData);
        loadBattle.EnemyAdvisor = Get_AdvisorData(enemyArmy.advisorData);
        return loadBattle;
    }

    public static ArmyData_Battle Get_ArmyData(IList<RHeroData> heroes, RAdvisorData advisor)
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

    public static RVector3 Parse_Vector(Vector3 vector)
    {
        RVector3 rVector = new RVector3();
        rVector.X = vector.x;
        rVector.Y = vector.y;
        rVector.Z = vector.z;
        return rVector;
    }

    /// <summary>
    /// An absent vector reads as zero.
    /// </summary>
    public static Vector3 Parse_Vector(RVector3 rVector)
    {
        if (rVector == null)
        {
            return Vector3.zero;
        }

        return new Vector3(rVector.X, rVector.Y, rVector.Z);
    }

    /// <summary>
    /// The first update of the character charId among the records, else null.
    /// </summary>
    public static RChar_Update Get_CharacterUpdate(int charId, List<IMessage> records)
    {
        for (int i = 0, num = records.Count; i < num; i++)
        {
            RChar_Update record = records[i] as RChar_Update;
            if (record != null && record.CharId == charId)
            {
                return record;
            }
        }

        return null;
    }

    public static RChar_CreateProj Get_CreateProjectile(int charId, List<IMessage> records)
    {
        for (int i = 0, num = records.Count; i < num; i++)
        {
            RChar_CreateProj record = records[i] as RChar_CreateProj;
            if (record != null && record.CharId == charId)
            {
                return record;
            }
        }

        return null;
    }

    public static RCharAnim_AttackFire Get_CharAnimAttackFire(int charId, List<IMessage> records)
    {
        for (int i = 0, num = records.Count; i < num; i++)
        {
            RCharAnim_AttackFire record = records[i] as RCharAnim_AttackFire;
            if (record != null && record.CharId == charId)
            {
                return record;
            }
        }

        return null;
    }

    public static RSkillSeek GetSkillSeek(int charId, IList<RSkillSeek> skillSeeks)
    {
        for (int i = 0, num = skillSeeks.Count; i < num; i++)
        {
            if (skillSeeks[i].CharId == charId)
            {
                return skillSeeks[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Appends one PB record for each record, in order.
    /// </summary>
    public static void ParseRecords(List<FrameRecord> records, ref List<RFrameRecord> rRecords)
    {
        for (int i = 0, num = records.Count; i < num; i++)
        {
            RFrameRecord rRecord = new RFrameRecord();
            ParseRecord(records[i], ref rRecord);
            rRecords.Add(rRecord);
        }
    }

    public static void ParseRecord(FrameRecord record, ref RFrameRecord rRecord)
    {
        rRecord.Frame = record.Frame;
        rRecord.Type = record.Type;
        rRecord.Data = ToBytes(record.Data);
    }

    public static void ParseRecord(IdRecord record, ref RIdRecord rRecord)
    {
        rRecord.Id = record.Id;
        rRecord.Type = record.Type;
        rRecord.Data = ToBytes(record.Data);
    }

    public static void ParseRecord(RFrameRecord rRecord, ref FrameRecord record)
    {
        record.Frame = rRecord.Frame;
        record.Type = rRecord.Type;
        record.Data = ToMessage(rRecord.Type, rRecord.Data);
    }

    public static void ParseRecord(RIdRecord rRecord, ref IdRecord record)
    {
        record.Id = rRecord.Id;
        record.Type = rRecord.Type;
        record.Data = ToMessage(rRecord.Type, rRecord.Data);
    }

    static void AddHeroes(ArmyData_Battle army, RepeatedField<RHeroData> heroes)
    {
        for (int i = 0, num = army.charDatas.Count; i < num; i++)
        {
            CharData_Battle charData = army.charDatas[i];
            heroes.Add(new RHeroData { CharId = charData._charId, Level = charData._level, Quantity = charData._quantity });
        }
    }

    static RAdvisorData Get_AdvisorData(CharData_Battle advisor)
    {
        if (advisor == null)
        {
            return null;
        }

        return new RAdvisorData { CharId = advisor._charId, Level = advisor._level };
    }

    static ByteString ToBytes(IMessage data)
    {
        return data != null ? data.ToByteString() : ByteString.Empty;
    }

    /// <summary>
    /// Empty bytes give the message with every field at its default; a type with no message gives
    /// null.
    /// </summary>
    static IMessage ToMessage(RType type, ByteString data)
    {
        switch (type)
        {
            case RType.CharUpdate:
                return RChar_Update.Parser.ParseFrom(data);
            case RType.CharCreateProj:
                return RChar_CreateProj.Parser.ParseFrom(data);
            case RType.CharAnimAttackFire:
                return RCharAnim_AttackFire.Parser.ParseFrom(data);
            case RType.Projectile:
                return RProjectile.Parser.ParseFrom(data);
            default:
                return null;
        }
    }
}
