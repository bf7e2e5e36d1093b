namespace LansaNix.Server.Game;

/// <summary>
/// One buff (or debuff) currently attached to an entity in the live attr
/// system. The record is immutable; a changed buff is a new instance.
///
/// <para>
/// <b>Pile counts.</b> <paramref name="Changes"/> holds the attribute
/// changes the buff applies; <paramref name="PileCount"/> carries the
/// current stack count.
/// </para>
///
/// <para>
/// <b>Source attribution.</b>
/// <paramref name="SourceId"/> is the entity Guid whose action put this
/// buff on the receiver, such as the caster of a skill. A zero value
/// means "no specific caster".
/// </para>
/// </summary>
public sealed record ActiveBuff(
    long Guid,
    int ConfigId,
    long ExpireMs,
    int DurationMs,
    IReadOnlyList<(long AttrType, double Amount)> Changes,
    long SourceId,
    int PileCount = 1,
    bool IsPassive = false,
    bool IsTotemOwned = false,
    /// <summary>
    /// State type ordinal from the buff config. 0 = none (normal).
    /// </summary>
    int StateOrdinal = 0,
    /// <summary>
    /// Whether the buff is shown to clients; true by default.
    /// </summary>
    bool ShowIcon = true,
    /// <summary>
    /// Remaining shield HP for this buff instance.
    /// </summary>
    long ShieldRemaining = 0,
    /// <summary>
    /// Whether the buff belongs to a guardian.
    /// </summary>
    bool IsGuardianOwned = false,
    /// <summary>
    /// Shield-based debuff immunity for this active buff instance,
    /// meant to hold while shield HP remains.
    /// </summary>
    bool ShieldDebuffImmunity = false,
    /// <summary>
    /// Per-buff HP floor in basis-points (0..10000). 0 = no floor.
    /// </summary>
    int HpFloorBasisPoints = 0,
    /// <summary>
    /// When true the buff is meant to be consumed once it has been spent.
    /// </summary>
    bool UntilSpent = false
);
