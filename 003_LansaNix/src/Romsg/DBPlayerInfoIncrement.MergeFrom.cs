/*
 * Merges player-data increment messages using Protocol Buffers merge rules, either from another
 * in-memory instance or from an encoded input stream. The object overload walks every field of the
 * other message in a fixed sequence. Optional scalars are copied only when the other side marks
 * them present. Sub-increment messages are created here on demand and then merged recursively. Two
 * collection fields are appended through their own merge. Unknown fields are combined last. The
 * stream overload delegates to the library, which parses fields from the input into this same
 * instance, so both paths accumulate into existing state rather than replacing it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using sc = global::System.Collections;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  public sealed partial class DBPlayerInfoIncrement : pb::IMessage<DBPlayerInfoIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Mutates this instance in place and leaves other untouched apart from reads; fields absent in
    /// other keep their current values here, so repeated calls layer several increments on top of
    /// one another.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBPlayerInfoIncrement other) {
      // A null source is treated as an empty increment and silently ignored rather than raising an
      // exception, so callers may pass an optional increment without checking it first.
      if (other == null) {
        return;
      }
      // Presence, not value, decides the copy: if this holds RoleID 5 and other has RoleID set to
      // 0, the result is 0 because HasRoleID is true; if other never set it, 5 stays.
      if (other.HasRoleID) {
        RoleID = other.RoleID;
      }
      if (other.HasVersionTimeStamp) {
        VersionTimeStamp = other.VersionTimeStamp;
      }
      // The backing field is tested rather than the property so that an absent sub-increment in
      // other is detected as null. Only a non-null one takes part in the merge.
      if (other.scene_ != null) {
        if (scene_ == null) {
          // A fresh, empty instance is installed first so the recursive merge below has a target;
          // without it the MergeFrom call would run on a null reference.
          Scene = new global::Romsg.DBPlayerInfoIncrement.Types.sceneFieldIncrement();
        }
        // Recursive merge, not assignment: if this already has a Scene, only fields set in other's
        // Scene overwrite it and the rest survive. If Scene was null, the new empty object ends up
        // holding exactly other's set fields, as a separate instance from other's.
        Scene.MergeFrom(other.Scene);
      }
      if (other.task_ != null) {
        if (task_ == null) {
          Task = new global::Romsg.DBPlayerInfoIncrement.Types.taskFieldIncrement();
        }
        Task.MergeFrom(other.Task);
      }
      if (other.items_ != null) {
        if (items_ == null) {
          Items = new global::Romsg.DBPlayerInfoIncrement.Types.itemsFieldIncrement();
        }
        Items.MergeFrom(other.Items);
      }
      // Same create-then-merge rule as above; each block reads and writes only its own field, so
      // the order of the blocks does not change the final result.
      if (other.baseAttrInfo_ != null) {
        if (baseAttrInfo_ == null) {
          BaseAttrInfo = new global::Romsg.DBPlayerInfoIncrement.Types.baseAttrInfoFieldIncrement();
        }
        BaseAttrInfo.MergeFrom(other.BaseAttrInfo);
      }
      if (other.roleBaseInfo_ != null) {
        if (roleBaseInfo_ == null) {
          RoleBaseInfo = new global::Romsg.DBPlayerInfoIncrement.Types.roleBaseInfoFieldIncrement();
        }
        RoleBaseInfo.MergeFrom(other.RoleBaseInfo);
      }
      if (other.skillInfo_ != null) {
        if (skillInfo_ == null) {
          SkillInfo = new global::Romsg.DBPlayerInfoIncrement.Types.skillInfoFieldIncrement();
        }
        SkillInfo.MergeFrom(other.SkillInfo);
      }
      // A sub-increment that exists in other but has nothing set still triggers creation of an
      // empty instance here, so this message gains that field's presence even though no data is
      // copied into it.
      if (other.settingInfo_ != null) {
        if (settingInfo_ == null) {
          SettingInfo = new global::Romsg.DBPlayerInfoIncrement.Types.settingInfoFieldIncrement();
        }
        SettingInfo.MergeFrom(other.SettingInfo);
      }
      if (other.equipInfo_ != null) {
        if (equipInfo_ == null) {
          EquipInfo = new global::Romsg.DBPlayerInfoIncrement.Types.equipInfoFieldIncrement();
        }
        EquipInfo.MergeFrom(other.EquipInfo);
      }
      // UserName follows the scalar presence rule, so an explicitly present value in other
      // replaces the local one even when that value is empty.
      if (other.HasUserName) {
        UserName = other.UserName;
      }
      if (other.teamInfo_ != null) {
        if (teamInfo_ == null) {
          TeamInfo = new global::Romsg.DBPlayerInfoIncrement.Types.teamInfoFieldIncrement();
        }
        TeamInfo.MergeFrom(other.TeamInfo);
      }
      if (other.guildInfo_ != null) {
        if (guildInfo_ == null) {
          GuildInfo = new global::Romsg.DBPlayerInfoIncrement.Types.guildInfoFieldIncrement();
        }
        GuildInfo.MergeFrom(other.GuildInfo);
      }
      if (other.buffInfo_ != null) {
        if (buffInfo_ == null) {
          BuffInfo = new global::Romsg.DBPlayerInfoIncrement.Types.buffInfoFieldIncrement();
        }
        BuffInfo.MergeFrom(other.BuffInfo);
      }
      if (other.titleInfo_ != null) {
        if (titleInfo_ == null) {
          TitleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.titleInfoFieldIncrement();
        }
        TitleInfo.MergeFrom(other.TitleInfo);
      }
      // Nested merges inherit the same semantics one level down, so only the innermost set values
      // are overwritten and sibling data inside ClimTowerInfo is preserved.
      if (other.climTowerInfo_ != null) {
        if (climTowerInfo_ == null) {
          ClimTowerInfo = new global::Romsg.DBPlayerInfoIncrement.Types.climTowerInfoFieldIncrement();
        }
        ClimTowerInfo.MergeFrom(other.ClimTowerInfo);
      }
      if (other.roleAchievementInfo_ != null) {
        if (roleAchievementInfo_ == null) {
          RoleAchievementInfo = new global::Romsg.DBPlayerInfoIncrement.Types.roleAchievementInfoFieldIncrement();
        }
        RoleAchievementInfo.MergeFrom(other.RoleAchievementInfo);
      }
      if (other.emojiInfo_ != null) {
        if (emojiInfo_ == null) {
          EmojiInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emojiInfoFieldIncrement();
        }
        EmojiInfo.MergeFrom(other.EmojiInfo);
      }
      if (other.wildAFKInfo_ != null) {
        if (wildAFKInfo_ == null) {
          WildAFKInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wildAFKInfoFieldIncrement();
        }
        WildAFKInfo.MergeFrom(other.WildAFKInfo);
      }
      if (other.mountInfo_ != null) {
        if (mountInfo_ == null) {
          MountInfo = new global::Romsg.DBPlayerInfoIncrement.Types.mountInfoFieldIncrement();
        }
        MountInfo.MergeFrom(other.MountInfo);
      }
      // As with every sub-increment block, merging never clears a field: once StageReward is
      // non-null here, no later merge in this method can make it null again.
      if (other.stageReward_ != null) {
        if (stageReward_ == null) {
          StageReward = new global::Romsg.DBPlayerInfoIncrement.Types.stageRewardFieldIncrement();
        }
        StageReward.MergeFrom(other.StageReward);
      }
      if (other.petInfo_ != null) {
        if (petInfo_ == null) {
          PetInfo = new global::Romsg.DBPlayerInfoIncrement.Types.petInfoFieldIncrement();
        }
        PetInfo.MergeFrom(other.PetInfo);
      }
      if (other.activityInfo_ != null) {
        if (activityInfo_ == null) {
          ActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.activityInfoFieldIncrement();
        }
        ActivityInfo.MergeFrom(other.ActivityInfo);
      }
      if (other.activityTask_ != null) {
        if (activityTask_ == null) {
          ActivityTask = new global::Romsg.DBPlayerInfoIncrement.Types.activityTaskFieldIncrement();
        }
        ActivityTask.MergeFrom(other.ActivityTask);
      }
      if (other.offlineInfo_ != null) {
        if (offlineInfo_ == null) {
          OfflineInfo = new global::Romsg.DBPlayerInfoIncrement.Types.offlineInfoFieldIncrement();
        }
        OfflineInfo.MergeFrom(other.OfflineInfo);
      }
      if (other.systemResetInfo_ != null) {
        if (systemResetInfo_ == null) {
          SystemResetInfo = new global::Romsg.DBPlayerInfoIncrement.Types.systemResetInfoFieldIncrement();
        }
        SystemResetInfo.MergeFrom(other.SystemResetInfo);
      }
      if (other.wizardInfo_ != null) {
        if (wizardInfo_ == null) {
          WizardInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wizardInfoFieldIncrement();
        }
        WizardInfo.MergeFrom(other.WizardInfo);
      }
      // Keeps the lazy-create pattern: the property setter is used for the new instance, while
      // null checks read the raw field to avoid going through the getter.
      if (other.wardRobeInfo_ != null) {
        if (wardRobeInfo_ == null) {
          WardRobeInfo = new global::Romsg.DBPlayerInfoIncrement.Types.wardRobeInfoFieldIncrement();
        }
        WardRobeInfo.MergeFrom(other.WardRobeInfo);
      }
      if (other.reviveInfo_ != null) {
        if (reviveInfo_ == null) {
          ReviveInfo = new global::Romsg.DBPlayerInfoIncrement.Types.reviveInfoFieldIncrement();
        }
        ReviveInfo.MergeFrom(other.ReviveInfo);
      }
      if (other.shopInfo_ != null) {
        if (shopInfo_ == null) {
          ShopInfo = new global::Romsg.DBPlayerInfoIncrement.Types.shopInfoFieldIncrement();
        }
        ShopInfo.MergeFrom(other.ShopInfo);
      }
      if (other.storageHoleInfo_ != null) {
        if (storageHoleInfo_ == null) {
          StorageHoleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.storageHoleInfoFieldIncrement();
        }
        StorageHoleInfo.MergeFrom(other.StorageHoleInfo);
      }
      if (other.totemInfo_ != null) {
        if (totemInfo_ == null) {
          TotemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.totemInfoFieldIncrement();
        }
        TotemInfo.MergeFrom(other.TotemInfo);
      }
      if (other.libraryInfo_ != null) {
        if (libraryInfo_ == null) {
          LibraryInfo = new global::Romsg.DBPlayerInfoIncrement.Types.libraryInfoFieldIncrement();
        }
        LibraryInfo.MergeFrom(other.LibraryInfo);
      }
      if (other.emblemInfo_ != null) {
        if (emblemInfo_ == null) {
          EmblemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emblemInfoFieldIncrement();
        }
        EmblemInfo.MergeFrom(other.EmblemInfo);
      }
      if (other.personalInfo_ != null) {
        if (personalInfo_ == null) {
          PersonalInfo = new global::Romsg.DBPlayerInfoIncrement.Types.personalInfoFieldIncrement();
        }
        PersonalInfo.MergeFrom(other.PersonalInfo);
      }
      if (other.multiDungeonInfo_ != null) {
        if (multiDungeonInfo_ == null) {
          MultiDungeonInfo = new global::Romsg.DBPlayerInfoIncrement.Types.multiDungeonInfoFieldIncrement();
        }
        MultiDungeonInfo.MergeFrom(other.MultiDungeonInfo);
      }
      if (other.barroomInfo_ != null) {
        if (barroomInfo_ == null) {
          BarroomInfo = new global::Romsg.DBPlayerInfoIncrement.Types.barroomInfoFieldIncrement();
        }
        BarroomInfo.MergeFrom(other.BarroomInfo);
      }
      // Merging twice with the same other is idempotent for these message fields, since the second
      // pass only rewrites fields with values they already hold.
      if (other.popularityValue_ != null) {
        if (popularityValue_ == null) {
          PopularityValue = new global::Romsg.DBPlayerInfoIncrement.Types.popularityValueFieldIncrement();
        }
        PopularityValue.MergeFrom(other.PopularityValue);
      }
      if (other.emojiPlayInfo_ != null) {
        if (emojiPlayInfo_ == null) {
          EmojiPlayInfo = new global::Romsg.DBPlayerInfoIncrement.Types.emojiPlayInfoFieldIncrement();
        }
        EmojiPlayInfo.MergeFrom(other.EmojiPlayInfo);
      }
      if (other.chickenInfo_ != null) {
        if (chickenInfo_ == null) {
          ChickenInfo = new global::Romsg.DBPlayerInfoIncrement.Types.chickenInfoFieldIncrement();
        }
        ChickenInfo.MergeFrom(other.ChickenInfo);
      }
      if (other.dailyActivityInfo_ != null) {
        if (dailyActivityInfo_ == null) {
          DailyActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.dailyActivityInfoFieldIncrement();
        }
        DailyActivityInfo.MergeFrom(other.DailyActivityInfo);
      }
      if (other.genreInfo_ != null) {
        if (genreInfo_ == null) {
          GenreInfo = new global::Romsg.DBPlayerInfoIncrement.Types.genreInfoFieldIncrement();
        }
        GenreInfo.MergeFrom(other.GenreInfo);
      }
      if (other.seasonInfo_ != null) {
        if (seasonInfo_ == null) {
          SeasonInfo = new global::Romsg.DBPlayerInfoIncrement.Types.seasonInfoFieldIncrement();
        }
        SeasonInfo.MergeFrom(other.SeasonInfo);
      }
      if (other.matchInfo_ != null) {
        if (matchInfo_ == null) {
          MatchInfo = new global::Romsg.DBPlayerInfoIncrement.Types.matchInfoFieldIncrement();
        }
        MatchInfo.MergeFrom(other.MatchInfo);
      }
      if (other.seasonPage_ != null) {
        if (seasonPage_ == null) {
          SeasonPage = new global::Romsg.DBPlayerInfoIncrement.Types.seasonPageFieldIncrement();
        }
        SeasonPage.MergeFrom(other.SeasonPage);
      }
      if (other.newActivityInfo_ != null) {
        if (newActivityInfo_ == null) {
          NewActivityInfo = new global::Romsg.DBPlayerInfoIncrement.Types.newActivityInfoFieldIncrement();
        }
        NewActivityInfo.MergeFrom(other.NewActivityInfo);
      }
      // GameLocation sits between message fields but is handled as a presence-tracked scalar, so
      // it is overwritten only when other explicitly carries it.
      if (other.HasGameLocation) {
        GameLocation = other.GameLocation;
      }
      // From here on, the remaining sub-increments use the identical null-check, create, merge
      // sequence; a new field of this kind needs its own block following it.
      if (other.paragonLevel_ != null) {
        if (paragonLevel_ == null) {
          ParagonLevel = new global::Romsg.DBPlayerInfoIncrement.Types.paragonLevelFieldIncrement();
        }
        ParagonLevel.MergeFrom(other.ParagonLevel);
      }
      if (other.userTradeInfo_ != null) {
        if (userTradeInfo_ == null) {
          UserTradeInfo = new global::Romsg.DBPlayerInfoIncrement.Types.userTradeInfoFieldIncrement();
        }
        UserTradeInfo.MergeFrom(other.UserTradeInfo);
      }
      if (other.tradeLock_ != null) {
        if (tradeLock_ == null) {
          TradeLock = new global::Romsg.DBPlayerInfoIncrement.Types.tradeLockFieldIncrement();
        }
        TradeLock.MergeFrom(other.TradeLock);
      }
      if (other.seasonRefine_ != null) {
        if (seasonRefine_ == null) {
          SeasonRefine = new global::Romsg.DBPlayerInfoIncrement.Types.seasonRefineFieldIncrement();
        }
        SeasonRefine.MergeFrom(other.SeasonRefine);
      }
      if (other.restrictInfo_ != null) {
        if (restrictInfo_ == null) {
          RestrictInfo = new global::Romsg.DBPlayerInfoIncrement.Types.restrictInfoFieldIncrement();
        }
        RestrictInfo.MergeFrom(other.RestrictInfo);
      }
      // ClientSDKInfo is copied by presence like the other scalars, replacing any local value
      // wholesale instead of merging its contents.
      if (other.HasClientSDKInfo) {
        ClientSDKInfo = other.ClientSDKInfo;
      }
      if (other.lifejobInfo_ != null) {
        if (lifejobInfo_ == null) {
          LifejobInfo = new global::Romsg.DBPlayerInfoIncrement.Types.lifejobInfoFieldIncrement();
        }
        LifejobInfo.MergeFrom(other.LifejobInfo);
      }
      if (other.siegeData_ != null) {
        if (siegeData_ == null) {
          SiegeData = new global::Romsg.DBPlayerInfoIncrement.Types.siegeDataFieldIncrement();
        }
        SiegeData.MergeFrom(other.SiegeData);
      }
      if (other.treasureInfo_ != null) {
        if (treasureInfo_ == null) {
          TreasureInfo = new global::Romsg.DBPlayerInfoIncrement.Types.treasureInfoFieldIncrement();
        }
        TreasureInfo.MergeFrom(other.TreasureInfo);
      }
      // Auction is merged recursively, so an increment carrying only some auction fields leaves
      // the other auction fields already held here intact.
      if (other.auction_ != null) {
        if (auction_ == null) {
          Auction = new global::Romsg.DBPlayerInfoIncrement.Types.auctionFieldIncrement();
        }
        Auction.MergeFrom(other.Auction);
      }
      if (other.battleGlory_ != null) {
        if (battleGlory_ == null) {
          BattleGlory = new global::Romsg.DBPlayerInfoIncrement.Types.battleGloryFieldIncrement();
        }
        BattleGlory.MergeFrom(other.BattleGlory);
      }
      if (other.stallsInfo_ != null) {
        if (stallsInfo_ == null) {
          StallsInfo = new global::Romsg.DBPlayerInfoIncrement.Types.stallsInfoFieldIncrement();
        }
        StallsInfo.MergeFrom(other.StallsInfo);
      }
      if (other.payInfo_ != null) {
        if (payInfo_ == null) {
          PayInfo = new global::Romsg.DBPlayerInfoIncrement.Types.payInfoFieldIncrement();
        }
        PayInfo.MergeFrom(other.PayInfo);
      }
      if (other.mailPersist_ != null) {
        if (mailPersist_ == null) {
          MailPersist = new global::Romsg.DBPlayerInfoIncrement.Types.mailPersistFieldIncrement();
        }
        MailPersist.MergeFrom(other.MailPersist);
      }
      if (other.friendSystemInfo_ != null) {
        if (friendSystemInfo_ == null) {
          FriendSystemInfo = new global::Romsg.DBPlayerInfoIncrement.Types.friendSystemInfoFieldIncrement();
        }
        FriendSystemInfo.MergeFrom(other.FriendSystemInfo);
      }
      if (other.lotteryData_ != null) {
        if (lotteryData_ == null) {
          LotteryData = new global::Romsg.DBPlayerInfoIncrement.Types.lotteryDataFieldIncrement();
        }
        LotteryData.MergeFrom(other.LotteryData);
      }
      // Merging a message into itself runs each nested MergeFrom against its own instance, so no
      // new objects are created for fields that are already present.
      if (other.careerSpecial_ != null) {
        if (careerSpecial_ == null) {
          CareerSpecial = new global::Romsg.DBPlayerInfoIncrement.Types.careerSpecialFieldIncrement();
        }
        CareerSpecial.MergeFrom(other.CareerSpecial);
      }
      if (other.onePieceInfo_ != null) {
        if (onePieceInfo_ == null) {
          OnePieceInfo = new global::Romsg.DBPlayerInfoIncrement.Types.onePieceInfoFieldIncrement();
        }
        OnePieceInfo.MergeFrom(other.OnePieceInfo);
      }
      if (other.adventure_ != null) {
        if (adventure_ == null) {
          Adventure = new global::Romsg.DBPlayerInfoIncrement.Types.adventureFieldIncrement();
        }
        Adventure.MergeFrom(other.Adventure);
      }
      if (other.systemSwitch_ != null) {
        if (systemSwitch_ == null) {
          SystemSwitch = new global::Romsg.DBPlayerInfoIncrement.Types.systemSwitchFieldIncrement();
        }
        SystemSwitch.MergeFrom(other.SystemSwitch);
      }
      if (other.socialOutfitData_ != null) {
        if (socialOutfitData_ == null) {
          SocialOutfitData = new global::Romsg.DBPlayerInfoIncrement.Types.socialOutfitDataFieldIncrement();
        }
        SocialOutfitData.MergeFrom(other.SocialOutfitData);
      }
      if (other.battleData_ != null) {
        if (battleData_ == null) {
          BattleData = new global::Romsg.DBPlayerInfoIncrement.Types.battleDataFieldIncrement();
        }
        BattleData.MergeFrom(other.BattleData);
      }
      if (other.classInfo_ != null) {
        if (classInfo_ == null) {
          ClassInfo = new global::Romsg.DBPlayerInfoIncrement.Types.classInfoFieldIncrement();
        }
        ClassInfo.MergeFrom(other.ClassInfo);
      }
      // Each nested MergeFrom call may itself allocate further sub-objects when the inner fields
      // are messages, so the cost grows with how deep other's populated data goes.
      if (other.functionOpenInfo_ != null) {
        if (functionOpenInfo_ == null) {
          FunctionOpenInfo = new global::Romsg.DBPlayerInfoIncrement.Types.functionOpenInfoFieldIncrement();
        }
        FunctionOpenInfo.MergeFrom(other.FunctionOpenInfo);
      }
      if (other.heroicSpirit_ != null) {
        if (heroicSpirit_ == null) {
          HeroicSpirit = new global::Romsg.DBPlayerInfoIncrement.Types.heroicSpiritFieldIncrement();
        }
        HeroicSpirit.MergeFrom(other.HeroicSpirit);
      }
      if (other.firstHeartData_ != null) {
        if (firstHeartData_ == null) {
          FirstHeartData = new global::Romsg.DBPlayerInfoIncrement.Types.firstHeartDataFieldIncrement();
        }
        FirstHeartData.MergeFrom(other.FirstHeartData);
      }
      if (other.seasonTalent_ != null) {
        if (seasonTalent_ == null) {
          SeasonTalent = new global::Romsg.DBPlayerInfoIncrement.Types.seasonTalentFieldIncrement();
        }
        SeasonTalent.MergeFrom(other.SeasonTalent);
      }
      if (other.questionnaireData_ != null) {
        if (questionnaireData_ == null) {
          QuestionnaireData = new global::Romsg.DBPlayerInfoIncrement.Types.questionnaireDataFieldIncrement();
        }
        QuestionnaireData.MergeFrom(other.QuestionnaireData);
      }
      if (other.areaConcurInfo_ != null) {
        if (areaConcurInfo_ == null) {
          AreaConcurInfo = new global::Romsg.DBPlayerInfoIncrement.Types.areaConcurInfoFieldIncrement();
        }
        AreaConcurInfo.MergeFrom(other.AreaConcurInfo);
      }
      if (other.guideInfo_ != null) {
        if (guideInfo_ == null) {
          GuideInfo = new global::Romsg.DBPlayerInfoIncrement.Types.guideInfoFieldIncrement();
        }
        GuideInfo.MergeFrom(other.GuideInfo);
      }
      if (other.adventureGroupData_ != null) {
        if (adventureGroupData_ == null) {
          AdventureGroupData = new global::Romsg.DBPlayerInfoIncrement.Types.adventureGroupDataFieldIncrement();
        }
        AdventureGroupData.MergeFrom(other.AdventureGroupData);
      }
      if (other.battlePassInfo_ != null) {
        if (battlePassInfo_ == null) {
          BattlePassInfo = new global::Romsg.DBPlayerInfoIncrement.Types.battlePassInfoFieldIncrement();
        }
        BattlePassInfo.MergeFrom(other.BattlePassInfo);
      }
      if (other.trainingGroundInfo_ != null) {
        if (trainingGroundInfo_ == null) {
          TrainingGroundInfo = new global::Romsg.DBPlayerInfoIncrement.Types.trainingGroundInfoFieldIncrement();
        }
        TrainingGroundInfo.MergeFrom(other.TrainingGroundInfo);
      }
      if (other.casualBattleInfo_ != null) {
        if (casualBattleInfo_ == null) {
          CasualBattleInfo = new global::Romsg.DBPlayerInfoIncrement.Types.casualBattleInfoFieldIncrement();
        }
        CasualBattleInfo.MergeFrom(other.CasualBattleInfo);
      }
      if (other.roleGmtData_ != null) {
        if (roleGmtData_ == null) {
          RoleGmtData = new global::Romsg.DBPlayerInfoIncrement.Types.roleGmtDataFieldIncrement();
        }
        RoleGmtData.MergeFrom(other.RoleGmtData);
      }
      // This is the last sub-increment block; everything after it deals with collection fields,
      // one scalar and unknown data.
      if (other.dragonIslandInfo_ != null) {
        if (dragonIslandInfo_ == null) {
          DragonIslandInfo = new global::Romsg.DBPlayerInfoIncrement.Types.dragonIslandInfoFieldIncrement();
        }
        DragonIslandInfo.MergeFrom(other.DragonIslandInfo);
      }
      // Called directly on the field with no null check, so the code relies on this collection
      // never being null. Entries from other are appended to or combined with the existing ones
      // rather than replacing them.
      reliablePushReceivedTime_.MergeFrom(other.reliablePushReceivedTime_);
      // NewRoleFlag is copied only when other marks it present, leaving an earlier flag in place
      // when the incoming increment is silent about it.
      if (other.HasNewRoleFlag) {
        NewRoleFlag = other.NewRoleFlag;
      }
      // Like the earlier collection field, this one is merged in place, and the combination
      // follows the library's rules for the field's collection type.
      assetInitFlag_.MergeFrom(other.assetInitFlag_);
      // The library helper returns the combined set, possibly a new object or null when both sides
      // have none, so its result must be stored back. This preserves fields this schema does not
      // recognise when messages pass through.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Stream entry point for merging encoded bytes; it shares the accumulate-into-existing-state
    /// semantics of the object overload instead of starting from a cleared message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library reads encoded fields from the input into this instance without a length
      // prefix, merging each into current values. Malformed input surfaces as an exception from
      // the library, possibly after some fields have already been applied.
      input.ReadRawMessage(this);
    }
  }
  #endregion

}

#endregion Designer generated code
