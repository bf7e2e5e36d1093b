using System.Collections.Concurrent;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

public sealed class TimedTodoSchedule
{
    private const int Limit = 101;

    private GameData _data;

    private ActivityClock _clock;

    private TimeProvider _time;

    private TestingSwitches? _testing;

    private readonly ConcurrentDictionary<int, (long ServerOpen, (TimeZoneInfo Zone, int Time, int TimeCtrl, int Custom) Config, long Now, Occurrence? Value)> _answers;

    internal Dictionary<int, Occurrence> TestWindows { get; }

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

    public bool IsOpen(int id) => CurrentOrNext(id)?.Contains(_clock.UtcNow.ToUnixTimeSeconds()) == true;

    public Occurrence? CurrentOrNext(int id, long? timestamp = null)
    {
        // Test windows override everything, including the testing switches and the cache.
        if (TestWindows.TryGetValue(id, out var value))
            return value;
        var num = timestamp ?? _clock.UtcNow.ToUnixTimeSeconds();
        var num2 = _clock.ServerOpen;
        if (_testing?.Opens(id) == true)
        {
            var occurrence = AlwaysOpenOccurrence(id, num);
            if (occurrence != null)
            {
                return occurrence;
            }
        }

        var value2 = (Zone: _clock.LocalTimeZone, Time: _data.Table("TimeLimitConfig").Count, TimeCtrl: _data.Table("DailyActivityConfig").Count, Custom: _data.Table("DailyActivityCustomConfig").Count);
        if (_answers.TryGetValue(id, out var value3) && value3.ServerOpen == num2)
        {
            var config = value3.Config;
            var zone = config.Zone;
            var time = config.Time;
            var timeCtrl = config.TimeCtrl;
            var custom = config.Custom;
            var zone2 = value2.Zone;
            var time2 = value2.Time;
            var timeCtrl2 = value2.TimeCtrl;
            var custom2 = value2.Custom;
            // A cached answer is reused only when server open time, time zone and the three table
            // row counts are unchanged and the query time lies between when it was computed and
            // the window end; a query earlier than the cached one recomputes.
            if (zone == zone2 && time == time2 && timeCtrl == timeCtrl2 && custom == custom2 && value3.Now <= num && num < value3.Value!.End)
            {
                return value3.Value;
            }
        }

        var occurrence2 = Compute(id, num);
        if (occurrence2 != null)
        {
            // Null results are never cached, so an activity with no upcoming window is recomputed
            // on every call.
            _answers[id] = (num2, value2, num, occurrence2);
        }

        return occurrence2;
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
            // Segments sharing a cycle are joined into one span from the earliest start to the
            // latest end, and the first span not yet ended is returned.
            return _clock.Segments(daily.TimeCtrlId, at, Limit).GroupBy((ActivityClock.Window w) => w.Cycle).Select(delegate (IGrouping<long, ActivityClock.Window> run)
            {
                long start = run.Min((ActivityClock.Window w) => w.Start);
                long end = run.Max((ActivityClock.Window w) => w.End);
                return new Occurrence(start, end);
            }).OrderBy((Occurrence w) => w.Start)
                .FirstOrDefault((Occurrence w) => w.End > at);
        }

        var time = daily.Time;
        long hours;
        long num;
        if (time != null && time.Length >= 2)
        {
            hours = time[0];
            num = time[1];
        }
        else
        {
            return null;
        }

        var startMinute = hours / 100 * 60 + hours % 100;
        var num2 = num / 100 * 60 + num % 100;
        // An end at or before the start wraps past midnight, so the length is positive, e.g. 2200
        // to 0100 is 180 minutes.
        if (num2 <= startMinute)
        {
            num2 += 1440L;
        }

        var (num3, num4) = TestingSwitches.Slots(at, (num2 - startMinute) * 60, false, _time.LocalTimeZone).FirstOrDefault();
        // No slot ending after the given time gives null, and the caller then falls back to the
        // normal schedule.
        if (num4 <= at)
        {
            return null;
        }

