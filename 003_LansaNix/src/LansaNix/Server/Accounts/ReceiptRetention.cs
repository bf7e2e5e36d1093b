using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

/// <summary>
/// Compacts economic receipts older than the retention configured in
/// <see cref="ServerOptions.ReceiptRetention"/>, in batches, on a timer.
/// It is an opt-in pass: with no retention days set it does nothing.
/// </summary>
public sealed partial class ReceiptRetention : BackgroundService
{
    /// <summary>Largest compaction batch per write.</summary>
    internal const int MaxBatch = 1_000;

    /// <summary>
    /// Delay before the first pass, so the pass does not run right as the server starts.
    /// </summary>
    private static readonly TimeSpan FirstRun = TimeSpan.FromMinutes(3);

    /// <summary>Pause between batches, so a large backlog yields the write slot to other writes instead of draining as one uninterrupted stretch.</summary>
    private static readonly TimeSpan BatchPause = TimeSpan.FromMilliseconds(50);

    /// <summary>A receipt dated further in the future than this is counted as misdated rather than pending.</summary>
    private static readonly TimeSpan FutureMargin = TimeSpan.FromDays(1);

    private readonly IOptions<ServerOptions> _options;
    private readonly AccountStore _accounts;
    private readonly TimeProvider _clock;
    private readonly ILogger<ReceiptRetention> _log;

    public ReceiptRetention(IOptions<ServerOptions> options, AccountStore accounts, TimeProvider clock, ILogger<ReceiptRetention> log)
    {
        _options = options;
        _accounts = accounts;
        _clock = clock;
        _log = log;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            await Task.Delay(FirstRun, _clock, stoppingToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // A failing pass is logged and retried at the next interval; only cancellation ends the
        // loop.
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                await CompactAsync(stoppingToken);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception e) when (e is SqliteException or IOException or PersistenceException or InvalidOperationException)
            {
                LogFailed(_log, e);
            }

            // Interval is read again each round and never below one minute, so zero or a negative
            // value cannot make a tight loop.
            var wait = TimeSpan.FromMinutes(Math.Max(1, _options.Value.ReceiptRetention.IntervalMinutes));
            try
            {
                await Task.Delay(wait, _clock, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
    }

    /// <summary>One pass. Returns how many receipts were removed, so a test can drive it without waiting on a timer or a logger.</summary>
    internal async Task<long> CompactAsync(CancellationToken ct = default)
    {
        // Reset before the Days check, so a disabled pass reports 0 examined.
        LastPassed = 0;
        var settings = _options.Value.ReceiptRetention;
        if (settings.Days <= 0) return 0;

        var now = _clock.GetUtcNow();
        // Example: with Days 30 and now at noon on a day, the cutoff is noon thirty days before,
        // in Unix milliseconds.
        var cutoff = now.AddDays(-settings.Days).ToUnixTimeMilliseconds();
        // Receipts stamped later than now plus one day are counted as misdated, not compacted.
        var future = now.Add(FutureMargin).ToUnixTimeMilliseconds();
        // BatchSize is kept in 1 to 1000, so 0 still makes progress and a huge value cannot make
        // one long write.
        var batch = Math.Clamp(settings.BatchSize, 1, MaxBatch);
        long total = 0, passed = 0, misdated = 0, backfilled = 0;
        while (true)
        {
            ct.ThrowIfCancellationRequested();
            var batchResult = await _accounts.WriteAsync<ReceiptCompactionPlan.Batch>(new ReceiptCompactionPlan(cutoff, future, batch));
            total += batchResult.Compacted;
            passed += batchResult.Passed;
            misdated += batchResult.Future;
            backfilled += batchResult.Backfilled;
            // Updated after each batch, so a cancelled pass still reports the rows examined so
            // far.
            LastPassed = passed;
            // Stops when the plan reports no more rows to compact; otherwise waits briefly and
            // runs another batch.
            if (!batchResult.More) break;
            await Task.Delay(BatchPause, _clock, ct);
        }

        if (total > 0) LogCompacted(_log, total, settings.Days);
        if (misdated > 0) LogMisdated(_log, misdated);
        if (backfilled > 0) LogBackfilled(_log, backfilled);
        return total;
    }

    /// <summary>How many rows the last pass examined; a test asks this instead of sleeping.</summary>
    internal long LastPassed { get; private set; }

    [LoggerMessage(Level = LogLevel.Information, Message = "Compacted {Count} economic receipts older than {Days} days")]
    private static partial void LogCompacted(ILogger logger, long count, int days);

    [LoggerMessage(Level = LogLevel.Warning, Message = "{Count} economic receipts are dated more than a day ahead of the clock, so the clock was wrong when they were written or is wrong now; compaction passed them and kept their data")]
    private static partial void LogMisdated(ILogger logger, long count);

    [LoggerMessage(Level = LogLevel.Information, Message = "Dropped the child results and owner acknowledgements of {Count} receipts compacted by an earlier version")]
    private static partial void LogBackfilled(ILogger logger, long count);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Receipt compaction failed; it runs again at the next interval")]
    private static partial void LogFailed(ILogger logger, Exception exception);
}
