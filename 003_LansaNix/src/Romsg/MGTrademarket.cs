/*
 * Protocol Buffers message classes for a listing record, TMSkuInfo, and a request,
 * TMPlayerCareReq. TMSkuInfo carries a nested PublicityParam message and a SkuStatus enum. Each
 * class pairs a static Parser and a Descriptor from MGTradeMarketReflection with one property per
 * field. WriteTo and MergeFrom(CodedInputStream) hand off to the library, which calls back into
 * InternalWriteTo and InternalMergeFrom. Writing skips fields at their default value, and
 * CalculateSize checks the same conditions so a length prefix matches the bytes. Unrecognised tags
 * are kept in _unknownFields and are written back, cloned, merged, compared and hashed with the
 * declared fields.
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
public sealed partial class TMSkuInfo : pb::IMessage<TMSkuInfo>, pb::IBufferMessage {
/// <summary>
/// Shared, stateless parser whose factory builds an empty TMSkuInfo; parsing then fills that
/// instance through InternalMergeFrom.
/// </summary>
private static readonly pb::MessageParser<TMSkuInfo> _parser = new pb::MessageParser<TMSkuInfo>(() => new TMSkuInfo());
/// <summary>
/// Holds wire fields whose tags this class does not recognise. It stays null until one is read or
/// merged in, and is written back after the known fields so those bytes survive a round trip.
/// </summary>
private pb::UnknownFieldSet _unknownFields;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pb::MessageParser<TMSkuInfo> Parser { get { return _parser; } }

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pbr::MessageDescriptor Descriptor {
// Index 0 binds this class to the first message type in the reflection descriptor. That order has
// to match the descriptor, since TMPlayerCareReq uses index 1.
get { return global::Romsg.MGTradeMarketReflection.Descriptor.MessageTypes[0]; }
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
pbr::MessageDescriptor pb::IMessage.Descriptor {
get { return Descriptor; }
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMSkuInfo() {
// Partial hook: if no other part of the class implements OnConstruction, the call compiles away
// and construction does nothing beyond the field initialisers.
OnConstruction();
}

partial void OnConstruction();

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMSkuInfo(TMSkuInfo other) : this() {
// Scalars and the immutable string are assigned directly. Item and PublicityParam go through
// Clone, so the copy gets its own nested instances rather than the same references, and a null
// nested message stays null.
skuUuid_ = other.skuUuid_;
item_ = other.item_ != null ? other.item_.Clone() : null;
ownerId_ = other.ownerId_;
price_ = other.price_;
status_ = other.status_;
publicityParam_ = other.publicityParam_ != null ? other.publicityParam_.Clone() : null;
// When the source has no unknown fields, the clone is null as well.
_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMSkuInfo Clone() {
return new TMSkuInfo(this);
}

/// <summary>Field number for the "SkuUuid" field.</summary>
public const int SkuUuidFieldNumber = 1;
/// <summary>
/// Starts as an empty string rather than null, so the Length checks in writing, hashing and merging
/// need no null guard.
/// </summary>
private string skuUuid_ = "";
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public string SkuUuid {
get { return skuUuid_; }
set {
// CheckNotNull throws ArgumentNullException on null, which keeps the non-null rule the Length
// checks depend on.
skuUuid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
}
}

/// <summary>Field number for the "Item" field.</summary>
public const int ItemFieldNumber = 2;
/// <summary>
/// Null means absent. A message field is written whenever it is non-null, even if every field
/// inside it is at its default.
/// </summary>
private global::Romsg.ItemBaseInfo item_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public global::Romsg.ItemBaseInfo Item {
get { return item_; }
set {
// No null check here, so assigning null removes the field from the output.
item_ = value;
}
}

/// <summary>Field number for the "OwnerId" field.</summary>
public const int OwnerIdFieldNumber = 3;
private long ownerId_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public long OwnerId {
get { return ownerId_; }
set {
ownerId_ = value;
}
}

/// <summary>Field number for the "Price" field.</summary>
public const int PriceFieldNumber = 4;
/// <summary>
/// Signed 64-bit value. Negative numbers are accepted, and each takes ten varint bytes on the wire
/// (see CalculateSize).
/// </summary>
private long price_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public long Price {
get { return price_; }
set {
price_ = value;
}
}

/// <summary>Field number for the "Status" field.</summary>
public const int StatusFieldNumber = 5;
/// <summary>
/// Defaults to None (0), the one value that writing, hashing and merging treat as unset.
/// </summary>
private global::Romsg.TMSkuInfo.Types.SkuStatus status_ = global::Romsg.TMSkuInfo.Types.SkuStatus.None;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public global::Romsg.TMSkuInfo.Types.SkuStatus Status {
get { return status_; }
set {
status_ = value;
}
}

/// <summary>Field number for the "PublicityParam" field.</summary>
public const int PublicityParamFieldNumber = 6;
private global::Romsg.TMSkuInfo.Types.PublicityParam publicityParam_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public global::Romsg.TMSkuInfo.Types.PublicityParam PublicityParam {
get { return publicityParam_; }
set {
publicityParam_ = value;
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override bool Equals(object other) {
// The as-cast turns an object of any other type into null, and the typed overload then returns
// false.
return Equals(other as TMSkuInfo);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public bool Equals(TMSkuInfo other) {
if (ReferenceEquals(other, null)) {
return false;
}
if (ReferenceEquals(other, this)) {
return true;
}
// Compares every field. Nested messages use object.Equals, so two null fields are equal, but null
// and an empty instance are not, even though both serialize to nothing.
if (SkuUuid != other.SkuUuid) return false;
if (!object.Equals(Item, other.Item)) return false;
if (OwnerId != other.OwnerId) return false;
if (Price != other.Price) return false;
if (Status != other.Status) return false;
if (!object.Equals(PublicityParam, other.PublicityParam)) return false;
// Unknown fields count as well: two messages with identical declared fields differ if only one
// carried an unrecognised tag.
return Equals(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override int GetHashCode() {
int hash = 1;
// Starts at 1 and XORs in only non-default fields, so equal messages hash alike. Because XOR can
// cancel, OwnerId 5 with Price 5 hashes the same as both zero; Equals still tells those apart.
if (SkuUuid.Length != 0) hash ^= SkuUuid.GetHashCode();
if (item_ != null) hash ^= Item.GetHashCode();
if (OwnerId != 0L) hash ^= OwnerId.GetHashCode();
if (Price != 0L) hash ^= Price.GetHashCode();
if (Status != global::Romsg.TMSkuInfo.Types.SkuStatus.None) hash ^= Status.GetHashCode();
if (publicityParam_ != null) hash ^= PublicityParam.GetHashCode();
if (_unknownFields != null) {
hash ^= _unknownFields.GetHashCode();
}
return hash;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override string ToString() {
// Renders the message as JSON through JsonFormatter's diagnostic form. The DebuggerDisplay
// attribute on the class shows this text.
return pb::JsonFormatter.ToDiagnosticString(this);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void WriteTo(pb::CodedOutputStream output) {
// WriteRawMessage routes back into InternalWriteTo below.
output.WriteRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
// Fields go out in field-number order. Each tag byte is the field number shifted left three bits
// plus the wire type; for example 10 = 1<<3 | 2, a length-delimited string.
if (SkuUuid.Length != 0) {
output.WriteRawTag(10);
output.WriteString(SkuUuid);
}
if (item_ != null) {
// 18 = 2<<3 | 2. The nested ItemBaseInfo is written with a length prefix followed by its own
// bytes.
output.WriteRawTag(18);
output.WriteMessage(Item);
}
if (OwnerId != 0L) {
// 24 = 3<<3 | 0, a varint. Both OwnerId and Price (32 = 4<<3 | 0) are skipped when they are zero.
output.WriteRawTag(24);
output.WriteInt64(OwnerId);
}
if (Price != 0L) {
output.WriteRawTag(32);
output.WriteInt64(Price);
}
if (Status != global::Romsg.TMSkuInfo.Types.SkuStatus.None) {
// 40 = 5<<3 | 0. The enum goes out as its integer value as a varint.
output.WriteRawTag(40);
output.WriteEnum((int) Status);
}
if (publicityParam_ != null) {
// 50 = 6<<3 | 2, length-delimited like Item.
output.WriteRawTag(50);
output.WriteMessage(PublicityParam);
}
if (_unknownFields != null) {
// Unknown fields are appended last, unchanged, after all the known ones.
_unknownFields.WriteTo(ref output);
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public int CalculateSize() {
int size = 0;
if (SkuUuid.Length != 0) {
// Each present field costs one tag byte, since every tag here is below 128, plus its payload. For
// SkuUuid "abc", ComputeStringSize returns 1 length byte plus 3 data bytes = 4, so the field adds
// 5.
size += 1 + pb::CodedOutputStream.ComputeStringSize(SkuUuid);
}
if (item_ != null) {
size += 1 + pb::CodedOutputStream.ComputeMessageSize(Item);
}
if (OwnerId != 0L) {
// Varint length grows with magnitude. OwnerId 300 needs 2 bytes, for 3 in total, while any
// negative value needs 10, for 11.
size += 1 + pb::CodedOutputStream.ComputeInt64Size(OwnerId);
}
if (Price != 0L) {
size += 1 + pb::CodedOutputStream.ComputeInt64Size(Price);
}
if (Status != global::Romsg.TMSkuInfo.Types.SkuStatus.None) {
size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
}
if (publicityParam_ != null) {
size += 1 + pb::CodedOutputStream.ComputeMessageSize(PublicityParam);
}
if (_unknownFields != null) {
size += _unknownFields.CalculateSize();
}
// The result has to equal the byte count InternalWriteTo produces, because it is used for length
// prefixes; both methods test the same conditions in the same order.
return size;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(TMSkuInfo other) {
// Merging from null leaves this message unchanged.
if (other == null) {
return;
}
// Scalars are overwritten only when the other side holds a non-default value. A merge therefore
// cannot reset a field to empty, 0 or None; only direct assignment can.
if (other.SkuUuid.Length != 0) {
SkuUuid = other.SkuUuid;
}
if (other.item_ != null) {
// Nested messages merge recursively. An instance is created first when this side has none, so
// fields set only on this side's nested message are kept.
if (item_ == null) {
Item = new global::Romsg.ItemBaseInfo();
}
Item.MergeFrom(other.Item);
}
if (other.OwnerId != 0L) {
OwnerId = other.OwnerId;
}
if (other.Price != 0L) {
Price = other.Price;
}
if (other.Status != global::Romsg.TMSkuInfo.Types.SkuStatus.None) {
Status = other.Status;
}
if (other.publicityParam_ != null) {
if (publicityParam_ == null) {
PublicityParam = new global::Romsg.TMSkuInfo.Types.PublicityParam();
}
PublicityParam.MergeFrom(other.PublicityParam);
}
// Unknown fields from both messages are combined into this one.
_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(pb::CodedInputStream input) {
// ReadRawMessage calls InternalMergeFrom below. Values already set stay unless the input contains
// those fields.
input.ReadRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
uint tag;
// ReadTag returns 0 at the end of the input or the current length limit, which ends the loop.
while ((tag = input.ReadTag()) != 0) {
// The low three bits hold the wire type. Type 4 marks the end of a group and stops reading this
// message's fields.
if ((tag & 7) == 4) {
// Abort on any end group tag.
return;
}
switch(tag) {
default:
// Any tag not listed below, including a known field number sent with an unexpected wire type, is
// stored rather than rejected.
_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
break;
case 10: {
// If the same scalar tag appears twice, the later value wins.
SkuUuid = input.ReadString();
break;
}
case 18: {
// A repeated tag 18 merges into the Item already read instead of replacing it.
if (item_ == null) {
Item = new global::Romsg.ItemBaseInfo();
}
input.ReadMessage(Item);
break;
}
case 24: {
OwnerId = input.ReadInt64();
break;
}
case 32: {
Price = input.ReadInt64();
break;
}
case 40: {
// The integer is cast without a range check. An undeclared number such as 7 is kept as SkuStatus 7
// and written back as-is.
Status = (global::Romsg.TMSkuInfo.Types.SkuStatus) input.ReadEnum();
break;
}
case 50: {
if (publicityParam_ == null) {
PublicityParam = new global::Romsg.TMSkuInfo.Types.PublicityParam();
}
input.ReadMessage(PublicityParam);
break;
}
}
}
}

#region Nested types
/// <summary>Container for nested types declared in the TMSkuInfo message type.</summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static partial class Types {
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class PublicityParam : pb::IMessage<PublicityParam>, pb::IBufferMessage {
/// <summary>
/// Parser for the nested message; it produces empty PublicityParam instances to be filled by
/// InternalMergeFrom.
/// </summary>
private static readonly pb::MessageParser<PublicityParam> _parser = new pb::MessageParser<PublicityParam>(() => new PublicityParam());
private pb::UnknownFieldSet _unknownFields;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pb::MessageParser<PublicityParam> Parser { get { return _parser; } }

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pbr::MessageDescriptor Descriptor {
// Looked up as the first nested type under TMSkuInfo's descriptor, not in the file's top-level
// list.
get { return global::Romsg.TMSkuInfo.Descriptor.NestedTypes[0]; }
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
pbr::MessageDescriptor pb::IMessage.Descriptor {
get { return Descriptor; }
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public PublicityParam() {
OnConstruction();
}

partial void OnConstruction();

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public PublicityParam(PublicityParam other) : this() {
// Both fields are longs, so member assignment plus cloning the unknown fields gives an independent
// copy.
endPublicityTime_ = other.endPublicityTime_;
endPublicityRoll_ = other.endPublicityRoll_;
_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public PublicityParam Clone() {
return new PublicityParam(this);
}

/// <summary>Field number for the "EndPublicityTime" field.</summary>
public const int EndPublicityTimeFieldNumber = 1;
/// <summary>
/// Zero counts as unset and is not serialized.
/// </summary>
private long endPublicityTime_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public long EndPublicityTime {
get { return endPublicityTime_; }
set {
endPublicityTime_ = value;
}
}

/// <summary>Field number for the "EndPublicityRoll" field.</summary>
public const int EndPublicityRollFieldNumber = 2;
private long endPublicityRoll_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public long EndPublicityRoll {
get { return endPublicityRoll_; }
set {
endPublicityRoll_ = value;
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override bool Equals(object other) {
return Equals(other as PublicityParam);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public bool Equals(PublicityParam other) {
if (ReferenceEquals(other, null)) {
return false;
}
if (ReferenceEquals(other, this)) {
return true;
}
// Compares both longs, then the unknown fields, as TMSkuInfo does.
if (EndPublicityTime != other.EndPublicityTime) return false;
if (EndPublicityRoll != other.EndPublicityRoll) return false;
return Equals(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override int GetHashCode() {
int hash = 1;
// Only non-zero fields enter the XOR, so a message with both fields at zero and no unknown fields
// hashes to 1.
if (EndPublicityTime != 0L) hash ^= EndPublicityTime.GetHashCode();
if (EndPublicityRoll != 0L) hash ^= EndPublicityRoll.GetHashCode();
if (_unknownFields != null) {
hash ^= _unknownFields.GetHashCode();
}
return hash;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override string ToString() {
return pb::JsonFormatter.ToDiagnosticString(this);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void WriteTo(pb::CodedOutputStream output) {
output.WriteRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
if (EndPublicityTime != 0L) {
// 8 = 1<<3 | 0 and, below, 16 = 2<<3 | 0: both fields are varints.
output.WriteRawTag(8);
output.WriteInt64(EndPublicityTime);
}
if (EndPublicityRoll != 0L) {
output.WriteRawTag(16);
output.WriteInt64(EndPublicityRoll);
}
if (_unknownFields != null) {
_unknownFields.WriteTo(ref output);
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public int CalculateSize() {
int size = 0;
if (EndPublicityTime != 0L) {
// For EndPublicityTime 1, this adds 1 tag byte plus 1 varint byte = 2.
size += 1 + pb::CodedOutputStream.ComputeInt64Size(EndPublicityTime);
}
if (EndPublicityRoll != 0L) {
size += 1 + pb::CodedOutputStream.ComputeInt64Size(EndPublicityRoll);
}
if (_unknownFields != null) {
size += _unknownFields.CalculateSize();
}
return size;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(PublicityParam other) {
if (other == null) {
return;
}
// Zero values in other are ignored, so a merge cannot clear either field.
if (other.EndPublicityTime != 0L) {
EndPublicityTime = other.EndPublicityTime;
}
if (other.EndPublicityRoll != 0L) {
EndPublicityRoll = other.EndPublicityRoll;
}
_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(pb::CodedInputStream input) {
input.ReadRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
uint tag;
while ((tag = input.ReadTag()) != 0) {
// Same end-of-group check as in TMSkuInfo: wire type 4 ends the loop.
if ((tag & 7) == 4) {
// Abort on any end group tag.
return;
}
switch(tag) {
default:
_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
break;
// Tags 8 and 16 map to fields 1 and 2. Any other tag goes into the unknown fields.
case 8: {
EndPublicityTime = input.ReadInt64();
break;
}
case 16: {
EndPublicityRoll = input.ReadInt64();
break;
}
}
}
}

}

#region Enums
/// <summary>
///*
/// SkuInfo
/// </summary>
public enum SkuStatus {
/// <summary>
/// None = 0 is Status's default, so a status of None never appears on the wire. OriginalName keeps
/// the schema name for JSON and reflection lookups.
/// </summary>
[pbr::OriginalName("SkuStatus_None")] None = 0,
/// <summary>
/// Publicity is the only other declared value; writing emits any non-zero status.
/// </summary>
[pbr::OriginalName("SkuStatus_Publicity")] Publicity = 1,
}

#endregion
}
#endregion

}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class TMPlayerCareReq : pb::IMessage<TMPlayerCareReq>, pb::IBufferMessage {
/// <summary>
/// Shared parser that builds empty TMPlayerCareReq instances for InternalMergeFrom to fill.
/// </summary>
private static readonly pb::MessageParser<TMPlayerCareReq> _parser = new pb::MessageParser<TMPlayerCareReq>(() => new TMPlayerCareReq());
private pb::UnknownFieldSet _unknownFields;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pb::MessageParser<TMPlayerCareReq> Parser { get { return _parser; } }

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public static pbr::MessageDescriptor Descriptor {
// Index 1: the second message type in the same reflection descriptor.
get { return global::Romsg.MGTradeMarketReflection.Descriptor.MessageTypes[1]; }
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
pbr::MessageDescriptor pb::IMessage.Descriptor {
get { return Descriptor; }
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMPlayerCareReq() {
OnConstruction();
}

partial void OnConstruction();

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMPlayerCareReq(TMPlayerCareReq other) : this() {
// Every field is a bool, long or immutable string, so plain assignment gives an independent copy.
isAdd_ = other.isAdd_;
itemEntry_ = other.itemEntry_;
skuUuid_ = other.skuUuid_;
isPublicity_ = other.isPublicity_;
_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public TMPlayerCareReq Clone() {
return new TMPlayerCareReq(this);
}

/// <summary>Field number for the "IsAdd" field.</summary>
public const int IsAddFieldNumber = 1;
/// <summary>
/// False is the default and is never written.
/// </summary>
private bool isAdd_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public bool IsAdd {
get { return isAdd_; }
set {
isAdd_ = value;
}
}

/// <summary>Field number for the "ItemEntry" field.</summary>
public const int ItemEntryFieldNumber = 2;
private long itemEntry_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public long ItemEntry {
get { return itemEntry_; }
set {
itemEntry_ = value;
}
}

/// <summary>Field number for the "SkuUuid" field.</summary>
public const int SkuUuidFieldNumber = 3;
private string skuUuid_ = "";
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public string SkuUuid {
get { return skuUuid_; }
set {
// Rejects null with ArgumentNullException, keeping the Length checks below valid.
skuUuid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
}
}

/// <summary>Field number for the "IsPublicity" field.</summary>
public const int IsPublicityFieldNumber = 4;
private bool isPublicity_;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public bool IsPublicity {
get { return isPublicity_; }
set {
isPublicity_ = value;
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override bool Equals(object other) {
return Equals(other as TMPlayerCareReq);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public bool Equals(TMPlayerCareReq other) {
if (ReferenceEquals(other, null)) {
return false;
}
if (ReferenceEquals(other, this)) {
return true;
}
// Compares all four fields, then the unknown fields.
if (IsAdd != other.IsAdd) return false;
if (ItemEntry != other.ItemEntry) return false;
if (SkuUuid != other.SkuUuid) return false;
if (IsPublicity != other.IsPublicity) return false;
return Equals(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override int GetHashCode() {
int hash = 1;
// Only true contributes to the hash; false counts as unset.
if (IsAdd != false) hash ^= IsAdd.GetHashCode();
if (ItemEntry != 0L) hash ^= ItemEntry.GetHashCode();
if (SkuUuid.Length != 0) hash ^= SkuUuid.GetHashCode();
if (IsPublicity != false) hash ^= IsPublicity.GetHashCode();
if (_unknownFields != null) {
hash ^= _unknownFields.GetHashCode();
}
return hash;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public override string ToString() {
return pb::JsonFormatter.ToDiagnosticString(this);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void WriteTo(pb::CodedOutputStream output) {
output.WriteRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
if (IsAdd != false) {
// 8 = 1<<3 | 0. A bool goes out as a one-byte varint, 1 for true.
output.WriteRawTag(8);
output.WriteBool(IsAdd);
}
if (ItemEntry != 0L) {
output.WriteRawTag(16);
output.WriteInt64(ItemEntry);
}
if (SkuUuid.Length != 0) {
// 26 = 3<<3 | 2, length-delimited. 32 = 4<<3 | 0 below is another varint bool.
output.WriteRawTag(26);
output.WriteString(SkuUuid);
}
if (IsPublicity != false) {
output.WriteRawTag(32);
output.WriteBool(IsPublicity);
}
if (_unknownFields != null) {
_unknownFields.WriteTo(ref output);
}
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public int CalculateSize() {
int size = 0;
if (IsAdd != false) {
// A bool always takes one varint byte, so a true flag costs tag plus value = 2 bytes.
size += 1 + 1;
}
if (ItemEntry != 0L) {
size += 1 + pb::CodedOutputStream.ComputeInt64Size(ItemEntry);
}
if (SkuUuid.Length != 0) {
size += 1 + pb::CodedOutputStream.ComputeStringSize(SkuUuid);
}
if (IsPublicity != false) {
size += 1 + 1;
}
if (_unknownFields != null) {
size += _unknownFields.CalculateSize();
}
return size;
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(TMPlayerCareReq other) {
if (other == null) {
return;
}
// A merge can set IsAdd to true but cannot set it back to false.
if (other.IsAdd != false) {
IsAdd = other.IsAdd;
}
if (other.ItemEntry != 0L) {
ItemEntry = other.ItemEntry;
}
if (other.SkuUuid.Length != 0) {
SkuUuid = other.SkuUuid;
}
if (other.IsPublicity != false) {
IsPublicity = other.IsPublicity;
}
_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public void MergeFrom(pb::CodedInputStream input) {
input.ReadRawMessage(this);
}
[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
uint tag;
// Reads tags until ReadTag returns 0 at the end of the input.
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
// ReadBool gives true for any non-zero varint, so IsAdd is set from whatever value the sender
// wrote.
IsAdd = input.ReadBool();
break;
}
case 16: {
ItemEntry = input.ReadInt64();
break;
}
case 26: {
// As in TMSkuInfo, the last SkuUuid in the input wins.
SkuUuid = input.ReadString();
break;
}
case 32: {
IsPublicity = input.ReadBool();
break;
}
}
}
}

}

#endregion

}

#endregion Designer generated code
