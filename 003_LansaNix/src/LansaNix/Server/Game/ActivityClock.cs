/*
 * Computes when activities are open, as windows of Unix seconds, from TimeLimitConfig rows, season
 * stage times and the injected time provider. Segments is the core: it turns each row of a
 * time-limit bucket into one whole window or into repeating Month, Week, Day or Hour cells near a
 * given moment, after checking pinned test windows and the always-open switch. ResolveActivity,
 * IsOpen and TryWindow then pick one window from that list. Cells are aligned in the provider's
 * local time zone.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

public sealed class ActivityClock(GameData data, SeasonService seasons, TimeProvider clock, TestingSwitches? testing = null)
{
    public const long Forever = 4072678912;
    private GameData _data = data;
    private SeasonService _seasons = seasons;
    private TimeProvider _clock = clock;
    private TestingSwitches? _testing = testing;
    /// <summary>
    /// Rows grouped by _iTimeLimitId; LimitRows rebuilds this whenever the table's row count
    /// differs from _limitRowsCount.
    /// </summary>
    Dictionary<long, JsonElement[]>? _limitRows;
    int _limitRowsCount;
    HashSet<long>? _todoControls;
    public DateTimeOffset UtcNow => _clock.GetUtcNow();
    public DateTimeOffset LocalNow => _clock.GetLocalNow();
    public TimeZoneInfo LocalTimeZone => _clock.LocalTimeZone;
    public long ServerOpen => _seasons.StartTime;
    /// <summary>
    /// Returns an empty array for an id with no rows.
    /// </summary>
    JsonElement[] LimitRows(long timeLimitId)
    {
        var rows = _data.Table("TimeLimitConfig");
        if (_limitRows == null || _limitRowsCount != rows.Count)
        {
            _limitRows = rows.Values.GroupBy(r => GameData.Int(r, "_iTimeLimitId")).ToDictionary(g => g.Key, g => g.ToArray());
            _limitRowsCount = rows.Count;
        }
        return _limitRows.TryGetValue(timeLimitId, out var list) ? list : [];
    }
    // Scenario windows pinned per timeLimitId; while one is set, Segments reports
    // that window instead of the configured schedule.
    internal ConcurrentDictionary<long, Window> TestWindows { get; } = new();
    // The windows of a `_iTimeLimitId` bucket around `now`: each row opens its span
    // between its bounds, either whole or per Month/Week/Day/Hour cell using the
    // `_i{Hour,Day,Week,Month}{Start,End}` offsets.
    public IReadOnlyList<Window> Segments(long timeLimitId, long now, int playbook = 101)
    {
        if (!TestWindows.IsEmpty && TestWindows.TryGetValue(timeLimitId, out var testing))
        {
            return [testing];
        }
        // Repeated returns null unless the bucket is controlled and has a chain, so such buckets
        // fall through to the configured schedule.
        if (_testing?.AlwaysOpen ?? false)
        {
            if (Repeated(timeLimitId, now) is { } repeated)
            {
                return repeated;
            }
        }
        var rows = new List<Window>();
        foreach (var row in LimitRows(timeLimitId))
        {
            var start = Bound(row, true, playbook);
            var end = Bound(row, false, playbook);
            // Bound returns 0 for an unreadable season stage, so such rows and empty or reversed
            // spans are dropped here.
            if (start <= 0 || end <= start)
            {
                continue;
            }
            var state = Text(row, "_strStateName");
            if (state.Length == 0) {
                state = "Start";
            }
            // The first unit, in Month, Week, Day, Hour order, with a positive start or end offset
            // sets the cell size; with none the row is one whole window.
            var unit = new[] { "Month", "Week", "Day", "Hour" }.FirstOrDefault(u => GameData.Int(row, "_i" + u + "Start") > 0 || GameData.Int(row, "_i" + u + "End") > 0);
            if (unit == null)
            {
                rows.Add(new(state, start, end));
                continue;
            }
            // Weeks or months per cell; for example _iWeekRefreshCount 2 gives Week cells of
            // 1209600 seconds.
            var period = unit == "Week" ? Math.Max(1, GameData.Int(row, "_iWeekRefreshCount")) : unit == "Month" ? Math.Max(1, GameData.Int(row, "_iMonthRefreshCount")) : 1;
            // Month has no fixed size; its cells step by calendar months through AddMonths and
            // MonthsBetween instead.
            var sizeLong = unit switch
            {
                "Hour" => 3600L,
                "Day" => 86400L,
                "Week" => period * 604800L,
                _ => 0
            };
            var size = sizeLong;
            var first = Ceiling(start, unit, now);
            // Index of the cell holding now, clamped to 0 before the first cell; for Day cells
            // with now 200000 seconds after first, 200000 / 86400 gives 2.
            var index = unit == "Month" ? Math.Max(0, MonthsBetween(first, now) / period) : Math.Max(0, (now - first) / size);
            var cycle = GameData.Int(row, "_iCycleCount");
            // A cycle count of 0 allows one cell; a negative count fails the limit > 0 test below,
            // so nothing is capped.
            var limit = cycle == 0 ? 1 : cycle;
            // Only the previous, current and next cells are built.
            for (var k = Math.Max(0, index - 1); k <= index + 1; k++)
            {
                if (limit > 0 && k >= limit)
                {
                    continue;
                }
                // The checked cast throws OverflowException if the month count exceeds int.
                var cell = unit == "Month" ? ToUnix(Local(first).DateTime.AddMonths(checked((int)(k * period)))) : first + k * size;
                var openAt = GameData.Int(row, "_i" + unit + "Start");
                var closeAt = GameData.Int(row, "_i" + unit + "End");
                if (closeAt <= 0)
                {
                    // Without an end offset a cell stays open for its whole size, or for 30 days
                    // per month of period.
                    closeAt = unit == "Month" ? (period * 30L * 86400) : size;
                }
                var open = cell + openAt;
                var close = cell + closeAt;
                // Cells reaching outside the row's bounds are skipped, not clipped.
                if (open >= start && close <= end && close > open)
                {
                    rows.Add(new(state, open, close, k));
                }
            }
        }
        return rows.OrderBy(w => w.Start).ThenBy(w => w.End).ToList();
    }
    // A controlled bucket repeats its chain of members in every slot, each member
    // keeping its offset from the chain's first start.
    Window[]? Repeated(long timeLimitId, long now)
    {
        if (!TodoControls().Contains(timeLimitId))
        {
            return null;
        }
        var chain = Chain(timeLimitId);
        if (chain is not { Length: > 0 })
        {
            return null;
        }
        var first = chain[0].Start;
        // Each slot gets a copy of the chain; for members 0..100 and 100..250 the span is 250, and
        // a slot at S yields S..S+100 and S+100..S+250, with Cycle set to S.
        var span = chain[^1].End - first;
        return [.. TestingSwitches.Slots(now, span, true, LocalTimeZone).SelectMany(slot => chain.Select(phase => new Window(phase.State, slot.Start + phase.Start - first, slot.Start + phase.End - first, slot.Start)))];
    }
    HashSet<long> TodoControls()
    {
        // Every time-controlled daily activity not given its own calendar
        return _todoControls ??= DailyActivityConfig.All(_data).Where(row => row.TimeCtrlId > 0 && !TestingSwitches.OwnCalendar.Contains((int)row.Id)).Select(row => row.TimeCtrlId).ToHashSet();
    }
    // The bucket's members in week-start order while each starts where the last
    // ended; an unset state name keeps the stock Start string.
    (string State, long Start, long End)[]? Chain(long timeLimitId)
    {
        var rows = LimitRows(timeLimitId).Select(row => new TimeLimitConfig(row)).ToArray();
        // One row with a non-positive week span empties the whole chain.
        if (rows.Length == 0 || rows.Any(row => row.WeekEnd <= row.WeekStart))
        {
            return [];
        }
        var chain = new List<(string State, long Start, long End)>();
        foreach (var row in rows.OrderBy(row => row.WeekStart))
        {
            // Stops at the first gap or overlap; rows 0..100, 100..200, 300..400 chain only the
            // first two.
            if (chain.Count > 0 && row.WeekStart != chain[^1].End)
            {
                break;
            }
            chain.Add((row.TrStateName is [_, ..] state ? state : "Start", row.WeekStart, row.WeekEnd));
        }
        return [.. chain];
    }
    // The window an activity reports: under a bucket the enclosing window, else the
    // next one, else the bucket's last, else a closed 0..0 stand-in; a row without a
    // bucket gets its own interval.
    public Window ResolveActivity(JsonElement row, long now, long roleCreateSeconds, int playbook)
    {
        var id = GameData.Int(row, "_iTimeLimitId");
        if (id > 0)
        {
            var window = Segments(id, now, playbook);
            // Segments is sorted by start, so this prefers the earliest enclosing window, then the
            // earliest upcoming one.
            return window.FirstOrDefault(w => w.Contains(now)) ?? window.FirstOrDefault(w => w.Start > now) ?? window.LastOrDefault() ?? new("Close", 0, 0);
        }
        // Missing tuples default to the server's opening and Forever.
        var start = TupleTime(row, "_kStartTime", ServerOpen);
        var end = TupleTime(row, "_kEndTime", Forever);
        if (_seasons.OpenContent.Enabled && _seasons.OpenContent.PerpetualWindows && end <= now && end > start)
        {
            // An ended interval repeats back to back; start 1000, end 1600, now 2500 gives 1500 /
            // 600 = 2 cycles and the window 2200..2800 with Cycle 2.
            var cyclesElapsed = (now - start) / (end - start);
            return new("Start", start + cyclesElapsed * (end - start), start + (cyclesElapsed + 1) * (end - start), cyclesElapsed);
        }
        return new("Start", start, end);
    }
    public bool IsOpen(int id, DateTimeOffset now) => Segments(id, now.ToUnixTimeSeconds(), _seasons.PlayBook).Any(w => w.Contains(now.ToUnixTimeSeconds()));
    // The current segment's window, or another window of the bucket when the clock
    // sits between two
    public bool TryWindow(int id, out DateTimeOffset start, out DateTimeOffset end)
    {
        var now = UtcNow.ToUnixTimeSeconds();
        var rows = Segments(id, now, _seasons.PlayBook);
        var window = rows.FirstOrDefault(w => w.Contains(now)) ?? rows.FirstOrDefault(w => w.Start > now) ?? rows.LastOrDefault();
        (start, end) = (DateTimeOffset.FromUnixTimeSeconds(window?.Start ?? 0), DateTimeOffset.FromUnixTimeSeconds(window?.End ?? 0));
        // False only when the bucket yields no windows; both outputs are then the Unix epoch.
        return window != null;
    }
    /// <summary>
    /// Local calendar date of the timestamp as DateOnly.DayNumber, so two times share a value
    /// exactly when they fall on the same local day.
    /// </summary>
    public long Day(long seconds) => DateOnly.FromDateTime(Local(seconds).DateTime).DayNumber;
    long TupleTime(JsonElement row, string field, long fallback)
    {
        // Missing fields, non-arrays and tuples with fewer than two items all fall back.
        if (!row.TryGetProperty(field, out var tuple) || tuple.ValueKind != JsonValueKind.Array || tuple.GetArrayLength() < 2)
        {
            return fallback;
        }
        // A non-numeric second item reads as 0.
        var seconds = (long)(GameData.Number(tuple[1]) ?? 0L);
        // The tuple reads (kind, seconds); only kind 2 is relative to the server's
        // opening.
        if (GameData.Number(tuple[0]) != 2)
        {
            return seconds;
        }
        return ServerOpen + seconds; 
    }
    // A row bound: the literal Greenwich time, else seconds after the server opened,
    // else a season stage ("epoch|stageId") start or end plus its offset, else the
    // server's opening or Forever.
    long Bound(JsonElement row, bool start, int playbook)
    {
        var side = start ? "Start" : "End";
        var absolute = GameData.Int(row, "_iGreenWich" + side);
        // A perpetual absolute window ignores its literal time and spans from the server's opening
        // to Forever.
        if (absolute > 0 && _seasons.OpenContent.PerpetualAbsoluteWindow(GameData.Int(row, "_iTimeLimitId")))
        {
            return start ? ServerOpen : Forever;
        }
        if (absolute > 0)
        {
            return absolute;
        }
        var seconds = GameData.Int(row, "_iServerOpen" + side);
        var season = Text(row, "_iSeason" + side + "StageInfo");
        // Perpetual only applies when the row sets a server-open offset on either side or a season
        // stage on this side.
        if ((seconds > 0 || season.Length > 0 || GameData.Int(row, "_iServerOpen" + (start ? "End" : "Start")) > 0) && _seasons.OpenContent.Perpetual(GameData.Int(row, "_iTimeLimitId")))
        {
            return start ? ServerOpen : Forever;
        }
        if (seconds > 0)
        {
            return ServerOpen + seconds;
        }
        if (season.Length > 0)
        {
            var parts = season.Split('|');
            if (parts.Length != 2 || !int.TryParse(parts[0], out var epoch) || !long.TryParse(parts[1], out var stageId))
            {
                // A malformed stage string yields 0, which makes Segments drop the row.
                return 0;
            }
            var stages = _seasons.Clock(playbook).StageTimeInfo.Values.OrderBy(s => s.StartTime).ToArray();
            // Stage id 0 picks the earliest stage by start time, -1 the latest, any other the
            // stage with that id.
            var stage = stageId == 0 ? stages.FirstOrDefault() : stageId == -1 ? stages.LastOrDefault() : stages.FirstOrDefault(s => s.StageId == stageId);
            if (stage == null)
            {
                return 0;
            }
            // Epoch 1 takes the stage's start; every other epoch takes its end.
            return (epoch == 1 ? stage.StartTime : stage.EndTime) + GameData.Int(row, "_iSeason" + side + "StateInfoTime");
        }
        return start ? ServerOpen : Forever;
    }
    DateTimeOffset Local(long timestamp) => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(timestamp), _clock.LocalTimeZone);
    /// <summary>
    /// The offset is looked up for that wall-clock time, and the Unspecified kind lets
    /// DateTimeOffset accept any offset.
    /// </summary>
    long ToUnix(DateTime local) => new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), _clock.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();
    // WEEK cells start on the first local Monday at or after the start; the other units
    // round up to the next local month, day or hour.
    long Ceiling(long timestamp, string unit, long now)
    {
        if (unit == "Week")
        {
            var local = Local(timestamp).DateTime;
            // ((DayOfWeek + 6) % 7) counts days since Monday; a Wednesday gives (3 + 6) % 7 = 2,
            // so local midnight two days earlier.
            var monday = ToUnix(local.Date) - ((int)local.DayOfWeek + 6) % 7 * 86400;
            // Only a timestamp exactly on that Monday midnight keeps it; any later moment moves to
            // the next Monday.
            return timestamp <= monday ? monday : monday + 604800;
        }
        var first = Local(timestamp).DateTime;
        var cursor = unit switch { "Month" => new DateTime(first.Year, first.Month, 1), "Day" => first.Date, _ => new DateTime(first.Year, first.Month, first.Day, first.Hour, 0, 0) };
        // A time already on a boundary stays; 10:30 rounds up to 11:00 for Hour cells.
        if (first > cursor)
        {
            cursor = unit switch { "Month" => cursor.AddMonths(1), "Day" => cursor.AddDays(1), _ => cursor.AddHours(1) };
        }
        return ToUnix(cursor);
    }
    /// <summary>
    /// Counts calendar month changes and ignores the day, so Jan 31 to Feb 1 gives 1.
    /// </summary>
    long MonthsBetween(long first, long second)
    {
        var left = Local(first);
        var right = Local(second);
        return (right.Year - left.Year) * 12 + right.Month - left.Month;
    }
    /// <summary>
    /// Missing or non-string values read as an empty string.
    /// </summary>
    static string Text(JsonElement row, string key) => row.TryGetProperty(key, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() ?? "" : "";
    // One opening of an activity bucket.
    public sealed record Window(string State, long Start, long End, long Cycle = 0)
    {
        /// <summary>
        /// Half-open: the End second itself is outside the window.
        /// </summary>
        public bool Contains(long seconds)
        {
            return Start <= seconds && seconds < End;
        }
    }
}
