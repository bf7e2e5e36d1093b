using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>A retryable, role-keyed account effect that must be applied at most once. Rows are frozen in one transaction
/// before any payment, so a crash can neither lose the grant nor strand the settlement; paying a row removes it.</summary>
internal sealed partial class RoleObligations<TRow> where TRow : class, IRoleObligationRow<TRow>
{
    private readonly string _name;
    private readonly AccountStore _accounts;
    private readonly GameLoop _loop;
    private readonly TimeProvider _time;
    private readonly Func<long, GameSession?> _online;
    private readonly Func<GameSession, bool> _ready;
    private readonly Func<GameSession, TRow, Task<bool>> _pay;
    private readonly ObligationRetry _retry;
    private readonly ILogger _log;
    private readonly Dictionary<string, Entry> _pending = new(StringComparer.Ordinal);

    internal RoleObligations(string name, AccountStore accounts, GameLoop loop, TimeProvider time,
        Func<long, GameSession?> online, Func<GameSession, bool> ready, Func<GameSession, TRow, Task<bool>> pay,
        ObligationRetry retry, ILogger log)
    {
        _name = name;
        _accounts = accounts;
        _loop = loop;
        _time = time;
        _online = online;
        _ready = ready;
        _pay = pay;
        _retry = retry;
        _log = log;
    }

    private long Now => _time.GetUtcNow().ToUnixTimeSeconds();

    /// <summary>
    /// Seconds of delay: 5, 10, 20, 40, 80, 160, and 300 from the sixth failure on; a count of 0 or
    /// below gives 5.
    /// </summary>
    internal static long Backoff(int failures) => Math.Min(300, 5 << Math.Clamp(failures - 1, 0, 6));

    /// <summary>The reservation that guards one obligation row, named by its source key.</summary>
    internal static ReservationKey Key(string source) => ReservationKey.Entity(TRow.Table.RevisionKind, source);

    internal static DbPlan CreatePlan(IEnumerable<TRow> rows) => new RoleObligationCreatePlan<TRow>(rows);
    internal static DbPlan DeliverPlan(TRow row) => new RoleObligationDeliverPlan<TRow>(row.SourceKey, row.RoleId);

    internal static Task<List<TRow>> PendingAsync(AccountStore accounts, long role) =>
        accounts.ReadAsync(new RoleObligationPendingReadPlan<TRow>(role));

    internal static async Task<ReservationKey[]> LoginKeysAsync(AccountStore accounts, long role) =>
        (await PendingAsync(accounts, role))
            .Select(row => Key(row.SourceKey)).Distinct().ToArray();
    internal Task<List<TRow>> PendingAsync(long role) => PendingAsync(_accounts, role);
    internal Task<ReservationKey[]> LoginKeysAsync(long role) => LoginKeysAsync(_accounts, role);

    internal int TrackedCount => _pending.Count;

    /// <summary>Freeze rows in one transaction before any money moves. If the insert fails, the stored rows of the scope
    /// are read back, and an identical frozen set counts as saved.</summary>
    internal async Task<bool> FreezeAsync(IReadOnlyList<TRow> rows, string label, long scope)
    {
        // Nothing to freeze counts as saved.
        if (rows.Count == 0) return true;
        try
        {
            var tx = _accounts.NewTransaction();
            tx.Add(CreatePlan(rows));
            await tx.CommitAsync(_accounts, label);
            return true;
        }
        catch (Exception error)
        {
            try
            {
                var stored = await _accounts.ReadAsync(new RoleObligationScopeReadPlan<TRow>(scope));
                // Saved only when the scope holds exactly these source keys with matching frozen
                // content; a partial or different set is a failure.
                if (stored.Count == rows.Count && rows.All(row =>
                        stored.Any(old => string.Equals(old.SourceKey, row.SourceKey, StringComparison.Ordinal) && row.SameFrozen(old))))
                    return true;
            }
            catch (Exception late) { _log.LogWarning(late, "{Name} {Scope}: stored rows unreadable", _name, scope); }
            // Unconfirmed rows are reported as not saved, so the settlement is retried.
            _log.LogError(error, "{Name} {Scope} not saved; the settlement is retried", _name, scope);
            return false;
        }
    }

    /// <summary>Only recurring rows are kept in memory for the timed retry; recovery rows are replayed by the role's own
    /// next command.</summary>
    internal void Track(TRow row)
    {
        // Track registers the row with NextAttempt at MaxValue, so Tick leaves it alone until a
        // failed payment sets a due time.
        if (_retry != ObligationRetry.TickWithBackoff) return;
        _pending[row.SourceKey] = new()
        {
            Row = row,
            NextAttempt = long.MaxValue,
        };
    }

