/*
 * Maps one timed-battle obligation row between SQLite and a record. Reading, writing and the table
 * description share one column order, and the byte-array fields can be copied out or compared by
 * content.
 */
using System.Data;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record TimedBattleObligationRow(string SourceKey, long MatchId,
int Entry, long RoleId, byte[] Grants, byte[] Costs, byte[] NextState, byte[] Result)
    : IRoleObligationRow<TimedBattleObligationRow>
{
    /// <summary>
    /// The order of this column list matches Read's ordinals and Values, so changing one means
    /// changing the others.
    /// </summary>
    public static RoleObligationTable Table { get; } = new(
        "timed_battle_obligation", "timed_battle_obligation", "role_id",
        ["source_key","match_id","entry","role_id","grants","costs","next_state","result"],
        "match_id,source_key", "timed-battle", "timed-battle/read-pending", "match_id");
    public static TimedBattleObligationRow Read(SqliteDataReader reader) => new(
        reader.GetString(0), reader.GetInt64(1), reader.GetInt32(2), reader.GetInt64(3),
        (byte[])reader.GetValue(4), (byte[])reader.GetValue(5), (byte[])reader.GetValue(6),
        (byte[])reader.GetValue(7));
    public object?[] Values() => [SourceKey,MatchId,Entry,RoleId,Grants,Costs,NextState,Result];
    /// <summary>
    /// Clones each array so the returned record shares no buffers with this one.
    /// </summary>
    public TimedBattleObligationRow Detach() => this with { Grants=(byte[])Grants.Clone(),
        Costs=(byte[])Costs.Clone(), NextState=(byte[])NextState.Clone(), Result=(byte[])Result.Clone() };
    /// <summary>
    /// Ignores SourceKey and compares the arrays by content, so equal bytes held in different
    /// arrays still match.
    /// </summary>
    public bool SameFrozen(TimedBattleObligationRow stored) => stored.RoleId==RoleId &&
        stored.MatchId==MatchId && stored.Entry==Entry && stored.Grants.AsSpan().SequenceEqual(Grants) &&
        stored.Costs.AsSpan().SequenceEqual(Costs) && stored.NextState.AsSpan().SequenceEqual(NextState) &&
        stored.Result.AsSpan().SequenceEqual(Result);
}
