using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBAuctionItem : IMessage<DBAuctionItem>, IEquatable<DBAuctionItem>, IDeepCloneable<DBAuctionItem>, IBufferMessage
{
    private static readonly MessageParser<DBAuctionItem> _parser = new(() => new DBAuctionItem());

    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<DBAuctionItem> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGAuctionReflection.Descriptor.MessageTypes[1];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBAuctionItem()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBAuctionItem(DBAuctionItem other) : this()
    {
        ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
        ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
        auctionId_ = other.auctionId_;
        auctionType_ = other.auctionType_;
        guildId_ = other.guildId_;
        srcType_ = other.srcType_;
        actId_ = other.actId_;
        actWeekDay_ = other.actWeekDay_;
        actDayStartTime_ = other.actDayStartTime_;
        itemId_ = other.itemId_;
        itemPrice_ = other.itemPrice_;
        startTime_ = other.startTime_;
        endTime_ = other.endTime_;
        state_ = other.state_;
        ownerId_ = other.ownerId_;
        bonusRoleIds_ = other.bonusRoleIds_.Clone();
        biddingRoleIds_ = other.biddingRoleIds_.Clone();
        autoBiddings_ = other.autoBiddings_.Clone();
        curMaxAutoBidding_ = other.curMaxAutoBidding_ != null ? other.curMaxAutoBidding_.Clone() : null;
        dungeonaucData_ = other.dungeonaucData_ != null ? other.dungeonaucData_.Clone() : null;
        lastBiddingTime_ = other.lastBiddingTime_;
        isEnterFastBidding_ = other.isEnterFastBidding_;
        joinBiddingRoleIds_ = other.joinBiddingRoleIds_.Clone();
        guildActivityId_ = other.guildActivityId_;
        strategyData_ = other.strategyData_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBAuctionItem Clone() => new(this);

    public const int Ro3DefineSaveVersionFieldNumber = 9999;
    private long ro3DefineSaveVersion_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long Ro3DefineSaveVersion
    {
        get => ro3DefineSaveVersion_;
        set => ro3DefineSaveVersion_ = value;
    }

    public const int Ro3DefineDbTermFieldNumber = 10000;
    private long ro3DefineDbTerm_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long Ro3DefineDbTerm
    {
        get => ro3DefineDbTerm_;
        set => ro3DefineDbTerm_ = value;
    }

    public const int AuctionIdFieldNumber = 1;
    private long auctionId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long AuctionId
    {
        get => auctionId_;
        set => auctionId_ = value;
    }

    public const int AuctionTypeFieldNumber = 2;
    private AuctionType auctionType_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public AuctionType AuctionType
    {
        get => auctionType_;
        set => auctionType_ = value;
    }

    public const int GuildIdFieldNumber = 3;
    private long guildId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long GuildId
    {
        get => guildId_;
        set => guildId_ = value;
    }

    public const int SrcTypeFieldNumber = 4;
    private int srcType_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int SrcType
    {
        get => srcType_;
        set => srcType_ = value;
    }

    public const int ActIdFieldNumber = 5;
    private long actId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long ActId
    {
        get => actId_;
        set => actId_ = value;
    }

    public const int ActWeekDayFieldNumber = 6;
    private long actWeekDay_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long ActWeekDay
    {
        get => actWeekDay_;
        set => actWeekDay_ = value;
    }

    public const int ActDayStartTimeFieldNumber = 7;
    private long actDayStartTime_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long ActDayStartTime
    {
        get => actDayStartTime_;
        set => actDayStartTime_ = value;
    }

    public const int ItemIdFieldNumber = 8;
    private int itemId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int ItemId
    {
        get => itemId_;
        set => itemId_ = value;
    }

    public const int ItemPriceFieldNumber = 9;
    private int itemPrice_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int ItemPrice
    {
        get => itemPrice_;
        set => itemPrice_ = value;
    }

    public const int StartTimeFieldNumber = 10;
    private long startTime_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long StartTime
    {
        get => startTime_;
        set => startTime_ = value;
    }

    public const int EndTimeFieldNumber = 11;
    private long endTime_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long EndTime
    {
        get => endTime_;
        set => endTime_ = value;
    }

    public const int StateFieldNumber = 12;
    private AuctionState state_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public AuctionState State
    {
        get => state_;
        set => state_ = value;
    }

    public const int OwnerIdFieldNumber = 13;
    private long ownerId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long OwnerId
    {
        get => ownerId_;
        set => ownerId_ = value;
    }

    public const int BonusRoleIdsFieldNumber = 14;
    private static readonly MapField<long, bool>.Codec _map_bonusRoleIds_codec =
        new(FieldCodec.ForInt64(8u, 0L), FieldCodec.ForBool(16u, false), 114u);
    private readonly MapField<long, bool> bonusRoleIds_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, bool> BonusRoleIds => bonusRoleIds_;

    public const int BiddingRoleIdsFieldNumber = 15;
    private static readonly MapField<long, long>.Codec _map_biddingRoleIds_codec =
        new(FieldCodec.ForInt64(8u, 0L), FieldCodec.ForInt64(16u, 0L), 122u);
    private readonly MapField<long, long> biddingRoleIds_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, long> BiddingRoleIds => biddingRoleIds_;

    public const int AutoBiddingsFieldNumber = 16;
    private static readonly MapField<long, DBAutoBidding>.Codec _map_autoBiddings_codec =
        new(FieldCodec.ForInt64(8u, 0L), FieldCodec.ForMessage(18u, DBAutoBidding.Parser), 130u);
    private readonly MapField<long, DBAutoBidding> autoBiddings_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, DBAutoBidding> AutoBiddings => autoBiddings_;

    public const int CurMaxAutoBiddingFieldNumber = 17;
    private DBAutoBidding curMaxAutoBidding_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBAutoBidding CurMaxAutoBidding
    {
        get => curMaxAutoBidding_;
        set => curMaxAutoBidding_ = value;
    }

    public const int DungeonaucDataFieldNumber = 18;
    private DungeonAuctionData dungeonaucData_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DungeonAuctionData DungeonaucData
    {
        get => dungeonaucData_;
        set => dungeonaucData_ = value;
    }

    public const int LastBiddingTimeFieldNumber = 19;
    private long lastBiddingTime_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long LastBiddingTime
    {
        get => lastBiddingTime_;
        set => lastBiddingTime_ = value;
    }

    public const int IsEnterFastBiddingFieldNumber = 20;
    private bool isEnterFastBidding_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool IsEnterFastBidding
    {
        get => isEnterFastBidding_;
        set => isEnterFastBidding_ = value;
    }

    public const int JoinBiddingRoleIdsFieldNumber = 21;
    private static readonly MapField<long, long>.Codec _map_joinBiddingRoleIds_codec =
        new(FieldCodec.ForInt64(8u, 0L), FieldCodec.ForInt64(16u, 0L), 170u);
    private readonly MapField<long, long> joinBiddingRoleIds_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, long> JoinBiddingRoleIds => joinBiddingRoleIds_;

    public const int GuildActivityIdFieldNumber = 22;
    private long guildActivityId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long GuildActivityId
    {
        get => guildActivityId_;
        set => guildActivityId_ = value;
    }

    public const int StrategyDataFieldNumber = 23;
    private ByteString strategyData_ = ByteString.Empty;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ByteString StrategyData
    {
        get => strategyData_;
        set => strategyData_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as DBAuctionItem);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(DBAuctionItem other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
        if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
        if (AuctionId != other.AuctionId) return false;
        if (AuctionType != other.AuctionType) return false;
        if (GuildId != other.GuildId) return false;
        if (SrcType != other.SrcType) return false;
        if (ActId != other.ActId) return false;
        if (ActWeekDay != other.ActWeekDay) return false;
        if (ActDayStartTime != other.ActDayStartTime) return false;
        if (ItemId != other.ItemId) return false;
        if (ItemPrice != other.ItemPrice) return false;
        if (StartTime != other.StartTime) return false;
        if (EndTime != other.EndTime) return false;
        if (State != other.State) return false;
        if (OwnerId != other.OwnerId) return false;
        if (!BonusRoleIds.Equals(other.BonusRoleIds)) return false;
        if (!BiddingRoleIds.Equals(other.BiddingRoleIds)) return false;
        if (!AutoBiddings.Equals(other.AutoBiddings)) return false;
        if (!object.Equals(CurMaxAutoBidding, other.CurMaxAutoBidding)) return false;
        if (!object.Equals(DungeonaucData, other.DungeonaucData)) return false;
        if (LastBiddingTime != other.LastBiddingTime) return false;
        if (IsEnterFastBidding != other.IsEnterFastBidding) return false;
        if (!JoinBiddingRoleIds.Equals(other.JoinBiddingRoleIds)) return false;
        if (GuildActivityId != other.GuildActivityId) return false;
        if (StrategyData != other.StrategyData) return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var hash = 1;
        if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
        if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
        if (AuctionId != 0L) hash ^= AuctionId.GetHashCode();
        if (AuctionType != default) hash ^= AuctionType.GetHashCode();
        if (GuildId != 0L) hash ^= GuildId.GetHashCode();
        if (SrcType != 0) hash ^= SrcType.GetHashCode();
        if (ActId != 0L) hash ^= ActId.GetHashCode();
        if (ActWeekDay != 0L) hash ^= ActWeekDay.GetHashCode();
        if (ActDayStartTime != 0L) hash ^= ActDayStartTime.GetHashCode();
        if (ItemId != 0) hash ^= ItemId.GetHashCode();
        if (ItemPrice != 0) hash ^= ItemPrice.GetHashCode();
        if (StartTime != 0L) hash ^= StartTime.GetHashCode();
        if (EndTime != 0L) hash ^= EndTime.GetHashCode();
        if (State != default) hash ^= State.GetHashCode();
        if (OwnerId != 0L) hash ^= OwnerId.GetHashCode();
        hash ^= BonusRoleIds.GetHashCode();
        hash ^= BiddingRoleIds.GetHashCode();
        hash ^= AutoBiddings.GetHashCode();
        if (curMaxAutoBidding_ != null) hash ^= CurMaxAutoBidding.GetHashCode();
        if (dungeonaucData_ != null) hash ^= DungeonaucData.GetHashCode();
        if (LastBiddingTime != 0L) hash ^= LastBiddingTime.GetHashCode();
        if (IsEnterFastBidding) hash ^= IsEnterFastBidding.GetHashCode();
        hash ^= JoinBiddingRoleIds.GetHashCode();
        if (GuildActivityId != 0L) hash ^= GuildActivityId.GetHashCode();
        if (StrategyData.Length != 0) hash ^= StrategyData.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (AuctionId != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(AuctionId);
        }

        if (AuctionType != default)
        {
            output.WriteRawTag(16);
            output.WriteEnum((int)AuctionType);
        }

        if (GuildId != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(GuildId);
        }

        if (SrcType != 0)
        {
            output.WriteRawTag(32);
            output.WriteInt32(SrcType);
        }

        if (ActId != 0L)
        {
            output.WriteRawTag(40);
            output.WriteInt64(ActId);
        }

        if (ActWeekDay != 0L)
        {
            output.WriteRawTag(48);
            output.WriteInt64(ActWeekDay);
        }

        if (ActDayStartTime != 0L)
        {
            output.WriteRawTag(56);
            output.WriteInt64(ActDayStartTime);
        }

        if (ItemId != 0)
        {
            output.WriteRawTag(64);
            output.WriteInt32(ItemId);
        }

        if (ItemPrice != 0)
        {
            output.WriteRawTag(72);
            output.WriteInt32(ItemPrice);
        }

        if (StartTime != 0L)
        {
            output.WriteRawTag(80);
            output.WriteInt64(StartTime);
        }

        if (EndTime != 0L)
        {
            output.WriteRawTag(88);
            output.WriteInt64(EndTime);
        }

        if (State != default)
        {
            output.WriteRawTag(96);
            output.WriteEnum((int)State);
        }

        if (OwnerId != 0L)
        {
            output.WriteRawTag(104);
            output.WriteInt64(OwnerId);
        }

        bonusRoleIds_.WriteTo(ref output, _map_bonusRoleIds_codec);
        biddingRoleIds_.WriteTo(ref output, _map_biddingRoleIds_codec);
        autoBiddings_.WriteTo(ref output, _map_autoBiddings_codec);

        if (curMaxAutoBidding_ != null)
        {
            output.WriteRawTag(138, 1);
            output.WriteMessage(CurMaxAutoBidding);
        }

        if (dungeonaucData_ != null)
        {
            output.WriteRawTag(146, 1);
            output.WriteMessage(DungeonaucData);
        }

        if (LastBiddingTime != 0L)
        {
            output.WriteRawTag(152, 1);
            output.WriteInt64(LastBiddingTime);
        }

        if (IsEnterFastBidding)
        {
            output.WriteRawTag(160, 1);
            output.WriteBool(IsEnterFastBidding);
        }

        joinBiddingRoleIds_.WriteTo(ref output, _map_joinBiddingRoleIds_codec);

        if (GuildActivityId != 0L)
        {
            output.WriteRawTag(176, 1);
            output.WriteInt64(GuildActivityId);
        }

        if (StrategyData.Length != 0)
        {
            output.WriteRawTag(186, 1);
            output.WriteBytes(StrategyData);
        }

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

        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var size = 0;
        if (Ro3DefineSaveVersion != 0L) size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
        if (Ro3DefineDbTerm != 0L) size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
        if (AuctionId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(AuctionId);
        if (AuctionType != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)AuctionType);
        if (GuildId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(GuildId);
        if (SrcType != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SrcType);
        if (ActId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(ActId);
        if (ActWeekDay != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(ActWeekDay);
        if (ActDayStartTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(ActDayStartTime);
        if (ItemId != 0) size += 1 + CodedOutputStream.ComputeInt32Size(ItemId);
        if (ItemPrice != 0) size += 1 + CodedOutputStream.ComputeInt32Size(ItemPrice);
        if (StartTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(StartTime);
        if (EndTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(EndTime);
        if (State != default) size += 1 + CodedOutputStream.ComputeEnumSize((int)State);
        if (OwnerId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(OwnerId);
        size += bonusRoleIds_.CalculateSize(_map_bonusRoleIds_codec);
        size += biddingRoleIds_.CalculateSize(_map_biddingRoleIds_codec);
        size += autoBiddings_.CalculateSize(_map_autoBiddings_codec);
        if (curMaxAutoBidding_ != null) size += 2 + CodedOutputStream.ComputeMessageSize(CurMaxAutoBidding);
        if (dungeonaucData_ != null) size += 2 + CodedOutputStream.ComputeMessageSize(DungeonaucData);
        if (LastBiddingTime != 0L) size += 2 + CodedOutputStream.ComputeInt64Size(LastBiddingTime);
        if (IsEnterFastBidding) size += 2 + 1;
        size += joinBiddingRoleIds_.CalculateSize(_map_joinBiddingRoleIds_codec);
        if (GuildActivityId != 0L) size += 2 + CodedOutputStream.ComputeInt64Size(GuildActivityId);
        if (StrategyData.Length != 0) size += 2 + CodedOutputStream.ComputeBytesSize(StrategyData);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBAuctionItem other)
    {
        if (other == null)
        {
            return;
        }

        if (other.Ro3DefineSaveVersion != 0L) Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
        if (other.Ro3DefineDbTerm != 0L) Ro3DefineDbTerm = other.Ro3DefineDbTerm;
        if (other.AuctionId != 0L) AuctionId = other.AuctionId;
        if (other.AuctionType != default) AuctionType = other.AuctionType;
        if (other.GuildId != 0L) GuildId = other.GuildId;
        if (other.SrcType != 0) SrcType = other.SrcType;
        if (other.ActId != 0L) ActId = other.ActId;
        if (other.ActWeekDay != 0L) ActWeekDay = other.ActWeekDay;
        if (other.ActDayStartTime != 0L) ActDayStartTime = other.ActDayStartTime;
        if (other.ItemId != 0) ItemId = other.ItemId;
        if (other.ItemPrice != 0) ItemPrice = other.ItemPrice;
        if (other.StartTime != 0L) StartTime = other.StartTime;
        if (other.EndTime != 0L) EndTime = other.EndTime;
        if (other.State != default) State = other.State;
        if (other.OwnerId != 0L) OwnerId = other.OwnerId;
        bonusRoleIds_.MergeFrom(other.bonusRoleIds_);
        biddingRoleIds_.MergeFrom(other.biddingRoleIds_);
        autoBiddings_.MergeFrom(other.autoBiddings_);

        if (other.curMaxAutoBidding_ != null)
        {
            if (curMaxAutoBidding_ == null)
            {
                CurMaxAutoBidding = new DBAutoBidding();
            }

            CurMaxAutoBidding.MergeFrom(other.CurMaxAutoBidding);
        }

        if (other.dungeonaucData_ != null)
        {
            if (dungeonaucData_ == null)
            {
                DungeonaucData = new DungeonAuctionData();
            }

            DungeonaucData.MergeFrom(other.DungeonaucData);
        }

        if (other.LastBiddingTime != 0L) LastBiddingTime = other.LastBiddingTime;
        if (other.IsEnterFastBidding) IsEnterFastBidding = other.IsEnterFastBidding;
        joinBiddingRoleIds_.MergeFrom(other.joinBiddingRoleIds_);
        if (other.GuildActivityId != 0L) GuildActivityId = other.GuildActivityId;
        if (other.StrategyData.Length != 0) StrategyData = other.StrategyData;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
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
                    AuctionId = input.ReadInt64();
                    break;
                case 16:
                    AuctionType = (AuctionType)input.ReadEnum();
                    break;
                case 24:
                    GuildId = input.ReadInt64();
                    break;
                case 32:
                    SrcType = input.ReadInt32();
                    break;
                case 40:
                    ActId = input.ReadInt64();
                    break;
                case 48:
                    ActWeekDay = input.ReadInt64();
                    break;
                case 56:
                    ActDayStartTime = input.ReadInt64();
                    break;
                case 64:
                    ItemId = input.ReadInt32();
                    break;
                case 72:
                    ItemPrice = input.ReadInt32();
                    break;
                case 80:
                    StartTime = input.ReadInt64();
                    break;
                case 88:
                    EndTime = input.ReadInt64();
                    break;
                case 96:
                    State = (AuctionState)input.ReadEnum();
                    break;
                case 104:
                    OwnerId = input.ReadInt64();
                    break;
                case 114:
                    bonusRoleIds_.AddEntriesFrom(ref input, _map_bonusRoleIds_codec);
                    break;
                case 122:
                    biddingRoleIds_.AddEntriesFrom(ref input, _map_biddingRoleIds_codec);
                    break;
                case 130:
                    autoBiddings_.AddEntriesFrom(ref input, _map_autoBiddings_codec);
                    break;
                case 138:
                    if (curMaxAutoBidding_ == null)
                    {
                        CurMaxAutoBidding = new DBAutoBidding();
                    }

                    input.ReadMessage(CurMaxAutoBidding);
                    break;
                case 146:
                    if (dungeonaucData_ == null)
                    {
                        DungeonaucData = new DungeonAuctionData();
                    }

                    input.ReadMessage(DungeonaucData);
                    break;
                case 152:
                    LastBiddingTime = input.ReadInt64();
                    break;
                case 160:
                    IsEnterFastBidding = input.ReadBool();
                    break;
                case 170:
                    joinBiddingRoleIds_.AddEntriesFrom(ref input, _map_joinBiddingRoleIds_codec);
                    break;
                case 176:
                    GuildActivityId = input.ReadInt64();
                    break;
                case 186:
                    StrategyData = input.ReadBytes();
                    break;
                case 79992:
                    Ro3DefineSaveVersion = input.ReadInt64();
                    break;
                case 80000:
                    Ro3DefineDbTerm = input.ReadInt64();
                    break;
            }
        }
    }
}
