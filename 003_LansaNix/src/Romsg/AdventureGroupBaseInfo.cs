/*
 * Holds one adventure group's base record as a protobuf message of 23 numbered fields: strings,
 * ints, bools, one long, one enum, two int lists and four nested messages. The properties hold the
 * state. InternalWriteTo encodes every field that differs from its default, CalculateSize predicts
 * that byte count, and InternalMergeFrom decodes tag by tag back into the same fields.
 * MergeFrom(other) overlays another instance's set values. Equals and GetHashCode cover all
 * fields. _unknownFields carries any tags this class does not recognise from parsing through to
 * writing, so they are not lost on a round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
    /// <summary>
    /// In the debugger an instance shows as the JSON text that ToString returns, and the nq
    /// specifier drops the surrounding quotes.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class AdventureGroupBaseInfo : pb::IMessage<AdventureGroupBaseInfo>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Stays null until parsing meets a tag that no case in InternalMergeFrom handles, or until
        /// a merge brings such tags in. It then holds those raw fields so InternalWriteTo can write
        /// them back after the known ones. The hash code, size and write paths test it for null
        /// first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<AdventureGroupBaseInfo> Parser { get { return _parser; } }
        /// <summary>
        /// One parser is shared by all callers. Its factory builds a fresh empty instance for each
        /// parse and the parser fills that instance, so two parsed messages never share an object.
        /// </summary>
        private static readonly pb::MessageParser<AdventureGroupBaseInfo> _parser = new pb::MessageParser<AdventureGroupBaseInfo>(() => new AdventureGroupBaseInfo());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // The descriptor is found by position, at index 5 among the message types of
            // MGAdventureGroupReflection.Descriptor. Reflection-based tools such as JsonFormatter
            // read field names and numbers from it, so that entry must be the one describing this
            // message.
            get { return global::Romsg.MGAdventureGroupReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // This explicit interface member lets code that holds only an IMessage reach the same
            // static descriptor.
            get { return Descriptor; }
        }

        /// <summary>Constructs a new instance.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AdventureGroupBaseInfo() {
        }

        /// <summary>Constructs a new instance as a copy of another instance.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AdventureGroupBaseInfo(AdventureGroupBaseInfo other) : this() {
            // Value fields and strings are assigned directly, which is enough because strings are
            // immutable.
            name_ = other.name_;
            level_ = other.level_;
            announce_ = other.announce_;
            createTime_ = other.createTime_;
            status_ = other.status_;
            // The two repeated lists are cloned instead of shared, so adding to the copy's Label
            // or Availablebackground leaves the source's lists unchanged.
            label_ = other.label_.Clone();
            autoAgreeHelperApply_ = other.autoAgreeHelperApply_;
            background_ = other.background_;
            owner_ = other.owner_;
            autoAgreeApply_ = other.autoAgreeApply_;
            recruitTime_ = other.recruitTime_;
            changeOwnerTime_ = other.changeOwnerTime_;
            chatGroupid_ = other.chatGroupid_;
            canSeeMemberAnnounce_ = other.canSeeMemberAnnounce_;
            createType_ = other.createType_;
            // A nested message is cloned only when present and a null stays null. The copy
            // therefore keeps the same present-or-absent state that Equals, CalculateSize and
            // InternalWriteTo test.
            saplingData_ = other.saplingData_ != null ? other.saplingData_.Clone() : null;
            resourceData_ = other.resourceData_ != null ? other.resourceData_.Clone() : null;
            weekResetTime_ = other.weekResetTime_;
            dayResetTime_ = other.dayResetTime_;
            conveneData_ = other.conveneData_ != null ? other.conveneData_.Clone() : null;
            availablebackground_ = other.availablebackground_.Clone();
            seasonState_ = other.seasonState_ != null ? other.seasonState_.Clone() : null;
            lastUpdateTime_ = other.lastUpdateTime_;
            // Unrecognised fields are cloned too, so the copy writes out the same extra fields
            // that the source carried.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AdventureGroupBaseInfo Clone() {
            // Clone relies entirely on the copy constructor. A field added to the message but not
            // to that constructor would be dropped from every clone.
            return new AdventureGroupBaseInfo(this);
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 1;
        /// <summary>
        /// Strings start empty, not null, and the setter throws ArgumentNullException on null.
        /// Name.Length can therefore be read without a null check in the write, size, merge and
        /// hash code paths.
        /// </summary>
        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
            get { return name_; }
            set {
                name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "level" field.</summary>
        public const int LevelFieldNumber = 2;
        /// <summary>
        /// Level is an int32 varint on the wire, and 0 is its unset value, which is never written.
        /// A negative value costs ten payload bytes because int32 varints sign-extend to 64 bits:
        /// Level = -1 takes 1 tag byte plus 10, so 11 bytes.
        /// </summary>
        private int level_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Level {
            get { return level_; }
            set {
                level_ = value;
            }
        }

        /// <summary>Field number for the "announce" field.</summary>
        public const int AnnounceFieldNumber = 3;
        private string announce_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Announce {
            get { return announce_; }
            set {
                announce_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "createTime" field.</summary>
        public const int CreateTimeFieldNumber = 4;
        private int createTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CreateTime {
            get { return createTime_; }
            set {
                createTime_ = value;
            }
        }

        /// <summary>Field number for the "status" field.</summary>
        public const int StatusFieldNumber = 5;
        private int status_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Status {
            get { return status_; }
            set {
                status_ = value;
            }
        }

        /// <summary>Field number for the "label" field.</summary>
        public const int LabelFieldNumber = 6;
        /// <summary>
        /// Tag 50 is field 6 with wire type 2 (6 &lt;&lt; 3 | 2), so Label is written packed: one
        /// tag, one length, then the varints back to back. For Label = [1, 300] that is tag 50,
        /// length 3, one byte for 1 and two for 300, so five bytes in all.
        /// </summary>
        private static readonly pb::FieldCodec<int> _repeated_label_codec
            = pb::FieldCodec.ForInt32(50);
        /// <summary>
        /// The list is readonly and has no setter. Callers change its contents in place, and both
        /// merging and parsing append to it rather than replace it.
        /// </summary>
        private readonly pbc::RepeatedField<int> label_ = new pbc::RepeatedField<int>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<int> Label {
            get { return label_; }
        }

        /// <summary>Field number for the "autoAgreeHelperApply" field.</summary>
        public const int AutoAgreeHelperApplyFieldNumber = 7;
        /// <summary>
        /// A bool is written only when true. False is the default, so it is left out and a reader
        /// restores it from its absence.
        /// </summary>
        private bool autoAgreeHelperApply_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AutoAgreeHelperApply {
            get { return autoAgreeHelperApply_; }
            set {
                autoAgreeHelperApply_ = value;
            }
        }

        /// <summary>Field number for the "background" field.</summary>
        public const int BackgroundFieldNumber = 8;
        private int background_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Background {
            get { return background_; }
            set {
                background_ = value;
            }
        }

        /// <summary>Field number for the "owner" field.</summary>
        public const int OwnerFieldNumber = 9;
        /// <summary>
        /// Owner is the only 64-bit field. It uses the int64 varint helpers, and 0L counts as
        /// unset.
        /// </summary>
        private long owner_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Owner {
            get { return owner_; }
            set {
                owner_ = value;
            }
        }

        /// <summary>Field number for the "autoAgreeApply" field.</summary>
        public const int AutoAgreeApplyFieldNumber = 10;
        private bool autoAgreeApply_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AutoAgreeApply {
            get { return autoAgreeApply_; }
            set {
                autoAgreeApply_ = value;
            }
        }

        /// <summary>Field number for the "recruitTime" field.</summary>
        public const int RecruitTimeFieldNumber = 11;
        private int recruitTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RecruitTime {
            get { return recruitTime_; }
            set {
                recruitTime_ = value;
            }
        }

        /// <summary>Field number for the "changeOwnerTime" field.</summary>
        public const int ChangeOwnerTimeFieldNumber = 12;
        private int changeOwnerTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ChangeOwnerTime {
            get { return changeOwnerTime_; }
            set {
                changeOwnerTime_ = value;
            }
        }

        /// <summary>Field number for the "chatGroupid" field.</summary>
        public const int ChatGroupidFieldNumber = 13;
        private string chatGroupid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ChatGroupid {
            get { return chatGroupid_; }
            set {
                chatGroupid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "canSeeMemberAnnounce" field.</summary>
        public const int CanSeeMemberAnnounceFieldNumber = 14;
        private bool canSeeMemberAnnounce_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool CanSeeMemberAnnounce {
            get { return canSeeMemberAnnounce_; }
            set {
                canSeeMemberAnnounce_ = value;
            }
        }

        /// <summary>Field number for the "createType" field.</summary>
        public const int CreateTypeFieldNumber = 15;
        /// <summary>
        /// CreateTypeNone is the default. Like any default, it is not written, and a reader that sees no
        /// field 15 restores CreateTypeNone.
        /// </summary>
        private global::Romsg.AdventureGroupCreateType createType_ = global::Romsg.AdventureGroupCreateType.CreateTypeNone;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureGroupCreateType CreateType {
            get { return createType_; }
            set {
                createType_ = value;
            }
        }

        /// <summary>Field number for the "saplingData" field.</summary>
        public const int SaplingDataFieldNumber = 16;
        /// <summary>
        /// Nested message fields have no default instance, and null means absent. The setter
        /// accepts null, which clears the field so it is neither written nor counted in the size.
        /// </summary>
        private global::Romsg.SaplingData saplingData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.SaplingData SaplingData {
            get { return saplingData_; }
            set {
                saplingData_ = value;
            }
        }

        /// <summary>Field number for the "resourceData" field.</summary>
        public const int ResourceDataFieldNumber = 17;
        private global::Romsg.Resource resourceData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.Resource ResourceData {
            get { return resourceData_; }
            set {
                resourceData_ = value;
            }
        }

        /// <summary>Field number for the "weekResetTime" field.</summary>
        public const int WeekResetTimeFieldNumber = 18;
        private int weekResetTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int WeekResetTime {
            get { return weekResetTime_; }
            set {
                weekResetTime_ = value;
            }
        }

        /// <summary>Field number for the "dayResetTime" field.</summary>
        public const int DayResetTimeFieldNumber = 19;
        private int dayResetTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int DayResetTime {
            get { return dayResetTime_; }
            set {
                dayResetTime_ = value;
            }
        }

        /// <summary>Field number for the "conveneData" field.</summary>
        public const int ConveneDataFieldNumber = 20;
        private global::Romsg.ConveneData conveneData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.ConveneData ConveneData {
            get { return conveneData_; }
            set {
                conveneData_ = value;
            }
        }

        /// <summary>Field number for the "availablebackground" field.</summary>
        public const int AvailablebackgroundFieldNumber = 21;
        /// <summary>
        /// Tag 170 is field 21 with wire type 2 (21 &lt;&lt; 3 | 2). Because 170 is above 127 it
        /// takes two varint bytes, so this packed list starts with the bytes 170, 1 followed by the
        /// length.
        /// </summary>
        private static readonly pb::FieldCodec<int> _repeated_availablebackground_codec
            = pb::FieldCodec.ForInt32(170);
        private readonly pbc::RepeatedField<int> availablebackground_ = new pbc::RepeatedField<int>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<int> Availablebackground {
            get { return availablebackground_; }
        }

        /// <summary>Field number for the "seasonState" field.</summary>
        public const int SeasonStateFieldNumber = 22;
        private global::Romsg.SeasonState seasonState_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.SeasonState SeasonState {
            get { return seasonState_; }
            set {
                seasonState_ = value;
            }
        }

        /// <summary>Field number for the "lastUpdateTime" field.</summary>
        public const int LastUpdateTimeFieldNumber = 23;
        private int lastUpdateTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int LastUpdateTime {
            get { return lastUpdateTime_; }
            set {
                lastUpdateTime_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // Any object that is not an AdventureGroupBaseInfo turns into null through the as cast
            // and so compares unequal.
            return Equals(other as AdventureGroupBaseInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AdventureGroupBaseInfo other) {
            // Compares field by field by value. Strings use ==, lists compare element by element
            // through RepeatedField.Equals, and nested messages use static object.Equals, which
            // calls their own Equals when both sides are present. A present but empty nested
            // message differs from a null one, because object.Equals is false when only one side
            // is null.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Name != other.Name) return false;
            if (Level != other.Level) return false;
            if (Announce != other.Announce) return false;
            if (CreateTime != other.CreateTime) return false;
            if (Status != other.Status) return false;
            if(!label_.Equals(other.label_)) return false;
            if (AutoAgreeHelperApply != other.AutoAgreeHelperApply) return false;
            if (Background != other.Background) return false;
            if (Owner != other.Owner) return false;
            if (AutoAgreeApply != other.AutoAgreeApply) return false;
            if (RecruitTime != other.RecruitTime) return false;
            if (ChangeOwnerTime != other.ChangeOwnerTime) return false;
            if (ChatGroupid != other.ChatGroupid) return false;
            if (CanSeeMemberAnnounce != other.CanSeeMemberAnnounce) return false;
            if (CreateType != other.CreateType) return false;
            if (!object.Equals(SaplingData, other.SaplingData)) return false;
            if (!object.Equals(ResourceData, other.ResourceData)) return false;
            if (WeekResetTime != other.WeekResetTime) return false;
            if (DayResetTime != other.DayResetTime) return false;
            if (!object.Equals(ConveneData, other.ConveneData)) return false;
            if(!availablebackground_.Equals(other.availablebackground_)) return false;
            if (!object.Equals(SeasonState, other.SeasonState)) return false;
            if (LastUpdateTime != other.LastUpdateTime) return false;
            // Unrecognised fields also count: two messages with the same known values but
            // different extra data are unequal. Two null sets are equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // The hash starts at 1 and XORs in each field's hash only when that field is set,
            // using the same default tests as InternalWriteTo, so equal messages hash alike. XOR
            // ignores order, so two ints with the same value cancel. With Level = 7 and Status = 7
            // and nothing else set, the hash is 1 ^ 7 ^ 7 = 1, the same as for an empty message.
            int hash = 1;
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Level != 0) hash ^= Level.GetHashCode();
            if (Announce.Length != 0) hash ^= Announce.GetHashCode();
            if (CreateTime != 0) hash ^= CreateTime.GetHashCode();
            if (Status != 0) hash ^= Status.GetHashCode();
            // Each list is always mixed in, even when empty, because RepeatedField gives a hash
            // for every state.
            hash ^= label_.GetHashCode();
            if (AutoAgreeHelperApply != false) hash ^= AutoAgreeHelperApply.GetHashCode();
            if (Background != 0) hash ^= Background.GetHashCode();
            if (Owner != 0L) hash ^= Owner.GetHashCode();
            if (AutoAgreeApply != false) hash ^= AutoAgreeApply.GetHashCode();
            if (RecruitTime != 0) hash ^= RecruitTime.GetHashCode();
            if (ChangeOwnerTime != 0) hash ^= ChangeOwnerTime.GetHashCode();
            if (ChatGroupid.Length != 0) hash ^= ChatGroupid.GetHashCode();
            if (CanSeeMemberAnnounce != false) hash ^= CanSeeMemberAnnounce.GetHashCode();
            if (CreateType != global::Romsg.AdventureGroupCreateType.CreateTypeNone) hash ^= CreateType.GetHashCode();
            if (saplingData_ != null) hash ^= SaplingData.GetHashCode();
            if (resourceData_ != null) hash ^= ResourceData.GetHashCode();
            if (WeekResetTime != 0) hash ^= WeekResetTime.GetHashCode();
            if (DayResetTime != 0) hash ^= DayResetTime.GetHashCode();
            if (conveneData_ != null) hash ^= ConveneData.GetHashCode();
            hash ^= availablebackground_.GetHashCode();
            if (seasonState_ != null) hash ^= SeasonState.GetHashCode();
            if (LastUpdateTime != 0) hash ^= LastUpdateTime.GetHashCode();
            // The unrecognised fields join the hash only when some exist, which keeps it
            // consistent with Equals.
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // JsonFormatter.ToDiagnosticString renders the fields as JSON text for logs and the
            // debugger display.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage passes control to InternalWriteTo below, the one place where the
            // encoding is spelled out.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Scalars and strings equal to their default (0, false, empty string, or the CreateTypeNone
            // create type) are skipped, so a reader sees them as unset. This order of fields must
            // match what CalculateSize counts.
            if (Name.Length != 0) {
                // Tag 10 is field 1 with wire type 2, length-delimited (1 << 3 | 2). The string
                // follows as a varint length and then its UTF-8 bytes.
                output.WriteRawTag(10);
                output.WriteString(Name);
            }
            if (Level != 0) {
                // Tag 16 is field 2 with wire type 0, a varint (2 << 3 | 0). Every int and bool
                // field from here on follows this pattern with its own field number.
                output.WriteRawTag(16);
                output.WriteInt32(Level);
            }
            if (Announce.Length != 0) {
                output.WriteRawTag(26);
                output.WriteString(Announce);
            }
            if (CreateTime != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(CreateTime);
            }
            if (Status != 0) {
                output.WriteRawTag(40);
                output.WriteInt32(Status);
            }
            // The repeated list writes its own tag through the codec and writes nothing when it is
            // empty, so no test is needed here.
            label_.WriteTo(ref output, _repeated_label_codec);
            if (AutoAgreeHelperApply != false) {
                output.WriteRawTag(56);
                output.WriteBool(AutoAgreeHelperApply);
            }
            if (Background != 0) {
                output.WriteRawTag(64);
                output.WriteInt32(Background);
            }
            if (Owner != 0L) {
                output.WriteRawTag(72);
                output.WriteInt64(Owner);
            }
            if (AutoAgreeApply != false) {
                output.WriteRawTag(80);
                output.WriteBool(AutoAgreeApply);
            }
            if (RecruitTime != 0) {
                output.WriteRawTag(88);
                output.WriteInt32(RecruitTime);
            }
            if (ChangeOwnerTime != 0) {
                output.WriteRawTag(96);
                output.WriteInt32(ChangeOwnerTime);
            }
            if (ChatGroupid.Length != 0) {
                output.WriteRawTag(106);
                output.WriteString(ChatGroupid);
            }
            if (CanSeeMemberAnnounce != false) {
                output.WriteRawTag(112);
                output.WriteBool(CanSeeMemberAnnounce);
            }
            if (CreateType != global::Romsg.AdventureGroupCreateType.CreateTypeNone) {
                output.WriteRawTag(120);
                // The enum goes out as its int value, so a number with no named member still
                // survives a round trip.
                output.WriteEnum((int) CreateType);
            }
            if (saplingData_ != null) {
                // Fields numbered 16 and up need a two-byte tag. Field 16 with wire type 2 gives
                // 130, which as a varint is the bytes 130 and then 1.
                output.WriteRawTag(130, 1);
                // WriteMessage writes the nested message's length and then its contents. A present
                // but empty nested message still writes its tag and a zero length, so its presence
                // survives.
                output.WriteMessage(SaplingData);
            }
            if (resourceData_ != null) {
                output.WriteRawTag(138, 1);
                output.WriteMessage(ResourceData);
            }
            if (WeekResetTime != 0) {
                output.WriteRawTag(144, 1);
                output.WriteInt32(WeekResetTime);
            }
            if (DayResetTime != 0) {
                output.WriteRawTag(152, 1);
                output.WriteInt32(DayResetTime);
            }
            if (conveneData_ != null) {
                output.WriteRawTag(162, 1);
                output.WriteMessage(ConveneData);
            }
            availablebackground_.WriteTo(ref output, _repeated_availablebackground_codec);
            if (seasonState_ != null) {
                output.WriteRawTag(178, 1);
                output.WriteMessage(SeasonState);
            }
            if (LastUpdateTime != 0) {
                output.WriteRawTag(184, 1);
                output.WriteInt32(LastUpdateTime);
            }
            if (_unknownFields != null) {
                // Unrecognised fields are written last, after all known fields.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // For each set field, adds the tag width plus the payload size, using the same
            // skip-if-default tests as InternalWriteTo. If the two disagreed, a declared length
            // would not match the bytes actually written. A tag costs 1 byte for fields 1 to 15
            // and 2 bytes from field 16 on. For example, Name = "abc" costs 1 for tag 10, 1 for
            // the length and 3 for the bytes, 5 in all.
            int size = 0;
            if (Name.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
            }
            if (Level != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
            }
            if (Announce.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Announce);
            }
            if (CreateTime != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(CreateTime);
            }
            if (Status != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Status);
            }
            // The list computes its own share, including the tag and the packed length, and
            // returns 0 when it is empty.
            size += label_.CalculateSize(_repeated_label_codec);
            if (AutoAgreeHelperApply != false) {
                // A set bool always costs two bytes: one tag byte and the single byte for true.
                size += 1 + 1;
            }
            if (Background != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Background);
            }
            if (Owner != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(Owner);
            }
            if (AutoAgreeApply != false) {
                size += 1 + 1;
            }
            if (RecruitTime != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(RecruitTime);
            }
            if (ChangeOwnerTime != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChangeOwnerTime);
            }
            if (ChatGroupid.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ChatGroupid);
            }
            if (CanSeeMemberAnnounce != false) {
                size += 1 + 1;
            }
            if (CreateType != global::Romsg.AdventureGroupCreateType.CreateTypeNone) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) CreateType);
            }
            if (saplingData_ != null) {
                // Here the tag is counted as 2 because the field number is above 15.
                // ComputeMessageSize covers the length prefix plus the nested message's own size.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(SaplingData);
            }
            if (resourceData_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResourceData);
            }
            if (WeekResetTime != 0) {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(WeekResetTime);
            }
            if (DayResetTime != 0) {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(DayResetTime);
            }
            if (conveneData_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ConveneData);
            }
            size += availablebackground_.CalculateSize(_repeated_availablebackground_codec);
            if (seasonState_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonState);
            }
            if (LastUpdateTime != 0) {
                size += 2 + pb::CodedOutputStream.ComputeInt32Size(LastUpdateTime);
            }
            if (_unknownFields != null) {
                // Unrecognised fields add their stored size so the total matches what
                // InternalWriteTo emits.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AdventureGroupBaseInfo other) {
            // A null source is ignored rather than thrown on.
            if (other == null) {
                return;
            }
            // Each scalar or string is copied only when it is set in other, so a default there
            // never clears a value here. Merging a source with Level 0 into a target with Level 3
            // leaves 3.
            if (other.Name.Length != 0) {
                Name = other.Name;
            }
            if (other.Level != 0) {
                Level = other.Level;
            }
            if (other.Announce.Length != 0) {
                Announce = other.Announce;
            }
            if (other.CreateTime != 0) {
                CreateTime = other.CreateTime;
            }
            if (other.Status != 0) {
                Status = other.Status;
            }
            // Lists are appended, not replaced, and duplicates are kept: Label [1, 2] merged with
            // [3] gives [1, 2, 3].
            label_.Add(other.label_);
            if (other.AutoAgreeHelperApply != false) {
                AutoAgreeHelperApply = other.AutoAgreeHelperApply;
            }
            if (other.Background != 0) {
                Background = other.Background;
            }
            if (other.Owner != 0L) {
                Owner = other.Owner;
            }
            if (other.AutoAgreeApply != false) {
                AutoAgreeApply = other.AutoAgreeApply;
            }
            if (other.RecruitTime != 0) {
                RecruitTime = other.RecruitTime;
            }
            if (other.ChangeOwnerTime != 0) {
                ChangeOwnerTime = other.ChangeOwnerTime;
            }
            if (other.ChatGroupid.Length != 0) {
                ChatGroupid = other.ChatGroupid;
            }
            if (other.CanSeeMemberAnnounce != false) {
                CanSeeMemberAnnounce = other.CanSeeMemberAnnounce;
            }
            if (other.CreateType != global::Romsg.AdventureGroupCreateType.CreateTypeNone) {
                CreateType = other.CreateType;
            }
            // other's nested message is passed to this one's MergeFrom instead of replacing the
            // reference. An empty target is created first when none exists, so the two objects
            // stay separate instances.
            if (other.saplingData_ != null) {
                if (saplingData_ == null) {
                    SaplingData = new global::Romsg.SaplingData();
                }
                SaplingData.MergeFrom(other.SaplingData);
            }
            if (other.resourceData_ != null) {
                if (resourceData_ == null) {
                    ResourceData = new global::Romsg.Resource();
                }
                ResourceData.MergeFrom(other.ResourceData);
            }
            if (other.WeekResetTime != 0) {
                WeekResetTime = other.WeekResetTime;
            }
            if (other.DayResetTime != 0) {
                DayResetTime = other.DayResetTime;
            }
            if (other.conveneData_ != null) {
                if (conveneData_ == null) {
                    ConveneData = new global::Romsg.ConveneData();
                }
                ConveneData.MergeFrom(other.ConveneData);
            }
            availablebackground_.Add(other.availablebackground_);
            if (other.seasonState_ != null) {
                if (seasonState_ == null) {
                    SeasonState = new global::Romsg.SeasonState();
                }
                SeasonState.MergeFrom(other.SeasonState);
            }
            if (other.LastUpdateTime != 0) {
                LastUpdateTime = other.LastUpdateTime;
            }
            // The unrecognised field sets of both messages are combined into this one.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage runs InternalMergeFrom below. Parsing into an instance that already
            // holds data merges into it; it does not reset it first.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // Reads tags until ReadTag returns 0, which marks the end of the input or of the
            // current nested message. A tag's low three bits are the wire type and the rest is the
            // field number. The switch matches the whole tag, so a known field arriving with a
            // different wire type goes to default and is kept as unknown. For example, field 2
            // with wire type 2 is tag 18, which no case handles.
            while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
                    default:
                        // An unrecognised tag is read together with its payload into
                        // _unknownFields, and the set is created on first use. Skipping it would
                        // lose it; keeping it lets later writes reproduce it.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Values go through the property setters. When a scalar tag appears twice,
                        // the later value overwrites the earlier, so the last occurrence wins.
                        Name = input.ReadString();
                        break;
                    }
                    case 16: {
                        Level = input.ReadInt32();
                        break;
                    }
                    case 26: {
                        Announce = input.ReadString();
                        break;
                    }
                    case 32: {
                        CreateTime = input.ReadInt32();
                        break;
                    }
                    case 40: {
                        Status = input.ReadInt32();
                        break;
                    }
                    // Both encodings of field 6 are accepted: 50 is the packed form and 48 (6 << 3
                    // | 0) is a single unpacked value. AddEntriesFrom appends in either case.
                    case 50:
                    case 48: {
                        label_.AddEntriesFrom(ref input, _repeated_label_codec);
                        break;
                    }
                    case 56: {
                        AutoAgreeHelperApply = input.ReadBool();
                        break;
                    }
                    case 64: {
                        Background = input.ReadInt32();
                        break;
                    }
                    case 72: {
                        Owner = input.ReadInt64();
                        break;
                    }
                    case 80: {
                        AutoAgreeApply = input.ReadBool();
                        break;
                    }
                    case 88: {
                        RecruitTime = input.ReadInt32();
                        break;
                    }
                    case 96: {
                        ChangeOwnerTime = input.ReadInt32();
                        break;
                    }
                    case 106: {
                        ChatGroupid = input.ReadString();
                        break;
                    }
                    case 112: {
                        CanSeeMemberAnnounce = input.ReadBool();
                        break;
                    }
                    case 120: {
                        // Any int is cast to the enum, so a number with no named member is stored
                        // as that number rather than rejected.
                        CreateType = (global::Romsg.AdventureGroupCreateType) input.ReadEnum();
                        break;
                    }
                    case 130: {
                        // A second occurrence of field 16 merges into the instance made by the
                        // first instead of replacing it. The other three nested message cases
                        // below do the same.
                        if (saplingData_ == null) {
                            SaplingData = new global::Romsg.SaplingData();
                        }
                        input.ReadMessage(SaplingData);
                        break;
                    }
                    case 138: {
                        if (resourceData_ == null) {
                            ResourceData = new global::Romsg.Resource();
                        }
                        input.ReadMessage(ResourceData);
                        break;
                    }
                    case 144: {
                        WeekResetTime = input.ReadInt32();
                        break;
                    }
                    case 152: {
                        DayResetTime = input.ReadInt32();
                        break;
                    }
                    case 162: {
                        if (conveneData_ == null) {
                            ConveneData = new global::Romsg.ConveneData();
                        }
                        input.ReadMessage(ConveneData);
                        break;
                    }
                    // Field 21 gets the same two-form handling as Label: 170 for the packed form
                    // and 168 for single values.
                    case 170:
                    case 168: {
                        availablebackground_.AddEntriesFrom(ref input, _repeated_availablebackground_codec);
                        break;
                    }
                    case 178: {
                        if (seasonState_ == null) {
                            SeasonState = new global::Romsg.SeasonState();
                        }
                        input.ReadMessage(SeasonState);
                        break;
                    }
                    case 184: {
                        // The switch sees the decoded tag value 23 << 3 | 0 = 184, not the two raw
                        // bytes 184, 1 that carry it on the wire.
                        LastUpdateTime = input.ReadInt32();
                        break;
                    }
                }
            }
        }
    }
}
