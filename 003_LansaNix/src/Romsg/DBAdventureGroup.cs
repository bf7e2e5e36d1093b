/*
 * Holds two Protocol Buffers message types for a stored adventure group record:
 * DBAdventureGroupData carries ids, an optional base-info submessage and three repeated lists, and
 * each EventData entry in its event list is a typed event with a time, two 64-bit parameters and a
 * string. Writing runs from WriteTo through WriteRawMessage into InternalWriteTo, and parsing runs
 * from MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom. CalculateSize
 * must count exactly the bytes InternalWriteTo emits. Fields holding zero, empty strings or null
 * are left off the wire. Unrecognized fields are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
/// <summary>
/// One event record with five proto3 scalar fields, numbered 1 to 5. Each field's wire tag is its
/// field number shifted left by three bits, ORed with its wire type.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class EventData : pb::IMessage<EventData>
    , global::System.IEquatable<EventData>, pb::IDeepCloneable<EventData>, pb::IBufferMessage  {
 /// <summary>
 /// The parser builds an empty EventData through this factory and then merges the input into it.
 /// The single static instance is shared by all callers.
 /// </summary>
 private static readonly pb::MessageParser<EventData> _parser = new pb::MessageParser<EventData>(() => new EventData());
 /// <summary>
 /// Stays null until an unrecognized field is parsed or merged in, so every use checks for null
 /// first.
 /// </summary>
 private pb::UnknownFieldSet _unknownFields;
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public static pb::MessageParser<EventData> Parser { get { return _parser; } }

 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public static pbr::MessageDescriptor Descriptor {
  // Returns the entry at position 6 of the reflection descriptor's message list, which must be
  // this message's position in the schema.
  get { return global::Romsg.MGAdventureGroupReflection.Descriptor.MessageTypes[6]; }
 }

 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 pbr::MessageDescriptor pb::IMessage.Descriptor {
  get { return Descriptor; }
 }
 
 /// <summary>Field number for the "Event_Type" field.</summary>
 public const int EventTypeFieldNumber = 1;
 
 /// <summary>
 /// Holds the enum's zero value by default, and that value is never serialized.
 /// </summary>
 private global::Romsg.AdventureGroupEventType eventType_;
 
 /// <summary>Field number for the "Event_Time" field.</summary>
 public const int EventTimeFieldNumber = 2;
 
 private int eventTime_;
 
 /// <summary>Field number for the "Event_FirstParam" field.</summary>
 public const int EventFirstParamFieldNumber = 3;
 
 private long eventFirstParam_;
 
 /// <summary>Field number for the "Event_SecondParam" field.</summary>
 public const int EventSecondParamFieldNumber = 4;
 
 private long eventSecondParam_;
 
 /// <summary>Field number for the "Event_ThirdParam" field.</summary>
 public const int EventThirdParamFieldNumber = 5;
 
 /// <summary>
 /// Starts as the empty string rather than null, so the Length checks in hashing, writing, sizing
 /// and merging never see null. The setter keeps this rule.
 /// </summary>
 private string eventThirdParam_ = "";
 
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public EventData() {
 }
 
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public EventData(EventData other) : this() {
  // Scalars are copied by value and the string by reference, which is harmless because strings are
  // immutable. Unknown fields are cloned so the copy and the original do not share that set.
  eventType_ = other.eventType_;
  eventTime_ = other.eventTime_;
  eventFirstParam_ = other.eventFirstParam_;
  eventSecondParam_ = other.eventSecondParam_;
  eventThirdParam_ = other.eventThirdParam_;
  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public EventData Clone() {
  return new EventData(this);
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public global::Romsg.AdventureGroupEventType EventType {
  get { return eventType_; }
  set {
   eventType_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public int EventTime {
  get { return eventTime_; }
  set {
   eventTime_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public long EventFirstParam {
  get { return eventFirstParam_; }
  set {
   eventFirstParam_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public long EventSecondParam {
  get { return eventSecondParam_; }
  set {
   eventSecondParam_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public string EventThirdParam {
  get { return eventThirdParam_; }
  set {
   // A null value throws here, so the empty-string rule on the backing field holds.
   eventThirdParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override bool Equals(object other) {
  return Equals(other as EventData);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public bool Equals(EventData other) {
  if (ReferenceEquals(other, null)) {
   return false;
  }
  if (ReferenceEquals(other, this)) {
   return true;
  }
  if (EventType != other.EventType) return false;
  if (EventTime != other.EventTime) return false;
  if (EventFirstParam != other.EventFirstParam) return false;
  if (EventSecondParam != other.EventSecondParam) return false;
  if (EventThirdParam != other.EventThirdParam) return false;
  // Unknown fields count toward equality, so two messages with identical known fields but
  // different unrecognized data are not equal.
  return Equals(_unknownFields, other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override int GetHashCode() {
  int hash = 1;
  // Default values are skipped so they add nothing to the hash. With only EventTime set to 5, the
  // result is 1 ^ 5 = 4, because an Int32 hashes to its own value.
  if (EventType != 0) hash ^= EventType.GetHashCode();
  if (EventTime != 0) hash ^= EventTime.GetHashCode();
  if (EventFirstParam != 0L) hash ^= EventFirstParam.GetHashCode();
  if (EventSecondParam != 0L) hash ^= EventSecondParam.GetHashCode();
  if (EventThirdParam.Length != 0) hash ^= EventThirdParam.GetHashCode();
  if (_unknownFields != null) {
   hash ^= _unknownFields.GetHashCode();
  }
  return hash;
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override string ToString() {
  return pb::JsonFormatter.ToDiagnosticString(this);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void WriteTo(pb::CodedOutputStream output) {
  // WriteRawMessage calls back into InternalWriteTo below, which does the actual encoding.
  output.WriteRawMessage(this);
 }
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
  // The tag is field 1 shifted left three bits with wire type 0 (varint), giving 8. Tags 16, 24
  // and 32 below come from fields 2, 3 and 4 in the same way.
  if (EventType != 0) {
   output.WriteRawTag(8);
   output.WriteEnum((int) EventType);
  }
  if (EventTime != 0) {
   output.WriteRawTag(16);
   output.WriteInt32(EventTime);
  }
  if (EventFirstParam != 0L) {
   output.WriteRawTag(24);
   output.WriteInt64(EventFirstParam);
  }
  if (EventSecondParam != 0L) {
   output.WriteRawTag(32);
   output.WriteInt64(EventSecondParam);
  }
  // The tag is 5 << 3 | 2, which is 42 (length-delimited). An empty string is left out, and a
  // reader gets "" either way.
  if (EventThirdParam.Length != 0) {
   output.WriteRawTag(42);
   output.WriteString(EventThirdParam);
  }
  // Unknown fields go after all known fields, so data this class does not recognize survives a
  // parse-and-write round trip.
  if (_unknownFields != null) {
    _unknownFields.WriteTo(ref output);
  }
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public int CalculateSize() {
  // Each known field adds 1 for its tag because every tag here is below 128 and fits in one varint
  // byte. The total must match InternalWriteTo byte for byte.
  int size = 0;
  if (EventType != 0) {
   size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EventType);
  }
  if (EventTime != 0) {
   size += 1 + pb::CodedOutputStream.ComputeInt32Size(EventTime);
  }
  if (EventFirstParam != 0L) {
   size += 1 + pb::CodedOutputStream.ComputeInt64Size(EventFirstParam);
  }
  if (EventSecondParam != 0L) {
   size += 1 + pb::CodedOutputStream.ComputeInt64Size(EventSecondParam);
  }
  if (EventThirdParam.Length != 0) {
   size += 1 + pb::CodedOutputStream.ComputeStringSize(EventThirdParam);
  }
  if (_unknownFields != null) {
   size += _unknownFields.CalculateSize();
  }
  return size;
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void MergeFrom(EventData other) {
  // Merging from null changes nothing.
  if (other == null) {
   return;
  }
  // Only non-default values overwrite the current ones, so a merge can never reset a field back to
  // 0 or "".
  if (other.EventType != 0) {
   EventType = other.EventType;
  }
  if (other.EventTime != 0) {
   EventTime = other.EventTime;
  }
  if (other.EventFirstParam != 0L) {
   EventFirstParam = other.EventFirstParam;
  }
  if (other.EventSecondParam != 0L) {
   EventSecondParam = other.EventSecondParam;
  }
  if (other.EventThirdParam.Length != 0) {
   EventThirdParam = other.EventThirdParam;
  }
  // Unknown fields from both messages are combined, not replaced.
  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void MergeFrom(pb::CodedInputStream input) {
  input.ReadRawMessage(this);
 }
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
  uint tag;
  // ReadTag returns 0 at the end of the input or the current length limit, which ends the loop.
  while ((tag = input.ReadTag()) != 0) {
  // Wire type 4 in the low three bits ends a group. Returning here leaves that tag for the
  // enclosing reader.
  if ((tag & 7) == 4) {
    // Abort on any end group tag.
    return;
  }
  switch(tag) {
        default:
          // Any tag not matched below is stored in the unknown set, including a known field number
          // read with an unexpected wire type. For example, field 1 as length-delimited arrives as
          // tag 10 and lands here.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // The enum arrives as an integer and is cast, so numbers that the enum does not define
          // are kept as plain numeric values.
          EventType = (global::Romsg.AdventureGroupEventType) input.ReadEnum();
          break;
        }
        case 16: {
          EventTime = input.ReadInt32();
          break;
        }
        case 24: {
          EventFirstParam = input.ReadInt64();
          break;
        }
        case 32: {
          EventSecondParam = input.ReadInt64();
          break;
        }
        case 42: {
          EventThirdParam = input.ReadString();
          break;
        }
      }
  }
 }
 
}


/// <summary>
/// The stored adventure group. Scalar ids use fields 1 and 2, the base-info submessage is field 3,
/// the member, apply and event lists are fields 4, 5 and 7, and two 64-bit values sit at the high
/// field numbers 9999 and 10000.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DBAdventureGroupData : pb::IMessage<DBAdventureGroupData>
    , global::System.IEquatable<DBAdventureGroupData>, pb::IDeepCloneable<DBAdventureGroupData>, pb::IBufferMessage  {
 private static readonly pb::MessageParser<DBAdventureGroupData> _parser = new pb::MessageParser<DBAdventureGroupData>(() => new DBAdventureGroupData());
 private pb::UnknownFieldSet _unknownFields;
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public static pb::MessageParser<DBAdventureGroupData> Parser { get { return _parser; } }

 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public static pbr::MessageDescriptor Descriptor {
  // Returns position 7 in the same reflection descriptor's message list that EventData reads
  // position 6 from.
  get { return global::Romsg.MGAdventureGroupReflection.Descriptor.MessageTypes[7]; }
 }

 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 pbr::MessageDescriptor pb::IMessage.Descriptor {
  get { return Descriptor; }
 }

 /// <summary>Field number for the "Ro3_DEFINE_SAVE_VERSION" field.</summary>
 public const int Ro3DefineSaveVersionFieldNumber = 9999;
 
 /// <summary>
 /// Uses field number 9999, which is large enough that its tag needs three varint bytes on the
 /// wire.
 /// </summary>
 private long ro3DefineSaveVersion_;
 
 /// <summary>Field number for the "Ro3_DEFINE_DB_TERM" field.</summary>
 public const int Ro3DefineDbTermFieldNumber = 10000;
 
 private long ro3DefineDbTerm_;

 /// <summary>Field number for the "UUID" field.</summary>
 public const int UuidFieldNumber = 1;
 
 private long uuid_;
 
 /// <summary>Field number for the "Born_Area_Id" field.</summary>
 public const int BornAreaIdFieldNumber = 2;
 
 private int bornAreaId_;
 
 /// <summary>Field number for the "Base_Data" field.</summary>
 public const int BaseDataFieldNumber = 3;
 
 /// <summary>
 /// Null means the submessage is absent. This differs from an empty instance, which is still
 /// written as a zero-length record.
 /// </summary>
 private global::Romsg.AdventureGroupBaseInfo baseData_;
 
 /// <summary>Field number for the "Member_Data" field.</summary>
 public const int MemberDataFieldNumber = 4;
 /// <summary>
 /// The codec tag is 4 &lt;&lt; 3 | 2, which is 34. Each list element is written as its own
 /// length-delimited record under that tag.
 /// </summary>
 private static readonly pb::FieldCodec<global::Romsg.PlayerBaseInfo> _repeated_memberData_codec
      = pb::FieldCodec.ForMessage(34, global::Romsg.PlayerBaseInfo.Parser);
 /// <summary>
 /// The list is readonly and has no property setter, so callers change its contents in place.
 /// </summary>
 private readonly pbc::RepeatedField<global::Romsg.PlayerBaseInfo> memberData_ = new pbc::RepeatedField<global::Romsg.PlayerBaseInfo>();
 
 /// <summary>Field number for the "Apply_Data" field.</summary>
 public const int ApplyDataFieldNumber = 5;
 private static readonly pb::FieldCodec<global::Romsg.PlayerBaseInfo> _repeated_applyData_codec
      = pb::FieldCodec.ForMessage(42, global::Romsg.PlayerBaseInfo.Parser);
 private readonly pbc::RepeatedField<global::Romsg.PlayerBaseInfo> applyData_ = new pbc::RepeatedField<global::Romsg.PlayerBaseInfo>();
 
 /// <summary>Field number for the "Event_Data" field.</summary>
 public const int EventDataFieldNumber = 7;
 private static readonly pb::FieldCodec<global::Romsg.EventData> _repeated_eventData_codec
      = pb::FieldCodec.ForMessage(58, global::Romsg.EventData.Parser);
 /// <summary>
 /// Event entries use field 7, so field 6 is unused in this message. The tag is 7 &lt;&lt; 3 | 2,
 /// which is 58.
 /// </summary>
 private readonly pbc::RepeatedField<global::Romsg.EventData> eventData_ = new pbc::RepeatedField<global::Romsg.EventData>();

 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public DBAdventureGroupData() {
 }
 
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public DBAdventureGroupData(DBAdventureGroupData other) : this() {
  ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
  ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
  uuid_ = other.uuid_;
  bornAreaId_ = other.bornAreaId_;
  baseData_ = other.baseData_ != null ? other.baseData_.Clone() : null;
  memberData_ = other.memberData_.Clone();
  applyData_ = other.applyData_.Clone();
  eventData_ = other.eventData_.Clone();
  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public DBAdventureGroupData Clone() {
  return new DBAdventureGroupData(this);
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public long Ro3DefineSaveVersion {
  get { return ro3DefineSaveVersion_; }
  set {
   ro3DefineSaveVersion_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public long Ro3DefineDbTerm {
  get { return ro3DefineDbTerm_; }
  set {
   ro3DefineDbTerm_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public long Uuid {
  get { return uuid_; }
  set {
   uuid_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public int BornAreaId {
  get { return bornAreaId_; }
  set {
   bornAreaId_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public global::Romsg.AdventureGroupBaseInfo BaseData {
  get { return baseData_; }
  set {
   baseData_ = value;
  }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public pbc::RepeatedField<global::Romsg.PlayerBaseInfo> MemberData {
  // There is no setter, so replacing the members means calling Clear and then Add on the returned
  // list.
  get { return memberData_; }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public pbc::RepeatedField<global::Romsg.PlayerBaseInfo> ApplyData {
  get { return applyData_; }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public pbc::RepeatedField<global::Romsg.EventData> EventData {
  get { return eventData_; }
 }

 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override bool Equals(object other) {
  return Equals(other as DBAdventureGroupData);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public bool Equals(DBAdventureGroupData other) {
  if (ReferenceEquals(other, null)) {
   return false;
  }
  if (ReferenceEquals(other, this)) {
   return true;
  }
  if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
  if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
  if (Uuid != other.Uuid) return false;
  if (BornAreaId != other.BornAreaId) return false;
  // object.Equals treats two nulls as equal, but a null submessage and an empty one as unequal.
  if (!object.Equals(BaseData, other.BaseData)) return false;
  // List equality compares the counts and then each element in order, so the same entries in a
  // different order are unequal.
  if(!memberData_.Equals(other.memberData_)) return false;
  if(!applyData_.Equals(other.applyData_)) return false;
  if(!eventData_.Equals(other.eventData_)) return false;
  return Equals(_unknownFields, other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override int GetHashCode() {
  int hash = 1;
  if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
  if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
  if (Uuid != 0L) hash ^= Uuid.GetHashCode();
  if (BornAreaId != 0) hash ^= BornAreaId.GetHashCode();
  // The lists are hashed unconditionally. An empty list contributes a fixed value, which stays
  // consistent with equality.
  if (baseData_ != null) hash ^= BaseData.GetHashCode();
  hash ^= memberData_.GetHashCode();
  hash ^= applyData_.GetHashCode();
  hash ^= eventData_.GetHashCode();
  if (_unknownFields != null) {
   hash ^= _unknownFields.GetHashCode();
  }
  return hash;
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public override string ToString() {
  return pb::JsonFormatter.ToDiagnosticString(this);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void WriteTo(pb::CodedOutputStream output) {
  output.WriteRawMessage(this);
 }
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
  // Fields are written in ascending field-number order: 1, 2, 3, 4, 5, 7, then 9999 and 10000.
  // This differs from the declaration order above.
  if (Uuid != 0L) {
   output.WriteRawTag(8);
   output.WriteInt64(Uuid);
  }
  if (BornAreaId != 0) {
   output.WriteRawTag(16);
   output.WriteInt32(BornAreaId);
  }
  if (baseData_ != null) {
   output.WriteRawTag(26);
   output.WriteMessage(BaseData);
  }
  memberData_.WriteTo(ref output, _repeated_memberData_codec);
  applyData_.WriteTo(ref output, _repeated_applyData_codec);
  eventData_.WriteTo(ref output, _repeated_eventData_codec);
  if (Ro3DefineSaveVersion != 0L) {
   // The tag is 9999 << 3, which is 79992, written as a varint. 79992 = 624 × 128 + 120, giving a
   // first byte of 120 | 128 = 248. Then 624 = 4 × 128 + 112, giving 240, and the last byte is 4.
   output.WriteRawTag(248, 240, 4);
   output.WriteInt64(Ro3DefineSaveVersion);
  }
  if (Ro3DefineDbTerm != 0L) {
   // The tag is 10000 << 3, which is 80000. 80000 = 625 × 128 + 0, giving a first byte of 0 | 128
   // = 128. Then 625 = 4 × 128 + 113, giving 241, and the last byte is 4.
   output.WriteRawTag(128, 241, 4);
   output.WriteInt64(Ro3DefineDbTerm);
  }
  if (_unknownFields != null) {
    _unknownFields.WriteTo(ref output);
  }
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public int CalculateSize() {
  int size = 0;
  if (Ro3DefineSaveVersion != 0L) {
   // The 3 counts the three tag bytes shown in InternalWriteTo for fields 9999 and 10000.
   size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
  }
  if (Ro3DefineDbTerm != 0L) {
   size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
  }
  if (Uuid != 0L) {
   size += 1 + pb::CodedOutputStream.ComputeInt64Size(Uuid);
  }
  if (BornAreaId != 0) {
   size += 1 + pb::CodedOutputStream.ComputeInt32Size(BornAreaId);
  }
  if (baseData_ != null) {
   size += 1 + pb::CodedOutputStream.ComputeMessageSize(BaseData);
  }
  // Each repeated field's size already includes one tag and one length prefix per element.
  size += memberData_.CalculateSize(_repeated_memberData_codec);
  size += applyData_.CalculateSize(_repeated_applyData_codec);
  size += eventData_.CalculateSize(_repeated_eventData_codec);
  if (_unknownFields != null) {
   size += _unknownFields.CalculateSize();
  }
  return size;
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void MergeFrom(DBAdventureGroupData other) {
  if (other == null) {
   return;
  }
  if (other.Ro3DefineSaveVersion != 0L) {
   Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
  }
  if (other.Ro3DefineDbTerm != 0L) {
   Ro3DefineDbTerm = other.Ro3DefineDbTerm;
  }
  if (other.Uuid != 0L) {
   Uuid = other.Uuid;
  }
  if (other.BornAreaId != 0) {
   BornAreaId = other.BornAreaId;
  }
  // The incoming submessage is merged field by field into an existing or newly created instance
  // rather than replacing the reference.
  if (other.baseData_ != null) {
   if (baseData_ == null) {
    BaseData = new global::Romsg.AdventureGroupBaseInfo();
   }
   BaseData.MergeFrom(other.BaseData);
  }
  // Lists are appended to, not replaced, so merging twice from the same message duplicates its
  // entries.
  memberData_.Add(other.memberData_);
  applyData_.Add(other.applyData_);
  eventData_.Add(other.eventData_);
  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
 }
 
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
 public void MergeFrom(pb::CodedInputStream input) {
  input.ReadRawMessage(this);
 }
 [global::System.Diagnostics.DebuggerNonUserCode]
 [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
        case 8: {
          Uuid = input.ReadInt64();
          break;
        }
        case 16: {
          BornAreaId = input.ReadInt32();
          break;
        }
        case 26: {
          // If field 3 occurs more than once in the input, each occurrence merges into the same
          // instance.
          if (baseData_ == null) {
            BaseData = new global::Romsg.AdventureGroupBaseInfo();
          }
          input.ReadMessage(BaseData);
          break;
        }
        case 34: {
          // Each occurrence of tag 34 in the input adds one PlayerBaseInfo to the end of the list.
          memberData_.AddEntriesFrom(ref input, _repeated_memberData_codec);
          break;
        }
        case 42: {
          applyData_.AddEntriesFrom(ref input, _repeated_applyData_codec);
          break;
        }
        case 58: {
          eventData_.AddEntriesFrom(ref input, _repeated_eventData_codec);
          break;
        }
        // ReadTag returns the decoded tag value, so the three wire bytes 248, 240, 4 arrive here
        // as 79992, which is 9999 << 3 with wire type 0.
        case 79992: {
          Ro3DefineSaveVersion = input.ReadInt64();
          break;
        }
        case 80000: {
          Ro3DefineDbTerm = input.ReadInt64();
          break;
        }
      }
  }
 }
 
}

#endregion Designer generated code
}
