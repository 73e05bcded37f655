/*
 * Defines the three protobuf messages a replay is stored in. RFrameRecord and RIdRecord each carry
 * a record type and its payload bytes, keyed by a frame number or by a string id. RReplays wraps a
 * replay id, a version, one global data message and repeated lists of both record kinds. Each
 * class writes only the fields that differ from their defaults and keeps fields it does not
 * recognise as unknown fields, so those survive a round trip. Each also supports cloning, merging,
 * value equality and a size calculation that matches what WriteTo emits.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace PB
{
    /// <summary>
    /// Wire layout: field 1 is the frame as int32, field 2 the type as an enum, and field 3 the
    /// data as length-prefixed bytes.
    /// </summary>
    public sealed class RFrameRecord : IMessage<RFrameRecord>, IMessage, IEquatable<RFrameRecord>, IDeepCloneable<RFrameRecord>
    {
        /// <summary>
        /// This shared parser is what the frame record codec in RReplays uses to build each entry
        /// while reading.
        /// </summary>
        private static readonly MessageParser<RFrameRecord> _parser = new MessageParser<RFrameRecord>(() => new RFrameRecord());

        /// <summary>
        /// Stays null until a field with an unrecognised tag is read or merged; those fields are
        /// then written back after the known ones.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public const int FrameFieldNumber = 1;
        private int frame_;

        public const int TypeFieldNumber = 2;
        private RType type_;

        public const int DataFieldNumber = 3;
        /// <summary>
        /// Starts as ByteString.Empty and is never null, so the Data.Length checks elsewhere need
        /// no null test.
        /// </summary>
        private ByteString data_ = ByteString.Empty;

        [DebuggerNonUserCode]
        public RFrameRecord()
        {
        }

        [DebuggerNonUserCode]
        public RFrameRecord(RFrameRecord other) : this()
        {
            // ByteString is immutable, so sharing data_ with the source is enough for a deep
            // clone; only the unknown field set needs copying.
            frame_ = other.frame_;
            type_ = other.type_;
            data_ = other.data_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<RFrameRecord> Parser => _parser;

        /// <summary>
        /// Index 0 is this message's position in the replays schema descriptor, and RIdRecord and
        /// RReplays use 1 and 2, so these indices must follow that schema's order.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ReplaysReflection.Descriptor.MessageTypes[0];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public RFrameRecord Clone()
        {
            return new RFrameRecord(this);
        }

        [DebuggerNonUserCode]
        public int Frame
        {
            get => frame_;
            set => frame_ = value;
        }

        [DebuggerNonUserCode]
        public RType Type
        {
            get => type_;
            set => type_ = value;
        }

        [DebuggerNonUserCode]
        public ByteString Data
        {
            get => data_;
            // Rejects null with an ArgumentNullException; assign ByteString.Empty to clear the
            // payload.
            set => data_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as RFrameRecord);
        }

        [DebuggerNonUserCode]
        public bool Equals(RFrameRecord other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (Frame != other.Frame) return false;
            if (Type != other.Type) return false;
            // ByteString overloads the equality operators to compare contents, so two records
            // holding equal bytes in different buffers count as equal.
            if (Data != other.Data) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Fields at their default are left out of the hash, so messages that are equal under
            // Equals always hash the same.
            if (Frame != 0) hash ^= Frame.GetHashCode();
            if (Type != default(RType)) hash ^= Type.GetHashCode();
            if (Data.Length != 0) hash ^= Data.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (Frame != 0)
            {
                // Tag 8 is field 1 shifted left three bits with wire type 0 (varint): 1 << 3 | 0.
                // A frame of 0 is not written at all and reads back as 0.
                output.WriteRawTag(8);
                output.WriteInt32(Frame);
            }

            if (Type != default(RType))
            {
                // Tag 16 is field 2 with wire type 0, the varint encoding that enums use.
                output.WriteRawTag(16);
                output.WriteEnum((int)Type);
            }

            if (Data.Length != 0)
            {
                // Tag 26 is field 3 with wire type 2 (3 << 3 | 2 = 26), meaning a length prefix
                // followed by the bytes.
                output.WriteRawTag(26);
                output.WriteBytes(Data);
            }

            if (_unknownFields != null)
            {
                // Unknown fields are written after the known ones, so fields from a wider schema
                // survive a read-write round trip.
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (Frame != 0)
            {
                // Every tag here is below 128 and fits in one varint byte, hence the 1. A frame of
                // 300 costs 1 + 2 = 3 bytes, while any negative int32 is sign-extended and costs 1
                // + 10.
                size += 1 + CodedOutputStream.ComputeInt32Size(Frame);
            }

            if (Type != default(RType))
            {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)Type);
            }

            if (Data.Length != 0)
            {
                // ComputeBytesSize includes the length prefix, so 5 bytes of data cost 1 + 1 + 5 =
                // 7.
                size += 1 + CodedOutputStream.ComputeBytesSize(Data);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(RFrameRecord other)
        {
            if (other == null)
            {
                return;
            }

            // Only non-default values overwrite, so merging in a record whose frame is 0 cannot
            // reset this record's frame.
            if (other.Frame != 0)
            {
                Frame = other.Frame;
            }

            if (other.Type != default(RType))
            {
                Type = other.Type;
            }

            if (other.Data.Length != 0)
            {
                Data = other.Data;
            }

            // Unknown fields from both sides are combined rather than replaced.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop; the message has no
            // terminator of its own.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Case order in this switch does not matter. Any tag not listed goes to the
                    // unknown field set, including a known field number with an unexpected wire
                    // type.
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 8:
                        // If a field repeats in the input, each occurrence overwrites the earlier
                        // one, so the last one wins.
                        Frame = input.ReadInt32();
                        break;
                    case 16:
                        // Enum numbers outside RType's named members are still kept as their
                        // numeric value by the cast.
                        type_ = (RType)input.ReadEnum();
                        break;
                    case 26:
                        Data = input.ReadBytes();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Same layout as RFrameRecord except that field 1 is a string id, written with tag 10 = 1
    /// &lt;&lt; 3 | 2 because strings are length-prefixed.
    /// </summary>
    public sealed class RIdRecord : IMessage<RIdRecord>, IMessage, IEquatable<RIdRecord>, IDeepCloneable<RIdRecord>
    {
        private static readonly MessageParser<RIdRecord> _parser = new MessageParser<RIdRecord>(() => new RIdRecord());

        private UnknownFieldSet _unknownFields;

        public const int IdFieldNumber = 1;
        /// <summary>
        /// Starts empty and is never null; an empty id is not written, so it also reads back as
        /// empty.
        /// </summary>
        private string id_ = string.Empty;

        public const int TypeFieldNumber = 2;
        private RType type_;

        public const int DataFieldNumber = 3;
        private ByteString data_ = ByteString.Empty;

        [DebuggerNonUserCode]
        public RIdRecord()
        {
        }

        [DebuggerNonUserCode]
        public RIdRecord(RIdRecord other) : this()
        {
            id_ = other.id_;
            type_ = other.type_;
            data_ = other.data_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<RIdRecord> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ReplaysReflection.Descriptor.MessageTypes[1];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public RIdRecord Clone()
        {
            return new RIdRecord(this);
        }

        [DebuggerNonUserCode]
        public string Id
        {
            get => id_;
            // Null ids are rejected by CheckNotNull; use an empty string instead.
            set => id_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        public RType Type
        {
            get => type_;
            set => type_ = value;
        }

        [DebuggerNonUserCode]
        public ByteString Data
        {
            get => data_;
            set => data_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as RIdRecord);
        }

        [DebuggerNonUserCode]
        public bool Equals(RIdRecord other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (Id != other.Id) return false;
            if (Type != other.Type) return false;
            if (Data != other.Data) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Id.Length != 0) hash ^= Id.GetHashCode();
            if (Type != default(RType)) hash ^= Type.GetHashCode();
            if (Data.Length != 0) hash ^= Data.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (Id.Length != 0)
            {
                // WriteString emits the UTF-8 bytes of the id behind a length prefix.
                output.WriteRawTag(10);
                output.WriteString(Id);
            }

            if (Type != default(RType))
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)Type);
            }

            if (Data.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteBytes(Data);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (Id.Length != 0)
            {
                // ComputeStringSize counts the UTF-8 length plus its varint prefix, so an id of
                // "ab" costs 1 + 1 + 2 = 4 bytes.
                size += 1 + CodedOutputStream.ComputeStringSize(Id);
            }

            if (Type != default(RType))
            {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)Type);
            }

            if (Data.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeBytesSize(Data);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(RIdRecord other)
        {
            if (other == null)
            {
                return;
            }

            // Id is copied only when non-empty, so merging cannot clear an existing id.
            if (other.Id.Length != 0)
            {
                Id = other.Id;
            }

            if (other.Type != default(RType))
            {
                Type = other.Type;
            }

            if (other.Data.Length != 0)
            {
                Data = other.Data;
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 10:
                        Id = input.ReadString();
                        break;
                    case 16:
                        type_ = (RType)input.ReadEnum();
                        break;
                    case 26:
                        Data = input.ReadBytes();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Field numbers jump from 2 to 10. Global data and the two record lists therefore use tags 82,
    /// 90 and 98: 10, 11 and 12 shifted left three bits, plus wire type 2.
    /// </summary>
    public sealed class RReplays : IMessage<RReplays>, IMessage, IEquatable<RReplays>, IDeepCloneable<RReplays>
    {
        private static readonly MessageParser<RReplays> _parser = new MessageParser<RReplays>(() => new RReplays());

        private UnknownFieldSet _unknownFields;

        public const int ReplayIdFieldNumber = 1;
        private int replayId_;

        public const int VersionFieldNumber = 2;
        private int version_;

        public const int GlobalDataFieldNumber = 10;
        /// <summary>
        /// Null means absent: only a non-null value is written, and reading creates one only when
        /// tag 82 appears.
        /// </summary>
        private RGlobalData globalData_;

        public const int FrameRecordsFieldNumber = 11;
        /// <summary>
        /// The codec carries the full tag 90, so each frame record is written as its own tag,
        /// length and body.
        /// </summary>
        private static readonly FieldCodec<RFrameRecord> _repeated_frameRecords_codec = FieldCodec.ForMessage(90, RFrameRecord.Parser);
        private readonly RepeatedField<RFrameRecord> frameRecords_ = new RepeatedField<RFrameRecord>();

        public const int IdRecordsFieldNumber = 12;
        private static readonly FieldCodec<RIdRecord> _repeated_idRecords_codec = FieldCodec.ForMessage(98, RIdRecord.Parser);
        /// <summary>
        /// Both repeated lists are readonly and never null. They are filled through the
        /// FrameRecords and IdRecords getters, as ReplayManager.Serialize does with AddRange and
        /// Add.
        /// </summary>
        private readonly RepeatedField<RIdRecord> idRecords_ = new RepeatedField<RIdRecord>();

        [DebuggerNonUserCode]
        public RReplays()
        {
        }

        [DebuggerNonUserCode]
        public RReplays(RReplays other) : this()
        {
            replayId_ = other.replayId_;
            version_ = other.version_;
            // Unlike the record messages, this copy constructor clones the nested message and both
            // lists, so editing a clone leaves the source untouched.
            globalData_ = other.globalData_ != null ? other.globalData_.Clone() : null;
            frameRecords_ = other.frameRecords_.Clone();
            idRecords_ = other.idRecords_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<RReplays> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ReplaysReflection.Descriptor.MessageTypes[2];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public RReplays Clone()
        {
            return new RReplays(this);
        }

        [DebuggerNonUserCode]
        public int ReplayId
        {
            get => replayId_;
            set => replayId_ = value;
        }

        [DebuggerNonUserCode]
        public int Version
        {
            get => version_;
            set => version_ = value;
        }

        [DebuggerNonUserCode]
        public RGlobalData GlobalData
        {
            get => globalData_;
            // Assignment stores the reference as is, and null removes the field from the output.
            set => globalData_ = value;
        }

        [DebuggerNonUserCode]
        public RepeatedField<RFrameRecord> FrameRecords => frameRecords_;

        [DebuggerNonUserCode]
        public RepeatedField<RIdRecord> IdRecords => idRecords_;

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as RReplays);
        }

        [DebuggerNonUserCode]
        public bool Equals(RReplays other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (ReplayId != other.ReplayId) return false;
            if (Version != other.Version) return false;
            // Static object.Equals handles a null on either side before calling RGlobalData's own
            // Equals.
            if (!Equals(GlobalData, other.GlobalData)) return false;
            // RepeatedField equality compares element by element in order, so the same records in
            // a different order are unequal.
            if (!frameRecords_.Equals(other.frameRecords_)) return false;
            if (!idRecords_.Equals(other.idRecords_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (ReplayId != 0) hash ^= ReplayId.GetHashCode();
            if (Version != 0) hash ^= Version.GetHashCode();
            if (globalData_ != null) hash ^= GlobalData.GetHashCode();
            // The lists are always hashed, even when empty, unlike the scalar fields.
            hash ^= frameRecords_.GetHashCode();
            hash ^= idRecords_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (ReplayId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ReplayId);
            }

            if (Version != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Version);
            }

            if (globalData_ != null)
            {
                // WriteMessage writes the nested message's size and then its body, so an empty but
                // non-null global data still costs two bytes: tag 82 and a length of 0.
                output.WriteRawTag(82);
                output.WriteMessage(GlobalData);
            }

            // Frame records are written before id records, each in list order.
            frameRecords_.WriteTo(output, _repeated_frameRecords_codec);
            idRecords_.WriteTo(output, _repeated_idRecords_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (ReplayId != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(ReplayId);
            }

            if (Version != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Version);
            }

            if (globalData_ != null)
            {
                // ComputeMessageSize includes the length prefix, so an empty nested message adds 1
                // + 1.
                size += 1 + CodedOutputStream.ComputeMessageSize(GlobalData);
            }

            size += frameRecords_.CalculateSize(_repeated_frameRecords_codec);
            size += idRecords_.CalculateSize(_repeated_idRecords_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(RReplays other)
        {
            if (other == null)
            {
                return;
            }

            if (other.ReplayId != 0)
            {
                ReplayId = other.ReplayId;
            }

            if (other.Version != 0)
            {
                Version = other.Version;
            }

            // The nested message is merged field by field into the existing one, created first if
            // absent, rather than replaced.
            if (other.globalData_ != null)
            {
                if (globalData_ == null)
                {
                    globalData_ = new RGlobalData();
                }

                GlobalData.MergeFrom(other.GlobalData);
            }

            // Repeated fields append, so merging two replays concatenates their record lists.
            frameRecords_.Add(other.frameRecords_);
            idRecords_.Add(other.idRecords_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 8:
                        ReplayId = input.ReadInt32();
                        break;
                    case 16:
                        Version = input.ReadInt32();
                        break;
                    case 82:
                        // A second global data field in the input is merged into the first rather
                        // than replacing it.
                        if (globalData_ == null)
                        {
                            globalData_ = new RGlobalData();
                        }

                        // ReadMessage reads the length prefix and parses only that many bytes into
                        // globalData_.
                        input.ReadMessage(globalData_);
                        break;
                    case 90:
                        // Each tag 90 entry adds one frame record, parsed with RFrameRecord.Parser
                        // through the codec.
                        frameRecords_.AddEntriesFrom(input, _repeated_frameRecords_codec);
                        break;
                    case 98:
                        // Ids are not checked for duplicates here; a repeated id throws only
                        // later, in ReplayManager.Deserialize.
                        idRecords_.AddEntriesFrom(input, _repeated_idRecords_codec);
                        break;
                }
            }
        }
    }
}
