/*
 * Defines three protobuf message types from the MGCommon descriptor set. Each type can parse
 * itself from the binary wire format, write itself back, compare by value, clone itself, and merge
 * with another instance. DungeonStatisticsRes holds a result code and a long-keyed map of
 * DungeonStatisticsInfo. Each DungeonStatisticsInfo holds a map id, a list of DungeonRoleInfo and
 * three long-keyed maps of other messages, while ExtraValueData holds one long and a list of
 * longs. For each type, the public WriteTo and MergeFrom(CodedInputStream) hand off to the
 * library, which calls back into the explicit IBufferMessage InternalWriteTo and
 * InternalMergeFrom. CalculateSize has to count exactly what InternalWriteTo emits, because the
 * library relies on it for buffer sizes and length prefixes.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg;

/// <summary>
/// Message with field 1 as a long map id, field 2 as a repeated DungeonRoleInfo, and fields 3 to 5
/// as maps keyed by long. The debugger display shows the JSON text produced by ToString.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DungeonStatisticsInfo : IMessage<DungeonStatisticsInfo>, IMessage, System.IEquatable<DungeonStatisticsInfo>, IDeepCloneable<DungeonStatisticsInfo>, IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty instance, which InternalMergeFrom
    /// then fills.
    /// </summary>
    private static readonly MessageParser<DungeonStatisticsInfo> _parser = new MessageParser<DungeonStatisticsInfo>(() => new DungeonStatisticsInfo());
    /// <summary>
    /// Holds any field read with a tag this type does not recognise, so it survives a read and
    /// write round trip; it stays null until the first such field arrives.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DungeonStatisticsInfo> Parser => _parser;

    /// <summary>
    /// Picks the descriptor by its position in MGCommonReflection's message list, so it depends on
    /// the order in which that list registers message types.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGCommonReflection.Descriptor.MessageTypes[79];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsInfo() { }

    /// <summary>
    /// Copies the scalar directly and calls Clone on each collection and on the unknown fields, so
    /// the new instance gets its own containers instead of sharing those of other.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsInfo(DungeonStatisticsInfo other) : this()
    {
        dungeonMapId_ = other.dungeonMapId_;
        dungeonRolesInfo_ = other.dungeonRolesInfo_.Clone();
        dungeonGuildGvGInfos_ = other.dungeonGuildGvGInfos_.Clone();
        dungeonReportSpecialData_ = other.dungeonReportSpecialData_.Clone();
        dungeonTitleData_ = other.dungeonTitleData_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsInfo Clone() => new DungeonStatisticsInfo(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long DungeonMapId { get => dungeonMapId_; set => dungeonMapId_ = value; }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.RepeatedField<DungeonRoleInfo> DungeonRolesInfo => dungeonRolesInfo_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.MapField<long, DungeonGuildGvGInfo> DungeonGuildGvGInfos => dungeonGuildGvGInfos_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.MapField<long, DungeonReportSpecialData> DungeonReportSpecialData => dungeonReportSpecialData_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.MapField<long, DungeonTitleData> DungeonTitleData => dungeonTitleData_;

    /// <summary>
    /// The as cast turns any argument of another type into null, and the typed overload answers
    /// null with false.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DungeonStatisticsInfo);

    /// <summary>
    /// Checks fields in order and returns at the first difference; collections compare their
    /// entries through their own Equals. Unknown fields are compared too, so two messages that
    /// differ only in unrecognised data are not equal.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DungeonStatisticsInfo other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (DungeonMapId != other.DungeonMapId)
            return false;
        if (!dungeonRolesInfo_.Equals(other.dungeonRolesInfo_))
            return false;
        if (!DungeonGuildGvGInfos.Equals(other.DungeonGuildGvGInfos))
            return false;
        if (!DungeonReportSpecialData.Equals(other.DungeonReportSpecialData))
            return false;
        if (!DungeonTitleData.Equals(other.DungeonTitleData))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in every part that Equals checks, so equal messages give equal hashes.
    /// A zero map id is skipped, matching how the write path treats zero as absent.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (DungeonMapId != 0L)
            hash ^= DungeonMapId.GetHashCode();
        hash ^= dungeonRolesInfo_.GetHashCode();
        hash ^= DungeonGuildGvGInfos.GetHashCode();
        hash ^= DungeonReportSpecialData.GetHashCode();
        hash ^= DungeonTitleData.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

    /// <summary>
    /// Writes fields in ascending field-number order. Tag byte 8 is field 1 with varint wire type,
    /// (1 &lt;&lt; 3) | 0. A zero id is left out entirely and a reader then sees the default. The
    /// list and the maps write nothing when empty, and unknown fields are written last.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (DungeonMapId != 0L) {
            output.WriteRawTag((byte)8);
            output.WriteInt64(DungeonMapId);
        }
        dungeonRolesInfo_.WriteTo(ref output, _repeated_dungeonRolesInfo_codec);
        dungeonGuildGvGInfos_.WriteTo(ref output, _map_dungeonGuildGvGInfos_codec);
        dungeonReportSpecialData_.WriteTo(ref output, _map_dungeonReportSpecialData_codec);
        dungeonTitleData_.WriteTo(ref output, _map_dungeonTitleData_codec);
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    /// <summary>
    /// Mirrors InternalWriteTo byte for byte. For example, an id of 300 costs 1 tag byte plus 2
    /// varint bytes, 3 in all, while any negative id takes 10 varint bytes. The collections add
    /// their own tags and length prefixes using the same codecs as the write path.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (DungeonMapId != 0L)
            size += 1 + CodedOutputStream.ComputeInt64Size(DungeonMapId);
        size += dungeonRolesInfo_.CalculateSize(_repeated_dungeonRolesInfo_codec);
        size += dungeonGuildGvGInfos_.CalculateSize(_map_dungeonGuildGvGInfos_codec);
        size += dungeonReportSpecialData_.CalculateSize(_map_dungeonReportSpecialData_codec);
        size += dungeonTitleData_.CalculateSize(_map_dungeonTitleData_codec);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A null other is ignored. A non-zero map id in other overwrites this one, and roles from
    /// other are appended after the existing ones. Map entries from other replace entries with the
    /// same key, and keys found only here are kept.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DungeonStatisticsInfo other)
    {
        if (other == null)
            return;
        if (other.DungeonMapId != 0L)
            DungeonMapId = other.DungeonMapId;
        dungeonRolesInfo_.Add((IEnumerable<DungeonRoleInfo>)other.dungeonRolesInfo_);
        dungeonGuildGvGInfos_.MergeFrom((IDictionary<long, DungeonGuildGvGInfo>)other.dungeonGuildGvGInfos_);
        dungeonReportSpecialData_.MergeFrom((IDictionary<long, DungeonReportSpecialData>)other.dungeonReportSpecialData_);
        dungeonTitleData_.MergeFrom((IDictionary<long, DungeonTitleData>)other.dungeonTitleData_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Parses into this instance without clearing it first, so fields already set are merged with
    /// what the stream supplies.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

    /// <summary>
    /// Reads tags until ReadTag returns 0, at the end of input or of the current length-limited
    /// message. Wire type 4 (end group) stops this message so that an enclosing group can resume.
    /// Every other unrecognised tag is stored in the unknown fields instead of being dropped.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0U) {
            if ((tag & 7U) == 4U)
                return;
            switch (tag) {
                // Each tag is the field number shifted left 3 plus the wire type. 8 is field 1 as
                // a varint; 18, 26, 34 and 42 are fields 2 to 5, each length-delimited.
                case 8:
                    DungeonMapId = input.ReadInt64();
                    continue;
                case 18:
                    dungeonRolesInfo_.AddEntriesFrom(ref input, _repeated_dungeonRolesInfo_codec);
                    continue;
                case 26:
                    // Each map entry arrives as its own length-delimited record, with key tag 8
                    // and value tag 18 inside it; if a key repeats, the later value is the one
                    // kept.
                    dungeonGuildGvGInfos_.AddEntriesFrom(ref input, _map_dungeonGuildGvGInfos_codec);
                    continue;
                case 34:
                    dungeonReportSpecialData_.AddEntriesFrom(ref input, _map_dungeonReportSpecialData_codec);
                    continue;
                case 42:
                    dungeonTitleData_.AddEntriesFrom(ref input, _map_dungeonTitleData_codec);
                    continue;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    continue;
            }
        }
    }

    /// <summary>
    /// Field numbers from the schema; they make up the upper bits of the tags used in the read
    /// switch and the write path.
    /// </summary>
    public const int DungeonMapIdFieldNumber = 1;
    private long dungeonMapId_;
    public const int DungeonRolesInfoFieldNumber = 2;
    private readonly Google.Protobuf.Collections.RepeatedField<DungeonRoleInfo> dungeonRolesInfo_ = new Google.Protobuf.Collections.RepeatedField<DungeonRoleInfo>();
    public const int DungeonGuildGvGInfosFieldNumber = 3;
    private readonly Google.Protobuf.Collections.MapField<long, DungeonGuildGvGInfo> dungeonGuildGvGInfos_ = new Google.Protobuf.Collections.MapField<long, DungeonGuildGvGInfo>();
    public const int DungeonReportSpecialDataFieldNumber = 4;
    private readonly Google.Protobuf.Collections.MapField<long, DungeonReportSpecialData> dungeonReportSpecialData_ = new Google.Protobuf.Collections.MapField<long, DungeonReportSpecialData>();
    public const int DungeonTitleDataFieldNumber = 5;
    private readonly Google.Protobuf.Collections.MapField<long, DungeonTitleData> dungeonTitleData_ = new Google.Protobuf.Collections.MapField<long, DungeonTitleData>();
    /// <summary>
    /// Uses tag 18, the same tag as the matching read case, so each role is written as its own
    /// length-delimited record.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<DungeonRoleInfo> _repeated_dungeonRolesInfo_codec = FieldCodec.ForMessage<DungeonRoleInfo>(18U, DungeonRoleInfo.Parser);
    /// <summary>
    /// A map codec takes a key codec (tag 8, default 0), a value codec (tag 18) and the outer field
    /// tag. Here that outer tag is 26 for field 3, and the next two codecs use 34 and 42 for fields
    /// 4 and 5.
    /// </summary>
    private static readonly Google.Protobuf.Collections.MapField<long, DungeonGuildGvGInfo>.Codec _map_dungeonGuildGvGInfos_codec = new Google.Protobuf.Collections.MapField<long, DungeonGuildGvGInfo>.Codec(FieldCodec.ForInt64(8U, 0L), FieldCodec.ForMessage<DungeonGuildGvGInfo>(18U, DungeonGuildGvGInfo.Parser), 26U);
    private static readonly Google.Protobuf.Collections.MapField<long, DungeonReportSpecialData>.Codec _map_dungeonReportSpecialData_codec = new Google.Protobuf.Collections.MapField<long, DungeonReportSpecialData>.Codec(FieldCodec.ForInt64(8U, 0L), FieldCodec.ForMessage<DungeonReportSpecialData>(18U, Romsg.DungeonReportSpecialData.Parser), 34U);
    private static readonly Google.Protobuf.Collections.MapField<long, DungeonTitleData>.Codec _map_dungeonTitleData_codec = new Google.Protobuf.Collections.MapField<long, DungeonTitleData>.Codec(FieldCodec.ForInt64(8U, 0L), FieldCodec.ForMessage<DungeonTitleData>(18U, Romsg.DungeonTitleData.Parser), 42U);
}

/// <summary>
/// Reply message with an int32 result in field 1 and, in field 2, a map from long keys to
/// DungeonStatisticsInfo; its descriptor is taken by position from the same list.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class DungeonStatisticsRes : IMessage<DungeonStatisticsRes>, IMessage, System.IEquatable<DungeonStatisticsRes>, IDeepCloneable<DungeonStatisticsRes>, IBufferMessage
{
    private static readonly MessageParser<DungeonStatisticsRes> _parser = new MessageParser<DungeonStatisticsRes>(() => new DungeonStatisticsRes());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<DungeonStatisticsRes> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGCommonReflection.Descriptor.MessageTypes[80];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsRes() { }

    /// <summary>
    /// Copies the result and gives the new instance its own cloned map and unknown fields.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsRes(DungeonStatisticsRes other) : this()
    {
        result_ = other.result_;
        dungeonRolesInfo_ = other.dungeonRolesInfo_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public DungeonStatisticsRes Clone() => new DungeonStatisticsRes(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int Result { get => result_; set => result_ = value; }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.MapField<long, DungeonStatisticsInfo> DungeonRolesInfo => dungeonRolesInfo_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DungeonStatisticsRes);

    /// <summary>
    /// Compares the result first, then the map by its entries, then the unknown fields.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(DungeonStatisticsRes other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (Result != other.Result)
            return false;
        if (!DungeonRolesInfo.Equals(other.DungeonRolesInfo))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// A zero result adds nothing to the hash, in step with the write path leaving zero off the
    /// wire.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Result != 0)
            hash ^= Result.GetHashCode();
        hash ^= DungeonRolesInfo.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

    /// <summary>
    /// Tag 8 again marks field 1 as a varint, this time written as int32. A reply with result 0, an
    /// empty map and no unknown fields serialises to zero bytes.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Result != 0) {
            output.WriteRawTag((byte)8);
            output.WriteInt32(Result);
        }
        dungeonRolesInfo_.WriteTo(ref output, _map_dungeonRolesInfo_codec);
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    /// <summary>
    /// ComputeInt32Size sign-extends negative values, so a result of -1 costs 10 varint bytes plus
    /// the tag, 11 bytes in all.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (Result != 0)
            size += 1 + CodedOutputStream.ComputeInt32Size(Result);
        size += dungeonRolesInfo_.CalculateSize(_map_dungeonRolesInfo_codec);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A non-zero result from other wins. Map entries from other overwrite entries with the same
    /// key, and other keys are left as they are.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(DungeonStatisticsRes other)
    {
        if (other == null)
            return;
        if (other.Result != 0)
            Result = other.Result;
        dungeonRolesInfo_.MergeFrom((IDictionary<long, DungeonStatisticsInfo>)other.dungeonRolesInfo_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

    /// <summary>
    /// Only tags 8 and 18 are handled here; anything else is stored in the unknown fields, and an
    /// end-group tag stops the loop.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0U) {
            if ((tag & 7U) == 4U)
                return;
            switch (tag) {
                case 8:
                    Result = input.ReadInt32();
                    continue;
                case 18:
                    dungeonRolesInfo_.AddEntriesFrom(ref input, _map_dungeonRolesInfo_codec);
                    continue;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    continue;
            }
        }
    }

    public const int ResultFieldNumber = 1;
    private int result_;
    public const int DungeonRolesInfoFieldNumber = 2;
    private readonly Google.Protobuf.Collections.MapField<long, DungeonStatisticsInfo> dungeonRolesInfo_ = new Google.Protobuf.Collections.MapField<long, DungeonStatisticsInfo>();
    /// <summary>
    /// The outer tag for field 2 is 18, and each entry uses key tag 8 and value tag 18 inside its
    /// own record. The same numbers therefore appear at two nesting levels without clashing.
    /// </summary>
    private static readonly Google.Protobuf.Collections.MapField<long, DungeonStatisticsInfo>.Codec _map_dungeonRolesInfo_codec = new Google.Protobuf.Collections.MapField<long, DungeonStatisticsInfo>.Codec(FieldCodec.ForInt64(8U, 0L), FieldCodec.ForMessage<DungeonStatisticsInfo>(18U, DungeonStatisticsInfo.Parser), 18U);
}

/// <summary>
/// Holds a single long in field 1 and a list of longs in field 2; its descriptor is taken from the
/// next position in the list.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class ExtraValueData : IMessage<ExtraValueData>, IMessage, System.IEquatable<ExtraValueData>, IDeepCloneable<ExtraValueData>, IBufferMessage
{
    private static readonly MessageParser<ExtraValueData> _parser = new MessageParser<ExtraValueData>(() => new ExtraValueData());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<ExtraValueData> Parser => _parser;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGCommonReflection.Descriptor.MessageTypes[81];

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ExtraValueData() { }

    /// <summary>
    /// Copies the single long and gives the new instance its own clone of the list and of the
    /// unknown fields.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ExtraValueData(ExtraValueData other) : this()
    {
        longValue_ = other.longValue_;
        longListValue_ = other.longListValue_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ExtraValueData Clone() => new ExtraValueData(this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long LongValue { get => longValue_; set => longValue_ = value; }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public Google.Protobuf.Collections.RepeatedField<long> LongListValue => longListValue_;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as ExtraValueData);

    /// <summary>
    /// The list is compared element by element in order, so [1, 2] and [2, 1] are not equal.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(ExtraValueData other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (LongValue != other.LongValue)
            return false;
        if (!longListValue_.Equals(other.longListValue_))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// A zero LongValue is skipped, matching the write path; the list's hash is always folded in,
    /// even when the list is empty.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (LongValue != 0L)
            hash ^= LongValue.GetHashCode();
        hash ^= longListValue_.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString((IMessage)this);

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage((IMessage)this);

    /// <summary>
    /// The list codec was built with tag 18, so the longs are written packed as one tag, one
    /// length, then the varints back to back. For example, [1, 300] becomes tag 18, length 3, the
    /// single byte for 1, then the two bytes for 300.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (LongValue != 0L) {
            output.WriteRawTag((byte)8);
            output.WriteInt64(LongValue);
        }
        longListValue_.WriteTo(ref output, _repeated_longListValue_codec);
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    /// <summary>
    /// For the list [1, 300], this adds 5 bytes: the tag, the length byte and 3 data bytes. A
    /// non-zero LongValue adds 1 tag byte plus its varint length.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (LongValue != 0L)
            size += 1 + CodedOutputStream.ComputeInt64Size(LongValue);
        size += longListValue_.CalculateSize(_repeated_longListValue_codec);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Longs from other are appended after the existing ones, duplicates included, and a non-zero
    /// LongValue from other replaces the current one.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(ExtraValueData other)
    {
        if (other == null)
            return;
        if (other.LongValue != 0L)
            LongValue = other.LongValue;
        longListValue_.Add((IEnumerable<long>)other.longListValue_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage((IMessage)this);

    /// <summary>
    /// Reads field 1 as a single varint and field 2 in either of its two encodings; everything else
    /// goes to the unknown fields.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0U) {
            if ((tag & 7U) == 4U)
                return;
            switch (tag) {
                case 8:
                    LongValue = input.ReadInt64();
                    continue;
                // Tag 16 is field 2 as one unpacked varint and tag 18 is field 2 packed, so the
                // reader accepts data written either way, and AddEntriesFrom picks the decoding
                // from the tag.
                case 16:
                case 18:
                    longListValue_.AddEntriesFrom(ref input, _repeated_longListValue_codec);
                    continue;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    continue;
            }
        }
    }

    /// <summary>
    /// Field numbers matching tags 8 and 16 or 18 in the read switch.
    /// </summary>
    public const int LongValueFieldNumber = 1;
    private long longValue_;
    public const int LongListValueFieldNumber = 2;
    private readonly Google.Protobuf.Collections.RepeatedField<long> longListValue_ = new Google.Protobuf.Collections.RepeatedField<long>();
    /// <summary>
    /// Built from tag 18 (length-delimited), which makes the write path emit the repeated int64 in
    /// packed form.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<long> _repeated_longListValue_codec = FieldCodec.ForInt64(18U);
}
