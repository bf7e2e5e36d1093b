/*
 * Holds one protobuf message with a string name, an int property id, two long values and at most
 * one of a long, a double or a string, and converts it to and from the protobuf wire format.
 * Presence of the three numeric scalars is kept as bits of one shared int, the name's presence as
 * a non-null backing string, and the choice as a case enum beside one object slot. Parsing routes
 * each tag to a property setter, which sets the presence bit or case as it goes. Writing and size
 * calculation check the same presence tests, so only set fields reach the output, and tags this
 * type does not know are kept in an unknown-field set that clone, merge, equality and writing all
 * carry along.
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
public sealed class PropertyIncrement : pb::IMessage<PropertyIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// One shared parser whose factory makes an empty instance for each parse, which the stream then
  /// fills through InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<PropertyIncrement> _parser = new pb::MessageParser<PropertyIncrement>(() => new PropertyIncrement());
  /// <summary>
  /// Stays null until a parse or merge meets a tag outside the switch in InternalMergeFrom; every
  /// use below checks for or tolerates null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence flags: bit 1 is PropertyId, bit 2 is Data, bit 4 is BaseData; the name and the oneof
  /// track presence without it.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<PropertyIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 picks the second message type declared in the shared reflection descriptor, so it
    // must move if message order in that descriptor changes.
    get { return global::Romsg.MGCommonIncrementReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PropertyIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PropertyIncrement(PropertyIncrement other) : this() {
    // Copying the bits keeps presence exactly, so a field unset in the source still reports Has
    // false here even though its backing value is copied too.
    _hasBits0 = other._hasBits0;
    name_ = other.name_;
    propertyId_ = other.propertyId_;
    data_ = other.data_;
    baseData_ = other.baseData_;
    // Only the active oneof member is copied, through its setter, so the case enum ends up
    // matching the source; with case None nothing is set and the slot stays empty.
    switch (other.ValCase) {
      case ValOneofCase.Vi64:
        Vi64 = other.Vi64;
        break;
      case ValOneofCase.Vd64:
        Vd64 = other.Vd64;
        break;
      case ValOneofCase.Vstr:
        Vstr = other.Vstr;
        break;
    }

    // Unknown fields are cloned rather than shared, so merging into the copy later does not touch
    // the source's set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PropertyIncrement Clone() {
    return new PropertyIncrement(this);
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 10;
  /// <summary>
  /// The name getter falls back to this when the backing field is null, so an unset name reads as
  /// empty while HasName stays false.
  /// </summary>
  private readonly static string NameDefaultValue = "";

  private string name_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Name {
    get { return name_ ?? NameDefaultValue; }
    set {
      // A null name is refused here; ClearName is the only way back to the unset state.
      name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "name" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasName {
    get { return name_ != null; }
  }
  /// <summary>Clears the value of the "name" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearName() {
    name_ = null;
  }

  /// <summary>Field number for the "propertyId" field.</summary>
  public const int PropertyIdFieldNumber = 50;
  private readonly static int PropertyIdDefaultValue = 0;

  private int propertyId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int PropertyId {
    // Reads give 0 when bit 1 is clear, so a stale propertyId_ left after ClearPropertyId is never
    // seen.
    get { if ((_hasBits0 & 1) != 0) { return propertyId_; } else { return PropertyIdDefaultValue; } }
    set {
      _hasBits0 |= 1;
      propertyId_ = value;
    }
  }
  /// <summary>Gets whether the "propertyId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPropertyId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "propertyId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPropertyId() {
    // Clears only the flag; the old number stays in propertyId_ but is hidden by the getter and
    // skipped by write, size and hash.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "data" field.</summary>
  public const int DataFieldNumber = 60;
  private readonly static long DataDefaultValue = 0L;

  private long data_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Data {
    // Same pattern as PropertyId using bit 2.
    get { if ((_hasBits0 & 2) != 0) { return data_; } else { return DataDefaultValue; } }
    set {
      _hasBits0 |= 2;
      data_ = value;
    }
  }
  /// <summary>Gets whether the "data" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasData {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "data" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearData() {
    // Clears bit 2 only; data_ keeps its old value behind the getter.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "baseData" field.</summary>
  public const int BaseDataFieldNumber = 70;
  private readonly static long BaseDataDefaultValue = 0L;

  private long baseData_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BaseData {
    // Same pattern using bit 4.
    get { if ((_hasBits0 & 4) != 0) { return baseData_; } else { return BaseDataDefaultValue; } }
    set {
      _hasBits0 |= 4;
      baseData_ = value;
    }
  }
  /// <summary>Gets whether the "baseData" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBaseData {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "baseData" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBaseData() {
    // Clears bit 4 only; baseData_ keeps its old value behind the getter.
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "vi64" field.</summary>
  public const int Vi64FieldNumber = 20;
  /// <summary>Field number for the "vd64" field.</summary>
  public const int Vd64FieldNumber = 30;
  /// <summary>Field number for the "vstr" field.</summary>
  public const int VstrFieldNumber = 40;
  /// <summary>
  /// Single slot shared by the three oneof members; it holds a boxed long, a boxed double or a
  /// string, and valCase_ says which one the casts in the getters may assume.
  /// </summary>
  private object val_;
  /// <summary>Enum of possible cases for the "val" oneof.</summary>
  public enum ValOneofCase {
    /// <summary>
    /// The non-zero enum values equal the field numbers, so the case number can be read straight
    /// off the wire field.
    /// </summary>
    None = 0,
    Vi64 = 20,
    Vd64 = 30,
    Vstr = 40,
  }
  private ValOneofCase valCase_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Vi64 {
    // Setting any oneof member replaces whatever member was there, so after Vi64 = 5 a prior Vstr
    // reads as empty and HasVstr is false.
    get { return HasVi64 ? (long) val_ : 0L; }
    set {
      val_ = value;
      valCase_ = ValOneofCase.Vi64;
    }
  }
  /// <summary>Gets whether the "vi64" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasVi64 {
    get { return valCase_ == ValOneofCase.Vi64; }
  }
  /// <summary>Clears the value of the "vi64" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearVi64() {
    // Clears only when this member is active; ClearVi64 while Vstr is set leaves Vstr untouched.
    if (HasVi64) {
      ClearVal();
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public double Vd64 {
    // The unboxing cast is sound only because the case check guarantees val_ holds a double.
    get { return HasVd64 ? (double) val_ : 0D; }
    set {
      val_ = value;
      valCase_ = ValOneofCase.Vd64;
    }
  }
  /// <summary>Gets whether the "vd64" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasVd64 {
    get { return valCase_ == ValOneofCase.Vd64; }
  }
  /// <summary>Clears the value of the "vd64" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearVd64() {
    // Same guard as ClearVi64: another active member is left alone.
    if (HasVd64) {
      ClearVal();
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Vstr {
    get { return HasVstr ? (string) val_ : ""; }
    set {
      // A null string is refused, so HasVstr true always means val_ holds a real string.
      val_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      valCase_ = ValOneofCase.Vstr;
    }
  }
  /// <summary>Gets whether the "vstr" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasVstr {
    get { return valCase_ == ValOneofCase.Vstr; }
  }
  /// <summary>Clears the value of the "vstr" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearVstr() {
    // Same guard as ClearVi64: another active member is left alone.
    if (HasVstr) {
      ClearVal();
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ValOneofCase ValCase {
    get { return valCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearVal() {
    // Resets both the case and the slot so the old boxed value is released.
    valCase_ = ValOneofCase.None;
    val_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any non-PropertyIncrement, including null, becomes null through the as cast and so compares
    // unequal.
    return Equals(other as PropertyIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(PropertyIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Scalars are compared through their getters, so unset fields compare as their defaults.
    if (Name != other.Name) return false;
    if (PropertyId != other.PropertyId) return false;
    if (Data != other.Data) return false;
    if (BaseData != other.BaseData) return false;
    if (Vi64 != other.Vi64) return false;
    // Doubles compare by bit pattern: two identical NaNs are equal, while 0.0 and -0.0 differ.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Vd64, other.Vd64)) return false;
    if (Vstr != other.Vstr) return false;
    // Needed beyond the member checks, since for example Vi64 = 0 and no oneof at all would
    // otherwise look equal.
    if (ValCase != other.ValCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Each present field is XORed in; the case number is mixed in too, so a set Vd64 adds 30 to
    // the mix through the XOR.
    int hash = 1;
    if (HasName) hash ^= Name.GetHashCode();
    if (HasPropertyId) hash ^= PropertyId.GetHashCode();
    if (HasData) hash ^= Data.GetHashCode();
    if (HasBaseData) hash ^= BaseData.GetHashCode();
    if (HasVi64) hash ^= Vi64.GetHashCode();
    if (HasVd64) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Vd64);
    if (HasVstr) hash ^= Vstr.GetHashCode();
    hash ^= (int) valCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Gives the diagnostic JSON text used by the debugger display attribute on the class.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Delegates to the stream, which calls InternalWriteTo below through IBufferMessage.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the field number times 8 plus the wire type, written as a varint: name is 10*8+2
    // = 82, one byte.
    if (HasName) {
      output.WriteRawTag(82);
      output.WriteString(Name);
    }
    if (HasVi64) {
      // Field 20 with varint type gives 160, which needs two varint bytes 160,1; fields are
      // written in field-number order from 10 to 70.
      output.WriteRawTag(160, 1);
      output.WriteInt64(Vi64);
    }
    if (HasVd64) {
      // Field 30 with fixed 64-bit type gives 30*8+1 = 241, bytes 241,1.
      output.WriteRawTag(241, 1);
      output.WriteDouble(Vd64);
    }
    if (HasVstr) {
      // Field 40 length-delimited gives 322, bytes 194,2.
      output.WriteRawTag(194, 2);
      output.WriteString(Vstr);
    }
    if (HasPropertyId) {
      // Field 50 gives 400 (bytes 144,3), Data at 60 gives 480 (224,3), BaseData at 70 gives 560
      // (176,4).
      output.WriteRawTag(144, 3);
      output.WriteInt32(PropertyId);
    }
    if (HasData) {
      output.WriteRawTag(224, 3);
      output.WriteInt64(Data);
    }
    if (HasBaseData) {
      output.WriteRawTag(176, 4);
      output.WriteInt64(BaseData);
    }
    // Unrecognised tags kept from parsing are written back after the known fields so they survive
    // a round trip.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasName) {
      // The name's tag 82 fits in one byte; every other tag here is at least 128 and takes two.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
    }
    if (HasPropertyId) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(PropertyId);
    }
    if (HasData) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Data);
    }
    if (HasBaseData) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BaseData);
    }
    if (HasVi64) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Vi64);
    }
    if (HasVd64) {
      // A double is always eight fixed bytes on the wire, whatever its value.
      size += 2 + 8;
    }
    if (HasVstr) {
      size += 2 + pb::CodedOutputStream.ComputeStringSize(Vstr);
    }
    if (_unknownFields != null) {
      // The total must match what InternalWriteTo emits byte for byte, since callers size buffers
      // from it.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(PropertyIncrement other) {
    // Merging null is a no-op.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this one; unset fields in other leave existing values
    // here.
    if (other.HasName) {
      Name = other.Name;
    }
    if (other.HasPropertyId) {
      PropertyId = other.PropertyId;
    }
    if (other.HasData) {
      Data = other.Data;
    }
    if (other.HasBaseData) {
      BaseData = other.BaseData;
    }
    // An active member in other replaces any member here; with case None the current member is
    // kept.
    switch (other.ValCase) {
      case ValOneofCase.Vi64:
        Vi64 = other.Vi64;
        break;
      case ValOneofCase.Vd64:
        Vd64 = other.Vd64;
        break;
      case ValOneofCase.Vstr:
        Vstr = other.Vstr;
        break;
    }

    // Combines both unknown-field sets; either side may be null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to the stream, which calls InternalMergeFrom below through IBufferMessage.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 marks the end of input; fields arriving more than once end with the last value,
    // and a later oneof member replaces an earlier one.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 in the low three bits is an end-group tag, so parsing stops there and leaves
      // the rest to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
    switch(tag) {
        default:
          // Tags with unknown field numbers or unexpected wire types are kept rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 82: {
          Name = input.ReadString();
          break;
        }
        case 160: {
          Vi64 = input.ReadInt64();
          break;
        }
        case 241: {
          // Tag 241 is 30*8+1, so only a fixed 64-bit encoding reaches this case.
          Vd64 = input.ReadDouble();
          break;
        }
        case 322: {
          Vstr = input.ReadString();
          break;
        }
        case 400: {
          PropertyId = input.ReadInt32();
          break;
        }
        case 480: {
          Data = input.ReadInt64();
          break;
        }
        case 560: {
          BaseData = input.ReadInt64();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion
