/*
 * Defines a Protocol Buffers message on the Google.Protobuf runtime that carries eight optional
 * fields: five byte strings, one bool and two 64-bit integers, each with explicit presence.
 * Byte-string fields mark absence with a null backing field, while the bool and the two integers
 * share the bit mask _hasBits0, and every getter falls back to a per-field default when its field
 * is absent. InternalMergeFrom reads tags from the wire into the fields. InternalWriteTo writes
 * present fields in ascending field-number order, and CalculateSize must agree with it byte for
 * byte. Tags the parser does not recognize are kept in _unknownFields and written back out, so
 * they survive a read-then-write round trip.
 */
using System;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable CS8618, CS8625, CS8632
namespace Velrozo.Proto
{
    /// <summary>
    /// The debugger shows the JSON diagnostic text produced by ToString instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ChannelEntityInfo : pb::IMessage<ChannelEntityInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// Each parse through this shared parser starts from a new empty instance created by the
        /// factory lambda.
        /// </summary>
        private static readonly pb::MessageParser<ChannelEntityInfo> _parser = new pb::MessageParser<ChannelEntityInfo>(() => new ChannelEntityInfo());
        /// <summary>
        /// Holds fields read with unrecognized tags or wire types, and stays null until one
        /// appears. It is re-emitted on write, included in size, and compared in Equals.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence bits for the value-type fields: 1 for Lazyload, 2 for ChannelId, 4 for
        /// ChannelMode. Byte-string fields need no bit because null marks them absent. A further
        /// presence-tracked scalar would need the next free bit, 8.
        /// </summary>
        private int _hasBits0;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ChannelEntityInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Looks up this message by its position, 5, in the file descriptor's message list, so
            // the index has to follow the message order there.
            get { return CommonReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ChannelEntityInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ChannelEntityInfo(ChannelEntityInfo other) : this()
        {
            // Copying the mask carries over presence of the three value fields. ByteString is
            // immutable, so sharing the references still gives an independent copy.
            _hasBits0 = other._hasBits0;
            type_ = other.type_;
            info_ = other.info_;
            entityId_ = other.entityId_;
            lazyload_ = other.lazyload_;
            channelId_ = other.channelId_;
            channelMode_ = other.channelMode_;
            sessionId_ = other.sessionId_;
            reconnectInfo_ = other.reconnectInfo_;
            // Unknown fields are cloned so that later merges into the copy cannot change the
            // source's set.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ChannelEntityInfo Clone()
        {
            // Returns an independent copy through the copy constructor, including presence state
            // and unknown fields.
            return new ChannelEntityInfo(this);
        }

        public const int TypeFieldNumber = 1;
        private static readonly pb::ByteString TypeDefaultValue = pb::ByteString.Empty;
        private pb::ByteString type_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString Type
        {
            // An absent Type reads as empty bytes, so the getter alone cannot tell absent from
            // set-to-empty; HasType can.
            get { return type_ ?? TypeDefaultValue; }
            // Null is rejected with ArgumentNullException; ClearType is how the field becomes
            // absent again.
            set { type_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasType
        {
            // Presence is the backing field being non-null, so assigning ByteString.Empty still
            // counts as present and gets written.
            get { return type_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearType()
        {
            type_ = null;
        }

        public const int InfoFieldNumber = 2;
        private static readonly pb::ByteString InfoDefaultValue = pb::ByteString.Empty;
        private pb::ByteString info_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString Info
        {
            get { return info_ ?? InfoDefaultValue; }
            // Same null rule as Type: assign empty bytes for present-but-empty, call ClearInfo for
            // absent.
            set { info_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInfo
        {
            get { return info_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInfo()
        {
            info_ = null;
        }

        public const int EntityIdFieldNumber = 3;
        private static readonly pb::ByteString EntityIdDefaultValue = pb::ByteString.Empty;
        private pb::ByteString entityId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString EntityId
        {
            get { return entityId_ ?? EntityIdDefaultValue; }
            set { entityId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasEntityId
        {
            get { return entityId_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearEntityId()
        {
            entityId_ = null;
        }

        public const int LazyloadFieldNumber = 4;
        private static readonly bool LazyloadDefaultValue = false;
        private bool lazyload_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Lazyload
        {
            // Reads lazyload_ only while bit 1 is set, so a value left behind by ClearLazyload is
            // never returned.
            get { if ((_hasBits0 & 1) != 0) { return lazyload_; } else { return LazyloadDefaultValue; } }
            set
            {
                _hasBits0 |= 1;
                lazyload_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasLazyload
        {
            get { return (_hasBits0 & 1) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearLazyload()
        {
            // Only the presence bit is cleared; lazyload_ keeps its old value, which the getter
            // then hides.
            _hasBits0 &= ~1;
        }

        public const int ChannelIdFieldNumber = 5;
        /// <summary>
        /// An unset ChannelId reads as -1, not 0, so zero cannot be taken as meaning absent.
        /// </summary>
        private static readonly long ChannelIdDefaultValue = -1L;
        private long channelId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ChannelId
        {
            // With bit 2 clear this returns -1 whatever channelId_ holds; after setting 42 it
            // returns 42 until ClearChannelId.
            get { if ((_hasBits0 & 2) != 0) { return channelId_; } else { return ChannelIdDefaultValue; } }
            set
            {
                _hasBits0 |= 2;
                channelId_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasChannelId
        {
            get { return (_hasBits0 & 2) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearChannelId()
        {
            _hasBits0 &= ~2;
        }

        public const int ChannelModeFieldNumber = 6;
        /// <summary>
        /// ChannelMode likewise reads as -1 when unset.
        /// </summary>
        private static readonly long ChannelModeDefaultValue = -1L;
        private long channelMode_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ChannelMode
        {
            // Uses bit 4 of the shared mask; clearing it leaves bits 1 and 2 as they were.
            get { if ((_hasBits0 & 4) != 0) { return channelMode_; } else { return ChannelModeDefaultValue; } }
            set
            {
                _hasBits0 |= 4;
                channelMode_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasChannelMode
        {
            get { return (_hasBits0 & 4) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearChannelMode()
        {
            _hasBits0 &= ~4;
        }

        public const int SessionIdFieldNumber = 7;
        private static readonly pb::ByteString SessionIdDefaultValue = pb::ByteString.Empty;
        private pb::ByteString sessionId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString SessionId
        {
            get { return sessionId_ ?? SessionIdDefaultValue; }
            set { sessionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasSessionId
        {
            get { return sessionId_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearSessionId()
        {
            sessionId_ = null;
        }

        public const int ReconnectInfoFieldNumber = 8;
        private static readonly pb::ByteString ReconnectInfoDefaultValue = pb::ByteString.Empty;
        private pb::ByteString reconnectInfo_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString ReconnectInfo
        {
            get { return reconnectInfo_ ?? ReconnectInfoDefaultValue; }
            set { reconnectInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasReconnectInfo
        {
            get { return reconnectInfo_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearReconnectInfo()
        {
            reconnectInfo_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // Null or any object that is not a ChannelEntityInfo becomes null through the cast and
            // compares unequal.
            return Equals(other as ChannelEntityInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ChannelEntityInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Compares effective values through the getters, and ByteString compares contents. An
            // absent ChannelId therefore equals one set to -1, and an absent Type equals one set
            // to empty bytes.
            if (Type != other.Type) return false;
            if (Info != other.Info) return false;
            if (EntityId != other.EntityId) return false;
            if (Lazyload != other.Lazyload) return false;
            if (ChannelId != other.ChannelId) return false;
            if (ChannelMode != other.ChannelMode) return false;
            if (SessionId != other.SessionId) return false;
            if (ReconnectInfo != other.ReconnectInfo) return false;
            // Unknown fields must match too, so two messages with equal known fields but different
            // unrecognized data are unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts from 1 and XORs in the hash of each present field only, then the
            // unknown-field set if any.
            int hash = 1;
            if (HasType) hash ^= Type.GetHashCode();
            if (HasInfo) hash ^= Info.GetHashCode();
            if (HasEntityId) hash ^= EntityId.GetHashCode();
            if (HasLazyload) hash ^= Lazyload.GetHashCode();
            if (HasChannelId) hash ^= ChannelId.GetHashCode();
            if (HasChannelMode) hash ^= ChannelMode.GetHashCode();
            if (HasSessionId) hash ^= SessionId.GetHashCode();
            if (HasReconnectInfo) hash ^= ReconnectInfo.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces the JSON diagnostic form, which is also what the debugger display shows.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage calls back into InternalWriteTo below with a write context over the
            // stream.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each raw tag is the field number times 8 plus the wire type. Type is 1*8+2 = 10
            // (length-delimited), and Lazyload is 4*8+0 = 32 (varint).
            if (HasType)
            {
                output.WriteRawTag(10);
                output.WriteBytes(Type);
            }
            if (HasInfo)
            {
                output.WriteRawTag(18);
                output.WriteBytes(Info);
            }
            if (HasEntityId)
            {
                output.WriteRawTag(26);
                output.WriteBytes(EntityId);
            }
            if (HasLazyload)
            {
                output.WriteRawTag(32);
                output.WriteBool(Lazyload);
            }
            if (HasChannelId)
            {
                output.WriteRawTag(40);
                // Set ChannelId or ChannelMode values are written even when they equal the default
                // -1, because presence decides, not value.
                output.WriteInt64(ChannelId);
            }
            if (HasChannelMode)
            {
                output.WriteRawTag(48);
                output.WriteInt64(ChannelMode);
            }
            if (HasSessionId)
            {
                output.WriteRawTag(58);
                output.WriteBytes(SessionId);
            }
            if (HasReconnectInfo)
            {
                output.WriteRawTag(66);
                output.WriteBytes(ReconnectInfo);
            }
            // Unknown fields are appended after all known fields.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Mirrors InternalWriteTo. Every field number here is at most 15, so each tag fits in
            // one byte, hence the leading 1 in each term.
            int size = 0;
            if (HasType)
            {
                // ComputeBytesSize counts the length prefix plus the data. Three bytes of Type
                // cost 1 + 3, so 5 with the tag byte.
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Type);
            }
            if (HasInfo)
            {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Info);
            }
            if (HasEntityId)
            {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(EntityId);
            }
            if (HasLazyload)
            {
                // A bool is written as a single varint byte.
                size += 1 + 1;
            }
            if (HasChannelId)
            {
                // A negative int64 takes 10 varint bytes, so ChannelId set to -1 adds 1 + 10 = 11
                // bytes, while 300 adds 1 + 2 = 3.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(ChannelId);
            }
            if (HasChannelMode)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(ChannelMode);
            }
            if (HasSessionId)
            {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(SessionId);
            }
            if (HasReconnectInfo)
            {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(ReconnectInfo);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ChannelEntityInfo other)
        {
            // Merging null leaves this message unchanged.
            if (other == null)
            {
                return;
            }
            // Only fields present in other overwrite this message's values. Absent ones leave the
            // current values in place, so a merge never clears a field.
            if (other.HasType)
            {
                Type = other.Type;
            }
            if (other.HasInfo)
            {
                Info = other.Info;
            }
            if (other.HasEntityId)
            {
                EntityId = other.EntityId;
            }
            if (other.HasLazyload)
            {
                // Going through the setter also sets the presence bit here.
                Lazyload = other.Lazyload;
            }
            if (other.HasChannelId)
            {
                ChannelId = other.ChannelId;
            }
            if (other.HasChannelMode)
            {
                ChannelMode = other.ChannelMode;
            }
            if (other.HasSessionId)
            {
                SessionId = other.SessionId;
            }
            if (other.HasReconnectInfo)
            {
                ReconnectInfo = other.ReconnectInfo;
            }
            // Unknown fields from both messages are combined rather than replaced.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // ReadRawMessage drives InternalMergeFrom below. Fields found in the input overwrite
            // current values, and the rest stay as they were.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // A zero tag marks the end of the input.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 ends a group; returning hands control back when this message is read
                // as a group inside another.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Tags not listed are kept as unknown fields rather than dropped. This
                        // includes a known field number arriving with another wire type, for
                        // example ChannelId as 5*8+2 = 42.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        // If a field occurs more than once in the input, each read overwrites the
                        // last, so the final occurrence wins.
                        Type = input.ReadBytes();
                        break;
                    case 18:
                        Info = input.ReadBytes();
                        break;
                    case 26:
                        EntityId = input.ReadBytes();
                        break;
                    case 32:
                        Lazyload = input.ReadBool();
                        break;
                    case 40:
                        // Reading through the setter marks the field present, even when the value
                        // read is -1.
                        ChannelId = input.ReadInt64();
                        break;
                    case 48:
                        ChannelMode = input.ReadInt64();
                        break;
                    case 58:
                        SessionId = input.ReadBytes();
                        break;
                    case 66:
                        ReconnectInfo = input.ReadBytes();
                        break;
                }
            }
        }
    }
}
