/*
 * Keeps accounts, login tokens and role and entity persistence in one local SQLite database that
 * runs in WAL mode. The constructor creates the account and token tables and then runs every
 * DatabaseSchema plan through the writer. All writes go through one lazily created DbWriter and
 * all pooled reads through DbReadPool. Every write first passes Prepare, which checks captured
 * revision vectors and, on the game loop, owner reservations; RecordResolvedCommit then feeds
 * committed role parts to the owner registry or counts them as unrecorded. Staged role blob saves
 * are held per role and committed before any plan that writes those columns, and disposal waits
 * for the game loop worker to exit.
 */
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Security.Cryptography;
using System.Text;
using System.Data;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Economy;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Accounts;

/// <summary>Accounts and live tokens in a local SQLite file.</summary>
public sealed partial class AccountStore : IDisposable
{
    /// <summary>The open database file.</summary>
    internal string DatabasePath => _databasePath;

    /// <summary>
    /// Used by the bootstrap connection and the writer; read connections open by file path in
    /// read-only mode instead.
    /// </summary>
    private readonly string _connectionString;
    private readonly string _databasePath;
    /// <summary>
    /// Resolved on first use: the configured game data dir, else the nearest ancestor of the app
    /// base dir that holds data/config/ItemConfig.json, else the data dir.
    /// </summary>
    private readonly Lazy<EconomyCatalog> _escrowCatalog;
    internal EconomyCatalog EscrowCatalog => _escrowCatalog.Value;
    /// <summary>
    /// Loaded with no upward probing, so when GameDataDir is unset this catalog comes from the data
    /// dir even if the escrow catalog found a data folder elsewhere.
    /// </summary>
    private readonly Lazy<EconomyCatalog> _economyCatalog;
    internal EconomyCatalog EconomyCatalog => _economyCatalog.Value;
    /// <summary>
    /// Counts distinct issue keys reported since construction; nothing in this class removes them.
    /// </summary>
    internal int StandingEconomyIssues => _standingEconomyIssues.Count;
    internal void ReportStandingEconomyIssue(EconomyIssue issue)
    {
        // The dictionary serves as a concurrent set, and its byte value carries nothing. A key
        // already present returns here, so each stored row is logged once for the lifetime of the
        // store.
        if (!_standingEconomyIssues.TryAdd(issue.Key, 0))
            return;

        if (_log is not null)
            LogStandingEconomyIssue(_log, issue.Key, issue.Kind, issue.Detail);
    }

    [LoggerMessage(Level = LogLevel.Error, Message = "Economy decoder cannot read the stored row {Key} ({Kind}): {Detail}. Its value is left out of economy checks until it is repaired.")]
    private static partial void LogStandingEconomyIssue(ILogger logger, string key, EconomyIssueKind kind, string detail);
    /// <summary>
    /// Handed to the writer when it is created, so the writer and this store share one instance.
    /// </summary>
    internal CacheGenerations Caches { get; } = new();
    private readonly ConcurrentDictionary<string, byte> _standingEconomyIssues = new();
    private readonly Lazy<DbWriter> _writer;
    private readonly Lazy<DbReadPool> _readers;
    private readonly GameLoop? _loop;
    private readonly ILogger<AccountStore>? _log;
    /// <summary>
    /// Serializes lazy creation of the writer and readers with disposal, so neither is created
    /// after DisposeNow has set _disposed.
    /// </summary>
    private readonly object _runtimeGate = new();
    private bool _disposed;
    /// <summary>
    /// Fault flags hold 1 when armed and 0 when clear, and are only touched through
    /// Interlocked.Exchange.
    /// </summary>
    private int _failNextEconomyAcknowledgementForTest;
    private int _failNextEconomyResolutionForTest;
    public DbAccessMetrics AccessMetrics { get; } = new();
    public RoleSnapshots Snapshots { get; } = new();
    /// <summary>
    /// Role id mapped to the number of role commits recorded while no owner registry was on hand
    /// (off the loop, or with no owners). While a role has an entry, OwnerVector refuses the cached
    /// vector and vectors come from SQL.
    /// </summary>
    private readonly ConcurrentDictionary<long, long> _unrecordedCommits = new();
    private readonly ServerMetrics? _metrics;
    /// <summary>
    /// Incremented when OwnerVector hands out a cached vector.
    /// </summary>
    internal long VectorCacheHits;
    /// <summary>
    /// Incremented each time a legacy write retries after a conflict on a cached vector.
    /// </summary>
    internal long VectorCacheRetries;
    /// <summary>
    /// The plan label given to every staged batch commit.
    /// </summary>
    private const string StagedLabel = "role/login-blobs";
    /// <summary>
    /// Token lifetime in seconds: 24 × 60 × 60 = 86400, one day.
    /// </summary>
    private const long Expiry = 24 * 60 * 60;
    /// <summary>
    /// Role id mapped to held column blobs. A role key with an empty dictionary still means staging
    /// is active for that role. Every access locks on this dictionary itself.
    /// </summary>
    private readonly Dictionary<long, Dictionary<string, byte[]>> _staged = new();

