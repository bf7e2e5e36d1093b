using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed partial class DBGuildDataIncrement : IMessage<DBGuildDataIncrement>, IMessage, IEquatable<DBGuildDataIncrement>, IDeepCloneable<DBGuildDataIncrement>, IBufferMessage
{
    private UnknownFieldSet _unknownFields;
    private int _hasBits0;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<DBGuildDataIncrement> Parser
    {
        get { return _parser; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MGGuildIncrementReflection.Descriptor.MessageTypes[11]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildDataIncrement()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildDataIncrement(DBGuildDataIncrement other) : this()
    {
        _hasBits0 = other._hasBits0;
        guid_ = other.guid_;
        name_ = other.name_;
        level_ = other.level_;
        announce_ = other.announce_;
        createTime_ = other.createTime_;
        historyNames_ = other.historyNames_ != null ? other.historyNames_.Clone() : null;
        status_ = other.status_;
        lastChangeNameTime_ = other.lastChangeNameTime_;
        notice_ = other.notice_;
        lastChangeNoticeTime_ = other.lastChangeNoticeTime_;
        iconInfo_ = other.iconInfo_ != null ? other.iconInfo_.Clone() : null;
        createHelper_ = other.createHelper_ != null ? other.createHelper_.Clone() : null;
        member_ = other.member_.Clone();
        activityData_ = other.activityData_ != null ? other.activityData_.Clone() : null;
        enterApplyData_ = other.enterApplyData_ != null ? other.enterApplyData_.Clone() : null;
        officialData_ = other.officialData_ != null ? other.officialData_.Clone() : null;
        officalRight_ = other.officalRight_ != null ? other.officalRight_.Clone() : null;
        eventData_ = other.eventData_ != null ? other.eventData_.Clone() : null;
        impeachData_ = other.impeachData_ != null ? other.impeachData_.Clone() : null;
        autoAcceptApply_ = other.autoAcceptApply_;
        nextBroadEmailTime_ = other.nextBroadEmailTime_;
        resource_ = other.resource_ != null ? other.resource_.Clone() : null;
        building_ = other.building_.Clone();
        catShopInfo_ = other.catShopInfo_ != null ? other.catShopInfo_.Clone() : null;
        guildGveInfo_ = other.guildGveInfo_ != null ? other.guildGveInfo_.Clone() : null;
        mapLastRefleshTime_ = other.mapLastRefleshTime_.Clone();
        guildSiegeInfo_ = other.guildSiegeInfo_ != null ? other.guildSiegeInfo_.Clone() : null;
        guildWartimeInfo_ = other.guildWartimeInfo_ != null ? other.guildWartimeInfo_.Clone() : null;
        territoryWarsData_ = other.territoryWarsData_ != null ? other.territoryWarsData_.Clone() : null;
        itemData_ = other.itemData_ != null ? other.itemData_.Clone() : null;
        honor_ = other.honor_ != null ? other.honor_.Clone() : null;
        guildChallengeInfo_ = other.guildChallengeInfo_ != null ? other.guildChallengeInfo_.Clone() : null;
        autoCreateHelper_ = other.autoCreateHelper_;
        unLockHeadIconData_ = other.unLockHeadIconData_ != null ? other.unLockHeadIconData_.Clone() : null;
        joinLevelLimit_ = other.joinLevelLimit_;
        playerHistoryData_ = other.playerHistoryData_ != null ? other.playerHistoryData_.Clone() : null;
        shortUid_ = other.shortUid_;
        createHelperApplyData_ = other.createHelperApplyData_ != null ? other.createHelperApplyData_.Clone() : null;
        broadEmailLimit_ = other.broadEmailLimit_;
        lastConveneTime_ = other.lastConveneTime_;
        shopCommodityData_ = other.shopCommodityData_ != null ? other.shopCommodityData_.Clone() : null;
        eliteGroupData_ = other.eliteGroupData_ != null ? other.eliteGroupData_.Clone() : null;
        areaID_ = other.areaID_;
        guildTechInfo_ = other.guildTechInfo_ != null ? other.guildTechInfo_.Clone() : null;
        guildTimedStrategyInfo_ = other.guildTimedStrategyInfo_ != null ? other.guildTimedStrategyInfo_.Clone() : null;
        seasonState_ = other.seasonState_ != null ? other.seasonState_.Clone() : null;
        mergeGuildData_ = other.mergeGuildData_ != null ? other.mergeGuildData_.Clone() : null;
        guildvoiceData_ = other.guildvoiceData_ != null ? other.guildvoiceData_.Clone() : null;
        blackMarketData_ = other.blackMarketData_ != null ? other.blackMarketData_.Clone() : null;
        leagueDungeonResultData_ = other.leagueDungeonResultData_ != null ? other.leagueDungeonResultData_.Clone() : null;
        warHallDonateData_ = other.warHallDonateData_ != null ? other.warHallDonateData_.Clone() : null;
        firstLeagueNotice_ = other.firstLeagueNotice_;
        guildActivityPlayStates_ = other.guildActivityPlayStates_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGuildDataIncrement Clone()
    {
        return new DBGuildDataIncrement(this);
    }

    /// <summary>Field number for the "Guid" field.</summary>
    public const int GuidFieldNumber = 10;
    private long guid_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long Guid
    {
        get { if ((_hasBits0 & 1) != 0) { return guid_; } else { return GuidDefaultValue; } }
        set
        {
            _hasBits0 |= 1;
            guid_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasGuid
    {
        get { return (_hasBits0 & 1) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearGuid()
    {
        _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 20;
    private string name_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Name
    {
        get { return name_ ?? NameDefaultValue; }
        set
        {
            name_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasName
    {
        get { return name_ != null; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearName()
    {
        name_ = null;
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 30;
    private int level_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int Level
    {
        get { if ((_hasBits0 & 2) != 0) { return level_; } else { return LevelDefaultValue; } }
        set
        {
            _hasBits0 |= 2;
            level_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasLevel
    {
        get { return (_hasBits0 & 2) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearLevel()
    {
        _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "Announce" field.</summary>
    public const int AnnounceFieldNumber = 40;
    private string announce_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Announce
    {
        get { return announce_ ?? AnnounceDefaultValue; }
        set
        {
            announce_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasAnnounce
    {
        get { return announce_ != null; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearAnnounce()
    {
        announce_ = null;
    }

    /// <summary>Field number for the "CreateTime" field.</summary>
    public const int CreateTimeFieldNumber = 50;
    private long createTime_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long CreateTime
    {
        get { if ((_hasBits0 & 4) != 0) { return createTime_; } else { return CreateTimeDefaultValue; } }
        set
        {
            _hasBits0 |= 4;
            createTime_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasCreateTime
    {
        get { return (_hasBits0 & 4) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearCreateTime()
    {
        _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "HistoryNames" field.</summary>
    public const int HistoryNamesFieldNumber = 60;
    private Types.historyNamesFieldIncrement historyNames_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.historyNamesFieldIncrement HistoryNames
    {
        get { return historyNames_; }
        set
        {
            historyNames_ = value;
        }
    }

    /// <summary>Field number for the "Status" field.</summary>
    public const int StatusFieldNumber = 70;
    private GuildStatus status_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GuildStatus Status
    {
        get { if ((_hasBits0 & 8) != 0) { return status_; } else { return StatusDefaultValue; } }
        set
        {
            _hasBits0 |= 8;
            status_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasStatus
    {
        get { return (_hasBits0 & 8) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearStatus()
    {
        _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "LastChangeNameTime" field.</summary>
    public const int LastChangeNameTimeFieldNumber = 80;
    private long lastChangeNameTime_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long LastChangeNameTime
    {
        get { if ((_hasBits0 & 16) != 0) { return lastChangeNameTime_; } else { return LastChangeNameTimeDefaultValue; } }
        set
        {
            _hasBits0 |= 16;
            lastChangeNameTime_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasLastChangeNameTime
    {
        get { return (_hasBits0 & 16) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearLastChangeNameTime()
    {
        _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "Notice" field.</summary>
    public const int NoticeFieldNumber = 90;
    private string notice_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Notice
    {
        get { return notice_ ?? NoticeDefaultValue; }
        set
        {
            notice_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasNotice
    {
        get { return notice_ != null; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearNotice()
    {
        notice_ = null;
    }

    /// <summary>Field number for the "LastChangeNoticeTime" field.</summary>
    public const int LastChangeNoticeTimeFieldNumber = 100;
    private int lastChangeNoticeTime_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int LastChangeNoticeTime
    {
        get { if ((_hasBits0 & 32) != 0) { return lastChangeNoticeTime_; } else { return LastChangeNoticeTimeDefaultValue; } }
        set
        {
            _hasBits0 |= 32;
            lastChangeNoticeTime_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasLastChangeNoticeTime
    {
        get { return (_hasBits0 & 32) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearLastChangeNoticeTime()
    {
        _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "IconInfo" field.</summary>
    public const int IconInfoFieldNumber = 110;
    private Types.iconInfoFieldIncrement iconInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.iconInfoFieldIncrement IconInfo
    {
        get { return iconInfo_; }
        set
        {
            iconInfo_ = value;
        }
    }

    /// <summary>Field number for the "CreateHelper" field.</summary>
    public const int CreateHelperFieldNumber = 130;
    private Types.createHelperFieldIncrement createHelper_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.createHelperFieldIncrement CreateHelper
    {
        get { return createHelper_; }
        set
        {
            createHelper_ = value;
        }
    }

    /// <summary>Field number for the "Member" field.</summary>
    public const int MemberFieldNumber = 140;
    private readonly MapField<long, Types.memberFieldIncrement> member_ = new MapField<long, Types.memberFieldIncrement>();
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, Types.memberFieldIncrement> Member
    {
        get { return member_; }
    }

    /// <summary>Field number for the "ActivityData" field.</summary>
    public const int ActivityDataFieldNumber = 150;
    private Types.activityDataFieldIncrement activityData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.activityDataFieldIncrement ActivityData
    {
        get { return activityData_; }
        set
        {
            activityData_ = value;
        }
    }

    /// <summary>Field number for the "EnterApplyData" field.</summary>
    public const int EnterApplyDataFieldNumber = 160;
    private Types.enterApplyDataFieldIncrement enterApplyData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.enterApplyDataFieldIncrement EnterApplyData
    {
        get { return enterApplyData_; }
        set
        {
            enterApplyData_ = value;
        }
    }

    /// <summary>Field number for the "OfficialData" field.</summary>
    public const int OfficialDataFieldNumber = 170;
    private Types.officialDataFieldIncrement officialData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.officialDataFieldIncrement OfficialData
    {
        get { return officialData_; }
        set
        {
            officialData_ = value;
        }
    }

    /// <summary>Field number for the "OfficalRight" field.</summary>
    public const int OfficalRightFieldNumber = 180;
    private Types.officalRightFieldIncrement officalRight_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.officalRightFieldIncrement OfficalRight
    {
        get { return officalRight_; }
        set
        {
            officalRight_ = value;
        }
    }

    /// <summary>Field number for the "EventData" field.</summary>
    public const int EventDataFieldNumber = 200;
    private Types.eventDataFieldIncrement eventData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.eventDataFieldIncrement EventData
    {
        get { return eventData_; }
        set
        {
            eventData_ = value;
        }
    }

    /// <summary>Field number for the "ImpeachData" field.</summary>
    public const int ImpeachDataFieldNumber = 210;
    private Types.impeachDataFieldIncrement impeachData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.impeachDataFieldIncrement ImpeachData
    {
        get { return impeachData_; }
        set
        {
            impeachData_ = value;
        }
    }

    /// <summary>Field number for the "AutoAcceptApply" field.</summary>
    public const int AutoAcceptApplyFieldNumber = 230;
    private bool autoAcceptApply_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool AutoAcceptApply
    {
        get { if ((_hasBits0 & 64) != 0) { return autoAcceptApply_; } else { return AutoAcceptApplyDefaultValue; } }
        set
        {
            _hasBits0 |= 64;
            autoAcceptApply_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasAutoAcceptApply
    {
        get { return (_hasBits0 & 64) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearAutoAcceptApply()
    {
        _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "NextBroadEmailTime" field.</summary>
    public const int NextBroadEmailTimeFieldNumber = 240;
    private long nextBroadEmailTime_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long NextBroadEmailTime
    {
        get { if ((_hasBits0 & 128) != 0) { return nextBroadEmailTime_; } else { return NextBroadEmailTimeDefaultValue; } }
        set
        {
            _hasBits0 |= 128;
            nextBroadEmailTime_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasNextBroadEmailTime
    {
        get { return (_hasBits0 & 128) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearNextBroadEmailTime()
    {
        _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "Resource" field.</summary>
    public const int ResourceFieldNumber = 250;
    private Types.resourceFieldIncrement resource_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.resourceFieldIncrement Resource
    {
        get { return resource_; }
        set
        {
            resource_ = value;
        }
    }

    /// <summary>Field number for the "Building" field.</summary>
    public const int BuildingFieldNumber = 260;
    private readonly MapField<long, Types.buildingFieldIncrement> building_ = new MapField<long, Types.buildingFieldIncrement>();
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, Types.buildingFieldIncrement> Building
    {
        get { return building_; }
    }

    /// <summary>Field number for the "CatShopInfo" field.</summary>
    public const int CatShopInfoFieldNumber = 280;
    private Types.catShopInfoFieldIncrement catShopInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.catShopInfoFieldIncrement CatShopInfo
    {
        get { return catShopInfo_; }
        set
        {
            catShopInfo_ = value;
        }
    }

    /// <summary>Field number for the "GuildGveInfo" field.</summary>
    public const int GuildGveInfoFieldNumber = 320;
    private Types.guildGveInfoFieldIncrement guildGveInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.guildGveInfoFieldIncrement GuildGveInfo
    {
        get { return guildGveInfo_; }
        set
        {
            guildGveInfo_ = value;
        }
    }

    /// <summary>Field number for the "MapLastRefleshTime" field.</summary>
    public const int MapLastRefleshTimeFieldNumber = 330;
    private readonly MapField<long, Types.mapLastRefleshTimeFieldIncrement> mapLastRefleshTime_ = new MapField<long, Types.mapLastRefleshTimeFieldIncrement>();
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MapField<long, Types.mapLastRefleshTimeFieldIncrement> MapLastRefleshTime
    {
        get { return mapLastRefleshTime_; }
    }

    /// <summary>Field number for the "GuildSiegeInfo" field.</summary>
    public const int GuildSiegeInfoFieldNumber = 350;
    private Types.guildSiegeInfoFieldIncrement guildSiegeInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.guildSiegeInfoFieldIncrement GuildSiegeInfo
    {
        get { return guildSiegeInfo_; }
        set
        {
            guildSiegeInfo_ = value;
        }
    }

    /// <summary>Field number for the "GuildWartimeInfo" field.</summary>
    public const int GuildWartimeInfoFieldNumber = 360;
    private Types.guildWartimeInfoFieldIncrement guildWartimeInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.guildWartimeInfoFieldIncrement GuildWartimeInfo
    {
        get { return guildWartimeInfo_; }
        set
        {
            guildWartimeInfo_ = value;
        }
    }

    /// <summary>Field number for the "TerritoryWarsData" field.</summary>
    public const int TerritoryWarsDataFieldNumber = 370;
    private Types.territoryWarsDataFieldIncrement territoryWarsData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.territoryWarsDataFieldIncrement TerritoryWarsData
    {
        get { return territoryWarsData_; }
        set
        {
            territoryWarsData_ = value;
        }
    }

    /// <summary>Field number for the "ItemData" field.</summary>
    public const int ItemDataFieldNumber = 380;
    private Types.itemDataFieldIncrement itemData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.itemDataFieldIncrement ItemData
    {
        get { return itemData_; }
        set
        {
            itemData_ = value;
        }
    }

    /// <summary>Field number for the "Honor" field.</summary>
    public const int HonorFieldNumber = 390;
    private Types.honorFieldIncrement honor_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.honorFieldIncrement Honor
    {
        get { return honor_; }
        set
        {
            honor_ = value;
        }
    }

    /// <summary>Field number for the "GuildChallengeInfo" field.</summary>
    public const int GuildChallengeInfoFieldNumber = 400;
    private Types.guildChallengeInfoFieldIncrement guildChallengeInfo_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.guildChallengeInfoFieldIncrement GuildChallengeInfo
    {
        get { return guildChallengeInfo_; }
        set
        {
            guildChallengeInfo_ = value;
        }
    }

    /// <summary>Field number for the "AutoCreateHelper" field.</summary>
    public const int AutoCreateHelperFieldNumber = 410;
    private bool autoCreateHelper_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool AutoCreateHelper
    {
        get { if ((_hasBits0 & 256) != 0) { return autoCreateHelper_; } else { return AutoCreateHelperDefaultValue; } }
        set
        {
            _hasBits0 |= 256;
            autoCreateHelper_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasAutoCreateHelper
    {
        get { return (_hasBits0 & 256) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearAutoCreateHelper()
    {
        _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "UnLockHeadIconData" field.</summary>
    public const int UnLockHeadIconDataFieldNumber = 420;
    private Types.unLockHeadIconDataFieldIncrement unLockHeadIconData_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Types.unLockHeadIconDataFieldIncrement UnLockHeadIconData
    {
        get { return unLockHeadIconData_; }
        set
        {
            unLockHeadIconData_ = value;
        }
    }

    /// <summary>Field number for the "JoinLevelLimit" field.</summary>
    public const int JoinLevelLimitFieldNumber = 430;
    private int joinLevelLimit_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int JoinLevelLimit
    {
        get { if ((_hasBits0 & 512) != 0) { return joinLevelLimit_; } else { return JoinLevelLimitDefaultValue; } }
        set
        {
            _hasBits0 |= 512;
            joinLevelLimit_ = value;
        }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasJoinLevelLimit
    {
        get { return (_hasBits0 & 512) != 0; }
    }
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearJoinLevelLimit()
    {
        _hasBits0 &= ~512;
    }

    /// <summary>Field number for the "PlayerHistoryData" field.</summary>
    public const int PlayerHistoryDataFieldNumber = 450;
    private Types.playerHistoryDataFieldIncrement playerHistoryData_;

    /// <summary>Field number for the "ShortUid" field.</summary>
    public const int ShortUidFieldNumber = 460;
    private long shortUid_;

    /// <summary>Field number for the "CreateHelperApplyData" field.</summary>
    public const int CreateHelperApplyDataFieldNumber = 470;
    private Types.createHelperApplyDataFieldIncrement createHelperApplyData_;

    /// <summary>Field number for the "BroadEmailLimit" field.</summary>
    public const int BroadEmailLimitFieldNumber = 480;
    private int broadEmailLimit_;

    /// <summary>Field number for the "LastConveneTime" field.</summary>
    public const int LastConveneTimeFieldNumber = 490;
    private int lastConveneTime_;

    /// <summary>Field number for the "ShopCommodityData" field.</summary>
    public const int ShopCommodityDataFieldNumber = 500;
    private Types.shopCommodityDataFieldIncrement shopCommodityData_;

    /// <summary>Field number for the "EliteGroupData" field.</summary>
    public const int EliteGroupDataFieldNumber = 510;
    private Types.eliteGroupDataFieldIncrement eliteGroupData_;

    /// <summary>Field number for the "AreaID" field.</summary>
    public const int AreaIDFieldNumber = 520;
    private int areaID_;

    /// <summary>Field number for the "GuildTechInfo" field.</summary>
    public const int GuildTechInfoFieldNumber = 530;
    private Types.guildTechInfoFieldIncrement guildTechInfo_;

    /// <summary>Field number for the "GuildTimedStrategyInfo" field.</summary>
    public const int GuildTimedStrategyInfoFieldNumber = 540;
    private Types.guildTimedStrategyInfoFieldIncrement guildTimedStrategyInfo_;

    /// <summary>Field number for the "SeasonState" field.</summary>
    public const int SeasonStateFieldNumber = 550;
    private Types.seasonStateFieldIncrement seasonState_;

    /// <summary>Field number for the "MergeGuildData" field.</summary>
    public const int MergeGuildDataFieldNumber = 560;
    private Types.mergeGuildDataFieldIncrement mergeGuildData_;

    /// <summary>Field number for the "GuildvoiceData" field.</summary>
    public const int GuildvoiceDataFieldNumber = 570;
    private Types.guildvoiceDataFieldIncrement guildvoiceData_;

    /// <summary>Field number for the "BlackMarketData" field.</summary>
    public const int BlackMarketDataFieldNumber = 580;
    private Types.blackMarketDataFieldIncrement blackMarketData_;

    /// <summary>Field number for the "LeagueDungeonResultData" field.</summary>
    public const int LeagueDungeonResultDataFieldNumber = 590;
    private Types.leagueDungeonResultDataFieldIncrement leagueDungeonResultData_;

    /// <summary>Field number for the "WarHallDonateData" field.</summary>
    public const int WarHallDonateDataFieldNumber = 600;
    private Types.warHallDonateDataFieldIncrement warHallDonateData_;

    /// <summary>Field number for the "FirstLeagueNotice" field.</summary>
    public const int FirstLeagueNoticeFieldNumber = 610;
    private int firstLeagueNotice_;

    /// <summary>Field number for the "GuildActivityPlayStates" field.</summary>
    public const int GuildActivityPlayStatesFieldNumber = 620;
    private readonly MapField<long, Types.guildActivityPlayStatesFieldIncrement> guildActivityPlayStates_ = new MapField<long, Types.guildActivityPlayStatesFieldIncrement>();
}
