/*
 * Stores MVP settlement, phase, cooldown and per-player counter data in SQLite through plan
 * objects, each run inside a connection and transaction supplied by the caller. Each plan also
 * reports a label and a size estimate, and the write plans report the revision keys they touch. A
 * settlement plan freezes a source's death time. The probe read later returns that anchor together
 * with the obligation rows filed under the source key followed by a slash, ordered by player. A
 * general read plan loads phase states, line cooldowns or one player's counters, and a matching
 * write plan stores a state, a cooldown deadline or a counter row.
 */
using Microsoft.Data.Sqlite;
namespace LansaNix.Server.Accounts.Persistence;
/// <summary>One awarded obligation, keyed under its settlement source key.</summary>
internal sealed record MvpObligationRow(string SourceKey, int Config, long DeathMs, long PlayerId, byte[] Awards, byte[] Result) : IRoleObligationRow<MvpObligationRow>
{
    /// <summary>
    /// The column list order must match the ordinals used by Read and the array returned by Values,
    /// so reordering any one of them means changing the other two as well.
    /// </summary>
    public static RoleObligationTable Table { get; } = new(
        "mvp_award_obligation",
        "mvp_obligation",
        "player_id",
        ["source_key", "cfg_id", "death_ms", "player_id", "awards", "result"],
        "death_ms,source_key",
        "mvp",
        "mvp/read-pending");

    /// <summary>Hydrates a frozen obligation row.</summary>
    public static MvpObligationRow Read(SqliteDataReader reader) => new(
        reader.GetString(0),
        reader.GetInt32(1),
        reader.GetInt64(2),
        reader.GetInt64(3),
        (byte[])reader.GetValue(4),
        (byte[])reader.GetValue(5));

    public long RoleId => PlayerId;

    public object[] Values() => [SourceKey, Config, DeathMs, PlayerId, Awards, Result];

    /// <summary>
    /// A record's with expression copies array references only, so both byte arrays are cloned to
    /// keep the detached row from sharing mutable buffers with this one.
    /// </summary>
    public MvpObligationRow Detach() => this with
    {
        Awards = (byte[])Awards.Clone(),
        Result = (byte[])Result.Clone()
    };

    /// <summary>
    /// SourceKey is not compared; the byte arrays are compared by content, because record equality
    /// on arrays would compare only references.
    /// </summary>
    public bool SameFrozen(MvpObligationRow stored) =>
        stored.PlayerId == PlayerId
        && stored.Config == Config
        && stored.DeathMs == DeathMs
        && stored.Awards.AsSpan().SequenceEqual(Awards)
        && stored.Result.AsSpan().SequenceEqual(Result);
}

/// <summary>Durable anchor for a settlement source with its obligations.</summary>
internal sealed record MvpSettlementSnapshot(
    long DeathMs,
    MvpObligationRow[] Obligations);

/// <summary>Freezes the death anchor of a settlement source.</summary>
internal sealed class MvpSettlementPlan(string sourceKey, int config, long deathMs) : DbPlan
{
    private string _sourceKey = sourceKey;
    private int _config = config;
    private long _deathMs = deathMs;
    /// <summary>
    /// The estimate is 128 plus two bytes per key character; a 10-character key gives 148.
    /// </summary>
    internal override int Bytes => 128 + _sourceKey.Length * 2;
    internal override string Label => "mvp/source";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("mvp_settlement", _sourceKey, "state")];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // This is a plain INSERT with no OR REPLACE or ON CONFLICT clause, so it never overwrites
        // an existing death anchor; a constraint violation throws instead.
        using var cmd = DbSql.Command(db, tx,
            "INSERT INTO mvp_settlement(source_key,cfg_id,death_ms) VALUES($s,$c,$d)");
        cmd.Parameters.AddWithValue("$s", _sourceKey);
        cmd.Parameters.AddWithValue("$c", _config);
        cmd.Parameters.AddWithValue("$d", _deathMs);
        return cmd.ExecuteNonQuery();
    }
}