    /// <summary>
    /// Order matters: the restore check and the private directory come before the file is opened,
    /// WAL is set before the file permissions are applied, and the tables exist before the schema
    /// plans run.
    /// </summary>
    public AccountStore(
        IOptions<ServerOptions> options,
        ServerMetrics? metrics = null,
        GameLoop? loop = null,
        ILogger<AccountStore>? log = null)
    {
        _metrics = metrics;
        if (metrics is not null) metrics.DbAccess = AccessMetrics;
        _loop = loop;
        _log = log;
        // Runs before any connection opens, so a restore that DatabaseRestore reports as
        // unfinished stops construction before the database file is touched.
        DatabaseRestore.ThrowIfUnfinished(options.Value.DataDir);
        PrivateFiles.Directory(options.Value.DataDir);
        _databasePath = Path.Combine(options.Value.DataDir, "lansanix.db");
        // Deferred through Lazy, so the directory probing and catalog load happen only when
        // EscrowCatalog is first read.
        _escrowCatalog = new(() =>
        {
            var dir = options.Value.GameDataDir;
            if (dir is not null)
                return EconomyCatalog.Load(dir);
            // Without a configured game data dir, search upward from the app base dir
            // for data/config/ItemConfig.json; fall back to the data dir.
            for (var probe = new DirectoryInfo(AppContext.BaseDirectory); probe is not null; probe = probe.Parent)
                if (File.Exists(Path.Combine(probe.FullName, "data", "config", "ItemConfig.json")))
                    return EconomyCatalog.Load(Path.Combine(probe.FullName, "data"));
            return EconomyCatalog.Load(options.Value.DataDir);
        });
        // Falls back to DataDir directly when GameDataDir is null.
        _economyCatalog = new(() => EconomyCatalog.Load(options.Value.GameDataDir ?? options.Value.DataDir));

        // Read-write connection string with default settings; OpenBootstrap turns pooling off on
        // top of it.
        _connectionString = $"Data Source={_databasePath}";
        // Disposed when the constructor returns, so it stays open across the schema plans below.
        using var bootstrap = OpenBootstrap();
        using (var pragma = bootstrap.CreateCommand())
        {
            // WAL mode is stored in the database file, so connections opened later by the writer
            // and readers also use it.
            pragma.CommandText = "PRAGMA journal_mode=WAL;";
            pragma.ExecuteNonQuery();
        }
        // Applied after the switch to WAL, so the -wal and -shm companion files named here are
        // included with the main file.
        PrivateFiles.Files(_databasePath, _databasePath + "-wal", _databasePath + "-shm");
        using var cmd = bootstrap.CreateCommand();
        // Idempotent through IF NOT EXISTS; the owner_revision CHECK rejects negative revisions at
        // the database level.
        cmd.CommandText = """
            CREATE TABLE IF NOT EXISTS account (
                name          TEXT PRIMARY KEY,
                password_hash BLOB NOT NULL,
                salt          BLOB NOT NULL,
                created_utc   TEXT NOT NULL
            );
            -- Login finds an account in any letter case (AccountCredentialsRead); not unique, legacy spellings may coexist.
            CREATE INDEX IF NOT EXISTS account_name_nocase ON account(name COLLATE NOCASE);
            CREATE TABLE IF NOT EXISTS auth_token (
                token       TEXT PRIMARY KEY,
                kind        TEXT NOT NULL,
                account     TEXT NOT NULL,
                expires_utc INTEGER NOT NULL
            );
            CREATE TABLE IF NOT EXISTS owner_revision (
                kind TEXT NOT NULL,
                id TEXT NOT NULL,
                part TEXT NOT NULL,
                revision INTEGER NOT NULL CHECK(revision >= 0),
                PRIMARY KEY(kind,id,part)
            );
            CREATE TABLE IF NOT EXISTS owner_operation_receipt (
                operation_id TEXT PRIMARY KEY,
                family TEXT NOT NULL,
                result BLOB NOT NULL
            );
            """;
        cmd.ExecuteNonQuery();
        // Created on first access to Writer. Its commit, cache and standing-issue callbacks are
        // wired to this store's Snapshots, Caches and ReportStandingEconomyIssue.
        _writer = new(() => new DbWriter(_connectionString, AccessMetrics, _metrics, _log)
        {
            RoleWritesCommitted = Snapshots.Committed,
            Caches = Caches,
            StandingIssue = ReportStandingEconomyIssue,
        });
        // Readers open by file path, not through _connectionString.
        _readers = new(() => new DbReadPool(_databasePath, AccessMetrics, _metrics, _log));
        // Each schema plan goes through WriteSync and so through Prepare; the first one creates
        // the writer.
        foreach (var plan in DatabaseSchema.Plans())
            WriteSync<int>(plan);
    }

