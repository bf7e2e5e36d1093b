/*
 * Checks and creates account credentials in SQLite. A read plan fetches one name's stored casing,
 * hash and salt. A register plan adds a row only when no name differing just by case exists. A
 * static helper derives password hashes with PBKDF2. Both plans clone byte arrays, so caller
 * buffers are never shared with them.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>The login gate's view of an account row. Hash and salt are defensive copies.</summary>
internal sealed record AccountCredentials(string Name, byte[] Hash, byte[] Salt);

/// <summary>Looks an account up case-insensitively, preferring an exact-case match.</summary>
internal sealed class AccountCredentialsRead(string name) : DbReadPlan
{
    internal override int Bytes => 128 + Encoding.UTF8.GetByteCount(name);
    internal override string Label => "account/credentials";

    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Ties among case variants are ordered by the exact-case comparison, which yields 1 before
        // 0, and then by oldest rowid. For example, with rows "bob" (rowid 1) and "Bob" (rowid 2),
        // a lookup of "Bob" returns "Bob" and a lookup of "BOB" returns "bob".
        using var cmd = DbSql.Command(db, tx, "SELECT name,password_hash,salt FROM account WHERE name=$name COLLATE NOCASE ORDER BY name=$name DESC, rowid LIMIT 1");
        cmd.Parameters.AddWithValue("$name", name);
        using var r = cmd.ExecuteReader();
        // The name returned is the stored casing, which may differ from the name looked up; null
        // means no match.
        return !r.Read() ? null : new AccountCredentials(r.GetString(0), (byte[])((byte[])r[1]).Clone(), (byte[])((byte[])r[2]).Clone());
    }
}

/// <summary>Registration stays conditional so a lost race with a case-insensitive duplicate returns false instead of throwing UNIQUE.</summary>
internal sealed class AccountRegisterPlan : DbPlan
{
    private readonly string _name;
    private readonly string _createdUtc;
    private readonly byte[] _hash;
    private readonly byte[] _salt;

    internal AccountRegisterPlan(string name, byte[] hash, byte[] salt, string createdUtc)
    {
        _name = name;
        _createdUtc = createdUtc;
        _hash = (byte[])hash.Clone();
        _salt = (byte[])salt.Clone();
    }

    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(_name) + _hash.Length + _salt.Length;
    internal override string Label => "account/register";

    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // NOT EXISTS with NOCASE refuses "Alice" when "alice" is already stored. OR IGNORE turns a
        // unique conflict into zero changed rows, so the method returns false.
        using var insert = DbSql.Command(db, tx, "INSERT OR IGNORE INTO account(name,password_hash,salt,created_utc) SELECT $name,$hash,$salt,$now WHERE NOT EXISTS (SELECT 1 FROM account WHERE name=$name COLLATE NOCASE)");
        insert.Parameters.AddWithValue("$name", _name);
        insert.Parameters.AddWithValue("$hash", _hash);
        insert.Parameters.AddWithValue("$salt", _salt);
        insert.Parameters.AddWithValue("$now", _createdUtc);
        return insert.ExecuteNonQuery() == 1;
    }
}

/// <summary>PBKDF2-SHA256, 100,000 iterations, 32 bytes.</summary>
internal static class AccountHash
{
    internal static byte[] Hash(string password, byte[] salt)
        => Rfc2898DeriveBytes.Pbkdf2(System.Text.Encoding.UTF8.GetBytes(password), salt, 100_000, HashAlgorithmName.SHA256, 32);
}
