/*
 * Defines DBUserTradeInfoIncrement, a protobuf message with Google.Protobuf parsing, writing,
 * merging, cloning and equality, plus six small wrapper messages nested in Types. The top-level
 * message holds two plain scalars, eight optional scalars whose presence is kept in one bit mask,
 * five keyed maps whose values are wrapper messages, and one optional wrapper message. Each
 * wrapper is a oneof holding exactly one of a full value (All), a change value (Inc) or, in all
 * but the trade-approval wrapper, a delete flag (Del). Serialization runs WriteTo →
 * WriteRawMessage → InternalWriteTo, and CalculateSize must predict the same byte count. Parsing
 * runs MergeFrom(CodedInputStream) → ReadRawMessage → InternalMergeFrom, which dispatches on wire
 * tags and keeps unrecognised fields so they are written back out. MergeFrom(other) overlays a
 * second instance field by field, and the wrappers' own MergeFrom decides how oneof cases combine.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Top-level message; the debugger shows it through ToString, which is the JSON diagnostic form,
/// rather than as raw fields.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBUserTradeInfoIncrement : IMessage<DBUserTradeInfoIncrement>, IBufferMessage
{
    /// <summary>
    /// A single shared parser whose factory builds an empty instance; parsing through it creates
    /// that instance and then merges the input into it through InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<DBUserTradeInfoIncrement> _parser = new(() => new DBUserTradeInfoIncrement());
    /// <summary>
    /// Stays null until a tag with no matching case is read or merged in; every use checks for null
    /// first, and null means there is nothing extra to compare, hash, size or write.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask for the optional scalars: 1 LastRefreshTime, 2 StallsNum, 4 CreditPoint, 8
    /// LastClientRefreshTime, 16 LowCreditAlertSent, 32 AutoRemovedForLowCredit, 64
    /// AutoRemovedForFunctionBan, 128 CreditScoreRatio. Version, SyncAllMark, the maps and
    /// TradeAppoval have no bit here.
    /// </summary>
    private int _hasBits0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DBUserTradeInfoIncrement> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGDBIncrementReflection.Descriptor.MessageTypes[19];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Field numbers used on the wire. A tag is (number &lt;&lt; 3) | wire type, so field 1 as a
    /// varint gives tag 8, and field 10 as length-delimited gives (10 &lt;&lt; 3) | 2 = 82.
    /// </summary>
    public const int VersionFieldNumber = 1;
    public const int SyncAllMarkFieldNumber = 2;
    public const int TradeTimesFieldNumber = 10;
    public const int AttentionItemTypesFieldNumber = 20;
    public const int AttentionUniqueItemsFieldNumber = 30;
    public const int LastRefreshTimeFieldNumber = 40;
    public const int StallsNumFieldNumber = 50;
    public const int CreditPointFieldNumber = 60;
    public const int SerialNumbersFieldNumber = 70;
    public const int SkuQueueFieldNumber = 80;
    public const int LastClientRefreshTimeFieldNumber = 90;
    public const int TradeAppovalFieldNumber = 100;
    public const int LowCreditAlertSentFieldNumber = 110;
    public const int AutoRemovedForLowCreditFieldNumber = 120;
    public const int AutoRemovedForFunctionBanFieldNumber = 130;
    public const int CreditScoreRatioFieldNumber = 140;

    /// <summary>
    /// Each map entry is encoded as a small nested message: key as field 1 (tag 8, varint int32,
    /// default 0) and value as field 2 (tag 18, length-delimited message). The last argument, 82,
    /// is the tag every entry of this map is written under and that InternalMergeFrom matches on.
    /// </summary>
    private static readonly MapField<int, Types.tradeTimesFieldIncrement>.Codec _map_tradeTimes_codec =
        new(FieldCodec.ForInt32(8, 0), FieldCodec.ForMessage(18, Types.tradeTimesFieldIncrement.Parser), 82);
    /// <summary>
    /// Same entry layout as the map above; 162 is (20 &lt;&lt; 3) | 2, the tag for field 20 as
    /// length-delimited.
    /// </summary>
    private static readonly MapField<int, Types.attentionItemTypesFieldIncrement>.Codec _map_attentionItemTypes_codec =
        new(FieldCodec.ForInt32(8, 0), FieldCodec.ForMessage(18, Types.attentionItemTypesFieldIncrement.Parser), 162);
    /// <summary>
    /// String keys use tag 10 (field 1, length-delimited) with "" as the key default; 242 is (30
    /// &lt;&lt; 3) | 2.
    /// </summary>
    private static readonly MapField<string, Types.attentionUniqueItemsFieldIncrement>.Codec _map_attentionUniqueItems_codec =
        new(FieldCodec.ForString(10, ""), FieldCodec.ForMessage(18, Types.attentionUniqueItemsFieldIncrement.Parser), 242);
    /// <summary>
    /// 562 is (70 &lt;&lt; 3) | 2; as a varint it needs two bytes, 178 then 4.
    /// </summary>
    private static readonly MapField<string, Types.serialNumbersFieldIncrement>.Codec _map_serialNumbers_codec =
        new(FieldCodec.ForString(10, ""), FieldCodec.ForMessage(18, Types.serialNumbersFieldIncrement.Parser), 562);
    /// <summary>
    /// 642 is (80 &lt;&lt; 3) | 2, the tag for the skuQueue map field.
    /// </summary>
    private static readonly MapField<string, Types.skuQueueFieldIncrement>.Codec _map_skuQueue_codec =
        new(FieldCodec.ForString(10, ""), FieldCodec.ForMessage(18, Types.skuQueueFieldIncrement.Parser), 642);

    /// <summary>
    /// Values the optional getters return when their presence bit is clear. All are zero or false,
    /// so an unset field and one set to zero read the same; only the Has property tells them apart.
    /// </summary>
    private static readonly long LastRefreshTimeDefaultValue = 0L;
    private static readonly int StallsNumDefaultValue = 0;
    private static readonly int CreditPointDefaultValue = 0;
    private static readonly long LastClientRefreshTimeDefaultValue = 0L;
    private static readonly bool LowCreditAlertSentDefaultValue = false;
    private static readonly bool AutoRemovedForLowCreditDefaultValue = false;
    private static readonly bool AutoRemovedForFunctionBanDefaultValue = false;
    private static readonly int CreditScoreRatioDefaultValue = 0;

    /// <summary>
    /// No presence bit: Version is written and merged only when non-zero, and SyncAllMark only when
    /// true, so 0 and false are indistinguishable from absent.
    /// </summary>
    private long version_;
    private bool syncAllMark_;
    /// <summary>
    /// The maps are created with the instance and are readonly, so they are non-null from
    /// construction; the copy constructor assigns clones in place of these fresh maps after the
    /// initializers run.
    /// </summary>
    private readonly MapField<int, Types.tradeTimesFieldIncrement> tradeTimes_ = new();
    private readonly MapField<int, Types.attentionItemTypesFieldIncrement> attentionItemTypes_ = new();
    private readonly MapField<string, Types.attentionUniqueItemsFieldIncrement> attentionUniqueItems_ = new();
    private long lastRefreshTime_;
    private int stallsNum_;
    private int creditPoint_;
    private readonly MapField<string, Types.serialNumbersFieldIncrement> serialNumbers_ = new();
    private readonly MapField<string, Types.skuQueueFieldIncrement> skuQueue_ = new();
    private long lastClientRefreshTime_;
    /// <summary>
    /// A null reference here means the field is absent; it is written, hashed and sized only when
    /// non-null.
    /// </summary>
    private Types.tradeAppovalFieldIncrement tradeAppoval_;
    private bool lowCreditAlertSent_;
    private bool autoRemovedForLowCredit_;
    private bool autoRemovedForFunctionBan_;
    private int creditScoreRatio_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DBUserTradeInfoIncrement()
    {
    }

    /// <summary>
    /// Copy constructor. Backing fields are assigned directly, so the setters' bit updates don't
    /// run; copying _hasBits0 is what carries presence over. Maps, the nested message and unknown
    /// fields are cloned rather than shared.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DBUserTradeInfoIncrement(DBUserTradeInfoIncrement other) : this()
    {
        _hasBits0 = other._hasBits0;
        version_ = other.version_;
        syncAllMark_ = other.syncAllMark_;
        tradeTimes_ = other.tradeTimes_.Clone();
        attentionItemTypes_ = other.attentionItemTypes_.Clone();
        attentionUniqueItems_ = other.attentionUniqueItems_.Clone();
        lastRefreshTime_ = other.lastRefreshTime_;
        stallsNum_ = other.stallsNum_;
        creditPoint_ = other.creditPoint_;
        serialNumbers_ = other.serialNumbers_.Clone();
        skuQueue_ = other.skuQueue_.Clone();
        lastClientRefreshTime_ = other.lastClientRefreshTime_;
        // The null-conditional keeps an absent nested message absent in the copy instead of
        // creating an empty one.
        tradeAppoval_ = other.tradeAppoval_?.Clone();
        lowCreditAlertSent_ = other.lowCreditAlertSent_;
        autoRemovedForLowCredit_ = other.autoRemovedForLowCredit_;
        autoRemovedForFunctionBan_ = other.autoRemovedForFunctionBan_;
        creditScoreRatio_ = other.creditScoreRatio_;
        // UnknownFieldSet.Clone is given a possibly null set; a null source keeps the copy's set
        // null as well.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Builds a copy through the copy constructor above.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DBUserTradeInfoIncrement Clone() => new(this);

    /// <summary>
    /// Plain scalar without presence; assigning 0 makes it absent on the wire, because
    /// InternalWriteTo skips the default.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long Version
    {
        get => version_;
        set => version_ = value;
    }

    /// <summary>
    /// Plain bool without presence; only true is ever written.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool SyncAllMark
    {
        get => syncAllMark_;
        set => syncAllMark_ = value;
    }

    /// <summary>
    /// Map properties are get-only: callers add, replace or remove entries in place, and the map
    /// object itself stays the same for the instance's lifetime.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MapField<int, Types.tradeTimesFieldIncrement> TradeTimes => tradeTimes_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MapField<int, Types.attentionItemTypesFieldIncrement> AttentionItemTypes => attentionItemTypes_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MapField<string, Types.attentionUniqueItemsFieldIncrement> AttentionUniqueItems => attentionUniqueItems_;

    /// <summary>
    /// Optional int64 guarded by bit 1 of _hasBits0; the getter falls back to the default when the
    /// bit is clear, whatever the backing field holds.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long LastRefreshTime
    {
        get => (_hasBits0 & 1) != 0 ? lastRefreshTime_ : LastRefreshTimeDefaultValue;
        set
        {
            // Any assignment, including 0, sets the bit, so LastRefreshTime = 0 makes
            // HasLastRefreshTime true and the field is written as 192, 2, 0 (three bytes).
            _hasBits0 |= 1;
            lastRefreshTime_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasLastRefreshTime => (_hasBits0 & 1) != 0;

    /// <summary>
    /// Clears only the bit; the old backing value stays in the field but is hidden by the getter
    /// and skipped by write, size and hash.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearLastRefreshTime() => _hasBits0 &= ~1;

    /// <summary>
    /// Optional int32 guarded by bit 2; same get/set/clear pattern as LastRefreshTime.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int StallsNum
    {
        get => (_hasBits0 & 2) != 0 ? stallsNum_ : StallsNumDefaultValue;
        set
        {
            // Setting marks the field present even when the value is 0, so it is then written with
            // its two-byte tag.
            _hasBits0 |= 2;
            stallsNum_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasStallsNum => (_hasBits0 & 2) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearStallsNum() => _hasBits0 &= ~2;

    /// <summary>
    /// Optional int32 guarded by bit 4.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CreditPoint
    {
        get => (_hasBits0 & 4) != 0 ? creditPoint_ : CreditPointDefaultValue;
        set
        {
            _hasBits0 |= 4;
            creditPoint_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasCreditPoint => (_hasBits0 & 4) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearCreditPoint() => _hasBits0 &= ~4;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MapField<string, Types.serialNumbersFieldIncrement> SerialNumbers => serialNumbers_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public MapField<string, Types.skuQueueFieldIncrement> SkuQueue => skuQueue_;

    /// <summary>
    /// Optional int64 guarded by bit 8.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long LastClientRefreshTime
    {
        get => (_hasBits0 & 8) != 0 ? lastClientRefreshTime_ : LastClientRefreshTimeDefaultValue;
        set
        {
            _hasBits0 |= 8;
            lastClientRefreshTime_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasLastClientRefreshTime => (_hasBits0 & 8) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearLastClientRefreshTime() => _hasBits0 &= ~8;

    /// <summary>
    /// Optional nested wrapper without a Has or Clear member: presence is just whether the
    /// reference is non-null, and assigning null removes the field.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Types.tradeAppovalFieldIncrement TradeAppoval
    {
        get => tradeAppoval_;
        set => tradeAppoval_ = value;
    }

    /// <summary>
    /// Optional bool guarded by bit 16; setting it to false still marks it present and writes a
    /// false value.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool LowCreditAlertSent
    {
        get => (_hasBits0 & 16) != 0 ? lowCreditAlertSent_ : LowCreditAlertSentDefaultValue;
        set
        {
            _hasBits0 |= 16;
            lowCreditAlertSent_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasLowCreditAlertSent => (_hasBits0 & 16) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearLowCreditAlertSent() => _hasBits0 &= ~16;

    /// <summary>
    /// Optional bool guarded by bit 32.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool AutoRemovedForLowCredit
    {
        get => (_hasBits0 & 32) != 0 ? autoRemovedForLowCredit_ : AutoRemovedForLowCreditDefaultValue;
        set
        {
            _hasBits0 |= 32;
            autoRemovedForLowCredit_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasAutoRemovedForLowCredit => (_hasBits0 & 32) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearAutoRemovedForLowCredit() => _hasBits0 &= ~32;

    /// <summary>
    /// Optional bool guarded by bit 64.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool AutoRemovedForFunctionBan
    {
        get => (_hasBits0 & 64) != 0 ? autoRemovedForFunctionBan_ : AutoRemovedForFunctionBanDefaultValue;
        set
        {
            _hasBits0 |= 64;
            autoRemovedForFunctionBan_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasAutoRemovedForFunctionBan => (_hasBits0 & 64) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearAutoRemovedForFunctionBan() => _hasBits0 &= ~64;

    /// <summary>
    /// Optional int32 guarded by bit 128, the eighth and highest bit this mask uses.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CreditScoreRatio
    {
        get => (_hasBits0 & 128) != 0 ? creditScoreRatio_ : CreditScoreRatioDefaultValue;
        set
        {
            _hasBits0 |= 128;
            creditScoreRatio_ = value;
        }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool HasCreditScoreRatio => (_hasBits0 & 128) != 0;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void ClearCreditScoreRatio() => _hasBits0 &= ~128;

    /// <summary>
    /// The as-cast turns any object of another type into null, which the typed overload then treats
    /// as not equal.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DBUserTradeInfoIncrement);

    /// <summary>
    /// Compares every field through its public getter, so presence bits are not compared
    /// themselves: a cleared field and one explicitly set to zero compare equal. Maps compare by
    /// their key/value contents.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DBUserTradeInfoIncrement other)
    {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Version != other.Version) return false;
        if (SyncAllMark != other.SyncAllMark) return false;
        if (!TradeTimes.Equals(other.TradeTimes)) return false;
        if (!AttentionItemTypes.Equals(other.AttentionItemTypes)) return false;
        if (!AttentionUniqueItems.Equals(other.AttentionUniqueItems)) return false;
        if (LastRefreshTime != other.LastRefreshTime) return false;
        if (StallsNum != other.StallsNum) return false;
        if (CreditPoint != other.CreditPoint) return false;
        if (!SerialNumbers.Equals(other.SerialNumbers)) return false;
        if (!SkuQueue.Equals(other.SkuQueue)) return false;
        if (LastClientRefreshTime != other.LastClientRefreshTime) return false;
        // The static object.Equals form handles null on either side: both absent is equal, one
        // absent is not.
        if (!Equals(TradeAppoval, other.TradeAppoval)) return false;
        if (LowCreditAlertSent != other.LowCreditAlertSent) return false;
        if (AutoRemovedForLowCredit != other.AutoRemovedForLowCredit) return false;
        if (AutoRemovedForFunctionBan != other.AutoRemovedForFunctionBan) return false;
        if (CreditScoreRatio != other.CreditScoreRatio) return false;
        // Unknown fields count toward equality, so two messages that differ only in unrecognised
        // data are not equal.
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XOR-combines the hashes of fields that are present or non-default, starting from 1. XOR
    /// ignores order, and a field at its default adds nothing; for example, Version = 5 turns 1
    /// into 1 ^ 5 = 4 before the map hashes are mixed in.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Version != 0L) hash ^= Version.GetHashCode();
        if (SyncAllMark) hash ^= SyncAllMark.GetHashCode();
        // Maps are mixed in unconditionally; their hash depends on their contents.
        hash ^= TradeTimes.GetHashCode();
        hash ^= AttentionItemTypes.GetHashCode();
        hash ^= AttentionUniqueItems.GetHashCode();
        if (HasLastRefreshTime) hash ^= LastRefreshTime.GetHashCode();
        if (HasStallsNum) hash ^= StallsNum.GetHashCode();
        if (HasCreditPoint) hash ^= CreditPoint.GetHashCode();
        hash ^= SerialNumbers.GetHashCode();
        hash ^= SkuQueue.GetHashCode();
        if (HasLastClientRefreshTime) hash ^= LastClientRefreshTime.GetHashCode();
        // Checks the backing field so a null nested message adds nothing rather than dereferencing
        // it.
        if (tradeAppoval_ != null) hash ^= TradeAppoval.GetHashCode();
        if (HasLowCreditAlertSent) hash ^= LowCreditAlertSent.GetHashCode();
        if (HasAutoRemovedForLowCredit) hash ^= AutoRemovedForLowCredit.GetHashCode();
        if (HasAutoRemovedForFunctionBan) hash ^= AutoRemovedForFunctionBan.GetHashCode();
        if (HasCreditScoreRatio) hash ^= CreditScoreRatio.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    /// <summary>
    /// JSON diagnostic text of the current field values, also used by the DebuggerDisplay
    /// attribute.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    /// <summary>
    /// Hands off to the stream's raw-message writer, which calls InternalWriteTo below through
    /// IBufferMessage.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Writes fields in ascending field-number order, each as tag bytes followed by the value, then
    /// appends any unknown fields. CalculateSize must mirror these exact conditions or a
    /// length-prefixed parent would record the wrong size.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Version != 0L)
        {
            // Tag 8 is field 1 with varint wire type; one byte is enough for field numbers up to
            // 15.
            output.WriteRawTag(8);
            output.WriteInt64(Version);
        }
        if (SyncAllMark)
        {
            // Tag 16 is field 2 as a varint; a bool is encoded as varint 1.
            output.WriteRawTag(16);
            output.WriteBool(SyncAllMark);
        }
        // Each map writes one tagged entry per key/value pair using its codec; an empty map writes
        // nothing.
        tradeTimes_.WriteTo(ref output, _map_tradeTimes_codec);
        attentionItemTypes_.WriteTo(ref output, _map_attentionItemTypes_codec);
        attentionUniqueItems_.WriteTo(ref output, _map_attentionUniqueItems_codec);
        if (HasLastRefreshTime)
        {
            // Field 40 needs a two-byte tag: 320 as a varint is 192 (low seven bits 64 plus the
            // continuation bit) followed by 2.
            output.WriteRawTag(192, 2);
            output.WriteInt64(LastRefreshTime);
        }
        if (HasStallsNum)
        {
            // Tag 400 for field 50: varint bytes 144 and 3.
            output.WriteRawTag(144, 3);
            output.WriteInt32(StallsNum);
        }
        if (HasCreditPoint)
        {
            // Tag 480 for field 60: varint bytes 224 and 3.
            output.WriteRawTag(224, 3);
            output.WriteInt32(CreditPoint);
        }
        // Tags 562 and 642 come from the codecs built above for fields 70 and 80.
        serialNumbers_.WriteTo(ref output, _map_serialNumbers_codec);
        skuQueue_.WriteTo(ref output, _map_skuQueue_codec);
        if (HasLastClientRefreshTime)
        {
            // Tag 720 for field 90: varint bytes 208 and 5.
            output.WriteRawTag(208, 5);
            output.WriteInt64(LastClientRefreshTime);
        }
        if (tradeAppoval_ != null)
        {
            // Tag 802 for field 100 as length-delimited (162, 6); WriteMessage writes the nested
            // size before its bytes.
            output.WriteRawTag(162, 6);
            output.WriteMessage(TradeAppoval);
        }
        if (HasLowCreditAlertSent)
        {
            // Tag 880 for field 110: bytes 240 and 6.
            output.WriteRawTag(240, 6);
            output.WriteBool(LowCreditAlertSent);
        }
        if (HasAutoRemovedForLowCredit)
        {
            // Tag 960 for field 120: bytes 192 and 7.
            output.WriteRawTag(192, 7);
            output.WriteBool(AutoRemovedForLowCredit);
        }
        if (HasAutoRemovedForFunctionBan)
        {
            // Tag 1040 for field 130: bytes 144 and 8.
            output.WriteRawTag(144, 8);
            output.WriteBool(AutoRemovedForFunctionBan);
        }
        if (HasCreditScoreRatio)
        {
            // Tag 1120 for field 140: bytes 224 and 8; a negative int32 is sign-extended and takes
            // ten value bytes.
            output.WriteRawTag(224, 8);
            output.WriteInt32(CreditScoreRatio);
        }
        // Unrecognised fields captured while parsing are written back unchanged, after all known
        // fields.
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Returns the exact byte count InternalWriteTo would produce, using the same presence
    /// conditions; tags for fields 1 and 2 cost one byte and all later fields cost two.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // One tag byte plus the varint length; for example, Version = 300 gives 1 + 2 = 3 bytes,
        // and any negative value gives 1 + 10.
        if (Version != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(Version);
        // A bool is always a one-byte varint, so the size is fixed at tag plus one.
        if (SyncAllMark) size += 1 + 1;
        // Each map's codec sums the tagged, length-prefixed entries; an empty map adds 0.
        size += tradeTimes_.CalculateSize(_map_tradeTimes_codec);
        size += attentionItemTypes_.CalculateSize(_map_attentionItemTypes_codec);
        size += attentionUniqueItems_.CalculateSize(_map_attentionUniqueItems_codec);
        // Two tag bytes plus the varint; LastRefreshTime = 1000 needs two varint bytes, so 2 + 2 =
        // 4.
        if (HasLastRefreshTime) size += 2 + CodedOutputStream.ComputeInt64Size(LastRefreshTime);
        // ComputeInt32Size charges ten bytes for negative values because they are sign-extended to
        // 64 bits on the wire.
        if (HasStallsNum) size += 2 + CodedOutputStream.ComputeInt32Size(StallsNum);
        if (HasCreditPoint) size += 2 + CodedOutputStream.ComputeInt32Size(CreditPoint);
        size += serialNumbers_.CalculateSize(_map_serialNumbers_codec);
        size += skuQueue_.CalculateSize(_map_skuQueue_codec);
        if (HasLastClientRefreshTime) size += 2 + CodedOutputStream.ComputeInt64Size(LastClientRefreshTime);
        // ComputeMessageSize includes the nested message's length prefix as well as its body.
        if (tradeAppoval_ != null) size += 2 + CodedOutputStream.ComputeMessageSize(TradeAppoval);
        // Two tag bytes plus one bool byte each for the three optional bools.
        if (HasLowCreditAlertSent) size += 2 + 1;
        if (HasAutoRemovedForLowCredit) size += 2 + 1;
        if (HasAutoRemovedForFunctionBan) size += 2 + 1;
        if (HasCreditScoreRatio) size += 2 + CodedOutputStream.ComputeInt32Size(CreditScoreRatio);
        // Unknown fields add their own recorded size, matching the WriteTo call at the end of
        // InternalWriteTo.
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Overlays other onto this instance. Optional scalars are copied only when set in other,
    /// Version only when non-zero and SyncAllMark only when true, so a merge can never reset those
    /// two to 0 or false. A null argument does nothing.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DBUserTradeInfoIncrement other)
    {
        if (other == null) return;
        if (other.Version != 0L) Version = other.Version;
        if (other.SyncAllMark) SyncAllMark = other.SyncAllMark;
        // Map entries from other are added by key, and an entry with a key already present
        // replaces the existing one.
        tradeTimes_.MergeFrom(other.tradeTimes_);
        attentionItemTypes_.MergeFrom(other.attentionItemTypes_);
        attentionUniqueItems_.MergeFrom(other.attentionUniqueItems_);
        // Assigning through the setter also sets the local presence bit, so a field present in
        // other becomes present here.
        if (other.HasLastRefreshTime) LastRefreshTime = other.LastRefreshTime;
        if (other.HasStallsNum) StallsNum = other.StallsNum;
        if (other.HasCreditPoint) CreditPoint = other.CreditPoint;
        serialNumbers_.MergeFrom(other.serialNumbers_);
        skuQueue_.MergeFrom(other.skuQueue_);
        if (other.HasLastClientRefreshTime) LastClientRefreshTime = other.LastClientRefreshTime;
        // The nested message is merged into rather than replaced: an empty one is created when
        // this side has none, then the wrapper's own MergeFrom decides how its oneof case changes.
        if (other.tradeAppoval_ != null)
        {
            if (tradeAppoval_ == null) TradeAppoval = new Types.tradeAppovalFieldIncrement();
            TradeAppoval.MergeFrom(other.TradeAppoval);
        }
        if (other.HasLowCreditAlertSent) LowCreditAlertSent = other.LowCreditAlertSent;
        if (other.HasAutoRemovedForLowCredit) AutoRemovedForLowCredit = other.AutoRemovedForLowCredit;
        if (other.HasAutoRemovedForFunctionBan) AutoRemovedForFunctionBan = other.AutoRemovedForFunctionBan;
        if (other.HasCreditScoreRatio) CreditScoreRatio = other.CreditScoreRatio;
        // Combines both unknown-field sets; the result may be a new set, so it is reassigned.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Hands off to the stream's raw-message reader, which calls InternalMergeFrom below; parsing
    /// merges into existing state rather than clearing it first.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input or of the current length limit,
    /// and routes each known tag to its setter or map. Repeated scalar tags overwrite, so the last
    /// occurrence wins, and each one sets the presence bit even when its value is 0.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group; returning lets the enclosing reader check and
            // consume that end marker.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 8:
                    Version = input.ReadInt64();
                    break;
                case 16:
                    SyncAllMark = input.ReadBool();
                    break;
                // Each occurrence of tag 82 carries one map entry; AddEntriesFrom reads it and
                // stores it by key, so a later entry with the same key replaces an earlier one.
                case 82:
                    tradeTimes_.AddEntriesFrom(ref input, _map_tradeTimes_codec);
                    break;
                case 162:
                    attentionItemTypes_.AddEntriesFrom(ref input, _map_attentionItemTypes_codec);
                    break;
                case 242:
                    attentionUniqueItems_.AddEntriesFrom(ref input, _map_attentionUniqueItems_codec);
                    break;
                // Tag 320 is field 40 as a varint; the setter records presence alongside the
                // value.
                case 320:
                    LastRefreshTime = input.ReadInt64();
                    break;
                case 400:
                    StallsNum = input.ReadInt32();
                    break;
                case 480:
                    CreditPoint = input.ReadInt32();
                    break;
                case 562:
                    serialNumbers_.AddEntriesFrom(ref input, _map_serialNumbers_codec);
                    break;
                case 642:
                    skuQueue_.AddEntriesFrom(ref input, _map_skuQueue_codec);
                    break;
                case 720:
                    LastClientRefreshTime = input.ReadInt64();
                    break;
                // Tag 802 is field 100; an existing nested message is read into rather than
                // replaced, so two occurrences of this field combine.
                case 802:
                    if (tradeAppoval_ == null) TradeAppoval = new Types.tradeAppovalFieldIncrement();
                    input.ReadMessage(TradeAppoval);
                    break;
                case 880:
                    LowCreditAlertSent = input.ReadBool();
                    break;
                case 960:
                    AutoRemovedForLowCredit = input.ReadBool();
                    break;
                case 1040:
                    AutoRemovedForFunctionBan = input.ReadBool();
                    break;
                case 1120:
                    CreditScoreRatio = input.ReadInt32();
                    break;
                // Anything else, including a known field number sent with a different wire type
                // (field 1 as tag 10 instead of 8, for instance), is stored as an unknown field
                // and written back later.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }

    /// <summary>
    /// Holds the six wrapper messages used as map values and as the TradeAppoval field; their
    /// NestedTypes indices 0 to 5 follow the order they are declared here.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static class Types
    {
        /// <summary>
        /// Oneof wrapper for TradeTimes map values: int32 All (field 1), int32 Inc (field 2) or
        /// bool Del (field 3). Only one case is held at a time, in value_ as a boxed value, with
        /// valueCase_ recording which.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class tradeTimesFieldIncrement : IMessage<tradeTimesFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<tradeTimesFieldIncrement> _parser = new(() => new tradeTimesFieldIncrement());
            private UnknownFieldSet _unknownFields;
            /// <summary>
            /// Boxed int or bool, meaningful only together with valueCase_; it is null when the
            /// case is None.
            /// </summary>
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;
            public const int DelFieldNumber = 3;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<tradeTimesFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 0 among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[0];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeTimesFieldIncrement()
            {
            }

            /// <summary>
            /// Copies only the source's active case through the matching setter; a source in case
            /// None leaves this copy in None as well.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeTimesFieldIncrement(tradeTimesFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeTimesFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns 0 unless All is the active case, so reading it never throws even while
            /// another case's boxed value is stored.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int All
            {
                get => HasAll ? (int)value_ : 0;
                set
                {
                    // Assigning any case overwrites the single slot: after Inc = 5 then All = 3,
                    // the case is All and Inc reads 0.
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasAll => valueCase_ == ValueOneofCase.All;

            /// <summary>
            /// Clears only if All is active, so ClearAll leaves an active Inc or Del in place.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                if (HasAll) ClearValue();
            }

            /// <summary>
            /// Returns 0 unless Inc is active; the cast unboxes an int stored by the setter or by
            /// parsing.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int Inc
            {
                get => HasInc ? (int)value_ : 0;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasInc => valueCase_ == ValueOneofCase.Inc;

            /// <summary>
            /// Clears the slot only when Inc is the active case.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                if (HasInc) ClearValue();
            }

            /// <summary>
            /// Reads true only when Del is active and holds true; setting Del = false still makes
            /// Del the active case, and it is then written as tag 24 with value 0.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Del
            {
                get => HasDel && (bool)value_;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel) ClearValue();
            }

            /// <summary>
            /// Case values match the field numbers, so a case converts directly to the number it is
            /// written under.
            /// </summary>
            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            /// <summary>
            /// Resets to None and drops the boxed value; all getters then return their defaults.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as tradeTimesFieldIncrement);

            /// <summary>
            /// Compares each accessor, which yields defaults for inactive cases, and then the case
            /// itself; All = 0 and an empty wrapper match on every value and differ only on
            /// ValueCase.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(tradeTimesFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (All != other.All) return false;
                if (Inc != other.Inc) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Starts from 1, XORs in the active value and then the case number; All = 7 gives 1 ^
            /// 7 = 6, then 6 ^ 1 = 7, while an empty wrapper gives 1 ^ 0 = 1.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (HasAll) hash ^= All.GetHashCode();
                if (HasInc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// Because only one case can be active, at most one of tags 8, 16 and 24 is written,
            /// followed by any unknown fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalWriteTo(ref WriteContext output)
            {
                if (HasAll)
                {
                    output.WriteRawTag(8);
                    output.WriteInt32(All);
                }
                if (HasInc)
                {
                    output.WriteRawTag(16);
                    output.WriteInt32(Inc);
                }
                if (HasDel)
                {
                    output.WriteRawTag(24);
                    output.WriteBool(Del);
                }
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// One tag byte plus the value; Inc = -1 costs 1 + 10 = 11 bytes because negative int32
            /// values are sign-extended, and Del always costs 2.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (HasAll) size += 1 + CodedOutputStream.ComputeInt32Size(All);
                if (HasInc) size += 1 + CodedOutputStream.ComputeInt32Size(Inc);
                if (HasDel) size += 1 + 1;
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// Copies the source's active case over whatever case this instance holds; a source in
            /// None changes only the unknown fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(tradeTimesFieldIncrement other)
            {
                if (other == null) return;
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            /// <summary>
            /// Each known tag sets its case, so a stream holding tag 8 then tag 16 ends in case Inc
            /// with All reading 0.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    // Stops at an end-group marker and leaves it for the caller to check.
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        case 8:
                            All = input.ReadInt32();
                            break;
                        case 16:
                            Inc = input.ReadInt32();
                            break;
                        case 24:
                            Del = input.ReadBool();
                            break;
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Oneof wrapper for AttentionItemTypes map values: All holds a TradeCareInfo message, Inc
        /// a TradeCareInfoIncrement message and Del a bool, sharing the one value_ slot.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class attentionItemTypesFieldIncrement : IMessage<attentionItemTypesFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<attentionItemTypesFieldIncrement> _parser = new(() => new attentionItemTypesFieldIncrement());
            private UnknownFieldSet _unknownFields;
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;
            public const int DelFieldNumber = 3;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<attentionItemTypesFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 1 among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[1];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionItemTypesFieldIncrement()
            {
            }

            /// <summary>
            /// Message cases are cloned so the copy does not share the nested message objects with
            /// the source; Del is copied as a value.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionItemTypesFieldIncrement(attentionItemTypesFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionItemTypesFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns null unless All is active. Assigning null sets the case to None, clearing
            /// any other case that was held.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public TradeCareInfo All
            {
                get => valueCase_ == ValueOneofCase.All ? (TradeCareInfo)value_ : null;
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                }
            }

            /// <summary>
            /// Same pattern for the increment message: null when inactive, and assigning null
            /// clears the oneof.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public TradeCareInfoIncrement Inc
            {
                get => valueCase_ == ValueOneofCase.Inc ? (TradeCareInfoIncrement)value_ : null;
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                }
            }

            /// <summary>
            /// Del has no null form, so any assignment, true or false, selects the Del case.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Del
            {
                get => HasDel && (bool)value_;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel) ClearValue();
            }

            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            /// <summary>
            /// Resets to None; afterwards both message getters return null and Del reads false.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as attentionItemTypesFieldIncrement);

            /// <summary>
            /// Message cases are compared with the static object.Equals form, so two nulls (both
            /// inactive) count as equal; the case check then separates, for example, Del = false
            /// from None.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(attentionItemTypesFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (!Equals(All, other.All)) return false;
                if (!Equals(Inc, other.Inc)) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Only the active message is hashed, which keeps the getters' nulls out of the
            /// calculation; the case number is always mixed in.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// Tag 10 and tag 18 are fields 1 and 2 as length-delimited; WriteMessage writes each
            /// nested message behind its size.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// ComputeMessageSize counts the nested body plus its length prefix, and one more byte
            /// is added for the tag.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (valueCase_ == ValueOneofCase.All) size += 1 + CodedOutputStream.ComputeMessageSize(All);
                if (valueCase_ == ValueOneofCase.Inc) size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                if (HasDel) size += 1 + 1;
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// For message cases, this side's getter returns null unless the same case is active,
            /// so a new instance replaces a different active case; when the case already matches,
            /// the source's fields are merged into the existing message.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(attentionItemTypesFieldIncrement other)
            {
                if (other == null) return;
                switch (other.ValueCase)
                {
                    case ValueOneofCase.All:
                        if (All == null) All = new TradeCareInfo();
                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        if (Inc == null) Inc = new TradeCareInfoIncrement();
                        Inc.MergeFrom(other.Inc);
                        break;
                    case ValueOneofCase.Del:
                        Del = other.Del;
                        break;
                }
                _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        // Builds a fresh message, copies in the existing All only when All is
                        // already active, reads the wire data on top, then assigns it; two tag-10
                        // fields therefore combine, while a tag 10 after an active Inc replaces
                        // it.
                        case 10:
                        {
                            var subBuilder = new TradeCareInfo();
                            if (valueCase_ == ValueOneofCase.All) subBuilder.MergeFrom(All);
                            input.ReadMessage(subBuilder);
                            All = subBuilder;
                            break;
                        }
                        // Same build-merge-assign sequence for the increment message carried under
                        // tag 18.
                        case 18:
                        {
                            var subBuilder = new TradeCareInfoIncrement();
                            if (valueCase_ == ValueOneofCase.Inc) subBuilder.MergeFrom(Inc);
                            input.ReadMessage(subBuilder);
                            Inc = subBuilder;
                            break;
                        }
                        // Tag 24 is field 3 as a varint bool, which switches the case to Del.
                        case 24:
                            Del = input.ReadBool();
                            break;
                        // Unmatched tags, including a message field sent as a varint, are kept as
                        // unknown fields.
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Oneof wrapper for AttentionUniqueItems map values: int64 All (field 1), int64 Inc (field
        /// 2) or bool Del (field 3), boxed in value_ with valueCase_ recording which.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class attentionUniqueItemsFieldIncrement : IMessage<attentionUniqueItemsFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<attentionUniqueItemsFieldIncrement> _parser = new(() => new attentionUniqueItemsFieldIncrement());
            private UnknownFieldSet _unknownFields;
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;
            public const int DelFieldNumber = 3;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<attentionUniqueItemsFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 2 among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[2];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionUniqueItemsFieldIncrement()
            {
            }

            /// <summary>
            /// The cases are value types, so copying them through the setters is enough; the active
            /// case carries over and None stays None.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionUniqueItemsFieldIncrement(attentionUniqueItemsFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public attentionUniqueItemsFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns 0L unless All is active; the cast unboxes the long stored by the setter or
            /// by ReadInt64.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long All
            {
                get => HasAll ? (long)value_ : 0L;
                set
                {
                    // Storing boxes the long into the shared slot and replaces any previously
                    // active case.
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasAll => valueCase_ == ValueOneofCase.All;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                if (HasAll) ClearValue();
            }

            /// <summary>
            /// Returns 0L unless Inc is active.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long Inc
            {
                get => HasInc ? (long)value_ : 0L;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasInc => valueCase_ == ValueOneofCase.Inc;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                if (HasInc) ClearValue();
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Del
            {
                // True only when Del is active and its stored value is true.
                get => HasDel && (bool)value_;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel) ClearValue();
            }

            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            /// <summary>
            /// Resets to None and drops the stored value.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as attentionUniqueItemsFieldIncrement);

            /// <summary>
            /// Accessors give defaults for inactive cases, so the trailing case comparison is what
            /// tells Inc = 0 apart from All = 0.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(attentionUniqueItemsFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (All != other.All) return false;
                if (Inc != other.Inc) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// A long hashes as its low 32 bits XOR its high 32 bits; with All = 5 the result is 1
            /// ^ 5 ^ 1 = 5.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (HasAll) hash ^= All.GetHashCode();
                if (HasInc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// Writes at most one of tags 8, 16 and 24 as int64 or bool, then any unknown fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// One tag byte plus the int64 varint; All = 200 needs two value bytes (200 is above
            /// 127), giving 3.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (HasAll) size += 1 + CodedOutputStream.ComputeInt64Size(All);
                if (HasInc) size += 1 + CodedOutputStream.ComputeInt64Size(Inc);
                if (HasDel) size += 1 + 1;
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// Copies the source's active case over this one; the cases are plain values, so
            /// nothing nested is merged.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(attentionUniqueItemsFieldIncrement other)
            {
                if (other == null) return;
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            /// <summary>
            /// Reads int64 values for tags 8 and 16 and a bool for 24; the last case-bearing tag
            /// decides the final case.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        case 8:
                            All = input.ReadInt64();
                            break;
                        case 16:
                            Inc = input.ReadInt64();
                            break;
                        case 24:
                            Del = input.ReadBool();
                            break;
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Oneof wrapper for SerialNumbers map values with the same layout: int64 All, int64 Inc or
        /// bool Del in one boxed slot.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class serialNumbersFieldIncrement : IMessage<serialNumbersFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<serialNumbersFieldIncrement> _parser = new(() => new serialNumbersFieldIncrement());
            private UnknownFieldSet _unknownFields;
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;
            public const int DelFieldNumber = 3;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<serialNumbersFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 3 among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[3];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public serialNumbersFieldIncrement()
            {
            }

            /// <summary>
            /// Copies only the active case through its setter; unknown fields are cloned
            /// separately.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public serialNumbersFieldIncrement(serialNumbersFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public serialNumbersFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns 0L unless All is active; assigning selects All and discards any other case.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long All
            {
                get => HasAll ? (long)value_ : 0L;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasAll => valueCase_ == ValueOneofCase.All;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                if (HasAll) ClearValue();
            }

            /// <summary>
            /// Returns 0L unless Inc is active.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long Inc
            {
                get => HasInc ? (long)value_ : 0L;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasInc => valueCase_ == ValueOneofCase.Inc;

            /// <summary>
            /// Only an active Inc is cleared; another active case is left alone.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                if (HasInc) ClearValue();
            }

            /// <summary>
            /// Setting false still selects Del and writes tag 24 with value 0.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Del
            {
                get => HasDel && (bool)value_;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel) ClearValue();
            }

            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as serialNumbersFieldIncrement);

            /// <summary>
            /// The value checks use defaulted accessors, so the case comparison on the last value
            /// line is needed to tell an empty wrapper from one holding All = 0.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(serialNumbersFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (All != other.All) return false;
                if (Inc != other.Inc) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// XOR of the active value's hash, the case number and the unknown-field hash, starting
            /// from 1.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (HasAll) hash ^= All.GetHashCode();
                if (HasInc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// The single active case is written as tag 8, 16 or 24, so a wrapper in None writes
            /// only its unknown fields, if any.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// Inc = -1 costs 1 + 10 = 11 bytes; Del costs a fixed 2.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (HasAll) size += 1 + CodedOutputStream.ComputeInt64Size(All);
                if (HasInc) size += 1 + CodedOutputStream.ComputeInt64Size(Inc);
                if (HasDel) size += 1 + 1;
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// A null or None source leaves the active case unchanged; any other source case
            /// overwrites it.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(serialNumbersFieldIncrement other)
            {
                if (other == null) return;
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            /// <summary>
            /// Same tag dispatch as the other int64 wrappers; unmatched tags are kept in
            /// _unknownFields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        case 8:
                            All = input.ReadInt64();
                            break;
                        case 16:
                            Inc = input.ReadInt64();
                            break;
                        case 24:
                            Del = input.ReadBool();
                            break;
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Oneof wrapper for SkuQueue map values: int64 All, int64 Inc or bool Del sharing one
        /// boxed slot.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class skuQueueFieldIncrement : IMessage<skuQueueFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<skuQueueFieldIncrement> _parser = new(() => new skuQueueFieldIncrement());
            private UnknownFieldSet _unknownFields;
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;
            public const int DelFieldNumber = 3;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<skuQueueFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 4 among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[4];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public skuQueueFieldIncrement()
            {
            }

            /// <summary>
            /// Copies the source's active case; a None source leaves the copy in None.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public skuQueueFieldIncrement(skuQueueFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public skuQueueFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns 0L unless All is active.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long All
            {
                get => HasAll ? (long)value_ : 0L;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.All;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasAll => valueCase_ == ValueOneofCase.All;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearAll()
            {
                if (HasAll) ClearValue();
            }

            /// <summary>
            /// Returns 0L unless Inc is active; assigning selects Inc.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public long Inc
            {
                get => HasInc ? (long)value_ : 0L;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Inc;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasInc => valueCase_ == ValueOneofCase.Inc;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearInc()
            {
                if (HasInc) ClearValue();
            }

            /// <summary>
            /// True only while Del is active and holds true.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Del
            {
                get => HasDel && (bool)value_;
                set
                {
                    value_ = value;
                    valueCase_ = ValueOneofCase.Del;
                }
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool HasDel => valueCase_ == ValueOneofCase.Del;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearDel()
            {
                if (HasDel) ClearValue();
            }

            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
                Del = 3,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            /// <summary>
            /// Resets to None so all three getters fall back to their defaults.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as skuQueueFieldIncrement);

            /// <summary>
            /// Value checks go through defaulted accessors, then the case is compared, then unknown
            /// fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(skuQueueFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (All != other.All) return false;
                if (Inc != other.Inc) return false;
                if (Del != other.Del) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Mixes the active value and the case number into a hash that starts at 1.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (HasAll) hash ^= All.GetHashCode();
                if (HasInc) hash ^= Inc.GetHashCode();
                if (HasDel) hash ^= Del.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// Writes only the active case's tag and value, then any unknown fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// Mirrors InternalWriteTo: one tag byte plus the varint for All or Inc, or 2 bytes for
            /// Del.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (HasAll) size += 1 + CodedOutputStream.ComputeInt64Size(All);
                if (HasInc) size += 1 + CodedOutputStream.ComputeInt64Size(Inc);
                if (HasDel) size += 1 + 1;
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// The source's active case overwrites this instance's case; unknown fields are merged
            /// in all cases.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(skuQueueFieldIncrement other)
            {
                if (other == null) return;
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            /// <summary>
            /// Tags 8, 16 and 24 set their case; anything else goes to _unknownFields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        case 8:
                            All = input.ReadInt64();
                            break;
                        case 16:
                            Inc = input.ReadInt64();
                            break;
                        case 24:
                            Del = input.ReadBool();
                            break;
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Oneof wrapper for the TradeAppoval field with two message cases, TradeApprovalList as
        /// All and TradeApprovalListIncrement as Inc, and no Del case; presence of a case is read
        /// from ValueCase or a non-null getter.
        /// </summary>
        [DebuggerDisplay("{ToString(),nq}")]
        public sealed class tradeAppovalFieldIncrement : IMessage<tradeAppovalFieldIncrement>, IBufferMessage
        {
            private static readonly MessageParser<tradeAppovalFieldIncrement> _parser = new(() => new tradeAppovalFieldIncrement());
            private UnknownFieldSet _unknownFields;
            private object value_;
            private ValueOneofCase valueCase_ = ValueOneofCase.None;

            public const int AllFieldNumber = 1;
            public const int IncFieldNumber = 2;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageParser<tradeAppovalFieldIncrement> Parser => _parser;

            /// <summary>
            /// Position 5, the last entry among the parent descriptor's nested types.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public static MessageDescriptor Descriptor => DBUserTradeInfoIncrement.Descriptor.NestedTypes[5];

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            MessageDescriptor IMessage.Descriptor => Descriptor;

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeAppovalFieldIncrement()
            {
            }

            /// <summary>
            /// Clones the active message so the copy and the source don't share nested objects; a
            /// None source copies nothing.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeAppovalFieldIncrement(tradeAppovalFieldIncrement other) : this()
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

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public tradeAppovalFieldIncrement Clone() => new(this);

            /// <summary>
            /// Returns null unless All is active; assigning null sets the case to None.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public TradeApprovalList All
            {
                get => valueCase_ == ValueOneofCase.All ? (TradeApprovalList)value_ : null;
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                }
            }

            /// <summary>
            /// Returns null unless Inc is active; assigning a non-null message selects Inc and
            /// replaces All.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public TradeApprovalListIncrement Inc
            {
                get => valueCase_ == ValueOneofCase.Inc ? (TradeApprovalListIncrement)value_ : null;
                set
                {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                }
            }

            /// <summary>
            /// Two cases only, with values matching field numbers 1 and 2.
            /// </summary>
            public enum ValueOneofCase
            {
                None = 0,
                All = 1,
                Inc = 2,
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase => valueCase_;

            /// <summary>
            /// Resets to None; both getters then return null.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void ClearValue()
            {
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override bool Equals(object other) => Equals(other as tradeAppovalFieldIncrement);

            /// <summary>
            /// Null-tolerant message comparisons followed by the case check and the unknown fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public bool Equals(tradeAppovalFieldIncrement other)
            {
                if (ReferenceEquals(other, null)) return false;
                if (ReferenceEquals(other, this)) return true;
                if (!Equals(All, other.All)) return false;
                if (!Equals(Inc, other.Inc)) return false;
                if (ValueCase != other.ValueCase) return false;
                return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Only the active message is hashed, so the null inactive getter is never
            /// dereferenced.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
                int hash = 1;
                if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                hash ^= (int)valueCase_;
                if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                return hash;
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public override string ToString() => JsonFormatter.ToDiagnosticString(this);

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

            /// <summary>
            /// Tags 10 and 18 are fields 1 and 2 as length-delimited; only the active one is
            /// written.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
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
                _unknownFields?.WriteTo(ref output);
            }

            /// <summary>
            /// One tag byte plus the length-prefixed message size for the active case, plus unknown
            /// fields.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
                int size = 0;
                if (valueCase_ == ValueOneofCase.All) size += 1 + CodedOutputStream.ComputeMessageSize(All);
                if (valueCase_ == ValueOneofCase.Inc) size += 1 + CodedOutputStream.ComputeMessageSize(Inc);
                if (_unknownFields != null) size += _unknownFields.CalculateSize();
                return size;
            }

            /// <summary>
            /// Merges into an existing message of the same case; if this side holds the other case
            /// or none, a new empty message replaces it first and the source's fields are merged
            /// in.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(tradeAppovalFieldIncrement other)
            {
                if (other == null) return;
                switch (other.ValueCase)
                {
                    case ValueOneofCase.All:
                        if (All == null) All = new TradeApprovalList();
                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        if (Inc == null) Inc = new TradeApprovalListIncrement();
                        Inc.MergeFrom(other.Inc);
                        break;
                }
                _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

            /// <summary>
            /// Each message tag builds a fresh message, seeds it with the current one when that
            /// case is already active, reads into it and assigns it, so repeated tags merge and a
            /// switch of tag replaces the case.
            /// </summary>
            [DebuggerNonUserCode, GeneratedCode("protoc", null)]
            void IBufferMessage.InternalMergeFrom(ref ParseContext input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    if ((tag & 7) == 4) return;
                    switch (tag)
                    {
                        case 10:
                        {
                            var subBuilder = new TradeApprovalList();
                            if (valueCase_ == ValueOneofCase.All) subBuilder.MergeFrom(All);
                            input.ReadMessage(subBuilder);
                            All = subBuilder;
                            break;
                        }
                        case 18:
                        {
                            var subBuilder = new TradeApprovalListIncrement();
                            if (valueCase_ == ValueOneofCase.Inc) subBuilder.MergeFrom(Inc);
                            input.ReadMessage(subBuilder);
                            Inc = subBuilder;
                            break;
                        }
                        // Unmatched tags, including anything under field number 3, are kept as
                        // unknown fields.
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }
        }
    }
}
