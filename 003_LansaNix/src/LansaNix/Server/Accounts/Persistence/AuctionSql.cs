/*
 * Defines the SQLite read and write plans for auction data. AuctionReadPlan picks one query by its
 * kind and decodes lots and runs from JSON state blobs. Each decoded object carries the revision
 * read from owner_revision, and lots and prebuys also keep an untouched original copy. The write
 * plans detect conflicts at the row level. A source claim fails if the key already exists, a run
 * save only updates while the stored state still equals the bytes it started from, and a bonus
 * claim only flips an unclaimed row. In each case the plan throws when the affected row count is
 * not 1.
 */
using Microsoft.Data.Sqlite;
using Romsg;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record AuctionRunSnapshot(AuctionStore.Run? Run, byte[]? Raw);

/// <summary>SQLite reads for auction lots, prebuys, runs, bonuses and claimed sources.</summary>
internal sealed class AuctionReadPlan(AuctionReadKind kind, long id = 0, bool pendingOnly = true, string? sourceKey = null, IReadOnlyCollection<long>? ids = null) : DbReadPlan
{
	/// <summary>
	/// A size estimate of 128 bytes, plus 2 per key character, plus 8 per id; for example, a
	/// 10-character key and 3 ids give 128+20+24=172.
	/// </summary>
	internal override int Bytes => 128 + (sourceKey?.Length ?? 0) * 2 + (ids?.Count ?? 0) * 8;
	internal override string Label => "auction/read-" + kind;

