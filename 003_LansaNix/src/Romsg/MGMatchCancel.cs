/*
 * Defines three message types for cancelling a match (a request, a response and a notification)
 * that are serialized with the Google.Protobuf runtime. Each class follows the same path: WriteTo
 * hands the message to the output stream, which calls back into InternalWriteTo to emit each
 * non-default field as a tag followed by its value. MergeFrom(CodedInputStream) likewise calls
 * back into InternalMergeFrom, which reads tags until the input ends. CalculateSize must count
 * exactly the bytes InternalWriteTo emits, so the two have to change together. Fields at their
 * default (zero, false or null) are never written, never merged over an existing value and never
 * mixed into the hash, while unrecognized input fields are kept in _unknownFields and written back
 * out.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// Request message with two int fields, one long field and two nested MatchData messages. The
    /// nested messages are the only reference-typed fields, so they are the only ones that Clone,
    /// Equals and both MergeFrom paths treat as sub-messages rather than plain values.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CancelMatchReq : pb::IMessage<CancelMatchReq>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory builds an empty CancelMatchReq for parsed bytes to be merged
        /// into, so any field absent from the input keeps its default.
        /// </summary>
        private static readonly pb::MessageParser<CancelMatchReq> _parser = new pb::MessageParser<CancelMatchReq>(() => new CancelMatchReq());
        /// <summary>
        /// Stays null until InternalMergeFrom meets a tag it has no case for, or until MergeFrom
        /// copies unknown fields in from another message. The null checks in GetHashCode,
        /// InternalWriteTo and CalculateSize mean a message without unknown fields adds nothing for
        /// them.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CancelMatchReq> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Takes this type's descriptor from position 8 of
            // MGMatchReflection.Descriptor.MessageTypes. ToString's JSON output reads field names
            // through this descriptor, so the index has to point at the matching message type.
            get { return MGMatchReflection.Descriptor.MessageTypes[8]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchReq()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchReq(CancelMatchReq other) : this()
        {
            // Scalars are copied by value, while nested messages go through their own Clone
            // instead of sharing the source's reference. The null-conditional operator keeps an
            // absent nested message absent in the copy, and unknown fields are cloned as well.
            matchEntryId_ = other.matchEntryId_;
            operateId_ = other.operateId_;
            matchData_ = other.matchData_?.Clone();
            nextMatchEntry_ = other.nextMatchEntry_;
            nextMatchData_ = other.nextMatchData_?.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchReq Clone()
        {
            return new CancelMatchReq(this);
        }

        public const int MatchEntryIdFieldNumber = 1;
        private int matchEntryId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int MatchEntryId
        {
            get { return matchEntryId_; }
            set { matchEntryId_ = value; }
        }

        public const int OperateIdFieldNumber = 2;
        private long operateId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long OperateId
        {
            get { return operateId_; }
            set { operateId_ = value; }
        }

        public const int MatchDataFieldNumber = 3;
        private global::Romsg.MatchData matchData_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.MatchData MatchData
        {
            get { return matchData_; }
            set { matchData_ = value; }
        }

        public const int NextMatchEntryFieldNumber = 4;
        private int nextMatchEntry_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int NextMatchEntry
        {
            get { return nextMatchEntry_; }
            set { nextMatchEntry_ = value; }
        }

        public const int NextMatchDataFieldNumber = 5;
        private global::Romsg.MatchData nextMatchData_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.MatchData NextMatchData
        {
            get { return nextMatchData_; }
            set { nextMatchData_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as CancelMatchReq);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CancelMatchReq other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compares fields in declaration order and stops at the first difference.
            // object.Equals handles a null on either side for the nested messages and otherwise
            // defers to MatchData.Equals. Unknown fields are compared last, so two messages with
            // identical known fields but different unknown fields are unequal.
            if (MatchEntryId != other.MatchEntryId) return false;
            if (OperateId != other.OperateId) return false;
            if (!object.Equals(MatchData, other.MatchData)) return false;
            if (NextMatchEntry != other.NextMatchEntry) return false;
            if (!object.Equals(NextMatchData, other.NextMatchData)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // XORs the hashes of non-default fields into a seed of 1. A field at its default
            // contributes nothing, which matches Equals treating two zero fields as equal. Because
            // XOR ignores order, MatchEntryId=7 with NextMatchEntry=3 and the reverse both give
            // 1^7^3 = 5, and only Equals tells those two messages apart.
            int hash = 1;
            if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
            if (OperateId != 0L) hash ^= OperateId.GetHashCode();
            if (matchData_ != null) hash ^= MatchData.GetHashCode();
            if (NextMatchEntry != 0) hash ^= NextMatchEntry.GetHashCode();
            if (nextMatchData_ != null) hash ^= NextMatchData.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Renders the message as JSON through the descriptor; used by the DebuggerDisplay
            // attribute on the class.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Hands the message to the stream, which calls back into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Tag 8 is field 1 shifted left three bits with wire type 0 (varint). A zero value is
            // skipped entirely, and a reader that does not see the field leaves it at 0.
            if (MatchEntryId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(MatchEntryId);
            }
            if (OperateId != 0L)
            {
                // Tag 16 is field 2 with wire type 0, so the long value is written as a varint.
                output.WriteRawTag(16);
                output.WriteInt64(OperateId);
            }
            if (matchData_ != null)
            {
                // Tag 26 is field 3 with wire type 2 (length-delimited). WriteMessage writes the
                // nested message's size and then its bytes. Presence is decided by null rather
                // than by content, so an empty but non-null MatchData is still sent as a tag
                // followed by length 0.
                output.WriteRawTag(26);
                output.WriteMessage(MatchData);
            }
            if (NextMatchEntry != 0)
            {
                // Tag 32 is field 4 with wire type 0.
                output.WriteRawTag(32);
                output.WriteInt32(NextMatchEntry);
            }
            if (nextMatchData_ != null)
            {
                // Tag 42 is field 5 with wire type 2, handled the same way as MatchData.
                output.WriteRawTag(42);
                output.WriteMessage(NextMatchData);
            }
            // Unknown fields go after all known fields, which are written in ascending
            // field-number order.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Mirrors InternalWriteTo branch by branch. Each "1 +" is the one-byte tag, which is
            // enough because every tag here is below 128. For example, MatchEntryId=300 needs 1 +
            // 2 = 3 bytes, OperateId=1 needs 1 + 1 = 2, and a negative MatchEntryId is
            // sign-extended to a 10-byte varint, giving 11. ComputeMessageSize already includes
            // the nested message's length prefix.
            int size = 0;
            if (MatchEntryId != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
            }
            if (OperateId != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(OperateId);
            }
            if (matchData_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(MatchData);
            }
            if (NextMatchEntry != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(NextMatchEntry);
            }
            if (nextMatchData_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(NextMatchData);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CancelMatchReq other)
        {
            // Merging from null leaves this message unchanged.
            if (other == null)
            {
                return;
            }
            // Only non-zero values overwrite. Merging from a message whose MatchEntryId is 0
            // therefore cannot reset this one to 0; to clear a field, set the property directly.
            if (other.MatchEntryId != 0)
            {
                MatchEntryId = other.MatchEntryId;
            }
            if (other.OperateId != 0L)
            {
                OperateId = other.OperateId;
            }
            // Creates an empty MatchData here if needed and merges into it field by field. Fields
            // already set here that are default in the other message survive the merge, instead of
            // the whole sub-message being replaced.
            if (other.matchData_ != null)
            {
                if (matchData_ == null)
                {
                    MatchData = new global::Romsg.MatchData();
                }
                MatchData.MergeFrom(other.MatchData);
            }
            if (other.NextMatchEntry != 0)
            {
                NextMatchEntry = other.NextMatchEntry;
            }
            if (other.nextMatchData_ != null)
            {
                if (nextMatchData_ == null)
                {
                    NextMatchData = new global::Romsg.MatchData();
                }
                NextMatchData.MergeFrom(other.NextMatchData);
            }
            // Combines both unknown-field sets. The result stays null only if both sides are null.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Parses into this existing instance without clearing it first, so values already
            // present are kept unless the input overrides them.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, or at the end of the current
            // length-limited nested message, and that ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here stops reading at the close
                // of an enclosing group when this message is read as part of one.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    // A case only matches an exact tag, meaning the field number and the wire type
                    // together. A known field number sent with a different wire type therefore
                    // lands here in the unknown fields instead of in its property.
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        // If a scalar field appears more than once in the input, the last value
                        // read wins.
                        MatchEntryId = input.ReadInt32();
                        break;
                    case 16:
                        OperateId = input.ReadInt64();
                        break;
                    case 26:
                        // The existing instance is reused, so a second occurrence of field 3 in
                        // the input merges into the first instead of replacing it.
                        if (matchData_ == null)
                        {
                            MatchData = new global::Romsg.MatchData();
                        }
                        input.ReadMessage(MatchData);
                        break;
                    case 32:
                        NextMatchEntry = input.ReadInt32();
                        break;
                    case 42:
                        if (nextMatchData_ == null)
                        {
                            NextMatchData = new global::Romsg.MatchData();
                        }
                        input.ReadMessage(NextMatchData);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Response message made only of scalar fields (three ints and a long), so copying, merging and
    /// parsing never deal with sub-messages.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CancelMatchResp : pb::IMessage<CancelMatchResp>, pb::IBufferMessage
    {
        /// <summary>
        /// Factory-backed parser, the same as CancelMatchReq's: parsing starts from an all-default
        /// instance.
        /// </summary>
        private static readonly pb::MessageParser<CancelMatchResp> _parser = new pb::MessageParser<CancelMatchResp>(() => new CancelMatchResp());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CancelMatchResp> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Uses position 9 of MGMatchReflection.Descriptor.MessageTypes, the entry right after
            // the request's.
            get { return MGMatchReflection.Descriptor.MessageTypes[9]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchResp()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchResp(CancelMatchResp other) : this()
        {
            // Every field is a value type, so a plain assignment gives the copy independent
            // values; only the unknown fields need cloning.
            result_ = other.result_;
            matchEntryId_ = other.matchEntryId_;
            cancelError_ = other.cancelError_;
            cancelPlayer_ = other.cancelPlayer_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchResp Clone()
        {
            return new CancelMatchResp(this);
        }

        public const int ResultFieldNumber = 1;
        private int result_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Result
        {
            get { return result_; }
            set { result_ = value; }
        }

        public const int MatchEntryIdFieldNumber = 2;
        private int matchEntryId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int MatchEntryId
        {
            get { return matchEntryId_; }
            set { matchEntryId_ = value; }
        }

        public const int CancelErrorFieldNumber = 3;
        private int cancelError_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CancelError
        {
            get { return cancelError_; }
            set { cancelError_ = value; }
        }

        public const int CancelPlayerFieldNumber = 4;
        private long cancelPlayer_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long CancelPlayer
        {
            get { return cancelPlayer_; }
            set { cancelPlayer_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as CancelMatchResp);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CancelMatchResp other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compares each scalar in turn, then the unknown fields.
            if (Result != other.Result) return false;
            if (MatchEntryId != other.MatchEntryId) return false;
            if (CancelError != other.CancelError) return false;
            if (CancelPlayer != other.CancelPlayer) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // XOR of non-zero field hashes seeded with 1. For example, Result=2 and everything
            // else zero gives 1^2 = 3.
            int hash = 1;
            if (Result != 0) hash ^= Result.GetHashCode();
            if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
            if (CancelError != 0) hash ^= CancelError.GetHashCode();
            if (CancelPlayer != 0L) hash ^= CancelPlayer.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Tags 8, 16, 24 and 32 are field numbers 1 to 4 with wire type 0 (varint). Any field
            // equal to zero is left off the wire.
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Result);
            }
            if (MatchEntryId != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(MatchEntryId);
            }
            if (CancelError != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(CancelError);
            }
            if (CancelPlayer != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(CancelPlayer);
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
            // Must stay in step with InternalWriteTo. For example, CancelPlayer=1L costs 1 tag
            // byte plus 1 varint byte, while CancelPlayer=-1L costs 1 + 10 = 11 because a negative
            // long always takes ten varint bytes.
            int size = 0;
            if (Result != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
            }
            if (MatchEntryId != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
            }
            if (CancelError != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(CancelError);
            }
            if (CancelPlayer != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(CancelPlayer);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CancelMatchResp other)
        {
            if (other == null)
            {
                return;
            }
            // Only non-zero values are copied across, so merging cannot reset Result or any other
            // field back to 0.
            if (other.Result != 0)
            {
                Result = other.Result;
            }
            if (other.MatchEntryId != 0)
            {
                MatchEntryId = other.MatchEntryId;
            }
            if (other.CancelError != 0)
            {
                CancelError = other.CancelError;
            }
            if (other.CancelPlayer != 0L)
            {
                CancelPlayer = other.CancelPlayer;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Calls back into InternalMergeFrom, merging into whatever values are already here.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // Reads until the end of the input or the end of an enclosing group. Unrecognized tags
            // go to _unknownFields, and repeated scalars keep the last value.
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
                    case 8:
                        Result = input.ReadInt32();
                        break;
                    case 16:
                        MatchEntryId = input.ReadInt32();
                        break;
                    case 24:
                        CancelError = input.ReadInt32();
                        break;
                    case 32:
                        CancelPlayer = input.ReadInt64();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Notification message with one int field and one bool field; the bool counts as set only when
    /// true.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CancelMatchNotify : pb::IMessage<CancelMatchNotify>, pb::IBufferMessage
    {
        /// <summary>
        /// Factory-backed parser, so ManualCancel reads as false whenever field 2 is missing from
        /// the input.
        /// </summary>
        private static readonly pb::MessageParser<CancelMatchNotify> _parser = new pb::MessageParser<CancelMatchNotify>(() => new CancelMatchNotify());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CancelMatchNotify> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Uses position 10 of MGMatchReflection.Descriptor.MessageTypes.
            get { return MGMatchReflection.Descriptor.MessageTypes[10]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchNotify()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchNotify(CancelMatchNotify other) : this()
        {
            // Both fields are value types and are copied by plain assignment, while the unknown
            // fields are cloned.
            matchEntryId_ = other.matchEntryId_;
            manualCancel_ = other.manualCancel_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CancelMatchNotify Clone()
        {
            return new CancelMatchNotify(this);
        }

        public const int MatchEntryIdFieldNumber = 1;
        private int matchEntryId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int MatchEntryId
        {
            get { return matchEntryId_; }
            set { matchEntryId_ = value; }
        }

        public const int ManualCancelFieldNumber = 2;
        private bool manualCancel_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ManualCancel
        {
            get { return manualCancel_; }
            set { manualCancel_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as CancelMatchNotify);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CancelMatchNotify other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Compares the two fields, then the unknown fields.
            if (MatchEntryId != other.MatchEntryId) return false;
            if (ManualCancel != other.ManualCancel) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // true.GetHashCode() is 1 in .NET. A message with MatchEntryId=0 and ManualCancel=true
            // therefore hashes to 1^1 = 0, and one with MatchEntryId=1 and ManualCancel=false also
            // hashes to 1^1 = 0; Equals still separates them.
            int hash = 1;
            if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
            if (ManualCancel) hash ^= ManualCancel.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Tag 8 is field 1 as a varint and tag 16 is field 2 as a varint. False is never
            // written, so a reader that does not see field 2 leaves it false.
            if (MatchEntryId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(MatchEntryId);
            }
            if (ManualCancel)
            {
                output.WriteRawTag(16);
                output.WriteBool(ManualCancel);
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
            // A true bool always takes the tag byte plus a single value byte, so it adds a fixed 2
            // bytes with no size call. MatchEntryId=5 with ManualCancel=true totals 2 + 2 = 4
            // bytes.
            int size = 0;
            if (MatchEntryId != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
            }
            if (ManualCancel)
            {
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CancelMatchNotify other)
        {
            if (other == null)
            {
                return;
            }
            // Merging only ever switches ManualCancel to true. Merging from a message where it is
            // false leaves the current value as it is, even if that is true.
            if (other.MatchEntryId != 0)
            {
                MatchEntryId = other.MatchEntryId;
            }
            if (other.ManualCancel)
            {
                ManualCancel = other.ManualCancel;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Calls back into InternalMergeFrom without clearing existing values first.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // Same loop as the other two types: it stops at tag 0 or at an end-group tag, and
            // unmatched tags go to the unknown fields.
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
                    case 8:
                        MatchEntryId = input.ReadInt32();
                        break;
                    case 16:
                        ManualCancel = input.ReadBool();
                        break;
                }
            }
        }
    }
}
