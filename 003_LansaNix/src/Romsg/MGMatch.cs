/*
 * Two protobuf message types, FailMatchNtf and StartMatchNotify, carry match data as scalar fields
 * plus an optional nested MatchData, and move it to and from the protobuf wire format. Writing
 * goes through WriteTo, which hands the message to the library, which then calls InternalWriteTo.
 * Parsing goes through MergeFrom(CodedInputStream) into InternalMergeFrom. Both directions skip
 * scalar fields equal to zero and a null MatchData, so a default value and an absent field cannot
 * be told apart. Tags the code does not recognise are kept in _unknownFields and written back out,
 * so they survive a parse-then-write round trip.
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
/// The debugger shows an instance through ToString, which returns the JSON diagnostic text of the
/// current field values.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class FailMatchNtf : pb::IMessage<FailMatchNtf>
    , pb::IMessage
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory gives each parse through Parser a fresh empty instance, so fields are never
  /// carried over from an earlier parse.
  /// </summary>
  private static readonly pb::MessageParser<FailMatchNtf> _parser = new pb::MessageParser<FailMatchNtf>(() => new FailMatchNtf());
  /// <summary>
  /// This holds tags that InternalMergeFrom did not recognise. It stays null until one is seen, and
  /// every method below checks for null before using it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<FailMatchNtf> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 6 picks this message's entry in the descriptor list of MGMatchReflection, so it must
    // match that message's position there.
    get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[6]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public FailMatchNtf() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public FailMatchNtf(FailMatchNtf other) : this() {
    result_ = other.result_;
    matchEntryId_ = other.matchEntryId_;
    penaltyMemberGuid_ = other.penaltyMemberGuid_;
    // A null MatchData stays null instead of becoming an empty message, which keeps the copy equal
    // to the source.
    matchData_ = other.matchData_ != null ? other.matchData_.Clone() : null;
    penaltyMemberUnlockTs_ = other.penaltyMemberUnlockTs_;
    matchStartTime_ = other.matchStartTime_;
    failPlayer_ = other.failPlayer_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public FailMatchNtf Clone() {
    return new FailMatchNtf(this);
  }

  /// <summary>Field number for the "Result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "MatchEntryId" field.</summary>
  public const int MatchEntryIdFieldNumber = 2;
  private int matchEntryId_;
  /// <summary>
  ///匹配的副本ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MatchEntryId {
    get { return matchEntryId_; }
    set {
      matchEntryId_ = value;
    }
  }

  /// <summary>Field number for the "PenaltyMemberGuid" field.</summary>
  public const int PenaltyMemberGuidFieldNumber = 3;
  private long penaltyMemberGuid_;
  /// <summary>
  ///被惩罚人(自己或者其他人)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PenaltyMemberGuid {
    get { return penaltyMemberGuid_; }
    set {
      penaltyMemberGuid_ = value;
    }
  }

  /// <summary>Field number for the "MatchData" field.</summary>
  public const int MatchDataFieldNumber = 4;
  private global::Romsg.MatchData matchData_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.MatchData MatchData {
    get { return matchData_; }
    set {
      // The setter does no null check. Assigning null drops field 4 from Equals, GetHashCode,
      // CalculateSize and InternalWriteTo.
      matchData_ = value;
    }
  }

  /// <summary>Field number for the "PenaltyMemberUnlockTs" field.</summary>
  public const int PenaltyMemberUnlockTsFieldNumber = 5;
  private long penaltyMemberUnlockTs_;
  /// <summary>
  ///惩罚解除时间      @alias int64
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PenaltyMemberUnlockTs {
    get { return penaltyMemberUnlockTs_; }
    set {
      penaltyMemberUnlockTs_ = value;
    }
  }

  /// <summary>Field number for the "MatchStartTime" field.</summary>
  public const int MatchStartTimeFieldNumber = 6;
  private long matchStartTime_;
  /// <summary>
  ///匹配请求过的时间点时间戳      @alias int64
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long MatchStartTime {
    get { return matchStartTime_; }
    set {
      matchStartTime_ = value;
    }
  }

  /// <summary>Field number for the "FailPlayer" field.</summary>
  public const int FailPlayerFieldNumber = 7;
  private long failPlayer_;
  /// <summary>
  ///导致匹配失败的玩家ID  @alias roid  int64
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long FailPlayer {
    get { return failPlayer_; }
    set {
      failPlayer_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A non-FailMatchNtf argument becomes null through the as cast and then makes the typed
    // overload return false.
    return Equals(other as FailMatchNtf);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(FailMatchNtf other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared in field-number order and the method returns false at the first
    // mismatch.
    if (Result != other.Result) return false;
    if (MatchEntryId != other.MatchEntryId) return false;
    if (PenaltyMemberGuid != other.PenaltyMemberGuid) return false;
    // object.Equals treats two null MatchData as equal and one null as unequal before it calls
    // MatchData's own Equals.
    if (!object.Equals(MatchData, other.MatchData)) return false;
    if (PenaltyMemberUnlockTs != other.PenaltyMemberUnlockTs) return false;
    if (MatchStartTime != other.MatchStartTime) return false;
    if (FailPlayer != other.FailPlayer) return false;
    // Unknown fields count too, so two messages with equal known fields but different unrecognised
    // tags are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Zero-valued fields are skipped, so they add nothing to the XOR. Equal messages therefore
    // always get equal hashes, matching Equals.
    int hash = 1;
    if (Result != 0) hash ^= Result.GetHashCode();
    if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
    if (PenaltyMemberGuid != 0L) hash ^= PenaltyMemberGuid.GetHashCode();
    if (matchData_ != null) hash ^= MatchData.GetHashCode();
    if (PenaltyMemberUnlockTs != 0L) hash ^= PenaltyMemberUnlockTs.GetHashCode();
    if (MatchStartTime != 0L) hash ^= MatchStartTime.GetHashCode();
    if (FailPlayer != 0L) hash ^= FailPlayer.GetHashCode();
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
    // WriteRawMessage sends this message to InternalWriteTo below. The output has no length prefix
    // of its own.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is (field number << 3) | wire type. For Result, field 1 with varint type 0 gives
    // 1<<3|0 = 8. For PenaltyMemberGuid, field 3 gives 24.
    if (Result != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Result);
    }
    if (MatchEntryId != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(MatchEntryId);
    }
    if (PenaltyMemberGuid != 0L) {
      output.WriteRawTag(24);
      output.WriteInt64(PenaltyMemberGuid);
    }
    if (matchData_ != null) {
      // 34 = 4<<3|2: field 4 with wire type 2, length-delimited. WriteMessage writes the nested
      // size first and then the MatchData bytes.
      output.WriteRawTag(34);
      output.WriteMessage(MatchData);
    }
    if (PenaltyMemberUnlockTs != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(PenaltyMemberUnlockTs);
    }
    if (MatchStartTime != 0L) {
      output.WriteRawTag(48);
      output.WriteInt64(MatchStartTime);
    }
    if (FailPlayer != 0L) {
      output.WriteRawTag(56);
      output.WriteInt64(FailPlayer);
    }
    // Unrecognised tags are written last, after all known fields, whatever position they had in
    // the input.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Every tag here fits in one byte because each field number is 15 or less, hence the constant
    // 1. For example, Result = 300 takes a two-byte varint, so 3 bytes in all. A negative int32 is
    // sign-extended and takes 10 bytes.
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    if (MatchEntryId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
    }
    if (PenaltyMemberGuid != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PenaltyMemberGuid);
    }
    if (matchData_ != null) {
      // ComputeMessageSize counts the length prefix plus the size of MatchData, so this branch
      // adds 1 + prefix + body.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MatchData);
    }
    if (PenaltyMemberUnlockTs != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PenaltyMemberUnlockTs);
    }
    if (MatchStartTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(MatchStartTime);
    }
    if (FailPlayer != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(FailPlayer);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(FailMatchNtf other) {
    // A null source leaves this message unchanged instead of throwing.
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so a merge can never reset a field here back to zero. For
    // example, merging Result = 0 onto Result = 5 keeps 5.
    if (other.Result != 0) {
      Result = other.Result;
    }
    if (other.MatchEntryId != 0) {
      MatchEntryId = other.MatchEntryId;
    }
    if (other.PenaltyMemberGuid != 0L) {
      PenaltyMemberGuid = other.PenaltyMemberGuid;
    }
    if (other.matchData_ != null) {
      // MatchData is created on demand and then merged field by field, not replaced, so fields
      // already set here that the source leaves unset survive.
      if (matchData_ == null) {
        MatchData = new global::Romsg.MatchData();
      }
      MatchData.MergeFrom(other.MatchData);
    }
    if (other.PenaltyMemberUnlockTs != 0L) {
      PenaltyMemberUnlockTs = other.PenaltyMemberUnlockTs;
    }
    if (other.MatchStartTime != 0L) {
      MatchStartTime = other.MatchStartTime;
    }
    if (other.FailPlayer != 0L) {
      FailPlayer = other.FailPlayer;
    }
    // The two unknown-field sets are combined rather than replaced. The result may still be null
    // when both are null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom below. Because it merges, fields already set on this
    // instance stay unless the input overrides them.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here stops this message at that point and
      // leaves the rest of the input unread.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          // Any tag not listed, including a known field number sent with an unexpected wire type,
          // is stored as an unknown field and not dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          Result = input.ReadInt32();
          break;
        }
        case 16: {
          MatchEntryId = input.ReadInt32();
          break;
        }
        case 24: {
          PenaltyMemberGuid = input.ReadInt64();
          break;
        }
        case 34: {
          // If tag 34 appears more than once, each occurrence merges into the same MatchData
          // instance instead of replacing the earlier one.
          if (matchData_ == null) {
            MatchData = new global::Romsg.MatchData();
          }
          input.ReadMessage(MatchData);
          break;
        }
        case 40: {
          PenaltyMemberUnlockTs = input.ReadInt64();
          break;
        }
        case 48: {
          MatchStartTime = input.ReadInt64();
          break;
        }
        case 56: {
          FailPlayer = input.ReadInt64();
          break;
        }
      }
    }
  }

}

/// <summary>
/// This message has the same structure as FailMatchNtf but carries only three fields, numbered 1 to
/// 3, so its tags differ even for fields with the same name.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class StartMatchNotify : pb::IMessage<StartMatchNotify>
    , pb::IMessage
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<StartMatchNotify> _parser = new pb::MessageParser<StartMatchNotify>(() => new StartMatchNotify());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<StartMatchNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 7 is this message's position in the descriptor list of MGMatchReflection, one after
    // FailMatchNtf.
    get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public StartMatchNotify() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public StartMatchNotify(StartMatchNotify other) : this() {
    // matchEntryId_ and penaltyMemberGuid_ are copied by value. MatchData is cloned below, so the
    // two instances share no nested state.
    matchEntryId_ = other.matchEntryId_;
    penaltyMemberGuid_ = other.penaltyMemberGuid_;
    matchData_ = other.matchData_ != null ? other.matchData_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public StartMatchNotify Clone() {
    return new StartMatchNotify(this);
  }

  /// <summary>Field number for the "MatchEntryId" field.</summary>
  public const int MatchEntryIdFieldNumber = 1;
  private int matchEntryId_;
  /// <summary>
  ///匹配的副本ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MatchEntryId {
    get { return matchEntryId_; }
    set {
      matchEntryId_ = value;
    }
  }

  /// <summary>Field number for the "PenaltyMemberGuid" field.</summary>
  public const int PenaltyMemberGuidFieldNumber = 2;
  private long penaltyMemberGuid_;
  /// <summary>
  ///被惩罚人(自己或者其他人)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PenaltyMemberGuid {
    get { return penaltyMemberGuid_; }
    set {
      penaltyMemberGuid_ = value;
    }
  }

  /// <summary>Field number for the "MatchData" field.</summary>
  public const int MatchDataFieldNumber = 3;
  private global::Romsg.MatchData matchData_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.MatchData MatchData {
    get { return matchData_; }
    set {
      // Setting null removes field 3 from output and comparisons, just as for FailMatchNtf.
      matchData_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as StartMatchNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(StartMatchNotify other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (MatchEntryId != other.MatchEntryId) return false;
    if (PenaltyMemberGuid != other.PenaltyMemberGuid) return false;
    // A null MatchData on one side only makes the messages unequal. Null on both sides counts as
    // equal.
    if (!object.Equals(MatchData, other.MatchData)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
    if (PenaltyMemberGuid != 0L) hash ^= PenaltyMemberGuid.GetHashCode();
    // The null check uses the field, so an absent MatchData adds nothing to the hash.
    if (matchData_ != null) hash ^= MatchData.GetHashCode();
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
    if (MatchEntryId != 0) {
      // Field numbers here start at 1, so MatchEntryId uses tag 8 in this message, while in
      // FailMatchNtf the same name uses tag 16.
      output.WriteRawTag(8);
      output.WriteInt32(MatchEntryId);
    }
    if (PenaltyMemberGuid != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(PenaltyMemberGuid);
    }
    if (matchData_ != null) {
      // 26 = 3<<3|2: field 3, length-delimited, written as a size prefix followed by the nested
      // MatchData bytes.
      output.WriteRawTag(26);
      output.WriteMessage(MatchData);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (MatchEntryId != 0) {
      // Each field costs a one-byte tag plus its varint or length-prefixed body. For example,
      // PenaltyMemberGuid = 1 costs 1 + 1 = 2 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
    }
    if (PenaltyMemberGuid != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PenaltyMemberGuid);
    }
    if (matchData_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MatchData);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(StartMatchNotify other) {
    if (other == null) {
      return;
    }
    // As in FailMatchNtf, zero in the source means unset and never overwrites a non-zero value
    // here.
    if (other.MatchEntryId != 0) {
      MatchEntryId = other.MatchEntryId;
    }
    if (other.PenaltyMemberGuid != 0L) {
      PenaltyMemberGuid = other.PenaltyMemberGuid;
    }
    // The nested message is merged recursively. An empty instance is created first when this side
    // has none.
    if (other.matchData_ != null) {
      if (matchData_ == null) {
        MatchData = new global::Romsg.MatchData();
      }
      MatchData.MergeFrom(other.MatchData);
    }
    // The unknown fields of the source are added to any this message already holds.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // The loop reads until ReadTag returns 0 at the end of the input. Tags 8, 16 and 26 map to
    // fields 1 to 3, and anything else goes to _unknownFields.
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          MatchEntryId = input.ReadInt32();
          break;
        }
        case 16: {
          PenaltyMemberGuid = input.ReadInt64();
          break;
        }
        case 26: {
          // Repeated occurrences of tag 26 merge into one MatchData, so later bytes add to or
          // override earlier values instead of discarding them.
          if (matchData_ == null) {
            MatchData = new global::Romsg.MatchData();
          }
          input.ReadMessage(MatchData);
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
