/*
 * Defines two protobuf message types: a skill-wheel slot that holds seven scalar fields, and a
 * skill wheel that groups slots into two int-keyed maps plus two single optional slots and an int.
 * Writing goes from WriteTo through CodedOutputStream.WriteRawMessage into InternalWriteTo.
 * Reading goes from MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom,
 * which dispatches on each wire tag. Fields equal to their default (0, false, enum 0, null slot,
 * empty map) are never written, so a decoded message cannot tell "unset" apart from "set to
 * default". Any field number the reader does not recognise is kept in an unknown-field set and
 * written back out, so the data survives a read and write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// One slot entry: a config id, three flags, a disable reason, a millisecond value and a mode, all
/// encoded as varints.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class SkillWheelSlot : pb::IMessage<SkillWheelSlot>, pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory builds an empty slot; SkillWheel's map codecs also use it to
    /// decode each map value.
    /// </summary>
    private static readonly pb::MessageParser<SkillWheelSlot> _parser = new pb::MessageParser<SkillWheelSlot>(() => new SkillWheelSlot());
    /// <summary>
    /// Stays null until the parser meets a field number this class does not handle; it then
    /// collects those raw fields so WriteTo can re-emit them.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SkillWheelSlot> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // Index 2 is this message's position in the MGSkillGrowthReflection file descriptor, so it
        // must match the declaration order there or reflection and JSON output will describe the
        // wrong type.
        get { return MGSkillGrowthReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheelSlot()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheelSlot(SkillWheelSlot other) : this()
    {
        // The copy constructor behind Clone; every field is a value type, so plain assignment
        // yields an independent copy of the known fields.
        skillConfigId_ = other.skillConfigId_;
        enable_ = other.enable_;
        isHighlight_ = other.isHighlight_;
        isInteraction_ = other.isInteraction_;
        disableReason_ = other.disableReason_;
        highlightEndTimeMs_ = other.highlightEndTimeMs_;
        mode_ = other.mode_;
        // The unknown fields are cloned separately so that merging into the copy later does not
        // change the source's set.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheelSlot Clone()
    {
        return new SkillWheelSlot(this);
    }

    /// <summary>Field number for the "skill_config_id" field.</summary>
    public const int SkillConfigIdFieldNumber = 1;
    private int skillConfigId_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int SkillConfigId
    {
        get { return skillConfigId_; }
        set { skillConfigId_ = value; }
    }

    /// <summary>Field number for the "enable" field.</summary>
    public const int EnableFieldNumber = 2;
    private bool enable_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Enable
    {
        get { return enable_; }
        set { enable_ = value; }
    }

    /// <summary>Field number for the "is_highlight" field.</summary>
    public const int IsHighlightFieldNumber = 3;
    private bool isHighlight_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsHighlight
    {
        get { return isHighlight_; }
        set { isHighlight_ = value; }
    }

    /// <summary>Field number for the "is_interaction" field.</summary>
    public const int IsInteractionFieldNumber = 4;
    private bool isInteraction_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsInteraction
    {
        get { return isInteraction_; }
        set { isInteraction_ = value; }
    }

    /// <summary>Field number for the "disable_reason" field.</summary>
    public const int DisableReasonFieldNumber = 5;
    /// <summary>
    /// A field of enum type whose default is the member with numeric value 0; that value is treated
    /// as unset when writing, hashing and merging.
    /// </summary>
    private ESkillDisableReason disableReason_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ESkillDisableReason DisableReason
    {
        get { return disableReason_; }
        set { disableReason_ = value; }
    }

    /// <summary>Field number for the "highlight_end_time_ms" field.</summary>
    public const int HighlightEndTimeMsFieldNumber = 6;
    private long highlightEndTimeMs_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long HighlightEndTimeMs
    {
        get { return highlightEndTimeMs_; }
        set { highlightEndTimeMs_ = value; }
    }

    /// <summary>Field number for the "mode" field.</summary>
    public const int ModeFieldNumber = 7;
    private int mode_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Mode
    {
        get { return mode_; }
        set { mode_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        // The `as` cast turns any non-slot object into null, which the typed overload below
        // answers with false.
        return Equals(other as SkillWheelSlot);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SkillWheelSlot other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Fields are compared one by one and the method returns at the first difference; the order
        // only affects speed.
        if (SkillConfigId != other.SkillConfigId) return false;
        if (Enable != other.Enable) return false;
        if (IsHighlight != other.IsHighlight) return false;
        if (IsInteraction != other.IsInteraction) return false;
        if (DisableReason != other.DisableReason) return false;
        if (HighlightEndTimeMs != other.HighlightEndTimeMs) return false;
        if (Mode != other.Mode) return false;
        // Unknown fields take part in equality, so two slots with the same known values but
        // different unrecognised data are unequal.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Default-valued fields are left out of the XOR, just as they are left out of the
        // encoding. Slots that are equal therefore get the same hash.
        int hash = 1;
        if (SkillConfigId != 0) hash ^= SkillConfigId.GetHashCode();
        if (Enable != false) hash ^= Enable.GetHashCode();
        if (IsHighlight != false) hash ^= IsHighlight.GetHashCode();
        if (IsInteraction != false) hash ^= IsInteraction.GetHashCode();
        if (DisableReason != default) hash ^= DisableReason.GetHashCode();
        if (HighlightEndTimeMs != 0L) hash ^= HighlightEndTimeMs.GetHashCode();
        if (Mode != 0) hash ^= Mode.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        // WriteRawMessage calls back into InternalWriteTo below, so that method holds the actual
        // field encoding.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Each tag is (field number << 3) | wire type. Field 1 as a varint gives 1<<3|0 = 8, and
        // fields 2 to 7 give 16, 24, 32, 40, 48 and 56. A field equal to its default is skipped
        // completely.
        if (SkillConfigId != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(SkillConfigId);
        }
        if (Enable != false)
        {
            output.WriteRawTag(16);
            output.WriteBool(Enable);
        }
        if (IsHighlight != false)
        {
            output.WriteRawTag(24);
            output.WriteBool(IsHighlight);
        }
        if (IsInteraction != false)
        {
            output.WriteRawTag(32);
            output.WriteBool(IsInteraction);
        }
        if (DisableReason != default)
        {
            output.WriteRawTag(40);
            // The enum is written as its underlying int. A number with no named member still
            // round-trips, because the read side casts back without checking.
            output.WriteEnum((int)DisableReason);
        }
        if (HighlightEndTimeMs != 0L)
        {
            output.WriteRawTag(48);
            output.WriteInt64(HighlightEndTimeMs);
        }
        if (Mode != 0)
        {
            output.WriteRawTag(56);
            output.WriteInt32(Mode);
        }
        if (_unknownFields != null)
        {
            // Unknown fields come after all known fields, so field order on the wire can differ
            // from the order in which they were first read.
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (SkillConfigId != 0)
        {
            // Every tag fits in one byte because all field numbers are below 16. For example,
            // SkillConfigId = 300 encodes as a 2-byte varint, giving 1 + 2 = 3; a negative int32
            // is sign-extended and takes 10 bytes.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillConfigId);
        }
        if (Enable != false)
        {
            // One tag byte plus one byte for a bool, since only true reaches this branch and true
            // always encodes as the single byte 1.
            size += 1 + 1;
        }
        if (IsHighlight != false)
        {
            size += 1 + 1;
        }
        if (IsInteraction != false)
        {
            size += 1 + 1;
        }
        if (DisableReason != default)
        {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)DisableReason);
        }
        if (HighlightEndTimeMs != 0L)
        {
            // An int64 varint takes 1 to 10 bytes depending on magnitude. This count must match
            // what InternalWriteTo emits, or a length prefix written by an enclosing message will
            // be wrong.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(HighlightEndTimeMs);
        }
        if (Mode != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Mode);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SkillWheelSlot other)
    {
        // A null source is ignored rather than throwing.
        if (other == null)
        {
            return;
        }
        // Only non-default values overwrite. If the source has Enable = false, a target with
        // Enable = true keeps true, so merging cannot clear a field back to its default.
        if (other.SkillConfigId != 0)
        {
            SkillConfigId = other.SkillConfigId;
        }
        if (other.Enable != false)
        {
            Enable = other.Enable;
        }
        if (other.IsHighlight != false)
        {
            IsHighlight = other.IsHighlight;
        }
        if (other.IsInteraction != false)
        {
            IsInteraction = other.IsInteraction;
        }
        if (other.DisableReason != default)
        {
            DisableReason = other.DisableReason;
        }
        if (other.HighlightEndTimeMs != 0L)
        {
            HighlightEndTimeMs = other.HighlightEndTimeMs;
        }
        if (other.Mode != 0)
        {
            Mode = other.Mode;
        }
        // Unknown fields from both messages are combined, not replaced.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        // ReadRawMessage sets up a ParseContext over the stream and calls InternalMergeFrom.
        // Values read are merged onto the current field values rather than resetting them first.
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current length-limited message,
        // which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here leaves that tag for the
            // enclosing group reader to check.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Unrecognised tags, including a known field number sent with an unexpected
                    // wire type, are stored rather than dropped.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                    {
                        // A field repeated on the wire simply overwrites the value read earlier,
                        // so the last occurrence wins.
                        SkillConfigId = input.ReadInt32();
                        break;
                    }
                case 16:
                    {
                        Enable = input.ReadBool();
                        break;
                    }
                case 24:
                    {
                        IsHighlight = input.ReadBool();
                        break;
                    }
                case 32:
                    {
                        IsInteraction = input.ReadBool();
                        break;
                    }
                case 40:
                    {
                        // ReadEnum yields the raw int, and the cast keeps values that name no enum
                        // member.
                        DisableReason = (ESkillDisableReason)input.ReadEnum();
                        break;
                    }
                case 48:
                    {
                        HighlightEndTimeMs = input.ReadInt64();
                        break;
                    }
                case 56:
                    {
                        Mode = input.ReadInt32();
                        break;
                    }
            }
        }
    }
}

/// <summary>
/// The wheel message: two int-keyed maps of slots (fields 1 and 5), an int (field 2), and two
/// optional single slots (fields 3 and 4) that are null when absent.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class SkillWheel : pb::IMessage<SkillWheel>, pb::IBufferMessage
{
    private static readonly pb::MessageParser<SkillWheel> _parser = new pb::MessageParser<SkillWheel>(() => new SkillWheel());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SkillWheel> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        get { return MGSkillGrowthReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheel()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheel(SkillWheel other) : this()
    {
        // Both maps are copied with MapField.Clone, and each optional slot gets its own Clone, so
        // the copy's slots are separate objects from the source's.
        whellSkills_ = other.whellSkills_.Clone();
        atkSkillId_ = other.atkSkillId_;
        // A null optional slot stays null in the copy, keeping the distinction between absent and
        // empty.
        skillQueue_ = other.skillQueue_ != null ? other.skillQueue_.Clone() : null;
        petSkill_ = other.petSkill_ != null ? other.petSkill_.Clone() : null;
        dungeonSkills_ = other.dungeonSkills_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheel Clone()
    {
        return new SkillWheel(this);
    }

    /// <summary>Field number for the "whell_skills" field.</summary>
    public const int WhellSkillsFieldNumber = 1;
    /// <summary>
    /// Each map entry is encoded as its own length-delimited record: the key is field 1 as a varint
    /// (tag 8, default key 0) and the value is field 2 as an embedded slot (tag 18). The outer tag
    /// 10 is field 1 with wire type 2.
    /// </summary>
    private static readonly pbc::MapField<int, SkillWheelSlot>.Codec _map_whellSkills_codec
        = new pbc::MapField<int, SkillWheelSlot>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, SkillWheelSlot.Parser), 10);
    /// <summary>
    /// The maps are readonly and created with the object, so they are never null; callers change
    /// their contents through the getter instead of replacing them.
    /// </summary>
    private readonly pbc::MapField<int, SkillWheelSlot> whellSkills_ = new pbc::MapField<int, SkillWheelSlot>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, SkillWheelSlot> WhellSkills
    {
        get { return whellSkills_; }
    }

    /// <summary>Field number for the "atk_skill_id" field.</summary>
    public const int AtkSkillIdFieldNumber = 2;
    private int atkSkillId_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AtkSkillId
    {
        get { return atkSkillId_; }
        set { atkSkillId_ = value; }
    }

    /// <summary>Field number for the "skill_queue" field.</summary>
    public const int SkillQueueFieldNumber = 3;
    private SkillWheelSlot skillQueue_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheelSlot SkillQueue
    {
        get { return skillQueue_; }
        set { skillQueue_ = value; }
    }

    /// <summary>Field number for the "pet_skill" field.</summary>
    public const int PetSkillFieldNumber = 4;
    private SkillWheelSlot petSkill_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SkillWheelSlot PetSkill
    {
        get { return petSkill_; }
        set { petSkill_ = value; }
    }

    /// <summary>Field number for the "dungeon_skills" field.</summary>
    public const int DungeonSkillsFieldNumber = 5;
    /// <summary>
    /// Same entry layout as the first map, but the outer tag is 42, which is field 5 with wire type
    /// 2 (5&lt;&lt;3|2).
    /// </summary>
    private static readonly pbc::MapField<int, SkillWheelSlot>.Codec _map_dungeonSkills_codec
        = new pbc::MapField<int, SkillWheelSlot>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, SkillWheelSlot.Parser), 42);
    private readonly pbc::MapField<int, SkillWheelSlot> dungeonSkills_ = new pbc::MapField<int, SkillWheelSlot>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<int, SkillWheelSlot> DungeonSkills
    {
        get { return dungeonSkills_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as SkillWheel);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SkillWheel other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Maps compare by content, key by key, using each slot's value equality.
        if (!WhellSkills.Equals(other.WhellSkills)) return false;
        if (AtkSkillId != other.AtkSkillId) return false;
        // The static Equals handles null on either side, so two absent slots compare equal while
        // an absent slot and an empty slot do not.
        if (!Equals(SkillQueue, other.SkillQueue)) return false;
        if (!Equals(PetSkill, other.PetSkill)) return false;
        if (!DungeonSkills.Equals(other.DungeonSkills)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // The maps are hashed even when empty, because they always exist; absent slots are skipped
        // by their null check.
        hash ^= WhellSkills.GetHashCode();
        if (AtkSkillId != 0) hash ^= AtkSkillId.GetHashCode();
        if (skillQueue_ != null) hash ^= SkillQueue.GetHashCode();
        if (petSkill_ != null) hash ^= PetSkill.GetHashCode();
        hash ^= DungeonSkills.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // The map writes one tagged record per entry and nothing when empty, so it needs no guard
        // of its own.
        whellSkills_.WriteTo(ref output, _map_whellSkills_codec);
        if (AtkSkillId != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(AtkSkillId);
        }
        // A slot is written whenever it is present, even if all its fields are default. Decoding
        // then recreates an empty slot rather than null.
        if (skillQueue_ != null)
        {
            output.WriteRawTag(26);
            // WriteMessage puts the slot's length in front of its bytes, which is why tag 26 uses
            // wire type 2 (3<<3|2).
            output.WriteMessage(SkillQueue);
        }
        if (petSkill_ != null)
        {
            output.WriteRawTag(34);
            output.WriteMessage(PetSkill);
        }
        dungeonSkills_.WriteTo(ref output, _map_dungeonSkills_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // The map size includes the outer tag, the length prefix, and the key and value bytes of
        // every entry.
        size += whellSkills_.CalculateSize(_map_whellSkills_codec);
        if (AtkSkillId != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AtkSkillId);
        }
        if (skillQueue_ != null)
        {
            // ComputeMessageSize counts the slot's length prefix plus its own CalculateSize. For
            // example, a slot holding only SkillConfigId = 5 has size 2 and adds 1 + 1 + 2 = 4
            // here.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(SkillQueue);
        }
        if (petSkill_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(PetSkill);
        }
        size += dungeonSkills_.CalculateSize(_map_dungeonSkills_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SkillWheel other)
    {
        if (other == null)
        {
            return;
        }
        // Map entries from the source are added, and an entry whose key is already present is
        // replaced, not merged field by field.
        whellSkills_.MergeFrom(other.whellSkills_);
        if (other.AtkSkillId != 0)
        {
            AtkSkillId = other.AtkSkillId;
        }
        // A present source slot is merged into the existing one, creating it first if it is null,
        // so non-default fields already in this slot survive.
        if (other.skillQueue_ != null)
        {
            if (skillQueue_ == null)
            {
                SkillQueue = new SkillWheelSlot();
            }
            SkillQueue.MergeFrom(other.SkillQueue);
        }
        if (other.petSkill_ != null)
        {
            if (petSkill_ == null)
            {
                PetSkill = new SkillWheelSlot();
            }
            PetSkill.MergeFrom(other.PetSkill);
        }
        // Same key-replacing merge as the first map.
        dungeonSkills_.MergeFrom(other.dungeonSkills_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group; returning leaves that tag for the enclosing
            // reader.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    {
                        // Each tag-10 record on the wire holds one entry, so this case runs once
                        // per entry. A repeated key replaces the earlier entry.
                        whellSkills_.AddEntriesFrom(ref input, _map_whellSkills_codec);
                        break;
                    }
                case 16:
                    {
                        AtkSkillId = input.ReadInt32();
                        break;
                    }
                case 26:
                    {
                        // A slot that appears more than once on the wire is merged into the
                        // instance read first, following protobuf's rule that embedded messages
                        // merge.
                        if (skillQueue_ == null)
                        {
                            SkillQueue = new SkillWheelSlot();
                        }
                        input.ReadMessage(SkillQueue);
                        break;
                    }
                case 34:
                    {
                        if (petSkill_ == null)
                        {
                            PetSkill = new SkillWheelSlot();
                        }
                        input.ReadMessage(PetSkill);
                        break;
                    }
                case 42:
                    {
                        // Entries for the second map arrive under tag 42 and are decoded with the
                        // same key and value layout as the first map.
                        dungeonSkills_.AddEntriesFrom(ref input, _map_dungeonSkills_codec);
                        break;
                    }
            }
        }
    }
}
