/*
 * Handles three dungeon flows. It records the final kill of the last wave so the attempt's
 * obligations can be frozen, rolling back partial tallies if that freeze fails. It reissues one
 * buff on a scene actor, and it checks and performs player revives against per-role limits and
 * auto-revive times. It also draws a random dungeon for a group and enters it after a delay. The
 * kill path and revive path share the per-attempt state returned by Active, and the kill path
 * serialises the freeze through that attempt's FreezeGate.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Text.Json;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>
    /// Runs only for a kill in the final wave of a live, non-guild attempt, while no spawn or
    /// advance is in progress. The first pass without the lock filters out kills that cannot finish
    /// the wave; the pass under FreezeGate repeats the checks, because another kill may freeze the
    /// attempt while this one waits.
    /// </summary>
    private async Task OnTerminalKillAsync(MonsterUnit monster, GameSession killer)
    {
        var a = Active(killer);
        if (a is null || a.GuildChallenge is not null || monster.InstanceId != a.Room.Id ||
            !a.Room.Monsters.Contains(monster) || a.Spawning || a.Advancing || a.Wave + 1 != a.Plan.Waves.Count)
            return;
        var killerRole = (killer.Role ?? throw new OperationCanceledException("Dungeon killer detached before terminal freeze.")).Id;
        var attachment = killer.Attachment ?? throw new OperationCanceledException("Dungeon killer has no terminal attachment.");
        if (a.ObligationsFrozen)
        {
            if (a.Precounted.Contains(monster.Uid))
            {
                if (a.TerminalKillerRole != killerRole || a.TerminalKillerAttachment != attachment || attachment.Cancelled)
                    throw new OperationCanceledException("Dungeon terminal killer changed.");
                StageActivation(a, monster);
            }
            return;
        }
        if (a.Killed.Contains(monster.Uid)) return;
        // The dying set is this monster plus any dead monsters not yet recorded. For example, with
        // Spawned = 10, eight in Killed and one other unrecorded corpse, 8 + 2 = 10, so this kill
        // is terminal.
        var dying = a.Room.Monsters.Where(m => m == monster || m.Dead && !a.Killed.Contains(m.Uid)).ToArray();
        if (a.Killed.Count + dying.Length != a.Spawned) return;

        // Everything after this wait sees a consistent Killed and Precounted state, and the
        // finally block releases the gate on every exit path.
        await a.FreezeGate.WaitAsync();
        try
        {
            // The killer's role or attachment may have changed during the wait, so it is compared
            // again with the values captured before it; a mismatch aborts the kill rather than
            // crediting a different session.
            if (killer.Role?.Id != killerRole || killer.Attachment != attachment || attachment.Cancelled || Active(killer) != a)
                throw new OperationCanceledException("Dungeon killer detached before terminal freeze admission.");
            if (a.ObligationsFrozen)
            {
                StageActivation(a, monster);
                return;
            }
            dying = a.Room.Monsters.Where(m => m == monster || m.Dead && !a.Killed.Contains(m.Uid)).ToArray();
            if (a.Killed.Count + dying.Length != a.Spawned) return;
            var counted = new List<(MonsterUnit Monster, Romsg.RoleStatisticsInfo Stats)>();
            try
            {
                foreach (var m in dying)
                {
                    // Only the monster just struck is credited to the killer; other corpses go to
                    // their stored RewardRecipient, which must be a participant that has a Stats
                    // entry.
                    var recipient = m == monster ? killerRole : m.RewardRecipient;
                    if (recipient == 0 || !a.Stats.TryGetValue(recipient, out var stats))
                        throw new InvalidOperationException("Durable dungeon kill has no participant recipient.");
                    // A failed Add means another path already recorded this monster, so the tally
                    // is abandoned and unwound by the catch below.
                    if (!a.Killed.Add(m.Uid) || !a.Precounted.Add(m.Uid))
                        throw new InvalidOperationException("Dungeon terminal kill count changed during freeze.");
                    counted.Add((m, stats));
                    if (!stats.KillNpcData.TryGetValue(m.Template.NpcId, out var kills))
                        stats.KillNpcData[m.Template.NpcId] = kills = new Romsg.ExtraValueData();
                    kills.LongValue++;
                }
                a.TerminalMonster = monster;
                a.TerminalKillerRole = killerRole;
                a.TerminalKillerAttachment = attachment;
                // The reward source is created only once per monster, so a retried terminal kill
                // reuses the same key.
                monster.RewardSource ??= new RewardSourceId(_character.RewardRealmId, RewardSourceId.ProcessRun, monster.SpawnGeneration);
                a.TerminalKillSource = monster.RewardSource.Key;
                var hook = AfterTerminalKillsPrecountedForTest;
                if (hook != null) await hook(a);
                // The flag passed here is true when the kill lands before the plan's DurationMs
                // has elapsed since StartedAt.
                await FreezeLockedAsync(a, _loop.Now - a.StartedAt < TimeSpan.FromMilliseconds(a.Plan.DurationMs), a.TerminalKillSource);
            }
            catch
            {
                // If the freeze never completed, each counted kill is taken back: its counter is
                // decremented, its entry is removed when it reaches zero, and the terminal fields
                // are cleared. This lets a later kill attempt the freeze from a clean state. Once
                // frozen, the counts stand.
                if (!a.ObligationsFrozen)
                {
                    foreach (var (m, stats) in counted)
                    {
                        var kills = stats.KillNpcData[m.Template.NpcId];
                        kills.LongValue--;
                        if (kills.LongValue == 0) stats.KillNpcData.Remove(m.Template.NpcId);
                        a.Precounted.Remove(m.Uid);
                        a.Killed.Remove(m.Uid);
                    }
                    a.TerminalMonster = null;
                    a.TerminalKillerRole = 0;
                    a.TerminalKillerAttachment = null;
                    a.TerminalKillSource = null;
                }
                throw;
            }
            StageActivation(a, monster);
        }
        finally
        {
            a.FreezeGate.Release();
        }
    }

    /// <summary>
    /// Reapplies one buff by first setting every other buff and then setting them again with this
    /// one appended. For example, buffs 3, 7, 9 with buff 7 become 3, 9 and then 3, 9, 7.
    /// </summary>
    private async Task RefreshActorBuffAsync(int buff, SceneActorUnit target)
    {
        var others = target.Buffs.Select(b => b.ConfigId).Where(id => id != buff).ToArray();
        await SetActorBuffsAsync(target, others);
        await SetActorBuffsAsync(target, [.. others, buff]);
    }

    public async Task ReviveAsync(GameSession s, Romsg.EntityReliveReq req)
    {
        // Resolve the target attempt before consulting the service singleton.
        // A stale/concurrent revive for an older attempt must not mutate the
        // current Attempt just because this service happens to own both.
        var a = Active(s);
        var roleId = s.Role?.Id ?? 0;
        var autoAt = a?.AutoReviveAt.GetValueOrDefault(roleId) ?? 0;
        // The checks run in order and the first failure decides the nonzero result: the player is
        // not dead, there is no attempt or role, the request carries non-default fields, a revive
        // is already running, or the auto-revive time has not been reached. When there is no
        // auto-revive time, the per-role limit applies unless ImmediateRevive allows the revive
        // anyway.
        var result = !s.Dead ? ErrorCodes.TargetAlive
            : a is null || s.Role is null ? 28
            : req.ReviveParam != 0 || req.Type != default || req.ReqType != default ? 82
            : a.Reviving.Contains(s) ? 28
            : autoAt > 0
                ? _clock.GetUtcNow().ToUnixTimeSeconds() < autoAt ? 28 : 0
                : !ImmediateRevive(a) && a.RevivesUsed.GetValueOrDefault(roleId) >= ReviveLimit(a) ? 28 : 0;
        // Combat gets a final claim; if it refuses, the code reports alive or not-allowed
        // according to the player's current Dead state.
        if (result == 0 && !_combat.TryClaimRevive(s)) result = s.Dead ? 28 : ErrorCodes.TargetAlive;
        if (result != 0)
        {
            await s.SendGameAsync(CombatService.Relive, new Romsg.EntityReliveAck
            { Result = result, EntityID = (ulong)(s.Role?.Id ?? 0) });
            return;
        }
        a!.Reviving.Add(s);
        // Only manual revives under a limit are counted, and the counter rises inside the callback
        // passed to ReviveClaimedAsync.
        var counted = autoAt == 0 && !ImmediateRevive(a);
        try
        {
            await _combat.ReviveClaimedAsync(s, () => { if (counted) a.RevivesUsed[roleId] = a.RevivesUsed.GetValueOrDefault(roleId) + 1; });
        }
        finally { a.Reviving.Remove(s); }
        await SendReviveInfoAsync(s, a);
    }

    /// <summary>
    /// Picks a dungeon from the random pool, tells every member both the origin and the drawn
    /// dungeon, then enters the drawn one after a delay.
    /// </summary>
    private async Task RollAsync(GameSession[] members, long leader, long team, bool matched, DungeonCatalog.Plan origin)
    {
        var slots = RandomPool(origin, members);
        // With an empty pool the origin plan itself is used, wrapped in a RandomOrigin built from
        // its Multi and Boss values, which must then be set.
        var drawn = slots.Count <= 0
            ? origin with { Origin = new DungeonCatalog.RandomOrigin(origin.Multi!.Value, origin.Boss!.Value, origin.Mark) }
            : slots[System.Random.Shared.Next(slots.Count)];
        var enter = _clock.GetUtcNow().ToUnixTimeSeconds() + RandomSeconds();
        var notify = new Romsg.RandomDungeonNotify
        {
            EnterTime = enter,
            Origin = new Romsg.MultiDungeonInfo
            {
                MultiDungeonId = origin.MultiId,
                MarkId = origin.Mark
            },
            Random = new Romsg.MultiDungeonInfo
            {
                MultiDungeonId = drawn.MultiId,
                MarkId = drawn.Mark
            }
        };
        // Members stay in _rolling until entry; they are removed only if EnterAsync returns 0.
        foreach (var m in members) _rolling.Add(m);
        await Task.WhenAll(members.Select(m => m.SendGameAsync(RandomDungeon, notify)));
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(RandomSeconds()), async () =>
        {
            var entered = await EnterAsync(members, leader, team, matched, drawn);
            if (entered == 0)
                foreach (var m in members) _rolling.Remove(m);
        }, "RollAsync");
    }
}
