/*
 * Defines a protobuf message with three optional int64 timestamps, an optional nested record and a
 * map from int64 keys to small per-key messages. The nested record holds either a full
 * PlayerActivitySelfData or a PlayerActivitySelfDataIncrement, and each map value holds one of two
 * int64 members or a bool. Encoding goes from WriteTo into InternalWriteTo, and CalculateSize must
 * count the same bytes in the same field order. Decoding goes from MergeFrom(CodedInputStream)
 * into InternalMergeFrom, which switches on the raw wire tag. The timestamps record presence in
 * one shared bit mask, the nested record's presence is its non-null reference, and each nested
 * type records its one-of choice in a case field beside an untyped value slot. Unrecognised tags
 * are kept in an unknown-field set, so they are written back out on re-serialisation.
 */
#pragma warning disable 1591, 0612, 3021, 8981
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using scg = global::System.Collections.Generic;

namespace Romsg {

  /// <summary>
  /// The debugger shows the ToString result, which is the diagnostic JSON, without surrounding
  /// quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class PlayerActivityStateIncrement : pb::IMessage<PlayerActivityStateIncrement>, pb::IBufferMessage
  {
    /// <summary>
    /// One parser shared by all callers; its factory makes a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<PlayerActivityStateIncrement> _parser = new pb::MessageParser<PlayerActivityStateIncrement>(() => new PlayerActivityStateIncrement());
    /// <summary>
    /// Fields read with tags this class does not match are kept here; it stays null until the first
    /// such field arrives, so every direct use below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask for the scalar timestamps: bit 1 is EnterTime, bit 2 is BeginTime and bit 4 is
    /// EndTime. SelfData and the map need no bit, because a null reference or an empty map already
    /// means absent.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PlayerActivityStateIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Finds the descriptor by position among the message types of the generated reflection
      // class, so the index must match the declaration order in the schema.
      get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[27]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface form lets generic IMessage code reach the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityStateIncrement() {
    }

    /// <summary>
    /// Copy constructor used by Clone; it produces a deep copy of every field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityStateIncrement(PlayerActivityStateIncrement other) : this() {
      // The mask is copied as well, so a field explicitly set to 0 stays present in the copy and
      // is still serialised.
      _hasBits0 = other._hasBits0;
      enterTime_ = other.enterTime_;
      // The nested record is cloned rather than shared, so edits to the copy's record do not reach
      // the source; null stays null.
      selfData_ = other.selfData_ != null ? other.selfData_.Clone() : null;
      beginTime_ = other.beginTime_;
      endTime_ = other.endTime_;
      // MapField.Clone builds a new map whose message values are cloned, so the copy's entries are
      // independent.
      taskRenewSegmentTimes_ = other.taskRenewSegmentTimes_.Clone();
      // Unknown fields are copied too, so the copy writes out the same extra fields as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityStateIncrement Clone() {
      // Changes to the returned message's map or SelfData leave this instance unchanged.
      return new PlayerActivityStateIncrement(this);
    }

    /// <summary>Field number for the "EnterTime" field.</summary>
    public const int EnterTimeFieldNumber = 10;
    /// <summary>
    /// The getter returns this value while bit 1 is clear, including after ClearEnterTime.
    /// </summary>
    private static readonly long EnterTimeDefaultValue = 0L;

