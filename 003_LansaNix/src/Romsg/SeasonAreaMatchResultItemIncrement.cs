/*
 * Holds one protocol buffers message with three optional 64-bit integers (SeasonAreaId, Season,
 * Playbook) and an optional nested BornAreas message, plus the three nested message types that
 * BornAreas is built from. One bit mask tracks whether each integer is present, while BornAreas
 * counts as present whenever its reference is non-null. Parsing through Parser or MergeFrom reads
 * wire tags until the input ends and stores unrecognised fields in an unknown-field set. WriteTo
 * emits the known fields in field-number order and then those unknown fields. BornAreas holds a
 * oneof of either an All list or an Inc list of int64 values; merging concatenates lists of the
 * same case and replaces the content when the case differs.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  /// <summary>
  /// Every scalar getter falls back to a zero default when its presence bit is clear, so reading a
  /// property never tells "unset" from "set to zero"; the Has properties make that distinction.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class SeasonAreaMatchResultItemIncrement : pb::IMessage<SeasonAreaMatchResultItemIncrement>
      , pb::IBufferMessage
  {
    /// <summary>Field number for the "season_area_id" field.</summary>
    public const int SeasonAreaIdFieldNumber = 10;
    /// <summary>
    /// Returned by SeasonAreaId while bit 1 of _hasBits0 is clear; in that state the stored field
    /// is not read at all.
    /// </summary>
    private readonly static long SeasonAreaIdDefaultValue = 0L;

    /// <summary>
    /// Backing store for SeasonAreaId; after ClearSeasonAreaId it keeps its old value, which stays
    /// hidden because the getter checks the presence bit first.
    /// </summary>
    private long seasonAreaId_;

    /// <summary>Field number for the "season" field.</summary>
    public const int SeasonFieldNumber = 20;
    /// <summary>
    /// Returned by Season while bit 2 of _hasBits0 is clear.
    /// </summary>
    private readonly static long SeasonDefaultValue = 0L;

    private long season_;

    /// <summary>Field number for the "playbook" field.</summary>
    public const int PlaybookFieldNumber = 30;
    /// <summary>
    /// Returned by Playbook while bit 4 of _hasBits0 is clear.
    /// </summary>
    private readonly static long PlaybookDefaultValue = 0L;

    private long playbook_;

    /// <summary>Field number for the "born_areas" field.</summary>
    public const int BornAreasFieldNumber = 40;
    /// <summary>
    /// BornAreas has no presence bit: null means absent, and WriteTo, CalculateSize and GetHashCode
    /// all skip it while it is null.
    /// </summary>
    private global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement bornAreas_;

    /// <summary>
    /// Shared parser whose factory creates a fresh empty message for each parse, so parsed
    /// instances share no state.
    /// </summary>
    private static readonly pb::MessageParser<SeasonAreaMatchResultItemIncrement> _parser = new pb::MessageParser<SeasonAreaMatchResultItemIncrement>(() => new SeasonAreaMatchResultItemIncrement());
    /// <summary>
    /// Fields read from the wire whose tags this class does not match; null until one is seen, and
    /// written back after the known fields, so they survive a parse-and-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits: 1 for SeasonAreaId, 2 for Season, 4 for Playbook. Setters OR a bit in, Clear
    /// methods mask it out, and the copy constructor copies the whole mask.
    /// </summary>
    private int _hasBits0;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<SeasonAreaMatchResultItemIncrement> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Looks this type up as entry 2 of the file-level descriptor's message list; the index has
      // to match this message's position there, or reflection and JSON formatting would describe a
      // different message.
      get { return global::Romsg.MGSeasonIncrementReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonAreaMatchResultItemIncrement() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonAreaMatchResultItemIncrement(SeasonAreaMatchResultItemIncrement other) : this() {
      // Copying the mask together with the raw fields makes every Has property and getter of the
      // copy answer the same as the original, including stale values hidden behind cleared bits.
      _hasBits0 = other._hasBits0;
      seasonAreaId_ = other.seasonAreaId_;
      season_ = other.season_;
      playbook_ = other.playbook_;
      // BornAreas is cloned deeply, so later merges into the copy's lists leave the original
      // untouched; the scalars are plain values and need no cloning.
      bornAreas_ = other.bornAreas_ != null ? other.bornAreas_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonAreaMatchResultItemIncrement Clone() {
      // Delegates to the copy constructor, so the result shares no nested message or unknown-field
      // set with this instance.
      return new SeasonAreaMatchResultItemIncrement(this);
    }

    /// <summary>Field number for the "season_area_id" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long SeasonAreaId {
      // Example: after ClearSeasonAreaId on a message whose field held 7, bit 1 is clear and this
      // returns 0, not 7.
      get { if ((_hasBits0 & 1) != 0) { return seasonAreaId_; } else { return SeasonAreaIdDefaultValue; } }
      set {
        // Any assignment, including 0, marks the field present, so it is written to the wire
        // afterwards and HasSeasonAreaId reports true.
        _hasBits0 |= 1;
        seasonAreaId_ = value;
      }
    }
    /// <summary>Gets whether the "season_area_id" field is set</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool HasSeasonAreaId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "season_area_id" field</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void ClearSeasonAreaId() {
      // Only the presence bit is dropped; the stored value stays and is overwritten by the next
      // set.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "season" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long Season {
      // Same pattern as SeasonAreaId, using bit 2.
      get { if ((_hasBits0 & 2) != 0) { return season_; } else { return SeasonDefaultValue; } }
      set {
        _hasBits0 |= 2;
        season_ = value;
      }
    }
    /// <summary>Gets whether the "season" field is set</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool HasSeason {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "season" field</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void ClearSeason() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "playbook" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long Playbook {
      // Same pattern as SeasonAreaId, using bit 4.
      get { if ((_hasBits0 & 4) != 0) { return playbook_; } else { return PlaybookDefaultValue; } }
      set {
        _hasBits0 |= 4;
        playbook_ = value;
      }
    }
    /// <summary>Gets whether the "playbook" field is set</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool HasPlaybook {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "playbook" field</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void ClearPlaybook() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "born_areas" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement BornAreas {
      // Returns the stored reference itself, so changes made through it alter this message
      // directly.
      get { return bornAreas_; }
      set {
        // Assigning null removes the field; there is no separate Clear method or presence bit for
        // it.
        bornAreas_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload treats null as not
      // equal.
      return Equals(other as SeasonAreaMatchResultItemIncrement);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(SeasonAreaMatchResultItemIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset field and one explicitly set to 0 are equal,
      // even though only the second is written to the wire.
      if (SeasonAreaId != other.SeasonAreaId) {
          return false;
      }
      if (Season != other.Season) {
          return false;
      }
      if (Playbook != other.Playbook) {
          return false;
      }
      // object.Equals treats two nulls as equal and otherwise calls the nested message's own
      // Equals.
      if (!object.Equals(BornAreas, other.BornAreas)) return false;
      // Unknown fields count too: two messages with the same known values but different
      // unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Only fields whose bit is set are hashed; because 0L.GetHashCode() is 0, a field set to
      // zero leaves the hash unchanged, matching Equals, which treats set-to-zero and unset alike.
      int hash = 1;
      if (HasSeasonAreaId) {
          hash ^= SeasonAreaId.GetHashCode();
      }
      if (HasSeason) {
          hash ^= Season.GetHashCode();
      }
      if (HasPlaybook) {
          hash ^= Playbook.GetHashCode();
      }
      if (bornAreas_ != null) hash ^= BornAreas.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Produces JSON text for debugging, which is also what the DebuggerDisplay attribute shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes this message to the output stream, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written only when present, tag first, then the varint value. Tag 80 is field
      // 10 with wire type 0 (10 << 3 | 0) and fits in one byte.
      if (HasSeasonAreaId) {
        output.WriteRawTag(80);
        output.WriteInt64(SeasonAreaId);
      }
      if (HasSeason) {
        // Field 20 gives tag 160, which as a varint takes two bytes: 160 and 1.
        output.WriteRawTag(160, 1);
        output.WriteInt64(Season);
      }
      if (HasPlaybook) {
        // Field 30 gives tag 240, written as the bytes 240 and 1.
        output.WriteRawTag(240, 1);
        output.WriteInt64(Playbook);
      }
      if (bornAreas_ != null) {
        // Field 40 with wire type 2 (length-delimited) gives tag 322, written as the bytes 194 and
        // 2; WriteMessage then writes the nested message's length and body.
        output.WriteRawTag(194, 2);
        output.WriteMessage(BornAreas);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, as they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Has to count exactly the bytes InternalWriteTo writes; the constant added for each field
      // is its tag length: 1 byte for tag 80, 2 bytes for tags 160, 240 and 322.
      int size = 0;
      if (HasSeasonAreaId) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SeasonAreaId);
      }
      if (HasSeason) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Season);
      }
      if (HasPlaybook) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Playbook);
      }
      if (bornAreas_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its body.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BornAreas);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(SeasonAreaMatchResultItemIncrement other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields set in the source overwrite this message; fields absent there keep their
      // current values here.
      if (other.HasSeasonAreaId) {
        SeasonAreaId = other.SeasonAreaId;
      }
      if (other.HasSeason) {
        Season = other.Season;
      }
      if (other.HasPlaybook) {
        Playbook = other.Playbook;
      }
      if (other.bornAreas_ != null) {
        // Creates an empty target, so the source's BornAreas is merged in field by field instead
        // of being shared by reference.
        if (bornAreas_ == null) {
          BornAreas = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement();
        }
        BornAreas.MergeFrom(other.BornAreas);
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads the stream into this instance through InternalMergeFrom; existing values are merged
      // into, not reset first.
      input.ReadRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so parsing of this message stops at the enclosing
        // group's end.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below, including a known field number with a different wire type,
            // is kept as an unknown field rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // When a scalar tag appears more than once, each read overwrites the previous one, so
            // the last occurrence wins.
            SeasonAreaId = input.ReadInt64();
            break;
          }
          case 160: {
            Season = input.ReadInt64();
            break;
          }
          case 240: {
            Playbook = input.ReadInt64();
            break;
          }
          case 322: {
            // An existing BornAreas is reused, so a second occurrence of tag 322 merges into the
            // first instead of replacing it.
            if (bornAreas_ == null) {
              BornAreas = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement();
            }
            input.ReadMessage(BornAreas);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the SeasonAreaMatchResultItemIncrement message type.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static class Types {
      /// <summary>
      /// Wraps a single repeated int64 list as field 1; bornAreasRepeatedIncrement below has the
      /// same layout and behaviour and differs only in type and descriptor entry.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class bornAreasRepeatedOrigin : pb::IMessage<bornAreasRepeatedOrigin>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Codec for field 1 with tag 10 (1 &lt;&lt; 3 | 2), so the list is written packed: one
        /// length-delimited block holding all values as varints.
        /// </summary>
        private readonly static pb::FieldCodec<long> _repeated_value_codec
            = pb::FieldCodec.ForInt64(10);
        /// <summary>
        /// Created with the instance and only replaced in the copy constructor, so Value never
        /// returns null.
        /// </summary>
        private readonly pbc::RepeatedField<long> value_ = new pbc::RepeatedField<long>();

        private static readonly pb::MessageParser<bornAreasRepeatedOrigin> _parser = new pb::MessageParser<bornAreasRepeatedOrigin>(() => new bornAreasRepeatedOrigin());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<bornAreasRepeatedOrigin> Parser { get { return _parser; } }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
          // Entry 0 of the outer message's nested types.
          get { return global::Romsg.SeasonAreaMatchResultItemIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedOrigin() {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedOrigin(bornAreasRepeatedOrigin other) : this() {
          // Cloning the list gives the copy its own storage, so adding to one leaves the other
          // unchanged.
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedOrigin Clone() {
          return new bornAreasRepeatedOrigin(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<long> Value {
          // Has no setter: callers change the contents through the returned list, not by assigning
          // a new one.
          get { return value_; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as bornAreasRepeatedOrigin);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(bornAreasRepeatedOrigin other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // RepeatedField equality checks the count and each element in order, so [1,2] and [2,1]
          // differ.
          if(!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes the whole list through the packed codec, then any unknown fields.
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          // The codec computes the packed block's tag, length prefix and varint bytes, matching
          // what InternalWriteTo writes.
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(bornAreasRepeatedOrigin other) {
          if (other == null) {
            return;
          }
          // Appends the source's values after this list's own; example: [5,6] merged with [7]
          // becomes [5,6,7], and duplicates are kept.
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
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
              // Tag 10 is the packed form and tag 8 (1 << 3 | 0) a single unpacked value; both are
              // accepted, so either encoding can be read, and AddEntriesFrom appends in both
              // cases.
              case 10:
              case 8: {
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Same layout as bornAreasRepeatedOrigin, at entry 1 of the nested types; it is the list
      /// type held by the Inc case of bornAreasFieldIncrement.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class bornAreasRepeatedIncrement : pb::IMessage<bornAreasRepeatedIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Same packed codec as the Origin type: field 1, tag 10.
        /// </summary>
        private readonly static pb::FieldCodec<long> _repeated_value_codec
            = pb::FieldCodec.ForInt64(10);
        private readonly pbc::RepeatedField<long> value_ = new pbc::RepeatedField<long>();

        private static readonly pb::MessageParser<bornAreasRepeatedIncrement> _parser = new pb::MessageParser<bornAreasRepeatedIncrement>(() => new bornAreasRepeatedIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<bornAreasRepeatedIncrement> Parser { get { return _parser; } }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.SeasonAreaMatchResultItemIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedIncrement() {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedIncrement(bornAreasRepeatedIncrement other) : this() {
          // The copy gets its own list, so the Inc branch of a cloned bornAreasFieldIncrement can
          // be changed independently.
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasRepeatedIncrement Clone() {
          return new bornAreasRepeatedIncrement(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<long> Value {
          // Never null; assign contents through the list itself.
          get { return value_; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as bornAreasRepeatedIncrement);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(bornAreasRepeatedIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Order and count of the values both matter for equality.
          if(!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes the packed block, then any unknown fields.
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          // Has to stay in step with InternalWriteTo.
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(bornAreasRepeatedIncrement other) {
          if (other == null) {
            return;
          }
          // Concatenates: [1] merged with [1,2] gives [1,1,2].
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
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
              // Accepts both the packed form (tag 10) and single unpacked values (tag 8),
              // appending either way.
              case 10:
              case 8: {
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Holds at most one of two lists, All or Inc, as a oneof: value_ stores whichever was set
      /// last, and valueCase_ records which case that is.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class bornAreasFieldIncrement : pb::IMessage<bornAreasFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Shared slot for both cases; its runtime type matches valueCase_ because it is only
        /// written by the two setters and ClearValue.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Stays None until a non-null All or Inc is assigned.
        /// </summary>
        private ValueOneofCase valueCase_;

        private static readonly pb::MessageParser<bornAreasFieldIncrement> _parser = new pb::MessageParser<bornAreasFieldIncrement>(() => new bornAreasFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<bornAreasFieldIncrement> Parser { get { return _parser; } }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
          // Entry 2 of the outer message's nested types.
          get { return global::Romsg.SeasonAreaMatchResultItemIncrement.Descriptor.NestedTypes[2]; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasFieldIncrement() {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasFieldIncrement(bornAreasFieldIncrement other) : this() {
          // With ValueCase None nothing but the unknown fields is copied, so the copy is None as
          // well.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bornAreasFieldIncrement Clone() {
          return new bornAreasFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin All {
          // Returns null whenever the other case is active, so reading All never fails when value_
          // holds an Inc list.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin) value_ : null; }
          set {
            value_ = value;
            // Setting All replaces any Inc value; assigning null sets the case to None, whichever
            // case was active before.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement) value_ : null; }
          set {
            value_ = value;
            // Setting Inc replaces any All value; null sets the case to None.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public ValueOneofCase ValueCase {
          // Read-only: the case changes only through the All and Inc setters or ClearValue.
          get { return valueCase_; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void ClearValue() {
          // Resets both the case and the stored object, so neither getter returns the old list
          // afterwards.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as bornAreasFieldIncrement);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(bornAreasFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Both getters return null for an inactive case, so two messages with the same active
          // case are compared by that case's list alone.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          // XORs in the case number (0, 1 or 2), so the active case contributes to the hash along
          // with the list's contents.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            // All is field 1 as a nested message: tag 10 (1 << 3 | 2). Only the active case is
            // written, so at most one of these two blocks appears.
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            // Inc is field 2: tag 18 (2 << 3 | 2).
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // Each case adds one tag byte plus the nested message's length-prefixed size.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(bornAreasFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Example: if this holds Inc and the source holds All, the All getter here returns null,
          // so a new empty All is created and assigned, dropping the Inc list, and then the
          // source's values are appended. With the same case on both sides the lists are
          // concatenated.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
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
                // Builds into a fresh list seeded with the current All values only when All is
                // already active, so repeated tag-10 occurrences concatenate, while a tag 10 after
                // an Inc replaces the Inc list.
                global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin subBuilder = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the setter switches the case to All and drops whatever was
                // stored before.
                All = subBuilder;
                break;
              }
              case 18: {
                // Mirrors the All branch: seeded from Inc only when Inc is active, so a tag 18
                // after an All replaces it.
                global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement subBuilder = new global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                // Switches the case to Inc and drops any All list.
                Inc = subBuilder;
                break;
              }
            }
          }
        }
      }

    }
    #endregion

  }
}
