namespace LansaNix.Server.Game;

/// <summary>
/// Per-player energy (stamina/mana) container. The cap is a runtime stat,
/// but the <i>current value</i> is mutable server-side state kept here.
///
/// <para>
/// This state owns: the current value, the last-recover timestamp, and
/// the next-recover time.
/// </para>
/// </summary>
public sealed class PlayerEnergyState
{
    /// <summary>
    /// Mutable, unlike the immutable buff records, so updates change this instance in place rather
    /// than replacing it.
    /// </summary>
    public long Value { get; set; }
    public long LastRecoverMs { get; set; }

    public long NextRecoverMs { get; set; }
}
