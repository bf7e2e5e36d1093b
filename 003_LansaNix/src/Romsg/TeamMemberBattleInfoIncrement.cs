/*
 * Holds one team member's battle values as a protobuf message in which every field can be absent:
 * six scalar fields track presence in a bitmask, and two sub-messages (position and shield) each
 * carry either a full value (All) or an increment (Inc). Bytes come in through Parser or
 * MergeFrom(CodedInputStream), which reach InternalMergeFrom and dispatch on wire tags. Output
 * leaves through WriteTo into InternalWriteTo, and CalculateSize predicts the same byte count.
 * MergeFrom(message) copies only the fields the other message has set, so one message can be
 * layered onto another. The two nested types share one shape: a single slot value_ whose meaning
 * is chosen by valueCase_.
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
public sealed partial class TeamMemberBattleInfoIncrement : pb::IMessage<TeamMemberBattleInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory lambda gives the parser a fresh empty instance for each parse, and that instance
  /// is then filled through MergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<TeamMemberBattleInfoIncrement> _parser = new pb::MessageParser<TeamMemberBattleInfoIncrement>(() => new TeamMemberBattleInfoIncrement());
  /// <summary>
  /// Collects fields whose tags this class does not handle. It stays null until the first such
  /// field is read, and InternalWriteTo writes it back after the known fields, so a
  /// parse-then-write round trip keeps data this code cannot interpret.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bitmask for the scalar fields: 1 HpPercent, 2 MpPercent, 4 BattlePoint, 8 MaxHpValue,
  /// 16 MaxMpValue, 32 PlayerLifeStatus. Pos and ShieldInfo use null for absence instead. A new
  /// scalar field would need the next free bit, 64, and every getter, Has property, Clear method
  /// and the copy constructor must agree on the mapping.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<TeamMemberBattleInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 selects the second message type in the descriptor held by MGTeamIncrementReflection.
    // It must follow the order in which the schema declares its messages; any other index gives
    // reflection and ToString the layout of a different message.
    get { return MGTeamIncrementReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TeamMemberBattleInfoIncrement() {
    // OnConstruction is a partial hook; if no other part of the class implements it, C# drops the
    // call.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TeamMemberBattleInfoIncrement(TeamMemberBattleInfoIncrement other) : this() {
    // Copying the bitmask keeps presence, so the copy reports the same Has values and serialises
    // the same fields as the source.
    _hasBits0 = other._hasBits0;
    hpPercent_ = other.hpPercent_;
    mpPercent_ = other.mpPercent_;
    battlePoint_ = other.battlePoint_;
    // The sub-message is cloned rather than shared, so editing the copy's position later does not
    // change the source.
    pos_ = other.pos_ != null ? other.pos_.Clone() : null;
    maxHpValue_ = other.maxHpValue_;
    maxMpValue_ = other.maxMpValue_;
    // Cloned for the same reason as Pos: the two instances must not share one shield object.
    shieldInfo_ = other.shieldInfo_ != null ? other.shieldInfo_.Clone() : null;
    playerLifeStatus_ = other.playerLifeStatus_;
    // Unknown fields are cloned too, so a copy re-serialises to the same bytes as its source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TeamMemberBattleInfoIncrement Clone() {
    return new TeamMemberBattleInfoIncrement(this);
  }

  /// <summary>Field number for the "HpPercent" field.</summary>
  public const int HpPercentFieldNumber = 10;
  /// <summary>
  /// Returned by the getter whenever bit 1 of _hasBits0 is clear.
  /// </summary>
  private readonly static int HpPercentDefaultValue = 0;

  private int hpPercent_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int HpPercent {
    // An unset field reads as 0 even if hpPercent_ still holds an older value left behind by
    // ClearHpPercent.
    get { if ((_hasBits0 & 1) != 0) { return hpPercent_; } else { return HpPercentDefaultValue; } }
    set {
      // Any assignment marks the field present, including 0, so an explicit 0 is written to the
      // wire and stays distinguishable from absence through HasHpPercent.
      _hasBits0 |= 1;
      hpPercent_ = value;
    }
  }
  /// <summary>Gets whether the "HpPercent" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasHpPercent {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "HpPercent" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearHpPercent() {
    // Only the presence bit is dropped; the stored value stays in hpPercent_ but is hidden by the
    // getter and skipped when writing.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "MpPercent" field.</summary>
  public const int MpPercentFieldNumber = 20;
  private readonly static int MpPercentDefaultValue = 0;

  private int mpPercent_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MpPercent {
    // Same presence scheme as HpPercent, using bit 2.
    get { if ((_hasBits0 & 2) != 0) { return mpPercent_; } else { return MpPercentDefaultValue; } }
    set {
      _hasBits0 |= 2;
      mpPercent_ = value;
    }
  }
  /// <summary>Gets whether the "MpPercent" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMpPercent {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "MpPercent" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMpPercent() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "BattlePoint" field.</summary>
  public const int BattlePointFieldNumber = 30;
  private readonly static long BattlePointDefaultValue = 0L;

  private long battlePoint_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BattlePoint {
    // Same presence scheme, using bit 4, for a 64-bit value.
    get { if ((_hasBits0 & 4) != 0) { return battlePoint_; } else { return BattlePointDefaultValue; } }
    set {
      _hasBits0 |= 4;
      battlePoint_ = value;
    }
  }
  /// <summary>Gets whether the "BattlePoint" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBattlePoint {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "BattlePoint" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBattlePoint() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "Pos" field.</summary>
  public const int PosFieldNumber = 40;
  /// <summary>
  /// This field has no presence bit: null means absent, so assigning null removes it from Equals,
  /// the hash and the output.
  /// </summary>
  private TeamMemberBattleInfoIncrement.Types.posFieldIncrement pos_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TeamMemberBattleInfoIncrement.Types.posFieldIncrement Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "MaxHpValue" field.</summary>
  public const int MaxHpValueFieldNumber = 50;
  private readonly static long MaxHpValueDefaultValue = 0L;

  private long maxHpValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long MaxHpValue {
    // Presence is tracked through bit 8.
    get { if ((_hasBits0 & 8) != 0) { return maxHpValue_; } else { return MaxHpValueDefaultValue; } }
    set {
      _hasBits0 |= 8;
      maxHpValue_ = value;
    }
  }
  /// <summary>Gets whether the "MaxHpValue" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMaxHpValue {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "MaxHpValue" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMaxHpValue() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "MaxMpValue" field.</summary>
  public const int MaxMpValueFieldNumber = 60;
  private readonly static long MaxMpValueDefaultValue = 0L;

  private long maxMpValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long MaxMpValue {
    // Presence is tracked through bit 16.
    get { if ((_hasBits0 & 16) != 0) { return maxMpValue_; } else { return MaxMpValueDefaultValue; } }
    set {
      _hasBits0 |= 16;
      maxMpValue_ = value;
    }
  }
  /// <summary>Gets whether the "MaxMpValue" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMaxMpValue {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "MaxMpValue" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMaxMpValue() {
    _hasBits0 &= ~16;
  }

  /// <summary>Field number for the "ShieldInfo" field.</summary>
  public const int ShieldInfoFieldNumber = 70;
  /// <summary>
  /// Like Pos, absence is null rather than a bit.
  /// </summary>
  private TeamMemberBattleInfoIncrement.Types.shieldInfoFieldIncrement shieldInfo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TeamMemberBattleInfoIncrement.Types.shieldInfoFieldIncrement ShieldInfo {
    get { return shieldInfo_; }
    set {
      shieldInfo_ = value;
    }
  }

  /// <summary>Field number for the "PlayerLifeStatus" field.</summary>
  public const int PlayerLifeStatusFieldNumber = 80;
  /// <summary>
  /// An unset status reads as Alive, so code that must tell "not sent" from "explicitly Alive" has
  /// to check HasPlayerLifeStatus.
  /// </summary>
  private readonly static EPlayerLifeStatus PlayerLifeStatusDefaultValue = EPlayerLifeStatus.Alive;

  private EPlayerLifeStatus playerLifeStatus_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public EPlayerLifeStatus PlayerLifeStatus {
    // Presence is tracked through bit 32, the highest bit in use.
    get { if ((_hasBits0 & 32) != 0) { return playerLifeStatus_; } else { return PlayerLifeStatusDefaultValue; } }
    set {
      _hasBits0 |= 32;
      playerLifeStatus_ = value;
    }
  }
  /// <summary>Gets whether the "PlayerLifeStatus" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPlayerLifeStatus {
    get { return (_hasBits0 & 32) != 0; }
  }
  /// <summary>Clears the value of the "PlayerLifeStatus" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPlayerLifeStatus() {
    _hasBits0 &= ~32;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast turns any other type into null, which the typed overload reports as unequal.
    return Equals(other as TeamMemberBattleInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(TeamMemberBattleInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The comparison goes through the getters, not the presence bits. An unset HpPercent and one
    // explicitly set to 0 both read 0 and pass this check.
    if (HpPercent != other.HpPercent) return false;
    if (MpPercent != other.MpPercent) return false;
    if (BattlePoint != other.BattlePoint) return false;
    // object.Equals treats two nulls as equal and a null against a value as unequal; otherwise it
    // defers to the sub-message's own Equals.
    if (!object.Equals(Pos, other.Pos)) return false;
    if (MaxHpValue != other.MaxHpValue) return false;
    if (MaxMpValue != other.MaxMpValue) return false;
    if (!object.Equals(ShieldInfo, other.ShieldInfo)) return false;
    if (PlayerLifeStatus != other.PlayerLifeStatus) return false;
    // Unknown fields take part as well, so two messages that differ only in unrecognised data
    // compare as unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Only present fields, non-null sub-messages and unknown fields are XORed into the seed 1.
    int hash = 1;
    if (HasHpPercent) hash ^= HpPercent.GetHashCode();
    if (HasMpPercent) hash ^= MpPercent.GetHashCode();
    if (HasBattlePoint) hash ^= BattlePoint.GetHashCode();
    if (pos_ != null) hash ^= Pos.GetHashCode();
    if (HasMaxHpValue) hash ^= MaxHpValue.GetHashCode();
    if (HasMaxMpValue) hash ^= MaxMpValue.GetHashCode();
    if (shieldInfo_ != null) hash ^= ShieldInfo.GetHashCode();
    if (HasPlayerLifeStatus) hash ^= PlayerLifeStatus.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces a JSON rendering for debugging, driven by the descriptor.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes into InternalWriteTo below, which holds the actual field logic.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order, and only the fields that are present.
    if (HasHpPercent) {
      // Tag 80 is field 10 shifted left by 3 with wire type 0 (varint). It is below 128, so it
      // fits in one byte.
      output.WriteRawTag(80);
      output.WriteInt32(HpPercent);
    }
    if (HasMpPercent) {
      // Tag 160 (field 20, varint) needs two varint bytes: the low seven bits are 32, plus the
      // continuation bit 128, giving 160; then 160 >> 7 gives 1.
      output.WriteRawTag(160, 1);
      output.WriteInt32(MpPercent);
    }
    if (HasBattlePoint) {
      // Tag 240 (field 30, varint): 240 & 127 = 112, plus 128 = 240; then 240 >> 7 = 1.
      output.WriteRawTag(240, 1);
      output.WriteInt64(BattlePoint);
    }
    if (pos_ != null) {
      // Tag 322 is field 40 with wire type 2 (length-delimited): 322 & 127 = 66, plus 128 = 194;
      // then 322 >> 7 = 2. WriteMessage writes the length before the body.
      output.WriteRawTag(194, 2);
      output.WriteMessage(Pos);
    }
    if (HasMaxHpValue) {
      // Tag 400 (field 50, varint): 400 & 127 = 16, plus 128 = 144; then 400 >> 7 = 3.
      output.WriteRawTag(144, 3);
      output.WriteInt64(MaxHpValue);
    }
    if (HasMaxMpValue) {
      // Tag 480 (field 60, varint) encodes as 224, 3.
      output.WriteRawTag(224, 3);
      output.WriteInt64(MaxMpValue);
    }
    if (shieldInfo_ != null) {
      // Tag 562 (field 70, length-delimited): 562 & 127 = 50, plus 128 = 178; then 562 >> 7 = 4.
      output.WriteRawTag(178, 4);
      output.WriteMessage(ShieldInfo);
    }
    if (HasPlayerLifeStatus) {
      // Tag 640 (field 80, varint) encodes as 128, 5, and the enum is written as its integer
      // value.
      output.WriteRawTag(128, 5);
      output.WriteEnum((int) PlayerLifeStatus);
    }
    if (_unknownFields != null) {
      // Unknown fields go last, after all known fields.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // The sum must equal exactly what InternalWriteTo emits, because callers size buffers and
    // length prefixes from it. Any change to the write path needs the same change here.
    int size = 0;
    if (HasHpPercent) {
      // The tag costs 1 byte here, since 80 fits in seven bits, and 2 bytes for every other field
      // below. For example, HpPercent 50 costs 1 + 1 = 2 bytes, and MpPercent 300 costs 2 + 2 = 4.
      // A negative int32 is sign-extended and costs 10 value bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(HpPercent);
    }
    if (HasMpPercent) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(MpPercent);
    }
    if (HasBattlePoint) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BattlePoint);
    }
    if (pos_ != null) {
      // ComputeMessageSize counts the length prefix as well as the sub-message body.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Pos);
    }
    if (HasMaxHpValue) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(MaxHpValue);
    }
    if (HasMaxMpValue) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(MaxMpValue);
    }
    if (shieldInfo_ != null) {
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShieldInfo);
    }
    if (HasPlayerLifeStatus) {
      // The enum is sized as its integer varint, matching WriteEnum.
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) PlayerLifeStatus);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(TeamMemberBattleInfoIncrement other) {
    // Merging from null changes nothing.
    if (other == null) {
      return;
    }
    // Only fields present on the other message overwrite this one. For example, if this has
    // HpPercent 80 and the other has only MpPercent 40, the result holds HpPercent 80 and
    // MpPercent 40.
    if (other.HasHpPercent) {
      HpPercent = other.HpPercent;
    }
    if (other.HasMpPercent) {
      MpPercent = other.MpPercent;
    }
    if (other.HasBattlePoint) {
      BattlePoint = other.BattlePoint;
    }
    if (other.pos_ != null) {
      // An empty sub-message is created first, so an existing Pos is merged into field by field
      // rather than replaced.
      if (pos_ == null) {
        Pos = new global::Romsg.TeamMemberBattleInfoIncrement.Types.posFieldIncrement();
      }
      Pos.MergeFrom(other.Pos);
    }
    if (other.HasMaxHpValue) {
      MaxHpValue = other.MaxHpValue;
    }
    if (other.HasMaxMpValue) {
      MaxMpValue = other.MaxMpValue;
    }
    if (other.shieldInfo_ != null) {
      // Same create-then-merge step as for Pos.
      if (shieldInfo_ == null) {
        ShieldInfo = new global::Romsg.TeamMemberBattleInfoIncrement.Types.shieldInfoFieldIncrement();
      }
      ShieldInfo.MergeFrom(other.ShieldInfo);
    }
    if (other.HasPlayerLifeStatus) {
      PlayerLifeStatus = other.PlayerLifeStatus;
    }
    // Unknown fields from both messages are combined.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage routes into InternalMergeFrom, which does the per-tag work.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or the current length limit, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks an end-group tag. Returning here hands control back to whichever reader
    // opened the group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // A known field number arriving with an unexpected wire type also lands here and is kept
          // as unknown, not rejected. For example, tag 82 is field 10 as length-delimited.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // If the tag repeats, the last value read wins, and the setter marks the field present.
          HpPercent = input.ReadInt32();
          break;
        }
        case 160: {
          MpPercent = input.ReadInt32();
          break;
        }
        case 240: {
          BattlePoint = input.ReadInt64();
          break;
        }
        case 322: {
          // A repeated position tag merges into the same Pos object instead of replacing it.
          if (pos_ == null) {
            Pos = new global::Romsg.TeamMemberBattleInfoIncrement.Types.posFieldIncrement();
          }
          input.ReadMessage(Pos);
          break;
        }
        case 400: {
          MaxHpValue = input.ReadInt64();
          break;
        }
        case 480: {
          MaxMpValue = input.ReadInt64();
          break;
        }
        case 562: {
          if (shieldInfo_ == null) {
            ShieldInfo = new global::Romsg.TeamMemberBattleInfoIncrement.Types.shieldInfoFieldIncrement();
          }
          input.ReadMessage(ShieldInfo);
          break;
        }
        case 640: {
          // The raw integer is cast directly, so numbers that EPlayerLifeStatus does not define
          // are kept as they are.
          PlayerLifeStatus = (EPlayerLifeStatus) input.ReadEnum();
          break;
        }
      }
    }
  }

  #region Nested types
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class posFieldIncrement : pb::IMessage<posFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Like the outer parser, this creates an empty instance for each parse.
      /// </summary>
      private static readonly pb::MessageParser<posFieldIncrement> _parser = new pb::MessageParser<posFieldIncrement>(() => new posFieldIncrement());
      /// <summary>
      /// Holds unrecognised fields for this nested message, written back after the oneof value.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<posFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 0 picks the first message nested under the parent's descriptor.
        get { return global::Romsg.TeamMemberBattleInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public posFieldIncrement() {
        OnConstruction();
      }

      partial void OnConstruction();

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public posFieldIncrement(posFieldIncrement other) : this() {
        // Only the active case is cloned. When the case is None, the copy also holds nothing.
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
      public posFieldIncrement Clone() {
        return new posFieldIncrement(this);
      }

      /// <summary>Field number for the "All" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public Vec3 All {
        // Returns null unless All is the stored case, so reading All while Inc is held gives null.
        get { return valueCase_ == ValueOneofCase.All ? (Vec3) value_ : null; }
        set {
          value_ = value;
          // Assigning replaces whatever case was stored. Assigning null clears to None even when
          // Inc was active: with Inc set, All = null leaves ValueCase None and Inc null.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "Inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public Vec3Increment Inc {
        // Mirrors All: null unless Inc is the stored case.
        get { return valueCase_ == ValueOneofCase.Inc ? (Vec3Increment) value_ : null; }
        set {
          value_ = value;
          // A non-null assignment evicts a held All.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// A single slot shared by All and Inc. Its runtime type is Vec3 or Vec3Increment, depending
      /// on valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      /// <summary>
      /// Must always agree with the type held in value_, since the getters cast on it.
      /// </summary>
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and drops the reference, which leaves both getters returning null.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as posFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(posFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The inactive getter returns null on both sides, so only the stored value affects these
        // checks.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        // The case is compared as well, so an empty message and one holding a value cannot match.
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        // XORing in the case number keeps None distinct from a held value whose hash happens to be
        // 0.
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
        // At most one of the two branches runs, because valueCase_ holds a single case.
        if (valueCase_ == ValueOneofCase.All) {
          // Tag 10 is field 1 with wire type 2, and tag 18 below is field 2 with wire type 2; both
          // fit in one byte.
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
          // Each case costs a 1-byte tag plus the length-prefixed body, matching InternalWriteTo.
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
      public void MergeFrom(posFieldIncrement other) {
        if (other == null) {
          return;
        }
        // When the other message's case is None, the value here is left unchanged.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            // If this holds Inc and the other holds All, the All getter returns null, so a new
            // Vec3 replaces Inc. The case switches rather than combining the two.
            if (All == null) {
              All = new Vec3();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new Vec3Increment();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        // Unknown fields from both sides are merged.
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
              // A new object is seeded with the current All only when All is active, then the
              // bytes are read over it and it is stored. The slot therefore ends up holding a new
              // object, and any reference to the old All misses the update.
              Vec3 subBuilder = new Vec3();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Same pattern as All. If All was active, it is discarded when Inc is stored.
              Vec3Increment subBuilder = new Vec3Increment();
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

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class shieldInfoFieldIncrement : pb::IMessage<shieldInfoFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Parser factory for the shield variant, which has the same shape as posFieldIncrement but
      /// holds PlayerShieldInfo or PlayerShieldInfoIncrement.
      /// </summary>
      private static readonly pb::MessageParser<shieldInfoFieldIncrement> _parser = new pb::MessageParser<shieldInfoFieldIncrement>(() => new shieldInfoFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<shieldInfoFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 picks the second message nested under the parent's descriptor.
        get { return global::Romsg.TeamMemberBattleInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public shieldInfoFieldIncrement() {
        OnConstruction();
      }

      partial void OnConstruction();

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public shieldInfoFieldIncrement(shieldInfoFieldIncrement other) : this() {
        // Clones only the active case.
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
      public shieldInfoFieldIncrement Clone() {
        return new shieldInfoFieldIncrement(this);
      }

      /// <summary>Field number for the "All" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public PlayerShieldInfo All {
        // Returns null unless All is the stored case.
        get { return valueCase_ == ValueOneofCase.All ? (PlayerShieldInfo) value_ : null; }
        set {
          value_ = value;
          // Assigning replaces any held Inc, and null resets the case to None.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "Inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public PlayerShieldInfoIncrement Inc {
        // Returns null unless Inc is the stored case.
        get { return valueCase_ == ValueOneofCase.Inc ? (PlayerShieldInfoIncrement) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// A single slot for either shield variant, typed according to valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Clears both the case and the reference.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as shieldInfoFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(shieldInfoFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Equality compares the stored value, then the case, then the unknown fields, in the same
        // way as posFieldIncrement.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        // XORing in the case number keeps an empty message distinct from one holding a value that
        // hashes to 0.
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
        // Writes only the active case: tag 10 for All, tag 18 for Inc.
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
        // Tag byte plus length-prefixed body, matching the write path.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(shieldInfoFieldIncrement other) {
        if (other == null) {
          return;
        }
        // A merge from the other case replaces the held value instead of combining, because the
        // mismatched getter returns null.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            if (All == null) {
              All = new PlayerShieldInfo();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new PlayerShieldInfoIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        // Unknown fields from both sides are combined.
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
        // End-group tags stop this parse, as in the outer message.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // The current All seeds the new object only when All is active. The result replaces
              // the stored reference.
              PlayerShieldInfo subBuilder = new PlayerShieldInfo();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Reading Inc discards any All already held, because the assignment switches the
              // case.
              PlayerShieldInfoIncrement subBuilder = new PlayerShieldInfoIncrement();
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
