using System.Collections.Concurrent;

namespace LansaNix.Server.Diagnostics;

/// <summary>
/// Which game message ids are routed, received, left unanswered and sent, counted per id for the
/// life of the process.
/// </summary>
public static class MessageCoverage
{
    private static readonly ConcurrentDictionary<(uint From, uint To), string> _routes = new();
    private static readonly ConcurrentDictionary<uint, long> _received = new();
    private static readonly ConcurrentDictionary<uint, long> _unanswered = new();
    private static readonly ConcurrentDictionary<uint, long> _outbound = new();

    /// <summary>Records the owner of the ids from <paramref name="from"/> to <paramref name="to"/>.</summary>
    public static void Route(uint from, uint to, string owner) => _routes[(from, to)] = owner;

    public static void Received(uint msgId) => _received.AddOrUpdate(msgId, 1, (_, n) => n + 1);

    public static void Unanswered(uint msgId) => _unanswered.AddOrUpdate(msgId, 1, (_, n) => n + 1);

    public static void Outbound(uint msgId) => _outbound.AddOrUpdate(msgId, 1, (_, n) => n + 1);
}
