/*
 * Tracks a role's Growth Classroom state. Load reads the stored protobuf blob into the session,
 * and SyncAsync sends a snapshot rebuilt from delivered growth-class tasks on login or when the
 * task service asks for it. ClaimAsync checks a rank claim under the character lock.
 * CommitClaimAsync then resolves the reward group, falls back to FixedAward when resolution fails,
 * and stores the claimed flag together with the grants. A GM command lets testers deliver module
 * quests and print the snapshot.
 */
using LansaNix.Server.Data;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;
using Google.Protobuf;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>CD13E Growth Classroom: module task progress and unlocked stages are synced to the client, and rank
/// rewards are claimed against the BecomeStrongerRankConfig ladder. A claim's group resolves through the award
/// engine with a fixed-item fallback.</summary>
public sealed class GrowthClassService
{
    /// <summary>
    /// Message ids: Sync tags the snapshot push and GetRankReward tags the claim response.
    /// </summary>
    public const uint Sync = 5045, GetRankReward = 33830;
    private readonly GameData _data;
    private readonly TaskService _tasks;
    private readonly CharacterService _character;
    private readonly AwardService _awards;
    private readonly FunctionService _functions;
    private readonly RoleStore _roles;
    private readonly ILogger<GrowthClassService> _log;
    /// <summary>
    /// Filled lazily on first use by Ranks and kept for the life of the service; table changes
    /// after that are not seen.
    /// </summary>
    private List<(int Id, long Value, long Group)>? _ranks;

    public GrowthClassService(GameData data, TaskService tasks, CharacterService character,
        AwardService awards, FunctionService functions, RoleStore roles, GmCommands gm, ILogger<GrowthClassService> log)
    {
        _data = data;
        _tasks = tasks;
        _character = character;
        _awards = awards;
        _functions = functions;
        _roles = roles;
        _log = log;
        // Lets the task service push a fresh snapshot whenever task state changes.
        tasks.SyncGrowthClass = SyncAsync;
        // QA: "done <module> <stage>" completes and delivers every module quest through the stage.
        gm.Register("growthclass", "done <module> <stage> | info (Growth Classroom test aid: deliver a module's quests through a stage)", GmAsync);
    }

    /// <summary>
    /// Flattens rows stored either as arrays or as single objects, drops entries whose _iID is not
    /// positive, and sorts by id so that list order is the ladder order ClaimAsync sums over.
    /// </summary>
    private List<(int Id, long Value, long Group)> Ranks() => _ranks ??= _data.Table("BecomeStrongerRankConfig").Values
        .SelectMany(v => v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToArray() : new[] { v })
        .Where(r => r.ValueKind == JsonValueKind.Object && GameData.Int(r, "_iID") > 0)
        .Select(r => ((int)GameData.Int(r, "_iID"), GameData.Int(r, "_iStandard"), GameData.Int(r, "_iReward")))
        .OrderBy(r => r.Item1).ToList();

    public void Load(GameSession s)
    {
        var blob = _roles.LoadGrowthClass(s.Role.Id);
        // A missing or empty blob starts the role with an empty state rather than failing to
        // parse.
        s.GrowthClass = blob is { Length: > 0 } ? DBGrowthClassInfo.Parser.ParseFrom(blob) : new DBGrowthClassInfo();
    }

    public Task LoginAsync(GameSession s) => SyncAsync(s);

    /// <summary>
    /// Sends nothing until both Load and task loading have set their session state.
    /// </summary>
    private Task SyncAsync(GameSession s)
        => s.GrowthClass is not null && s.Tasks is not null ? CharacterService.SyncAsync(s, Sync, Build(s)) : Task.CompletedTask;

