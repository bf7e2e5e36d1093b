/*
 * Serializes a DBPlayerInfoIncrement into a protobuf WriteContext, writing each set field as a
 * precomputed tag followed by its value, in ascending field-number order. Scalar, string and bytes
 * fields are written only when their Has presence flag is set, and nested message fields only when
 * their backing field is non-null, so an unset field adds no bytes. The two map fields are handed
 * to their codecs, and any unknown fields kept from parsing are appended last so they survive a
 * round trip. Callers reach the method only through the IBufferMessage interface.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  ///   角色信息增量
  /// </summary>
  public sealed partial class DBPlayerInfoIncrement : pb::IMessage<DBPlayerInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Explicit interface implementation, so it cannot be called on a plain DBPlayerInfoIncrement
    /// reference. The WriteContext is passed by ref because it is a struct that tracks the current
    /// buffer position, and each Write call moves that position forward for the next one.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 80 is field 10 with wire type 0 (varint), because 10 shifted left by 3 is 80. An unset
      // RoleID writes nothing, but a RoleID that is set to 0 still writes the tag and one zero
      // byte.
      if (HasRoleID) {
        output.WriteRawTag(80);
        output.WriteInt64(RoleID);
      }
      // Tags above 127 take two varint bytes. Here 160,1 decodes as (160 - 128) + 1 × 128 = 160,
      // which is field 20 with wire type 0.
      if (HasVersionTimeStamp) {
        output.WriteRawTag(160, 1);
        output.WriteInt64(VersionTimeStamp);
      }
      // Message fields are checked on the private field, not the property. A non-null Scene gets
      // tag 242,1 (114 + 128 = 242, which is field 30 with wire type 2, length-delimited), then
      // its byte length, then its own fields. An empty but non-null message still writes the tag
      // and a zero length.
      if (scene_ != null) {
        output.WriteRawTag(242, 1);
        output.WriteMessage(Scene);
      }
      if (task_ != null) {
        output.WriteRawTag(194, 2);
        output.WriteMessage(Task);
      }
      if (items_ != null) {
        output.WriteRawTag(146, 3);
        output.WriteMessage(Items);
      }
      if (baseAttrInfo_ != null) {
        output.WriteRawTag(226, 3);
        output.WriteMessage(BaseAttrInfo);
      }
      if (roleBaseInfo_ != null) {
        output.WriteRawTag(178, 4);
        output.WriteMessage(RoleBaseInfo);
      }
      if (skillInfo_ != null) {
        output.WriteRawTag(210, 5);
        output.WriteMessage(SkillInfo);
      }
      if (settingInfo_ != null) {
        output.WriteRawTag(162, 6);
        output.WriteMessage(SettingInfo);
      }
      if (equipInfo_ != null) {
        output.WriteRawTag(242, 6);
        output.WriteMessage(EquipInfo);
      }
      // UserName goes out with wire type 2 as length-prefixed UTF-8 bytes. Tag 194,7 is 66 + 896 =
      // 962, which is field 120.
      if (HasUserName) {
        output.WriteRawTag(194, 7);
        output.WriteString(UserName);
      }
      if (teamInfo_ != null) {
        output.WriteRawTag(146, 8);
        output.WriteMessage(TeamInfo);
      }
      if (guildInfo_ != null) {
        output.WriteRawTag(226, 8);
        output.WriteMessage(GuildInfo);
      }
      if (buffInfo_ != null) {
        output.WriteRawTag(178, 9);
        output.WriteMessage(BuffInfo);
      }
      if (titleInfo_ != null) {
        output.WriteRawTag(210, 10);
        output.WriteMessage(TitleInfo);
      }
      if (climTowerInfo_ != null) {
        output.WriteRawTag(162, 11);
        output.WriteMessage(ClimTowerInfo);
      }
      if (roleAchievementInfo_ != null) {
        output.WriteRawTag(194, 12);
        output.WriteMessage(RoleAchievementInfo);
      }
      if (emojiInfo_ != null) {
        output.WriteRawTag(146, 13);
        output.WriteMessage(EmojiInfo);
      }
      if (wildAFKInfo_ != null) {
        output.WriteRawTag(178, 14);
        output.WriteMessage(WildAFKInfo);
      }
      if (mountInfo_ != null) {
        output.WriteRawTag(130, 15);
        output.WriteMessage(MountInfo);
      }
      // Each new block must keep the ascending field-number order, and its tag bytes must equal
      // the varint of (number << 3) | wire type. For example, 210,15 is 82 + 1920 = 2002, which is
      // field 250 with wire type 2.
      if (stageReward_ != null) {
        output.WriteRawTag(210, 15);
        output.WriteMessage(StageReward);
      }
      if (petInfo_ != null) {
        output.WriteRawTag(162, 16);
        output.WriteMessage(PetInfo);
      }
      if (activityInfo_ != null) {
        output.WriteRawTag(242, 16);
        output.WriteMessage(ActivityInfo);
      }
      if (activityTask_ != null) {
        output.WriteRawTag(194, 17);
        output.WriteMessage(ActivityTask);
      }
      if (offlineInfo_ != null) {
        output.WriteRawTag(146, 18);
        output.WriteMessage(OfflineInfo);
      }
      if (systemResetInfo_ != null) {
        output.WriteRawTag(226, 18);
        output.WriteMessage(SystemResetInfo);
      }
      if (wizardInfo_ != null) {
        output.WriteRawTag(178, 19);
        output.WriteMessage(WizardInfo);
      }
      if (wardRobeInfo_ != null) {
        output.WriteRawTag(210, 20);
        output.WriteMessage(WardRobeInfo);
      }
      if (reviveInfo_ != null) {
        output.WriteRawTag(162, 21);
        output.WriteMessage(ReviveInfo);
      }
      if (shopInfo_ != null) {
        output.WriteRawTag(242, 21);
        output.WriteMessage(ShopInfo);
      }
      if (storageHoleInfo_ != null) {
        output.WriteRawTag(194, 22);
        output.WriteMessage(StorageHoleInfo);
      }
      if (totemInfo_ != null) {
        output.WriteRawTag(146, 23);
        output.WriteMessage(TotemInfo);
      }
      if (libraryInfo_ != null) {
        output.WriteRawTag(226, 23);
        output.WriteMessage(LibraryInfo);
      }
      if (emblemInfo_ != null) {
        output.WriteRawTag(178, 24);
        output.WriteMessage(EmblemInfo);
      }
      if (personalInfo_ != null) {
        output.WriteRawTag(130, 25);
        output.WriteMessage(PersonalInfo);
      }
      if (multiDungeonInfo_ != null) {
        output.WriteRawTag(210, 25);
        output.WriteMessage(MultiDungeonInfo);
      }
      if (barroomInfo_ != null) {
        output.WriteRawTag(242, 26);
        output.WriteMessage(BarroomInfo);
      }
      if (popularityValue_ != null) {
        output.WriteRawTag(194, 27);
        output.WriteMessage(PopularityValue);
      }
      if (emojiPlayInfo_ != null) {
        output.WriteRawTag(146, 28);
        output.WriteMessage(EmojiPlayInfo);
      }
      if (chickenInfo_ != null) {
        output.WriteRawTag(226, 28);
        output.WriteMessage(ChickenInfo);
      }
      if (dailyActivityInfo_ != null) {
        output.WriteRawTag(178, 29);
        output.WriteMessage(DailyActivityInfo);
      }
      if (genreInfo_ != null) {
        output.WriteRawTag(130, 30);
        output.WriteMessage(GenreInfo);
      }
      if (seasonInfo_ != null) {
        output.WriteRawTag(162, 31);
        output.WriteMessage(SeasonInfo);
      }
      if (matchInfo_ != null) {
        output.WriteRawTag(242, 31);
        output.WriteMessage(MatchInfo);
      }
      if (seasonPage_ != null) {
        output.WriteRawTag(194, 32);
        output.WriteMessage(SeasonPage);
      }
      if (newActivityInfo_ != null) {
        output.WriteRawTag(146, 33);
        output.WriteMessage(NewActivityInfo);
      }
      // Field numbers jump here: tag 226,38 is 98 + 4864 = 4962, which is field 620. Protobuf
      // readers accept fields in any order, so moving a block would change the bytes but not the
      // decoded message.
      if (HasGameLocation) {
        output.WriteRawTag(226, 38);
        output.WriteString(GameLocation);
      }
      if (paragonLevel_ != null) {
        output.WriteRawTag(178, 39);
        output.WriteMessage(ParagonLevel);
      }
      if (userTradeInfo_ != null) {
        output.WriteRawTag(130, 40);
        output.WriteMessage(UserTradeInfo);
      }
      if (tradeLock_ != null) {
        output.WriteRawTag(210, 40);
        output.WriteMessage(TradeLock);
      }
      if (seasonRefine_ != null) {
        output.WriteRawTag(242, 41);
        output.WriteMessage(SeasonRefine);
      }
      if (restrictInfo_ != null) {
        output.WriteRawTag(194, 42);
        output.WriteMessage(RestrictInfo);
      }
      // ClientSDKInfo is a ByteString, so its raw bytes are written after a length prefix without
      // any text encoding. Tag 146,43 is 18 + 5504 = 5522, which is field 690 with wire type 2.
      if (HasClientSDKInfo) {
        output.WriteRawTag(146, 43);
        output.WriteBytes(ClientSDKInfo);
      }
      if (lifejobInfo_ != null) {
        output.WriteRawTag(226, 43);
        output.WriteMessage(LifejobInfo);
      }
      if (siegeData_ != null) {
        output.WriteRawTag(178, 44);
        output.WriteMessage(SiegeData);
      }
      if (treasureInfo_ != null) {
        output.WriteRawTag(130, 45);
        output.WriteMessage(TreasureInfo);
      }
      if (auction_ != null) {
        output.WriteRawTag(210, 45);
        output.WriteMessage(Auction);
      }
      if (battleGlory_ != null) {
        output.WriteRawTag(162, 46);
        output.WriteMessage(BattleGlory);
      }
      if (stallsInfo_ != null) {
        output.WriteRawTag(242, 46);
        output.WriteMessage(StallsInfo);
      }
      if (payInfo_ != null) {
        output.WriteRawTag(194, 47);
        output.WriteMessage(PayInfo);
      }
      if (mailPersist_ != null) {
        output.WriteRawTag(146, 48);
        output.WriteMessage(MailPersist);
      }
      if (friendSystemInfo_ != null) {
        output.WriteRawTag(226, 48);
        output.WriteMessage(FriendSystemInfo);
      }
      if (lotteryData_ != null) {
        output.WriteRawTag(178, 49);
        output.WriteMessage(LotteryData);
      }
      if (careerSpecial_ != null) {
        output.WriteRawTag(130, 50);
        output.WriteMessage(CareerSpecial);
      }
      if (onePieceInfo_ != null) {
        output.WriteRawTag(210, 50);
        output.WriteMessage(OnePieceInfo);
      }
      if (adventure_ != null) {
        output.WriteRawTag(242, 51);
        output.WriteMessage(Adventure);
      }
      if (systemSwitch_ != null) {
        output.WriteRawTag(194, 52);
        output.WriteMessage(SystemSwitch);
      }
      if (socialOutfitData_ != null) {
        output.WriteRawTag(226, 53);
        output.WriteMessage(SocialOutfitData);
      }
      if (battleData_ != null) {
        output.WriteRawTag(178, 54);
        output.WriteMessage(BattleData);
      }
      if (classInfo_ != null) {
        output.WriteRawTag(130, 55);
        output.WriteMessage(ClassInfo);
      }
      if (functionOpenInfo_ != null) {
        output.WriteRawTag(210, 55);
        output.WriteMessage(FunctionOpenInfo);
      }
      if (heroicSpirit_ != null) {
        output.WriteRawTag(162, 56);
        output.WriteMessage(HeroicSpirit);
      }
      if (firstHeartData_ != null) {
        output.WriteRawTag(242, 56);
        output.WriteMessage(FirstHeartData);
      }
      if (seasonTalent_ != null) {
        output.WriteRawTag(194, 57);
        output.WriteMessage(SeasonTalent);
      }
      if (questionnaireData_ != null) {
        output.WriteRawTag(226, 58);
        output.WriteMessage(QuestionnaireData);
      }
      if (areaConcurInfo_ != null) {
        output.WriteRawTag(178, 59);
        output.WriteMessage(AreaConcurInfo);
      }
      if (guideInfo_ != null) {
        output.WriteRawTag(210, 60);
        output.WriteMessage(GuideInfo);
      }
      if (adventureGroupData_ != null) {
        output.WriteRawTag(162, 61);
        output.WriteMessage(AdventureGroupData);
      }
      if (battlePassInfo_ != null) {
        output.WriteRawTag(242, 61);
        output.WriteMessage(BattlePassInfo);
      }
      if (trainingGroundInfo_ != null) {
        output.WriteRawTag(194, 62);
        output.WriteMessage(TrainingGroundInfo);
      }
      if (casualBattleInfo_ != null) {
        output.WriteRawTag(146, 63);
        output.WriteMessage(CasualBattleInfo);
      }
      if (roleGmtData_ != null) {
        output.WriteRawTag(226, 63);
        output.WriteMessage(RoleGmtData);
      }
      // DragonIslandInfo is the last regular field before the map and flag section. Its tag 178,64
      // is 50 + 8192 = 8242, which is field 1030.
      if (dragonIslandInfo_ != null) {
        output.WriteRawTag(178, 64);
        output.WriteMessage(DragonIslandInfo);
      }
      // The reliablePushReceivedTime map is written with no presence check. Its codec writes one
      // length-delimited entry per key-value pair, each entry carrying the map's own tag, and an
      // empty map writes no bytes.
      reliablePushReceivedTime_.WriteTo(ref output, _map_reliablePushReceivedTime_codec);
      // The three-byte tag 176,240,4 is 48 + 112 × 128 + 4 × 16384 = 79920, which is field 9990
      // with wire type 0. The bool itself is one varint byte: 1 for true, 0 for false.
      if (HasNewRoleFlag) {
        output.WriteRawTag(176, 240, 4);
        output.WriteBool(NewRoleFlag);
      }
      // The assetInitFlag map is written through the same codec path as the map above, and its
      // entries come after NewRoleFlag in the output.
      assetInitFlag_.WriteTo(ref output, _map_assetInitFlag_codec);
      // _unknownFields holds fields read earlier that this type did not recognize, and they are
      // written back unchanged at the very end. Null means no such fields were seen, so nothing
      // extra is written.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
  }

}

#endregion Designer generated code
