using System.Collections.Concurrent;
using System.Text.Json;
using System.Threading.Channels;
using System.Globalization;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>Encounter validation, boss scripts, room templates, and victory/failure.</summary>
public sealed partial class DungeonService
{
    /// <summary>Whether the open journey activity has a current act that sends the
    /// player to `sceneEntry` and that scene respawns the act's NPC.</summary>
    private bool JourneyCanEnter(GameSession session, long sceneEntry)
    {
        if (session.NewActivities == null
            || !session.NewActivities.ActivityInfo.TryGetValue(112L, out PlayerActivityInfo? activity))
            return false;
        DBJourneyInfo? journey = activity.ActivityParam?.Journey;
        if (journey == null || session.SceneLoading || session.Role is null) return false;

        long now = _clock.GetUtcNow().ToUnixTimeSeconds();
        if (activity.IsShielded || activity.State == "_close" || now < activity.CurStartTime || now >= activity.CurEndTime)
            return false;

        foreach (long act in journey.CurActIds.Keys)
        {
            if (_data.Row("JourneyActConfig", act) is not JsonElement config) continue;
            if (!config.TryGetProperty("_iAction", out JsonElement action)
                || action.ValueKind != JsonValueKind.Array || action.GetArrayLength() == 0) continue;
            JsonElement first = action[0];
            if (first.ValueKind != JsonValueKind.Array || first.GetArrayLength() < 3) continue;
            // Only the first action of an act is checked. It must be type 407 and point at this
            // scene, and its third element is the NPC that must have a respawn entry there.
            if (GameData.Number(first[0]) != 407 || GameData.Number(first[1]) != sceneEntry) continue;
            long npc = (long)GameData.Number(first[2]).GetValueOrDefault();
            return _data.Table("NpcLevelPointRespawnConfig").Values
                .Any(r => GameData.Int(r, "_iMapid") == sceneEntry && GameData.Int(r, "_iNpcid") == npc);
        }
        return false;
    }

    /// <summary>Starts the settled journey run again for its only remaining member.</summary>
    public async Task<int> RestartJourneyAsync(GameSession session)
    {
        Attempt? prior = session.DungeonAttempt;
        // Restart is allowed only for a settled, still-open journey room (play type 24) that has
        // exactly one active member, and only while the journey still allows entry.
        if (prior == null || !prior.Settled || session.InstanceId != prior.Room.Id || prior.Room.Closed
            || GameData.Int(prior.Plan.Config, "_iGamePlayType") != 24 || prior.Room.ActiveMembers.Count != 1
            || !JourneyCanEnter(session, prior.Plan.SceneEntry))
            return 7107;

        DungeonCatalog.Plan? plan = _catalog.Resolve(new EnterDungeonReq { SceneEntry = prior.Plan.SceneEntry });
        if (plan is null || plan.Waves.Count == 0) return ErrorCodes.DungeonDataMissing;

        if (session.Dead) await _combat.ReviveAsync(session, new EntityReliveReq());
        int refused = Admission(session, plan, true);
        if (refused != 0) return refused;

        await BeginAsync(plan, [session], session.Role!.Id, prior.TeamId, false);
        Attempt? started = session.DungeonAttempt;
        // The call succeeds only if BeginAsync created a new attempt and moved the session into
        // its room. Otherwise it returns 266.
        return started != null && !ReferenceEquals(started, prior) && session.InstanceId == started.Room.Id ? 0 : 266;
    }

    public int MatchAdmission(GameSession s, DungeonCatalog.Plan plan)
    {
        int refused = Admission(s, plan, false);
        if (refused != 0) return refused;
        return Preparing(s) ? ErrorCodes.DungeonPreparing : 0;
    }

    public async Task<int> BeginMatchedAsync(DungeonCatalog.Plan plan, GameSession[] members, long teamId)
    {
        // Empty, duplicated, roleless or unregistered members are rejected before any per-member
        // checks run.
        if (members.Length == 0 || members.Distinct().Count() != members.Length
            || members.Any(s => s.Role is null || !_sessions.Contains(s)))
            return ErrorCodes.PlayerOffline;
        // Below the minimum player count, only a single member flagged for a solo match may start.
        if (members.Length < plan.MinPlayers && (members.Length != 1 || !members[0].DungeonSoloMatch))
            return ErrorCodes.DungeonTeamSize;
        if (members.Length > plan.MaxPlayers) return ErrorCodes.PartyFull;

        foreach (GameSession member in members)
        {
            int refused = MatchAdmission(member, plan);
            if (refused != 0) return refused;
        }

        // A group must match the first member's current team exactly, compared as sorted role id
        // lists.
        if (members.Length > 1
            && (teamId == 0
                || _teams.TeamOf(members[0].Role!.Id).TeamId != teamId
                || !_teams.MembersOf(members[0].Role!.Id).Order().SequenceEqual(members.Select(s => s.Role!.Id).Order())))
            return ErrorCodes.MemberLeft;

        await BeginAsync(plan, members, members[0].Role!.Id, teamId, true);
        return 0;
    }

