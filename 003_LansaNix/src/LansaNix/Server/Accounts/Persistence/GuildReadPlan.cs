/*
 * Reads guild data from SQLite for the account persistence layer, and writes the single guild
 * market row. GuildReadPlan runs one of five queries chosen by its kind, decodes the JSON state
 * blobs, and returns a differently typed object for each kind: MarketState, State or null, a List
 * of State, or a bool. Each decoded guild or market state gets the current owner revision stamped
 * on it. That revision is read through OwnerRevisionReadPlan on the same connection and
 * transaction. GuildMarketSavePlan serializes the market when it is constructed and upserts it as
 * row 1.
 */
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

sealed class GuildReadPlan(GuildReadKind kind, long id = 0, string name = "") : DbReadPlan
{
    GuildReadKind _kind = kind;
    long _id = id;
    string _name = name;
    /// <summary>
    /// A rough size weight that grows with the name; for example, a 10-character name gives 148.
    /// </summary>
    internal override int Bytes => 128 + _name.Length * 2;
    internal override string Label => "guild/read-" + _kind;
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // Sets CapturedRevision on the given state object and returns that same object, so callers
        // can use it inline after deserializing.
        static GuildStore.State WithRevision(
            Microsoft.Data.Sqlite.SqliteConnection db ,
            Microsoft.Data.Sqlite.SqliteTransaction tx ,
            GuildStore.State state)
        {
            state.CapturedRevision = (OwnerRevisionValue)new OwnerRevisionReadPlan(RevisionStore.Entity("guild", state.Id, "state")).Execute(db , tx);
            return state;
        }
        switch (_kind)
        {
            case GuildReadKind.Market:
            {
                using var cmd = DbSql.Command(db, tx, "SELECT state FROM guild_market WHERE id=1");
                var bytes = cmd.ExecuteScalar() as byte[];
                // A missing row and a JSON null both yield a fresh MarketState, so callers never
                // receive null for the market.
                var market = bytes is null ? new GuildStore.MarketState()
                    : JsonSerializer.Deserialize<GuildStore.MarketState>(bytes) ?? new GuildStore.MarketState();
                // The revision is read even when no market row exists yet, using key
                // guild_market/1/state.
                market.CapturedRevision = (OwnerRevisionValue)new OwnerRevisionReadPlan(RevisionStore.Entity("guild_market", 1, "state")).Execute(db, tx);
                return market;
            }
            case GuildReadKind.Guild:
            {
                using var cmd = DbSql.Command(db, tx, "SELECT state FROM guild WHERE id=$id");
                cmd.Parameters.AddWithValue("$id", _id);
                var bytes = cmd.ExecuteScalar() as byte[];
                // No revision read happens when the guild row is absent; the result is then null.
                return bytes is null ? null
                    : WithRevision(db, tx, JsonSerializer.Deserialize<GuildStore.State>(bytes));
            }
            case GuildReadKind.ForRole:
            {
                // A role has at most one guild_member row because role_id is its primary key, so
                // at most one state comes back.
                using var cmd = DbSql.Command(db, tx,
                    "SELECT g.state FROM guild_member m JOIN guild g ON g.id=m.guild_id WHERE m.role_id=$role");
                cmd.Parameters.AddWithValue("$role", _id);
                var bytes = cmd.ExecuteScalar() as byte[];
                return bytes is null ? null
                    : WithRevision(db, tx, JsonSerializer.Deserialize<GuildStore.State>(bytes));
            }
            case GuildReadKind.List:
            {
                using var cmd = DbSql.Command(db, tx, "SELECT state FROM guild ORDER BY id");
                using var r = cmd.ExecuteReader();
                var guilds = new List<GuildStore.State>();
                while (r.Read())
                    guilds.Add(JsonSerializer.Deserialize<GuildStore.State>((byte[])r[0])!);
                // All rows are decoded before any revision read runs; the reader is closed first
                // so those extra commands do not run while it is open.
                r.Close();
                foreach (var g in guilds) WithRevision(db, tx, g);
                return guilds;
            }
            case GuildReadKind.NameExists:
            {
                using var cmd = DbSql.Command(db, tx,
                    "SELECT 1 FROM guild WHERE name=$name COLLATE NOCASE AND id<>$id");
                cmd.Parameters.AddWithValue("$name", _name);
                cmd.Parameters.AddWithValue("$id", _id);
                return cmd.ExecuteScalar() is not null;
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(kind));
        }
    }
}

sealed class GuildMarketSavePlan(GuildStore.MarketState market) : DbPlan
{
    /// <summary>
    /// The market is serialized here, so edits made to the object after construction are not saved.
    /// </summary>
    readonly byte[] _state = JsonSerializer.SerializeToUtf8Bytes(market);
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "guild/market-save";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("guild_market", 1, "state")];
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // Row 1 is the only id the guild_market CHECK allows; the upsert creates it on first save
        // and replaces its state afterwards.
        using var cmd = DbSql.Command(db, tx, """
            INSERT INTO guild_market(id,state) VALUES(1,$state)
            ON CONFLICT(id) DO UPDATE SET state=$state
            """);
        cmd.Parameters.AddWithValue("$state", _state);
        return cmd.ExecuteNonQuery();
    }
}
