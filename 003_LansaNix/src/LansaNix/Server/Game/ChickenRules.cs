/*
 * Holds fixed tuning data for a round-based game mode: stage lengths, timers and limits, item and
 * skill ids, crate tables, the shrinking-zone schedule and poison strength per circle. Everything
 * here is constant or read-only. PoisonBasisPoints is the only method, and it looks a value up in
 * PoisonStrength.
 */
namespace LansaNix.Server.Game;

public static class ChickenRules
{
    public const int StageNone = -1, StageChooseCareer = 0, StageShowCareer = 1,
        StageChoosePos = 2, StageStartGame = 3;
    /// <summary>
    /// One duration per stage, from StageChooseCareer at index 0 to StageStartGame at index 3;
    /// StageNone has no entry, and using it as an index would be out of range.
    /// </summary>
    public static readonly long[] StageMs = [30_000, 10_000, 30_000, 1_200_000];
    public const long LoginWaitingMs = 13_000, FirstResurrectionMs = 180_000,
        ReliveChantMs = 20_000, RelifeChooseMs = 10_000, AssemblySkillCdMs = 5_000,
        PoisonTickMs = 1_000;
    public const int ResurrectionLimit = 1, IdentityDropLimit = 3, FreeRelifeCount = 1,
        DefaultBagLimit = 200, DefaultPoisonBuff = 15999999;
    public const float ReliveChannelMoveLimit = 2;
    public const int CurrencyItem = 10006, IdentityCardItem = 50001;
    public const int DeathCrate = 15000052, DiscardCrate = 15000053, IdentityTag = 15000056;
    public static readonly IReadOnlyDictionary<int, int> BoxDrop = new Dictionary<int, int>
    {
        [15000501] = 3001, [15000502] = 3002, [15000503] = 3003, [15000504] = 3004,
        [15000505] = 3005, [15000506] = 3006, [15000507] = 3007, [15000508] = 3008,
        [15000509] = 3009, [15000601] = 3010, [15000602] = 3011, [15000701] = 3012,
        [15000801] = 3013,
    };
    public static readonly IReadOnlyDictionary<int, int> CareerSkill =
        new Dictionary<int, int>
    {
        [101] = 15991000, [102] = 15991100, [103] = 15992000, [104] = 15992100,
        [105] = 15993000, [106] = 15993100, [107] = 15994000, [108] = 15994100,
        [109] = 15995000, [110] = 15995100, [111] = 15996000, [112] = 15996100,
    };
    public const int CratesPerPlayer = 3, MinCrates = 12, MaxCrates = 150;
    /// <summary>
    /// Nine boxes whose weights fall from 30 to 1 and total 100.
    /// </summary>
    public static readonly (int Box, int Weight)[] CrateWeights =
    [
        (15000501, 30), (15000502, 22), (15000503, 16), (15000504, 11), (15000505, 8),
        (15000506, 6), (15000507, 4), (15000508, 2), (15000509, 1),
    ];
    public const float PickupReach = 10;
    public const float IslandX = 430, IslandZ = 402, IslandRadius = 400;
    public const int UnchosenX = 392, UnchosenZ = 56;
    public const int MapMin = 20, MapMax = 830;
    public sealed record ZoneStep(int WaitSeconds, int ShrinkSeconds, int EndRadius);
    /// <summary>
    /// Nine steps whose EndRadius falls from 280 to 0, all within IslandRadius 400.
    /// </summary>
    public static readonly ZoneStep[] ZoneSchedule =
    [
        new(120, 75, 280), new(90, 70, 200), new(90, 60, 140), new(75, 55, 100),
        new(70, 50, 70), new(60, 45, 45), new(55, 40, 28), new(50, 35, 15),
        new(45, 30, 0),
    ];
    /// <summary>
    /// Entries are sorted by Circle, which PoisonBasisPoints depends on.
    /// </summary>
    public static readonly (int Circle, long Bp)[] PoisonStrength =
        [(0, 500), (4, 700), (7, 1000), (9, 1300)];
    /// <summary>
    /// Returns the value of the last entry whose Circle is at most circle. For example, circle 5
    /// gives 700, circle 9 or more gives 1300, and a circle below 0 keeps the first entry's 500.
    /// </summary>
    public static long PoisonBasisPoints(int circle)
    {
        long bp = PoisonStrength[0].Bp;
        foreach (var (at, value) in PoisonStrength)
            if (circle >= at)
                bp = value;
        return bp;
    }
    public const int VarSurvivalPlayers = 701, VarSurvivalTeams = 702,
        VarTotalPlayers = 704, VarTotalTeams = 705, VarFreeRevivalTime = 707,
        VarPoisonCountDown = 100010002, VarPoisonShrinkMain = 100010003;
    public const int AreaMain = 0;
}
