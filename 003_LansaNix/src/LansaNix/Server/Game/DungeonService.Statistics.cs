/*
 * Builds each character's multi-dungeon view and serves dungeon battle statistics and result
 * history. SyncLockedAsync walks the catalog rows in id order and builds a DBMultiDungeonInfo for
 * the client. It saves the working state only when its JSON differs from s.Dungeons, then always
 * pushes the info through CharacterService. Statistics requests use the live attempt's samples
 * when one exists, otherwise protobuf bytes stored in s.Dungeons.Statistics and Results, which
 * StoreHistory and StoreExternalResultAsync cap at 20 entries by trimming the lowest ids. Writes
 * to the state happen under CharacterService.Lock, which SyncAsync acquires and SyncLockedAsync
 * expects its callers to hold.
 */
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Numerics;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
using Romsg;
namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>
    /// Returns the allowance for this row unless it is used up on a difficulty-1 row. In that case
    /// it returns the hard counterpart's allowance, but only if the character meets both the hard
    /// row and that row's boss at the same mark. For example, 0 remaining on a normal row with an
    /// eligible hard row gives the hard row's allowance.
    /// </summary>
    private DungeonService.Allowance SpendableAllowance(DungeonService.State state, GameSession s, JsonElement multi, int mark)
    {
        var allowance = GetAllowance(state, multi, mark);
        // A positive remaining count, or any difficulty other than 1, keeps the row's own
        // allowance without looking up a counterpart.
        if (allowance.Remaining > 0 || LansaNix.Server.Data.GameData.Int(multi, "_iDifficulty") != 1) return allowance;
        return _catalog.HardCounterpart(multi) is {} hard && Meets(s, hard) && _catalog.Boss(hard, mark) is {} boss && Meets(s, boss)
            ? GetAllowance(state, hard, mark) : allowance;
    }

    /// <summary>
    /// Acquires the per-character lock and then delegates, so SyncLockedAsync reads and saves state
    /// while the lock is held.
    /// </summary>
    public async Task SyncAsync(GameSession s)
    {
        if (s.Role == null || s.Dungeons == null) return;
        using var stateLock = await CharacterService.Lock(s);
        await SyncLockedAsync(s);
    }

    private async Task SyncLockedAsync(GameSession s)
    {
        if (s.Role == null || s.Dungeons == null) return;
        // Falls back to the role's career when no progress record exists.
        var allowed = PositionsFor(_data, s.Progress?.Career ?? s.Role.Career);
        var state = CurrentState(s.Dungeons);
        // A stored position that the career does not allow is reset to the first allowed one, or
        // to 0 when the list is empty; the save check further down persists this change.
        if (state.JobPosition != 0 && !allowed.Contains(state.JobPosition)) state.JobPosition = allowed.FirstOrDefault();
        var info = new DBMultiDungeonInfo { JobPosition = state.JobPosition, FirstSetted = state.FirstSetted };
        // Ordering by _iID keeps the order in which groups are added to the map deterministic.
        foreach (var multi in _catalog.MultiRows.OrderBy(r => LansaNix.Server.Data.GameData.Int(r, "_iID")))
        {
            int id = (int)LansaNix.Server.Data.GameData.Int(multi, "_iID");
            if (!Meets(s, multi)) continue;
            var group = new DBMultiDungeon { MultiDungeonId = id };
            // Marks are checked in ascending order, and the first mark whose boss is missing or
            // not met ends the loop, so later marks stay hidden even if the character meets them.
            for (int mark = 1; mark <= DungeonCatalog.Marks(multi); mark++)
            {
                if (_catalog.Boss(multi, mark) is not {} boss || !Meets(s, boss)) break;
                var allowance = GetAllowance(state, multi, mark);
                var record = state.Records.GetValueOrDefault($"{id}:{mark}");
                // The total comes from the refresh row, or 0 without one; UseNumber is total minus
                // remaining, so a total of 3 with 1 remaining reports 2 used, and testing with
                // unlimited rewards always reports 0.
                int total = _catalog.Refresh(multi) is {} refresh ? (int)LansaNix.Server.Data.GameData.Int(refresh, "_iRewardMaxNum") : 0;
                var award = new DBMultiDungeonAwardInfo {
                    TotalNumber = total, UseNumber = _testing.UnlimitedRewards ? 0 : total - allowance.Remaining,
                    IsFirst = FirstPassAwardState(state, $"{id}:{mark}", boss, record), FirstPassState = record?.Passed == true ? MultiDungeonFirstPassState.PassLongTime : MultiDungeonFirstPassState.NotPass, FastRecord = record?.FastestMs ?? 0 };
                // The tip shows when the blessing unlocks a nonzero id that differs from the last
                // id recorded as seen for this boss's _iBoss key.
                if (Blessing(boss) is var sacred && sacred.HasValue)
                { award.SacredBlessings = sacred.Value.Blessing; award.SacredBlessings.IsNeedTip = sacred.Value.Blessing.UnlockSacredBlessingID != 0 && !state.BlessingsSeen.GetValueOrDefault(LansaNix.Server.Data.GameData.Int(boss, "_iBoss")).Equals(sacred.Value.Blessing.UnlockSacredBlessingID); }
                var honor = HonorView(state, $"{id}:{mark}", boss);
                if (honor != null) award.Honor = honor;
                group.AwardInfo.Add(award);
            }
            // Groups with no unlocked mark are left out; the unlock index equals the number of
            // marks added.
            if (group.AwardInfo.Count != 0) { info.DungeonInfo[id] = group; info.MultiDungeonUnlockIndex[id] = group.AwardInfo.Count; }
        }
        // Compares the serialized working state with the session copy and writes only when they
        // differ, for example after a position reset.
        if (!JsonSerializer.SerializeToUtf8Bytes(state).AsSpan().SequenceEqual(JsonSerializer.SerializeToUtf8Bytes(s.Dungeons))) await SaveAsync(s, state);
        await CharacterService.SyncAsync(s, Sync, info);
    }

    /// One character-minute of server evolution for ownership-specific rows
    /// that a synchronized template/switch cannot represent.
    public async Task ReconcileAsync(GameSession s)
    {
        // Bonds are refreshed on every call, but the full sync runs at most once per local clock
        // minute.
        if (s.Dungeons == null) return;
        if (s.DungeonAttempt is {} attempt) await RefreshBondsAsync(attempt);
        // Whole minutes since the clock's epoch, used as a change key.
        long minute = (_clock.GetLocalNow().Ticks / TimeSpan.TicksPerMinute);
        if (s.DungeonSyncMinute == minute) return;
        await SyncAsync(s);
        await _functions.SyncAsync(s);
        // The minute is recorded only after both syncs finish, so a failure leaves it unchanged
        // and the next call tries again.
        s.DungeonSyncMinute = minute;
    }

    public async Task SetPositionAsync(GameSession s, MultiDungeonSetJobPositionReq req)
    {
        // Reserves the whole role only when owners and role are available; otherwise the using
        // holds null.
        using var owner = s.Owners == null || s.Role == null ? null : await s.Owners.EnterAsync("dungeon/position", new ReservationKey[] { ReservationKey.Role(s.Role.Id, "WholeRole") });
        // Error 82 covers missing dungeon state or a position outside the career list; here the
        // fallback career is 0, not the role's career.
        int error = s.Dungeons != null && PositionsFor(_data, s.Progress?.Career ?? 0).Contains(req.JobPosition) ? 0 : 82;
        if (error == 0) {
            // The lock is released before SyncAsync, which takes it again itself.
            using (await CharacterService.Lock(s)) { var state = CurrentState(s.Dungeons!); state.JobPosition = req.JobPosition; await SaveAsync(s, state); }
            await SyncAsync(s);
        }
        await s.SendGameAsync(SetJobPosition, new MultiDungeonSetJobPositionResp { Result = error });
    }

    public async Task SetGuideAsync(GameSession s, MultiDungeonSetJobPositionGuideFlagReq req)
    {
        using var owner = s.Owners == null || s.Role == null ? null : await s.Owners.EnterAsync("dungeon/guide", new ReservationKey[] { ReservationKey.Role(s.Role.Id, "WholeRole") });
        if (s.Dungeons != null) { using (await CharacterService.Lock(s)) { var state = CurrentState(s.Dungeons); state.FirstSetted = req.GuideFlag; await SaveAsync(s, state); } await SyncAsync(s); }
        // Result 82 is sent when no dungeon state exists, and the flag then reports false.
        await s.SendGameAsync(SetGuide, new MultiDungeonSetJobPositionGuideFlagResp { Result = s.Dungeons == null ? 82 : 0, GuideFlag = s.Dungeons?.FirstSetted ?? false });
    }

    /// <summary>
    /// Returns null when any link in the config chain is missing or when no grant would pay out.
    /// Every check runs before the caller grants anything.
    /// </summary>
    private List<(int Id, int Count, int Quality)>? Award(long group, GameSession s)
    {
        // The empty sentinel is always valid. Every configured pool is
        // resolved before anything is granted.
        if (group == 0) return new List<(int, int, int)>();
        // MultiverseGroupConfig maps the server play book to AwardConfig; a
        // missing chain fails the transition before partial rewards.
        if (_data.Row("MultiverseGroupConfig", group) is not {} groupRow) return null;
        // Reads the column for the current play book, and uses _iValue_default when that column
        // reads 0.
        long award = LansaNix.Server.Data.GameData.Int(groupRow, $"_iValue_{_seasons.PlayBook}"); if (award == 0) award = LansaNix.Server.Data.GameData.Int(groupRow, "_iValue_default");
        if (_data.Row("AwardConfig", award) is not {} eventual) return null;
        // An AwardConfig row stored as a non-empty array uses its first element.
        var terminal = eventual.ValueKind == JsonValueKind.Array && eventual.GetArrayLength() > 0 ? eventual[0] : eventual;
        if (terminal.ValueKind != JsonValueKind.Object) return null;
        var list = new List<(int Id, int Count, int Quality)>();
        if (terminal.TryGetProperty("_kAward", out var fixedAwards) && fixedAwards.ValueKind == JsonValueKind.Array)
            foreach (var item in fixedAwards.EnumerateArray())
            {
                // Each fixed entry is [id, count, optional quality]; one malformed entry fails the
                // whole award. A missing quality, or a non-numeric part, becomes 0.
                if (item.ValueKind != JsonValueKind.Array || item.GetArrayLength() < 2) return null;
                list.Add(((int)(LansaNix.Server.Data.GameData.Number(item[0]) ?? 0), (int)(LansaNix.Server.Data.GameData.Number(item[1]) ?? 0), item.GetArrayLength() > 2 ? (int)(LansaNix.Server.Data.GameData.Number(item[2]) ?? 0) : 0));
            }
        long pool = LansaNix.Server.Data.GameData.Int(terminal, "_iDropPool");
        // A positive pool id with no DropPoolConfig row fails the award before any roll.
        if (pool > 0 && _data.Row("DropPoolConfig", pool) == null) return null;
        // Rolled entries are added after the fixed ones.
        list.AddRange(_rewards.RollAwardBound(award, s));
        // RewardService drops grants of missing items server-side, so a clear
        // paying none is a failed completion.
        if (!list.Any(e => e.Count > 0 && _data.Row("ItemConfig", e.Id) != null)) return null;
        return list;
    }

    /// <summary>
    /// Builds a one-scene snapshot keyed by the room id. The samples are cloned so that later
    /// changes to the live attempt do not alter what is returned or stored.
    /// </summary>
    private static DungeonStatisticsInfoWithDungeon StatisticsOf(DungeonService.Attempt a)
    {
        var stats = new DungeonStatisticsInfoWithDungeon { StatisticsId = a.Room.Id, DungeonId = (int)a.Plan.SceneEntry, StatisticsTime = MonsterService.NowMs };
        var scene = new SceneStatisticsInfo { SceneId = a.Room.Id, DungeonId = (int)a.Plan.SceneEntry };
        foreach (var (role, sample) in a.Stats) scene.RoleStatistics[role] = sample.Clone();
        stats.SceneStatistics[a.Room.Id] = scene;
        return stats;
    }

    /// <summary>
    /// Picks the entry with the largest statistics id, or null when nothing is stored.
    /// </summary>
    private static DungeonStatisticsInfoWithDungeon? NewestStored(GameSession s)
    {
        return s.Dungeons is { Statistics.Count: > 0 } state
            ? DungeonStatisticsInfoWithDungeon.Parser.ParseFrom(state.Statistics.MaxBy(entry => entry.Key).Value) : null;
    }

    private static DungeonStatisticsInfo MapOf(DungeonStatisticsInfoWithDungeon stats)
    {
        // Flattens every role from every scene into one list; Area is always 1.
        var info = new DungeonStatisticsInfo { DungeonMapId = stats.DungeonId };
        foreach (var scene in stats.SceneStatistics.Values)
            foreach (var role in scene.RoleStatistics.Values)
                info.DungeonRolesInfo.Add(new DungeonRoleInfo { RoleBase = new ObjScoreBaseInfo { Id = role.BaseInfo.Id, Name = role.BaseInfo.Name, Job = role.BaseInfo.Job, Area = 1 },
                    TotalDamage = role.TotalDamage, TotalBeDamage = role.TotalBeDamage, TotalCure = role.TotalCure, Totalscore = role.Totalscore });
        return info;
    }

    public Task StatisticsAsync(GameSession s)
    {
        // Stored history is consulted only when there is no live attempt, and 266 means neither
        // source exists.
        var stat = s.DungeonAttempt == null ? NewestStored(s) : null;
        var res = new DungeonStatisticsRes { Result = s.DungeonAttempt == null && stat == null ? 266 : 0 };
        if (s.DungeonAttempt is { } attempt) res.DungeonRolesInfo[attempt.Room.Id] = MapOf(StatisticsOf(attempt));
        else if (stat != null) res.DungeonRolesInfo[stat.StatisticsId] = MapOf(stat);
        return s.SendGameAsync(Statistics, res);
    }

    /// Host overlay for rows after the attempt has closed.
    /// Null asks this service to serve persisted history.
    internal Func<GameSession, DungeonStatisticsInfoWithDungeon?>? CurrentStatisticsOwner { get; set; }

    public Task StatisticsCurrentAsync(GameSession s)
    {
        // The host overlay is asked only when there is no live attempt; if it returns null, the
        // newest stored entry is used.
        var stat = s.DungeonAttempt == null ? CurrentStatisticsOwner?.Invoke(s) : null;
        var stats = s.DungeonAttempt is { } attempt ? StatisticsOf(attempt) : stat ?? NewestStored(s);
        return s.SendGameAsync(StatisticsCurrent, new GetDungeonStatisticsInDungeonResp { Result = stats == null ? 266 : 0, DungeonStatistics = stats });
    }

    public Task StatisticsModuleAsync(GameSession s)
    {
        var stats = s.DungeonAttempt == null ? NewestStored(s) : null;
        var module = new DungeonStatisticsModuleRsp { Result = s.DungeonAttempt == null && stats == null ? 266 : 0 };
        if (s.DungeonAttempt is { } attempt) stats = StatisticsOf(attempt);
        if (stats is { } value)
        {
            module.StatisticsId = value.StatisticsId;
            module.DungeonId = value.DungeonId;
            module.StatisticsTime = value.StatisticsTime;
            // Copies every scene of the chosen snapshot into the module response.
            module.SceneStatistics.Add(value.SceneStatistics);
        }
        return s.SendGameAsync(StatisticsModule, module);
    }

    public Task StatisticsHistoryAsync(GameSession s, DungeonStatisticsInfoWithDungeonReq req)
    {
        // [1,20] ids, else 82; missing ids are omitted and at least one
        // value is required (1204).
        var response = new DungeonStatisticsInfoWithDungeonResp();
        // The count includes duplicates, so 21 copies of a single id are rejected with 82 even
        // though only one distinct id is present.
        int count = req.StaisticsIds.Count;
        if (count is 0 or > 20) response.Result = 82;
        else
        {
            foreach (long id in req.StaisticsIds.Distinct())
            {
                // The live attempt is preferred over stored bytes for its own room id.
                if (s.DungeonAttempt is { } attempt && attempt.Room.Id == id) response.DungeonStatistics.Add(StatisticsOf(attempt));
                else if (s.Dungeons?.Statistics.TryGetValue(id, out var bytes) == true)
                    response.DungeonStatistics.Add(DungeonStatisticsInfoWithDungeon.Parser.ParseFrom(bytes));
            }
            if (response.DungeonStatistics.Count == 0) response.Result = 1204;
        }
        return s.SendGameAsync(StatisticsHistory, response);
    }

    public Task QueryResultAsync(GameSession s, QueryDungeonResultReq req)
    {
        var response = new QueryDungeonResultResp();
        // More than 20 ids, or no dungeon state, returns an empty list with no error code; unknown
        // ids are skipped.
        if (req.ResultIds.Count <= 20 && s.Dungeons != null)
            foreach (var id in req.ResultIds.Distinct())
                if (s.Dungeons.Results.TryGetValue(id, out var bytes)) response.Results.Add(DBDungeonResultData.Parser.ParseFrom(bytes));
        return s.SendGameAsync(QueryResult, response);
    }

    /// <summary>
    /// Uses the same invariant string form of the room id that StoreHistory uses to remove the
    /// paired result.
    /// </summary>
    private static string ResultId(DungeonService.Attempt a) => a.Room.Id.ToString(CultureInfo.InvariantCulture);

    private static void StoreHistory(DungeonService.State state, DungeonService.Attempt a)
    {
        // Overwrites any earlier snapshot stored under the same room id.
        state.Statistics[a.Room.Id] = StatisticsOf(a).ToByteArray();
        var rec = new DBDungeonResultData { ResultId = ResultId(a), ServerId = 1, DungeonId = a.Room.Id, DungeonEntryId = (int)a.Plan.SceneEntry, CreateTime = MonsterService.NowMs };
        state.Results[rec.ResultId] = rec.ToByteArray();
        // Keeps the 20 highest ids; with 23 entries the 3 lowest are removed together with their
        // result records.
        foreach (long id in state.Statistics.Keys.Order().Take(Math.Max(0, state.Statistics.Count - 20)).ToArray()) { state.Statistics.Remove(id); state.Results.Remove(id.ToString(CultureInfo.InvariantCulture)); }
    }

    public async Task StoreExternalResultAsync(GameSession s, DungeonResultNotify notice)
    {
        if (s.Role == null || s.Dungeons == null) return;
        using var stateLock = await CharacterService.Lock(s);
        var state = CurrentState(s.Dungeons);
        var result = notice.ResultInfo;
        var record = new DBDungeonResultData { ResultId = notice.ResultId, ServerId = 1,
            DungeonId = result.StatisticsId, DungeonEntryId = result.DungeonId, CreateTime = MonsterService.NowMs, WinCamp = result.WinCamp };
        record.MetaData.Add(result.MetaData);
        var snapshot = new DungeonSnapshotData { SnapshotId = notice.ResultId, DungeonId = result.DungeonId, StatisticsId = result.StatisticsId,
            Timestamp = result.StatisticsTime, DungeonStartTimestamp = result.DungeonStartTimestamp };
        snapshot.SceneStatistics.Add(result.SceneStatistics);
        record.Snapshots.Add(snapshot);
        state.Results[record.ResultId] = record.ToByteArray();
        // Counts only results that have no matching statistics entry, such as external ones, and
        // caps them at 20 separately. Every key must parse as a long, or long.Parse throws.
        var records = state.Results.Keys.Where(k => !state.Statistics.ContainsKey(long.Parse(k, CultureInfo.InvariantCulture))).OrderBy(k => long.Parse(k, CultureInfo.InvariantCulture)).ToArray();
        foreach (var id in records.Take(Math.Max(0, records.Length - 20))) state.Results.Remove(id);
        // Saved while the lock is held; this path does not run a sync afterwards.
        await SaveAsync(s, state);
    }

    /// <summary>
    /// Puts kills and assists into the extra data under the keys 1001004 and 1001005.
    /// </summary>
    public static DungeonPlayerStatisticsNtf PlayerCounters(long role, long kills, long assists) => new() {
        PlayerId = role, StatisticsInfo = new RoleStatisticsInfo { BaseInfo = new StatisticsRoleBaseInfo { Id = role },
        ExtraData = { [1001004] = new ExtraValueData { LongValue = kills }, [1001005] = new ExtraValueData { LongValue = assists } } } };

    internal static readonly long[] StartBattleScenes = { 3020101, 3020102, 3020103, 3020104, 3020108 };

    /// <summary>
    /// Source-generated logging methods with fixed event ids and message templates.
    /// </summary>
    [LoggerMessage(EventId = 0x47f6e512, Level = LogLevel.Information, Message = "Dungeon {Scene} instance {Instance} settled (cleared: {Cleared}) at step {Step}/{Steps}")]
    static partial void LogSettled(ILogger l, long scene, long instance, bool cleared, int step, int steps);
    [LoggerMessage(EventId = 0x109dfb3d, Level = LogLevel.Information, Message = "Raid {Raid} trial '{Trial}' starts ({Players} players, boss at {Hp}/{Max} HP)")]
    static partial void LogTrialStart(ILogger l, string raid, string trial, int players, long hp, long max);
    [LoggerMessage(EventId = 0x60a470d0, Level = LogLevel.Information, Message = "Raid {Raid} trial '{Trial}': {Verdict} ({Failing} failing)")]
    static partial void LogTrialVerdict(ILogger l, string raid, string trial, string verdict, int failing);
    [LoggerMessage(EventId = 0x41d425d3, Level = LogLevel.Warning, Message = "First pass award {Award} rejected")]
    static partial void LogFirstPassAwardRejected(ILogger l, long award);
}
