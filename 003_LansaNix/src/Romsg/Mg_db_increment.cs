/*
 * Two protobuf message types hold optional integer and boolean fields, and each field has its own
 * presence bit, so a field that was never set can be told apart from one set to its default.
 * Property setters record presence in a per-instance bit mask. That mask alone decides which
 * fields the writer emits, what CalculateSize counts, which fields MergeFrom copies and which
 * fields feed the hash. Reading goes through ReadRawMessage into InternalMergeFrom, which
 * dispatches on the raw wire tag and stores anything it doesn't recognise in an unknown-field set
 * that the writer re-emits after the known fields. Descriptors come from a shared reflection
 * class, looked up by position in its message list.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg;

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class LotteryPityRecordIncrement : pb::IMessage<LotteryPityRecordIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// One static parser serves every caller. Its factory returns a fresh empty message for each
  /// parse, so parsed instances share no state.
  /// </summary>
  private static readonly pb::MessageParser<LotteryPityRecordIncrement> _parser = new pb::MessageParser<LotteryPityRecordIncrement>(() => new LotteryPityRecordIncrement());
  /// <summary>
  /// Stays null until an unrecognised field is read or merged in. Every use below checks for null
  /// rather than assuming a set exists.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence mask: bit 1 is pity_count, 2 is must_count, 4 is total_count and 8 is hit_pity_count.
  /// A set bit means the matching property was assigned since construction or since its last Clear
  /// call.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public static pb::MessageParser<LotteryPityRecordIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public static pbr::MessageDescriptor Descriptor {
    // The descriptor is looked up by position in the file's message list. Index 27 must match
    // where this type is declared in the schema.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[27]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPityRecordIncrement() {
  }

  /// <summary>
  /// Copies the presence mask and all four raw backing values, including values left behind by a
  /// Clear call. Those stay hidden because every getter checks the mask first. The unknown fields
  /// are cloned rather than shared, so edits on the copy don't reach the source.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPityRecordIncrement(LotteryPityRecordIncrement other) : this() {
    _hasBits0 = other._hasBits0;
    pityCount_ = other.pityCount_;
    mustCount_ = other.mustCount_;
    totalCount_ = other.totalCount_;
    hitPityCount_ = other.hitPityCount_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPityRecordIncrement Clone() {
    // The copy constructor copies everything this message holds. There are no nested messages or
    // collections, so nothing else needs a deep copy.
    return new LotteryPityRecordIncrement(this);
  }

  /// <summary>Field number for the "pity_count" field.</summary>
  public const int PityCountFieldNumber = 10;
  /// <summary>
  /// The getter returns this whenever bit 1 is clear, so reading an unset field gives 0 rather than
  /// whatever pityCount_ happens to hold.
  /// </summary>
  private static readonly int PityCountDefaultValue = 0;

  private int pityCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int PityCount {
    // Presence is checked before the backing value. After ClearPityCount the old number is still
    // stored but no longer visible.
    get { if ((_hasBits0 & 1) != 0) { return pityCount_; } else { return PityCountDefaultValue; } }
    set {
      // Assigning marks the field present even when the value equals the default. Setting 0 makes
      // HasPityCount true and causes the field to be written out.
      _hasBits0 |= 1;
      pityCount_ = value;
    }
  }
  /// <summary>Gets whether the "pity_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasPityCount {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "pity_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearPityCount() {
    // Only the bit is cleared and pityCount_ keeps its old value. Every read goes through the
    // mask, so the stale value never leaks.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "must_count" field.</summary>
  public const int MustCountFieldNumber = 20;
  private static readonly int MustCountDefaultValue = 0;

  private int mustCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int MustCount {
    // Bit 2 belongs to must_count alone, so the four fields can be set and cleared independently
    // of one another.
    get { if ((_hasBits0 & 2) != 0) { return mustCount_; } else { return MustCountDefaultValue; } }
    set {
      _hasBits0 |= 2;
      mustCount_ = value;
    }
  }
  /// <summary>Gets whether the "must_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasMustCount {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "must_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearMustCount() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "total_count" field.</summary>
  public const int TotalCountFieldNumber = 30;
  private static readonly int TotalCountDefaultValue = 0;

  private int totalCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int TotalCount {
    // Bit 4 governs total_count. The getter, setter, Has and Clear members must all use the same
    // bit, or presence and value drift apart.
    get { if ((_hasBits0 & 4) != 0) { return totalCount_; } else { return TotalCountDefaultValue; } }
    set {
      _hasBits0 |= 4;
      totalCount_ = value;
    }
  }
  /// <summary>Gets whether the "total_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasTotalCount {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "total_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearTotalCount() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "hit_pity_count" field.</summary>
  public const int HitPityCountFieldNumber = 40;
  private static readonly int HitPityCountDefaultValue = 0;

  private int hitPityCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int HitPityCount {
    // Bit 8 is the highest bit in use for this message, so the next free bit is 16.
    get { if ((_hasBits0 & 8) != 0) { return hitPityCount_; } else { return HitPityCountDefaultValue; } }
    set {
      _hasBits0 |= 8;
      hitPityCount_ = value;
    }
  }
  /// <summary>Gets whether the "hit_pity_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasHitPityCount {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "hit_pity_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearHitPityCount() {
    _hasBits0 &= ~8;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override bool Equals(object other) {
    // Null, or any object that isn't this exact type, becomes null through the as-cast and so
    // compares unequal.
    return Equals(other as LotteryPityRecordIncrement);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool Equals(LotteryPityRecordIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares effective values through the getters, not presence. An unset field and one
    // explicitly set to 0 therefore count as equal.
    if (PityCount != other.PityCount) return false;
    if (MustCount != other.MustCount) return false;
    if (TotalCount != other.TotalCount) return false;
    if (HitPityCount != other.HitPityCount) return false;
    // Unknown fields take part as well, so two messages with equal known fields still differ if
    // only one carries an unrecognised field. The static Equals handles either set being null.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field, while absent fields leave it
    // unchanged. An int hashes to its own value, so 0 contributes nothing. This keeps the hash
    // consistent with Equals, which treats unset and 0 as equal.
    int hash = 1;
    if (HasPityCount) hash ^= PityCount.GetHashCode();
    if (HasMustCount) hash ^= MustCount.GetHashCode();
    if (HasTotalCount) hash ^= TotalCount.GetHashCode();
    if (HasHitPityCount) hash ^= HitPityCount.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override string ToString() {
    // Builds diagnostic JSON text. The DebuggerDisplay attribute on the class shows this string in
    // the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to the buffer-based writer, which calls back into InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order and only when present. A field set to 0
    // still produces a tag and a value.
    if (HasPityCount) {
      // Tag 80 is field 10 shifted left three bits with wire type 0 (varint): 10 << 3 = 80. That
      // fits in a single byte.
      output.WriteRawTag(80);
      output.WriteInt32(PityCount);
    }
    if (HasMustCount) {
      // Field 20 gives 20 << 3 = 160, which is above 127, so its varint tag takes two bytes. The
      // first is 160 & 0x7F = 32 with the continuation bit 0x80 added, giving 160. The second is
      // 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteInt32(MustCount);
    }
    if (HasTotalCount) {
      // Field 30 gives 30 << 3 = 240. The first byte is 240 & 0x7F = 112 plus 0x80, giving 240,
      // and the second is 240 >> 7 = 1.
      output.WriteRawTag(240, 1);
      output.WriteInt32(TotalCount);
    }
    if (HasHitPityCount) {
      // Field 40 gives 40 << 3 = 320. The first byte is 320 & 0x7F = 64 plus 0x80, giving 192, and
      // the second is 320 >> 7 = 2.
      output.WriteRawTag(192, 2);
      output.WriteInt32(HitPityCount);
    }
    if (_unknownFields != null) {
      // Unknown fields are written after all known ones. A message that is read and written back
      // keeps fields this type doesn't recognise, though not necessarily in their original
      // position.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int CalculateSize() {
    // Must agree with InternalWriteTo: the same presence checks, the same tag lengths and the same
    // value encodings.
    int size = 0;
    if (HasPityCount) {
      // One tag byte for field 10 plus the varint length of the value. PityCount = 5 takes 1 + 1 =
      // 2 bytes, PityCount = 300 takes 1 + 2 = 3, and a negative value is sign-extended to ten
      // varint bytes, giving 1 + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PityCount);
    }
    if (HasMustCount) {
      // Two tag bytes because tag 160 needs a second varint byte, matching WriteRawTag(160, 1).
      // Fields 30 and 40 need two tag bytes for the same reason.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(MustCount);
    }
    if (HasTotalCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(TotalCount);
    }
    if (HasHitPityCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(HitPityCount);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void MergeFrom(LotteryPityRecordIncrement other) {
    // A null source is ignored rather than rejected, leaving this message unchanged.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this message; fields absent there keep their current
    // value and presence here. Merging {total_count: 7} into {pity_count: 3, total_count: 1} gives
    // pity_count 3 and total_count 7.
    if (other.HasPityCount) {
      // Assigning through the setter also sets the presence bit on this message.
      PityCount = other.PityCount;
    }
    if (other.HasMustCount) {
      MustCount = other.MustCount;
    }
    if (other.HasTotalCount) {
      TotalCount = other.TotalCount;
    }
    if (other.HasHitPityCount) {
      HitPityCount = other.HitPityCount;
    }
    // Unknown fields from both messages are combined. The result is stored back because this
    // message's set may still be null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void MergeFrom(pb::CodedInputStream input) {
    // Fields already set on this message stay unless the input carries them, so parsing into a
    // populated message acts as a merge.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. Any other value is a whole
    // tag: the field number shifted left three bits, ORed with the wire type.
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // Each case matches the whole tag, so field number and wire type are checked together. A known
    // field number arriving with another wire type, such as field 10 as length-delimited (tag 82),
    // falls to default and is kept as unknown.
    switch(tag) {
        default:
          // Unrecognised tags are stored rather than skipped, so they survive a later write.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // If field 10 appears more than once, each read overwrites the last, so the final
        // occurrence wins.
        case 80: {
          PityCount = input.ReadInt32();
          break;
        }
        // ReadTag decodes the varint, so this case compares against the single value 160. The
        // writer emits that same tag as the two bytes 160 and 1.
        case 160: {
          MustCount = input.ReadInt32();
          break;
        }
        case 240: {
          TotalCount = input.ReadInt32();
          break;
        }
        // 320 is 40 << 3. The bytes 192 and 2 from the writer decode to this value.
        case 320: {
          HitPityCount = input.ReadInt32();
          break;
        }
      }
    }
  }
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class LotteryPoolDataIncrement : pb::IMessage<LotteryPoolDataIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Same parser arrangement as above: a shared instance with a factory for empty messages.
  /// </summary>
  private static readonly pb::MessageParser<LotteryPoolDataIncrement> _parser = new pb::MessageParser<LotteryPoolDataIncrement>(() => new LotteryPoolDataIncrement());
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence mask: bit 1 is pool_id, 2 is free_count, 4 is daily_count, 8 is is_open and 16 is
  /// max_draw_type_open. Field numbers jump from 40 to 60, but the bits are assigned consecutively
  /// regardless of that gap.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public static pb::MessageParser<LotteryPoolDataIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public static pbr::MessageDescriptor Descriptor {
    // Index 28 places this message directly after LotteryPityRecordIncrement in the file's
    // message list.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[28]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPoolDataIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPoolDataIncrement(LotteryPoolDataIncrement other) : this() {
    // As with the pity record, the mask and all five backing values are copied whether or not
    // their bits are set.
    _hasBits0 = other._hasBits0;
    poolId_ = other.poolId_;
    freeCount_ = other.freeCount_;
    dailyCount_ = other.dailyCount_;
    isOpen_ = other.isOpen_;
    maxDrawTypeOpen_ = other.maxDrawTypeOpen_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public LotteryPoolDataIncrement Clone() {
    return new LotteryPoolDataIncrement(this);
  }

  /// <summary>Field number for the "pool_id" field.</summary>
  public const int PoolIdFieldNumber = 10;
  private static readonly int PoolIdDefaultValue = 0;

  private int poolId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int PoolId {
    // Unset pool_id reads as 0, so callers that must tell "no pool given" from pool 0 need
    // HasPoolId.
    get { if ((_hasBits0 & 1) != 0) { return poolId_; } else { return PoolIdDefaultValue; } }
    set {
      _hasBits0 |= 1;
      poolId_ = value;
    }
  }
  /// <summary>Gets whether the "pool_id" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasPoolId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "pool_id" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearPoolId() {
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "free_count" field.</summary>
  public const int FreeCountFieldNumber = 20;
  private static readonly int FreeCountDefaultValue = 0;

  private int freeCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int FreeCount {
    get { if ((_hasBits0 & 2) != 0) { return freeCount_; } else { return FreeCountDefaultValue; } }
    set {
      _hasBits0 |= 2;
      freeCount_ = value;
    }
  }
  /// <summary>Gets whether the "free_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasFreeCount {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "free_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearFreeCount() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "daily_count" field.</summary>
  public const int DailyCountFieldNumber = 30;
  private static readonly int DailyCountDefaultValue = 0;

  private int dailyCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int DailyCount {
    get { if ((_hasBits0 & 4) != 0) { return dailyCount_; } else { return DailyCountDefaultValue; } }
    set {
      _hasBits0 |= 4;
      dailyCount_ = value;
    }
  }
  /// <summary>Gets whether the "daily_count" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasDailyCount {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "daily_count" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearDailyCount() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "is_open" field.</summary>
  public const int IsOpenFieldNumber = 40;
  /// <summary>
  /// Unset booleans read as false, and a cleared bool reports false whatever isOpen_ still holds.
  /// </summary>
  private static readonly bool IsOpenDefaultValue = false;

  private bool isOpen_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool IsOpen {
    get { if ((_hasBits0 & 8) != 0) { return isOpen_; } else { return IsOpenDefaultValue; } }
    set {
      // Assigning false still marks is_open present, so the field is written out with a value byte
      // of 0.
      _hasBits0 |= 8;
      isOpen_ = value;
    }
  }
  /// <summary>Gets whether the "is_open" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasIsOpen {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "is_open" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearIsOpen() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "max_draw_type_open" field.</summary>
  public const int MaxDrawTypeOpenFieldNumber = 60;
  /// <summary>
  /// Field 60 follows field 40 directly because this message has no field 50, so the tag values
  /// jump from 320 to 480.
  /// </summary>
  private static readonly bool MaxDrawTypeOpenDefaultValue = false;

  private bool maxDrawTypeOpen_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool MaxDrawTypeOpen {
    // Bit 16 is the fifth presence bit, one past the four used by the three int fields and
    // is_open.
    get { if ((_hasBits0 & 16) != 0) { return maxDrawTypeOpen_; } else { return MaxDrawTypeOpenDefaultValue; } }
    set {
      _hasBits0 |= 16;
      maxDrawTypeOpen_ = value;
    }
  }
  /// <summary>Gets whether the "max_draw_type_open" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool HasMaxDrawTypeOpen {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "max_draw_type_open" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void ClearMaxDrawTypeOpen() {
    _hasBits0 &= ~16;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override bool Equals(object other) {
    // Any other type or null compares unequal through the as-cast.
    return Equals(other as LotteryPoolDataIncrement);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public bool Equals(LotteryPoolDataIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (PoolId != other.PoolId) return false;
    if (FreeCount != other.FreeCount) return false;
    if (DailyCount != other.DailyCount) return false;
    // Booleans compare by effective value, so an unset is_open equals one explicitly set to false.
    if (IsOpen != other.IsOpen) return false;
    if (MaxDrawTypeOpen != other.MaxDrawTypeOpen) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override int GetHashCode() {
    int hash = 1;
    if (HasPoolId) hash ^= PoolId.GetHashCode();
    if (HasFreeCount) hash ^= FreeCount.GetHashCode();
    if (HasDailyCount) hash ^= DailyCount.GetHashCode();
    // true hashes to 1 and false to 0. A present false therefore leaves the hash as if the field
    // were absent, consistent with Equals.
    if (HasIsOpen) hash ^= IsOpen.GetHashCode();
    if (HasMaxDrawTypeOpen) hash ^= MaxDrawTypeOpen.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields 10, 20 and 30 use the same tag bytes as the pity record: 80, then 160 and 1, then 240
    // and 1.
    if (HasPoolId) {
      output.WriteRawTag(80);
      output.WriteInt32(PoolId);
    }
    if (HasFreeCount) {
      output.WriteRawTag(160, 1);
      output.WriteInt32(FreeCount);
    }
    if (HasDailyCount) {
      output.WriteRawTag(240, 1);
      output.WriteInt32(DailyCount);
    }
    if (HasIsOpen) {
      // WriteBool writes a single varint byte, 1 for true and 0 for false.
      output.WriteRawTag(192, 2);
      output.WriteBool(IsOpen);
    }
    if (HasMaxDrawTypeOpen) {
      // Field 60 gives 60 << 3 = 480. The first byte is 480 & 0x7F = 96 plus 0x80, giving 224, and
      // the second is 480 >> 7 = 3.
      output.WriteRawTag(224, 3);
      output.WriteBool(MaxDrawTypeOpen);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public int CalculateSize() {
    int size = 0;
    if (HasPoolId) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PoolId);
    }
    if (HasFreeCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(FreeCount);
    }
    if (HasDailyCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(DailyCount);
    }
    if (HasIsOpen) {
      // Two tag bytes plus one value byte. A bool always encodes as one varint byte, so no size
      // computation is needed.
      size += 2 + 1;
    }
    if (HasMaxDrawTypeOpen) {
      // Also 3 bytes: the tag bytes 224 and 3, then one value byte.
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void MergeFrom(LotteryPoolDataIncrement other) {
    if (other == null) {
      return;
    }
    // Presence in other, not its value, decides what is copied. A present 0 in other replaces a
    // nonzero value here.
    if (other.HasPoolId) {
      PoolId = other.PoolId;
    }
    if (other.HasFreeCount) {
      FreeCount = other.FreeCount;
    }
    if (other.HasDailyCount) {
      DailyCount = other.DailyCount;
    }
    // A present false in other overwrites a true here.
    if (other.HasIsOpen) {
      IsOpen = other.IsOpen;
    }
    if (other.HasMaxDrawTypeOpen) {
      MaxDrawTypeOpen = other.MaxDrawTypeOpen;
    }
    // Unknown fields accumulate across merges rather than being replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // The loop runs until ReadTag returns 0 at the end of the input. Each iteration consumes
    // exactly one field.
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // The cases handle tags 80, 160, 240, 320 and 480 only. A field 50 would arrive as tag 400,
    // fall to default and be kept as unknown.
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          PoolId = input.ReadInt32();
          break;
        }
        case 160: {
          FreeCount = input.ReadInt32();
          break;
        }
        case 240: {
          DailyCount = input.ReadInt32();
          break;
        }
        // ReadBool treats any nonzero varint as true, so a value of 2 reads back as true and is
        // later written as 1.
        case 320: {
          IsOpen = input.ReadBool();
          break;
        }
        // Tag 480 is field 60 with wire type 0, the decoded form of the writer's bytes 224 and 3.
        case 480: {
          MaxDrawTypeOpen = input.ReadBool();
          break;
        }
      }
    }
  }
}

#endregion


#endregion Designer generated code
