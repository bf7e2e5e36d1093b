/*
 * A protobuf message holding two optional int64 values: time as field 10 and playerID as field 20.
 * Whether each is present is tracked by a bit in _hasBits0. Setters set the bit, Clear methods
 * unset it, and getters return 0 while the bit is clear. Writing and sizing emit only fields whose
 * bit is set, followed by any unknown fields kept from parsing. Parsing sends tags 80 and 160 to
 * the setters and stores every other tag as an unknown field, which is later written back out
 * unchanged.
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
public sealed partial class singleInviteDataIncrement : pb::IMessage<singleInviteDataIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// One shared parser for all callers; its factory gives each parse a fresh empty instance.
  /// </summary>
  private static readonly pb::MessageParser<singleInviteDataIncrement> _parser = new pb::MessageParser<singleInviteDataIncrement>(() => new singleInviteDataIncrement());
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Bit 1 marks time as present and bit 2 marks playerID; every presence check, copy and hash in
  /// this class reads these bits.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<singleInviteDataIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 6 selects this message from the message types declared in the MGGuildIncrement
    // reflection descriptor, so it must match the declaration order there.
    get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[6]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public singleInviteDataIncrement() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public singleInviteDataIncrement(singleInviteDataIncrement other) : this() {
    // Copying the presence bits along with the values makes a clone serialize exactly the same
    // fields as its source; the unknown fields are cloned rather than shared.
    _hasBits0 = other._hasBits0;
    time_ = other.time_;
    playerID_ = other.playerID_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public singleInviteDataIncrement Clone() {
    return new singleInviteDataIncrement(this);
  }

  /// <summary>Field number for the "time" field.</summary>
  public const int TimeFieldNumber = 10;
  private readonly static long TimeDefaultValue = 0L;

  private long time_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Time {
    // The bit is tested before time_ is read, so a value hidden by ClearTime is never returned and
    // 0 comes back instead.
    get { if ((_hasBits0 & 1) != 0) { return time_; } else { return TimeDefaultValue; } }
    set {
      _hasBits0 |= 1;
      time_ = value;
    }
  }
  /// <summary>Gets whether the "time" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTime {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "time" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTime() {
    // Only the presence bit is dropped; time_ keeps its old value, but the getter no longer
    // exposes it.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "playerID" field.</summary>
  public const int PlayerIDFieldNumber = 20;
  private readonly static long PlayerIDDefaultValue = 0L;

  private long playerID_;
  /// <summary>
  ///玩家ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PlayerID {
    get { if ((_hasBits0 & 2) != 0) { return playerID_; } else { return PlayerIDDefaultValue; } }
    set {
      _hasBits0 |= 2;
      playerID_ = value;
    }
  }
  /// <summary>Gets whether the "playerID" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPlayerID {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "playerID" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPlayerID() {
    _hasBits0 &= ~2;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast yields null for any other type, and the typed Equals returns false for null.
    return Equals(other as singleInviteDataIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(singleInviteDataIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparison goes through the getters, so an unset field and one explicitly set to 0 count as
    // equal.
    if (Time != other.Time) return false;
    if (PlayerID != other.PlayerID) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only present fields are mixed in, and a present 0 adds nothing because 0L hashes to 0, which
    // keeps equal messages hashing equally.
    if (HasTime) hash ^= Time.GetHashCode();
    if (HasPlayerID) hash ^= PlayerID.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage passes control to InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasTime) {
      // 80 is (10 << 3) | 0, meaning field 10 with varint wire type; it fits in one byte.
      output.WriteRawTag(80);
      output.WriteInt64(Time);
    }
    if (HasPlayerID) {
      // (20 << 3) | 0 is 160, which needs two varint bytes: 160 & 0x7F = 32 with the continuation
      // bit gives 160, and 160 >> 7 gives 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(PlayerID);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasTime) {
      // Adds one tag byte plus the varint length; a negative time always takes 10 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Time);
    }
    if (HasPlayerID) {
      // Adds two tag bytes here, matching the two bytes written for the playerID tag.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PlayerID);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(singleInviteDataIncrement other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this message, so an unset field in other never resets
    // a value here.
    if (other.HasTime) {
      Time = other.Time;
    }
    if (other.HasPlayerID) {
      PlayerID = other.PlayerID;
    }
    // Unknown fields from other are added to this message's set instead of replacing it.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage calls InternalMergeFrom, which sets fields onto this existing instance rather
    // than creating a new one.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 signals end of input and ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 ends a group; returning here lets the enclosing group's parser take over.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch (tag) {
        default:
          // Any other tag, including field 10 or 20 sent with a non-varint wire type, is kept and
          // written back after the known fields.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // When a field appears more than once, each read goes through the setter, so the last
          // value wins.
          Time = input.ReadInt64();
          break;
        }
        case 160: {
          PlayerID = input.ReadInt64();
          break;
        }
      }
    }
  }
}
#endregion
}
#endregion Designer generated code
