/*
 * Tracks time windows for the activities listed in ActivityConfig and pushes status notifications
 * to sessions. An activity's window is a running test override set through SetTestWindow if there
 * is one. Otherwise it comes from the configured join start and end, which can be rolled forward
 * into the current period when perpetual windows are enabled. Tick runs at most once per
 * wall-clock second and compares each activity's active flag with the value last seen in
 * _previous. When the flag changes, it posts NotifyAsync for every ready session through the game
 * loop. CommonAsync and UploadAsync answer client requests under a whole-role reservation and, on
 * success, send a fresh status with the task progress built from ActivityStageConfig.
 */
namespace LansaNix.Server.Game;

using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

public sealed class TimedEventService(GameData data, TimeProvider time, SessionRegistry sessions, GameLoop loop, SeasonService seasons) : IGameTicker
{
    public const uint StatusNotify = 43501u;
    public const uint Common = 43502u;
    public const uint Upload = 43503u;
    private readonly GameData _data = data; private readonly TimeProvider _time = time; private readonly SessionRegistry _sessions = sessions; private readonly GameLoop _loop = loop; private readonly SeasonService _seasons = seasons;
    /// <summary>
    /// Starting at -1 means the first Tick call always runs.
    /// </summary>
    private long _lastSecond = -1;
    /// <summary>
    /// A missing entry counts as a change, so the first check of each id posts notifications for
    /// it.
    /// </summary>
    private readonly Dictionary<int, bool> _previous = [];
    private readonly ConcurrentDictionary<int, (DateTimeOffset Start, DateTimeOffset End)> _testWindows = [];
    internal bool IsOwnerRequest(uint message) => message is Common or Upload;
    public bool IsActive(int id) => Active(id);
    public DateTimeOffset? WindowEnd(int id) => Window(id)?.End;
    /// <summary>
    /// Opening sets a window that starts now and lasts the given minutes, and closing drops the
    /// override. The same change check as Tick then runs, so Tick does not notify again for this
    /// flip.
    /// </summary>
    public void SetTestWindow(int id, bool open, int minutes = 90)
    {
        if (open) _testWindows[id] = (_time.GetUtcNow(), _time.GetUtcNow().AddMinutes(minutes)); else _testWindows.TryRemove(id, out _);
        bool active = Active(id);
        // Only a flip of the active flag is announced, so replacing one running window with
        // another sends nothing.
        if (_previous.TryGetValue(id, out bool old) && old == active) return;
        _previous[id] = active;
        foreach (GameSession session in _sessions.All().Where(s => s.Role is not null && s.ActivitiesReady))
            _loop.PostOwned(session, () => NotifyAsync(session, id), "timed event test window");
    }
    /// <summary>
    /// Ids with no window are skipped inside NotifyAsync.
    /// </summary>
    public async Task LoginAsync(GameSession session) { foreach (int id in Ids()) await NotifyAsync(session, id); }

