/*
 * Defines a protocol buffers message that carries a partial update to one guild's league entry. It
 * holds a 64-bit guild ID and power, a name string, several 32-bit counters, a delete flag, and
 * two nested messages for the icon and the honor. Each scalar except the name records its presence
 * in one bit of a shared int. The name and the two nested fields use null for absence. Because of
 * this, serialization, size calculation, hashing and merging handle only the fields that were set.
 * The nested icon and honor types each hold a one-of value that is either a full value (All) or an
 * increment (Inc). Bytes come in through InternalMergeFrom, which dispatches on the tag, and go
 * out through InternalWriteTo, whose tag bytes must agree with the sizes counted in CalculateSize.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
/// <summary>
/// Mutable message whose setters record presence. MergeFrom and parsing overwrite only the fields
/// present in the source, so merging one instance into another changes just those fields and leaves
/// the rest as they were.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class GuildLeagueGuildInfoIncrement : pb::IMessage<GuildLeagueGuildInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory makes a fresh empty instance for each message it parses; the
  /// static Parser property hands out this single instance.
  /// </summary>
  private static readonly pb::MessageParser<GuildLeagueGuildInfoIncrement> _parser = new pb::MessageParser<GuildLeagueGuildInfoIncrement>(() => new GuildLeagueGuildInfoIncrement());
  /// <summary>
  /// Holds fields read with tags this class does not recognise, so they survive a parse and
  /// re-serialize round trip; null means none were seen.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits for the seven scalars other than name: 1 GuildID, 2 Power, 4 MemberCount, 8
  /// GuildWeekActivity, 16 WarnNum, 32 Del, 64 AreaId. Each getter returns the field's default
  /// whenever its bit is clear.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<GuildLeagueGuildInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Assumes this message is the first message type in the reflection descriptor; if the message
    // order there changed, this would return another message's descriptor.
    get { return global::Romsg.MGGuildLeagueIncrementReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildInfoIncrement(GuildLeagueGuildInfoIncrement other) : this() {
    // Copying the mask keeps presence identical. A field cleared in the source stays cleared in
    // the copy, even though its stale backing value is copied along with it.
    _hasBits0 = other._hasBits0;
    guildID_ = other.guildID_;
    power_ = other.power_;
    // Strings are immutable, so sharing the reference is enough; a null name stays null and the
    // copy's HasName stays false.
    name_ = other.name_;
    // Nested messages are cloned rather than shared, so later edits to the copy's icon or honor do
    // not reach the original; null stays null, meaning unset.
    icon_ = other.icon_ != null ? other.icon_.Clone() : null;
    memberCount_ = other.memberCount_;
    guildWeekActivity_ = other.guildWeekActivity_;
    warnNum_ = other.warnNum_;
    del_ = other.del_;
    areaId_ = other.areaId_;
    honor_ = other.honor_ != null ? other.honor_.Clone() : null;
    // Unknown fields are cloned as well, so appending to the copy's set later leaves the source
    // untouched.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildInfoIncrement Clone() {
    // Deep copy built by the copy constructor above.
    return new GuildLeagueGuildInfoIncrement(this);
  }

  /// <summary>Field number for the "guildID" field.</summary>
  public const int GuildIDFieldNumber = 10;
  private readonly static long GuildIDDefaultValue = 0L;

  private long guildID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long GuildID {
    // Tests bit 1 of _hasBits0. For example, after GuildID = 42 and then ClearGuildID, this
    // returns 0 even though guildID_ still holds 42.
    get { if ((_hasBits0 & 1) != 0) { return guildID_; } else { return GuildIDDefaultValue; } }
    set {
      // Any assignment, including 0, marks the field present, so an explicit 0 is still
      // serialized.
      _hasBits0 |= 1;
      guildID_ = value;
    }
  }
  /// <summary>Gets whether the "guildID" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildID {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "guildID" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildID() {
    // Clears only the presence bit; the backing value is left in place but is hidden by the getter
    // and skipped when writing.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "power" field.</summary>
  public const int PowerFieldNumber = 20;
  private readonly static long PowerDefaultValue = 0L;

  private long power_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Power {
    // Bit 2 guards Power exactly as bit 1 guards GuildID.
    get { if ((_hasBits0 & 2) != 0) { return power_; } else { return PowerDefaultValue; } }
    set {
      _hasBits0 |= 2;
      power_ = value;
    }
  }
  /// <summary>Gets whether the "power" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPower {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "power" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPower() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 30;
  private readonly static string NameDefaultValue = "";

  private string name_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Name {
    // An unset name is held as null but read back as the empty default, so callers of the getter
    // never receive null.
    get { return name_ ?? NameDefaultValue; }
    set {
      // Null is rejected with an exception rather than stored; ClearName is the way to mark the
      // name absent.
      name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "name" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasName {
    // Presence is simply a non-null string, so assigning an empty string counts as set and is
    // written out with a zero length.
    get { return name_ != null; }
  }
  /// <summary>Clears the value of the "name" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearName() {
    name_ = null;
  }

  /// <summary>Field number for the "icon" field.</summary>
  public const int IconFieldNumber = 40;
  /// <summary>
  /// Nested icon update with no presence bit; null means absent.
  /// </summary>
  private global::Romsg.GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement icon_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement Icon {
    get { return icon_; }
    set {
      // Unlike Name, this setter accepts null, and assigning null unsets the field.
      icon_ = value;
    }
  }

  /// <summary>Field number for the "memberCount" field.</summary>
  public const int MemberCountFieldNumber = 50;
  private readonly static int MemberCountDefaultValue = 0;

  private int memberCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MemberCount {
    // Bit 4 guards MemberCount.
    get { if ((_hasBits0 & 4) != 0) { return memberCount_; } else { return MemberCountDefaultValue; } }
    set {
      _hasBits0 |= 4;
      memberCount_ = value;
    }
  }
  /// <summary>Gets whether the "memberCount" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMemberCount {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "memberCount" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMemberCount() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "guildWeekActivity" field.</summary>
  public const int GuildWeekActivityFieldNumber = 60;
  private readonly static int GuildWeekActivityDefaultValue = 0;

  private int guildWeekActivity_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int GuildWeekActivity {
    // Bit 8 guards GuildWeekActivity.
    get { if ((_hasBits0 & 8) != 0) { return guildWeekActivity_; } else { return GuildWeekActivityDefaultValue; } }
    set {
      _hasBits0 |= 8;
      guildWeekActivity_ = value;
    }
  }
  /// <summary>Gets whether the "guildWeekActivity" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildWeekActivity {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "guildWeekActivity" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildWeekActivity() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "warnNum" field.</summary>
  public const int WarnNumFieldNumber = 70;
  private readonly static int WarnNumDefaultValue = 0;

  private int warnNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int WarnNum {
    // Bit 16 guards WarnNum.
    get { if ((_hasBits0 & 16) != 0) { return warnNum_; } else { return WarnNumDefaultValue; } }
    set {
      _hasBits0 |= 16;
      warnNum_ = value;
    }
  }
  /// <summary>Gets whether the "warnNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasWarnNum {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "warnNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearWarnNum() {
    _hasBits0 &= ~16;
  }

  /// <summary>Field number for the "del" field.</summary>
  public const int DelFieldNumber = 80;
  private readonly static bool DelDefaultValue = false;

  private bool del_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Del {
    // Bit 32 guards Del. An explicit false is present and serialized, while an unset Del also
    // reads false but writes nothing.
    get { if ((_hasBits0 & 32) != 0) { return del_; } else { return DelDefaultValue; } }
    set {
      _hasBits0 |= 32;
      del_ = value;
    }
  }
  /// <summary>Gets whether the "del" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasDel {
    get { return (_hasBits0 & 32) != 0; }
  }
  /// <summary>Clears the value of the "del" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearDel() {
    _hasBits0 &= ~32;
  }

  /// <summary>Field number for the "areaId" field.</summary>
  public const int AreaIdFieldNumber = 90;
  private readonly static int AreaIdDefaultValue = 0;

  private int areaId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int AreaId {
    // Bit 64 guards AreaId; it is the highest bit in use, so seven of the int's bits are taken.
    get { if ((_hasBits0 & 64) != 0) { return areaId_; } else { return AreaIdDefaultValue; } }
    set {
      _hasBits0 |= 64;
      areaId_ = value;
    }
  }
  /// <summary>Gets whether the "areaId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasAreaId {
    get { return (_hasBits0 & 64) != 0; }
  }
  /// <summary>Clears the value of the "areaId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearAreaId() {
    _hasBits0 &= ~64;
  }

  /// <summary>Field number for the "honor" field.</summary>
  public const int HonorFieldNumber = 100;
  /// <summary>
  /// Nested honor update, tracked by null in the same way as the icon.
  /// </summary>
  private global::Romsg.GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement honor_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement Honor {
    get { return honor_; }
    set {
      honor_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any object of another type becomes null through the as cast, and the typed overload then
    // returns false.
    return Equals(other as GuildLeagueGuildInfoIncrement);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(GuildLeagueGuildInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Scalars are compared through their getters, so each side is compared by its effective value,
    // with unset fields reading as their defaults.
    if (GuildID != other.GuildID) return false;
    if (Power != other.Power) return false;
    if (Name != other.Name) return false;
    // object.Equals treats two nulls as equal and otherwise defers to the nested message's own
    // Equals.
    if (!object.Equals(Icon, other.Icon)) return false;
    if (MemberCount != other.MemberCount) return false;
    if (GuildWeekActivity != other.GuildWeekActivity) return false;
    if (WarnNum != other.WarnNum) return false;
    if (Del != other.Del) return false;
    if (AreaId != other.AreaId) return false;
    if (!object.Equals(Honor, other.Honor)) return false;
    // Unknown fields take part, so two messages that differ only in unrecognised data are not
    // equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field, so absent fields add nothing.
    int hash = 1;
    if (HasGuildID) hash ^= GuildID.GetHashCode();
    if (HasPower) hash ^= Power.GetHashCode();
    if (HasName) hash ^= Name.GetHashCode();
    // Checks the backing field, so an absent icon is skipped rather than dereferenced.
    if (icon_ != null) hash ^= Icon.GetHashCode();
    if (HasMemberCount) hash ^= MemberCount.GetHashCode();
    if (HasGuildWeekActivity) hash ^= GuildWeekActivity.GetHashCode();
    if (HasWarnNum) hash ^= WarnNum.GetHashCode();
    if (HasDel) hash ^= Del.GetHashCode();
    if (HasAreaId) hash ^= AreaId.GetHashCode();
    if (honor_ != null) hash ^= Honor.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the message to the output stream, which calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order. Each is preceded by its tag varint: the
    // field number shifted left three bits, with the wire type in the low three bits.
    if (HasGuildID) {
      // 10 << 3 with wire type 0 (varint) is 80, which fits in one byte.
      output.WriteRawTag(80);
      output.WriteInt64(GuildID);
    }
    if (HasPower) {
      // 20 << 3 is 160, which needs two varint bytes: 160 & 127 = 32 with the continuation bit
      // gives 160, then 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(Power);
    }
    if (HasName) {
      // 30 << 3 | 2 (length-delimited) is 242, encoded as 242 & 127 = 114 plus the continuation
      // bit, giving 242, then 1.
      output.WriteRawTag(242, 1);
      output.WriteString(Name);
    }
    if (icon_ != null) {
      // 40 << 3 | 2 is 322, encoded as 322 & 127 = 66 | 128 = 194, then 322 >> 7 = 2.
      output.WriteRawTag(194, 2);
      output.WriteMessage(Icon);
    }
    if (HasMemberCount) {
      // 50 << 3 is 400, encoded as 144, 3.
      output.WriteRawTag(144, 3);
      output.WriteInt32(MemberCount);
    }
    if (HasGuildWeekActivity) {
      // 60 << 3 is 480, encoded as 224, 3.
      output.WriteRawTag(224, 3);
      output.WriteInt32(GuildWeekActivity);
    }
    if (HasWarnNum) {
      // 70 << 3 is 560, encoded as 176, 4.
      output.WriteRawTag(176, 4);
      output.WriteInt32(WarnNum);
    }
    if (HasDel) {
      // 80 << 3 is 640, encoded as 128, 5; the bool follows as a one-byte varint.
      output.WriteRawTag(128, 5);
      output.WriteBool(Del);
    }
    if (HasAreaId) {
      // 90 << 3 is 720, encoded as 208, 5.
      output.WriteRawTag(208, 5);
      output.WriteInt32(AreaId);
    }
    if (honor_ != null) {
      // 100 << 3 | 2 is 802, encoded as 162, 6.
      output.WriteRawTag(162, 6);
      output.WriteMessage(Honor);
    }
    if (_unknownFields != null) {
      // Unrecognised fields are written last, after every known field.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must add up to exactly the bytes InternalWriteTo emits. Each term is the tag's byte count
    // plus the encoded value's size.
    int size = 0;
    if (HasGuildID) {
      // One tag byte for field 10; every later field uses a two-byte tag.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildID);
    }
    if (HasPower) {
      // ComputeInt64Size gives the varint length, for example 1 byte for 100 and 10 bytes for any
      // negative value.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Power);
    }
    if (HasName) {
      // ComputeStringSize counts the length prefix as well as the UTF-8 bytes.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(Name);
    }
    if (icon_ != null) {
      // ComputeMessageSize adds the nested message's length prefix to its own size.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Icon);
    }
    if (HasMemberCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(MemberCount);
    }
    if (HasGuildWeekActivity) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(GuildWeekActivity);
    }
    if (HasWarnNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(WarnNum);
    }
    if (HasDel) {
      // Two tag bytes plus one byte for the bool, so a present Del always costs 3 bytes.
      size += 2 + 1;
    }
    if (HasAreaId) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(AreaId);
    }
    if (honor_ != null) {
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Honor);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(GuildLeagueGuildInfoIncrement other) {
    // A null source is ignored rather than raising an error.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this one. Assigning through the property also sets
    // this message's presence bit.
    if (other.HasGuildID) {
      GuildID = other.GuildID;
    }
    if (other.HasPower) {
      Power = other.Power;
    }
    if (other.HasName) {
      Name = other.Name;
    }
    if (other.icon_ != null) {
      // An empty icon is created first so the merge has a target; an existing icon is merged into,
      // not replaced.
      if (icon_ == null) {
        Icon = new global::Romsg.GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement();
      }
      // The merge follows the icon type's own rules: its one-of either merges into the same case
      // or switches to the other one.
      Icon.MergeFrom(other.Icon);
    }
    if (other.HasMemberCount) {
      MemberCount = other.MemberCount;
    }
    if (other.HasGuildWeekActivity) {
      GuildWeekActivity = other.GuildWeekActivity;
    }
    if (other.HasWarnNum) {
      WarnNum = other.WarnNum;
    }
    if (other.HasDel) {
      Del = other.Del;
    }
    if (other.HasAreaId) {
      AreaId = other.AreaId;
    }
    if (other.honor_ != null) {
      if (honor_ == null) {
        // Same create-then-merge step as for the icon.
        Honor = new global::Romsg.GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement();
      }
      Honor.MergeFrom(other.Honor);
    }
    // Unknown fields from other are appended to this message's set, which is created if needed.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // The stream reaches InternalMergeFrom. Parsing merges into the current contents rather than
    // resetting them first.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the enclosing length-limited message, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits of a tag are its wire type, and type 4 can only close a group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // Cases match whole tag values, not field numbers. A known field arriving with a different
    // wire type therefore falls to default and is kept as unknown.
    switch(tag) {
        default:
          // The unrecognised field is stored along with its data, so it is written out again
          // later.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // If a scalar appears more than once, the last value wins; the setter also sets the
          // presence bit.
          GuildID = input.ReadInt64();
          break;
        }
        case 160: {
          Power = input.ReadInt64();
          break;
        }
        case 242: {
          Name = input.ReadString();
          break;
        }
        // 322 is field 40, length-delimited, matching the 194, 2 bytes written for Icon.
        case 322: {
          // Reusing an existing icon means a repeated field 40 merges into the first occurrence
          // instead of replacing it.
          if (icon_ == null) {
            Icon = new global::Romsg.GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement();
          }
          input.ReadMessage(Icon);
          break;
        }
        // Tags 400 through 720 are fields 50 through 90 as varints, read the same way as GuildID.
        case 400: {
          MemberCount = input.ReadInt32();
          break;
        }
        case 480: {
          GuildWeekActivity = input.ReadInt32();
          break;
        }
        case 560: {
          WarnNum = input.ReadInt32();
          break;
        }
        case 640: {
          // Del is read as a varint; any nonzero value becomes true.
          Del = input.ReadBool();
          break;
        }
        case 720: {
          AreaId = input.ReadInt32();
          break;
        }
        // 802 is field 100, length-delimited, and it merges into an existing honor just as the
        // icon does.
        case 802: {
          if (honor_ == null) {
            Honor = new global::Romsg.GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement();
          }
          input.ReadMessage(Honor);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the GuildLeagueGuildInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Icon update holding one of a full GuildHeadIcon (All) or a GuildHeadIconIncrement (Inc), or
    /// neither. Both cases share value_, and valueCase_ records which one is held.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class iconFieldIncrement : pb::IMessage<iconFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Shared parser whose factory returns a fresh empty icon update each time.
      /// </summary>
      private static readonly pb::MessageParser<iconFieldIncrement> _parser = new pb::MessageParser<iconFieldIncrement>(() => new iconFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<iconFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Assumes this is the first nested type in the parent's descriptor; the honor update is
        // the second.
        get { return global::Romsg.GuildLeagueGuildInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public iconFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public iconFieldIncrement(iconFieldIncrement other) : this() {
        // Only the active case is cloned; with None nothing is copied and the new instance stays
        // empty.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public iconFieldIncrement Clone() {
        return new iconFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHeadIcon All {
        // Returns null whenever the active case is not All, so the cast is never applied to an Inc
        // value.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildHeadIcon) value_ : null; }
        set {
          // Assigning replaces whatever was held, so setting All discards a previous Inc;
          // assigning null leaves the one-of at None.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHeadIconIncrement Inc {
        // Mirrors All: null unless Inc is the active case.
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildHeadIconIncrement) value_ : null; }
        set {
          value_ = value;
          // Setting Inc likewise discards any All held before.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// Holds the active case's message, whose runtime type matches valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      /// <summary>
      /// Starts at None, so a new instance holds no value.
      /// </summary>
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and the object together, so they never disagree.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as iconFieldIncrement);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(iconFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The getters yield null for the inactive case, so only the active values are compared;
        // the case check then requires both sides to have chosen the same one.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // Only the active value is hashed, and the case number is XORed in as well, so an All adds
        // 1 and an Inc adds 2.
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Tag 10 is field 1, length-delimited (1 << 3 | 2); tag 18 below is field 2. At most one
        // of the two is ever written.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.All) {
          // One tag byte plus the length-prefixed size of the nested message.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(iconFieldIncrement other) {
        if (other == null) {
          return;
        }
        // If the case matches, the merge goes into the existing value. If it differs, the getter
        // returns null, so a new empty value is assigned, which drops the other side. A source at
        // None changes nothing here.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              // Unrecognised fields inside the icon update are kept just as in the outer message.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // A fresh builder takes in the current All only when All is already active. Repeated
              // field 1 entries therefore merge, while a previously held Inc is discarded.
              global::Romsg.GuildHeadIcon subBuilder = new global::Romsg.GuildHeadIcon();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              // Assigning the builder switches the case to All.
              All = subBuilder;
              break;
            }
            case 18: {
              // Same pattern for field 2: it merges with an existing Inc and otherwise replaces
              // whatever was held.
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
    /// Honor update with the same one-of shape as the icon update, over GuildHistoryHonor (All) and
    /// GuildHistoryHonorIncrement (Inc).
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class honorFieldIncrement : pb::IMessage<honorFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<honorFieldIncrement> _parser = new pb::MessageParser<honorFieldIncrement>(() => new honorFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<honorFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Assumes this is the second nested type in the parent's descriptor.
        get { return global::Romsg.GuildLeagueGuildInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public honorFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public honorFieldIncrement(honorFieldIncrement other) : this() {
        // Clones just the active side; an empty source yields an empty copy.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public honorFieldIncrement Clone() {
        return new honorFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHistoryHonor All {
        // Null unless the active case is All, which protects the cast.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildHistoryHonor) value_ : null; }
        set {
          value_ = value;
          // The case is taken from the assigned value, so null resets it to None and any non-null
          // value displaces the Inc side.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHistoryHonorIncrement Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildHistoryHonorIncrement) value_ : null; }
        set {
          value_ = value;
          // Assigning Inc displaces All in the same way.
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
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        // Clears both together, keeping the case and the stored object consistent.
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as honorFieldIncrement);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(honorFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        // As with the icon update, this requires both sides to have chosen the same case.
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        // XORs in the case number after the active value's hash.
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Writes at most one of tag 10 (All) or tag 18 (Inc), followed by any unknown fields.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.All) {
          // One tag byte plus the length-prefixed nested size, matching the write above.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(honorFieldIncrement other) {
        if (other == null) {
          return;
        }
        // A matching case merges into the existing value; a different case creates a new one,
        // replacing the old side.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Merges with an existing All before reading, so repeated field 1 entries
              // accumulate, while an earlier Inc is dropped.
              global::Romsg.GuildHistoryHonor subBuilder = new global::Romsg.GuildHistoryHonor();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Mirror of the All branch for field 2.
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

  }
  #endregion

}

#endregion

}

#endregion Designer generated code
