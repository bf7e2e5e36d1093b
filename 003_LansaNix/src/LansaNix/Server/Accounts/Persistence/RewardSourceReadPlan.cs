/*
 * Answers one of two questions depending on the constructor argument. With no source, it returns
 * the realm id string from the singleton economy_meta row. With a source, it returns whether an
 * operation_source row exists for that key.
 */
using System.Text.Json.Serialization;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Read the conjunctive source proof, or the registered realm, for one request.</summary>
internal sealed class RewardSourceReadPlan : DbReadPlan
{
    public RewardSourceReadPlan(string? source = null) { _sourceValue= source; }

    internal override int Bytes => 1024;
    internal override string Label => "reward/read-source";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // The return type differs by mode, so the caller must cast to string here and to bool
        // below.
        if(_sourceValue is null){
            using var realm= DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1");
            // A missing row or a non-string value throws instead of returning null.
            return realm.ExecuteScalar() as string ?? throw new System.IO.InvalidDataException("Missing reward realm");
        }
        using var command= DbSql.Command(db,tx,"SELECT 1 FROM operation_source WHERE source_key=$source");
        command.Parameters.AddWithValue("$source",_sourceValue);
        return command.ExecuteScalar()!=null;
    }

    private readonly string? _sourceValue;
}