    /// <summary>Offline protocol/economy tests assert completion synchronously
    /// after the event. Hosted rooms hold it until the typed terminal commit is durable.</summary>
    internal Func<DungeonService.Attempt, Task>? AfterTerminalKillsPrecountedForTest { get; set; }

    /// <summary>
    /// Freezes obligations on the first kill that ends the run. Later kills find ObligationsFrozen
    /// set under the gate and return, so only one monster becomes the terminal kill.
    /// </summary>
    private async Task FreezeTerminalKillAsync(GameSession killer, MonsterUnit monster)
    {
        Attempt? attempt = killer.DungeonAttempt;
        if (attempt is null || killer.InstanceId != attempt.Room.Id || attempt.Settled) return;

        await attempt.FreezeGate.WaitAsync();
        try
        {
            if (attempt.ObligationsFrozen) return;
            await FreezeLockedAsync(attempt, true, monster.RewardSource?.Key);
            attempt.TerminalMonster = monster;
            attempt.TerminalKillerRole = killer.Role!.Id;
            // The settlement must name the same lease before and after its commit.
            // SessionId is not enough: a full reconnect can keep that number while
            // GameWorld sends the late kill through the superseded command actor.
            attempt.TerminalKillerAttachment = killer.CommandOwner;
            attempt.TerminalKillSource = monster.RewardSource?.Key;
        }
        finally { attempt.FreezeGate.Release(); }
    }

    /// <summary>Captures exactly the data covered by the terminal settlement's
    /// pre-warm reader. Live templates and role facts may be replaced afterwards;
    /// rendering, bundles, 1031, and wave progression use the captured generation.</summary>
    private async Task FreezeAsync(Attempt a, bool won)
    {
        await a.FreezeGate.WaitAsync();
        try
        {
            if (!a.ObligationsFrozen) await FreezeLockedAsync(a, won);
        }
        finally { a.FreezeGate.Release(); }
    }

    /// <summary>Enlists activation on the terminal settlement. The row transaction
    /// commits `Activated` with loot and character saves; the in-memory presentation
    /// then clears the row and emits compensations only if `Activated` is durable.</summary>
    private void StageActivation(Attempt a, MonsterUnit monster)
    {
        string? source = a.TerminalKillSource;
        // The frozen source, monster and reward key must all still match. Otherwise activation
        // would be attached to a different kill than the one that was precounted.
        if (source == null || !ReferenceEquals(a.TerminalMonster, monster) || source != monster.RewardSource?.Key)
            throw new InvalidOperationException("Frozen dungeon terminal source changed before kill.");
        // The settlement is reused if one exists. Presentation is deferred so rewards are shown
        // only after the commit.
        RewardSettlement settlement = monster.RewardSettlement ??= new RewardSettlement(source, "monster-kill", true) { DeferPresentation = true };
        if (settlement.SourceKey != source || settlement.CommandKind != "monster-kill")
            throw new InvalidOperationException("Dungeon activation has a different kill source.");
        // Returns early when the settlement is already staged, so the Enlist and Applied wrappers
        // are never chained twice.
        if (ReferenceEquals(a.ActivationSettlement, settlement)) return;
        var persist = settlement.Enlist;
        // Chains onto any earlier Enlist so activation commits in the same transaction as the
        // kill's loot.
        settlement.Enlist = tx =>
        {
            persist?.Invoke(tx);
            _obligations.EnlistActivate(a.Room.Id, source, tx);
        };
        var applied = settlement.Applied;
        settlement.Applied = () =>
        {
            applied?.Invoke();
            a.ObligationsActivated = true;
        };
        a.ActivationSettlement = settlement;
    }

