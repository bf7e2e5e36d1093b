/*
 * Collects, for each role, the zeny, Au and base exp it gained since a cutoff, plus its name and
 * account, as AntiCheatGainRow values. Zeny and Au come from the positive deltas in economy_entry
 * at or after fromMs. Exp comes from hourly anticheat_exp rows at or after fromHour. Both sources
 * are merged into one dictionary keyed by role id, and then names are filled in from the role
 * table.
 */
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Per-role zeny, Au and base exp gains since a cutoff, with role names, for anticheat.</summary>
internal sealed class AntiCheatGainsRead(long fromMs, long fromHour, long zenyId) : DbReadPlan
{
	internal override int Bytes => 8192;
	internal override string Label => "anticheat/gains";

	internal override object Execute(SqliteConnection db, SqliteTransaction tx)
	{
		bool legExists;
		// When economy_entry is absent the ledger query is skipped, so zeny and Au stay zero and
		// only roles with exp rows are returned.
		using (var exists = DbSql.Command(db, tx, "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='economy_entry'"))
			legExists = (long)exists.ExecuteScalar()! > 0;
		var rows = new Dictionary<long, (long Zeny, long Au, long Exp)>();
		if (legExists)
		{
			// TOTAL yields 0.0 rather than NULL when no row matches a CASE, so GetDouble never
			// meets NULL; asset kind 2 with the given zeny id sums into Zeny and asset kind 1 into
			// Au.
			using var cmd = DbSql.Command(db, tx, "SELECT owner_id, TOTAL(CASE WHEN asset_kind=2 AND asset_id=$zeny THEN delta END), TOTAL(CASE WHEN asset_kind=1 THEN delta END) FROM economy_entry WHERE recorded_utc_ms>=$from AND owner_kind=1 AND leg_kind=1 AND delta>0 GROUP BY owner_id");
			cmd.Parameters.AddWithValue("$from", fromMs);
			cmd.Parameters.AddWithValue("$zeny", zenyId);
			using var reader = cmd.ExecuteReader();
			// owner_id is read as text and parsed; rows whose id does not parse as an integer are
			// dropped.
			while (reader.Read())
				if (long.TryParse(reader.GetString(0), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
					rows[id] = (Clamp(reader.GetDouble(1)), Clamp(reader.GetDouble(2)), 0);
		}

		using var expCmd = DbSql.Command(db, tx, "SELECT role_id, SUM(base_exp) FROM anticheat_exp WHERE hour>=$hour GROUP BY role_id");
		expCmd.Parameters.AddWithValue("$hour", fromHour);
		using (var reader = expCmd.ExecuteReader())
			while (reader.Read())
			{
				var id = reader.GetInt64(0);
				// Roles that have exp but no ledger gains get the default tuple, so their zeny and
				// Au are 0.
				var row = rows.GetValueOrDefault(id);
				rows[id] = (row.Zeny, row.Au, reader.GetInt64(1));
			}

		var names = new Dictionary<long, (string Name, string Account)>();
		// Each IN list is built from at most 500 numbered parameters.
		foreach (var block in rows.Keys.Chunk(500))
		{
			using var command = DbSql.Command(db, tx, "SELECT id,name,account FROM role WHERE id IN (" + string.Join(',', block.Select((_, i) => "$p" + i.ToString(CultureInfo.InvariantCulture))) + ")");
			for (var i = 0; i < block.Length; i++)
				command.Parameters.AddWithValue("$p" + i.ToString(CultureInfo.InvariantCulture), block[i]);
			using var reader = command.ExecuteReader();
			while (reader.Read())
				names[reader.GetInt64(0)] = (reader.GetString(1), reader.GetString(2));
		}

		// Roles missing from the role table come back with an empty name and account instead of
		// null.
		return rows.Select(p => new AntiCheatGainRow(p.Key, names.GetValueOrDefault(p.Key).Name ?? "", names.GetValueOrDefault(p.Key).Account ?? "", p.Value.Zeny, p.Value.Au, p.Value.Exp)).ToList();
	}

	/// <summary>
	/// Rounds and clamps a float total, e.g. 3.6 gives 4, -5 gives 0 and 1e30 gives long.MaxValue.
	/// </summary>
	private static long Clamp(double sum) => sum >= long.MaxValue ? long.MaxValue : sum <= 0 ? 0 : (long)Math.Round(sum);
}
