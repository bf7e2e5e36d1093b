/*
 * Protobuf message for one step of a calculation: a double FinalValue, a DubugStepEnum in SetpEnum
 * naming the stage, and a map FormulaValue from int32 keys to int64 values. InternalMergeFrom
 * reads the three fields in any order and keeps unknown tags. InternalWriteTo writes them in field
 * order followed by the kept unknown fields, and CalculateSize must give the same length. The
 * defaults, 0 for FinalValue and Hit for SetpEnum, are skipped on write, in CalculateSize, in
 * hashing and in MergeFrom. Equals compares the double bit for bit rather than with ==.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  ///技能公式
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class FormulaStep : pb::IMessage<FormulaStep>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser; every parse fills a fresh empty FormulaStep made by this factory.
    /// </summary>
    private static readonly pb::MessageParser<FormulaStep> _parser = new pb::MessageParser<FormulaStep>(() => new FormulaStep());
    /// <summary>
    /// Null until a tag not handled below is read; all uses check for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FormulaStep> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 109 in the MGCommonReflection file descriptor; it must match this message's place
      // in that list.
      get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[109]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaStep() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaStep(FormulaStep other) : this() {
      finalValue_ = other.finalValue_;
      setpEnum_ = other.setpEnum_;
      // The map is cloned so that the copy and the source can be edited independently.
      formulaValue_ = other.formulaValue_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FormulaStep Clone() {
      return new FormulaStep(this);
    }

    /// <summary>Field number for the "finalValue" field.</summary>
    public const int FinalValueFieldNumber = 1;
    private double finalValue_;
    /// <summary>
    ///最终值
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double FinalValue {
      get { return finalValue_; }
      set {
        finalValue_ = value;
      }
    }

    /// <summary>Field number for the "setpEnum" field.</summary>
    public const int SetpEnumFieldNumber = 2;
    /// <summary>
    /// Starts at Hit, the zero value, which the write, size, hash and merge paths all treat as
    /// absent.
    /// </summary>
    private global::Romsg.FormulaStep.Types.DubugStepEnum setpEnum_ = global::Romsg.FormulaStep.Types.DubugStepEnum.Hit;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.FormulaStep.Types.DubugStepEnum SetpEnum {
      get { return setpEnum_; }
      set {
        setpEnum_ = value;
      }
    }

    /// <summary>Field number for the "formulaValue" field.</summary>
    public const int FormulaValueFieldNumber = 3;
    /// <summary>
    /// Entry codec: the key is tag 8 (field 1, varint int32), the value is tag 16 (field 2, varint
    /// int64), and the whole entry sits under tag 26, which is field 3, length-delimited.
    /// </summary>
    private static readonly pbc::MapField<int, long>.Codec _map_formulaValue_codec
        = new pbc::MapField<int, long>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt64(16), 26);
    /// <summary>
    /// Readonly and created with the object, so FormulaValue is never null.
    /// </summary>
    private readonly pbc::MapField<int, long> formulaValue_ = new pbc::MapField<int, long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, long> FormulaValue {
      get { return formulaValue_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FormulaStep);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FormulaStep other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The bitwise comparison makes a NaN equal to a NaN with the same bits and treats 0.0 and
      // -0.0 as different, unlike ==.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(FinalValue, other.FinalValue)) return false;
      if (SetpEnum != other.SetpEnum) return false;
      if (!FormulaValue.Equals(other.FormulaValue)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Uses the same bitwise comparer as Equals so that values which compare equal hash alike;
      // zero is skipped as the default.
      if (FinalValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(FinalValue);
      // Hit is the default and is not hashed, in line with its being left out of the output.
      if (SetpEnum != global::Romsg.FormulaStep.Types.DubugStepEnum.Hit) hash ^= SetpEnum.GetHashCode();
      hash ^= FormulaValue.GetHashCode();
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
      // -0.0 also compares equal to 0D here, so negative zero is not written and reads back as 0.
      if (FinalValue != 0D) {
        // Tag 9 is field 1 with wire type 1, a fixed 64-bit slot, so the double always takes 8
        // bytes after the tag.
        output.WriteRawTag(9);
        output.WriteDouble(FinalValue);
      }
      if (SetpEnum != global::Romsg.FormulaStep.Types.DubugStepEnum.Hit) {
        // Tag 16 is field 2 as a varint; the enum is written as its underlying int.
        output.WriteRawTag(16);
        output.WriteEnum((int) SetpEnum);
      }
      formulaValue_.WriteTo(ref output, _map_formulaValue_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (FinalValue != 0D) {
        // One tag byte plus a fixed 8 bytes, with no varint sizing; any non-zero FinalValue, such
        // as 2.5, adds 9 bytes.
        size += 1 + 8;
      }
      if (SetpEnum != global::Romsg.FormulaStep.Types.DubugStepEnum.Hit) {
        // The named values 1 to 21 fit in one varint byte, giving 2 bytes in total; a negative
        // number cast into the enum would take 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SetpEnum);
      }
      size += formulaValue_.CalculateSize(_map_formulaValue_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FormulaStep other) {
      if (other == null) {
        return;
      }
      // Only a non-zero value overwrites, so merging a step whose FinalValue is 0 keeps this one's
      // value.
      if (other.FinalValue != 0D) {
        FinalValue = other.FinalValue;
      }
      // Hit counts as unset, so a merged Hit never replaces a stage already set here.
      if (other.SetpEnum != global::Romsg.FormulaStep.Types.DubugStepEnum.Hit) {
        SetpEnum = other.SetpEnum;
      }
      // Keys from other overwrite the same keys here, and all other existing keys are kept.
      formulaValue_.MergeFrom(other.formulaValue_);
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
        // Wire type 4 is an end-group marker; returning hands it back to the enclosing group's
        // parser.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unlisted tags, including known field numbers with an unexpected wire type, are
            // stored raw and written back later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            FinalValue = input.ReadDouble();
            break;
          }
          case 16: {
            // The raw number is cast without a check, so a number outside 0 to 21 stays as an
            // unnamed enum value and is written back unchanged.
            SetpEnum = (global::Romsg.FormulaStep.Types.DubugStepEnum) input.ReadEnum();
            break;
          }
          case 26: {
            // One entry is read per tag-26 record; for a duplicate key the later record's value
            // replaces the earlier one.
            formulaValue_.AddEntriesFrom(ref input, _map_formulaValue_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the FormulaStep message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      ///计算枚举
      /// </summary>
      public enum DubugStepEnum {
        /// <summary>
        /// The zero member is the proto3 default: a SetpEnum of Hit is never written or merged, and
        /// it is what a fresh or empty message reads as.
        /// </summary>
        [pbr::OriginalName("Hit")] Hit = 0,
        [pbr::OriginalName("Atk")] Atk = 1,
        [pbr::OriginalName("Skill")] Skill = 2,
        [pbr::OriginalName("Element")] Element = 3,
        [pbr::OriginalName("Body")] Body = 4,
        [pbr::OriginalName("Race")] Race = 5,
        [pbr::OriginalName("Damage")] Damage = 6,
        [pbr::OriginalName("SkillAdditional")] SkillAdditional = 7,
        [pbr::OriginalName("PveAndPvp")] PveAndPvp = 8,
        [pbr::OriginalName("Job")] Job = 9,
        [pbr::OriginalName("Fluctuate")] Fluctuate = 10,
        [pbr::OriginalName("CriticalProb")] CriticalProb = 11,
        [pbr::OriginalName("Critical")] Critical = 12,
        [pbr::OriginalName("DamageAdditional")] DamageAdditional = 13,
        [pbr::OriginalName("SkillDamageAdd")] SkillDamageAdd = 14,
        [pbr::OriginalName("DamageSharing")] DamageSharing = 15,
        [pbr::OriginalName("FinalDamage")] FinalDamage = 16,
        [pbr::OriginalName("Cure")] Cure = 17,
        [pbr::OriginalName("CureAddUp")] CureAddUp = 18,
        [pbr::OriginalName("CureCriticalProb")] CureCriticalProb = 19,
        [pbr::OriginalName("CureCritical")] CureCritical = 20,
        [pbr::OriginalName("FinalCure")] FinalCure = 21,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