/// <summary>Frozen settlement source and its award obligations.</summary>
internal sealed class MvpSettlementProbeReadPlan(string sourceKey) : DbReadPlan
{
    private string _sourceKey = sourceKey;
    internal override int Bytes => 256 + _sourceKey.Length * 2;
    internal override string Label => "mvp/probe-source";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        long? death;
        using (var cmd = DbSql.Command(db, tx, "SELECT death_ms FROM mvp_settlement WHERE source_key=$s"))
        {
            cmd.Parameters.AddWithValue("$s", _sourceKey);
            // A missing row or a NULL death_ms makes the whole probe return null rather than a
            // snapshot with no obligations.
            if (cmd.ExecuteScalar() is not long value) return null;
            death = value;
        }

        // Obligations belong to a source when their key starts with the source key and a slash, so
        // source "boss1" matches "boss1/42" but not "boss10/42".
        using var command = DbSql.Command(db, tx, "SELECT " + MvpObligationRow.Table.Select + "\r\nFROM mvp_award_obligation WHERE source_key LIKE $prefix ORDER BY player_id");
        command.Parameters.AddWithValue("$prefix", $"{_sourceKey}/%");
        using var reader = command.ExecuteReader();
        var rows = new List<MvpObligationRow>();
        while (reader.Read()) rows.Add(MvpObligationRow.Read(reader));
        return new MvpSettlementSnapshot(death.Value, rows.ToArray());
    }
}

/// <summary>MVP phase/cooldown projection or exact-player counter restore.</summary>
internal sealed class MvpReadPlan(MvpReadKind kind, long player = 0) : DbReadPlan
{
    internal override int Bytes => 128;
    /// <summary>
    /// The label carries the enum member name, for example "mvp/read-Cooldowns".
    /// </summary>
    internal override string Label => "mvp/read-" + kind;
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        switch (kind)
        {
            // Returns every stored state row as a list of MvpStateRow, with no filtering by
            // config.
            case MvpReadKind.States:
            {
                using var cmd = DbSql.Command(db, tx, "SELECT cfg_id,state,state_time,dead_ms FROM mvp_state");
                using var reader = cmd.ExecuteReader();
                var rows = new List<MvpStateRow>();
                while (reader.Read()) rows.Add(new MvpStateRow(
                    reader.GetInt32(0), reader.GetInt32(1), reader.GetInt64(2), reader.GetString(3)));
                return rows;
            }
            // Returns (config, death time) tuples for every cooldown line.
            case MvpReadKind.Cooldowns:
            {
                using var cmd = DbSql.Command(db, tx, "SELECT cfg_id,death_ms FROM mvp_line_cooldown");
                using var reader = cmd.ExecuteReader();
                var rows = new List<(int, long)>();
                while (reader.Read()) rows.Add((reader.GetInt32(0), reader.GetInt64(1)));
                return rows;
            }
            // Filters on the player passed to the constructor, which defaults to 0 when omitted;
            // the result is null when that player has no row.
            case MvpReadKind.Counters:
            {
                using var cmd = DbSql.Command(db, tx,
                    "SELECT first_num,end_num,join_num,team_num,last_time FROM mvp_player WHERE player_id=$p");
                cmd.Parameters.AddWithValue("$p", player);
                using var reader = cmd.ExecuteReader();
                return reader.Read()
                    ? new MvpCounterRow(reader.GetInt64(0), reader.GetInt64(1), reader.GetInt64(2), reader.GetInt64(3), reader.GetInt64(4))
                    : null;
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(kind));
        }
    }
}

/// <summary>Serialized MVP state, line deadline, or exact counter handoff write.</summary>
internal sealed class MvpWritePlan : DbPlan
{
    private readonly MvpWriteKind _kind;
    private readonly int _config;
    private readonly int _phase;
    private readonly long _id;
    private readonly long _time;
    private readonly string _dead;
    private readonly MvpCounterRow _counters;

