/*
 * Holds one record of twenty-three string, integer, bool, double and byte fields as a protobuf
 * message, with value equality, hashing, size calculation, binary writing and parsing built on the
 * Google.Protobuf runtime. Parsing enters through Parser or MergeFrom(CodedInputStream), both of
 * which end in InternalMergeFrom. Writing enters through WriteTo, which ends in InternalWriteTo,
 * and CalculateSize reports the byte count that writing will produce. Every path skips a field
 * that holds its default (empty string, empty bytes, zero or false), so such a field is never
 * written, hashed or merged. Tags the class does not recognize are kept in _unknownFields and
 * written back after the known fields.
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
public sealed partial class CStrCommodityInfo : pb::IMessage<CStrCommodityInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory creates an empty instance that parsing then fills, so a parsed
  /// message starts from the same defaults as new CStrCommodityInfo().
  /// </summary>
  private static readonly pb::MessageParser<CStrCommodityInfo> _parser = new pb::MessageParser<CStrCommodityInfo>(() => new CStrCommodityInfo());
  /// <summary>
  /// Holds input fields whose tag matches no case in InternalMergeFrom; it stays null until the
  /// first such field arrives, so every use either checks for null or goes through an
  /// UnknownFieldSet helper.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CStrCommodityInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the schema up by position, so index 12 must keep matching where this message sits
    // among the message types of MGTradeCenterReflection's descriptor.
    get { return global::Romsg.MGTradeCenterReflection.Descriptor.MessageTypes[12]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Leaves every field at its default; the parser's factory relies on this constructor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CStrCommodityInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CStrCommodityInfo(CStrCommodityInfo other) : this() {
    // Strings and ByteString are immutable, so copying their references still gives an independent
    // copy; only the unknown field set needs its own clone.
    warZoneId_ = other.warZoneId_;
    gameCategoryId_ = other.gameCategoryId_;
    itemId_ = other.itemId_;
    itemLevel_ = other.itemLevel_;
    itemType_ = other.itemType_;
    skuId_ = other.skuId_;
    spuId_ = other.spuId_;
    spuName_ = other.spuName_;
    quantity_ = other.quantity_;
    saleTime_ = other.saleTime_;
    suspensionTime_ = other.suspensionTime_;
    putOnSaleTime_ = other.putOnSaleTime_;
    takeDownTime_ = other.takeDownTime_;
    publicityTime_ = other.publicityTime_;
    userId_ = other.userId_;
    userRoleId_ = other.userRoleId_;
    areaServerId_ = other.areaServerId_;
    isCopy_ = other.isCopy_;
    currencyType_ = other.currencyType_;
    itemPrice_ = other.itemPrice_;
    extInfo_ = other.extInfo_;
    status_ = other.status_;
    itemBaseInfo_ = other.itemBaseInfo_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CStrCommodityInfo Clone() {
    // A full copy through the copy constructor, so changing the clone's fields never affects this
    // instance.
    return new CStrCommodityInfo(this);
  }

  /// <summary>Field number for the "warZoneId" field.</summary>
  public const int WarZoneIdFieldNumber = 1;
  /// <summary>
  /// Strings start as empty rather than null, and every string setter rejects null, so code that
  /// reads .Length on them, as serialization and merging do, never meets null.
  /// </summary>
  private string warZoneId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string WarZoneId {
    get { return warZoneId_; }
    set {
      // CheckNotNull throws ArgumentNullException for null; assign an empty string to clear the
      // field, which also keeps it off the wire.
      warZoneId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "gameCategoryId" field.</summary>
  public const int GameCategoryIdFieldNumber = 2;
  private string gameCategoryId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string GameCategoryId {
    get { return gameCategoryId_; }
    set {
      gameCategoryId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "itemId" field.</summary>
  public const int ItemIdFieldNumber = 3;
  private string itemId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string ItemId {
    get { return itemId_; }
    set {
      itemId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "itemLevel" field.</summary>
  public const int ItemLevelFieldNumber = 4;
  /// <summary>
  /// Numeric and bool fields default to zero or false, the same values that serialization, hashing
  /// and merging treat as absent.
  /// </summary>
  private int itemLevel_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int ItemLevel {
    get { return itemLevel_; }
    set {
      itemLevel_ = value;
    }
  }

  /// <summary>Field number for the "itemType" field.</summary>
  public const int ItemTypeFieldNumber = 5;
  private int itemType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int ItemType {
    get { return itemType_; }
    set {
      itemType_ = value;
    }
  }

  /// <summary>Field number for the "skuId" field.</summary>
  public const int SkuIdFieldNumber = 6;
  private string skuId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string SkuId {
    get { return skuId_; }
    set {
      skuId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "spuId" field.</summary>
  public const int SpuIdFieldNumber = 7;
  private string spuId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string SpuId {
    get { return spuId_; }
    set {
      spuId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "spuName" field.</summary>
  public const int SpuNameFieldNumber = 8;
  private string spuName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string SpuName {
    get { return spuName_; }
    set {
      spuName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "quantity" field.</summary>
  public const int QuantityFieldNumber = 9;
  /// <summary>
  /// Quantity and the five time fields are 64-bit and written as varints, so a negative value takes
  /// ten bytes on the wire.
  /// </summary>
  private long quantity_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long Quantity {
    get { return quantity_; }
    set {
      quantity_ = value;
    }
  }

  /// <summary>Field number for the "saleTime" field.</summary>
  public const int SaleTimeFieldNumber = 10;
  private long saleTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long SaleTime {
    get { return saleTime_; }
    set {
      saleTime_ = value;
    }
  }

  /// <summary>Field number for the "suspensionTime" field.</summary>
  public const int SuspensionTimeFieldNumber = 11;
  private long suspensionTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long SuspensionTime {
    get { return suspensionTime_; }
    set {
      suspensionTime_ = value;
    }
  }

  /// <summary>Field number for the "putOnSaleTime" field.</summary>
  public const int PutOnSaleTimeFieldNumber = 12;
  private long putOnSaleTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long PutOnSaleTime {
    get { return putOnSaleTime_; }
    set {
      putOnSaleTime_ = value;
    }
  }

  /// <summary>Field number for the "takeDownTime" field.</summary>
  public const int TakeDownTimeFieldNumber = 13;
  private long takeDownTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long TakeDownTime {
    get { return takeDownTime_; }
    set {
      takeDownTime_ = value;
    }
  }

  /// <summary>Field number for the "publicityTime" field.</summary>
  public const int PublicityTimeFieldNumber = 14;
  private long publicityTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long PublicityTime {
    get { return publicityTime_; }
    set {
      publicityTime_ = value;
    }
  }

  /// <summary>Field number for the "userId" field.</summary>
  public const int UserIdFieldNumber = 15;
  private string userId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string UserId {
    get { return userId_; }
    set {
      userId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "userRoleId" field.</summary>
  public const int UserRoleIdFieldNumber = 16;
  private string userRoleId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string UserRoleId {
    get { return userRoleId_; }
    set {
      userRoleId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "areaServerId" field.</summary>
  public const int AreaServerIdFieldNumber = 17;
  private string areaServerId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string AreaServerId {
    get { return areaServerId_; }
    set {
      areaServerId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "isCopy" field.</summary>
  public const int IsCopyFieldNumber = 18;
  private bool isCopy_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool IsCopy {
    get { return isCopy_; }
    set {
      isCopy_ = value;
    }
  }

  /// <summary>Field number for the "currencyType" field.</summary>
  public const int CurrencyTypeFieldNumber = 19;
  private int currencyType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CurrencyType {
    get { return currencyType_; }
    set {
      currencyType_ = value;
    }
  }

  /// <summary>Field number for the "itemPrice" field.</summary>
  public const int ItemPriceFieldNumber = 20;
  /// <summary>
  /// Stored as a double and written as a fixed eight bytes, as the 2 + 8 in CalculateSize reflects.
  /// </summary>
  private double itemPrice_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public double ItemPrice {
    get { return itemPrice_; }
    set {
      itemPrice_ = value;
    }
  }

  /// <summary>Field number for the "extInfo" field.</summary>
  public const int ExtInfoFieldNumber = 21;
  private string extInfo_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string ExtInfo {
    get { return extInfo_; }
    set {
      extInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "status" field.</summary>
  public const int StatusFieldNumber = 22;
  private int status_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Status {
    get { return status_; }
    set {
      status_ = value;
    }
  }

  /// <summary>Field number for the "itemBaseInfo" field.</summary>
  public const int ItemBaseInfoFieldNumber = 23;
  /// <summary>
  /// Raw bytes start as ByteString.Empty, and the setter rejects null in the same way as the string
  /// setters.
  /// </summary>
  private pb::ByteString itemBaseInfo_ = pb::ByteString.Empty;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pb::ByteString ItemBaseInfo {
    get { return itemBaseInfo_; }
    set {
      itemBaseInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // Any object that is not a CStrCommodityInfo becomes null through the as cast and therefore
    // compares unequal.
    return Equals(other as CStrCommodityInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(CStrCommodityInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The string operator compares content ordinally; checks run in field-number order and stop at
    // the first difference.
    if (WarZoneId != other.WarZoneId) return false;
    if (GameCategoryId != other.GameCategoryId) return false;
    if (ItemId != other.ItemId) return false;
    if (ItemLevel != other.ItemLevel) return false;
    if (ItemType != other.ItemType) return false;
    if (SkuId != other.SkuId) return false;
    if (SpuId != other.SpuId) return false;
    if (SpuName != other.SpuName) return false;
    if (Quantity != other.Quantity) return false;
    if (SaleTime != other.SaleTime) return false;
    if (SuspensionTime != other.SuspensionTime) return false;
    if (PutOnSaleTime != other.PutOnSaleTime) return false;
    if (TakeDownTime != other.TakeDownTime) return false;
    if (PublicityTime != other.PublicityTime) return false;
    if (UserId != other.UserId) return false;
    if (UserRoleId != other.UserRoleId) return false;
    if (AreaServerId != other.AreaServerId) return false;
    if (IsCopy != other.IsCopy) return false;
    if (CurrencyType != other.CurrencyType) return false;
    // The price is compared by its bit pattern, so two NaN values with the same bits are equal and
    // 0.0 differs from -0.0, unlike with the == operator.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ItemPrice, other.ItemPrice)) return false;
    if (ExtInfo != other.ExtInfo) return false;
    if (Status != other.Status) return false;
    // ByteString equality compares byte content, not references.
    if (ItemBaseInfo != other.ItemBaseInfo) return false;
    // Unknown fields count too, so two messages with the same known fields but different
    // unrecognized input are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field, so a message with all defaults
    // and no unknown fields hashes to 1; defaults compare equal anyway, so skipping them keeps the
    // hash consistent with Equals.
    int hash = 1;
    if (WarZoneId.Length != 0) hash ^= WarZoneId.GetHashCode();
    if (GameCategoryId.Length != 0) hash ^= GameCategoryId.GetHashCode();
    if (ItemId.Length != 0) hash ^= ItemId.GetHashCode();
    if (ItemLevel != 0) hash ^= ItemLevel.GetHashCode();
    if (ItemType != 0) hash ^= ItemType.GetHashCode();
    if (SkuId.Length != 0) hash ^= SkuId.GetHashCode();
    if (SpuId.Length != 0) hash ^= SpuId.GetHashCode();
    if (SpuName.Length != 0) hash ^= SpuName.GetHashCode();
    if (Quantity != 0L) hash ^= Quantity.GetHashCode();
    if (SaleTime != 0L) hash ^= SaleTime.GetHashCode();
    if (SuspensionTime != 0L) hash ^= SuspensionTime.GetHashCode();
    if (PutOnSaleTime != 0L) hash ^= PutOnSaleTime.GetHashCode();
    if (TakeDownTime != 0L) hash ^= TakeDownTime.GetHashCode();
    if (PublicityTime != 0L) hash ^= PublicityTime.GetHashCode();
    if (UserId.Length != 0) hash ^= UserId.GetHashCode();
    if (UserRoleId.Length != 0) hash ^= UserRoleId.GetHashCode();
    if (AreaServerId.Length != 0) hash ^= AreaServerId.GetHashCode();
    if (IsCopy != false) hash ^= IsCopy.GetHashCode();
    if (CurrencyType != 0) hash ^= CurrencyType.GetHashCode();
    // Uses the same bitwise comparer as Equals, so prices that Equals treats as equal also hash
    // alike.
    if (ItemPrice != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ItemPrice);
    if (ExtInfo.Length != 0) hash ^= ExtInfo.GetHashCode();
    if (Status != 0) hash ^= Status.GetHashCode();
    if (ItemBaseInfo.Length != 0) hash ^= ItemBaseInfo.GetHashCode();
    // Unknown fields contribute only once some have been read or merged in.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class shows
    // this text in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage calls back into InternalWriteTo through IBufferMessage, so the actual
    // encoding lives there.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the field number shifted left by three, ORed with the wire type; for WarZoneId,
    // field 1 with length-delimited type 2 gives 1*8+2 = 10. Fields are written in ascending
    // number, and only when they are non-default.
    if (WarZoneId.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(WarZoneId);
    }
    if (GameCategoryId.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(GameCategoryId);
    }
    if (ItemId.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(ItemId);
    }
    if (ItemLevel != 0) {
      // Tag 32 is field 4 with varint wire type 0: 4*8+0 = 32.
      output.WriteRawTag(32);
      output.WriteInt32(ItemLevel);
    }
    if (ItemType != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(ItemType);
    }
    if (SkuId.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(SkuId);
    }
    if (SpuId.Length != 0) {
      output.WriteRawTag(58);
      output.WriteString(SpuId);
    }
    if (SpuName.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(SpuName);
    }
    // Tag 72 is field 9 with varint wire type 0: 9*8 = 72.
    if (Quantity != 0L) {
      output.WriteRawTag(72);
      output.WriteInt64(Quantity);
    }
    if (SaleTime != 0L) {
      output.WriteRawTag(80);
      output.WriteInt64(SaleTime);
    }
    if (SuspensionTime != 0L) {
      output.WriteRawTag(88);
      output.WriteInt64(SuspensionTime);
    }
    if (PutOnSaleTime != 0L) {
      output.WriteRawTag(96);
      output.WriteInt64(PutOnSaleTime);
    }
    if (TakeDownTime != 0L) {
      output.WriteRawTag(104);
      output.WriteInt64(TakeDownTime);
    }
    if (PublicityTime != 0L) {
      output.WriteRawTag(112);
      output.WriteInt64(PublicityTime);
    }
    if (UserId.Length != 0) {
      output.WriteRawTag(122);
      output.WriteString(UserId);
    }
    if (UserRoleId.Length != 0) {
      // From field 16 on, the tag no longer fits in one varint byte: 16*8+2 = 130 goes out as 130,
      // 1, that is the low seven bits (2) with the continuation bit set, then 1 for the next 128.
      output.WriteRawTag(130, 1);
      output.WriteString(UserRoleId);
    }
    if (AreaServerId.Length != 0) {
      output.WriteRawTag(138, 1);
      output.WriteString(AreaServerId);
    }
    if (IsCopy != false) {
      output.WriteRawTag(144, 1);
      output.WriteBool(IsCopy);
    }
    if (CurrencyType != 0) {
      output.WriteRawTag(152, 1);
      output.WriteInt32(CurrencyType);
    }
    if (ItemPrice != 0D) {
      // Tag 161 is field 20 with fixed 64-bit wire type 1: 20*8+1 = 161, followed by the eight
      // little-endian bytes of the double.
      output.WriteRawTag(161, 1);
      output.WriteDouble(ItemPrice);
    }
    if (ExtInfo.Length != 0) {
      output.WriteRawTag(170, 1);
      output.WriteString(ExtInfo);
    }
    if (Status != 0) {
      output.WriteRawTag(176, 1);
      output.WriteInt32(Status);
    }
    if (ItemBaseInfo.Length != 0) {
      output.WriteRawTag(186, 1);
      output.WriteBytes(ItemBaseInfo);
    }
    // Unknown fields are appended after all known fields, so their original position among the
    // known fields is not kept.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Must count exactly the bytes that InternalWriteTo emits, field for field, so the two methods
    // have to change together.
    int size = 0;
    if (WarZoneId.Length != 0) {
      // 1 is the one-byte tag used by fields 1 to 15; ComputeStringSize adds the UTF-8 length plus
      // its varint length prefix, so "abc" costs 1 + (1 + 3) = 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(WarZoneId);
    }
    if (GameCategoryId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GameCategoryId);
    }
    if (ItemId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ItemId);
    }
    if (ItemLevel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ItemLevel);
    }
    if (ItemType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ItemType);
    }
    if (SkuId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(SkuId);
    }
    if (SpuId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(SpuId);
    }
    if (SpuName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(SpuName);
    }
    if (Quantity != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Quantity);
    }
    if (SaleTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SaleTime);
    }
    if (SuspensionTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SuspensionTime);
    }
    if (PutOnSaleTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PutOnSaleTime);
    }
    if (TakeDownTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(TakeDownTime);
    }
    if (PublicityTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PublicityTime);
    }
    if (UserId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(UserId);
    }
    if (UserRoleId.Length != 0) {
      // Fields 16 to 23 take two tag bytes, matching the two-byte tags that InternalWriteTo
      // writes.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(UserRoleId);
    }
    if (AreaServerId.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(AreaServerId);
    }
    if (IsCopy != false) {
      // Two tag bytes plus one byte for the encoded true.
      size += 2 + 1;
    }
    if (CurrencyType != 0) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(CurrencyType);
    }
    if (ItemPrice != 0D) {
      // Two tag bytes plus the fixed eight bytes of a double, whatever its value.
      size += 2 + 8;
    }
    if (ExtInfo.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(ExtInfo);
    }
    if (Status != 0) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Status);
    }
    if (ItemBaseInfo.Length != 0) {
      size += 2 + pb::CodedOutputStream.ComputeBytesSize(ItemBaseInfo);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(CStrCommodityInfo other) {
    // A null source is ignored rather than rejected.
    if (other == null) {
      return;
    }
    // Only non-default source values overwrite this instance, so merging can set a field but never
    // reset it to empty, zero or false; merging a source whose Quantity is 0, for example, leaves
    // this Quantity unchanged.
    if (other.WarZoneId.Length != 0) {
      WarZoneId = other.WarZoneId;
    }
    if (other.GameCategoryId.Length != 0) {
      GameCategoryId = other.GameCategoryId;
    }
    if (other.ItemId.Length != 0) {
      ItemId = other.ItemId;
    }
    if (other.ItemLevel != 0) {
      ItemLevel = other.ItemLevel;
    }
    if (other.ItemType != 0) {
      ItemType = other.ItemType;
    }
    if (other.SkuId.Length != 0) {
      SkuId = other.SkuId;
    }
    if (other.SpuId.Length != 0) {
      SpuId = other.SpuId;
    }
    if (other.SpuName.Length != 0) {
      SpuName = other.SpuName;
    }
    if (other.Quantity != 0L) {
      Quantity = other.Quantity;
    }
    if (other.SaleTime != 0L) {
      SaleTime = other.SaleTime;
    }
    if (other.SuspensionTime != 0L) {
      SuspensionTime = other.SuspensionTime;
    }
    if (other.PutOnSaleTime != 0L) {
      PutOnSaleTime = other.PutOnSaleTime;
    }
    if (other.TakeDownTime != 0L) {
      TakeDownTime = other.TakeDownTime;
    }
    if (other.PublicityTime != 0L) {
      PublicityTime = other.PublicityTime;
    }
    if (other.UserId.Length != 0) {
      UserId = other.UserId;
    }
    if (other.UserRoleId.Length != 0) {
      UserRoleId = other.UserRoleId;
    }
    if (other.AreaServerId.Length != 0) {
      AreaServerId = other.AreaServerId;
    }
    if (other.IsCopy != false) {
      IsCopy = other.IsCopy;
    }
    if (other.CurrencyType != 0) {
      CurrencyType = other.CurrencyType;
    }
    if (other.ItemPrice != 0D) {
      ItemPrice = other.ItemPrice;
    }
    if (other.ExtInfo.Length != 0) {
      ExtInfo = other.ExtInfo;
    }
    if (other.Status != 0) {
      Status = other.Status;
    }
    if (other.ItemBaseInfo.Length != 0) {
      // Shares the source's ByteString, which is safe because ByteString is immutable.
      ItemBaseInfo = other.ItemBaseInfo;
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage calls into InternalMergeFrom; parsing merges into the existing values, so
    // reading into an already used instance keeps any field the input does not mention.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; a field number that appears
    // more than once is simply overwritten, so its last occurrence wins.
    while ((tag = input.ReadTag()) != 0) {
    // (tag & 7) extracts the wire type; type 4 closes a group, so reading stops here and the rest
    // of the input is left to the caller.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag without a case, including a known field number that arrives with an unexpected
          // wire type, is stored in _unknownFields so that it survives a later write.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Cases match the whole tag, field number and wire type together, using the same values
          // that InternalWriteTo writes.
          WarZoneId = input.ReadString();
          break;
        }
        case 18: {
          GameCategoryId = input.ReadString();
          break;
        }
        case 26: {
          ItemId = input.ReadString();
          break;
        }
        case 32: {
          ItemLevel = input.ReadInt32();
          break;
        }
        case 40: {
          ItemType = input.ReadInt32();
          break;
        }
        case 50: {
          SkuId = input.ReadString();
          break;
        }
        case 58: {
          SpuId = input.ReadString();
          break;
        }
        case 66: {
          SpuName = input.ReadString();
          break;
        }
        case 72: {
          Quantity = input.ReadInt64();
          break;
        }
        case 80: {
          SaleTime = input.ReadInt64();
          break;
        }
        case 88: {
          SuspensionTime = input.ReadInt64();
          break;
        }
        case 96: {
          PutOnSaleTime = input.ReadInt64();
          break;
        }
        case 104: {
          TakeDownTime = input.ReadInt64();
          break;
        }
        case 112: {
          PublicityTime = input.ReadInt64();
          break;
        }
        case 122: {
          UserId = input.ReadString();
          break;
        }
        // Case 130 is the decoded varint value of the two bytes 130, 1 that InternalWriteTo writes
        // for UserRoleId, because ReadTag returns the whole tag as one number.
        case 130: {
          UserRoleId = input.ReadString();
          break;
        }
        case 138: {
          AreaServerId = input.ReadString();
          break;
        }
        case 144: {
          IsCopy = input.ReadBool();
          break;
        }
        case 152: {
          CurrencyType = input.ReadInt32();
          break;
        }
        case 161: {
          // Reads the eight fixed bytes that follow tag 161.
          ItemPrice = input.ReadDouble();
          break;
        }
        case 170: {
          ExtInfo = input.ReadString();
          break;
        }
        case 176: {
          Status = input.ReadInt32();
          break;
        }
        case 186: {
          // Reads a length-prefixed block of bytes into a ByteString; an empty block leaves the
          // field equal to its default.
          ItemBaseInfo = input.ReadBytes();
          break;
        }
      }
    }
  }
}
#endregion

}

#endregion Designer generated code
