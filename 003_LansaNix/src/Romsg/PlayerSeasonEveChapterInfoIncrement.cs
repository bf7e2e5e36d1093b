/*
 * Defines a protobuf message with an optional boolean under field 10 and two maps, under fields 20
 * and 30, from int64 keys to small nested messages, along with those nested messages. Each nested
 * message is a oneof: at most one of its All, Inc or Del members is set at a time, tracked by a
 * case enum and stored boxed in one object slot. Bytes come in through
 * MergeFrom(CodedInputStream), which dispatches on wire tags, and go out through WriteTo, whose
 * length CalculateSize must match field by field. Clone, Equals and MergeFrom(message) all walk
 * the same three top-level fields plus the retained unknown fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class PlayerSeasonEveChapterInfoIncrement : pb::IMessage<PlayerSeasonEveChapterInfoIncrement>, pb::IBufferMessage {
  /// <summary>
  /// One shared parser builds empty instances through the parameterless constructor and fills them
  /// through InternalMergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<PlayerSeasonEveChapterInfoIncrement> _parser = new pb::MessageParser<PlayerSeasonEveChapterInfoIncrement>(() => new PlayerSeasonEveChapterInfoIncrement());
  /// <summary>
  /// Fields read with tags this type does not recognise are kept here so they are written back out
  /// unchanged; it stays null until the first such field arrives.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence bits for optional scalars; bit 1 marks IsFinish as explicitly set, even when it was
  /// set to false.
  /// </summary>
  private int _hasBits0;
  public static pb::MessageParser<PlayerSeasonEveChapterInfoIncrement> Parser => _parser;
  /// <summary>
  /// Index 31 must match this message's position among the message types of the reflection
  /// descriptor, or reflection-based tools see the wrong schema.
  /// </summary>
  public static pbr::MessageDescriptor Descriptor => global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[31];
  pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;
  public PlayerSeasonEveChapterInfoIncrement() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// Copies the presence bits along with the value so HasIsFinish carries over, and calls Clone on
  /// both maps and the unknown field set instead of sharing those instances with the source.
  /// </summary>
  public PlayerSeasonEveChapterInfoIncrement(PlayerSeasonEveChapterInfoIncrement other) : this() {
    _hasBits0 = other._hasBits0;
    isFinish_ = other.isFinish_;
    notes_ = other.notes_.Clone();
    clues_ = other.clues_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    OnConstruction();
  }

  public PlayerSeasonEveChapterInfoIncrement Clone() {
    return new PlayerSeasonEveChapterInfoIncrement(this);
  }
  public const int IsFinishFieldNumber = 10;
  private readonly static bool IsFinishDefaultValue = false;
  private bool isFinish_;

  public bool IsFinish {
    // Reading while bit 1 is clear yields false, the same as an explicit false; only HasIsFinish
    // tells the two apart.
    get { if ((_hasBits0 & 1) != 0) { return isFinish_; } else { return IsFinishDefaultValue; } }
    set {
      _hasBits0 |= 1;
      isFinish_ = value;
    }
  }
  public bool HasIsFinish {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>
  /// Clears only the presence bit; the old isFinish_ value stays in place but the getter hides it
  /// until the setter runs again.
  /// </summary>
  public void ClearIsFinish() {
    _hasBits0 &= ~1;
  }

  public const int NotesFieldNumber = 20;
  /// <summary>
  /// Each map entry is written as a nested record with the key under tag 8 (field 1, varint) and
  /// the value under tag 18 (field 2, length-delimited); 162 is field 20 with wire type 2.
  /// </summary>
  private static readonly pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement>.Codec _map_notes_codec
      = new pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement.Parser), 162);
  /// <summary>
  /// Readonly, so callers change the map in place through Notes and can never replace it.
  /// </summary>
  private readonly pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement> notes_ = new pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement>();
  public pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.notesFieldIncrement> Notes {
    get { return notes_; }
  }

  public const int CluesFieldNumber = 30;
  /// <summary>
  /// Same entry layout as the notes codec; 242 is field 30 with wire type 2.
  /// </summary>
  private static readonly pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement>.Codec _map_clues_codec
      = new pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement.Parser), 242);
  private readonly pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement> clues_ = new pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement>();
  public pbc::MapField<long, global::Romsg.PlayerSeasonEveChapterInfoIncrement.Types.cluesFieldIncrement> Clues {
    get { return clues_; }
  }

  public override bool Equals(object other) {
    return Equals(other as PlayerSeasonEveChapterInfoIncrement);
  }
  /// <summary>
  /// IsFinish is compared by value, so an unset flag equals one explicitly set to false; the maps
  /// are compared entry by entry, and the unknown fields must match too.
  /// </summary>
  public bool Equals(PlayerSeasonEveChapterInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (IsFinish != other.IsFinish) return false;
    if (!Notes.Equals(other.Notes)) return false;
    if (!Clues.Equals(other.Clues)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// XOR of the parts; IsFinish contributes only when present, and because false hashes to 0, an
  /// explicitly false flag leaves the hash the same as an unset one, in line with Equals.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (HasIsFinish) hash ^= IsFinish.GetHashCode();
    hash ^= Notes.GetHashCode();
    hash ^= Clues.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Writes fields in ascending number order: tag 80 (field 10 as a varint), then each map entry
  /// under its own tag, then unknown fields as they were read.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasIsFinish) {
      output.WriteRawTag(80);
      output.WriteBool(IsFinish);
    }
    notes_.WriteTo(ref output, _map_notes_codec);
    clues_.WriteTo(ref output, _map_clues_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must agree byte for byte with InternalWriteTo. A present IsFinish costs 2 bytes: one for tag
  /// 80, which fits in a single varint byte, and one for the bool.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (HasIsFinish) {
      size += 1 + 1;
    }
    size += notes_.CalculateSize(_map_notes_codec);
    size += clues_.CalculateSize(_map_clues_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// A set IsFinish in other overwrites this one, and an unset one leaves it alone; map entries
  /// from other replace entries with the same key and add the rest.
  /// </summary>
  public void MergeFrom(PlayerSeasonEveChapterInfoIncrement other) {
    if (other == null) {
      return;
    }
    if (other.HasIsFinish) {
      IsFinish = other.IsFinish;
    }
    notes_.MergeFrom(other.notes_);
    clues_.MergeFrom(other.clues_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  /// <summary>
  /// Reads tags until the input ends (ReadTag returns 0) or an end-group tag (wire type 4) closes
  /// an enclosing group. If tag 80 appears more than once, the last value wins because the setter
  /// overwrites.
  /// </summary>
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    if ((tag & 7) == 4) {
      return;
    }
    switch(tag) {
        default:
          // Anything unrecognised, including a known field number arriving with a different wire
          // type (field 10 as length-delimited would be tag 82), is stored here rather than
          // dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          IsFinish = input.ReadBool();
          break;
        }
        case 162: {
          // Each tag-162 record carries one key/value entry, so a map of n entries arrives as n
          // such records.
          notes_.AddEntriesFrom(ref input, _map_notes_codec);
          break;
        }
        case 242: {
          clues_.AddEntriesFrom(ref input, _map_clues_codec);
          break;
        }
      }
    }
  }
  #region Nested types
  /// <summary>Container for nested types declared in the PlayerSeasonEveChapterInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static partial class Types {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class notesFieldIncrement : pb::IMessage<notesFieldIncrement>, pb::IBufferMessage {
      private static readonly pb::MessageParser<notesFieldIncrement> _parser = new pb::MessageParser<notesFieldIncrement>(() => new notesFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      public static pb::MessageParser<notesFieldIncrement> Parser => _parser;
      /// <summary>
      /// Position 0 among the parent's nested types; cluesFieldIncrement is position 1.
      /// </summary>
      public static pbr::MessageDescriptor Descriptor => global::Romsg.PlayerSeasonEveChapterInfoIncrement.Descriptor.NestedTypes[0];
      pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;
      public notesFieldIncrement() {
        OnConstruction();
      }

      partial void OnConstruction();

      /// <summary>
      /// Copies only the active oneof member; when ValueCase is None nothing is set, and the copy
      /// also starts as None.
      /// </summary>
      public notesFieldIncrement(notesFieldIncrement other) : this() {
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
        OnConstruction();
      }

      public notesFieldIncrement Clone() {
        return new notesFieldIncrement(this);
      }
      public const int AllFieldNumber = 1;

      /// <summary>
      /// Setting All switches the oneof to it and discards whatever Inc or Del held. Example: Inc =
      /// 5 then All = 3 leaves ValueCase All, and Inc then reads 0.
      /// </summary>
      public long All {
        // The cast to long relies on HasAll, because value_ holds a boxed long whenever the case
        // is All.
        get { return HasAll ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }

      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      /// <summary>
      /// Clears the whole oneof, but only when All is the active member; calling it while Inc or
      /// Del is set does nothing.
      /// </summary>
      public void ClearAll() {
        if (HasAll) {
          ClearValue();
        }
      }
      public const int IncFieldNumber = 2;

      public long Inc {
        get { return HasInc ? (long) value_ : 0L; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }

      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }
      public const int DelFieldNumber = 3;

      public bool Del {
        // Del is the only bool member here; reading it while another case is active yields false.
        get { return HasDel ? (bool) value_ : false; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }

      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// One storage slot shared by all three members, holding a boxed value; valueCase_ records
      /// which member and type it holds.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      ///<summary>Gets which value has been set</summary>
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      /// <summary>
      /// Resets both the case and the slot, so every getter falls back to its default.
      /// </summary>
      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      public override bool Equals(object other) {
        return Equals(other as notesFieldIncrement);
      }
      /// <summary>
      /// Getters return defaults for inactive members, so the value checks alone cannot tell None
      /// from Inc = 0; the ValueCase comparison separates them.
      /// </summary>
      public bool Equals(notesFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      /// <summary>
      /// XORing in the case number separates None (hash 1) from Inc = 0 (1 ^ 0 ^ 2 = 3), even
      /// though both read Inc as 0.
      /// </summary>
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

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      /// <summary>
      /// At most one branch runs because at most one Has property is true; tags 8, 16 and 24 are
      /// fields 1, 2 and 3 as varints.
      /// </summary>
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

      /// <summary>
      /// Int64 varints take 1 to 10 bytes. Example: All = 300 costs 1 tag byte plus 2 value bytes,
      /// 3 in total; Inc = -1 costs 1 + 10 = 11, since negative values are sign-extended to 64
      /// bits.
      /// </summary>
      public int CalculateSize() {
        int size = 0;
        if (HasAll) {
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

      /// <summary>
      /// If other has no active member, this instance is unchanged; otherwise other's member
      /// replaces whichever one is active here.
      /// </summary>
      public void MergeFrom(notesFieldIncrement other) {
        if (other == null) {
          return;
        }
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

      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      /// <summary>
      /// When several oneof fields appear in one record, each setter overrides the previous one, so
      /// the last one read decides ValueCase. Example: tag 8 with 7, then tag 16 with 2, ends with
      /// Inc = 2 and All reading 0.
      /// </summary>
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
            default:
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
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class cluesFieldIncrement : pb::IMessage<cluesFieldIncrement>, pb::IBufferMessage {
      private static readonly pb::MessageParser<cluesFieldIncrement> _parser = new pb::MessageParser<cluesFieldIncrement>(() => new cluesFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      public static pb::MessageParser<cluesFieldIncrement> Parser => _parser;
      /// <summary>
      /// Position 1 among the parent's nested types.
      /// </summary>
      public static pbr::MessageDescriptor Descriptor => global::Romsg.PlayerSeasonEveChapterInfoIncrement.Descriptor.NestedTypes[1];
      pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;
      public cluesFieldIncrement() {
        OnConstruction();
      }

      partial void OnConstruction();

      /// <summary>
      /// Same oneof copy as in notesFieldIncrement, except that all three members here are bools.
      /// </summary>
      public cluesFieldIncrement(cluesFieldIncrement other) : this() {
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
        OnConstruction();
      }

      public cluesFieldIncrement Clone() {
        return new cluesFieldIncrement(this);
      }
      public const int AllFieldNumber = 1;

      /// <summary>
      /// Unlike in notesFieldIncrement, All and Inc here are bools, so an active member set to
      /// false still differs from None only through ValueCase.
      /// </summary>
      public bool All {
        get { return HasAll ? (bool) value_ : false; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.All;
        }
      }

      public bool HasAll {
        get { return valueCase_ == ValueOneofCase.All; }
      }
      public void ClearAll() {
        if (HasAll) {
          ClearValue();
        }
      }
      public const int IncFieldNumber = 2;

      public bool Inc {
        get { return HasInc ? (bool) value_ : false; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Inc;
        }
      }

      public bool HasInc {
        get { return valueCase_ == ValueOneofCase.Inc; }
      }
      public void ClearInc() {
        if (HasInc) {
          ClearValue();
        }
      }
      public const int DelFieldNumber = 3;

      public bool Del {
        get { return HasDel ? (bool) value_ : false; }
        set {
          value_ = value;
          valueCase_ = ValueOneofCase.Del;
        }
      }

      public bool HasDel {
        get { return valueCase_ == ValueOneofCase.Del; }
      }
      public void ClearDel() {
        if (HasDel) {
          ClearValue();
        }
      }

      /// <summary>
      /// Holds a boxed bool for whichever member is active, or null when ValueCase is None.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
        Del = 3,
      }
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      ///<summary>Gets which value has been set</summary>
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      public override bool Equals(object other) {
        return Equals(other as cluesFieldIncrement);
      }
      /// <summary>
      /// Each getter returns false both for an inactive member and for an active false one, so the
      /// ValueCase comparison is what separates, for example, Inc = false from None.
      /// </summary>
      public bool Equals(cluesFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (All != other.All) return false;
        if (Inc != other.Inc) return false;
        if (Del != other.Del) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      /// <summary>
      /// An active false member adds 0 from its bool hash, so only the XOR with the case number
      /// tells it apart: None hashes to 1, and Inc = false to 1 ^ 2 = 3.
      /// </summary>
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

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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

      /// <summary>
      /// Each active member costs exactly 2 bytes, a one-byte tag and a one-byte bool, and at most
      /// one is active, so the body is 0 or 2 bytes before any unknown fields.
      /// </summary>
      public int CalculateSize() {
        int size = 0;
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

      /// <summary>
      /// Other's active member, if any, replaces this one's; an other whose case is None leaves
      /// this instance unchanged.
      /// </summary>
      public void MergeFrom(cluesFieldIncrement other) {
        if (other == null) {
          return;
        }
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

      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      /// <summary>
      /// Same tag layout as notesFieldIncrement, but every member is read as a bool; the last oneof
      /// tag in the record decides the active member.
      /// </summary>
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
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
  }
  #endregion
}
}
#endregion Designer generated code
