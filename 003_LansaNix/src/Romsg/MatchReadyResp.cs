/*
 * Carries a result code, a match entry id, a player id and a ready flag, and reads and writes them
 * in the protobuf wire format while holding on to unrecognized fields. Writing flows from WriteTo
 * into InternalWriteTo, and reading flows from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom. CalculateSize has to count exactly the bytes InternalWriteTo produces. A
 * false IsReady, like a zero number, is left off the wire, so a reader cannot tell it from a
 * missing flag. Parsing fills the shared _unknownFields set, and writing, merging, copying, Equals
 * and GetHashCode all take it into account.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows an instance through ToString's JSON text.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MatchReadyResp : pb::IMessage<MatchReadyResp>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser serves every caller, and its factory supplies a new empty message per parse.
    /// </summary>
    private static readonly pb::MessageParser<MatchReadyResp> _parser = new pb::MessageParser<MatchReadyResp>(() => new MatchReadyResp());
    /// <summary>
    /// Stays null until a field with an unknown tag is read or merged in. Its contents are written
    /// after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private int result_;

    /// <summary>Field number for the "matchEntryId" field.</summary>
    public const int MatchEntryIdFieldNumber = 2;
    private int matchEntryId_;

    /// <summary>Field number for the "playerId" field.</summary>
    public const int PlayerIdFieldNumber = 3;
    private long playerId_;

    /// <summary>Field number for the "isReady" field.</summary>
    public const int IsReadyFieldNumber = 4;
    /// <summary>
    /// False is the default and is never written, so only true travels on the wire.
    /// </summary>
    private bool isReady_;

    /// <summary>Gets the parser.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<MatchReadyResp> Parser { get { return _parser; } }

    /// <summary>Gets the message descriptor.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Position 16 in the MGMatchReflection message list. Reflection and JSON output rely on this
      // pointing at this message.
      get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyResp() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyResp(MatchReadyResp other) : this() {
      result_ = other.result_;
      matchEntryId_ = other.matchEntryId_;
      playerId_ = other.playerId_;
      isReady_ = other.isReady_;
      // The copy receives its own clone of the unknown-field set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyResp Clone() {
      return new MatchReadyResp(this);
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
    public bool IsReady {
      get { return isReady_; }
      set {
        isReady_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as MatchReadyResp);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(MatchReadyResp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (MatchEntryId != other.MatchEntryId) return false;
      if (PlayerId != other.PlayerId) return false;
      if (IsReady != other.IsReady) return false;
      // Two null unknown-field sets count as equal here, and a single null does not.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // XORs each non-zero field's hash onto a seed of 1. With only IsReady = true set, the result
      // is 1 ^ 1 = 0, while a message with every field at its default hashes to 1.
      int hash = 1;
      if (Result != 0) hash ^= Result.GetHashCode();
      if (MatchEntryId != 0) hash ^= MatchEntryId.GetHashCode();
      if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
      if (IsReady != false) hash ^= IsReady.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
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
      // Tags are the field number shifted left three bits with varint wire type 0: 8, 16, 24 and
      // 32 for fields 1 to 4.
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
      // The flag goes out as tag 32 followed by a one-byte varint holding 1.
      if (IsReady != false) {
        output.WriteRawTag(32);
        output.WriteBool(IsReady);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Each non-zero number costs its tag byte plus its varint length. The flag costs a fixed 1 +
      // 1 = 2 bytes, so a message with only IsReady = true has size 2.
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
      if (IsReady != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(MatchReadyResp other) {
      if (other == null) {
        return;
      }
      // Zero values in other are treated as unset and never overwrite values held here.
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.MatchEntryId != 0) {
        MatchEntryId = other.MatchEntryId;
      }
      if (other.PlayerId != 0L) {
        PlayerId = other.PlayerId;
      }
      // A true flag in other sets IsReady, but a false one leaves it unchanged, so merging can
      // never turn the flag off.
      if (other.IsReady != false) {
        IsReady = other.IsReady;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads to the end of the input, changing only the fields that appear in it.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        // Cases must use the same tags InternalWriteTo writes. A repeated tag overwrites the
        // earlier value, and any unmatched tag is kept in _unknownFields.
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
            // ReadBool treats any non-zero varint as true.
            IsReady = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion
}
