using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// MVP (HP-bar) NPC orchestration: the skills, summons, hazards and the two combat
/// phases their monster rows describe. All of it is a strict superset of the generic
/// combat path — an MVP without special data behaves exactly like any normal monster.
///
/// The AI row's `_iUnFightParam` says how long OUT of combat before the boss
/// un-readies and purges whatever it set up.
///
/// Summons and self-buffs land once the cast's action time has run out.
///
/// Skill cooldowns are per boss, started when a cast begins.
/// </summary>
public sealed partial class MvpService : IGameTicker
{
    private static FieldPlan FieldOf(GameData data, JsonElement row, JsonElement mark, int npc)
    {
        // Only the first `_kBuff2` tuple is used, taking the buff id from element 0 and the
        // duration from element 2. With no tuples, the default (0, 0) means no mark buff.
        var buff = BuffTuples(mark, "_kBuff2").FirstOrDefault();
        // The tick period comes from the third description parameter in seconds, so 1.5 gives 1500
        // ms. A missing or non-positive value gives 20000 ms.
        int tick = DescParam(row, 2) is > 0 and var seconds ? (int)(seconds * 1000) : 20_000;
        var cast = data.SkillTemplate(GameData.Int(row, "_iScriptShow"));
        // The damage radius is the script skill's attack range, or 5 when that is absent or not
        // positive.
        float radius = cast is { } c && c.TryGetProperty("m_fAtkRange", out var range) &&
                       GameData.Number(range) is > 0 and var value ? (float)value : 5f;
        return new FieldPlan(npc, (int)GameData.Int(mark, "_iID"), buff.Buff, buff.DurationMs,
            (int)Math.Max(1, GameData.Int(mark, "_iTargetMax")),
            Ints(mark, "_kRange").FirstOrDefault() / 100f, tick, 1000, radius);
    }

    // ---- skill casts -----------------------------------------------------

    private void TickBossSkills(State st, MonsterUnit boss, long now)
    {
        if (boss.Target is not null)
        {
            // In combat: the "unfight" clock restarts and the entrance purge re-arms. A
            // fight interrupted by return-home (or a whole separate engagement) must
            // run the entrance phase again, exactly once per engagement.
            if (st.LastFightMs == 0 && st.UnFightApplied)
            {
                st.UnFightApplied = false;
                _loop!.TrackRuntimeDetached("MVP back in combat", () => EnterCombatAsync(boss));
            }
            st.LastFightMs = now;
            if (st.SkillsStopped || now < st.NextCastMs || boss.BusyUntilMs > now) return;
            // Special plans are tried only once the boss's shared special timer has passed. The
            // first plan in list order whose own cooldown is up wins, and a skill with no entry
            // counts as ready at 0.
            var plan = now >= boss.NextSpecialMs
                ? Plans(st.Def.NpcId).FirstOrDefault(p => now >= st.SkillReadyMs.GetValueOrDefault(p.Skill))
                : null;
            if (plan is null)
            {
                _monsters!.TryBossSkill(boss, now);
                return;
            }
            // Cooldowns are at least one second. For example, CdMs 0 at now=10000 makes the skill
            // ready again at 11000.
            st.SkillReadyMs[plan.Skill] = now + Math.Max(1_000, plan.CdMs);
            // A cast occupies its whole action window (or the public cooldown, if longer),
            // so nothing else starts for the boss meanwhile.
            st.NextCastMs = now + Math.Max(plan.ActionMs, plan.PublicCdMs);
            // Pushes the generic special timer out too, so TryBossSkill cannot slip a normal
            // special in during this cast.
            boss.NextSpecialMs = Math.Max(boss.NextSpecialMs, st.NextCastMs);
            _loop!.TrackRuntimeDetached("MVP skill", () => CastAsync(st, boss, plan));
            return;
        }
        // Only a boss that has actually fought (LastFightMs > 0) can leave combat. The delay
        // counts from the last tick that had a target, so with the default 5000 ms, a boss that
        // last had a target at 12000 leaves combat at 17000 or later.
        if (st.LastFightMs > 0 && now - st.LastFightMs >= UnFight(boss.Template.NpcId).Delay)
        {
            // Zeroing LastFightMs together with setting UnFightApplied is what lets the in-combat
            // branch run the entrance phase exactly once on re-engagement.
            st.LastFightMs = 0;
            // A new engagement starts with every skill cooldown and the cast timer reset.
            st.SkillReadyMs.Clear();
            st.NextCastMs = 0;
            st.UnFightApplied = true;
            _loop!.TrackRuntimeDetached("MVP left combat", () => LeaveCombatAsync(st, boss));
        }
    }

