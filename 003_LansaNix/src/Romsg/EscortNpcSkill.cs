/*
 * Holds six scalar values (a point id, a cooldown end time, a guild id, a skill id, a success flag
 * and an effect end time) and converts them to and from the protobuf binary format. Reading enters
 * through Parser or MergeFrom(CodedInputStream), which hand off to InternalMergeFrom. Writing
 * enters through WriteTo, which hands off to InternalWriteTo, and CalculateSize has to predict
 * exactly the bytes that InternalWriteTo emits. A field holding its default (0 or false) is
 * neither written nor hashed. Tags this type does not recognise are kept in _unknownFields, so
 * they survive a read-then-write round trip.
 */
using pb = global::Google.Protobuf;

namespace Romsg;

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class EscortNpcSkill : global::Google.Protobuf.IMessage<global::Romsg.EscortNpcSkill>, global::Google.Protobuf.IMessage, global::System.IEquatable<global::Romsg.EscortNpcSkill>, global::Google.Protobuf.IDeepCloneable<global::Romsg.EscortNpcSkill>, global::Google.Protobuf.IBufferMessage {
  /// <summary>
  /// Shared parser whose factory builds an empty instance. Parsing then fills that instance, so any
  /// field absent from the input stays at 0 or false.
  /// </summary>
  private static readonly pb::MessageParser<EscortNpcSkill> _parser = new pb::MessageParser<EscortNpcSkill>(() => new EscortNpcSkill());
  /// <summary>
  /// Collects wire fields whose tags match no case in InternalMergeFrom. It stays null until the
  /// first such field arrives, which is why every direct use checks for null or goes through an
  /// UnknownFieldSet helper.
  /// </summary>
  global::Google.Protobuf.UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.MessageParser<EscortNpcSkill> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Fetches this message's descriptor by its position in the reflection descriptor's message
    // list, so the index must match that list's order.
    get { return global::Romsg.MGTerritoryWarsReflection.Descriptor.MessageTypes[119]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkill() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkill(EscortNpcSkill other) : this() {
    // The six fields are value types, so assignment copies them. Only the unknown-field set is
    // cloned, so that the copy and the source do not share it.
    pointId_ = other.pointId_;
    cDEndTime_ = other.cDEndTime_;
    guildId_ = other.guildId_;
    skillId_ = other.skillId_;
    success_ = other.success_;
    effectEndTime_ = other.effectEndTime_;
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortNpcSkill Clone() {
    return new EscortNpcSkill(this);
  }

  /// <summary>Field number for the "PointId" field.</summary>
  public const int PointIdFieldNumber = 1;
  private int pointId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int PointId {
    get { return pointId_; }
    set {
      // Any value is accepted, but storing 0 means the field is left out of the output and looks
      // the same as never having been set.
      pointId_ = value;
    }
  }

  /// <summary>Field number for the "CDEndTime" field.</summary>
  public const int CDEndTimeFieldNumber = 2;
  private long cDEndTime_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long CDEndTime {
    get { return cDEndTime_; }
    set {
      cDEndTime_ = value;
    }
  }

  /// <summary>Field number for the "GuildId" field.</summary>
  public const int GuildIdFieldNumber = 3;
  private long guildId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long GuildId {
    get { return guildId_; }
    set {
      guildId_ = value;
    }
  }

  /// <summary>Field number for the "SkillId" field.</summary>
  public const int SkillIdFieldNumber = 4;
  private int skillId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int SkillId {
    get { return skillId_; }
    set {
      skillId_ = value;
    }
  }

  /// <summary>Field number for the "Success" field.</summary>
  public const int SuccessFieldNumber = 5;
  private bool success_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public bool Success {
    get { return success_; }
    set {
      success_ = value;
    }
  }

  /// <summary>Field number for the "EffectEndTime" field.</summary>
  public const int EffectEndTimeFieldNumber = 6;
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
    return Equals(other as EscortNpcSkill);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public bool Equals(EscortNpcSkill other) {
    // A null argument is never equal. The same reference returns true before any field is
    // compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (PointId != other.PointId) return false;
    if (CDEndTime != other.CDEndTime) return false;
    if (GuildId != other.GuildId) return false;
    if (SkillId != other.SkillId) return false;
    if (Success != other.Success) return false;
    if (EffectEndTime != other.EffectEndTime) return false;
    // Unknown fields take part in equality, so two messages with the same six values but different
    // unrecognised wire data compare unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only non-default fields. For example, PointId 5 with everything else
    // at default gives 1 ^ 5 = 4.
    int hash = 1;
    if (PointId != 0) hash ^= PointId.GetHashCode();
    if (CDEndTime != 0L) hash ^= CDEndTime.GetHashCode();
    if (GuildId != 0L) hash ^= GuildId.GetHashCode();
    if (SkillId != 0) hash ^= SkillId.GetHashCode();
    if (Success != false) hash ^= Success.GetHashCode();
    if (EffectEndTime != 0L) hash ^= EffectEndTime.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override string ToString() {
    // Renders the message as JSON text for logs and the debugger display.
    return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void WriteTo(pb::CodedOutputStream output) {
    // Passes the stream to the buffer-based writer, which runs InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the field number shifted left by 3, with wire type 0 (varint) in the low bits.
    // Field 1 gives 8, field 3 gives 24 and field 6 gives 48. Fields go out in number order.
    if (PointId != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(PointId);
    }
    if (CDEndTime != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(CDEndTime);
    }
    if (GuildId != 0L) {
      output.WriteRawTag(24);
      output.WriteInt64(GuildId);
    }
    if (SkillId != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(SkillId);
    }
    if (Success != false) {
      output.WriteRawTag(40);
      output.WriteBool(Success);
    }
    if (EffectEndTime != 0L) {
      output.WriteRawTag(48);
      output.WriteInt64(EffectEndTime);
    }
    if (_unknownFields != null) {
      // Unrecognised fields are written after all known fields, in the form they were read.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int CalculateSize() {
    int size = 0;
    if (PointId != 0) {
      // Each present field costs one tag byte, because every field number is below 16, plus the
      // length of its varint. PointId 300 needs a 2-byte varint, so 3 bytes in total. A negative
      // PointId costs 11 bytes, because int32 values are sign-extended to a 10-byte varint.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PointId);
    }
    if (CDEndTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(CDEndTime);
    }
    if (GuildId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
    }
    if (SkillId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillId);
    }
    if (Success != false) {
      // A true bool is always a single varint byte, so its size is fixed at the tag byte plus one.
      size += 1 + 1;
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
  public void MergeFrom(EscortNpcSkill other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a merge can never reset a field to 0 or false. Merging
    // a source with SkillId 0 into a target with SkillId 7 keeps 7.
    if (other.PointId != 0) {
      PointId = other.PointId;
    }
    if (other.CDEndTime != 0L) {
      CDEndTime = other.CDEndTime;
    }
    if (other.GuildId != 0L) {
      GuildId = other.GuildId;
    }
    if (other.SkillId != 0) {
      SkillId = other.SkillId;
    }
    if (other.Success != false) {
      Success = other.Success;
    }
    if (other.EffectEndTime != 0L) {
      EffectEndTime = other.EffectEndTime;
    }
    // Unknown fields from both messages are combined rather than replaced.
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(pb::CodedInputStream input) {
    // Fields present in the stream overwrite existing values; absent fields keep whatever this
    // instance already held.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below is stored instead of dropped. This includes a known field
            // number sent with another wire type, such as field 1 as wire type 2, which gives tag
            // 10.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a field appears more than once in the input, the later value replaces the earlier
            // one.
            PointId = input.ReadInt32();
            break;
          }
          case 16: {
            CDEndTime = input.ReadInt64();
            break;
          }
          case 24: {
            GuildId = input.ReadInt64();
            break;
          }
          case 32: {
            SkillId = input.ReadInt32();
            break;
          }
          case 40: {
            Success = input.ReadBool();
            break;
          }
          case 48: {
            EffectEndTime = input.ReadInt64();
            break;
          }
      }
    }
  }
}
