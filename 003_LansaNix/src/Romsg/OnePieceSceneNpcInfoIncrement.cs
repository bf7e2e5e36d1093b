using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class OnePieceSceneNpcInfoIncrement : IMessage<OnePieceSceneNpcInfoIncrement>, IBufferMessage
    {
        private static readonly MessageParser<OnePieceSceneNpcInfoIncrement> _parser = new MessageParser<OnePieceSceneNpcInfoIncrement>(() => new OnePieceSceneNpcInfoIncrement());
        private UnknownFieldSet _unknownFields;
        private int _hasBits0;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<OnePieceSceneNpcInfoIncrement> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MGActivityIncrementReflection.Descriptor.MessageTypes[27]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OnePieceSceneNpcInfoIncrement()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OnePieceSceneNpcInfoIncrement(OnePieceSceneNpcInfoIncrement other) : this()
        {
            _hasBits0 = other._hasBits0;
            npcPointInfo_ = other.npcPointInfo_.Clone();
            sceneGuid_ = other.sceneGuid_;
            sceneEntry_ = other.sceneEntry_;
            sceneLineId_ = other.sceneLineId_;
            sceneNpcRoundCount_ = other.sceneNpcRoundCount_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OnePieceSceneNpcInfoIncrement Clone()
        {
            return new OnePieceSceneNpcInfoIncrement(this);
        }

        /// <summary>Field number for the "npcPointInfo" field.</summary>
        public const int NpcPointInfoFieldNumber = 10;
        private static readonly MapField<long, Types.npcPointInfoFieldIncrement>.Codec _map_npcPointInfo_codec
            = new MapField<long, Types.npcPointInfoFieldIncrement>.Codec(FieldCodec.ForInt64(8, 0L), FieldCodec.ForMessage(18, Types.npcPointInfoFieldIncrement.Parser), 82);
        private readonly MapField<long, Types.npcPointInfoFieldIncrement> npcPointInfo_ = new MapField<long, Types.npcPointInfoFieldIncrement>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MapField<long, Types.npcPointInfoFieldIncrement> NpcPointInfo
        {
            get { return npcPointInfo_; }
        }

        /// <summary>Field number for the "sceneGuid" field.</summary>
        public const int SceneGuidFieldNumber = 20;
        private static readonly long SceneGuidDefaultValue = 0L;
        private long sceneGuid_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SceneGuid
        {
            get { if ((_hasBits0 & 1) != 0) { return sceneGuid_; } else { return SceneGuidDefaultValue; } }
            set
            {
                _hasBits0 |= 1;
                sceneGuid_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSceneGuid
        {
            get { return (_hasBits0 & 1) != 0; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSceneGuid()
        {
            _hasBits0 &= ~1;
        }

        /// <summary>Field number for the "sceneEntry" field.</summary>
        public const int SceneEntryFieldNumber = 30;
        private static readonly long SceneEntryDefaultValue = 0L;
        private long sceneEntry_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SceneEntry
        {
            get { if ((_hasBits0 & 2) != 0) { return sceneEntry_; } else { return SceneEntryDefaultValue; } }
            set
            {
                _hasBits0 |= 2;
                sceneEntry_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSceneEntry
        {
            get { return (_hasBits0 & 2) != 0; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSceneEntry()
        {
            _hasBits0 &= ~2;
        }

        /// <summary>Field number for the "sceneLineId" field.</summary>
        public const int SceneLineIdFieldNumber = 40;
        private static readonly long SceneLineIdDefaultValue = 0L;
        private long sceneLineId_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SceneLineId
        {
            get { if ((_hasBits0 & 4) != 0) { return sceneLineId_; } else { return SceneLineIdDefaultValue; } }
            set
            {
                _hasBits0 |= 4;
                sceneLineId_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSceneLineId
        {
            get { return (_hasBits0 & 4) != 0; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSceneLineId()
        {
            _hasBits0 &= ~4;
        }

        /// <summary>Field number for the "sceneNpcRoundCount" field.</summary>
        public const int SceneNpcRoundCountFieldNumber = 50;
        private static readonly long SceneNpcRoundCountDefaultValue = 0L;
        private long sceneNpcRoundCount_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SceneNpcRoundCount
        {
            get { if ((_hasBits0 & 8) != 0) { return sceneNpcRoundCount_; } else { return SceneNpcRoundCountDefaultValue; } }
            set
            {
                _hasBits0 |= 8;
                sceneNpcRoundCount_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasSceneNpcRoundCount
        {
            get { return (_hasBits0 & 8) != 0; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearSceneNpcRoundCount()
        {
            _hasBits0 &= ~8;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as OnePieceSceneNpcInfoIncrement);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(OnePieceSceneNpcInfoIncrement other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!NpcPointInfo.Equals(other.NpcPointInfo)) return false;
            if (SceneGuid != other.SceneGuid) return false;
            if (SceneEntry != other.SceneEntry) return false;
            if (SceneLineId != other.SceneLineId) return false;
            if (SceneNpcRoundCount != other.SceneNpcRoundCount) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= NpcPointInfo.GetHashCode();
            if (HasSceneGuid) hash ^= SceneGuid.GetHashCode();
            if (HasSceneEntry) hash ^= SceneEntry.GetHashCode();
            if (HasSceneLineId) hash ^= SceneLineId.GetHashCode();
            if (HasSceneNpcRoundCount) hash ^= SceneNpcRoundCount.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            npcPointInfo_.WriteTo(ref output, _map_npcPointInfo_codec);
            if (HasSceneGuid)
            {
                output.WriteRawTag(160, 1);
                output.WriteInt64(SceneGuid);
            }
            if (HasSceneEntry)
            {
                output.WriteRawTag(240, 1);
                output.WriteInt64(SceneEntry);
            }
            if (HasSceneLineId)
            {
                output.WriteRawTag(192, 2);
                output.WriteInt64(SceneLineId);
            }
            if (HasSceneNpcRoundCount)
            {
                output.WriteRawTag(144, 3);
                output.WriteInt64(SceneNpcRoundCount);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            size += npcPointInfo_.CalculateSize(_map_npcPointInfo_codec);
            if (HasSceneGuid)
            {
                size += 2 + CodedOutputStream.ComputeInt64Size(SceneGuid);
            }
            if (HasSceneEntry)
            {
                size += 2 + CodedOutputStream.ComputeInt64Size(SceneEntry);
            }
            if (HasSceneLineId)
            {
                size += 2 + CodedOutputStream.ComputeInt64Size(SceneLineId);
            }
            if (HasSceneNpcRoundCount)
            {
                size += 2 + CodedOutputStream.ComputeInt64Size(SceneNpcRoundCount);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(OnePieceSceneNpcInfoIncrement other)
        {
            if (other == null)
            {
                return;
            }
            npcPointInfo_.MergeFrom(other.npcPointInfo_);
            if (other.HasSceneGuid)
            {
                SceneGuid = other.SceneGuid;
            }
            if (other.HasSceneEntry)
            {
                SceneEntry = other.SceneEntry;
            }
            if (other.HasSceneLineId)
            {
                SceneLineId = other.SceneLineId;
            }
            if (other.HasSceneNpcRoundCount)
            {
                SceneNpcRoundCount = other.SceneNpcRoundCount;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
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
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 82:
                        npcPointInfo_.AddEntriesFrom(ref input, _map_npcPointInfo_codec);
                        break;
                    case 160:
                        SceneGuid = input.ReadInt64();
                        break;
                    case 240:
                        SceneEntry = input.ReadInt64();
                        break;
                    case 320:
                        SceneLineId = input.ReadInt64();
                        break;
                    case 400:
                        SceneNpcRoundCount = input.ReadInt64();
                        break;
                }
            }
        }

        /// <summary>Container for nested types declared in the OnePieceSceneNpcInfoIncrement message type.</summary>
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static class Types
        {
            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class npcPointInfoFieldIncrement : IMessage<npcPointInfoFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<npcPointInfoFieldIncrement> _parser = new MessageParser<npcPointInfoFieldIncrement>(() => new npcPointInfoFieldIncrement());
                private UnknownFieldSet _unknownFields;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageParser<npcPointInfoFieldIncrement> Parser { get { return _parser; } }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get { return OnePieceSceneNpcInfoIncrement.Descriptor.NestedTypes[0]; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public npcPointInfoFieldIncrement()
                {
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public npcPointInfoFieldIncrement(npcPointInfoFieldIncrement other) : this()
                {
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            All = other.All;
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc;
                            break;
                        case ValueOneofCase.Del:
                            Del = other.Del;
                            break;
                    }

                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public npcPointInfoFieldIncrement Clone()
                {
                    return new npcPointInfoFieldIncrement(this);
                }

                /// <summary>Field number for the "all" field.</summary>
                public const int AllFieldNumber = 1;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public long All
                {
                    get { return HasAll ? (long)value_ : 0L; }
                    set
                    {
                        value_ = value;
                        valueCase_ = ValueOneofCase.All;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasAll
                {
                    get { return valueCase_ == ValueOneofCase.All; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearAll()
                {
                    if (HasAll)
                    {
                        ClearValue();
                    }
                }

                /// <summary>Field number for the "inc" field.</summary>
                public const int IncFieldNumber = 2;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public long Inc
                {
                    get { return HasInc ? (long)value_ : 0L; }
                    set
                    {
                        value_ = value;
                        valueCase_ = ValueOneofCase.Inc;
                    }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasInc
                {
                    get { return valueCase_ == ValueOneofCase.Inc; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearInc()
                {
                    if (HasInc)
                    {
                        ClearValue();
                    }
                }

                /// <summary>Field number for the "del" field.</summary>
                public const int DelFieldNumber = 3;

                [DebuggerNonUserCode]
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

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool HasDel
                {
                    get { return valueCase_ == ValueOneofCase.Del; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearDel()
                {
                    if (HasDel)
                    {
                        ClearValue();
                    }
                }

                private object value_;

                /// <summary>Enum of possible cases for the "value" oneof.</summary>
                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                    Del = 3,
                }

                private ValueOneofCase valueCase_ = ValueOneofCase.None;

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as npcPointInfoFieldIncrement);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public bool Equals(npcPointInfoFieldIncrement other)
                {
                    if (ReferenceEquals(other, null))
                    {
                        return false;
                    }
                    if (ReferenceEquals(other, this))
                    {
                        return true;
                    }
                    if (All != other.All) return false;
                    if (Inc != other.Inc) return false;
                    if (Del != other.Del) return false;
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (HasAll) hash ^= All.GetHashCode();
                    if (HasInc) hash ^= Inc.GetHashCode();
                    if (HasDel) hash ^= Del.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                    {
                        hash ^= _unknownFields.GetHashCode();
                    }
                    return hash;
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (HasAll)
                    {
                        output.WriteRawTag(8);
                        output.WriteInt64(All);
                    }
                    if (HasInc)
                    {
                        output.WriteRawTag(16);
                        output.WriteInt64(Inc);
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

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (HasAll)
                    {
                        size += 1 + CodedOutputStream.ComputeInt64Size(All);
                    }
                    if (HasInc)
                    {
                        size += 1 + CodedOutputStream.ComputeInt64Size(Inc);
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

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(npcPointInfoFieldIncrement other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            All = other.All;
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc;
                            break;
                        case ValueOneofCase.Del:
                            Del = other.Del;
                            break;
                    }

                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                [DebuggerNonUserCode]
                [GeneratedCode("protoc", null)]
                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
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
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 8:
                                All = input.ReadInt64();
                                break;
                            case 16:
                                Inc = input.ReadInt64();
                                break;
                            case 24:
                                Del = input.ReadBool();
                                break;
                        }
                    }
                }
            }
        }
    }
}
