/*
 * Defines a message with three maps keyed by long, whose values are small change records, plus
 * three optional long fields whose presence is tracked in one bit mask. Bytes enter through Parser
 * or MergeFrom(CodedInputStream), which reach InternalMergeFrom. That method switches on each wire
 * tag and routes it to a map, a scalar setter or the unknown-field set. WriteTo reaches
 * InternalWriteTo, which emits the same fields in ascending field-number order, and CalculateSize
 * must count exactly those bytes. Each change record in Types holds at most one of its all, inc or
 * del cases in a shared value_ slot tagged by valueCase_.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
#region Messages
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GuildTimedStrategyInfoIncrement : pb::IMessage<GuildTimedStrategyInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared by every caller of Parser. The factory lambda builds the empty instance that each parse
  /// then merges its input into.
  /// </summary>
  private static readonly pb::MessageParser<GuildTimedStrategyInfoIncrement> _parser = new pb::MessageParser<GuildTimedStrategyInfoIncrement>(() => new GuildTimedStrategyInfoIncrement());
  /// <summary>
  /// Stays null until a tag with no matching case is read or merged in. Fields kept here are
  /// written back after the known fields, counted by CalculateSize and compared by Equals, so data
  /// this type cannot name survives a read-write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<GuildTimedStrategyInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // The index 2 ties this type to its position in the file descriptor; it must track the order
    // of messages declared there.
    get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[2]; }
  }

  /// <summary>
  /// Lets code that holds the message only as IMessage reach the same static descriptor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildTimedStrategyInfoIncrement() {
  }

  /// <summary>
  /// Presence mask for the three long fields: bit value 1 marks weeklyDrawCount, 2 marks
  /// lastResetTime and 4 marks nextResetTime. A set bit means the field was assigned, even to 0.
  /// Example: after setting all three the mask is 7; ClearLastResetTime then leaves 7 &amp; ~2 = 5.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildTimedStrategyInfoIncrement(GuildTimedStrategyInfoIncrement other) : this() {
    // The mask is copied along with the raw backing values below, so presence survives cloning.
    // Backing values are copied even when their bit is clear, and the getters ignore them in that
    // case.
    _hasBits0 = other._hasBits0;
    // The maps are taken from the source through Clone, while the three longs below are value
    // types and copy directly.
    strategyPool_ = other.strategyPool_.Clone();
    strategyItems_ = other.strategyItems_.Clone();
    stageUnlock_ = other.stageUnlock_.Clone();
    weeklyDrawCount_ = other.weeklyDrawCount_;
    lastResetTime_ = other.lastResetTime_;
    nextResetTime_ = other.nextResetTime_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildTimedStrategyInfoIncrement Clone() {
    // Delegates to the copy constructor, so any field added to the message must also be copied
    // there or Clone will leave it out.
    return new GuildTimedStrategyInfoIncrement(this);
  }

  /// <summary>Field number for the "strategyPool" field.</summary>
  public const int StrategyPoolFieldNumber = 10;
  /// <summary>
  /// Each map entry is encoded as a small nested record: the key is field 1 with tag 8 (1*8 +
  /// varint type 0) and the value is field 2 with tag 18 (2*8 + length-delimited type 2). The final
  /// 82 is the tag of each entry inside this message: field 10 times 8 plus wire type 2 gives 82,
  /// which matches case 82 in InternalMergeFrom.
  /// </summary>
  private static readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement>.Codec _map_strategyPool_codec
      = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement.Parser), 82);
  /// <summary>
  /// The field is readonly and has no setter, so callers change the map's contents in place and can
  /// never replace it or make it null.
  /// </summary>
  private readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement> strategyPool_ = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyPoolFieldIncrement> StrategyPool {
    get { return strategyPool_; }
  }

  /// <summary>Field number for the "strategyItems" field.</summary>
  public const int StrategyItemsFieldNumber = 20;
  /// <summary>
  /// Uses the same entry layout as the strategyPool codec, and only the outer tag differs: field 20
  /// with wire type 2 gives 20*8 + 2 = 162, which takes two varint bytes on the wire.
  /// </summary>
  private static readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement>.Codec _map_strategyItems_codec
      = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement.Parser), 162);
  private readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement> strategyItems_ = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.strategyItemsFieldIncrement> StrategyItems {
    get { return strategyItems_; }
  }

  /// <summary>Field number for the "stageUnlock" field.</summary>
  public const int StageUnlockFieldNumber = 30;
  /// <summary>
  /// Field 30 gives the outer tag 30*8 + 2 = 242, the value InternalMergeFrom matches for
  /// stageUnlock entries.
  /// </summary>
  private static readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement>.Codec _map_stageUnlock_codec
      = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement.Parser), 242);
  private readonly pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement> stageUnlock_ = new pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<long, global::Romsg.GuildTimedStrategyInfoIncrement.Types.stageUnlockFieldIncrement> StageUnlock {
    get { return stageUnlock_; }
  }

  /// <summary>Field number for the "weeklyDrawCount" field.</summary>
  public const int WeeklyDrawCountFieldNumber = 40;
  /// <summary>
  /// The getter returns this whenever bit 1 of _hasBits0 is clear, so an unset field reads as 0
  /// just like one explicitly set to 0. Only HasWeeklyDrawCount tells the two apart.
  /// </summary>
  private readonly static long WeeklyDrawCountDefaultValue = 0L;

  private long weeklyDrawCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long WeeklyDrawCount {
    get { if ((_hasBits0 & 1) != 0) { return weeklyDrawCount_; } else { return WeeklyDrawCountDefaultValue; } }
    set {
      // The setter raises the bit for any value, 0 included. This is what makes an explicit 0 get
      // written by InternalWriteTo and copied by MergeFrom.
      _hasBits0 |= 1;
      weeklyDrawCount_ = value;
    }
  }
  /// <summary>Gets whether the "weeklyDrawCount" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasWeeklyDrawCount {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "weeklyDrawCount" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearWeeklyDrawCount() {
    // Only the presence bit is cleared. weeklyDrawCount_ keeps its old value, but the getter stops
    // returning it and serialization skips the field.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "lastResetTime" field.</summary>
  public const int LastResetTimeFieldNumber = 50;
  /// <summary>
  /// Bit 2 of _hasBits0 guards this field, with the same presence rules as WeeklyDrawCount: unset
  /// reads as this 0, and only HasLastResetTime separates it from a stored 0.
  /// </summary>
  private readonly static long LastResetTimeDefaultValue = 0L;

  private long lastResetTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long LastResetTime {
    get { if ((_hasBits0 & 2) != 0) { return lastResetTime_; } else { return LastResetTimeDefaultValue; } }
    set {
      _hasBits0 |= 2;
      lastResetTime_ = value;
    }
  }
  /// <summary>Gets whether the "lastResetTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasLastResetTime {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "lastResetTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearLastResetTime() {
    // Clears bit 2 alone; bits 1 and 4 are untouched. Example: a mask of 7 becomes 5.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "nextResetTime" field.</summary>
  public const int NextResetTimeFieldNumber = 60;
  /// <summary>
  /// Bit 4 of _hasBits0 guards this field; while it is clear the getter returns this 0 and the
  /// field is neither written nor counted in the size.
  /// </summary>
  private readonly static long NextResetTimeDefaultValue = 0L;

  private long nextResetTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long NextResetTime {
    get { if ((_hasBits0 & 4) != 0) { return nextResetTime_; } else { return NextResetTimeDefaultValue; } }
    set {
      _hasBits0 |= 4;
      nextResetTime_ = value;
    }
  }
  /// <summary>Gets whether the "nextResetTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasNextResetTime {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "nextResetTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearNextResetTime() {
    // Clears bit 4 alone; a mask of 7 becomes 3, which leaves the other two fields present.
    _hasBits0 &= ~4;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as-cast turns any object of another type into null, and the typed overload then reports
    // null as not equal.
    return Equals(other as GuildTimedStrategyInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(GuildTimedStrategyInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The maps are compared by their entries through MapField.Equals rather than by reference.
    if (!StrategyPool.Equals(other.StrategyPool)) return false;
    if (!StrategyItems.Equals(other.StrategyItems)) return false;
    if (!StageUnlock.Equals(other.StageUnlock)) return false;
    // Comparison goes through the getters, so an unset field and one set to 0 compare equal even
    // though their presence bits differ. GetHashCode stays consistent with that, because 0L hashes
    // to 0, the same as leaving the field out of the hash.
    if (WeeklyDrawCount != other.WeeklyDrawCount) return false;
    if (LastResetTime != other.LastResetTime) return false;
    if (NextResetTime != other.NextResetTime) return false;
    // Unknown fields take part in equality, so two messages that differ only in data this type
    // cannot name are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and folds in each part with XOR. The three map hashes are mixed in every time,
    // while each long is mixed in only when its presence bit is set.
    int hash = 1;
    hash ^= StrategyPool.GetHashCode();
    hash ^= StrategyItems.GetHashCode();
    hash ^= StageUnlock.GetHashCode();
    if (HasWeeklyDrawCount) hash ^= WeeklyDrawCount.GetHashCode();
    if (HasLastResetTime) hash ^= LastResetTime.GetHashCode();
    if (HasNextResetTime) hash ^= NextResetTime.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for diagnostics; the DebuggerDisplay attribute on the class
    // shows this string.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the stream to the buffer-based writer, which in turn calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Writes fields in ascending field-number order: the maps 10, 20 and 30, then the longs 40, 50
    // and 60, then any unknown fields. An empty map emits no bytes.
    strategyPool_.WriteTo(ref output, _map_strategyPool_codec);
    strategyItems_.WriteTo(ref output, _map_strategyItems_codec);
    stageUnlock_.WriteTo(ref output, _map_stageUnlock_codec);
    if (HasWeeklyDrawCount) {
      // Field 40 as a varint gives tag 320, which takes two bytes in varint form: 320 & 127 = 64,
      // and adding the continuation bit makes 192, followed by 320 >> 7 = 2. This is why
      // CalculateSize adds 2 for the tag.
      output.WriteRawTag(192, 2);
      output.WriteInt64(WeeklyDrawCount);
    }
    if (HasLastResetTime) {
      // Field 50 gives tag 400: 400 & 127 = 16, plus the continuation bit 128 gives 144, followed
      // by 400 >> 7 = 3.
      output.WriteRawTag(144, 3);
      output.WriteInt64(LastResetTime);
    }
    if (HasNextResetTime) {
      // Field 60 gives tag 480: 480 & 127 = 96, plus 128 gives 224, followed by 480 >> 7 = 3.
      output.WriteRawTag(224, 3);
      output.WriteInt64(NextResetTime);
    }
    // Unknown fields are appended last, so data this type could not interpret is passed on
    // unchanged.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must add up to exactly the bytes InternalWriteTo emits, field by field and under the same
    // presence checks. A mismatch would give a wrong length prefix when this message is nested
    // inside another.
    int size = 0;
    size += strategyPool_.CalculateSize(_map_strategyPool_codec);
    size += strategyItems_.CalculateSize(_map_strategyItems_codec);
    size += stageUnlock_.CalculateSize(_map_stageUnlock_codec);
    if (HasWeeklyDrawCount) {
      // Two tag bytes plus the varint length of the value. For example, WeeklyDrawCount = 300
      // needs 2 value bytes, so 4 in all; a negative long takes the full 10-byte varint, giving
      // 12.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(WeeklyDrawCount);
    }
    if (HasLastResetTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(LastResetTime);
    }
    if (HasNextResetTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(NextResetTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(GuildTimedStrategyInfoIncrement other) {
    // A null source is ignored rather than thrown on, so merging null leaves this message
    // unchanged.
    if (other == null) {
      return;
    }
    // Entries from other are written into this map key by key. Keys present in both maps end up
    // with other's value, and keys found only here are kept.
    strategyPool_.MergeFrom(other.strategyPool_);
    strategyItems_.MergeFrom(other.strategyItems_);
    stageUnlock_.MergeFrom(other.stageUnlock_);
    // Longs are copied only when other has the presence bit, so an explicitly set 0 in other
    // overwrites this value, while an unset field in other leaves this one untouched. Example:
    // this has WeeklyDrawCount 5; if other set it to 0 the result is 0 with the bit set, and if
    // other never set it the result stays 5.
    if (other.HasWeeklyDrawCount) {
      WeeklyDrawCount = other.WeeklyDrawCount;
    }
    if (other.HasLastResetTime) {
      LastResetTime = other.LastResetTime;
    }
    if (other.HasNextResetTime) {
      NextResetTime = other.NextResetTime;
    }
    // Unknown fields of both messages are combined rather than one replacing the other.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads through the buffer-based parser, which calls InternalMergeFrom. Parsing merges into
    // the existing state instead of resetting it, so parsing into a used instance keeps its
    // earlier map entries and set fields.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag yields 0 once the input, or the length limit of an enclosing message, is exhausted,
    // and that ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are its wire type. Type 4 closes a group, so the method
      // returns and leaves that tag to whichever caller opened the group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          // Any tag without a case is stored in the unknown-field set and survives
          // re-serialization. This includes a known field number sent with a different wire type,
          // such as field 40 as length-delimited (tag 322).
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 82: {
          // Map entries arrive as length-delimited records under tag 82, one per key.
          // AddEntriesFrom decodes them into strategyPool_ using the codec's key and value
          // parsers.
          strategyPool_.AddEntriesFrom(ref input, _map_strategyPool_codec);
          break;
        }
        case 162: {
          strategyItems_.AddEntriesFrom(ref input, _map_strategyItems_codec);
          break;
        }
        case 242: {
          stageUnlock_.AddEntriesFrom(ref input, _map_stageUnlock_codec);
          break;
        }
        case 320: {
          // Tag 320 is field 40 as a varint (40*8 + 0). Assigning through the property also sets
          // the presence bit, and a repeated occurrence overwrites the earlier value.
          WeeklyDrawCount = input.ReadInt64();
          break;
        }
        case 400: {
          // Tag 400 is field 50 as a varint; the setter raises bit 2.
          LastResetTime = input.ReadInt64();
          break;
        }
        case 480: {
          // Tag 480 is field 60 as a varint; the setter raises bit 4.
          NextResetTime = input.ReadInt64();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the GuildTimedStrategyInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// 策略池字段增量
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class strategyPoolFieldIncrement : pb::IMessage<strategyPoolFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<strategyPoolFieldIncrement> _parser = new pb::MessageParser<strategyPoolFieldIncrement>(() => new strategyPoolFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<strategyPoolFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // NestedTypes index 0 ties this class to the first message declared inside the outer one.
        // The three nested classes use 0, 1 and 2 in their declaration order.
        get { return global::Romsg.GuildTimedStrategyInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public strategyPoolFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public strategyPoolFieldIncrement(strategyPoolFieldIncrement other) : this() {
        // Copies only the active oneof case, so when ValueCase is None nothing is set and the copy
        // stays empty apart from unknown fields. All three cases here are bools.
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
      public strategyPoolFieldIncrement Clone() {
        return new strategyPoolFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>
      /// 全量（直接赋值）
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool All {
        // value_ is shared by all three cases and holds a boxed bool. Checking the case first
        // means reading All while Inc is active returns false rather than Inc's value.
        get { return HasAll ? (bool) value_ : false; }
        set {
          // Setting any case replaces whichever case was active before, even when the new value is
          // false. For example, setting All = false after Inc = true leaves ValueCase All and
          // drops Inc.
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Clears only when All is the active case, so calling it while Inc or Del is set leaves
        // that case intact.
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>
      /// 增量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Inc {
        get { return HasInc ? (bool) value_ : false; }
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
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      /// <summary>
      /// 删除 flag
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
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
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// Single storage slot for the oneof. What it holds depends on valueCase_, and every setter
      /// updates the two together.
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
      /// Defaults to None (0) in a new instance, so every case reads as unset until a setter or a
      /// parse runs.
      /// </summary>
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets both the case and the slot, so the boxed value is released and all three getters
        // return their defaults.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as strategyPoolFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(strategyPoolFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Getters return false for inactive cases, so the later ValueCase check is what separates
        // an explicit false from nothing set. A record with All = false and an empty one match on
        // all three values but differ in ValueCase (All versus None).
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        // Example: with only Inc = true, hash = 1 ^ 1 (for true) ^ 2 (the Inc case) = 2. An
        // explicit false contributes 0 from the bool, so the case number still separates it from
        // None.
        int hash = 1;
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
        // Writes the active case alone, so at most one of the three tags appears. Tags 8, 16 and
        // 24 are fields 1, 2 and 3 as varints (n*8 + 0).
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
          // One tag byte plus one byte for the bool varint, whatever its value.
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
      public void MergeFrom(strategyPoolFieldIncrement other) {
        if (other == null) {
          return;
        }
        // The source's active case replaces this instance's case. A source with ValueCase None
        // changes nothing here except the unknown fields.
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
        // If several case tags appear in one record, each assignment switches the case, so the
        // last one read wins.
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

    /// <summary>
    /// strategyItems 字段增量
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class strategyItemsFieldIncrement : pb::IMessage<strategyItemsFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<strategyItemsFieldIncrement> _parser = new pb::MessageParser<strategyItemsFieldIncrement>(() => new strategyItemsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<strategyItemsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 is the second nested message declared inside the outer one.
        get { return global::Romsg.GuildTimedStrategyInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public strategyItemsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public strategyItemsFieldIncrement(strategyItemsFieldIncrement other) : this() {
        // Unlike the bool-only records, the two message cases are copied through their Clone
        // methods instead of by reference; Del is a plain bool.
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
      public strategyItemsFieldIncrement Clone() {
        return new strategyItemsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>
      /// 全量（完整结构体）
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.StrategyItemInfo All {
        // There is no HasAll here; presence is read as a non-null All. The getter returns null for
        // any other case, and MergeFrom relies on this to detect that a new instance is needed.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.StrategyItemInfo) value_ : null; }
        set {
          value_ = value;
          // Assigning null clears the whole oneof to None, even when another case was active,
          // because value_ is overwritten with the null as well. Example: Del = true followed by
          // All = null leaves ValueCase None.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>
      /// 增量
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.StrategyItemInfoIncrement Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.StrategyItemInfoIncrement) value_ : null; }
        set {
          value_ = value;
          // Follows the same rule as All: a non-null value makes Inc the active case, and null
          // resets the oneof to None.
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      /// <summary>
      /// 删除 flag
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // Del stores a boxed bool in the same slot the message cases use, and the HasDel check
        // keeps the cast from running on a message object.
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
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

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
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as strategyItemsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(strategyItemsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // object.Equals copes with the null returned for inactive message cases, and otherwise
        // defers to the nested message's own Equals.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // The message cases are tested through valueCase_ before calling GetHashCode, because All
        // and Inc return null when inactive and GetHashCode on null would throw.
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
          // Tags 10 and 18 are fields 1 and 2 with wire type 2 (1*8 + 2 and 2*8 + 2). WriteMessage
          // puts the nested message's length before its bytes.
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
          // One tag byte plus ComputeMessageSize, which counts the length prefix together with the
          // nested message's own size.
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
      public void MergeFrom(strategyItemsFieldIncrement other) {
        if (other == null) {
          return;
        }
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            // All returns null unless All is the active case. So when this instance holds Inc or
            // Del, a fresh StrategyItemInfo is created and assigned, which switches the case and
            // drops the old value. Only when both sides hold All are the two merged field by
            // field.
            if (All == null) {
              All = new global::Romsg.StrategyItemInfo();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new global::Romsg.StrategyItemInfoIncrement();
            }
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
              // A fresh builder is seeded from the current All only when All is active, and then
              // the wire bytes are read into it. So two tag-10 records in one input merge, while a
              // tag 10 arriving after a tag 18 replaces Inc.
              global::Romsg.StrategyItemInfo subBuilder = new global::Romsg.StrategyItemInfo();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            case 18: {
              // Mirrors the All case: a repeated tag 18 merges into the existing Inc, while a tag
              // 18 after a tag 10 replaces All.
              global::Romsg.StrategyItemInfoIncrement subBuilder = new global::Romsg.StrategyItemInfoIncrement();
              if (valueCase_ == ValueOneofCase.Inc) {
                subBuilder.MergeFrom(Inc);
              }
              input.ReadMessage(subBuilder);
              Inc = subBuilder;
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

    /// <summary>
    /// stageUnlock 字段增量
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class stageUnlockFieldIncrement : pb::IMessage<stageUnlockFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<stageUnlockFieldIncrement> _parser = new pb::MessageParser<stageUnlockFieldIncrement>(() => new stageUnlockFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<stageUnlockFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 2 is the third nested message declared inside the outer one.
        get { return global::Romsg.GuildTimedStrategyInfoIncrement.Descriptor.NestedTypes[2]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public stageUnlockFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public stageUnlockFieldIncrement(stageUnlockFieldIncrement other) : this() {
        // All three cases here are value types, long or bool, so assigning them copies the value
        // itself.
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
      public stageUnlockFieldIncrement Clone() {
        return new stageUnlockFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long All {
        // Unboxes to long only when All is active. An inactive All reads as 0L, so HasAll is the
        // way to tell an explicit 0 from absence.
        get { return HasAll ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the "all" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        if (HasAll) {
          ClearValue();
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Inc {
        // Follows the same pattern as All: value_ holds a boxed long, and 0L is returned whenever
        // another case or None is active.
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
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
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
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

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
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as stageUnlockFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(stageUnlockFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // As in the other records, the getters flatten inactive cases to 0 or false, and the
        // ValueCase comparison below separates an explicit 0 from an empty record.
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
        // Tags 8 and 16 carry the long cases as varints and tag 24 carries the bool. At most one
        // is written, because only one case can be active.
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
          // One tag byte plus the varint length. All = 1000 takes 2 bytes, so 3 in total; a
          // negative value takes 10, so 11.
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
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
      public void MergeFrom(stageUnlockFieldIncrement other) {
        if (other == null) {
          return;
        }
        // Copies the source's active case, replacing whatever case this record held; a source with
        // None leaves the case untouched.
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
              // Each tag read switches the oneof to that case, so the last case tag in the input
              // decides the final ValueCase.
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

#endregion Messages
}
