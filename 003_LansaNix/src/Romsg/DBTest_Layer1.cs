/*
 * Holds one message record with a string, two optional nested messages, a list and an int-keyed
 * map of DBTest_Layer2, and two oneof groups, and moves it to and from the protobuf binary format.
 * InternalMergeFrom reads tags and routes each to a field; InternalWriteTo writes the set fields
 * in field-number order, and CalculateSize must mirror that walk byte for byte. Each oneof group
 * keeps its value in one shared object field plus a case enum, and the case alone decides which
 * property reads back a value. Tags that no case matches are kept in _unknownFields and written
 * back last, so a parse-then-write round trip keeps them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using sys = global::System;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DBTest_Layer1 : pb::IMessage<DBTest_Layer1>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers; its factory lambda creates a fresh empty instance for
  /// each parse.
  /// </summary>
  private static readonly pb::MessageParser<DBTest_Layer1> _parser = new pb::MessageParser<DBTest_Layer1>(() => new DBTest_Layer1());
  /// <summary>
  /// Stays null until an unmatched tag is read or merged in; WriteTo, CalculateSize and GetHashCode
  /// each test for null before using it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBTest_Layer1> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up this message's descriptor by its position in MGDBReflection's list of message
    // types, so that index must follow the order of messages in that descriptor.
    get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[4]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTest_Layer1() {
    // A partial method with no implementing declaration is removed by the C# compiler, so this
    // call costs nothing unless another part of the class supplies a body.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTest_Layer1(DBTest_Layer1 other) : this() {
    l1S1Str_ = other.l1S1Str_;
    l1N1Node_ = other.l1N1Node_ != null ? other.l1N1Node_.Clone() : null;
    l1N2RepeatedLayer2_ = other.l1N2RepeatedLayer2_.Clone();
    l1N3MapLayer2_ = other.l1N3MapLayer2_.Clone();
    l1N6Layer2_ = other.l1N6Layer2_ != null ? other.l1N6Layer2_.Clone() : null;
    // Copying through the setters also sets the case; when the source case is None nothing runs
    // and the case stays None from the constructor chain.
    switch (other.N4OneofCase) {
      case N4OneofOneofCase.L1Oneofn4N1Int:
        L1Oneofn4N1Int = other.L1Oneofn4N1Int;
        break;
      case N4OneofOneofCase.L1Oneofn4N2Int:
        L1Oneofn4N2Int = other.L1Oneofn4N2Int;
        break;
    }

    // Message members of the oneof are cloned, not shared, so merging into the copy later leaves
    // the source untouched.
    switch (other.N5OneofCase) {
      case N5OneofOneofCase.L1Oneofn5N1Node:
        L1Oneofn5N1Node = other.L1Oneofn5N1Node.Clone();
        break;
      case N5OneofOneofCase.L1Oneofn5N2Layer2:
        L1Oneofn5N2Layer2 = other.L1Oneofn5N2Layer2.Clone();
        break;
      case N5OneofOneofCase.L1Oneofn5N3Layer2:
        L1Oneofn5N3Layer2 = other.L1Oneofn5N3Layer2.Clone();
        break;
    }

    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBTest_Layer1 Clone() {
    // Returns a deep copy made by the copy constructor.
    return new DBTest_Layer1(this);
  }

  /// <summary>Field number for the "l1_s1_str" field.</summary>
  public const int L1S1StrFieldNumber = 1;
  /// <summary>
  /// Starts as empty rather than null, which lets the size, write and hash code call Length without
  /// a null test.
  /// </summary>
  private string l1S1Str_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string L1S1Str {
    get { return l1S1Str_; }
    set {
      // Null is rejected here, so L1S1Str never becomes null; to clear the field, assign an empty
      // string.
      l1S1Str_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "l1_n1_node" field.</summary>
  public const int L1N1NodeFieldNumber = 2;
  /// <summary>
  /// Null means absent: hashing, sizing and writing all skip the field when it is null.
  /// </summary>
  private global::Romsg.DBTest_Node l1N1Node_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBTest_Node L1N1Node {
    get { return l1N1Node_; }
    set {
      l1N1Node_ = value;
    }
  }

  /// <summary>Field number for the "l1_n2_repeated_layer2" field.</summary>
  public const int L1N2RepeatedLayer2FieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3 with wire type 2 (length-delimited), that is 3 × 8 + 2, and each list
  /// element is written under that tag.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.DBTest_Layer2> _repeated_l1N2RepeatedLayer2_codec
      = pb::FieldCodec.ForMessage(26, global::Romsg.DBTest_Layer2.Parser);
  /// <summary>
  /// The list is readonly and never null; callers change it in place through the getter, because
  /// there is no setter.
  /// </summary>
  private readonly pbc::RepeatedField<global::Romsg.DBTest_Layer2> l1N2RepeatedLayer2_ = new pbc::RepeatedField<global::Romsg.DBTest_Layer2>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::Romsg.DBTest_Layer2> L1N2RepeatedLayer2 {
    get { return l1N2RepeatedLayer2_; }
  }

  /// <summary>Field number for the "l1_n3_map_layer2" field.</summary>
  public const int L1N3MapLayer2FieldNumber = 4;
  /// <summary>
  /// Inside each map entry the key uses tag 8 (field 1, varint) and the value tag 18 (field 2,
  /// length-delimited); 34 = 4 × 8 + 2 is the tag for each whole entry.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBTest_Layer2>.Codec _map_l1N3MapLayer2_codec
      = new pbc::MapField<int, global::Romsg.DBTest_Layer2>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBTest_Layer2.Parser), 34);
  private readonly pbc::MapField<int, global::Romsg.DBTest_Layer2> l1N3MapLayer2_ = new pbc::MapField<int, global::Romsg.DBTest_Layer2>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DBTest_Layer2> L1N3MapLayer2 {
    get { return l1N3MapLayer2_; }
  }

  /// <summary>Field number for the "l1_oneofn4_n1_int" field.</summary>
  public const int L1Oneofn4N1IntFieldNumber = 5;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int L1Oneofn4N1Int {
    // Unboxes the shared slot only when this member is active; after L1Oneofn4N2Int = 7, this
    // getter returns 0.
    get { return HasL1Oneofn4N1Int ? (int) n4Oneof_ : 0; }
    set {
      // Setting always marks this member present, even for 0, and replaces any value held by the
      // other member of the group.
      n4Oneof_ = value;
      n4OneofCase_ = N4OneofOneofCase.L1Oneofn4N1Int;
    }
  }
  /// <summary>Gets whether the "l1_oneofn4_n1_int" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasL1Oneofn4N1Int {
    get { return n4OneofCase_ == N4OneofOneofCase.L1Oneofn4N1Int; }
  }
  /// <summary>Clears the value of the oneof if it's currently set to "l1_oneofn4_n1_int"</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearL1Oneofn4N1Int() {
    // Clears the group only when this member is the active one, so calling it while the other
    // member is set changes nothing.
    if (HasL1Oneofn4N1Int) {
      ClearN4Oneof();
    }
  }

  /// <summary>Field number for the "l1_oneofn4_n2_int" field.</summary>
  public const int L1Oneofn4N2IntFieldNumber = 6;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int L1Oneofn4N2Int {
    get { return HasL1Oneofn4N2Int ? (int) n4Oneof_ : 0; }
    set {
      n4Oneof_ = value;
      n4OneofCase_ = N4OneofOneofCase.L1Oneofn4N2Int;
    }
  }
  /// <summary>Gets whether the "l1_oneofn4_n2_int" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasL1Oneofn4N2Int {
    get { return n4OneofCase_ == N4OneofOneofCase.L1Oneofn4N2Int; }
  }
  /// <summary>Clears the value of the oneof if it's currently set to "l1_oneofn4_n2_int"</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearL1Oneofn4N2Int() {
    if (HasL1Oneofn4N2Int) {
      ClearN4Oneof();
    }
  }

  /// <summary>Field number for the "l1_oneofn5_n1_node" field.</summary>
  public const int L1Oneofn5N1NodeFieldNumber = 8;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBTest_Node L1Oneofn5N1Node {
    // Returns null unless this member is the active case, even when the shared slot holds some
    // other member's object.
    get { return n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N1Node ? (global::Romsg.DBTest_Node) n5Oneof_ : null; }
    set {
      n5Oneof_ = value;
      // Assigning null resets the whole group to None; if L1Oneofn5N2Layer2 was active, setting
      // this property to null also removes that value.
      n5OneofCase_ = value == null ? N5OneofOneofCase.None : N5OneofOneofCase.L1Oneofn5N1Node;
    }
  }

  /// <summary>Field number for the "l1_oneofn5_n2_layer2" field.</summary>
  public const int L1Oneofn5N2Layer2FieldNumber = 9;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBTest_Layer2 L1Oneofn5N2Layer2 {
    get { return n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N2Layer2 ? (global::Romsg.DBTest_Layer2) n5Oneof_ : null; }
    set {
      n5Oneof_ = value;
      // As with the other message members, a null assignment clears the group to None whichever
      // member was active.
      n5OneofCase_ = value == null ? N5OneofOneofCase.None : N5OneofOneofCase.L1Oneofn5N2Layer2;
    }
  }

  /// <summary>Field number for the "l1_oneofn5_n3_layer2" field.</summary>
  public const int L1Oneofn5N3Layer2FieldNumber = 10;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBTest_Layer2 L1Oneofn5N3Layer2 {
    get { return n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N3Layer2 ? (global::Romsg.DBTest_Layer2) n5Oneof_ : null; }
    set {
      n5Oneof_ = value;
      // A non-null value makes this member active and drops whichever member of the group was held
      // before.
      n5OneofCase_ = value == null ? N5OneofOneofCase.None : N5OneofOneofCase.L1Oneofn5N3Layer2;
    }
  }

  /// <summary>Field number for the "l1_n6_layer2" field.</summary>
  public const int L1N6Layer2FieldNumber = 11;
  /// <summary>
  /// Null means absent, as with L1N1Node; MergeFrom and parsing create it on demand.
  /// </summary>
  private global::Romsg.DBTest_Layer2 l1N6Layer2_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DBTest_Layer2 L1N6Layer2 {
    get { return l1N6Layer2_; }
    set {
      l1N6Layer2_ = value;
    }
  }

  /// <summary>
  /// One boxed slot shared by both int members; only n4OneofCase_ says which one it belongs to.
  /// </summary>
  private object n4Oneof_;
  /// <summary>Enum of possible cases for the "l1_oneofn4" oneof.</summary>
  public enum N4OneofOneofCase {
    /// <summary>
    /// Each case value equals its field number (5 and 6), the same numbers as the field-number
    /// constants above.
    /// </summary>
    None = 0,
    L1Oneofn4N1Int = 5,
    L1Oneofn4N2Int = 6,
  }
  /// <summary>
  /// None means neither int member is set, and the shared slot is then null.
  /// </summary>
  private N4OneofOneofCase n4OneofCase_ = N4OneofOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public N4OneofOneofCase N4OneofCase {
    get { return n4OneofCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearN4Oneof() {
    // Resets the case and the slot together so that no stale value is left behind.
    n4OneofCase_ = N4OneofOneofCase.None;
    n4Oneof_ = null;
  }

  /// <summary>
  /// Shared slot for the three message members of the second group, interpreted through
  /// n5OneofCase_.
  /// </summary>
  private object n5Oneof_;
  /// <summary>Enum of possible cases for the "l1_oneofn5" oneof.</summary>
  public enum N5OneofOneofCase {
    None = 0,
    /// <summary>
    /// Values 8, 9 and 10 match the field numbers; number 7 is not used in this group.
    /// </summary>
    L1Oneofn5N1Node = 8,
    L1Oneofn5N2Layer2 = 9,
    L1Oneofn5N3Layer2 = 10,
  }
  private N5OneofOneofCase n5OneofCase_ = N5OneofOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public N5OneofOneofCase N5OneofCase {
    get { return n5OneofCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearN5Oneof() {
    // Clears both the case and the slot, dropping the reference to the nested message.
    n5OneofCase_ = N5OneofOneofCase.None;
    n5Oneof_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast yields null for any other type, so the typed overload returns false.
    return Equals(other as DBTest_Layer1);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBTest_Layer1 other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares through the properties, so inactive oneof members read as 0 or null on both sides.
    if (L1S1Str != other.L1S1Str) return false;
    if (!object.Equals(L1N1Node, other.L1N1Node)) return false;
    if(!l1N2RepeatedLayer2_.Equals(other.l1N2RepeatedLayer2_)) return false;
    if (!L1N3MapLayer2.Equals(other.L1N3MapLayer2)) return false;
    if (L1Oneofn4N1Int != other.L1Oneofn4N1Int) return false;
    if (L1Oneofn4N2Int != other.L1Oneofn4N2Int) return false;
    if (!object.Equals(L1Oneofn5N1Node, other.L1Oneofn5N1Node)) return false;
    if (!object.Equals(L1Oneofn5N2Layer2, other.L1Oneofn5N2Layer2)) return false;
    if (!object.Equals(L1Oneofn5N3Layer2, other.L1Oneofn5N3Layer2)) return false;
    if (!object.Equals(L1N6Layer2, other.L1N6Layer2)) return false;
    // Needed because the getters cannot tell a set 0 from unset: one message with L1Oneofn4N1Int =
    // 0 and one with no case both read 0 above, and only the cases differ.
    if (N4OneofCase != other.N4OneofCase) return false;
    if (N5OneofCase != other.N5OneofCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Fields are combined with XOR, and fields at their default are skipped, so messages that
    // Equals treats as equal get the same hash.
    int hash = 1;
    if (L1S1Str.Length != 0) hash ^= L1S1Str.GetHashCode();
    if (l1N1Node_ != null) hash ^= L1N1Node.GetHashCode();
    hash ^= l1N2RepeatedLayer2_.GetHashCode();
    hash ^= L1N3MapLayer2.GetHashCode();
    if (HasL1Oneofn4N1Int) hash ^= L1Oneofn4N1Int.GetHashCode();
    if (HasL1Oneofn4N2Int) hash ^= L1Oneofn4N2Int.GetHashCode();
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N1Node) hash ^= L1Oneofn5N1Node.GetHashCode();
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N2Layer2) hash ^= L1Oneofn5N2Layer2.GetHashCode();
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N3Layer2) hash ^= L1Oneofn5N3Layer2.GetHashCode();
    if (l1N6Layer2_ != null) hash ^= L1N6Layer2.GetHashCode();
    // Mixing in the case values separates a set 0 from an unset member, as Equals does.
    hash ^= (int) n4OneofCase_;
    hash ^= (int) n5OneofCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for debugging and for the DebuggerDisplay view.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage goes through the IBufferMessage interface and ends in InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is field number × 8 + wire type, so tag 10 is field 1 length-delimited; an empty
    // string is not written at all.
    if (L1S1Str.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(L1S1Str);
    }
    if (l1N1Node_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(L1N1Node);
    }
    l1N2RepeatedLayer2_.WriteTo(ref output, _repeated_l1N2RepeatedLayer2_codec);
    l1N3MapLayer2_.WriteTo(ref output, _map_l1N3MapLayer2_codec);
    // Written even when the value is 0, because presence follows the case, not the value; tag 40 =
    // 5 × 8 + 0 (varint).
    if (HasL1Oneofn4N1Int) {
      output.WriteRawTag(40);
      output.WriteInt32(L1Oneofn4N1Int);
    }
    if (HasL1Oneofn4N2Int) {
      output.WriteRawTag(48);
      output.WriteInt32(L1Oneofn4N2Int);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N1Node) {
      // Tag 66 = 8 × 8 + 2; only the active member of the group can match here, so at most one of
      // these three blocks writes.
      output.WriteRawTag(66);
      output.WriteMessage(L1Oneofn5N1Node);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N2Layer2) {
      output.WriteRawTag(74);
      output.WriteMessage(L1Oneofn5N2Layer2);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N3Layer2) {
      output.WriteRawTag(82);
      output.WriteMessage(L1Oneofn5N3Layer2);
    }
    if (l1N6Layer2_ != null) {
      output.WriteRawTag(90);
      output.WriteMessage(L1N6Layer2);
    }
    // Unknown fields go last, after every known field, keeping the bytes they were read with.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must stay in step with InternalWriteTo; each 1 + counts the tag, which fits in one varint
    // byte because every tag here is below 128.
    int size = 0;
    if (L1S1Str.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(L1S1Str);
    }
    if (l1N1Node_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(L1N1Node);
    }
    size += l1N2RepeatedLayer2_.CalculateSize(_repeated_l1N2RepeatedLayer2_codec);
    size += l1N3MapLayer2_.CalculateSize(_map_l1N3MapLayer2_codec);
    if (HasL1Oneofn4N1Int) {
      // ComputeInt32Size counts a negative int as ten bytes, because it is encoded as a
      // sign-extended 64-bit varint.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(L1Oneofn4N1Int);
    }
    if (HasL1Oneofn4N2Int) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(L1Oneofn4N2Int);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N1Node) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(L1Oneofn5N1Node);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N2Layer2) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(L1Oneofn5N2Layer2);
    }
    if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N3Layer2) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(L1Oneofn5N3Layer2);
    }
    if (l1N6Layer2_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(L1N6Layer2);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBTest_Layer1 other) {
    // A null source is ignored and leaves this message unchanged.
    if (other == null) {
      return;
    }
    // An empty source string does not overwrite, so merging cannot clear a string that is already
    // set.
    if (other.L1S1Str.Length != 0) {
      L1S1Str = other.L1S1Str;
    }
    // A nested message is merged field by field, not replaced; an empty instance is created first
    // when this side has none.
    if (other.l1N1Node_ != null) {
      if (l1N1Node_ == null) {
        L1N1Node = new global::Romsg.DBTest_Node();
      }
      L1N1Node.MergeFrom(other.L1N1Node);
    }
    // The list is appended, so merging the same source twice duplicates its elements; the map
    // instead overwrites values for keys it already has.
    l1N2RepeatedLayer2_.Add(other.l1N2RepeatedLayer2_);
    l1N3MapLayer2_.MergeFrom(other.l1N3MapLayer2_);
    if (other.l1N6Layer2_ != null) {
      if (l1N6Layer2_ == null) {
        L1N6Layer2 = new global::Romsg.DBTest_Layer2();
      }
      L1N6Layer2.MergeFrom(other.L1N6Layer2);
    }
    // A set source case overwrites this group and switches its case; a None case leaves this group
    // unchanged.
    switch (other.N4OneofCase) {
      case N4OneofOneofCase.L1Oneofn4N1Int:
        L1Oneofn4N1Int = other.L1Oneofn4N1Int;
        break;
      case N4OneofOneofCase.L1Oneofn4N2Int:
        L1Oneofn4N2Int = other.L1Oneofn4N2Int;
        break;
    }

    switch (other.N5OneofCase) {
      case N5OneofOneofCase.L1Oneofn5N1Node:
        // If this group holds a different member, the getter returns null and a new instance
        // replaces it; if it holds the same member, the two are merged.
        if (L1Oneofn5N1Node == null) {
          L1Oneofn5N1Node = new global::Romsg.DBTest_Node();
        }
        L1Oneofn5N1Node.MergeFrom(other.L1Oneofn5N1Node);
        break;
      case N5OneofOneofCase.L1Oneofn5N2Layer2:
        if (L1Oneofn5N2Layer2 == null) {
          L1Oneofn5N2Layer2 = new global::Romsg.DBTest_Layer2();
        }
        L1Oneofn5N2Layer2.MergeFrom(other.L1Oneofn5N2Layer2);
        break;
      case N5OneofOneofCase.L1Oneofn5N3Layer2:
        if (L1Oneofn5N3Layer2 == null) {
          L1Oneofn5N3Layer2 = new global::Romsg.DBTest_Layer2();
        }
        L1Oneofn5N3Layer2.MergeFrom(other.L1Oneofn5N3Layer2);
        break;
    }

    // Unknown fields from the source are added to this message's set.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage goes through the IBufferMessage interface and reaches InternalMergeFrom
    // below.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks the end of a group; returning
      // hands control back to the enclosing parser.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Also catches known field numbers sent with an unexpected wire type, such as field 1
            // as a varint (tag 8), which then lands in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 occurs more than once, the last value read wins.
            L1S1Str = input.ReadString();
            break;
          }
          case 18: {
            // Reading into the existing instance merges repeated occurrences of field 2 instead of
            // replacing them.
            if (l1N1Node_ == null) {
              L1N1Node = new global::Romsg.DBTest_Node();
            }
            input.ReadMessage(L1N1Node);
            break;
          }
          case 26: {
            // Reads one length-delimited element under tag 26 and appends it to the list.
            l1N2RepeatedLayer2_.AddEntriesFrom(ref input, _repeated_l1N2RepeatedLayer2_codec);
            break;
          }
          case 34: {
            // Reads one entry under tag 34; a repeated key replaces the value stored earlier.
            l1N3MapLayer2_.AddEntriesFrom(ref input, _map_l1N3MapLayer2_codec);
            break;
          }
          case 40: {
            // A later field 5 or 6 replaces the group's value and switches its case.
            L1Oneofn4N1Int = input.ReadInt32();
            break;
          }
          case 48: {
            L1Oneofn4N2Int = input.ReadInt32();
            break;
          }
          case 66: {
            // A new message is seeded with the current value only when the same member is active,
            // so a repeated field 8 merges while field 8 after field 9 replaces it.
            global::Romsg.DBTest_Node subBuilder = new global::Romsg.DBTest_Node();
            if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N1Node) {
              subBuilder.MergeFrom(L1Oneofn5N1Node);
            }
            input.ReadMessage(subBuilder);
            L1Oneofn5N1Node = subBuilder;
            break;
          }
          case 74: {
            global::Romsg.DBTest_Layer2 subBuilder = new global::Romsg.DBTest_Layer2();
            if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N2Layer2) {
              subBuilder.MergeFrom(L1Oneofn5N2Layer2);
            }
            input.ReadMessage(subBuilder);
            L1Oneofn5N2Layer2 = subBuilder;
            break;
          }
          case 82: {
            global::Romsg.DBTest_Layer2 subBuilder = new global::Romsg.DBTest_Layer2();
            if (n5OneofCase_ == N5OneofOneofCase.L1Oneofn5N3Layer2) {
              subBuilder.MergeFrom(L1Oneofn5N3Layer2);
            }
            input.ReadMessage(subBuilder);
            L1Oneofn5N3Layer2 = subBuilder;
            break;
          }
          case 90: {
            // As with field 2, repeated occurrences of field 11 merge into one instance.
            if (l1N6Layer2_ == null) {
              L1N6Layer2 = new global::Romsg.DBTest_Layer2();
            }
            input.ReadMessage(L1N6Layer2);
            break;
          }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
