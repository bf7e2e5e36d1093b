/*
 * Defines a protocol buffers message and two nested message types, each able to copy, compare,
 * size, write and parse itself with the Google.Protobuf runtime. The outer message holds an
 * optional roleBaseFieldIncrement submessage, five optional int64 values whose presence is tracked
 * by bits in _hasBits0, and a map from int32 keys to dicParamsFieldIncrement values. Writing runs
 * WriteTo, then the runtime, then InternalWriteTo, and CalculateSize must count exactly the bytes
 * that path emits. Parsing runs Parser or MergeFrom(CodedInputStream), then InternalMergeFrom,
 * which routes each tag to a field and keeps unmatched tags in _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DungeonRoleInfoIncrement : pb::IMessage<DungeonRoleInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory builds a fresh empty instance, so each parse through Parser starts
  /// from an empty message.
  /// </summary>
  private static readonly pb::MessageParser<DungeonRoleInfoIncrement> _parser = new pb::MessageParser<DungeonRoleInfoIncrement>(() => new DungeonRoleInfoIncrement());
  /// <summary>
  /// Collects tags the parser does not recognise so they are written back out; it stays null until
  /// one is met, and the hash, write and size paths check for null before using it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits for the five int64 fields: 1 totalDamage, 2 totalBeDamage, 4 totalCure, 8
  /// totalscore, 16 guildId. roleBase and dicParams have no bit: roleBase uses null for absence and
  /// the map always exists.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DungeonRoleInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks this type up at position 13 in the message list of the shared file descriptor, so the
    // index has to match that descriptor's order of message types.
    get { return global::Romsg.MGCommonIncrementReflection.Descriptor.MessageTypes[13]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DungeonRoleInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DungeonRoleInfoIncrement(DungeonRoleInfoIncrement other) : this() {
    // Copying the presence bits keeps every Has* answer of the copy equal to the source's,
    // including fields explicitly set to 0.
    _hasBits0 = other._hasBits0;
    // The submessage is copied through Clone, so edits to the copy's RoleBase do not reach the
    // source; an absent roleBase stays null.
    roleBase_ = other.roleBase_ != null ? other.roleBase_.Clone() : null;
    totalDamage_ = other.totalDamage_;
    totalBeDamage_ = other.totalBeDamage_;
    totalCure_ = other.totalCure_;
    totalscore_ = other.totalscore_;
    // The map is cloned rather than shared, so adding or removing entries on the copy leaves the
    // source map unchanged.
    dicParams_ = other.dicParams_.Clone();
    guildId_ = other.guildId_;
    // Unknown fields are cloned as well, so serializing the copy reproduces tags the parser did
    // not recognise.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DungeonRoleInfoIncrement Clone() {
    // Delegates to the copy constructor.
    return new DungeonRoleInfoIncrement(this);
  }

  /// <summary>Field number for the "roleBase" field.</summary>
  public const int RoleBaseFieldNumber = 10;
  /// <summary>
  /// Null means roleBase is absent; this reference alone carries presence for field 10.
  /// </summary>
  private global::Romsg.DungeonRoleInfoIncrement.Types.roleBaseFieldIncrement roleBase_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.DungeonRoleInfoIncrement.Types.roleBaseFieldIncrement RoleBase {
    get { return roleBase_; }
    set {
      // No null check: assigning null makes the field absent, and InternalWriteTo then skips it.
      roleBase_ = value;
    }
  }

  /// <summary>Field number for the "totalDamage" field.</summary>
  public const int TotalDamageFieldNumber = 20;
  /// <summary>
  /// Returned by TotalDamage while bit 1 is clear, so an unset field reads as 0 rather than as
  /// whatever totalDamage_ holds.
  /// </summary>
  private readonly static long TotalDamageDefaultValue = 0L;

  private long totalDamage_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long TotalDamage {
    // Example: after TotalDamage = 7 and then ClearTotalDamage(), _hasBits0 & 1 is 0, so this
    // returns 0 even though totalDamage_ still holds 7.
    get { if ((_hasBits0 & 1) != 0) { return totalDamage_; } else { return TotalDamageDefaultValue; } }
    set {
      // The bit is set even for 0, so a field set to zero counts as present and is written to the
      // wire, while an unset one is not.
      _hasBits0 |= 1;
      totalDamage_ = value;
    }
  }
  /// <summary>Gets whether the "totalDamage" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTotalDamage {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "totalDamage" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTotalDamage() {
    // Only the bit is cleared; the stored number is left in place and hidden by the getter until
    // the next assignment.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "totalBeDamage" field.</summary>
  public const int TotalBeDamageFieldNumber = 30;
  /// <summary>
  /// Default returned while bit 2 is clear.
  /// </summary>
  private readonly static long TotalBeDamageDefaultValue = 0L;

  private long totalBeDamage_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long TotalBeDamage {
    // Same presence pattern as TotalDamage, using bit 2.
    get { if ((_hasBits0 & 2) != 0) { return totalBeDamage_; } else { return TotalBeDamageDefaultValue; } }
    set {
      _hasBits0 |= 2;
      totalBeDamage_ = value;
    }
  }
  /// <summary>Gets whether the "totalBeDamage" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTotalBeDamage {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "totalBeDamage" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTotalBeDamage() {
    // Clears bit 2 only; totalBeDamage_ keeps its last number but the getter returns the default.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "totalCure" field.</summary>
  public const int TotalCureFieldNumber = 40;
  /// <summary>
  /// Default returned while bit 4 is clear.
  /// </summary>
  private readonly static long TotalCureDefaultValue = 0L;

  private long totalCure_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long TotalCure {
    // Same presence pattern, using bit 4.
    get { if ((_hasBits0 & 4) != 0) { return totalCure_; } else { return TotalCureDefaultValue; } }
    set {
      _hasBits0 |= 4;
      totalCure_ = value;
    }
  }
  /// <summary>Gets whether the "totalCure" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTotalCure {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "totalCure" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTotalCure() {
    // Clears bit 4; the stored number is hidden, not erased.
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "totalscore" field.</summary>
  public const int TotalscoreFieldNumber = 50;
  /// <summary>
  /// Default returned while bit 8 is clear.
  /// </summary>
  private readonly static long TotalscoreDefaultValue = 0L;

  private long totalscore_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Totalscore {
    // Same presence pattern, using bit 8.
    get { if ((_hasBits0 & 8) != 0) { return totalscore_; } else { return TotalscoreDefaultValue; } }
    set {
      _hasBits0 |= 8;
      totalscore_ = value;
    }
  }
  /// <summary>Gets whether the "totalscore" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTotalscore {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "totalscore" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTotalscore() {
    // Clears bit 8; the stored number is hidden, not erased.
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "dicParams" field.</summary>
  public const int DicParamsFieldNumber = 60;
  /// <summary>
  /// Describes each map entry as a small message: the key as int32 under tag 8 (field 1, varint),
  /// the value as a dicParamsFieldIncrement under tag 18 (field 2, length-delimited), and each
  /// whole entry under tag 482, which is field 60 times 8 plus wire type 2.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement>.Codec _map_dicParams_codec
      = new pbc::MapField<int, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement.Parser), 482);
  /// <summary>
  /// Readonly and created up front, so DicParams is never null and callers change the map in place
  /// instead of replacing it.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement> dicParams_ = new pbc::MapField<int, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DungeonRoleInfoIncrement.Types.dicParamsFieldIncrement> DicParams {
    // There is no setter; callers add, remove or clear entries on the returned map.
    get { return dicParams_; }
  }

  /// <summary>Field number for the "guildId" field.</summary>
  public const int GuildIdFieldNumber = 70;
  /// <summary>
  /// Default returned while bit 16 is clear.
  /// </summary>
  private readonly static long GuildIdDefaultValue = 0L;

  private long guildId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long GuildId {
    // Same presence pattern, using bit 16.
    get { if ((_hasBits0 & 16) != 0) { return guildId_; } else { return GuildIdDefaultValue; } }
    set {
      _hasBits0 |= 16;
      guildId_ = value;
    }
  }
  /// <summary>Gets whether the "guildId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildId {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "guildId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildId() {
    // Clears bit 16; the stored number is hidden, not erased.
    _hasBits0 &= ~16;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any object that is not this type becomes null through the as cast, and the typed overload
    // returns false for null.
    return Equals(other as DungeonRoleInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DungeonRoleInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals copes with either side being null: both null counts as equal, one null as
    // unequal, otherwise the submessages' own Equals decides.
    if (!object.Equals(RoleBase, other.RoleBase)) return false;
    // Compares through the getters, so an unset field and one explicitly set to 0 compare equal
    // here although their Has* answers differ.
    if (TotalDamage != other.TotalDamage) return false;
    if (TotalBeDamage != other.TotalBeDamage) return false;
    if (TotalCure != other.TotalCure) return false;
    if (Totalscore != other.Totalscore) return false;
    // Map equality compares the entries by key and value.
    if (!DicParams.Equals(other.DicParams)) return false;
    if (GuildId != other.GuildId) return false;
    // Unknown fields take part in equality, so two messages that differ only in unrecognised tags
    // are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in each present field; skipping absent int64 fields agrees with Equals
    // because an unset field reads as 0 and 0L hashes to 0.
    int hash = 1;
    if (roleBase_ != null) hash ^= RoleBase.GetHashCode();
    if (HasTotalDamage) hash ^= TotalDamage.GetHashCode();
    if (HasTotalBeDamage) hash ^= TotalBeDamage.GetHashCode();
    if (HasTotalCure) hash ^= TotalCure.GetHashCode();
    if (HasTotalscore) hash ^= Totalscore.GetHashCode();
    // The map is hashed unconditionally because it always exists.
    hash ^= DicParams.GetHashCode();
    if (HasGuildId) hash ^= GuildId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for diagnostics through the runtime formatter.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the message to the runtime, which calls InternalWriteTo below with a write context.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields go out in ascending field-number order, 10, 20, 30, 40, 50, 60 and 70, with absent
    // ones skipped.
    if (roleBase_ != null) {
      // 82 is field 10 with wire type 2 (10 × 8 + 2), a one-byte tag for a length-delimited
      // submessage.
      output.WriteRawTag(82);
      output.WriteMessage(RoleBase);
    }
    if (HasTotalDamage) {
      // Tag 160 is field 20 with wire type 0 and takes two varint bytes: 160 & 127 = 32, plus the
      // continuation bit 128 gives 160, and 160 >> 7 gives 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(TotalDamage);
    }
    if (HasTotalBeDamage) {
      // Tag 240 is field 30 × 8; as a varint, 240 & 127 = 112, plus 128 gives 240, and 240 >> 7
      // gives 1.
      output.WriteRawTag(240, 1);
      output.WriteInt64(TotalBeDamage);
    }
    if (HasTotalCure) {
      // Tag 320 is field 40 × 8: 320 & 127 = 64, plus 128 gives 192, and 320 >> 7 gives 2.
      output.WriteRawTag(192, 2);
      output.WriteInt64(TotalCure);
    }
    if (HasTotalscore) {
      // Tag 400 is field 50 × 8: 400 & 127 = 16, plus 128 gives 144, and 400 >> 7 gives 3.
      output.WriteRawTag(144, 3);
      output.WriteInt64(Totalscore);
    }
    // Writes one length-delimited entry per map pair under tag 482; an empty map writes nothing.
    dicParams_.WriteTo(ref output, _map_dicParams_codec);
    if (HasGuildId) {
      // Tag 560 is field 70 × 8: 560 & 127 = 48, plus 128 gives 176, and 560 >> 7 gives 4.
      output.WriteRawTag(176, 4);
      output.WriteInt64(GuildId);
    }
    if (_unknownFields != null) {
      // Unrecognised tags kept from parsing are written back after the known fields.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // The total has to match the bytes InternalWriteTo emits, because the runtime uses it for the
    // length prefix when this message is nested in another; each term is a tag length plus an
    // encoded value length.
    int size = 0;
    if (roleBase_ != null) {
      // 1 counts the one-byte tag 82; ComputeMessageSize adds the length prefix and the
      // submessage's own size.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(RoleBase);
    }
    if (HasTotalDamage) {
      // 2 counts the two tag bytes 160, 1; an int64 varint then takes 1 to 10 bytes, and any
      // negative value takes 10.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(TotalDamage);
    }
    if (HasTotalBeDamage) {
      // 2 counts the tag bytes 240, 1.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(TotalBeDamage);
    }
    if (HasTotalCure) {
      // 2 counts the tag bytes 192, 2.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(TotalCure);
    }
    if (HasTotalscore) {
      // 2 counts the tag bytes 144, 3.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Totalscore);
    }
    // The codec sizes every entry including its 482 tag and length prefix; an empty map adds 0.
    size += dicParams_.CalculateSize(_map_dicParams_codec);
    if (HasGuildId) {
      // 2 counts the tag bytes 176, 4.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DungeonRoleInfoIncrement other) {
    // A null source is ignored instead of raising an error.
    if (other == null) {
      return;
    }
    // The submessage is merged, not replaced: an existing RoleBase keeps whatever the source does
    // not overwrite, and a new one is created only when none exists yet.
    if (other.roleBase_ != null) {
      if (roleBase_ == null) {
        RoleBase = new global::Romsg.DungeonRoleInfoIncrement.Types.roleBaseFieldIncrement();
      }
      RoleBase.MergeFrom(other.RoleBase);
    }
    // Only fields present in the source are copied, and the setter also sets the presence bit
    // here; fields the source lacks keep their current values.
    if (other.HasTotalDamage) {
      TotalDamage = other.TotalDamage;
    }
    if (other.HasTotalBeDamage) {
      TotalBeDamage = other.TotalBeDamage;
    }
    if (other.HasTotalCure) {
      TotalCure = other.TotalCure;
    }
    if (other.HasTotalscore) {
      Totalscore = other.Totalscore;
    }
    // Source entries are stored under their keys, replacing any entry with the same key whole
    // rather than merging its fields; keys the source lacks stay as they are.
    dicParams_.MergeFrom(other.dicParams_);
    if (other.HasGuildId) {
      GuildId = other.GuildId;
    }
    // Unknown fields from both messages are combined; the result is null only when both sides had
    // none.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to the runtime, which calls InternalMergeFrom below with a parse context.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag yields 0 at the end of the input or of the current length-limited submessage, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag hold its wire type, and 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Cases match the whole tag, field number and wire type together, so a known field number
      // arriving with another wire type falls to default and is kept as unknown.
      switch(tag) {
        default:
          // The runtime reads the field's value by its wire type and stores it so it can be
          // written back later.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 82:
          // Repeated occurrences of field 10 merge into the same RoleBase rather than replacing
          // it.
          if (roleBase_ == null) {
            RoleBase = new global::Romsg.DungeonRoleInfoIncrement.Types.roleBaseFieldIncrement();
          }
          input.ReadMessage(RoleBase);
          break;
        // Tags here are plain numbers, not encoded bytes: 160 is the same tag written above as the
        // bytes 160, 1.
        case 160: {
          TotalDamage = input.ReadInt64();
          break;
        }
        case 240: {
          TotalBeDamage = input.ReadInt64();
          break;
        }
        // 320 is field 40; its encoded bytes are 192, 2.
        case 320: {
          TotalCure = input.ReadInt64();
          break;
        }
        // 400 is field 50; its encoded bytes are 144, 3.
        case 400: {
          Totalscore = input.ReadInt64();
          break;
        }
        // Each occurrence of tag 482 carries one entry, stored under its key, so a later entry
        // with a repeated key wins.
        case 482: {
          dicParams_.AddEntriesFrom(ref input, _map_dicParams_codec);
          break;
        }
        // 560 is field 70; its encoded bytes are 176, 4.
        case 560: {
          GuildId = input.ReadInt64();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the DungeonRoleInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Holds at most one of two submessages, All as ObjScoreBaseInfo or Inc as
    /// ObjScoreBaseInfoIncrement, in the shared value_ slot, with valueCase_ telling which is
    /// present.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class roleBaseFieldIncrement : pb::IMessage<roleBaseFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<roleBaseFieldIncrement> _parser = new pb::MessageParser<roleBaseFieldIncrement>(() => new roleBaseFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<roleBaseFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 0 among the outer type's nested types, so this class must stay first in that list.
        get { return global::Romsg.DungeonRoleInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public roleBaseFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public roleBaseFieldIncrement(roleBaseFieldIncrement other) : this() {
        // Only the active alternative is cloned; with None the copy stays empty.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All.Clone();
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc.Clone();
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public roleBaseFieldIncrement Clone() {
        return new roleBaseFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;

      /// <summary>
      /// One slot shared by both alternatives; its runtime type follows valueCase_, and the getters
      /// cast only after checking the case.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      /// <summary>
      /// Defaults to None, so a new instance reports no value.
      /// </summary>
      private ValueOneofCase valueCase_;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ObjScoreBaseInfo All {
        // Returns null whenever Inc is the active case, so All and Inc are never both non-null.
        get { return valueCase_ == ValueOneofCase.All ? (ObjScoreBaseInfo) value_ : null; }
        set {
          value_ = value;
          // Assigning null resets the case to None, which also drops an Inc that was active.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ObjScoreBaseInfoIncrement Inc {
        // Returns null whenever All is the active case.
        get { return valueCase_ == ValueOneofCase.Inc ? (ObjScoreBaseInfoIncrement) value_ : null; }
        set {
          value_ = value;
          // Assigning null resets the case to None, which also drops an All that was active.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and empties the slot together, so no object of the old alternative
        // remains.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as roleBaseFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(roleBaseFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The inactive side reads as null on both instances, so these two checks compare only the
        // active alternative.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        // The case number is mixed in, so an empty instance (case 0) hashes differently from one
        // holding a value.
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
        // Only the active alternative is written: tag 10 is field 1 and tag 18 is field 2, both
        // length-delimited (1 × 8 + 2 and 2 × 8 + 2).
        if (valueCase_ == ValueOneofCase.All) {
          output.WriteRawTag(10);
          output.WriteMessage(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          output.WriteRawTag(18);
          output.WriteMessage(Inc);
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
          // 1 counts the one-byte tag 10 or 18, plus the length-prefixed submessage.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(roleBaseFieldIncrement other) {
        if (other == null) {
          return;
        }
        // Follows the source's active case; when it differs from this instance's case, the getter
        // here returns null, a fresh submessage replaces the current alternative, and the source's
        // value is merged into it.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            if (All == null) {
              All = new global::Romsg.ObjScoreBaseInfo();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new global::Romsg.ObjScoreBaseInfoIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        // Unknown fields from both sides are combined.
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
              // A fresh submessage is built, seeded from the current All only when All is active,
              // then filled from the input, so a repeated field 1 merges while a field 1 after a
              // field 2 replaces Inc.
              global::Romsg.ObjScoreBaseInfo subBuilder = new global::Romsg.ObjScoreBaseInfo();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Same approach for field 2: a repeated Inc merges, and an Inc arriving after an All
              // replaces it.
              global::Romsg.ObjScoreBaseInfoIncrement subBuilder = new global::Romsg.ObjScoreBaseInfoIncrement();
              if (valueCase_ == ValueOneofCase.Inc) {
                subBuilder.MergeFrom(Inc);
              }
              input.ReadMessage(subBuilder);
              Inc = subBuilder;
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Holds at most one of three scalar alternatives, All and Inc as int64 and Del as bool, boxed
    /// into value_ and selected by valueCase_.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class dicParamsFieldIncrement : pb::IMessage<dicParamsFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<dicParamsFieldIncrement> _parser = new pb::MessageParser<dicParamsFieldIncrement>(() => new dicParamsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<dicParamsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 among the outer type's nested types, so this class must stay second.
        get { return global::Romsg.DungeonRoleInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public dicParamsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public dicParamsFieldIncrement(dicParamsFieldIncrement other) : this() {
        // The alternatives are scalars, so the setters copy the value and set the matching case.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public dicParamsFieldIncrement Clone() {
        return new dicParamsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long All {
        // Unboxes only when All is the active case and returns 0 otherwise, so reading All while
        // Inc holds 5 yields 0, not 5.
        get { return HasAll ? (long) value_ : 0L; }
        set {
          value_ = value;
          // Setting any number, 0 included, makes All the active case and drops whatever Inc or
          // Del held.
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Acts only when All is active, so ClearAll never wipes a set Inc or Del.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Inc {
        // Returns 0 unless Inc is the active case.
        get { return HasInc ? (long) value_ : 0L; }
        set {
          value_ = value;
          // Setting any number, 0 included, makes Inc the active case.
          valueCase_ = ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the "inc" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        // Acts only when Inc is active.
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // Returns false unless Del is the active case.
        get { return HasDel ? (bool) value_ : false; }
        set {
          value_ = value;
          // Setting Del, even to false, makes Del the active case and drops All or Inc.
          valueCase_ = ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the "del" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        // Acts only when Del is active.
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// One boxed slot for all three alternatives; its runtime type is long or bool according to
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
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and empties the slot together.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as dicParamsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(dicParamsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive alternatives read as 0 or false on both sides, so the case check decides the
        // rest: an instance with None and one with All set to 0 pass these three checks but differ
        // in ValueCase.
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        if (HasAll) hash ^= All.GetHashCode();
        if (HasInc) hash ^= Inc.GetHashCode();
        if (HasDel) hash ^= Del.GetHashCode();
        // The case number is mixed in, so None and All set to 0 hash differently.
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
        if (HasAll) {
          // Tags 8, 16 and 24 are fields 1, 2 and 3 with wire type 0 (varint).
          output.WriteRawTag(8);
          output.WriteInt64(All);
        }
        if (HasInc) {
          output.WriteRawTag(16);
          output.WriteInt64(Inc);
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
        if (HasAll) {
          // 1 counts the one-byte tag; the int64 varint takes 1 to 10 bytes.
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
        }
        if (HasDel) {
          // A bool is one varint byte, so Del costs its one tag byte plus one.
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(dicParamsFieldIncrement other) {
        if (other == null) {
          return;
        }
        // The source's active alternative overwrites this one's, whatever it was; with None in the
        // source only unknown fields are merged.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          // The low three bits are the wire type; 4 marks the end of a group.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            // Each later occurrence overwrites the earlier one, so a Del after an All leaves only
            // Del set.
            case 8: {
              All = input.ReadInt64();
              break;
            }
            case 16: {
              Inc = input.ReadInt64();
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

}

#endregion
