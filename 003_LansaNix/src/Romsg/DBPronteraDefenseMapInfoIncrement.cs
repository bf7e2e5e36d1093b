/*
 * Holds a protobuf message with seven optional scalar fields and two maps. Six of the scalars are
 * 64-bit integers and one is a bool, and their presence is kept in a single bit mask. Both maps
 * are keyed by 64-bit integers, and their values are small nested messages that each carry a
 * three-way oneof. Bytes come in through InternalMergeFrom, which dispatches on each wire tag to
 * the matching setter or map. Bytes go out through InternalWriteTo, which writes only fields whose
 * presence bit or oneof case is set, then any preserved unknown fields. CalculateSize must mirror
 * InternalWriteTo byte for byte, and the copy constructor, MergeFrom, Equals and GetHashCode all
 * read the same bits and cases, so a new field has to be added to each of them.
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
  /// Each scalar value lives in a private backing field, while its "has" state lives in one bit of
  /// _hasBits0. A field counts as present only after its setter has run, either directly or through
  /// a parsed tag.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBPronteraDefenseMapInfoIncrement : pb::IMessage<DBPronteraDefenseMapInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory lambda gives the parser a fresh empty instance for each parse, which
    /// InternalMergeFrom then fills from the input.
    /// </summary>
    private static readonly pb::MessageParser<DBPronteraDefenseMapInfoIncrement> _parser = new pb::MessageParser<DBPronteraDefenseMapInfoIncrement>(() => new DBPronteraDefenseMapInfoIncrement());
    /// <summary>
    /// Stays null until a tag missing from the switch is read, or until another message's unknown
    /// fields are merged in. Every null check below relies on this to skip unknown-field work.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit layout: 1 MapId, 2 CurResistLevel, 4 DefensePoint, 8 MaxDefensePoint, 16
    /// DefendRoundCount, 32 IsFall, 64 FallRound. A new optional scalar would need bit 128 and
    /// updates in every method that tests these bits.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBPronteraDefenseMapInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 17 selects this message from the descriptor's list of message types. It must match
      // this message's position in that list, or reflection and JSON formatting would describe a
      // different message.
      get { return global::Romsg.MGActivityIncrementReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPronteraDefenseMapInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPronteraDefenseMapInfoIncrement(DBPronteraDefenseMapInfoIncrement other) : this() {
      // The mask is copied together with the raw backing fields. A field cleared in the source
      // therefore keeps its hidden old value in the copy but still reads as its default there.
      _hasBits0 = other._hasBits0;
      mapId_ = other.mapId_;
      curResistLevel_ = other.curResistLevel_;
      defensePoint_ = other.defensePoint_;
      maxDefensePoint_ = other.maxDefensePoint_;
      defendRoundCount_ = other.defendRoundCount_;
      isFall_ = other.isFall_;
      fallRound_ = other.fallRound_;
      // The maps are cloned rather than shared, so adding or removing entries in one message does
      // not change the other's map.
      defenseGuilds_ = other.defenseGuilds_.Clone();
      guildContributionBoard_ = other.guildContributionBoard_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPronteraDefenseMapInfoIncrement Clone() {
      // Runs the copy constructor, so a clone follows the same rules for bits, maps and unknown
      // fields.
      return new DBPronteraDefenseMapInfoIncrement(this);
    }

    /// <summary>Field number for the "MapId" field.</summary>
    public const int MapIdFieldNumber = 10;
    /// <summary>
    /// Returned by the getter while bit 1 is clear; this default itself is never written to the
    /// wire.
    /// </summary>
    private readonly static long MapIdDefaultValue = 0L;

    private long mapId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long MapId {
      // An unset MapId reads as 0 whatever mapId_ holds. For example, after MapId = 7 and then
      // ClearMapId(), MapId reads 0 while mapId_ still contains 7.
      get { if ((_hasBits0 & 1) != 0) { return mapId_; } else { return MapIdDefaultValue; } }
      set {
        // Any assigned value marks the field present, including 0. An explicit 0 is therefore
        // still serialized as tag byte 80 followed by a single zero byte.
        _hasBits0 |= 1;
        mapId_ = value;
      }
    }
    /// <summary>Gets whether the "MapId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMapId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "MapId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMapId() {
      // Only the presence bit is dropped; the backing field keeps its value until the next
      // assignment overwrites it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "CurResistLevel" field.</summary>
    public const int CurResistLevelFieldNumber = 20;
    private readonly static long CurResistLevelDefaultValue = 0L;

    private long curResistLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CurResistLevel {
      // Follows the MapId pattern on bit 2: while the bit is clear the getter returns 0.
      get { if ((_hasBits0 & 2) != 0) { return curResistLevel_; } else { return CurResistLevelDefaultValue; } }
      set {
        _hasBits0 |= 2;
        curResistLevel_ = value;
      }
    }
    /// <summary>Gets whether the "CurResistLevel" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCurResistLevel {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "CurResistLevel" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCurResistLevel() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "DefensePoint" field.</summary>
    public const int DefensePointFieldNumber = 30;
    private readonly static long DefensePointDefaultValue = 0L;

    private long defensePoint_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long DefensePoint {
      // Follows the same pattern on bit 4.
      get { if ((_hasBits0 & 4) != 0) { return defensePoint_; } else { return DefensePointDefaultValue; } }
      set {
        _hasBits0 |= 4;
        defensePoint_ = value;
      }
    }
    /// <summary>Gets whether the "DefensePoint" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDefensePoint {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "DefensePoint" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDefensePoint() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "MaxDefensePoint" field.</summary>
    public const int MaxDefensePointFieldNumber = 40;
    private readonly static long MaxDefensePointDefaultValue = 0L;

    private long maxDefensePoint_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long MaxDefensePoint {
      // Follows the same pattern on bit 8.
      get { if ((_hasBits0 & 8) != 0) { return maxDefensePoint_; } else { return MaxDefensePointDefaultValue; } }
      set {
        _hasBits0 |= 8;
        maxDefensePoint_ = value;
      }
    }
    /// <summary>Gets whether the "MaxDefensePoint" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMaxDefensePoint {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "MaxDefensePoint" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMaxDefensePoint() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "DefendRoundCount" field.</summary>
    public const int DefendRoundCountFieldNumber = 50;
    private readonly static long DefendRoundCountDefaultValue = 0L;

    private long defendRoundCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long DefendRoundCount {
      // Follows the same pattern on bit 16.
      get { if ((_hasBits0 & 16) != 0) { return defendRoundCount_; } else { return DefendRoundCountDefaultValue; } }
      set {
        _hasBits0 |= 16;
        defendRoundCount_ = value;
      }
    }
    /// <summary>Gets whether the "DefendRoundCount" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDefendRoundCount {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "DefendRoundCount" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDefendRoundCount() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "IsFall" field.</summary>
    public const int IsFallFieldNumber = 60;
    private readonly static bool IsFallDefaultValue = false;

    private bool isFall_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsFall {
      // Uses bit 32, and an unset value reads as false. Assigning false still marks the field
      // present, so it is written as two tag bytes plus one value byte.
      get { if ((_hasBits0 & 32) != 0) { return isFall_; } else { return IsFallDefaultValue; } }
      set {
        _hasBits0 |= 32;
        isFall_ = value;
      }
    }
    /// <summary>Gets whether the "IsFall" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasIsFall {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "IsFall" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearIsFall() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "FallRound" field.</summary>
    public const int FallRoundFieldNumber = 70;
    private readonly static long FallRoundDefaultValue = 0L;

    private long fallRound_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long FallRound {
      // Uses bit 64, the highest bit in use in _hasBits0.
      get { if ((_hasBits0 & 64) != 0) { return fallRound_; } else { return FallRoundDefaultValue; } }
      set {
        _hasBits0 |= 64;
        fallRound_ = value;
      }
    }
    /// <summary>Gets whether the "FallRound" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasFallRound {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "FallRound" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearFallRound() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "DefenseGuilds" field.</summary>
    public const int DefenseGuildsFieldNumber = 80;
    /// <summary>
    /// Each map entry is written as a nested record. The key uses tag 8 (field 1, varint) and the
    /// value uses tag 18 (field 2, length-delimited). The whole entry uses tag 642, which is field
    /// 80 × 8 + wire type 2. AddEntriesFrom, WriteTo and CalculateSize all share this codec, so a
    /// change here affects all three.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement>.Codec _map_defenseGuilds_codec
        = new pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement.Parser), 642);
    /// <summary>
    /// The map is readonly and created with the message, so DefenseGuilds never returns null.
    /// Callers edit entries in place instead of replacing the map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement> defenseGuilds_ = new pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.defenseGuildsFieldIncrement> DefenseGuilds {
      get { return defenseGuilds_; }
    }

    /// <summary>Field number for the "GuildContributionBoard" field.</summary>
    public const int GuildContributionBoardFieldNumber = 90;
    /// <summary>
    /// Uses the same entry layout for field 90: 90 × 8 + 2 = 722 as the entry tag, key tag 8, and
    /// value tag 18 carrying a guildContributionBoardFieldIncrement.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement>.Codec _map_guildContributionBoard_codec
        = new pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement.Parser), 722);
    /// <summary>
    /// Created once with the message and never replaced, so GuildContributionBoard is always a
    /// usable, possibly empty map.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement> guildContributionBoard_ = new pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBPronteraDefenseMapInfoIncrement.Types.guildContributionBoardFieldIncrement> GuildContributionBoard {
      get { return guildContributionBoard_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBPronteraDefenseMapInfoIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBPronteraDefenseMapInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset field and a field explicitly set to its default
      // compare equal, even though only the latter is serialized. The first mismatch returns false
      // without checking the rest.
      if (MapId != other.MapId) return false;
      if (CurResistLevel != other.CurResistLevel) return false;
      if (DefensePoint != other.DefensePoint) return false;
      if (MaxDefensePoint != other.MaxDefensePoint) return false;
      if (DefendRoundCount != other.DefendRoundCount) return false;
      if (IsFall != other.IsFall) return false;
      if (FallRound != other.FallRound) return false;
      // Map comparison is by content, so two separately built maps with the same keys and equal
      // values match.
      if (!DefenseGuilds.Equals(other.DefenseGuilds)) return false;
      if (!GuildContributionBoard.Equals(other.GuildContributionBoard)) return false;
      // Unknown fields take part in equality, so two messages that differ only in fields this type
      // does not recognize are unequal. Two null sets count as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each present field. Both 0L and false hash to 0, so a
      // field explicitly set to its default leaves the hash unchanged, which keeps the hash
      // consistent with Equals.
      int hash = 1;
      if (HasMapId) hash ^= MapId.GetHashCode();
      if (HasCurResistLevel) hash ^= CurResistLevel.GetHashCode();
      if (HasDefensePoint) hash ^= DefensePoint.GetHashCode();
      if (HasMaxDefensePoint) hash ^= MaxDefensePoint.GetHashCode();
      if (HasDefendRoundCount) hash ^= DefendRoundCount.GetHashCode();
      if (HasIsFall) hash ^= IsFall.GetHashCode();
      if (HasFallRound) hash ^= FallRound.GetHashCode();
      // Both maps are always mixed into the hash, whether empty or not, because the maps
      // themselves are never null.
      hash ^= DefenseGuilds.GetHashCode();
      hash ^= GuildContributionBoard.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The DebuggerDisplay attribute on the class calls this, so the debugger shows the message
      // as JSON text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through the IBufferMessage interface, so
      // both the stream and span-based write paths end up in the same code.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only if its bit is set. Each tag is the
      // varint encoding of field number × 8 + wire type 0.
      if (HasMapId) {
        // 10 × 8 = 80 fits in a single varint byte, so MapId has a one-byte tag.
        output.WriteRawTag(80);
        output.WriteInt64(MapId);
      }
      if (HasCurResistLevel) {
        // 20 × 8 = 160 needs two varint bytes. The low seven bits (32) plus the continuation bit
        // give 160, and 160 >> 7 gives 1.
        output.WriteRawTag(160, 1);
        output.WriteInt64(CurResistLevel);
      }
      if (HasDefensePoint) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(DefensePoint);
      }
      if (HasMaxDefensePoint) {
        // 40 × 8 = 320; 320 & 127 = 64, and adding the continuation bit gives 192. Then 320 >> 7 =
        // 2, so the bytes are 192, 2, which is the same 320 that the parser's switch matches.
        output.WriteRawTag(192, 2);
        output.WriteInt64(MaxDefensePoint);
      }
      if (HasDefendRoundCount) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(DefendRoundCount);
      }
      if (HasIsFall) {
        // Field 60 gives 60 × 8 = 480, which encodes as 224, 3, followed by one byte for the bool.
        output.WriteRawTag(224, 3);
        output.WriteBool(IsFall);
      }
      if (HasFallRound) {
        output.WriteRawTag(176, 4);
        output.WriteInt64(FallRound);
      }
      // Each entry is written with its own 642 or 722 tag via the shared codec, and an empty map
      // writes nothing.
      defenseGuilds_.WriteTo(ref output, _map_defenseGuilds_codec);
      guildContributionBoard_.WriteTo(ref output, _map_guildContributionBoard_codec);
      // Unknown fields go last, so data this type does not recognize survives a parse-and-write
      // round trip, though it moves after the known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo exactly. Each constant is the tag length (1 byte for field 10,
      // 2 bytes for fields 20 to 70), and the computed part is the value's varint length.
      int size = 0;
      if (HasMapId) {
        // Example: MapId = 300 takes 2 varint bytes, giving 1 + 2 = 3. Any negative long takes 10
        // bytes, so MapId = -1 costs 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(MapId);
      }
      if (HasCurResistLevel) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(CurResistLevel);
      }
      if (HasDefensePoint) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(DefensePoint);
      }
      if (HasMaxDefensePoint) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(MaxDefensePoint);
      }
      if (HasDefendRoundCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(DefendRoundCount);
      }
      if (HasIsFall) {
        // Two tag bytes plus one, because a bool always encodes as a single varint byte.
        size += 2 + 1;
      }
      if (HasFallRound) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(FallRound);
      }
      size += defenseGuilds_.CalculateSize(_map_defenseGuilds_codec);
      size += guildContributionBoard_.CalculateSize(_map_guildContributionBoard_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBPronteraDefenseMapInfoIncrement other) {
      // Merging null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this message; fields unset in other leave their
      // values and bits here intact. Example: if this has MapId 3 and DefensePoint 9, and other
      // has only DefensePoint 4, the result is MapId 3 and DefensePoint 4.
      if (other.HasMapId) {
        MapId = other.MapId;
      }
      if (other.HasCurResistLevel) {
        CurResistLevel = other.CurResistLevel;
      }
      if (other.HasDefensePoint) {
        DefensePoint = other.DefensePoint;
      }
      if (other.HasMaxDefensePoint) {
        MaxDefensePoint = other.MaxDefensePoint;
      }
      if (other.HasDefendRoundCount) {
        DefendRoundCount = other.DefendRoundCount;
      }
      if (other.HasIsFall) {
        IsFall = other.IsFall;
      }
      if (other.HasFallRound) {
        FallRound = other.FallRound;
      }
      // Entries from other are added, and any key already present here takes other's value.
      defenseGuilds_.MergeFrom(other.defenseGuilds_);
      guildContributionBoard_.MergeFrom(other.guildContributionBoard_);
      // The two unknown-field sets are combined, and the result is stored back because a null set
      // may be replaced by a new instance.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom over the input. Parsed data is therefore merged
      // into the existing state rather than replacing it.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0)
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      } else switch(tag) {
          // Any tag that is not listed is kept in _unknownFields rather than dropped, including a
          // known field number arriving with an unexpected wire type, such as field 10 with wire
          // type 2 (tag 82).
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case value is the full tag, field number × 8 + wire type, so 80 is field 10 read
          // as a varint.
          case 80: {
            // Going through the setter sets the presence bit. If the same tag appears again, the
            // later value overwrites the earlier one.
            MapId = input.ReadInt64();
            break;
          }
          case 160: {
            CurResistLevel = input.ReadInt64();
            break;
          }
          case 240: {
            DefensePoint = input.ReadInt64();
            break;
          }
          case 320: {
            MaxDefensePoint = input.ReadInt64();
            break;
          }
          case 400: {
            DefendRoundCount = input.ReadInt64();
            break;
          }
          case 480: {
            IsFall = input.ReadBool();
            break;
          }
          case 560: {
            FallRound = input.ReadInt64();
            break;
          }
          // Each 642 tag carries one map entry. AddEntriesFrom reads its key and value with the
          // codec, and a repeated key replaces the earlier entry.
          case 642: {
            defenseGuilds_.AddEntriesFrom(ref input, _map_defenseGuilds_codec);
            break;
          }
          // Tag 722 is field 90 with wire type 2. It is handled exactly like 642 but with the
          // board codec.
          case 722: {
            guildContributionBoard_.AddEntriesFrom(ref input, _map_guildContributionBoard_codec);
            break;
          }
        }
    }
    #region Nested types
    /// <summary>Container for nested types declared in the DBPronteraDefenseMapInfoIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Used as a DefenseGuilds map value. It holds a oneof named value with three cases, All, Inc
      /// and Del, each carrying a bool. The active case is in valueCase_ and the boxed bool is in
      /// value_.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class defenseGuildsFieldIncrement : pb::IMessage<defenseGuildsFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<defenseGuildsFieldIncrement> _parser = new pb::MessageParser<defenseGuildsFieldIncrement>(() => new defenseGuildsFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<defenseGuildsFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.DBPronteraDefenseMapInfoIncrement.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public defenseGuildsFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public defenseGuildsFieldIncrement(defenseGuildsFieldIncrement other) : this() {
          // Only the active case is copied, so a source in the None state produces an empty copy.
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
        public defenseGuildsFieldIncrement Clone() {
          return new defenseGuildsFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Gets whether the "All" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasAll {
          // Presence here comes from the oneof case rather than a bit mask, so at most one of
          // HasAll, HasInc and HasDel is true.
          get { return valueCase_ == ValueOneofCase.All; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool All {
          // Returns false whenever another case is active. The getter alone cannot tell an
          // inactive case from a stored false; check HasAll or ValueCase for that.
          get { return HasAll ? (bool) value_ : false; }
          set {
            // Assigning any case, even false, replaces whatever case was active. Example: after
            // Inc = true, setting Del = false makes HasInc false and HasDel true, and Del = false
            // is what goes on the wire.
            value_ = value;
            valueCase_ = ValueOneofCase.All;
          }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "All"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAll() {
          // Acts only when All is the active case, so ClearAll() leaves an active Inc or Del
          // untouched.
          if (HasAll) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>Gets whether the "Inc" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasInc {
          get { return valueCase_ == ValueOneofCase.Inc; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Inc {
          get { return HasInc ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Inc;
          }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "Inc"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearInc() {
          if (HasInc) {
            ClearValue();
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "Del"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        /// <summary>
        /// Holds a boxed bool for any active case and is null only when the case is None.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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

        /// <summary>Clears the value of the oneof in whatever state it is set to.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Resets both the case and the value. The getters test only valueCase_, so the case is
          // what decides presence.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as defenseGuildsFieldIncrement);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(defenseGuildsFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive cases read as false, so comparing the three values alone would treat None and
          // All = false as equal. The ValueCase check two lines down is what separates them.
          if (All != other.All) return false;
          if (Inc != other.Inc) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (HasAll) hash ^= All.GetHashCode();
          if (HasInc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          // Mixing in the case number keeps None and a present false apart. All = false hashes as
          // 1 ^ 0 ^ 1 = 0, while None stays at 1.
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
          // At most one of these three blocks runs, since only one case can be active. Tags 8, 16
          // and 24 are fields 1, 2 and 3 written as varints.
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
          // Each active case costs one tag byte plus one bool byte, so the known part of this
          // message is either 0 or 2 bytes.
          if (HasAll) {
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
        public void MergeFrom(defenseGuildsFieldIncrement other) {
          if (other == null) {
            return;
          }
          // Copies other's active case over this one and replaces any different case. A source in
          // the None state changes nothing here.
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // A later tag for any case overrides the earlier one. If the input holds tag 8 and
              // then tag 24, the result is Del.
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

      /// <summary>
      /// Used as a GuildContributionBoard map value. The oneof's All case holds a
      /// DBPronteraDefenseGuildBoardInfo message, the Inc case holds a
      /// DBPronteraDefenseGuildBoardInfoIncrement message, and the Del case holds a bool.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class guildContributionBoardFieldIncrement : pb::IMessage<guildContributionBoardFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<guildContributionBoardFieldIncrement> _parser = new pb::MessageParser<guildContributionBoardFieldIncrement>(() => new guildContributionBoardFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<guildContributionBoardFieldIncrement> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.DBPronteraDefenseMapInfoIncrement.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public guildContributionBoardFieldIncrement() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public guildContributionBoardFieldIncrement(guildContributionBoardFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // The message cases are cloned, so the copy and the source do not share a nested
              // message instance.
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
        public guildContributionBoardFieldIncrement Clone() {
          return new guildContributionBoardFieldIncrement(this);
        }

        /// <summary>Field number for the "All" field.</summary>
        public const int AllFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DBPronteraDefenseGuildBoardInfo All {
          // Returns null rather than an empty instance when another case is active, so callers
          // must null-check before reading nested fields.
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.DBPronteraDefenseGuildBoardInfo) value_ : null; }
          set {
            value_ = value;
            // Assigning null sets the oneof to None even if another case was active. Setting All =
            // null while Inc is active therefore clears Inc too.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "Inc" field.</summary>
        public const int IncFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.DBPronteraDefenseGuildBoardInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.DBPronteraDefenseGuildBoardInfoIncrement) value_ : null; }
          set {
            value_ = value;
            // Behaves like the All setter: a non-null value makes Inc the active case, and null
            // clears whichever case was active.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "Del" field.</summary>
        public const int DelFieldNumber = 3;
        /// <summary>Gets whether the "Del" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Del {
          // Works like the bool cases in defenseGuildsFieldIncrement: false is returned whenever
          // Del is not the active case.
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "Del"</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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

        /// <summary>Clears the value of the oneof in whatever state it is set to.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as guildContributionBoardFieldIncrement);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(guildContributionBoardFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // object.Equals handles nulls on both sides. Inactive message cases read as null, so
          // they compare equal when neither message has that case active.
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // The case check guards the hash call because the All setter turns null into None. All
          // is therefore never null while its case is active.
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
          if (valueCase_ == ValueOneofCase.All) {
            // Tag 10 is field 1 with wire type 2. WriteMessage writes the nested message's length
            // prefix and then its bytes.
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
            // ComputeMessageSize counts the length prefix plus the nested message's own size, and
            // the leading 1 is the tag byte.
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
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(guildContributionBoardFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              // If All is not the active case, its getter returns null, so a new empty message is
              // assigned. That assignment replaces any other active case before other's content is
              // merged in.
              if (All == null) {
                All = new global::Romsg.DBPronteraDefenseGuildBoardInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBPronteraDefenseGuildBoardInfoIncrement();
              }
              // When Inc is already active, the two nested increments merge field by field instead
              // of the incoming one replacing the existing one.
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
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                global::Romsg.DBPronteraDefenseGuildBoardInfo subBuilder = new global::Romsg.DBPronteraDefenseGuildBoardInfo();
                // If All is already active, its content is merged into the fresh builder before
                // reading, so two tag-10 occurrences combine rather than the second replacing the
                // first. A different active case is discarded when subBuilder is assigned.
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                // ReadMessage reads a length prefix and then parses exactly that many bytes into
                // subBuilder.
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                global::Romsg.DBPronteraDefenseGuildBoardInfoIncrement subBuilder = new global::Romsg.DBPronteraDefenseGuildBoardInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                // A Del tag replaces any message case read earlier in the same input.
                Del = input.ReadBool();
                break;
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
