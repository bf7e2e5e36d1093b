/*
 * Holds one incremental edit to an item as a protobuf message: an optional item type enum, an item
 * index and a 64-bit handle id, plus three sub-messages (position, rotation, scale). Each
 * sub-message carries either a full vector2 (All) or a vector2Increment (Inc), never both. The
 * scalar fields track presence with a bit mask, and the sub-messages count as present when
 * non-null. Parsing goes through Parser or MergeFrom(CodedInputStream) into the tag switch in
 * InternalMergeFrom. Writing goes through WriteTo into InternalWriteTo, and CalculateSize must
 * count exactly the bytes InternalWriteTo emits. MergeFrom(other) layers a second message onto
 * this one field by field.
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
  public sealed partial class EditorBaseUIIncrement : pb::IMessage<EditorBaseUIIncrement>
      , pb::IDeepCloneable<EditorBaseUIIncrement>, pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers. Its factory makes a fresh empty message for each parse,
    /// which InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<EditorBaseUIIncrement> _parser = new pb::MessageParser<EditorBaseUIIncrement>(() => new EditorBaseUIIncrement());
    /// <summary>
    /// Keeps fields whose tags this type does not recognise, so they survive a parse followed by a
    /// write. It stays null until the first such field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the three scalar fields: 1 for EItemType, 2 for IItemIndex and 4 for
    /// IHandleId. Sub-message fields need no bit, because null already means absent.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public static pb::MessageParser<EditorBaseUIIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public static pbr::MessageDescriptor Descriptor {
      // The index 20 is this message's position among the message types in the MGDBIncrement
      // descriptor. It has to match the declaration order there, or reflection and JSON formatting
      // will resolve to a different message.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[20]; }
    }

    /// <summary>
    /// Explicit interface member, so code holding only an IMessage reaches the same descriptor as
    /// the static property.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public EditorBaseUIIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public EditorBaseUIIncrement(EditorBaseUIIncrement other) : this() {
      // Copying the raw mask with the backing fields keeps presence identical. A backing value
      // left behind by a Clear call is copied too, but it stays hidden because its bit is clear.
      _hasBits0 = other._hasBits0;
      eItemType_ = other.eItemType_;
      // Sub-messages are cloned instead of shared, so changing the copy never reaches the source.
      // A null source stays null, meaning absent.
      kItemPosition_ = other.kItemPosition_ != null ? other.kItemPosition_.Clone() : null;
      iItemIndex_ = other.iItemIndex_;
      kRotation_ = other.kRotation_ != null ? other.kRotation_.Clone() : null;
      kItemScale_ = other.kItemScale_ != null ? other.kItemScale_.Clone() : null;
      iHandleId_ = other.iHandleId_;
      // Unknown fields are cloned as well, so the copy writes the same unrecognised bytes as the
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public EditorBaseUIIncrement Clone() {
      // Deep copy built by the copy constructor above.
      return new EditorBaseUIIncrement(this);
    }

    /// <summary>Field number for the "eItemType" field.</summary>
    public const int EItemTypeFieldNumber = 10;
    /// <summary>
    /// The getter returns this while bit 1 is clear, so an unset EItemType reads as None whatever
    /// the backing field holds.
    /// </summary>
    private readonly static global::Romsg.EPersonalEditorType EItemTypeDefaultValue = global::Romsg.EPersonalEditorType.None;

    private global::Romsg.EPersonalEditorType eItemType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.EPersonalEditorType EItemType {
      // For example, after ClearEItemType the backing field may still hold an earlier value, but
      // bit 1 is off, so None comes back.
      get { if ((_hasBits0 & 1) != 0) { return eItemType_; } else { return EItemTypeDefaultValue; } }
      set {
        // Any assignment, including None, marks the field present. The value is then serialized
        // even though it equals the default.
        _hasBits0 |= 1;
        eItemType_ = value;
      }
    }
    /// <summary>Gets whether the "eItemType" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public bool HasEItemType {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "eItemType" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void ClearEItemType() {
      // Only the bit is cleared. The backing field keeps its old value, which the getter masks.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "kItemPosition" field.</summary>
    public const int KItemPositionFieldNumber = 20;
    /// <summary>
    /// Has no presence bit. Null means absent, and InternalWriteTo, CalculateSize and GetHashCode
    /// test this backing field for null.
    /// </summary>
    private global::Romsg.EditorBaseUIIncrement.Types.kItemPositionFieldIncrement kItemPosition_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.EditorBaseUIIncrement.Types.kItemPositionFieldIncrement KItemPosition {
      get { return kItemPosition_; }
      set {
        // The caller's instance is stored as is, without a copy, so later changes to it show up
        // here. Assigning null removes the field from output.
        kItemPosition_ = value;
      }
    }

    /// <summary>Field number for the "iItemIndex" field.</summary>
    public const int IItemIndexFieldNumber = 30;
    /// <summary>
    /// The getter returns this while bit 2 is clear.
    /// </summary>
    private readonly static int IItemIndexDefaultValue = 0;

    private int iItemIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public int IItemIndex {
      // Gated by bit 2, the same way as EItemType is gated by bit 1.
      get { if ((_hasBits0 & 2) != 0) { return iItemIndex_; } else { return IItemIndexDefaultValue; } }
      set {
        // Setting 0 still sets bit 2, so HasIItemIndex turns true and a zero is written on the
        // wire.
        _hasBits0 |= 2;
        iItemIndex_ = value;
      }
    }
    /// <summary>Gets whether the "iItemIndex" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public bool HasIItemIndex {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "iItemIndex" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void ClearIItemIndex() {
      // Clears bit 2 only. The stale backing value is masked by the getter.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "kRotation" field.</summary>
    public const int KRotationFieldNumber = 40;
    /// <summary>
    /// Presence is decided by null, as with KItemPosition.
    /// </summary>
    private global::Romsg.EditorBaseUIIncrement.Types.kRotationFieldIncrement kRotation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.EditorBaseUIIncrement.Types.kRotationFieldIncrement KRotation {
      get { return kRotation_; }
      set {
        kRotation_ = value;
      }
    }

    /// <summary>Field number for the "kItemScale" field.</summary>
    public const int KItemScaleFieldNumber = 50;
    /// <summary>
    /// Presence is decided by null, as with the other two sub-messages.
    /// </summary>
    private global::Romsg.EditorBaseUIIncrement.Types.kItemScaleFieldIncrement kItemScale_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public global::Romsg.EditorBaseUIIncrement.Types.kItemScaleFieldIncrement KItemScale {
      get { return kItemScale_; }
      set {
        kItemScale_ = value;
      }
    }

    /// <summary>Field number for the "iHandleId" field.</summary>
    public const int IHandleIdFieldNumber = 60;
    /// <summary>
    /// The getter returns this while bit 4 is clear.
    /// </summary>
    private readonly static long IHandleIdDefaultValue = 0L;

    private long iHandleId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public long IHandleId {
      // 64-bit value gated by bit 4.
      get { if ((_hasBits0 & 4) != 0) { return iHandleId_; } else { return IHandleIdDefaultValue; } }
      set {
        _hasBits0 |= 4;
        iHandleId_ = value;
      }
    }
    /// <summary>Gets whether the "iHandleId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public bool HasIHandleId {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "iHandleId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void ClearIHandleId() {
      // Clears bit 4 only, leaving the backing field untouched.
      _hasBits0 &= ~4;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override bool Equals(object other) {
      // The `as` cast gives null for null or for any other type, and the typed overload then
      // returns false.
      return Equals(other as EditorBaseUIIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public bool Equals(EditorBaseUIIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared through their getters. An unset field and one explicitly set to its
      // default therefore compare equal, although only the latter is serialized.
      if (EItemType != other.EItemType) return false;
      // object.Equals treats two nulls as equal and null against non-null as unequal. Otherwise it
      // defers to the sub-message's own Equals.
      if (!object.Equals(KItemPosition, other.KItemPosition)) return false;
      if (IItemIndex != other.IItemIndex) return false;
      if (!object.Equals(KRotation, other.KRotation)) return false;
      if (!object.Equals(KItemScale, other.KItemScale)) return false;
      if (IHandleId != other.IHandleId) return false;
      // Unrecognised fields take part too, so two messages differing only in unknown fields are
      // not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only present fields. A scalar set to 0 or None adds a hash of 0,
      // so it hashes the same as an unset one, which keeps this consistent with Equals.
      int hash = 1;
      if (HasEItemType) hash ^= EItemType.GetHashCode();
      if (kItemPosition_ != null) hash ^= KItemPosition.GetHashCode();
      if (HasIItemIndex) hash ^= IItemIndex.GetHashCode();
      if (kRotation_ != null) hash ^= KRotation.GetHashCode();
      if (kItemScale_ != null) hash ^= KItemScale.GetHashCode();
      if (HasIHandleId) hash ^= IHandleId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public override string ToString() {
      // Renders the message as JSON text for diagnostics. The DebuggerDisplay attribute on the
      // class shows the same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to the buffer writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, each only when present.
      if (HasEItemType) {
        // The tag is the field number shifted left three bits, OR the wire type: (10 << 3) | 0 =
        // 80. That fits in one varint byte.
        output.WriteRawTag(80);
        // The enum is written as its int value in varint form.
        output.WriteEnum((int) EItemType);
      }
      if (kItemPosition_ != null) {
        // Field 20 with wire type 2 gives tag 162, which needs two varint bytes. The first is 162
        // & 0x7F = 34 with the continuation bit set (34 | 128 = 162). The second is 162 >> 7 = 1.
        output.WriteRawTag(162, 1);
        // Writes a length prefix followed by the sub-message body.
        output.WriteMessage(KItemPosition);
      }
      if (HasIItemIndex) {
        // Field 30, varint: tag 240 encodes as bytes 240 and 1.
        output.WriteRawTag(240, 1);
        output.WriteInt32(IItemIndex);
      }
      if (kRotation_ != null) {
        // Field 40, length-delimited: tag 322 encodes as 194 (322 & 0x7F = 66, plus 128) and 2.
        output.WriteRawTag(194, 2);
        output.WriteMessage(KRotation);
      }
      if (kItemScale_ != null) {
        // Field 50, length-delimited: tag 402 encodes as 146 and 3.
        output.WriteRawTag(146, 3);
        output.WriteMessage(KItemScale);
      }
      if (HasIHandleId) {
        // Field 60, varint: tag 480 encodes as 224 and 3.
        output.WriteRawTag(224, 3);
        output.WriteInt64(IHandleId);
      }
      if (_unknownFields != null) {
        // Unknown fields go out last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public int CalculateSize() {
      // Must agree field for field with InternalWriteTo. The added constants are tag lengths: 1
      // byte for field 10, because tag 80 fits in seven bits, and 2 bytes for every other field.
      int size = 0;
      if (HasEItemType) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EItemType);
      }
      if (kItemPosition_ != null) {
        // ComputeMessageSize covers the length prefix as well as the body.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KItemPosition);
      }
      if (HasIItemIndex) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(IItemIndex);
      }
      if (kRotation_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KRotation);
      }
      if (kItemScale_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(KItemScale);
      }
      if (HasIHandleId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(IHandleId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void MergeFrom(EditorBaseUIIncrement other) {
      // Merging null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // A scalar from other overwrites this one only when other marks it present. A field absent
      // in other never resets the same field here.
      if (other.HasEItemType) {
        EItemType = other.EItemType;
      }
      // Sub-messages are merged recursively, not replaced. An empty target is created first when
      // this side has none, so other's instance is never stored here.
      if (other.kItemPosition_ != null) {
        if (kItemPosition_ == null) {
          KItemPosition = new global::Romsg.EditorBaseUIIncrement.Types.kItemPositionFieldIncrement();
        }
        KItemPosition.MergeFrom(other.KItemPosition);
      }
      if (other.HasIItemIndex) {
        IItemIndex = other.IItemIndex;
      }
      if (other.kRotation_ != null) {
        if (kRotation_ == null) {
          KRotation = new global::Romsg.EditorBaseUIIncrement.Types.kRotationFieldIncrement();
        }
        KRotation.MergeFrom(other.KRotation);
      }
      if (other.kItemScale_ != null) {
        if (kItemScale_ == null) {
          KItemScale = new global::Romsg.EditorBaseUIIncrement.Types.kItemScaleFieldIncrement();
        }
        KItemScale.MergeFrom(other.KItemScale);
      }
      if (other.HasIHandleId) {
        IHandleId = other.IHandleId;
      }
      // Unknown fields from other are added to this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below. Fields already set are kept or merged;
      // nothing is cleared first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Cases match whole tag values, not field numbers. A known field number that arrives with an
      // unexpected wire type falls to default and is kept as unknown.
      switch(tag) {
          default:
            // Stored so that a later write emits these bytes again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // The raw int is cast with no range check. A number not defined in EPersonalEditorType
            // is stored and written back unchanged.
            EItemType = (global::Romsg.EPersonalEditorType) input.ReadEnum();
            break;
          }
          case 162: {
            // An existing sub-message is reused, so a second occurrence of field 20 merges into
            // the first instead of replacing it.
            if (kItemPosition_ == null) {
              KItemPosition = new global::Romsg.EditorBaseUIIncrement.Types.kItemPositionFieldIncrement();
            }
            input.ReadMessage(KItemPosition);
            break;
          }
          case 240: {
            // Scalars are overwritten, so the last occurrence on the wire wins. The setter also
            // sets bit 2.
            IItemIndex = input.ReadInt32();
            break;
          }
          // 322 is field 40 with wire type 2, merged into any existing value the same way as field
          // 20.
          case 322: {
            if (kRotation_ == null) {
              KRotation = new global::Romsg.EditorBaseUIIncrement.Types.kRotationFieldIncrement();
            }
            input.ReadMessage(KRotation);
            break;
          }
          // 402 is field 50 with wire type 2.
          case 402: {
            if (kItemScale_ == null) {
              KItemScale = new global::Romsg.EditorBaseUIIncrement.Types.kItemScaleFieldIncrement();
            }
            input.ReadMessage(KItemScale);
            break;
          }
          case 480: {
            // 480 is field 60 with varint wire type. The setter sets bit 4.
            IHandleId = input.ReadInt64();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the EditorBaseUIIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class kItemPositionFieldIncrement : pb::IMessage<kItemPositionFieldIncrement>
          , pb::IDeepCloneable<kItemPositionFieldIncrement>, pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser whose factory makes an instance with no oneof case set.
        /// </summary>
        private static readonly pb::MessageParser<kItemPositionFieldIncrement> _parser = new pb::MessageParser<kItemPositionFieldIncrement>(() => new kItemPositionFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pb::MessageParser<kItemPositionFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 picks the first type nested in EditorBaseUIIncrement's descriptor. The three
          // nested classes use 0, 1 and 2, which must follow their declaration order there.
          get { return global::Romsg.EditorBaseUIIncrement.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemPositionFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemPositionFieldIncrement(kItemPositionFieldIncrement other) : this() {
          // Only the active case is cloned. With None nothing is copied, and the new instance
          // stays None.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          // Unknown fields are cloned along with the value.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemPositionFieldIncrement Clone() {
          return new kItemPositionFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2 All {
          // value_ backs both cases, so the getter checks valueCase_ first. It returns null when
          // Inc is active rather than casting to the wrong type.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.vector2) value_ : null; }
          set {
            // Assigning a value replaces whatever Inc held. Assigning null sets the case to None,
            // even when Inc was the active case.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2Increment Inc {
          // Returns null unless Inc is the active case.
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.vector2Increment) value_ : null; }
          set {
            // Assigning Inc discards any All value sharing the same slot.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Single slot for the active case. Its runtime type must agree with valueCase_, or the
        /// getters' casts fail.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// None means no value, and it is also the state of a fresh instance.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void ClearValue() {
          // Resets both the case and the slot, so both getters return null and nothing is
          // serialized.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override bool Equals(object other) {
          return Equals(other as kItemPositionFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public bool Equals(kItemPositionFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters return null for the inactive case, so comparing both getters and then the
          // case detects a switch between All and Inc.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active value's hash is mixed in, followed by the case number. For example, an
          // All value hashes as 1 ^ All.GetHashCode() ^ 1.
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Field 1 as length-delimited gives tag (1 << 3) | 2 = 10, and field 2 gives 18. At most
          // one is written, because only one case can be active.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One tag byte (10 or 18) plus the length prefix and body.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(kItemPositionFieldIncrement other) {
          if (other == null) {
            return;
          }
          // The other side's case wins. If other holds All while this holds Inc, the All getter
          // returns null here, so a new vector2 replaces Inc. Values of the same case merge field
          // by field, and a None in other changes nothing.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.vector2();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.vector2Increment();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          // Unknown fields are merged in whichever case applies.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(pb::CodedInputStream input) {
          // Reads through InternalMergeFrom below, keeping any value already set.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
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
                // A fresh builder is seeded from the current value only when All is already
                // active. Repeated field-1 occurrences therefore merge together, while an All
                // arriving after an Inc drops the Inc.
                global::Romsg.vector2 subBuilder = new global::Romsg.vector2();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // The setter switches valueCase_ to All.
                All = subBuilder;
                break;
              }
              case 18: {
                // Same pattern for field 2: an earlier Inc is merged in, and an earlier All is
                // discarded.
                global::Romsg.vector2Increment subBuilder = new global::Romsg.vector2Increment();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
            }
          }
        }
      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class kRotationFieldIncrement : pb::IMessage<kRotationFieldIncrement>
          , pb::IDeepCloneable<kRotationFieldIncrement>, pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the rotation sub-message. It has the same shape as the position message and
        /// also uses vector2 for its All case.
        /// </summary>
        private static readonly pb::MessageParser<kRotationFieldIncrement> _parser = new pb::MessageParser<kRotationFieldIncrement>(() => new kRotationFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pb::MessageParser<kRotationFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pbr::MessageDescriptor Descriptor {
          // Index 1: second nested type, matching the declaration order in the descriptor.
          get { return global::Romsg.EditorBaseUIIncrement.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kRotationFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kRotationFieldIncrement(kRotationFieldIncrement other) : this() {
          // Deep-copies only the active case. A None source yields a None copy.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kRotationFieldIncrement Clone() {
          return new kRotationFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2 All {
          // Gives null whenever Inc holds the shared slot.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.vector2) value_ : null; }
          set {
            // Assigning All overwrites any Inc, and null resets the case to None.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2Increment Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.vector2Increment) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Holds either a vector2 or a vector2Increment, as recorded in valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Decides which getter returns the slot and which tag InternalWriteTo emits.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void ClearValue() {
          // Both fields are reset together so the getters cannot cast a stale object.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override bool Equals(object other) {
          return Equals(other as kRotationFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public bool Equals(kRotationFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive getters return null, so this pair plus the case check catches differing
          // cases.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override int GetHashCode() {
          // For example, an Inc value hashes as 1 ^ Inc.GetHashCode() ^ 2.
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tag 10 is field 1 as length-delimited, and tag 18 is field 2.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // Each present case costs one tag byte plus the length-prefixed body.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(kRotationFieldIncrement other) {
          if (other == null) {
            return;
          }
          // The case in other replaces a different case here. A matching case merges into the
          // existing vector.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.vector2();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.vector2Increment();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(pb::CodedInputStream input) {
          // Parses into this instance without clearing it first.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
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
                // Seeded from the current value only if All is active, so an interleaved Inc is
                // dropped.
                global::Romsg.vector2 subBuilder = new global::Romsg.vector2();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Seeded only if Inc is active. Otherwise a previous All is replaced.
                global::Romsg.vector2Increment subBuilder = new global::Romsg.vector2Increment();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
            }
          }
        }
      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class kItemScaleFieldIncrement : pb::IMessage<kItemScaleFieldIncrement>
          , pb::IDeepCloneable<kItemScaleFieldIncrement>, pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the scale sub-message, laid out like the position and rotation messages.
        /// </summary>
        private static readonly pb::MessageParser<kItemScaleFieldIncrement> _parser = new pb::MessageParser<kItemScaleFieldIncrement>(() => new kItemScaleFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pb::MessageParser<kItemScaleFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public static pbr::MessageDescriptor Descriptor {
          // Index 2: third nested type in the descriptor's order.
          get { return global::Romsg.EditorBaseUIIncrement.Descriptor.NestedTypes[2]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemScaleFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemScaleFieldIncrement(kItemScaleFieldIncrement other) : this() {
          // Clones whichever of All or Inc is active and nothing when the case is None.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public kItemScaleFieldIncrement Clone() {
          return new kItemScaleFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2 All {
          // Null unless All is the active case.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.vector2) value_ : null; }
          set {
            // Switches the oneof to All, or to None when the value is null.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public global::Romsg.vector2Increment Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.vector2Increment) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Shared storage for the scale oneof. Its type matches valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Stays None until one of the setters or a parse assigns a value.
        /// </summary>
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void ClearValue() {
          // Afterwards neither case is written or counted by CalculateSize.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override bool Equals(object other) {
          return Equals(other as kItemScaleFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public bool Equals(kItemScaleFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // A message with All set never equals one with Inc set, because each getter returns null
          // on the side where its case is inactive.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override int GetHashCode() {
          // The case number is XORed in, so two instances with no value both hash to 1, or to 1
          // mixed with their unknown fields.
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one of tags 10 and 18 is written.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // The size counts one tag byte plus the length prefix and body.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(kItemScaleFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Same-case values merge. A different case coming from other replaces the current one.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.vector2();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.vector2Increment();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0")]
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
                // A repeated field 1 merges into the current All, and an earlier Inc is dropped.
                global::Romsg.vector2 subBuilder = new global::Romsg.vector2();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // A repeated field 2 merges into the current Inc, and an earlier All is dropped.
                global::Romsg.vector2Increment subBuilder = new global::Romsg.vector2Increment();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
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

  #endregion

}

#endregion Designer generated code
