/*
 * Counts anti-cheat refusals and experience gains in memory, grouped by hour, and writes them out
 * through the account store from time to time. Refused and ExpGained add to the in-memory tables
 * under one lock. The background loop in ExecuteAsync calls FlushAsync every FlushSeconds, and
 * FlushAsync snapshots and clears both tables, writes the snapshot, and merges it back if the
 * write fails. StopAsync runs one last flush after the loop ends.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Game;

public sealed partial class CheatMonitor : BackgroundService
{
    /// <summary>
    /// Kind names for Refused; kind is part of both the hourly key and the logging key, so two
    /// spellings of one kind are counted apart.
    /// </summary>
    public const string Walk = "walk", Flight = "flight", Cannon = "cannon", QuestArea = "quest-area",
        QuestInteract = "quest-interact", Flood = "flood", RoleLimit = "role-limit",
        Chat = "chat", Payload = "payload", Travel = "travel";
    private IOptions<ServerOptions> options;
    private AccountStore accounts;
    private TimeProvider clock;
    private ILogger<CheatMonitor> log;
    internal const int LogFirst = 5, LogEvery = 50;
    private const long HourMs = 3_600_000L;
    private readonly System.Threading.Lock _sync = new();
    /// <summary>
    /// Refusal counts per account, role, kind and hour bucket, with the time and detail of the
    /// latest refusal; emptied by each flush.
    /// </summary>
    private readonly Dictionary<(string Account, long RoleId, string Kind, long Hour),
        (long Count, long LastUtc, string? LastDetail)> _refusals = [];
    /// <summary>
    /// Experience per role and hour; Base and Job are running sums of amounts, not counts of
    /// events.
    /// </summary>
    private readonly Dictionary<(long RoleId, long Hour),
        (string Account, long Base, long Job)> _exp = [];
    /// <summary>
    /// Refusal count per account and kind since start, used only to thin out logging; flushes never
    /// clear it.
    /// </summary>
    private readonly Dictionary<(string Account, string Kind), long> _logged = [];

    public CheatMonitor(IOptions<ServerOptions> options, AccountStore accounts,
        TimeProvider clock, ILogger<CheatMonitor> log)
    {
        this.options = options;
        this.accounts = accounts;
        this.clock = clock;
        this.log = log;
    }

    public void Refused(GameSession session, string kind, string detail)
    {
        var account = session.Account ?? "";
        // A session without an account or role is counted under an empty account and role id 0.
        var id = session.Role?.Id ?? 0;
        long now = clock.GetUtcNow().ToUnixTimeMilliseconds();
        long lifetime;
        using (_sync.EnterScope())
        {
            // The hour bucket is whole hours since the Unix epoch, e.g. 7,200,000 ms gives hour 2,
            // so each new hour starts a fresh row.
            var key = (account, id, kind, now / HourMs);
            var (count, _, _) = _refusals.GetValueOrDefault(key);
            _refusals[key] = (count + 1, now, detail);
            lifetime = _logged[(account, kind)] = _logged.GetValueOrDefault((account, kind)) + 1;
        }
        // The first five refusals per account and kind are logged, 6 to 49 are silent, then 50,
        // 100 and so on are logged.
        if (lifetime <= LogFirst || lifetime % LogEvery == 0)
            LogRefused(log, kind, account, id, session.Role?.Name ?? "", detail, lifetime);
    }

    public void ExpGained(GameSession session, long baseExp, long jobExp)
    {
        var role = session.Role;
        // Nothing is recorded without a role or when neither amount is positive; a single negative
        // amount is clamped to zero below.
        if (role is null || (baseExp <= 0 && jobExp <= 0))
            return;
        long hour = clock.GetUtcNow().ToUnixTimeMilliseconds() / HourMs;
        using var _ = _sync.EnterScope();
        var key = (role.Id, hour);
        var (account, occurrences, total) = _exp.GetValueOrDefault(key);
        // The account is rewritten on every gain, preferring the session's account over the
        // role's.
        _exp[key] = (session.Account ?? role.Account, occurrences + Math.Max(0, baseExp),
            total + Math.Max(0, jobExp));
    }

    internal long LoggedCount(string account, string kind)
    {
        using var _ = _sync.EnterScope();
        return _logged.GetValueOrDefault((account, kind));
    }

    public async Task FlushAsync()
    {
        AntiCheatRefusalCount[] refusals;
        AntiCheatExpCount[] exp;
        long upTo;
        // Snapshotting and clearing happen under the lock, but the write happens outside it, so
        // Refused and ExpGained do not wait on I/O.
        using (_sync.EnterScope())
        {
            refusals = _refusals.Select(p => new AntiCheatRefusalCount(p.Key.Account, p.Key.RoleId,
                p.Key.Kind, p.Key.Hour, p.Value.Count, p.Value.LastUtc, p.Value.LastDetail)).ToArray();
            exp = _exp.Select(p => new AntiCheatExpCount(p.Key.RoleId, p.Key.Hour, p.Value.Account,
                p.Value.Base, p.Value.Job)).ToArray();
            _refusals.Clear();
            _exp.Clear();
        }
        if (refusals.Length == 0 && exp.Length == 0)
            return;
        long now = clock.GetUtcNow().ToUnixTimeMilliseconds() / HourMs;
        // Retention cutoff in hours: with KeepDays 7 it is the current hour minus 168, and
        // KeepDays below 1 counts as 1.
        upTo = now - Math.Max(1, options.Value.AntiCheat.KeepDays) * 24L;
        try
        {
            await accounts.WriteAsync(new AntiCheatFlushPlan(refusals, exp, upTo));
        }
        catch (Exception e) when (e is SqliteException or IOException
            or PersistenceException or InvalidOperationException)
        {
            // On one of the handled failures the snapshot is merged back into whatever was
            // recorded since, so the counts are retried on the next flush; any other exception
            // type propagates to the caller.
            LogFlushFailed(log, e);
            using var _ = _sync.EnterScope();
            foreach (var r in refusals)
            {
                var key = (r.Account, r.RoleId, r.Kind, r.Hour);
                var (count, last, detail) = _refusals.GetValueOrDefault(key);
                // Counts add up, the later timestamp wins, and a detail recorded after the
                // snapshot takes precedence over the snapshot's.
                _refusals[key] = (count + r.Count, Math.Max(last, r.LastUtc), detail ?? r.LastDetail);
            }
            foreach (var e2 in exp)
            {
                var key = (e2.RoleId, e2.Hour);
                var (account, occurrences, total) = _exp.GetValueOrDefault(key);
                // Sums add; the account comes from the snapshot entry.
                _exp[key] = (e2.Account, occurrences + e2.BaseExp, total + e2.JobExp);
            }
        }
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // Waits at least one second, timed by the injected TimeProvider; cancellation
                // during the wait ends the loop without flushing here.
                await Task.Delay(TimeSpan.FromSeconds(Math.Max(1,
                    options.Value.AntiCheat.FlushSeconds)), clock, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                break;
            }
            await FlushAsync();
        }
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        await base.StopAsync(cancellationToken);
        // Flushing after the loop has stopped writes the counts from the last partial interval.
        await FlushAsync();
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Anticheat {Kind} account {Account} role {Role} {Name}: {Detail} (#{Count} of this kind since start)")]
    private static partial void LogRefused(ILogger logger, string kind, string account, long role, string name, string detail, long count);
    [LoggerMessage(Level = LogLevel.Warning, Message = "Anticheat counts could not be written; kept for the next flush")]
    private static partial void LogFlushFailed(ILogger logger, Exception exception);
}
