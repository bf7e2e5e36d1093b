/*
 * Holds two int64 protobuf fields: a buff config id as field 1 and an expiry timestamp in
 * milliseconds as field 2. WriteTo hands off to InternalWriteTo, which writes each non-zero field
 * in field-number order and then any kept unknown fields. CalculateSize counts those same bytes.
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom, which reads tags until the input
 * ends or an end group appears. Zero counts as unset everywhere: it is never written, hashed or
 * copied by a merge, so a zero id or timestamp cannot be told apart from an absent one.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class PlayerOnEnterImmuneDeadNotify : pb::IMessage<PlayerOnEnterImmuneDeadNotify>
    , pb::IBufferMessage
{
  /// <summary>
  /// A single parser is shared by all callers, and its factory creates a new empty message for
  /// every parse.
  /// </summary>
  private static readonly pb::MessageParser<PlayerOnEnterImmuneDeadNotify> _parser = new pb::MessageParser<PlayerOnEnterImmuneDeadNotify>(() => new PlayerOnEnterImmuneDeadNotify());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<PlayerOnEnterImmuneDeadNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds the descriptor by this message's position in the MGSkillReflection file descriptor, so
    // the index must match that file's message order.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[48]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Stays null until an unrecognised field is read or merged in, which is why the hash, write and
  /// size code tests it first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerOnEnterImmuneDeadNotify() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerOnEnterImmuneDeadNotify(PlayerOnEnterImmuneDeadNotify other) : this() {
    // Both known fields are longs, so they are copied by value.
    buffConfigId_ = other.buffConfigId_;
    expireTimestampMs_ = other.expireTimestampMs_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerOnEnterImmuneDeadNotify Clone() {
    return new PlayerOnEnterImmuneDeadNotify(this);
  }

  /// <summary>Field number for the "BuffConfigId" field.</summary>
  public const int BuffConfigIdFieldNumber = 1;
  private long buffConfigId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long BuffConfigId {
    get { return buffConfigId_; }
    set {
      buffConfigId_ = value;
    }
  }

  /// <summary>Field number for the "ExpireTimestampMs" field.</summary>
  public const int ExpireTimestampMsFieldNumber = 2;
  private long expireTimestampMs_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long ExpireTimestampMs {
    get { return expireTimestampMs_; }
    set {
      expireTimestampMs_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as PlayerOnEnterImmuneDeadNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(PlayerOnEnterImmuneDeadNotify other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (BuffConfigId != other.BuffConfigId) return false;
    if (ExpireTimestampMs != other.ExpireTimestampMs) return false;
    // Unknown fields count toward equality, so messages with the same id and timestamp but
    // different unrecognised fields compare unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Zero fields are skipped, so a message with both fields zero and no unknown fields hashes to
    // 1, consistent with Equals.
    if (BuffConfigId != 0L) hash ^= BuffConfigId.GetHashCode();
    if (ExpireTimestampMs != 0L) hash ^= ExpireTimestampMs.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (BuffConfigId != 0L) {
      // Tag 8 is field 1 with varint wire type 0, and tag 16 below is field 2. Both must match the
      // cases in InternalMergeFrom.
      output.WriteRawTag(8);
      // Written as a plain varint: an id of 5 becomes the bytes 8 and 5, while a negative id costs
      // ten bytes after the tag.
      output.WriteInt64(BuffConfigId);
    }
    if (ExpireTimestampMs != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(ExpireTimestampMs);
    }
    // Unknown fields always follow the known ones on output.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (BuffConfigId != 0L) {
      // One tag byte plus the varint length. For example, BuffConfigId 5 and ExpireTimestampMs 300
      // together give (1 + 1) + (1 + 2) = 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BuffConfigId);
    }
    if (ExpireTimestampMs != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(ExpireTimestampMs);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(PlayerOnEnterImmuneDeadNotify other) {
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so merging in a message with zeros leaves this message's
    // fields unchanged.
    if (other.BuffConfigId != 0L) {
      BuffConfigId = other.BuffConfigId;
    }
    if (other.ExpireTimestampMs != 0L) {
      ExpireTimestampMs = other.ExpireTimestampMs;
    }
    // Unknown fields from other are merged into this message's set rather than replacing it.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 in the low three bits ends a group, so parsing returns without consuming further
    // input.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any other tag, including field 1 or 2 sent with a different wire type, is kept as an
          // unknown field.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // Each case assigns, so when a field repeats, the last value read wins.
          BuffConfigId = input.ReadInt64();
          break;
        }
        case 16: {
          ExpireTimestampMs = input.ReadInt64();
          break;
        }
      }
    }
  }
}

}

#endregion
