/*
 * Builds and updates per-player state for adventure-style activities (fragment gathering, racing,
 * world exploration, journey and season eve), and routes their sub-requests from a common activity
 * request to the matching handler. Handlers follow one pattern: check the activity gate and the
 * config rows, clone session.NewActivities, change the clone, then pass it to
 * CommitAdventureAsync, so a rejected request leaves live state untouched. Season-eve actions also
 * change state shared by all players. They read it, change it and save it inside the same commit
 * while holding _adventureSocialGate, so two players cannot overwrite each other's changes.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;
using ExploreNodeConfig = LansaNix.Server.Data.Config.ExploreNodeConfig;
using ExplorePhaseConfig = LansaNix.Server.Data.Config.ExplorePhaseConfig;
namespace LansaNix.Server.Game;

public sealed partial class NewActivityService(GameData data, CharacterService character, FunctionService functions, RoleStore roles, AccountStore accounts, ItemStore items, MailService mail, SeasonService seasons, TimeProvider clock, ActivityClock activityClock, AwardService awards, TaskService tasks, SessionRegistry sessions, GameLoop loop, Deadlines deadlines, LifeJobService life, SceneService scene, WorldData worldData, InstanceService instances, DungeonService dungeons, PronteraDefenseService defense, TeamService teams, bool freePremiumPass, bool passPlay, bool freeProducts, int freeTopUpsPerDay, ILogger<NewActivityService> log)
{
    private const int PreCrystal = 1350001;
    private const int PreCrystalScore = 50000;
    private const int TreasureBossChat = 401;
    private const uint SystemBroadcast = 1022;
    private const int TreasureEliteKillMail = 1095;
    private const int TreasureBossKillMail = 11603;
    private const int TreasureAssistMail = 11604;
    private const int ExplorationActivity = 111;
    private const int ConchInteraction = 7000006;
    private const int SpecialConchInteraction = 7000008;
    private const string ConchDeadline = "exploration-conch";
    private const long ConchUidBase = 13194139533312L;
    private const int PillarFinishInteraction = 7000100;
    private const int EnterMusicGameAction = 350;
    private const int WorldExplorationType = 14;
    private const int ConchNpcType = 2;
    private const int ConchNpcSubType = 12;
    private const int CheckAreaCondition = 4003;
    private const int ChapterTimeCondition = 16001;
    private const int FunctionOpenCondition = 1100;
    public const uint ActivitySync = 5013;
    public const uint WorldExplorationSync = 5042;
    public const uint MonthCardSync = 5054;
    public const uint GetList = 82951;
    public const uint GetReward = 82975;
    public const uint Common = 82976;
    public const uint Notify = 82977;
    public const uint LevelAward = 83200;
    public const uint FunctionPreviewAward = 83201;
    /// <summary>
    /// Each constructor parameter is kept in a readonly field, so the collaborators and the pass
    /// and top-up settings stay fixed for the life of the service.
    /// </summary>
    private readonly GameData _data = data;
    private readonly CharacterService _character = character;
    private readonly FunctionService _functions = functions;
    private readonly RoleStore _roles = roles;
    private readonly AccountStore _accounts = accounts;
    private readonly ItemStore _items = items;
    private readonly MailService _mail = mail;
    private readonly SeasonService _seasons = seasons;
    private readonly TimeProvider _clock = clock;
    private readonly ActivityClock _activityClock = activityClock;
    private readonly AwardService _awards = awards;
    private readonly TaskService _tasks = tasks;
    private readonly SessionRegistry _sessions = sessions;
    private readonly GameLoop _loop = loop;
    private readonly Deadlines _deadlines = deadlines;
    private readonly LifeJobService _life = life;
    private readonly SceneService _scene = scene;
    private readonly WorldData _worldData = worldData;
    private readonly InstanceService _instances = instances;
    private readonly DungeonService _dungeons = dungeons;
    private readonly PronteraDefenseService _defense = defense;
    private readonly TeamService _teams = teams;
    private readonly bool _freePremiumPass = freePremiumPass;
    private readonly bool _passPlay = passPlay;
    private readonly bool _freeProducts = freeProducts;
    private readonly int _freeTopUpsPerDay = freeTopUpsPerDay;
    private readonly ILogger<NewActivityService> _log = log;
    private const long DailyTaskRefresh = 1013;
    private const string DeadlineKey = "new-activity";
    private const int SouthernMorroc = 10522;
    private const int MorrocPhase = 102;
    private const int MorrocConch = 8000004;
    private const int MorrocPillar = 8000312;
    internal const int PassExpCurrency = 132;
    internal const int NovicePassExpCurrency = 920132;
    internal const int Liveness = 5;
    private const long PassDailyReward = 300;
    private const long PassWeeklyReward = 1000;
    private const long KillExp = 3;
    private const long KillExpDailyCap = 300;
    private const long DungeonExp = 200;
    private const long DungeonsPaidPerDay = 5;
    private const long MvpExp = 200;
    private const long MvpsPaidPerDay = 3;
    private const long ChapterExp = 500;
    private const long LivenessExp = 6;
    private const long NoviceQuestExp = 300;
    private const long OverflowChestExp = 2000;
    private const double PacePerDay = 2637.3626373626375;
    internal const long DailyTaskBase = 99130001;
    internal const long WeeklyTaskBase = 99130101;
    public const uint PassPanelMsg = 77014;
    private long[] _chapterEnds;
    public const uint CreateOrder = 2001;
    public const uint PayResult = 2002;
    public const uint FirstRechargeAward = 2003;
    public const uint FirstRechargeUpdate = 2004;
    private const long ChargeRecharge = 1;
    private const long ChargeProduct = 2;
    private const long ProductGiftPack = 1;
    private const long ProductMonthCard = 2;
    private const long ProductPass = 3;
    private const long PcPlatform = 3;
    private const long MonthCardActivity = 199;
    private const int MonthCardType = 21;
    private const int PassType = 23;
    private const long EveWriteLeadSeconds = 300;
    /// <summary>
    /// Fills in the sub-state that matches the row's _iActivityType. Every assignment uses ??=, so
    /// calling this again on existing info keeps the player's progress.
    /// </summary>
    private void InitializeAdventure(GameSession session, JsonElement row, PlayerActivityInfo info)
    {
        // ActivityParam is created even when the type matches no case below, leaving it empty but
        // not null.
        info.ActivityParam ??= new();
        switch (GameData.Int(row, "_iActivityType"))
        {
            case 5:
                // A player with no season state gets playbook 101.
                info.ActivityParam.FragmentGather ??= new()
                {
                    DailyData = new(),
                    Playbook = session.SeasonState?.PlayBookId ?? 101
                };
                break;
            case 13:
                info.ActivityParam.Racing ??= new();
                break;
            case 14:
                info.ActivityParam.WorldExploration ??= CreateWorldExploration();
                break;
            case 15:
                info.ActivityParam.Journey ??= CreateJourney();
                break;
            case 19:
                info.ActivityParam.SeasonEve ??= CreateSeasonEve();
                break;
        }
    }
    /// <summary>
    /// Builds the empty exploration map for every ExplorePhaseConfig row of activity 111. If two
    /// rows share a phase id, the later one replaces the earlier.
    /// </summary>
    private DBWorldExploration CreateWorldExploration()
    {
        var exploration = new DBWorldExploration { DropData = new() };
        foreach (var phase in _data.Table("ExplorePhaseConfig").Values
                     .Where(r => GameData.Int(r, "_iActivityid") == ExplorationActivity))
        {
            long phaseId = GameData.Int(phase, "_iPhaseID");
            // Rows with a zero phase id, or without a _kNodes array, are skipped silently.
            if (phaseId == 0 || !phase.TryGetProperty("_kNodes", out JsonElement nodes) || nodes.ValueKind != JsonValueKind.Array) continue;
            var target = new DBWorldExplorationPhase { PhaseCfgId = phaseId };
            foreach (var value in nodes.EnumerateArray())
            {
                // A node id is kept only when it is positive and has an ExploreNodeConfig row.
                // Unreadable numbers become 0 and are dropped.
                long nodeId = (long)(GameData.Number(value) ?? 0);
                if (nodeId > 0 && _data.Row("ExploreNodeConfig", nodeId).HasValue)
                    target.NodeInfos[nodeId] = new() { NodeCfgId = nodeId };
            }
            exploration.PhaseInfos[phaseId] = target;
        }
        return exploration;
    }
    /// <summary>
    /// Starts a journey at the node with the lowest _iChapter, breaking ties by the lowest _iID.
    /// </summary>
    private DBJourneyInfo CreateJourney()
    {
        var start = _data.Table("JourneyNodeConfig").Values.OrderBy(r => GameData.Int(r, "_iChapter")).ThenBy(r => GameData.Int(r, "_iID")).FirstOrDefault();
        // If JourneyNodeConfig is empty, FirstOrDefault yields a default JsonElement whose
        // ValueKind is Undefined, so CurNodeId and the first act fall back to 0. Travel always
        // begins on day 1 with 5 hours left.
        var journey = new DBJourneyInfo { CurNodeId = start.ValueKind == JsonValueKind.Object ? GameData.Int(start, "_iID") : 0, TravelInfo = new() { CurDay = 1, RemainHour = 5 }, EventInfo = new() };
        // Each JourneyAttrInitial entry is an [attribute, value] pair; for example [[1,10],[2,5]]
        // gives Attributes {1:10, 2:5}. Shorter entries are skipped and a repeated attribute keeps
        // its last value.
        foreach (var value in JourneyPublicArray("JourneyAttrInitial"))
            if (value.ValueKind == JsonValueKind.Array && value.GetArrayLength() >= 2)
                journey.Attributes[(long)(GameData.Number(value[0]) ?? 0)] = (long)(GameData.Number(value[1]) ?? 0);
        // A first act of 0 or less marks no act as current.
        var first = start.ValueKind == JsonValueKind.Object ? GameData.Int(start, "_iFirstAct") : 0;
        if (first > 0) journey.CurActIds[first] = true;
        return journey;
    }
    /// <summary>
    /// Returns the live session's journey, not a clone. The MapField indexer throws
    /// KeyNotFoundException if the activity has no entry.
    /// </summary>
    private DBJourneyInfo Journey(GameSession session, long activityId) => session.NewActivities.ActivityInfo[activityId].ActivityParam.Journey;
    /// <summary>
    /// Creates one empty progress entry per chapter row with a positive _iId. Later steps reject
    /// chapters that have no entry here.
    /// </summary>
    private PlayerActivitySeasonEve CreateSeasonEve()
    {
        var progress = new PlayerActivitySeasonEve();
        foreach (var chapter in _data.Table("SeasonEveChapterConfig").Values)
        {
            long id = GameData.Int(chapter, "_iId");
            if (id > 0) progress.ChapterInfo[id] = new();
        }
        return progress;
    }
    /// <summary>
    /// Returns true once it has handled a request and set its response, and false when no adventure
    /// field is set, so the caller can try other handlers. Only the first non-null field below is
    /// served, even if a request carries several.
    /// </summary>
    private async Task<bool> HandleAdventureCommonAsync(GameSession session, CommonActivityReq req, CommonActivityRes res)
    {
        // The eve gate runs before any eve dispatch, and also before GetInfo, which sets no Result
        // of its own.
        if (req.SeasonEveSelectWish != null || req.SeasonEveFindClue != null || req.SeasonEvePlayChapter != null || req.SeasonEveClaimAward != null || req.SeasonEveGetInfo != null)
        {
            // Only activity 117 gets a real type-19 gate check; any other activity id is refused
            // with 82.
            int eveGate = req.ActivityId == 117 ? ActivityError(session, req.ActivityId, 19, false) : 82;
            if (eveGate != 0) { res.Result = eveGate; return true; }
            // Shared eve state is brought up to date before the handler reads it.
            await ReconcileEveGlobalAsync(session, req.ActivityId);
        }
        if (req.FragmentGatherAsk != null) { res.FragmentGatherAsk = new(); res.Result = await FragmentAskCoreAsync(session, req.ActivityId, req.FragmentGatherAsk, res.FragmentGatherAsk); return true; }
        if (req.FragmentGatherAskFinished != null) { res.FragmentGatherAskFinished = new(); res.Result = await FragmentAskFinishedCoreAsync(session, req.ActivityId, req.FragmentGatherAskFinished, res.FragmentGatherAskFinished); return true; }
        if (req.FragmentGatherSend != null) { res.FragmentGatherSend = new(); res.Result = await FragmentSendCoreAsync(session, req.ActivityId, req.FragmentGatherSend); return true; }
        if (req.FragmentGatherCraft != null) { res.FragmentGatherCraft = new(); res.Result = await FragmentCraftCoreAsync(session, req.ActivityId, res.FragmentGatherCraft); return true; }
        if (req.FragmentGatherProgress != null) { res.FragmentGatherProgress = new(); res.Result = await FragmentProgressCoreAsync(session, req.ActivityId, req.FragmentGatherProgress); return true; }
        // The fill response repeats the result code in its own Err field, and PlayChapter below
        // does the same in Reason.
        if (req.FillPhaseNodeReq != null) { res.FillPhaseNodeRes = new(); res.Result = await WorldFillCoreAsync(session, req.ActivityId, req.FillPhaseNodeReq); res.FillPhaseNodeRes.Err = res.Result; return true; }
        if (req.SeasonEveSelectWish != null) { res.SeasonEveSelectWish = new() { Req = req.SeasonEveSelectWish.Clone() }; res.Result = await SelectWishAsync(session, req.ActivityId, req.SeasonEveSelectWish); return true; }
        if (req.SeasonEveFindClue != null) { res.SeasonEveFindClue = new() { Req = req.SeasonEveFindClue.Clone() }; res.Result = await FindClueAsync(session, req.ActivityId, req.SeasonEveFindClue, res.SeasonEveFindClue); return true; }
        if (req.SeasonEvePlayChapter != null) { res.SeasonEvePlayChapter = new() { Req = req.SeasonEvePlayChapter.Clone() }; res.Result = await PlayChapterAsync(session, req.ActivityId, req.SeasonEvePlayChapter); res.SeasonEvePlayChapter.Reason = res.Result; return true; }
        if (req.SeasonEveClaimAward != null) { res.SeasonEveClaimAward = new() { Req = req.SeasonEveClaimAward.Clone() }; res.Result = await ClaimEveAsync(session, req.ActivityId, req.SeasonEveClaimAward); return true; }
        // GetInfo changes no state and leaves Result at its default.
        if (req.SeasonEveGetInfo != null) { res.SeasonEveGetInfo = EveGlobalInfo(session); return true; }
        if (req.JourneyComplete != null) { res.JourneyComplete = new() { Req = req.JourneyComplete.Clone() }; res.Result = await CompleteJourneyAsync(session, req.ActivityId, req.JourneyComplete, false); return true; }
        if (req.JourneyReportEnterTime != null) { res.JourneyReportEnterTime = new() { Req = req.JourneyReportEnterTime.Clone() }; res.Result = await JourneyEnterAsync(session, req.ActivityId); return true; }
        if (req.JourneyReportOpenCompletePanel != null) { res.JourneyReportOpenCompletePanel = new() { Req = req.JourneyReportOpenCompletePanel.Clone() }; res.Result = await JourneyPanelAsync(session, req.ActivityId); return true; }
        if (req.JourneyGetPlayerComplete != null) { res.JourneyGetPlayerComplete = JourneyPlayerComplete(session, req.JourneyGetPlayerComplete.PlayerId); return true; }
        if (req.JourneyDungeonRestart != null) { res.JourneyDungeonRestart = new(); res.Result = await JourneyRestartAsync(session, req.ActivityId); return true; }
        // No adventure sub-request was present.
        return false;
    }
    /// <summary>
    /// Places one item into a 1-based slot of an exploration node, then commits it together with a
    /// one-unit entry for that item.
    /// </summary>
    private async Task<int> WorldFillCoreAsync(GameSession session, long activityId, WorldExplorationFillPhaseNodeReq req)
    {
        if (ActivityError(session, activityId, WorldExplorationType, false) is { } gate && gate != 0) return gate;
        // The phase must belong to this activity and be open, and the node must be listed in the
        // phase. The item must equal the configured piece at that slot: with _kPiecesID
        // [500,501,502], Position 2 accepts only item 501. Positions outside 1..3 return 82.
        if (_data.Row("ExplorePhaseConfig", req.PhaseCfgId) is not { } phase || GameData.Int(phase, "_iActivityid") != activityId || !WorldPhaseOpen(session, phase) ||
            _data.Row("ExploreNodeConfig", req.NodeCfgId) is not { } node || !Contains(phase, "_kNodes", req.NodeCfgId) || !node.TryGetProperty("_kPiecesID", out JsonElement pieces) || pieces.ValueKind != JsonValueKind.Array || req.Position is < 1 || req.Position > pieces.GetArrayLength() || (long)(GameData.Number(pieces[req.Position - 1]) ?? 0) != req.ItemId)
            return 82;
        // Changes go to a clone, so every early return below leaves the session unchanged.
        var next = session.NewActivities.Clone();
        var exploration = next.ActivityInfo[activityId].ActivityParam.WorldExploration;
        if (!exploration.PhaseInfos.TryGetValue(req.PhaseCfgId, out var target) || !target.NodeInfos.TryGetValue(req.NodeCfgId, out var nodeInfo)) return 82;
        // 359 means the slot is already filled or the node is already complete.
        if (nodeInfo.Items.ContainsKey(req.Position) || nodeInfo.IsFinished) return 359;
        nodeInfo.Items[req.Position] = req.ItemId;
        // A node completes when its filled slot count equals its piece count. With three pieces,
        // that is after the third fill.
        nodeInfo.IsFinished = nodeInfo.Items.Count == pieces.GetArrayLength();
        // Progress is recalculated on the cloned phase, so the new rate is committed with the
        // fill.
        UpdateChapterProgress(session, target);
        // The second argument is null, so no award is passed with the commit.
        int denied = await CommitAdventureAsync(session, next, null, [((int)req.ItemId, 1)]);
        // Task listeners are told only after a successful commit.
        if (denied == 0) _tasks.OnStateChanged(session);
        return denied;
    }
    private void OnExplorationQuestDelivered(GameSession session, long quest, AwardPlan a)
    {
        // A refresh is queued only when the delivered quest is the finish quest of some
        // exploration node.
        if (ExploreNodeConfig.All(_data).Any(n => n.FinishQuestId == quest)) QueueRefresh(session);
    }
    /// <summary>
    /// Sets phase.TotalRate as completion in parts of 10000 and returns true only when the value
    /// changed. Each node counts one unit per piece, plus one more if it has a finish quest. For
    /// example, two 3-piece nodes, one with a quest, give a total of 7. Three correct pieces plus
    /// that node finished with its quest delivered give 4, so the rate is 10000*4/7 = 5714 after
    /// integer truncation.
    /// </summary>
    private bool UpdateChapterProgress(GameSession session, DBWorldExplorationPhase phase)
    {
        // Without task state, quest delivery cannot be checked, so the rate is left alone.
        if (session.Tasks == null || ExplorePhaseConfig.Get(_data, phase.PhaseCfgId) is not { } config) return false;
        long total = 0, finished = 0;
        foreach (long nodeId in config.Nodes)
            if (ExploreNodeConfig.Get(_data, nodeId) is { } node)
            {
                var pieces = node.PiecesId;
                total += pieces.Length + (node.FinishQuestId > 0 ? 1 : 0);
                if (!phase.NodeInfos.TryGetValue(nodeId, out var info)) continue;
                // A slot counts only if it holds the exact configured item for that position.
                for (int i = 0; i < pieces.Length; i++) if (info.Items.TryGetValue(i + 1, out long id) && id == pieces[i]) finished++;
                // The quest unit counts only after the node is finished and its quest is
                // delivered.
                if (info.IsFinished && node.FinishQuestId > 0 && TaskService.IsDelivered(session, node.FinishQuestId)) finished++;
            }
        if (total == 0) return false;
        // A total of 0 was handled above, so this division is safe.
        int rate = (int)(10000 * finished / total);
        if (phase.TotalRate == rate) return false;
        phase.TotalRate = rate;
        return true;
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the phase is open when perpetual windows are enabled,
    /// or when Now lies within start..end inclusive. In both cases the window must parse.
    /// </summary>
    private bool WorldPhaseOpen(GameSession session, JsonElement row) => WorldPhaseWindow(session, row, out long start, out long end) && (_seasons.OpenContent.Enabled && _seasons.OpenContent.PerpetualWindows || start <= Now && Now <= end);
    private bool WorldPhaseWindow(GameSession session, JsonElement row, out long start, out long end)
    {
        // end must be assigned before the call, because if the start time fails to parse, the &&
        // short-circuits and the second TryStageSeconds never sets it.
        end = 0;
        var times = _seasons.Clock(Playbook(session)).StageTimeInfo;
        return TryStageSeconds(row, "_kStartTime", times, out start) && TryStageSeconds(row, "_kEndTime", times, out end);
    }
    /// <summary>
    /// Returns false when the field is missing or is not an array. Elements are compared by numeric
    /// value.
    /// </summary>
    private static bool Contains(JsonElement row, string field, long id) => row.TryGetProperty(field, out JsonElement values) && values.ValueKind == JsonValueKind.Array && values.EnumerateArray().Any(v => GameData.Number(v) == id);
    private async Task<int> SelectWishAsync(GameSession session, long activityId, SeasonEveSelectWishReq req)
    {
        if (ActivityError(session, activityId, 19, false) is { } gate && gate != 0) return gate;
        // Besides requiring the row to exist, its _iId must equal the requested id.
        if (_data.Row("SeasonEveWishConfig", req.WishId) is not { } wish || GameData.Int(wish, "_iId") != req.WishId) return 82;
        // A wish can be chosen only after global progress reaches SeasonEveTotalProgress; before
        // that the result is 105.
        if (ReadEveGlobal(session, activityId).Progress < EveConstant("SeasonEveTotalProgress")) return 105;
        var next = session.NewActivities.Clone();
        var eve = next.ActivityInfo[activityId].ActivityParam.SeasonEve;
        // Each player chooses a wish only once; later attempts return 359.
        if (eve.SelectWish != 0) return 359;
        eve.SelectWish = req.WishId;
        return await CommitAdventureAsync(session, next);
    }
    private async Task<int> FindClueAsync(GameSession session, long activityId, SeasonEveFindClueReq req, SeasonEveFindClueResp res)
    {
        if (ActivityError(session, activityId, 19, false) is { } gate && gate != 0) return gate;
        // The clue must be on the player's current map, within 12 units of its configured point on
        // the X/Z plane, and listed in some chapter's _kClueList. If several chapters list it, the
        // first one found is used.
        if (_data.Row("SeasonEveClueConfig", req.ClueId) is not { } clue || GameData.Int(clue, "_iMapId") != session.SceneEntry || _scene.ConfiguredPoint(session.SceneEntry, GameData.Int(clue, "_iPointId")) is not { } point || MonsterService.Distance(session.Position.X, session.Position.Z, point.X, point.Z) > 12f ||
            _data.Table("SeasonEveChapterConfig").Values.FirstOrDefault(c => Contains(c, "_kClueList", req.ClueId)) is not { ValueKind: JsonValueKind.Object } chapter) return 82;
        long chapterId = GameData.Int(chapter, "_iId");
        if (Now < EveChapterOpenTime(session, activityId, chapter)) return 105;
        long[] clues = chapter.GetProperty("_kClueList").EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
        // IndexOf returns -1 for a missing clue, so index becomes 0 and is rejected. Otherwise it
        // is the 1-based position in the chapter's list.
        int index = Array.IndexOf(clues, req.ClueId) + 1;
        if (index < 1) return 82;
        // The checked cast throws OverflowException if _iNoteTypeCount does not fit in an int.
        long noteId = EveNoteType(index, checked((int)GameData.Int(chapter, "_iNoteTypeCount")));
        var next = session.NewActivities.Clone();
        var eve = next.ActivityInfo[activityId].ActivityParam.SeasonEve;
        if (!eve.ChapterInfo.TryGetValue(chapterId, out var progress)) return 82;
        // The response is filled in even for repeat finds, so the client always learns the note
        // for that index.
        res.IsFirst = !progress.Clues.ContainsKey(req.ClueId);
        res.Index = index;
        res.NoteId = noteId;
        // A repeat find reports success without committing or touching shared counts.
        if (!res.IsFirst) return 0;
        progress.Clues[req.ClueId] = true;
        progress.Notes[index] = noteId;
        // The gate is held from reading the global state until it is saved, so increments from
        // several players are not lost.
        await _adventureSocialGate.WaitAsync();
        try
        {
            var global = ReadEveGlobal(session, activityId);
            var globalChapter = EveGlobalChapter(global, chapterId);
            // A clue not found before reads as count 0 and becomes 1.
            globalChapter.Clues.TryGetValue(req.ClueId, out long count);
            globalChapter.Clues[req.ClueId] = count + 1;
            // The persist callback writes the shared counts in the same transaction as the
            // player's clone.
            return await CommitAdventureAsync(session, next, persist: tx => SaveEveGlobal(session, activityId, global, tx));
        }
        finally { _adventureSocialGate.Release(); }
    }
    private async Task<int> PlayChapterAsync(GameSession session, long activityId, SeasonEvePlayChapterReq req)
    {
        if (ActivityError(session, activityId, 19, false) is { } gate && gate != 0) return gate;
        if (_data.Row("SeasonEveChapterConfig", req.ChapterId) is not { } chapter || GameData.Int(chapter, "_iId") != req.ChapterId) return 82;
        if (Now < EveChapterOpenTime(session, activityId, chapter)) return 105;
        // noteCount is how many notes the player must submit; noteTypes is the highest note value
        // allowed.
        int noteCount = EveConstant("SeasonEveChapterNoteCount"), noteTypes = checked((int)GameData.Int(chapter, "_iNoteTypeCount"));
        // With exactly noteCount entries and every key 1..noteCount present, no extra keys are
        // possible. For example, noteCount 3 needs keys 1, 2 and 3, each holding a note from 1 to
        // noteTypes.
        if (req.NoteIds.Count != noteCount || noteTypes < 1 || Enumerable.Range(1, noteCount).Any(index => !req.NoteIds.TryGetValue(index, out long note) || note < 1 || note > noteTypes))
            return 82;
        var next = session.NewActivities.Clone();
        if (!next.ActivityInfo[activityId].ActivityParam.SeasonEve.ChapterInfo.TryGetValue(req.ChapterId, out var progress)) return 82;
        // 105 covers three cases: the chapter is already finished, fewer than _iClueCount clues
        // have been found, or the notes do not match the expected EveNoteType sequence for each
        // index.
        if (progress.IsFinish || progress.Clues.Count < GameData.Int(chapter, "_iClueCount") || Enumerable.Range(1, noteCount).Any(index => req.NoteIds[index] != EveNoteType(index, noteTypes)))
            return 105;
        foreach (var pair in req.NoteIds)
        {
            long index = pair.Key, note = pair.Value;
            progress.Notes[index] = note;
        }
        progress.IsFinish = true;
        await _adventureSocialGate.WaitAsync();
        try
        {
            var global = ReadEveGlobal(session, activityId);
            // Shared progress is capped at the total. With a total of 100, current progress 95 and
            // 10 per chapter, it becomes 100, not 105.
            global.Progress = Math.Min(EveConstant("SeasonEveTotalProgress"), global.Progress + EveConstant("SeasonEveCompleteChapterProgress"));
            // The bullet time is Now scaled by 1000 into milliseconds.
            global.PlayerBullet.Add(new SeasonEveBulletInfo { PlayerId = session.Role.Id, ChapterId = req.ChapterId, TimeMs = Now * 1000 });
            // The oldest bullets are dropped from the front until at most
            // SeasonEveBarrageCacheCount remain.
            int limit = EveConstant("SeasonEveBarrageCacheCount");
            while (global.PlayerBullet.Count > limit) global.PlayerBullet.RemoveAt(0);
            // The chapter's _iAward is passed with the commit, and the shared progress and bullets
            // are saved in the same transaction.
            return await CommitAdventureAsync(session, next, [GameData.Int(chapter, "_iAward")], persist: tx => SaveEveGlobal(session, activityId, global, tx));
        }
        finally { _adventureSocialGate.Release(); }
    }
}
