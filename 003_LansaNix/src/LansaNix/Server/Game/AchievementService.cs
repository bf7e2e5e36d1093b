/*
 * Tracks each role's achievement progress and pays out achievement and tier rewards. Progress
 * comes from three sources: counter events posted from other services' hooks (crafting, appraisal,
 * item gains, MVP, tavern tasks, login days), snapshot conditions re-read from the live session,
 * and friend conditions loaded from the social cache. Every change runs as a job posted to the
 * game loop, takes the per-session gate from LockAsync, edits a clone of the saved state and
 * commits it through CommitProgressAsync, which refreshes levels, saves and syncs. Tick runs at
 * most every 250 ms; it takes dirty sessions plus a rotating slice of all sessions and queues a
 * login-day roll or a snapshot recheck for them. Claims validate against that state, then
 * CommitClaimAsync saves the rewarded state and the granted items in one transaction.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Micro;

namespace LansaNix.Server.Game;

/// <summary>
/// Achievement counters and transactional rewards. A granted reward and the achievement state
/// it marks are saved in one transaction.
/// </summary>
public sealed class AchievementService : IGameTicker
{
    /// <summary>
    /// Message identifiers passed to SendGameAsync and CharacterService.SyncAsync for the sync,
    /// claim and hint traffic.
    /// </summary>
    public const uint Sync = 5019;
    public const uint GetReward = 76002;
    public const uint GetPointReward = 76003;
    public const uint UpdateHintLevel = 76009;
    public const uint GetAllReward = 76010;

    /// <summary>
    /// Result codes written into claim responses; 0 means success.
    /// </summary>
    internal const int NotExist = 1901;
    internal const int NotFinished = 1902;
    internal const int AlreadyReceived = 1903;
    internal const int RewardMissing = 1904;
    internal const int TypeMissing = 1905;
    internal const int LevelNotReached = 1906;

    /// <summary>
    /// Condition identifiers. Each is matched against the first element of a configured target
    /// array, and the remaining elements are that condition's parameters.
    /// </summary>
    internal const int CEquipQuality = 303004;
    internal const int CCraftQualityOnce = 302010;
    internal const int CCraftCount = 103006;
    internal const int CAppraiseCount = 302006;
    internal const int CAppraiseRare = 302007;
    internal const int CAppraiseStunt = 302008;
    internal const int CRefineLevel = 302009;
    internal const int CCardCount = 301001;
    internal const int CCardQuality = 301002;
    internal const int CCardInserted = 103007;
    internal const int CCardStars = 314002;
    internal const int CTalentLevel = 326002;
    internal const int CJobTalent = 326003;
    internal const int CEmblemQuality = 103036;
    internal const int CResonance = 316002;
    internal const int CPetQuality = 103009;
    internal const int CPetRank = 306005;
    internal const int CHatch = 106004;
    internal const int CMvp = 103011;
    internal const int CTowerFloor = 101014;
    internal const int CTeamBoss = 210008;
    internal const int CGodBoss = 210004;
    internal const int CGuild = 104007;
    internal const int CGuildPosition = 107003;
    internal const int CFriends = 106017;
    internal const int CAffection = 106016;
    internal const int CTavernQuest = 106007;
    internal const int CTavernStar = 106008;
    internal const int CFashionLevel = 303001;
    internal const int CAppearance = 303002;
    internal const int CAppearanceCount = 303003;
    internal const int CJobRank = 101019;
    internal const int CLoginDays = 101011;
    /// <summary>
    /// Attribute key read from a card item's Attrs as its star value for CCardStars.
    /// </summary>
    private const long StarAttr = 502;
    /// <summary>
    /// Appraisal results count as a stunt when any attribute key from StuntKey through StuntKey +
    /// StuntSlots - 1 is non-zero.
    /// </summary>
    private const int StuntKey = 80;
    private const int StuntSlots = 10;
    /// <summary>
    /// Talent node left out of the CTalentLevel sum.
    /// </summary>
    private const long TalentOathNode = 10100000;
    /// <summary>
    /// Rows using these conditions are marked Blocked at load, so they never progress.
    /// </summary>
    private static readonly HashSet<long> BlockedConditions = [CAppraiseRare, CJobTalent];
    /// <summary>
    /// Conditions fed only by posted events through AddCounts, never by Snapshot.
    /// </summary>
    private static readonly HashSet<long> CounterConditions =
    [
        CCraftQualityOnce, CCraftCount, CAppraiseCount, CAppraiseStunt, CCardCount,
        CMvp, CLoginDays, CTavernQuest,
    ];
    /// <summary>
    /// Conditions fed only by EvaluateFriendsAsync from the social snapshot.
    /// </summary>
    private static readonly HashSet<long> FriendConditions = [CFriends, CAffection];
    /// <summary>
    /// Maps a CEquipQuality grid value to the wardrobe slot whose worn appearance is checked. Grids
    /// not in this map are matched against inventory items in that grid.
    /// </summary>
    private static readonly Dictionary<long, int> AppearanceGrids = new()
    {
        [8] = 1, [9] = 2, [10] = 3, [12] = 4, [13] = 5,
        [14] = 6, [15] = 7, [16] = 8, [17] = 9,
    };
    /// <summary>
    /// Multi-play ids tried for CGodBoss targets; passing the boss in any one of them counts.
    /// </summary>
    private static readonly long[] GodRealms = [100101, 100102];
    /// <summary>
    /// Minimum spacing between Tick passes that do work.
    /// </summary>
    private static readonly TimeSpan ProbeEvery = TimeSpan.FromMilliseconds(250);

    private readonly GameData _data;
    private readonly RoleStore _roles;
    private readonly CharacterService _character;
    private readonly AwardService _awards;
    private readonly TowerService _tower;
    private readonly SocialOwnerCache _social;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<AchievementService> _log;
    /// <summary>
    /// Sessions with a PostRecheck or QueueLoginDay job pending. The two share this set, so at most
    /// one of those jobs is waiting per session.
    /// </summary>
    private readonly HashSet<GameSession> _recheckQueued = [];
    /// <summary>
    /// Sessions flagged by state hooks since the last Tick; Tick drains it.
    /// </summary>
    private readonly HashSet<GameSession> _dirty = [];
    /// <summary>
    /// Per-entry item facts cached from ItemConfig; a missing row is cached as (-1, -1, -1).
    /// </summary>
    private readonly ConcurrentDictionary<int, (long Type, long Subtype, long Quality)> _items = new();
    private readonly ConcurrentDictionary<int, long> _petQuality = new();
    private readonly ConcurrentDictionary<long, long> _wardrobeType = new();
    /// <summary>
    /// Built once on first use by Rows().
    /// </summary>
    private Catalog? _catalog;
    /// <summary>
    /// Start position of the next sweep slice in the session list.
    /// </summary>
    private int _sweepIndex;
    private TimeSpan _lastTick;
    /// <summary>
    /// Task ids that appear in tavern-quest targets, built lazily on the first task completion.
    /// </summary>
    private HashSet<long>? _countedTasks;
    private readonly HashSet<GameSession> _friendQueued = [];

    public AchievementService(
        GameData data, RoleStore roles, CharacterService character, AwardService awards,
        EquipmentService equipment, AppraisalService appraisal, CardService cards,
        MvpService mvps, TowerService tower, DungeonService dungeons, GuildService guilds,
        Micro.FriendService friends, Micro.SocialOwnerCache social, SessionRegistry sessions, GameLoop loop,
        GmCommands gm, TimeProvider clock, ILogger<AchievementService> log)
    {
        _data = data;
        _roles = roles;
        _character = character;
        _awards = awards;
        _tower = tower;
        _social = social;
        _sessions = sessions;
        _loop = loop;
        _clock = clock;
        _log = log;

        // Hooks that change snapshot-type state only flag the session. Tick later decides whether
        // a snapshot recheck is worth posting.
        character.StateChanged.Add(QueueRecheck);
        character.JobChanged.Add(session => { QueueRecheck(session); return Task.CompletedTask; });
        character.ProgressHandlers.Add(session => { QueueRecheck(session); return Task.CompletedTask; });
        equipment.Refined.Add(session => { QueueRecheck(session); return Task.CompletedTask; });
        cards.CollectionChanged.Add(session => { QueueRecheck(session); return Task.CompletedTask; });
        dungeons.Completed.Add((session, _, _) => { QueueRecheck(session); return Task.CompletedTask; });
        tower.FloorCleared.Add(QueueRecheck);
        guilds.MembershipChanged.Add(QueueRecheck);
        // Friend changes arrive as a role id and get their own queue, because friend conditions
        // need an async social load.
        friends.RelationChanged.Add(QueueFriendRecheck);
        equipment.Crafted.Add((session, entry, _, _) =>
        {
            // Crafting posts one count event. CCraftQualityOnce compares the crafted quality with
            // t[2], CCraftCount with t[1]. Example: target [CCraftCount, 3, 10] adds 1 for a
            // quality-4 craft and 0 for quality 2.
            var quality = Quality(entry);
            PostEvent(session, t => t[0] switch
            {
                CCraftQualityOnce when t.Length >= 3 && quality >= t[2] => 1,
                CCraftCount when t.Length >= 3 && quality >= t[1] => 1,
                _ => 0,
            });
            return Task.CompletedTask;
        });
        appraisal.Appraised.Add((session, items) =>
        {
            // Each appraisal adds the number of appraised items to CAppraiseCount, and 1 to
            // CAppraiseStunt if any item carries a stunt attribute.
            var count = items.Count;
            var stunt = items.Any(i => i.Attrs is not null
                && Enumerable.Range(StuntKey, StuntSlots).Any(k => i.Attrs.GetValueOrDefault(k) != 0));
            PostEvent(session, t => t[0] switch
            {
                CAppraiseCount => count,
                CAppraiseStunt => stunt ? 1 : 0,
                _ => 0,
            });
        });
        character.ItemGained.Add((session, entry, count) =>
        {
            // Zero or negative gains are ignored, so removals never move counters.
            if (count <= 0)
            {
                return;
            }
            var item = Item(entry);
            var (type, subtype) = (item.Type, item.Subtype);
            // Only the type/subtype pair this code treats as a card counts here.
            if (IsCard(entry))
            {
                // A CCardCount target of exactly four elements adds the gained count when the
                // item's type and subtype match t[2] and t[3]. The recheck also lets snapshot card
                // conditions see the new item.
                PostEvent(session, t => t is [CCardCount, _, var cardType, var cardSubtype]
                    && cardType == type && cardSubtype == subtype ? count : 0);
                QueueRecheck(session);
            }
        });
        mvps.ParticipantSettled.Add(session => PostEvent(session, t => t[0] is CMvp ? 1 : 0));
        // Registers the test command handled by GmAsync.
        gm.Register("ach", "<id> done|reset | fill <type> <count> (achievements test aid)",
            (s, a) => GmAsync(s, a));
    }

    /// <summary>
    /// Loads the catalog on first call and reuses it afterwards. Config changes after that are not
    /// picked up.
    /// </summary>
    private Catalog Rows() => _catalog ??= Load();

    private Catalog Load()
    {
        var result = new Catalog();
        // Builds one Row per AchievementConfig entry. Each row parses its _kProgressTarget arrays,
        // derives each target's required value, and precomputes dungeon record keys for boss
        // targets.
        foreach (var row in _data.Table("AchievementConfig").Values)
        {
            var id = GameData.Int(row, "_iID");
            // Rows without a positive id are skipped.
            if (id <= 0)
            {
                continue;
            }
            // Keeps only inner arrays that are non-empty, and reads unreadable numbers as 0. A
            // missing or non-array property gives no targets, which marks the row blocked below.
            var targets = row.TryGetProperty("_kProgressTarget", out var value)
                && value.ValueKind is JsonValueKind.Array
                ? value.EnumerateArray()
                    .Where(t => t.ValueKind is JsonValueKind.Array)
                    .Select(t => t.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray())
                    .Where(t => t.Length > 0)
                    .ToArray()
                : [];
            var required = targets.Select(Required).ToArray();
            var blocked = targets.Length == 0 || targets.Any(IsBlocked);
            // A non-positive requirement (an unknown condition gives -1) blocks the row instead of
            // letting it complete on zero progress.
            if (required.Any(r => r <= 0))
            {
                _log.LogWarning(
                    "Achievement {Id}: unsupported target {Targets}; it stays not reached",
                    id, string.Join(" ", targets.Select(t => "[" + string.Join(",", t) + "]")));
                blocked = true;
            }
            // The last two columns hold one entry per target, so they can be indexed alongside
            // Targets. The literals 210008 and 210004 equal CTeamBoss and CGodBoss.
            result.Rows[id] = new(
                id,
                (int)GameData.Int(row, "_iType"),
                GameData.Int(row, "_iGroup"),
                (int)GameData.Int(row, "_iPoint"),
                GameData.Int(row, "_iAward"),
                targets,
                required,
                blocked,
                targets.Select(t => t is [210008, _, var multi, var npc] ? BossRecord(multi, npc) : null).ToArray(),
                targets.Select(t => t is [210004, var npc, ..] ? GodRealms.Select(m => BossRecord(m, npc)).OfType<string>().ToArray() : []).ToArray());
        }

        // Tier table 0 is the overall level table from AchievementLevel. Per-type tables come from
        // AchievementType, grouped by _iTypeID. Every table is sorted by level for LevelOf.
        result.Tiers[0] = _data.Table("AchievementLevel").Values
            .Select(r => new Tier((int)GameData.Int(r, "_iLevel"), GameData.Int(r, "_iPoint"), GameData.Int(r, "_iAward")))
            .OrderBy(t => t.Level).ToArray();
        foreach (var group in _data.Table("AchievementType").Values.GroupBy(r => (int)GameData.Int(r, "_iTypeID")))
        {
            // Type ids of zero or below are skipped, so they cannot overwrite the overall table
            // under key 0.
            if (group.Key > 0)
            {
                result.Tiers[group.Key] = group
                    .Select(r => new Tier((int)GameData.Int(r, "_iLevel"), GameData.Int(r, "_iPoint"), GameData.Int(r, "_iAward")))
                    .OrderBy(t => t.Level).ToArray();
            }
        }
        // Fashion score thresholds come from stage-reward rows of type 3, sorted by score, and
        // FashionLevel reads them.
        result.FashionLevels = GenericStageRewardsConfig.All(_data)
            .Where(r => r.Type == 3)
            .Select(r => (r.Score, r.Level))
            .OrderBy(l => l.Score)
            .ToArray();

        var blockedRows = result.Rows.Values.Count(r => r.Blocked);
        _log.LogInformation("Achievements: {Rows} rows, {Blocked} blocked, {Types} level tables",
            result.Rows.Count, blockedRows, result.Tiers.Count);
        return result;
    }

    /// <summary>
    /// Derives how much progress a target needs. Yes/no conditions need 1, some conditions read the
    /// amount from t[1] and others from t[2], and anything unknown gives -1. Example: [CCraftCount,
    /// 3, 10] needs 10, and [CMvp, 5] needs 5.
    /// </summary>
    internal static long Required(long[] target) => target switch
    {
        [CJobRank or CGuild or CGuildPosition or CAppraiseRare or CAppraiseStunt
            or CCraftQualityOnce or CJobTalent, ..] => 1,
        [CLoginDays or CTowerFloor or CMvp or CHatch or CTavernStar or CAffection or CFriends
            or CTeamBoss or CCardCount or CCardQuality or CAppraiseCount or CRefineLevel
            or CFashionLevel or CAppearance or CAppearanceCount or CEquipQuality
            or CPetRank or CCardStars or CTalentLevel,
         var required, ..] => required,
        [CCraftCount or CCardInserted or CPetQuality or CEmblemQuality or CTavernQuest
            or CGodBoss or CResonance, _, var required, ..] => required,
        _ => -1,
    };

    /// <summary>
    /// A target is blocked when its condition is in BlockedConditions, or when it is a
    /// CEquipQuality target with fewer than four elements or with a grid outside 1 to 7 that is not
    /// in AppearanceGrids.
    /// </summary>
    private static bool IsBlocked(long[] t)
    {
        return BlockedConditions.Contains(t[0])
            || t[0] is CEquipQuality
                && (t.Length < 4
                    || t[3..].Any(grid => (grid < 1 || grid > 7) && !AppearanceGrids.ContainsKey(grid)));
    }

    /// <summary>
    /// Returns "multi:ordinal" for the first boss in the TenGameplayConfig row's _kBoss list whose
    /// second element equals npc. The ordinal is 1-based. It returns null when the row, the list or
    /// a matching boss is missing, and Snapshot then treats the target as not passed.
    /// </summary>
    private string? BossRecord(long multi, long npc)
    {
        if (_data.Row("TenGameplayConfig", multi) is not { } config
            || !config.TryGetProperty("_kBoss", out var bosses)
            || bosses.ValueKind is not JsonValueKind.Array)
        {
            return null;
        }

        int ordinal = 0;
        foreach (var boss in bosses.EnumerateArray())
        {
            ordinal++;
            if (boss.ValueKind is JsonValueKind.Array
                && boss.GetArrayLength() > 1
                && GameData.Number(boss[1]) == npc)
            {
                return $"{multi}:{ordinal}";
            }
        }
        return null;
    }

    /// <summary>
    /// Full catalog views for other services; both force the lazy load.
    /// </summary>
    internal IReadOnlyCollection<Row> AllRows => Rows().Rows.Values;
    internal IReadOnlyDictionary<int, Tier[]> LevelTables => Rows().Tiers;

    /// <summary>
    /// Walks the sorted tiers and stops at the first one whose Point is above the given points,
    /// returning that tier's level. If no tier's Point is above them, it returns the last tier's
    /// level. Example with tiers (1,10), (2,20), (3,30): 5 points give 1, 25 give 3, 40 give 3. An
    /// empty table gives 0.
    /// </summary>
    internal static int LevelOf(long points, IEnumerable<Tier> tiers)
    {
        var level = 0;
        foreach (var tier in tiers)
        {
            level = tier.Level;
            if (points < tier.Point)
            {
                break;
            }
        }
        return level;
    }

    /// <summary>
    /// Cached per entry for the service's lifetime.
    /// </summary>
    private (long Type, long Subtype, long Quality) Item(int entry) => _items.GetOrAdd(entry, id =>
    {
        if (_data.Row("ItemConfig", id) is not { } row)
        {
            return (-1, -1, -1);
        }
        return (GameData.Int(row, "_iType"), GameData.Int(row, "_iSubType"), GameData.Int(row, "_iQuality"));
    });

    private long Quality(int entry) => Item(entry).Quality;

    private bool IsCard(int entry)
    {
        var item = Item(entry);
        return item is { Type: 4, Subtype: 400 };
    }

    /// <summary>
    /// Both completed and already-rewarded achievements count as reached for points and for
    /// stopping further progress.
    /// </summary>
    private static bool Reached(Romsg.AchievementInfo? info)
        => info?.Status is Romsg.AchievementStatusType.Complete or Romsg.AchievementStatusType.GetReward;

    /// <summary>
    /// Missing info or a short score list reads as 0.
    /// </summary>
    private static long Slot(Romsg.AchievementInfo? info, int index)
        => info is not null && index < info.Scores.Count ? info.Scores[index] : 0;

    /// <summary>
    /// Sums the points of reached rows. Type 0 sums every row, matching the overall tier table; any
    /// other type sums only that type's rows.
    /// </summary>
    private long Points(Romsg.DBRoleAchievementInfo state, int type)
        => Rows().Rows.Values
            .Where(r => (type == 0 || r.Type == type) && Reached(state.Infos.GetValueOrDefault(r.Id)))
            .Sum(r => (long)r.Point);

    /// <summary>
    /// A type without a tier table has level 0.
    /// </summary>
    internal int Level(Romsg.DBRoleAchievementInfo state, int type)
        => Rows().Tiers.TryGetValue(type, out var tiers) ? LevelOf(Points(state, type), tiers) : 0;

    /// <summary>
    /// Recomputes point and level for every type that has a tier table, in type order. An entry is
    /// written back only when it differs, so an unchanged state still compares equal to the saved
    /// one.
    /// </summary>
    private void RefreshLevels(Romsg.DBRoleAchievementInfo state)
    {
        foreach (var type in Rows().Tiers.Keys.Order())
        {
            // Edits a copy so that comparing it with the stored entry can detect a change; a
            // missing entry compares unequal and is added.
            var current = state.AchievementLevelInfo.TryGetValue(type, out var value)
                ? value.Clone()
                : new Romsg.AchievementLevelInfo { Type = type };
            current.Type = type;
            current.Point = Points(state, type);
            current.Level = Level(state, type);
            if (!current.Equals(value))
            {
                state.AchievementLevelInfo[type] = current;
            }
        }
    }

    /// <summary>
    /// Brings saved progress in line with the current catalog. It drops achievements and level
    /// types the catalog no longer has, repairs AchieveId, and pads or trims Scores to one slot per
    /// target.
    /// </summary>
    private void Normalize(Romsg.DBRoleAchievementInfo state)
    {
        // Must run before the next loop, which indexes Rows().Rows[id] without checking the id
        // exists.
        foreach (var id in state.Infos.Keys.Where(id => !Rows().Rows.ContainsKey(id)).ToArray())
        {
            state.Infos.Remove(id);
        }
        foreach (var (id, info) in state.Infos.ToArray())
        {
            var row = Rows().Rows[id];
            if (info.AchieveId != id)
            {
                info.AchieveId = id;
            }
            while (info.Scores.Count < row.Targets.Length)
            {
                info.Scores.Add(0);
            }
            while (info.Scores.Count > row.Targets.Length)
            {
                info.Scores.RemoveAt(info.Scores.Count - 1);
            }
        }
        foreach (var type in state.AchievementLevelInfo.Keys.Where(t => !Rows().Tiers.ContainsKey((int)t)).ToArray())
        {
            state.AchievementLevelInfo.Remove(type);
        }
    }

    /// <summary>
    /// Writes the slot values for one row and reports whether the state changed. Reached and
    /// blocked rows are left alone. Once every slot meets its requirement, the scores become
    /// exactly the requirements and the row turns Complete with a timestamp.
    /// </summary>
    private bool SetSlots(
        Romsg.DBRoleAchievementInfo state, Row row, long[] slots, long nowMs)
    {
        state.Infos.TryGetValue(row.Id, out var info);
        if (Reached(info) || row.Blocked)
        {
            return false;
        }

        // Example: required [10, 1] and slots [10, 1] meet; slots [12, 0] do not.
        var meets = slots.Select((v, i) => v >= row.Required[i]).All(x => x);
        // No record is created for a row with all-zero, unmet progress, which keeps untouched rows
        // out of the saved state.
        if (info is null && !meets && slots.All(v => v == 0))
        {
            return false;
        }
        var next = info?.Clone() ?? new Romsg.AchievementInfo { AchieveId = row.Id };
        next.Scores.Clear();
        next.Scores.AddRange(meets ? row.Required : slots);
        if (meets)
        {
            next.Status = Romsg.AchievementStatusType.Complete;
            next.Stamptime = nowMs;
        }
        // Returns false when the result matches the stored info, so callers only commit real
        // changes.
        if (next.Equals(info))
        {
            return false;
        }
        state.Infos[row.Id] = next;
        return true;
    }

    private long NowMs => _clock.GetUtcNow().ToUnixTimeMilliseconds();

    /// <summary>
    /// Reads the current value of one snapshot condition from the session. Null means the session
    /// data needed is not loaded or the condition is not a snapshot one, and the caller then keeps
    /// the stored slot.
    /// </summary>
    private long? Snapshot(GameSession s, Row row, int index)
    {
        var target = row.Targets[index];
        // Yes/no conditions give the row's requirement or 0. CEquipQuality counts listed grids
        // whose worn or equipped quality reaches t[2]. CCardInserted counts card items with a
        // negative grid. CTalentLevel sums the current plan's node levels, with negatives taken as
        // 0. CAppearanceCount takes t[2] type ids starting at t[3]; for example [CAppearanceCount,
        // 4, 2, 5, 7, 9] counts owned appearances of type 5 or 7 against a requirement of 4.
        return target switch
        {
            [CJobRank, ..] => s.Progress is { } progress
                ? _data.Row("JobConfig", progress.Career) is { } job
                    && GameData.Int(job, "_iJobRank") >= target[1]
                        ? row.Required[index] : 0L
                : null,
            [CRefineLevel, ..] => s.EquipLevels.Refine.Values.DefaultIfEmpty(0).Max(),
            [CCardQuality, ..]
                => (s.Library?.Cards.Keys.ToList() ?? [])
                    .Concat(s.Items.Select(i => i.Entry))
                    .Any(entry => CardOf(entry, target[2], target[3]) && Quality(entry) >= target[4])
                    ? row.Required[index] : 0L,
            [CCardInserted, ..]
                => s.Items.Count(i => i.Grid < 0 && IsCard(i.Entry) && Quality(i.Entry) >= target[1]),
            [CCardStars, ..]
                => s.Items.Any(i => IsCard(i.Entry)
                    && (i.Attrs?.GetValueOrDefault((int)StarAttr) ?? 0) >= target[2]) ? row.Required[index] : 0L,
            [CEquipQuality, ..]
                => s.Wardrobe is null && target[3..].Any(AppearanceGrids.ContainsKey)
                    ? null
                    : target[3..].Count(grid => AppearanceGrids.TryGetValue(grid, out var wardrobeSlot)
                        ? WornQuality(s, wardrobeSlot) >= target[2]
                        : s.Items.Any(i => i.Grid == grid && Quality(i.Entry) >= target[2])),
            [CTalentLevel, ..]
                => s.SeasonTalent is { } talent
                    && talent.Plan.TryGetValue(talent.CurPlanId, out var plan)
                        ? plan.TalentNodes.Where(kv => kv.Key != TalentOathNode)
                            .Sum(kv => Math.Max(0L, kv.Value.CurrentLevel))
                        : null,
            [CEmblemQuality, ..]
                => s.Emblems.Plans.TryGetValue(s.Emblems.CurrentPlan, out var plan)
                    ? plan.Slots.Values.Count(g => s.Items.FirstOrDefault(
                        i => i.Guid == g) is { } item && Quality(item.Entry) >= target[1])
                    : 0,
            [CResonance, ..]
                => EmblemService.Resonances(s, _data).Values.Count(v => v >= target[1]),
            [CPetQuality, var quality, ..]
                => s.Pets?.ListPet.Values.Count(p => PetQuality(p.PetId) >= quality),
            [CPetRank, _, var quality, ..]
                => s.Pets?.ListPet.Values.Count(p => PetQuality(p.PetId) >= quality),
            [CHatch, ..] => s.Pets?.IncubationCount,
            [CTowerFloor, ..] => s.Tower is not null ? _tower.HighestClearedFloor(s) : null,
            [CTeamBoss, ..] => s.Dungeons is { } d
                ? row.RecordKeys[index] is { } key && d.Records.TryGetValue(key, out var r) && r.Passed
                    ? row.Required[index] : 0L
                : null,
            [CGodBoss, ..] => s.Dungeons is { } d
                ? row.GodKeys[index].Any(k => d.Records.TryGetValue(k, out var r) && r.Passed)
                    ? row.Required[index] : 0L
                : null,
            [CGuild, ..] => s.Guild is { } g ? g.GuildId != 0 ? row.Required[index] : 0L : null,
            [CGuildPosition, ..]
                => s.Guild is { } g
                    ? g.GuildId != 0 && Compare(target[1], g.Official, target[2])
                        ? row.Required[index] : 0L
                    : null,
            [CAppearance, ..]
                => (s.Wardrobe is not null || s.Mounts is not null)
                    ? OwnedAppearances(s).Contains(target[1]) ? row.Required[index] : 0L
                    : null,
            [CAppearanceCount, ..]
                => (s.Wardrobe is not null || s.Mounts is not null)
                    && target.Skip(3).Take((int)Math.Max(0, target[2])).ToHashSet() is var types
                    ? OwnedAppearances(s).Count(id => types.Contains(
                        _wardrobeType.GetOrAdd(id,
                            key => _data.Row("WardRobeConfig", key) is { } config
                                ? GameData.Int(config, "_iType") : -1L)))
                    : null,
            [CFriends, ..] => null,
            [CAffection, ..] => null,
            [CTavernQuest, ..] => null,
            [CTavernStar, ..] => s.Tavern is { } tavern ? tavern.Popularity : null,
            [CFashionLevel, ..] => s.Wardrobe is { } wardrobe
                ? FashionLevel(WardrobeService.FashionScore(_data, wardrobe)) : null,
            [CLoginDays, ..] => null,
            [CMvp, ..] => null,
            _ => null,
        };
    }

    private bool CardOf(int entry, long type, long subtype)
    {
        var item = Item(entry);
        return item.Type == type && item.Subtype == subtype;
    }

    /// <summary>
    /// Cached per pet id; a missing PetBaseConfig row gives -1.
    /// </summary>
    private long PetQuality(int pet) => _petQuality.GetOrAdd(pet, id =>
        _data.Row("PetBaseConfig", id) is { } row ? GameData.Int(row, "_iQuality") : -1L);

    /// <summary>
    /// Highest fashion level whose score threshold is at or below the score, or 0 when none is.
    /// </summary>
    private long FashionLevel(long score) => Rows().FashionLevels
        .Where(l => l.Score <= score)
        .Select(l => l.Level)
        .DefaultIfEmpty(0)
        .Max();

    /// <summary>
    /// Operator codes from config: 1 equal, 2 not equal, 3 greater, 4 at least, 5 less, 6 at most.
    /// Any other code never matches.
    /// </summary>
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
    /// Quality of the appearance worn in a wardrobe slot. It counts only while that appearance is
    /// still owned, and gives -1 otherwise so no threshold of 0 or more matches. Callers reach it
    /// only when Wardrobe is set.
    /// </summary>
    private long WornQuality(GameSession s, int slot)
        => s.Wardrobe!.CurUseAppearances.TryGetValue(slot, out var id)
            && OwnedAppearances(s).Contains(id)
            && WardRobeConfig.Get(_data, id) is { } c ? c.Quality : -1;

    // Character and mount wardrobe timers can both apply.
    private HashSet<long> OwnedAppearances(GameSession s)
    {
        // An OverdueTimeMs of 0 means no expiry; any other value counts only while it lies in the
        // future.
        var now = NowMs;
        var owned = new HashSet<long>();
        if (s.Wardrobe is not null)
        {
            foreach (var (id, slot) in s.Wardrobe.AllLightUpAppearances)
            {
                if (slot.OverdueTimeMs == 0 || slot.OverdueTimeMs > now)
                {
                    owned.Add(id);
                }
            }
        }
        if (s.Mounts is not null)
        {
            foreach (var (id, slot) in s.Mounts.Mounts)
            {
                if (slot.OverdueTimeMs == 0 || slot.OverdueTimeMs > now)
                {
                    owned.Add(id);
                }
            }
        }
        return owned;
    }

    /// <summary>
    /// Refreshes every snapshot slot of each open row and reports whether any row changed. Counter
    /// and friend slots are carried over unchanged, because their values come from AddCounts and
    /// EvaluateFriendsAsync.
    /// </summary>
    private bool EvaluateSnapshots(
        GameSession s, Romsg.DBRoleAchievementInfo state, long nowMs)
    {
        var changed = false;
        foreach (var row in Rows().Rows.Values)
        {
            if (row.Blocked || Reached(state.Infos.GetValueOrDefault(row.Id)))
            {
                continue;
            }
            // Rows made only of counter and friend targets are skipped entirely.
            if (!row.Targets.Any(t => !CounterConditions.Contains(t[0]) && !FriendConditions.Contains(t[0])))
            {
                continue;
            }
            var info = state.Infos.GetValueOrDefault(row.Id);
            var slots = new long[row.Targets.Length];
            for (var i = 0; i < slots.Length; i++)
            {
                var old = Slot(info, i);
                var value = !CounterConditions.Contains(row.Targets[i][0])
                    && !FriendConditions.Contains(row.Targets[i][0])
                    ? Snapshot(s, row, i) : null;
                // Progress never goes down and never passes the requirement. Example: stored 3
                // with requirement 5 stays 3 for a snapshot of 2 and becomes 5 for a snapshot of
                // 9.
                slots[i] = value is { } v
                    ? Math.Max(old, Math.Clamp(v, 0, row.Required[i])) : old;
            }
            changed |= SetSlots(state, row, slots, nowMs);
        }
        return changed;
    }

    /// <summary>
    /// Read-only probe on the live state that Tick uses before posting a recheck. It returns true
    /// as soon as one snapshot slot would rise.
    /// </summary>
    private bool SnapshotImproves(GameSession s)
    {
        var state = s.Achievements;
        foreach (var row in Rows().Rows.Values)
        {
            if (row.Blocked || Reached(state.Infos.GetValueOrDefault(row.Id)))
            {
                continue;
            }
            var info = state.Infos.GetValueOrDefault(row.Id);
            for (var i = 0; i < row.Targets.Length; i++)
            {
                if (!CounterConditions.Contains(row.Targets[i][0])
                    && !FriendConditions.Contains(row.Targets[i][0])
                    && Snapshot(s, row, i) is { } value
                    && Math.Clamp(value, 0, row.Required[i]) > Slot(info, i))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Adds event amounts to counter slots. The amount callback gets each target array and returns
    /// the increment for it, with 0 or less meaning no change. Only rows where some counter slot
    /// moved are passed to SetSlots.
    /// </summary>
    private bool AddCounts(
        Romsg.DBRoleAchievementInfo state,
        Func<long[], long> amount, long nowMs)
    {
        var changed = false;
        foreach (var row in Rows().Rows.Values)
        {
            if (row.Blocked || Reached(state.Infos.GetValueOrDefault(row.Id)))
            {
                continue;
            }
            var info = state.Infos.GetValueOrDefault(row.Id);
            var slots = new long[row.Targets.Length];
            var touched = false;
            for (var i = 0; i < slots.Length; i++)
            {
                slots[i] = Slot(info, i);
                if (CounterConditions.Contains(row.Targets[i][0]))
                {
                    var value = amount(row.Targets[i]);
                    if (value > 0)
                    {
                        // Capped at the requirement. Example: slot 4, amount 3, requirement 5
                        // gives 5, and the row completes if its other slots are met.
                        slots[i] = Math.Min(row.Required[i], slots[i] + value);
                        touched = true;
                    }
                }
            }
            if (touched)
            {
                changed |= SetSlots(state, row, slots, nowMs);
            }
        }
        return changed;
    }

    /// <summary>
    /// Recomputes friend-condition slots from one social load for this role. It is skipped when no
    /// open row has a friend target or when the load returns no snapshot.
    /// </summary>
    private async Task<bool> EvaluateFriendsAsync(
        GameSession s, Romsg.DBRoleAchievementInfo state, long nowMs)
    {
        var rows = Rows().Rows.Values
            .Where(r => !r.Blocked && !Reached(state.Infos.GetValueOrDefault(r.Id))
                && r.Targets.Any(t => FriendConditions.Contains(t[0])))
            .ToList();
        if (rows.Count == 0)
        {
            return false;
        }
        var social = await _social.LoadSocialAsync([s.Role!.Id], false);
        if (social.GetValueOrDefault(s.Role!.Id) is not { } snapshot)
        {
            return false;
        }
        // Each friend's intimacy is turned into a friendship level once and reused for every row.
        var levels = snapshot.Friends
            .Select(f => FriendLevel(snapshot.Intimacy.GetValueOrDefault(f)))
            .ToList();
        var changed = false;
        foreach (var row in rows)
        {
            var info = state.Infos.GetValueOrDefault(row.Id);
            var slots = new long[row.Targets.Length];
            for (var i = 0; i < slots.Length; i++)
            {
                var t = row.Targets[i];
                // CFriends counts friends whose level reaches t[2]; CAffection takes the highest
                // level of any friend, or 0 with no friends.
                var amount = t switch
                {
                    [CFriends, _, var required, ..] => levels.Count(l => l >= required),
                    [CAffection, ..] => levels.DefaultIfEmpty(0).Max(),
                    _ => 0L,
                };
                // Same monotonic clamp as the snapshot slots; non-friend slots keep their stored
                // values.
                slots[i] = FriendConditions.Contains(t[0])
                    ? Math.Max(Slot(info, i), Math.Clamp(amount, 0, row.Required[i]))
                    : Slot(info, i);
            }
            changed |= SetSlots(state, row, slots, nowMs);
        }
        return changed;
    }

    /// <summary>
    /// Highest _iFriendlev among FriendlinessConfig rows whose _iFriendNum is at or below the
    /// intimacy, or 0 when none is.
    /// </summary>
    private long FriendLevel(int intimacy) => _data.Table("FriendlinessConfig").Values
        .Where(r => GameData.Int(r, "_iFriendNum") <= intimacy)
        .Select(r => GameData.Int(r, "_iFriendlev"))
        .DefaultIfEmpty(0)
        .Max();

    // The presentation clock rolls at 05:00, not at midnight.
    private bool RollLoginDay(Romsg.DBRoleAchievementInfo state, RuntimeState runtime, long nowMs)
    {
        // The day is the Unix-seconds value of the latest 05:00 local boundary, so a roll happens
        // at most once per boundary.
        var day = DayBoundary();
        if (runtime.LastLoginDay >= day)
        {
            return false;
        }
        runtime.LastLoginDay = day;
        // Returns true whenever the day moved, even if no row counted the login, because the
        // runtime record itself changed and must be saved.
        AddCounts(state, t => t[0] is CLoginDays ? 1 : 0, nowMs);
        return true;
    }

    /// <summary>
    /// Login-day count shown elsewhere: the largest CLoginDays slot across all rows. Each slot
    /// stops at its row's requirement, so the result is at most the largest requirement.
    /// </summary>
    internal long LoginDays(GameSession s)
    {
        if (s.Achievements is not { } state)
        {
            return 0;
        }
        return Rows().Rows.Values
            .SelectMany(row => row.Targets.Select((target, i) => target[0] is CLoginDays
                ? Slot(state.Infos.GetValueOrDefault(row.Id), i) : 0))
            .DefaultIfEmpty(0)
            .Max();
    }

    /// <summary>
    /// Example: at 03:00 local time it returns the previous day's 05:00, and at 06:00 the same
    /// day's 05:00, both as Unix seconds using the clock's local offset at that moment.
    /// </summary>
    private long DayBoundary()
    {
        var now = _clock.GetLocalNow().DateTime;
        var local = now.TimeOfDay >= TimeSpan.FromHours(5) ? now.Date : now.Date.AddDays(-1);
        var boundary = local.AddHours(5);
        return new DateTimeOffset(
            DateTime.SpecifyKind(boundary, DateTimeKind.Unspecified),
            _clock.LocalTimeZone.GetUtcOffset(boundary)).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Serialises achievement work for a session. It first enters the owner scope that reserves the
    /// whole role, then waits on the session semaphore. The returned handle releases both.
    /// </summary>
    internal static async Task<IDisposable> LockAsync(GameSession s)
    {
        var role = s.Role;
        var attachment = s.Attachment;
        var client = s.Owner;
        // The role, attachment, owner and lifecycle epoch are captured before waiting, so they can
        // be checked after the wait.
        var epoch = client?.LifecycleEpoch;
        LegacyOwnerScope? scope = null;
        if (role is not null && s.Owners is { } owners)
        {
            scope = await owners.EnterAsync("Achievement.Lock", [ReservationKey.Role(role.Id, "WholeRole")]);
        }
        var acquired = false;
        try
        {
            await s.AchievementLock.WaitAsync();
            acquired = true;
            // If the session moved to another role, attachment, owner or client lifecycle while
            // waiting, the job is cancelled rather than applied to the wrong role.
            if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment)
                || !ReferenceEquals(s.Owner, client)
                || (client is null ? epoch.HasValue : client.LifecycleEpoch != epoch))
            {
                throw new OperationCanceledException(
                    "Role changed before the achievement gate was acquired.");
            }
            if (client is not null)
            {
                // Pins the client to the scope context only after the checks pass.
                scope?.Context.Pin(client);
            }
            var instance = new Releaser(s.AchievementLock, scope);
            return instance;
        }
        catch
        {
            // On any failure, releases exactly what was acquired and rethrows.
            if (acquired)
            {
                s.AchievementLock.Release();
            }
            scope?.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Commits a changed progress state: levels are refreshed, the bytes are saved, the session
    /// state is replaced, and a copy is synced to the client. An unchanged state is neither saved
    /// nor sent.
    /// </summary>
    private async Task CommitProgressAsync(GameSession s, Romsg.DBRoleAchievementInfo next)
    {
        RefreshLevels(next);
        if (next.Equals(s.Achievements))
        {
            return;
        }
        _roles.SaveAchievements(s.Role!.Id, next.ToByteArray());
        s.Achievements = next;
        await CharacterService.SyncAsync(s, Sync, next.Clone());
    }

    /// <summary>
    /// Persists the runtime record as JSON, separately from the protobuf progress state.
    /// </summary>
    private void SaveRuntime(GameSession s)
    {
        _roles.SaveAchievementRuntime(
            s.Role!.Id, JsonSerializer.SerializeToUtf8Bytes(s.AchievementRuntime));
    }

    /// <summary>
    /// Per-role data kept outside the progress message. LastLoginDay holds the DayBoundary value of
    /// the last login-day roll.
    /// </summary>
    public sealed class RuntimeState
    {
        public int Version { get; set; } = 1;
        public long LastLoginDay { get; set; }
    }

    /// <summary>
    /// All three parts are set by LoginAsync; until then, queued work and claims ignore or refuse
    /// the session.
    /// </summary>
    private bool Ready(GameSession s)
        => s.Role is not null && s.Achievements is not null && s.AchievementRuntime is not null;

    // ----- lifecycle and versioned progress -------------------------------

    public async Task LoginAsync(GameSession s)
    {
        // Loads, normalises and evaluates under the gate. The state is published to the session
        // only at the end, so hooks that check Ready ignore the session until then.
        using var gate = await LockAsync(s);
        var role = s.Role!.Id;
        var nowMs = NowMs;
        var saved = _roles.LoadAchievements(role);
        var state = saved is null
            ? new Romsg.DBRoleAchievementInfo() : Romsg.DBRoleAchievementInfo.Parser.ParseFrom(saved);
        // Missing or null runtime JSON starts a fresh record, so the first login counts as a new
        // day.
        var runtime = _roles.LoadAchievementRuntime(role) is { } raw
            ? JsonSerializer.Deserialize<RuntimeState>(raw) ?? new() : new RuntimeState();
        var original = state.Clone();
        // Normalising before evaluating lets config edits since the last save, such as removed
        // rows or changed target counts, be absorbed first.
        Normalize(state);
        var runtimeChanged = RollLoginDay(state, runtime, nowMs);
        EvaluateSnapshots(s, state, nowMs);
        await EvaluateFriendsAsync(s, state, nowMs);
        RefreshLevels(state);
        // Saves when nothing was stored yet or when normalisation or evaluation changed anything.
        if (saved is null || !state.Equals(original))
        {
            _roles.SaveAchievements(role, state.ToByteArray());
        }
        s.Achievements = state;
        s.AchievementRuntime = runtime;
        if (runtimeChanged)
        {
            SaveRuntime(s);
        }
        await CharacterService.SyncAsync(s, Sync, state.Clone());
    }

    /// <summary>
    /// Only marks the session for the next Tick, so many hooks firing in a row cost one evaluation.
    /// </summary>
    private void QueueRecheck(GameSession s)
    {
        if (Ready(s))
        {
            _dirty.Add(s);
        }
    }

    /// <summary>
    /// Posts at most one snapshot recheck per session. The flag is cleared when the job starts, and
    /// by the last callback passed to PostOwned.
    /// </summary>
    private void PostRecheck(GameSession s)
    {
        if (!Ready(s) || !_recheckQueued.Add(s))
        {
            return;
        }
        _loop.PostOwned(s, async () =>
        {
            _recheckQueued.Remove(s);
            // Ready is checked before and after the gate because the session can log out while the
            // job waits.
            if (!Ready(s))
            {
                return;
            }
            using var gate = await LockAsync(s);
            if (!Ready(s))
            {
                return;
            }
            // Works on a clone so a failed or unchanged evaluation leaves the session's state
            // untouched.
            var next = s.Achievements!.Clone();
            if (EvaluateSnapshots(s, next, NowMs))
            {
                await CommitProgressAsync(s, next);
            }
        }, "achievement recheck", () => _recheckQueued.Remove(s));
    }
    private void QueueFriendRecheck(long roleId)
    {
        // Friend changes name a role; a role without an online session is skipped.
        var s = _sessions.All().FirstOrDefault(x => x.Role is { } role && role.Id == roleId);
        // Has its own pending set, so a friend recheck can wait alongside a snapshot recheck.
        if (s is null || !Ready(s) || !_friendQueued.Add(s))
        {
            return;
        }
        _loop.PostOwned(s, async () =>
        {
            _friendQueued.Remove(s);
            if (!Ready(s))
            {
                return;
            }
            using var gate = await LockAsync(s);
            if (!Ready(s))
            {
                return;
            }
            var next = s.Achievements!.Clone();
            if (await EvaluateFriendsAsync(s, next, NowMs))
            {
                await CommitProgressAsync(s, next);
            }
        }, "achievement friends", () => _friendQueued.Remove(s));
    }

    /// <summary>
    /// Counts completions of tasks named in tavern-quest targets. The task-id set is built once
    /// from targets of exactly three elements, with t[1] as the task id.
    /// </summary>
    public void OnTaskCompletions(GameSession s, long task, int count)
    {
        var counted = _countedTasks ??= new HashSet<long>(Rows().Rows.Values
            .SelectMany(r => r.Targets)
            .Where(t => t is [CTavernQuest, _, _])
            .Select(t => t[1]));
        if (count > 0 && _countedTasks.Contains(task))
        {
            // Adds the completion count only to targets for this exact task.
            PostEvent(s, t => t is [CTavernQuest, { } id, _] && id == task ? count : 0);
        }
    }

    public void OnStateChanged(GameSession s) => QueueRecheck(s);

    /// <summary>
    /// Posts one counter update. There is no de-duplication, since every event must be counted
    /// once.
    /// </summary>
    private void PostEvent(GameSession s, Func<long[], long> amount)
    {
        if (!Ready(s))
        {
            return;
        }
        _loop.PostOwned(s, async () =>
        {
            if (!Ready(s))
            {
                return;
            }
            using var gate = await LockAsync(s);
            if (!Ready(s))
            {
                return;
            }
            var next = s.Achievements!.Clone();
            if (AddCounts(next, amount, NowMs))
            {
                await CommitProgressAsync(s, next);
            }
        }, "achievement event");
    }

    /// <summary>
    /// Rolls the login day and then rechecks snapshots in one job. It shares _recheckQueued with
    /// PostRecheck, so only one of the two is pending per session.
    /// </summary>
    private void QueueLoginDay(GameSession s)
    {
        if (!Ready(s) || !_recheckQueued.Add(s))
        {
            return;
        }
        _loop.PostOwned(s, async () =>
        {
            _recheckQueued.Remove(s);
            if (!Ready(s))
            {
                return;
            }
            using var gate = await LockAsync(s);
            if (!Ready(s))
            {
                return;
            }
            var next = s.Achievements!.Clone();
            var nowMs = NowMs;
            // The runtime is saved as soon as the day moves, independently of the progress commit
            // that follows.
            if (RollLoginDay(next, s.AchievementRuntime!, nowMs))
            {
                SaveRuntime(s);
            }
            EvaluateSnapshots(s, next, nowMs);
            // Committed even when nothing moved; CommitProgressAsync then only refreshes levels
            // and skips the save if nothing differs.
            await CommitProgressAsync(s, next);
        }, "achievement day", () => _recheckQueued.Remove(s));
    }

    /// <summary>
    /// Each pass takes the dirty sessions plus a slice of all sessions, so every session is probed
    /// again even without hooks firing.
    /// </summary>
    public void Tick(GameTime time)
    {
        if (time.Now - _lastTick < ProbeEvery)
        {
            return;
        }
        _lastTick = time.Now;
        var sessions = _sessions.All();
        // The dirty set is copied and cleared first; sessions deferred below are added back for
        // the next pass.
        var queue = new HashSet<GameSession>(_dirty);
        _dirty.Clear();
        if (sessions.Count > 0)
        {
            // Slice size is the session count divided by SweepSlices (20), rounded up. Example: 45
            // sessions give 3 per pass, starting at _sweepIndex and wrapping around the list.
            var count = (sessions.Count + SweepSlices - 1) / SweepSlices;
            for (var i = 0; i < count; i++)
            {
                queue.Add(sessions[(_sweepIndex + i) % sessions.Count]);
            }
            _sweepIndex = (_sweepIndex + count) % sessions.Count;
        }
        if (queue.Count == 0)
        {
            return;
        }
        var day = DayBoundary();
        foreach (var session in queue)
        {
            // Sessions with a pending recheck or login-day job are skipped; that job already
            // covers them.
            if (!Ready(session) || _recheckQueued.Contains(session))
            {
                continue;
            }
            // A session in handoff is deferred to the next pass rather than evaluated now.
            if (session.Handoff is not null)
            {
                _dirty.Add(session);
            }
            else if (session.AchievementRuntime!.LastLoginDay < day)
            {
                // A new login day takes priority and includes a snapshot pass.
                QueueLoginDay(session);
            }
            else if (SnapshotImproves(session))
            {
                // The cheap probe decides whether a recheck job is worth posting.
                PostRecheck(session);
            }
        }
    }

    /// <summary>
    /// Releases the semaphore, then the owner scope, the reverse of the order LockAsync takes them.
    /// </summary>
    private sealed class Releaser(SemaphoreSlim gate, IDisposable? scope) : IDisposable
    {
        public void Dispose()
        {
            gate.Release();
            scope?.Dispose();
        }
    }

    // ----- packets ----------------------------------------------------------

    private const int SweepSlices = 20;

    /// <summary>
    /// One configured achievement. Targets, Required, RecordKeys and GodKeys are parallel by target
    /// index, and a Blocked row never progresses.
    /// </summary>
    internal sealed record Row(
        long Id,
        int Type,
        long Group,
        int Point,
        long Award,
        long[][] Targets,
        long[] Required,
        bool Blocked,
        string?[] RecordKeys,
        string[][] GodKeys);

    /// <summary>
    /// One level step: the points compared by LevelOf and the award group paid when it is claimed,
    /// where 0 means no reward.
    /// </summary>
    internal sealed record Tier(int Level, long Point, long Award);

    /// <summary>
    /// Parsed config shared by all sessions once loaded.
    /// </summary>
    private sealed class Catalog
    {
        public Dictionary<long, Row> Rows { get; } = [];
        /// <summary>
        /// Key 0 is the overall level table; other keys are achievement types.
        /// </summary>
        public Dictionary<int, Tier[]> Tiers { get; } = [];
        public (long Score, long Level)[] FashionLevels { get; set; } = [];
    }

    /// <summary>
    /// Claims the rewards of the listed achievements as one batch. If any id fails validation,
    /// nothing is claimed and the response names that id.
    /// </summary>
    public async Task ClaimAsync(GameSession s, Romsg.GetAchievementRewardReq req)
    {
        using var gate = await LockAsync(s);
        var resp = new Romsg.GetAchievementRewardResp();
        if (!Ready(s))
        {
            // Code 24 is returned when the session has no achievement state.
            resp.Result = 24;
            await s.SendGameAsync(GetReward, resp);
            return;
        }

        // Duplicate ids are collapsed, so a reward cannot be granted twice in one request.
        var ids = req.ID.Distinct().ToList();
        var state = s.Achievements!;
        // An empty request fails with NotExist.
        var code = ids.Count == 0 ? NotExist : 0;
        foreach (var id in ids)
        {
            code = ValidateTask(state, id);
            if (code != 0)
            {
                resp.ErrorID = id;
                break;
            }
        }
        if (code == 0)
        {
            var next = state.Clone();
            // Each key pairs the id with its completion timestamp, so the source key changes if
            // the same achievement is completed again at another time.
            var keys = ids.Select(id => $"{id}@{state.Infos[id].Stamptime}").ToList();
            foreach (var id in ids)
            {
                next.Infos[id].Status = Romsg.AchievementStatusType.GetReward;
            }
            // Rows with award group 0 add no reward but are still marked rewarded.
            code = await CommitClaimAsync(s, next, [..ids.Select(id => Rows().Rows[id].Award).Where(a => a != 0)],
                "task", string.Join(",", keys),
                new { Ids = ids });
        }
        resp.Result = code;
        if (code == 0)
        {
            resp.ID.AddRange(ids);
        }
        _log.LogInformation("{Name} claims achievements {Ids}: {Result}", s.Role!.Name, string.Join(",", req.ID), code);
        await s.SendGameAsync(GetReward, resp);
        if (code == 0)
        {
            // The sync is sent after the response and only after a successful commit.
            await CharacterService.SyncAsync(s, Sync, s.Achievements!.Clone());
        }
    }

    public async Task ClaimTierAsync(GameSession s, Romsg.GetAchievementPointRewardReq req)
    {
        using var gate = await LockAsync(s);
        var resp = new Romsg.GetAchievementPointRewardResp { Type = req.Type };
        long[] awards = [];
        // ValidateTier also collects every unclaimed award from the claimed level up to the
        // requested one.
        var code = !Ready(s) ? 24 : ValidateTier(s.Achievements!, req.Type, req.Level, out awards);
        if (code == 0)
        {
            var next = s.Achievements!.Clone();
            // The previous claimed level is part of the source key and of the recorded outcome.
            var before = next.AchievementLevelInfo[req.Type].CurLevelRewardLevel;
            next.AchievementLevelInfo[req.Type].CurLevelRewardLevel = req.Level;
            code = await CommitClaimAsync(s, next, awards, "tier", $"{req.Type}:{before}-{req.Level}",
                new { Type = req.Type, Before = before, Level = req.Level });
        }
        resp.Result = code;
        if (code == 0)
        {
            resp.CurLevelRewardLevel = req.Level;
        }
        _log.LogInformation("{Name} claims achievement level {Type}:{Level}: {Result}",
            s.Role!.Name, req.Type, req.Level, code);
        await s.SendGameAsync(GetPointReward, resp);
        if (code == 0)
        {
            await CharacterService.SyncAsync(s, Sync, s.Achievements!.Clone());
        }
    }

    /// <summary>
    /// Unlike ClaimAsync, claims every valid entry and skips invalid ones. Only the first failure
    /// code is kept, for the case where nothing is valid.
    /// </summary>
    public async Task ClaimAllAsync(GameSession s, Romsg.GetAchievementAllRewardReq req)
    {
        using var gate = await LockAsync(s);
        var resp = new Romsg.GetAchievementAllRewardResp();
        if (!Ready(s))
        {
            resp.Result = 24;
            await s.SendGameAsync(GetAllReward, resp);
            return;
        }
        var state = s.Achievements!;
        var first = 0;
        var ids = new List<long>();
        foreach (var id in req.TaskIds.Distinct())
        {
            var res = ValidateTask(state, id);
            if (res == 0)
            {
                ids.Add(id);
            }
            else if (first == 0)
            {
                first = res;
            }
        }
        var levels = new List<(int Type, int Before, int After, long[] Awards)>();
        // For each type only the highest requested level is kept; lower levels are covered by
        // ValidateTier collecting every unclaimed award up to it.
        foreach (var request in req.LevelRewards.GroupBy(l => l.Type)
            .Select(g => g.MaxBy(l => l.Level)!))
        {
            var code = ValidateTier(state, request.Type, request.Level, out var awards);
            if (code == 0)
            {
                levels.Add((request.Type, state.AchievementLevelInfo[request.Type].CurLevelRewardLevel,
                    request.Level, awards));
            }
            else if (first == 0)
            {
                first = code;
            }
        }
        int commit;
        // With nothing valid, the result is the first failure, or NotExist for an empty request.
        if (ids.Count == 0 && levels.Count == 0)
        {
            commit = first != 0 ? first : NotExist;
        }
        else
        {
            var next = state.Clone();
            foreach (var id in ids)
            {
                next.Infos[id].Status = Romsg.AchievementStatusType.GetReward;
            }
            foreach (var level in levels)
            {
                next.AchievementLevelInfo[level.Type].CurLevelRewardLevel = level.After;
            }
            var awards = ids.Select(id => Rows().Rows[id].Award).Where(a => a != 0)
                .Concat(levels.SelectMany(l => l.Awards)).ToList();
            // Task keys and level keys share one source key, so the whole batch is one
            // transaction.
            var key = string.Join(",", ids.Select(id => $"{id}@{state.Infos[id].Stamptime}")
                .Concat(levels.Select(l => $"L{l.Type}:{l.Before}-{l.After}")));
            commit = await CommitClaimAsync(s, next, awards, "all", key, new
            {
                Tasks = ids,
                Levels = levels.Select(l => new { l.Type, l.Before, Level = l.After }).ToArray(),
            });
        }
        resp.Result = commit;
        if (commit == 0)
        {
            resp.SuccessTaskIds.AddRange(ids);
            resp.SuccessLevelRewards.AddRange(levels.Select(l => new Romsg.LevelRewardInfo
            { Type = l.Type, Level = l.After }));
        }
        _log.LogInformation("{Name} claims all achievements: {Ids} / {Levels}: {Result}",
            s.Role!.Name, ids.Count, levels.Count, commit);
        await s.SendGameAsync(GetAllReward, resp);
        // Sent only when no task ids were claimed.
        if (commit == 0 && ids.Count == 0)
        {
            // A levels-only request also receives the typed level responses.
            foreach (var level in levels)
            {
                await s.SendGameAsync(GetPointReward, new Romsg.GetAchievementPointRewardResp
                {
                    Type = level.Type,
                    Result = 0,
                    CurLevelRewardLevel = level.After,
                });
            }
        }
        if (commit == 0)
        {
            await CharacterService.SyncAsync(s, Sync, s.Achievements!.Clone());
        }
    }

    /// <summary>
    /// Sets each type's hint level to its current level after a fresh level refresh, and commits
    /// only if something changed.
    /// </summary>
    public async Task HintSeenAsync(GameSession s)
    {
        using var gate = await LockAsync(s);
        if (!Ready(s))
        {
            return;
        }
        var next = s.Achievements!.Clone();
        RefreshLevels(next);
        foreach (var (_, info) in next.AchievementLevelInfo)
        {
            info.CurHintLevel = info.Level;
        }
        await CommitProgressAsync(s, next);
    }

    private async Task GmAsync(GameSession s, string[] args)
    {
        string reply;
        // Replies only after the gate is released.
        using (await LockAsync(s))
        {
            if (!Ready(s))
            {
                reply = "No achievement state.";
            }
            else if (args is ["fill", var typeText, var countText])
            {
                var type = int.Parse(typeText);
                var count = int.Parse(countText);
                var next = s.Achievements!.Clone();
                // Forces the first count unreached rows of the given type, in id order, including
                // blocked rows.
                var rows = Rows().Rows.Values
                    .Where(r => r.Type == type && !Reached(next.Infos.GetValueOrDefault(r.Id)))
                    .OrderBy(r => r.Id)
                    .Take(count)
                    .ToList();
                foreach (var row in rows)
                {
                    Force(next, row);
                }
                await CommitProgressAsync(s, next);
                reply = $"Reached {rows.Count} achievements of type {type}.";
            }
            else if (args.Length >= 1 && long.TryParse(args[0], out var id)
                && Rows().Rows.TryGetValue(id, out var row))
            {
                var next = s.Achievements!.Clone();
                // Any second argument other than "reset", or none at all, forces completion.
                if (args.Length > 1 && args[1] == "reset")
                {
                    next.Infos.Remove(id);
                }
                else
                {
                    Force(next, row);
                }
                await CommitProgressAsync(s, next);
                reply = $"Achievement {id}: {next.Infos.GetValueOrDefault(id)?.Status.ToString() ?? "reset"}.";
            }
            else
            {
                reply = "Usage: !ach <id> done|reset | fill <type> <count>";
            }
        }
        await GmReplyAsync(s, reply);
    }

    /// <summary>
    /// Marks a row Complete with its requirements as scores. Negative requirements are stored as 0,
    /// so forcing works on blocked rows as well.
    /// </summary>
    private void Force(Romsg.DBRoleAchievementInfo state, Row row)
    {
        var info = new Romsg.AchievementInfo
        {
            AchieveId = row.Id,
            Status = Romsg.AchievementStatusType.Complete,
            Stamptime = NowMs,
        };
        info.Scores.AddRange(row.Required.Select(r => Math.Max(0, r)));
        state.Infos[row.Id] = info;
    }

    private static Task GmReplyAsync(GameSession s, string text) => GmCommands.ReplyAsync(s, text);

    // ----- helpers ----------------------------------------------------------

    private int? PlayBook(GameSession s)
        => s.Synced.GetValueOrDefault(5021u) is Romsg.DBSeasonInfo { Current: { } current }
            ? current.PlayBookId
            : null;

    /// <summary>
    /// Checks a tier claim in this order: type table, tier with a non-zero award, level reached,
    /// not already claimed. Example: claimed 2 and requested 4 return the awards of tiers 3 and 4
    /// that are non-zero.
    /// </summary>
    private int ValidateTier(
        Romsg.DBRoleAchievementInfo state, int type, int level, out long[] tierAwards)
    {
        tierAwards = [];
        if (!Rows().Tiers.TryGetValue(type, out var tiers))
        {
            return TypeMissing;
        }
        var tier = tiers.FirstOrDefault(t => t.Level == level);
        if (tier is null || tier.Award == 0)
        {
            return RewardMissing;
        }
        if (level > Level(state, type))
        {
            return LevelNotReached;
        }
        // A type with no level info yet counts as nothing claimed.
        int claimed = state.AchievementLevelInfo.TryGetValue(type, out var info)
            ? info.CurLevelRewardLevel : 0;
        if (level <= claimed)
        {
            return AlreadyReceived;
        }
        tierAwards = tiers.Where(t => t.Level > claimed && t.Level <= level && t.Award != 0)
            .Select(t => t.Award).ToArray();
        return 0;
    }

    /// <summary>
    /// Complete gives 0, GetReward gives AlreadyReceived, and a missing record or any other status
    /// gives NotFinished.
    /// </summary>
    private int ValidateTask(Romsg.DBRoleAchievementInfo state, long id)
    {
        if (!Rows().Rows.ContainsKey(id))
        {
            return NotExist;
        }
        return state.Infos.TryGetValue(id, out var info) switch
        {
            _ when info?.Status is Romsg.AchievementStatusType.Complete => 0,
            _ when info?.Status is Romsg.AchievementStatusType.GetReward => AlreadyReceived,
            _ => NotFinished,
        };
    }

    /// <summary>
    /// Resolves award groups to grants, then commits state and grants together. It returns 0 on
    /// success, RewardMissing if resolution fails, and 24 if the transaction does not commit. The
    /// caller's response and sync depend on that code.
    /// </summary>
    private async Task<int> CommitClaimAsync(
        GameSession s, Romsg.DBRoleAchievementInfo next, IReadOnlyList<long> awardGroups,
        string kind, string description, object outcome)
    {
        // Levels are refreshed before saving so the saved bytes include the updated points and
        // levels.
        RefreshLevels(next);
        AwardPlan[] plans;
        var role = s.Role!.Id;
        // All groups are resolved before anything is saved; a resolution failure leaves the state
        // unchanged.
        try
        {
            var playBook = PlayBook(s);
            plans = awardGroups.Select(g => _awards.Resolve(s, g, playBook)).ToArray();
        }
        catch (AwardResolutionException ex)
        {
            _log.LogWarning("Achievement {Kind} {What} reward held for {Role}: {Reason}",
                kind, description, role, ex.Message);
            return RewardMissing;
        }
        var grants = plans.SelectMany(p => p.Grants).ToArray();
        var state = next.ToByteArray();
        // With nothing to grant, the state is saved directly without an award transaction.
        if (grants.Length == 0)
        {
            _roles.SaveAchievements(role, state);
            s.Achievements = next;
            return 0;
        }
        var sourceKey = $"achievement/{role}/{kind}/{description}";
        // Descriptions that would make the key longer than 400 characters are replaced by their
        // SHA-256 hex digest, so the key stays bounded but still unique per description.
        if (sourceKey.Length > 400)
        {
            sourceKey = $"achievement/{role}/{kind}/{Convert.ToHexString(
                System.Security.Cryptography.SHA256.HashData(
                    System.Text.Encoding.UTF8.GetBytes(description)))}";
        }
        try
        {
            // The achievement save runs inside the award transaction through persist, and the
            // session state is replaced only through committed, so state and grants succeed or
            // fail together.
            var committed = await _character.ApplyAwardAsync(s, new AwardPlan(0, 0, grants), 0,
                committed: () => s.Achievements = next,
                persist: tx => _roles.SaveAchievements(role, state, tx),
                ownedAward: new CharacterService.OwnedAwardSource("cd13e/achievement-award",
                    sourceKey, new
                    {
                        Version = 1, Kind = kind, Description = description,
                        Awards = plans.Select(p => p.AwardId).ToArray(), Outcome = outcome,
                    }));
            // A transaction that reports not committed returns 24 and leaves the session state as
            // it was.
            return committed ? 0 : 24;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation propagates; any other failure is logged and reported as 24.
            _log.LogError(ex, "Achievement {Kind} {What} transaction failed for {Role}",
                kind, description, role);
            return 24;
        }
    }
}
