namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Describes the table behind one kind of role obligation: where rows live, how they are ordered
/// and labelled, and an optional scope column.
/// </summary>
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
    /// Column list for SELECT, in the order given in Columns.
    /// </summary>
    internal string Select => string.Join(',', Columns);
}

internal sealed class RoleObligationCreatePlan<TRow>
    : DbPlan
    where TRow : class, IRoleObligationRow<TRow>
{
    internal IReadOnlyList<TRow> Rows => rows;
    private readonly TRow[] rows;

    /// <summary>
    /// Size estimate: strings count two bytes per char, byte arrays their length, any other value
    /// 8.
    /// </summary>
    internal override int Bytes =>
        256 + rows.Sum(row => row.Values().Sum(value => value switch
        {
            string text   => text.Length * 2,
            byte[] bytes  => bytes.Length,
            _             => 8,
        }));

    /// <summary>
    /// Each created row claims the revision of its own target.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites
    {
        get
        {
            var writes = new List<OwnerRevisionKey>();
            writes.AddRange(rows.Select(row => row.TargetRevision));
            return writes;
        }
    }
}

internal sealed class RoleObligationDeliverPlan<TRow>(
    string source,
    long role
) : DbPlan where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 128 + source.Length * 2;
}

internal sealed class RoleObligationPendingReadPlan<TRow>(long role)
    : DbReadPlan
    where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 256;
}

internal sealed class RoleObligationScopeReadPlan<TRow>(long scope)
    : DbReadPlan
    where TRow : class, IRoleObligationRow<TRow>
{
    internal override int Bytes => 256;
}
