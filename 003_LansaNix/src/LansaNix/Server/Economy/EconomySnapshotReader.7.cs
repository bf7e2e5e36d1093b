using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using MessagePack;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;
using LansaNix.Server.Territory;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        internal void ReadObligations()
        {
            if (Has("festival_reward")
                && new[] { "cycle", "role_id", "source", "award", "claimed" }.All(Columns("festival_reward").ContainsKey))
            {
                // The grants column is optional, so it is selected only when present; that keeps
                // older schemas readable.
                var frozen = Columns("festival_reward").ContainsKey("grants");
                using var command = Command("SELECT cycle,role_id,source,award,claimed" + (frozen ? ",grants" : "") + " FROM festival_reward ORDER BY cycle,role_id,source");
                using var rows = command.ExecuteReader();
                // Each row runs inside its own Guard so one bad row is recorded against its index
                // and the remaining rows are still read.
                for (var row = 0; rows.Read(); row++) Guard("festival_reward/row/" + row, () =>
                {
                    var key = $"festival_reward/{SqlLong(rows, 0)}/{SqlLong(rows, 1)}/{SqlLong(rows, 2)}";
                    Measure("festival_reward", 0, false);
                    // Claim status must be 0 or 1. An unclaimed row is counted from its frozen
                    // grants when a grants blob exists, and is otherwise only recorded as a debt,
                    // because random award contents are not known until the award is claimed.
                    if (SqlLong(rows, 4) == 0)
                    {
                        if (frozen && !rows.IsDBNull(5)) ReadFrozenGrants(SqlBlob(rows, 5), SqlLong(rows, 1), key);
                        else Issue(EconomyIssueKind.RecoveryDebt, key, $"Unclaimed earned AwardId {SqlLong(rows, 3)}; random contents cannot be resolved at read time.");
                    }
                    else if (SqlLong(rows, 4) != 1) Issue(EconomyIssueKind.Corruption, key, "Invalid claim status.");
                });
            }
            if (Has("mvp_award_obligation")) Guard("mvp_award_obligation", () => ReadEventMvp(null));
            if (Has("timed_battle_obligation")) Guard("timed_battle_obligation", () => ReadEventTimedBattle(null));
            if (Has("casual_battle_obligation")) Guard("casual_battle_obligation", ReadCasualBattle);
            if (Has("guild_challenge_clear") && new[] { "id", "pending", "state" }.All(Columns("guild_challenge_clear").ContainsKey))
            {
                using var command = Command("SELECT id,pending,state FROM guild_challenge_clear ORDER BY id");
                using var rows = command.ExecuteReader();
                for (var row = 0; rows.Read(); row++) Guard("guild_challenge_clear/row/" + row, () =>
                {
                    var key = "guild_challenge_clear/" + SqlText(rows, 0);
                    var bytes = SqlBlob(rows, 2);
                    Measure("guild_challenge_clear", bytes.Length, true);
                    Guard(key, () =>
                    {
                        using var document = Json(bytes);
                        var root = document.RootElement;
                        Fields(root, "Id Guild Cycle Season PlayBook OpenDay Challenge Difficulty Stage StageTimeMs PassTimeMs NewRecord Personal Delivered AuctionPublished AuctionEntries");
                        if (String(root, "Id", "") != SqlText(rows, 0)) throw new FormatException("Guild clear identity mismatch.");
                        var pending = SqlLong(rows, 1);
                        if (pending != 0 && pending != 1) throw new FormatException("Invalid guild challenge pending status.");
                        // Roles in Delivered are skipped below; with no Delivered array, every
                        // personal grant counts as undelivered.
                        var delivered = Try(root, "Delivered", out var deliveredElement) ? Elements(deliveredElement).Select(x => x.GetInt64()).ToHashSet() : [];
                        if (Try(root, "Personal", out var personalElement))
                        {
                            foreach (var personal in Properties(personalElement))
                            {
                                var role = long.Parse(personal.Name, CultureInfo.InvariantCulture);
                                if (delivered.Contains(role)) continue;
                                // A role that was not delivered but has pending set to 0
                                // contradicts itself. It is reported, and its grants are still
                                // counted.
                                if (pending == 0) Issue(EconomyIssueKind.Corruption, key + "/" + role, "Undelivered personal clear has terminal pending marker.");
                                var index = 0;
                                foreach (var grant in Elements(personal.Value))
                                {
                                    Fields(grant, "Entry Count Bind");
                                    Entry(Long(grant, "Entry", 0), Long(grant, "Count", 0), Role(role, key), EconomyCompartment.ActivityPrize,
                                        key + "/" + role + "/" + index++, GrantFingerprint(Long(grant, "Bind", 0), 0));
                                }
                            }
                        }
                        // A pending clear is reported once for the whole row, in addition to any
                        // per-role grants counted above.
                        if (pending == 1) Issue(EconomyIssueKind.RecoveryDebt, key, "Earned guild challenge clear has undelivered goods or auction publication.");
                    });
                });
            }
            ReadFestivalRounds();
            ReadActivityEveGlobal();
            ReadServerState();
        }

        private void ReadFestivalRounds()
        {
            if (!Has("festival_round") || !new[] { "cycle", "state" }.All(Columns("festival_round").ContainsKey)) return;
            using var command = Command("SELECT cycle,state FROM festival_round ORDER BY cycle");
            using var rows = command.ExecuteReader();
            for (var row = 0; rows.Read(); row++) Guard("festival_round/row/" + row, () =>
            {
                var key = "festival_round/" + SqlLong(rows, 0);
                var bytes = SqlBlob(rows, 1);
                Measure("festival_round", bytes.Length, true);
                Guard(key, () =>
                {
                    var round = MessagePackSerializer.Deserialize<FestivalService.Round>(bytes);
                    // The MessagePack body must describe the same cycle as its row key, otherwise
                    // the row is rejected as a format error.
                    if ((long)round.Cycle != SqlLong(rows, 0)) throw new FormatException("Festival row key mismatch.");
                    FestivalService.ValidateForPersistence(round);
                    var reward = new global::Romsg.SeasonReward(round.Award.Money, round.Award.Exp, round.Award.Cash, round.Award.Honor, [.. round.Award.Items.Select(x => new global::Romsg.ItemStruct { Entry = x.Entry, Count = x.Count })]);
                    // Placement grants and award items are counted only after the round has
                    // entered Closing or Settled.
                    if (round.Phase is "Closing" or "Settled")
                    {
                        if (!round.Rewarded) Issue(EconomyIssueKind.RecoveryDebt, key, "Unrewarded festival phase has no deterministic singleton claim record after the active round is released.");
                        foreach (var p in round.Placements) Grant(reward, p.RoleId, key + "/role/" + p.RoleId);
                        foreach (var item in round.Award.Items) Entry(item.Entry, item.Count, Service(3001, "festival-award"), EconomyCompartment.Event,
                            key + "/award-item/" + item.Entry + "/" + item.Count, GrantFingerprint(reward.SerializeToByteArray()));
                    }
                    // Stall identity is cycle, vendor, galaxy, platform and role, so a role may
                    // hold only one stall per round; duplicates are reported below.
                    var stallKeys = round.Stalls.Select(x => $"{round.Cycle}:{round.Vendor}:{round.Galaxy}:{round.Platform}:{x.RoleId}").ToHashSet();
                    foreach (var duplicate in round.Stalls.GroupBy(x => $"{round.Cycle}:{round.Vendor}:{round.Galaxy}:{round.Platform}:{x.RoleId}").Where(x => x.Count() > 1)) Issue(EconomyIssueKind.Corruption, key + "/stall/" + duplicate.Key, "Duplicate vendor/galaxy/platform/role festival stall key.");
                    foreach (var stall in round.Stalls)
                    {
                        if (stall.ExpiresMs == 0) continue;
                        // Unpaid stall amount rounds up to a whole unit: Price 7 and Count 3 give
                        // (21 + 19) / 20 = 2, and any product from 1 to 20 gives 1. Price is
                        // widened to long before multiplying so a large price times count cannot
                        // overflow.
                        var sold = ((long)stall.Price * stall.Count + 19) / 20;
                        if (sold > 0) Entry(stall.Entry, sold, Role(stall.RoleId, key), EconomyCompartment.Festival,
                            key + "/unpaid-stall/" + stall.RoleId + "/" + stall.StallId, GrantFingerprint(stall.Bind, stall.ExpiresMs));
                    }
                    foreach (var obligation in FestivalService.UnpaidObligations(round).Concat(round.Deferred))
                    {
                        if (obligation.Money > 0) Money(EconomyAssetKind.Gold, obligation.Money, Role(obligation.RoleId, key), EconomyCompartment.Festival,
                            key + "/money/" + obligation.RoleId + "/" + obligation.Reason + "/" + obligation.StallId, "expired-shop-refund");
                        if (obligation.Cash > 0) Money(EconomyAssetKind.BoundGold, obligation.Cash, Role(obligation.RoleId, key), EconomyCompartment.Festival,
                            key + "/cash/" + obligation.RoleId + "/" + obligation.Reason + "/" + obligation.StallId, "expired-shop-refund");
                        // Once the round is Closing or Settled, stock for a role whose shop has
                        // expired is forfeited rather than returned, so only its money and cash
                        // refunds are counted here.
                        var expiredForfeiture = round.Phase is "Closing" or "Settled" && round.Shops.TryGetValue(obligation.RoleId, out var shop) && shop.ShopExpiresMs > 0;
                        if (obligation.Entry != 0 && !expiredForfeiture) Entry(obligation.Entry, obligation.Count, Role(obligation.RoleId, key), EconomyCompartment.Festival,
                            key + "/stock/" + obligation.RoleId + "/" + obligation.Reason + "/" + obligation.StallId, GrantFingerprint(obligation.Bind, obligation.ExpiresMs));
                    }
                    foreach (var (role, shop) in round.Shops)
                    {
                        // A shop is skipped when it never expired, when it holds neither remaining
                        // stock nor cash, or when the role already has a deferred obligation,
                        // because that obligation is counted by the loop above and would otherwise
                        // be counted twice.
                        if (shop.ShopExpiresMs == 0 || !shop.Stock.Any(x => x.RemainCount > 0) && shop.Cash == 0 || round.Deferred.Any(x => x.RoleId == role)) continue;
                        var status = round.Phase is "Closing" or "Settled" ? "forfeited" : "abandoned";
                        if (shop.Cash > 0) Money(EconomyAssetKind.BoundGold, shop.Cash, Role(role, key), EconomyCompartment.Festival, key + "/shop-cash/" + role, "nontransferable-bound-gold-" + status);
                        foreach (var stock in shop.Stock)
                        {
                            // Each shop must match a stall for the same role. This check sits
                            // inside the stock loop, so a shop with several stock entries can
                            // report the same missing stall more than once.
                            if (!stallKeys.Contains($"{round.Cycle}:{round.Vendor}:{round.Galaxy}:{round.Platform}:{role}")) Issue(EconomyIssueKind.Corruption, key + "/stall/" + role, "Festival shop refers to missing stall.");
                            // Remaining stock above the original count is reported, but the
                            // remaining amount is still counted.
                            if (stock.TotalCount < stock.RemainCount) Issue(EconomyIssueKind.Corruption, key + "/shop/" + role + "/" + stock.Index, "Festival shop remaining count exceeds original count.");
                            if (stock.RemainCount > 0) Entry(stock.Entry, stock.RemainCount, Role(role, key), EconomyCompartment.Festival,
                                key + "/shop/" + role + "/" + stock.Index, GrantFingerprint(stock.Bind, stock.Expiry ?? shop.ShopExpiresMs, stock.Safety));
                        }
                    }
                    // Before settlement, global reservations plus every per-kingdom reservation
                    // must add up to the number of awards drawn; per-kingdom values are widened to
                    // long before summing. Settled rounds are not checked.
                    if (round.Phase != "Settled" && round.ReservedGlobal.Sum(x => x.Value) + round.ReservedByKingdom.Sum(x => x.Value.Values.Sum(y => (long)y)) != round.DrawnAwardCount)
                        Issue(EconomyIssueKind.Corruption, key, "Festival award reservations do not equal draws.");
                    foreach (var guard in round.BonusGuards) if (guard.RewardedRoles.Contains(guard.WinnerRoleId)) Issue(EconomyIssueKind.Corruption, key, "Festival winner is also near-term beneficiary.");
                    // Every round that is not Settled is reported as needing startup settlement,
                    // whatever checks above it passed.
                    if (round.Phase != "Settled") Issue(EconomyIssueKind.RecoveryDebt, key, "Active festival round needs terminal settlement compensation on startup recovery.");
                });
            });
        }

        private void ReadActivityEveGlobal()
        {
            if (!Has("activity_eve_global") || !new[] { "activity_id", "cycle_start", "blob" }.All(Columns("activity_eve_global").ContainsKey)) return;
            using var command = Command("SELECT activity_id,cycle_start,blob FROM activity_eve_global ORDER BY activity_id,cycle_start");
            using var rows = command.ExecuteReader();
            for (var row = 0; rows.Read(); row++) Guard("activity_eve_global/row/" + row, () =>
            {
                var bytes = SqlBlob(rows, 2);
                Measure("activity_eve_global", bytes.Length, true);
                var key = "activity_eve_global/" + SqlLong(rows, 0) + "/" + SqlLong(rows, 1);
                // Unsupported activity snapshots are measured and then skipped without any issue.
                if (!ActivityEveSnapshot.Supports(SqlLong(rows, 0), bytes)) return;
                Guard(key, () =>
                {
                    using var document = Json(bytes);
                    var value = document.RootElement;
                    ActivityEveSnapshot.Validate(value, key);
                    var activity = SqlLong(rows, 0);
                    // Only activity 3001 carries a ticket Pool; ticket keys index into it, and
                    // keys outside its range add nothing.
                    var reward = activity == 3001 ? value.GetProperty("Pool").EnumerateArray().Select(x => x.GetInt64()).ToArray() : [];
                    foreach (var entry in Elements(value.GetProperty("Tickets")))
                    {
                        Fields(entry, "Key Count");
                        var index = (int)Long(entry, "Key", -1); var count = Long(entry, "Count", 0);
                        // A pool value below 1 is treated as 1, so each ticket counts at least
                        // once: Count 4 with pool value 0 gives 4, and with pool value 5 gives 20.
                        if (activity == 3001 && index >= 0 && index < reward.Length) Add(EconomyAssetKind.Ticket, 3001, 0, count * Math.Max(1, reward[index]),
                            Player(Long(value, "PlayerId", 0)), EconomyCompartment.Event, key + "/active/" + index, GrantFingerprint(index));
                    }
                    if (activity == 3001)
                    {
                        foreach (var entry in Elements(value.GetProperty("Catalog")))
                            Money(EconomyAssetKind.Ticket, Long(entry, "Cost", 0), Player(Long(value, "PlayerId", 0)),
                                EconomyCompartment.Event, key + "/refund/" + Long(entry, "Id", 0), "lottery-refund", true);
                        if (Long(value, "Prize", 0) > 0)
                            Money(EconomyAssetKind.Ticket, Long(value, "Prize", 0), Player(Long(value, "PlayerId", 0)),
                                EconomyCompartment.Event, key + "/prize", "lottery-prize");
                    }
                    else
                    {
                        Add(EconomyAssetKind.EventResource, activity, 0, Long(value, "Score", 0), Player(Long(value, "PlayerId", 0)),
                            EconomyCompartment.Event, key + "/score", GrantFingerprint(Long(value, "CycleStart", 0)));
                        // A Complete boss with no RewardDelivered marker is a debt. When the
                        // marker exists, each role listed in it is credited the full Score.
                        if (Try(value, "Boss", out var boss) && String(boss, "State", "") == "Complete" && !Try(value, "RewardDelivered", out var delivered))
                            Issue(EconomyIssueKind.RecoveryDebt, key + "/boss", "Complete EVE boss has no delivered roster marker.");
                        if (Try(value, "RewardDelivered", out var roster))
                            foreach (var role in Elements(roster)) Add(EconomyAssetKind.EventResource, activity, 0, Long(value, "Score", 0), Role(role.GetInt64(), key),
                                EconomyCompartment.Event, key + "/roster/" + role.GetInt64(), GrantFingerprint(Long(value, "CycleStart", 0)));
                    }
                });
            });
        }

        private void ReadServerState()
        {
            if (!Has("server_state") || !new[] { "key", "value" }.All(Columns("server_state").ContainsKey)) return;
            using var command = Command("SELECT key,value FROM server_state ORDER BY key");
            using var rows = command.ExecuteReader();
            for (var row = 0; rows.Read(); row++) Guard("server_state/row/" + row, () =>
            {
                var key = SqlText(rows, 0);
                var bytes = SqlBlob(rows, 1);
                // Unknown keys are measured as unknown first; they are reported as corruption
                // further down rather than thrown.
                var known = IsKnownScalarServerState(key) || IsKnownRecordServerState(key);
                Measure("server_state", bytes.Length, known);
                Guard(key, () =>
                {
                    // Index ports are matched before every other key check, so their keys are
                    // never reported as unknown.
                    if (StaticPort(key) is { } port)
                    {
                        if (!TryJson(bytes, out var legacy)) throw new FormatException("Static IndexPort cannot be decoded.");
                        // Ports are initialised inside Refuse(), so decoding only verifies the
                        // value here.
                        using (Refuse()) port.Init(legacy);
                        Identity(key, "default", "static-index-port", 0, GrantFingerprint(Canon(legacy)));
                        return;
                    }
                    if (CustomPort(key) is { } custom)
                    {
                        if (!TryJson(bytes, out var legacy)) throw new FormatException("Dynamic IndexPort cannot be decoded.");
                        // The first 11 characters of the key are dropped and the rest names the
                        // dynamic port; it goes into the fingerprint, so two ports holding the
                        // same JSON still differ.
                        using (Refuse()) custom.Init(legacy, key[11..]);
                        Identity(key, "default", "dynamic-index-port", 0, GrantFingerprint(key[11..], Canon(legacy)));
                        return;
                    }
                    if (key == "festival_debt_recovered")
                    {
                        try { using var token = JsonDocument.Parse(bytes); token.RootElement.GetBoolean(); }
                        catch { throw new FormatException("Festival recovery marker cannot be decoded."); }
                        return;
                    }
                    if (IsKnownScalarServerState(key))
                    {
                        try { using var document = Json(bytes); }
                        catch { throw new FormatException("Scalar server-state value cannot be decoded."); }
                        return;
                    }
                    // Territory Wars keys are always rejected here, even when they appear in the
                    // known-record set.
                    if (key.StartsWith(TerritoryWarsServerState, StringComparison.Ordinal))
                        throw new FormatException("Territory Wars server-state row must be adopted through the normal lifecycle path.");
                    if (!IsKnownRecordServerState(key))
                    {
                        Issue(EconomyIssueKind.Corruption, key, "Unknown server-state key refused fail-closed.");
                        return;
                    }
                    // Keys are matched in this order, so a prefix must not shadow a more specific
                    // key placed after it. A known key with no branch throws, which keeps the
                    // known-key list and this chain in step.
                    if (key.StartsWith("server_state/stalls_info/", StringComparison.Ordinal)) DecodeGuildMarket(key, Json(bytes).RootElement);
                    else if (key is "server_state/auction" or "auction") DecodeAuction(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/global_chat/", StringComparison.Ordinal)) DecodeWarsWorldState(key, Json(bytes).RootElement);
                    else if (key == "server_state/rank_rewards") DecodeRankRewards(key, Json(bytes).RootElement);
                    else if (key == "server_state/world_boss") DecodeWorldBoss(key, Json(bytes).RootElement);
                    else if (key == "server_state/territory_sorties") DecodeTerritorySorties(key, Json(bytes).RootElement);
                    else if (key == "server_state/multi_dungeon") DecodeMultiDungeon(key, Json(bytes).RootElement);
                    else if (key == "server_state/multi_dungeon_server") DecodeMultiDungeonServer(key, Json(bytes).RootElement);
                    else if (key == "server_state/gm_activity") DecodeGmActivity(key, Json(bytes).RootElement);
                    else if (key == "server_state/gm_boss") DecodeGmBoss(key, Json(bytes).RootElement);
                    else if (key == "server_state/gm_curse") DecodeGmCurse(key, Json(bytes).RootElement);
                    else if (key == "server_state/festival_rounds") DecodeFestivalRoundsState(key, Json(bytes).RootElement);
                    else if (key == "server_state/recharge_promotion") DecodeRechargePromotion(key, Json(bytes).RootElement);
                    else if (key == "server_state/firework_effect_cooldown") DecodeFireworkCooldown(key, Json(bytes).RootElement);
                    else if (key == "server_state/activity_messages") DecodeActivityMessages(key, Json(bytes).RootElement);
                    else if (key == "server_state/season_history") DecodeSeasonHistory(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/leader_board/", StringComparison.Ordinal)) DecodeLeaderboard(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/task/", StringComparison.Ordinal)) DecodeTaskPool(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/history/", StringComparison.Ordinal)) DecodeHistory(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/uid_counter/", StringComparison.Ordinal)) DecodeUidCounter(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/instance_campaign/", StringComparison.Ordinal)) DecodeInstanceCampaign(key, Json(bytes).RootElement);
                    else if (key.StartsWith("server_state/wars/", StringComparison.Ordinal)) DecodeWars(key, Json(bytes).RootElement);
                    else throw new FormatException("Known server-state key has no decoder.");
                });
            });
        }

        /// <summary>
        /// Hashes the shapes of every stored format, so any change to a field number, a name, a
        /// type or an enum value changes the manifest.
        /// </summary>
        internal static string FormatManifestHash => FormatManifest.Value;

        private static readonly Dictionary<string, MessageDescriptor> ProtoDescriptors = new(StringComparer.Ordinal)
        {
            ["settings"] = global::Romsg.DBSettingInfo.Descriptor,
            ["skill_plans"] = global::Romsg.DBSkillData.Descriptor,
            ["tasks"] = global::Romsg.DBTaskInfo.Descriptor,
            ["guides"] = global::Romsg.DBGuideInfo.Descriptor,
            ["emoji_play"] = global::Romsg.DBEmojiPlayInfo.Descriptor,
            ["achievements"] = global::Romsg.DBRoleAchievementInfo.Descriptor,
            ["adventure_group"] = global::Romsg.DBAdventureGroupRelationData.Descriptor,
            ["library"] = global::Romsg.DBLibraryInfo.Descriptor,
            ["card_plans"] = global::Romsg.DBStorageHoleInfo.Descriptor,
            ["trade_info"] = global::Romsg.DBUserTradeInfo.Descriptor,
            ["stalls_info"] = global::Romsg.DBStallsInfo.Descriptor,
            ["auction"] = global::Romsg.DBAuction.Descriptor,
            ["guild_info"] = global::Romsg.DBRoleGuildInfo.Descriptor,
            ["tower"] = global::Romsg.DBClimTower.Descriptor,
            ["lifejob"] = global::Romsg.DBLifeJobInfo.Descriptor,
            ["life_restrict"] = global::Romsg.DBRestrictInfo.Descriptor,
            ["season_talent"] = global::Romsg.DBSeasonTalent.Descriptor,
            ["season_page"] = global::Romsg.DBSeasonPage.Descriptor,
            ["season_refine"] = global::Romsg.DBSeasonRefine.Descriptor,
            ["equip_plans"] = global::Romsg.DBEquipInfo.Descriptor,
            ["auto_decompose"] = global::Romsg.AutoDecomposeSetting.Descriptor,
            ["bag_state"] = global::Romsg.DBItemsInfo.Descriptor,
            ["stat_plans"] = global::Romsg.BaseAttrInfo.Descriptor,
            ["pets"] = global::Romsg.DBPetInfo.Descriptor,
            ["wardrobe"] = global::Romsg.DBWardRobeInfo.Descriptor,
            ["totems"] = global::Romsg.DBTotemInfo.Descriptor,
            ["genre"] = global::Romsg.DBGenre.Descriptor,
            ["career_special"] = global::Romsg.DBCareerSpecial.Descriptor,
            ["paragon"] = global::Romsg.DBParagonLevel.Descriptor,
            ["title"] = global::Romsg.DBTitleInfo.Descriptor,
            ["heroic_spirit"] = global::Romsg.DBOdinStatue.Descriptor,
            ["area_concur"] = global::Romsg.DBAreaConcurInfo.Descriptor,
            ["growth_class"] = global::Romsg.DBGrowthClassInfo.Descriptor,
            ["first_heart"] = global::Romsg.DBFirstHeartTaskActivityData.Descriptor,
            ["personal"] = global::Romsg.DBPersonalInfo.Descriptor,
            ["personal_upvote"] = global::Romsg.PersonalUpvoteList.Descriptor,
            ["popularity"] = global::Romsg.DBPopularityStar.Descriptor,
            ["social_outfit"] = global::Romsg.DBSocialOutfit.Descriptor,
            ["emoji_info"] = global::Romsg.DBEmojiInfo.Descriptor,
            ["new_activities"] = global::Romsg.DBNewActivityInfo.Descriptor,
            ["training"] = global::Romsg.DBTrainingGroundInfo.Descriptor,
        };

        private static readonly Lazy<string> FormatManifest = new(ComputeFormatManifest);

        private static string ComputeFormatManifest()
        {
            // An ordinal sorted set makes the hash independent of reflection order and collapses
            // entries that are produced more than once.
            var entries = new SortedSet<string>(StringComparer.Ordinal);
            var seenTypes = new HashSet<Type>();
            var seenMessages = new HashSet<string>(StringComparer.Ordinal);
            void Message(MessageDescriptor descriptor)
            {
                // Visited sets stop recursion through self-referencing or shared message and CLR
                // types.
                if (!seenMessages.Add(descriptor.FullName)) return;
                foreach (var field in descriptor.Fields.InFieldNumberOrder())
                {
                    // Required is part of each field entry, so changing a field between optional
                    // and required also changes the hash.
                    entries.Add($"proto:{descriptor.FullName}:{field.FieldNumber}:{field.Name}:{field.FieldType}:{field.IsRepeated}:{field.IsMap}:{field.IsRequired}");
                    if (field.FieldType == FieldType.Message) Message(field.MessageType);
                    if (field.FieldType == FieldType.Enum) foreach (var value in field.EnumType.Values) entries.Add($"enum:{field.EnumType.FullName}:{value.Number}:{value.Name}");
                }
            }
            void TypeShape(Type type)
            {
                if (!seenTypes.Add(type)) return;
                // An array contributes only its element type's shape; generic arguments are walked
                // first, then the type itself.
                if (type.IsArray) { TypeShape(type.GetElementType()!); return; }
                if (type.IsGenericType) foreach (var arg in type.GetGenericArguments()) TypeShape(arg);
                // An enum records each name together with its numeric value, so renumbering a
                // member changes the hash.
                if (type.IsEnum) { foreach (var name in Enum.GetNames(type)) entries.Add($"enum:{type.FullName}:{name}:{Enum.Format(type, Enum.Parse(type, name), "D")}"); return; }
                // Types from other assemblies add no member entries; only this assembly's model
                // types are expanded.
                if (type.Assembly != typeof(EconomySnapshotReader).Assembly) return;
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.Name, StringComparer.Ordinal))
                {
                    // Indexers and properties that are always ignored by System.Text.Json take no
                    // part in serialization and are left out.
                    if (property.GetIndexParameters().Length != 0 || property.GetCustomAttribute<JsonIgnoreAttribute>()?.Condition == JsonIgnoreCondition.Always) continue;
                    // Entries use the JSON name the serializer writes and the converter type,
                    // because either one changes the stored bytes.
                    entries.Add($"json:{type.FullName}:{property.GetCustomAttribute<JsonPropertyNameAttribute>()?.Name ?? property.Name}:{property.PropertyType.FullName}:{property.GetCustomAttribute<JsonConverterAttribute>()?.ConverterType?.FullName}");
                    TypeShape(property.PropertyType);
                }
                // Public fields count only when marked JsonInclude, since only those are
                // serialized.
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.IsDefined(typeof(JsonIncludeAttribute))))
                {
                    entries.Add($"field:{type.FullName}:{field.Name}:{field.FieldType.FullName}");
                    TypeShape(field.FieldType);
                }
            }

            foreach (var pair in ProtoDescriptors.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                entries.Add("role-proto:" + pair.Key + ":" + pair.Value.FullName);
                Message(pair.Value);
            }
            foreach (var pair in JsonRoleTypes.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                entries.Add("role-json:" + pair.Key + ":" + pair.Value);
                var type = typeof(EconomySnapshotReader).Assembly.GetType("LansaNix.Server.Game." + pair.Value);
                // A role JSON type that cannot be resolved still adds an entry, so its later
                // appearance changes the hash.
                if (type is null) entries.Add("missing:" + pair.Value); else TypeShape(type);
            }
            entries.Add("role-string-set:task_followup:System.String");
            entries.Add("dungeon_reward_obligation:LansaNix.Server.Accounts.DungeonRewardObligation");
            TypeShape(typeof(DungeonRewardObligation));
            entries.Add("casual_battle_obligation:LansaNix.Server.Game.CasualBattleService+Payout");
            TypeShape(typeof(CasualBattleService.Payout));
            Message(global::Romsg.DBMountsInfo.Descriptor); Message(global::Romsg.DBLotteryData.Descriptor); Message(global::Romsg.DBDailyActivityInfo.Descriptor);
            entries.Add("activity_eve_global:romsg.DBSeasonEveInfo"); Message(global::Romsg.DBSeasonEveInfo.Descriptor);
            entries.Add("festival_round:LansaNix.Server.Game.FestivalService.Round"); TypeShape(typeof(FestivalService.Round));
            entries.Add("server_state/season_history:LansaNix.Server.Game.SeasonService.Season"); TypeShape(typeof(SeasonService.Season));
            // The entry text itself stands for this format; there is no type to reflect on.
            entries.Add("server_state/rank_rewards:board id -> yyyyMMddHH settlement");
            entries.Add("server_state/multi_dungeon_server:romsg.DBMultiDungeonServerInfo"); Message(global::Romsg.DBMultiDungeonServerInfo.Descriptor);
            return Hash(string.Join("\n", entries));
        }

        private void DecodeGuildMarket(string key, JsonElement state)
        {
            Fields(state, "NextId RecentAvgPrice RecentPrices PriceHistory Stalls RecoveryStalls Trades LastListedMs");
            if (!Try(state, "Stalls", out var stalls)) return;
            var index = 0;
            foreach (var stall in Elements(stalls))
            {
                Fields(stall, "Id GuildId UnitPrice TotalCount RemainCount CreatedMs AvailableMs ExpiresMs");
                var id = String(stall, "Id", Id(index++));
                var stallKey = key + "/" + id;
                var guild = Long(stall, "GuildId", 0);
                var total = Long(stall, "TotalCount", 0); var remain = Long(stall, "RemainCount", 0);
                // A market stall needs a positive guild and 0 <= remain <= total, otherwise the
                // whole key fails.
                if (guild <= 0 || remain < 0 || total < remain) throw new FormatException("Invalid guild market remaining material.");
                // Remaining guild resource is counted as market stock belonging to that guild.
                if (remain > 0) Resource(EconomyAssetKind.GuildResource, 3, remain, Guild(guild, stallKey), EconomyCompartment.GuildMarket, stallKey);
            }
            if (Try(state, "RecoveryStalls", out var recovery)) foreach (var stall in Elements(recovery))
            {
                    Fields(stall, "Id GuildId UnitPrice TotalCount RemainCount CreatedMs AvailableMs ExpiresMs");
                    var guild = Long(stall, "GuildId", 0); var remain = Long(stall, "RemainCount", 0);
                    // Recovery stalls do not check total against remaining; any positive remainder
                    // is owned by recovery and also reported as a debt.
                    if (guild <= 0 || remain < 0) throw new FormatException("Invalid recovery guild stall.");
                    if (remain > 0)
                    {
                        // Recovery keys use a fixed market prefix instead of the row key, and an
                        // Id that is missing becomes an empty suffix.
                        var stallKey = "guild_market/1/recovery/" + String(stall, "Id", "");
                        Resource(EconomyAssetKind.GuildResource, 3, remain, new EconomyOwner(EconomyOwnerKind.Recovery, "guild:" + Id(guild)), EconomyCompartment.Recovery, stallKey);
                        Issue(EconomyIssueKind.RecoveryDebt, stallKey, "Orphaned guild-market stock needs return or retirement.");
                    }
                }
        }

#pragma warning disable CA1822
        private void DecodeWarsWorldState(string key, JsonElement value) => DecodeWarsWorld(value, key, false);
#pragma warning restore CA1822
    }
}
