/*
 * Holds a skill id and an effect end time and converts them to and from the protobuf binary
 * format. Reading goes from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and
 * writing goes from WriteTo into InternalWriteTo. CalculateSize has to predict exactly what
 * InternalWriteTo emits. Values at 0 are skipped on output and in hashing, and unrecognised tags
 * are kept in _unknownFields for a later write.
 */
using pb = global::Google.Protobuf;

namespace Romsg;

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class EscortNpcSkillSuccessfulNtf : global::Google.Protobuf.IMessage<global::Romsg.EscortNpcSkillSuccessfulNtf>, global::Google.Protobuf.IMessage, global::System.IEquatable<global::Romsg.EscortNpcSkillSuccessfulNtf>, global::Google.Protobuf.IDeepCloneable<global::Romsg.EscortNpcSkillSuccessfulNtf>, global::Google.Protobuf.IBufferMessage {
  /// <summary>
  /// Shared parser that builds an empty instance and fills it, so a field absent from the input
  /// reads back as 0.
  /// </summary>
  private static readonly pb::MessageParser<EscortNpcSkillSuccessfulNtf> _parser = new pb::MessageParser<EscortNpcSkillSuccessfulNtf>(() => new EscortNpcSkillSuccessfulNtf());
  /// <summary>
  /// Stays null until a tag not handled by InternalMergeFrom is read. Every use either checks for
  /// null or goes through an UnknownFieldSet helper.
  /// </summary>
  global::Google.Protobuf.UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.MessageParser<EscortNpcSkillSuccessfulNtf> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Fetches the descriptor by position in the reflection descriptor's message list; the index
    // must match that list's order.
    get { return global::Romsg.MGTerritoryWarsReflection.Descriptor.MessageTypes[120]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkillSuccessfulNtf() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkillSuccessfulNtf(EscortNpcSkillSuccessfulNtf other) : this() {
    // Both fields are value types and are copied directly. The unknown-field set is cloned, so the
    // copy has its own set.
    skillId_ = other.skillId_;
    effectEndTime_ = other.effectEndTime_;
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkillSuccessfulNtf Clone() {
    return new EscortNpcSkillSuccessfulNtf(this);
  }

  /// <summary>Field number for the "SkillId" field.</summary>
  public const int SkillIdFieldNumber = 1;
  private int skillId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int SkillId {
    get { return skillId_; }
    set {
      // Setting 0 is allowed, but the field is then omitted when writing and cannot be told apart
      // from an unset one.
      skillId_ = value;
    }
  }

  /// <summary>Field number for the "EffectEndTime" field.</summary>
  public const int EffectEndTimeFieldNumber = 2;
  private long effectEndTime_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long EffectEndTime {
    get { return effectEndTime_; }
    set {
      effectEndTime_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override bool Equals(object other) {
    return Equals(other as EscortNpcSkillSuccessfulNtf);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public bool Equals(EscortNpcSkillSuccessfulNtf other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SkillId != other.SkillId) return false;
    if (EffectEndTime != other.EffectEndTime) return false;
    // Unrecognised wire data is part of equality, so equal SkillId and EffectEndTime alone do not
    // make two messages equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override int GetHashCode() {
    // Non-default fields are XORed into a seed of 1. SkillId 3 with EffectEndTime 0 gives 1 ^ 3 =
    // 2.
    int hash = 1;
    if (SkillId != 0) hash ^= SkillId.GetHashCode();
    if (EffectEndTime != 0L) hash ^= EffectEndTime.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override string ToString() {
    // Produces JSON text for diagnostics and the debugger display.
    return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // SkillId is field 1 here, so its tag is 8. The same skill id in EscortNpcSkill is field 4
    // with tag 32, so the two encodings are not interchangeable.
    if (SkillId != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(SkillId);
    }
    if (EffectEndTime != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(EffectEndTime);
    }
    if (_unknownFields != null) {
      // Unknown fields are appended after the known ones, as they were read.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int CalculateSize() {
    int size = 0;
    if (SkillId != 0) {
      // One tag byte plus the varint length. SkillId 200 needs two varint bytes, because it is at
      // least 128, giving 3 bytes. A negative value costs 1 + 10 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillId);
    }
    if (EffectEndTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(EffectEndTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(EscortNpcSkillSuccessfulNtf other) {
    // Merging from null does nothing.
    if (other == null) {
      return;
    }
    // Only non-zero values are copied, so merging a source whose EffectEndTime is 0 keeps the
    // target's existing EffectEndTime.
    if (other.SkillId != 0) {
      SkillId = other.SkillId;
    }
    if (other.EffectEndTime != 0L) {
      EffectEndTime = other.EffectEndTime;
    }
    // Unknown fields from both sides are combined.
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 signals the end of input and stops the loop.
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags other than 8 and 16, including field 1 or 2 sent with a different wire type,
            // are kept as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A repeated occurrence of the same field overwrites the earlier value.
            SkillId = input.ReadInt32();
            break;
          }
          case 16: {
            EffectEndTime = input.ReadInt64();
            break;
          }
      }
    }
  }
}
