using System.Text.Json;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

// Exploration note drops: a daily restricted roll whose rate rises to the
// catch-up rate after a number of days into the season, picking a note item
// from the activity constants.
internal sealed class ExplorationNoteDrops
{
    public ExplorationNoteDrops(GameData data, SeasonService seasons, TimeProvider clock,
        Func<GameSession, bool> open)
    {
        this.data = data; this.seasons = seasons; this.clock = clock; this.open = open;
    }

    GameData data;
    SeasonService seasons;
    TimeProvider clock;
    Func<GameSession, bool> open;
    internal Func<int, int> Draw { get; set; } = Random.Shared.Next;

    // An activity constant; missing reads as 0.
    int Value(string key) =>
        data.Table("ActivityConstant").TryGetValue(key, out var c) ? (int)(GameData.Number(c) ?? 0) : 0;

    /// The current day in the season's zone, starting at 5:00.
    internal (long Start, long End) Day()
    {
        var now = System.TimeZoneInfo.ConvertTime(clock.GetUtcNow(), seasons.Zone).DateTime;
        // Shifting back 5 hours before taking the date makes times between midnight and 5:00
        // belong to the previous day.
        DateTime day = now.AddHours(-5).Date.AddHours(5);
        return (seasons.Unix(day), seasons.Unix(day.AddDays(1)));
    }

    // The remaining daily drops; a stored count from an earlier day resets to
    // the maximum.
    internal RestrictInfo Remaining(GameSession s)
    {
        if (s.Restrictions is null || !open(s)) return null;
        var limit = Value("ExploreNoteDropRestrict");
        if (RestrictConfig.Get(data, limit) is not { RecoverType: 1, MaxRestrictNum: > 0 } r) return null;
        var (start, end) = Day();
        var row = s.Restrictions.RestrictCount.GetValueOrDefault(limit);
        // A stored row from an earlier day, or none, reads as a full allowance; a stored count is
        // clamped into 0 to the maximum.
        var count = row?.LastRecoverTime == start ? Math.Clamp(row.Count, 0, r.MaxRestrictNum) : r.MaxRestrictNum;
        return new RestrictInfo { Id = limit, Count = count, LimitCount = r.MaxRestrictNum,
            HistoryUseCount = r.MaxRestrictNum - count, LastRecoverTime = start, NextRecoverTime = end };
    }

    // The roll: a drop needs a remaining count and a hit against the rate in
    // ten-thousandths; the note is an even pick over the configured notes.
    internal Roll Choose(GameSession s)
    {
        if (Remaining(s) is not { Count: > 0 } r) return null;
        var catchUp = Value("ExploreCatchUpDays");
        // Day 1 is the season's start date; a catch-up of 3 switches rates from the third calendar
        // day on, using midnight days rather than the 5:00 day.
        var elapsed = (TimeZoneInfo.ConvertTime(clock.GetUtcNow(), seasons.Zone).Date - seasons.Start.Date).Days + 1;
        var rate = Value(catchUp > 0 && elapsed >= catchUp ? "ExploreCatchUpOptions" : "ExploreBaseOptions");
        // Rates outside 1 to 10000 never drop; Draw returns 0 to 9999, so 10000 always hits.
        if (rate <= 0 || rate > 10000 || Draw(10000) >= rate) return null;
        if (!data.Table("ActivityConstant").TryGetValue("ExploreNotes", out var notes)
            || notes.ValueKind != JsonValueKind.Array || notes.GetArrayLength() == 0) return null;
        // Non-numeric or missing note entries read as 0 and are rejected below.
        var item = (int)(GameData.Number(notes[Draw(notes.GetArrayLength())]) ?? 0);
        if (item <= 0 || ItemConfig.Get(data, item) is null) return null;
        // The roll carries the day start so a spend after the 5:00 rollover is refused.
        return new Roll(item, r.LastRecoverTime);
    }

    internal sealed record Roll(int Item, long DayStart);

    // The spend: one daily drop, only for a roll of the current day.
    internal RestrictInfo Spend(GameSession s, Roll roll)
    {
        // Remaining is rebuilt from stored counts, so a count spent here only persists if the
        // caller stores the returned info.
        if (roll is null || Remaining(s) is not { Count: > 0 } r || r.LastRecoverTime != roll.DayStart) return null;
        r.Count--; r.HistoryUseCount++;
        return r;
    }
}
