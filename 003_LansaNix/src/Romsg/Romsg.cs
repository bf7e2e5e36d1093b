#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages

    /// <summary>
    /// 当前场景里面各种贴花信息包装类
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class EditorDecals : pb::IMessage<EditorDecals>
        , pb::IBufferMessage
    {
        /// <summary>
        /// One shared parser whose factory builds an empty EditorDecals; parsing fills that fresh
        /// instance through MergeFrom, so a single static parser serves every caller.
        /// </summary>
        private static readonly pb::MessageParser<EditorDecals> _parser = new pb::MessageParser<EditorDecals>(() => new EditorDecals());
        /// <summary>
        /// Collects fields read with tags this class does not handle; it stays null until one
        /// arrives, and whatever it holds is written back after the known fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<EditorDecals> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 11 is this message's position in the MGDBReflection file descriptor; if the
          // schema's messages are reordered, this index must move with them or reflection and JSON
          // output describe the wrong type.
          get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[11]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorDecals() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorDecals(EditorDecals other) : this() {
          iDecalId_ = other.iDecalId_;
          // A null sub-message stays null, so the copy also omits field 2 when serialized.
          kEditorData_ = other.kEditorData_ != null ? other.kEditorData_.Clone() : null;
          iGroupId_ = other.iGroupId_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorDecals Clone() {
          return new EditorDecals(this);
        }

        /// <summary>Field number for the "iDecalId" field.</summary>
        public const int IDecalIdFieldNumber = 1;
        private int iDecalId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IDecalId {
          get { return iDecalId_; }
          set {
            // Setting 0 makes the field indistinguishable from unset: InternalWriteTo skips it and
            // MergeFrom will not copy it onto another message.
            iDecalId_ = value;
          }
        }

        /// <summary>Field number for the "kEditorData" field.</summary>
        public const int KEditorDataFieldNumber = 2;
        private global::Romsg.EditorBaseUI kEditorData_;
        /// <summary>
        /// 可编辑基础数据对象
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.EditorBaseUI KEditorData {
          get { return kEditorData_; }
          set {
            // Accepts null, which clears the sub-message so field 2 is left out on write; the
            // assigned instance is stored as is, so the caller and this message share it.
            kEditorData_ = value;
          }
        }

        /// <summary>Field number for the "iGroupId" field.</summary>
        public const int IGroupIdFieldNumber = 3;
        private int iGroupId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IGroupId {
          get { return iGroupId_; }
          set {
            iGroupId_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // An argument of another type becomes null through the as-cast and so compares unequal.
          return Equals(other as EditorDecals);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(EditorDecals other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Equality is by value over every field, including the nested message's own Equals and
          // the unknown fields, so identical known fields with different unrecognised data still
          // compare unequal.
          if (IDecalId != other.IDecalId) return false;
          if (!object.Equals(KEditorData, other.KEditorData)) return false;
          if (IGroupId != other.IGroupId) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts at 1 and XORs in only non-default fields, matching Equals so equal messages
          // hash alike; e.g. IDecalId 5 and IGroupId 5 cancel (5 ^ 5 = 0), giving hash 1, the same
          // as an empty message.
          int hash = 1;
          if (IDecalId != 0) hash ^= IDecalId.GetHashCode();
          if (kEditorData_ != null) hash ^= KEditorData.GetHashCode();
          if (IGroupId != 0) hash ^= IGroupId.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces a JSON-style listing of the fields for debugging, which the DebuggerDisplay
          // attribute on the class relies on.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Routes through the IBufferMessage path, ending in InternalWriteTo below.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tag 8 is field 1 shifted left by 3 with wire type 0 (varint); a zero id writes nothing
          // at all.
          if (IDecalId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(IDecalId);
          }
          if (kEditorData_ != null) {
            // Tag 18 is field 2 with wire type 2 (length-delimited): WriteMessage prefixes the
            // nested message's byte length before its contents.
            output.WriteRawTag(18);
            output.WriteMessage(KEditorData);
          }
          if (IGroupId != 0) {
            // Tag 24 is field 3, varint.
            output.WriteRawTag(24);
            output.WriteInt32(IGroupId);
          }
          // Unknown fields go last, so data parsed but not understood is passed on unchanged.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must agree byte for byte with InternalWriteTo, because the length prefix of this
          // message when nested is taken from it. Each present field costs one tag byte plus its
          // value; e.g. IDecalId 300 needs a two-byte varint, so 3 bytes, while a negative
          // IGroupId such as -1 is sign-extended to ten bytes, so 11.
          int size = 0;
          if (IDecalId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IDecalId);
          }
          if (kEditorData_ != null) {
            // ComputeMessageSize counts the length prefix as well as the nested body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(KEditorData);
          }
          if (IGroupId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IGroupId);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(EditorDecals other) {
          // Merging null changes nothing.
          if (other == null) {
            return;
          }
          // Only non-zero values overwrite, so a merge can never reset a field to 0; assign the
          // property directly for that.
          if (other.IDecalId != 0) {
            IDecalId = other.IDecalId;
          }
          // The nested message is merged field by field rather than replaced, first creating an
          // empty one if this side has none, so it never becomes shared with other.
          if (other.kEditorData_ != null) {
            if (kEditorData_ == null) {
              KEditorData = new global::Romsg.EditorBaseUI();
            }
            KEditorData.MergeFrom(other.KEditorData);
          }
          if (other.IGroupId != 0) {
            IGroupId = other.IGroupId;
          }
          // Unknown fields from both sides are combined rather than one set replacing the other.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // ReadRawMessage drives InternalMergeFrom below; fields already set on this instance
          // survive unless the input carries them.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input or of the current length limit, which ends
          // the loop.
          while ((tag = input.ReadTag()) != 0) {
            // Wire type 4 marks the end of a group; returning hands control back to the reader of
            // the enclosing group.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // Any tag not matched below, including a known field number sent with a different
                // wire type (which yields a different tag value), is kept in the unknown-field
                // set.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // If field 1 occurs more than once, the last value read wins.
                IDecalId = input.ReadInt32();
                break;
              }
              case 18: {
                // Repeated occurrences of field 2 merge into the same instance instead of
                // replacing it.
                if (kEditorData_ == null) {
                  KEditorData = new global::Romsg.EditorBaseUI();
                }
                input.ReadMessage(KEditorData);
                break;
              }
              case 24: {
                IGroupId = input.ReadInt32();
                break;
              }
            }
          }
        }
    }

    /// <summary>
    /// 当前场景里面各种NPC信息包装类
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class EditorRole : pb::IMessage<EditorRole>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Same parser pattern as EditorDecals, producing empty EditorRole instances.
        /// </summary>
        private static readonly pb::MessageParser<EditorRole> _parser = new pb::MessageParser<EditorRole>(() => new EditorRole());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<EditorRole> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 12 places this message right after EditorDecals in the MGDBReflection descriptor
          // and must match its schema position.
          get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[12]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorRole() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorRole(EditorRole other) : this() {
          // Copies scalars directly and clones the equipment, editor sub-message, appearance map
          // and unknown fields, giving a copy that shares no mutable state with the source.
          iJobID_ = other.iJobID_;
          iSex_ = other.iSex_;
          kEquipInfo_ = other.kEquipInfo_ != null ? other.kEquipInfo_.Clone() : null;
          // The map is never null, so it is cloned unconditionally; the copy's entries can be
          // edited without touching the source's.
          kAppearances_ = other.kAppearances_.Clone();
          kEditorData_ = other.kEditorData_ != null ? other.kEditorData_.Clone() : null;
          iGuid_ = other.iGuid_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorRole Clone() {
          return new EditorRole(this);
        }

        /// <summary>Field number for the "iJobID" field.</summary>
        public const int IJobIDFieldNumber = 1;
        private int iJobID_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IJobID {
          get { return iJobID_; }
          set {
            iJobID_ = value;
          }
        }

        /// <summary>Field number for the "iSex" field.</summary>
        public const int ISexFieldNumber = 2;
        private int iSex_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ISex {
          get { return iSex_; }
          set {
            iSex_ = value;
          }
        }

        /// <summary>Field number for the "kEquipInfo" field.</summary>
        public const int KEquipInfoFieldNumber = 3;
        /// <summary>
        /// Optional equipment sub-message; null means field 3 is absent on the wire.
        /// </summary>
        private global::Romsg.DBEquipInfo kEquipInfo_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DBEquipInfo KEquipInfo {
          get { return kEquipInfo_; }
          set {
            kEquipInfo_ = value;
          }
        }

        /// <summary>Field number for the "kAppearances" field.</summary>
        public const int KAppearancesFieldNumber = 4;
        /// <summary>
        /// Each map entry travels as its own field-4 record (tag 34, length-delimited) containing
        /// the key under tag 8 and the value under tag 16, both varint int32.
        /// </summary>
        private static readonly pbc::MapField<int, int>.Codec _map_kAppearances_codec
            = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 34);
        /// <summary>
        /// Readonly and created eagerly, so KAppearances has no setter: callers add, remove or
        /// clear entries on the returned map, and it is never null.
        /// </summary>
        private readonly pbc::MapField<int, int> kAppearances_ = new pbc::MapField<int, int>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::MapField<int, int> KAppearances {
          get { return kAppearances_; }
        }

        /// <summary>Field number for the "kEditorData" field.</summary>
        public const int KEditorDataFieldNumber = 5;
        private global::Romsg.EditorBaseUI kEditorData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.EditorBaseUI KEditorData {
          get { return kEditorData_; }
          set {
            kEditorData_ = value;
          }
        }

        /// <summary>Field number for the "iGuid" field.</summary>
        public const int IGuidFieldNumber = 6;
        /// <summary>
        /// 64-bit id, written as an int64 varint under tag 48 (field 6, wire type 0).
        /// </summary>
        private long iGuid_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long IGuid {
          get { return iGuid_; }
          set {
            iGuid_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as EditorRole);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(EditorRole other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (IJobID != other.IJobID) return false;
          if (ISex != other.ISex) return false;
          // Both sub-messages compare by value through their own Equals, and a null one equals
          // only null.
          if (!object.Equals(KEquipInfo, other.KEquipInfo)) return false;
          // Map equality checks the same keys with the same values, regardless of insertion order.
          if (!KAppearances.Equals(other.KAppearances)) return false;
          if (!object.Equals(KEditorData, other.KEditorData)) return false;
          if (IGuid != other.IGuid) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (IJobID != 0) hash ^= IJobID.GetHashCode();
          if (ISex != 0) hash ^= ISex.GetHashCode();
          if (kEquipInfo_ != null) hash ^= KEquipInfo.GetHashCode();
          // The map is folded in even when empty, since it is never null.
          hash ^= KAppearances.GetHashCode();
          if (kEditorData_ != null) hash ^= KEditorData.GetHashCode();
          // The 0L comparison matches the long field's default.
          if (IGuid != 0L) hash ^= IGuid.GetHashCode();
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
          // Fields are written in field-number order: 1, 2, 3, map entries as 4, then 5 and 6.
          if (IJobID != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(IJobID);
          }
          if (ISex != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(ISex);
          }
          if (kEquipInfo_ != null) {
            // Tag 26 is field 3, length-delimited.
            output.WriteRawTag(26);
            output.WriteMessage(KEquipInfo);
          }
          // Writes one tag-34 record per entry; an empty map writes nothing.
          kAppearances_.WriteTo(ref output, _map_kAppearances_codec);
          if (kEditorData_ != null) {
            // Tag 42 is field 5, length-delimited.
            output.WriteRawTag(42);
            output.WriteMessage(KEditorData);
          }
          if (IGuid != 0L) {
            output.WriteRawTag(48);
            output.WriteInt64(IGuid);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Mirrors InternalWriteTo field by field; any change to one must be made in the other.
          int size = 0;
          if (IJobID != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IJobID);
          }
          if (ISex != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ISex);
          }
          if (kEquipInfo_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(KEquipInfo);
          }
          // Map size is summed per entry; e.g. a single entry {5: 7} has a 4-byte body (tag 8, 5,
          // tag 16, 7), plus one length byte and the tag-34 byte, 6 bytes in total.
          size += kAppearances_.CalculateSize(_map_kAppearances_codec);
          if (kEditorData_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(KEditorData);
          }
          if (IGuid != 0L) {
            // Negative ids cost the full ten-byte varint; large positive ids cost fewer.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(IGuid);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(EditorRole other) {
          if (other == null) {
            return;
          }
          // As in EditorDecals, zero scalars in other are treated as unset and leave this side's
          // values in place.
          if (other.IJobID != 0) {
            IJobID = other.IJobID;
          }
          if (other.ISex != 0) {
            ISex = other.ISex;
          }
          // Equipment is merged recursively, creating an empty instance first when this side has
          // none.
          if (other.kEquipInfo_ != null) {
            if (kEquipInfo_ == null) {
              KEquipInfo = new global::Romsg.DBEquipInfo();
            }
            KEquipInfo.MergeFrom(other.KEquipInfo);
          }
          // Entries from other are written into this map, replacing values for keys both share;
          // keys present only here remain.
          kAppearances_.MergeFrom(other.kAppearances_);
          if (other.kEditorData_ != null) {
            if (kEditorData_ == null) {
              KEditorData = new global::Romsg.EditorBaseUI();
            }
            KEditorData.MergeFrom(other.KEditorData);
          }
          if (other.IGuid != 0L) {
            IGuid = other.IGuid;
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
          // Same tag loop as EditorDecals: 0 ends the input, wire type 4 ends a group, and
          // unmatched tags go to the unknown-field set.
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                IJobID = input.ReadInt32();
                break;
              }
              case 16: {
                ISex = input.ReadInt32();
                break;
              }
              case 26: {
                // A second field-3 record merges into the equipment already read rather than
                // discarding it.
                if (kEquipInfo_ == null) {
                  KEquipInfo = new global::Romsg.DBEquipInfo();
                }
                input.ReadMessage(KEquipInfo);
                break;
              }
              case 34: {
                // Each tag-34 record carries one entry; if a key arrives twice, the later value is
                // kept.
                kAppearances_.AddEntriesFrom(ref input, _map_kAppearances_codec);
                break;
              }
              case 42: {
                // Field 5 merges into the existing editor sub-message when one is already present.
                if (kEditorData_ == null) {
                  KEditorData = new global::Romsg.EditorBaseUI();
                }
                input.ReadMessage(KEditorData);
                break;
              }
              case 48: {
                // Last occurrence of field 6 wins.
                IGuid = input.ReadInt64();
                break;
              }
            }
          }
        }
    }

    /// <summary>
    /// 当前场景里面各种PET信息包装类
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class EditorPet : pb::IMessage<EditorPet>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Same parser pattern, producing empty EditorPet instances.
        /// </summary>
        private static readonly pb::MessageParser<EditorPet> _parser = new pb::MessageParser<EditorPet>(() => new EditorPet());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<EditorPet> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 13 follows 174 and 175 for the two preceding message types; the three must keep
          // this order relative to the schema.
          get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[13]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorPet() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorPet(EditorPet other) : this() {
          // Copies the id by value and clones the editor sub-message and unknown fields, so the
          // copy owns its own nested state.
          iPetId_ = other.iPetId_;
          kEditorData_ = other.kEditorData_ != null ? other.kEditorData_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EditorPet Clone() {
          return new EditorPet(this);
        }

        /// <summary>Field number for the "iPetId" field.</summary>
        public const int IPetIdFieldNumber = 1;
        /// <summary>
        /// Pet id under field 1; 0 counts as unset and is neither written nor merged.
        /// </summary>
        private int iPetId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IPetId {
          get { return iPetId_; }
          set {
            iPetId_ = value;
          }
        }

        /// <summary>Field number for the "kEditorData" field.</summary>
        public const int KEditorDataFieldNumber = 2;
        private global::Romsg.EditorBaseUI kEditorData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.EditorBaseUI KEditorData {
          // Returns the stored instance itself, so edits through it change this message.
          get { return kEditorData_; }
          set {
            kEditorData_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as EditorPet);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(EditorPet other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Value equality over the id, the nested editor data and the unknown fields.
          if (IPetId != other.IPetId) return false;
          if (!object.Equals(KEditorData, other.KEditorData)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // XOR of non-default field hashes starting from 1, consistent with Equals.
          if (IPetId != 0) hash ^= IPetId.GetHashCode();
          if (kEditorData_ != null) hash ^= KEditorData.GetHashCode();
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
          // Same layout as EditorDecals fields 1 and 2: tag 8 for the id varint, tag 18 for the
          // length-prefixed editor data.
          if (IPetId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(IPetId);
          }
          if (kEditorData_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(KEditorData);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // One tag byte plus the value for each present field; e.g. IPetId 1 costs 2 bytes, and
          // an absent sub-message adds nothing.
          int size = 0;
          if (IPetId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IPetId);
          }
          if (kEditorData_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(KEditorData);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(EditorPet other) {
          if (other == null) {
            return;
          }
          // A zero IPetId in other leaves this side's id untouched.
          if (other.IPetId != 0) {
            IPetId = other.IPetId;
          }
          // The sub-message is merged into this side's instance rather than replaced, so its
          // fields that are unset in other survive.
          if (other.kEditorData_ != null) {
            if (kEditorData_ == null) {
              KEditorData = new global::Romsg.EditorBaseUI();
            }
            KEditorData.MergeFrom(other.KEditorData);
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
          // Reads until ReadTag returns 0; tag 8 sets the id, tag 18 merges editor data, a
          // group-end tag returns early, and all other tags are preserved as unknown fields.
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                IPetId = input.ReadInt32();
                break;
              }
              case 18: {
                if (kEditorData_ == null) {
                  KEditorData = new global::Romsg.EditorBaseUI();
                }
                input.ReadMessage(KEditorData);
                break;
              }
            }
          }
        }
    }

#endregion

}

#endregion Designer generated code
