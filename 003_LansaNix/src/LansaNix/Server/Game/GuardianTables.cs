using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

// Index of the data tables the guardian effect pass looks rows up in: buff and skill
// rows by id and level, and skill rows by their script name and level. Each group
// keeps its rows in table order, the order a plain scan of the table would return.
internal sealed class GuardianTables
{
    /// <summary>
    /// One index per GameData instance, built on first use and dropped with it, so a reloaded data
    /// set gets a fresh index instead of stale rows.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameData, GuardianTables>
        Cache = new();

    private readonly Dictionary<(long Group, long Level), System.Text.Json.JsonElement[]> _buffs;
    private readonly Dictionary<(long Group, long Level), System.Text.Json.JsonElement[]> _skills;
    private readonly Dictionary<(string Script, long Level), System.Text.Json.JsonElement[]> _scripts;

    private GuardianTables(GameData data)
    {
        _buffs = Index(data.Table("BuffConfig").Values,
            r => (GameData.Int(r, "_iBuffID"), GameData.Int(r, "_iLevel")));
        var skills = data.Table("SkillConfig").Values;
        _skills = Index(skills, r => (GameData.Int(r, "_iSkillID"), GameData.Int(r, "_iLevel")));
        // Skill rows are indexed twice from the same enumeration, so both indexes hold the same
        // rows in the same table order.
        _scripts = Index(skills, r => (GuardianPetRules.Script(r), GameData.Int(r, "_iLevel")));
    }

    /// <summary>
    /// Concurrent first calls may each build an index, but only one is kept and every caller gets
    /// that one.
    /// </summary>
    internal static GuardianTables Of(GameData data) => Cache.GetValue(data, d => new GuardianTables(d));

    // Table order inside each group: FirstOrDefault and candidate order
    // take the row a scan would take.
    private static Dictionary<TKey, JsonElement[]> Index<TKey>(
        IEnumerable<JsonElement> rows, Func<JsonElement, TKey> key) =>
        rows.GroupBy(key).ToDictionary(g => g.Key, g => g.ToArray());

    /// <summary>
    /// A missing id and level pair yields an empty list, never null, so callers can scan without a
    /// check.
    /// </summary>
    internal IReadOnlyList<JsonElement> Buffs(long group, long level) =>
        _buffs.GetValueOrDefault((group, level)) ?? [];

    internal IReadOnlyList<JsonElement> Skills(long group, long level) =>
        _skills.GetValueOrDefault((group, level)) ?? [];

    internal IReadOnlyList<JsonElement> Scripted(string script, long level) =>
        _scripts.GetValueOrDefault((script, level)) ?? [];
}
