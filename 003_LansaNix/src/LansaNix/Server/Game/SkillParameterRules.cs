using System.Collections.Concurrent;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;


namespace LansaNix.Server.Game;

/// <summary>
///   Runtime skill-parameter changes. Passive talent grants, talent bonuses gated on wielded
///   items or held buffs, and the <c>_kSkillAttributeList</c> rows of held buffs rewrite a
///   skill row's parameters when it is read; the config table itself is never changed.
///   Rules are gathered again only when one of their sources changed.
/// </summary>
internal static class SkillParameterRules
{

    /// <summary>
    /// Rules are keyed by GameData so that a reloaded config gets fresh parses, and a dropped
    /// revision's cache is collected with it.
    /// </summary>
    private static readonly ConditionalWeakTable<GameData, ConcurrentDictionary<int, Modifier[]>>
        Parsed = new();


    /// <summary>One parsed rule.</summary>
    internal readonly record struct Modifier(int Group, int Type, int Operation, long Value, int Index,
        int Scope = 0, int[]? Tags = null, bool AllTags = false, int Column = 0);


    /// <summary>Rule types that change how a skill is used rather than a row field: its cooldown
    /// mode (15, see <see cref="Mode"/>), whether it may be queued, and its reach lists.</summary>
    internal static class Modify
    {
        internal const int Mode = 15, Queue = 16, ActivateRanges = 22, Ranges = 28;
    }

    private const int Buff1Type = 33, Buff2Type = 34, CostType = 35, LogicType = 31, FlatAtIndexType = 20, FlatType = 30;
    private const long BattleChantGroup = 11505L, EnhancedBattleChantGroup = 11546L;
    private const int CritType = 10;


    /// <summary>The parsed rules of one buff config, cached per config revision.</summary>
    internal static Modifier[] BuffModifiers(GameData data, int configId)
    {
        var rules = Parsed.GetValue(data, static _ => new ConcurrentDictionary<int, Modifier[]>());
        if (rules.TryGetValue(configId, out var cached))
            return cached;

        var list = new List<Modifier>();
        if (data.Row("BuffConfig", configId) is { } buff &&
            buff.TryGetProperty("_kSkillAttributeList", out var attributes) &&
            attributes.ValueKind == JsonValueKind.Array)
        {
            foreach (var item in attributes.EnumerateArray())
                if (Parse(item) is { } modifier)
                    list.Add(modifier);
        }
        // GetOrAdd is used instead of an indexer so that concurrent first reads all return the
        // same array. The list built by a losing thread is discarded.
        return rules.GetOrAdd(configId, list.ToArray());
    }


