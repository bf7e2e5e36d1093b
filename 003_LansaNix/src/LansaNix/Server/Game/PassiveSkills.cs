/*
 * Runs player passive skills. The constructor hooks handlers into combat, buff, scene, skill, job
 * and team events, and each handler acts only if the session has learned the matching passive
 * group. Actions are follow-up casts, buffs, shields, HP or SP changes. Per-session timing sits in
 * a weakly keyed table of State: last hit time, next astral-body stack time and per-group cooldown
 * deadlines. Tick, throttled to 100 ms, grows astral-body stacks, and Soul Expansion later spends
 * them. Work outside a session's own handler goes through the game loop with PostOwned or
 * ScheduleRuntime.
 */
namespace LansaNix.Server.Game;

using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

public sealed class PassiveSkills : IGameTicker
{
    // CPlayer::useProactiveSkillsAfterCast: CalculateAndUseHolyLightSkill... plus
    // GodownHolyFireUseSkill and the nearly-dead-only UseSanctuaryDivineVerdictSkill path.
    private const int HolySpiritSurgeGroup = 14312;
    private const int DoubleHolyLight = 14311;
    private const int Judex = 14309;

    // CPlayer::CalculateAndUseMagicWeaponSkill.
    private const int EnchantBlade = 11313;

    // CPlayer::Lost_HP: EnergyCoatTime and UseEmergencyTreatmentSkill.
    private const int EnergyCoat = 12003;
    private const int EmergencyTreatment = 16303;

    // CPlayer::LethalDamageProcess, CPlayer::CalculateSoulDrain.
    private const int SoulDrain = 12209;
    private const int PreyOnTheWeak = 15316;
    private const int PrayerOfGratitude = 14306;
    private const int WoodSpiritsBlessing = 14307;
    private const int Union = 11614;

    // CPlayer::useProactiveSkillsAfterCast / StackAstralBodies.
    private const int SoulExpansion = 12302;
    private const int PsychokineticAstralBody = 12343;

    // CPlayer::useProactiveSkillAfterControlResistanced.
    private const int ElementControl = 12306;
    /// <summary>
    /// Maps a buff category on a resisted control buff to the blast skill it fires;
    /// OnControlResistedAsync stops after the first category found here, so at most one blast fires
    /// per resist.
    /// </summary>
    private static readonly Dictionary<long, int> ElementControlBlasts = new()
    {
        [9] = 1235301, // Tundra: Land.
        [10] = 1235501, // Blast: Air.
        [13] = 1235401, // Spurt: Water.
    };
    private const int AstralBodyBuff = 12361;
    private const int UnionBuff = 1162701;
    private const long Crusader = 1210;
    private const int AttrMaxSp = 102;
    private const int AttrMaxHp = 101;
    private const int AttrHp = 2000;
    private const int AttrSp = 2001;
    /// <summary>
    /// 86,400,000 ms is 24 hours, used as the duration of stacks and shields that the code manages
    /// itself instead of letting them run out.
    /// </summary>
    private const int PermanentMs = 86_400_000;

    /// <summary>
    /// Per-session timing data, created with zeroed fields the first time a session is looked up.
    /// </summary>
    private sealed class State
    {
        public long LastHitMs;
        public long NextAstralMs;
        /// <summary>
        /// Keyed by passive group id; the value is the NowMs time before which that group cannot
        /// fire again.
        /// </summary>
        public readonly Dictionary<int, long> ReadyAt = [];
    }

    private readonly LansaNix.Server.Data.GameData _data;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly CharacterService _character;
    private readonly GameLoop _loop;
    private readonly SessionRegistry _sessions;
    private readonly TeamService _teams;
    /// <summary>
    /// A ConditionalWeakTable does not keep a session alive, so a State is dropped together with
    /// its session without explicit cleanup.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, State> _states = [];
    private TimeSpan _lastTick;
    /// <summary>
    /// Roll(n) gives a value from 0 to n-1; callers compare it against probabilities out of 10000.
    /// The setter lets the roll be replaced.
    /// </summary>
    internal Func<int, int> Roll { get; set; } = Random.Shared.Next;

