/*
 * Issues and resolves auth tokens stored in the auth_token table. Issuing first purges every
 * token, of any account or kind, whose expiry is before the supplied time, and then inserts the
 * new row. Resolving returns the account that owns a token only when the kind matches and the
 * token has not expired. Both plans take the current time as a parameter instead of reading a
 * clock.
 */
using Microsoft.Data.Sqlite;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class AccountTokenPlan(
    string kind,
    string account,
    string token,
    long now,
    long expires) : DbPlan
{
    internal override int Bytes =>
        192 + Encoding.UTF8.GetByteCount(account) + token.Length;

    internal override string Label => "auth_token/issue";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "DELETE FROM auth_token WHERE expires_utc < $now; INSERT INTO auth_token(token,kind,account,expires_utc) VALUES($token,$kind,$account,$expires)");
        command.Parameters.AddWithValue("$now", now);
        command.Parameters.AddWithValue("$token", token);
        command.Parameters.AddWithValue("$kind", kind);
        command.Parameters.AddWithValue("$account", account);
        command.Parameters.AddWithValue("$expires", expires);
        command.ExecuteNonQuery();
        return token;
    }
}
internal sealed class AccountTokenRead(string kind, string token, long now) : DbReadPlan
{
    internal override int Bytes => 128 + (token?.Length ?? 0);

    internal override string Label => "auth_token/resolve";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Null or empty tokens return null without touching the database.
        if (string.IsNullOrEmpty(token))
        {
            return null;
        }
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT account FROM auth_token WHERE token=$token AND kind=$kind AND expires_utc >= $now");
        command.Parameters.AddWithValue("$token", token);
        command.Parameters.AddWithValue("$kind", kind);
        command.Parameters.AddWithValue("$now", now);
        // No matching row makes ExecuteScalar yield null, which comes back as a null account.
        return command.ExecuteScalar() as string;
    }
}
