/*
 * Wraps a leaderboard user entry that carries exactly one of five payload messages (guild,
 * climb-tower, common user, totem or equipment data), or none, and converts it to and from the
 * protobuf wire format. The chosen payload is stored untyped in val_, and valCase_ records which
 * of the five it is. Every accessor, Equals, GetHashCode, InternalWriteTo and CalculateSize
 * consult valCase_, so at most one payload is ever compared, hashed, sized or written. Parsing
 * flows from Parser into InternalMergeFrom and writing from WriteTo into InternalWriteTo.
 * Unrecognised fields are kept in _unknownFields across a round trip.
 */
namespace Romsg;

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#region Messages
/// <summary>
/// 排行榜用户数据
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class LeaderBoardUserDada : pb::IMessage<LeaderBoardUserDada>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser; each parse starts from a new instance with no payload selected.
  /// </summary>
  private static readonly pb::MessageParser<LeaderBoardUserDada> _parser = new pb::MessageParser<LeaderBoardUserDada>(() => new LeaderBoardUserDada());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public static pb::MessageParser<LeaderBoardUserDada> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 is this message's position in the descriptor's message list and must follow that
    // order.
    get { return global::Romsg.MGLeaderBoardClientReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public LeaderBoardUserDada() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public LeaderBoardUserDada(LeaderBoardUserDada other) : this() {
    // Only the active payload is deep-copied through its own Clone. When the case is None nothing
    // is copied and the new instance also stays None.
    switch (other.ValCase) {
      case ValOneofCase.GveData:
        GveData = other.GveData.Clone();
        break;
      case ValOneofCase.ClimbTowerData:
        ClimbTowerData = other.ClimbTowerData.Clone();
        break;
      case ValOneofCase.UserCommonData:
        UserCommonData = other.UserCommonData.Clone();
        break;
      case ValOneofCase.TotemMetaData:
        TotemMetaData = other.TotemMetaData.Clone();
        break;
      case ValOneofCase.EquipMetaData:
        EquipMetaData = other.EquipMetaData.Clone();
        break;
    }

    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public LeaderBoardUserDada Clone() {
    return new LeaderBoardUserDada(this);
  }

  /// <summary>Field number for the "gveData" field.</summary>
  public const int GveDataFieldNumber = 1;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public global::Romsg.GuildLeaderBoardGveUserData GveData {
    // Returns null unless this member is the active case, so reading an inactive member is
    // harmless and never throws a cast error.
    get { return valCase_ == ValOneofCase.GveData ? (global::Romsg.GuildLeaderBoardGveUserData) val_ : null; }
    set {
      // Any assignment replaces whichever payload was active. Assigning null clears the selection
      // to None even when a different member was active. For example, setting GveData to null
      // while ClimbTowerData is active discards the ClimbTowerData payload.
      val_ = value;
      valCase_ = value == null ? ValOneofCase.None : ValOneofCase.GveData;
    }
  }

  /// <summary>Field number for the "climbTowerData" field.</summary>
  public const int ClimbTowerDataFieldNumber = 2;
  /// <summary>
  /// 通天塔使用
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public global::Romsg.ClimbTowerLeaderBoardUserData ClimbTowerData {
    get { return valCase_ == ValOneofCase.ClimbTowerData ? (global::Romsg.ClimbTowerLeaderBoardUserData) val_ : null; }
    set {
      val_ = value;
      valCase_ = value == null ? ValOneofCase.None : ValOneofCase.ClimbTowerData;
    }
  }

  /// <summary>Field number for the "userCommonData" field.</summary>
  public const int UserCommonDataFieldNumber = 3;
  /// <summary>
  /// 用户基础数据
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public global::Romsg.Commondata UserCommonData {
    get { return valCase_ == ValOneofCase.UserCommonData ? (global::Romsg.Commondata) val_ : null; }
    set {
      val_ = value;
      valCase_ = value == null ? ValOneofCase.None : ValOneofCase.UserCommonData;
    }
  }

  /// <summary>Field number for the "totemMetaData" field.</summary>
  public const int TotemMetaDataFieldNumber = 4;
  /// <summary>
  /// 图腾数据 图腾排行榜使用
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public global::Romsg.TotemMetaData TotemMetaData {
    get { return valCase_ == ValOneofCase.TotemMetaData ? (global::Romsg.TotemMetaData) val_ : null; }
    set {
      val_ = value;
      valCase_ = value == null ? ValOneofCase.None : ValOneofCase.TotemMetaData;
    }
  }

  /// <summary>Field number for the "equipMetaData" field.</summary>
  public const int EquipMetaDataFieldNumber = 5;
  /// <summary>
  /// 装备 装备榜使用
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public global::Romsg.EquipMetaData EquipMetaData {
    get { return valCase_ == ValOneofCase.EquipMetaData ? (global::Romsg.EquipMetaData) val_ : null; }
    set {
      val_ = value;
      valCase_ = value == null ? ValOneofCase.None : ValOneofCase.EquipMetaData;
    }
  }

  /// <summary>
  /// Holds the active payload as a plain object; valCase_ decides which type the getters cast it
  /// to.
  /// </summary>
  private object val_;
  /// <summary>Enum of possible cases for the "val" oneof.</summary>
  public enum ValOneofCase {
    /// <summary>
    /// Case values equal the field numbers 1 to 5, and None (0) means no payload is set.
    /// </summary>
    None = 0,
    GveData = 1,
    ClimbTowerData = 2,
    UserCommonData = 3,
    TotemMetaData = 4,
    EquipMetaData = 5,
  }
  private ValOneofCase valCase_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public ValOneofCase ValCase {
    get { return valCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public void ClearVal() {
    // Resets both the case and the stored reference, so the old payload is no longer held.
    valCase_ = ValOneofCase.None;
    val_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public override bool Equals(object other) {
    return Equals(other as LeaderBoardUserDada);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public bool Equals(LeaderBoardUserDada other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Inactive accessors return null on both sides, and object.Equals(null, null) is true. In
    // practice only the active member's own Equals decides the result.
    if (!object.Equals(GveData, other.GveData)) return false;
    if (!object.Equals(ClimbTowerData, other.ClimbTowerData)) return false;
    if (!object.Equals(UserCommonData, other.UserCommonData)) return false;
    if (!object.Equals(TotemMetaData, other.TotemMetaData)) return false;
    if (!object.Equals(EquipMetaData, other.EquipMetaData)) return false;
    if (ValCase != other.ValCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public override int GetHashCode() {
    int hash = 1;
    if (valCase_ == ValOneofCase.GveData) hash ^= GveData.GetHashCode();
    if (valCase_ == ValOneofCase.ClimbTowerData) hash ^= ClimbTowerData.GetHashCode();
    if (valCase_ == ValOneofCase.UserCommonData) hash ^= UserCommonData.GetHashCode();
    if (valCase_ == ValOneofCase.TotemMetaData) hash ^= TotemMetaData.GetHashCode();
    if (valCase_ == ValOneofCase.EquipMetaData) hash ^= EquipMetaData.GetHashCode();
    // Mixing in the case number makes the hash depend on which member is active, not only on that
    // member's contents.
    hash ^= (int) valCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tags 10, 18, 26, 34 and 42 are fields 1 to 5 with the length-delimited wire type.
    // WriteMessage emits a length prefix and then the nested body. Since valCase_ has a single
    // value, at most one of these blocks runs.
    if (valCase_ == ValOneofCase.GveData) {
      output.WriteRawTag(10);
      output.WriteMessage(GveData);
    }
    if (valCase_ == ValOneofCase.ClimbTowerData) {
      output.WriteRawTag(18);
      output.WriteMessage(ClimbTowerData);
    }
    if (valCase_ == ValOneofCase.UserCommonData) {
      output.WriteRawTag(26);
      output.WriteMessage(UserCommonData);
    }
    if (valCase_ == ValOneofCase.TotemMetaData) {
      output.WriteRawTag(34);
      output.WriteMessage(TotemMetaData);
    }
    if (valCase_ == ValOneofCase.EquipMetaData) {
      output.WriteRawTag(42);
      output.WriteMessage(EquipMetaData);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public int CalculateSize() {
    int size = 0;
    if (valCase_ == ValOneofCase.GveData) {
      // The 1 counts the tag byte; ComputeMessageSize already includes the length prefix. For
      // example, an EquipMetaData holding only UserId 300 has a 3-byte body, so this adds 1 + 1 +
      // 3 = 5.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(GveData);
    }
    if (valCase_ == ValOneofCase.ClimbTowerData) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClimbTowerData);
    }
    if (valCase_ == ValOneofCase.UserCommonData) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserCommonData);
    }
    if (valCase_ == ValOneofCase.TotemMetaData) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotemMetaData);
    }
    if (valCase_ == ValOneofCase.EquipMetaData) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(EquipMetaData);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public void MergeFrom(LeaderBoardUserDada other) {
    if (other == null) {
      return;
    }
    // When the source has no payload, only unknown fields are merged. When both sides hold the
    // same case, the payloads merge field by field. When the cases differ, the source's case wins.
    switch (other.ValCase) {
      case ValOneofCase.GveData:
        // The getter returns null when another case is active, so a new instance is created here.
        // Assigning it switches the case and drops the old payload. For example, merging an
        // EquipMetaData source into a target holding TotemMetaData leaves only EquipMetaData.
        if (GveData == null) {
          GveData = new global::Romsg.GuildLeaderBoardGveUserData();
        }
        GveData.MergeFrom(other.GveData);
        break;
      case ValOneofCase.ClimbTowerData:
        if (ClimbTowerData == null) {
          ClimbTowerData = new global::Romsg.ClimbTowerLeaderBoardUserData();
        }
        ClimbTowerData.MergeFrom(other.ClimbTowerData);
        break;
      case ValOneofCase.UserCommonData:
        if (UserCommonData == null) {
          UserCommonData = new global::Romsg.Commondata();
        }
        UserCommonData.MergeFrom(other.UserCommonData);
        break;
      case ValOneofCase.TotemMetaData:
        if (TotemMetaData == null) {
          TotemMetaData = new global::Romsg.TotemMetaData();
        }
        TotemMetaData.MergeFrom(other.TotemMetaData);
        break;
      case ValOneofCase.EquipMetaData:
        if (EquipMetaData == null) {
          EquipMetaData = new global::Romsg.EquipMetaData();
        }
        EquipMetaData.MergeFrom(other.EquipMetaData);
        break;
    }

    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Reads tags until the input or the enclosing message ends; unrecognised tags are preserved in
    // _unknownFields.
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
          // The builder is pre-filled only when this same case is already active. As a result, two
          // occurrences of field 1 in the input merge together, while a field from another case
          // replaces the earlier payload.
          global::Romsg.GuildLeaderBoardGveUserData subBuilder = new global::Romsg.GuildLeaderBoardGveUserData();
          if (valCase_ == ValOneofCase.GveData) {
            subBuilder.MergeFrom(GveData);
          }
          // ReadMessage reads the length prefix and limits nested parsing to that many bytes.
          input.ReadMessage(subBuilder);
          // Assigning through the property sets valCase_ along with val_, keeping the two in step.
          GveData = subBuilder;
          break;
        }
        case 18: {
          global::Romsg.ClimbTowerLeaderBoardUserData subBuilder = new global::Romsg.ClimbTowerLeaderBoardUserData();
          if (valCase_ == ValOneofCase.ClimbTowerData) {
            subBuilder.MergeFrom(ClimbTowerData);
          }
          input.ReadMessage(subBuilder);
          ClimbTowerData = subBuilder;
          break;
        }
        case 26: {
          global::Romsg.Commondata subBuilder = new global::Romsg.Commondata();
          if (valCase_ == ValOneofCase.UserCommonData) {
            subBuilder.MergeFrom(UserCommonData);
          }
          input.ReadMessage(subBuilder);
          UserCommonData = subBuilder;
          break;
        }
        case 34: {
          global::Romsg.TotemMetaData subBuilder = new global::Romsg.TotemMetaData();
          if (valCase_ == ValOneofCase.TotemMetaData) {
            subBuilder.MergeFrom(TotemMetaData);
          }
          input.ReadMessage(subBuilder);
          TotemMetaData = subBuilder;
          break;
        }
        case 42: {
          global::Romsg.EquipMetaData subBuilder = new global::Romsg.EquipMetaData();
          if (valCase_ == ValOneofCase.EquipMetaData) {
            subBuilder.MergeFrom(EquipMetaData);
          }
          input.ReadMessage(subBuilder);
          EquipMetaData = subBuilder;
          break;
        }
      }
    }
  }
}

#endregion
