using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class PlayerBanNotify : IMessage<PlayerBanNotify>, IEquatable<PlayerBanNotify>, IDeepCloneable<PlayerBanNotify>, IBufferMessage
{
    private static readonly MessageParser<PlayerBanNotify> _parser = new MessageParser<PlayerBanNotify>(() => new PlayerBanNotify());
    private UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<PlayerBanNotify> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MGCommonReflection.Descriptor.MessageTypes[129]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerBanNotify()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerBanNotify(PlayerBanNotify other) : this()
    {
        banType_ = other.banType_;
        banEndTime_ = other.banEndTime_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerBanNotify Clone()
    {
        return new PlayerBanNotify(this);
    }

    public const int BanTypeFieldNumber = 1;
    private PlayerBanType banType_;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerBanType BanType
    {
        get { return banType_; }
        set { banType_ = value; }
    }

    public const int BanEndTimeFieldNumber = 2;
    private long banEndTime_;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BanEndTime
    {
        get { return banEndTime_; }
        set { banEndTime_ = value; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as PlayerBanNotify);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PlayerBanNotify other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (BanType != other.BanType) return false;
        if (BanEndTime != other.BanEndTime) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (BanType != default(PlayerBanType)) hash ^= BanType.GetHashCode();
        if (BanEndTime != 0L) hash ^= BanEndTime.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (BanType != default(PlayerBanType))
        {
            output.WriteRawTag(8);
            output.WriteEnum((int)BanType);
        }
        if (BanEndTime != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(BanEndTime);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (BanType != default(PlayerBanType))
        {
            size += 1 + CodedOutputStream.ComputeEnumSize((int)BanType);
        }
        if (BanEndTime != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(BanEndTime);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PlayerBanNotify other)
    {
        if (other == null)
        {
            return;
        }
        if (other.BanType != default(PlayerBanType))
        {
            BanType = other.BanType;
        }
        if (other.BanEndTime != 0L)
        {
            BanEndTime = other.BanEndTime;
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                {
                    BanType = (PlayerBanType)input.ReadEnum();
                    break;
                }
                case 16:
                {
                    BanEndTime = input.ReadInt64();
                    break;
                }
            }
        }
    }
}

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class PlayerKickNotify : IMessage<PlayerKickNotify>, IEquatable<PlayerKickNotify>, IDeepCloneable<PlayerKickNotify>, IBufferMessage
{
    private static readonly MessageParser<PlayerKickNotify> _parser = new MessageParser<PlayerKickNotify>(() => new PlayerKickNotify());
    private UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<PlayerKickNotify> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MGCommonReflection.Descriptor.MessageTypes[130]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerKickNotify()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerKickNotify(PlayerKickNotify other) : this()
    {
        errorCode_ = other.errorCode_;
        banNotify_ = other.banNotify_ != null ? other.banNotify_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerKickNotify Clone()
    {
        return new PlayerKickNotify(this);
    }

    public const int ErrorCodeFieldNumber = 1;
    private int errorCode_;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ErrorCode
    {
        get { return errorCode_; }
        set { errorCode_ = value; }
    }

    public const int BanNotifyFieldNumber = 2;
    private PlayerBanNotify banNotify_;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerBanNotify BanNotify
    {
        get { return banNotify_; }
        set { banNotify_ = value; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as PlayerKickNotify);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PlayerKickNotify other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (ErrorCode != other.ErrorCode) return false;
        if (!Equals(BanNotify, other.BanNotify)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (ErrorCode != 0) hash ^= ErrorCode.GetHashCode();
        if (banNotify_ != null) hash ^= BanNotify.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (ErrorCode != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(ErrorCode);
        }
        if (banNotify_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(BanNotify);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (ErrorCode != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(ErrorCode);
        }
        if (banNotify_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(BanNotify);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PlayerKickNotify other)
    {
        if (other == null)
        {
            return;
        }
        if (other.ErrorCode != 0)
        {
            ErrorCode = other.ErrorCode;
        }
        if (other.banNotify_ != null)
        {
            if (banNotify_ == null)
            {
                BanNotify = new PlayerBanNotify();
            }
            BanNotify.MergeFrom(other.BanNotify);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                {
                    ErrorCode = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    if (banNotify_ == null)
                    {
                        BanNotify = new PlayerBanNotify();
                    }
                    input.ReadMessage(BanNotify);
                    break;
                }
            }
        }
    }
}

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class EventParams : IMessage<EventParams>, IEquatable<EventParams>, IDeepCloneable<EventParams>, IBufferMessage
{
    private static readonly MessageParser<EventParams> _parser = new MessageParser<EventParams>(() => new EventParams());
    private UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<EventParams> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MGCommonReflection.Descriptor.MessageTypes[131]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventParams()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventParams(EventParams other) : this()
    {
        intParams_ = other.intParams_.Clone();
        strParams_ = other.strParams_.Clone();
        doubleParams_ = other.doubleParams_.Clone();
        boolParams_ = other.boolParams_.Clone();
        dicParams_ = other.dicParams_.Clone();
        vec3Params_ = other.vec3Params_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventParams Clone()
    {
        return new EventParams(this);
    }

    public const int IntParamsFieldNumber = 1;
    private static readonly FieldCodec<long> _repeated_intParams_codec = FieldCodec.ForInt64(10);
    private readonly RepeatedField<long> intParams_ = new RepeatedField<long>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RepeatedField<long> IntParams
    {
        get { return intParams_; }
    }

    public const int StrParamsFieldNumber = 2;
    private static readonly FieldCodec<string> _repeated_strParams_codec = FieldCodec.ForString(18);
    private readonly RepeatedField<string> strParams_ = new RepeatedField<string>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RepeatedField<string> StrParams
    {
        get { return strParams_; }
    }

    public const int DoubleParamsFieldNumber = 3;
    private static readonly FieldCodec<double> _repeated_doubleParams_codec = FieldCodec.ForDouble(26);
    private readonly RepeatedField<double> doubleParams_ = new RepeatedField<double>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RepeatedField<double> DoubleParams
    {
        get { return doubleParams_; }
    }

    public const int BoolParamsFieldNumber = 4;
    private static readonly FieldCodec<bool> _repeated_boolParams_codec = FieldCodec.ForBool(34);
    private readonly RepeatedField<bool> boolParams_ = new RepeatedField<bool>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RepeatedField<bool> BoolParams
    {
        get { return boolParams_; }
    }

    public const int DicParamsFieldNumber = 5;
    private static readonly MapField<int, int>.Codec _map_dicParams_codec
        = new MapField<int, int>.Codec(FieldCodec.ForInt32(8, 0), FieldCodec.ForInt32(16, 0), 42);
    private readonly MapField<int, int> dicParams_ = new MapField<int, int>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MapField<int, int> DicParams
    {
        get { return dicParams_; }
    }

    public const int Vec3ParamsFieldNumber = 6;
    private static readonly FieldCodec<Vec3> _repeated_vec3Params_codec = FieldCodec.ForMessage(50, Vec3.Parser);
    private readonly RepeatedField<Vec3> vec3Params_ = new RepeatedField<Vec3>();

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RepeatedField<Vec3> Vec3Params
    {
        get { return vec3Params_; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as EventParams);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EventParams other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!intParams_.Equals(other.intParams_)) return false;
        if (!strParams_.Equals(other.strParams_)) return false;
        if (!doubleParams_.Equals(other.doubleParams_)) return false;
        if (!boolParams_.Equals(other.boolParams_)) return false;
        if (!DicParams.Equals(other.DicParams)) return false;
        if (!vec3Params_.Equals(other.vec3Params_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= intParams_.GetHashCode();
        hash ^= strParams_.GetHashCode();
        hash ^= doubleParams_.GetHashCode();
        hash ^= boolParams_.GetHashCode();
        hash ^= DicParams.GetHashCode();
        hash ^= vec3Params_.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        intParams_.WriteTo(ref output, _repeated_intParams_codec);
        strParams_.WriteTo(ref output, _repeated_strParams_codec);
        doubleParams_.WriteTo(ref output, _repeated_doubleParams_codec);
        boolParams_.WriteTo(ref output, _repeated_boolParams_codec);
        dicParams_.WriteTo(ref output, _map_dicParams_codec);
        vec3Params_.WriteTo(ref output, _repeated_vec3Params_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        size += intParams_.CalculateSize(_repeated_intParams_codec);
        size += strParams_.CalculateSize(_repeated_strParams_codec);
        size += doubleParams_.CalculateSize(_repeated_doubleParams_codec);
        size += boolParams_.CalculateSize(_repeated_boolParams_codec);
        size += dicParams_.CalculateSize(_map_dicParams_codec);
        size += vec3Params_.CalculateSize(_repeated_vec3Params_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EventParams other)
    {
        if (other == null)
        {
            return;
        }
        intParams_.Add(other.intParams_);
        strParams_.Add(other.strParams_);
        doubleParams_.Add(other.doubleParams_);
        boolParams_.Add(other.boolParams_);
        dicParams_.MergeFrom(other.dicParams_);
        vec3Params_.Add(other.vec3Params_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                case 8:
                {
                    intParams_.AddEntriesFrom(ref input, _repeated_intParams_codec);
                    break;
                }
                case 18:
                {
                    strParams_.AddEntriesFrom(ref input, _repeated_strParams_codec);
                    break;
                }
                case 26:
                case 25:
                {
                    doubleParams_.AddEntriesFrom(ref input, _repeated_doubleParams_codec);
                    break;
                }
                case 34:
                case 32:
                {
                    boolParams_.AddEntriesFrom(ref input, _repeated_boolParams_codec);
                    break;
                }
                case 42:
                {
                    dicParams_.AddEntriesFrom(ref input, _map_dicParams_codec);
                    break;
                }
                case 50:
                {
                    vec3Params_.AddEntriesFrom(ref input, _repeated_vec3Params_codec);
                    break;
                }
            }
        }
    }
}
