/*
 * Defines two protocol buffer message types for a change set keyed by int. The outer message holds
 * a map from int keys to entry records, plus an optional int32 Reason and an optional int64 Time.
 * Each entry record holds at most one of a full ItemControlServer, an ItemControlServerIncrement
 * or a bool Del. Both types move bytes the same way: WriteTo hands off to InternalWriteTo,
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom, and Parser builds an empty instance
 * and fills it through that merge. CalculateSize must agree byte for byte with InternalWriteTo,
 * and fields this schema doesn't know are kept in _unknownFields and written back after the known
 * ones.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class ItemControlServerInfoIncrement : pb::IMessage<ItemControlServerInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Holds wire fields whose tag matched no case in InternalMergeFrom; it stays null until one
    /// appears, which is why every use of it is null-checked or goes through a static
    /// UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// One parser is shared by all callers, and its factory gives each parse a fresh empty message,
    /// so parsed instances never share state through it.
    /// </summary>
    static readonly pb::MessageParser<ItemControlServerInfoIncrement> _parser = new pb::MessageParser<ItemControlServerInfoIncrement>(() => new ItemControlServerInfoIncrement());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ItemControlServerInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 24 has to match this message's position among the file's message types in
      // MGDBIncrementReflection.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[24]; }
    }

    /// <summary>
    /// Lets code that holds only an IMessage reach the same static descriptor as the public
    /// Descriptor property.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemControlServerInfoIncrement() {
    }

    /// <summary>
    /// Copy constructor behind Clone: it copies the presence bits together with the raw backing
    /// values, so a field explicitly set to 0 stays marked as set in the copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemControlServerInfoIncrement(ItemControlServerInfoIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      // The map goes through MapField.Clone rather than being shared, so adding or removing keys
      // on the copy leaves the source map's key set unchanged.
      itemControl_ = other.itemControl_.Clone();
      reason_ = other.reason_;
      time_ = other.time_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Built through the copy constructor above, so presence bits, map entries and unknown fields
    /// all carry over.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemControlServerInfoIncrement Clone() {
      return new ItemControlServerInfoIncrement(this);
    }

    /// <summary>
    /// Readonly, so the map instance never changes; callers mutate it through ItemControl, and both
    /// merge paths add into this same object.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement> itemControl_
        = new pbc::MapField<int, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement>();
    /// <summary>
    /// Wire codec for map field 10: each entry is written as a nested record under tag 82 (10
    /// &lt;&lt; 3 with wire type 2). Inside it the key uses tag 8 (field 1, varint, default 0) and
    /// the value uses tag 18 (field 2, length-delimited), which is read with the entry type's
    /// Parser.
    /// </summary>
    private static readonly pbc::MapField<int, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement>.Codec _map_itemControl_codec
        = new pbc::MapField<int, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement.Parser), 82);
    public const int ItemControlFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, global::Romsg.ItemControlServerInfoIncrement.Types.itemControlFieldIncrement> ItemControl {
      get { return itemControl_; }
    }

    /// <summary>
    /// Presence bits for the two scalar fields: bit value 1 marks Reason as set and bit value 2
    /// marks Time as set; while a bit is clear the field reads as 0, whatever its backing field
    /// holds.
    /// </summary>
    private int _hasBits0;
    public const int ReasonFieldNumber = 20;
    private readonly static int ReasonDefaultValue = 0;

    private int reason_;
    public int Reason {
      // Example: after Reason = 7 and then ClearReason, reason_ still holds 7, but this getter
      // returns ReasonDefaultValue 0 because bit 1 is clear.
      get { return (_hasBits0 & 1) != 0 ? reason_ : ReasonDefaultValue; }
      set {
        // Any assignment, even 0, sets the presence bit, so Reason = 0 makes HasReason true and
        // the value is written to the wire.
        _hasBits0 |= 1;
        reason_ = value;
      }
    }
    /// <summary>Gets whether the "Reason" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public bool HasReason {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "Reason" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public void ClearReason() {
      // Only the presence bit is cleared; reason_ keeps its old value, but the getter hides it and
      // serialization skips it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "Time" field.</summary>
    public const int TimeFieldNumber = 30;
    private readonly static long TimeDefaultValue = 0L;

    private long time_;
    public long Time {
      // Same scheme as Reason but using bit value 2; a cleared or never-set Time reads as 0L.
      get { return (_hasBits0 & 2) != 0 ? time_ : TimeDefaultValue; }
      set {
        _hasBits0 |= 2;
        time_ = value;
      }
    }
    /// <summary>Gets whether the "Time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public bool HasTime {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "Time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public void ClearTime() {
      // Clears only bit value 2 and leaves Reason's presence bit untouched.
      _hasBits0 &= ~2;
    }

    /// <summary>
    /// The as cast yields null for a null argument or any other type, so both give false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public override bool Equals(object other) {
      return Equals(other as ItemControlServerInfoIncrement);
    }

    /// <summary>
    /// Value equality: the map is compared entry by entry, the scalars through their getters, and
    /// the unknown fields last.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public bool Equals(ItemControlServerInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!ItemControl.Equals(other.ItemControl)) return false;
      // Compares getter values, so an unset Reason and one explicitly set to 0 count as equal
      // here; the same holds for Time.
      if (Reason != other.Reason) return false;
      if (Time != other.Time) return false;
      // Static object.Equals treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in each part. Scalars contribute only when present, and a present 0 or
    /// 0L hashes to 0, so unset and 0 hash alike, matching Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public override int GetHashCode() {
      int hash = 1;
      // The map's hash is always mixed in, even when the map is empty.
      hash ^= ItemControl.GetHashCode();
      if (HasReason) hash ^= Reason.GetHashCode();
      if (HasTime) hash ^= Time.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public override string ToString() {
      // Renders the message as JSON text for logs and the debugger display.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the buffer-based writer, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order: map entries (field 10), then Reason (20), then Time
      // (30), then any preserved unknown fields; an empty map writes no bytes.
      itemControl_.WriteTo(ref output, _map_itemControl_codec);
      if (HasReason) {
        // Field 20 with wire type 0 gives tag 20 << 3 = 160, which needs two varint bytes: 160
        // (low seven bits with the continuation bit) and then 1.
        output.WriteRawTag(160, 1);
        output.WriteInt32(Reason);
      }
      if (HasTime) {
        // Field 30 with wire type 0 gives tag 240, which is also two varint bytes: 240 and then 1.
        output.WriteRawTag(240, 1);
        output.WriteInt64(Time);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo emits, because the stream layer uses this to
    /// size length prefixes; a change to one method needs the same change in the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public int CalculateSize() {
      int size = 0;
      size += itemControl_.CalculateSize(_map_itemControl_codec);
      if (HasReason) {
        // The 1 + 1 covers the two tag bytes written above. ComputeInt32Size adds the payload,
        // which is 10 bytes for any negative value because int32 varints are sign-extended to 64
        // bits.
        size += 1 + 1 + pb::CodedOutputStream.ComputeInt32Size(Reason);
      }
      if (HasTime) {
        // Here the two tag bytes are counted as 2; for example, Time = 300 adds 2 + 2 = 4 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Time);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Map entries from other are added into this map, and scalars are
    /// copied only when set in other, so an unset field in other never overwrites a value here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public void MergeFrom(ItemControlServerInfoIncrement other) {
      if (other == null) {
        return;
      }
      // When a key is already present, other's entry replaces it whole; the two entries are not
      // merged field by field.
      itemControl_.MergeFrom(other.itemControl_);
      if (other.HasReason) {
        Reason = other.Reason;
      }
      if (other.HasTime) {
        Time = other.Time;
      }
      // Other's unknown fields are added to any this message already holds.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Parses wire bytes into this message without clearing it first, so fields it already holds
    /// survive unless the input overwrites them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below, including a known field number that arrives with an
            // unexpected wire type, is stored so it survives re-serialization.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 82: {
            // Each tag-82 record adds one key/value pair; if a key appears twice, the later pair
            // wins.
            itemControl_.AddEntriesFrom(ref input, _map_itemControl_codec);
            break;
          }
          case 160: {
            // Goes through the setter, so reading the field also sets its presence bit; if field
            // 20 appears twice, the last value stays.
            Reason = input.ReadInt32();
            break;
          }
          // Tag 240 is field 30 with wire type 0; as with Reason, the setter marks the field
          // present.
          case 240: {
            Time = input.ReadInt64();
            break;
          }
        }
      }
    }
    #region Nested types
    /// <summary>Container for nested types declared in the ItemControlServerInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed partial class itemControlFieldIncrement : pb::IMessage<itemControlFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Unknown-field store for entry records, with the same role and null rules as the outer
        /// message's store.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        static readonly pb::MessageParser<itemControlFieldIncrement> _parser = new pb::MessageParser<itemControlFieldIncrement>(() => new itemControlFieldIncrement());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<itemControlFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // The descriptor is found as the first nested type of the outer message's descriptor, so
          // it depends on the outer Descriptor index being correct.
          get { return global::Romsg.ItemControlServerInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;

        /// <summary>
        /// One slot shared by all three one-of cases. valueCase_ records which case it holds, and
        /// each getter casts it only when its own case is active, so it is never read as the wrong
        /// type.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// None means no case is set: All and Inc read as null, and Del reads as false.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        /// <summary>
        /// Starts at None, so a fresh entry with no unknown fields serialises to zero bytes.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public itemControlFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public itemControlFieldIncrement(itemControlFieldIncrement other) : this() {
          // Only the active case is copied; with None nothing is assigned and the copy stays
          // empty. All and Inc go through their own Clone methods.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
            case ValueOneofCase.Del:
              // Assigning through the setter makes Del the active case in the copy even when the
              // value is false.
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public itemControlFieldIncrement Clone() {
          return new itemControlFieldIncrement(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public global::Romsg.ItemControlServer All {
          // Returns null unless All is the active case, even if value_ holds some other object.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.ItemControlServer) value_ : null; }
          set {
            value_ = value;
            // Assigning a message makes All the active case and drops whichever case was active
            // before; assigning null clears the one-of entirely, even when Inc or Del was active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public global::Romsg.ItemControlServerIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.ItemControlServerIncrement) value_ : null; }
          set {
            value_ = value;
            // Same rule as All: a non-null value makes Inc the active case, and null clears
            // whatever case was active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public bool Del {
          // Reads false whenever Del is not the active case, so a false value alone can't tell
          // "not set" from "set to false"; HasDel tells them apart.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            // Any assignment, including false, makes Del the active case and discards an All or
            // Inc value.
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public bool HasDel {
          // True only while Del is the active case, whatever its bool value.
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public void ClearDel() {
          // Clears only when Del is active, so ClearDel never discards an All or Inc value.
          if (HasDel) {
            ClearValue();
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        /// <summary>
        /// Resets the whole one-of, whichever case was active, and releases the held value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public override bool Equals(object other) {
          return Equals(other as itemControlFieldIncrement);
        }

        /// <summary>
        /// Inactive cases read as null or false on both sides, so comparing all three getters and
        /// then ValueCase compares just the active case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public bool Equals(itemControlFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          // This check is what separates Del set to false from None, since every getter reads the
          // same for those two.
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // Mixing in the case number makes Del = false (whose bool hash is 0) hash differently
          // from None, matching Equals.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// At most one of the three value branches runs because valueCase_ holds a single case. Tag
        /// 10 is field 1 and tag 18 is field 2, both length-delimited; tag 24 is field 3 as a
        /// varint.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          // Del is written whenever it is the active case, even when false, so an explicit false
          // survives a round trip as the Del case.
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must match InternalWriteTo byte for byte. For example, an entry holding only Del takes 2
        /// bytes, and an entry with no case and no unknown fields takes 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One tag byte plus ComputeMessageSize, which covers both the length prefix and the
            // sub-message body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One byte for tag 24 and one byte for the bool value.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// If other holds All or Inc and this entry already holds the same case, the sub-messages
        /// merge field by field. If this entry holds a different case, the getter returns null, a
        /// new empty sub-message is created, and the old case is dropped. An other with case None
        /// changes only the unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public void MergeFrom(itemControlFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // Example: this entry holds Inc and other holds All; All reads null here, so a new
              // ItemControlServer replaces Inc and then takes other's fields.
              if (All == null) {
                All = new global::Romsg.ItemControlServer();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.ItemControlServerIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            // Del is copied as it is, even when false, and this replaces any All or Inc value held
            // here.
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        /// <summary>
        /// Uses the same loop as the outer parser: it reads until ReadTag returns 0, stops on an
        /// end-group tag and keeps unmatched tags as unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Unreachable for some fields.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Unreachable for some fields.")]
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
              // For field 1, when All is already active its contents are copied into the new
              // builder first, so repeated occurrences merge; otherwise the builder starts empty
              // and replaces whatever case was active.
              case 10: {
                global::Romsg.ItemControlServer subBuilder = new global::Romsg.ItemControlServer();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // Assigning through the property switches valueCase_ to All.
                All = subBuilder;
                break;
              }
              // Field 2 follows the same rule with Inc: it merges into an active Inc and otherwise
              // replaces the active case.
              case 18: {
                global::Romsg.ItemControlServerIncrement subBuilder = new global::Romsg.ItemControlServerIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              // Field 3: the last occurrence wins and makes Del the active case, replacing any All
              // or Inc value.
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

#endregion Designer generated code
