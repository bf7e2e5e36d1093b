using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The skill behind an ordinary swing: resolves the basic attack a boss uses, from fixed
/// lists by NPC id and AI name, and from the logic names in <c>SkillConfig</c>.
/// </summary>
public sealed class BossNormalAttacks
{
    /// <summary>
    /// Every domain boss's real basic attack, by NPC id.
    /// </summary>
    private static readonly Dictionary<int, long> ById = new Dictionary<int, long>
    {
        [5020001] = 5204001,
        [5020002] = 5204101,
        [5020003] = 5204201,
        [5020004] = 5204301,
        [5020005] = 5204401,
        [5020006] = 5204501,
        [5020007] = 5204601,
        [5020008] = 5215401,
        [5020009] = 5204901,
        [5020010] = 5204701,
        [5020011] = 5207001,
        [5020012] = 5204801,
        [5020013] = 5209101,
        [5020014] = 5212101,
        [5020015] = 5210501,
        [5020016] = 5210301,
        [5020017] = 5213301
    }.Concat(RiftBossNormalAttacks()).ToDictionary();

    /// <summary>
    /// Each rift boss has five consecutive NPC ids, one per star level, all sharing the first id's
    /// attack; the first entry covers 16000001 through 16000005.
    /// </summary>
    static IEnumerable<KeyValuePair<int, long>> RiftBossNormalAttacks()
    {
        foreach (var (first, skill) in new[]
        {
            (16000001, 16000101L),
            (16000006, 16003101L),
            (16000011, 16003301L),
            (16000016, 16002701L),
            (16000021, 16002901L)
        })
            for (var star = 0; star < 5; star++)
                yield return KeyValuePair.Create(first + star, skill);

        // These rift bosses have a single id each and reuse a domain boss's attack.
        foreach (var (npc, skill) in new[]
        {
            (16000026, 5204301L),
            (16000027, 5204901L),
            (16000028, 5209101L),
            (16000029, 5207001L),
            (16000030, 5210301L)
        })
            yield return KeyValuePair.Create(npc, skill);
    }

    /// <summary>
    /// Basic attacks by AI logic name. An NPC's <c>_iAISpecial</c> matches an entry when it
    /// starts with the name and carries nothing after it but a variant suffix; the longest
    /// matching name wins.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, long> AiScriptAttacks =
        new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
        {
            ["RaidFive_Boss00"] = 4301101,
            ["RaidFive_Boss01"] = 4310101,
            ["RaidFive_Boss02"] = 4320001,
            ["RaidFive_Boss02_minion"] = 4320601,
            ["RaidFive_Boss03"] = 4331101,
            ["RaidFive_Boss04"] = 4340001,
            ["raidFiveBoss06"] = 4361101,
            ["RaidFive_Boss07"] = 4370001,
            ["RaidFive_Boss08"] = 4380001,
            ["RaidFive_Boss09"] = 4391101,

            ["MistressMiddleValhalla"] = 5900101,
            ["mayaValhalla"] = 5920101,
            ["osirisValhalla"] = 5930101,
            ["MoonlightValhalla"] = 5940101,
            ["PharaohValhalla"] = 5950101,
            ["BaphometValhalla"] = 5960101,
            ["DrakeValhalla"] = 5970101,

            ["Raid_S01_Boss01"] = 14721001,
            ["Raid_S01_Boss02"] = 14740100,
            ["Model_AI_Test_Boss3"] = 14761000,
            ["Raid_S01_Boss04"] = 14781101
        };

    /// <summary>
    /// The name a story boss's skill logic uses, where it differs from the name in its AI.
    /// </summary>
    private static readonly Dictionary<string, string> StoryAliases = new(StringComparer.OrdinalIgnoreCase)
    {
        ["HuangJinChong"] = "GoldenBug",
        ["BaFengTe"] = "Baphomet",
        ["DevilBoss"] = "EvilBoss"
    };