    private async Task CastAsync(State st, MonsterUnit boss, BossSkillPlan plan)
    {
        // The State may already be bound to a new unit after a respawn. The st.Unit check drops
        // casts queued for an older boss.
        if (st.Retired || boss.Dead || boss.Hp <= 0 || st.Unit != boss) return;
        // Pending is raised for the cast's duration and lowered in the finally block, even if a
        // send or await throws.
        st.Pending++;
        try
        {
            var target = boss.Target;
            await _world!.ToUnitViewersAsync(boss, CombatService.UseInSkill, new UseInSkillInfo
            {
                SrcID = boss.Uid,
                SkillID = plan.Skill,
                TargetId = target?.Role?.Id ?? 0,
                TargetPos = plan.Kind == BossSkillKind.Field && target is not null
                    ? target.Position.Clone() : boss.Pos,
                Face = boss.Face,
                SkillMs = plan.ActionMs,
                StartTime = MonsterService.NowMs,
            });
            switch (plan.Kind)
            {
                case BossSkillKind.Summon:
                    Schedule(st, TimeSpan.FromMilliseconds(plan.ActionMs),
                        () => SummonAsync(st, boss, plan.Minions!), boss);
                    break;
                case BossSkillKind.Field:
                    await MarkAsync(st, boss, plan);
                    break;
                case BossSkillKind.SelfBuff:
                    Schedule(st, TimeSpan.FromMilliseconds(plan.ActionMs),
                        () => SelfBuffAsync(st, boss, plan), boss);
                    break;
            }
        }
        finally { EndPending(st); }
    }

    // ---- summons (Kabasaurus / Merlie) ------------------------------------

    private async Task SummonAsync(State st, MonsterUnit boss, MinionPlan plan)
    {
        // Gives up the whole summon if the boss retired or was replaced, or if the minion template
        // is unknown.
        if (st.Retired || boss.Dead || st.Unit != boss || _monsters!.Template(plan.Npc) is not { } template) return;
        var blastRow = plan.BlastSkill > 0 ? _data.Row("SkillConfig", plan.BlastSkill) : null;
        if (blastRow is not null)
            // A walking bomb has no brain: it stands wherever it pops up and waits out its
            // fuse.
            template = template with
            {
                SpeedCm = 0,
                AttackRange = 0,
                RoamDistance = 0,
            };
        for (int i = 0; i < plan.Count; i++)
        {
            if (st.Retired) break;
            // Spread them around the boss so a cluster isn't one stacked model.
            double a = _random.NextDouble() * Math.PI * 2;
            var at = new MapPoint(boss.X + (float)Math.Cos(a) * 3f, boss.Y, boss.Z + (float)Math.Sin(a) * 3f,
                boss.Face);
            // A failed single spawn is skipped, so fewer than Count minions can appear.
            if (await _monsters.SpawnSingleAsync(st.Runtime, plan.Npc, at, 10_000, 10_000,
                    template, true) is not { } m) continue;
            // Retirement can happen during the spawn await. The freshly spawned unit is then not
            // tracked in Minions.
            if (st.Retired) break;
            st.Minions.Add(m);
            if (blastRow is { } blast)
                // Bombs play the spawn skill and then wait out their fuse; they don't
                // chase (their walking speed is zero and they have no attack to get
                // into).
                await _world!.ToUnitViewersAsync(m, CombatService.UseInSkill, new UseInSkillInfo
                {
                    SrcID = m.Uid, SkillID = plan.BlastSkill, TargetPos = m.Pos, Face = m.Face,
                    SkillMs = (int)GameData.Int(blast, "_iActionTime"), StartTime = MonsterService.NowMs,
                });
            else if (boss.Target is { } foe)
                _monsters.Engage(m, foe);
            // Every minion, bomb or not, gets a deadline of LifeMs keyed to itself.
            // DespawnMinionAsync removes it again if the minion goes earlier.
            Schedule(st, TimeSpan.FromMilliseconds(plan.LifeMs),
                () => MinionLifeEndsAsync(st, m, plan), m);
        }
        _log.LogInformation("MVP {Cfg} summons {Count} x {Minion}", st.Def.CfgId, plan.Count, plan.Npc);
    }

