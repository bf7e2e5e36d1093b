/*
 * Runs each market action through a stage, reserve, rerun and commit loop, then sends notices once
 * the reservation is dropped, and keeps Version as a count of its commits. Market record snapshots
 * are cached per (kind, key) and tied to the account store's market cache generation, so any newer
 * generation empties the map before use. Construction runs the legacy mail migration
 * synchronously, before any market action can start.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>Runs market actions as serialized SQLite transactions and caches market record
/// snapshots per committed generation.</summary>
public sealed partial class MarketStore
{
    private readonly AccountStore _accounts;
    private readonly SessionRegistry _sessions;
    private readonly OwnerRegistry _owners;
    private readonly CharacterService _character;
    private readonly MailService _mail;
    private readonly ILogger<MarketStore> _log;
    private readonly TimeProvider _clock;
    private readonly object _cacheLock = new();
    /// <summary>
    /// -1 marks that no generation has been seen yet; the cache map is only valid for the
    /// generation stored here.
    /// </summary>
    private long _cachedGeneration = -1;
    private readonly Dictionary<(string Kind, string? Key), MarketRecordSnapshot> _recordCache = [];

    public MarketStore(AccountStore accounts, ItemStore items, RoleStore roles, SessionRegistry sessions,
        OwnerRegistry owners, CharacterService character, MailService mail, TimeProvider clock, ILogger<MarketStore> log)
    {
        _accounts = accounts;
        _sessions = sessions;
        _owners = owners;
        _character = character;
        _mail = mail;
        _log = log;
        _clock = clock;
        // The constructor blocks here on entering the mail transaction and on a database commit.
        MigrateLegacyMail();
    }

    internal void MigrateLegacyMail()
    {
        // Blocks synchronously; the finally releases the mail transaction even if the read or the
        // commit throws.
        _mail.EnterTransactionAsync().GetAwaiter().GetResult();
        try
        {
            MarketRecordSnapshot old = _accounts.ReadSync(new MarketRecordSnapshotReadPlan("mail"));
            var rows = old.Rows;
            RoleItemPlanBuilder tx = _accounts.NewTransaction();
            // Ties the commit to the mail snapshot just read.
            tx.Guard(new MarketRecordGuardPlan("mail", null, old));
            _mail.EnlistLegacyMigration(tx, rows);
            // Each legacy row is rewritten with null data so it leaves the market records once
            // mail has taken it over.
            foreach ((string id, _) in rows)
                tx.Add(new MarketRecordWritePlan("mail", id, null));
            // The economy intent is attached only when something actually moved, and it carries
            // zero amounts.
            if (rows.Count > 0)
                tx.WithEscrowEconomy(new EscrowEconomyIntent("market/migrate-legacy-mail", "", 0,
                    "market/legacy-mail-v1", 0, EconomyReason.MailDelivery));
            tx.Commit(_accounts, "market/migrate-legacy-mail");
        }
        finally { _mail.LeaveTransaction(); }
    }

    /// <summary>The committed SQLite generation, including normal and legacy migration writes.</summary>
    public long Version { get; private set; }

    /// <summary>
    /// Lets tests advance the generation without a real commit.
    /// </summary>
    internal void CommittedForTest() => Version++;

    public Task<int> RunAsync(GameSession requester, Func<MarketTransaction, int> action,
        Func<MarketTransaction, Task>? afterCommit = null,
        [CallerMemberName] string command = "transaction")
        => RunCoreAsync(requester, action, afterCommit, command);

    public Task<int> RunMaintenanceAsync(Func<MarketTransaction, int> action,
        Func<MarketTransaction, Task>? afterCommit = null,
        [CallerMemberName] string command = "maintenance")
        => RunCoreAsync(null, action, afterCommit, command);

    /// <summary>The action is staged once to learn the roles and records it touches, then run again
    /// on a fresh transaction while those are reserved and committed; a run that reaches past its
    /// reservation is staged again. A nonzero code, or an action that writes nothing, commits
    /// nothing. Notices go out after the reservation is released.</summary>
    private async Task<int> RunCoreAsync(GameSession? requester, Func<MarketTransaction, int> action,
        Func<MarketTransaction, Task>? afterCommit, string command)
    {
        string origin = "market/" + command;
        List<Func<Task>> notices = [];
        MarketTransaction committed;
        while (true)
        {
            // This first pass is thrown away; it exists only to learn which reservation keys the
            // action touches.
            MarketTransaction staged = Begin(requester, origin);
            int code = action(staged);
            // A refusal, or an action with nothing to write, returns its code without reserving or
            // committing anything.
            if (code != 0 || !staged.HasWrites) return code;
            staged.StageWrites();
            using LegacyOwnerScope scope = await _owners.EnterAsync(origin, staged.ReservationKeys);
            // A fresh transaction reruns the action, because state may have changed while waiting
            // for the reservation.
            MarketTransaction tx = Begin(requester, origin);
            code = action(tx);
            if (code != 0 || !tx.HasWrites) return code;
            tx.StageWrites();
            // If the rerun reaches keys outside what was reserved, the loop restages with the new
            // key set.
            if (!_owners.Reservations.Covers(scope.Context.Operation, tx.ReservationKeys)) continue;
            // The transaction is rebound to the live sessions as they stand at persist time, not
            // as they stood at Begin.
            try { await tx.PersistAsync(() => tx.RebindLive(Live())); }
            catch (DbQueueFullException ex) { LogDatabaseBusy(_log, ex.Message); return 24; }
            Version++;
            foreach (MarketParticipant participant in tx.Participants)
                if (participant.Session is { Progress: not null } live && live.Role?.Id == participant.RoleId)
                    notices.Add(_character.CaptureEconomicItemsNotice(live));
            notices.AddRange(tx.CaptureTradeNotices());
            foreach (long recipient in tx.MailRecipients) notices.Add(() => _mail.NotifyMarketAsync(recipient));
            committed = tx;
            break;
        }
        // Notices run one at a time after the reservation is gone; a failing notice is logged and
        // does not stop the rest.
        foreach (Func<Task> notice in notices) await NotifyAsync(notice);
        if (afterCommit is not null) await NotifyAsync(() => afterCommit(committed));
        return 0;
    }

    private IReadOnlyList<GameSession> Live() => [.. _sessions.All().Where(s => s.Role is not null)];

    private MarketTransaction Begin(GameSession? requester, string origin)
    {
        DateTimeOffset now = _clock.GetUtcNow();
        // The account is only recorded when the requester has a role; maintenance runs record ""
        // and role 0.
        return new MarketTransaction(_accounts, _mail, Live(), now,
            new EscrowEconomyIntent(origin, requester?.Role is null ? "" : requester.Account ?? "",
                requester?.Role?.Id ?? 0, null, now.ToUnixTimeMilliseconds(), EconomyReason.TradeEscrow), this);
    }

    internal T? ReadCurrent<T>(string kind, string key)
    {
        var row = ReadCachedSnapshot(kind, key).Rows;
        // No rows gives default; otherwise only the first row is deserialized.
        return row.Count == 0 ? default : JsonSerializer.Deserialize<T>(row[0].Data);
    }

    internal MarketRecordSnapshot ReadCachedSnapshot(string kind, string? key = null)
    {
        // The generation is read before the lookup so that a write landing during the database
        // read can be detected afterwards.
        long gen = _accounts.Caches.Current(WrittenCache.Market);
        lock (_cacheLock)
        {
            if (_cachedGeneration != gen) { _recordCache.Clear(); _cachedGeneration = gen; }
            if (_recordCache.TryGetValue((kind, key), out MarketRecordSnapshot cached)) return cached;
        }
        // Read outside the lock, so two callers can both miss and both read; the later store
        // overwrites the earlier one. If the generation moves from 5 to 6 during this read, the
        // snapshot is returned but not cached.
        var snapshot = _accounts.ReadSync(new MarketRecordSnapshotReadPlan(kind, key));
        lock (_cacheLock)
            // Only if the generation is unchanged since read began — otherwise a completed
            // write has already invalidated this map and the snapshot is stale.
            if (_accounts.Caches.Current(WrittenCache.Market) == gen)
            {
                if (_cachedGeneration != gen) { _recordCache.Clear(); _cachedGeneration = gen; }
                _recordCache[(kind, key)] = snapshot;
            }
        return snapshot;
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Market transaction refused because the database is busy: {Reason}")]
    private static partial void LogDatabaseBusy(ILogger logger, string reason);

    /// <summary>
    /// Every post-commit step passes through here, so a thrown notice cannot surface as a failed
    /// market action.
    /// </summary>
    private async Task NotifyAsync(Func<Task> notify)
    {
        // The database remains authoritative. A proof/notification fault cannot turn a
        // committed market action into a false client rejection for the other participant.
        try { await notify(); }
        catch (Exception ex) { _log.LogError(ex, "Market committed; post-commit notification failed; recipient can reload durable state"); }
    }
}

public sealed class MarketParticipant
{
    public required long RoleId { get; init; }
    public required Role Role { get; init; }
    public GameSession? Session { get; internal set; }
    public required List<InvItem> Items { get; init; }
    internal List<InvItem> Before { get; init; } = [];
    public required Dictionary<int, long> Currency { get; init; }
}
