/*
 * Holds an incremental update for one area's record: an area id, a time offset, an on/off flag and
 * a map from 64-bit ids to entries. Each map entry carries at most one of three choices: a full
 * GmBanInfo, a GmBanInfoIncrement, or a delete flag. The outer scalar fields track presence in the
 * _hasBits0 bitmask, so only fields that were set are written, merged and hashed. The nested entry
 * type tracks its choice in valueCase_ instead. Data comes in through Parser or MergeFrom and goes
 * out through WriteTo, whose byte layout CalculateSize must predict exactly.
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
  ///[DBName(大区gm数据), DBSplit(DBInfo)]
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBInnerGmDataIncrement: pb::IMessage<DBInnerGmDataIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser for all callers; its factory builds an empty instance, which
    /// InternalMergeFrom then fills from the input.
    /// </summary>
    private static readonly pb::MessageParser<DBInnerGmDataIncrement> _parser = new pb::MessageParser<DBInnerGmDataIncrement>(() => new DBInnerGmDataIncrement());
    /// <summary>
    /// Collects fields whose tags the switch in InternalMergeFrom does not handle. It stays null
    /// until one is seen, and these fields are written back after the known ones so a round trip
    /// keeps them.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bitmask: bit 1 is area_id, bit 2 is gm_time_offset, bit 4 is is_ban_all. The ban_gm
    /// map has no bit, and an empty map simply writes nothing.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBInnerGmDataIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 5 must match this message's position in the file descriptor. Reordering the
      // message declarations without regenerating would bind the wrong descriptor.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBInnerGmDataIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBInnerGmDataIncrement(DBInnerGmDataIncrement other) : this() {
      // Presence bits are copied with the raw fields, so a field cleared in the source stays unset
      // in the copy even though its backing field may still hold an old value.
      _hasBits0 = other._hasBits0;
      areaId_ = other.areaId_;
      gmTimeOffset_ = other.gmTimeOffset_;
      // The map is cloned, so adding or removing keys on the copy does not change the source's
      // map.
      banGm_ = other.banGm_.Clone();
      isBanAll_ = other.isBanAll_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBInnerGmDataIncrement Clone() {
      return new DBInnerGmDataIncrement(this);
    }

    /// <summary>Field number for the "area_id" field.</summary>
    public const int AreaIdFieldNumber = 10;
    /// <summary>
    /// Returned by the getter while bit 1 is clear.
    /// </summary>
    private static readonly long AreaIdDefaultValue = 0L;

    private long areaId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AreaId {
      // Returns 0 when bit 1 is unset, so AreaId alone cannot tell an unset field from an explicit
      // zero; HasAreaId can.
      get { if ((_hasBits0 & 1) != 0) { return areaId_; } else { return AreaIdDefaultValue; } }
      set {
        // Any assignment, even 0, marks the field present, so an explicit 0 is serialized as two
        // bytes: tag 80 and then 0.
        _hasBits0 |= 1;
        areaId_ = value;
      }
    }
    /// <summary>Gets whether the "area_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAreaId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "area_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAreaId() {
      // Only the bit is cleared; areaId_ keeps its old value, but the getter hides it and the
      // field is no longer written.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "gm_time_offset" field.</summary>
    public const int GmTimeOffsetFieldNumber = 20;
    private static readonly long GmTimeOffsetDefaultValue = 0L;

    private long gmTimeOffset_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long GmTimeOffset {
      // Same presence scheme as AreaId, using bit 2.
      get { if ((_hasBits0 & 2) != 0) { return gmTimeOffset_; } else { return GmTimeOffsetDefaultValue; } }
      set {
        _hasBits0 |= 2;
        gmTimeOffset_ = value;
      }
    }
    /// <summary>Gets whether the "gm_time_offset" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasGmTimeOffset {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "gm_time_offset" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearGmTimeOffset() {
      // Leaves gmTimeOffset_ as it is; with bit 2 clear, the getter returns 0 and the field is
      // skipped on write.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "ban_gm" field.</summary>
    public const int BanGmFieldNumber = 30;
    /// <summary>
    /// Each map entry is encoded as a small message: key tag 8 is field 1 as a varint, value tag 18
    /// is field 2 length-delimited, and entry tag 242 is (30 &lt;&lt; 3) | 2.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement>.Codec _map_banGm_codec
        = new pbc::MapField<long, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement.Parser), 242);
    /// <summary>
    /// Readonly with no setter, so callers change entries through BanGm rather than by replacing
    /// the map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement> banGm_ = new pbc::MapField<long, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBInnerGmDataIncrement.Types.banGmFieldIncrement> BanGm {
      get { return banGm_; }
    }

    /// <summary>Field number for the "is_ban_all" field.</summary>
    public const int IsBanAllFieldNumber = 40;
    private static readonly bool IsBanAllDefaultValue = false;

    private bool isBanAll_;
    /// <summary>
    // 是否全量封禁
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsBanAll {
      // Same presence scheme, using bit 4.
      get { if ((_hasBits0 & 4) != 0) { return isBanAll_; } else { return IsBanAllDefaultValue; } }
      set {
        // Assigning false still marks the field present, so it is written as bytes 192, 2 followed
        // by 0.
        _hasBits0 |= 4;
        isBanAll_ = value;
      }
    }
    /// <summary>Gets whether the "is_ban_all" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasIsBanAll {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "is_ban_all" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearIsBanAll() {
      // Leaves isBanAll_ as it is; the getter then returns false and the field is not written.
      _hasBits0 &= ~4;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBInnerGmDataIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBInnerGmDataIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset area id equals one set to 0; the presence bits
      // themselves are not compared.
      if (AreaId != other.AreaId) return false;
      if (GmTimeOffset != other.GmTimeOffset) return false;
      // The maps must hold the same keys with equal entries.
      if (!BanGm.Equals(other.BanGm)) return false;
      if (IsBanAll != other.IsBanAll) return false;
      // Unknown fields must also match; the static object.Equals treats two nulls as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only present fields are hashed. Because 0L.GetHashCode() and false.GetHashCode() are both
      // 0, an explicit zero XORs in nothing, so messages that are equal under Equals also hash
      // alike.
      int hash = 1;
      if (HasAreaId) hash ^= AreaId.GetHashCode();
      if (HasGmTimeOffset) hash ^= GmTimeOffset.GetHashCode();
      hash ^= BanGm.GetHashCode();
      if (HasIsBanAll) hash ^= IsBanAll.GetHashCode();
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
      // WriteRawMessage dispatches to InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasAreaId) {
        // 80 is (10 << 3) | 0, which is field 10 as a varint.
        output.WriteRawTag(80);
        output.WriteInt64(AreaId);
      }
      if (HasGmTimeOffset) {
        // Field 20 gives tag 160, and since 160 is above 127 the varint takes two bytes: 160
        // (0xA0) and 1.
        output.WriteRawTag(160, 1);
        output.WriteInt64(GmTimeOffset);
      }
      // Writes one length-delimited entry per key under tag 242; an empty map writes nothing.
      banGm_.WriteTo(ref output, _map_banGm_codec);
      if (HasIsBanAll) {
        // (40 << 3) is 320; as a varint that is 320 & 127 = 64 with the continuation bit set
        // (192), followed by 320 >> 7 = 2.
        output.WriteRawTag(192, 2);
        output.WriteBool(IsBanAll);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasAreaId) {
        // One tag byte plus the varint length. For example, AreaId 300 gives 1 + 2 = 3 bytes, and
        // any negative value takes 10 varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AreaId);
      }
      if (HasGmTimeOffset) {
        // Two bytes here because the tag for field 20 needs two varint bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(GmTimeOffset);
      }
      size += banGm_.CalculateSize(_map_banGm_codec);
      if (HasIsBanAll) {
        // Two tag bytes plus one byte for the bool.
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBInnerGmDataIncrement other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this one, so an unset area id in other keeps this
      // message's value.
      if (other.HasAreaId) {
        AreaId = other.AreaId;
      }
      if (other.HasGmTimeOffset) {
        GmTimeOffset = other.GmTimeOffset;
      }
      // Entries from other are added by key; for a key held by both messages, other's entry
      // replaces this one's rather than being merged field by field.
      banGm_.MergeFrom(other.banGm_);
      if (other.HasIsBanAll) {
        IsBanAll = other.IsBanAll;
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage dispatches to InternalMergeFrom. It parses into this existing instance, so
      // fields already set stay unless the input overwrites them.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks an end group; returning lets an
      // enclosing group parser consume that tag.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Cases match the whole tag, (field << 3) | wire type. A known field number sent with
      // another wire type falls to default and is kept as unknown; for example, area_id sent
      // length-delimited arrives as tag 82.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // If the tag occurs more than once, the last value wins and sets bit 1.
            AreaId = input.ReadInt64();
            break;
          }
          case 160: {
            GmTimeOffset = input.ReadInt64();
            break;
          }
          case 242: {
            // Each tag 242 occurrence carries one key/value entry; a repeated key replaces the
            // earlier entry.
            banGm_.AddEntriesFrom(ref input, _map_banGm_codec);
            break;
          }
          // ReadTag has already decoded the two bytes 192, 2 into the single value 320, so the
          // case matches the full tag rather than the raw bytes used on write.
          case 320: {
            IsBanAll = input.ReadBool();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the DBInnerGmDataIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// One value in the BanGm map, holding at most one of All, Inc or Del. value_ stores the
      /// active choice and valueCase_ records which one it is.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class banGmFieldIncrement: pb::IMessage<banGmFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<banGmFieldIncrement> _parser = new pb::MessageParser<banGmFieldIncrement>(() => new banGmFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<banGmFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Located as the first nested type of the parent message's descriptor.
          get { return global::Romsg.DBInnerGmDataIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public banGmFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public banGmFieldIncrement(banGmFieldIncrement other) : this() {
          // Only the active case is copied. All and Inc are cloned so the copy owns separate
          // sub-messages, while Del is a plain bool.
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
        public banGmFieldIncrement Clone() {
          return new banGmFieldIncrement(this);
        }

        /// <summary>
        /// Holds the active case's object (a sub-message or a boxed bool), or null when nothing is
        /// set.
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
        /// While this is None, All and Inc return null and Del returns false.
        /// </summary>
        private ValueOneofCase valueCase_ = ValueOneofCase.None;

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>
        ///全量数据
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.GmBanInfo All {
          // Returns null whenever another case is active, never that case's value.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GmBanInfo) value_ : null; }
          set {
            value_ = value;
            // Assigning null clears the whole choice even if another case was active; setting All
            // to null while Inc is set also drops Inc.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        // 增量数据，无字段差异
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.GmBanInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GmBanInfoIncrement) value_ : null; }
          set {
            value_ = value;
            // Assigning a value replaces All or Del; assigning null clears whichever case was
            // active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>
        // 增量模式下删除数据
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Unboxes the stored bool; returns false while another case is active.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            // Even false selects the Del case, replaces any All or Inc, and is written as tag 24
            // followed by 0.
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Gets whether the "del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        /// <summary>Clears the value of the "del" field</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          // Clears only when Del is the active case, so calling it leaves All or Inc intact.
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
          // Clears the case and drops the reference to the stored object.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as banGmFieldIncrement);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(banGmFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive cases read as null or false, so comparing every getter is safe. The ValueCase
          // check then tells Del set to false apart from no case at all.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Also mixes in the case number, so Del set to false (case 3) hashes differently from
          // None (case 0).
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
          // At most one branch runs because only one case can be active. Tags 10 and 18 are fields
          // 1 and 2 length-delimited, and 24 is field 3 as a varint.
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
            // One tag byte plus ComputeMessageSize, which already includes the length prefix.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(banGmFieldIncrement other) {
          if (other == null) {
            return;
          }
          // If other has no case, this message is left unchanged. Del simply overwrites, while All
          // and Inc merge into an existing value of the same case.
          switch (other.ValueCase) {
            case banGmFieldIncrement.ValueOneofCase.All:
              // All reads null when Inc or Del is active, so a new GmBanInfo is created and
              // replaces that other case.
              if (All == null) {
                All = new global::Romsg.GmBanInfo();
              }
              All.MergeFrom(other.All);
              break;
            case banGmFieldIncrement.ValueOneofCase.Inc:
              // Likewise, a new GmBanInfoIncrement replaces All or Del when either is the active
              // case.
              if (Inc == null) {
                Inc = new global::Romsg.GmBanInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case banGmFieldIncrement.ValueOneofCase.Del:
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
          // Ends when ReadTag returns 0 at the end of the input.
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          // Matches whole tags as in the outer message; anything else is kept as unknown.
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // A fresh object seeded with the current All, so repeated occurrences of field 1
                // merge together without mutating the previous instance.
                global::Romsg.GmBanInfo subBuilder = new global::Romsg.GmBanInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                // The assignment switches the case to All, discarding any Inc or Del read earlier.
                All = subBuilder;
                break;
              }
              case 18: {
                // Same merge-into-copy approach for field 2, seeded only when Inc is already the
                // active case.
                global::Romsg.GmBanInfoIncrement subBuilder = new global::Romsg.GmBanInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // Selects the Del case and discards any All or Inc read earlier in the same
                // message.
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
