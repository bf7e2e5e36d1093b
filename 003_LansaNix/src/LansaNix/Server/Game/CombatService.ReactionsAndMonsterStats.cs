/*
 * Resolves a player's reactions to being hit and builds the combat numbers a monster attacks with.
 * ReactToHitAsync walks the struck player's live buffs and sends each armed reaction through
 * StrikeBackAsync, which casts on nearby monsters and on a hostile player. An auto-counter buff
 * only sets the _parried flag; AutoCounterOnCastAsync clears that flag at cast time and reads it
 * when its delayed strike fires. Monster stats start from the template and add live buff
 * attributes; MonsterFighter, MonsterBuffDamage and PublishMonsterAttributesAsync use them, and
 * MonsterSkillHitAsync resolves a monster skill against players through damage, notification and
 * Buff2 riders. ScheduleRuntime keeps a per-scene count of delayed work, which HasPendingMapWork
 * reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using LansaNix;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using static LansaNix.Server.Data.GameData;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>Reactions of the struck player's live buffs to a hit: parry arming, counter strikes,
    /// reflects with a chance of a shield stance, then the registered card hit reactions.</summary>
    internal async Task ReactToHitAsync(GameSession p, MonsterUnit? monster, GameSession? enemy,
        JsonElement? row, long damage)
    {
        // Zero or negative hits, dead or roleless players and hits with no attacker are ignored.
        // After this guard at least one of monster and enemy is non-null, so the next line
        // dereferences enemy only when it exists.
        if (damage <= 0 || p.Dead || p.Role == null || (monster == null && enemy == null)) return;
        Vec3 attacker = monster?.Pos ?? enemy!.Position;
        // A hit counts as melee when there is no skill row, or when both DmgType and DistanceType
        // differ from 2. A row with DistanceType 2 is ranged, so it skips parry, shield reflect
        // and death-bound reactions.
        bool melee = row is not { } e || (new SkillConfig(e).DmgType != 2 && new SkillConfig(e).DistanceType != 2);
        // ToArray takes a snapshot, so awaited reactions that change the buff list (such as adding
        // a shield stance) do not disturb this loop.
        foreach (var g in p.Buffs.Where(b => b.ExpireMs > Now).ToArray())
        {
            // Buff ids are grouped by hundreds: id 12345 falls in group 123. Elsewhere the
            // remainder (45) picks a level.
            int group = g.ConfigId / 100;
            if (group is not AutoCounterGroup and not ParryGroup and not DeathBoundGroup
                and not ShieldReflectGroup and not ShrinkGroup and not ReflectDamageGroup) continue;
            // An auto counter buff does not strike here. It only records a melee hit, and the
            // delayed strike from AutoCounterOnCastAsync reads that record to raise its damage.
            if (group == AutoCounterGroup) { if (melee) _parried.GetOrCreateValue(p).Value = true; continue; }
            var cfg = BuffConfig.Get(_data, g.ConfigId);
            // LogicData[0] names the counter skill. Buffs with no logic data, or whose reaction
            // row cannot be resolved, are skipped.
            if (cfg?.LogicData is not { Length: >= 1 } lg) continue;
            long skill = lg[0];
            if (ReactionRow(g, skill) is not { } counter) continue;
            float distance = Distance(p.Position, attacker);
            switch (group)
            {
                // Range comes from DistanceMax divided by 100, so 500 reaches 5 units. Targets
                // must also lie in the skill's area facing the attacker, and at least one target
                // is allowed even when TargetMax is 0.
                case ParryGroup when melee && ReactionReady(p, group, ParryCooldownMs):
                {
                    float face = FaceTo(p.Position, attacker);
                    var targets = MonstersNear(p, p.Position, counter.DistanceMax / 100f)
                        .Where(m => SkillAreaContains(counter.Row, p.Position, p.Position, face, m.Pos))
                        .Take((int)Math.Max(1, counter.TargetMax)).ToList();
                    await StrikeBackAsync(p, counter, targets, enemy);
                    break;
                }
                // Shield reflect needs the attacker within the counter's range and uses the row's
                // own Cd, at least 1, as its cooldown. It strikes only the attacking monster, or
                // the enemy player.
                case ShieldReflectGroup when melee && distance <= counter.DistanceMax / 100f
                        && ReactionReady(p, group, Math.Max(1, counter.Cd)):
                    await StrikeBackAsync(p, counter,
                        monster == null ? [] : [monster], enemy);
                    break;
                // Reflect damage reacts to melee and ranged hits alike. After striking it rolls
                // Rolls.Proc(100) against ReflectGrantsStancePercent to decide whether to add a
                // shield stance.
                case ReflectDamageGroup when ReactionReady(p, group, ReflectDamageCooldownMs):
                    await StrikeBackAsync(p, counter, MonstersNear(p, p.Position, counter.DistanceMax / 100f)
                        .Take((int)Math.Max(1, counter.TargetMax)).ToList(), enemy);
                    if (Rolls.Proc(100) < ReflectGrantsStancePercent)
                        await _buffs.AddShieldStanceAsync(p);
                    break;
                case ShrinkGroup: // only armed while an auto guard stance is active
                    if (!p.Buffs.Any(b => b.ExpireMs > Now && b.ConfigId / 100 == AutoGuardGroup)) break;
                    // The fixed row is ShrinkSkill plus the buff's level (ConfigId % 100, at least
                    // 1). DescData[1] holds the chance and DescData[4] the range, and unparsable
                    // entries read as 0.
                    var fixedRow = SkillConfig.Get(_data, ShrinkSkill + Math.Max(1, g.ConfigId % 100));
                    if (fixedRow is not { DescData: { Length: >= 5 } d }) break;
                    string roll = d[1], range = d[4];
                    if (distance <= ParseDesc(range) && Rolls.Proc(100) < ParseDesc(roll)
                        && ReactionReady(p, group, ShrinkCooldownMs))
                        await StrikeBackAsync(p, counter, monster == null ? [] : [monster], enemy);
                    break;
                // Death bound answers only melee hits from a player. Its range here is used
                // unscaled, unlike the /100 ranges above.
                case DeathBoundGroup when melee && enemy != null && ReactionReady(p, group, DeathBoundCooldownMs):
                    var reaction = SkillConfig.Get(_data, DeathBoundSkill + Math.Max(1, g.ConfigId % 100));
                    if (reaction is not { DescData: { Length: >= 4 } rd }) break;
                    string deathBoundRange = rd[1], refund = rd[2], refundBasis = rd[3];
                    // The counter becomes a fixed hit worth a percentage of the damage taken. For
                    // example, 800 damage with refundBasis 25 gives 200, and the result is never
                    // below 1.
                    long refundHp = Math.Max(1L, (long)(damage * ParseDesc(refundBasis) / 100));
                    var reactionCounter = new SkillConfig(counter.AsFixedHit(refundHp));
                    await StrikeBackAsync(p, reactionCounter,
                        MonstersNear(p, p.Position, (float)ParseDesc(deathBoundRange))
                        .Take(Math.Max(0, (int)ParseDesc(refund) - 1)).ToList(), enemy);
                    break;
            }
        }
        // Card reactions run after the buff reactions on every hit that passed the first guard,
        // whatever buffs the player has.
        foreach (var reaction in CardHitReactions)
            await reaction(p, enemy, row, damage);
    }

    /// <summary>
    /// Parsing is culture-invariant, so "1.5" reads the same under any locale. Anything unparsable
    /// becomes 0.
    /// </summary>
    private static double ParseDesc(string text) =>
        double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;

    private async Task StrikeBackAsync(GameSession p, SkillConfig row, List<MonsterUnit> monsters, GameSession? enemy)
    {
        // Monsters and the enemy player are handled separately. The player strike happens only
        // when CanPlayerHit allows it, even if no monster was hit.
        if (monsters.Count > 0) await CastExtraAsync(p, row.Row, monsters, false);
        if (enemy != null && CanPlayerHit(p, enemy))
            await CastExtraOnPlayerAsync(p, row, enemy);
    }

    /// <summary>Counter: skill-row Script["Counter_Attack"], DescData[0] recover time and DescData[3]
    /// add damage percentage. After the recover time the counter strike fires, raised by the bonus
    /// when a melee hit was taken in the meantime.</summary>
    private Task AutoCounterOnCastAsync(GameSession s, ActiveSkillCast action,
        IReadOnlyList<MonsterUnit> processed, SkillHitInfo hit)
    {
        if (Script(action.Row) != "Counter_Attack") return Task.CompletedTask;
        var cast = new SkillConfig(action.Row);
        if (cast.DescData is not { Length: >= 4 } d) return Task.CompletedTask;
        string recover = d[0], bonus = d[3];
        // Clearing the flag at cast time means only melee hits taken during the recover window,
        // marked by ReactToHitAsync, raise the strike.
        var taken = _parried.GetOrCreateValue(s);
        taken.Value = false;
        // The generation and role captured here let the delayed callback detect a scene change,
        // death or role switch since the cast.
        long generation = s.SceneGeneration;
        var role = s.Role!;
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(ParseDesc(recover)), async () =>
        {
            if (!ReferenceEquals(s.Role, role) || s.Dead || s.SceneLoading || s.SceneGeneration != generation) return;
            // The strike row is AutoCounterStrike plus the cast's level, with a minimum of 1.
            if (SkillConfig.Get(_data, AutoCounterStrike + Math.Max(1, cast.Level)) is not { } strike) return;
            var monsters = MonstersNear(s, s.Position, strike.DistanceMax / 100f)
                .Where(m => SkillAreaContains(strike.Row, s.Position, s.Position, s.Face, m.Pos))
                .Take((int)Math.Max(1, strike.TargetMax)).ToList();
            if (monsters.Count == 0) return;
            // A bonus of "50" gives factor 1.5, so DamageParam1 values of 200 become 300.
            // DamageParam2 is left unchanged.
            double factor = taken.Value ? 1 + ParseDesc(bonus) / 100 : 1;
            var counter = factor == 1 ? strike
                : new SkillConfig(strike.WithDamage(strike.DamageParam1.Select(v => (long)(v * factor)).ToArray(),
                    strike.DamageParam2));
            await CastExtraAsync(s, counter.Row, monsters, false);
        }, "auto counter");
        // The method returns at once; the strike runs later on the loop.
        return Task.CompletedTask;
    }

    /// <summary>Devotion: a guardian within range takes its buff's percentage of each hit on the
    /// protected player. A guardian's own devotion buff is ignored.</summary>
    private long ShareDevotedDamage(GameSession target, long damage)
    {
        if (damage <= 0) return damage;
        foreach (var buff in target.Buffs.Where(b => b.ExpireMs > Now && b.ConfigId / 100 == DevotionGroup).ToArray())
        {
            // The target's own devotion buff is skipped because a player does not guard
            // themselves.
            if (buff.SourceId == target.Role?.Id) continue;
            if (BuffConfig.Get(_data, buff.ConfigId)?.LogicData is not { Length: >= 1 } lg) continue;
            long percent = lg[0];
            var guardian = FindPlayer(target, buff.SourceId);
            if (guardian == null || guardian.Dead) continue;
            // A guardian outside DevotionRange gets no share, and the buff is removed without
            // waiting.
            if (Distance(guardian.Position, target.Position) > DevotionRange)
            {
                // Leaving the radius ends the devotion
                _loop.TrackRuntimeDetached("devotion ended",
                    () => _buffs.RemoveAsync(target, buff));
                continue;
            }
            // The share is capped at the whole hit. Integer division rounds down, so a small hit
            // can give 0 and move on to the next devotion buff.
            long taken = Math.Min(damage, damage * percent / PulseRatioBasis);
            if (taken <= 0) continue;
            damage -= taken;
            // The guardian's damage is applied detached, while the reduced amount is returned to
            // the caller straight away.
            _loop.TrackRuntimeDetached("devotion share", () => EnvironmentDamageAsync(guardian, taken));
            break; // one guardian at a time
        }
        return damage;
    }

    /// <summary>Whether delayed skill work is still pending on the map's world scene.</summary>
    public bool HasPendingMapWork(RuntimeMapKey map) => _pendingSceneWork.GetValueOrDefault(map.WorldScene) != 0;

    /// <summary>
    /// The key is a world scene, the same one HasPendingMapWork checks.
    /// </summary>
    private void ScheduleRuntime(long map, TimeSpan delay, Func<Task> callback)
    {
        // The count is raised before scheduling and lowered in finally, even if the callback
        // throws. The entry is removed at zero, so a missing key reads as no pending work.
        _pendingSceneWork[map] = _pendingSceneWork.GetValueOrDefault(map) + 1;
        _loop.ScheduleRuntime(delay, async () =>
        {
            try { await callback(); }
            finally
            {
                if ((_pendingSceneWork[map] -= 1) == 0) _pendingSceneWork.Remove(map);
            }
        });
    }

    /// <summary>
    /// A delayed cast is still current only if it is not cancelled, its owner is in the same scene,
    /// attachment and generation, and the optional eligibility check passes. Any scene change or
    /// death invalidates it.
    /// </summary>
    private static bool CurrentCastMap(GameSession session, ActiveSkillCast cast) => !cast.Cancelled &&
        !session.SceneLoading && !session.SceneRecoveryRequired && !session.Dead &&
        session.Role?.Id == cast.OwnerId &&
        session.WorldScene == cast.WorldScene && ReferenceEquals(session.Attachment, cast.Attachment) &&
        cast.Attachment?.Cancelled != true && session.SceneGeneration == cast.SceneGeneration &&
        (cast.SourceEligible?.Invoke() ?? true);

    /// <summary>A monster's stats from its template plus the attributes of its live buffs.</summary>
    internal StatSheet MonsterStats(MonsterUnit unit)
    {
        var m = unit.Template;
        // Template values are keyed by attribute id, for example 103 for Atk and 113 for SpeedCm.
        var raw = new Dictionary<int, double>
            {
                [101] = m.MaxHp, [103] = m.Atk, [104] = m.Matk,
                [105] = m.Def, [106] = m.Mdef, [109] = m.Hit, [110] = m.Flee, [111] = m.Cri,
                [113] = m.SpeedCm, [116] = m.CastSpeed
            };
        // Buff deltas add onto these ids, and ids missing from the template start from 0.
        foreach (var (id, value) in _buffs.UnitCombatAttributes(unit)) raw[(int)id] = raw.GetValueOrDefault((int)id) + value;
        return StatCalculator.Compute(raw, _data);
    }

    /// <summary>One outgoing-skill attacker from a monster's template and live Monster buffs.</summary>
    private Fighter MonsterFighter(MonsterUnit unit)
    {
        var m = unit.Template;
        // Without combat buffs the template is used directly, skipping MonsterStats.
        if (!_buffs.HasUnitCombatBuffs(unit))
            return new Fighter(m.Atk, m.Matk, m.Hit, m.Cri, m.Level, m.Element) { Def = m.Def, Mdef = m.Mdef, Flee = m.Flee, Race = m.Race, Size = m.Size, Kind = KindOf(m) };
        var s = MonsterStats(unit);
        return new Fighter(s[103], s[104], s[109], s[111], unit.Template.Level, unit.Template.Element)
        { Def = s[105], Mdef = s[106], Flee = s[110], ResCri = s[112], Race = m.Race, Size = m.Size, Kind = KindOf(m) };
    }

    /// <summary>Scales a monster's outgoing damage by the signed 1/10000 damage deltas of its live
    /// buffs that apply to the skill's element, or the monster's own element.</summary>
    private long MonsterBuffDamage(MonsterUnit monster, JsonElement? skill, long amount)
    {
        if (!_buffs.HasUnitCombatBuffs(monster)) return amount;
        // The skill's element wins when _iEleType is above 1; otherwise the monster's own element
        // applies.
        int element = skill is { } row && Int(row, "_iEleType") > 1
            ? (int)Int(row, "_iEleType")
            : monster.Template.Element;
        double percent = _buffs.UnitCombatAttributes(monster)
            .Where(cell => RaisesDamage(cell.Attr, element)).Sum(cell => cell.Value);
        // Deltas are in 1/10000. A sum of 2500 turns 400 into 500, while a sum of -12000 drops the
        // factor to 0 and the damage to 0.
        return (long)Math.Clamp(Math.Floor(amount * Math.Max(0, 1 + percent / 10000)), 0, long.MaxValue);
    }

    /// <summary>Sends a monster's state, forbidden and stagger masks to its viewers; buff-affected
    /// monsters also update their speed and publish their attributes.</summary>
    private async Task PublishMonsterAttributesAsync(WorldUnit unit)
    {
        // Units that are not monsters publish nothing.
        if (unit is not MonsterUnit monster) return;
        var changed = new AOIAttrChange
        {
            EntityUuid = (ulong)unit.Uid,
            StateInfo = new AoiObjStateInfo { Data = new CommonBigMask { Values = { ((ulong)monster.StatusBits) | _buffs.UnitStatus(unit) } } },
            ForbidInfo = new AoiObjForbidInfo { Data = new CommonBigMask { Values = { _buffs.UnitForbiddenMask(unit) } } },
            StaggerInfo = new AoiObjStaggerInfo { StaggerMask = _buffs.UnitStaggerMask(unit) }
        };
        // Speed is refreshed while buffs exist or while a buff speed override remains. When the
        // last buff ends, passing null clears the override.
        if (_buffs.HasUnitCombatBuffs(monster) || monster.BuffSpeedCm != null)
        {
            var stats = MonsterStats(monster);
            await _monsters.SetBuffSpeedAsync(monster, !_buffs.HasUnitCombatBuffs(monster) ? null : (int)Math.Clamp(stats[113], 0, int.MaxValue));
            foreach (int id in PublishedMonsterAttributes)
                changed.Property.Add(new AoIProperty
                {
                    Idx = id,
                    Data = stats[id],
                    BaseData = stats.Base.GetValueOrDefault(id)
                });
        }
        await _world.ToUnitViewersAsync(unit, AoiAttrChange, changed);
    }

    /// <summary>An enemy skill from a monster into players (the boss ActiveSkill, or a mob attack):
    /// the row's Buff2 rider is added to each struck player. <paramref name="bossDebuffsOnly"/>
    /// keeps only the riders that <see cref="BossDebuff"/> accepts.</summary>
    internal async Task<int> MonsterSkillHitAsync(MonsterUnit caster, JsonElement row,
        IEnumerable<GameSession> targets, long sourceId, long session = 0, int damagePercent = 100,
        bool bossDebuffsOnly = false, int maxHpBasisPoints = 0)
    {
        // A monster whose attacks are forbidden (mask 4) uses no skill.
        if (caster.Dead || caster.Hp <= 0 || _buffs.UnitForbidden(caster, 4)) return 0;
        int skillId = (int)Int(row, "_iID");
        // A caller's session id groups several hits into one; otherwise a new id is taken.
        long session_id = session > 0 ? session : ++_sessionIds;
        int show = HitEffect(Int(row, "_iScriptShow"));
        int element = (int)Int(row, "_iEleType");
        if (element <= 1) element = caster.Template.Element;
        var attacker = MonsterFighter(caster);
        int hits = 0;
        foreach (var p in targets.ToArray())
        {
            var targetRole = p.Role;
            // Targets that are dead, loading, airborne or in another scene are skipped and not
            // counted.
            if (targetRole == null || p.Dead || p.SceneLoading || p.Progress == null || p.WorldScene != caster.WorldScene || Airborne(p)) continue;
            long scene = p.WorldScene;
            long generation = p.SceneGeneration;
            object lease = p.Attachment!;
            var targetStats = _character.Stats(p);
            var defender = new Fighter(0, 0, 0, 0, p.Progress.Level, ArmorElement(p)) { Def = targetStats[105], Mdef = targetStats[106], Flee = targetStats[110], ResCri = targetStats[112], FixedDamage = (p.GmCombat & GmCombatSwitches.FixedDamage) != 0, Attributes = PlayerAttributes(p, targetStats), Race = PlayerRace, Size = PlayerSize };
            // With maxHpBasisPoints set, damage is a share of the target's max HP: 500 on 8000 HP
            // gives 400. The damage formula and monster scaling are bypassed.
            var (damage, result) = maxHpBasisPoints <= 0 ? Damage(attacker, defender, row) : (Math.Max(1, targetStats[101] * maxHpBasisPoints / 10000), DamageHitResult.Normal);
            if (maxHpBasisPoints <= 0)
            {
                damage = ScaleMonsterDamage(damage, caster.DamageRatio);
                damage = MonsterBuffDamage(caster, row, damage);
                // damagePercent is passed in units of 1/10000, so 50 becomes 5000. A percent of 0
                // or less cancels the damage.
                if (damagePercent != 100) damage = damagePercent <= 0 ? 0 : ScaleMonsterDamage(damage, damagePercent * 100);
                foreach (var adjust in MonsterDamageAdjusters) damage = adjust(caster, damage, true);
            }
            // Incoming adjusters run only on positive damage, and each result is floored at 0.
            if (damage > 0) foreach (var adjust in IncomingDamageAdjusters)
                    damage = Math.Max(0, await adjust(caster, p, result, damage));
            var commit = await CommitPlayerDamageAsync(p, damage, row, () => MonsterTargetingAllowed(caster, p), element, maxHpBasisPoints <= 0);
            // A null commit means the hit was not applied, so it is neither counted nor reported.
            if (commit is not var (appliedDamage, hp, _, shield))
                continue;
            damage = appliedDamage;
            hits++;
            try
            {
                foreach (var notify in Taken) notify(caster, p, damage, hp == 0);
                var hit = new SkillHitInfo
                { SrcID = sourceId, SkillId = skillId, ShowPoint = show, SessionId = session_id, SrcElement = element, Dsts = { new DamageInfo { DstID = targetRole.Id, Damage = damage, SheildDamage = shield, HitResult = result, DstElement = ArmorElement(p),IsDead = hp == 0 } } };
                // The struck player is added to its viewers, and Distinct avoids sending the hit
                // to anyone twice.
                var hitViewers = _world.Viewers(p).Append(p).Distinct().ToArray();
                await SendHitBulletsAsync(hitViewers, row, hit, caster.Uid); // srcId is the caster's UID
                foreach (var viewer in hitViewers)
                    await viewer.SendGameAsync(SkillHit, hit);
                await _character.SetHpSpAsync(p); // broadcast the boss-dealt change
                foreach (var notify in TakenAsync) await notify(caster, p, damage);
                await FightingAsync(p);
                // A killed player gets no Buff2 riders. The finally block still calls
                // ReleaseDeathPublication.
                if (hp == 0) { await PlayerDiesAsync(p); continue; }
                foreach (var tuple in Tuples(row, "_kBuff2"))
                {
                    // Targeting is checked again for each rider because the awaits above may have
                    // changed it.
                    if (!MonsterTargetingAllowed(caster, p)) continue;
                    if (bossDebuffsOnly && !BossDebuff(tuple)) continue;
                    if (!RollHostileBuff(tuple, null, caster, p, null, out int buff, out int level)) continue;
                    await _buffs.AddAsync(p, buff, level, caster.Uid);
                }
            }
            finally
            {
                if (hp == 0) ReleaseDeathPublication(p);
            }
        }
        // The count covers only players whose damage was committed.
        return hits;
    }

    /// <summary>A Buff2 tuple with a positive chance whose buff is unknown or of any BuffConfig type
    /// other than 1.</summary>
    private bool BossDebuff(JsonElement tuple)
    {
        // The tuple needs at least three entries with a positive chance at index 2 and a numeric
        // buff id at index 0.
        if (tuple.GetArrayLength() < 3 || Number(tuple[2]) is not > 0 ||
            Number(tuple[0]) is not { } id)
            return false;
        // A buff id missing from BuffConfig also counts as a boss debuff.
        return _data.Row("BuffConfig", (long)id) is not { } row || Int(row, "_iType") != 1;
    }

    /// <summary>Attributes granted by the session's passive skills: the unconditional ones, the
    /// mastery ones while a matching weapon is wielded, and the Katar critical bonus while a Katar
    /// is wielded.</summary>
    public IEnumerable<(long Attribute, double Delta)> PassiveAttributes(GameSession session)
    {
        foreach (var d in PassiveRows(session))
        {
            var attrs = PassiveAttrsOf(d);
            foreach (var value in attrs.Always) yield return value;
            // Mastery attributes apply only when at least one of their listed weapons is wielded.
            if (attrs.Mastery.Length != 0 && attrs.MasteryWeapons.Any(w => SkillParameterRules.Wields(session, _data, w)))
                foreach (var value in attrs.Mastery) yield return value;
            if (attrs.KatarCrit is not { } critical) continue;
            // The Katar critical bonus is scaled by 100, so a bonus of 5 yields 500 on
            // CritAttribute.
            if (Katars.Any(w => SkillParameterRules.Wields(session, _data, w)))
                yield return (CritAttribute, critical * 100);
        }
    }
}
