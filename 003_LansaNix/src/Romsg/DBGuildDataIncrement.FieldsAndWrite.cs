/*
 * Holds the later fields of a protobuf message that describes an incremental change to a guild's
 * stored data, along with its equality, hashing and binary writing. Scalar fields record presence
 * in bits of _hasBits0: setters turn a bit on and Clear methods turn it off. Message-typed fields
 * count as present when their backing reference is non-null, and map fields are always written but
 * may be empty. Equals and GetHashCode walk the same field list. InternalWriteTo emits each
 * present field with its fixed tag bytes, in ascending field-number order for the non-map fields,
 * and then appends unknown fields kept from parsing.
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
/// 改变公会集合的数据（增量）
/// </summary>
public sealed partial class DBGuildDataIncrement : pb::IMessage<DBGuildDataIncrement>
    , pb::IBufferMessage
    , pb::IMessage
{
    /// <summary>
    /// 历史成员信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.playerHistoryDataFieldIncrement PlayerHistoryData {
      // Presence of this sub-message is its non-null reference, not a has-bit, so assigning null
      // removes it from Equals, GetHashCode and the written output.
      get { return playerHistoryData_; }
      set {
        playerHistoryData_ = value;
      }
    }

    /// <summary>
    /// 8位短Id
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ShortUid {
      // Bit 1024 (bit 10) of _hasBits0 marks ShortUid as set. While it is off, the getter returns
      // ShortUidDefaultValue even if shortUid_ still holds an older value.
      get { if ((_hasBits0 & 1024) != 0) { return shortUid_; } else { return ShortUidDefaultValue; } }
      set {
        // The bit is set before the store, and any value, including the default, counts as
        // present, so HasShortUid becomes true and the field will be written.
        _hasBits0 |= 1024;
        shortUid_ = value;
      }
    }

    /// <summary>Gets whether the "ShortUid" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasShortUid {
      get { return (_hasBits0 & 1024) != 0; }
    }
    /// <summary>Clears the value of the "ShortUid" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearShortUid() {
      // Only bit 10 is cleared and shortUid_ is left as it was. The getter still reports the
      // default because it checks the bit first.
      _hasBits0 &= ~1024;
    }

    /// <summary>
    /// //创建公会的时的申请和投票信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.createHelperApplyDataFieldIncrement CreateHelperApplyData {
      // Like other message-typed properties here, the setter has no has-bit and stores the
      // reference as given. A later change to that object is therefore seen by this message.
      get { return createHelperApplyData_; }
      set {
        createHelperApplyData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int BroadEmailLimit {
      // Bit 2048 (bit 11) tracks BroadEmailLimit. The getter falls back to
      // BroadEmailLimitDefaultValue when the bit is off.
      get { if ((_hasBits0 & 2048) != 0) { return broadEmailLimit_; } else { return BroadEmailLimitDefaultValue; } }
      set {
        _hasBits0 |= 2048;
        broadEmailLimit_ = value;
      }
    }
    /// <summary>Gets whether the "BroadEmailLimit" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBroadEmailLimit {
      get { return (_hasBits0 & 2048) != 0; }
    }
    /// <summary>Clears the value of the "BroadEmailLimit" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBroadEmailLimit() {
      // Clearing bit 11 leaves the other presence bits untouched, because ~2048 has every bit set
      // except that one.
      _hasBits0 &= ~2048;
    }

    /// <summary>
    /// //召集时间
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int LastConveneTime {
      // Bit 4096 (bit 12) tracks LastConveneTime. The value is stored as int and written as a
      // varint int32 in InternalWriteTo.
      get { if ((_hasBits0 & 4096) != 0) { return lastConveneTime_; } else { return LastConveneTimeDefaultValue; } }
      set {
        _hasBits0 |= 4096;
        lastConveneTime_ = value;
      }
    }
    /// <summary>Gets whether the "LastConveneTime" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLastConveneTime {
      get { return (_hasBits0 & 4096) != 0; }
    }
    /// <summary>Clears the value of the "LastConveneTime" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLastConveneTime() {
      _hasBits0 &= ~4096;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.shopCommodityDataFieldIncrement ShopCommodityData {
      // A null reference means the shop data is absent. A non-null one is serialized as a
      // length-delimited nested message.
      get { return shopCommodityData_; }
      set {
        shopCommodityData_ = value;
      }
    }

    /// <summary>
    /// //精英团
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.eliteGroupDataFieldIncrement EliteGroupData {
      get { return eliteGroupData_; }
      set {
        eliteGroupData_ = value;
      }
    }

    /// <summary>
    /// 大区ID
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AreaID {
      // Bit 8192 (bit 13) tracks AreaID. When the bit is unset, callers get AreaIDDefaultValue
      // rather than areaID_.
      get { if ((_hasBits0 & 8192) != 0) { return areaID_; } else { return AreaIDDefaultValue; } }
      set {
        _hasBits0 |= 8192;
        areaID_ = value;
      }
    }
    /// <summary>Gets whether the "AreaID" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAreaID {
      get { return (_hasBits0 & 8192) != 0; }
    }
    /// <summary>Clears the value of the "AreaID" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAreaID() {
      _hasBits0 &= ~8192;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.guildTechInfoFieldIncrement GuildTechInfo {
      get { return guildTechInfo_; }
      set {
        guildTechInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.guildTimedStrategyInfoFieldIncrement GuildTimedStrategyInfo {
      get { return guildTimedStrategyInfo_; }
      set {
        guildTimedStrategyInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.seasonStateFieldIncrement SeasonState {
      get { return seasonState_; }
      set {
        seasonState_ = value;
      }
    }

    /// <summary>
    /// 合服信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.mergeGuildDataFieldIncrement MergeGuildData {
      get { return mergeGuildData_; }
      set {
        mergeGuildData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.guildvoiceDataFieldIncrement GuildvoiceData {
      get { return guildvoiceData_; }
      set {
        guildvoiceData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.blackMarketDataFieldIncrement BlackMarketData {
      get { return blackMarketData_; }
      set {
        blackMarketData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.leagueDungeonResultDataFieldIncrement LeagueDungeonResultData {
      get { return leagueDungeonResultData_; }
      set {
        leagueDungeonResultData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBGuildDataIncrement.Types.warHallDonateDataFieldIncrement WarHallDonateData {
      get { return warHallDonateData_; }
      set {
        warHallDonateData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int FirstLeagueNotice {
      // Bit 16384 (bit 14) tracks FirstLeagueNotice, the last has-bit used by the properties shown
      // here.
      get { if ((_hasBits0 & 16384) != 0) { return firstLeagueNotice_; } else { return FirstLeagueNoticeDefaultValue; } }
      set {
        _hasBits0 |= 16384;
        firstLeagueNotice_ = value;
      }
    }
    /// <summary>Gets whether the "FirstLeagueNotice" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasFirstLeagueNotice {
      get { return (_hasBits0 & 16384) != 0; }
    }
    /// <summary>Clears the value of the "FirstLeagueNotice" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearFirstLeagueNotice() {
      _hasBits0 &= ~16384;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGuildDataIncrement.Types.guildActivityPlayStatesFieldIncrement> GuildActivityPlayStates {
      // Getter only. Callers add or remove entries on the returned map itself, and the property
      // cannot be replaced with another map.
      get { return guildActivityPlayStates_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast gives null for any other type, so the typed Equals returns false for
      // non-DBGuildDataIncrement arguments.
      return Equals(other as DBGuildDataIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBGuildDataIncrement other) {
      // A null argument is never equal, and the same instance is always equal, which skips the
      // field-by-field walk.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared through their getters. A field that is unset therefore compares equal
      // to one explicitly set to its default value.
      if (Guid != other.Guid) return false;
      if (Name != other.Name) return false;
      if (Level != other.Level) return false;
      if (Announce != other.Announce) return false;
      if (CreateTime != other.CreateTime) return false;
      // object.Equals returns true when both sides are null, false when only one is, and otherwise
      // defers to the sub-message's own Equals.
      if (!object.Equals(HistoryNames, other.HistoryNames)) return false;
      if (Status != other.Status) return false;
      if (LastChangeNameTime != other.LastChangeNameTime) return false;
      if (Notice != other.Notice) return false;
      if (LastChangeNoticeTime != other.LastChangeNoticeTime) return false;
      if (!object.Equals(IconInfo, other.IconInfo)) return false;
      if (!object.Equals(CreateHelper, other.CreateHelper)) return false;
      // Map fields are compared through the MapField contents rather than by reference, so two
      // separately built maps with the same entries match.
      if(!member_.Equals(other.member_)) return false;
      if (!object.Equals(ActivityData, other.ActivityData)) return false;
      if (!object.Equals(EnterApplyData, other.EnterApplyData)) return false;
      if (!object.Equals(OfficialData, other.OfficialData)) return false;
      if (!object.Equals(OfficalRight, other.OfficalRight)) return false;
      if (!object.Equals(EventData, other.EventData)) return false;
      if (!object.Equals(ImpeachData, other.ImpeachData)) return false;
      if (AutoAcceptApply != other.AutoAcceptApply) return false;
      if (NextBroadEmailTime != other.NextBroadEmailTime) return false;
      if (!object.Equals(Resource, other.Resource)) return false;
      if(!building_.Equals(other.building_)) return false;
      if (!object.Equals(CatShopInfo, other.CatShopInfo)) return false;
      if (!object.Equals(GuildGveInfo, other.GuildGveInfo)) return false;
      if(!mapLastRefleshTime_.Equals(other.mapLastRefleshTime_)) return false;
      if (!object.Equals(GuildSiegeInfo, other.GuildSiegeInfo)) return false;
      if (!object.Equals(GuildWartimeInfo, other.GuildWartimeInfo)) return false;
      if (!object.Equals(TerritoryWarsData, other.TerritoryWarsData)) return false;
      if (!object.Equals(ItemData, other.ItemData)) return false;
      if (!object.Equals(Honor, other.Honor)) return false;
      if (!object.Equals(GuildChallengeInfo, other.GuildChallengeInfo)) return false;
      if (AutoCreateHelper != other.AutoCreateHelper) return false;
      if (!object.Equals(UnLockHeadIconData, other.UnLockHeadIconData)) return false;
      if (JoinLevelLimit != other.JoinLevelLimit) return false;
      if (!object.Equals(PlayerHistoryData, other.PlayerHistoryData)) return false;
      if (ShortUid != other.ShortUid) return false;
      if (!object.Equals(CreateHelperApplyData, other.CreateHelperApplyData)) return false;
      if (BroadEmailLimit != other.BroadEmailLimit) return false;
      if (LastConveneTime != other.LastConveneTime) return false;
      if (!object.Equals(ShopCommodityData, other.ShopCommodityData)) return false;
      if (!object.Equals(EliteGroupData, other.EliteGroupData)) return false;
      if (AreaID != other.AreaID) return false;
      if (!object.Equals(GuildTechInfo, other.GuildTechInfo)) return false;
      if (!object.Equals(GuildTimedStrategyInfo, other.GuildTimedStrategyInfo)) return false;
      if (!object.Equals(SeasonState, other.SeasonState)) return false;
      if (!object.Equals(MergeGuildData, other.MergeGuildData)) return false;
      if (!object.Equals(GuildvoiceData, other.GuildvoiceData)) return false;
      if (!object.Equals(BlackMarketData, other.BlackMarketData)) return false;
      if (!object.Equals(LeagueDungeonResultData, other.LeagueDungeonResultData)) return false;
      if (!object.Equals(WarHallDonateData, other.WarHallDonateData)) return false;
      if (FirstLeagueNotice != other.FirstLeagueNotice) return false;
      // The final check compares unknown fields as well, so two messages parsed from bytes that
      // differ only in unrecognized fields are not equal.
      if (!GuildActivityPlayStates.Equals(other.GuildActivityPlayStates)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in the hash of each present field. Because XOR is
      // order-independent, fields mix in the same way regardless of the order of these lines.
      int hash = 1;
      // Scalar fields join the hash only when their has-bit is on, and message fields only when
      // non-null, so absent fields leave the hash unchanged.
      if (HasGuid) hash ^= Guid.GetHashCode();
      if (HasName) hash ^= Name.GetHashCode();
      if (HasLevel) hash ^= Level.GetHashCode();
      if (HasAnnounce) hash ^= Announce.GetHashCode();
      if (HasCreateTime) hash ^= CreateTime.GetHashCode();
      if (historyNames_ != null) hash ^= HistoryNames.GetHashCode();
      if (HasStatus) hash ^= Status.GetHashCode();
      if (HasLastChangeNameTime) hash ^= LastChangeNameTime.GetHashCode();
      if (HasNotice) hash ^= Notice.GetHashCode();
      if (HasLastChangeNoticeTime) hash ^= LastChangeNoticeTime.GetHashCode();
      if (iconInfo_ != null) hash ^= IconInfo.GetHashCode();
      if (createHelper_ != null) hash ^= CreateHelper.GetHashCode();
      // Maps are hashed unconditionally. An empty map still contributes its own hash value.
      hash ^= member_.GetHashCode();
      if (activityData_ != null) hash ^= ActivityData.GetHashCode();
      if (enterApplyData_ != null) hash ^= EnterApplyData.GetHashCode();
      if (officialData_ != null) hash ^= OfficialData.GetHashCode();
      if (officalRight_ != null) hash ^= OfficalRight.GetHashCode();
      if (eventData_ != null) hash ^= EventData.GetHashCode();
      if (impeachData_ != null) hash ^= ImpeachData.GetHashCode();
      if (HasAutoAcceptApply) hash ^= AutoAcceptApply.GetHashCode();
      if (HasNextBroadEmailTime) hash ^= NextBroadEmailTime.GetHashCode();
      if (resource_ != null) hash ^= Resource.GetHashCode();
      hash ^= building_.GetHashCode();
      if (catShopInfo_ != null) hash ^= CatShopInfo.GetHashCode();
      if (guildGveInfo_ != null) hash ^= GuildGveInfo.GetHashCode();
      hash ^= mapLastRefleshTime_.GetHashCode();
      if (guildSiegeInfo_ != null) hash ^= GuildSiegeInfo.GetHashCode();
      if (guildWartimeInfo_ != null) hash ^= GuildWartimeInfo.GetHashCode();
      if (territoryWarsData_ != null) hash ^= TerritoryWarsData.GetHashCode();
      if (itemData_ != null) hash ^= ItemData.GetHashCode();
      if (honor_ != null) hash ^= Honor.GetHashCode();
      if (guildChallengeInfo_ != null) hash ^= GuildChallengeInfo.GetHashCode();
      if (HasAutoCreateHelper) hash ^= AutoCreateHelper.GetHashCode();
      if (unLockHeadIconData_ != null) hash ^= UnLockHeadIconData.GetHashCode();
      if (HasJoinLevelLimit) hash ^= JoinLevelLimit.GetHashCode();
      if (playerHistoryData_ != null) hash ^= PlayerHistoryData.GetHashCode();
      if (HasShortUid) hash ^= ShortUid.GetHashCode();
      if (createHelperApplyData_ != null) hash ^= CreateHelperApplyData.GetHashCode();
      if (HasBroadEmailLimit) hash ^= BroadEmailLimit.GetHashCode();
      if (HasLastConveneTime) hash ^= LastConveneTime.GetHashCode();
      if (shopCommodityData_ != null) hash ^= ShopCommodityData.GetHashCode();
      if (eliteGroupData_ != null) hash ^= EliteGroupData.GetHashCode();
      if (HasAreaID) hash ^= AreaID.GetHashCode();
      if (guildTechInfo_ != null) hash ^= GuildTechInfo.GetHashCode();
      if (guildTimedStrategyInfo_ != null) hash ^= GuildTimedStrategyInfo.GetHashCode();
      if (seasonState_ != null) hash ^= SeasonState.GetHashCode();
      if (mergeGuildData_ != null) hash ^= MergeGuildData.GetHashCode();
      if (guildvoiceData_ != null) hash ^= GuildvoiceData.GetHashCode();
      if (blackMarketData_ != null) hash ^= BlackMarketData.GetHashCode();
      if (leagueDungeonResultData_ != null) hash ^= LeagueDungeonResultData.GetHashCode();
      if (warHallDonateData_ != null) hash ^= WarHallDonateData.GetHashCode();
      if (HasFirstLeagueNotice) hash ^= FirstLeagueNotice.GetHashCode();
      hash ^= GuildActivityPlayStates.GetHashCode();
      // _unknownFields stays null until parsing meets an unrecognized field, hence the null check
      // before hashing it.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering meant for logs and debugging, not a stable text format to parse
      // back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes through the IBufferMessage path, which ends in InternalWriteTo
      // below. This method itself writes nothing else.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag below is the varint of (field number << 3) | wire type. For example, 80 is field
      // 10 with wire type 0 (varint), since 80 >> 3 = 10 and 80 & 7 = 0.
      if (HasGuid) {
        output.WriteRawTag(80);
        output.WriteInt64(Guid);
      }
      if (HasName) {
        // The two-byte tag 162, 1 decodes as (162 & 0x7F) + 1 × 128 = 162, giving field 20 with
        // wire type 2, so the string is written with a length prefix.
        output.WriteRawTag(162, 1);
        output.WriteString(Name);
      }
      if (HasLevel) {
        // Tag 240, 1 gives 112 + 128 = 240, which is field 30 with wire type 0. The int32 is
        // written as a varint, so a negative value takes ten bytes.
        output.WriteRawTag(240, 1);
        output.WriteInt32(Level);
      }
      if (HasAnnounce) {
        output.WriteRawTag(194, 2);
        output.WriteString(Announce);
      }
      if (HasCreateTime) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(CreateTime);
      }
      // Nested messages use wire type 2. For 226, 3, the value 98 + 384 = 482 gives field 60, and
      // the message is written with its length first.
      if (historyNames_ != null) {
        output.WriteRawTag(226, 3);
        output.WriteMessage(HistoryNames);
      }
      if (HasStatus) {
        output.WriteRawTag(176, 4);
        // The enum is written as its underlying integer varint, so values the receiving side does
        // not define are still carried through.
        output.WriteEnum((int) Status);
      }
      if (HasLastChangeNameTime) {
        output.WriteRawTag(128, 5);
        output.WriteInt64(LastChangeNameTime);
      }
      if (HasNotice) {
        output.WriteRawTag(210, 5);
        output.WriteString(Notice);
      }
      if (HasLastChangeNoticeTime) {
        output.WriteRawTag(160, 6);
        output.WriteInt32(LastChangeNoticeTime);
      }
      if (iconInfo_ != null) {
        output.WriteRawTag(242, 6);
        output.WriteMessage(IconInfo);
      }
      if (createHelper_ != null) {
        output.WriteRawTag(146, 8);
        output.WriteMessage(CreateHelper);
      }
      // A map writes one length-delimited entry per key using its codec, which carries the field's
      // tag. An empty map writes nothing, and there is no null check, so member_ must already be a
      // map.
      member_.WriteTo(ref output, _map_member_codec);
      if (activityData_ != null) {
        output.WriteRawTag(178, 9);
        output.WriteMessage(ActivityData);
      }
      if (enterApplyData_ != null) {
        output.WriteRawTag(130, 10);
        output.WriteMessage(EnterApplyData);
      }
      if (officialData_ != null) {
        output.WriteRawTag(210, 10);
        output.WriteMessage(OfficialData);
      }
      if (officalRight_ != null) {
        output.WriteRawTag(162, 11);
        output.WriteMessage(OfficalRight);
      }
      if (eventData_ != null) {
        output.WriteRawTag(194, 12);
        output.WriteMessage(EventData);
      }
      if (impeachData_ != null) {
        output.WriteRawTag(146, 13);
        output.WriteMessage(ImpeachData);
      }
      if (HasAutoAcceptApply) {
        output.WriteRawTag(176, 14);
        // A bool is written as a one-byte varint, 0 or 1, after tag 176, 14, which is field 230.
        output.WriteBool(AutoAcceptApply);
      }
      if (HasNextBroadEmailTime) {
        output.WriteRawTag(128, 15);
        output.WriteInt64(NextBroadEmailTime);
      }
      if (resource_ != null) {
        output.WriteRawTag(210, 15);
        output.WriteMessage(Resource);
      }
      // The building map is written at this point so that the output keeps its field-number
      // position between the resource and cat-shop fields.
      building_.WriteTo(ref output, _map_building_codec);
      if (catShopInfo_ != null) {
        output.WriteRawTag(194, 17);
        output.WriteMessage(CatShopInfo);
      }
      if (guildGveInfo_ != null) {
        output.WriteRawTag(130, 20);
        output.WriteMessage(GuildGveInfo);
      }
      // Like the other maps, this relies on the field never being null and writes one tagged entry
      // for each key.
      mapLastRefleshTime_.WriteTo(ref output, _map_mapLastRefleshTime_codec);
      if (guildSiegeInfo_ != null) {
        output.WriteRawTag(242, 21);
        output.WriteMessage(GuildSiegeInfo);
      }
      if (guildWartimeInfo_ != null) {
        output.WriteRawTag(194, 22);
        output.WriteMessage(GuildWartimeInfo);
      }
      if (territoryWarsData_ != null) {
        output.WriteRawTag(146, 23);
        output.WriteMessage(TerritoryWarsData);
      }
      if (itemData_ != null) {
        output.WriteRawTag(226, 23);
        output.WriteMessage(ItemData);
      }
      if (honor_ != null) {
        output.WriteRawTag(178, 24);
        output.WriteMessage(Honor);
      }
      if (guildChallengeInfo_ != null) {
        output.WriteRawTag(130, 25);
        output.WriteMessage(GuildChallengeInfo);
      }
      if (HasAutoCreateHelper) {
        output.WriteRawTag(208, 25);
        output.WriteBool(AutoCreateHelper);
      }
      if (unLockHeadIconData_ != null) {
        output.WriteRawTag(162, 26);
        output.WriteMessage(UnLockHeadIconData);
      }
      if (HasJoinLevelLimit) {
        output.WriteRawTag(240, 26);
        output.WriteInt32(JoinLevelLimit);
      }
      if (playerHistoryData_ != null) {
        output.WriteRawTag(146, 28);
        output.WriteMessage(PlayerHistoryData);
      }
      if (HasShortUid) {
        // Tag 224, 28 is 96 + 28 × 128 = 3680, which is field 460 with wire type 0. The long is
        // written as a plain int64 varint.
        output.WriteRawTag(224, 28);
        output.WriteInt64(ShortUid);
      }
      if (createHelperApplyData_ != null) {
        output.WriteRawTag(178, 29);
        output.WriteMessage(CreateHelperApplyData);
      }
      if (HasBroadEmailLimit) {
        output.WriteRawTag(128, 30);
        output.WriteInt32(BroadEmailLimit);
      }
      if (HasLastConveneTime) {
        output.WriteRawTag(208, 30);
        output.WriteInt32(LastConveneTime);
      }
      if (shopCommodityData_ != null) {
        output.WriteRawTag(162, 31);
        output.WriteMessage(ShopCommodityData);
      }
      if (eliteGroupData_ != null) {
        output.WriteRawTag(242, 31);
        output.WriteMessage(EliteGroupData);
      }
      if (HasAreaID) {
        // Tag 192, 32 is 64 + 4096 = 4160, which is field 520. AreaID is written only when bit 13
        // is set, even if its value equals the default.
        output.WriteRawTag(192, 32);
        output.WriteInt32(AreaID);
      }
      if (guildTechInfo_ != null) {
        output.WriteRawTag(146, 33);
        output.WriteMessage(GuildTechInfo);
      }
      if (guildTimedStrategyInfo_ != null) {
        output.WriteRawTag(226, 33);
        output.WriteMessage(GuildTimedStrategyInfo);
      }
      if (seasonState_ != null) {
        output.WriteRawTag(178, 34);
        output.WriteMessage(SeasonState);
      }
      if (mergeGuildData_ != null) {
        output.WriteRawTag(130, 35);
        output.WriteMessage(MergeGuildData);
      }
      if (guildvoiceData_ != null) {
        output.WriteRawTag(210, 35);
        output.WriteMessage(GuildvoiceData);
      }
      if (blackMarketData_ != null) {
        output.WriteRawTag(162, 36);
        output.WriteMessage(BlackMarketData);
      }
      if (leagueDungeonResultData_ != null) {
        output.WriteRawTag(242, 36);
        output.WriteMessage(LeagueDungeonResultData);
      }
      if (warHallDonateData_ != null) {
        output.WriteRawTag(194, 37);
        output.WriteMessage(WarHallDonateData);
      }
      if (HasFirstLeagueNotice) {
        // Tag 144, 38 is 16 + 4864 = 4880, which is field 610, the highest fixed-tag field written
        // here.
        output.WriteRawTag(144, 38);
        output.WriteInt32(FirstLeagueNotice);
      }
      // The activity-state map is written after all single-value fields. Each entry pairs a long
      // key with an incremental message value through its codec.
      guildActivityPlayStates_.WriteTo(ref output, _map_guildActivityPlayStates_codec);
      // Unknown fields go last, so bytes read from a newer or different schema are written out
      // again rather than dropped.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

  }

  #endregion

}

#endregion Designer generated code
