namespace LansaNix.Server.Game;

/// <summary>
/// The loop's sleep: waits for the work signal or the time left to the next tick, whichever comes
/// first. The time is rounded up to whole milliseconds so the loop never wakes before its tick.
/// </summary>
internal sealed class HighResolutionWaiter(WaitHandle signal) : IDisposable
{
    public void Wait(TimeSpan timeout)
    {
        if (timeout <= TimeSpan.Zero) return;
        signal.WaitOne((int)Math.Min(int.MaxValue, Math.Ceiling(timeout.TotalMilliseconds)));
    }

    /// <summary>The signal belongs to the loop, which disposes it itself.</summary>
    public void Dispose()
    {
    }
}