    /// <summary>
    /// May still hold an old number after ClearEnterTime; only the mask decides whether it is
    /// reported.
    /// </summary>
    private long enterTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EnterTime {
      // Reads through the mask, so after ClearEnterTime the result is 0 even though enterTime_
      // keeps its previous value.
      get { if ((_hasBits0 & 1) != 0) { return enterTime_; } else { return EnterTimeDefaultValue; } }
      set {
        // Any assignment, including 0, marks the field present; InternalWriteTo then emits it, so
        // EnterTime = 0 costs two bytes: tag 80 and a zero varint.
        _hasBits0 |= 1;
        enterTime_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasEnterTime {
      // True only after an assignment or a parsed tag 80 that has not since been cleared.
      get { return (_hasBits0 & 1) != 0; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearEnterTime() {
      // Clears only the bit; the stale backing value is ignored by the getter, by Equals and by
      // serialisation.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "SelfData" field.</summary>
    public const int SelfDataFieldNumber = 20;
    /// <summary>
    /// No has-bit: a null reference means the field is absent and no bytes are written for it.
    /// </summary>
    private global::Romsg.PlayerActivityStateIncrement.Types.selfDataFieldIncrement selfData_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityStateIncrement.Types.selfDataFieldIncrement SelfData {
      // Returns null when the field is absent; callers must check before reading its members.
      get { return selfData_; }
      set {
        // Stores the reference as given, so the caller and this message share the same nested
        // object; assigning null removes the field.
        selfData_ = value;
      }
    }

    /// <summary>Field number for the "BeginTime" field.</summary>
    public const int BeginTimeFieldNumber = 30;
    /// <summary>
    /// The BeginTime getter returns this value while bit 2 is clear.
    /// </summary>
    private static readonly long BeginTimeDefaultValue = 0L;

    /// <summary>
    /// Backing value; it is meaningful only while bit 2 of _hasBits0 is set.
    /// </summary>
    private long beginTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BeginTime {
      // Mask check on bit 2, so a cleared BeginTime reads as 0.
      get { if ((_hasBits0 & 2) != 0) { return beginTime_; } else { return BeginTimeDefaultValue; } }
      set {
        // Any assignment, including 0, sets bit 2 and makes the field serialisable.
        _hasBits0 |= 2;
        beginTime_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBeginTime {
      // Reports bit 2 of the shared mask.
      get { return (_hasBits0 & 2) != 0; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBeginTime() {
      // Clears bit 2 only, leaving beginTime_ and the other timestamp bits untouched.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "EndTime" field.</summary>
    public const int EndTimeFieldNumber = 40;
    /// <summary>
    /// The EndTime getter returns this value while bit 4 is clear.
    /// </summary>
    private static readonly long EndTimeDefaultValue = 0L;

    /// <summary>
    /// Backing value; it is meaningful only while bit 4 of _hasBits0 is set.
    /// </summary>
    private long endTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EndTime {
      // Mask check on bit 4, so a cleared EndTime reads as 0.
      get { if ((_hasBits0 & 4) != 0) { return endTime_; } else { return EndTimeDefaultValue; } }
      set {
        // Any assignment, including 0, sets bit 4 and makes the field serialisable.
        _hasBits0 |= 4;
        endTime_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasEndTime {
      // Reports bit 4 of the shared mask.
      get { return (_hasBits0 & 4) != 0; }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearEndTime() {
      // Clears bit 4 only, leaving endTime_ and the other timestamp bits untouched.
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "TaskRenewSegmentTimes" field.</summary>
    public const int TaskRenewSegmentTimesFieldNumber = 50;
    /// <summary>
    /// Frames each map entry: the key is an int64 under tag 8 (field 1, varint) with default 0, and
    /// the value is a nested message under tag 18 (field 2, length-delimited) read with that type's
    /// parser. Each whole entry sits under tag 402, which is field 50 with wire type 2 (50 × 8 +
    /// 2).
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement>.Codec _map_taskRenewSegmentTimes_codec
        = new pbc::MapField<long, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement.Parser), 402);
    /// <summary>
    /// Readonly and created with the instance, so the map is never null; callers change its
    /// contents through TaskRenewSegmentTimes rather than replacing it.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement> taskRenewSegmentTimes_ = new pbc::MapField<long, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.PlayerActivityStateIncrement.Types.taskRenewSegmentTimesFieldIncrement> TaskRenewSegmentTimes {
      // Getter only: entries are added, replaced or removed on the returned map itself.
      get { return taskRenewSegmentTimes_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload turns null into false.
      return Equals(other as PlayerActivityStateIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PlayerActivityStateIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset timestamp and one explicitly set to 0 compare
      // equal on this line.
      if (EnterTime != other.EnterTime) return false;
      // object.Equals treats two nulls as equal, treats one null as unequal, and otherwise uses
      // the nested type's Equals.
      if (!object.Equals(SelfData, other.SelfData)) return false;
      if (BeginTime != other.BeginTime) return false;
      if (EndTime != other.EndTime) return false;
      // MapField equality compares entries by key and value, independent of insertion order.
      if (!TaskRenewSegmentTimes.Equals(other.TaskRenewSegmentTimes)) return false;
      // The static object.Equals also handles one or both unknown-field sets being null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is present, so absent fields
      // contribute nothing.
      int hash = 1;
      if (HasEnterTime) hash ^= EnterTime.GetHashCode();
      if (selfData_ != null) hash ^= SelfData.GetHashCode();
      if (HasBeginTime) hash ^= BeginTime.GetHashCode();
      if (HasEndTime) hash ^= EndTime.GetHashCode();
      // The map is always hashed, since it is never null; an empty map still contributes its own
      // hash.
      hash ^= TaskRenewSegmentTimes.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for logs and the debugger; this is not the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls InternalWriteTo below with a WriteContext over the stream.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order. Tag 80 is field 10 with varint wire
      // type (10 × 8 + 0) and fits in one byte.
      if (HasEnterTime) {
        output.WriteRawTag(80);
        output.WriteInt64(EnterTime);
      }
      if (selfData_ != null) {
        // Tag 162 is field 20 × 8 + wire type 2; as a varint it needs two bytes, 162 and 1.
        // WriteMessage writes the nested body's length before the body.
        output.WriteRawTag(162, 1);
        output.WriteMessage(SelfData);
      }
      if (HasBeginTime) {
        // Field 30 with varint wire type gives tag 240, which is encoded as the bytes 240 and 1.
        output.WriteRawTag(240, 1);
        output.WriteInt64(BeginTime);
      }
      if (HasEndTime) {
        // Field 40 with varint wire type gives tag 320; its varint bytes are 192 (320 & 127 = 64,
        // plus the continuation bit 128) and then 2 (320 >> 7).
        output.WriteRawTag(192, 2);
        output.WriteInt64(EndTime);
      }
      // Writes one tag-402 record per entry, each holding its key and value; an empty map writes
      // nothing.
      taskRenewSegmentTimes_.WriteTo(ref output, _map_taskRenewSegmentTimes_codec);
      if (_unknownFields != null) {
        // Unknown fields are appended after the known ones, so they are written out again on
        // re-serialisation.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo field by field: field 10 takes a one-byte tag and the others
      // take two-byte tags. For example, EnterTime = 300 alone gives 1 + 2 = 3 bytes, because 300
      // needs two varint bytes; any negative int64 takes ten.
      int size = 0;
      if (HasEnterTime) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(EnterTime);
      }
      if (selfData_ != null) {
        // ComputeMessageSize counts both the length prefix and the nested body.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SelfData);
      }
      if (HasBeginTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(BeginTime);
      }
      if (HasEndTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(EndTime);
      }
      // The map's size includes each entry's outer tag, length prefix, key and value.
      size += taskRenewSegmentTimes_.CalculateSize(_map_taskRenewSegmentTimes_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PlayerActivityStateIncrement other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this message; an unset timestamp in other leaves
      // this value and its bit alone.
      if (other.HasEnterTime) {
        EnterTime = other.EnterTime;
      }
      // The nested record is merged field by field rather than replaced. A fresh instance is
      // created first when this side has none, so other's object is never shared.
      if (other.selfData_ != null) {
        if (selfData_ == null) {
          SelfData = new global::Romsg.PlayerActivityStateIncrement.Types.selfDataFieldIncrement();
        }
        SelfData.MergeFrom(other.SelfData);
      }
      if (other.HasBeginTime) {
        BeginTime = other.BeginTime;
      }
      if (other.HasEndTime) {
        EndTime = other.EndTime;
      }
      // Entries from other replace entries with the same key here; keys found only in this map
      // remain.
      taskRenewSegmentTimes_.MergeFrom(other.taskRenewSegmentTimes_);
      // The helper returns the combined set, which is stored back because this side may have
      // started as null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls InternalMergeFrom, so parsing adds to the current content instead of
      // resetting it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold the wire type, and 4 is the end-group type.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not matched below is kept rather than dropped, including a known field
            // number sent with a different wire type. For example, field 10 sent as
            // length-delimited arrives as tag 82 and is kept here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each occurrence overwrites the previous value and sets bit 1 through the setter, so
          // the last EnterTime on the wire wins.
          case 80: {
            EnterTime = input.ReadInt64();
            break;
          }
          // A repeated SelfData occurrence merges into the existing record instead of replacing
          // it; the record is created only on first sight.
          case 162: {
            if (selfData_ == null) {
              SelfData = new global::Romsg.PlayerActivityStateIncrement.Types.selfDataFieldIncrement();
            }
            input.ReadMessage(SelfData);
            break;
          }
          // BeginTime, field 30: the last occurrence wins, and bit 2 is set.
          case 240: {
            BeginTime = input.ReadInt64();
            break;
          }
          // The decoded form of the two raw bytes 192 and 2 written for EndTime.
          case 320: {
            EndTime = input.ReadInt64();
            break;
          }
          // Each tag-402 occurrence carries one entry; if a key appears twice, the later value
          // replaces the earlier one.
          case 402: {
            taskRenewSegmentTimes_.AddEntriesFrom(ref input, _map_taskRenewSegmentTimes_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the PlayerActivityStateIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// One-of wrapper: at most one of All or Inc is set, and ValueCase names which one, or None.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class selfDataFieldIncrement : pb::IMessage<selfDataFieldIncrement>, pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser whose factory returns an empty wrapper with ValueCase None.
        /// </summary>
        private static readonly pb::MessageParser<selfDataFieldIncrement> _parser = new pb::MessageParser<selfDataFieldIncrement>(() => new selfDataFieldIncrement());
        /// <summary>
        /// Unknown tags seen while parsing this wrapper, null until the first one arrives.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<selfDataFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::Reflection.MessageDescriptor Descriptor {
          // This type is the first nested type declared in the enclosing message's descriptor.
          get { return global::Romsg.PlayerActivityStateIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public selfDataFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public selfDataFieldIncrement(selfDataFieldIncrement other) : this() {
          // Only the active case is copied, and it is cloned deeply; with None the copy stays
          // empty.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public selfDataFieldIncrement Clone() {
          // Deep copy through the copy constructor.
          return new selfDataFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PlayerActivitySelfData All {
          // Returns null unless the active case is All, so reading All after Inc was set yields
          // null rather than a failed cast.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.PlayerActivitySelfData) value_ : null; }
          set {
            // A non-null value switches the case to All and discards any Inc. Assigning null
            // clears the one-of whatever case was active, so All = null while Inc holds a value
            // leaves ValueCase None.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PlayerActivitySelfDataIncrement Inc {
          // Returns null unless the active case is Inc.
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.PlayerActivitySelfDataIncrement) value_ : null; }
          set {
            // A non-null value switches the case to Inc and discards any All; assigning null
            // empties the one-of.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Single slot shared by both cases; the setters keep its runtime type in step with
        /// valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// No member is set; both accessors return null.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None, so a new wrapper serialises to zero bytes.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          // Read this before All or Inc to know which accessor holds data.
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the slot, so neither accessor returns the old object.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // A non-matching type becomes null, which the typed overload reports as unequal.
          return Equals(other as selfDataFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(selfDataFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive accessors return null, so comparing both members plus the case covers every
          // combination; two empty wrappers are equal on these lines.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active member is hashed, which avoids calling GetHashCode on null.
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          // The case number is mixed in so that an empty wrapper and a populated one are less
          // likely to collide.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage calls InternalWriteTo below.
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one of these two blocks runs. Tag 10 is field 1 and tag 18 is field 2, both
          // length-delimited (n × 8 + 2).
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One tag byte plus ComputeMessageSize, which counts the length prefix and body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            // Counts unknown fields so the total matches what InternalWriteTo emits.
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(selfDataFieldIncrement other) {
          // Merging null is a no-op.
          if (other == null) {
            return;
          }
          // If both sides have the same case, the nested messages merge. If other has a different
          // case, the accessor returns null here, so the fresh instance replaces this side's
          // value. For example, merging other All into this Inc ends with case All and Inc
          // discarded.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.PlayerActivitySelfData();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.PlayerActivitySelfDataIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          // Stored back because this side's set may have started as null.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Reads into the current state, so an existing member of the same case is merged with,
          // not reset.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Loops until ReadTag reports the end of this message with 0.
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // Unmatched tags, including fields 1 and 2 sent with a different wire type, are
                // kept here.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Builds a fresh message, seeds it with the current All when that case is active,
                // and then reads on top. Repeated field-1 occurrences therefore accumulate, while
                // an earlier Inc is replaced.
                global::Romsg.PlayerActivitySelfData subBuilder = new global::Romsg.PlayerActivitySelfData();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the setter switches valueCase_ to All.
                All = subBuilder;
                break;
              }
              case 18: {
                // Same pattern for Inc: the current Inc is kept and merged only while Inc is the
                // active case.
                global::Romsg.PlayerActivitySelfDataIncrement subBuilder = new global::Romsg.PlayerActivitySelfDataIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the setter switches valueCase_ to Inc, dropping any All.
                Inc = subBuilder;
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Map value type: a one-of over three scalars, All and Inc as int64 and Del as bool, with
      /// ValueCase naming the active one or None.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class taskRenewSegmentTimesFieldIncrement : pb::IMessage<taskRenewSegmentTimesFieldIncrement>, pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser used by the map codec to read each entry's value.
        /// </summary>
        private static readonly pb::MessageParser<taskRenewSegmentTimesFieldIncrement> _parser = new pb::MessageParser<taskRenewSegmentTimesFieldIncrement>(() => new taskRenewSegmentTimesFieldIncrement());
        /// <summary>
        /// Unknown tags seen while parsing this value, null until the first one arrives.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<taskRenewSegmentTimesFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::Reflection.MessageDescriptor Descriptor {
          // This type is the second nested type declared in the enclosing message's descriptor.
          get { return global::Romsg.PlayerActivityStateIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskRenewSegmentTimesFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskRenewSegmentTimesFieldIncrement(taskRenewSegmentTimesFieldIncrement other) : this() {
          // The scalars are stored boxed in value_, so assigning the unboxed value is enough for
          // an independent copy.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public taskRenewSegmentTimesFieldIncrement Clone() {
          // The copy is independent because every member is a value type.
          return new taskRenewSegmentTimesFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long All {
          // Returns 0 when another case or no case is active, instead of casting value_.
          get { return HasAll ? (long) value_ : 0L; }
          set {
            // Any value, including 0, selects the All case and drops a previous Inc or Del.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          // True only while All is the active case, even if its value is 0.
          get { return valueCase_ == ValueOneofCase.All; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Clears only when All is the active case, so ClearAll never erases an Inc or Del value.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Inc {
          // Returns 0 unless Inc is the active case.
          get { return HasInc ? (long) value_ : 0L; }
          set {
            // Any value, including 0, selects the Inc case and drops a previous All or Del.
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          // True only while Inc is the active case.
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          // Clears only when Inc is the active case.
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Returns false unless Del is the active case, so false cannot tell an unset Del from
          // Del = false; use HasDel.
          get { return HasDel ? (bool) value_ : false; }
          set {
            // Del = false still selects the Del case and is serialised as two bytes: tag 24 and
            // value 0.
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          // True only while Del is the active case.
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Clears only when Del is the active case.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Holds a boxed long or bool that matches the active case, or null.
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
        /// Starts at None, so a new value serialises to zero bytes.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the slot; all three getters then return their defaults.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // A non-matching type becomes null, which the typed overload reports as unequal.
          return Equals(other as taskRenewSegmentTimesFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(taskRenewSegmentTimesFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters return 0 or false for inactive cases, so these three checks alone cannot
          // tell None from All = 0; the ValueCase comparison below does.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active member contributes its hash.
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // The case number separates states whose values hash the same. For example, None gives
          // 1, while All = 0 gives 1 ^ 0 ^ 1 = 0.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type (n × 8 + 0), each a
          // single byte; at most one is written.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasAll) {
            // One tag byte plus the varint length, for example 2 for All = 5 and 11 for a negative
            // value.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
          }
          if (HasInc) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
          }
          if (HasDel) {
            // One tag byte plus one value byte, because a bool varint always takes a single byte.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(taskRenewSegmentTimesFieldIncrement other) {
          // Merging null is a no-op.
          if (other == null) {
            return;
          }
          // Other's active case wins outright and scalars are not added together: merging Inc = 5
          // into Inc = 3 leaves 5, and a None in other leaves this value untouched.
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

          // Stored back because this side's set may have started as null.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // ReadRawMessage calls InternalMergeFrom below.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Loops until ReadTag reports the end of this entry value with 0.
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // Unmatched tags, including fields 1 to 3 sent with a different wire type, are
                // kept here.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // A later occurrence of any of the three fields replaces an earlier one, so the last
              // member on the wire decides the case.
              case 8: {
                All = input.ReadInt64();
                break;
              }
              case 16: {
                Inc = input.ReadInt64();
                break;
              }
              case 24: {
                // ReadBool treats any nonzero varint as true.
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

}
