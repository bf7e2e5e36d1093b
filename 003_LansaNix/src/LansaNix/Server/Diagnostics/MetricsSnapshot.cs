namespace LansaNix.Server.Diagnostics;

using LansaNix.Server.Game;

/// <summary>
/// The headline figures of the server's metrics.
/// </summary>
internal sealed record MetricsHeadline (
    string Phase,
    HistogramSnapshot Tick,
    double TicksPerSecond,
    long Overruns,
    int QueueLength,
    int Connections,
    long WorkingSetBytes,
    double CpuSeconds,
    int Gen2Collections,
    long Exceptions,
    long ErrorLogs,
    long Commits);

/// <summary>
/// One census pass over the session registry: sessions without a role are
/// still at login, every other one is placed on its map.
/// </summary>
public sealed class SessionCensus (SessionRegistry sessions) : IGameTicker
{
    /// <summary>
    /// Once a second is fast enough for anyone watching a chart.
    /// </summary>
    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(1);

    private TimeSpan _due;

    private volatile Snapshot _current = Snapshot.Empty;

    public Snapshot Current => _current;

    public sealed record Snapshot (
        DateTimeOffset? CapturedUtc,
        int Login,
        IReadOnlyList<Placement> Roles)
    {
        public static readonly Snapshot Empty = new(null, 0, Array.Empty<Placement>());
    }

    /// <summary>
    /// One character that has a role, and whether it is still loading the map
    /// it was sent to or has arrived.
    /// </summary>
    public readonly record struct Placement (Maps.RuntimeMapKey Map, bool Loading);

    public void Tick (GameTime time)
    {
        // Runs at most once per Interval of game time; a late tick schedules the next one from its
        // own time, not from the missed due time.
        if (time.Now < _due)
        {
            return;
        }

        _due = time.Now + Interval;
        // Volatile publish: readers of Current get a whole snapshot, never a half-built list.
        _current = Take(sessions);
    }

    public static Snapshot Take (SessionRegistry sessions)
    {
        var login = 0;
        var placed = new List<Placement>();
        foreach (var session in sessions.All())
        {
            // A session with no role is still at login and is only counted, never placed.
            if (session.Role is null)
            {
                login++;
                continue;
            }

            // One entry per placed session, so two characters on the same map give two entries;
            // grouping is left to the reader.
            placed.Add(new Placement(session.RuntimeMap, session.SceneLoading));
        }

        // Captured in wall-clock UTC, unlike the game time that schedules the pass; an empty
        // registry still yields a snapshot with a time, zero logins and no roles.
        return new Snapshot(DateTimeOffset.UtcNow, login, placed);
    }
}
