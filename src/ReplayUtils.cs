/*
 * Helpers of the replay: vectors to and from their PB form, the lookup of one character's record
 * among a frame's records, and records to and from their PB form, whose data is the message's
 * bytes, read back with the parser that the record type names.
 */
using System.Collections.Generic;
using Google.Protobuf;
using PB;
using UnityEngine;

public static class ReplayUtils
{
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
