/*
 * Keeps each role's life-job state, vigor restriction counters and a small JSON runtime record,
 * and answers the client requests that change them: switching jobs, learning recipes, collections
 * and drops, forging, gathering, using food or vigor potions, and picking or rerolling title
 * skills. Each mutating request takes CharacterService.Lock, clones the session's current objects,
 * stages its changes on the clones, and passes them to CommitAsync. CommitAsync writes the three
 * role blobs together with the item exchange, and only its commit callback swaps the clones into
 * the session before the client is resynced. Skills selected in title slots (SelectedSkills)
 * adjust vigor cost, duration, experience, drop chance, vigor limit and extra outputs. Gathering
 * runs in two steps: ResolveGather stages a result with byte snapshots, and CompleteGatherAsync
 * commits it only if the session still matches those snapshots.
 */
using System.Security.Cryptography;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using System.Buffers;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class LifeJobService
{
    /// <summary>
    /// Message numbers used both as reply ids for SendGameAsync and, for LifeSync and RestrictSync,
    /// as the keys under which the last synced copy is kept in s.Synced.
    /// </summary>
    public const uint LifeSync = 5010, RestrictSync = 5018, SwitchLife = 33501, ChooseTitle = 33502, RefreshTitle = 33503,
        StartForge = 33504, UpgradeTitle = 33505, StudyRecipe = 33506, StudyCollection = 33507, StudyDrop = 33508,
        CheckCollect = 33509, ForgeTime = 33510, ChooseTitleEx = 33511, RefreshTitleEx = 33512,
        HealthAll = 33513, HealthOne = 33514, HealthNotify = 33515;
        /// <summary>
        /// Sub-condition type that EarnedBy can evaluate itself against a staged life state; any
        /// other type sends the whole condition to FunctionService.
        /// </summary>
        private const int LifeLevelCondition = 11001;
    /// <summary>
    /// VigorId is the restriction row holding the vigor budget, VigorUsesId the row counting
    /// remaining potion uses for the day, and VigorCurrencyId the currency entry that Energy adds
    /// on top of the budget.
    /// </summary>
    public const int VigorId = 1004, VigorUsesId = 1005, VigorCurrencyId = 407;

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly AwardService _awards;
    private readonly RoleStore _roles;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<LifeJobService> _log;

    /// <summary>
    /// Runs after load, job switches and experience gains, so newly reached levels unlock content
    /// inside the same staged clone. It only looks at current-season collections of active jobs
    /// with level above zero. A collection that is already learned only gets its free, earned drops
    /// unlocked; an unlearned one is learned when its condition is met, which also unlocks its
    /// drops through UnlockCollection.
    /// </summary>
    private void UnlockEarnedCollections(GameSession s, DBLifeJobInfo next)
    {
        foreach (JsonElement value in _data.Table("LifeCollectionConfig").Values)
        {
            LifeCollectionConfig collection = new(value);
            long job = collection.JobId;
            if (!Current(value) || !next.ActiveLifejob.Values.Contains(job) ||
                !next.LifeJobInfoMap.TryGetValue(job, out var detail) || detail.JobLevel <= 0)
                continue;
            if (detail.GatherInfo.ItemDetails.ContainsKey(collection.CollectionId))
                UnlockEarnedDrops(s, next, value);
            else if (EarnedBy(s, next, collection.Condition))
                UnlockCollection(s, next, value);
        }
    }

    /// <summary>
    /// Drops that carry an unlock cost are skipped here and can only be bought through
    /// LearnDropAsync; free drops unlock once their condition is earned, marked with value 1 in
    /// LifeJobUnLockDrop.
    /// </summary>
    private void UnlockEarnedDrops(GameSession s, DBLifeJobInfo next, JsonElement collection)
    {
        foreach (long dropId in new LifeCollectionConfig(collection).DropId)
        {
            if (next.LifeJobUnLockDrop.ContainsKey(dropId)) continue;
            if (_data.Row("LifeDropConfig", dropId) is not { } row) continue;
            if (Costs(row, "_kUnlockcost").Count != 0) continue;
            LifeDropConfig drop = new(row);
            if (EarnedBy(s, next, drop.Condition)) next.LifeJobUnLockDrop[dropId] = 1;
        }
    }

    /// <summary>
    /// Checks a condition against the staged life state instead of the session, so levels gained in
    /// the clone count before they are committed. Condition 0 is always met. Example:
    /// sub-conditions with data [LifeLevelCondition, 3, 10] and [LifeLevelCondition, 4, 5] pass
    /// only if job 3 is active at level 10 or more and job 4 is active at level 5 or more.
    /// </summary>
    private bool EarnedBy(GameSession s, DBLifeJobInfo next, long conditionId)
    {
        if (conditionId == 0) return true;
        // When the condition has no sub-condition array, FunctionService decides on the session
        // state.
        var list = LCConditionList.Get(_data, conditionId)?.SubConditionList;
        if (list is not { ValueKind: JsonValueKind.Array })
            return _functions.ConditionMet(s, conditionId);
        var jobs = new List<(long Job, long Level)>();
        foreach (var element in list.Value.EnumerateArray())
        {
            var condition = new LCConditionList(element);
            var values = condition.Data;
            // One sub-condition of another type, with fewer than three data values, or marked
            // inverse makes FunctionService judge the whole condition, not only that part.
            if (values.Length < 3 || values[0] != LifeLevelCondition || condition.Inverse)
                return _functions.ConditionMet(s, conditionId);
            jobs.Add((values[1], values[2]));
        }
        // An empty sub-condition array leaves the list empty, and All then returns true.
        return jobs.All(condition => next.ActiveLifejob.Values.Contains(condition.Job) &&
            next.LifeJobInfoMap.TryGetValue(condition.Job, out var detail) && detail.JobLevel >= condition.Level);
    }

    /// <summary>
    /// Optional note source; while it is null, ResolveGather produces no note and
    /// CompleteGatherAsync spends none.
    /// </summary>
    internal ExplorationNoteDrops? ExplorationNotes { get; set; }
    /// <summary>
    /// Pending forge attempt per session, written by ForgeTimeAsync and read by ForgeAsync; it is
    /// removed on a successful forge, a job switch, a new timing request, or when the session
    /// leaves the scene.
    /// </summary>
    private readonly Dictionary<GameSession, ForgeAttempt> _forging = [];
    /// <summary>
    /// Callbacks that replace restriction rows only in the copy sent to the client by RestrictView;
    /// their results are never persisted.
    /// </summary>
    public List<Func<GameSession,RestrictInfo?>> ProjectedRestrictions { get; } = [];

    public LifeJobService(GameData data, CharacterService character, FunctionService functions,
        SeasonService seasons, AwardService awards, RoleStore roles, GameLoop loop, TimeProvider clock,
        SceneService scene, ILogger<LifeJobService> log)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _seasons = seasons;
        _awards = awards;
        _roles = roles;
        _loop = loop;
        _clock = clock;
        _log = log;
        // Hooks into CharacterService: item use is routed here, state changes may resend vigor,
        // food bonuses are added as extra attributes, progression changes re-run job level-ups,
        // and leaving a scene drops the pending forge.
        character.LifeItemUse = UseLifeItemAsync;
        character.StateChanged.Add(SyncVigorChange);
        character.ExtraAttributes.Add(FoodAttributes);
        character.ProgressHandlers.Add(OnLevelChangedAsync);
        scene.Leaving.Add(CancelAsync);
    }

    /// <summary>
    /// Reads the three blobs, starting from empty objects for any that are missing, then seeds
    /// vigor rows, applies day and season resets, fills job rows and title slots and unlocks earned
    /// collections. A transaction is written only when the resulting bytes differ from what was
    /// stored; otherwise the objects go straight into the session.
    /// </summary>
    public async Task LoadAsync(GameSession s)
    {
        long id = s.Role.Id;
        byte[]? storedLife = _roles.LoadLifeJob(id), storedRestrict = _roles.LoadLifeRestrict(id), storedRuntime = _roles.LoadLifeRuntime(id);
        DBLifeJobInfo life = storedLife is null ? new() : DBLifeJobInfo.Parser.ParseFrom(storedLife);
        DBRestrictInfo restriction = storedRestrict is null ? new() : DBRestrictInfo.Parser.ParseFrom(storedRestrict);
        // The runtime record is JSON, unlike the two protobuf blobs; a JSON null also falls back
        // to a fresh record.
        RuntimeState runtime = storedRuntime is null ? new() : JsonSerializer.Deserialize<RuntimeState>(storedRuntime) ?? new();
        // A new vigor row starts at the PublicParamConfig value VitalityInitCount, 500 when
        // absent, with its recovery time set to now.
        if (!restriction.RestrictCount.ContainsKey(VigorId))
            restriction.RestrictCount[VigorId] = new RestrictInfo { Id = VigorId, Count = Param("VitalityInitCount", 500),
                LimitCount = RestrictMax(VigorId), LastRecoverTime = NowSeconds };
        // A new potion-use row starts full, with its count equal to its configured maximum.
        if (!restriction.RestrictCount.ContainsKey(VigorUsesId))
            restriction.RestrictCount[VigorUsesId] = new RestrictInfo { Id = VigorUsesId, Count = RestrictMax(VigorUsesId),
                LimitCount = RestrictMax(VigorUsesId) };
        Reconcile(life, restriction, runtime);
        EnsureJobRows(life);
        NormalizeTitles(life);
        UnlockEarnedCollections(s, life);
        // The vigor limit is recomputed on every load because it depends on the currently selected
        // skills and title levels.
        restriction.RestrictCount[VigorId].LimitCount = VigorLimit(s, life);
        byte[] bytes = life.ToByteArray(), restrictBytes = restriction.ToByteArray(), runtimeBytes = JsonSerializer.SerializeToUtf8Bytes(runtime);
        // A missing stored blob is compared as an empty byte sequence, so a reconciled state that
        // no longer matches storage is written back.
        if (!bytes.AsSpan().SequenceEqual(storedLife ?? []) || !restrictBytes.AsSpan().SequenceEqual(storedRestrict ?? []) ||
            !runtimeBytes.AsSpan().SequenceEqual(storedRuntime ?? []))
        {
            var plan = _roles.NewTransaction();
            plan.ItemDelta(id, s.Items, s.Items);
            plan.RoleBlob(id, "lifejob", bytes);
            plan.RoleBlob(id, "life_restrict", restrictBytes);
            plan.RoleBlob(id, "life_runtime", runtimeBytes);
            // The economy record carries SHA-256 digests of the three blobs plus the main
            // counters, so the stored state can be matched to this reconcile entry.
            plan.WithEconomy(_character.ProgressionEconomy(s, "cd13c/life-login-reconcile", [], [],
                new { life = Convert.ToHexString(SHA256.HashData(bytes)),
                    restrict = Convert.ToHexString(SHA256.HashData(restrictBytes)),
                    runtime = Convert.ToHexString(SHA256.HashData(runtimeBytes)),
                    vigor = restriction.RestrictCount[VigorId].Count,
                    uses = restriction.RestrictCount[VigorUsesId].Count,
                    energySpent = runtime.EnergySpent, energyDay = runtime.EnergyDay,
                    potionDay = runtime.PotionDay, foodBook = runtime.FoodBook }));
            // Session fields are assigned inside the commit callback, so a failed commit leaves
            // the session without loaded life state.
            await _roles.CommitAsync(plan, "life/load", _ =>
            {
                s.LifeJob = life;
                s.Restrictions = restriction;
                s.LifeRuntime = runtime;
            });
        }
        else
        {
            s.LifeJob = life;
            s.Restrictions = restriction;
            s.LifeRuntime = runtime;
        }
    }

    /// <summary>
    /// Loads only when the session has no life state yet, then sends the restriction and life syncs
    /// followed by the vigor cost table.
    /// </summary>
    public async Task LoginAsync(GameSession s)
    {
        if (s.LifeJob is null) await LoadAsync(s);
        await SyncAsync(s);
        await HealthAsync(s);
    }

    /// <summary>
    /// Returns -1 when there is no life state, the job is not in an active slot, or it has no
    /// detail row; otherwise the stored level, which may be 0, and callers such as DefinitionError
    /// treat only negative values as inactive.
    /// </summary>
    public static long ActiveLevel(GameSession s, long job)
    {
        var life = s.LifeJob;
        return life is not null && life.ActiveLifejob.Values.Contains(job) &&
            life.LifeJobInfoMap.TryGetValue(job, out var detail) ? detail.JobLevel : -1;
    }
    private long NowSeconds => _clock.GetUtcNow().ToUnixTimeSeconds();
    private long Today => Day(_clock.GetLocalNow().DateTime);
    /// <summary>
    /// Days are shifted back five hours before taking the date, so a game day starts at 05:00; for
    /// example 04:30 still counts as the previous day.
    /// </summary>
    private static long Day(DateTime now) => DateOnly.FromDateTime(now.AddHours(-5)).DayNumber;
    /// <summary>
    /// Only the vigor restriction reports a daily amount, and only while the stored EnergyDay is
    /// today; this helper reads DateTime.Now rather than the injected clock.
    /// </summary>
    public static long DailyEnergyUsed(GameSession s, long restriction) =>
        restriction == VigorId && s.LifeRuntime.EnergyDay == Day(DateTime.Now) ? s.LifeRuntime.EnergySpent : 0;
    /// <summary>
    /// Falls back when the parameter row is missing or its value is not a number.
    /// </summary>
    private long Param(string name, long fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(name, out var value) ?
        (long)(GameData.Number(value) ?? fallback) : fallback;
    /// <summary>
    /// A missing RestrictConfig row gives a maximum of 0.
    /// </summary>
    private long RestrictMax(int id) => _data.Row("RestrictConfig", id) is { } row ? GameData.Int(row, "_iMaxRestrictNum") : 0;
    /// <summary>
    /// Staged work gets its own runtime record so the session's copy is only replaced after a
    /// commit.
    /// </summary>
    private static RuntimeState Copy(RuntimeState r) => new()
    {
        EnergyDay = r.EnergyDay, EnergySpent = r.EnergySpent, PotionDay = r.PotionDay, FoodBook = r.FoodBook
    };
    /// <summary>
    /// Applies resets to staged objects: a new day clears spent energy, a new potion day refills
    /// potion uses to their maximum, and a change of season (PlayBook) clears magic food counts and
    /// resets titles. A FoodBook of 0 means no season was recorded yet, so no reset happens on that
    /// first pass; the current PlayBook is recorded either way.
    /// </summary>
    private void Reconcile(DBLifeJobInfo life, DBRestrictInfo restrict, RuntimeState runtime)
    {
        if (runtime.EnergyDay != Today)
        {
            runtime.EnergyDay = Today;
            runtime.EnergySpent = 0;
        }
        if (runtime.PotionDay != Today)
        {
            runtime.PotionDay = Today;
            if (restrict.RestrictCount.TryGetValue(VigorUsesId, out var uses))
            {
                uses.Count = RestrictMax(VigorUsesId);
                uses.LastRecoverTime = NowSeconds;
            }
        }
        // On a season change each learned job's title falls back to level 1 with no slots;
        // NormalizeTitles, which callers run after this, offers the slots again.
        if (runtime.FoodBook != 0 && runtime.FoodBook != _seasons.PlayBook)
        {
            life.MagicFoodTimes.Clear();
            foreach (var job in life.LifeJobInfoMap.Values.Where(j => j.JobLevel > 0))
                job.TitleInfo = new LifeJobTitleInfo { JobLevel = 1 };
        }
        runtime.FoodBook = _seasons.PlayBook;
    }

    /// <summary>
    /// Builds the client copy from a clone: vigor is shown as Energy, which includes the vigor
    /// currency, and projected rows overwrite or add entries without touching session state.
    /// </summary>
    private DBRestrictInfo RestrictView(GameSession s)
    {
        var view = s.Restrictions!.Clone();
        if (view.RestrictCount.TryGetValue(VigorId, out var vigor)) vigor.Count = Energy(s);
        foreach (var projection in ProjectedRestrictions)
            if (projection(s) is { } projected) view.RestrictCount[projected.Id] = projected;
        return view;
    }
    /// <summary>
    /// Does nothing while restrictions are not loaded.
    /// </summary>
    public Task SyncRestrictionsAsync(GameSession s) => s.Restrictions is { } restrict ?
        CharacterService.SyncAsync(s, RestrictSync, RestrictView(s)) : Task.CompletedTask;
    /// <summary>
    /// Resends restrictions only when they were synced before and the vigor shown last time no
    /// longer equals Energy, such as after the vigor currency changes; the send is not awaited.
    /// </summary>
    private void SyncVigorChange(GameSession s)
    {
        if (s.Restrictions is not null &&
            s.Synced.GetValueOrDefault(RestrictSync) is DBRestrictInfo synced &&
            synced.RestrictCount.GetValueOrDefault(VigorId)?.Count != Energy(s))
            _ = SyncRestrictionsAsync(s);
    }
    /// <summary>
    /// Sends restrictions, then the life state. When the job map gained keys that the previously
    /// synced copy lacks, that copy is removed so the next life sync is not computed against it.
    /// </summary>
    private async Task SyncAsync(GameSession s)
    {
        await CharacterService.SyncAsync(s, RestrictSync, RestrictView(s));
        if (s.Synced.GetValueOrDefault(LifeSync) is DBLifeJobInfo before && s.LifeJob!.LifeJobInfoMap.Keys.Any(id =>
            !before.LifeJobInfoMap.ContainsKey(id)))
            s.Synced.Remove(LifeSync);
        await CharacterService.SyncAsync(s, LifeSync, s.LifeJob!.Clone(), PrepareWire);
    }
    /// <summary>Adds a deleted type-zero row to each empty section of a full sync.</summary>
    private static void PrepareWire(Google.Protobuf.IMessage message)
    {
        // Other message types and partial increments pass through unchanged.
        if (message is not DBLifeJobInfoIncrement life || !life.SyncAllMark) return;
        if (life.ActiveLifejob.Count == 0)
            life.ActiveLifejob[0] = new DBLifeJobInfoIncrement.Types.activeLifejobFieldIncrement { Del = true };
        if (life.LifeJobInfoMap.Count == 0)
            life.LifeJobInfoMap[0] = new DBLifeJobInfoIncrement.Types.lifeJobInfoMapFieldIncrement { Del = true };
        if (life.LifeJobUnLockDrop.Count == 0)
            life.LifeJobUnLockDrop[0] = new DBLifeJobInfoIncrement.Types.lifeJobUnLockDropFieldIncrement { Del = true };
    }
    /// <summary>
    /// A config row applies when it lists no seasons, lists 0, or lists the current PlayBook; for
    /// example [0] or [] always applies, while [2, 3] applies only in seasons 2 and 3.
    /// </summary>
    private bool Current(JsonElement row)
    {
        var active = Numbers(row, "_kMultiverseArray");
        return active.Length == 0 || active.Contains(0) || active.Contains(_seasons.PlayBook);
    }
    /// <summary>
    /// A missing or non-array field gives an empty array, and a non-numeric element becomes 0.
    /// </summary>
    private static long[] Numbers(JsonElement row, string field) => row.TryGetProperty(field, out var values)
        && values.ValueKind == JsonValueKind.Array ? values.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];
    /// <summary>
    /// Reads entry and count pairs and multiplies each count by count inside checked arithmetic, so
    /// an overflow throws; for example a pair (5, 3) with count 4 gives (5, 12).
    /// </summary>
    private static List<(int Entry, long Count)> Costs(JsonElement row, string field, int count = 1) =>
        GameData.Pairs(row, field).Select(p => checked(((int)p.Key, (long)p.Value * count))).ToList();
    /// <summary>
    /// Sends the vigor cost of every current collection and formula, computed with the selected
    /// skills. When a request is given, Type 0 selects the forge table and Type 1 the collect
    /// table, and an unknown type or an id missing from that table sets result 6606; the full table
    /// is sent either way.
    /// </summary>
    public Task HealthAsync(GameSession s, GetHealthCostReq? req = null, int error = 0)
    {
        var msg = new GetHealthCostNtf { Result = error };
        foreach (var row in _data.Table("LifeCollectionConfig").Values.Where(Current))
            msg.CollectHealthCost[(int)GameData.Int(row, "_iCollectionId")] = VigorCost(s, row, false);
        foreach (var row in _data.Table("LifeFormulaConfig").Values.Where(Current))
            msg.ForgeHealthCost[(int)GameData.Int(row, "_iFormulaId")] = VigorCost(s, row, true);
        if (req is not null &&
            (req.Type is not (0 or 1) || !(req.Type == 0 ? msg.ForgeHealthCost : msg.CollectHealthCost).ContainsKey(req.Id)))
            msg.Result = 6606;
        return s.SendGameAsync(HealthNotify, msg);
    }

    /// <summary>
    /// Replies with result 28 in the response type that matches each request id; health ids get the
    /// full cost table, and any other id gets a FinishLifeJobGameResp.
    /// </summary>
    public Task RejectUnloadedAsync(GameSession s, uint message)
    {
        if (message is HealthAll or HealthOne or HealthNotify) return HealthAsync(s, error: 28);
        return s.SendGameAsync(message, (Google.Protobuf.IMessage)(message switch
        {
            SwitchLife => new SwitchLifeJobResp { Result = 28 },
            ChooseTitle => new ChooseTitlePointResp { Result = 28 },
            RefreshTitle => new RefreshTitlePointResp { Result = 28 },
            StartForge => new StartForgeResp { Result = 28 },
            UpgradeTitle => new UpGradeJobTileResp { Result = 28 },
            StudyRecipe => new StudyRecipeResp { Result = 28 },
            StudyCollection => new StudyCollectionResp { Result = 28 },
            StudyDrop => new StudyCollectionDropResp { Result = 28 },
            CheckCollect => new CheckCanCollectNtf { Result = 28 },
            ForgeTime => new GetForgeCostTimeResp { Result = 28 },
            ChooseTitleEx => new ChooseTitlePointExResp { Result = 28 },
            RefreshTitleEx => new RefreshTitlePointExResp { Result = 28 },
            _ => new FinishLifeJobGameResp { Result = 28 }
        }));
    }

    /// <summary>
    /// Checks in order: job config exists, slot type is 1 or 2, the job is not already in either
    /// slot, and the job condition holds. The chosen slot is then overwritten in a clone and a
    /// level-1 row is created when the job was never learned. Collections without condition are
    /// unlocked, then earned ones, and the change cost is charged.
    /// </summary>
    public async Task SwitchAsync(GameSession s, SwitchLifeJobReq req)
    {
        using var gate = await CharacterService.Lock(s);
        long job = (int)req.NewLifejobId;
        var row = _data.Row("LifeJobConfig", job);
        int error = row is not { } config ? 6624 :
            req.OpJobType is not (1 or 2) ? 82 :
            s.LifeJob!.ActiveLifejob.Values.Contains(job) ? 6619 :
            !_functions.ConditionMet(s, GameData.Int(config, "_iCondition")) ? 6618 : 0;
        if (error == 0)
        {
            var next = s.LifeJob!.Clone();
            var cost = Costs(row!.Value, "_iChangeConsume");
            next.ActiveLifejob[req.OpJobType] = job;
            // A job learned before keeps its level, experience and titles when switched back into
            // a slot.
            if (!next.LifeJobInfoMap.TryGetValue(job, out var detail) || detail.JobLevel == 0)
                next.LifeJobInfoMap[job] = NewJob(job);
            foreach (var collection in _data.Table("LifeCollectionConfig").Values.Where(c =>
                Current(c) && GameData.Int(c, "_iJobId") == job && GameData.Int(c, "_iCondition") == 0))
                UnlockCollection(s, next, collection);
            UnlockEarnedCollections(s, next);
            var received = await CommitAsync(s, "cd13c/life-switch", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), cost, [],
                null, null, null, new { job, type = req.OpJobType });
            // A failed commit is reported as the shortage code for the change cost; a successful
            // one drops any pending forge, which may belong to the replaced job.
            if (received is null) error = _character.ShortageOf(s, cost);
            else _forging.Remove(s);
        }
        await s.SendGameAsync(SwitchLife, new SwitchLifeJobResp { Result = error, NewLifejobId = req.NewLifejobId });
    }
    /// <summary>
    /// Gives every configured job a detail row at level 0, which still counts as not learned; keys
    /// that do not parse as numbers are skipped, and existing rows are left untouched.
    /// </summary>
    private void EnsureJobRows(DBLifeJobInfo life)
    {
        foreach (var key in _data.Table("LifeJobConfig").Keys)
            if (long.TryParse(key, out var id) && !life.LifeJobInfoMap.ContainsKey(id))
                life.LifeJobInfoMap[id] = new DBLifeJobInfoDetail
                {
                    JobId = id, TitleInfo = new LifeJobTitleInfo(), ToolsInfo = new LifeJobToolsInfo(),
                    GatherInfo = new GatherJobInfo(), BuildInfo = new BuildJobInfo()
                };
    }
    /// <summary>
    /// Every learned job's title holds the skill slot of each title level it has reached, as
    /// UpgradeTitleAsync adds them; a slot missing (after a play-book reset) is offered afresh and
    /// slots already held keep their offers and selection.
    /// </summary>
    private void NormalizeTitles(DBLifeJobInfo life)
    {
        foreach (var (job, detail) in life.LifeJobInfoMap)
        {
            // Jobs at level 0 or without title info are skipped.
            if (detail.JobLevel <= 0 || detail.TitleInfo is not { } info) continue;
            foreach (var title in _data.Table("LifeJobTitleConfig").Values.Where(r =>
                GameData.Int(r, "_iJobId") == job && GameData.Int(r, "_iLevel") <= info.JobLevel))
                if (_data.Row("LifeSkillSlots", GameData.Int(title, "_iSlotId")) is { } slot &&
                    !info.JobTitleDetail.ContainsKey((int)GameData.Int(slot, "_iSort")))
                    info.JobTitleDetail[(int)GameData.Int(slot, "_iSort")] = Offer(slot);
        }
    }
    /// <summary>
    /// A freshly learned job starts at level 1 with title level 1 and no slots; NormalizeTitles,
    /// run by CommitAsync, then offers the slots of title rows at level 1.
    /// </summary>
    private DBLifeJobInfoDetail NewJob(long job) => new()
    {
        JobId = job, JobLevel = 1, TitleInfo = new LifeJobTitleInfo { JobLevel = 1 },
        ToolsInfo = new LifeJobToolsInfo(), GatherInfo = new GatherJobInfo(), BuildInfo = new BuildJobInfo()
    };
    /// <summary>
    /// DefinitionError has already required an active job, so the LifeJobInfoMap indexer has a row
    /// to find; an already learned recipe gives 6619, and otherwise the recipe is marked learned in
    /// a clone and its unlock cost is charged.
    /// </summary>
    public async Task LearnRecipeAsync(GameSession s, StudyRecipeReq req)
    {
        using var gate = await CharacterService.Lock(s);        var row = _data.Row("LifeFormulaConfig", req.FormulaID);
        int error = DefinitionError(s, row, "_iUnlockCondition");
        if (error == 0)
        {
            long job = GameData.Int(row!.Value, "_iJobId");
            if (s.LifeJob!.LifeJobInfoMap[job].BuildInfo.RecipeList.ContainsKey(req.FormulaID)) error = 6619;
            else
            {
                var next = s.LifeJob.Clone();
                next.LifeJobInfoMap[job].BuildInfo.RecipeList[req.FormulaID] = true;
                var cost = Costs(row!.Value, "_kUnlockCost");
                var received = await CommitAsync(s, "cd13c/life-recipe", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), cost, [], null, null, null, new { formula = req.FormulaID });
                if (received is null) error = _character.ShortageOf(s, cost);
            }
        }
        await s.SendGameAsync(StudyRecipe, new StudyRecipeResp { Result = error, FormulaID = req.FormulaID });
    }
    /// <summary>
    /// Unlike recipes and drops, learning a collection charges nothing; a learned one gives 6623,
    /// and learning also unlocks the collection's free, earned drops.
    /// </summary>
    public async Task LearnCollectionAsync(GameSession s, StudyCollectionReq req)
    {
        using var gate = await CharacterService.Lock(s);        var row = _data.Row("LifeCollectionConfig", req.CollectionID);
        int error = DefinitionError(s, row, "_iCondition");
        if (error == 0)
        {
            long job = GameData.Int(row!.Value, "_iJobId");
            if (s.LifeJob!.LifeJobInfoMap[job].GatherInfo.ItemDetails.ContainsKey(req.CollectionID)) error = 6623;
            else
            {
                var next = s.LifeJob.Clone();
                UnlockCollection(s, next, row!.Value);
                _ = await CommitAsync(s, "cd13c/life-collection", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), [], [], null, null, null, new { collection = req.CollectionID });
            }
        }
        await s.SendGameAsync(StudyCollection, new StudyCollectionResp { Result = error });
    }
    /// <summary>
    /// Marks the collection learned with value 1 under its job's gather info, then unlocks free
    /// drops whose conditions are met.
    /// </summary>
    private void UnlockCollection(GameSession s, DBLifeJobInfo next, JsonElement collection)
    {
        next.LifeJobInfoMap[GameData.Int(collection, "_iJobId")]
            .GatherInfo.ItemDetails[GameData.Int(collection, "_iCollectionId")] = 1;
        UnlockEarnedDrops(s, next, collection);
    }
    /// <summary>
    /// Checks in order: collection definition and condition, the drop exists and belongs to the
    /// collection (6606), the collection is learned (6614), the drop is not already unlocked
    /// (6623), and the drop condition holds (6618); the drop's unlock cost is then charged.
    /// </summary>
    public async Task LearnDropAsync(GameSession s, StudyCollectionDropReq req)
    {
        using var gate = await CharacterService.Lock(s);        var collection = _data.Row("LifeCollectionConfig", req.CollectionID);
        var drop = _data.Row("LifeDropConfig", req.DropId);
        int error = DefinitionError(s, collection, "_iCondition");
        if (error == 0) error = drop is null || !Numbers(collection!.Value, "_iDropId").Contains(req.DropId) ? 6606 :
            !s.LifeJob!.LifeJobInfoMap[GameData.Int(collection.Value, "_iJobId")].GatherInfo.ItemDetails.ContainsKey(req.CollectionID) ? 6614 :
            s.LifeJob.LifeJobUnLockDrop.ContainsKey(req.DropId) ? 6623 :
            !_functions.ConditionMet(s, GameData.Int(drop.Value, "_iCondition")) ? 6618 : 0;
        if (error == 0)
        {
            var next = s.LifeJob!.Clone();
            next.LifeJobUnLockDrop[req.DropId] = 1;
            var cost = Costs(drop!.Value, "_kUnlockcost");
            var received = await CommitAsync(s, "cd13c/life-drop", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), cost, [], null, null, null,
                new { drop = req.DropId, collection = req.CollectionID });
            if (received is null) error = _character.ShortageOf(s, cost);
        }
        await s.SendGameAsync(StudyDrop, new StudyCollectionDropResp { Result = error, DropId = req.DropId });
    }
    /// <summary>
    /// Example: a missing or out-of-season row gives 6606, a row whose job is not active gives
    /// 6613, a failed condition gives 6618, otherwise 0.
    /// </summary>
    private int DefinitionError(GameSession s, JsonElement? row, string condition) =>
        row is not { } value || !Current(value) ? 6606 : ActiveLevel(s, GameData.Int(value, "_iJobId")) < 0 ? 6613 :
        _functions.ConditionMet(s, GameData.Int(value, condition)) ? 0 : 6618;
    /// <summary>
    /// After the definition checks, the collection must be learned (6614) and Energy, which
    /// includes the vigor currency, must cover the vigor cost after skill reductions (6611).
    /// </summary>
    public int CheckGather(GameSession s, long collectionId)
    {
        var row = _data.Row("LifeCollectionConfig", collectionId);
        int error = DefinitionError(s, row, "_iCondition");
        if (error != 0) return error;
        if (!s.LifeJob!.LifeJobInfoMap[GameData.Int(row!.Value, "_iJobId")].GatherInfo.ItemDetails.ContainsKey(collectionId))
            return 6614;
        return Energy(s) >= VigorCost(s, row!.Value, false) ? 0 : 6611;
    }
    /// <summary>
    /// A missing collection row gives a duration of 1.
    /// </summary>
    public int GatheringDuration(GameSession s, long collectionId) =>
        _data.Row("LifeCollectionConfig", collectionId) is { } row ? OperationDuration(s, row, false) : 1;
    /// <summary>
    /// Budget plus vigor currency, capped at VitalityExtraLimit (default 5000) but never below the
    /// budget alone. Example: budget 4800 and currency 500 give min(5000, 5300) = 5000; budget 5200
    /// gives 5200 even though it exceeds the cap.
    /// </summary>
    private long Energy(GameSession s) => Math.Max(s.Restrictions?.RestrictCount.GetValueOrDefault(VigorId)?.Count ?? 0,
        Math.Min(Param("VitalityExtraLimit", 5000), checked((s.Restrictions?.RestrictCount.GetValueOrDefault(VigorId)?.Count ?? 0) +
            (s.Progress?.Currency.GetValueOrDefault(VigorCurrencyId) ?? 0))));

    /// <summary>
    /// Stages a whole gather without touching the session: rolls drops, applies skill rewards,
    /// counts the gather point, spends vigor, may recover zero vigor, adds experience and reapplies
    /// resets. The byte snapshots taken first let CompleteGatherAsync refuse a result the session
    /// has since moved past. extraAwards must be within 0 to 100, otherwise result 82.
    /// </summary>
    internal (int Error, GatherResolution? Result) ResolveGather(GameSession s, long collectionId,
        int extraAwards, long sceneEntry, int pointId)
    {
        int error = CheckGather(s, collectionId);
        if (error != 0) return (error, null);
        if (extraAwards is < 0 or > 100) return (82, null);
        var row = _data.Row("LifeCollectionConfig", collectionId)!.Value;

        byte[] beforeLife = s.LifeJob!.ToByteArray(), beforeRestrict = s.Restrictions!.ToByteArray();
        byte[] beforeRuntime = JsonSerializer.SerializeToUtf8Bytes(s.LifeRuntime);
        long beforeCurrencyVigor = s.Progress!.Currency.GetValueOrDefault(VigorCurrencyId);
        var awards = new List<AwardGrant>();
        var mainAwards = new List<AwardGrant>();
        var next = s.LifeJob.Clone();
        var restrict = s.Restrictions!.Clone();
        var runtime = Copy(s.LifeRuntime);
        try
        {
            // Only drops already unlocked in the session state are rolled, and each one must also
            // pass its own condition.
            foreach (long dropId in Numbers(row, "_iDropId"))
            {
                if (!s.LifeJob.LifeJobUnLockDrop.ContainsKey(dropId)) continue;
                var drop = _data.Row("LifeDropConfig", dropId); if (drop is null) continue;
                if (!_functions.ConditionMet(s, GameData.Int(drop.Value, "_iCondition")) ||
                    Random.Shared.Next(10000) >= DropChance(s, drop.Value)) continue;
                var grants = _awards.Resolve(s, GameData.Int(drop.Value, "_iMultiGroupIDId"), _seasons.PlayBook).Grants;
                awards.AddRange(grants);
                // Grants from drops marked main are also kept apart, because skill rewards only
                // multiply or add main output.
                if (GameData.Int(drop.Value, "_iIsMain") == 1) mainAwards.AddRange(grants);
            }
            ApplySkillRewards(s, next, row, false, awards, [], mainAwards, extraAwards);
            // Entries 100 and 101 are later split out as money and experience when a reward
            // settlement is used, so they cannot carry a binding.
            if (awards.Any(g => g.Entry is 100 or 101 && g.BindType != 0))
                throw new AwardResolutionException("Virtual life collection EXP cannot carry item binding");
        }
        catch (AwardResolutionException ex)
        {
            _log.LogWarning(ex, "Life collection award {Collection}", collectionId);
            return (6606, null);
        }
        // The per-point counter is kept per scene entry and point id, only when both are positive;
        // the increment is checked against overflow.
        if (sceneEntry > 0 && pointId > 0)
        {
            if (!next.GeneralCollectionTimesByMap.TryGetValue(sceneEntry, out var points))
                next.GeneralCollectionTimesByMap[sceneEntry] = points = new GeneralCollectionTimesByMap();
            points.Times[pointId] = checked(points.Times.GetValueOrDefault(pointId) + 1);
        }
        // SpendEnergy takes vigor currency first and returns how much of it was used; a free-vigor
        // roll makes this gather cost nothing.
        long currencyPart = SpendEnergy(next, restrict, runtime,
            RollFreeVigor(s, row, false) ? 0 : VigorCost(s, row, false), beforeCurrencyVigor);
        // Recovery is only considered when both the budget and the currency left after this spend
        // are used up.
        RecoverZeroVigor(s, restrict, beforeCurrencyVigor - currencyPart);
        AddExp(s, next, GameData.Int(row, "_iJobId"), OperationExp(s, row, false));
        Reconcile(next, restrict, runtime);
        NormalizeTitles(next);
        restrict.RestrictCount[VigorId].LimitCount = VigorLimit(s, next);
        // A note is chosen only for a point in the session's current scene outside an instance.
        return (0, new()
        {
            Note = sceneEntry == s.SceneEntry && sceneEntry > 0 && pointId > 0 && s.InstanceId == 0 ? ExplorationNotes?.Choose(s) : null,
            RoleId = s.Role.Id, BeforeLife = beforeLife, BeforeRestrict = beforeRestrict,
            BeforeRuntime = beforeRuntime, BeforeCurrencyVigor = beforeCurrencyVigor,
            Life = next, Restrict = restrict, Runtime = runtime, Grants = [.. awards], CurrencyVigorCost = currencyPart
        });
    }

    /// <summary>
    /// Returns 161 when anything changed since ResolveGather. A spendable note adds its item as one
    /// grant and replaces its restriction row on a clone, so the resolved object keeps its original
    /// data. Because a settlement is passed, CommitAsync skips its own reconcile and splits money
    /// and experience out of the grants; a failed commit returns 154.
    /// </summary>
    internal async Task<int> CompleteGatherAsync(GameSession s, GatherResolution resolved,
        RewardSettlement settlement, Action committed)
    {
        if (!resolved.Matches(s)) return 161;
        var restrict = resolved.Restrict;
        var grants = resolved.Grants;
        if (resolved.Note is { } note && ExplorationNotes?.Spend(s, note) is { } spent)
        {
            restrict = restrict.Clone();
            restrict.RestrictCount[spent.Id] = spent;
            grants = [.. grants, new AwardGrant(note.Item, 1, 0, 0)];
        }
        return await CommitAsync(s, "gather-yield", resolved.Life, restrict, resolved.Runtime, [], grants,
            null, settlement, committed, vigorCurrencyCost: resolved.CurrencyVigorCost) is null ? 154 : 0;
    }

    /// <summary>
    /// Serialized as the life_runtime blob; EnergyDay and PotionDay hold Day numbers, and FoodBook
    /// holds the PlayBook seen at the last reconcile.
    /// </summary>
    public sealed class RuntimeState
    {
        public long EnergyDay { get; set; }
        public long EnergySpent { get; set; }
        public long PotionDay { get; set; }
        public int FoodBook { get; set; }
    }

    /// <summary>
    /// Staged gather result with the byte images of the state it was computed from, so it can be
    /// committed later only against the same state.
    /// </summary>
    internal sealed class GatherResolution
    {
        internal required long RoleId { get; init; }
        internal ExplorationNoteDrops.Roll? Note { get; init; }
        internal required byte[] BeforeLife { get; init; }
        internal required byte[] BeforeRestrict { get; init; }
        internal required byte[] BeforeRuntime { get; init; }
        internal required long BeforeCurrencyVigor { get; init; }
        internal required DBLifeJobInfo Life { get; init; }
        internal required DBRestrictInfo Restrict { get; init; }
        internal required RuntimeState Runtime { get; init; }
        internal required AwardGrant[] Grants { get; init; }
        internal required long CurrencyVigorCost { get; init; }
        /// <summary>
        /// Every snapshot must match byte for byte, including the vigor currency amount; any change
        /// in between makes the result stale.
        /// </summary>
        internal bool Matches(GameSession s) => s.Role?.Id == RoleId && s.LifeJob is not null && s.Restrictions is not null &&
            s.LifeJob.ToByteArray().AsSpan().SequenceEqual(BeforeLife) &&
            s.Restrictions.ToByteArray().AsSpan().SequenceEqual(BeforeRestrict) &&
            s.Progress?.Currency.GetValueOrDefault(VigorCurrencyId) == BeforeCurrencyVigor &&
            JsonSerializer.SerializeToUtf8Bytes(s.LifeRuntime).AsSpan().SequenceEqual(BeforeRuntime);
    }

    /// <summary>
    /// Resolves and commits in one call, using a new settlement id built from a fresh GUID each
    /// time and a callback that does nothing.
    /// </summary>
    public async Task<int> CompleteGatherAsync(GameSession s, long collectionId, int extraAwards = 0,
        long sceneEntry = 0, int pointId = 0)
    {
        var (error, resolved) = ResolveGather(s, collectionId, extraAwards, sceneEntry, pointId);
        if (error != 0) return error;
        return await CompleteGatherAsync(s, resolved!, new RewardSettlement(
            $"gather/direct/{RewardSourceId.ProcessRun}/{Guid.NewGuid():N}", "gather-yield", false), () => { });
    }
    /// <summary>
    /// Returns 6610 when the formula passes its definition checks but has not been learned.
    /// </summary>
    private int RecipeError(GameSession s, long id)
    {
        var row = _data.Row("LifeFormulaConfig", id);
        int error = DefinitionError(s, row, "_iUnlockCondition");
        if (error != 0) return error;
        return s.LifeJob!.LifeJobInfoMap[GameData.Int(row!.Value, "_iJobId")].BuildInfo.RecipeList.ContainsKey(id) ? 0 : 6610;
    }
    /// <summary>
    /// Any older pending attempt is removed first, so a failed check leaves none. One unit of
    /// energy and materials must be available; on success the start time from the game loop, the
    /// duration, the world scene and the job are recorded for ForgeAsync.
    /// </summary>
    public async Task ForgeTimeAsync(GameSession s, GetForgeCostTimeReq req)
    {
        using var gate = await CharacterService.Lock(s);        int error = RecipeError(s, req.ForgeID), duration = 0;
        _forging.Remove(s);
        if (error == 0)
        {
            var row = _data.Row("LifeFormulaConfig", req.ForgeID)!.Value;
            var cost = Costs(row, "_kcost");
            error = Energy(s) < VigorCost(s, row, true) ? 6611 : cost.Any(c => _character.CountOf(s, c.Entry) < c.Count) ?
                _character.ShortageOf(s, cost) : 0;
            if (error == 0)
            {
                duration = OperationDuration(s, row, true);
                _forging[s] = new((long)req.ForgeID, _loop.Now, duration, s.WorldScene, GameData.Int(row, "_iJobId"));
            }
        }
        await s.SendGameAsync(ForgeTime, new GetForgeCostTimeResp { Result = error, CostTime = duration });
    }
    /// <summary>
    /// Validates count 1 to 1000 and the pending attempt, then checks vigor and materials for the
    /// whole count, and stages each unit separately: an output roll, skill rewards, and a vigor
    /// spend that may be free. Materials are charged as the per-unit lists summed by entry, and
    /// experience is charged per unit times count.
    /// </summary>
    public async Task ForgeAsync(GameSession s, StartForgeReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var reply = new StartForgeResp();
        int count = req.ItemNum;
        int error = count is < 1 or > 1000 ? 82 : RecipeError(s, req.ItemUniqueId);
        // The attempt must be for this formula, in the same world scene, with its job still
        // active, the player alive and not loading, at least Duration milliseconds after it
        // started and no more than 30 minutes after.
        if (error == 0 && (!_forging.TryGetValue(s, out var attempt) || attempt.Recipe != req.ItemUniqueId ||
            attempt.Scene != s.WorldScene || ActiveLevel(s, attempt.Job) < 0 || s.Dead || s.SceneLoading ||
            _loop.Now < attempt.Started + TimeSpan.FromMilliseconds(attempt.Duration) ||
            _loop.Now > attempt.Started + TimeSpan.FromMinutes(30))) error = 82;
        if (error == 0)
        {
            var row = _data.Row("LifeFormulaConfig", req.ItemUniqueId)!.Value;
            // This upfront charge uses the full per-unit cost for every unit; free-vigor rolls
            // inside the loop can only lower the amount actually spent.
            long charge = (long)VigorCost(s, row, true) * req.ItemNum;
            var cost = Costs(row, "_kcost", req.ItemNum);
            error = Energy(s) < charge ? 6611 : cost.Any(c => _character.CountOf(s, c.Entry) < c.Count) ?
                _character.ShortageOf(s, cost) : 0;
            if (error == 0)
            {
                var awards = new List<AwardGrant>();
                var outcomes = new Dictionary<long, List<AwardGrant>>();
                var extraCosts = new List<(int Entry, long Count)>();
                var next = s.LifeJob!.Clone();
                var restrict = s.Restrictions!.Clone();
                var runtime = Copy(s.LifeRuntime);
                long beforeCurrencyVigor = s.Progress!.Currency.GetValueOrDefault(VigorCurrencyId);
                long currencyCharge = 0;
                try
                {
                    for (int i = 0; i < req.ItemNum; i++)
                    {
                        var output = WeightedOutput(row); var generated = _awards.Resolve(s, output.Multi, _seasons.PlayBook).Grants.ToList();
                        // Each unit gets its own cost list so skills that remove or clear
                        // materials affect only that unit.
                        var costs = Costs(row, "_kcost");
                        ApplySkillRewards(s, next, row, true, generated, costs);
                        extraCosts.AddRange(costs);
                        // Currency still available shrinks by what earlier units took, so each
                        // unit draws currency only from what is left.
                        currencyCharge = checked(currencyCharge + SpendEnergy(next, restrict, runtime,
                            RollFreeVigor(s, row, true) ? 0 : VigorCost(s, row, true), beforeCurrencyVigor - currencyCharge));
                        RecoverZeroVigor(s, restrict, beforeCurrencyVigor - currencyCharge);
                        awards.AddRange(generated);
                        if (!outcomes.TryGetValue(output.Entry, out var outcome))
                            outcomes[output.Entry] = outcome = [];
                        outcome.AddRange(generated);
                    }
                    AddExp(s, next, GameData.Int(row, "_iJobId"), OperationExp(s, row, true) * req.ItemNum);
                    // Per-unit costs are summed by entry; two units each costing (5, 3) become one
                    // charge of (5, 6).
                    var inserted = await CommitAsync(s, "cd13c/life-forge", next, restrict, runtime,
                        extraCosts
                            .GroupBy(c => c.Entry).Select(g => (g.Key, g.Sum(c => c.Count))).ToList(), awards, null, null, null, new
                            {
                                formula = req.ItemUniqueId,
                                count = req.ItemNum,
                                outputs = outcomes.Select(p => new
                                {
                                    output = p.Key,
                                    items = p.Value.Select(g => new { item = g.Entry, count = g.Count, bind = g.BindType }).ToArray()
                                }).ToArray()
                            }, currencyCharge);
                    // A failed commit is reported as the shortage code for the full-count material
                    // cost.
                    if (inserted is null) error = _character.ShortageOf(s, cost);
                    else
                    {
                        _forging.Remove(s);
                        reply.ForgeNum = req.ItemNum;
                        foreach (var (output, grants) in outcomes)
                        {
                            var item = new RepeatedItemBaseInfo();
                            foreach (var g in grants.GroupBy(g => (g.Entry, g.BindType)))
                            {
                                // Item details come from the inserted stack with the same entry
                                // and binding, falling back to a session item of that entry with
                                // Grid 0; Stack is set to the total granted in this forge.
                                var total = inserted.FirstOrDefault(i => i.Entry == g.Key.Entry && i.BindType == g.Key.BindType) ??
                                    s.Items.FirstOrDefault(i => i.Entry == g.Key.Entry && i.Grid == 0);
                                var entry = total is null ? new ItemBaseInfo { ItemEntry = g.Key.Entry } : _character.ItemInfoOf(total);
                                entry.Stack = g.Sum(x => x.Count);
                                item.Items.Add(entry);
                            }
                            reply.OutputItemMap[output] = item;
                        }
                    }
                }
                catch (AwardResolutionException ex)
                {
                    _log.LogWarning(ex, "Life formula award {Formula}", req.ItemUniqueId);
                    error = 6606;
                }
            }
        }
        reply.Result = error;
        await s.SendGameAsync(StartForge, reply);
    }
    /// <summary>
    /// Each usable output row is [entry, weight, award group]. The roll falls in 0 to totalWeight
    /// minus 1 and weights are subtracted in order: with weights 30 and 70 a roll of 45 leaves 15
    /// after the first row and goes negative in the second. A total weight of zero or less throws,
    /// which ForgeAsync reports as 6606.
    /// </summary>
    private static (long Entry, long Multi) WeightedOutput(JsonElement formula)
    {
        var options = formula.GetProperty("_iSuccessOutput").EnumerateArray()
            .Where(r => r.ValueKind == JsonValueKind.Array && r.GetArrayLength() >= 3).ToArray();
        long totalWeight = options.Sum(r => (long)(GameData.Number(r[1]) ?? 0));
        if (totalWeight <= 0) throw new AwardResolutionException("LifeFormula has zero output weight");
        long roll = Random.Shared.NextInt64(totalWeight);
        foreach (var row in options)
        {
            roll -= (long)(GameData.Number(row[1]) ?? 0);
            if (roll < 0) return ((long)(GameData.Number(row[0]) ?? 1), (long)(GameData.Number(row[2]) ?? 0));
        }
        throw new AwardResolutionException("LifeFormula output weights overflow");
    }
    /// <summary>
    /// Reconciles first so a day change during a session resets spent energy before this spend. The
    /// amount is taken from currency up to what is available, the rest from the budget; for amount
    /// 30 with 10 currency, 20 comes off the budget and 10 is returned. History and daily counters
    /// grow by the full amount, including the currency part.
    /// </summary>
    private long SpendEnergy(DBLifeJobInfo next, DBRestrictInfo restrict, RuntimeState runtime, long amount,
        long currencyVigorAvailable)
    {
        Reconcile(next, restrict, runtime);
        var vigor = restrict.RestrictCount[VigorId];
        long fromCurrency = Math.Min(amount, currencyVigorAvailable);
        long fromBudget = amount - fromCurrency;
        // The budget was checked before staging, so a shortfall here means the balance moved in
        // between, and the whole operation is aborted.
        if (fromBudget > vigor.Count) throw new InvalidOperationException("Profession vigor balance changed before spending.");
        vigor.Count -= fromBudget;
        vigor.HistoryUseCount = checked(vigor.HistoryUseCount + amount);
        runtime.EnergySpent = checked(runtime.EnergySpent + amount);
        return fromCurrency;
    }
    /// <summary>
    /// Adds experience, then raises the level while a next-level row exists, its need is positive,
    /// experience covers it and its condition holds; the remainder carries over. Example: level 2
    /// with 150 exp, level 3 needing 100 and level 4 needing 200 gives level 3 with 50 exp. Earned
    /// collections are unlocked afterwards.
    /// </summary>
    private void AddExp(GameSession s, DBLifeJobInfo next, long job, long gain)
    {
        var detail = next.LifeJobInfoMap[job];
        detail.JobExp = checked(detail.JobExp + gain);
        var levels = _data.Table("LifeJobLevelConfig").Values.Where(r => Current(r) && GameData.Int(r, "_iJobId") == job)
            .ToDictionary(r => GameData.Int(r, "_iLevel"));
        while (levels.TryGetValue(detail.JobLevel + 1, out var row))
        {
            long need = GameData.Int(row, "_iNextNeedExp");
            if (need <= 0 || detail.JobExp < need || !_functions.ConditionMet(s, GameData.Int(row, "_iCondition"))) break;
            detail.JobExp -= need; detail.JobLevel++;
        }
        UnlockEarnedCollections(s, next);
    }
    /// <summary>
    /// When the character's progression changes, level conditions may now pass, so every job is
    /// re-checked with zero gain; a commit happens only when the protobuf state actually changed.
    /// </summary>
    private async Task OnLevelChangedAsync(GameSession s)
    {
        if (s.LifeJob is null) return;
        var next = s.LifeJob.Clone();
        foreach (long job in next.LifeJobInfoMap.Keys) AddExp(s, next, job, 0);
        if (!next.Equals(s.LifeJob))
            await CommitAsync(s, "cd13c/life-level-reconcile", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), [], []);
    }
    // Returns the canonical received grants when the whole unit committed; null when it did not.
    private async Task<List<InvItem>?> CommitAsync(GameSession s, string kind, DBLifeJobInfo life, DBRestrictInfo restrict,
        RuntimeState runtime, IReadOnlyList<(int Entry, long Count)> cost, IReadOnlyList<AwardGrant> grants,
        IReadOnlyDictionary<long, int>? instances = null,
        RewardSettlement? rewardSettlement = null, Action? gatherCommitted = null, object? result = null,
        long vigorCurrencyCost = 0)
    {
        // A negative currency charge is rejected before anything is staged.
        ArgumentOutOfRangeException.ThrowIfNegative(vigorCurrencyCost);
        // Grants with an expiry are refused by throwing, which gather and forge callers report as
        // 6606.
        if (grants.Any(g => g.ExpireTimeStamp != 0))
            throw new AwardResolutionException("Life award requires expiring grant support");
        // Without a settlement the resets, slot offers and vigor limit are applied here; the
        // settled gather path already did this in ResolveGather.
        if (rewardSettlement is null)
        {
            Reconcile(life, restrict, runtime);
            NormalizeTitles(life);
            restrict.RestrictCount[VigorId].LimitCount = VigorLimit(s, life);
        }
        // Only with a settlement are entry 100 grants summed as money and entry 101 as experience,
        // with experience also gaining JobExpFromBase(money); without one, money is 0 and all
        // grants stay item grants.
        long money = rewardSettlement is null ? 0 : grants.Where(g => g.Entry == 100).Sum(g => (long)g.Count);
        long experience = (rewardSettlement is null ? 0 : grants.Where(g => g.Entry == 101)
            .Sum(g => (long)g.Count)) + _character.JobExpFromBase(money);
        var itemGrants = rewardSettlement is null ? grants : grants.Where(g => g.Entry is not (100 or 101));
        var charged = cost.ToList();
        // Vigor currency taken by SpendEnergy is charged as an ordinary cost entry.
        if (vigorCurrencyCost > 0) charged.Add((VigorCurrencyId, vigorCurrencyCost));
        // Consumed item instances are added to the economy record by looking up their entry by
        // Guid; Single throws unless exactly one item has that Guid.
        var semanticCost = charged.Concat((instances ?? new Dictionary<long, int>()).Select(pair =>
            (s.Items.Single(item => item.Guid == pair.Key).Entry, (long)pair.Value))).ToArray();
        var goods = itemGrants.Select(g => (g.Entry, g.Count)).ToArray();
        var received = await _character.ExchangeLockedAsync(s, charged, [], instances,
            rewardSettlement is not null, false, tx =>
            {
                // The three blobs are written inside the exchange transaction, so they commit or
                // fail together with the item changes.
                tx.RoleBlob(s.Role.Id, "lifejob", life.ToByteArray());
                tx.RoleBlob(s.Role.Id, "life_restrict", restrict.ToByteArray());
                tx.RoleBlob(s.Role.Id, "life_runtime", JsonSerializer.SerializeToUtf8Bytes(runtime));
                // The economy record is added only when there is no settlement.
                if (rewardSettlement is null) tx.WithEconomy(_character.ProgressionEconomy(s, kind,
                    semanticCost, goods,
                    new
                    {
                        life = Convert.ToHexString(SHA256.HashData(life.ToByteArray())),
                        restrict = Convert.ToHexString(SHA256.HashData(restrict.ToByteArray())),
                        runtime = Convert.ToHexString(SHA256.HashData(JsonSerializer.SerializeToUtf8Bytes(runtime))),
                        vigor = restrict.RestrictCount[VigorId].Count,
                        uses = restrict.RestrictCount[VigorUsesId].Count,
                        runtime.EnergySpent, runtime.EnergyDay, runtime.PotionDay, runtime.FoodBook,
                        grants = grants.Select(g => new { item = g.Entry, count = g.Count, bind = g.BindType }).ToArray(),
                        result
                    }));
            }, 0, null, default,
            [.. itemGrants.Select(g => (g.Entry, g.Count, g.BindType))], null, null, money, experience,
            () =>
            {
                // Runs only after the transaction commits; the staged objects become the session's
                // state and the gather callback runs afterwards.
                s.LifeJob = life;
                s.Restrictions = restrict;
                s.LifeRuntime = runtime;
                gatherCommitted?.Invoke();
            }, true, null, rewardSettlement, null, null, null);
        // After a failed commit nothing is resent; after success items, life and restriction
        // state, vigor costs and functions are synced in that order.
        if (received is null) return null;
        await _character.ItemsChangedAsync(s, false);
        await SyncAsync(s);
        await HealthAsync(s);
        await _functions.SyncAsync(s);
        return received;
    }
    public Task CancelAsync(GameSession s)
    {
        // Drops the pending forge attempt, so leaving the scene requires a new ForgeTimeAsync
        // before forging.
        _forging.Remove(s);
        return Task.CompletedTask;
    }
    /// <summary>
    /// Started is game-loop time, Duration is in milliseconds as ForgeAsync compares it, and Scene
    /// and Job are checked again at forge time.
    /// </summary>
    private sealed record ForgeAttempt(long Recipe, TimeSpan Started, int Duration, long Scene, long Job);

    /// <summary>
    /// Returns null for items this service does not handle, so the caller processes them itself.
    /// Only a single effect entry is considered: type 607 whose second argument equals the item
    /// entry is food, type 315 aimed at VigorId is a vigor potion. Success consumes count units of
    /// that item instance and returns 0; a failed commit returns 154.
    /// </summary>
    private async Task<int?> UseLifeItemAsync(GameSession s, InvItem item, JsonElement itemRow, int count)
    {
        if (itemRow.TryGetProperty("_iUseEffect", out var all) &&
            all.ValueKind == JsonValueKind.Array && all.GetArrayLength() == 1 && all[0].ValueKind == JsonValueKind.Array)
        {
            // A missing argument reads as 0.
            static long Arg(int n, ref JsonElement a) => a.GetArrayLength() <= n ? 0 :
                (long)(GameData.Number(a[n]) ?? 0);
            var effect = all[0];
            bool food = Arg(0, ref effect) == 607, potion = Arg(0, ref effect) == 315 && Arg(1, ref effect) == VigorId;
            if (!food && !potion) return null;
            if (s.Role is null || s.Progress is null || s.LifeJob is null || s.Restrictions is null) return 28;
            if (!Current(itemRow) || s.Progress.Level < GameData.Int(itemRow, "_iLevelNeed")) return 6618;
            if (!_functions.ConditionMet(s, GameData.Int(itemRow, "_iUseLimit"))) return 6618;
            var next = s.LifeJob.Clone(); var restrict = s.Restrictions.Clone(); var runtime = Copy(s.LifeRuntime);
            // Reconciles before checking limits so today's potion uses are refilled and a season
            // change has already cleared food counts.
            Reconcile(next, restrict, runtime);
            if (food)
            {
                if (Arg(1, ref effect) != item.Entry || _data.Row("LifeMagicFoodAttrConfig", item.Entry) is not { } foodRow || !Current(foodRow)) return 6606;
                // Food can be eaten until the per-item _kLimit is reached; with limit 10 and 8
                // used, a count of 3 returns 2065.
                long used = next.MagicFoodTimes.GetValueOrDefault(item.Entry), limit = GameData.Int(foodRow, "_kLimit");
                if (count > limit - used) return 2065;
                next.MagicFoodTimes[item.Entry] = used + count;
            }
            else
            {
                // The restore is the skill-boosted potion amount times count, with an overflow
                // check.
                var vigor = restrict.RestrictCount[VigorId]; long restore = checked(PotionAmount(s, Arg(2, ref effect)) * count);
                if (restore <= 0) return 6606;
                // The restore must fit under the extra cap; with a cap of 5000 and Energy 4700,
                // restoring 400 returns 6627.
                if (restore > Param("VitalityExtraLimit", 5000) - Energy(s)) return 6627;
                var uses = restrict.RestrictCount[VigorUsesId];
                // Each potion used spends one of today's potion uses; more than remain returns
                // 2065.
                if (count > uses.Count) return 2065;
                uses.Count -= count;
                vigor.Count += restore;
            }
            var received = await CommitAsync(s, food ? "cd13c/life-food" : "cd13c/life-vigor-item", next, restrict, runtime, [],
                [], new Dictionary<long, int> { [item.Guid] = count },
                null, null, new { item = item.Entry, count });
            if (received is null) return 154;
            // Eating food changes the attributes FoodAttributes reports, so stats are refreshed.
            if (food) await _character.RefreshStatsAsync(s);
            return 0;
        }
        return null;
    }
    /// <summary>
    /// Food counts only count while they belong to the current season. Each attribute value is
    /// multiplied by the eaten count clamped to 0 to _kLimit; for example value 2 with 7 eaten and
    /// limit 5 yields 10.
    /// </summary>
    private IEnumerable<(long Attribute, double Value)> FoodAttributes(GameSession s)
    {
        if (s.LifeJob is null || s.LifeRuntime.FoodBook != _seasons.PlayBook) yield break;
        foreach (var (id, count) in s.LifeJob.MagicFoodTimes)
        {
            var row = _data.Row("LifeMagicFoodAttrConfig", id);
            if (row is null || !Current(row.Value)) continue;
            foreach (var (attribute, value) in GameData.Pairs(row.Value, "_kAttrs"))
                yield return (attribute, value * Math.Clamp(count, 0, GameData.Int(row.Value, "_kLimit")));
        }
    }
    /// <summary>
    /// Slot is the sort key in its container, ExtraSlot tells the extra-skill container apart, Type
    /// is the function type, Value is the first function datum (0 when none), and Extra holds the
    /// extra function data.
    /// </summary>
    private readonly record struct LifeSkill(long Job, int Slot, bool ExtraSlot, int Type, long Value, long[] Extra, JsonElement Config);
    /// <summary>
    /// Enumerates lazily, so each caller sees the state at the time it iterates. Each distinct
    /// active job contributes skills from its title slots and extra slots when the selected skill
    /// is current, in the same group as the offered skill, not below its level, and the offered
    /// skill is still in that slot's pool.
    /// </summary>
    private IEnumerable<LifeSkill> SelectedSkills(GameSession s, DBLifeJobInfo? selectedLife = null)
    {
        var life = selectedLife ?? s.LifeJob;
        if (life is null) yield break;
        foreach (long job in life.ActiveLifejob.Values.Distinct())
        {
            if (!life.LifeJobInfoMap.TryGetValue(job, out var detail)) continue;
            foreach (var (container, extra) in new[] { (detail.TitleInfo.JobTitleDetail, false), (detail.TitleInfo.SkillExtraSkill, true) })
                foreach (var (sort, chosen) in container)
                {
                    // With no OriginalSkill recorded, the selected skill is treated as the offered
                    // one.
                    int selected = chosen.SelectedSkill, offeredId = chosen.OriginalSkill > 0 ? chosen.OriginalSkill : selected;
                    if (selected <= 0 || _data.Row("LifeSkillConfig", selected) is not { } skill || !Current(skill) ||
                        _data.Row("LifeSkillConfig", offeredId) is not { } offered || GameData.Int(offered, "_iGroup") != GameData.Int(skill, "_iGroup") ||
                        GameData.Int(skill, "_iLevel") < GameData.Int(offered, "_iLevel")) continue;
                    var slot = _data.Table("LifeSkillSlots").Values.FirstOrDefault(r => GameData.Int(r, "_iJobId") == job && GameData.Int(r, "_iSort") == sort);
                    if (slot.ValueKind != JsonValueKind.Object || GameData.Pairs(slot, "_kSkillpool").All(p => p.Key != offeredId)) continue;
                    yield return new LifeSkill(job, sort, extra, checked((int)GameData.Int(skill, "_iFuctionType")),
                        Numbers(skill, "_kFuctionDatas").FirstOrDefault(), Numbers(skill, "_kFuctionExtraData"), skill);
                }
        }
    }
    /// <summary>
    /// A missing extra value reads as 0.
    /// </summary>
    private static long Extra(LifeSkill skill, int at) => skill.Extra.Length <= at ? 0 : skill.Extra[at];
    /// <summary>
    /// Chance is per 100000 and clamped; 25000 succeeds a quarter of the time, while negative
    /// values never succeed.
    /// </summary>
    private static bool Chance(long perHundredThousand) => Random.Shared.NextInt64(100_000) < Math.Clamp(perHundredThousand, 0, 100_000);
    /// <summary>
    /// True only when exactly two slots are active and both jobs have the given _iType.
    /// </summary>
    private bool BothActiveOfType(GameSession s, long type) => s.LifeJob is { } life && life.ActiveLifejob.Count == 2 &&
        life.ActiveLifejob.Values.All(job => _data.Row("LifeJobConfig", job) is { } row && GameData.Int(row, "_iType") == type);
    /// <summary>
    /// A category of 0 or less never matches; forge rows list categories in _iTypeConfig and
    /// collection rows in _iTypeConfigIDs.
    /// </summary>
    private static bool HasCategory(JsonElement row, bool forge, long category) => category > 0 &&
        Numbers(row, forge ? "_iTypeConfig" : "_iTypeConfigIDs").Contains(category);
    /// <summary>
    /// Starts from the row's base cost and subtracts matching skills: types 6 to 8 for gathering
    /// and 22 to 24 for forging, some only for two active jobs of one type or a minimum quality.
    /// Example: base 20 with a type 6 skill of 5 and an applicable type 8 skill of 3 costs 12; the
    /// result never goes below 0.
    /// </summary>
    private int VigorCost(GameSession s, JsonElement row, bool forge)
    {
        long value = GameData.Int(row, "_iVitalitycost");
        foreach (var skill in SelectedSkills(s))
            value -= skill.Type switch
            {
                6 when !forge => skill.Value,
                7 when !forge && BothActiveOfType(s, 1) => skill.Value,
                8 when !forge && GameData.Int(row, "_iQuality") >= Extra(skill, 0) && HasCategory(row, false, Extra(skill, 1)) => skill.Value,
                22 when forge => skill.Value,
                23 when forge && BothActiveOfType(s, 2) => skill.Value,
                24 when forge && GameData.Int(row, "_iQuality") >= Extra(skill, 0) => skill.Value,
                _ => 0
            };
        return checked((int)Math.Max(0, value));
    }
    /// <summary>
    /// Forging uses _iTime, gathering the second _iPlayParam value (0 when absent). Skill
    /// reductions are per 100000: base 10000 with a 20000 reduction gives 8000. The result is at
    /// least 1.
    /// </summary>
    private int OperationDuration(GameSession s, JsonElement row, bool forge)
    {
        long[] times = Numbers(row, "_iPlayParam");
        long baseTime = forge ? GameData.Int(row, "_iTime") : times.Length > 1 ? times[1] : 0;
        long reduction = SelectedSkills(s).Where(x => x.Type == (forge ? 2 : 1)).Sum(x => x.Value);
        return checked((int)Math.Max(1, baseTime * Math.Max(0, 100_000 - reduction) / 100_000));
    }
    /// <summary>
    /// The bonus is per 100000 of base: base 50 with bonus 10000 gives 55, using integer division.
    /// </summary>
    private long OperationExp(GameSession s, JsonElement row, bool forge)
    {
        long baseExp = GameData.Int(row, forge ? "_iEXPgained" : "_iNeedExp");
        long bonus = SelectedSkills(s).Where(x => x.Type == (forge ? 31 : 19)).Sum(x => x.Value);
        return checked(baseExp + baseExp * bonus / 100_000);
    }
    /// <summary>
    /// Any type 34 (forge) or type 14 (gather) skill that wins its roll makes the operation free;
    /// Any stops at the first success.
    /// </summary>
    private bool RollFreeVigor(GameSession s, JsonElement row, bool forge)
    {
        var skills = SelectedSkills(s).ToArray();
        return skills.Any(x => x.Type == (forge ? 34 : 14) && RollSkillChance(skills, x));
    }
    /// <summary>
    /// The final chance goes through Chance, so the combined per-100000 value is clamped.
    /// </summary>
    private static bool RollSkillChance(IReadOnlyList<LifeSkill> skills, LifeSkill skill)
    {
        long per = skill.Value;
        // Skill tag 2 adds the summed type-42 chance.
        if (Numbers(skill.Config, "_kSkillTags").Contains(2))
            per += skills.Where(x => x.Type == 42).Sum(x => x.Value);
        return Chance(per);
    }
    /// <summary>
    /// Reads one entry of the skill's _iDescription array as text and parses it as a number; a
    /// missing field, short array or unparsable entry gives 0.
    /// </summary>
    private static long DescriptionArgument(LifeSkill skill, int index)
    {
        if (!skill.Config.TryGetProperty("_iDescription", out var arguments) ||
            arguments.ValueKind != JsonValueKind.Array || arguments.GetArrayLength() <= index) return 0;
        return long.TryParse(arguments[index].ToString(), out long value) ? value : 0;
    }
    /// <summary>
    /// Starts from the configured vigor maximum. Type 36 adds its value once, and types 38 to 41
    /// add their value for each distinct active job whose title level reaches 5, 6, 4 or 3
    /// respectively; for example a type 38 skill worth 100 with active jobs at title levels 5 and 2
    /// adds 100. A staged life can be passed so unsaved titles count.
    /// </summary>
    private long VigorLimit(GameSession s, DBLifeJobInfo? nextLife = null)
    {
        var life = nextLife ?? s.LifeJob;
        long limit = RestrictMax(VigorId);
        foreach (var skill in SelectedSkills(s, life))
        {
            if (skill.Type == 36) limit += skill.Value;
            else if (skill.Type is 38 or 39 or 40 or 41)
            {
                int requiredTitle = skill.Type switch { 38 => 5, 39 => 6, 40 => 4, _ => 3 };
                long eligible = life!.ActiveLifejob.Values.Distinct().Count(job =>
                    life.LifeJobInfoMap.TryGetValue(job, out var detail) && detail.TitleInfo.JobLevel >= requiredTitle);
                limit += checked(eligible * skill.Value);
            }
        }
        return limit;
    }
    /// <summary>
    /// The bonus is per 100000 of base: base 200 with bonus 50000 restores 300.
    /// </summary>
    private long PotionAmount(GameSession session, long baseValue)
    {
        long bonus = SelectedSkills(session).Where(x => x.Type == 45).Sum(x => x.Value);
        return checked(baseValue + baseValue * bonus / 100_000);
    }
    /// <summary>
    /// The rate is out of 10000. Non-main drops gain a tenth of each type 15 skill's value when the
    /// skill lists the drop's quality, so a value of 5000 adds 500; the result is clamped to 0 to
    /// 10000.
    /// </summary>
    private int DropChance(GameSession s, JsonElement drop)
    {
        long chance = GameData.Int(drop, "_iDropRate");
        if (GameData.Int(drop, "_iIsMain") == 0)
            foreach (var skill in SelectedSkills(s).Where(x => x.Type == 15))
                if (skill.Extra.Contains(GameData.Int(drop, "_iQuality"))) chance += skill.Value / 10;
        return checked((int)Math.Clamp(chance, 0, 10000));
    }
    /// <summary>
    /// Applies only when neither the budget nor the remaining currency has any vigor left; the
    /// first type 44 skill that wins its roll sets the budget to a tenth of the vigor limit, at
    /// least 1. That limit is computed from the session's current life state, not the staged one.
    /// </summary>
    private void RecoverZeroVigor(GameSession s, DBRestrictInfo restrict, long currencyVigorRemaining)
    {
        var vigor = restrict.RestrictCount[VigorId];
        if (vigor.Count > 0 || currencyVigorRemaining > 0) return;
        foreach (var skill in SelectedSkills(s).Where(x => x.Type == 44))
            if (Chance(skill.Value)) { vigor.Count = Math.Max(1, VigorLimit(s) / 10); break; }
    }
    /// <summary>
    /// Returns the slot object inside the staged clone, so counter changes are committed with the
    /// rest of the operation.
    /// </summary>
    private LifeJobTitleSkillInfo StagedSlot(DBLifeJobInfo next, LifeSkill skill)
    {
        var life = next.LifeJobInfoMap[skill.Job];
        return skill.ExtraSlot ? life.TitleInfo.SkillExtraSkill[skill.Slot] : life.TitleInfo.JobTitleDetail[skill.Slot];
    }
    /// <summary>
    /// Counts triggers in the slot's Param1 up to the skill's first extra value; with a maximum of
    /// 3 the third call returns true and resets the counter to 0. A maximum of 0 or less never
    /// triggers and leaves the counter untouched.
    /// </summary>
    private bool CounterReached(DBLifeJobInfo next, LifeSkill skill)
    {
        long maximum = Extra(skill, 0);
        if (maximum <= 0) return false;
        var slot = StagedSlot(next, skill);
        slot.ExtraInfo ??= new();
        slot.ExtraInfo.Param1 = checked(slot.ExtraInfo.Param1 + 1);
        if (slot.ExtraInfo.Param1 < maximum) return false;
        slot.ExtraInfo.Param1 = 0;
        return true;
    }
    /// <summary>
    /// Collects the item ids of the collection's main drops; only grants of these items can be
    /// rerolled or multiplied by gather skills.
    /// </summary>
    private HashSet<int> MainEntries(JsonElement collection)
    {
        var entries = new HashSet<int>();
        foreach (long dropId in Numbers(collection, "_iDropId"))
        {
            var drop = _data.Row("LifeDropConfig", dropId);
            if (drop is { } value && GameData.Int(value, "_iIsMain") == 1)
                foreach (long item in Numbers(value, "_iItemId")) entries.Add(checked((int)item));
        }
        return entries;
    }
    /// <summary>
    /// Appends each source grant with its count multiplied by copies; nothing is added for zero or
    /// fewer copies.
    /// </summary>
    private static void AddCopies(List<AwardGrant> target, IReadOnlyList<AwardGrant> source, int copies)
    {
        if (copies <= 0) return;
        foreach (var grant in source) target.Add(grant with { Count = checked(grant.Count * copies) });
    }
    /// <summary>
    /// Only the first main output is used, added once with Count equal to units rather than
    /// multiplied by its own count.
    /// </summary>
    private static void AddMainUnits(List<AwardGrant> target, IReadOnlyList<AwardGrant> main, int units)
    {
        if (units <= 0 || main.Count == 0) return;
        target.Add(main[0] with { Count = units });
    }
    /// <summary>
    /// Changes grants and costs in place for one forge unit or one gather. A selected type 35 skill
    /// aborts with an exception that callers report as 6606. Forge skills add copies or single
    /// units of main output and may remove materials; gather skills reroll main counts, add main
    /// units and support drops, and may duplicate everything. Bonus award groups are resolved for
    /// both at the end.
    /// </summary>
    private void ApplySkillRewards(GameSession s, DBLifeJobInfo nextLife, JsonElement row, bool forge,
        List<AwardGrant> grants, List<(int Entry, long Count)> costs, IReadOnlyList<AwardGrant>? mainGrants = null,
        int extraMain = 0)
    {
        var skills = SelectedSkills(s).ToArray();
        if (skills.Any(x => x.Type == 35))
            throw new AwardResolutionException("selected life skill requires untraced special output policy");
        if (forge)
        {
            // Main outputs are fixed before any additions, so copies added here do not multiply
            // each other.
            var mainOutputs = grants.ToArray();
            int mainUnits = 0;
            foreach (var skill in skills)
            {
                // Types 25, 26 and 28 read their category from the second extra value because the
                // first is their quality or counter threshold.
                bool categoryOk = HasCategory(row, true, skill.Type is 25 or 26 or 28 ? Extra(skill, 1) : Extra(skill, 0));
                switch (skill.Type)
                {
                    case 25 when categoryOk && GameData.Int(row, "_iQuality") >= Extra(skill, 0) && RollSkillChance(skills, skill):
                        AddCopies(grants, mainOutputs, 1); break;
                    case 26 when categoryOk && CounterReached(nextLife, skill):
                        AddMainUnits(grants, mainOutputs, 1); mainUnits++; break;
                    case 27 when categoryOk && RollSkillChance(skills, skill):
                        AddMainUnits(grants, mainOutputs, 1); break;
                    case 28 when categoryOk && GameData.Int(row, "_iQuality") >= Extra(skill, 0) && RollSkillChance(skills, skill):
                        AddMainUnits(grants, mainOutputs, 1); break;
                    // A successful roll removes one randomly chosen material entry from this
                    // unit's cost.
                    case 29 when costs.Count > 0 && Chance(skill.Value): costs.RemoveAt(Random.Shared.Next(costs.Count)); break;
                    case 33 when RollSkillChance(skills, skill): costs.Clear(); break;
                }
            }
            // Each type 37 skill adds its value in main units for every type 26 counter trigger in
            // this unit.
            foreach (var stack in skills.Where(x => x.Type == 37))
                AddMainUnits(grants, mainOutputs, checked((int)(stack.Value * mainUnits)));
        }
        else
        {
            var allowed = MainEntries(row);
            var main = (mainGrants ?? []).Where(g => allowed.Contains(g.Entry)).ToArray();
            foreach (var skill in skills.Where(x => x.Type == 16))
            {
                int multi = checked((int)Extra(skill, 0));
                if (multi >= 1) for (int i = 0; i < main.Length; i++)
                {
                    // Record equality finds the matching grant; both the list and the main array
                    // take the rerolled count, a uniform value from 1 to the skill's first extra
                    // value.
                    int at = grants.FindIndex(g => g.Equals(main[i]));
                    if (at >= 0) grants[at] = main[i] = main[i] with { Count = Random.Shared.Next(1, multi + 1) };
                }
            }
            // Extra main units start from the caller's extraAwards; events counts how many skills
            // added units, for type 37 below.
            int extra = Math.Max(0, extraMain), events = 0;
            foreach (var skill in skills)
            {
                switch (skill.Type)
                {
                    case 9 when nextLife.LifeJobInfoMap[skill.Job].TitleInfo.JobLevel >= 5: extra += checked((int)skill.Value); events++; break;
                    case 10 when GameData.Int(row, "_iQuality") >= Extra(skill, 0) &&
                        HasCategory(row, false, Extra(skill, 1)): extra += checked((int)skill.Value); events++; break;
                    // Fires while Energy is below the description percentage of the vigor limit:
                    // with argument 30, limit 1000 and Energy 250, 25000 < 30000 holds.
                    case 11 when Energy(s) * 100L < DescriptionArgument(skill, 1) * VigorLimit(s):
                        extra += checked((int)skill.Value); events++; break;
                    case 12 when CounterReached(nextLife, skill): extra++; events++; break;
                    case 13: extra += checked((int)skill.Value); events++; break;
                }
            }
            // Each type 37 skill adds its value once per counted event; two events with a value of
            // 1 add 2 units.
            extra += checked((int)(skills.Where(x => x.Type == 37).Sum(x => x.Value) * events));
            AddMainUnits(grants, main, extra);
            foreach (var support in skills.Where(x => x.Type == 21 && RollSkillChance(skills, x)))
                grants.AddRange(_awards.Resolve(s, Extra(support, 0), _seasons.PlayBook).Grants);
            // One successful roll duplicates every grant present at this point, including the
            // extra units and support drops.
            if (skills.Any(x => x.Type == 17 && Chance(x.Value))) AddCopies(grants, [.. grants], 1);
        }
        foreach (var bonus in skills.Where(x => x.Type == (forge ? 32 : 20)))
            foreach (var grant in _awards.Resolve(s, Extra(bonus, 0), _seasons.PlayBook).Grants)
                grants.Add(grant with { Count = checked(grant.Count * (int)(bonus.Value * 100)) });
    }

    /// <summary>
    /// Type 35 skills are kept out of offers and choices, matching the exception in
    /// ApplySkillRewards.
    /// </summary>
    private bool CanActivateLifeSkill(int id) => _data.Row("LifeSkillConfig", id) is { } row && GameData.Int(row, "_iFuctionType") != 35;

    /// <summary>
    /// The next title row is the one for this job at current title level plus one; none gives 6609
    /// and a failed condition 6608. The clone's title level rises, the row's skill slot gets a new
    /// offer that replaces any existing one at that sort key, and the row's unlock cost is charged.
    /// </summary>
    public async Task UpgradeTitleAsync(GameSession s, UpGradeJobTileReq req)
    {
        using var gate = await CharacterService.Lock(s);
        int error = ActiveLevel(s, req.JobId) < 0 ? 6601 : 0;
        if (error == 0)
        {
            var job = s.LifeJob!.LifeJobInfoMap[req.JobId];
            var next = _data.Table("LifeJobTitleConfig").Values.FirstOrDefault(r =>
                GameData.Int(r, "_iJobId") == req.JobId && GameData.Int(r, "_iLevel") == job.TitleInfo.JobLevel + 1);
            error = next.ValueKind != JsonValueKind.Object ? 6609 :
                !_functions.ConditionMet(s, GameData.Int(next, "_iCondition")) ? 6608 : 0;
            if (error == 0)
            {
                var staged = s.LifeJob.Clone();
                var info = staged.LifeJobInfoMap[req.JobId].TitleInfo;
                info.JobLevel++;
                if (_data.Row("LifeSkillSlots", GameData.Int(next, "_iSlotId")) is { } slot)
                    info.JobTitleDetail[(int)GameData.Int(slot, "_iSort")] = Offer(slot);
                var cost = Costs(next, "_kUnlockcost");
                var received = await CommitAsync(s, "cd13c/life-title-upgrade", staged, s.Restrictions!.Clone(), Copy(s.LifeRuntime), cost, [], null, null, null, new { job = req.JobId, level = info.JobLevel });
                if (received is null) error = _character.ShortageOf(s, cost);
            }
        }
        await s.SendGameAsync(UpgradeTitle, new UpGradeJobTileResp { Result = error });
    }
    /// <summary>
    /// Pool weights are the slot weight times the skill's _iProbability, with zero-weight and type
    /// 35 skills dropped. Up to three distinct skills are drawn without replacement; with weights
    /// 10, 30 and 60 a draw of 35 passes the first (25 left) and stops at the second. The original
    /// skill is kept as both original and selected.
    /// </summary>
    private LifeJobTitleSkillInfo Offer(JsonElement slot, int original = 0)
    {
        var pool = GameData.Pairs(slot, "_kSkillpool")
            .Where(p => p.Value > 0 && CanActivateLifeSkill((int)p.Key))
            .Select(p => (Skill: p.Key, Weight: p.Value * GameData.Int(_data.Row("LifeSkillConfig", p.Key)!.Value, "_iProbability")))
            .Where(p => p.Weight > 0).ToList();
        var info = new LifeJobTitleSkillInfo { OriginalSkill = original, SelectedSkill = original };
        for (int i = 0; i < 3 && pool.Count > 0; i++)
        {
            double value = Random.Shared.NextDouble() * pool.Sum(p => p.Weight);
            int index = 0;
            while (index < pool.Count - 1 && (value -= pool[index].Weight) >= 0) index++;
            int skill = checked((int)pool[index].Skill);
            info.OptionalSkills[skill] = skill;
            pool.RemoveAt(index);
        }
        return info;
    }
    /// <summary>
    /// The chosen skill must be one of the slot's offers or its original, else 6605. Choosing a
    /// different skill clears the slot's counters, and it becomes the original so later rerolls
    /// keep it.
    /// </summary>
    public async Task ChooseTitleAsync(GameSession s, ChooseTitlePointReq req, bool extra)
    {
        using var gate = await CharacterService.Lock(s);
        int error = ActiveLevel(s, (int)req.LifejobId) < 0 ? 6601 :
            req.Level is < 1 or > int.MaxValue || req.TitlePoint is < 1 or > int.MaxValue ? 82 : 0;
        if (error == 0)
        {
            var next = s.LifeJob!.Clone();
            var info = next.LifeJobInfoMap[(long)(int)req.LifejobId].TitleInfo;
            var container = extra ? info.SkillExtraSkill : info.JobTitleDetail;
            if (!container.TryGetValue((int)req.Level, out var slot) || !CanActivateLifeSkill((int)req.TitlePoint) ||
                !(slot.OptionalSkills.Values.Contains((int)req.TitlePoint) || slot.OriginalSkill == req.TitlePoint)) error = 6605;
            else
            {
                if (slot.OriginalSkill != req.TitlePoint) slot.ExtraInfo = null;
                slot.SelectedSkill = (int)req.TitlePoint;
                slot.OriginalSkill = slot.SelectedSkill;
                await CommitAsync(s, "cd13c/life-title-choose", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime), [], [], null, null, null, new { job = req.LifejobId, slot = req.Level, skill = req.TitlePoint, extra });
            }
        }
        if (extra) await s.SendGameAsync(ChooseTitleEx, new ChooseTitlePointExResp { Result = error });
        else await s.SendGameAsync(ChooseTitle, new ChooseTitlePointResp { Result = error });
    }
    /// <summary>
    /// Looks up the slot config by job and sort key equal to level, rerolls its offers while
    /// keeping the current original or selected skill, copies the counters over, and charges the
    /// slot's refresh cost; a missing slot in either place gives 6605.
    /// </summary>
    public async Task RefreshTitleAsync(GameSession s, long job, long level, bool extra)
    {
        using var gate = await CharacterService.Lock(s);
        int error = ActiveLevel(s, job) < 0 ? 6601 : level is < 1 or > int.MaxValue ? 82 : 0;
        if (error == 0)
        {
            var next = s.LifeJob!.Clone();
            var info = next.LifeJobInfoMap[job].TitleInfo;
            var container = extra ? info.SkillExtraSkill : info.JobTitleDetail;
            var slot = _data.Table("LifeSkillSlots").Values.FirstOrDefault(r => GameData.Int(r, "_iJobId") == job && GameData.Int(r, "_iSort") == level);
            if (!container.TryGetValue((int)level, out var current) || slot.ValueKind != JsonValueKind.Object)
                error = 6605;
            else
            {
                container[(int)level] = Offer(slot, current.OriginalSkill > 0 ? current.OriginalSkill : current.SelectedSkill);
                container[(int)level].ExtraInfo = current.ExtraInfo?.Clone();
                var cost = Costs(slot, "_kRefreshcost");
                var received = await CommitAsync(s, "cd13c/life-title-refresh", next, s.Restrictions!.Clone(), Copy(s.LifeRuntime),
                    cost, [], null, null, null, new { job, level, extra, options = container[(int)level].OptionalSkills.Keys.ToArray() });
                if (received is null) error = _character.ShortageOf(s, cost);
            }
        }
        if (extra) await s.SendGameAsync(RefreshTitleEx, new RefreshTitlePointExResp { Result = error });
        else await s.SendGameAsync(RefreshTitle, new RefreshTitlePointResp { Result = error });
    }
}
