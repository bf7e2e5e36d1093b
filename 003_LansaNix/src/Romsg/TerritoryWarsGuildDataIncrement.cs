/*
 * A protobuf message type with five optional scalar fields and an int-keyed map whose values are a
 * nested message holding one bool in a one-of. Presence of each scalar is tracked in _hasBits0,
 * which is shared by the setters, Clear methods, Has properties, copy constructor, Equals,
 * GetHashCode and the writer. Parser and MergeFrom(CodedInputStream) lead to InternalMergeFrom,
 * which reads tags until the input ends, sends known ones to setters and keeps unknown ones.
 * WriteTo leads to InternalWriteTo, which writes only present fields and then the unknown fields,
 * and CalculateSize must predict exactly that byte count.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
  /// <summary>
  /// The debugger display calls ToString, which shows the diagnostic JSON form. Scalars written as
  /// 0 are still sent when their presence bit is set, while the map has no presence bit and writes
  /// only the entries it holds.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class TerritoryWarsGuildDataIncrement : pb::IMessage<TerritoryWarsGuildDataIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory makes a new empty instance for each parse, so parsed messages never share fields
    /// or maps.
    /// </summary>
    private static readonly pb::MessageParser<TerritoryWarsGuildDataIncrement> _parser = new pb::MessageParser<TerritoryWarsGuildDataIncrement>(() => new TerritoryWarsGuildDataIncrement());
    /// <summary>
    /// Stays null until a tag this type does not know is read. The writer then emits it after the
    /// known fields, so such data survives a parse and rewrite.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence masks: 1 ZoneId, 2 AuctionStateId, 4 AuctionFinishTime, 8 FailedStateId, 16
    /// GuildScore. Another scalar with presence would need the next free bit, 32.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TerritoryWarsGuildDataIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 7 is this message's position in the file descriptor. It only resolves correctly
      // while the message order in that descriptor is unchanged.
      get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[7]; }
    }

    /// <summary>
    /// Forwards to the static descriptor, so reflection through IMessage and through the type name
    /// gives the same descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsGuildDataIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsGuildDataIncrement(TerritoryWarsGuildDataIncrement other) : this() {
      // The presence bits are copied along with the backing fields. A field cleared in the source
      // stays unset in the copy, even though its old backing value is copied too.
      _hasBits0 = other._hasBits0;
      zoneId_ = other.zoneId_;
      auctionStateId_ = other.auctionStateId_;
      // The map is cloned rather than shared, so adding or removing entries on the copy leaves the
      // source map unchanged.
      occupyWarzone_ = other.occupyWarzone_.Clone();
      auctionFinishTime_ = other.auctionFinishTime_;
      failedStateId_ = other.failedStateId_;
      guildScore_ = other.guildScore_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TerritoryWarsGuildDataIncrement Clone() {
      // Goes through the copy constructor, so a clone keeps presence bits, map entries and unknown
      // fields.
      return new TerritoryWarsGuildDataIncrement(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of another type becomes null through as, and the typed overload returns false
      // for null.
      return Equals(other as TerritoryWarsGuildDataIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TerritoryWarsGuildDataIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The comparisons use the getters, so an unset field and one explicitly set to 0 compare
      // equal, although only the set one is written. GetHashCode stays consistent with this
      // because 0 and 0L both hash to 0.
      if (ZoneId != other.ZoneId) return false;
      if (AuctionStateId != other.AuctionStateId) return false;
      // Map equality compares the key/value entries, not the map instances.
      if (!OccupyWarzone.Equals(other.OccupyWarzone)) return false;
      if (AuctionFinishTime != other.AuctionFinishTime) return false;
      if (FailedStateId != other.FailedStateId) return false;
      if (GuildScore != other.GuildScore) return false;
      // The static object.Equals treats two null sets as equal, so messages without unknown fields
      // compare equal on this step.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only present scalars are folded in with XOR. A field that is absent and a field set to 0
      // therefore give the same hash, which matches Equals.
      int hash = 1;
      if (HasZoneId) hash ^= ZoneId.GetHashCode();
      if (HasAuctionStateId) hash ^= AuctionStateId.GetHashCode();
      // The map is always folded in, empty or not, because it has no presence bit.
      hash ^= OccupyWarzone.GetHashCode();
      if (HasAuctionFinishTime) hash ^= AuctionFinishTime.GetHashCode();
      if (HasFailedStateId) hash ^= FailedStateId.GetHashCode();
      if (HasGuildScore) hash ^= GuildScore.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    // Required Functions
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
      // This gives the same JSON-like text that the debugger display uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo through IBufferMessage, so that method defines
      // the actual bytes.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is written as the precomputed varint of (field number << 3) | wire type. Field 10
      // with varint type gives 80, which fits in one byte.
      if (HasZoneId) {
        output.WriteRawTag(80);
        output.WriteInt32(ZoneId);
      }
      if (HasAuctionStateId) {
        // Field 30 gives 240, which needs two varint bytes. 240 = 1*128 + 112, so the low group
        // 112 plus the continuation bit is 240, and the high group is 1.
        output.WriteRawTag(240, 1);
        output.WriteInt32(AuctionStateId);
      }
      // The map is written as one length-delimited entry per key with tag 322 (field 40, wire type
      // 2). An empty map writes nothing.
      occupyWarzone_.WriteTo(ref output, _map_occupyWarzone_codec);
      if (HasAuctionFinishTime) {
        // Field 50 gives 400 = 3*128 + 16, so the tag bytes are 144 (16 plus the continuation bit)
        // and 3.
        output.WriteRawTag(144, 3);
        output.WriteInt64(AuctionFinishTime);
      }
      if (HasFailedStateId) {
        // Field 60 gives 480 = 3*128 + 96, so the tag bytes are 224 and 3.
        output.WriteRawTag(224, 3);
        output.WriteInt32(FailedStateId);
      }
      if (HasGuildScore) {
        // Field 70 gives 560 = 4*128 + 48, so the tag bytes are 176 and 4.
        output.WriteRawTag(176, 4);
        output.WriteInt64(GuildScore);
      }
      // Unknown fields go last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // This must match InternalWriteTo byte for byte, and the constants 1 and 2 are the tag
      // lengths written there. Example: ZoneId = 300 costs 1 + 2 = 3 bytes. A negative int32 is
      // sign-extended, so its value takes 10 bytes.
      int size = 0;
      if (HasZoneId) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ZoneId);
      }
      if (HasAuctionStateId) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AuctionStateId);
      }
      // The map's size includes each entry's tag, its length prefix, and the key and value inside
      // it.
      size += occupyWarzone_.CalculateSize(_map_occupyWarzone_codec);
      if (HasAuctionFinishTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(AuctionFinishTime);
      }
      if (HasFailedStateId) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(FailedStateId);
      }
      if (HasGuildScore) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(GuildScore);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TerritoryWarsGuildDataIncrement other) {
      // A null source is ignored instead of throwing.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this one, so merging a source with only GuildScore
      // = 5 into a target with ZoneId = 3 leaves both set.
      if (other.HasZoneId) {
        ZoneId = other.ZoneId;
      }
      if (other.HasAuctionStateId) {
        AuctionStateId = other.AuctionStateId;
      }
      // Entries from other replace entries here that have the same key and add new keys. No
      // existing entry is removed.
      occupyWarzone_.MergeFrom(other.occupyWarzone_);
      if (other.HasAuctionFinishTime) {
        AuctionFinishTime = other.AuctionFinishTime;
      }
      if (other.HasFailedStateId) {
        FailedStateId = other.FailedStateId;
      }
      if (other.HasGuildScore) {
        GuildScore = other.GuildScore;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing into an instance that already has values merges into it. Fields the stream does
      // not carry keep their current values.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop normally.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are the wire type, and 4 marks the end of a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags with no matching case are stored rather than skipped, so rewriting the message
            // keeps them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Case labels are full tag values. A known field number that arrives with a different
          // wire type falls to default and is kept as unknown, rather than being read with the
          // wrong decoder.
          case 80: {
            // A repeated tag overwrites the earlier value, so the last occurrence wins. The setter
            // marks presence even when the value read is 0.
            ZoneId = input.ReadInt32();
            break;
          }
          case 240: {
            AuctionStateId = input.ReadInt32();
            break;
          }
          case 322: {
            // Each tag-322 record adds one key/value pair, and a later record with the same key
            // replaces the earlier one.
            occupyWarzone_.AddEntriesFrom(ref input, _map_occupyWarzone_codec);
            break;
          }
          case 400: {
            AuctionFinishTime = input.ReadInt64();
            break;
          }
          case 480: {
            FailedStateId = input.ReadInt32();
            break;
          }
          case 560: {
            GuildScore = input.ReadInt64();
            break;
          }
        }
      }
    }


    #region Nested types
    /// <summary>Container for nested types declared in the TerritoryWarsGuildDataIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Holds at most one of three bools in a one-of. value_ stores the boxed bool and valueCase_
      /// records which field owns it. Setting any one of the three drops the others.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
      public sealed class occupyWarzoneFieldIncrement : pb::IMessage<occupyWarzoneFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The factory makes a fresh instance per parse, and the outer map codec uses this parser
        /// for its values.
        /// </summary>
        private static readonly pb::MessageParser<occupyWarzoneFieldIncrement> _parser = new pb::MessageParser<occupyWarzoneFieldIncrement>(() => new occupyWarzoneFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<occupyWarzoneFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // This resolves only while this type stays first among the outer message's nested types.
          get { return global::Romsg.TerritoryWarsGuildDataIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public occupyWarzoneFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public occupyWarzoneFieldIncrement(occupyWarzoneFieldIncrement other) : this() {
          // Only the active case is copied. A source at None leaves the copy at None with value_
          // null.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public occupyWarzoneFieldIncrement Clone() {
          return new occupyWarzoneFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool All {
          // The cast runs only when All is the active case, where value_ holds a boxed bool. In
          // every other case the getter returns false, the same as an explicit false.
          get { return HasAll ? (bool) value_ : false; }
          set {
            // Setting All, even to false, makes All the active case and discards any Inc or Del
            // value.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Gets whether the "all" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          get { return valueCase_ == ValueOneofCase.All; }
        }
        /// <summary> Clears the value of the oneof if it's currently set to "all" </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // The value is cleared only while All is active, so ClearAll never wipes an Inc or Del
          // value.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Inc {
          // Like All, this reads value_ only while Inc is active and otherwise returns false.
          get { return HasInc ? (bool) value_ : false; }
          set {
            // Assigning Inc replaces whichever case was active before.
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Gets whether the "inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        /// <summary> Clears the value of the oneof if it's currently set to "inc" </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          // The call does nothing unless Inc is the active case.
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          get { return HasDel ? (bool) value_ : false; }
          set {
            // Assigning Del replaces whichever case was active before.
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary> Clears the value of the oneof if it's currently set to "del" </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // The call does nothing unless Del is the active case.
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// This is a single slot shared by all three cases, so it is meaningful only together with
        /// valueCase_.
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
        /// A new message starts with no case, and all three getters return false.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Both fields are reset together, so no stale boxed value remains behind the None case.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as occupyWarzoneFieldIncrement);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(occupyWarzoneFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The getters return false for inactive cases, so the bool checks alone cannot tell None
          // from an explicit false, and the ValueCase check separates them. Example: All = false
          // against an empty message passes all three bool checks, then fails on All versus None.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // The case number is always mixed in, so All = false and an empty message hash
          // differently even though false hashes to 0.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        // Required Functions
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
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
          // Tags 8, 16 and 24 are fields 1 to 3 with the varint wire type. At most one is written,
          // because only one case can be active.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasAll) {
            // A set bool always costs one tag byte plus one value byte, so each case adds 2.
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

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(occupyWarzoneFieldIncrement other) {
          if (other == null) {
            return;
          }
          // The active case in other replaces the one here. If other is at None, the current case
          // and value are left unchanged.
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
          // Wire type 4 in the low three bits ends the loop, the same as in the outer parser.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // If the input holds more than one of these tags, each read switches the case, so
              // the last one read is the active case.
              case 8: {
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

    /// <summary>Field number for the "zoneId" field.</summary>
    public const int ZoneIdFieldNumber = 10;
    /// <summary>
    /// The getter returns this value while bit 1 is clear.
    /// </summary>
    private readonly static int ZoneIdDefaultValue = 0;

    private int zoneId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ZoneId { get { if ((_hasBits0 & 1) != 0) { return zoneId_; } return ZoneIdDefaultValue; } set { _hasBits0 |= 1; zoneId_ = value; } }

    /// <summary>Gets whether the "zoneId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasZoneId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "zoneId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearZoneId() {
      // Only the presence bit is cleared. zoneId_ keeps its old value, but the getter hides it
      // until the field is set again.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "auctionStateId" field.</summary>
    public const int AuctionStateIdFieldNumber = 30;
    private readonly static int AuctionStateIdDefaultValue = 0;

    private int auctionStateId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AuctionStateId { get { if ((_hasBits0 & 2) != 0) { return auctionStateId_; } return AuctionStateIdDefaultValue; } set { _hasBits0 |= 2; auctionStateId_ = value; } }

    /// <summary>Gets whether the "auctionStateId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAuctionStateId {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "auctionStateId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAuctionStateId() {
      // Only bit 2 is removed, and the stored int is left as it is.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "occupyWarzone" field.</summary>
    public const int OccupyWarzoneFieldNumber = 40;
    /// <summary>
    /// Each map entry is framed with tag 322. Inside an entry, the key is field 1 as a varint (tag
    /// 8) and the value is field 2 as a length-delimited message (tag 18).
    /// </summary>
    private static readonly pbc::MapField<int, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement>.Codec _map_occupyWarzone_codec
        = new pbc::MapField<int, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement.Parser), 322);
    /// <summary>
    /// The map is readonly and never null, with no setter, so callers change it in place through
    /// OccupyWarzone.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement> occupyWarzone_ = new pbc::MapField<int, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, global::Romsg.TerritoryWarsGuildDataIncrement.Types.occupyWarzoneFieldIncrement> OccupyWarzone {
      get { return occupyWarzone_; }
    }

    /// <summary>Field number for the "auctionFinishTime" field.</summary>
    public const int AuctionFinishTimeFieldNumber = 50;
    private readonly static long AuctionFinishTimeDefaultValue = 0L;

    private long auctionFinishTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AuctionFinishTime { get { if ((_hasBits0 & 4) != 0) { return auctionFinishTime_; } return AuctionFinishTimeDefaultValue; } set { _hasBits0 |= 4; auctionFinishTime_ = value; } }

    /// <summary>Gets whether the "auctionFinishTime" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAuctionFinishTime {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "auctionFinishTime" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAuctionFinishTime() {
      // Only bit 4 is removed, so AuctionFinishTime reads 0 until it is set again.
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "failedStateId" field.</summary>
    public const int FailedStateIdFieldNumber = 60;
    private readonly static int FailedStateIdDefaultValue = 0;

    private int failedStateId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int FailedStateId { get { if ((_hasBits0 & 8) != 0) { return failedStateId_; } return FailedStateIdDefaultValue; } set { _hasBits0 |= 8; failedStateId_ = value; } }

    /// <summary>Gets whether the "failedStateId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasFailedStateId {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "failedStateId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearFailedStateId() {
      // Only bit 8 is removed, and the backing field keeps its old value.
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "guildScore" field.</summary>
    public const int GuildScoreFieldNumber = 70;
    private readonly static long GuildScoreDefaultValue = 0L;

    private long guildScore_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long GuildScore { get { if ((_hasBits0 & 16) != 0) { return guildScore_; } return GuildScoreDefaultValue; } set { _hasBits0 |= 16; guildScore_ = value; } }

    /// <summary>Gets whether the "guildScore" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasGuildScore {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "guildScore" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearGuildScore() {
      // Only bit 16 is removed, so the writer skips GuildScore until it is set again.
      _hasBits0 &= ~16;
    }
  }
}
