/*
 * Moves the territory wars realm from one season to the next in a single plan. It archives the
 * outgoing season's state under its epoch, then loads the incoming season's archive or uses the
 * fallback when there is none. It then deletes that archive row and writes the chosen state into
 * the single active territory_wars row. The plan declares revision writes on the realm state and
 * on both season entries, so all three owners change together.
 */
using Microsoft.Data.Sqlite;
using LansaNix.Server.Game;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class TerritoryWarsSeasonTransitionPlan(string oldEpoch, byte[] oldState, string nextEpoch, byte[] fallback) : DbPlan
{
    /// <summary>
    /// Both byte arrays are cloned at construction, so later changes to the caller's arrays do not
    /// alter what gets written.
    /// </summary>
    private readonly string _oldEpoch = oldEpoch, _nextEpoch = nextEpoch; private readonly byte[] _oldState = (byte[])oldState.Clone(), _fallback = (byte[])fallback.Clone();
    /// <summary>
    /// Size figure: 128 plus two bytes per epoch character plus both blob lengths. For example, two
    /// 6-character epochs with blobs of 1000 and 500 bytes give 128+24+1500=1652.
    /// </summary>
    internal override int Bytes => 128 + (_oldEpoch.Length + _nextEpoch.Length) * sizeof(char) + _oldState.Length + _fallback.Length;
    internal override string Label => "territory/season-transition";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("realm", RealmStateKind.TerritoryWars, "state"),
         RevisionStore.Entity("territory_season", _oldEpoch, "state"),
         RevisionStore.Entity("territory_season", _nextEpoch, "state")];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using (var save = DbSql.Command(db, tx, "INSERT INTO territory_wars_seasons(epoch,state) VALUES($epoch,$state)\r\nON CONFLICT(epoch) DO UPDATE SET state=$state"))
        { save.Parameters.AddWithValue("$epoch", _oldEpoch); save.Parameters.AddWithValue("$state", _oldState); save.ExecuteNonQuery(); }
        byte[] next;
        using (var load = DbSql.Command(db, tx, "SELECT state FROM territory_wars_seasons WHERE epoch=$epoch"))
        {
            load.Parameters.AddWithValue("$epoch", _nextEpoch);
            // A stored archive is parsed as WorldState JSON and then re-serialized. A blob that
            // fails to parse, or that parses to null, throws instead of becoming active state.
            if (load.ExecuteScalar() is byte[] b)
            {
                TerritoryWarsService.WorldState parsed = System.Text.Json.JsonSerializer.Deserialize<TerritoryWarsService.WorldState>(b)
                    ?? throw new System.Text.Json.JsonException("Territory season archive is null.");
                next = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(parsed);
            }
            else next = _fallback;
        }
        // The incoming season's archive row is removed once it has been read, so a season has an
        // archive row only while it is not active.
        using (var remove = DbSql.Command(db, tx, "DELETE FROM territory_wars_seasons WHERE epoch=$epoch"))
        { remove.Parameters.AddWithValue("$epoch", _nextEpoch); remove.ExecuteNonQuery(); }
        using (var active = DbSql.Command(db, tx, "INSERT INTO territory_wars(id,state) VALUES(1,$state)\r\nON CONFLICT(id) DO UPDATE SET state=excluded.state"))
        { active.Parameters.AddWithValue("$state", next); active.ExecuteNonQuery(); }
        // A copy is returned even when next is the plan's own fallback array, so the caller never
        // holds the plan's internal buffer.
        return (byte[])next!.Clone();
    }
}
