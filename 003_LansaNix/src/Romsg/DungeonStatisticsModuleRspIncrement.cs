/*
 * Defines a protocol buffer message with four optional scalar fields and two maps keyed by long.
 * The scalar fields track presence in bits, and each map value is a nested message holding one of
 * three alternatives. Writing goes through WriteTo into InternalWriteTo, and CalculateSize must
 * predict the same byte count. Parsing goes through MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which dispatches on wire tags and keeps unrecognized fields in an
 * unknown-field set so they are written back out. MergeFrom(message) overlays only the fields the
 * other side has set and merges map entries by key. Clone, Equals and GetHashCode all take the
 * unknown fields into account.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;

namespace Romsg {
  #region Messages
  /// <summary>
  /// The debugger shows instances through ToString, which renders the JSON diagnostic text of the
  /// whole message, maps included.
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class DungeonStatisticsModuleRspIncrement : pb::IMessage<DungeonStatisticsModuleRspIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Stays null until a tag this type does not recognize is read. It is then written back after
    /// the known fields, so unrecognized data survives a read-then-write cycle.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the scalar fields: 1 is result, 2 is statistics_id, 4 is dungeon_id and 8
    /// is statistics_time. A getter returns its default whenever its bit is clear, whatever the
    /// backing field still holds.
    /// </summary>
    private int _hasBits0;

    /// <summary>
    /// The shared parser builds each message by creating an empty instance with the factory in
    /// _parser and merging the input into it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DungeonStatisticsModuleRspIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Found by position among the message types of the reflection class's file descriptor. Index
      // 18 must match this message's place there, or reflection-based code such as the JSON
      // formatter would see the wrong fields.
      get { return global::Romsg.MGCommonIncrementReflection.Descriptor.MessageTypes[18]; }
    }

    /// <summary>
    /// Explicit interface member, so code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 10;
    /// <summary>
    /// Returned by Result while bit 1 is clear.
    /// </summary>
    private readonly static int ResultDefaultValue = 0;

    /// <summary>
    /// Only meaningful while bit 1 is set. ClearResult leaves the old number here but hides it
    /// behind the default.
    /// </summary>
    private int result_;

    /// <summary>Field number for the "statistics_id" field.</summary>
    public const int StatisticsIdFieldNumber = 20;
    /// <summary>
    /// Returned by StatisticsId while bit 2 is clear.
    /// </summary>
    private readonly static long StatisticsIdDefaultValue = 0L;

    private long statisticsId_;

    /// <summary>Field number for the "scene_statistics" field.</summary>
    public const int SceneStatisticsFieldNumber = 30;
    /// <summary>
    /// Each scene_statistics entry is written as its own length-delimited record under tag 242
    /// (field 30 shifted left 3, wire type 2). Inside the record the key is field 1 (tag 8, varint
    /// int64) and the value is field 2 (tag 18, a length-delimited sceneStatisticsFieldIncrement
    /// read with its Parser).
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement>.Codec _map_sceneStatistics_codec
        = new pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement.Parser), 242);
    /// <summary>
    /// Created up front, so the map is never null. Callers change entries through SceneStatistics
    /// and never replace the map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement> sceneStatistics_ = new pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement>();

    /// <summary>Field number for the "dungeon_id" field.</summary>
    public const int DungeonIdFieldNumber = 40;
    /// <summary>
    /// Returned by DungeonId while bit 4 is clear.
    /// </summary>
    private readonly static int DungeonIdDefaultValue = 0;

    private int dungeonId_;

    /// <summary>Field number for the "statistics_time" field.</summary>
    public const int StatisticsTimeFieldNumber = 50;
    /// <summary>
    /// Returned by StatisticsTime while bit 8 is clear.
    /// </summary>
    private readonly static long StatisticsTimeDefaultValue = 0L;

    private long statisticsTime_;

    /// <summary>Field number for the "dungeon_title_data" field.</summary>
    public const int DungeonTitleDataFieldNumber = 60;
    /// <summary>
    /// Same record layout as the scene codec, but under tag 482 (field 60, wire type 2) with
    /// dungeonTitleDataFieldIncrement values.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement>.Codec _map_dungeonTitleData_codec
        = new pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement.Parser), 482);
    /// <summary>
    /// Never null, for the same reason as sceneStatistics_.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement> dungeonTitleData_ = new pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonStatisticsModuleRspIncrement() {
    }

    /// <summary>
    /// Copies the presence bits together with the raw backing values, so fields cleared in the
    /// source stay cleared in the copy. The maps and the unknown fields go through their own Clone
    /// calls, so the copy gets its own containers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonStatisticsModuleRspIncrement(DungeonStatisticsModuleRspIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      result_ = other.result_;
      statisticsId_ = other.statisticsId_;
      sceneStatistics_ = other.sceneStatistics_.Clone();
      dungeonId_ = other.dungeonId_;
      statisticsTime_ = other.statisticsTime_;
      dungeonTitleData_ = other.dungeonTitleData_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a separate message built by the copy constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonStatisticsModuleRspIncrement Clone() {
      return new DungeonStatisticsModuleRspIncrement(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Result {
      // Presence-gated: after ClearResult this returns 0 even though result_ still holds the last
      // value.
      get { if ((_hasBits0 & 1) != 0) { return result_; } else { return ResultDefaultValue; } }
      set {
        // Any assignment, 0 included, sets bit 1. HasResult then turns true and the field is
        // written even when it equals the default.
        _hasBits0 |= 1;
        result_ = value;
      }
    }
    /// <summary>Gets whether the "result" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasResult {
      // Lets callers tell "never set" apart from "set to 0", which Result alone can't.
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "result" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearResult() {
      // Only the bit is cleared. The field then drops out of writes, size and hash, and Result
      // reads 0.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "statistics_id" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StatisticsId {
      // Same presence scheme as Result, using bit 2.
      get { if ((_hasBits0 & 2) != 0) { return statisticsId_; } else { return StatisticsIdDefaultValue; } }
      set {
        // Setting 0L still marks the field present, so it is written as a two-byte tag plus a
        // one-byte value.
        _hasBits0 |= 2;
        statisticsId_ = value;
      }
    }
    /// <summary>Gets whether the "statistics_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasStatisticsId {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "statistics_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearStatisticsId() {
      // Clears bit 2 only; statisticsId_ keeps its stale value, unseen by the getter.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "scene_statistics" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.sceneStatisticsFieldIncrement> SceneStatistics {
      // There is no setter: the map itself can't be replaced, only its entries changed.
      get { return sceneStatistics_; }
    }

    /// <summary>Field number for the "dungeon_id" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int DungeonId {
      // Same presence scheme, using bit 4.
      get { if ((_hasBits0 & 4) != 0) { return dungeonId_; } else { return DungeonIdDefaultValue; } }
      set {
        _hasBits0 |= 4;
        dungeonId_ = value;
      }
    }
    /// <summary>Gets whether the "dungeon_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDungeonId {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "dungeon_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDungeonId() {
      // Clears bit 4 only.
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "statistics_time" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StatisticsTime {
      // Same presence scheme, using bit 8.
      get { if ((_hasBits0 & 8) != 0) { return statisticsTime_; } else { return StatisticsTimeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        statisticsTime_ = value;
      }
    }
    /// <summary>Gets whether the "statistics_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasStatisticsTime {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "statistics_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearStatisticsTime() {
      // Clears bit 8 only.
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "dungeon_title_data" field.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DungeonStatisticsModuleRspIncrement.Types.dungeonTitleDataFieldIncrement> DungeonTitleData {
      // No setter; entries are changed in place.
      get { return dungeonTitleData_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The 'as' cast turns null or any other type into null, which the typed overload answers
      // with false.
      return Equals(other as DungeonStatisticsModuleRspIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DungeonStatisticsModuleRspIncrement other) {
      // A null argument is never equal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Comparing an instance with itself skips the field checks.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared through their getters. So a field never set equals one explicitly set
      // to its default, and two cleared fields with different stale backing values also compare
      // equal.
      if (Result != other.Result) return false;
      if (StatisticsId != other.StatisticsId) return false;
      // MapField equality compares entries by key and value, not the map references.
      if (!SceneStatistics.Equals(other.SceneStatistics)) return false;
      if (DungeonId != other.DungeonId) return false;
      if (StatisticsTime != other.StatisticsTime) return false;
      if (!DungeonTitleData.Equals(other.DungeonTitleData)) return false;
      // The static object.Equals treats two null unknown sets as equal and a null set against a
      // non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present part. With only Result = 5 set, the scalar part is 1
      // ^ 5 = 4 before the maps are mixed in. A field set to 0 adds 0, which keeps the hash in
      // step with Equals.
      int hash = 1;
      if (HasResult) hash ^= Result.GetHashCode();
      if (HasStatisticsId) hash ^= StatisticsId.GetHashCode();
      hash ^= SceneStatistics.GetHashCode();
      if (HasDungeonId) hash ^= DungeonId.GetHashCode();
      if (HasStatisticsTime) hash ^= StatisticsTime.GetHashCode();
      hash ^= DungeonTitleData.GetHashCode();
      // A message that never met an unknown tag adds nothing here.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The same JSON diagnostic text is used for the DebuggerDisplay view.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Known fields are written in field-number order, each scalar only when its presence bit is
    /// set. Each map writes one record per entry and nothing when empty. Unknown fields come last.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasResult) {
        // Tag 80 is field 10 shifted left 3 with wire type 0 (varint); below 128, it fits in one
        // byte.
        output.WriteRawTag(80);
        output.WriteInt32(Result);
      }
      if (HasStatisticsId) {
        // Tag 160 is field 20 shifted left 3, varint. As a varint, 160 takes two bytes: 160 (its
        // low 7 bits plus the continuation bit), then 1 (160 >> 7).
        output.WriteRawTag(160, 1);
        output.WriteInt64(StatisticsId);
      }
      // Writes each entry with tag 242 and a length prefix, using the codec declared with the
      // field.
      sceneStatistics_.WriteTo(ref output, _map_sceneStatistics_codec);
      if (HasDungeonId) {
        // Tag 320 is field 40 shifted left 3. It is encoded as 192 (the low bits 64 plus the
        // continuation bit), then 2 (320 >> 7).
        output.WriteRawTag(192, 2);
        output.WriteInt32(DungeonId);
      }
      if (HasStatisticsTime) {
        // Tag 400 is field 50 shifted left 3. Since 400 = 3 * 128 + 16, its bytes are 144 (16 plus
        // the continuation bit), then 3.
        output.WriteRawTag(144, 3);
        output.WriteInt64(StatisticsTime);
      }
      // Entries go out under tag 482, each as its own length-delimited record.
      dungeonTitleData_.WriteTo(ref output, _map_dungeonTitleData_codec);
      if (_unknownFields != null) {
        // Unrecognized fields are re-emitted as read, after all known ones.
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo emits. Library code sizes buffers and length
    /// prefixes from this result, so a change to one method needs the same change in the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasResult) {
        // The tag takes 1 byte because 80 is below 128. ComputeInt32Size then gives the varint
        // length; a negative int32 takes 10 bytes because it is sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (HasStatisticsId) {
        // Tags 160, 320 and 400 are all at least 128, so each takes 2 bytes. For example,
        // StatisticsId = 300 adds 2 + 2 = 4 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(StatisticsId);
      }
      // Counts every entry's tag, length prefix, key and value through the codec; an empty map
      // adds 0.
      size += sceneStatistics_.CalculateSize(_map_sceneStatistics_codec);
      if (HasDungeonId) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(DungeonId);
      }
      if (HasStatisticsTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(StatisticsTime);
      }
      size += dungeonTitleData_.CalculateSize(_map_dungeonTitleData_codec);
      if (_unknownFields != null) {
        // The unknown fields count their stored tags and payloads.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// An overlay merge: scalars are copied only when set in other, so unset fields there never
    /// overwrite values here. Map entries from other replace values stored under the same key. A
    /// null argument changes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DungeonStatisticsModuleRspIncrement other) {
      if (other == null) {
        return;
      }
      if (other.HasResult) {
        // Assigning through the setter also sets this message's presence bit.
        Result = other.Result;
      }
      if (other.HasStatisticsId) {
        StatisticsId = other.StatisticsId;
      }
      // Keys present only here are kept; matching keys take other's value.
      sceneStatistics_.MergeFrom(other.sceneStatistics_);
      if (other.HasDungeonId) {
        DungeonId = other.DungeonId;
      }
      if (other.HasStatisticsTime) {
        StatisticsTime = other.StatisticsTime;
      }
      dungeonTitleData_.MergeFrom(other.dungeonTitleData_);
      // Combines both unknown-field sets; null stays null only when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom. Existing values stay unless the input carries the
      // same field, so parsing into a non-empty message merges.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, at the end of input or of the current length limit.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group; returning here leaves that end tag to the caller that opened the
      // group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are kept rather than rejected. This includes known field numbers
            // arriving with an unexpected wire type: field 10 sent length-delimited is tag 82, not
            // 80.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // If tag 80 appears more than once, the last value wins.
            Result = input.ReadInt32();
            break;
          }
          case 160: {
            StatisticsId = input.ReadInt64();
            break;
          }
          case 242: {
            // Each occurrence of tag 242 carries one entry; a later entry with an equal key
            // replaces the earlier one.
            sceneStatistics_.AddEntriesFrom(ref input, _map_sceneStatistics_codec);
            break;
          }
          case 320: {
            // Tag 320 is the decoded value of the two raw bytes 192, 2 written above.
            DungeonId = input.ReadInt32();
            break;
          }
          case 400: {
            // Tag 400 matches the raw bytes 144, 3.
            StatisticsTime = input.ReadInt64();
            break;
          }
          case 482: {
            // Tag 482 carries one dungeon_title_data entry per occurrence.
            dungeonTitleData_.AddEntriesFrom(ref input, _map_dungeonTitleData_codec);
            break;
          }
        }
      }
    }

    /// <summary>
    /// The factory hands the parser blank instances. The field is initialized when the type is,
    /// before Parser can be read.
    /// </summary>
    private static readonly pb::MessageParser<DungeonStatisticsModuleRspIncrement> _parser = new pb::MessageParser<DungeonStatisticsModuleRspIncrement>(() => new DungeonStatisticsModuleRspIncrement());

    #region Nested types
    /// <summary>Container for nested types declared in the DungeonStatisticsModuleRspIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Value type of the scene_statistics map. At most one of All, Inc or Del is active at a
      /// time, and ValueCase names which.
      /// </summary>
      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class sceneStatisticsFieldIncrement : pb::IMessage<sceneStatisticsFieldIncrement>
          , pb::IBufferMessage
      {
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Holds a SceneStatisticsInfo, a SceneStatisticsInfoIncrement or a boxed bool, according
        /// to valueCase_. The setters and ClearValue always change both fields together.
        /// </summary>
        private object value_;
        private ValueOneofCase valueCase_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<sceneStatisticsFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Position 0 among the parent descriptor's nested types; position 1 belongs to
          // dungeonTitleDataFieldIncrement.
          get { return global::Romsg.DungeonStatisticsModuleRspIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public sceneStatisticsFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active alternative: All and Inc through their own Clone, Del as a plain
        /// bool. When the case is None, nothing is copied and the copy stays at None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public sceneStatisticsFieldIncrement(sceneStatisticsFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public sceneStatisticsFieldIncrement Clone() {
          return new sceneStatisticsFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.SceneStatisticsInfo All {
          // Returns null unless All is active, so reading All while Inc is set yields null rather
          // than the Inc object.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.SceneStatisticsInfo) value_ : null; }
          set {
            value_ = value;
            // Assigning replaces whatever alternative was active. Assigning null clears the whole
            // oneof to None, even when Inc or Del was active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.SceneStatisticsInfoIncrement Inc {
          // Null unless Inc is the active case.
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.SceneStatisticsInfoIncrement) value_ : null; }
          set {
            value_ = value;
            // As with All, null empties the oneof and any other value makes Inc active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Reads false both when Del is inactive and when it holds false; HasDel tells these
          // apart.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            // Any assignment, false included, makes Del active and drops a stored All or Inc.
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Acts only when Del is active, so calling it while All or Inc is set leaves them in
          // place.
          if (HasDel) {
            ClearValue();
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets the case and the slot together, so no stale object lingers behind None.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as sceneStatisticsFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(sceneStatisticsFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive alternatives read as null or false. The ValueCase check below separates None
          // from Del = false, which agree on all three getters.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // XORing in the case number keeps None apart from Del = false. false.GetHashCode() is 0,
          // so only the case changes the hash: 1 ^ 3 = 2, against 1 for None.
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Only the active branch writes. Tags 10 and 18 are fields 1 and 2, length-delimited;
          // tag 24 is field 3, varint.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            // One tag byte plus ComputeMessageSize, which includes the sub-message's length
            // prefix.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One tag byte and one byte for the bool, whether true or false.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(sceneStatisticsFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Follows other's active case. If this message has a different case, All or Inc reads
          // null, so a fresh instance replaces the old alternative before merging. If the case
          // matches, other's fields merge into the existing sub-message.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.SceneStatisticsInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.SceneStatisticsInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              // Copies even false, which switches this message to Del.
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // Unknown tags, including fields 1 to 3 with an unexpected wire type, go to the
                // unknown set.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // If All is already active from an earlier field 1, its contents are copied in
                // first so the new bytes merge on top. Otherwise parsing starts empty and replaces
                // any other active alternative.
                global::Romsg.SceneStatisticsInfo subBuilder = new global::Romsg.SceneStatisticsInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Same merge-on-repeat handling for Inc.
                global::Romsg.SceneStatisticsInfoIncrement subBuilder = new global::Romsg.SceneStatisticsInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Makes Del active, dropping All or Inc read earlier in the same input.
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

        private static readonly pb::MessageParser<sceneStatisticsFieldIncrement> _parser = new pb::MessageParser<sceneStatisticsFieldIncrement>(() => new sceneStatisticsFieldIncrement());
        /// <summary>
        /// All, Inc and Del equal their field numbers 1, 2 and 3; None (0) means no alternative is
        /// set.
        /// </summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
      }

      /// <summary>
      /// Value type of the dungeon_title_data map. It has the same oneof layout and tags as
      /// sceneStatisticsFieldIncrement, with DungeonTitleData and DungeonTitleDataIncrement as All
      /// and Inc.
      /// </summary>
      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class dungeonTitleDataFieldIncrement : pb::IMessage<dungeonTitleDataFieldIncrement>
          , pb::IBufferMessage
      {
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Holds a DungeonTitleData, a DungeonTitleDataIncrement or a boxed bool, according to
        /// valueCase_.
        /// </summary>
        private object value_;
        private ValueOneofCase valueCase_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<dungeonTitleDataFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Position 1 among the parent descriptor's nested types.
          get { return global::Romsg.DungeonStatisticsModuleRspIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public dungeonTitleDataFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active alternative; None leaves the copy at None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public dungeonTitleDataFieldIncrement(dungeonTitleDataFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public dungeonTitleDataFieldIncrement Clone() {
          return new dungeonTitleDataFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DungeonTitleData All {
          // Null unless All is the active case.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.DungeonTitleData) value_ : null; }
          set {
            value_ = value;
            // Null clears the oneof to None whatever was active before.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DungeonTitleDataIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.DungeonTitleDataIncrement) value_ : null; }
          set {
            value_ = value;
            // Null clears the oneof; any other value makes Inc active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // False both when Del is inactive and when it holds false.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            // Even false makes Del the active case.
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Leaves All or Inc untouched when one of them is active.
          if (HasDel) {
            ClearValue();
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as dungeonTitleDataFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(dungeonTitleDataFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The ValueCase check below is what separates None from Del = false.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // The case number keeps None and Del = false from hashing alike.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one of the three alternatives is written.
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One tag byte and one bool byte.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(dungeonTitleDataFieldIncrement other) {
          if (other == null) {
            return;
          }
          // If the cases differ, a fresh sub-message replaces the old alternative before merging;
          // if they match, the fields merge into the existing one.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DungeonTitleData();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DungeonTitleDataIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
                // A repeated field 1 merges into the All already read; otherwise parsing starts
                // empty and switches the case.
                global::Romsg.DungeonTitleData subBuilder = new global::Romsg.DungeonTitleData();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // A repeated field 2 merges into the Inc already read.
                global::Romsg.DungeonTitleDataIncrement subBuilder = new global::Romsg.DungeonTitleDataIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Makes Del active, dropping any All or Inc read earlier.
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

        private static readonly pb::MessageParser<dungeonTitleDataFieldIncrement> _parser = new pb::MessageParser<dungeonTitleDataFieldIncrement>(() => new dungeonTitleDataFieldIncrement());
        /// <summary>
        /// Values equal the alternatives' field numbers; None means nothing is set.
        /// </summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
      }

    }
    #endregion

  }

  #endregion

}
