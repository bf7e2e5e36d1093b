/*
 * Holds a player id and a guild id, both 64-bit, and converts them to and from the protobuf binary
 * format. Input flows from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom. Output
 * flows from WriteTo into InternalWriteTo, whose bytes CalculateSize has to predict exactly. Zero
 * values are omitted from output and hashing, and unrecognised tags are preserved in
 * _unknownFields.
 */
using pb = global::Google.Protobuf;

namespace Romsg;

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class EscortQueryGuildByOwnerReq : global::Google.Protobuf.IMessage<global::Romsg.EscortQueryGuildByOwnerReq>, global::Google.Protobuf.IMessage, global::System.IEquatable<global::Romsg.EscortQueryGuildByOwnerReq>, global::Google.Protobuf.IDeepCloneable<global::Romsg.EscortQueryGuildByOwnerReq>, global::Google.Protobuf.IBufferMessage {
  /// <summary>
  /// Shared parser that starts from an empty instance, so ids missing from the input read back as
  /// 0.
  /// </summary>
  private static readonly pb::MessageParser<EscortQueryGuildByOwnerReq> _parser = new pb::MessageParser<EscortQueryGuildByOwnerReq>(() => new EscortQueryGuildByOwnerReq());
  /// <summary>
  /// Null until an unrecognised tag is read. Callers check for null or use UnknownFieldSet helpers
  /// that accept it.
  /// </summary>
  global::Google.Protobuf.UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.MessageParser<EscortQueryGuildByOwnerReq> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Looks up the descriptor by its position in the reflection descriptor's message list; the
    // index must track that list.
    get { return global::Romsg.MGTerritoryWarsReflection.Descriptor.MessageTypes[121]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortQueryGuildByOwnerReq() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortQueryGuildByOwnerReq(EscortQueryGuildByOwnerReq other) : this() {
    // Both ids are copied by value, and the unknown-field set is cloned so that the two instances
    // do not share it.
    playerId_ = other.playerId_;
    guildId_ = other.guildId_;
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public EscortQueryGuildByOwnerReq Clone() {
    return new EscortQueryGuildByOwnerReq(this);
  }

  /// <summary>Field number for the "PlayerId" field.</summary>
  public const int PlayerIdFieldNumber = 1;
  private long playerId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long PlayerId {
    get { return playerId_; }
    set {
      // A 0 here is stored but is never written out, so on the receiving side it is
      // indistinguishable from an absent id.
      playerId_ = value;
    }
  }

  /// <summary>Field number for the "GuildId" field.</summary>
  public const int GuildIdFieldNumber = 2;
  private long guildId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public long GuildId {
    get { return guildId_; }
    set {
      guildId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override bool Equals(object other) {
    return Equals(other as EscortQueryGuildByOwnerReq);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public bool Equals(EscortQueryGuildByOwnerReq other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (PlayerId != other.PlayerId) return false;
    if (GuildId != other.GuildId) return false;
    // Equality also requires matching unknown fields, not just the same two ids.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override int GetHashCode() {
    // Only non-zero ids are XORed into the seed of 1. A long hashes as its low 32 bits XOR its
    // high 32 bits, so PlayerId 5 alone gives 1 ^ 5 = 4.
    int hash = 1;
    if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
    if (GuildId != 0L) hash ^= GuildId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public override string ToString() {
    // Returns JSON text for diagnostics and the debugger display.
    return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tags 8 and 16 are field numbers 1 and 2 shifted left by 3 with the varint wire type. Zero
    // ids are skipped entirely.
    if (PlayerId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(PlayerId);
    }
    if (GuildId != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(GuildId);
    }
    if (_unknownFields != null) {
      // Preserved unknown fields follow the known ones in the output.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public int CalculateSize() {
    int size = 0;
    if (PlayerId != 0L) {
      // Each present id costs a one-byte tag plus its varint length. PlayerId 1 and GuildId 200
      // give (1 + 1) + (1 + 2) = 5 bytes, and a negative id takes a 10-byte varint.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerId);
    }
    if (GuildId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(EscortQueryGuildByOwnerReq other) {
    // A null source changes nothing.
    if (other == null) {
      return;
    }
    // A zero id in the source never overwrites, so merging cannot clear an id that is already set.
    if (other.PlayerId != 0L) {
      PlayerId = other.PlayerId;
    }
    if (other.GuildId != 0L) {
      GuildId = other.GuildId;
    }
    // Unknown fields from both messages are merged together.
    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // The loop stops when ReadTag returns 0 at the end of input.
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 8 or 16, such as a known field number with another wire type,
            // goes into _unknownFields instead of being lost.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If the same id appears twice in the input, the last occurrence wins.
            PlayerId = input.ReadInt64();
            break;
          }
          case 16: {
            GuildId = input.ReadInt64();
            break;
          }
      }
    }
  }
}
