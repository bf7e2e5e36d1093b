using System.Security.Cryptography;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Installed role snapshots, digests of bytes known to be stored
/// in SQL, and the sequence stamps of committed writes that keep both
/// from serving stale data.</summary>
public sealed class RoleSnapshots
{
    /// <summary>
    /// Above this many digests the whole digest map is cleared rather than trimmed; later saves
    /// only lose the skip.
    /// </summary>
    private const int MaxPersisted = 64 * 1024;

    static readonly HashSet<string> ProgressColumns = new(StringComparer.Ordinal)
    {
        "career", "level", "job_level", "exp", "job_exp", "stats", "bonus_points",
        "currency", "starter_kit", "skills", "skill_bar", "paragon_level", "paragon_exp",
    };

    /// <summary>When LANSANIX_SNAPSHOT_VERIFY=1, served values are compared
    /// against a fresh SQL read by <see cref="SnapshotVerify.Same{T}"/>.</summary>
    internal static bool VerifyAgainstSql { get; } = Environment.GetEnvironmentVariable("LANSANIX_SNAPSHOT_VERIFY") == "1";

    private sealed class Entry
    {
        public readonly RoleSnapshot Snapshot;
        public readonly Dictionary<string, byte[]?> Blobs;
        public bool Progress;
        public bool Items;
        public bool Identity;

        public Entry(RoleSnapshot snapshot)
        {
            Snapshot = snapshot;
            Blobs = new Dictionary<string, byte[]?>(snapshot.Blobs, StringComparer.Ordinal);
            Progress = snapshot.Progress is not null;
            Items = snapshot.Items is not null;
            Identity = snapshot.Identity is not null;
        }
    }

    private sealed class PendingSave
    {
        public int Commits;
    }

    /// <summary>
    /// Above this many roles the installed map is cleared wholesale, not evicted one at a time.
    /// </summary>
    private const int MaxInstalled = 4096;
    private readonly object _gate = new();
    private readonly Dictionary<long, RoleSnapshots.Entry> _installed = new();
    private long _sequence;
    private readonly Dictionary<(long Role, string Part), long> _writtenAt = new();
    private long _prunedThrough;
    private readonly Dictionary<(long Role, string Part), byte[]> _persisted = new();
    private readonly Dictionary<(long Role, string Part), PendingSave> _pending = new();
    private long _served;
    private long _invalidated;
    private long _installs;
    private long _staleInstalls;
    private long _persistedSkips;
    private long _skippedWrites;

    internal long Sequence
    {
        get { lock (_gate) return _sequence; }
    }

    internal long Served => Interlocked.Read(ref _served);
    internal long Invalidated => Interlocked.Read(ref _invalidated);
    internal long StaleInstalls => Interlocked.Read(ref _staleInstalls);

    /// <summary>Installs a snapshot read that began at <paramref name="readStartedAt"/>:
    /// parts written after that point are dropped from it, and a read older
    /// than the pruned stamps is rejected as stale. The map is cleared once
    /// it holds <see cref="MaxInstalled"/> other roles.</summary>
    internal void Install(RoleSnapshot snapshot, long readStartedAt)
    {
        if (snapshot.Identity is null) return;
        var entry = new Entry(snapshot);
        lock (_gate)
        {
            // Stamps at or below _prunedThrough are gone, so writes during an older read can't be
            // ruled out; the install is refused.
            if (readStartedAt < _prunedThrough)
            {
                Interlocked.Increment(ref _staleInstalls);
                return;
            }
            // Drops every part this role had written after the read began, so stale bytes are
            // never served.
            foreach (var ((role, part), stamp) in _writtenAt)
                if (role == snapshot.RoleId && stamp > readStartedAt) Drop(entry, part);
            // Reinstalling a role already present never triggers the clear.
            if (_installed.Count >= MaxInstalled && !_installed.ContainsKey(snapshot.RoleId)) _installed.Clear();
            _installed[snapshot.RoleId] = entry;
        }
        Interlocked.Increment(ref _installs);
    }

    internal long PersistedSkips => Interlocked.Read(ref _persistedSkips);

    /// <summary>True when SQL already stores exactly these bytes: the game's
    /// per-frame state resave (appearance, paperdoll blobs) skips its
    /// no-op UPDATE and its WAL page.</summary>
    internal bool PersistedEqual(long role, string part, byte[] value)
    {
        // Hashing outside the lock keeps large blobs from blocking other callers.
        var digest = SHA256.HashData(value);
        lock (_gate)
            if (!_persisted.TryGetValue((role, part), out var cached) || !cached.AsSpan().SequenceEqual(digest)) return false;
        Interlocked.Increment(ref _persistedSkips);
        return true;
    }

