namespace LansaNix.Server.Game;

/// <summary>Runs an Async body for a snapshot of sessions, tolerating a session torn down mid-pass — a cancellation
/// from one receiver is swallowed so the frames owed to the rest are still sent.</summary>
internal static class RoleFanout
{
    /// <summary>
    /// The sessions are copied first, so a session that joins or leaves mid-pass does not disturb
    /// the loop; other exceptions still stop it.
    /// </summary>
    internal static async Task EachAsync(IEnumerable<GameSession> sessions, Func<GameSession, Task> work)
    {
        foreach (var session in sessions.ToArray())
            try { await work(session); }
            catch (OperationCanceledException) { }
    }
}
