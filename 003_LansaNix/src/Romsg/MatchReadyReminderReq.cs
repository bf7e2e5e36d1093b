/*
 * Carries a match entry id (int) and two player ids (long), and converts them to and from the
 * protobuf wire format while keeping any fields it does not recognize. Parsing goes from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Writing goes from WriteTo into
 * InternalWriteTo, and CalculateSize has to count exactly the bytes InternalWriteTo produces.
 * Fields left at zero are never written, so on the receiving side a zero value and a missing field
 * look the same. The _unknownFields set is carried along by parsing, writing, merging, copying,
 * equality and hashing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows each instance as the JSON text returned by ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MatchReadyReminderReq : pb::IMessage<MatchReadyReminderReq>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers. Its factory makes a new empty message for every parse,
    /// and that message is then filled from the input.
    /// </summary>
    private static readonly pb::MessageParser<MatchReadyReminderReq> _parser = new pb::MessageParser<MatchReadyReminderReq>(() => new MatchReadyReminderReq());
    /// <summary>
    /// Keeps fields whose tags this type does not know, so they survive a read and a rewrite. It is
    /// null until such a field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "matchEntryId" field.</summary>
    public const int MatchEntryIdFieldNumber = 1;
    private int matchEntryId_;

    /// <summary>Field number for the "playerId" field.</summary>
    public const int PlayerIdFieldNumber = 2;
    private long playerId_;

    /// <summary>Field number for the "remindedPlayerId" field.</summary>
    public const int RemindedPlayerIdFieldNumber = 3;
    private long remindedPlayerId_;

    /// <summary>Gets the parser.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<MatchReadyReminderReq> Parser { get { return _parser; } }

    /// <summary>Gets the message descriptor.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the MGMatchReflection message list, so
      // the index has to match where this message sits in that list.
      get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderReq() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderReq(MatchReadyReminderReq other) : this() {
      matchEntryId_ = other.matchEntryId_;
      playerId_ = other.playerId_;
      remindedPlayerId_ = other.remindedPlayerId_;
      // The copy gets its own unknown-field set rather than sharing the original's.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public MatchReadyReminderReq Clone() {
      return new MatchReadyReminderReq(this);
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
      return Equals(other as MatchReadyReminderReq);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(MatchReadyReminderReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MatchEntryId != other.MatchEntryId) return false;
      if (PlayerId != other.PlayerId) return false;
      if (RemindedPlayerId != other.RemindedPlayerId) return false;
      // The static object.Equals treats two null sets as equal and a single null as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // XORs the hash of each non-zero field onto a seed of 1, so zero fields add nothing, just as
      // they add nothing on the wire. With only PlayerId = 5 set, the result is 1 ^ 5 = 4.
      int hash = 1;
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
      // Each tag byte is the field number shifted left three bits, combined with wire type 0 for
      // varint: field 1 gives 8, field 2 gives 16 and field 3 gives 24. Zero values are not
      // written at all.
      if (MatchEntryId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(MatchEntryId);
      }
      if (PlayerId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(PlayerId);
      }
      if (RemindedPlayerId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(RemindedPlayerId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Has to match what InternalWriteTo emits: one tag byte plus the varint length for each
      // non-zero field. MatchEntryId = 300 needs 1 + 2 = 3 bytes. A negative int32 is
      // sign-extended to 10 varint bytes, so -1 needs 11.
      int size = 0;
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
    public void MergeFrom(MatchReadyReminderReq other) {
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never reset a field to zero.
      if (other.MatchEntryId != 0) {
        MatchEntryId = other.MatchEntryId;
      }
      if (other.PlayerId != 0L) {
        PlayerId = other.PlayerId;
      }
      if (other.RemindedPlayerId != 0L) {
        RemindedPlayerId = other.RemindedPlayerId;
      }
      // Unknown fields from other are added to this message's set, which is created if it is still
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Values already set are kept unless the input carries the same field, so clear the message
      // or create a new one before reusing it for a fresh read.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        // Case labels are the tags written above. A repeated tag overwrites the earlier value. Any
        // other tag, including a known field number sent with a different wire type, goes into the
        // unknown-field set.
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            MatchEntryId = input.ReadInt32();
            break;
          }
          case 16: {
            PlayerId = input.ReadInt64();
            break;
          }
          case 24: {
            RemindedPlayerId = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

}
#endregion
