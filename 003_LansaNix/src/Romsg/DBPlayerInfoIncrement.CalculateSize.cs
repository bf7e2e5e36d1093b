/*
 * Computes the exact byte count of the protobuf wire encoding of a DBPlayerInfoIncrement, as one
 * part of a generated partial message class. Each present field adds its tag bytes plus the size
 * of its encoded value. Nested messages are sized by recursing into their own CalculateSize
 * through the library helpers, the two map fields through their codecs, and any preserved unknown
 * fields last. Scalars, strings and bytes are judged present by their Has* flags, and sub-messages
 * by a non-null backing field, so a field marked present but holding its default value is still
 * counted.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages

  /// <summary>
  ///==============game server -> zone server====================
  ///DBPlayerInfoIncrement包含上一次更新之后，db数据有变更的数据(包括:新增的、修改的、删除的 )
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DBPlayerInfoIncrement : pb::IMessage<DBPlayerInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Sums each field's cost into a running int with no caching, so every call walks the whole
    /// tree of set sub-messages again. The total must equal the number of bytes serialization
    /// emits, because Google.Protobuf uses it to size the ToByteArray buffer and, when this message
    /// is nested, its length prefix.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // An instance with nothing set and no unknown fields returns 0, which encodes as an empty
      // byte sequence.
      int size = 0;
      if (HasRoleID) {
        // The constant 1 is the tag, and a one-byte tag means a field number from 1 to 15. Int64
        // values are varints: a RoleID of 300 takes 2 bytes for a total of 3, while any negative
        // value takes 10 bytes for a total of 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RoleID);
      }
      if (HasVersionTimeStamp) {
        // From here on the constant is 2, the tag width for field numbers 16 to 2047. It depends
        // on the field number, not on the order of these checks. A value in the range [2^35, 2^42)
        // is a 6-byte varint, giving a total of 8.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(VersionTimeStamp);
      }
      if (scene_ != null) {
        // ComputeMessageSize adds a varint length prefix to the sub-message's own size: a 130-byte
        // Scene gets a 2-byte prefix, for a total of 134. A non-null but empty sub-message still
        // costs 3 bytes, which keeps present-but-empty distinct from null.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Scene);
      }
      if (task_ != null) {
        // Every sub-message block below follows this same pattern: a null check on the backing
        // field, then the 2-byte tag plus the prefixed nested size. A new field needs a matching
        // block with the tag width its field number requires.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Task);
      }
      if (items_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Items);
      }
      if (baseAttrInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BaseAttrInfo);
      }
      if (roleBaseInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RoleBaseInfo);
      }
      if (skillInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SkillInfo);
      }
      if (settingInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SettingInfo);
      }
      if (equipInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EquipInfo);
      }
      if (HasUserName) {
        // String size is the UTF-8 byte count plus its length prefix, not the char count. Five
        // ASCII letters give 1+5 plus the tag, a total of 8, while each CJK character adds 3 bytes
        // instead of 1.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(UserName);
      }
      if (teamInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TeamInfo);
      }
      if (guildInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GuildInfo);
      }
      if (buffInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BuffInfo);
      }
      if (titleInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TitleInfo);
      }
      if (climTowerInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ClimTowerInfo);
      }
      if (roleAchievementInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RoleAchievementInfo);
      }
      if (emojiInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EmojiInfo);
      }
      if (wildAFKInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(WildAFKInfo);
      }
      if (mountInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MountInfo);
      }
      if (stageReward_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StageReward);
      }
      if (petInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PetInfo);
      }
      if (activityInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ActivityInfo);
      }
      if (activityTask_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ActivityTask);
      }
      if (offlineInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OfflineInfo);
      }
      if (systemResetInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SystemResetInfo);
      }
      if (wizardInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(WizardInfo);
      }
      if (wardRobeInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(WardRobeInfo);
      }
      if (reviveInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ReviveInfo);
      }
      if (shopInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShopInfo);
      }
      if (storageHoleInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StorageHoleInfo);
      }
      if (totemInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TotemInfo);
      }
      if (libraryInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LibraryInfo);
      }
      if (emblemInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EmblemInfo);
      }
      if (personalInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PersonalInfo);
      }
      if (multiDungeonInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MultiDungeonInfo);
      }
      if (barroomInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BarroomInfo);
      }
      if (popularityValue_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PopularityValue);
      }
      if (emojiPlayInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EmojiPlayInfo);
      }
      if (chickenInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ChickenInfo);
      }
      if (dailyActivityInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DailyActivityInfo);
      }
      if (genreInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GenreInfo);
      }
      if (seasonInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonInfo);
      }
      if (matchInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MatchInfo);
      }
      if (seasonPage_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonPage);
      }
      if (newActivityInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(NewActivityInfo);
      }
      if (HasGameLocation) {
        // Presence comes from HasGameLocation rather than from the value, so an empty string that
        // is marked present still costs 2 for the tag plus 1 for a zero length prefix, a total of
        // 3.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(GameLocation);
      }
      if (paragonLevel_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ParagonLevel);
      }
      if (userTradeInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UserTradeInfo);
      }
      if (tradeLock_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TradeLock);
      }
      if (seasonRefine_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonRefine);
      }
      if (restrictInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RestrictInfo);
      }
      if (HasClientSDKInfo) {
        // Bytes are counted raw behind a length prefix. A 200-byte payload needs a 2-byte prefix,
        // giving 2+2+200 = 204.
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(ClientSDKInfo);
      }
      if (lifejobInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LifejobInfo);
      }
      if (siegeData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiegeData);
      }
      if (treasureInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TreasureInfo);
      }
      if (auction_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Auction);
      }
      if (battleGlory_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattleGlory);
      }
      if (stallsInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StallsInfo);
      }
      if (payInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PayInfo);
      }
      if (mailPersist_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MailPersist);
      }
      if (friendSystemInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FriendSystemInfo);
      }
      if (lotteryData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LotteryData);
      }
      if (careerSpecial_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CareerSpecial);
      }
      if (onePieceInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OnePieceInfo);
      }
      if (adventure_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Adventure);
      }
      if (systemSwitch_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SystemSwitch);
      }
      if (socialOutfitData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SocialOutfitData);
      }
      if (battleData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattleData);
      }
      if (classInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ClassInfo);
      }
      if (functionOpenInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FunctionOpenInfo);
      }
      if (heroicSpirit_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HeroicSpirit);
      }
      if (firstHeartData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FirstHeartData);
      }
      if (seasonTalent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonTalent);
      }
      if (questionnaireData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(QuestionnaireData);
      }
      if (areaConcurInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AreaConcurInfo);
      }
      if (guideInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GuideInfo);
      }
      if (adventureGroupData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AdventureGroupData);
      }
      if (battlePassInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePassInfo);
      }
      if (trainingGroundInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TrainingGroundInfo);
      }
      if (casualBattleInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CasualBattleInfo);
      }
      if (roleGmtData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RoleGmtData);
      }
      if (dragonIslandInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DragonIslandInfo);
      }
      // Map fields are added without a presence check. An empty map contributes 0, and otherwise
      // the codec counts each entry as its own tagged, length-prefixed key/value message.
      size += reliablePushReceivedTime_.CalculateSize(_map_reliablePushReceivedTime_codec);
      if (HasNewRoleFlag) {
        // A bool is a one-byte varint. The 3-byte tag means a field number of 2048 or more, so
        // this flag adds exactly 4 whenever it is present, whether it is true or false.
        size += 3 + 1;
      }
      // Follows the same map rule with its own codec. The codec carries the tag and the key and
      // value encodings, so it must agree with the one used when writing, or the total drifts from
      // the real output.
      size += assetInitFlag_.CalculateSize(_map_assetInitFlag_codec);
      if (_unknownFields != null) {
        // Unknown fields kept from parsing are fields this class has no property for. Counting
        // them keeps the total correct when a parsed message is written back out with them; null
        // means none were seen.
        size += _unknownFields.CalculateSize();
      }
      // The result is a plain int with no upper check here, and it is recomputed on every call.
      return size;
    }
  }
}

#endregion

#endregion Designer generated code
