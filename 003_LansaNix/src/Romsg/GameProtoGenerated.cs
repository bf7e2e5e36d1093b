/*
 * Defines three protobuf wire messages for equipment cards. The first is a request naming an
 * equipment position and slot to remove a card from. The second is the matching response, which
 * also carries a result code and a card identifier. The third is a request naming a source and a
 * destination position and slot for a transfer. Each class follows the same cycle: CalculateSize
 * and InternalWriteTo emit only fields holding non-default values, InternalMergeFrom reads tags
 * back into properties, and unrecognised tags are kept in _unknownFields so they survive a
 * parse-and-write round trip.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg
{
[DebuggerDisplay("{ToString(),nq}")]
public sealed class EquipmentCardRemoveReq : IMessage<EquipmentCardRemoveReq>, IMessage, IEquatable<EquipmentCardRemoveReq>, IDeepCloneable<EquipmentCardRemoveReq>, IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory creates an empty instance for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly MessageParser<EquipmentCardRemoveReq> _parser = new MessageParser<EquipmentCardRemoveReq>(() => new EquipmentCardRemoveReq());
    /// <summary>
    /// Holds tags this class does not recognise; stays null until one is read or merged, and the
    /// size, write, merge, equality and hash steps all account for it.
    /// </summary>
    private UnknownFieldSet? _unknownFields;

    public static MessageParser<EquipmentCardRemoveReq> Parser => _parser;
    /// <summary>
    /// Index 0 must match this message's position in the file descriptor; reordering the message
    /// types there changes what this returns.
    /// </summary>
    public static MessageDescriptor Descriptor => MGStorageHoleReflection.Descriptor.MessageTypes[0];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    public const int EquipPosFieldNumber = 1;
    public EquipGridType EquipPos { get; set; }
    public const int SlotIndexFieldNumber = 2;
    public int SlotIndex { get; set; }

    public EquipmentCardRemoveReq() { }

    /// <summary>
    /// Copy constructor behind Clone; the fields are ints and enums, so copying them gives
    /// independent values, and the unknown-field set is cloned separately so the copy does not
    /// share it with the original.
    /// </summary>
    public EquipmentCardRemoveReq(EquipmentCardRemoveReq other) : this()
    {
        EquipPos = other.EquipPos;
        SlotIndex = other.SlotIndex;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public EquipmentCardRemoveReq Clone() => new EquipmentCardRemoveReq(this);

    /// <summary>
    /// Each present field costs one tag byte plus its varint; for example SlotIndex = 300 needs two
    /// varint bytes, giving 3, while a negative int32 is sign-extended and takes ten. A field at 0
    /// or at the enum's zero value adds nothing, so a message with both at default sizes to 0 plus
    /// any unknown fields.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (EquipPos != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)EquipPos);
        if (SlotIndex != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SlotIndex);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Tags are the field number shifted left three bits with wire type 0 (varint): field 1
        // gives 8 and field 2 gives 16. The skip conditions here must match CalculateSize so the
        // computed length equals the bytes written.
        if (EquipPos != default) { output.WriteRawTag(8); output.WriteEnum((int)EquipPos); }
        if (SlotIndex != 0) { output.WriteRawTag(16); output.WriteInt32(SlotIndex); }
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    public void MergeFrom(EquipmentCardRemoveReq other)
    {
        // A null source is ignored rather than thrown on.
        if (other == null) return;
        // Only non-default values overwrite, so merging cannot reset a field back to zero; a zero
        // in other leaves this message's value as it is.
        if (other.EquipPos != default) EquipPos = other.EquipPos;
        if (other.SlotIndex != 0) SlotIndex = other.SlotIndex;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of input or of the enclosing length-limited message, which
        // ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks an end-group tag; returning here hands control back when this
            // message is being read as a group.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                // Repeated occurrences of a tag overwrite earlier ones, so the last value read
                // wins; a field sent with a different wire type yields a different tag and falls
                // to the default branch.
                case 8: EquipPos = (EquipGridType)input.ReadEnum(); break;
                case 16: SlotIndex = input.ReadInt32(); break;
                // Unrecognised tags are stored rather than dropped, so InternalWriteTo re-emits
                // them.
                default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
            }
        }
    }

    public bool Equals(EquipmentCardRemoveReq? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        // Unknown fields take part in equality, so two messages with the same known values but
        // different extra tags compare unequal.
        return EquipPos == other.EquipPos && SlotIndex == other.SlotIndex && Equals(_unknownFields, other._unknownFields);
    }

    public override bool Equals(object? obj) => Equals(obj as EquipmentCardRemoveReq);

    public override int GetHashCode()
    {
        // Starts at 1 and XORs in each non-default field, so fields at default leave the hash
        // unchanged.
        int hash = 1;
        if (EquipPos != default) hash ^= EquipPos.GetHashCode();
        if (SlotIndex != 0) hash ^= SlotIndex.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON, which the DebuggerDisplay attribute shows.
    /// </summary>
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class EquipmentCardRemoveResp : IMessage<EquipmentCardRemoveResp>, IMessage, IEquatable<EquipmentCardRemoveResp>, IDeepCloneable<EquipmentCardRemoveResp>, IBufferMessage
{
    private static readonly MessageParser<EquipmentCardRemoveResp> _parser = new MessageParser<EquipmentCardRemoveResp>(() => new EquipmentCardRemoveResp());
    private UnknownFieldSet? _unknownFields;

    public static MessageParser<EquipmentCardRemoveResp> Parser => _parser;
    /// <summary>
    /// Index 1 in the shared descriptor; must track the declaration order of message types.
    /// </summary>
    public static MessageDescriptor Descriptor => MGStorageHoleReflection.Descriptor.MessageTypes[1];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Field numbers 1 to 4 determine the wire tags 8, 16, 24 and 32 used below; changing a number
    /// changes the wire format.
    /// </summary>
    public const int ResultFieldNumber = 1;
    public int Result { get; set; }
    public const int EquipPosFieldNumber = 2;
    public EquipGridType EquipPos { get; set; }
    public const int SlotIndexFieldNumber = 3;
    public int SlotIndex { get; set; }
    public const int CardGuidFieldNumber = 4;
    public long CardGuid { get; set; }

    public EquipmentCardRemoveResp() { }

    public EquipmentCardRemoveResp(EquipmentCardRemoveResp other) : this()
    {
        Result = other.Result;
        EquipPos = other.EquipPos;
        SlotIndex = other.SlotIndex;
        CardGuid = other.CardGuid;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public EquipmentCardRemoveResp Clone() => new EquipmentCardRemoveResp(this);

    public int CalculateSize()
    {
        int size = 0;
        if (Result != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Result);
        if (EquipPos != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)EquipPos);
        if (SlotIndex != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SlotIndex);
        // CardGuid is a 64-bit varint, so it takes one to ten bytes; CardGuid = 1 costs 1 + 1 = 2.
        if (CardGuid != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(CardGuid);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Result != 0) { output.WriteRawTag(8); output.WriteInt32(Result); }
        if (EquipPos != default) { output.WriteRawTag(16); output.WriteEnum((int)EquipPos); }
        if (SlotIndex != 0) { output.WriteRawTag(24); output.WriteInt32(SlotIndex); }
        // Field 4 with varint wire type gives (4 << 3) | 0 = 32.
        if (CardGuid != 0L) { output.WriteRawTag(32); output.WriteInt64(CardGuid); }
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    public void MergeFrom(EquipmentCardRemoveResp other)
    {
        if (other == null) return;
        // A zero Result in other cannot be told apart from an absent one, so it cannot clear a
        // non-zero Result here.
        if (other.Result != 0) Result = other.Result;
        if (other.EquipPos != default) EquipPos = other.EquipPos;
        if (other.SlotIndex != 0) SlotIndex = other.SlotIndex;
        if (other.CardGuid != 0L) CardGuid = other.CardGuid;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 8: Result = input.ReadInt32(); break;
                case 16: EquipPos = (EquipGridType)input.ReadEnum(); break;
                case 24: SlotIndex = input.ReadInt32(); break;
                // This case must match the tag written in InternalWriteTo, or CardGuid would land
                // in unknown fields on read.
                case 32: CardGuid = input.ReadInt64(); break;
                default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
            }
        }
    }

    public bool Equals(EquipmentCardRemoveResp? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        // All four known fields plus the unknown-field set must match for equality.
        return Result == other.Result && EquipPos == other.EquipPos && SlotIndex == other.SlotIndex && CardGuid == other.CardGuid && Equals(_unknownFields, other._unknownFields);
    }

    public override bool Equals(object? obj) => Equals(obj as EquipmentCardRemoveResp);

    public override int GetHashCode()
    {
        int hash = 1;
        if (Result != 0) hash ^= Result.GetHashCode();
        if (EquipPos != default) hash ^= EquipPos.GetHashCode();
        if (SlotIndex != 0) hash ^= SlotIndex.GetHashCode();
        if (CardGuid != 0L) hash ^= CardGuid.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class EquipmentCardTransferReq : IMessage<EquipmentCardTransferReq>, IMessage, IEquatable<EquipmentCardTransferReq>, IDeepCloneable<EquipmentCardTransferReq>, IBufferMessage
{
    private static readonly MessageParser<EquipmentCardTransferReq> _parser = new MessageParser<EquipmentCardTransferReq>(() => new EquipmentCardTransferReq());
    private UnknownFieldSet? _unknownFields;

    public static MessageParser<EquipmentCardTransferReq> Parser => _parser;
    /// <summary>
    /// Index 2 in the shared descriptor; must track the declaration order of message types.
    /// </summary>
    public static MessageDescriptor Descriptor => MGStorageHoleReflection.Descriptor.MessageTypes[2];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Source and destination each pair an equipment position with a slot index of the same types;
    /// a zero position or slot is not written and reads back as zero.
    /// </summary>
    public const int SrcEquipPosFieldNumber = 1;
    public EquipGridType SrcEquipPos { get; set; }
    public const int SrcEquipSlotFieldNumber = 2;
    public int SrcEquipSlot { get; set; }
    public const int DestEquipPosFieldNumber = 3;
    public EquipGridType DestEquipPos { get; set; }
    public const int DestEquipSlotFieldNumber = 4;
    public int DestEquipSlot { get; set; }

    public EquipmentCardTransferReq() { }

    public EquipmentCardTransferReq(EquipmentCardTransferReq other) : this()
    {
        SrcEquipPos = other.SrcEquipPos;
        SrcEquipSlot = other.SrcEquipSlot;
        DestEquipPos = other.DestEquipPos;
        DestEquipSlot = other.DestEquipSlot;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public EquipmentCardTransferReq Clone() => new EquipmentCardTransferReq(this);

    public int CalculateSize()
    {
        int size = 0;
        // Four optional varints at one tag byte each; with all four set to values under 128, the
        // size is 4 × 2 = 8 bytes.
        if (SrcEquipPos != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)SrcEquipPos);
        if (SrcEquipSlot != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SrcEquipSlot);
        if (DestEquipPos != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)DestEquipPos);
        if (DestEquipSlot != 0) size += 1 + CodedOutputStream.ComputeInt32Size(DestEquipSlot);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (SrcEquipPos != default) { output.WriteRawTag(8); output.WriteEnum((int)SrcEquipPos); }
        if (SrcEquipSlot != 0) { output.WriteRawTag(16); output.WriteInt32(SrcEquipSlot); }
        // DestEquipPos is field 3, so its tag is (3 << 3) | 0 = 24; DestEquipSlot, field 4, gives
        // 32.
        if (DestEquipPos != default) { output.WriteRawTag(24); output.WriteEnum((int)DestEquipPos); }
        if (DestEquipSlot != 0) { output.WriteRawTag(32); output.WriteInt32(DestEquipSlot); }
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    public void MergeFrom(EquipmentCardTransferReq other)
    {
        if (other == null) return;
        // Each of the four fields is merged on its own, so a partial message with only a
        // destination set updates the destination and keeps the current source.
        if (other.SrcEquipPos != default) SrcEquipPos = other.SrcEquipPos;
        if (other.SrcEquipSlot != 0) SrcEquipSlot = other.SrcEquipSlot;
        if (other.DestEquipPos != default) DestEquipPos = other.DestEquipPos;
        if (other.DestEquipSlot != 0) DestEquipSlot = other.DestEquipSlot;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 8: SrcEquipPos = (EquipGridType)input.ReadEnum(); break;
                case 16: SrcEquipSlot = input.ReadInt32(); break;
                // The same enum type is read for both positions; only the tag number tells source
                // from destination.
                case 24: DestEquipPos = (EquipGridType)input.ReadEnum(); break;
                case 32: DestEquipSlot = input.ReadInt32(); break;
                default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
            }
        }
    }

    public bool Equals(EquipmentCardTransferReq? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        // Source and destination are compared separately, so swapping them yields a different
        // message.
        return SrcEquipPos == other.SrcEquipPos && SrcEquipSlot == other.SrcEquipSlot && DestEquipPos == other.DestEquipPos && DestEquipSlot == other.DestEquipSlot && Equals(_unknownFields, other._unknownFields);
    }

    public override bool Equals(object? obj) => Equals(obj as EquipmentCardTransferReq);

    public override int GetHashCode()
    {
        int hash = 1;
        // Each non-default field is XORed into the hash, so equal source and destination values
        // cancel each other out.
        if (SrcEquipPos != default) hash ^= SrcEquipPos.GetHashCode();
        if (SrcEquipSlot != 0) hash ^= SrcEquipSlot.GetHashCode();
        if (DestEquipPos != default) hash ^= DestEquipPos.GetHashCode();
        if (DestEquipSlot != 0) hash ^= DestEquipSlot.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Same diagnostic JSON rendering as the other two messages.
    /// </summary>
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);
}
}
