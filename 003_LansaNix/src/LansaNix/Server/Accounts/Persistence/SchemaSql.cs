/*
 * Defines an exception that records which table and id were missing, and three plans over the
 * server_state key/value table. The schema plan creates that table, which the read and write plans
 * depend on. It also gives each existing key a revision row at 0. The read plan returns a key's
 * value, and the write plan upserts it while reporting the same revision key the schema plan
 * seeds.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>A row expected in <see cref="Table"/> with the given id was not found.</summary>
internal sealed class RowMissingException(string table, long id, string message) : InvalidOperationException(message)
{
    public string Table { get; } = table;
    public long Id { get; } = id;
    /// <summary>
    /// Matches only when both the table name (ordinal string equality) and the id are equal.
    /// </summary>
    public bool Is(string table, long id) => Table == table && Id == id;
}

internal sealed class SeasonStateSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "season/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "CREATE TABLE IF NOT EXISTS server_state (key TEXT PRIMARY KEY, value TEXT NOT NULL)");
        // INSERT OR IGNORE leaves existing owner_revision rows untouched. The returned count comes
        // from the CREATE statement, not from this insert.
        var changed = c.ExecuteNonQuery(); SchemaSql.Execute(db, tx, "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'server_state',key,'state',0 FROM server_state"); return changed;
    }
}
internal sealed class SeasonStateReadPlan(string key) : DbReadPlan
{
    private readonly string _key = key;

    internal override int Bytes => 128 + _key.Length * 2;
    internal override string Label => "season/read";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT value FROM server_state WHERE key=$key");
        c.Parameters.AddWithValue("$key", _key);
        // An absent key gives null.
        return c.ExecuteScalar() as string;
    }
}
internal sealed class SeasonStateWritePlan(string key, string value) : DbPlan<int>
{
    readonly string _key = key, _value = value;
    internal override int Bytes => 128 + (_key.Length + _value.Length) * 2;
    internal override string Label => "season/write";
    /// <summary>
    /// This revision key (kind server_state, part state) matches the rows the schema plan seeds.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("server_state", _key, "state")];
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // A new key inserts a row and an existing key has its value overwritten, so repeated
        // writes of one key never add rows.
        using var c = DbSql.Command(db, tx, "INSERT INTO server_state(key,value) VALUES($key,$value) ON CONFLICT(key) DO UPDATE SET value=$value");
        c.Parameters.AddWithValue("$key", _key);
        c.Parameters.AddWithValue("$value", _value);
        return c.ExecuteNonQuery();
    }
}
