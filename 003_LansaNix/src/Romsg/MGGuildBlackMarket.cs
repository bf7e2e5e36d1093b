/*
 * Defines two messages in the Protocol Buffers (proto3) wire format: a market stall entry (stall
 * id, unit price, total and remaining counts, and two millisecond times) and a trade record (order
 * id, record type, price, count, fee, counterpart guild id, trade time, read flag). The static
 * reflection class builds the file descriptor once, and each message's Descriptor property indexes
 * into it. Each message follows the same path: Parser creates empty instances, InternalMergeFrom
 * fills them from wire tags, and CalculateSize and InternalWriteTo must agree on which fields are
 * emitted. Zero-valued and empty fields are never written, and tags the code does not recognise
 * are kept in _unknownFields so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGGuildBlackMarket.proto</summary>
  public static partial class MGGuildBlackMarketReflection {

    #region Descriptor
    /// <summary>File descriptor for MGGuildBlackMarket.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor first, so callers always see the built
      // descriptor and never null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never replaced afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per app domain, before the first access to any static member of this class.
    /// </summary>
    static MGGuildBlackMarketReflection() {
      // The Base64 text is the serialized schema for both messages. It must match the field
      // numbers and tags used in the message classes below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpNR0d1aWxkQmxhY2tNYXJrZXQucHJvdG8SBXJvbXNnItIBChBCbGFja01h",
            "cmtldFN0YWNrEhcKD3N0YWxsX3VuaXF1ZV9pZBgBIAEoCRIXCg91bml0X3By",
            "aWNlGAMgASgDEhQKDHRvdGFsX2NvdW50GAQgASgDEhYKDnJlbWFpbl9jb3Vu",
            "dBgFIAEoAxIeChZkaXNwbGF5X2F2YWlsYWJsZV90aW1lX21zGAYgASgDEhcK",
            "D2V4cGlyZV90aW1lX21zGAcgASgDIr0BChRCbGFja01hcmtldFRyYWRlUmVj",
            "b3JkEhAKCG9yZGVyX2lkGAEgASgJEhMKC3JlY29yZF90eXBlGAIgASgFEhcK",
            "D3VuaXRfcHJpY2UYAyABKAMSDQoFY291bnQYBCABKAMSCwoDZmVlGAUgASgD",
            "EhoKEmNvdW50ZXJwYXJ0X2d1aWxkX2lkGAYgASgDEhQKDHRyYWRlX3RpbWVf",
            "bXMYByABKAMSDwoHaXNfcmVhZBgIIAEoCGIGcHJvdG8z"));
      // The array of GeneratedClrTypeInfo entries is positional. Entry 0 must describe
      // BlackMarketStack and entry 1 BlackMarketTradeRecord, because the Descriptor properties
      // read MessageTypes[0] and MessageTypes[1]. Each name array lists property names in the
      // schema's field order, which reflection and JSON formatting rely on.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketStack), global::Romsg.BlackMarketStack.Parser, new[]{ "StallUniqueId", "UnitPrice", "TotalCount", "RemainCount", "DisplayAvailableTimeMs", "ExpireTimeMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketTradeRecord), global::Romsg.BlackMarketTradeRecord.Parser, new[]{ "OrderId", "RecordType", "UnitPrice", "Count", "Fee", "CounterpartGuildId", "TradeTimeMs", "IsRead" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #region Messages
  /// <summary>
  ///摊位/预约座信息
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BlackMarketStack : pb::IMessage<BlackMarketStack>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser per type; its factory hands out a fresh empty instance for each parse, so
    /// parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<BlackMarketStack> _parser = new pb::MessageParser<BlackMarketStack>(() => new BlackMarketStack());
    /// <summary>
    /// Stays null until a parse meets a tag the switch does not handle, or until a merge or clone
    /// brings unknown data in; every later use checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BlackMarketStack> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message declared in the descriptor; reordering the
      // schema would break this lookup.
      get { return global::Romsg.MGGuildBlackMarketReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketStack() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketStack(BlackMarketStack other) : this() {
      // A plain field copy is enough for the string, because .NET strings are immutable, and for
      // the value-type longs.
      stallUniqueId_ = other.stallUniqueId_;
      unitPrice_ = other.unitPrice_;
      totalCount_ = other.totalCount_;
      remainCount_ = other.remainCount_;
      displayAvailableTimeMs_ = other.displayAvailableTimeMs_;
      expireTimeMs_ = other.expireTimeMs_;
      // The unknown-field set is mutable, so it is cloned rather than shared; a later merge into
      // the copy then leaves the source untouched.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketStack Clone() {
      // Returns an independent instance through the copy constructor; changing the clone never
      // affects this object.
      return new BlackMarketStack(this);
    }

    /// <summary>Field number for the "stall_unique_id" field.</summary>
    public const int StallUniqueIdFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string, not null, so Length checks elsewhere never hit a null reference.
    /// </summary>
    private string stallUniqueId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StallUniqueId {
      get { return stallUniqueId_; }
      set {
        // Null is rejected with an ArgumentNullException, which keeps the non-null rule that
        // GetHashCode, CalculateSize and InternalWriteTo depend on.
        stallUniqueId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "unit_price" field.</summary>
    public const int UnitPriceFieldNumber = 3;
    /// <summary>
    /// The numbering jumps from 1 to 3. A field-2 tag arriving on the wire therefore goes to the
    /// default branch of InternalMergeFrom and is kept as unknown.
    /// </summary>
    private long unitPrice_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long UnitPrice {
      get { return unitPrice_; }
      set {
        unitPrice_ = value;
      }
    }

    /// <summary>Field number for the "total_count" field.</summary>
    public const int TotalCountFieldNumber = 4;
    private long totalCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TotalCount {
      get { return totalCount_; }
      set {
        totalCount_ = value;
      }
    }

    /// <summary>Field number for the "remain_count" field.</summary>
    public const int RemainCountFieldNumber = 5;
    private long remainCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long RemainCount {
      get { return remainCount_; }
      set {
        remainCount_ = value;
      }
    }

    /// <summary>Field number for the "display_available_time_ms" field.</summary>
    public const int DisplayAvailableTimeMsFieldNumber = 6;
    private long displayAvailableTimeMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long DisplayAvailableTimeMs {
      get { return displayAvailableTimeMs_; }
      set {
        displayAvailableTimeMs_ = value;
      }
    }

    /// <summary>Field number for the "expire_time_ms" field.</summary>
    public const int ExpireTimeMsFieldNumber = 7;
    private long expireTimeMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ExpireTimeMs {
      get { return expireTimeMs_; }
      set {
        expireTimeMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast yields null for any other type, and the typed overload then returns false.
      return Equals(other as BlackMarketStack);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BlackMarketStack other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // A reference shortcut that skips the per-field comparison when both sides are the same
      // object.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (StallUniqueId != other.StallUniqueId) return false;
      if (UnitPrice != other.UnitPrice) return false;
      if (TotalCount != other.TotalCount) return false;
      if (RemainCount != other.RemainCount) return false;
      if (DisplayAvailableTimeMs != other.DisplayAvailableTimeMs) return false;
      if (ExpireTimeMs != other.ExpireTimeMs) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unparsed data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields at their default values are left out, so a fresh instance hashes to 1. XOR also
      // means equal values cancel: with TotalCount = RemainCount = 5 and everything else at
      // default, the two terms XOR away and the hash is 1 again. Equals still tells such objects
      // apart.
      int hash = 1;
      if (StallUniqueId.Length != 0) hash ^= StallUniqueId.GetHashCode();
      if (UnitPrice != 0L) hash ^= UnitPrice.GetHashCode();
      if (TotalCount != 0L) hash ^= TotalCount.GetHashCode();
      if (RemainCount != 0L) hash ^= RemainCount.GetHashCode();
      if (DisplayAvailableTimeMs != 0L) hash ^= DisplayAvailableTimeMs.GetHashCode();
      if (ExpireTimeMs != 0L) hash ^= ExpireTimeMs.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage sends the work to InternalWriteTo below, using the stream's buffer.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Proto3 omits defaults, so an empty id is not written at all; a reader then sees the same
      // empty string.
      if (StallUniqueId.Length != 0) {
        // A tag is (field number << 3) | wire type: field 1 with length-delimited type 2 gives 8 +
        // 2 = 10, and the string's length prefix and UTF-8 bytes follow.
        output.WriteRawTag(10);
        output.WriteString(StallUniqueId);
      }
      if (UnitPrice != 0L) {
        // Field 3 with varint type 0 gives 3 << 3 = 24. Fields 4 to 7 follow the same rule: 32,
        // 40, 48 and 56.
        output.WriteRawTag(24);
        output.WriteInt64(UnitPrice);
      }
      if (TotalCount != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(TotalCount);
      }
      if (RemainCount != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(RemainCount);
      }
      if (DisplayAvailableTimeMs != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(DisplayAvailableTimeMs);
      }
      if (ExpireTimeMs != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(ExpireTimeMs);
      }
      // Unknown fields are written after the known ones, so data this class could not interpret is
      // passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, under the same conditions, because
      // callers size buffers from this result.
      int size = 0;
      if (StallUniqueId.Length != 0) {
        // Every tag here fits in one byte because the field numbers are below 16. An id of 5 ASCII
        // characters costs 1 tag + 1 length + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StallUniqueId);
      }
      if (UnitPrice != 0L) {
        // Int64 varints take 7 bits per byte: UnitPrice 300 needs 2 bytes, so 3 in total. A
        // negative value always takes 10 varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(UnitPrice);
      }
      if (TotalCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotalCount);
      }
      if (RemainCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RemainCount);
      }
      if (DisplayAvailableTimeMs != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(DisplayAvailableTimeMs);
      }
      if (ExpireTimeMs != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ExpireTimeMs);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BlackMarketStack other) {
      // A null source is ignored, so merging null leaves this object unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. A field that is zero or empty in the source can never
      // reset a value here; to clear a field, set it directly.
      if (other.StallUniqueId.Length != 0) {
        StallUniqueId = other.StallUniqueId;
      }
      if (other.UnitPrice != 0L) {
        UnitPrice = other.UnitPrice;
      }
      if (other.TotalCount != 0L) {
        TotalCount = other.TotalCount;
      }
      if (other.RemainCount != 0L) {
        RemainCount = other.RemainCount;
      }
      if (other.DisplayAvailableTimeMs != 0L) {
        DisplayAvailableTimeMs = other.DisplayAvailableTimeMs;
      }
      if (other.ExpireTimeMs != 0L) {
        ExpireTimeMs = other.ExpireTimeMs;
      }
      // Combines both unknown sets, creating one when this side has none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage sends the work to InternalMergeFrom, which merges into the existing values
      // instead of clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; fields seen more than once
      // keep the last value read.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Returning here lets an enclosing group parse
        // continue from the right place.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag without a case, including a different wire type for a known field number, is
            // stored verbatim rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Goes through the property setter, so the null check also applies to parsed data.
            StallUniqueId = input.ReadString();
            break;
          }
          case 24: {
            UnitPrice = input.ReadInt64();
            break;
          }
          case 32: {
            TotalCount = input.ReadInt64();
            break;
          }
          case 40: {
            RemainCount = input.ReadInt64();
            break;
          }
          case 48: {
            DisplayAvailableTimeMs = input.ReadInt64();
            break;
          }
          case 56: {
            ExpireTimeMs = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///交易记录
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BlackMarketTradeRecord : pb::IMessage<BlackMarketTradeRecord>
      , pb::IBufferMessage
  {
    /// <summary>
    /// A separate parser instance for this type, built the same way as the one for
    /// BlackMarketStack.
    /// </summary>
    private static readonly pb::MessageParser<BlackMarketTradeRecord> _parser = new pb::MessageParser<BlackMarketTradeRecord>(() => new BlackMarketTradeRecord());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BlackMarketTradeRecord> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 matches the second entry in the reflection type list and the second message in the
      // schema.
      get { return global::Romsg.MGGuildBlackMarketReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketTradeRecord() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketTradeRecord(BlackMarketTradeRecord other) : this() {
      // Same copy rules as BlackMarketStack: immutable strings and value types are assigned
      // directly, and only the unknown set is cloned.
      orderId_ = other.orderId_;
      recordType_ = other.recordType_;
      unitPrice_ = other.unitPrice_;
      count_ = other.count_;
      fee_ = other.fee_;
      counterpartGuildId_ = other.counterpartGuildId_;
      tradeTimeMs_ = other.tradeTimeMs_;
      isRead_ = other.isRead_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackMarketTradeRecord Clone() {
      return new BlackMarketTradeRecord(this);
    }

    // 订单ID

    /// <summary>Field number for the "order_id" field.</summary>
    public const int OrderIdFieldNumber = 1;
    /// <summary>
    /// Empty by default and kept non-null by the setter below.
    /// </summary>
    private string orderId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OrderId {
      get { return orderId_; }
      set {
        orderId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "record_type" field.</summary>
    public const int RecordTypeFieldNumber = 2;
    /// <summary>
    /// Stored as a plain int, so any value, including ones the sender never defined, is accepted
    /// and written back unchanged.
    /// </summary>
    private int recordType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int RecordType {
      get { return recordType_; }
      set {
        recordType_ = value;
      }
    }

    // 单价

    /// <summary>Field number for the "unit_price" field.</summary>
    public const int UnitPriceFieldNumber = 3;
    private long unitPrice_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long UnitPrice {
      get { return unitPrice_; }
      set {
        unitPrice_ = value;
      }
    }

    // 数量

    /// <summary>Field number for the "count" field.</summary>
    public const int CountFieldNumber = 4;
    private long count_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Count {
      get { return count_; }
      set {
        count_ = value;
      }
    }

    // 手续费

    /// <summary>Field number for the "fee" field.</summary>
    public const int FeeFieldNumber = 5;
    private long fee_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Fee {
      get { return fee_; }
      set {
        fee_ = value;
      }
    }

    // 对方公会ID

    /// <summary>Field number for the "counterpart_guild_id" field.</summary>
    public const int CounterpartGuildIdFieldNumber = 6;
    private long counterpartGuildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CounterpartGuildId {
      get { return counterpartGuildId_; }
      set {
        counterpartGuildId_ = value;
      }
    }

    // 交易时间毫秒

    /// <summary>Field number for the "trade_time_ms" field.</summary>
    public const int TradeTimeMsFieldNumber = 7;
    private long tradeTimeMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TradeTimeMs {
      get { return tradeTimeMs_; }
      set {
        tradeTimeMs_ = value;
      }
    }

    // 是否已读

    /// <summary>Field number for the "is_read" field.</summary>
    public const int IsReadFieldNumber = 8;
    private bool isRead_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsRead {
      get { return isRead_; }
      set {
        isRead_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BlackMarketTradeRecord);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BlackMarketTradeRecord other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OrderId != other.OrderId) return false;
      if (RecordType != other.RecordType) return false;
      if (UnitPrice != other.UnitPrice) return false;
      if (Count != other.Count) return false;
      if (Fee != other.Fee) return false;
      if (CounterpartGuildId != other.CounterpartGuildId) return false;
      if (TradeTimeMs != other.TradeTimeMs) return false;
      if (IsRead != other.IsRead) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Same XOR scheme as BlackMarketStack; a default-valued record hashes to 1.
      if (OrderId.Length != 0) hash ^= OrderId.GetHashCode();
      if (RecordType != 0) hash ^= RecordType.GetHashCode();
      if (UnitPrice != 0L) hash ^= UnitPrice.GetHashCode();
      if (Count != 0L) hash ^= Count.GetHashCode();
      if (Fee != 0L) hash ^= Fee.GetHashCode();
      if (CounterpartGuildId != 0L) hash ^= CounterpartGuildId.GetHashCode();
      if (TradeTimeMs != 0L) hash ^= TradeTimeMs.GetHashCode();
      // Only true contributes to the hash, because false is the default and is skipped.
      if (IsRead != false) hash ^= IsRead.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (OrderId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(OrderId);
      }
      if (RecordType != 0) {
        // Field 2 with varint type gives 2 << 3 = 16. Unlike BlackMarketStack, this message does
        // define field 2.
        output.WriteRawTag(16);
        // Int32 is written as a varint; negative values are sign-extended and take 10 bytes.
        output.WriteInt32(RecordType);
      }
      if (UnitPrice != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(UnitPrice);
      }
      if (Count != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(Count);
      }
      if (Fee != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(Fee);
      }
      if (CounterpartGuildId != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(CounterpartGuildId);
      }
      if (TradeTimeMs != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(TradeTimeMs);
      }
      if (IsRead != false) {
        // Field 8 with varint type gives 8 << 3 = 64, still a single tag byte.
        output.WriteRawTag(64);
        output.WriteBool(IsRead);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (OrderId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OrderId);
      }
      if (RecordType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RecordType);
      }
      if (UnitPrice != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(UnitPrice);
      }
      if (Count != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Count);
      }
      if (Fee != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Fee);
      }
      if (CounterpartGuildId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CounterpartGuildId);
      }
      if (TradeTimeMs != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TradeTimeMs);
      }
      if (IsRead != false) {
        // A true bool always costs one tag byte plus one value byte, so no size helper is needed.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BlackMarketTradeRecord other) {
      // Null source is a no-op, as in the other message.
      if (other == null) {
        return;
      }
      if (other.OrderId.Length != 0) {
        OrderId = other.OrderId;
      }
      // Record type 0 cannot overwrite a non-zero value through a merge.
      if (other.RecordType != 0) {
        RecordType = other.RecordType;
      }
      if (other.UnitPrice != 0L) {
        UnitPrice = other.UnitPrice;
      }
      if (other.Count != 0L) {
        Count = other.Count;
      }
      if (other.Fee != 0L) {
        Fee = other.Fee;
      }
      if (other.CounterpartGuildId != 0L) {
        CounterpartGuildId = other.CounterpartGuildId;
      }
      if (other.TradeTimeMs != 0L) {
        TradeTimeMs = other.TradeTimeMs;
      }
      // A true IsRead can never be turned back to false by merging, because false is the default
      // and is skipped.
      if (other.IsRead != false) {
        IsRead = other.IsRead;
      }
      // Unknown data from both records is kept.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads until end of input; each known tag overwrites the current value.
      while ((tag = input.ReadTag()) != 0) {
        // Stops at an end-group tag, leaving the group's closing tag to the caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unmatched tags, such as field numbers above 8, are kept for re-serialization.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            OrderId = input.ReadString();
            break;
          }
          case 16: {
            RecordType = input.ReadInt32();
            break;
          }
          case 24: {
            UnitPrice = input.ReadInt64();
            break;
          }
          case 32: {
            Count = input.ReadInt64();
            break;
          }
          case 40: {
            Fee = input.ReadInt64();
            break;
          }
          case 48: {
            CounterpartGuildId = input.ReadInt64();
            break;
          }
          case 56: {
            TradeTimeMs = input.ReadInt64();
            break;
          }
          case 64: {
            // ReadBool treats any non-zero varint as true.
            IsRead = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
