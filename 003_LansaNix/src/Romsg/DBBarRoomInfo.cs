/*
 * Holds a protobuf message with eight scalar fields, seven numbered 1 to 7 plus one numbered 9998,
 * and converts it to and from the protobuf wire format. Reading goes through
 * MergeFrom(CodedInputStream), which hands off to InternalMergeFrom to dispatch on each tag.
 * Writing goes through WriteTo into InternalWriteTo, and CalculateSize must predict exactly the
 * bytes that InternalWriteTo emits. Fields at zero or false are neither written nor merged from
 * another message. Tags the switch does not recognise are kept in _unknownFields, so they survive
 * a read-then-write round trip and also count in equality and hashing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DBBarRoomInfo : pb::IMessage<DBBarRoomInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// One static parser for this type; its factory lambda creates the empty instance that each parse
  /// fills.
  /// </summary>
  private static readonly pb::MessageParser<DBBarRoomInfo> _parser = new pb::MessageParser<DBBarRoomInfo>(() => new DBBarRoomInfo());
  /// <summary>
  /// Stays null until a field with an unrecognised tag is read or merged in; the methods below
  /// either test it for null or pass it to UnknownFieldSet helpers.
  /// </summary>
  pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBBarRoomInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Fixed zero-based index into the message list of MGDBReflection's descriptor, so it must keep
    // pointing at this message's entry.
    get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBBarRoomInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBBarRoomInfo(DBBarRoomInfo other) : this() {
    // Every field is a value type, so plain assignment gives an independent copy; only the
    // unknown-field set needs a real clone, otherwise both messages would share and mutate one
    // set.
    ro3DefineSyncVersion_ = other.ro3DefineSyncVersion_;
    popularity_ = other.popularity_;
    actDays_ = other.actDays_;
    beginBarRoomTime_ = other.beginBarRoomTime_;
    inBarRoomTime_ = other.inBarRoomTime_;
    isToDayActComplete_ = other.isToDayActComplete_;
    weekPopularity_ = other.weekPopularity_;
    barRoomId_ = other.barRoomId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBBarRoomInfo Clone() {
    return new DBBarRoomInfo(this);
  }

  /// <summary>Field number for the "RO3_DEFINE_SYNC_VERSION" field.</summary>
  public const int Ro3DefineSyncVersionFieldNumber = 9998;
  /// <summary>
  /// Field 9998 needs a three-byte tag on the wire, unlike the one-byte tags of fields 1 to 7; see
  /// InternalWriteTo and CalculateSize.
  /// </summary>
  private long ro3DefineSyncVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Ro3DefineSyncVersion {
    get { return ro3DefineSyncVersion_; }
    set {
      ro3DefineSyncVersion_ = value;
    }
  }

  /// <summary>Field number for the "popularity" field.</summary>
  public const int PopularityFieldNumber = 1;
  private int popularity_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Popularity {
    get { return popularity_; }
    set {
      popularity_ = value;
    }
  }

  /// <summary>Field number for the "actDays" field.</summary>
  public const int ActDaysFieldNumber = 2;
  private int actDays_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int ActDays {
    get { return actDays_; }
    set {
      actDays_ = value;
    }
  }

  /// <summary>Field number for the "beginBarRoomTime" field.</summary>
  public const int BeginBarRoomTimeFieldNumber = 3;
  private long beginBarRoomTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BeginBarRoomTime {
    get { return beginBarRoomTime_; }
    set {
      beginBarRoomTime_ = value;
    }
  }

  /// <summary>Field number for the "inBarRoomTime" field.</summary>
  public const int InBarRoomTimeFieldNumber = 4;
  private int inBarRoomTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int InBarRoomTime {
    get { return inBarRoomTime_; }
    set {
      inBarRoomTime_ = value;
    }
  }

  /// <summary>Field number for the "isToDayActComplete" field.</summary>
  public const int IsToDayActCompleteFieldNumber = 5;
  private bool isToDayActComplete_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IsToDayActComplete {
    get { return isToDayActComplete_; }
    set {
      isToDayActComplete_ = value;
    }
  }

  /// <summary>Field number for the "WeekPopularity" field.</summary>
  public const int WeekPopularityFieldNumber = 6;
  private int weekPopularity_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int WeekPopularity {
    get { return weekPopularity_; }
    set {
      weekPopularity_ = value;
    }
  }

  /// <summary>Field number for the "barRoomId" field.</summary>
  public const int BarRoomIdFieldNumber = 7;
  private long barRoomId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BarRoomId {
    get { return barRoomId_; }
    set {
      barRoomId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast turns a null or an object of any other type into null, and the typed overload
    // then returns false.
    return Equals(other as DBBarRoomInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBBarRoomInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Ro3DefineSyncVersion != other.Ro3DefineSyncVersion) return false;
    if (Popularity != other.Popularity) return false;
    if (ActDays != other.ActDays) return false;
    if (BeginBarRoomTime != other.BeginBarRoomTime) return false;
    if (InBarRoomTime != other.InBarRoomTime) return false;
    if (IsToDayActComplete != other.IsToDayActComplete) return false;
    if (WeekPopularity != other.WeekPopularity) return false;
    if (BarRoomId != other.BarRoomId) return false;
    // Messages whose known fields are equal still differ if one kept unrecognised fields the other
    // lacks; two null sets compare equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only non-default fields, so a field at zero or false adds nothing,
    // in line with such fields never being written.
    int hash = 1;
    if (Ro3DefineSyncVersion != 0L) hash ^= Ro3DefineSyncVersion.GetHashCode();
    if (Popularity != 0) hash ^= Popularity.GetHashCode();
    if (ActDays != 0) hash ^= ActDays.GetHashCode();
    if (BeginBarRoomTime != 0L) hash ^= BeginBarRoomTime.GetHashCode();
    if (InBarRoomTime != 0) hash ^= InBarRoomTime.GetHashCode();
    if (IsToDayActComplete != false) hash ^= IsToDayActComplete.GetHashCode();
    if (WeekPopularity != 0) hash ^= WeekPopularity.GetHashCode();
    if (BarRoomId != 0L) hash ^= BarRoomId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON through the library's diagnostic formatter, meant for display
    // rather than for parsing back.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Takes the IBufferMessage path, so the field-by-field encoding lives in InternalWriteTo.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is (field number << 3) | wire type; Popularity is field 1 with varint wire type 0,
    // giving 8, and fields 2 to 7 give 16 to 56 in steps of 8. Zero values are skipped.
    if (Popularity != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Popularity);
    }
    if (ActDays != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(ActDays);
    }
    if (BeginBarRoomTime != 0L) {
      output.WriteRawTag(24);
      output.WriteInt64(BeginBarRoomTime);
    }
    if (InBarRoomTime != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(InBarRoomTime);
    }
    if (IsToDayActComplete != false) {
      output.WriteRawTag(40);
      output.WriteBool(IsToDayActComplete);
    }
    if (WeekPopularity != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(WeekPopularity);
    }
    if (BarRoomId != 0L) {
      output.WriteRawTag(56);
      output.WriteInt64(BarRoomId);
    }
    // Written last because fields go out in number order. Its tag 9998 << 3 = 79984 takes three
    // varint bytes: 79984 & 127 = 112, plus the continuation bit 128 gives 240; 79984 >> 7 = 624,
    // and 624 & 127 = 112 gives 240 again; 624 >> 7 = 4 is the final byte.
    if (Ro3DefineSyncVersion != 0L) {
      output.WriteRawTag(240, 240, 4);
      output.WriteInt64(Ro3DefineSyncVersion);
    }
    // Unrecognised fields are written after all known ones.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must add exactly the bytes InternalWriteTo emits; each entry is the tag's byte length plus
    // the varint size of the value.
    int size = 0;
    if (Ro3DefineSyncVersion != 0L) {
      // The 3 is the length of the 240, 240, 4 tag.
      size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSyncVersion);
    }
    if (Popularity != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Popularity);
    }
    if (ActDays != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ActDays);
    }
    if (BeginBarRoomTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BeginBarRoomTime);
    }
    if (InBarRoomTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(InBarRoomTime);
    }
    if (IsToDayActComplete != false) {
      // A true bool always encodes as the single varint byte 1 after its one-byte tag 40, so no
      // size call is needed.
      size += 1 + 1;
    }
    if (WeekPopularity != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(WeekPopularity);
    }
    if (BarRoomId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BarRoomId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBBarRoomInfo other) {
    // A null source leaves this message untouched instead of throwing.
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so merging can never reset a field to 0 or false; merging
    // Popularity 0 onto Popularity 5 leaves 5.
    if (other.Ro3DefineSyncVersion != 0L) {
      Ro3DefineSyncVersion = other.Ro3DefineSyncVersion;
    }
    if (other.Popularity != 0) {
      Popularity = other.Popularity;
    }
    if (other.ActDays != 0) {
      ActDays = other.ActDays;
    }
    if (other.BeginBarRoomTime != 0L) {
      BeginBarRoomTime = other.BeginBarRoomTime;
    }
    if (other.InBarRoomTime != 0) {
      InBarRoomTime = other.InBarRoomTime;
    }
    if (other.IsToDayActComplete != false) {
      IsToDayActComplete = other.IsToDayActComplete;
    }
    if (other.WeekPopularity != 0) {
      WeekPopularity = other.WeekPopularity;
    }
    if (other.BarRoomId != 0L) {
      BarRoomId = other.BarRoomId;
    }
    // Adds the source's unknown fields to this message's set, creating the set if this message had
    // none.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Fills this instance via InternalMergeFrom, so existing values are replaced only by fields
    // present in the input.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag yields 0 at end of input, which ends the loop; a field seen twice simply overwrites
    // the earlier value.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing stops and control returns to whoever is
      // reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any unlisted tag, including a known field number sent with a different wire type, is
            // stored rather than dropped and is written back out by InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Popularity = input.ReadInt32();
            break;
          }
          case 16: {
            ActDays = input.ReadInt32();
            break;
          }
          case 24: {
            BeginBarRoomTime = input.ReadInt64();
            break;
          }
          case 32: {
            InBarRoomTime = input.ReadInt32();
            break;
          }
          case 40: {
            IsToDayActComplete = input.ReadBool();
            break;
          }
          case 48: {
            WeekPopularity = input.ReadInt32();
            break;
          }
          case 56: {
            BarRoomId = input.ReadInt64();
            break;
          }
          // 79984 is 9998 << 3 with varint wire type 0, the same tag that is written as the bytes
          // 240, 240, 4.
          case 79984: {
            Ro3DefineSyncVersion = input.ReadInt64();
            break;
          }
      }
    }
  }
}

#endregion
