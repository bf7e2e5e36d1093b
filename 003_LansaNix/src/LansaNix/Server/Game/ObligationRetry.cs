/*
 * Two retry choices, valued 0 and 1 in declaration order.
 */
namespace LansaNix.Server.Game
{
    internal enum ObligationRetry
    {
        TickWithBackoff,
        NextRecovery
    }
}
