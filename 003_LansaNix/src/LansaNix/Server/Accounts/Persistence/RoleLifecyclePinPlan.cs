using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Role-family lease for lifecycle cleanup; ordinary role reads/writes deliberately do not pin the role.</summary>
internal sealed class RoleLifecyclePinPlan(long role) : DbPlan
{
    internal override int Bytes => 24;

    internal override string Label => "role/lifecycle pin";

    internal override IReadOnlyList<long> RolePins => [role];

    /// <summary>
    /// Does no database work; the plan exists only so the ledger holds the role pin while cleanup
    /// runs.
    /// </summary>
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx) => null;
}
