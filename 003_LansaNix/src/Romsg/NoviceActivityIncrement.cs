/*
 * Defines a protobuf message that holds a map from int32 keys to small update records, plus the
 * nested record type, whose single value is one of three alternatives: an int "all", an int "inc"
 * or a bool "del". The outer message keeps the map in a MapField and passes each entry to a codec
 * that frames the key and value as a nested entry under tag 82. The nested record keeps its one
 * active alternative in a boxed object plus a case marker. Both types follow the same path: Parser
 * or MergeFrom(CodedInputStream) goes through ReadRawMessage into InternalMergeFrom, and WriteTo
 * goes through WriteRawMessage into InternalWriteTo, with CalculateSize matching the writer byte
 * for byte. Fields the reader does not recognize are kept in _unknownFields and written back after
 * the known fields, so they survive a round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class NoviceActivityIncrement : pb::IMessage<NoviceActivityIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser built around a factory, so each parse starts from a fresh empty instance made
    /// by the lambda and then merges the input into it.
    /// </summary>
    private static readonly pb::MessageParser<NoviceActivityIncrement> _parser = new pb::MessageParser<NoviceActivityIncrement>(() => new NoviceActivityIncrement());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NoviceActivityIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message's schema by position, at index 26 in the reflection descriptor's
      // message list, so the index must stay in step with the order of message types in that
      // descriptor.
      get { return global::Romsg.MGActivityIncrementReflection.Descriptor.MessageTypes[26]; }
    }

    /// <summary>
    /// Explicit interface member so that code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Holds wire fields this type has no case for; it stays null until one is read, which is why
    /// each use below either checks for null or goes through the UnknownFieldSet helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NoviceActivityIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NoviceActivityIncrement(NoviceActivityIncrement other) : this() {
      // Clones the map instead of sharing the reference, so later edits to the copy's TaskIds
      // leave the source's map unchanged.
      taskIds_ = other.taskIds_.Clone();
      // Unknown fields are carried over too, so they are not lost when the copy is serialized
      // again.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NoviceActivityIncrement Clone() {
      return new NoviceActivityIncrement(this);
    }

    /// <summary>Field number for the "taskIds" field.</summary>
    public const int TaskIdsFieldNumber = 10;
    /// <summary>
    /// Framing for each map entry: the key as field 1 varint (tag 8 = 1&lt;&lt;3|0, default 0), the
    /// value as field 2 length-delimited message (tag 18 = 2&lt;&lt;3|2), and the entry itself
    /// under tag 82 = 10&lt;&lt;3|2, which matches TaskIdsFieldNumber 10 with wire type 2.
    /// </summary>
    private static readonly pbc::MapField<int, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement>.Codec _map_taskIds_codec
        = new pbc::MapField<int, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement.Parser), 82);
    /// <summary>
    /// Readonly and created once, with only a getter exposed, so callers add, change or remove
    /// entries through TaskIds but can never swap out the map itself.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement> taskIds_ = new pbc::MapField<int, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, global::Romsg.NoviceActivityIncrement.Types.taskIdsFieldIncrement> TaskIds {
      get { return taskIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of any other type becomes null through the as cast, and the typed overload
      // reports null as unequal.
      return Equals(other as NoviceActivityIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NoviceActivityIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares entries key by key, so two messages holding the same pairs are equal
      // even if the pairs were inserted in different orders.
      if (!TaskIds.Equals(other.TaskIds)) return false;
      // The static object.Equals returns true when both sets are null and false when only one is,
      // so a message with unknown fields never equals one without them.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= TaskIds.GetHashCode();
      // Unknown fields affect the hash only when present, which keeps the hash consistent with
      // Equals treating them as part of the message's identity.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the fields as JSON-like text, which the DebuggerDisplay attribute on the class
      // also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the library's buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes one tag-82 entry per map pair; an empty map writes nothing, so a message with no
      // entries and no unknown fields serializes to zero bytes.
      taskIds_.WriteTo(ref output, _map_taskIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Must agree exactly with InternalWriteTo, because this size becomes the length prefix when
      // the message is nested, and any mismatch would corrupt the surrounding stream.
      size += taskIds_.CalculateSize(_map_taskIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NoviceActivityIncrement other) {
      // A null source is ignored instead of raising an error.
      if (other == null) {
        return;
      }
      // Entries from other are added, and for a key present in both, other's value replaces this
      // one's whole instead of being merged field by field; e.g. this {1: inc 2} merged with other
      // {1: del true, 3: all 5} gives {1: del true, 3: all 5}.
      taskIds_.MergeFrom(other.taskIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Existing entries are kept, and what is read is merged on top of them through
      // InternalMergeFrom.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 closes a group; returning here lets this message be read when it is embedded
        // in one.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag other than 82 is stored in _unknownFields, so it is written out again later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 82: {
            // Reads one length-delimited entry and stores its pair; if the same key appears twice
            // in the input, the later entry replaces the earlier one.
            taskIds_.AddEntriesFrom(ref input, _map_taskIds_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the NoviceActivityIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class taskIdsFieldIncrement : pb::IMessage<taskIdsFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Same factory pattern as the outer parser, producing empty records to merge into.
        /// </summary>
        private static readonly pb::MessageParser<taskIdsFieldIncrement> _parser = new pb::MessageParser<taskIdsFieldIncrement>(() => new taskIdsFieldIncrement());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<taskIdsFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // The record's schema is the first nested type (index 0) of the outer message's
          // descriptor, so it depends on that nesting order.
          get { return global::Romsg.NoviceActivityIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskIdsFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskIdsFieldIncrement(taskIdsFieldIncrement other) : this() {
          // Copies only the active alternative; a source whose case is None leaves the copy empty,
          // and because all three alternatives are value types, the copy shares no state with the
          // source.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All;
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc;
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskIdsFieldIncrement Clone() {
          return new taskIdsFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int All {
          // Unboxes value_ only when All is the active case and otherwise returns 0, so a zero
          // result cannot tell an explicit All = 0 from an unset value; use HasAll for that.
          get { return HasAll ? (int) value_ : 0; }
          set {
            // Setting All replaces whichever alternative was active; e.g. after Inc = 4, setting
            // All = 7 leaves HasInc false and Inc reading 0.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "all" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary>Clears the value of the "all" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Clears only when All is the active case, so ClearAll never wipes an Inc or Del value.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Inc {
          get { return HasInc ? (int) value_ : 0; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary>Clears the value of the "inc" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          // Guarded the same way, so an active All or Del survives ClearInc.
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // The bool cast holds because HasDel guarantees the boxed object was stored by the Del
          // setter.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Same guard as the other clear methods: a different active alternative is left
          // untouched.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// One boxed slot shared by all three alternatives; it holds an int for All and Inc and a
        /// bool for Del, and valueCase_ tells which getter may unbox it.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// None is the state of a new instance and the state after ClearValue; the other values
          /// equal the field numbers of their alternatives.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets the marker and drops the boxed value, so no stale object can be unboxed later.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as taskIdsFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(taskIdsFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters alone cannot tell an unset value from an explicit zero or false, so the
          // ValueCase check below is needed; e.g. All = 0 against an empty record gives equal
          // getters but the cases All and None.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // Mixing in the case number makes equal values in different alternatives hash
          // differently: All = 5 gives 1 ^ 5 ^ 1 while Inc = 5 gives 1 ^ 5 ^ 2.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one of the three branches runs, because only one case can be active; each tag
          // is the field number shifted left by 3 with wire type 0 (varint), giving 8, 16 and 24.
          if (HasAll) {
            output.WriteRawTag(8);
            output.WriteInt32(All);
          }
          if (HasInc) {
            output.WriteRawTag(16);
            output.WriteInt32(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasAll) {
            // One tag byte plus the varint length of the value; e.g. All = 5 takes 1 + 1 = 2 bytes
            // and All = 300 takes 1 + 2 = 3, while a negative int32 is sign-extended to 10 bytes,
            // so All = -1 takes 11.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(All);
          }
          if (HasInc) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Inc);
          }
          if (HasDel) {
            // A tag byte plus a single byte for the bool varint, whether the value is true or
            // false.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(taskIdsFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Other's active alternative overwrites this one's whatever its case; if other has
          // nothing set, this record keeps its own value.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All;
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc;
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Reads until ReadTag returns 0, the end of this record's bytes.
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // Unrecognized tags, including any field numbers beyond 3, are kept in
                // _unknownFields.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // Each case goes through the setter, so when the input carries more than one
                // alternative, the last one read wins; e.g. tag 8 followed by tag 24 ends with Del
                // active and All reading 0.
                All = input.ReadInt32();
                break;
              }
              case 16: {
                Inc = input.ReadInt32();
                break;
              }
              case 24: {
                Del = input.ReadBool();
                break;
              }
            }
          }
        }
      }
      #endregion
    }

  }
  #endregion

}
