/*
 * Holds one protocol-buffer message with ten optional integer fields and one optional string,
 * keyed by field numbers 10 through 110, and converts it to and from the protobuf wire format.
 * Presence of each numeric field is tracked by a bit in _hasBits0, and presence of the string by a
 * non-null reference. Every getter, equality check, hash, size calculation, writer and merge
 * consults that presence. Parsing goes through Parser or MergeFrom(CodedInputStream), which reach
 * InternalMergeFrom. Writing goes through WriteTo, which reaches InternalWriteTo, and
 * CalculateSize must agree with that writer byte for byte. Tags the parser does not recognise are
 * kept in _unknownFields and written back out.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// The debugger shows the JSON text from ToString, unquoted.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class TerritoryWarsEscortPlayerPlayInfoIncrement : pb::IMessage<TerritoryWarsEscortPlayerPlayInfoIncrement>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory yields an empty instance for each parse; parsed bytes are
        /// then merged into it, so fields missing from the input read as their defaults.
        /// </summary>
        private static readonly pb::MessageParser<TerritoryWarsEscortPlayerPlayInfoIncrement> _parser = new pb::MessageParser<TerritoryWarsEscortPlayerPlayInfoIncrement>(() => new TerritoryWarsEscortPlayerPlayInfoIncrement());
        /// <summary>
        /// Holds fields read from the wire whose tag matches no case in InternalMergeFrom. It stays
        /// null until one arrives, and it is included in equality, hashing, size and output.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Presence mask for the ten numeric fields: 1 RoleId, 2 KillNum, 4 AssistNum, 8
        /// TransferNum, 16 RobNum, 32 DeadNum, 64 PartRobNum, 128 Score, 256 AwardStates, 512
        /// PickNum. PlayerName has no bit because a null reference marks its absence.
        /// </summary>
        private int _hasBits0;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TerritoryWarsEscortPlayerPlayInfoIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Picks entry 16 of the message list in MGTerritoryWarsIncrementReflection's file
            // descriptor. The index must keep matching this type's position in that list, or
            // reflection and JSON formatting will describe the wrong message.
            get { return MGTerritoryWarsIncrementReflection.Descriptor.MessageTypes[16]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>
        /// Starts with every field absent: mask 0, name null and no unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortPlayerPlayInfoIncrement()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortPlayerPlayInfoIncrement(TerritoryWarsEscortPlayerPlayInfoIncrement other) : this()
        {
            // Copying the mask keeps presence identical, so a field unset in other stays unset
            // here even though its backing value is copied too.
            _hasBits0 = other._hasBits0;
            roleId_ = other.roleId_;
            killNum_ = other.killNum_;
            assistNum_ = other.assistNum_;
            transferNum_ = other.transferNum_;
            robNum_ = other.robNum_;
            deadNum_ = other.deadNum_;
            partRobNum_ = other.partRobNum_;
            score_ = other.score_;
            // Sharing the string reference is enough because .NET strings are immutable.
            playerName_ = other.playerName_;
            awardStates_ = other.awardStates_;
            pickNum_ = other.pickNum_;
            // Unknown fields are cloned rather than shared, so later merges into the copy cannot
            // alter other's set.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortPlayerPlayInfoIncrement Clone()
        {
            // Returns an independent copy through the copy constructor, presence bits included.
            return new TerritoryWarsEscortPlayerPlayInfoIncrement(this);
        }

        /// <summary>Field number for the "roleId" field.</summary>
        public const int RoleIdFieldNumber = 10;
        /// <summary>
        /// Value RoleId reports while bit 1 of _hasBits0 is clear.
        /// </summary>
        private static readonly long RoleIdDefaultValue = 0L;
        private long roleId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long RoleId
        {
            // Reads through the mask, so after ClearRoleId this returns 0 even though roleId_
            // still holds the old value.
            get { if ((_hasBits0 & 1) != 0) { return roleId_; } else { return RoleIdDefaultValue; } }
            set
            {
                // Setting any value, even 0, marks the field present, so it will be written and
                // counted by CalculateSize.
                _hasBits0 |= 1;
                roleId_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasRoleId
        {
            get { return (_hasBits0 & 1) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearRoleId()
        {
            // Drops only bit 1. roleId_ keeps its value, but the getter hides it and the writer
            // skips it.
            _hasBits0 &= ~1;
        }

        /// <summary>Field number for the "killNum" field.</summary>
        public const int KillNumFieldNumber = 20;
        private static readonly int KillNumDefaultValue = 0;
        private int killNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int KillNum
        {
            // KillNum follows the RoleId pattern on bit 2, with an int value written as int32.
            get { if ((_hasBits0 & 2) != 0) { return killNum_; } else { return KillNumDefaultValue; } }
            set
            {
                _hasBits0 |= 2;
                killNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasKillNum
        {
            get { return (_hasBits0 & 2) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearKillNum()
        {
            _hasBits0 &= ~2;
        }

        /// <summary>Field number for the "assistNum" field.</summary>
        public const int AssistNumFieldNumber = 30;
        private static readonly int AssistNumDefaultValue = 0;
        private int assistNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int AssistNum
        {
            get { if ((_hasBits0 & 4) != 0) { return assistNum_; } else { return AssistNumDefaultValue; } }
            set
            {
                _hasBits0 |= 4;
                assistNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAssistNum
        {
            get { return (_hasBits0 & 4) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAssistNum()
        {
            _hasBits0 &= ~4;
        }

        /// <summary>Field number for the "transferNum" field.</summary>
        public const int TransferNumFieldNumber = 40;
        private static readonly long TransferNumDefaultValue = 0L;
        /// <summary>
        /// TransferNum is a long on bit 8, so it is written with WriteInt64 and sized with
        /// ComputeInt64Size.
        /// </summary>
        private long transferNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TransferNum
        {
            get { if ((_hasBits0 & 8) != 0) { return transferNum_; } else { return TransferNumDefaultValue; } }
            set
            {
                _hasBits0 |= 8;
                transferNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasTransferNum
        {
            get { return (_hasBits0 & 8) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearTransferNum()
        {
            _hasBits0 &= ~8;
        }

        /// <summary>Field number for the "robNum" field.</summary>
        public const int RobNumFieldNumber = 50;
        private static readonly long RobNumDefaultValue = 0L;
        private long robNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long RobNum
        {
            get { if ((_hasBits0 & 16) != 0) { return robNum_; } else { return RobNumDefaultValue; } }
            set
            {
                _hasBits0 |= 16;
                robNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasRobNum
        {
            get { return (_hasBits0 & 16) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearRobNum()
        {
            _hasBits0 &= ~16;
        }

        /// <summary>Field number for the "deadNum" field.</summary>
        public const int DeadNumFieldNumber = 60;
        private static readonly int DeadNumDefaultValue = 0;
        private int deadNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int DeadNum
        {
            // DeadNum is an int on bit 32, read with ReadInt32 and written with WriteInt32.
            get { if ((_hasBits0 & 32) != 0) { return deadNum_; } else { return DeadNumDefaultValue; } }
            set
            {
                _hasBits0 |= 32;
                deadNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDeadNum
        {
            get { return (_hasBits0 & 32) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDeadNum()
        {
            _hasBits0 &= ~32;
        }

        /// <summary>Field number for the "partRobNum" field.</summary>
        public const int PartRobNumFieldNumber = 70;
        private static readonly long PartRobNumDefaultValue = 0L;
        private long partRobNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PartRobNum
        {
            get { if ((_hasBits0 & 64) != 0) { return partRobNum_; } else { return PartRobNumDefaultValue; } }
            set
            {
                _hasBits0 |= 64;
                partRobNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasPartRobNum
        {
            get { return (_hasBits0 & 64) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearPartRobNum()
        {
            _hasBits0 &= ~64;
        }

        /// <summary>Field number for the "score" field.</summary>
        public const int ScoreFieldNumber = 80;
        private static readonly long ScoreDefaultValue = 0L;
        private long score_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Score
        {
            get { if ((_hasBits0 & 128) != 0) { return score_; } else { return ScoreDefaultValue; } }
            set
            {
                _hasBits0 |= 128;
                score_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasScore
        {
            get { return (_hasBits0 & 128) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearScore()
        {
            _hasBits0 &= ~128;
        }

        /// <summary>Field number for the "playerName" field.</summary>
        public const int PlayerNameFieldNumber = 90;
        /// <summary>
        /// Returned while playerName_ is null, so an absent name reads as an empty string rather
        /// than null.
        /// </summary>
        private static readonly string PlayerNameDefaultValue = "";
        private string playerName_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string PlayerName
        {
            get { return playerName_ ?? PlayerNameDefaultValue; }
            set
            {
                // Null is rejected with an exception from ProtoPreconditions. Assigning ""
                // therefore marks the name present with zero length.
                playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasPlayerName
        {
            // Presence is the reference itself, so an explicitly set empty string counts as
            // present and is written as a zero-length string.
            get { return playerName_ != null; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearPlayerName()
        {
            // Nulling the reference is the only way to make the name absent again; HasPlayerName
            // then returns false.
            playerName_ = null;
        }

        /// <summary>Field number for the "awardStates" field.</summary>
        public const int AwardStatesFieldNumber = 100;
        private static readonly long AwardStatesDefaultValue = 0L;
        private long awardStates_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long AwardStates
        {
            // AwardStates uses bit 256, the first bit above the low byte, because PlayerName
            // between Score and AwardStates takes no bit.
            get { if ((_hasBits0 & 256) != 0) { return awardStates_; } else { return AwardStatesDefaultValue; } }
            set
            {
                _hasBits0 |= 256;
                awardStates_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAwardStates
        {
            get { return (_hasBits0 & 256) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAwardStates()
        {
            _hasBits0 &= ~256;
        }

        /// <summary>Field number for the "pickNum" field.</summary>
        public const int PickNumFieldNumber = 110;
        private static readonly long PickNumDefaultValue = 0L;
        private long pickNum_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PickNum
        {
            get { if ((_hasBits0 & 512) != 0) { return pickNum_; } else { return PickNumDefaultValue; } }
            set
            {
                _hasBits0 |= 512;
                pickNum_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasPickNum
        {
            get { return (_hasBits0 & 512) != 0; }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearPickNum()
        {
            _hasBits0 &= ~512;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // Any object not of this type becomes null through the as cast and so compares
            // unequal.
            return Equals(other as TerritoryWarsEscortPlayerPlayInfoIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TerritoryWarsEscortPlayerPlayInfoIncrement other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Compares through the getters, so a field that is absent and one explicitly set to
            // its default, such as RoleId 0, compare equal.
            if (RoleId != other.RoleId) return false;
            if (KillNum != other.KillNum) return false;
            if (AssistNum != other.AssistNum) return false;
            if (TransferNum != other.TransferNum) return false;
            if (RobNum != other.RobNum) return false;
            if (DeadNum != other.DeadNum) return false;
            if (PartRobNum != other.PartRobNum) return false;
            if (Score != other.Score) return false;
            // String == in .NET compares contents ordinally, not references.
            if (PlayerName != other.PlayerName) return false;
            if (AwardStates != other.AwardStates) return false;
            if (PickNum != other.PickNum) return false;
            // Static object.Equals treats two null sets as equal and otherwise defers to
            // UnknownFieldSet's own Equals.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each present field, so absent fields contribute
            // nothing.
            int hash = 1;
            if (HasRoleId) hash ^= RoleId.GetHashCode();
            if (HasKillNum) hash ^= KillNum.GetHashCode();
            if (HasAssistNum) hash ^= AssistNum.GetHashCode();
            if (HasTransferNum) hash ^= TransferNum.GetHashCode();
            if (HasRobNum) hash ^= RobNum.GetHashCode();
            if (HasDeadNum) hash ^= DeadNum.GetHashCode();
            if (HasPartRobNum) hash ^= PartRobNum.GetHashCode();
            if (HasScore) hash ^= Score.GetHashCode();
            if (HasPlayerName) hash ^= PlayerName.GetHashCode();
            if (HasAwardStates) hash ^= AwardStates.GetHashCode();
            if (HasPickNum) hash ^= PickNum.GetHashCode();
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
            // Produces the JSON diagnostic text of the message.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Hands this message to the stream, which calls InternalWriteTo below through
            // IBufferMessage.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Present fields are written in ascending field-number order. Each tag is (field
            // number << 3) | wire type, emitted as varint bytes. Field 10 with wire type 0 gives
            // 80, which fits in one byte.
            if (HasRoleId)
            {
                output.WriteRawTag(80);
                output.WriteInt64(RoleId);
            }
            if (HasKillNum)
            {
                // Tag 160 for field 20 exceeds 127, so its varint takes two bytes: 160 & 127 = 32
                // plus the continuation bit 128 gives 160, then 160 >> 7 = 1.
                output.WriteRawTag(160, 1);
                output.WriteInt32(KillNum);
            }
            if (HasAssistNum)
            {
                output.WriteRawTag(240, 1);
                output.WriteInt32(AssistNum);
            }
            if (HasTransferNum)
            {
                // Field 40 gives tag 320, encoded as 192 (320 & 127 = 64, plus 128) and then 2
                // (320 >> 7).
                output.WriteRawTag(192, 2);
                output.WriteInt64(TransferNum);
            }
            if (HasRobNum)
            {
                output.WriteRawTag(144, 3);
                output.WriteInt64(RobNum);
            }
            if (HasDeadNum)
            {
                output.WriteRawTag(224, 3);
                output.WriteInt32(DeadNum);
            }
            if (HasPartRobNum)
            {
                output.WriteRawTag(176, 4);
                output.WriteInt64(PartRobNum);
            }
            if (HasScore)
            {
                output.WriteRawTag(128, 5);
                output.WriteInt64(Score);
            }
            if (HasPlayerName)
            {
                // Field 90 with wire type 2 (length-delimited) gives tag 722. As a varint that is
                // 210 (722 & 127 = 82, plus 128) and then 5 (722 >> 7).
                output.WriteRawTag(210, 5);
                output.WriteString(PlayerName);
            }
            if (HasAwardStates)
            {
                output.WriteRawTag(160, 6);
                output.WriteInt64(AwardStates);
            }
            if (HasPickNum)
            {
                output.WriteRawTag(240, 6);
                output.WriteInt64(PickNum);
            }
            if (_unknownFields != null)
            {
                // Unrecognised fields read earlier are appended after the known ones, so they
                // survive a round trip.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Mirrors InternalWriteTo. Each present field adds its tag length (1 byte for RoleId,
            // 2 for the rest, matching the WriteRawTag byte counts) plus its encoded value. For
            // RoleId = 300 that is 1 + 2 = 3 bytes. A change to the writer must be matched here,
            // or length prefixes computed from this size will be wrong.
            int size = 0;
            if (HasRoleId)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(RoleId);
            }
            if (HasKillNum)
            {
                // A negative int32 is sign-extended and takes 10 bytes as a varint, the same as a
                // negative int64.
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(KillNum);
            }
            if (HasAssistNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(AssistNum);
            }
            if (HasTransferNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(TransferNum);
            }
            if (HasRobNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(RobNum);
            }
            if (HasDeadNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(DeadNum);
            }
            if (HasPartRobNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(PartRobNum);
            }
            if (HasScore)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(Score);
            }
            if (HasPlayerName)
            {
                // ComputeStringSize counts the UTF-8 byte length plus its own length prefix, not
                // the character count.
                size += 2 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
            }
            if (HasAwardStates)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(AwardStates);
            }
            if (HasPickNum)
            {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(PickNum);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TerritoryWarsEscortPlayerPlayInfoIncrement other)
        {
            // Merging null leaves this message unchanged.
            if (other == null)
            {
                return;
            }
            // Only fields present in other overwrite. Fields absent in other leave this message's
            // values and presence untouched.
            if (other.HasRoleId)
            {
                RoleId = other.RoleId;
            }
            if (other.HasKillNum)
            {
                KillNum = other.KillNum;
            }
            if (other.HasAssistNum)
            {
                AssistNum = other.AssistNum;
            }
            if (other.HasTransferNum)
            {
                TransferNum = other.TransferNum;
            }
            if (other.HasRobNum)
            {
                RobNum = other.RobNum;
            }
            if (other.HasDeadNum)
            {
                DeadNum = other.DeadNum;
            }
            if (other.HasPartRobNum)
            {
                PartRobNum = other.PartRobNum;
            }
            if (other.HasScore)
            {
                Score = other.Score;
            }
            if (other.HasPlayerName)
            {
                // Goes through the setter. other.PlayerName is non-null here because HasPlayerName
                // was true.
                PlayerName = other.PlayerName;
            }
            if (other.HasAwardStates)
            {
                AwardStates = other.AwardStates;
            }
            if (other.HasPickNum)
            {
                PickNum = other.PickNum;
            }
            // Adds other's unknown fields to this message's own set.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Parses from the stream into this instance via InternalMergeFrom. Fields already set
            // here and absent from the input are kept.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag yields 0 at the end of the input or the current length limit, which ends the
            // loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here leaves that marker to the
                // reader of the enclosing group.
                if ((tag & 7) == 4)
                {
                    return;
                }
                // The switch matches the whole tag, so a known field number arriving with a
                // different wire type falls to default and is kept as unknown rather than parsed.
                switch (tag)
                {
                    default:
                        // Stores the field's raw data so WriteTo can emit it again.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 80:
                    {
                        // When a tag repeats, the setter replaces the earlier value, so the last
                        // occurrence read wins.
                        RoleId = input.ReadInt64();
                        break;
                    }
                    case 160:
                    {
                        KillNum = input.ReadInt32();
                        break;
                    }
                    case 240:
                    {
                        AssistNum = input.ReadInt32();
                        break;
                    }
                    // Tag 320 is field 40 with wire type 0 (40 * 8 = 320). The other numeric cases
                    // follow the same rule.
                    case 320:
                    {
                        TransferNum = input.ReadInt64();
                        break;
                    }
                    case 400:
                    {
                        RobNum = input.ReadInt64();
                        break;
                    }
                    case 480:
                    {
                        DeadNum = input.ReadInt32();
                        break;
                    }
                    case 560:
                    {
                        PartRobNum = input.ReadInt64();
                        break;
                    }
                    case 640:
                    {
                        Score = input.ReadInt64();
                        break;
                    }
                    case 722:
                    {
                        // Tag 722 is field 90 with wire type 2. ReadString reads a length prefix
                        // and then that many UTF-8 bytes.
                        PlayerName = input.ReadString();
                        break;
                    }
                    case 800:
                    {
                        AwardStates = input.ReadInt64();
                        break;
                    }
                    case 880:
                    {
                        // Field 110 with wire type 0 gives 110 * 8 = 880, the last field number
                        // this parser recognises.
                        PickNum = input.ReadInt64();
                        break;
                    }
                }
            }
        }
    }
}
