/*
 * Holds one player record of eleven scalar protobuf fields (a role id, several int and long
 * counters, a score, a player name and an award-states value) and converts it to and from the
 * protobuf wire format. Reading goes through Parser or MergeFrom(CodedInputStream), which pass the
 * buffer to InternalMergeFrom, and writing goes through WriteTo into InternalWriteTo, with
 * CalculateSize giving the encoded length. Numbers default to zero and the name to an empty
 * string, and a field at its default is not written, sized, hashed or merged. Unrecognised tags
 * are kept in _unknownFields so they survive a read-then-write round trip.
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
public sealed class TerritoryWarsEscortPlayerPlayInfo : pb::IMessage<TerritoryWarsEscortPlayerPlayInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared by all callers; its factory makes an empty instance that parsing then fills through
  /// InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<TerritoryWarsEscortPlayerPlayInfo> _parser = new pb::MessageParser<TerritoryWarsEscortPlayerPlayInfo>(() => new TerritoryWarsEscortPlayerPlayInfo());
  /// <summary>
  /// Stays null until an unrecognised tag is read or merged in; every use below checks for null and
  /// treats it as no extra data.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<TerritoryWarsEscortPlayerPlayInfo> Parser { get { return _parser; } }

  public static pbr::MessageDescriptor Descriptor {
    // Looked up by position in the reflection class's message list, so the index has to match the
    // order of messages in that descriptor.
    get { return global::Romsg.MGTerritoryWarsReflection.Descriptor.MessageTypes[49]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public TerritoryWarsEscortPlayerPlayInfo() {
  }

  /// <summary>
  /// Numbers and the immutable name string are copied directly, while the unknown-field set is
  /// cloned so later merges into the copy leave the source unchanged.
  /// </summary>
  public TerritoryWarsEscortPlayerPlayInfo(TerritoryWarsEscortPlayerPlayInfo other) : this() {
    roleId_ = other.roleId_;
    killNum_ = other.killNum_;
    assistNum_ = other.assistNum_;
    deadNum_ = other.deadNum_;
    transferNum_ = other.transferNum_;
    robNum_ = other.robNum_;
    partRobNum_ = other.partRobNum_;
    score_ = other.score_;
    playerName_ = other.playerName_;
    awardStates_ = other.awardStates_;
    pickNum_ = other.pickNum_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public TerritoryWarsEscortPlayerPlayInfo Clone() {
    return new TerritoryWarsEscortPlayerPlayInfo(this);
  }

  /// <summary>Field number for the "roleId" field.</summary>
  public const int RoleIdFieldNumber = 1;
  private long roleId_;
  public long RoleId {
    get { return roleId_; }
    set {
      roleId_ = value;
    }
  }

  /// <summary>Field number for the "killNum" field.</summary>
  public const int KillNumFieldNumber = 2;
  private int killNum_;
  public int KillNum {
    get { return killNum_; }
    set {
      killNum_ = value;
    }
  }

  /// <summary>Field number for the "assistNum" field.</summary>
  public const int AssistNumFieldNumber = 3;
  private int assistNum_;
  public int AssistNum {
    get { return assistNum_; }
    set {
      assistNum_ = value;
    }
  }

  /// <summary>Field number for the "deadNum" field.</summary>
  public const int DeadNumFieldNumber = 6;
  /// <summary>
  /// Declared between fields 3 and 4 but numbered 6, so it is written after TransferNum (4) and
  /// RobNum (5) and read under tag 48.
  /// </summary>
  private int deadNum_;
  public int DeadNum {
    get { return deadNum_; }
    set {
      deadNum_ = value;
    }
  }

  /// <summary>Field number for the "transferNum" field.</summary>
  public const int TransferNumFieldNumber = 4;
  private long transferNum_;
  public long TransferNum {
    get { return transferNum_; }
    set {
      transferNum_ = value;
    }
  }

  /// <summary>Field number for the "robNum" field.</summary>
  public const int RobNumFieldNumber = 5;
  private long robNum_;
  public long RobNum {
    get { return robNum_; }
    set {
      robNum_ = value;
    }
  }

  /// <summary>Field number for the "partRobNum" field.</summary>
  public const int PartRobNumFieldNumber = 7;
  private long partRobNum_;
  public long PartRobNum {
    get { return partRobNum_; }
    set {
      partRobNum_ = value;
    }
  }

  /// <summary>Field number for the "score" field.</summary>
  public const int ScoreFieldNumber = 8;
  private long score_;
  public long Score {
    get { return score_; }
    set {
      score_ = value;
    }
  }

  /// <summary>Field number for the "playerName" field.</summary>
  public const int PlayerNameFieldNumber = 9;
  /// <summary>
  /// Starts as an empty string rather than null because hashing, sizing, writing and merging all
  /// read its Length.
  /// </summary>
  private string playerName_ = "";
  public string PlayerName {
    get { return playerName_; }
    set {
      // A null value throws, so PlayerName is never null; an empty string is the way to clear it.
      playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "awardStates" field.</summary>
  public const int AwardStatesFieldNumber = 10;
  private long awardStates_;
  public long AwardStates {
    get { return awardStates_; }
    set {
      awardStates_ = value;
    }
  }

  /// <summary>Field number for the "pickNum" field.</summary>
  public const int PickNumFieldNumber = 11;
  private long pickNum_;
  public long PickNum {
    get { return pickNum_; }
    set {
      pickNum_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as TerritoryWarsEscortPlayerPlayInfo);
  }

  /// <summary>
  /// Compares every field by value, the name by string contents, then the unknown fields; a null
  /// argument gives false and the same instance gives true.
  /// </summary>
  public bool Equals(TerritoryWarsEscortPlayerPlayInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (RoleId != other.RoleId) return false;
    if (KillNum != other.KillNum) return false;
    if (AssistNum != other.AssistNum) return false;
    if (DeadNum != other.DeadNum) return false;
    if (TransferNum != other.TransferNum) return false;
    if (RobNum != other.RobNum) return false;
    if (PartRobNum != other.PartRobNum) return false;
    if (Score != other.Score) return false;
    if (PlayerName != other.PlayerName) return false;
    if (AwardStates != other.AwardStates) return false;
    if (PickNum != other.PickNum) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  public override int GetHashCode() {
    // Fields at their default are skipped, so a message with all defaults and no unknown fields
    // hashes to 1; messages that are Equal XOR the same values and so hash alike.
    int hash = 1;
    if (RoleId != 0L) hash ^= RoleId.GetHashCode();
    if (KillNum != 0) hash ^= KillNum.GetHashCode();
    if (AssistNum != 0) hash ^= AssistNum.GetHashCode();
    if (DeadNum != 0) hash ^= DeadNum.GetHashCode();
    if (TransferNum != 0L) hash ^= TransferNum.GetHashCode();
    if (RobNum != 0L) hash ^= RobNum.GetHashCode();
    if (PartRobNum != 0L) hash ^= PartRobNum.GetHashCode();
    if (Score != 0L) hash ^= Score.GetHashCode();
    if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
    if (AwardStates != 0L) hash ^= AwardStates.GetHashCode();
    if (PickNum != 0L) hash ^= PickNum.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    // Produces the JSON diagnostic form, which is what the debugger display shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes into InternalWriteTo below, which does the actual encoding.
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Writes fields in ascending field-number order, each after a one-byte tag of field number
  /// shifted left three bits plus wire type, e.g. PlayerName is 9&lt;&lt;3|2 = 74 and DeadNum is
  /// 6&lt;&lt;3|0 = 48.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (RoleId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(RoleId);
    }
    if (KillNum != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(KillNum);
    }
    if (AssistNum != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(AssistNum);
    }
    if (TransferNum != 0L) {
      output.WriteRawTag(32);
      output.WriteInt64(TransferNum);
    }
    if (RobNum != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(RobNum);
    }
    if (DeadNum != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(DeadNum);
    }
    if (PartRobNum != 0L) {
      output.WriteRawTag(56);
      output.WriteInt64(PartRobNum);
    }
    if (Score != 0L) {
      output.WriteRawTag(64);
      output.WriteInt64(Score);
    }
    if (PlayerName.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(PlayerName);
    }
    if (AwardStates != 0L) {
      output.WriteRawTag(80);
      output.WriteInt64(AwardStates);
    }
    if (PickNum != 0L) {
      output.WriteRawTag(88);
      output.WriteInt64(PickNum);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  public int CalculateSize() {
    // Each present field costs one tag byte, as all field numbers are below 16, plus its value
    // size; a negative int32 such as KillNum = -1 is sign-extended and takes 10 bytes. The order
    // here differs from writing, but the sum is the same.
    int size = 0;
    if (RoleId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(RoleId);
    }
    if (KillNum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(KillNum);
    }
    if (AssistNum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(AssistNum);
    }
    if (DeadNum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DeadNum);
    }
    if (TransferNum != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(TransferNum);
    }
    if (RobNum != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(RobNum);
    }
    if (PartRobNum != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PartRobNum);
    }
    if (Score != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Score);
    }
    if (PlayerName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
    }
    if (AwardStates != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(AwardStates);
    }
    if (PickNum != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PickNum);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Only non-default values in other overwrite this one, so a merge can never reset a field to
  /// zero: KillNum 5 merged with an other whose KillNum is 0 stays 5. A null other is ignored.
  /// </summary>
  public void MergeFrom(TerritoryWarsEscortPlayerPlayInfo other) {
    if (other == null) {
      return;
    }
    if (other.RoleId != 0L) {
      RoleId = other.RoleId;
    }
    if (other.KillNum != 0) {
      KillNum = other.KillNum;
    }
    if (other.AssistNum != 0) {
      AssistNum = other.AssistNum;
    }
    if (other.DeadNum != 0) {
      DeadNum = other.DeadNum;
    }
    if (other.TransferNum != 0L) {
      TransferNum = other.TransferNum;
    }
    if (other.RobNum != 0L) {
      RobNum = other.RobNum;
    }
    if (other.PartRobNum != 0L) {
      PartRobNum = other.PartRobNum;
    }
    if (other.Score != 0L) {
      Score = other.Score;
    }
    // An empty name in other leaves the current name in place.
    if (other.PlayerName.Length != 0) {
      PlayerName = other.PlayerName;
    }
    if (other.AwardStates != 0L) {
      AwardStates = other.AwardStates;
    }
    if (other.PickNum != 0L) {
      PickNum = other.PickNum;
    }
    // Unknown fields from both messages are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage routes into InternalMergeFrom below, which does the actual decoding.
    input.ReadRawMessage(this);
  }
  /// <summary>
  /// Reads tags until a zero tag marks end of input; a field that appears more than once keeps its
  /// last value, and fields absent from the input keep their current values.
  /// </summary>
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group, so parsing stops here when this message is read as a group,
      // leaving the rest of the input to the caller.
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
        default:
          // Any tag not matched below, including a known field number with an unexpected wire
          // type, is stored in the unknown-field set instead of being dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          RoleId = input.ReadInt64();
          break;
        }
        case 16: {
          KillNum = input.ReadInt32();
          break;
        }
        case 24: {
          AssistNum = input.ReadInt32();
          break;
        }
        case 32: {
          TransferNum = input.ReadInt64();
          break;
        }
        case 40: {
          RobNum = input.ReadInt64();
          break;
        }
        case 48: {
          DeadNum = input.ReadInt32();
          break;
        }
        case 56: {
          PartRobNum = input.ReadInt64();
          break;
        }
        case 64: {
          Score = input.ReadInt64();
          break;
        }
        case 74: {
          // Reads a length-prefixed UTF-8 string; the setter's null check cannot fail because
          // ReadString returns a string.
          PlayerName = input.ReadString();
          break;
        }
        case 80: {
          AwardStates = input.ReadInt64();
          break;
        }
        case 88: {
          PickNum = input.ReadInt64();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
