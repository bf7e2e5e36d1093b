/*
 * Defines three protobuf message classes for skill notifications: DamageStatisticsNotify holds a
 * list of DamageStatistics, SkillInterruptedInfo holds an interrupt kind and an id, and
 * SkillEndNotify holds ids, an end type, a result, a list of longs, an optional nested
 * SkillInterruptedInfo and a flag. Each class writes itself through WriteTo, which reaches
 * InternalWriteTo, and reads through MergeFrom(CodedInputStream), which reaches InternalMergeFrom.
 * CalculateSize mirrors the write path byte for byte. SkillEndNotify relies on
 * SkillInterruptedInfo's Clone, Equals and MergeFrom for its nested field. Tags a class does not
 * know are kept in _unknownFields and written back out, so a parse-and-write round trip keeps
 * them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg;

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DamageStatisticsNotify : pb::IMessage<DamageStatisticsNotify>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers; it builds each instance through the parameterless
  /// constructor, so OnConstruction also runs for parsed messages.
  /// </summary>
  private static readonly pb::MessageParser<DamageStatisticsNotify> _parser = new pb::MessageParser<DamageStatisticsNotify>(() => new DamageStatisticsNotify());
  /// <summary>
  /// Stays null until an unrecognised field is parsed or merged in; every null check on it below
  /// depends on that.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pb::MessageParser<DamageStatisticsNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 8 is this message's position in the MGSkillReflection descriptor's message list; if
    // the order there differs, reflection and JSON output describe the wrong type.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[8]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Partial hook; when no other part of the class supplies a body, the calls in the constructors
  /// do nothing.
  /// </summary>
  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public DamageStatisticsNotify() {
    OnConstruction();
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public DamageStatisticsNotify(DamageStatisticsNotify other) : this() {
    // Clone gives the copy its own list, so adding or removing entries on the copy leaves the
    // source's Damages unchanged.
    damages_ = other.damages_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public DamageStatisticsNotify Clone() {
    return new DamageStatisticsNotify(this);
  }

  /// <summary>Field number for the "damages" field.</summary>
  public const int DamagesFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2, since (1&lt;&lt;3)|2 = 10; each DamageStatistics element
  /// is written length-delimited under it and read back with DamageStatistics.Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.DamageStatistics> _repeated_damages_codec
      = pb::FieldCodec.ForMessage(10, global::Romsg.DamageStatistics.Parser);
  /// <summary>
  /// Readonly and exposed only by a getter, so the list is never null and callers change its
  /// contents in place.
  /// </summary>
  private readonly pbc::RepeatedField<global::Romsg.DamageStatistics> damages_ = new pbc::RepeatedField<global::Romsg.DamageStatistics>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<global::Romsg.DamageStatistics> Damages {
    get { return damages_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override bool Equals(object other) {
    // The as-cast gives null for any other type, and the typed overload then returns false.
    return Equals(other as DamageStatisticsNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public bool Equals(DamageStatisticsNotify other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // RepeatedField equality compares elements pairwise in order, so the same entries in a
    // different order make two messages unequal.
    if(!damages_.Equals(other.damages_)) return false;
    // Unknown fields take part in equality, so messages with equal Damages but different
    // unrecognised data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // The list is hashed even when empty, unlike the scalar fields of the other classes, which are
    // skipped at their defaults.
    hash ^= damages_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override string ToString() {
    // Produces JSON text for logging and debugging; it is not the binary form that WriteTo
    // produces.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage ends up in InternalWriteTo below, which holds the real field-by-field
    // encoding.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // An empty list writes nothing; each element becomes tag 10, its length, then its bytes.
    damages_.WriteTo(ref output, _repeated_damages_codec);
    if (_unknownFields != null) {
      // Unknown fields go after the known ones, so data this class cannot read is still passed on
      // when the message is written again.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public int CalculateSize() {
    int size = 0;
    // Must stay in step with InternalWriteTo: a field written there but not counted here gives a
    // wrong length prefix when this message is nested in another.
    size += damages_.CalculateSize(_repeated_damages_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(DamageStatisticsNotify other) {
    if (other == null) {
      return;
    }
    // Merging appends rather than replaces: merging a message with 2 entries into one with 3
    // leaves 5, with no check for duplicates.
    damages_.Add(other.damages_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group; returning here lets an enclosing group parse stop at
    // its end marker.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag not matched below, including field 1 sent with a wrong wire type, is kept in
          // unknown fields rather than dropped or rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Every occurrence of tag 10 appends one more element, so entries spread through the
          // input accumulate in the order read.
          damages_.AddEntriesFrom(ref input, _repeated_damages_codec);
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class SkillInterruptedInfo : pb::IMessage<SkillInterruptedInfo>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SkillInterruptedInfo> _parser = new pb::MessageParser<SkillInterruptedInfo>(() => new SkillInterruptedInfo());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pb::MessageParser<SkillInterruptedInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 9 ties this class to the next message in the same MGSkillReflection descriptor list.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[9]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillInterruptedInfo() {
    OnConstruction();
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillInterruptedInfo(SkillInterruptedInfo other) : this() {
    type_ = other.type_;
    interruptedId_ = other.interruptedId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillInterruptedInfo Clone() {
    return new SkillInterruptedInfo(this);
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 1;
  /// <summary>
  /// None (0) is the default, both for a new instance and for input that omits field 1.
  /// </summary>
  private global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType type_ = global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "interruptedId" field.</summary>
  public const int InterruptedIdFieldNumber = 2;
  private long interruptedId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public long InterruptedId {
    get { return interruptedId_; }
    set {
      interruptedId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SkillInterruptedInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public bool Equals(SkillInterruptedInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Both scalar fields are compared by value, then unknown fields, the same three parts the hash
    // uses.
    if (Type != other.Type) return false;
    if (InterruptedId != other.InterruptedId) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Fields at their default are left out of the hash, matching how they are left off the wire.
    if (Type != global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None) hash ^= Type.GetHashCode();
    if (InterruptedId != 0L) hash ^= InterruptedId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // A Type of None and an InterruptedId of 0 are not written at all, so a reader cannot tell
    // them from fields that were never set; tag 8 is field 1 as a varint.
    if (Type != global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None) {
      output.WriteRawTag(8);
      output.WriteEnum((int) Type);
    }
    if (InterruptedId != 0L) {
      // Tag 16 is (2<<3)|0, field 2 as a varint; a negative id takes ten varint bytes.
      output.WriteRawTag(16);
      output.WriteInt64(InterruptedId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Type != global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None) {
      // One byte for tag 8 plus the enum's varint size; for example Move (3) costs 1+1 = 2 bytes.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (InterruptedId != 0L) {
      // For example an InterruptedId of 300 needs two varint bytes, so the field costs 1+2 = 3; a
      // negative id costs 1+10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(InterruptedId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(SkillInterruptedInfo other) {
    if (other == null) {
      return;
    }
    // Defaults in other never overwrite this instance, so a merge cannot reset Type to None or
    // InterruptedId to 0; set the properties directly for that.
    if (other.Type != global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None) {
      Type = other.Type;
    }
    if (other.InterruptedId != 0L) {
      InterruptedId = other.InterruptedId;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
          // The number read is cast straight to the enum, so a value outside 0–4 is kept as that
          // raw number rather than rejected.
          Type = (global::Romsg.SkillInterruptedInfo.Types.SkillInterruptType) input.ReadEnum();
          break;
        }
        case 16: {
          // If tag 16 appears more than once, the last value read wins.
          InterruptedId = input.ReadInt64();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the SkillInterruptedInfo message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
    /// <summary>
    /// These numbers are the values on the wire; renumbering a member changes how already encoded
    /// messages decode, and None must stay 0 as the unwritten default.
    /// </summary>
    public enum SkillInterruptType {
      [pbr::OriginalName("SkillInterruptType_None")] None = 0,
      [pbr::OriginalName("SkillInterruptType_State")] State = 1,
      [pbr::OriginalName("SkillInterruptType_Skill")] Skill = 2,
      [pbr::OriginalName("SkillInterruptType_Move")] Move = 3,
      [pbr::OriginalName("SkillInterruptType_LockerInvalid")] LockerInvalid = 4,
    }
  }
  #endregion
}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class SkillEndNotify : pb::IMessage<SkillEndNotify>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SkillEndNotify> _parser = new pb::MessageParser<SkillEndNotify>(() => new SkillEndNotify());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pb::MessageParser<SkillEndNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 10 ties this class to its position in the MGSkillReflection descriptor list, after
    // SkillInterruptedInfo.
    get { return global::Romsg.MGSkillReflection.Descriptor.MessageTypes[10]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillEndNotify() {
    OnConstruction();
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillEndNotify(SkillEndNotify other) : this() {
    srcID_ = other.srcID_;
    sessionId_ = other.sessionId_;
    type_ = other.type_;
    result_ = other.result_;
    params_ = other.params_.Clone();
    // The nested info is cloned rather than shared, so editing the copy's InterruptedInfo leaves
    // the source alone; null stays null.
    interruptedInfo_ = other.interruptedInfo_ != null ? other.interruptedInfo_.Clone() : null;
    clearEffect_ = other.clearEffect_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public SkillEndNotify Clone() {
    return new SkillEndNotify(this);
  }

  /// <summary>Field number for the "SrcID" field.</summary>
  public const int SrcIDFieldNumber = 1;
  private long srcID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public long SrcID {
    get { return srcID_; }
    set {
      srcID_ = value;
    }
  }

  /// <summary>Field number for the "SessionId" field.</summary>
  public const int SessionIdFieldNumber = 2;
  private long sessionId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public long SessionId {
    get { return sessionId_; }
    set {
      sessionId_ = value;
    }
  }

  /// <summary>Field number for the "Type" field.</summary>
  public const int TypeFieldNumber = 3;
  /// <summary>
  /// Normal (0) is the default, so an end is read as Normal unless field 3 carries another value.
  /// </summary>
  private global::Romsg.SkillEndNotify.Types.SkillEndType type_ = global::Romsg.SkillEndNotify.Types.SkillEndType.Normal;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Romsg.SkillEndNotify.Types.SkillEndType Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "Result" field.</summary>
  public const int ResultFieldNumber = 4;
  private int result_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "Params" field.</summary>
  public const int ParamsFieldNumber = 5;
  /// <summary>
  /// Tag 42 is field 5 with wire type 2, so the list is written packed: one tag, one length, then
  /// all the varints back to back.
  /// </summary>
  private static readonly pb::FieldCodec<long> _repeated_params_codec
      = pb::FieldCodec.ForInt64(42);
  private readonly pbc::RepeatedField<long> params_ = new pbc::RepeatedField<long>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<long> Params {
    get { return params_; }
  }

  /// <summary>Field number for the "InterruptedInfo" field.</summary>
  public const int InterruptedInfoFieldNumber = 6;
  /// <summary>
  /// Unlike the scalar fields this one has real presence: null means absent, while a set but empty
  /// SkillInterruptedInfo is still written as tag 50 with length 0.
  /// </summary>
  private global::Romsg.SkillInterruptedInfo interruptedInfo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Romsg.SkillInterruptedInfo InterruptedInfo {
    get { return interruptedInfo_; }
    set {
      interruptedInfo_ = value;
    }
  }

  /// <summary>Field number for the "ClearEffect" field.</summary>
  public const int ClearEffectFieldNumber = 7;
  private bool clearEffect_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public bool ClearEffect {
    get { return clearEffect_; }
    set {
      clearEffect_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SkillEndNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public bool Equals(SkillEndNotify other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SrcID != other.SrcID) return false;
    if (SessionId != other.SessionId) return false;
    if (Type != other.Type) return false;
    if (Result != other.Result) return false;
    if(!params_.Equals(other.params_)) return false;
    // object.Equals covers the cases where one or both sides are null and otherwise calls
    // SkillInterruptedInfo.Equals, so nested contents are compared.
    if (!object.Equals(InterruptedInfo, other.InterruptedInfo)) return false;
    if (ClearEffect != other.ClearEffect) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (SrcID != 0L) hash ^= SrcID.GetHashCode();
    if (SessionId != 0L) hash ^= SessionId.GetHashCode();
    if (Type != global::Romsg.SkillEndNotify.Types.SkillEndType.Normal) hash ^= Type.GetHashCode();
    if (Result != 0) hash ^= Result.GetHashCode();
    hash ^= params_.GetHashCode();
    // Only a present nested message adds to the hash, in line with its null-means-absent rule.
    if (interruptedInfo_ != null) hash ^= InterruptedInfo.GetHashCode();
    if (ClearEffect != false) hash ^= ClearEffect.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (SrcID != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(SrcID);
    }
    if (SessionId != 0L) {
      output.WriteRawTag(16);
      output.WriteInt64(SessionId);
    }
    if (Type != global::Romsg.SkillEndNotify.Types.SkillEndType.Normal) {
      output.WriteRawTag(24);
      output.WriteEnum((int) Type);
    }
    if (Result != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(Result);
    }
    // An empty Params writes nothing; for example [1, 300] writes tag 42, length 3, then 1 in one
    // byte and 300 in two.
    params_.WriteTo(ref output, _repeated_params_codec);
    if (interruptedInfo_ != null) {
      // Tag 50 is (6<<3)|2; WriteMessage puts the nested message's length first, taken from its
      // CalculateSize.
      output.WriteRawTag(50);
      output.WriteMessage(InterruptedInfo);
    }
    if (ClearEffect != false) {
      output.WriteRawTag(56);
      output.WriteBool(ClearEffect);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (SrcID != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SrcID);
    }
    if (SessionId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SessionId);
    }
    if (Type != global::Romsg.SkillEndNotify.Types.SkillEndType.Normal) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    // Packed size includes the tag and length prefix; for [1, 300] that is 1 tag byte, 1 length
    // byte and 3 data bytes, 5 in total.
    size += params_.CalculateSize(_repeated_params_codec);
    if (interruptedInfo_ != null) {
      // One tag byte plus the nested size with its length prefix; an empty nested message still
      // adds 1+1 = 2 bytes.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(InterruptedInfo);
    }
    if (ClearEffect != false) {
      // One byte for tag 56 and one for the value, since true is encoded as the single varint byte
      // 1.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(SkillEndNotify other) {
    if (other == null) {
      return;
    }
    // As in SkillInterruptedInfo, zero, Normal and false in other leave this instance's values in
    // place; merging cannot clear a field.
    if (other.SrcID != 0L) {
      SrcID = other.SrcID;
    }
    if (other.SessionId != 0L) {
      SessionId = other.SessionId;
    }
    if (other.Type != global::Romsg.SkillEndNotify.Types.SkillEndType.Normal) {
      Type = other.Type;
    }
    if (other.Result != 0) {
      Result = other.Result;
    }
    // Params appends the way Damages does: other's values follow this message's values, with no
    // deduplication.
    params_.Add(other.params_);
    if (other.interruptedInfo_ != null) {
      // A fresh empty instance is made first when this side has none, so other's nested object is
      // merged into a new one and never shared.
      if (interruptedInfo_ == null) {
        InterruptedInfo = new global::Romsg.SkillInterruptedInfo();
      }
      InterruptedInfo.MergeFrom(other.InterruptedInfo);
    }
    if (other.ClearEffect != false) {
      ClearEffect = other.ClearEffect;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
          SrcID = input.ReadInt64();
          break;
        }
        case 16: {
          SessionId = input.ReadInt64();
          break;
        }
        case 24: {
          Type = (global::Romsg.SkillEndNotify.Types.SkillEndType) input.ReadEnum();
          break;
        }
        case 32: {
          Result = input.ReadInt32();
          break;
        }
        // Both wire forms of field 5 are accepted: 42 is the packed form and 40 is one unpacked
        // varint; AddEntriesFrom reads either, so input from both kinds of writer decodes.
        case 42:
        case 40: {
          params_.AddEntriesFrom(ref input, _repeated_params_codec);
          break;
        }
        case 50: {
          // An existing InterruptedInfo is reused, so when field 6 appears more than once the
          // occurrences merge into one object instead of the last replacing the rest.
          if (interruptedInfo_ == null) {
            InterruptedInfo = new global::Romsg.SkillInterruptedInfo();
          }
          input.ReadMessage(InterruptedInfo);
          break;
        }
        case 56: {
          // Read as a varint, so any nonzero value read in becomes true.
          ClearEffect = input.ReadBool();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the SkillEndNotify message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
    /// <summary>
    /// Only two members; a number other than 0 or 1 read from input is kept as a raw number by the
    /// cast in InternalMergeFrom.
    /// </summary>
    public enum SkillEndType {
      [pbr::OriginalName("Normal")] Normal = 0,
      [pbr::OriginalName("Interrupted")] Interrupted = 1,
    }
  }
  #endregion
}

#endregion Designer generated code
