using System.Globalization;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TalentProcs
{
    // Joint Destruction ('QiaodaBD02'): every surviving target gets each joint-break
    // buff together with the marker buff from the row's logic data.
    private async Task JointDestructionAsync(GameSession s, SkillConfig cast, IReadOnlyList<MonsterUnit> processed)
    {
        // The row's logic data must hold exactly three entries: the marker buff, an unused value
        // and the duration in milliseconds.
        if (cast.ScriptLogic != "QiaodaBD02" || cast.LogicData is not [var marker, _, var ms])
            return;
        // Units killed by the cast are skipped.
        foreach (MonsterUnit target in processed.Where(m => m.Hp > 0))
        {
            foreach (int entry in JointBreaks)
            {
                await _buffs.AddSupportAsync(target, entry, (int)ms, s.Role!.Id, 0, 1, false);
                await _buffs.AddSupportAsync(target, (int)marker, (int)ms, s.Role!.Id, 0, 1, false);
            }
        }
    }

    // Magnus_ExorcismusBD against a single target keeps only the last two entries of
    // each damage parameter; otherwise a held per-enemy-hit talent raises the row's
    // damage by its per-target bonus, up to the talent's cap.
    private static JsonElement TargetCountRow(GameSession s, JsonElement row, int count)
    {
        SkillConfig skill = new(row);
        if (count == 1 && skill.ScriptLogic == "Magnus_ExorcismusBD"
            && skill.DamageParam1 is [_, _, long tail1A, long tail1B]
            && skill.DamageParam2 is [_, _, long tail2A, long tail2B])
        {
            // A single-target Magnus_ExorcismusBD keeps only the last two entries of each
            // parameter. This runs before any per-enemy-hit bonus is considered, so such rows
            // never receive that bonus.
            return skill.WithDamage([tail1A, tail1B], [tail2A, tail2B]);
        }
        if (s.TalentProcBuffs.Count == 0)
        {
            return row;
        }
        // Only the first held buff that matches this skill applies; its result is returned
        // directly, so bonuses from several matching buffs never stack.
        foreach ((long buffId, string[] description) in s.TalentProcBuffs)
        {
            if (!PerEnemyHit.TryGetValue(buffId, out var hit) || hit.Item1 != skill.SkillId)
            {
                continue;
            }
            // The bonus grows by entry 0 per struck target and is capped by entry 1. Example: 5
            // per target on 4 targets with a cap of 15 gives 15, not 20.
            double bonus = Math.Min(Value(description, 0) * count, Value(description, 1));
            if (bonus <= 0)
            {
                return row;
            }
            // The flag picks the scaling mode. When set, every damage value is multiplied by 1 +
            // bonus/100, so a bonus of 15 turns 2000 into 2300. Otherwise only the first parameter
            // gains bonus*100 as a flat amount, so 15 adds 1500.
            return hit.Item2
                ? skill.WithDamage(
                    skill.DamageParam1.Select(v => (long)Math.Round(v * (1 + bonus / 100))).ToArray(),
                    skill.DamageParam2.Select(v => (long)Math.Round(v * (1 + bonus / 100))).ToArray())
                : skill.WithDamage(
                    skill.DamageParam1.Select(v => v + (long)Math.Round(bonus * 100)).ToArray(),
                    skill.DamageParam2);
        }
        return row;
    }

    // Resilient Spirit: taking damage while an Auto Guard buff is up grants the
    // talent's buff, at most once per the talent's cooldown.
    private async Task OnTakenAsync(MonsterUnit attacker, GameSession s, long damage)
    {
        if (damage <= 0 || s.Role is null)
            return;
        if (Talent(s, ResilientSpirit) is not { } talent
            || !SkillParameterRules.HasBuffGroup(s, _data, AutoGuard)
            || BuffConfig.Get(_data, ResilientSpirit)?.LogicData is not [long buffId, long buffSkill, ..]
            || !Ready(s, ResilientSpirit, (long)(Value(talent, 2) * 1000)))
            return;
        await _buffs.AddAsync(s, (int)buffId, (int)buffSkill, s.Role.Id);
    }

    private Task OnKilledAsync(GameSession s, MonsterUnit monster) => ReapAsync(s, 1);

    /// <summary>
    /// A player kill counts twice toward Soul Reaper.
    /// </summary>
    private Task OnPlayerKilledAsync(GameSession killer, GameSession victim) => ReapAsync(killer, 2);

    // Soul Reaper: with Soul Drain learned, each kill raises the matk bonus up to the
    // talent's cap (player kills count twice). A new scene starts it over.
    private async Task ReapAsync(GameSession s, int times)
    {
        if (s.Progress is null || Talent(s, SoulReaper) is not { } talent || _skills.Level(s.Progress, SoulDrain) <= 0)
        {
            return;
        }
        Reaper reaper = _reapers.GetOrCreateValue(s);
        // The bonus belongs to one scene. A stale generation restarts it from zero before this
        // kill is added, and the stored generation is then brought up to date.
        if (reaper.SceneGeneration != s.SceneGeneration)
        {
            reaper.Matk = 0;
        }
        reaper.SceneGeneration = s.SceneGeneration;
        double matk = Math.Min(Value(talent, 1), reaper.Matk + Value(talent, 0) * times);
        // If the bonus is already at the cap, nothing changes, so the costly stat refresh is
        // skipped.
        if (matk == reaper.Matk)
        {
            return;
        }
        reaper.Matk = matk;
        await _character.RefreshStatsAsync(s);
    }

    // Death clears the Soul Reaper bonus.
    private async Task OnDiedAsync(GameSession s)
    {
        // Nothing is refreshed when no bonus has been gained.
        if (!_reapers.TryGetValue(s, out Reaper? reaper) || reaper.Matk == 0)
        {
            return;
        }
        reaper.Matk = 0;
        await _character.RefreshStatsAsync(s);
    }

    private IEnumerable<(long, double)> SoulReaperAttributes(GameSession s)
    {
        // The generation check also hides a bonus left over from an earlier scene until the next
        // kill resets it. Losing the talent hides it as well, without clearing the stored value.
        if (_reapers.TryGetValue(s, out Reaper? reaper) && reaper.Matk > 0
            && reaper.SceneGeneration == s.SceneGeneration && Talent(s, SoulReaper) is not null)
        {
            // Attribute 1043 carries the Soul Reaper matk bonus into the stat refresh.
            yield return (AttrMatk, reaper.Matk);
        }
    }

    // Gravity Trap (12212): after the row's delay, every monster in range around the
    // struck spot shows the trap buff for the talent's duration, as long as the caster
    // is still in the same scene.
    private void GravityTrap(GameSession s, ActiveSkillCast action, SkillConfig cast)
    {
        if (cast.SkillId != 12212 || Talent(s, GravityTrapTalent) is not { } description
            || cast.LogicData is not [_, long delay, ..] || s.Role is not { } role)
        {
            return;
        }
        // The role and scene generation are captured now so the delayed callback can tell whether
        // the caster relogged, changed character or moved scenes in the meantime.
        long scene = s.SceneGeneration;
        // The position is cloned so later movement cannot shift the trap's centre before the delay
        // fires.
        Vec3 center = (action.Request.TargetPos ?? s.Position).Clone();
        // Range is stored in hundredths of a world unit, so 500 becomes a 5.0 radius. A missing
        // range gives a radius of 0.
        float radius = (cast.Range is [var range, ..] ? range : 0) / 100f;
        _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(delay), async () =>
        {
            if (!ReferenceEquals(s.Role, role) || s.SceneGeneration != scene)
            {
                return;
            }
            foreach (MonsterUnit monster in _combat.MonstersNear(s, center, radius))
            {
                // The talent's duration is given in seconds and converted to milliseconds for the
                // buff.
                await _buffs.ShowOnUnitAsync(monster, 902401, (int)(Value(description, 0) * 1000), role.Id);
            }
        }, "GravityTrap");
    }

    private async Task HealProcsAsync(GameSession s, ActiveSkillCast action, SkillConfig cast, SkillHitInfo hit)
    {
        int skillId = (int)cast.SkillId;
        if (skillId == Heal)
        {
            List<(GameSession Ally, long Heal)> healed = [];
            foreach (DamageInfo dst in hit.Dsts.Where(d => d.DamageType == DamageType.Heal))
            {
                // A heal target that is not a live player session (for example a monster id) is
                // dropped.
                GameSession? ally = _sessions.All().FirstOrDefault(p => p.Role?.Id == dst.DstID);
                if (ally is not null)
                {
                    healed.Add((ally, dst.Damage));
                }
            }
            if (healed.Count == 0)
            {
                return;
            }

            // Sacred Divine Light: an ally whose pre-heal hp was below the talent's
            // threshold receives the extra heal row.
            if (Talent(s, SacredDivineLight) is not null
                && BuffConfig.Get(_data, SacredDivineLight)?.LogicData is [long below, long extraRow, ..]
                && ProcRow(extraRow) is { } extraHeal)
            {
                // (hp - heal) * 100 < max * below → the pre-heal hp is below the threshold
                foreach ((GameSession ally, long amount) in healed)
                {
                    var record = _character.Stats(ally);
                    // The pre-heal hp is rebuilt by subtracting this heal from current hp (stat
                    // 2000), then compared as a percentage of max hp (stat 101) without division.
                    // Example: hp 600 after a 300 heal, max 1000, threshold 40 gives 300*100 =
                    // 30000 < 40000, so the extra row is cast.
                    if ((record[2000] - amount) * 100 < record[101] * below)
                    {
                        await _combat.CastExtraOnAlliesAsync(s, extraHeal.Row, [ally]);
                    }
                }
            }

            // Holy Healing Light: a chance for the heal to repeat on allies near the
            // first healed one that the heal did not reach, on the talent's cooldown.
            if (Talent(s, HolyHealingLight) is { } holy
                && Roll(10000) < Value(holy, 0) * 100
                && Ready(s, HolyHealingLight, (long)(Value(holy, 3) * 1000)))
            {
                // The first healed ally is the centre for the search. Allies already healed are
                // excluded, so nobody is healed twice by the repeat.
                GameSession anchor = healed[0].Ally;
                List<GameSession> extras = _combat.AlliesNear(s, anchor.Position, (float)Value(holy, 1))
                    .Where(p => !healed.Any(h => h.Ally == p)).Take((int)Value(holy, 2)).ToList();
                if (extras.Count > 0)
                {
                    await _combat.CastExtraOnAlliesAsync(s, action.Row, extras);
                }
            }
        }
        else if (skillId == Sanctuary)
        {
            Vec3 pos = action.Request.TargetPos ?? s.Position;

            // Purifying Light Orbit: allies inside the Sanctuary's range receive the
            // talent's purify row.
            if (Talent(s, PurifyingLightOrbit) is { } orbit
                && BuffConfig.Get(_data, PurifyingLightOrbit)?.LogicData is [_, long purifyRow, ..]
                && ProcRow(purifyRow) is { } purify)
            {
                List<GameSession> nearby = _combat.AlliesNear(s, pos, (cast.Range is [var range, ..] ? range : 0) / 100f)
                    .Take((int)Value(orbit, 0)).ToList();
                if (nearby.Count > 0)
                {
                    await _combat.CastExtraOnAlliesAsync(s, purify.Row, nearby);
                }
            }

            // Radiant Sanctuary: after the talent's delay, allies around the caster
            // receive the aura's heal row, unless the caster died or left the scene.
            if (Talent(s, RadiantSanctuary) is { } radiant
                && BuffConfig.Get(_data, RadiantSanctuary)?.LogicData is [long auraBuff, long delay, ..]
                && BuffConfig.Get(_data, auraBuff)?.LogicData is [_, long healRow, ..]
                && ProcRow(healRow) is { } radiantHeal)
            {
                var role = s.Role;
                long scene = s.SceneGeneration;
                _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(delay), async () =>
                {
                    // Unlike Gravity Trap, this callback also aborts if the caster is dead when
                    // the delay fires.
                    if (!ReferenceEquals(s.Role, role) || s.Dead || s.SceneGeneration != scene)
                    {
                        return;
                    }
                    // The aura heal is centred on where the caster stands when the delay fires,
                    // not on the Sanctuary's target spot.
                    List<GameSession> nearby = _combat.AlliesNear(s, s.Position, (float)Value(radiant, 0))
                        .Take((int)Value(radiant, 1)).ToList();
                    if (nearby.Count > 0)
                    {
                        await _combat.CastExtraOnAlliesAsync(s, radiantHeal.Row, nearby);
                    }
                }, "HealProcsAsync");
            }
        }
    }

    /// <summary>The first live buff the session holds from the given 100-group.</summary>
    private static ActiveBuff? Holding(GameSession s, int group)
    {
        long now = MonsterService.NowMs;
        foreach (ActiveBuff a in s.Buffs)
        {
            // Skip buffs that expired but have not yet been swept.
            if (a.ExpireMs > now && a.ConfigId / 100 == group)
            {
                return a;
            }
        }
        return null;
    }

    private async Task CastNamedRowAsync(GameSession s, long row, IReadOnlyList<MonsterUnit> targets)
    {
        if (SkillConfig.Get(_data, row) is { } skill && targets.Count > 0)
        {
            await _combat.CastExtraAsync(s, skill.Row, targets, false, 0);
        }
    }

    // A targeted, non-normal-attack skill whose condition requires a bow.
    private bool TargetedBowSkill(SkillConfig cast)
    {
        if (cast.Release != 1 || cast.IsNormalAttack(_data))
        {
            return false;
        }
        // A skill with no condition row never counts as a bow skill.
        return _data.Row("LC_ConditionList", cast.SkillCondition) is { } condition
            && new LCConditionList(condition).HasSubCondition(WeaponCondition, BowWeapon);
    }

    private async Task RowProcsAsync(GameSession s, ActiveSkillCast action, SkillConfig cast, IReadOnlyList<MonsterUnit> processed)
    {
        if (CastResets.TryGetValue(cast.SkillId, out int[]? resetSkills))
        {
            foreach (int resetSkill in resetSkills)
            {
                await CombatService.ResetCooldownAsync(s, resetSkill);
            }
        }
        ArmSwiftWarg(s, cast);
        // Crescent Wheel refunds part of its cooldown per struck target.
        if (cast.SkillId == CrescentWheel && processed.Count > 0)
        {
            // The refund is per struck target. Example: 0.5s in DescData[3] with 3 targets takes
            // 1500ms off 16304.
            await CombatService.CutCooldownAsync(s, 16304, (long)(Value(cast.DescData, 3) * 1000) * processed.Count);
        }
        // The requested target is preferred. If it was not among the struck units, the first
        // struck unit is used instead.
        MonsterUnit? target = processed.FirstOrDefault(m => m.Uid == action.Request.TargetId) ?? (processed.Count > 0 ? processed[0] : null);
        if (target is null || target.Hp <= 0)
        {
            return;
        }
        // The 13326 charge buff: Warg Strike chains up to four charge rows, Warg Bite
        // casts the bite row.
        if (Holding(s, 13326) is { } charge
            && BuffConfig.Get(_data, charge.ConfigId)?.LogicData is [long chargeRow, long biteRow, ..])
        {
            if (cast.SkillId == WargStrike)
            {
                // Each chained charge row is cast only while the target still lives, with at most
                // four casts.
                for (int i = 0; i < 4 && target.Hp > 0; i++)
                {
                    await CastNamedRowAsync(s, chargeRow, [target]);
                }
            }
            else if (cast.SkillId == WargBite && target.Hp > 0)
            {
                await CastNamedRowAsync(s, biteRow, [target]);
            }
        }
        long[] logic = cast.LogicData;
        switch (cast.ScriptLogic)
        {
            case "Envenom" or "VenomDust" when logic is [long venomRow, ..]:
                await CastNamedRowAsync(s, venomRow, [target]);
                break;
            case "TurnUndead" when logic is [_, long turnPercent, ..] &&
                !target.Template.IsBoss && target.Template.Element == UndeadElement &&
                _combat.Rolls.Proc(10000) < turnPercent:
                // Turn Undead: a non-boss undead target takes a hit equal to its remaining hp.
                await _combat.CastExtraAsync(s, cast.AsFixedHit(target.Hp), [target], false, 0);
                break;
            case "ArrowShowerBD" when logic is [_, long arrowShowerChance, ..] && _combat.Rolls.Proc(10000) < arrowShowerChance
                && Ready(s, ArrowBarrageKey, cast.Cd):
                await _combat.CastExtraAsync(s, cast.Row, processed.Where(m => m.Hp > 0).ToList(), true, 0);
                break;
        }
        // The script procs above may have killed the target, and the remaining procs need a live
        // one.
        if (target.Hp <= 0)
        {
            return;
        }
        // Enchant Poison: a normal attack may cast the buff's poison row.
        if (cast.IsNormalAttack(_data))
        {
            if (Holding(s, EnchantPoisonGroup) is { } enchant
                && BuffConfig.Get(_data, enchant.ConfigId)?.LogicData is [long enchantChance, long enchantRow, ..]
                && _combat.Rolls.Proc(10000) < enchantChance)
            {
                await CastNamedRowAsync(s, enchantRow, [target]);
            }
        }
        // Fear Breeze: every targeted bow skill may cast the matching 13304-<g> row.
        if (Holding(s, FearBreezeGroup) is { } breeze && TargetedBowSkill(cast))
        {
            // The buff's last two digits pick the fear row. Example: buff 1330403 gives row
            // 1330403.
            long fearRow = 1330400 + breeze.ConfigId % 100;
            if (BuffConfig.Get(_data, breeze.ConfigId)?.LogicData is [long fearChance, ..]
                && _combat.Rolls.Proc(10000) < fearChance)
            {
                await CastNamedRowAsync(s, fearRow, [target]);
            }
        }
        if (cast.ScriptLogic.StartsWith("AimedBolt", StringComparison.Ordinal))
        {
            int wargLevel = _skills.Level(s.Progress!, 13312);
            // Wolf auto attack: answers an Aimed Bolt cast with the level's wolf row,
            // at most once every 2.5s.
            if (wargLevel > 0
                && BuffConfig.Get(_data, 1331700 + wargLevel)?.LogicData is [_, long wargRow, ..]
                && Ready(s, WargAutoKey, WargAutoEveryMs)
                && SkillConfig.Get(_data, wargRow) is { } wargSkill)
            {
                await _combat.CastAutoWolfAsync(s, wargSkill.Row, [target]);
            }
        }
    }

    /// <summary>Swift Warg (13326): once learned at or above the level its description
    /// names, warg casts arm the Swift Warg skill for the next walk.</summary>
    private void ArmSwiftWarg(GameSession s, SkillConfig cast)
    {
        if (cast.SkillId is not (WargStrike or WargHuntMelee or WargHuntRanged))
            return;
        int level = _skills.Level(s.Progress!, SwiftWarg);
        // A missing or unparsable move level yields int.MaxValue, so arming never happens in that
        // case.
        if (level <= 0 || level < SwiftWargMoveLevel())
            return;
        int realId = _skills.RealId(SwiftWarg, level);
        if (realId > 0)
        {
            _combat.CastOnNextWalk(s, realId);
        }
    }

    // The last plain (non-markup) description entry of Swift Warg's first level.
    private int SwiftWargMoveLevel()
    {
        if (SkillConfig.Get(_data, _skills.RealId(SwiftWarg, 1))?.Description is not { ValueKind: JsonValueKind.Array } description)
        {
            return int.MaxValue;
        }
        string? last = null;
        // The first entry is skipped, and entries starting with '<' are markup. The last remaining
        // plain entry is parsed as the level.
        foreach (JsonElement item in description.EnumerateArray().Skip(1))
        {
            if (item.ValueKind == JsonValueKind.String && item.GetString() is { } text && !text.StartsWith('<'))
            {
                last = text;
            }
        }
        return int.TryParse(last, NumberStyles.Integer, CultureInfo.InvariantCulture, out int moveLevel)
            ? moveLevel
            : int.MaxValue;
    }

    private async Task RowProcsOnDealtAsync(GameSession s, MonsterUnit target, JsonElement row, long amount)
    {
        if (amount <= 0)
        {
            return;
        }
        // Charge Up: the next damaging hit consumes the buff and casts its strike row.
        if (Holding(s, ChargeUpGroup) is { } charge
            && BuffConfig.Get(_data, charge.ConfigId)?.LogicData is [_, long strikes, long levelled, ..])
        {
            // The buff is removed before the strike is cast, so any hits from that strike cannot
            // consume it again.
            await _buffs.RemoveAsync(s, charge);
            if (target.Hp > 0)
            {
                // The strike row is built from the buff's strike base and the last two digits of
                // the levelled value. Example: 13301 and 1330105 give 1330105.
                await CastNamedRowAsync(s, strikes * 100 + levelled % 100, [target]);
            }
        }
        SkillConfig skill = new(row);
        // Only CrimsonRock rows, or TetraVortex rows with element type 4, can roll for the
        // meteorite. LogicData[0] is that chance on a 10000 scale.
        if (skill.LogicData is [long meteorChance, ..] && target.Hp > 0
            && (skill.ScriptLogic.StartsWith("CrimsonRock", StringComparison.Ordinal)
                || (skill.ScriptLogic.StartsWith("TetraVortex", StringComparison.Ordinal) && skill.EleType == 4))
            && _combat.Rolls.Proc(10000) < meteorChance)
        {
            await CastNamedRowAsync(s, MeteoriteRow, [target]);
        }
        // Melt Down: a chance per hit to put the buff's debuff on the target.
        if (Holding(s, MeltDownGroup) is { } meltDown
            && BuffConfig.Get(_data, meltDown.ConfigId) is { } meltConfig
            && meltConfig.LogicData is [_, _, long meltBuff, long meltSkill, ..]
            && target.Hp > 0 && _combat.Rolls.Proc(100) < Value(meltConfig.DescData, 3))
        {
            await _buffs.AddSupportAsync(target, (int)meltBuff, (int)meltSkill, s.Role!.Id, 0, 1, false);
        }
    }
}
