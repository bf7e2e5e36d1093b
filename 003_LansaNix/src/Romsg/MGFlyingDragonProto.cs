/*
 * Defines three protobuf message types that are read and written with Google.Protobuf: a request
 * holding one int32 field, a response wrapping an optional FlyingDragonProduceInfo, and that info
 * message. The info message holds a status enum, two int64 values and a oneof that selects either
 * a ProductInfo or a CeremonyInfo submessage. Each type parses bytes in InternalMergeFrom, which
 * dispatches on the wire tag and keeps unrecognized fields in _unknownFields. It writes in
 * InternalWriteTo, and CalculateSize has to match that byte for byte. InternalWriteTo,
 * CalculateSize, MergeFrom and GetHashCode skip zero, Idle and null values.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg;

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
public sealed partial class FlyingDragonQueryProduceReq : pb::IMessage<FlyingDragonQueryProduceReq>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared per type. Its factory lambda gives each parse a new, empty
  /// FlyingDragonQueryProduceReq, so parsing through Parser does not change an existing instance.
  /// To merge into an existing object, call MergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<FlyingDragonQueryProduceReq> _parser = new pb::MessageParser<FlyingDragonQueryProduceReq>(() => new FlyingDragonQueryProduceReq());
  /// <summary>
  /// Holds the fields whose tags InternalMergeFrom does not recognize. It stays null until the
  /// first such field arrives. The write, size and hash methods check for null before using it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pb::MessageParser<FlyingDragonQueryProduceReq> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 4 into the message list of MGFlyingDragonReflection.Descriptor; the two sibling types
    // use 5 and 6. Reflection-based code such as JsonFormatter in ToString reads field names from
    // this descriptor, so the index must point at the entry that matches this class.
    get { return global::Romsg.MGFlyingDragonReflection.Descriptor.MessageTypes[4]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface member, so code that holds only an IMessage reaches the same static
    // descriptor.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceReq() {
    // OnConstruction is a partial method. If no other part of this partial class implements it,
    // the language removes the call and every field keeps its default.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceReq(FlyingDragonQueryProduceReq other) : this() {
    // The parameterless constructor runs first, so OnConstruction also runs for copies.
    // PlaceHolder is a plain int, so copying the field copies the whole value. The unknown-field
    // set is cloned through UnknownFieldSet.Clone rather than assigned.
    placeHolder_ = other.placeHolder_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceReq Clone() {
    // Goes through the copy constructor, so Clone() and new FlyingDragonQueryProduceReq(x) give
    // the same result.
    return new FlyingDragonQueryProduceReq(this);
  }

  /// <summary>Field number for the "placeHolder" field.</summary>
  public const int PlaceHolderFieldNumber = 1;
  /// <summary>
  /// Backing field for wire field 1. Zero is both the default and the value for "absent": it is
  /// never written, and parsing bytes without field 1 leaves it at zero.
  /// </summary>
  private int placeHolder_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public int PlaceHolder {
    get { return placeHolder_; }
    set {
      placeHolder_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override bool Equals(object other) {
    // The as cast turns an argument of any other type into null, and the typed overload answers
    // null with false.
    return Equals(other as FlyingDragonQueryProduceReq);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public bool Equals(FlyingDragonQueryProduceReq other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Two requests with the same PlaceHolder still differ if one kept an unrecognized field that
    // the other lacks, because the unknown fields are compared last.
    if (PlaceHolder != other.PlaceHolder) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only the parts that are not default. Skipping zero keeps the hash
    // consistent with Equals. Example: PlaceHolder 5 with no unknown fields gives 1 ^ 5 = 4,
    // because int.GetHashCode returns the value itself.
    int hash = 1;
    if (PlaceHolder != 0) hash ^= PlaceHolder.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override string ToString() {
    // Returns JSON text from JsonFormatter.ToDiagnosticString. The DebuggerDisplay attribute on
    // the class shows the same string in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage calls back into InternalWriteTo, which holds the actual field layout.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tag 8 is field 1 with wire type 0 (varint), that is (1 << 3) | 0. A zero value is skipped,
    // so a request with all defaults writes no bytes unless it kept unknown fields.
    if (PlaceHolder != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(PlaceHolder);
    }
    // Unknown fields are appended after the known ones, so bytes this type did not understand go
    // out again when the message is re-sent.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public int CalculateSize() {
    // Must count exactly the bytes that InternalWriteTo emits. The 1 is the one-byte tag 8, and
    // ComputeInt32Size gives the varint length. Example: PlaceHolder 5 adds 1 + 1 = 2 bytes and
    // 300 adds 1 + 2 = 3. A negative value is sign-extended to 64 bits, so it adds 1 + 10 = 11.
    int size = 0;
    if (PlaceHolder != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PlaceHolder);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(FlyingDragonQueryProduceReq other) {
    // A null source is ignored, not rejected, so merging null leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only a non-zero source value overwrites. Merging a message whose PlaceHolder is 0 cannot
    // reset a value already set here. Unknown fields from both sides are combined.
    if (other.PlaceHolder != 0) {
      PlaceHolder = other.PlaceHolder;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom on this instance. The instance is not cleared first,
    // so reading into a non-empty message combines the two.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. Each tag is (field number <<
    // 3) | wire type.
    while ((tag = input.ReadTag()) != 0) {
    // Masking the low three bits gives the wire type, and 4 is the end-group marker.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Every tag other than 8 goes into _unknownFields. That includes field 1 sent with
          // another wire type, such as tag 10.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // A later occurrence of field 1 overwrites an earlier one, so when the tag repeats, the
          // last value wins.
          PlaceHolder = input.ReadInt32();
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
public sealed partial class FlyingDragonQueryProduceRes : pb::IMessage<FlyingDragonQueryProduceRes>
    , pb::IBufferMessage
{
  /// <summary>
  /// Same single-parser pattern as the request; each parse starts from an empty
  /// FlyingDragonQueryProduceRes.
  /// </summary>
  private static readonly pb::MessageParser<FlyingDragonQueryProduceRes> _parser = new pb::MessageParser<FlyingDragonQueryProduceRes>(() => new FlyingDragonQueryProduceRes());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pb::MessageParser<FlyingDragonQueryProduceRes> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 5, the entry after the request's 4.
    get { return global::Romsg.MGFlyingDragonReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceRes() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceRes(FlyingDragonQueryProduceRes other) : this() {
    // Info is cloned rather than shared, so changing the copy's Info does not touch the original.
    // A null Info stays null.
    info_ = other.info_ != null ? other.info_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonQueryProduceRes Clone() {
    return new FlyingDragonQueryProduceRes(this);
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 1;
  /// <summary>
  /// Null means field 1 is absent. There is no separate presence flag. An empty Info that is not
  /// null is still written, as a zero-length submessage.
  /// </summary>
  private global::Romsg.FlyingDragonProduceInfo info_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public global::Romsg.FlyingDragonProduceInfo Info {
    get { return info_; }
    set {
      // The setter stores the reference as given, so the caller and this response hold the same
      // FlyingDragonProduceInfo. Assigning null removes the field.
      info_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override bool Equals(object other) {
    return Equals(other as FlyingDragonQueryProduceRes);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public bool Equals(FlyingDragonQueryProduceRes other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals is true when both are null. Otherwise it calls FlyingDragonProduceInfo's own
    // Equals, which compares field by field.
    if (!object.Equals(Info, other.Info)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override int GetHashCode() {
    int hash = 1;
    // The null check is needed: calling GetHashCode on a missing Info would throw. An absent Info
    // adds nothing to the hash.
    if (info_ != null) hash ^= Info.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (info_ != null) {
      // Tag 10 is field 1 with wire type 2 (length-delimited), that is (1 << 3) | 2. WriteMessage
      // writes Info's length as a varint, then its bytes.
      output.WriteRawTag(10);
      output.WriteMessage(Info);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public int CalculateSize() {
    int size = 0;
    if (info_ != null) {
      // ComputeMessageSize counts both the length prefix and the body. Example: an Info whose own
      // CalculateSize is 5 takes 1 + 5 = 6 bytes, plus 1 for the tag, so 7 in all.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Info);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(FlyingDragonQueryProduceRes other) {
    if (other == null) {
      return;
    }
    if (other.info_ != null) {
      // Merging is deep. When both sides have Info, the source's fields are merged into the
      // existing instance. A new Info is created only when this side has none, and the source's
      // Info is never stored by reference.
      if (info_ == null) {
        Info = new global::Romsg.FlyingDragonProduceInfo();
      }
      Info.MergeFrom(other.Info);
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parsed bytes are merged into any Info already present rather than replacing it.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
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
          // When field 1 appears more than once, every occurrence is read into the same Info.
          // Later bytes then add to or overwrite fields from earlier ones.
          if (info_ == null) {
            Info = new global::Romsg.FlyingDragonProduceInfo();
          }
          input.ReadMessage(Info);
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
public sealed partial class FlyingDragonProduceInfo : pb::IMessage<FlyingDragonProduceInfo>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<FlyingDragonProduceInfo> _parser = new pb::MessageParser<FlyingDragonProduceInfo>(() => new FlyingDragonProduceInfo());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pb::MessageParser<FlyingDragonProduceInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 6, the last of this file's three entries.
    get { return global::Romsg.MGFlyingDragonReflection.Descriptor.MessageTypes[6]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonProduceInfo() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonProduceInfo(FlyingDragonProduceInfo other) : this() {
    // Scalar fields are copied directly. The oneof is copied through its public setters, which
    // also set produceProcessDataCase_, and the active submessage is cloned. With case None
    // neither branch runs, and the copy stays at None.
    status_ = other.status_;
    processUniqueId_ = other.processUniqueId_;
    ownerRoleId_ = other.ownerRoleId_;
    switch (other.ProduceProcessDataCase) {
      case ProduceProcessDataOneofCase.ProductInfo:
        ProductInfo = other.ProductInfo.Clone();
        break;
      case ProduceProcessDataOneofCase.CeremonyInfo:
        CeremonyInfo = other.CeremonyInfo.Clone();
        break;
    }

    // The unknown fields are cloned last; nothing above reads them.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public FlyingDragonProduceInfo Clone() {
    return new FlyingDragonProduceInfo(this);
  }

  /// <summary>Field number for the "status" field.</summary>
  public const int StatusFieldNumber = 1;
  /// <summary>
  /// Idle is the zero default. It is never written, so a sender cannot tell "Idle" apart from
  /// "status not sent".
  /// </summary>
  private global::Romsg.FlyingDragonProductStatus status_ = global::Romsg.FlyingDragonProductStatus.Idle;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public global::Romsg.FlyingDragonProductStatus Status {
    get { return status_; }
    set {
      status_ = value;
    }
  }

  /// <summary>Field number for the "product_info" field.</summary>
  public const int ProductInfoFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public global::Romsg.ProductInfo ProductInfo {
    // Reads the shared slot only when the case is ProductInfo and returns null otherwise, even if
    // the slot holds a CeremonyInfo. Setting a value replaces whatever the slot held, so it
    // discards a stored CeremonyInfo. Setting null moves the case to None.
    get { return produceProcessDataCase_ == ProduceProcessDataOneofCase.ProductInfo ? (global::Romsg.ProductInfo) produceProcessData_ : null; }
    set {
      produceProcessData_ = value;
      produceProcessDataCase_ = value == null ? ProduceProcessDataOneofCase.None : ProduceProcessDataOneofCase.ProductInfo;
    }
  }

  /// <summary>Field number for the "ceremony_info" field.</summary>
  public const int CeremonyInfoFieldNumber = 3;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public global::Romsg.CeremonyInfo CeremonyInfo {
    // Mirror of ProductInfo for field 3. Because both members share produceProcessData_, at most
    // one of the two getters returns a non-null value at a time.
    get { return produceProcessDataCase_ == ProduceProcessDataOneofCase.CeremonyInfo ? (global::Romsg.CeremonyInfo) produceProcessData_ : null; }
    set {
      produceProcessData_ = value;
      produceProcessDataCase_ = value == null ? ProduceProcessDataOneofCase.None : ProduceProcessDataOneofCase.CeremonyInfo;
    }
  }

  /// <summary>Field number for the "processUniqueId" field.</summary>
  public const int ProcessUniqueIdFieldNumber = 4;
  /// <summary>
  /// Field 4, int64. Zero counts as absent: it is skipped on write, in the hash and as a merge
  /// source.
  /// </summary>
  private long processUniqueId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public long ProcessUniqueId {
    get { return processUniqueId_; }
    set {
      processUniqueId_ = value;
    }
  }

  /// <summary>Field number for the "ownerRoleId" field.</summary>
  public const int OwnerRoleIdFieldNumber = 5;
  /// <summary>
  /// Field 5, with the same zero rules as ProcessUniqueId.
  /// </summary>
  private long ownerRoleId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public long OwnerRoleId {
    get { return ownerRoleId_; }
    set {
      ownerRoleId_ = value;
    }
  }

  /// <summary>
  /// Single storage slot for the oneof. Its type is object because it holds either a ProductInfo or
  /// a CeremonyInfo, and produceProcessDataCase_ records which one.
  /// </summary>
  private object produceProcessData_;
  /// <summary>Enum of possible cases for the "ProduceProcessData" oneof.</summary>
  public enum ProduceProcessDataOneofCase {
    /// <summary>
    /// The case values equal the members' field numbers (2 and 3), and None is 0. Casting the case
    /// to int therefore gives the field number of the member that is set.
    /// </summary>
    None = 0,
    ProductInfo = 2,
    CeremonyInfo = 3,
  }
  /// <summary>
  /// Must stay in step with produceProcessData_: None goes with a null slot, and ProductInfo or
  /// CeremonyInfo with an object of that type. Only the two setters and ClearProduceProcessData
  /// assign it, and each updates both fields together.
  /// </summary>
  private ProduceProcessDataOneofCase produceProcessDataCase_ = ProduceProcessDataOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public ProduceProcessDataOneofCase ProduceProcessDataCase {
    get { return produceProcessDataCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void ClearProduceProcessData() {
    // Resets the case and the slot together, so both getters return null and no oneof member is
    // written.
    produceProcessDataCase_ = ProduceProcessDataOneofCase.None;
    produceProcessData_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override bool Equals(object other) {
    return Equals(other as FlyingDragonProduceInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public bool Equals(FlyingDragonProduceInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Status, the two longs and the case are compared by value, and the submessages through their
    // own Equals. ProductInfo and CeremonyInfo return null unless active, so comparing both
    // getters covers the oneof.
    if (Status != other.Status) return false;
    if (!object.Equals(ProductInfo, other.ProductInfo)) return false;
    if (!object.Equals(CeremonyInfo, other.CeremonyInfo)) return false;
    if (ProcessUniqueId != other.ProcessUniqueId) return false;
    if (OwnerRoleId != other.OwnerRoleId) return false;
    if (ProduceProcessDataCase != other.ProduceProcessDataCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override int GetHashCode() {
    // XORs each part that is not default into a value that starts at 1. The case goes in as its
    // integer 0, 2 or 3, so None changes nothing. Example: with only ProcessUniqueId 6 set,
    // long.GetHashCode gives 6 and the result is 1 ^ 6 = 7.
    int hash = 1;
    if (Status != global::Romsg.FlyingDragonProductStatus.Idle) hash ^= Status.GetHashCode();
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.ProductInfo) hash ^= ProductInfo.GetHashCode();
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.CeremonyInfo) hash ^= CeremonyInfo.GetHashCode();
    if (ProcessUniqueId != 0L) hash ^= ProcessUniqueId.GetHashCode();
    if (OwnerRoleId != 0L) hash ^= OwnerRoleId.GetHashCode();
    hash ^= (int) produceProcessDataCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // The fields are written in field-number order, 1 to 5. Zero and Idle values are not
    // written.
    if (Status != global::Romsg.FlyingDragonProductStatus.Idle) {
      // Tag 8 is field 1 as a varint. The enum is written as its int value, whether or not that
      // value names a defined FlyingDragonProductStatus member.
      output.WriteRawTag(8);
      output.WriteEnum((int) Status);
    }
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.ProductInfo) {
      // Tags 18 and 26 are fields 2 and 3 as length-delimited submessages, (2 << 3) | 2 and (3 <<
      // 3) | 2. The case checks mean that at most one of them is written.
      output.WriteRawTag(18);
      output.WriteMessage(ProductInfo);
    }
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.CeremonyInfo) {
      output.WriteRawTag(26);
      output.WriteMessage(CeremonyInfo);
    }
    if (ProcessUniqueId != 0L) {
      // Tags 32 and 40 are fields 4 and 5 as varints, (4 << 3) | 0 and (5 << 3) | 0. A negative
      // long takes 10 bytes as a varint.
      output.WriteRawTag(32);
      output.WriteInt64(ProcessUniqueId);
    }
    if (OwnerRoleId != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(OwnerRoleId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public int CalculateSize() {
    // Adds the same parts as InternalWriteTo; every known tag here fits in one byte, hence each 1.
    // Example: a Status whose numeric value is 2, no submessage, ProcessUniqueId 1000 and
    // OwnerRoleId 0 give (1 + 1) + (1 + 2) = 5 bytes.
    int size = 0;
    if (Status != global::Romsg.FlyingDragonProductStatus.Idle) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
    }
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.ProductInfo) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProductInfo);
    }
    if (produceProcessDataCase_ == ProduceProcessDataOneofCase.CeremonyInfo) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(CeremonyInfo);
    }
    if (ProcessUniqueId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProcessUniqueId);
    }
    if (OwnerRoleId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(OwnerRoleId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(FlyingDragonProduceInfo other) {
    // A null source is ignored and changes nothing.
    if (other == null) {
      return;
    }
    // Non-default source scalars overwrite this instance's values. Zero and Idle in the source
    // never clear values that are already set.
    if (other.Status != global::Romsg.FlyingDragonProductStatus.Idle) {
      Status = other.Status;
    }
    if (other.ProcessUniqueId != 0L) {
      ProcessUniqueId = other.ProcessUniqueId;
    }
    if (other.OwnerRoleId != 0L) {
      OwnerRoleId = other.OwnerRoleId;
    }
    // A submessage of the same kind already present here is merged into field by field. If this
    // message holds the other kind, its getter returns null, so a new instance is created and
    // assigned, which replaces the other member. A source with case None leaves the oneof
    // unchanged.
    switch (other.ProduceProcessDataCase) {
      case ProduceProcessDataOneofCase.ProductInfo:
        if (ProductInfo == null) {
          ProductInfo = new global::Romsg.ProductInfo();
        }
        ProductInfo.MergeFrom(other.ProductInfo);
        break;
      case ProduceProcessDataOneofCase.CeremonyInfo:
        if (CeremonyInfo == null) {
          CeremonyInfo = new global::Romsg.CeremonyInfo();
        }
        CeremonyInfo.MergeFrom(other.CeremonyInfo);
        break;
    }

    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parses into this instance without clearing it first. Scalars present in the bytes overwrite
    // the current values, and fields absent from the bytes keep theirs.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc generated code.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protoc generated code.")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Reads tags until ReadTag returns 0 at the end of the input. Tags this switch does not list
    // fall through to the default branch and are kept in _unknownFields.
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
          // ReadEnum returns the raw int, and the cast keeps it even when no
          // FlyingDragonProductStatus member has that value. Such numbers are written back
          // unchanged by InternalWriteTo.
          Status = (global::Romsg.FlyingDragonProductStatus) input.ReadEnum();
          break;
        }
        case 18: {
          // A new builder is filled first. It is seeded with the current ProductInfo only when
          // that member is already active, then read into and assigned through the setter.
          // Repeated field 2 entries therefore merge into one ProductInfo, and a field 3 read
          // earlier is replaced, so the last oneof member in the bytes wins.
          global::Romsg.ProductInfo subBuilder = new global::Romsg.ProductInfo();
          if (produceProcessDataCase_ == ProduceProcessDataOneofCase.ProductInfo) {
            subBuilder.MergeFrom(ProductInfo);
          }
          input.ReadMessage(subBuilder);
          ProductInfo = subBuilder;
          break;
        }
        case 26: {
          // Same pattern for field 3: bytes merge into an active CeremonyInfo, and otherwise they
          // replace a ProductInfo read earlier.
          global::Romsg.CeremonyInfo subBuilder = new global::Romsg.CeremonyInfo();
          if (produceProcessDataCase_ == ProduceProcessDataOneofCase.CeremonyInfo) {
            subBuilder.MergeFrom(CeremonyInfo);
          }
          input.ReadMessage(subBuilder);
          CeremonyInfo = subBuilder;
          break;
        }
        case 32: {
          // Fields 4 and 5 are plain overwrites, so the last occurrence in the input wins.
          ProcessUniqueId = input.ReadInt64();
          break;
        }
        case 40: {
          OwnerRoleId = input.ReadInt64();
          break;
        }
      }
    }
  }
}

#endregion


#endregion Designer generated code
