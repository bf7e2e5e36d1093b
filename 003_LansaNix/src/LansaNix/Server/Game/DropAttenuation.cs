using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Level-gap drop attenuation. <c>DropAttenuationConfig</c> carries one plan per
/// <c>_iPlanID</c>. Each row is a [<c>_kLvDiffLowerlimit</c>, <c>_kLvDiffUpLimit</c>]
/// band of the player-minus-monster level gap. Its <c>_iAttenuationRatio</c> is a
/// 4-decimal share (10000 == 1.0000) of the dropped count that is kept.
/// </summary>
public sealed class DropAttenuation
{
    private readonly GameData tdu;
    /// <summary>
    /// Monster level sentinel meaning "no monster": the count is returned unattenuated.
    /// </summary>
    public const int NoMonster = int.MinValue;
    /// <summary>
    /// Every <c>DropAttenuationConfig</c> row, grouped by <c>_iPlanID</c>. Built once, lazily.
    /// </summary>
    private Dictionary<long, (long Low, long High, long Ratio)[]>? _plans;

    public DropAttenuation(GameData data) => tdu = data;

    /// <summary>
    /// The <c>_iAttenuationRatio</c> (4-decimal) applying to a roll whose
    /// player-minus-monster gap is <paramref name="gap"/> under a given plan. Both ends
    /// are inclusive. A plan id of 0 or less, an unknown plan, or a gap outside every
    /// band gives the no-attenuation 1.0000 (10000).
    /// </summary>
    public long Ratio(long planId, long gap)
    {
        if (planId <= 0)
            return 10000;
        // Built on first use and cached, so later changes to the table are not seen.
        var plans = _plans ??= Build();
        if (!plans.TryGetValue(planId, out var bands))
            return 10000;
        foreach (var band in bands)
        {
            // When bands overlap, the first matching row in table order wins.
            if (gap >= band.Low && gap <= band.High)
                return band.Ratio;
        }
        return 10000;
    }

    /// <summary>
    /// Applies a plan's ratio to a roll that produced <paramref name="count"/>.
    /// </summary>
    public int Apply(JsonElement row, int count, int playerLevel, int monsterLevel, Random random)
    {
        if (monsterLevel == NoMonster)
            return count;

        // The gap is taken in long so that subtracting levels near the int limits cannot overflow.
        long ratio = Ratio(GameData.Int(row, "_iAttenuationPlanID"), (long)playerLevel - monsterLevel);
        // A ratio of 10000 or more never inflates the count; only values below 1.0000 reduce it.
        if (ratio >= 10000)
            return count;
        if (ratio <= 0)
            return 0;

        // Widened to long before multiplying so count times a ratio up to 9999 cannot overflow
        // int.
        long scaled = (long)count * ratio;
        // Example: count 7 at ratio 2500 gives 17500, so 1 item always plus a second with chance
        // 7500 in 10000.
        int floor = (int)(scaled / 10000);
        // Stochastic rounding of the remainder: the fractional part of
        // count * ratio / 10000 becomes one extra item with matching probability.
        return floor + (random.NextInt64(10000) < scaled % 10000 ? 1 : 0);
    }

    /// <summary>
    /// Groups the <c>DropAttenuationConfig</c> rows by plan id. Each band's bounds are
    /// ordered so that Low never exceeds High.
    /// </summary>
    private Dictionary<long, (long Low, long High, long Ratio)[]> Build() =>
        tdu.Table("DropAttenuationConfig").Values
            .GroupBy(row => GameData.Int(row, "_iPlanID"))
            .ToDictionary(
                group => group.Key,
                group => group.Select(row =>
                {
                    var range = (Low: Field(row, "_kLvDiffLowerlimit"), High: Field(row, "_kLvDiffUpLimit"));
                    // Bounds may be stored in either order; normalizing lets the inclusive check
                    // use Low and High directly.
                    return (Math.Min(range.Low, range.High), Math.Max(range.Low, range.High), GameData.Int(row, "_iAttenuationRatio"));
                }).ToArray());

    /// <summary>
    /// First element of a band field's range, or the bare value it holds when it is not
    /// a non-empty array. A missing or non-numeric value reads as 0.
    /// </summary>
    internal static long Field(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) && value.ValueKind == JsonValueKind.Array && value.GetArrayLength() > 0
            ? (long)(GameData.Number(value[0]) ?? 0)
            : (long)(GameData.Number(value) ?? 0);
}
