/*
 * Decides whether feature-unlock conditions hold for a session, and builds and sends the set of
 * open functions. ConditionMet reads a condition row's sub-conditions and checks each against the
 * session's level, tasks, skills, items, guild, tower and season clock. IsOpen maps a function id
 * to its open condition. Build and SyncAsync run IsOpen over every FunctionConfig row and push the
 * result. The constructor registers SyncAsync as a progress handler on the character service and
 * gives it ServerDay, so both must be wired before progress changes arrive.
 */
using System.Text.Json;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Feature-unlock conditions and the function-open catalog.</summary>
public sealed class FunctionService
{
    public const uint FunctionOpenSync = 5056;

    private const int CondBaseLevel = 1002;
    private const int CondTowerFloor = 1014;
    private const int CondJobRank = 1019;
    private const int CondRoleHasTask = 1101;
    private const int CondLearnedSkill = 1102;
    private const int CondServerStage = 3031;
    private const int CondServerStage2 = 3030;
    private const int CondQuestDone = 4004;
    private const int CondItemCount = 1020;
    private const int CondJourneyAttr = 15100;
    private const int CondJourneyDialogue = 15101;
    private const int CondGuildPosition = 9007;
    private const int CondChickenRank = 6508;

    private readonly GameData data;
    private readonly CharacterService character;
    private readonly SkillService skills;
    private readonly SeasonService seasons;
    private readonly TimeProvider clock;

    public FunctionService(GameData data, CharacterService character, SkillService skills, SeasonService seasons, TimeProvider clock)
    {
        this.data = data;
        this.character = character;
        this.skills = skills;
        this.seasons = seasons;
        this.clock = clock;
        // Every progress change handled by the character service now also re-sends the
        // open-function set.
        character.ProgressHandlers.Add(SyncAsync);
        character.ServerDay = ServerDay;
    }

    /// <summary>
    /// A non-null result decides the condition outright; returning null falls through to normal
    /// evaluation.
    /// </summary>
    public Func<GameSession, long, bool?>? ConditionOverride { get; set; }

