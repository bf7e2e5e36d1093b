namespace LansaNix.Server.Diagnostics;

/// <summary>
/// Times the opening of a database connection and records it under
/// "connection/OPEN" once disposed.
/// </summary>
public readonly struct DatabaseOpenMeasurement : IDisposable
{
    private readonly ServerMetrics _owner;
    private readonly long _start;

    public DatabaseOpenMeasurement (ServerMetrics metrics)
    {
        _owner = metrics;
        _start = System.Diagnostics.Stopwatch.GetTimestamp();
    }

    /// <summary>
    /// The timestamp is taken at construction, so the recorded span covers everything between
    /// creating and disposing this value; a default instance has no owner.
    /// </summary>
    public void Dispose () => _owner.RecordDatabase(
        "connection/OPEN",
        _start,
        ServerMetrics.LoopOwner == _owner,
        Environment.CurrentManagedThreadId,
        commit: false);
}
