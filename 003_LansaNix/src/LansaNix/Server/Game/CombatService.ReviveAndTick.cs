/*
 * Coordinates Revive and runs the periodic combat tick. For Revive, TryClaimRevive reserves a dead
 * session and CommitReviveClaim restores HP/SP and clears the dead state. ReviveClaimedAsync sends
 * the acknowledgement, publishes the Revive, and releases the claim in its finally block, which
 * wakes any task returned by WaitForReviveAvailabilityAsync. Tick walks every session: it queues
 * skill-object timers and due swings, drops stale attacks and combat status, clears idle monsters'
 * fight status, then staggers regeneration across time slots. Cast resolution dispatches each
 * landed skill to one handler, and SelectEnemies with its helpers picks the monsters that a cast
 * hits.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Panel;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>Completes once no death publication or Revive claim is pending for the session.</summary>
    public Task WaitForReviveAvailabilityAsync(GameSession p)
    {
        // The _reviveClaims lock guards _deathPublications, _reviveClaims and
        // _reviveAvailabilityWaiters together, and every method here that touches them takes the
        // same lock.
        lock (_reviveClaims)
        {
            if (!_deathPublications.Contains(p) && !_reviveClaims.Contains(p))
                return Task.CompletedTask;
            // One TaskCompletionSource per session is shared by all concurrent waiters;
            // RunContinuationsAsynchronously stops awaiting code from running synchronously inside
            // the TrySetResult that completes it.
            if (!_reviveAvailabilityWaiters.TryGetValue(p, out var source))
                _reviveAvailabilityWaiters[p] = source = new(
                    TaskCreationOptions.RunContinuationsAsynchronously);
            return source.Task;
        }
    }

    /// <summary>Releases waiters only once no death publication or claim remains. The caller
    /// must hold the claim lock.</summary>
    private TaskCompletionSource? TakeReviveAvailabilityWaiter(GameSession p)
    {
        // Yields null while either set still holds the session. Otherwise it removes and returns
        // the waiter, so the next wait starts a fresh source instead of reusing a completed one.
        return _deathPublications.Contains(p) || _reviveClaims.Contains(p)
            || !_reviveAvailabilityWaiters.Remove(p, out var source) ? null : source;
    }

    /// <summary>Lets one already-dead GameSession claim its Revive. The first caller
    /// wins; a duplicate claim fails.</summary>
    public bool TryClaimRevive(GameSession p)
    {
        // HashSet.Add returns false when the session is already present, which makes a second
        // concurrent claim fail; a pending death publication also blocks the claim.
        lock (_reviveClaims) return p.Dead && !_deathPublications.Contains(p) && _reviveClaims.Add(p);
    }

    /// <summary>Returns a claimed Revive to definitively dead if the transfer cannot begin.</summary>
    public void ReleaseReviveClaim(GameSession p)
    {
        // The waiter is taken under the lock but completed after leaving it, so resumed waiters
        // never run while the lock is held.
        TaskCompletionSource? waiter;
        lock (_reviveClaims)
        {
            _reviveClaims.Remove(p);
            waiter = TakeReviveAvailabilityWaiter(p);
        }
        waiter?.TrySetResult();
    }

    /// <summary>Commits a claimed Revive: restores HP/SP at the given rates out of 10000,
    /// clears the dead state and revive source, and refreshes the character.</summary>
    public bool CommitReviveClaim(GameSession p,
        long hpRate = 10000, long spRate = 10000)
    {
        lock (_reviveClaims)
        {
            // Fails when the claim was never taken or the session is no longer dead, so a claim
            // can commit only once.
            if (!_reviveClaims.Contains(p) || !p.Dead) return false;
            var stats = _character.Stats(p);
            // Both rates are clamped to 0..10000. A stat of 5000 with hpRate 3000 gives
            // 5000*3000/10000 = 1500; hpRate 0 still yields 1 HP because of Math.Max, while SP may
            // end at 0.
            p.CurrentHp = Math.Max(1, stats[(int)StatId.HpPercent] * Math.Clamp(hpRate, 0, 10000) / 10000);
            p.CurrentSp = stats[(int)StatId.SpPercent] * Math.Clamp(spRate, 0, 10000) / 10000;
            p.Dead = false;
            p.WorldState.ReviveSource = 0;
            p.WorldState.ReviveExpiresMs = 0;
            // Clear death presentation before returning the victim to its Revive place.
            _character.Refresh(p);
            return true;
        }
    }

    /// <summary>Claims and commits a Revive; a failed claim answers 28 for a dead session
    /// and 551 otherwise.</summary>
    public async Task<bool> ReviveAsync(GameSession p, EntityReliveReq req)
    {
        if (!TryClaimRevive(p))
        {
            // A failed claim on a dead session means another claim or a death publication is
            // pending, answered with 28; a live session gets 551.
            await p.SendGameAsync(Relive,
                new EntityReliveAck { Result = p.Dead ? 28 : 551, EntityID = (ulong)p.Role!.Id });
            return false;
        }
        return await ReviveClaimedAsync(p);
    }

    /// <summary>Revives a claimed, already-Dead session, restores HP/SP from live stats, sends the
    /// relive acknowledgement, then publishes the Revive at the map's revive or born point.</summary>
    public async Task<bool> ReviveClaimedAsync(GameSession p, Action? onCommitted = null)
    {
        try
        {
            // onCommitted runs only after a successful commit and before the acknowledgement is
            // sent.
            var committed = CommitReviveClaim(p);
            if (committed) onCommitted?.Invoke();
            await p.SendGameAsync(Relive,
                new EntityReliveAck { Result = committed ? 0 : 551, EntityID = (ulong)p.Role!.Id });
            if (!committed) return false;
            var m = _worldData.Map(p.SceneEntry);
            // The map's revive point wins over its born point; an unknown map passes null and the
            // session stays where it is.
            await PublishReviveAsync(p, m?.Revive ?? m?.Born);
            return true;
        }
        finally { ReleaseReviveClaim(p); }
    }

    /// <summary>
    /// Publishes the revived state step by step. Role is re-read after every await, and publication
    /// stops at the first step that finds it null.
    /// </summary>
    public async Task PublishReviveAsync(GameSession p, MapPoint? point = null)
    {
        if (p.Role is null) return;
        await PublishLifeStateAsync(p);
        // Optional probe awaited between the life-state broadcast and the teleport.
        var probe = ReviveBroadcastedForTest;
        if (probe is not null) await probe(p);
        if (p.Role is null) return;
        if (point is { } back) await _scene.TeleportInMapAsync(p, back);
        if (p.Role is null) return;
        await _character.SetHpSpAsync(p, null, null);
        if (p.Role is null) return;
        await p.SendGameAsync(ReviveInfo,
            new SyncClientPlayerReviveInfoNtf { BDead = p.Dead, SceneEntry = p.SceneEntry });
        if (p.Role is null) return;
        await RefreshRevivedAsync(p);
    }

    internal async Task RefreshRevivedAsync(GameSession p)
    {
        // PlayerRevived handlers are awaited one after another in list order.
        foreach (var publish in PlayerRevived) await publish(p);
    }

    public void Tick(GameTime time)
    {
        // Read once so every comparison in this tick uses the same time.
        var now = Now;
        TickEventPvP(now);
        foreach (var s in _sessions.All())
        {
            if (s.Role is null || s.Progress is null) continue;
            // Owned skill objects each get their own timer pass.
            if (s.SkillObjects.Count > 0)
            {
                // ToArray takes a snapshot, so detached work that changes SkillObjects does not
                // disturb this loop.
                foreach (var unit in s.SkillObjects.ToArray())
                {
                    // Detached work is tracked by the loop but not awaited, so Tick itself never
                    // blocks on network sends.
                    _loop.TrackRuntimeDetached("skill object tick", () => TickSkillObjectAsync(s, unit));
                }
            }

            var attack = s.Attack;
            if (attack is not null && !s.Dead && now >= attack.NextSwingMs)
            {
                // The out-of-reach timer starts on the first tick beyond reach and resets when the
                // target is back in reach or no skill row resolves. If the target leaves reach at
                // now=1000, the attack is dropped once now-1000 exceeds AttackOutOfReachMs.
                var outOfReach = false;
                if (EffectiveSkillRow(s, attack.SkillId) is { } reachRow)
                {
                    var maximumReach = Range(reachRow)
                        + attack.Target.Template.DamageRadius
                        + ChargeStopShort;
                    if (MonsterService.Distance(attack.Target, s) > maximumReach)
                    {
                        if (attack.OutOfReachSinceMs == 0) attack.OutOfReachSinceMs = now;
                        outOfReach = now - attack.OutOfReachSinceMs > AttackOutOfReachMs;
                    }
                    else attack.OutOfReachSinceMs = 0;
                }
                else attack.OutOfReachSinceMs = 0;
                // Besides the reach timer, the attack is also dropped during scene loading, when
                // the target can no longer be hit, or beyond 30 units whatever the skill's reach.
                if (outOfReach || s.SceneLoading || !CanHitMonster(s, attack.Target) ||
                    MonsterService.Distance(attack.Target, s) > 30f)
                {
                    s.Attack = null;
                    // A swing tied to the current cast only stops steering; any other swing sends
                    // a skill end.
                    if (s.SkillCast?.Request.SkillId == attack.SkillId)
                        // The swing belongs to an in-progress cast; keep its record and stop its steering.
                        _loop.TrackRuntimeDetached("cast cancellation", () => StopChantSteeringAsync(s));
                    else
                        _loop.TrackRuntimeDetached("skill end send", () => SendSkillEndAsync(s, attack.SkillId));
                }
                else if (SwingPlayedOut(s.SkillCast, now) &&
                         EffectiveSkillRow(s, attack.SkillId) is { } combatRow &&
                         MonsterService.Distance(attack.Target, s) <= Range(combatRow)
                             + attack.Target.Template.DamageRadius + ChargeStopShort)
                {
                    _character.ReuseStatsInThisWork(s);
                    // NextSwingMs is advanced before the detached resolution is queued, so the
                    // next tick cannot schedule the same swing twice.
                    attack.NextSwingMs = NextSwing(attack.NextSwingMs, now, SkillMs(s, combatRow));
                    _loop.TrackRuntimeDetached("combat swing",
                        () => ResolveSwingAsync(s, attack));
                }
            }
            // The fight bit clears after OutOfCombatMs without combat, and the change is sent to
            // the client.
            if ((s.StatusBits & FightBit) != 0 && now - s.LastCombatMs > OutOfCombatMs)
            {
                s.StatusBits &= ~FightBit;
                _loop.TrackRuntimeDetached("combat status send",
                    () => SendCombatStatusAsync(s, FightBit));
            }
        }
        if (_fightingMonsters.Count > 0)
        {
            // The filtered list is copied before removal, because removing from _fightingMonsters
            // while enumerating it would fail.
            foreach (var monster in _fightingMonsters.Where(m => m.BusyUntilMs <= now).ToArray())
            {
                _fightingMonsters.Remove(monster);
                if ((monster.StatusBits & FightBit) != 0)
                {
                    monster.StatusBits &= ~FightBit;
                    _loop.TrackRuntimeDetached("monster status send",
                        () => SendMonsterCombatAsync(monster, false));
                }
            }
        }
        // Slots count in units of GameLoop.TickInterval.Milliseconds; with 100 and now 12345 the
        // slot is 123.
        var slot = now / GameLoop.TickInterval.Milliseconds;
        // Regeneration runs at most once per slot even if Tick is called several times within it.
        if (slot == _regenSlot) return;
        var fullSlots = RegenIntervalMs / GameLoop.TickInterval.Milliseconds;
        // A pre-start tick jumps to the current phase. Later ticks can be
        // coarse and therefore grant the skipped slots too.
        var first = _regenSlot < 0 ? slot : Math.Max(_regenSlot + 1, slot - fullSlots + 1);
        _regenSlot = slot;
        // Interleave player slots across the regeneration interval.
        foreach (var s in _sessions.All())
        {
            if (s.Role is null) continue;
            // The double modulo keeps the phase non-negative: Id -7 with 30 slots gives -7, then
            // 23, then 23.
            var phase = ((s.Role.Id % fullSlots) + fullSlots) % fullSlots;
            // break stops after one regeneration per session even when several caught-up slots
            // match its phase.
            for (var catchUp = first; catchUp <= slot; catchUp++)
                if (catchUp % fullSlots == phase)
                {
                    _loop.TrackRuntimeDetached("combat regeneration",
                        () => RegenAsync(s));
                    break;
                }
        }
    }

    private async Task RegenAsync(GameSession s)
    {
        if (s.Role is null || s.Progress is null) return;
        // State is checked again after taking the character lock, because death or role loss may
        // happen while waiting for it.
        using var held = await CharacterService.Lock(s);
        if (s.Role is null || s.Progress is null || s.Dead || Now < s.NoRegenUntilMs) return;
        if (s.CurrentHp is null && s.CurrentSp is null) return;
        var stats = _character.Stats(s);
        // Nothing is sent when both HP and SP already reach their HpPercent and SpPercent stats.
        if (stats[(int)StatId.Hp] >= stats[(int)StatId.HpPercent]
            && stats[(int)StatId.Sp] >= stats[(int)StatId.SpPercent]) return;
        // Each rate is a flat recovery plus the stat times a ratio over OutOfCombatMs; with flat
        // 2, stat 1000 and ratio 500 it is 2 + 500000/OutOfCombatMs. Math.Max below grants at
        // least 1 point per call.
        var hpRate = stats[(int)StatId.HpReactiveRecovery] +
            stats[(int)StatId.HpPercent] *
            stats.Data.GetValueOrDefault((int)StatId.HpRatio) / OutOfCombatMs;
        var spRate = stats[(int)StatId.SpReactiveRecovery] +
            stats[(int)StatId.SpPercent] *
            (stats.Data.GetValueOrDefault((int)StatId.SpRatio) +
             stats.Data.GetValueOrDefault((int)StatId.SpPotionTime)) / OutOfCombatMs;
        await _character.SetHpSpAsync(s,
            stats[(int)StatId.Hp] + Math.Max(1, hpRate),
            stats[(int)StatId.Sp] + Math.Max(1, spRate));
    }

    /// <summary>Send to the actor and each viewer so every client shows the same cast,
    /// animation and floating number.</summary>
    private async Task ToPlayerAndViewersAsync(GameSession p, uint msgId, IMessage body)
    {
        var viewers = _world.Viewers(p);
        // With no viewers the message is sent directly; otherwise one PreparedMessage is built and
        // reused for the actor and every viewer.
        if (viewers.Count == 0) { await p.SendGameAsync(msgId, body); return; }
        var prepared = new PreparedMessage(msgId, body);
        await p.SendPreparedAsync(prepared);
        foreach (var viewer in viewers) await viewer.SendPreparedAsync(prepared);
    }

    internal int DamageBranch(GameSession s, MonsterUnit? monster, JsonElement row)
    {
        var branch = Script(row);
        // Only rows with a second damage parameter have an alternative branch.
        if (new SkillConfig(row).DamageParam1.Length <= 1) return 0;
        if (branch == "ShieldPress" || branch == "ShieldSpell" ||
            branch == "ShieldPresss1" ||
            branch == "EarthDrive" || branch == "Smite3") return monster is not null ? 1 : 0;
        if (branch == "Soul_Strike")
            return monster?.Template is { } soulTarget &&
                (soulTarget.Race == UndeadRace || soulTarget.Element == UndeadElement) ? 1 : 0;
        // Ambush takes the alternative branch only while the caster is stealthed.
        if (branch == "Ambush") return Stealthed(s) ? 1 : 0;
        if (branch == "ProtectionAttack" || branch == "ProtectionAttack2") return monster is not null ? 1 : 0;
        if (branch == "Magnus_Exorcismus" || branch == "Magnus_ExorcismusBD")
        {
            var template = monster?.Template;
            return template is not null && (template.Race is DemonRace or UndeadRace ||
                template.Element == ShadowElement || template.Element == UndeadElement) ? 1 : 0;
        }
        if (branch == "HolyCross")
            return TwoHandedSpear.Any(w => SkillParameterRules.Wields(s, _data, w)) ? 1 : 0;
        return 0;
    }

    private async Task ResolveCastAsync(GameSession s, ActiveSkillCast action)
    {
        var row = action.Row;
        // The cast map is checked again after each awaited handler, since a handler may move the
        // caster off the cast's map.
        if (!CurrentCastMap(s, action)) return;
        foreach (var land in CastLanded)
        {
            await land(s, row);
            if (!CurrentCastMap(s, action)) return;
        }
        // When the admit check returns non-null, OwnSkillLanded takes over the cast and ordinary
        // processing is skipped.
        if (OwnSkillLanded is not null && OwnSkillAdmit?.Invoke(s, action.Request.SkillId) is not null)
        {
            await OwnSkillLanded(s, row);
            return;
        }
        if (Script(row) == FlightTakeOffScript || Script(row) == FlightLandingScript)
        {
            await MountFlightSwitchAsync(s, action);
            return;
        }
        // Resurrection lands only when its target is still present, reachable and
        // bound to this same cast.
        if (IsResurrection(row))
        {
            var target = FindPlayer(s, action.Request.TargetId, true);
            // The cast lands only when the target is found, not loading, free of forbidden state
            // 16, bound to this cast id, and within range plus ChargeStopShort.
            if (target is null || target.SceneLoading || _buffs.HasForbidden(target, 16) ||
                s.WorldState.ResurrectionCastId != action.Id ||
                Distance(s.Position, target.Position) > Range(row) + ChargeStopShort)
                return;
            // Clearing the bound cast id stops the same cast from resurrecting twice.
            s.WorldState.ResurrectionCastId = 0;
            if (action.Request.SkillId == PublicSkill("WorldTreeSkillId"))
            {
                // The world-tree notice is sent only when the item revive reports success.
                if (ReviveItemSkill is not null && await ReviveItemSkill(s, target, row))
                    await _buffs.NotifyWorldTreeReviveAsync(s, target.Role!.Name);
            }
            else if (ReviveOffer is not null) await ReviveOffer(s, target, row);
            return;
        }
        if (EndureWhileCasting(Script(row)))
            await _buffs.AddAsync(s, EndureBuff, Math.Max(1, action.ActionMs), s.Role!.Id);
        // A placed-field script creates its owned object here and skips the
        // cast's ordinary damage.
        if (await TrySpawnSkillObjectAsync(s, action))
        {
            // Extra skills skip the CastResolved handlers; the others run until the caster leaves
            // the cast map.
            if (!action.Request.IsExtraSkill)
                foreach (var resolved in CastResolved)
                {
                    if (!CurrentCastMap(s, action)) break;
                    await resolved(s, action, Array.Empty<MonsterUnit>(), new SkillHitInfo());
                }
            return;
        }
        if (!CurrentCastMap(s, action)) return;
        await EndReadingAsync(s, action);
        // From here on the script decides the path, and the first matching handler ends the cast.
        if (ReturnsToShadow(s, row)) { await ReturnToShadowAsync(s, action); return; }
        if (Script(row) == "RetreatingShadows" || Script(row) == "RetreatingShadowsS1")
            LeaveShadow(s, action);
        await MoveCasterAsync(s, action);
        if (!CurrentCastMap(s, action)) return;
        if (await StartChannelAsync(s, action)) return;
        if (Script(row) == "VenomSplasher") { await PlantDynamiteAsync(s, action); return; }
        if (Script(row) == "BombSuicide1") { await EnergyReleaseAsync(s, action); return; }
        if (Script(row) == "AxeLeapAttack") { await HighEnergyTakeOffAsync(s, action); return; }
        if (Script(row) == "huixuanshizizhan")
        {
            await ApplyEffectsAsync(s, WithRow(action, await CrossRipperRowAsync(s, row)), action.Request.TargetPos ?? action.Origin);
            return;
        }
        await ApplyEffectsAsync(s, action, action.Request.TargetPos ?? action.Origin);
    }

    private async Task MountFlightSwitchAsync(GameSession s, ActiveSkillCast action)
    {
        var flight = MountFlightSwitch;
        if (flight is null) return;
        // Wait for the authored delay after the chant before switching.
        var authored = new SkillConfig(action.Row).LogicData is { Length: >= 2 } logic
            ? Math.Max(0, logic[1])
            : 0L;
        var delay = action.StartMs + action.ChantMs + authored - Now;
        var skill = action.Request.SkillId;
        var aimed = action.Request.TargetPos?.Clone();
        if (delay <= 0) await flight(s, skill, aimed);
        else ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(delay),
            () => Live(s, action) ? flight(s, skill, aimed) : Task.CompletedTask);
    }

    /// <summary>
    /// Radius comes from the second DescData entry, parsed with the invariant culture; other
    /// scripts or unparsable text give null.
    /// </summary>
    private static float? ChainRadius(JsonElement row) =>
        Script(row) == "ChainLightning" &&
        new SkillConfig(row).DescData is { Length: >= 2 } desc &&
        float.TryParse(desc[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var metres)
            ? metres
            : null;

    /// <summary>DESC flip skills: DESC1 width, DESC2 depth.</summary>
    private static bool InDashStrip(JsonElement row, ActiveSkillCast action, Vec3 point)
    {
        // FacingOffset splits the offset from the origin into along and across the facing. With
        // width 2 and depth 6, across 1.05 is inside and along 6.2 is outside; a missing entry
        // counts as 0, leaving only the 0.1 margins.
        var (along, across) = FacingOffset(point.X - action.Origin.X,
            point.Z - action.Origin.Z, action.Request.Face);
        var desc = new SkillConfig(row).DescData;
        double Metres(int i) => i < desc.Length && double.TryParse(desc[i],
            NumberStyles.Float, CultureInfo.InvariantCulture, out var m) ? m : 0;
        return Math.Abs(across) <= Metres(1) / 2 + 0.1
            && along >= -0.5 && along <= Metres(2) + 0.1;
    }

    /// <summary>An area skill with _iRelease=1 and a single zero range entry locks its
    /// selected target.</summary>
    internal static bool LocksItsTarget(JsonElement row)
    {
        var s = new SkillConfig(row);
        // The pattern [0L] requires exactly one Range entry, and it must be zero.
        return s.RangeType == SkillRelease.Area && s.Release == SkillRelease.Lock &&
               s.Range is [0L];
    }

    private List<MonsterUnit> SelectEnemies(GameSession s, ActiveSkillCast action, Vec3 center,
        float? radiusOverride = null)
    {
        var row = action.Row;
        // Targets named by text take precedence unless a radius override is given.
        if (radiusOverride is null && EnemiesByText(s, action, center) is { } textTargets) return textTargets;
        var config = new SkillConfig(row);
        // Trap scripts, BombSuicide1 and field skills have their own target caps; any other row
        // uses _iTargetMax, at least 1.
        var max = Script(row) is "LandMine" or "ClaymoreTrap" or "FreezingTrap" or "BlastMine"
            ? TrapTargets(row)
            : Script(row) == "BombSuicide1"
                ? int.Parse(config.DescData[2], CultureInfo.InvariantCulture)
                : ((FieldTargets(row) is var fieldMax and > 0)
                    ? fieldMax
                    : (int)Math.Max(1, GameData.Int(row, "_iTargetMax")));
        // The single-target path is taken for non-area rows, or for locking area rows with a
        // chosen target. It returns an empty list or one live, hittable monster with a matching
        // relation.
        if ((GameData.Int(row, "_iRangeType") != SkillRelease.Area &&
            !AreaDespiteRangeType(config)
            || LocksItsTarget(row) && action.Request.TargetId != 0) && radiusOverride is null)
        {
            var target = FindMonster(s.WorldScene, action.Request.TargetId);
            return target is null || target.Hp <= 0 ||
                !CanHitMonster(s, target) || !Relation(row, false, false, target.Template.Race, false) ? []
                : [target];
        }
        // Only dragged releases (7 and 8) centre on the aimed point. Other releases centre on the
        // caster's origin.
        if (radiusOverride is null && GameData.Int(row, "_iRelease") is not (SkillRelease.DragRect or SkillRelease.DragCircle))
            center = action.Origin;
        var height = GameData.Int(row, "_iAreaHeightRange") / 100f;
        var map = _world.Map(s.WorldScene);
        // Two scripts scan the whole map; all others scan near the centre within the area bound
        // plus 32.
        IEnumerable<WorldUnit> scan = Script(row) is "yingliu" or "yingliuS1" ? map.Units
            : map.Near(center.X, center.Z, (radiusOverride ?? AreaBound(row)) + 32f);
        // Candidates are ordered nearest first by squared distance, with Uid breaking ties so the
        // order is stable before taking max.
        return [.. scan.OfType<MonsterUnit>().Where(m => m.Hp > 0 && CanHitMonster(s, m) &&
                Relation(row, false, false, m.Template.Race, false) &&
                InsideArea(row, m, center, height))
            .OrderBy(m => (m.X - center.X) * (m.X - center.X)
                        + (m.Z - center.Z) * (m.Z - center.Z))
            .ThenBy(m => m.Uid).Take(max)];
    }

    /// <summary>
    /// Range values are divided by 100. Range [500, 200] gives reach 5 and radius 2, so the bound
    /// is 5+4+3=12; an empty Range gives 3+0+3=6.
    /// </summary>
    private static float AreaBound(JsonElement row)
    {
        var range = new SkillConfig(row).Range;
        var reach = (range.Length == 0 ? 300 : range[0]) / 100.0;
        var radius = Math.Max(range.ElementAtOrDefault(1), Math.Max(range.ElementAtOrDefault(3),
            range.ElementAtOrDefault(4))) / 100.0;
        // The bound must contain both the reach and each edge of the area.
        return (float)(reach + 2 * radius + 3);
    }

    internal List<MonsterUnit> MonstersInCastArea(GameSession s, ActiveSkillCast action) =>
        SelectEnemies(s, action, action.Request.TargetPos ?? action.Origin);

    /// <summary>
    /// Cleanse scripts read their kinds from _kLogicData and the two antidote scripts use kind 1;
    /// any other script returns none, so Cleanses never matches for it.
    /// </summary>
    internal static int[] CleanseKinds(JsonElement row) => Script(row) switch
    {
        "Cleanse" or "Cleanse2" =>
            [.. Numbers(row, "_kLogicData").Select(kind => (int)kind)],
        "PoisonBoom" or "jieduji" => [1],
        _ => [],
    };

    /// <summary>
    /// Only the first BuffCategory entry is compared. Kinds [1] match categories 1, 101 and 80, and
    /// only on dispersible buffs of type 2.
    /// </summary>
    internal static bool Cleanses(int[] kinds, BuffConfig buff) => buff.Type == 2 /* _iType 2: a negative buff */ &&
        buff.Disperse != 0 && buff.BuffCategory is [var kind, ..] &&
        kinds.Any(k => kind == k || kind == k + 100 || kind == k + 79);
}
