using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class PublicOnlineHourInfo : IMessage<PublicOnlineHourInfo>, IEquatable<PublicOnlineHourInfo>, IDeepCloneable<PublicOnlineHourInfo>, IBufferMessage
{
    public const int HourIdFieldNumber = 1;
    public const int MaxOnlineNumFieldNumber = 2;
    public const int MinOnlineNumFieldNumber = 3;

    private static readonly MessageParser<PublicOnlineHourInfo> _parser = new(() => new PublicOnlineHourInfo());
    private UnknownFieldSet? _unknownFields;

    public PublicOnlineHourInfo()
    {
    }

    public PublicOnlineHourInfo(PublicOnlineHourInfo other) : this()
    {
        HourId = other.HourId;
        MaxOnlineNum = other.MaxOnlineNum;
        MinOnlineNum = other.MinOnlineNum;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<PublicOnlineHourInfo> Parser => _parser;
    public static MessageDescriptor Descriptor => MGPublicServerReflection.Descriptor.MessageTypes[13];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    public long HourId { get; set; }
    public long MaxOnlineNum { get; set; }
    public long MinOnlineNum { get; set; }

    public PublicOnlineHourInfo Clone() => new(this);

    public override bool Equals(object? other) => Equals(other as PublicOnlineHourInfo);

    public bool Equals(PublicOnlineHourInfo? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (HourId != other.HourId) return false;
        if (MaxOnlineNum != other.MaxOnlineNum) return false;
        if (MinOnlineNum != other.MinOnlineNum) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (HourId != 0L) hash ^= HourId.GetHashCode();
        if (MaxOnlineNum != 0L) hash ^= MaxOnlineNum.GetHashCode();
        if (MinOnlineNum != 0L) hash ^= MinOnlineNum.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (HourId != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(HourId);
        }
        if (MaxOnlineNum != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(MaxOnlineNum);
        }
        if (MinOnlineNum != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(MinOnlineNum);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (HourId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(HourId);
        if (MaxOnlineNum != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(MaxOnlineNum);
        if (MinOnlineNum != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(MinOnlineNum);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(PublicOnlineHourInfo? other)
    {
        if (other is null) return;
        if (other.HourId != 0L) HourId = other.HourId;
        if (other.MaxOnlineNum != 0L) MaxOnlineNum = other.MaxOnlineNum;
        if (other.MinOnlineNum != 0L) MinOnlineNum = other.MinOnlineNum;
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
                case 8:
                    HourId = input.ReadInt64();
                    break;
                case 16:
                    MaxOnlineNum = input.ReadInt64();
                    break;
                case 24:
                    MinOnlineNum = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
[DebuggerNonUserCode]
[GeneratedCode("protoc", null)]
public sealed class FirstPassRecord : IMessage<FirstPassRecord>, IEquatable<FirstPassRecord>, IDeepCloneable<FirstPassRecord>, IBufferMessage
{
    public const int LayerFieldNumber = 1;
    public const int PlayerIdFieldNumber = 2;
    public const int PlayerNameFieldNumber = 3;
    public const int PassTimeFieldNumber = 4;
    public const int RecordTimeFieldNumber = 5;
    public const int HeadImageFieldNumber = 6;
    public const int JobFieldNumber = 7;
    public const int GenderFieldNumber = 8;

    private static readonly MessageParser<FirstPassRecord> _parser = new(() => new FirstPassRecord());
    private UnknownFieldSet? _unknownFields;
    private string playerName = "";

    public FirstPassRecord()
    {
    }

    public FirstPassRecord(FirstPassRecord other) : this()
    {
        Layer = other.Layer;
        PlayerId = other.PlayerId;
        playerName = other.playerName;
        PassTime = other.PassTime;
        RecordTime = other.RecordTime;
        HeadImage = other.HeadImage;
        Job = other.Job;
        Gender = other.Gender;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<FirstPassRecord> Parser => _parser;
    public static MessageDescriptor Descriptor => MGPublicServerReflection.Descriptor.MessageTypes[14];
    MessageDescriptor IMessage.Descriptor => Descriptor;

    public long Layer { get; set; }
    public long PlayerId { get; set; }

    public string PlayerName
    {
        get => playerName;
        set => playerName = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public long PassTime { get; set; }
    public long RecordTime { get; set; }
    public int HeadImage { get; set; }
    public int Job { get; set; }
    public int Gender { get; set; }

    public FirstPassRecord Clone() => new(this);

    public override bool Equals(object? other) => Equals(other as FirstPassRecord);

    public bool Equals(FirstPassRecord? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Layer != other.Layer) return false;
        if (PlayerId != other.PlayerId) return false;
        if (PlayerName != other.PlayerName) return false;
        if (PassTime != other.PassTime) return false;
        if (RecordTime != other.RecordTime) return false;
        if (HeadImage != other.HeadImage) return false;
        if (Job != other.Job) return false;
        if (Gender != other.Gender) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (Layer != 0L) hash ^= Layer.GetHashCode();
        if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
        if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
        if (PassTime != 0L) hash ^= PassTime.GetHashCode();
        if (RecordTime != 0L) hash ^= RecordTime.GetHashCode();
        if (HeadImage != 0) hash ^= HeadImage.GetHashCode();
        if (Job != 0) hash ^= Job.GetHashCode();
        if (Gender != 0) hash ^= Gender.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Layer != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(Layer);
        }
        if (PlayerId != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(PlayerId);
        }
        if (PlayerName.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(PlayerName);
        }
        if (PassTime != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(PassTime);
        }
        if (RecordTime != 0L)
        {
            output.WriteRawTag(40);
            output.WriteInt64(RecordTime);
        }
        if (HeadImage != 0)
        {
            output.WriteRawTag(48);
            output.WriteInt32(HeadImage);
        }
        if (Job != 0)
        {
            output.WriteRawTag(56);
            output.WriteInt32(Job);
        }
        if (Gender != 0)
        {
            output.WriteRawTag(64);
            output.WriteInt32(Gender);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (Layer != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(Layer);
        if (PlayerId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(PlayerId);
        if (PlayerName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(PlayerName);
        if (PassTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(PassTime);
        if (RecordTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(RecordTime);
        if (HeadImage != 0) size += 1 + CodedOutputStream.ComputeInt32Size(HeadImage);
        if (Job != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Job);
        if (Gender != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Gender);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(FirstPassRecord? other)
    {
        if (other is null) return;
        if (other.Layer != 0L) Layer = other.Layer;
        if (other.PlayerId != 0L) PlayerId = other.PlayerId;
        if (other.PlayerName.Length != 0) PlayerName = other.PlayerName;
        if (other.PassTime != 0L) PassTime = other.PassTime;
        if (other.RecordTime != 0L) RecordTime = other.RecordTime;
        if (other.HeadImage != 0) HeadImage = other.HeadImage;
        if (other.Job != 0) Job = other.Job;
        if (other.Gender != 0) Gender = other.Gender;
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
                case 8:
                    Layer = input.ReadInt64();
                    break;
                case 16:
                    PlayerId = input.ReadInt64();
                    break;
                case 26:
                    PlayerName = input.ReadString();
                    break;
                case 32:
                    PassTime = input.ReadInt64();
                    break;
                case 40:
                    RecordTime = input.ReadInt64();
                    break;
                case 48:
                    HeadImage = input.ReadInt32();
                    break;
                case 56:
                    Job = input.ReadInt32();
                    break;
                case 64:
                    Gender = input.ReadInt32();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
