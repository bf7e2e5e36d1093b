/*
 * Defines a protocol buffer message made of two optional 32-bit counters that track whether they
 * are set, plus a map from int keys to a small nested message. That nested message holds one value
 * chosen from an int64 "all", an int64 "inc" or a bool "del". Setting a property marks it present,
 * through a bit in _hasBits0 or the nested oneof case. CalculateSize and InternalWriteTo emit only
 * present fields, then the map entries, then any unknown fields kept from parsing.
 * InternalMergeFrom reads tags and sends each to its property or to the map, and MergeFrom(other)
 * copies only what the other instance has set.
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
public sealed class DBChickenCareerRecordIncrement : pb::IMessage<DBChickenCareerRecordIncrement>, pb::IBufferMessage {
  /// <summary>
  /// One shared parser for the type; its factory makes a fresh empty instance for each parse, and
  /// the Parser property exposes it.
  /// </summary>
  private static readonly pb::MessageParser<DBChickenCareerRecordIncrement> _parser = new pb::MessageParser<DBChickenCareerRecordIncrement>(() => new DBChickenCareerRecordIncrement());
  /// <summary>
  /// Keeps fields whose tags this message does not handle, so they survive a parse and write round
  /// trip. It stays null until the first such field arrives.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits: 1 is UseTimes and 2 is FirstPlaceCount. A set bit makes Has* report true and
  /// makes the field get written.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBChickenCareerRecordIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the descriptor up by position in the reflection list of message types, so that
    // position has to match the order of messages there.
    get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[36]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  #region Types
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class maxRecordValuesFieldIncrement : pb::IMessage<maxRecordValuesFieldIncrement>
        , pb::IBufferMessage {
      /// <summary>
      /// Parser for the nested entry type, also used by the map codec to read each entry's value.
      /// </summary>
      private static readonly pb::MessageParser<maxRecordValuesFieldIncrement> _parser = new pb::MessageParser<maxRecordValuesFieldIncrement>(() => new maxRecordValuesFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      /// <summary>
      /// One boxed slot shared by the three oneof members. valueCase_ says what it holds: a long
      /// for All and Inc, a bool for Del, or null when the case is None.
      /// </summary>
      private object value_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<maxRecordValuesFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // The nested type's descriptor is the first nested type of the outer message's descriptor.
        get { return global::Romsg.DBChickenCareerRecordIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public maxRecordValuesFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public maxRecordValuesFieldIncrement(maxRecordValuesFieldIncrement other) : this() {
        // Copies through the setters, so valueCase_ is set along with the value. When other is
        // None, nothing is set and the copy stays empty.
        switch (other.ValueCase) {
          case maxRecordValuesFieldIncrement.ValueOneofCase.All:
            All = other.All;
            break;
          case maxRecordValuesFieldIncrement.ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case maxRecordValuesFieldIncrement.ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        // Clones the unknown fields so the copy and the source don't share one set.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public maxRecordValuesFieldIncrement Clone() {
        return new maxRecordValuesFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      /// <summary>Field number for the "del" field.</summary>
      public const int DelFieldNumber = 3;
      /// <summary>
      /// Starts as None, so a new instance has no value and writes no oneof field.
      /// </summary>
      private maxRecordValuesFieldIncrement.ValueOneofCase valueCase_ = maxRecordValuesFieldIncrement.ValueOneofCase.None;
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long All {
        // Checks the case before unboxing. The getter returns 0 unless All is the active member,
        // so it never casts a value stored by Inc or Del.
        get { return HasAll ? (long) value_ : 0L; }
        set {
          // Setting All replaces whatever member was active. After Inc = 5 then All = 7, Inc reads
          // 0 and HasInc is false.
          value_ = value;
          valueCase_ = maxRecordValuesFieldIncrement.ValueOneofCase.All;
        }
      }
      /// <summary>Gets whether the value of the field is set, for fields that are part of a
      /// oneof. It is only valid for fields that are part of a oneof, which have a
      /// field presence.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasAll {
        get { return valueCase_ == maxRecordValuesFieldIncrement.ValueOneofCase.All; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "all"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearAll() {
        // Clears only when All is the active member. Calling ClearAll while Inc holds a value
        // leaves Inc untouched.
        if (HasAll) {
          ClearValue();
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Inc {
        get { return HasInc ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = maxRecordValuesFieldIncrement.ValueOneofCase.Inc;
        }
      }
      /// <summary>Gets whether the value of the field is set, for fields that are part of a
      /// oneof. It is only valid for fields that are part of a oneof, which have a
      /// field presence.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasInc {
        get { return valueCase_ == maxRecordValuesFieldIncrement.ValueOneofCase.Inc; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "inc"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Del {
        // Returns false both when Del is unset and when it was set to false, so only HasDel tells
        // those two apart.
        get { return HasDel ? (bool) value_ : false; }
        set {
          // Even Del = false makes Del the active member, so it is still written as tag 24 with
          // value 0.
          value_ = value;
          valueCase_ = maxRecordValuesFieldIncrement.ValueOneofCase.Del;
        }
      }
      /// <summary>Gets whether the value of the field is set, for fields that are part of a
      /// oneof. It is only valid for fields that are part of a oneof, which have a
      /// field presence.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasDel {
        get { return valueCase_ == maxRecordValuesFieldIncrement.ValueOneofCase.Del; }
      }
      /// <summary>Clears the value of the oneof if it's currently set to "del"</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public maxRecordValuesFieldIncrement.ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets both the case and the slot, dropping the boxed value.
        valueCase_ = maxRecordValuesFieldIncrement.ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as maxRecordValuesFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(maxRecordValuesFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The getters give defaults for inactive members, so the ValueCase check below is needed.
        // An instance with Inc = 0 and an empty one agree on all three getters (0, 0, false) and
        // differ only in ValueCase.
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        // Mixes in only the active member's value, then the case number. So Inc = 0 and an empty
        // instance still hash differently: 1 ^ 0 ^ 2 versus 1 ^ 0.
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
        // Renders the message as diagnostic JSON for debugging and the debugger display.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // WriteRawMessage sends the writing back into InternalWriteTo below.
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (HasAll) {
          // Tag 8 is field 1 shifted left 3 with wire type 0 (varint); 16 and 24 follow the same
          // rule for fields 2 and 3. At most one of the three blocks runs, because only one case
          // can be active.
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
          // Unknown fields go after the known ones, so they are kept, but not in their original
          // position among the known fields.
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
          // One tag byte plus the varint length of the value. A negative int64 takes ten bytes, so
          // All = -1 gives 11.
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(All);
        }
        if (HasInc) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(Inc);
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
      public void MergeFrom(maxRecordValuesFieldIncrement other) {
        // A null source is ignored and nothing changes.
        if (other == null) {
          return;
        }
        // If other has an active member, it replaces ours whatever case we held. If other is None,
        // our value stays as it is.
        switch (other.ValueCase) {
          case maxRecordValuesFieldIncrement.ValueOneofCase.All:
            All = other.All;
            break;
          case maxRecordValuesFieldIncrement.ValueOneofCase.Inc:
            Inc = other.Inc;
            break;
          case maxRecordValuesFieldIncrement.ValueOneofCase.Del:
            Del = other.Del;
            break;
        }

        // Combines the two unknown-field sets instead of replacing ours.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // ReadRawMessage drives the parsing through InternalMergeFrom below.
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag gives 0 at the end of the input or the current length limit, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so reading stops here and control returns to the
        // caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any other tag is stored as unknown rather than failing. That includes fields 1 to 3
            // sent with an unexpected wire type, such as tag 9.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Each read goes through a setter, so if the stream carries several oneof fields, the
            // last one wins. Inc followed by Del leaves Del active.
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

  /// <summary>
  /// Created once and never replaced. MaxRecordValues returns this same instance, so callers add,
  /// change and remove entries in place.
  /// </summary>
  private readonly pbc::MapField<int, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement> maxRecordValues_ = new pbc::MapField<int, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBChickenCareerRecordIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBChickenCareerRecordIncrement(DBChickenCareerRecordIncrement other) : this() {
    // Copies the presence bits too, so Has* answers on the clone match the source.
    _hasBits0 = other._hasBits0;
    useTimes_ = other.useTimes_;
    firstPlaceCount_ = other.firstPlaceCount_;
    // Clones the map, so the copy's entries don't share message instances with the source.
    maxRecordValues_ = other.maxRecordValues_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBChickenCareerRecordIncrement Clone() {
    return new DBChickenCareerRecordIncrement(this);
  }

  /// <summary>Field number for the "useTimes" field.</summary>
  public const int UseTimesFieldNumber = 10;
  /// <summary>
  /// The value UseTimes reports while bit 1 is clear.
  /// </summary>
  private readonly static int UseTimesDefaultValue = 0;

  private int useTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int UseTimes {
    // Returns 0 while bit 1 is clear, even if useTimes_ still holds an older value left by
    // ClearUseTimes.
    get { if ((_hasBits0 & 1) != 0) { return useTimes_; } else { return UseTimesDefaultValue; } }
    set {
      // Setting any value, 0 included, sets the bit, so the field is then written out.
      _hasBits0 |= 1;
      useTimes_ = value;
    }
  }
  /// <summary>Gets whether the "useTimes" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasUseTimes {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "useTimes" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearUseTimes() {
    // Clears only the presence bit; the backing field keeps its last value, but the getter hides
    // it.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "firstPlaceCount" field.</summary>
  public const int FirstPlaceCountFieldNumber = 20;
  private readonly static int FirstPlaceCountDefaultValue = 0;

  private int firstPlaceCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int FirstPlaceCount {
    // Same pattern as UseTimes, using bit 2 for presence.
    get { if ((_hasBits0 & 2) != 0) { return firstPlaceCount_; } else { return FirstPlaceCountDefaultValue; } }
    set {
      _hasBits0 |= 2;
      firstPlaceCount_ = value;
    }
  }
  /// <summary>Gets whether the "firstPlaceCount" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasFirstPlaceCount {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "firstPlaceCount" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearFirstPlaceCount() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "maxRecordValues" field.</summary>
  public const int MaxRecordValuesFieldNumber = 30;
  /// <summary>
  /// Each map entry goes out as a small message: the key as field 1 varint (tag 8), the value as
  /// field 2 length-delimited (tag 18), and the whole entry under tag 242, which is 30 shifted left
  /// 3 with wire type 2.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement>.Codec _map_maxRecordValues_codec
      = new pbc::MapField<int, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement.Parser), 242);
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<int, global::Romsg.DBChickenCareerRecordIncrement.Types.maxRecordValuesFieldIncrement> MaxRecordValues {
    get { return maxRecordValues_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as DBChickenCareerRecordIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBChickenCareerRecordIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares through the getters, so an unset UseTimes equals one set to 0, even though only the
    // set one is written.
    if (UseTimes != other.UseTimes) return false;
    if (FirstPlaceCount != other.FirstPlaceCount) return false;
    // The map comparison checks the entry count and each key's value, whatever order the entries
    // were added in.
    if (!MaxRecordValues.Equals(other.MaxRecordValues)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only present counters affect the hash. A counter set to 0 adds 0.GetHashCode(), which is 0,
    // so this stays consistent with Equals.
    if (HasUseTimes) hash ^= UseTimes.GetHashCode();
    if (HasFirstPlaceCount) hash ^= FirstPlaceCount.GetHashCode();
    hash ^= MaxRecordValues.GetHashCode();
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
    if (HasUseTimes) {
      // Tag 80 is 10 shifted left 3 with wire type 0, and it fits in one byte.
      output.WriteRawTag(80);
      output.WriteInt32(UseTimes);
    }
    if (HasFirstPlaceCount) {
      // Tag 160 (20 shifted left 3) is at least 128, so its varint takes two bytes: 160 with the
      // high bit marking more to come, then 1.
      output.WriteRawTag(160, 1);
      output.WriteInt32(FirstPlaceCount);
    }
    // Writes every map entry with the codec; an empty map writes nothing.
    maxRecordValues_.WriteTo(ref output, _map_maxRecordValues_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasUseTimes) {
      // One tag byte for field 10, matching the write at 429.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(UseTimes);
    }
    if (HasFirstPlaceCount) {
      // Two tag bytes for field 20, matching the write at 433.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(FirstPlaceCount);
    }
    // The map's size counts each entry's tag, length prefix, key and value.
    size += maxRecordValues_.CalculateSize(_map_maxRecordValues_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBChickenCareerRecordIncrement other) {
    if (other == null) {
      return;
    }
    // Copies only the counters that other has set. Absent ones leave ours as they are.
    if (other.HasUseTimes) {
      UseTimes = other.UseTimes;
    }
    if (other.HasFirstPlaceCount) {
      FirstPlaceCount = other.FirstPlaceCount;
    }
    // An entry from other replaces ours with the same key as a whole, rather than merging the two.
    // If our key 3 holds Inc = 5 and other's key 3 holds All = 9, we end up with All = 9.
    maxRecordValues_.MergeFrom(other.maxRecordValues_);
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
      case 80: {
        // Goes through the setter, so a parsed value is marked present even when it is 0.
        UseTimes = input.ReadInt32();
        break;
      }
      case 160: {
        // ReadTag hands back the decoded tag 160, not the two raw bytes written at 433.
        FirstPlaceCount = input.ReadInt32();
        break;
      }
      case 242: {
        // Each tag 242 carries one entry, which is read with the codec and added. A later entry
        // with the same key replaces the earlier one.
        maxRecordValues_.AddEntriesFrom(ref input, _map_maxRecordValues_codec);
        break;
      }
    }
    }
  }

}
#endregion

}

#endregion Designer generated code
