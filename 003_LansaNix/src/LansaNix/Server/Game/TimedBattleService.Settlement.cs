/*
 * Settles a finished chicken or dragon island match, then hands each player's result and awards
 * over a stored obligation. SettleMatchCoreAsync enters an owner scope over the settlement keys
 * and admits only players whose role, owner and lease still match their entry. It then picks a
 * winner faction and champion and freezes each admitted player's next state, grants, costs, result
 * packet and task plan. All of that goes into one role transaction, and live state changes only in
 * the commit callback. DeliverPendingAsync and DeliverOneAsync later drain the stored obligations
 * into awards and result packets, and CopyProgress gives a detached wallet to debit.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// The work runs inside the owner scope when ownership tracking exists. Result packets, task
    /// refreshes and room exits run after the scope is released.
    /// </summary>
    async Task SettleMatchCoreAsync(Match match)
    {
        // A cheap check before waiting on ownership. It is repeated inside the scope, because
        // another settlement or a room teardown can finish while this call waits.
        if (match.Settled || match.Room == null)
            return;
        var roomId = match.Room.Id;
        // When _loop.Owners is null, owner stays null and the using block below still runs. Every
        // pin is then skipped.
        var owner = _loop.Owners is { } owners ? await owners.EnterAsync(
            "timed battle settlement", SettlementKeys(match, roomId)) : null;
        // Declared outside the scope so the fan-out after it can read the frozen recipients. An
        // early return inside the scope leaves the whole method, so that fan-out never sees an
        // empty array from a skipped settlement.
        FrozenRecipient[] frozen = [];
        using (owner)
        {
            if (match.Settled || match.Room == null)
                return;
            // Participants holds each player's entry-time role, owner, lease, id and epoch. Its
            // indexer throws if a player in match.Players has no entry.
            var participants = match.Players.Select(player => (Player: player,
                Info: match.Participants[player])).ToArray();
            // Sessions are matched by object identity, so any Equals override on GameSession has
            // no effect here.
            var eligible = new HashSet<GameSession>(ReferenceEqualityComparer.Instance);
            foreach (var (player, participant) in participants)
            {
                // Authority holds only if the player is not absent, activities are ready, timed
                // battle state exists, and the role, owner and attachment are the same objects
                // captured at entry.
                var authorityStillCurrent =
                    !match.Absent.Contains(player)
                    && player.ActivitiesReady
                    && player.TimedBattle != null
                    && ReferenceEquals(player.Role, participant.Role)
                    && ReferenceEquals(player.Owner, participant.Owner)
                    && ReferenceEquals(player.Attachment, participant.Lease);
                // With ownership tracking, the entry owner must also still carry the same role id
                // and lifecycle epoch and be bound to the same lease. It must be attached or
                // quiescing and pinnable in this scope, and the lease must not be cancelled.
                if (authorityStillCurrent && player.Owners != null)
                    authorityStillCurrent =
                        participant.Owner is { } roleOwner
                        && participant.Lease is { } playerLease
                        && roleOwner.RoleId == participant.Id
                        && roleOwner.LifecycleEpoch == participant.Epoch
                        && ReferenceEquals(roleOwner.Attachment, playerLease)
                        && roleOwner.State is RoleOwnerState.Attached or RoleOwnerState.Quiescing
                        && owner.Context.CanPin(roleOwner)
                        && !playerLease.Cancelled;
                // A player who lost authority counts as fallen and absent and leaves the active
                // map. No state, cost or obligation is built for that player.
                if (!authorityStillCurrent)
                {
                    match.Absent.Add(player);
                    match.Fallen.Add(player);
                    player.EventFaction = 0;
                    _active.Remove(player);
                    continue;
                }
                // Pinning keeps the owner in place for the rest of the scope, so the commit below
                // writes to the same owner that was checked.
                if (participant.Owner is { } pinned)
                    owner?.Context.Pin(pinned);
                eligible.Add(player);
            }
            // A test hook that runs after admission and before scoring.
            if (AfterSettlementAdmissionForTest is { } afterAdmission)
                await afterAdmission();

            // A player's score: his dragon score in a dragon match, else his kills.
            long TeamScore(GameSession player) => match.Dragon is { } dragon
                ? dragon.Score.GetValueOrDefault(player) : match.Kills.GetValueOrDefault(player);
            // A single surviving faction wins outright. Otherwise winnerFaction stays 0 unless a
            // deadline rule below picks one.
            var survivors = RemainingFactions(match);
            var winnerFaction = survivors.Count == 1 ? survivors.Single() : 0;
            // In a chicken match with several survivors at the deadline, the faction with the
            // smallest positive rank value wins. Ranks of 0 are ignored.
            if (match.Chicken != null)
            {
                if (winnerFaction == 0 && survivors.Count > 1
                    && _time.GetUtcNow().ToUnixTimeSeconds() >= match.Deadline)
                    winnerFaction = ChickenRanks(match).Where(rank => rank.Value > 0)
                        .MinBy(rank => rank.Value).Key;
            }
            else if (match.Dragon != null)
            {
                // In a dragon match, the faction that DragonLeader returns wins once the deadline
                // passes.
                if (winnerFaction == 0
                    && _time.GetUtcNow().ToUnixTimeSeconds() >= match.Deadline)
                    winnerFaction = DragonLeader(match);
            }
            else if (winnerFaction == 0
                     && _time.GetUtcNow().ToUnixTimeSeconds() >= match.Deadline)
            {
                // For other matches, scores are summed per non-zero faction, highest first. A team
                // wins only with a positive score strictly above the runner-up. For example, 6
                // against 5 makes the first faction win, while 5 against 5 leaves winnerFaction at
                // 0.
                var ranked = match.Players.GroupBy(player => match.Faction[player])
                    .Where(team => team.Key != 0)
                    .Select(team => (Faction: team.Key, Score: team.Sum(TeamScore)))
                    .OrderByDescending(team => team.Score).ToArray();
                if (ranked.Length > 0 && ranked[0].Score > 0
                    && (ranked.Length == 1 || ranked[0].Score > ranked[1].Score))
                    winnerFaction = ranked[0].Faction;
            }

            // The champion is the winning faction's player with the highest TeamScore, then the
            // highest dragon score, then the earliest entry order. With no winner faction the
            // champion is null.
            var champion = winnerFaction == 0 ? null : match.Players
                .Where(player => match.Faction[player] == winnerFaction)
                .OrderByDescending(TeamScore).ThenByDescending(player => match.Dragon?.Score.GetValueOrDefault(player) ?? 0)
                .ThenBy(player => match.EntryOrder[player]).FirstOrDefault();
            // Without a champion nobody wins and nobody pays a penalty, so a draw moves no scores.
            var championAssigned = champion != null;
            var recipients = new List<FrozenRecipient>();
            // Only admitted players are settled, in match.Players order.
            foreach (var player in match.Players.Where(eligible.Contains))
            {
                var participant = match.Participants[player];
                var won = championAssigned
                    && match.Faction[player] == winnerFaction;
                var state = player.TimedBattle!;
                // Since && binds tighter than ||, this skips a player already settled for this
                // opening of the same entry. Settling twice would apply score changes twice.
                if (match.Entry == TimedBattleEntry.EatChicken
                    && state.ChickenSettled.Contains(match.Open)
                    || match.Entry == TimedBattleEntry.DragonIsland
                    && state.DragonSettled.Contains(match.Open))
                    continue;
                // A JSON round trip deep-copies the live state. Edits to updated stay off the
                // player until the commit callback assigns it.
                var updated = JsonSerializer.Deserialize<State>(
                    JsonSerializer.SerializeToUtf8Bytes(state))!;
                var grants = new List<AwardGrant>();
                var currencyCosts = new List<SettlementCost>();
                RoleProgress? progress = null;
                byte[] snapshot;
                // Chicken settlement. The current rank's config row gives the points needed and
                // the loss penalty, with defaults of 100 and 10 when the row is missing.
                if (match.Entry == TimedBattleEntry.EatChicken)
                {
                    updated.ChickenSettled.Add(match.Open);
                    updated.ChickenMatches++;
                    var level = _data.Row("EatChickenLevelConfig", state.ChickenRank);
                    var needed = level is { } row
                        ? GameData.Int(row, "_iPointLimit") : 100;
                    var penalty = level is { } penaltyRow
                        ? GameData.Int(penaltyRow, "_iCompensate") : 10;
                    // A score below the rank floor is treated as an offset from the floor. For
                    // example, floor 200 and score 30 give adjusted 230.
                    var floor = ChickenRankFloor(state.ChickenRank);
                    var adjusted = state.ChickenScore < floor
                        ? floor + state.ChickenScore : state.ChickenScore;
                    // A win adds the needed points and a loss with a champion subtracts the
                    // penalty, and the result never drops below the floor. For example, adjusted
                    // 250 with needed 100 becomes 350 on a win.
                    updated.ChickenScore = Math.Max(floor,
                        adjusted + (won ? needed : championAssigned ? -penalty : 0));
                    // Promotion happens once the gain over the old rank's floor reaches the needed
                    // points and a config row exists for the next rank. In the example, 350 - 200
                    // = 150 >= 100, so the rank goes up by one.
                    if (needed > 0 && updated.ChickenScore - floor >= needed
                        && _data.Row("EatChickenLevelConfig",
                            updated.ChickenRank + 1) != null)
                        updated.ChickenRank++;
                    // The holding of entry 7 is brought level with the new score. A score of 350
                    // against a holding of 300 grants 50, and a holding of 400 costs 50. The
                    // checked cast throws OverflowException if the gap exceeds int.
                    var chickenDelta = updated.ChickenScore
                        - _character.CountOf(player, 7);
                    if (chickenDelta > 0)
                        grants.Add(new AwardGrant(7, checked((int)chickenDelta), 0, 0));
                    if (chickenDelta < 0)
                        currencyCosts.Add(new SettlementCost(7,
                            checked((int)-chickenDelta)));
                    // The snapshot records the score change from adjusted, the adjusted start, and
                    // the old and new rank.
                    snapshot = ChickenSnapshot(match, player, championAssigned,
                        new(updated.ChickenScore - adjusted, adjusted,
                            state.ChickenRank, updated.ChickenRank)).ToByteArray();
                }
                else
                {
                    // Dragon settlement. Here a missing config row gives needed and penalty of 0,
                    // so neither score nor rank moves.
                    var oldRank = state.DragonRank;
                    var oldScore = state.DragonScore;
                    var level = _data.Row("DragonIslandLevelConfig", oldRank);
                    var needed = level is { } row ? GameData.Int(row, "_iPointLimit") : 0;
                    var penalty = level is { } penaltyRow
                        ? GameData.Int(penaltyRow, "_iCompensate") : 0;
                    var delta = won ? needed : championAssigned ? -penalty : 0;
                    updated.DragonSettled.Add(match.Open);
                    // Net score and rank score both move by delta, clamped at 0.
                    updated.DragonScore = Math.Max(0, updated.DragonScore + delta);
                    updated.DragonRankScore = Math.Max(0, updated.DragonRankScore + delta);
                    // On promotion the rank score gives up the needed points. For example, rank
                    // score 80 plus a win of 100 gives 180, then 80 and one rank up.
                    if (needed > 0 && updated.DragonRankScore >= needed
                        && _data.Row("DragonIslandLevelConfig",
                            updated.DragonRank + 1) != null)
                    {
                        updated.DragonRankScore -= needed;
                        updated.DragonRank++;
                    }
                    // Delta becomes the real net change after clamping. For example, a score of 5
                    // with a penalty of 10 ends at 0, so delta is -5.
                    delta = updated.DragonScore - oldScore;
                    // The daily currency counter resets when TreasureDay returns a new day.
                    var day = TreasureDay();
                    if (updated.DragonCurrencyDay != day)
                    {
                        updated.DragonCurrencyDay = day;
                        updated.DragonCurrencyEarned = 0;
                    }
                    // The daily allowance is the smaller of the global cap and the rank's settle
                    // limit, never below 0. Without a rank row only the global cap applies.
                    var globalCap = PublicValue("DragonIslandCurrencyLimit");
                    var bonusLimit = (int)Math.Max(0, Math.Min(globalCap,
                        level is { } currentRank
                            ? GameData.Int(currentRank, "_iSettleCurrencyLimit")
                            : int.MaxValue));
                    // Base currency comes only when a champion exists. It is clamped to what is
                    // left of the allowance, so a limit of 100 with 90 earned turns a base of 20
                    // into 10.
                    var points = championAssigned
                        ? (int)PublicValue(won
                            ? "DragonIslandCurrencyBaseWin"
                            : "DragonIslandCurrencyBaseLose") : 0;
                    points = Math.Clamp(points, 0,
                        Math.Max(0, bonusLimit - updated.DragonCurrencyEarned));
                    updated.DragonCurrencyEarned += points;
                    if (points > 0)
                        grants.Add(new AwardGrant(6, points, 0, 0));
                    // Entry 17 follows the net score change, while entry 6 carries the currency
                    // points.
                    if (delta > 0)
                        grants.Add(new AwardGrant(17, checked((int)delta), 0, 0));
                    if (delta < 0)
                        currencyCosts.Add(new SettlementCost(17,
                            checked((int)-delta)));
                    // If the wallet cannot cover a cost, the state is copied again from the live
                    // one and only marked settled for this opening. Grants, costs, points and
                    // delta are zeroed, so the snapshot reports no change.
                    var invalidPaidCost = currencyCosts.Any(cost =>
                        player.Progress.Currency.GetValueOrDefault(cost.Entry) < cost.Count);
                    if (invalidPaidCost)
                    {
                        _log.LogWarning(
                            "Dragon settlement wallet mismatch for role {Role}", participant.Id);
                        updated = JsonSerializer.Deserialize<State>(
                            JsonSerializer.SerializeToUtf8Bytes(state))!;
                        updated.DragonSettled.Add(match.Open);
                        grants.Clear();
                        currencyCosts.Clear();
                        points = 0;
                        delta = 0;
                    }
                    snapshot = new DragonIslandSettleNtf
                    {
                        ResultType = won ? 1 : 2, OldRankId = oldRank,
                        NewRankId = updated.DragonRank, OldNetScore = oldScore,
                        NewNetScore = updated.DragonScore, NetScoreDelta = delta,
                        CurrencyEarned = points,
                        Snapshot = DragonSnapshot(match, champion,
                            championAssigned,
                            _time.GetUtcNow().ToUnixTimeMilliseconds()),
                    }.ToByteArray();
                }
                // Costs are debited from a copy of progress. A wallet that no longer covers a cost
                // throws before anything is committed, which abandons the whole settlement.
                if (currencyCosts.Count > 0)
                {
                    progress = CopyProgress(player.Progress);
                    foreach (var cost in currencyCosts)
                    {
                        if (progress.Currency.GetValueOrDefault(cost.Entry) < cost.Count)
                            throw new InvalidOperationException(
                                "Timed battle cost changed before settlement staging.");
                        progress.Currency[cost.Entry] -= cost.Count;
                    }
                }
                // One key per room and role. It identifies both the obligation row and the economy
                // source for this player.
                var sourceKey = $"timed_battle/{match.Room.Id}/{participant.Id}";
                var economy = EventEconomy.ForRole(_data, player, "timed-battle-settle", sourceKey,
                    currencyCosts.Select(cost => (cost.Entry, (long)cost.Count)), grants, new { match.Entry });
                // Each recipient freezes the player, next state and paid progress, an obligation
                // row holding the serialized grants, costs, state and result packet, and the
                // staged task plan.
                recipients.Add(new(player, updated, progress,
                    new TimedBattleObligationRow(
                        sourceKey, match.Room.Id, match.Entry, participant.Id,
                        JsonSerializer.SerializeToUtf8Bytes(grants),
                        JsonSerializer.SerializeToUtf8Bytes(currencyCosts),
                        JsonSerializer.SerializeToUtf8Bytes(updated), snapshot),
                    _tasks.StageTimedBattleSettlement(player, match.Entry,
                        sourceKey, ChickenWeekly(match, player)))
                {
                    Grants = economy.Goods, Costs = economy.Costs, OwnerDeltas = economy.OwnerDeltas,
                });
            }
            frozen = recipients.ToArray();

            // All recipients share one transaction, so the states, wallets, task plans and
            // obligation rows are stored together or not at all.
            var transaction = _roles.NewTransaction();
            foreach (var item in frozen)
            {
                transaction.RoleBlob(item.Obligation.RoleId, "timed_battle", item.Obligation.NextState);
                if (item.PaidProgress != null)
                    transaction.Progress(item.Obligation.RoleId, item.PaidProgress);
                item.TaskPlan?.Persist(transaction);
            }
            transaction.Add(Obligations.CreatePlan(
                frozen.Select(item => item.Obligation)));
            var catalog = EventEconomy.Catalog(_data);
            var awards = frozen.SelectMany(item => item.Grants).ToArray();
            var costs = frozen.SelectMany(item => item.Costs).ToArray();
            // An event economy record is added only when some grant or cost exists, and it lists
            // every recipient's role id.
            if (awards.Length > 0 || costs.Length > 0)
                transaction.WithEventEconomy(new(catalog,
                    Guid.NewGuid().ToString("N"), "realm", 0,
                    "event/timed-battle-settle",
                    $"timed-battle/match/{match.Room.Id}",
                    DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), costs, awards,
                    frozen.SelectMany(item => item.OwnerDeltas).ToArray(),
                    JsonSerializer.SerializeToUtf8Bytes(new
                    {
                        RoomId = match.Room.Id,
                        RoleIds = frozen.Select(item => item.Obligation.RoleId).ToArray(),
                    }),
                    EconomyReason.ActivityReward, EconomyReason.ItemUse,
                    EconomyReason.MailDelivery));
            // The live states, paid progress and task counts change, and the match counts as
            // settled, only once the commit is stored.
            await _roles.CommitAsync(transaction, "timed-battle/settlement", _ =>
            {
                foreach (var item in frozen)
                {
                    item.Player.TimedBattle = item.Next;
                    if (item.PaidProgress != null) item.Player.Progress = item.PaidProgress;
                    item.TaskPlan?.Apply();
                }
                match.Settled = true;
                // Only players whose active match is this one leave the active map. A player who
                // has already moved to another match keeps that entry.
                foreach (var player in match.Players.Where(player => _active.GetValueOrDefault(player) == match))
                {
                    _active.Remove(player);
                    player.EventFaction = 0;
                }
            });

            // A player whose owner is quiescing and whose lease is cancelled gets the result
            // packet here, while the scope still holds the owner.
            foreach (var item in frozen)
            {
                var participant = match.Participants[item.Player];
                if (participant.Owner?.State != RoleOwnerState.Quiescing
                    || participant.Lease?.Cancelled != true)
                    continue;
                if (item.Obligation.Entry == TimedBattleEntry.EatChicken)
                    await item.Player.SendGameAsync(ChickenResult,
                        ChickenResultNotify.Parser.ParseFrom(item.Obligation.Result));
                else
                    await item.Player.SendGameAsync(DragonSettle,
                        DragonIslandSettleNtf.Parser.ParseFrom(item.Obligation.Result));
            }
        }
        // After the scope ends, each recipient gets the result parsed from the frozen packet, then
        // a task refresh and a battle state sync.
        var packets = frozen.ToDictionary(item => item.Player);
        await RoleFanout.EachAsync(packets.Keys, async player =>
        {
            if (packets.TryGetValue(player, out var item))
            {
                if (item.Obligation.Entry == TimedBattleEntry.EatChicken)
                    await player.SendGameAsync(ChickenResult,
                        ChickenResultNotify.Parser.ParseFrom(item.Obligation.Result));
                else
                    await player.SendGameAsync(DragonSettle,
                        DragonIslandSettleNtf.Parser.ParseFrom(item.Obligation.Result));
            }
            await _tasks.RefreshAsync(player);
            await SyncBattleStateAsync(player, false);
        });
        // The players still in the room leave it, as on an abort.
        await RoleFanout.EachAsync(match.Players.Where(player => player.InstanceId == roomId), async player =>
        {
            // Chicken players detach from the chicken state before leaving. When the leave reports
            // failure, the player is abandoned from the room instead.
            if (match.Chicken is not null) await ChickenDetachAsync(match, player);
            if (match.Room is { } room && !await _instances.LeaveAsync(player, match.Chicken is not null))
                await _instances.AbandonAsync(room, player);
        });
        // Dropping the match from the registry ends lookups by room id.
        if (match.Room != null)
            _matches.Remove(match.Room.Id);
        SettlementCompletedForTest?.Invoke();
    }

    /// <summary>
    /// This chicken match's count toward a weekly chicken task target: kills, opened crates, a
    /// team place at or above the target's, uses of an item sub type, equipment picked up of a
    /// quality. Other targets, and other matches, count nothing.
    /// </summary>
    private Func<long[], long>? ChickenWeekly(Match match, GameSession player)
    {
        // Returns null for a non-chicken match or a player without chicken state, so the staged
        // task plan gets no weekly counter.
        if (match.Chicken?.Players.GetValueOrDefault(player) is not { } me) return null;
        // An unranked faction gets place 0, which never satisfies a rank target. With a target top
        // of 3, place 2 counts 1 and place 4 counts 0.
        int place = ChickenRanks(match).GetValueOrDefault(match.Faction[player]);
        // The first element of a target picks the kind, and the following elements are its
        // parameters.
        return target => target switch
        {
            [TaskService.TChickenKill, _] => match.Kills.GetValueOrDefault(player),
            [TaskService.TChickenBox, _] => me.OpenedCrates.Count,
            [TaskService.TChickenRank, var top, _] => place > 0 && place <= top ? 1 : 0,
            [TaskService.TChickenUse, var subType, _] => me.UsedSubType.GetValueOrDefault((int)subType),
            [TaskService.TChickenEquip, var quality, _] => me.EquipQuality.GetValueOrDefault((int)quality),
            _ => 0,
        };
    }

    /// <summary>
    /// Drains stored obligations for the session's role. The role stays in _pendingDeliveryRoles
    /// while draining, and each delivery runs as an owner session when ownership tracking exists.
    /// </summary>
    private async Task DeliverPendingAsync(GameSession session)
    {
        if (session.Role == null) return;
        var roleId = session.Role.Id;
        var pending = await Obligations.PendingAsync(_accounts, roleId);
        if (pending.Count > 0)
            _pendingDeliveryRoles.Add(roleId);
        foreach (var obligation in pending)
        {
            // A role switch on the session aborts the loop. The role is then left in
            // _pendingDeliveryRoles, because the removal below is skipped.
            if (session.Role?.Id != roleId)
                throw new OperationCanceledException("Timed battle recipient changed role.");
            // Delivery reserves the whole role and the obligation's own key, so settlement and
            // other whole-role work cannot interleave with it.
            var key = ReservationKey.Role(obligation.RoleId, "WholeRole");
            var sourceKey = Obligations.Key(obligation.SourceKey);
            if (_loop.Owners is { } owners)
                await owners.RunSessionAsync("timed battle delivery", [key, sourceKey],
                    session, () => DeliverOneAsync(session, obligation));
            else
                await DeliverOneAsync(session, obligation);
        }
        _pendingDeliveryRoles.Remove(roleId);
    }

    private async Task DeliverOneAsync(GameSession session,
        TimedBattleObligationRow obligation)
    {
        // Grants that deserialize to null mark the row as invalid, and the obligation stays
        // pending.
        var grants = JsonSerializer.Deserialize<AwardGrant[]>(obligation.Grants)
            ?? throw new InvalidDataException("Invalid frozen timed battle grants.");
        // With nothing to grant, the obligation is only marked delivered.
        if (grants.Length == 0)
        {
            var emptyTransaction = _roles.NewTransaction();
            emptyTransaction.Add(Obligations.DeliverPlan(obligation));
            await _roles.CommitAsync(emptyTransaction, "timed-battle/deliver-empty");
        }
        else
        {
            // The award is applied and the obligation is marked delivered in the same persist. An
            // economy record is added unless every grant is entry 100 or 101.
            var delivered = await _character.ApplyAwardAsync(session, new(0, 0, grants),
                0, persist: tx =>
                {
                    tx.Add(Obligations.DeliverPlan(obligation));
                    if (grants.Any(grant => grant.Entry is not (100 or 101)))
                        tx.WithEventEconomy(EventEconomy.ForRole(_data, session,
                            "timed-battle-deliver",
                            $"{obligation.SourceKey}/deliver", [],
                            [], new { obligation.SourceKey }));
                });
            // A failed award throws, so the obligation stays pending for a later drain.
            if (!delivered)
                throw new InvalidOperationException(
                    "Frozen timed battle award was not delivered.");
        }
        // The role leaves the pending set as soon as no obligation remains, even when this call
        // was not started by DeliverPendingAsync.
        var remaining = await Obligations.PendingAsync(_accounts, obligation.RoleId);
        if (remaining.Count == 0)
            _pendingDeliveryRoles.Remove(obligation.RoleId);
        await SyncBattleStateAsync(session, false);
        // Entries other than chicken and dragon island parse their stored result as a dungeon
        // result packet.
        if (obligation.Entry == TimedBattleEntry.EatChicken)
            await session.SendGameAsync(ChickenResult,
                ChickenResultNotify.Parser.ParseFrom(obligation.Result));
        else if (obligation.Entry == TimedBattleEntry.DragonIsland)
            await session.SendGameAsync(DragonSettle,
                DragonIslandSettleNtf.Parser.ParseFrom(obligation.Result));
        else
            await session.SendGameAsync(DungeonService.Result,
                DungeonResNotify.Parser.ParseFrom(obligation.Result));
        await _tasks.RefreshAsync(session);
    }

    /// <summary>
    /// Builds a detached copy so that debiting costs leaves the live progress untouched until
    /// commit. The scalars are copied, and the stats array and the currency, skill and skill bar
    /// maps are copied entry by entry. CopyTo throws if copy.Stats is shorter than source.Stats.
    /// </summary>
    private static RoleProgress CopyProgress(RoleProgress source)
    {
        var copy = new RoleProgress
        {
            SourceRevision = source.SourceRevision, Career = source.Career,
            Level = source.Level, JobLevel = source.JobLevel, Exp = source.Exp,
            JobExp = source.JobExp,
            BonusPoints = source.BonusPoints, StarterKit = source.StarterKit,
            ParagonLevel = source.ParagonLevel,
            ParagonExp = source.ParagonExp,
        };
        source.Stats.CopyTo(copy.Stats, 0);
        foreach (var (currency, count) in source.Currency)
            copy.Currency[currency] = count;
        foreach (var (skill, level) in source.Skills)
            copy.Skills[skill] = level;
        foreach (var (input, skill) in source.SkillBar)
            copy.SkillBar[input] = skill;
        return copy;
    }
}
