/*
 * Resolves talent and passive skill procs after a player's cast has landed on monsters.
 * RuleProcsAsync walks the session's talent proc buffs and matches each one to a Rule. It filters
 * by skill, target, health, weapon, chance and cooldown, then resets a cooldown, applies a buff,
 * or casts an extra hit built from skill and buff config. PassiveProcsAsync runs fixed skill
 * passives, and the falcon path feeds its targets back into RuleProcsAsync. Description values
 * come through Value and logic values through LogicValue, while lookups are cached in _procRows
 * and _describedHits.
 */
using System.Buffers.Binary;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;
namespace LansaNix.Server.Game;
public sealed partial class TalentProcs
{
    /// <summary>
    /// Processed holds the monsters this cast hit. Each talent proc buff is judged on its own, so
    /// every continue skips only that buff.
    /// </summary>
    private async Task RuleProcsAsync(GameSession S, ActiveSkillCast Action, SkillConfig Cast, IReadOnlyList<MonsterUnit> Processed)
    {
        if (S.Role is null)
            return;
        foreach ((long Buff, string[] Description) in S.TalentProcBuffs)
        {
            if (!Rules.TryGetValue(Buff, out var Rule))
                continue;
            // A rule fires either on normal attacks only or on the skill ids listed in Groups.
            if (Rule.NormalAttack ? !Cast.IsNormalAttack(_data) : Array.IndexOf(Rule.Groups, (int)Cast.SkillId) < 0)
                continue;
            MonsterUnit? Target;
            // Area rules cast the buff's logic row on monsters in the cast area, capped by Count.
            // They skip every later check, chance and cooldown included.
            if (Rule.CastArea)
            {
                if (Rule.Count is { } Count)
                {
                    long[]? LogicData = BuffConfig.Get(_data, Buff)?.LogicData;
                    if (LogicData is not null && Rule.Logic < LogicData.Length && ProcRow(LogicData[Rule.Logic]) is { } AreaProc)
                        await _combat.CastExtraAsync(S, AreaProc.Row, [.. _combat.MonstersInCastArea(S, Action).Take((int)Value(Description, Count))]);
                }
                continue;
            }
            // Fallback order: the requested target if alive, then any living hit monster, then a
            // monster within Radius of the target position (or caster) when nothing was hit, then
            // one within Radius of the caster for AroundCaster rules.
            Target = Processed.FirstOrDefault(M => M.Uid == Action.Request.TargetId && M.Hp > 0)
                ?? Processed.FirstOrDefault(M => M.Hp > 0)
                ?? (Processed.Count == 0 && Rule.Radius is { } Radius
                    ? _combat.MonstersNear(S, Action.Request.TargetPos ?? S.Position, (float)Value(Description, Radius)).FirstOrDefault()
                    : null)
                ?? (Rule.AroundCaster && Rule.Radius is { } CasterRadius
                    ? _combat.MonstersNear(S, S.Position, (float)Value(Description, CasterRadius)).FirstOrDefault()
                    : null);
            MonsterUnit? Attack = Target;
            // RandomHit may pick a dead monster; the next check drops such a pick unless the rule
            // needs no target.
            if (Rule.RandomHit && Processed.Count > 0)
                Attack = Processed[Roll(Processed.Count)];
            // Self-buff rules (Buff set, TargetBuff clear) and cooldown-reset rules go on without
            // a living target; every other rule needs one.
            if (Rule is not { Buff: true, TargetBuff: false } and not { ResetCooldown: not 0 } && (Attack is null || Attack.Hp <= 0))
                continue;
            // HpBelow is a percent of max health: with MaxHp 1000 and a value of 30, the proc goes
            // on only while Hp * 100 < 30000, so Hp below 300.
            if (Rule.HpBelow is { } HpBelow && Attack is { } HpTarget && HpTarget.Hp * 100 >= HpTarget.Template.MaxHp * Value(Description, HpBelow))
                continue;
            if (Rule.Weapon is not 0 && !SkillParameterRules.Wields(S, _data, Rule.Weapon) || Rule.Active is not 0 && !SkillParameterRules.HasBuffGroup(S, _data, Rule.Active))
                continue;
            // Chance is a percent scaled to the 0..9999 roll: a value of 25 becomes 2500, so 25%
            // of rolls pass.
            if (Rule.Chance is { } Chance && Roll(10000) >= Value(Description, Chance) * 100)
                continue;
            // Cooldown seconds become milliseconds, so 1.5 gives 1500. Ready is reached only after
            // the chance roll has passed.
            long Cooldown = Rule.Cooldown is { } CooldownSecond ? (long)(Value(Description, CooldownSecond) * 1000d) : 0;
            if (!Ready(S, Buff, Cooldown))
                continue;
            if (Rule.ResetCooldown is not 0)
            {
                await CombatService.ResetCooldownAsync(S, Rule.ResetCooldown);
                continue;
            }
            // After the check above, Attack can be null here only for self-buff rules.
            if (Attack is null || Rule.Buff)
            {
                await AddProcBuffAsync(S, Buff, Rule, Description, Attack);
                continue;
            }
            // Ratio rules build a hit row from the cast skill, repeat it Hits times while any
            // target lives, then may roll a status on each living target.
            if (Rule.Ratio is { } Ratio && SkillConfig.Get(_data, Cast.Id) is { } SkillRow)
            {
                JsonElement Described = DescribedHit(SkillRow, Buff, Rule, Description, Ratio);
                List<MonsterUnit> RatioTargets = Targets(S, Rule, Description, new(Described), Attack, Processed);
                // At least one hit, even when the description value is zero or negative.
                int Hits = Rule.Hits is { } HitCount ? Math.Max(1, (int)Value(Description, HitCount)) : 1;
                for (int I = 0; I < Hits && RatioTargets.Any(M => M.Hp > 0); I++)
                    await _combat.CastExtraAsync(S, Described, RatioTargets);
                if (Rule.Status is not 0 && Rule.StatusChance is { } StatusChance && Rule.StatusSeconds is { } StatusSeconds)
                    foreach (MonsterUnit Status in RatioTargets)
                        if (Status.Hp > 0 && Roll(10000) < Value(Description, StatusChance) * 100)
                            await _buffs.ShowOnUnitAsync(Status, (int)Rule.Status, (int)(Value(Description, StatusSeconds) * 1000), S.Role.Id);
                continue;
            }
            if (Rule.Recast)
            {
                // Recast reuses the current cast's row, with targets taken from that row's own
                // range and TargetMax.
                await _combat.CastExtraAsync(S, Action.Row, Targets(S, Rule with { RowArea = true }, Description, Cast, Attack, Processed), true);
                continue;
            }
            // Otherwise the buff's logic entry at Rule.Logic names the skill row to cast.
            long[]? Logic = BuffConfig.Get(_data, Buff)?.LogicData;
            if (Logic is not null && Rule.Logic < Logic.Length && ProcRow(Logic[Rule.Logic]) is { } CopyRow && Attack.Hp > 0)
                await _combat.CastExtraAsync(S, CopyRow.Row, Targets(S, Rule, Description, CopyRow, Attack, Processed));
        }
    }
    /// <summary>
    /// The effect id sits at index Rule.Logic of the proc buff's logic data. The duration comes
    /// from BuffSeconds in seconds times 1000, or else from the next logic entry as-is: with Logic
    /// 0 and effects [5001, 3000], effect 5001 lasts 3000.
    /// </summary>
    private async Task AddProcBuffAsync(GameSession S, long Buff, Rule Rule, string[] Description, MonsterUnit? Target)
    {
        if (!Rule.Buff || BuffConfig.Get(_data, Buff)?.LogicData is not { } Effects || Rule.Logic >= Effects.Length)
            return;
        long Effect = Effects[Rule.Logic];
        if (BuffConfig.Get(_data, Effect) is null)
            return;
        int Seconds = Rule.BuffSeconds is { } BuffSecond ? (int)(Value(Description, BuffSecond) * 1000d) : Rule.Logic + 1 < Effects.Length ? (int)Effects[Rule.Logic + 1] : 0;
        // A target buff is shown on the monster and skipped when there is no target; otherwise the
        // buff goes on the caster.
        if (!Rule.TargetBuff)
            await _buffs.AddAsync(S, (int)Effect, Seconds, S.Role!.Id);
        else if (Target is not null)
            await _buffs.ShowOnUnitAsync(Target, (int)Effect, Seconds, S.Role!.Id);
    }
    /// <summary>
    /// The ratio percent is scaled by 100, so 150 becomes 15000, and the flat value passes through
    /// unscaled. The buff id is the cache key.
    /// </summary>
    private JsonElement DescribedHit(SkillConfig Trigger, long Buff, Rule Rule, string[] Description, int Ratio)
        => DescribedHit(Trigger, Buff, (long)(Value(Description, Ratio) * 100), Rule.Flat is { } Flat ? (long)Value(Description, Flat) : 0, Rule.Element);
    /// <summary>
    /// The exact id is tried first, then the lowest-level row with that SkillId and Mode 0. The
    /// result is stored in _procRows, so the scan runs once per id.
    /// </summary>
    private SkillConfig? ProcRow(long Id)
        => _procRows.TryGetValue(Id, out SkillConfig? Row) ? Row : _procRows[Id] = SkillConfig.Get(_data, Id)
            ?? SkillConfig.All(_data).Where(R => R.SkillId == Id && R.Mode is 0).OrderBy(R => R.Level).Cast<SkillConfig?>().FirstOrDefault();
    /// <summary>
    /// HitTargets takes living hit monsters capped by Count. RowArea uses Range[0] / 100 as radius
    /// and TargetMax - 1 extras. Radius rules use Others, or Count - 1 extras, so Count 3 gives the
    /// target plus two. With neither, only the target is hit.
    /// </summary>
    private List<MonsterUnit> Targets(GameSession S, Rule Rule, string[] Description, SkillConfig Row, MonsterUnit Target, IReadOnlyList<MonsterUnit> Processed)
    {
        float Radius;
        int Others;
        if (Rule.HitTargets)
        {
            IEnumerable<MonsterUnit> Living = Processed.Where(M => M.Hp > 0);
            return [.. Rule.Count is { } Count ? Living.Take((int)Value(Description, Count)) : Living];
        }
        if (Rule.RowArea)
        {
            Radius = (Row.Range is { Length: >= 1 } ? Row.Range[0] : 0) / 100f;
            Others = (int)Math.Max(0, Row.TargetMax - 1);
        }
        else if (Rule.Radius is { } Circle)
        {
            Radius = (float)Value(Description, Circle);
            Others = Rule.Others is { } Limit ? (int)Value(Description, Limit) : Rule.Count is { } Count ? (int)Value(Description, Count) - 1 : 0;
        }
        else
            return [Target];
        // The main target is left out of the nearby set so it is not counted twice.
        IEnumerable<MonsterUnit> Nearby = _combat.MonstersNear(S, Rule.AroundCaster ? S.Position : Target.Pos, Radius).Where(M => M != Target).Take(Math.Max(0, Others));
        return Rule.OthersOnly ? [.. Nearby] : [Target, .. Nearby];
    }
    /// <summary>
    /// The requested target is used if it was hit, else the first hit monster even if dead; each
    /// passive checks health itself.
    /// </summary>
    private async Task PassiveProcsAsync(GameSession S, ActiveSkillCast Action, SkillConfig Cast, IReadOnlyList<MonsterUnit> Processed, SkillHitInfo Hit)
    {
        if (S.Progress is null || (Processed.FirstOrDefault(M => M.Uid == Action.Request.TargetId) ?? (Processed.Count > 0 ? Processed[0] : null)) is not { } Target)
            return;
        if (Cast.IsNormalAtk is 1)
        {
            await DoubleAttackAsync(S, Cast, Target);
            if (Hit.Dsts.Any(D => D.DstID == Target.Uid && D.HitResult is DamageHitResult.Critical or DamageHitResult.DoubleCritical))
                await KatarMasteryAsync(S);
        }
        if (Cast.IsNormalAttack(_data))
            await AutoBlitzBeatAsync(S, Action, Target);
        await VenomAsync(S, Target);
    }
    /// <summary>
    /// Needs a learned level, a living target and weapon type 1. Desc[1] is the hit count and
    /// desc[2] the ratio percent.
    /// </summary>
    private async Task DoubleAttackAsync(GameSession S, SkillConfig Cast, MonsterUnit Target)
    {
        int DoubleLevel = _skills.Level(S.Progress, DoubleAttack);
        if (DoubleLevel <= 0 || Target.Hp <= 0 || !SkillParameterRules.Wields(S, _data, 1))
            return;
        int DoubleRow = _skills.RealId(DoubleAttack, DoubleLevel);
        if (SkillConfig.Get(_data, DoubleRow) is not { } DoubleConfig || BuffConfig.Get(_data, DoubleRow)?.LogicData is not { Length: > 0 } Logic)
            return;
        // The logic chance is compared straight against the 0..9999 roll, so it is in hundredths
        // of a percent.
        double Chance = LogicValue(S, DoubleAttack, Logic, 0);
        if (Roll(10000) >= Chance)
            return;
        string[] Desc = DoubleConfig.DescData;
        JsonElement Row = DescribedHit(HitRow(DoubleAttackHit) ?? Cast, DoubleRow, (long)(Value(Desc, 2) * 100), 0, 1);
        for (int I = 0; I < Math.Max(1, (int)Value(Desc, 1)) && Target.Hp > 0; I++)
            await _combat.CastExtraAsync(S, Row, [Target]);
        // Triple slash follows only when its talent is present and ready. Its values are radius 0,
        // target count 1, ratio 2, flat 3 and cooldown seconds 4, and its targets lie around the
        // caster.
        if (Talent(S, TripleSlash) is not { } Triple || !Ready(S, TripleSlash, (long)(Value(Triple, 4) * 1000)))
            return;
        List<MonsterUnit> Extra = [.. _combat.MonstersNear(S, S.Position, (float)Value(Triple, 0)).Take((int)Value(Triple, 1))];
        if (Extra.Count > 0)
            await _combat.CastExtraAsync(S, DescribedHit(HitRow(TripleSlashHit) ?? Cast, TripleSlash, (long)(Value(Triple, 2) * 100), (long)Value(Triple, 3), 1), Extra);
    }
    /// <summary>
    /// Gives the level 1 row of a skill group.
    /// </summary>
    private SkillConfig? HitRow(int Group)
        => SkillConfig.Get(_data, _skills.RealId(Group, 1));
    /// <summary>
    /// Needs a falcon. Logic[0] is the chance and logic[1] the mode passed to ModeRow. Rule procs
    /// then run as if the auto row were the cast.
    /// </summary>
    private async Task AutoBlitzBeatAsync(GameSession S, ActiveSkillCast Action, MonsterUnit Target)
    {
        int Level = _skills.Level(S.Progress, BlitzBeat);
        if (Level <= 0 || Target.Hp <= 0 || !FalconFollows(S))
            return;
        if (BuffConfig.Get(_data, _skills.RealId(BlitzBeat, Level))?.LogicData is not { Length: >= 2 } Logic)
            return;
        if (Roll(10000) >= LogicValue(S, BlitzBeat, Logic, 0) || _combat.ModeRow(S, (int)Logic[1], Level) is not { } Auto)
            return;
        SkillConfig AutoRow = new(Auto);
        List<MonsterUnit> FalconTargets = Targets(S, BlitzBeatArea, AutoRow.DescData, AutoRow, Target, []);
        await _combat.CastAutoFalconAsync(S, Auto, FalconTargets);
        await RuleProcsAsync(S, Action, AutoRow, FalconTargets);
    }
    /// <summary>
    /// A falcon counts as present when the rider is not on WolfMount and some career pendant has
    /// Type 1.
    /// </summary>
    private bool FalconFollows(GameSession S) => MountService.Rider(S) != WolfMount
        && S.CareerPendants.Any(Pendant => PendantConfig.Get(_data, Pendant) is { Type: 1 });
    /// <summary>
    /// Logic[0] is the buff id, logic[1] the chance and logic[2] the stack count. Desc[0] is the
    /// cooldown in seconds and desc[2] the duration in seconds.
    /// </summary>
    private async Task KatarMasteryAsync(GameSession S)
    {
        int Level = _skills.Level(S.Progress, KatarMastery);
        if (Level <= 0)
            return;
        int Row = _skills.RealId(KatarMastery, Level);
        if (SkillConfig.Get(_data, Row) is not { } Configured || BuffConfig.Get(_data, Row)?.LogicData is not { Length: >= 3 } Logic)
            return;
        string[] Desc = Configured.DescData;
        if (Roll(10000) >= LogicValue(S, KatarMastery, Logic, 1) || !Ready(S, KatarMastery, (long)(Value(Desc, 0) * 1000)))
            return;
        for (int I = 0; I < (int)LogicValue(S, KatarMastery, Logic, 2); I++)
            await _buffs.AddAsync(S, (int)Logic[0], (int)(Value(Desc, 2) * 1000), S.Role!.Id);
    }
    /// <summary>
    /// The first unexpired DeadlyPoison buff ends the scan, whether or not its roll succeeds.
    /// </summary>
    private async Task VenomAsync(GameSession S, MonsterUnit Target)
    {
        if (Target.Hp <= 0)
            return;
        long Now = MonsterService.NowMs;
        foreach (ActiveBuff Buff in S.Buffs.Where(Buff => Buff.ExpireMs > Now))
            if (BuffConfig.Get(_data, Buff.ConfigId) is { } Config && Config.BuffId == DeadlyPoison && Config.LogicData is { Length: >= 2 } Logic)
            {
                if (Roll(10000) < LogicValue(S, DeadlyPoison, Logic, 0) && ProcRow(Logic[1]) is { } Row)
                    await _combat.CastExtraAsync(S, Row.Row, [Target]);
                return;
            }
    }
    /// <summary>
    /// Modifiers apply in list order: 1 adds, 2 replaces and 5 scales by basis points, so 2000 with
    /// 500 gives 2100. Index 0 also takes modifiers whose Index lies past the logic array.
    /// </summary>
    private static double LogicValue(GameSession S, long Group, long[] Logic, int Index)
    {
        double Value = Index < Logic.Length ? Logic[Index] : 0;
        foreach (SeasonTalentService.BuffAttribute Attribute in S.TalentBuffAttributes)
            if (!Attribute.ByCategory && Attribute.Group == Group && Attribute.Type is 4 && (Attribute.Index == Index || Index == 0 && Attribute.Index >= Logic.Length))
                Value = Attribute.Operation switch
                {
                    1 => Value + Attribute.Value,
                    2 => (double)Attribute.Value,
                    5 => Value * (1 + Attribute.Value / 10000.0),
                    _ => Value
                };
        return Value;
    }
    /// <summary>
    /// Gives the description of the first proc buff with this id, or null.
    /// </summary>
    private static string[]? Talent(GameSession S, long Buff)
    {
        foreach ((long ProcBuff, string[] Description) in S.TalentProcBuffs)
            if (ProcBuff == Buff)
                return Description;
        return null;
    }
    /// <summary>
    /// Cached by trigger id and key only, so later calls for the same pair return the first row
    /// whatever ratio, flat or element they pass. The lock guards the shared dictionary.
    /// </summary>
    private JsonElement DescribedHit(SkillConfig Trigger, long Key, long Ratio, long Flat, long Element, long TargetMax = 0)
    {
        lock (_describedHits)
            return _describedHits.TryGetValue((Trigger.Id, Key), out JsonElement Row) ? Row : _describedHits[(Trigger.Id, Key)] = Trigger.AsDescribedHit(Ratio, Flat, Element, TargetMax);
    }
    /// <summary>
    /// Runs only for this script name and exactly one hit monster, which must be alive.
    /// </summary>
    private async Task LoneEnemyHitAsync(GameSession s, SkillConfig cast, IReadOnlyList<MonsterUnit> processed)
    {
        if (cast.ScriptLogic != "BowlingBashBD01" || processed is not { Count: 1 })
            return;
        var lone = processed[0];
        if (lone == null || lone.Hp <= 0)
            return;
        if (cast.DamageParam1 is not { Length: >= 2 } ratios || cast.DamageParam2 is not { Length: >= 2 } flats)
            return;
        // The second entries of both damage parameter arrays give the ratio and flat values.
        long ratio = ratios[1], flat = flats[1];
        await _combat.CastExtraAsync(s, DescribedHit(cast, 11104, ratio, flat, 0), [lone]);
    }
}
