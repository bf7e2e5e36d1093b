/*
 * Helpers shared by the role reads and plans: one recovers a role's name from its stored form, the
 * other checks whether another role already uses a name.
 */
using Microsoft.Data.Sqlite;
using System.Globalization;

namespace LansaNix.Server.Accounts.Persistence;

internal static class PanelRoleNames
{
    /// <summary>
    /// Strips a trailing "~" plus the role's own id: "Aria~42" with id 42 gives "Aria", while
    /// "Aria~7" with id 42 stays unchanged.
    /// </summary>
    internal static string Original(string stored, long id)
    {
        var suffix = '~' + id.ToString(CultureInfo.InvariantCulture);
        return stored.EndsWith(suffix, StringComparison.Ordinal)
            ? stored[..^suffix.Length]
            : stored;
    }
    /// <summary>
    /// Ignores case as SQLite's NOCASE does (ASCII only), counts deleted rows as well, and excludes
    /// only the given id.
    /// </summary>
    internal static bool Taken(SqliteConnection db, SqliteTransaction? tx, string name, long except)
    {
        using var q = DbSql.Command(db, tx, "SELECT 1 FROM role WHERE name=$name COLLATE NOCASE AND id<>$id");
        q.Parameters.AddWithValue("$name", name);
        q.Parameters.AddWithValue("$id", except);
        return q.ExecuteScalar() is not null;
    }
}
