/*
 * Holds the database plans for rows in dungeon_reward_obligation, each running one step against a
 * SQLite connection and an optional transaction. A row starts prepared (activated=0), becomes
 * activated when the room's terminal kill is recorded, and is then completed once per source key.
 * Prepared rows can only be removed while no row of the room is activated. The read plans return
 * decoded pending obligations or probe whether a room is activated.
 */
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;
using System.Collections.Generic;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Returns undecided obligations. A room of 0 means "select by role", and only activated rows are
/// returned. Any other room selects by room and ignores the role, and prepared rows are included
/// only when includePrepared is true.
/// </summary>
internal sealed class DungeonObligationReadPlan(long role, long room = 0, bool includePrepared = false) : DbReadPlan<List<DungeonRewardObligation>>
{
    private readonly long _role = role;
    private readonly long _room = room;
    private readonly bool _includePrepared = includePrepared;

    internal override int Bytes => 256;
    internal override string Label => "dungeon-obligation/pending";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The SQL shape follows the same room and flag checks as the parameter binding below.
        // Every branch orders by rowid, so callers get a stable order.
        using var cmd = DbSql.Command(db, tx, _room == 0
            ? "SELECT state FROM dungeon_reward_obligation WHERE role_id=$role AND completed=0 AND activated=1 ORDER BY rowid"
            : _includePrepared
                ? "SELECT state FROM dungeon_reward_obligation WHERE room_id=$room AND completed=0 ORDER BY rowid"
                : "SELECT state FROM dungeon_reward_obligation WHERE room_id=$room AND completed=0 AND activated=1 ORDER BY rowid");
        // Exactly one parameter is bound, matching the only placeholder in the chosen query.
        if (_room == 0) cmd.Parameters.AddWithValue("$role", _role); else cmd.Parameters.AddWithValue("$room", _room);
        using var reader = cmd.ExecuteReader();
        var list = new List<DungeonRewardObligation>();
        while (reader.Read())
            list.Add(EconomyDungeonPending.Decode((byte[])reader[0]));
        return list;
    }
}

/// <summary>
/// Reports whether any row of the room is activated, whether or not it is completed.
/// </summary>
internal sealed class DungeonObligationActivatedReadPlan(long roomId) : DbReadPlan<bool>
{
    private readonly long _roomId = roomId;

    internal override int Bytes => 128;
    internal override string Label => "dungeon-obligation/activated";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var cmd = DbSql.Command(
            db,
            tx,
            "SELECT 1 FROM dungeon_reward_obligation WHERE room_id=$room AND activated=1 LIMIT 1");
        cmd.Parameters.AddWithValue("$room", _roomId);
        // ExecuteScalar yields null when LIMIT 1 finds no row, so a non-null result means true.
        return cmd.ExecuteScalar() != null;
    }
}

/// <summary>
/// Activates every prepared row of a room at its terminal kill and records each one through
/// DungeonObligationLedger.Earn. It requires that all rows are checked before any is updated.
/// </summary>
internal sealed class DungeonObligationActivatePlan(long roomId, string killSourceKey) : DbPlan
{
    private readonly long _roomId = roomId;
    private readonly string _killSourceKey = killSourceKey;

    internal long RoomId => _roomId;
    internal string KillSourceKey => _killSourceKey;
    /// <summary>
    /// Size estimate of two bytes per key character. For example, a 10-character key gives 256 + 20
    /// = 276.
    /// </summary>
    internal override int Bytes => 256 + (_killSourceKey.Length * 2);
    internal override string Label => "dungeon-obligation/activate";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var select = DbSql.Command(
            db,
            tx,
            "SELECT source_key,state,activated,completed FROM dungeon_reward_obligation WHERE room_id=$room ORDER BY source_key");
        select.Parameters.AddWithValue("$room", _roomId);
        using var reader = select.ExecuteReader();
        var rows = new List<(string SourceKey, byte[] Bytes, DungeonRewardObligation Obligation)>();
        while (reader.Read())
        {
            byte[] bytes = (byte[])reader[1];
            var obligation = EconomyDungeonPending.Decode(bytes);
            // A row that is already activated or completed, or whose decoded state disagrees with
            // this room, this kill source or its own source_key column, throws. This happens
            // before any update, so activation never runs on part of a mismatched room.
            if (reader.GetInt64(2) != 0 || reader.GetInt64(3) != 0 || !obligation.RequiresKill
                || obligation.RoomId != _roomId || obligation.KillSourceKey != _killSourceKey
                || obligation.Key != reader.GetString(0))
                throw new InvalidOperationException("Dungeon activation did not match its prepared kill source.");
            rows.Add((reader.GetString(0), bytes, obligation));
        }
        // The reader is closed so that all reads finish before the update commands run on the same
        // connection.
        reader.Close();
        // A room with no rows at all throws rather than silently activating nothing.
        if (rows.Count == 0)
            throw new InvalidOperationException("Terminal kill has no prepared dungeon recipients.");
        foreach (var row in rows)
        {
            using var update = DbSql.Command(
                db,
                tx,
                "UPDATE dungeon_reward_obligation SET activated=1 WHERE source_key=$key AND activated=0 AND completed=0");
            update.Parameters.AddWithValue("$key", row.SourceKey);
            // The update only matches a row that is still prepared and uncompleted. A count other
            // than 1 means the row changed after it was read.
            if (update.ExecuteNonQuery() != 1)
                throw new InvalidOperationException("Prepared dungeon recipient changed before terminal kill.");
            DungeonObligationLedger.Earn(db, tx, row.Obligation, row.Bytes);
        }
        return 1;
    }
}

/// <summary>
/// Removes obligations that were prepared for a room which never reached its
/// terminal kill. Activated rows are authoritative and must not be touched.
/// </summary>
internal sealed class DungeonObligationCancelPreparedPlan(long roomId) : DbPlan<int>
{
    private readonly long _roomId = roomId;

    internal override int Bytes => 128;
    internal override string Label => "dungeon-obligation/cancel-prepared";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var activeProbe = DbSql.Command(db, tx,
            "SELECT 1 FROM dungeon_reward_obligation WHERE room_id=$room AND activated=1 LIMIT 1");
        activeProbe.Parameters.AddWithValue("$room", _roomId);
        // If any row is already activated, nothing is deleted and 0 is returned. Otherwise the
        // result is the number of prepared rows removed.
        if (activeProbe.ExecuteScalar() != null) return 0;
        using var del = DbSql.Command(db, tx,
            "DELETE FROM dungeon_reward_obligation WHERE room_id=$room AND activated=0 AND completed=0");
        del.Parameters.AddWithValue("$room", _roomId);
        return del.ExecuteNonQuery();
    }
}

/// <summary>
/// Marks one activated, uncompleted obligation as completed. A second call with the same key, or a
/// key that was never activated, throws, so each obligation is consumed at most once.
/// </summary>
internal sealed class DungeonObligationCompletePlan(string key) : DbPlan
{
    private readonly string _key = key;

    internal string SourceKey => _key;
    internal override int Bytes => 128 + (_key.Length * 2);
    internal override string Label => "dungeon-obligation/complete";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var cmd = DbSql.Command(db, tx, "UPDATE dungeon_reward_obligation SET completed=1 WHERE source_key=$key AND activated=1 AND completed=0");
        cmd.Parameters.AddWithValue("$key", _key);
        int changed = cmd.ExecuteNonQuery();
        if (changed != 1) throw new InvalidOperationException("Dungeon obligation was already consumed or missing.");
        return 1;
    }
}
