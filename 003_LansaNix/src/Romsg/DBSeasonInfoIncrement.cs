using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DBSeasonInfoIncrement : IMessage<DBSeasonInfoIncrement>, System.IEquatable<DBSeasonInfoIncrement>, IDeepCloneable<DBSeasonInfoIncrement>, IBufferMessage
    {
        private static readonly MessageParser<DBSeasonInfoIncrement> _parser = new MessageParser<DBSeasonInfoIncrement>(() => new DBSeasonInfoIncrement());
        private UnknownFieldSet _unknownFields;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<DBSeasonInfoIncrement> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MGDBIncrementReflection.Descriptor.MessageTypes[15]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBSeasonInfoIncrement()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBSeasonInfoIncrement(DBSeasonInfoIncrement other) : this()
        {
            version_ = other.version_;
            syncAllMark_ = other.syncAllMark_;
            current_ = other.current_ != null ? other.current_.Clone() : null;
            history_ = other.history_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBSeasonInfoIncrement Clone()
        {
            return new DBSeasonInfoIncrement(this);
        }

        public const int VersionFieldNumber = 1;
        private long version_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Version
        {
            get { return version_; }
            set { version_ = value; }
        }

        public const int SyncAllMarkFieldNumber = 2;
        private bool syncAllMark_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SyncAllMark
        {
            get { return syncAllMark_; }
            set { syncAllMark_ = value; }
        }

        public const int CurrentFieldNumber = 10;
        private DBSeasonInfoIncrement.Types.currentFieldIncrement current_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBSeasonInfoIncrement.Types.currentFieldIncrement Current
        {
            get { return current_; }
            set { current_ = value; }
        }

        public const int HistoryFieldNumber = 30;
        private static readonly MapField<int, DBSeasonInfoIncrement.Types.historyFieldIncrement>.Codec _map_history_codec
            = new MapField<int, DBSeasonInfoIncrement.Types.historyFieldIncrement>.Codec(FieldCodec.ForInt32(8, 0), FieldCodec.ForMessage(18, DBSeasonInfoIncrement.Types.historyFieldIncrement.Parser), 242);
        private readonly MapField<int, DBSeasonInfoIncrement.Types.historyFieldIncrement> history_ = new MapField<int, DBSeasonInfoIncrement.Types.historyFieldIncrement>();
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MapField<int, DBSeasonInfoIncrement.Types.historyFieldIncrement> History
        {
            get { return history_; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DBSeasonInfoIncrement);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DBSeasonInfoIncrement other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Version != other.Version) return false;
            if (SyncAllMark != other.SyncAllMark) return false;
            if (!object.Equals(Current, other.Current)) return false;
            if (!History.Equals(other.History)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Version != 0L) hash ^= Version.GetHashCode();
            if (SyncAllMark != false) hash ^= SyncAllMark.GetHashCode();
            if (current_ != null) hash ^= Current.GetHashCode();
            hash ^= History.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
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
            if (current_ != null)
            {
                output.WriteRawTag(82);
                output.WriteMessage(Current);
            }
            history_.WriteTo(ref output, _map_history_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Version != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(Version);
            }
            if (SyncAllMark != false)
            {
                size += 1 + 1;
            }
            if (current_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(Current);
            }
            size += history_.CalculateSize(_map_history_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DBSeasonInfoIncrement other)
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
            if (other.current_ != null)
            {
                if (current_ == null)
                {
                    Current = new DBSeasonInfoIncrement.Types.currentFieldIncrement();
                }
                Current.MergeFrom(other.Current);
            }
            history_.MergeFrom(other.history_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
                            if (current_ == null)
                            {
                                Current = new DBSeasonInfoIncrement.Types.currentFieldIncrement();
                            }
                            input.ReadMessage(Current);
                            break;
                        }
                    case 242:
                        {
                            history_.AddEntriesFrom(ref input, _map_history_codec);
                            break;
                        }
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types
        {
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class currentFieldIncrement : IMessage<currentFieldIncrement>, System.IEquatable<currentFieldIncrement>, IDeepCloneable<currentFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<currentFieldIncrement> _parser = new MessageParser<currentFieldIncrement>(() => new currentFieldIncrement());
                private UnknownFieldSet _unknownFields;

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static MessageParser<currentFieldIncrement> Parser { get { return _parser; } }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get { return DBSeasonInfoIncrement.Descriptor.NestedTypes[0]; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public currentFieldIncrement()
                {
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public currentFieldIncrement(currentFieldIncrement other) : this()
                {
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            All = other.All.Clone();
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc.Clone();
                            break;
                    }
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public currentFieldIncrement Clone()
                {
                    return new currentFieldIncrement(this);
                }

                public const int AllFieldNumber = 1;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public SeasonInfo All
                {
                    get { return valueCase_ == ValueOneofCase.All ? (SeasonInfo)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                public const int IncFieldNumber = 2;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public SeasonInfoIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (SeasonInfoIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                private object value_;
                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                }
                private ValueOneofCase valueCase_ = ValueOneofCase.None;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as currentFieldIncrement);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(currentFieldIncrement other)
                {
                    if (ReferenceEquals(other, null))
                    {
                        return false;
                    }
                    if (ReferenceEquals(other, this))
                    {
                        return true;
                    }
                    if (!object.Equals(All, other.All)) return false;
                    if (!object.Equals(Inc, other.Inc)) return false;
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                    {
                        hash ^= _unknownFields.GetHashCode();
                    }
                    return hash;
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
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
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        size += 1 + CodedOutputStream.ComputeMessageSize(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                    }
                    if (_unknownFields != null)
                    {
                        size += _unknownFields.CalculateSize();
                    }
                    return size;
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(currentFieldIncrement other)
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
                                All = new SeasonInfo();
                            }
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            if (Inc == null)
                            {
                                Inc = new SeasonInfoIncrement();
                            }
                            Inc.MergeFrom(other.Inc);
                            break;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
                            case 10:
                                {
                                    SeasonInfo subBuilder = new SeasonInfo();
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
                                    SeasonInfoIncrement subBuilder = new SeasonInfoIncrement();
                                    if (valueCase_ == ValueOneofCase.Inc)
                                    {
                                        subBuilder.MergeFrom(Inc);
                                    }
                                    input.ReadMessage(subBuilder);
                                    Inc = subBuilder;
                                    break;
                                }
                        }
                    }
                }
            }

            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class historyFieldIncrement : IMessage<historyFieldIncrement>, System.IEquatable<historyFieldIncrement>, IDeepCloneable<historyFieldIncrement>, IBufferMessage
            {
                private static readonly MessageParser<historyFieldIncrement> _parser = new MessageParser<historyFieldIncrement>(() => new historyFieldIncrement());
                private UnknownFieldSet _unknownFields;

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static MessageParser<historyFieldIncrement> Parser { get { return _parser; } }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static MessageDescriptor Descriptor
                {
                    get { return DBSeasonInfoIncrement.Descriptor.NestedTypes[1]; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                MessageDescriptor IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public historyFieldIncrement()
                {
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public historyFieldIncrement(historyFieldIncrement other) : this()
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

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public historyFieldIncrement Clone()
                {
                    return new historyFieldIncrement(this);
                }

                public const int AllFieldNumber = 1;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public SeasonInfo All
                {
                    get { return valueCase_ == ValueOneofCase.All ? (SeasonInfo)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                public const int IncFieldNumber = 2;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public SeasonInfoIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (SeasonInfoIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                public const int DelFieldNumber = 3;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Del
                {
                    get { return HasDel ? (bool)value_ : false; }
                    set
                    {
                        value_ = value;
                        valueCase_ = ValueOneofCase.Del;
                    }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool HasDel
                {
                    get { return valueCase_ == ValueOneofCase.Del; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearDel()
                {
                    if (HasDel)
                    {
                        ClearValue();
                    }
                }

                private object value_;
                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                    Del = 3,
                }
                private ValueOneofCase valueCase_ = ValueOneofCase.None;
                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as historyFieldIncrement);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(historyFieldIncrement other)
                {
                    if (ReferenceEquals(other, null))
                    {
                        return false;
                    }
                    if (ReferenceEquals(other, this))
                    {
                        return true;
                    }
                    if (!object.Equals(All, other.All)) return false;
                    if (!object.Equals(Inc, other.Inc)) return false;
                    if (Del != other.Del) return false;
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                    if (HasDel) hash ^= Del.GetHashCode();
                    hash ^= (int)valueCase_;
                    if (_unknownFields != null)
                    {
                        hash ^= _unknownFields.GetHashCode();
                    }
                    return hash;
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void IBufferMessage.InternalWriteTo(ref WriteContext output)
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

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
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

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(historyFieldIncrement other)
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
                                All = new SeasonInfo();
                            }
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            if (Inc == null)
                            {
                                Inc = new SeasonInfoIncrement();
                            }
                            Inc.MergeFrom(other.Inc);
                            break;
                        case ValueOneofCase.Del:
                            Del = other.Del;
                            break;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                [System.Diagnostics.DebuggerNonUserCode]
                [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
                            case 10:
                                {
                                    SeasonInfo subBuilder = new SeasonInfo();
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
                                    SeasonInfoIncrement subBuilder = new SeasonInfoIncrement();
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
            }
        }
    }
}