    /// <summary>Save protocol: a save is bracketed by BeginSave and EndSave.
    /// BeginSave drops the part's stored digest and starts counting commits
    /// to that part. EndSave records the digest of the committed bytes only
    /// when the save committed and exactly one commit touched the part in
    /// between; otherwise the bracket ends un-cached.</summary>
    internal object BeginSave(long role, string part)
    {
        var pending = new PendingSave();
        lock (_gate)
        {
            // Drops the digest first, so PersistedEqual can't skip a write while this save is in
            // flight.
            _persisted.Remove((role, part));
            _pending[(role, part)] = pending;
        }
        return pending;
    }

    internal void EndSave(long role, string part, object token, byte[]? value, bool committed)
    {
        // A committed save must pass non-null bytes; an uncommitted one may pass null.
        var digest = committed ? SHA256.HashData(value!) : null;
        lock (_gate)
        {
            // A later BeginSave on the same part replaced this token; the older bracket records
            // nothing.
            if (!_pending.TryGetValue((role, part), out var pending) || !ReferenceEquals(pending, token)) return;
            _pending.Remove((role, part));
            // Zero commits means the write was skipped or failed. More than one means another
            // writer committed too, so the final bytes are unknown.
            if (digest is null || pending.Commits != 1) return; // failed, or unprovable interleave
            if (_persisted.Count >= MaxPersisted) _persisted.Clear();
            _persisted[(role, part)] = digest;
            // Keeps the installed snapshot in step with the bytes just stored.
            if (_installed.TryGetValue(role, out var entry)) entry.Blobs[part] = (byte[])value!.Clone();
        }
    }

    /// <summary>Whether a role has an installed snapshot, and its removal
    /// (e.g. when the role is deleted).</summary>
    internal bool IsInstalled(long role) { lock (_gate) return _installed.ContainsKey(role); }
    internal void Remove(long role) { lock (_gate) _installed.Remove(role); }

    /// <summary>Called after a write transaction commits, with the revision keys it
    /// bumped: each key is stamped with the next sequence number, counted
    /// against any pending save of that part, and its stored digests and
    /// snapshot parts are dropped. An identity write drops every stored
    /// digest of the role.</summary>
    internal void Committed(IEnumerable<RoleRevisionKey> writes)
    {
        lock (_gate)
        {
            foreach (var key in writes)
            {
                // Every committed key gets a unique, increasing stamp that Install and CacheBlob
                // compare against read start times.
                _writtenAt[(key.RoleId, key.Part)] = ++_sequence;
                if (_pending.TryGetValue((key.RoleId, key.Part), out var pending)) pending.Commits++;
                // An identity write invalidates every digest of the role, not just one part.
                if (key.Part == "identity")
                    foreach (var cached in _persisted.Keys.Where(k => k.Role == key.RoleId).ToArray())
                        _persisted.Remove(cached);
                else _persisted.Remove((key.RoleId, key.Part));
                // Without an installed snapshot there is nothing to drop, and the invalidation
                // counter is not bumped.
                if (!_installed.TryGetValue(key.RoleId, out var entry)) continue;
                Drop(entry, key.Part);
                Interlocked.Increment(ref _invalidated);
            }
            // Long-lived servers accumulate keys forever; once the map outgrows any
            // plausible in-flight load count, drop the bulk (older entries first) —
            // worst case an ancient-but-concurrent load is judged stale and retried.
            if (_writtenAt.Count > 8 * 1024)
            {
                // Keeps roughly the newest 4096 stamps. At sequence 10000 anything stamped at or
                // below 5904 is dropped.
                var keepAfter = _sequence - 4 * 1024;
                // Reads that started before keepAfter are refused from now on, because the stamps
                // that would clear them are gone.
                _prunedThrough = keepAfter;
                foreach (var key in _writtenAt.Where(e => e.Value <= keepAfter).Select(e => e.Key).ToArray()) _writtenAt.Remove(key);
            }
        }
    }

    static void Drop(Entry entry, string part)
    {
        // Any write drops the identity copy, even a blob-only write.
        entry.Identity = false;
        // Inventory writes touch only the item load; blobs stay cached.
        if (part == "inventory") { entry.Items = false; return; }
        // Progress and its columns are invalidated together, so a partial progress view is never
        // served.
        if (part == "progress" || ProgressColumns.Contains(part))
        {
            entry.Progress = false;
            foreach (var column in ProgressColumns) entry.Blobs.Remove(column);
        }
        entry.Blobs.Remove(part);
    }