    /// <summary>
    /// Uses the current Unix time and a false final flag; the registration check below passes true.
    /// </summary>
    public Task<bool> IsBannedAsync(string account)
        => ReadAsync<bool>(new AccountBanRead(account, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), false));

    private bool IsBanned(string account)
        => ReadSync<bool>(new AccountBanRead(account, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), false));

    /// <summary>
    /// A null account passes through as null without a read; a banned account is logged with the
    /// path and turned into null.
    /// </summary>
    internal async Task<string?> UnlessBannedAsync(string? account, string path)
    {
        if (account is null || !await IsBannedAsync(account).ConfigureAwait(false))
            return account;
        Refused(account, path);
        return null;
    }

    /// <summary>
    /// The same shape as UnlessBannedAsync, but the ban read runs with its final flag set to true.
    /// </summary>
    internal async Task<string?> UnlessBannedForRegistrationAsync(string name)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (!await ReadAsync<bool>(new AccountBanRead(name, now, true)).ConfigureAwait(false))
            return name;
        Refused(name, "registration");
        return null;
    }

    /// <summary>
    /// Blocking form used by ResolveToken; it reads through ReadSync.
    /// </summary>
    private string? UnlessBanned(string? account, string path)
    {
        if (account is null || !IsBanned(account))
            return account;
        Refused(account, path);
        return null;
    }

    /// <summary>
    /// Only logs, and only when a logger was supplied.
    /// </summary>
    private void Refused(string account, string path)
    {
        if (_log is not null)
            LogBanned(_log, account, path);
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Account {Account} is banned: {Path} refused")]
    private static partial void LogBanned(ILogger logger, string account, string path);

    /// <summary>
    /// Arms a one-shot fault; the matching Consume call returns true at most once per arming, even
    /// with concurrent callers.
    /// </summary>
    internal void FailNextEconomyAcknowledgementForTest()
        => Interlocked.Exchange(ref _failNextEconomyAcknowledgementForTest, 1);

    internal bool ConsumeEconomyAcknowledgementFaultForTest()
        => Interlocked.Exchange(ref _failNextEconomyAcknowledgementForTest, 0) != 0;

    /// <summary>
    /// Armed before an economy write; the next receipt resolution then throws an IOException in
    /// place of the read.
    /// </summary>
    internal void FailNextEconomyResolutionForTest()
        => Interlocked.Exchange(ref _failNextEconomyResolutionForTest, 1);

    internal bool ConsumeEconomyResolutionFaultForTest()
        => Interlocked.Exchange(ref _failNextEconomyResolutionForTest, 0) != 0;

    /// <summary>
    /// The builder receives this store and uses it for its commit.
    /// </summary>
    internal RoleItemPlanBuilder NewTransaction() => new(this);

    /// <summary>
    /// Read-only, unpooled connection with query_only set on top, so writes are refused at the
    /// SQLite level as well. The source label defaults to the calling member's name through
    /// CallerMemberName.
    /// </summary>
    internal SqliteConnection Open([System.Runtime.CompilerServices.CallerMemberName] string source = "read")
    {
        // Checked with a volatile read and no lock, so disposal that starts after this check does
        // not stop the open.
        ObjectDisposedException.ThrowIf(Volatile.Read(in _disposed), this);
        using var connectionMeasurement = _metrics?.MeasureDatabaseOpen();
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = _databasePath,
            Mode = SqliteOpenMode.ReadOnly,
            Pooling = false,
        }.ToString());
        try
        {
            connection.Open();
            SqliteMetrics.Attach(connection, _metrics);
            using var query = connection.CreateCommand();
            query.CommandText = "PRAGMA query_only=ON";
            query.ExecuteNonQuery();
            DbWriteGuard.AttachRead(connection, AccessMetrics, source);
            return connection;
        }
        catch
        {
            // The connection is disposed here only on failure; on success the caller owns it.
            connection.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Read-write, unpooled connection used only during construction, attached through the
    /// bootstrap write guard.
    /// </summary>
    private SqliteConnection OpenBootstrap()
    {
        using var connectionMeasurement = _metrics?.MeasureDatabaseOpen();
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder(_connectionString) { Pooling = false }.ToString());
        try
        {
            connection.Open();
            SqliteMetrics.Attach(connection, _metrics);
            DbWriteGuard.AttachBootstrap(connection, AccessMetrics);
            return connection;
        }
        catch { connection.Dispose(); throw; }
    }
    /// <summary>
    /// True when the game loop says this thread is its loop, or when the ambient
    /// ServerMetrics.LoopOwner is this store's metrics instance. The result is passed to the legacy
    /// synchronous paths and their timings.
    /// </summary>
    private bool OnLoop => _loop?.IsOnLoop == true
        || (_metrics is not null && ReferenceEquals(ServerMetrics.LoopOwner, _metrics));
    /// <summary>
    /// Holding the gate means a disposed store throws ObjectDisposedException instead of lazily
    /// creating a new writer.
    /// </summary>
    private DbWriter Writer
    {
        get
        {
            lock (_runtimeGate)
            {
                ObjectDisposedException.ThrowIf(_disposed, this);
                return _writer.Value;
            }
        }
    }
    /// <summary>
    /// Reading or setting this property creates the writer if it does not exist yet.
    /// </summary>
    internal Action<string>? BeforeCommitForTest { get => Writer.BeforeCommitForTest; set => Writer.BeforeCommitForTest = value; }
    private DbReadPool Readers
    {
        get
        {
            lock (_runtimeGate)
            {
                ObjectDisposedException.ThrowIf(_disposed, this);
                return _readers.Value;
            }
        }
    }

    /// <summary>Write on the canonical database worker.</summary>
    internal Task<T> WriteAsync<T>(DbPlan<T> plan) => WriteAsync<T>((DbPlan)plan);

    /// <summary>
    /// Prepare can throw before anything is queued; RecordResolvedCommit runs only after the writer
    /// returns a result.
    /// </summary>
    internal async Task<T> WriteAsync<T>(DbPlan plan)
    {
        plan = Prepare(plan);
        var result = await Writer.ExecuteAsync<T>(plan);
        RecordResolvedCommit(plan, result!);
        return result;
    }

    internal Func<string, Task>? BeforeLazyWriteForTest { get; set; }

    internal Task<T> WriteLazyAsync<T>(DbPlan<T> plan) => WriteLazyAsync<T>((DbPlan)plan);

    /// <summary>
    /// The test hook runs before Prepare; the writer receives lazy: true, and the rest matches
    /// WriteAsync.
    /// </summary>
    internal async Task<T> WriteLazyAsync<T>(DbPlan plan)
    {
        if (BeforeLazyWriteForTest is not null)
            await BeforeLazyWriteForTest(plan.Label);
        plan = Prepare(plan);
        var result = await Writer.ExecuteAsync<T>(plan, lazy: true);
        RecordResolvedCommit(plan, result!);
        return result;
    }

    internal Func<string, Task>? BeforeOwnedCommitForTest { get; set; }
    internal Func<string, Task>? BeforeOwnedApplyForTest { get; set; }

    internal Action<string> AfterWriterCommitForTest { set => Writer.AfterCommitForTest = value; }

    /// <summary>
    /// On the loop with an owner registry there must be a current operation, and its reservations
    /// must cover every written entity key, plain and delta, after deduplication. An uncovered set
    /// is still let through when AuditUncovered returns true.
    /// </summary>
    internal async Task<T> WriteOwnedAsync<T>(DbPlan plan)
    {
        plan = Prepare(plan);
        if (_loop?.IsOnLoop == true && _loop.Owners is { } owners)
        {
            var operation = owners.Current ?? throw new InvalidOperationException("Async owner commit needs a reservation.");
            var requested = plan.EntityWrites.Concat(plan.EntityDeltaWrites).Distinct()
                .Select(key => ReservationKey.Entity(key.Kind, key.Id, key.Part));
            if (!owners.Reservations.Covers(operation.Operation, requested)
                && !owners.AuditUncovered(operation.Origin + " commits " + plan.Label + " with unreserved entities"))
            {
                throw new InvalidOperationException("Async owner commit did not reserve every entity.");
            }
        }
        if (BeforeOwnedCommitForTest is not null)
            await BeforeOwnedCommitForTest(plan.Label);
        T result;
        try
        {
            result = await Writer.ExecuteAsync<T>(plan);
        }
        catch (OwnerOutcomeUnknownException)
        {
            // The writer cannot say whether the commit landed, so the participants are quarantined
            // before the exception propagates.
            RequireOwnerRecovery(plan);
            throw;
        }
        // Failure here comes after a successful commit, so the database may hold changes the
        // owners never recorded; that case is quarantined as well.
        try
        {
            if (BeforeOwnedApplyForTest is not null)
                await BeforeOwnedApplyForTest(plan.Label);
            RecordResolvedCommit(plan, result!);
        }
        catch
        {
            RequireOwnerRecovery(plan);
            throw;
        }
        return result;
    }

    internal Func<string, Task>? BeforeEconomyResolveForTest { get; set; }

    /// <summary>
    /// Unlike the owned and family paths, an uncovered reservation always throws here, since
    /// AuditUncovered is not consulted.
    /// </summary>
    internal async Task<object?[]> WriteEscrowEconomyAsync(DbPlan plan, EscrowEconomyIntent intent, RoleItemPlan? child)
    {
        plan = Prepare(plan);
        if (_loop?.IsOnLoop == true && _loop.Owners is { } owners)
        {
            var operation = owners.Current ?? throw new InvalidOperationException("Async E03 commit needs a reservation.");
            var requested = plan.EntityWrites.Concat(plan.EntityDeltaWrites).Distinct()
                .Select(key => ReservationKey.Entity(key.Kind, key.Id, key.Part));
            if (!owners.Reservations.Covers(operation.Operation, requested))
                throw new InvalidOperationException("Async E03 commit did not reserve every entity.");
        }
        if (BeforeOwnedCommitForTest is not null)
            await BeforeOwnedCommitForTest(plan.Label);
        object?[] result;
        try
        {
            result = await Writer.ExecuteAsync<object?[]>(plan);
        }
        catch (EconomyOperationConflictException)
        {
            // Conflicts propagate unchanged and skip receipt resolution.
            throw;
        }
        catch (DbQueueFullException)
        {
            // Rejected before enqueue; no database state could complete.
            throw;
        }
        catch (Exception ex)
        {
            // The writer may have committed before the acknowledgement failed,
            // so the outcome is resolved from the stored receipt.
            object?[]? resolved;
            // The stored receipt is read for this intent: a non-null result counts as the writer's
            // result, and null means no commit is recorded.
            try
            {
                if (ConsumeEconomyResolutionFaultForTest())
                    throw new IOException("Test-only E03 receipt resolution failure.");
                if (BeforeEconomyResolveForTest is not null)
                    await BeforeEconomyResolveForTest(intent.OperationId);
                resolved = await ReadAsync<object?[]?>(
                    new EscrowEconomyReceiptResolveReadPlan(intent, child));
            }
            catch (EconomyOperationConflictException)
            {
                // A conflict found while resolving propagates as-is, without quarantine.
                throw;
            }
            catch (Exception resolveEx)
            {
                // Neither the write nor its receipt can be confirmed, so participants are
                // quarantined and both exceptions travel in EconomyOutcomeUnknownException.
                RequireOwnerRecovery(plan, intent.OperationId);
                throw new EconomyOutcomeUnknownException(intent.OperationId, ex, resolveEx);
            }

            // Still inside the outer catch, so this rethrows the writer's original exception.
            if (resolved is null)
                throw;
            result = resolved;
        }
        try
        {
            if (BeforeOwnedApplyForTest is not null)
                await BeforeOwnedApplyForTest(plan.Label);
            // Resolved and directly committed results are recorded alike.
            RecordResolvedCommit(plan, result);
        }
        catch
        {
            RequireOwnerRecovery(plan, intent.OperationId);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Follows the escrow path, but reservation gaps may pass through AuditUncovered, and
    /// resolution checks the receipt against the expected id and child counts.
    /// </summary>
    internal async Task<object?[]> WriteFamilyEconomyAsync(
        DbPlan plan,
        EconomyMutation mutation,
        int expectedIds,
        int expectedChildren)
    {
        plan = Prepare(plan);
        if (_loop?.IsOnLoop == true && _loop.Owners is { } owners)
        {
            var operation = owners.Current ?? throw new InvalidOperationException("Async family commit needs a reservation.");
            var requested = plan.EntityWrites.Concat(plan.EntityDeltaWrites).Distinct()
                .Select(key => ReservationKey.Entity(key.Kind, key.Id, key.Part));
            if (!owners.Reservations.Covers(operation.Operation, requested)
                && !owners.AuditUncovered(operation.Origin + " commits " + plan.Label + " with unreserved entities"))
            {
                throw new InvalidOperationException("Async family commit did not reserve every entity.");
            }
        }
        if (BeforeOwnedCommitForTest is not null)
            await BeforeOwnedCommitForTest(plan.Label);
        object?[] result;
        try
        {
            result = await Writer.ExecuteAsync<object?[]>(plan);
        }
        catch (EconomyOperationConflictException)
        {
            throw;
        }
        catch (DbQueueFullException)
        {
            throw;
        }
        catch (Exception ex)
        {
            object?[]? resolved;
            try
            {
                if (ConsumeEconomyResolutionFaultForTest())
                    throw new IOException("Test-only economy receipt resolution failure.");
                if (BeforeEconomyResolveForTest is not null)
                    await BeforeEconomyResolveForTest(mutation.OperationId);
                resolved = await ReadAsync<object?[]?>(new EconomyReceiptResolveReadPlan(
                    mutation,
                    expectedIds,
                    expectedChildren));
            }
            catch (EconomyOperationConflictException)
            {
                throw;
            }
            catch (Exception resolveEx)
            {
                RequireOwnerRecovery(plan, mutation.OperationId);
                throw new EconomyOutcomeUnknownException(mutation.OperationId, ex, resolveEx);
            }
            if (resolved is null)
                throw;
            result = resolved;
        }
        try
        {
            if (BeforeOwnedApplyForTest is not null)
                await BeforeOwnedApplyForTest(plan.Label);
            RecordResolvedCommit(plan, result);
        }
        catch
        {
            RequireOwnerRecovery(plan, mutation.OperationId);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Does nothing off the loop or without a registry. Cached owners of pinned roles are marked
    /// RecoveryRequired. Whole-role keys for every pin and entity keys for every plain and delta
    /// write are quarantined under the given operation id, or the plan's own id when none is
    /// passed.
    /// </summary>
    internal void RequireOwnerRecovery(DbPlan plan, string? operationId = null)
    {
        if (_loop?.IsOnLoop != true || _loop.Owners is not { } registry) return;
        foreach (var role in plan.RolePins)
        {
            // Roles with no cached owner are not marked, but their keys are still quarantined
            // below.
            var owner = registry.Cached(role);
            if (owner is not null) owner.State = RoleOwnerState.RecoveryRequired;
        }
        var keys = plan.RolePins.Select(role => ReservationKey.Role(role, "WholeRole")).Concat(
            plan.EntityWrites.Concat(plan.EntityDeltaWrites).Select(key => ReservationKey.Entity(key.Kind, key.Id, key.Part)));
        registry.Reservations.Quarantine(operationId ?? plan.OperationId, keys);
        _log?.LogError("Owner operation {Operation} quarantined its participants for recovery", operationId ?? plan.OperationId);
    }

    /// <summary>
    /// Reads go straight to the pool and do not pass through Prepare.
    /// </summary>
    internal Task<T> ReadAsync<T>(DbReadPlan plan) => Readers.ExecuteAsync<T>(plan);
    internal Task<T> ReadAsync<T>(DbReadPlan<T> plan) => ReadAsync<T>((DbReadPlan)plan);

    /// <summary>
    /// Observers receive the label and the OnLoop flag before Prepare runs, so they also see plans
    /// that Prepare later rejects.
    /// </summary>
    internal Action<string, bool>? WriteSyncObserved { get; set; }
    internal Action<DbPlan, bool>? WriteSyncPlanObserved { get; set; }

    internal T WriteSync<T>(DbPlan<T> plan) => WriteSync<T>((DbPlan)plan);

    /// <summary>
    /// Blocks the caller; OnLoop tells the writer whether the caller is the loop thread.
    /// </summary>
    internal T WriteSync<T>(DbPlan plan)
    {
        WriteSyncObserved?.Invoke(plan.Label, OnLoop); WriteSyncPlanObserved?.Invoke(plan, OnLoop);
        plan = Prepare(plan);
        var result = Writer.ExecuteLegacySync<T>(plan, OnLoop);
        RecordResolvedCommit(plan, result!);
        return result;
    }


    /// <summary>
    /// Replayed plans are skipped. On the loop, each changed role's parts are recorded against that
    /// role's captured revision, which Prepare made sure exists for every written role. Off the
    /// loop, each changed role's counter rises by one, so later vector reads fall back to SQL.
    /// </summary>
    internal void RecordResolvedCommit(DbPlan plan, object? result)
    {
        if (plan.IsReplay) return;
        if (_loop?.IsOnLoop == true && _loop.Owners is { } owners)
            foreach (var changed in plan.MutatedRoleWrites(result).Distinct().GroupBy(key => key.RoleId))
                owners.RecordCommittedRole(plan.ExpectedRevisions![changed.Key], changed.Select(key => key.Part));
        else foreach (var role in plan.MutatedRoleWrites(result).Select(key => key.RoleId).Distinct())
            _unrecordedCommits.AddOrUpdate(role, 1, (_, count) => count + 1);
    }

    /// <summary>
    /// The owner's cached vector is preferred unless sqlOnly is set or OwnerVector declines.
    /// </summary>
    internal RoleRevisionVector RoleVector(long role, bool sqlOnly = false)
    {
        if (!sqlOnly)
        {
            var cached = OwnerVector(role);
            if (cached is not null) return cached;
        }
        return ReadVector(role, false);
    }

    /// <summary>
    /// The unrecorded count is taken before the SQL read. The owner adopts the SQL parts only when
    /// the role is overtaken, or has unrecorded commits while Loading or Attached, and then only if
    /// the owner's epoch matches and the role is not deleted.
    /// </summary>
    private RoleRevisionVector ReadVector(long role, bool overtaken)
    {
        var before = _unrecordedCommits.GetValueOrDefault(role);
        var vector = ReadSync<RoleRevisionVector>(new RoleRevisionReadPlan(role));
        if ((overtaken || before != 0) && _loop?.IsOnLoop == true
            && _loop.Owners?.Cached(role) is { } owner
            && (overtaken || owner.State is RoleOwnerState.Loading or RoleOwnerState.Attached)
            && owner.LifecycleEpoch == vector.Epoch && !vector.Deleted)
        {
            owner.Revisions = vector.Parts;
            // Removes the entry only if the count still equals the one taken before the read.
            // Example: before = 2 but a concurrent commit made it 3, so the entry stays and the
            // next read goes to SQL again.
            if (before != 0) _unrecordedCommits.TryRemove(new(role, before));
        }
        return vector;
    }

    internal Task<T> WriteLegacyAsync<T>(DbPlan<T> plan) => WriteLegacyAsync<T>((DbPlan)plan);

    /// <summary>
    /// When every vector came from SQL there is no retry. When a cached vector was used, one
    /// OwnerRevisionConflictException triggers a single retry with fresh SQL vectors; a second
    /// conflict propagates.
    /// </summary>
    internal async Task<T> WriteLegacyAsync<T>(DbPlan plan)
    {
        if (!CaptureLegacy(plan))
            return await WriteAsync<T>(plan);
        try
        {
            return await WriteAsync<T>(plan);
        }
        catch (OwnerRevisionConflictException)
        {
            VectorCacheRetries++;
            plan.ResetExpectations();
            // fresh: true skips the cache, and ReadVector then refreshes the owner's revisions as
            // overtaken.
            CaptureLegacy(plan, fresh: true);
            return await WriteAsync<T>(plan);
        }
    }

    internal T WriteLegacySync<T>(DbPlan<T> plan) => WriteLegacySync<T>((DbPlan)plan);

    /// <summary>The blocking form of <see cref="WriteLegacyAsync{T}(DbPlan)"/>, with the same
    /// single retry after a conflict on a cached vector.</summary>
    internal T WriteLegacySync<T>(DbPlan plan)
    {
        // Same branches as the async form, but every attempt goes through WriteSync.
        if (!CaptureLegacy(plan))
            return WriteSync<T>(plan);
        try
        {
            return WriteSync<T>(plan);
        }
        catch (OwnerRevisionConflictException)
        {
            VectorCacheRetries++;
            plan.ResetExpectations();
            CaptureLegacy(plan, fresh: true);
            return WriteSync<T>(plan);
        }
    }

    /// <summary>
    /// Returns null, so callers read SQL, when off the loop, when the owner is not cached, when the
    /// role has unrecorded commits, when the owner is not Loading or Attached, or when no revisions
    /// are loaded.
    /// </summary>
    private RoleRevisionVector? OwnerVector(long role)
    {
        if (_loop?.IsOnLoop != true || _loop.Owners?.Cached(role) is not { } owner
            || _unrecordedCommits.ContainsKey(role)
            || owner.State is not (RoleOwnerState.Loading or RoleOwnerState.Attached)
            || owner.Revisions.Count == 0)
        {
            return null;
        }
        VectorCacheHits++;
        return new(role, owner.LifecycleEpoch, false, owner.Revisions);
    }

    /// <summary>
    /// Pending staged saves for the plan's written columns are committed first. Each distinct
    /// pinned role then gets an expected vector, and every written entity gets a revision always
    /// read from SQL. Returns whether any role vector came from the owner cache.
    /// </summary>
    private bool CaptureLegacy(DbPlan plan, bool fresh = false)
    {
        plan.ResolveRoleWrites(this);
        FlushStagedFor(plan);
        var cached = false;
        if (plan.RolePins.Count != 0)
        {
            // The cached flag is set inside the lambda; ToList forces the lambda to run before the
            // flag is returned.
            plan.Expect(plan.RolePins.Distinct().Select(role =>
            {
                if (!fresh && OwnerVector(role) is { } vector)
                {
                    cached = true;
                    return vector;
                }
                return ReadVector(role, fresh);
            }).ToList());
        }
        if (plan.EntityWrites.Count != 0)
        {
            plan.ExpectEntities(plan.EntityWrites.Distinct().Select(key =>
                ReadSync<OwnerRevisionValue>(new OwnerRevisionReadPlan(key))).ToList());
        }
        return cached;
    }

    /// <summary>
    /// Every role that is pinned or written must have a captured vector, and every plain entity
    /// write must have a captured revision. Example: RolePins {5} and a write to role 9 give pins
    /// {5, 9}, and ExpectedRevisions must hold both. Delta entity writes are not checked here.
    /// </summary>
    private DbPlan Prepare(DbPlan plan)
    {
        plan.ResolveRoleWrites(this);
        FlushStagedFor(plan);
        var pins = plan.RolePins.Concat(plan.RoleWrites.Select(key => key.RoleId)).Distinct().ToArray();
        if (pins.Length != 0 && plan.ExpectedRevisions is null)
            throw new InvalidOperationException($"Role-writing plan {plan.Label} has no captured lifecycle vector.");
        foreach (var role in pins)
            if (!plan.ExpectedRevisions!.ContainsKey(role))
                throw new InvalidOperationException($"Missing captured role {role} for {plan.Label}.");
        var entities = plan.EntityWrites.Distinct().ToArray();
        if (entities.Length != 0 && plan.ExpectedEntities is null)
            throw new InvalidOperationException($"Entity-writing plan {plan.Label} has no captured revision vector.");
        foreach (var entity in entities)
            if (!plan.ExpectedEntities!.ContainsKey(entity))
                throw new InvalidOperationException($"Missing captured entity {entity} for {plan.Label}.");
        // Applies only when the loop has a current owner operation.
        if (_loop?.IsOnLoop == true && _loop.Owners?.Current is { } owners)
        {
            // A runtime-only operation may not persist role or entity writes unless AuditUncovered
            // accepts the write.
            if (owners.RuntimeOnly && (plan.RoleWrites.Count != 0 || plan.EntityWrites.Count != 0 || plan.EntityDeltaWrites.Count != 0)
                && !_loop.Owners.AuditUncovered(owners.Origin + " runtime writes " + plan.Label))
            {
                throw new InvalidOperationException("Runtime intent cannot authorize persistence mutation in " + plan.Label + ".");
            }
            var written = plan.RoleWrites.Select(key => key.RoleId).ToHashSet();
            // Each written part must be asserted by the operation; roles that are only pinned are
            // asserted as whole roles below.
            foreach (var part in plan.RoleWrites.Distinct()) owners.AssertPart(part.RoleId, part.Part);
            foreach (var role in pins)
            {
                if (!written.Contains(role)) owners.AssertRole(role);
                // A captured epoch that differs from the operation's expected epoch for the role
                // aborts the plan with RolePlanConflictException.
                if (owners.ExpectedRoleEpoch(role) is { } epoch && plan.ExpectedRevisions![role].Epoch != epoch)
                    throw new RolePlanConflictException();
                owners.Pin(_loop.Owners.Get(role));
            }
        }
        return plan;
    }

    internal Action<string, bool>? ReadSyncObserved { get; set; }

    /// <summary>Read synchronously from the read pool.</summary>
    internal T ReadSync<T>(DbReadPlan<T> plan) => ReadSync<T>((DbReadPlan)plan);

    /// <summary>
    /// Blocks on the pool. The wait is recorded in finally, so failed reads are timed as well.
    /// </summary>
    internal T ReadSync<T>(DbReadPlan plan)
    {
        ReadSyncObserved?.Invoke(plan.Label, OnLoop);
        var start = Stopwatch.GetTimestamp();
        try { return Readers.ExecuteLegacySync<T>(plan); }
        finally { AccessMetrics.LegacyWait(start, OnLoop, false, plan.Label); }
    }

    /// <summary>
    /// Blocks on the async verify and records the wait under account/verify.
    /// </summary>
    public bool Verify(string name, string password)
    {
        var start = Stopwatch.GetTimestamp();
        try { return VerifyAsync(name, password).GetAwaiter().GetResult(); }
        finally { AccessMetrics.LegacyWait(start, OnLoop, false, "account/verify"); }
    }

    public async Task<bool> VerifyAsync(string name, string password)
        => await VerifiedAccountAsync(name, password).ConfigureAwait(false) is not null;

    /// <summary>
    /// Yields the stored spelling of the name, and only when the password matches and the account
    /// is not banned; otherwise null.
    /// </summary>
    public async Task<string?> VerifiedAccountAsync(string name, string password)
    {
        var credentials = await ReadAsync<AccountCredentials?>(new AccountCredentialsRead(name)).ConfigureAwait(false);
        return credentials is not null && await MatchesAsync(password, credentials).ConfigureAwait(false)
            ? await UnlessBannedAsync(credentials.Name, "password").ConfigureAwait(false)
            : null;
    }

    /// <summary>
    /// Blocks on LoginAsync and records the wait under account/login.
    /// </summary>
    public LoginResult Login(string name, string password)
    {
        var start = Stopwatch.GetTimestamp();
        try { return LoginAsync(name, password).GetAwaiter().GetResult(); }
        finally { AccessMetrics.LegacyWait(start, OnLoop, false, "account/login"); }
    }

    /// <summary>
    /// Checks the password, registering an unknown account on first login.
    /// A banned account is refused with <see cref="LoginResult.Banned"/>.
    /// </summary>
    public async Task<LoginResult> LoginAsync(string name, string password)
        => (await SignInAsync(name, password).ConfigureAwait(false)).Result;

    /// <inheritdoc cref="LoginAsync(string,string)"/>
    /// <remarks>
    /// Also gives back the stored account name, in the case it was first registered under;
    /// the client may type the name in any case.
    /// </remarks>
    public async Task<SignIn> SignInAsync(string name, string password, bool register = true)
        => await CheckOrRegisterAsync(name, password, register).ConfigureAwait(false) switch
        {
            { Result: LoginResult.BadPassword or LoginResult.Banned or LoginResult.Unknown } a => a,
            var a => await UnlessBannedAsync(a.Account, "sign-in").ConfigureAwait(false) is not null
                ? a
                : a with { Result = LoginResult.Banned },
        };

    /// <summary>
    /// Account holds the stored name for existing accounts and the typed name for new, unknown or
    /// ban-refused registrations.
    /// </summary>
    public readonly record struct SignIn(LoginResult Result, string Account);

    public enum LoginResult { Ok, Registered, BadPassword, Banned, Unknown }

    /// <summary>
    /// An existing account is compared and never re-registered. With register off, a missing
    /// account gives Unknown with the typed name. Created and Banned map directly; Taken falls
    /// through to the re-read.
    /// </summary>
    private async Task<SignIn> CheckOrRegisterAsync(string name, string password, bool register)
    {
        if (await ReadAsync<AccountCredentials?>(new AccountCredentialsRead(name)).ConfigureAwait(false) is { } credentials)
            return await MatchesAsync(password, credentials).ConfigureAwait(false)
                ? new(LoginResult.Ok, credentials.Name)
                : new(LoginResult.BadPassword, credentials.Name);
        if (!register)
            return new(LoginResult.Unknown, name);
        switch (await TryRegisterAsync(name, password).ConfigureAwait(false))
        {
            case Registration.Created:
                return new(LoginResult.Registered, name);
            case Registration.Banned:
                return new(LoginResult.Banned, name);
        }
        // Another request registered the same account since the first read.
        // Credentials stay mandatory: the client may have supplied a different case or password.
        credentials = await ReadAsync<AccountCredentials?>(new AccountCredentialsRead(name)).ConfigureAwait(false)
            ?? throw new InvalidOperationException("Account registration collision did not leave a visible account.");
        // BadPassword still carries the stored name.
        return await MatchesAsync(password, credentials).ConfigureAwait(false)
            ? new(LoginResult.Ok, credentials.Name)
            : new(LoginResult.BadPassword, credentials.Name);
    }

    /// <summary>
    /// The pre-read gives Taken early; TryRegisterAsync can still give Taken if a concurrent insert
    /// wins.
    /// </summary>
    public async Task<Registration> RegisterAsync(string name, string password)
        => await ReadAsync<AccountCredentials?>(new AccountCredentialsRead(name)).ConfigureAwait(false) is not null
            ? Registration.Taken
            : await TryRegisterAsync(name, password).ConfigureAwait(false);

    public enum Registration { Created, Taken, Banned }

    /// <summary>
    /// Inserts the account.
    /// A ban and an existing account both refuse the insert; the caller decides whether
    /// an existing account is a password mismatch or a race against first login.
    /// </summary>
    private async Task<Registration> TryRegisterAsync(string name, string password)
    {
        // The ban check runs on the typed name before any hashing.
        if (await UnlessBannedForRegistrationAsync(name).ConfigureAwait(false) is not { } admitted)
            return Registration.Banned;
        // A fresh 16-byte salt for every account.
        var salt = RandomNumberGenerator.GetBytes(16);
        // Hashing is moved to the thread pool so the awaiting caller's thread is not held during
        // it.
        var hash = await Task.Run(() => AccountHash.Hash(password, salt)).ConfigureAwait(false);
        var ok = await WriteAsync<bool>(new AccountRegisterPlan(
            admitted, hash, salt, DateTime.UtcNow.ToString("O"))).ConfigureAwait(false);
        // A false result from the insert plan is reported as Taken.
        return ok ? Registration.Created : Registration.Taken;
    }
    /// <summary>
    /// Requires the current password and a non-banned account. The new hash and fresh salt are
    /// written under the stored name, not the typed one.
    /// </summary>
    public async Task<bool> ChangePasswordAsync(string name, string current, string replacement)
    {
        if (await VerifiedAccountAsync(name, current).ConfigureAwait(false) is not { } account)
            return false;
        var salt = RandomNumberGenerator.GetBytes(16);
        var hash = await Task.Run(() => AccountHash.Hash(replacement, salt)).ConfigureAwait(false);
        return await WriteAsync<bool>(new AccountPasswordPlan(account, hash, salt)).ConfigureAwait(false);
    }

    // Hashing runs on the thread pool.
    private static Task<bool> MatchesAsync(string password, AccountCredentials existing)
        => Task.Run(() => CryptographicOperations.FixedTimeEquals(
            existing.Hash, AccountHash.Hash(password, existing.Salt)));

    // ── Tokens ──

    /// <summary>The name a login arrived under is what the client sees and spells the client account with.</summary>
    public void RecordTypedName(string account, string typed) => _typedNames[account] = typed;

    /// <summary>The client's account name, when the stored account differs only in letter case (see LoginAsync).</summary>
    public string ClientAccount(string account)
        => _typedNames.TryGetValue(account, out var typed) && string.Equals(typed, account, StringComparison.OrdinalIgnoreCase)
            ? typed
            : account;

    /// <summary>
    /// Keys compare ignoring case, so any spelling of a stored name finds the same typed entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _typedNames
        = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Tokens are random bytes in lower-case hex: 24 bytes give 48 characters for sdk tokens and 16
    /// bytes give 32 for engine signs.
    /// </summary>
    public string IssueSdkToken(string account) => IssueToken("sdk", account, 24);
    public Task<string> IssueSdkTokenAsync(string account) => IssueTokenAsync("sdk", account, 24);
    public string? ResolveSdkToken(string token) => ResolveToken("sdk", token);
    public Task<string?> ResolveSdkTokenAsync(string token) => ResolveTokenAsync("sdk", token);
    public string IssueEngineSign(string account) => IssueToken("engine", account, 16);
    public Task<string> IssueEngineSignAsync(string account) => IssueTokenAsync("engine", account, 16);
    public string? ResolveEngineSign(string sign) => ResolveToken("engine", sign);
    public Task<string?> ResolveEngineSignAsync(string sign) => ResolveTokenAsync("engine", sign);

    /// <summary>
    /// Expiry is now + 86400. The returned string is whatever the token plan yields.
    /// </summary>
    private string IssueToken(string kind, string account, int bytes)
    {
        var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(bytes));
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return WriteSync<string>(new AccountTokenPlan(kind, account, token, now, now + Expiry));
    }

    /// <summary>
    /// Same as IssueToken, but queued through WriteAsync without blocking.
    /// </summary>
    private Task<string> IssueTokenAsync(string kind, string account, int bytes)
    {
        var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(bytes));
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return WriteAsync<string>(new AccountTokenPlan(kind, account, token, now, now + Expiry));
    }

    /// <summary>
    /// Null or empty tokens return null without a read. Otherwise the read receives the current
    /// Unix time, and a resolved account is dropped if banned.
    /// </summary>
    private string? ResolveToken(string kind, string? token)
        => string.IsNullOrEmpty(token)
            ? null
            : UnlessBanned(ReadSync<string?>(new AccountTokenRead(kind, token, DateTimeOffset.UtcNow.ToUnixTimeSeconds())),
                           $"{kind} token");

    /// <summary>
    /// Async form of ResolveToken with the same empty-token shortcut and ban filter.
    /// </summary>
    private async Task<string?> ResolveTokenAsync(string kind, string? token)
        => string.IsNullOrEmpty(token)
            ? null
            : await UnlessBannedAsync(
                await ReadAsync<string?>(new AccountTokenRead(kind, token, DateTimeOffset.UtcNow.ToUnixTimeSeconds())).ConfigureAwait(false),
                $"{kind} token").ConfigureAwait(false);

    /// <summary>
    /// While the loop worker is active, disposal is scheduled for the worker's exit and this call
    /// returns at once, so the store stays usable until then.
    /// </summary>
    public void Dispose()
    {
        if (_loop?.IsWorkerActive == true)
        {
            var status = _loop.DrainStatus;
            // Defer closing until the game loop worker has exited.
            _log?.LogWarning("Database worker shutdown deferred until game loop exits: phase={Phase}, outstanding={Outstanding}, queued={Queued}",
                status.Phase, status.Outstanding, status.Queued);
            // Runs on the default scheduler rather than the game loop's context.
            _loop.WorkerExited.ContinueWith(
                _ => DisposeNow(),
                TaskScheduler.Default);
            return;
        }
        DisposeNow();
    }

    /// <summary>
    /// Only workers that were created are awaited; a writer or pool never created counts as already
    /// exited.
    /// </summary>
    internal Task PersistenceWorkersExited
    {
        get
        {
            lock (_runtimeGate)
            {
                return Task.WhenAll(_writer.IsValueCreated
                        ? _writer.Value.WorkerExited
                        : Task.CompletedTask,
                    _readers.IsValueCreated
                        ? _readers.Value.WorkersExited
                        : Task.CompletedTask);
            }
        }
    }

    /// <summary>
    /// Idempotent through _disposed. The readers are disposed in finally, so a writer whose
    /// disposal throws still lets the readers close.
    /// </summary>
    private void DisposeNow()
    {
        lock (_runtimeGate)
        {
            if (_disposed) return;
            _disposed = true;
            try
            {
                if (_writer.IsValueCreated) _writer.Value.Dispose();
            }
            finally
            {
                if (_readers.IsValueCreated) _readers.Value.Dispose();
            }
        }
    }

    /// <summary>
    /// Goes straight to the read pool with no ban check.
    /// </summary>
    public Task<GiftCodeState> ReadGiftCodeAsync(string code, string account) => ReadAsync<GiftCodeState>(new GiftCodeRead(code, account));

    /// <summary>Role columns whose saves may be held and committed together.</summary>
    internal static readonly IReadOnlySet<string> StagedColumns = new HashSet<string>(StringComparer.Ordinal)
    {
        "equip_plans","mounts","wild_afk","daily","wardrobe","tasks","task_runtime",
        "card_plans","trade_info","pets","totems","totem_refine_epoch","achievements",
        "achievement_runtime","job_exp_catchup",
    };

    /// <summary>Start holding staged saves for a role.</summary>
    internal void BeginStaging(long role)
    {
        // TryAdd leaves existing held saves in place if the role is already staging.
        lock (_staged) _staged.TryAdd(role, new(StringComparer.Ordinal));
    }

    /// <remarks>A column not yet held whose value is unchanged is not staged.</remarks>
    internal bool TryStage(long role, string column, byte[] value, Func<bool> unchanged)
    {
        // False tells the caller to save normally: the column is not stageable, or the role is not
        // staging. The unchanged check runs only while the column is not held; once held, every
        // new value replaces it.
        if (!StagedColumns.Contains(column)) return false;
        lock (_staged)
        {
            if (!_staged.TryGetValue(role, out var held)) return false;
            if (!held.ContainsKey(column) && unchanged()) return true;
            // Cloned so later changes to the caller's array do not alter the held save.
            held[column] = (byte[])value.Clone();
            return true;
        }
    }

    /// <summary>
    /// Returns a copy, so callers cannot modify the held bytes.
    /// </summary>
    internal bool TryGetStaged(long role, string column, out byte[]? value)
    {
        lock (_staged)
        {
            value = _staged.TryGetValue(role, out var held) && held.TryGetValue(column, out var staged)
                ? (byte[])staged.Clone()
                : null;
            return value is not null;
        }
    }

    /// <summary>
    /// With a column given, flushes only if that column is held, but then commits the role's whole
    /// batch. Either way staging ends for the role.
    /// </summary>
    internal void FlushStaged(long role, string? column = null)
    {
        Dictionary<string,byte[]> batch;
        lock (_staged)
        {
            // && binds tighter than ||, so the column test applies only when a column is given.
            if (_staged.Count == 0 || !_staged.TryGetValue(role, out batch!) || column is not null && !batch.ContainsKey(column)) return;
            _staged.Remove(role);
        }
        // An empty batch ends staging without a write.
        if (batch.Count == 0) return;
        var (builder, saves) = StagedBuilder(role, batch);
        var committed = false;
        try { builder.Commit(this, StagedLabel); committed = true; }
        finally { EndStagedSaves(role, saves, committed); }
    }
    /// <summary>
    /// Commits every held column regardless of which columns later plans write, and ends staging
    /// for the role.
    /// </summary>
    internal async Task CommitStagedAsync(long role)
    {
        Dictionary<string,byte[]> batch;
        lock (_staged) if (!_staged.Remove(role, out batch!)) return;
        if (batch.Count == 0) return;
        var (builder, saves) = StagedBuilder(role, batch);
        var committed = false;
        try { await builder.CommitAsync(this, StagedLabel); committed = true; }
        finally { EndStagedSaves(role, saves, committed); }
    }

    /// <summary>
    /// -1 means the role is not staging; 0 means staging with nothing held.
    /// </summary>
    internal int StagedCount(long role) { lock (_staged) return _staged.TryGetValue(role, out var held) ? held.Count : -1; }

    /// <summary>
    /// Columns are ordered ordinally, so a batch always writes them in the same order. A snapshot
    /// save is begun for each column before the commit.
    /// </summary>
    private (RoleItemPlanBuilder Builder, (string Column, object Save, byte[] Value)[] Saves) StagedBuilder(
        long role,
        Dictionary<string, byte[]> batch)
    {
        var builder = NewTransaction();
        var saves = batch.OrderBy(kv => kv.Key, StringComparer.Ordinal)
            .Select(kv => (kv.Key, Save: Snapshots.BeginSave(role, kv.Key), Value: kv.Value))
            .ToArray();
        foreach (var (column, _, value) in saves)
            builder.RoleBlob(role, column, value);
        return (builder, saves);
    }
    /// <summary>
    /// Each save ends with the commit outcome, so a failed commit is reported as not committed.
    /// </summary>
    private void EndStagedSaves(long role, (string Column, object Save, byte[] Value)[] saves, bool committed)
    {
        foreach (var (column, save, value) in saves)
            Snapshots.EndSave(role, column, save, value, committed);
    }

    // Staged columns this plan writes are committed before it.
    private void FlushStagedFor(DbPlan plan)
    {
        // Fast path when no role is staging at all.
        lock (_staged) if (_staged.Count == 0) return;
        // Example: role 3 holds pets and mounts. A plan writing part pets commits both first,
        // while a plan writing a part that is not held flushes nothing. The batch leaves _staged
        // before its commit, so any flush reached again for this role during that commit finds
        // nothing.
        foreach (var key in plan.RoleWrites) FlushStaged(key.RoleId, key.Part);
    }

}