        return new Occurrence(num3, num4);
    }

    private Occurrence? Compute(int id, long now)
    {
        JsonElement value;
        if (_data.Row("DailyActivityConfig", id) is { } value2)
        {
            value = value2;
        }
        else
        {
            return null;
        }

        var date = Local(now).Date;
        var array = _data.Table("DailyActivityCustomConfig").Values.ToArray();
        // With no custom rows DefaultIfEmpty yields 0, so the highest opened week is 0.
        var num = (int)array.Select((JsonElement r) => GameData.Int(r, "_iOpenedWeek")).DefaultIfEmpty().Max();
        var date2 = Local(_clock.ServerOpen).Date;
        var weekStart = Monday(date2);
        // Today is always a candidate; each time-limit or time-control segment still open adds its
        // local start date, clamped to now.
        var set = new HashSet<DateTime> { date };
        string[] array2 = ["_iTimeLimitId", "_iTimeCtrlId"];
        foreach (var path in array2)
        {
            var id2 = GameData.Int(value, path);
            if (id2 <= 0)
            {
                continue;
            }

            var array3 = _clock.Segments(id2, now, Limit);
            foreach (var window in array3.Where((ActivityClock.Window w) => w.End > now))
            {
                set.Add(Local(Math.Max(now, window.Start)).Date);
            }
        }

        Occurrence? result = null;
        foreach (var item in set)
        {
            // Scans from the day before each candidate date, so a window that started yesterday
            // and crosses midnight is still found, through eight days ahead to cover a full weekly
            // cycle.
            var limit = item.AddDays(8.0);
            // For custom-scheduled activities the scan is stretched to the end of the highest
            // configured opened week, so a week far from now is still reachable.
            if (GameData.Int(value, "_iIsCustome") != 0L && weekStart.AddDays((num + 1) * 7) > limit)
            {
                limit = weekStart.AddDays((num + 1) * 7);
            }

            for (var day = item.AddDays(-1.0); day <= limit; day = day.AddDays(1.0))
            {
                IEnumerable<Occurrence> source;
                if (CustomWeek(value, day, date2, weekStart, array) is { } value3)
                {
                    var selected = value3;
                    source = CustomWindows(selected, id, day);
                }
                else if (GameData.Int(value, "_iTimeCtrlId") is var num2 && num2 > 0)
                {
                    // Segments are fetched around local noon, merged where they touch or overlap,
                    // and kept only if they start on the scanned day, so one segment is not
                    // counted on two days.
                    source = from w in Merge(from w in _clock.Segments(num2, ToUnix(day.AddHours(12.0)), Limit)
                                             select new Occurrence(w.Start, w.End))
                             where Local(w.Start).Date == day
                             select w;
                }
                else
                {
                    source = WeeklyWindows(value, day);
                }

                foreach (var candidate in source)
                {
                    IEnumerable<Occurrence> enumerable = [candidate];
                    var limitId = GameData.Int(value, "_iTimeLimitId");
                    if (limitId > 0)
                    {
                        var array4 = _clock.Segments(limitId, candidate.Start, Limit);
                        // The candidate is clipped to each time-limit segment; empty or reversed
                        // intersections are dropped below.
                        enumerable = from w in array4
                                     select new Occurrence(Math.Max(candidate.Start, w.Start), Math.Min(candidate.End, w.End));
                    }

                    foreach (var item2 in enumerable)
                    {
                        // The earliest-starting window that has not yet ended wins, so an open
                        // window beats any later one.
                        if (item2.Start < item2.End && item2.End > now && (result == null || item2.Start < result.Start))
                        {
                            result = item2;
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
            // Week numbers count from 1 at the Monday on or before server opening; days before
            // that Monday also count as week 1.
            var num = Math.Max(1L, (int)((Monday(day) - firstMonday).Days / 7) + 1);
            // The weekday flag is chosen from the server opening day, not from the day being
            // scanned.
            string flag = Weekday(opening) switch
            {
                1 => "_iIsMonday",
                2 => "_iIsTuesday",
                3 => "_iIsWednesday",
                4 => "_iIsThursday",
                5 => "_iIsFriday",
                6 => "_iIsSaturday",
                _ => "_iIsSunday",
            };
            var value = customRows.FirstOrDefault((JsonElement r) => GameData.Int(r, "_iOpenedWeek") == num && GameData.Int(r, flag) == 1);
            // A custom row only applies when it carries a _kWeeklyOpenActivity array; otherwise
            // the weekly or time-control schedule is used.
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("_kWeeklyOpenActivity", out var value2) && value2.ValueKind == JsonValueKind.Array)
            {
                return value;
            }
        }

        return null;
    }

    private IEnumerable<Occurrence> CustomWindows(JsonElement selected, int id, DateTime day)
    {
        foreach (var item in selected.GetProperty("_kWeeklyOpenActivity").EnumerateArray())
        {
            // Each entry is [weekday, activity id, start HHMM, end HHMM]; shorter or non-array
            // entries are skipped.
            if (item.ValueKind == JsonValueKind.Array && item.GetArrayLength() >= 4 && GameData.Number(item[1]) == (double)id && GameData.Number(item[0]) == (double)Weekday(day))
            {
                yield return At(day, (int)(GameData.Number(item[2]) ?? 0.0), (int)(GameData.Number(item[3]) ?? 0.0));
            }
        }
    }

    private IEnumerable<Occurrence> WeeklyWindows(JsonElement row, DateTime day)
    {
        JsonElement value;
        if (row.TryGetProperty("_kDay", out var value2) && value2.ValueKind == JsonValueKind.Array && row.TryGetProperty("_kTime", out value) && value.ValueKind == JsonValueKind.Array)
        {
            if (value.GetArrayLength() < 2)
            {
                yield break;
            }

            var startTime = (int)(GameData.Number(value[0]) ?? 0.0);
            var endTime = (int)(GameData.Number(value[1]) ?? 0.0);
            foreach (var item in value2.EnumerateArray())
            {
                var num = GameData.Number(item);
                if (num.HasValue)
                {
                    var num2 = num.Value;
                    // Folds any configured day number into 1..7 so 0 reads as Sunday and 8 as
                    // Monday, e.g. 0 gives ((-1)%7+7)%7+1 = 7; the double +7 keeps C#'s negative
                    // remainder in range.
                    if ((((int)num2 - 1) % 7 + 7) % 7 + 1 == Weekday(day))
                    {
                        yield return At(day, startTime, endTime);
                    }
                }
            }
        }
    }

    private Occurrence At(DateTime day, int start, int end)
    {
        // Times are HHMM integers, so 1930 becomes 19*60+30 = 1170 minutes after local midnight.
        var dateTime = day.AddMinutes(start / 100 * 60 + start % 100);
        var dateTime2 = day.AddMinutes(end / 100 * 60 + end % 100);
        // An end at or before the start means the window runs past midnight, e.g. 2200 to 0200
        // ends on the next day; equal times give a full 24 hours.
        if (dateTime2 <= dateTime)
        {
            dateTime2 = dateTime2.AddDays(1.0);
        }

        return new Occurrence(ToUnix(dateTime), ToUnix(dateTime2));
    }

    private static IEnumerable<Occurrence> Merge(IEnumerable<Occurrence> windows)
    {
        Occurrence? accumulator = null;
        // Sorting first lets a single pass merge overlaps; windows that only touch (start equals
        // end) are joined too.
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
    /// The offset is taken for the local wall-clock time itself, so windows on a daylight-saving
    /// change day get that day's offset rather than the current one.
    /// </summary>
    private long ToUnix(DateTime local) => new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), _time.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();

    /// <summary>
    /// Maps DayOfWeek to 1 = Monday through 7 = Sunday, e.g. Sunday (0) gives (0+6)%7+1 = 7 and
    /// Monday (1) gives 1.
    /// </summary>
    private static int Weekday(DateTime day) => ((int)day.DayOfWeek + 6) % 7 + 1;

    private static DateTime Monday(DateTime day) => day.Date.AddDays(1 - Weekday(day));

}
