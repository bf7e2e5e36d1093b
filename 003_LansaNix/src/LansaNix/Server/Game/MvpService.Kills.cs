/*
 * Runs the MVP boss lifecycle and settles boss kills. Tick runs due deadlines on every call, and
 * throttles the rest to once per second. That throttled work finalizes prepared kills, retries
 * unresolved ones, spawns bosses, runs boss skills and schedules respawns. A kill is first settled
 * by PrepareKilledAsync. If the apply fails, the ledger source is probed: a committed source is
 * adopted, a missing one rolls back, and a failed probe is frozen as an unknown kill that
 * ResolveUnknownDeathAsync later retries under reservation keys. FinalizePreparedAsync then
 * publishes the death in stages that can be retried, while OnDealt and OnTaken keep the per-role
 * stats that the static ranking helpers use.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class MvpService : IGameTicker
{
    /// <summary>
    /// Deadlines are checked on every tick. Everything after the _sinceCheck gate runs at most once
    /// per accumulated second.
    /// </summary>
    public void Tick(GameTime time)
    {
        // The global and per-line states are copied into an array, so the loop walks a fixed
        // snapshot while detached tasks run.
        var states = States().Values
            .Concat(_lineStates.Values.SelectMany(static line => line.Values))
            .ToArray();
        for (var i = 0; i < states.Length; i++)
        {
            var st = states[i];
            if (st.Retired || st.Deadlines.Count == 0)
                continue;
            // Due deadlines are copied before they are removed, so each one is scheduled once and
            // never seen again on a later tick.
            var due = st.Deadlines.Where(d => d.Due <= _loop.Now).ToArray();
            st.Deadlines.RemoveAll(d => d.Due <= _loop.Now);
            for (var j = 0; j < due.Length; j++)
            {
                var deadline = due[j];
                // Pending is raised before the detached task exists and is lowered in its finally.
                // The state therefore counts as busy until the deadline task ends, even if it
                // throws.
                st.Pending++;
                _loop.TrackRuntimeDetached("MVP deadline", async () =>
                {
                    try { await deadline.Task(); }
                    finally { EndPending(st); }
                });
            }
        }

        _sinceCheck += time.Delta;
        // With 50 ms deltas, the code below runs on about every 20th tick. Any time beyond one
        // second is dropped rather than carried over.
        if (_sinceCheck < TimeSpan.FromSeconds(1)) return;
        _sinceCheck = TimeSpan.Zero;
        var now = MonsterService.NowMs;

        // Only prepared kills whose boss is already dead are finalized here. Retired states and
        // kills already being finalized are skipped.
        foreach (var (monster, prepared) in _preparedKills.ToArray())
        {
            if (!monster.Dead || prepared.State.Retired || prepared.Finalizing) continue;
            _loop.TrackRuntimeDetached("MVP finalize committed death",
                () => FinalizePreparedAsync(monster));
        }

        foreach (var (monster, unknown) in _unknownKills.ToArray())
        {
            if (unknown.Resolving || unknown.State.Retired) continue;
            // Resolving is set before the task is queued, so the next one-second pass cannot start
            // a second resolution for the same kill. ResolveUnknownDeathAsync clears it in its
            // finally.
            unknown.Resolving = true;
            _loop.TrackRuntimeDetached("MVP resolve uncertain death",
                () => ResolveUnknownDeathAsync(monster, unknown));
        }

        foreach (var st in States().Values
                     .Concat(_lineStates.Values.SelectMany(static line => line.Values)))
        {
            if (st.Retired) continue;
            if (st.Phase == Romsg.MVP_STATE.Born && st.Unit == null && !st.Spawning)
                _loop.TrackRuntimeDetached("MVP spawn", () => SpawnAsync(st));
            else if (st.Phase == Romsg.MVP_STATE.Born && st.Unit is { Dead: false, Hp: > 0 } boss
                     && !_preparedKills.ContainsKey(boss)
                     && !_unknownKills.ContainsKey(boss)) TickBossSkills(st, boss, now);
            else if (st.Phase == Romsg.MVP_STATE.Reborn)
            {
                // The respawn time is the death time plus the refresh delay. For example,
                // StateTimeMs 100000 and RefreshMs 60000 give a due time of 160000, and the notice
                // goes out once now reaches 160000 minus NoticeBeforeMs.
                var due = st.StateTimeMs + st.Def.RefreshMs;
                if (!st.Noticed && now >= due - NoticeBeforeMs)
                {
                    st.Noticed = true;
                    // Only players with an uncancelled attachment, a role, no scene load in
                    // progress and the boss's world scene get the notice.
                    foreach (var p in _sessions.All().Where(p =>
                             p.Attachment is { Cancelled: false } && !p.SceneLoading && p.Role is not null
                             && p.WorldScene == st.Runtime.WorldScene))
                        _loop.PostOwned(p, () => NoticeAsync(p, st), "MVP notice");
                }
                // Transitioning is set before the respawn task is queued, so a slow respawn is not
                // started again on the next pass. A living unit blocks the respawn.
                if (now >= due && !st.Transitioning && st.Unit is not { Dead: false })
                {
                    st.Transitioning = true;
                    _loop.TrackRuntimeDetached("MVP respawn", () => RespawnAsync(st));
                }
            }
        }
    }

    private async Task SpawnAsync(State st)
    {
        // Nothing happens, and no flags are touched, when the state is retired or its map is not
        // in the world data.
        if (st.Retired || _worldData.Map(st.Def.MapId) is not { } map) return;
        st.Spawning = true;
        st.Pending++;
        try { await SpawnCoreAsync(st, map); }
        finally { st.Spawning = false; EndPending(st); }
    }

    private async Task SpawnCoreAsync(State st, MapWorld map)
    {
        // A point is chosen uniformly from all points of all spawn groups. Without any points, the
        // map's born point is used, or a default MapPoint if that is absent.
        var spawns = map.SpawnGroups.SelectMany(static g => g.Points).ToList();
        MapPoint at;
        if (spawns.Count > 0)
        {
            var spawn = spawns[_random.Next(spawns.Count)];
            at = new MapPoint(spawn.X, spawn.Y, spawn.Z, spawn.Face);
        }
        else
        {
            at = map.Born.GetValueOrDefault();
        }
        // The same value is passed for both hp arguments of SpawnSingleAsync.
        var hp = 10000;
        st.Unit = await _monsters.SpawnSingleAsync(
            st.Runtime, st.Def.NpcId, at, hp, hp);
        if (st.Unit is not null) st.Unit.SpecialsOwnedByMvp = true;
        // Retirement is checked after the await, because it can happen while the spawn is
        // suspended.
        if (st.Retired)
        {
            // Scene retirement won while shared spawning was suspended. Do not
            // expose the already-materialized boss or notice removed players.
            st.Unit = null;
            return;
        }
        if (st.Unit is null) return;
        // Fight tracking is reset only for a successful spawn: stats, first player, notice flag,
        // skill timers and the un-fight marker.
        st.Stats.Clear(); st.FirstPlayer = 0; st.Noticed = false;
        st.SkillReadyMs.Clear(); st.NextCastMs = st.LastFightMs = 0;
        st.UnFightApplied = false;
        _log.LogInformation("MVP {Cfg} ({Npc} {Name}) spawned on {Map} at {X:F0},{Z:F0}",
            st.Def.CfgId, st.Def.NpcId, NpcName(st.Def.NpcId), st.Def.MapId, st.Unit.X, st.Unit.Z);
        await BroadcastAsync(st.Runtime, RefreshMessage, NpcName(st.Def.NpcId), _data.MapName(st.Def.MapId));
    }

    /// <summary>
    /// Test hook that stops boss skills by setting SkillsStopped on the owning state.
    /// </summary>
    internal void StopSummonsAfterObservationForTest(MonsterUnit boss)
    {
        if (Owner(boss) is { } st) st.SkillsStopped = true;
    }

    private void OnDealt(GameSession s, MonsterUnit m, long damage)
    {
        // Settlement-prepared or unresolved bosses are immutable until their
        // ledger source is probed; later races must not alter frozen rankings.
        if (_preparedKills.ContainsKey(m) || _unknownKills.ContainsKey(m)) return;
        if (Owner(m) is not { } st || s.Role is not { } role) return;
        // createdStat and previousFirst are captured before StatOf and the FirstPlayer update.
        // RollbackUnpublishedLethal can then restore both if the kill does not commit.
        var createdStat = !st.Stats.ContainsKey(role.Id);
        var previousFirst = st.FirstPlayer;
        var stat = StatOf(st, role.Id);
        stat.Attack += damage;
        // FirstPlayer moves to this attacker when it is unset, when the recorded first player has
        // no session, or when that player is in another world scene.
        if (st.FirstPlayer == 0
            || _sessions.All().FirstOrDefault(p => p.Role?.Id == st.FirstPlayer) is not { } first
            || first.WorldScene != st.Runtime.WorldScene)
            st.FirstPlayer = role.Id;

        // A lethal hit is recorded so it can be rolled back if settlement
        // does not commit.
        if (m.Hp == 0)
            _unpublishedLethalHits[m] = (role.Id, damage, previousFirst, createdStat);
    }

    private void OnTaken(MonsterUnit m, GameSession p, long damage, bool lethal)
    {
        // Damage taken from the boss is added even while the boss is frozen, unlike dealt damage.
        if (Owner(m) is not { } st || p.Role is not { } role) return;
        var stat = StatOf(st, role.Id);
        stat.BeAttack += damage;
        if (lethal) stat.Dead++;
    }

    /// <summary>Removes the current death's provisional reward state.</summary>
    private void RollbackUnpublishedLethal(MonsterUnit m)
    {
        // The method does nothing when no lethal hit is recorded, when the boss has no owning
        // state, or when the killer's stat entry is gone.
        if (!_unpublishedLethalHits.Remove(m, out var recorded)
            || Owner(m) is not { } st || !st.Stats.TryGetValue(recorded.KillerId, out var stat))
        {
            return;
        }

        stat.Attack -= recorded.Damage;
        st.FirstPlayer = recorded.FirstPlayer;
        // The entry is removed only if the lethal hit created it and nothing else has been added
        // since. A player whose only hit was the rolled-back killing blow ends with all counters
        // at zero and is dropped.
        if (recorded.Created && stat.Attack == 0 && stat.BeAttack == 0
            && stat.Cure == 0 && stat.Dead == 0)
        {
            st.Stats.Remove(recorded.KillerId);
        }
    }

    private async Task PrepareKilledAsync(GameSession killer, MonsterUnit m, long beforeHp)
    {
        // The killer's role, attachment, scene generation and scene are captured before any await.
        // An unknown kill can then later publish against the session as it was at the kill.
        var killerRole = killer.Role;
        var killerAttachment = killer.Attachment;
        var killerSceneGeneration = killer.SceneGeneration;
        var killerWorldScene = killer.WorldScene;
        if (Owner(m) is not { } st) return;
        if (_preparedKills.ContainsKey(m)) return;
        if (_unknownKills.ContainsKey(m))
            throw new EventSettlementOutcomeUnknownException(
                "MVP settlement source is awaiting resolution.",
                new InvalidOperationException("Frozen source is unresolved."));

        var now = MonsterService.NowMs;
        // The source names config, line, boss uid and kill time. The same string is used for
        // settlement, probing and later resolution.
        var parentSource = $"mvp/kill/{st.Def.CfgId}/{st.Runtime.LineNumber}/{m.Uid}/{now}";
        var killerName = killerRole?.Name ?? "";
        st.Pending++;
        try
        {
            var obligations = await SettleKillAsync(
                parentSource, st, now, killerRole?.Id ?? 0);
            if (AfterSettlementCommitForTest is { } afterSettlementCommitForTest)
                await afterSettlementCommitForTest(parentSource);
            _preparedKills.Add(
                m,
                new PreparedKill
                {
                    State = st,
                    Obligations = obligations,
                    KillerName = killerName
                });
            // Once the settlement commits, the lethal hit is no longer a rollback candidate.
            _unpublishedLethalHits.Remove(m);
        }
        catch (Exception apply)
        {
            MvpSettlementSnapshot? committed;
            try
            {
                // After an apply fault, the probe decides the outcome: a non-null snapshot means
                // the settlement committed despite the error.
                committed = await ProbeSettlementAsync(parentSource);
            }
            catch (Exception readerFailure)
            {
                // When even the probe fails, everything needed to publish later is frozen. Tick's
                // one-second pass then retries resolution.
                _unknownKills[m] = new UnknownKill
                {
                    State = st,
                    Source = parentSource,
                    Killer = killer,
                    KillerRole = killerRole,
                    KillerAttachment = killerAttachment,
                    KillerSceneGeneration = killerSceneGeneration,
                    KillerWorldScene = killerWorldScene,
                    KillerName = killerName,
                    BeforeHp = beforeHp
                };
                _log.LogError(
                    readerFailure,
                    "MVP {Cfg} source probe failed; retaining frozen source {Source}", st.Def.CfgId,
                    parentSource);
                throw new EventSettlementOutcomeUnknownException(
                    "MVP settlement outcome is unresolved.",
                    new AggregateException(apply, readerFailure));
            }

            if (committed is not null)
            {
                AdoptCommittedSettlement(m, st, committed, killerName);
                _log.LogWarning(
                    apply,
                    "MVP {Cfg} settlement source committed; publishing frozen result after apply fault",
                    st.Def.CfgId);
                return;
            }
            // A probe that finds nothing means the settlement did not commit. The caller gets a
            // rolled-back exception.
            throw new EventSettlementRolledBackException(
                "MVP settlement did not commit.", apply);
        }
        finally
        {
            // EndPending runs on every path, balancing the Pending increment above, including the
            // early return and both throws.
            EndPending(st);
        }
    }

    private void AdoptCommittedSettlement(
        MonsterUnit m,
        State st,
        MvpSettlementSnapshot committed,
        string killerName)
    {
        // Use the probe's snapshot rather than the lost apply delegate's
        // values.
        st.Phase = Romsg.MVP_STATE.Reborn;
        // The reborn timer in Tick counts from the committed death time, not from when adoption
        // happened.
        st.StateTimeMs = committed.DeathMs;
        // Death times are de-duplicated, and only the 20 most recent are kept by dropping the
        // oldest.
        if (!st.DeadMs.Contains(committed.DeathMs))
        {
            st.DeadMs.Add(committed.DeathMs);
            if (st.DeadMs.Count > 20) st.DeadMs.RemoveAt(0);
        }
        // Max keeps _lastDeath from moving backwards if an older death is adopted late.
        _lastDeath[st.Def.CfgId] = Math.Max(
            _lastDeath.GetValueOrDefault(st.Def.CfgId), committed.DeathMs);
        // An existing prepared kill is never replaced, so its finalize progress flags are
        // preserved.
        if (!_preparedKills.ContainsKey(m))
        {
            _preparedKills[m] = new PreparedKill
            {
                State = st,
                Obligations = committed.Obligations,
                KillerName = killerName
            };
        }
        _unpublishedLethalHits.Remove(m);
    }

    private async Task<MvpSettlementSnapshot?> ProbeSettlementAsync(string source)
    {
        if (BeforeSettlementProbeForTest is { } beforeSettlementProbe)
            await beforeSettlementProbe(source);
        return await _accounts.ReadAsync<MvpSettlementSnapshot>(
            new MvpSettlementProbeReadPlan(source));
    }

    /// <summary>
    /// Re-probes only the exact frozen source. The committed transaction
    /// retains its captured killer snapshot for publication, while races to the
    /// source or spawn cooldown remain serialised under their natural keys.
    /// </summary>
    private async Task ResolveUnknownDeathAsync(MonsterUnit m, UnknownKill unknown)
    {
        var st = unknown.State;
        st.Pending++;
        try
        {
            // The invariant culture keeps the reservation key text the same on every machine.
            var cfgId = st.Def.CfgId.ToString(
                System.Globalization.CultureInfo.InvariantCulture);
            var keys = new List<ReservationKey>
            {
                ReservationKey.Entity("mvp_cooldown", cfgId, "state"),
                ReservationKey.Entity("mvp_settlement", unknown.Source, "state")
            };
            if (st.Runtime.LineNumber == 1)
                keys.Add(ReservationKey.Entity("mvp_state", cfgId, "state"));
            // Without an owner registry, no reservation is taken. A null using resource is allowed
            // and disposes nothing.
            using (_loop.Owners is { } owners
                ? await owners.EnterAsync("mvp/resolve-uncertain", [.. keys])
                : null)
            {
                var committed = await ProbeSettlementAsync(unknown.Source);
                // The attempt is dropped if the unknown entry was replaced or removed, or the
                // state was retired, while waiting for keys or the probe.
                if (!_unknownKills.TryGetValue(m, out var current) || current != unknown || st.Retired)
                    return;
                if (committed is null)
                {
                    // A settlement that never committed restores the boss's hp from before the hit
                    // and forgets the unknown kill.
                    _combat.RestoreUnpublishedLethalHit(m, unknown.BeforeHp);
                    _unknownKills.Remove(m);
                    return;
                }
                AdoptCommittedSettlement(m, st, committed, unknown.KillerName);
            }

            // The reward commit and publication run after the reservation scope ends, using the
            // frozen killer snapshot.
            await _combat.CommitRetainedLethalRewardAsync(
                unknown.Killer,
                unknown.KillerRole,
                unknown.KillerAttachment,
                unknown.KillerSceneGeneration,
                unknown.KillerWorldScene,
                m,
                unknown.BeforeHp);
            if (BeforeRetainedPublicationForTest is { } beforeRetainedPublication)
                await beforeRetainedPublication(unknown.Source);
            await _combat.PublishRetainedLethalHitAsync(
                unknown.Killer,
                unknown.KillerRole,
                unknown.KillerAttachment,
                unknown.KillerSceneGeneration,
                unknown.KillerWorldScene,
                m);
            _unknownKills.Remove(m);
        }
        catch (Exception failure)
        {
            // A dead boss does not keep a permanent recovery entry.
            if (m.Dead) _unknownKills.Remove(m);
            _log.LogError(
                failure,
                "MVP frozen source {Source} recovery remains pending", unknown.Source);
        }
        finally
        {
            // Resolving is cleared on every exit, so Tick can try again.
            unknown.Resolving = false;
            EndPending(st);
        }
    }

    private async Task OnKilledAsync(GameSession killer, MonsterUnit m)
    {
        await FinalizePreparedAsync(m);
    }

    private async Task FinalizePreparedAsync(MonsterUnit m)
    {
        // A boss with an owning state but no prepared kill is an error. A boss owned by no MVP
        // state is ignored.
        if (!_preparedKills.TryGetValue(m, out var prepared))
        {
            if (Owner(m) is not null)
                throw new InvalidOperationException("MVP death was published without a frozen settlement.");
            return;
        }
        // This guards against overlapping finalization from OnKilledAsync and Tick.
        if (prepared.Finalizing) return;

        prepared.Finalizing = true;
        var st = prepared.State;
        st.Pending++;
        try
        {
            // Despawn before publication so its visible/AI work cannot race
            // the reborn timer. A later throw keeps the prepared ledger.
            st.Unit = null;
            // Pending deadlines tied to this boss are dropped, so they cannot run after it is
            // gone.
            st.Deadlines.RemoveAll(d => ReferenceEquals(d.Boss, m));
            await ClearAddsAsync(st);

            // Each stage sets its flag only after it completes. If a later stage throws, the retry
            // from Tick skips the finished stages and resumes where it failed.
            if (!prepared.DeathBroadcastSent)
            {
                await BroadcastAsync(
                    st.Runtime, DieMessage, NpcName(st.Def.NpcId), prepared.KillerName);
                prepared.DeathBroadcastSent = true;
            }

            if (!prepared.DeliveryAttempted)
            {
                // Obligations go only to recipients with a current session. Recipients who are
                // offline get no delivery attempt here.
                await RoleFanout.EachAsync(
                    prepared.Obligations
                        .Select(r => _sessions.All().FirstOrDefault(
                            s => s.Role?.Id == r.PlayerId))
                        .Where(static s => s is not null)
                        .Cast<GameSession>(),
                    TryDeliverPendingAsync);
                prepared.DeliveryAttempted = true;
            }

            if (!prepared.DeadNoticeSent)
            {
                await RoleFanout.EachAsync(
                    _sessions.All().Where(p =>
                        p.Role is not null && p.WorldScene == st.Runtime.WorldScene),
                    p => p.SendGameAsync(
                        DeadNotify, new MVPDeadNotify { CfgId = st.Def.CfgId }));
                prepared.DeadNoticeSent = true;
            }
            _log.LogInformation(
                "MVP {Cfg} killed by {Name}; {Count} participant(s)", st.Def.CfgId, prepared.KillerName,
                st.Stats.Count);
            // The prepared kill is removed only after every stage succeeds. Any failure leaves it
            // for retry.
            _preparedKills.Remove(m);
        }
        finally
        {
            // Finalizing is cleared even after a failure, otherwise Tick would skip this kill
            // forever.
            prepared.Finalizing = false;
            EndPending(st);
        }
    }

    /// <summary>
    /// Players with team 0 are keyed by their negated id so each forms its own group. Example: a
    /// team with score 1000 and two capped members, where decayPercent(2) is 50, scores 500 and is
    /// marked decayed. Scores of zero or below are not scaled, and the level comes from the group's
    /// first player.
    /// </summary>
    internal static List<RankedTeam> RankTeams(
        IEnumerable<(long Id, long Team, long Level, long Score)> players,
        Func<long, bool> capped, Func<int, int> decayPercent) =>
        players.GroupBy(p => p.Team != 0 ? p.Team : -p.Id)
            .Select(g =>
            {
                var ids = g.Select(p => p.Id).ToList();
                var raw = g.Sum(p => p.Score);
                var percent = decayPercent(ids.Count(capped));
                return new RankedTeam(
                    g.Key, g.First().Level, ids,
                    raw > 0 ? raw * percent / 100 : raw,
                    percent < 100);
            })
            .OrderByDescending(t => t.Score)
            .ToList();

    /// <summary>
    /// Missing config, a non-array value or no capped members gives 100. Otherwise the schedule is
    /// sorted in descending order and indexed by capped minus one, clamped to the last entry.
    /// Example: [80,100,50] sorts to [100,80,50], so capped 2 gives 80 and capped 5 gives 50.
    /// Non-numeric entries count as 100.
    /// </summary>
    internal static int DecayPercent(GameData data, int capped)
    {
        if (capped <= 0 || !data.Table("PublicParamConfig")
                .TryGetValue("RewardDecayRatio", out var values)
            || values.ValueKind != JsonValueKind.Array) return 100;
        var schedule = values.EnumerateArray()
            .Select(v => (int)(GameData.Number(v) ?? 100))
            .OrderByDescending(static v => v).ToArray();
        return schedule.Length == 0
            ? 100 : schedule[Math.Min(capped, schedule.Length) - 1];
    }
}
