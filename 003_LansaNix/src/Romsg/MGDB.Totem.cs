#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class ShoppingCartItem : IMessage<ShoppingCartItem>, IEquatable<ShoppingCartItem>, IDeepCloneable<ShoppingCartItem>, IBufferMessage
{
    private static readonly MessageParser<ShoppingCartItem> _parser = new(() => new ShoppingCartItem());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<ShoppingCartItem> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[3];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ShoppingCartItem()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ShoppingCartItem(ShoppingCartItem other) : this()
    {
        commodityId_ = other.commodityId_;
        count_ = other.count_;
        addTime_ = other.addTime_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ShoppingCartItem Clone() => new ShoppingCartItem(this);

    public const int CommodityIdFieldNumber = 1;
    private int commodityId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CommodityId
    {
        get => commodityId_;
        set => commodityId_ = value;
    }

    public const int CountFieldNumber = 2;
    private int count_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int Count
    {
        get => count_;
        set => count_ = value;
    }

    public const int AddTimeFieldNumber = 3;
    private long addTime_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long AddTime
    {
        get => addTime_;
        set => addTime_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as ShoppingCartItem);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(ShoppingCartItem other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (CommodityId != other.CommodityId) return false;
        if (Count != other.Count) return false;
        if (AddTime != other.AddTime) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (CommodityId != 0) hash ^= CommodityId.GetHashCode();
        if (Count != 0) hash ^= Count.GetHashCode();
        if (AddTime != 0L) hash ^= AddTime.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (CommodityId != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(CommodityId);
        }
        if (Count != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(Count);
        }
        if (AddTime != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(AddTime);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (CommodityId != 0) size += 1 + CodedOutputStream.ComputeInt32Size(CommodityId);
        if (Count != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Count);
        if (AddTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(AddTime);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(ShoppingCartItem other)
    {
        if (other == null)
            return;
        if (other.CommodityId != 0) CommodityId = other.CommodityId;
        if (other.Count != 0) Count = other.Count;
        if (other.AddTime != 0L) AddTime = other.AddTime;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 8:
                    CommodityId = input.ReadInt32();
                    break;
                case 16:
                    Count = input.ReadInt32();
                    break;
                case 24:
                    AddTime = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBTotemInfo : IMessage<DBTotemInfo>, IEquatable<DBTotemInfo>, IDeepCloneable<DBTotemInfo>, IBufferMessage
{
    private static readonly MessageParser<DBTotemInfo> _parser = new(() => new DBTotemInfo());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<DBTotemInfo> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[5];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBTotemInfo()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBTotemInfo(DBTotemInfo other) : this()
    {
        ro3DefineSyncVersion_ = other.ro3DefineSyncVersion_;
        totemTotalExp_ = other.totemTotalExp_;
        totemPlans_ = other.totemPlans_.Clone();
        currentPlan_ = other.currentPlan_;
        inited_ = other.inited_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBTotemInfo Clone() => new DBTotemInfo(this);

    public const int Ro3DefineSyncVersionFieldNumber = 9998;
    private long ro3DefineSyncVersion_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long Ro3DefineSyncVersion
    {
        get => ro3DefineSyncVersion_;
        set => ro3DefineSyncVersion_ = value;
    }

    public const int TotemTotalExpFieldNumber = 1;
    private long totemTotalExp_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long TotemTotalExp
    {
        get => totemTotalExp_;
        set => totemTotalExp_ = value;
    }

    public const int TotemPlansFieldNumber = 2;
    private static readonly MapField<int, TotemPlan>.Codec _map_totemPlans_codec =
        new(FieldCodec.ForInt32(8, 0), FieldCodec.ForMessage(18, TotemPlan.Parser), 18);
    private readonly MapField<int, TotemPlan> totemPlans_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<int, TotemPlan> TotemPlans => totemPlans_;

    public const int CurrentPlanFieldNumber = 3;
    private int currentPlan_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CurrentPlan
    {
        get => currentPlan_;
        set => currentPlan_ = value;
    }

    public const int InitedFieldNumber = 4;
    private bool inited_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Inited
    {
        get => inited_;
        set => inited_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DBTotemInfo);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(DBTotemInfo other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (Ro3DefineSyncVersion != other.Ro3DefineSyncVersion) return false;
        if (TotemTotalExp != other.TotemTotalExp) return false;
        if (!TotemPlans.Equals(other.TotemPlans)) return false;
        if (CurrentPlan != other.CurrentPlan) return false;
        if (Inited != other.Inited) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Ro3DefineSyncVersion != 0L) hash ^= Ro3DefineSyncVersion.GetHashCode();
        if (TotemTotalExp != 0L) hash ^= TotemTotalExp.GetHashCode();
        hash ^= TotemPlans.GetHashCode();
        if (CurrentPlan != 0) hash ^= CurrentPlan.GetHashCode();
        if (Inited) hash ^= Inited.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (TotemTotalExp != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(TotemTotalExp);
        }
        totemPlans_.WriteTo(ref output, _map_totemPlans_codec);
        if (CurrentPlan != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(CurrentPlan);
        }
        if (Inited)
        {
            output.WriteRawTag(32);
            output.WriteBool(Inited);
        }
        if (Ro3DefineSyncVersion != 0L)
        {
            output.WriteRawTag(240, 240, 4);
            output.WriteInt64(Ro3DefineSyncVersion);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (Ro3DefineSyncVersion != 0L) size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineSyncVersion);
        if (TotemTotalExp != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(TotemTotalExp);
        size += totemPlans_.CalculateSize(_map_totemPlans_codec);
        if (CurrentPlan != 0) size += 1 + CodedOutputStream.ComputeInt32Size(CurrentPlan);
        if (Inited) size += 1 + 1;
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBTotemInfo other)
    {
        if (other == null)
            return;
        if (other.Ro3DefineSyncVersion != 0L) Ro3DefineSyncVersion = other.Ro3DefineSyncVersion;
        if (other.TotemTotalExp != 0L) TotemTotalExp = other.TotemTotalExp;
        totemPlans_.MergeFrom(other.totemPlans_);
        if (other.CurrentPlan != 0) CurrentPlan = other.CurrentPlan;
        if (other.Inited) Inited = other.Inited;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 8:
                    TotemTotalExp = input.ReadInt64();
                    break;
                case 18:
                    totemPlans_.AddEntriesFrom(ref input, _map_totemPlans_codec);
                    break;
                case 24:
                    CurrentPlan = input.ReadInt32();
                    break;
                case 32:
                    Inited = input.ReadBool();
                    break;
                case 79984:
                    Ro3DefineSyncVersion = input.ReadInt64();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TotemPlan : IMessage<TotemPlan>, IEquatable<TotemPlan>, IDeepCloneable<TotemPlan>, IBufferMessage
{
    private static readonly MessageParser<TotemPlan> _parser = new(() => new TotemPlan());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<TotemPlan> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[6];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public TotemPlan()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public TotemPlan(TotemPlan other) : this()
    {
        setUpTotem_ = other.setUpTotem_.Clone();
        planName_ = other.planName_;
        power_ = other.power_ != null ? other.power_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public TotemPlan Clone() => new TotemPlan(this);

    public const int SetUpTotemFieldNumber = 1;
    private static readonly MapField<int, long>.Codec _map_setUpTotem_codec =
        new(FieldCodec.ForInt32(8, 0), FieldCodec.ForInt64(16, 0L), 10);
    private readonly MapField<int, long> setUpTotem_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<int, long> SetUpTotem => setUpTotem_;

    public const int PlanNameFieldNumber = 2;
    private string planName_ = "";

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string PlanName
    {
        get => planName_;
        set => planName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public const int PowerFieldNumber = 3;
    private PowerUnit power_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PowerUnit Power
    {
        get => power_;
        set => power_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as TotemPlan);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(TotemPlan other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (!SetUpTotem.Equals(other.SetUpTotem)) return false;
        if (PlanName != other.PlanName) return false;
        if (!Equals(Power, other.Power)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= SetUpTotem.GetHashCode();
        if (PlanName.Length != 0) hash ^= PlanName.GetHashCode();
        if (power_ != null) hash ^= Power.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        setUpTotem_.WriteTo(ref output, _map_setUpTotem_codec);
        if (PlanName.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(PlanName);
        }
        if (power_ != null)
        {
            output.WriteRawTag(26);
            output.WriteMessage(Power);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        size += setUpTotem_.CalculateSize(_map_setUpTotem_codec);
        if (PlanName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(PlanName);
        if (power_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Power);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(TotemPlan other)
    {
        if (other == null)
            return;
        setUpTotem_.MergeFrom(other.setUpTotem_);
        if (other.PlanName.Length != 0) PlanName = other.PlanName;
        if (other.power_ != null)
        {
            if (power_ == null)
                Power = new PowerUnit();
            Power.MergeFrom(other.Power);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 10:
                    setUpTotem_.AddEntriesFrom(ref input, _map_setUpTotem_codec);
                    break;
                case 18:
                    PlanName = input.ReadString();
                    break;
                case 26:
                    if (power_ == null)
                        Power = new PowerUnit();
                    input.ReadMessage(Power);
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