    private DBGrowthClassInfo Build(GameSession s)
    {
        var info = new DBGrowthClassInfo();
        // Only the claimed-rank flags come from stored state; every other field is recomputed.
        foreach (var (id, v) in s.GrowthClass!.RankReward) info.RankReward[id] = v;
        var progress = 0;
        // Modules are taken from the task table itself and visited in ascending order, and each
        // one counts only its delivered tasks.
        foreach (var module in _tasks.GrowthClassTasks().Values.Select(t => t.Module).Distinct().Order())
        {
            var done = _tasks.GrowthClassTasks().Count(t => t.Value.Module == module && TaskService.IsDelivered(s, t.Key));
            info.ModuleTaskCompleteNum[(int)module] = done;
            info.ModuleUnlockedStage[(int)module] = _tasks.GrowthStage(s, module);
            progress += done;
        }
        // The rank progress is the total of delivered growth-class tasks across all modules, the
        // same figure Progress returns.
        info.RankProgress = progress;
        return info;
    }

    private int Progress(GameSession s) => _tasks.GrowthClassTasks().Keys.Count(id => TaskService.IsDelivered(s, id));

    public async System.Threading.Tasks.Task ClaimAsync(GameSession s, GrowthClassGetRankRewardReq req)
    {
        int result;
        // Validation and commit share the lock so that two concurrent claims cannot both see the
        // rank as unclaimed.
        using (await CharacterService.Lock(s))
        {
            var index = Ranks().FindIndex(r => r.Id == req.RankId);
            // The checks run in order and the first failure sets the result code. The threshold is
            // cumulative: with standards 5, 10 and 15, claiming the second rank needs 5 + 10 = 15
            // delivered tasks.
            result = s.GrowthClass is null || s.Tasks is null ? 24
                : !_functions.IsOpen(s, 48) ? 2057
                : index < 0 ? 2061
                : s.GrowthClass!.RankReward.GetValueOrDefault(req.RankId) == 1 ? 2062
                : Ranks().Take(index + 1).Sum(r => r.Value) > Progress(s) ? 3900
                : await CommitClaimAsync(s, req.RankId, Ranks()[index].Group);
        }
        // The snapshot is sent after the lock is released and on failure as well as success, so
        // the client can resync.
        await SyncAsync(s);
        await s.SendGameAsync(GetRankReward, new GrowthClassGetRankRewardRsp { Result = result, RankId = req.RankId });
    }

    private async Task<int> CommitClaimAsync(GameSession s, int rank, long group)
    {
        var role = s.Role.Id;
        // The claim is marked on a clone and serialized first. Session state is replaced only
        // after the save succeeds, so a failed grant leaves the live state unclaimed.
        var rewarded = s.GrowthClass!.Clone();
        rewarded.RankReward[rank] = 1;
        var blob = rewarded.ToByteArray();
        // The playbook id, when the session holds season info, selects per-playbook award columns.
        var book = (s.Synced.GetValueOrDefault(5021u) as DBSeasonInfo)?.Current?.PlayBookId;
        AwardPlan plan;
        try { plan = _awards.Resolve(s, group, book); }
        catch (AwardConditionException) { return 156; }
        // A group that cannot be resolved pays the fixed items of its own Award rows; a resolvable plan is
        // never bypassed.
        catch (AwardResolutionException ex) when (FixedAward(group, book) is { } fallback)
        {
            _log.LogInformation("Growth Classroom rank {Rank} pays the fixed items of its award: {Reason}", rank, ex.Message);
            plan = fallback;
        }
        catch (AwardResolutionException ex)
        {
            _log.LogWarning("Growth Classroom rank {Rank} reward unresolved for {Role}: {Reason}", rank, role, ex.Message);
            return 2061;
        }
        try
        {
            // A plan with no grants has nothing to apply, so the blob is saved directly outside
            // any transaction.
            if (plan.Grants.Count == 0)
            {
                _roles.SaveGrowthClass(role, blob);
                s.GrowthClass = rewarded;
                _log.LogInformation("{Name} claims Growth Classroom rank {Rank} reward", s.Role.Name, rank);
                return 0;
            }
            // The points blob commits inside the transaction that applies the grants — a claim must never
            // pay out points that a failed grant fails to record.
            var claimed = await _character.ApplyAwardAsync(s, plan, 0, null, null, null, manifestType: 1,
                persist: tx => _roles.SaveGrowthClass(role, blob, tx),
                committed: () => s.GrowthClass = rewarded,
                ownedAward: new("cd13e/growthclass-award", $"growthclass/{role}/{rank}", new { source = 1, id = rank, group, award = plan.AwardId }));
            if (claimed) _log.LogInformation("{Name} claims Growth Classroom rank {Rank} reward", s.Role.Name, rank);
            return claimed ? 0 : 24;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation propagates to the caller; any other failure becomes a generic result
            // code and leaves the claim unrecorded.
            _log.LogError(ex, "Growth Classroom rank {Rank} reward failed for {Role}", rank, role);
            return 24;
        }
    }

