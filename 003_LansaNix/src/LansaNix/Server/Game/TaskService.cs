/*
 * Validates and applies quest work for one player session: matching actions to server opcodes,
 * working out what a delivery costs or changes, checking NPC reach, and entering or leaving
 * cutscenes. Task actions come from config as arrays of strings. ServerOpcode resolves each action
 * through ActionConfig, and TryDeliveryActions turns the resolved opcodes into item costs, a quest
 * mount change and guild activity marks, or holds the delivery. A held delivery is logged through
 * LogHeldOnce. The public cutscene methods always take the session's task lock, await
 * BeforeProgress, change session state and then Save, in that order. Config-derived tables are
 * cached in nullable fields filled on first use.
 */
using Google.Protobuf;

using Microsoft.Extensions.Logging;

using LansaNix.Server.Accounts;

using LansaNix.Server.Data;

using LansaNix.Server.Data.Config;

using LansaNix.Server.Game.Ownership;

using LansaNix.Server.Maps;

using System.Globalization;

using System.Text.Json;


namespace LansaNix.Server.Game;

/// <summary>Quest acceptance and delivery. The client supplies a task id, the service enforces requirements.</summary>
public sealed partial class TaskService
{
    /// <summary>
    /// Used as an ActionConfig opcode in the TryDeliveryActions switch, not as a target type.
    /// </summary>
    internal const int MarkGuildActivityJoin = 115;
    /// <summary>
    /// Cache for DialogueRows; stays null until the first call and is never rebuilt afterwards.
    /// </summary>
    private List<(long Dialogue, string[][] Actions)>? _dialogueRows;
    /// <summary>
    /// Task target type ids; TryDeliveryActions matches TDialog against the first element of a
    /// target array.
    /// </summary>
    private const int TMapKill = 103043; private const int TUse = 103042;
    private const int TEquipment = 302002;
    private const int TGuide = 106003;
    private const int TCardStars = 103044;
    private const int TCardQuality = 103007;
    private const int TCraft = 103024;
    private const int TMvpOnce = 103022;
    private const int TResonance = 103023;
    private const int TTotalRefine = 103033;
    private const int TSubmit = 103051;
    private const int TRefineSlots = 302001;
    private const int TTreasure = 314001;
    private const int TSlotRefine = 103021;
    private const int TCraftQuality = 103006;
    private const int TCollect = 103050;
    private const int TEquipmentQuality = 106002;
    private const int TStrength = 103004;
    private const int TRefineCount = 103005;
    private const int TMvp = 103011;
    private const int TSkillRank = 311001;
    private const int TCargo = 103053;
    private const int TPydDownload = 106701;
    private const int TAfkSeconds = 106901;
    private const int TRestrictUse = 106906;
    private const int TOnePieceCount = 103049;
    private const int TTimedBattle = 106509;
    private const int TCaravan = 104011;
    private const int TDungeonPass = 101018;
    private const int TAreaAction = 106903;
    private const int TTalentLevels = 326002;
    private const int TPetsDeployed = 103034;
    private const int TTowerFloor = 101014;
    private const int TRentCareerSpecial = 309003;
    private const int TValhallaLayer = 334001;
    private const int TMonsterHunt = 318004;
    private const int TGuildHunt = 210011;
    private const int TDraculaWedding = 210010;
    private const int TPetQuality = 103009;
    private const int TPetLevel = 103010;
    private const int TPetQualityStar = 306001;
    private const int TPetCamp = 306002;
    private const int TPetSupport = 306003;
    private const int TTotemQuality = 103035;
    private const int TTotemSkills = 315002;
    private const int TTotemMaxed = 315003;
    private const int TTotemCombine = 315004;
    private const int TEchoQuality = 103036;
    private const int TEchoLevel = 316001;
    private const int TEchoResonance = 316002;
    private const int TEnchants = 302003;
    private const int TDummyChallenge = 210006;
    private const int TStunts = 302005;
    private const int TPetRoom = 306004;
    private const int TTenBossWin = 106602;
    private const int TTreasureDig = 106802;
    private const int TCoffinOrSurvivor = 210012;
    private const int TDragonCoffin = 210009;
    private const int TLeagueJoin = 106603;
    private const int TGveJoin = 103014;
    internal const int TChickenRank = 106501;
    internal const int TChickenUse = 106502;
    internal const int TChickenMonster = 106503;
    internal const int TChickenBox = 106504;
    internal const int TChickenEquip = 106505;
    internal const int TChickenDisguise = 106506;
    internal const int TChickenKill = 106507;
    private const int TJoinGuild = 104007;
    private const int TFriends = 103019;
    private const int TEchoLevelSum = 317001;
    private const int TEchoUpgrade = 317002;
    private const int TTowerJoin = 101007;
    private const int TTowerWin = 101010;
    private const int TTowerFloorReached = 104008;
    private const int TLike = 106902;
    private const int TLiveness = 101009;
    private const int TCampfire = 106018;
    private const int TLeagueScore = 106019;
    private const int TSiegeScore = 106611;
    private const int TGvgJoin = 106605;
    private const int TGvgWin = 106606;
    private const int TLogin = 106801;
    private const int TBattleMerit = 106610;
    private const int TBarroomActTime = 106010;
    private const int SeasonTreasureType = 13;
    private Dictionary<long, int>? _activityTasks;
    internal const int TSaplingChosen = 322001;
    internal const int TDeclaration = 322002;
    internal const int TWaterSapling = 322003;
    private long[]? _chickenTasks; // chicken goal specs, see Bind
    internal const int ChickenTaskType = 10;
    private const long ChickenFunction = 65;
    private const int RewardTypeChicken = 1;
    private const int ConnectTaskType = 19;
    internal const int TConnectMvp = 106012;
    internal const int TConnectSurvivor = 106013;
    internal const int TConnectAfk = 106014;
    internal const int TConnectBoss = 107005;
    /// <summary>
    /// Like MarkGuildActivityJoin, this is matched as a delivery action opcode in
    /// TryDeliveryActions.
    /// </summary>
    internal const int UpdateSocialityScore = 116;
    internal const int GainIntimacyAction = 107;

