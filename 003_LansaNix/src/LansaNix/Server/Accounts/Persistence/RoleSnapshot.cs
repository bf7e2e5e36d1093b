using System.Diagnostics;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>A complete view of one role: every blob column's bytes sit
/// beside the role's projections. A column absent from
/// <see cref="Blobs"/> was not read (the role is missing when
/// <see cref="Identity"/> is null). Blob copies are handed out on demand.</summary>
public sealed class RoleSnapshot
{
    internal long RoleId { get; init; }
    internal Role? Identity { get; init; }
    internal RoleProgress? Progress { get; init; }
    internal Dictionary<string, byte[]?> Blobs { get; init; } = new(StringComparer.Ordinal);
    internal List<InvItem>? Items { get; init; }
    internal long Bytes { get; init; }
    internal double ReadMs { get; init; }
}

/// <summary>Planned all-at-once read: the role row, its progress, every
/// blob column's bytes and its items, so later reads of those become
/// memory lookups.</summary>
internal sealed class RoleSnapshotReadPlan(long role) : DbReadPlan<RoleSnapshot>
{
    long _role = role;

    internal override int Bytes => 4096;
    internal override string Label => "role/read-snapshot";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        var started = Stopwatch.GetTimestamp();
        // Reuses the ById projection, so a soft-deleted role counts as missing here.
        var identity = ((List<Role>)new RoleProjectionRead(RoleProjectionKind.ById, id: _role).Execute(db, tx))
                .FirstOrDefault();
        // A missing role yields a snapshot with only RoleId and a null Identity, which Install
        // ignores.
        if (identity is null)
            return new RoleSnapshot { RoleId = _role };
        var progress = (RoleProgress?)new RoleProgressReadPlan(_role).Execute(db, tx);
        var names = RoleColumns.Blobs.ToArray();
        var blobs = new Dictionary<string, byte[]?>(StringComparer.Ordinal);
        long bytes = 0;
        // Reads every blob column in one query, in the order of names, so a column's index matches
        // its name.
        using (var c = DbSql.Command(db, tx, "SELECT " + string.Join(',', names) + " FROM role WHERE id=$id"))
        {
            c.Parameters.AddWithValue("$id", _role);
            using var r = c.ExecuteReader();
            // If the row is gone, Blobs stays empty and every blob lookup falls back to SQL.
            if (r.Read())
                for (var index = 0; index < names.Length; index++)
                {
                    // A non-NULL value that is not a byte array is also stored as null.
                    var value = r.IsDBNull(index) ? null : r.GetValue(index) as byte[];
                    blobs[names[index]] = value is null ? null : (byte[])value.Clone();
                    // Bytes counts only blob payloads; NULL columns add nothing.
                    bytes += value?.Length ?? 0;
                }
        }
        var items = ItemStore.ReadItems(db, tx, _role);
        return new RoleSnapshot
        {
            RoleId = _role,
            Identity = identity,
            Progress = progress,
            Blobs = blobs,
            Items = items,
            Bytes = bytes + items.Count * 160L,
            ReadMs = Stopwatch.GetElapsedTime(started).TotalMilliseconds,
        };
    }
}
