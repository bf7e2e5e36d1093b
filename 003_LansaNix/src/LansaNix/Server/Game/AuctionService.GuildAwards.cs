/*
 * Serves settled-auction history to a session and creates guild auction lots awarded by guild
 * challenges and league results. The challenge and league entry points resolve a reward group and
 * a guild auction tab from configuration tables, then pass them to PublishGuildAwardAsync. That
 * method rolls the goods and reserves ownership keys for every member, the guild, the source
 * marker and each lot. It then commits all lot rows with the source marker in one role
 * transaction. EnterAuctionAsync acquires those keys, waiting and retrying until the staged key
 * set holds steady. SettlementIntent and its helpers build the escrow economy record, with lot
 * evidence and currency sinks, for settlement.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using LansaNix.Server.Accounts;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService
{
    /// <summary>
    /// Builds the history reply under a session auction scope whose read keys come from the same
    /// Settled() filter the body then reads, so the locked set and the returned rows agree.
    /// </summary>
    public async Task HistoryAsync(GameSession s, Romsg.QueryHistoryAuctionReq req)
    {
        // Taken before the awaited scope, so the values handed to the send below are the ones the
        // request arrived with, not ones the session may hold after the wait.
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        Romsg.QueryHistoryAuctionRes res;
        using (await EnterSessionAuctionAsync(s, "auction/history-read",
            role => ReadKeys(role, Settled(), null)))
        {
            res = new Romsg.QueryHistoryAuctionRes { AuctionType = req.AuctionType };
            // Newest endings come first. World requests are capped at WorldRecordLimit and every
            // other type at RecordLimit.
            res.HistoryAuctions.Add(Settled()
                .OrderByDescending(r => r.End)
                .Take(req.AuctionType == Romsg.AuctionType.World ? WorldRecordLimit : RecordLimit)
                .Select(HistoryOf));
        }
        // Runs after the using block has disposed the scope, so the auction lock is not held while
        // the reply is sent.
        await SendSessionAuctionAsync(s, requestRole, requestLease, History, res);

        // A local function, so each call re-queries the store. A GuildId of 0 disables the guild
        // filter; any other value keeps only that guild's lots.
        IEnumerable<AuctionStore.Item> Settled() => _store.SettledItems(req.AuctionType)
            .Where(r => Visible(s, r) && (req.GuildId == 0 || r.GuildId == req.GuildId));
    }

    private static Romsg.HistoryAuctionItem HistoryOf(AuctionStore.Item r) => new()
    {
        AuctionId = r.Id,
        AuctionType = (int)r.Type,
        ItemId = r.Entry,
        ItemPrice = r.Price,
        EndTime = r.End,
        SrcType = r.SrcType,
        UserId = r.Winner,
    };

    /// <summary>
    /// Maps an item entry to an economy asset. A configured _iType of 1 makes it a currency and
    /// anything else an item. A missing ItemConfig row throws instead of producing an asset.
    /// </summary>
    private EconomyAsset AuctionAsset(int entry)
    {
        var item = _data.Row("ItemConfig", entry) ??
            throw new InvalidOperationException("Auction economy item configuration is missing: " + entry);
        return new(LansaNix.Server.Data.GameData.Int(item, "_iType") == 1
            ? EconomyAssetKind.Currency
            : EconomyAssetKind.Item, entry);
    }

    /// <summary>
    /// Every intent is stamped with the current UTC time in Unix milliseconds. Callers override the
    /// actor and source key only when they have them.
    /// </summary>
    private EscrowEconomyIntent AuctionIntent(
        string kind, long actorRole = 0, string actorAccount = "", string sourceKey = null,
        EconomyReason reason = EconomyReason.AuctionSettlement) =>
        new(kind, actorAccount, actorRole, sourceKey, _clock.GetUtcNow().ToUnixTimeMilliseconds(), reason);

    /// <summary>
    /// The anonymous object captures every lot field for evidence. The three role lists are copied
    /// with ToArray, so later edits to the row's lists do not alter the recorded snapshot.
    /// </summary>
    private object LotEvidence(AuctionStore.Item row) => new
    {
        row.Id, row.SourceKey, row.RunId, row.Type, row.SrcType, row.GuildId, row.Entry, row.Bind,
        row.Currency, row.State, row.Owner, row.Reserve, row.Price, row.Raise, row.FixedPrice,
        row.MaxPrice, row.Start, row.End, row.LastBid, row.Auto, row.AutoPaused, row.Winner,
        row.RandomAward, row.Revision, row.SettlementRecoveryReason,
        Eligible = row.Eligible.ToArray(), Joined = row.Joined.ToArray(), GiveUp = row.GiveUp.ToArray(),
    };

    /// <summary>
    /// Returns an intent that always carries the lot evidence. Currency sinks are added only when a
    /// paid, non-random winner exists, and the winning price is split between the dividend budget,
    /// the wallet and the reserve.
    /// </summary>
    private EscrowEconomyIntent SettlementIntent(
        string kind, AuctionStore.Item row, long[] dividendRoles, long actorRole = 0,
        string actorAccount = "", string sourceKey = null, object details = null, long walletDebit = 0)
    {
        var effects = AuctionIntent(kind, actorRole, actorAccount, sourceKey).Evidence(new
        {
            Lot = LotEvidence(row), dividendRoles, details,
        });
        // With no winner, a random award, or a non-positive reserve or price, there is nothing to
        // charge, so only the evidence is recorded.
        if (row.Winner == 0 || row.RandomAward || row.Reserve <= 0 || row.Price <= 0) return effects;
        long remaining = row.Price;
        // The dividend share is deducted only when there are dividend roles and the lot is World
        // or Guild. Otherwise the whole price stays in remaining.
        var dividendBudget = dividendRoles.Length != 0 &&
            row.Type is Romsg.AuctionType.World or Romsg.AuctionType.Guild ? DividendBudget(row) : 0;
        // checked makes an overflowing subtraction throw rather than wrap. Example: price 500 with
        // a dividend budget of 200 leaves 300 to sink.
        remaining = checked(remaining - dividendBudget);
        var winner = new EconomyOwner(EconomyOwnerKind.Role, row.Winner.ToString(CultureInfo.InvariantCulture));
        // A fixed buy first sinks up to walletDebit from the winner's Currency compartment.
        // Continuing the example, walletDebit 100 sinks 100 there and leaves 200.
        if (kind == "auction/fixed-buy")
        {
            var wallet = Math.Min(remaining, walletDebit);
            if (wallet > 0) effects.Sink(AuctionAsset(row.Currency), wallet,
                EconomyReason.AuctionFee, EconomyCompartment.Currency, winner);
            remaining -= wallet;
        }
        // Whatever is still owed is sunk from the winner's AuctionReserve compartment, so 200 in
        // the example.
        if (remaining > 0) effects.Sink(AuctionAsset(row.Currency), remaining,
            EconomyReason.AuctionFee, EconomyCompartment.AuctionReserve, winner);
        return effects;
    }

    /// <summary>
    /// Resolves a challenge stage to a reward group and hands it to PublishGuildAwardAsync as an
    /// economic challenge. Status 82 marks bad input or a missing challenge, 1204 a play book the
    /// challenge does not list, and 2061 a missing stage or reward row.
    /// </summary>
    internal Task<int> PublishGuildChallengeAsync(
        string completionKey, long guildId, int challengeId, int stage, IReadOnlyList<long> participants,
        bool committedParticipants = false, int? rewardPlayBook = null, int? rewardOpenDay = null)
    {
        // A caller-supplied play book is honoured only for committed participants. Otherwise the
        // current season's play book is used.
        var playBook = committedParticipants ? rewardPlayBook ?? _seasons.PlayBook : _seasons.PlayBook;
        var row = _data.Row("GuildChallengeConfig", challengeId);
        if (!row.HasValue || stage < 0 || string.IsNullOrWhiteSpace(completionKey))
            return Task.FromResult(82);
        // An absent or empty _kMultiverseArray places no restriction. A non-empty one must contain
        // the chosen play book.
        if (row.Value.TryGetProperty("_kMultiverseArray", out var playBooks) &&
            playBooks.ValueKind == System.Text.Json.JsonValueKind.Array && playBooks.GetArrayLength() > 0 &&
            !playBooks.EnumerateArray().Any(book => LansaNix.Server.Data.GameData.Number(book) == playBook))
            return Task.FromResult(1204);
        // Stage 0 means the highest stage listed in _kStageId. An empty list yields 0 through
        // DefaultIfEmpty, which then fails the reward lookup below.
        if (stage == 0)
        {
            if (!row.Value.TryGetProperty("_kStageId", out var stages) || stages.ValueKind != System.Text.Json.JsonValueKind.Array)
                return Task.FromResult(2061);
            stage = stages.EnumerateArray().Select(v => (int)(LansaNix.Server.Data.GameData.Number(v) ?? 0)).DefaultIfEmpty().Max();
        }
        // Takes the first reward row matching both the challenge and the stage. A miss gives a
        // default element whose kind is not Object.
        var result = _data.Table("GuildChallengeRewardConfig").Values
            .FirstOrDefault(r => LansaNix.Server.Data.GameData.Int(r, "_iGuildChallengeId") == challengeId &&
                LansaNix.Server.Data.GameData.Int(r, "_iStage") == stage);
        if (result.ValueKind != System.Text.Json.JsonValueKind.Object)
            return Task.FromResult(2061);
        var group = LansaNix.Server.Data.GameData.Int(result, "_kRewardStageAuction");
        // The source key combines guild, challenge, stage and completion key, so repeating one
        // completion maps to the same source. rewardOpenDay is forwarded only for committed
        // participants.
        return PublishGuildAwardAsync($"guild:challenge:{guildId}:{challengeId}:{stage}:{completionKey}",
            guildId, GuildSourceForActivity(LansaNix.Server.Data.GameData.Int(row.Value, "_iActivityId")), group,
            participants, committedParticipants, playBook, committedParticipants ? rewardOpenDay : null,
            economicChallenge: true);
    }

    /// <summary>
    /// Picks the league award tier for the participant count and publishes it under the guild
    /// auction tab for activity 109.
    /// </summary>
    internal Task<int> PublishGuildLeagueAsync(
        string completionKey, long guildId, int rank, bool won, IReadOnlyList<long> participants)
    {
        if (string.IsNullOrWhiteSpace(completionKey)) return Task.FromResult(82);
        var reward = _data.Table("GuildLeagueRankConfig").Values
            .FirstOrDefault(r => LansaNix.Server.Data.GameData.Int(r, "_iRank") == rank);
        if (reward.ValueKind != System.Text.Json.JsonValueKind.Object) return Task.FromResult(2061);
        // Participants are deduplicated and sorted, so the count compared against tier thresholds
        // counts each role once.
        var members = participants.Distinct().Order().ToArray();
        var field = won ? "_kAuctionAwardList" : "_kAuctionLoseAwardList";
        // Each tier is a pair of threshold and group. The largest threshold not above the member
        // count wins. With tiers [5,11] and [10,12] and 7 members, the result is group 11. If no
        // tier qualifies, group stays 0.
        long group = 0, best = -1;
        if (reward.TryGetProperty(field, out var tiers) && tiers.ValueKind == System.Text.Json.JsonValueKind.Array)
            foreach (var tier in tiers.EnumerateArray())
                if (tier.ValueKind == System.Text.Json.JsonValueKind.Array && tier.GetArrayLength() >= 2 &&
                    LansaNix.Server.Data.GameData.Number(tier[0]) is { } count &&
                    count <= members.Length && count > best)
                {
                    best = (long)count;
                    group = (long)(LansaNix.Server.Data.GameData.Number(tier[1]) ?? 0);
                }
        return PublishGuildAwardAsync(
            $"guild:league:{guildId}:{completionKey}", guildId, GuildSourceForActivity(109), group, members);
    }

    /// <summary>
    /// Finds the guild-type auction tab whose _kDailyActivity lists the activity. No match yields
    /// 0, which PublishGuildAwardAsync rejects as srcType &lt;= 0. More than one match makes
    /// SingleOrDefault throw.
    /// </summary>
    private int GuildSourceForActivity(long activity) =>
        (int)_data.Table("AuctionTabConfig").Values
            .Where(row => LansaNix.Server.Data.GameData.Int(row, "_iAuctionType") == (int)Romsg.AuctionType.Guild &&
                row.TryGetProperty("_kDailyActivity", out var daily) && daily.ValueKind == System.Text.Json.JsonValueKind.Array &&
                daily.EnumerateArray().Any(v => LansaNix.Server.Data.GameData.Number(v) == activity))
            .Select(row => LansaNix.Server.Data.GameData.Int(row, "_iID"))
            .SingleOrDefault();

    /// <summary>Create one durable source-owned auction set. The stable key prevents
    /// same-hour activity restarts from compressing or overwriting prior obligations,
    /// and all item rows commit with the source marker in one ownership transaction.</summary>
    private async Task<int> PublishGuildAwardAsync(
        string source,
        long guildId,
        int srcType,
        long group,
        IReadOnlyList<long> participants,
        bool committedParticipants = false,
        int? rewardPlayBook = null,
        int? rewardOpenDay = null,
        bool economicChallenge = false)
    {
        // The whole publish runs on the game loop. Off-loop callers are re-dispatched with
        // identical arguments and await the loop's result.
        if (!_loop.IsOnLoop)
            return await _loop.InvokeAsync(() => PublishGuildAwardAsync(
                source, guildId, srcType, group, participants, committedParticipants, rewardPlayBook,
                rewardOpenDay, economicChallenge));
        // Status 82 rejects an over-long source, no participants, an unresolved tab or a negative
        // group before any work is done.
        if (source.Length > 240 || participants.Count == 0 || srcType <= 0 || group < 0)
            return 82;
        var members = participants.Distinct().Order().ToArray();
        var committed = false;
        try
        {
            // Up to four attempts are made. An attempt is repeated only when the reward inputs
            // change between sampling and the locked check, and after four such changes status 24
            // is returned.
            for (var restage = 0; restage < 4; restage++)
            {
                var guild = _guilds.Get(guildId);
                if (guild is null || members.Any(role => _roles.Get(role) is null ||
                        (!committedParticipants && !guild.Members.ContainsKey(role))))
                    return 1204;
                // A zero group is a deliberate empty obligation for this activity,
                // not a lookup miss.
                long award = 0;
                if (group > 0)
                {
                    if (_data.Row("MultiverseGroupConfig", group) is not { } multiverse) return 2061;
                    award = LansaNix.Server.Data.GameData.Int(multiverse, $"_iValue_{rewardPlayBook ?? _seasons.PlayBook}");
                    if (award == 0) award = LansaNix.Server.Data.GameData.Int(multiverse, "_iValue_default");
                    if (award == 0 || _data.Row("AwardConfig", award) is null) return 2061;
                }
                // An explicit open day wins. Otherwise it is the local-date day count since season
                // start plus one, floored at 1; a season that began three days ago gives 4.
                var openDay = rewardOpenDay ?? Math.Max(1, (_clock.GetLocalNow().Date - _seasons.Start.Date).Days + 1);
                // Progress, and its revision, come only from the first sorted member and are
                // loaded only when an award will be rolled.
                var rewardProgress = award == 0 ? null : _roles.LoadProgress(members[0]);
                var rewardProgressRevision = rewardProgress?.SourceRevision.Revision("progress");
                var goods = award == 0 ? new() : _rewards.RollAuctionAwardBound(award, rewardProgress, openDay);
                // A single unusable rolled good fails the whole publish with 2061. A good fails
                // for entry 100 or 101, a non-positive count, missing configs, not being
                // auctionable, a non-positive price or raise, a sell price below the auction
                // price, or an unknown currency.
                foreach (var (entry, count, bind) in goods)
                    if (entry == 100 || entry == 101 || count <= 0 ||
                        _data.Row("ItemConfig", entry) is null ||
                        _data.Row("AuctionConfig", entry) is not { } config ||
                        LansaNix.Server.Data.GameData.Int(config, "_iAuction") != 1 ||
                        LansaNix.Server.Data.GameData.Int(config, "_iAuctionPrice") <= 0 ||
                        LansaNix.Server.Data.GameData.Int(config, "_iSellPrice") <
                            LansaNix.Server.Data.GameData.Int(config, "_iAuctionPrice") ||
                        LansaNix.Server.Data.GameData.Int(config, "_iBaseRaisePrice") <= 0 ||
                        _data.Row("ItemConfig", LansaNix.Server.Data.GameData.Int(config, "_iCurrency")) is null)
                        return 2061;
                var any = false;
                // Times are in seconds, with minutes from Param. With Now = 1000 and the defaults
                // of 5 and 30, start is 1300 and end is 3100. checked throws on overflow.
                var start = checked(Now + (long)Math.Max(0, Param("GuildAuctionExhibit", 5)) * 60);
                var end = checked(start + (long)Math.Max(1, Param("GuildAuctionTime", 30)) * 60);
                // The logical auction set is bounded before owner leases are bid:
                // one leaf for each row that may be minted, plus one source marker.
                // Declaring only the source marker would let independently locked
                // item rows race into the same durable source without intersecting.
                var itemCount = goods.Sum(g => g.Item2);
                // Key indices 0 to itemCount-1 line up with the ordinal suffixes assigned to lot
                // source keys below.
                var keys = RoleKeys(members)
                    .Concat(new[]
                    {
                        LansaNix.Server.Game.Ownership.ReservationKey.Entity("guild", guildId.ToString(CultureInfo.InvariantCulture), "state"),
                        LansaNix.Server.Game.Ownership.ReservationKey.Entity("auction_source", source, "state"),
                    })
                    .Concat(Enumerable.Range(0, itemCount).Select(index =>
                        LansaNix.Server.Game.Ownership.ReservationKey.Entity(
                            "auction_item", $"{source}:{index}", "state")))
                    .ToArray();
                long[] targets;
                using (var scope = await EnterAuctionAsync("auction/guild-publish", () => keys))
                {
                    guild = _guilds.Get(guildId);
                    // Settlement and policy operations legitimately mutate the aggregate
                    // root while holding ordered part leases. A failed exact-key attempt
                    // is harmless because the transaction is not committed; reload only
                    // under the newly covering lease and validate again.
                    if (guild is null || members.Any(role => _roles.Get(role) is null ||
                            (!committedParticipants && !guild.Members.ContainsKey(role))))
                        return 1204;
                    // Activity/admin/recovery writers may commit between discovery and
                    // the scoped transaction. Never install a roster or reward vector
                    // sampled under an older lease; the retry will declare the current
                    // owner set instead of a stale subset.
                    if (rewardProgressRevision is { } revision &&
                        _roles.ReadRevisionVector(members[0]).Revision("progress") != revision ||
                        openDay != (rewardOpenDay ?? Math.Max(1, (_clock.GetLocalNow().Date - _seasons.Start.Date).Days + 1)))
                        continue;
                    var transaction = _roles.NewTransaction();
                    // An economic challenge whose source entity already exists was published
                    // earlier, so it reports success without writing or notifying.
                    if (economicChallenge &&
                        transaction.CaptureEntity(
                            LansaNix.Server.Accounts.Persistence.RevisionStore.Entity("auction_source", source, "state"))
                            .Exists)
                        return 0;
                    // Enlisting the source marker in the same transaction as the lot rows makes
                    // the marker and the lots commit together.
                    _store.EnlistSource(source, transaction);
                    // Non-economic publishes record one escrow intent, keyed by the source, with
                    // the full publish inputs as evidence. Economic challenges instead build
                    // per-lot effects below.
                    var escrow = economicChallenge ? null : AuctionIntent(
                        "auction/guild-publish", sourceKey: "auction/source/" + source).Evidence(new
                        {
                            source,
                            guildId,
                            srcType,
                            group,
                            members,
                            reward = rewardPlayBook ?? _seasons.PlayBook,
                            openDay,
                            goods,
                        });
                    var economyEffects = new List<LansaNix.Server.Economy.EconomyEffect>();
                    var ordinal = 0;
                    foreach (var (entry, count, bind) in goods)
                    {
                        escrow?.Source(AuctionAsset(entry), count,
                            LansaNix.Server.Economy.EconomyReason.ActivityReward,
                            LansaNix.Server.Economy.EconomyCompartment.AuctionLot);
                        var config = _data.Row("AuctionConfig", entry)!.Value;
                        for (var i = 0; i < count; i++)
                        {
                            // The ordinal runs across all goods, so every lot gets a distinct
                            // suffix matching a reserved auction_item key.
                            var sourceKey = $"{source}:{ordinal++}";
                            _store.EnlistSave(new()
                            {
                                SourceKey = sourceKey,
                                Type = Romsg.AuctionType.Guild,
                                GuildId = guildId,
                                SrcType = srcType,
                                Entry = entry,
                                Bind = bind,
                                Eligible = members.ToList(),
                                Start = start,
                                End = end,
                                State = Romsg.AuctionState.Public,
                                Price = (int)LansaNix.Server.Data.GameData.Int(config, "_iAuctionPrice"),
                                Raise = (int)LansaNix.Server.Data.GameData.Int(config, "_iBaseRaisePrice"),
                                FixedPrice = (int)LansaNix.Server.Data.GameData.Int(config, "_iSellPrice"),
                                MaxPrice = (int)LansaNix.Server.Data.GameData.Int(config, "_iSellPrice"),
                                Currency = (int)LansaNix.Server.Data.GameData.Int(config, "_iCurrency"),
                                TypeAttr = (int)LansaNix.Server.Data.GameData.Int(config, "_iTypeAttr"),
                            }, transaction);
                            // Each lot gets its own unit Source effect, owned by an escrow named
                            // after that lot's source key.
                            if (economicChallenge)
                                economyEffects.Add(new(
                                    new LansaNix.Server.Economy.EconomyAsset(
                                        LansaNix.Server.Economy.EconomyAssetKind.Item, entry),
                                    new LansaNix.Server.Economy.EconomyOwner(
                                        LansaNix.Server.Economy.EconomyOwnerKind.Escrow,
                                        "auction-source:" + sourceKey),
                                    LansaNix.Server.Economy.EconomyCompartment.AuctionLot,
                                    1,
                                    LansaNix.Server.Economy.EconomyLegKind.Source,
                                    LansaNix.Server.Economy.EconomyReason.ActivityReward));
                        }
                    }
                    if (economicChallenge)
                    {
                        // The economy envelope is attributed to the first sorted member's account
                        // and role, with a fresh identifier.
                        var audit = _roles.Get(members[0])!;
                        transaction.WithEconomy(new LansaNix.Server.Economy.EconomyEnvelope(
                            Guid.NewGuid().ToString("N"), audit.Account, audit.Id,
                            "guild-challenge-auction-source", source, source,
                            _clock.GetUtcNow().ToUnixTimeMilliseconds(), economyEffects, []));
                    }
                    if (escrow is not null) transaction.WithEscrowEconomy(escrow);
                    RequireScope(scope, transaction);
                    // A duplicate-source error, or an economy conflict once the source exists,
                    // means another writer already published it, so both report success.
                    try { await _roles.CommitAsync(transaction, "auction/guild-publish"); }
                    catch (LansaNix.Server.Accounts.Persistence.AuctionSourceDuplicateException) { return 0; }
                    catch (LansaNix.Server.Economy.EconomyOperationConflictException)
                        when (_store.HasSource(source)) { return 0; }
                    // Notification is skipped when the roll produced no goods, though the empty
                    // source is still committed.
                    any = goods.Count != 0;
                    committed = true;
                    // Targets are the guild's current member roster, not only the award
                    // participants.
                    targets = guild.Members.Keys.ToArray();
                }
                if (any)
                    await NotifyNewRowsAsync(Romsg.AuctionType.Guild, targets);
                return 0;
            }
            return 24;
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Guild auction source {Source} failed (committed before the failure: {Committed})",
                source, committed);
            // Once the commit has succeeded, a later failure such as notification still reports
            // success. Failures before the commit report 24.
            return committed ? 0 : 24;
        }
    }

    /// <summary>
    /// Acquires an owner scope for the staged keys, waiting on reservation changes until TryEnter
    /// succeeds. The caller owns and disposes the returned scope.
    /// </summary>
    private async Task<LegacyOwnerScope> EnterAuctionAsync(
        string origin, System.Func<ReservationKey[]> stage)
    {
        var owners = _loop.Owners ?? throw new InvalidOperationException("Auction owner registry is unavailable.");
        var queuedAt = 0L;
        while (true)
        {
            // Keys are re-staged on every pass because the stage function may depend on state that
            // changed while this call was waiting.
            var keys = stage().Distinct().ToArray();
            if (owners.TryEnter(origin, keys) is not { } scope)
            {
                // Only the first failed attempt's timestamp is kept, so the recorded queue age
                // spans the whole wait.
                queuedAt = queuedAt == 0 ? System.Diagnostics.Stopwatch.GetTimestamp() : queuedAt;
                await owners.Reservations.Changed;
                continue;
            }
            try
            {
                // Staging again after entry detects key sets that shifted during acquisition. A
                // mismatch releases the scope and starts over.
                var exact = stage().Distinct().ToArray();
                if (!keys.ToHashSet().SetEquals(exact)) { scope.Dispose(); continue; }
                // Hold compatible part leases through commit.
                foreach (var part in keys.Where(key => key.Kind == ReservationKind.RolePart))
                    scope.Context.Pin(owners.Get(long.Parse(part.Id, CultureInfo.InvariantCulture)));
                // Queue age is recorded only when at least one attempt had to wait.
                if (queuedAt != 0) owners.RecordQueueAge(queuedAt);
                return scope;
            }
            catch
            {
                // Any failure after entry releases the scope before rethrowing, so a half-prepared
                // lease is not left held.
                scope.Dispose();
                throw;
            }
        }
    }
}
