/*
 * A protobuf message that carries two int32 values, Result (field 1) and Plan (field 2), and keeps
 * any unrecognized fields it reads. Parsing goes through Parser or MergeFrom(CodedInputStream),
 * which both end in InternalMergeFrom. Writing goes through WriteTo, which ends in
 * InternalWriteTo, and CalculateSize predicts how many bytes that write produces. Zero is the
 * default for both fields and is never written, so after a round trip a zero value can't be told
 * apart from an absent one. Clone and the copy constructor copy both values and clone the
 * unknown-field set instead of sharing it.
 */
#pragma warning disable 1591, 0612, 3021, 8981

namespace Romsg
{
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class SkillQueueUpdateResp : global::Google.Protobuf.IMessage<SkillQueueUpdateResp>, global::Google.Protobuf.IMessage, global::System.IEquatable<SkillQueueUpdateResp>, global::Google.Protobuf.IDeepCloneable<SkillQueueUpdateResp>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Each parse gets a fresh instance from this factory and merges the input into it.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<SkillQueueUpdateResp> _parser = new global::Google.Protobuf.MessageParser<SkillQueueUpdateResp>(() => new SkillQueueUpdateResp());
        /// <summary>
        /// This stays null until an unrecognized field is read or merged in, so every method that
        /// uses it checks for null first.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<SkillQueueUpdateResp> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Index 5 picks the sixth message type in the descriptor that MGSkillGrowthReflection
            // exposes.
            get { return global::Romsg.MGSkillGrowthReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SkillQueueUpdateResp() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SkillQueueUpdateResp(SkillQueueUpdateResp other) : this() {
            result_ = other.result_;
            plan_ = other.plan_;
            // The unknown fields are cloned so that later merges into this copy leave the source's
            // set unchanged.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SkillQueueUpdateResp Clone() {
            return new SkillQueueUpdateResp(this);
        }

        /// <summary>
        /// Field number 1 with varint wire type 0 gives the tag (1 &lt;&lt; 3) | 0 = 8, which the
        /// read and write code match on.
        /// </summary>
        public const int ResultFieldNumber = 1;
        private int result_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Result {
            get { return result_; }
            set { result_ = value; }
        }

        /// <summary>
        /// Field number 2 gives the tag (2 &lt;&lt; 3) | 0 = 16.
        /// </summary>
        public const int PlanFieldNumber = 2;
        private int plan_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Plan {
            get { return plan_; }
            set { plan_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as SkillQueueUpdateResp);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SkillQueueUpdateResp other) {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Result != other.Result) return false;
            if (Plan != other.Plan) return false;
            // Unknown fields also count, so two messages with the same Result and Plan are unequal
            // if only one of them carries unrecognized data.
            return global::System.Object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Zero fields are skipped, so a default message hashes to 1. With Result = 3 and Plan
            // = 0 the hash is 1 ^ 3 = 2, because int.GetHashCode returns the value itself.
            if (Result != 0) hash ^= Result.GetHashCode();
            if (Plan != 0) hash ^= Plan.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // The result is the library's JSON diagnostic text, which is also what the debugger
            // display shows.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
            // WriteRawMessage calls back into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
            // Fields equal to their default of zero are left out of the output entirely.
            if (Result != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(Result);
            }
            if (Plan != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(Plan);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Result != 0) {
                // One byte for the tag plus the varint length of the value. Result = 300 costs 1 +
                // 2 = 3 bytes, and any negative value costs 1 + 10 bytes.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
            }
            if (Plan != 0) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Plan);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SkillQueueUpdateResp other) {
            if (other == null) return;
            // Only nonzero values overwrite, so merging in a message whose field is zero can't
            // reset a value here back to zero.
            if (other.Result != 0) Result = other.Result;
            if (other.Plan != 0) Plan = other.Plan;
            // Unknown fields from the other message are added to this message's set and don't
            // replace it.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 marks an end-group tag. Reading stops there so that the enclosing
                // message can consume it.
                if ((tag & 7) == 4) break;
                switch (tag) {
                    case 8: {
                        // If the field occurs more than once, the last value read wins.
                        Result = input.ReadInt32();
                        break;
                    }
                    case 16: {
                        Plan = input.ReadInt32();
                        break;
                    }
                    default: {
                        // Tags this message doesn't define are kept, so writing the message again
                        // reproduces them.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591, 0612, 3021, 8981
