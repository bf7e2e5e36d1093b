/*
 * Defines three protobuf message types for offline player notices: a guild auction bonus, a battle
 * glory season rank, and a list of auctions a player has bid in. Each type keeps its fields in
 * private variables and writes them through InternalWriteTo, with CalculateSize giving the
 * matching byte count. InternalMergeFrom reads wire tags back into the same fields, and any field
 * it does not recognise is kept in _unknownFields so it is written out again unchanged. Each
 * Descriptor property picks its own entry, at index 0, 1 or 2, from
 * MGPlayerOfflineMessageReflection.Descriptor.MessageTypes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Offline notice carrying a guild auction bonus payout.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class GuildAuctionBonusOfflineMsg :
    IMessage<GuildAuctionBonusOfflineMsg>,
    IMessage,
    IEquatable<GuildAuctionBonusOfflineMsg>,
    IDeepCloneable<GuildAuctionBonusOfflineMsg>,
    IBufferMessage
{
    /// <summary>
    /// Each wire tag below is built as (field number &lt;&lt; 3) | wire type 0 (varint), so fields
    /// 1 to 4 give tags 8, 16, 24 and 32.
    /// </summary>
    public const int AuctionIdFieldNumber = 1;
    public const int BonusFieldNumber = 2;
    public const int SrcTypeFieldNumber = 3;
    public const int GuildIDFieldNumber = 4;

    /// <summary>
    /// The factory makes an empty instance, and parsing then fills it through MergeFrom.
    /// </summary>
    private static readonly MessageParser<GuildAuctionBonusOfflineMsg> _parser =
        new MessageParser<GuildAuctionBonusOfflineMsg>(() => new GuildAuctionBonusOfflineMsg());

    /// <summary>
    /// Stays null until a field with an unrecognised tag is read or merged in; while it is null,
    /// nothing extra is hashed, sized or written.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private long auctionId_;
    private long bonus_;
    private long srcType_;
    private long guildID_;

    public static MessageParser<GuildAuctionBonusOfflineMsg> Parser => _parser;

    public static MessageDescriptor Descriptor => MGPlayerOfflineMessageReflection.Descriptor.MessageTypes[0];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public GuildAuctionBonusOfflineMsg()
    {
    }

    /// <summary>
    /// All four fields are longs and are copied by value; the unknown field set is cloned so the
    /// copy does not share it with the source.
    /// </summary>
    public GuildAuctionBonusOfflineMsg(GuildAuctionBonusOfflineMsg other) : this()
    {
        auctionId_ = other.auctionId_;
        bonus_ = other.bonus_;
        srcType_ = other.srcType_;
        guildID_ = other.guildID_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public GuildAuctionBonusOfflineMsg Clone() => new GuildAuctionBonusOfflineMsg(this);

    public long AuctionId
    {
        get => auctionId_;
        set => auctionId_ = value;
    }

    public long Bonus
    {
        get => bonus_;
        set => bonus_ = value;
    }

    public long SrcType
    {
        get => srcType_;
        set => srcType_ = value;
    }

    public long GuildID
    {
        get => guildID_;
        set => guildID_ = value;
    }

    public override bool Equals(object other) => Equals(other as GuildAuctionBonusOfflineMsg);

    /// <summary>
    /// Two messages are equal when all four fields and the unknown fields match; the static Equals
    /// call treats two null unknown sets as equal.
    /// </summary>
    public bool Equals(GuildAuctionBonusOfflineMsg other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        return AuctionId == other.AuctionId
            && Bonus == other.Bonus
            && SrcType == other.SrcType
            && GuildID == other.GuildID
            && Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only the non-zero fields, which matches serialization, where zero
    /// fields are left out.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (AuctionId != 0L) hash ^= AuctionId.GetHashCode();
        if (Bonus != 0L) hash ^= Bonus.GetHashCode();
        if (SrcType != 0L) hash ^= SrcType.GetHashCode();
        if (GuildID != 0L) hash ^= GuildID.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Writes fields in field-number order and skips any field equal to zero, so a message with all
    /// fields zero and no unknown fields writes zero bytes.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (AuctionId != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(AuctionId);
        }
        if (Bonus != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(Bonus);
        }
        if (SrcType != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(SrcType);
        }
        if (GuildID != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(GuildID);
        }
        // Unknown fields go after the known ones, so bytes that were not recognised on read are
        // passed through on write.
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Each non-zero field costs one tag byte plus its varint length; for example, AuctionId = 300
    /// adds 1 + 2 = 3 bytes, and any negative long adds 1 + 10 bytes.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (AuctionId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(AuctionId);
        if (Bonus != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(Bonus);
        if (SrcType != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(SrcType);
        if (GuildID != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(GuildID);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Only non-zero values overwrite the current ones, so a source whose Bonus is 0 leaves this
    /// message's Bonus unchanged; a value cannot be reset to zero by merging.
    /// </summary>
    public void MergeFrom(GuildAuctionBonusOfflineMsg other)
    {
        if (other is null) return;
        if (other.AuctionId != 0L) AuctionId = other.AuctionId;
        if (other.Bonus != 0L) Bonus = other.Bonus;
        if (other.SrcType != 0L) SrcType = other.SrcType;
        if (other.GuildID != 0L) GuildID = other.GuildID;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input; the case labels match whole tags, so
    /// field 1 sent with a wire type other than varint falls to the default branch.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0u)
        {
            // The low three bits of a tag are the wire type, and 4 means end-group, so reading
            // stops there when this message is parsed as a group.
            if ((tag & 7u) == 4u) return;
            switch (tag)
            {
                case 8:
                    AuctionId = input.ReadInt64();
                    break;
                case 16:
                    Bonus = input.ReadInt64();
                    break;
                case 24:
                    SrcType = input.ReadInt64();
                    break;
                case 32:
                    GuildID = input.ReadInt64();
                    break;
                default:
                    // Unknown fields are stored rather than skipped, which lets a later WriteTo
                    // send them out again.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Offline notice carrying a battle glory season rank result.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class BattleGlorySeasonRankMsg :
    IMessage<BattleGlorySeasonRankMsg>,
    IMessage,
    IEquatable<BattleGlorySeasonRankMsg>,
    IDeepCloneable<BattleGlorySeasonRankMsg>,
    IBufferMessage
{
    public const int SeasonIdFieldNumber = 1;
    public const int RankIdFieldNumber = 2;

    /// <summary>
    /// Like the other parsers, this one builds an empty message that MergeFrom then fills.
    /// </summary>
    private static readonly MessageParser<BattleGlorySeasonRankMsg> _parser =
        new MessageParser<BattleGlorySeasonRankMsg>(() => new BattleGlorySeasonRankMsg());

    private UnknownFieldSet _unknownFields;
    private int seasonId_;
    private long rankId_;

    public static MessageParser<BattleGlorySeasonRankMsg> Parser => _parser;

    public static MessageDescriptor Descriptor => MGPlayerOfflineMessageReflection.Descriptor.MessageTypes[1];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public BattleGlorySeasonRankMsg()
    {
    }

    public BattleGlorySeasonRankMsg(BattleGlorySeasonRankMsg other) : this()
    {
        // Both fields are value types; only the unknown field set needs a real clone.
        seasonId_ = other.seasonId_;
        rankId_ = other.rankId_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public BattleGlorySeasonRankMsg Clone() => new BattleGlorySeasonRankMsg(this);

    public int SeasonId
    {
        get => seasonId_;
        set => seasonId_ = value;
    }

    public long RankId
    {
        get => rankId_;
        set => rankId_ = value;
    }

    public override bool Equals(object other) => Equals(other as BattleGlorySeasonRankMsg);

    /// <summary>
    /// Equality compares SeasonId, RankId and the unknown fields.
    /// </summary>
    public bool Equals(BattleGlorySeasonRankMsg other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        return SeasonId == other.SeasonId
            && RankId == other.RankId
            && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (SeasonId != 0) hash ^= SeasonId.GetHashCode();
        if (RankId != 0L) hash ^= RankId.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // SeasonId is written as int32, and a negative value is sign-extended to a 10-byte varint,
        // the same size as a negative long.
        if (SeasonId != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(SeasonId);
        }
        if (RankId != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(RankId);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        // For example, SeasonId = 5 and RankId = 0 give 1 + 1 = 2 bytes, because the zero RankId
        // is left out.
        if (SeasonId != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SeasonId);
        if (RankId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(RankId);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(BattleGlorySeasonRankMsg other)
    {
        if (other is null) return;
        // As in the other types, zero values in the source do not overwrite this message's fields.
        if (other.SeasonId != 0) SeasonId = other.SeasonId;
        if (other.RankId != 0L) RankId = other.RankId;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0u)
        {
            // Wire type 4 (end-group) ends the read loop, as in the other parsers.
            if ((tag & 7u) == 4u) return;
            switch (tag)
            {
                case 8:
                    // Tag 8 is field 1 as a varint, and tag 16 is field 2.
                    SeasonId = input.ReadInt32();
                    break;
                case 16:
                    RankId = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Offline notice listing the auctions a player has bid in.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class AuctionJoinBiddingHistoryOfflineMsg :
    IMessage<AuctionJoinBiddingHistoryOfflineMsg>,
    IMessage,
    IEquatable<AuctionJoinBiddingHistoryOfflineMsg>,
    IDeepCloneable<AuctionJoinBiddingHistoryOfflineMsg>,
    IBufferMessage
{
    public const int AuctionItemsFieldNumber = 1;

    private static readonly MessageParser<AuctionJoinBiddingHistoryOfflineMsg> _parser =
        new MessageParser<AuctionJoinBiddingHistoryOfflineMsg>(() => new AuctionJoinBiddingHistoryOfflineMsg());

    /// <summary>
    /// Tag 10 is field 1 with wire type 2 (length-delimited), and HistoryAuctionItem.Parser parses
    /// each entry.
    /// </summary>
    private static readonly FieldCodec<HistoryAuctionItem> _repeated_auctionItems_codec =
        FieldCodec.ForMessage(10u, HistoryAuctionItem.Parser);

    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// The list is readonly and never null, and the AuctionItems property returns this same
    /// instance, so callers change its contents in place.
    /// </summary>
    private readonly RepeatedField<HistoryAuctionItem> auctionItems_ = new RepeatedField<HistoryAuctionItem>();

    public static MessageParser<AuctionJoinBiddingHistoryOfflineMsg> Parser => _parser;

    public static MessageDescriptor Descriptor => MGPlayerOfflineMessageReflection.Descriptor.MessageTypes[2];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public AuctionJoinBiddingHistoryOfflineMsg()
    {
    }

    public AuctionJoinBiddingHistoryOfflineMsg(AuctionJoinBiddingHistoryOfflineMsg other) : this()
    {
        // RepeatedField.Clone deep-clones message elements, so the copy's items are separate from
        // the source's items.
        auctionItems_ = other.auctionItems_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public AuctionJoinBiddingHistoryOfflineMsg Clone() => new AuctionJoinBiddingHistoryOfflineMsg(this);

    public RepeatedField<HistoryAuctionItem> AuctionItems => auctionItems_;

    public override bool Equals(object other) => Equals(other as AuctionJoinBiddingHistoryOfflineMsg);

    public bool Equals(AuctionJoinBiddingHistoryOfflineMsg other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        // List equality compares items one by one, in order, so the same items in a different
        // order are not equal.
        return auctionItems_.Equals(other.auctionItems_)
            && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        // The list hash is always included, even when the list is empty.
        hash ^= auctionItems_.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Each item is written as tag 10, then a length prefix, then its bytes; an empty list
        // writes nothing.
        auctionItems_.WriteTo(ref output, _repeated_auctionItems_codec);
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        // The codec counts the tag, the length prefix and the body of every item.
        int size = auctionItems_.CalculateSize(_repeated_auctionItems_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(AuctionJoinBiddingHistoryOfflineMsg other)
    {
        if (other is null) return;
        // Appends the other message's items after the existing ones instead of replacing them, so
        // merging twice duplicates the entries.
        auctionItems_.Add((IEnumerable<HistoryAuctionItem>)other.auctionItems_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0u)
        {
            if ((tag & 7u) == 4u) return;
            // Each time tag 10 appears, one more item is added, so entries spread across the input
            // are all collected in the order they arrive.
            if (tag == 10u)
            {
                auctionItems_.AddEntriesFrom(ref input, _repeated_auctionItems_codec);
            }
            else
            {
                // Any other tag is kept in the unknown field set.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