    public bool ConditionMet(GameSession session, long conditionId)
    {
        // Condition id 0 means no condition, so the feature is unconditionally available.
        if (conditionId == 0)
        {
            return true;
        }
        if (ConditionOverride?.Invoke(session, conditionId) is { } forced)
        {
            return forced;
        }
        // An unknown condition id fails closed, but a row with no sub-condition array passes.
        if (data.Row("LC_ConditionList", conditionId) is not { } list)
        {
            return false;
        }
        if (!list.TryGetProperty("m_kSubConditionList", out var subs) || subs.ValueKind != JsonValueKind.Array)
        {
            return true;
        }
        var progress = session.Progress;
        // Sub-conditions are ANDed: the first failing one returns false, so an empty array passes.
        foreach (var sub in subs.EnumerateArray())
        {
            if (!sub.TryGetProperty("m_kData", out var tree) || tree.ValueKind != JsonValueKind.Array || tree.GetArrayLength() == 0)
            {
                continue;
            }
            var type = (int)(GameData.Number(tree[0]) ?? 0);
            var param = tree.GetArrayLength() > 1 ? (long)(GameData.Number(tree[1]) ?? 0) : 0;
            // Each m_kData is [type, param, ...]; extra elements are read only by the types that
            // need them, and any unrecognised type yields false.
            var met = type switch
            {
                CondBaseLevel => progress.Level >= param,
                CondTowerFloor => ClearedTowerFloor(session) >= param,
                CondJobRank => (long)(data.Row("JobConfig", progress.Career) is { } job ? GameData.Int(job, "_iJobRank") : 1) >= param,
                CondRoleHasTask => session.Tasks is { } taskMap
                    && taskMap.Infos.TryGetValue(param, out var taskInfo)
                    && taskInfo.Status == TaskState.Running,
                CondLearnedSkill => param is > 0 and <= int.MaxValue && skills.Level(progress, (int)param) > 0,
                CondServerStage2 or CondServerStage when seasons.OpenContent.ServerDayFree => true,
                CondServerStage => Math.Floor((clock.GetUtcNow().ToUnixTimeSeconds() - seasons.StartTime) / 86400d) + 1 >= param,
                CondServerStage2 => clock.GetUtcNow().ToUnixTimeSeconds() >= seasons.StartTime + param,
                CondQuestDone => TaskService.IsDelivered(session, param),
                CondItemCount => tree.GetArrayLength() >= 3
                    && character.CountOf(session, (int)param) >= (long)(GameData.Number(tree[2]) ?? 0),
                CondJourneyAttr => JourneyAttributeMet(session, tree),
                CondJourneyDialogue => JourneyDialogueMet(session, tree),
                11001 when tree.GetArrayLength() >= 3 =>
                    LifeJobService.ActiveLevel(session, param) >= (long)(GameData.Number(tree[2]) ?? 0),
                1100 => param != conditionId && IsOpen(session, param),
                CondGuildPosition when session.Guild is { GuildId: > 0 } guild && tree.GetArrayLength() >= 3 =>
                    Compare(param, guild.Official, (long)(GameData.Number(tree[2]) ?? 0)),
                CondChickenRank when tree.GetArrayLength() >= 3 && session.TimedBattle is { } sr =>
                    (param - 1) switch
                    {
                        0 => sr.ChickenRank >= (long)(GameData.Number(tree[2]) ?? 0),
                        1 => sr.ChickenRank <= (long)(GameData.Number(tree[2]) ?? 0),
                        2 => sr.ChickenRank == (long)(GameData.Number(tree[2]) ?? 0),
                        _ => false,
                    },
                _ => false,
            };
            // m_bInverse flips the test: a plain sub passes when met is true, an inverted one when
            // met is false, and `met == inverse` catches both failures.
            var inverse = sub.TryGetProperty("m_bInverse", out var inv) && inv.ValueKind == JsonValueKind.True;
            if (met == inverse)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks that journey attribute values[1] lies within [values[2], values[3]] inclusive; an
    /// attribute absent from the map counts as 0.
    /// </summary>
    private static bool JourneyAttributeMet(GameSession session, JsonElement values)
    {
        if (values.GetArrayLength() < 4 || session.NewActivities?.ActivityInfo.GetValueOrDefault(112)?.ActivityParam?.Journey is not { } journey)
        {
            return false;
        }
        var classIndex = (long)(GameData.Number(values[1]) ?? 0);
        var from = (long)(GameData.Number(values[2]) ?? 0);
        var to = (long)(GameData.Number(values[3]) ?? 0);
        var value = journey.Attributes.GetValueOrDefault(classIndex);
        return classIndex > 0 && from <= value && value <= to;
    }

    /// <summary>
    /// Passes if any id from values[1] onward is among the journey's completed acts; values[0] is
    /// the condition type.
    /// </summary>
    private static bool JourneyDialogueMet(GameSession session, JsonElement values)
    {
        if (values.GetArrayLength() < 2 || session.NewActivities?.ActivityInfo.GetValueOrDefault(112)?.ActivityParam?.Journey is not { } journey)
        {
            return false;
        }
        for (var i = 1; i < values.GetArrayLength(); i++)
        {
            if (journey.CompleteAct.ContainsKey((long)(GameData.Number(values[i]) ?? 0)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>1=EQ,2=NE,3=GT,4=GE,5=LT,6=LE. Anything else is false.</summary>
    private static bool Compare(long op, long value, long param) => op switch
    {
        1 => value == param,
        2 => value != param,
        3 => value > param,
        4 => value >= param,
        5 => value < param,
        6 => value <= param,
        _ => false,
    };

    /// <summary>
    /// Day 1 is the start day: 90000 seconds after StartTime gives floor(90000/86400)+1 = 2.
    /// Clamping keeps a far-off StartTime from overflowing the int cast.
    /// </summary>
    public int ServerDay() =>
        (int)Math.Clamp(Math.Floor(((double)clock.GetUtcNow().ToUnixTimeSeconds() - seasons.StartTime) / 86400) + 1, int.MinValue, int.MaxValue);

    /// <summary>
    /// A session without tower state, or whose layer id has no PetFloorConfig row, counts as floor
    /// 0.
    /// </summary>
    private long ClearedTowerFloor(GameSession session) =>
        session.Tower is { } tower && data.Row("PetFloorConfig", tower.LayerConfID) is { } floorElement
            ? GameData.Int(floorElement, "_iFloor")
            : 0;

    /// <summary>
    /// When DeferFunctionSync is set, nothing is sent and no function list is built.
    /// </summary>
    public Task SyncAsync(GameSession session)
    {
        return session.DeferFunctionSync
            ? Task.CompletedTask
            : CharacterService.SyncAsync(session, FunctionOpenSync, Build(session));
    }

    /// <summary>
    /// Only open functions are put in the map; closed ones are left out, not set to false.
    /// </summary>
    public FunctionOpenInfo Build(GameSession session)
    {
        var info = new FunctionOpenInfo();
        foreach (var element in data.Table("FunctionConfig").Values)
        {
            var id = GameData.Int(element, "_iID");
            // `&&` binds tighter than `||`, so ids 25 and 5902 are skipped only while DailyReady
            // is false; non-positive ids are always skipped.
            if (id <= 0 || !session.DailyReady && id is 25 or 5902)
            {
                continue;
            }
            if (IsOpen(session, id))
            {
                info.FunctionOpenInfos[id] = true;
            }
        }
        return info;
    }

    public bool IsOpen(GameSession session, long functionId)
    {
        if (session.GmAllFunctionsOpen)
        {
            return true;
        }
        // Function 1003 has extra prerequisites: both season talent tables must hold a row with a
        // positive id, function 10 must be open, and two specific tasks must be delivered. Passing
        // these still leaves the usual checks below.
        if (functionId == 1003)
        {
            var talentTrees = data.Table("SeasonTalentTreeConfig").Values.Any(row => GameData.Int(row, "_iId") > 0);
            var talentNodes = data.Table("SeasonTalentConfig").Values.Any(row => GameData.Int(row, "_iId") > 0);
            if (session.Tasks == null || !talentTrees || !talentNodes
                || !IsOpen(session, 10)
                || !TaskService.IsDelivered(session, 10101170) || !TaskService.IsDelivered(session, 10103160))
            {
                return false;
            }
        }

        // A season force opens the function regardless of its configured condition.
        if (seasons.OpenContent.Forces(functionId))
        {
            return true;
        }
        // Function ids with no config row are treated as open.
        if (data.Row("FunctionConfig", functionId) is not { } element)
        {
            return true;
        }
        return ConditionMet(session, GameData.Int(element, "_kOpenCondition"));
    }
}
