/*
 * Reads a DBPlayerInfoIncrement from protobuf wire format and defines the first of its nested
 * wrapper messages. InternalMergeFrom reads tags until the input ends or an end-group tag appears,
 * and uses the exact tag value to choose a branch. Scalars and strings overwrite the current
 * value, sub-messages are created when absent and then merged into, and the two map fields add
 * entries through the static codecs declared above. Any tag not listed is kept in _unknownFields.
 * The nested sceneFieldIncrement keeps one of two scene payloads in a shared value slot and tracks
 * which one is active.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
public sealed partial class DBPlayerInfoIncrement : pb::IMessage<DBPlayerInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory builds an empty DBPlayerInfoIncrement for each parse, and the parser then fills it
  /// through InternalMergeFrom. A parsed message therefore starts from defaults and gains only the
  /// fields that appear on the wire.
  /// </summary>
  private static readonly pb::MessageParser<DBPlayerInfoIncrement> _parser = new pb::MessageParser<DBPlayerInfoIncrement>(() => new DBPlayerInfoIncrement());
  /// <summary>
  /// Proto3 default values for the scalar fields: zero for both int64 fields, empty for the two
  /// strings and for the bytes field, and false for the bool.
  /// </summary>
  private static readonly long RoleIDDefaultValue = 0L;
  private static readonly long VersionTimeStampDefaultValue = 0L;
  private static readonly string UserNameDefaultValue = "";
  private static readonly string GameLocationDefaultValue = "";
  private static readonly pb::ByteString ClientSDKInfoDefaultValue = pb::ByteString.Empty;
  /// <summary>
  /// Each reliablePushReceivedTime map entry is a small embedded message. Its key is a string under
  /// tag 10 (field 1 × 8 + wire type 2), and its value is a reliablePushReceivedTimeFieldIncrement
  /// under tag 18 (field 2 × 8 + 2). The outer tag 79762 is field 9970 × 8 + 2 and matches the
  /// switch case that reads this map.
  /// </summary>
  private static readonly pbc::MapField<string, global::Romsg.DBPlayerInfoIncrement.Types.reliablePushReceivedTimeFieldIncrement>.Codec _map_reliablePushReceivedTime_codec
      = new pbc::MapField<string, global::Romsg.DBPlayerInfoIncrement.Types.reliablePushReceivedTimeFieldIncrement>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForMessage(18, global::Romsg.DBPlayerInfoIncrement.Types.reliablePushReceivedTimeFieldIncrement.Parser), 79762);
  private static readonly bool NewRoleFlagDefaultValue = false;
  /// <summary>
  /// Same entry layout as the map above, except the key is an int32 under tag 8 (field 1 × 8 +
  /// varint wire type 0, default 0). The map tag 80002 is field 10000 × 8 + 2 and is the same value
  /// as the case that calls AddEntriesFrom with this codec.
  /// </summary>
  private static readonly pbc::MapField<int, global::Romsg.DBPlayerInfoIncrement.Types.AssetInitFlagFieldIncrement>.Codec _map_assetInitFlag_codec
      = new pbc::MapField<int, global::Romsg.DBPlayerInfoIncrement.Types.AssetInitFlagFieldIncrement>.Codec(pb::FieldCodec.ForInt32(8, 0), pb::FieldCodec.ForMessage(18, global::Romsg.DBPlayerInfoIncrement.Types.AssetInitFlagFieldIncrement.Parser), 80002);

  /// <summary>
  /// Merges wire data into this instance instead of resetting it, so fields already set stay unless
  /// the input sets them again. Each case value is a full tag, field number × 8 + wire type. For
  /// example, 80 = 10 × 8 + 0 is a varint for field 10, and 242 = 30 × 8 + 2 is a length-delimited
  /// field 30.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 once the current input, or the length limit of an enclosing ReadMessage,
    // is used up, and that ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Low three bits equal to 4 mark an end-group tag. This message was embedded as a group, so
      // parsing returns to the enclosing reader at that point.
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
        default:
          // Any tag not matched below goes here instead of being dropped. This covers unlisted
          // field numbers, and also a known field number sent with a different wire type, such as
          // 82 (field 10 with wire type 2 instead of 0).
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 80: {
          // Field 10 as a varint. If the tag repeats, the last value read wins.
          RoleID = input.ReadInt64();
          break;
        }
        case 160: {
          // 160 = field 20 × 8 + 0, another int64 varint that is overwritten by a later
          // occurrence.
          VersionTimeStamp = input.ReadInt64();
          break;
        }
        case 242: {
          // The null check is on the backing field and the creation goes through the property.
          // ReadMessage then merges into the existing object, so a second tag 242 in the same
          // input adds to the first scene payload instead of replacing it.
          if (scene_ == null) {
            Scene = new global::Romsg.DBPlayerInfoIncrement.Types.sceneFieldIncrement();
          }
          // ReadMessage reads the length prefix and confines nested parsing to that many bytes, so
          // the nested ReadTag returns 0 at the payload's end.
          input.ReadMessage(Scene);
          break;
        }
        case 322: {
          // 322 = field 40 × 8 + 2. It follows the same create-if-null-then-merge pattern as every
          // sub-message case in this switch.
          if (task_ == null) {
            Task = new global::Romsg.DBPlayerInfoIncrement.Types.taskFieldIncrement();
          }
          input.ReadMessage(Task);
          break;
        }
        case 402: {
          if (items_ == null) {
            Items = new global::Romsg.DBPlayerInfoIncrement.Types.itemsFieldIncrement();
          }
          input.ReadMessage(Items);
          break;
        }
        case 482: {
          // Some cases assign through this.Property and others through the bare property name.
          // Both reach the same setter, so the behavior is the same.
          if (baseAttrInfo_ == null) {
            this.BaseAttrInfo = new global::Romsg.DBPlayerInfoIncrement.Types.baseAttrInfoFieldIncrement();
          }
          input.ReadMessage(this.BaseAttrInfo);
          break;
        }
        case 562: {
          if (roleBaseInfo_ == null) {
            this.RoleBaseInfo = new global::Romsg.DBPlayerInfoIncrement.Types.roleBaseInfoFieldIncrement();
          }
          input.ReadMessage(this.RoleBaseInfo);
          break;
        }
        case 722: {
          if (skillInfo_ == null) {
            SkillInfo = new global::Romsg.DBPlayerInfoIncrement.Types.skillInfoFieldIncrement();
          }
          input.ReadMessage(SkillInfo);
          break;
        }
        case 802: {
          if (settingInfo_ == null) {
            SettingInfo = new global::Romsg.DBPlayerInfoIncrement.Types.settingInfoFieldIncrement();
          }
          input.ReadMessage(SettingInfo);
          break;
        }
        case 882: {
          if (equipInfo_ == null) {
            EquipInfo = new global::Romsg.DBPlayerInfoIncrement.Types.equipInfoFieldIncrement();
          }
          input.ReadMessage(EquipInfo);
          break;
        }
        case 962: {
          // 962 = field 120 × 8 + 2. ReadString decodes a length-prefixed UTF-8 string and
          // overwrites any earlier UserName.
          UserName = input.ReadString();
          break;
        }
        case 1042: {
          if (teamInfo_ == null) {
            this.TeamInfo = new global::Romsg.DBPlayerInfoIncrement.Types.teamInfoFieldIncrement();
          }
          input.ReadMessage(this.TeamInfo);
          break;
        }
        case 1122: {
          if (guildInfo_ == null) {
            GuildInfo = new global::Romsg.DBPlayerInfoIncrement.Types.guildInfoFieldIncrement();
          }
          input.ReadMessage(GuildInfo);
          break;
        }
        case 1202: {
          if (buffInfo_ == null) {
            this.BuffInfo = new global::Romsg.DBPlayerInfoIncrement.Types.buffInfoFieldIncrement();
          }
          input.ReadMessage(this.BuffInfo);
          break;
        }
        // 1362 = field 170 × 8 + 2, and the previous case is field 150. Field 160 (tag 1282) has
        // no case and falls to the default branch.
        case 1362: {
          if (titleInfo_ == null) {
            TitleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.titleInfoFieldIncrement();
          }
          input.ReadMessage(TitleInfo);
          break;
        }
        case 1442: {
          if (climTowerInfo_ == null) {
            ClimTowerInfo = new global::Romsg.DBPlayerInfoIncrement.Types.climTowerInfoFieldIncrement();
          }
          input.ReadMessage(ClimTowerInfo);
          break;
        }
        case 1602: {
          if (roleAchievementInfo_ == null) {
            RoleAchievementInfo = new global::Romsg.DBPlayerInfoIncrement.Types.roleAchievementInfoFieldIncrement();
          }
          input.ReadMessage(RoleAchievementInfo);
          break;
        }
        case 1682: {
          if (emojiInfo_ == null) {
            EmojiInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emojiInfoFieldIncrement();
          }
          input.ReadMessage(EmojiInfo);
          break;
        }
        case 1842: {
          if (wildAFKInfo_ == null) {
            WildAFKInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wildAFKInfoFieldIncrement();
          }
          input.ReadMessage(WildAFKInfo);
          break;
        }
        case 1922: {
          if (mountInfo_ == null) {
            this.MountInfo = new global::Romsg.DBPlayerInfoIncrement.Types.mountInfoFieldIncrement();
          }
          input.ReadMessage(this.MountInfo);
          break;
        }
        case 2002: {
          if (stageReward_ == null) {
            StageReward = new global::Romsg.DBPlayerInfoIncrement.Types.stageRewardFieldIncrement();
          }
          input.ReadMessage(StageReward);
          break;
        }
        case 2082: {
          if (petInfo_ == null) {
            PetInfo = new global::Romsg.DBPlayerInfoIncrement.Types.petInfoFieldIncrement();
          }
          input.ReadMessage(PetInfo);
          break;
        }
        case 2162: {
          if (activityInfo_ == null) {
            ActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.activityInfoFieldIncrement();
          }
          input.ReadMessage(ActivityInfo);
          break;
        }
        case 2242: {
          if (activityTask_ == null) {
            this.ActivityTask = new global::Romsg.DBPlayerInfoIncrement.Types.activityTaskFieldIncrement();
          }
          input.ReadMessage(this.ActivityTask);
          break;
        }
        case 2322: {
          if (offlineInfo_ == null) {
            OfflineInfo = new global::Romsg.DBPlayerInfoIncrement.Types.offlineInfoFieldIncrement();
          }
          input.ReadMessage(OfflineInfo);
          break;
        }
        case 2402: {
          if (systemResetInfo_ == null) {
            SystemResetInfo = new global::Romsg.DBPlayerInfoIncrement.Types.systemResetInfoFieldIncrement();
          }
          input.ReadMessage(SystemResetInfo);
          break;
        }
        case 2482: {
          if (wizardInfo_ == null) {
            WizardInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wizardInfoFieldIncrement();
          }
          input.ReadMessage(WizardInfo);
          break;
        }
        // 2642 = field 330 × 8 + 2. Field 320 (tag 2562) is skipped and so lands in
        // _unknownFields.
        case 2642: {
          if (wardRobeInfo_ == null) {
            this.WardRobeInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wardRobeInfoFieldIncrement();
          }
          input.ReadMessage(this.WardRobeInfo);
          break;
        }
        case 2722: {
          if (reviveInfo_ == null) {
            ReviveInfo = new global::Romsg.DBPlayerInfoIncrement.Types.reviveInfoFieldIncrement();
          }
          input.ReadMessage(ReviveInfo);
          break;
        }
        case 2802: {
          if (shopInfo_ == null) {
            ShopInfo = new global::Romsg.DBPlayerInfoIncrement.Types.shopInfoFieldIncrement();
          }
          input.ReadMessage(ShopInfo);
          break;
        }
        case 2882: {
          if (storageHoleInfo_ == null) {
            StorageHoleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.storageHoleInfoFieldIncrement();
          }
          input.ReadMessage(StorageHoleInfo);
          break;
        }
        case 2962: {
          if (totemInfo_ == null) {
            TotemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.totemInfoFieldIncrement();
          }
          input.ReadMessage(TotemInfo);
          break;
        }
        case 3042: {
          if (libraryInfo_ == null) {
            LibraryInfo = new global::Romsg.DBPlayerInfoIncrement.Types.libraryInfoFieldIncrement();
          }
          input.ReadMessage(LibraryInfo);
          break;
        }
        case 3122: {
          if (emblemInfo_ == null) {
            EmblemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emblemInfoFieldIncrement();
          }
          input.ReadMessage(EmblemInfo);
          break;
        }
        case 3202: {
          if (personalInfo_ == null) {
            this.PersonalInfo = new global::Romsg.DBPlayerInfoIncrement.Types.personalInfoFieldIncrement();
          }
          input.ReadMessage(this.PersonalInfo);
          break;
        }
        case 3282: {
          if (multiDungeonInfo_ == null) {
            this.MultiDungeonInfo = new global::Romsg.DBPlayerInfoIncrement.Types.multiDungeonInfoFieldIncrement();
          }
          input.ReadMessage(this.MultiDungeonInfo);
          break;
        }
        // 3442 = field 430 × 8 + 2. The previous case is field 410, so tag 3362 for field 420 goes
        // to the default branch.
        case 3442: {
          if (barroomInfo_ == null) {
            BarroomInfo = new global::Romsg.DBPlayerInfoIncrement.Types.barroomInfoFieldIncrement();
          }
          input.ReadMessage(BarroomInfo);
          break;
        }
        case 3522: {
          if (popularityValue_ == null) {
            PopularityValue = new global::Romsg.DBPlayerInfoIncrement.Types.popularityValueFieldIncrement();
          }
          input.ReadMessage(PopularityValue);
          break;
        }
        case 3602: {
          if (emojiPlayInfo_ == null) {
            EmojiPlayInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emojiPlayInfoFieldIncrement();
          }
          input.ReadMessage(EmojiPlayInfo);
          break;
        }
        case 3682: {
          if (chickenInfo_ == null) {
            this.ChickenInfo = new global::Romsg.DBPlayerInfoIncrement.Types.chickenInfoFieldIncrement();
          }
          input.ReadMessage(this.ChickenInfo);
          break;
        }
        case 3762: {
          if (dailyActivityInfo_ == null) {
            DailyActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.dailyActivityInfoFieldIncrement();
          }
          input.ReadMessage(DailyActivityInfo);
          break;
        }
        case 3842: {
          if (genreInfo_ == null) {
            GenreInfo = new global::Romsg.DBPlayerInfoIncrement.Types.genreInfoFieldIncrement();
          }
          input.ReadMessage(GenreInfo);
          break;
        }
        // 4002 = field 500 × 8 + 2. Tag 3922 (field 490) has no case.
        case 4002: {
          if (seasonInfo_ == null) {
            this.SeasonInfo = new global::Romsg.DBPlayerInfoIncrement.Types.seasonInfoFieldIncrement();
          }
          input.ReadMessage(this.SeasonInfo);
          break;
        }
        case 4082: {
          if (matchInfo_ == null) {
            MatchInfo = new global::Romsg.DBPlayerInfoIncrement.Types.matchInfoFieldIncrement();
          }
          input.ReadMessage(MatchInfo);
          break;
        }
        case 4162: {
          if (seasonPage_ == null) {
            SeasonPage = new global::Romsg.DBPlayerInfoIncrement.Types.seasonPageFieldIncrement();
          }
          input.ReadMessage(SeasonPage);
          break;
        }
        case 4242: {
          if (newActivityInfo_ == null) {
            NewActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.newActivityInfoFieldIncrement();
          }
          input.ReadMessage(NewActivityInfo);
          break;
        }
        case 4962: {
          // 4962 = field 620 × 8 + 2. There is a wide gap after field 530 (tag 4242), and every
          // tag in between is kept as unknown.
          GameLocation = input.ReadString();
          break;
        }
        case 5042: {
          if (paragonLevel_ == null) {
            ParagonLevel = new global::Romsg.DBPlayerInfoIncrement.Types.paragonLevelFieldIncrement();
          }
          input.ReadMessage(ParagonLevel);
          break;
        }
        case 5122: {
          if (userTradeInfo_ == null) {
            UserTradeInfo = new global::Romsg.DBPlayerInfoIncrement.Types.userTradeInfoFieldIncrement();
          }
          input.ReadMessage(UserTradeInfo);
          break;
        }
        case 5202: {
          if (tradeLock_ == null) {
            this.TradeLock = new global::Romsg.DBPlayerInfoIncrement.Types.tradeLockFieldIncrement();
          }
          input.ReadMessage(this.TradeLock);
          break;
        }
        case 5362: {
          if (seasonRefine_ == null) {
            SeasonRefine = new global::Romsg.DBPlayerInfoIncrement.Types.seasonRefineFieldIncrement();
          }
          input.ReadMessage(SeasonRefine);
          break;
        }
        case 5442: {
          if (restrictInfo_ == null) {
            this.RestrictInfo = new global::Romsg.DBPlayerInfoIncrement.Types.restrictInfoFieldIncrement();
          }
          input.ReadMessage(this.RestrictInfo);
          break;
        }
        case 5522: {
          // 5522 = field 690 × 8 + 2. ReadBytes returns the length-prefixed payload as a
          // ByteString, and a later occurrence replaces the earlier value.
          ClientSDKInfo = input.ReadBytes();
          break;
        }
        case 5602: {
          if (lifejobInfo_ == null) {
            LifejobInfo = new global::Romsg.DBPlayerInfoIncrement.Types.lifejobInfoFieldIncrement();
          }
          input.ReadMessage(LifejobInfo);
          break;
        }
        case 5682: {
          if (siegeData_ == null) {
            SiegeData = new global::Romsg.DBPlayerInfoIncrement.Types.siegeDataFieldIncrement();
          }
          input.ReadMessage(SiegeData);
          break;
        }
        case 5762: {
          if (treasureInfo_ == null) {
            TreasureInfo = new global::Romsg.DBPlayerInfoIncrement.Types.treasureInfoFieldIncrement();
          }
          input.ReadMessage(TreasureInfo);
          break;
        }
        case 5842: {
          if (auction_ == null) {
            Auction = new global::Romsg.DBPlayerInfoIncrement.Types.auctionFieldIncrement();
          }
          input.ReadMessage(Auction);
          break;
        }
        case 5922: {
          if (battleGlory_ == null) {
            BattleGlory = new global::Romsg.DBPlayerInfoIncrement.Types.battleGloryFieldIncrement();
          }
          input.ReadMessage(BattleGlory);
          break;
        }
        case 6002: {
          if (stallsInfo_ == null) {
            this.StallsInfo = new global::Romsg.DBPlayerInfoIncrement.Types.stallsInfoFieldIncrement();
          }
          input.ReadMessage(this.StallsInfo);
          break;
        }
        case 6082: {
          if (payInfo_ == null) {
            PayInfo = new global::Romsg.DBPlayerInfoIncrement.Types.payInfoFieldIncrement();
          }
          input.ReadMessage(PayInfo);
          break;
        }
        case 6162: {
          if (mailPersist_ == null) {
            MailPersist = new global::Romsg.DBPlayerInfoIncrement.Types.mailPersistFieldIncrement();
          }
          input.ReadMessage(MailPersist);
          break;
        }
        case 6242: {
          if (friendSystemInfo_ == null) {
            FriendSystemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.friendSystemInfoFieldIncrement();
          }
          input.ReadMessage(FriendSystemInfo);
          break;
        }
        case 6322: {
          if (lotteryData_ == null) {
            LotteryData = new global::Romsg.DBPlayerInfoIncrement.Types.lotteryDataFieldIncrement();
          }
          input.ReadMessage(LotteryData);
          break;
        }
        case 6402: {
          if (careerSpecial_ == null) {
            CareerSpecial = new global::Romsg.DBPlayerInfoIncrement.Types.careerSpecialFieldIncrement();
          }
          input.ReadMessage(CareerSpecial);
          break;
        }
        case 6482: {
          if (onePieceInfo_ == null) {
            OnePieceInfo = new global::Romsg.DBPlayerInfoIncrement.Types.onePieceInfoFieldIncrement();
          }
          input.ReadMessage(OnePieceInfo);
          break;
        }
        // 6642 = field 830 × 8 + 2. Field 820 (tag 6562) is not handled here.
        case 6642: {
          if (adventure_ == null) {
            Adventure = new global::Romsg.DBPlayerInfoIncrement.Types.adventureFieldIncrement();
          }
          input.ReadMessage(Adventure);
          break;
        }
        case 6722: {
          if (systemSwitch_ == null) {
            SystemSwitch = new global::Romsg.DBPlayerInfoIncrement.Types.systemSwitchFieldIncrement();
          }
          input.ReadMessage(SystemSwitch);
          break;
        }
        case 6882: {
          if (socialOutfitData_ == null) {
            this.SocialOutfitData = new global::Romsg.DBPlayerInfoIncrement.Types.socialOutfitDataFieldIncrement();
          }
          input.ReadMessage(this.SocialOutfitData);
          break;
        }
        case 6962: {
          if (battleData_ == null) {
            BattleData = new global::Romsg.DBPlayerInfoIncrement.Types.battleDataFieldIncrement();
          }
          input.ReadMessage(BattleData);
          break;
        }
        case 7042: {
          if (classInfo_ == null) {
            ClassInfo = new global::Romsg.DBPlayerInfoIncrement.Types.classInfoFieldIncrement();
          }
          input.ReadMessage(ClassInfo);
          break;
        }
        case 7122: {
          if (functionOpenInfo_ == null) {
            this.FunctionOpenInfo = new global::Romsg.DBPlayerInfoIncrement.Types.functionOpenInfoFieldIncrement();
          }
          input.ReadMessage(this.FunctionOpenInfo);
          break;
        }
        case 7202: {
          if (heroicSpirit_ == null) {
            HeroicSpirit = new global::Romsg.DBPlayerInfoIncrement.Types.heroicSpiritFieldIncrement();
          }
          input.ReadMessage(HeroicSpirit);
          break;
        }
        case 7282: {
          if (firstHeartData_ == null) {
            FirstHeartData = new global::Romsg.DBPlayerInfoIncrement.Types.firstHeartDataFieldIncrement();
          }
          input.ReadMessage(FirstHeartData);
          break;
        }
        case 7362: {
          if (seasonTalent_ == null) {
            SeasonTalent = new global::Romsg.DBPlayerInfoIncrement.Types.seasonTalentFieldIncrement();
          }
          input.ReadMessage(SeasonTalent);
          break;
        }
        // 7522 = field 940 × 8 + 2. The preceding case is field 920, so field 930 (tag 7442) ends
        // up unknown.
        case 7522: {
          if (questionnaireData_ == null) {
            QuestionnaireData = new global::Romsg.DBPlayerInfoIncrement.Types.questionnaireDataFieldIncrement();
          }
          input.ReadMessage(QuestionnaireData);
          break;
        }
        case 7602: {
          if (areaConcurInfo_ == null) {
            AreaConcurInfo = new global::Romsg.DBPlayerInfoIncrement.Types.areaConcurInfoFieldIncrement();
          }
          input.ReadMessage(AreaConcurInfo);
          break;
        }
        case 7762: {
          if (guideInfo_ == null) {
            GuideInfo = new global::Romsg.DBPlayerInfoIncrement.Types.guideInfoFieldIncrement();
          }
          input.ReadMessage(GuideInfo);
          break;
        }
        case 7842: {
          if (adventureGroupData_ == null) {
            this.AdventureGroupData = new global::Romsg.DBPlayerInfoIncrement.Types.adventureGroupDataFieldIncrement();
          }
          input.ReadMessage(this.AdventureGroupData);
          break;
        }
        case 7922: {
          if (battlePassInfo_ == null) {
            BattlePassInfo = new global::Romsg.DBPlayerInfoIncrement.Types.battlePassInfoFieldIncrement();
          }
          input.ReadMessage(BattlePassInfo);
          break;
        }
        case 8002: {
          if (trainingGroundInfo_ == null) {
            TrainingGroundInfo = new global::Romsg.DBPlayerInfoIncrement.Types.trainingGroundInfoFieldIncrement();
          }
          input.ReadMessage(TrainingGroundInfo);
          break;
        }
        case 8082: {
          if (casualBattleInfo_ == null) {
            CasualBattleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.casualBattleInfoFieldIncrement();
          }
          input.ReadMessage(CasualBattleInfo);
          break;
        }
        case 8162: {
          if (roleGmtData_ == null) {
            RoleGmtData = new global::Romsg.DBPlayerInfoIncrement.Types.roleGmtDataFieldIncrement();
          }
          input.ReadMessage(RoleGmtData);
          break;
        }
        case 8242: {
          if (dragonIslandInfo_ == null) {
            DragonIslandInfo = new global::Romsg.DBPlayerInfoIncrement.Types.dragonIslandInfoFieldIncrement();
          }
          input.ReadMessage(DragonIslandInfo);
          break;
        }
        // AddEntriesFrom reads this entry plus any directly following entries with the same tag,
        // using the key and value tags from the codec. Entries are added to the existing map
        // instead of clearing it, and a repeated key takes the later value.
        case 79762: {
          reliablePushReceivedTime_.AddEntriesFrom(ref input, _map_reliablePushReceivedTime_codec);
          break;
        }
        case 79920: {
          // 79920 = field 9990 × 8 + 0. ReadBool treats any nonzero varint as true, and a later
          // occurrence overwrites an earlier one.
          NewRoleFlag = input.ReadBool();
          break;
        }
        case 80002: {
          // Same merging as the map above, with int32 keys read by the codec as varints under
          // entry tag 8.
          assetInitFlag_.AddEntriesFrom(ref input, _map_assetInitFlag_codec);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the DBPlayerInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static partial class Types {
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class sceneFieldIncrement : pb::IMessage<sceneFieldIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Fields this wrapper does not recognize. The copy constructor clones them so a copy keeps
    /// them too.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<sceneFieldIncrement> Parser { get { return _parser; } }

    /// <summary>
    /// The schema descriptor for this wrapper, taken from the outer message's descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this wrapper's position among the outer message's nested types in declaration
      // order. Inserting a nested type ahead of it in the schema would change which descriptor
      // this returns.
      get { return global::Romsg.DBPlayerInfoIncrement.Descriptor.NestedTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code holding only an IMessage reach the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public sceneFieldIncrement() {
    }

    /// <summary>
    /// Copy constructor used by Clone. It copies only the oneof member that is currently set, plus
    /// the unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public sceneFieldIncrement(sceneFieldIncrement other) : this() {
      // Only the active branch is cloned. With case None neither branch runs, so both All and Inc
      // read as null on the copy.
      switch (other.ValueCase) {
        case ValueOneofCase.All:
          // Clone produces a separate DBSceneInfo, so later edits to the copy's scene do not
          // affect the source.
          All = other.All.Clone();
          break;
        case ValueOneofCase.Inc:
          Inc = other.Inc.Clone();
          break;
      }

      // The unknown fields are cloned as well, so the copy carries the same unrecognized data.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public sceneFieldIncrement Clone() {
      // Delegates to the copy constructor, which clones the active payload and the unknown fields.
      return new sceneFieldIncrement(this);
    }

    /// <summary>Field number for the "All" field.</summary>
    public const int AllFieldNumber = 1;
    /// <summary>Field number for the "Inc" field.</summary>
    public const int IncFieldNumber = 2;
    /// <summary>
    /// Shared slot for whichever oneof member was set last, either a DBSceneInfo or a
    /// DBSceneInfoIncrement. valueCase_ tells the getters which type it holds.
    /// </summary>
    private object value_;
    private ValueOneofCase valueCase_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSceneInfo All {
      // Returns null unless the active case is All. Reading All after Inc was set therefore gives
      // null instead of a failed cast.
      get { return valueCase_ == ValueOneofCase.All ? (DBSceneInfo) value_ : null; }
      set {
        value_ = value;
        // A non-null value takes the slot and makes All active, replacing any Inc. A null value
        // sets the case to None, which also makes Inc read as null. For example, setting Inc = x
        // and then All = null leaves both getters returning null.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSceneInfoIncrement Inc {
      // Mirror of All. The cast happens only when the case is Inc, so the shared object slot is
      // never read as the wrong type.
      get { return valueCase_ == ValueOneofCase.Inc ? (DBSceneInfoIncrement) value_ : null; }
      set {
        value_ = value;
        // Assigning Inc displaces an existing All. Assigning null clears whichever member was
        // active, because the case becomes None.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
      }
    }
  }
  }
  #endregion
}
#endregion

}
#endregion Designer generated code