    /// <summary>
    /// Network message ids, typed uint and kept apart from the int target type ids above.
    /// </summary>
    public const uint TaskInfoSync = 5027;
    public const uint TaskAccept = 31202;
    public const uint TaskGiveUp = 31203;
    public const uint TaskDelivery = 31205;
    public const uint TaskFollow = 31206;
    public const uint TaskReset = 31204;
    public const uint TaskRewardNotice = 31211;
    public const uint TaskNpcChat = 31212;
    public const uint TaskFinishPyd = 31213;
    public const uint TaskSelectQuestBranch = 31215;
    public const uint TaskLuckyTurn = 31217;
    public const uint TaskTrackTeleport = 30016;
    public const uint TriggerTaskEvent = 31214;
    public const uint PlotActingEnd = 84011;
    public const uint ExitCutSceneState = 32709;
    public const uint TaskTrack = 31216;
    public const uint GoodsStack = 83651;
    public const uint ApiError = 99999;

    private const Romsg.TaskState Running = Romsg.TaskState.Running;
    private const Romsg.TaskState Finished = Romsg.TaskState.Finish;
    private const Romsg.TaskState Delivered = Romsg.TaskState.Delivery;

    private const int TDialog = 104001;
    private const int TArea = 104003;
    private const int TBaseLevel = 101002;
    private const int TClientInteract = 103046;
    private const int TPlot = 309002;
    private const int TKill = 104002;
    private const int TKillInvolved = 104014;
    private const int TKillOnMap = 310001;
    private const int TJobChange = 104005;
    private const int TSkillPoints = 104012;
    private const int TStatPoints = 104013;
    private const int TTaskDone = 104004;
    private const int TJobRank = 101019;

