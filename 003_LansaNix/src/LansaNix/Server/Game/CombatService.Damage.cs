/*
 * Resolves combat hits between tower-attempt pets, monsters and players, and handles player death.
 * Attacks broadcast a UseInSkill cast at once, then schedule the hit with ScheduleRuntime; the hit
 * re-checks unit state, range and session before it applies damage, because the world can change
 * during the delay. Damage runs in stages: Damage and BaseDamage roll the hit, then ratio scaling,
 * the adjuster lists, resistances and shields are applied. Player damage is always written by
 * CommitPlayerDamageAsync under the character lock. A player who reaches zero HP is added to
 * _deathPublications under _reviveClaims, and ReleaseDeathPublication later removes them and
 * completes any revive waiter.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using System.Collections.Concurrent;
using Romsg;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Lets a tower pet hit a monster for its owner; returns without effect unless every condition
    /// in the guard holds.
    /// </summary>
    public async Task TowerPetAttackAsync(GameSession owner, TowerPetUnit pet, MonsterUnit target, int skillId)
    {
        // TryBeginCast is the last operand, so short-circuiting means the pet's cast only starts
        // once all other checks pass. Range allows the skill range plus 1.
        if (owner != pet.Owner || pet.Dead || pet.Hp <= 0 || target.Dead || target.Hp <= 0
            || owner.Role is null || owner.Dead || owner.SceneLoading
            || owner.TowerAttempt is not { Loaded: true, Settled: false } attempt
            || attempt.InstanceId != pet.InstanceId || target.InstanceId != pet.InstanceId
            || !attempt.Pets.Contains(pet) || !pet.AttackSkills.Any(s => s.Id == skillId)
            || MonsterService.Distance(pet.X, pet.Z, target.X, target.Z) > pet.AttackSkills.First(s => s.Id == skillId).Range + 1f
            || _data.Row("SkillConfig", skillId) is not { } row || owner.WorldScene != pet.WorldScene
            || target.WorldScene != pet.WorldScene || !pet.TryBeginCast(pet.AttackSkills.First(s => s.Id == skillId), Now)) return;
        // Owner role, attachment and scene generation are captured here so the kill callback can
        // reject a kill if the owner's session changed during the delay.
        var castingRole = owner.Role;
        var castingAttachment = owner.Attachment;
        var castingSceneGeneration = owner.SceneGeneration;
        // The same castId goes into UseInSkill and the later SkillHit so both messages refer to
        // one cast.
        long castId = ++_sessionIds;
        long start = Now;
        int duration = pet.ActionMsFor(pet.AttackSkills.First(s => s.Id == skillId));
        var use = new UseInSkillInfo
        {
            SrcID = pet.Uid,
            SkillID = skillId,
            TargetId = target.Uid,
            TargetPos = target.Pos,
            Face = pet.Face,
            SessionId = castId,
            SkillMs = duration,
            StartTime = start,
            PetConfigId = pet.PetId
        };
        await _world.ToUnitViewersAsync(pet, UseInSkill, use);
        // The owner sees the cast even when not among the pet's viewers.
        if (!pet.Viewers.Contains(owner)) await owner.SendGameAsync(UseInSkill, use);
        // The hit fires after CompanionHitShare of the skill duration. When it fires, range is
        // checked against the target's attack range plus 2, not the pet skill range. The monster
        // takes the pet's damage the way it takes a companion's.
        ScheduleRuntime(pet.WorldScene, TimeSpan.FromMilliseconds(duration * CompanionHitShare), async () =>
        {
            // Pet, target and attempt are re-read here because the hit runs after a delay; the
            // owner's current TowerAttempt must still be loaded, unsettled and hold the pet.
            if (pet.Dead || pet.Hp <= 0 || target.Dead || target.Hp <= 0 || target.WorldScene != pet.WorldScene
                || pet.Owner.TowerAttempt is not { Loaded: true, Settled: false } live
                || !live.Pets.Contains(pet) || MonsterService.Distance(target.X, target.Z, pet.X, pet.Z) > target.Template.AttackRange + 2f) return;
            var stats = pet.CombatStats;
            // The pet Fighter is built with no Attributes callback, so crit and damage use only
            // its stat sheet values.
            var (damage, result) = Damage(new Fighter(stats[AttributeId.Atk], stats[AttributeId.Matk], stats[AttributeId.Hit], stats[AttributeId.Cri], pet.Level, pet.Element), MonsterFighter(target), row, 0, 0, false);
            foreach (var adjust in MonsterDamageAdjusters) damage = adjust(target, damage, false);
            // lethal records whether this hit took HP to 0, before SettleMonsterHitAsync runs.
            var before = target.Hp; target.Hp = Math.Max(0, target.Hp - damage); var lethal = target.Hp == 0;
            await SettleMonsterHitAsync(owner, target, before, damage);
            var hit = new SkillHitInfo { SrcID = pet.Uid, SkillId = skillId, ShowPoint = 1000002, SessionId = castId, SrcElement = pet.Element, Dsts = { new DamageInfo { DstID = target.Uid, Damage = damage, HitResult = result, DstElement = target.Template.Element, IsDead = target.Hp == 0 } } };
            // Distinct makes an owner who is already a viewer receive the hit once.
            foreach (var watcher in target.Viewers.Append(owner).Distinct().ToArray()) await watcher.SendGameAsync(SkillHit, hit);
            // A monster at 0 HP without DeathDurable gets no HP broadcast, engage or kill call
            // from this path.
            if (target.Hp == 0 && !target.DeathDurable) return;
            await _world.ToUnitViewersAsync(target, AoiAttrChange, MonsterService.Hp(target));
            // A surviving monster engages the pet; a killed one goes to CompanionKillAsync,
            // guarded by the captured owner state.
            if (target.Hp > 0) { _monsters.Engage(target, pet); await FightingAsync(target); }
            else if (lethal) await CompanionKillAsync(owner, target, castId, () => ReferenceEquals(owner.Role, castingRole) && ReferenceEquals(owner.Attachment, castingAttachment) && !owner.SceneLoading && owner.SceneGeneration == castingSceneGeneration && owner.WorldScene == target.WorldScene);
        });
    }
    /// <summary>
    /// Starts a monster's normal attack on a tower pet; the damage lands after the template's
    /// HitPointSeconds.
    /// </summary>
    private async Task MonsterAttackPetAsync(MonsterUnit monster, TowerPetUnit pet)
    {
        if (pet.Dead || pet.Hp <= 0 || monster.Dead || monster.Hp <= 0
            || pet.Owner.TowerAttempt is not { Loaded: true, Settled: false } attempt || !attempt.Pets.Contains(pet)) return;
        long castId = ++_sessionIds;
        var use = new UseInSkillInfo { SrcID = monster.Uid, SkillID = monster.Template.NormalSkill, TargetId = pet.Uid, TargetPos = pet.Pos, Face = monster.Face, SessionId = castId, SkillMs = monster.Template.SkillMs, StartTime = Now };
        await _world.ToUnitViewersAsync(monster, UseInSkill, use);
        ScheduleRuntime(monster.WorldScene, TimeSpan.FromSeconds(monster.Template.HitPointSeconds), async () =>
        {
            // Range here is the monster's AttackRange plus 2; a pet that moved away or left the
            // attempt takes no hit.
            if (pet.Dead || pet.Hp <= 0 || monster.Dead || monster.Hp <= 0 || monster.WorldScene != pet.WorldScene
                || pet.Owner.TowerAttempt is not { Loaded: true, Settled: false } live
                || !live.Pets.Contains(pet) || MonsterService.Distance(monster.X, monster.Z, pet.X, pet.Z) > monster.Template.AttackRange + 2f) return;
            await DamageTowerPetAsync(monster, pet, _data.Row("SkillConfig", monster.Template.NormalSkill), monster.Template.NormalSkill, castId, DefaultHitEffect);
        });
    }
    /// <summary>
    /// Applies one monster hit to a tower pet, broadcasts it, and runs the death path when HP
    /// reaches 0.
    /// </summary>
    async Task DamageTowerPetAsync(MonsterUnit monster, TowerPetUnit pet, JsonElement? row, int skillId, long castId, int showPoint, int damagePercent = 100)
    {
        var attacker = MonsterFighter(monster); var petStats = pet.CombatStats;
        // The pet defends with stat ids 105, 106, 110 and 112 from its CombatStats; its own attack
        // fields are zero because it is not attacking.
        var defender = new Fighter(0, 0, 0, 0, pet.Level, pet.Element) { Def = petStats[105], Mdef = petStats[106], Flee = petStats[110], ResCri = petStats[112] };
        // Without a SkillConfig row the hit is the template Atk, at least 1, with a Normal result.
        var (damage, result) = row is { } skill ? Damage(attacker, defender, skill) : (Math.Max(1, monster.Template.Atk), DamageHitResult.Normal);
        damage = ScaleMonsterDamage(damage, monster.DamageRatio);
        damage = MonsterBuffDamage(monster, row, damage);
        // damagePercent becomes a per-10000 ratio: 50 gives 5000, so 300 damage becomes 150; 0 or
        // less yields 0.
        if (damagePercent != 100) damage = damagePercent <= 0 ? 0 : ScaleMonsterDamage(damage, damagePercent * 100);
        foreach (var adjust in MonsterDamageAdjusters) damage = adjust(monster, damage, true);
        damage = ApplyPetSupportResistance(damage, _buffs.UnitAttributes(pet), row, monster.Template.Element);
        // SheildDamage reports what AbsorbAsync took, the difference between the damage before and
        // after absorption.
        var beforeShield = damage; damage = await _buffs.AbsorbAsync(pet, damage); pet.Hp = Math.Max(0, pet.Hp - damage); pet.Dead = pet.Hp == 0;
        var hit = new SkillHitInfo { SrcID = monster.Uid, SkillId = skillId, ShowPoint = showPoint, SessionId = castId, SrcElement = monster.Template.Element, Dsts = { new DamageInfo { DstID = pet.Uid, Damage = damage, SheildDamage = beforeShield - damage, HitResult = result, DstElement = pet.Element, IsDead = pet.Hp == 0 } } };
        await _world.ToUnitViewersAsync(monster, SkillHit, hit); await _world.ToUnitViewersAsync(pet, AoiAttrChange, pet.HpChange());
        // From here the pet has died: its buffs are cleared, the monster drops it as PetTarget,
        // the state change is broadcast, then every TowerPetDied listener runs.
        if (!pet.Dead) return;
        await _buffs.ClearUnitAsync(pet);
        if (monster.PetTarget == pet) monster.PetTarget = null;
        await _world.ToUnitViewersAsync(pet, EntityBaseChange, pet.StateChange());
        foreach (var listener in TowerPetDied) await listener(pet);
    }
    internal static bool Airborne(GameSession p) => p.WorldState.Flying;
    /// <summary>
    /// Starts a monster's normal attack on a player; it is skipped while the monster is forbidden
    /// (5) or the player is stealthed, flying or not visible to it.
    /// </summary>
    private async Task MonsterAttackAsync(MonsterUnit m, GameSession p)
    {
        if (m.Dead || m.Hp <= 0 || _buffs.UnitForbidden(m, 5) || Stealthed(p) || Airborne(p) || !_buffs.CanSeePosition(m, p.Position)) return;
        var targetRole = p.Role; if (targetRole is null) return;
        // Scene, generation and attachment are captured so the delayed hit only lands on the same
        // session state it targeted.
        var targetScene = p.WorldScene; var targetGeneration = p.SceneGeneration; var targetLease = p.Attachment;
        long session = ++_sessionIds;
        var use = new UseInSkillInfo { SrcID = m.Uid, SkillID = m.Template.NormalSkill, TargetId = p.Role.Id, TargetPos = p.Position.Clone(), Face = m.Face, SessionId = session, ChantMs = 0, SkillMs = m.Template.SkillMs, StartTime = Now };
        // The timeline call gets a flag that is true when the skill row's _iSkillEffectLevel is
        // above 0.
        await SendMonsterTimelineAsync(m, use, _data.Row("SkillConfig", m.Template.NormalSkill) is { } skill && GameData.Int(skill, "_iSkillEffectLevel") > 0);
        ScheduleRuntime(m.WorldScene, TimeSpan.FromSeconds(m.Template.HitPointSeconds), async () =>
            { if (m.Dead || m.Hp <= 0 || p.Role != targetRole || p.WorldScene != targetScene || p.SceneGeneration != targetGeneration || !ReferenceEquals(p.Attachment, targetLease) || targetLease?.Cancelled == true || _buffs.UnitForbidden(m, 5) || Stealthed(p) || Airborne(p) || !_buffs.CanSeePosition(m, p.Position) || p.Role is null || p.Dead || p.SceneLoading || p.Carry is { } blink && Now < blink.EndMs) return;
                var attacker = MonsterFighter(m);
                var stats = _character.Stats(p);
                var playerAttributes = PlayerAttributes(p, stats);
                var defender = new Fighter(0, 0, 0, 0, p.Progress.Level, ArmorElement(p))
                {
                    Def = stats[105], Mdef = stats[106], Flee = stats[110], ResCri = stats[112],
                    Attributes = playerAttributes, Race = PlayerRace, Size = PlayerSize,
                };
                JsonElement? row = _data.Row("SkillConfig", m.Template.NormalSkill);
                var (damage, result) = row is { } skill ? Damage(attacker, defender, skill) : (Math.Max(1, m.Template.Atk), DamageHitResult.Normal);
                // The raw rolled damage is kept so the assist rule below only applies when the
                // roll itself was positive.
                var beforePetFactor = damage;
                damage = ScaleMonsterDamage(damage, m.DamageRatio);
                foreach (var adjust in MonsterDamageAdjusters) damage = adjust(m, damage, true);
                // With assist attack and several pet attachments the hit is cut to 20% split among
                // them, e.g. 1000 with 2 attachments gives 100, clamped between 1 and the current
                // damage.
                if (damage > 0 && beforePetFactor > 0 && p.PetAttachments.Count > 1 && row is { } assistSkill && GameData.Int(assistSkill, "_iAssistAttack") > 0)
                    damage = Math.Clamp(Math.Max(1L, (long)Math.Round(damage * 0.2 / p.PetAttachments.Count)), 1L, damage);
                damage = ApplyPetSupportResistance(damage, p.AttachedPet is { } pet ? _buffs.UnitAttributes(pet) : [], row, m.Template.Element);
                // A null result means the commit was rejected, for example when
                // MonsterTargetingAllowed turns false, and nothing more happens.
                if (await CommitPlayerDamageAsync(p, damage, row, () => MonsterTargetingAllowed(m, p), m.Template.Element, true) is not { } committed) return;
                try
                {
                    await _character.SetHpSpAsync(p, null, null);
                    if (committed.Hp == 0) await PlayerDiesAsync(p);
                }
                finally
                {
                    // When HP hit 0, CommitPlayerDamageAsync already added the player to
                    // _deathPublications, so PlayerDiesAsync does not own the entry and this
                    // finally releases it.
                    if (committed.Hp == 0) ReleaseDeathPublication(p);
                }
            }); }

    /// <summary>
    /// ratio is per 10000: 150 at 5000 gives 75; 3 at 5000 gives 1.5, rounded away from zero to 2.
    /// Positive damage never drops below 1, and zero or negative damage passes through unchanged.
    /// </summary>
    internal static long ScaleMonsterDamage(long damage, int ratio) => damage <= 0 ? damage : Math.Max(1L, (long)Math.Round(damage * (decimal)ratio / 10000m, MidpointRounding.AwayFromZero));

    /// <summary>
    /// Writes a player's HP under CharacterService.Lock after cutscene, adjuster, devotion,
    /// protection, guardian and shield steps; returns null when the target or valid check fails,
    /// else the applied damage, new HP, effective loss and shield damage.
    /// </summary>
    private async Task<(long Damage, long Hp, long EffectiveDamage, long ShieldDamage)?> CommitPlayerDamageAsync(GameSession target, long damage, JsonElement? row, Func<bool>? valid = null, int sourceElement = 1, bool directHit = false)
    {
        var targetRole = target.Role!;
        using var held = await CharacterService.Lock(target);
        if (target.Dead || targetRole is null || target.Role != targetRole || target.SceneLoading || valid?.Invoke() == false) return null;
        // Within CutSceneProtectionMs of a cutscene start, damage is zeroed.
        if (damage > 0 && target.InCutScene && target.CutSceneSinceMs > 0 && Now - target.CutSceneSinceMs <= CutSceneProtectionMs) damage = 0;
        if (damage > 0) foreach (var adjust in PlayerDamageAdjusters) damage = adjust(target, row, directHit, damage);
        damage = ShareDevotedDamage(target, damage);
        // GM Unlimited, forbidden flag 9 or ground protection zero the damage.
        if (damage > 0 && ((target.GmCombat & GmCombatSwitches.Unlimited) != 0 || _buffs.HasForbidden(target, 9) || await GroundProtectsAsync(target, row))) damage = 0;
        if (row is { } protectedSkill) damage = GuardianNormalAttackResistance(target, protectedSkill, damage);
        // Only unexpired buffs whose SourceId is in the shown range, or that are guardian-owned,
        // feed the pet support resistance.
        damage = ApplyPetSupportResistance(damage, target.Buffs.Where(b => b.ExpireMs > Now && (b.SourceId is >= 0x8_0000_0000_0000 and < 0x10_0000_0000_0000 || b.IsGuardianOwned)).SelectMany(b => b.Changes).Select(c => (c.AttrType, c.Amount)), row, sourceElement);
        var beforeShield = damage; damage = await _buffs.AbsorbAsync(target, damage, SkillShieldRules.IsMagic(row)); var shieldDamage = beforeShield - damage;
        // The target is re-checked after awaited steps, here and after lethal prevention, so a
        // role change, scene load or failed valid check drops the hit.
        if (target.Role != targetRole || target.SceneLoading || valid?.Invoke() == false) return null;
        // A guardian floor caps the loss: HP 500, floor 100, damage 800 becomes 400, leaving 100.
        var before = _character.Stats(target)[2000]; var guarded = GuardianHpFloor(target, before); if (guarded > 0) damage = Math.Min(damage, Math.Max(0, before - guarded));
        var hp = Math.Max(0, before - damage);
        // If lethal is prevented, HP is re-read from stat 2000 instead of staying at 0.
        if (hp == 0 && await _buffs.TryPreventLethalAsync(target)) hp = _character.Stats(target)[2000];
        if (target.Role != targetRole || target.SceneLoading || valid?.Invoke() == false) return null;
        target.CurrentHp = hp;
        // A fatal hit gets a new ReviveDeathSource, sets Dead and is registered in
        // _deathPublications, all under _reviveClaims.
        if (hp == 0)
            lock (_reviveClaims) { target.ReviveDeathSource = $"{RewardSourceId.ProcessRun}/{Guid.NewGuid():N}"; target.Dead = true; _deathPublications.Add(target); }
        return (damage, hp, Math.Max(0, before - hp), shieldDamage);
    }
    /// <summary>
    /// When a buff has its own damage path, its attribute contributions are subtracted from every
    /// stat lookup.
    /// </summary>
    private Func<int, long> PlayerAttributes(GameSession p, StatSheet stats)
    {
        if (!p.Buffs.Any(BuffService.HasOwnDamagePath)) return id => stats[id];
        var own = _buffs.OwnDamagePathAttributes(p);
        return id => stats[id] - own[id];
    }
    /// <summary>
    /// Rolls miss, then base damage, then spread, then crit; a hit always yields at least 1 after
    /// default Math.Round.
    /// </summary>
    private (long, DamageHitResult) Damage(Fighter a, Fighter b, JsonElement skill, int branch = 0, double bonusCrit = 0, bool forceCrit = false)
    {
        if (!NeverMisses(skill) && Rolls.Hit() >= HitRate(a, b, skill)) return (0, DamageHitResult.Miss);
        var damage = BaseDamage(a, b, skill, branch, out _);
        // Spread is 0.97 plus 0.06 times the roll, skipped when either side has FixedDamage.
        if (!a.FixedDamage && !b.FixedDamage) damage *= 0.97 + Rolls.DamageFloat() * 0.06;
        var result = DamageHitResult.Normal;
        if (forceCrit || Rolls.Crit() < CritRate(a, b, skill) + bonusCrit) { damage *= CritMultiplier(a, b); result = DamageHitResult.Critical; }
        return (Math.Max(1L, (long)Math.Round(damage)), result);
    }
    /// <summary>
    /// Flee 600 and Hit 600 give 1 - 0.5 + 0.25 = 0.75; the result is clamped to 0.3..1.
    /// </summary>
    private static double HitRate(Fighter a, Fighter b, JsonElement skill) => NeverMisses(skill) ? 1 : Math.Clamp(1 - (double)b.Flee / (b.Flee + 600) + (double)a.Hit / (a.Hit + 600) * 0.5, 0.3, 1);
    internal static bool NeverMisses(JsonElement skill) => new SkillConfig(skill).SkillHit >= 10000;
    /// <summary>
    /// Cri 2000, ResCri 500, no attributes and _iSkillCri 10000 give 1500 / 10000 x 1 = 0.15.
    /// </summary>
    private static double CritRate(Fighter a, Fighter b, JsonElement skill) => Math.Max(0L, Math.Max(0L, a.Cri - b.ResCri) + (a.Attributes?.Invoke(237) ?? 0) - (b.Attributes?.Invoke(238) ?? 0)) / 10000d * GameData.Int(skill, "_iSkillCri") / 10000d;
    private static double CritMultiplier(Fighter a, Fighter b) => DamageAttributes.CritMultiplier(a.Attributes?.Invoke(209) ?? 0, b.Attributes?.Invoke(210) ?? 0);
    /// <summary>
    /// Arrow-affected skills take the element from the current arrow's Param1 when it parses to
    /// 1..UndeadElement; normal attacks then try ElementFromBuff, and otherwise the skill EleType
    /// is used, at least 1.
    /// </summary>
    internal int AttackElement(GameSession source, JsonElement row)
    {
        var skill = new SkillConfig(row);
        if (skill.AffectByArrow != 0)
        {
        long element = source.BagState.Info.CurrentArrowID; if (element > 0 && ItemConfig.Get(_data, element) is { } arrow && int.TryParse(arrow.Param1, out int value) && value is >= 1 and <= UndeadElement) return value;
        }
        if (skill.IsNormalAttack(_data) && ElementFromBuff(source) is { } equipElement and > 0) return equipElement;
        return (int)Math.Max(1, skill.EleType);
    }
    /// <summary>
    /// Builds pre-roll damage from the skill's branch rate and power, attacker source stat,
    /// defense, flat bonus, element and attribute factors; magic is set when _iDmgType is 2.
    /// </summary>
    private double BaseDamage(Fighter a, Fighter b, JsonElement skill, int branch, out bool magic, bool attack = true)
    {
        long Penetration(int id) => a.Attributes?.Invoke(id) ?? 0;
        magic = GameData.Int(skill, "_iDmgType") == 2;
        var rates = Numbers(skill, "_kDamageParam1"); var powers = Numbers(skill, "_kDamageParam2");
        // A missing branch entry defaults to a rate of 10000, which is x1, and a power of 0.
        double rate = rates.Length > branch ? rates[branch] : 10000; double power = powers.Length > branch ? powers[branch] : 0;
        rate *= a.Attributes is { } calcAttrs ? DamageFormula.Factor(new SkillConfig(skill), branch, calcAttrs) : 1;
        var raw = DamageSource(skill, a.Atk, a.Matk, magic) * rate / 10000 + power + DamageFormula.Flat(new SkillConfig(skill), branch);
        // Penetration ids 219/220 reduce Mdef for magic hits and 217/218 reduce Def otherwise.
        raw *= DefenseFactor(a.Level, magic ? DamageAttributes.DefenseAfterPenetration(b.Mdef, Penetration(219), Penetration(220)) : DamageAttributes.DefenseAfterPenetration(b.Def, Penetration(217), Penetration(218)));
        if (attack) raw = Math.Max(0, raw + DamageAttributes.FlatBonus(a.Attributes, b.Attributes, magic));
        int skillElement = (int)GameData.Int(skill, "_iEleType");
        // A skill element above 1 overrides the attacker's own element.
        int element = skillElement > 1 ? skillElement : a.Element;
        raw *= Math.Clamp(1 + ElementFactor(element, b.Element) / 10000d, 0.1, 10);
        // With no Attributes on either side the attribute factor is skipped.
        if (a.Attributes is null && b.Attributes is null) return raw;
        var config = new SkillConfig(skill);
        return raw * DamageAttributes.Factor(a.Attributes, b.Attributes, new DamageAttributes.Hit(magic, config.DistanceType == 2, !config.IsNormalAttack(_data), element, a.Race, a.Size, a.Attributes is null ? a.Element : 0, b.Race, b.Size, b.Attributes is null ? b.Element : 0, a.Kind, b.Kind));
    }
    /// <summary>
    /// The listed skill ids override the usual choice between Matk and Atk.
    /// </summary>
    internal static double DamageSource(JsonElement skill, double atk, double matk, bool magic) => new SkillConfig(skill).SkillId switch { 12201 or 14316 => matk, 15210 or 15240 => atk + matk, _ => magic ? matk : atk };
    /// <summary>
    /// At level 50, k is 1000, so defense 1000 halves damage; negative defense counts as 0.
    /// </summary>
    internal static double DefenseFactor(long attackerLevel, double defense) { double k = 20 * Math.Max(1, attackerLevel); return k / (k + Math.Max(0, defense)); }
    /// <summary>
    /// Average damage, e.g. hit 0.75, base 100, crit multiplier 1.5 and crit rate 0.2 give 0.75 x
    /// 100 x 1.1 = 82.5.
    /// </summary>
    private double ExpectedDamage(Fighter a, Fighter b, JsonElement skill)
    { var damage = Math.Max(1, BaseDamage(a, b, skill, 0, out _)); return HitRate(a, b, skill) * damage * (1 + (CritMultiplier(a, b) - 1) * Math.Min(1, CritRate(a, b, skill))); }
    /// <summary>
    /// Estimates per-second damage both ways using ExpectedDamage and the attack or swing interval
    /// in ms; the third value is stat 101.
    /// </summary>
    internal (double Player, double Target, long PlayerHp) Duel(GameSession p, MonsterTemplate m)
    {
        var stats = _character.Stats(p);
        var skill = _data.Row("SkillConfig", _skills.CurrentAttack(p))!.Value;
        var playerAttributes = PlayerAttributes(p, stats);
        var player = new Fighter(stats[103], stats[104], stats[AttributeId.Hit], stats[111], p.Progress.Level, AttackElement(p, skill)) { Attributes = playerAttributes, Race = PlayerRace, Size = PlayerSize };
        var target = new Fighter(0, 0, m.Flee, 0, m.Level, m.Element) { Def = m.Def, Mdef = m.Mdef, Flee = m.Flee, Race = m.Race, Size = m.Size, Kind = KindOf(m) };
        var playerDamage = ExpectedDamage(player, target, skill) * 1000 / Math.Max(1, SkillMs(p, skill));
        var normal = new Fighter(m.Atk, m.Matk, m.Hit, m.Cri, m.Level, m.Element) { Race = m.Race, Size = m.Size, Kind = KindOf(m) };
        var monsterTarget = new Fighter(0, 0, 0, 0, p.Progress.Level, ArmorElement(p)) { Def = stats[105], Mdef = stats[106], Flee = stats[110], ResCri = stats[112], Attributes = playerAttributes, Race = PlayerRace, Size = PlayerSize };
        double monsterDamage = _data.Row("SkillConfig", m.NormalSkill) is { } normalSkill ? ExpectedDamage(normal, monsterTarget, normalSkill) : Math.Max(1, m.Atk);
        double monsterDps = monsterDamage * 1000 / Math.Max(1, m.SwingIntervalMs);
        return (playerDamage, monsterDps, stats[101]);
    }
    /// <summary>
    /// Returns the first element of an array field as a number, or null when the field is absent,
    /// not an array or empty.
    /// </summary>
    private static double? FirstNumber(JsonElement row, string field) => row.TryGetProperty(field, out var values) && values.ValueKind == JsonValueKind.Array && values.GetArrayLength() > 0 ? GameData.Number(values[0]) : null;
    /// <summary>
    /// Returns 0 for an attacker element outside 1..UndeadElement or a defender with no EleConfig
    /// row; otherwise it reads the column at attacker - 1.
    /// </summary>
    private double ElementFactor(int attacker, int defender) { if (attacker < 1 || attacker > UndeadElement || _data.Row("EleConfig", defender) is not { } row) return 0; return GameData.Int(row, ElementColumns[attacker - 1]); }
    /// <summary>
    /// LastCombatMs is refreshed on every call, but the status is broadcast only when FightBit is
    /// newly set.
    /// </summary>
    private async Task FightingAsync(GameSession p){ p.LastCombatMs=Now; if((p.StatusBits&FightBit) != 0)return; p.StatusBits|=FightBit; await ToPlayerAndViewersAsync(p,AoiAttrChange,Status(p.Role.Id,p.StatusBits));}

    /// <summary>
    /// Also records the monster in _fightingMonsters the first time it enters combat.
    /// </summary>
    private async Task FightingAsync(MonsterUnit m) { m.LastCombatMs = Now; if ((m.StatusBits & FightBit) != 0) return; m.StatusBits |= FightBit; _fightingMonsters.Add(m); await _world.ToUnitViewersAsync(m, AoiAttrChange, Status(m.Uid, m.StatusBits)); }
    private static AOIAttrChange Status(long uid, long bits)=>new(){EntityUuid=(ulong)uid,StateInfo=new(){Data=new(){Values={(ulong)bits}}}};
    /// <summary>
    /// Publishes a player death: clears skills and buffs, broadcasts the life state, sends revive
    /// info unless a ReviveInfoOwners entry claims the player, then runs the PlayerDied listeners.
    /// </summary>
    private async Task PlayerDiesAsync(GameSession p)
    {
        bool ownsPublication;
        // Add fails when the death is already registered, for example by a commit, and then the
        // caller keeps the duty to release it.
        lock (_reviveClaims) ownsPublication = _deathPublications.Add(p);
        try
        {
            _eventAttacks.Remove(p);
            // A player who was already marked dead keeps the existing ReviveDeathSource.
            if (!p.Dead || p.ReviveDeathSource is null) p.ReviveDeathSource = $"{RewardSourceId.ProcessRun}/{Guid.NewGuid():N}";
            p.Dead = true;
            await ClearSkillsAsync(p);
            await _buffs.ClearOnDeathAsync(p);
            _log.LogInformation("{Name} died", p.Role?.Name);
            await PublishLifeStateAsync(p);
            // The default revive time is 30 seconds after the current Unix time.
            if (!ReviveInfoOwners.Any(owns => owns(p))) await p.SendGameAsync(ReviveInfo, new SyncClientPlayerReviveInfoNtf { BDead = true, ReviveTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30, SceneEntry = p.SceneEntry });
            foreach (var listener in PlayerDied) await listener(p);
        }
        finally
        {
            if (ownsPublication) ReleaseDeathPublication(p);
        }
    }
    /// <summary>
    /// Returns the HP actually lost, or 0 for non-positive damage, no role or a rejected commit.
    /// </summary>
    public async Task<long> EnvironmentDamageAsync(GameSession p, long damage, Func<bool>? valid = null)
    {
        if (damage <= 0 || p.Role is null) return 0;
        if (await CommitPlayerDamageAsync(p, damage, null, valid) is not { } committed) return 0;
        var (_, hp, effective, _) = committed;
        try
        {
            await _character.SetHpSpAsync(p, null, null);
            if (hp == 0) await PlayerDiesAsync(p);
        }
        finally
        {
            if (hp == 0) ReleaseDeathPublication(p);
        }
        return effective;
    }
    /// <summary>
    /// Marks the player dead under the lock; the death publication is released in every case once
    /// this point passes the lock.
    /// </summary>
    internal async Task KillPlayerAsync(GameSession p)
    {
        using (await CharacterService.Lock(p))
        {
            if (p.Dead || p.Role is null || p.SceneLoading) return;
            p.CurrentHp = 0;
            lock (_reviveClaims) { p.ReviveDeathSource = $"{RewardSourceId.ProcessRun}/{Guid.NewGuid():N}"; p.Dead = true; _deathPublications.Add(p); }
        }
        try
        {
            await _character.SetHpSpAsync(p, null, null);
            await PlayerDiesAsync(p);
        }
        finally
        {
            ReleaseDeathPublication(p);
        }
    }
    private async Task PublishLifeStateAsync(GameSession p){ await ToPlayerAndViewersAsync(p,31024,new PlayerLifeStatusNotify{EntityId=p.Role.Id,PlayerLifeStatus=p.Dead?EPlayerLifeStatus.Dead:EPlayerLifeStatus.Alive});await ToPlayerAndViewersAsync(p,EntityBaseChange,LifeState(p));}
    /// <summary>
    /// The camp is EventFaction when it is positive, otherwise 1.
    /// </summary>
    private static EntityBase LifeState(GameSession p)=>new(){Uuid=(ulong)p.Role.Id,EntityTemplateID=(ulong)p.Role.Career,EntityCamp=p.EventFaction > 0 ? p.EventFaction : 1,ElementType=0,State=p.Dead?EntityState.Dead:EntityState.Alive,PlayerLifeStatus=p.Dead?EPlayerLifeStatus.Dead:EPlayerLifeStatus.Alive,NotifyType=EntityBase.Types.NotifyType.Base};

    /// <summary>
    /// The waiter is taken under _reviveClaims but completed after the lock is released, so any
    /// continuation that runs inline does not run while the lock is held.
    /// </summary>
    void ReleaseDeathPublication(GameSession p)
    {
        TaskCompletionSource? waiter;
        lock (_reviveClaims)
        { _deathPublications.Remove(p); waiter = TakeReviveAvailabilityWaiter(p); }
        waiter?.TrySetResult();
    }
}
