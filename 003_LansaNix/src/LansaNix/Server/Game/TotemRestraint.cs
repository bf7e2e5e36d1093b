using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Totem pairing between careers, read from &lt;c&gt;TotemRestraintConfig&lt;/c&gt;.
///
/// Each career has a totem (&lt;c&gt;JobConfig._iTotem&lt;/c&gt;); the bonus is
/// &lt;c&gt;TotemRestraintConfig[attacker totem]._iTotem{defender totem - 1}&lt;/c&gt;.
/// </summary>
public sealed class TotemRestraint
{
    private GameData _data;

    public TotemRestraint(GameData data) => _data = data;

    /// <summary>&lt;c&gt;JobConfig._iTotem&lt;/c&gt; for a career, 0 when the career is unknown.</summary>
    public int TotemType(int career) => (_jobTotem ??= _data.Table("JobConfig").Values.ToDictionary(
        r => (int)GameData.Int(r, "_iID"),
        r => (int)GameData.Int(r, "_iTotem")))
        .GetValueOrDefault(career);

    /// <summary>The bonus added to the damage factor, in basis points — zero when either totem is out of range.</summary>
    public long Bonus(int attackerCareer, int targetCareer)
    {
        var m = _bonus ??= Build();
        var attacker = TotemType(attackerCareer);
        var defender = TotemType(targetCareer);
        // An unknown career gives totem 0, which falls out of range here and yields no bonus.
        return attacker <= 0 || defender <= 0 || attacker >= m.GetLength(0) || defender >= m.GetLength(1)
            ? 0
            : m[attacker, defender];
    }
    private long[,]? _bonus;
    private Dictionary<int, int>? _jobTotem;

    private long[,] Build()
    {
        var rows = _data.Table("TotemRestraintConfig").Values.ToArray();
        // At least 5 wide so totems 1 to 4 are always addressable, even with few or no rows.
        var size = Math.Max(5, rows.Select(r => (int)GameData.Int(r, "_iID")).DefaultIfEmpty(0).Max() + 1);
        var m = new long[size, size];
        foreach (var row in rows)
        {
            var attacker = (int)GameData.Int(row, "_iID");
            // Columns are shifted by one: _iTotem0 fills defender totem 1, _iTotem1 totem 2, and
            // so on.
            for (var t = 0; t + 1 < size; t++)
                m[attacker, t + 1] = GameData.Int(row, $"_iTotem{t}");
        }
        return m;
    }
}
