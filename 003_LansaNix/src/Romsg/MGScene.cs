/*
 * Defines three protocol buffer messages. Two of them carry a signed scene id and three unsigned
 * counts, and the third carries only the three counts. Each type decodes through its static Parser
 * and InternalMergeFrom, encodes through WriteTo and InternalWriteTo, and sizes its output with
 * CalculateSize, which must agree byte for byte with what InternalWriteTo emits. Every field uses
 * proto3 rules, so a zero value counts as unset. Zero fields are left out of the encoding, the
 * hash and merges. Unrecognized wire data is kept in a per-instance unknown field set and written
 * back out unchanged.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
/// <summary>
/// Holds a scene id and three counts at field numbers 1 to 4, all encoded as varints.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SceneLoadedReq : pb::IMessage<SceneLoadedReq>
    , pb::IBufferMessage
{
  /// <summary>
  /// Each parse starts from a new empty instance made by this factory and merges the wire data into
  /// it, so fields absent from the input stay zero.
  /// </summary>
  private static readonly pb::MessageParser<SceneLoadedReq> _parser = new pb::MessageParser<SceneLoadedReq>(() => new SceneLoadedReq());
  /// <summary>
  /// Holds fields whose tags this type does not recognize, so they survive a parse and write round
  /// trip. It stays null until the first such field arrives.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<SceneLoadedReq> Parser { get { return _parser; } }

  public static pbr::MessageDescriptor Descriptor {
    // Index 0 ties this class to the first message in the MGScene file descriptor; the position
    // must match the order in which messages are listed there.
    get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[0]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public SceneLoadedReq() {
  }

  /// <summary>
  /// The four known fields are value types, so plain assignment copies them. The unknown field set
  /// is cloned rather than shared, so later merges into the copy don't touch the original.
  /// </summary>
  public SceneLoadedReq(SceneLoadedReq other) : this() {
    sceneId_ = other.sceneId_;
    viewMaxCount_ = other.viewMaxCount_;
    nameBoardMaxCount_ = other.nameBoardMaxCount_;
    lodHighCount_ = other.lodHighCount_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public SceneLoadedReq Clone() {
    return new SceneLoadedReq(this);
  }

  /// <summary>Field number for the "scene_id" field.</summary>
  public const int SceneIdFieldNumber = 1;
  /// <summary>
  /// Signed 64-bit and written with WriteInt64, so any negative scene id takes 10 bytes on the
  /// wire.
  /// </summary>
  private long sceneId_;
  public long SceneId {
    get { return sceneId_; }
    set {
      sceneId_ = value;
    }
  }

  /// <summary>Field number for the "view_max_count" field.</summary>
  public const int ViewMaxCountFieldNumber = 2;
  private ulong viewMaxCount_;
  public ulong ViewMaxCount {
    get { return viewMaxCount_; }
    set {
      viewMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "name_board_max_count" field.</summary>
  public const int NameBoardMaxCountFieldNumber = 3;
  private ulong nameBoardMaxCount_;
  public ulong NameBoardMaxCount {
    get { return nameBoardMaxCount_; }
    set {
      nameBoardMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "lod_high_count" field.</summary>
  public const int LodHighCountFieldNumber = 4;
  private ulong lodHighCount_;
  public ulong LodHighCount {
    get { return lodHighCount_; }
    set {
      lodHighCount_ = value;
    }
  }

  /// <summary>
  /// The `as` cast turns any object of another type into null, which the typed overload reports as
  /// unequal.
  /// </summary>
  public override bool Equals(object other) {
    return Equals(other as SceneLoadedReq);
  }

  public bool Equals(SceneLoadedReq other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SceneId != other.SceneId) return false;
    if (ViewMaxCount != other.ViewMaxCount) return false;
    if (NameBoardMaxCount != other.NameBoardMaxCount) return false;
    if (LodHighCount != other.LodHighCount) return false;
    // Unknown fields count toward equality, so two messages with identical known values but
    // different unrecognized data compare unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Starts at 1 and XORs in only nonzero fields, so an all-zero message with no unknown fields
  /// hashes to 1. Equal messages have equal fields and therefore equal hashes.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (SceneId != 0L) hash ^= SceneId.GetHashCode();
    if (ViewMaxCount != 0UL) hash ^= ViewMaxCount.GetHashCode();
    if (NameBoardMaxCount != 0UL) hash ^= NameBoardMaxCount.GetHashCode();
    if (LodHighCount != 0UL) hash ^= LodHighCount.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Hands off to InternalWriteTo through the buffer-based writer.
  /// </summary>
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  /// <summary>
  /// Each tag is the field number shifted left by 3 with wire type 0 (varint): field 1 gives 8,
  /// field 2 gives 16, field 3 gives 24 and field 4 gives 32. Zero fields are skipped, so a reader
  /// sees them as absent and keeps its default of zero.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (SceneId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(SceneId);
    }
    if (ViewMaxCount != 0UL) {
      output.WriteRawTag(16);
      output.WriteUInt64(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      output.WriteRawTag(24);
      output.WriteUInt64(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      output.WriteRawTag(32);
      output.WriteUInt64(LodHighCount);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must mirror InternalWriteTo. Each present field costs one tag byte, since every tag here is
  /// below 128, plus its varint length. For example, SceneId 300 with ViewMaxCount 5 and everything
  /// else zero gives (1 + 2) + (1 + 1) = 5 bytes.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (SceneId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneId);
    }
    if (ViewMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(LodHighCount);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Copies only nonzero values from other, so a zero count in other never clears a count already
  /// set here. A null other changes nothing, and unknown fields are combined rather than replaced.
  /// </summary>
  public void MergeFrom(SceneLoadedReq other) {
    if (other == null) {
      return;
    }
    if (other.SceneId != 0L) {
      SceneId = other.SceneId;
    }
    if (other.ViewMaxCount != 0UL) {
      ViewMaxCount = other.ViewMaxCount;
    }
    if (other.NameBoardMaxCount != 0UL) {
      NameBoardMaxCount = other.NameBoardMaxCount;
    }
    if (other.LodHighCount != 0UL) {
      LodHighCount = other.LodHighCount;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Parses into this existing instance, so fields missing from the input keep their current values
  /// instead of resetting.
  /// </summary>
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0, which marks the end of the input or of this message's
  /// length limit. A tag seen twice simply overwrites, so the last occurrence wins. A known field
  /// number arriving with a different wire type produces a tag not listed here, so it goes to the
  /// unknown set.
  /// </summary>
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group; returning here gives control back to whoever is
    // reading the enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          SceneId = input.ReadInt64();
          break;
        }
        case 16: {
          ViewMaxCount = input.ReadUInt64();
          break;
        }
        case 24: {
          NameBoardMaxCount = input.ReadUInt64();
          break;
        }
        case 32: {
          LodHighCount = input.ReadUInt64();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Uses the same four field numbers and tags as SceneLoadedReq and adds a signed 32-bit Result at
/// field 5. Bytes from a SceneLoadedReq therefore parse into this type with Result left at zero.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SceneLoadedResp : pb::IMessage<SceneLoadedResp>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SceneLoadedResp> _parser = new pb::MessageParser<SceneLoadedResp>(() => new SceneLoadedResp());
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<SceneLoadedResp> Parser { get { return _parser; } }

  public static pbr::MessageDescriptor Descriptor {
    // Index 1 binds this class to the second message listed in the MGScene file descriptor.
    get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[1]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public SceneLoadedResp() {
  }

  /// <summary>
  /// All five known fields are copied by value, and unknown fields are cloned so the two instances
  /// don't share one set.
  /// </summary>
  public SceneLoadedResp(SceneLoadedResp other) : this() {
    sceneId_ = other.sceneId_;
    viewMaxCount_ = other.viewMaxCount_;
    nameBoardMaxCount_ = other.nameBoardMaxCount_;
    lodHighCount_ = other.lodHighCount_;
    result_ = other.result_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public SceneLoadedResp Clone() {
    return new SceneLoadedResp(this);
  }

  /// <summary>Field number for the "scene_id" field.</summary>
  public const int SceneIdFieldNumber = 1;
  private long sceneId_;
  public long SceneId {
    get { return sceneId_; }
    set {
      sceneId_ = value;
    }
  }

  /// <summary>Field number for the "view_max_count" field.</summary>
  public const int ViewMaxCountFieldNumber = 2;
  private ulong viewMaxCount_;
  public ulong ViewMaxCount {
    get { return viewMaxCount_; }
    set {
      viewMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "name_board_max_count" field.</summary>
  public const int NameBoardMaxCountFieldNumber = 3;
  private ulong nameBoardMaxCount_;
  public ulong NameBoardMaxCount {
    get { return nameBoardMaxCount_; }
    set {
      nameBoardMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "lod_high_count" field.</summary>
  public const int LodHighCountFieldNumber = 4;
  private ulong lodHighCount_;
  public ulong LodHighCount {
    get { return lodHighCount_; }
    set {
      lodHighCount_ = value;
    }
  }

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 5;
  /// <summary>
  /// Int32 on the wire. WriteInt32 sign-extends negative values, so any negative Result costs 10
  /// bytes.
  /// </summary>
  private int result_;
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as SceneLoadedResp);
  }

  public bool Equals(SceneLoadedResp other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SceneId != other.SceneId) return false;
    if (ViewMaxCount != other.ViewMaxCount) return false;
    if (NameBoardMaxCount != other.NameBoardMaxCount) return false;
    if (LodHighCount != other.LodHighCount) return false;
    if (Result != other.Result) return false;
    // Result takes part in equality like the counts, and unknown fields are compared last.
    return Equals(_unknownFields, other._unknownFields);
  }

  public override int GetHashCode() {
    int hash = 1;
    if (SceneId != 0L) hash ^= SceneId.GetHashCode();
    if (ViewMaxCount != 0UL) hash ^= ViewMaxCount.GetHashCode();
    if (NameBoardMaxCount != 0UL) hash ^= NameBoardMaxCount.GetHashCode();
    if (LodHighCount != 0UL) hash ^= LodHighCount.GetHashCode();
    // A zero Result adds nothing, so a response that differs from another only by a zero Result
    // hashes the same way it compares.
    if (Result != 0) hash ^= Result.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  /// <summary>
  /// Tag 40 is field 5 shifted left by 3 with varint wire type 0. Fields go out in field-number
  /// order, followed by any unknown fields.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (SceneId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(SceneId);
    }
    if (ViewMaxCount != 0UL) {
      output.WriteRawTag(16);
      output.WriteUInt64(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      output.WriteRawTag(24);
      output.WriteUInt64(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      output.WriteRawTag(32);
      output.WriteUInt64(LodHighCount);
    }
    if (Result != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(Result);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  public int CalculateSize() {
    int size = 0;
    if (SceneId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneId);
    }
    if (ViewMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(LodHighCount);
    }
    // A negative Result is sized as a 10-byte varint, so Result -1 alone makes the message 1 + 10
    // = 11 bytes, which matches what WriteInt32 emits.
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  public void MergeFrom(SceneLoadedResp other) {
    if (other == null) {
      return;
    }
    if (other.SceneId != 0L) {
      SceneId = other.SceneId;
    }
    if (other.ViewMaxCount != 0UL) {
      ViewMaxCount = other.ViewMaxCount;
    }
    if (other.NameBoardMaxCount != 0UL) {
      NameBoardMaxCount = other.NameBoardMaxCount;
    }
    if (other.LodHighCount != 0UL) {
      LodHighCount = other.LodHighCount;
    }
    // Because zero means unset, merging cannot reset a nonzero Result back to zero; only a nonzero
    // value in other replaces it.
    if (other.Result != 0) {
      Result = other.Result;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Same loop as the request, with tag 40 added for Result. Unlisted tags, including field 5 sent
  /// with a non-varint wire type, are stored as unknown fields.
  /// </summary>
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
          SceneId = input.ReadInt64();
          break;
        }
        case 16: {
          ViewMaxCount = input.ReadUInt64();
          break;
        }
        case 24: {
          NameBoardMaxCount = input.ReadUInt64();
          break;
        }
        case 32: {
          LodHighCount = input.ReadUInt64();
          break;
        }
        case 40: {
          Result = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Has no scene id, so the three counts use field numbers 1 to 3. Its tags 8, 16 and 24 therefore
/// map to different fields than in the two scene messages. SceneLoadedReq bytes parsed as this type
/// would put the scene id into ViewMaxCount and route field 4 to the unknown set.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ChangeViewCfgReq : pb::IMessage<ChangeViewCfgReq>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<ChangeViewCfgReq> _parser = new pb::MessageParser<ChangeViewCfgReq>(() => new ChangeViewCfgReq());
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<ChangeViewCfgReq> Parser { get { return _parser; } }

  public static pbr::MessageDescriptor Descriptor {
    // Index 2 binds this class to the third message in the MGScene file descriptor.
    get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[2]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public ChangeViewCfgReq() {
  }

  /// <summary>
  /// Copies the three counts by value and clones the unknown field set so the copy owns its own.
  /// </summary>
  public ChangeViewCfgReq(ChangeViewCfgReq other) : this() {
    viewMaxCount_ = other.viewMaxCount_;
    nameBoardMaxCount_ = other.nameBoardMaxCount_;
    lodHighCount_ = other.lodHighCount_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public ChangeViewCfgReq Clone() {
    return new ChangeViewCfgReq(this);
  }

  /// <summary>Field number for the "view_max_count" field.</summary>
  public const int ViewMaxCountFieldNumber = 1;
  private ulong viewMaxCount_;
  public ulong ViewMaxCount {
    get { return viewMaxCount_; }
    set {
      viewMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "name_board_max_count" field.</summary>
  public const int NameBoardMaxCountFieldNumber = 2;
  private ulong nameBoardMaxCount_;
  public ulong NameBoardMaxCount {
    get { return nameBoardMaxCount_; }
    set {
      nameBoardMaxCount_ = value;
    }
  }

  /// <summary>Field number for the "lod_high_count" field.</summary>
  public const int LodHighCountFieldNumber = 3;
  private ulong lodHighCount_;
  public ulong LodHighCount {
    get { return lodHighCount_; }
    set {
      lodHighCount_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as ChangeViewCfgReq);
  }

  public bool Equals(ChangeViewCfgReq other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ViewMaxCount != other.ViewMaxCount) return false;
    if (NameBoardMaxCount != other.NameBoardMaxCount) return false;
    if (LodHighCount != other.LodHighCount) return false;
    // Only the three counts and the unknown fields decide equality.
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Starts at 1 and XORs the hash of each nonzero count, matching the fields that Equals compares.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (ViewMaxCount != 0UL) hash ^= ViewMaxCount.GetHashCode();
    if (NameBoardMaxCount != 0UL) hash ^= NameBoardMaxCount.GetHashCode();
    if (LodHighCount != 0UL) hash ^= LodHighCount.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  /// <summary>
  /// Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type 0. Counts equal to zero are left
  /// out entirely.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (ViewMaxCount != 0UL) {
      output.WriteRawTag(8);
      output.WriteUInt64(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      output.WriteRawTag(16);
      output.WriteUInt64(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      output.WriteRawTag(24);
      output.WriteUInt64(LodHighCount);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Each nonzero count adds one tag byte plus its unsigned varint length. For example,
  /// ViewMaxCount 200 gives 1 + 2 = 3 bytes, because 200 needs a second 7-bit group.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (ViewMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ViewMaxCount);
    }
    if (NameBoardMaxCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(NameBoardMaxCount);
    }
    if (LodHighCount != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(LodHighCount);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Null other is a no-op. Nonzero counts overwrite, and zero counts leave the current values in
  /// place.
  /// </summary>
  public void MergeFrom(ChangeViewCfgReq other) {
    if (other == null) {
      return;
    }
    if (other.ViewMaxCount != 0UL) {
      ViewMaxCount = other.ViewMaxCount;
    }
    if (other.NameBoardMaxCount != 0UL) {
      NameBoardMaxCount = other.NameBoardMaxCount;
    }
    if (other.LodHighCount != 0UL) {
      LodHighCount = other.LodHighCount;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until 0 and assigns each recognized count; everything else, including tag 32, is
  /// kept as an unknown field.
  /// </summary>
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // An end-group wire type stops this message's parse and returns to the caller reading the
    // enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          ViewMaxCount = input.ReadUInt64();
          break;
        }
        case 16: {
          NameBoardMaxCount = input.ReadUInt64();
          break;
        }
        case 24: {
          LodHighCount = input.ReadUInt64();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