	/// <summary>
	/// The Ids kind inlines distinct ids as invariant-culture literals and skips the query entirely
	/// when the list is empty. Item returns null when no lot matches, and an unknown kind throws.
	/// </summary>
	internal override object Execute(SqliteConnection db, SqliteTransaction? tx) => kind switch
	{
		AuctionReadKind.All => Lots(db, tx, " ORDER BY a.id"),
		AuctionReadKind.Open => Lots(db, tx, " WHERE a.settled=0 ORDER BY a.id"),
		AuctionReadKind.OfType => Lots(db, tx, " WHERE a.auction_type=$id ORDER BY a.id", id),
		AuctionReadKind.Settled => Lots(db, tx, " WHERE a.settled=1 AND a.auction_type=$id ORDER BY a.end_time DESC, a.id", id),
		AuctionReadKind.Run => Lots(db, tx, " WHERE a.run_id=$id ORDER BY a.id", id),
		AuctionReadKind.Ids when ids is { Count: > 0 } => Lots(db, tx, " WHERE a.id IN (" + string.Join(',', ids.Distinct().Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))) + ") ORDER BY a.id"),
		AuctionReadKind.Ids => new List<AuctionStore.Item>(),
		AuctionReadKind.Item => Lots(db, tx, " WHERE a.id=$id", id).FirstOrDefault(),
		AuctionReadKind.Prebuys => ReadPrebuys(db, tx),
		AuctionReadKind.PendingRuns => ReadRuns(db, tx),
		AuctionReadKind.RunSnapshot => RunSnapshot(db, tx),
		AuctionReadKind.Bonuses => Bonuses(db, tx),
		AuctionReadKind.SourceExists => SourceExists(db, tx),
		_ => throw new ArgumentOutOfRangeException(nameof(kind)),
	};

	private static AuctionStore.Item DecodeItem(byte[] state)
	{
		var item = JsonSerializer.Deserialize<AuctionStore.Item>(state)!;
		// OriginalBytes holds a separate copy of the stored state, so it is unaffected if the
		// buffer read from the row changes.
		item.OriginalBytes = (byte[])state.Clone();
		return item;
	}

	private static List<AuctionStore.Item> Lots(SqliteConnection db, SqliteTransaction? tx, string where, long? id = null)
	{
		// The LEFT JOIN keeps lots that have no owner_revision row, and the caller's WHERE and
		// ORDER clauses are appended verbatim.
		using var cmd = DbSql.Command(db, tx, "SELECT a.state, r.revision FROM auction_item a LEFT JOIN owner_revision r ON r.kind='auction_item' AND r.id=a.source_key AND r.part='state'" + where);
		if (id is { } v) cmd.Parameters.AddWithValue("$id", v);
		using var reader = cmd.ExecuteReader();
		var rows = new List<AuctionStore.Item>();
		while (reader.Read())
		{
			var item = DecodeItem((byte[])reader[0]);
			var rev = RevisionStore.Entity("auction_item", item.SourceKey, "state");
			// A missing revision becomes revision 0 with the flag false, which tells it apart from
			// a stored revision.
			item.SourceRevision = reader.IsDBNull(1) ? new OwnerRevisionValue(rev, 0L, false) : new OwnerRevisionValue(rev, reader.GetInt64(1), true);
			rows.Add(item);
		}
		return rows;
	}

	private List<AuctionStore.Prebuy> ReadPrebuys(SqliteConnection db, SqliteTransaction? tx)
	{
		using var cmd = DbSql.Command(db, tx, "SELECT id,role_id,auction_type,src_type,item_id,quantity,unit_price,currency,revision,processed,requested_id,paused FROM auction_prebuy" + (pendingOnly ? " WHERE processed=0" : "") + " ORDER BY id");
		using var reader = cmd.ExecuteReader();
		var rows = new List<AuctionStore.Prebuy>();
		while (reader.Read())
		{
			var row = new AuctionStore.Prebuy(reader.GetInt64(0), reader.GetInt64(1), (AuctionType)reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5), reader.GetInt32(6), reader.GetInt32(7), reader.GetInt64(8), reader.GetInt32(9) != 0, reader.GetInt64(10), reader.GetInt32(11) != 0);
			// Original captures the row exactly as read, before any later with-copy changes it.
			rows.Add(row with { Original = row });
		}
		// The reader is closed before the per-row revision lookups, so each lookup, which is its
		// own command, runs after all rows are read.
		reader.Close();
		// Each prebuy costs one extra revision query in the same transaction.
		return rows.Select(row => row with { SourceRevision = ReadRevision(db, tx, RevisionStore.Entity("auction_prebuy", row.Id, "state")) }).ToList();
	}

	private static List<AuctionStore.Run> ReadRuns(SqliteConnection db, SqliteTransaction? tx)
	{
		using var cmd = DbSql.Command(db, tx, "SELECT state FROM auction_run");
		using var reader = cmd.ExecuteReader();
		var rows = new List<AuctionStore.Run>();
		while (reader.Read())
		{
			var run = JsonSerializer.Deserialize<AuctionStore.Run>((byte[])reader[0])!;
			// Finalized runs are filtered only after every run's state has been deserialized.
			if (!run.Finalized) rows.Add(run);
		}
		reader.Close();
		foreach (var run in rows) run.SourceRevision = ReadRevision(db, tx, RevisionStore.Entity("auction_run", run.Id, "state"));
		return rows;
	}

	private AuctionRunSnapshot RunSnapshot(SqliteConnection db, SqliteTransaction? tx)
	{
		using var cmd = DbSql.Command(db, tx, "SELECT state FROM auction_run WHERE id=$id");
		cmd.Parameters.AddWithValue("$id", id);
		// ExecuteScalar gives null when no run has this id, which yields a snapshot with both
		// fields null.
		var raw = cmd.ExecuteScalar() as byte[];
		var run = raw is null ? null : JsonSerializer.Deserialize<AuctionStore.Run>(raw)!;
		if (run is not null) run.SourceRevision = ReadRevision(db, tx, RevisionStore.Entity("auction_run", run.Id, "state"));
		return new(run, raw is null ? null : (byte[])raw.Clone());
	}

	private List<AuctionStore.Bonus> Bonuses(SqliteConnection db, SqliteTransaction? tx)
	{
		using var cmd = DbSql.Command(db, tx, "SELECT group_key,amount,claimed,guild_id FROM auction_bonus WHERE role_id=$role");
		// For this kind, id holds the role id, which is also stored on every returned Bonus.
		cmd.Parameters.AddWithValue("$role", id);
		using var reader = cmd.ExecuteReader();
		var rows = new List<AuctionStore.Bonus>();
		while (reader.Read()) rows.Add(new AuctionStore.Bonus(id, reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2) != 0, reader.GetInt64(3)));
		return rows;
	}

	private bool SourceExists(SqliteConnection db, SqliteTransaction? tx)
	{
		using var cmd = DbSql.Command(db, tx, "SELECT 1 FROM auction_source WHERE source_key=$key");
		// A null sourceKey throws before any query runs.
		cmd.Parameters.AddWithValue("$key", sourceKey ?? throw new ArgumentNullException(nameof(sourceKey)));
		return cmd.ExecuteScalar() is not null;
	}

	/// <summary>
	/// Reuses OwnerRevisionReadPlan on the same connection and transaction.
	/// </summary>
	private static OwnerRevisionValue ReadRevision(SqliteConnection db, SqliteTransaction? tx, OwnerRevisionKey key) => (OwnerRevisionValue)new OwnerRevisionReadPlan(key).Execute(db, tx);
}

