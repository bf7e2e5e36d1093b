/*
 * Holds one protobuf message made of two nested messages (of types GuildChallenge and
 * DungeonCallMemberNtf) and four scalars (current difficulty, current stage, recommended
 * difficulty and a lock flag), and converts it to and from the protobuf wire format. Writing goes
 * through WriteTo, which hands the message to the library, which then calls back into
 * InternalWriteTo. CalculateSize must count exactly the bytes that method writes. Parsing runs
 * through MergeFrom(CodedInputStream) into InternalMergeFrom. Fields at their defaults (null, 0,
 * false) are skipped when writing, hashing and merging, so a default value cannot be told apart
 * from an absent field.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {

#region Messages
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GuildDungeonChallengeSync : pb::IMessage<GuildDungeonChallengeSync>, pb::IBufferMessage {
  /// <summary>
  /// Shared parser whose factory makes an empty instance for each parse; it is exposed through
  /// Parser.
  /// </summary>
  private static readonly pb::MessageParser<GuildDungeonChallengeSync> _parser = new pb::MessageParser<GuildDungeonChallengeSync>(() => new GuildDungeonChallengeSync());
  /// <summary>
  /// Keeps fields read from the wire whose tags are not matched below, so they are written back
  /// unchanged and count in equality, hashing and size; it stays null until the first such field is
  /// read.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  public static pb::MessageParser<GuildDungeonChallengeSync> Parser { get { return _parser; } }
  public static pbr::MessageDescriptor Descriptor {
    // Index 2 must match this message's position in the MGGuild descriptor.
    get { return global::Romsg.MGGuildReflection.Descriptor.MessageTypes[2]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public GuildDungeonChallengeSync() {
  }

  /// <summary>
  /// Used by Clone: the nested messages are cloned so that the copy and the source do not share
  /// them, while the value fields are copied directly.
  /// </summary>
  public GuildDungeonChallengeSync(GuildDungeonChallengeSync other) : this() {
    dataInfo_ = other.dataInfo_ != null ? other.dataInfo_.Clone() : null;
    dungeonNtf_ = other.dungeonNtf_ != null ? other.dungeonNtf_.Clone() : null;
    curDifficulty_ = other.curDifficulty_;
    curStage_ = other.curStage_;
    recommendDifficulty_ = other.recommendDifficulty_;
    lockState_ = other.lockState_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public GuildDungeonChallengeSync Clone() {
    return new GuildDungeonChallengeSync(this);
  }

  public const int DataInfoFieldNumber = 1;
  private global::Romsg.GuildChallenge dataInfo_;
  /// <summary>
  /// The setter accepts null, which marks the field as absent; MergeFrom and parsing create a fresh
  /// instance when they find it null.
  /// </summary>
  public global::Romsg.GuildChallenge DataInfo {
    get { return dataInfo_; }
    set {
      dataInfo_ = value;
    }
  }

  public const int DungeonNtfFieldNumber = 2;
  private global::Romsg.DungeonCallMemberNtf dungeonNtf_;
  public global::Romsg.DungeonCallMemberNtf DungeonNtf {
    get { return dungeonNtf_; }
    set {
      dungeonNtf_ = value;
    }
  }

  public const int CurDifficultyFieldNumber = 3;
  private int curDifficulty_;
  public int CurDifficulty {
    get { return curDifficulty_; }
    set {
      curDifficulty_ = value;
    }
  }

  public const int CurStageFieldNumber = 4;
  private int curStage_;
  public int CurStage {
    get { return curStage_; }
    set {
      curStage_ = value;
    }
  }

  public const int RecommendDifficultyFieldNumber = 5;
  private int recommendDifficulty_;
  public int RecommendDifficulty {
    get { return recommendDifficulty_; }
    set {
      recommendDifficulty_ = value;
    }
  }

  public const int LockStateFieldNumber = 6;
  private bool lockState_;
  public bool LockState {
    get { return lockState_; }
    set {
      lockState_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as GuildDungeonChallengeSync);
  }

  /// <summary>
  /// Compares nested messages with object.Equals, so two nulls match, then compares the scalars by
  /// value, and finally the unknown-field sets.
  /// </summary>
  public bool Equals(GuildDungeonChallengeSync other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(DataInfo, other.DataInfo)) return false;
    if (!object.Equals(DungeonNtf, other.DungeonNtf)) return false;
    if (CurDifficulty != other.CurDifficulty) return false;
    if (CurStage != other.CurStage) return false;
    if (RecommendDifficulty != other.RecommendDifficulty) return false;
    if (LockState != other.LockState) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// XORs the hashes of non-default fields only, starting from 1. An empty message therefore hashes
  /// to 1, and a field set to its default hashes the same as an unset one.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (dataInfo_ != null) hash ^= DataInfo.GetHashCode();
    if (dungeonNtf_ != null) hash ^= DungeonNtf.GetHashCode();
    if (CurDifficulty != 0) hash ^= CurDifficulty.GetHashCode();
    if (CurStage != 0) hash ^= CurStage.GetHashCode();
    if (RecommendDifficulty != 0) hash ^= RecommendDifficulty.GetHashCode();
    if (LockState != false) hash ^= LockState.GetHashCode();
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
  /// Writes each non-default field as a tag followed by its value, in field-number order. A tag is
  /// the field number shifted left three bits plus the wire type: field 1 as a length-delimited
  /// message gives (1&lt;&lt;3)|2 = 10, and field 3 as a varint gives (3&lt;&lt;3)|0 = 24.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (dataInfo_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(DataInfo);
    }
    if (dungeonNtf_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(DungeonNtf);
    }
    if (CurDifficulty != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(CurDifficulty);
    }
    if (CurStage != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(CurStage);
    }
    if (RecommendDifficulty != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(RecommendDifficulty);
    }
    if (LockState != false) {
      output.WriteRawTag(48);
      output.WriteBool(LockState);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must agree with InternalWriteTo. Each present field costs one tag byte plus its encoded value,
  /// and a true LockState is always two bytes: the tag and the single varint byte 1.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (dataInfo_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DataInfo);
    }
    if (dungeonNtf_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DungeonNtf);
    }
    if (CurDifficulty != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurDifficulty);
    }
    if (CurStage != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurStage);
    }
    if (RecommendDifficulty != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RecommendDifficulty);
    }
    if (LockState != false) {
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Nested messages are merged recursively rather than replaced. Scalars are copied only when they
  /// are non-zero in other, so a merge can never reset a field back to 0 or false.
  /// </summary>
  public void MergeFrom(GuildDungeonChallengeSync other) {
    if (other == null) {
      return;
    }
    if (other.dataInfo_ != null) {
      if (dataInfo_ == null) {
        DataInfo = new global::Romsg.GuildChallenge();
      }
      DataInfo.MergeFrom(other.DataInfo);
    }
    if (other.dungeonNtf_ != null) {
      if (dungeonNtf_ == null) {
        DungeonNtf = new global::Romsg.DungeonCallMemberNtf();
      }
      DungeonNtf.MergeFrom(other.DungeonNtf);
    }
    if (other.CurDifficulty != 0) {
      CurDifficulty = other.CurDifficulty;
    }
    if (other.CurStage != 0) {
      CurStage = other.CurStage;
    }
    if (other.RecommendDifficulty != 0) {
      RecommendDifficulty = other.RecommendDifficulty;
    }
    if (other.LockState != false) {
      LockState = other.LockState;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until the input ends, where ReadTag returns 0. A tag whose low three bits are 4
  /// marks an end-group and stops this loop. If a nested-message tag repeats, it merges into the
  /// existing instance; if a scalar tag repeats, the last value wins. Any unmatched tag goes to
  /// _unknownFields.
  /// </summary>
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
          if (dataInfo_ == null) {
            DataInfo = new global::Romsg.GuildChallenge();
          }
          input.ReadMessage(DataInfo);
          break;
        }
        case 18: {
          if (dungeonNtf_ == null) {
            DungeonNtf = new global::Romsg.DungeonCallMemberNtf();
          }
          input.ReadMessage(DungeonNtf);
          break;
        }
        case 24: {
          CurDifficulty = input.ReadInt32();
          break;
        }
        case 32: {
          CurStage = input.ReadInt32();
          break;
        }
        case 40: {
          RecommendDifficulty = input.ReadInt32();
          break;
        }
        case 48: {
          LockState = input.ReadBool();
          break;
        }
      }
    }
  }

}

#endregion

}
