/*
 * Works out when guild league tournaments run, as Unix-second windows in the time provider's local
 * zone. Layout builds a fixed opening run of tournaments from per-week custom activity rows
 * counted from the Monday of the server-open week. Steady then repeats one registration and three
 * rounds every fourteen days from an anchor after that opening run. From joins the two sequences,
 * and Current, Next and Info read it to find the tournament in progress or the next one. The
 * opening run is cached in _memo and rebuilt only when the server-open time or the custom table's
 * row count changes.
 */
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

public sealed class GuildLeagueCalendar(GameData data, ActivityClock clock, TimeProvider time)
{
    private readonly GameData _data = data;
    private readonly ActivityClock _clock = clock;
    private readonly TimeProvider _time = time;
    /// <summary>
    /// Cached Layout result, keyed on the server-open second and the DailyActivityCustomConfig row
    /// count it was built from.
    /// </summary>
    private (long At, int Catalog, Tournament[] Prefix, DateTime Anchor)? _memo;

    public int RegistrationActivity => Activity(0, 129);

    public int[] RoundActivities => [Activity(1, 109), Activity(2, 110), Activity(3, 111)];

    private int Activity(int slot, int fallback)
    {
        // Reads the activity id from a GuildSettingConfig row named by the slot, and falls back to
        // the given id when the row, its _kValue or a numeric value is missing.
        if (_data.Table("GuildSettingConfig").TryGetValue($"GuildLeagueActivityID{slot}", out var row) &&
            row.TryGetProperty("_kValue", out var value) && GameData.Number(value) is { } number)
        {
            return (int)number;
        }
        return fallback;
    }

    public Tournament? Current(long now)
    {
        Tournament? current = null;
        // Starts fifteen days back so a tournament whose registration began up to that long ago is
        // still listed; the result is the last one whose Init is not after now, or null if none
        // is.
        foreach (var t in From(now - 1_209_600 - 86_400))
        {
            if (t.Init > now) break;
            current = t;
        }
        return current;
    }

    /// <summary>
    /// First throws InvalidOperationException when no listed tournament starts after now, which can
    /// happen only when Steady is null.
    /// </summary>
    public Tournament Next(long now) => From(now).First(t => t.Init > now);

    /// <summary>
    /// Lists tournaments whose final ends after from, in order, with the opening run first; when a
    /// steady schedule exists the sequence never ends, so callers must stop it themselves.
    /// </summary>
    public IEnumerable<Tournament> From(long from)
    {
        var (prefix, anchor) = Layout();
        foreach (var t in prefix)
            if (t.Final.End > from) yield return t;

        var steady = Steady();
        if (steady is null) yield break;
        var anchorUnix = ToUnix(anchor);
        // Steps back one cycle so that a cycle starting before from but still running is kept; for
        // example, 30 days after the anchor gives 2,592,000 / 1,209,600 = 2, minus 1, so k = 1
        // (anchor + 14 days), and Max clamps times before the anchor to 0.
        var k = Math.Max(0L, (from - anchorUnix) / 1_209_600 - 1);
        for (; ; k++)
        {
            // The index counts from k rather than from the loop, so a tournament has the same
            // index whatever from is passed.
            var instance = Build(prefix.Length + (int)k + 1, anchor.AddDays(14 * k), steady.Value);
            if (instance.Final.End > from) yield return instance;
        }
    }

    public Romsg.LeagueActivityInfo Info(long now)
    {
        var current = Current(now);
        var next = Next(now);
        var status = new Romsg.LeagueActivityInfo
        {
            NextPreliminaryTime = next.Preliminary.Start
        };
        if (current is null)
        {
            status.EStatus = Romsg.GuildLeagueStatus.NotOpen;
            status.StartTime = next.Preliminary.Start;
            status.EndTime = next.Preliminary.End;
            status.PreliminaryTime = next.Preliminary.Start;
            status.SemiFinalTime = next.Semifinal.Start;
            status.FinalTime = next.Final.Start;
            status.PreliminaryEndTime = next.Preliminary.End;
            status.SemiFinalEndTime = next.Semifinal.End;
            status.FinalEndTime = next.Final.End;
            return status;
        }

        status.Index = current.Index;
        status.InitTime = current.Init;
        status.PreliminaryTime = current.Preliminary.Start;
        status.PreliminaryEndTime = current.Preliminary.End;
        status.SemiFinalTime = current.Semifinal.Start;
        status.SemiFinalEndTime = current.Semifinal.End;
        status.FinalTime = current.Final.Start;
        status.FinalEndTime = current.Final.End;
        status.EStatus = Status(current, now);
        // In Init the start and end times point at the coming preliminary, and in Reward they
        // point at the next tournament's preliminary.
        var window = status.EStatus switch
        {
            Romsg.GuildLeagueStatus.FightOne or Romsg.GuildLeagueStatus.Init => current.Preliminary,
            Romsg.GuildLeagueStatus.FightTwo => current.Semifinal,
            Romsg.GuildLeagueStatus.FightThree => current.Final,
            _ => next.Preliminary
        };
        status.StartTime = window.Start;
        status.EndTime = window.End;
        status.Open = window.Contains(now);
        return status;
    }

