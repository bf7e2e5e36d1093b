using LansaNix.Server.Game;

namespace LansaNix.Tests.Server.Game.World;

public sealed class GuildLeagueBracketTests
{
    [Fact]
    public void A_short_group_is_drawn_once_each_with_red_slots_emptying_first()
    {
        long[] guilds = [11, 12, 13, 14, 15];
        // A fixed seed makes the draw repeatable. Five guilds take eight slots, which gives four
        // pairs.
        var pairs = GuildLeagueBracket.Draw(guilds, new Random(7));
        Assert.Equal(4, pairs.Length);
        // Every guild is placed exactly once; the three missing entrants leave red slots empty.
        Assert.Equal(guilds.Order(), pairs.SelectMany(p => new[] { p.Blue, p.Red }).Where(id => id != 0).Order());
        Assert.All(pairs, p => Assert.NotEqual(0, p.Blue));
        // Blue slots fill first: four guilds take the blue slots, one takes a red slot, and three
        // red slots stay empty.
        Assert.Equal(3, pairs.Count(p => p.Red == 0));
    }

    [Fact]
    public void Places_follow_round_wins_and_promotion_wins_an_overlap()
    {
        Assert.Equal(1, GuildLeagueBracket.Place(7));
        Assert.Equal(8, GuildLeagueBracket.Place(-3));
        // Round 2 lies in both the up and the down range. Promotion wins while an upper group
        // exists; without one the result is Down.
        Assert.Equal(Romsg.GuildLeagueRankLift.Up, GuildLeagueBracket.Lift(2, up: 2, down: 7, hasUpper: true, hasLower: true));
        Assert.Equal(Romsg.GuildLeagueRankLift.Down, GuildLeagueBracket.Lift(2, up: 2, down: 7, hasUpper: false, hasLower: true));
    }
}
