/*
 * Defines four protobuf message classes: one carries a single bool, one carries three int64
 * values, and two declare no fields. Every class follows the same path. Parsing goes through
 * Parser or MergeFrom(CodedInputStream), which hands the input to InternalMergeFrom; that method
 * matches each tag and stores any tag it does not recognize in _unknownFields. Writing goes
 * through WriteTo, which reaches InternalWriteTo; that method emits only fields that differ from
 * their defaults and then the stored unknown fields. CalculateSize mirrors InternalWriteTo byte
 * for byte, so the two must change together.
 */
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace Romsg;

/// <summary>
/// Message with one bool field, number 1. False is the default, so a false value is never written
/// and reads back as false. A receiver cannot tell an explicit false from an absent field.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class NewActivityFragmentGatherAskFinishedResp : IMessage<NewActivityFragmentGatherAskFinishedResp>, IBufferMessage
{
    /// <summary>
    /// Shared static parser. Its factory gives every parse a fresh instance, so parsed messages
    /// never share field state.
    /// </summary>
    private static readonly MessageParser<NewActivityFragmentGatherAskFinishedResp> _parser =
        new MessageParser<NewActivityFragmentGatherAskFinishedResp>(() => new NewActivityFragmentGatherAskFinishedResp());

    /// <summary>
    /// Holds fields whose tags this class does not recognize, so they survive a parse-then-write
    /// round trip. It stays null until such a field is read or merged in.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    public const int IsFinishedFieldNumber = 1;
    private bool isFinished_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<NewActivityFragmentGatherAskFinishedResp> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGNewActivityReflection.Descriptor.MessageTypes[50];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherAskFinishedResp()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherAskFinishedResp(NewActivityFragmentGatherAskFinishedResp other) : this()
    {
        // The bool is copied by value, and the unknown fields are cloned rather than shared, so
        // the copy and the source can be changed independently.
        isFinished_ = other.isFinished_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherAskFinishedResp Clone() => new NewActivityFragmentGatherAskFinishedResp(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool IsFinished
    {
        get { return isFinished_; }
        set { isFinished_ = value; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as NewActivityFragmentGatherAskFinishedResp);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(NewActivityFragmentGatherAskFinishedResp other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Equality also requires equal unknown fields. Two messages with the same IsFinished but
        // different unrecognized data compare unequal.
        if (IsFinished != other.IsFinished) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // A default-valued field adds nothing to the hash, which matches its absence on the wire.
        // A default message with no unknown fields hashes to the starting value 1.
        if (IsFinished != false) hash ^= IsFinished.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        // Goes through the library's buffer-based writer, which calls InternalWriteTo below to
        // produce the bytes.
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (IsFinished != false)
        {
            // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8.
            output.WriteRawTag(8);
            output.WriteBool(IsFinished);
        }
        if (_unknownFields != null)
        {
            // Unknown fields are always written after the known fields, so their position in the
            // output can differ from where they arrived.
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (IsFinished != false)
        {
            // One byte for tag 8 plus one byte for the bool's varint. This sum must match what
            // InternalWriteTo emits, or length-prefixed framing of this message would be off.
            size += 1 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(NewActivityFragmentGatherAskFinishedResp other)
    {
        if (other == null)
        {
            return;
        }
        // Only a true value is carried over. Merging in a message whose IsFinished is false leaves
        // an existing true in place, so a merge cannot clear the flag.
        if (other.IsFinished != false)
        {
            IsFinished = other.IsFinished;
        }
        // Combines both sets of unknown fields. The result stays null only when both sides are
        // null.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        // Parses through InternalMergeFrom. Fields read from the stream overwrite current values
        // one by one rather than replacing the whole message.
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop normally.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here gives control back to the
            // enclosing reader when this message is being read as a group.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Any other tag is kept in _unknownFields rather than dropped. This includes
                    // field 1 sent with a different wire type, because that produces a tag other
                    // than 8.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                    // If field 1 appears more than once, the last value read wins.
                    IsFinished = input.ReadBool();
                    break;
            }
        }
    }
}

/// <summary>
/// Message with three int64 fields numbered 1 to 3. Zero is each field's default, so a zero value
/// is omitted on write and reads back as zero.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class NewActivityFragmentGatherSendReq : IMessage<NewActivityFragmentGatherSendReq>, IBufferMessage
{
    private static readonly MessageParser<NewActivityFragmentGatherSendReq> _parser =
        new MessageParser<NewActivityFragmentGatherSendReq>(() => new NewActivityFragmentGatherSendReq());

    private UnknownFieldSet _unknownFields;

    public const int ToUserIDFieldNumber = 1;
    private long toUserID_;

    public const int AskIDFieldNumber = 2;
    private long askID_;

    public const int ItemIDFieldNumber = 3;
    private long itemID_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<NewActivityFragmentGatherSendReq> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGNewActivityReflection.Descriptor.MessageTypes[51];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendReq()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendReq(NewActivityFragmentGatherSendReq other) : this()
    {
        // All three longs are copied by value, and the unknown fields are cloned, so the copy is
        // independent of the source.
        toUserID_ = other.toUserID_;
        askID_ = other.askID_;
        itemID_ = other.itemID_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendReq Clone() => new NewActivityFragmentGatherSendReq(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long ToUserID
    {
        get { return toUserID_; }
        set { toUserID_ = value; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long AskID
    {
        get { return askID_; }
        set { askID_ = value; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long ItemID
    {
        get { return itemID_; }
        set { itemID_ = value; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as NewActivityFragmentGatherSendReq);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(NewActivityFragmentGatherSendReq other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // All three values and the unknown fields must match for two instances to be equal.
        if (ToUserID != other.ToUserID) return false;
        if (AskID != other.AskID) return false;
        if (ItemID != other.ItemID) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Zero fields are skipped. Because the hashes are combined with XOR, swapping ToUserID and
        // AskID gives the same hash; Equals still tells such messages apart.
        if (ToUserID != 0L) hash ^= ToUserID.GetHashCode();
        if (AskID != 0L) hash ^= AskID.GetHashCode();
        if (ItemID != 0L) hash ^= ItemID.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (ToUserID != 0L)
        {
            // Tags 8, 16 and 24 are fields 1, 2 and 3 with the varint wire type, computed as (n <<
            // 3) | 0. Fields are written in field-number order.
            output.WriteRawTag(8);
            output.WriteInt64(ToUserID);
        }
        if (AskID != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(AskID);
        }
        if (ItemID != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(ItemID);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (ToUserID != 0L)
        {
            // Each field costs one tag byte plus its varint length. For example, 300 takes 2
            // bytes, for a total of 3. Any negative value takes 10 bytes, for a total of 11,
            // because int64 varints encode negatives as full 64-bit values.
            size += 1 + CodedOutputStream.ComputeInt64Size(ToUserID);
        }
        if (AskID != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(AskID);
        }
        if (ItemID != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(ItemID);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(NewActivityFragmentGatherSendReq other)
    {
        if (other == null)
        {
            return;
        }
        // Each non-zero field of other overwrites its counterpart independently. A zero in other
        // keeps the current value, so merging cannot reset a field to zero.
        if (other.ToUserID != 0L)
        {
            ToUserID = other.ToUserID;
        }
        if (other.AskID != 0L)
        {
            AskID = other.AskID;
        }
        if (other.ItemID != 0L)
        {
            ItemID = other.ItemID;
        }
        // Unknown fields from both instances are combined rather than replaced.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // Reads tags until the input ends or an end-group tag stops the loop.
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
                    // ReadInt64 reads a plain varint. A repeated tag overwrites the earlier value,
                    // so the last occurrence wins.
                    ToUserID = input.ReadInt64();
                    break;
                case 16:
                    AskID = input.ReadInt64();
                    break;
                case 24:
                    ItemID = input.ReadInt64();
                    break;
            }
        }
    }
}

/// <summary>
/// Message with no declared fields. Its wire form consists only of whatever unknown fields it
/// carries.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class NewActivityFragmentGatherSendResp : IMessage<NewActivityFragmentGatherSendResp>, IBufferMessage
{
    private static readonly MessageParser<NewActivityFragmentGatherSendResp> _parser =
        new MessageParser<NewActivityFragmentGatherSendResp>(() => new NewActivityFragmentGatherSendResp());

    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<NewActivityFragmentGatherSendResp> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGNewActivityReflection.Descriptor.MessageTypes[52];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendResp()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendResp(NewActivityFragmentGatherSendResp other) : this()
    {
        // Only unknown fields exist to copy.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherSendResp Clone() => new NewActivityFragmentGatherSendResp(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as NewActivityFragmentGatherSendResp);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(NewActivityFragmentGatherSendResp other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // With no declared fields, equality depends entirely on the unknown fields.
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // An instance without unknown fields always hashes to 1, so every such instance shares
        // that hash.
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        // Returns 0 for an instance without unknown fields, so such an instance serializes to an
        // empty byte sequence.
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(NewActivityFragmentGatherSendResp other)
    {
        if (other == null)
        {
            return;
        }
        // Merging only combines unknown fields. A null other leaves this instance unchanged.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            // Every tag except end-group goes to _unknownFields, because this class declares no
            // field numbers.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}

/// <summary>
/// Another message with no declared fields. It is laid out the same way as the preceding empty
/// message but is bound to its own descriptor.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class NewActivityFragmentGatherCraftReq : IMessage<NewActivityFragmentGatherCraftReq>, IBufferMessage
{
    private static readonly MessageParser<NewActivityFragmentGatherCraftReq> _parser =
        new MessageParser<NewActivityFragmentGatherCraftReq>(() => new NewActivityFragmentGatherCraftReq());

    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<NewActivityFragmentGatherCraftReq> Parser => _parser;

    /// <summary>
    /// The descriptor position differs from the preceding empty message's, which keeps the two
    /// types distinct in reflection even though their wire forms match.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGNewActivityReflection.Descriptor.MessageTypes[53];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherCraftReq()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherCraftReq(NewActivityFragmentGatherCraftReq other) : this()
    {
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public NewActivityFragmentGatherCraftReq Clone() => new NewActivityFragmentGatherCraftReq(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as NewActivityFragmentGatherCraftReq);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(NewActivityFragmentGatherCraftReq other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // With no declared fields, equality depends entirely on the unknown fields.
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        // Returns 0 when there are no unknown fields, matching InternalWriteTo, which then writes
        // nothing.
        return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(NewActivityFragmentGatherCraftReq other)
    {
        if (other == null)
        {
            return;
        }
        // Only unknown fields are merged. A null other returns early and changes nothing.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            // Since no fields are declared, every tag other than end-group is stored in
            // _unknownFields and written back out unchanged.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}
