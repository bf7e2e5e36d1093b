/*
 * Holds one change record for a mount entry and converts it to and from the protobuf wire format.
 * Five scalar fields keep presence in one bit field, so an unset field reads as 0 but is skipped
 * by writes, hashing and merges. EtChantInfo maps an int key to a nested message whose oneof
 * carries a full MountEtchant, a MountEtchantIncrement or a delete flag. Reads enter through
 * Parser or MergeFrom(CodedInputStream) and land in InternalMergeFrom, and writes go through
 * WriteTo to InternalWriteTo, whose byte count CalculateSize must match. Unrecognised tags are
 * kept and written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {
    /// <summary>
    /// 坐骑的增量数据
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class DBMountIncrement : pb::IMessage<DBMountIncrement>
        , pb::IBufferMessage
    {
        /// <summary>
        /// One parser instance is shared by all callers; its factory builds a fresh empty message
        /// for each parse, so parsed messages never share state.
        /// </summary>
        private static readonly pb::MessageParser<DBMountIncrement> _parser = new pb::MessageParser<DBMountIncrement>(() => new DBMountIncrement());
        /// <summary>
        /// Holds tags that match no case in InternalMergeFrom. It stays null until such a tag is
        /// read or merged in, which is why every use below checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence bits: 1 is MountId, 2 is OverdueTimeMs, 4 is Type, 8 is UniqueId and 16 is
        /// EtChantId. The map has no bit, because an absent map is simply empty. Copying and
        /// merging must keep these bits in step with the backing fields.
        /// </summary>
        private int _hasBits0;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DBMountIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Index 6 selects this message from the message list of the MGDBIncrementReflection
            // file descriptor, so it has to line up with that list's order.
            get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[6]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // The interface form returns the same static descriptor, so reflection through
            // IMessage and through the type agree.
            get { return Descriptor; }
        }

        /// <summary>
        /// A new instance starts with every presence bit clear, an empty map and no unknown fields,
        /// so it serializes to zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMountIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMountIncrement(DBMountIncrement other) : this() {
            // The presence bits are copied as a whole, so a field the source never set stays unset
            // in the copy even though its backing value is copied too.
            _hasBits0 = other._hasBits0;
            mountId_ = other.mountId_;
            overdueTimeMs_ = other.overdueTimeMs_;
            type_ = other.type_;
            uniqueId_ = other.uniqueId_;
            etChantId_ = other.etChantId_;
            // The map is cloned into a new MapField, so adding or removing entries on the copy
            // does not change the source's map.
            etChantInfo_ = other.etChantInfo_.Clone();
            // Cloning a null unknown-field set gives null, which keeps the rule that null means no
            // unknown fields.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMountIncrement Clone() {
            // Goes through the copy constructor, so presence bits, map entries and unknown fields
            // all carry over.
            return new DBMountIncrement(this);
        }

        /// <summary>
        /// Field 10 with varint wire type 0 gives the tag 10*8+0 = 80. InternalWriteTo writes this
        /// tag and InternalMergeFrom matches it.
        /// </summary>
        public const int MountIdFieldNumber = 10;
        /// <summary>
        /// This is the value the getter returns while bit 1 is clear.
        /// </summary>
        private readonly static long MountIdDefaultValue = 0L;

        private long mountId_;
        /// <summary>
        ///坐骑表 id
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MountId {
            // When the bit is clear the backing field is not read, so a value left in mountId_
            // after ClearMountId is hidden rather than erased.
            get { if ((_hasBits0 & 1) != 0) { return mountId_; } else { return MountIdDefaultValue; } }
            set {
                // Any assignment, 0 included, marks the field present, so MountId = 0 is still
                // written to the wire and counted in the hash.
                _hasBits0 |= 1;
                mountId_ = value;
            }
        }
        /// <summary>Gets whether the "mountId" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasMountId {
            // This is the only way to tell an unset MountId from one explicitly set to 0, since
            // both read as 0.
            get { return (_hasBits0 & 1) != 0; }
        }
        /// <summary>Clears the value of the "mountId" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearMountId() {
            // Only the bit is cleared; mountId_ keeps its old value, which the getter then
            // ignores.
            _hasBits0 &= ~1;
        }

        /// <summary>
        /// Field 20 gives the tag 20*8 = 160, which needs two varint bytes: 160 &amp; 127 = 32, OR
        /// 128 gives 160, and 160 &gt;&gt; 7 = 1. Hence WriteRawTag(160, 1).
        /// </summary>
        public const int OverdueTimeMsFieldNumber = 20;
        private readonly static long OverdueTimeMsDefaultValue = 0L;

        private long overdueTimeMs_;
        /// <summary>
        ///过期时间，为 0 标识永久
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long OverdueTimeMs {
            // This returns 0 both when the field is unset and when it is set to 0;
            // HasOverdueTimeMs separates the two cases.
            get { if ((_hasBits0 & 2) != 0) { return overdueTimeMs_; } else { return OverdueTimeMsDefaultValue; } }
            set {
                // Bit 2 is set on every assignment, so a later MergeFrom copies this value even
                // when it is 0.
                _hasBits0 |= 2;
                overdueTimeMs_ = value;
            }
        }
        /// <summary>Gets whether the "overdueTimeMs" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasOverdueTimeMs {
            get { return (_hasBits0 & 2) != 0; }
        }
        /// <summary>Clears the value of the "overdueTimeMs" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearOverdueTimeMs() {
            // Clearing only drops bit 2, so a merge source with this field cleared no longer
            // overwrites the target's value.
            _hasBits0 &= ~2;
        }

        /// <summary>
        /// Field 30 gives the tag 240, written as two bytes: 240 &amp; 127 = 112, OR 128 gives 240,
        /// and 240 &gt;&gt; 7 = 1.
        /// </summary>
        public const int TypeFieldNumber = 30;
        private readonly static int TypeDefaultValue = 0;

        /// <summary>
        /// This is held as a plain int, so any value is accepted; nothing in this class checks it
        /// against a fixed set.
        /// </summary>
        private int type_;
        /// <summary>
        ///类型 见 MountEvent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Type {
            get { if ((_hasBits0 & 4) != 0) { return type_; } else { return TypeDefaultValue; } }
            set {
                // Bit 4 marks Type present.
                _hasBits0 |= 4;
                type_ = value;
            }
        }
        /// <summary>Gets whether the "type" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasType {
            get { return (_hasBits0 & 4) != 0; }
        }
        /// <summary>Clears the value of the "type" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearType() {
            _hasBits0 &= ~4;
        }

        /// <summary>
        /// Field 40 gives the tag 320, written as bytes 192 and 2: 320 &amp; 127 = 64, OR 128 gives
        /// 192, and 320 &gt;&gt; 7 = 2.
        /// </summary>
        public const int UniqueIdFieldNumber = 40;
        private readonly static long UniqueIdDefaultValue = 0L;

        private long uniqueId_;
        /// <summary>
        ///唯一 id
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long UniqueId {
            get { if ((_hasBits0 & 8) != 0) { return uniqueId_; } else { return UniqueIdDefaultValue; } }
            set {
                // Bit 8 marks UniqueId present.
                _hasBits0 |= 8;
                uniqueId_ = value;
            }
        }
        /// <summary>Gets whether the "uniqueId" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasUniqueId {
            get { return (_hasBits0 & 8) != 0; }
        }
        /// <summary>Clears the value of the "uniqueId" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearUniqueId() {
            _hasBits0 &= ~8;
        }

        /// <summary>
        /// Field 50 gives the tag 400, written as bytes 144 and 3: 400 &amp; 127 = 16, OR 128 gives
        /// 144, and 400 &gt;&gt; 7 = 3.
        /// </summary>
        public const int EtChantIdFieldNumber = 50;
        private readonly static int EtChantIdDefaultValue = 0;

        private int etChantId_;
        /// <summary>
        ///强化附魔表 id
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int EtChantId {
            get { if ((_hasBits0 & 16) != 0) { return etChantId_; } else { return EtChantIdDefaultValue; } }
            set {
                // Bit 16 marks EtChantId present; it is the highest of the five bits in use.
                _hasBits0 |= 16;
                etChantId_ = value;
            }
        }
        /// <summary>Gets whether the "etChantId" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasEtChantId {
            get { return (_hasBits0 & 16) != 0; }
        }
        /// <summary>Clears the value of the "etChantId" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearEtChantId() {
            _hasBits0 &= ~16;
        }

        /// <summary>
        /// Field 60 with length-delimited wire type 2 gives the tag 60*8+2 = 482, which appears
        /// once per map entry on the wire.
        /// </summary>
        public const int EtChantInfoFieldNumber = 60;

        /// <summary>
        ///强化附魔增量
        /// </summary>
        private readonly static pbc::MapField<int, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement>.Codec _map_etChantInfo_codec
            = new pbc::MapField<int, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement.Parser), 482);
        /// <summary>
        /// The map is readonly and created empty, so it is never null; callers change entries
        /// through EtChantInfo instead of replacing it. The codec above encodes each entry as a
        /// small message: the key uses tag 8 (field 1, varint, default 0) and the value uses tag 18
        /// (field 2, length-delimited).
        /// </summary>
        private readonly pbc::MapField<int, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement> etChantInfo_ = new pbc::MapField<int, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement>();
        /// <summary>
        ///强化附魔增量
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::MapField<int, global::Romsg.DBMountIncrement.Types.etChantInfoFieldIncrement> EtChantInfo {
            // This returns the live map, not a copy, so any change made through it goes straight
            // into this message.
            get { return etChantInfo_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // A non-DBMountIncrement argument becomes null through "as", and the typed overload
            // then returns false.
            return Equals(other as DBMountIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DBMountIncrement other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // The comparison goes through the getters, so an unset field and one set to 0 compare
            // equal here.
            if (MountId != other.MountId) {
                return false;
            }
            if (OverdueTimeMs != other.OverdueTimeMs) {
                return false;
            }
            if (Type != other.Type) {
                return false;
            }
            if (UniqueId != other.UniqueId) {
                return false;
            }
            if (EtChantId != other.EtChantId) {
                return false;
            }
            // Map equality compares entries by key and value, without regard to insertion order.
            if (!EtChantInfo.Equals(other.EtChantInfo)) return false;
            // object.Equals handles both sides being null, which is the usual case when no unknown
            // tags were read.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // The hash starts at 1 and XORs in the hash of each present field; fields whose bit is
            // clear add nothing.
            int hash = 1;
            if (HasMountId) hash ^= MountId.GetHashCode();
            if (HasOverdueTimeMs) hash ^= OverdueTimeMs.GetHashCode();
            if (HasType) hash ^= Type.GetHashCode();
            if (HasUniqueId) hash ^= UniqueId.GetHashCode();
            if (HasEtChantId) hash ^= EtChantId.GetHashCode();
            // The map's hash is mixed in even when the map is empty.
            hash ^= EtChantInfo.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class
            // shows this text in the debugger.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // Passes the stream to the buffer-based writer, which ends up calling InternalWriteTo
            // below.
            output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Fields are written in ascending field number, each one only when its presence bit is
            // set.
            if (HasMountId) {
                // 80 is the one-byte tag for field 10 as a varint.
                output.WriteRawTag(80);
                output.WriteInt64(MountId);
            }
            if (HasOverdueTimeMs) {
                // These two bytes are the varint form of tag 160 (field 20).
                output.WriteRawTag(160, 1);
                output.WriteInt64(OverdueTimeMs);
            }
            if (HasType) {
                // These two bytes are the varint form of tag 240 (field 30).
                output.WriteRawTag(240, 1);
                output.WriteInt32(Type);
            }
            if (HasUniqueId) {
                // These two bytes are the varint form of tag 320 (field 40).
                output.WriteRawTag(192, 2);
                output.WriteInt64(UniqueId);
            }
            if (HasEtChantId) {
                // These two bytes are the varint form of tag 400 (field 50).
                output.WriteRawTag(144, 3);
                output.WriteInt32(EtChantId);
            }
            // Writes one tag-482 record per entry; an empty map writes nothing.
            etChantInfo_.WriteTo(ref output, _map_etChantInfo_codec);
            // Unknown fields go last, after every known field.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // This must count exactly the bytes InternalWriteTo emits. A field added to one method
            // but not the other gives a length prefix that does not match when this message is
            // nested.
            int size = 0;
            if (HasMountId) {
                // One byte for tag 80, plus the varint length of the value; a negative int64 takes
                // 10 bytes.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(MountId);
            }
            if (HasOverdueTimeMs) {
                // Two bytes, because tags 160, 240, 320 and 400 are each at least 128 and below
                // 16384, so each needs exactly two varint bytes.
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(OverdueTimeMs);
            }
            if (HasType) {
                // ComputeInt32Size sign-extends negative values, so a negative Type also costs 10
                // bytes.
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(Type);
            }
            if (HasUniqueId) {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(UniqueId);
            }
            if (HasEtChantId) {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(EtChantId);
            }
            // For each entry this adds the tag, the length prefix and the encoded key and value.
            size += etChantInfo_.CalculateSize(_map_etChantInfo_codec);
            if (_unknownFields != null) {
                // Unknown fields are measured as they will be written back out.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DBMountIncrement other) {
            // A null source is ignored instead of throwing.
            if (other == null) {
                return;
            }
            // Only fields present in other overwrite this message; absent fields keep their
            // current value and presence bit.
            if (other.HasMountId) {
                MountId = other.MountId;
            }
            if (other.HasOverdueTimeMs) {
                OverdueTimeMs = other.OverdueTimeMs;
            }
            if (other.HasType) {
                Type = other.Type;
            }
            if (other.HasUniqueId) {
                UniqueId = other.UniqueId;
            }
            if (other.HasEtChantId) {
                EtChantId = other.EtChantId;
            }
            // Entries from other are added, and a key already present here takes other's value
            // instead of merging into the existing nested message.
            etChantInfo_.MergeFrom(other.etChantInfo_);
            // This returns null when both sides have no unknown fields, so the null-means-none
            // rule holds after a merge.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Reads a whole message from the stream through InternalMergeFrom. Fields already set
            // here that the input does not contain are kept.
            input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of input, which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 marks the end of a group. Returning here hands control back to the
                // enclosing reader.
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                // Tags are matched as whole values, so a known field number that arrives with a
                // different wire type falls to the default case and is kept as unknown.
                switch (tag) {
                    default:
                        // The unknown field is skipped over and stored, so it is written back out
                        // by InternalWriteTo.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 80: {
                        // If a field appears more than once, the last value read wins, and each
                        // read sets the presence bit.
                        MountId = input.ReadInt64();
                        break;
                    }
                    case 160: {
                        OverdueTimeMs = input.ReadInt64();
                        break;
                    }
                    case 240: {
                        Type = input.ReadInt32();
                        break;
                    }
                    // 320 is field 40 as a varint; InternalWriteTo writes the same tag as the
                    // bytes 192 and 2.
                    case 320: {
                        UniqueId = input.ReadInt64();
                        break;
                    }
                    // 400 is field 50 as a varint, written as the bytes 144 and 3.
                    case 400: {
                        EtChantId = input.ReadInt32();
                        break;
                    }
                    case 482: {
                        // Each tag-482 record holds one key/value entry, so a map with n entries
                        // arrives as n separate records.
                        etChantInfo_.AddEntriesFrom(ref input, _map_etChantInfo_codec);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Container for nested types declared in the DBMountIncrement message type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types {
            /// <summary>
            /// Holds one map value as a oneof: at most one of a full MountEtchant (All), a
            /// MountEtchantIncrement (Inc) or a delete flag (Del), tracked by valueCase_. Setting
            /// one member replaces whatever the slot held before.
            /// </summary>
            [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
            public sealed class etChantInfoFieldIncrement : pb::IMessage<etChantInfoFieldIncrement>
                , pb::IBufferMessage
            {
                private static readonly pb::MessageParser<etChantInfoFieldIncrement> _parser = new pb::MessageParser<etChantInfoFieldIncrement>(() => new etChantInfoFieldIncrement());
                /// <summary>
                /// As in the outer message, this stays null until an unknown tag is read or merged
                /// in.
                /// </summary>
                private pb::UnknownFieldSet _unknownFields;
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pb::MessageParser<etChantInfoFieldIncrement> Parser { get { return _parser; } }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pbr::MessageDescriptor Descriptor {
                    // Looks up the first nested type declared inside DBMountIncrement's
                    // descriptor.
                    get { return global::Romsg.DBMountIncrement.Descriptor.NestedTypes[0]; }
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                pbr::MessageDescriptor pb::IMessage.Descriptor {
                    get { return Descriptor; }
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public etChantInfoFieldIncrement() {
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public etChantInfoFieldIncrement(etChantInfoFieldIncrement other) : this() {
                    // Only the active case is copied. All and Inc are cloned and Del is a plain
                    // bool; a None source leaves the copy empty.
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

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public etChantInfoFieldIncrement Clone() {
                    return new etChantInfoFieldIncrement(this);
                }

                /// <summary>
                /// Field 1 as a length-delimited message gives the tag 1*8+2 = 10.
                /// </summary>
                public const int AllFieldNumber = 1;
                /// <summary>
                ///冗余字段，全量数据
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public global::Romsg.MountEtchant All {
                    // Returns null unless the active case is All, even when value_ holds an Inc or
                    // a bool.
                    get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.MountEtchant) value_ : null; }
                    set {
                        value_ = value;
                        // Assigning null sets the oneof to None, which wipes whichever member was
                        // there before.
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                /// <summary>
                /// Field 2 as a length-delimited message gives the tag 2*8+2 = 18.
                /// </summary>
                public const int IncFieldNumber = 2;
                /// <summary>
                ///冗余字段，增量数据
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public global::Romsg.MountEtchantIncrement Inc {
                    // Returns null unless the active case is Inc.
                    get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.MountEtchantIncrement) value_ : null; }
                    set {
                        value_ = value;
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                /// <summary>
                /// Field 3 as a varint gives the tag 3*8 = 24.
                /// </summary>
                public const int DelFieldNumber = 3;
                /// <summary>
                ///冗余字段，是否删除
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Del {
                    // Reads false when another case, or None, is active.
                    get { return HasDel ? (bool) value_ : default(bool); }
                    set {
                        value_ = value;
                        // Even false makes Del the active case, so Del = false counts as present
                        // and is written as the bytes 24 and 0.
                        valueCase_ = ValueOneofCase.Del;
                    }
                }
                /// <summary>Gets whether the "del" field is set</summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool HasDel {
                    get { return valueCase_ == ValueOneofCase.Del; }
                }
                /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearDel() {
                    // If All or Inc is the active case, it is left untouched.
                    if (HasDel) {
                        ClearValue();
                    }
                }

                /// <summary>
                /// A single storage slot shared by all three members; its runtime type follows
                /// valueCase_.
                /// </summary>
                private object value_;
                /// <summary>Enum of possible cases for the "value" oneof.</summary>
                public enum ValueOneofCase {
                    /// <summary>
                    /// The case numbers match the members' field numbers, and None means no member
                    /// is set.
                    /// </summary>
                    None = 0,
                    All = 1,
                    Inc = 2,
                    Del = 3,
                }
                /// <summary>
                /// Starts as None, so a new instance serializes to zero bytes.
                /// </summary>
                private ValueOneofCase valueCase_ = ValueOneofCase.None;
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase {
                    get { return valueCase_; }
                }

                /// <summary>Clears the value of the oneof if it's currently set to "value"</summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearValue() {
                    // value_ is reset too, which drops the reference to the old nested message.
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other) {
                    return Equals(other as etChantInfoFieldIncrement);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(etChantInfoFieldIncrement other) {
                    if (ReferenceEquals(other, null)) {
                        return false;
                    }
                    if (ReferenceEquals(other, this)) {
                        return true;
                    }
                    // All and Inc read null unless they are active, so these checks compare only
                    // the active message.
                    if (!object.Equals(All, other.All)) {
                        return false;
                    }
                    if (!object.Equals(Inc, other.Inc)) {
                        return false;
                    }
                    if (Del != other.Del) return false;
                    // This check is needed to tell None from Del = false. In both, All and Inc are
                    // null and Del reads false; only the case differs.
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode() {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                    if (HasDel) hash ^= Del.GetHashCode();
                    // The case number is mixed in as well, so Del = false (case 3) hashes apart
                    // from an empty instance (case 0).
                    hash ^= (int) valueCase_;
                    if (_unknownFields != null) {
                        hash ^= _unknownFields.GetHashCode();
                    }
                    return hash;
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override string ToString() {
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
                    // At most one of these three blocks runs, because only one case can be active.
                    if (valueCase_ == ValueOneofCase.All) {
                        output.WriteRawTag(10);
                        // WriteMessage writes a length prefix followed by the nested message's
                        // bytes.
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc) {
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (HasDel) {
                        // Tag 24, then a single byte: 1 for true, 0 for false.
                        output.WriteRawTag(24);
                        output.WriteBool(Del);
                    }
                    if (_unknownFields != null) {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize() {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All) {
                        // One byte for tag 10; ComputeMessageSize already includes the nested
                        // message's length prefix.
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc) {
                        // One byte for tag 18, plus the prefixed size of the Inc message.
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                    }
                    if (HasDel) {
                        // One tag byte (24) plus one byte for the bool value.
                        size += 1 + 1;
                    }
                    if (_unknownFields != null) {
                        size += _unknownFields.CalculateSize();
                    }
                    return size;
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(etChantInfoFieldIncrement other) {
                    if (other == null) {
                        return;
                    }
                    // A None source only contributes its unknown fields.
                    switch (other.ValueCase) {
                        case ValueOneofCase.All:
                            // All reads null both when unset and when Inc or Del is active, so in
                            // either case a new MountEtchant replaces the other member before the
                            // merge.
                            if (All == null) {
                                All = new global::Romsg.MountEtchant();
                            }
                            // When All is already active, the source's fields merge into the
                            // existing message rather than replacing it.
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            // As with All, this switches the case to Inc before merging when
                            // another member was active.
                            if (Inc == null) {
                                Inc = new global::Romsg.MountEtchantIncrement();
                            }
                            Inc.MergeFrom(other.Inc);
                            break;
                        case ValueOneofCase.Del:
                            // Del overwrites, replacing an active All or Inc.
                            Del = other.Del;
                            break;
                    }
                    // Unknown fields are merged whatever the source's case.
                    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(pb::CodedInputStream input) {
                    input.ReadRawMessage(this);
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
                    uint tag;
                    // As in the outer reader, a zero tag ends the input and wire type 4 stops the
                    // read.
                    while ((tag = input.ReadTag()) != 0) {
                        if ((tag & 7) == 4) {
                            // Abort on any end group tag.
                            return;
                        }
                        switch (tag) {
                            default:
                                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10: {
                                // Builds a fresh message and, when All is already active, merges
                                // the current value into it first, so repeated tag-10 records
                                // combine; if Inc or Del was active, it is dropped.
                                global::Romsg.MountEtchant subBuilder = new global::Romsg.MountEtchant();
                                if (valueCase_ == ValueOneofCase.All) {
                                    subBuilder.MergeFrom(All);
                                }
                                input.ReadMessage(subBuilder);
                                // Assigning switches the case to All.
                                All = subBuilder;
                                break;
                            }
                            case 18: {
                                // Follows the same pattern as tag 10, but for the Inc member.
                                global::Romsg.MountEtchantIncrement subBuilder = new global::Romsg.MountEtchantIncrement();
                                if (valueCase_ == ValueOneofCase.Inc) {
                                    subBuilder.MergeFrom(Inc);
                                }
                                input.ReadMessage(subBuilder);
                                Inc = subBuilder;
                                break;
                            }
                            case 24: {
                                // A Del tag replaces any All or Inc read earlier from the same
                                // input.
                                Del = input.ReadBool();
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
