using System.Collections.Frozen;
using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Stat table pair: the client-visible values and the accumulated base.
/// </summary>
public sealed class StatSheet
{
    public StatSheet() : this(new(), new()) { }

    /// <summary>Pre-sized so the recalc's per-run fills don't keep growing the tables.</summary>
    internal StatSheet(int capacity) : this(new(capacity), new(capacity)) { }

    private StatSheet(Dictionary<int, long> data, Dictionary<int, long> @base)
    {
        Data = data;
        Base = @base;
    }

    /// <summary>Client-visible stat table (m_data).</summary>
    public Dictionary<int, long> Data { get; }

    /// <summary>
    /// Accumulated base; root results also floor here so the next recalc starts from
    /// the root (m_base).
    /// </summary>
    public Dictionary<int, long> Base { get; }

    public long this[int id]
    {
        get => Data.GetValueOrDefault(id);
        set => Data[id] = value;
    }

    public StatSheet Clone() => new(new Dictionary<int, long>(Data), new Dictionary<int, long>(Base));
}

public static class StatCalculator
{
    /// <summary>
    /// Combines a finished accumulation: each root stat's slots go through the
    /// formula, everything else is copied through.
    /// </summary>
    public static StatSheet Compute(IReadOnlyDictionary<int, double> raw, GameData data)
    {
        var metas = Metas(data);

        // The extra 8 leaves room for root ids that never appear in raw.
        var sheet = new StatSheet(raw.Count + 8);
        var roots = new Dictionary<int, double[]>(); // root id → 7 accumulation slots
        foreach (var (id, value) in raw)
        {
            // A missing meta leaves m as the default, which has Root 0, so unknown ids are treated
            // as plain stats.
            metas.TryGetValue(id, out var m);
            var root = m.Root;
            if (root == 0)
            {
                sheet.Data[id] = (long)Math.Round(value);
                sheet.Base[id] = (long)Math.Floor(value);
                continue;
            }

            if (!roots.TryGetValue(root, out var acc))
                roots[root] = acc = new double[7];
            // Contributions are converted to real values before summing. For example, a per-10000
            // entry of 500 adds 0.05.
            acc[m.Calc] += Scale(m.DataType, value);
            // The root's own entry only feeds the accumulator. Its Data and Base are written in
            // the second loop.
            if (id != root)
            {
                sheet.Data[id] = (long)Math.Floor(value);
                sheet.Base[id] = (long)Math.Floor(value);
            }
        }

        foreach (var (root, c) in roots)
        {
            // Sums the root's slots as base times the two multiplier groups, plus a flat add. With
            // slot 1 = 100, slot 2 = 0.1, slot 6 = 0.05, slot 4 = 0.2 and slot 3 = 10, the result
            // is 100 × 1.15 × 1.2 + 10 = 148.
            var nor = c[1] * (1 + c[2] + c[6]) * (1 + c[4]) + c[3];
            var dataType = metas.TryGetValue(root, out var m) ? m.DataType : 0;
            // Plain roots round up, but the 0.000001 nudge keeps a value like 148.0000000001 at
            // 148 and not 149. Scaled roots are converted back to stored units and rounded to the
            // nearest whole number.
            sheet.Data[root] = dataType == 0
                ? (long)Math.Ceiling(nor - 0.000001)
                : (long)Math.Round(Unscale(dataType, nor));
            // Base keeps only the root's own raw entry. A root with no raw entry of its own gets 0
            // here, even though its Data is computed.
            sheet.Base[root] = (long)Math.Floor(raw.GetValueOrDefault(root));
        }

        return sheet;
    }

    private static FrozenDictionary<int, Meta> Metas(GameData data) =>
        data.Derived("StatCalculator.Metas", () =>
        {
            var list = new Dictionary<int, Meta>();
            foreach (var (key, element) in data.Table("AttributeConfig"))
            {
                if (!int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
                    continue;
                // This skips keys whose Row lookup disagrees with the table entry, so every id is
                // taken from one consistent row.
                if (data.Row("AttributeConfig", id) is not { } row || !row.Equals(element))
                    continue;
                var calc = (int)GameData.Int(element, "_iCalculateType");
                // Only calc types 1, 2, 3, 4 and 6 index a slot. Anything else, including 5, falls
                // back to 1, the base slot, so slots 0 and 5 are never written.
                if (calc is < 1 or > 6 or 5)
                    calc = 1;
                list[id] = new Meta((int)GameData.Int(element, "_iPreAttri"),
                    calc, (int)GameData.Int(element, "_iDataType"));
            }
            return list.ToFrozenDictionary();
        });

    /// <summary>per10000_100 rows are stored scaled and formulas carry real values.</summary>
    private static double Scale(int dataType, double v) => dataType switch
    {
        1 => v / 10000.0,
        2 => v / 100.0,
        _ => v,
    };

    private static double Unscale(int dataType, double v) => dataType switch
    {
        1 => v * 10000.0,
        2 => v * 100.0,
        _ => v,
    };

    private readonly record struct Meta(int Root, int Calc, int DataType);
}