    public PassiveSkills(LansaNix.Server.Data.GameData data,
        CombatService combat,
        BuffService buffs,
        CharacterService character,
        SceneService scenes,
        SkillService skills,
        GameLoop loop,
        SessionRegistry sessions,
        TeamService teams)
    {
        _sessions = sessions;
        _teams = teams;
        _data = data;
        _combat = combat;
        _buffs = buffs;
        _character = character;
        _loop = loop;
        combat.CastResolved.Add(OnCastResolvedAsync);
        buffs.ControlResisted.Add(OnControlResistedAsync);
        combat.TakenAsync.Add(OnTakenAsync);
        combat.Killed.Add(OnKilledAsync);
        // Prey on the Weak: when the target has any debuff, damage is multiplied by 1 +
        // DescData[0]/100, rounded; a value of 20 turns 1000 into 1200.
        combat.DamageAdjusters.Add(PreyOnTheWeakDamage);
        // This is a plain assignment, not an Add, so it replaces whatever lethal-save handler was
        // set before.
        buffs.PassiveLethalSave = WoodSpiritsBlessingAsync;
        scenes.AddOwnedAfterLoaded(StandingBuffsAsync);
        skills.Learned.Add(StandingBuffsAsync);
        character.JobChanged.Add(StandingBuffsAsync);
        teams.RosterChanged.Add(roles =>
        {
            foreach (var role in roles)
            {
                var member = sessions.All().FirstOrDefault(p => p.Role?.Id == role);
                // A member who has unlearned Union but still carries the Union buff is recomputed
                // too, so that the stale buff can be removed.
                if (member is null || (Learned(member, Union) is null && !member.Buffs.Any(b => b.ConfigId == UnionBuff)))
                    continue;
                loop.PostOwned(member, () => UnionAsync(member), "union stacks");
            }
            return Task.CompletedTask;
        });
    }
    /// <summary>
    /// Returns null when the group is not learned; otherwise the learned cast row and its own buff
    /// config, which may itself be null.
    /// </summary>
    private (SkillConfig cast, BuffConfig? own)? Learned(GameSession s, int group)
    {
        if (_combat.LearnedPassive(s, group) is not { } cast) return null;
        return (cast, _combat.OwnBuff(cast));
    }
    /// <summary>
    /// Reads one positional parameter as an invariant-culture float. A missing index or unparsable
    /// text yields 0, so absent percentages add nothing and absent cooldowns become 0.
    /// </summary>
    private static double Value(string[] values, int index) =>
        index < values.Length && double.TryParse(values[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
            ? value
            : 0;
    /// <summary>
    /// Checks and arms a cooldown in one step. At now 10000 with cooldown 3000, readyAt becomes
    /// 13000, and a call at 12000 returns false without extending it. With cooldown 0 the group is
    /// ready again at once, because readyAt equal to now does not block.
    /// </summary>
    private bool Ready(GameSession s, int group, long cooldownMs)
    {
        var readyAt = _states.GetOrCreateValue(s).ReadyAt;
        var now = MonsterService.NowMs;
        // CooldownEntitySystem::ReinforceCooldown ignores an already cooling passive.
        if (readyAt.GetValueOrDefault(group) > now)
            return false;
        readyAt[group] = now + cooldownMs;
        return true;
    }

    private async Task OnCastResolvedAsync(GameSession s, ActiveSkillCast action,
        IReadOnlyList<MonsterUnit> processed, SkillHitInfo hit)
    {
        if (s.Role is null || processed.Count == 0) return;
        var cast = new SkillConfig(action.Row);
        // Prefers the requested target if it was actually hit, else falls back to the first
        // processed monster.
        var target = processed.FirstOrDefault(m => m.Uid == action.Request.TargetId) ?? processed[0];

        // CPlayer::CalculateAndUseHolyLightSkill.
        // Second and third action slots follow the stock passive SkillGroup (14312). Their main and
        // extra skill tables are identical, so both slots add two independent casts.
        if (cast.SkillId == Judex && Learned(s, DoubleHolyLight) is { own.LogicData: [var firstProbability,
            var firstSkill, var secondProbability, var secondSkill, ..] })
        {
            // Each pair rolls on its own out of 10000, so 2500 means 25%. A live buff whose
            // ConfigId divided by 100 is the surge group skips the roll. Casting stops once the
            // target's HP reaches 0.
            foreach (var (probability, followUp) in new[]
            {
                (firstProbability, firstSkill), (secondProbability, secondSkill),
            })
                if (target.Hp > 0 && (s.Buffs.Any(b => b.ConfigId / 100 == HolySpiritSurgeGroup
                    && b.ExpireMs > MonsterService.NowMs) || Roll(10000) < probability)
                    && SkillConfig.Get(_data, followUp) is { } row)
                    await _combat.CastExtraAsync(s, row.Row, [target]);
        }
        // Applies after any cast with a damaging destination, not only Judex; the first LogicData
        // value is the buff id.
        if (hit.Dsts.Any(d => d.Damage > 0)
            && Learned(s, EnchantBlade) is { own.LogicData: [var enchantBuff, ..] })
            await _buffs.AddAsync(s, (int)enchantBuff, 0, s.Role.Id);

        // Soul Expansion releases fully stacked astral bodies as extra casts on the target.
        if (cast.SkillId == SoulExpansion && hit.Dsts.Any(d => d.Damage > 0)
            && AstralBodies(s) is { } bodies)
        {
            // Only an unexpired astral buff counts; an expired one has no stacks to release.
            var live = s.Buffs.FirstOrDefault(b => b.ConfigId == bodies.buff && b.ExpireMs > MonsterService.NowMs);
            // Stacks are released only once they reach the ascension limit; a lower count leaves
            // them in place.
            if (live is not null && live.PileCount >= bodies.ascensionLimit
                && BuffConfig.Get(_data, bodies.buff) is { LogicData: [var ascension, ..] }
                && (_combat.EffectiveSkillRow(s, (int)ascension) ?? SkillConfig.Get(_data, ascension)?.Row) is { } body)
            {
                // The buff is removed before the casts. The loop still reads PileCount from the
                // removed object, so 3 stacks give up to 3 casts while the target lives.
                await _buffs.RemoveAsync(s, live);
                for (var i = 0; i < live.PileCount && target.Hp > 0; i++)
                    await _combat.CastExtraAsync(s, body, [target]);
            }
        }
    }

    private async Task OnControlResistedAsync(WorldUnit unit, long sourceId, JsonElement control)
    {
        // Skips dead or non-monster units, sources that are not online or are dead, and sources
        // without Element Control.
        if (unit is not MonsterUnit { Hp: > 0 } monster || _sessions.All()
            .FirstOrDefault(p => p.Role?.Id == sourceId) is not { Dead: false } s
            || Learned(s, ElementControl) is null)
            return;
        foreach (var category in new BuffConfig(control).BuffCategory)
            if (ElementControlBlasts.TryGetValue(category, out var skill)
                && SkillConfig.Get(_data, skill) is { } blast)
            {
                await _combat.CastExtraAsync(s, blast.Row, [monster]);
                return;
            }
    }

    // CPlayer::CalculateAstralBodiesBuff: Buff1/2/3 are attack/defense/ascension.
    private (int buff, long intervalMs, int amount, int limit, int ascensionLimit)? AstralBodies(GameSession s)
    {
        // The buff id is the astral buff group times 100 plus the passive level, so level 3 gives
        // 1236103. DescData holds the interval in seconds, stacks added per interval, the stack
        // limit and the ascension limit. EffectiveSkillRow, when present, overrides the learned
        // row.
        if (Learned(s, PsychokineticAstralBody) is not { cast: var cast })
            return null;
        var row = _combat.EffectiveSkillRow(s, (int)cast.Id) ?? cast.Row;
        var desc = new SkillConfig(row).DescData;
        return ((int)(AstralBodyBuff * 100L + cast.Level), (long)(Value(desc, 0) * 1000),
            (int)Value(desc, 1), (int)Value(desc, 2), (int)Value(desc, 3));
    }

    public void Tick(GameTime time)
    {
        // Throttles the whole pass to at most once per 100 ms of game time.
        if (time.Now - _lastTick < TimeSpan.FromMilliseconds(100))
            return;
        _lastTick = time.Now;
        var now = MonsterService.NowMs;
        foreach (var s in _sessions.All())
        {
            // Sessions without the passive, or with a zero or negative interval, are skipped and
            // their stacks are not grown.
            if (s.Role is not { } role || s.Dead || s.SceneLoading || AstralBodies(s) is not ({ } buff, { } interval, { } amount, { } limit, _)
                || interval <= 0)
                continue;
            var state = _states.GetOrCreateValue(s);
            // The first time a session is seen, its first stack is scheduled one interval later.
            if (state.NextAstralMs == 0)
                state.NextAstralMs = now + interval;
            if (now < state.NextAstralMs)
                continue;
            // A tick less than 100 ms late keeps the original cadence; a later one restarts from
            // now. With interval 5000 and next 20000, now 20050 gives 25000, but now 20300 gives
            // 25300.
            state.NextAstralMs = (now - state.NextAstralMs < 100 ? state.NextAstralMs : now) + interval;
            _loop.PostOwned(s, async () =>
            {
                // The pile count is read inside the posted action, so it reflects the buffs when
                // the action runs. New stacks are capped at the limit.
                var current = s.Buffs.FirstOrDefault(b => b.ConfigId == buff && b.ExpireMs > MonsterService.NowMs)?.PileCount ?? 0;
                if (current < limit && !s.Dead)
                    await _buffs.SetPileCountAsync(s, buff, PermanentMs, role.Id, Math.Min(limit, current + amount));
            }, "astral bodies");
        }
    }

    // CPlayer::Lost_HP energy coat, emergency shield, then delayed quiet-period prayer shield.
    private async Task OnTakenAsync(MonsterUnit attacker, GameSession s, long damage)
    {
        // LastHitMs moves forward on every positive hit; the prayer's quiet-period check below
        // depends on it.
        if (damage <= 0 || s.Role is null || s.Dead) return;
        _states.GetOrCreateValue(s).LastHitMs = MonsterService.NowMs;
        // The buff id and its duration come from LogicData; the cooldown is DescData[2] seconds.
        if (Learned(s, EnergyCoat) is { own.LogicData: [var buff, var seconds, ..] } energy
            && Ready(s, EnergyCoat, (long)(Value(energy.cast.DescData, 2) * 1000)))
            await _buffs.AddAsync(s, (int)buff, (int)seconds, s.Role.Id);
        if (Learned(s, EmergencyTreatment) is { own.LogicData: [var shield, ..] } emergency)
        {
            var stats = _character.Stats(s);
            // Fires when the HP percent is below DescData[0]. With max HP 1000 and value 30, that
            // means HP below 300. The shield is DescData[1] percent of max HP, and the heal is
            // DescData[2] percent, capped at max HP.
            var values = emergency.cast.DescData;
            // ActEffectHelper divides HP by GetFullHp (101), not MSP (102).
            if (stats[AttrHp] * 100 < stats[AttrMaxHp] * Value(values, 0)
                && Ready(s, EmergencyTreatment, (long)(Value(values, 3) * 1000)))
            {
                await _buffs.AddSupportAsync(s, (int)shield, 0, s.Role.Id,
                    (long)(stats[AttrMaxHp] * Value(values, 1) / 100));
                await _character.SetHpSpAsync(s,
                    Math.Min(stats[AttrMaxHp], stats[AttrHp] + (long)(stats[AttrMaxHp] * Value(values, 2) / 100)), null);
            }
        }
        if (Learned(s, PrayerOfGratitude) is { cast: var prayer })
        {
            var role = s.Role;
            var quiet = (long)(Value(prayer.DescData, 4) * 1000);
            // Every hit schedules its own check quiet+50 ms later. Only a check that finds no
            // newer hit since then grants the shield. The role comparison skips a session that has
            // switched characters.
            _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(quiet + 50), async () =>
            {
                if (ReferenceEquals(s.Role, role) && !s.Dead
                    && MonsterService.NowMs - _states.GetOrCreateValue(s).LastHitMs >= quiet)
                    await PrayerShieldAsync(s);
            });
        }
    }

    // Persistent rows must be evaluated after the player has entered the scene/learned the row.
    private async Task StandingBuffsAsync(GameSession s)
    {
        // Order matters only in that both read the current learned rows and buffs; neither depends
        // on the other.
        await PrayerShieldAsync(s);
        await UnionAsync(s);
    }

    // CPlayer::CalculateUnionStackCount (through MaxAbilityStack=2): at least one friendly
    // Crusader within UnionRange after excluding self. Range remains unenforced; sibling and
    // cousin-party membership deliberately collapses to the shared team roster.
    private async Task UnionAsync(GameSession s)
    {
        // Counts other team members who are online and in a Crusader line, capped at DescData[1].
        // With a cap of 2 and three such teammates, the count is 2. Without Union learned, the
        // count stays 0 and any Union buff is removed.
        if (s.Role is not { } role || s.Dead) return;
        var count = 0;
        if (Learned(s, Union) is { cast: var union })
            count = Math.Min((int)Value(union.DescData, 1), _teams.MembersOf(role.Id).Count(id =>
                id != role.Id && _sessions.All().FirstOrDefault(p => p.Role?.Id == id)?.Progress
                    is { } member && IsCrusader(member.Career)));
        var current = s.Buffs.FirstOrDefault(b => b.ConfigId == UnionBuff && b.ExpireMs > MonsterService.NowMs);
        // The stack count is written only when it changes, so repeated roster events do not
        // reapply the buff.
        if (count > 0 && current?.PileCount != count)
            await _buffs.SetPileCountAsync(s, UnionBuff, PermanentMs, role.Id, count);
        else if (count == 0 && current is not null)
            await _buffs.RemoveAsync(s, current);
    }

    private bool IsCrusader(long career)
    {
        // Walks up the parent chain at most 8 levels; a missing job config yields 0 and ends the
        // walk.
        for (var i = 0; career > 0 && i < 8; i++, career = JobConfig.Get(_data, career)?.ParentId ?? 0)
            if (career == Crusader) return true;
        return false;
    }

    private async Task PrayerShieldAsync(GameSession s)
    {
        // The shield is DescData[3] percent of max HP. It is granted only when no live copy has at
        // least that much shield left, so an intact shield is not reapplied.
        if (s.Role is null || s.Dead) return;
        // Slot one is the stock max-level Prayer of Gratitude row. CGroupSkillStrategy exposes
        // only the highest learned row at runtime; the prayer's Buff0 is its own shield.
        if (Learned(s, PrayerOfGratitude) is { cast: var prayer, own: { } own })
        {
            var amount = (long)(_character.Stats(s)[AttrMaxHp] * Value(prayer.DescData, 3) / 100);
            // Shield exhaustion is a server mutation, hence the refresh after AddSupportAsync
            // rather than recasting from a stale snapshot.
            if (!s.Buffs.Any(b => b.ConfigId == own.Id && b.ShieldRemaining >= amount && b.ExpireMs > MonsterService.NowMs))
                await _buffs.AddSupportAsync(s, (int)own.Id, PermanentMs, s.Role.Id, amount);
            // Returning here keeps the removal loop below for sessions without the passive. That
            // loop deletes buffs whose config BuffId is 14306, the same number as the Prayer of
            // Gratitude group.
            return;
        }
        // Leave unrelated Shield families alone; remove only loaded Prayer shield rows.
        foreach (var buff in s.Buffs.Where(b => BuffConfig.Get(_data, b.ConfigId) is { BuffId: 14306 }).ToArray())
            await _buffs.RemoveAsync(s, buff);
    }

    private async Task<bool> WoodSpiritsBlessingAsync(GameSession s)
    {
        // The save also needs an own buff with LogicData, and its first value is used directly as
        // the cooldown in milliseconds. Returning false leaves the death to proceed.
        if (Learned(s, WoodSpiritsBlessing) is not { cast: var wood, own: { LogicData: [var cooldownMs, ..] } })
            return false;
        if (!Ready(s, WoodSpiritsBlessing, cooldownMs))
            return false;
        var stats = _character.Stats(s);
        // HP is set to DescData[1] percent of max HP, and never below 1, so the save always leaves
        // the player alive.
        await _character.SetHpSpAsync(s, Math.Max(1, (long)(stats[AttrMaxHp] * Value(wood.DescData, 1) / 100)), null);
        return true;
    }

    // CPlayer::CalculateSoulDrain: restore SP after a monster dies.
    private async Task OnKilledAsync(GameSession s, MonsterUnit monster)
    {
        if (s.Role is null || Learned(s, SoulDrain) is not { cast: var drain }) return;
        var stats = _character.Stats(s);
        // SP restored is DescData[1] percent of max SP, rounded and capped at the maximum; max SP
        // 500 and 10 give +50. The write happens only if SP actually rises.
        var restored = Math.Min(stats[AttrMaxSp], stats[AttrSp] + (long)Math.Round(stats[AttrMaxSp] * Value(drain.DescData, 1) / 100));
        if (restored > stats[AttrSp]) await _character.SetHpSpAsync(s, null, restored);
    }

    // CPlayer::CalculatePreyOnTheWeakBonus: debuffed attacks/skills deal more damage.
    private long PreyOnTheWeakDamage(GameSession s, MonsterUnit target, JsonElement row, DamageHitResult result, long damage)
        => _buffs.UnitHasDebuff(target) && Learned(s, PreyOnTheWeak) is { cast: var prey }
            ? (long)Math.Round(damage * (1 + Value(prey.DescData, 0) / 100)) : damage;
}
