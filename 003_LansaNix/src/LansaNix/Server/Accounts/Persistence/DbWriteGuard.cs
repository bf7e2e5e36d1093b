using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// SQLite authorizer on every connection the store opens: the writer's connection writes under the
/// plan it is running, bootstrap (schema) and backup connections write under their own authority,
/// and a read connection is refused any statement that would change the database.
/// </summary>
internal static class DbWriteGuard
{
    private enum Authority { Writer, Bootstrap, Backup, Read }

    private sealed class Guard(Authority authority, DbAccessMetrics metrics, string source)
    {
        public readonly Authority Authority = authority;
        public readonly DbAccessMetrics Metrics = metrics;
        public volatile string Source = source;
    }

    // Actions that only read, or only frame a transaction, pass on every connection.
    private const int Pragma = 19, Read = 20, Select = 21, Transaction = 22, Function = 31, Savepoint = 32, Recursive = 33;
    private const int Ok = 0, Deny = 1;

    private static readonly ConditionalWeakTable<SqliteConnection, Guard> Guards = new();
    // Held in a static field so the delegate outlives every native registration.
    private static readonly strdelegate_authorizer Callback = Authorize;

    internal static void AttachWriter(SqliteConnection db, DbAccessMetrics metrics) => Attach(db, Authority.Writer, metrics, "writer/idle");

    internal static void AttachBootstrap(SqliteConnection db, DbAccessMetrics metrics) => Attach(db, Authority.Bootstrap, metrics, "bootstrap");

    internal static void AttachBackup(SqliteConnection db, DbAccessMetrics metrics, string source) => Attach(db, Authority.Backup, metrics, "backup/" + Path.GetFileName(source));

    internal static void AttachRead(SqliteConnection db, DbAccessMetrics metrics, string source) => Attach(db, Authority.Read, metrics, source);

    /// <summary>Names the plan the writer's next statements belong to.</summary>
    internal static void Plan(SqliteConnection db, DbPlan plan) => Plan(db, plan.Label);

    internal static void Plan(SqliteConnection db, string label)
    {
        if (Guards.TryGetValue(db, out var guard)) guard.Source = label;
    }

    private static void Attach(SqliteConnection db, Authority authority, DbAccessMetrics metrics, string source)
    {
        var guard = new Guard(authority, metrics, source);
        Guards.AddOrUpdate(db, guard);
        raw.sqlite3_set_authorizer(db.Handle, Callback, guard);
    }

    private static int Authorize(object user, int action, string param0, string param1, string dbName, string trigger)
    {
        var guard = (Guard)user;
        try
        {
            if (action is Pragma or Read or Select or Transaction or Function or Savepoint or Recursive) return Ok;
            int thread = Environment.CurrentManagedThreadId;
            if (guard.Authority == Authority.Writer)
            {
                guard.Metrics.WriteAuthorized(true, false, guard.Source, thread);
                return Ok;
            }
            guard.Metrics.WriteDenied(guard.Source, action, param0 ?? param1 ?? "", thread);
            if (guard.Authority == Authority.Read) return Deny;
            guard.Metrics.WriteAuthorized(false, guard.Authority == Authority.Bootstrap, guard.Source, thread);
            return Ok;
        }
        catch
        {
            guard.Metrics.WriteGuardError();
            return Deny;
        }
    }
}
