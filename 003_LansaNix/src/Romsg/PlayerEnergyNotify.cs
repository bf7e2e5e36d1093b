/*
 * Carries five proto3 fields numbered 1 to 5: an energy config id, an energy value, a change
 * reason enum, and two millisecond times. WriteTo hands off to InternalWriteTo, which emits each
 * non-default field in field-number order and then any kept unknown fields. CalculateSize walks
 * the same sequence so its byte count matches the writer. MergeFrom(CodedInputStream) hands off to
 * InternalMergeFrom, which assigns known fields by tag and stores everything else in
 * _unknownFields. Equals, GetHashCode and MergeFrom(PlayerEnergyNotify) all follow the writer's
 * rule that a default value counts as unset.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>
/// Protobuf message telling the player that an energy value changed, with the reason and the last
/// and next recovery times in milliseconds. Every field is proto3 scalar, so a value of zero or
/// PlayerEnergyChangeReasonNone is never sent and reads back as unset.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class PlayerEnergyNotify : pb::IMessage<PlayerEnergyNotify>
    , pb::IBufferMessage
{
  /// <summary>
  /// A single parser is shared by all callers, and its factory builds a new empty message for each
  /// parse.
  /// </summary>
  private static readonly pb::MessageParser<PlayerEnergyNotify> _parser = new pb::MessageParser<PlayerEnergyNotify>(() => new PlayerEnergyNotify());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<PlayerEnergyNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds the descriptor by this message's position in the MGSkillReflection file descriptor, so
    // the index must track that file's message order.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[47]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Stays null until an unrecognised field is read or merged in; the hash, write and size paths
  /// all check it before use.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerEnergyNotify() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerEnergyNotify(PlayerEnergyNotify other) : this() {
    // The five known fields are all value types, so assigning them one by one leaves the copy's
    // known fields independent of other.
    energyConfigId_ = other.energyConfigId_;
    energyValue_ = other.energyValue_;
    changeReason_ = other.changeReason_;
    lastRecoverTimeMs_ = other.lastRecoverTimeMs_;
    nextRecoverTimeMs_ = other.nextRecoverTimeMs_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerEnergyNotify Clone() {
    return new PlayerEnergyNotify(this);
  }

  /// <summary>Field number for the "EnergyConfigId" field.</summary>
  public const int EnergyConfigIdFieldNumber = 1;
  private long energyConfigId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long EnergyConfigId {
    get { return energyConfigId_; }
    set {
      energyConfigId_ = value;
    }
  }

  /// <summary>Field number for the "EnergyValue" field.</summary>
  public const int EnergyValueFieldNumber = 2;
  private long energyValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long EnergyValue {
    get { return energyValue_; }
    set {
      energyValue_ = value;
    }
  }

  /// <summary>Field number for the "ChangeReason" field.</summary>
  public const int ChangeReasonFieldNumber = 3;
  /// <summary>
  /// PlayerEnergyChangeReasonNone is the default and the skip value throughout, so a reason set to it is
  /// indistinguishable on the wire from no reason.
  /// </summary>
  private global::Romsg.EPlayerEnergyChangeReason changeReason_ = global::Romsg.EPlayerEnergyChangeReason.PlayerEnergyChangeReasonNone;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public global::Romsg.EPlayerEnergyChangeReason ChangeReason {
    get { return changeReason_; }
    set {
      changeReason_ = value;
    }
  }

  /// <summary>Field number for the "LastRecoverTimeMs" field.</summary>
  public const int LastRecoverTimeMsFieldNumber = 4;
  private long lastRecoverTimeMs_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long LastRecoverTimeMs {
    get { return lastRecoverTimeMs_; }
    set {
      lastRecoverTimeMs_ = value;
    }
  }

  /// <summary>Field number for the "NextRecoverTimeMs" field.</summary>
  public const int NextRecoverTimeMsFieldNumber = 5;
  private long nextRecoverTimeMs_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public long NextRecoverTimeMs {
    get { return nextRecoverTimeMs_; }
    set {
      nextRecoverTimeMs_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as PlayerEnergyNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(PlayerEnergyNotify other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared in field-number order and the first mismatch returns false. The enum is
    // compared by its number, so two messages carrying the same undeclared reason number still
    // compare equal.
    if (EnergyConfigId != other.EnergyConfigId) return false;
    if (EnergyValue != other.EnergyValue) return false;
    if (ChangeReason != other.ChangeReason) return false;
    if (LastRecoverTimeMs != other.LastRecoverTimeMs) return false;
    if (NextRecoverTimeMs != other.NextRecoverTimeMs) return false;
    // Unknown fields also count, so messages with equal known fields but different unrecognised
    // fields are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Each field is mixed in only when it differs from its default, so a message with all defaults
    // and no unknown fields hashes to 1, consistent with Equals.
    if (EnergyConfigId != 0L) hash ^= EnergyConfigId.GetHashCode();
    if (EnergyValue != 0L) hash ^= EnergyValue.GetHashCode();
    if (ChangeReason != global::Romsg.EPlayerEnergyChangeReason.PlayerEnergyChangeReasonNone) hash ^= ChangeReason.GetHashCode();
    if (LastRecoverTimeMs != 0L) hash ^= LastRecoverTimeMs.GetHashCode();
    if (NextRecoverTimeMs != 0L) hash ^= NextRecoverTimeMs.GetHashCode();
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
    // Hands off to InternalWriteTo below through the stream's WriteRawMessage.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (EnergyConfigId != 0L) {
      // Tags 8, 16, 24, 32 and 40 are field numbers 1 to 5 times eight, with varint wire type 0.
      // Each must stay in step with its case in InternalMergeFrom and with the one tag byte
      // counted in CalculateSize.
      output.WriteRawTag(8);
      // An int64 is written as a plain varint, so 300 takes two bytes while any negative value,
      // such as -1, takes ten.
      output.WriteInt64(EnergyConfigId);
    }
    if (EnergyValue != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(EnergyValue);
    }
    if (ChangeReason != global::Romsg.EPlayerEnergyChangeReason.PlayerEnergyChangeReasonNone) {
      output.WriteRawTag(24);
      // The enum goes out as its underlying int, so numbers outside the declared members still
      // round-trip.
      output.WriteEnum((int) ChangeReason);
    }
    if (LastRecoverTimeMs != 0L) {
      output.WriteRawTag(32);
      output.WriteInt64(LastRecoverTimeMs);
    }
    if (NextRecoverTimeMs != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(NextRecoverTimeMs);
    }
    if (_unknownFields != null) {
      // Unknown fields are always written after the known ones, whatever position they had in the
      // input.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (EnergyConfigId != 0L) {
      // Each present field costs one tag byte plus its varint length. For example, EnergyValue 300
      // adds 1 + 2 = 3 bytes, and a negative value adds 1 + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(EnergyConfigId);
    }
    if (EnergyValue != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(EnergyValue);
    }
    if (ChangeReason != global::Romsg.EPlayerEnergyChangeReason.PlayerEnergyChangeReasonNone) {
      // The enum is sized from its int value, the same way WriteEnum encodes it.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ChangeReason);
    }
    if (LastRecoverTimeMs != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(LastRecoverTimeMs);
    }
    if (NextRecoverTimeMs != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(NextRecoverTimeMs);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(PlayerEnergyNotify other) {
    // Merging from null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a merge can never reset a field back to zero or
    // PlayerEnergyChangeReasonNone.
    if (other.EnergyConfigId != 0L) {
      EnergyConfigId = other.EnergyConfigId;
    }
    if (other.EnergyValue != 0L) {
      EnergyValue = other.EnergyValue;
    }
    if (other.ChangeReason != global::Romsg.EPlayerEnergyChangeReason.PlayerEnergyChangeReasonNone) {
      ChangeReason = other.ChangeReason;
    }
    if (other.LastRecoverTimeMs != 0L) {
      LastRecoverTimeMs = other.LastRecoverTimeMs;
    }
    if (other.NextRecoverTimeMs != 0L) {
      NextRecoverTimeMs = other.NextRecoverTimeMs;
    }
    // Unknown fields from other are added to this message's own set rather than replacing it.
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
    // Wire type 4 in the low three bits marks an end group, so parsing returns and leaves the
    // remaining input to the caller.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unrecognised tags are kept instead of rejected. This includes a known field number
          // arriving with a different wire type, since that gives a different tag value.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // Each case assigns, so when a field repeats in the input, the last value read wins.
          EnergyConfigId = input.ReadInt64();
          break;
        }
        case 16: {
          EnergyValue = input.ReadInt64();
          break;
        }
        case 24: {
          // The raw int is cast to the enum without checking that it is a declared member, so
          // undeclared reason numbers are kept as-is.
          ChangeReason = (global::Romsg.EPlayerEnergyChangeReason) input.ReadEnum();
          break;
        }
        case 32: {
          LastRecoverTimeMs = input.ReadInt64();
          break;
        }
        case 40: {
          NextRecoverTimeMs = input.ReadInt64();
          break;
        }
      }
    }
  }
}

}

#endregion
