namespace LansaNix.Server.Accounts.Persistence;

using System.Text.Json;

/// <summary>What to award and which role must receive it.</summary>
internal sealed record CasualBattleObligationRow(
    string SourceKey, long MatchId, long RoleId, byte[] Payout) : IRoleObligationRow<CasualBattleObligationRow>
{
    /// <summary>Table schema of the obligation rows.</summary>
    public static RoleObligationTable Table { get; } = new(
        "casual_battle_obligation", "casual_battle_obligation",
        "role_id",
        ["source_key", "match_id", "role_id", "payout"], "match_id,source_key",
        "casual-battle", "casual-battle/read-obligations", "match_id");
    /// <summary>Reads one row as stored.</summary>
    public static CasualBattleObligationRow Read(Microsoft.Data.Sqlite.SqliteDataReader reader) => new(
        reader.GetString(0), reader.GetInt64(1), reader.GetInt64(2), (byte[])reader.GetValue(3));

    /// <summary>
    /// Order matches the column list in Table.
    /// </summary>
    public object[] Values() => [SourceKey, MatchId, RoleId, Payout];
    /// <summary>Detaches the reader's byte array before an async read can reuse it.</summary>
    public CasualBattleObligationRow Detach() => this with { Payout = (byte[])Payout.Clone() };
    /// <summary>The role and payload must be identical; the delivered column is ignored.</summary>
    public bool SameFrozen(CasualBattleObligationRow stored) => stored.RoleId == RoleId &&
                                                                stored.Payout.AsSpan().SequenceEqual(Payout);
}
