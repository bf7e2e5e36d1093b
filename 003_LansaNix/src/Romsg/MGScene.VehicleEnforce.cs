/*
 * Defines three Protocol Buffers message types in the Romsg namespace. The first holds a list of
 * nested fire-direction messages, the second holds integer and float scalars plus a float list,
 * and the third holds a list of 64-bit ids. Writing goes from WriteTo through the stream into the
 * buffer-based InternalWriteTo, which emits known fields in field-number order and then any kept
 * unknown fields. CalculateSize must return exactly the byte count those writes produce. Parsing
 * goes from the static Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, which
 * dispatches on wire tags and keeps any tag it doesn't recognize so it is written back out
 * unchanged.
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
/// Message whose only declared field, number 1, is a repeated list of AoIVehicleFireDirection
/// messages; an empty list writes no bytes at all, and the debugger shows the JSON form produced by
/// ToString.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class AoIVehicleDetail : pb::IMessage<AoIVehicleDetail>
    , pb::IBufferMessage
{
    /// <summary>
    /// The parser's factory builds a fresh empty instance for every parse, so parsed messages never
    /// share state.
    /// </summary>
    private static readonly pb::MessageParser<AoIVehicleDetail> _parser = new pb::MessageParser<AoIVehicleDetail>(() => new AoIVehicleDetail());
    /// <summary>
    /// Stays null until a parse or merge brings in an unrecognized field, which is why every use
    /// below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>Field number for the "FireDirs" field.</summary>
    public const int FireDirsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 shifted left three bits combined with wire type 2 (length-delimited), so
    /// each list entry is written as its own tag, length and body.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.AoIVehicleFireDirection> _repeated_fireDirs_codec
        = pb::FieldCodec.ForMessage(10, global::Romsg.AoIVehicleFireDirection.Parser);
    /// <summary>
    /// Readonly, so only constructors can replace the list; callers change contents through the
    /// FireDirs getter, which hands out this same instance.
    /// </summary>
    private readonly pbc::RepeatedField<global::Romsg.AoIVehicleFireDirection> fireDirs_ = [];
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AoIVehicleDetail> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
        // The index is this type's position in the MGScene descriptor's message list, so it has to
        // stay in step with that list.
        get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[32]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AoIVehicleDetail() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AoIVehicleDetail(AoIVehicleDetail other) : this() {
        // The copy gets its own list via Clone, so adding or removing entries on one instance
        // doesn't change the other.
        fireDirs_ = other.fireDirs_.Clone();
        // Copied so that later merges into one instance's unknown fields don't show up in the
        // other.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AoIVehicleDetail Clone() {
        return new AoIVehicleDetail(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Romsg.AoIVehicleFireDirection> FireDirs {
        get { return fireDirs_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
        // The as-cast yields null for any other type, and the typed overload then returns false.
        return Equals(other as AoIVehicleDetail);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AoIVehicleDetail other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        // RepeatedField equality compares element by element, so the same entries in a different
        // order make the messages unequal.
        if(!fireDirs_.Equals(other.fireDirs_)) return false;
        // The static object.Equals treats two null sets as equal and a null set against a non-null
        // one as unequal.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
        // Starts at 1 and XORs in each part, so messages that Equals finds equal always produce
        // the same hash.
        int hash = 1;
        hash ^= fireDirs_.GetHashCode();
        if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
        // The stream calls back into InternalWriteTo below, so that method holds the actual field
        // layout.
        output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Known fields go first and unknown fields last, which matches the order CalculateSize
        // counts them in.
        fireDirs_.WriteTo(ref output, _repeated_fireDirs_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
        int size = 0;
        // Used for length prefixes when this message is nested in another. For example, one
        // fire-direction entry whose body is 5 bytes adds 1 tag byte, 1 length byte and 5 body
        // bytes, giving 7.
        size += fireDirs_.CalculateSize(_repeated_fireDirs_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AoIVehicleDetail other) {
        if (other == null) {
            return;
        }
        // Merging appends rather than replaces: merging a 3-entry message into a 2-entry one
        // leaves 5 entries.
        fireDirs_.Add(other.fireDirs_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
        // Ends up in InternalMergeFrom below, merging onto whatever this instance already holds
        // instead of clearing it first.
        input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current nested message's length,
        // which ends the loop.
        while ((tag = input.ReadTag()) != 0) {
            // Wire type 4 marks an end-group tag; returning here leaves it for the enclosing
            // reader to match against the group it opened.
            if ((tag & 7) == 4) {
                return;
            }
            switch(tag) {
                default:
                    // Any other tag, including field 1 sent with an unexpected wire type, is
                    // stored as an unknown field instead of being dropped.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10: {
                    // Each tag-10 occurrence parses one message and appends it, so repeated
                    // occurrences accumulate in arrival order.
                    fireDirs_.AddEntriesFrom(ref input, _repeated_fireDirs_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// Message with integer fields 1 and 4, float fields 2 and 3, and a repeated float field 5; a
/// scalar equal to zero counts as absent and is never written.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class EntityEnforceInfo : pb::IMessage<EntityEnforceInfo>
    , pb::IBufferMessage
{
    private static readonly pb::MessageParser<EntityEnforceInfo> _parser = new pb::MessageParser<EntityEnforceInfo>(() => new EntityEnforceInfo());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "EnforceType" field.</summary>
    public const int EnforceTypeFieldNumber = 1;
    /// <summary>
    /// Zero is both the default and the "not present" value for this field on the wire.
    /// </summary>
    private int enforceType_;

    /// <summary>Field number for the "EnforceSpeed" field.</summary>
    public const int EnforceSpeedFieldNumber = 2;
    private float enforceSpeed_;

    /// <summary>Field number for the "EnforceDir" field.</summary>
    public const int EnforceDirFieldNumber = 3;
    private float enforceDir_;

    /// <summary>Field number for the "ShapeType" field.</summary>
    public const int ShapeTypeFieldNumber = 4;
    private int shapeType_;

    /// <summary>Field number for the "Size" field.</summary>
    public const int SizeFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5 with wire type 2, the packed form: one tag, one length, then 4 bytes per
    /// float. For example, three floats take 1 + 1 + 12 = 14 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<float> _repeated_size_codec
        = pb::FieldCodec.ForFloat(42);
    private readonly pbc::RepeatedField<float> size_ = [];
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<EntityEnforceInfo> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[33]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EntityEnforceInfo() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EntityEnforceInfo(EntityEnforceInfo other) : this() {
        // The scalar fields are value types, so plain assignment fully separates the copy; only
        // the list needs Clone.
        enforceType_ = other.enforceType_;
        enforceSpeed_ = other.enforceSpeed_;
        enforceDir_ = other.enforceDir_;
        shapeType_ = other.shapeType_;
        size_ = other.size_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EntityEnforceInfo Clone() {
        return new EntityEnforceInfo(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int EnforceType {
        get { return enforceType_; }
        set {
            enforceType_ = value;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public float EnforceSpeed {
        get { return enforceSpeed_; }
        set {
            enforceSpeed_ = value;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public float EnforceDir {
        get { return enforceDir_; }
        set {
            enforceDir_ = value;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ShapeType {
        get { return shapeType_; }
        set {
            shapeType_ = value;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<float> Size {
        get { return size_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
        return Equals(other as EntityEnforceInfo);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(EntityEnforceInfo other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        if (EnforceType != other.EnforceType) return false;
        // Floats are compared by bit pattern, so two NaNs with the same bits are equal, while 0.0
        // and -0.0 are not.
        if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(EnforceSpeed, other.EnforceSpeed)) return false;
        if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(EnforceDir, other.EnforceDir)) return false;
        if (ShapeType != other.ShapeType) return false;
        if(!size_.Equals(other.size_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
        int hash = 1;
        // Zero-valued fields add nothing, which keeps a default instance's hash at 1 plus the list
        // and unknown-field parts.
        if (EnforceType != 0) hash ^= EnforceType.GetHashCode();
        if (EnforceSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(EnforceSpeed);
        if (EnforceDir != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(EnforceDir);
        if (ShapeType != 0) hash ^= ShapeType.GetHashCode();
        hash ^= size_.GetHashCode();
        if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Each scalar is written only when non-zero; tag 8 is field 1 with wire type 0 (varint).
        if (EnforceType != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(EnforceType);
        }
        // A negative zero also compares equal to 0F here, so it isn't written and reads back as
        // positive zero.
        if (EnforceSpeed != 0F) {
            // Tag 21 is field 2 with wire type 5, a fixed 4-byte little-endian value.
            output.WriteRawTag(21);
            output.WriteFloat(EnforceSpeed);
        }
        if (EnforceDir != 0F) {
            // Tag 29 is field 3 with wire type 5, again a fixed 4 bytes.
            output.WriteRawTag(29);
            output.WriteFloat(EnforceDir);
        }
        if (ShapeType != 0) {
            // Tag 32 is field 4 with wire type 0 (varint).
            output.WriteRawTag(32);
            output.WriteInt32(ShapeType);
        }
        // The float list is written as a single packed block, or not at all when it is empty.
        size_.WriteTo(ref output, _repeated_size_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
        int size = 0;
        if (EnforceType != 0) {
            // The tag takes 1 byte plus the varint length of the value: 300 needs 2 varint bytes,
            // giving 3. A negative int32 is sign-extended to 10 varint bytes, giving 11.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EnforceType);
        }
        if (EnforceSpeed != 0F) {
            // A float always costs 1 tag byte plus 4 value bytes, whatever its value.
            size += 1 + 4;
        }
        if (EnforceDir != 0F) {
            size += 1 + 4;
        }
        if (ShapeType != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ShapeType);
        }
        size += size_.CalculateSize(_repeated_size_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(EntityEnforceInfo other) {
        if (other == null) {
            return;
        }
        // Only non-zero values overwrite, so merging a message whose field is zero never clears a
        // value already set here.
        if (other.EnforceType != 0) {
            EnforceType = other.EnforceType;
        }
        if (other.EnforceSpeed != 0F) {
            EnforceSpeed = other.EnforceSpeed;
        }
        if (other.EnforceDir != 0F) {
            EnforceDir = other.EnforceDir;
        }
        if (other.ShapeType != 0) {
            ShapeType = other.ShapeType;
        }
        // List entries from the other message are appended after the existing ones rather than
        // replacing them.
        size_.Add(other.size_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            // An end-group tag stops parsing here, as in the message above.
            if ((tag & 7) == 4) {
                return;
            }
            switch(tag) {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    // Stored through the property, so a later occurrence of the same tag replaces
                    // the earlier value (last one wins).
                    EnforceType = input.ReadInt32();
                    break;
                }
                case 21: {
                    // Reads exactly 4 bytes, matching wire type 5 in tag 21.
                    EnforceSpeed = input.ReadFloat();
                    break;
                }
                case 29: {
                    // Tag 29 is also a fixed 4-byte float, read the same way as tag 21.
                    EnforceDir = input.ReadFloat();
                    break;
                }
                case 32: {
                    // Like field 1, a repeated occurrence of tag 32 simply overwrites the earlier
                    // value.
                    ShapeType = input.ReadInt32();
                    break;
                }
                // Tag 42 is the packed form and tag 45 is field 5 with wire type 5, a single
                // unpacked float; accepting both lets either encoding of the list parse.
                case 42:
                case 45: {
                    // The codec reads a whole packed block or one single float depending on the
                    // tag, appending to existing entries either way.
                    size_.AddEntriesFrom(ref input, _repeated_size_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// Message whose only declared field, number 1, is a repeated list of 64-bit signed ids.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class BeEnforcedBy : pb::IMessage<BeEnforcedBy>
    , pb::IBufferMessage
{
    private static readonly pb::MessageParser<BeEnforcedBy> _parser = new pb::MessageParser<BeEnforcedBy>(() => new BeEnforcedBy());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>Field number for the "BeEnforcedUids" field.</summary>
    public const int BeEnforcedUidsFieldNumber = 1;
    /// <summary>
    /// Tag 10 selects the packed form, so ids are varints inside one length-delimited block. For
    /// example, ids 1, 2 and 300 take 1 + 1 + 2 = 4 bytes, plus 1 tag byte and 1 length byte,
    /// giving 6.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_beEnforcedUids_codec
        = pb::FieldCodec.ForInt64(10);
    /// <summary>
    /// As with the other lists, this instance is exposed directly by the getter and is only
    /// replaced in the copy constructor.
    /// </summary>
    private readonly pbc::RepeatedField<long> beEnforcedUids_ = [];
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<BeEnforcedBy> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.MGSceneReflection.Descriptor.MessageTypes[34]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BeEnforcedBy() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BeEnforcedBy(BeEnforcedBy other) : this() {
        // The copy gets its own list, so changing ids on either instance leaves the other as it
        // was.
        beEnforcedUids_ = other.beEnforcedUids_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BeEnforcedBy Clone() {
        return new BeEnforcedBy(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<long> BeEnforcedUids {
        get { return beEnforcedUids_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
        return Equals(other as BeEnforcedBy);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(BeEnforcedBy other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        // Ids must match in count, value and order; the same ids in another order make the
        // messages unequal.
        if(!beEnforcedUids_.Equals(other.beEnforcedUids_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
        int hash = 1;
        hash ^= beEnforcedUids_.GetHashCode();
        if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // An empty list writes nothing, so a message with no ids and no unknown fields serializes
        // to zero bytes.
        beEnforcedUids_.WriteTo(ref output, _repeated_beEnforcedUids_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
        int size = 0;
        // Must agree with the packed write above; a negative id costs 10 varint bytes.
        size += beEnforcedUids_.CalculateSize(_repeated_beEnforcedUids_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(BeEnforcedBy other) {
        if (other == null) {
            return;
        }
        // Ids are appended without removing duplicates, so merging a message into itself doubles
        // the list.
        beEnforcedUids_.Add(other.beEnforcedUids_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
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
                // Tag 8 is field 1 as a single unpacked varint and tag 10 is the packed block;
                // both append to the same list.
                case 8:
                case 10: {
                    beEnforcedUids_.AddEntriesFrom(ref input, _repeated_beEnforcedUids_codec);
                    break;
                }
            }
        }
    }

}

#endregion

}

#endregion Designer generated code