    /// <summary>
    /// Times between two rounds count as the later round, so FightTwo covers the gap after the
    /// preliminary ends and before the semifinal starts.
    /// </summary>
    public static Romsg.GuildLeagueStatus Status(Tournament t, long now) =>
        now < t.Preliminary.Start ? Romsg.GuildLeagueStatus.Init :
        now < t.Preliminary.End ? Romsg.GuildLeagueStatus.FightOne :
        now < t.Semifinal.End ? Romsg.GuildLeagueStatus.FightTwo :
        now < t.Final.End ? Romsg.GuildLeagueStatus.FightThree : Romsg.GuildLeagueStatus.Reward;

    /// <summary>
    /// Gives 1, 2 or 3 only while now is inside that round's window, and 0 at any other time,
    /// including the gaps between rounds.
    /// </summary>
    public static int OpenRound(Tournament t, long now) =>
        t.Preliminary.Contains(now) ? 1 : t.Semifinal.Contains(now) ? 2 : t.Final.Contains(now) ? 3 : 0;

    private (Tournament[] Prefix, DateTime Anchor) Layout()
    {
        var now = _clock.ServerOpen;
        var rows = _data.Table("DailyActivityCustomConfig").Count;
        if (_memo is { } memo && memo.At == now && memo.Catalog == rows)
            return (memo.Prefix, memo.Anchor);

        var local = Local(now);
        var start = local.Date;
        var registration = Monday(start);

        // With an empty table, highest is 0, so no weeks are read and the anchor is the Monday of
        // the server-open week.
        var values = _data.Table("DailyActivityCustomConfig").Values.ToArray();
        var highest = (int)values.Select(r => GameData.Int(r, "_iOpenedWeek")).DefaultIfEmpty(0).Max();
        // The weekday of the server-open date picks which flag column a week's row must have set
        // to 1.
        var column = Weekday(start) switch
        {
            1 => "_iIsMonday",
            2 => "_iIsTuesday",
            3 => "_iIsWednesday",
            4 => "_iIsThursday",
            5 => "_iIsFriday",
            6 => "_iIsSaturday",
            _ => "_iIsSunday"
        };
        var ids = new[] { RegistrationActivity }.Concat(RoundActivities).ToArray();
        var entries = new List<(int Activity, Window Window)>();
        for (var week = 1; week <= highest; week++)
        {
            // When no row matches, FirstOrDefault gives a default JsonElement whose ValueKind is
            // Undefined, and the check below skips that week.
            var row = values.FirstOrDefault(r =>
                GameData.Int(r, "_iOpenedWeek") == week && GameData.Int(r, column) == 1);
            if (row.ValueKind != JsonValueKind.Object ||
                !row.TryGetProperty("_kWeeklyOpenActivity", out var entriesJson) ||
                entriesJson.ValueKind != JsonValueKind.Array)
                continue;
            foreach (var pair in entriesJson.EnumerateArray())
            {
                if (pair.ValueKind != JsonValueKind.Array || pair.GetArrayLength() < 4) continue;
                var id = (int)(GameData.Number(pair[1]) ?? 0);
                if (!ids.Contains(id)) continue;
                // Each entry is [day, activity, start, end]; for example, week 2 with day 3 gives
                // registration + 7 + 2 days, the Wednesday of the second week.
                var d = registration.AddDays((week - 1) * 7 + (int)(GameData.Number(pair[0]) ?? 1) - 1);
                entries.Add((id, At(d, (int)(GameData.Number(pair[2]) ?? 0), (int)(GameData.Number(pair[3]) ?? 0))));
            }
        }

        var built = new List<Tournament>();
        long? init = null;
        Window? preliminary = null;
        Window? semifinal = null;
        // Runs through entries in start order: a registration starts a new tournament, and a
        // preliminary resets the semifinal. A semifinal needs a preliminary, and a final emits the
        // tournament only when both rounds are set.
        foreach (var (activity, window) in entries.OrderBy(e => e.Window.Start))
        {
            if (activity == ids[0])
            {
                init = window.Start;
                preliminary = semifinal = null;
            }
            else if (activity == ids[1])
            {
                preliminary = window;
                semifinal = null;
            }
            else if (activity == ids[2] && preliminary is not null)
            {
                semifinal = window;
            }
            else if (activity == ids[3] && preliminary is not null && semifinal is not null)
            {
                // With no registration seen, Init is 05:03 local on the preliminary's date, and
                // Min keeps Init no later than the preliminary start.
                var tournamentInit = init ?? ToUnix(Local(preliminary.Start).Date.AddMinutes(5 * 60 + 3));
                built.Add(new Tournament(built.Count + 1, Math.Min(tournamentInit, preliminary.Start),
                    preliminary, semifinal, window));
                init = null;
                semifinal = preliminary = null;
            }
        }
        // The steady cycles begin highest weeks after the registration Monday.
        var anchored = registration.AddDays(highest * 7);
        _memo = (now, rows, built.ToArray(), anchored);
        return (_memo.Value.Prefix, anchored);
    }

