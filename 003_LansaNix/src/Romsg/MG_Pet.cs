/*
 * Defines three Protocol Buffers messages on Google.Protobuf: PetData holds one pet's numbers, a
 * long-to-long BreakLv map and a flag; PetListUpdateNtf maps int keys to PetData values;
 * PetLvUpReq pairs an EPetLvUpType with a pet id. Each class writes by handing itself to the
 * stream, which calls back into InternalWriteTo, and reads by the reverse path into
 * InternalMergeFrom. CalculateSize must count exactly the bytes InternalWriteTo emits. Zero, false
 * and None are treated as unset: they are neither written nor merged. Tags the reader does not
 * recognise are kept and written back out.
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
  public sealed partial class PetData : pb::IMessage<PetData>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser builds a fresh PetData for each parse; PetListUpdateNtf's map codec also
    /// uses it to read its values.
    /// </summary>
    private static readonly pb::MessageParser<PetData> _parser = new pb::MessageParser<PetData>(() => new PetData());
    /// <summary>
    /// Stays null until the reader meets a tag it has no case for, so a message built in code
    /// carries no unknown bytes.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PetData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 0 must match this message's position in the MGPetReflection file descriptor; the
      // other two classes use 1 and 2.
      get { return global::Romsg.MGPetReflection.Descriptor.MessageTypes[0]; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetData() {
      // If no other part of this partial class implements OnConstruction, the call does nothing;
      // the copy constructor runs it too, through this().
      OnConstruction();
    }

    partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetData(PetData other) : this() {
      // Scalars are copied by value, so later changes to either message do not affect the other.
      petId_ = other.petId_;
      level_ = other.level_;
      star_ = other.star_;
      starProgress_ = other.starProgress_;
      levelExp_ = other.levelExp_;
      // The map is cloned rather than shared, so adding or removing BreakLv entries on the copy
      // leaves the original alone.
      breakLv_ = other.breakLv_.Clone();
      isActiveCollect_ = other.isActiveCollect_;
      // The unknown bytes are cloned too, so a copy re-serialises exactly what the original would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetData Clone() {
      return new PetData(this);
    }

    /// <summary>Field number for the "PetId" field.</summary>
    public const int PetIdFieldNumber = 1;
    private int petId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PetId {
      get { return petId_; }
      set {
        petId_ = value;
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 2;
    private int level_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "Star" field.</summary>
    public const int StarFieldNumber = 3;
    private int star_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Star {
      get { return star_; }
      set {
        star_ = value;
      }
    }

    /// <summary>Field number for the "StarProgress" field.</summary>
    public const int StarProgressFieldNumber = 4;
    private int starProgress_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int StarProgress {
      get { return starProgress_; }
      set {
        starProgress_ = value;
      }
    }

    /// <summary>Field number for the "LevelExp" field.</summary>
    public const int LevelExpFieldNumber = 5;
    private long levelExp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LevelExp {
      get { return levelExp_; }
      set {
        levelExp_ = value;
      }
    }

    /// <summary>Field number for the "BreakLv" field.</summary>
    public const int BreakLvFieldNumber = 6;
    /// <summary>
    /// Each map entry is encoded as a small message with the key under tag 8 and the value under
    /// tag 16, both defaulting to 0. The outer tag 50 is field 6 shifted left three bits with wire
    /// type 2 (length-delimited): 6 &lt;&lt; 3 = 48, plus 2 gives 50.
    /// </summary>
    private static readonly pbc::MapField<long, long>.Codec _map_breakLv_codec
        = new pbc::MapField<long, long>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForInt64(16, 0L), 50);
    /// <summary>
    /// The field is readonly and the property has no setter, so callers change BreakLv only through
    /// the map's own methods.
    /// </summary>
    private readonly pbc::MapField<long, long> breakLv_ = new pbc::MapField<long, long>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, long> BreakLv {
      get { return breakLv_; }
    }

    /// <summary>Field number for the "IsActiveCollect" field.</summary>
    public const int IsActiveCollectFieldNumber = 7;
    private bool isActiveCollect_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsActiveCollect {
      get { return isActiveCollect_; }
      set {
        isActiveCollect_ = value;
      }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a PetData becomes null in the cast and so compares unequal.
      return Equals(other as PetData);
    }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PetData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in number order and the first difference ends the check.
      if (PetId != other.PetId) return false;
      if (Level != other.Level) return false;
      if (Star != other.Star) return false;
      if (StarProgress != other.StarProgress) return false;
      if (LevelExp != other.LevelExp) return false;
      // Map equality compares entries, not references, so two separately built maps with the same
      // keys and values count as equal.
      if (!BreakLv.Equals(other.BreakLv)) return false;
      if (IsActiveCollect != other.IsActiveCollect) return false;
      // Unknown fields take part as well, so two messages with equal known fields but different
      // unrecognised bytes are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only fields that differ from their default, so unset fields add
      // nothing, matching how Equals treats them.
      int hash = 1;
      // For example, with only PetId = 3 set the hash is 1 ^ 3 = 2, because an int hashes to its
      // own value.
      if (PetId != 0) hash ^= PetId.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (Star != 0) hash ^= Star.GetHashCode();
      if (StarProgress != 0) hash ^= StarProgress.GetHashCode();
      if (LevelExp != 0L) hash ^= LevelExp.GetHashCode();
      // The map's hash is folded in even when it is empty.
      hash ^= BreakLv.GetHashCode();
      if (IsActiveCollect != false) hash ^= IsActiveCollect.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives JSON-style text that the DebuggerDisplay attribute on the class shows in the
      // debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo, where the field-by-field writing happens.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with wire type 0 (varint): 1 << 3 = 8. Every tag here fits in one byte
      // because all field numbers are below 16.
      if (PetId != 0) {
        output.WriteRawTag(8);
        // A negative int32 is sign-extended and takes ten varint bytes, so negative values make
        // the message noticeably larger.
        output.WriteInt32(PetId);
      }
      if (Level != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Level);
      }
      if (Star != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Star);
      }
      if (StarProgress != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(StarProgress);
      }
      if (LevelExp != 0L) {
        // Tag 40 is field 5 as a varint: 5 << 3 = 40.
        output.WriteRawTag(40);
        output.WriteInt64(LevelExp);
      }
      // Writes one tag-50 record per entry and nothing at all for an empty map.
      breakLv_.WriteTo(ref output, _map_breakLv_codec);
      if (IsActiveCollect != false) {
        // Tag 56 is field 7 as a varint: 7 << 3 = 56.
        output.WriteRawTag(56);
        output.WriteBool(IsActiveCollect);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known ones, in the order they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must skip exactly the same default-valued fields as InternalWriteTo, or the size and the
      // bytes written would disagree.
      int size = 0;
      if (PetId != 0) {
        // The leading 1 is the one-byte tag. For example, PetId = 300 needs a two-byte varint, so
        // it adds 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PetId);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (Star != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Star);
      }
      if (StarProgress != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(StarProgress);
      }
      if (LevelExp != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(LevelExp);
      }
      size += breakLv_.CalculateSize(_map_breakLv_codec);
      if (IsActiveCollect != false) {
        // A bool is always one tag byte plus one value byte.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PetData other) {
      // Merging from null is a no-op.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite this message, so a merge can never reset a field back to
      // 0 or false.
      if (other.PetId != 0) {
        PetId = other.PetId;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.Star != 0) {
        Star = other.Star;
      }
      if (other.StarProgress != 0) {
        StarProgress = other.StarProgress;
      }
      if (other.LevelExp != 0L) {
        LevelExp = other.LevelExp;
      }
      // Entries from the other map are added, and keys present in both take the other message's
      // value.
      breakLv_.MergeFrom(other.breakLv_);
      if (other.IsActiveCollect != false) {
        IsActiveCollect = other.IsActiveCollect;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream calls back into InternalMergeFrom, which reads tags until the input or the
      // current length limit runs out.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the available input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold its wire type, and 4 marks the end of a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
            default:
              // The switch matches the whole tag, so a known field number sent with a different
              // wire type also lands here. For example, tag 9 is field 1 as fixed64 and is stored
              // as unknown rather than read as PetId.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              // If a field appears more than once, the last value read wins.
              PetId = input.ReadInt32();
              break;
            }
            case 16: {
              Level = input.ReadInt32();
              break;
            }
            case 24: {
              Star = input.ReadInt32();
              break;
            }
            case 32: {
              StarProgress = input.ReadInt32();
              break;
            }
            case 40: {
              LevelExp = input.ReadInt64();
              break;
            }
            // Tag 50 is field 6 with wire type 2. Each occurrence carries a single entry, and
            // AddEntriesFrom adds it to the map.
            case 50: {
              breakLv_.AddEntriesFrom(ref input, _map_breakLv_codec);
              break;
            }
            case 56: {
              // Tag 56 is field 7 as a varint.
              IsActiveCollect = input.ReadBool();
              break;
            }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PetListUpdateNtf : pb::IMessage<PetListUpdateNtf>
      , pb::IBufferMessage
  {
    /// <summary>
    /// This parser yields empty PetListUpdateNtf instances for MergeFrom to fill.
    /// </summary>
    private static readonly pb::MessageParser<PetListUpdateNtf> _parser = new pb::MessageParser<PetListUpdateNtf>(() => new PetListUpdateNtf());
    private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PetListUpdateNtf> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 1 matches this message's position in the MGPetReflection file descriptor.
      get { return global::Romsg.MGPetReflection.Descriptor.MessageTypes[1]; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetListUpdateNtf() {
      OnConstruction();
    }

    partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetListUpdateNtf(PetListUpdateNtf other) : this() {
      // Clone also clones the PetData values, so the copy does not share pet records with the
      // original.
      mapPetData_ = other.mapPetData_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetListUpdateNtf Clone() {
      return new PetListUpdateNtf(this);
    }

    /// <summary>Field number for the "MapPetData" field.</summary>
    public const int MapPetDataFieldNumber = 1;
    /// <summary>
    /// In each entry, the int key is field 1 (tag 8) and the PetData value is field 2 as a
    /// length-delimited message: 2 &lt;&lt; 3 | 2 = 18. The outer tag 10 is field 1
    /// length-delimited: 1 &lt;&lt; 3 | 2 = 10.
    /// </summary>
    private static readonly pbc::MapField<int, global::Romsg.PetData>.Codec _map_mapPetData_codec
        = new pbc::MapField<int, global::Romsg.PetData>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::Romsg.PetData.Parser), 10);
    /// <summary>
    /// Readonly with a getter only, so callers fill MapPetData through the map's own methods.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.PetData> mapPetData_ = new pbc::MapField<int, global::Romsg.PetData>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, global::Romsg.PetData> MapPetData {
      get { return mapPetData_; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PetListUpdateNtf);
    }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PetListUpdateNtf other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The two maps must have the same keys, and the PetData values under each key must be equal
      // under PetData.Equals.
      if (!MapPetData.Equals(other.MapPetData)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The map hash is always included, even when the map is empty.
      hash ^= MapPetData.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each entry goes out as its own tag-10 record holding the key and a nested PetData.
      mapPetData_.WriteTo(ref output, _map_mapPetData_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Includes, for each entry, the tag, the length prefixes and the nested PetData's
      // CalculateSize.
      size += mapPetData_.CalculateSize(_map_mapPetData_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PetListUpdateNtf other) {
      if (other == null) {
        return;
      }
      // A key present in both messages takes the other's PetData as a whole; the two pet records
      // are not merged field by field.
      mapPetData_.MergeFrom(other.mapPetData_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
            // Each tag-10 record holds one key and one PetData, which is read with PetData.Parser.
            case 10: {
              mapPetData_.AddEntriesFrom(ref input, _map_mapPetData_codec);
              break;
            }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PetLvUpReq : pb::IMessage<PetLvUpReq>
      , pb::IBufferMessage
  {
    /// <summary>
    /// This parser yields empty PetLvUpReq instances for MergeFrom to fill.
    /// </summary>
    private static readonly pb::MessageParser<PetLvUpReq> _parser = new pb::MessageParser<PetLvUpReq>(() => new PetLvUpReq());
    private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PetLvUpReq> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 2 matches this message's position in the MGPetReflection file descriptor.
      get { return global::Romsg.MGPetReflection.Descriptor.MessageTypes[2]; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetLvUpReq() {
      OnConstruction();
    }

    partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetLvUpReq(PetLvUpReq other) : this() {
      // Both fields are value types, so a plain assignment gives an independent copy.
      eType_ = other.eType_;
      petId_ = other.petId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PetLvUpReq Clone() {
      return new PetLvUpReq(this);
    }

    /// <summary>Field number for the "EType" field.</summary>
    public const int ETypeFieldNumber = 1;
    /// <summary>
    /// The field starts at None, the zero value, which is also what a parse yields when the
    /// field is absent.
    /// </summary>
    private global::Romsg.EPetLvUpType eType_ = global::Romsg.EPetLvUpType.None;
  /// <summary>
  /// The setter accepts any enum value, including numbers EPetLvUpType does not name.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.EPetLvUpType EType {
      get { return eType_; }
      set {
        eType_ = value;
      }
    }

    /// <summary>Field number for the "PetId" field.</summary>
    public const int PetIdFieldNumber = 2;
    private int petId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PetId {
      get { return petId_; }
      set {
        petId_ = value;
      }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a PetLvUpReq becomes null in the cast and so compares unequal.
      return Equals(other as PetLvUpReq);
    }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PetLvUpReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Enum values are compared by their underlying number.
      if (EType != other.EType) return false;
      if (PetId != other.PetId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // None is left out of the hash just as 0 is for numeric fields, matching how it is
      // treated as unset on the wire.
      if (EType != global::Romsg.EPetLvUpType.None) hash ^= EType.GetHashCode();
      // A PetId of 0 is skipped for the same reason as None.
      if (PetId != 0) hash ^= PetId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An EType of None is not sent, so the receiver sees the same None by default.
      if (EType != global::Romsg.EPetLvUpType.None) {
        output.WriteRawTag(8);
        // The enum goes out as its int value in a varint under tag 8 (field 1, wire type 0).
        output.WriteEnum((int) EType);
      }
      if (PetId != 0) {
        // Tag 16 is field 2 as a varint: 2 << 3 = 16.
        output.WriteRawTag(16);
        output.WriteInt32(PetId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Uses the same None check as InternalWriteTo, so the size counts only bytes that are
      // actually written.
      if (EType != global::Romsg.EPetLvUpType.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EType);
      }
      if (PetId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PetId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PetLvUpReq other) {
      if (other == null) {
        return;
      }
      // None is the enum's zero value, so it acts as "unset" here and is never copied over an
      // existing EType.
      if (other.EType != global::Romsg.EPetLvUpType.None) {
        EType = other.EType;
      }
      // A PetId of 0 is likewise treated as unset and leaves the current PetId in place.
      if (other.PetId != 0) {
        PetId = other.PetId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream calls back into InternalMergeFrom for the actual tag loop.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reading stops at the end of the input; repeated tags overwrite earlier values.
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
              // The int read is cast straight to EPetLvUpType, so a number the enum does not name
              // is kept as that raw value rather than rejected.
              EType = (global::Romsg.EPetLvUpType) input.ReadEnum();
              break;
            }
            case 16: {
              // Tag 16 carries the pet id as a varint int32.
              PetId = input.ReadInt32();
              break;
            }
        }
      }
    }
  }
  #endregion

}

#endregion Designer generated code
