/*
 * Defines a protobuf message that carries changes to three long-keyed maps plus two optional int64
 * values, along with three nested message types that each hold one change for a single map entry.
 * Each nested change is a oneof: a full replacement message (All), a partial increment message
 * (Inc), or a delete flag (Del), and at most one of these is held at a time. Parsing goes through
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags.
 * Writing goes through WriteTo into InternalWriteTo, and CalculateSize must count exactly the
 * bytes InternalWriteTo emits. Presence of the two scalars lives in one bitmask, and fields this
 * type does not declare are kept in an unknown-field set and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>
/// The debugger shows instances through ToString, which gives the diagnostic JSON form.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class AdventureCardDeckIncrement : pb::IMessage<AdventureCardDeckIncrement>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory yields an empty instance that parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AdventureCardDeckIncrement> _parser = new pb::MessageParser<AdventureCardDeckIncrement>(() => new AdventureCardDeckIncrement());
    /// <summary>
    /// Holds fields read from input whose tags this type does not declare. It stays null until one
    /// is seen and is re-emitted after the known fields when writing.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bitmask for the two optional scalars: bit value 1 marks FunctionId as set and bit
    /// value 2 marks CreateTime. The map fields need no bit, because an empty map writes nothing.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AdventureCardDeckIncrement> Parser { get { return _parser; } }

    /// <summary>
    /// Resolved from the file-level reflection data at index 0 of its message list, so this index
    /// has to match the position of this message in the schema.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit IMessage implementation, so callers that hold only the interface reach the same
    /// static descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureCardDeckIncrement() {
    }

    /// <summary>
    /// Copy constructor used by Clone. Presence bits are copied so that the scalar getters report
    /// the same set or unset state. Each map is cloned, so the copy gets its own MapField instances
    /// instead of sharing the source's.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureCardDeckIncrement(AdventureCardDeckIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      cards_ = other.cards_.Clone();
      functionId_ = other.functionId_;
      needSelectMap_ = other.needSelectMap_.Clone();
      progressInfo_ = other.progressInfo_.Clone();
      createTime_ = other.createTime_;
      // UnknownFieldSet.Clone gives null for a null input, so a source without unknown fields
      // leaves the copy's set null as well.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Delegates to the copy constructor, so the result carries presence bits and unknown fields as
    /// well as values.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureCardDeckIncrement Clone() {
      return new AdventureCardDeckIncrement(this);
    }

    /// <summary>Field number for the "Cards" field.</summary>
    public const int CardsFieldNumber = 10;
    /// <summary>
    /// Codec for the Cards map at field 10. Each entry is written as its own length-delimited
    /// record under tag 82, which is (10 &lt;&lt; 3) | 2. Inside the record the key is field 1 as a
    /// varint (tag 8, default 0) and the value is field 2 as a message (tag 18), parsed by
    /// cardsFieldIncrement.Parser.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement>.Codec _map_cards_codec
        = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement.Parser), 82);
    /// <summary>
    /// Readonly and created eagerly, so Cards is never null and callers change the map's contents
    /// instead of replacing the map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement> cards_ = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement>();
    /// <summary>
    /// Only a getter is exposed, so entries are added, replaced or removed on the returned map
    /// itself.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.cardsFieldIncrement> Cards {
      get { return cards_; }
    }

    /// <summary>Field number for the "FunctionId" field.</summary>
    public const int FunctionIdFieldNumber = 20;
    /// <summary>
    /// Value the getter returns while bit value 1 of _hasBits0 is clear.
    /// </summary>
    private readonly static long FunctionIdDefaultValue = 0L;

    private long functionId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long FunctionId {
      // Returns the stored value only when bit value 1 is set. After ClearFunctionId the old value
      // is still held in functionId_ but reads as 0.
      get { if ((_hasBits0 & 1) != 0) { return functionId_; } else { return FunctionIdDefaultValue; } }
      set {
        // Any assignment, including 0, marks the field present, so an explicit 0 is still written
        // to the wire.
        _hasBits0 |= 1;
        functionId_ = value;
      }
    }
    /// <summary>Gets whether the "FunctionId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasFunctionId {
      // Reads bit value 1 only. WriteTo, CalculateSize, MergeFrom and GetHashCode use this test to
      // decide whether the scalar counts.
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "FunctionId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearFunctionId() {
      // Clears only the presence bit and leaves functionId_ untouched; the getter hides the stale
      // value.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "NeedSelectMap" field.</summary>
    public const int NeedSelectMapFieldNumber = 30;
    /// <summary>
    /// Codec for NeedSelectMap at field 30. The entry tag 242 is (30 &lt;&lt; 3) | 2, which as a
    /// varint is the two bytes 0xF2 0x01. Keys and values use the same inner tags 8 and 18 as the
    /// Cards codec, and values are parsed as needSelectMapFieldIncrement.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement>.Codec _map_needSelectMap_codec
        = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement.Parser), 242);
    private readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement> needSelectMap_ = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.needSelectMapFieldIncrement> NeedSelectMap {
      get { return needSelectMap_; }
    }

    /// <summary>Field number for the "ProgressInfo" field.</summary>
    public const int ProgressInfoFieldNumber = 40;
    /// <summary>
    /// Codec for ProgressInfo at field 40. The entry tag is (40 &lt;&lt; 3) | 2 = 322, which takes
    /// two varint bytes, and values parse as progressInfoFieldIncrement.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement>.Codec _map_progressInfo_codec
        = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement.Parser), 322);
    private readonly pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement> progressInfo_ = new pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.AdventureCardDeckIncrement.Types.progressInfoFieldIncrement> ProgressInfo {
      get { return progressInfo_; }
    }

    /// <summary>Field number for the "CreateTime" field.</summary>
    public const int CreateTimeFieldNumber = 50;
    private readonly static long CreateTimeDefaultValue = 0L;

    private long createTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CreateTime {
      // Same presence pattern as FunctionId but on bit value 2, so the two scalars can be set and
      // cleared independently.
      get { if ((_hasBits0 & 2) != 0) { return createTime_; } else { return CreateTimeDefaultValue; } }
      set {
        _hasBits0 |= 2;
        createTime_ = value;
      }
    }
    /// <summary>Gets whether the "CreateTime" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCreateTime {
      // Reads bit value 2 only, independent of FunctionId's bit.
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "CreateTime" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCreateTime() {
      // The AND with ~2 clears bit value 2 and keeps bit value 1, so FunctionId's presence
      // survives.
      _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an object of any other type into null, which the typed overload then
      // rejects.
      return Equals(other as AdventureCardDeckIncrement);
    }

    /// <summary>
    /// Field-by-field equality. Scalars compare through their getters, so an unset FunctionId and
    /// one explicitly set to 0 count as equal. Unknown fields must also match.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AdventureCardDeckIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // MapField equality compares entries by key and value, so insertion order does not matter.
      if (!Cards.Equals(other.Cards)) return false;
      if (FunctionId != other.FunctionId) return false;
      if (!NeedSelectMap.Equals(other.NeedSelectMap)) return false;
      if (!ProgressInfo.Equals(other.ProgressInfo)) return false;
      if (CreateTime != other.CreateTime) return false;
      // The static object.Equals treats two null unknown-field sets as equal and a null set
      // against a non-null set as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XOR-combines the same parts Equals compares. Scalars are mixed in only when present, and a
    /// present 0 hashes to 0 and leaves the XOR unchanged. This keeps the hash consistent with
    /// Equals treating unset and 0 alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= Cards.GetHashCode();
      if (HasFunctionId) hash ^= FunctionId.GetHashCode();
      hash ^= NeedSelectMap.GetHashCode();
      hash ^= ProgressInfo.GetHashCode();
      if (HasCreateTime) hash ^= CreateTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON for diagnostics; the debugger display above relies on it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public entry for serialization. The stream calls back into InternalWriteTo through
    /// IBufferMessage.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes fields in ascending field-number order (10, 20, 30, 40, 50) and then any unknown
    /// fields. Empty maps write nothing, and each scalar appears only when its presence bit is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      cards_.WriteTo(ref output, _map_cards_codec);
      if (HasFunctionId) {
        // The tag for field 20 with wire type 0 is 20 << 3 = 160, whose varint form is the two
        // bytes 160 and 1 (0xA0 0x01).
        output.WriteRawTag(160, 1);
        output.WriteInt64(FunctionId);
      }
      needSelectMap_.WriteTo(ref output, _map_needSelectMap_codec);
      progressInfo_.WriteTo(ref output, _map_progressInfo_codec);
      if (HasCreateTime) {
        // The varint tag for field 50 is 50 << 3 = 400. Varint encoding puts the low seven bits,
        // 16, first with the continuation bit set (144), and then 400 >> 7 = 3.
        output.WriteRawTag(144, 3);
        output.WriteInt64(CreateTime);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must total exactly the bytes InternalWriteTo emits, because an enclosing message uses this
    /// size as its length prefix.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Adds tag, length prefix and body for every entry; an empty map adds 0.
      size += cards_.CalculateSize(_map_cards_codec);
      if (HasFunctionId) {
        // The 2 counts the two tag bytes 160 and 1. ComputeInt64Size adds the value's varint
        // length, for example 1 byte for 5, and 10 bytes for any negative value, since int64 is
        // not zigzag-encoded.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(FunctionId);
      }
      size += needSelectMap_.CalculateSize(_map_needSelectMap_codec);
      size += progressInfo_.CalculateSize(_map_progressInfo_codec);
      if (HasCreateTime) {
        // Two tag bytes again (144, 3), plus the value's varint length.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(CreateTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message into this one, and null is ignored. Map entries from other are added,
    /// and each replaces any entry here with the same key instead of merging the two values.
    /// Scalars are copied only when set in other, which also sets the presence bit here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AdventureCardDeckIncrement other) {
      if (other == null) {
        return;
      }
      cards_.MergeFrom(other.cards_);
      if (other.HasFunctionId) {
        FunctionId = other.FunctionId;
      }
      needSelectMap_.MergeFrom(other.needSelectMap_);
      progressInfo_.MergeFrom(other.progressInfo_);
      if (other.HasCreateTime) {
        CreateTime = other.CreateTime;
      }
      // Adds other's unknown fields to this set, creating the set if it is null here.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Hands this instance to ReadRawMessage, which drives InternalMergeFrom. Existing values are
    /// kept and are overwritten only by fields present in the input.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// ReadTag returns 0 at the end of the current message or input, which ends the loop. Each case
    /// matches the full tag, field number and wire type together, so a known field number that
    /// arrives with another wire type falls to default and is kept as unknown.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    #pragma warning disable CS0162
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 is an end-group marker. Returning here leaves the group handling to the caller
      // that started the group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are read and stored instead of skipped, so they survive a
            // parse-and-write round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 82: {
            // Reads one map entry, since the field repeats once per entry. An entry whose key is
            // already in the map replaces the earlier value.
            cards_.AddEntriesFrom(ref input, _map_cards_codec);
            break;
          }
          case 160: {
            // The setter also sets presence bit value 1. If the field appears more than once, the
            // last value wins.
            FunctionId = input.ReadInt64();
            break;
          }
          case 242: {
            // Tag 242 is field 30, with one NeedSelectMap entry per occurrence.
            needSelectMap_.AddEntriesFrom(ref input, _map_needSelectMap_codec);
            break;
          }
          case 322: {
            // Tag 322 is field 40, with one ProgressInfo entry per occurrence.
            progressInfo_.AddEntriesFrom(ref input, _map_progressInfo_codec);
            break;
          }
          case 400: {
            // Tag 400 is field 50 as a varint, and the setter marks presence bit value 2.
            CreateTime = input.ReadInt64();
            break;
          }
        }
      }
    #pragma warning restore CS0162
    }

    #region Nested types
    /// <summary>Container for nested types declared in the AdventureCardDeckIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// One change to a single Cards entry. value_ holds at most one of three members: a full
      /// AdventureCardInfo (All), an AdventureCardInfoIncrement (Inc) or a bool flag (Del).
      /// valueCase_ records which member is held, and None means nothing is held.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class cardsFieldIncrement : pb::IMessage<cardsFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The outer Cards codec uses this parser to read each map value.
        /// </summary>
        private static readonly pb::MessageParser<cardsFieldIncrement> _parser = new pb::MessageParser<cardsFieldIncrement>(() => new cardsFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<cardsFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 among the outer message's nested types. The other two nested classes use
          // indexes 1 and 2, so the order must follow the schema.
          get { return global::Romsg.AdventureCardDeckIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public cardsFieldIncrement() {
        }

        /// <summary>
        /// Copies whichever oneof member is active. Message members are cloned so the copy does not
        /// share them with the source, and Del is a plain bool. With ValueCase None no branch runs
        /// and the copy stays None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public cardsFieldIncrement(cardsFieldIncrement other) : this() {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public cardsFieldIncrement Clone() {
          return new cardsFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureCardInfo All {
          // Casts value_ only when the case is All, so reading All while Inc or Del is active
          // returns null instead of throwing.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.AdventureCardInfo) value_ : null; }
          set {
            // Assigning replaces whatever member was held. Assigning null clears the oneof to None
            // instead of storing All with a null value.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureCardInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.AdventureCardInfoIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Unboxes value_ only when Del is active; otherwise it reads as false.
          get { return HasDel ? (bool) value_ : false; }
          // Unlike the message setters, any bool makes Del the active member. So Del = false is
          // still recorded and written, as tag 24 followed by a 0 byte.
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Clears only when Del is the active member, and leaves an active All or Inc alone.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Single storage slot shared by all three members. It holds a message object or a boxed
        /// bool, depending on valueCase_.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        /// <summary>
        /// Starts at None, so a new instance writes no oneof field.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        /// <summary>
        /// Resets both the case and the slot, which drops the reference to any held message.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as cardsFieldIncrement);
        }

        /// <summary>
        /// All and Inc read as null when inactive and Del reads as false. So those three checks
        /// alone cannot tell None from Del = false, and the ValueCase comparison below settles that
        /// case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(cardsFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // Mixing in the case number, for example 3 for Del, stops Del = false (whose bool hash
          // is 0) from hashing the same as None.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Writes only the active member. Tag 10 is field 1 length-delimited, 18 is field 2
        /// length-delimited, and 24 is field 3 varint.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          // Each member has a one-byte tag. ComputeMessageSize adds the length prefix to the
          // submessage's own size.
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One tag byte plus one byte for the bool.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// The merge follows other's active member. If it matches the member held here, the held
        /// message is merged in place. If it differs, the getter returns null, so a new empty
        /// message is created and assigned, which switches the case and drops the old member. Del
        /// simply overwrites, and a None in other changes only the unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(cardsFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.AdventureCardInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.AdventureCardInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        #pragma warning disable CS0162
          // Any of the three oneof tags can appear, and the last one read decides which member
          // remains.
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
                // Builds a fresh AdventureCardInfo, first merging in the held All when All is
                // active, so repeated occurrences of field 1 merge instead of replacing. Assigning
                // the result also switches the case to All.
                global::Romsg.AdventureCardInfo subBuilder = new global::Romsg.AdventureCardInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Same pattern for Inc at tag 18. An earlier All or Del is discarded when Inc is
                // assigned.
                global::Romsg.AdventureCardInfoIncrement subBuilder = new global::Romsg.AdventureCardInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Tag 24 is field 3 as a varint. Reading it replaces any held message with the Del
                // flag.
                Del = input.ReadBool();
                break;
              }
            }
          }
        #pragma warning restore CS0162
        }

      }

      /// <summary>
      /// Change for a single NeedSelectMap entry. It has the same shape as the Cards change, but
      /// uses AdventureEventSelectInfo as the full value and AdventureEventSelectInfoIncrement as
      /// the increment, still under tags 10, 18 and 24.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class needSelectMapFieldIncrement : pb::IMessage<needSelectMapFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<needSelectMapFieldIncrement> _parser = new pb::MessageParser<needSelectMapFieldIncrement>(() => new needSelectMapFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<needSelectMapFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 1 among the outer type's nested types.
          get { return global::Romsg.AdventureCardDeckIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public needSelectMapFieldIncrement() {
        }

        /// <summary>
        /// Copies the active member, cloning message members. A None source copies nothing but
        /// unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public needSelectMapFieldIncrement(needSelectMapFieldIncrement other) : this() {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public needSelectMapFieldIncrement Clone() {
          return new needSelectMapFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureEventSelectInfo All {
          // Returns null unless All is the active member.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.AdventureEventSelectInfo) value_ : null; }
          set {
            value_ = value;
            // Null clears the oneof instead of storing an All with no value.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureEventSelectInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.AdventureEventSelectInfoIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          get { return HasDel ? (bool) value_ : false; }
          // Any value, false included, makes Del the active member.
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as needSelectMapFieldIncrement);
        }

        /// <summary>
        /// Compares members through their getters and then the case, so None and Del = false stay
        /// distinct.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(needSelectMapFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          // Needed to tell Del = false from None, since both read as null, null and false in the
          // checks above.
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // The case number keeps None and Del = false hashing differently.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(needSelectMapFieldIncrement other) {
          if (other == null) {
            return;
          }
          // If other holds a member type different from the one held here, a fresh merged copy
          // replaces it. The same member type merges into the existing message.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.AdventureEventSelectInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.AdventureEventSelectInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        #pragma warning disable CS0162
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
                // Merges into a fresh AdventureEventSelectInfo seeded with any held All, so
                // repeated field 1 occurrences accumulate.
                global::Romsg.AdventureEventSelectInfo subBuilder = new global::Romsg.AdventureEventSelectInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Seeded with the held Inc only when Inc is active; otherwise it starts empty.
                global::Romsg.AdventureEventSelectInfoIncrement subBuilder = new global::Romsg.AdventureEventSelectInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Replaces any held message with the Del flag.
                Del = input.ReadBool();
                break;
              }
            }
          }
        #pragma warning restore CS0162
        }

      }

      /// <summary>
      /// Change for a single ProgressInfo entry: a full AdventureProgress (All), an
      /// AdventureProgressIncrement (Inc) or a Del flag, all sharing one slot.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class progressInfoFieldIncrement : pb::IMessage<progressInfoFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<progressInfoFieldIncrement> _parser = new pb::MessageParser<progressInfoFieldIncrement>(() => new progressInfoFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<progressInfoFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 2, the last of the outer type's three nested types.
          get { return global::Romsg.AdventureCardDeckIncrement.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public progressInfoFieldIncrement() {
        }

        /// <summary>
        /// Message members are cloned and Del is copied as a bool. A None source leaves the copy
        /// None.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public progressInfoFieldIncrement(progressInfoFieldIncrement other) : this() {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public progressInfoFieldIncrement Clone() {
          return new progressInfoFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureProgress All {
          // Null unless All is the active member.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.AdventureProgress) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.AdventureProgressIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.AdventureProgressIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Reads as false unless Del is the active member.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as progressInfoFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(progressInfoFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          // ValueCase separates None from an explicit Del = false.
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // The case number separates None (0) from Del = false (3) in the hash.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One byte for tag 24 plus one byte for the bool.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(progressInfoFieldIncrement other) {
          if (other == null) {
            return;
          }
          // A matching member merges in place; a different one is replaced by a new message built
          // from other's.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.AdventureProgress();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.AdventureProgressIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        #pragma warning disable CS0162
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
                // A fresh AdventureProgress seeded with any held All, so repeated field 1
                // occurrences merge.
                global::Romsg.AdventureProgress subBuilder = new global::Romsg.AdventureProgress();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Seeded from the held Inc only when Inc is active; assigning the result drops any
                // All or Del.
                global::Romsg.AdventureProgressIncrement subBuilder = new global::Romsg.AdventureProgressIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Replaces any held message with the Del flag read from tag 24.
                Del = input.ReadBool();
                break;
              }
            }
          }
        #pragma warning restore CS0162
        }

      }

    }
    #endregion

}

}
#endregion Designer generated code
