// Kept out of the build: parts of the economy snapshot reader written for another version of
// the server (a stall festival, activity EVE tickets, index-port server state, guild gifts,
// protobuf market groups, role envelopes, the old items table). Their callers read this server's
// rows through the readers in EconomySnapshotReader.MarketAndServerState.cs and
// EconomySnapshotReader.GuildsAndCaravans.cs.
using System.Globalization;
using System.Text.Json;
using MessagePack;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Game;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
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

        internal void ReadGuilds()
        {
            if (Has("guild")
                && new[] { "id", "state" }.All(Columns("guild").ContainsKey))
                using (SqliteCommand command = ScopeIds(Command("SELECT id,state FROM guild" + ScopeFilter(GuildScope, "id") + " ORDER BY id"), GuildScope))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "guild/row/" + count++.ToString(),
                            () =>
                            {
                                long id = SqlLong(reader, 0);
                                string key = "guild/" + id.ToString();
                                byte[] bytes = SqlBlob(reader, 1);
                                Measure("guild", bytes.Length, true);
                                Guard(
                                    key,
                                    () =>
                                    {
                                        using JsonDocument document = Json(bytes);
                                        JsonElement root = document.RootElement;
                                        Fields(
                                            root,
                                            "Id MasterId Name Notice ExpLv Exp Level FundsCurrency FundsAmount Members Applications Events Hunting " +
                                            "Market Skills IsPublic Benefits PvpPoint AuctionCount NextEventIndex Members2 LastRecalledEvent NoticeTime NoticeSenderExist " +
                                            "NoticeSenderId NoticeSenderName IsChangeName Medals PvpLevel Isolation CreateTime GuideNum CabinView GuildLevel IsAntiCampOpen " +
                                            "DissolveTime TranceState TotemDisSubModeTime TotemEstablishSubModeTime PvpTicket PvpTicketTime TotemIsOn TotemSubMode TotemOnTime " +
                                            "TotemTicket IsPable TotemWinTimes VoiceState VoiceCreateTime Closed FedPvpLeaderboard ContendIdempotency CampfireCid " +
                                            "CampfireIdempotency CaravanPointTable GlobalHistory Wiretap AnmIndex AuctionRestored QuestionMarkCount QuestionMacroSubLv ChallengeTimestamp"
                                        );
                                        if (Long(root, "Id", 0) != id)
                                            throw new FormatException("Guild identity mismatch.");
                                        // The guild is recorded as known only after its identity
                                        // check passes.
                                        _guilds.Add(id);

                                        Choose(
                                            "Closed/Dissolving/Settled/Deleted",
                                            Issue,
                                            key,
                                            "Guild lifecycle is not uniquely identified by frozen source evidence.",
                                            (CloseRecovery, "Closed is nonterminal and has no source poll, settled, or purge survivor."),
                                            (DissolveRecovery,
                                                "Dissolving mixes office/default-league finalization with campfire settlement, "
                                                + "caravan end, guild-history truncation, roster/core removal, persisted-world "
                                                + "cleanup and runtime purge; these are not a single frozen transaction.")
                                        );

                                        // The event cursor is the largest of MasterId,
                                        // NextEventIndex and every event index, each bounded to
                                        // non-negative long. It must equal GuildEventIdx truncated
                                        // to uint, and GuildEventIdx must also equal NextEventId.
                                        // For example, event indices 3 and 9 with NextEventIndex 5
                                        // need GuildEventIdx 9.
                                        long maximum = Math.Max(
                                            FiniteElement(root, "MasterId", 0, 0, long.MaxValue, key),
                                            FiniteElement(root, "NextEventIndex", 0, 0, long.MaxValue, key)
                                        );
                                        foreach (JsonElement event_ in root.GetProperty("Events").EnumerateArray())
                                            maximum = Math.Max(maximum, FiniteElement(event_, "index", 0, 0, long.MaxValue, key));
                                        if (maximum != unchecked((uint)Long(root, "GuildEventIdx", 0))
                                            || (uint)Long(root, "GuildEventIdx", 0) != Integer(root, "NextEventId", 0))
                                            Issue(
                                                EconomyIssueKind.Corruption,
                                                key,
                                                "Guild event cursor is inconsistent with persisted events or twice-stored next sequence."
                                            );

                                        Guard("guild/event", () =>
                                        {
                                            foreach (JsonElement event_ in root.GetProperty("Events").EnumerateArray())
                                            {
                                                Fields(event_, "EventType index Data S64Data");
                                                long eventType = Integer(event_, "EventType", 0);
                                                // The event type is cast to int for the per-event
                                                // guard key, so values outside 0..int.MaxValue are
                                                // rejected first.
                                                if (eventType is < 0 or > int.MaxValue)
                                                    throw new FormatException("Guild event type is outside the int domain.");
                                                long eventIndex = Integer(event_, "index", 0);
                                                using JsonDocument data = Json(Base64(event_, "Data"));
                                                JsonElement eventData = data.RootElement;
                                                // Each event gets its own guard key built from type
                                                // and index. This lets a failing event payload be
                                                // reported under that event rather than only under
                                                // the guild.
                                                Guard("guild/event/" + ((int)eventType).ToString() + "/" + eventIndex.ToString(), () =>
                                                    ReadGuildEventData(key, eventData, eventType, Integer(event_, "S64Data", 0)));
                                            }
                                        });

                                        Guard("guild/campfire", () =>
                                        {
                                            using JsonDocument document = Json(Base64(root, "CampfireCid"));
                                            JsonElement payload = document.RootElement;
                                            Fields(payload, "Map Exists Align SubRes SubIndex N CompleteTime GetAward IsNotice IsOffice");
                                            ReadCampfireCompletion(key, payload);
                                        });

                                        EconomyLedger ledger = new();
                                        // The treasury may use the full ulong range, while the
                                        // currency id must fit in uint. Zero funds record no
                                        // holding.
                                        Quantity treasury = Quantity(FiniteElement(root, "FundsAmount", 0, 0, ulong.MaxValue, key), key);
                                        if (treasury > 0)
                                            MaintainHoldings(key, ledger.Hold(EconomyAssetKind.Currency,
                                                ServerPortedSystems.TerritoryWars.Checked<uint>(FiniteElement(root, "FundsCurrency", 0, uint.MinValue, uint.MaxValue, key)),
                                                new EconomyOwner(EconomyOwnerKind.Guild, id.ToString()), EconomyCompartment.GuildTreasury, key, treasury));
                                        // Gift holdings are only derived when Market is exactly 1.
                                        // An all-zero result is not maintained.
                                        if (Long(root, "Market", 0) == 1)
                                        {
                                            EconomyHolding[] giftHoldings = ledger.Unpack(ServerPortedSystems.GuildGifts.LedgerEntryFor(
                                                new ServerPortedSystems.GuildContributionParticipant(Role(Integer(root, "MasterId"), key), new(0), EconomyOwnerKind.Role),
                                                ServiceOpcodes.Bank.GiftOpenSpring,
                                                ServerRewardSemantics.ExperiencePerSpringGiftPlayerCap,
                                                ServerRewardSemantics.ExperiencePerSpringGiftGuildCap,
                                                new EconomyOwner(EconomyOwnerKind.Guild, id.ToString()),
                                                ServerPortedSystems.GuildGifts.FirstUnusedOrdinalFor(id,
                                                    LegacyGuildGift.Items.Select(item => checked((uint)item.CardId)),
                                                    item => ServerPortedSystems.GuildGifts.Validate(item.Quantity) == GuildGiftResult.Success)));
                                            if (giftHoldings.Sum(holding => holding.Quantity) > 0)
                                                MaintainHoldings(key, giftHoldings);
                                        }
                                    }
                                );
                            }
                        );
                    }
                }
            if (Has("guild_recovery")
                && new[] { "guild_id", "state", "created_ms" }.All(Columns("guild_recovery").ContainsKey))
                using (SqliteCommand command = ScopeIds(Command("SELECT guild_id,state,created_ms FROM guild_recovery" + ScopeFilter(GuildScope, "guild_id") + " ORDER BY guild_id"), GuildScope))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "guild_recovery/row/" + count++.ToString(),
                            () =>
                            {
                                long id = SqlLong(reader, 0);
                                string key = "guild/" + id.ToString() + "/recovery";
                                long created = SqlLong(reader, 2);
                                byte[] bytes = SqlBlob(reader, 1);
                                Measure("guild_recovery", bytes.Length, true);
                                Guard(key, () =>
                                {
                                    // SingleOrDefault throws when the payload holds more than one
                                    // recovery for this guild. When none match, the explicit
                                    // format error is thrown instead.
                                    ServerWorldState.GuildRecovery recovery =
                                        ServerWorldState.Deserialize(bytes, RealmRecoveryBudget.Commit).Recoveries.SingleOrDefault(entry => entry.GuildId == id)
                                        ?? throw new FormatException("Guild recovery payload has no matching owner.");
                                    // A checked conversion throws on a negative created_ms instead
                                    // of wrapping it into a large unsigned value.
                                    if (checked((ulong)created) != recovery.MustCreateBefore)
                                        Issue(EconomyIssueKind.Corruption, key, "Recovery table age disagrees with recovery payload.");
                                    // An active recovery is not caused by the guild row's ordinary Dissolving lifecycle. The lifecycle row
                                    // is the hard-delete commit-point; the recovery row may be younger by the source-order race tolerance.
                                    _recoveredGuilds.Add(id);
                                });
                            }
                        );
                    }
                }

            if (Has("guild_caravan_member")
                && new[] { "role_id", "state" }.All(Columns("guild_caravan_member").ContainsKey))
                using (SqliteCommand command = ScopeIds(Command("SELECT role_id,state FROM guild_caravan_member" + ScopeFilter(RoleScope, "role_id") + " ORDER BY role_id"), RoleScope))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "guild_caravan_member/row/" + count++.ToString(),
                            () =>
                            {
                                long id = SqlLong(reader, 0);
                                string key = "role/" + id.ToString() + "/guild_caravan";
                                byte[] bytes = SqlBlob(reader, 1);
                                Measure("guild_caravan_member", bytes.Length, true);
                                ServerGuildCaravanState state = ServerGuildCaravanState.Deserialize(bytes);
                                // The item must lie strictly between 0 and long.MaxValue, and the
                                // revision must not be negative. The role id inside the payload
                                // must match the row.
                                if (state.RoleId != id || state.Item is <= 0 or >= long.MaxValue || state.Revision < 0)
                                    throw new FormatException("Invalid advertised seasonal caravan state.");
                                // Caravan members are added to the known role set even when no
                                // role row was read for them.
                                _roles.Add(state.RoleId);
                                // Any non-None status is reported as needing adaptation rather
                                // than as corruption.
                                if (state.Status != ServerGuildCaravanStatus.None)
                                    Issue(EconomyIssueKind.NeedsAdaptation, key,
                                        "Seasonal caravan has private task/reward action evidence that LansaNix does not model.");
                            }
                        );
                    }
                }
            ScanJsonEvidence("guild_campfire", "guild_id", "state", ReadCampfire, GuildScope);
            ScanJsonEvidence("guild_challenge", "guild_id", "state", ReadGuildChallenge, GuildScope);
        }

        private void DecodeStructuredRoleFamilies(long role, byte[] bytes)
        {
            // Each envelope column is guarded separately, so one bad column does not hide the
            // others for the same role.
            RoleEnvelope envelope = RoleCodec.DecodeEnvelope(bytes, false, _settings.MaxDecodedProtobufBytes, _settings.MaxProtobufDepth, _settings);
            foreach ((string column, byte[] blob) in RoleCodec.Envelopes(envelope))
            {
                Guard($"role/{role}/{column}", () => DecodeRoleBlob(column, blob, role, $"role/{role}/{column}"));
            }
        }

  /// <summary>
  /// Items are credited to the market kind, not to a seller. A record is counted only when the
  /// larger of its id and SelfServerId is at least 1.
  /// </summary>
  internal void ReadMarkets() { if(!Has("market_record")||!new[]{"kind","id","data"}.All(Columns("market_record").ContainsKey))return;using var c=Command("SELECT kind,id,data FROM market_record ORDER BY kind,id");using var r=c.ExecuteReader();long n=0;while(r.Read())Guard("market/row/"+n++,()=>{string kind=SqlText(r,0),id=SqlText(r,1);LansaNix.Server.Proto.MarketItemGroup g;try{g=LansaNix.Server.Proto.MarketItemGroup.Parser.ParseFrom(SqlBlob(r,2));}catch(Google.Protobuf.InvalidProtocolBufferException ex){throw new FormatException("Malformed market protobuf payload.",ex);}int s=Math.Max(int.Parse(id),(int)g.SelfServerId)-1;if(s>=0)for(int i=0;i<g.Items.Count;i++){var it=g.Items[i];Item(it,new EconomyOwner(EconomyOwnerKind.Market,kind),EconomyCompartment.MarketListing,"market/kind/"+kind+"/record/"+id+"/item/"+i);}});} 

        public void ReadInventory(SqliteService sqlite)
        {
            using var cmd = sqlite.CreateCommand();
            // Rows are ordered by the raw bytes of the three metadata columns, then id, so items
            // with identical metadata come out next to each other and the read order stays the
            // same between runs.
            cmd.CommandText = "SELECT role_id,id,count,template_id,pack,sort,grid,attrs,enchantments,string_attrs,bind_type,bind_expire,is_locked FROM items WHERE role_id>0 ORDER BY COALESCE(CAST(attrs AS BLOB),x''), COALESCE(CAST(enchantments AS BLOB),x''), COALESCE(CAST(string_attrs AS BLOB),x''), id";
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var guid = SqlLong(r, 1); var role = SqlLong(r, 0); var key = $"inventory/role/{role}/{(Base36)guid}";
                // Size is measured before Guard runs, so a row whose validation fails still counts
                // toward the items table size.
                Measure("items", BlobLength(r,7)+BlobLength(r,8)+BlobLength(r,9), true);
                Guard(key, () => {
                    var stack=SqlLong(r,2); var template=SqlLong(r,3); var pack=SqlLong(r,4); var sort=SqlLong(r,5); var grid=SqlLong(r,6); var bind=SqlLong(r,10); var expire=SqlLong(r,11); var locked=SqlLong(r,12);
                    // Stack must be at least one, while pack, sort, bind type and bind expiry may
                    // be zero; is_locked accepts only 0 or 1.
                    if(guid<=0||role<=0||stack<=0||pack<0||sort<0||bind<0||expire<0||locked is not 0 and not 1) throw new FormatException("Invalid inventory identity/location or binding.");
                    var extras=new Dictionary<string,JsonElement>();
                    // A metadata column that is NULL normalises to an empty string, so an absent
                    // column and an empty object hash differently ("" versus "{}").
                    string Norm(string name)=>extras.TryGetValue(name,out var element)?element.GetRawText():"";
                    // Each non-null metadata column must parse as a JSON object; a top-level array
                    // or scalar is rejected as corrupt. Root elements are cloned because the
                    // document is disposed at the end of the using block.
                    foreach(var extra in new[]{(7,"Attrs"),(8,"Enchantments"),(9,"StringAttrs")}){if(!r.IsDBNull(extra.Item1)) using(var doc=Json(SqlText(r,extra.Item1))){ if(doc.RootElement.ValueKind!=JsonValueKind.Object) throw new JsonException("Invalid item metadata."); extras.Add(extra.Item2,doc.RootElement.Clone());}}
                    // The mechanics hash covers the metadata and the binding fields but leaves out
                    // the location fields, so two items that differ only in pack, grid or sort
                    // give the same hash.
                    string mechanics=Hash($"Attrs={Norm("Attrs")}|StringAttrs={Norm("StringAttrs")}|Enchantments={Norm("Enchantments")}|BindType={bind}|BindExpire={expire}|IsLocked={locked}");
                    Entry(stack,template,Role(role,key),EconomyCompartment.Inventory,$"{key}/pack-{pack}/grid-{grid}/sort-{sort}",mechanics,"",Id(guid));});
            }
        }
    }
}