    /// <summary>
    /// Waiting for and releasing the gate makes sure any in-flight freeze has finished before the
    /// branch is chosen.
    /// </summary>
    private async Task<bool> ResolvePreparedAsync(Attempt a)
    {
        await a.FreezeGate.WaitAsync();
        a.FreezeGate.Release();
        // Failure to transport the commit is not evidence that the typed row
        // transaction failed; the authoritative row read below chooses the branch.
        if (a.TerminalMonster?.RewardCommit is Task commit)
            try { await commit; } catch { }
        // The durable Activated flag is the only evidence of success. It is read again after a
        // zero-row cancel because activation can commit between the two reads.
        if (_obligations.IsActivated(a.Room.Id)) { a.ObligationsActivated = true; return true; }

        int cancelledRows = await _obligations.CancelPreparedAsync(a.Room.Id);
        if (cancelledRows == 0)
        {
            if (_obligations.IsActivated(a.Room.Id)) { a.ObligationsActivated = true; return true; }
            throw new InvalidOperationException("Prepared dungeon recipients disappeared before settlement.");
        }

        // A prepared failure never committed its late kill. Remove only counts added
        // by that durable pessimistic aggregate; normal pre-terminal kills keep theirs.
        foreach (long id in a.Precounted.ToArray())
        {
            a.Precounted.Remove(id);
            MonsterUnit killed = a.Room.Monsters.Single(m => m.Uid == id);
            // Kills that became durable or whose settlement committed are real and keep their
            // counts.
            if (killed.DeathDurable || killed.RewardSettlement?.Committed == true) continue;
            a.Killed.Remove(id);
            // The durable mutation enlisted above may have already succeeded and
            // lost its response. The command rejection outranks that evidence.
            Romsg.RoleStatisticsInfo monsterStats = a.Stats[ReferenceEquals(killed, a.TerminalMonster) ? a.TerminalKillerRole : killed.RewardRecipient];
            if (monsterStats.KillNpcData.TryGetValue(killed.Template.NpcId, out var counted))
            {
                counted.LongValue--;
                // The NPC key is dropped when its count reaches zero, so the statistics carry no
                // empty counters.
                if (counted.LongValue == 0) monsterStats.KillNpcData.Remove(killed.Template.NpcId);
            }
        }
        // Resetting the terminal fields and the frozen flags lets a later kill freeze the attempt
        // again.
        a.TerminalMonster = null;
        a.TerminalKillerRole = 0;
        a.TerminalKillerAttachment = null;
        a.TerminalKillSource = null;
        a.ActivationSettlement = null;
        a.ObligationsFrozen = false;
        a.FrozenWin = false;
        return false;
    }