    private const int ReceiveAuto = 1;
    private const int ReceiveNpc = 2;
    private const int ReceiveUi = 3;

    public const long FirstTask = 10101010;
    private const long NoviceResume = 10101150;
    private const long FirstJobResume = 10101210;

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly SkillService _skills;
    private readonly FunctionService _functions;
    private readonly RoleStore _roles;
    private readonly WorldData _worldData;
    private readonly GameLoop _loop;
    private readonly AwardService _awards;
    private readonly SessionRegistry _sessions;
    private readonly ILogger<TaskService> _log;
    private readonly SeasonTalentService _talents;
    private readonly MountService _mounts;
    private readonly SceneService _scene;
    private readonly TimeProvider _clock;
    /// <summary>Task definitions read from TaskConfig.</summary>
    private Dictionary<long, TaskDef>? _defs;
    /// <summary>Previous task ids per follow-up task id.</summary>
    private Dictionary<long, List<long>>? _children;

    private const float InteractReach = 15f;

    private const int TDungeonStage = 200000;
    private const int TDungeonRating = 200001;
    private const int TWeakValue = 200003;
    private const int TDungeonAssists = 210003;
    private const int TDungeonBoss = 210004;
    private const int TDungeonStep = 210005;
    private const int DungeonTaskType = 4;
    private const int RingTaskType = 24;
    /// <summary>
    /// These are int.MaxValue - 1 and int.MaxValue.
    /// </summary>
    public const int FinalStep = 2147483646;
    public const int RunOver = 2147483647;
    private Dictionary<long, TaskDef[]>? _dungeonChains;

    private const int TGuildWarPoints = 106609;
    private const int TMovement = 107101;
    private const int TFactionPoints = 101022;
    private const int TFactionCrystal = 107102;
    private const int TRivalKill = 101023;
    private const int FactionSubTaskType = 25;
    public const int FactionFunction = 7202;
    private Dictionary<long, long>? _factionPoints;
    private Dictionary<long, int>? _factionTiers;

    public const long BecomeStrongerFunction = 48;
    private const int GrowthClassType = 20;
    private Dictionary<long, (long, int)>? _growthClass;
    private List<(long, long[])>? _growthTitles;

    private const int TTitle = 103001;
    private const int TTradeJoin = 103002;
    private const int TGuildAuctionJoin = 103003;
    private const int TBonfireJoin = 103013;
    private const int TLeagueJoinCount = 103015;
    private const int TOnHookTime = 103016;
    private const int TChatNum = 103020;
    private const int TNowMount = 101021;
    private const int TMapAwards = 318001;
    private const int TAreaAwards = 318002;
    private const int TMapAward = 318003;
    private const int TWaitSeconds = 309001;
    private const int TBranchChosen = 103052;
    private const int TVaultJoin = 106907;
    private const int SeasonTaskType = 12;
    private Dictionary<long[], long>? _waitTargets;
    private Dictionary<int, long[]>? _eventTasks;
    private ExploreNodeConfig[]? _exploreNodes;
    private Dictionary<long, MultiverseSettlementTask>? _settlementTasks;

    private const int GuildQuestType = 16;
    private const int AdventureGroupQuestType = 23;
    private Dictionary<long, (long, long)>? _plotRegions;
    private TimeSpan _nextPlotRegionScan;

    internal const int ManifestTypeRunRing = 18;
    private const int MainTaskType = 1;
    private const int SideTaskType = 2;
    private const int GuideTaskType = 3;
    private TaskDef[]? _rootTasks;

    internal const int BarRoomTaskType = 9;
    private const long TavernFunction = 2410;
    private long[]? _tavernTasks;

