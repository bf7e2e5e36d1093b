using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Comparisons that treat a compacted receipt payload as matching any intent.</summary>
internal static class ReceiptBlobs
{
    internal static readonly byte[] CompactedPayload = "compacted"u8.ToArray();

    internal static bool IsCompacted(byte[] payload) => payload.AsSpan().SequenceEqual(CompactedPayload);

    /// <summary>
    /// A compacted stored payload matches any intent whose hash matches. When the current hash
    /// differs, the legacy hash and payload are computed lazily and compared the same way.
    /// </summary>
    internal static bool SameIntent(string storedHash, byte[] storedPayload, string hash, byte[] payload, Func<(string Hash, byte[] Payload)> legacy)
    {
        bool compacted = IsCompacted(storedPayload);
        if (storedHash == hash)
            return compacted || storedPayload.AsSpan().SequenceEqual(payload);
        var (legacyHash, legacyPayload) = legacy();
        return storedHash == legacyHash && (compacted || storedPayload.AsSpan().SequenceEqual(legacyPayload));
    }

    internal static bool SamePayload(byte[] storedPayload, byte[] payload) =>
        IsCompacted(storedPayload) || storedPayload.AsSpan().SequenceEqual(payload);

    /// <summary>
    /// A compacted receipt keeps an empty outcome and no bytes to compare, so it matches any
    /// expected outcome while its stored outcome is empty; otherwise the bytes must match exactly.
    /// </summary>
    internal static bool SameOutcome(byte[] storedOutcome, byte[] storedPayload, byte[] expected) =>
        IsCompacted(storedPayload) ? storedOutcome.Length == 0 : storedOutcome.AsSpan().SequenceEqual(expected);
}

/// <summary>Compacts operation receipts older than a cutoff, one batch per run.</summary>
internal sealed class ReceiptCompactionPlan(long cutoffUtcMs, long futureUtcMs, int batch) : DbPlan
{
    /// <summary>What the last committed batch changed. The sweep is a ratchet: <see cref="More"/> is the loop's only continuation bit; “batch not full” is wrong on the backfill path, where a semantically full batch writes zero rows.</summary>
    internal readonly record struct Batch(int Compacted, int Passed, int Future, bool More, int Backfilled = 0);

    internal override int Bytes => 256;
    internal override string Label => "economy/receipt-compaction";

