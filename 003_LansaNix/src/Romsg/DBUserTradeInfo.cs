/*
 * Holds one user's trade-related state as a Protocol Buffers message and converts it to and from
 * the binary wire format. Data leaves through WriteTo, which passes to InternalWriteTo. It arrives
 * through Parser or MergeFrom(CodedInputStream), and both end in InternalMergeFrom. CalculateSize
 * must predict exactly the bytes InternalWriteTo emits. Scalars left at zero or false and a null
 * TradeAppoval are not written, so they read back as the same defaults. Tags the parser does not
 * recognise are kept in _unknownFields and written back out, so they survive a read-write round
 * trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DBUserTradeInfo : pb::IMessage<DBUserTradeInfo>
    , pb::IBufferMessage
{
    /// <summary>
    /// Each parse starts from a fresh empty instance produced by this factory and fills it through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DBUserTradeInfo> _parser = new pb::MessageParser<DBUserTradeInfo>(() => new DBUserTradeInfo());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in. Equals, GetHashCode,
    /// CalculateSize and InternalWriteTo all treat null as having no unknown fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DBUserTradeInfo> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // Index 10 into the file descriptor's message list. It has to stay in step with the order
      // of message declarations in the schema.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[10]; }
    }
    /// <summary>
    /// The explicit interface member returns the same static descriptor, so reflection through
    /// IMessage and through the type agree.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    public DBUserTradeInfo() {
    }
    /// <summary>
    /// Maps are cloned and TradeAppoval is cloned when present, so changing the copy's collections
    /// or nested list leaves the source untouched. Scalars are copied by value.
    /// </summary>
    public DBUserTradeInfo(DBUserTradeInfo other) : this() {
      ro3DefineSyncVersion_ = other.ro3DefineSyncVersion_;
      tradeTimes_ = other.tradeTimes_.Clone();
      attentionItemTypes_ = other.attentionItemTypes_.Clone();
      attentionUniqueItems_ = other.attentionUniqueItems_.Clone();
      lastRefreshTime_ = other.lastRefreshTime_;
      stallsNum_ = other.stallsNum_;
      creditPoint_ = other.creditPoint_;
      serialNumbers_ = other.serialNumbers_.Clone();
      skuQueue_ = other.skuQueue_.Clone();
      lastClientRefreshTime_ = other.lastClientRefreshTime_;
      tradeAppoval_ = other.tradeAppoval_ != null ? other.tradeAppoval_.Clone() : null;
      lowCreditAlertSent_ = other.lowCreditAlertSent_;
      autoRemovedForLowCredit_ = other.autoRemovedForLowCredit_;
      autoRemovedForFunctionBan_ = other.autoRemovedForFunctionBan_;
      creditScoreRatio_ = other.creditScoreRatio_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }
    /// <summary>
    /// Produces an independent copy through the copy constructor.
    /// </summary>
    public DBUserTradeInfo Clone() {
      return new DBUserTradeInfo(this);
    }
    /// <summary>Field number for the "Ro3DefineSyncVersion" field.</summary>
    public const int Ro3DefineSyncVersionFieldNumber = 9998;
    /// <summary>
    /// Field number 9998 gives this value a tag of 79984, which takes three bytes on the wire
    /// instead of the one byte that fields 1 to 14 need.
    /// </summary>
    private long ro3DefineSyncVersion_;
    public long Ro3DefineSyncVersion {
      get { return ro3DefineSyncVersion_; }
      set {
        ro3DefineSyncVersion_ = value;
      }
    }
    /// <summary>Field number for the "TradeTimes" field.</summary>
    public const int TradeTimesFieldNumber = 1;
    /// <summary>
    /// Inside each entry, key tag 8 is field 1 as a varint and value tag 16 is field 2 as a varint.
    /// The final 10 is the tag of a whole entry: field 1, length-delimited (1&lt;&lt;3|2).
    /// </summary>
    private static readonly pbc::MapField<int, int>.Codec _map_tradeTimes_codec
        = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 10);
    /// <summary>
    /// This map is readonly and has no setter, so callers edit its contents in place. The copy
    /// constructor, MergeFrom and the parser rely on it never being null.
    /// </summary>
    private readonly pbc::MapField<int, int> tradeTimes_ = new pbc::MapField<int, int>();
    public pbc::MapField<int, int> TradeTimes {
      get { return tradeTimes_; }
    }
    /// <summary>Field number for the "AttentionItemTypes" field.</summary>
    public const int AttentionItemTypesFieldNumber = 2;
    /// <summary>
    /// The value tag is 18 because each value is a length-delimited TradeCareInfo message. The
    /// entry tag 18 is field 2, length-delimited (2&lt;&lt;3|2).
    /// </summary>
    private static readonly pbc::MapField<int, TradeCareInfo>.Codec _map_attentionItemTypes_codec
        = new pbc::MapField<int, TradeCareInfo>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.TradeCareInfo.Parser), 18);
    private readonly pbc::MapField<int, TradeCareInfo> attentionItemTypes_ = new pbc::MapField<int, TradeCareInfo>();
    public pbc::MapField<int, TradeCareInfo> AttentionItemTypes {
      get { return attentionItemTypes_; }
    }
    /// <summary>Field number for the "AttentionUniqueItems" field.</summary>
    public const int AttentionUniqueItemsFieldNumber = 3;
    /// <summary>
    /// Key tag 10 marks a length-delimited string whose default is the empty string. The entry tag
    /// 26 is field 3, length-delimited (3&lt;&lt;3|2).
    /// </summary>
    private static readonly pbc::MapField<string, long>.Codec _map_attentionUniqueItems_codec
        = new pbc::MapField<string, long>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForInt64(16), 26);
    private readonly pbc::MapField<string, long> attentionUniqueItems_ = new pbc::MapField<string, long>();
    public pbc::MapField<string, long> AttentionUniqueItems {
      get { return attentionUniqueItems_; }
    }
    /// <summary>Field number for the "LastRefreshTime" field.</summary>
    public const int LastRefreshTimeFieldNumber = 4;
    private long lastRefreshTime_;
    public long LastRefreshTime {
      get { return lastRefreshTime_; }
      set {
        lastRefreshTime_ = value;
      }
    }
    /// <summary>Field number for the "StallsNum" field.</summary>
    public const int StallsNumFieldNumber = 5;
    private int stallsNum_;
    public int StallsNum {
      get { return stallsNum_; }
      set {
        stallsNum_ = value;
      }
    }
    /// <summary>Field number for the "CreditPoint" field.</summary>
    public const int CreditPointFieldNumber = 6;
    private int creditPoint_;
    public int CreditPoint {
      get { return creditPoint_; }
      set {
        creditPoint_ = value;
      }
    }
    /// <summary>Field number for the "SerialNumbers" field.</summary>
    public const int SerialNumbersFieldNumber = 7;
    /// <summary>
    /// This map has the same key and value layout as AttentionUniqueItems. Only the entry tag
    /// differs: 58 is 7&lt;&lt;3|2.
    /// </summary>
    private static readonly pbc::MapField<string, long>.Codec _map_serialNumbers_codec
        = new pbc::MapField<string, long>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForInt64(16), 58);
    private readonly pbc::MapField<string, long> serialNumbers_ = new pbc::MapField<string, long>();
    public pbc::MapField<string, long> SerialNumbers {
      get { return serialNumbers_; }
    }
    /// <summary>Field number for the "SkuQueue" field.</summary>
    public const int SkuQueueFieldNumber = 8;
    /// <summary>
    /// The entry tag 66 is 8&lt;&lt;3|2. Otherwise this map is laid out like SerialNumbers.
    /// </summary>
    private static readonly pbc::MapField<string, long>.Codec _map_skuQueue_codec
        = new pbc::MapField<string, long>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForInt64(16), 66);
    private readonly pbc::MapField<string, long> skuQueue_ = new pbc::MapField<string, long>();
    public pbc::MapField<string, long> SkuQueue {
      get { return skuQueue_; }
    }
    /// <summary>Field number for the "LastClientRefreshTime" field.</summary>
    public const int LastClientRefreshTimeFieldNumber = 9;
    private long lastClientRefreshTime_;
    public long LastClientRefreshTime {
      get { return lastClientRefreshTime_; }
      set {
        lastClientRefreshTime_ = value;
      }
    }
    /// <summary>Field number for the "TradeAppoval" field.</summary>
    public const int TradeAppovalFieldNumber = 10;
    /// <summary>
    /// Null means the field is absent. InternalWriteTo then skips it, and parsing or merging
    /// creates the object on demand.
    /// </summary>
    private global::Romsg.TradeApprovalList tradeAppoval_;
    public global::Romsg.TradeApprovalList TradeAppoval {
      get { return tradeAppoval_; }
      set {
        tradeAppoval_ = value;
      }
    }
    /// <summary>Field number for the "LowCreditAlertSent" field.</summary>
    public const int LowCreditAlertSentFieldNumber = 11;
    private bool lowCreditAlertSent_;
    public bool LowCreditAlertSent {
      get { return lowCreditAlertSent_; }
      set {
        lowCreditAlertSent_ = value;
      }
    }
    /// <summary>Field number for the "AutoRemovedForLowCredit" field.</summary>
    public const int AutoRemovedForLowCreditFieldNumber = 12;
    private bool autoRemovedForLowCredit_;
    public bool AutoRemovedForLowCredit {
      get { return autoRemovedForLowCredit_; }
      set {
        autoRemovedForLowCredit_ = value;
      }
    }
    /// <summary>Field number for the "AutoRemovedForFunctionBan" field.</summary>
    public const int AutoRemovedForFunctionBanFieldNumber = 13;
    private bool autoRemovedForFunctionBan_;
    public bool AutoRemovedForFunctionBan {
      get { return autoRemovedForFunctionBan_; }
      set {
        autoRemovedForFunctionBan_ = value;
      }
    }
    /// <summary>Field number for the "CreditScoreRatio" field.</summary>
    public const int CreditScoreRatioFieldNumber = 14;
    private int creditScoreRatio_;
    public int CreditScoreRatio {
      get { return creditScoreRatio_; }
      set {
        creditScoreRatio_ = value;
      }
    }
    public override bool Equals(object other) {
      return Equals(other as DBUserTradeInfo);
    }
    /// <summary>
    /// Compares every field, with maps compared by content and unknown fields included.
    /// object.Equals treats two null TradeAppoval values as equal and a null against a non-null as
    /// unequal.
    /// </summary>
    public bool Equals(DBUserTradeInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Ro3DefineSyncVersion != other.Ro3DefineSyncVersion) return false;
      if (!TradeTimes.Equals(other.TradeTimes)) return false;
      if (!AttentionItemTypes.Equals(other.AttentionItemTypes)) return false;
      if (!AttentionUniqueItems.Equals(other.AttentionUniqueItems)) return false;
      if (LastRefreshTime != other.LastRefreshTime) return false;
      if (StallsNum != other.StallsNum) return false;
      if (CreditPoint != other.CreditPoint) return false;
      if (!SerialNumbers.Equals(other.SerialNumbers)) return false;
      if (!SkuQueue.Equals(other.SkuQueue)) return false;
      if (LastClientRefreshTime != other.LastClientRefreshTime) return false;
      if (!object.Equals(TradeAppoval, other.TradeAppoval)) return false;
      if (LowCreditAlertSent != other.LowCreditAlertSent) return false;
      if (AutoRemovedForLowCredit != other.AutoRemovedForLowCredit) return false;
      if (AutoRemovedForFunctionBan != other.AutoRemovedForFunctionBan) return false;
      if (CreditScoreRatio != other.CreditScoreRatio) return false;
      return Equals(_unknownFields, other._unknownFields);
    }
    public override int GetHashCode() {
      // XORs the hashes of the fields together. Scalars at their default are skipped, and equal
      // messages hold equal values, so equal messages always get equal hashes.
      int hash = 1;
      if (Ro3DefineSyncVersion != 0L) hash ^= Ro3DefineSyncVersion.GetHashCode();
      hash ^= TradeTimes.GetHashCode();
      hash ^= AttentionItemTypes.GetHashCode();
      hash ^= AttentionUniqueItems.GetHashCode();
      if (LastRefreshTime != 0L) hash ^= LastRefreshTime.GetHashCode();
      if (StallsNum != 0) hash ^= StallsNum.GetHashCode();
      if (CreditPoint != 0) hash ^= CreditPoint.GetHashCode();
      hash ^= SerialNumbers.GetHashCode();
      hash ^= SkuQueue.GetHashCode();
      if (LastClientRefreshTime != 0L) hash ^= LastClientRefreshTime.GetHashCode();
      if (tradeAppoval_ != null) hash ^= TradeAppoval.GetHashCode();
      if (LowCreditAlertSent != false) hash ^= LowCreditAlertSent.GetHashCode();
      if (AutoRemovedForLowCredit != false) hash ^= AutoRemovedForLowCredit.GetHashCode();
      if (AutoRemovedForFunctionBan != false) hash ^= AutoRemovedForFunctionBan.GetHashCode();
      if (CreditScoreRatio != 0) hash ^= CreditScoreRatio.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }
    public override string ToString() {
      // Renders the message as diagnostic JSON for logs and the debugger display.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes to InternalWriteTo below, which does the actual encoding.
      output.WriteRawMessage(this);
    }
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order, with 9998 last. The parser accepts any
      // order, so this order only affects the exact bytes produced.
      tradeTimes_.WriteTo(ref output, _map_tradeTimes_codec);
      attentionItemTypes_.WriteTo(ref output, _map_attentionItemTypes_codec);
      attentionUniqueItems_.WriteTo(ref output, _map_attentionUniqueItems_codec);
      if (LastRefreshTime != 0L) {
        // Tag 32 is 4<<3|0: field 4 with varint wire type. Tags 40, 48, 72, 88, 96, 104 and 112
        // below follow the same rule for fields 5, 6, 9, 11, 12, 13 and 14.
        output.WriteRawTag(32);
        output.WriteInt64(LastRefreshTime);
      }
      if (StallsNum != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(StallsNum);
      }
      if (CreditPoint != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(CreditPoint);
      }
      serialNumbers_.WriteTo(ref output, _map_serialNumbers_codec);
      skuQueue_.WriteTo(ref output, _map_skuQueue_codec);
      if (LastClientRefreshTime != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(LastClientRefreshTime);
      }
      if (tradeAppoval_ != null) {
        // Tag 82 is 10<<3|2. WriteMessage writes a length prefix before the nested contents.
        output.WriteRawTag(82);
        output.WriteMessage(TradeAppoval);
      }
      if (LowCreditAlertSent != false) {
        output.WriteRawTag(88);
        output.WriteBool(LowCreditAlertSent);
      }
      if (AutoRemovedForLowCredit != false) {
        output.WriteRawTag(96);
        output.WriteBool(AutoRemovedForLowCredit);
      }
      if (AutoRemovedForFunctionBan != false) {
        output.WriteRawTag(104);
        output.WriteBool(AutoRemovedForFunctionBan);
      }
      if (CreditScoreRatio != 0) {
        output.WriteRawTag(112);
        output.WriteInt32(CreditScoreRatio);
      }
      if (Ro3DefineSyncVersion != 0L) {
        // These three bytes are 79984 (9998<<3) as a varint. 79984 mod 128 is 112, and 112 plus
        // the continuation bit 128 gives 240. 79984>>7 is 624, and 624 mod 128 is 112, which gives
        // 240 again. 624>>7 is 4, the last byte.
        output.WriteRawTag(240, 240, 4);
        output.WriteInt64(Ro3DefineSyncVersion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    /// <summary>
    /// The size must match InternalWriteTo byte for byte. A field added to or changed in one method
    /// has to be changed the same way in the other.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (Ro3DefineSyncVersion != 0L) {
        // The 3 counts the three tag bytes written for field 9998.
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSyncVersion);
      }
      size += tradeTimes_.CalculateSize(_map_tradeTimes_codec);
      size += attentionItemTypes_.CalculateSize(_map_attentionItemTypes_codec);
      size += attentionUniqueItems_.CalculateSize(_map_attentionUniqueItems_codec);
      if (LastRefreshTime != 0L) {
        // The 1 is the single tag byte that any field number up to 15 needs with these wire types.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(LastRefreshTime);
      }
      if (StallsNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(StallsNum);
      }
      if (CreditPoint != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CreditPoint);
      }
      size += serialNumbers_.CalculateSize(_map_serialNumbers_codec);
      size += skuQueue_.CalculateSize(_map_skuQueue_codec);
      if (LastClientRefreshTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(LastClientRefreshTime);
      }
      if (tradeAppoval_ != null) {
        // ComputeMessageSize already includes the length prefix of the nested message.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TradeAppoval);
      }
      if (LowCreditAlertSent != false) {
        // A bool costs one tag byte plus one value byte, because only true is written.
        size += 1 + 1;
      }
      if (AutoRemovedForLowCredit != false) {
        size += 1 + 1;
      }
      if (AutoRemovedForFunctionBan != false) {
        size += 1 + 1;
      }
      if (CreditScoreRatio != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CreditScoreRatio);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    /// <summary>
    /// A null source is ignored. Scalars are overwritten only when the source is nonzero or true,
    /// so a merge can never reset a value to zero or false. Map entries from the source replace
    /// entries with the same key and add new ones. TradeAppoval is merged field by field.
    /// </summary>
    public void MergeFrom(DBUserTradeInfo other) {
      if (other == null) {
        return;
      }
      if (other.Ro3DefineSyncVersion != 0L) {
        Ro3DefineSyncVersion = other.Ro3DefineSyncVersion;
      }
      tradeTimes_.MergeFrom(other.tradeTimes_);
      attentionItemTypes_.MergeFrom(other.attentionItemTypes_);
      attentionUniqueItems_.MergeFrom(other.attentionUniqueItems_);
      if (other.LastRefreshTime != 0L) {
        LastRefreshTime = other.LastRefreshTime;
      }
      if (other.StallsNum != 0) {
        StallsNum = other.StallsNum;
      }
      if (other.CreditPoint != 0) {
        CreditPoint = other.CreditPoint;
      }
      serialNumbers_.MergeFrom(other.serialNumbers_);
      skuQueue_.MergeFrom(other.skuQueue_);
      if (other.LastClientRefreshTime != 0L) {
        LastClientRefreshTime = other.LastClientRefreshTime;
      }
      if (other.tradeAppoval_ != null) {
        // An empty list is created only when none exists, so an existing TradeAppoval is merged
        // into rather than replaced.
        if (tradeAppoval_ == null) {
          TradeAppoval = new global::Romsg.TradeApprovalList();
        }
        TradeAppoval.MergeFrom(other.TradeAppoval);
      }
      if (other.LowCreditAlertSent != false) {
        LowCreditAlertSent = other.LowCreditAlertSent;
      }
      if (other.AutoRemovedForLowCredit != false) {
        AutoRemovedForLowCredit = other.AutoRemovedForLowCredit;
      }
      if (other.AutoRemovedForFunctionBan != false) {
        AutoRemovedForFunctionBan = other.AutoRemovedForFunctionBan;
      }
      if (other.CreditScoreRatio != 0) {
        CreditScoreRatio = other.CreditScoreRatio;
      }
      // The source's unknown fields are combined with this message's own, so neither set is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group. Returning here lets an enclosing group reader see its own end
        // tag.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below lands here, including a known field number arriving with an
            // unexpected wire type, and is kept for re-serialisation.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag 10 occurrence carries one map entry. If a key appears twice, the later
            // entry replaces the earlier one.
            tradeTimes_.AddEntriesFrom(ref input, _map_tradeTimes_codec);
            break;
          }
          case 18: {
            attentionItemTypes_.AddEntriesFrom(ref input, _map_attentionItemTypes_codec);
            break;
          }
          case 26: {
            attentionUniqueItems_.AddEntriesFrom(ref input, _map_attentionUniqueItems_codec);
            break;
          }
          case 32: {
            // If a scalar field appears more than once, the last value read wins.
            LastRefreshTime = input.ReadInt64();
            break;
          }
          case 40: {
            StallsNum = input.ReadInt32();
            break;
          }
          case 48: {
            CreditPoint = input.ReadInt32();
            break;
          }
          case 58: {
            serialNumbers_.AddEntriesFrom(ref input, _map_serialNumbers_codec);
            break;
          }
          case 66: {
            skuQueue_.AddEntriesFrom(ref input, _map_skuQueue_codec);
            break;
          }
          case 72: {
            LastClientRefreshTime = input.ReadInt64();
            break;
          }
          case 82: {
            // Repeated occurrences of field 10 merge into the same object instead of replacing it.
            if (tradeAppoval_ == null) {
              TradeAppoval = new global::Romsg.TradeApprovalList();
            }
            input.ReadMessage(TradeAppoval);
            break;
          }
          case 88: {
            LowCreditAlertSent = input.ReadBool();
            break;
          }
          case 96: {
            AutoRemovedForLowCredit = input.ReadBool();
            break;
          }
          case 104: {
            AutoRemovedForFunctionBan = input.ReadBool();
            break;
          }
          case 112: {
            CreditScoreRatio = input.ReadInt32();
            break;
          }
          // 79984 is the tag value decoded from the three bytes 240, 240, 4 written for
          // Ro3DefineSyncVersion.
          case 79984: {
            Ro3DefineSyncVersion = input.ReadInt64();
            break;
          }
        }
      }
    }
}
#endregion
}
#endregion
