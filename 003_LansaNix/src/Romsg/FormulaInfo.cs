/*
 * Protobuf message with two int64 identifiers, SkillId and BuffId, plus an ordered list of
 * FormulaStep messages under field 3. Reading runs through InternalMergeFrom, which assigns the
 * scalars, appends each step and stores unrecognised fields in _unknownFields. Writing runs
 * through InternalWriteTo in field-number order, and CalculateSize mirrors it. Zero is the default
 * for both ids, and it is neither written nor copied by MergeFrom, so a zero id cannot be told
 * apart from an absent one.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// 配置目录为  Resources/config/PveAndPvp/PVE_Formula.json
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class FormulaInfo : pb::IMessage<FormulaInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser; each parse starts from a fresh empty FormulaInfo created by this factory.
    /// </summary>
    private static readonly pb::MessageParser<FormulaInfo> _parser = new pb::MessageParser<FormulaInfo>(() => new FormulaInfo());
    /// <summary>
    /// Null until a tag not handled below is read; every reader of this field checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FormulaInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position 110 in the MGCommonReflection file descriptor, which must match this
      // message's place there.
      get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[110]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaInfo(FormulaInfo other) : this() {
      skillId_ = other.skillId_;
      buffId_ = other.buffId_;
      // The step list is cloned, not shared; RepeatedField.Clone also clones each FormulaStep, so
      // editing a step in the copy leaves the source untouched.
      step_ = other.step_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaInfo Clone() {
      return new FormulaInfo(this);
    }

    /// <summary>Field number for the "skill_id" field.</summary>
    public const int SkillIdFieldNumber = 1;
    private long skillId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SkillId {
      get { return skillId_; }
      set {
        skillId_ = value;
      }
    }

    /// <summary>Field number for the "buff_id" field.</summary>
    public const int BuffIdFieldNumber = 2;
    private long buffId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BuffId {
      get { return buffId_; }
      set {
        buffId_ = value;
      }
    }

    /// <summary>Field number for the "step" field.</summary>
    public const int StepFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2 (3 &lt;&lt; 3 | 2), the length-delimited form in which
    /// each FormulaStep is written.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.FormulaStep> _repeated_step_codec
        = pb::FieldCodec.ForMessage(26, global::Romsg.FormulaStep.Parser);
    /// <summary>
    /// Readonly and never null; steps keep the order in which they were read or added.
    /// </summary>
    private readonly pbc::RepeatedField<global::Romsg.FormulaStep> step_ = new pbc::RepeatedField<global::Romsg.FormulaStep>();
    /// <summary>
    ///计算公式过程
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Romsg.FormulaStep> Step {
      get { return step_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FormulaInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FormulaInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SkillId != other.SkillId) return false;
      if (BuffId != other.BuffId) return false;
      // RepeatedField equality goes element by element in order, so the same steps in a different
      // order are unequal.
      if(!step_.Equals(other.step_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Zero ids are left out of the hash, as they are left out of the output; Equals still
      // compares them directly, so equal messages still hash alike.
      if (SkillId != 0L) hash ^= SkillId.GetHashCode();
      if (BuffId != 0L) hash ^= BuffId.GetHashCode();
      hash ^= step_.GetHashCode();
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
      if (SkillId != 0L) {
        // Tag 8 is field 1 as a varint; the 16 below is field 2 as a varint.
        output.WriteRawTag(8);
        // int64 is not zigzag-encoded, so any negative id takes the full ten varint bytes.
        output.WriteInt64(SkillId);
      }
      if (BuffId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(BuffId);
      }
      // Each step becomes its own tag-26 record, written in list order.
      step_.WriteTo(ref output, _repeated_step_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (SkillId != 0L) {
        // One tag byte plus the varint length; for SkillId 300 that is 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SkillId);
      }
      if (BuffId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BuffId);
      }
      size += step_.CalculateSize(_repeated_step_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FormulaInfo other) {
      if (other == null) {
        return;
      }
      // Only non-zero ids overwrite, so merging a message whose id is 0 keeps this message's id.
      if (other.SkillId != 0L) {
        SkillId = other.SkillId;
      }
      if (other.BuffId != 0L) {
        BuffId = other.BuffId;
      }
      // Steps are appended after the existing ones rather than replacing them; merging the same
      // message twice doubles its steps.
      step_.Add(other.step_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 is an end-group marker; returning lets the enclosing group's parser consume
        // it.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unlisted tags, or known field numbers with an unexpected wire type, are stored raw
            // and written back out unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If tag 8 repeats in the input, the last value read wins; the same holds for tag 16.
            SkillId = input.ReadInt64();
            break;
          }
          case 16: {
            BuffId = input.ReadInt64();
            break;
          }
          case 26: {
            // Each tag-26 record is parsed with FormulaStep.Parser and appended to the list.
            step_.AddEntriesFrom(ref input, _repeated_step_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
