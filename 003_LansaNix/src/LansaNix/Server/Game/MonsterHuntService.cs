/*
 * Tracks per-role hunt progress for configured maps and monsters. Kills in open scenes that are
 * not instances raise capped map and monster counters, and players claim staged rewards from those
 * counters. The constructor indexes config rows by scene, by map and NPC, and by map to area. It
 * then hooks StageKill, AreaDrops and KilledAsync into the reward service's kill settlement.
 * StageKill defers both the database write and the in-memory swap to settlement hooks. Claims run
 * under the character lock and commit rewards plus the new state through CommitClaimAsync, then
 * resync the client and refresh tasks.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using static LansaNix.Server.Data.GameData;

namespace LansaNix.Server.Game;

public sealed class MonsterHuntService
{
    /// <summary>
    /// Sync is the message id for pushing the whole state; the other two are the response ids for
    /// the two claim requests.
    /// </summary>
    public const uint Sync = 5053, GainAreaAward = 83622, GainMonsterAward = 83623;
    /// <summary>
    /// Function id that AreaOpen passes to FunctionService.IsOpen; if it is closed, no kill counts
    /// and no claim pays.
    /// </summary>
    public const int Function = 92;
    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly AwardService _awards;
    private readonly RewardService _rewards;
    private readonly TaskService _tasks;
    private readonly RoleStore _roles;
    private readonly Microsoft.Extensions.Logging.ILogger<MonsterHuntService> _log;
    private const string MonsterAwardField = "_kMonsterAward", AreaLimitField = "_iAreaLimit";
    /// <summary>
    /// Scene id to map row; filled with TryAdd, so when two rows claim the same scene the first row
    /// read keeps it.
    /// </summary>
    private readonly Dictionary<long, JsonElement> _mapByScene = new();
    /// <summary>
    /// Looked up in StageKill with the kill's map id and the monster template's NpcId; first row
    /// wins on duplicate keys.
    /// </summary>
    private readonly Dictionary<(long Map, int Npc), JsonElement> _monsterByMapNpc = new();
    private readonly Dictionary<long, long> _areaOfMap = new();   // AreaConcurMapConfig: 地图 → 区域

    public MonsterHuntService(GameData data, CharacterService character, FunctionService functions,
        SeasonService seasons, AwardService awards, RewardService rewards, TaskService tasks,
        RoleStore roles, Microsoft.Extensions.Logging.ILogger<MonsterHuntService> log)
    {
        _data = data; _character = character; _functions = functions; _seasons = seasons;
        _awards = awards; _rewards = rewards; _tasks = tasks; _roles = roles; _log = log;
        // 场景 → 地图行：地图自身的 _iMap 以及 _kNextMap 里列出的场景
        foreach (var m in Rows("AreaConcurMapConfig"))
        {
            // Indexer assignment, so a repeated map id takes the later row's area, unlike the
            // TryAdd scene index below.
            _areaOfMap[Int(m, "_iID")] = Int(m, "_iArea");
            _mapByScene.TryAdd(Int(m, "_iMap"), m);
            // Scenes listed in _kNextMap also resolve to this map row, so kills there count toward
            // it; non-numeric entries are skipped.
            if (m.TryGetProperty("_kNextMap", out var birth) && birth.ValueKind == JsonValueKind.Array)
                foreach (var s in birth.EnumerateArray()) if (Number(s) is double v) _mapByScene.TryAdd((long)v, m);
        }
        foreach (var m in Rows("AreaConcurMonsterConfig"))
            _monsterByMapNpc.TryAdd((Int(m, "_iMap"), (int)Int(m, "_iNpc")), m);
        // StageHuntKill is a single slot and is overwritten, while the drop and post-grant hooks
        // are appended to lists.
        rewards.StageHuntKill = StageKill;
        rewards.ExtraKillDrops.Add(AreaDrops);
        rewards.KillDropsGranted.Add(KilledAsync);
    }

    // 表的全部行（数组值展开），按当前赛季玩法筛选。
    private IEnumerable<JsonElement> Rows(string table) => _data.Table(table).Values
        .SelectMany(v => v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToArray() : [v])
        .Where(r => TowerService.FitsPlayBook(r, _seasons.PlayBook));

    /// <summary>
    /// Null when the area row is missing, which makes Counting, AreaDrops and both claims do
    /// nothing.
    /// </summary>
    private JsonElement? Area(long areaId) => _data.Row("AreaConcurConfig", areaId);
    private bool AreaOpen(GameSession s, JsonElement area) =>
        _functions.IsOpen(s, Function) && _functions.ConditionMet(s, Int(area, "_iCondition"));

    /// <summary>击杀是否计数：只算在已登记场景（非副本）里、且所属区域已开放的击杀。
    /// 返回地图行与区域行。</summary>
    private (JsonElement Map, JsonElement Area)? Counting(GameSession s)
    {
        // A non-zero InstanceId means the kill happened in an instance, so it never counts.
        if (s.Role == null || s.Progress == null || s.InstanceId != 0) return null;   // 副本的怪不计
        if (!_mapByScene.TryGetValue(s.SceneEntry, out var area)) return null;
        // Example: scene 301 maps to a row with _iArea 4; the kill counts only if area 4 has a
        // row, function 92 is open and that area's _iCondition is met.
        return Area(Int(area, "_iArea")) is { } a && AreaOpen(s, a) ? (area, a) : null;
    }

    /// <summary>登录/重连时从库中装载状态。</summary>
    public void Load(GameSession s)
    {
        var b = _roles.LoadAreaConcur(s.Role!.Id);
        // A null or empty blob starts a fresh empty state rather than failing.
        s.AreaConcur = b is { Length: > 0 } ? DBAreaConcurInfo.Parser.ParseFrom(b) : new DBAreaConcurInfo();
        s.AreaConcurPersisted = b ?? [];   // 读到的字节就是 DB 内容 —— 击杀提交的重读比对与此比较
    }
    public Task LoginAsync(GameSession s) => SyncAsync(s);

    /// <summary>
    /// Sends a clone, so later edits to s.AreaConcur cannot change the message being sent.
    /// </summary>
    private Task SyncAsync(GameSession s) => CharacterService.SyncAsync(s, Sync, s.AreaConcur.Clone());


    /// <summary>区域掉落：计数中的击杀，在区域配了 _iAreaDropAward 时追加一次掉落。</summary>
    private IEnumerable<(int Item, int Count)> AreaDrops(GameSession s, MonsterUnit monster)
    {
        // Rolls nothing unless the kill counts and the area's _iAreaDropAward is positive;
        // otherwise it rolls that award group once per kill.
        if (Counting(s) is not var (map, area) || Int(area, "_iAreaDropAward") is not (var g and > 0))
            return [];
        return _rewards.RollAward(g, s);
    }

    /// <summary>计数阶段（admit）：计数位暂存、HuntStaged 让落袋暂存退让。</summary>
    private void StageKill(GameSession s, MonsterUnit monster, RewardSettlement settlement)
    {
        // Undoes any stage set earlier on this settlement, restoring the prior hooks so a repeat
        // call does not wrap Enlist and Applied twice.
        settlement.ResetHuntStage?.Invoke();
        if (s.AreaConcur is not { } state || Counting(s) is not var (map, area)) return;
        var map_id = Int(map, "_iID");
        var next = state.Clone();
        // 地图计数，上限 _iMapLimit。
        if (!next.MapInfo.TryGetValue(map_id, out var m)) next.MapInfo[map_id] = m = new();
        // Example: with _iMapLimit 10 and CurScore 10, the score stays 10.
        if (m.CurScore < Int(map, "_iMapLimit")) m.CurScore++;

        // The monster counter moves only when a monster row exists for this map and the killed
        // template's NPC id.
        if (_monsterByMapNpc.TryGetValue((map_id, monster.Template.NpcId), out var water))
        {
            var wid = Int(water, "_iID");
            if (!next.MonsterInfo.TryGetValue(wid, out var w)) next.MonsterInfo[wid] = w = new();
            if (w.CurScore < Int(water, "_iScoreLimit")) w.CurScore++;   // 上限 = _iScoreLimit
        }
        // Protobuf Equals compares by value, so once both counters are capped nothing is staged
        // and HuntStaged stays cleared by the reset above.
        if (next.Equals(state)) return;   // 封顶后的重复击杀不改动状态

        // 计数随击杀的落袋在同一次角色事务内提交；提交时库内状态与暂存时不同则放弃本次提交。
        var before = s.AreaConcurPersisted;   // 暂存时刻的缓存 = 提交事务读到的不变量
        var after = next.ToByteArray();
        var role = s.Role!.Id;                 // Enlist 提交时刻才被执行 —— 取闭包里的快照
        var priorEnlist = settlement.Enlist;
        var priorApplied = settlement.Applied;
        // Chains after any earlier Enlist. Inside the transaction it re-reads the stored blob,
        // treating null as empty, and throws on mismatch so the whole role transaction fails
        // instead of overwriting a newer state.
        settlement.Enlist = b =>
        {
            priorEnlist?.Invoke(b);
            if (!((_roles.ReadAreaConcur(b, role) ?? [])).AsSpan().SequenceEqual(before))
                throw new InvalidOperationException("Monster Hunt state changed before the kill's admission.");
            b.RoleBlob(role, "area_concur", after);
        };
        // Runs after commit. The ReferenceEquals check drops this update if Load or a claim
        // replaced the cached state since staging, because next was cloned from the older object.
        settlement.Applied = () =>
        {
            priorApplied?.Invoke();
            if (!ReferenceEquals(s.AreaConcur, state)) return;   // 期间缓存已被替换 → 旧计数不回写
            s.AreaConcur = next;
            s.AreaConcurPersisted = after;
            s.AreaConcurChanged = true;          // 落袋后推送给客户端
        };
        settlement.HuntStaged = true;
        // Restores exactly the hooks captured above and clears itself, so StageKill's first line
        // can roll back only this stage.
        settlement.ResetHuntStage = () => { settlement.Enlist = priorEnlist; settlement.Applied = priorApplied; settlement.HuntStaged = false; settlement.ResetHuntStage = null; };
    }

    private async Task KilledAsync(GameSession s, MonsterUnit monster, IReadOnlyList<(int Item, long Uid)> granted)
    {
        // Only Applied sets the flag. Clearing it before the await consumes each change once, so
        // later kills without a change send nothing.
        if (!s.AreaConcurChanged || s.AreaConcur == null) return;
        s.AreaConcurChanged = false;
        await SyncAsync(s);
    }

    /// <summary>
    /// Reads the cached synced message under key 5021 if it is a DBSeasonInfo with a Current entry;
    /// otherwise null, which is passed on to award resolution.
    /// </summary>
    private int? PlayBook(GameSession s) =>
        s.Synced.GetValueOrDefault(5021u) is DBSeasonInfo d && d.Current is { } c ? c.PlayBookId : null;

    /// <summary>配置字段里的阶段列表：每项为 [阶段, 门槛, 奖励]，不足三项的跳过。</summary>
    private static IEnumerable<(long Group, long Goal, long Award)> Stages(JsonElement row, string field)
    {
        // A missing or non-array field yields no stages; within an entry, a non-numeric element
        // becomes 0.
        if (!row.TryGetProperty(field, out var a) || a.ValueKind != JsonValueKind.Array) return [];
        return a.EnumerateArray().Where(t => t.ValueKind == JsonValueKind.Array && t.GetArrayLength() >= 3)
            .Select(t => ((long)Number(t[0]).GetValueOrDefault(), (long)Number(t[1]).GetValueOrDefault(), (long)Number(t[2]).GetValueOrDefault()));
    }

    /// <summary>区域内已领取的怪物奖励条数（只算有配置的怪物），不超过区域上限。</summary>
    private long ClaimedInArea(DBAreaConcurInfo state, long areaId, JsonElement area)
    {
        long done = 0;
        // Counts true claim flags over state entries whose monster row maps into areaId. Example:
        // two monsters with 2 and 1 claimed stages and _iAreaLimit 2 give 2.
        foreach (var (wid, info) in state.MonsterInfo)
        {
            if (_data.Row("AreaConcurMonsterConfig", wid) is not { } m
                || _areaOfMap.GetValueOrDefault(Int(m, "_iMap")) != areaId) continue;
            done += info.ClaimedAward.Count(c => c.Value);
        }
        return Math.Min(done, Int(area, AreaLimitField));
    }

    /// <summary>区域内按击杀数已达到的怪物阶段条数（与 ClaimedInArea 不同：这里算的是「达到了多少条」
    /// 而非「已领取多少条」），不超过区域上限。</summary>
    private long AchievedInArea(DBAreaConcurInfo state, long areaId, JsonElement area)
    {
        long done = 0;
        // Walks config rows rather than state, so monsters with no kills still count any stage
        // whose Goal is 0. Example: 5 kills against goals 3, 5 and 10 adds 2.
        foreach (var m in Rows("AreaConcurMonsterConfig"))
        {
            if (_areaOfMap.GetValueOrDefault(new AreaConcurMonsterConfig(m).Map) != areaId) continue;
            var kills = state.MonsterInfo.GetValueOrDefault(new AreaConcurMonsterConfig(m).Id)?.CurScore ?? 0;
            done += Stages(m, MonsterAwardField).Count(t => kills >= t.Goal);
        }
        return Math.Min(done, Int(area, AreaLimitField));
    }

    public async Task ClaimMonsterAsync(GameSession s, AreaConcurGainMonsterAwardReq req)
    {
        using (await CharacterService.Lock(s))
        {
            var state = s.AreaConcur;
            var m = _data.Row("AreaConcurMonsterConfig", req.MonsterId);
            // The area comes from the monster row's map; a missing row or unknown map gives area
            // 0, which normally has no area row and so pays nothing.
            var ma = m is { } _m ? _areaOfMap.GetValueOrDefault(Int(_m, "_iMap")) : 0;
            if (state != null && m is { } cm && Area(ma) is { } mArea && AreaOpen(s, mArea))
            {
                var kills = state.MonsterInfo.GetValueOrDefault(req.MonsterId)?.CurScore ?? 0;
                var claimed = state.MonsterInfo.GetValueOrDefault(req.MonsterId)?.ClaimedAward;
                // Keeps only stages the request flags, whose kill goal is reached and that are not
                // already claimed, so repeated requests pay once.
                var due = Stages(cm, MonsterAwardField).Where(t => req.StageIds.GetValueOrDefault(t.Group)
                    && kills >= t.Goal && claimed?.GetValueOrDefault(t.Group) != true).ToArray();
                if (due.Length > 0)
                {
                    var next = state.Clone();
                    var info = next.MonsterInfo.GetValueOrDefault(req.MonsterId) ?? (next.MonsterInfo[req.MonsterId] = new());
                    foreach (var t in due) info.ClaimedAward[t.Group] = true;
                    var area = next.AreaInfo.GetValueOrDefault(ma) ?? (next.AreaInfo[ma] = new());
                    // Computed from next after the flags are set, so the stored area score
                    // includes this claim.
                    area.CurScore = ClaimedInArea(next, ma, mArea);
                    await CommitClaimAsync(s, next, due.Select(t => t.Award).ToArray(),
                        $"monster/{req.MonsterId}/{string.Join(',', due.Select(t => t.Group))}");
                }
            }
            // The response echoes the request whether or not anything was paid or saved.
            await s.SendGameAsync(GainMonsterAward, new AreaConcurGainMonsterAwardResp { Req = req });
        }
        // Runs after the lock is released; the client receives whatever state is cached by now.
        await SyncAsync(s);
        await _tasks.RefreshAsync(s);
    }

    public async Task ClaimAreaAsync(GameSession s, AreaConcurGainAreaAwardReq req)
    {
        using (await CharacterService.Lock(s))
        {
            var state = s.AreaConcur;
            if (state != null && Area(req.AreaId) is { } area && AreaOpen(s, area))
            {
                // Area stages are gated on stages reached across the area's monsters, not on
                // stages claimed.
                var progress = AchievedInArea(state, req.AreaId, area);
                var claimed = state.AreaInfo.GetValueOrDefault(req.AreaId)?.ClaimedAward;
                var due = Stages(area, "_kAreaStageAward").Where(t => req.StageIds.GetValueOrDefault(t.Group)
                    && progress >= t.Goal && claimed?.GetValueOrDefault(t.Group) != true).ToArray();
                if (due.Length > 0)
                {
                    var next = state.Clone();
                    var a = next.AreaInfo.GetValueOrDefault(req.AreaId) ?? (next.AreaInfo[req.AreaId] = new());
                    // ClaimedInArea reads only monster claim flags, so setting the area flags
                    // afterwards does not change this value.
                    a.CurScore = ClaimedInArea(next, req.AreaId, area);
                    foreach (var t in due) a.ClaimedAward[t.Group] = true;
                    await CommitClaimAsync(s, next, due.Select(t => t.Award).ToArray(),
                        $"area/{req.AreaId}/{string.Join(',', due.Select(t => t.Group))}");
                }
            }
            await s.SendGameAsync(GainAreaAward, new AreaConcurGainAreaAwardResp { Req = req });
        }
        await SyncAsync(s);
        await _tasks.RefreshAsync(s);
    }

    /// <summary>解析奖励 → 发放并在同一角色事务里保存领取位：奖励无法解析时不落库；
    /// 发放失败只记日志，取消照常上抛。</summary>
    private async Task CommitClaimAsync(GameSession s, DBAreaConcurInfo next, long[] groups, string claim)
    {
        var role = s.Role!.Id;
        AwardPlan[] plans;
        // Resolves every group first; one AwardResolutionException aborts the whole claim before
        // anything is granted or saved.
        try { plans = groups.Select(g => _awards.Resolve(s, g, PlayBook(s))).ToArray(); }
        catch (AwardResolutionException e)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(_log, "Monster Hunt {Claim} reward unresolved for {Role}: {Reason}",
                claim, role, e.Message);
            return;
        }
        // Serialized once, so the bytes saved in the transaction and the bytes cached as persisted
        // are identical.
        var bytes = next.ToByteArray();
        try
        {
            // The grants of all plans are merged into one plan, and the state save runs inside the
            // same transaction. The owned-award key is built from the role and the claim text, for
            // example monsterhunt/9/monster/7/1,2. A false result is only logged.
            if (!await _character.ApplyAwardAsync(s, new AwardPlan(0, 0, plans.SelectMany(p => p.Grants)), 0, null, null, null, 1, null, null, null,
                tx => _roles.SaveAreaConcur(role, bytes, tx), true, () =>
                {
                    s.AreaConcur = next;
                    s.AreaConcurPersisted = bytes;   // 缓存与 DB 一致
                }, // 角色事务提交之后才换上 —— 回滚/抛出后的旧缓存仍与 DB 一致
                ownedAward: new("cd13e/monsterhunt-award", $"monsterhunt/{role}/{claim}",
                    new { v = 1, claim, awards = plans.Select(p => p.AwardId).ToArray() })))
                Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(_log, "Monster Hunt {Claim} not paid for {Role}", claim, role);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            // Other failures are logged and swallowed, so the caller still sends its response and
            // resyncs the unchanged cache.
            Microsoft.Extensions.Logging.LoggerExtensions.LogError(_log, ex, "Monster Hunt {Claim} transaction failed for {Role}", claim, role);
        }
    }

    /// <summary>区域进度：保存的区域计数值，没有时为 0。</summary>
    public static long AreaProgress(GameSession s, long areaId) =>
        s.AreaConcur?.AreaInfo.GetValueOrDefault(areaId)?.CurScore ?? 0;
}
