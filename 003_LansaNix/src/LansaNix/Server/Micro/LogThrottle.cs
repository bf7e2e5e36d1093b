namespace LansaNix.Server.Micro;

/// <summary>
/// At most one line per window, counting the dropped attempts instead of logging each of them.
/// </summary>
internal sealed class LogThrottle
{
    private readonly long _intervalMs;
    private long _nextMs;
    private long _suppressed;

    /// <summary>
    /// The default of 10000 ms allows one line every ten seconds.
    /// </summary>
    public LogThrottle(long intervalMs = 10_000)
    {
        _intervalMs = intervalMs;
        // Starting at MinValue lets the very first call log at once.
        _nextMs = long.MinValue;
    }

    /// <summary>True: log now; the suppressed count is how many attempts were dropped since.</summary>
    public bool Allow(out long suppressed)
    {
        var now = Environment.TickCount64;
        var next = Interlocked.Read(ref _nextMs);
        // Only the caller that wins the compare-exchange logs; a loser in the same window counts
        // as suppressed.
        if (now < next || Interlocked.CompareExchange(ref _nextMs, now + _intervalMs, next) != next)
        {
            Interlocked.Increment(ref _suppressed);
            suppressed = 0;
            return false;
        }
        // Taking and zeroing the count together means each dropped attempt is reported once; drops
        // racing with this may land in the next report.
        suppressed = Interlocked.Exchange(ref _suppressed, 0);
        return true;
    }
}
