/*
 * Adds one role to an auction run's eligible set by reading the run's JSON state, creating that
 * state from the constructor's guild, source type, play book and tiers when no row exists, and
 * upserting it back. A finalized run is left untouched and 0 is returned; otherwise the upsert's
 * row count is returned. The plan declares the role's auction_order revision and the run's state
 * revision as written.
 */
namespace LansaNix.Server.Accounts.Persistence;

using System.Text.Json;

/// <summary>Adds one role to a run's eligible set in one root transaction.</summary>
internal sealed class AuctionRunClearPlan : DbPlan
{
    /// <summary>Captures one run's id, the added role and authoritative guild/tiers.</summary>
    internal AuctionRunClearPlan(
        long runId,
        long roleId,
        long guildId,
        int sourceType,
        int playBook,
        System.Collections.Generic.IReadOnlyDictionary<int, long> tiers)
    {
        _runId = runId;
        _roleId = roleId;
        _guildId = guildId;
        _sourceType = sourceType;
        _playBook = playBook;
        // The tier dictionary is copied into an array so later changes to the caller's dictionary
        // do not reach the plan.
        _tiers = tiers.ToArray();
    }

    /// <summary>
    /// Size estimate is 128 plus 16 per tier; three tiers give 176.
    /// </summary>
    internal override int Bytes => 128 + _tiers.Length * 16;
    internal override string Label => "auction/run-clear";
    internal override System.Collections.Generic.IReadOnlyList<Persistence.RoleRevisionKey> RoleWrites => [RevisionStore.Role(_roleId, "auction_order")];
    internal override System.Collections.Generic.IReadOnlyList<Persistence.OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("auction_run", _runId, "state")];

    /// <summary>Loads or creates the run, adds the role to its eligible set and writes it back.</summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        using var query = DbSql.Command(db, tx, "SELECT state FROM auction_run WHERE id=$id");
        query.Parameters.AddWithValue("$id", _runId);
        // A missing row, or a state that is not a byte array, yields null and takes the creation
        // branch.
        byte[] stored = query.ExecuteScalar() as byte[];
        AuctionStore.Run run = stored is null
            ? new()
            {
                Id = _runId,
                GuildId = _guildId,
                SrcType = _sourceType,
                PlayBook = _playBook,
                TierGroups = new(_tiers)
            }
            : JsonSerializer.Deserialize<AuctionStore.Run>(stored)!;
        if (run.Finalized) return 0;
        // A stored run whose guild differs from this plan's guild gets GuildId 0, so a run cleared
        // by roles of different guilds keeps no single guild; the stored tiers and other fields
        // are never replaced by the constructor's values.
        if (run.GuildId != _guildId) run.GuildId = 0;
        // A role already present is not added again, so repeating the plan does not duplicate it.
        if (!run.Eligible.Contains(_roleId)) run.Eligible.Add(_roleId);
        // The upsert both inserts a new run and replaces the state blob of an existing one.
        using var upsert = DbSql.Command(db, tx,
            "INSERT INTO auction_run(id,state) VALUES ($id,$state) " +
            "ON CONFLICT(id) DO UPDATE SET state=excluded.state");
        upsert.Parameters.AddWithValue("$id", run.Id);
        upsert.Parameters.AddWithValue("$state", JsonSerializer.SerializeToUtf8Bytes(run));
        int rows = upsert.ExecuteNonQuery();
        DbWriter.AfterJob(WrittenCache.AuctionRun);
        return rows;
    }

    private readonly long _runId;
    private readonly long _roleId;
    private readonly long _guildId;
    private readonly int _sourceType;
    private readonly int _playBook;
    private readonly System.Collections.Generic.KeyValuePair<int, long>[] _tiers;
}
