/*
 * Read plans that return a copy of a stored state blob. One reads the active state of a singleton
 * realm table, and the other reads a territory wars season archive by epoch. Each returns null
 * when no matching row holds a blob.
 */
using System.Collections.Concurrent;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class TerritoryRealmReadPlan(RealmStateKind kind) : DbReadPlan
{
    internal override int Bytes => 128;
    internal override string Label => "territory/read-" + kind;
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        string table = kind switch
        {
            RealmStateKind.TerritoryWars => "territory_wars",
            RealmStateKind.TerritoryEscort => "territory_escort",
            RealmStateKind.GuildLeague => "guild_league",
            _ => throw new ArgumentOutOfRangeException(nameof(kind))
        };
        using SqliteCommand c = DbSql.Command(db, tx, $"SELECT state FROM {table} WHERE id=1");
        // No row, or a non-blob value, yields null, while a found blob is cloned before it is
        // returned.
        return c.ExecuteScalar() is byte[] b ? (byte[])b.Clone() : null!;
    }
}

internal sealed class TerritoryWarsSeasonArchiveReadPlan(string epoch) : DbReadPlan
{
    /// <summary>
    /// Size figure: 64 plus two bytes per epoch character.
    /// </summary>
    internal override int Bytes => 64 + epoch.Length * sizeof(char);
    internal override string Label => "territory/read-season-archive";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx, "SELECT state FROM territory_wars_seasons WHERE epoch=$epoch");
        c.Parameters.AddWithValue("$epoch", epoch);
        return c.ExecuteScalar() is byte[] b ? (byte[])b.Clone() : null!;
    }
}
