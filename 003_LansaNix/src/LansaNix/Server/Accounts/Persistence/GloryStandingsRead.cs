using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// Only roles with persisted TW state can affect the list. The raw state is
// returned as stored; no BLOB decoding happens here.
internal sealed class GloryStandingsRead : DbReadPlan<List<(long id, byte[] status)>>
{
    internal override int Bytes => 1024;
    internal override string Label => "territory/glory-standings";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Rows come back in ascending role id order; a role whose TW column is NULL or that is
        // soft-deleted never appears, so the list may be empty.
        var rows = new List<(long id, byte[] status)>();
        using var c = DbSql.Command(db, tx,
            "SELECT id, territory_wars FROM role WHERE deleted_time=0 AND territory_wars IS NOT NULL ORDER BY id");
        using var r = c.ExecuteReader();
        while (r.Read()) rows.Add((r.GetInt64(0), (byte[])r.GetValue(1)));
        return rows;
    }
}
