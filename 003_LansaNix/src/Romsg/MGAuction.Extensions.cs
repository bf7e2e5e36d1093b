using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBGuildAuctionBonus
    : IMessage<DBGuildAuctionBonus>,
        IMessage,
        IEquatable<DBGuildAuctionBonus>,
        IDeepCloneable<DBGuildAuctionBonus>,
        IBufferMessage
{
    private static readonly MessageParser<DBGuildAuctionBonus> _parser = new(
        () => new DBGuildAuctionBonus()
    );

    private UnknownFieldSet? _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<DBGuildAuctionBonus> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGAuctionReflection.Descriptor.MessageTypes[2];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionBonus() { }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionBonus(DBGuildAuctionBonus other)
        : this()
    {
        ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
        ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
        guildId_ = other.guildId_;
        actBonuses_ = other.actBonuses_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionBonus Clone() => new(this);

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

    public const int GuildIdFieldNumber = 1;
    private long guildId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long GuildId
    {
        get => guildId_;
        set => guildId_ = value;
    }

    public const int ActBonusesFieldNumber = 3;
    private static readonly MapField<long, DBGuildAuctionActBonus>.Codec _map_actBonuses_codec =
        new(
            FieldCodec.ForInt64(8, 0L),
            FieldCodec.ForMessage(18, DBGuildAuctionActBonus.Parser),
            26
        );
    private readonly MapField<long, DBGuildAuctionActBonus> actBonuses_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, DBGuildAuctionActBonus> ActBonuses => actBonuses_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object? other) => Equals(other as DBGuildAuctionBonus);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(DBGuildAuctionBonus? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion)
        {
            return false;
        }
        if (Ro3DefineDbTerm != other.Ro3DefineDbTerm)
        {
            return false;
        }
        if (GuildId != other.GuildId)
        {
            return false;
        }
        if (!ActBonuses.Equals(other.ActBonuses))
        {
            return false;
        }
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Ro3DefineSaveVersion != 0L)
        {
            hash ^= Ro3DefineSaveVersion.GetHashCode();
        }
        if (Ro3DefineDbTerm != 0L)
        {
            hash ^= Ro3DefineDbTerm.GetHashCode();
        }
        if (GuildId != 0L)
        {
            hash ^= GuildId.GetHashCode();
        }
        hash ^= ActBonuses.GetHashCode();
        if (_unknownFields is not null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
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
        if (GuildId != 0L)
        {
            output.WriteRawTag(8);
            output.WriteInt64(GuildId);
        }
        actBonuses_.WriteTo(ref output, _map_actBonuses_codec);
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

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (Ro3DefineSaveVersion != 0L)
        {
            size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
        }
        if (Ro3DefineDbTerm != 0L)
        {
            size += 3 + CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
        }
        if (GuildId != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(GuildId);
        }
        size += actBonuses_.CalculateSize(_map_actBonuses_codec);
        if (_unknownFields is not null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBGuildAuctionBonus other)
    {
        if (other is null)
        {
            return;
        }
        if (other.Ro3DefineSaveVersion != 0L)
        {
            Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
        }
        if (other.Ro3DefineDbTerm != 0L)
        {
            Ro3DefineDbTerm = other.Ro3DefineDbTerm;
        }
        if (other.GuildId != 0L)
        {
            GuildId = other.GuildId;
        }
        actBonuses_.MergeFrom((IDictionary<long, DBGuildAuctionActBonus>)other.actBonuses_);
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
            {
                return;
            }
            switch (tag)
            {
                case 8:
                    GuildId = input.ReadInt64();
                    break;
                case 26:
                    actBonuses_.AddEntriesFrom(ref input, _map_actBonuses_codec);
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

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DBGuildAuctionActBonus
    : IMessage<DBGuildAuctionActBonus>,
        IMessage,
        IEquatable<DBGuildAuctionActBonus>,
        IDeepCloneable<DBGuildAuctionActBonus>,
        IBufferMessage
{
    private static readonly MessageParser<DBGuildAuctionActBonus> _parser = new(
        () => new DBGuildAuctionActBonus()
    );

    private UnknownFieldSet? _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<DBGuildAuctionActBonus> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => MGAuctionReflection.Descriptor.MessageTypes[3];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionActBonus() { }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionActBonus(DBGuildAuctionActBonus other)
        : this()
    {
        auctionItemBonuses_ = other.auctionItemBonuses_.Clone();
        expireTs_ = other.expireTs_;
        hasBidding_ = other.hasBidding_;
        bonusPlayerRatios_ = other.bonusPlayerRatios_.Clone();
        currencyBonus_ = other.currencyBonus_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildAuctionActBonus Clone() => new(this);

    public const int AuctionItemBonusesFieldNumber = 2;
    private static readonly MapField<long, int>.Codec _map_auctionItemBonuses_codec = new(
        FieldCodec.ForInt64(8, 0L),
        FieldCodec.ForInt32(16, 0),
        18
    );
    private readonly MapField<long, int> auctionItemBonuses_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, int> AuctionItemBonuses => auctionItemBonuses_;

    public const int ExpireTsFieldNumber = 3;
    private long expireTs_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long ExpireTs
    {
        get => expireTs_;
        set => expireTs_ = value;
    }

    public const int HasBiddingFieldNumber = 4;
    private bool hasBidding_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasBidding
    {
        get => hasBidding_;
        set => hasBidding_ = value;
    }

    public const int BonusPlayerRatiosFieldNumber = 5;
    private static readonly MapField<long, long>.Codec _map_bonusPlayerRatios_codec = new(
        FieldCodec.ForInt64(8, 0L),
        FieldCodec.ForInt64(16, 0L),
        42
    );
    private readonly MapField<long, long> bonusPlayerRatios_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, long> BonusPlayerRatios => bonusPlayerRatios_;

    public const int CurrencyBonusFieldNumber = 6;
    private static readonly MapField<long, long>.Codec _map_currencyBonus_codec = new(
        FieldCodec.ForInt64(8, 0L),
        FieldCodec.ForInt64(16, 0L),
        50
    );
    private readonly MapField<long, long> currencyBonus_ = new();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, long> CurrencyBonus => currencyBonus_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object? other) => Equals(other as DBGuildAuctionActBonus);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(DBGuildAuctionActBonus? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!AuctionItemBonuses.Equals(other.AuctionItemBonuses))
        {
            return false;
        }
        if (ExpireTs != other.ExpireTs)
        {
            return false;
        }
        if (HasBidding != other.HasBidding)
        {
            return false;
        }
        if (!BonusPlayerRatios.Equals(other.BonusPlayerRatios))
        {
            return false;
        }
        if (!CurrencyBonus.Equals(other.CurrencyBonus))
        {
            return false;
        }
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= AuctionItemBonuses.GetHashCode();
        if (ExpireTs != 0L)
        {
            hash ^= ExpireTs.GetHashCode();
        }
        if (HasBidding)
        {
            hash ^= HasBidding.GetHashCode();
        }
        hash ^= BonusPlayerRatios.GetHashCode();
        hash ^= CurrencyBonus.GetHashCode();
        if (_unknownFields is not null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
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
        auctionItemBonuses_.WriteTo(ref output, _map_auctionItemBonuses_codec);
        if (ExpireTs != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(ExpireTs);
        }
        if (HasBidding)
        {
            output.WriteRawTag(32);
            output.WriteBool(HasBidding);
        }
        bonusPlayerRatios_.WriteTo(ref output, _map_bonusPlayerRatios_codec);
        currencyBonus_.WriteTo(ref output, _map_currencyBonus_codec);
        _unknownFields?.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        size += auctionItemBonuses_.CalculateSize(_map_auctionItemBonuses_codec);
        if (ExpireTs != 0L)
        {
            size += 1 + CodedOutputStream.ComputeInt64Size(ExpireTs);
        }
        if (HasBidding)
        {
            size += 2;
        }
        size += bonusPlayerRatios_.CalculateSize(_map_bonusPlayerRatios_codec);
        size += currencyBonus_.CalculateSize(_map_currencyBonus_codec);
        if (_unknownFields is not null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBGuildAuctionActBonus other)
    {
        if (other is null)
        {
            return;
        }
        auctionItemBonuses_.MergeFrom((IDictionary<long, int>)other.auctionItemBonuses_);
        if (other.ExpireTs != 0L)
        {
            ExpireTs = other.ExpireTs;
        }
        if (other.HasBidding)
        {
            HasBidding = other.HasBidding;
        }
        bonusPlayerRatios_.MergeFrom((IDictionary<long, long>)other.bonusPlayerRatios_);
        currencyBonus_.MergeFrom((IDictionary<long, long>)other.currencyBonus_);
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
            {
                return;
            }
            switch (tag)
            {
                case 18:
                    auctionItemBonuses_.AddEntriesFrom(ref input, _map_auctionItemBonuses_codec);
                    break;
                case 24:
                    ExpireTs = input.ReadInt64();
                    break;
                case 32:
                    HasBidding = input.ReadBool();
                    break;
                case 42:
                    bonusPlayerRatios_.AddEntriesFrom(ref input, _map_bonusPlayerRatios_codec);
                    break;
                case 50:
                    currencyBonus_.AddEntriesFrom(ref input, _map_currencyBonus_codec);
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