    // Fuse up or time up: a bomb detonates on the nearest players inside its blast
    // radius through the minion's own skill-hit path, a minion with no blast leaves quietly.
    private async Task MinionLifeEndsAsync(State st, MonsterUnit m, MinionPlan plan)
    {
        if (!st.Retired && !m.Dead && m.Hp > 0 && plan.BlastSkill > 0 &&
            _data.Row("SkillConfig", plan.BlastSkill) is { } row)
        {
            var hit = _world!.PlayersIn(m.WorldScene)
                .Where(p => p.Role is not null && !p.Dead && MonsterService.Distance(m, p) <= plan.BlastRadius + 0.5f)
                .OrderBy(p => MonsterService.Distance(m, p))
                .Take(plan.BlastTargets)
                .ToArray();
            int hits = await _combat!.MonsterSkillHitAsync(m, row, hit, m.Uid);
            _log.LogInformation("MVP {Cfg} minion {Npc} explodes on {Hit} player(s)", st.Def.CfgId, m.Template.NpcId, hits);
        }
        await DespawnMinionAsync(st, m);
    }
    private async Task DespawnMinionAsync(State st, MonsterUnit m)
    {
        // KillAsync runs only for a live minion while the state is active. The list and deadline
        // cleanup always runs.
        if (!st.Retired && !m.Dead) await _monsters!.KillAsync(m);
        st.Minions.Remove(m);
        st.Deadlines.RemoveAll(d => d.Boss == m);
    }

    // ---- Lacrisights ------------------------------------------------------

    private async Task SelfBuffAsync(State st, MonsterUnit boss, BossSkillPlan plan)
    {
        if (st.Retired || boss.Dead || st.Unit != boss) return;
        // The boss is placed first, followed by every living minion. The array snapshot keeps the
        // loop independent of Minions changing while buffs are awaited.
        foreach (var u in st.Minions.Where(m => !m.Dead).Prepend(boss).ToArray())
            await _buffs!.AddSupportAsync(u, plan.Buff, plan.BuffMs, boss.Uid);
    }

    // ---- hazard fields (ground meteors / poison) --------------------------

    private async Task MarkAsync(State st, MonsterUnit boss, BossSkillPlan plan)
    {
        var spec = plan.Field!;
        // The skill's own warning buff lands on its targets.
        var marked = _world!.PlayersIn(boss.WorldScene)
            .Where(p => p.Role is not null && !p.Dead && !p.SceneLoading &&
                        MonsterService.Distance(boss, p) <= spec.SelectRadius)
            .OrderBy(p => MonsterService.Distance(boss, p))
            .Take(spec.Targets)
            .Select(p => (Session: p, Role: p.Role!, Generation: p.SceneGeneration))
            .ToArray();
        foreach (var (player, _, _) in marked)
        {
            if (spec.MarkBuff > 0)
                await _buffs!.AddAsync(player, spec.MarkBuff, spec.MarkMs, boss.Uid);
        }
        // A negative mark duration resolves the fields immediately.
        int warning = Math.Max(0, spec.MarkMs);
        Schedule(st, TimeSpan.FromMilliseconds(warning), async () =>
        {
            var row = _data.Row("SkillConfig", plan.Skill) is { } r ? r : (JsonElement?)null;
            if (st.Retired || boss.Dead || st.Unit != boss || row is null) return;
            foreach (var (player, role, generation) in marked)
            {
                if (player.Role != role || player.Dead || player.SceneLoading ||
                    player.SceneGeneration != generation || player.WorldScene != boss.WorldScene)
                    continue;
                // The field lands at the player's position when the warning ends, not where they
                // stood when marked.
                await SpawnFieldAsync(st, boss, plan, player.Position);
            }
        }, boss);
    }

    private async Task TickFieldAsync(State st, MonsterUnit boss, MvpFieldUnit field, BossSkillPlan plan)
    {
        if (field.Gone) return;
        var spec = plan.Field!;
        if (st.Retired || boss.Dead || st.Unit != boss ||
            _data.Row("SkillConfig", plan.Skill) is not { } row)
        { await RemoveFieldAsync(st, field); return; }
        var targets = _world!.PlayersIn(field.WorldScene)
            .Where(p => p.Role is not null && !p.Dead &&
                        MonsterService.Distance(field, p) <= spec.Radius)
            .ToArray();
        if (targets.Length > 0) await _combat!.MonsterSkillHitAsync(boss, row, targets, field.Uid);
        // Fields end before a tick would pass EndMs. For example, TickMs 1000 with 1500 ms left
        // gives one more tick, then the field is removed at the following check.
        if (MonsterService.NowMs + spec.TickMs > field.EndMs) await RemoveFieldAsync(st, field);
        else Schedule(st, TimeSpan.FromMilliseconds(spec.TickMs),
            () => TickFieldAsync(st, boss, field, plan), boss);
    }

