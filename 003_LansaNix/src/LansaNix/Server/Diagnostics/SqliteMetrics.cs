/*
 * Times every SQL statement on a SQLite connection through native trace and commit hooks and
 * reports each one to ServerMetrics. Attach registers the hooks and keys per-connection state by
 * the native handle, which SQLite passes back as the callback context. A Statement event starts a
 * Measurement under a label built by Classify. The matching Profile event removes it and records
 * the duration. The commit hook flags the running statement as a commit, and a Close event drops
 * the connection's state.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Diagnostics;

public static class SqliteMetrics
{
    /// <summary>
    /// These are SQLite trace event codes: they form the registration mask and are compared against
    /// each callback's kind.
    /// </summary>
    private const uint Statement = 0x01, Profile = 0x02, Close = 0x08;
    /// <summary>
    /// Static delegate fields stay reachable, so the function pointers handed to native code are
    /// never collected.
    /// </summary>
    private static readonly TraceCallback Trace = OnTrace;
    private static readonly CommitCallback Commit = OnCommit;
    private static readonly ConcurrentDictionary<nint, TraceState> Connections = new();
    private static readonly ConcurrentDictionary<ulong, string> Labels = new();
    /// <summary>
    /// When the variable is unset or empty this is null and call-site sampling is off; otherwise it
    /// holds comma-separated labels such as "players/SELECT".
    /// </summary>
    private static readonly HashSet<string>? TracedOperations =
        Environment.GetEnvironmentVariable("LANSANIX_SQL_CALLSITES") is { Length: > 0 } v
            ? new(v.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            : null;
    /// <summary>
    /// One counter is shared by all connections and all traced labels.
    /// </summary>
    private static long _sampled;

    [DllImport("e_sqlite3", CallingConvention = CallingConvention.Cdecl)]
    private static extern int sqlite3_trace_v2(nint db, uint mask, TraceCallback callback, nint context);

    [DllImport("e_sqlite3", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint sqlite3_commit_hook(nint db, CommitCallback callback, nint context);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int CommitCallback(nint context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int TraceCallback(uint kind, nint context, nint statement, nint detail);

    private record struct Measurement(string Operation, long Start, bool OnLoop, int Thread, bool Commit);
    private sealed class TraceState(ServerMetrics metrics)
    {
        public readonly ServerMetrics Metrics = metrics;
        public readonly Dictionary<nint, Measurement> Active = new();
        /// <summary>
        /// Holds the statement most recently started, so OnCommit knows which measurement to flag;
        /// 0 means none.
        /// </summary>
        public nint Current;
    }

    public static void Attach(SqliteConnection connection, ServerMetrics metrics)
    {
        // A connection without a native handle, or a null metrics object, is silently skipped.
        if (metrics is null || connection.Handle is not { } native) return;
        var added = false;
        // The extra reference keeps the handle from being released while the hooks are being
        // registered.
        try { native.DangerousAddRef(ref added); }
        catch (ObjectDisposedException) { return; }
        try
        {
            if (native.IsInvalid || native.IsClosed) return;
            var handle = native.DangerousGetHandle();
            Connections[handle] = new(metrics);
            var status = sqlite3_trace_v2(handle, Statement | Profile | Close, Trace, handle);
            // State is removed again on failure, so a connection is never left tracked without its
            // hook.
            if (status != 0) { Connections.TryRemove(handle, out _); throw new InvalidOperationException($"SQLite trace registration failed: {status}"); }
            sqlite3_commit_hook(handle, Commit, handle);
        }
        finally { if (added) native.DangerousRelease(); GC.KeepAlive(connection); }
    }

    private static int OnTrace(uint kind, nint context, nint statement, nint detail)
    {
        // Close arrives once per connection and is the only place its state is removed.
        if (kind == Close) { Connections.TryRemove(context, out _); return 0; }
        if (!Connections.TryGetValue(context, out var state)) return 0;
        try
        {
            if (kind == Statement)
            {
                // A statement pointer already being timed keeps its first start time until its
                // Profile event.
                if (state.Active.ContainsKey(statement)) return 0;
                var sql = Utf8(detail);
                var operation = Label(sql);
                state.Active[statement] = new(operation, Stopwatch.GetTimestamp(), ServerMetrics.LoopOwner == state.Metrics, Environment.CurrentManagedThreadId, operation is "transaction/COMMIT" or "transaction/END");
                state.Current = statement;
                // With a matching label, only every twentieth hit captures a stack: for example,
                // hits 1 to 19 are skipped and hit 20 is recorded.
                if (TracedOperations?.Contains(operation) == true && Interlocked.Increment(ref _sampled) % 20 == 0)
                    state.Metrics.RecordDbCallSite(operation, CallSite());
            }
            else if (kind == Profile && state.Active.Remove(statement, out var timing))
            {
                state.Metrics.RecordDatabase(timing.Operation, timing.Start, timing.OnLoop, timing.Thread, timing.Commit);
                if (state.Current == statement) state.Current = 0;
            }
        }
        catch { Interlocked.Increment(ref state.Metrics.Current.DatabaseProfileErrors); }
        return 0;
    }

    private static string CallSite()
    {
        // Frames start above CallSite and OnTrace and keep only Game and Maps methods. At most the
        // three innermost are kept, named by the outer type so compiler-generated nested types
        // read sensibly.
        var frames = new StackTrace(2).GetFrames().Select(f => f.GetMethod()).Where(m => m?.DeclaringType?.Namespace?.StartsWith("LansaNix.Server.Game") == true || m?.DeclaringType?.Namespace?.StartsWith("LansaNix.Server.Maps") == true)
            .Select(m => (m!.DeclaringType!.DeclaringType ?? m.DeclaringType).Name + "." + m.Name.Replace("MoveNext", m.DeclaringType.Name)).Take(3);
        return string.Join(" < ", frames);
    }
    private static int OnCommit(nint context)
    {
        if (!Connections.TryGetValue(context, out var state)) return 0;
        // SQLite treats a nonzero return from the commit hook as a rollback, so 0 is always
        // returned.
        try { if (state.Active.TryGetValue(state.Current, out var timing)) state.Active[state.Current] = timing with { Commit = true }; }
        catch { Interlocked.Increment(ref state.Metrics.Current.DatabaseProfileErrors); }
        return 0;
    }

    private static unsafe ReadOnlySpan<byte> Utf8(nint pointer)
    {
        var bytes = (byte*)pointer;
        var length = 0;
        while (length < 65_536 && bytes[length] is not 0) length++;
        return new(bytes, length);
    }
    private static string Label(ReadOnlySpan<byte> sql)
    {
        // This is 64-bit FNV-1a, so repeated SQL text reuses a cached label without decoding it
        // again.
        ulong hash = 14695981039346656037UL;
        foreach (var b in sql) hash = (hash ^ b) * 1099511628211UL;
        if (Labels.TryGetValue(hash, out var cached)) return cached;
        var label = Classify(System.Text.Encoding.UTF8.GetString(sql));
        // The cache stops growing at 4096 entries; after that, new labels are computed on every
        // call.
        if (Labels.Count < 4096) Labels.TryAdd(hash, label);
        return label;
    }
    internal static string Classify(string sql)
    {
        var parts = sql.Split([' ', '\r', '\n', '\t', '(', ')', ',', ';'], StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "unknown/UNKNOWN";
        var action = parts[0].ToUpperInvariant();
        var nameIndex = action switch
        {
            "SELECT" or "DELETE" => Array.FindIndex(parts, static x => x.Equals("FROM", StringComparison.OrdinalIgnoreCase)) + 1,
            "INSERT" or "REPLACE" => Array.FindIndex(parts, static x => x.Equals("INTO", StringComparison.OrdinalIgnoreCase)) + 1,
            "UPDATE" => 1,
            "CREATE" or "ALTER" or "DROP" => Array.FindIndex(parts, static x => x.Equals("TABLE", StringComparison.OrdinalIgnoreCase)) + 1,
            "PRAGMA" => 1,
            _ => 0,
        };
        while (nameIndex > 0 && nameIndex < parts.Length && parts[nameIndex] is "IF" or "NOT" or "EXISTS") nameIndex++;
        // "SELECT * FROM players WHERE id=1" puts FROM at index 2, so the name is "players" and
        // the label is "players/SELECT". "COMMIT" has no name and becomes "transaction/COMMIT".
        var name = nameIndex > 0 && nameIndex < parts.Length ? parts[nameIndex].Trim('"', '[', ']', '`') : "transaction";
        if (name.Contains('=')) name = name[..name.IndexOf('=')];
        return name + "/" + action;
    }
}
