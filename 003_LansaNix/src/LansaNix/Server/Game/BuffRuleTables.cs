/*
 * Builds lookup tables of buff rules from the config tables of one GameData and holds the
 * arithmetic that uses them: tag attribute rules, status decay rules, exclusive states, halo rules
 * and recurring damage or heal effects. For caches one instance per GameData, and the private
 * constructor reads every table once and never changes the results. The halo table is finished by
 * AddAurasOfOtherLevels after the HaloConfig rows are read. Land and WouldRefuse work on a
 * DecayTrack the caller owns. DecayTypeOf memoizes each scene's decay type, and TagFactor uses the
 * two PublicParamConfig numbers read at construction.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

internal sealed partial class BuffRuleTables
{
    /// <summary>
    /// Returned by DecayTypeOf when neither a dungeon row nor a world row gives a positive
    /// _iDecayType.
    /// </summary>
    public const int DefaultDecayType = 10000;

    /// <summary>
    /// Formula is always 1 or 2, because the constructor drops other rows; TagFactor uses it to
    /// pick its branch.
    /// </summary>
    public readonly record struct TagRule(int Tag, int AttackAttr, int DefenseAttr, int Formula);

    /// <summary>
    /// RatioBp is in basis points, since Land divides it by 10000.0. Detections of 0 turns the
    /// limit off. Categories is never empty, because the constructor filters those rows out.
    /// </summary>
    public sealed record DecayRule(
        int Id,
        int DecayType,
        int RatioBp,
        int ImmunityMs,
        int Detections,
        int WindowMs,
        int[] Categories);

    /// <summary>
    /// Radius is _iRadius divided by 100, TickMs is at least 50 and TargetMax is at least 1.
    /// Applied holds the BuffConfig ids the halo hands out; it never holds the halo's own id or
    /// another halo's id.
    /// </summary>
    public sealed record HaloRule(
        int Id,
        float Radius,
        int TickMs,
        int TargetMax,
        int TargetType,
        bool Hostile,
        bool IncludeSelf,
        int[] Applied);

    public enum PeriodicKind { Damage, Heal }

    /// <summary>
    /// Heal rules use HealAttr, HealRatioBp and HealFlat and leave Row as default. Damage rules use
    /// Magic, Element and RatioBp, which carries Data1, plus a Row built by PeriodicOf.
    /// </summary>
    public sealed record PeriodicRule(
        int ConfigId,
        PeriodicKind Kind,
        int IntervalMs,
        bool Magic,
        int Element,
        long RatioBp,
        int HealAttr,
        long HealRatioBp,
        long HealFlat,
        JsonElement Row);

    /// <summary>
    /// Mutable per-target state that Land updates and WouldRefuse only reads; callers keep one per
    /// target and rule.
    /// </summary>
    public sealed class DecayTrack
    {
        public int Count;
        public long LastMs;
        public long ImmuneUntilMs;
    }

    // (BuffId without a halo row of its own, halo it borrows, retargeted at friends and self)
    private static readonly (long Self, int Buff, bool Target)[] AurasWithoutARow =
    [
        (11506, 1150501, true),
        (11546, 1150501, false),
        (11547, 1150501, true),
    ];

    /// <summary>
    /// Entries live only as long as their GameData, so newly loaded data gets fresh tables; every
    /// caller of For gets the one stored instance.
    /// </summary>
    private static readonly ConditionalWeakTable<GameData, BuffRuleTables> Cache = new();

    public static BuffRuleTables For(GameData data) =>
        Cache.GetValue(data, d => new BuffRuleTables(d));

    // Buff rows without a halo row that share a halo's BuffId take over that halo,
    // applying their own buffs.
    private static void AddAurasOfOtherLevels(GameData data, Dictionary<int, HaloRule> halos)
    {
        // Halos are visited in Id order and added with TryAdd, so when several halos share a
        // BuffId, the one with the lowest id wins.
        var byBuff = new Dictionary<long, HaloRule>();
        foreach (var halo in halos.Values.OrderBy(r => r.Id))
        {
            if (LansaNix.Server.Data.Config.BuffConfig.Get(data, halo.Id) is { } self)
            {
                byBuff.TryAdd(self.BuffId, halo);
            }
        }

        // The fixed entries overwrite the scanned ones; when Target is true the borrowed halo
        // becomes friendly and includes its owner.
        foreach (var (self, buff, target) in AurasWithoutARow)
        {
            if (halos.TryGetValue(buff, out var rule))
            {
                byBuff[self] = target ? rule with { TargetType = 1, Hostile = false, IncludeSelf = true } : rule;
            }
        }

        // Only BuffConfig rows with no halo of their own and a BuffId found in byBuff get a
        // borrowed halo.
        foreach (var row in data.Table("BuffConfig").Values)
        {
            var buff = new LansaNix.Server.Data.Config.BuffConfig(row);
            int id = (int)buff.Id;
            if (!halos.ContainsKey(id) && byBuff.TryGetValue(buff.BuffId, out var rule))
            {
                // Uses the same filter as the constructor, except that halo ids are checked
                // against the halos dictionary; a row with nothing left to apply gets no halo.
                var applied = buff.LogicData.Select(value => (int)value).Distinct()
                    .Where(b => b != id && !halos.ContainsKey(b)
                                        && LansaNix.Server.Data.Config.BuffConfig.Get(data, b) is { BuffId: > 0 })
                    .ToArray();
                if (applied.Length != 0)
                {
                    // The radius, tick, target cap and targeting come from the borrowed rule; only
                    // the id and the applied buffs change.
                    halos[id] = rule with { Id = id, Applied = applied };
                }
            }
        }
    }

    public IReadOnlyDictionary<int, TagRule> Tags { get; }

    /// <summary>Tag rules per BuffConfig id, taken from the categories the row carries.</summary>
    public IReadOnlyDictionary<int, TagRule[]> TagsByBuff { get; }
    public IReadOnlyList<DecayRule> Decays { get; }
    public IReadOnlyDictionary<int, DecayRule[]> DecaysByBuff { get; }
    public IReadOnlyList<int> ExclusiveStates { get; }
    public IReadOnlyDictionary<int, HaloRule> Halos { get; }

    /// <summary>Recurring damage or heal per BuffConfig id.</summary>
    public IReadOnlyDictionary<int, PeriodicRule> Periodic { get; }

    private readonly GameData _data;
    private readonly ConcurrentDictionary<long, int> _sceneDecay = new();
    private readonly double _stateRate;
    private readonly double _stateDuration;

    private BuffRuleTables(GameData data)
    {
        _data = data;
        var public_ = data.Table("PublicParamConfig");
        // When PublicParamConfig lacks the parameters, the rate defaults to 10 and the constant k
        // defaults to 1000.
        _stateRate = public_.TryGetValue("FormulaParamState1", out var r) ? r.GetDouble() : 10;
        _stateDuration = public_.TryGetValue("FormulaParamState2", out var d) ? d.GetDouble() : 1000;

        var tags = new Dictionary<int, TagRule>();
        foreach (var row in data.Table("BuffTagConfig").Values)
        {
            var formula = (int)GameData.Int(row, "_iFormula");
            int atk = (int)GameData.Int(row, "_iAtkAttrID");
            int def = (int)GameData.Int(row, "_iDefAttrID");

            // Only formulas 1 and 2 with positive attack and defense attribute ids are kept; a
            // later row with the same _iID overwrites an earlier one.
            if (formula is 1 or 2 && atk > 0 && def > 0)
            {
                tags[(int)GameData.Int(row, "_iID")] =
                    new TagRule((int)GameData.Int(row, "_iID"), atk, def, formula);
            }
        }
        Tags = tags;

        // Sorted by Id, so every array in DecaysByBuff keeps Id order.
        Decays =
        [
            .. data.Table("SpecialStatusDecay").Values
                .Select(r => new DecayRule(
                    (int)GameData.Int(r, "_iID"),
                    (int)GameData.Int(r, "_iDecayType"),
                    (int)GameData.Int(r, "_iDecayRatio"),
                    (int)GameData.Int(r, "_iImmunityTime"),
                    (int)GameData.Int(r, "_iImmunodetection"),
                    (int)GameData.Int(r, "_iIntervalDetection"),
                    Ints(r, "_kBuffCategory")))
                .Where(r => r.Categories.Length > 0)
                .OrderBy(r => r.Id),
        ];

        // Positive status ids only, with duplicates removed, in ascending order.
        ExclusiveStates =
        [
            .. data.Table("StateExclusionConfig").Values
                .Select(r => (int)GameData.Int(r, "_iSpecialStatusID")).Where(s => s > 0).Distinct().Order(),
        ];

        // buff -> tag rules, decay rules and periodic effect
        var byBuff = new Dictionary<int, TagRule[]>();
        var decayByBuff = new Dictionary<int, DecayRule[]>();
        var periodic = new Dictionary<int, PeriodicRule>();
        foreach (var row in data.Table("BuffConfig").Values)
        {
            int id = (int)GameData.Int(row, "_iID");
            int[] categories = Ints(row, "_kBuffCategory");
            if (categories.Length != 0)
            {
                // Duplicate categories and categories with no tag rule are skipped.
                var tagRules = categories.Distinct().Where(tags.ContainsKey).Select(c => tags[c]).ToArray();
                if (tagRules.Length != 0)
                {
                    byBuff[id] = tagRules;
                }

                // A decay rule applies to a buff when at least one of its categories is also among
                // the buff's categories.
                var decayRules = Decays.Where(d => d.Categories.Intersect(categories).Any()).ToArray();
                if (decayRules.Length != 0)
                {
                    decayByBuff[id] = decayRules;
                }
            }

            // PeriodicOf reads description text through _data, so _data must already be assigned
            // at this point.
            if (PeriodicOf(row) is { } p)
            {
                periodic[id] = p;
            }
        }
        TagsByBuff = byBuff;
        DecaysByBuff = decayByBuff;
        Periodic = periodic;

        var halos = new Dictionary<int, HaloRule>();
        foreach (var row in data.Table("HaloConfig").Values)
        {
            int id = (int)GameData.Int(row, "_iID");
            // A halo row whose id has no BuffConfig row is skipped entirely.
            if (data.Row("BuffConfig", id) is not { } buffRow)
            {
                continue;
            }

            // Keeps distinct ids from _kLogicData that are not the halo itself, not another
            // HaloConfig id, and point at a BuffConfig row with a positive _iBuffID.
            var applied = Ints(buffRow, "_kLogicData").Distinct()
                .Where(b => b != id && !data.Table("HaloConfig").ContainsKey(b.ToString())
                            && data.Row("BuffConfig", b) is { } a
                            && GameData.Int(a, "_iBuffID") > 0)
                .ToArray();
            int target = (int)GameData.Int(row, "_iTargetType");
            // Target types 2 and 3 are hostile. Type 0 is hostile only when every applied buff has
            // _iType 2, and an empty list counts as friendly. The ! is covered by the filter
            // above, which already found each row.
            bool hostile = target == 2
                           || target == 3
                           || (target == 0 && applied.Length != 0
                               && applied.All(b => GameData.Int(data.Row("BuffConfig", b)!.Value, "_iType") == 2));
            // For example, _iRadius 350 gives a radius of 3.5f. IncludeSelf is true only for a
            // friendly halo whose _iExtraTarget contains 1.
            halos[id] = new HaloRule(
                id,
                GameData.Int(row, "_iRadius") / 100f,
                (int)Math.Max(50, GameData.Int(row, "_iTickTime")),
                (int)Math.Max(1, GameData.Int(row, "_iTargetMax")),
                target,
                hostile,
                !hostile && Ints(row, "_iExtraTarget").Contains(1),
                applied);
        }

        // This must run after the loop, because the borrowed rules are taken from the halos it
        // filled.
        AddAurasOfOtherLevels(data, halos);
        Halos = halos;
    }

    /// <summary>
    /// Formula 1 with rate 10, attack 500 and defense 0 gives (1 + 500 × 0.001) / 1 = 1.5. Both
    /// values are floored at −9000/rate, which is −900 here, so the denominator stays at least 0.1;
    /// only the numerator is clamped at 0. Any other formula uses the second branch: with k = 1000,
    /// attack 1000 and defense 1000 give (1 + 0.5) × (1 − 0.5) = 0.75.
    /// </summary>
    public double TagFactor(long attack, long defense, int formula) =>
        formula switch
        {
            1 =>
                // (1 + max(A, -9000/rate) * rate/10000) / (1 + max(D, -9000/rate) * rate/10000)
                Math.Max(0, 1 + Math.Max(attack, MinTagValue(_stateRate)) * (_stateRate / 10000))
                    / (1 + Math.Max(defense, MinTagValue(_stateRate)) * (_stateRate / 10000)),

            _ =>
                // (1 + A / (A + k)) * (1 - D / (D + k)), k = FormulaParamState2
                Math.Max(0, (1 + Share(attack)) * (1 - Share(defense))),
        };

    /// <summary>A/(A+d) with A floored at -0.9*d so it cannot divide by 0.</summary>
    private double Share(long value)
    {
        // With k = 1000, a value of −2000 is floored to −900, giving −900 / 100 = −9. As a defense
        // share this makes the factor 1 − (−9) = 10, and as an attack share the result is clamped
        // to 0.
        double v = Math.Max(value, -0.9 * _stateDuration);
        return v / (v + _stateDuration);
    }

    // FUN_00478de0: value >= -9000 / rate
    private static double MinTagValue(double rate) => -9000 / rate;

    /// <summary>
    /// Predicts Land's result without changing the track. &amp;&amp; binds tighter than ||, so this
    /// reads as "immune, or the next count reaches a positive Detections". The next count restarts
    /// at 1 when Land would reset the track. For example, with Detections 3 and Count 2 inside the
    /// window, 3 ≥ 3 means a refusal.
    /// </summary>
    public static bool WouldRefuse(DecayRule rule, DecayTrack track, long now) =>
        now < track.ImmuneUntilMs
        || (track.ImmuneUntilMs <= 0 && now - track.LastMs <= rule.WindowMs ? track.Count + 1 : 1)
           >= rule.Detections
        && rule.Detections > 0;

    /// <summary>
    /// Counts an application and gives its decay factor. False while immune, or when the
    /// detection limit is reached, which starts the immunity.
    /// </summary>
    public static bool Land(DecayRule rule, DecayTrack track, long now, out double factor)
    {
        // Every refusal leaves the factor at 1.
        factor = 1;
        if (now < track.ImmuneUntilMs)
        {
            return false;
        }

        // The count resets after any immunity has expired, or after a gap longer than WindowMs; a
        // gap exactly equal to WindowMs keeps counting.
        if (track.ImmuneUntilMs > 0 || now - track.LastMs > rule.WindowMs)
        {
            track.Count = 0;
            track.ImmuneUntilMs = 0;
        }

        track.Count++;
        track.LastMs = now;

        // The landing that reaches the limit is itself refused and starts the immunity.
        if (rule.Detections > 0 && track.Count >= rule.Detections)
        {
            track.ImmuneUntilMs = now + rule.ImmunityMs;
            return false;
        }

        // The first landing always gives 1. With RatioBp 5000, the third landing gives 0.5² =
        // 0.25.
        factor = Math.Pow(rule.RatioBp / 10000.0, track.Count - 1);
        return true;
    }

    // GsSceneCtrl::GetDecayType -> GsScene::GetDecayType: a dungeon first, then the world
    public int DecayTypeOf(long sceneEntry) => _sceneDecay.GetOrAdd(sceneEntry, scene =>
    {
        // A dungeon row takes precedence over a world row. Each result stays cached for the life
        // of this instance.
        long type = (_data.Row("DungeonConfig", scene) ?? _data.Row("WorldConfig", scene)) is { } row
            ? GameData.Int(row, "_iDecayType")
            : 0;
        return type > 0 ? (int)type : DefaultDecayType;
    });

    /// <summary>
    /// The recurring effect of a BuffConfig row, if it has one.
    ///
    ///   1. ``T_AXaddBadd3_etc``: a heal every second; the four fixed parameters give the
    ///      ratio (second), the attribute (third) and the flat amount (fourth).
    ///   2. Damage rows (``_iType`` 2, DmgType 1/2, Data1 &gt; 0) with ``T_Xplus1_Xplus2_Xisbuff``
    ///      tick every first fixed parameter seconds.
    ///   3. Otherwise the description must name damage/HP; ``EVERY @{1} SEC`` takes the
    ///      tick from the description's first parameter, "periodically"/"over time" ticks
    ///      every second.
    /// </summary>
    private PeriodicRule? PeriodicOf(JsonElement row)
    {
        // The formula name is the first string in _kDamageFormulaExtra, and the fixed parameters
        // are the first inner array, with non-numeric entries read as 0.
        int id = (int)GameData.Int(row, "_iID");
        string formula = row.TryGetProperty("_kDamageFormulaExtra", out var f)
                         && f.ValueKind == JsonValueKind.Array && f.GetArrayLength() > 0
                         && f[0].ValueKind == JsonValueKind.String
            ? f[0].GetString()!
            : "";
        double[] fixedParam = row.TryGetProperty("_kDamageParamExtra", out var p)
                              && p.ValueKind == JsonValueKind.Array && p.GetArrayLength() > 0
                              && p[0].ValueKind == JsonValueKind.Array
            ? p[0].EnumerateArray().Select(v => GameData.Number(v) ?? 0).ToArray()
            : [];

        // Needs exactly four parameters; the first is unused, and the casts truncate any
        // fractions.
        if (formula == "T_AXaddBadd3_etc" && fixedParam.Length == 4)
        {
            return new PeriodicRule(
                id,
                PeriodicKind.Heal,
                1000,
                false,
                0,
                0,
                (int)fixedParam[2],
                (long)fixedParam[1],
                (long)fixedParam[3],
                default);
        }

        int type = (int)GameData.Int(row, "_iDmgType");
        long arg = Ints(row, "_kData1").FirstOrDefault();
        // Only _iType 2 rows with DmgType 1 or 2 and a positive first Data1 value can deal
        // periodic damage.
        if (GameData.Int(row, "_iType") != 2 || type is not (1 or 2) || arg <= 0)
        {
            return null;
        }

        int ms = 0;
        if (formula == "T_Xplus1_Xplus2_Xisbuff" && fixedParam.Length != 0)
        {
            // For example, 1.5 gives 1500 ms; a result of zero or below is rejected further down.
            ms = (int)(fixedParam[0] * 1000);
        }
        else if (row.TryGetProperty("_iDescription", out var desc) && desc.ValueKind == JsonValueKind.Array
                 && desc.GetArrayLength() > 0 && desc[0].TryGetInt64(out var key))
        {
            // A row with no usable description key leaves ms at 0 and gets no rule.
            string text = _data.Text(key);
            if (!HurtsText().IsMatch(text))
            {
                return null;
            }

            if (EveryFirstParameter().IsMatch(text) && desc.GetArrayLength() > 1
                                                    && GameData.Number(desc[1]) is { } each)
            {
                // For example, a second description value of 2 gives 2000 ms.
                ms = (int)Math.Round(each * 1000);
            }
            else if (PeriodicText().IsMatch(text))
            {
                ms = 1000; // "over time" without a figure ticks every second
            }
            else
            {
                return null;
            }
        }
        if (ms <= 0)
        {
            return null;
        }

        // The element is raised to at least 1.
        int element = (int)Math.Max(1, GameData.Int(row, "_iEleType"));
        // the damage is evaluated with its own parameters (DmgType, Data1 as the only
        // _kDamageParam1 entry, an empty _kDamageParam2 and the element), not the row's Data array
        var native = JsonSerializer.SerializeToElement(new Dictionary<string, object>
        {
            ["_iDmgType"] = type,
            ["_kDamageParam1"] = new[] { arg },
            ["_kDamageParam2"] = new int[1],
            ["_iEleType"] = element,
        });
        // Magic is true for DmgType 2, and RatioBp carries the Data1 value.
        return new PeriodicRule(
            id,
            PeriodicKind.Damage,
            ms,
            type == 2,
            element,
            arg,
            0,
            0,
            0,
            native);
    }

    /// <summary>
    /// A missing or non-array field gives an empty array; non-numeric entries are dropped and
    /// numbers are cast to int.
    /// </summary>
    private static int[] Ints(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) && value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray().Select(GameData.Number).Where(v => v != null).Select(v => (int)v!.Value).ToArray()
            : [];

    [GeneratedRegex(@"every @\{1\} sec", RegexOptions.IgnoreCase)]
    private static partial Regex EveryFirstParameter();

    /// <summary>
    /// Matches HP only as a whole word, but matches "damage" anywhere in the text, ignoring case.
    /// </summary>
    [GeneratedRegex(@"\bHP\b|damage", RegexOptions.IgnoreCase)]
    private static partial Regex HurtsText();

    [GeneratedRegex(@"periodically|over time", RegexOptions.IgnoreCase)]
    private static partial Regex PeriodicText();

}
