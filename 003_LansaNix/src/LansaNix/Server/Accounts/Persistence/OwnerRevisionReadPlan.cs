/*
 * Reads the stored revision of one non-role owner key inside the caller's transaction and returns
 * it as an OwnerRevisionValue. A missing row is reported as not existing rather than given a
 * made-up number.
 */
using System.Data.Common;
using System.Text.Json.Serialization;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Observe a durable non-role owner revision without inventing a writer-local number.</summary>
internal sealed class OwnerRevisionReadPlan : DbReadPlan
{
    public OwnerRevisionReadPlan(OwnerRevisionKey key) { _keyValue = key; }

    internal override int Bytes => 128;
    internal override string Label => "owner/read-revision";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        using var command = DbSql.Command(db, tx,
            "SELECT revision FROM owner_revision WHERE kind=$kind AND id=$id AND part=$part");
        command.Parameters.AddWithValue("$kind", _keyValue.Kind);
        command.Parameters.AddWithValue("$id", _keyValue.Id);
        command.Parameters.AddWithValue("$part", _keyValue.Part);
        object? value = command.ExecuteScalar();
        // No row makes ExecuteScalar return null, which yields Exists=false and revision 0.
        // RevisionStore.Bump then inserts that key at revision 1 instead of incrementing it.
        return value is long revision
            ? new OwnerRevisionValue(_keyValue, revision, true)
            : new OwnerRevisionValue(_keyValue, 0, false);
    }

    private readonly OwnerRevisionKey _keyValue;
}
