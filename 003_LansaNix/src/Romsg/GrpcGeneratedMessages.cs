/*
 * Defines two message types, QueryEquipRankRes and CustomData, that follow the Google.Protobuf
 * wire format: each one copies, compares, sizes, writes and reads its own fields. Writing and
 * sizing both leave out any scalar field equal to zero and any absent sub-message. So
 * CalculateSize and InternalWriteTo must cover the same fields with the same conditions. Reading
 * runs the reverse path: InternalMergeFrom switches on each wire tag and sends unrecognised tags
 * to _unknownFields. Those unknown fields are written back out later, so data this code does not
 * model still survives a read-then-write round trip.
 */
namespace Romsg;

/// <summary>
/// Holds three scalar fields: two 32-bit ids or ranks and one 64-bit item id. A value of zero
/// counts as unset, so it is never written to the wire.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class QueryEquipRankRes : Google.Protobuf.IMessage<QueryEquipRankRes>, Google.Protobuf.IMessage, System.IEquatable<QueryEquipRankRes>, Google.Protobuf.IDeepCloneable<QueryEquipRankRes>, Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// Collects fields read from the wire whose tags match no case in InternalMergeFrom. It stays
    /// null until the first such field arrives, which is why every use below checks for null or
    /// goes through the static UnknownFieldSet helpers.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    /// <summary>
    /// The wire tag for each field is built from its field number: the number shifted left three
    /// bits, ORed with the wire type. Field 1 as a varint gives tag 8, field 2 gives 16 and field 3
    /// gives 24, the constants used in the write and read switches below.
    /// </summary>
    public const int RankidFieldNumber = 1;
    private int rankid_;

    public const int ItemuidFieldNumber = 2;
    private long itemuid_;

    public const int RankFieldNumber = 3;
    private int rank_;

    /// <summary>
    /// A shared parser that builds a new, empty instance for every parse, through the factory given
    /// to _parser at the end of the class.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<QueryEquipRankRes> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        // The descriptor is looked up by its position in the MGCommonReflection list. This getter
        // and the one in CustomData therefore depend on the order of that list.
        get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[135]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryEquipRankRes()
    {
    }

    /// <summary>
    /// Makes a copy that does not share the unknown-field set with the source. Changing one copy's
    /// unknown fields therefore leaves the other copy as it was.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryEquipRankRes(QueryEquipRankRes other) : this()
    {
        rankid_ = other.rankid_;
        itemuid_ = other.itemuid_;
        rank_ = other.rank_;
        _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryEquipRankRes Clone()
    {
        return new QueryEquipRankRes(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Rankid
    {
        get { return rankid_; }
        set { rankid_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Itemuid
    {
        get { return itemuid_; }
        set { itemuid_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Rank
    {
        get { return rank_; }
        set { rank_ = value; }
    }

    /// <summary>
    /// The "as" cast turns an object of any other type into null. The typed overload then returns
    /// false for it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as QueryEquipRankRes);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(QueryEquipRankRes other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // Unknown fields take part in equality. Two messages with the same known values but
        // different unrecognised wire data are therefore not equal.
        if (Rankid != other.Rankid) return false;
        if (Itemuid != other.Itemuid) return false;
        if (Rank != other.Rank) return false;
        // The static object.Equals counts two null sets as equal. When only one side is null, it
        // returns false.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // A field at zero contributes nothing to the hash, which matches the way zero fields are
        // treated as unset. Equal messages hold equal values, so they always produce equal hashes.
        int hash = 1;
        if (Rankid != 0) hash ^= Rankid.GetHashCode();
        if (Itemuid != 0L) hash ^= Itemuid.GetHashCode();
        if (Rank != 0) hash ^= Rank.GetHashCode();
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
        return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands off to the buffer-based path, which reaches InternalWriteTo through the IBufferMessage
    /// interface.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
        // Zero is the default value, so the field is left out entirely. A reader that finds no tag
        // 8 keeps Rankid at zero, which gives back the same value.
        if (Rankid != 0)
        {
            // The tag goes before the varint value. Changing the tag here without changing the
            // matching case in InternalMergeFrom would make the field read back as an unknown
            // field.
            output.WriteRawTag(8);
            output.WriteInt32(Rankid);
        }

        if (Itemuid != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(Itemuid);
        }

        if (Rank != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(Rank);
        }

        // Unknown fields come after all the known ones. Their order relative to known fields is
        // not kept.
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
        if (Rankid != 0)
        {
            // Each tag below 128 takes a single varint byte, which is the leading 1. For example,
            // Rankid 300 needs two varint bytes, so the size grows by 1 + 2 = 3. A negative int32
            // is sign-extended to ten bytes.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Rankid);
        }

        if (Itemuid != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Itemuid);
        }

        if (Rank != 0)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Rank);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(QueryEquipRankRes other)
    {
        // Merging from null does nothing rather than throwing.
        if (other == null)
        {
            return;
        }

        // Only non-zero values overwrite this instance, so a merge can never reset a field back to
        // zero. Merging {Rankid 5} into {Rankid 7, Rank 2} gives {Rankid 5, Rank 2}.
        if (other.Rankid != 0)
        {
            Rankid = other.Rankid;
        }

        if (other.Itemuid != 0L)
        {
            Itemuid = other.Itemuid;
        }

        if (other.Rank != 0)
        {
            Rank = other.Rank;
        }

        // Adds the other message's unknown fields to this one's. The helper returns a possibly new
        // set, which is why the result is assigned back.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
        uint tag;
        // ReadTag returns zero at the end of the input, and that ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here hands control back to the
            // enclosing reader that started the group.
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }

            switch (tag)
            {
                default:
                    // An unrecognised tag is read into _unknownFields instead of being dropped.
                    // That keeps the input in step for the next tag and keeps the data for writing
                    // back out.
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                // If the same tag appears more than once, each read overwrites the last, so the
                // last value wins.
                case 8:
                {
                    Rankid = input.ReadInt32();
                    break;
                }
                case 16:
                {
                    Itemuid = input.ReadInt64();
                    break;
                }
                case 24:
                {
                    Rank = input.ReadInt32();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The factory lambda makes sure each parse starts from a new, empty message.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<QueryEquipRankRes> _parser = new Google.Protobuf.MessageParser<QueryEquipRankRes>(() => new QueryEquipRankRes());
}

/// <summary>
/// Holds a 64-bit id, an optional nested CustomParam message and two 64-bit values named LongMin
/// and LongMax. The nested message is present exactly when its reference is non-null, not when it
/// holds a non-zero value.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class CustomData : Google.Protobuf.IMessage<CustomData>, Google.Protobuf.IMessage, System.IEquatable<CustomData>, Google.Protobuf.IDeepCloneable<CustomData>, Google.Protobuf.IBufferMessage
{
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    public const int IdFieldNumber = 1;
    private long id_;

    public const int CustomParamFieldNumber = 2;
    /// <summary>
    /// Null means the sub-message is absent. The write, size, hash and merge paths all test this
    /// field directly instead of a zero value.
    /// </summary>
    private global::Romsg.CustomParam customParam_;

    public const int LongMinFieldNumber = 3;
    private long longMin_;

    public const int LongMaxFieldNumber = 4;
    private long longMax_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<CustomData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[136]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomData()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomData(CustomData other) : this()
    {
        id_ = other.id_;
        // The nested message is cloned too, so editing the copy's CustomParam leaves the source
        // unchanged.
        customParam_ = other.customParam_ != null ? other.customParam_.Clone() : null;
        longMin_ = other.longMin_;
        longMax_ = other.longMax_;
        _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomData Clone()
    {
        return new CustomData(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Id
    {
        get { return id_; }
        set { id_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.CustomParam CustomParam
    {
        get { return customParam_; }
        set { customParam_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LongMin
    {
        get { return longMin_; }
        set { longMin_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LongMax
    {
        get { return longMax_; }
        set { longMax_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as CustomData);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CustomData other)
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
        // object.Equals treats two null CustomParam values as equal. For two non-null values it
        // calls CustomParam's own Equals, so the comparison goes by contents, not by reference.
        if (!object.Equals(CustomParam, other.CustomParam)) return false;
        if (LongMin != other.LongMin) return false;
        if (LongMax != other.LongMax) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Id != 0L) hash ^= Id.GetHashCode();
        // An absent sub-message leaves the hash unchanged. A present but empty one still mixes in
        // its own hash.
        if (customParam_ != null) hash ^= CustomParam.GetHashCode();
        if (LongMin != 0L) hash ^= LongMin.GetHashCode();
        if (LongMax != 0L) hash ^= LongMax.GetHashCode();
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
        return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
    {
        if (Id != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(Id);
        }

        // A present but empty CustomParam is still written, as a tag and a zero length. Reading it
        // back gives a non-null, empty sub-message, which keeps the difference between absent and
        // empty.
        if (customParam_ != null)
        {
            // Tag 18 is field 2 with wire type 2, length-delimited. WriteMessage writes a length
            // prefix followed by the nested bytes.
            output.WriteRawTag(18);
            output.WriteMessage(CustomParam);
        }

        if (LongMin != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(LongMin);
        }

        if (LongMax != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(LongMax);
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
        if (Id != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Id);
        }

        if (customParam_ != null)
        {
            // ComputeMessageSize counts both the nested message's bytes and its varint length
            // prefix. The extra 1 is the tag byte.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(CustomParam);
        }

        if (LongMin != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(LongMin);
        }

        if (LongMax != 0L)
        {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(LongMax);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CustomData other)
    {
        if (other == null)
        {
            return;
        }

        if (other.Id != 0L)
        {
            Id = other.Id;
        }

        // A present sub-message is merged field by field into the existing one, not put in place
        // of it. A null local value first gets an empty instance so that there is something to
        // merge into.
        if (other.customParam_ != null)
        {
            if (customParam_ == null)
            {
                CustomParam = new global::Romsg.CustomParam();
            }
            CustomParam.MergeFrom(other.CustomParam);
        }

        if (other.LongMin != 0L)
        {
            LongMin = other.LongMin;
        }

        if (other.LongMax != 0L)
        {
            LongMax = other.LongMax;
        }

        // Assigned back because the helper may return a new set, for example when this message had
        // no unknown fields yet.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }

            switch (tag)
            {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                {
                    Id = input.ReadInt64();
                    break;
                }
                case 18:
                {
                    // If tag 18 comes more than once, the later occurrences merge into the same
                    // CustomParam instead of replacing it. Its fields end up combined across all
                    // the occurrences.
                    if (customParam_ == null)
                    {
                        CustomParam = new global::Romsg.CustomParam();
                    }
                    // ReadMessage reads the length prefix and limits the nested read to that many
                    // bytes. After it the outer loop goes on with the next tag.
                    input.ReadMessage(CustomParam);
                    break;
                }
                case 24:
                {
                    LongMin = input.ReadInt64();
                    break;
                }
                case 32:
                {
                    LongMax = input.ReadInt64();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Works like the parser factory in QueryEquipRankRes: each parse starts from a new CustomData
    /// with no CustomParam.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<CustomData> _parser = new Google.Protobuf.MessageParser<CustomData>(() => new CustomData());
}
