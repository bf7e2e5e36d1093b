/*
 * Defines two protocol buffer message classes: TeamMultiDungeonInfo, which holds two repeated
 * sub-message lists and two int64 values, and TeamSimpleInfo, which holds eleven scalar, enum and
 * string fields. Writing goes from WriteTo through WriteRawMessage into InternalWriteTo, and
 * CalculateSize must predict exactly the bytes that InternalWriteTo emits. Parsing goes from
 * Parser or MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom. Fields
 * holding zero, false or an empty string are never written, never hashed and never copied by a
 * merge, so a default value and an absent field look the same. Tags the class does not know are
 * kept in _unknownFields and written back out unchanged.
 */
using pb = Google.Protobuf;
using pbc = Google.Protobuf.Collections;
using pbr = Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>对应DBTeam.db多团本战队信息</summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class TeamMultiDungeonInfo : pb::IMessage<TeamMultiDungeonInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory builds a new empty message for each parse, which
        /// InternalMergeFrom then fills.
        /// </summary>
        private static readonly pb::MessageParser<TeamMultiDungeonInfo> _parser = new pb::MessageParser<TeamMultiDungeonInfo>(() => new TeamMultiDungeonInfo());
        /// <summary>
        /// Stays null until a parse meets an unrecognised tag or a merge brings unknown fields in.
        /// Every later use checks for null first, so messages without unknown data never allocate a
        /// set.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TeamMultiDungeonInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 0 means this class must stay the first message type in the MGTeam file
            // descriptor; reordering the messages there would hand back the wrong descriptor.
            get { return global::Romsg.MGTeamReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamMultiDungeonInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamMultiDungeonInfo(TeamMultiDungeonInfo other) : this()
        {
            // Each repeated field gets its own cloned list, so adding to or removing from the
            // copy's lists leaves the source's lists as they were.
            playerBonds_ = other.playerBonds_.Clone();
            dungeonInfo_ = other.dungeonInfo_.Clone();
            jobPosition_ = other.jobPosition_;
            unlockTs_ = other.unlockTs_;
            // Unknown fields are cloned as well, so a copy still writes the same unrecognised
            // bytes as its source.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamMultiDungeonInfo Clone()
        {
            // Delegates to the copy constructor, which duplicates the lists, both int64 values and
            // the unknown-field set.
            return new TeamMultiDungeonInfo(this);
        }

        /// <summary>Field number for the "playerBonds" field.</summary>
        public const int PlayerBondsFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 shifted left three bits with wire type 2 (length-delimited), the
        /// encoding used for each embedded TeamMultiDungeonBossPlayerBond. Every element is written
        /// under its own tag.
        /// </summary>
        private static readonly pb::FieldCodec<global::Romsg.TeamMultiDungeonBossPlayerBond> _repeated_playerBonds_codec
            = pb::FieldCodec.ForMessage(10, global::Romsg.TeamMultiDungeonBossPlayerBond.Parser);
        /// <summary>
        /// Read-only and created with the object, so the list is never null. Callers change its
        /// contents rather than replacing it.
        /// </summary>
        private readonly pbc::RepeatedField<global::Romsg.TeamMultiDungeonBossPlayerBond> playerBonds_ = new pbc::RepeatedField<global::Romsg.TeamMultiDungeonBossPlayerBond>();

        /// <summary>队员的boss成绩信息</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Romsg.TeamMultiDungeonBossPlayerBond> PlayerBonds
        {
            get { return playerBonds_; }
        }

        /// <summary>Field number for the "DungeonInfo" field.</summary>
        public const int DungeonInfoFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with wire type 2 (2 &lt;&lt; 3 | 2). Each DBMultiDungeon element is
        /// length-prefixed and written separately.
        /// </summary>
        private static readonly pb::FieldCodec<global::Romsg.DBMultiDungeon> _repeated_dungeonInfo_codec
            = pb::FieldCodec.ForMessage(18, global::Romsg.DBMultiDungeon.Parser);
        private readonly pbc::RepeatedField<global::Romsg.DBMultiDungeon> dungeonInfo_ = new pbc::RepeatedField<global::Romsg.DBMultiDungeon>();

        /// <summary>副本信息</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Romsg.DBMultiDungeon> DungeonInfo
        {
            get { return dungeonInfo_; }
        }

        /// <summary>Field number for the "jobPosition" field.</summary>
        public const int JobPositionFieldNumber = 3;
        /// <summary>
        /// Stored as a varint under tag 24 (field 3, wire type 0). Zero counts as unset and is
        /// skipped on write.
        /// </summary>
        private long jobPosition_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long JobPosition
        {
            get { return jobPosition_; }
            set { jobPosition_ = value; }
        }

        /// <summary>Field number for the "unlockTs" field.</summary>
        public const int UnlockTsFieldNumber = 4;
        /// <summary>
        /// Written as an int64 varint under tag 32 (field 4, wire type 0). A negative value would
        /// take the full ten varint bytes.
        /// </summary>
        private long unlockTs_;

        /// <summary>团本解锁时间戳, Pb暂不支持uint64</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long UnlockTs
        {
            get { return unlockTs_; }
            set { unlockTs_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // The as cast turns an object of another type into null, and the typed overload
            // returns false for null.
            return Equals(other as TeamMultiDungeonInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TeamMultiDungeonInfo other)
        {
            // A null argument is never equal, and the same instance is always equal without
            // comparing any fields.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // List comparison is done element by element in order, so the same bonds in a
            // different order make the messages unequal.
            if (!playerBonds_.Equals(other.playerBonds_)) return false;
            if (!dungeonInfo_.Equals(other.dungeonInfo_)) return false;
            if (JobPosition != other.JobPosition) return false;
            if (UnlockTs != other.UnlockTs) return false;
            // Unknown fields take part in equality, so two messages with identical known fields
            // but different unrecognised data are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Hash contributions are combined with XOR starting from 1. Zero values are skipped,
            // which keeps the hash consistent with Equals treating zero and absent alike.
            int hash = 1;
            hash ^= playerBonds_.GetHashCode();
            hash ^= dungeonInfo_.GetHashCode();
            // Hashed only when nonzero, matching the rule InternalWriteTo uses for writing.
            if (JobPosition != 0L) hash ^= JobPosition.GetHashCode();
            if (UnlockTs != 0L) hash ^= UnlockTs.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces a JSON rendering meant for debugging output, not for the wire format.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Hands off to the buffer-based path, which ends up in InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Repeated fields are written first in field-number order. An empty list writes
            // nothing.
            playerBonds_.WriteTo(ref output, _repeated_playerBonds_codec);
            dungeonInfo_.WriteTo(ref output, _repeated_dungeonInfo_codec);
            // Tag 24 takes one byte, followed by the varint of JobPosition.
            if (JobPosition != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(JobPosition);
            }
            // Tag 32 takes one byte, followed by the varint. For example, UnlockTs = 1 writes the
            // bytes 32 and 1.
            if (UnlockTs != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(UnlockTs);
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
            // Each codec counts the tag, the length prefix and the encoded body of every element,
            // so this stays in step with WriteTo on the list.
            size += playerBonds_.CalculateSize(_repeated_playerBonds_codec);
            size += dungeonInfo_.CalculateSize(_repeated_dungeonInfo_codec);
            if (JobPosition != 0L)
            {
                // The 1 is the single tag byte, since tag 24 is below 128. For example,
                // JobPosition = 300 needs two varint bytes, adding 3 in total.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(JobPosition);
            }
            if (UnlockTs != 0L)
            {
                // Same layout as JobPosition. A negative UnlockTs adds 1 + 10 = 11 bytes.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(UnlockTs);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TeamMultiDungeonInfo other)
        {
            // Merging from null is a no-op rather than an error.
            if (other == null)
            {
                return;
            }
            // Merging appends the other message's elements after the existing ones, so merging the
            // same source twice doubles the list.
            playerBonds_.Add(other.playerBonds_);
            dungeonInfo_.Add(other.dungeonInfo_);
            // A zero in the source cannot clear a value here. For example, JobPosition 7 merged
            // with a source of 0 stays 7.
            if (other.JobPosition != 0L)
            {
                JobPosition = other.JobPosition;
            }
            if (other.UnlockTs != 0L)
            {
                UnlockTs = other.UnlockTs;
            }
            // Combines both unknown-field sets. The result stays null only when both sides are
            // null.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Reads fields from the stream into this instance. Fields already set are overwritten
            // by scalars read later, and repeated entries are appended.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here stops parsing at the
                // enclosing group's boundary instead of treating that marker as a field.
                if ((tag & 7) == 4)
                {
                    return;
                }
                // The full tag is matched, so a known field number arriving with an unexpected
                // wire type falls to default and is kept as an unknown field.
                switch (tag)
                {
                    default:
                        // Unrecognised fields are read and stored rather than dropped, so they
                        // survive a parse-and-write round trip.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // Each occurrence of tag 10 appends the bond or bonds it carries to the list,
                    // without clearing earlier entries.
                    case 10:
                        playerBonds_.AddEntriesFrom(ref input, _repeated_playerBonds_codec);
                        break;
                    case 18:
                        dungeonInfo_.AddEntriesFrom(ref input, _repeated_dungeonInfo_codec);
                        break;
                    // When tag 24 appears more than once, the last value read wins.
                    case 24:
                        JobPosition = input.ReadInt64();
                        break;
                    case 32:
                        UnlockTs = input.ReadInt64();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Flat team summary with eleven fields. Every field is a scalar, an enum or a string, so the
    /// copy constructor and merge just assign values.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class TeamSimpleInfo : pb::IMessage<TeamSimpleInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory creates the empty TeamSimpleInfo that each parse fills.
        /// </summary>
        private static readonly pb::MessageParser<TeamSimpleInfo> _parser = new pb::MessageParser<TeamSimpleInfo>(() => new TeamSimpleInfo());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TeamSimpleInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Position 1 in the descriptor's message list. Like the index above, it is only valid
            // for the current message order.
            get { return global::Romsg.MGTeamReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamSimpleInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamSimpleInfo(TeamSimpleInfo other) : this()
        {
            // Plain assignment is enough for every field, since longs, bools and the enum are
            // values and strings are immutable.
            teamType_ = other.teamType_;
            targetId_ = other.targetId_;
            minBattlePoint_ = other.minBattlePoint_;
            // The string fields start as empty strings and their setters reject null, so Length
            // checks elsewhere never meet a null.
            teamDesc_ = other.teamDesc_;
            teamId_ = other.teamId_;
            teamName_ = other.teamName_;
            areaInfo_ = other.areaInfo_;
            isAutoAgree_ = other.isAutoAgree_;
            creatTime_ = other.creatTime_;
            recruitCd_ = other.recruitCd_;
            playBookId_ = other.playBookId_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TeamSimpleInfo Clone()
        {
            return new TeamSimpleInfo(this);
        }

        /// <summary>Field number for the "teamType" field.</summary>
        public const int TeamTypeFieldNumber = 1;
        /// <summary>
        /// Left at the enum default until assigned. The default value is treated as unset when
        /// writing, hashing and merging.
        /// </summary>
        private global::Romsg.TeamType teamType_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.TeamType TeamType
        {
            get { return teamType_; }
            set { teamType_ = value; }
        }

        /// <summary>Field number for the "targetId" field.</summary>
        public const int TargetIdFieldNumber = 2;
        private long targetId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TargetId
        {
            get { return targetId_; }
            set { targetId_ = value; }
        }

        /// <summary>Field number for the "minBattlePoint" field.</summary>
        public const int MinBattlePointFieldNumber = 3;
        private long minBattlePoint_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MinBattlePoint
        {
            get { return minBattlePoint_; }
            set { minBattlePoint_ = value; }
        }

        /// <summary>Field number for the "teamDesc" field.</summary>
        public const int TeamDescFieldNumber = 4;
        private string teamDesc_ = "";

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string TeamDesc
        {
            get { return teamDesc_; }
            // CheckNotNull throws on null, so an absent description must be set as an empty
            // string, not as null.
            set { teamDesc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "teamId" field.</summary>
        public const int TeamIdFieldNumber = 5;
        private long teamId_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TeamId
        {
            get { return teamId_; }
            set { teamId_ = value; }
        }

        /// <summary>Field number for the "teamName" field.</summary>
        public const int TeamNameFieldNumber = 6;
        private string teamName_ = "";

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string TeamName
        {
            get { return teamName_; }
            set { teamName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "areaInfo" field.</summary>
        public const int AreaInfoFieldNumber = 7;
        private string areaInfo_ = "";

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string AreaInfo
        {
            get { return areaInfo_; }
            set { areaInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "isAutoAgree" field.</summary>
        public const int IsAutoAgreeFieldNumber = 8;
        /// <summary>
        /// Only true is written. False is the default and produces no bytes.
        /// </summary>
        private bool isAutoAgree_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IsAutoAgree
        {
            get { return isAutoAgree_; }
            set { isAutoAgree_ = value; }
        }

        /// <summary>Field number for the "creatTime" field.</summary>
        public const int CreatTimeFieldNumber = 9;
        private long creatTime_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long CreatTime
        {
            get { return creatTime_; }
            set { creatTime_ = value; }
        }

        /// <summary>Field number for the "recruitCd" field.</summary>
        public const int RecruitCdFieldNumber = 10;
        private long recruitCd_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long RecruitCd
        {
            get { return recruitCd_; }
            set { recruitCd_ = value; }
        }

        /// <summary>Field number for the "playBookId" field.</summary>
        public const int PlayBookIdFieldNumber = 11;
        private long playBookId_;

        /// <summary>创建者打开的playbook， 仅做显示作用</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PlayBookId
        {
            get { return playBookId_; }
            set { playBookId_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // Non-TeamSimpleInfo arguments become null and compare unequal.
            return Equals(other as TeamSimpleInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TeamSimpleInfo other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Fields are compared in field-number order, and the first difference returns false.
            // Strings compare by ordinal content through the != operator.
            if (TeamType != other.TeamType) return false;
            if (TargetId != other.TargetId) return false;
            if (MinBattlePoint != other.MinBattlePoint) return false;
            if (TeamDesc != other.TeamDesc) return false;
            if (TeamId != other.TeamId) return false;
            if (TeamName != other.TeamName) return false;
            if (AreaInfo != other.AreaInfo) return false;
            if (IsAutoAgree != other.IsAutoAgree) return false;
            if (CreatTime != other.CreatTime) return false;
            if (RecruitCd != other.RecruitCd) return false;
            if (PlayBookId != other.PlayBookId) return false;
            // Unknown fields must match too, mirroring TeamMultiDungeonInfo.Equals.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Each nonzero field XORs its own hash. Because XOR cancels equal contributions,
            // TargetId = 5 together with TeamId = 5 adds nothing, and the hash stays 1.
            if (TeamType != default(global::Romsg.TeamType)) hash ^= TeamType.GetHashCode();
            if (TargetId != 0L) hash ^= TargetId.GetHashCode();
            if (MinBattlePoint != 0L) hash ^= MinBattlePoint.GetHashCode();
            // Empty strings are skipped, in step with the write condition, so an empty name and an
            // unset name hash the same.
            if (TeamDesc.Length != 0) hash ^= TeamDesc.GetHashCode();
            if (TeamId != 0L) hash ^= TeamId.GetHashCode();
            if (TeamName.Length != 0) hash ^= TeamName.GetHashCode();
            if (AreaInfo.Length != 0) hash ^= AreaInfo.GetHashCode();
            // Only true contributes to the hash, matching the rule that false is never serialised.
            if (IsAutoAgree) hash ^= IsAutoAgree.GetHashCode();
            if (CreatTime != 0L) hash ^= CreatTime.GetHashCode();
            if (RecruitCd != 0L) hash ^= RecruitCd.GetHashCode();
            if (PlayBookId != 0L) hash ^= PlayBookId.GetHashCode();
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
            // Goes through WriteRawMessage, which calls InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Tag 8 is field 1 with varint wire type. The enum is written as its int value.
            if (TeamType != default(global::Romsg.TeamType))
            {
                output.WriteRawTag(8);
                // An enum value outside the declared members is still written as its integer,
                // since C# enums hold any int.
                output.WriteEnum((int)TeamType);
            }
            if (TargetId != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(TargetId);
            }
            if (MinBattlePoint != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(MinBattlePoint);
            }
            // Tag 34 is field 4 with wire type 2. WriteString emits a length prefix followed by
            // the UTF-8 bytes.
            if (TeamDesc.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(TeamDesc);
            }
            if (TeamId != 0L)
            {
                output.WriteRawTag(40);
                output.WriteInt64(TeamId);
            }
            if (TeamName.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(TeamName);
            }
            if (AreaInfo.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(AreaInfo);
            }
            // Tag 64 is field 8 with varint wire type. The bool is written only when true.
            if (IsAutoAgree)
            {
                output.WriteRawTag(64);
                output.WriteBool(IsAutoAgree);
            }
            if (CreatTime != 0L)
            {
                output.WriteRawTag(72);
                output.WriteInt64(CreatTime);
            }
            if (RecruitCd != 0L)
            {
                output.WriteRawTag(80);
                output.WriteInt64(RecruitCd);
            }
            if (PlayBookId != 0L)
            {
                output.WriteRawTag(88);
                output.WriteInt64(PlayBookId);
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
            // Sums, for each nonzero field, one tag byte plus the encoded value. All eleven tags,
            // from 8 to 88, are below 128 and so fit in one byte.
            int size = 0;
            if (TeamType != default(global::Romsg.TeamType))
            {
                // For example, TeamType with int value 2 needs one varint byte, adding 2 in total.
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)TeamType);
            }
            if (TargetId != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(TargetId);
            }
            if (MinBattlePoint != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(MinBattlePoint);
            }
            if (TeamDesc.Length != 0)
            {
                // ComputeStringSize includes both the length prefix and the UTF-8 byte count. A
                // three-character ASCII name adds 1 + 1 + 3 = 5.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(TeamDesc);
            }
            if (TeamId != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(TeamId);
            }
            if (TeamName.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(TeamName);
            }
            if (AreaInfo.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(AreaInfo);
            }
            if (IsAutoAgree)
            {
                // One tag byte plus one byte for the encoded true.
                size += 1 + 1;
            }
            if (CreatTime != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(CreatTime);
            }
            if (RecruitCd != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(RecruitCd);
            }
            if (PlayBookId != 0L)
            {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayBookId);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TeamSimpleInfo other)
        {
            // A null source leaves this instance unchanged.
            if (other == null)
            {
                return;
            }
            // Each field is copied only when the source's value is not the default. Merging
            // therefore never resets a field back to zero, false or an empty string.
            if (other.TeamType != default(global::Romsg.TeamType))
            {
                TeamType = other.TeamType;
            }
            // For example, if TargetId here is 7 and the source's is 0, the result keeps 7. A
            // source value of 9 replaces it.
            if (other.TargetId != 0L)
            {
                TargetId = other.TargetId;
            }
            if (other.MinBattlePoint != 0L)
            {
                MinBattlePoint = other.MinBattlePoint;
            }
            if (other.TeamDesc.Length != 0)
            {
                TeamDesc = other.TeamDesc;
            }
            if (other.TeamId != 0L)
            {
                TeamId = other.TeamId;
            }
            if (other.TeamName.Length != 0)
            {
                TeamName = other.TeamName;
            }
            if (other.AreaInfo.Length != 0)
            {
                AreaInfo = other.AreaInfo;
            }
            if (other.IsAutoAgree)
            {
                IsAutoAgree = other.IsAutoAgree;
            }
            if (other.CreatTime != 0L)
            {
                CreatTime = other.CreatTime;
            }
            if (other.RecruitCd != 0L)
            {
                RecruitCd = other.RecruitCd;
            }
            if (other.PlayBookId != 0L)
            {
                PlayBookId = other.PlayBookId;
            }
            // Unknown fields from both messages are combined, so unrecognised data from either
            // side is written back out.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Parses from the stream into this instance through InternalMergeFrom.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // A group end marker (wire type 4) stops parsing so that the enclosing group's end
                // is not taken as a field.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    // Any tag not listed, including a known field number with an unexpected wire
                    // type, is kept in the unknown-field set.
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        // The int read from the wire is cast straight to TeamType, so numbers with
                        // no declared member are kept as they are.
                        TeamType = (global::Romsg.TeamType)input.ReadEnum();
                        break;
                    case 16:
                        TargetId = input.ReadInt64();
                        break;
                    case 24:
                        MinBattlePoint = input.ReadInt64();
                        break;
                    // The string setter runs here, so a decoded description goes through the same
                    // non-null check as one set by hand.
                    case 34:
                        TeamDesc = input.ReadString();
                        break;
                    case 40:
                        TeamId = input.ReadInt64();
                        break;
                    case 50:
                        TeamName = input.ReadString();
                        break;
                    case 58:
                        AreaInfo = input.ReadString();
                        break;
                    // Tag 64 decodes a varint as a bool, where any nonzero value gives true.
                    case 64:
                        IsAutoAgree = input.ReadBool();
                        break;
                    case 72:
                        CreatTime = input.ReadInt64();
                        break;
                    case 80:
                        RecruitCd = input.ReadInt64();
                        break;
                    // Tag 88 is field 11 with varint wire type. The last tag number handled by
                    // this parser.
                    case 88:
                        PlayBookId = input.ReadInt64();
                        break;
                }
            }
        }
    }
}
