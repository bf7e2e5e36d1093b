/*
 * Creates the guild tables if they are absent, then seeds owner revisions for rows that already
 * exist. The schema enforces a case-insensitive unique guild name, at most one guild per role, a
 * single market row with id 1, one recovery snapshot per guild, and events keyed by guild and
 * index. The seeding step expects an owner_revision table. INSERT OR IGNORE gives each existing
 * guild and the market row revision 0 without overwriting revisions already recorded.
 */
namespace LansaNix.Server.Accounts.Persistence;

sealed class GuildSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "guild/schema";
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // The table creation is idempotent, so running this plan repeatedly leaves existing data
        // untouched.
        using var cmd = DbSql.Command(db, tx,
            """
            CREATE TABLE IF NOT EXISTS guild (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                name TEXT NOT NULL UNIQUE COLLATE NOCASE,
                state BLOB NOT NULL
            );
            CREATE TABLE IF NOT EXISTS guild_member (
                role_id INTEGER PRIMARY KEY,
                guild_id INTEGER NOT NULL REFERENCES guild(id)
            );
            CREATE INDEX IF NOT EXISTS guild_member_guild ON guild_member(guild_id);
            CREATE TABLE IF NOT EXISTS guild_market (
                id INTEGER PRIMARY KEY CHECK(id=1),
                state BLOB NOT NULL
            );
            CREATE TABLE IF NOT EXISTS guild_recovery (
                guild_id INTEGER PRIMARY KEY,
                state BLOB NOT NULL,
                created_ms INTEGER NOT NULL
            );
            CREATE TABLE IF NOT EXISTS guild_event (
                guild_id INTEGER NOT NULL,
                idx INTEGER NOT NULL,
                data BLOB NOT NULL,
                PRIMARY KEY(guild_id, idx)
            );
            """);
        cmd.ExecuteNonQuery();
        // This step runs after the tables exist, so it also seeds correctly on a database that
        // already holds guilds created before revisions were tracked.
        SchemaSql.Execute(db, tx, """
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'guild',id,'state',0 FROM guild;
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'guild_market',1,'state',0 FROM guild_market;
            """);
        return 1;
    }
}
