/*
 * Stores a member record and converts it to and from the protobuf binary format. The record holds
 * a player id, a name, numeric counters and times, a long-to-long activity map and two lists of
 * nested messages. Scalar values sit in private backing fields behind properties, while the map
 * and lists are get-only collections that callers change in place. Writing goes through WriteTo
 * into InternalWriteTo, which must emit exactly the bytes CalculateSize predicts. Parsing goes
 * through Parser or MergeFrom into InternalMergeFrom, which dispatches on each wire tag and keeps
 * unrecognised tags so they survive a round trip. The copy constructor, Equals, GetHashCode, both
 * write paths and both merge paths walk the same field list, so a new field has to be added to
 * each of them.
 */
using System;

namespace Romsg {
    /// <summary>
    /// The debugger shows the JSON text from ToString instead of the type name, and nq drops the
    /// surrounding quotes.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class DBGuildMember : global::Google.Protobuf.IMessage<DBGuildMember>, global::Google.Protobuf.IMessage, global::System.IEquatable<DBGuildMember>, global::Google.Protobuf.IDeepCloneable<DBGuildMember>, global::Google.Protobuf.IBufferMessage {
        /// <summary>
        /// One parser instance is shared by all callers, and its factory gives each parse a fresh
        /// empty instance, so parsed messages never share state with each other.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<DBGuildMember> _parser = new global::Google.Protobuf.MessageParser<DBGuildMember>(() => new DBGuildMember());
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<DBGuildMember> Parser {
            get {
                return _parser;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get {
                // Index 4 selects the fifth message type in the MGGuildReflection file descriptor,
                // so this index has to follow any change in the order of messages in that
                // descriptor.
                return global::Romsg.MGGuildReflection.Descriptor.MessageTypes[4];
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
            get {
                return Descriptor;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBGuildMember() {
            // Name starts as an empty string rather than null. GetHashCode, CalculateSize,
            // InternalWriteTo and MergeFrom read Name.Length without a null check, so this
            // default, together with the null check in the setter, keeps those calls from
            // throwing.
            name_ = "";
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBGuildMember(DBGuildMember other) : this() {
            playerID_ = other.playerID_;
            name_ = other.name_;
            level_ = other.level_;
            fightPower_ = other.fightPower_;
            career_ = other.career_;
            curContribute_ = other.curContribute_;
            historyContribute_ = other.historyContribute_;
            offlineTime_ = other.offlineTime_;
            title_ = other.title_;
            // The map and both lists are cloned instead of shared, so changing the copy's
            // collections leaves the source's untouched. The scalars and the string are immutable
            // values and are copied directly.
            activityInfo_ = other.activityInfo_.Clone();
            baseActivity_ = other.baseActivity_;
            enterTime_ = other.enterTime_;
            lastWeekContribute_ = other.lastWeekContribute_;
            lastWeekContribute2_ = other.lastWeekContribute2_;
            lastGuildId_ = other.lastGuildId_;
            mapId_ = other.mapId_;
            contributeMoney_ = other.contributeMoney_;
            bonusItems_ = other.bonusItems_.Clone();
            snapshotPBonusData_ = other.snapshotPBonusData_.Clone();
            hasSendActivityBonus_ = other.hasSendActivityBonus_;
            totalActive_ = other.totalActive_;
            createAccountTime_ = other.createAccountTime_;
            bornAreaId_ = other.bornAreaId_;
            // Unknown fields are cloned as well, so bytes from unrecognised tags carry over to the
            // copy and are written again when it is serialised.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DBGuildMember Clone() {
            // Returns a deep copy through the copy constructor, which is also what IDeepCloneable
            // callers receive.
            return new DBGuildMember(this);
        }
        /// <summary>
        /// Field numbers identify each value on the wire. The tags in InternalMergeFrom are the
        /// field number times eight plus the wire type. For example, PlayerID is 1*8+0 = 8 for a
        /// varint, and Name is 2*8+2 = 18 for a length-delimited string.
        /// </summary>
        public const int PlayerIDFieldNumber = 1;
        private long playerID_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PlayerID {
            get {
                return playerID_;
            }
            set {
                playerID_ = value;
            }
        }
        public const int NameFieldNumber = 2;
        private string name_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
            get {
                return name_;
            }
            set {
                // Null is rejected with an exception instead of being stored, which keeps the
                // non-null rule the constructor starts. An empty string is allowed and means the
                // field is not written at all.
                name_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        public const int LevelFieldNumber = 3;
        private long level_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Level {
            get {
                return level_;
            }
            set {
                level_ = value;
            }
        }
        public const int FightPowerFieldNumber = 4;
        private long fightPower_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long FightPower {
            get {
                return fightPower_;
            }
            set {
                fightPower_ = value;
            }
        }
        public const int CareerFieldNumber = 5;
        private long career_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Career {
            get {
                return career_;
            }
            set {
                career_ = value;
            }
        }
        public const int CurContributeFieldNumber = 6;
        private long curContribute_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long CurContribute {
            get {
                return curContribute_;
            }
            set {
                curContribute_ = value;
            }
        }
        public const int HistoryContributeFieldNumber = 7;
        private long historyContribute_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long HistoryContribute {
            get {
                return historyContribute_;
            }
            set {
                historyContribute_ = value;
            }
        }
        public const int OfflineTimeFieldNumber = 8;
        private long offlineTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long OfflineTime {
            get {
                return offlineTime_;
            }
            set {
                offlineTime_ = value;
            }
        }
        public const int TitleFieldNumber = 9;
        private long title_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Title {
            get {
                return title_;
            }
            set {
                title_ = value;
            }
        }
        public const int ActivityInfoFieldNumber = 10;
        /// <summary>
        /// Each map entry travels as a nested record under tag 82, which is field 10 with wire type
        /// 2 (10*8+2). Inside it, the key uses tag 8 and the value uses tag 16 (fields 1 and 2 as
        /// varints), and 0 is the default for both.
        /// </summary>
        private static readonly global::Google.Protobuf.Collections.MapField<long, long>.Codec _map_activityInfo_codec = new global::Google.Protobuf.Collections.MapField<long, long>.Codec(global::Google.Protobuf.FieldCodec.ForInt64(8, 0L), global::Google.Protobuf.FieldCodec.ForInt64(16, 0L), 82);
        /// <summary>
        /// The map is created with the object and is only handed out by reference, never replaced.
        /// MergeFrom and parsing add entries to this same instance.
        /// </summary>
        private global::Google.Protobuf.Collections.MapField<long, long> activityInfo_ = new global::Google.Protobuf.Collections.MapField<long, long>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.MapField<long, long> ActivityInfo {
            get {
                return activityInfo_;
            }
        }
        public const int BaseActivityFieldNumber = 11;
        private long baseActivity_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long BaseActivity {
            get {
                return baseActivity_;
            }
            set {
                baseActivity_ = value;
            }
        }
        public const int EnterTimeFieldNumber = 12;
        private long enterTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long EnterTime {
            get {
                return enterTime_;
            }
            set {
                enterTime_ = value;
            }
        }
        public const int LastWeekContributeFieldNumber = 13;
        private long lastWeekContribute_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long LastWeekContribute {
            get {
                return lastWeekContribute_;
            }
            set {
                lastWeekContribute_ = value;
            }
        }
        public const int LastWeekContribute2FieldNumber = 14;
        private long lastWeekContribute2_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long LastWeekContribute2 {
            get {
                return lastWeekContribute2_;
            }
            set {
                lastWeekContribute2_ = value;
            }
        }
        /// <summary>
        /// Field numbers jump here and further on: 15, 17, 23 and 24 are not declared. Tags with
        /// those numbers fall to the default branch of InternalMergeFrom and are kept as unknown
        /// fields.
        /// </summary>
        public const int LastGuildIdFieldNumber = 16;
        private long lastGuildId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long LastGuildId {
            get {
                return lastGuildId_;
            }
            set {
                lastGuildId_ = value;
            }
        }
        public const int MapIdFieldNumber = 18;
        private long mapId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MapId {
            get {
                return mapId_;
            }
            set {
                mapId_ = value;
            }
        }
        public const int ContributeMoneyFieldNumber = 19;
        private long contributeMoney_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ContributeMoney {
            get {
                return contributeMoney_;
            }
            set {
                contributeMoney_ = value;
            }
        }
        public const int BonusItemsFieldNumber = 20;
        /// <summary>
        /// Tag 162 is field 20 with wire type 2 (20*8+2). Each element is a length-prefixed
        /// ItemBaseInfo, read by that type's own parser.
        /// </summary>
        private static readonly global::Google.Protobuf.FieldCodec<global::Romsg.ItemBaseInfo> _repeated_bonusItems_codec = global::Google.Protobuf.FieldCodec.ForMessage(162, global::Romsg.ItemBaseInfo.Parser);
        /// <summary>
        /// Like the map, this list is only exposed through a getter, so it is filled by Add calls,
        /// MergeFrom or parsing.
        /// </summary>
        private global::Google.Protobuf.Collections.RepeatedField<global::Romsg.ItemBaseInfo> bonusItems_ = new global::Google.Protobuf.Collections.RepeatedField<global::Romsg.ItemBaseInfo>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<global::Romsg.ItemBaseInfo> BonusItems {
            get {
                return bonusItems_;
            }
        }
        public const int SnapshotPBonusDataFieldNumber = 21;
        /// <summary>
        /// Tag 170 is field 21 with wire type 2 (21*8+2). Each element is one length-prefixed
        /// snapshotPositionAndBonus.
        /// </summary>
        private static readonly global::Google.Protobuf.FieldCodec<global::Romsg.snapshotPositionAndBonus> _repeated_snapshotPBonusData_codec = global::Google.Protobuf.FieldCodec.ForMessage(170, global::Romsg.snapshotPositionAndBonus.Parser);
        private global::Google.Protobuf.Collections.RepeatedField<global::Romsg.snapshotPositionAndBonus> snapshotPBonusData_ = new global::Google.Protobuf.Collections.RepeatedField<global::Romsg.snapshotPositionAndBonus>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<global::Romsg.snapshotPositionAndBonus> SnapshotPBonusData {
            get {
                return snapshotPBonusData_;
            }
        }
        public const int HasSendActivityBonusFieldNumber = 22;
        private bool hasSendActivityBonus_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasSendActivityBonus {
            get {
                return hasSendActivityBonus_;
            }
            set {
                hasSendActivityBonus_ = value;
            }
        }
        public const int TotalActiveFieldNumber = 25;
        private long totalActive_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TotalActive {
            get {
                return totalActive_;
            }
            set {
                totalActive_ = value;
            }
        }
        public const int CreateAccountTimeFieldNumber = 26;
        /// <summary>
        /// This is the only 32-bit numeric field. It is written with WriteInt32, where a negative
        /// value is sign-extended and still costs ten bytes.
        /// </summary>
        private int createAccountTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CreateAccountTime {
            get {
                return createAccountTime_;
            }
            set {
                createAccountTime_ = value;
            }
        }
        public const int BornAreaIdFieldNumber = 27;
        private long bornAreaId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long BornAreaId {
            get {
                return bornAreaId_;
            }
            set {
                bornAreaId_ = value;
            }
        }
        /// <summary>
        /// Holds fields read from the wire that this type does not recognise. It stays null until
        /// such a field is parsed or merged, which is why the hash, size and write paths test it
        /// for null first.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // The as cast turns null or any other type into null, which the typed overload then
            // reports as unequal.
            return Equals(other as DBGuildMember);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DBGuildMember other) {
            // Comparing against null is false, and comparing an instance with itself
            // short-circuits to true before any field is read.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (PlayerID != other.PlayerID) return false;
            if (Name != other.Name) return false;
            if (Level != other.Level) return false;
            if (FightPower != other.FightPower) return false;
            if (Career != other.Career) return false;
            if (CurContribute != other.CurContribute) return false;
            if (HistoryContribute != other.HistoryContribute) return false;
            if (OfflineTime != other.OfflineTime) return false;
            if (Title != other.Title) return false;
            // The map and the lists are compared by content, not by reference. List comparison is
            // element by element in order, so the same items in a different order are unequal.
            if (!ActivityInfo.Equals(other.ActivityInfo)) return false;
            if (BaseActivity != other.BaseActivity) return false;
            if (EnterTime != other.EnterTime) return false;
            if (LastWeekContribute != other.LastWeekContribute) return false;
            if (LastWeekContribute2 != other.LastWeekContribute2) return false;
            if (LastGuildId != other.LastGuildId) return false;
            if (MapId != other.MapId) return false;
            if (ContributeMoney != other.ContributeMoney) return false;
            if (!bonusItems_.Equals(other.bonusItems_)) return false;
            if (!snapshotPBonusData_.Equals(other.snapshotPBonusData_)) return false;
            if (HasSendActivityBonus != other.HasSendActivityBonus) return false;
            if (TotalActive != other.TotalActive) return false;
            if (CreateAccountTime != other.CreateAccountTime) return false;
            if (BornAreaId != other.BornAreaId) return false;
            // The static object.Equals treats two null sets as equal, so two messages that never
            // saw unknown fields still compare equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // The hash starts at 1 and is combined with XOR. Scalars at their default value are
            // skipped, so a zero field contributes nothing. For example, PlayerID 3 alone gives 1
            // ^ 3 = 2 before the collection hashes are mixed in.
            int hash = 1;
            if (PlayerID != 0L) hash ^= PlayerID.GetHashCode();
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Level != 0L) hash ^= Level.GetHashCode();
            if (FightPower != 0L) hash ^= FightPower.GetHashCode();
            if (Career != 0L) hash ^= Career.GetHashCode();
            if (CurContribute != 0L) hash ^= CurContribute.GetHashCode();
            if (HistoryContribute != 0L) hash ^= HistoryContribute.GetHashCode();
            if (OfflineTime != 0L) hash ^= OfflineTime.GetHashCode();
            if (Title != 0L) hash ^= Title.GetHashCode();
            // Collections are mixed in even when empty, unlike the scalar fields above, so their
            // hash always takes part.
            hash ^= ActivityInfo.GetHashCode();
            if (BaseActivity != 0L) hash ^= BaseActivity.GetHashCode();
            if (EnterTime != 0L) hash ^= EnterTime.GetHashCode();
            if (LastWeekContribute != 0L) hash ^= LastWeekContribute.GetHashCode();
            if (LastWeekContribute2 != 0L) hash ^= LastWeekContribute2.GetHashCode();
            if (LastGuildId != 0L) hash ^= LastGuildId.GetHashCode();
            if (MapId != 0L) hash ^= MapId.GetHashCode();
            if (ContributeMoney != 0L) hash ^= ContributeMoney.GetHashCode();
            hash ^= bonusItems_.GetHashCode();
            hash ^= snapshotPBonusData_.GetHashCode();
            if (HasSendActivityBonus != false) hash ^= HasSendActivityBonus.GetHashCode();
            if (TotalActive != 0L) hash ^= TotalActive.GetHashCode();
            if (CreateAccountTime != 0) hash ^= CreateAccountTime.GetHashCode();
            if (BornAreaId != 0L) hash ^= BornAreaId.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // ToDiagnosticString formats the message as JSON text. The debugger display above uses
            // this output.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
            // WriteRawMessage hands control to InternalWriteTo below through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
            // Each scalar is written only when it differs from its default. Zero, false or an
            // empty name leave no bytes, and such a field reads back as its default.
            if (PlayerID != 0L) {
                // Tag byte 8 is field 1 as a varint, and it must match case 8 in
                // InternalMergeFrom.
                output.WriteRawTag(8);
                output.WriteInt64(PlayerID);
            }
            if (Name.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(Name);
            }
            if (Level != 0L) {
                output.WriteRawTag(24);
                output.WriteInt64(Level);
            }
            if (FightPower != 0L) {
                output.WriteRawTag(32);
                output.WriteInt64(FightPower);
            }
            if (Career != 0L) {
                output.WriteRawTag(40);
                output.WriteInt64(Career);
            }
            if (CurContribute != 0L) {
                output.WriteRawTag(48);
                output.WriteInt64(CurContribute);
            }
            if (HistoryContribute != 0L) {
                output.WriteRawTag(56);
                output.WriteInt64(HistoryContribute);
            }
            if (OfflineTime != 0L) {
                output.WriteRawTag(64);
                output.WriteInt64(OfflineTime);
            }
            if (Title != 0L) {
                output.WriteRawTag(72);
                output.WriteInt64(Title);
            }
            // The map is written between fields 9 and 11, which keeps the output in ascending
            // field order. An empty map writes nothing.
            activityInfo_.WriteTo(ref output, _map_activityInfo_codec);
            if (BaseActivity != 0L) {
                output.WriteRawTag(88);
                output.WriteInt64(BaseActivity);
            }
            if (EnterTime != 0L) {
                output.WriteRawTag(96);
                output.WriteInt64(EnterTime);
            }
            if (LastWeekContribute != 0L) {
                output.WriteRawTag(104);
                output.WriteInt64(LastWeekContribute);
            }
            if (LastWeekContribute2 != 0L) {
                output.WriteRawTag(112);
                output.WriteInt64(LastWeekContribute2);
            }
            if (LastGuildId != 0L) {
                // Field 16 gives tag value 128, which needs two varint bytes: 128 (low seven bits
                // 0 plus the continuation bit), then 1. This is why CalculateSize charges two tag
                // bytes from this field on.
                output.WriteRawTag(128, 1);
                output.WriteInt64(LastGuildId);
            }
            if (MapId != 0L) {
                output.WriteRawTag(144, 1);
                output.WriteInt64(MapId);
            }
            if (ContributeMoney != 0L) {
                output.WriteRawTag(152, 1);
                output.WriteInt64(ContributeMoney);
            }
            // Each list element is written with its own tag, 162 or 170, followed by a length
            // prefix, so an empty list writes nothing.
            bonusItems_.WriteTo(ref output, _repeated_bonusItems_codec);
            snapshotPBonusData_.WriteTo(ref output, _repeated_snapshotPBonusData_codec);
            if (HasSendActivityBonus != false) {
                // Tag 176 is 22*8, sent as the two bytes 176 and 1. A true value is written as a
                // single byte.
                output.WriteRawTag(176, 1);
                output.WriteBool(HasSendActivityBonus);
            }
            if (TotalActive != 0L) {
                // Tags 200, 208 and 216 are fields 25, 26 and 27 times eight, each taking two
                // bytes on the wire.
                output.WriteRawTag(200, 1);
                output.WriteInt64(TotalActive);
            }
            if (CreateAccountTime != 0) {
                output.WriteRawTag(208, 1);
                output.WriteInt32(CreateAccountTime);
            }
            if (BornAreaId != 0L) {
                output.WriteRawTag(216, 1);
                output.WriteInt64(BornAreaId);
            }
            if (_unknownFields != null) {
                // Unrecognised fields are appended after all known ones. Their bytes survive, but
                // their position relative to the known fields is not kept.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // This must stay in step with InternalWriteTo. Each branch counts the tag bytes plus
            // the value bytes for exactly the fields written there, and a mismatch would give a
            // wrong length prefix when this message is nested. For example, PlayerID 300 costs 1
            // tag byte plus 2 varint bytes, which is 3.
            int size = 0;
            if (PlayerID != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(PlayerID);
            }
            if (Name.Length != 0) {
                // ComputeStringSize counts the length prefix as well as the UTF-8 bytes. For
                // example, "abc" costs 1 + (1 + 3) = 5.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
            }
            if (Level != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Level);
            }
            if (FightPower != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(FightPower);
            }
            if (Career != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Career);
            }
            if (CurContribute != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(CurContribute);
            }
            if (HistoryContribute != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(HistoryContribute);
            }
            if (OfflineTime != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(OfflineTime);
            }
            if (Title != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Title);
            }
            // The map's size covers the tag, length prefix, key and value of every entry, and is 0
            // for an empty map.
            size += activityInfo_.CalculateSize(_map_activityInfo_codec);
            if (BaseActivity != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(BaseActivity);
            }
            if (EnterTime != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(EnterTime);
            }
            if (LastWeekContribute != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(LastWeekContribute);
            }
            if (LastWeekContribute2 != 0L) {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(LastWeekContribute2);
            }
            if (LastGuildId != 0L) {
                // From field 16 on, the tag takes two bytes, matching the two-byte WriteRawTag
                // calls in InternalWriteTo.
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(LastGuildId);
            }
            if (MapId != 0L) {
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(MapId);
            }
            if (ContributeMoney != 0L) {
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(ContributeMoney);
            }
            // The list sizes include one tag and one length prefix per element, matching how the
            // elements are written.
            size += bonusItems_.CalculateSize(_repeated_bonusItems_codec);
            size += snapshotPBonusData_.CalculateSize(_repeated_snapshotPBonusData_codec);
            if (HasSendActivityBonus != false) {
                // This is two tag bytes plus one byte for the bool, so true always costs 3.
                size += 2 + 1;
            }
            if (TotalActive != 0L) {
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(TotalActive);
            }
            if (CreateAccountTime != 0) {
                // CreateAccountTime is sized as an int32, so a negative value here counts ten
                // value bytes, as it does when written.
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(CreateAccountTime);
            }
            if (BornAreaId != 0L) {
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(BornAreaId);
            }
            if (_unknownFields != null) {
                // Unknown fields are counted last, mirroring their position at the end of the
                // output.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DBGuildMember other) {
            if (other == null) {
                return;
            }
            if (other.PlayerID != 0L) {
                PlayerID = other.PlayerID;
            }
            if (other.Name.Length != 0) {
                // Going through the Name setter keeps the non-null check, although other.Name is
                // already non-null here.
                Name = other.Name;
            }
            if (other.Level != 0L) {
                Level = other.Level;
            }
            if (other.FightPower != 0L) {
                FightPower = other.FightPower;
            }
            if (other.Career != 0L) {
                Career = other.Career;
            }
            if (other.CurContribute != 0L) {
                CurContribute = other.CurContribute;
            }
            if (other.HistoryContribute != 0L) {
                HistoryContribute = other.HistoryContribute;
            }
            if (other.OfflineTime != 0L) {
                OfflineTime = other.OfflineTime;
            }
            if (other.Title != 0L) {
                Title = other.Title;
            }
            // Merging the map copies each entry from other, replacing the value for any key
            // already present.
            activityInfo_.MergeFrom(other.activityInfo_);
            if (other.BaseActivity != 0L) {
                BaseActivity = other.BaseActivity;
            }
            if (other.EnterTime != 0L) {
                EnterTime = other.EnterTime;
            }
            if (other.LastWeekContribute != 0L) {
                LastWeekContribute = other.LastWeekContribute;
            }
            if (other.LastWeekContribute2 != 0L) {
                LastWeekContribute2 = other.LastWeekContribute2;
            }
            if (other.LastGuildId != 0L) {
                LastGuildId = other.LastGuildId;
            }
            if (other.MapId != 0L) {
                MapId = other.MapId;
            }
            if (other.ContributeMoney != 0L) {
                ContributeMoney = other.ContributeMoney;
            }
            // Lists are appended, not replaced. Merging a message with two bonus items into one
            // with three leaves five, duplicates included.
            bonusItems_.Add(other.bonusItems_);
            snapshotPBonusData_.Add(other.snapshotPBonusData_);
            if (other.HasSendActivityBonus != false) {
                HasSendActivityBonus = other.HasSendActivityBonus;
            }
            if (other.TotalActive != 0L) {
                TotalActive = other.TotalActive;
            }
            if (other.CreateAccountTime != 0) {
                CreateAccountTime = other.CreateAccountTime;
            }
            if (other.BornAreaId != 0L) {
                BornAreaId = other.BornAreaId;
            }
            // Unknown fields from both sides are combined, so bytes neither side recognised are
            // kept.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
            // ReadRawMessage drives InternalMergeFrom below. Fields already set on this instance
            // stay unless the input carries a value for them.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
            // Tags are read until ReadTag returns 0 at the end of input. Each case matches the
            // field number and wire type together, so a known field number that arrives with an
            // unexpected wire type falls to default and is kept as unknown.
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 marks the end of a group. Returning here stops parsing when this
                // message is read as a group inside another.
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        // Unrecognised fields are read and stored instead of skipped, so
                        // serialising the message again writes them back.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        // If a scalar tag repeats in the input, each read overwrites the previous
                        // one, so the last occurrence wins.
                        PlayerID = input.ReadInt64();
                        break;
                    }
                    case 18: {
                        // The value goes through the Name setter, so the name stays non-null.
                        Name = input.ReadString();
                        break;
                    }
                    case 24: {
                        Level = input.ReadInt64();
                        break;
                    }
                    case 32: {
                        FightPower = input.ReadInt64();
                        break;
                    }
                    case 40: {
                        Career = input.ReadInt64();
                        break;
                    }
                    case 48: {
                        CurContribute = input.ReadInt64();
                        break;
                    }
                    case 56: {
                        HistoryContribute = input.ReadInt64();
                        break;
                    }
                    case 64: {
                        OfflineTime = input.ReadInt64();
                        break;
                    }
                    case 72: {
                        Title = input.ReadInt64();
                        break;
                    }
                    case 82: {
                        // Each tag-82 record adds one map entry. A key seen again replaces its
                        // earlier value.
                        activityInfo_.AddEntriesFrom(ref input, _map_activityInfo_codec);
                        break;
                    }
                    case 88: {
                        BaseActivity = input.ReadInt64();
                        break;
                    }
                    case 96: {
                        EnterTime = input.ReadInt64();
                        break;
                    }
                    case 104: {
                        LastWeekContribute = input.ReadInt64();
                        break;
                    }
                    case 112: {
                        LastWeekContribute2 = input.ReadInt64();
                        break;
                    }
                    case 128: {
                        // The case value is the decoded tag 128, even though on the wire it spans
                        // the two bytes 128 and 1.
                        LastGuildId = input.ReadInt64();
                        break;
                    }
                    case 144: {
                        MapId = input.ReadInt64();
                        break;
                    }
                    case 152: {
                        ContributeMoney = input.ReadInt64();
                        break;
                    }
                    case 162: {
                        // Every occurrence appends to the list, so elements spread across several
                        // tags are gathered in the order they arrive.
                        bonusItems_.AddEntriesFrom(ref input, _repeated_bonusItems_codec);
                        break;
                    }
                    case 170: {
                        // Each tag-170 record is parsed as one snapshotPositionAndBonus and
                        // appended, in the same way as the bonus items.
                        snapshotPBonusData_.AddEntriesFrom(ref input, _repeated_snapshotPBonusData_codec);
                        break;
                    }
                    case 176: {
                        // Any nonzero varint reads as true, and a later occurrence of this tag
                        // overwrites an earlier one.
                        HasSendActivityBonus = input.ReadBool();
                        break;
                    }
                    case 200: {
                        TotalActive = input.ReadInt64();
                        break;
                    }
                    case 208: {
                        // The int32 read keeps only the low 32 bits of the varint, matching the
                        // int32 field type.
                        CreateAccountTime = input.ReadInt32();
                        break;
                    }
                    case 216: {
                        BornAreaId = input.ReadInt64();
                        break;
                    }
                }
            }
        }
    }
}
