/*
 * Carries a six-field protobuf response of integer and enum values and converts it to and from the
 * wire format through the Google.Protobuf runtime. Serialization enters at WriteTo or
 * MergeFrom(CodedInputStream) and runs through the IBufferMessage methods, and CalculateSize must
 * match byte for byte what InternalWriteTo emits. Zero values count as unset: they are skipped
 * when writing, sizing, hashing and merging, while unrecognised fields survive a read and are
 * written back.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class SwitchSceneLineResp : IMessage<SwitchSceneLineResp>, IDeepCloneable<SwitchSceneLineResp>, IBufferMessage {
  private UnknownFieldSet? _unknownFields;
  public const int ResultFieldNumber = 1;
  public const int SceneEntryFieldNumber = 2;
  public const int SceneIDFieldNumber = 3;
  public const int LinenumFieldNumber = 4;
  public const int ReasonFieldNumber = 5;
  public const int ESourceFieldNumber = 6;
  public static MessageParser<SwitchSceneLineResp> Parser { get; } = new(() => new SwitchSceneLineResp());
  /// <summary>
  /// Found by position 69 in the MGSceneReflection descriptor's message list.
  /// </summary>
  public static MessageDescriptor Descriptor => MGSceneReflection.Descriptor.MessageTypes[69];
  MessageDescriptor IMessage.Descriptor => Descriptor;
  public SwitchSceneLineResp() { }
  /// <summary>
  /// Every field is a value type, so a field-by-field copy gives an independent clone, and only the
  /// unknown field set needs its own Clone.
  /// </summary>
  public SwitchSceneLineResp(SwitchSceneLineResp other) : this() {
    Result = other.Result;
    SceneEntry = other.SceneEntry;
    SceneID = other.SceneID;
    Linenum = other.Linenum;
    Reason = other.Reason;
    ESource = other.ESource;
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }
  public int Result { get; set; }
  public long SceneEntry { get; set; }
  public long SceneID { get; set; }
  public int Linenum { get; set; }
  public SwitchSceneReasonType Reason { get; set; }
  public SwitchSceneSourceType ESource { get; set; }
  public SwitchSceneLineResp Clone() => new(this);
  public bool Equals(SwitchSceneLineResp? other) => other is not null && (ReferenceEquals(other, this) || (Result == other.Result && SceneEntry == other.SceneEntry && SceneID == other.SceneID && Linenum == other.Linenum && Reason == other.Reason && ESource == other.ESource && Equals(_unknownFields, other._unknownFields)));
  public override bool Equals(object? other) => other is SwitchSceneLineResp x && Equals(x);
  /// <summary>
  /// Equal messages hash alike because only default values are skipped, and those match on both
  /// sides.
  /// </summary>
  public override int GetHashCode() {
    var hash = 1;
    if (Result != 0) hash ^= Result.GetHashCode();
    if (SceneEntry != 0) hash ^= SceneEntry.GetHashCode();
    if (SceneID != 0) hash ^= SceneID.GetHashCode();
    if (Linenum != 0) hash ^= Linenum.GetHashCode();
    if (Reason != 0) hash ^= Reason.GetHashCode();
    if (ESource != 0) hash ^= ESource.GetHashCode();
    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
    return hash;
  }
  public override string ToString() => JsonFormatter.ToDiagnosticString(this);
  public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);
  void IBufferMessage.InternalWriteTo(ref WriteContext output) {
    // All six fields use wire type 0 (varint), so each tag is the field number times 8: 8, 16, 24,
    // 32, 40 and 48.
    if (Result != 0) { output.WriteRawTag(8); output.WriteInt32(Result); }
    if (SceneEntry != 0) { output.WriteRawTag(16); output.WriteInt64(SceneEntry); }
    if (SceneID != 0) { output.WriteRawTag(24); output.WriteInt64(SceneID); }
    if (Linenum != 0) { output.WriteRawTag(32); output.WriteInt32(Linenum); }
    if (Reason != 0) { output.WriteRawTag(40); output.WriteEnum((int)Reason); }
    if (ESource != 0) { output.WriteRawTag(48); output.WriteEnum((int)ESource); }
    _unknownFields?.WriteTo(ref output);
  }
  public int CalculateSize() {
    var size = 0;
    // Varint size grows with magnitude: Result = 1 costs one tag byte plus one value byte, while
    // SceneID = 300 costs one plus two because 300 needs two 7-bit groups.
    if (Result != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Result);
    if (SceneEntry != 0) size += 1 + CodedOutputStream.ComputeInt64Size(SceneEntry);
    if (SceneID != 0) size += 1 + CodedOutputStream.ComputeInt64Size(SceneID);
    if (Linenum != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Linenum);
    // A negative int32 or enum is sign-extended and takes 10 value bytes.
    if (Reason != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)Reason);
    if (ESource != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)ESource);
    if (_unknownFields != null) size += _unknownFields.CalculateSize();
    return size;
  }
  public void MergeFrom(SwitchSceneLineResp other) {
    if (other == null) return;
    // Only non-zero values from other overwrite this message, so a merge cannot reset a field to
    // zero.
    if (other.Result != 0) Result = other.Result;
    if (other.SceneEntry != 0) SceneEntry = other.SceneEntry;
    if (other.SceneID != 0) SceneID = other.SceneID;
    if (other.Linenum != 0) Linenum = other.Linenum;
    if (other.Reason != 0) Reason = other.Reason;
    if (other.ESource != 0) ESource = other.ESource;
    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }
  public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);
  void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
    while (input.ReadTag() is uint tag && tag != 0) {
      // An end-group tag (wire type 4) stops reading and returns to the caller.
      if ((tag & 7) == 4) return;
      switch (tag) {
        case 8: Result = input.ReadInt32(); break;
        case 16: SceneEntry = input.ReadInt64(); break;
        case 24: SceneID = input.ReadInt64(); break;
        case 32: Linenum = input.ReadInt32(); break;
        // The enum is cast without a range check, so numbers outside the declared members are kept
        // as they are.
        case 40: Reason = (SwitchSceneReasonType)input.ReadEnum(); break;
        case 48: ESource = (SwitchSceneSourceType)input.ReadEnum(); break;
        // Unlisted tags, such as field 1 sent with a non-varint wire type, are kept in
        // _unknownFields.
        default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
      }
    }
  }
}
