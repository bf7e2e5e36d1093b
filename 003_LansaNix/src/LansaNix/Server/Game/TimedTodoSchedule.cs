/*
 * Works out, for a daily activity id, the span of Unix seconds in which it is open now or next
 * opens. It reads the game config tables and uses the local time zone. CurrentOrNext is the entry
 * point: fixed test windows win, then testing switches give a slot based only on duration, then a
 * cached answer for the id, and only then does Compute scan days of weekly, custom-week or
 * time-control windows and clip them by time-limit segments. Cached answers live in a concurrent
 * dictionary and are recomputed when the server open time, zone or table row counts change, or
 * when the queried moment falls outside what they were computed for.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

public sealed class TimedTodoSchedule
{
    /// <summary>
    /// Passed as the third argument to every ActivityClock.Segments call in this class.
    /// </summary>
    private const int Limit = 101;

    private GameData _data;

    private ActivityClock _clock;

    private TimeProvider _time;

    private TestingSwitches? _testing;

    /// <summary>
    /// Cache per id holding the server open time and config snapshot (zone plus three table row
    /// counts) the answer was computed under, the moment it was computed for, and the result; only
    /// non-null results are stored.
    /// </summary>
    private readonly ConcurrentDictionary<int, (long ServerOpen, (TimeZoneInfo Zone, int Time, int TimeCtrl, int Custom) Config, long Now, Occurrence? Value)> _answers;

    /// <summary>
    /// Fixed windows per id that CurrentOrNext returns before any testing switch, cache or config
    /// lookup.
    /// </summary>
    internal Dictionary<int, Occurrence> TestWindows { get; }

    /// <summary>
    /// Half-open span of Unix seconds: a window [100, 200) contains 199 but not 200.
    /// </summary>
    public sealed record Occurrence(long Start, long End)
    {
        public bool Contains(long seconds) => Start <= seconds && seconds < End;
    }

    public TimedTodoSchedule(GameData data, ActivityClock clock, TimeProvider time, TestingSwitches? testing = null)
    {
        _data = data;
        _clock = clock;
        _time = time;
        _testing = testing;
        TestWindows = [];
        _answers = new();
    }

    public bool TestingOpens(int id) => _testing?.Opens(id) == true;

    /// <summary>
    /// Open means the returned window has already started and not yet ended; a null result counts
    /// as closed.
    /// </summary>
    public bool IsOpen(int id) => CurrentOrNext(id)?.Contains(_clock.UtcNow.ToUnixTimeSeconds()) == true;

    public Occurrence? CurrentOrNext(int id, long? timestamp = null)
    {
        if (TestWindows.TryGetValue(id, out var testWindow))
            return testWindow;
        var at = timestamp ?? _clock.UtcNow.ToUnixTimeSeconds();
        var serverOpen = _clock.ServerOpen;
        if (_testing?.Opens(id) == true)
        {
            var occurrence = AlwaysOpenOccurrence(id, at);
            if (occurrence != null)
            {
                return occurrence;
            }
        }

        // Table row counts act as a cheap change check: adding or removing a row in any of the
        // three tables invalidates cached answers, while edits that keep the counts the same do
        // not.
        var current = (Zone: _clock.LocalTimeZone, Time: _data.Table("TimeLimitConfig").Count, TimeCtrl: _data.Table("DailyActivityConfig").Count, Custom: _data.Table("DailyActivityCustomConfig").Count);
        if (_answers.TryGetValue(id, out var cached) && cached.ServerOpen == serverOpen)
        {
            // A cached window is reused only for moments from the one it was computed at up to its
            // End, so an earlier moment or one after the window closed is recomputed; Value is
            // non-null here because only non-null results are stored.
            if (cached.Config.Zone == current.Zone && cached.Config.Time == current.Time && cached.Config.TimeCtrl == current.TimeCtrl && cached.Config.Custom == current.Custom && cached.Now <= at && at < cached.Value!.End)
            {
                return cached.Value;
            }
        }

        var computed = Compute(id, at);
        if (computed != null)
        {
            _answers[id] = (serverOpen, current, at, computed);
        }

        return computed;
    }

    private Occurrence? AlwaysOpenOccurrence(int id, long at)
    {
        DailyActivityConfig daily;
        if (DailyActivityConfig.Get(_data, id) is { } value)
        {
            daily = value;
        }
        else
        {
            return null;
        }

        if (daily.TimeCtrlId > 0)
        {
            // Segments of one cycle are fused into one span from the earliest start to the latest
            // end, and the first span by start that has not ended at at is returned.
            return _clock.Segments(daily.TimeCtrlId, at, Limit).GroupBy((ActivityClock.Window w) => w.Cycle).Select(delegate (IGrouping<long, ActivityClock.Window> run)
            {
                long start = run.Min((ActivityClock.Window w) => w.Start);
                long end = run.Max((ActivityClock.Window w) => w.End);
                return new Occurrence(start, end);
            }).OrderBy((Occurrence w) => w.Start)
                .FirstOrDefault((Occurrence w) => w.End > at);
        }

        var time = daily.Time;
        long startHhmm;
        long endHhmm;
        if (time != null && time.Length >= 2)
        {
            startHhmm = time[0];
            endHhmm = time[1];
        }
        else
        {
            return null;
        }

        // HHMM becomes minutes, so 2200 gives 1320 and 130 gives 90; an end not after the start
        // wraps past midnight, so 2200–0130 lasts 1530 − 1320 = 210 minutes.
        var startMinute = startHhmm / 100 * 60 + startHhmm % 100;
        var endMinute = endHhmm / 100 * 60 + endHhmm % 100;
        if (endMinute <= startMinute)
        {
            endMinute += 1440L;
        }

        // Only the duration in seconds (12600 in that example) is passed on, and placement comes
        // from TestingSwitches.Slots; with no slot, the default (0, 0) tuple fails the end check
        // below.
        var (slotStart, slotEnd) = TestingSwitches.Slots(at, (endMinute - startMinute) * 60, false, _time.LocalTimeZone).FirstOrDefault();
        if (slotEnd <= at)
        {
            return null;
        }

        return new Occurrence(slotStart, slotEnd);
    }

    private Occurrence? Compute(int id, long now)
    {
        JsonElement row;
        if (_data.Row("DailyActivityConfig", id) is { } found)
        {
            row = found;
        }
        else
        {
            return null;
        }

        var today = Local(now).Date;
        var customRows = _data.Table("DailyActivityCustomConfig").Values.ToArray();
        // Highest custom week number in the table, or 0 when the table is empty.
        var lastOpenedWeek = (int)customRows.Select((JsonElement r) => GameData.Int(r, "_iOpenedWeek")).DefaultIfEmpty().Max();
        var openingDay = Local(_clock.ServerOpen).Date;
        var weekStart = Monday(openingDay);
        // Search start dates are today plus the local date where each unfinished time-limit or
        // time-control segment starts, or today if that segment has already begun.
        var dates = new HashSet<DateTime> { today };
        string[] idFields = ["_iTimeLimitId", "_iTimeCtrlId"];
        foreach (var path in idFields)
        {
            var segmentId = GameData.Int(row, path);
            if (segmentId <= 0)
            {
                continue;
            }

            var segments = _clock.Segments(segmentId, now, Limit);
            foreach (var window in segments.Where((ActivityClock.Window w) => w.End > now))
            {
                dates.Add(Local(Math.Max(now, window.Start)).Date);
            }
        }

        Occurrence? result = null;
        foreach (var candidateDate in dates)
        {
            // Each start date is scanned from the day before, so a window that began yesterday and
            // crosses midnight is seen, through eight days later; custom rows push the end out to
            // the end of the last configured custom week.
            var limit = candidateDate.AddDays(8.0);
            if (GameData.Int(row, "_iIsCustome") != 0L && weekStart.AddDays((lastOpenedWeek + 1) * 7) > limit)
            {
                limit = weekStart.AddDays((lastOpenedWeek + 1) * 7);
            }

            for (var day = candidateDate.AddDays(-1.0); day <= limit; day = day.AddDays(1.0))
            {
                IEnumerable<Occurrence> source;
                // Window source per day: a matching custom-week row wins, then the time-control
                // segments, then the row's own weekday and time lists.
                if (CustomWeek(row, day, openingDay, weekStart, customRows) is { } selected)
                {
                    source = CustomWindows(selected, id, day);
                }
                else if (GameData.Int(row, "_iTimeCtrlId") is var timeCtrlId && timeCtrlId > 0)
                {
                    // Segments fetched around local noon of the day are merged and kept only if
                    // they start on that day, so neighbouring days do not both yield the same
                    // segment.
                    source = from w in Merge(from w in _clock.Segments(timeCtrlId, ToUnix(day.AddHours(12.0)), Limit)
                                             select new Occurrence(w.Start, w.End))
                             where Local(w.Start).Date == day
                             select w;
                }
                else
                {
                    source = WeeklyWindows(row, day);
                }

                foreach (var candidate in source)
                {
                    IEnumerable<Occurrence> clipped = [candidate];
                    var limitId = GameData.Int(row, "_iTimeLimitId");
                    if (limitId > 0)
                    {
                        // With a time limit, each candidate is cut to its overlap with each limit
                        // segment; pairs that do not overlap give empty windows, and the check
                        // below drops them.
                        var limitSegments = _clock.Segments(limitId, candidate.Start, Limit);
                        clipped = from w in limitSegments
                                     select new Occurrence(Math.Max(candidate.Start, w.Start), Math.Min(candidate.End, w.End));
                    }

                    foreach (var window in clipped)
                    {
                        // Keeps the unfinished window with the earliest start, so a window already
                        // in progress beats any later one; scanning the same day from several
                        // start dates only repeats candidates.
                        if (window.Start < window.End && window.End > now && (result == null || window.Start < result.Start))
                        {
                            result = window;
                        }
                    }
                }
            }
        }

        return result;
    }

    private JsonElement? CustomWeek(JsonElement row, DateTime day, DateTime opening, DateTime firstMonday, JsonElement[] customRows)
    {
        if (GameData.Int(row, "_iIsCustome") != 0L)
        {
            // Weeks are counted from the Monday of the opening week, starting at 1: a day in the
            // week starting two Mondays later gives 14 / 7 + 1 = 3, and earlier days clamp to 1.
            var week = Math.Max(1L, (int)((Monday(day) - firstMonday).Days / 7) + 1);
            // The weekday flag is chosen by the weekday of server opening, not by the day being
            // checked.
            string weekdayField = Weekday(opening) switch
            {
                1 => "_iIsMonday",
                2 => "_iIsTuesday",
                3 => "_iIsWednesday",
                4 => "_iIsThursday",
                5 => "_iIsFriday",
                6 => "_iIsSaturday",
                _ => "_iIsSunday",
            };
            var customRow = customRows.FirstOrDefault((JsonElement r) => GameData.Int(r, "_iOpenedWeek") == week && GameData.Int(r, weekdayField) == 1);
            // No match yields a default JsonElement whose kind is Undefined, so the Object check
            // also covers the case where no row is found.
            if (customRow.ValueKind == JsonValueKind.Object && customRow.TryGetProperty("_kWeeklyOpenActivity", out var weekly) && weekly.ValueKind == JsonValueKind.Array)
            {
                return customRow;
            }
        }

        return null;
    }

    private IEnumerable<Occurrence> CustomWindows(JsonElement selected, int id, DateTime day)
    {
        foreach (var entry in selected.GetProperty("_kWeeklyOpenActivity").EnumerateArray())
        {
            // Each entry is an array of at least four numbers: weekday (1 = Monday), activity id,
            // start HHMM and end HHMM; missing times become 0.
            if (entry.ValueKind == JsonValueKind.Array && entry.GetArrayLength() >= 4 && GameData.Number(entry[1]) == (double)id && GameData.Number(entry[0]) == (double)Weekday(day))
            {
                yield return At(day, (int)(GameData.Number(entry[2]) ?? 0.0), (int)(GameData.Number(entry[3]) ?? 0.0));
            }
        }
    }

    private IEnumerable<Occurrence> WeeklyWindows(JsonElement row, DateTime day)
    {
        JsonElement times;
        if (row.TryGetProperty("_kDay", out var days) && days.ValueKind == JsonValueKind.Array && row.TryGetProperty("_kTime", out times) && times.ValueKind == JsonValueKind.Array)
        {
            if (times.GetArrayLength() < 2)
            {
                yield break;
            }

            var startTime = (int)(GameData.Number(times[0]) ?? 0.0);
            var endTime = (int)(GameData.Number(times[1]) ?? 0.0);
            foreach (var dayEntry in days.EnumerateArray())
            {
                var number = GameData.Number(dayEntry);
                if (number.HasValue)
                {
                    var dayNumber = number.Value;
                    // Day numbers are folded into 1–7 with a non-negative modulo: 8 becomes 1 and
                    // 0 becomes 7, which is Sunday.
                    if ((((int)dayNumber - 1) % 7 + 7) % 7 + 1 == Weekday(day))
                    {
                        yield return At(day, startTime, endTime);
                    }
                }
            }
        }
    }

    private Occurrence At(DateTime day, int start, int end)
    {
        // HHMM becomes minutes past local midnight; an end not after the start moves to the next
        // day, so 2230–0100 runs 150 minutes.
        var startTime = day.AddMinutes(start / 100 * 60 + start % 100);
        var endTime = day.AddMinutes(end / 100 * 60 + end % 100);
        if (endTime <= startTime)
        {
            endTime = endTime.AddDays(1.0);
        }

        return new Occurrence(ToUnix(startTime), ToUnix(endTime));
    }

    private static IEnumerable<Occurrence> Merge(IEnumerable<Occurrence> windows)
    {
        Occurrence? accumulator = null;
        // Sorted by start, windows that overlap or touch are joined: [10,20), [20,30) and [40,50)
        // yield [10,30) and [40,50).
        foreach (var window in windows.OrderBy((Occurrence w) => w.Start))
        {
            if (accumulator == null)
            {
                accumulator = window;
            }
            else if (window.Start <= accumulator.End)
            {
                accumulator = accumulator with
                {
                    End = Math.Max(accumulator.End, window.End)
                };
            }
            else
            {
                yield return accumulator;
                accumulator = window;
            }
        }

        if (accumulator != null)
        {
            yield return accumulator;
        }
    }

    private DateTimeOffset Local(long seconds) => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(seconds), _time.LocalTimeZone);

    /// <summary>
    /// Reads the wall-clock time as belonging to the local zone, using that zone's offset at that
    /// time.
    /// </summary>
    private long ToUnix(DateTime local) => new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), _time.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();

    /// <summary>
    /// Monday is 1 through Sunday 7; DayOfWeek.Sunday (0) maps to (0 + 6) % 7 + 1 = 7.
    /// </summary>
    private static int Weekday(DateTime day) => ((int)day.DayOfWeek + 6) % 7 + 1;

    /// <summary>
    /// Goes back Weekday − 1 days, so a Sunday (7) moves back six days.
    /// </summary>
    private static DateTime Monday(DateTime day) => day.Date.AddDays(1 - Weekday(day));

}
