namespace LansaNix.Server.Diagnostics;

using System.Text.Json;
using LansaNix.Server.Accounts.Persistence;

/// <summary>
/// LANSANIX_LOOPWAIT_DUMP: at stop, the game loop's waits on the database are appended to the
/// named file as one JSON line, every site ranked by its total blocked time.
/// </summary>
public static class LoopWaitDump
{
    public static void Append (string path, DbAccessMetrics metrics)
    {
        var line = JsonSerializer.Serialize(new
        {
            capturedUtc = DateTimeOffset.UtcNow,
            loopWaits = metrics.LoopWaits(int.MaxValue),
        });
        File.AppendAllText(path, line + Environment.NewLine);
    }
}