    private (
        (int day, int start, int end) Registration,
        (int day, int start, int end)[] Rounds)? Steady()
    {
        // Returns null unless all four activities have a DailyActivityConfig schedule, and From
        // then lists only the opening run.
        if (Schedule(RegistrationActivity) is not { } r) return null;
        var rounds = RoundActivities.Select(Schedule).ToArray();
        if (rounds.Any(x => x is null)) return null;
        return (r, rounds.Select(x => x!.Value).ToArray());
    }

    private Tournament Build(int index, DateTime cycleStart,
        ((int day, int start, int end) Registration, (int day, int start, int end)[] Rounds) s)
    {
        // Places each activity on cycleStart plus its day minus one, so day 1 falls on the cycle
        // start itself.
        Window Day((int day, int start, int end) r) => At(cycleStart.AddDays(r.day - 1), r.start, r.end);
        return new Tournament(index, Day(s.Registration).Start, Day(s.Rounds[0]), Day(s.Rounds[1]),
            Day(s.Rounds[2]));
    }

    private Window At(DateTime day, int start, int end)
    {
        // Times are HHMM integers; for example, 1930 gives 19 * 60 + 30 = 1170 minutes after
        // midnight.
        var from = day.AddMinutes(start / 100 * 60 + start % 100);
        var to = day.AddMinutes(end / 100 * 60 + end % 100);
        // An end at or before the start falls on the next day, so 2300 to 0100 spans midnight.
        if (to <= from) to = to.AddDays(1);
        return new Window(ToUnix(from), ToUnix(to));
    }

    private DateTimeOffset Local(long seconds) =>
        TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(seconds), _time.LocalTimeZone);

    /// <summary>
    /// Reads the DateTime as wall-clock time in the provider's zone and uses that zone's offset at
    /// that moment.
    /// </summary>
    private long ToUnix(DateTime local) =>
        new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified),
            _time.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();

    /// <summary>
    /// Maps Monday to 1 through Sunday to 7; Sunday's DayOfWeek of 0 gives (0 + 6) % 7 + 1 = 7.
    /// </summary>
    private static int Weekday(DateTime day) => ((int)day.DayOfWeek + 6) % 7 + 1;

    private static DateTime Monday(DateTime day) => day.Date.AddDays(1 - Weekday(day));

    private (int day, int start, int end)? Schedule(int id)
    {
        if (_data.Row("DailyActivityConfig", id) is not { } row ||
            !row.TryGetProperty("_kDay", out var days) || days.ValueKind != JsonValueKind.Array || days.GetArrayLength() == 0 ||
            !row.TryGetProperty("_kTime", out var time) || time.ValueKind != JsonValueKind.Array || time.GetArrayLength() < 2)
            return null;
        // Only the first _kDay entry is used, and missing numbers default to day 1 and time 0000.
        return ((int)(GameData.Number(days[0]) ?? 1), (int)(GameData.Number(time[0]) ?? 0), (int)(GameData.Number(time[1]) ?? 0));
    }

    public sealed record Window(long Start, long End)
    {
        /// <summary>
        /// Half-open, so a window's End second already counts as outside it.
        /// </summary>
        public bool Contains(long seconds) => Start <= seconds && seconds < End;
    }

    public sealed record Tournament(int Index, long Init, Window Preliminary, Window Semifinal, Window Final)
    {
        /// <summary>
        /// Any round other than 1 or 2 returns the final.
        /// </summary>
        public Window Round(int round) => round switch
        {
            1 => Preliminary,
            2 => Semifinal,
            _ => Final
        };
    }
}
