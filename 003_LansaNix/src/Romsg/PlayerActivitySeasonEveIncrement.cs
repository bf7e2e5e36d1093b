/*
 * Defines the protobuf message PlayerActivitySeasonEveIncrement and its two nested entry types,
 * which carry keyed changes: a map of chapterInfo entries keyed by long, an optional SelectWish
 * long, and a map of claimedReward entries keyed by long. Each map value holds a single oneof slot
 * that marks the key as replaced in full (All), updated in part (Inc) or deleted (Del). Parsing
 * reads tags in a loop and dispatches on the tag number. Writing emits fields in ascending
 * field-number order, and CalculateSize must agree byte for byte with InternalWriteTo.
 * Unrecognized fields are kept in an unknown-field set, so they survive a parse and re-serialize
 * round trip.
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
public sealed partial class PlayerActivitySeasonEveIncrement : pb::IMessage<PlayerActivitySeasonEveIncrement>
    , pb::IBufferMessage
{
    /// <summary>
    /// The shared parser creates a fresh empty instance through the lambda for each parse. Callers
    /// use it through Parser, and the map codecs of enclosing messages can use it the same way.
    /// </summary>
    private static readonly pb::MessageParser<PlayerActivitySeasonEveIncrement> _parser = new pb::MessageParser<PlayerActivitySeasonEveIncrement>(() => new PlayerActivitySeasonEveIncrement());
    /// <summary>
    /// Stays null until an unrecognized field is read or merged in, so every method that touches it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the fields that need them. Only mask 1 is used, and it records whether
    /// SelectWish was set. The maps need no bit because an empty map is treated as absent.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PlayerActivitySeasonEveIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Resolved by position in the owning file descriptor's message list. The nested types below
      // resolve their own descriptors through this one, so both depend on that position staying in
      // step with the descriptor file.
      get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[23]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// A new instance has both maps empty, SelectWish unset (bit clear, getter returns 0) and no
    /// unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivitySeasonEveIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivitySeasonEveIncrement(PlayerActivitySeasonEveIncrement other) : this() {
      // The presence bits are copied along with the value, so HasSelectWish on the copy matches
      // the source even when the value is 0.
      _hasBits0 = other._hasBits0;
      // Clone returns a new map object, so adding or removing keys on the copy leaves the source's
      // map untouched. The readonly field may be assigned here because this is a constructor.
      chapterInfo_ = other.chapterInfo_.Clone();
      selectWish_ = other.selectWish_;
      claimedReward_ = other.claimedReward_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivitySeasonEveIncrement Clone() {
      // Delegates to the copy constructor, so Clone and new PlayerActivitySeasonEveIncrement(x)
      // give the same result.
      return new PlayerActivitySeasonEveIncrement(this);
    }

    /// <summary>Field number for the "chapterInfo" field.</summary>
    public const int ChapterInfoFieldNumber = 10;
    /// <summary>
    /// Each map entry is encoded as a small message: the key under tag 8 (field 1, varint, default
    /// 0) and the value under tag 18 (field 2, length-delimited). Each entry sits under outer tag
    /// 82, which is field 10 shifted left by 3 and OR'd with wire type 2.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement>.Codec _map_chapterInfo_codec
        = new pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement.Parser), 82);
    /// <summary>
    /// There is no setter. Callers change the map in place through ChapterInfo, and the readonly
    /// field guarantees the instance is never null.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement> chapterInfo_ = new pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.chapterInfoFieldIncrement> ChapterInfo {
      get { return chapterInfo_; }
    }

    /// <summary>Field number for the "select_wish" field.</summary>
    public const int SelectWishFieldNumber = 20;
    /// <summary>
    /// Value reported by the getter whenever the presence bit is clear.
    /// </summary>
    private readonly static long SelectWishDefaultValue = 0L;

    private long selectWish_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SelectWish {
      // Returns 0 when the bit is clear, even if selectWish_ still holds a value left behind by
      // ClearSelectWish.
      get { if ((_hasBits0 & 1) != 0) { return selectWish_; } else { return SelectWishDefaultValue; } }
      set {
        // Any assignment, including 0, marks the field present. An explicit 0 is therefore still
        // written: two tag bytes plus one value byte.
        _hasBits0 |= 1;
        selectWish_ = value;
      }
    }
    /// <summary>Gets whether the "select_wish" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSelectWish {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "select_wish" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSelectWish() {
      // Only the presence bit is dropped. selectWish_ keeps its old value, but the getter hides it
      // and nothing writes it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "claimedReward" field.</summary>
    public const int ClaimedRewardFieldNumber = 30;
    /// <summary>
    /// Uses the same entry layout as the chapterInfo codec. The outer tag 242 is 30 &lt;&lt; 3 | 2,
    /// and as a varint it takes two bytes on the wire.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement>.Codec _map_claimedReward_codec
        = new pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement.Parser), 242);
    private readonly pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement> claimedReward_ = new pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.PlayerActivitySeasonEveIncrement.Types.claimedRewardFieldIncrement> ClaimedReward {
      // Read-only access to the live map, so changes through it show up directly in later writes
      // and comparisons.
      get { return claimedReward_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast gives null for any other type, and the typed overload returns false on null.
      return Equals(other as PlayerActivitySeasonEveIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PlayerActivitySeasonEveIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares entry by entry: the same key set, with each value compared through
      // the entry type's own Equals.
      if (!ChapterInfo.Equals(other.ChapterInfo)) return false;
      // Compares values, not presence. An unset field and one explicitly set to 0 therefore
      // compare equal. The hash stays consistent because 0L hashes to 0, so the presence check in
      // GetHashCode adds nothing in that case.
      if (SelectWish != other.SelectWish) return false;
      if (!ClaimedReward.Equals(other.ClaimedReward)) return false;
      // The static object.Equals returns true when both sets are null and false when only one is.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each part. Absent parts contribute nothing, which keeps
      // it consistent with Equals.
      int hash = 1;
      hash ^= ChapterInfo.GetHashCode();
      // Included only when present, matching the writer, which also skips an unset value.
      if (HasSelectWish) hash ^= SelectWish.GetHashCode();
      hash ^= ClaimedReward.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for debugging and the debugger display attribute. It is not the wire
      // format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, so all write logic lives in that
      // one method.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order: 10, then 20, then 30. An empty map writes no bytes at
      // all.
      chapterInfo_.WriteTo(ref output, _map_chapterInfo_codec);
      if (HasSelectWish) {
        // The bytes 160, 1 are the varint form of tag 160, which is 20 << 3 | 0 (field 20,
        // varint). That is why the size count below adds 2 for the tag.
        output.WriteRawTag(160, 1);
        output.WriteInt64(SelectWish);
      }
      // Written after SelectWish to keep ascending field order. Each entry repeats tag 242.
      claimedReward_.WriteTo(ref output, _map_claimedReward_codec);
      if (_unknownFields != null) {
        // Unknown fields are written last, in the order they were collected.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, because the size is used as the length
      // prefix when this message is nested.
      int size = 0;
      size += chapterInfo_.CalculateSize(_map_chapterInfo_codec);
      if (HasSelectWish) {
        // The count is 2 tag bytes plus the varint length of the value. For example, SelectWish =
        // 5 gives 2 + 1 = 3 bytes, and SelectWish = -1 gives 2 + 10 = 12, since negative int64
        // values always take ten varint bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(SelectWish);
      }
      size += claimedReward_.CalculateSize(_map_claimedReward_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PlayerActivitySeasonEveIncrement other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Entries from other replace entries here that have the same key. Keys present only here are
      // kept, so a merge can never remove a key.
      chapterInfo_.MergeFrom(other.chapterInfo_);
      // SelectWish is copied only when other has it set, so an unset field in other never resets a
      // value set here.
      if (other.HasSelectWish) {
        SelectWish = other.SelectWish;
      }
      claimedReward_.MergeFrom(other.claimedReward_);
      // Combines both unknown-field sets, and the result replaces the reference held here.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing merges onto the current state instead of resetting it, so calling this on a filled
      // instance layers the stream's data on top.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Returning here lets an enclosing group reader
        // consume that tag.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below is kept as an unknown field. This includes a known field
            // number that arrives with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 82: {
            // Each occurrence of tag 82 carries one entry. If a key repeats in the stream, the
            // later entry replaces the earlier one.
            chapterInfo_.AddEntriesFrom(ref input, _map_chapterInfo_codec);
            break;
          }
          case 160: {
            // If tag 160 appears more than once, the last value wins and the presence bit is set.
            SelectWish = input.ReadInt64();
            break;
          }
          case 242: {
            // Read the same way as chapterInfo: one entry per tag occurrence, with later duplicate
            // keys replacing earlier ones.
            claimedReward_.AddEntriesFrom(ref input, _map_claimedReward_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the PlayerActivitySeasonEveIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class chapterInfoFieldIncrement : pb::IMessage<chapterInfoFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Used by the chapterInfo map codec to read each entry's value message.
        /// </summary>
        private static readonly pb::MessageParser<chapterInfoFieldIncrement> _parser = new pb::MessageParser<chapterInfoFieldIncrement>(() => new chapterInfoFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<chapterInfoFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // The first nested type of the enclosing message's descriptor, looked up by position.
          get { return global::Romsg.PlayerActivitySeasonEveIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public chapterInfoFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public chapterInfoFieldIncrement(chapterInfoFieldIncrement other) : this() {
          // Only the active oneof case is copied. The message cases are cloned, so the copy does
          // not share the All or Inc instance with the source. When the case is None, nothing is
          // set and the copy also stays None.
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

          // Unknown fields are cloned along with the oneof, so a copy writes the same extra bytes
          // as its source.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public chapterInfoFieldIncrement Clone() {
          return new chapterInfoFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// 全量记录更新
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PlayerSeasonEveChapterInfo All {
          // Returns null unless the active case is All. The cast cannot fail because the setter
          // always ties value_'s type to valueCase_.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.PlayerSeasonEveChapterInfo) value_ : null; }
          set {
            // Assigning null clears the whole oneof to None, not just All. Assigning non-null
            // replaces whatever Inc or Del value was held.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// 部分更新
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.PlayerSeasonEveChapterInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.PlayerSeasonEveChapterInfoIncrement) value_ : null; }
          set {
            // Works like the All setter: null clears the oneof, and any other value makes Inc the
            // sole active case.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        /// true: 删除键
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Returns false whenever another case is active, so false alone cannot distinguish "Del
          // set to false" from "Del not set". Use HasDel to tell them apart.
          get { return HasDel ? (bool) value_ : false; }
          set {
            // The case moves to Del even when the value is false. This drops any All or Inc value
            // and causes the false to be written on the wire.
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Clears only when Del is the active case, so calling ClearDel never wipes an All or Inc
          // value.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Holds either a message reference or a boxed bool. Its meaning comes only from
        /// valueCase_, which must be updated together with it.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// None is the state after construction and after ClearValue. In this state no oneof
          /// field is written.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the stored object, so the getters of all three fields return
          // their empty values.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as chapterInfoFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(chapterInfoFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters return null or false for inactive cases, so these three comparisons plus
          // the ValueCase check are needed. For example, Del = false versus no case at all: both
          // Del getters return false, but ValueCase is Del versus None, so the two are unequal.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // XORing the case number keeps states that Equals separates apart. Del = false hashes to
          // 1 ^ 0 ^ 3 = 2, while None hashes to 1 ^ 0 = 1.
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
          // At most one of these three branches runs, because only one case can be active.
          if (valueCase_ == ValueOneofCase.All) {
            // Tag 10 is 1 << 3 | 2, tag 18 is 2 << 3 | 2 and tag 24 is 3 << 3 | 0. These are field
            // numbers 1–3 with the length-delimited or varint wire type.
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
            // One tag byte plus ComputeMessageSize, which already counts the length prefix in
            // front of the nested message.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            // One tag byte plus one byte for the bool, whether it is true or false.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(chapterInfoFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Works on other's active case. When both sides hold the same message case, the fields
          // are merged into the existing message. When the cases differ, the getter below returns
          // null, so a new message is created and the setter replaces the old case. If other's
          // case is None, the oneof here is left unchanged.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.PlayerSeasonEveChapterInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.PlayerSeasonEveChapterInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              // Del from other always overwrites, even with false, and displaces any All or Inc
              // held here.
              Del = other.Del;
              break;
          }

          // Unknown fields are combined even when other's oneof is None.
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
                // The new message is seeded from the current All only if All is active. Repeated
                // field-1 occurrences therefore merge together, while a previously active Inc or
                // Del is discarded once All is assigned.
                global::Romsg.PlayerSeasonEveChapterInfo subBuilder = new global::Romsg.PlayerSeasonEveChapterInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                // Same pattern as for field 1: it merges onto an existing Inc and replaces any
                // other active case.
                global::Romsg.PlayerSeasonEveChapterInfoIncrement subBuilder = new global::Romsg.PlayerSeasonEveChapterInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Each tag 24 reads one bool and makes Del the active case. The last oneof field
                // seen in the stream decides the final case.
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class claimedRewardFieldIncrement : pb::IMessage<claimedRewardFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Used by the claimedReward map codec to read each entry's value message.
        /// </summary>
        private static readonly pb::MessageParser<claimedRewardFieldIncrement> _parser = new pb::MessageParser<claimedRewardFieldIncrement>(() => new claimedRewardFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<claimedRewardFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // The second nested type of the enclosing message's descriptor, looked up by position.
          get { return global::Romsg.PlayerActivitySeasonEveIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public claimedRewardFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public claimedRewardFieldIncrement(claimedRewardFieldIncrement other) : this() {
          // All three cases hold plain bools, so the active value is copied directly and the copy
          // keeps the same case.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All;
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc;
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public claimedRewardFieldIncrement Clone() {
          return new claimedRewardFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        /// 全量更新
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool All {
          // Returns false when another case is active. Use HasAll to tell "set to false" from "not
          // set".
          get { return HasAll ? (bool) value_ : false; }
          set {
            // The case moves to All even for false, displacing Inc or Del, and the false is still
            // written.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "All" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary>Clears the value of the "All" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Clears only when All is active, leaving an Inc or Del value intact.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// 增量更新
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Inc {
          // Like All, this returns false when inactive. HasInc is the reliable presence check.
          get { return HasInc ? (bool) value_ : false; }
          set {
            // Any assignment makes Inc the active case and displaces the other two.
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "Inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary>Clears the value of the "Inc" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Returns false whenever Del is not the active case.
          get { return HasDel ? (bool) value_ : false; }
          set {
            // The case moves to Del for true or false alike.
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "Del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Clears only an active Del and never touches an All or Inc value.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// In this type, the slot only ever holds a boxed bool, whichever case is active.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // After this call, all three getters return false and nothing is written for the oneof.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as claimedRewardFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(claimedRewardFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters return false for inactive cases, so ValueCase is also compared. For
          // example, All = false versus None gives false for every getter, but the cases differ,
          // so the two are unequal.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Each term is added only for the active case. The case number is XORed in afterwards,
          // which keeps a false value apart from the None state.
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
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
          // Tags 8, 16 and 24 are fields 1, 2 and 3 with the varint wire type. Only the active
          // case writes.
          if (HasAll) {
            output.WriteRawTag(8);
            output.WriteBool(All);
          }
          if (HasInc) {
            output.WriteRawTag(16);
            output.WriteBool(Inc);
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
          if (HasAll) {
            // Each case costs one tag byte plus one bool byte. A message with one active case and
            // no unknown fields is therefore 2 bytes.
            size += 1 + 1;
          }
          if (HasInc) {
            size += 1 + 1;
          }
          if (HasDel) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(claimedRewardFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Other's active case replaces the oneof here with a plain copy of the bool. When
          // other's case is None, the oneof here is left unchanged.
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All;
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc;
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          // Unknown fields are combined even when nothing in the oneof changed.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // The loop runs until ReadTag returns 0, at the end of this entry's bytes.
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
                // Reading field 1 makes All the active case. A later field 2 or 3 in the same
                // stream replaces it, so the last oneof field read wins.
                All = input.ReadBool();
                break;
              }
              case 16: {
                Inc = input.ReadBool();
                break;
              }
              case 24: {
                Del = input.ReadBool();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

#endregion

}

#endregion Designer generated code
