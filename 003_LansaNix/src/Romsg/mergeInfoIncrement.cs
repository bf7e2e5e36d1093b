/*
 * Defines a protocol-buffer message holding a 64-bit guildId, a 64-bit recvTime, an announce
 * string and an optional member-id update, plus three nested messages that describe that update.
 * The update is a oneof that holds either a full id list (All, memberidsRepeatedOrigin) or an
 * increment list (Inc, memberidsRepeatedIncrement), and each is a repeated int64 field. Bytes are
 * read through Parser or MergeFrom(CodedInputStream), which reach InternalMergeFrom and its switch
 * on wire tags. WriteTo reaches InternalWriteTo, and CalculateSize must predict exactly the bytes
 * that InternalWriteTo emits. Presence is tracked by bits in _hasBits0 for the two longs and by
 * null for the string and the nested message.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg;

#region Messages
/// <summary>
/// Implements IBufferMessage as well as IMessage, so the Google.Protobuf runtime reads and writes
/// through the ref ParseContext and WriteContext methods below. The debugger display shows the JSON
/// from ToString.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class mergeInfoIncrement : pb::IMessage<mergeInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// The parser builds each result by running this lambda to get an empty instance and then merging
  /// the input into it, so a parsed message starts with every field unset.
  /// </summary>
  private static readonly pb::MessageParser<mergeInfoIncrement> _parser = new pb::MessageParser<mergeInfoIncrement>(() => new mergeInfoIncrement());
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Bit 1 marks guildId as set and bit 2 marks recvTime. The announce and memberids fields record
  /// presence by being non-null and use no bit.
  /// </summary>
  private int _hasBits0;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public static pb::MessageParser<global::Romsg.mergeInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public static pbr::MessageDescriptor Descriptor {
    // Picks the message at position 3 of MGGuildIncrementReflection's file descriptor. The index
    // must follow the order of messages in that descriptor, or reflection and JSON formatting
    // would describe the wrong type.
    get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public mergeInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public mergeInfoIncrement(global::Romsg.mergeInfoIncrement other) : this() {
    // Copies the presence bits together with the values, so the Has properties of the copy answer
    // as they do on the source. Memberids is cloned deeply, so editing the copy's id lists leaves
    // the source untouched. The announce string can be shared because strings are immutable.
    _hasBits0 = other._hasBits0;
    guildId_ = other.guildId_;
    recvTime_ = other.recvTime_;
    announce_ = other.announce_;
    memberids_ = other.memberids_ != null ? other.memberids_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public mergeInfoIncrement Clone() {
    // Returns a deep copy made by the copy constructor above.
    return new mergeInfoIncrement(this);
  }

  /// <summary>Field number for the "guildId" field.</summary>
  public const int GuildIdFieldNumber = 10;
  private readonly static long GuildIdDefaultValue = 0L;

  private long guildId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public long GuildId {
    // Returns the stored number only while bit 1 is set. After ClearGuildId, guildId_ still holds
    // the old number, but the getter hides it and returns 0.
    get { if ((_hasBits0 & 1) != 0) { return guildId_; } else { return GuildIdDefaultValue; } }
    set {
      // Setting any value, 0 included, marks the field present, so it is serialized as tag 80
      // followed by the value instead of being skipped.
      _hasBits0 |= 1;
      guildId_ = value;
    }
  }
  /// <summary>Gets whether the "guildId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasGuildId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "guildId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearGuildId() {
    // Drops only the presence bit. The stale number stays in guildId_ and is ignored by the
    // getter, by serialization and by size calculation.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "recvTime" field.</summary>
  public const int RecvTimeFieldNumber = 20;
  private readonly static long RecvTimeDefaultValue = 0L;

  private long recvTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public long RecvTime {
    // Same scheme as GuildId, using bit 2.
    get { if ((_hasBits0 & 2) != 0) { return recvTime_; } else { return RecvTimeDefaultValue; } }
    set {
      _hasBits0 |= 2;
      recvTime_ = value;
    }
  }
  /// <summary>Gets whether the "recvTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasRecvTime {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "recvTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearRecvTime() {
    // Drops bit 2 only, leaving recvTime_ unread until it is set again.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "announce" field.</summary>
  public const int AnnounceFieldNumber = 30;
  private readonly static string AnnounceDefaultValue = "";

  private string announce_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string Announce {
    // Never returns null. When nothing is stored it returns AnnounceDefaultValue, so use
    // HasAnnounce to tell an unset field from one set to that same value.
    get { return announce_ ?? AnnounceDefaultValue; }
    set {
      // Null is rejected by CheckNotNull, which throws ArgumentNullException. The only way to
      // unset the field is ClearAnnounce.
      announce_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "announce" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasAnnounce {
    get { return announce_ != null; }
  }
  /// <summary>Clears the value of the "announce" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearAnnounce() {
    announce_ = null;
  }

  /// <summary>Field number for the "memberids" field.</summary>
  public const int MemberidsFieldNumber = 40;
  /// <summary>
  /// Has no Has or Clear members. Presence means a non-null reference, and assigning null removes
  /// the field.
  /// </summary>
  private global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement memberids_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement Memberids {
    get { return memberids_; }
    set {
      // Stores the given reference without copying, so the caller and this message share one
      // nested object from then on.
      memberids_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override bool Equals(object other) {
    return Equals(other as mergeInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool Equals(mergeInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares through the getters, so an unset field equals one explicitly set to its default. An
    // unset GuildId and GuildId = 0, for example, compare equal.
    if (GuildId != other.GuildId) return false;
    if (RecvTime != other.RecvTime) return false;
    if (Announce != other.Announce) return false;
    // object.Equals handles null on either side and otherwise calls
    // memberidsFieldIncrement.Equals, which compares the nested id lists recursively.
    if (!object.Equals(Memberids, other.Memberids)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field and of any unknown fields.
    int hash = 1;
    if (HasGuildId) hash ^= GuildId.GetHashCode();
    if (HasRecvTime) hash ^= RecvTime.GetHashCode();
    if (HasAnnounce) hash ^= Announce.GetHashCode();
    if (memberids_ != null) hash ^= Memberids.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override string ToString() {
    // Renders the message as diagnostic JSON, which is also what the debugger display shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage calls InternalWriteTo below with a WriteContext over this stream.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field number, and each is written only when present. Tag 80
    // is field 10 shifted left three bits with wire type 0 (varint), and it fits in one byte.
    if (HasGuildId) {
      output.WriteRawTag(80);
      output.WriteInt64(GuildId);
    }
    if (HasRecvTime) {
      // Tag 160 is field 20 with wire type 0. Because 160 exceeds 127, its varint form takes the
      // two bytes 160 and 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(RecvTime);
    }
    if (HasAnnounce) {
      // Tag 242 is field 30 with wire type 2 (length-delimited), encoded as the varint bytes 242
      // and 1. WriteString writes a length prefix and then the UTF-8 bytes.
      output.WriteRawTag(242, 1);
      output.WriteString(Announce);
    }
    if (memberids_ != null) {
      // Tag 322 is field 40 with wire type 2, encoded as 194 and 2. WriteMessage writes the nested
      // message's size and then its bytes.
      output.WriteRawTag(194, 2);
      output.WriteMessage(Memberids);
    }
    // Unknown fields captured during parsing are written after the known ones, so bytes this type
    // does not recognize survive a parse and write round trip.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte. The added 1 or 2 is the tag width used there. For
    // example, GuildId = 5 adds 1 + 1 = 2, RecvTime = 300 adds 2 + 2 = 4 because 300 needs two
    // varint bytes, and any negative long costs ten value bytes.
    int size = 0;
    if (HasGuildId) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
    }
    if (HasRecvTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(RecvTime);
    }
    if (HasAnnounce) {
      // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so "abc" gives 1 + 3, and
      // with the tag the total is 6.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(Announce);
    }
    if (memberids_ != null) {
      // ComputeMessageSize counts the nested message's length prefix plus its own CalculateSize.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(Memberids);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void MergeFrom(mergeInfoIncrement other) {
    // Merging from null leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only fields present on other overwrite this message. If this has GuildId 7 and other has no
    // guildId, the result keeps 7.
    if (other.HasGuildId) {
      GuildId = other.GuildId;
    }
    if (other.HasRecvTime) {
      RecvTime = other.RecvTime;
    }
    if (other.HasAnnounce) {
      Announce = other.Announce;
    }
    // Memberids is merged recursively instead of replaced. An empty instance is created first when
    // this side has none. See memberidsFieldIncrement.MergeFrom for how the All and Inc branches
    // combine.
    if (other.memberids_ != null) {
      if (memberids_ == null) {
        Memberids = new global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement();
      }
      Memberids.MergeFrom(other.Memberids);
    }
    // Unknown fields of both messages are combined, not replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void MergeFrom(pb::CodedInputStream input) {
    // Merges into the current state without clearing it first, so fields already set and absent
    // from the input keep their values.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of this message's length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 ends a group. Returning here stops this message at that tag.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Tags not listed below are stored in _unknownFields instead of being discarded, so
          // InternalWriteTo can emit them again.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // When a field appears more than once in the input, the setter overwrites it each time, so
        // the last occurrence wins.
        case 80: {
          GuildId = input.ReadInt64();
          break;
        }
        // The switch compares the decoded tag value 160, while InternalWriteTo emits the same tag
        // as the two raw varint bytes 160 and 1.
        case 160: {
          RecvTime = input.ReadInt64();
          break;
        }
        case 242: {
          Announce = input.ReadString();
          break;
        }
        // If memberids already exists, from earlier in the stream or from prior state, ReadMessage
        // merges into it, so repeated occurrences accumulate instead of replacing one another.
        case 322: {
          if (memberids_ == null) {
            Memberids = new global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement();
          }
          input.ReadMessage(Memberids);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the mergeInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public static class Types {
    /// <summary>
    /// Carries the full member-id list used as the All branch of memberidsFieldIncrement. Its
    /// single field 1 is a repeated int64.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class memberidsRepeatedOrigin : pb::IMessage<memberidsRepeatedOrigin>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<memberidsRepeatedOrigin> _parser = new pb::MessageParser<memberidsRepeatedOrigin>(() => new memberidsRepeatedOrigin());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.mergeInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedOrigin() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedOrigin(global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin other) : this() {
        // value_ is readonly but can still be assigned in a constructor. Cloning the list keeps
        // the copy's ids independent of the source.
        value_ = other.value_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedOrigin Clone() {
        return new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin(this);
      }

      /// <summary>Field number for the "value" field.</summary>
      public const int ValueFieldNumber = 1;
      /// <summary>
      /// Tag 10 is field 1 with wire type 2, so this codec writes all ids packed into one
      /// length-delimited block. For example, [1, 2, 300] becomes tag 10, length 4, then the bytes
      /// 1, 2, 0xAC, 0x02, and CalculateSize returns 6.
      /// </summary>
      private static readonly pb::FieldCodec<long> _repeated_value_codec
          = pb::FieldCodec.ForInt64(10);
      /// <summary>
      /// The list is never null, so callers can add to Value directly, and an empty list writes
      /// nothing.
      /// </summary>
      private readonly pbc::RepeatedField<long> value_ = new pbc::RepeatedField<long>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public pbc::RepeatedField<long> Value {
        get { return value_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as memberidsRepeatedOrigin);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(memberidsRepeatedOrigin other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // RepeatedField equality compares the count and then each element in order, so the same
        // ids in a different order are unequal.
        if(!value_.Equals(other.value_)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        hash ^= value_.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // An empty list writes no bytes at all, not even a tag.
        value_.WriteTo(ref output, _repeated_value_codec);
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        size += value_.CalculateSize(_repeated_value_codec);
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(memberidsRepeatedOrigin other) {
        if (other == null) {
          return;
        }
        // Appends other's ids after this message's own. Duplicates are kept, so merging [2, 3]
        // into [1, 2] gives [1, 2, 2, 3].
        value_.Add(other.value_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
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
            // Tag 8 is a single unpacked varint and tag 10 is a packed block. Accepting both means
            // either encoding of field 1 is read, and AddEntriesFrom appends in both cases.
            case 8:
            case 10: {
              value_.AddEntriesFrom(ref input, _repeated_value_codec);
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Carries the increment id list used as the Inc branch of memberidsFieldIncrement. It has the
    /// same layout as memberidsRepeatedOrigin and is a separate type, so the two branches can be
    /// told apart.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class memberidsRepeatedIncrement : pb::IMessage<memberidsRepeatedIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<memberidsRepeatedIncrement> _parser = new pb::MessageParser<memberidsRepeatedIncrement>(() => new memberidsRepeatedIncrement());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.mergeInfoIncrement.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedIncrement(global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement other) : this() {
        // Clones the list so the copy's ids can change without affecting the source.
        value_ = other.value_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsRepeatedIncrement Clone() {
        return new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement(this);
      }

      /// <summary>Field number for the "value" field.</summary>
      public const int ValueFieldNumber = 1;
      /// <summary>
      /// Same packed encoding as memberidsRepeatedOrigin: tag 10 followed by one length-prefixed
      /// block of varints.
      /// </summary>
      private static readonly pb::FieldCodec<long> _repeated_value_codec
          = pb::FieldCodec.ForInt64(10);
      private readonly pbc::RepeatedField<long> value_ = new pbc::RepeatedField<long>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public pbc::RepeatedField<long> Value {
        get { return value_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as memberidsRepeatedIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(memberidsRepeatedIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if(!value_.Equals(other.value_)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        hash ^= value_.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        value_.WriteTo(ref output, _repeated_value_codec);
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        size += value_.CalculateSize(_repeated_value_codec);
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(memberidsRepeatedIncrement other) {
        if (other == null) {
          return;
        }
        // Appends other's ids to this list and keeps duplicates.
        value_.Add(other.value_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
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
            // Reads both the unpacked form (tag 8) and the packed form (tag 10) of field 1,
            // appending in both cases.
            case 8:
            case 10: {
              value_.AddEntriesFrom(ref input, _repeated_value_codec);
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Holds at most one of All or Inc in the single slot value_, while valueCase_ records which
    /// one is active. Assigning either branch replaces the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class memberidsFieldIncrement : pb::IMessage<memberidsFieldIncrement>
        , pb::IBufferMessage
    {
      private static readonly pb::MessageParser<memberidsFieldIncrement> _parser = new pb::MessageParser<memberidsFieldIncrement>(() => new memberidsFieldIncrement());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.mergeInfoIncrement.Descriptor.NestedTypes[2]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsFieldIncrement(global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement other) : this() {
        // Clones only the active branch. When the source case is None, the copy also stays None.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public memberidsFieldIncrement Clone() {
        return new global::Romsg.mergeInfoIncrement.Types.memberidsFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin All {
        // Casts value_ only when the case matches and otherwise returns null, so reading the
        // inactive branch never throws.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin) value_ : null; }
        set {
          // Assigning All discards any Inc stored in the shared slot. Assigning null resets the
          // case to None, which clears the whole oneof even if Inc was active.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement Inc {
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement) value_ : null; }
        set {
          // Mirrors the All setter: setting Inc drops All, and setting null clears the oneof.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// Single storage slot shared by both branches, read back through the All and Inc getters
      /// according to valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void ClearValue() {
        // Resets the case and releases the stored branch together, so the getters of both branches
        // return null.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as memberidsFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(memberidsFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The inactive branch getter returns null on both sides, so in practice only the active
        // branches and then the cases are compared.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        // Hashes only the active branch. XORing in the case number separates the All, Inc and None
        // cases.
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Tags 10 and 18 are fields 1 and 2 with wire type 2. At most one branch is written,
        // because valueCase_ holds a single case.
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        // Each branch tag fits in one byte, hence the 1 added to the nested message size.
        if (valueCase_ == ValueOneofCase.All) {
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

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(memberidsFieldIncrement other) {
        if (other == null) {
          return;
        }
        // If other's active branch differs from this one, the matching getter here returns null,
        // so a new empty branch replaces the current one. Example: this holds Inc [4] and other
        // holds All [1, 2], giving All [1, 2] with Inc dropped. When both hold the same branch,
        // the id lists are concatenated.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            if (All == null) {
              All = new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            if (Inc == null) {
              Inc = new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        // Unknown fields are combined whatever branch was chosen.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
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
            // Starts a fresh All, seeds it with the current All only when All is already active,
            // reads into it and then assigns it. Consecutive All fields on the wire therefore
            // accumulate ids, while an All after an Inc discards the Inc.
            case 10: {
              global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin subBuilder = new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedOrigin();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              All = subBuilder;
              break;
            }
            // Same as the All case for Inc: repeated Inc fields accumulate, and an Inc read after
            // an All replaces the All.
            case 18: {
              global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement subBuilder = new global::Romsg.mergeInfoIncrement.Types.memberidsRepeatedIncrement();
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

  }
  #endregion

}
#endregion Messages

#endregion Designer generated code
