/*
 * Creates and fills the dungeon_reward_obligation table, keyed by source_key. The schema plan
 * creates the table and two partial indexes over rows that are activated but not completed. The
 * freeze plan serializes each obligation to JSON once, at construction, so the admission size and
 * the stored and compared blobs are the same bytes. A new activated row earns through
 * DungeonObligationLedger; an existing row must match role, activation and exact state, or the
 * plan throws.
 */
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class DungeonObligationSchemaPlan : DbPlan
{
    internal override int Bytes => 256;
    internal override string Label => "dungeon-obligation/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // CREATE ... IF NOT EXISTS makes a second run of this plan a no-op.
        using var c = DbSql.Command(db, tx, """
            CREATE TABLE IF NOT EXISTS dungeon_reward_obligation (
                source_key TEXT PRIMARY KEY, role_id INTEGER NOT NULL, room_id INTEGER NOT NULL,
                activated INTEGER NOT NULL CHECK(activated IN (0,1)),
                completed INTEGER NOT NULL CHECK(completed IN (0,1)), state BLOB NOT NULL);
            CREATE INDEX IF NOT EXISTS dungeon_obligation_pending_role
                ON dungeon_reward_obligation(role_id) WHERE completed=0 AND activated=1;
            CREATE INDEX IF NOT EXISTS dungeon_obligation_pending_room
                ON dungeon_reward_obligation(room_id) WHERE completed=0 AND activated=1;
            """);
        c.ExecuteNonQuery(); return 1;
    }
}

internal sealed class DungeonObligationFreezePlan(IReadOnlyList<DungeonRewardObligation> rows) : DbPlan<int>
{
    private readonly (DungeonRewardObligation Row, byte[] State)[] frozen =
        [.. rows.Select(row => (row, JsonSerializer.SerializeToUtf8Bytes(row)))];
    /// <summary>
    /// Example: two rows with 100-byte states give 256 + 200 = 456 bytes.
    /// </summary>
    internal override int Bytes => 256 + frozen.Sum(row => row.State.Length);
    internal override string Label => "dungeon-obligation/freeze";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        foreach (var (row, state) in frozen)
        {
            using var insert = DbSql.Command(db, tx,
                "INSERT OR IGNORE INTO dungeon_reward_obligation(source_key,role_id,room_id,activated,completed,state) VALUES($key,$role,$room,$active,0,$state)");
            insert.Parameters.AddWithValue("$key", row.Key);
            insert.Parameters.AddWithValue("$role", row.RoleId);
            insert.Parameters.AddWithValue("$room", row.RoomId);
            // A row that requires a kill starts inactive (0) and earns nothing here; every other
            // row starts active and earns at once.
            insert.Parameters.AddWithValue("$active", row.RequiresKill ? 0 : 1);
            insert.Parameters.AddWithValue("$state", state);
            // OR IGNORE makes this return 0 when source_key already exists, which sends the row to
            // the comparison below.
            if (insert.ExecuteNonQuery() > 0)
            {
                if (!row.RequiresKill) DungeonObligationLedger.Earn(db, tx, row, state);
                continue;
            }
            using var read = DbSql.Command(db, tx, "SELECT role_id,activated,state FROM dungeon_reward_obligation WHERE source_key=$key");
            read.Parameters.AddWithValue("$key", row.Key);
            using var existing = read.ExecuteReader();
            // A row requiring a kill may match either stored activation value; only a row without
            // that requirement must already be activated.
            if (!existing.Read() || existing.GetInt64(0) != row.RoleId ||
                (!row.RequiresKill && existing.GetInt64(1) != 1) ||
                !((byte[])existing[2]).AsSpan().SequenceEqual(state))
                throw new InvalidOperationException("Dungeon source was frozen with a different outcome.");
            // The reader is closed before the ledger check runs further commands on the same
            // connection.
            bool active = existing.GetInt64(1) == 1; existing.Close();
            // The issue transaction can commit and then lose only its acknowledgement: every retry
            // re-proves the same exact, already-present earn leg instead of treating its atomic
            // second phase as a duplicate and leaving the player's wallet behind.
            if (active) DungeonObligationLedger.VerifyEarned(db, tx, row);
        }
        // Counts every supplied row, including rows that were already present.
        return frozen.Length;
    }
}
