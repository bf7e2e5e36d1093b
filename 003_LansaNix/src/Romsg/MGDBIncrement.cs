/*
 * Defines two protocol buffer messages that Google.Protobuf reads and writes through its
 * buffer-based path. Writing goes from WriteTo to WriteRawMessage to InternalWriteTo. Reading goes
 * from MergeFrom(CodedInputStream) to ReadRawMessage to InternalMergeFrom, so wire tags and field
 * order live in those two Internal methods, and CalculateSize must agree with InternalWriteTo byte
 * for byte. Scalar fields track presence in a _hasBits0 bitmask, so an unset field reads as its
 * default but is skipped on the wire. The first message maps int64 keys to a nested message whose
 * oneof holds one of three bool flags or none, and both messages keep unrecognised tags in
 * _unknownFields and write them back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Message with an optional int64 CurScore (field 10) and a ClaimedAward map (field 20) keyed by
/// int64; the map's value type is the nested Types.claimedAwardFieldIncrement, and the message's
/// descriptor is entry 7 of MGDBIncrementReflection's message list.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class AreaConcurAreaInfoIncrement : pb::IMessage<AreaConcurAreaInfoIncrement>, pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory makes an empty instance that parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AreaConcurAreaInfoIncrement> _parser = new pb::MessageParser<AreaConcurAreaInfoIncrement>(() => new AreaConcurAreaInfoIncrement());
    /// <summary>
    /// Holds fields whose tags this type doesn't recognise; it stays null until one is read or
    /// merged in, which is why each use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bitmask in which bit 1 marks CurScore as set; the copy constructor, getter,
    /// HasCurScore and ClearCurScore all read or change this one bit.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AreaConcurAreaInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // Index 7 must match this message's position in the file descriptor, because reflection
        // and JSON formatting go through the descriptor returned here.
        get { return MGDBIncrementReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurAreaInfoIncrement()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurAreaInfoIncrement(AreaConcurAreaInfoIncrement other) : this()
    {
        // Copies the presence bits along with the raw value, so a copy of an unset CurScore stays
        // unset instead of becoming an explicit 0.
        _hasBits0 = other._hasBits0;
        curScore_ = other.curScore_;
        // The copy gets its own map object, so adding or removing entries on one instance leaves
        // the other's set of keys alone.
        claimedAward_ = other.claimedAward_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurAreaInfoIncrement Clone()
    {
        return new AreaConcurAreaInfoIncrement(this);
    }

    /// <summary>
    /// Field 10 is a varint; on the wire its tag is (10 &lt;&lt; 3) | 0 = 80.
    /// </summary>
    public const int CurScoreFieldNumber = 10;
    /// <summary>
    /// Value the getter returns while bit 1 of _hasBits0 is clear.
    /// </summary>
    private static readonly long CurScoreDefaultValue = 0L;
    private long curScore_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CurScore
    {
        // Reading never sets the bit: an unset field returns 0 while HasCurScore stays false.
        get { if ((_hasBits0 & 1) != 0) { return curScore_; } else { return CurScoreDefaultValue; } }
        set
        {
            // Any assignment, even of 0, marks the field present, so it will be written and sized.
            _hasBits0 |= 1;
            curScore_ = value;
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCurScore
    {
        get { return (_hasBits0 & 1) != 0; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCurScore()
    {
        // Clears only the presence bit; curScore_ keeps its old number, but the getter hides it
        // and writing and sizing skip it until it is set again.
        _hasBits0 &= ~1;
    }

    /// <summary>
    /// Map field 20 is length-delimited, so each entry is preceded by the tag (20 &lt;&lt; 3) | 2 =
    /// 162.
    /// </summary>
    public const int ClaimedAwardFieldNumber = 20;
    /// <summary>
    /// Each entry is encoded as a small message. The key is field 1 as a varint, with tag (1
    /// &lt;&lt; 3) | 0 = 8 and default 0. The value is field 2 as a message, with tag (2 &lt;&lt;
    /// 3) | 2 = 18. The final 162 is the tag written before each entry.
    /// </summary>
    private static readonly pbc::MapField<long, Types.claimedAwardFieldIncrement>.Codec _map_claimedAward_codec
        = new pbc::MapField<long, Types.claimedAwardFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, Types.claimedAwardFieldIncrement.Parser), 162);
    /// <summary>
    /// Readonly and never null; callers change entries through ClaimedAward instead of replacing
    /// the map.
    /// </summary>
    private readonly pbc::MapField<long, Types.claimedAwardFieldIncrement> claimedAward_ = new pbc::MapField<long, Types.claimedAwardFieldIncrement>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, Types.claimedAwardFieldIncrement> ClaimedAward
    {
        get { return claimedAward_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as AreaConcurAreaInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AreaConcurAreaInfoIncrement other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Compares through the getters, so an unset CurScore and one explicitly set to 0 are
        // equal; presence itself is not compared.
        if (CurScore != other.CurScore) return false;
        // Map equality compares keys and their values, not insertion order.
        if (!ClaimedAward.Equals(other.ClaimedAward)) return false;
        // Static object.Equals, which copes with either side's unknown set being null.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // An unset CurScore adds nothing, and one set to 0 XORs 0L.GetHashCode(), which is 0, so
        // instances that Equals treats as equal still hash alike.
        if (HasCurScore) hash ^= CurScore.GetHashCode();
        hash ^= ClaimedAward.GetHashCode();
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
        // Hands off to the buffer path, which calls InternalWriteTo below.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (HasCurScore)
        {
            // 80 fits in one varint byte because it is below 128.
            output.WriteRawTag(80);
            output.WriteInt64(CurScore);
        }
        // Writes one tagged entry per map pair; an empty map writes nothing.
        claimedAward_.WriteTo(ref output, _map_claimedAward_codec);
        if (_unknownFields != null)
        {
            // Unknown fields are emitted last, after all known fields.
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (HasCurScore)
        {
            // One tag byte plus the varint length of the value: 300 takes two bytes, giving 3, and
            // any negative value takes ten, giving 11.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurScore);
        }
        // Must use the same codec as InternalWriteTo so the computed size matches the bytes
        // written.
        size += claimedAward_.CalculateSize(_map_claimedAward_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AreaConcurAreaInfoIncrement other)
    {
        // Merging null changes nothing.
        if (other == null)
        {
            return;
        }
        // Only a present CurScore overwrites; an unset one in other leaves this value and its
        // presence alone.
        if (other.HasCurScore)
        {
            CurScore = other.CurScore;
        }
        // Entries from other are added, and a key present in both ends up with other's value.
        claimedAward_.MergeFrom(other.claimedAward_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        // Reads into this instance through InternalMergeFrom, merging with whatever is already set
        // rather than starting fresh.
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
            // Wire type 4 marks the end of a group; returning here lets this message be read as a
            // group's contents.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Unrecognised tags are kept so they survive a later write. This includes a
                    // known field number arriving with a different wire type.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 80:
                    {
                        // If field 10 appears more than once, each read overwrites the last, so
                        // the final value wins.
                        CurScore = input.ReadInt64();
                        break;
                    }
                case 162:
                    {
                        // Each 162 tag carries one entry; entries accumulate, and a repeated key
                        // is overwritten by the later entry.
                        claimedAward_.AddEntriesFrom(ref input, _map_claimedAward_codec);
                        break;
                    }
            }
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types
    {
        /// <summary>
        /// Value type of the ClaimedAward map: a oneof named Value holding at most one of three
        /// bool fields, All (1), Inc (2) or Del (3). value_ holds the boxed bool, and valueCase_
        /// says which field, if any, it belongs to.
        /// </summary>
        [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
        public sealed class claimedAwardFieldIncrement : pb::IMessage<claimedAwardFieldIncrement>, pb::IBufferMessage
        {
            /// <summary>
            /// Used by the map codec to parse each entry's value.
            /// </summary>
            private static readonly pb::MessageParser<claimedAwardFieldIncrement> _parser = new pb::MessageParser<claimedAwardFieldIncrement>(() => new claimedAwardFieldIncrement());
            private pb::UnknownFieldSet _unknownFields;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<claimedAwardFieldIncrement> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor
            {
                // First nested type of the outer message's descriptor.
                get { return AreaConcurAreaInfoIncrement.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor
            {
                get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public claimedAwardFieldIncrement()
            {
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public claimedAwardFieldIncrement(claimedAwardFieldIncrement other) : this()
            {
                // Only the active case is copied; when ValueCase is None nothing is set and the
                // copy stays empty.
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

                _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public claimedAwardFieldIncrement Clone()
            {
                return new claimedAwardFieldIncrement(this);
            }

            public const int AllFieldNumber = 1;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool All
            {
                // The HasAll check guards the unboxing, so value_ is cast only when it holds a
                // bool for All; when Inc or Del is active this returns false.
                get { return HasAll ? (bool)value_ : false; }
                set
                {
                    // Setting any of the three replaces both value_ and the case and drops
                    // whichever field was active: setting All and then Del leaves only Del.
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasAll
            {
                get { return valueCase_ == ValueOneofCase.All; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                // Clears only when All is the active case; an active Inc or Del is kept.
                if (HasAll)
                {
                    ClearValue();
                }
            }

            public const int IncFieldNumber = 2;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Inc
            {
                // Same pattern as All: returns false unless Inc is the active case.
                get { return HasInc ? (bool)value_ : false; }
                set
                {
                    // Replaces any active All or Del.
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasInc
            {
                get { return valueCase_ == ValueOneofCase.Inc; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                // Leaves an active All or Del untouched.
                if (HasInc)
                {
                    ClearValue();
                }
            }

            public const int DelFieldNumber = 3;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Del
            {
                // Returns false unless Del is the active case.
                get { return HasDel ? (bool)value_ : false; }
                set
                {
                    // Replaces any active All or Inc.
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool HasDel
            {
                get { return valueCase_ == ValueOneofCase.Del; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                // Leaves an active All or Inc untouched.
                if (HasDel)
                {
                    ClearValue();
                }
            }

            /// <summary>
            /// Shared storage for whichever oneof field is active; null when the case is None.
            /// </summary>
            private object value_;

            /// <summary>
            /// Numbers match the field numbers 1, 2 and 3, with None meaning no field is set.
            /// </summary>
            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase
            {
                get { return valueCase_; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                // Resets both halves together so value_ and valueCase_ stay in agreement.
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
                return Equals(other as claimedAwardFieldIncrement);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(claimedAwardFieldIncrement other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }
                if (ReferenceEquals(other, this))
                {
                    return true;
                }
                // Inactive fields read as false, so the getters alone cannot tell None from an
                // active false. For example, Inc=false and an empty instance pass these checks and
                // differ only at the ValueCase comparison.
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
                if (HasAll) hash ^= All.GetHashCode();
                if (HasInc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                // Mixes in the case number, so an active false field hashes differently from None.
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
                output.WriteRawMessage(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
            {
                if (HasAll)
                {
                    // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type; at most one
                    // of these three blocks runs, because only one case can be active.
                    output.WriteRawTag(8);
                    output.WriteBool(All);
                }
                if (HasInc)
                {
                    output.WriteRawTag(16);
                    output.WriteBool(Inc);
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

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (HasAll)
                {
                    // One tag byte plus one byte for the bool varint.
                    size += 1 + 1;
                }
                if (HasInc)
                {
                    size += 1 + 1;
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

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(claimedAwardFieldIncrement other)
            {
                if (other == null)
                {
                    return;
                }
                // The other instance's active case replaces this one's; if other's case is None,
                // this instance is left unchanged.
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
                while ((tag = input.ReadTag()) != 0)
                {
                    // Wire type 4 ends a group, so reading stops here.
                    if ((tag & 7) == 4)
                    {
                        return;
                    }
                    switch (tag)
                    {
                        default:
                            // Unrecognised tags go into the unknown set instead of being dropped.
                            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        // If the input holds more than one of the three fields, each one read
                        // replaces the previous one, so the last wins.
                        case 8:
                            {
                                All = input.ReadBool();
                                break;
                            }
                        case 16:
                            {
                                Inc = input.ReadBool();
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

/// <summary>
/// Message with an optional int64 CurScore (field 10) and an optional bool IsClaimedAward (field
/// 20), both tracked in _hasBits0; its descriptor is entry 8 of MGDBIncrementReflection's message
/// list.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class AreaConcurMapInfoIncrement : pb::IMessage<AreaConcurMapInfoIncrement>, pb::IBufferMessage
{
    private static readonly pb::MessageParser<AreaConcurMapInfoIncrement> _parser = new pb::MessageParser<AreaConcurMapInfoIncrement>(() => new AreaConcurMapInfoIncrement());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 1 marks CurScore as set and bit 2 marks IsClaimedAward; each Clear method removes only
    /// its own bit.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AreaConcurMapInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        get { return MGDBIncrementReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurMapInfoIncrement()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurMapInfoIncrement(AreaConcurMapInfoIncrement other) : this()
    {
        // Copies the presence bits with the raw values, so unset fields stay unset in the copy.
        _hasBits0 = other._hasBits0;
        curScore_ = other.curScore_;
        isClaimedAward_ = other.isClaimedAward_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AreaConcurMapInfoIncrement Clone()
    {
        return new AreaConcurMapInfoIncrement(this);
    }

    public const int CurScoreFieldNumber = 10;
    private static readonly long CurScoreDefaultValue = 0L;
    private long curScore_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CurScore
    {
        // Returns 0 while bit 1 is clear, even if curScore_ still holds an earlier number.
        get { if ((_hasBits0 & 1) != 0) { return curScore_; } else { return CurScoreDefaultValue; } }
        set
        {
            _hasBits0 |= 1;
            curScore_ = value;
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCurScore
    {
        get { return (_hasBits0 & 1) != 0; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCurScore()
    {
        _hasBits0 &= ~1;
    }

    /// <summary>
    /// Field 20 is a varint, so its tag is (20 &lt;&lt; 3) | 0 = 160, which needs two bytes when
    /// encoded.
    /// </summary>
    public const int IsClaimedAwardFieldNumber = 20;
    private static readonly bool IsClaimedAwardDefaultValue = false;
    private bool isClaimedAward_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsClaimedAward
    {
        // Returns false while bit 2 is clear, the same as when explicitly set to false.
        get { if ((_hasBits0 & 2) != 0) { return isClaimedAward_; } else { return IsClaimedAwardDefaultValue; } }
        set
        {
            // Assigning false still marks the field present, so it is written.
            _hasBits0 |= 2;
            isClaimedAward_ = value;
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasIsClaimedAward
    {
        get { return (_hasBits0 & 2) != 0; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearIsClaimedAward()
    {
        // Clears only bit 2, leaving bit 1 and CurScore's presence alone.
        _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as AreaConcurMapInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AreaConcurMapInfoIncrement other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Compared through the getters, so presence is not part of equality.
        if (CurScore != other.CurScore) return false;
        if (IsClaimedAward != other.IsClaimedAward) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (HasCurScore) hash ^= CurScore.GetHashCode();
        // false.GetHashCode() is 0, so an explicit false hashes like an unset field, in line with
        // Equals.
        if (HasIsClaimedAward) hash ^= IsClaimedAward.GetHashCode();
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
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (HasCurScore)
        {
            output.WriteRawTag(80);
            output.WriteInt64(CurScore);
        }
        if (HasIsClaimedAward)
        {
            // The two bytes are 160 as a varint: the low seven bits 0x20 plus the continuation bit
            // give 160 (0xA0), then 160 >> 7 = 1.
            output.WriteRawTag(160, 1);
            output.WriteBool(IsClaimedAward);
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
        if (HasCurScore)
        {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurScore);
        }
        if (HasIsClaimedAward)
        {
            // Two tag bytes plus one byte for the bool.
            size += 2 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AreaConcurMapInfoIncrement other)
    {
        if (other == null)
        {
            return;
        }
        // Only a present CurScore in other overwrites this one.
        if (other.HasCurScore)
        {
            CurScore = other.CurScore;
        }
        // Only a present flag overwrites, so an explicitly set false in other does replace a true
        // here.
        if (other.HasIsClaimedAward)
        {
            IsClaimedAward = other.IsClaimedAward;
        }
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
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Wire type 4 ends a group, so reading stops here.
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 80:
                    {
                        // A repeated field 10 overwrites, so the last value read wins.
                        CurScore = input.ReadInt64();
                        break;
                    }
                // ReadTag returns the decoded tag value, so the two bytes written as 160, 1 arrive
                // here as 160.
                case 160:
                    {
                        IsClaimedAward = input.ReadBool();
                        break;
                    }
            }
        }
    }
}
