/*
 * Wraps a single boolean, field 1, as a protobuf message that can be copied, compared, hashed,
 * rendered as JSON-style text, sized, written and parsed. Writing goes from WriteTo into
 * InternalWriteTo, and reading goes from MergeFrom(CodedInputStream) into InternalMergeFrom.
 * CalculateSize must count exactly the bytes InternalWriteTo emits. Unrecognised fields are kept
 * in _unknownFields and written back out, so a parse and write round trip keeps them. A false flag
 * counts as unset: it is never written, never hashed and never copied by a merge.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class PlayerConfirmImmuneDeadReq : pb::IMessage<PlayerConfirmImmuneDeadReq>
    , pb::IBufferMessage
{
  /// <summary>
  /// A single parser is shared by all callers, and its factory builds a new empty instance for each
  /// parse.
  /// </summary>
  private static readonly pb::MessageParser<PlayerConfirmImmuneDeadReq> _parser = new pb::MessageParser<PlayerConfirmImmuneDeadReq>(() => new PlayerConfirmImmuneDeadReq());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<PlayerConfirmImmuneDeadReq> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds this message's descriptor by its position in the MGSkillReflection file descriptor, so
    // the index must match where the message sits in that file's message list.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[49]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Stays null until an unrecognised field is read or merged in, which is why the hash, write and
  /// size paths test it before use.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerConfirmImmuneDeadReq() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerConfirmImmuneDeadReq(PlayerConfirmImmuneDeadReq other) : this() {
    isConfirm_ = other.isConfirm_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public PlayerConfirmImmuneDeadReq Clone() {
    return new PlayerConfirmImmuneDeadReq(this);
  }

  /// <summary>Field number for the "IsConfirm" field.</summary>
  public const int IsConfirmFieldNumber = 1;
  private bool isConfirm_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool IsConfirm {
    get { return isConfirm_; }
    set {
      isConfirm_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as PlayerConfirmImmuneDeadReq);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(PlayerConfirmImmuneDeadReq other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (IsConfirm != other.IsConfirm) return false;
    // Unknown fields count toward equality, so two messages with the same flag but different
    // unrecognised fields compare unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only a true flag is mixed in, so a message with the flag false and no unknown fields hashes
    // to the starting value 1.
    if (IsConfirm != false) hash ^= IsConfirm.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (IsConfirm != false) {
      // Tag 8 is field number 1 shifted left three bits, with varint wire type 0. A true flag
      // therefore goes out as the two bytes 8 and 1, and false writes nothing.
      output.WriteRawTag(8);
      output.WriteBool(IsConfirm);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (IsConfirm != false) {
      // One byte for tag 8 plus one byte for the bool gives 2 for a true flag and 0 for false,
      // which matches InternalWriteTo.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(PlayerConfirmImmuneDeadReq other) {
    if (other == null) {
      return;
    }
    // A false flag in other cannot clear a true one here, because false is also the unset value.
    if (other.IsConfirm != false) {
      IsConfirm = other.IsConfirm;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits of a tag are the wire type, and type 4 ends a group. Parsing stops there
    // and leaves the rest of the input to the caller.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag other than 8 is stored as an unknown field instead of being rejected. This
          // includes field 1 sent with another wire type, such as tag 10.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // If the field appears more than once, the last value read wins, since each occurrence
          // simply assigns.
          IsConfirm = input.ReadBool();
          break;
        }
      }
    }
  }
}

}

#endregion
