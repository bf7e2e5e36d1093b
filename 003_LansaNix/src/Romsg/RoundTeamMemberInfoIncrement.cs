/*
 * Defines a message with five optional scalars (MemberGuid, Career, State, TeamIndex, InAreaId), a
 * map from int keys to battleAttrFieldIncrement values, and an optional Pos of type
 * posFieldIncrement. Each battleAttrFieldIncrement holds exactly one of All, Inc (both long) or
 * Del (bool), and each posFieldIncrement holds either a Vec3 (All) or a Vec3Increment (Inc).
 * Parsing runs from MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom,
 * which dispatches on wire tags. Writing runs from WriteTo through WriteRawMessage into
 * InternalWriteTo, and CalculateSize must agree byte for byte with what InternalWriteTo emits.
 * Presence of the five scalars is kept in the shared bit mask _hasBits0 and presence of Pos by
 * null, while the map has no presence. Absent fields are skipped when writing, merging and
 * hashing.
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
/// Implements IBufferMessage as well as IMessage, so both the stream-based and the span-based read
/// and write entry points end up in the InternalMergeFrom and InternalWriteTo methods below.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class RoundTeamMemberInfoIncrement : pb::IMessage<RoundTeamMemberInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared by all callers; its factory gives each parse a fresh empty instance, so parsed messages
  /// never share field state.
  /// </summary>
  private static readonly pb::MessageParser<RoundTeamMemberInfoIncrement> _parser = new pb::MessageParser<RoundTeamMemberInfoIncrement>(() => new RoundTeamMemberInfoIncrement());
  /// <summary>
  /// Keeps fields whose tags InternalMergeFrom does not recognise, so they survive a
  /// parse-and-write round trip; it stays null until such a field is read or merged in.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits for the optional scalars: 1 MemberGuid, 2 Career, 4 State, 8 TeamIndex, 16
  /// InAreaId. A field counts as present only while its bit is set, whatever its backing field
  /// still holds.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<RoundTeamMemberInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 2 ties this class to the third message type in the MGDungeonIncrement file descriptor;
    // the nested types below index into this descriptor's NestedTypes in turn.
    get { return global::Romsg.MGDungeonIncrementReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Starts with every scalar absent, an empty map and a null Pos, so a new instance serialises to
  /// zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RoundTeamMemberInfoIncrement() {
  }

  /// <summary>
  /// Copies the raw backing values together with the presence bits, so a field that was cleared in
  /// the source stays cleared in the copy. The map and Pos are cloned rather than shared, so later
  /// edits to either message do not reach the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RoundTeamMemberInfoIncrement(RoundTeamMemberInfoIncrement other) : this() {
    _hasBits0 = other._hasBits0;
    memberGuid_ = other.memberGuid_;
    career_ = other.career_;
    // MapField.Clone also clones each battleAttrFieldIncrement value, not just the dictionary.
    battleAttr_ = other.battleAttr_.Clone();
    pos_ = other.pos_ != null ? other.pos_.Clone() : null;
    state_ = other.state_;
    teamIndex_ = other.teamIndex_;
    inAreaId_ = other.inAreaId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RoundTeamMemberInfoIncrement Clone() {
    return new RoundTeamMemberInfoIncrement(this);
  }

  /// <summary>Field number for the "memberGuid" field.</summary>
  public const int MemberGuidFieldNumber = 10;
  /// <summary>
  /// Returned by MemberGuid whenever bit 1 of _hasBits0 is clear.
  /// </summary>
  private readonly static long MemberGuidDefaultValue = 0L;

  private long memberGuid_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long MemberGuid {
    // Reads through the presence bit: after ClearMemberGuid the old value is still stored in
    // memberGuid_, but the getter returns 0.
    get { if ((_hasBits0 & 1) != 0) { return memberGuid_; } else { return MemberGuidDefaultValue; } }
    set {
      // Any assignment, including 0, marks the field present, so an explicit 0 is written to the
      // wire while an unset field is not.
      _hasBits0 |= 1;
      memberGuid_ = value;
    }
  }
  /// <summary>Gets whether the "memberGuid" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMemberGuid {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "memberGuid" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMemberGuid() {
    // Clears only the bit; memberGuid_ keeps its old value, which stays hidden by the getter until
    // the next assignment overwrites it.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "career" field.</summary>
  public const int CareerFieldNumber = 20;
  private readonly static int CareerDefaultValue = 0;

  private int career_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Career {
    // Career uses bit 2 and follows the same pattern as MemberGuid: unset reads as 0, and
    // ClearCareer leaves career_ untouched.
    get { if ((_hasBits0 & 2) != 0) { return career_; } else { return CareerDefaultValue; } }
    set {
      _hasBits0 |= 2;
      career_ = value;
    }
  }
  /// <summary>Gets whether the "career" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasCareer {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "career" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCareer() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "battleAttr" field.</summary>
  public const int BattleAttrFieldNumber = 30;
  /// <summary>
  /// Each map entry is written as its own record under tag 242, which is field 30 length-delimited.
  /// Inside an entry the int key goes under tag 8 (field 1, varint) and the value message under tag
  /// 18 (field 2, length-delimited).
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement>.Codec _map_battleAttr_codec
      = new pbc::MapField<int, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement.Parser), 242);
  /// <summary>
  /// Readonly and never null; callers change entries through BattleAttr rather than replacing the
  /// map. There is no presence bit, so an empty map writes nothing and is indistinguishable from
  /// one that was never touched.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement> battleAttr_ = new pbc::MapField<int, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement> BattleAttr {
    get { return battleAttr_; }
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 40;
  /// <summary>
  /// Presence of Pos is null versus non-null. Assigning null removes it from output, hashing and
  /// merging.
  /// </summary>
  private global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement pos_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "state" field.</summary>
  public const int StateFieldNumber = 50;
  /// <summary>
  /// An unset State reads as InWar instead of the enum's default value, and InWar is also what
  /// equality compares against in that case.
  /// </summary>
  private readonly static global::Romsg.RoundRoleStatus StateDefaultValue = global::Romsg.RoundRoleStatus.InWar;

  private global::Romsg.RoundRoleStatus state_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.RoundRoleStatus State {
    // Bit 4 decides whether state_ or InWar is returned, so ClearState restores InWar even though
    // state_ keeps its old value.
    get { if ((_hasBits0 & 4) != 0) { return state_; } else { return StateDefaultValue; } }
    set {
      _hasBits0 |= 4;
      state_ = value;
    }
  }
  /// <summary>Gets whether the "state" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasState {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "state" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearState() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "teamIndex" field.</summary>
  public const int TeamIndexFieldNumber = 60;
  private readonly static int TeamIndexDefaultValue = 0;

  private int teamIndex_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TeamIndex {
    // TeamIndex (bit 8) and InAreaId (bit 16) follow the same set-and-clear pattern as MemberGuid,
    // with 0 as the unset value.
    get { if ((_hasBits0 & 8) != 0) { return teamIndex_; } else { return TeamIndexDefaultValue; } }
    set {
      _hasBits0 |= 8;
      teamIndex_ = value;
    }
  }
  /// <summary>Gets whether the "teamIndex" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTeamIndex {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "teamIndex" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTeamIndex() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "inAreaId" field.</summary>
  public const int InAreaIdFieldNumber = 70;
  private readonly static int InAreaIdDefaultValue = 0;

  private int inAreaId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int InAreaId {
    get { if ((_hasBits0 & 16) != 0) { return inAreaId_; } else { return InAreaIdDefaultValue; } }
    set {
      _hasBits0 |= 16;
      inAreaId_ = value;
    }
  }
  /// <summary>Gets whether the "inAreaId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasInAreaId {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "inAreaId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearInAreaId() {
    _hasBits0 &= ~16;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A non-matching type becomes null through the as cast, and the typed overload returns false
    // for null.
    return Equals(other as RoundTeamMemberInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(RoundTeamMemberInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares through the getters, so an unset field equals one explicitly set to its default.
    // For example, MemberGuid unset and MemberGuid = 0 compare equal here, although only the
    // second is serialised.
    if (MemberGuid != other.MemberGuid) return false;
    if (Career != other.Career) return false;
    // MapField.Equals compares entries by key and value, not by insertion order.
    if (!BattleAttr.Equals(other.BattleAttr)) return false;
    if (!object.Equals(Pos, other.Pos)) return false;
    if (State != other.State) return false;
    if (TeamIndex != other.TeamIndex) return false;
    if (InAreaId != other.InAreaId) return false;
    // The static object.Equals treats two null unknown-field sets as equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only the present scalars, the map, a non-null Pos and any unknown
    // fields.
    int hash = 1;
    if (HasMemberGuid) hash ^= MemberGuid.GetHashCode();
    if (HasCareer) hash ^= Career.GetHashCode();
    hash ^= BattleAttr.GetHashCode();
    if (pos_ != null) hash ^= Pos.GetHashCode();
    if (HasState) hash ^= State.GetHashCode();
    if (HasTeamIndex) hash ^= TeamIndex.GetHashCode();
    if (HasInAreaId) hash ^= InAreaId.GetHashCode();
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
    // WriteRawMessage routes back into InternalWriteTo below through IBufferMessage.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order. Each tag is the varint of (number << 3)
    // | wire type: 80 is field 10 as a varint and fits in one byte, while 160 (field 20 as a
    // varint) exceeds 127 and is emitted as the two bytes 160, 1.
    if (HasMemberGuid) {
      output.WriteRawTag(80);
      output.WriteInt64(MemberGuid);
    }
    if (HasCareer) {
      output.WriteRawTag(160, 1);
      output.WriteInt32(Career);
    }
    // Writes nothing for an empty map; otherwise it writes one field-30 record per entry, using
    // the codec's tag 242.
    battleAttr_.WriteTo(ref output, _map_battleAttr_codec);
    if (pos_ != null) {
      // The bytes 194, 2 encode tag 322 = (40 << 3) | 2, a length-delimited sub-message.
      output.WriteRawTag(194, 2);
      output.WriteMessage(Pos);
    }
    if (HasState) {
      // The bytes 144, 3 encode 400 = (50 << 3) | 0. The enum is written as its int value.
      output.WriteRawTag(144, 3);
      output.WriteEnum((int) State);
    }
    if (HasTeamIndex) {
      // The bytes 224, 3 encode 480 = field 60 as a varint, and 176, 4 further down encode 560 =
      // field 70.
      output.WriteRawTag(224, 3);
      output.WriteInt32(TeamIndex);
    }
    if (HasInAreaId) {
      output.WriteRawTag(176, 4);
      output.WriteInt32(InAreaId);
    }
    // Unknown fields are appended after all known ones, so their position in the output can differ
    // from where they appeared in the input.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Mirrors InternalWriteTo branch for branch, and any change to one must be made in the other.
    // Only MemberGuid's tag is one byte; every later tag takes two, hence the 2 + in the remaining
    // branches.
    int size = 0;
    if (HasMemberGuid) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(MemberGuid);
    }
    if (HasCareer) {
      // The negative int32 values are sign-extended to ten bytes, so Career = 5 costs 2 + 1 = 3
      // bytes while Career = -1 costs 2 + 10 = 12.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Career);
    }
    size += battleAttr_.CalculateSize(_map_battleAttr_codec);
    if (pos_ != null) {
      // ComputeMessageSize counts the length prefix as well as the body of Pos.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Pos);
    }
    if (HasState) {
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) State);
    }
    if (HasTeamIndex) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(TeamIndex);
    }
    if (HasInAreaId) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(InAreaId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(RoundTeamMemberInfoIncrement other) {
    if (other == null) {
      return;
    }
    if (other.HasMemberGuid) {
      MemberGuid = other.MemberGuid;
    }
    if (other.HasCareer) {
      Career = other.Career;
    }
    // Entries from other replace entries with the same key here, and keys found only in this
    // message are kept.
    battleAttr_.MergeFrom(other.battleAttr_);
    // Pos is merged into the existing Pos rather than replaced. A missing Pos is created first so
    // the merge has a target.
    if (other.pos_ != null) {
      if (pos_ == null) {
        Pos = new global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement();
      }
      Pos.MergeFrom(other.Pos);
    }
    if (other.HasState) {
      State = other.State;
    }
    if (other.HasTeamIndex) {
      TeamIndex = other.TeamIndex;
    }
    if (other.HasInAreaId) {
      InAreaId = other.InAreaId;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    // Reads tags until ReadTag returns 0, which happens at the end of the input or at the end of
    // an enclosing length-limited message.
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits of a tag are its wire type, and 4 marks the end of a group. Returning at
    // that point hands control back to the reader of the enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unrecognised tags are preserved, including a known field number sent with an
          // unexpected wire type. For example, field 10 sent length-delimited arrives as tag 82
          // and lands here rather than in MemberGuid.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // If a scalar tag appears more than once, each read overwrites the earlier value, so the
        // last one wins.
        case 80: {
          MemberGuid = input.ReadInt64();
          break;
        }
        case 160: {
          Career = input.ReadInt32();
          break;
        }
        case 242: {
          // Each 242 record adds one entry, and a key seen again replaces the earlier value.
          battleAttr_.AddEntriesFrom(ref input, _map_battleAttr_codec);
          break;
        }
        case 322: {
          // A second field-40 record is merged into the Pos built from the first one instead of
          // replacing it.
          if (pos_ == null) {
            Pos = new global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement();
          }
          input.ReadMessage(Pos);
          break;
        }
        case 400: {
          // Casting an int to an enum does no range check, so numbers outside RoundRoleStatus are
          // kept as plain enum values and written back unchanged.
          State = (global::Romsg.RoundRoleStatus) input.ReadEnum();
          break;
        }
        case 480: {
          TeamIndex = input.ReadInt32();
          break;
        }
        case 560: {
          InAreaId = input.ReadInt32();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the RoundTeamMemberInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Holds one of three alternatives, All and Inc (long) or Del (bool), boxed in value_ with
    /// valueCase_ naming the active one. Assigning any alternative replaces whichever one was held
    /// before.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class battleAttrFieldIncrement : pb::IMessage<battleAttrFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<battleAttrFieldIncrement> _parser = new pb::MessageParser<battleAttrFieldIncrement>(() => new battleAttrFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<battleAttrFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.RoundTeamMemberInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public battleAttrFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public battleAttrFieldIncrement(battleAttrFieldIncrement other) : this() {
        // Copies only the active alternative, through its getter and setter, which also sets the
        // case. A source in the None case leaves the copy at None.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public battleAttrFieldIncrement Clone() {
        return new battleAttrFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long All {
        // Unboxes only when All is active and otherwise returns 0, even if value_ holds another
        // alternative. For example, after Inc = 7, All reads 0 and Inc reads 7.
        get { return valueCase_ == ValueOneofCase.All ? (long) value_ : 0L; }
        set {
          // Boxes the new value and switches the case, discarding any alternative held before.
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the "all" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Acts only when All is active, so ClearAll after Inc = 7 leaves the Inc value in place.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the "inc" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the "inc" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // The cast to bool is reached only when Del is active, so value_ then holds a boxed bool;
        // any other case returns false.
        get { return valueCase_ == ValueOneofCase.Del ? (bool) value_ : false; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the "del" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the "del" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// Holds a boxed long for All or Inc, a boxed bool for Del, and null for None.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      /// <summary>
      /// Resets the case and the value together, so value_ and valueCase_ never disagree.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as battleAttrFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(battleAttrFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Compares all three getters and then the case. For All = 0 against Inc = 0, every getter
        // on both sides reads 0 or false, so only the ValueCase check tells them apart.
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (HasAll) hash ^= All.GetHashCode();
        if (HasInc) hash ^= Inc.GetHashCode();
        if (HasDel) hash ^= Del.GetHashCode();
        // Mixing in the case number keeps equal values in different alternatives apart. All = 0
        // hashes to 1 ^ 0 ^ 1 = 0, while Inc = 0 hashes to 1 ^ 0 ^ 2 = 3.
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
        // At most one of these branches runs, because every Has check tests the single valueCase_.
        // Tags 8, 16 and 24 are fields 1, 2 and 3 as varints.
        if (HasAll) {
          output.WriteRawTag(8);
          output.WriteInt64(All);
        }
        if (HasInc) {
          output.WriteRawTag(16);
          output.WriteInt64(Inc);
        }
        if (HasDel) {
          output.WriteRawTag(24);
          output.WriteBool(Del);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
        }
        if (HasDel) {
          // One tag byte plus one byte for the bool value.
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(battleAttrFieldIncrement other) {
        if (other == null) {
          return;
        }
        // The active alternative in other replaces whatever this message held. When other is None,
        // this message keeps its own value.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All;
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case ValueOneofCase.Del:
            Del = other.Del;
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
        // If a record holds several of tags 8, 16 and 24, each one switches the case as it is
        // read, so the last one read decides the final alternative.
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              All = input.ReadInt64();
              break;
            }
            case 16: {
              Inc = input.ReadInt64();
              break;
            }
            case 24: {
              Del = input.ReadBool();
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Holds either a Vec3 (All) or a Vec3Increment (Inc) in value_, with valueCase_ naming the
    /// active one. Unlike battleAttrFieldIncrement it has no per-alternative Has or Clear members,
    /// and assigning null returns it to None.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class posFieldIncrement : pb::IMessage<posFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<posFieldIncrement> _parser = new pb::MessageParser<posFieldIncrement>(() => new posFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<posFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.RoundTeamMemberInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public posFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public posFieldIncrement(posFieldIncrement other) : this() {
        // Clones the active sub-message, so the copy does not share a Vec3 or Vec3Increment with
        // the source.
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

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.Vec3 All {
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.Vec3) value_ : null; }
        set {
          value_ = value;
          // Assigning null sets the case to None and overwrites value_, so All = null also clears
          // an active Inc.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.Vec3Increment Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.Vec3Increment) value_ : null; }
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
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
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
        // Delegates to the sub-messages' own equality through the getters, where an inactive
        // alternative reads as null, and then compares the case.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // GetHashCode is called only on the active alternative, which cannot be null because
        // assigning null switches the case to None.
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
        if (valueCase_ == ValueOneofCase.All) {
          // Tag 10 is field 1 and tag 18 is field 2, both length-delimited, and ComputeMessageSize
          // in CalculateSize accounts for their length prefixes.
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
        // The merge follows other's case only, so when other is None, this message stays as it
        // was.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            // All reads null whenever the active case is not All, so this creates a new Vec3 and
            // switches to All, dropping any held Inc before merging. For example, if this message
            // holds an Inc and other holds an All, the result is a copy of other's All.
            if (All == null) {
              All = new global::Romsg.Vec3();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new global::Romsg.Vec3Increment();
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
              // Builds a new Vec3, seeds it with the current All when All is active, reads into it
              // and then assigns it. Repeated field-1 records therefore merge into each other,
              // while a field-1 record after a field-2 record starts from an empty Vec3 and
              // replaces the Inc.
              global::Romsg.Vec3 subBuilder = new global::Romsg.Vec3();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Mirrors the field-1 case for Vec3Increment: consecutive field-2 records accumulate
              // into one Inc, and a field-2 record after a field-1 record discards the All.
              global::Romsg.Vec3Increment subBuilder = new global::Romsg.Vec3Increment();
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
