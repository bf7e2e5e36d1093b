/*
 * Holds one record with five optional scalar fields and an int-keyed map of nested entries, and
 * converts it to and from the protocol buffer binary wire format. Each scalar has one bit in
 * _hasBits0, so a field reads back its default until it is set, and it is written, sized, hashed
 * and merged only when its bit is on. Writing runs WriteTo, then WriteRawMessage, then
 * InternalWriteTo. Reading runs MergeFrom(CodedInputStream), then ReadRawMessage, then
 * InternalMergeFrom. Tags the reader does not handle are kept in _unknownFields and written back
 * after the known fields. Each map value is a cardsFieldIncrement, which holds at most one of All,
 * Inc or Del in a single boxed slot picked by valueCase_.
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
public sealed partial class AdventureEventSelectInfoIncrement : pb::IMessage<AdventureEventSelectInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers; its factory makes an empty instance, and the library then
  /// fills that instance through InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<AdventureEventSelectInfoIncrement> _parser = new pb::MessageParser<AdventureEventSelectInfoIncrement>(() => new AdventureEventSelectInfoIncrement());
  /// <summary>
  /// Stays null until a tag the switch does not handle is read or merged in; null means there is no
  /// unknown data to hash, size or write.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits are 1 for OperateId, 2 for PoolId, 4 for RefreshCount, 8 for ChooseCount and 16
  /// for EndTime. The map has no bit, and an empty map counts as unset.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<AdventureEventSelectInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 picks this message out of the file descriptor's message list, so it must stay in
    // step with the order of message types in that descriptor.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdventureEventSelectInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdventureEventSelectInfoIncrement(AdventureEventSelectInfoIncrement other) : this() {
    // Copying the bits along with the values keeps unset fields unset in the copy, so each HasX
    // gives the same answer on both objects.
    _hasBits0 = other._hasBits0;
    operateId_ = other.operateId_;
    poolId_ = other.poolId_;
    refreshCount_ = other.refreshCount_;
    chooseCount_ = other.chooseCount_;
    // The map goes through Clone() so that the copy holds its own MapField instance instead of
    // sharing the source's map.
    cards_ = other.cards_.Clone();
    endTime_ = other.endTime_;
    // Unknown fields are cloned too, so a copy writes out the same extra bytes as its source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdventureEventSelectInfoIncrement Clone() {
    return new AdventureEventSelectInfoIncrement(this);
  }

  /// <summary>Field number for the "operateId" field.</summary>
  public const int OperateIdFieldNumber = 10;
  private readonly static long OperateIdDefaultValue = 0L;

  private long operateId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long OperateId {
    // When bit 1 is off the stored value is ignored, so after ClearOperateId the getter returns 0
    // even though operateId_ still holds the old number.
    get { if ((_hasBits0 & 1) != 0) { return operateId_; } else { return OperateIdDefaultValue; } }
    set {
      // Setting always marks the field present, even when the value is 0, so an explicit 0 is
      // still written: tag byte 80 followed by a one-byte varint 0.
      _hasBits0 |= 1;
      operateId_ = value;
    }
  }
  /// <summary>Gets whether the "operateId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasOperateId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "operateId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearOperateId() {
    // Clears only the presence bit; the backing field keeps its value but is no longer read,
    // written or hashed.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "poolId" field.</summary>
  public const int PoolIdFieldNumber = 20;
  private readonly static int PoolIdDefaultValue = 0;

  private int poolId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int PoolId {
    get { if ((_hasBits0 & 2) != 0) { return poolId_; } else { return PoolIdDefaultValue; } }
    set {
      _hasBits0 |= 2;
      poolId_ = value;
    }
  }
  /// <summary>Gets whether the "poolId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPoolId {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "poolId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPoolId() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "refreshCount" field.</summary>
  public const int RefreshCountFieldNumber = 30;
  private readonly static int RefreshCountDefaultValue = 0;

  private int refreshCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int RefreshCount {
    get { if ((_hasBits0 & 4) != 0) { return refreshCount_; } else { return RefreshCountDefaultValue; } }
    set {
      _hasBits0 |= 4;
      refreshCount_ = value;
    }
  }
  /// <summary>Gets whether the "refreshCount" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRefreshCount {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "refreshCount" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRefreshCount() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "chooseCount" field.</summary>
  public const int ChooseCountFieldNumber = 40;
  private readonly static int ChooseCountDefaultValue = 0;

  private int chooseCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int ChooseCount {
    get { if ((_hasBits0 & 8) != 0) { return chooseCount_; } else { return ChooseCountDefaultValue; } }
    set {
      _hasBits0 |= 8;
      chooseCount_ = value;
    }
  }
  /// <summary>Gets whether the "chooseCount" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasChooseCount {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "chooseCount" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearChooseCount() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "cards" field.</summary>
  public const int CardsFieldNumber = 50;
  /// <summary>
  /// Each map entry is written as a nested record. The key uses tag 8 (field 1, varint) and the
  /// value uses tag 18 (field 2, length-delimited). 402 is the outer tag, (50 &lt;&lt; 3) | 2, and
  /// it repeats once per entry.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement>.Codec _map_cards_codec
      = new pbc::MapField<int, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement.Parser), 402);
  /// <summary>
  /// The field is readonly and never null, so Cards needs no setter; callers add, replace or remove
  /// entries directly on the returned map.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement> cards_ = new pbc::MapField<int, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.AdventureEventSelectInfoIncrement.Types.cardsFieldIncrement> Cards {
    get { return cards_; }
  }

  /// <summary>Field number for the "endTime" field.</summary>
  public const int EndTimeFieldNumber = 60;
  private readonly static long EndTimeDefaultValue = 0L;

  private long endTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long EndTime {
    get { if ((_hasBits0 & 16) != 0) { return endTime_; } else { return EndTimeDefaultValue; } }
    set {
      _hasBits0 |= 16;
      endTime_ = value;
    }
  }
  /// <summary>Gets whether the "endTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasEndTime {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "endTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearEndTime() {
    _hasBits0 &= ~16;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast turns an object of another type into null, and the typed overload reports null
    // as not equal.
    return Equals(other as AdventureEventSelectInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(AdventureEventSelectInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparisons use the getters, not the presence bits, so a field explicitly set to 0 compares
    // equal to the same field left unset.
    if (OperateId != other.OperateId) return false;
    if (PoolId != other.PoolId) return false;
    if (RefreshCount != other.RefreshCount) return false;
    if (ChooseCount != other.ChooseCount) return false;
    // MapField.Equals compares entries by key and by value, not the two map references.
    if (!Cards.Equals(other.Cards)) return false;
    if (EndTime != other.EndTime) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Each present field is XOR-folded into a seed of 1, and an unset field adds nothing. A
    // present 0 adds 0.GetHashCode(), which is 0, so set-but-zero and unset give the same hash,
    // matching Equals.
    int hash = 1;
    if (HasOperateId) hash ^= OperateId.GetHashCode();
    if (HasPoolId) hash ^= PoolId.GetHashCode();
    if (HasRefreshCount) hash ^= RefreshCount.GetHashCode();
    if (HasChooseCount) hash ^= ChooseCount.GetHashCode();
    hash ^= Cards.GetHashCode();
    if (HasEndTime) hash ^= EndTime.GetHashCode();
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
    // Passes control to the library's raw write path, which calls InternalWriteTo below with a
    // WriteContext over the stream.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasOperateId) {
      // 80 is (10 << 3) | 0, meaning field 10 with the varint wire type, and it fits in one byte.
      output.WriteRawTag(80);
      output.WriteInt64(OperateId);
    }
    if (HasPoolId) {
      // Field 20 gives tag 160, which needs two varint bytes: 160 & 127 = 32, plus the continue
      // bit, gives 160; then 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteInt32(PoolId);
    }
    if (HasRefreshCount) {
      // Field 30 gives tag 240: 240 & 127 = 112, plus 128, gives 240; then 240 >> 7 = 1.
      output.WriteRawTag(240, 1);
      output.WriteInt32(RefreshCount);
    }
    if (HasChooseCount) {
      // Field 40 gives tag 320: 320 & 127 = 64, plus 128, gives 192; then 320 >> 7 = 2.
      output.WriteRawTag(192, 2);
      output.WriteInt32(ChooseCount);
    }
    // Writes nothing for an empty map and otherwise one tag-402 record per entry; its place here
    // keeps the fields in ascending number order.
    cards_.WriteTo(ref output, _map_cards_codec);
    if (HasEndTime) {
      // Field 60 gives tag 480: 480 & 127 = 96, plus 128, gives 224; then 480 >> 7 = 3.
      output.WriteRawTag(224, 3);
      output.WriteInt64(EndTime);
    }
    if (_unknownFields != null) {
      // Unknown data goes last, after every known field, in the order it was read.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte, because this size becomes the length prefix when
    // the message is nested inside another.
    int size = 0;
    if (HasOperateId) {
      // 1 tag byte for field 10, plus the varint size of the value. For example, 300 takes 2
      // bytes, for a total of 3, and any negative long takes 10.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(OperateId);
    }
    if (HasPoolId) {
      // 2 tag bytes for fields 20 and above, as traced in InternalWriteTo. A negative int also
      // costs 10 value bytes, because it is sign-extended to 64 bits.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(PoolId);
    }
    if (HasRefreshCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(RefreshCount);
    }
    if (HasChooseCount) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(ChooseCount);
    }
    size += cards_.CalculateSize(_map_cards_codec);
    if (HasEndTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(EndTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(AdventureEventSelectInfoIncrement other) {
    // A null source does nothing and raises no error.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this object; a field unset in other leaves the
    // current value and its bit untouched.
    if (other.HasOperateId) {
      OperateId = other.OperateId;
    }
    if (other.HasPoolId) {
      PoolId = other.PoolId;
    }
    if (other.HasRefreshCount) {
      RefreshCount = other.RefreshCount;
    }
    if (other.HasChooseCount) {
      ChooseCount = other.ChooseCount;
    }
    // Entries are merged key by key: keys found only here stay, and keys found in both take
    // other's value.
    cards_.MergeFrom(other.cards_);
    if (other.HasEndTime) {
      EndTime = other.EndTime;
    }
    // Adds other's unknown data to this object's set, creating the set if this side is still null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom. Values already present are kept unless the input
    // overwrites them, so parsing into a used instance merges instead of replacing.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or at the end of the current length-limited
    // record, and that ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group; returning here hands control back to the reader that
    // opened the group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Any tag missing from the list is stored rather than dropped. That includes a known
          // field number arriving with another wire type, such as 82 for field 10
          // length-delimited. Stored tags are written back later.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          OperateId = input.ReadInt64();
          break;
        }
        // Case labels are full tag values that match the varint bytes written above; for example,
        // 160 is field 20 with wire type 0.
        case 160: {
          PoolId = input.ReadInt32();
          break;
        }
        case 240: {
          RefreshCount = input.ReadInt32();
          break;
        }
        case 320: {
          ChooseCount = input.ReadInt32();
          break;
        }
        case 402: {
          // Each tag-402 record carries one key/value entry, so a map with n entries reaches this
          // case n times.
          cards_.AddEntriesFrom(ref input, _map_cards_codec);
          break;
        }
        case 480: {
          EndTime = input.ReadInt64();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the AdventureEventSelectInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class cardsFieldIncrement : pb::IMessage<cardsFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// One parser is shared by all callers; its factory makes an empty element for the library to
      /// fill.
      /// </summary>
      private static readonly pb::MessageParser<cardsFieldIncrement> _parser = new pb::MessageParser<cardsFieldIncrement>(() => new cardsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<cardsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // This element's descriptor is the first nested type under the outer message's descriptor.
        get { return global::Romsg.AdventureEventSelectInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public cardsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public cardsFieldIncrement(cardsFieldIncrement other) : this() {
        // Only the active case is copied. A source in the None case leaves the copy in None, with
        // value_ still null.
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
      public cardsFieldIncrement Clone() {
        return new cardsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long All {
        // value_ is an object, so it is unboxed as a long only when All is the active case.
        // Otherwise the getter returns 0 without touching value_, which may hold a boxed bool.
        get { return HasAll ? (long) value_ : 0L; }
        set {
          // Setting replaces whatever the slot held, so assigning All drops an earlier Inc or Del.
          // For example, Inc = 5 followed by All = 7 leaves ValueCase at All and Inc reading 0.
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the "all" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Clears only when All is the active case, so ClearAll never wipes an Inc or Del value.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Inc {
        // Reads the slot only while Inc is the active case, so a boxed bool left by Del is never
        // cast to long.
        get { return HasInc ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the "inc" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the "inc" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // The bool cast matches what the setter stored; reading Del while another case is active
        // returns false.
        get { return HasDel ? (bool) value_ : false; }
        set {
          value_ = value;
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
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// One boxed slot is shared by the three cases: its runtime type is long for All and Inc, and
      /// bool for Del.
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
      /// <summary>
      /// Starts at None (0), so a new element has no active case and writes no fields.
      /// </summary>
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resetting both the case and the slot leaves no old boxed value behind.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as cardsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(cardsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Inactive cases read as 0 or false, so these checks alone cannot tell Inc = 0 from no
        // case at all; the ValueCase check below separates them.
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
        // Adding the case number to the hash keeps Inc = 0 and None apart, matching the ValueCase
        // check in Equals.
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
        // At most one branch runs, because only one case can be active. Tags 8, 16 and 24 are
        // fields 1, 2 and 3 with the varint wire type.
        if (HasAll) {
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
        }
        if (HasDel) {
          // One tag byte plus one byte for the bool, whose varint is always a single byte.
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(cardsFieldIncrement other) {
        if (other == null) {
          return;
        }
        // other's active case replaces this object's case; when other is None, this element keeps
        // its current case and value.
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
        // If the input holds more than one of tags 8, 16 or 24, each setter replaces the slot, so
        // the last one read wins.
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              // Unlisted tags, including these field numbers with another wire type, are kept so
              // that a later write reproduces them.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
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

#endregion
}

#endregion Designer generated code
