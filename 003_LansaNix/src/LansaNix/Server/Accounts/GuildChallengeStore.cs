/*
 * Reads and writes guild challenge state and clear records by passing GuildChallengeReadPlan or
 * write-plan objects to the shared AccountStore. Each read builds a plan whose kind picks the
 * query. Slots that a kind does not use are filled with zeros, a null difficulty or an empty id.
 * Reads run synchronously, except PendingAsync. Enlist methods add writes to a caller's
 * RoleItemPlanBuilder so they commit together with other changes, while Save wraps a single state
 * write in its own builder and commit.
 */
namespace LansaNix.Server.Accounts;

using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

public sealed class GuildChallengeStore
{
    private readonly AccountStore _accounts;
    public GuildChallengeStore(AccountStore accounts) => _accounts = accounts;

    public GuildChallengeService.GuildState Load(long guild)
        => _accounts.ReadSync<GuildChallengeService.GuildState>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.State, guild, 0, 0, null, ""));
    /// <summary>
    /// SingleOrDefault returns null when no clear has this id and throws if the read returns more
    /// than one row for it.
    /// </summary>
    public GuildChallengeService.Clear? LoadClear(string id)
        => _accounts.ReadSync<List<GuildChallengeService.Clear>>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.Clear, 0, 0, 0, null, id)).SingleOrDefault();
    public async Task<IReadOnlyList<GuildChallengeService.Clear>> PendingAsync()
        => await _accounts.ReadAsync<List<GuildChallengeService.Clear>>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.Pending, 0, 0, 0, null, ""));
    public IReadOnlyList<GuildChallengeService.Clear> Pending()
        => _accounts.ReadSync<List<GuildChallengeService.Clear>>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.Pending, 0, 0, 0, null, ""));
    public IReadOnlyList<GuildChallengeService.Clear> Clears(long guild, int season, long cycle, int? difficulty = null)
        => _accounts.ReadSync<List<GuildChallengeService.Clear>>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.Occurrence, guild, season, cycle, difficulty, ""));
    internal IReadOnlyList<GuildChallengeService.Clear> Clears()
        => _accounts.ReadSync<List<GuildChallengeService.Clear>>(new GuildChallengeReadPlan(
            GuildChallengeReadKind.AllClears, 0, 0, 0, null, ""));

    internal void EnlistState(
        long guild, GuildChallengeService.GuildState state, RoleItemPlanBuilder transaction)
        => transaction.Add(new GuildChallengeStatePlan(guild, state));

    internal void EnlistClear(GuildChallengeService.Clear clear, RoleItemPlanBuilder transaction)
        => transaction.Add(new GuildChallengeClearPlan(clear));

    /// <summary>
    /// Commits at once under the "guild-challenge/save-state" label; a caller that needs the state
    /// written alongside other changes uses EnlistState with its own builder instead.
    /// </summary>
    public void Save(long guild, GuildChallengeService.GuildState state)
    {
        var transaction = new RoleItemPlanBuilder(_accounts);
        EnlistState(guild, state, transaction);
        transaction.Commit(_accounts, "guild-challenge/save-state");
    }
}
