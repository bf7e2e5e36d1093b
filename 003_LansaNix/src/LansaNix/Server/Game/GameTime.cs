/*
 * Holds two TimeSpan values, Now and Delta, as a readonly record struct.
 */
namespace LansaNix.Server.Game;

public readonly record struct GameTime(TimeSpan Now, TimeSpan Delta);
