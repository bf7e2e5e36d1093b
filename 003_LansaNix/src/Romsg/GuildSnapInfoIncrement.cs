/*
 * Defines a protobuf message for a guild snapshot, plus eight nested helper messages, on top of
 * Google.Protobuf. The top-level message has twenty-one optional fields: thirteen scalars keep
 * their presence in one bit mask, while four strings and four submessages count as present when
 * non-null. Each submessage field is a wrapper whose oneof holds either an All message or an Inc
 * message, and the history-name and manager-data wrappers point at nested list messages. Parser
 * runs InternalMergeFrom and WriteTo runs InternalWriteTo, and these two methods, together with
 * CalculateSize, must agree on every wire tag and size.
 */
#pragma warning disable 1591, 0612, 3021, 8981
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  /// <summary>
  /// Message with twenty-one optional fields numbered 10 to 210 in steps of 10. Presence decides
  /// what is written, hashed and merged, while Equals compares through the getters.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class GuildSnapInfoIncrement : pb::IMessage<GuildSnapInfoIncrement>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory starts every parse from a fresh, empty instance, so no state
    /// carries over between parses.
    /// </summary>
    private static readonly pb::MessageParser<GuildSnapInfoIncrement> _parser = new pb::MessageParser<GuildSnapInfoIncrement>(() => new GuildSnapInfoIncrement());
    /// <summary>
    /// Keeps any tag the switch in InternalMergeFrom does not know. Those tags are written back
    /// after the known fields and take part in Equals, GetHashCode and CalculateSize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the thirteen scalar fields, in field order: 1 Guid, 2 Level, 4 Activity, 8
    /// MemberCount, 16 TotalMemberCount, 32 IsApplyed, 64 LeaderId, 128 GuildPower, 256 AreaId, 512
    /// JoinLevelLimit, 1024 Reputation, 2048 AutoAcceptApply, 4096 ShortUid. Strings and
    /// submessages use null for absence instead.
    /// </summary>
    private int _hasBits0;

    /// <summary>
    /// Entry point for decoding bytes into a new GuildSnapInfoIncrement; each parse goes through
    /// InternalMergeFrom on an empty instance.
    /// </summary>
    public static pb::MessageParser<GuildSnapInfoIncrement> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must match this message's position in the file descriptor. If the order of
      // messages in that file changes, this index has to change with it.
      get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// The explicit interface member forwards to the static Descriptor, so reflection through
    /// IMessage and direct static access see the same descriptor.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// A new instance has every presence bit clear and every reference field null, so it serializes
    /// to zero bytes.
    /// </summary>
    public GuildSnapInfoIncrement() {
    }

    /// <summary>
    /// Copies the presence mask along with the backing fields, so cleared scalars stay cleared even
    /// though their old values come along. Each of the four wrappers is duplicated through its own
    /// Clone, so later changes to the copy's submessages do not reach the source.
    /// </summary>
    public GuildSnapInfoIncrement(GuildSnapInfoIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      guid_ = other.guid_;
      name_ = other.name_;
      level_ = other.level_;
      announce_ = other.announce_;
      historyNames_ = other.historyNames_ != null ? other.historyNames_.Clone() : null;
      activity_ = other.activity_;
      memberCount_ = other.memberCount_;
      totalMemberCount_ = other.totalMemberCount_;
      icon_ = other.icon_ != null ? other.icon_.Clone() : null;
      leaderName_ = other.leaderName_;
      isApplyed_ = other.isApplyed_;
      strategistName_ = other.strategistName_;
      leaderId_ = other.leaderId_;
      guildPower_ = other.guildPower_;
      honor_ = other.honor_ != null ? other.honor_.Clone() : null;
      areaId_ = other.areaId_;
      joinLevelLimit_ = other.joinLevelLimit_;
      reputation_ = other.reputation_;
      guildManagerData_ = other.guildManagerData_ != null ? other.guildManagerData_.Clone() : null;
      autoAcceptApply_ = other.autoAcceptApply_;
      shortUid_ = other.shortUid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Produces an independent copy through the copy constructor; see there for how presence and
    /// submessages are carried over.
    /// </summary>
    public GuildSnapInfoIncrement Clone() {
      return new GuildSnapInfoIncrement(this);
    }

    /// <summary>Field number for the "guid" field.</summary>
    public const int GuidFieldNumber = 10;
    /// <summary>
    /// Returned by the getter whenever bit 1 is clear, including after ClearGuid.
    /// </summary>
    private readonly static long GuidDefaultValue = 0L;

    /// <summary>
    /// Raw storage for the guid. It is meaningful only while bit 1 of _hasBits0 is set.
    /// </summary>
    private long guid_;
    /// <summary>
    /// The setter marks the field present for any value, zero included. Setting 0 therefore still
    /// writes tag 80 followed by a one-byte varint 0, two bytes in total.
    /// </summary>
    public long Guid {
      get { if ((_hasBits0 & 1) != 0) { return guid_; } else { return GuidDefaultValue; } }
      set {
        _hasBits0 |= 1;
        guid_ = value;
      }
    }
    /// <summary>
    /// Reads bit 1 only; the value in guid_ plays no part.
    /// </summary>
    public bool HasGuid {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>
    /// Clears only the presence bit. guid_ keeps its old value, but the getter hides it and the
    /// field is neither written, hashed nor merged.
    /// </summary>
    public void ClearGuid() {
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 20;
    /// <summary>
    /// What the getter reports while name_ is null.
    /// </summary>
    private readonly static string NameDefaultValue = "";

    /// <summary>
    /// A null here means absent; there is no separate presence bit for strings.
    /// </summary>
    private string name_;
    /// <summary>
    /// The setter passes value through ProtoPreconditions.CheckNotNull, which rejects null. So the
    /// only ways to make the field absent are ClearName or never setting it, while assigning ""
    /// marks it present.
    /// </summary>
    public string Name {
      get { return name_ ?? NameDefaultValue; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>
    /// Presence is decided by the reference alone, so an empty string counts as present and is
    /// serialized with tag bytes 162, 1.
    /// </summary>
    public bool HasName {
      get { return name_ != null; }
    }
    /// <summary>
    /// Resets the reference to null, which makes the field absent again.
    /// </summary>
    public void ClearName() {
      name_ = null;
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 30;
    private readonly static int LevelDefaultValue = 0;

    /// <summary>
    /// Raw storage for the level. It is read only while bit 2 is set.
    /// </summary>
    private int level_;
    /// <summary>
    /// A 32-bit field using bit 2, so setting Level and Guid gives _hasBits0 == 3.
    /// </summary>
    public int Level {
      get { if ((_hasBits0 & 2) != 0) { return level_; } else { return LevelDefaultValue; } }
      set {
        _hasBits0 |= 2;
        level_ = value;
      }
    }
    public bool HasLevel {
      get { return (_hasBits0 & 2) != 0; }
    }
    public void ClearLevel() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "announce" field.</summary>
    public const int AnnounceFieldNumber = 40;
    private readonly static string AnnounceDefaultValue = "";

    /// <summary>
    /// Follows the same null-means-absent rule as Name; its tag is two bytes, 194, 2.
    /// </summary>
    private string announce_;
    public string Announce {
      get { return announce_ ?? AnnounceDefaultValue; }
      set {
        announce_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    public bool HasAnnounce {
      get { return announce_ != null; }
    }
    public void ClearAnnounce() {
      announce_ = null;
    }

    /// <summary>Field number for the "historyNames" field.</summary>
    public const int HistoryNamesFieldNumber = 50;
    /// <summary>
    /// Wrapper for field 50. There is no default object: the getter returns null when absent, and
    /// callers must check before reading All or Inc.
    /// </summary>
    private global::Romsg.GuildSnapInfoIncrement.Types.historyNamesFieldIncrement historyNames_;
    /// <summary>
    /// The setter accepts null, which simply makes the field absent; unlike the string setters, it
    /// does no null check.
    /// </summary>
    public global::Romsg.GuildSnapInfoIncrement.Types.historyNamesFieldIncrement HistoryNames {
      get { return historyNames_; }
      set {
        historyNames_ = value;
      }
    }

    /// <summary>Field number for the "activity" field.</summary>
    public const int ActivityFieldNumber = 60;
    private readonly static long ActivityDefaultValue = 0L;

    /// <summary>
    /// Raw storage for the activity, read only while bit 4 is set.
    /// </summary>
    private long activity_;
    public long Activity {
      get { if ((_hasBits0 & 4) != 0) { return activity_; } else { return ActivityDefaultValue; } }
      set {
        _hasBits0 |= 4;
        activity_ = value;
      }
    }
    public bool HasActivity {
      get { return (_hasBits0 & 4) != 0; }
    }
    public void ClearActivity() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "memberCount" field.</summary>
    public const int MemberCountFieldNumber = 70;
    private readonly static long MemberCountDefaultValue = 0L;

    /// <summary>
    /// MemberCount uses bit 8. Its tag 176, 4 decodes to 560, which is field 70 with wire type 0.
    /// </summary>
    private long memberCount_;
    public long MemberCount {
      get { if ((_hasBits0 & 8) != 0) { return memberCount_; } else { return MemberCountDefaultValue; } }
      set {
        _hasBits0 |= 8;
        memberCount_ = value;
      }
    }
    public bool HasMemberCount {
      get { return (_hasBits0 & 8) != 0; }
    }
    public void ClearMemberCount() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "totalMemberCount" field.</summary>
    public const int TotalMemberCountFieldNumber = 80;
    private readonly static long TotalMemberCountDefaultValue = 0L;

    /// <summary>
    /// TotalMemberCount uses bit 16 and field 80, whose tag bytes 128, 5 decode to 640.
    /// </summary>
    private long totalMemberCount_;
    public long TotalMemberCount {
      get { if ((_hasBits0 & 16) != 0) { return totalMemberCount_; } else { return TotalMemberCountDefaultValue; } }
      set {
        _hasBits0 |= 16;
        totalMemberCount_ = value;
      }
    }
    public bool HasTotalMemberCount {
      get { return (_hasBits0 & 16) != 0; }
    }
    public void ClearTotalMemberCount() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "icon" field.</summary>
    public const int IconFieldNumber = 90;
    /// <summary>
    /// Wrapper for field 90. Its oneof holds a GuildHeadIcon or a GuildHeadIconIncrement, and null
    /// means absent.
    /// </summary>
    private global::Romsg.GuildSnapInfoIncrement.Types.iconFieldIncrement icon_;
    public global::Romsg.GuildSnapInfoIncrement.Types.iconFieldIncrement Icon {
      get { return icon_; }
      set {
        icon_ = value;
      }
    }

    /// <summary>Field number for the "leaderName" field.</summary>
    public const int LeaderNameFieldNumber = 100;
    private readonly static string LeaderNameDefaultValue = "";

    /// <summary>
    /// LeaderName is absent while null. Its tag 162, 6 decodes to 802, which is field 100 with wire
    /// type 2.
    /// </summary>
    private string leaderName_;
    public string LeaderName {
      get { return leaderName_ ?? LeaderNameDefaultValue; }
      set {
        leaderName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    public bool HasLeaderName {
      get { return leaderName_ != null; }
    }
    public void ClearLeaderName() {
      leaderName_ = null;
    }

    /// <summary>Field number for the "isApplyed" field.</summary>
    public const int IsApplyedFieldNumber = 110;
    private readonly static bool IsApplyedDefaultValue = false;

    /// <summary>
    /// A boolean guarded by bit 32. Setting false still marks the field present, so 2 + 1 bytes are
    /// written.
    /// </summary>
    private bool isApplyed_;
    public bool IsApplyed {
      get { if ((_hasBits0 & 32) != 0) { return isApplyed_; } else { return IsApplyedDefaultValue; } }
      set {
        _hasBits0 |= 32;
        isApplyed_ = value;
      }
    }
    public bool HasIsApplyed {
      get { return (_hasBits0 & 32) != 0; }
    }
    public void ClearIsApplyed() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "strategistName" field.</summary>
    public const int StrategistNameFieldNumber = 120;
    private readonly static string StrategistNameDefaultValue = "";

    /// <summary>
    /// StrategistName follows the string presence rule at field 120; its tag 194, 7 decodes to 962.
    /// </summary>
    private string strategistName_;
    public string StrategistName {
      get { return strategistName_ ?? StrategistNameDefaultValue; }
      set {
        strategistName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    public bool HasStrategistName {
      get { return strategistName_ != null; }
    }
    public void ClearStrategistName() {
      strategistName_ = null;
    }

    /// <summary>Field number for the "leaderId" field.</summary>
    public const int LeaderIdFieldNumber = 130;
    private readonly static long LeaderIdDefaultValue = 0L;

    /// <summary>
    /// LeaderId uses bit 64 and field 130, whose tag 144, 8 decodes to 1040.
    /// </summary>
    private long leaderId_;
    public long LeaderId {
      get { if ((_hasBits0 & 64) != 0) { return leaderId_; } else { return LeaderIdDefaultValue; } }
      set {
        _hasBits0 |= 64;
        leaderId_ = value;
      }
    }
    public bool HasLeaderId {
      get { return (_hasBits0 & 64) != 0; }
    }
    public void ClearLeaderId() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "guildPower" field.</summary>
    public const int GuildPowerFieldNumber = 140;
    private readonly static long GuildPowerDefaultValue = 0L;

    /// <summary>
    /// GuildPower uses bit 128 and field 140, whose tag 224, 8 decodes to 1120.
    /// </summary>
    private long guildPower_;
    public long GuildPower {
      get { if ((_hasBits0 & 128) != 0) { return guildPower_; } else { return GuildPowerDefaultValue; } }
      set {
        _hasBits0 |= 128;
        guildPower_ = value;
      }
    }
    public bool HasGuildPower {
      get { return (_hasBits0 & 128) != 0; }
    }
    public void ClearGuildPower() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "honor" field.</summary>
    public const int HonorFieldNumber = 150;
    /// <summary>
    /// Wrapper for field 150. Its oneof holds a GuildHistoryHonor or a GuildHistoryHonorIncrement.
    /// </summary>
    private global::Romsg.GuildSnapInfoIncrement.Types.honorFieldIncrement honor_;
    public global::Romsg.GuildSnapInfoIncrement.Types.honorFieldIncrement Honor {
      get { return honor_; }
      set {
        honor_ = value;
      }
    }

    /// <summary>Field number for the "areaId" field.</summary>
    public const int AreaIdFieldNumber = 160;
    private readonly static int AreaIdDefaultValue = 0;

    /// <summary>
    /// AreaId is the first field whose bit (256) lies above the low byte of the mask; its tag 128,
    /// 10 decodes to 1280.
    /// </summary>
    private int areaId_;
    public int AreaId {
      get { if ((_hasBits0 & 256) != 0) { return areaId_; } else { return AreaIdDefaultValue; } }
      set {
        _hasBits0 |= 256;
        areaId_ = value;
      }
    }
    public bool HasAreaId {
      get { return (_hasBits0 & 256) != 0; }
    }
    public void ClearAreaId() {
      _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "joinLevelLimit" field.</summary>
    public const int JoinLevelLimitFieldNumber = 170;
    private readonly static int JoinLevelLimitDefaultValue = 0;

    /// <summary>
    /// JoinLevelLimit uses bit 512 and is written as a 32-bit varint under tag 1360.
    /// </summary>
    private int joinLevelLimit_;
    public int JoinLevelLimit {
      get { if ((_hasBits0 & 512) != 0) { return joinLevelLimit_; } else { return JoinLevelLimitDefaultValue; } }
      set {
        _hasBits0 |= 512;
        joinLevelLimit_ = value;
      }
    }
    public bool HasJoinLevelLimit {
      get { return (_hasBits0 & 512) != 0; }
    }
    public void ClearJoinLevelLimit() {
      _hasBits0 &= ~512;
    }

    /// <summary>Field number for the "reputation" field.</summary>
    public const int ReputationFieldNumber = 180;
    private readonly static long ReputationDefaultValue = 0L;

    /// <summary>
    /// Reputation uses bit 1024 and is written as a 64-bit varint under tag 1440.
    /// </summary>
    private long reputation_;
    public long Reputation {
      get { if ((_hasBits0 & 1024) != 0) { return reputation_; } else { return ReputationDefaultValue; } }
      set {
        _hasBits0 |= 1024;
        reputation_ = value;
      }
    }
    public bool HasReputation {
      get { return (_hasBits0 & 1024) != 0; }
    }
    public void ClearReputation() {
      _hasBits0 &= ~1024;
    }

    /// <summary>Field number for the "guildManagerData" field.</summary>
    public const int GuildManagerDataFieldNumber = 190;
    /// <summary>
    /// Wrapper for field 190. Its oneof holds a list of GuildManagerInfo or a list of
    /// GuildManagerInfoIncrement.
    /// </summary>
    private global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataFieldIncrement guildManagerData_;
    public global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataFieldIncrement GuildManagerData {
      get { return guildManagerData_; }
      set {
        guildManagerData_ = value;
      }
    }

    /// <summary>Field number for the "autoAcceptApply" field.</summary>
    public const int AutoAcceptApplyFieldNumber = 200;
    private readonly static bool AutoAcceptApplyDefaultValue = false;

    /// <summary>
    /// AutoAcceptApply uses bit 2048. Like IsApplyed, it always takes one payload byte when
    /// present.
    /// </summary>
    private bool autoAcceptApply_;
    public bool AutoAcceptApply {
      get { if ((_hasBits0 & 2048) != 0) { return autoAcceptApply_; } else { return AutoAcceptApplyDefaultValue; } }
      set {
        _hasBits0 |= 2048;
        autoAcceptApply_ = value;
      }
    }
    public bool HasAutoAcceptApply {
      get { return (_hasBits0 & 2048) != 0; }
    }
    public void ClearAutoAcceptApply() {
      _hasBits0 &= ~2048;
    }

    /// <summary>Field number for the "shortUid" field.</summary>
    public const int ShortUidFieldNumber = 210;
    private readonly static long ShortUidDefaultValue = 0L;

    /// <summary>
    /// ShortUid uses bit 4096, the highest of the thirteen bits in use. All thirteen fit in the
    /// single int mask, with room left.
    /// </summary>
    private long shortUid_;
    /// <summary>
    /// With every scalar set, _hasBits0 equals 8191, which is all thirteen bits.
    /// </summary>
    public long ShortUid {
      get { if ((_hasBits0 & 4096) != 0) { return shortUid_; } else { return ShortUidDefaultValue; } }
      set {
        _hasBits0 |= 4096;
        shortUid_ = value;
      }
    }
    public bool HasShortUid {
      get { return (_hasBits0 & 4096) != 0; }
    }
    public void ClearShortUid() {
      _hasBits0 &= ~4096;
    }

    /// <summary>
    /// The as cast turns any other type into null, which the typed overload answers with false.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as GuildSnapInfoIncrement);
    }

    /// <summary>
    /// Scalars and strings are compared through their getters. A field that is absent therefore
    /// equals the same field explicitly set to its default, for example unset Level versus Level =
    /// 0. Wrappers go through object.Equals, so two nulls match and null versus non-null does not.
    /// Unknown fields must match too.
    /// </summary>
    public bool Equals(GuildSnapInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Guid != other.Guid) return false;
      if (Name != other.Name) return false;
      if (Level != other.Level) return false;
      if (Announce != other.Announce) return false;
      if (!object.Equals(HistoryNames, other.HistoryNames)) return false;
      if (Activity != other.Activity) return false;
      if (MemberCount != other.MemberCount) return false;
      if (TotalMemberCount != other.TotalMemberCount) return false;
      if (!object.Equals(Icon, other.Icon)) return false;
      if (LeaderName != other.LeaderName) return false;
      if (IsApplyed != other.IsApplyed) return false;
      if (StrategistName != other.StrategistName) return false;
      if (LeaderId != other.LeaderId) return false;
      if (GuildPower != other.GuildPower) return false;
      if (!object.Equals(Honor, other.Honor)) return false;
      if (AreaId != other.AreaId) return false;
      if (JoinLevelLimit != other.JoinLevelLimit) return false;
      if (Reputation != other.Reputation) return false;
      if (!object.Equals(GuildManagerData, other.GuildManagerData)) return false;
      if (AutoAcceptApply != other.AutoAcceptApply) return false;
      if (ShortUid != other.ShortUid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs in the hash of each present field, starting from 1. Because XOR does not depend on
    /// order, the result is the same whichever order fields were set in. A present long 0
    /// contributes 0, so it leaves the hash as it was.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (HasGuid) hash ^= Guid.GetHashCode();
      if (HasName) hash ^= Name.GetHashCode();
      if (HasLevel) hash ^= Level.GetHashCode();
      if (HasAnnounce) hash ^= Announce.GetHashCode();
      if (historyNames_ != null) hash ^= HistoryNames.GetHashCode();
      if (HasActivity) hash ^= Activity.GetHashCode();
      if (HasMemberCount) hash ^= MemberCount.GetHashCode();
      if (HasTotalMemberCount) hash ^= TotalMemberCount.GetHashCode();
      if (icon_ != null) hash ^= Icon.GetHashCode();
      if (HasLeaderName) hash ^= LeaderName.GetHashCode();
      if (HasIsApplyed) hash ^= IsApplyed.GetHashCode();
      if (HasStrategistName) hash ^= StrategistName.GetHashCode();
      if (HasLeaderId) hash ^= LeaderId.GetHashCode();
      if (HasGuildPower) hash ^= GuildPower.GetHashCode();
      if (honor_ != null) hash ^= Honor.GetHashCode();
      if (HasAreaId) hash ^= AreaId.GetHashCode();
      if (HasJoinLevelLimit) hash ^= JoinLevelLimit.GetHashCode();
      if (HasReputation) hash ^= Reputation.GetHashCode();
      if (guildManagerData_ != null) hash ^= GuildManagerData.GetHashCode();
      if (HasAutoAcceptApply) hash ^= AutoAcceptApply.GetHashCode();
      if (HasShortUid) hash ^= ShortUid.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON through JsonFormatter, for logs and the debugger view
    /// set by DebuggerDisplay.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands this message to the stream, which ends up in InternalWriteTo below.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes present fields in ascending field number, then any unknown fields. Each tag is
    /// written as pre-encoded varint bytes, so changing a field number means changing the bytes
    /// here, the cases in InternalMergeFrom and the sizes in CalculateSize together.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasGuid) {
        // 80 is field 10 shifted left three bits with wire type 0 (varint). Because it is below
        // 128, it fits in one byte.
        output.WriteRawTag(80);
        output.WriteInt64(Guid);
      }
      if (HasName) {
        // The tag value is 20 << 3 | 2 = 162. Since 162 ≥ 128, it is emitted as a varint: 162 &
        // 127 = 34 with the continuation bit gives 162, then 162 >> 7 = 1.
        output.WriteRawTag(162, 1);
        output.WriteString(Name);
      }
      if (HasLevel) {
        // Field 30, wire type 0: 240 with the continuation bit set, then 1, which decodes to 112 +
        // 128 = 240.
        output.WriteRawTag(240, 1);
        output.WriteInt32(Level);
      }
      if (HasAnnounce) {
        output.WriteRawTag(194, 2);
        output.WriteString(Announce);
      }
      if (historyNames_ != null) {
        // Length-delimited submessage for field 50: 146, 3 decodes to 18 + 3·128 = 402 = 50·8 + 2.
        // WriteMessage then writes a length prefix before the wrapper's bytes.
        output.WriteRawTag(146, 3);
        output.WriteMessage(HistoryNames);
      }
      if (HasActivity) {
        output.WriteRawTag(224, 3);
        output.WriteInt64(Activity);
      }
      if (HasMemberCount) {
        output.WriteRawTag(176, 4);
        output.WriteInt64(MemberCount);
      }
      if (HasTotalMemberCount) {
        output.WriteRawTag(128, 5);
        output.WriteInt64(TotalMemberCount);
      }
      if (icon_ != null) {
        output.WriteRawTag(210, 5);
        output.WriteMessage(Icon);
      }
      if (HasLeaderName) {
        output.WriteRawTag(162, 6);
        output.WriteString(LeaderName);
      }
      if (HasIsApplyed) {
        // Field 110 as a varint: 240, 6 decodes to 112 + 768 = 880. The bool takes a single byte.
        output.WriteRawTag(240, 6);
        output.WriteBool(IsApplyed);
      }
      if (HasStrategistName) {
        output.WriteRawTag(194, 7);
        output.WriteString(StrategistName);
      }
      if (HasLeaderId) {
        output.WriteRawTag(144, 8);
        output.WriteInt64(LeaderId);
      }
      if (HasGuildPower) {
        output.WriteRawTag(224, 8);
        output.WriteInt64(GuildPower);
      }
      if (honor_ != null) {
        // Field 150 with wire type 2: 178, 9 decodes to 50 + 1152 = 1202.
        output.WriteRawTag(178, 9);
        output.WriteMessage(Honor);
      }
      if (HasAreaId) {
        output.WriteRawTag(128, 10);
        output.WriteInt32(AreaId);
      }
      if (HasJoinLevelLimit) {
        output.WriteRawTag(208, 10);
        output.WriteInt32(JoinLevelLimit);
      }
      if (HasReputation) {
        output.WriteRawTag(160, 11);
        output.WriteInt64(Reputation);
      }
      if (guildManagerData_ != null) {
        // Field 190 with wire type 2: 242, 11 decodes to 114 + 1408 = 1522.
        output.WriteRawTag(242, 11);
        output.WriteMessage(GuildManagerData);
      }
      if (HasAutoAcceptApply) {
        output.WriteRawTag(192, 12);
        output.WriteBool(AutoAcceptApply);
      }
      if (HasShortUid) {
        // Field 210 with wire type 0: 144, 13 decodes to 16 + 1664 = 1680, the largest tag in this
        // message.
        output.WriteRawTag(144, 13);
        output.WriteInt64(ShortUid);
      }
      // Unrecognized tags captured during parsing are written back here, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must produce exactly the byte count InternalWriteTo emits. Field 10 costs one tag byte, and
    /// every other field costs two, because its tag value lies between 128 and 16383. For example,
    /// Guid = 300 alone gives 1 + 2 = 3 bytes, and Name = "ab" alone gives 2 + 1 + 2 = 5.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (HasGuid) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Guid);
      }
      if (HasName) {
        // ComputeStringSize covers the length prefix plus the UTF-8 bytes, so the 2 here is only
        // the tag.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (HasLevel) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (HasAnnounce) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Announce);
      }
      if (historyNames_ != null) {
        // ComputeMessageSize includes the nested length prefix, so the size of a wrapper feeds
        // into the total even when the wrapper is empty. An empty wrapper still costs 2 + 1 bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HistoryNames);
      }
      if (HasActivity) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Activity);
      }
      if (HasMemberCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(MemberCount);
      }
      if (HasTotalMemberCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(TotalMemberCount);
      }
      if (icon_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Icon);
      }
      if (HasLeaderName) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(LeaderName);
      }
      if (HasIsApplyed) {
        // A bool is always one varint byte, so no helper call is needed.
        size += 2 + 1;
      }
      if (HasStrategistName) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(StrategistName);
      }
      if (HasLeaderId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(LeaderId);
      }
      if (HasGuildPower) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(GuildPower);
      }
      if (honor_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Honor);
      }
      if (HasAreaId) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AreaId);
      }
      if (HasJoinLevelLimit) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(JoinLevelLimit);
      }
      if (HasReputation) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Reputation);
      }
      if (guildManagerData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GuildManagerData);
      }
      if (HasAutoAcceptApply) {
        size += 2 + 1;
      }
      if (HasShortUid) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ShortUid);
      }
      if (_unknownFields != null) {
        // Sized last, matching the position where InternalWriteTo appends unknown fields.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Folds other into this. Each present scalar or string in other overwrites the local one, each
    /// absent one leaves it alone, and wrappers are merged recursively instead of replaced. A null
    /// other is ignored.
    /// </summary>
    public void MergeFrom(GuildSnapInfoIncrement other) {
      if (other == null) {
        return;
      }
      if (other.HasGuid) {
        // Going through the setter also sets the presence bit, so a field absent locally becomes
        // present after the merge.
        Guid = other.Guid;
      }
      if (other.HasName) {
        Name = other.Name;
      }
      if (other.HasLevel) {
        Level = other.Level;
      }
      if (other.HasAnnounce) {
        Announce = other.Announce;
      }
      // An empty local wrapper is created first, so merging into a null field and merging into an
      // existing one take the same path. Content already held locally is kept and extended rather
      // than discarded.
      if (other.historyNames_ != null) {
        if (historyNames_ == null) {
          HistoryNames = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesFieldIncrement();
        }
        HistoryNames.MergeFrom(other.HistoryNames);
      }
      if (other.HasActivity) {
        Activity = other.Activity;
      }
      if (other.HasMemberCount) {
        MemberCount = other.MemberCount;
      }
      if (other.HasTotalMemberCount) {
        TotalMemberCount = other.TotalMemberCount;
      }
      // Same merge-in-place rule for the icon wrapper: the local instance, if any, receives
      // other's oneof contents.
      if (other.icon_ != null) {
        if (icon_ == null) {
          Icon = new global::Romsg.GuildSnapInfoIncrement.Types.iconFieldIncrement();
        }
        Icon.MergeFrom(other.Icon);
      }
      if (other.HasLeaderName) {
        LeaderName = other.LeaderName;
      }
      if (other.HasIsApplyed) {
        IsApplyed = other.IsApplyed;
      }
      if (other.HasStrategistName) {
        StrategistName = other.StrategistName;
      }
      if (other.HasLeaderId) {
        LeaderId = other.LeaderId;
      }
      if (other.HasGuildPower) {
        GuildPower = other.GuildPower;
      }
      // Honor is merged the same way, which means its oneof case may switch, as described in the
      // wrapper's MergeFrom.
      if (other.honor_ != null) {
        if (honor_ == null) {
          Honor = new global::Romsg.GuildSnapInfoIncrement.Types.honorFieldIncrement();
        }
        Honor.MergeFrom(other.Honor);
      }
      if (other.HasAreaId) {
        AreaId = other.AreaId;
      }
      if (other.HasJoinLevelLimit) {
        JoinLevelLimit = other.JoinLevelLimit;
      }
      if (other.HasReputation) {
        Reputation = other.Reputation;
      }
      // The manager-data wrapper merges in place as well, so list entries from other end up
      // appended to the local list.
      if (other.guildManagerData_ != null) {
        if (guildManagerData_ == null) {
          GuildManagerData = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataFieldIncrement();
        }
        GuildManagerData.MergeFrom(other.GuildManagerData);
      }
      if (other.HasAutoAcceptApply) {
        AutoAcceptApply = other.AutoAcceptApply;
      }
      if (other.HasShortUid) {
        ShortUid = other.ShortUid;
      }
      // Appends other's unknown fields to the local set, creating one if needed.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Streams feed the same InternalMergeFrom that Parser uses, so data parsed into an existing
    /// instance merges with what it already holds.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which means the input is finished. Every known tag is
    /// one of the decoded varint values that InternalWriteTo emits, for example bytes 162, 1
    /// arriving here as 162.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group. Returning here lets an enclosing group reader consume that end
        // marker.
        if ((tag & 7) == 4) {
          return;
        }
        switch (tag) {
          // Any tag without a case, including a known field number sent with a different wire
          // type, goes into _unknownFields instead of failing the parse.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Field 10 as a varint. A repeated occurrence overwrites the earlier value and re-sets
          // bit 1.
          case 80: {
            Guid = input.ReadInt64();
            break;
          }
          // Decoded from the two bytes 162, 1: 34 + 1·128 = 162. A later duplicate replaces the
          // string.
          case 162: {
            Name = input.ReadString();
            break;
          }
          case 240: {
            Level = input.ReadInt32();
            break;
          }
          // Decoded from 194, 2: 66 + 2·128 = 322, which is field 40 with wire type 2.
          case 322: {
            Announce = input.ReadString();
            break;
          }
          case 402: {
            // If the field appears more than once, the second copy merges into the wrapper built
            // by the first rather than replacing it.
            if (historyNames_ == null) {
              HistoryNames = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesFieldIncrement();
            }
            // ReadMessage reads the length prefix and then merges exactly that many bytes into the
            // wrapper.
            input.ReadMessage(HistoryNames);
            break;
          }
          case 480: {
            Activity = input.ReadInt64();
            break;
          }
          case 560: {
            MemberCount = input.ReadInt64();
            break;
          }
          case 640: {
            TotalMemberCount = input.ReadInt64();
            break;
          }
          case 722: {
            // Icon is read the same way: it is created once and later occurrences merge into it.
            if (icon_ == null) {
              Icon = new global::Romsg.GuildSnapInfoIncrement.Types.iconFieldIncrement();
            }
            input.ReadMessage(Icon);
            break;
          }
          case 802: {
            LeaderName = input.ReadString();
            break;
          }
          // Field 110 as a varint: any nonzero value reads as true.
          case 880: {
            IsApplyed = input.ReadBool();
            break;
          }
          case 962: {
            StrategistName = input.ReadString();
            break;
          }
          case 1040: {
            LeaderId = input.ReadInt64();
            break;
          }
          case 1120: {
            GuildPower = input.ReadInt64();
            break;
          }
          case 1202: {
            // Honor wrapper for tag 1202, created only on its first occurrence.
            if (honor_ == null) {
              Honor = new global::Romsg.GuildSnapInfoIncrement.Types.honorFieldIncrement();
            }
            input.ReadMessage(Honor);
            break;
          }
          case 1280: {
            AreaId = input.ReadInt32();
            break;
          }
          case 1360: {
            JoinLevelLimit = input.ReadInt32();
            break;
          }
          case 1440: {
            Reputation = input.ReadInt64();
            break;
          }
          case 1522: {
            // Manager-data wrapper for tag 1522; repeated occurrences accumulate into the one
            // instance.
            if (guildManagerData_ == null) {
              GuildManagerData = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataFieldIncrement();
            }
            input.ReadMessage(GuildManagerData);
            break;
          }
          case 1600: {
            AutoAcceptApply = input.ReadBool();
            break;
          }
          // Field 210, the last known case. Higher or unexpected tags fall to default.
          case 1680: {
            ShortUid = input.ReadInt64();
            break;
          }
        }
      }
    }

    /// <summary>Container for nested types declared in the GuildSnapInfoIncrement message type.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {

      /// <summary>
      /// Holds one repeated string field, number 1. It is the All side of the history-names wrapper
      /// and sits at NestedTypes[0].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class historyNamesRepeatedOrigin : pb::IMessage<historyNamesRepeatedOrigin>, pb::IBufferMessage {
        /// <summary>
        /// Parser that starts each parse from an empty list.
        /// </summary>
        private static readonly pb::MessageParser<historyNamesRepeatedOrigin> _parser = new pb::MessageParser<historyNamesRepeatedOrigin>(() => new historyNamesRepeatedOrigin());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<historyNamesRepeatedOrigin> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public historyNamesRepeatedOrigin() {
        }

        /// <summary>
        /// Clones the list, so appending to the copy's Value leaves the source unchanged.
        /// </summary>
        public historyNamesRepeatedOrigin(historyNamesRepeatedOrigin other) : this() {
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public historyNamesRepeatedOrigin Clone() {
          return new historyNamesRepeatedOrigin(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        /// <summary>
        /// Codec for field 1 with wire type 2: tag 1 &lt;&lt; 3 | 2 = 10. Each string is written
        /// with its own tag, because strings cannot be packed.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_value_codec
            = pb::FieldCodec.ForString(10);
        /// <summary>
        /// Readonly and created here, so Value is never null. Callers add and remove entries
        /// through the returned list instead of assigning a new one.
        /// </summary>
        private readonly pbc::RepeatedField<string> value_ = new pbc::RepeatedField<string>();
        public pbc::RepeatedField<string> Value {
          get { return value_; }
        }

        public override bool Equals(object other) {
          return Equals(other as historyNamesRepeatedOrigin);
        }

        public bool Equals(historyNamesRepeatedOrigin other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // List equality is element by element and in order, so ["a","b"] and ["b","a"] differ.
          if (!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          // The list hash is always mixed in, even when the list is empty, because a repeated
          // field has no presence flag.
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes tag 10 before each entry: two strings produce two tag bytes, two length
          // prefixes and the two payloads.
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          // The codec size adds one tag byte and a length prefix per entry. For ["ab"] that is 1 +
          // 1 + 2 = 4 bytes.
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(historyNamesRepeatedOrigin other) {
          if (other == null) {
            return;
          }
          // Appends rather than replaces: merging ["a","b"] into ["c"] yields ["c","a","b"].
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Each tag-10 occurrence adds one string, so entries arrive in stream order.
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Same layout as historyNamesRepeatedOrigin, one repeated string with field number 1. It is
      /// a distinct type at NestedTypes[1] and serves as the Inc side of the history-names wrapper.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class historyNamesRepeatedIncrement : pb::IMessage<historyNamesRepeatedIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<historyNamesRepeatedIncrement> _parser = new pb::MessageParser<historyNamesRepeatedIncrement>(() => new historyNamesRepeatedIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<historyNamesRepeatedIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public historyNamesRepeatedIncrement() {
        }

        public historyNamesRepeatedIncrement(historyNamesRepeatedIncrement other) : this() {
          // The list is cloned here too, so copies do not share entries with the source
          // collection.
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public historyNamesRepeatedIncrement Clone() {
          return new historyNamesRepeatedIncrement(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        /// <summary>
        /// Uses the same tag 10 as the Origin list. Only the enclosing oneof case, 1 or 2, tells
        /// the two lists apart on the wire.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_value_codec
            = pb::FieldCodec.ForString(10);
        private readonly pbc::RepeatedField<string> value_ = new pbc::RepeatedField<string>();
        public pbc::RepeatedField<string> Value {
          get { return value_; }
        }

        public override bool Equals(object other) {
          return Equals(other as historyNamesRepeatedIncrement);
        }

        public bool Equals(historyNamesRepeatedIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(historyNamesRepeatedIncrement other) {
          if (other == null) {
            return;
          }
          // Appends other's entries after the local ones, with no de-duplication.
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Accumulates each tag-10 entry in order.
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Wrapper whose oneof "value" holds either a historyNamesRepeatedOrigin (All, field 1) or a
      /// historyNamesRepeatedIncrement (Inc, field 2). Setting either side replaces whatever the
      /// oneof held before.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class historyNamesFieldIncrement : pb::IMessage<historyNamesFieldIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<historyNamesFieldIncrement> _parser = new pb::MessageParser<historyNamesFieldIncrement>(() => new historyNamesFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<historyNamesFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[2]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public historyNamesFieldIncrement() {
        }

        /// <summary>
        /// Clones only the active side. With ValueCase None the copy stays empty apart from unknown
        /// fields.
        /// </summary>
        public historyNamesFieldIncrement(historyNamesFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public historyNamesFieldIncrement Clone() {
          return new historyNamesFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Returns null unless the active case is All. Assigning null clears the whole oneof even
        /// if Inc was active, since both share value_.
        /// </summary>
        public global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedOrigin All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedOrigin) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Mirror of All for case 2. Assigning a non-null Inc discards any All stored before.
        /// </summary>
        public global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>
        /// Single storage slot shared by All and Inc. The active case decides which cast the
        /// getters apply.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None, so a new wrapper has neither side set and writes nothing.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        /// <summary>
        /// Drops both the case and the stored object.
        /// </summary>
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        public override bool Equals(object other) {
          return Equals(other as historyNamesFieldIncrement);
        }

        public bool Equals(historyNamesFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Comparing both getters and then the case distinguishes an empty All from an empty Inc:
          // their bodies are equal, but their cases 1 and 2 are not.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          // Mixing in the case number keeps empty All and empty Inc from hashing alike.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            // Tag 10 is field 1 with wire type 2, and tag 18 (2 << 3 | 2) is field 2. At most one
            // of the two branches runs.
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One tag byte plus the length-prefixed size of the active side.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(historyNamesFieldIncrement other) {
          if (other == null) {
            return;
          }
          // When other is on a different side, the local getter returns null, so a fresh object is
          // created and assigned, switching the case. For example, a local Inc followed by a merge
          // from an All leaves only the All from other.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedOrigin();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // A new builder first absorbs the current All only when All is already active,
                // then reads the incoming bytes. Two All entries in one stream therefore
                // concatenate their lists, while an All arriving after an Inc replaces it.
                global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedOrigin subBuilder = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedOrigin();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Same pattern for Inc: the existing Inc is carried forward only if it is the
                // active case before the read.
                global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedIncrement subBuilder = new global::Romsg.GuildSnapInfoIncrement.Types.historyNamesRepeatedIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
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

      /// <summary>
      /// Oneof wrapper for the icon field, holding a GuildHeadIcon (All, field 1) or a
      /// GuildHeadIconIncrement (Inc, field 2), at NestedTypes[3].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class iconFieldIncrement : pb::IMessage<iconFieldIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<iconFieldIncrement> _parser = new pb::MessageParser<iconFieldIncrement>(() => new iconFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<iconFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[3]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public iconFieldIncrement() {
        }

        /// <summary>
        /// Duplicates only the active side through that type's Clone.
        /// </summary>
        public iconFieldIncrement(iconFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public iconFieldIncrement Clone() {
          return new iconFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Non-null only while case All is active; a null assignment resets the case to None.
        /// </summary>
        public global::Romsg.GuildHeadIcon All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildHeadIcon) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Non-null only while case Inc is active; any assignment overwrites the shared slot.
        /// </summary>
        public global::Romsg.GuildHeadIconIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildHeadIconIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        public override bool Equals(object other) {
          return Equals(other as iconFieldIncrement);
        }

        public bool Equals(iconFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Both sides and the case must match, and the unknown fields must match too.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes the active side under tag 10 or tag 18.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(iconFieldIncrement other) {
          if (other == null) {
            return;
          }
          // A side switch creates a new object, while the same side merges into the existing one
          // through that type's MergeFrom.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.GuildHeadIcon();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.GuildHeadIconIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // The previous All is folded into the new builder before reading, so repeated All
                // entries merge instead of overwriting.
                global::Romsg.GuildHeadIcon subBuilder = new global::Romsg.GuildHeadIcon();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Inc is rebuilt the same way, starting from the current Inc only when it is
                // active.
                global::Romsg.GuildHeadIconIncrement subBuilder = new global::Romsg.GuildHeadIconIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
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

      /// <summary>
      /// Oneof wrapper for the honor field, holding a GuildHistoryHonor (All, field 1) or a
      /// GuildHistoryHonorIncrement (Inc, field 2), at NestedTypes[4].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class honorFieldIncrement : pb::IMessage<honorFieldIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<honorFieldIncrement> _parser = new pb::MessageParser<honorFieldIncrement>(() => new honorFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<honorFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[4]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public honorFieldIncrement() {
        }

        /// <summary>
        /// Copies the active side by cloning it, so nested state is not shared with the source.
        /// </summary>
        public honorFieldIncrement(honorFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public honorFieldIncrement Clone() {
          return new honorFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Returns the GuildHistoryHonor only in case All. Assigning it sets the case to All, or to
        /// None for null.
        /// </summary>
        public global::Romsg.GuildHistoryHonor All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildHistoryHonor) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Returns the increment only in case Inc, and assigning it replaces any All held before.
        /// </summary>
        public global::Romsg.GuildHistoryHonorIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildHistoryHonorIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        public override bool Equals(object other) {
          return Equals(other as honorFieldIncrement);
        }

        public bool Equals(honorFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          // Only the active side contributes its hash, followed by the case number.
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes whichever side is active, each under its own length-delimited tag.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(honorFieldIncrement other) {
          if (other == null) {
            return;
          }
          // A merge from the other side swaps the case; a merge from the same side combines
          // contents in place.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.GuildHistoryHonor();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.GuildHistoryHonorIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // The existing All is merged in first, so a second All occurrence extends the
                // first instead of discarding it.
                global::Romsg.GuildHistoryHonor subBuilder = new global::Romsg.GuildHistoryHonor();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Incoming Inc bytes build on the current Inc only when Inc is already active.
                global::Romsg.GuildHistoryHonorIncrement subBuilder = new global::Romsg.GuildHistoryHonorIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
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

      /// <summary>
      /// List of GuildManagerInfo in field 1; the All side of the manager-data wrapper, at
      /// NestedTypes[5].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class guildManagerDataRepeatedOrigin : pb::IMessage<guildManagerDataRepeatedOrigin>, pb::IBufferMessage {
        private static readonly pb::MessageParser<guildManagerDataRepeatedOrigin> _parser = new pb::MessageParser<guildManagerDataRepeatedOrigin>(() => new guildManagerDataRepeatedOrigin());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<guildManagerDataRepeatedOrigin> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[5]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public guildManagerDataRepeatedOrigin() {
        }

        /// <summary>
        /// Clones the list of messages through RepeatedField.Clone.
        /// </summary>
        public guildManagerDataRepeatedOrigin(guildManagerDataRepeatedOrigin other) : this() {
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public guildManagerDataRepeatedOrigin Clone() {
          return new guildManagerDataRepeatedOrigin(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        /// <summary>
        /// Message codec for tag 10. Each GuildManagerInfo is written as its own length-prefixed
        /// entry and read back with GuildManagerInfo.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Romsg.GuildManagerInfo> _repeated_value_codec
            = pb::FieldCodec.ForMessage(10, global::Romsg.GuildManagerInfo.Parser);
        /// <summary>
        /// Readonly and never null; an empty list writes zero bytes.
        /// </summary>
        private readonly pbc::RepeatedField<global::Romsg.GuildManagerInfo> value_ = new pbc::RepeatedField<global::Romsg.GuildManagerInfo>();
        public pbc::RepeatedField<global::Romsg.GuildManagerInfo> Value {
          get { return value_; }
        }

        public override bool Equals(object other) {
          return Equals(other as guildManagerDataRepeatedOrigin);
        }

        public bool Equals(guildManagerDataRepeatedOrigin other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Entries are compared in order through each message's own Equals.
          if (!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          // The sum over the entries of one tag byte, a length prefix and each message's size.
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(guildManagerDataRepeatedOrigin other) {
          if (other == null) {
            return;
          }
          // Appends other's entries after the local ones.
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Each tag-10 occurrence parses one more GuildManagerInfo onto the end of the
                // list.
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// List of GuildManagerInfoIncrement in field 1; the Inc side of the manager-data wrapper, at
      /// NestedTypes[6].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class guildManagerDataRepeatedIncrement : pb::IMessage<guildManagerDataRepeatedIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<guildManagerDataRepeatedIncrement> _parser = new pb::MessageParser<guildManagerDataRepeatedIncrement>(() => new guildManagerDataRepeatedIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<guildManagerDataRepeatedIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[6]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public guildManagerDataRepeatedIncrement() {
        }

        public guildManagerDataRepeatedIncrement(guildManagerDataRepeatedIncrement other) : this() {
          // Clones the list so that the copy's collection is independent of the source.
          value_ = other.value_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public guildManagerDataRepeatedIncrement Clone() {
          return new guildManagerDataRepeatedIncrement(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        /// <summary>
        /// Uses the same tag 10 as the Origin list, but parses with
        /// GuildManagerInfoIncrement.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Romsg.GuildManagerInfoIncrement> _repeated_value_codec
            = pb::FieldCodec.ForMessage(10, global::Romsg.GuildManagerInfoIncrement.Parser);
        private readonly pbc::RepeatedField<global::Romsg.GuildManagerInfoIncrement> value_ = new pbc::RepeatedField<global::Romsg.GuildManagerInfoIncrement>();
        public pbc::RepeatedField<global::Romsg.GuildManagerInfoIncrement> Value {
          get { return value_; }
        }

        public override bool Equals(object other) {
          return Equals(other as guildManagerDataRepeatedIncrement);
        }

        public bool Equals(guildManagerDataRepeatedIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!value_.Equals(other.value_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          hash ^= value_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          value_.WriteTo(ref output, _repeated_value_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          size += value_.CalculateSize(_repeated_value_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(guildManagerDataRepeatedIncrement other) {
          if (other == null) {
            return;
          }
          // Entries from other are appended in their original order.
          value_.Add(other.value_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // One entry per tag-10 occurrence, in stream order.
                value_.AddEntriesFrom(ref input, _repeated_value_codec);
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Oneof wrapper for the manager-data field, holding the Origin list (All, field 1) or the
      /// Increment list (Inc, field 2), at NestedTypes[7].
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public sealed class guildManagerDataFieldIncrement : pb::IMessage<guildManagerDataFieldIncrement>, pb::IBufferMessage {
        private static readonly pb::MessageParser<guildManagerDataFieldIncrement> _parser = new pb::MessageParser<guildManagerDataFieldIncrement>(() => new guildManagerDataFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<guildManagerDataFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.GuildSnapInfoIncrement.Descriptor.NestedTypes[7]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public guildManagerDataFieldIncrement() {
        }

        /// <summary>
        /// Clones only the active list wrapper; a None case copies nothing but unknown fields.
        /// </summary>
        public guildManagerDataFieldIncrement(guildManagerDataFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public guildManagerDataFieldIncrement Clone() {
          return new guildManagerDataFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// Returns the Origin list only in case All, and a null assignment clears the oneof.
        /// </summary>
        public global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedOrigin All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedOrigin) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Returns the Increment list only in case Inc, and assigning it overwrites the slot shared
        /// with All.
        /// </summary>
        public global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        public override bool Equals(object other) {
          return Equals(other as guildManagerDataFieldIncrement);
        }

        public bool Equals(guildManagerDataFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          // The case check is needed because two empty lists on different sides would otherwise
          // compare equal.
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one side is written, under tag 10 for All or tag 18 for Inc.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          // The oneof costs one tag byte plus the length-prefixed list size, or nothing when the
          // case is None.
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(guildManagerDataFieldIncrement other) {
          if (other == null) {
            return;
          }
          // A merge from the same side appends list entries; a merge from the other side replaces
          // the active side.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedOrigin();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // The builder starts from the current All list only when All is active. So two All
              // occurrences in one stream yield the combined entries, for example two lists of 1
              // and 2 managers give 3.
              case 10: {
                global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedOrigin subBuilder = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedOrigin();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Same for Inc: an Inc that follows an All discards the All list, and consecutive
              // Inc entries concatenate.
              case 18: {
                global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedIncrement subBuilder = new global::Romsg.GuildSnapInfoIncrement.Types.guildManagerDataRepeatedIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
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
