using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Your job's resonance — a whole-job stance — built from the job skills you have learned.
///
///   - the resonance a character has is read from &lt;c&gt;JobResonanceActiveConfig&lt;/c&gt;;
///   - every resonance is matched against every other through &lt;c&gt;JobResonanceRestraintConfig&lt;/c&gt;,
///     one multiplier per pair in basis points;
///   - attributes and power per resonance come from &lt;c&gt;JobResonanceConfig&lt;/c&gt;.
///
/// The tables are built lazily on first use.
/// </summary>
public sealed class JobResonance
{
    private readonly GameData _data;

    public JobResonance(GameData data) => _data = data;

    /// <summary>
    /// The resonance your progress has built. By job: the &lt;c&gt;JobResonanceActiveConfig&lt;/c&gt; rows for
    /// that job are tried in ascending &lt;c&gt;_iId&lt;/c&gt; order and the first one you qualify for wins.
    ///
    /// &lt;c&gt;_iJobResonanceSkills&lt;/c&gt; stores each requirement as one Int32: &lt;c&gt;skill id * 100 +
    /// level&lt;/c&gt;. Entries of 0 or less are ignored.
    /// </summary>
    public int ResonanceId(RoleProgress progress)
    {
        // The table is built once and cached; a data reload after first use is not seen here.
        var rows = _byJob ??= BuildActive();
        if (!rows.TryGetValue(progress.Career, out var qualifying))
            return Inactive;
        foreach (var row in qualifying)
        {
            var wasLearned = true;
            // Every requirement must be met at or above its level; a row with no requirements
            // always qualifies, so it works as a fallback.
            foreach (var (skillId, level) in row.Needs)
                if (progress.Skills.GetValueOrDefault(skillId) < level)
                {
                    wasLearned = false;
                    break;
                }
            if (wasLearned)
                return row.ResonanceId;
        }
        // Inactive is 1, not 0, so a character with no resonance still indexes row 1 of the
        // restraint table.
        return Inactive;
    }

    /// <summary>
    /// The multiplier the table stores for one pair of resonances, indexed
    /// &lt;c&gt;[attacker, target]&lt;/c&gt;, in basis points. Out-of-range or unset pairs give 10000.
    /// </summary>
    public long Multiplier(int attacker, int target)
    {
        var m = _restraint ??= BuildRestraint();
        // Zero or negative cells count as unset and give the neutral 10000, so a table value can
        // never cancel damage outright.
        return attacker <= 0 || target <= 0 || attacker >= m.GetLength(0) || target >= m.GetLength(1) || m[attacker, target] <= 0
            ? Percent100
            : m[attacker, target];
    }

    /// <summary>&lt;c&gt;(attribute id, proportion)&lt;/c&gt; pairs from &lt;c&gt;JobResonanceConfig._kAttribute&lt;/c&gt;;
    /// empty for an unknown resonance.</summary>
    public (long AttributeId, double Proportion)[] Attributes(int resonanceId) =>
        (_attributes ??= BuildAttributes()).TryGetValue(resonanceId, out var entry)
            ? entry
            : [];

    /// <summary>&lt;c&gt;_iPower&lt;/c&gt; of the resonance's config row, 0 when there is none.</summary>
    public long Power(int resonanceId) => Row(resonanceId) is { } row ? GameData.Int(row, "_iPower") : 0;

    private JsonElement? Row(int resonanceId)
    {
        // A linear scan on every call; when two rows share a resonance id, the first one met wins.
        foreach (var r in _data.Table("JobResonanceConfig").Values)
            if (GameData.Int(r, "_iJobResonanceId") == resonanceId)
                return r;
        return null;
    }

    /// <summary>
    /// Ordering before grouping keeps each job's rows in ascending _iId order, which sets their
    /// priority.
    /// </summary>
    private Dictionary<int, ActiveRow[]> BuildActive() => _data.Table("JobResonanceActiveConfig").Values
        .OrderBy(r => GameData.Int(r, "_iId"))
        .GroupBy(r => (int)GameData.Int(r, "_iJob"))
        .ToDictionary(g => g.Key, g => g.Select(r =>
            new ActiveRow(
                (int)GameData.Int(r, "_iJobResonanceId"),
                r.TryGetProperty("_iJobResonanceSkills", out var skills) && skills.ValueKind == JsonValueKind.Array
                    ? skills.EnumerateArray().Select(e => (long)GameData.Number(e).GetValueOrDefault()).Where(e => e > 0)
                        .Select(e => ((int)(e / 100), (int)(e % 100))).ToArray()
                    : []))
        .ToArray());

    private long[,] BuildRestraint()
    {
        var rows = _data.Table("JobResonanceRestraintConfig").Values.ToArray();
        // The matrix is square, sized by the largest attacker id, so defender columns beyond that
        // id are never read.
        var size = rows.Select(r => (int)GameData.Int(r, "_iID")).DefaultIfEmpty(0).Max() + 1;
        var m = new long[size, size];
        foreach (var row in rows)
        {
            // Each row is one attacker; _iJobProfess{n} is its multiplier against defender n.
            var attacker = (int)GameData.Int(row, "_iID");
            // Column 0 is left at zero because resonance ids start at 1.
            for (var defender = 1; defender < size; defender++)
                m[attacker, defender] = GameData.Int(row, $"_iJobProfess{defender}");
        }
        return m;
    }

    private Dictionary<int, (long, double)[]> BuildAttributes() =>
        _data.Table("JobResonanceConfig").Values
            .GroupBy(r => (int)GameData.Int(r, "_iJobResonanceId"))
            .ToDictionary(
                g => g.Key,
                g => GameData.Pairs(g.First(), "_kAttribute").ToArray());

    /// <summary>No resonance.</summary>
    public const int Inactive = 1;

    private const long Percent100 = 10000;
    private Dictionary<int, ActiveRow[]>? _byJob;
    private long[,]? _restraint;
    private Dictionary<int, (long, double)[]>? _attributes;

    private sealed record ActiveRow(int ResonanceId, (int Id, int Rank)[] Needs);
}
