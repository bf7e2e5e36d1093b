/*
 * Immutable record holding an id, name, age and pending-callback count.
 */
namespace LansaNix.Server.Game;

public sealed record GameLoopDrainDebt(long Id, string Name, TimeSpan Age, int PendingCallbacks);
