/*
 * Holds a protobuf message with five optional scalar fields, whose presence is tracked in a bit
 * mask, and two optional submessage fields, each wrapping a two-way oneof that carries either an
 * All value or an Inc value. Bytes come in through the static Parser or
 * MergeFrom(CodedInputStream), both of which reach InternalMergeFrom, and go out through WriteTo,
 * which reaches InternalWriteTo. CalculateSize must predict exactly the bytes InternalWriteTo
 * emits. MergeFrom(message) copies only the fields the source has set and merges submessages in
 * place instead of replacing them. Tags the parser does not recognize are kept in an unknown-field
 * set and written back after the known fields, so they survive a read-then-write round trip.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// Sealed message type; the debugger display shows the JSON diagnostic text from ToString
    /// instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DBMultiDungeonAwardInfoIncrement : pb::IMessage<DBMultiDungeonAwardInfoIncrement>, pb::IBufferMessage
    {
        /// <summary>
        /// One parser instance is shared by all callers; its factory builds a fresh empty message
        /// for each parse, so parsed messages never share state.
        /// </summary>
        private static readonly pb::MessageParser<DBMultiDungeonAwardInfoIncrement> _parser = new pb::MessageParser<DBMultiDungeonAwardInfoIncrement>(() => new DBMultiDungeonAwardInfoIncrement());
        /// <summary>
        /// Stays null until a tag outside the known set is read or merged in. Every method below
        /// checks for null before using it.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence mask for the scalar fields: 1 IsFirst, 2 FirstPassState, 4 FastRecord, 8
        /// TotalNumber, 16 UseNumber. The two submessage fields track presence by being non-null
        /// instead.
        /// </summary>
        private int _hasBits0;

        /// <summary>
        /// Static entry point for parsing: for example, Parser.ParseFrom(bytes) builds an empty
        /// message and fills it through InternalMergeFrom.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DBMultiDungeonAwardInfoIncrement> Parser { get { return _parser; } }

        /// <summary>
        /// Reflection metadata for this message. It is used by JsonFormatter and by generic code
        /// that walks fields by descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // The index 10 is this message's position in the file descriptor's message list. It
            // must match the order of the declarations in the .proto file.
            get { return MGDBIncrementReflection.Descriptor.MessageTypes[10]; }
        }

        /// <summary>
        /// Explicit interface implementation so IMessage callers get the same static descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMultiDungeonAwardInfoIncrement()
        {
        }

        /// <summary>
        /// Deep copy. The other message must not be null, because its fields are read without a
        /// check.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMultiDungeonAwardInfoIncrement(DBMultiDungeonAwardInfoIncrement other) : this()
        {
            // Copying the mask together with the raw backing values keeps a cleared field cleared
            // in the copy, even if a stale value still sits in its backing field.
            _hasBits0 = other._hasBits0;
            isFirst_ = other.isFirst_;
            firstPassState_ = other.firstPassState_;
            fastRecord_ = other.fastRecord_;
            totalNumber_ = other.totalNumber_;
            useNumber_ = other.useNumber_;
            // Submessages are cloned, not shared, so later changes to the copy never reach the
            // source. A null source field stays null.
            sacredBlessings_ = other.sacredBlessings_ != null ? other.sacredBlessings_.Clone() : null;
            honor_ = other.honor_ != null ? other.honor_.Clone() : null;
            // Unknown fields are cloned as well, so the copy writes the same extra bytes as the
            // source.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Returns an independent deep copy through the copy constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBMultiDungeonAwardInfoIncrement Clone()
        {
            return new DBMultiDungeonAwardInfoIncrement(this);
        }

        /// <summary>
        /// Wire field number. With varint wire type 0 it gives the tag 10 &lt;&lt; 3 = 80, which
        /// appears in the writer and in the parser switch.
        /// </summary>
        public const int IsFirstFieldNumber = 10;
        /// <summary>
        /// Value the getter returns while bit 1 of _hasBits0 is clear.
        /// </summary>
        private static readonly int IsFirstDefaultValue = 0;
        private int isFirst_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IsFirst
        {
            // The backing field is read only when its bit is set. After ClearIsFirst the getter
            // returns 0 even though isFirst_ still holds the old number.
            get { if ((_hasBits0 & 1) != 0) { return isFirst_; } else { return IsFirstDefaultValue; } }
            set
            {
                // Any assignment, including 0, marks the field present, so it will be written to
                // the wire and counted by HasIsFirst.
                _hasBits0 |= 1;
                isFirst_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasIsFirst
        {
            // True once IsFirst has been assigned or read from the wire, even if the value equals
            // the default.
            get { return (_hasBits0 & 1) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearIsFirst()
        {
            // Clears only the presence bit and leaves isFirst_ untouched; the getter hides the
            // stale value.
            _hasBits0 &= ~1;
        }

        /// <summary>
        /// Field 20 with varint wire type gives tag 160, which needs two varint bytes (160, 1) on
        /// the wire.
        /// </summary>
        public const int FirstPassStateFieldNumber = 20;
        /// <summary>
        /// Value the getter returns while bit 2 of _hasBits0 is clear.
        /// </summary>
        private static readonly MultiDungeonFirstPassState FirstPassStateDefaultValue = MultiDungeonFirstPassState.NotPass;
        private MultiDungeonFirstPassState firstPassState_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MultiDungeonFirstPassState FirstPassState
        {
            // Same presence rule as IsFirst, using bit 2.
            get { if ((_hasBits0 & 2) != 0) { return firstPassState_; } else { return FirstPassStateDefaultValue; } }
            set
            {
                // Marks the field present even when the value assigned equals the default.
                _hasBits0 |= 2;
                firstPassState_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasFirstPassState
        {
            // Reports whether bit 2 of _hasBits0 is set.
            get { return (_hasBits0 & 2) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearFirstPassState()
        {
            // Clears only bit 2; firstPassState_ keeps its old value but is no longer read or
            // written.
            _hasBits0 &= ~2;
        }

        /// <summary>
        /// Field 30 with varint wire type gives tag 240, written as the two bytes 240, 1.
        /// </summary>
        public const int FastRecordFieldNumber = 30;
        private static readonly long FastRecordDefaultValue = 0L;
        private long fastRecord_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long FastRecord
        {
            // Uses bit 4. The value is a 64-bit integer, so it is written and sized with the Int64
            // routines.
            get { if ((_hasBits0 & 4) != 0) { return fastRecord_; } else { return FastRecordDefaultValue; } }
            set
            {
                _hasBits0 |= 4;
                fastRecord_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasFastRecord
        {
            get { return (_hasBits0 & 4) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearFastRecord()
        {
            // Clears only bit 4; fastRecord_ keeps its old value.
            _hasBits0 &= ~4;
        }

        /// <summary>
        /// Field 40 gives tag 320: 320 &amp; 127 = 64, and 64 | 128 = 192, followed by 320 &gt;&gt;
        /// 7 = 2, which yields the bytes 192, 2.
        /// </summary>
        public const int TotalNumberFieldNumber = 40;
        private static readonly int TotalNumberDefaultValue = 0;
        private int totalNumber_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int TotalNumber
        {
            // Uses bit 8 of the presence mask.
            get { if ((_hasBits0 & 8) != 0) { return totalNumber_; } else { return TotalNumberDefaultValue; } }
            set
            {
                _hasBits0 |= 8;
                totalNumber_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasTotalNumber
        {
            get { return (_hasBits0 & 8) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearTotalNumber()
        {
            // Clears only bit 8.
            _hasBits0 &= ~8;
        }

        /// <summary>
        /// Field 50 gives tag 400, written as 144, 3 (400 - 384 = 16, 16 | 128 = 144, 400 &gt;&gt;
        /// 7 = 3).
        /// </summary>
        public const int UseNumberFieldNumber = 50;
        private static readonly int UseNumberDefaultValue = 0;
        private int useNumber_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int UseNumber
        {
            // Uses bit 16, the highest bit this message needs in the mask.
            get { if ((_hasBits0 & 16) != 0) { return useNumber_; } else { return UseNumberDefaultValue; } }
            set
            {
                _hasBits0 |= 16;
                useNumber_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasUseNumber
        {
            get { return (_hasBits0 & 16) != 0; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearUseNumber()
        {
            // Clears only bit 16.
            _hasBits0 &= ~16;
        }

        /// <summary>
        /// Field 60 with length-delimited wire type 2 gives tag 482, written as 226, 3.
        /// </summary>
        public const int SacredBlessingsFieldNumber = 60;
        /// <summary>
        /// A null reference here means the field is absent. It has no presence bit.
        /// </summary>
        private Types.sacredBlessingsFieldIncrement sacredBlessings_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Types.sacredBlessingsFieldIncrement SacredBlessings
        {
            // Returns the stored reference itself, so changes made through it change this message.
            get { return sacredBlessings_; }
            set
            {
                // Accepts null, which removes the field from output, size and hash.
                sacredBlessings_ = value;
            }
        }

        /// <summary>
        /// Field 70 with wire type 2 gives tag 562, written as 178, 4.
        /// </summary>
        public const int HonorFieldNumber = 70;
        /// <summary>
        /// Absent when null, like sacredBlessings_.
        /// </summary>
        private Types.honorFieldIncrement honor_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Types.honorFieldIncrement Honor
        {
            get { return honor_; }
            set
            {
                // Accepts null, which removes the field.
                honor_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // A null or differently typed argument becomes null through the as cast, and the typed
            // overload then returns false.
            return Equals(other as DBMultiDungeonAwardInfoIncrement);
        }

        /// <summary>
        /// Value equality across all fields and unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DBMultiDungeonAwardInfoIncrement other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Compares through the getters, so an unset field and one set explicitly to its
            // default compare equal.
            if (IsFirst != other.IsFirst) return false;
            if (FirstPassState != other.FirstPassState) return false;
            if (FastRecord != other.FastRecord) return false;
            if (TotalNumber != other.TotalNumber) return false;
            if (UseNumber != other.UseNumber) return false;
            // object.Equals handles null on either side and otherwise defers to the submessage's
            // own Equals.
            if (!object.Equals(SacredBlessings, other.SacredBlessings)) return false;
            if (!object.Equals(Honor, other.Honor)) return false;
            // Unknown fields take part in equality, so two messages that differ only in
            // unrecognized tags are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each present field, so field order does not
            // change the result.
            int hash = 1;
            // Only set scalars contribute; for example, an IsFirst of 0 that is set adds
            // 0.GetHashCode(), which is 0, and leaves the hash unchanged.
            if (HasIsFirst) hash ^= IsFirst.GetHashCode();
            if (HasFirstPassState) hash ^= FirstPassState.GetHashCode();
            if (HasFastRecord) hash ^= FastRecord.GetHashCode();
            if (HasTotalNumber) hash ^= TotalNumber.GetHashCode();
            if (HasUseNumber) hash ^= UseNumber.GetHashCode();
            // Checks the backing field for null before hashing through the property.
            if (sacredBlessings_ != null) hash ^= SacredBlessings.GetHashCode();
            if (honor_ != null) hash ^= Honor.GetHashCode();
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
            // Produces JSON text for diagnostics. It is not the binary wire format.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Hands the message to the output stream, which calls InternalWriteTo below with a
            // write context.
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes the present fields in ascending field-number order. Each field is written as its
        /// tag bytes followed by its value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Absent scalars are skipped entirely, so an empty message writes zero bytes.
            if (HasIsFirst)
            {
                // Tag 80 fits in one byte because it is below 128.
                output.WriteRawTag(80);
                output.WriteInt32(IsFirst);
            }
            if (HasFirstPassState)
            {
                // Two-byte varint for tag 160. The enum is written as its integer value.
                output.WriteRawTag(160, 1);
                output.WriteEnum((int)FirstPassState);
            }
            if (HasFastRecord)
            {
                // Two-byte varint for tag 240.
                output.WriteRawTag(240, 1);
                output.WriteInt64(FastRecord);
            }
            if (HasTotalNumber)
            {
                // Two-byte varint for tag 320.
                output.WriteRawTag(192, 2);
                output.WriteInt32(TotalNumber);
            }
            if (HasUseNumber)
            {
                // Two-byte varint for tag 400.
                output.WriteRawTag(144, 3);
                output.WriteInt32(UseNumber);
            }
            if (sacredBlessings_ != null)
            {
                // Tag 482. WriteMessage writes the submessage's length prefix followed by its
                // bytes.
                output.WriteRawTag(226, 3);
                output.WriteMessage(SacredBlessings);
            }
            if (honor_ != null)
            {
                // Tag 562, again written as a length-prefixed submessage.
                output.WriteRawTag(178, 4);
                output.WriteMessage(Honor);
            }
            // Unknown fields go last, after every known field.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Returns the exact byte count InternalWriteTo will produce. Any change to the writer must
        /// be matched here, or the length prefixes of enclosing messages will be wrong.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // An empty message sizes to 0.
            int size = 0;
            if (HasIsFirst)
            {
                // One tag byte plus the varint size. For example, IsFirst = 5 gives 1 + 1 = 2. A
                // negative int32 takes 10 varint bytes, so IsFirst = -1 gives 11.
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsFirst);
            }
            if (HasFirstPassState)
            {
                // Two tag bytes for tag 160, plus the size of the enum's integer value.
                size += 2 + pb::CodedOutputStream.ComputeEnumSize((int)FirstPassState);
            }
            if (HasFastRecord)
            {
                // Two tag bytes plus the Int64 varint size, which can reach 10 bytes.
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(FastRecord);
            }
            if (HasTotalNumber)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(TotalNumber);
            }
            if (HasUseNumber)
            {
                // For example, UseNumber = 300 gives 2 tag bytes + 2 varint bytes = 4.
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(UseNumber);
            }
            if (sacredBlessings_ != null)
            {
                // ComputeMessageSize already includes the length prefix, so only the two tag bytes
                // are added here.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(SacredBlessings);
            }
            if (honor_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(Honor);
            }
            // Unknown fields report their own size, tags included.
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Copies in the fields that other has set and leaves all other fields of this message
        /// unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DBMultiDungeonAwardInfoIncrement other)
        {
            // Merging from null does nothing and does not throw.
            if (other == null)
            {
                return;
            }
            // The presence check means an unset field in other never overwrites a value here, even
            // a default one.
            if (other.HasIsFirst)
            {
                // Assigning through the setter also sets this message's presence bit.
                IsFirst = other.IsFirst;
            }
            if (other.HasFirstPassState)
            {
                FirstPassState = other.FirstPassState;
            }
            if (other.HasFastRecord)
            {
                FastRecord = other.FastRecord;
            }
            if (other.HasTotalNumber)
            {
                TotalNumber = other.TotalNumber;
            }
            if (other.HasUseNumber)
            {
                UseNumber = other.UseNumber;
            }
            // Submessages are merged field by field instead of being replaced.
            if (other.sacredBlessings_ != null)
            {
                // A missing target is created empty first, so the merge that follows is
                // effectively a copy.
                if (sacredBlessings_ == null)
                {
                    SacredBlessings = new Types.sacredBlessingsFieldIncrement();
                }
                // Passes other's submessage by reference; that submessage's MergeFrom decides what
                // gets copied.
                SacredBlessings.MergeFrom(other.SacredBlessings);
            }
            if (other.honor_ != null)
            {
                if (honor_ == null)
                {
                    Honor = new Types.honorFieldIncrement();
                }
                Honor.MergeFrom(other.Honor);
            }
            // Combines both unknown-field sets and stores the result, which may be a new or
            // existing set.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Reads from the stream through InternalMergeFrom. Fields already set here are kept
            // unless the stream overwrites them.
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until the input ends (tag 0) or an end-group tag is reached. Each known tag
        /// is dispatched to its field, and every other tag goes to the unknown set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the current input or length limit, which ends the
            // loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here lets an enclosing group
                // parse resume from this point.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // An unrecognized tag, or a known field number arriving with an unexpected
                        // wire type, is kept in the unknown set instead of being dropped.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // Scalar cases assign through the setters, so a field repeated in the stream
                    // keeps its last value and gets its presence bit set.
                    case 80:
                        {
                            IsFirst = input.ReadInt32();
                            break;
                        }
                    // ReadEnum returns an int, and the cast keeps numbers that the enum does not
                    // name.
                    case 160:
                        {
                            FirstPassState = (MultiDungeonFirstPassState)input.ReadEnum();
                            break;
                        }
                    case 240:
                        {
                            FastRecord = input.ReadInt64();
                            break;
                        }
                    // Tag 320 is field 40.
                    case 320:
                        {
                            TotalNumber = input.ReadInt32();
                            break;
                        }
                    // Tag 400 is field 50.
                    case 400:
                        {
                            UseNumber = input.ReadInt32();
                            break;
                        }
                    // Tag 482 is field 60 as a length-delimited submessage.
                    case 482:
                        {
                            // The submessage is created only when absent, so repeated occurrences
                            // in the stream merge into one object.
                            if (sacredBlessings_ == null)
                            {
                                SacredBlessings = new Types.sacredBlessingsFieldIncrement();
                            }
                            input.ReadMessage(SacredBlessings);
                            break;
                        }
                    // Tag 562 is field 70, handled the same way as field 60.
                    case 562:
                        {
                            if (honor_ == null)
                            {
                                Honor = new Types.honorFieldIncrement();
                            }
                            input.ReadMessage(Honor);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Holds the two wrapper messages used by fields 60 and 70.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types
        {
            /// <summary>
            /// Wrapper for field 60. It holds at most one of two payloads, tracked by valueCase_.
            /// </summary>
            [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class sacredBlessingsFieldIncrement : pb::IMessage<sacredBlessingsFieldIncrement>, pb::IBufferMessage
            {
                /// <summary>
                /// Shared parser for this wrapper type; each parse starts from a new empty
                /// instance.
                /// </summary>
                private static readonly pb::MessageParser<sacredBlessingsFieldIncrement> _parser = new pb::MessageParser<sacredBlessingsFieldIncrement>(() => new sacredBlessingsFieldIncrement());
                private pb::UnknownFieldSet _unknownFields;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pb::MessageParser<sacredBlessingsFieldIncrement> Parser { get { return _parser; } }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pbr::MessageDescriptor Descriptor
                {
                    // Index 0 must match the first message type nested inside the parent in the
                    // .proto file.
                    get { return DBMultiDungeonAwardInfoIncrement.Descriptor.NestedTypes[0]; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                pbr::MessageDescriptor pb::IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public sacredBlessingsFieldIncrement()
                {
                }

                /// <summary>
                /// Deep copy. Only the active case is cloned, and the clone reaches the same case
                /// through its setter.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public sacredBlessingsFieldIncrement(sacredBlessingsFieldIncrement other) : this()
                {
                    // Case None copies nothing, so the new wrapper also starts at None.
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            // This line can rely on All being non-null, because the setter never
                            // leaves the case at All with a null value.
                            All = other.All.Clone();
                            break;
                        case ValueOneofCase.Inc:
                            Inc = other.Inc.Clone();
                            break;
                    }

                    // Unknown fields are cloned the same way as in the outer message.
                    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public sacredBlessingsFieldIncrement Clone()
                {
                    return new sacredBlessingsFieldIncrement(this);
                }

                /// <summary>
                /// Tag for this field is 1 &lt;&lt; 3 | 2 = 10.
                /// </summary>
                public const int AllFieldNumber = 1;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public DBMultiDungeonSacredBlessings All
                {
                    // Returns null whenever another case is active, so reading All never throws
                    // because of the case.
                    get { return valueCase_ == ValueOneofCase.All ? (DBMultiDungeonSacredBlessings)value_ : null; }
                    set
                    {
                        // value_ is shared between the two cases, so setting All replaces any Inc
                        // payload that was there.
                        value_ = value;
                        // Assigning null clears the oneof to None instead of leaving the All case
                        // with no value.
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                /// <summary>
                /// Tag for this field is 2 &lt;&lt; 3 | 2 = 18.
                /// </summary>
                public const int IncFieldNumber = 2;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public DBMultiDungeonSacredBlessingsIncrement Inc
                {
                    // Returns null unless the case is Inc.
                    get { return valueCase_ == ValueOneofCase.Inc ? (DBMultiDungeonSacredBlessingsIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        // As with All, assigning null resets the case to None.
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                /// <summary>
                /// Shared storage for whichever case is active; its runtime type matches
                /// valueCase_.
                /// </summary>
                private object value_;

                /// <summary>
                /// Numeric values match the field numbers of the two members, with 0 meaning
                /// neither is set.
                /// </summary>
                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                }

                /// <summary>
                /// Starts at None, so a new wrapper carries no payload.
                /// </summary>
                private ValueOneofCase valueCase_ = ValueOneofCase.None;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    // Resets both the case and the storage, so no old payload stays referenced.
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    // The as cast turns a foreign type into null, which the typed overload
                    // rejects.
                    return Equals(other as sacredBlessingsFieldIncrement);
                }

                /// <summary>
                /// Two wrappers are equal when they have the same active case, equal payloads and
                /// equal unknown fields.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(sacredBlessingsFieldIncrement other)
                {
                    if (ReferenceEquals(other, null))
                    {
                        return false;
                    }
                    if (ReferenceEquals(other, this))
                    {
                        return true;
                    }
                    // The getters return null for inactive cases, so only the active payloads are
                    // compared.
                    if (!object.Equals(All, other.All)) return false;
                    if (!object.Equals(Inc, other.Inc)) return false;
                    // Separates two wrappers that both return null for All and Inc but are in
                    // different states.
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                /// <summary>
                /// Hash of the active payload XORed with the case number. Unknown fields are mixed
                /// in when present.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                    // Mixing in the case number keeps an empty All distinct from an empty Inc,
                    // since 1 differs from 2.
                    hash ^= (int)valueCase_;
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
                    return pb::JsonFormatter.ToDiagnosticString(this);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(pb::CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                /// <summary>
                /// Writes at most one payload, because only one case can be active.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
                {
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        // Tag 10 followed by the length-prefixed All payload.
                        output.WriteRawTag(10);
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        // Tag 18 followed by the length-prefixed Inc payload.
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                /// <summary>
                /// Must stay byte-exact with InternalWriteTo: one tag byte plus the prefixed
                /// message size for the active case.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        // Tags 10 and 18 are both below 128, so each takes one byte.
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                    }
                    if (_unknownFields != null)
                    {
                        size += _unknownFields.CalculateSize();
                    }
                    return size;
                }

                /// <summary>
                /// Merging switches this wrapper to other's case. A None source changes only the
                /// unknown fields.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(sacredBlessingsFieldIncrement other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    // When the cases differ, the getter below returns null, a new payload is
                    // created, and setting it replaces the old payload of the other case.
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            // Also true when the current case is Inc, in which case the Inc
                            // payload is dropped.
                            if (All == null)
                            {
                                All = new DBMultiDungeonSacredBlessings();
                            }
                            // When both sides are All, their payloads are merged field by field.
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            // Mirrors the All branch: an All payload is replaced, while an
                            // existing Inc payload is merged into.
                            if (Inc == null)
                            {
                                Inc = new DBMultiDungeonSacredBlessingsIncrement();
                            }
                            Inc.MergeFrom(other.Inc);
                            break;
                    }

                    // Unknown fields are always combined, whatever the case.
                    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(pb::CodedInputStream input)
                {
                    // Parses through InternalMergeFrom below.
                    input.ReadRawMessage(this);
                }

                /// <summary>
                /// Same loop structure as the outer parser, with tags 10 and 18 for the two oneof
                /// members.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                // Tags other than 10 and 18, including other wire types, are
                                // preserved as unknown fields.
                                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                {
                                    // A fresh payload is built so that the stream's data merges
                                    // into a copy of the current All rather than into the stored
                                    // object.
                                    DBMultiDungeonSacredBlessings subBuilder = new DBMultiDungeonSacredBlessings();
                                    // Previous All data is carried over only when All is already
                                    // active; an active Inc is discarded.
                                    if (valueCase_ == ValueOneofCase.All)
                                    {
                                        subBuilder.MergeFrom(All);
                                    }
                                    input.ReadMessage(subBuilder);
                                    // Assigning through the setter switches the case to All, and
                                    // the case stays All because subBuilder is non-null.
                                    All = subBuilder;
                                    break;
                                }
                            // Tag 18 follows the same steps for the Inc payload.
                            case 18:
                                {
                                    DBMultiDungeonSacredBlessingsIncrement subBuilder = new DBMultiDungeonSacredBlessingsIncrement();
                                    // Carries over the previous Inc data only when Inc is already
                                    // active.
                                    if (valueCase_ == ValueOneofCase.Inc)
                                    {
                                        subBuilder.MergeFrom(Inc);
                                    }
                                    input.ReadMessage(subBuilder);
                                    // The setter moves the case to Inc, so an All payload read
                                    // earlier from the stream is replaced.
                                    Inc = subBuilder;
                                    break;
                                }
                        }
                    }
                }
            }

            /// <summary>
            /// Wrapper for field 70. It has the same oneof layout as the field 60 wrapper, with
            /// honor payload types.
            /// </summary>
            [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class honorFieldIncrement : pb::IMessage<honorFieldIncrement>, pb::IBufferMessage
            {
                private static readonly pb::MessageParser<honorFieldIncrement> _parser = new pb::MessageParser<honorFieldIncrement>(() => new honorFieldIncrement());
                private pb::UnknownFieldSet _unknownFields;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pb::MessageParser<honorFieldIncrement> Parser { get { return _parser; } }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static pbr::MessageDescriptor Descriptor
                {
                    // Index 1 must match the second message type nested inside the parent.
                    get { return DBMultiDungeonAwardInfoIncrement.Descriptor.NestedTypes[1]; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                pbr::MessageDescriptor pb::IMessage.Descriptor
                {
                    get { return Descriptor; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public honorFieldIncrement()
                {
                }

                /// <summary>
                /// Deep copy of the active case only; the other must not be null.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public honorFieldIncrement(honorFieldIncrement other) : this()
                {
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            // Safe to call Clone here because the case All always has a non-null
                            // value.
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
                public honorFieldIncrement Clone()
                {
                    return new honorFieldIncrement(this);
                }

                public const int AllFieldNumber = 1;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public DBMultiDungeonHonor All
                {
                    // Returns null unless the active case is All.
                    get { return valueCase_ == ValueOneofCase.All ? (DBMultiDungeonHonor)value_ : null; }
                    set
                    {
                        // Shares storage with Inc, so setting one overwrites the other.
                        value_ = value;
                        // A null assignment resets the case to None.
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                    }
                }

                public const int IncFieldNumber = 2;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public DBMultiDungeonHonorIncrement Inc
                {
                    get { return valueCase_ == ValueOneofCase.Inc ? (DBMultiDungeonHonorIncrement)value_ : null; }
                    set
                    {
                        value_ = value;
                        // A null assignment resets the case to None, as in the All setter.
                        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                    }
                }

                private object value_;

                /// <summary>
                /// 1 and 2 match the member field numbers; 0 means no member is set.
                /// </summary>
                public enum ValueOneofCase
                {
                    None = 0,
                    All = 1,
                    Inc = 2,
                }

                private ValueOneofCase valueCase_ = ValueOneofCase.None;

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public ValueOneofCase ValueCase
                {
                    get { return valueCase_; }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void ClearValue()
                {
                    // Clears the case and releases the held payload.
                    valueCase_ = ValueOneofCase.None;
                    value_ = null;
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other)
                {
                    return Equals(other as honorFieldIncrement);
                }

                /// <summary>
                /// Equal only with the same case, equal active payloads and equal unknown fields.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(honorFieldIncrement other)
                {
                    if (ReferenceEquals(other, null))
                    {
                        return false;
                    }
                    if (ReferenceEquals(other, this))
                    {
                        return true;
                    }
                    if (!object.Equals(All, other.All)) return false;
                    if (!object.Equals(Inc, other.Inc)) return false;
                    // Needed for the case where both payload getters return null.
                    if (ValueCase != other.ValueCase) return false;
                    return Equals(_unknownFields, other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode()
                {
                    int hash = 1;
                    // XORs in the active payload's hash; the case number is added next.
                    if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                    if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                    hash ^= (int)valueCase_;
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
                    return pb::JsonFormatter.ToDiagnosticString(this);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(pb::CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                /// <summary>
                /// At most one payload is written, followed by any unknown fields.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
                {
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        // Tag 10, then the length-prefixed DBMultiDungeonHonor payload.
                        output.WriteRawTag(10);
                        output.WriteMessage(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        output.WriteRawTag(18);
                        output.WriteMessage(Inc);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize()
                {
                    int size = 0;
                    // One tag byte per active case plus the size of the prefixed message, matching
                    // the writer.
                    if (valueCase_ == ValueOneofCase.All)
                    {
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                    }
                    if (valueCase_ == ValueOneofCase.Inc)
                    {
                        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                    }
                    if (_unknownFields != null)
                    {
                        size += _unknownFields.CalculateSize();
                    }
                    return size;
                }

                /// <summary>
                /// Follows the same case-switching merge rules as the field 60 wrapper.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(honorFieldIncrement other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    // A different source case replaces the current payload, and the same case
                    // merges into it.
                    switch (other.ValueCase)
                    {
                        case ValueOneofCase.All:
                            // Null when the current case is not All, which triggers the
                            // replacement.
                            if (All == null)
                            {
                                All = new DBMultiDungeonHonor();
                            }
                            All.MergeFrom(other.All);
                            break;
                        case ValueOneofCase.Inc:
                            // Null when the current case is not Inc, so an All payload is
                            // replaced.
                            if (Inc == null)
                            {
                                Inc = new DBMultiDungeonHonorIncrement();
                            }
                            Inc.MergeFrom(other.Inc);
                            break;
                    }

                    // Unknown fields from other are appended regardless of the case.
                    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(pb::CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                /// <summary>
                /// Parses tags 10 and 18 into the oneof. Everything else goes to the unknown set,
                /// and an end-group tag stops the loop.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                {
                                    // Builds a new payload, seeded with the current one only when
                                    // All is already active.
                                    DBMultiDungeonHonor subBuilder = new DBMultiDungeonHonor();
                                    if (valueCase_ == ValueOneofCase.All)
                                    {
                                        subBuilder.MergeFrom(All);
                                    }
                                    input.ReadMessage(subBuilder);
                                    // Switches the case to All, replacing any Inc payload.
                                    All = subBuilder;
                                    break;
                                }
                            // Tag 18 builds the Inc payload the same way and switches the case to
                            // Inc.
                            case 18:
                                {
                                    DBMultiDungeonHonorIncrement subBuilder = new DBMultiDungeonHonorIncrement();
                                    if (valueCase_ == ValueOneofCase.Inc)
                                    {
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
    }
}
