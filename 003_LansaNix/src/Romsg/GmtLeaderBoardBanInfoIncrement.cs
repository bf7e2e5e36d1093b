/*
 * Holds one leaderboard ban record as a protobuf message with eight optional fields: seven 64-bit
 * or enum values whose presence is tracked by bits in _hasBits0, and a Reason string whose
 * presence is tracked by null. Setters mark a field present, and the Has and Clear members read or
 * drop that mark. Serialization writes only present fields, in ascending field-number order, with
 * tag bytes fixed in code; CalculateSize must count the same bytes. Parsing switches on the raw
 * tag and routes any unrecognised tag into _unknownFields, which is carried through copying,
 * merging, equality and writing.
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
public sealed partial class GmtLeaderBoardBanInfoIncrement : pb::IMessage<GmtLeaderBoardBanInfoIncrement>
        , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser; its factory yields an empty instance that parsing then fills through MergeFrom,
  /// so every parse starts from all fields unset.
  /// </summary>
  private static readonly pb::MessageParser<GmtLeaderBoardBanInfoIncrement> _parser = new pb::MessageParser<GmtLeaderBoardBanInfoIncrement>(() => new GmtLeaderBoardBanInfoIncrement());
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits, one per scalar field: 1 BanType, 2 TargetType, 4 BanId, 8 LeaderBoardId, 16
  /// CreateTime, 32 BanTime, 64 BanGuildId. Reason has no bit here.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<GmtLeaderBoardBanInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looked up by position in the file descriptor's message list, so index 23 must stay in step
    // with where this message sits in that list.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[23]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GmtLeaderBoardBanInfoIncrement() {
    // Partial hook; with no implementing part the call compiles away. The copy constructor also
    // runs it through this().
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GmtLeaderBoardBanInfoIncrement(GmtLeaderBoardBanInfoIncrement other) : this() {
    // Copying the bit mask together with the raw fields keeps presence intact, so an unset field
    // in the source stays unset in the copy even if its backing field holds an old value.
    _hasBits0 = other._hasBits0;
    banType_ = other.banType_;
    targetType_ = other.targetType_;
    banId_ = other.banId_;
    leaderBoardId_ = other.leaderBoardId_;
    createTime_ = other.createTime_;
    banTime_ = other.banTime_;
    banGuildId_ = other.banGuildId_;
    reason_ = other.reason_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GmtLeaderBoardBanInfoIncrement Clone() {
    // Full copy through the copy constructor, so presence bits, values and unknown fields all
    // carry over.
    return new GmtLeaderBoardBanInfoIncrement(this);
  }

  /// <summary>Field number for the "BanType" field.</summary>
  public const int BanTypeFieldNumber = 10;
  private static readonly long BanTypeDefaultValue = 0L;

  private long banType_;
  /// <summary>
  ///  封禁类型
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BanType {
    // When bit 1 is clear the default 0 is returned, whatever banType_ still holds, because
    // ClearBanType leaves the backing field untouched.
    get { if ((_hasBits0 & 1) != 0) { return banType_; } else { return BanTypeDefaultValue; } }
    set {
      // Any assignment, including 0, sets the bit, so an explicit 0 counts as present and is
      // written to the wire.
      _hasBits0 |= 1;
      banType_ = value;
    }
  }
  /// <summary>Gets whether the "BanType" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBanType {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "BanType" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBanType() {
    // Drops only the presence bit; the stale value stays in banType_ but is hidden by the getter.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "TargetType" field.</summary>
  public const int TargetTypeFieldNumber = 20;
  private static readonly global::Romsg.EGmtLeaderBoardBanType TargetTypeDefaultValue = global::Romsg.EGmtLeaderBoardBanType.None;

  private global::Romsg.EGmtLeaderBoardBanType targetType_;
  /// <summary>
  ///  封禁目标类型
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.EGmtLeaderBoardBanType TargetType {
    // Same presence pattern on bit 2; when unset, the getter reports EGmtLeaderBoardBanType.None.
    get { if ((_hasBits0 & 2) != 0) { return targetType_; } else { return TargetTypeDefaultValue; } }
    set {
      _hasBits0 |= 2;
      targetType_ = value;
    }
  }
  /// <summary>Gets whether the "TargetType" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTargetType {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "TargetType" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTargetType() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "BanId" field.</summary>
  public const int BanIdFieldNumber = 30;
  private static readonly long BanIdDefaultValue = 0L;

  private long banId_;
  /// <summary>
  ///  封禁ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BanId {
    // Bit 4 guards BanId; unset reads as 0.
    get { if ((_hasBits0 & 4) != 0) { return banId_; } else { return BanIdDefaultValue; } }
    set {
      _hasBits0 |= 4;
      banId_ = value;
    }
  }
  /// <summary>Gets whether the "BanId" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBanId {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "BanId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBanId() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "LeaderBoardId" field.</summary>
  public const int LeaderBoardIdFieldNumber = 40;
  private static readonly long LeaderBoardIdDefaultValue = 0L;

  private long leaderBoardId_;
  /// <summary>
  ///  排行榜ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long LeaderBoardId {
    // Bit 8 guards LeaderBoardId; unset reads as 0.
    get { if ((_hasBits0 & 8) != 0) { return leaderBoardId_; } else { return LeaderBoardIdDefaultValue; } }
    set {
      _hasBits0 |= 8;
      leaderBoardId_ = value;
    }
  }
  /// <summary>Gets whether the "LeaderBoardId" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasLeaderBoardId {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "LeaderBoardId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearLeaderBoardId() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "CreateTime" field.</summary>
  public const int CreateTimeFieldNumber = 50;
  private static readonly long CreateTimeDefaultValue = 0L;

  private long createTime_;
  /// <summary>
  ///  封禁创建时间
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long CreateTime {
    // Bit 16 guards CreateTime; unset reads as 0.
    get { if ((_hasBits0 & 16) != 0) { return createTime_; } else { return CreateTimeDefaultValue; } }
    set {
      _hasBits0 |= 16;
      createTime_ = value;
    }
  }
  /// <summary>Gets whether the "CreateTime" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasCreateTime {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "CreateTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCreateTime() {
    _hasBits0 &= ~16;
  }

  /// <summary>Field number for the "BanTime" field.</summary>
  public const int BanTimeFieldNumber = 60;
  private static readonly long BanTimeDefaultValue = 0L;

  private long banTime_;
  /// <summary>
  ///  封禁时间
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BanTime {
    // Bit 32 guards BanTime; unset reads as 0.
    get { if ((_hasBits0 & 32) != 0) { return banTime_; } else { return BanTimeDefaultValue; } }
    set {
      _hasBits0 |= 32;
      banTime_ = value;
    }
  }
  /// <summary>Gets whether the "BanTime" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBanTime {
    get { return (_hasBits0 & 32) != 0; }
  }
  /// <summary>Clears the value of the "BanTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBanTime() {
    _hasBits0 &= ~32;
  }

  /// <summary>Field number for the "BanGuildId" field.</summary>
  public const int BanGuildIdFieldNumber = 70;
  private static readonly long BanGuildIdDefaultValue = 0L;

  private long banGuildId_;
  /// <summary>
  ///  封禁分区ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BanGuildId {
    // Bit 64 guards BanGuildId; unset reads as 0.
    get { if ((_hasBits0 & 64) != 0) { return banGuildId_; } else { return BanGuildIdDefaultValue; } }
    set {
      _hasBits0 |= 64;
      banGuildId_ = value;
    }
  }
  /// <summary>Gets whether the "BanGuildId" field is explicitly set in this message.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBanGuildId {
    get { return (_hasBits0 & 64) != 0; }
  }
  /// <summary>Clears the value of the "BanGuildId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBanGuildId() {
    _hasBits0 &= ~64;
  }

  /// <summary>Field number for the "Reason" field.</summary>
  public const int ReasonFieldNumber = 80;
  private static readonly string ReasonDefaultValue = "";

  private string reason_;
  /// <summary>
  ///  封禁原因
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Reason {
    // Presence for Reason is reference-based: null means unset, and reads then give the empty
    // default.
    get { return reason_ ?? ReasonDefaultValue; }
    set {
      // Null is rejected with an exception rather than treated as a clear; use ClearReason to
      // unset the field.
      reason_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "Reason" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasReason {
    get { return reason_ != null; }
  }
  /// <summary>Clears the value of the "Reason" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearReason() {
    reason_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as GmtLeaderBoardBanInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(GmtLeaderBoardBanInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparison goes through the getters, so a field left unset and one explicitly set to its
    // default compare as equal here.
    if (BanType != other.BanType) return false;
    if (TargetType != other.TargetType) return false;
    if (BanId != other.BanId) return false;
    if (LeaderBoardId != other.LeaderBoardId) return false;
    if (CreateTime != other.CreateTime) return false;
    if (BanTime != other.BanTime) return false;
    if (BanGuildId != other.BanGuildId) return false;
    if (Reason != other.Reason) return false;
    // The static object.Equals covers the cases where one or both unknown-field sets are null.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Only present fields are mixed in, each by XOR, starting from 1.
    int hash = 1;
    if (HasBanType) hash ^= BanType.GetHashCode();
    if (HasTargetType) hash ^= TargetType.GetHashCode();
    if (HasBanId) hash ^= BanId.GetHashCode();
    if (HasLeaderBoardId) hash ^= LeaderBoardId.GetHashCode();
    if (HasCreateTime) hash ^= CreateTime.GetHashCode();
    if (HasBanTime) hash ^= BanTime.GetHashCode();
    if (HasBanGuildId) hash ^= BanGuildId.GetHashCode();
    if (HasReason) hash ^= Reason.GetHashCode();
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
    // WriteRawMessage hands the stream to InternalWriteTo below through the IBufferMessage
    // interface.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasBanType) {
      // Tag is field number shifted left by three plus wire type: 10 << 3 | 0 = 80, small enough
      // for a single varint byte.
      output.WriteRawTag(80);
      output.WriteInt64(BanType);
    }
    if (HasTargetType) {
      // 20 << 3 = 160 needs two varint bytes: low seven bits 32 with the continuation bit gives
      // 160, then 1.
      output.WriteRawTag(160, 1);
      output.WriteEnum((int) TargetType);
    }
    if (HasBanId) {
      output.WriteRawTag(240, 1);
      output.WriteInt64(BanId);
    }
    if (HasLeaderBoardId) {
      // 40 << 3 = 320 = 2 * 128 + 64, encoded as 64 | 128 = 192 followed by 2.
      output.WriteRawTag(192, 2);
      output.WriteInt64(LeaderBoardId);
    }
    if (HasCreateTime) {
      // 50 << 3 = 400 = 3 * 128 + 16, so the bytes are 144, 3.
      output.WriteRawTag(144, 3);
      output.WriteInt64(CreateTime);
    }
    if (HasBanTime) {
      output.WriteRawTag(224, 3);
      output.WriteInt64(BanTime);
    }
    if (HasBanGuildId) {
      // 70 << 3 = 560 = 4 * 128 + 48, so the bytes are 176, 4.
      output.WriteRawTag(176, 4);
      output.WriteInt64(BanGuildId);
    }
    if (HasReason) {
      // Wire type 2 marks a length-delimited value: 80 << 3 | 2 = 642 = 5 * 128 + 2, so the bytes
      // are 130, 5.
      output.WriteRawTag(130, 5);
      output.WriteString(Reason);
    }
    if (_unknownFields != null) {
      // Unknown fields go after the known ones, so data read from a sender with extra fields is
      // written back out and not lost.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasBanType) {
      // One tag byte plus the varint length; for int64 a negative value always takes ten varint
      // bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BanType);
    }
    if (HasTargetType) {
      // Two bytes here and below match the two-byte tags written in InternalWriteTo; changing a
      // field number must update both places.
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) TargetType);
    }
    if (HasBanId) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BanId);
    }
    if (HasLeaderBoardId) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(LeaderBoardId);
    }
    if (HasCreateTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(CreateTime);
    }
    if (HasBanTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BanTime);
    }
    if (HasBanGuildId) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BanGuildId);
    }
    if (HasReason) {
      // The string size includes its length prefix as well as the UTF-8 bytes.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(Reason);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(GmtLeaderBoardBanInfoIncrement other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only fields present in the source overwrite, and assigning through the setter marks them
    // present here too; fields unset in the source keep their current value.
    if (other.HasBanType) {
      BanType = other.BanType;
    }
    if (other.HasTargetType) {
      TargetType = other.TargetType;
    }
    if (other.HasBanId) {
      BanId = other.BanId;
    }
    if (other.HasLeaderBoardId) {
      LeaderBoardId = other.LeaderBoardId;
    }
    if (other.HasCreateTime) {
      CreateTime = other.CreateTime;
    }
    if (other.HasBanTime) {
      BanTime = other.BanTime;
    }
    if (other.HasBanGuildId) {
      BanGuildId = other.BanGuildId;
    }
    if (other.HasReason) {
      Reason = other.Reason;
    }
    // Unknown fields from both sides are combined into this message's set.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom below on this instance, so parsing adds to existing
    // values rather than resetting them.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A zero tag signals the end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits of a tag are its wire type.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag not matched exactly below lands here. This includes a known field number
          // arriving with an unexpected wire type, so the value is kept as unknown rather than
          // assigned.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // If a field occurs more than once in the input, each case assigns again, so the last
          // occurrence wins; the setter also marks it present.
          BanType = input.ReadInt64();
          break;
        }
        case 160: {
          // The cast to the enum does not check the value, so a number with no matching
          // EGmtLeaderBoardBanType member is still stored as is.
          TargetType = (global::Romsg.EGmtLeaderBoardBanType) input.ReadEnum();
          break;
        }
        case 240: {
          BanId = input.ReadInt64();
          break;
        }
        // 320 is field 40 with wire type 0, matching the two bytes 192, 2 written on output.
        case 320: {
          LeaderBoardId = input.ReadInt64();
          break;
        }
        case 400: {
          CreateTime = input.ReadInt64();
          break;
        }
        // 480 is field 60 with wire type 0.
        case 480: {
          BanTime = input.ReadInt64();
          break;
        }
        // 560 is field 70 with wire type 0.
        case 560: {
          BanGuildId = input.ReadInt64();
          break;
        }
        // 642 is field 80 with wire type 2, a length-delimited string.
        case 642: {
          Reason = input.ReadString();
          break;
        }
      }
    }
  }

}
#endregion Messages
}

#endregion Designer generated code