    /// <summary>
    ///   Parses a rule array (Scope, Category, Type, Operation, Value[, Index[, Column]]).
    ///   <para>
    ///     Scope 0 with category -1 targets every skill; with a positive category it targets that
    ///     exact skill. Scope 1 takes "-1" for every skill, or a category list joined by "and"
    ///     (all must match) or "or" (any may match). Anything else yields null.
    ///   </para>
    /// </summary>
    internal static Modifier? Parse(JsonElement item)
    {
        if (item.ValueKind != JsonValueKind.Array || item.GetArrayLength() < 5 ||
            GameData.Number(item[0]) is not { } scope ||
            GameData.Number(item[2]) is not { } type ||
            GameData.Number(item[3]) is not { } operation ||
            GameData.Number(item[4]) is not { } value)
            return null;

        // Index and Column default to 0 when absent, so they target the first slot, not all slots.
        // A negative Index is needed to reach every element.
        var index = item.GetArrayLength() > 5 && GameData.Number(item[5]) is { } rawIndex ? (int)rawIndex : 0;
        var column = item.GetArrayLength() > 6 && GameData.Number(item[6]) is { } rawColumn ? (int)rawColumn : 0;

        if (scope == 0d)
        {
            var category = GameData.Number(item[1]);
            if (category is -1d)
                return new Modifier(0, (int)type, (int)operation, (long)value, index, 1, null, false, column);
            return category is { } group && group > 0d
                ? new Modifier((int)group, (int)type, (int)operation, (long)value, index, 0, null, false, column)
                : null;
        }

        if (scope != 1d)
            return null;

        // A string category is parsed from its text. Any other JSON kind uses its raw text, so a
        // numeric -1 also reads as "every skill".
        var text = item[1].ValueKind == JsonValueKind.String ? item[1].GetString()! : item[1].GetRawText();
        if (text.Trim() == "-1")
            return new Modifier(0, (int)type, (int)operation, (long)value, index, 1, null, false, column);

        // A list holding both "and" and "or" is split on "and" only. Any token that still contains
        // "or" then fails int parsing, and the whole rule is dropped.
        var all = text.Contains("and", StringComparison.Ordinal);
        var tokens = text.Split(
            all ? "and" : "or", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var tags = new int[tokens.Length];
        for (var i = 0; i < tokens.Length; i++)
        {
            // One unparsable tag rejects the entire rule rather than narrowing it.
            if (!int.TryParse(tokens[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out tags[i]))
                return null;
        }
        return tags.Length != 0
            ? new Modifier(0, (int)type, (int)operation, (long)value, index, 1, tags, all, column)
            : null;
    }


    /// <summary>The session's parsed rules — talents first, then buffs in held order.</summary>
    internal static IReadOnlyList<Modifier> Active(GameSession session, GameData data) =>
        Cache(session, data).Modifiers;


    /// <summary>Whether an equipped or weapon-backpack item's subtype equals subType.</summary>
    internal static bool Wields(GameSession session, GameData data, long subType) =>
        session.Items.Any(i =>
            (i.Grid is 1 or 2) &&
            ItemConfig.Get(data, i.Entry) is { } config && config.SubType == subType);


    /// <summary>Whether any unexpired held buff belongs to the given config group.</summary>
    internal static bool HasBuffGroup(GameSession session, GameData data, long group)
    {
        var now = MonsterService.NowMs;
        return session.Buffs.Any(active => active.ExpireMs > now &&
                                           BuffConfig.Get(data, active.ConfigId) is { } buff &&
                                           (buff.BuffId == group ||
                                            group == BattleChantGroup && buff.BuffId == EnhancedBattleChantGroup));
    }


    /// <summary>Reparses only when the talents, wielded items or held buffs changed.</summary>
    private static SessionCache Cache(GameSession session, GameData data)
    {
        var cache = Sessions.GetOrCreateValue(session);
        var now = MonsterService.NowMs;
        var signature = 17L;
        foreach (var active in session.Buffs)
            signature = ((signature * 31 + active.Guid) * 31 + active.ConfigId) * 31 +
                (long)active.PileCount * 2 + (active.ExpireMs > now ? 1 : 0);
        // Talent lists are hashed by reference identity, not by content. A session only reparses
        // after its lists are replaced, so editing a list in place goes unnoticed.
        signature = ((signature * 31 + RuntimeHelpers.GetHashCode(session.TalentSkillModifiers)) * 31 +
            RuntimeHelpers.GetHashCode(session.PassiveSkillModifiers)) * 31 +
            RuntimeHelpers.GetHashCode(session.TalentChargeModifiers);
        var talents = session.TalentSkillModifiers;
        // Wielded items join the signature only when some talent or passive rule has a wield
        // requirement. Otherwise swapping gear would reparse for nothing.
        if (talents.Any(t => t.Item1 != 0) || session.PassiveSkillModifiers.Any(p => p.Item1.Length != 0))
            foreach (var i in session.Items)
                if (i.Grid is 1 or 2)
                    signature = (signature * 31 + i.Entry) * 31 + (long)i.Grid;
        // The Data check makes a new GameData revision reparse even when the signature is
        // unchanged. Without it, rows cached from the old config would be served.
        if (cache.Signature == signature && ReferenceEquals(cache.Data, data))
            return cache;

        var modifiers = new List<Modifier>();
        // Passive talent grants first: the learned build's permanent sources, which carry
        // a wield requirement rather than the talent/buff source sets below.
        foreach (var (wield, modifier) in session.PassiveSkillModifiers)
        {
            // An empty wield list means no requirement. Otherwise wielding any one of the listed
            // subtypes is enough.
            if (wield.Length != 0 && !wield.Any(subType => Wields(session, data, subType)))
                continue;
            modifiers.Add(modifier);
        }
        // Talent bonuses: each row carries its source's exact requirement.
        foreach (var (skillId, buffId, modifier) in talents)
        {
            // The skillId slot is checked as an item subtype through Wields.
            if (skillId != 0 && !Wields(session, data, skillId))
                continue;
            if (buffId != 0 && !HasBuffGroup(session, data, buffId))
                continue;
            modifiers.Add(modifier);
        }
        // Charge modifiers carry no requirement and are always included.
        modifiers.AddRange(session.TalentChargeModifiers);
        foreach (var active in session.Buffs)
        {
            if (active.ExpireMs <= now)
                continue;
            var buffModifiers = BuffModifiers(data, active.ConfigId);
            // Each stack adds the buff's rules once more. For example, 3 stacks of a +50 add rule
            // apply +50 three times, giving +150.
            for (var stack = 0; stack < active.PileCount; stack++)
                modifiers.AddRange(buffModifiers);
        }

        cache.Signature = signature;
        cache.Data = data;
        cache.Modifiers = modifiers;
        // Derived rows are specific to the relevant modifier set, which may now have changed.
        cache.Rows.Clear();
        return cache;
    }


    private sealed class SessionCache
    {
        public GameData? Data;
        public long Signature = long.MinValue;
        public IReadOnlyList<Modifier> Modifiers = [];
        public readonly Dictionary<int, JsonElement> Rows = [];
    }


    private static readonly ConditionalWeakTable<GameData, ConcurrentDictionary<int, int[]>>
        Categories = new();

    /// <summary>
    /// Session caches live only as long as their sessions. The cache is not guarded for concurrent
    /// use of one session.
    /// </summary>
    private static readonly ConditionalWeakTable<GameSession, SessionCache> Sessions = new();


    /// <summary>Normalized category tags of one skill row, cached per config revision.</summary>
    internal static int[] CategoriesOf(GameData data, JsonElement row)
    {
        var id = (int)GameData.Int(row, "_iID");
        return Categories.GetValue(
                data, static _ => new ConcurrentDictionary<int, int[]>())
            .GetOrAdd(id, _ => row.TryGetProperty("_kSkillCategory", out var raw) &&
                               raw.ValueKind == JsonValueKind.Array
                ? raw.EnumerateArray().Select(value => GameData.Number(value))
                    .Where(value => value.HasValue).Select(value => (int)value!.Value).ToArray()
                : []);
    }


    /// <summary>Whether a modifier's scope and tags describe a skill row. Scope 0 matches the exact
    /// skill in Group; other scopes match every skill, or the rows carrying their tags.</summary>
    internal static bool Matches(Modifier mod, int group, int[] tags)
    {
        if (mod.Scope == 0) return mod.Group == group;
        if (mod.Tags is null) return true;
        if (mod.AllTags)
        {
            foreach (var tag in mod.Tags)
                if (Array.IndexOf(tags, tag) < 0) return false;
            return true;
        }
        foreach (var tag in mod.Tags)
            if (Array.IndexOf(tags, tag) >= 0) return true;
        return false;
    }

    /// <summary>One rule applied to one value: add, set, or percent multiply (Value in 1/10000,
    /// rounded half away from zero); any other operation leaves the value.</summary>
    internal static long Apply(long value, Modifier modifier) => modifier.Operation switch
    {
        1 => value + modifier.Value,
        2 => modifier.Value,
        5 => (long)Math.Round(value * (1 + modifier.Value / 10000.0), MidpointRounding.AwayFromZero),
        _ => value,
    };


    /// <summary>The skill's mode value from its matching type-15 rules, clamped to 0-99.</summary>
    internal static int Mode(int group, int[] tags, IReadOnlyList<Modifier> modifiers)
    {
        long mode = 0;
        foreach (var modifier in modifiers)
        {
            if (modifier.Type == 15 && Matches(modifier, group, tags))
                mode = Apply(mode, modifier);
        }
        // Rules apply in list order, so a later set (operation 2) overrides earlier adds. The
        // result is clamped only at the end.
        return (int)Math.Clamp(mode, 0, 99);
    }

    /// <summary>Additive crit rules matching a skill row, summed as a chance (values in 1/10000).</summary>
    internal static double CritChance(GameSession session, GameData data, JsonElement row)
    {
        var modifiers = Active(session, data);
        if (modifiers.Count == 0) return 0;

        // Skill-exact rules compare against the row's skill ID. Relevant reads _iSkillID for the
        // same purpose.
        var group = (int)new SkillConfig(row).SkillId;
        int[]? tags = null;
        long chance = 0;
        foreach (var modifier in modifiers)
        {
            if (modifier.Type != CritType || modifier.Operation != 1)
                continue;
            // Categories are looked up lazily, only once a crit add rule is found.
            if (Matches(modifier, group, tags ??= CategoriesOf(data, row)))
                chance += modifier.Value;
        }
        return chance / 10_000.0;
    }


    /// <summary>The skill-row field a rule type edits, or null when the type names none.</summary>
    internal static string? Field(int type) => type switch
    {
        0 => "_iCD",
        21 => "_iActionTime",
        23 => "_iChantFix",
        24 => "_iChantVar",
        25 => "_iDistanceMin",
        26 => "_iDistanceMax",
        27 => "_iTargetMax",
        29 => "_kDamageParam1",
        30 => "_kDamageParam2",
        _ => null,
    };


    /// <summary>
    ///   The skill row as the session's rules leave it: the row itself until a matching
    ///   modifier rewrites it, then a cached copy carrying the adjusted values. Returned
    ///   untouched when no writable rule applies. Copies are cached per session by skill ID,
    ///   and shared across sessions keyed by the skill ID and applied modifier signature.
    /// </summary>
    internal static JsonElement Effective(GameSession session, GameData data, JsonElement row)
    {
        var cache = Cache(session, data);
        if (cache.Modifiers.Count == 0) return row;
        var id = (int)GameData.Int(row, "_iID");
        if (cache.Rows.TryGetValue(id, out var copy)) return copy;
        var relevant = Relevant(row, cache.Modifiers, CategoriesOf(data, row));
        // Rows no rule can write are cached as themselves, so later reads skip Relevant.
        if (relevant.Count == 0) return cache.Rows[id] = row;

        // Copies with identical adjustments share one element across the server instead of
        // accumulating one per talent mix per revision. Same modifiers on the same row derive
        // bit-identical JSON, so sharing is exact; the cap bounds the cache under buff churn.
        var signature = string.Join(';', relevant.Select(m => System.FormattableString.Invariant(
            $"{m.Type},{m.Operation},{m.Value},{m.Index},{m.Column}")));
        var shared = SharedRows.GetValue(data, static _ => new ConcurrentDictionary<(int, string), JsonElement>());
        if (!shared.TryGetValue((id, signature), out copy))
        {
            // Clearing the whole map once it holds SharedRowsCap entries bounds memory. Entries
            // already handed out stay valid, because each session keeps its own reference in
            // cache.Rows.
            if (shared.Count >= SharedRowsCap) shared.Clear();
            // GetOrAdd settles a race between two sessions building the same copy, so both keep
            // the element that was stored. Build may still run twice, and its results are
            // identical.
            copy = shared.GetOrAdd((id, signature), _ => Build(row, relevant));
        }
        return cache.Rows[id] = copy;
    }

    /// <summary>Memo bound for shared adjusted rows.</summary>
    private const int SharedRowsCap = 20_000;

    private static readonly ConditionalWeakTable<GameData,
            ConcurrentDictionary<(int Row, string Signature), JsonElement>>
        SharedRows = new();


    /// <summary>Effective copy of an arbitrary row under an explicit modifier set.</summary>
    internal static JsonElement Effective(JsonElement row, IReadOnlyList<Modifier> modifiers, int[] tags)
    {
        var relevant = Relevant(row, modifiers, tags);
        return relevant is { Count: > 0 } ? Build(row, relevant) : row;
    }


    /// <summary>
    ///   The modifiers that can write this row at all; empty means no copy is needed. Writable
    ///   are field types, flat and logic arrays, buff tuples and the cost, with add, set or
    ///   percent multiply.
    /// </summary>
    private static List<Modifier> Relevant(JsonElement row, IReadOnlyList<Modifier> modifiers, int[] tags)
    {
        // Row ID (_iID) keys the caches, while _iSkillID is the group that Scope 0 rules match.
        var group = (int)GameData.Int(row, "_iSkillID");
        return modifiers.Where(m => Matches(m, group, tags) &&
                                    (Field(m.Type) is not null ||
                                     m.Type is FlatAtIndexType or LogicType or (>= Buff1Type and <= CostType)) &&
                                    m.Operation is 1 or 2 or 5).ToList();
    }


    private static JsonElement Build(JsonElement row, List<Modifier> relevant)
    {
        // The copy is built from the raw text, so the config element is never edited.
        var copy = JsonNode.Parse(row.GetRawText())!.AsObject();
        foreach (var mod in relevant)
        {
            if (mod.Type is Buff1Type or Buff2Type)
            {
                ApplyToBuffTuples(copy[mod.Type == Buff1Type ? "_kBuff1" : "_kBuff2"], mod);
                continue;
            }
            if (mod.Type == CostType)
            {
                ApplyToBuffTuples(copy["_kCost"], mod);
                continue;
            }

            var member = mod.Type == FlatAtIndexType ? "_kDamageParam2" : mod.Type == LogicType ? "_kLogicData"
                : Field(mod.Type)!;
            // Types 29 through 31 and type 20 edit arrays. Type 29 also has a scalar Field entry,
            // but it goes through the array branch here.
            if (mod.Type is FlatAtIndexType or (>= 29 and <= LogicType))
            {
                // An empty flat array gets one zero element so the rule has a slot to write.
                if (mod.Type is FlatAtIndexType or FlatType && copy[member] is not JsonArray { Count: > 0 })
                    copy[member] = new JsonArray(JsonValue.Create(0L));

                if (copy[member] is JsonArray values)
                {
                    // A negative Index rewrites every element. An Index past the end rewrites
                    // nothing.
                    var start = mod.Index < 0 ? 0 : mod.Index;
                    var end = mod.Index < 0 ? values.Count : Math.Min(values.Count, start + 1);
                    for (var i = start; i < end; i++)
                    {
                        // Non-integer elements are skipped. A fractional value therefore keeps its
                        // stock number.
                        if (long.TryParse(values[i]?.ToString(), NumberStyles.Integer,
                                CultureInfo.InvariantCulture, out var number))
                            values[i] = Apply(number, mod);
                    }
                }
            }
            else if (long.TryParse(copy[member]?.ToString(), NumberStyles.Integer,
                         CultureInfo.InvariantCulture, out var number))
                copy[member] = Apply(number, mod);
        }

        return JsonSerializer.SerializeToElement(copy);
    }

    /// <summary>
    ///   Rewrites one cell of each tuple in a buff or cost member: the tuple at Index (every
    ///   tuple when Index is negative), cell Column. Tuples too short for Column are skipped.
    /// </summary>
    private static void ApplyToBuffTuples(JsonNode? list, Modifier mod)
    {
        if (list is not JsonArray tuples)
            return;

        for (var tupleIndex = 0; tupleIndex < tuples.Count; tupleIndex++)
        {
            // With Index 2, only the third tuple changes. With Index -1, cell Column of every
            // long-enough tuple changes.
            if (mod.Index >= 0 && tupleIndex != mod.Index)
                continue;
            if (tuples[tupleIndex] is not JsonArray tuple ||
                mod.Column < 0 || mod.Column >= tuple.Count)
                continue;
            // Concatenating with an empty string turns a null cell into empty text, which fails
            // the parse and is skipped.
            if (long.TryParse(tuple[mod.Column] + "", NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out var number))
                tuple[mod.Column] = Apply(number, mod);
        }
    }
}