    internal void Forget(string source) => _pending.Remove(source);

    /// <summary>One delivery at a time per reward; this prevents a longer-than-interval transaction from running twice
    /// concurrently.</summary>
    internal async Task<bool> TryPayAsync(GameSession recipient, TRow row)
    {
        // A row paid before it was tracked gets an entry here, so failures still reach the
        // backoff.
        if (!_pending.TryGetValue(row.SourceKey, out var entry)) _pending[row.SourceKey] = entry = new() { Row = row };
        // A concurrent call for the same source returns false without paying and without counting
        // a failure.
        if (entry.Running) return false;
        entry.Running = true;
        try
        {
            if (await _pay(recipient, row))
            {
                // On success the entry is dropped, so Tick never retries it.
                _pending.Remove(row.SourceKey);
                return true;
            }
            Failed(entry, null);
            return false;
        }
        catch (Exception error)
        {
            Failed(entry, error);
            return false;
        }
        finally { entry.Running = false; }
    }

    private void Failed(Entry entry, Exception? error)
    {
        entry.Failures++;
        entry.NextAttempt = Now + Backoff(entry.Failures);
        _log.LogError(error, "{Name} {Source} remains pending (attempt {Attempt})",
            _name, entry.Row.SourceKey, entry.Failures);
    }

    /// <summary>Posts a retry for every idle entry whose backoff has elapsed.</summary>
    internal void Tick()
    {
        if (_pending.Count is 0) return;
        long now = Now;
        foreach (var entry in _pending.Values.Where(e => !e.Running && e.NextAttempt <= now).ToArray())
        {
            // Parked at MaxValue before posting, so the next Tick does not post a second retry
            // while this one is queued.
            entry.NextAttempt = long.MaxValue;
            _loop.PostLegacy(() => RetryAsync(entry), _name + " retry");
        }
    }

    private async Task RetryAsync(Entry entry)
    {
        var row = entry.Row;
        // The entry may have been paid, forgotten or taken up by another attempt while the retry
        // waited in the queue.
        if (entry.Running || !_pending.ContainsKey(row.SourceKey)) return;
        var session = _online(row.RoleId);
        // An offline role is dropped from memory; its durable rows are read again by
        // DeliverPendingAsync.
        if (session is null) { _pending.Remove(row.SourceKey); return; }
        // A session that is not ready waits the base 5 s without counting a failure.
        if (!_ready(session)) { entry.NextAttempt = Now + Backoff(1); return; }
        List<TRow> rows;
        try { rows = await PendingAsync(row.RoleId); }
        catch (Exception error)
        {
            entry.Failures++;
            entry.NextAttempt = Now + Backoff(entry.Failures);
            _log.LogError(error, "{Name} {Source} could not be read for its retry", _name, row.SourceKey);
            return;
        }
        // Another path already delivered this row, so it leaves memory without paying.
        if (!rows.Any(r => string.Equals(r.SourceKey, row.SourceKey, StringComparison.Ordinal)))
        {
            _pending.Remove(row.SourceKey);
            return;
        }
        await TryPayAsync(session, row);
    }
    /// <summary>Attempts every pending row of the role in turn while the recipient stays current.</summary>
    internal async Task DeliverPendingAsync(GameSession recipient, long role, Func<bool> current)
    {
        foreach (var row in await PendingAsync(role))
        {
            // Checked before every row, so a recipient that stops being current halts the pass
            // between payments.
            if (!current()) return;
            // A row whose reservation the current owner does not hold waits for its owner; recurring rows are
            // scheduled for the timed retry.
            var owners = _loop.Owners;
            if (owners is not null && !owners.CurrentCovers(new[] { Key(row.SourceKey) }))
            {
                // An existing entry keeps its own schedule and failure count.
                if (_retry == ObligationRetry.TickWithBackoff && !_pending.ContainsKey(row.SourceKey))
                    _pending[row.SourceKey] = new() { Row = row, NextAttempt = Now + Backoff(1) };
                continue;
            }
            // Recovery rows are paid directly and stop the pass at the first refusal; anything else goes through the
            // retry, whose backoff must see every miss.
            if (_retry == ObligationRetry.NextRecovery)
            {
                if (await _pay(recipient, row)) continue;
                return;
            }
            // A refused payment while the owner needs recovery aborts the pass, and callers see it
            // as a cancellation.
            if (!await TryPayAsync(recipient, row) &&
                recipient.Owner?.State == RoleOwnerState.RecoveryRequired)
                throw new OperationCanceledException(_name + " needs owner recovery.");
        }
    }

    private sealed class Entry
    {
        public required TRow Row;
        public long NextAttempt;
        public int Failures;
        public bool Running;
    }
}