    public async Task CommonAsync(GameSession session, ActivityReq req)
    {
        // The reservation is taken only when the session has a role and the loop has owners, and
        // the finally block releases it.
        Ownership.LegacyOwnerScope? scope = session.Role is not null && _loop.Owners is { } owners ? await owners.EnterAsync("timed event common", ReservationKey.Role(session.Role.Id, "WholeRole")) : null;
        try
        {
        if (session.Owner is not null) scope?.Context.Pin(session.Owner);
        ActivityResp response = new() { ActivityId = req.ActivityId };
        int taskId = req.ReqParam?.NoviceReq?.TaskId ?? 0;
        int stage = StageFor(req.ActivityId, taskId);
        // The checks run in order: 28 when there is no role, activities are not ready or the
        // activity is inactive; 82 when the novice request is missing or the task belongs to no
        // stage; 105 when the task is not delivered; 0 otherwise.
        response.Result = session.Role is null || !session.ActivitiesReady || !Active(req.ActivityId) ? 28 : req.ReqParam?.NoviceReq is null || stage == 0 ? 82 : session.Tasks is null || !TaskService.IsDelivered(session, taskId) ? 105 : 0;
        response.RespParam = new ActivityRespParam { NoviceResp = new NoviceActivityResp { Result = response.Result, TaskId = taskId } };
        await session.SendGameAsync(Common, response);
        if (response.Result == 0) await NotifyAsync(session, req.ActivityId);
        }
        finally { scope?.Dispose(); }
    }
    public async Task UploadAsync(GameSession session, ActivityDataUploadReq req)
    {
        Ownership.LegacyOwnerScope? scope = session.Role is not null && _loop.Owners is { } owners ? await owners.EnterAsync("timed event upload", ReservationKey.Role(session.Role.Id, "WholeRole")) : null;
        try
        {
        if (session.Owner is not null) scope?.Context.Pin(session.Owner);
        // Accepted only when the player id matches the session's role and a novice payload is
        // present. The returned progress is rebuilt from delivered tasks whatever the result.
        int result = session.Role is null || !session.ActivitiesReady || !Active(req.ActivityId) ? 28 : req.PlayerId == session.Role.Id && req.UploadParam?.NoviceActivity is not null ? 0 : 82;
        ActivityDataUploadResp response = new() { Result = result, PlayerId = session.Role?.Id ?? 0, ActivityId = req.ActivityId, DownloadParam = new DBActivityParam { NoviceActivity = Progress(session, req.ActivityId) } };
        await session.SendGameAsync(Upload, response);
        if (result == 0) await NotifyAsync(session, req.ActivityId);
        }
        finally { scope?.Dispose(); }
    }
    public void Tick(GameTime _)
    {
        long second = _time.GetUtcNow().ToUnixTimeSeconds();
        // The game loop may tick many times a second, and this guard limits the window checks to
        // one per second.
        if (second == _lastSecond) return;
        _lastSecond = second;
        foreach (int id in Ids())
        {
            bool active = Active(id);
            if (_previous.TryGetValue(id, out bool old) && old == active) continue;
            _previous[id] = active;
        foreach (GameSession session in _sessions.All().Where(s => s.Role is not null && s.ActivitiesReady))
            _loop.PostOwned(session, () => NotifyAsync(session, id), "timed event window");
        }
    }
    private async Task NotifyAsync(GameSession session, int id)
    {
        if (Window(id) is not { } window) return;
        // Open and close times are sent even when the activity is inactive.
        await session.SendGameAsync(StatusNotify, new ActivityDataNtf { ActivityId = id, ActivityStatus = Active(id) ? (ActivityStatus)3 : (ActivityStatus)5, OpenTime = window.Start.ToUnixTimeMilliseconds(), CloseTime = window.End.ToUnixTimeMilliseconds(), ActivityParam = new ActivityParam { NoviceActivity = Progress(session, id) } });
    }
    /// <summary>
    /// Each stage row's _kValue holds pairs whose second element is a task id. For example, stage 2
    /// with [[a,1001],[b,1002]] and task 1001 delivered gives TaskIds {1001: 2}. A task listed
    /// under several stages ends up with the last row's stage.
    /// </summary>
    private NoviceActivity Progress(GameSession session, int id)
    {
        NoviceActivity activity = new();
        foreach (JsonElement row in _data.Table("ActivityStageConfig").Values.Where(r => GameData.Int(r, "_iActivityID") == id))
        {
            int stage = (int)GameData.Int(row, "_iID");
            if (!row.TryGetProperty("_kValue", out JsonElement values) || values.ValueKind != JsonValueKind.Array) continue;
            foreach (JsonElement pair in values.EnumerateArray())
            if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() >= 2)
            {
                int requirement = (int)(GameData.Number(pair[1]) ?? 0);
                if (requirement > 0 && session.Tasks is not null && _data.Row("TaskConfig", requirement) is not null && TaskService.IsDelivered(session, requirement))
                    activity.TaskIds[requirement] = stage;
            }
        }
        return activity;
    }
    /// <summary>
    /// Returns the _iID of the first stage row listing the task, or 0 when none does.
    /// </summary>
    private int StageFor(int id, int taskId)
    {
        if (taskId <= 0) return 0;
        foreach (JsonElement row in _data.Table("ActivityStageConfig").Values.Where(r => GameData.Int(r, "_iActivityID") == id))
        {
            if (row.TryGetProperty("_kValue", out JsonElement values) && values.ValueKind == JsonValueKind.Array &&
                values.EnumerateArray().Any(p => p.ValueKind == JsonValueKind.Array && p.GetArrayLength() >= 2 && GameData.Number(p[1]) == taskId))
                return (int)GameData.Int(row, "_iID");
        }
        return 0;
    }
    /// <summary>
    /// The window is half-open: active from Start up to, but not including, End.
    /// </summary>
    private bool Active(int id) => Window(id) is { } window && _time.GetUtcNow() >= window.Start && _time.GetUtcNow() < window.End;
    private (DateTimeOffset Start, DateTimeOffset End)? Window(int id)
    {
        // An expired test entry is left in the dictionary and the configured window is used
        // instead.
        if (!_testWindows.TryGetValue(id, out var test) || _time.GetUtcNow() >= test.End)
        {
            (DateTimeOffset Start, DateTimeOffset End)? configured = Configured(id);
            if (configured is null) return null;
            var (start, end) = configured.Value;
            DateTimeOffset now = _time.GetUtcNow();
            // With start at hour 0, end at hour 2 and now at hour 5, the period is 2h and cycle =
            // 5/2 = 2, which gives the window hour 4 to hour 6. Configured guarantees end > start,
            // so the period is never zero.
            if (_seasons.OpenContent.Enabled && _seasons.OpenContent.PerpetualWindows && end <= now)
            {
                // Advance by whole durations.
                TimeSpan period = end - start;
                long cycle = (now - start).Ticks / period.Ticks;
                return (start + period * cycle, start + period * (cycle + 1));
            }
            return (start, end);
        }
        return test;
    }
    private (DateTimeOffset Start, DateTimeOffset End)? Configured(int id)
    {
        if (_data.Row("ActivityConfig", id) is not { } row) return null;
        DateTimeOffset? start = ReadDate(row, "_kJoinStartTime"), end = ReadDate(row, "_kJoinEndTime");
        return start is not null && end is not null && end > start ? (start.Value, end.Value) : null;
    }
    private DateTimeOffset? ReadDate(JsonElement row, string key)
    {
        // The value is a pair of numbers: the date as yyyyMMdd and the time as HHmmss. D6 restores
        // leading zeros, so 93000 becomes 093000. Missing numbers become 0, and the resulting text
        // fails to parse, which returns null.
        if (!row.TryGetProperty(key, out JsonElement value) || value.ValueKind != JsonValueKind.Array || value.GetArrayLength() < 2) return null;
        string text = $"{(long)GameData.Number(value[0]).GetValueOrDefault():D8}{(long)GameData.Number(value[1]).GetValueOrDefault():D6}";
        // The text is read as a time in the TimeProvider's local zone, using the offset in force
        // at that moment.
        return DateTime.TryParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed)
            ? new DateTimeOffset(parsed, _time.LocalTimeZone.GetUtcOffset(parsed)) : null;
    }
    /// <summary>
    /// Rows whose _iID is zero, negative or missing are left out.
    /// </summary>
    private IEnumerable<int> Ids() => _data.Table("ActivityConfig").Values.Select(r => (int)GameData.Int(r, "_iID")).Where(id => id > 0);
}
