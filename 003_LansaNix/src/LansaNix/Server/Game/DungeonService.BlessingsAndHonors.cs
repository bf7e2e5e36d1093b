/*
 * Works out the blessings and honors of multi-player boss dungeons and serves the requests that
 * use them. Blessing takes a boss's first clear from the server hall of fame, adds a day offset
 * read from the condition table, and then picks the highest buff tier whose extra unlock days have
 * passed. MarkBlessingsAsync stores that tier per boss in the role's dungeon state. Honors are the
 * boss's trial ids: EarnHonors marks them finished in a next state, EarnedHonors compares a saved
 * base state with a saved next state, and ClaimHonorAsync turns finished honors into received ones
 * while granting their awards. The file also covers the start-battle button during preparation, a
 * GM command that edits the hall of fame, dungeon entry from a map region, and seating riders on
 * scene actors.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>LC_ConditionList 条件 3034（首通）携带的 Boss id 与天数。</summary>
    private (int DungeonId, long Days)? FirstClearCondition(long conditionId)
    {
        // Returns null when the condition row is missing or has no sub-condition array.
        if (_data.Row("LC_ConditionList", conditionId) is not { } condition
            || !condition.TryGetProperty("m_kSubConditionList", out var subs)
            || subs.ValueKind != JsonValueKind.Array) return null;
        foreach (var sub in subs.EnumerateArray())
        {
            // Only the first sub-condition whose m_kData has at least two entries and starts with
            // 3034 is used, and any later match is ignored.
            if (sub.TryGetProperty("m_kData", out var data) && data.ValueKind == JsonValueKind.Array
                && data.GetArrayLength() >= 2
                && Data.GameData.Number(data[0]) is 3034)
            {
                // A missing or non-numeric id becomes 0 through GetValueOrDefault.
                var dungeonId = Data.GameData.Number(data[1]).GetValueOrDefault();
                // The optional third entry is the day count and defaults to 0. For example, data
                // [3034, 12, 3] yields (12, 3), and [3034, 12] yields (12, 0).
                return ((int)dungeonId, data.GetArrayLength() > 2 ? (long)Data.GameData.Number(data[2]).GetValueOrDefault() : 0);
            }
        }
        // Null is also returned when no sub-condition matched.
        return null;
    }

    /// <summary>
    /// 圣赐之祝福：TenGameplayBossConfig 的祝福组/解锁方式配 TenGameplayBuffConfig 的解锁天数，
    /// 当前祝福取已解锁的最高等级。
    /// </summary>
    internal (Romsg.DBMultiDungeonSacredBlessings Blessing, JsonElement? Detail)? Blessing(JsonElement boss)
    {
        var group = Data.GameData.Int(boss, "_kBlessingID");
        // Only unlock type 1 is handled, so a zero group or any other unlock type gives no
        // blessing.
        if (group == 0 || Data.GameData.Int(boss, "_iBlessingBuffUnlockType") != 1) return null;
        if (FirstClearCondition(Data.GameData.Int(boss, "_kBlessingBuffUnlock")) is not { } clear)
            return null;
        var (firstClear, cleared) = clear;
        // The hall-of-fame lookup uses the id taken from the condition, not the boss row itself.
        // Without a recorded first clear there is no blessing.
        if (!ServerInfo.HallOfFame.TryGetValue(firstClear, out var info)) return null;
        // PassTimestamp is in milliseconds and is divided down to seconds, because unlock is
        // compared with Unix seconds below. For example, a pass at 1,000,000 ms with 2 days gives
        // 1000 + 2 * Day.
        var unlock = info.PassTimestamp / 1000 + cleared * Day;
        // The blessing is returned even before it unlocks, carrying the leader and the unlock time
        // but no tier id.
        var blessing = new Romsg.DBMultiDungeonSacredBlessings
        {
            FirstPassTeamLeaderName = info.TeamLeaderName,
            TeamLeaderId = info.TeamLeaderId,
            FirstUnlockTime = unlock,
        };
        var now = _clock.GetUtcNow().ToUnixTimeSeconds();
        JsonElement? current = null;
        // Tiers of the group are walked in ascending level, and each tier whose _iUnlockDay offset
        // has passed overwrites current, so the last passing tier wins. For example, with tiers at
        // days 0, 3 and 7 and 4 days elapsed, the day-3 tier is chosen.
        if (now >= unlock)
            foreach (var t in _data.Table("TenGameplayBuffConfig").Values
                .Where(r => Data.GameData.Int(r, "_iGroupType") == group)
                .OrderBy(r => Data.GameData.Int(r, "_iLevel")))
                if (now >= unlock + Data.GameData.Int(t, "_iUnlockDay") * Day) current = t;
        // UnlockSacredBlessingID is left unset when no tier has passed, and MarkBlessingsAsync
        // treats 0 as nothing to mark.
        if (current is { } tier) blessing.UnlockSacredBlessingID = Data.GameData.Int(tier, "_iID");
        return (blessing, current);
    }

    /// <summary>已解锁的祝福层 阶段增益（_kBuffID）。</summary>
    private static IEnumerable<int> BlessingBuffs(Attempt a)
        => a.Blessing is { } b && b.TryGetProperty("_kBuffID", out var ids) && ids.ValueKind == JsonValueKind.Array
            ? ids.EnumerateArray().Select(v => (int)Data.GameData.Number(v).GetValueOrDefault()).Where(id => id > 0)
            : [];

    /// <summary>祝福增加的复活次数（TenGameplayBuffConfig._iAddReviveNum）。</summary>
    private static int BlessingRevives(Attempt a)
        => a.Blessing is { } b ? (int)Math.Max(0, Data.GameData.Int(b, "_iAddReviveNum")) : 0;

    /// <summary>多人副本 id 与标记对应的 Boss 行。</summary>
    private System.Nullable<JsonElement> BossOf(int multiId, int mark) => _catalog.MultiRows
        .Where(r => Data.GameData.Int(r, "_iID") == multiId)
        .Select(r => _catalog.Boss(r, mark))
        .FirstOrDefault();

    /// <summary>标记圣赐之祝福（MultiDungeonMarkSacredBlessings）。</summary>
    public async Task MarkBlessingsAsync(GameSession s, Romsg.MultiDungeonMarkSacredBlessingsReq req)
    {
        var boss = BossOf(req.MultiDungeonId, req.MarkId);
        // level is the unlocked tier id. It is 0 when the boss is not found, when there is no
        // blessing, or when no tier has unlocked yet.
        var level = boss is { } row && Blessing(row) is { } marks ? marks.Blessing.UnlockSacredBlessingID : 0;
        // A nonzero level implies the boss row was found, and the boss! dereference below relies
        // on that.
        var error = s.Dungeons is null || level == 0 ? 82 : 0;
        if (error == 0)
        {
            // The character lock keeps the read, modify and save of the dungeon state together.
            using (await CharacterService.Lock(s))
            {
                var state = CurrentState(s.Dungeons);
                // The entry is keyed by the boss's _iBoss value, and marking again overwrites it
                // with the current tier.
                state.BlessingsSeen[Data.GameData.Int(boss!.Value, "_iBoss")] = level;
                await SaveAsync(s, state);
            }
            // Sync runs after the lock is released. The response is sent in every case and carries
            // the error.
            await SyncAsync(s);
        }
        await s.SendGameAsync(MarkBlessings,
            new Romsg.MultiDungeonMarkSacredBlessingsResp { Result = error });
    }

    /// <summary>
    /// Non-positive or non-numeric trial ids are dropped, and the result is empty when
    /// _kFinalTrialID is missing or is not an array.
    /// </summary>
    private static long[] TrialIds(JsonElement boss) => boss.TryGetProperty("_kFinalTrialID", out var trials)
        && trials.ValueKind == JsonValueKind.Array
        ? trials.EnumerateArray().Select(v => (long)Data.GameData.Number(v).GetValueOrDefault()).Where(id => id > 0).ToArray()
        : [];

    /// <summary>Boss 荣誉任务状态；无荣誉任务时返回 null。</summary>
    private static Romsg.DBMultiDungeonHonor? HonorView(State state, string key, JsonElement boss)
    {
        var ids = TrialIds(boss);
        if (ids.Length == 0) return null;
        var view = new Romsg.DBMultiDungeonHonor();
        var saved = state.Honors.GetValueOrDefault(key);
        // Every trial id is listed, and ids absent from the saved state show as state 0.
        foreach (var id in ids) view.HonorInfo[id] = (Romsg.DBMultiDungeonHonorState)(saved?.GetValueOrDefault(id) ?? 0);
        return view;
    }

    /// <summary>按 LC_ConditionList 子条件判定本趟达成的荣誉任务，求值两轮，达成后保持。</summary>
    private void EarnHonors(State next, Attempt a, JsonElement boss, long durationMs)
    {
        var ids = TrialIds(boss);
        if (ids.Length == 0) return;
        var key = RecordKey(a.Plan);
        // The per-record map is created inside next on first use, so the writes below land in the
        // new state.
        if (!next.Honors.TryGetValue(key, out var honors)) next.Honors[key] = honors = [];
        // The original revives (floored at 0) plus the blessing's revives, minus revives used by
        // all members. For example, 3 + 1 - 2 = 2. The result can go negative.
        var revivesLeft = Math.Max(0, (int)Data.GameData.Int(boss, "_iOriginalReviveNum"))
            + BlessingRevives(a) - a.RevivesUsed.Values.Sum();
        // Integer division truncates. For example, 90,500 ms against a 300-second limit leaves
        // 210.
        var enrageLeft = _options.RaidEnrageSeconds - durationMs / 1000;
        // HonorConditionMet receives the honors map. A trial finished in the first pass can
        // therefore satisfy a condition of another trial listed before it during the second pass.
        for (var pass = 0; pass < 2; pass++)
        {
            foreach (var honorId in ids)
            {
                // Finished or later states are kept and are never re-evaluated or lowered.
                if (honors.GetValueOrDefault(honorId) >= HonorFinished) continue;
                if (_data.Row("TenGameplayFinalTrialConfig", honorId) is not { } honor) continue;
                if (_data.Row("LC_ConditionList", Data.GameData.Int(honor, "_kAchieveConditions")) is not { } achieve) continue;
                // Every sub-condition must hold, and an empty list never finishes a trial.
                if (achieve.TryGetProperty("m_kSubConditionList", out var subs)
                    && subs.ValueKind == JsonValueKind.Array && subs.GetArrayLength() != 0
                    && subs.EnumerateArray().All(sub => HonorConditionMet(sub, honors, revivesLeft, enrageLeft)))
                    honors[honorId] = HonorFinished;
            }
        }
    }

    /// <summary>基线状态与新状态之间新达成的荣誉 → HonorInfo。</summary>
    private static Romsg.DBMultiDungeonHonor? EarnedHonors(LansaNix.Server.Accounts.DungeonRewardObligation row)
    {
        var before = JsonSerializer.Deserialize<State>(row.BaseState)!;
        var after = JsonSerializer.Deserialize<State>(row.NextState)!;
        Romsg.DBMultiDungeonHonor? honor = null;
        // A trial counts as newly earned when it is finished in the after state but absent or 0 in
        // the before state. A trial that was already received before is not reported.
        foreach (var (key, boss) in after.Honors)
            foreach (var (id, value) in boss)
                if (value == HonorFinished && before.Honors.GetValueOrDefault(key)?.GetValueOrDefault(id) is null or 0)
                    (honor ??= new()).HonorInfo[id] = Romsg.DBMultiDungeonHonorState.Finish;
        // Null means nothing new was earned.
        return honor;
    }


    /// <summary>领取 Boss 多人副本荣誉奖励（MultiDungeonClaimHonorAward）。</summary>
    public async Task ClaimHonorAsync(GameSession s, Romsg.MultiDungeonClaimHonorAwardReq req)
    {
        // Honors are stored under "multiId:markId", for example "5:2".
        var key = $"{req.MultiDungeonId}:{req.MarkId}";
        var roleId = s.Role?.Id ?? 0;
        // Role-wide, lifecycle and per-claim reservations are taken before any state is read. With
        // no role or no owner registry, the scope is null and the claim runs without them.
        using var scope = roleId > 0 && _loop.Owners is { } owners
            ? await owners.EnterAsync("dungeon honor claim",
                Ownership.ReservationKey.Role(roleId, "WholeRole"),
                Ownership.ReservationKey.Lifecycle(roleId),
                Ownership.ReservationKey.Entity("dungeon_honor_claim", $"{roleId}/{key}", "state"))
            : null;
        // The role is checked again after the await, and the claim is abandoned if the session
        // switched role during admission.
        if (s.Role?.Id != roleId) throw new OperationCanceledException("Role changed before honor claim admission.");
        if (s.Owner != null) scope?.Context.Pin(s.Owner);
        // An unknown boss gives no valid ids, so every requested id fails the check below.
        var ids = BossOf(req.MultiDungeonId, req.MarkId) is { } boss ? TrialIds(boss) : [];
        // Duplicates are removed so that one request cannot claim the same trial twice.
        var wanted = req.HonorIds.Distinct().ToArray();
        // Invalid input gives 82. Otherwise, any requested trial not currently finished
        // (unfinished or already received) rejects the whole request as RewardClaimed, and nothing
        // is granted.
        var error = s.Role == null || s.Dungeons == null || wanted.Length == 0
            || wanted.Any(id => !ids.Contains(id)) ? 82
            : wanted.Any(id => CurrentState(s.Dungeons).Honors.GetValueOrDefault(key)?.GetValueOrDefault(id) != HonorFinished)
            ? ErrorCodes.RewardClaimed : 0;
        var claim = error == 0 ? wanted : [];
        foreach (var id in claim)
        {
            var row = _data.Row("TenGameplayFinalTrialConfig", id)!.Value;
            var awardId = MultiverseAward(Data.GameData.Int(row, "_iPersonAward"));
            AwardPlan? plan = null;
            // A resolution failure is logged and then handled like a missing plan.
            try { if (awardId > 0) plan = _awards.ResolveDirect(s, awardId); }
            catch (AwardResolutionException e)
            {
                _log.LogWarning(e, "Final Trial award {Award} rejected", awardId);
            }
            // The loop stops at the first trial without grants. Trials already applied in earlier
            // iterations stay applied.
            if (plan is null || plan.Grants.Count == 0) { error = ErrorCodes.RewardMissing; break; }
            // The state is rebuilt from s.Dungeons on every iteration. The commit callback then
            // sets s.Dungeons to next, so each claim builds on the previous one.
            var next = CurrentState(s.Dungeons);
            if (!next.Honors.TryGetValue(key, out var claimed)) next.Honors[key] = claimed = [];
            claimed[id] = HonorReceived;
            // The state is serialized up front so that the blob written inside the transaction
            // matches next.
            var state = JsonSerializer.SerializeToUtf8Bytes(next);
            // The award and the dungeons blob go into one transaction. The economy event key
            // includes role, record key, trial and season start, so the same trial gets a separate
            // event each season.
            if (!await _character.ApplyAwardAsync(s, plan, 0, null, null, null, 1, null, null, null, tx =>
            {
                tx.RoleBlob(s.Role!.Id, "dungeons", state);
                if (plan.Grants.Any(grant => grant.Entry is not (100 or 101)))
                    tx.WithEventEconomy(Economy.EventEconomy.ForRole(
                        _data, s, "dungeon/honor-award",
                        $"dungeon/honor-award/{s.Role!.Id}/{key}/{id}/{next.SeasonStart}",
                        [], plan.Grants, (req.MultiDungeonId, req.MarkId, id, awardId)));
            }, false, () => s.Dungeons = next, null, null, false, null))
            { error = ErrorCodes.Unknown; break; }
        }
        // Sync also runs on error, so the client sees claims that were committed before a later
        // failure.
        if (wanted.Length > 0 && s.Dungeons != null) await SyncAsync(s);
        await s.SendGameAsync(ClaimHonor, new Romsg.MultiDungeonClaimHonorAwardResp { Result = error });
    }

    /// <summary>开战按钮（BUTTON_FUNCTION）的当前值：仅 StartBattleScenes 中的组队副本，备战期间提供按钮 1。</summary>
    private static Romsg.DungeonVar? FunctionButtons(Attempt a)
    {
        if (!StartBattleScenes.Contains(a.Plan.SceneEntry) || a.Plan.Multi is null || !a.Started) return null;
        var vars = new Romsg.DungeonVar { VarId = FunctionButtonVar };
        // The start button is offered only while preparing. After that, the variable is sent with
        // no buttons.
        if (a.Preparing) vars.Vi64.Add(StartBattleButton);
        return vars;
    }

    /// <summary>结束备战并开战。</summary>
    private async Task EndPreparationAsync(Attempt a)
    {
        // These guards make the call a no-op once preparation has ended, or when the attempt is
        // settled or its room is closed.
        if (!a.Preparing || a.Settled || a.Room.Closed) return;
        a.Preparing = false;
        await BeginFightAsync(a);
    }

    /// <summary>
    /// Accepts a press only from the session's active attempt and only for a button currently
    /// offered, and only the leader may press it. The response is sent before the fight begins.
    /// </summary>
    public async Task ModuleButtonAsync(GameSession s, Romsg.DungeonModuleButtonReq req)
    {
        var a = s.DungeonAttempt;
        var error = a is null || !ReferenceEquals(Active(s), a) || FunctionButtons(a) is not { } vars
            || !vars.Vi64.Contains(req.ButtonId) ? 82
            : s.Role.Id != a.Leader ? ErrorCodes.NoPermission : 0;
        await s.SendGameAsync(ModuleButton, new Romsg.DungeonModuleButtonResp { Result = error });
        if (error == 0 && req.ButtonId == StartBattleButton) await EndPreparationAsync(a!);
    }

    /// <summary>测试辅助：为某 Boss 写一条 daysAgo 天前的名人堂首通，或以 clear 清除。</summary>
    private async Task FirstClearGmAsync(GameSession s, string[] args)
    {
        // Usage: boss id, then an optional days-ago value or the word "clear". An unknown boss id
        // throws.
        if (args.Length < 1 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var boss)
            || _data.Row("TenGameplayBossConfig", boss) is null)
            throw new ArgumentException("<TenGameplayBossConfig boss id> [daysAgo] | <boss> clear");
        if (args.Length > 1 && args[1].Equals("clear", StringComparison.OrdinalIgnoreCase))
        {
            // The hall of fame is edited on a clone, under the server-info reservation when an
            // owner registry exists, and then saved.
            using (var scope = _loop.Owners is { } owners ? await owners.EnterAsync("dungeon/hall-of-fame gm", ServerInfoReservation) : null)
            {
                var next = ServerInfo.Clone();
                next.HallOfFame.Remove(boss);
                await SaveServerInfoAsync(next);
            }
            await SyncAsync(s);
            await GmCommands.ReplyAsync(s, $"First clear of {boss} removed (test aid).");
            return;
        }
        // Days may be fractional, for example 1.5. An unparsable value throws from double.Parse,
        // and no value means the clear happened now.
        var days = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 0;
        var info = new Romsg.DBMultiDungeonHallOfFame
        {
            MultiDungeonBossId = boss,
            PassTime = 0,
            PassTimestamp = _clock.GetUtcNow().AddDays(-days).ToUnixTimeMilliseconds(),
            TeamLeaderId = s.Role.Id,
            TeamLeaderName = s.Role.Name,
        };
        info.RoleInfo.Add(_character.DetailInfo(s));
        // replace: true overwrites any existing first clear for that boss.
        await StoreFirstClearAsync(info, replace: true);
        await SyncAsync(s);
        await GmCommands.ReplyAsync(s, $"First clear of {boss} set {days} day(s) ago (test aid).");
    }

    /// <summary>区域动作「进入副本」：校验关联任务状态与副本条件后进入；在队且非队长时按组队进入。</summary>
    public async Task<bool> EnterFromRegionAsync(GameSession s, Maps.MapRegion region)
    {
        // Actions read as action|sceneEntry|…|taskId. The third field is not used here, and a
        // missing task field means no task gate.
        var parts = region.Actions.Split('|');
        if (parts.Length < 2 || parts[0] != RegionEnterDungeonAction.ToString(CultureInfo.InvariantCulture)
            || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var sceneEntry)) return false;
        var taskId = parts.Length >= 4 && long.TryParse(
            parts[3], NumberStyles.Integer,
            CultureInfo.InvariantCulture, out var parsedTaskId) ? parsedTaskId : 0L;
        // A linked task must be running or finished, and a task missing from the session blocks
        // entry.
        if (taskId != 0 && (s.Tasks?.Infos.TryGetValue(taskId, out var task) != true
            || task.Status is not (Romsg.TaskState.Running or Romsg.TaskState.Finish))) return false;
        // When there is no DungeonConfig row, the condition check is skipped instead of blocking
        // entry.
        if (_data.Row("DungeonConfig", sceneEntry) is { } dungeon
            && !_functions.ConditionMet(s, new Data.Config.DungeonConfig(dungeon).DungeonConditionConfig))
            return false;
        _log.LogInformation("{Name} enters region {Region}: dungeon {Scene} for task {Task}",
            s.Role?.Name, region.Id, sceneEntry, taskId);
        var team = s.Role is null ? (TeamId: 0L, Leader: 0L) : _teams.TeamOf(s.Role.Id);
        // A team member who is not the leader enters as a team dungeon, while a leader or a solo
        // player enters alone. When Role is null, the team id is 0 and the check short-circuits.
        var teamDungeon = team.TeamId != 0 && team.Leader != s.Role!.Id;
        await EnterAsync(s, new Romsg.EnterDungeonReq { SceneEntry = sceneEntry }, teamDungeon);
        // True means the region action was handled, whatever EnterAsync did.
        return true;
    }

    /// <summary>
    /// Seats only for ride interactions the current step is waiting on. A nonzero ticket is kept
    /// per session so that PutDownRidersAsync can release it later.
    /// </summary>
    private async Task SeatRiderAsync(Attempt a, GameSession s, SceneActorUnit actor, int interaction)
    {
        if (!_vehicles.IsRide(interaction) || !StepWaitsOn(a, interaction)) return;
        if (await _vehicles.SeatOnSceneActorAsync(s, actor.Uid, actor.NpcId, interaction) is var ticket && ticket != 0) a.Riders[s] = ticket;
    }

    private async Task PutDownRidersAsync(Attempt a)
    {
        // The loop walks a copy because the dictionary is cleared afterwards.
        foreach (var (rider, ticket) in a.Riders.ToList()) await _vehicles.PutDownFromSceneActorAsync(rider, ticket);
        a.Riders.Clear();
    }

    /// <summary>
    /// True when the step is not done and one of its completion triggers matches the interaction,
    /// either directly or through the interaction's mapped dungeon message.
    /// </summary>
    private bool StepWaitsOn(Attempt a, long interaction) => !a.StepDone && Step(a) is { } step
        && step.Complete.Any(t => t.Kind == ReconstructedDungeons.TriggerKind.Interaction && t.Id == interaction
            || t.Kind == ReconstructedDungeons.TriggerKind.Message && _catalog.DungeonMessage(interaction) == t.Id);

    /// <summary>乘坐中是否仍把角色定在载具上。</summary>
    private static bool RideHolds(GameSession s)
        => Active(s) is { } a && a.Riders.ContainsKey(s)
        && Step(a) is { DriveAfter: not 0 } && !a.Room.Closed;

    /// <summary>
    /// Unit Speed is divided by 100, so 350 gives 3.5. The result is 0 when the NPC or unit config
    /// is missing.
    /// </summary>
    private float RideSpeed(SceneActorUnit carrier)
        => Data.Config.NPCConfig.Get(_data, carrier.NpcId) is { } n
        && Data.Config.UnitConfig.Get(_data, n.UnitId) is { } u ? (float)(u.Speed / 100f) : 0;

    /// <summary>
    /// Sums horizontal segment lengths over X and Z and ignores Y. A path of fewer than two points
    /// gives 0, and (0,0,0) to (3,9,4) gives 5.
    /// </summary>
    internal static float RideLength(IReadOnlyList<(float X, float Y, float Z)> path)
    {
        float length = 0;
        for (var i = 1; i < path.Count; i++)
            length += MonsterService.Distance(path[i - 1].X, path[i - 1].Z, path[i].X, path[i].Z);
        return length;
    }
}
