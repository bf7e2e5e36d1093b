/*
 * Defines a message that carries change records for two maps keyed by long, together with one
 * entry-value type for each map. Each entry value holds at most one of three alternatives: two
 * long members and one bool. Bytes are decoded through Parser, which creates an empty instance and
 * fills it in InternalMergeFrom. That method picks a map by tag, and the map codec then calls the
 * nested type's parser for each value. Writing goes from WriteTo to InternalWriteTo, and
 * CalculateSize must report exactly the bytes that InternalWriteTo emits. Fields whose tags are
 * not recognized are kept and written back out after the known fields.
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
  ///DBPlayerEnergyInfo更新
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBPlayerEnergyInfoIncrement : pb::IMessage<DBPlayerEnergyInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory gives the parser a fresh empty instance for each parse, and InternalMergeFrom
    /// fills it, so a parsed message never starts with entries left over from an earlier one.
    /// </summary>
    private static readonly pb::MessageParser<DBPlayerEnergyInfoIncrement> _parser = new pb::MessageParser<DBPlayerEnergyInfoIncrement>(() => new DBPlayerEnergyInfoIncrement());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in, and every use below
    /// checks for null. Keeping these bytes lets a message be re-encoded without dropping fields
    /// this schema does not list.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBPlayerEnergyInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 13 is this message's position in the file descriptor's message list. If messages
      // are reordered in the schema, this number must change with them.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Returns the same static descriptor, so reflection through the IMessage interface and
      // through the type name see one schema.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerEnergyInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerEnergyInfoIncrement(DBPlayerEnergyInfoIncrement other) : this() {
      // Each map is cloned rather than shared, so adding or removing keys on the copy does not
      // change the maps of the source message.
      energyInfoMap_ = other.energyInfoMap_.Clone();
      lastRecoverTimeMap_ = other.lastRecoverTimeMap_.Clone();
      // The unknown-field set is cloned as well, so the copy can re-emit the same extra fields as
      // the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerEnergyInfoIncrement Clone() {
      // Goes through the copy constructor, so the clone gets its own map objects and its own
      // unknown-field set.
      return new DBPlayerEnergyInfoIncrement(this);
    }

    /// <summary>Field number for the "energyInfoMap" field.</summary>
    public const int EnergyInfoMapFieldNumber = 10;
    /// <summary>
    /// The codec frames each map entry as a small record. The key is field 1 with tag 8, which is
    /// (1 &lt;&lt; 3) | varint type 0. The value message is field 2 with tag 18, which is (2
    /// &lt;&lt; 3) | length-delimited type 2. The whole entry goes under tag 82, which is (10
    /// &lt;&lt; 3) | 2 for field number 10, and this must match the case label in
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement>.Codec _map_energyInfoMap_codec
        = new pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement.Parser), 82);
    /// <summary>
    /// The field is readonly, so the map object is never swapped after construction. Parsing and
    /// merging add into it, and callers change entries through the getter because there is no
    /// setter.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement> energyInfoMap_ = new pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.energyInfoMapFieldIncrement> EnergyInfoMap {
      // Returns the live map, not a copy, so entries added through this property are exactly what
      // InternalWriteTo serializes.
      get { return energyInfoMap_; }
    }

    /// <summary>Field number for the "lastRecoverTimeMap" field.</summary>
    public const int LastRecoverTimeMapFieldNumber = 20;
    /// <summary>
    /// Uses the same entry framing as the energyInfoMap codec, but the entry tag is 162, which is
    /// (20 &lt;&lt; 3) | 2 for field number 20. Key and value keep tags 8 and 18 because those are
    /// numbered inside the entry record, not in this message.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement>.Codec _map_lastRecoverTimeMap_codec
        = new pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement.Parser), 162);
    private readonly pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement> lastRecoverTimeMap_ = new pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBPlayerEnergyInfoIncrement.Types.lastRecoverTimeMapFieldIncrement> LastRecoverTimeMap {
      // Also returns the live map, which MergeFrom and parsing fill in place.
      get { return lastRecoverTimeMap_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an object of any other type into null, and the typed overload then
      // reports it as unequal.
      return Equals(other as DBPlayerEnergyInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBPlayerEnergyInfoIncrement other) {
      // A null argument is never equal, while the same reference is equal at once without
      // comparing maps.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares contents key by key, so two messages built separately with the same
      // entries are equal whatever order the entries were added in.
      if (!EnergyInfoMap.Equals(other.EnergyInfoMap)) return false;
      if (!LastRecoverTimeMap.Equals(other.LastRecoverTimeMap)) return false;
      // The static object.Equals treats two null unknown-field sets as equal, so messages with no
      // unknown fields compare only on their two maps.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in each map's hash. Unknown fields are mixed in only when present,
      // matching Equals, where two null sets count as equal.
      int hash = 1;
      hash ^= EnergyInfoMap.GetHashCode();
      hash ^= LastRecoverTimeMap.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute on the class also
      // shows in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage writes no length prefix of its own and calls InternalWriteTo, so the
      // fields go straight into the stream.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Field 10 entries are written first, then field 20, then unknown fields. The reader accepts
      // any order, so this order only fixes the byte layout, and an empty map writes no bytes.
      energyInfoMap_.WriteTo(ref output, _map_energyInfoMap_codec);
      lastRecoverTimeMap_.WriteTo(ref output, _map_lastRecoverTimeMap_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The three terms here mirror the three writes in InternalWriteTo. If one side changes
      // without the other, length prefixes computed from this size would not match the bytes
      // written.
      int size = 0;
      size += energyInfoMap_.CalculateSize(_map_energyInfoMap_codec);
      size += lastRecoverTimeMap_.CalculateSize(_map_lastRecoverTimeMap_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBPlayerEnergyInfoIncrement other) {
      // A null argument is ignored and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Keys found only in this message stay. For keys found in both, the entry from other
      // replaces this message's entry whole, and the two entry messages are not merged member by
      // member.
      energyInfoMap_.MergeFrom(other.energyInfoMap_);
      lastRecoverTimeMap_.MergeFrom(other.lastRecoverTimeMap_);
      // The result is stored back because the merge can return a different set object than the one
      // passed in, for example when this message had none yet.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage reads to the end of the input and calls InternalMergeFrom, so entries
      // already in the maps are kept and new ones are added.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag is (field number << 3) | wire type. ReadTag returns 0 at the end of the input or at
      // the end of the current length limit, and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits hold the wire type, and type 4 marks the close of a group. Returning
      // here hands control back to whoever is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed is kept in _unknownFields so that InternalWriteTo can emit it
            // again. This includes field 10 or 20 arriving with an unexpected wire type, for
            // example tag 80.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 82 is field 10 with wire type 2. Entries are stored by key, so if the same key
          // arrives twice the later entry replaces the earlier one.
          case 82: {
            energyInfoMap_.AddEntriesFrom(ref input, _map_energyInfoMap_codec);
            break;
          }
          // Tag 162 is field 20 with wire type 2, and its entries are stored by key the same way
          // as for field 10.
          case 162: {
            lastRecoverTimeMap_.AddEntriesFrom(ref input, _map_lastRecoverTimeMap_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the DBPlayerEnergyInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Serves as the value type of EnergyInfoMap. It holds a single slot whose meaning is chosen
      /// by ValueCase: All, Inc, Del, or nothing. Setting any member replaces whichever member was
      /// set before.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class energyInfoMapFieldIncrement : pb::IMessage<energyInfoMapFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The energyInfoMap codec uses this parser to decode each entry's value message.
        /// </summary>
        private static readonly pb::MessageParser<energyInfoMapFieldIncrement> _parser = new pb::MessageParser<energyInfoMapFieldIncrement>(() => new energyInfoMapFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<energyInfoMapFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // NestedTypes[0] is the first type nested in the parent descriptor. This index and the
          // [1] used by the other nested type follow their declaration order in the schema.
          get { return global::Romsg.DBPlayerEnergyInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public energyInfoMapFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public energyInfoMapFieldIncrement(energyInfoMapFieldIncrement other) : this() {
          // Only the member that is set gets copied. When other holds None nothing is assigned,
          // and the copy stays None too.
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

          // The unknown fields are cloned, so the copy re-emits the same extra bytes as the
          // source.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public energyInfoMapFieldIncrement Clone() {
          return new energyInfoMapFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long All {
          // Reads 0 whenever another member or no member is set, so a 0 here does not show that
          // All was set to 0; only HasAll tells.
          get { return HasAll ? (long) value_ : 0L; }
          set {
            // Stores the value in the shared slot and switches the case, which discards any Inc or
            // Del held before. For example, after Inc = 7 and then All = 3, Inc reads 0 and
            // ValueCase is All.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "all" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary>Clears the value of the "all" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Clears only when All is the active member, so calling ClearAll on a message holding
          // Inc leaves Inc untouched.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Inc {
          // Follows the same rule as All: the getter reads 0 unless Inc is the active member.
          get { return HasInc ? (long) value_ : 0L; }
          set {
            // Setting Inc overwrites the shared slot, so a previously set All or Del is lost.
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary>Clears the value of the "inc" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Reads false both when Del is unset and when it was set to false. HasDel separates the
          // two cases, and only in the second does InternalWriteTo write the field.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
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
            ClearValue();
          }
        }

        /// <summary>
        /// A single boxed slot is shared by All, Inc and Del, and valueCase_ records which type it
        /// holds. The getters cast only after checking that case, so a long is never read back as a
        /// bool.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// Each value equals the field number of its member (1, 2, 3), and None stands for no
          /// member being set.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        /// <summary>
        /// A new instance starts at None, so every getter returns its default until a setter runs.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // The case and the slot are reset together to keep them in step, so the slot does not
          // keep a stale boxed value once no member is active.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as energyInfoMapFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(energyInfoMapFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // These three comparisons alone cannot tell "All set to 0" from "nothing set", because
          // both read 0. The ValueCase check that follows separates them: a message with All = 0
          // passes all three lines against an empty one, then fails because All is not None.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active member's value is mixed in, and the case number is XORed in
          // afterwards, so equal values in different members hash differently. All = 5 gives 1 ^ 5
          // ^ 1 = 5, while Inc = 5 gives 1 ^ 5 ^ 2 = 6.
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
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
          // The Has checks are mutually exclusive on valueCase_, so at most one of these three
          // blocks writes. Tag 8 is field 1 with varint wire type, 16 is field 2 and 24 is field
          // 3.
          if (HasAll) {
            output.WriteRawTag(8);
            output.WriteInt64(All);
          }
          if (HasInc) {
            output.WriteRawTag(16);
            output.WriteInt64(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          // Unknown fields follow the known member, as in the parent message.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasAll) {
            // The cost is one tag byte, because field numbers below 16 fit in a single tag byte,
            // plus the varint length of the value. Inc = 300 costs 1 + 2 = 3 bytes, and any
            // negative value such as -1 costs 1 + 10 = 11 because negatives are sign-extended to
            // 64 bits.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
          }
          if (HasInc) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
          }
          if (HasDel) {
            // A bool is encoded as a one-byte varint, so a set Del always costs 2 bytes, even when
            // it is false.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(energyInfoMapFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Whatever member other holds replaces this message's member, whichever that was. If
          // other holds none, this message keeps its current member and value.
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

          // The result is stored back because the merge may return a new set object.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // ReadRawMessage calls InternalMergeFrom below and stops at the end of the input.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          // The low three bits give the wire type, and type 4 ends a group, so reading stops there
          // and the caller resumes.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                // Unrecognized tags, or a member arriving with the wrong wire type, are kept
                // rather than dropped.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // Each case calls a setter. If the bytes carry more than one member, such as tag 8
              // followed by tag 16, the last one read wins and the message ends up holding only
              // Inc.
              case 8: {
                All = input.ReadInt64();
                break;
              }
              case 16: {
                Inc = input.ReadInt64();
                break;
              }
              case 24: {
                // ReadBool reads a varint and returns true for any nonzero value.
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Serves as the value type of LastRecoverTimeMap, with the same three-member layout and the
      /// same rules as the EnergyInfoMap value type. Because it is a separate type, that map's
      /// codec has its own value parser and descriptor.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class lastRecoverTimeMapFieldIncrement : pb::IMessage<lastRecoverTimeMapFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The lastRecoverTimeMap codec uses this parser to decode each entry's value.
        /// </summary>
        private static readonly pb::MessageParser<lastRecoverTimeMapFieldIncrement> _parser = new pb::MessageParser<lastRecoverTimeMapFieldIncrement>(() => new lastRecoverTimeMapFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<lastRecoverTimeMapFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 1 matches this type's place as the second nested declaration, after the
          // EnergyInfoMap value type.
          get { return global::Romsg.DBPlayerEnergyInfoIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public lastRecoverTimeMapFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public lastRecoverTimeMapFieldIncrement(lastRecoverTimeMapFieldIncrement other) : this() {
          // Only the active member is copied, and a None source yields a None copy.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public lastRecoverTimeMapFieldIncrement Clone() {
          return new lastRecoverTimeMapFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long All {
          // Returns 0 unless All is active, so presence must be checked with HasAll.
          get { return HasAll ? (long) value_ : 0L; }
          set {
            // Overwrites the shared slot and makes All the only active member.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "all" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary>Clears the value of the "all" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Has no effect when a different member is active.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Inc {
          // Returns 0 unless Inc is active.
          get { return HasInc ? (long) value_ : 0L; }
          set {
            // Replaces any All or Del set earlier.
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary>Clears the value of the "inc" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Returns false both when Del is unset and when it was set to false; HasDel
          // distinguishes the two.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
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
            ClearValue();
          }
        }

        /// <summary>
        /// Holds a boxed long or bool according to valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        /// <summary>
        /// Starts at None for a new instance.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets the case and the slot together so no stale value stays behind.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as lastRecoverTimeMapFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(lastRecoverTimeMapFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // A member set to its default and an unset message compare equal on these lines; the
          // ValueCase check that follows keeps them apart.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // The case number XORed in after the value keeps equal values in different members
          // apart.
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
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
          // At most one of these blocks runs, because valueCase_ selects a single member.
          if (HasAll) {
            output.WriteRawTag(8);
            output.WriteInt64(All);
          }
          if (HasInc) {
            output.WriteRawTag(16);
            output.WriteInt64(Inc);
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
          // For example, All = 127 fits in one varint byte and costs 2 bytes in total, while 128
          // needs two varint bytes and costs 3.
          if (HasAll) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
          }
          if (HasInc) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
          }
          if (HasDel) {
            // The cost is one tag byte plus one byte for the bool.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(lastRecoverTimeMapFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Other's active member overwrites this message's member, and None leaves this message
          // as it was.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Reading runs until ReadTag returns 0 at the end of the input or the current limit.
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // If several members appear in the bytes, the last setter called decides the final
              // member.
              case 8: {
                All = input.ReadInt64();
                break;
              }
              case 16: {
                Inc = input.ReadInt64();
                break;
              }
              case 24: {
                // Any nonzero varint is read as true.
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
