/*
 * Reads a role's inventory and guards it against concurrent change. The guard snapshots the items
 * at construction and, inside its own transaction, re-reads them and throws if they differ.
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class ActivityInventoryReadPlan(long role) : DbReadPlan
{
    internal override int Bytes => 128;

    internal override string Label => "adventure/read-inventory";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx) => ItemStore.ReadItems(db, tx, role);
}
internal sealed class ActivityInventoryGuardPlan(long role, IReadOnlyList<InvItem> before) : DbPlan
{
    private readonly long _role = role;
    /// <summary>
    /// Sorting by Guid makes the comparison independent of the order ReadItems returns rows in.
    /// </summary>
    private readonly ItemValue[] _before = [.. before.OrderBy(i => i.Guid).Select(ItemValue.Capture)];

    /// <summary>
    /// One item with 3 attrs, no enchantments and 2 string attrs gives 128 + 160 + (3+0+2)*2 = 298.
    /// </summary>
    internal override int Bytes => 128 + _before.Sum(i => 160 + ((i.Attrs?.Length ?? 0) + (i.Enchantments?.Length ?? 0) + (i.StringAttrs?.Length ?? 0)) * 2);

    internal override string Label => "adventure/guard-inventory";

    internal override IReadOnlyList<long> RolePins => [_role];

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        ItemValue[] after = [.. ItemStore.ReadItems(db, tx, _role).OrderBy(i => i.Guid).Select(ItemValue.Capture)];
        // Compares item by item after the same sort. Any difference throws, so the surrounding
        // write fails instead of returning false.
        return !after.SequenceEqual(_before) ? throw new InvalidOperationException($"Adventure inventory for role {_role} changed during capture.") : true;
    }
}
