/*
 * Reads a role's base and job level and experience from its role row as one value, failing if the
 * row is absent.
 */
using System.IO;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal readonly record struct EconomyRoleProgress(
    int BaseLevel, long BaseExp, int JobLevel, long JobExp);

internal static class EconomyRoleProgressRead
{
    internal static EconomyRoleProgress Read(
        SqliteConnection db, SqliteTransaction? tx, long role)
    {
        using var command = DbSql.Command(
            db, tx,
            "SELECT level,exp,job_level,job_exp FROM role WHERE id=$role");
        command.Parameters.AddWithValue("$role", role);
        using var reader = command.ExecuteReader();
        // A missing role row raises InvalidDataException instead of returning default zeros.
        if (!reader.Read()) throw new InvalidDataException(
            "Reward role progress row is missing.");
        return new(
            reader.GetInt32(0), reader.GetInt64(1),
            reader.GetInt32(2), reader.GetInt64(3));
    }
}