    /// <summary>
    /// State write: _id stays 0 and _counters stays null, which is fine because only the Counters
    /// branch reads them.
    /// </summary>
    internal MvpWritePlan(int config, int phase, long time, string dead)
    {
        (_kind, _config, _phase, _time, _dead) = (MvpWriteKind.State, config, phase, time, dead);
    }

    /// <summary>
    /// Deadline write: the death time is kept in _time, and _dead is set to an empty string so that
    /// Bytes never dereferences null.
    /// </summary>
    internal MvpWritePlan(int config, long death) { _kind = MvpWriteKind.Deadline; _config = config; _time = death; _dead = ""; }
    /// <summary>
    /// Counter write: only _id and _counters are used by Execute; _dead is set to an empty string
    /// for Bytes.
    /// </summary>
    internal MvpWritePlan(long player, MvpCounterRow counters) { _kind = MvpWriteKind.Counters; _id = player; _counters = counters; _dead = ""; }
    internal override int Bytes => 128 + _dead.Length * 2;
    internal override string Label => "mvp/write-" + _kind;
    /// <summary>
    /// Only counter writes record a per-player role revision; state and deadline writes record
    /// entity revisions keyed by config instead.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => _kind == MvpWriteKind.Counters ? [RevisionStore.Role(_id, "mvp_counter")] : [];
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => _kind switch
    {
        MvpWriteKind.State => [RevisionStore.Entity("mvp_state", _config, "state")],
        MvpWriteKind.Deadline => [RevisionStore.Entity("mvp_cooldown", _config, "state")],
        _ => []
    };
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        switch (_kind)
        {
            case MvpWriteKind.State:
            {
                // The state is overwritten with no comparison, so the most recent phase write
                // wins.
                using var cmd = DbSql.Command(db, tx,
                    "INSERT OR REPLACE INTO mvp_state (cfg_id,state,state_time,dead_ms) VALUES($c,$s,$t,$d)");
                cmd.Parameters.AddWithValue("$c", _config);
                cmd.Parameters.AddWithValue("$s", _phase);
                cmd.Parameters.AddWithValue("$t", _time);
                cmd.Parameters.AddWithValue("$d", _dead);
                return cmd.ExecuteNonQuery();
            }
            case MvpWriteKind.Deadline:
            {
                // On conflict the later deadline is kept: a stored 5000 with an incoming 3000
                // stays 5000, while an incoming 7000 replaces it.
                using var cmd = DbSql.Command(db, tx,
                    "INSERT INTO mvp_line_cooldown(cfg_id,death_ms) VALUES($c,$d) ON CONFLICT(cfg_id) DO UPDATE SET death_ms=max(death_ms,excluded.death_ms)");
                cmd.Parameters.AddWithValue("$c", _config);
                cmd.Parameters.AddWithValue("$d", _time);
                return cmd.ExecuteNonQuery();
            }
            case MvpWriteKind.Counters:
            {
                // OR REPLACE writes all five counters in one go, so the stored row becomes exactly
                // the handed-off snapshot rather than a sum with earlier values.
                using var cmd = DbSql.Command(db, tx,
                    "INSERT OR REPLACE INTO mvp_player(player_id,first_num,end_num,join_num,team_num,last_time) VALUES($p,$f,$e,$j,$t,$l)");
                cmd.Parameters.AddWithValue("$p", _id);
                cmd.Parameters.AddWithValue("$f", _counters.First);
                cmd.Parameters.AddWithValue("$e", _counters.End);
                cmd.Parameters.AddWithValue("$j", _counters.Join);
                cmd.Parameters.AddWithValue("$t", _counters.Team);
                cmd.Parameters.AddWithValue("$l", _counters.Last);
                return cmd.ExecuteNonQuery();
            }
            default: throw new ArgumentOutOfRangeException();
        }
    }
}
