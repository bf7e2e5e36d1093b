/*
 * Holds one protobuf message with five fields (an enum, two floats and two nested messages) and
 * converts it to and from the wire format through the Google.Protobuf runtime. WriteTo and
 * MergeFrom(CodedInputStream) hand off to the IBufferMessage methods below, and CalculateSize must
 * count exactly the bytes InternalWriteTo writes. Writing, sizing, hashing and merging treat a
 * zero scalar or null message as unset, and bytes for unrecognised fields are kept and written
 * back out.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class CustomForceField : IMessage<CustomForceField>, IDeepCloneable<CustomForceField>, IBufferMessage {
  /// <summary>
  /// Stays null until a parse or merge meets an unrecognised field.
  /// </summary>
  private UnknownFieldSet? _unknownFields;
  public const int FieldTypeFieldNumber = 1;
  public const int ForceDirFieldNumber = 2;
  public const int ForceTargetPosFieldNumber = 3;
  public const int ForceSpeedFieldNumber = 4;
  public const int ForceRangeInfoFieldNumber = 5;
  public static MessageParser<CustomForceField> Parser { get; } = new(() => new CustomForceField());
  /// <summary>
  /// Found by position 70 in the MGSceneReflection descriptor's message list, so it depends on that
  /// list's order.
  /// </summary>
  public static MessageDescriptor Descriptor => MGSceneReflection.Descriptor.MessageTypes[70];
  MessageDescriptor IMessage.Descriptor => Descriptor;
  public CustomForceField() { }
  public CustomForceField(CustomForceField other) : this() {
    FieldType = other.FieldType;
    ForceDir = other.ForceDir;
    // Nested messages are cloned rather than shared, so later edits to the copy do not reach
    // other.
    ForceTargetPos = other.ForceTargetPos?.Clone();
    ForceSpeed = other.ForceSpeed;
    ForceRangeInfo = other.ForceRangeInfo?.Clone();
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }
  public ForceFieldType FieldType { get; set; }
  public float ForceDir { get; set; }
  public Vec3? ForceTargetPos { get; set; }
  public float ForceSpeed { get; set; }
  public ShapeRange? ForceRangeInfo { get; set; }
  public CustomForceField Clone() => new(this);
  /// <summary>
  /// Floats are compared by bit pattern, so two NaNs with the same bits are equal while 0.0 and
  /// -0.0 are not.
  /// </summary>
  public bool Equals(CustomForceField? other) => other is not null && (ReferenceEquals(other, this) || (FieldType == other.FieldType && ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(ForceDir, other.ForceDir) && Equals(ForceTargetPos, other.ForceTargetPos) && ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(ForceSpeed, other.ForceSpeed) && Equals(ForceRangeInfo, other.ForceRangeInfo) && Equals(_unknownFields, other._unknownFields)));
  public override bool Equals(object? other) => other is CustomForceField x && Equals(x);
  public override int GetHashCode() {
    var hash = 1;
    // Only non-default fields are XORed in, starting from 1, so a message with nothing set hashes
    // to 1.
    if (FieldType != 0) hash ^= FieldType.GetHashCode();
    if (ForceDir != 0) hash ^= ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(ForceDir);
    if (ForceTargetPos != null) hash ^= ForceTargetPos.GetHashCode();
    if (ForceSpeed != 0) hash ^= ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(ForceSpeed);
    if (ForceRangeInfo != null) hash ^= ForceRangeInfo.GetHashCode();
    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
    return hash;
  }
  public override string ToString() => JsonFormatter.ToDiagnosticString(this);
  public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);
  void IBufferMessage.InternalWriteTo(ref WriteContext output) {
    // Each tag is the field number shifted left three bits plus the wire type: 8 is field 1
    // varint, 21 is field 2 fixed 32-bit (2<<3|5), 26 is field 3 length-delimited, 37 is field 4
    // fixed 32-bit, and 42 is field 5 length-delimited.
    if (FieldType != 0) { output.WriteRawTag(8); output.WriteEnum((int)FieldType); }
    if (ForceDir != 0) { output.WriteRawTag(21); output.WriteFloat(ForceDir); }
    if (ForceTargetPos != null) { output.WriteRawTag(26); output.WriteMessage(ForceTargetPos); }
    if (ForceSpeed != 0) { output.WriteRawTag(37); output.WriteFloat(ForceSpeed); }
    if (ForceRangeInfo != null) { output.WriteRawTag(42); output.WriteMessage(ForceRangeInfo); }
    _unknownFields?.WriteTo(ref output);
  }
  public int CalculateSize() {
    var size = 0;
    if (FieldType != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)FieldType);
    // One tag byte plus four bytes of float, so a non-zero float adds 5.
    if (ForceDir != 0) size += 5;
    if (ForceTargetPos != null) size += 1 + CodedOutputStream.ComputeMessageSize(ForceTargetPos);
    if (ForceSpeed != 0) size += 5;
    if (ForceRangeInfo != null) size += 1 + CodedOutputStream.ComputeMessageSize(ForceRangeInfo);
    if (_unknownFields != null) size += _unknownFields.CalculateSize();
    return size;
  }
  public void MergeFrom(CustomForceField other) {
    if (other == null) return;
    if (other.FieldType != 0) FieldType = other.FieldType;
    if (other.ForceDir != 0) ForceDir = other.ForceDir;
    // An incoming nested message is merged field by field into the existing one, which is created
    // empty if absent, rather than replacing it.
    if (other.ForceTargetPos != null) { ForceTargetPos ??= new(); ForceTargetPos.MergeFrom(other.ForceTargetPos); }
    if (other.ForceSpeed != 0) ForceSpeed = other.ForceSpeed;
    if (other.ForceRangeInfo != null) { ForceRangeInfo ??= new(); ForceRangeInfo.MergeFrom(other.ForceRangeInfo); }
    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }
  public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);
  void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
    while (input.ReadTag() is uint tag && tag != 0) {
      // Wire type 4 is an end-group tag, which ends this message when it is read as a group.
      if ((tag & 7) == 4) return;
      switch (tag) {
        case 8: FieldType = (ForceFieldType)input.ReadEnum(); break;
        case 21: ForceDir = input.ReadFloat(); break;
        // A repeated occurrence of field 3 merges into the Vec3 already read instead of replacing
        // it.
        case 26: ForceTargetPos ??= new(); input.ReadMessage(ForceTargetPos); break;
        case 37: ForceSpeed = input.ReadFloat(); break;
        case 42: ForceRangeInfo ??= new(); input.ReadMessage(ForceRangeInfo); break;
        // Any other tag, including a known field number with an unexpected wire type, is stored as
        // an unknown field.
        default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
      }
    }
  }
}
