/*
 * Keeps one counter per WrittenCache value, read with volatile semantics and raised atomically.
 */
namespace LansaNix.Server.Accounts.Persistence;

public sealed class CacheGenerations
{
    /// <summary>
    /// Sized from the enum's value count, so indexing by (int)cache needs values numbered from zero
    /// without gaps.
    /// </summary>
    private readonly long[] _generations = new long[Enum.GetValues<WrittenCache>().Length];

    public long Current(WrittenCache cache) => Volatile.Read(ref _generations[(int)cache]);
    internal void Bump(WrittenCache cache) => Interlocked.Increment(ref _generations[(int)cache]);
}
