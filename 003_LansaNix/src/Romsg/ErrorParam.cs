/*
 * Holds one parameter of an error as a protobuf message: an ErrorParamType value and an ordered
 * list of strings. WriteTo and MergeFrom(CodedInputStream) hand off to InternalWriteTo and
 * InternalMergeFrom. These write and read field 1 as a varint enum and field 2 as length-delimited
 * strings. Fields the parser does not recognise are kept in _unknownFields and written back out,
 * so a round trip preserves them. Clone, Equals, GetHashCode, CalculateSize and MergeFrom all work
 * on the same three pieces of state, so a new field must be handled in each of them.
 */
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS8981 // The type name only contains lower-cased ascii characters
#pragma warning disable IDE0002 // Name can be simplified
namespace Romsg;
#pragma warning disable IDE1006 // Naming rule violation
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ErrorParam : pb::IMessage<ErrorParam>
    , pb::IDeepCloneable<ErrorParam>
    , pb::IBufferMessage {
  /// <summary>
  /// One shared parser for the type; its factory creates an empty instance that parsing then fills
  /// through InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<ErrorParam> _parser = new pb::MessageParser<ErrorParam>(() => new ErrorParam());
  /// <summary>
  /// Stays null until an unrecognised field is read or merged in; the hash, write and size paths
  /// skip it while it is null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>Field number for the "paramType" field.</summary>
  public const int ParamTypeFieldNumber = 1;
  /// <summary>
  /// Holds the raw enum number; a value read off the wire is cast without a range check, so it can
  /// be a number with no named member.
  /// </summary>
  private global::Romsg.ErrorParamType paramType_;

  /// <summary>Field number for the "paramValue" field.</summary>
  public const int ParamValueFieldNumber = 2;

  /// <summary>
  /// Tag 18 is field 2 with wire type 2 (length-delimited), so each string is written as its own
  /// tag, length and UTF-8 bytes. For example, "ab" costs 1 + 1 + 2 = 4 bytes.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_paramValue_codec
      = pb::FieldCodec.ForString(18);
  /// <summary>
  /// Readonly and exposed only through a getter, so callers edit the list in place; the copy
  /// constructor is the one place that assigns it.
  /// </summary>
  private readonly pbc::RepeatedField<string> paramValue_ = new pbc::RepeatedField<string>();

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  public static pb::MessageParser<ErrorParam> Parser { [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] get { return _parser; } }

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  public static pbr::MessageDescriptor Descriptor {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    get { return global::Romsg.APIErrorReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ErrorParam() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ErrorParam(ErrorParam other) : this() {
    paramType_ = other.paramType_;
    // Clones the list and the unknown fields so the copy shares no mutable collection with the
    // source; the strings themselves are immutable.
    paramValue_ = other.paramValue_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ErrorParam Clone() {
    return new ErrorParam(this);
  }

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.ErrorParamType ParamType {
    get { return paramType_; }
    set {
      paramType_ = value;
    }
  }

  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "generated code")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<string> ParamValue {
    get { return paramValue_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // An argument that is not an ErrorParam becomes null through the as cast and so compares
    // unequal.
    return Equals(other as ErrorParam);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(ErrorParam other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ParamType != other.ParamType) return false;
    // Compares the lists element by element in order, so ["a","b"] and ["b","a"] are unequal and
    // duplicates count.
    if(!paramValue_.Equals(other.paramValue_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // The default ErrorParamUnknown is left out of the hash, just as it is left off the wire, so a default
    // instance hashes to 1 when it has no unknown fields.
    if (ParamType != global::Romsg.ErrorParamType.ErrorParamUnknown) hash ^= ParamType.GetHashCode();
    // The list hash is always mixed in, even for an empty list, so equal lists give equal hashes,
    // matching Equals.
    hash ^= paramValue_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for debugging; the DebuggerDisplay attribute on the class
    // shows this same text.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Proto3 omits a field holding its default value, so ErrorParamUnknown is never written. Tag 8 is
    // field 1 with wire type 0 (varint).
    if (ParamType != global::Romsg.ErrorParamType.ErrorParamUnknown) {
      output.WriteRawTag(8);
      output.WriteEnum((int) ParamType);
    }
    // Writes nothing for an empty list; otherwise it writes one tag-18 record per string, in list
    // order.
    paramValue_.WriteTo(ref output, _repeated_paramValue_codec);
    if (_unknownFields != null) {
      // Re-emits fields that were read but not recognised, after the known ones.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (ParamType != global::Romsg.ErrorParamType.ErrorParamUnknown) {
      // Adds one byte for tag 8 plus the varint length of the enum: value 3 gives 1 + 1 = 2. A
      // negative value is sign-extended to 64 bits and takes 10 varint bytes, so 11 in all.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ParamType);
    }
    // Must agree byte for byte with InternalWriteTo, since callers use this size for buffers and
    // length prefixes.
    size += paramValue_.CalculateSize(_repeated_paramValue_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(ErrorParam other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only a non-default type overwrites, so merging in an instance holding ErrorParamUnknown
    // keeps the current type.
    if (other.ParamType != global::Romsg.ErrorParamType.ErrorParamUnknown) {
      ParamType = other.ParamType;
    }
    // Appends rather than replaces: ["a"] merged with ["b"] gives ["a","b"], and duplicates are
    // kept.
    paramValue_.Add(other.paramValue_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parses through the buffer-based reader, which calls InternalMergeFrom; values already set
    // are merged into, not cleared first.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 once the input or the current length limit is exhausted, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, and this includes field 1 or 2
            // arriving with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once, the last value read wins.
            ParamType = (global::Romsg.ErrorParamType) input.ReadEnum();
            break;
          }
          case 18: {
            // Each tag-18 record adds one string, so repeated records build the list in wire
            // order.
            paramValue_.AddEntriesFrom(ref input, _repeated_paramValue_codec);
            break;
          }
      }
    }
  }
}
#pragma warning restore IDE0002 // Name can be simplified
#pragma warning restore CS8981 // The type name only contains lower-cased ascii characters
#pragma warning restore IDE1006 // Naming rule violation
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
#pragma warning restore CS0612 // Type or member is obsolete
