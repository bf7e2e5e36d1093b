/*
 * A protobuf message that pairs a map from int64 keys to small nested entries with an optional
 * int64 Sum; each nested entry holds at most one of two int64 values or a bool, kept in a oneof.
 * Serialization runs WriteTo into WriteRawMessage, which calls InternalWriteTo, and parsing runs
 * MergeFrom(CodedInputStream) into ReadRawMessage, which calls InternalMergeFrom to dispatch on
 * each wire tag. CalculateSize has to produce exactly the byte count InternalWriteTo emits.
 * Presence is tracked by bit 0 of _hasBits0 for Sum and by valueCase_ in the nested type. Tags
 * neither type recognises are kept in _unknownFields and written back out, so they survive a
 * parse-and-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Holds the map in collectCount_ (field 10) and the optional Sum (field 20); copies, merges,
/// equality and hashing all cover both fields plus any unknown fields.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class DBWorldExplorationNpcCollectCountIncrement : pb::IMessage<DBWorldExplorationNpcCollectCountIncrement>, pb::IBufferMessage
{
    /// <summary>
    /// Shared, stateless parser whose factory creates an empty instance that parsing then fills
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DBWorldExplorationNpcCollectCountIncrement> _parser =
        new pb::MessageParser<DBWorldExplorationNpcCollectCountIncrement>(() => new DBWorldExplorationNpcCollectCountIncrement());

    /// <summary>
    /// Stays null until an unrecognised tag is parsed or merged in; every use checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 0 (value 1) records whether Sum was explicitly set, so a Sum set to 0 still counts as
    /// present and is serialized.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBWorldExplorationNpcCollectCountIncrement> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => MGNewActivityIncrementReflection.Descriptor.MessageTypes[8];

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationNpcCollectCountIncrement()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationNpcCollectCountIncrement(DBWorldExplorationNpcCollectCountIncrement other) : this()
    {
        // Copying the presence bits together with sum_ keeps HasSum on the copy the same as on the
        // source.
        _hasBits0 = other._hasBits0;
        // The map is cloned rather than shared, so adding or removing keys on the copy leaves the
        // source map unchanged.
        collectCount_ = other.collectCount_.Clone();
        sum_ = other.sum_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationNpcCollectCountIncrement Clone()
    {
        return new DBWorldExplorationNpcCollectCountIncrement(this);
    }

    /// <summary>Field number for the "collectCount" field.</summary>
    public const int CollectCountFieldNumber = 10;

    /// <summary>
    /// Each map entry travels as its own embedded message under outer tag 82, which is field 10
    /// with wire type 2. Inside it, the key uses tag 8 (field 1, varint) and the value uses tag 18
    /// (field 2, length-delimited). For example, key 7 with Inc 5 encodes as 82, 6, 8, 7, 18, 2,
    /// 16, 5, which is 8 bytes.
    /// </summary>
    private static readonly pbc::MapField<long, Types.collectCountFieldIncrement>.Codec _map_collectCount_codec =
        new pbc::MapField<long, Types.collectCountFieldIncrement>.Codec(
            pb::FieldCodec.ForInt64(8, 0L),
            pb::FieldCodec.ForMessage(18, Types.collectCountFieldIncrement.Parser),
            82);

    /// <summary>
    /// Readonly and never null. Callers change the contents through CollectCount, but the map
    /// instance itself cannot be replaced.
    /// </summary>
    private readonly pbc::MapField<long, Types.collectCountFieldIncrement> collectCount_ =
        new pbc::MapField<long, Types.collectCountFieldIncrement>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, Types.collectCountFieldIncrement> CollectCount => collectCount_;

    /// <summary>Field number for the "sum" field.</summary>
    public const int SumFieldNumber = 20;

    private static readonly long SumDefaultValue = 0L;

    private long sum_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Sum
    {
        get
        {
            // When bit 0 is clear, the getter returns SumDefaultValue (0) no matter what sum_
            // still holds, for instance after ClearSum.
            if ((_hasBits0 & 1) != 0)
            {
                return sum_;
            }
            return SumDefaultValue;
        }
        set
        {
            // Any assignment marks the field present, including an assignment of 0.
            _hasBits0 |= 1;
            sum_ = value;
        }
    }

    /// <summary>Gets whether the "sum" field is set.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSum => (_hasBits0 & 1) != 0;

    /// <summary>Clears the value of the "sum" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSum()
    {
        // Only the presence bit is cleared; sum_ keeps its old value, which stays hidden until Sum
        // is set again.
        _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as DBWorldExplorationNpcCollectCountIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBWorldExplorationNpcCollectCountIncrement other)
    {
        // A null argument is never equal; a reference to the same object is equal without
        // comparing any fields.
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // The map comparison works on its entries, not on the map instance.
        if (!CollectCount.Equals(other.CollectCount)) return false;
        // The comparison goes through the getters, so an unset Sum and a Sum explicitly set to 0
        // compare equal. GetHashCode stays consistent with this because 0L hashes to 0, and XOR
        // with 0 leaves the hash unchanged.
        if (Sum != other.Sum) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Starts from 1 and XORs in each part; Sum is only mixed in when present, which matches
        // the getter-based Equals.
        hash ^= CollectCount.GetHashCode();
        if (HasSum) hash ^= Sum.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        // WriteRawMessage calls InternalWriteTo through IBufferMessage, so every write path ends
        // in the method below.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // The map is written first, then Sum, then unknown fields; CalculateSize adds the same
        // parts.
        collectCount_.WriteTo(ref output, _map_collectCount_codec);
        if (HasSum)
        {
            // Tag 160 is field 20 with wire type 0. As a varint it needs two bytes, 160 (low 7
            // bits 32 plus the continuation bit) and then 1, which is why CalculateSize counts 2
            // for it.
            output.WriteRawTag(160, 1);
            // A negative Sum is written as a 10-byte varint.
            output.WriteInt64(Sum);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // Must add exactly what InternalWriteTo writes, because callers use this value to size
        // buffers and length prefixes.
        size += collectCount_.CalculateSize(_map_collectCount_codec);
        if (HasSum)
        {
            // Two tag bytes plus the varint length. Sum = 300 gives 2 + 2 = 4 bytes, and Sum = -1
            // gives 2 + 10 = 12.
            size += 2 + pb::CodedOutputStream.ComputeInt64Size(Sum);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBWorldExplorationNpcCollectCountIncrement other)
    {
        // A null source is ignored, so merging null leaves this instance unchanged.
        if (other == null)
        {
            return;
        }
        // Keys from other are added to this map; for a key present in both, the entry from other
        // replaces the one already here.
        collectCount_.MergeFrom(other.collectCount_);
        // Sum is copied only when other marks it present, so an unset Sum in other never
        // overwrites a value set here.
        if (other.HasSum)
        {
            Sum = other.Sum;
        }
        // Unknown fields from both sides are combined rather than replaced.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        // ReadRawMessage calls InternalMergeFrom, so fields already set here are overwritten or
        // extended, never reset first.
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here hands control back to the
            // caller that started the group.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Any tag not listed below is kept as an unknown field, so it is written back
                    // out unchanged.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 82:
                    // Each tag-82 occurrence carries one map entry. When a key repeats in the
                    // input, the later entry wins.
                    collectCount_.AddEntriesFrom(ref input, _map_collectCount_codec);
                    break;
                case 160:
                    // Tag 160 is the two-byte varint tag for field 20. Reading it goes through the
                    // setter, so Sum is marked present even when the value read is 0.
                    Sum = input.ReadInt64();
                    break;
            }
        }
    }

    /// <summary>Container for nested types declared in the DBWorldExplorationNpcCollectCountIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types
    {
        /// <summary>
        /// Holds at most one of All (field 1), Inc (field 2) or Del (field 3). Setting any of them
        /// replaces whichever one was set before, because all three share value_.
        /// </summary>
        [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
        public sealed class collectCountFieldIncrement : pb::IMessage<collectCountFieldIncrement>, pb::IBufferMessage
        {
            private static readonly pb::MessageParser<collectCountFieldIncrement> _parser =
                new pb::MessageParser<collectCountFieldIncrement>(() => new collectCountFieldIncrement());

            /// <summary>
            /// Null until an unrecognised tag is parsed or merged in.
            /// </summary>
            private pb::UnknownFieldSet _unknownFields;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<collectCountFieldIncrement> Parser => _parser;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor => DBWorldExplorationNpcCollectCountIncrement.Descriptor.NestedTypes[0];

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public collectCountFieldIncrement()
            {
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public collectCountFieldIncrement(collectCountFieldIncrement other) : this()
            {
                // Only the active case is copied; if other has no case set, this copy keeps
                // ValueOneofCase.None.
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
                // Unknown fields are cloned, so the copy does not share that set with the source.
                _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public collectCountFieldIncrement Clone()
            {
                return new collectCountFieldIncrement(this);
            }

            /// <summary>Field number for the "all" field.</summary>
            public const int AllFieldNumber = 1;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public long All
            {
                // value_ is cast to long only when All is the active case; otherwise the getter
                // returns 0, so reading All never throws even when Del holds a bool.
                get { return HasAll ? (long)value_ : 0L; }
                set
                {
                    // Storing the new value and then switching valueCase_ discards any previous
                    // Inc or Del.
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            /// <summary>Gets whether the "all" field is set.</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasAll => valueCase_ == ValueOneofCase.All;

            /// <summary>Clears the value of the oneof if it's currently set to "all".</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                // Does nothing unless All is the active case, so calling ClearAll cannot wipe out
                // an Inc or Del value.
                if (HasAll)
                {
                    ClearValue();
                }
            }

            /// <summary>Field number for the "inc" field.</summary>
            public const int IncFieldNumber = 2;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public long Inc
            {
                // Works like All: the getter returns 0 unless Inc is the active case.
                get { return HasInc ? (long)value_ : 0L; }
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            /// <summary>Gets whether the "inc" field is set.</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasInc => valueCase_ == ValueOneofCase.Inc;

            /// <summary>Clears the value of the oneof if it's currently set to "inc".</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                if (HasInc)
                {
                    ClearValue();
                }
            }

            /// <summary>Field number for the "del" field.</summary>
            public const int DelFieldNumber = 3;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Del
            {
                // The getter returns false unless Del is active. Del = false is still a set case
                // and is still serialized.
                get { return HasDel ? (bool)value_ : false; }
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            /// <summary>Gets whether the "del" field is set.</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            /// <summary>Clears the value of the oneof if it's currently set to "del".</summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel)
                {
                    ClearValue();
                }
            }

            /// <summary>
            /// Boxed storage shared by all three cases; valueCase_ tells which type it holds.
            /// </summary>
            private object value_;

            /// <summary>Enum of possible cases for the "value" oneof.</summary>
            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            /// <summary>
            /// None means no case is set, and then all three getters return their defaults.
            /// </summary>
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                // Resets both the case and the boxed value, leaving the message in the same state
                // as a new one.
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
                return Equals(other as collectCountFieldIncrement);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(collectCountFieldIncrement other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }
                if (ReferenceEquals(other, this))
                {
                    return true;
                }
                // The getters return defaults for inactive cases, so these three checks alone
                // cannot tell an unset value from All = 0. The ValueCase check below separates
                // those two.
                if (All != other.All) return false;
                if (Inc != other.Inc) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                // Only the active case's value is mixed in, followed by the case number. So All =
                // 5 and Inc = 5 hash differently: 1 ^ 5 ^ 1 versus 1 ^ 5 ^ 2.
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

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override string ToString()
            {
                return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output)
            {
                // WriteRawMessage calls InternalWriteTo below.
                output.WriteRawMessage(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
            {
                // At most one of these three blocks runs, because only one case can be active.
                if (HasAll)
                {
                    // Tag 8 is field 1 with wire type 0 (varint).
                    output.WriteRawTag(8);
                    output.WriteInt64(All);
                }
                if (HasInc)
                {
                    // Tag 16 is field 2 with wire type 0. For example, Inc = 5 writes the bytes 16
                    // and 5.
                    output.WriteRawTag(16);
                    output.WriteInt64(Inc);
                }
                if (HasDel)
                {
                    // Tag 24 is field 3 with wire type 0; the bool is written as a single varint
                    // byte.
                    output.WriteRawTag(24);
                    output.WriteBool(Del);
                }
                if (_unknownFields != null)
                {
                    _unknownFields.WriteTo(ref output);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                // Each case adds one tag byte plus its varint length; All = 300 adds 1 + 2 = 3
                // bytes.
                if (HasAll)
                {
                    size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
                }
                if (HasInc)
                {
                    size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
                }
                if (HasDel)
                {
                    // One byte for tag 24 plus one byte for the bool value.
                    size += 1 + 1;
                }
                if (_unknownFields != null)
                {
                    size += _unknownFields.CalculateSize();
                }
                return size;
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(collectCountFieldIncrement other)
            {
                if (other == null)
                {
                    return;
                }
                // The active case in other replaces whatever case this instance held. If other has
                // no case set, this instance keeps its current value.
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
                // Unknown fields from both sides are combined.
                _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input)
            {
                input.ReadRawMessage(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
            {
                uint tag;
                // Reads tags until ReadTag returns 0 at the end of input or an end-group tag
                // appears.
                while ((tag = input.ReadTag()) != 0)
                {
                    // Wire type 4 is an end-group marker, which ends this message's parse.
                    if ((tag & 7) == 4)
                    {
                        return;
                    }
                    switch (tag)
                    {
                        default:
                            // Unrecognised tags are kept so they are re-emitted on write.
                            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        // If several cases appear in the input, each setter replaces the previous
                        // one, so the last one read stays active.
                        case 8:
                            All = input.ReadInt64();
                            break;
                        case 16:
                            Inc = input.ReadInt64();
                            break;
                        case 24:
                            // Tag 24 holds field 3; reading it makes Del the active case, even
                            // when the value read is false.
                            Del = input.ReadBool();
                            break;
                    }
                }
            }
        }
    }
}
