/*
 * Provides generic plans for per-role obligation rows, where each row type describes its table
 * layout through a static RoleObligationTable. A create plan freezes rows by inserting them, and a
 * deliver plan sets one pending row's delivered flag. Two read plans return pending rows for a
 * role or all rows for a scope, with SQL built from the table's column list and order. Write plans
 * claim an entity revision keyed by the row's source, so a freeze and a delivery of the same
 * source claim the same key. Rows are detached both when read and when handed to the create plan.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record RoleObligationTable(
    string Table,
    string RevisionKind,
    string RoleColumn,
    string[] Columns,
    string PendingOrder,
    string LabelPrefix,
    string PendingLabel,
    string? ScopeColumn = null
)
{
    /// <summary>
    /// Column list shared by inserts and selects. For example, Columns [a, b] gives "a,b".
    /// </summary>
    internal string Select => string.Join(',', Columns);

    /// <summary>The revision a row's freeze and delivery claim.</summary>
    internal static OwnerRevisionKey Target<TRow>(string source) where TRow : class, IRoleObligationRow<TRow>
        => RevisionStore.Entity(TRow.Table.RevisionKind, source);

    /// <summary>Reads detached rows, so a later read cannot reuse their buffers.</summary>
    internal static List<TRow> Rows<TRow>(SqliteCommand select) where TRow : class, IRoleObligationRow<TRow>
    {
        using var reader = select.ExecuteReader();
        var rows = new List<TRow>();
        while (reader.Read()) rows.Add(TRow.Read(reader).Detach());
        return rows;
    }
}

internal sealed class RoleObligationCreatePlan<TRow>(IEnumerable<TRow> created)
    : DbPlan<int>
    where TRow : class, IRoleObligationRow<TRow>
{
    internal IReadOnlyList<TRow> Rows => rows;
    /// <summary>
    /// Rows are detached when the plan is built, before any insert runs.
    /// </summary>
    private readonly TRow[] rows = [.. created.Select(row => row.Detach())];

    internal override string Label => TRow.Table.LabelPrefix + "/freeze";

    /// <summary>
    /// Size estimate: 256 plus, for each value, two per string character, one per byte-array byte
    /// and 8 for anything else.
    /// </summary>
    internal override int Bytes =>
        256 + rows.Sum(row => row.Values().Sum(value => value switch
        {
            string text   => text.Length * 2,
            byte[] bytes  => bytes.Length,
            _             => 8,
        }));

    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites
    {
        get
        {
            var writes = new List<OwnerRevisionKey>();
            // There is one key per row, so two rows with the same source give the same key twice.
            writes.AddRange(rows.Select(row => RoleObligationTable.Target<TRow>(row.SourceKey)));
            return writes;
        }
    }

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var table = TRow.Table;
        foreach (var row in rows)
        {
            // Placeholders are numbered by column position, so Columns [a, b] give INSERT INTO
            // t(a,b) VALUES($v0,$v1). Values() is bound in order, so it has to match Columns in
            // order and length.
            using var insert = DbSql.Command(db, tx, $"INSERT INTO {table.Table}({table.Select}) VALUES("
                + string.Join(',', table.Columns.Select((_, i) => "$v" + i)) + ")");
            var values = row.Values();
            for (int i = 0; i < values.Length; i++) insert.Parameters.AddWithValue("$v" + i, values[i]);
            insert.ExecuteNonQuery();
        }
        // Returns how many rows were inserted, which equals the input count.
        return rows.Length;
    }
}

/// <summary>Marks one pending row of the role delivered; returns the rows changed, 0 when it
/// was already delivered.</summary>
internal sealed class RoleObligationDeliverPlan<TRow>(
    string source,
    long role
) : DbPlan<int> where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 128 + source.Length * 2;
    internal override string Label => TRow.Table.LabelPrefix + "/deliver";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RoleObligationTable.Target<TRow>(source)];

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var table = TRow.Table;
        using var update = DbSql.Command(db, tx,
            $"UPDATE {table.Table} SET delivered=1 WHERE source_key=$source AND {table.RoleColumn}=$role AND delivered=0");
        update.Parameters.AddWithValue("$source", source);
        update.Parameters.AddWithValue("$role", role);
        return update.ExecuteNonQuery();
    }
}

/// <summary>The role's undelivered rows, in the table's pending order.</summary>
internal sealed class RoleObligationPendingReadPlan<TRow>(long role)
    : DbReadPlan<List<TRow>>
    where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 256;
    internal override string Label => TRow.Table.PendingLabel;

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var table = TRow.Table;
        using var select = DbSql.Command(db, tx,
            $"SELECT {table.Select} FROM {table.Table} WHERE {table.RoleColumn}=$key AND delivered=0 ORDER BY {table.PendingOrder}");
        select.Parameters.AddWithValue("$key", role);
        return RoleObligationTable.Rows<TRow>(select);
    }
}

/// <summary>Every row frozen under one scope, delivered or not.</summary>
internal sealed class RoleObligationScopeReadPlan<TRow>(long scope)
    : DbReadPlan<List<TRow>>
    where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 256;
    internal override string Label => TRow.Table.LabelPrefix + "/read-scope";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var table = TRow.Table;
        // Tables without a ScopeColumn cannot be read by scope, so the plan throws before any SQL
        // runs.
        var column = table.ScopeColumn ?? throw new InvalidOperationException(table.Table + " has no scope column.");
        using var select = DbSql.Command(db, tx,
            $"SELECT {table.Select} FROM {table.Table} WHERE {column}=$key ORDER BY {table.PendingOrder}");
        select.Parameters.AddWithValue("$key", scope);
        return RoleObligationTable.Rows<TRow>(select);
    }
}
