/*
 * Defines a Protocol Buffers message class whose instances carry a role id, a version timestamp, a
 * user name, a location string, a raw byte payload, two keyed maps and many optional nested
 * sub-messages, with each sub-message type nested under DBPlayerInfoIncrement.Types. The two long
 * fields record whether they were set in a shared bit mask, the string fields record it by being
 * non-null, and each sub-message field counts as present when its reference is non-null. The copy
 * constructor does the deep copy that Clone exposes: it clones every non-null sub-message and both
 * maps, so the copy shares no mutable state with its source. Descriptor and Parser connect the
 * class to the generated reflection data and to the library's parsing machinery.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DBPlayerInfoIncrement : pb::IMessage<DBPlayerInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parser returns one static instance rather than a new one per call, so every caller parsing
    /// this message type goes through the same MessageParser object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBPlayerInfoIncrement> Parser { get { return _parser; } }

    /// <summary>
    /// Holds fields read from input whose numbers this class does not declare, so they stay on the
    /// object instead of being discarded; the copy constructor clones this set along with
    /// everything else.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bit mask for the two long fields: bit value 1 marks RoleID as set and bit value 2
    /// marks VersionTimeStamp. A field counts as unset whenever its bit is clear, whatever its
    /// backing value holds. For example, 3 means both are set, and 2 means only VersionTimeStamp is
    /// set.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by its position in the reflection class's list of
      // message types, so the index stays correct only while that list keeps its order.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[113]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit implementation of IMessage.Descriptor, so generic code that holds only an
      // IMessage reaches the same static descriptor object.
      get { return Descriptor; }
    }

    /// <summary>
    /// Each FieldNumber constant is the tag number for that field on the wire, and changing one
    /// would make existing encoded data decode into a different field. RoleID is field 10 with
    /// varint wire type, so its tag is (10 &lt;&lt; 3) | 0 = 80, which fits in a single byte.
    /// </summary>
    public const int RoleIDFieldNumber = 10;
    private long roleID_;
    /// <summary>
    /// Field 20 gives a tag of (20 &lt;&lt; 3) | 0 = 160, which is above 127, so its varint tag
    /// takes two bytes; only field numbers 1 to 15 get one-byte tags.
    /// </summary>
    public const int VersionTimeStampFieldNumber = 20;
    private long versionTimeStamp_;
    public const int SceneFieldNumber = 30;
    /// <summary>
    /// Sub-message fields like this one have no bit in _hasBits0. A null reference means the field
    /// is absent, and the copy constructor clones the object only when it is non-null.
    /// </summary>
    private global::Romsg.DBPlayerInfoIncrement.Types.sceneFieldIncrement scene_;
    public const int TaskFieldNumber = 40;
    private global::Romsg.DBPlayerInfoIncrement.Types.taskFieldIncrement task_;
    public const int ItemsFieldNumber = 50;
    private global::Romsg.DBPlayerInfoIncrement.Types.itemsFieldIncrement items_;
    public const int BaseAttrInfoFieldNumber = 60;
    private global::Romsg.DBPlayerInfoIncrement.Types.baseAttrInfoFieldIncrement baseAttrInfo_;
    public const int RoleBaseInfoFieldNumber = 70;
    private global::Romsg.DBPlayerInfoIncrement.Types.roleBaseInfoFieldIncrement roleBaseInfo_;
    public const int SkillInfoFieldNumber = 90;
    private global::Romsg.DBPlayerInfoIncrement.Types.skillInfoFieldIncrement skillInfo_;
    public const int SettingInfoFieldNumber = 100;
    private global::Romsg.DBPlayerInfoIncrement.Types.settingInfoFieldIncrement settingInfo_;
    public const int EquipInfoFieldNumber = 110;
    private global::Romsg.DBPlayerInfoIncrement.Types.equipInfoFieldIncrement equipInfo_;
    public const int UserNameFieldNumber = 120;
    /// <summary>
    /// Null means UserName was never set or has been cleared; in that case the property getter
    /// substitutes its default value.
    /// </summary>
    private string userName_;
    public const int TeamInfoFieldNumber = 130;
    private global::Romsg.DBPlayerInfoIncrement.Types.teamInfoFieldIncrement teamInfo_;
    public const int GuildInfoFieldNumber = 140;
    private global::Romsg.DBPlayerInfoIncrement.Types.guildInfoFieldIncrement guildInfo_;
    public const int BuffInfoFieldNumber = 150;
    private global::Romsg.DBPlayerInfoIncrement.Types.buffInfoFieldIncrement buffInfo_;
    public const int TitleInfoFieldNumber = 170;
    private global::Romsg.DBPlayerInfoIncrement.Types.titleInfoFieldIncrement titleInfo_;
    public const int ClimTowerInfoFieldNumber = 180;
    private global::Romsg.DBPlayerInfoIncrement.Types.climTowerInfoFieldIncrement climTowerInfo_;
    public const int RoleAchievementInfoFieldNumber = 200;
    private global::Romsg.DBPlayerInfoIncrement.Types.roleAchievementInfoFieldIncrement roleAchievementInfo_;
    public const int EmojiInfoFieldNumber = 210;
    private global::Romsg.DBPlayerInfoIncrement.Types.emojiInfoFieldIncrement emojiInfo_;
    public const int WildAFKInfoFieldNumber = 230;
    private global::Romsg.DBPlayerInfoIncrement.Types.wildAFKInfoFieldIncrement wildAFKInfo_;
    public const int MountInfoFieldNumber = 240;
    private global::Romsg.DBPlayerInfoIncrement.Types.mountInfoFieldIncrement mountInfo_;
    public const int StageRewardFieldNumber = 250;
    private global::Romsg.DBPlayerInfoIncrement.Types.stageRewardFieldIncrement stageReward_;
    public const int PetInfoFieldNumber = 260;
    private global::Romsg.DBPlayerInfoIncrement.Types.petInfoFieldIncrement petInfo_;
    public const int ActivityInfoFieldNumber = 270;
    private global::Romsg.DBPlayerInfoIncrement.Types.activityInfoFieldIncrement activityInfo_;
    public const int ActivityTaskFieldNumber = 280;
    private global::Romsg.DBPlayerInfoIncrement.Types.activityTaskFieldIncrement activityTask_;
    public const int OfflineInfoFieldNumber = 290;
    private global::Romsg.DBPlayerInfoIncrement.Types.offlineInfoFieldIncrement offlineInfo_;
    public const int SystemResetInfoFieldNumber = 300;
    private global::Romsg.DBPlayerInfoIncrement.Types.systemResetInfoFieldIncrement systemResetInfo_;
    public const int WizardInfoFieldNumber = 310;
    private global::Romsg.DBPlayerInfoIncrement.Types.wizardInfoFieldIncrement wizardInfo_;
    public const int WardRobeInfoFieldNumber = 330;
    private global::Romsg.DBPlayerInfoIncrement.Types.wardRobeInfoFieldIncrement wardRobeInfo_;
    public const int ReviveInfoFieldNumber = 340;
    private global::Romsg.DBPlayerInfoIncrement.Types.reviveInfoFieldIncrement reviveInfo_;
    public const int ShopInfoFieldNumber = 350;
    private global::Romsg.DBPlayerInfoIncrement.Types.shopInfoFieldIncrement shopInfo_;
    public const int StorageHoleInfoFieldNumber = 360;
    private global::Romsg.DBPlayerInfoIncrement.Types.storageHoleInfoFieldIncrement storageHoleInfo_;
    public const int TotemInfoFieldNumber = 370;
    private global::Romsg.DBPlayerInfoIncrement.Types.totemInfoFieldIncrement totemInfo_;
    public const int LibraryInfoFieldNumber = 380;
    private global::Romsg.DBPlayerInfoIncrement.Types.libraryInfoFieldIncrement libraryInfo_;
    public const int EmblemInfoFieldNumber = 390;
    private global::Romsg.DBPlayerInfoIncrement.Types.emblemInfoFieldIncrement emblemInfo_;
    public const int PersonalInfoFieldNumber = 400;
    private global::Romsg.DBPlayerInfoIncrement.Types.personalInfoFieldIncrement personalInfo_;
    public const int MultiDungeonInfoFieldNumber = 410;
    private global::Romsg.DBPlayerInfoIncrement.Types.multiDungeonInfoFieldIncrement multiDungeonInfo_;
    public const int BarroomInfoFieldNumber = 430;
    private global::Romsg.DBPlayerInfoIncrement.Types.barroomInfoFieldIncrement barroomInfo_;
    public const int PopularityValueFieldNumber = 440;
    private global::Romsg.DBPlayerInfoIncrement.Types.popularityValueFieldIncrement popularityValue_;
    public const int EmojiPlayInfoFieldNumber = 450;
    private global::Romsg.DBPlayerInfoIncrement.Types.emojiPlayInfoFieldIncrement emojiPlayInfo_;
    public const int ChickenInfoFieldNumber = 460;
    private global::Romsg.DBPlayerInfoIncrement.Types.chickenInfoFieldIncrement chickenInfo_;
    public const int DailyActivityInfoFieldNumber = 470;
    private global::Romsg.DBPlayerInfoIncrement.Types.dailyActivityInfoFieldIncrement dailyActivityInfo_;
    public const int GenreInfoFieldNumber = 480;
    private global::Romsg.DBPlayerInfoIncrement.Types.genreInfoFieldIncrement genreInfo_;
    public const int SeasonInfoFieldNumber = 500;
    private global::Romsg.DBPlayerInfoIncrement.Types.seasonInfoFieldIncrement seasonInfo_;
    public const int MatchInfoFieldNumber = 510;
    private global::Romsg.DBPlayerInfoIncrement.Types.matchInfoFieldIncrement matchInfo_;
    public const int SeasonPageFieldNumber = 520;
    private global::Romsg.DBPlayerInfoIncrement.Types.seasonPageFieldIncrement seasonPage_;
    public const int NewActivityInfoFieldNumber = 530;
    private global::Romsg.DBPlayerInfoIncrement.Types.newActivityInfoFieldIncrement newActivityInfo_;
    public const int GameLocationFieldNumber = 620;
    /// <summary>
    /// Tracks presence the same way as userName_, by being null when unset.
    /// </summary>
    private string gameLocation_;
    public const int ParagonLevelFieldNumber = 630;
    private global::Romsg.DBPlayerInfoIncrement.Types.paragonLevelFieldIncrement paragonLevel_;
    public const int UserTradeInfoFieldNumber = 640;
    private global::Romsg.DBPlayerInfoIncrement.Types.userTradeInfoFieldIncrement userTradeInfo_;
    public const int TradeLockFieldNumber = 650;
    private global::Romsg.DBPlayerInfoIncrement.Types.tradeLockFieldIncrement tradeLock_;
    public const int SeasonRefineFieldNumber = 670;
    private global::Romsg.DBPlayerInfoIncrement.Types.seasonRefineFieldIncrement seasonRefine_;
    public const int RestrictInfoFieldNumber = 680;
    private global::Romsg.DBPlayerInfoIncrement.Types.restrictInfoFieldIncrement restrictInfo_;
    public const int ClientSDKInfoFieldNumber = 690;
    /// <summary>
    /// Raw bytes held as a ByteString. The copy constructor assigns it directly, because a
    /// ByteString cannot be changed after it is created.
    /// </summary>
    private pb::ByteString clientSDKInfo_;
    public const int LifejobInfoFieldNumber = 700;
    private global::Romsg.DBPlayerInfoIncrement.Types.lifejobInfoFieldIncrement lifejobInfo_;
    public const int SiegeDataFieldNumber = 710;
    private global::Romsg.DBPlayerInfoIncrement.Types.siegeDataFieldIncrement siegeData_;
    public const int TreasureInfoFieldNumber = 720;
    private global::Romsg.DBPlayerInfoIncrement.Types.treasureInfoFieldIncrement treasureInfo_;
    public const int AuctionFieldNumber = 730;
    private global::Romsg.DBPlayerInfoIncrement.Types.auctionFieldIncrement auction_;
    public const int BattleGloryFieldNumber = 740;
    private global::Romsg.DBPlayerInfoIncrement.Types.battleGloryFieldIncrement battleGlory_;
    public const int StallsInfoFieldNumber = 750;
    private global::Romsg.DBPlayerInfoIncrement.Types.stallsInfoFieldIncrement stallsInfo_;
    public const int PayInfoFieldNumber = 760;
    private global::Romsg.DBPlayerInfoIncrement.Types.payInfoFieldIncrement payInfo_;
    public const int MailPersistFieldNumber = 770;
    private global::Romsg.DBPlayerInfoIncrement.Types.mailPersistFieldIncrement mailPersist_;
    public const int FriendSystemInfoFieldNumber = 780;
    private global::Romsg.DBPlayerInfoIncrement.Types.friendSystemInfoFieldIncrement friendSystemInfo_;
    public const int LotteryDataFieldNumber = 790;
    private global::Romsg.DBPlayerInfoIncrement.Types.lotteryDataFieldIncrement lotteryData_;
    public const int CareerSpecialFieldNumber = 800;
    private global::Romsg.DBPlayerInfoIncrement.Types.careerSpecialFieldIncrement careerSpecial_;
    public const int OnePieceInfoFieldNumber = 810;
    private global::Romsg.DBPlayerInfoIncrement.Types.onePieceInfoFieldIncrement onePieceInfo_;
    public const int AdventureFieldNumber = 830;
    private global::Romsg.DBPlayerInfoIncrement.Types.adventureFieldIncrement adventure_;
    public const int SystemSwitchFieldNumber = 840;
    private global::Romsg.DBPlayerInfoIncrement.Types.systemSwitchFieldIncrement systemSwitch_;
    public const int SocialOutfitDataFieldNumber = 860;
    private global::Romsg.DBPlayerInfoIncrement.Types.socialOutfitDataFieldIncrement socialOutfitData_;
    public const int BattleDataFieldNumber = 870;
    private global::Romsg.DBPlayerInfoIncrement.Types.battleDataFieldIncrement battleData_;
    public const int ClassInfoFieldNumber = 880;
    private global::Romsg.DBPlayerInfoIncrement.Types.classInfoFieldIncrement classInfo_;
    public const int FunctionOpenInfoFieldNumber = 890;
    private global::Romsg.DBPlayerInfoIncrement.Types.functionOpenInfoFieldIncrement functionOpenInfo_;
    public const int HeroicSpiritFieldNumber = 900;
    private global::Romsg.DBPlayerInfoIncrement.Types.heroicSpiritFieldIncrement heroicSpirit_;
    public const int FirstHeartDataFieldNumber = 910;
    private global::Romsg.DBPlayerInfoIncrement.Types.firstHeartDataFieldIncrement firstHeartData_;
    public const int SeasonTalentFieldNumber = 920;
    private global::Romsg.DBPlayerInfoIncrement.Types.seasonTalentFieldIncrement seasonTalent_;
    public const int QuestionnaireDataFieldNumber = 940;
    private global::Romsg.DBPlayerInfoIncrement.Types.questionnaireDataFieldIncrement questionnaireData_;
    public const int AreaConcurInfoFieldNumber = 950;
    private global::Romsg.DBPlayerInfoIncrement.Types.areaConcurInfoFieldIncrement areaConcurInfo_;
    public const int GuideInfoFieldNumber = 970;
    private global::Romsg.DBPlayerInfoIncrement.Types.guideInfoFieldIncrement guideInfo_;
    public const int AdventureGroupDataFieldNumber = 980;
    private global::Romsg.DBPlayerInfoIncrement.Types.adventureGroupDataFieldIncrement adventureGroupData_;
    public const int BattlePassInfoFieldNumber = 990;
    private global::Romsg.DBPlayerInfoIncrement.Types.battlePassInfoFieldIncrement battlePassInfo_;
    public const int TrainingGroundInfoFieldNumber = 1000;
    private global::Romsg.DBPlayerInfoIncrement.Types.trainingGroundInfoFieldIncrement trainingGroundInfo_;
    public const int CasualBattleInfoFieldNumber = 1010;
    private global::Romsg.DBPlayerInfoIncrement.Types.casualBattleInfoFieldIncrement casualBattleInfo_;
    public const int RoleGmtDataFieldNumber = 1020;
    private global::Romsg.DBPlayerInfoIncrement.Types.roleGmtDataFieldIncrement roleGmtData_;
    public const int DragonIslandInfoFieldNumber = 1030;
    private global::Romsg.DBPlayerInfoIncrement.Types.dragonIslandInfoFieldIncrement dragonIslandInfo_;
    /// <summary>
    /// Field numbers jump from 1030 to 9970 here. Larger numbers only cost longer tags: (9970
    /// &lt;&lt; 3) | 2 = 79762 needs a three-byte varint.
    /// </summary>
    public const int ReliablePushReceivedTimeFieldNumber = 9970;
    /// <summary>
    /// Map from string keys to nested message values. It is created once here and marked readonly,
    /// so callers edit its contents rather than replacing it, and only the copy constructor assigns
    /// it a fresh clone.
    /// </summary>
    private readonly pbc::MapField<string, global::Romsg.DBPlayerInfoIncrement.Types.reliablePushReceivedTimeFieldIncrement> reliablePushReceivedTime_ = new pbc::MapField<string, global::Romsg.DBPlayerInfoIncrement.Types.reliablePushReceivedTimeFieldIncrement>();
    public const int NewRoleFlagFieldNumber = 9990;
    private bool newRoleFlag_;
    public const int AssetInitFlagFieldNumber = 10000;
    /// <summary>
    /// Keyed by int rather than string, unlike reliablePushReceivedTime_, but otherwise created,
    /// owned and cloned the same way. Field 10000 gives a length-delimited tag of (10000 &lt;&lt;
    /// 3) | 2 = 80002, which takes a three-byte varint.
    /// </summary>
    private readonly pbc::MapField<int, global::Romsg.DBPlayerInfoIncrement.Types.AssetInitFlagFieldIncrement> assetInitFlag_ = new pbc::MapField<int, global::Romsg.DBPlayerInfoIncrement.Types.AssetInitFlagFieldIncrement>();

    /// <summary>
    /// Leaves every field in its initial state: both presence bits clear, every sub-message and
    /// string null, and both maps empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerInfoIncrement() {
    }

    /// <summary>
    /// Deep-copy constructor. Chaining to this() runs the field initialisers first, and then each
    /// field is taken from other. Numbers, strings and byte strings are assigned directly;
    /// sub-messages, maps and unknown fields are cloned, so later mutation of the copy does not
    /// reach back into other. Passing a null other fails on the first member access.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerInfoIncrement(DBPlayerInfoIncrement other) : this() {
      // Copying the mask first keeps HasRoleID and HasVersionTimeStamp identical on both objects.
      // This includes the case where a field was cleared but its backing value is still non-zero.
      _hasBits0 = other._hasBits0;
      roleID_ = other.roleID_;
      versionTimeStamp_ = other.versionTimeStamp_;
      // The null check keeps absence as absence: a missing sub-message stays null in the copy
      // instead of becoming an empty instance, which would make it look present.
      scene_ = other.scene_ != null ? other.scene_.Clone() : null;
      task_ = other.task_ != null ? other.task_.Clone() : null;
      items_ = other.items_ != null ? other.items_.Clone() : null;
      baseAttrInfo_ = other.baseAttrInfo_ != null ? other.baseAttrInfo_.Clone() : null;
      roleBaseInfo_ = other.roleBaseInfo_ != null ? other.roleBaseInfo_.Clone() : null;
      skillInfo_ = other.skillInfo_ != null ? other.skillInfo_.Clone() : null;
      settingInfo_ = other.settingInfo_ != null ? other.settingInfo_.Clone() : null;
      equipInfo_ = other.equipInfo_ != null ? other.equipInfo_.Clone() : null;
      // Strings are immutable, so sharing the reference is enough; a null, meaning unset, carries
      // over as null.
      userName_ = other.userName_;
      teamInfo_ = other.teamInfo_ != null ? other.teamInfo_.Clone() : null;
      guildInfo_ = other.guildInfo_ != null ? other.guildInfo_.Clone() : null;
      buffInfo_ = other.buffInfo_ != null ? other.buffInfo_.Clone() : null;
      titleInfo_ = other.titleInfo_ != null ? other.titleInfo_.Clone() : null;
      climTowerInfo_ = other.climTowerInfo_ != null ? other.climTowerInfo_.Clone() : null;
      roleAchievementInfo_ = other.roleAchievementInfo_ != null ? other.roleAchievementInfo_.Clone() : null;
      emojiInfo_ = other.emojiInfo_ != null ? other.emojiInfo_.Clone() : null;
      wildAFKInfo_ = other.wildAFKInfo_ != null ? other.wildAFKInfo_.Clone() : null;
      mountInfo_ = other.mountInfo_ != null ? other.mountInfo_.Clone() : null;
      stageReward_ = other.stageReward_ != null ? other.stageReward_.Clone() : null;
      petInfo_ = other.petInfo_ != null ? other.petInfo_.Clone() : null;
      activityInfo_ = other.activityInfo_ != null ? other.activityInfo_.Clone() : null;
      activityTask_ = other.activityTask_ != null ? other.activityTask_.Clone() : null;
      offlineInfo_ = other.offlineInfo_ != null ? other.offlineInfo_.Clone() : null;
      systemResetInfo_ = other.systemResetInfo_ != null ? other.systemResetInfo_.Clone() : null;
      wizardInfo_ = other.wizardInfo_ != null ? other.wizardInfo_.Clone() : null;
      wardRobeInfo_ = other.wardRobeInfo_ != null ? other.wardRobeInfo_.Clone() : null;
      reviveInfo_ = other.reviveInfo_ != null ? other.reviveInfo_.Clone() : null;
      shopInfo_ = other.shopInfo_ != null ? other.shopInfo_.Clone() : null;
      storageHoleInfo_ = other.storageHoleInfo_ != null ? other.storageHoleInfo_.Clone() : null;
      totemInfo_ = other.totemInfo_ != null ? other.totemInfo_.Clone() : null;
      libraryInfo_ = other.libraryInfo_ != null ? other.libraryInfo_.Clone() : null;
      emblemInfo_ = other.emblemInfo_ != null ? other.emblemInfo_.Clone() : null;
      personalInfo_ = other.personalInfo_ != null ? other.personalInfo_.Clone() : null;
      multiDungeonInfo_ = other.multiDungeonInfo_ != null ? other.multiDungeonInfo_.Clone() : null;
      barroomInfo_ = other.barroomInfo_ != null ? other.barroomInfo_.Clone() : null;
      popularityValue_ = other.popularityValue_ != null ? other.popularityValue_.Clone() : null;
      emojiPlayInfo_ = other.emojiPlayInfo_ != null ? other.emojiPlayInfo_.Clone() : null;
      chickenInfo_ = other.chickenInfo_ != null ? other.chickenInfo_.Clone() : null;
      dailyActivityInfo_ = other.dailyActivityInfo_ != null ? other.dailyActivityInfo_.Clone() : null;
      genreInfo_ = other.genreInfo_ != null ? other.genreInfo_.Clone() : null;
      seasonInfo_ = other.seasonInfo_ != null ? other.seasonInfo_.Clone() : null;
      matchInfo_ = other.matchInfo_ != null ? other.matchInfo_.Clone() : null;
      seasonPage_ = other.seasonPage_ != null ? other.seasonPage_.Clone() : null;
      newActivityInfo_ = other.newActivityInfo_ != null ? other.newActivityInfo_.Clone() : null;
      // Assigned the same way as userName_, so an unset location stays null in the copy.
      gameLocation_ = other.gameLocation_;
      paragonLevel_ = other.paragonLevel_ != null ? other.paragonLevel_.Clone() : null;
      userTradeInfo_ = other.userTradeInfo_ != null ? other.userTradeInfo_.Clone() : null;
      tradeLock_ = other.tradeLock_ != null ? other.tradeLock_.Clone() : null;
      seasonRefine_ = other.seasonRefine_ != null ? other.seasonRefine_.Clone() : null;
      restrictInfo_ = other.restrictInfo_ != null ? other.restrictInfo_.Clone() : null;
      clientSDKInfo_ = other.clientSDKInfo_;
      lifejobInfo_ = other.lifejobInfo_ != null ? other.lifejobInfo_.Clone() : null;
      siegeData_ = other.siegeData_ != null ? other.siegeData_.Clone() : null;
      treasureInfo_ = other.treasureInfo_ != null ? other.treasureInfo_.Clone() : null;
      auction_ = other.auction_ != null ? other.auction_.Clone() : null;
      battleGlory_ = other.battleGlory_ != null ? other.battleGlory_.Clone() : null;
      stallsInfo_ = other.stallsInfo_ != null ? other.stallsInfo_.Clone() : null;
      payInfo_ = other.payInfo_ != null ? other.payInfo_.Clone() : null;
      mailPersist_ = other.mailPersist_ != null ? other.mailPersist_.Clone() : null;
      friendSystemInfo_ = other.friendSystemInfo_ != null ? other.friendSystemInfo_.Clone() : null;
      lotteryData_ = other.lotteryData_ != null ? other.lotteryData_.Clone() : null;
      careerSpecial_ = other.careerSpecial_ != null ? other.careerSpecial_.Clone() : null;
      onePieceInfo_ = other.onePieceInfo_ != null ? other.onePieceInfo_.Clone() : null;
      adventure_ = other.adventure_ != null ? other.adventure_.Clone() : null;
      systemSwitch_ = other.systemSwitch_ != null ? other.systemSwitch_.Clone() : null;
      socialOutfitData_ = other.socialOutfitData_ != null ? other.socialOutfitData_.Clone() : null;
      battleData_ = other.battleData_ != null ? other.battleData_.Clone() : null;
      classInfo_ = other.classInfo_ != null ? other.classInfo_.Clone() : null;
      functionOpenInfo_ = other.functionOpenInfo_ != null ? other.functionOpenInfo_.Clone() : null;
      heroicSpirit_ = other.heroicSpirit_ != null ? other.heroicSpirit_.Clone() : null;
      firstHeartData_ = other.firstHeartData_ != null ? other.firstHeartData_.Clone() : null;
      seasonTalent_ = other.seasonTalent_ != null ? other.seasonTalent_.Clone() : null;
      questionnaireData_ = other.questionnaireData_ != null ? other.questionnaireData_.Clone() : null;
      areaConcurInfo_ = other.areaConcurInfo_ != null ? other.areaConcurInfo_.Clone() : null;
      guideInfo_ = other.guideInfo_ != null ? other.guideInfo_.Clone() : null;
      adventureGroupData_ = other.adventureGroupData_ != null ? other.adventureGroupData_.Clone() : null;
      battlePassInfo_ = other.battlePassInfo_ != null ? other.battlePassInfo_.Clone() : null;
      trainingGroundInfo_ = other.trainingGroundInfo_ != null ? other.trainingGroundInfo_.Clone() : null;
      casualBattleInfo_ = other.casualBattleInfo_ != null ? other.casualBattleInfo_.Clone() : null;
      roleGmtData_ = other.roleGmtData_ != null ? other.roleGmtData_.Clone() : null;
      dragonIslandInfo_ = other.dragonIslandInfo_ != null ? other.dragonIslandInfo_.Clone() : null;
      // The empty map created by the initialiser is replaced by a clone of other's map, so adding
      // or removing entries in one map does not change the other.
      reliablePushReceivedTime_ = other.reliablePushReceivedTime_.Clone();
      newRoleFlag_ = other.newRoleFlag_;
      assetInitFlag_ = other.assetInitFlag_.Clone();
      // Unrecognised fields are cloned too, so a copy of a parsed message keeps whatever unknown
      // data the source carried.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBPlayerInfoIncrement Clone() {
      // Delegates to the copy constructor, so everything about deep copying and presence said
      // there applies to Clone as well.
      return new DBPlayerInfoIncrement(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long RoleID {
      // When bit 1 is clear, the getter returns RoleIDDefaultValue rather than roleID_, so a value
      // left behind by ClearRoleID is never visible.
      get { if ((_hasBits0 & 1) != 0) { return roleID_; } else { return RoleIDDefaultValue; } }
      set {
        // Setting any value marks the field present, even one equal to the default, because
        // presence comes from the bit and not from a comparison with the default.
        _hasBits0 |= 1;
        roleID_ = value;
      }
    }
    /// <summary>Gets whether the "RoleID" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasRoleID {
      // Tests the same bit the getter checks, so HasRoleID is false exactly when the getter falls
      // back to the default.
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "RoleID" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearRoleID() {
      // Clears only bit 1 and leaves roleID_ untouched. For example, with _hasBits0 = 3 the result
      // is 3 & ~1 = 2, so VersionTimeStamp stays marked present.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long VersionTimeStamp {
      // Uses the same scheme as RoleID with bit value 2: the stored value is returned only while
      // that bit is set.
      get { if ((_hasBits0 & 2) != 0) { return versionTimeStamp_; } else { return VersionTimeStampDefaultValue; } }
      set {
        // Uses OR so that the RoleID bit is left as it was.
        _hasBits0 |= 2;
        versionTimeStamp_ = value;
      }
    }
    /// <summary>Gets whether the "VersionTimeStamp" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasVersionTimeStamp {
      // Reads bit value 2 only, so it is independent of whether RoleID is set.
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "VersionTimeStamp" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearVersionTimeStamp() {
      // With _hasBits0 = 2 this gives 2 & ~2 = 0, leaving neither long field marked present;
      // clearing a bit that is already clear changes nothing.
      _hasBits0 &= ~2;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.sceneFieldIncrement Scene {
      // Returns the stored reference itself, so changes made through it alter this message; null
      // means the field is absent.
      get { return scene_; }
      set {
        // Accepts null with no check, and assigning null is how this field is removed. The
        // assigned instance is stored without copying, so it ends up shared with whoever passed it
        // in.
        scene_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.taskFieldIncrement Task {
      // Follows the Scene pattern: null means absent, and the object is stored and returned by
      // reference.
      get { return task_; }
      set {
        task_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.itemsFieldIncrement Items {
      get { return items_; }
      set {
        items_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.baseAttrInfoFieldIncrement BaseAttrInfo {
      // Same reference semantics as Scene, so editing the returned object edits this message in
      // place.
      get { return baseAttrInfo_; }
      set {
        baseAttrInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.roleBaseInfoFieldIncrement RoleBaseInfo {
      get { return roleBaseInfo_; }
      set {
        roleBaseInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.skillInfoFieldIncrement SkillInfo {
      get { return skillInfo_; }
      set {
        skillInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.settingInfoFieldIncrement SettingInfo {
      get { return settingInfo_; }
      set {
        settingInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.equipInfoFieldIncrement EquipInfo {
      get { return equipInfo_; }
      set {
        equipInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string UserName {
      // A null backing field, meaning unset, reads as UserNameDefaultValue, so the getter never
      // signals absence by itself; use HasUserName for that.
      get { return userName_ ?? UserNameDefaultValue; }
      set {
        // Rejects null through ProtoPreconditions.CheckNotNull, which throws
        // ArgumentNullException, so call ClearUserName to unset the name instead of assigning
        // null. An empty string is accepted and counts as present.
        userName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "UserName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasUserName {
      // Presence here is a non-null test, not a bit in _hasBits0, so a name set to the empty
      // string still reports as present.
      get { return userName_ != null; }
    }
    /// <summary>Clears the value of the "UserName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearUserName() {
      // Setting the field back to null both hides the stored name from the getter and makes
      // HasUserName false.
      userName_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.teamInfoFieldIncrement TeamInfo {
      // Like the other sub-message properties, reads and writes the reference directly, with no
      // presence bit and no null check.
      get { return teamInfo_; }
      set {
        teamInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.guildInfoFieldIncrement GuildInfo {
      get { return guildInfo_; }
      set {
        guildInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.buffInfoFieldIncrement BuffInfo {
      get { return buffInfo_; }
      set {
        buffInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.titleInfoFieldIncrement TitleInfo {
      get { return titleInfo_; }
      set {
        titleInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.climTowerInfoFieldIncrement ClimTowerInfo {
      get { return climTowerInfo_; }
      set {
        climTowerInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.roleAchievementInfoFieldIncrement RoleAchievementInfo {
      // A null here is distinct from an empty instance: only null makes the copy constructor skip
      // cloning and leave the field absent.
      get { return roleAchievementInfo_; }
      set {
        roleAchievementInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.emojiInfoFieldIncrement EmojiInfo {
      get { return emojiInfo_; }
      set {
        emojiInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.wildAFKInfoFieldIncrement WildAFKInfo {
      get { return wildAFKInfo_; }
      set {
        wildAFKInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.mountInfoFieldIncrement MountInfo {
      get { return mountInfo_; }
      set {
        mountInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPlayerInfoIncrement.Types.stageRewardFieldIncrement StageReward {
      // As with every sub-message property, a caller that wants an independent copy must clone the
      // value itself, because neither the getter nor the setter does.
      get { return stageReward_; }
      set {
        stageReward_ = value;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
