using Microsoft.Data.Sqlite;
namespace LansaNix.Server.Economy;
internal static class EconomySchema
{
    internal static bool Has(SqliteConnection db, SqliteTransaction tx,string table,params string[] columns)
    {
        using var c=EconomyLedgerReader.Command(db,tx,"SELECT name FROM pragma_table_info($table)");
        c.Parameters.AddWithValue("$table",table);
        using var r=c.ExecuteReader();
        var available=new HashSet<string>(StringComparer.Ordinal);
        while(r.Read())available.Add(r.GetString(0));
        // A missing table returns no rows, so this is false even when no columns are requested.
        return available.Count>0&&columns.All(available.Contains);
    }
    internal static void Require(SqliteConnection db,SqliteTransaction tx,string table,params string[] columns){if(!Has(db,tx,table,columns))throw new EconomySchemaMissingException(table);}
}
internal sealed partial class EconomySchemaMissingException:Exception{
    public string Table{get;}
}
