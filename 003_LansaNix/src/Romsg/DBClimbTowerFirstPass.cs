using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class DBClimbTowerFirstPass : IMessage<DBClimbTowerFirstPass>, IEquatable<DBClimbTowerFirstPass>, IDeepCloneable<DBClimbTowerFirstPass>, IBufferMessage
{
    public const int Ro3DefineSaveVersionFieldNumber = 9999;
    public const int Ro3DefineDbTermFieldNumber = 10000;
    public const int RecordMapFieldNumber = 1;

    private static readonly MessageParser<DBClimbTowerFirstPass> _parser = new(() => new DBClimbTowerFirstPass());
    private static readonly MapField<long, FirstPassRecord>.Codec _map_recordMap_codec =
        new(FieldCodec.ForInt64(8u, 0L), FieldCodec.ForMessage(18u, FirstPassRecord.Parser), 10u);

    private UnknownFieldSet? _unknownFields;
    private readonly MapField<long, FirstPassRecord> recordMap = new();

    public DBClimbTowerFirstPass()
    {
    }

    public DBClimbTowerFirstPass(DBClimbTowerFirstPass other) : this()
    {
        Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
        Ro3DefineDbTerm = other.Ro3DefineDbTerm;
        recordMap = other.recordMap.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<DBClimbTowerFirstPass> Parser => _parser;
    public static MessageDescriptor Descriptor => MGPublicServerReflection.Descriptor.MessageTypes[15];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    public long Ro3DefineSaveVersion { get; set; }
    public long Ro3DefineDbTerm { get; set; }
    public MapField<long, FirstPassRecord> RecordMap => recordMap;

    public DBClimbTowerFirstPass Clone() => new(this);

    public override bool Equals(object? other) => Equals(other as DBClimbTowerFirstPass);

    public bool Equals(DBClimbTowerFirstPass? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
        if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
        if (!RecordMap.Equals(other.RecordMap)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
        if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
        hash ^= RecordMap.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        recordMap.WriteTo(ref output, _map_recordMap_codec);
        if (Ro3DefineSaveVersion != 0L)
        {
            output.WriteRawTag(248, 240, 4);
            output.WriteInt64(Ro3DefineSaveVersion);
        }
        if (Ro3DefineDbTerm != 0L)
        {
            output.WriteRawTag(128, 241, 4);
            output.WriteInt64(Ro3DefineDbTerm);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (Ro3DefineSaveVersion != 0L) size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
        if (Ro3DefineDbTerm != 0L) size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
        size += recordMap.CalculateSize(_map_recordMap_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(DBClimbTowerFirstPass? other)
    {
        if (other is null) return;
        if (other.Ro3DefineSaveVersion != 0L) Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
        if (other.Ro3DefineDbTerm != 0L) Ro3DefineDbTerm = other.Ro3DefineDbTerm;
        recordMap.MergeFrom(other.recordMap);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0u)
        {
            if ((tag & 7u) == 4u) return;
            switch (tag)
            {
                case 10:
                    recordMap.AddEntriesFrom(ref input, _map_recordMap_codec);
                    break;
                case 79992:
                    Ro3DefineSaveVersion = input.ReadInt64();
                    break;
                case 80000:
                    Ro3DefineDbTerm = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
