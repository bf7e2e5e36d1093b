/*
 * Defines a protobuf message holding an optional long PhaseCfgId, a map from long keys to nested
 * change records, and an optional int TotalRate, plus any unknown fields kept so they survive a
 * round trip. _hasBits0 tracks whether each of the two scalars is present, so a value set to zero
 * is still written. Each map value is a nodeInfosFieldIncrement whose single oneof holds either a
 * DBWorldExplorationPhaseNode, a DBWorldExplorationPhaseNodeIncrement, or a bool Del. Reading runs
 * through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom. Writing runs through
 * WriteTo into InternalWriteTo, and CalculateSize must test the same presence conditions as the
 * write path.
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
  public sealed class DBWorldExplorationPhaseIncrement : pb::IMessage<DBWorldExplorationPhaseIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance for each parse, so parsed messages start
    /// with no presence bits and an empty map.
    /// </summary>
    private static readonly pb::MessageParser<DBWorldExplorationPhaseIncrement> _parser = new pb::MessageParser<DBWorldExplorationPhaseIncrement>(() => new DBWorldExplorationPhaseIncrement());
    /// <summary>
    /// Stays null until a tag with no matching case is read or merged in; Equals, GetHashCode,
    /// CalculateSize and InternalWriteTo all handle that null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence flags: bit 1 marks PhaseCfgId and bit 2 marks TotalRate; the map field has no bit
    /// and is present only when it has entries.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBWorldExplorationPhaseIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 binds this class to the tenth message type of that reflection descriptor, so the
      // descriptor's message order must stay in step with this index.
      get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationPhaseIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationPhaseIncrement(DBWorldExplorationPhaseIncrement other) : this() {
      // Copying the bits keeps presence, so a field explicitly set to 0 in other stays set in the
      // copy and is still serialized.
      _hasBits0 = other._hasBits0;
      phaseCfgId_ = other.phaseCfgId_;
      // The map is cloned rather than shared, so adding or removing entries on the copy leaves
      // other's map unchanged.
      nodeInfos_ = other.nodeInfos_.Clone();
      totalRate_ = other.totalRate_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBWorldExplorationPhaseIncrement Clone() {
      return new DBWorldExplorationPhaseIncrement(this);
    }

    /// <summary>Field number for the "PhaseCfgId" field.</summary>
    public const int PhaseCfgIdFieldNumber = 10;
    private readonly static long PhaseCfgIdDefaultValue = 0L;

    private long phaseCfgId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long PhaseCfgId {
      // While bit 1 is clear the getter returns the default 0 even if phaseCfgId_ still holds an
      // older value, for example one left by ClearPhaseCfgId.
      get { if ((_hasBits0 & 1) != 0) { return phaseCfgId_; } else { return PhaseCfgIdDefaultValue; } }
      set {
        // Any assignment, including 0, sets bit 1, so a later write emits tag 80 followed by the
        // value.
        _hasBits0 |= 1;
        phaseCfgId_ = value;
      }
    }
    /// <summary>Gets whether the "PhaseCfgId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPhaseCfgId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "PhaseCfgId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPhaseCfgId() {
      // Only the bit is cleared; phaseCfgId_ keeps its old number, but the getter and the write
      // path both ignore it from then on.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "nodeInfos" field.</summary>
    public const int NodeInfosFieldNumber = 20;
    /// <summary>
    /// Each map entry is written under tag 162, which is field 20 with wire type 2; inside an entry
    /// the key uses tag 8 (field 1, varint) and the value uses tag 18 (field 2, length-delimited).
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement>.Codec _map_nodeInfos_codec
        = new pbc::MapField<long, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement.Parser), 162);
    /// <summary>
    /// The map object is readonly and has no setter, so callers change its contents and never
    /// replace it; merge and parse add entries to this same instance.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement> nodeInfos_ = new pbc::MapField<long, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBWorldExplorationPhaseIncrement.Types.nodeInfosFieldIncrement> NodeInfos {
      get { return nodeInfos_; }
    }

    /// <summary>Field number for the "TotalRate" field.</summary>
    public const int TotalRateFieldNumber = 30;
    private readonly static int TotalRateDefaultValue = 0;

    private int totalRate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TotalRate {
      // Works like PhaseCfgId but on bit 2, so an unset TotalRate reads as 0.
      get { if ((_hasBits0 & 2) != 0) { return totalRate_; } else { return TotalRateDefaultValue; } }
      set {
        _hasBits0 |= 2;
        totalRate_ = value;
      }
    }
    /// <summary>Gets whether the "TotalRate" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasTotalRate {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "TotalRate" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearTotalRate() {
      _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBWorldExplorationPhaseIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBWorldExplorationPhaseIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The comparison goes through the getters, so an unset PhaseCfgId and one explicitly set to
      // 0 count as equal here, even though only the second is serialized.
      if (PhaseCfgId != other.PhaseCfgId) return false;
      if (!NodeInfos.Equals(other.NodeInfos)) return false;
      // Same getter-based rule as PhaseCfgId: unset and explicit 0 compare equal.
      if (TotalRate != other.TotalRate) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Leaving out unset fields stays consistent with Equals, because a present 0 hashes to 0 and
      // XOR with 0 leaves hash unchanged.
      if (HasPhaseCfgId) hash ^= PhaseCfgId.GetHashCode();
      hash ^= NodeInfos.GetHashCode();
      if (HasTotalRate) hash ^= TotalRate.GetHashCode();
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
      if (HasPhaseCfgId) {
        // 80 is field 10 shifted left three bits with wire type 0 (varint), which fits in one
        // byte.
        output.WriteRawTag(80);
        output.WriteInt64(PhaseCfgId);
      }
      // Writes one tagged entry per key; an empty map writes nothing.
      nodeInfos_.WriteTo(ref output, _map_nodeInfos_codec);
      if (HasTotalRate) {
        // Field 30 with wire type 0 gives tag 240, and its varint form needs two bytes, 240 and 1.
        output.WriteRawTag(240, 1);
        output.WriteInt32(TotalRate);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasPhaseCfgId) {
        // The 1 counts the one-byte tag 80.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PhaseCfgId);
      }
      size += nodeInfos_.CalculateSize(_map_nodeInfos_codec);
      if (HasTotalRate) {
        // The 2 counts the two-byte varint tag for field 30.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(TotalRate);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBWorldExplorationPhaseIncrement other) {
      // Merging null is a no-op, not an error.
      if (other == null) {
        return;
      }
      // Only scalars present in other overwrite this one; absent ones leave this message's values
      // and presence bits unchanged.
      if (other.HasPhaseCfgId) {
        PhaseCfgId = other.PhaseCfgId;
      }
      // Entries from other are added, and a key already in this map takes other's value.
      nodeInfos_.MergeFrom(other.nodeInfos_);
      if (other.HasTotalRate) {
        TotalRate = other.TotalRate;
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing of this message stops there and control
      // returns to the enclosing reader.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any unrecognised tag, including a known field number sent with an unexpected wire
            // type, is kept in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // If field 10 appears more than once, the last value read wins, and the setter marks
            // it present.
            PhaseCfgId = input.ReadInt64();
            break;
          }
          case 162: {
            // Each tag-162 record adds one entry; a key repeated later in the input replaces the
            // earlier entry's value.
            nodeInfos_.AddEntriesFrom(ref input, _map_nodeInfos_codec);
            break;
          }
          case 240: {
            // Tag 240 is matched as the whole varint value of field 30, and the last occurrence
            // wins.
            TotalRate = input.ReadInt32();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the DBWorldExplorationPhaseIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// One map value: exactly one of All, Inc or Del is active, chosen by valueCase_, or none.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class nodeInfosFieldIncrement : pb::IMessage<nodeInfosFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<nodeInfosFieldIncrement> _parser = new pb::MessageParser<nodeInfosFieldIncrement>(() => new nodeInfosFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Holds the active oneof member: a message for All or Inc, a boxed bool for Del, or null
        /// when none is set.
        /// </summary>
        private object value_;

        /// <summary>
        /// The nonzero members match the field numbers 1, 2 and 3 used on the wire.
        /// </summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<nodeInfosFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.DBWorldExplorationPhaseIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public nodeInfosFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public nodeInfosFieldIncrement(nodeInfosFieldIncrement other) : this() {
          // When other has no active case, nothing is copied and the new instance stays at None.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // The nested message is cloned, so editing the copy's All does not change other's
              // All.
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public nodeInfosFieldIncrement Clone() {
          return new nodeInfosFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// 重新下发
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DBWorldExplorationPhaseNode All {
          // Returns null whenever another case is active, even though value_ is not null then.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.DBWorldExplorationPhaseNode) value_ : null; }
          set {
            value_ = value;
            // Assigning null clears the oneof to None; assigning a node replaces whatever Inc or
            // Del held before.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// 增量下发
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DBWorldExplorationPhaseNodeIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.DBWorldExplorationPhaseNodeIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        /// 删除
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // HasDel is checked before unboxing, because casting value_ to bool while it holds a
          // message or null would throw.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            // Any assignment, false included, selects Del, so Del = false is still written as tag
            // 24 followed by a zero byte.
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            // Clears only when Del is the active case; calling it while All or Inc is set leaves
            // them in place.
            ClearValue();
          }
        }

        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resetting both fields keeps value_ from holding a stale object after the case is None.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as nodeInfosFieldIncrement);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(nodeInfosFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // All and Inc return null when inactive, so these two checks pass when neither side has
          // them active; the ValueCase check below then separates the remaining cases.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          // Needed because Del reads false both when unset and when set to false; this check tells
          // those two apart.
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active member feeds the hash, and the case number is mixed in so an empty
          // message and one with Del = false hash differently.
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          hash ^= (int) valueCase_;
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
          // Only one of these three blocks can run, because they test a single valueCase_.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One byte for tag 24 plus one byte for the bool value.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(nodeInfosFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // If this message currently holds Inc or Del, the All getter returns null, so a
              // fresh node is created and replaces the other case before merging.
              if (All == null) {
                All = new global::Romsg.DBWorldExplorationPhaseNode();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBWorldExplorationPhaseNodeIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              // A Del in other replaces whatever case this message had.
              Del = other.Del;
              break;
          }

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
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                global::Romsg.DBWorldExplorationPhaseNode subBuilder = new global::Romsg.DBWorldExplorationPhaseNode();
                // If All is already active, its contents are merged into the new builder first, so
                // repeated field-1 records in the input combine rather than replace each other.
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                global::Romsg.DBWorldExplorationPhaseNodeIncrement subBuilder = new global::Romsg.DBWorldExplorationPhaseNodeIncrement();
                // Same merge-then-read rule for Inc; if a different case was active it is dropped
                // when Inc is assigned.
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Reading field 3 selects Del, which replaces any All or Inc read earlier in the
                // same message.
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
