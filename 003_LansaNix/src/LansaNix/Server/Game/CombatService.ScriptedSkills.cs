/*
 * Runs the script-driven parts of skills. It reads skill config rows to pick area shapes and
 * target caps, checks a skill's preconditions as a condition tree, and plays out multi-stage
 * skills whose later stages are queued with ScheduleRuntime. AreaByText describes a skill's area,
 * and EnemiesByText turns that description into a capped, ordered list of monsters. In the
 * take-off chain, HighEnergyTakeOffAsync schedules the landing, HighEnergyLandingAsync turns
 * struck monsters into shields and pulse piles, and HighEnergyPulsesAsync spends those piles. The
 * shadow skills share per-session state in _shadowSpots: LeaveShadow writes it, ReturnsToShadow
 * and ShadowEchoWaits read it, and ReturnToShadowAsync uses it up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Security.Cryptography;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Maps a row's script logic to a text-described area, or returns null when that logic has
    /// none. Checks run in order and the first match wins. The fallback count is TargetMax with a
    /// floor of 1. Example: BlitzBeatLogic with DescData ["a","3.5","2"] gives an AroundTarget area
    /// of size 3.5 with count 1 + 2 = 3.
    /// </summary>
    private static TextArea? AreaByText(JsonElement row)
    {
        var skill = new SkillConfig(row);
        // An index past the end, or text that is not a number, yields 0, so a short row produces a
        // zero-size area rather than an exception.
        double Desc(int i) =>
            i < skill.DescData.Length && double.TryParse(skill.DescData[i], NumberStyles.Float,
                CultureInfo.InvariantCulture, out var v)
                ? v
                : 0;
        var logic = skill.ScriptLogic;
        var data = skill.LogicData;
        var fallback = (int)Math.Max(1, skill.TargetMax);
        if (logic == BlitzBeatLogic)
            return new(TextShape.AroundTarget, Desc(1), 0, 1 + (int)Desc(2), false);
        if (logic.StartsWith("CartRevolution", StringComparison.Ordinal))
            return new(TextShape.AroundTarget, Desc(0), 0, 1 + (int)Desc(1), false);
        if (logic.StartsWith("ArmCannon", StringComparison.Ordinal))
            return new(TextShape.AroundTarget, Desc(3), 0, fallback, false);
        // PoisonBlade is the only shape here marked Shuffled, so its targets are drawn at random
        // instead of nearest-first. Its count is used as is, without the +1.
        if (logic == "PoisonBlade" && data is { Length: >= 1 })
        {
            var count = data[0];
            return new(TextShape.AroundTarget, Desc(3), 0, (int)count, true);
        }
        if (logic == "RuiLiSheJi" && data is { Length: >= 2 })
        {
            var count = data[0];
            var width = data[1];
            // The width is LogicData[1] divided by PulseRatioBasis, and the count is LogicData[0]
            // + 1.
            return new(TextShape.LineToTarget, Desc(0), width / PulseRatioBasis, 1 + (int)count, false);
        }
        if (logic.StartsWith("AimedBolt", StringComparison.Ordinal))
            return new(TextShape.LineToTarget, Desc(0), ArrowLineWidth, 1 + (int)Desc(1), false);
        if (logic == "FlameLauncher")
            return new(TextShape.FrontRectangle, Desc(3), Desc(2), fallback, false);
        return null;
    }

    /// <summary>
    /// Returns the field target cap: LogicData[1] for the Magnus variants and LogicData[0] for
    /// Sanctuary. It returns 0 for other logic or when the data is too short.
    /// </summary>
    private static int FieldTargets(JsonElement row)
    {
        var skill = new SkillConfig(row);
        var logic = skill.ScriptLogic;
        return logic switch
        {
            "Magnus_Exorcismus" or "Magnus_ExorcismusBD" when skill.LogicData is { Length: >= 2 } data => (int)data[1],
            "Sanctuary" when skill.LogicData is { Length: >= 1 } data => (int)data[0],
            _ => 0,
        };
    }

    /// <summary>
    /// Reads DescData[3] as an integer. When that entry is absent or not an integer the result is
    /// 1; a parsed 0 or negative value is returned unchanged.
    /// </summary>
    private static int TrapTargets(JsonElement row) =>
        new SkillConfig(row).DescData is { Length: >= 4 } data
        && int.TryParse(data[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out var count)
            ? count
            : 1;

    /// <summary>
    /// A RangeType 1 skill still counts as an area skill when it can hit more than one target and
    /// its first range is positive.
    /// </summary>
    private static bool AreaDespiteRangeType(SkillConfig skill) =>
        skill.RangeType == 1 && skill.TargetMax > 1 && skill.Range is { Length: >= 1 } ranges && ranges[0] > 0;

    /// <summary>
    /// A null result means the skill has no text area. An empty list means the area needs a live
    /// locked target and has none. Otherwise the locked target counts only if it is alive and
    /// hittable.
    /// </summary>
    private List<MonsterUnit>? EnemiesByText(GameSession s, ActiveSkillCast action, Vec3 center)
    {
        var row = action.Row;
        if (AreaByText(row) is not { } area) return null;
        var locked = FindMonster(s.WorldScene, action.Request.TargetId);
        var aim = locked is { Hp: > 0 } selected && CanHitMonster(s, selected) ? selected : null;
        // Every shape except the front rectangle needs a valid locked target on RangeType 1
        // skills, so without one the cast strikes nothing.
        if (area.Shape != TextShape.FrontRectangle && aim is null &&
            new SkillConfig(row).RangeType == 1) return [];
        var around = aim?.Pos ?? center;
        // AreaHeightRange is scaled by 1/100, so 300 becomes 3 before the height test.
        var height = new SkillConfig(row).AreaHeightRange / 100f;
        // Line shapes aim from the cast origin toward the locked target and fall back to the
        // requested facing without one.
        var aimFace = aim is null
            ? action.Request.Face
            : MonsterService.Angle(action.Origin.X, action.Origin.Z, aim.X, aim.Z);
        var units = _world.Map(s.WorldScene).Units.OfType<MonsterUnit>().Where(m =>
        {
            if (m.Hp <= 0 || !CanHitMonster(s, m)) return false;
            return area.Shape switch
            {
                TextShape.LineToTarget => PointIsOnLine(m.Pos, action.Origin, aimFace, area.Width),
                TextShape.FrontRectangle => PointIsInFrontRectangle(m.Pos, action.Origin, action.Request.Face, area.Width, area.Size),
                _ => Distance(around, m.Pos) <= area.Size && PointIsInEffectHeight(m.Pos, s.Position, height),
            };
        });
        // Nearest-first ordering breaks distance ties by Uid, so equal distances always come out
        // in the same order.
        var selection = area.Shuffled
            ? units.OrderBy(_ => RandomNumberGenerator.GetInt32(int.MaxValue))
            : units.OrderBy(m => Distance(around, m.Pos)).ThenBy(m => m.Uid);
        // The locked target is put first and always counts toward the cap. It is removed from the
        // area query so that it appears only once.
        IEnumerable<MonsterUnit> ordered = aim is null
            ? selection
            : selection.Where(m => !ReferenceEquals(m, aim)).Prepend(aim);
        // At least one monster is taken even when Count is 0 or below. Example: with count 3, a
        // locked target and four monsters in range, the result is the target plus the two nearest
        // others.
        return [.. ordered.Take(Math.Max(1, area.Count))];
    }

    private static bool BlacksmithLine(int career) => career is 6200 or 6300 or 6400;

    /// <summary>
    /// Only AdrenalineRush buffs whose id divided by 100 equals BlacksmithOnlyBuffGroup are limited
    /// to careers 6200, 6300 and 6400. A recipient without a role counts as career 0 and is
    /// refused.
    /// </summary>
    private static bool JobAllowsBuff(string script, int buff, GameSession recipient) =>
        script != "AdrenalineRush" || buff / 100 != BlacksmithOnlyBuffGroup ||
        BlacksmithLine(recipient.Role?.Career ?? 0);

    /// <summary>
    /// Strikes one live, hittable monster with the damage lists replaced by empty ones. The
    /// explosion comes from Buff2[0]: entry 0 is a buff whose LogicData[0] is the explosion skill
    /// id, and entry 2 is the delay in milliseconds.
    /// </summary>
    private async Task PlantDynamiteAsync(GameSession s, ActiveSkillCast action)
    {
        var skill = new SkillConfig(action.Row);
        var target = FindMonster(s.WorldScene, action.Request.TargetId);
        if (target is not { Hp: > 0 } || !CanHitMonster(s, target)) return;
        await ApplyEffectsAsync(s, WithRow(action, skill.WithDamage([], [])), target.Pos.Clone(), null, [target]);
        if (skill.Buff2 is not { Length: >= 1 } buffs || buffs[0] is not { Length: >= 3 } data ||
            BuffConfig.Get(_data, data[0]) is not { LogicData: [var explosionId, ..] } buff ||
            SkillConfig.Get(_data, explosionId) is not { } explosion) return;
        ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(data[2]), async () =>
        {
            var blast = WithRow(action, explosion.WithDamage([], []));
            // The position is cloned when the timer fires, so the blast lands where the monster
            // stands at that moment.
            await ApplyEffectsAsync(s, blast, target.Pos.Clone(), null, [target]);
            await BroadcastSkillEndAsync(s, blast, target.Pos);
        });
    }

    /// <summary>
    /// A condition id of 0, or an id with no config, counts as met.
    /// </summary>
    private bool SkillConditionMet(GameSession s, JsonElement row)
    {
        var condition = new SkillConfig(row).SkillCondition;
        return !(condition != 0 && LCConditionList.Get(_data, condition) is { } root) || NodeMet(s, root);
    }

    /// <summary>
    /// Type 3 is a leaf, type 2 needs any child to pass, and every other type needs all children to
    /// pass. Inverse flips the result. An empty child list makes Any false and All true, so an
    /// empty AND node passes and an empty OR node fails.
    /// </summary>
    private bool NodeMet(GameSession s, LCConditionList node)
    {
        var met = node.Type == 3
            ? LeafMet(s, node.Data)
            : node.Type == 2
                ? SubNodes(node).Any(sub => NodeMet(s, sub))
                : SubNodes(node).All(sub => NodeMet(s, sub));
        return met != node.Inverse;
    }

    /// <summary>
    /// Children are parsed again on each call. A missing or non-array value yields no children.
    /// </summary>
    private static List<LCConditionList> SubNodes(LCConditionList node) =>
        node.SubConditionList is { ValueKind: JsonValueKind.Array } subs
            ? subs.EnumerateArray().Select(sub => new LCConditionList(sub)).ToList()
            : [];

    /// <summary>
    /// Missing data, an unknown condition kind or too few entries all pass. CondBuffLayer reads
    /// raw[2] as the buff id and raw[3] as the minimum pile count, and raw[1] is unused.
    /// CondSceneFlyable passes only when the map config exists and its third RiderForbidden flag is
    /// 0.
    /// </summary>
    private bool LeafMet(GameSession s, long[]? data)
    {
        if (data is not { Length: >= 1 } raw) return true;
        return raw[0] switch
        {
            CondEquip when raw.Length >= 2 => s.Items.Any(item => item.Entry == raw[1]),
            CondMountIs when raw.Length >= 2 => MountService.Rider(s) == raw[1],
            CondMountIsNot when raw.Length >= 2 => MountService.Rider(s) != raw[1],
            CondPendant when raw.Length >= 2 => s.CareerPendants.Any(id => id / 100 == raw[1]),
            CondBuffLayer when raw.Length >= 4 => s.Buffs.Any(b => b.ConfigId == raw[2] && b.PileCount >= raw[3]),
            CondSceneFlyable => MapConfig.Get(_data, s.SceneEntry) is { RiderForbidden: { Length: >= 3 } flags } && flags[2] == 0,
            _ => true,
        };
    }

    /// <summary>Apply a buff, overriding its shield with a formula from the caster's and recipient's stats.</summary>
    internal async Task ApplySkillBuffAsync(StatSheet casterStats, GameSession recipient, int buffId, int durationMs, long sourceId)
    {
        // This buff id also starts the furious storm on the recipient before the buff itself is
        // added.
        if (buffId == 1132401)
            await _buffs.StartFuriousStormAsync(recipient);
        // The shield uses the caster stats passed in and the recipient's current stats. An unknown
        // buff config gives 0, which falls back to a plain add.
        var shield = BuffConfig.Get(_data, buffId) is { } config
            ? SkillShieldRules.Amount(config, casterStats, _character.Stats(recipient))
            : 0;
        if (shield > 0)
            await _buffs.AddSkillShieldAsync(recipient, buffId, durationMs, sourceId, shield);
        else
            await _buffs.AddAsync(recipient, buffId, durationMs, sourceId);
    }

    /// <summary>
    /// Flight lasts ActionMs with a floor of 1 ms. The flying buff outlasts the control immunity by
    /// FlightOutlastsMs. The landing skill is the skill id + 10, and without it no landing is
    /// scheduled and the flying buff simply runs out.
    /// </summary>
    private async Task HighEnergyTakeOffAsync(GameSession s, ActiveSkillCast action)
    {
        var skill = new SkillConfig(action.Row);
        await ApplyEffectsAsync(s, WithRow(action, skill.WithDamage([], [])), action.Origin);
        var flight = Math.Max(1, action.ActionMs);
        await _buffs.AddAsync(s, FlyingBuff, flight + FlightOutlastsMs, s.Role.Id);
        await _buffs.AddAsync(s, ControlImmunity, flight, s.Role.Id);
        if (SkillConfig.Get(_data, skill.Id + 10) is not { } landing) return;
        // The landing waits for the impact offset minus the time already elapsed since the cast
        // started, with a floor of 1 ms. It lands the landing skill where the caster is then; its
        // cast-resolved step hands the monsters struck to HighEnergyLandingAsync.
        var delay = Math.Max(1, LandingOffset(skill, action) - (int)Math.Max(0, Now - action.StartMs));
        ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(delay),
            () => ApplyEffectsAsync(s, WithRow(action, landing.Row), s.Position.Clone()));
    }

    /// <summary>
    /// Uses the second attack point of the skill's show. With fewer than two attack points it falls
    /// back to ActionMs with a floor of 1.
    /// </summary>
    private int LandingOffset(SkillConfig skill, ActiveSkillCast action)
    {
        var show = _data.SkillTemplate(skill.ScriptShow);
        return SkillShow.AttackPoints(show) is [_, var at, ..]
            ? ImpactOffset(show, at, action.ChantMs, action.ActionMs)
            : Math.Max(1, action.ActionMs);
    }

    /// <summary>
    /// The flying buffs are removed first, so even a landing that strikes nothing ends the flight.
    /// The shield lasts DescData[9] seconds times FalconEffectShowScale, or 10,000 when that entry
    /// is missing. Example: seven monsters give seven shield applications and five pulse piles.
    /// </summary>
    private async Task HighEnergyLandingAsync(GameSession s, SkillConfig skill, IReadOnlyList<MonsterUnit> processed)
    {
        foreach (var falcon in s.Buffs.Where(b => b.ConfigId == FlyingBuff).ToArray())
            await _buffs.RemoveAsync(s, falcon);
        if (processed.Count == 0) return;
        var stats = _character.Stats(s);
        var shieldMs = skill.DescData.Length > 9 &&
                       int.TryParse(skill.DescData[9], NumberStyles.Integer, CultureInfo.InvariantCulture,
                           out var seconds)
            ? seconds * FalconEffectShowScale
            : 10_000;
        foreach (var _ in processed)
            await ApplySkillBuffAsync(stats, s, ImpactShieldBuff, shieldMs, s.Role.Id);
        await _buffs.AddUntilSpentAsync(s, PulseBuff, s.Role.Id, Math.Min(processed.Count, 5));
        await _buffs.AddUntilSpentAsync(s, TornadoEnhanceBuff, s.Role.Id);
    }

    /// <summary>
    /// Needs at least one TornadoEnhanceGroup pile. Pulse damage is the DescData entry at index
    /// UndeadElement of skill 1630701, times PulseRatioBasis. Each round picks up to PulseTargets
    /// nearby monsters again around the caster's current position.
    /// </summary>
    private async Task HighEnergyPulsesAsync(GameSession s, SkillConfig tornado)
    {
        if (!_buffs.HasBuffPiles(s, TornadoEnhanceGroup, 1)) return;
        // The piles are counted before the removal loop below; counting afterwards would always
        // give 0 pulses.
        var pulses = s.Buffs.Where(b => b.ConfigId / 100 == PulseGroup).Sum(b => b.PileCount);
        // The snapshot lets buffs be removed while the loop iterates.
        foreach (var buff in s.Buffs.Where(b => b.ConfigId / 100 is PulseGroup
                                                 or TornadoEnhanceGroup).ToArray())
            await _buffs.RemoveAsync(s, buff);
        if (SkillConfig.Get(_data, 1630701) is not { DescData: not null } pulseSkill ||
            pulseSkill.DescData.Length <= UndeadElement ||
            !long.TryParse(pulseSkill.DescData[UndeadElement], NumberStyles.Integer, CultureInfo.InvariantCulture,
                out var wind))
            return;
        var pulse = tornado.AsDescribedHit(wind * PulseRatioBasis, 0, 1, PulseTargets);
        for (var i = 0; i < pulses; i++)
        {
            var targets = MonstersNear(s, s.Position, PulseRadius).Take(PulseTargets).ToList();
            if (targets.Count > 0) await CastExtraAsync(s, pulse, targets, false, 0);
        }
    }

    /// <summary>
    /// True only for the four return scripts when a recorded spot exists and its deadline has not
    /// passed.
    /// </summary>
    private bool ReturnsToShadow(GameSession s, JsonElement row)
    {
        var script = Script(row);
        return script is "RetreatingShadows" or "RetreatingShadowsS1" or ShadowReturnScript or ShadowReturnSeasonScript &&
               _shadowSpots.TryGetValue(s, out var spot) && spot.At is not null && spot.Until > Now;
    }

    /// <summary>
    /// The stay lasts DescData[1] seconds, or 6 when that entry is missing. Example: 4.5 sets Until
    /// to Now + 4500.
    /// </summary>
    private void LeaveShadow(GameSession s, ActiveSkillCast action)
    {
        var skill = new SkillConfig(action.Row);
        var seconds = skill.DescData.Length > 1 &&
                      double.TryParse(skill.DescData[1], NumberStyles.Float,
                          CultureInfo.InvariantCulture, out var parsed)
            ? parsed
            : 6;
        var spot = _shadowSpots.GetOrCreateValue(s);
        spot.At = s.Position.Clone();
        spot.Until = Now + (long)(seconds * 1000);
        // The row is kept so a later return script can start this skill's cooldown.
        var row = spot.Row = action.Row;
        ScheduleRuntime(action.WorldScene, TimeSpan.FromSeconds(seconds), async () =>
        {
            // A return that already cleared At, or a change of role on the session, stops the
            // timer from acting. Ending is set while the cooldown starts, so ShadowEchoWaits
            // reports false during that window.
            if (spot.At is null || s.Role?.Id != action.OwnerId) return;
            spot.At = null;
            spot.Ending = true;
            await StartCooldownAsync(s, row);
            spot.Ending = false;
        });
    }

    /// <summary>
    /// True for the two Retreating scripts when there is no live spot: none was recorded, or, when
    /// not ending, it was used up or has expired.
    /// </summary>
    private bool ShadowEchoWaits(GameSession s, JsonElement row)
    {
        var script = Script(row);
        return script is "RetreatingShadows" or "RetreatingShadowsS1" &&
               (!_shadowSpots.TryGetValue(s, out var spot) || (!spot.Ending && (spot.At is null || spot.Until <= Now)));
    }

    /// <summary>
    /// The return scripts start the stored row's cooldown only when that row is a JSON object; a
    /// default JsonElement is not.
    /// </summary>
    private async Task ReturnToShadowAsync(GameSession s, ActiveSkillCast action)
    {
        if (!_shadowSpots.TryGetValue(s, out var spot) || spot.At is not { } at) return;
        var script = Script(action.Row);
        if (script is ShadowReturnScript or ShadowReturnSeasonScript &&
            spot.Row.ValueKind == JsonValueKind.Object)
            await StartCooldownAsync(s, spot.Row);
        // At is cleared before any await, so the scheduled timer in LeaveShadow sees the spot as
        // used.
        spot.At = null;
        var start = s.Position.Clone();
        var move = MovementEffect(new SkillConfig(action.Row).ScriptShow).Effect;
        await ToPlayerAndViewersAsync(s, SkillMove, new SkillStartMoveNotify
        {
            EntityID = (ulong)s.Role.Id, StartPos = start, EndPos = at,
            SkillConfigId = action.Request.SkillId, EffectId = move,
            StartTimestampMs = Now, MoveType = 1, Face = action.Request.Face, MoveTimeMs = ShadowReturnMs,
        });
        s.CarryBySkill(start, at, Now, ShadowReturnMs);
        await _world.MoveAsync(s, new WalkReq { Pos = at, Dir = s.Face, Face = s.Face, BStop = true }, true);
        foreach (var buff in s.Buffs.Where(b => b.ConfigId / 100 is ShadowEchoGroup or ShadowReturnBuffGroup).ToArray())
            await _buffs.RemoveAsync(s, buff);
    }

    internal static bool StealthBuff(BuffConfig row) => row.BuffCategory.Contains(31L);

    /// <summary>
    /// Checks only unexpired buffs. The stealth answer for each config id is cached in
    /// _stealthRows, and an unknown config is cached as false.
    /// </summary>
    internal bool Stealthed(GameSession player)
    {
        var now = Now;
        foreach (var buff in player.Buffs)
            if (buff.ExpireMs > now && _stealthRows.GetOrAdd(
                    buff.ConfigId, id => BuffConfig.Get(_data, id) is { } row && StealthBuff(row)))
                return true;
        return false;
    }

    /// <summary>
    /// Takes the largest radius from three buff sources, then the SightSprout passive's DescData[0]
    /// times 100, rounded, when that is larger. Example: 7.5 becomes 750. With none of these the
    /// result is 0.
    /// </summary>
    internal int DetectionRadiusCm(GameSession player)
    {
        long maxRadius = 0;
        foreach (var buff in player.Buffs.Where(b => b.ExpireMs > Now))
            if (BuffConfig.Get(_data, buff.ConfigId) is { } config)
            {
                if (config.BuffCategory.Contains(109L))
                    maxRadius = Math.Max(maxRadius, DetectionLogic(player, config.LogicData.FirstOrDefault()));
                else if (buff.IsGuardianOwned && config.BuffId == 23414L)
                    maxRadius = Math.Max(maxRadius, config.LogicData.FirstOrDefault());
                else if (config.BuffId == 12012L && SkillConfig.Get(_data, 1200201L) is { } viewline)
                    maxRadius = Math.Max(maxRadius, viewline.Range.FirstOrDefault());
            }
        return LearnedPassive(player, SightSprout) is { DescData: { Length: >= 1 } desc } passive &&
               double.TryParse(desc[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var sprout)
            ? (int)Math.Max(maxRadius, Math.Round(sprout * 100))
            : (int)maxRadius;
    }

    /// <summary>
    /// Applies the matching talent effects in order: operation 1 adds, operation 2 replaces, and
    /// operation 5 scales by basis points. Example: 500 with operation 5 and value 2000 gives 600.
    /// The result is truncated to a long.
    /// </summary>
    private static long DetectionLogic(GameSession player, long radius)
    {
        var value = (double)radius;
        foreach (var effect in player.TalentBuffAttributes)
            if (effect.ByCategory && effect.Group == 109 && effect.Type == 4 && effect.Index == 0)
                value = effect.Operation switch
                {
                    1 => value + effect.Value,
                    2 => effect.Value,
                    5 => value * (1 + effect.Value / 10000d),
                    _ => value,
                };
        return (long)value;
    }

    /// <summary>
    /// The subject is visible to itself, when not stealthed, when neither side can hit the other,
    /// or when the distance times 100 is within the viewer's detection radius.
    /// </summary>
    internal bool CanSee(GameSession viewer, GameSession subject) =>
        ReferenceEquals(viewer, subject) || !Stealthed(subject) ||
        (!CanPlayerHit(viewer, subject) && !CanPlayerHit(subject, viewer)) ||
        Distance(viewer.Position, subject.Position) * 100f <= DetectionRadiusCm(viewer);

    internal bool Hostile(GameSession source, GameSession target) => CanPlayerHit(source, target);

    /// <summary>
    /// Each call takes a fresh id from ++_sessionIds. The callback keeps the hit valid only while
    /// the source has a role and is not dead.
    /// </summary>
    internal Task CastExtraOnPlayerAsync(GameSession source, SkillConfig row, GameSession target) =>
        HitEventPlayersAsync(source, [target],
            row.Row, (int)row.Id, HitEffect(row.ScriptShow), ++_sessionIds,
            () => source.Role is not null && !source.Dead);
}
