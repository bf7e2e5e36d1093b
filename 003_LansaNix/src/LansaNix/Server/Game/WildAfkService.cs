/*
 * Runs the wild auto-battle bonus timer for each session: a daily pool of high-multiplier seconds
 * is charged while the player kills ordinary field monsters, and it is topped up once per daily
 * epoch. Every entry point checks that the session still holds the same State object, enters the
 * role owner scope where a registry exists, takes State.Gate, and calls ReconcileCoreAsync before
 * acting. ReconcileCoreAsync charges elapsed time, rolls the day over, recomputes suspension,
 * saves, feeds task progress and syncs the client. Kill rewards are either staged into the reward
 * settlement's database write (StageAfkKill) or recorded after the drops (DropsGrantedAsync). Tick
 * posts at most one fenced reconcile per state for each due phase.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Game.Persistence;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// 游戏挂机 authority. Wild settlement, daily reset, restriction transitions,
/// task handoff and rewards share the mandatory owner gate.
/// </summary>
public sealed class WildAfkService : IGameTicker
{
    private readonly GameData _data;
    private readonly RoleStore _roles;
    private readonly FunctionService _functions;
    private readonly TaskService _tasks;
    private readonly DailyActivityService _daily;
    private readonly SessionRegistry _sessions;
    private readonly World _world;
    private readonly GameLoop _loop;
    private readonly WildAfkPersistence _lazySave;
    /// <summary>
    /// Lazily built set of map ids from OnHookMonsterRecommendConfig; see RecommendedMaps.
    /// </summary>
    private HashSet<long>? _recommendedMaps;
    /// <summary>
    /// States whose tick reconcile has been posted but has not finished; Tick skips them so one
    /// state never has two queued tick reconciles.
    /// </summary>
    private readonly HashSet<State> _pendingReconciles = new();
    /// <summary>
    /// Spreads sessions across phases; Due returns which phases run on a given tick, or null when
    /// none do.
    /// </summary>
    private readonly SecondPhases _phases = new();

    public WildAfkService(
        GameData data,
        RoleStore roles,
        FunctionService functions,
        TaskService tasks,
        DailyActivityService daily,
        SessionRegistry sessions,
        World world,
        GameLoop loop,
        SceneService scene,
        CombatService combat,
        RewardService rewards,
        WildAfkPersistence lazySave)
    {
        _lazySave = lazySave;

        _data = data; _roles = roles; _functions = functions; _tasks = tasks;
        _daily = daily; _sessions = sessions; _world = world; _loop = loop;
        // Scene leaving and player death force a suspend, and a finished scene load reconciles, so
        // the timer's suspension follows the player's scene and life state.
        scene.Leaving.Add(SuspendAsync);
        scene.Loaded.Add(ReconcileAsync);
        combat.PlayerDied.Add(SuspendAsync);
        // The reward pipeline asks this service whether a kill gets the bonus, stages or records
        // the AFK kill, and reports granted drops back.
        rewards.QualifiesForBonus = BeforeKillAsync;
        rewards.IsFieldAutoBattle = IsFieldAutoBattle;
        rewards.StageAfkKill = StageAfkKill;
        rewards.KillDropsGranted.Add(DropsGrantedAsync);
        // The daily service calls back before its reset and to plan this row's rollover inside its
        // own ledger write.
        daily.BeforeReset = BeforeDailyResetAsync;
        daily.PlanAfkRollover = PlanDailyRollover;
    }

    /// <summary>
    /// Message ids passed to SendGameAsync and CharacterService.SyncAsync; Sync is also the key
    /// removed from s.Synced before a forced resync.
    /// </summary>
    public const uint Sync = 5035, Info = 43401, Notify = 43402, SaveCharge = 43403, Collection = 43404,
        OfflineReward = 43405, Magnification = 43406, DungeonStart = 43408, Start = 43409,
        Pause = 43410, Snapshot = 43411, SuspendReason = 43412;

    /// <summary>
    /// Persisted as JSON through RoleStore. Members marked JsonIgnore are runtime-only, so they
    /// start at their defaults after Load or a JSON round trip.
    /// </summary>
    public sealed class State
    {
        [System.Text.Json.Serialization.JsonIgnore] public Romsg.DBWildAFKInfo Info { get; set; } = new();
        /// <summary>
        /// Info itself is JsonIgnore, so it reaches the JSON as protobuf bytes through Data;
        /// assigning Data parses the bytes into a new Info.
        /// </summary>
        public byte[] Data { get => Info.ToByteArray(); set => Info = Romsg.DBWildAFKInfo.Parser.ParseFrom(value); }
        public long DailyEpoch { get; set; }
        public long ConsumedTodaySeconds { get; set; }
        public Dictionary<int, long> TotalDrops { get; set; } = new();
        /// <summary>
        /// Sub-second milliseconds carried between ConsumeUntil calls so partial seconds are not
        /// lost.
        /// </summary>
        public long RemainderMs { get; set; }
        /// <summary>
        /// Time of the last accepted toggle, checked against the OnHookPauseButtonCD cooldown.
        /// </summary>
        public long LastToggleMs { get; set; }
        /// <summary>
        /// Time up to which elapsed time has already been charged or forfeited; it only moves
        /// forward, except when a rollover plan is undone.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public long AccountedAtMs { get; set; }
        /// <summary>
        /// Consumption counts only up to LastKillAtMs + MonitorMs; 0 means there is no kill to
        /// extend the window.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public long LastKillAtMs { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public string LastReason { get; set; } = "";
        [System.Text.Json.Serialization.JsonIgnore] public bool PowerSaving { get; set; }
        /// <summary>
        /// Last bytes written to the role store; Save and PlanDailyRollover compare new bytes
        /// against it to skip identical writes.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public byte[]? Persisted { get; set; }
        /// <summary>
        /// Bytes handed to lazy persistence and not yet written eagerly; cleared whenever an eager
        /// write or a commit lands.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public byte[]? LazyMarked { get; set; }
        /// <summary>
        /// Last protobuf Info bytes sent to the client; SyncAsync skips the send when they are
        /// unchanged.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public byte[]? SyncedInfo { get; set; }
        /// <summary>
        /// Serializes every read-modify-write of this state; each holder releases it in a finally
        /// block.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore] public SemaphoreSlim Gate { get; } = new(1, 1);
    }

    /// <summary>
    /// Reads a numeric PublicParamConfig entry and uses the fallback when the key is missing or
    /// GameData.Number yields null.
    /// </summary>
    private long Param(string key, long fallback)
    {
        return _data.Table("PublicParamConfig").TryGetValue(key, out var el) ? (long)(GameData.Number(el) ?? fallback) : fallback;
    }
    /// <summary>
    /// These configs are in minutes or seconds and are converted: the defaults give 60*60 = 3600 s
    /// per day, a 180*60 = 10800 s cap, and a 10*1000 = 10000 ms kill monitor window.
    /// </summary>
    private long DailySeconds => Param("OnHookDailyFightTime", 60) * 60;
    private long CapSeconds => Param("OnHookFightTimeLimit", 180) * 60;
    private long MonitorMs => Param("OnHookConditionMonito", 10) * 1000;
    private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    /// <summary>
    /// True only while the session still holds this exact State instance, so callers that captured
    /// an older state stop after any await.
    /// </summary>
    private static bool Owns(GameSession s, State state) => s.Role is not null && s.WildAfk == state;
    /// <summary>
    /// Returns null when there is no role, the state is not owned or the loop has no owner
    /// registry. After the awaited reservation it checks role and ownership again, because either
    /// can change while waiting. It pins the session owner into the scope and disposes the scope on
    /// any failure before returning it.
    /// </summary>
    private async Task<LegacyOwnerScope?> EnterStateScopeAsync(GameSession s, State state, string origin)
    {
        if (s.Role?.Id is not { } roleId || !Owns(s, state) ||
            _loop.Owners is not { } owners)
            return null;
        var scope = await owners.EnterAsync($"wild-afk/{origin}", ReservationKey.Role(roleId));
        try
        {
            if (s.Role?.Id != roleId || !Owns(s, state)) { scope.Dispose(); return null; }
            if (s.Owner is { } owner) scope.Context.Pin(owner);
            return scope;
        }
        catch { scope.Dispose(); throw; }
    }
    /// <summary>
    /// Needs loaded progress and function 18 open; callers use it as the first gate for AFK
    /// features.
    /// </summary>
    private bool Unlocked(GameSession s) => s.Progress is not null && _functions.IsOpen(s, 18);
    private HashSet<long> RecommendedMaps
    {
        // Built once from all recommend rows and never refreshed afterwards.
        get => _recommendedMaps ??= OnHookMonsterRecommendConfig.All(_data).SelectMany(r => r.MapId).ToHashSet();
    }
    private bool Field(GameSession s)
    {
        // Instances never count; otherwise the scene type in MapConfig decides, and type 0 counts
        // only for recommended maps.
        if (s.InstanceId != 0 || _data.Row("MapConfig", s.SceneEntry) is not { } scene) return false;
        var type = GameData.Int(scene, "_iSceneType");
        return type is 1 or 6 || (type == 0 && RecommendedMaps.Contains(s.SceneEntry));
    }
    private bool Startable(GameSession s)
    {
        // Broader than Field: any type 0 map outside an instance is startable, so the timer can be
        // switched on there but stays suspended, because InactiveReason returns "" when Field is
        // false.
        return Field(s) || (s.InstanceId == 0 && _data.Row("MapConfig", s.SceneEntry) is { } scene && GameData.Int(scene, "_iSceneType") == 0);
    }
    internal bool IsFieldAutoBattle(GameSession s, MonsterUnit monster)
    {
        // Used by rewards to classify a kill: the player must be in auto battle, alive, not
        // loading, in the monster's scene, unlocked, on a field map, and the monster must be
        // ordinary.
        return s.WildAfk is { } && s.AutoBattle && !s.Dead && !s.SceneLoading && s.WorldScene == monster.WorldScene &&
            Unlocked(s) && Field(s) && Ordinary(monster);
    }
    private bool Ordinary(MonsterUnit monster)
    {
        // Ordinary means an NPCConfig row with _iWildMonsters == 1 and sub type 1 or 2; a missing
        // row is not ordinary.
        return _data.Row("NPCConfig", monster.Template.NpcId) is { } npc && GameData.Int(npc, "_iWildMonsters") == 1 &&
            GameData.Int(npc, "_iNPCSubType") is 1 or 2;
    }
    private bool MvpAggro(GameSession s) =>
        _world.UnitsIn(s.WorldScene).OfType<MonsterUnit>().Any(m =>
            !m.Dead && !m.Returning && m.WorldScene == s.WorldScene && ReferenceEquals(m.Target, s) &&
            _data.Row("NPCConfig", m.Template.NpcId) is { } npc &&
            GameData.Int(npc, "_iNPCSubType") is 3 or 4);
    private long Epoch(long nowMs)
    {
        // Start of the daily period, in Unix seconds, in the server's local time with a refresh
        // hour. With hour 5, local 03:00 on day D becomes 22:00 on D-1, whose date plus 5 h gives
        // D-1 05:00; local 07:00 on D gives D 05:00.
        var local = DateTimeOffset.FromUnixTimeMilliseconds(nowMs).LocalDateTime;
        var day = local.AddHours(-Param("OnHookDailyRefreshTime", 5)).Date.AddHours(Param("OnHookDailyRefreshTime", 5));
        return new DateTimeOffset(day).ToUnixTimeSeconds();
    }

    public void Load(GameSession s)
    {
        // A missing row, or JSON that deserializes to null, both start from a fresh State.
        var data = _roles.LoadWildAfk(s.Role!.Id);
        var loaded = data is null ? new State() : JsonSerializer.Deserialize<State>(data) ?? new();
        s.WildAfk = loaded;
        // Auto battle always starts off after load, so charging needs an explicit
        // SetAutoBattleAsync.
        s.AutoBattle = false;
        var now = Now;
        // First load grants one day's pool and starts the epoch at the current day, so Restore
        // does not top up again immediately.
        if (!loaded.Info.IsInit)
        {
            loaded.Info.IsInit = true;
            loaded.Info.HighMultiplierTimeSeconds = DailySeconds;
            loaded.Info.IsHighMagnification = true;
            loaded.DailyEpoch = Epoch(now);
        }
        var dailyData = _roles.LoadDaily(s.Role.Id);
        var daily = dailyData is null ? null : JsonSerializer.Deserialize<DailyActivityService.DailyState>(dailyData);
        var quests = _roles.LoadTasks(s.Role.Id);
        var questInfo = quests is null ? null : Romsg.DBTaskInfo.Parser.ParseFrom(quests);
        var rows = daily is null ? null : Romsg.DBDailyActivityInfo.Parser.ParseFrom(daily.Rows);
        // When today's AFK award is still pending against the stored day, the rollover is held
        // back so the award can still be settled on the old day; otherwise elapsed days are
        // restored now.
        if (!PendingDailyAward(loaded, daily, questInfo, rows))
            Restore(loaded, now);
        // A running timer always comes back suspended; a later reconcile unsuspends it only once
        // InactiveReason reports "active".
        loaded.Info.IsSuspended = loaded.Info.IsHighMagnification;
        // Accounting starts at load time, so time spent offline is never charged, and the kill
        // monitor starts empty.
        loaded.AccountedAtMs = now;
        loaded.LastKillAtMs = 0;
        Save(s);
    }
    public Task LoginAsync(GameSession s) => SyncAsync(s);
    /// <summary>
    /// Lazy saves only mark persistence dirty when the bytes differ from the pending or written
    /// copy. Eager saves write unless the bytes match Persisted and nothing is pending, then clear
    /// the lazy mark and report the write to lazy persistence.
    /// </summary>
    private void Save(GameSession s, bool lazy = false)
    {
        var state = s.WildAfk!;
        var bytes = JsonSerializer.SerializeToUtf8Bytes(state);
        if (lazy)
        {
            var synced = state.LazyMarked ?? state.Persisted;
            if (synced is not null && bytes.AsSpan().SequenceEqual(synced)) return;
            state.LazyMarked = bytes; _lazySave.MarkDirty(s, false);
        }
        else
        {
            var synced = state.Persisted;
            if (synced is not null && bytes.AsSpan().SequenceEqual(synced) && !_lazySave.IsDirty(s)) return;
            _roles.SaveWildAfk(s.Role!.Id, bytes); state.Persisted = bytes;
            state.LazyMarked = null; _lazySave.Persisted(s);
        }
    }
    private async Task SyncAsync(GameSession s)
    {
        var state = s.WildAfk!;
        var bytes = state.Info.ToByteArray();
        // Sends only when the protobuf bytes changed since the last send; the message carries a
        // clone of Info.
        if (state.SyncedInfo is { } syncedInfo && bytes.AsSpan().SequenceEqual(syncedInfo)) return;
        await CharacterService.SyncAsync(s, Sync, state.Info.Clone());
        state.SyncedInfo = bytes;
    }
    private bool Restore(State state, long now)
    {
        var epoch = Epoch(now);
        // Returns false when the current epoch is not newer, so repeated calls on the same day
        // change nothing.
        if (epoch <= state.DailyEpoch) return false;
        // Counts whole local days between epochs, at least 1.
        var days = Math.Max(1, (DateTimeOffset.FromUnixTimeSeconds(epoch).LocalDateTime.Date -
            DateTimeOffset.FromUnixTimeSeconds(state.DailyEpoch).LocalDateTime.Date).Days);
        // Adds one day's pool per elapsed day, capped. Example: 1200 s left, 2 days, 3600 s daily,
        // 10800 cap gives min(10800, 1200 + 7200) = 8400.
        state.Info.HighMultiplierTimeSeconds = Math.Min(CapSeconds, state.Info.HighMultiplierTimeSeconds + days * DailySeconds);
        state.Info.TodayKillCount = 0;
        state.ConsumedTodaySeconds = 0;
        // A new day turns the bonus back on but suspended until activity is detected.
        state.Info.IsHighMagnification = true;
        state.Info.IsSuspended = true;
        state.DailyEpoch = epoch;
        var limit = (int)Math.Max(1, Param("OnHookRecordLimit", 8));
        // Keeps only the newest OnHookRecordLimit day keys (at least 1) and drops older days.
        foreach (var old in state.Info.DailyDropRecords.Keys.OrderDescending().Skip(limit).ToArray())
            state.Info.DailyDropRecords.Remove(old);
        return true;
    }
    private string InactiveReason(GameSession s, long now) =>
        !Unlocked(s) || !Field(s) || s.SceneLoading || s.Dead || !s.AutoBattle ? "" :
        MvpAggro(s) ? "MvpHate" :
        s.WildAfk!.LastKillAtMs == 0 || now >= s.WildAfk.LastKillAtMs + MonitorMs ? "NoKillTimeout" : "active";
    /// <summary>
    /// Callers must hold Gate. publish false is the leave path: it saves but sends nothing and does
    /// not touch tasks; tick true allows a lazy save of a still-running timer.
    /// </summary>
    private async Task ReconcileCoreAsync(GameSession s, long now, bool forceSuspended = false, bool publish = true, bool tick = false)
    {
        var state = s.WildAfk!;
        var info = state.Info;
        long consumed = 0;
        var running = info.IsHighMagnification && !info.IsSuspended;
        var reset = Epoch(now) > state.DailyEpoch;
        // The daily service reconciles first, so award checks below see its rolled state.
        if (reset && publish && s.DailyReady) await _daily.ReconcileAsync(s);
        // Running time before the boundary is charged to the old day before Restore resets the
        // counters; Epoch(now) * 1000 is never later than now.
        if (reset && running)
            ConsumeUntil(state, Math.Min(now, Epoch(now) * 1000));
        // On leave with the award still pending, the state stays on the old day and is only
        // suspended and saved.
        if (reset && !publish && PendingDailyAward(state, s.Daily, s.Tasks, s.DailyRows))
        {
            info.IsSuspended = info.IsHighMagnification;
            Save(s);
            return;
        }
        // Moving accounting up to the boundary means time between the last accounting and the
        // boundary is never charged against the new day.
        if (reset) { Restore(state, now); state.AccountedAtMs = Math.Max(state.AccountedAtMs, state.DailyEpoch * 1000); }
        // Minute before this call's consumption, used below to detect crossing a whole minute (119
        // s to 121 s crosses minute 1 to 2).
        var minute = state.ConsumedTodaySeconds / 60;
        if (running) consumed = ConsumeUntil(state, now);
        state.AccountedAtMs = Math.Max(state.AccountedAtMs, now);
        // An empty pool turns the bonus off and drops the leftover milliseconds.
        if (info.HighMultiplierTimeSeconds <= 0)
        {
            info.HighMultiplierTimeSeconds = 0;
            info.IsHighMagnification = false;
            state.RemainderMs = 0;
        }
        var reason = forceSuspended ? "" : InactiveReason(s, now);
        var wasSuspended = info.IsSuspended;
        // forceSuspended passes "", so the timer always suspends. The pause timestamp is written
        // only on the transition into suspension.
        info.IsSuspended = info.IsHighMagnification && reason != "active";
        if (info.IsSuspended && !wasSuspended) info.HighMultiplierPausedAt = now / 1000;
        // Only the 1 Hz loop heartbeat may lazily persist an actually running
        // timer. A daily day change is a delivered authority boundary and must
        // write its post-reset state before handing control to TaskService.
        Save(s, publish && !reset && running && info.IsHighMagnification && !info.IsSuspended && tick);
        if (!publish) return;
        // Consumed seconds are credited to tasks only on publishing reconciles.
        if (consumed > 0) await _tasks.OnBonusTimeConsumedAsync(s, consumed);
        if (reset || state.ConsumedTodaySeconds / 60 != minute || PendingDailyAward(state, s.Daily, s.Tasks, s.DailyRows))
        {
            // Task refresh runs on a day change, when a minute boundary is crossed or while the
            // award is pending, and only once tasks and daily data are ready.
            if (s.Tasks is not null && s.DailyReady) await _tasks.RefreshAsync(s);
        }
        await SyncAsync(s);
        // The reason message goes out only when it is non-empty and changed; LastReason is always
        // updated, so "" allows the same reason to be sent again later.
        if (info.IsSuspended && reason.Length > 0 && reason != state.LastReason)
            await s.SendGameAsync(SuspendReason, new Romsg.SuspendReasonRes { Reason = reason });
        state.LastReason = reason;
    }
    private async Task<bool> BeforeDailyResetAsync(GameSession s, long boundary)
    {
        // Returns true to let the daily reset go ahead. A state that is missing, not owned, or
        // already on a different day than the daily ledger does not block it.
        var state = s.WildAfk;
        if (state is null || !Owns(s, state) || state.DailyEpoch != s.Daily?.DailyEpoch)
            return true;
        // Running time up to the boundary is charged to the closing day and written before the
        // award check.
        if (state.Info.IsHighMagnification && !state.Info.IsSuspended && state.AccountedAtMs < boundary * 1000)
        {
            ConsumeUntil(state, boundary * 1000);
            Save(s);
        }
        // Settling task progress may complete the award; the reset is refused only while the award
        // is still pending afterwards.
        if (PendingDailyAward(state, s.Daily, s.Tasks, s.DailyRows))
            await _tasks.SettleOwnerProgressCoreAsync(s);
        if (!Owns(s, state)) return true;
        return !PendingDailyAward(state, s.Daily, s.Tasks, s.DailyRows);
    }

    /// <summary>
    /// Returns the post-rollover JSON plus two actions: one to adopt it as persisted and one to
    /// restore the prior in-memory values. Returns null when the state is not owned or the rollover
    /// would not change the stored bytes.
    /// </summary>
    internal (byte[] State, Action CommitInMemory, Action RestoreMemory)? PlanDailyRollover(GameSession s)
    {
        var state = s.WildAfk;
        if (state is null || !Owns(s, state)) return null;
        // A pending lazy write is flushed first so Persisted matches the store before comparing.
        if (_lazySave.IsDirty(s)) Save(s);
        // Advancing the marker makes the loaded AFK row cross to the new day.
        // The caller persists this exact value inside the daily ledger event
        // and only applies it after that one row event completes.
        var before = JsonSerializer.SerializeToUtf8Bytes(state);
        // AccountedAtMs is JsonIgnore and missing from the before snapshot, so it is captured
        // separately for the restore action.
        var accountedBefore = state.AccountedAtMs;
        // Age from process now, not from this loop's scheduled/current tick.
        if (Restore(state, Now)) state.AccountedAtMs = Math.Max(state.AccountedAtMs, state.DailyEpoch * 1000);
        var bytes = JsonSerializer.SerializeToUtf8Bytes(state);
        if (state.Persisted is { } synced && bytes.AsSpan().SequenceEqual(synced)) return null;
        return (bytes,
            () => { state.Persisted = bytes; state.LazyMarked = null; },
            () =>
            {
                // Only persisted fields are restored from the snapshot; runtime fields other than
                // AccountedAtMs keep their current values.
                var restored = JsonSerializer.Deserialize<State>(before)!;
                state.Info = restored.Info; state.DailyEpoch = restored.DailyEpoch;
                state.ConsumedTodaySeconds = restored.ConsumedTodaySeconds;
                state.RemainderMs = restored.RemainderMs; state.LastToggleMs = restored.LastToggleMs;
                state.TotalDrops = restored.TotalDrops;
                state.AccountedAtMs = accountedBefore;
            });
    }
    /// <summary>
    /// True only when every input is present, the daily ledger is on the same epoch, at least 3600
    /// s were consumed today, quest 500130 is held with zero completions, and activity row 106 has
    /// zero completions.
    /// </summary>
    internal static bool PendingDailyAward(State? afk, DailyActivityService.DailyState? daily,
        Romsg.DBTaskInfo? quests, Romsg.DBDailyActivityInfo? rows) =>
        afk is not null && daily?.DailyEpoch == afk.DailyEpoch &&
        afk.ConsumedTodaySeconds >= 3600 &&
        quests?.Infos.ContainsKey(500130) == true &&
        quests.CompleteTaskNum.GetValueOrDefault(500130) == 0 &&
        rows?.ActivityData.TryGetValue(106, out var row) == true && row.TaskCompleteTimes == 0;
    private long ConsumeUntil(State state, long end)
    {
        // Only time up to the kill monitor window counts. Example: AccountedAt 100000, last kill
        // 105000, window 10000, end 120000 gives counted 115000, so 15000 ms is added to the
        // remainder.
        var counted = Math.Min(end, state.LastKillAtMs + MonitorMs);
        state.RemainderMs += Math.Max(0, counted - state.AccountedAtMs);
        // Seconds are capped by the pool: a 15400 ms remainder charges 15 s and keeps 400 ms. With
        // only 10 s left it charges 10 s, and the empty pool clears the remainder.
        var seconds = Math.Min(state.Info.HighMultiplierTimeSeconds, state.RemainderMs / 1000);
        state.Info.HighMultiplierTimeSeconds -= seconds;
        state.RemainderMs = state.Info.HighMultiplierTimeSeconds > 0 ? state.RemainderMs % 1000 : 0;
        state.Info.SumHighMultiplierTime += seconds;
        state.ConsumedTodaySeconds += seconds;
        // Accounting moves to end even past the window, so idle time after the monitor expires is
        // forfeited rather than charged later.
        state.AccountedAtMs = Math.Max(state.AccountedAtMs, end);
        return seconds;
    }
    public Task ReconcileAsync(GameSession s) => ReconcileAsync(s, null);

    private async Task ReconcileAsync(GameSession s, Func<bool>? currentTick)
    {
        // currentTick is the tick fence; it is checked before taking the lock and again after the
        // lock is held.
        if (s.Role is null || s.WildAfk is not { } state) return;
        // Pass the timer fence before taking this lock. Reconcile-to-release
        // must keep the role/session/state identity captured by this tick,
        // while a stale timer waiting behind a successor must not inspect it.
        if (currentTick is not null && !currentTick()) return;
        var role = s.Role;
        using var scope = s.Owners is { } owners
            ? await owners.EnterWithGateAsync(
                "wild-afk/reconcile", state.Gate, [ReservationKey.Role(role.Id)])
            : null;
        // When the owner scope did not take the gate, it is taken directly; either way the finally
        // block releases it.
        if (scope is null) await state.Gate.WaitAsync();
        try
        {
            // Role identity is compared as well as state ownership, so a relogged role on the same
            // session is not reconciled by this call.
            if (!Owns(s, state) || !ReferenceEquals(s.Role, role)) return;
            // Fail before applying: a reconcile tick may repair this day's state.
            if (currentTick is not null && !currentTick()) return;
            if (s.Owner is { } owner) scope?.Context.Pin(owner); await ReconcileCoreAsync(s, Now, publish: true, tick: currentTick is not null);
        }
        finally { state.Gate.Release(); }
    }
    /// <summary>
    /// Forces suspension and clears the kill monitor, so charging restarts only after a new kill
    /// renews it.
    /// </summary>
    private async Task SuspendAsync(GameSession s)
    {
        if (s.WildAfk is not { } state || s.Role is null) return;
        using var scope = await EnterStateScopeAsync(s, state, "suspend");
        // With an owner registry, a null scope means ownership was lost and the call stops;
        // without a registry it runs unscoped. The other state-changing entry points use the same
        // rule.
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            await ReconcileCoreAsync(s, Now, true);
            state.LastKillAtMs = 0;
        }
        finally { state.Gate.Release(); }
    }
    /// <summary>
    /// Final reconcile without publishing; afterwards the session drops its state and auto battle,
    /// but only if it still holds this state and the write was not refused.
    /// </summary>
    public async Task LeaveAsync(GameSession s)
    {
        var state = s.WildAfk;
        if (state is null) return;
        var role = s.Role;
        using var scope = s.Owners is { } owners && role is not null
            ? await owners.EnterWithGateAsync(
                "wild-afk/leave", state.Gate, [ReservationKey.Role(role.Id)])
            : null;
        if (scope is null) await state.Gate.WaitAsync();
        var refused = false;
        try
        {
            if (Owns(s, state) && ReferenceEquals(s.Role, role))
            {
                if (s.Owner is { } owner) scope?.Context.Pin(owner);
                await ReconcileCoreAsync(s, Now, true, publish: false);
            }
        }
        catch (Exception ex) when (Accounts.Persistence.QueueFullPatience.Refused(ex))
        {
            // The whole leave reconciliation rolled back. Keep this exact panel
            // reachable so its own owner can present the expected timeout and
            // retry; a newer panel may already own the shared state.
            refused = true;
            throw;
        }
        finally
        {
            if (!refused && ReferenceEquals(s.WildAfk, state))
            {
                s.AutoBattle = false;
                s.WildAfk = null;
            }
            state.Gate.Release();
        }
    }
    /// <summary>
    /// Reconciling before the change charges elapsed time under the old flag; reconciling after it
    /// recomputes suspension under the new one.
    /// </summary>
    public async Task SetAutoBattleAsync(GameSession s, bool enabled)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "auto-battle");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            await ReconcileCoreAsync(s, Now);
            s.AutoBattle = enabled;
            await ReconcileCoreAsync(s, Now);
        }
        finally { state.Gate.Release(); }
    }
    public async Task SettingsChangedAsync(GameSession s, Romsg.SettingWildAFKInfo setting)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "settings");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            await ReconcileCoreAsync(s, Now);
            // Disabling consumption turns the bonus off outright rather than suspending it, and
            // saves and syncs immediately.
            if (setting.DisAbleConsumeAFKTime)
            {
                state.Info.IsHighMagnification = false;
                state.Info.IsSuspended = false;
                state.Info.HighMultiplierPausedAt = Now / 1000;
                Save(s);
                await SyncAsync(s);
            }
        }
        finally { state.Gate.Release(); }
    }
    public async Task InfoAsync(GameSession s)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "info");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            await ReconcileCoreAsync(s, Now);
            // The reply carries the remaining seconds after this reconcile.
            await s.SendGameAsync(Info, new Romsg.WildAFKInfoRsp { CurAfkTime = state.Info.HighMultiplierTimeSeconds });
        }
        finally { state.Gate.Release(); }
    }
    public async Task ToggleAsync(GameSession s, bool enabled, bool legacy = false)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "toggle");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            var now = Now;
            await ReconcileCoreAsync(s, now);
            var info = state.Info;
            // The first failing check wins: not unlocked, not startable, empty pool, already in
            // the requested state, then the OnHookPauseButtonCD cooldown (default 1 s). 0 means
            // accepted.
            var result = !Unlocked(s) ? 28 :
                enabled && !Startable(s) ? 2661 :
                enabled && info.HighMultiplierTimeSeconds <= 0 ? 2655 :
                enabled == info.IsHighMagnification ? enabled ? 2656 : 2654 :
                now - state.LastToggleMs < Param("OnHookPauseButtonCD", 1) * 1000 ? 2653 : 0;
            if (result == 0)
            {
                state.LastToggleMs = now;
                info.IsHighMagnification = enabled;
                // A fresh start is suspended unless InactiveReason already reports "active", so
                // switching on without a recent kill does not charge time.
                info.IsSuspended = enabled && InactiveReason(s, now) != "active";
                if (!enabled) info.HighMultiplierPausedAt = now / 1000;
                Save(s);
            }
            // The legacy request replies with its own message; newer clients get a start or pause
            // reply carrying the remaining and consumed seconds.
            if (legacy)
                await s.SendGameAsync(Magnification, new Romsg.SetHighMagnificationRsp { Result = result, Status = info.IsHighMagnification });
            else if (enabled)
                await s.SendGameAsync(Start, new Romsg.StartHighMultiplierTimeRsp { Result = result, RemainingTimeSeconds = info.HighMultiplierTimeSeconds });
            else
                await s.SendGameAsync(Pause, new Romsg.PauseHighMultiplierTimeRsp { Result = result,
                    RemainingTimeSeconds = info.HighMultiplierTimeSeconds, ConsumedTimeSeconds = state.ConsumedTodaySeconds });
            s.Synced.Remove(Sync);
            await SyncAsync(s);
        }
        finally { state.Gate.Release(); }
    }
    public async Task CollectAsync(GameSession s, Romsg.SetMonsterCollectionReq req)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "collect");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            // Editing the collection does not reconcile the timer.
            var collection = state.Info.MonsterCollection;
            var contains = collection.Contains(req.MonsterId);
            // Rejects unknown or non-wild monsters, adding a present id, removing an absent id,
            // and adding past OnHookMonsterNum (default 7).
            var result = !Unlocked(s) ? 28 :
                _data.Row("NPCConfig", req.MonsterId) is not { } npc || GameData.Int(npc, "_iWildMonsters") != 1 ? 2651 :
                req.IsAdd && contains ? 2658 : !req.IsAdd && !contains ? 2659 :
                req.IsAdd && collection.Count >= Param("OnHookMonsterNum", 7) ? 2657 : 0;
            if (result == 0)
            {
                if (req.IsAdd) collection.Add(req.MonsterId); else collection.Remove(req.MonsterId);
                Save(s);
            }
            await s.SendGameAsync(Collection, new Romsg.SetMonsterCollectionRsp
                { Result = result, MonsterId = req.MonsterId, IsAdd = req.IsAdd });
            s.Synced.Remove(Sync);
            await SyncAsync(s);
        }
        finally { state.Gate.Release(); }
    }
    public async Task SnapshotAsync(GameSession s)
    {
        if (s.WildAfk is not { } state) return;
        using var scope = await EnterStateScopeAsync(s, state, "snapshot");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            await ReconcileCoreAsync(s, Now);
            var info = state.Info;
            var timestamp = Now / 1000;
            // A new snapshot is refused within OnHookAwardSnapshotCD seconds (default 5) of the
            // current one; an empty current snapshot never blocks.
            var result = Unlocked(s) && info.CurrentSnapshot is { Timestamp: > 0 } c &&
                timestamp - c.Timestamp < Param("OnHookAwardSnapshotCD", 5) ? 161 :
                Unlocked(s) ? 0 : 28;
            if (result == 0)
            {
                // The current snapshot becomes the previous one, and the new current snapshot
                // copies cumulative TotalDrops at this timestamp.
                info.PreviousSnapshot = info.CurrentSnapshot?.Clone() ?? new Romsg.AFKDropSnapshot();
                info.CurrentSnapshot = new Romsg.AFKDropSnapshot { Timestamp = timestamp };
                foreach (var (item, count) in state.TotalDrops) info.CurrentSnapshot.ItemDropCount[item] = count;
                Save(s);
            }
            await s.SendGameAsync(Snapshot, new Romsg.GenerateAFKDropSnapshotRsp { Result = result });
            await SyncAsync(s);
        }
        finally { state.Gate.Release(); }
    }

    private async Task<bool> BeforeKillAsync(GameSession s, MonsterUnit monster)
    {
        // This preview runs inside the ordinary reward owner scope before the
        // first drop/experience, credit, or source removal. It reaches the same
        // role gate as every state-changing AFK API and leaves before grants.
        if (!(Unlocked(s) && Field(s) && Ordinary(monster)) ||
            s.WildAfk is not { } state) return false;
        // Optional hooks run around the gate wait: the first is awaited before waiting, the second
        // is invoked once the wait has been requested.
        var enteringGateForTest = BeforeKillGateForTest;
        if (enteringGateForTest is not null) await enteringGateForTest();
        var waiting = state.Gate.WaitAsync();
        KillGateWaitingForTest?.Invoke();
        // The gate is waited on and released at once, to queue behind current holders without
        // keeping it; ReconcileAsync then takes it again.
        await waiting;
        state.Gate.Release();
        if (!Owns(s, state)) return false;
        await ReconcileAsync(s);   // rolls over/suspends before the same reward event
        if (!Owns(s, state)) return false;
        // The bonus applies only if, after the reconcile, the player is auto-battling, alive, not
        // loading, not aggroed by an MVP, with the bonus on and seconds left.
        return s.AutoBattle && !s.Dead && !s.SceneLoading && !MvpAggro(s) &&
            state.Info.IsHighMagnification && state.Info.HighMultiplierTimeSeconds > 0;
    }
    internal Func<Task>? BeforeKillGateForTest { get; set; }
    internal Action? KillGateWaitingForTest { get; set; }

    /// <summary>
    /// Builds the post-kill State as a separate candidate. Enlist writes it inside the reward's
    /// database write only if the stored row still equals the state seen here, and Applied installs
    /// it in memory afterwards. Staging again first undoes the previous staging through
    /// ResetAfkStage.
    /// </summary>
    private void StageAfkKill(GameSession s, MonsterUnit monster, RewardSettlement settlement,
        IReadOnlyList<(int ItemId, int Count)> items, long baseExp, long jobExp)
    {
        settlement.ResetAfkStage?.Invoke();
        if (s.WildAfk is not { } state || !Unlocked(s) || !Field(s) || !Ordinary(monster)) return;
        // Staging needs the current role owner context; a missing context throws instead of
        // recording the kill unscoped.
        var context = s.Owners?.Current ?? throw new InvalidOperationException("AFK kill record requires its role owner.");
        context.AssertRole(s.Role.Id);
        context.Pin(s.Owner);
        // Flushing a lazy write makes the stored row equal the bytes captured as before, which
        // Enlist compares against.
        if (_lazySave.IsDirty(s)) Save(s); // settle elapsed state before forking its candidate
        var at = Now;
        var next = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(state))!;
        // The kill is recorded under the state's day unless the clock's day is earlier; the kill
        // counter moves only when the record day is the state's day.
        var recordDay = Math.Min(state.DailyEpoch, Epoch(at));
        if (recordDay <= 0) throw new InvalidOperationException("AFK kill has no reconciled day.");
        if (recordDay == state.DailyEpoch) next.Info.TodayKillCount++;
        if (!next.Info.DailyDropRecords.TryGetValue(recordDay, out var daily))
            next.Info.DailyDropRecords[recordDay] = daily = new Romsg.DailyAFKDropRecord();
        foreach (var old in next.Info.DailyDropRecords.Keys.OrderDescending().Skip((int)Math.Max(1, Param("OnHookRecordLimit", 8))).ToArray())
            next.Info.DailyDropRecords.Remove(old);
        daily.MonsterKillCount[monster.Template.NpcId] = daily.MonsterKillCount.GetValueOrDefault(monster.Template.NpcId) + 1;
        next.Info.CurrentSnapshot ??= new Romsg.AFKDropSnapshot { Timestamp = at / 1000 };
        next.Info.PreviousSnapshot ??= new Romsg.AFKDropSnapshot { Timestamp = at / 1000 };
        // Item drops plus base experience under id 100 and job experience under id 101; only
        // positive amounts are kept.
        var rows = items.Select(x => (x.ItemId, (long)x.Count)).Concat(
            baseExp > 0 ? [(100, baseExp)] : []).Concat(jobExp > 0 ? [(101, jobExp)] : [])
            .Where(x => x.Item2 > 0).ToArray();
        foreach (var row in rows)
        {
            // checked addition throws on overflow, so an overflowing total aborts the staging
            // instead of wrapping.
            daily.ItemDropCount[row.Item1] = checked(daily.ItemDropCount.GetValueOrDefault(row.Item1) + row.Item2);
            next.TotalDrops[row.Item1] = checked(next.TotalDrops.GetValueOrDefault(row.Item1) + row.Item2);
        }
        // Only a kill that yields something, during auto battle and without MVP aggro, renews the
        // monitor window.
        var renewMonitor = rows.Length > 0 && s.AutoBattle && !MvpAggro(s);
        // Capture the reconciled predecessor before the adapter drains parent
        // rows. A candidate is committed in this same outer database write.
        var before = JsonSerializer.SerializeToUtf8Bytes(state);
        var after = JsonSerializer.SerializeToUtf8Bytes(next);
        var priorEnlist = settlement.Enlist; var priorApplied = settlement.Applied;
        // Prior enlist work runs first; a changed stored row throws, so the kill record is never
        // written over a newer state.
        settlement.Enlist = builder =>
        {
            priorEnlist?.Invoke(builder);
            var current = _roles.ReadWildAfk(builder, s.Role.Id);
            if (current is null || !current.AsSpan().SequenceEqual(before))
                throw new InvalidOperationException("AFK kill source changed before parent admission.");
            builder.RoleBlob(s.Role.Id, "wild_afk", after);
        };
        settlement.Applied = () =>
        {
            priorApplied?.Invoke();
            // If the session switched states before the write completed, the in-memory state is
            // left alone.
            if (!Owns(s, state)) return;
            state.Info = next.Info; state.TotalDrops = next.TotalDrops;
            state.Persisted = after; state.LazyMarked = null;
            if (renewMonitor) state.LastKillAtMs = at;
        };
        settlement.AfkRecordStaged = true;
        // Restores the delegates that were in place before staging, so staging twice never chains
        // two records.
        settlement.ResetAfkStage = () =>
        {
            settlement.Enlist = priorEnlist; settlement.Applied = priorApplied;
            settlement.AfkRecordStaged = false; settlement.ResetAfkStage = null;
        };
    }

    private async Task DropsGrantedAsync(GameSession s, MonsterUnit monster, IReadOnlyList<(int ItemId, long Count)> drops)
    {
        // A staged kill was already written with the settlement; only a reconcile is needed here.
        if (monster.RewardSettlement?.AfkRecordStaged == true)
        {
            if (s.WildAfk is { } staged && Owns(s, staged)) await ReconcileAsync(s);
            return;
        }
        if (s.WildAfk is not { } state || !Unlocked(s) || !Field(s) || !Ordinary(monster)) return;
        // A monitor timer can suspend the owner session while its roll and this
        // completion are waiting behind role work. A stale completion must remain
        // retired before it waits for or applies session state.
        await state.Gate.WaitAsync();
        state.Gate.Release();
        if (!Owns(s, state)) return;
        using var scope = await EnterStateScopeAsync(s, state, "kill-drops");
        if (_loop.Owners is not null && scope is null) return;
        await state.Gate.WaitAsync();
        try
        {
            if (!Owns(s, state)) return;
            var at = Now;
            // Reconciling first puts the record on the current day, and reconciling again
            // afterwards accounts with the renewed monitor.
            await ReconcileCoreAsync(s, at);
            var info = state.Info;
            info.TodayKillCount++;
            var day = state.DailyEpoch;
            if (!info.DailyDropRecords.TryGetValue(day, out var daily))
                info.DailyDropRecords[day] = daily = new Romsg.DailyAFKDropRecord();
            foreach (var old in info.DailyDropRecords.Keys.OrderDescending().Skip((int)Math.Max(1, Param("OnHookRecordLimit", 8))).ToArray())
                info.DailyDropRecords.Remove(old);
            daily.MonsterKillCount[monster.Template.NpcId] = daily.MonsterKillCount.GetValueOrDefault(monster.Template.NpcId) + 1;
            info.CurrentSnapshot ??= new Romsg.AFKDropSnapshot { Timestamp = at / 1000 };
            info.PreviousSnapshot ??= new Romsg.AFKDropSnapshot { Timestamp = at / 1000 };
            foreach (var (item, count) in drops.Where(d => d.Count > 0))
            {
                // This path adds the counts in place with unchecked arithmetic and, unlike the
                // staged path, always increments the kill counter.
                daily.ItemDropCount[item] = daily.ItemDropCount.GetValueOrDefault(item) + count;
                state.TotalDrops[item] = state.TotalDrops.GetValueOrDefault(item) + count;
            }
            if (drops.Any(d => d.Count > 0) && s.AutoBattle && !MvpAggro(s)) state.LastKillAtMs = at;
            await ReconcileCoreAsync(s, at);
        }
        finally { state.Gate.Release(); }
    }
    internal Action<GameSession>? TickAttemptCompletedForTest { get; set; }
    /// <summary>
    /// Each due phase posts a reconcile for its sessions, skipping any state whose previous tick
    /// reconcile is still pending.
    /// </summary>
    public void Tick(GameTime time)
    {
        var due = _phases.Due(time.Now);
        if (due is null) return;
        foreach (var s in _sessions.All().Where(s => s.Role is not null && s.WildAfk is not null && due[SecondPhases.PhaseOf(s)]).ToArray())
            if (_pendingReconciles.Add(s.WildAfk!))
            {
                // Retain only stable identity. This detached owner timer does
                // not resume over child/task owners already holding this gate.
                var state = s.WildAfk!; var role = s.Role; var attachment = s.Attachment; var owner = s.Owner;
                _loop.PostRuntime(async () =>
                {
                    try
                    {
                        // The same identity fence is checked before and inside ReconcileAsync; an
                        // owner registry that returns false stops a stale timer.
                        if (ReferenceEquals(s.Role, role) && ReferenceEquals(s.WildAfk, state) &&
                            ReferenceEquals(s.Attachment, attachment) &&
                            _loop.Owners?.IsCurrentAttachedTimer(s, owner, attachment) != false)
                            await ReconcileAsync(s, () => ReferenceEquals(s.Role, role) &&
                                ReferenceEquals(s.WildAfk, state) && ReferenceEquals(s.Attachment, attachment) &&
                                _loop.Owners?.IsCurrentAttachedTimer(s, owner, attachment) != false);
                    }
                    finally { _pendingReconciles.Remove(state); TickAttemptCompletedForTest?.Invoke(s); }
                }, "Tick");
            }
    }
}