    /// <summary>Shortens receipts older than the cutoff in commit order, drops their replay data and advances the frontier; an unfinished backfill runs first.</summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        long cutoff;
        long full;
        using (var frontier = DbSql.Command(db, tx, "SELECT compacted_seq,compacted_full_seq FROM economy_meta WHERE singleton=1"))
        using (var row = frontier.ExecuteReader())
        {
            // With no meta row both frontiers start at zero, so the sweep begins at the first
            // commit_seq above zero.
            if (!row.Read()) { cutoff = 0; full = 0; }
            else (cutoff, full) = (row.GetInt64(0), row.GetInt64(1));
        }
        // A full frontier behind the fast one is backfilled before anything is compacted.
        if (full < cutoff) return Backfill(db, tx, full, cutoff);
        var scanned = new List<(string Op, string Label)>(batch);
        long last = cutoff;
        int read = 0, passed = 0, future = 0;
        bool silting = false;
        using (var select = DbSql.Command(db, tx,
            "SELECT operation_id,commit_seq,recorded_utc_ms,command_kind FROM operation_receipt\r\nWHERE commit_seq>$after ORDER BY commit_seq LIMIT $batch"))
        {
            select.Parameters.AddWithValue("$after", cutoff);
            select.Parameters.AddWithValue("$batch", batch);
            using var rows = select.ExecuteReader();
            while (rows.Read())
            {
                read++;
                long recorded = rows.GetInt64(2);
                // Receipts stamped at or after futureUtcMs count as passed and move the frontier,
                // but are never shortened or stripped.
                if (recorded >= futureUtcMs) { future++; last = rows.GetInt64(1); passed++; continue; }
                // No monotonicity in a restored history: a silt survivor ends the prefix and counts for no other path.
                if (recorded >= cutoffUtcMs) { silting = true; break; }
                last = rows.GetInt64(1);
                passed++;
                string label = rows.GetString(3);
                // Mail verbs are immutable rows, not replay artifacts: their revision ids must keep resolving.
                if (label.StartsWith("mail/", StringComparison.Ordinal))
                    continue;
                scanned.Add((rows.GetString(0), label));
            }
        }
        int compacted = 0;
        // The marker guard makes re-running a batch a no-op for rows already shortened, so
        // compacted counts only rows changed in this run.
        using (var shorten = DbSql.Command(db, tx, "UPDATE operation_receipt SET intent_payload=$marker,outcome=X''\r\nWHERE operation_id=$op AND intent_payload<>$marker"))
        {
            shorten.Parameters.AddWithValue("$marker", ReceiptBlobs.CompactedPayload);
            var op = shorten.Parameters.Add("$op", SqliteType.Text);
            foreach (var (opId, _) in scanned)
            {
                op.Value = opId;
                compacted += shorten.ExecuteNonQuery();
            }
        }
        DropReplayData(db, tx, scanned);
        // GUID ids are not time-ordered, so this walks commit order. Never across a silt survivor.
        if (last > cutoff)
            using (var advance = DbSql.Command(db, tx,
                "UPDATE economy_meta SET compacted_seq=$seq,compacted_full_seq=$seq WHERE singleton=1 AND compacted_seq<$seq"))
            {
                advance.Parameters.AddWithValue("$seq", last);
                advance.ExecuteNonQuery();
            }
        // read == batch rather than compacted == batch, because mail receipts and future rows are
        // read but not shortened.
        return new Batch(compacted, passed, future, More: !silting && read == batch);
    }

    /// <summary>Drops the replay data of already compacted receipts between the full and the fast frontier, then advances the full frontier; reaches the fast frontier once a batch is not full.</summary>
    private Batch Backfill(SqliteConnection db, SqliteTransaction tx, long full, long after)
    {
        var scanned = new List<(string Op, string Label)>(batch);
        long last = full;
        int read = 0;
        // The last column is 1 only for rows already carrying the marker; uncompacted rows in
        // range are passed over without being stripped.
        using (var select = DbSql.Command(db, tx,
            "SELECT operation_id,commit_seq,command_kind,intent_payload=$marker FROM operation_receipt\r\nWHERE commit_seq>$full AND commit_seq<=$after ORDER BY commit_seq LIMIT $batch"))
        {
            select.Parameters.AddWithValue("$marker", ReceiptBlobs.CompactedPayload);
            select.Parameters.AddWithValue("$full", full);
            select.Parameters.AddWithValue("$after", after);
            select.Parameters.AddWithValue("$batch", batch);
            using var rows = select.ExecuteReader();
            while (rows.Read())
            {
                read++;
                last = rows.GetInt64(1);
                if (rows.GetInt64(3) == 1) scanned.Add((rows.GetString(0), rows.GetString(2)));
            }
        }
        int dropped = DropReplayData(db, tx, scanned);
        // A short batch means nothing is left between the full and the fast frontier, so the full
        // frontier jumps to the fast one even when the last rows read were below it.
        if (read < batch) last = after;
        using (var advance = DbSql.Command(db, tx, "UPDATE economy_meta SET compacted_full_seq=$seq WHERE singleton=1 AND compacted_full_seq<$seq"))
        {
            advance.Parameters.AddWithValue("$seq", last);
            advance.ExecuteNonQuery();
        }
        // More is always true because a backfill batch can drop zero rows and still be full; the
        // next run either backfills again or resumes normal compaction.
        return new Batch(0, 0, 0, More: true, dropped);
    }

    private static int DropReplayData(SqliteConnection db, SqliteTransaction tx, List<(string Op, string Label)> receipts)
    {
        int dropped = 0;
        using var drop = DbSql.Command(db, tx, "UPDATE operation_receipt SET child_receipts=$marker,before_revisions='',after_revisions=''\r\nWHERE operation_id=$op AND child_receipts<>$marker");
        drop.Parameters.AddWithValue("$marker", ReceiptBlobs.CompactedPayload);
        var made = drop.Parameters.Add("$op", SqliteType.Text);
        // Every receipt leaves the owner index; escrow receipts keep their child rows.
        using var unindex = DbSql.Command(db, tx, "DELETE FROM owner_operation_receipt WHERE operation_id=$op");
        var indexed = unindex.Parameters.Add("$op", SqliteType.Text);
        foreach (var (opId, label) in receipts)
        {
            indexed.Value = opId;
            unindex.ExecuteNonQuery();
            if (EscrowEconomyIntent.IsKind(label)) continue;
            made.Value = opId;
            dropped += drop.ExecuteNonQuery();
        }
        return dropped;
    }
}

/// <summary>Role revision key. The part alias is scoped to the role, so a shared dictionary must include the role.</summary>
internal readonly record struct RoleRevisionKey(long RoleId, string Part);

/// <summary>A Text-bound owner revision key. The owner kind is part of the key so character and player ids cannot alias.</summary>
internal readonly record struct OwnerRevisionKey(string Kind, string Id, string Part);

/// <summary>Precomputed bulk-read row. Key identifies the owner and part; Exists distinguishes tombstone and absent rows.</summary>
internal readonly record struct OwnerRevisionValue(OwnerRevisionKey Key, long Revision, bool Exists);

/// <summary>Per-part revisions of a role.</summary>
public sealed record RoleRevisionVector(
    long RoleId,
    long Epoch,
    bool Deleted,
    IReadOnlyDictionary<string, long> Parts)
{
    public long Revision(string part) =>
        Parts.TryGetValue(part, out var revision) ? revision :
        throw new InvalidOperationException($"Missing revision for role {RoleId}, part {part}.");

    /// <summary>
    /// checked makes a revision at long.MaxValue throw rather than wrap; a missing part throws from
    /// Revision.
    /// </summary>
    internal RoleRevisionVector Advance(string part) => WithRevision(part, checked(Revision(part) + 1L));

    internal RoleRevisionVector WithRevision(string part, long revision)
    {
        // Returning the same instance when nothing changes lets callers skip writing unchanged
        // vectors; otherwise a new ordinal-keyed copy is made and the original dictionary is left
        // as it was.
        if (Parts.TryGetValue(part, out var current) && current == revision)
            return this;
        var parts = new Dictionary<string, long>(Parts, StringComparer.Ordinal) { [part] = revision };
        return this with { Parts = parts };
    }
}