    /// <summary>
    /// Merges a prepared reward row into the live state. BaseState is the snapshot the row was
    /// written against and NextState is the target. Only the difference between them is replayed
    /// onto `current`, so changes made to the role since then are kept.
    /// </summary>
    private static State ApplyFrozenState(State current, DungeonRewardObligation row)
    {
        State before = JsonSerializer.Deserialize<State>(row.BaseState)!;
        State prior = JsonSerializer.Deserialize<State>(row.NextState)!;
        // A newer or equal live season wins outright. If the row's season is newer, its playbook
        // and season are taken while job position, first-set flag and pending journeys stay from
        // the live state.
        State next = current.SeasonStart >= prior.SeasonStart ? Copy(current) : new State
        {
            PlayBook = prior.PlayBook,
            SeasonStart = prior.SeasonStart,
            JobPosition = current.JobPosition,
            FirstSetted = current.FirstSetted,
            PendingJourney = new Dictionary<string, JourneyVictory>(current.PendingJourney),
        };
        // Records, honors and allowances are replayed only when both sides agree on playbook and
        // season. A row from another season contributes only its new statistics, results and
        // journey entries.
        if (next.PlayBook == prior.PlayBook && next.SeasonStart == prior.SeasonStart)
        {
            // The prepared allowance boundary is its own contract. Do not infer a run
            // count by comparing the role to the author's base, which can differ.
            foreach (var (room, record) in prior.Records)
            {
                if (!before.Records.TryGetValue(room, out Record? previous)
                    || previous.Passed != record.Passed || previous.FastestMs != record.FastestMs)
                {
                    // Passed is OR-ed. FastestMs takes the minimum of the two positive values,
                    // where zero means no time. For example, old 0 and new 5000 gives 5000, and
                    // old 4000 and new 5000 gives 4000.
                    Record? old = next.Records.GetValueOrDefault(room);
                    next.Records[room] = new Record
                    {
                        Passed = record.Passed || old?.Passed == true,
                        FastestMs = old?.FastestMs > 0 && record.FastestMs > 0
                            ? Math.Min(old.FastestMs, record.FastestMs)
                            : Math.Max(old?.FastestMs ?? 0, record.FastestMs),
                    };
                }
            }
            foreach (var (league, bosses) in prior.Honors)
                foreach (var (group, kills) in bosses)
                    if (before.Honors.GetValueOrDefault(league)?.GetValueOrDefault(group) != kills)
                    {
                        if (!next.Honors.TryGetValue(league, out Dictionary<long, int>? liveHonors)) next.Honors[league] = liveHonors = [];
                        // Kill counts only move upward, so replaying the same row twice cannot
                        // lower a live count.
                        liveHonors[group] = Math.Max(liveHonors.GetValueOrDefault(group), kills);
                    }
            foreach (var (kind, allowance) in prior.Allowances)
            {
                Allowance? old = before.Allowances.GetValueOrDefault(kind);
                // Consumed is the drop recorded by the row, not a recomputed balance. For example,
                // base 3 and prior 1 gives consumed 2, so live 5 in the same epoch becomes 3.
                // Consumed is clamped at zero if the row gained allowance.
                int consumed = old == null ? 0 : Math.Max(0, old.Remaining - allowance.Remaining);
                // A live allowance in a different epoch has already been reset and is left
                // untouched. A kind missing from the live state is seeded from the row.
                if (next.Allowances.TryGetValue(kind, out Allowance? live) && live.Epoch == allowance.Epoch)
                    live.Remaining = Math.Max(0, live.Remaining - consumed);
                else if (!next.Allowances.ContainsKey(kind))
                    next.Allowances[kind] = new Allowance { Epoch = allowance.Epoch, Remaining = allowance.Remaining };
            }
        }
        foreach (var (group, view) in prior.Statistics)
        {
            // TryAdd keeps any entry the live role already has. Only keys the row itself
            // introduced are copied.
            if (!before.Statistics.ContainsKey(group)) next.Statistics.TryAdd(group, view);
        }
        foreach (var (view, result) in prior.Results)
        {
            if (!before.Results.ContainsKey(view)) next.Results.TryAdd(view, result);
        }
        foreach (var (entry, victory) in prior.PendingJourney)
        {
            if (!before.PendingJourney.ContainsKey(entry)) next.PendingJourney.TryAdd(entry, victory);
        }
        return next;
    }

