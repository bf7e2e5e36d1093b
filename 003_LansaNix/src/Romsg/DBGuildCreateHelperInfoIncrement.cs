/*
 * Holds nine optional scalar values (one string and eight integers) as a protocol buffer message
 * with explicit field presence, and converts them to and from the protobuf wire format. Presence
 * of the eight integers is tracked as bits in _hasBits0, and presence of the string by whether its
 * field is null. Every writer, reader, merge, equality and hash member consults that presence
 * state. Serialization goes WriteTo → InternalWriteTo and parsing goes MergeFrom(CodedInputStream)
 * → InternalMergeFrom, while CalculateSize must predict exactly the bytes InternalWriteTo emits.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DBGuildCreateHelperInfoIncrement : pb::IMessage<DBGuildCreateHelperInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Fields read from the wire with numbers or wire types not handled in InternalMergeFrom are
    /// kept here, and are written back after the known fields, so they survive a
    /// parse-and-reserialize round trip; it stays null until the first such field arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// One presence bit per integer field: 1 PlayerID, 2 Level, 4 FightPower, 8 CreateTime, 16
    /// Career, 32 BaseActivity, 64 CreateAccountTime, 128 BornAreaId; Name is not in this mask
    /// because its presence is its non-null backing field.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildCreateHelperInfoIncrement() { }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildCreateHelperInfoIncrement(DBGuildCreateHelperInfoIncrement other) : this() {
      // Copying the presence mask together with the raw backing values keeps cleared fields
      // cleared in the copy even if a stale value is still stored in the backing field.
      _hasBits0 = other._hasBits0;
      playerID_ = other.playerID_;
      name_ = other.name_;
      level_ = other.level_;
      fightPower_ = other.fightPower_;
      createTime_ = other.createTime_;
      career_ = other.career_;
      baseActivity_ = other.baseActivity_;
      createAccountTime_ = other.createAccountTime_;
      bornAreaId_ = other.bornAreaId_;
      // Unknown fields are cloned rather than shared, so later merges into the copy do not change
      // the original's unknown set; name_ can be shared because .NET strings are immutable.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// The factory only builds an empty instance; the parser then fills it through MergeFrom, so
    /// parsed messages start with no presence bits set.
    /// </summary>
    private static readonly pb::MessageParser<DBGuildCreateHelperInfoIncrement> _parser = new pb::MessageParser<DBGuildCreateHelperInfoIncrement>(() => new DBGuildCreateHelperInfoIncrement());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBGuildCreateHelperInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Indexes the message list of the MGGuildIncrementReflection file descriptor; the index must
      // match this message's position there, or reflection and JSON formatting would describe a
      // different message.
      get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildCreateHelperInfoIncrement Clone() {
      // Deep copy through the copy constructor, including presence bits and unknown fields.
      return new DBGuildCreateHelperInfoIncrement(this);
    }

    /// <summary>Field number for the "player_id" field.</summary>
    public const int PlayerIDFieldNumber = 10;
    /// <summary>
    /// Value returned by the getter when bit 1 is clear, so an unset PlayerID reads as 0 even if
    /// playerID_ still holds an old value after ClearPlayerID.
    /// </summary>
    private static readonly long PlayerIDDefaultValue = 0L;
    private long playerID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long PlayerID {
      // Example: after new(), PlayerID = 5, then ClearPlayerID(), the mask bit is 0 again and this
      // getter returns 0 although playerID_ still holds 5.
      get { if ((_hasBits0 & 1) != 0) { return playerID_; } else { return PlayerIDDefaultValue; } }
      set {
        // Assigning any value, including 0, marks the field present, so it is then written to the
        // wire and counted by HasPlayerID.
        _hasBits0 |= 1;
        playerID_ = value;
      }
    }
    /// <summary>Gets whether the "player_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPlayerID {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "player_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPlayerID() {
      // Only the presence bit is cleared; the stored value is left in place but hidden by the
      // getter.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 20;
    /// <summary>
    /// Default reported for Name while name_ is null, meaning the field is unset.
    /// </summary>
    private static readonly string NameDefaultValue = "";
    private string name_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      // Returns the empty string instead of null when unset, so callers never see null from this
      // getter.
      get { return name_ ?? NameDefaultValue; }
      set {
        // Null is rejected with an exception because null is reserved to mean "not set"; setting
        // the empty string marks the field present and it will be serialized.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "name" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasName {
      // Presence for Name is defined by the backing field alone, so the empty string counts as
      // set.
      get { return name_ != null; }
    }
    /// <summary>Clears the value of the "name" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearName() {
      // Resetting to null is what makes HasName false and stops the field from being written.
      name_ = null;
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 30;
    private static readonly long LevelDefaultValue = 0L;
    private long level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Level {
      // Same presence pattern as PlayerID, using bit 2; the remaining integer fields follow it
      // with bits 4, 8, 16, 32, 64 and 128.
      get { if ((_hasBits0 & 2) != 0) { return level_; } else { return LevelDefaultValue; } }
      set {
        _hasBits0 |= 2;
        level_ = value;
      }
    }
    /// <summary>Gets whether the "level" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLevel {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "level" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLevel() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "fight_power" field.</summary>
    public const int FightPowerFieldNumber = 40;
    private static readonly long FightPowerDefaultValue = 0L;
    private long fightPower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long FightPower {
      get { if ((_hasBits0 & 4) != 0) { return fightPower_; } else { return FightPowerDefaultValue; } }
      set {
        _hasBits0 |= 4;
        fightPower_ = value;
      }
    }
    /// <summary>Gets whether the "fight_power" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasFightPower {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "fight_power" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearFightPower() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "create_time" field.</summary>
    public const int CreateTimeFieldNumber = 50;
    private static readonly long CreateTimeDefaultValue = 0L;
    private long createTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CreateTime {
      get { if ((_hasBits0 & 8) != 0) { return createTime_; } else { return CreateTimeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        createTime_ = value;
      }
    }
    /// <summary>Gets whether the "create_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCreateTime {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "create_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCreateTime() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "career" field.</summary>
    public const int CareerFieldNumber = 60;
    private static readonly long CareerDefaultValue = 0L;
    private long career_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Career {
      get { if ((_hasBits0 & 16) != 0) { return career_; } else { return CareerDefaultValue; } }
      set {
        _hasBits0 |= 16;
        career_ = value;
      }
    }
    /// <summary>Gets whether the "career" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCareer {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "career" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCareer() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "base_activity" field.</summary>
    public const int BaseActivityFieldNumber = 70;
    private static readonly long BaseActivityDefaultValue = 0L;
    private long baseActivity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BaseActivity {
      get { if ((_hasBits0 & 32) != 0) { return baseActivity_; } else { return BaseActivityDefaultValue; } }
      set {
        _hasBits0 |= 32;
        baseActivity_ = value;
      }
    }
    /// <summary>Gets whether the "base_activity" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBaseActivity {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "base_activity" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBaseActivity() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "create_account_time" field.</summary>
    public const int CreateAccountTimeFieldNumber = 80;
    /// <summary>
    /// The only 32-bit field here; it is written with WriteInt32 and read with ReadInt32, unlike
    /// the other integers which use the 64-bit calls.
    /// </summary>
    private static readonly int CreateAccountTimeDefaultValue = 0;
    private int createAccountTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CreateAccountTime {
      // Presence bit 64 guards this field.
      get { if ((_hasBits0 & 64) != 0) { return createAccountTime_; } else { return CreateAccountTimeDefaultValue; } }
      set {
        _hasBits0 |= 64;
        createAccountTime_ = value;
      }
    }
    /// <summary>Gets whether the "create_account_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCreateAccountTime {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "create_account_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCreateAccountTime() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "born_area_id" field.</summary>
    public const int BornAreaIdFieldNumber = 90;
    private static readonly long BornAreaIdDefaultValue = 0L;
    private long bornAreaId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BornAreaId {
      // Bit 128 is the highest used, so all eight integer flags fit in the low byte of _hasBits0.
      get { if ((_hasBits0 & 128) != 0) { return bornAreaId_; } else { return BornAreaIdDefaultValue; } }
      set {
        _hasBits0 |= 128;
        bornAreaId_ = value;
      }
    }
    /// <summary>Gets whether the "born_area_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBornAreaId {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the "born_area_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBornAreaId() {
      _hasBits0 &= ~128;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not this message type becomes null through the "as" cast and therefore
      // compares unequal.
      return Equals(other as DBGuildCreateHelperInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBGuildCreateHelperInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparisons go through the getters, so an unset field is compared as its default value (0
      // or the empty string) rather than by its presence bit.
      if (PlayerID != other.PlayerID) return false;
      if (Name != other.Name) return false;
      if (Level != other.Level) return false;
      if (FightPower != other.FightPower) return false;
      if (CreateTime != other.CreateTime) return false;
      if (Career != other.Career) return false;
      if (BaseActivity != other.BaseActivity) return false;
      if (CreateAccountTime != other.CreateAccountTime) return false;
      if (BornAreaId != other.BornAreaId) return false;
      // Unknown fields take part in equality, so two messages with identical known values but
      // different retained unknown data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present field only, so the order of the checks
      // below does not affect the result.
      int hash = 1;
      if (HasPlayerID) hash ^= PlayerID.GetHashCode();
      if (HasName) hash ^= Name.GetHashCode();
      if (HasLevel) hash ^= Level.GetHashCode();
      if (HasFightPower) hash ^= FightPower.GetHashCode();
      if (HasCreateTime) hash ^= CreateTime.GetHashCode();
      if (HasCareer) hash ^= Career.GetHashCode();
      if (HasBaseActivity) hash ^= BaseActivity.GetHashCode();
      if (HasCreateAccountTime) hash ^= CreateAccountTime.GetHashCode();
      if (HasBornAreaId) hash ^= BornAreaId.GetHashCode();
      // Retained unknown fields also contribute to the hash, consistent with their role in Equals.
      if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to the library, which calls InternalWriteTo through the IBufferMessage interface
      // with a write context over the stream.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasPlayerID) {
        // The tag is (field number << 3) | wire type; field 10 as a varint gives 10 × 8 + 0 = 80,
        // which fits in one varint byte.
        output.WriteRawTag(80);
        output.WriteInt64(PlayerID);
      }
      if (HasName) {
        // Field 20 with wire type 2 (length-delimited) gives tag 162; because 162 ≥ 128 it is
        // varint-encoded as two bytes, 162 & 127 | 128 = 162 and 162 >> 7 = 1.
        output.WriteRawTag(162, 1);
        output.WriteString(Name);
      }
      if (HasLevel) {
        // Field 30 gives tag 240, encoded as the bytes 240 and 1; every later field also needs a
        // two-byte tag.
        output.WriteRawTag(240, 1);
        output.WriteInt64(Level);
      }
      if (HasFightPower) {
        // Field 40 gives tag 320; 320 & 127 = 64, and 64 | 128 = 192, with 320 >> 7 = 2 as the
        // second byte.
        output.WriteRawTag(192, 2);
        output.WriteInt64(FightPower);
      }
      if (HasCreateTime) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(CreateTime);
      }
      if (HasCareer) {
        output.WriteRawTag(224, 3);
        output.WriteInt64(Career);
      }
      if (HasBaseActivity) {
        output.WriteRawTag(176, 4);
        output.WriteInt64(BaseActivity);
      }
      if (HasCreateAccountTime) {
        output.WriteRawTag(128, 5);
        // Fields are written in ascending field number, each only when present; a negative int32
        // or int64 value still takes ten bytes as a varint.
        output.WriteInt32(CreateAccountTime);
      }
      if (HasBornAreaId) {
        output.WriteRawTag(208, 5);
        output.WriteInt64(BornAreaId);
      }
      // Unknown fields are emitted last, after all known fields, so their original relative order
      // is preserved but not their position among known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must stay in step with InternalWriteTo field by field, since the library uses this size
      // when preparing output buffers and length prefixes.
      int size = 0;
      if (HasPlayerID) {
        // One byte for the single-byte tag 80 plus the varint length of the value; for example
        // PlayerID = 300 needs 2 value bytes, 3 in total.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerID);
      }
      if (HasName) {
        // Two tag bytes plus the string size, which counts a varint length prefix and the UTF-8
        // byte count; for example "abc" gives 2 + 1 + 3 = 6.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (HasLevel) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Level);
      }
      if (HasFightPower) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(FightPower);
      }
      if (HasCreateTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(CreateTime);
      }
      if (HasCareer) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Career);
      }
      if (HasBaseActivity) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(BaseActivity);
      }
      if (HasCreateAccountTime) {
        // The 32-bit size helper matches the WriteInt32 call used for this field.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CreateAccountTime);
      }
      if (HasBornAreaId) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(BornAreaId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBGuildCreateHelperInfoIncrement other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields present in the source are copied; fields present here but absent there keep
      // their current values, and copying through the setters also sets the matching presence
      // bits.
      if (other.HasPlayerID) {
        PlayerID = other.PlayerID;
      }
      if (other.HasName) {
        Name = other.Name;
      }
      if (other.HasLevel) {
        Level = other.Level;
      }
      if (other.HasFightPower) {
        FightPower = other.FightPower;
      }
      if (other.HasCreateTime) {
        CreateTime = other.CreateTime;
      }
      if (other.HasCareer) {
        Career = other.Career;
      }
      if (other.HasBaseActivity) {
        BaseActivity = other.BaseActivity;
      }
      if (other.HasCreateAccountTime) {
        CreateAccountTime = other.CreateAccountTime;
      }
      if (other.HasBornAreaId) {
        BornAreaId = other.BornAreaId;
      }
      // The library combines both unknown sets into the result, which is reassigned because it may
      // be a new set when this message had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library drives InternalMergeFrom on a parse context; values read for present fields
      // overwrite existing ones, so parsing into a non-empty message merges.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; a field number of 0 is
      // never a valid tag.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so this message is nested in a group and its data
        // ends here, leaving the rest of the input to the caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with an unexpected
            // wire type (field 10 as length-delimited gives tag 82), is kept as an unknown field
            // rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case matches the full tag, field number and wire type together; a field repeated
          // in the input is read again and the last value wins.
          case 80: {
            PlayerID = input.ReadInt64();
            break;
          }
          // Tag 162 is field 20 as length-delimited; the read string goes through the Name setter
          // and therefore marks the field present.
          case 162: {
            Name = input.ReadString();
            break;
          }
          case 240: {
            Level = input.ReadInt64();
            break;
          }
          // Tag 320 is field 40 as a varint, matching the two bytes 192, 2 written in
          // InternalWriteTo.
          case 320: {
            FightPower = input.ReadInt64();
            break;
          }
          case 400: {
            CreateTime = input.ReadInt64();
            break;
          }
          case 480: {
            Career = input.ReadInt64();
            break;
          }
          case 560: {
            BaseActivity = input.ReadInt64();
            break;
          }
          // Tag 640 is field 80 as a varint, read as a 32-bit value to match WriteInt32.
          case 640: {
            CreateAccountTime = input.ReadInt32();
            break;
          }
          // Tag 720 is field 90 as a varint, the highest field number this message handles.
          case 720: {
            BornAreaId = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  #endregion
}
#endregion Designer generated code
