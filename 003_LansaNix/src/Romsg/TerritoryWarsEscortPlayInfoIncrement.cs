/*
 * Holds a set of escort play changes as two maps keyed by 64-bit ids, one for guild entries and
 * one for player entries, and reads and writes them in the protobuf binary format through
 * Google.Protobuf. Each map value is a small message with a oneof that holds one of three things:
 * a full info record (All), an Increment record (Inc) or a bool (Del). Parsing runs from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which sends each tag to the matching map
 * codec. Writing runs from WriteTo into InternalWriteTo, whose bytes must match what CalculateSize
 * counts. Tags the parser does not match are kept in _unknownFields and carried through cloning,
 * merging, equality, hashing and writing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
namespace Romsg {

  #region Messages
  /// <summary>
  /// Instances are mutable and hold no locks, so one instance must not be changed from two threads
  /// at once; the debugger shows the JSON diagnostic text from ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class TerritoryWarsEscortPlayInfoIncrement : pb::IMessage<TerritoryWarsEscortPlayInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Stays null until the parser meets a tag other than 82 or 162; each member that touches it
    /// either checks for null or goes through a static UnknownFieldSet helper that accepts null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// One shared parser for all callers; each parse call builds a fresh instance through the
    /// factory given to _parser and fills it from the input.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TerritoryWarsEscortPlayInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 17 picks this message from the message types of the
      // MGTerritoryWarsIncrementReflection file descriptor, and it must match that descriptor's
      // order or reflection and JSON output will describe the wrong message.
      get { return global::Romsg.MGTerritoryWarsIncrementReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private readonly static pb::MessageParser<global::Romsg.TerritoryWarsEscortPlayInfoIncrement> _parser = new pb::MessageParser<global::Romsg.TerritoryWarsEscortPlayInfoIncrement>(() => new global::Romsg.TerritoryWarsEscortPlayInfoIncrement());
    /// <summary>
    /// Each guild entry goes on the wire as one length-delimited record under tag 82, which is
    /// field 10 with wire type 2 ((10 &lt;&lt; 3) | 2 = 82); inside the record the int64 key uses
    /// tag 8 (field 1, varint) and the message value uses tag 18 (field 2, length-delimited).
    /// </summary>
    private readonly static pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement>.Codec _map_guildInfos_codec
        = new pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement.Parser), 82);
    /// <summary>
    /// Same entry layout under tag 162, which is field 20 with wire type 2 ((20 &lt;&lt; 3) | 2 =
    /// 162); since 162 is above 127, this tag takes two varint bytes, and the codec counts both
    /// when sizing and writing.
    /// </summary>
    private readonly static pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement>.Codec _map_playerInfos_codec
        = new pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement.Parser), 162);
    /// <summary>
    /// The field is readonly, so callers change entries through GuildInfos but cannot swap in
    /// another map; only the copy constructor assigns it again, with a clone.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement> guildInfos_ = new pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.guildInfosFieldIncrement> GuildInfos {
      get { return guildInfos_; }
    }

    /// <summary>
    /// Must stay equal to the field number packed into tag 82 in _map_guildInfos_codec and in the
    /// parser's case label.
    /// </summary>
    public const int GuildInfosFieldNumber = 10;
    private readonly pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement> playerInfos_ = new pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Types.playerInfosFieldIncrement> PlayerInfos {
      get { return playerInfos_; }
    }

    /// <summary>
    /// Must stay equal to the field number packed into tag 162 in _map_playerInfos_codec and in the
    /// parser's case label.
    /// </summary>
    public const int PlayerInfosFieldNumber = 20;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsEscortPlayInfoIncrement() {
    }

    /// <summary>
    /// Deep copy: both maps are cloned with their message values and the unknown fields are cloned,
    /// so later changes to either object do not show in the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsEscortPlayInfoIncrement(TerritoryWarsEscortPlayInfoIncrement other) : this() {
      guildInfos_ = other.guildInfos_.Clone();
      playerInfos_ = other.playerInfos_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsEscortPlayInfoIncrement Clone() {
      return new TerritoryWarsEscortPlayInfoIncrement(this);
    }

    /// <summary>
    /// A non-matching or null argument becomes null through the as cast, and the typed overload
    /// then returns false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as TerritoryWarsEscortPlayInfoIncrement);
    }

    /// <summary>
    /// Value equality compares map contents key by key, then unknown fields; when both unknown sets
    /// are null, object.Equals treats them as equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TerritoryWarsEscortPlayInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!GuildInfos.Equals(other.GuildInfos)) return false;
      if (!PlayerInfos.Equals(other.PlayerInfos)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the two map hashes into a seed of 1, and adds the unknown fields only when present, so
    /// objects that compare equal also hash equally.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= GuildInfos.GetHashCode();
      hash ^= PlayerInfos.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// The stream calls back into InternalWriteTo through IBufferMessage, so all field layout lives
    /// there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the guild map (field 10) before the player map (field 20), in ascending field-number
    /// order, and then any unknown fields exactly as they were read; an empty map writes no bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      guildInfos_.WriteTo(ref output, _map_guildInfos_codec);
      playerInfos_.WriteTo(ref output, _map_playerInfos_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo emits, because an enclosing message writes this
    /// size as a length prefix before these bytes; for example, an empty instance with no unknown
    /// fields is 0 bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += guildInfos_.CalculateSize(_map_guildInfos_codec);
      size += playerInfos_.CalculateSize(_map_playerInfos_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Copies other's entries into both maps, and an existing key takes other's value instead of
    /// having its fields merged; a null argument leaves this instance unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TerritoryWarsEscortPlayInfoIncrement other) {
      if (other == null) {
        return;
      }
      guildInfos_.MergeFrom(other.guildInfos_);
      playerInfos_.MergeFrom(other.playerInfos_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Parsed entries are added to what the maps already hold, and a key read again replaces the
    /// earlier value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group, so seeing it means this message was read as a group body and
      // control goes back to the reader that opened the group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Tags are matched whole, so field 10 or 20 arriving with a wire type other than 2 does not
      // match its case and is kept in _unknownFields.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each tag-82 record holds a single key/value pair, so a map with n entries shows up as
          // n separate tag-82 records.
          case 82: {
            guildInfos_.AddEntriesFrom(ref input, _map_guildInfos_codec);
            break;
          }
          case 162: {
            playerInfos_.AddEntriesFrom(ref input, _map_playerInfos_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the TerritoryWarsEscortPlayInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Value for one guild id: a oneof that holds at most one of All, Inc and Del at a time,
      /// stored in the shared value_ slot, with valueCase_ recording which one is set.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class guildInfosFieldIncrement : pb::IMessage<guildInfosFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Null until parsing keeps a tag other than 10, 18 or 24, or until a merge or clone brings
        /// unknown fields in.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<guildInfosFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 among the outer message's nested types; the player value type uses index 1.
          get { return global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        private readonly static pb::MessageParser<guildInfosFieldIncrement> _parser = new pb::MessageParser<guildInfosFieldIncrement>(() => new guildInfosFieldIncrement());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public guildInfosFieldIncrement() {
        }

        /// <summary>
        /// Copies only the member that is set, cloning message members so the copy shares no
        /// mutable object with other; a source in the None case leaves the copy in None with only
        /// unknown fields copied.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public guildInfosFieldIncrement(guildInfosFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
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
        public guildInfosFieldIncrement Clone() {
          return new guildInfosFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Assigning overwrites value_, so setting All discards any Inc or Del that was held;
        /// assigning null clears the oneof to None rather than keeping the All case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.TerritoryWarsEscortGuildInfo All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.TerritoryWarsEscortGuildInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Same rules as All: a non-null value takes the slot and sets the Inc case, and null
        /// resets to None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.TerritoryWarsEscortGuildInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.TerritoryWarsEscortGuildInfoIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        /// Assigning any bool, even false, selects the Del case, so Del = false is different from
        /// an unset oneof: HasDel turns true and the field is written; reading while All or Inc is
        /// set returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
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
        /// <summary> Clears the value of the "del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Holds the current member as an object, which is a guild info record, a guild info
        /// increment record, a boxed bool, or null for None; each getter casts it only after
        /// checking valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "Value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// Each case value equals the field number of its member (1, 2, 3), and 0 means no member
          /// is set.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as guildInfosFieldIncrement);
        }

        /// <summary>
        /// All and Inc read null and Del reads false unless they are selected, so the member checks
        /// alone cannot tell None from Del = false. For example, None against Del = false passes
        /// all three member checks, but cases 0 and 3 differ, so the comparison on ValueCase
        /// returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(guildInfosFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XORing in (int)valueCase_ keeps None and Del = false apart: None hashes to 1, while Del
        /// = false gives 1 ^ 0 ^ 3 = 2, since false hashes to 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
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

        /// <summary>
        /// Tags 10, 18 and 24 are fields 1, 2 and 3 with wire types 2, 2 and 0; at most one of the
        /// three blocks runs because each one tests the single valueCase_.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

        /// <summary>
        /// Each member costs one tag byte (all three tags are below 128) plus its payload;
        /// ComputeMessageSize includes the length prefix of the nested record, and a bool is a
        /// single varint byte, hence 1 + 1 for Del.
        /// </summary>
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
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Merges field by field only when both sides hold the same message member; otherwise the
        /// getter returns null, a new record is created and the old member is dropped. For example,
        /// if this holds Inc and other holds All, the result is other's All merged into an empty
        /// record. Del is simply overwritten, and an other in None changes only unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(guildInfosFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.TerritoryWarsEscortGuildInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.TerritoryWarsEscortGuildInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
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
          // If the same message member appears more than once on the wire, the held value is first
          // merged into a new builder and the new bytes are read on top, so the occurrences add
          // up; a different member replaces the held one, so the last member read decides the
          // case.
          while ((tag = input.ReadTag()) != 0) {
          // Wire type 4 ends a group, so reading stops here and returns to whoever opened the
          // group.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // A fresh builder is used so the assignment below also switches the case to All, and
              // the merge from the held value runs only when All was already set.
              case 10: {
                global::Romsg.TerritoryWarsEscortGuildInfo subBuilder = new global::Romsg.TerritoryWarsEscortGuildInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                global::Romsg.TerritoryWarsEscortGuildInfoIncrement subBuilder = new global::Romsg.TerritoryWarsEscortGuildInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              // Tag 24 is field 3 as a varint; reading it selects Del even when the value is
              // false.
              case 24: {
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Value for one player id, built like the guild value type but holding player play info
      /// records in All and Inc; the oneof, the field numbers 1 to 3 and the tags 10, 18 and 24 are
      /// the same.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class playerInfosFieldIncrement : pb::IMessage<playerInfosFieldIncrement>
          , pb::IBufferMessage
      {
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<playerInfosFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 1 among the outer message's nested types, after the guild value type at index 0.
          get { return global::Romsg.TerritoryWarsEscortPlayInfoIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        private readonly static pb::MessageParser<playerInfosFieldIncrement> _parser = new pb::MessageParser<playerInfosFieldIncrement>(() => new playerInfosFieldIncrement());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public playerInfosFieldIncrement() {
        }

        /// <summary>
        /// Copies just the member that is set, cloning a message member; a source in None yields a
        /// copy in None that carries only the cloned unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public playerInfosFieldIncrement(playerInfosFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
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
        public playerInfosFieldIncrement Clone() {
          return new playerInfosFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// A non-null assignment takes the shared slot and drops any Inc or Del, while null resets
        /// the oneof to None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.TerritoryWarsEscortPlayerPlayInfo All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.TerritoryWarsEscortPlayerPlayInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.TerritoryWarsEscortPlayerPlayInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.TerritoryWarsEscortPlayerPlayInfoIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        /// Any assigned bool selects the Del case, so false is still written to the wire; reading
        /// while another member is set returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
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
        /// <summary> Clears the value of the "del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Holds a player info record, a player info increment record, a boxed bool, or null,
        /// matching valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "Value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as playerInfosFieldIncrement);
        }

        /// <summary>
        /// The ValueCase comparison is what separates an unset oneof from Del = false, since both
        /// read All and Inc as null and Del as false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(playerInfosFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// The XOR with (int)valueCase_ gives None a hash of 1 and Del = false a hash of 2, keeping
        /// them apart as Equals does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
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

        /// <summary>
        /// At most one of the three blocks runs, since each one tests valueCase_; unknown fields
        /// are written last, exactly as they were read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

        /// <summary>
        /// Must match InternalWriteTo byte for byte: one tag byte per member, plus the
        /// length-prefixed record or the single bool byte.
        /// </summary>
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
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// A message member is merged field by field only when this already holds the same member;
        /// otherwise a new record replaces the one held. Del is copied over, and None only merges
        /// unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(playerInfosFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.TerritoryWarsEscortPlayerPlayInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.TerritoryWarsEscortPlayerPlayInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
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
          // Reads until ReadTag returns 0, at the end of input or of the enclosing record's
          // length.
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          // A tag whose field number matches but whose wire type does not falls to default and is
          // kept as unknown.
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // Repeated tag-10 records build up by merging into the held All, while a tag for a
              // different member replaces the member held.
              case 10: {
                global::Romsg.TerritoryWarsEscortPlayerPlayInfo subBuilder = new global::Romsg.TerritoryWarsEscortPlayerPlayInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                global::Romsg.TerritoryWarsEscortPlayerPlayInfoIncrement subBuilder = new global::Romsg.TerritoryWarsEscortPlayerPlayInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              // Sets the Del case even when the value read is false.
              case 24: {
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