/// <summary>Thrown when an auction source key was already claimed.</summary>
internal sealed class AuctionSourceDuplicateException : InvalidOperationException;
/// <summary>
/// Claims a source key once. INSERT OR IGNORE changes 0 rows when the key already exists, and that
/// case becomes AuctionSourceDuplicateException; a successful claim returns true.
/// </summary>
internal sealed class AuctionSourceClaimPlan(string key) : DbPlan
{
	internal string SourceKey => key;
	internal override int Bytes => 128 + key.Length * 2;
	internal override string Label => "auction/source-claim";
	internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("auction_source", key, "state")];
	internal override object Execute(SqliteConnection db, SqliteTransaction tx)
	{
		using var cmd = DbSql.Command(db, tx, "INSERT OR IGNORE INTO auction_source(source_key) VALUES ($key)");
		cmd.Parameters.AddWithValue("$key", key);
		if (cmd.ExecuteNonQuery() != 1) throw new AuctionSourceDuplicateException();
		return true;
	}
}

/// <summary>Saves one auction run's state, guarded by its previous state.</summary>
internal sealed class AuctionRunSavePlan : DbPlan
{
	readonly long _id;
	readonly byte[]? _before;
	readonly byte[] _after;
	readonly long[] _addedRoles;
	internal AuctionRunSavePlan(AuctionStore.Run run, byte[]? before)
	{
		// The previous state is copied and the new state serialized here, so later changes to the
		// run object do not alter what Execute writes.
		_id = run.Id; _before = before is null ? null : (byte[])before.Clone(); _after = JsonSerializer.SerializeToUtf8Bytes(run);
		var oldRun = before is null ? null : JsonSerializer.Deserialize<AuctionStore.Run>(before);
		// Only roles newly made eligible and greater than 0 are pinned; e.g. an old list of [1,2]
		// and a new one of [2,3,0] give [3], and with no previous state every positive eligible
		// role counts.
		_addedRoles = run.Eligible.Except(oldRun?.Eligible ?? []).Distinct().Where(role => role > 0).ToArray();
	}
	internal override int Bytes => 128 + (_before?.Length ?? 0) + _after.Length;
	internal override string Label => "auction/run-save";
	internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("auction_run", _id, "state")];
	internal override IReadOnlyList<long> RolePins => _addedRoles;
	internal override object Execute(SqliteConnection db, SqliteTransaction tx)
	{
		// Without a previous state the run is inserted. Otherwise the update only matches while
		// the stored blob IS equal to the previous bytes, so a concurrent change leaves 0 rows and
		// raises RolePlanConflictException.
		using var cmd = DbSql.Command(db, tx, _before is null ? "INSERT INTO auction_run(id,state) VALUES ($id,$state)" : "UPDATE auction_run SET state=$state WHERE id=$id AND state IS $before");
		cmd.Parameters.AddWithValue("$id", _id); cmd.Parameters.AddWithValue("$state", _after);
		if (_before is not null) cmd.Parameters.AddWithValue("$before", _before);
		if (cmd.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
		DbWriter.AfterJob(WrittenCache.AuctionRun);
		return 1;
	}
}

internal sealed class AuctionBonusClaimPlan(long role, string key) : DbPlan
{
	internal override int Bytes => 128 + key.Length * 2;
	internal override string Label => "auction/bonus-claim";
	internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [RevisionStore.Role(role, "auction_bonus")];
	internal override object Execute(SqliteConnection db, SqliteTransaction tx)
	{
		// The claimed=0 condition makes the claim single-use, so a repeated or missing bonus
		// updates 0 rows and throws.
		using var cmd = DbSql.Command(db, tx, "UPDATE auction_bonus SET claimed=1 WHERE role_id=$role AND group_key=$key AND claimed=0");
		cmd.Parameters.AddWithValue("$role", role); cmd.Parameters.AddWithValue("$key", key);
		if (cmd.ExecuteNonQuery() != 1) throw new InvalidOperationException("Bonus raced claim.");
		return 1;
	}
}

internal sealed record AuctionItemWriteReceipt(long Id, byte[] State);
