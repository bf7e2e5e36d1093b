/*
 * Holds one protobuf message with a stage enum and two 64-bit fields, and provides copying, value
 * equality, hashing, size calculation, binary writing and parsing for it. Parser creates empty
 * instances, which InternalMergeFrom then fills tag by tag. WriteTo and
 * MergeFrom(CodedInputStream) hand off to the buffer-based InternalWriteTo and InternalMergeFrom.
 * CalculateSize must count exactly the bytes that InternalWriteTo emits. Fields read but not
 * recognized are kept in _unknownFields and written back out, so they survive a parse and write
 * round trip.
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
  public sealed class BlackHoleBossInfo : pb::IMessage<BlackHoleBossInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory supplies a fresh default instance for each parse, and the parsed bytes are then
    /// merged into it.
    /// </summary>
    private static readonly pb::MessageParser<BlackHoleBossInfo> _parser = new pb::MessageParser<BlackHoleBossInfo>(() => new BlackHoleBossInfo());
    /// <summary>
    /// Stays null until parsing or merging meets an unknown field, which is why every use below
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BlackHoleBossInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 picks this message's entry from the message types listed by
      // MGInteractReflection.Descriptor.
      get { return global::Romsg.MGInteractReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackHoleBossInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackHoleBossInfo(BlackHoleBossInfo other) : this() {
      // The three fields are value types, so plain assignment copies them; the unknown field set
      // is cloned so the copy does not share it with the original.
      stage_ = other.stage_;
      cdEndTime_ = other.cdEndTime_;
      bossUid_ = other.bossUid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BlackHoleBossInfo Clone() {
      return new BlackHoleBossInfo(this);
    }

    /// <summary>Field number for the "stage" field.</summary>
    public const int StageFieldNumber = 1;
    /// <summary>
    /// Eclose is the unset value, and the hash, write, size and merge code all skip it.
    /// </summary>
    private global::Romsg.ETerritoryBossStage stage_ = global::Romsg.ETerritoryBossStage.Eclose;
    /// <summary>
    /// 阶段
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.ETerritoryBossStage Stage {
      get { return stage_; }
      set {
        stage_ = value;
      }
    }

    /// <summary>Field number for the "cd_end_time" field.</summary>
    public const int CdEndTimeFieldNumber = 2;
    private long cdEndTime_;
    /// <summary>
    /// 冷却截止时间
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CdEndTime {
      get { return cdEndTime_; }
      set {
        cdEndTime_ = value;
      }
    }

    /// <summary>Field number for the "boss_uid" field.</summary>
    public const int BossUidFieldNumber = 3;
    private long bossUid_;
    /// <summary>
    /// BossUID
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BossUid {
      get { return bossUid_; }
      set {
        bossUid_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BlackHoleBossInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BlackHoleBossInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each field is compared first, then the unknown fields, so two messages that differ only in
      // unknown data are not equal.
      if (Stage != other.Stage) return false;
      if (CdEndTime != other.CdEndTime) return false;
      if (BossUid != other.BossUid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields at their default add nothing to the hash, so a message with every field at its
      // default and no unknown fields hashes to 1.
      int hash = 1;
      if (Stage != global::Romsg.ETerritoryBossStage.Eclose) hash ^= Stage.GetHashCode();
      if (CdEndTime != 0L) hash ^= CdEndTime.GetHashCode();
      if (BossUid != 0L) hash ^= BossUid.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for debugging and logging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Proto3 writes nothing for a field that holds its default value, so Eclose and 0 cost no
      // bytes and read back as the same defaults.
      if (Stage != global::Romsg.ETerritoryBossStage.Eclose) {
        // Tag 8 is field number 1 shifted left three bits with wire type 0 (varint).
        output.WriteRawTag(8);
        // The enum is written as its int value in varint form, and a negative value takes ten
        // bytes.
        output.WriteEnum((int) Stage);
      }
      if (CdEndTime != 0L) {
        // Tag 16 is field 2 with varint wire type.
        output.WriteRawTag(16);
        output.WriteInt64(CdEndTime);
      }
      if (BossUid != 0L) {
        // Tag 24 is field 3 with varint wire type.
        output.WriteRawTag(24);
        output.WriteInt64(BossUid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Stage != global::Romsg.ETerritoryBossStage.Eclose) {
        // Each field costs one tag byte plus its varint length; for example, CdEndTime = 300 needs
        // 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Stage);
      }
      if (CdEndTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CdEndTime);
      }
      if (BossUid != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BossUid);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BlackHoleBossInfo other) {
      if (other == null) {
        return;
      }
      // A default value in other never overwrites a value already set here, so merging cannot
      // clear a field back to Eclose or 0.
      if (other.Stage != global::Romsg.ETerritoryBossStage.Eclose) {
        Stage = other.Stage;
      }
      if (other.CdEndTime != 0L) {
        CdEndTime = other.CdEndTime;
      }
      if (other.BossUid != 0L) {
        BossUid = other.BossUid;
      }
      // Unknown fields from other are added to this message's set rather than replacing it.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Values already present stay unless the input carries that field, so parsing into a used
      // instance merges instead of resetting.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // A wire type of 4 marks an end group; returning hands control back to whoever is parsing
      // the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
          // Any unrecognized tag lands here, including a known field number sent with an
          // unexpected wire type, such as field 2 as length-delimited (tag 18).
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
          case 8: {
            // The cast accepts any int, so a number with no named ETerritoryBossStage member is
            // still stored as it came.
            Stage = (global::Romsg.ETerritoryBossStage) input.ReadEnum();
            break;
          }
          case 16: {
            // If a field appears more than once in the input, the later value overwrites the
            // earlier one.
            CdEndTime = input.ReadInt64();
            break;
          }
          case 24: {
            BossUid = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  #endregion
}

#endregion Designer generated code