    /// <summary>The snapshot's copy of a blob column: <em>found</em> with a
    /// null <c>value</c> is a real answer (the column is NULL);
    /// <em>not found</em> sends the caller to SQL.</summary>
    internal bool TryBlob(long role, string column, out byte[]? value)
    {
        lock (_gate)
        {
            value = null;
            if (!_installed.TryGetValue(role, out var entry) || !entry.Blobs.TryGetValue(column, out var cached)) return false;
            // Hands out a copy, so the cached bytes can't be changed through the returned array.
            value = cached is null ? null : (byte[])cached.Clone();
        }
        Interlocked.Increment(ref _served);
        return true;
    }

    /// <summary>Caches bytes a miss read from SQL, unless the read is older
    /// than the pruned stamps or a write to that column or to the role's
    /// identity committed after the read began.</summary>
    internal void CacheBlob(long role, string column, byte[]? value, long readStartedAt)
    {
        lock (_gate)
        {
            if (readStartedAt < _prunedThrough || !_installed.TryGetValue(role, out var entry)) return;
            // A later write to this column, or to identity below, means the miss read may be
            // stale, so nothing is cached.
            if (_writtenAt.TryGetValue((role, column), out var stamp) && stamp > readStartedAt) return;
            if (_writtenAt.TryGetValue((role, "identity"), out var identity) && identity > readStartedAt) return;
            entry.Blobs[column] = value is null ? null : (byte[])value.Clone();
        }
    }

    /// <summary>True when the snapshot's blob bytes equal the bytes about to
    /// be written, so the write is a no-op that can be skipped. A competing
    /// committed write drops the cached bytes, so equality cannot mask it.</summary>
    internal bool Unchanged(long role, string column, byte[] value)
    {
        lock (_gate)
        {
            // A cached NULL never matches, so writing bytes over a NULL column always goes ahead.
            if (!_installed.TryGetValue(role, out var entry) || !entry.Blobs.TryGetValue(column, out var cached) || cached is null) return false;
            if (!cached.AsSpan().SequenceEqual(value)) return false;
        }
        Interlocked.Increment(ref _skippedWrites);
        return true;
    }

    internal long SkippedWrites => Interlocked.Read(ref _skippedWrites);

    /// <summary>A snapshot's progress projection, consumed once per role.</summary>
    internal bool TryProgress(long role, out RoleProgress? progress)
    {
        lock (_gate)
        {
            progress = null;
            if (!_installed.TryGetValue(role, out var entry) || !entry.Progress) return false;
            progress = entry.Snapshot.Progress;
            // Cleared after one hand-out; the next load of this role reads SQL.
            entry.Progress = false;
        }
        Interlocked.Increment(ref _served);
        return true;
    }

    /// <summary>A snapshot's pristine item load, consumed once per role: a
    /// second load of the same role re-reads SQL.</summary>
    internal bool TryItems(long role, out List<InvItem>? items)
    {
        lock (_gate)
        {
            items = null;
            if (!_installed.TryGetValue(role, out var entry) || !entry.Items) return false;
            items = entry.Snapshot.Items;
            entry.Items = false;
        }
        Interlocked.Increment(ref _served);
        return true;
    }

    /// <summary>A snapshot's copy of the role row, consumed once per role,
    /// like the items.</summary>
    internal bool TryIdentity(long role, out Role? identity)
    {
        lock (_gate)
        {
            identity = null;
            if (!_installed.TryGetValue(role, out var entry) || !entry.Identity) return false;
            identity = entry.Snapshot.Identity;
            entry.Identity = false;
        }
        Interlocked.Increment(ref _served);
        return true;
    }

    /// <summary>
    /// Counters for diagnostics; Installed is read under the lock so it matches the map.
    /// </summary>
    public object Snapshot()
    {
        lock (_gate)
            return new { Installs = Interlocked.Read(ref _installs), Served, Invalidated, StaleInstalls, Installed = _installed.Count };
    }
}

internal static class SnapshotVerify
{
    /// <summary>Fails if a served value differs from a fresh SQL read.
    /// Compared by serialized bytes so it covers all value types uniformly.</summary>
    internal static T Same<T>(T served, Func<T> sql, string what)
    {
        // Off by default; with verification on, every served value costs an extra SQL read.
        if (!RoleSnapshots.VerifyAgainstSql) return served;
        var truth = sql();
        // IncludeFields makes field-only types compare by their fields, not as empty objects.
        var options = new JsonSerializerOptions { IncludeFields = true };
        var a = served is byte[] ba ? Convert.ToBase64String(ba) : JsonSerializer.Serialize(served, options);
        var b = truth is byte[] bb ? Convert.ToBase64String(bb) : JsonSerializer.Serialize(truth, options);
        // Byte arrays compare as base64, everything else by serialized JSON, so any difference
        // throws.
        if (a != b) throw new InvalidOperationException($"Stale role snapshot served for {what}.");
        return served;
    }
}
