/*
 * Three protocol-buffer message classes hold slot, incubation and pet-plan records and convert
 * them to and from the protobuf binary wire format. DBSlotInfo keeps a slot id plus a map from
 * long keys to DBIncubateInfo values, so decoding a slot runs DBIncubateInfo's parser once per map
 * entry. DBPetSetUpPlan holds two int-to-int maps, a name and a nested PowerUnit. Reading goes
 * through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing goes through
 * WriteTo into InternalWriteTo, whose byte count CalculateSize must match exactly. Default-valued
 * fields are neither written nor merged, and unrecognised tags are kept in _unknownFields and
 * written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  /// <summary>
  /// 槽位信息
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DBSlotInfo : pb::IMessage<DBSlotInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory supplies a fresh empty instance, which each parse call then
    /// fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DBSlotInfo> _parser = new pb::MessageParser<DBSlotInfo>(() => new DBSlotInfo());
    /// <summary>
    /// Holds input fields whose tags have no case in InternalMergeFrom. It stays null until the
    /// first such field arrives, which is why every reader of it checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBSlotInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this message's position in the reflection descriptor's message list.
      // DBIncubateInfo and DBPetSetUpPlan use 1 and 2, so the indices must follow the order of the
      // types there.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSlotInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSlotInfo(DBSlotInfo other) : this() {
      // The id is copied by value, and the copy gets its own map instance from Clone, so adding or
      // removing keys on either instance leaves the other's key set unchanged.
      slotId_ = other.slotId_;
      incubateInfo_ = other.incubateInfo_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSlotInfo Clone() {
      return new DBSlotInfo(this);
    }

    /// <summary>Field number for the "slot_id" field.</summary>
    public const int SlotIdFieldNumber = 1;
    /// <summary>
    /// Field 1. Zero is the unset default and is left out of the wire output.
    /// </summary>
    private long slotId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SlotId {
      get { return slotId_; }
      set {
        slotId_ = value;
      }
    }

    /// <summary>Field number for the "incubate_info" field.</summary>
    public const int IncubateInfoFieldNumber = 2;
    /// <summary>
    /// Per-entry codec: the key is field 1 as a varint (tag 8, default 0) and the value is field 2
    /// as a length-delimited message (tag 18). Every entry is framed under outer tag 18, which is
    /// field 2 with wire type 2.
    /// </summary>
    private static readonly pbc::MapField<long, global::Romsg.DBIncubateInfo>.Codec _map_incubateInfo_codec
        = new pbc::MapField<long, global::Romsg.DBIncubateInfo>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBIncubateInfo.Parser), 18);
    /// <summary>
    /// Readonly and exposed without a setter, so callers edit the map in place and it is never
    /// null.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.DBIncubateInfo> incubateInfo_ = new pbc::MapField<long, global::Romsg.DBIncubateInfo>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBIncubateInfo> IncubateInfo {
      get { return incubateInfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBSlotInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBSlotInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order, returning at the first difference. The map
      // compares by contents, and unknown fields also count, so messages that differ only in
      // unrecognised input are unequal.
      if (SlotId != other.SlotId) return false;
      if (!IncubateInfo.Equals(other.IncubateInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, which keeps the hash consistent with
      // Equals: a zero SlotId contributes nothing, just like an absent one.
      int hash = 1;
      if (SlotId != 0L) hash ^= SlotId.GetHashCode();
      hash ^= IncubateInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON, which is also what the DebuggerDisplay attribute
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is (field 1 << 3) with varint wire type 0. SlotId 300 writes the bytes 08 AC 02, and
      // a negative id is sign-extended to ten varint bytes.
      if (SlotId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(SlotId);
      }
      // Writes one tag-18 record per map entry; an empty map writes nothing.
      incubateInfo_.WriteTo(ref output, _map_incubateInfo_codec);
      // Unknown fields are appended after the known ones, so a round trip keeps data this class
      // cannot interpret.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, because enclosing messages use this
      // value as the length prefix.
      int size = 0;
      if (SlotId != 0L) {
        // One byte for tag 8 plus the varint length: SlotId 300 gives 1 + 2 = 3, and SlotId -1
        // gives 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SlotId);
      }
      size += incubateInfo_.CalculateSize(_map_incubateInfo_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBSlotInfo other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Only a non-zero id overwrites, so merging a source whose id is 0 keeps this instance's id.
      if (other.SlotId != 0L) {
        SlotId = other.SlotId;
      }
      // Keys present in other take other's value, and keys found only in this map are kept.
      incubateInfo_.MergeFrom(other.incubateInfo_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes through ReadRawMessage into InternalMergeFrom, merging into the existing state
      // instead of clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0, which marks the end of this message's input.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group. Returning here leaves that tag for an enclosing group reader
        // instead of treating it as a field.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag without a case, including a known field number sent with a different wire
            // type, is stored as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A repeated tag 8 overwrites the earlier value, so the last value in the input wins.
            SlotId = input.ReadInt64();
            break;
          }
          case 18: {
            // Each tag-18 record carries one entry. If a key is seen twice, the map ends with the
            // later entry's value.
            incubateInfo_.AddEntriesFrom(ref input, _map_incubateInfo_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 孵化信息
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DBIncubateInfo : pb::IMessage<DBIncubateInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Also serves as the value parser inside DBSlotInfo's map codec.
    /// </summary>
    private static readonly pb::MessageParser<DBIncubateInfo> _parser = new pb::MessageParser<DBIncubateInfo>(() => new DBIncubateInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBIncubateInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 1 in the descriptor's message list, after DBSlotInfo.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBIncubateInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBIncubateInfo(DBIncubateInfo other) : this() {
      // All five fields are longs copied by value, so only the unknown-field set needs cloning.
      incubateTime_ = other.incubateTime_;
      accTime_ = other.accTime_;
      awardType_ = other.awardType_;
      awardId_ = other.awardId_;
      awardCount_ = other.awardCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBIncubateInfo Clone() {
      return new DBIncubateInfo(this);
    }

    /// <summary>Field number for the "incubate_time" field.</summary>
    public const int IncubateTimeFieldNumber = 1;
    /// <summary>
    /// Fields 1 to 5 are all int64 varints. Zero means unset for each one, and zero values are
    /// skipped on write and on merge.
    /// </summary>
    private long incubateTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long IncubateTime {
      get { return incubateTime_; }
      set {
        incubateTime_ = value;
      }
    }

    /// <summary>Field number for the "acc_time" field.</summary>
    public const int AccTimeFieldNumber = 2;
    private long accTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AccTime {
      get { return accTime_; }
      set {
        accTime_ = value;
      }
    }

    /// <summary>Field number for the "award_type" field.</summary>
    public const int AwardTypeFieldNumber = 3;
    private long awardType_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AwardType {
      get { return awardType_; }
      set {
        awardType_ = value;
      }
    }

    /// <summary>Field number for the "award_id" field.</summary>
    public const int AwardIdFieldNumber = 4;
    private long awardId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AwardId {
      get { return awardId_; }
      set {
        awardId_ = value;
      }
    }

    /// <summary>Field number for the "award_count" field.</summary>
    public const int AwardCountFieldNumber = 5;
    private long awardCount_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long AwardCount {
      get { return awardCount_; }
      set {
        awardCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBIncubateInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBIncubateInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Field-by-field comparison that stops at the first mismatch; unknown fields must also match
      // for equality.
      if (IncubateTime != other.IncubateTime) return false;
      if (AccTime != other.AccTime) return false;
      if (AwardType != other.AwardType) return false;
      if (AwardId != other.AwardId) return false;
      if (AwardCount != other.AwardCount) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only non-zero fields are XORed in. For example, AccTime = 5 with AwardId = 5 cancel out
      // and hash like both being 0, while equal messages still hash equal.
      int hash = 1;
      if (IncubateTime != 0L) hash ^= IncubateTime.GetHashCode();
      if (AccTime != 0L) hash ^= AccTime.GetHashCode();
      if (AwardType != 0L) hash ^= AwardType.GetHashCode();
      if (AwardId != 0L) hash ^= AwardId.GetHashCode();
      if (AwardCount != 0L) hash ^= AwardCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tags 8, 16, 24, 32 and 40 are fields 1 to 5 shifted left by 3 with varint wire type 0,
      // written in field-number order.
      if (IncubateTime != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(IncubateTime);
      }
      if (AccTime != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(AccTime);
      }
      if (AwardType != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(AwardType);
      }
      if (AwardId != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(AwardId);
      }
      if (AwardCount != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(AwardCount);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Each present field costs one tag byte plus its varint: IncubateTime 100 adds 1 + 1 = 2,
      // and AccTime 200 adds 1 + 2 = 3.
      if (IncubateTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(IncubateTime);
      }
      if (AccTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AccTime);
      }
      if (AwardType != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AwardType);
      }
      if (AwardId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AwardId);
      }
      if (AwardCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(AwardCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBIncubateInfo other) {
      if (other == null) {
        return;
      }
      // Each field is copied only when it is non-zero in other, so a merge can never reset a field
      // back to 0.
      if (other.IncubateTime != 0L) {
        IncubateTime = other.IncubateTime;
      }
      if (other.AccTime != 0L) {
        AccTime = other.AccTime;
      }
      if (other.AwardType != 0L) {
        AwardType = other.AwardType;
      }
      if (other.AwardId != 0L) {
        AwardId = other.AwardId;
      }
      if (other.AwardCount != 0L) {
        AwardCount = other.AwardCount;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // An end-group tag stops this message's parse and is left for the caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Case values match the tags written by InternalWriteTo, and a later occurrence of a tag
          // overwrites the earlier one.
          case 8: {
            IncubateTime = input.ReadInt64();
            break;
          }
          case 16: {
            AccTime = input.ReadInt64();
            break;
          }
          case 24: {
            AwardType = input.ReadInt64();
            break;
          }
          case 32: {
            AwardId = input.ReadInt64();
            break;
          }
          case 40: {
            AwardCount = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 可上阵宠物
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DBPetSetUpPlan : pb::IMessage<DBPetSetUpPlan>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser creating a blank plan for each parse.
    /// </summary>
    private static readonly pb::MessageParser<DBPetSetUpPlan> _parser = new pb::MessageParser<DBPetSetUpPlan>(() => new DBPetSetUpPlan());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBPetSetUpPlan> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 2 in the descriptor's message list.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPetSetUpPlan() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPetSetUpPlan(DBPetSetUpPlan other) : this() {
      // Both maps are cloned into new instances, and power_ gets its own PowerUnit clone when
      // present, so editing the copy's nested power does not alter the source. The string is
      // immutable and can be shared.
      setUpPets_ = other.setUpPets_.Clone();
      supportPets_ = other.supportPets_.Clone();
      planName_ = other.planName_;
      power_ = other.power_ != null ? other.power_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPetSetUpPlan Clone() {
      return new DBPetSetUpPlan(this);
    }

    /// <summary>Field number for the "set_up_pets" field.</summary>
    public const int SetUpPetsFieldNumber = 1;
    /// <summary>
    /// Entry codec: key and value are both int32 varints as fields 1 and 2 (tags 8 and 16), framed
    /// under tag 10, which is field 1 length-delimited. The entry {1: 5} encodes as 0A 04 08 01 10
    /// 05, six bytes.
    /// </summary>
    private static readonly pbc::MapField<int, int>.Codec _map_setUpPets_codec
        = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 10);
    private readonly pbc::MapField<int, int> setUpPets_ = new pbc::MapField<int, int>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, int> SetUpPets {
      get { return setUpPets_; }
    }

    /// <summary>Field number for the "support_pets" field.</summary>
    public const int SupportPetsFieldNumber = 2;
    /// <summary>
    /// Same entry layout as set_up_pets, but framed under tag 18 for field 2, so the outer tag
    /// alone tells the two maps apart.
    /// </summary>
    private static readonly pbc::MapField<int, int>.Codec _map_supportPets_codec
        = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 18);
    private readonly pbc::MapField<int, int> supportPets_ = new pbc::MapField<int, int>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, int> SupportPets {
      get { return supportPets_; }
    }

    /// <summary>Field number for the "plan_name" field.</summary>
    public const int PlanNameFieldNumber = 3;
    /// <summary>
    /// Starts as the empty string, which counts as unset and is skipped on write.
    /// </summary>
    private string planName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PlanName {
      get { return planName_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, which keeps PlanName.Length safe to
        // read in the methods below.
        planName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "power" field.</summary>
    public const int PowerFieldNumber = 4;
    /// <summary>
    /// Null means the power field is absent. Presence is tracked here, unlike the scalar fields, so
    /// a non-null but empty PowerUnit is still written.
    /// </summary>
    private global::Romsg.PowerUnit power_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PowerUnit Power {
      get { return power_; }
      set {
        power_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBPetSetUpPlan);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBPetSetUpPlan other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!SetUpPets.Equals(other.SetUpPets)) return false;
      if (!SupportPets.Equals(other.SupportPets)) return false;
      if (PlanName != other.PlanName) return false;
      // object.Equals handles null on either side, so two plans without power compare equal at
      // this step.
      if (!object.Equals(Power, other.Power)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= SetUpPets.GetHashCode();
      hash ^= SupportPets.GetHashCode();
      // The empty name and a null power add nothing, matching how they are treated as unset on the
      // wire.
      if (PlanName.Length != 0) hash ^= PlanName.GetHashCode();
      if (power_ != null) hash ^= Power.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Maps are written first in field order, followed by the name and then power.
      setUpPets_.WriteTo(ref output, _map_setUpPets_codec);
      supportPets_.WriteTo(ref output, _map_supportPets_codec);
      if (PlanName.Length != 0) {
        // Tag 26 is field 3 with the length-delimited wire type; WriteString emits the UTF-8 byte
        // length and then the bytes.
        output.WriteRawTag(26);
        output.WriteString(PlanName);
      }
      if (power_ != null) {
        // Tag 34 is field 4. WriteMessage prefixes the nested message with its size, taken from
        // PowerUnit's size calculation.
        output.WriteRawTag(34);
        output.WriteMessage(Power);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Each map adds tag, length prefix and entry bytes per entry. For {1: 5} that is 6, as in
      // the codec example.
      size += setUpPets_.CalculateSize(_map_setUpPets_codec);
      size += supportPets_.CalculateSize(_map_supportPets_codec);
      if (PlanName.Length != 0) {
        // For the name "ab": 1 tag byte + 1 length byte + 2 UTF-8 bytes = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlanName);
      }
      if (power_ != null) {
        // The tag byte plus the nested message's length prefix and its own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Power);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBPetSetUpPlan other) {
      if (other == null) {
        return;
      }
      setUpPets_.MergeFrom(other.setUpPets_);
      supportPets_.MergeFrom(other.supportPets_);
      // An empty name in other does not overwrite this plan's name.
      if (other.PlanName.Length != 0) {
        PlanName = other.PlanName;
      }
      // Power is merged field by field into the existing PowerUnit, creating one first if absent,
      // rather than replacing the reference.
      if (other.power_ != null) {
        if (power_ == null) {
          Power = new global::Romsg.PowerUnit();
        }
        Power.MergeFrom(other.Power);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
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
          // Tag 10 is field 1, set_up_pets, and each record adds or replaces one key.
          case 10: {
            setUpPets_.AddEntriesFrom(ref input, _map_setUpPets_codec);
            break;
          }
          // Tag 18 is field 2, support_pets, decoded with its own codec.
          case 18: {
            supportPets_.AddEntriesFrom(ref input, _map_supportPets_codec);
            break;
          }
          // ReadString reads a length-prefixed UTF-8 string; a repeated tag overwrites the earlier
          // name.
          case 26: {
            PlanName = input.ReadString();
            break;
          }
          case 34: {
            // A second tag-34 field merges into the PowerUnit already read instead of replacing
            // it, which is protobuf's rule for repeated embedded messages.
            if (power_ == null) {
              Power = new global::Romsg.PowerUnit();
            }
            input.ReadMessage(Power);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
