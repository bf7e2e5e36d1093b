/*
 * Resolves the extra effects that equipped guardian pets add to their owner's casts. A cast's
 * per-target damage is summed into its GuardianDamage map. That map then drives the hit reactions
 * of secondary pets and the core follow-up hits. Each reaction builds a derived cast and passes it
 * to the shared effect pipeline. Before each step, most loops re-check that the parent cast is
 * still on the owner's current map and that the pet is still equipped, so a proc stops part-way if
 * either changes.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Proceeds only when the auxiliary effect's first damage parameter equals the pet's
    /// description value 2 times 100; for example, value 1.5 needs 150. Monsters and event-area
    /// players are merged, sorted by distance and then by id so ties pick the same targets each
    /// time, and cut to the row's _iTargetMax.
    /// </summary>
    private async Task GuardianWanderReactionAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast parent)
    {
        var effect = GuardianAuxiliary(pet, "Pet_Wanderman_23176");
        if (effect is null || Numbers(effect.Value, "_kDamageParam1").FirstOrDefault() != GuardianPetRules.Description(pet, 2) * 100) return;
        var area = GuardianProcAction(source, pet, parent, effect.Value, 0);
        // For players, current and maximum HP come from stats 2000 and 101. These values are read
        // once here, before any hit lands.
        var enemies = SelectEnemies(source, area, source.Position, null).Select(m => (Id: m.Uid, Hp: m.Hp, Max: m.Template.MaxHp, Distance: Distance(source.Position, m.Pos)))
            .Concat(EventAreaTargets(source, area.Row).Select(p => (Id: p.Role.Id, Hp: _character.Stats(p)[2000], Max: _character.Stats(p)[101], Distance: Distance(source.Position, p.Position))))
            .OrderBy(e => e.Distance).ThenBy(e => e.Id).Take((int)GameData.Int(effect.Value, "_iTargetMax")).ToArray();
        foreach (var enemy in enemies)
        {
            // A map change ends the whole loop, so the remaining nearer-to-farther targets are
            // skipped rather than hit on a new map.
            if (!CurrentCastMap(source, area)) break;
            // Without a core the multiplier is 1; with a core it is the core's description value
            // 0.
            var proc = GuardianProcAction(source, pet, parent, effect.Value, enemy.Id, pet.Core is null ? 1 : GuardianPetRules.CoreDescription(pet, 0));
            await ApplyEffectsAsync(source, proc, source.Position);
            // The core follow-up receives the HP captured before this enemy was hit, not its HP
            // after the proc.
            if (pet.Core is not null && CurrentCastMap(source, proc)) await GuardianWanderCoreAsync(source, pet, proc, enemy.Id, enemy.Hp, enemy.Max);
        }
    }

    /// <summary>
    /// Adds to a target's running total, saturating instead of overflowing. With an existing total
    /// of long.MaxValue - 5 and a new 10, the total stays long.MaxValue. Actions without a map, and
    /// non-positive damage, record nothing.
    /// </summary>
    private static void RecordGuardianDamage(ActiveSkillCast action, long targetId, long damage)
    {
        if (action.GuardianDamage is null || damage <= 0) return;
        var existing = action.GuardianDamage.GetValueOrDefault(targetId);
        action.GuardianDamage[targetId] = damage > long.MaxValue - existing ? long.MaxValue : existing + damage;
    }

    /// <summary>
    /// For each secondary pet with a core and the DamageBuff reaction, the core's two literals are
    /// read as a hit count and a percentage. Each damaged target then takes that many fixed hits of
    /// floor(total × percent / 100). With total 1234 and literals [3, 25], that is three hits of
    /// 308.
    /// </summary>
    private async Task GuardianCoreDamageAsync(GameSession s, ActiveSkillCast action)
    {
        if (action.GuardianDamage is null) return;
        foreach (var passive in _pets.Guardians(s).Where(g => !g.IsPrimary && g.Core is not null && g.Reactive == GuardianPetRules.Reaction.DamageBuff).ToArray())
        {
            var core = passive.Core!.Value;
            var literals = GuardianPetRules.DescriptionLiterals(core);
            // Cores whose literals are not exactly two, or whose count falls outside 1–20, or
            // whose percentage is not positive, are skipped.
            if (literals.Length != 2 || literals[0] is <= 0 or > 20 || literals[1] <= 0) continue;
            // Iterating a snapshot keeps the loop valid if applying hits adds entries to the same
            // map.
            foreach (var (targetId, total) in action.GuardianDamage.ToArray())
            {
                for (var i = 0; i < (int)literals[0]; i++)
                {
                    // Returns rather than continues, so one lost condition cancels the remaining
                    // pets and targets too.
                    if (!CurrentCastMap(s, action) || !_pets.GuardianEquipped(s, passive)) return;
                    var damage = (long)Math.Clamp(Math.Floor(total * literals[1] / 100), 0, long.MaxValue);
                    var proc = GuardianFixedAction(s, passive, core, action, targetId, damage);
                    await ApplyEffectsAsync(s, proc, action.Origin);
                }
            }
        }
    }

    /// <summary>
    /// Builds a one-target synthetic cast whose damage is already fixed in _ro3GuardianFixedHit.
    /// GuardianOutgoingDamage checks that key when choosing which buff bonuses apply. Identity,
    /// scene, origin and facing are copied from the parent. The cast has no chant and a 1 ms
    /// action. SourceEligible repeats the map and equip check when the cast resolves.
    /// </summary>
    private ActiveSkillCast GuardianFixedAction(GameSession s, GuardianPetRules.Skill passive, JsonElement core, ActiveSkillCast parent, long targetId, long damage)
    {
        var row = new JsonObject { ["_iID"] = GameData.Int(core, "_iID"), ["_iSystemType"] = 4, ["_iRangeType"] = 1, ["_iTargetMax"] = 1, ["_iRelease"] = 1, ["_iDistanceMax"] = 100000, ["_kDamageParam1"] = new JsonArray(0), ["_kDamageParam2"] = new JsonArray(1), ["_ro3GuardianFixedHit"] = damage };
        return new()
        {
            Id = parent.Id, OwnerId = parent.OwnerId, WorldScene = parent.WorldScene, SceneGeneration = parent.SceneGeneration, Attachment = parent.Attachment, Row = JsonSerializer.SerializeToElement(row),
            Origin = parent.Origin, Request = new CastSkillReq { SkillId = (int)GameData.Int(core, "_iID"), TargetId = targetId, Face = parent.Request.Face }, StartMs = Now, ChantMs = 0, ActionMs = 1,
            SourceEligible = () => CurrentCastMap(s, parent) && _pets.GuardianEquipped(s, passive)
        };
    }

    /// <summary>
    /// Gives the defence buff to allies within the core's value-0 radius, up to its value-1 count.
    /// Each grant re-checks current() and the ally's state. Then it tries a self damage buff. That
    /// buff's id is the first _kLogicData of the passive's BuffConfig row, and its first _kDescData
    /// must equal core value 2. The attempt also needs a cooldown reservation of core value 3
    /// seconds; for example, 8 gives 8000 ms.
    /// </summary>
    private async Task GuardianHopeCoreAsync(GameSession s, GuardianPetRules.Skill passive, ActiveSkillCast action, int defenceBuff, int duration, Func<bool> current)
    {
        if (passive.Core is not { } core) return;
        foreach (var ally in GuardianReactionAllies(s, (float)GuardianPetRules.CoreDescription(passive, 0), (int)GuardianPetRules.CoreDescription(passive, 1)))
            if (current() && !ally.Dead && !ally.SceneLoading && ally.WorldScene == action.WorldScene) await _buffs.AddGuardianAsync(ally, defenceBuff, duration, action.OwnerId, 0);
        if (!current() || passive.Passive is not { } passiveRow || _data.Row("BuffConfig", GameData.Int(passiveRow, "_iID")) is not { } recovery) return;
        var damageBuff = (int)GuardianPetRules.Numbers(recovery, "_kLogicData").FirstOrDefault();
        if (_data.Row("BuffConfig", damageBuff) is not { } damageConfig
            || GuardianPetRules.Numbers(damageConfig, "_kDescData").FirstOrDefault() != GuardianPetRules.CoreDescription(passive, 2)) return;
        var coreConfig = (int)GameData.Int(core, "_iID");
        if (!ReserveGuardianReaction(s, coreConfig, (int)(GuardianPetRules.CoreDescription(passive, 3) * 1000))) return;
        // The core's value 2, times 100, is the grant's chance out of ten thousand.
        if (RollBuff(JsonSerializer.SerializeToElement(new[] { damageBuff, (int)(GuardianPetRules.CoreDescription(passive, 2) * 100), duration }), out var granted, out var grantedMs))
            await _buffs.AddGuardianAsync(s, granted, grantedMs, action.OwnerId, 0);
    }

    /// <summary>
    /// Takes the highest HpFloorBasisPoints among unexpired guardian-owned buffs, which is 0 when
    /// there are none, and applies it to stat 101, rounding up. With 5000 and 1500 basis points the
    /// floor is 750. A current HP of 600 is returned unchanged, because the floor never exceeds
    /// current HP.
    /// </summary>
    private long GuardianHpFloor(GameSession target, long currentHp)
    {
        var basisPoints = target.Buffs.Where(b => b.IsGuardianOwned && b.ExpireMs > Now).Select(b => b.HpFloorBasisPoints).DefaultIfEmpty().Max();
        return Math.Min(currentHp, (long)Math.Ceiling(_character.Stats(target)[101] * basisPoints / 10000.0));
    }

    /// <summary>
    /// Each branch first checks that the buff or skill data at the pet's star agrees with its
    /// description values, and does nothing on a mismatch.
    /// </summary>
    private async Task GuardianFinalReactionAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast action)
    {
        switch (pet.Reactive)
        {
            case GuardianPetRules.Reaction.ScoutDetection:
                if (GuardianPetRules.BuffAtStar(_data, 23414, pet.Star) is { } scoutBuff
                    && _data.Row("BuffConfig", scoutBuff) is { } scout
                    && Numbers(scout, "_kLogicData").FirstOrDefault() == GuardianPetRules.Description(pet, 0) * 100)
                    await _buffs.AddGuardianAsync(source, scoutBuff, (int)(GuardianPetRules.Description(pet, 1) * 1000), action.OwnerId, 0);
                break;
            case GuardianPetRules.Reaction.CatVulnerability:
                if (GuardianPetRules.BuffAtStar(_data, 23019, pet.Star) is { } vulnerabilityBuff && pet.Passive is { } vulnerabilityPassive && _data.Row("BuffConfig", vulnerabilityBuff) is { } vulnerability)
                {
                    var changes = GameData.Pairs(vulnerability, "_kChangeAttri").ToArray();
                    // The vulnerability buff must hold exactly one change: attribute 1216 at minus
                    // description value 2 times 100.
                    if (changes.Length == 1 && changes[0].Key == 1216 && changes[0].Value == -GuardianPetRules.Description(pet, 2) * 100)
                    {
                        var row = JsonSerializer.SerializeToElement(new DispelEffect(GameData.Int(vulnerabilityPassive, "_iID"), 2, 2,
                            (int)GuardianPetRules.Description(pet, 1), [GuardianPetRules.Description(pet, 0) * 100],
                            [[vulnerabilityBuff, 10000, (int)(GuardianPetRules.Description(pet, 3) * 1000)]]));
                        await ApplyEffectsAsync(source, GuardianProcAction(source, pet, action, row), source.Position);
                    }
                }
                break;
            case GuardianPetRules.Reaction.OwlLightning:
                if (GuardianSkillAtStar(23115, pet.Star) is { } lightning)
                {
                    var row = GuardianPetRules.PulseRow(lightning, new(0, GuardianPetRules.Description(pet, 4) * 100));
                    // Pulse count is description value 3, clamped to 0–50. Pulse n fires n × value
                    // 0 seconds later, so 3 pulses at 1.5 s land at 1.5, 3 and 4.5 seconds.
                    for (var pulse = 1; pulse <= (int)Math.Clamp(GuardianPetRules.Description(pet, 3), 0, 50); pulse++)
                        ScheduleRuntime(action.WorldScene, TimeSpan.FromSeconds(pulse * GuardianPetRules.Description(pet, 0)), async () =>
                        {
                            // Each scheduled pulse re-checks map and equipment when it runs. It
                            // broadcasts a notify only if the application produced at least one
                            // caster.
                            if (CurrentCastMap(source, action) && _pets.GuardianEquipped(source, pet)
                                && await ApplyAsync(source, GuardianProcAction(source, pet, action, row), source.Position) is var result
                                && result.Casters.Count > 0)
                                await BroadcastAsync(source, new GuardianEffectNotifyAck { ProviderSkillId = 23115, Caster = result.Casters[0] });
                        });
                }
                break;
        }
    }

    /// <summary>
    /// Spends one of the window's charges before applying. The effect row is copied before
    /// _iRelease is set, so the stored window effect is unchanged for later kills.
    /// </summary>
    private async Task GuardianKillCurseAsync(GameSession source, GuardianWindow window, Vec3 position)
    {
        if (window.Effect is not { } effect || window.Remaining <= 0) return;
        window.Remaining--;
        var row = GuardianPetRules.CopyObject(effect);
        row["_iRelease"] = 8;
        await ApplyEffectsAsync(source, GuardianProcAction(source, window.Pet, window.Cast, JsonSerializer.SerializeToElement(row)), position);
    }

    /// <summary>
    /// Counts hits against the active guardian buff in group 23014, a group being ConfigId / 100.
    /// The count is consumed once it reaches the threshold. The threshold is description value 3 of
    /// a primary pet with that script, otherwise 1. A threshold of 3 consumes on the third call.
    /// </summary>
    private Task ConsumeGuardianDamageChargeAsync(GameSession source)
    {
        var buff = source.Buffs.FirstOrDefault(b => b.IsGuardianOwned && b.ExpireMs > Now && b.ConfigId / 100 == 23014);
        if (buff is null) return Task.CompletedTask;
        var active = _pets.Guardians(source).FirstOrDefault(p => p.IsPrimary && GuardianPetRules.Script(p.Effect) == "PetSkill_2_2_KuangBaoYueYeMao");
        var required = active is null ? 1 : (int)Numbers(active.Active, "_kDescData").ElementAtOrDefault(3);
        // The counter map is per session and keyed by buff Guid.
        var charges = _guardianDamageCharges.GetOrCreateValue(source);
        var next = charges.GetValueOrDefault(buff.Guid) + 1;
        // Clearing drops counts left from earlier buffs, so only the current buff's progress
        // survives.
        charges.Clear();
        charges[buff.Guid] = next;
        return next >= required ? _buffs.ConsumeGuardianGroupAsync(source, 23014) : Task.CompletedTask;
    }

    /// <summary>
    /// Needs at least one recorded damage target. Secondary pets react only when the primary
    /// skill's categories 3010, 3015 or 3012 match their reaction type.
    /// </summary>
    private async Task GuardianHitReactionsAsync(GameSession source, GuardianPetRules.Skill primary, ActiveSkillCast parent, ActiveSkillCast hit)
    {
        if (hit.GuardianDamage is not { Count: > 0 }) return;
        // A null GuardianOnce set disables this proc. Its key is the negated pet id, so it cannot
        // collide with the positive ids that the MummyCurse check stores in the same set.
        if (GuardianPetRules.Script(primary.Effect) == "xingxingshike" && parent.GuardianOnce?.Add(-primary.PetId) == true)
            foreach (var targetId in hit.GuardianDamage.Keys.ToArray())
                await GuardianTargetBuffAsync(source, primary, parent, targetId, 901801, 100, (int)(Numbers(primary.Active, "_kDescData").ElementAtOrDefault(6) * 1000));
        foreach (var pet in _pets.Guardians(source).Where(p => !p.IsPrimary).ToArray())
        {
            // A lost condition ends processing of all remaining pets, not just this one.
            if (!CurrentCastMap(source, parent) || !_pets.GuardianEquipped(source, pet)) return;
            var normal = GuardianPetRules.Category(primary.Effect, 3010);
            var handle = GuardianPetRules.Category(primary.Effect, 3015);
            var wit = GuardianPetRules.Category(primary.Effect, 3012);
            var eligible = pet.Reactive switch
            {
                GuardianPetRules.Reaction.RainbowExtraHit or GuardianPetRules.Reaction.NightmareControl => normal || handle,
                GuardianPetRules.Reaction.SarahExtraHit => normal || wit,
                GuardianPetRules.Reaction.MummyCurse or GuardianPetRules.Reaction.SilverVulnerability => normal,
                GuardianPetRules.Reaction.MedusaPetrify => handle,
                _ => false
            };
            // RainbowExtraHit also needs a cooldown reservation of description value 2 seconds.
            if (!eligible || pet.Reactive == GuardianPetRules.Reaction.RainbowExtraHit && !ReserveGuardianReaction(source, pet.PetId, (int)(GuardianPetRules.Description(pet, 2) * 1000))) continue;
            // MummyCurse fires once per parent cast. The break below also limits it to the first
            // damaged target.
            if (pet.Reactive == GuardianPetRules.Reaction.MummyCurse && parent.GuardianOnce?.Add(pet.PetId) != true) continue;
            foreach (var targetId in hit.GuardianDamage.Keys.ToArray())
            {
                if (!CurrentCastMap(source, parent) || !_pets.GuardianEquipped(source, pet)) break;
                await GuardianExtraReactionOnTargetAsync(source, pet, parent, targetId);
                if (pet.Reactive == GuardianPetRules.Reaction.MummyCurse) break;
            }
        }
    }

    /// <summary>
    /// Dispatches one secondary pet's reaction against one damaged target. Durations are
    /// description values converted from seconds to milliseconds.
    /// </summary>
    private async Task GuardianExtraReactionOnTargetAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast parent, long targetId)
    {
        switch (pet.Reactive)
        {
            case GuardianPetRules.Reaction.RainbowExtraHit:
                if (GuardianSkillAtStar(23375, pet.Star) is { } fire)
                {
                    // Repeats up to description value 0 hits, clamped to 0–50.
                    var count = (int)Math.Clamp(GuardianPetRules.Description(pet, 0), 0, 50);
                    for (var i = 0; i < count && CurrentCastMap(source, parent); i++)
                    {
                        var before = FindMonster(source.WorldScene, targetId);
                        // A target missing from the monster list gives a null HP, and the lifted
                        // comparison is then false, so event-player targets are never stopped by
                        // this check.
                        if (before is not null && before.Dead || before?.Hp <= 0) break;
                        await ApplyEffectsAsync(source, GuardianProcAction(source, pet, parent, fire, targetId), source.Position, null, before is null ? null : [before]);
                    }
                }
                break;
            case GuardianPetRules.Reaction.SarahExtraHit:
                if (GuardianSkillAtStar(23347, pet.Star) is { } burst && pet.Passive is { } burstPassive)
                    await GuardianAuxiliaryBurstAsync(source, pet, parent, burst, targetId, (int)GuardianPetRules.DescriptionLiterals(burstPassive).FirstOrDefault(1));
                break;
            case GuardianPetRules.Reaction.MummyCurse:
                // Places the curse at the monster's position, or else at the event player's. It
                // does nothing when neither exists.
                if (GuardianSkillAtStar(23127, pet.Star) is { } curse && (FindMonster(source.WorldScene, targetId)?.Pos ?? EventTarget(source, targetId)?.Position) is { } position)
                    await ApplyEffectsAsync(source, GuardianProcAction(source, pet, parent, curse), position);
                break;
            case GuardianPetRules.Reaction.NightmareControl:
                await GuardianTargetBuffAsync(source, pet, parent, targetId, 902401, 100, (int)(GuardianPetRules.Description(pet, 0) * 1000));
                await GuardianTargetBuffAsync(source, pet, parent, targetId, 902501, 100, (int)(GuardianPetRules.Description(pet, 0) * 1000));
                break;
            case GuardianPetRules.Reaction.MedusaPetrify:
                await GuardianTargetBuffAsync(source, pet, parent, targetId, 902101, GuardianPetRules.Description(pet, 0), (int)(GuardianPetRules.Description(pet, 1) * 1000));
                // Besides the petrify roll, opens a ControlledBonus window that lasts description
                // value 2 seconds and carries value 3 as its coefficient.
                RegisterGuardianWindow(source, new GuardianWindow { Pet = pet, Cast = parent, Kind = GuardianWindowKind.ControlledBonus, Expires = Now + (long)(GuardianPetRules.Description(pet, 2) * 1000), Coefficient = GuardianPetRules.Description(pet, 3) });
                break;
            case GuardianPetRules.Reaction.SilverVulnerability:
                await GuardianTargetBuffAsync(source, pet, parent, targetId, GuardianPetRules.ReactiveBuff(_data, pet),
                    100, (int)(GuardianPetRules.Description(pet, 0) * 1000));
                break;
        }
    }

    /// <summary>
    /// Splits the effect's first damage parameter evenly over count pulses. The count is clamped to
    /// at least 1, so the division is never by zero. A parameter of 300 over 3 pulses gives 100
    /// each.
    /// </summary>
    private async Task GuardianAuxiliaryBurstAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast parent, JsonElement effect, long targetId, int count)
    {
        count = Math.Clamp(count, 1, ReflectGrantsStancePercent);
        var row = GuardianPetRules.PulseRow(effect, new(0, Numbers(effect, "_kDamageParam1").FirstOrDefault() / count));
        for (var i = 0; i < count && CurrentCastMap(source, parent) && _pets.GuardianEquipped(source, pet); i++)
            await ApplyEffectsAsync(source, GuardianProcAction(source, pet, parent, row, targetId), source.Position);
    }

    private async Task GuardianTargetBuffAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast parent, long targetId, int buffId, double chance, int duration)
    {
        if (!CurrentCastMap(source, parent) || !_pets.GuardianEquipped(source, pet) || buffId <= 0) return;
        var monster = FindMonster(source.WorldScene, targetId);
        var player = EventTarget(source, targetId);
        // Chance arrives as a percentage and is multiplied by 100 for the roll, as in the grant
        // above.
        var button = JsonSerializer.SerializeToElement(new[] { buffId, chance * 100, duration });
        if (monster is not null && monster.Dead || monster?.Hp <= 0 || monster is null && player is null
            || !RollHostileBuff(button, source, null, player, monster, out var configId, out var baseDuration)) return;
        // When the id matches both a monster and an event player, the monster receives the buff.
        if (monster is not null)
            await _buffs.AddGuardianAsync(monster, configId, baseDuration, parent.OwnerId);
        else if (player is not null)
            await _buffs.AddGuardianAsync(player, configId, baseDuration, parent.OwnerId);
    }

    /// <summary>
    /// Attribute 1215 raises every element. Attributes from 301 upward raise one element each,
    /// offset by element − 1; element 3 matches 303.
    /// </summary>
    private static bool RaisesDamage(long attribute, int element) =>
        attribute == 1215 || element is >= 1 and <= UndeadElement && attribute == 301 + element - 1;

    /// <summary>
    /// Scales damage by 1 + bonus / 10000. The bonus is summed from matching changes on unexpired
    /// guardian buffs, so a bonus of 10000 doubles damage. A bonus of −20000 or lower gives 0,
    /// because the multiplier is floored at 0.
    /// </summary>
    private static long GuardianOutgoingDamage(GameSession source, JsonElement row, long damage)
    {
        var element = (int)Math.Clamp(GameData.Int(row, "_iEleType"), 1, 10);
        // Buffs in group 23014 add their bonus only to rows that are neither guardian effects nor
        // fixed hits, so guardian procs never scale themselves with that group.
        var buffBonus = source.Buffs.Where(b => b.IsGuardianOwned && b.ExpireMs > Now
                && (b.ConfigId / 100 != 23014 || (!IsGuardianEffect(row) && !row.TryGetProperty("_ro3GuardianFixedHit", out _))))
            .SelectMany(b => b.Changes).Where(c => RaisesDamage(c.AttrType, element)).Sum(c => c.Amount);
        return damage > 0
            ? (long)Math.Clamp(Math.Floor(damage * Math.Max(0, 1 + buffBonus / 10000)), 0, long.MaxValue)
            : 0;
    }
}