    /// <summary>The point-type 0 rows keep their fixed item grants.</summary>
    private AwardPlan? FixedAward(long group, int? playBook)
    {
        // Only groups whose type is 0 qualify; any other type or a missing row gives no fallback.
        if (_data.Row("MultiverseGroupConfig", group) is not { } mvr || GameData.Int(mvr, "_itype") != 0) return null;
        // A positive per-playbook award id wins, and otherwise the default column is used.
        // Example: playbook 3 with _iValue_3 equal to 0 uses _iValue_default.
        var award = playBook is > 0 && GameData.Int(mvr, $"_iValue_{playBook}") is long perBook and > 0
            ? perBook : GameData.Int(mvr, "_iValue_default");
        if (_data.Row("AwardConfig", award) is not { } row) return null;
        // The award must be one row with no drop pool, because only fixed item lists can be paid
        // without the engine.
        if (row.ValueKind != JsonValueKind.Array || row.GetArrayLength() != 1 || GameData.Int(row[0], "_iDropPool") != 0)
            return null;
        if (!row[0].TryGetProperty("_kAward", out var kAward) || kAward.ValueKind != JsonValueKind.Array) return null;
        var grants = new List<AwardGrant>();
        foreach (var g in kAward.EnumerateArray())
        {
            // Each entry must be [itemId, num, op] with a positive count, op 0 or 1, and an
            // existing item. A single bad entry rejects the whole fallback rather than paying part
            // of it.
            if (g.ValueKind != JsonValueKind.Array || g.GetArrayLength() != 3
                || !g[0].TryGetInt32(out var itemId) || !g[1].TryGetInt32(out var num)
                || !g[2].TryGetInt32(out var op) || op is < 0 or > 1 || num <= 0
                || _data.Row("ItemConfig", itemId) is null) return null;
            grants.Add(new AwardGrant(itemId, num, op, 0));
        }
        // An empty item list gives null, so the claim fails instead of being recorded with nothing
        // paid.
        return grants.Count > 0 ? new AwardPlan(group, award, grants) : null;
    }

    /// <summary>QA aid (not protocol).</summary>
    private async System.Threading.Tasks.Task GmAsync(GameSession s, string[] args)
    {
        string reply;
        if (s.GrowthClass is null || s.Tasks is null)
            reply = "No Growth Classroom state.";
        else if (args is ["done", var module, var stageArg] && long.TryParse(module, out var m) && int.TryParse(stageArg, out var stage))
        {
            // Covers every task of the module up to the given stage. Already delivered tasks are
            // skipped, but they still count in the reported total.
            var ids = _tasks.GrowthClassTasks().Where(t => t.Value.Module == m && t.Value.Rank <= stage)
                .Select(t => t.Key).Order().ToList();
            foreach (var id in ids.Where(id => !TaskService.IsDelivered(s, id))) await _tasks.GmAsync(s, "done", id);
            reply = $"Module {m} through stage {stage}: {ids.Count} quests delivered. {Describe(s)}";
        }
        else if (args is ["info"]) reply = Describe(s);
        else reply = "Usage: !growthclass done <module> <stage> | info";
        await GmCommands.ReplyAsync(s, reply);
    }

    private string Describe(GameSession s)
    {
        var info = Build(s);
        // Uses the same rebuilt snapshot the client receives, so the text matches what a sync
        // would send.
        return $"rankProgress {info.RankProgress}; stages {string.Join(", ", info.ModuleUnlockedStage.Select(m => $"{m.Key}:{m.Value} ({info.ModuleTaskCompleteNum[m.Key]} done)"))}; claimed [{string.Join(',', info.RankReward.Keys.Order())}]";
    }
}
