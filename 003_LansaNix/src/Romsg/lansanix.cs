/*
 * Defines two Protocol Buffers message classes for per-role dungeon statistics. DungeonRoleInfo
 * holds a nested score message, five 64-bit counters and an int-to-long parameter map, and
 * DungeonAllRoleInfo holds a map from 64-bit keys to DungeonRoleInfo entries. Writing goes through
 * WriteTo, then the library's WriteRawMessage, then InternalWriteTo. Reading goes through
 * MergeFrom(CodedInputStream), then ReadRawMessage, then InternalMergeFrom. CalculateSize must
 * count exactly the bytes InternalWriteTo emits, because the library uses that size to frame
 * nested messages. Scalars equal to zero and a null nested message are treated as absent: they are
 * neither written nor merged over existing values.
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
  public sealed partial class DungeonRoleInfo : pb::IMessage<DungeonRoleInfo>
      , pb::IBufferMessage
      , pb::IMessage {
    /// <summary>
    /// The shared parser builds each message by starting from an empty instance and merging the
    /// input into it.
    /// </summary>
    private static readonly pb::MessageParser<DungeonRoleInfo> _parser = new pb::MessageParser<DungeonRoleInfo>(() => new DungeonRoleInfo());
    /// <summary>
    /// Holds any fields read from the wire that match no known tag. It stays null until the first
    /// unknown field arrives, and its contents are written back out on serialization.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DungeonRoleInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position 74 in MGCommonReflection's message list, so this index
      // has to match the message's position in that descriptor.
      get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[74]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonRoleInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonRoleInfo(DungeonRoleInfo other) : this() {
      // Deep-copies the nested message through its own Clone, so editing the copy's RoleBase
      // leaves the source untouched. A null RoleBase stays null.
      roleBase_ = other.roleBase_ != null ? other.roleBase_.Clone() : null;
      totalDamage_ = other.totalDamage_;
      totalBeDamage_ = other.totalBeDamage_;
      totalCure_ = other.totalCure_;
      totalscore_ = other.totalscore_;
      dicParams_ = other.dicParams_.Clone();
      guildId_ = other.guildId_;
      // Copies the unknown fields as well, so a clone re-serializes to the same bytes as the
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonRoleInfo Clone() {
      return new DungeonRoleInfo(this);
    }

    /// <summary>Field number for the "roleBase" field.</summary>
    public const int RoleBaseFieldNumber = 1;
    /// <summary>
    /// A null value means the field is absent. It is then skipped by InternalWriteTo, CalculateSize
    /// and GetHashCode.
    /// </summary>
    private global::Romsg.ObjScoreBaseInfo roleBase_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.ObjScoreBaseInfo RoleBase {
      get { return roleBase_; }
      set {
        roleBase_ = value;
      }
    }

    /// <summary>Field number for the "totalDamage" field.</summary>
    public const int TotalDamageFieldNumber = 2;
    /// <summary>
    /// A value of 0 is the default. It is never written, so a zero and an unset counter look the
    /// same on the wire. The same holds for the other long fields below.
    /// </summary>
    private long totalDamage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TotalDamage {
      get { return totalDamage_; }
      set {
        totalDamage_ = value;
      }
    }

    /// <summary>Field number for the "totalBeDamage" field.</summary>
    public const int TotalBeDamageFieldNumber = 3;
    private long totalBeDamage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TotalBeDamage {
      get { return totalBeDamage_; }
      set {
        totalBeDamage_ = value;
      }
    }

    /// <summary>Field number for the "totalCure" field.</summary>
    public const int TotalCureFieldNumber = 4;
    private long totalCure_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TotalCure {
      get { return totalCure_; }
      set {
        totalCure_ = value;
      }
    }

    /// <summary>Field number for the "totalscore" field.</summary>
    public const int TotalscoreFieldNumber = 5;
    private long totalscore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Totalscore {
      get { return totalscore_; }
      set {
        totalscore_ = value;
      }
    }

    /// <summary>Field number for the "dicParams" field.</summary>
    public const int DicParamsFieldNumber = 6;
    /// <summary>
    /// Each map entry is encoded as a small record: the key uses tag 8 (field 1, varint) and the
    /// value uses tag 16 (field 2, varint). The whole entry uses tag 50, which is field 6,
    /// length-delimited.
    /// </summary>
    private static readonly pbc::MapField<int, long>.Codec _map_dicParams_codec
        = new pbc::MapField<int, long>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForInt64(16, 0L), 50);
    /// <summary>
    /// Readonly and created up front, so DicParams is never null. Callers change its contents in
    /// place instead of replacing it.
    /// </summary>
    private readonly pbc::MapField<int, long> dicParams_ = new pbc::MapField<int, long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, long> DicParams {
      get { return dicParams_; }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 7;
    private long guildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns a null or a different type into null, and the typed overload returns
      // false for null.
      return Equals(other as DungeonRoleInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DungeonRoleInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null nested messages as equal. Otherwise it compares them field
      // by field through their own Equals.
      if (!object.Equals(RoleBase, other.RoleBase)) return false;
      if (TotalDamage != other.TotalDamage) return false;
      if (TotalBeDamage != other.TotalBeDamage) return false;
      if (TotalCure != other.TotalCure) return false;
      if (Totalscore != other.Totalscore) return false;
      if (!DicParams.Equals(other.DicParams)) return false;
      if (GuildId != other.GuildId) return false;
      // Unknown fields take part in equality, so two messages with the same known fields still
      // differ if one carries extra unread data.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Each present field is XORed into a seed of 1. Zero-valued scalars are skipped, which keeps
      // the hash consistent with Equals on default values.
      int hash = 1;
      if (roleBase_ != null) hash ^= RoleBase.GetHashCode();
      if (TotalDamage != 0L) hash ^= TotalDamage.GetHashCode();
      if (TotalBeDamage != 0L) hash ^= TotalBeDamage.GetHashCode();
      if (TotalCure != 0L) hash ^= TotalCure.GetHashCode();
      if (Totalscore != 0L) hash ^= Totalscore.GetHashCode();
      hash ^= DicParams.GetHashCode();
      if (GuildId != 0L) hash ^= GuildId.GetHashCode();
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
      // Hands off to the library, which calls InternalWriteTo with a buffer-based write context.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (roleBase_ != null) {
        // 10 is the tag for field 1 with wire type 2 (length-delimited): (1 << 3) | 2. The nested
        // message is written with a length prefix.
        output.WriteRawTag(10);
        output.WriteMessage(RoleBase);
      }
      if (TotalDamage != 0L) {
        // 16 is field 2 with wire type 0 (varint). Likewise 24, 32, 40 and 56 below encode fields
        // 3, 4, 5 and 7.
        output.WriteRawTag(16);
        output.WriteInt64(TotalDamage);
      }
      if (TotalBeDamage != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(TotalBeDamage);
      }
      if (TotalCure != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(TotalCure);
      }
      if (Totalscore != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(Totalscore);
      }
      // Writes one tag-50 record per entry using the codec above. An empty map writes nothing.
      dicParams_.WriteTo(ref output, _map_dicParams_codec);
      if (GuildId != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(GuildId);
      }
      // Unknown fields go last, after all known fields, so data the class cannot interpret still
      // survives a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (roleBase_ != null) {
        // The leading 1 is the one-byte tag. Every field number here is below 16, so each tag fits
        // in a single byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RoleBase);
      }
      if (TotalDamage != 0L) {
        // For example, TotalDamage = 300 needs a 2-byte varint, which adds 1 + 2 = 3. Any negative
        // long takes the full 10 varint bytes, which adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotalDamage);
      }
      if (TotalBeDamage != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotalBeDamage);
      }
      if (TotalCure != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotalCure);
      }
      if (Totalscore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Totalscore);
      }
      // The map codec sizes each entry's tag, length prefix, key and value.
      size += dicParams_.CalculateSize(_map_dicParams_codec);
      if (GuildId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DungeonRoleInfo other) {
      // Merging a null message is a no-op.
      if (other == null) {
        return;
      }
      // The nested message is merged field by field, not replaced. It is created first if this
      // side has none.
      if (other.roleBase_ != null) {
        if (roleBase_ == null) {
          RoleBase = new global::Romsg.ObjScoreBaseInfo();
        }
        RoleBase.MergeFrom(other.RoleBase);
      }
      // Only nonzero values overwrite, so merging a message whose counter is 0 leaves the current
      // value in place.
      if (other.TotalDamage != 0L) {
        TotalDamage = other.TotalDamage;
      }
      if (other.TotalBeDamage != 0L) {
        TotalBeDamage = other.TotalBeDamage;
      }
      if (other.TotalCure != 0L) {
        TotalCure = other.TotalCure;
      }
      if (other.Totalscore != 0L) {
        Totalscore = other.Totalscore;
      }
      // Entries from the other map are added to this one, and a key present in both takes the
      // other message's value.
      dicParams_.MergeFrom(other.dicParams_);
      if (other.GuildId != 0L) {
        GuildId = other.GuildId;
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // A tag whose low three bits are 4 marks the end of a group, so parsing of this message
      // stops there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored, not dropped, so they can be written back out.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If tag 10 appears more than once, each occurrence merges into the existing RoleBase
            // instead of replacing it.
            if (roleBase_ == null) {
              RoleBase = new global::Romsg.ObjScoreBaseInfo();
            }
            input.ReadMessage(RoleBase);
            break;
          }
          case 16: {
            // A repeated scalar tag simply overwrites, so the last value read wins.
            TotalDamage = input.ReadInt64();
            break;
          }
          case 24: {
            TotalBeDamage = input.ReadInt64();
            break;
          }
          case 32: {
            TotalCure = input.ReadInt64();
            break;
          }
          case 40: {
            Totalscore = input.ReadInt64();
            break;
          }
          case 50: {
            // Each tag-50 record adds one entry. A key seen again replaces the earlier value.
            dicParams_.AddEntriesFrom(ref input, _map_dicParams_codec);
            break;
          }
          case 56: {
            GuildId = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DungeonAllRoleInfo : pb::IMessage<DungeonAllRoleInfo>
      , pb::IBufferMessage
      , pb::IMessage {
    /// <summary>
    /// Parser for the map container. Parsing starts from an empty instance and merges the input
    /// into it.
    /// </summary>
    private static readonly pb::MessageParser<DungeonAllRoleInfo> _parser = new pb::MessageParser<DungeonAllRoleInfo>(() => new DungeonAllRoleInfo());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DungeonAllRoleInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position 75 in MGCommonReflection's message list, so it is tied
      // to the message order there.
      get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[75]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonAllRoleInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonAllRoleInfo(DungeonAllRoleInfo other) : this() {
      // MapField.Clone also clones each DungeonRoleInfo value, so the copy shares no role entries
      // with the source.
      roleinfo_ = other.roleinfo_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonAllRoleInfo Clone() {
      return new DungeonAllRoleInfo(this);
    }

    /// <summary>Field number for the "roleinfo" field.</summary>
    public const int RoleinfoFieldNumber = 1;
    /// <summary>
    /// Each entry stores its long key under tag 8 (field 1, varint) and its DungeonRoleInfo value
    /// under tag 18 (field 2, length-delimited). The entry itself is framed under tag 10, which is
    /// field 1, length-delimited.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DungeonRoleInfo>.Codec _map_roleinfo_codec
        = new pbc::MapField<long, global::Romsg.DungeonRoleInfo>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DungeonRoleInfo.Parser), 10);
    /// <summary>
    /// Readonly and never null. Roles are added and removed through the Roleinfo map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DungeonRoleInfo> roleinfo_ = new pbc::MapField<long, global::Romsg.DungeonRoleInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DungeonRoleInfo> Roleinfo {
      get { return roleinfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DungeonAllRoleInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DungeonAllRoleInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares keys and their DungeonRoleInfo values by value, so key order does
      // not matter.
      if (!Roleinfo.Equals(other.Roleinfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The map's hash is always mixed in, even when the map is empty.
      hash ^= Roleinfo.GetHashCode();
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
      // Writes one framed entry per key, and each value is serialized through DungeonRoleInfo's
      // own write path.
      roleinfo_.WriteTo(ref output, _map_roleinfo_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Includes each entry's tag, length prefix, key and the nested message size.
      size += roleinfo_.CalculateSize(_map_roleinfo_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DungeonAllRoleInfo other) {
      if (other == null) {
        return;
      }
      // An incoming key replaces the whole DungeonRoleInfo stored under that key; the two entries
      // are not merged field by field.
      roleinfo_.MergeFrom(other.roleinfo_);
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
      // Stops reading when an end-group tag is met, just as DungeonRoleInfo does.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Reads one framed key/value record per tag-10 occurrence and parses the value with
            // DungeonRoleInfo's parser.
            roleinfo_.AddEntriesFrom(ref input, _map_roleinfo_codec);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
