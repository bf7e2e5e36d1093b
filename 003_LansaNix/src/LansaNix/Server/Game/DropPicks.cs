using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Weighted distinct picks: a no-replacement roll over the rows' <c>_iWeights</c>.
/// Each pick draws once from <c>below(sum-of-remaining-weights)</c>. The picked row
/// leaves the pool. Rows with weight 0 or less are never picked. Distinctness is by row.
/// </summary>
internal static class DropPicks
{
    public static List<JsonElement> Distinct(IReadOnlyList<JsonElement> candidates, int picks, Func<long, long> below)
    {
        var pool = candidates.Where(row => GameData.Int(row, "_iWeights") > 0).ToList();
        var total = pool.Sum(row => GameData.Int(row, "_iWeights"));

        var chosen = new List<JsonElement>(Math.Min(picks, pool.Count));
        // Stops early when the pool empties, so fewer than picks rows come back if too few have
        // weight.
        while (chosen.Count < picks && pool.Count > 0)
        {
            var roll = below(total);
            for (var i = 0; i < pool.Count; i++)
            {
                var weight = GameData.Int(pool[i], "_iWeights");
                // Walking the cumulative weights: the roll lands in the row whose share first
                // drives it below zero.
                roll -= weight;
                if (roll >= 0)
                    continue;
                chosen.Add(pool[i]);
                pool.RemoveAt(i);
                // Shrinking the total keeps the next draw within the remaining pool, so every roll
                // hits a row.
                total -= weight;
                break;
            }
        }
        return chosen;
    }
}
