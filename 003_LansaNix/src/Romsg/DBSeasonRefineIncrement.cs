using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBSeasonRefineIncrement : IMessage<DBSeasonRefineIncrement>, IMessage,
    System.IEquatable<DBSeasonRefineIncrement>, IDeepCloneable<DBSeasonRefineIncrement>, IBufferMessage
{
    private UnknownFieldSet _unknownFields;

    [GeneratedCode("protoc", null)]
    public static MessageParser<DBSeasonRefineIncrement> Parser => _parser;

    [GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor =>
        MGDBIncrementReflection.Descriptor.MessageTypes[16];

    [GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor => Descriptor;

    [GeneratedCode("protoc", null)]
    public DBSeasonRefineIncrement()
    {
    }

    [GeneratedCode("protoc", null)]
    public DBSeasonRefineIncrement(DBSeasonRefineIncrement other) : this()
    {
        version_ = other.version_;
        syncAllMark_ = other.syncAllMark_;
        equipParts_ = other.equipParts_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [GeneratedCode("protoc", null)]
    public DBSeasonRefineIncrement Clone()
    {
        return new DBSeasonRefineIncrement(this);
    }

    public const int VersionFieldNumber = 1;
    private long version_;

    [GeneratedCode("protoc", null)]
    public long Version
    {
        get { return version_; }
        set { version_ = value; }
    }

    public const int SyncAllMarkFieldNumber = 2;
    private bool syncAllMark_;

    [GeneratedCode("protoc", null)]
    public bool SyncAllMark
    {
        get { return syncAllMark_; }
        set { syncAllMark_ = value; }
    }

    public const int EquipPartsFieldNumber = 10;
    private readonly MapField<int, Types.equipPartsFieldIncrement> equipParts_ = new();

    [GeneratedCode("protoc", null)]
    public MapField<int, Types.equipPartsFieldIncrement> EquipParts
    {
        get { return equipParts_; }
    }

    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as DBSeasonRefineIncrement);
    }

    [GeneratedCode("protoc", null)]
    public bool Equals(DBSeasonRefineIncrement other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (Version != other.Version)
        {
            return false;
        }

        if (SyncAllMark != other.SyncAllMark)
        {
            return false;
        }

        if (!EquipParts.Equals(other.EquipParts))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var hash = 1;
        if (Version != 0L)
        {
            hash ^= Version.GetHashCode();
        }

        if (SyncAllMark != false)
        {
            hash ^= SyncAllMark.GetHashCode();
        }

        hash ^= EquipParts.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Version != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(Version);
        }

        if (SyncAllMark != false)
        {
            output.WriteRawTag(16);
            output.WriteBool(SyncAllMark);
        }

        equipParts_.WriteTo(ref output, _map_equipParts_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var size = 0;
        if (Version != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(Version);
        }

        if (SyncAllMark != false)
        {
            size += 1 + 1;
        }

        size += equipParts_.CalculateSize(_map_equipParts_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBSeasonRefineIncrement other)
    {
        if (other == null)
        {
            return;
        }

        if (other.Version != 0L)
        {
            Version = other.Version;
        }

        if (other.SyncAllMark != false)
        {
            SyncAllMark = other.SyncAllMark;
        }

        equipParts_.MergeFrom(other.equipParts_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                default:
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                }
                case 8:
                {
                    Version = input.ReadInt64();
                    break;
                }
                case 16:
                {
                    SyncAllMark = input.ReadBool();
                    break;
                }
                case 82:
                {
                    equipParts_.AddEntriesFrom(ref input, _map_equipParts_codec);
                    break;
                }
            }
        }
    }

    private static readonly MessageParser<DBSeasonRefineIncrement> _parser =
        new MessageParser<DBSeasonRefineIncrement>(() => new DBSeasonRefineIncrement());

    private static readonly MapField<int, Types.equipPartsFieldIncrement>.Codec _map_equipParts_codec =
        new MapField<int, Types.equipPartsFieldIncrement>.Codec(
            FieldCodec.ForInt32(8, 0),
            FieldCodec.ForMessage(18, Types.equipPartsFieldIncrement.Parser), 82);

    [GeneratedCode("protoc", null)]
    public static class Types
    {
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class equipPartsFieldIncrement : IMessage<equipPartsFieldIncrement>, IMessage,
            System.IEquatable<equipPartsFieldIncrement>, IDeepCloneable<equipPartsFieldIncrement>, IBufferMessage
        {
            private UnknownFieldSet _unknownFields;

            [GeneratedCode("protoc", null)]
            public static MessageParser<Types.equipPartsFieldIncrement> Parser => _parser;

            [GeneratedCode("protoc", null)]
            public static Google.Protobuf.Reflection.MessageDescriptor Descriptor =>
                Romsg.DBSeasonRefineIncrement.Descriptor.NestedTypes[0];

            [GeneratedCode("protoc", null)]
            Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor => Descriptor;

            [GeneratedCode("protoc", null)]
            public equipPartsFieldIncrement()
            {
            }

            [GeneratedCode("protoc", null)]
            public equipPartsFieldIncrement(Types.equipPartsFieldIncrement other) : this()
            {
                switch (other.ValueCase)
                {
                    case ValueOneofCase.All:
                        All = other.All.Clone();
                        break;
                    case ValueOneofCase.Inc:
                        Inc = other.Inc.Clone();
                        break;
                    case ValueOneofCase.Del:
                        Del = other.Del;
                        break;
                }

                _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
            }

            [GeneratedCode("protoc", null)]
            public Types.equipPartsFieldIncrement Clone()
            {
                return new Types.equipPartsFieldIncrement(this);
            }

            public const int AllFieldNumber = 1;

            [GeneratedCode("protoc", null)]
            public DBSeasonRefineEquipPart All
            {
                get { return valueCase_ == ValueOneofCase.All ? (DBSeasonRefineEquipPart)value_ : null; }
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                }
            }

            public const int IncFieldNumber = 2;

            [GeneratedCode("protoc", null)]
            public DBSeasonRefineEquipPartIncrement Inc
            {
                get { return valueCase_ == ValueOneofCase.Inc ? (DBSeasonRefineEquipPartIncrement)value_ : null; }
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                }
            }

            public const int DelFieldNumber = 3;

            [GeneratedCode("protoc", null)]
            public bool Del
            {
                get { return HasDel ? (bool)value_ : false; }
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [GeneratedCode("protoc", null)]
            public bool HasDel
            {
                get { return valueCase_ == ValueOneofCase.Del; }
            }

            [GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel)
                {
                    ClearValue();
                }
            }

            private object value_;
            private ValueOneofCase valueCase_;

            [GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase
            {
                get { return valueCase_; }
            }

            [GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
                return Equals(other as Types.equipPartsFieldIncrement);
            }

            [GeneratedCode("protoc", null)]
            public bool Equals(Types.equipPartsFieldIncrement other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(other, this))
                {
                    return true;
                }

                if (!Equals(All, other.All))
                {
                    return false;
                }

                if (!Equals(Inc, other.Inc))
                {
                    return false;
                }

                if (Del != other.Del)
                {
                    return false;
                }

                if (ValueCase != other.ValueCase)
                {
                    return false;
                }

                return Equals(_unknownFields, other._unknownFields);
            }

            [GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                var hash = 1;
                if (valueCase_ == ValueOneofCase.All)
                {
                    hash ^= All.GetHashCode();
                }

                if (valueCase_ == ValueOneofCase.Inc)
                {
                    hash ^= Inc.GetHashCode();
                }

                if (HasDel)
                {
                    hash ^= Del.GetHashCode();
                }

                hash ^= (int)valueCase_;
                if (_unknownFields != null)
                {
                    hash ^= _unknownFields.GetHashCode();
                }

                return hash;
            }

            [GeneratedCode("protoc", null)]
            public override string ToString()
            {
                return JsonFormatter.ToDiagnosticString(this);
            }

            [GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output)
            {
                output.WriteRawMessage(this);
            }

            [GeneratedCode("protoc", null)]
            void Google.Protobuf.IBufferMessage.InternalWriteTo(ref WriteContext output)
            {
                if (valueCase_ == ValueOneofCase.All)
                {
                    output.WriteRawTag(10);
                    output.WriteMessage(All);
                }

                if (valueCase_ == ValueOneofCase.Inc)
                {
                    output.WriteRawTag(18);
                    output.WriteMessage(Inc);
                }

                if (HasDel)
                {
                    output.WriteRawTag(24);
                    output.WriteBool(Del);
                }

                if (_unknownFields != null)
                {
                    _unknownFields.WriteTo(ref output);
                }
            }

            [GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                var size = 0;
                if (valueCase_ == ValueOneofCase.All)
                {
                    size += 1 + CodedOutputStream.ComputeMessageSize(All);
                }

                if (valueCase_ == ValueOneofCase.Inc)
                {
                    size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                }

                if (HasDel)
                {
                    size += 1 + 1;
                }

                if (_unknownFields != null)
                {
                    size += _unknownFields.CalculateSize();
                }

                return size;
            }

            [GeneratedCode("protoc", null)]
            public void MergeFrom(Types.equipPartsFieldIncrement other)
            {
                if (other == null)
                {
                    return;
                }

                switch (other.ValueCase)
                {
                    case ValueOneofCase.All:
                        if (All == null)
                        {
                            All = new DBSeasonRefineEquipPart();
                        }

                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        if (Inc == null)
                        {
                            Inc = new DBSeasonRefineEquipPartIncrement();
                        }

                        Inc.MergeFrom(other.Inc);
                        break;
                    case ValueOneofCase.Del:
                        Del = other.Del;
                        break;
                }

                _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input)
            {
                input.ReadRawMessage(this);
            }

            [GeneratedCode("protoc", null)]
            void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4)
                    {
                        return;
                    }

                    switch (tag)
                    {
                        default:
                        {
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        }
                        case 10:
                        {
                            global::Romsg.DBSeasonRefineEquipPart subBuilder = new global::Romsg.DBSeasonRefineEquipPart();
                            if (valueCase_ == ValueOneofCase.All)
                            {
                                subBuilder.MergeFrom(All);
                            }

                            input.ReadMessage(subBuilder);
                            All = subBuilder;
                            break;
                        }
                        case 18:
                        {
                            global::Romsg.DBSeasonRefineEquipPartIncrement subBuilder =
                                new global::Romsg.DBSeasonRefineEquipPartIncrement();
                            if (valueCase_ == ValueOneofCase.Inc)
                            {
                                subBuilder.MergeFrom(Inc);
                            }

                            input.ReadMessage(subBuilder);
                            Inc = subBuilder;
                            break;
                        }
                        case 24:
                        {
                            Del = input.ReadBool();
                            break;
                        }
                    }
                }
            }

            private static readonly MessageParser<equipPartsFieldIncrement> _parser =
                new MessageParser<equipPartsFieldIncrement>(() => new equipPartsFieldIncrement());

            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }
        }
    }
}