    private async Task RemoveFieldAsync(State st, MvpFieldUnit field)
    {
        if (field.Gone) return;          // every destroyer converges on the gate
        // Setting Gone before any await keeps concurrent removals, and pending ticks, from acting
        // on the field twice.
        field.Gone = true;
        st.Fields.Remove(field);
        await _world!.RemoveUnitAsync(field);
    }

    // ---- boss-room state transitions --------------------------------------

    /// <summary>Everything the boss put in the room: summons, bombs, hazard objects.</summary>
    private async Task ClearAddsAsync(State st)
    {
        // Iterates over copies because DespawnMinionAsync and RemoveFieldAsync remove entries from
        // these same lists.
        foreach (var m in st.Minions.ToList()) await DespawnMinionAsync(st, m);
        foreach (var f in st.Fields.ToList()) await RemoveFieldAsync(st, f);
    }

    private async Task LeaveCombatAsync(State st, MonsterUnit boss)
    {
        if (st.Retired || boss.Dead || st.Unit != boss) return;
        // The boss may have picked up a target between the tick and this detached task. Re-arming
        // the flag here keeps the entrance phase from running for a purge that never happened.
        if (boss.Target is not null) { st.UnFightApplied = false; return; }
        st.Pending++;
        try
        {
            // MVP room exit purges boss-created objects, then applies the out-of-combat buff.
            // Permanent until the next engagement removes it.
            st.Deadlines.RemoveAll(d => d.Boss == boss);
            await ClearAddsAsync(st);
            foreach (var buff in UnFight(boss.Template.NpcId).Buffs)
                await _buffs!.AddPermanentAsync(boss, buff, boss.Uid);
        }
        finally { EndPending(st); }
    }

    private async Task EnterCombatAsync(MonsterUnit boss)
    {
        if (boss.Dead) return;
        foreach (var buff in UnFight(boss.Template.NpcId).Buffs)
            await _buffs!.RemoveUnitConfigAsync(boss, buff);
    }

    /// <summary>
    /// Reads the out-of-combat delay and the buffs applied on leaving combat. If the NPC or its AI
    /// row is missing, the delay is 5000 ms and there are no buffs. The delay is the parameter at
    /// the same index as the first type equal to 1, falling back to 5000 ms when no type is 1 or
    /// the parameter list is shorter.
    /// </summary>
    private (long Delay, int[] Buffs) UnFight(int npc)
    {
        if (_data.Row("NPCConfig", npc) is not { } row ||
            _data.Row("AIConfig", GameData.Int(row, "_iAI")) is not { } ai)
            return (5_000, Array.Empty<int>());
        var types = Ints(ai, "_iUnFightType"); var parameters = Ints(ai, "_iUnFightParam");
        int i = Array.IndexOf(types, 1);          // 1 = out of combat
        return ((i >= 0 && i < parameters.Length) ? parameters[i] : 5_000, Ints(ai, "_iUnFightBUFF"));
    }

    // ---- member hooks (spawn / frenzy / cleanup) --------------------------

    /// <summary>Birth setup wired onto the unit: its entity extras and the
    /// `_kBornEventBuff` buffs of its NPC row, each rolled against its chance.</summary>
    private async Task ApplyBornBuffsAsync(MonsterUnit unit)
    {
        // Wired before the row lookup, so units without an NPC row still get entity extras.
        unit.EntityExtras = e => _buffs!.PopulateEntity(unit, e);
        if (_data.Row("NPCConfig", unit.Template.NpcId) is not { } row) return;
        foreach (var (buff, duration, chance) in BornBuffs(row))
        {
            // Chance is out of 10000. A row with no chance column defaults to 10000, which always
            // applies.
            if (unit.Dead || _random.Next(10000) >= chance) continue;
            // A negative duration means a permanent buff.
            if (duration < 0) await _buffs!.AddPermanentAsync(unit, buff, unit.Uid);
            else await _buffs!.AddSupportAsync(unit, buff, duration, unit.Uid);
        }
    }

