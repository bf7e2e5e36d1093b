using System.Collections.Concurrent;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Options;

namespace LansaNix.Server;

/// <summary>Keeps every raw connection Kestrel accepts so a clean stop can abort
/// the ones still open after a grace period: a connection that never sends a
/// request would otherwise keep the graceful shutdown waiting.</summary>
internal sealed class HttpConnectionReaper
{
    /// <summary>
    /// Two seconds is the fixed wait before still-open connections are aborted.
    /// </summary>
    public static readonly TimeSpan Grace = TimeSpan.FromSeconds(2);
    private readonly ConcurrentDictionary<ConnectionContext, byte> _open = new();

    public async Task Track(ConnectionContext connection, Func<Task> next)
    {
        // Indexer assignment, so a connection seen twice just keeps one entry.
        _open[connection] = 0;
        // The finally removes the entry even when the pipeline throws, so only connections still
        // running are aborted.
        try { await next(); }
        finally { _open.TryRemove(connection, out _); }
    }

    /// <summary>
    /// Fire-and-forget: the caller is not told when the aborts run. Connections that close during
    /// the grace period have already left the set.
    /// </summary>
    public void AbortAfter(TimeSpan grace) =>
        Task.Delay(grace).ContinueWith(_ =>
        {
            // Enumerating a ConcurrentDictionary while entries are removed is allowed; a
            // connection removed mid-loop may still be aborted harmlessly.
            foreach (ConnectionContext c in _open.Keys)
                c.Abort();
        }, TaskScheduler.Default);
}
