/*
 * Builds a role's revision vector from its lifecycle row and all of its owner_revision parts, read
 * in the caller's transaction. The epoch and deleted flag come first. The part map then holds only
 * parts that have a stored row. A deleted role still produces a vector with Deleted set, and
 * RevisionStore.Check rejects such vectors.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.Json.Serialization;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Observe one role lifecycle epoch with all known revision parts.</summary>
internal sealed class RoleRevisionReadPlan : DbReadPlan<RoleRevisionVector>
{
    public RoleRevisionReadPlan(long roleId) { _roleIdValue = roleId; }

    internal override int Bytes => 128;
    internal override string Label => "role/read-revisions";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        using var command = DbSql.Command(db, tx,
            "SELECT epoch,deleted FROM role_lifecycle WHERE role_id=$role");
        command.Parameters.AddWithValue("$role", _roleIdValue);
        using var reader = command.ExecuteReader();
        // A role with no lifecycle row is treated as a revision conflict, not as missing data.
        if (!reader.Read())
            throw new OwnerRevisionConflictException();
        long epoch = reader.GetInt64(0);
        bool deleted = reader.GetInt64(1) != 0;
        // The lifecycle reader is closed before the parts query runs on the same connection and
        // transaction.
        reader.Close();
        using var parts = DbSql.Command(db, tx, "SELECT part,revision FROM owner_revision WHERE kind='role' AND id=$role");
        parts.Parameters.AddWithValue("$role", _roleIdValue);
        using var partsReader = parts.ExecuteReader();
        // Part names are compared ordinally, so they must match the stored strings exactly,
        // including case.
        var revisions = new Dictionary<string, long>(StringComparer.Ordinal);
        while (partsReader.Read())
            revisions.Add(partsReader.GetString(0), partsReader.GetInt64(1));
        return new RoleRevisionVector(_roleIdValue, epoch, deleted,
            revisions.ToFrozenDictionary(StringComparer.Ordinal));
    }

    private readonly long _roleIdValue;
}
