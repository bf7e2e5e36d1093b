using Google.Protobuf;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Tests.Server.Game.Social;

public sealed class PersonalPopularityTests
{
    private sealed class Clock(DateTimeOffset now) : TimeProvider
    {
        public override DateTimeOffset GetUtcNow() => now;
        public override TimeZoneInfo LocalTimeZone => TimeZoneInfo.Utc;
    }

    [Fact]
    public void The_weekly_popularity_resets_at_monday_five_and_the_lifetime_count_stays()
    {
        // Monday 03:00 still belongs to the week that began the Monday before at 05:00.
        var week = PersonalService.WeekStartMs(new Clock(new(2026, 3, 9, 3, 0, 0, TimeSpan.Zero)));
        Assert.Equal(new DateTimeOffset(2026, 3, 2, 5, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds(), week);
        var stored = new DBPopularityStar { Popularity = 40, PopularityWeekly = 7, UpdateTime = week - 1 }.ToByteArray();
        var star = PersonalService.Popularity(stored, week);
        Assert.Equal((40, 0), (star.Popularity, star.PopularityWeekly));
        // A record updated in this week keeps its weekly count.
        Assert.Equal(7, PersonalService.Popularity(stored, week - 1).PopularityWeekly);
    }
}
