namespace LansaNix.Server.Game;

/// <summary>
/// The forbidden-action ordinals of SpecialStatusConfig's _kForbidden that the monster and boss
/// code asks about (BuffService.HasForbidden / UnitForbidden): 3 holds motion, 4 bars skills.
/// </summary>
internal enum StatusEffect
{
    MovementProhibited = 3,
    Interrupted = 4,
}
