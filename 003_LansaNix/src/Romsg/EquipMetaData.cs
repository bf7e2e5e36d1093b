/*
 * Holds one equipment leaderboard record and converts it to and from the protobuf wire format. The
 * record has three fields: a 64-bit user id, a name string and an opaque byte payload. Parsing
 * goes through the shared Parser, which creates an empty instance and feeds the bytes into
 * InternalMergeFrom. Writing goes through WriteTo into InternalWriteTo, and CalculateSize must
 * count exactly the bytes InternalWriteTo emits. Fields at their default (0 or empty) are not
 * written, and unrecognised fields are kept in _unknownFields so they survive a read-then-write
 * round trip.
 */
namespace Romsg;

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#region Messages
/// <summary>
/// 装备排行榜数据
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class EquipMetaData : pb::IMessage<EquipMetaData>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers; its factory gives each parse a fresh, empty instance to
  /// merge into.
  /// </summary>
  private static readonly pb::MessageParser<EquipMetaData> _parser = new pb::MessageParser<EquipMetaData>(() => new EquipMetaData());
  /// <summary>
  /// Stays null until an unrecognised field is read or merged in, so every method that uses it
  /// checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public static pb::MessageParser<EquipMetaData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 5 is this message's position in the descriptor's message list, so it must follow the
    // order of the messages there.
    get { return global::Romsg.MGLeaderBoardClientReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public EquipMetaData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public EquipMetaData(EquipMetaData other) : this() {
    // Only references are copied here, but strings and ByteString are immutable, so later changes
    // to the original cannot show up in the copy.
    userId_ = other.userId_;
    craftName_ = other.craftName_;
    itemBaseInfo_ = other.itemBaseInfo_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public EquipMetaData Clone() {
    return new EquipMetaData(this);
  }

  /// <summary>Field number for the "userId" field.</summary>
  public const int UserIdFieldNumber = 1;
  private long userId_;
  /// <summary>
  /// int64
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public long UserId {
    get { return userId_; }
    set {
      userId_ = value;
    }
  }

  /// <summary>Field number for the "craftName" field.</summary>
  public const int CraftNameFieldNumber = 2;
  private string craftName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public string CraftName {
    get { return craftName_; }
    set {
      // Null is rejected; the empty string is the value that counts as unset and is left off the
      // wire.
      craftName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "itemBaseInfo" field.</summary>
  public const int ItemBaseInfoFieldNumber = 3;
  private pb::ByteString itemBaseInfo_ = pb::ByteString.Empty;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public pb::ByteString ItemBaseInfo {
    get { return itemBaseInfo_; }
    set {
      itemBaseInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public override bool Equals(object other) {
    return Equals(other as EquipMetaData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public bool Equals(EquipMetaData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (UserId != other.UserId) return false;
    if (CraftName != other.CraftName) return false;
    if (ItemBaseInfo != other.ItemBaseInfo) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public override int GetHashCode() {
    int hash = 1;
    // Default fields are skipped, so an instance with all defaults and no unknown fields hashes to
    // exactly 1.
    if (UserId != 0L) hash ^= UserId.GetHashCode();
    if (CraftName.Length != 0) hash ^= CraftName.GetHashCode();
    if (ItemBaseInfo.Length != 0) hash ^= ItemBaseInfo.GetHashCode();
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
    // Each tag is the field number shifted left three bits plus the wire type: 8 is field 1 as a
    // varint, and 18 and 26 are fields 2 and 3 length-delimited. Skipping defaults here still
    // round-trips, because a missing field reads back as the same default.
    if (UserId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(UserId);
    }
    if (CraftName.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(CraftName);
    }
    if (ItemBaseInfo.Length != 0) {
      output.WriteRawTag(26);
      output.WriteBytes(ItemBaseInfo);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public int CalculateSize() {
    int size = 0;
    if (UserId != 0L) {
      // For example, UserId 300 needs a 2-byte varint plus the 1-byte tag, giving 3. A negative id
      // always takes a 10-byte varint, giving 11.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(UserId);
    }
    if (CraftName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CraftName);
    }
    if (ItemBaseInfo.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeBytesSize(ItemBaseInfo);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "34.2")]
  public void MergeFrom(EquipMetaData other) {
    if (other == null) {
      return;
    }
    // Only non-default values overwrite: merging a source with UserId 0 into a target with UserId
    // 5 leaves 5. A merge therefore cannot reset a field to its default.
    if (other.UserId != 0L) {
      UserId = other.UserId;
    }
    if (other.CraftName.Length != 0) {
      CraftName = other.CraftName;
    }
    if (other.ItemBaseInfo.Length != 0) {
      ItemBaseInfo = other.ItemBaseInfo;
    }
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
    // ReadTag returns 0 at the end of the input or the enclosing length-limited message, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Low three bits equal to 4 mark the end-group wire type.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // If a field appears more than once in the input, the later value overwrites the earlier
        // one.
        case 8: {
          UserId = input.ReadInt64();
          break;
        }
        case 18: {
          CraftName = input.ReadString();
          break;
        }
        case 26: {
          ItemBaseInfo = input.ReadBytes();
          break;
        }
      }
    }
  }
}

#endregion
