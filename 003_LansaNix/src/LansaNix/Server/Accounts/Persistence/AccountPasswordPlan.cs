/*
 * Stores a new password hash and salt for a named account and then deletes every auth_token row
 * for that account, so existing sessions stop resolving once the password changes. Token
 * revocation happens only when the update touched exactly one row.
 */
using Microsoft.Data.Sqlite;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class AccountPasswordPlan : DbPlan
{
    private readonly string _name;
    /// <summary>
    /// Both arrays are cloned in the constructor, so a caller that reuses or clears its buffers
    /// cannot change what this plan later writes.
    /// </summary>
    private readonly byte[] _hash;
    private readonly byte[] _salt;

    internal AccountPasswordPlan(string name, byte[] hash, byte[] salt)
    {
        _name = name;
        _hash = (byte[])hash.Clone();
        _salt = (byte[])salt.Clone();
    }

    /// <summary>
    /// Fixed 256 plus the payload sizes: a 3-byte UTF-8 name with a 32-byte hash and 16-byte salt
    /// gives 256+3+32+16 = 307.
    /// </summary>
    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(_name) + _hash.Length + _salt.Length;

    internal override string Label => "account/password";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using (SqliteCommand command = DbSql.Command(db, tx, "UPDATE account SET password_hash=$hash, salt=$salt WHERE name=$name"))
        {
            command.Parameters.AddWithValue("$name", _name);
            command.Parameters.AddWithValue("$hash", _hash);
            command.Parameters.AddWithValue("$salt", _salt);
            // Any count other than one, including zero for an unknown name, returns false before
            // the revoke step runs.
            if (command.ExecuteNonQuery() != 1)
            {
                return false;
            }
        }
        using SqliteCommand revoke = DbSql.Command(db, tx, "DELETE FROM auth_token WHERE account=$name");
        revoke.Parameters.AddWithValue("$name", _name);
        revoke.ExecuteNonQuery();
        return true;
    }
}