    // suffixes that only mark a variant of the same logic
    private static readonly Regex Variant = new(
        @"^(_?(easy|eazy|ez|test|peak|simple|hard|emeng|\d+))*$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    // logic names of an ordinary swing
    private static readonly Regex SwingName = new(
        @"(NormalAttack\d*|Attack(ing)?\d*|_atk\d*|_PG)$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// Read on every lookup; the index below is derived from it once and never rebuilt.
    /// </summary>
    private readonly GameData syr;
    private Index _index;
    private readonly object _sync;

    public BossNormalAttacks(GameData data)
    {
        syr = data;
        _sync = new object();
    }

    /// <summary>
    /// Lookups built once, on first use: <c>SkillConfig</c> ids by lower-cased logic name,
    /// and the fixed basic attack by AI name where every boss sharing that AI agrees.
    /// </summary>
    private sealed record Index(Dictionary<string, List<long>> ByLogic, Dictionary<string, long> ByMvpAi);

    /// <summary>
    /// Double-checked lazy build: the unlocked read returns an index already published, and the
    /// second check inside the lock stops two threads that both missed from each building one.
    /// </summary>
    private Index Build()
    {
        if (_index is { } hit) return hit;
        lock (_sync)
        {
            if (_index is { } again) return again;

            var byLogic = new Dictionary<string, List<long>>();
            foreach (var (id, row) in syr.Table("SkillConfig"))
            {
                var logic = Logic(row);
                // Rows without a logic name or with a non-numeric id are skipped.
                if (logic is not { Length: > 0 } || !long.TryParse(id, out var skill)) continue;

                // Keys are lower-cased so lookups by AI name ignore case, matching the
                // case-insensitive tables above.
                if (!byLogic.TryGetValue(logic.ToLowerInvariant(), out var ids))
                    byLogic[logic.ToLowerInvariant()] = ids = [];
                ids.Add(skill);
            }

            // Sorted ascending so the first matching x201 skill below is the lowest id.
            foreach (var ids in byLogic.Values) ids.Sort();

            // AI names whose fixed bosses all share one attack
            var byMvpAi = ById
                .Select(b => (Ai: syr.Row("NPCConfig", b.Key) is { } npc ? Text(npc, "_iAISpecial") : "", b.Value))
                .Where(b => b.Ai.Length > 0)
                .GroupBy(b => b.Ai, StringComparer.Ordinal)
                .Where(g => g.Select(b => b.Value).Distinct().Count() == 1)
                .ToDictionary(g => g.Key, g => g.First().Value, StringComparer.Ordinal);

            // Published only after both maps are complete, so the unlocked read never sees a
            // partial index.
            return _index = new Index(byLogic, byMvpAi);
        }
    }

    /// <summary>The basic attack for an NPC, or 0 where none resolves to an existing skill.</summary>
    public long For(int npcId)
    {
        // An unknown NPC yields 0 before any table lookup or index build.
        if (syr.Row("NPCConfig", npcId) is not { } npc) return 0;

        var chosen = Resolve(npcId, npc);
        // A resolved id that has no SkillConfig row is reported as 0 rather than passed on.
        if (chosen != 0 && syr.Row("SkillConfig", chosen) is not null) return chosen;
        return 0;
    }

    private long Resolve(int npcId, JsonElement npc)
    {
        // The fixed lists take precedence over anything derived from the tables.
        if (ById.TryGetValue(npcId, out var promoted)) return promoted;

        var ai = Text(npc, "_iAISpecial");
        if (ai.Length == 0) return 0;

        // a logic's x201 skill whose preceding id is a named swing
        var index = Build();
        // The AI name is looked up as a logic name; an absent entry gives an empty sequence.
        foreach (var skill in index.ByLogic.GetValueOrDefault(ai.ToLowerInvariant()) ?? [])
        {
            // For example 5204201 qualifies, and its swing candidate is 5204101.
            if (skill % 1000 != 201) continue;
            if (syr.Row("SkillConfig", skill - 100) is { } candidate && IsNamedSwing(candidate))
                return skill - 100;
        }

        // story bosses name their swing after the boss
        if (ai.StartsWith("MainStory_", StringComparison.OrdinalIgnoreCase))
        {
            // For example "MainStory_BaFengTe" gives "BaFengTe", then the alias "Baphomet".
            var boss = ai["MainStory_".Length..];
            boss = StoryAliases.GetValueOrDefault(boss, boss);
            // Only skills whose id shares the NPC id's leading digits above the last five are
            // kept; the smallest wins, and 0 from DefaultIfEmpty means none.
            var story = new[] { "NormalAttack", "NormalAttack1", "Attack" }
                .SelectMany(suffix => index.ByLogic.GetValueOrDefault(($"MainStory_{boss}{suffix}").ToLowerInvariant()) ?? [])
                .Where(id => id / 100000 == npcId / 100000)
                .DefaultIfEmpty()
                .Min();
            if (story != 0) return story;
        }

        // a known AI script, allowing only a variant suffix after its name
        var answer = AiScriptAttacks
            .Where(s => ai.StartsWith(s.Key, StringComparison.OrdinalIgnoreCase)
                     && Variant.IsMatch(ai[s.Key.Length..]))
            .OrderByDescending(s => s.Key.Length)
            .FirstOrDefault();
        // A default pair has value 0, so no match falls through.
        if (answer.Value != 0) return answer.Value;

        // otherwise whatever a fixed boss with the same AI uses
        return index.ByMvpAi.GetValueOrDefault(ai);
    }

    private static string Logic(JsonElement row) => Text(row, "_kScriptLogic");

    /// <summary>
    /// A missing field, or one that is not a JSON string, reads as empty.
    /// </summary>
    private static string Text(JsonElement row, string field) =>
        row.TryGetProperty(field, out var text) && text.ValueKind == JsonValueKind.String
            ? text.GetString() ?? ""
            : "";

    public static bool IsNamedSwing(JsonElement row)
    {
        return SwingName.IsMatch(Logic(row));
    }

    public static bool IsVariantSuffix(string suffix) => Variant.IsMatch(suffix);
}
