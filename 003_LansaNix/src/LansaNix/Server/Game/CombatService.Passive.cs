/*
 * Computes passive skill bonuses and runs guardian pet reactions for combat. PassiveAttrsOf merges
 * a skill row's attribute pairs with its own buff and its mastery buff into a PassiveAttrs cached
 * by config id. PassiveModifiers walks the rows yielded by PassiveRows, which depends on
 * LearnedPassive and the per-career InitialPassives cache, and turns their buffs into modifiers
 * that may be limited to certain weapons. The guardian methods build synthetic JSON effect rows
 * and wrap them with GuardianProcAction into ActiveSkillCast objects for ApplyEffectsAsync.
 * Deferred or looped guardian work rechecks CurrentCastMap and GuardianEquipped before each step.
 */
using System.Globalization;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Results are stored in _passiveAttrs under the config id, so only the first call for an id
    /// reads the row and buff tables; later calls return that same stored object.
    /// </summary>
    private PassiveAttrs PassiveAttrsOf(JsonElement row)
    {
        var config = new SkillConfig(row);
        if (_passiveAttrs.TryGetValue(config.Id, out var cached))
        {
            return cached;
        }

        // Holds the skill's own Attri pairs and then its own buff's ChangeAttri pairs. Entries
        // that are not exactly two elements long are skipped, so [[5,100],[7]] contributes only
        // (5,100).
        var flat = new List<(long Index, double Value)>();
        foreach (var pair in config.Attri)
        {
            if (pair is { Length: 2 })
            {
                var index = pair[0];
                var value = pair[1];
                flat.Add((index, value));
            }
        }

        var own = OwnBuff(config);
        if (own is not null)
        {
            foreach (var pair in own.Value.ChangeAttri)
            {
                if (pair is { Length: 2 })
                {
                    var index = pair[0];
                    var value = pair[1];
                    flat.Add((index, value));
                }
            }
        }

        // Mastery pairs stay separate from flat because they apply only with the listed weapons.
        // Without a mastery buff or a MasteryWeapons entry, both weapons and mastery stay empty.
        var mastery = new List<(long Index, double Value)>();
        var weapons = Array.Empty<long>();
        var masteryBuff = MasteryBuff(config);
        if (masteryBuff is not null &&
            MasteryWeapons.TryGetValue((int)config.SkillId, out var masteryWeapons))
        {
            weapons = masteryWeapons.ToArray();
            foreach (var pair in masteryBuff.Value.ChangeAttri)
            {
                if (pair is { Length: 2 })
                {
                    var index = pair[0];
                    var value = pair[1];
                    mastery.Add((index, value));
                }
            }
        }

        // Only skill group 15002 sets this value, taken from the fourth DescData entry and parsed
        // with the invariant culture. A short array or a value that does not parse leaves it null.
        double? evadeGuard = null;
        if (config.SkillId == 15002 &&
            config.DescData.Length > 3 &&
            double.TryParse(config.DescData[3],
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out var guard))
        {
            evadeGuard = guard;
        }

        // The assignment expression stores the new entry in the cache and also returns it.
        return _passiveAttrs[config.Id] = new PassiveAttrs(
            flat.ToArray(),
            weapons,
            mastery.ToArray(),
            evadeGuard);
    }

    /// <summary>
    /// The list is built again on every call. An empty weapons array marks a modifier that applies
    /// with any weapon, while mastery modifiers carry the skill's MasteryWeapons list.
    /// </summary>
    internal IReadOnlyList<(long[] Weapons, SkillParameterRules.Modifier Modifier)>
        PassiveModifiers(GameSession session)
    {
        var modifiers =
            new List<(long[] Weapons, SkillParameterRules.Modifier Modifier)>();
        foreach (var row in PassiveRows(session))
        {
            var skill = new SkillConfig(row);
            // For group 14207, DescData[1] parsed as an integer becomes the chance argument of a
            // TurnUndead modifier with otherwise fixed arguments. If it is missing or does not
            // parse, no modifier is added.
            if (skill.SkillId == 14207 &&
                skill.DescData.Length > 1 &&
                long.TryParse(skill.DescData[1],
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out var turnChance))
            {
                modifiers.Add(([], new SkillParameterRules.Modifier(
                    TurnUndead, 30, 1, turnChance, -1, 0, null)));
            }

            var own = OwnBuff(skill);
            if (own is not null)
            {
                foreach (var modifier in SkillParameterRules.BuffModifiers(_data, (int)own.Value.Id))
                {
                    modifiers.Add(([], modifier));
                }
            }
            var mastery = MasteryBuff(skill);
            if (mastery is not null &&
                MasteryWeapons.TryGetValue((int)skill.SkillId, out var weapons))
            {
                foreach (var modifier in SkillParameterRules.BuffModifiers(_data, (int)mastery.Value.Id))
                {
                    modifiers.Add((weapons, modifier));
                }
            }
        }
        return modifiers;
    }

    /// <summary>
    /// Returns 0 for no branch, 1 when the target's HP fraction is at or below logic[2], and 2 for
    /// the SupersonicBlow branch, which is checked first and so takes precedence. The HP fraction
    /// is in units of 1/10000: 300 of 1000 HP gives 3000. Math.Max keeps a zero MaxHp from dividing
    /// by zero.
    /// </summary>
    private int SonicBlowBranch(GameSession s, MonsterUnit target, JsonElement row)
    {
        var skill = new SkillConfig(row);
        if (skill.ScriptLogic != "SonicBlow" ||
            skill.LogicData is not { Length: >= 3 } logic ||
            skill.DamageParam1.Length < 2)
        {
            return 0;
        }
        var threshold = logic[2];
        var percent = target.Hp * 10000d / Math.Max(1, target.Template.MaxHp);
        // Branch 2 needs a third DamageParam1 entry and a learned SupersonicBlow whose first
        // DescData entry parses. That value is scaled by 100 to the same units, so "25" becomes
        // 2500, and 3000 would fail the test and fall through to the threshold check.
        if (skill.DamageParam1.Length > 2 &&
            LearnedPassive(s, SupersonicBlow) is { DescData: [var chance, ..] } &&
            double.TryParse(chance, NumberStyles.Float, CultureInfo.InvariantCulture, out var bonusChance) &&
            percent <= bonusChance * 100d) return 2;
        return percent <= threshold ? 1 : 0;
    }

    /// <summary>
    /// The buff config id joins the mapped buff id with the skill level: buff 12 at level 3 looks
    /// up 12 * PulseRatioBasis + 3. Skills without an OwnBuffs entry get null.
    /// </summary>
    internal BuffConfig? OwnBuff(SkillConfig skill)
        => OwnBuffs.TryGetValue((int)skill.SkillId, out var buffId)
            ? BuffConfig.Get(_data, (long)buffId * PulseRatioBasis + skill.Level)
            : null;

    /// <summary>
    /// Only skills listed in MasteryWeapons are considered. Their own buff's LogicData is scanned
    /// in order, and the first id that resolves to a BuffConfig wins; if none resolves, the result
    /// is null.
    /// </summary>
    private BuffConfig? MasteryBuff(SkillConfig skill)
    {
        var own = MasteryWeapons.ContainsKey((int)skill.SkillId) ? OwnBuff(skill) : null;
        if (own is null)
        {
            return null;
        }
        foreach (var id in own.Value.LogicData)
        {
            if (BuffConfig.Get(_data, id) is { } buff)
            {
                return buff;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when there is no progress, when the group is outside the career's tree, when
    /// its level is zero or lower, or when the resolved config has a BasicType other than 0.
    /// Otherwise the config id is resolved from the group and its current level.
    /// </summary>
    internal SkillConfig? LearnedPassive(GameSession session, int group)
    {
        if (session.Progress is not { } progress ||
            !_skills.InTree(progress.Career, group) ||
            _skills.Level(progress, group) <= 0)
        {
            return null;
        }

        var realId = _skills.RealId(group, _skills.Level(progress, group));
        return SkillConfig.Get(_data, realId) is { } config && config.BasicType == 0
            ? config
            : null;
    }

    /// <summary>
    /// The rows are yielded lazily, so learned state is read as the caller enumerates. Groups
    /// already in progress.Skills come first. Initial passives are yielded only when absent from
    /// that dictionary, so the second loop never repeats a group from the first.
    /// </summary>
    private IEnumerable<JsonElement> PassiveRows(GameSession session)
    {
        if (session.Progress is not { } progress)
        {
            yield break;
        }

        foreach (var group in progress.Skills.Keys)
        {
            if (LearnedPassive(session, group) is { } learned)
            {
                yield return learned.Row;
            }
        }

        foreach (var group in InitialPassives(progress.Career))
        {
            if (!progress.Skills.ContainsKey(group) &&
                LearnedPassive(session, group) is { } learned)
            {
                yield return learned.Row;
            }
        }
    }

    /// <summary>
    /// Each career's list is built once through GetOrAdd. _passiveGroups is filled on first use via
    /// ??= with the distinct positive group ids of rows having BasicType 0, Mode 0 and an initial
    /// level above zero, and is then filtered by the career's skill tree.
    /// </summary>
    private int[] InitialPassives(int career) => _initialPassives.GetOrAdd(career, c =>
    {
        _passiveGroups ??= SkillConfig.All(_data)
            .Where(static r => r.BasicType == 0 && r.Mode == 0 &&
                               r.InitialLevel > 0)
            .Select(static r => (int)r.SkillId).Distinct()
            .Where(static g => g > 0).ToArray();
        return _passiveGroups.Where(g => _skills.InTree(c, g)).ToArray();
    });

    private async Task GuardianAreaReactionAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action, int buff)
    {
        // The ally list is taken as an array before the loop, so it is not enumerated again across
        // the awaits. Before each grant, the ally's predicate and the guardian's equipped state
        // are rechecked. The duration is Description(pet, 0) * 1000, so 5 gives 5000.
        if (pet.Reactive == GuardianPetRules.Reaction.IsisReduction)
        {
            foreach (var (session, current) in GuardianReactionAllies(
                         source,
                         (float)GuardianPetRules.Description(pet, 1),
                         (int)GuardianPetRules.Description(pet, 2) + 1)
                         .Select(ally => (ally, new Func<bool>(() =>
                             ally.RoleId == source.RoleId))).ToArray())
            {
                if (!current() || !_pets.GuardianEquipped(source, pet))
                {
                    continue;
                }
                await _buffs.AddGuardianAsync(
                    session, buff,
                    (int)(GuardianPetRules.Description(pet, 0) * 1000),
                    action.OwnerId, 0, false);
            }
            return;
        }

        if (pet.Passive is not { } passive)
        {
            return;
        }
        // For the Daedre debuff, ReserveGuardianReaction is asked first, with the passive's id and
        // a window of Description(pet, 6) * 1000. If the reservation is refused, the method
        // returns without building any effect.
        var debuffReaction =
            pet.Reactive == GuardianPetRules.Reaction.DaedreDebuff;
        if (debuffReaction && !ReserveGuardianReaction(
                source,
                (int)GameData.Int(passive, "_iID"),
                (int)(GuardianPetRules.Description(pet, 6) * 1000)))
        {
            return;
        }
        // The two reactions read different description slots. The debuff uses 1 for the damage
        // parameter, 2 for the minimum percent and 3 for the buff duration; the other reaction
        // uses 0, 1 and 4. The damage parameter is scaled by 100, so 1.5 becomes 150.
        var effect = JsonSerializer.SerializeToElement(new
        {
            _iID = GameData.Int(passive, "_iID"),
            _iIsNormalAtk = 1,
            _iDamageType = 2,
            _iDamageCnt = 2,
            _iMinDamagePercent = (int)GuardianPetRules.Description(
                pet, debuffReaction ? 2 : 1),
            _kDamageParam1 = new[]
            {
                GuardianPetRules.Description(
                    pet, debuffReaction ? 1 : 0) * 100,
            },
            _kBuff1 = new[]
            {
                new[]
                {
                    buff, 10000,
                    (int)(GuardianPetRules.Description(
                        pet, debuffReaction ? 3 : 4) * 1000),
                },
            },
        });
        await ApplyEffectsAsync(source, GuardianProcAction(
            source, pet, action, effect), source.Position);
    }

    /// <summary>
    /// Three reaction kinds are handed to GuardianFinalReactionAsync unchanged. The rest either
    /// grant a buff directly (Sohee) or resolve a scripted auxiliary skill that is applied as an
    /// effect.
    /// </summary>
    private async Task GuardianAdditionalReactionAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action)
    {
        if (pet.Passive is not { } passive)
        {
            return;
        }
        if (pet.Reactive is GuardianPetRules.Reaction.ScoutDetection or
            GuardianPetRules.Reaction.OwlLightning or
            GuardianPetRules.Reaction.CatVulnerability)
        {
            await GuardianFinalReactionAsync(source, pet, action);
            return;
        }
        if (pet.Reactive == GuardianPetRules.Reaction.SoheeReduction)
        {
            // && binds tighter than ||, and "is var" always matches, so this returns when the
            // passive's BuffConfig row is missing or when the buff named by its first LogicData
            // entry is missing. An empty LogicData looks up id 0.
            if (_data.Row("BuffConfig", GameData.Int(passive, "_iID"))
                is not { } olderRow ||
                (int)Numbers(olderRow, "_kLogicData").FirstOrDefault()
                is var olderBuffId &&
                _data.Row("BuffConfig", olderBuffId) is not { } older)
            {
                return;
            }
            // The older buff is granted only when its first LogicData value equals
            // Description(pet, 1) * 100; for example, 12 must match 1200.
            if (Numbers(older, "_kLogicData").FirstOrDefault()
                == GuardianPetRules.Description(pet, 1) * 100)
            {
                await _buffs.AddGuardianAsync(
                    source, olderBuffId,
                    (int)(GuardianPetRules.Description(pet, 0) * 1000),
                    action.OwnerId, 0, false);
            }
            return;
        }

        var script = pet.Reactive switch
        {
            GuardianPetRules.Reaction.SuccubusSilence => "emochenmo",
            GuardianPetRules.Reaction.ChimeraDebuff => "kaimeilabeidong",
            GuardianPetRules.Reaction.WildcatShield => "yemaobeidong",
            GuardianPetRules.Reaction.IncubusAura => "emodiyu",
            _ => "",
        };
        // The auxiliary is one of the passive's auto-learn skills whose script matches and whose
        // level equals the pet's star. Zero matches or several matches give null and end the
        // reaction.
        if (GuardianLinkedAuxiliary(
                passive, pet.Star, script) is not { } effect)
        {
            return;
        }

        if (pet.Reactive == GuardianPetRules.Reaction.WildcatShield)
        {
            await GuardianWildcatShieldAsync(source, pet, action, effect);
            return;
        }
        if (pet.Reactive == GuardianPetRules.Reaction.IncubusAura)
        {
            await GuardianIncubusReactiveAsync(source, pet, action, effect);
            return;
        }
        // A copy of the auxiliary is applied with both damage parameter arrays emptied, so the
        // proc carries no damage parameters from that row.
        var direct = GuardianPetRules.CopyObject(effect);
        direct["_kDamageParam1"] = new System.Text.Json.Nodes.JsonArray();
        direct["_kDamageParam2"] = new System.Text.Json.Nodes.JsonArray();
        await ApplyEffectsAsync(source, GuardianProcAction(
            source, pet, action,
            JsonSerializer.SerializeToElement(direct)), source.Position);
    }

    private async Task GuardianWildcatShieldAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action, JsonElement effect)
    {
        var proc = GuardianProcAction(source, pet, action, effect);
        // The bonus scales with min(Description(pet, 2), targets in the event area): a cap of 3
        // with 5 targets gives 3, and a per-buff amount of 40 becomes 120. With no targets,
        // nothing is granted.
        var count = Math.Min((int)GuardianPetRules.Description(pet, 2),
            EventAreaTargets(source, proc.Row).Length);
        if (count <= 0)
        {
            return;
        }
        foreach (var tuple in Tuples(effect, "_kBuff1"))
        {
            if (!CurrentCastMap(source, proc) ||
                !RollBuff(tuple, out var id, out var duration) ||
                _data.Row("BuffConfig", id) is not { } row)
            {
                continue;
            }
            // The caster's sheet is passed as both the source and the target stats, because the
            // shield goes on the caster.
            var sheet = _character.Stats(source);
            var amount = PetCombatRules.AttributeAmount(row, sheet, sheet) * count;
            await _buffs.AddGuardianAsync(
                source, id, duration, action.OwnerId, amount, false);
        }
    }

    private async Task GuardianIncubusReactiveAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action, JsonElement effect)
    {
        if (pet.Passive is not { } passive ||
            _data.Row("BuffConfig", GameData.Int(passive, "_iID")) is not { } buffRow ||
            (int)Numbers(buffRow, "_kLogicData").FirstOrDefault()
            is var buffId &&
            _data.Row("BuffConfig", buffId) is not { } buff)
        {
            return;
        }

        // The linked buff must have exactly two ChangeAttri pairs, both keyed 1212 or 1214, each
        // with value Description(pet, 1) * 100. Any other shape grants nothing and schedules
        // nothing.
        var pairs = GameData.Pairs(buff, "_kChangeAttri").ToArray();
        if (pairs.Length != 2 ||
            pairs.Any(p => p.Key is not (1212 or 1214) ||
                           p.Value != GuardianPetRules.Description(pet, 1) * 100))
        {
            return;
        }
        await _buffs.AddGuardianAsync(source, buffId,
            (int)(GuardianPetRules.Description(pet, 0) * 1000), action.OwnerId, 0, false);
        // After the buff, aura ticks are scheduled every Description(pet, 2) seconds for
        // Description(pet, 0) seconds, but only while the cast's map is still current.
        if (CurrentCastMap(source, action))
        {
            ScheduleGuardianAura(
                source, pet, action, effect, GuardianPetRules.Description(pet, 2),
                GuardianPetRules.Description(pet, 0));
        }
    }

    private long GuardianNormalAttackResistance(GameSession target,
        JsonElement skill, long damage)
    {
        // Only normal attacks with positive damage are reduced; every other hit passes through
        // unchanged.
        if (GameData.Int(skill, "_iIsNormalAtk") != 1 || damage <= 0)
        {
            return damage;
        }
        // Resistance is the sum of the first LogicData value of each unexpired guardian-owned buff
        // whose _iBuffID is 23134, in units of 1/10000.
        var resistance = target.Buffs.Where(b => b.IsGuardianOwned && b.ExpireMs > Now)
            .Select(b => _data.Row("BuffConfig", b.ConfigId))
            .OfType<JsonElement>()
            .Where(row => GameData.Int(row, "_iBuffID") == 23134)
            .Sum(row => Numbers(row, "_kLogicData").FirstOrDefault());
        // With resistance 2500, 1000 damage becomes floor(1000 * 0.75) = 750. Resistance of 10000
        // or more clamps the damage to 0.
        return (long)Math.Clamp(Math.Floor(
            damage * Math.Max(0, 1 - resistance / 10000d)), 0, long.MaxValue);
    }

    /// <summary>
    /// The buff is blocked only for the KuangFengXiJuan script with a non-empty tuple whose first
    /// value divided by 100 in integer division is 9024, and only when the target was not already
    /// slowed. For example, 902415 gives 9024 and is blocked unless previouslySlowed is true.
    /// </summary>
    private static bool GuardianAllowsHostileBuff(
        JsonElement row, JsonElement tuple, bool previouslySlowed)
        => GuardianPetRules.Script(row) != KuangFengXiJuan ||
           tuple.GetArrayLength() == 0 ||
           (int)(GameData.Number(tuple[0]) ?? 0) / 100 != 9024 ||
           previouslySlowed;

    private async Task GuardianSpecialSupportAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action)
    {
        // HealRadius heals allies within Description(pet, 1), up to Description(pet, 2) of them,
        // using Description(pet, 0) as the percent coefficient.
        if (pet.Reactive == GuardianPetRules.Reaction.HealRadius)
        {
            await GuardianAreaHealAsync(
                source, pet, action,
                (float)GuardianPetRules.Description(pet, 1),
                (int)GuardianPetRules.Description(pet, 2),
                GuardianPetRules.Description(pet, 0));
            return;
        }
        if (pet.Reactive != GuardianPetRules.Reaction.ShieldRadius ||
            pet.Passive is not { } passive)
        {
            return;
        }

        // ShieldRadius builds one buff tuple from description slots 3, 0, 1 and 2 in that order;
        // RollBuff later reads the tuple in GuardianAreaShieldAsync.
        await GuardianAreaShieldAsync(
            source, pet, action,
            JsonSerializer.SerializeToElement(new
            {
                _iID = GameData.Int(passive, "_iID"),
                _kBuff1 = new object[]
                {
                    new object[]
                    {
                        (int)GuardianPetRules.Description(pet, 3),
                        GuardianPetRules.Description(pet, 0),
                        (int)(float)GuardianPetRules.Description(pet, 1),
                        (int)GuardianPetRules.Description(pet, 2),
                    },
                },
            }),
            (float)GuardianPetRules.Description(pet, 1),
            (int)GuardianPetRules.Description(pet, 2));
    }

    private JsonElement? GuardianLinkedAuxiliary(
        JsonElement owner, int star, string script)
    {
        var matches = Numbers(owner, "_kAutoLearnSkill")
            .Select(id => _data.Row("SkillConfig", (long)id))
            .Where(r => r is { } skill &&
                        GuardianPetRules.Script(skill) == script &&
                        GameData.Int(skill, "_iLevel") == star)
            .ToArray();
        // A single match is required, so more than one qualifying row gives null, the same as no
        // match.
        return matches.Length == 1 ? matches[0] : null;
    }

    private void ScheduleGuardianAura(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast parent,
        JsonElement effect, double interval, double duration)
    {
        // No ticks are scheduled for a zero or negative interval or duration, or when more than
        // 100 ticks would be needed.
        if (interval <= 0 || duration <= 0 || duration / interval > 100)
        {
            return;
        }
        // Ticks land at interval, 2 * interval and so on up to duration. The small tolerance keeps
        // floating-point sums from dropping the last tick: an interval of 1 over 3 seconds gives
        // ticks at 1, 2 and 3.
        for (var delay = interval; delay <= duration + 0.000001; delay += interval)
        {
            ScheduleRuntime(parent.WorldScene, TimeSpan.FromSeconds(delay),
                async () =>
                {
                    // Each tick checks the map and the equipped guardian when it runs, because
                    // either may have changed since scheduling.
                    if (!CurrentCastMap(source, parent) ||
                        !_pets.GuardianEquipped(source, pet))
                    {
                        return;
                    }
                    var proc = GuardianProcAction(
                        source, pet, parent, effect);
                    await ApplyEffectsAsync(
                        source, proc, source.Position);
                });
        }
    }

    private async Task GuardianAreaHealAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action,
        float radius, int maximum, double coefficient)
    {
        if (!CurrentCastMap(source, action))
        {
            return;
        }
        var sheet = _character.Stats(source);
        // The amount is worked out once from the caster's larger pool: MaxHp 5000, MaxSp 2000 and
        // a coefficient of 10 give floor(5000 * 10 / 100) = 500, which DirectHealing then adjusts
        // for the pet's effect.
        var amount = (long)Math.Floor(Math.Max(
            sheet[AttributeId.MaxHp],
            sheet[AttributeId.MaxSp]) * coefficient / 100d);
        amount = GuardianPetRules.DirectHealing(pet.Effect, amount);
        foreach (var (ally, current) in GuardianReactionAllies(
                     source, radius, maximum)
                     .Select(ally => (ally, new Func<bool>(() =>
                         ally.RoleId == source.RoleId))).ToArray())
        {
            if (!CurrentCastMap(source, action) || !current())
            {
                continue;
            }
            // The predicate passed in lets GuardianHealAsync recheck the map and the ally after
            // its own awaits.
            await GuardianHealAsync(
                source, ally, pet.EffectId, action.Id, amount,
                () => CurrentCastMap(source, action) && current());
        }
    }

    private async Task GuardianAreaShieldAsync(GameSession source,
        GuardianPetRules.Skill pet, ActiveSkillCast action,
        JsonElement effect, float radius, int maximum)
    {
        foreach (var ally in GuardianReactionAllies(source, radius, maximum))
        {
            foreach (var tuple in Tuples(effect, "_kBuff1"))
            {
                // A map change or an unequipped guardian stops the whole method. A dead, loading
                // or out-of-scene ally, a failed roll or a missing BuffConfig skips only that
                // tuple.
                if (!CurrentCastMap(source, action) ||
                    !_pets.GuardianEquipped(source, pet))
                {
                    return;
                }
                if (ally.Dead || ally.SceneLoading ||
                    ally.WorldScene != action.WorldScene ||
                    !RollBuff(tuple, out var id, out var duration) ||
                    _data.Row("BuffConfig", id) is not { } row)
                {
                    continue;
                }
                // The amount uses both the caster's and the ally's stats, so it can differ from
                // one ally to the next.
                var amount = PetCombatRules.AttributeAmount(
                    row, _character.Stats(source), _character.Stats(ally));
                await _buffs.AddGuardianAsync(
                    ally, id, duration, action.OwnerId, amount, false);
            }
        }
    }

    private JsonElement? GuardianAuxiliary(
        GuardianPetRules.Skill pet, string script)
    {
        var matches = GuardianTables.Of(_data).Scripted(script, pet.Star);
        // As with GuardianLinkedAuxiliary, only a single scripted row at the pet's star is
        // accepted.
        return matches.Count == 1 ? matches[0] : null;
    }

    private ActiveSkillCast GuardianProcAction(
        GameSession source, GuardianPetRules.Skill pet,
        ActiveSkillCast parent, JsonElement effect, long target = 0,
        double attributeMultiplier = 1)
    {
        // The pet is copied with the given effect and the Damage kind, so DamageRow builds the
        // proc's row from the caster's current stats.
        var row = GuardianPetRules.CopyObject(GuardianPetRules.DamageRow(
            pet with
            {
                Effect = effect,
                Kind = GuardianPetRules.Kind.Damage,
            }, _character.Stats(source)));
        // The flags, system type 4 and the buff multiplier are written into the row that the
        // returned cast carries.
        row["_ro3GuardianProc"] = true;
        row["_iSystemType"] = 4;
        row["_ro3GuardianBuffMultiplier"] = attributeMultiplier;
        // A nonzero target narrows the proc to range type 1 with at most one target.
        if (target != 0)
        {
            row["_iRangeType"] = 1;
            row["_iTargetMax"] = 1;
        }
        // The proc keeps the parent's id, owner, scene, generation and attachment, and takes its
        // origin from Clone of the caster's position. ActionMs is at least 1. SourceEligible
        // rechecks the map and the equipped guardian each time it is called.
        return new ActiveSkillCast
        {
            Id = parent.Id,
            OwnerId = parent.OwnerId,
            WorldScene = parent.WorldScene,
            SceneGeneration = parent.SceneGeneration,
            Attachment = parent.Attachment,
            Row = JsonSerializer.SerializeToElement(row),
            Origin = source.Position.Clone(),
            Request = new CastSkillReq
            {
                SkillId = (int)GameData.Int(effect, "_iID"),
                TargetId = target,
                TargetPos = source.Position.Clone(),
                Face = parent.Request.Face,
            },
            StartMs = Now,
            ChantMs = 0,
            ActionMs = Math.Max(1, (int)GameData.Int(effect, "_iActionTime")),
            SourceEligible = () => CurrentCastMap(source, parent) &&
                                    _pets.GuardianEquipped(source, pet),
        };
    }
}
