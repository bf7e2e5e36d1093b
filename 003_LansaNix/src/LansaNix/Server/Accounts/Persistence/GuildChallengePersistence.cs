/*
 * Persists guild challenge progress as one JSON document per guild, and challenge clears as
 * separate JSON rows. Each clear row copies its guild, season, cycle, difficulty and pending flag
 * into indexed columns. A single read plan serves five lookups chosen by GuildChallengeReadKind:
 * the guild's state document, or lists of clears selected by id, by pending flag, by occurrence,
 * or all of them. The state plan serializes at construction and upserts the document. The schema
 * plan creates the tables and indexes and seeds revision-0 owner_revision entries for existing
 * guilds and clears.
 */
using System.Data.Common;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// Challenge progress is a guild-owned state. Its revision guard is the guild
// identity; clears are stored as separate rows.
internal sealed class GuildChallengeSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "guild-challenge/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The occurrence index serves guild, season, cycle and difficulty lookups. The partial
        // index holds only rows with pending=1, which is exactly the filter the Pending read uses.
        using var c = DbSql.Command(db, tx, """
            CREATE TABLE IF NOT EXISTS guild_challenge (guild_id INTEGER PRIMARY KEY, state BLOB NOT NULL);
            CREATE TABLE IF NOT EXISTS guild_challenge_clear (
                id TEXT PRIMARY KEY, guild_id INTEGER NOT NULL, season INTEGER NOT NULL,
                cycle INTEGER NOT NULL, difficulty INTEGER NOT NULL, pending INTEGER NOT NULL, state BLOB NOT NULL);
            CREATE INDEX IF NOT EXISTS challenge_clear_occurrence ON guild_challenge_clear(guild_id,season,cycle,difficulty);
            CREATE INDEX IF NOT EXISTS challenge_clear_pending ON guild_challenge_clear(pending) WHERE pending=1;
            """);
        c.ExecuteNonQuery();
        SchemaSql.Execute(db, tx, """
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'guild_challenge',guild_id,'state',0 FROM guild_challenge
            """);
        // Clear entries are keyed in owner_revision by their text id rather than by a guild id.
        SchemaSql.Execute(db, tx, """
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'guild_challenge_clear',id,'state',0 FROM guild_challenge_clear
            """);
        return 1;
    }
}

internal sealed class GuildChallengeReadPlan : DbReadPlan
{
    private readonly GuildChallengeReadKind _kind;
    private readonly long _guild;
    private readonly int _season;
    private readonly long _cycle;
    private readonly int? _difficulty;
    private readonly string _id;
    /// <summary>
    /// Each kind uses only some arguments: guild for State; id for Clear; guild, season, cycle and
    /// an optional difficulty for Occurrence. Pending and AllClears use none of them.
    /// </summary>
    public GuildChallengeReadPlan(
        GuildChallengeReadKind kind, long guild = 0, int season = 0,
        long cycle = 0, int? difficulty = null, string id = "")
    {
        _kind = kind; _guild = guild; _season = season; _cycle = cycle;
        _difficulty = difficulty; _id = id;
    }
    /// <summary>
    /// The id adds two bytes per character to the Bytes figure.
    /// </summary>
    internal override int Bytes => 128 + _id.Length * 2;
    internal override string Label => $"guild-challenge/read-{_kind}";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        if (_kind == GuildChallengeReadKind.State)
        {
            using var c = DbSql.Command(db, tx, "SELECT state FROM guild_challenge WHERE guild_id=$id");
            c.Parameters.AddWithValue("$id", _guild);
            // A guild with no stored row gets a fresh default GuildState instead of null.
            return c.ExecuteScalar() is byte[] b
                ? JsonSerializer.Deserialize<global::LansaNix.Server.Game.GuildChallengeService.GuildState>(b)
                : new global::LansaNix.Server.Game.GuildChallengeService.GuildState();
        }

        // Each WHERE fragment is a fixed string, and values enter only through the parameters
        // bound below. Only the parameters that the chosen fragment names get bound; an unknown
        // kind throws before any query runs.
        string where = _kind switch
        {
            GuildChallengeReadKind.Clear => "WHERE id=$id",
            GuildChallengeReadKind.Pending => "WHERE pending=1",
            GuildChallengeReadKind.Occurrence =>
                _difficulty.HasValue
                    ? "WHERE guild_id=$guild AND season=$season AND cycle=$cycle AND difficulty=$difficulty"
                    : "WHERE guild_id=$guild AND season=$season AND cycle=$cycle",
            GuildChallengeReadKind.AllClears => "",
            _ => throw new ArgumentOutOfRangeException("kind")
        };
        // Clears come back in rowid order. AllClears uses an empty filter and returns every clear,
        // and no matching rows gives an empty list.
        using var cmd = DbSql.Command(db, tx, $"SELECT state FROM guild_challenge_clear {where} ORDER BY rowid");
        if (_kind == GuildChallengeReadKind.Clear) cmd.Parameters.AddWithValue("$id", _id);
        if (_kind == GuildChallengeReadKind.Occurrence)
        {
            cmd.Parameters.AddWithValue("$guild", _guild);
            cmd.Parameters.AddWithValue("$season", _season);
            cmd.Parameters.AddWithValue("$cycle", _cycle);
            // A null difficulty drops that condition, so the occurrence query matches every
            // difficulty for that guild, season and cycle.
            if (_difficulty.HasValue) cmd.Parameters.AddWithValue("$difficulty", _difficulty.Value);
        }
        using var r = cmd.ExecuteReader();
        var rows = new List<global::LansaNix.Server.Game.GuildChallengeService.Clear>();
        while (r.Read()) rows.Add(JsonSerializer.Deserialize<global::LansaNix.Server.Game.GuildChallengeService.Clear>((byte[])r[0])!);
        return rows;
    }
}

internal sealed class GuildChallengeStatePlan : DbPlan
{
    private readonly long _guild;
    private readonly byte[] _state;
    /// <summary>
    /// Serializing in the constructor fixes the stored bytes at that moment, so later changes to
    /// the state object are not saved; Bytes follows the JSON length.
    /// </summary>
    public GuildChallengeStatePlan(long guild, global::LansaNix.Server.Game.GuildChallengeService.GuildState state)
    { _guild = guild; _state = JsonSerializer.SerializeToUtf8Bytes(state); }
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "guild-challenge/state";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        new[] { RevisionStore.Entity("guild_challenge", _guild, "state") };
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Each save replaces the whole document, and the statement makes no revision comparison.
        using var c = DbSql.Command(db, tx, """
            INSERT INTO guild_challenge(guild_id,state) VALUES($id,$state)
            ON CONFLICT(guild_id) DO UPDATE SET state=excluded.state
            """);
        c.Parameters.AddWithValue("$id", _guild); c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}
