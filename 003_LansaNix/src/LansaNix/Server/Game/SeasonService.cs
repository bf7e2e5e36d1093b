/*
 * Keeps the server's season calendar: season id, playbook, start date and a history of finished
 * seasons. These are read from stored season state when the service is built, and written back
 * when the playbook changes or the cycle advances. Stage schedules come from SeasonClock builds
 * cached per playbook; only playbook 101 gets a real schedule, and every other playbook sees an
 * empty one. At login a session gets a SeasonState, a season sync and a time info message. Tick
 * looks for open sessions whose computed state differs from the stored one and posts
 * ReconcileAsync for each. The async mutators move onto the game loop and take a realm reservation
 * before they check and commit.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Authoritative season calendar. The MultiverseConfig table supplies the playbooks; schedule
/// changes run on the game worker so SQLite remains single-threaded. Open sessions whose stage
/// has moved are reconciled from the tick, at most one sweep every ten seconds.
/// </summary>
public sealed class SeasonService : IGameTicker
{
    public const uint SeasonSync = 5021;
    public const uint TimeInfoNotify = 82707;
    public const uint StateChangeNotify = 82708;
    /// <summary>
    /// Fallback season length, added to StartTime as the season end when the schedule has no
    /// stages.
    /// </summary>
    private const long SeasonLengthSeconds = 999999999;
    /// <summary>
    /// The only playbook that gets a built schedule; Shared and Times return empty notifies for any
    /// other.
    /// </summary>
    private const int SupportedPlayBook = 101;

    private readonly GameData _data;
    private readonly AccountStore _accounts;
    private readonly TimeProvider _clock;
    private readonly GameLoop _loop;
    private readonly SessionRegistry _sessions;
    private readonly ILogger<SeasonService> _log;
    /// <summary>
    /// Built schedules per playbook, guarded by locking the dictionary itself; cleared whenever the
    /// playbook or Start changes because builds depend on Start.
    /// </summary>
    private readonly Dictionary<int, SeasonTimeInfoNotify> _clocks = [];
    /// <summary>
    /// Lazily built schedule for Times, separate from _clocks and also reset on schedule changes;
    /// Times hands out clones of it.
    /// </summary>
    private SeasonTimeInfoNotify? _timing;
    private int _playBook;
    private int _seasonId;
    private readonly Dictionary<int, Season> _history;
    /// <summary>
    /// Tick throttle: _lastTick spaces sweeps at least one second apart, _checking and
    /// _checkingSince mark a batch still running, and _checkingBatch numbers batches.
    /// </summary>
    private TimeSpan _lastTick;
    private bool _checking;
    private TimeSpan _checkingSince;
    private long _checkingBatch;
    internal SeasonTimeInfoNotify Clock(int book)
    {
        lock (_clocks)
            return _clocks.TryGetValue(book, out var cached)
                ? cached : _clocks[book] = new SeasonClock(_data, Start, book, Zone).Build();
    }
    /// <summary>
    /// Returns the cached instance itself rather than a copy, so callers only read it.
    /// </summary>
    private SeasonTimeInfoNotify Shared(int book) => book == SupportedPlayBook
        ? Clock(SupportedPlayBook) : Empty;
    internal Action? TickBatchCompletedForTest { get; set; }
    public List<Action> ScheduleChanged { get; } = [];
    public SeasonService(GameData data, IOptions<ServerOptions> options, AccountStore accounts,
        TimeProvider clock, GameLoop loop, SessionRegistry sessions, ILogger<SeasonService> log)
    {
        _data = data; _accounts = accounts; _clock = clock; _loop = loop; _sessions = sessions; _log = log;
        OpenContent = options.Value.OpenContent;
        // A stored playbook overrides the configured one; a stored season id counts only when it
        // parses and is above zero, otherwise 1.
        _playBook = int.TryParse(Get("playbook"), System.Globalization.CultureInfo.InvariantCulture, out var book) ? book : options.Value.PlayBook;
        _seasonId = int.TryParse(Get("season_id"), System.Globalization.CultureInfo.InvariantCulture, out var saved) && saved > 0 ? saved : 1;
        _history = JsonSerializer.Deserialize<Dictionary<int, Season>>(Get("season_history") ?? "{}") ?? [];
        // A stored start date is used only from season 2 on; in season 1 a non-empty configured
        // SeasonStart wins (ParseExact throws if it is malformed), and otherwise FirstStart reads
        // or creates the stored date.
        Start = _seasonId > 1 && DateTime.TryParseExact(Get("season_start"), "yyyy-MM-dd",
            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var stored
        ) ? stored : options.Value.SeasonStart?.Length > 0 ? DateTime.ParseExact(options.Value.SeasonStart,
            "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : FirstStart();
    }

    public DateTime Start { get; private set; }
    public TimeZoneInfo Zone => _clock.LocalTimeZone;
    public long StartTime => Unix(Start);
    public long Unix(DateTime time) => Unix(time, Zone);
    /// <summary>
    /// Unspecified times are taken as wall-clock times in the zone; for example, midnight in a
    /// UTC+2 zone gives 22:00 UTC the previous day. Utc and Local kinds use their own offset.
    /// </summary>
    public static long Unix(DateTime time, TimeZoneInfo zone) => time.Kind != DateTimeKind.Unspecified
        ? new DateTimeOffset(time).ToUnixTimeSeconds() : new DateTimeOffset(time, zone.GetUtcOffset(time)).ToUnixTimeSeconds();
    /// <summary>
    /// Inverse of Unix: DateTimeOffset.DateTime has Unspecified kind, so the result round-trips
    /// through Unix with the same zone.
    /// </summary>
    public static DateTime Civil(long seconds, TimeZoneInfo zone) =>
        TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(seconds), zone).DateTime;

    public OpenContentOptions OpenContent { get; }

    public int SeasonId => _seasonId;

    public IReadOnlyDictionary<int, Season> History => _history;

    public int PlayBook => _playBook;

    public Season Current() => Current(_playBook);

    /// <summary>
    /// End is the latest stage EndTime; a book with no stages ends at StartTime plus
    /// SeasonLengthSeconds.
    /// </summary>
    private Season Current(int book) => new(_seasonId, book, Start,
        Civil(Shared(book).StageTimeInfo.Values.Select(s => s.EndTime).DefaultIfEmpty(StartTime + SeasonLengthSeconds).Max(), Zone));

    public SeasonTimeInfoNotify Times() => Times(_playBook);

    private SeasonTimeInfoNotify Times(int book) => book == SupportedPlayBook
        ? (_timing ??= new SeasonClock(_data, Start, book, Zone).Build()).Clone() : new();

    public long StageId => StageAt(_clock.GetUtcNow().ToUnixTimeSeconds());

    public long StageAt(long unixSeconds) => StageAt(unixSeconds, _playBook);

    /// <summary>
    /// Stages are half-open: a stage running from 1000 to 2000 covers 1999 but not 2000, and a time
    /// in no stage gives 0.
    /// </summary>
    private long StageAt(long unixSeconds, int book) =>
        Shared(book).StageTimeInfo.Values.FirstOrDefault(s => s.StartTime <= unixSeconds && unixSeconds < s.EndTime)?.StageId ?? 0L;

    /// <summary>
    /// Read from the MultiverseConfig _iID column on every access and sorted ascending.
    /// </summary>
    public IEnumerable<int> PlayBooks => _data.Table("MultiverseConfig").Values.Select(r => (int)GameData.Int(r, "_iID")).Order();

    public string SetPlayBook(int value)
    {
        if (!PlayBooks.Contains(value))
        {
            return $"No playbook {value}; the client knows {string.Join(", ", PlayBooks)}.";
        }
        // Writes the stored playbook straight away through the sync write, after clearing both
        // schedule caches.
        _playBook = value; _timing = null; lock (_clocks) _clocks.Clear(); Set("playbook", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Subscribers run in registration order after the new playbook is in place.
        foreach (var changed in ScheduleChanged) changed();
        return $"Playbook {value} from the next login.";
    }

    /// <summary>
    /// Switch the delivered playbook and schedule on the single authoritative game worker so
    /// console work cannot race another SQLite writer.
    /// </summary>
    public async Task<string> SetPlayBookAsync(int value)
    {
        // Re-enters through the loop so that the checks, the commit and the in-memory switch all
        // run on the game worker.
        if (!_loop.IsOnLoop) return await _loop.InvokeAsync(() => SetPlayBookAsync(value));
        // The realm reservation is held until the method returns; with no owner tracker the scope
        // is null and nothing is reserved.
        using var scope = _loop.Owners is { } owners ? await owners.EnterAsync("season/set-playbook", ReservationKey.Realm) : null;
        if (!PlayBooks.Contains(value))
            return $"No playbook {value}; the client knows {string.Join(", ", PlayBooks)}.";
        var plan = _accounts.NewTransaction();
        plan.Add(new SeasonStateWritePlan("playbook", value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        // The in-memory switch happens in the commit callback rather than before the commit.
        await plan.CommitAsync(_accounts, "season/set-playbook", _ =>
        {
            _playBook = value; _timing = null; lock (_clocks) _clocks.Clear();
            foreach (var changed in ScheduleChanged) changed();
        });
        return $"Playbook {value} from the next login.";
    }

    public string AdvanceCycle(int book, DateTime start)
    {
        if (!PlayBooks.Contains(book))
            return $"No playbook {book}.";
        if (_playBook != SupportedPlayBook)
            return "Current playbook has no supported season clock/content.";
        if (book != SupportedPlayBook)
            return $"Playbook {book} has no supported season clock/content.";
        // Start must be an exact local midnight, later than the current Start and not after
        // today's local date; at 10:00 on the 15th, midnight of the 15th passes and midnight of
        // the 16th fails.
        if (start.TimeOfDay != TimeSpan.Zero || start <= Start || start > _clock.GetLocalNow().Date)
            return "New season start must be a past or current local midnight after the current start.";
        // The current schedule's break start must have passed, and the new season may not begin
        // before it.
        var ending = Times().SeasonBreakStartTime;
        if (_clock.GetUtcNow().ToUnixTimeSeconds() < ending)
            return "Current season has not reached its break.";
        if (Unix(start) < ending)
            return "New season start cannot precede the current season break.";
        // Stops _seasonId + 1 from overflowing.
        if (_seasonId == int.MaxValue)
            return "Season ID exhausted.";

        // The finished season's End becomes the new start, not the schedule's last stage end.
        var finished = Current() with { End = start };
        // The update is built on a copy so _history stays unchanged until the commit.
        var nextHistory = new Dictionary<int, Season>(_history) { [finished.Id] = finished };
        var plan = _accounts.NewTransaction();
        plan.Add(new SeasonStateWritePlan("season_history", JsonSerializer.Serialize(nextHistory)));
        plan.Add(new SeasonStateWritePlan("season_id", (_seasonId + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        plan.Add(new SeasonStateWritePlan("season_start", start.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
        plan.Add(new SeasonStateWritePlan("playbook", book.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        // All four keys go in one transaction; the fields below change only after Commit returns.
        plan.Commit(_accounts, "season/advance-cycle");
        // Refilled in place because the field is readonly and exposed through History.
        _history.Clear();
        foreach (var record in nextHistory) _history[record.Key] = record.Value;
        _seasonId++;
        _playBook = book;
        Start = start;
        _timing = null;
        lock (_clocks) _clocks.Clear();
        foreach (var changed in ScheduleChanged) changed();
        return $"Season {_seasonId}, playbook {book}, from next login.";
    }

    /// <summary>
    /// ID advancement and chronology are one durable action; a commit fault leaves the old
    /// cycle intact.
    /// </summary>
    public async Task<string> AdvanceCycleAsync(int book, DateTime start)
    {
        // Same checks and writes as AdvanceCycle, but the in-memory changes run inside the commit
        // callback while the realm reservation is held.
        if (!_loop.IsOnLoop) return await _loop.InvokeAsync(() => AdvanceCycleAsync(book, start));
        using var scope = _loop.Owners is { } owners ? await owners.EnterAsync("season/advance-cycle", ReservationKey.Realm) : null;
        if (!PlayBooks.Contains(book))
            return $"No playbook {book}.";
        if (_playBook != SupportedPlayBook)
            return "Current playbook has no supported season clock/content.";
        if (book != SupportedPlayBook)
            return $"Playbook {book} has no supported season clock/content.";
        if (start.TimeOfDay != TimeSpan.Zero || start <= Start || start > _clock.GetLocalNow().Date)
            return "New season start must be a past or current local midnight after the current start.";
        var ending = Times().SeasonBreakStartTime;
        if (_clock.GetUtcNow().ToUnixTimeSeconds() < ending)
            return "Current season has not reached its break.";
        if (Unix(start) < ending)
            return "New season start cannot precede the current season break.";
        if (_seasonId == int.MaxValue)
            return "Season ID exhausted.";

        var finished = Current() with { End = start };
        var nextHistory = new Dictionary<int, Season>(_history) { [finished.Id] = finished };
        var plan = _accounts.NewTransaction();
        plan.Add(new SeasonStateWritePlan("season_history", JsonSerializer.Serialize(nextHistory)));
        plan.Add(new SeasonStateWritePlan("season_id", (_seasonId + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        plan.Add(new SeasonStateWritePlan("season_start", start.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
        plan.Add(new SeasonStateWritePlan("playbook", book.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        await plan.CommitAsync(_accounts, "season/advance-cycle", _ =>
        {
            _history.Clear();
            foreach (var record in nextHistory) _history[record.Key] = record.Value;
            _seasonId++;
            _playBook = book;
            Start = start;
            _timing = null;
            lock (_clocks) _clocks.Clear();
            foreach (var changed in ScheduleChanged) changed();
        });
        // _seasonId is read after the commit callback has incremented it.
        return $"Season {_seasonId}, playbook {book}, from next login.";
    }

    public string Describe() => string.Create(System.Globalization.CultureInfo.InvariantCulture,
        $"Season {_seasonId}, playbook {_playBook}, since {Start:yyyy-MM-dd}.");

    /// <summary>
    /// Snapshots the service's current playbook into the session; later playbook switches do not
    /// change it.
    /// </summary>
    public void Load(GameSession session) => session.SeasonState = State(_playBook);

    public async Task LoginAsync(GameSession session)
    {
        if (session.SeasonState == null)
        {
            Load(session);
        }
        // Keeps the session's own playbook but recomputes the season id and stage, sends them, and
        // stores the state only after sending.
        var state = State((int)session.SeasonState!.PlayBookId);
        await SendClockAsync(session, state);
        session.SeasonState = state;
    }

    private SeasonState State(int book) => new()
    { SeasonId = _seasonId, PlayBookId = book, StageId = StageAt(_clock.GetUtcNow().ToUnixTimeSeconds(), book) };

    private async Task SendClockAsync(GameSession session, SeasonState state)
    {
        // Current and the schedule follow the session's playbook; SeasonAreaId is always sent as
        // 1.
        var current = Current((int)state.PlayBookId);
        var times = Times(current.PlayBook);
        var data = new DBSeasonInfo
        {
            Current = new() { SeasonId = current.Id, PlayBookId = current.PlayBook,
                SeasonAreaId = 1, StartTime = Unix(current.Start), EndTime = Unix(current.End),
                BreakTime = times.SeasonBreakStartTime, StageId = state.StageId
            }
        };
        // Every finished season is sent on each sync.
        foreach (var record in _history)
        {
            data.History[record.Key] = new()
            {
                SeasonId = record.Key, PlayBookId = record.Value.PlayBook, SeasonAreaId = 1,
                StartTime = Unix(record.Value.Start), EndTime = Unix(record.Value.End)
            };
        }
        await CharacterService.SyncAsync(session, SeasonSync, data);
        // The schedule is sent only when it has stages, which only the supported playbook can
        // have.
        if (times.StageTimeInfo.Count > 0) await session.SendGameAsync(TimeInfoNotify, times);
    }

    /// <summary>
    /// Activate a changed season on an already-open connection: the schedule is sent first,
    /// then the old and new state objects together.
    /// </summary>
    public async Task ReconcileAsync(GameSession session)
    {
        // Checked again after taking the character lock, since the session may have lost its role
        // or state while waiting.
        if (session.Role is null || session.SeasonState is null) return;
        using var guard = await CharacterService.Lock(session);
        if (session.Role is null || session.SeasonState is null) return;
        var previous = session.SeasonState;
        // Sessions from an earlier season id are skipped; a new season reaches them only at their
        // next login.
        if (previous.SeasonId != _seasonId) return;
        var current = State((int)previous.PlayBookId);
        // Protobuf Equals compares field values, so only a changed stage leads to a send.
        if (previous.Equals(current)) return;
        await SendClockAsync(session, current);
        // Clones are sent so that later edits to the session's state objects do not affect the
        // message.
        await session.SendGameAsync(StateChangeNotify,
            new SeasonStateChangeNotify { OldSeasonState = previous.Clone(), NewSeasonState = current.Clone() });
        session.SeasonState = current;
    }

    public void Tick(GameTime time)
    {
        // A sweep is skipped while a batch is unfinished and under ten seconds old, or within one
        // second of the last sweep.
        if (_checking && time.Now - _checkingSince < TimeSpan.FromSeconds(10)
            || time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now;
        // Applies the same filter as ReconcileAsync, which repeats it under the session lock.
        var changed = _sessions.All().Where(session =>
            session.Role is not null && session.SeasonState is { } state
            && state.SeasonId == _seasonId && !state.Equals(State((int)state.PlayBookId))).ToArray();
        // The test hook also fires when there is nothing to do.
        if (changed.Length == 0) { TickBatchCompletedForTest?.Invoke(); return; }
        _checking = true; _checkingSince = time.Now;
        var remaining = changed.Length;
        // A later sweep raises the batch number, so completions from an older batch never clear
        // _checking.
        var batch = ++_checkingBatch;
        void FinishOne()
        {
            // The counter reaches zero once every posted reconcile has finished; only the newest
            // batch then clears _checking.
            if (--remaining != 0 || batch != _checkingBatch) return;
            _checking = false;
            TickBatchCompletedForTest?.Invoke();
        }
        // A stale batch cannot clear a newer sweep.
        foreach (var session in changed)
            _loop.PostOwned(session, async () =>
            {
                // IO, socket and disposed-object errors count as a closed connection and are
                // logged at debug; other exceptions are not caught here.
                try { await ReconcileAsync(session); }
                catch (Exception ex) when (ex is System.IO.IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
                {
                    _log.LogDebug(ex, "Season transition skipped for closed session");
                }
                finally { FinishOne(); }
            }, "season reconcile", FinishOne);
    }

    /// <summary>First run starts today and stores the answer; no configured date is invented.</summary>
    private DateTime FirstStart()
    {
        // Reads a stored date even in season 1, so a start already saved on disk is reused.
        if (DateTime.TryParseExact(Get("season_start"), "yyyy-MM-dd",
            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var saved)) return saved;
        var today = _clock.GetLocalNow().Date;
        // Stores today so later restarts keep the same start date.
        Set("season_start", today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
        return today;
    }
    private string? Get(string key) => _accounts.ReadSync<string>(new SeasonStateReadPlan(key));
    /// <summary>
    /// Writes immediately through the legacy sync path, outside any transaction plan.
    /// </summary>
    private void Set(string key, string value) => _accounts.WriteLegacySync<int>(new SeasonStateWritePlan(key, value));
    /// <summary>
    /// Shared empty notify returned by Shared for unsupported playbooks.
    /// </summary>
    private static readonly SeasonTimeInfoNotify Empty = new();

    /// <summary>
    /// Stored by season id in the season_history JSON; End is set when the cycle advances.
    /// </summary>
    public sealed record Season(int Id, int PlayBook, DateTime Start, DateTime End);
}