    /// <summary>
    /// Only stores dependencies; every config cache stays null until its first use.
    /// </summary>
    public TaskService(GameData data, CharacterService character, SkillService skills, FunctionService functions, RoleStore roles, WorldData worldData, GameLoop loop, AwardService awards, SessionRegistry sessions, ILogger<TaskService> log, SeasonTalentService talents, MountService mounts, SceneService scene, TimeProvider clock)
    {
        _data = data;
        _character = character;
        _skills = skills;
        _functions = functions;
        _roles = roles;
        _worldData = worldData;
        _loop = loop;
        _awards = awards;
        _sessions = sessions;
        _log = log;
        _talents = talents;
        _scene = scene;
        _mounts = mounts;
        _clock = clock;
    }

    /// <summary>
    /// Reads a config field that holds an array of action arrays. String items are kept as text,
    /// with null becoming an empty string, and other values use their raw JSON text. A non-array
    /// entry becomes an empty action. A missing or non-array field yields no actions. For example,
    /// [[20,501,3],"x"] becomes [["20","501","3"],[]].
    /// </summary>
    private static string[][] Actions(JsonElement row, string field) =>
        row.TryGetProperty(field, out var a) && a.ValueKind == JsonValueKind.Array
            ? a.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.Array
                ? e.EnumerateArray().Select(v => v.ValueKind == JsonValueKind.String ? v.GetString() ?? "" : v.ToString()).ToArray()
                : Array.Empty<string>()).ToArray()
            : Array.Empty<string[]>();

    /// <returns>
    /// The action's server opcode, -1 for an unknown action, and 0 for an empty or client-only action
    /// </returns>
    private int ServerOpcode(string[] action)
    {
        // Empty actions count as client-only, so they never hold a task.
        if (action.Length == 0 || action[0] == "") return 0;
        // A first element that is not an integer, or that has no ActionConfig row, makes the
        // action unknown (-1).
        JsonElement? config = int.TryParse(action[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? _data.Row("ActionConfig", id) : null;
        if (config is not JsonElement row) return -1;
        // The opcode is returned only when _iEXECHost is 1 or 2; any other host value means the
        // client runs the action, giving 0. For example, ["20","501","3"] with host 1 returns 20.
        var host = GameData.Int(row, "_iEXECHost");
        return host is 1 or 2 ? id : 0;
    }

    /// <summary>
    /// Accept actions pass only if each one is empty, client-only or the no-argument cutscene exit
    /// (621). An empty list passes because All is true for no elements.
    /// </summary>
    private bool AcceptActionsSupported(TaskDef def) => def.AcceptActions.All(a => ServerOpcode(a) is 0 or 621);

    /// <summary>Interpret a delivery's executed actions. Every executed opcode must resolve to a handled server opcode or a client-only action, otherwise the delivery is held.</summary>
    private bool TryDeliveryActions(GameSession session, OwnerContext context, TaskDef def, out List<(int Id, int Amount)> costs, out bool cutScene, out int? questMount, out List<long> guildActivities)
    {
        // The owner context is checked against the session's role before any output is produced.
        context.AssertRole(session.Role.Id);
        costs = new();
        cutScene = false;
        questMount = null;
        guildActivities = new();
        var actions = def.ExecActions.ToList();
        foreach (var action in actions)
        {
            switch (ServerOpcode(action))
            {
                // An item cost needs exactly three fields, a positive amount and an existing item.
                // For example, ["20","501","3"] adds (501, 3). Anything malformed falls through to
                // a hold.
                case 20:
                    if (action.Length == 3 && int.TryParse(action[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var itemId) &&
                        int.TryParse(action[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var need) && need > 0 && ItemExists(itemId)) costs.Add((itemId, need));
                    else goto case -1;
                    break;
                // Sets the pending mount; a later 412 in the same list replaces it.
                case 412: // QuestAzsTransform
                    if (action.Length == 2 && int.TryParse(action[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var ridingId)
                        && _mounts.IsConfigured(ridingId)) questMount = ridingId;
                    else goto case -1;
                    break;
                case 54: // QuestQianghuaSpecial
                    if (action.Length == 3 && long.TryParse(action[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var specTask) && _data.Row("TaskConfig", specTask) is not null
                        && int.TryParse(action[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var specRidingId) && _mounts.IsConfigured(specRidingId))
                    {
                        // Compares against the mount set earlier in this list, or the session's
                        // current quest mount when none was set. A match clears the mount to 0.
                        // For example, a 412 with 7 followed by a 54 naming mount 7 ends with
                        // questMount = 0.
                        if ((questMount ?? session.MountState.QuestMount) == specRidingId) questMount = 0;
                    }
                    else goto case -1;
                    break;
                case 621: // ExitCutScene
                    // Only the no-argument form is accepted; extra fields hold the delivery.
                    if (action.Length == 1) cutScene = true; else goto case -1;
                    break;
            case MarkGuildActivityJoin: // Lua GuildDevote.MarkActivityJoin
                    // The activity is recorded only when DailyActivityConfig has a row for it.
                    if (action.Length == 2 && long.TryParse(action[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var activityId)
                        && DailyActivityConfig.Get(_data, activityId) is DailyActivityConfig) guildActivities.Add(activityId);
                    else goto case -1;
                    break;
                case UpdateSocialityScore:
                    // A non-negative SocialityIntimacy result is accepted with nothing added to
                    // the outputs; a negative one holds the delivery.
                    if (SocialityIntimacy(action) >= 0) break; // host-only change
                    goto case -1;
                case 0:
                    break;
                // All others are explicit, validated holds until their host state is wired.
                case -1:
                // The first unhandled action logs the hold and returns false at once. Outputs
                // gathered before it are left as they are, and later actions are not examined.
                default: LogHeldOnce(session, def.Id, "server action " + string.Join(',', action) + ": resource semantics not implemented"); return false;
            }
        }
        // For each four-element dialogue target, finds dialogue rows whose actions include ["17",
        // target[3]]. For example, a target ending in 900 matches ["17","900"]. Unlike exec costs,
        // a dialogue item cost is added only when the player already holds enough, and is silently
        // skipped otherwise rather than holding the delivery.
        foreach (var dialogueTarget in def.Targets.Where(t => t is { Length: 4 } && t[0] == TDialog))
        {
            foreach (var dialogue in DialogueRows().Where(r => r.Actions.Any(a => a is ["17", var z] && z == dialogueTarget[3].ToString(CultureInfo.InvariantCulture))))
                foreach (var cost in dialogue.Actions.Where(a => ServerOpcode(a) == 20 && a.Length == 3))
                    if (int.TryParse(cost[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var item) && int.TryParse(cost[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var need) && need > 0 && ItemExists(item) && _character.CountOf(session, item) >= need)
                        costs.Add((item, need));
        }
        return true;
    }

    /// <summary>
    /// Records each (role, task, reason) triple in _heldLogged under its lock. The first occurrence
    /// logs a warning and repeats log at debug level. A session without a role is keyed as role 0.
    /// </summary>
    private void LogHeldOnce(GameSession session, long task, string reason)
    {
        var role = session.Role?.Id ?? 0;
        bool first;
        lock (_heldLogged) first = _heldLogged.Add((role, task, reason));
        if (first) LogHeld(task, role, reason); else LogHeldAgain(task, role, reason);
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Task {Task} held for {Role}: {Reason}")]
    private partial void LogHeld(long task, long role, string reason);
    [LoggerMessage(Level = LogLevel.Debug, Message = "Task {Task} still held for {Role}: {Reason}")]
    private partial void LogHeldAgain(long task, long role, string reason);

    /// <summary>
    /// DialogueConfig values may be one row or an array of rows, so both shapes are flattened. Only
    /// rows with at least one exec action are kept. The list is cached, so later config changes are
    /// not seen.
    /// </summary>
    private List<(long Dialogue, string[][] Actions)> DialogueRows() => _dialogueRows ??= _data.Table("DialogueConfig").SelectMany(kv => kv.Value.ValueKind == JsonValueKind.Array ? kv.Value.EnumerateArray() : Enumerable.Repeat(kv.Value, 1)).Select(r => (GameData.Int(r, "_iID"), Actions(r, "_iEXECAction"))).Where(r => r.Item2.Length > 0).ToList();

    /// <summary>Leave a player cutscene under the session's task lock.</summary>
    public async Task ExitCutSceneAsync(GameSession session)
    {
        // Holding the gate across BeforeProgress, the flag change and Save keeps this in order
        // with other task operations on the same session.
        using var gate = await LockTasksAsync(session);
        await (BeforeProgress?.Invoke(session) ?? Task.CompletedTask);
        session.InCutScene = false;
        Save(session);
    }

    /// <summary>Track an active task; a cutscene action of its track list enters the cutscene state.</summary>
    public async Task TrackAsync(GameSession session, Romsg.TaskTrackReq req)
    {
        using var gate = await LockTasksAsync(session);
        await (BeforeProgress?.Invoke(session) ?? Task.CompletedTask);
        // Returns without saving when tasks are not loaded, the task is not active, or it has no
        // definition.
        if (session.Tasks is null || !Active(session, req.TaskId) || !Defs().TryGetValue(req.TaskId, out var def)) return;
        foreach (var action in def.Track)
            if (ServerOpcode(action) == 621 && action.Length == 1) session.InCutScene = true;
        Save(session);
    }

    /// <summary>Validate the client's NPC interaction against the NPC's position, or the map point's when the NPC is not placed.</summary>
    private int ValidateNpc(GameSession session, long[] args, long uid)
    {
        // Expects args[1] to be the NPC id, args[2] the scene entry and args[3] the map point key,
        // with at least five elements. The entry must be the player's current scene, and the scene
        // must not be loading.
        if (args.Length < 5 || session.SceneEntry != args[2] || session.SceneLoading) return ErrorCodes.TaskRequirements;
        float x, z;
        if (_worldData.Npc(uid) is not { } npc)
        {
            var point = default(MapPoint);
            // With no placed NPC for the uid, the position comes from the map's point table
            // instead; a missing map or point fails.
            if (!(_worldData.Map(args[2])?.Points.TryGetValue(args[3], out point) ?? false)) return ErrorCodes.TaskRequirements;
            x = point.X; z = point.Z;
        }
        else { if (npc.NpcId != args[1] || npc.SceneEntry != args[2]) return ErrorCodes.TaskRequirements; x = npc.X; z = npc.Z; }
        if (!NearPoint(session, x, z)) return ErrorCodes.TaskRequirements;
        return 0;
    }

    private static bool NearPoint(GameSession session, float x, float z)
    {
        var dx = session.Position.X - x;
        var dz = session.Position.Z - z;
        // Compares squared horizontal distance against 144 and ignores height. For example, dx 9
        // and dz 8 give 81 + 64 = 145, which fails.
        return !session.SceneLoading && dx * dx + dz * dz <= 12f * 12f;
    }

    public Func<GameSession, long>? BattleMeritPoints { get; set; }

    /// <summary>Queue one refresh of the session's tasks onto its worker.</summary>
    private void QueueRefresh(GameSession session)
    {
        // _refreshQueued.Add returns false for a session already waiting, so at most one refresh
        // is pending per session.
        if (session.Tasks is null || !_refreshQueued.Add(session)) return;
        _loop.PostOwned(session, async () =>
        {
            // The mark is cleared before awaiting, so changes made during the refresh can queue
            // another one. Both delegates remove the session, so whichever one PostOwned invokes
            // clears the mark.
            _refreshQueued.Remove(session);
            await RefreshAsync(session);
        }, "QueueRefresh", () => _refreshQueued.Remove(session));
    }
}
