/*
 * Holds one protobuf message of seven optional integer fields (item id, price, end time, source
 * type, user id, auction id, auction type) and converts it to and from the protobuf binary wire
 * format. Whether each field is present is tracked by one bit in a shared bitmask. The getters,
 * Has/Clear members, equality, hashing, sizing, writing and merging all consult that same mask.
 * Serialization first calls CalculateSize and then writes through the buffer-based
 * InternalWriteTo; parsing goes through InternalMergeFrom, which calls the setters so the presence
 * bits are set as fields arrive.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  /// <summary>
  /// 拍卖物品增加  T-->C
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class HistoryAuctionItemIncrement : pb::IMessage<HistoryAuctionItemIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser that builds an empty instance per parse and then merges the input into it; it
    /// is safe to reuse because it holds no per-message state.
    /// </summary>
    private static readonly pb::MessageParser<HistoryAuctionItemIncrement> _parser = new pb::MessageParser<HistoryAuctionItemIncrement>(() => new HistoryAuctionItemIncrement());
    /// <summary>
    /// Collects fields whose tags this type does not recognize, so re-serializing keeps them; stays
    /// null until the first unknown field is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask, one bit per field: 1 itemId, 2 itemPrice, 4 endTime, 8 srcType, 16 userId, 32
    /// auctionId, 64 auctionType; a field counts as set only when its bit is 1.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<HistoryAuctionItemIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's schema by position, entry 11 of the reflection class's message
      // list, so that index must match the order of messages in the schema.
      get { return MGAuctionIncrementReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public HistoryAuctionItemIncrement() {
    }

    public HistoryAuctionItemIncrement(HistoryAuctionItemIncrement other) : this() {
      // Copying the mask together with the raw values keeps the clone's presence state identical,
      // including values whose bit was cleared but whose backing field still holds data.
      _hasBits0 = other._hasBits0;
      itemId_ = other.itemId_;
      itemPrice_ = other.itemPrice_;
      endTime_ = other.endTime_;
      srcType_ = other.srcType_;
      userId_ = other.userId_;
      auctionId_ = other.auctionId_;
      auctionType_ = other.auctionType_;
      // The unknown fields are cloned rather than shared, so merging into the copy later does not
      // change the source's set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public HistoryAuctionItemIncrement Clone()
    {
      return new HistoryAuctionItemIncrement(this);
    }

    /// <summary>Field number for the "itemId" field.</summary>
    public const int ItemIdFieldNumber = 10;
    /// <summary>
    /// Value the getter returns while the field's presence bit is clear, so an unset field and one
    /// set to 0 read the same.
    /// </summary>
    private readonly static int ItemIdDefaultValue = 0;

    private int itemId_;
    /// <summary>
    /// 拍卖物品服务器id
    /// </summary>
    public int ItemId {
      // Reads through the mask: with bit 1 clear the getter returns 0 even if itemId_ still holds
      // an older value.
      get { if ((_hasBits0 & 1) != 0) { return itemId_; } else { return ItemIdDefaultValue; } }
      set {
        _hasBits0 |= 1;
        itemId_ = value;
      }
    }
    /// <summary>Gets whether the "itemId" field is set</summary>
    public bool HasItemId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "itemId" field</summary>
    public void ClearItemId() {
      // Only the bit is reset; itemId_ keeps its old value, but the getter hides it and
      // serialization skips the field.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "itemPrice" field.</summary>
    public const int ItemPriceFieldNumber = 20;
    private readonly static int ItemPriceDefaultValue = 0;

    private int itemPrice_;
    /// <summary>
    /// 竞拍最高价
    /// </summary>
    public int ItemPrice {
      get { if ((_hasBits0 & 2) != 0) { return itemPrice_; } else { return ItemPriceDefaultValue; } }
      set {
        _hasBits0 |= 2;
        itemPrice_ = value;
      }
    }
    /// <summary>Gets whether the "itemPrice" field is set</summary>
    public bool HasItemPrice {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "itemPrice" field</summary>
    public void ClearItemPrice() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "endTime" field.</summary>
    public const int EndTimeFieldNumber = 30;
    private readonly static long EndTimeDefaultValue = 0L;

    /// <summary>
    /// Stored as a 64-bit value, so it is written and read with the Int64 varint calls rather than
    /// the Int32 ones used for itemId and itemPrice.
    /// </summary>
    private long endTime_;
    /// <summary>
    /// 拍卖物品结束时间
    /// </summary>
    public long EndTime {
      get { if ((_hasBits0 & 4) != 0) { return endTime_; } else { return EndTimeDefaultValue; } }
      set {
        _hasBits0 |= 4;
        endTime_ = value;
      }
    }
    /// <summary>Gets whether the "endTime" field is set</summary>
    public bool HasEndTime {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "endTime" field</summary>
    public void ClearEndTime() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "srcType" field.</summary>
    public const int SrcTypeFieldNumber = 40;
    private readonly static int SrcTypeDefaultValue = 0;

    private int srcType_;
    /// <summary>
    /// 来源
    /// </summary>
    public int SrcType {
      get { if ((_hasBits0 & 8) != 0) { return srcType_; } else { return SrcTypeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        srcType_ = value;
      }
    }
    /// <summary>Gets whether the "srcType" field is set</summary>
    public bool HasSrcType {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "srcType" field</summary>
    public void ClearSrcType() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "userId" field.</summary>
    public const int UserIdFieldNumber = 50;
    private readonly static long UserIdDefaultValue = 0L;

    private long userId_;
    /// <summary>
    /// 用户ID
    /// </summary>
    public long UserId {
      get { if ((_hasBits0 & 16) != 0) { return userId_; } else { return UserIdDefaultValue; } }
      set {
        _hasBits0 |= 16;
        userId_ = value;
      }
    }
    /// <summary>Gets whether the "userId" field is set</summary>
    public bool HasUserId {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "userId" field</summary>
    public void ClearUserId() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "auctionId" field.</summary>
    public const int AuctionIdFieldNumber = 60;
    private readonly static long AuctionIdDefaultValue = 0L;

    private long auctionId_;
    /// <summary>
    /// 拍卖ID
    /// </summary>
    public long AuctionId {
      get { if ((_hasBits0 & 32) != 0) { return auctionId_; } else { return AuctionIdDefaultValue; } }
      set {
        _hasBits0 |= 32;
        auctionId_ = value;
      }
    }
    /// <summary>Gets whether the "auctionId" field is set</summary>
    public bool HasAuctionId {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "auctionId" field</summary>
    public void ClearAuctionId() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "auctionType" field.</summary>
    public const int AuctionTypeFieldNumber = 70;
    private readonly static long AuctionTypeDefaultValue = 0L;

    private long auctionType_;
    /// <summary>
    /// 拍卖类型
    /// </summary>
    public long AuctionType {
      get { if ((_hasBits0 & 64) != 0) { return auctionType_; } else { return AuctionTypeDefaultValue; } }
      set {
        _hasBits0 |= 64;
        auctionType_ = value;
      }
    }
    /// <summary>Gets whether the "auctionType" field is set</summary>
    public bool HasAuctionType {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "auctionType" field</summary>
    public void ClearAuctionType() {
      _hasBits0 &= ~64;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A non-matching type, or null, becomes null through the cast, and the typed overload then
      // returns false.
      return Equals(other as HistoryAuctionItemIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(HistoryAuctionItemIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparison goes through the getters, so a field that is unset on one side and explicitly 0
      // on the other compares equal.
      if (ItemId != other.ItemId) return false;
      if (ItemPrice != other.ItemPrice) return false;
      if (EndTime != other.EndTime) return false;
      if (SrcType != other.SrcType) return false;
      if (UserId != other.UserId) return false;
      if (AuctionId != other.AuctionId) return false;
      if (AuctionType != other.AuctionType) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unrecognized data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only fields whose presence bit is set are mixed into the hash, each XORed onto a starting
      // value of 1.
      if (HasItemId) hash ^= ItemId.GetHashCode();
      if (HasItemPrice) hash ^= ItemPrice.GetHashCode();
      if (HasEndTime) hash ^= EndTime.GetHashCode();
      if (HasSrcType) hash ^= SrcType.GetHashCode();
      if (HasUserId) hash ^= UserId.GetHashCode();
      if (HasAuctionId) hash ^= AuctionId.GetHashCode();
      if (HasAuctionType) hash ^= AuctionType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces a JSON-style text of the message, used by the debugger display attribute on the
      // class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasItemId) {
        // Tag 80 is field 10 shifted left three bits with varint wire type 0 (10 × 8 = 80), which
        // fits in one byte.
        output.WriteRawTag(80);
        output.WriteInt32(ItemId);
      }
      if (HasItemPrice) {
        // Field 20 gives tag 160, which needs two varint bytes: low seven bits 32 with the
        // continuation bit set give 160, then 160 >> 7 = 1. The other fields follow the same
        // pattern, for example field 70 gives 560, written as 176, 4.
        output.WriteRawTag(160, 1);
        output.WriteInt32(ItemPrice);
      }
      if (HasEndTime) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(EndTime);
      }
      if (HasSrcType) {
        output.WriteRawTag(192, 2);
        output.WriteInt32(SrcType);
      }
      if (HasUserId) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(UserId);
      }
      if (HasAuctionId) {
        output.WriteRawTag(224, 3);
        output.WriteInt64(AuctionId);
      }
      if (HasAuctionType) {
        output.WriteRawTag(176, 4);
        output.WriteInt64(AuctionType);
      }
      if (_unknownFields != null) {
        // Unrecognized fields are written after the known ones, so they survive a parse-and-write
        // round trip.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasItemId) {
        // One byte for the tag of field 10 plus the varint length of the value; this must agree
        // with the bytes InternalWriteTo emits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ItemId);
      }
      if (HasItemPrice) {
        // Every field numbered 20 or higher has a tag of at least 160, which exceeds 127, so its
        // tag costs 2 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ItemPrice);
      }
      if (HasEndTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(EndTime);
      }
      if (HasSrcType) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(SrcType);
      }
      if (HasUserId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(UserId);
      }
      if (HasAuctionId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(AuctionId);
      }
      if (HasAuctionType) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(AuctionType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(HistoryAuctionItemIncrement other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only fields present in the source are copied; the setter also sets the bit here, so
      // presence carries over, and fields the source lacks keep their current values.
      if (other.HasItemId) {
        ItemId = other.ItemId;
      }
      if (other.HasItemPrice) {
        ItemPrice = other.ItemPrice;
      }
      if (other.HasEndTime) {
        EndTime = other.EndTime;
      }
      if (other.HasSrcType) {
        SrcType = other.SrcType;
      }
      if (other.HasUserId) {
        UserId = other.UserId;
      }
      if (other.HasAuctionId) {
        AuctionId = other.AuctionId;
      }
      if (other.HasAuctionType) {
        AuctionType = other.AuctionType;
      }
      // Combines both unknown-field sets; the result stays null only when both inputs are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses from a coded stream by delegating to InternalMergeFrom; existing field values are
      // overwritten only for the tags found in the input.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits hold the wire type, and 4 marks the end of a group, which this message
      // never opens, so parsing stops there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with an unexpected
            // wire type, is kept as an unknown field instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // Assigning through the property sets the presence bit, so a field read from the wire
            // reports as set even when its value is 0.
            ItemId = input.ReadInt32();
            break;
          }
          case 160: {
            ItemPrice = input.ReadInt32();
            break;
          }
          case 240: {
            EndTime = input.ReadInt64();
            break;
          }
          // Case 320 is field 40 (40 × 8 + 0); the switch matches the decoded tag value, not the
          // two raw bytes 192, 2 that InternalWriteTo wrote.
          case 320: {
            SrcType = input.ReadInt32();
            break;
          }
          case 400: {
            UserId = input.ReadInt64();
            break;
          }
          case 480: {
            AuctionId = input.ReadInt64();
            break;
          }
          case 560: {
            // If a field number appears more than once in the input, the last occurrence wins,
            // because each read simply overwrites the stored value.
            AuctionType = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