    internal async Task CastForTest(MonsterUnit boss, int skill)
    {
        if (Owner(boss) is not { } st) return;
        var plan = Plans(st.Def.NpcId).FirstOrDefault(p => p.Skill == skill);
        if (plan is not null) await CastAsync(st, boss, plan);
    }

    internal async Task EndMinionLivesForTest(MonsterUnit boss)
    {
        if (Owner(boss) is not { } st) return;
        foreach (var minion in st.Minions.ToList())
        {
            var plan = Plans(st.Def.NpcId).Select(p => p.Minions)
                .FirstOrDefault(p => p?.Npc == minion.Template.NpcId);
            if (plan is not null) await MinionLifeEndsAsync(st, minion, plan);
        }
    }

    // Bosses with a self-buff skill, and their summons, scale damage by their frenzy attributes.
    private bool Frenzied(MonsterUnit m)
    {
        // Built lazily once and cached. It holds each boss with a SelfBuff plan plus every minion
        // NPC that boss summons.
        _frenzyNpcs ??= BossSkillIds.Keys
            .Where(boss => Plans(boss).Any(p => p.Kind == BossSkillKind.SelfBuff))
            .SelectMany(boss => Plans(boss).Where(p => p.Minions is not null)
                .Select(p => p.Minions!.Npc).Append(boss))
            .ToHashSet();
        return _frenzyNpcs.Contains(m.Template.NpcId);
    }

    private long Attribute(MonsterUnit m, long id) =>
        (long)_buffs!.UnitAttributes(m).Where(a => a.Item1 == id).Sum(a => a.Item2);

    internal long FrenzyDealt(MonsterUnit m, long damage)
    {
        long bonus = Frenzied(m) ? Attribute(m, 215) : 0;
        // Attribute 215 is in ten-thousandths. For example, 2500 turns 1000 damage into 1250, and
        // the result is never below zero.
        return bonus != 0 ? Math.Max(0, damage * (10_000 + bonus) / 10_000) : damage;
    }

    internal long FrenzyTaken(MonsterUnit m, long damage)
    {
        long cut = Frenzied(m) ? Attribute(m, 216) : 0;
        // Attribute 216 cuts damage taken the same way. For example, 3000 turns 1000 into 700, and
        // a cut of 10000 or more yields 0.
        return cut != 0 ? Math.Max(0, damage * (10_000 - cut) / 10_000) : damage;
    }

    // ---- helpers ----------------------------------------------------------

    private static int[] Ints(JsonElement row, string field)
    {
        if (!row.TryGetProperty(field, out var list) || list.ValueKind != JsonValueKind.Array)
            return Array.Empty<int>();
        return list.EnumerateArray().Select(v => (int)GameData.Number(v).GetValueOrDefault()).ToArray();
    }

    private static IEnumerable<(int Buff, int DurationMs)> BuffTuples(JsonElement row, string field)
    {
        if (!row.TryGetProperty(field, out var list) || list.ValueKind != JsonValueKind.Array)
            return Array.Empty<(int, int)>();
        // Entries with fewer than 3 elements are skipped instead of failing.
        return list.EnumerateArray()
            .Where(t => t.ValueKind == JsonValueKind.Array && t.GetArrayLength() >= 3)
            .Select(t => ((int)GameData.Number(t[0]).GetValueOrDefault(),
                          (int)GameData.Number(t[2]).GetValueOrDefault()))
            .ToArray();
    }

    private static IEnumerable<(int Buff, int DurationMs, int Chance)> BornBuffs(JsonElement npcRow)
    {
        if (!npcRow.TryGetProperty("_kBornEventBuff", out var list) || list.ValueKind != JsonValueKind.Array)
            return Array.Empty<(int, int, int)>();
        return list.EnumerateArray()
            .Where(t => t.ValueKind == JsonValueKind.Array && t.GetArrayLength() >= 2)
            .Select(t => ((int)GameData.Number(t[0]).GetValueOrDefault(),
                          (int)GameData.Number(t[1]).GetValueOrDefault(),
                          t.GetArrayLength() >= 4 ? (int)GameData.Number(t[3]).GetValueOrDefault(10000) : 10000))
            .Where(t => t.Item1 > 0)
            .ToArray();
    }

    private static double? DescParam(JsonElement row, int n)
    {
        if (!row.TryGetProperty("_iDescription", out var list) || list.ValueKind != JsonValueKind.Array ||
            list.GetArrayLength() <= n)
            return null;
        return GameData.Number(list[n]);
    }
}
