/*
 * Holds an optional record of four values (eliminated flag, give-up flag, integer rank, settle
 * flag) and converts it to and from the protobuf binary wire format. Each value has its own bit in
 * _hasBits0, and that bit, not the stored value, decides whether a getter returns the value or its
 * default, whether the field is written, and whether a merge copies it. Parsing runs through
 * Parser or MergeFrom(CodedInputStream), which hand off to InternalMergeFrom. Writing runs through
 * WriteTo, which hands off to InternalWriteTo. Tags this type does not recognise are kept in
 * _unknownFields, so they are written back out and merged.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Diagnostics;
using global::System.Linq;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg;

/// <summary>
/// Presence matters here: a field set to false or 0 is different from an unset field when the
/// record is written out or merged, but not when it is compared.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class RainbowKoiCandidateInfoIncrement : pb::IMessage<RainbowKoiCandidateInfoIncrement>
    , pb::IMessage
    , global::System.IEquatable<RainbowKoiCandidateInfoIncrement>
    , pb::IDeepCloneable<RainbowKoiCandidateInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// One shared parser for all callers; its factory lambda returns a new empty instance, and the
  /// input is then merged into that instance.
  /// </summary>
  private static readonly pb::MessageParser<RainbowKoiCandidateInfoIncrement> _parser = new pb::MessageParser<RainbowKoiCandidateInfoIncrement>(() => new RainbowKoiCandidateInfoIncrement());
  /// <summary>
  /// Stays null until an unrecognised tag is read or merged in; each use below checks for null or
  /// goes through UnknownFieldSet helpers.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Bit 1 marks isEliminated, bit 2 isGiveUp, bit 4 rank and bit 8 isSettle; a set bit means the
  /// field counts as present.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<RainbowKoiCandidateInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the message up by its position in the reflection descriptor's MessageTypes list, so
    // this index has to match where the message sits in that list.
    get { return global::Romsg.MGActivityIncrementReflection.Descriptor.MessageTypes[28]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RainbowKoiCandidateInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RainbowKoiCandidateInfoIncrement(RainbowKoiCandidateInfoIncrement other) : this() {
    // The presence bits are copied along with the values, so a clone writes exactly the same
    // fields as the original.
    _hasBits0 = other._hasBits0;
    isEliminated_ = other.isEliminated_;
    isGiveUp_ = other.isGiveUp_;
    rank_ = other.rank_;
    isSettle_ = other.isSettle_;
    // The unknown fields go through UnknownFieldSet.Clone so the copy gets its own set instead of
    // the original's.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public RainbowKoiCandidateInfoIncrement Clone() {
    return new RainbowKoiCandidateInfoIncrement(this);
  }

  /// <summary>Field number for the "isEliminated" field.</summary>
  public const int IsEliminatedFieldNumber = 10;
  /// <summary>
  /// These defaults are what the getters return while the presence bit is clear, even when the
  /// backing field holds something else after a Clear call.
  /// </summary>
  private readonly static bool IsEliminatedDefaultValue = false;

  private bool isEliminated_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IsEliminated {
    // A cleared field still holds its old value in isEliminated_, but this getter hides it behind
    // the default until the bit is set again.
    get { if ((_hasBits0 & 1) != 0) { return isEliminated_; } else { return IsEliminatedDefaultValue; } }
    set {
      // Setting false still sets the bit, so the field is then written to the wire as an explicit
      // false.
      _hasBits0 |= 1;
      isEliminated_ = value;
    }
  }
  /// <summary>Gets whether the "isEliminated" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasIsEliminated {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "isEliminated" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearIsEliminated() {
    // Only the bit is cleared; the value stays in the backing field and comes back only if the
    // setter runs again.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "isGiveUp" field.</summary>
  public const int IsGiveUpFieldNumber = 20;
  private readonly static bool IsGiveUpDefaultValue = false;

  private bool isGiveUp_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IsGiveUp {
    get { if ((_hasBits0 & 2) != 0) { return isGiveUp_; } else { return IsGiveUpDefaultValue; } }
    set {
      _hasBits0 |= 2;
      isGiveUp_ = value;
    }
  }
  /// <summary>Gets whether the "isGiveUp" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasIsGiveUp {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "isGiveUp" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearIsGiveUp() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "rank" field.</summary>
  public const int RankFieldNumber = 30;
  /// <summary>
  /// Because rank is optional, a rank of 0 that was set is still written out, while an unset rank
  /// writes nothing.
  /// </summary>
  private readonly static int RankDefaultValue = 0;

  private int rank_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Rank {
    get { if ((_hasBits0 & 4) != 0) { return rank_; } else { return RankDefaultValue; } }
    set {
      _hasBits0 |= 4;
      rank_ = value;
    }
  }
  /// <summary>Gets whether the "rank" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRank {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "rank" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRank() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "isSettle" field.</summary>
  public const int IsSettleFieldNumber = 40;
  private readonly static bool IsSettleDefaultValue = false;

  private bool isSettle_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IsSettle {
    get { if ((_hasBits0 & 8) != 0) { return isSettle_; } else { return IsSettleDefaultValue; } }
    set {
      _hasBits0 |= 8;
      isSettle_ = value;
    }
  }
  /// <summary>Gets whether the "isSettle" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasIsSettle {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "isSettle" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearIsSettle() {
    _hasBits0 &= ~8;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A non-matching type or null turns into null through as, and the typed Equals then returns
    // false.
    return Equals(other as RainbowKoiCandidateInfoIncrement);
  }
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(RainbowKoiCandidateInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The comparison uses the getters, so an unset field and one explicitly set to false or 0
    // compare equal, even though they serialise differently.
    if (IsEliminated != other.IsEliminated) return false;
    if (IsGiveUp != other.IsGiveUp) return false;
    if (Rank != other.Rank) return false;
    if (IsSettle != other.IsSettle) return false;
    // Unknown fields take part too, so two records whose known fields match but whose unrecognised
    // tags differ are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Only present fields are mixed in, but a false bool or a 0 int hashes to 0, and XOR with 0
    // leaves the hash unchanged, so records that Equals counts as equal get the same hash.
    int hash = 1;
    if (HasIsEliminated) hash ^= IsEliminated.GetHashCode();
    if (HasIsGiveUp) hash ^= IsGiveUp.GetHashCode();
    if (HasRank) hash ^= Rank.GetHashCode();
    if (HasIsSettle) hash ^= IsSettle.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Gives a JSON-style text form meant for diagnostics, which is also what the DebuggerDisplay
    // attribute shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage reaches InternalWriteTo through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Internal implementation of IBufferMessage.InternalWriteTo, for when extra fast
  /// calculation of buffer requirements is helpful. This method must only be called
  /// from IBufferMessage.InternalWriteTo, which will always be called with a valid
  /// WriteContext. The method must not be called otherwise, or with an invalid state.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasIsEliminated) {
      // The tag is field number shifted left three bits plus wire type 0 (varint): 10 << 3 = 80,
      // which fits in one byte.
      output.WriteRawTag(80);
      output.WriteBool(IsEliminated);
    }
    if (HasIsGiveUp) {
      // 20 << 3 = 160 is above 127, so as a varint it takes two bytes, 160 and 1.
      output.WriteRawTag(160, 1);
      output.WriteBool(IsGiveUp);
    }
    if (HasRank) {
      // 30 << 3 = 240, written as the varint bytes 240 and 1.
      output.WriteRawTag(240, 1);
      output.WriteInt32(Rank);
    }
    if (HasIsSettle) {
      // 40 << 3 = 320, written as the varint bytes 192 and 2.
      output.WriteRawTag(192, 2);
      output.WriteBool(IsSettle);
    }
    // Unrecognised fields read earlier are written after the known ones, so they pass through
    // unchanged.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasIsEliminated) {
      // One tag byte plus one byte for the bool; the tags of the next fields take two bytes each,
      // as in InternalWriteTo.
      size += 1 + 1;
    }
    if (HasIsGiveUp) {
      size += 2 + 1;
    }
    if (HasRank) {
      // The rank's length depends on its value: for example, rank 5 gives 2 + 1 = 3 bytes, while a
      // negative int32 is sign-extended and takes 10 varint bytes, giving 12.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Rank);
    }
    if (HasIsSettle) {
      size += 2 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(RainbowKoiCandidateInfoIncrement other) {
    // Merging from null does nothing.
    if (other == null) {
      return;
    }
    // Only fields that are present in other overwrite this record; absent ones leave the current
    // values and presence bits as they are.
    if (other.HasIsEliminated) {
      IsEliminated = other.IsEliminated;
    }
    if (other.HasIsGiveUp) {
      IsGiveUp = other.IsGiveUp;
    }
    if (other.HasRank) {
      Rank = other.Rank;
    }
    if (other.HasIsSettle) {
      IsSettle = other.IsSettle;
    }
    // Unknown fields from both records are combined instead of replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage calls back into InternalMergeFrom, so reading into a record that already
    // holds values merges the input into it.
    input.ReadRawMessage(this);
  }
  /// <summary>
  /// Internal implementation of IBufferMessage.InternalMergeFrom, for when extra fast
  /// parsing is helpful. This method must only be called from
  /// IBufferMessage.InternalMergeFrom, which will always be called with a valid
  /// ParseContext. The method must not be called otherwise, or with an invalid state.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 when the input runs out, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group; stopping here hands control back to whoever is reading the
      // enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          // Any tag not listed below is kept as an unknown field, including a known field number
          // that arrives with an unexpected wire type.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If a field appears more than once, each read goes through the setter, so the last
          // value wins and its presence bit is set.
          case 80: {
            IsEliminated = input.ReadBool();
            break;
          }
          case 160: {
            IsGiveUp = input.ReadBool();
            break;
          }
          case 240: {
            Rank = input.ReadInt32();
            break;
          }
          // The case label is the tag as a full number (40 << 3 = 320), while the writer emits the
          // same tag as its two varint bytes, 192 and 2.
          case 320: {
            IsSettle = input.ReadBool();
            break;
          }
      }
    }
  }
}
