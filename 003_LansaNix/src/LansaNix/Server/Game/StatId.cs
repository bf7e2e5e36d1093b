namespace LansaNix.Server.Game;

/// <summary>
/// Stat sheet keys of the life values: the current values sit at 2000 and up, the maxima at 101
/// and 102 (AttributeId), and the recovery attributes follow the last property the client shows (116).
/// </summary>
internal enum StatId
{
    HpPercent = 101,
    SpPercent = 102,
    HpReactiveRecovery = 117,
    HpRatio = 118,
    SpReactiveRecovery = 119,
    SpRatio = 120,
    SpPotionTime = 121,
    Hp = 2000,
    Sp = 2001,
}