    /// <summary>
    /// Returns false without side effects when the session no longer belongs to the row's role or
    /// has no dungeon state. This is checked again after taking the lock because the role can
    /// change while waiting.
    /// </summary>
    private async Task<(bool ok, List<ItemBaseInfo> shown)> DeliverAsync(GameSession s, DungeonRewardObligation row)
    {
        if (s.Role?.Id != row.RoleId || s.Dungeons is null) return (false, []);
        var settlement = new RewardSettlement(row.Key, "dungeon-reward", false)
        {
            DeferPresentation = true,
        };
        var shown = new List<ItemBaseInfo>();
        // PlayerLeave reconciliation snapshots and restores Dungeons. It therefore
        // participates in the same conversation as this owned settlement.
        using (await CharacterService.Lock(s, [DungeonService.RunKey(row.RoomId)]))
        {
            if (s.Role?.Id != row.RoleId || s.Dungeons is null) return (false, []);
            var next = ApplyFrozenState(s.Dungeons, row);
            // Old stacks are captured before the exchange so the shown amounts are deltas, not
            // totals.
            var oldStacks = s.Items.ToDictionary(item => item.Guid, item => item.Stack);
            List<InvItem>? responses = await _character.ExchangeLockedAsync(s, [], [], null, false, false,
                tx => { tx.RoleBlob(row.RoleId, "dungeons", JsonSerializer.SerializeToUtf8Bytes(next)); _obligations.EnlistComplete(row.Key, tx); },
                boundGoods: [.. row.Goods.Where(g => g.Count > 0).Select(g => (g.Entry, g.Count, g.Bind))],
                committed: () => s.Dungeons = next, rewardSettlement: settlement);
            // A row that passed validation and is still refused is treated as an error, so the
            // caller keeps it pending.
            if (responses is null || !settlement.Committed)
                throw new InvalidOperationException("Validated dungeon obligation was refused.");
            foreach (InvItem item in responses.DistinctBy(item => item.Guid))
            {
                ItemBaseInfo changed = _character.ItemInfoOf(item);
                changed.Stack = item.Stack - oldStacks.GetValueOrDefault(item.Guid);
                if (changed.Stack > 0) shown.Add(changed);
            }
            foreach (DungeonRewardGood reward in row.Goods.Where(r => r.Count > 0))
                shown.Add(_character.ItemInfoOf(new InvItem { Entry = reward.Entry, Stack = reward.Count, BindType = reward.Bind }));
        }
        // A presentation failure is only logged, because the reward is already committed.
        try { await settlement.PresentAsync(); }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Dungeon reward presentation failed after commit for {Source}", row.Key);
        }
        await DeliverJourneyPendingAsync(s);
        // The auction is published only from a successful row with an auction source, and only
        // once the room has no pending obligations left.
        if (row.Success && row.AuctionSourceType != 0 && _obligations.PendingRoom(row.RoomId).Count == 0)
        {
            OwnerRegistry? owners = _loop.Owners;
            if (owners != null && !owners.CurrentCovers(ReservationKey.Realm))
                // This worker owns the role's Run while it waits for the Realm
                // lease. Never hold Run across that lease or await it inside Run;
                // the retained row is independently observable and retryable.
                _loop.TrackRuntimeDetached("dungeon auction publication",
                    () => PublishAuctionAsync(row.RoomId));
            else await PublishAuctionAsync(row.RoomId);
        }
        return (true, shown);
    }

    private async Task PublishAuctionAsync(long room)
    {
        try
        {
            // A Succeeded row is retained whenever this Run lacks the Realm Issuer, so
            // delivery and listing are independent. When all obligations are finished,
            // open the ordered Run handoff and publish only after Realm accepts it.
            await _auctions.MarkDungeonRunReadyAsync(room);
            await _auctions.FinalizeDungeonRunAsync(room);
        }
        catch (Exception ex)
        {
            // The reward row is already committed independently of listing.
            // Keep Handoff/Settled retained and let its competing worker retry.
            _log.LogError(ex, "Auction publication deferred for dungeon {Room}", room);
        }
    }

    private static ReservationKey RunKey(long room) => ReservationKey.Entity(
        "auction_run", room.ToString(CultureInfo.InvariantCulture), "state");

    /// <summary>
    /// One key per room is produced, so duplicate rows for the same room take its lock only once.
    /// </summary>
    internal async Task<ReservationKey[]> LoginKeysAsync(long roleId)
        => (await _obligations.PendingAsync(roleId)).Select(row => RunKey(row.RoomId)).Distinct().ToArray();

    public async Task DeliverPendingAsync(GameSession s)
    {
        if (s.Role is null || s.Dungeons is null) return;
        foreach (var row in _obligations.Pending(s.Role.Id))
        {
            OwnerRegistry? owners = _loop.Owners;
            // Rows whose Run key this worker does not own are skipped, not awaited.
            if (owners != null && !owners.CurrentCovers(RunKey(row.RoomId)))
                // The pending row remains authoritative. Never wait for (or
                // attempt to join) the unrelated Run owner while holding
                // this role's command lease; a later authorized recovery pass
                // will retry the same row under its correct ordered scope.
                continue;
            try
            {
                var (delivered, _) = await DeliverAsync(s, row);
                if (delivered) await _character.ItemsChangedAsync(s);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Dungeon obligation {Source} remains pending for {Role}", row.Key, s.Role.Id);
                // A failure that puts the owner into RecoveryRequired cancels queued intents and
                // aborts the session before the exception is rethrown.
                if (s.Owner?.State == RoleOwnerState.RecoveryRequired)
                {
                    s.CancelPendingCharacterIntents();
                    s.AbortForRecovery();
                }
                throw;
            }
        }
    }

    /// <summary>Record-scripted raid boss trials, wired into CombatService's
    /// generic callbacks and the `raidtrial` test command.</summary>
    private void WireRaidTrials(CombatService combat, GmCommands gm)
    {
        combat.DamageAdjusters.Add(TrialDamage);
        combat.Killed.Add(TrialObjectKilledAsync);
        combat.DealtAsync.Add(TrialBossHitAsync);
        combat.BossAreaLanded.Add(TrialBreakersAsync);
        gm.Register("raidtrial", "[list | <n> | stop] (raid test aid: the raid boss's scripted trials; start trial n now, or end the running one without a verdict)",
            RaidTrialGmAsync);
    }
}
