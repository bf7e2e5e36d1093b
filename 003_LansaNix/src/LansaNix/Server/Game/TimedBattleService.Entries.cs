namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService
{
    /// <summary>The timed battles by their match entry: the chicken battle and Dragon Island.</summary>
    private static class TimedBattleEntry
    {
        internal const int EatChicken = 2, DragonIsland = 6;
    }

    /// <summary>A chicken run's stages, 0 to 3 (see AdvanceStageAsync): the last is the fight.</summary>
    private static class ChickenStage
    {
        internal const int Fight = 3;
    }
}
