/*
 * Holds one protobuf message about a player's guild membership and converts it to and from the
 * protobuf wire format. It carries player and guild ids, the guild name, Official, two nested
 * messages of types GuildHeadIcon and GuildOfficalRight, contribution, a WartimeToolType value,
 * the leader's id, name and job, and a GuildStatus. Writing goes through WriteTo into
 * InternalWriteTo, and CalculateSize counts the same bytes; parsing goes through
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Field numbers run from 1 to 13 with 7 not
 * declared, so a field 7 read from the wire is kept among the unknown fields. Default values (0,
 * empty string, null, enum 0) are skipped when writing, hashing and merging.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {

#region Messages
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GuildPlayerDataSyn : pb::IMessage<GuildPlayerDataSyn>, pb::IBufferMessage {
  private static readonly pb::MessageParser<GuildPlayerDataSyn> _parser = new pb::MessageParser<GuildPlayerDataSyn>(() => new GuildPlayerDataSyn());
  /// <summary>
  /// Keeps unmatched wire fields, such as field 7, so they round-trip unchanged and count in
  /// equality, hashing and size; it stays null until one is read.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  public static pb::MessageParser<GuildPlayerDataSyn> Parser { get { return _parser; } }
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 is this message's position in the MGGuild descriptor; it must match the order of
    // message types there or reflection and JSON output pick the wrong type.
    get { return global::Romsg.MGGuildReflection.Descriptor.MessageTypes[1]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public GuildPlayerDataSyn() {
  }

  /// <summary>
  /// Used by Clone. The two nested messages are cloned so the copy does not share them with the
  /// source, while strings, numbers and enums are assigned directly.
  /// </summary>
  public GuildPlayerDataSyn(GuildPlayerDataSyn other) : this() {
    playerID_ = other.playerID_;
    guildID_ = other.guildID_;
    guildName_ = other.guildName_;
    official_ = other.official_;
    icon_ = other.icon_ != null ? other.icon_.Clone() : null;
    contribute_ = other.contribute_;
    right_ = other.right_ != null ? other.right_.Clone() : null;
    wartimeUseToolPermission_ = other.wartimeUseToolPermission_;
    guildLeaderId_ = other.guildLeaderId_;
    guildLeaderName_ = other.guildLeaderName_;
    guildLeaderJob_ = other.guildLeaderJob_;
    status_ = other.status_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public GuildPlayerDataSyn Clone() {
    return new GuildPlayerDataSyn(this);
  }

  public const int PlayerIDFieldNumber = 1;
  private long playerID_;
  public long PlayerID {
    get { return playerID_; }
    set {
      playerID_ = value;
    }
  }

  public const int GuildIDFieldNumber = 2;
  private long guildID_;
  public long GuildID {
    get { return guildID_; }
    set {
      guildID_ = value;
    }
  }

  public const int GuildNameFieldNumber = 3;
  /// <summary>
  /// Starts as an empty string, and the setter throws on null through CheckNotNull. The Length
  /// checks in hashing, writing and merging therefore never meet null.
  /// </summary>
  private string guildName_ = "";
  public string GuildName {
    get { return guildName_; }
    set {
      guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  public const int OfficialFieldNumber = 4;
  private long official_;
  public long Official {
    get { return official_; }
    set {
      official_ = value;
    }
  }

  public const int IconFieldNumber = 5;
  private global::Romsg.GuildHeadIcon icon_;
  public global::Romsg.GuildHeadIcon Icon {
    get { return icon_; }
    set {
      icon_ = value;
    }
  }

  public const int ContributeFieldNumber = 6;
  private long contribute_;
  public long Contribute {
    get { return contribute_; }
    set {
      contribute_ = value;
    }
  }

  public const int RightFieldNumber = 8;
  /// <summary>
  /// Field number 8 follows 6 directly; number 7 is not declared, so its tag falls to the default
  /// branch when parsing.
  /// </summary>
  private global::Romsg.GuildOfficalRight right_;
  public global::Romsg.GuildOfficalRight Right {
    get { return right_; }
    set {
      right_ = value;
    }
  }

  public const int WartimeUseToolPermissionFieldNumber = 9;
  /// <summary>
  /// Enum fields start at 0, the value treated as absent. When parsing, any number read from the
  /// wire is cast and stored, even one that matches no named member.
  /// </summary>
  private global::Romsg.WartimeToolType wartimeUseToolPermission_ = 0;
  public global::Romsg.WartimeToolType WartimeUseToolPermission {
    get { return wartimeUseToolPermission_; }
    set {
      wartimeUseToolPermission_ = value;
    }
  }

  public const int GuildLeaderIdFieldNumber = 10;
  private long guildLeaderId_;
  public long GuildLeaderId {
    get { return guildLeaderId_; }
    set {
      guildLeaderId_ = value;
    }
  }

  public const int GuildLeaderNameFieldNumber = 11;
  private string guildLeaderName_ = "";
  public string GuildLeaderName {
    get { return guildLeaderName_; }
    set {
      guildLeaderName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  public const int GuildLeaderJobFieldNumber = 12;
  private long guildLeaderJob_;
  public long GuildLeaderJob {
    get { return guildLeaderJob_; }
    set {
      guildLeaderJob_ = value;
    }
  }

  public const int StatusFieldNumber = 13;
  private global::Romsg.GuildStatus status_;
  public global::Romsg.GuildStatus Status {
    get { return status_; }
    set {
      status_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as GuildPlayerDataSyn);
  }

  /// <summary>
  /// Compares strings by value with !=, nested messages with object.Equals so that two nulls match,
  /// enums and longs by value, and finally the unknown-field sets.
  /// </summary>
  public bool Equals(GuildPlayerDataSyn other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (PlayerID != other.PlayerID) return false;
    if (GuildID != other.GuildID) return false;
    if (GuildName != other.GuildName) return false;
    if (Official != other.Official) return false;
    if (!object.Equals(Icon, other.Icon)) return false;
    if (Contribute != other.Contribute) return false;
    if (!object.Equals(Right, other.Right)) return false;
    if (WartimeUseToolPermission != other.WartimeUseToolPermission) return false;
    if (GuildLeaderId != other.GuildLeaderId) return false;
    if (GuildLeaderName != other.GuildLeaderName) return false;
    if (GuildLeaderJob != other.GuildLeaderJob) return false;
    if (Status != other.Status) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// XORs the hashes of non-default fields, starting from 1. Because XOR is order-free and ignores
  /// defaults, an empty message hashes to 1.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (PlayerID != 0L) hash ^= PlayerID.GetHashCode();
    if (GuildID != 0L) hash ^= GuildID.GetHashCode();
    if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
    if (Official != 0L) hash ^= Official.GetHashCode();
    if (icon_ != null) hash ^= Icon.GetHashCode();
    if (Contribute != 0L) hash ^= Contribute.GetHashCode();
    if (right_ != null) hash ^= Right.GetHashCode();
    if (WartimeUseToolPermission != 0) hash ^= WartimeUseToolPermission.GetHashCode();
    if (GuildLeaderId != 0L) hash ^= GuildLeaderId.GetHashCode();
    if (GuildLeaderName.Length != 0) hash ^= GuildLeaderName.GetHashCode();
    if (GuildLeaderJob != 0L) hash ^= GuildLeaderJob.GetHashCode();
    if (Status != 0) hash ^= Status.GetHashCode();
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
  /// Writes non-default fields in field-number order, each as a tag of (field &lt;&lt; 3) | wire
  /// type. PlayerID gives (1&lt;&lt;3)|0 = 8, GuildName as a length-delimited string gives
  /// (3&lt;&lt;3)|2 = 26, Right gives (8&lt;&lt;3)|2 = 66, and Status gives (13&lt;&lt;3)|0 = 104.
  /// Enums are written as their int value in varint form.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (PlayerID != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(PlayerID);
    }
    if (GuildID != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(GuildID);
    }
    if (GuildName.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(GuildName);
    }
    if (Official != 0L) {
      output.WriteRawTag(32);
      output.WriteInt64(Official);
    }
    if (icon_ != null) {
      output.WriteRawTag(42);
      output.WriteMessage(Icon);
    }
    if (Contribute != 0L) {
      output.WriteRawTag(48);
      output.WriteInt64(Contribute);
    }
    if (right_ != null) {
      output.WriteRawTag(66);
      output.WriteMessage(Right);
    }
    if (WartimeUseToolPermission != 0) {
      output.WriteRawTag(72);
      output.WriteEnum((int) WartimeUseToolPermission);
    }
    if (GuildLeaderId != 0L) {
      output.WriteRawTag(80);
      output.WriteInt64(GuildLeaderId);
    }
    if (GuildLeaderName.Length != 0) {
      output.WriteRawTag(90);
      output.WriteString(GuildLeaderName);
    }
    if (GuildLeaderJob != 0L) {
      output.WriteRawTag(96);
      output.WriteInt64(GuildLeaderJob);
    }
    if (Status != 0) {
      output.WriteRawTag(104);
      output.WriteEnum((int) Status);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must agree with InternalWriteTo. Every field number here is at most 15, so each tag is one
  /// byte; for example, PlayerID 300 costs 1 tag byte plus 2 varint bytes, which is 3.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (PlayerID != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerID);
    }
    if (GuildID != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildID);
    }
    if (GuildName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
    }
    if (Official != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Official);
    }
    if (icon_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Icon);
    }
    if (Contribute != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Contribute);
    }
    if (right_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Right);
    }
    if (WartimeUseToolPermission != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) WartimeUseToolPermission);
    }
    if (GuildLeaderId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildLeaderId);
    }
    if (GuildLeaderName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildLeaderName);
    }
    if (GuildLeaderJob != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildLeaderJob);
    }
    if (Status != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Copies each scalar and string only when it is non-default in other, so a merge never clears a
  /// value. Icon and Right are merged recursively into the existing instance, or into a new one if
  /// this side is null.
  /// </summary>
  public void MergeFrom(GuildPlayerDataSyn other) {
    if (other == null) {
      return;
    }
    if (other.PlayerID != 0L) {
      PlayerID = other.PlayerID;
    }
    if (other.GuildID != 0L) {
      GuildID = other.GuildID;
    }
    if (other.GuildName.Length != 0) {
      GuildName = other.GuildName;
    }
    if (other.Official != 0L) {
      Official = other.Official;
    }
    if (other.icon_ != null) {
      if (icon_ == null) {
        Icon = new global::Romsg.GuildHeadIcon();
      }
      Icon.MergeFrom(other.Icon);
    }
    if (other.Contribute != 0L) {
      Contribute = other.Contribute;
    }
    if (other.right_ != null) {
      if (right_ == null) {
        Right = new global::Romsg.GuildOfficalRight();
      }
      Right.MergeFrom(other.Right);
    }
    if (other.WartimeUseToolPermission != 0) {
      WartimeUseToolPermission = other.WartimeUseToolPermission;
    }
    if (other.GuildLeaderId != 0L) {
      GuildLeaderId = other.GuildLeaderId;
    }
    if (other.GuildLeaderName.Length != 0) {
      GuildLeaderName = other.GuildLeaderName;
    }
    if (other.GuildLeaderJob != 0L) {
      GuildLeaderJob = other.GuildLeaderJob;
    }
    if (other.Status != 0) {
      Status = other.Status;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0 at the end of input, and stops on an end-group tag (low
  /// three bits equal to 4). Each matched tag sets its field, so a repeated scalar tag keeps the
  /// last value while a repeated message tag merges into the existing instance. Unmatched tags,
  /// including field 7, go to _unknownFields.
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
        case 8: {
          PlayerID = input.ReadInt64();
          break;
        }
        case 16: {
          GuildID = input.ReadInt64();
          break;
        }
        case 26: {
          GuildName = input.ReadString();
          break;
        }
        case 32: {
          Official = input.ReadInt64();
          break;
        }
        case 42: {
          if (icon_ == null) {
            Icon = new global::Romsg.GuildHeadIcon();
          }
          input.ReadMessage(Icon);
          break;
        }
        case 48: {
          Contribute = input.ReadInt64();
          break;
        }
        case 66: {
          if (right_ == null) {
            Right = new global::Romsg.GuildOfficalRight();
          }
          input.ReadMessage(Right);
          break;
        }
        case 72: {
          WartimeUseToolPermission = (global::Romsg.WartimeToolType) input.ReadEnum();
          break;
        }
        case 80: {
          GuildLeaderId = input.ReadInt64();
          break;
        }
        case 90: {
          GuildLeaderName = input.ReadString();
          break;
        }
        case 96: {
          GuildLeaderJob = input.ReadInt64();
          break;
        }
        case 104: {
          Status = (global::Romsg.GuildStatus) input.ReadEnum();
          break;
        }
      }
    }
  }

}

#endregion

}
