/*
 * Defines two protobuf message types, each holding a few optional scalar fields whose presence is
 * tracked in a private bit mask. Parsing runs from the static Parser through
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which fills fields through their setters so
 * that presence bits get set. Writing runs from WriteTo into InternalWriteTo, which emits only the
 * present fields and then any preserved unknown fields. CalculateSize must predict those same
 * bytes exactly. Clone, MergeFrom(message), Equals and GetHashCode all read the same presence
 * mask, so a field's "set" state carries through every operation.
 */
namespace Romsg;

/// <summary>
///  LibraryCardInfoIncrement
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LibraryCardInfoIncrement : Google.Protobuf.IMessage<LibraryCardInfoIncrement>, Google.Protobuf.IMessage, System.IEquatable<LibraryCardInfoIncrement>, Google.Protobuf.IDeepCloneable<LibraryCardInfoIncrement>, Google.Protobuf.IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers. Its factory makes a fresh empty instance for each parse,
  /// which is then filled by merging the input into it.
  /// </summary>
  private static readonly Google.Protobuf.MessageParser<LibraryCardInfoIncrement> _parser = new Google.Protobuf.MessageParser<LibraryCardInfoIncrement>(() => new LibraryCardInfoIncrement());
  /// <summary>
  /// Holds fields from the input whose tag matched no case in InternalMergeFrom. It is null until
  /// one appears, and it is written back after the known fields so unrecognised data survives a
  /// round trip.
  /// </summary>
  private Google.Protobuf.UnknownFieldSet? _unknownFields;
  /// <summary>
  /// Presence mask: bit 1 is cardId, 2 is unlock, 4 is cardStar, 8 is treasured and 16 is
  /// treasureUnlock. When a bit is clear, the getter returns the default whatever the backing field
  /// holds.
  /// </summary>
  private int _hasBits0;

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.MessageParser<LibraryCardInfoIncrement> Parser { get { return _parser; } }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Index 25 is this message's position in the descriptor's message list. Reflection and JSON
    // formatting resolve the type through it, so it must stay in step with that list.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[25]; }
  }

  /// <summary>
  /// Forwards to the static Descriptor so that code working through the IMessage interface sees the
  /// same descriptor.
  /// </summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryCardInfoIncrement() {
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryCardInfoIncrement(LibraryCardInfoIncrement other) : this() {
    // Copies the raw backing fields along with the mask. A value left behind by a Clear call is
    // copied too, but it stays hidden behind its cleared bit.
    _hasBits0 = other._hasBits0;
    cardId_ = other.cardId_;
    unlock_ = other.unlock_;
    cardStar_ = other.cardStar_;
    treasured_ = other.treasured_;
    treasureUnlock_ = other.treasureUnlock_;
    // The unknown fields are cloned rather than shared, so changing one copy's unknown set does
    // not affect the other.
    _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryCardInfoIncrement Clone() {
    // Goes through the copy constructor, so presence bits and unknown fields carry over to the
    // clone.
    return new LibraryCardInfoIncrement(this);
  }

  /// <summary>Field number for the "cardId" field.</summary>
  public const int CardIdFieldNumber = 10;
  private static readonly int CardIdDefaultValue = 0;

  private int cardId_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CardId {
    // For example, after CardId = 42 and then ClearCardId(), bit 1 is off, so this returns 0 even
    // though cardId_ still holds 42.
    get { if ((_hasBits0 & 1) != 0) { return cardId_; } else { return CardIdDefaultValue; } }
    set {
      // Any assignment, including 0, marks the field present. After CardId = 0, HasCardId is true
      // and the field is written to the wire.
      _hasBits0 |= 1;
      cardId_ = value;
    }
  }
  /// <summary>Gets whether the "cardId" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasCardId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "cardId" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCardId() {
    // Clears only bit 1 and leaves cardId_ as it is; the getter's bit test is what hides the old
    // value.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "unlock" field.</summary>
  public const int UnlockFieldNumber = 20;
  private static readonly bool UnlockDefaultValue = false;

  private bool unlock_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Unlock {
    get { if ((_hasBits0 & 2) != 0) { return unlock_; } else { return UnlockDefaultValue; } }
    set {
      // Assigning false still sets bit 2, so Unlock = false is serialized, whereas an unset Unlock
      // is not.
      _hasBits0 |= 2;
      unlock_ = value;
    }
  }
  /// <summary>Gets whether the "unlock" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasUnlock {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "unlock" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearUnlock() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "cardStar" field.</summary>
  public const int CardStarFieldNumber = 30;
  private static readonly int CardStarDefaultValue = 0;

  private int cardStar_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CardStar {
    get { if ((_hasBits0 & 4) != 0) { return cardStar_; } else { return CardStarDefaultValue; } }
    set {
      _hasBits0 |= 4;
      cardStar_ = value;
    }
  }
  /// <summary>Gets whether the "cardStar" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasCardStar {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "cardStar" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCardStar() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "treasured" field.</summary>
  public const int TreasuredFieldNumber = 40;
  private static readonly long TreasuredDefaultValue = 0L;

  private long treasured_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Treasured {
    // A 64-bit value kept under bit 8; when absent it reads as 0L.
    get { if ((_hasBits0 & 8) != 0) { return treasured_; } else { return TreasuredDefaultValue; } }
    set {
      _hasBits0 |= 8;
      treasured_ = value;
    }
  }
  /// <summary>Gets whether the "treasured" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTreasured {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "treasured" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTreasured() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "treasureUnlock" field.</summary>
  public const int TreasureUnlockFieldNumber = 50;
  private static readonly bool TreasureUnlockDefaultValue = false;

  private bool treasureUnlock_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool TreasureUnlock {
    // Bit 16 is the highest bit in use; any new field would need the next free bit, 32.
    get { if ((_hasBits0 & 16) != 0) { return treasureUnlock_; } else { return TreasureUnlockDefaultValue; } }
    set {
      _hasBits0 |= 16;
      treasureUnlock_ = value;
    }
  }
  /// <summary>Gets whether the "treasureUnlock" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTreasureUnlock {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "treasureUnlock" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTreasureUnlock() {
    _hasBits0 &= ~16;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object? other) {
    // The as cast yields null for a different type, and the typed overload returns false on null.
    return Equals(other as LibraryCardInfoIncrement);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(LibraryCardInfoIncrement? other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares through the getters, so an unset field equals one explicitly set to its default;
    // for example, CardId unset and CardId = 0 compare equal.
    if (CardId != other.CardId) return false;
    if (Unlock != other.Unlock) return false;
    if (CardStar != other.CardStar) return false;
    if (Treasured != other.Treasured) return false;
    if (TreasureUnlock != other.TreasureUnlock) return false;
    // Unknown fields are compared last. The static object.Equals treats two nulls as equal and one
    // null as unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field, then the hash of the unknown fields.
    int hash = 1;
    // Only present fields contribute. Because 0, 0L and false all hash to 0, a field set to its
    // default adds nothing, which keeps the hash in step with Equals treating it as unset.
    if (HasCardId) hash ^= CardId.GetHashCode();
    if (HasUnlock) hash ^= Unlock.GetHashCode();
    if (HasCardStar) hash ^= CardStar.GetHashCode();
    if (HasTreasured) hash ^= Treasured.GetHashCode();
    if (HasTreasureUnlock) hash ^= TreasureUnlock.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces JSON diagnostic text, which DebuggerDisplay also shows in the debugger.
    return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    // Hands off to the IBufferMessage.InternalWriteTo implementation below.
    output.WriteRawMessage(this);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
    // Emits present fields in ascending field-number order, each as a tag followed by its value.
    if (HasCardId) {
      // 80 is field 10 with wire type 0 (10 << 3 | 0); it is under 128, so it fits in one varint
      // byte.
      output.WriteRawTag(80);
      output.WriteInt32(CardId);
    }
    if (HasUnlock) {
      // 20 << 3 = 160, which exceeds 127, so the tag goes out as two varint bytes: 160 (low seven
      // bits plus continuation bit) and 1.
      output.WriteRawTag(160, 1);
      output.WriteBool(Unlock);
    }
    if (HasCardStar) {
      output.WriteRawTag(240, 1);
      output.WriteInt32(CardStar);
    }
    if (HasTreasured) {
      // 40 << 3 = 320: its low seven bits 64 plus the continuation bit 128 give 192, and the
      // remaining 320 >> 7 = 2 gives the second byte.
      output.WriteRawTag(192, 2);
      output.WriteInt64(Treasured);
    }
    if (HasTreasureUnlock) {
      // 50 << 3 = 400: the low seven bits 16 plus 128 give 144, and 400 >> 7 = 3 gives the second
      // byte.
      output.WriteRawTag(144, 3);
      output.WriteBool(TreasureUnlock);
    }
    if (_unknownFields != null) {
      // Unknown fields are appended after all known fields, in the form they were read.
      _unknownFields.WriteTo(ref output);
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // This total must equal the byte count written by InternalWriteTo; each present field adds its
    // tag length plus its value length.
    int size = 0;
    if (HasCardId) {
      // One tag byte plus the varint length. For example, CardId = 300 takes 2 value bytes, 3 in
      // total; a negative int32 is sign-extended and takes 10 value bytes.
      size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(CardId);
    }
    if (HasUnlock) {
      // Two tag bytes plus one byte, since a bool always encodes as a single varint byte.
      size += 2 + 1;
    }
    if (HasCardStar) {
      size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(CardStar);
    }
    if (HasTreasured) {
      // Two tag bytes plus the int64 varint length, which ranges from 1 to 10 bytes.
      size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Treasured);
    }
    if (HasTreasureUnlock) {
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(LibraryCardInfoIncrement other) {
    // Merging from null leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Copies only the fields present in other, and the setter marks each one present here. A field
    // absent in other keeps this instance's current value.
    if (other.HasCardId) {
      CardId = other.CardId;
    }
    if (other.HasUnlock) {
      Unlock = other.Unlock;
    }
    if (other.HasCardStar) {
      CardStar = other.CardStar;
    }
    if (other.HasTreasured) {
      Treasured = other.Treasured;
    }
    if (other.HasTreasureUnlock) {
      TreasureUnlock = other.TreasureUnlock;
    }
    // Combines both unknown sets into the result stored here.
    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(Google.Protobuf.CodedInputStream input) {
    // Reads into the existing state without resetting it first, so fields missing from the input
    // keep their current values.
    input.ReadRawMessage(this);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or the current length limit, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // The low three bits hold the wire type, and 4 marks the end of a group. Returning here hands
    // control back to the enclosing reader.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // The switch matches the full tag, so each case requires both the field number and wire type
    // 0. The same field number with another wire type falls to default.
    switch(tag) {
        default:
          // MergeFieldFrom consumes the field's bytes and keeps them, so unrecognised data is not
          // lost.
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // If the same field appears more than once in the input, each read overwrites the
          // previous one, so the last value wins.
          CardId = input.ReadInt32();
          break;
        }
        case 160: {
          Unlock = input.ReadBool();
          break;
        }
        case 240: {
          CardStar = input.ReadInt32();
          break;
        }
        // 320 is field 40 with wire type 0, read as a 64-bit varint.
        case 320: {
          Treasured = input.ReadInt64();
          break;
        }
        // 400 is field 50 with wire type 0.
        case 400: {
          TreasureUnlock = input.ReadBool();
          break;
        }
      }
    }
  }

}

/// <summary>
///  LibraryMonsterInfoIncrement
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class LibraryMonsterInfoIncrement : Google.Protobuf.IMessage<LibraryMonsterInfoIncrement>, Google.Protobuf.IMessage, System.IEquatable<LibraryMonsterInfoIncrement>, Google.Protobuf.IDeepCloneable<LibraryMonsterInfoIncrement>, Google.Protobuf.IBufferMessage
{
  /// <summary>
  /// Parser shared by all callers; it builds an empty LibraryMonsterInfoIncrement for each parse.
  /// </summary>
  private static readonly Google.Protobuf.MessageParser<LibraryMonsterInfoIncrement> _parser = new Google.Protobuf.MessageParser<LibraryMonsterInfoIncrement>(() => new LibraryMonsterInfoIncrement());
  private Google.Protobuf.UnknownFieldSet? _unknownFields;
  /// <summary>
  /// Presence mask: bit 1 is monsterId, 2 is killCount and 4 is unlock.
  /// </summary>
  private int _hasBits0;

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.MessageParser<LibraryMonsterInfoIncrement> Parser { get { return _parser; } }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Index 26 is this message's position in the descriptor's message list and must match that
    // ordering.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[26]; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
    // Returns the same descriptor as the static property, for callers using the IMessage
    // interface.
    get { return Descriptor; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryMonsterInfoIncrement() {
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryMonsterInfoIncrement(LibraryMonsterInfoIncrement other) : this() {
    // Copies the mask and the raw backing fields together, so presence state is reproduced exactly
    // in the copy.
    _hasBits0 = other._hasBits0;
    monsterId_ = other.monsterId_;
    killCount_ = other.killCount_;
    unlock_ = other.unlock_;
    // The unknown set is cloned so the two instances do not share it.
    _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LibraryMonsterInfoIncrement Clone() {
    return new LibraryMonsterInfoIncrement(this);
  }

  /// <summary>Field number for the "monsterId" field.</summary>
  public const int MonsterIdFieldNumber = 10;
  private static readonly int MonsterIdDefaultValue = 0;

  private int monsterId_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MonsterId {
    // Reads 0 unless bit 1 is set, even if monsterId_ holds a value left from before a clear.
    get { if ((_hasBits0 & 1) != 0) { return monsterId_; } else { return MonsterIdDefaultValue; } }
    set {
      _hasBits0 |= 1;
      monsterId_ = value;
    }
  }
  /// <summary>Gets whether the "monsterId" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMonsterId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "monsterId" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMonsterId() {
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "killCount" field.</summary>
  public const int KillCountFieldNumber = 20;
  private static readonly int KillCountDefaultValue = 0;

  private int killCount_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int KillCount {
    get { if ((_hasBits0 & 2) != 0) { return killCount_; } else { return KillCountDefaultValue; } }
    set {
      // Setting KillCount to 0 still marks it present, so it is serialized.
      _hasBits0 |= 2;
      killCount_ = value;
    }
  }
  /// <summary>Gets whether the "killCount" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasKillCount {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "killCount" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearKillCount() {
    // Clears bit 2 only; killCount_ keeps its value but is no longer visible or written.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "unlock" field.</summary>
  public const int UnlockFieldNumber = 30;
  private static readonly bool UnlockDefaultValue = false;

  private bool unlock_;
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Unlock {
    get { if ((_hasBits0 & 4) != 0) { return unlock_; } else { return UnlockDefaultValue; } }
    set {
      _hasBits0 |= 4;
      unlock_ = value;
    }
  }
  /// <summary>Gets whether the "unlock" field is set</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasUnlock {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "unlock" field</summary>
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearUnlock() {
    _hasBits0 &= ~4;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object? other) {
    return Equals(other as LibraryMonsterInfoIncrement);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(LibraryMonsterInfoIncrement? other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // As in LibraryCardInfoIncrement, comparison uses the getters, so an unset field equals one
    // set to its default.
    if (MonsterId != other.MonsterId) return false;
    if (KillCount != other.KillCount) return false;
    if (Unlock != other.Unlock) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only present fields are XORed in, and their defaults hash to 0, so this agrees with Equals.
    if (HasMonsterId) hash ^= MonsterId.GetHashCode();
    if (HasKillCount) hash ^= KillCount.GetHashCode();
    if (HasUnlock) hash ^= Unlock.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    // Delegates to InternalWriteTo through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
    if (HasMonsterId) {
      // Tags 80, 160 and 240 are the same bytes LibraryCardInfoIncrement uses for its fields 10,
      // 20 and 30, though here field 30 carries a bool.
      output.WriteRawTag(80);
      output.WriteInt32(MonsterId);
    }
    if (HasKillCount) {
      output.WriteRawTag(160, 1);
      output.WriteInt32(KillCount);
    }
    if (HasUnlock) {
      output.WriteRawTag(240, 1);
      // A bool is written as a single varint byte, 0 or 1.
      output.WriteBool(Unlock);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte. For example, MonsterId = 5 with nothing else set
    // gives 1 + 1 = 2 bytes.
    int size = 0;
    if (HasMonsterId) {
      size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(MonsterId);
    }
    if (HasKillCount) {
      size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(KillCount);
    }
    if (HasUnlock) {
      // Two tag bytes for field 30 plus one bool byte.
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(LibraryMonsterInfoIncrement other) {
    // A null source is a no-op.
    if (other == null) {
      return;
    }
    // Only fields present in the source overwrite this instance, and the setters mark them present
    // here.
    if (other.HasMonsterId) {
      MonsterId = other.MonsterId;
    }
    if (other.HasKillCount) {
      KillCount = other.KillCount;
    }
    if (other.HasUnlock) {
      Unlock = other.Unlock;
    }
    // Merges the source's unknown fields into this instance's set.
    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(Google.Protobuf.CodedInputStream input) {
    // Merges into the current state; fields absent from the input are left untouched.
    input.ReadRawMessage(this);
  }
  [System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 is an end-group tag, so parsing stops and leaves it for the enclosing reader.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag not matched below, including a known field number sent with a different wire
          // type, is preserved as an unknown field.
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          MonsterId = input.ReadInt32();
          break;
        }
        case 160: {
          // A later occurrence of field 20 overwrites an earlier one.
          KillCount = input.ReadInt32();
          break;
        }
        case 240: {
          Unlock = input.ReadBool();
          break;
        }
      }
    }
  }

}
