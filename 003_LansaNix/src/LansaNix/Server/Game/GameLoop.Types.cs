namespace LansaNix.Server.Game
{
    public interface IGameTicker
    {
        /// <summary>
        /// Each tick receives a GameTime value, so tickers read the time from the loop instead of
        /// keeping their own.
        /// </summary>
        void Tick(GameTime time);
    }

    /// <summary>
    /// The phases are declared in shutdown order, from Accepting to Stopped.
    /// </summary>
    public enum GameLoopPhase
    {
        /// <summary>Normal loop execution is open for new game work.</summary>
        Accepting,

        /// <summary>New game work is closed; generation tasks may finish on the game thread.</summary>
        Quiescing,

        /// <summary>Existing work is drained without allowing any new entry.</summary>
        Draining,

        /// <summary>The loop has returned and cannot accept more work.</summary>
        Stopped
    }

    /// <summary>
    /// [Flags] with power-of-two values lets switches combine. For example, NoCooldown | Unlimited
    /// is 5.
    /// </summary>
    [System.Flags]
    public enum GmCombatSwitches
    {
        /// <summary>
        /// None is zero, so a default value has no switch set.
        /// </summary>
        None = 0,
        NoCooldown = 1,
        FixedDamage = 2,
        Unlimited = 4,
        IgnoreContentCooldown = 8
    }
}
