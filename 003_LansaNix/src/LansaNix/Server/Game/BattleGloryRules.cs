using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// The battle-glory score rules: rank tiers, the points a kill or death is worth, and
/// the power-gap adjustment. All of it is read from config.
/// </summary>
internal sealed class BattleGloryRules {
    private const long CoefficientScale = 10000L;

    private readonly (long count, long coe)[] _kills;
    private readonly (long count, long coe)[] _deaths;
    private readonly BattleGloryPowerDif[] _power;

    public BattleGloryRules(GameData data)
    {
        Ranks = [.. BattleGloryDan.All(data).OrderBy(r => r.Id)];
        // Rows are sorted by count so the last row reached is the one with the highest count not
        // above the streak.
        _kills = [.. BattleGloryKillDif.All(data).Select(r => (r.Count, r.Coe)).OrderBy(r => r.Count)];
        _deaths = [.. BattleGloryDeathDif.All(data).Select(r => (r.Count, r.Coe)).OrderBy(r => r.Count)];
        // Power rows keep their config order; PowerCoe picks by gap size, not by position.
        _power = [.. BattleGloryPowerDif.All(data)];
    }

    /// <summary>All ranks, ordered by id.</summary>
    public IReadOnlyList<BattleGloryDan> Ranks { get; }

    /// <summary>
    /// The rank already reached at a points total.
    /// </summary>
    public long RankFor(long points) {
        
        // Each score tier is reached once the glory conditions of the tiers before it
        // add up to no more than the points.
        long acc = 1L, own = 0L;
        // Tier 1 is always reached; later score tiers are passed in id order, each needing the
        // summed glory conditions of the tiers before it. With conditions 100 and 200, 150 points
        // reach tier 2, and tier 3 needs 300.
        foreach (var r in Ranks.Where(d => d.RankCondition == 0L))
        {
            if (r.Id > 1L)
            {
                // Tiers are assumed to need rising totals; the first unreached one ends the scan.
                if (own > points)
                {
                    break;
                }

                acc = r.Id;
            }

            own += r.GloryCondition;
        }

        return acc;
    }

    /// <summary>
    /// The multiplier of the nth kill of a streak or death of a run: the last row whose
    /// count it reaches, which is the neutral 1.0 when it reaches none.
    /// </summary>
    private static long Repeat((long count, long coe)[] rows, int count) =>
        rows.LastOrDefault(r => r.count <= count, (0, CoefficientScale)).coe;

    /// <summary>
    /// The coefficient for a power difference: the row with the largest gap on the same
    /// side that the difference reaches. Where none is reached, it is neutral.
    /// </summary>
    public long PowerCoe(long difference) => _power
        .Where(r => difference >= 0 ? r.Battle > 0 && r.Battle <= difference
                                    : r.Battle < 0 && r.Battle >= difference)
        .OrderByDescending(r => Math.Abs(r.Battle))
        .Select(r => r.Coe)
        .FirstOrDefault(CoefficientScale);

    /// <summary>What a kill or death of this streak or run is worth.</summary>
    public long Points(TerritoryWarsService.GloryKind kind, long basePoints, int count, long? powerDifference) {
        // Integer division truncates: base 30 with a 1.5 multiplier (15000) scores 45, and base 5
        // with 0.3 (3000) scores 1.
        var scored = basePoints * Repeat(kind == TerritoryWarsService.GloryKind.Death ? _deaths : _kills, count) / CoefficientScale;

        // The power coefficient is applied after the streak multiplier, so both truncations happen
        // in turn.
        return powerDifference is { } d ? scored * PowerCoe(d) / CoefficientScale : scored;
    }

    /// <summary>
    /// The imperial tier, which sits outside the ordinary ladder and is reached by
    /// placing on the field rather than by points. Null when the configuration keeps
    /// no such tier.
    /// </summary>
    private BattleGloryDan? Champion => Ranks.Cast<BattleGloryDan?>()
        .FirstOrDefault(d => d!.Value.RankCondition > 0);

    /// <summary>
    /// The highest score tier.
    /// </summary>
    private long TopPointsRank => Ranks
        .Where(d => d.RankCondition == 0L).Select(d => d.Id).DefaultIfEmpty(1L).Max();

    /// <summary>
    /// Whether a player at a score rank can reach the imperial tier by placing at all:
    /// the tier must exist and the score rank must already be the highest score tier.
    /// </summary>
    public bool ChampionPossible(long pointsRank) =>
        Champion is not null && pointsRank >= TopPointsRank;

    /// <summary>
    /// Whether a place on the battle field holds one of the imperial tier's seats, for a
    /// player whose score rank can reach it.
    /// </summary>
    public bool IsChampion(long pointsRank, int boardPlace) =>
        ChampionPossible(pointsRank) && boardPlace > 0 && boardPlace <= Champion!.Value.RankCondition;

    /// The score left after a day's allowance, never overdrawn and never negative.
    /// A non-positive limit removes the limit.
    public static long Cap(long points, long dayGain, long limit) => limit <= 0L
        ? Math.Max(0L, points)
        : Math.Clamp(points, 0L, Math.Max(0L, limit - dayGain));

    /// A tier may be bought only once, and only the score tiers.
    /// The imperial tier outside the ladder is reached by placing instead, and is never offered.
    public int ClaimError(int level, TerritoryWarsService.GloryState glory, bool functionOpen)
    {
        // A closed function is reported before any tier check.
        if (!functionOpen)
        {
            return 2057;
        }

        // A level with no tier yields the default record, whose reward group of zero reports the
        // same error as an unofficial tier.
        var tier = Ranks.FirstOrDefault(d => d.Id == level);

        // Checks run in this order, so an unofficial tier reports 2061 even when already claimed
        // or out of reach.
        return tier.NormalRewardGroup <= 0L || tier.RankCondition > 0L ? 2061
            : glory.Claimed.Contains(level) ? 2062
            : glory.Rank < level ? 3900
            : 0;
    }
}
