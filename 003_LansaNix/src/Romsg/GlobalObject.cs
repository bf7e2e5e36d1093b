/*
 * Defines two protobuf messages. GlobalObjectData describes one global object: ids, a Vec3
 * position, camp, hit points, ownership, and a oneof named value that holds either a
 * GlobalPointData or a GlobalReviveData. GlobalPointData carries the lock and count state that
 * fills the PointData branch. Each class parses through its static Parser and InternalMergeFrom,
 * serialises through InternalWriteTo with CalculateSize sized to match, and overlays other
 * instances with MergeFrom. Fields at their default (0, false, null) are never written. Tags a
 * class does not recognise are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg;
#region Messages
/// <summary>
/// 一个全局对象的数据
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class GlobalObjectData : pb::IMessage<GlobalObjectData>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory returns a fresh empty GlobalObjectData, which InternalMergeFrom
  /// then fills; every parse therefore starts with all fields at default and ValueCase None.
  /// </summary>
  private static readonly pb::MessageParser<GlobalObjectData> _parser = new pb::MessageParser<GlobalObjectData>(() => new GlobalObjectData());
  /// <summary>
  /// Holds fields read from input whose tags InternalMergeFrom does not match; it stays null until
  /// one appears. It is cloned by the copy constructor, merged by MergeFrom, counted by
  /// CalculateSize, and written after the known fields by InternalWriteTo.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public static pb::MessageParser<GlobalObjectData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 34 selects this message from the message list of the MGDungeonReflection file
    // descriptor; reflection-based tools such as the JSON formatter used by ToString work from
    // this descriptor.
    get { return global::Romsg.MGDungeonReflection.Descriptor.MessageTypes[34]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface member so code holding only an IMessage reaches the same static
    // descriptor.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalObjectData() {
  }

  /// <summary>
  /// Copy constructor behind Clone. Scalars are copied by value, while Pos and the active oneof
  /// message are cloned, so changing nested messages on the copy leaves the original untouched.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalObjectData(GlobalObjectData other) : this() {
    globalObjId_ = other.globalObjId_;
    configId_ = other.configId_;
    // A null Pos stays null on the copy rather than becoming an empty Vec3, so the null checks in
    // GetHashCode, CalculateSize and InternalWriteTo treat both instances alike.
    pos_ = other.pos_ != null ? other.pos_.Clone() : null;
    camp_ = other.camp_;
    hp_ = other.hp_;
    maxHp_ = other.maxHp_;
    dungeonPointId_ = other.dungeonPointId_;
    interactStateId_ = other.interactStateId_;
    belongGuild_ = other.belongGuild_;
    // Only the active branch is cloned, and assigning it through the PointData or ReviveData
    // setter also sets valueCase_. With ValueCase None nothing is assigned and the copy keeps
    // None.
    switch (other.ValueCase) {
      case ValueOneofCase.PointData:
        PointData = other.PointData.Clone();
        break;
      case ValueOneofCase.ReviveData:
        ReviveData = other.ReviveData.Clone();
        break;
    }

    // Unknown fields are copied too, so the clone re-serialises any data this class could not
    // interpret.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalObjectData Clone() {
    return new GlobalObjectData(this);
  }

  /// <summary>Field number for the "global_obj_id" field.</summary>
  public const int GlobalObjIdFieldNumber = 1;
  /// <summary>
  /// Field 1, int64. Zero is the default: it is not written, not hashed, and never copied over an
  /// existing value by MergeFrom.
  /// </summary>
  private long globalObjId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long GlobalObjId {
    get { return globalObjId_; }
    set {
      globalObjId_ = value;
    }
  }

  /// <summary>Field number for the "config_id" field.</summary>
  public const int ConfigIdFieldNumber = 2;
  private long configId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long ConfigId {
    get { return configId_; }
    set {
      configId_ = value;
    }
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 3;
  /// <summary>
  /// Field 3, a nested Vec3 where null means absent. The setter stores the given reference without
  /// copying, so later changes to that Vec3 show through this message.
  /// </summary>
  private global::Romsg.Vec3 pos_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public global::Romsg.Vec3 Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "camp" field.</summary>
  public const int CampFieldNumber = 4;
  private long camp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long Camp {
    get { return camp_; }
    set {
      camp_ = value;
    }
  }

  /// <summary>Field number for the "hp" field.</summary>
  public const int HpFieldNumber = 5;
  /// <summary>
  /// Hp and MaxHp setters store any long; this class checks no relation between the two.
  /// </summary>
  private long hp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long Hp {
    get { return hp_; }
    set {
      hp_ = value;
    }
  }

  /// <summary>Field number for the "max_hp" field.</summary>
  public const int MaxHpFieldNumber = 6;
  private long maxHp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long MaxHp {
    get { return maxHp_; }
    set {
      maxHp_ = value;
    }
  }

  /// <summary>Field number for the "dungeon_point_id" field.</summary>
  public const int DungeonPointIdFieldNumber = 7;
  /// <summary>
  /// The only int32 field of this message, so it uses WriteInt32 and ComputeInt32Size; a negative
  /// int32 is sign-extended and takes ten bytes as a varint.
  /// </summary>
  private int dungeonPointId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public int DungeonPointId {
    get { return dungeonPointId_; }
    set {
      dungeonPointId_ = value;
    }
  }

  /// <summary>Field number for the "interact_state_id" field.</summary>
  public const int InteractStateIdFieldNumber = 8;
  private long interactStateId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long InteractStateId {
    get { return interactStateId_; }
    set {
      interactStateId_ = value;
    }
  }

  /// <summary>Field number for the "belong_guild" field.</summary>
  public const int BelongGuildFieldNumber = 9;
  private long belongGuild_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long BelongGuild {
    get { return belongGuild_; }
    set {
      belongGuild_ = value;
    }
  }

  /// <summary>Field number for the "point_data" field.</summary>
  public const int PointDataFieldNumber = 100;
  /// <summary>
  /// Field 100, one branch of the value oneof. The getter returns the stored object only while
  /// ValueCase is PointData, so reading it while ReviveData is active yields null rather than a
  /// failed cast.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public global::Romsg.GlobalPointData PointData {
    get { return valueCase_ == ValueOneofCase.PointData ? (global::Romsg.GlobalPointData) value_ : null; }
    set {
      value_ = value;
      // A non-null assignment replaces whichever branch was held, including ReviveData. Assigning
      // null clears the oneof even if ReviveData was the active branch, because both branches
      // share value_.
      valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.PointData;
    }
  }

  /// <summary>Field number for the "revive_data" field.</summary>
  public const int ReviveDataFieldNumber = 101;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public global::Romsg.GlobalReviveData ReviveData {
    // Returns null unless ReviveData is the active branch, mirroring the PointData getter.
    get { return valueCase_ == ValueOneofCase.ReviveData ? (global::Romsg.GlobalReviveData) value_ : null; }
    set {
      value_ = value;
      // As with PointData, null clears the whole oneof and a non-null value evicts any PointData.
      valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ReviveData;
    }
  }

  /// <summary>
  /// Single storage slot for both oneof branches. valueCase_ records which type it holds, and each
  /// getter casts only after checking that case.
  /// </summary>
  private object value_;
  /// <summary>Enum of possible cases for the "value" oneof.</summary>
  public enum ValueOneofCase {
    None = 0,
    /// <summary>
    /// The case values equal the field numbers 100 and 101; GetHashCode mixes them in by casting
    /// valueCase_ to int.
    /// </summary>
    PointData = 100,
    ReviveData = 101,
  }
  private ValueOneofCase valueCase_ = ValueOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public ValueOneofCase ValueCase {
    get { return valueCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void ClearValue() {
    // Resets both the case and the slot, with the same effect as setting the active branch's
    // property to null.
    valueCase_ = ValueOneofCase.None;
    value_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override bool Equals(object other) {
    return Equals(other as GlobalObjectData);
  }

  /// <summary>
  /// Compares every field by value; nested messages go through object.Equals and therefore through
  /// their own Equals.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public bool Equals(GlobalObjectData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (GlobalObjId != other.GlobalObjId) return false;
    if (ConfigId != other.ConfigId) return false;
    if (!object.Equals(Pos, other.Pos)) return false;
    if (Camp != other.Camp) return false;
    if (Hp != other.Hp) return false;
    if (MaxHp != other.MaxHp) return false;
    if (DungeonPointId != other.DungeonPointId) return false;
    if (InteractStateId != other.InteractStateId) return false;
    if (BelongGuild != other.BelongGuild) return false;
    // Inactive branches read as null, so two messages holding different branches fail here or at
    // the ValueCase check below. Two messages with ValueCase None pass these lines.
    if (!object.Equals(PointData, other.PointData)) return false;
    if (!object.Equals(ReviveData, other.ReviveData)) return false;
    if (ValueCase != other.ValueCase) return false;
    // Unknown fields count toward equality, so messages with identical known fields but different
    // unrecognised data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field, following the same skip-defaults
    // rule as serialisation. A default instance hashes to 1 because ValueCase None adds 0.
    int hash = 1;
    if (GlobalObjId != 0L) hash ^= GlobalObjId.GetHashCode();
    if (ConfigId != 0L) hash ^= ConfigId.GetHashCode();
    if (pos_ != null) hash ^= Pos.GetHashCode();
    if (Camp != 0L) hash ^= Camp.GetHashCode();
    if (Hp != 0L) hash ^= Hp.GetHashCode();
    if (MaxHp != 0L) hash ^= MaxHp.GetHashCode();
    if (DungeonPointId != 0) hash ^= DungeonPointId.GetHashCode();
    if (InteractStateId != 0L) hash ^= InteractStateId.GetHashCode();
    if (BelongGuild != 0L) hash ^= BelongGuild.GetHashCode();
    if (valueCase_ == ValueOneofCase.PointData) hash ^= PointData.GetHashCode();
    if (valueCase_ == ValueOneofCase.ReviveData) hash ^= ReviveData.GetHashCode();
    // XORs in 100 or 101 for the active branch, or 0 for None.
    hash ^= (int) valueCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override string ToString() {
    // Diagnostic JSON, also shown by the DebuggerDisplay attribute on the class.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage reaches InternalWriteTo below through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Writes each set field as a tag followed by its value, in ascending field-number order. A tag
  /// is the field number shifted left by 3, ORed with the wire type. For GlobalObjId that gives (1
  /// &lt;&lt; 3) | 0 = 8, a varint.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (GlobalObjId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(GlobalObjId);
    }
    if (ConfigId != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(ConfigId);
    }
    if (pos_ != null) {
      // 26 = (3 << 3) | 2. Wire type 2 is length-delimited, so WriteMessage writes the size of Pos
      // before its bytes.
      output.WriteRawTag(26);
      output.WriteMessage(Pos);
    }
    if (Camp != 0L) {
      output.WriteRawTag(32);
      output.WriteInt64(Camp);
    }
    if (Hp != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(Hp);
    }
    if (MaxHp != 0L) {
      output.WriteRawTag(48);
      output.WriteInt64(MaxHp);
    }
    if (DungeonPointId != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(DungeonPointId);
    }
    if (InteractStateId != 0L) {
      output.WriteRawTag(64);
      output.WriteInt64(InteractStateId);
    }
    if (BelongGuild != 0L) {
      output.WriteRawTag(72);
      output.WriteInt64(BelongGuild);
    }
    if (valueCase_ == ValueOneofCase.PointData) {
      // Field 100 with wire type 2 gives tag 802, too large for one varint byte. 802 & 127 = 34,
      // which becomes 162 with the continuation bit set, and 802 >> 7 = 6, hence the two bytes
      // 162, 6.
      output.WriteRawTag(162, 6);
      output.WriteMessage(PointData);
    }
    if (valueCase_ == ValueOneofCase.ReviveData) {
      // Likewise (101 << 3) | 2 = 810 encodes as 170, 6.
      output.WriteRawTag(170, 6);
      output.WriteMessage(ReviveData);
    }
    if (_unknownFields != null) {
      // Unrecognised fields kept from parsing are emitted last, after all known fields.
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must count exactly the bytes InternalWriteTo produces. Nested messages are written with a
  /// length prefix taken from this size, so any mismatch corrupts the enclosing message.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public int CalculateSize() {
    int size = 0;
    if (GlobalObjId != 0L) {
      // One byte for the tag, since tags of fields 1 to 15 fit in a single varint byte, plus the
      // varint length of the value. For example, GlobalObjId 300 takes 1 + 2 = 3 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GlobalObjId);
    }
    if (ConfigId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(ConfigId);
    }
    if (pos_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Pos);
    }
    if (Camp != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Camp);
    }
    if (Hp != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Hp);
    }
    if (MaxHp != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(MaxHp);
    }
    if (DungeonPointId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DungeonPointId);
    }
    if (InteractStateId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(InteractStateId);
    }
    if (BelongGuild != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BelongGuild);
    }
    if (valueCase_ == ValueOneofCase.PointData) {
      // Two bytes for the 162, 6 tag, plus the length prefix and body computed by
      // ComputeMessageSize.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(PointData);
    }
    if (valueCase_ == ValueOneofCase.ReviveData) {
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(ReviveData);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void MergeFrom(GlobalObjectData other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Scalars are copied only when non-zero, so MergeFrom can never reset a field to 0; assign the
    // property directly for that.
    if (other.GlobalObjId != 0L) {
      GlobalObjId = other.GlobalObjId;
    }
    if (other.ConfigId != 0L) {
      ConfigId = other.ConfigId;
    }
    // Pos is merged field by field into this message's Vec3, which is created first if missing.
    // The other message's Vec3 instance is never shared.
    if (other.pos_ != null) {
      if (pos_ == null) {
        Pos = new global::Romsg.Vec3();
      }
      Pos.MergeFrom(other.Pos);
    }
    if (other.Camp != 0L) {
      Camp = other.Camp;
    }
    if (other.Hp != 0L) {
      Hp = other.Hp;
    }
    if (other.MaxHp != 0L) {
      MaxHp = other.MaxHp;
    }
    if (other.DungeonPointId != 0) {
      DungeonPointId = other.DungeonPointId;
    }
    if (other.InteractStateId != 0L) {
      InteractStateId = other.InteractStateId;
    }
    if (other.BelongGuild != 0L) {
      BelongGuild = other.BelongGuild;
    }
    // If other holds PointData while this holds ReviveData, the PointData getter here returns
    // null. A new GlobalPointData is then assigned, switching the case and dropping the
    // ReviveData. When both hold the same branch, its fields are merged.
    switch (other.ValueCase) {
      case ValueOneofCase.PointData:
        if (PointData == null) {
          PointData = new global::Romsg.GlobalPointData();
        }
        PointData.MergeFrom(other.PointData);
        break;
      case ValueOneofCase.ReviveData:
        if (ReviveData == null) {
          ReviveData = new global::Romsg.GlobalReviveData();
        }
        ReviveData.MergeFrom(other.ReviveData);
        break;
    }

    // Appends the other message's unknown fields to this one's, creating the set if this message
    // had none.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parses from the stream into the existing fields through InternalMergeFrom, so current values
    // survive unless the input sets them.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 in the low three bits marks the end of a group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag not matched below is stored as unknown data instead of failing the parse. This
          // includes a known field number arriving with a different wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          GlobalObjId = input.ReadInt64();
          break;
        }
        case 16: {
          ConfigId = input.ReadInt64();
          break;
        }
        // Repeated occurrences of field 3 merge into the same Vec3 rather than replacing it.
        case 26: {
          if (pos_ == null) {
            Pos = new global::Romsg.Vec3();
          }
          input.ReadMessage(Pos);
          break;
        }
        case 32: {
          Camp = input.ReadInt64();
          break;
        }
        case 40: {
          Hp = input.ReadInt64();
          break;
        }
        case 48: {
          MaxHp = input.ReadInt64();
          break;
        }
        case 56: {
          DungeonPointId = input.ReadInt32();
          break;
        }
        case 64: {
          InteractStateId = input.ReadInt64();
          break;
        }
        case 72: {
          BelongGuild = input.ReadInt64();
          break;
        }
        case 802: {
          // The builder starts empty and copies the current PointData only when that branch is
          // active. A repeated field 100 therefore merges, while a previously held ReviveData is
          // discarded.
          global::Romsg.GlobalPointData subBuilder = new global::Romsg.GlobalPointData();
          if (valueCase_ == ValueOneofCase.PointData) {
            subBuilder.MergeFrom(PointData);
          }
          input.ReadMessage(subBuilder);
          // Assigning only after a successful read makes PointData the active case and replaces
          // value_ in one step.
          PointData = subBuilder;
          break;
        }
        case 810: {
          global::Romsg.GlobalReviveData subBuilder = new global::Romsg.GlobalReviveData();
          if (valueCase_ == ValueOneofCase.ReviveData) {
            subBuilder.MergeFrom(ReviveData);
          }
          input.ReadMessage(subBuilder);
          // Same pattern for field 101: a repeated ReviveData merges, and a held PointData is
          // replaced.
          ReviveData = subBuilder;
          break;
        }
      }
    }
  }

}

/// <summary>
/// 全局传送点的 data
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class GlobalPointData : pb::IMessage<GlobalPointData>
    , pb::IBufferMessage
{
  /// <summary>
  /// Parser for GlobalPointData; new instances start with LockTime, GetCount and GvgWarzoneId at 0
  /// and IsLock false.
  /// </summary>
  private static readonly pb::MessageParser<GlobalPointData> _parser = new pb::MessageParser<GlobalPointData>(() => new GlobalPointData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public static pb::MessageParser<GlobalPointData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 35 in the same MGDungeonReflection message list, immediately after GlobalObjectData.
    get { return global::Romsg.MGDungeonReflection.Descriptor.MessageTypes[35]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalPointData() {
  }

  /// <summary>
  /// All four fields are value types, so plain assignment makes an independent copy; only the
  /// unknown fields need a clone.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalPointData(GlobalPointData other) : this() {
    lockTime_ = other.lockTime_;
    getCount_ = other.getCount_;
    gvgWarzoneId_ = other.gvgWarzoneId_;
    isLock_ = other.isLock_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public GlobalPointData Clone() {
    return new GlobalPointData(this);
  }

  /// <summary>Field number for the "lock_time" field.</summary>
  public const int LockTimeFieldNumber = 1;
  private long lockTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long LockTime {
    get { return lockTime_; }
    set {
      lockTime_ = value;
    }
  }

  /// <summary>Field number for the "get_count" field.</summary>
  public const int GetCountFieldNumber = 2;
  private long getCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public long GetCount {
    get { return getCount_; }
    set {
      getCount_ = value;
    }
  }

  /// <summary>Field number for the "gvg_warzone_id" field.</summary>
  public const int GvgWarzoneIdFieldNumber = 3;
  private int gvgWarzoneId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public int GvgWarzoneId {
    get { return gvgWarzoneId_; }
    set {
      gvgWarzoneId_ = value;
    }
  }

  /// <summary>Field number for the "is_lock" field.</summary>
  public const int IsLockFieldNumber = 4;
  /// <summary>
  /// Field 4, bool. False is the default and is omitted on the wire, so a sender's false reads back
  /// the same as an absent field.
  /// </summary>
  private bool isLock_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public bool IsLock {
    get { return isLock_; }
    set {
      isLock_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override bool Equals(object other) {
    return Equals(other as GlobalPointData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public bool Equals(GlobalPointData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (LockTime != other.LockTime) return false;
    if (GetCount != other.GetCount) return false;
    if (GvgWarzoneId != other.GvgWarzoneId) return false;
    if (IsLock != other.IsLock) return false;
    // Unknown fields also count toward equality here.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override int GetHashCode() {
    // Same scheme as GlobalObjectData: start at 1 and XOR in each non-default field. IsLock
    // contributes only when true.
    int hash = 1;
    if (LockTime != 0L) hash ^= LockTime.GetHashCode();
    if (GetCount != 0L) hash ^= GetCount.GetHashCode();
    if (GvgWarzoneId != 0) hash ^= GvgWarzoneId.GetHashCode();
    if (IsLock != false) hash ^= IsLock.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (LockTime != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(LockTime);
    }
    if (GetCount != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(GetCount);
    }
    if (GvgWarzoneId != 0) {
      output.WriteRawTag(24);
      // 24 = (3 << 3) | 0, a varint.
      output.WriteInt32(GvgWarzoneId);
    }
    if (IsLock != false) {
      output.WriteRawTag(32);
      // 32 = (4 << 3) | 0; the bool is written as the varint 1.
      output.WriteBool(IsLock);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public int CalculateSize() {
    int size = 0;
    if (LockTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(LockTime);
    }
    if (GetCount != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GetCount);
    }
    if (GvgWarzoneId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(GvgWarzoneId);
    }
    if (IsLock != false) {
      // A true bool costs one tag byte plus one value byte.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void MergeFrom(GlobalPointData other) {
    if (other == null) {
      return;
    }
    // Zero values in other are treated as unset and never overwrite this message's fields.
    if (other.LockTime != 0L) {
      LockTime = other.LockTime;
    }
    if (other.GetCount != 0L) {
      GetCount = other.GetCount;
    }
    if (other.GvgWarzoneId != 0) {
      GvgWarzoneId = other.GvgWarzoneId;
    }
    // MergeFrom can set IsLock to true but never back to false, since false counts as unset.
    if (other.IsLock != false) {
      IsLock = other.IsLock;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.0.1")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unmatched tags are kept rather than rejected, so re-serialising preserves them.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          LockTime = input.ReadInt64();
          break;
        }
        case 16: {
          GetCount = input.ReadInt64();
          break;
        }
        case 24: {
          GvgWarzoneId = input.ReadInt32();
          break;
        }
        case 32: {
          // ReadBool treats any non-zero varint as true.
          IsLock = input.ReadBool();
          break;
        }
      }
    }
  }

}

#endregion


#endregion Designer generated code
