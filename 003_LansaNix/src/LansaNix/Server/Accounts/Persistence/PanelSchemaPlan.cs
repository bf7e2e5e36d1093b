/*
 * Creates the admin audit and panel news tables when they do not exist yet, then adds the pinned
 * column to panel_news through a separate helper. The CREATE statement has no pinned column, so
 * that column always comes from AddColumn. The plan returns 1 as its result.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class PanelSchemaPlan : DbPlan
{
    internal override int Bytes => 512;
    internal override string Label => "panel/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        SchemaSql.Execute(db, tx,
            """
            CREATE TABLE IF NOT EXISTS admin_audit (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                utc INTEGER NOT NULL,
                admin TEXT NOT NULL,
                action TEXT NOT NULL,
                target TEXT NOT NULL DEFAULT '',
                detail TEXT NOT NULL DEFAULT '');
            CREATE TABLE IF NOT EXISTS panel_news (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                title TEXT NOT NULL,
                body TEXT NOT NULL DEFAULT '',
                tag TEXT NOT NULL DEFAULT 'news',
                published_utc INTEGER NOT NULL,
                author TEXT NOT NULL DEFAULT '');
            """);
        // Pinned defaults to 0, so news rows that have no value for it read as not pinned.
        SchemaSql.AddColumn(db, tx, "panel_news", "pinned", "INTEGER NOT NULL DEFAULT 0");
        return 1;
    }
}
