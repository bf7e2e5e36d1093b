/*
 * Carries a result code plus the same match entry id and two player ids as MatchReadyReminderReq,
 * and reads and writes them in the protobuf wire format while holding on to unrecognized fields.
 * Because result takes number 1, every other field number sits one higher than in the request.
 * Bytes of one type parsed as the other would therefore put values into the wrong fields. The
 * write, size and parse paths must stay in step: InternalWriteTo emits tags 8, 16, 24 and 32,
 * CalculateSize counts those same bytes, and InternalMergeFrom switches on the same tags.
 * Zero-valued fields are omitted when writing and ignored when merging.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger displays an instance as the JSON text from ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MatchReadyReminderResp : pb::IMessage<MatchReadyReminderResp>
      , pb::IBufferMessage
  {
    /// <summary>
    /// A single shared parser whose factory returns a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<MatchReadyReminderResp> _parser = new pb::MessageParser<MatchReadyReminderResp>(() => new MatchReadyReminderResp());
    /// <summary>
    /// Null until a field with an unrecognized tag is parsed or merged in. Its contents are written
    /// back out after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Zero is both the default and the value that is left off the wire, so a result of zero reads
    /// the same as no result at all.
    /// </summary>
    private int result_;

    /// <summary>Field number for the "matchEntryId" field.</summary>
    public const int MatchEntryIdFieldNumber = 2;
    private int matchEntryId_;

    /// <summary>Field number for the "playerId" field.</summary>
    public const int PlayerIdFieldNumber = 3;
    private long playerId_;

    /// <summary>Field number for the "remindedPlayerId" field.</summary>
    public const int RemindedPlayerIdFieldNumber = 4;
    private long remindedPlayerId_;

    /// <summary>Gets the parser.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<MatchReadyReminderResp> Parser { get { return _parser; } }

    /// <summary>Gets the message descriptor.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Position 18 in the MGMatchReflection message list. Reflection and JSON formatting go
      // through this descriptor, so the index must point at this message.
      get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderResp() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderResp(MatchReadyReminderResp other) : this() {
      result_ = other.result_;
      matchEntryId_ = other.matchEntryId_;
      playerId_ = other.playerId_;
      remindedPlayerId_ = other.remindedPlayerId_;
      // Cloning the unknown-field set keeps the copy from sharing it with the original.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderResp Clone() {
      return new MatchReadyReminderResp(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int MatchEntryId {
      get { return matchEntryId_; }
      set {
        matchEntryId_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long PlayerId {
      get { return playerId_; }
      set {
        playerId_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public long RemindedPlayerId {
      get { return remindedPlayerId_; }
      set {
        remindedPlayerId_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as MatchReadyReminderResp);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(MatchReadyReminderResp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order, and the first mismatch returns false. The
      // unknown-field sets must also match, with two nulls counting as equal.
      if (Result != other.Result) return false;
      if (MatchEntryId != other.MatchEntryId) return false;
      if (PlayerId != other.PlayerId) return false;
      if (RemindedPlayerId != other.RemindedPlayerId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Seeded with 1 and XORed with each non-zero field's hash. XOR ignores order, so Result = 2
      // with MatchEntryId = 3 hashes the same as Result = 3 with MatchEntryId = 2 (1 ^ 2 ^ 3 = 0).
      // Equals still tells those two apart.
      int hash = 1;
      if (Result != 0) hash ^= Result.GetHashCode();
      if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
      if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
      if (RemindedPlayerId != 0L) hash ^= RemindedPlayerId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // JSON text meant for logs and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number times 8 with the varint wire type, so Result (field 1) is 8
      // and RemindedPlayerId (field 4) is 32. A zero field produces no bytes, so a message with
      // all zeros and no unknown fields writes nothing.
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Result);
      }
      if (MatchEntryId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(MatchEntryId);
      }
      if (PlayerId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(PlayerId);
      }
      if (RemindedPlayerId != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(RemindedPlayerId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Mirrors InternalWriteTo byte for byte. PlayerId = 1000 needs a 1-byte tag plus a 2-byte
      // varint, which is 3 bytes. A negative long takes a 10-byte varint, 11 bytes in total.
      int size = 0;
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (MatchEntryId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MatchEntryId);
      }
      if (PlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerId);
      }
      if (RemindedPlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RemindedPlayerId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(MatchReadyReminderResp other) {
      if (other == null) {
        return;
      }
      // A zero in other counts as unset, so it never overwrites a value already held here.
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.MatchEntryId != 0) {
        MatchEntryId = other.MatchEntryId;
      }
      if (other.PlayerId != 0L) {
        PlayerId = other.PlayerId;
      }
      if (other.RemindedPlayerId != 0L) {
        RemindedPlayerId = other.RemindedPlayerId;
      }
      // Combines the unknown fields of both messages into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses until the input ends and overwrites only the fields present in it.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 marks the end of input and stops the loop.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        // Each case must match the tag InternalWriteTo uses for the same field. An unmatched tag,
        // including a listed field number with a different wire type, is stored in _unknownFields
        // rather than dropped.
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Result = input.ReadInt32();
            break;
          }
          case 16: {
            MatchEntryId = input.ReadInt32();
            break;
          }
          case 24: {
            PlayerId = input.ReadInt64();
            break;
          }
          case 32: {
            RemindedPlayerId = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

}
#endregion
