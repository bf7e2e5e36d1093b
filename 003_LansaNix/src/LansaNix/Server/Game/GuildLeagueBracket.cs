/*
 * Runs an eight-guild league group that plays as four pairs. Draw shuffles guilds into the
 * preliminary pairs, and Decide picks each pair's winner from a score map. Pairs rebuilds rounds
 * two and three from the preliminary pairs and the scores alone. Place, Lift, Weight and Area turn
 * scores, placings and pair positions into rank movement, round weights and a two-way split.
 */
namespace LansaNix.Server.Game;

using System;
using System.Collections.Generic;
using System.Linq;

public static class GuildLeagueBracket
{
    // The game's schedule order is 1, 3, 2, 4. Round one does not store
    // a schedule: it keeps the raw preliminary pair in every slot, while
    // later rounds already store the decided opponents.
    private static readonly int[] ScheduleSort = [1, 3, 2, 4];

    public readonly record struct Pair(long Blue, long Red);

    /// <summary>
    /// Rounds 1 to 3 weigh 4, 2 and 1; any other round weighs 0.
    /// </summary>
    public static int Weight(int round) =>
        round switch
        {
            1 => 4,
            2 => 2,
            3 => 1,
            _ => 0
        };

    /// <summary>
    /// Returns the winner first. A guild missing from scores counts as 0, and blue keeps its place
    /// on a tie or when red scores 0 or less. For example, blue 3 against red 5 returns (red,
    /// blue).
    /// </summary>
    public static (long Blue, long Red) Decide(
        Pair pair, IReadOnlyDictionary<long, int> scores)
    {
        var blue = pair.Blue;
        var red = pair.Red;

        // A bye occupies the blue slot and always advances the other side.
        if (pair.Blue == 0 && pair.Red > 0)
        {
            (blue, red) = (pair.Red, pair.Blue);
        }

        var redScore = scores.GetValueOrDefault(red);
        var blueScore = scores.GetValueOrDefault(blue);
        if (redScore > 0 && blueScore < redScore)
        {
            (blue, red) = (red, blue);
        }

        return (blue, red);
    }

    public static Pair[] Pairs(
        IReadOnlyList<Pair> preliminary,
        IReadOnlyDictionary<long, int> scores,
        int round)
    {
        // Next reads source indexes 0 to 3, so exactly four pairs are required.
        if (preliminary.Count != 4)
        {
            throw new ArgumentException(
                "A group has four preliminary pairs.");
        }
        // Round one, or any lower round, returns a copy of the draw.
        if (round <= 1)
        {
            return [.. preliminary];
        }

        var upper = Next(preliminary, scores, false);
        return round == 2 ? upper : Next(upper, scores, true);
    }

    /// <summary>
    /// Pair k of the result takes slots 2k-1 and 2k of significant, and slot 0 is unused. In round
    /// two the result is: winners of source pairs 1 and 3, losers of 1 and 3, winners of 2 and 4,
    /// then losers of 2 and 4. The final layout instead puts both winner pairs first and both loser
    /// pairs last.
    /// </summary>
    private static Pair[] Next(
        IReadOnlyList<Pair> source,
        IReadOnlyDictionary<long, int> scores,
        bool final)
    {
        var significant = new long[9];
        for (var schedule = 1; schedule <= 4; schedule++)
        {
            var index = ScheduleSort[schedule - 1];
            var (blue, red) = Decide(source[index - 1], scores);
            if (!final)
            {
                significant[schedule] = blue;
                significant[schedule + 4] = red;
            }
            else if (schedule % 2 > 0)
            {
                significant[2 * schedule - 1] = blue;
                significant[2 * schedule + 1] = red;
            }
            else
            {
                significant[2 * (schedule - 1)] = blue;
                significant[2 * schedule] = red;
            }
        }

        var ordered = new Pair[4];
        for (var schedule = 1; schedule <= 4; schedule++)
        {
            var index = ScheduleSort[schedule - 1];
            ordered[schedule - 1] = new Pair(
                significant[2 * index - 1], significant[2 * index]);
        }

        return ordered;
    }

    public static Romsg.GuildLeagueRankLift Lift(
        int place, int up, int down,
        bool hasUpper, bool hasLower)
    {
        if (place >= 1 && place <= up && hasUpper)
        {
            return Romsg.GuildLeagueRankLift.Up;
        }

        // With down 2, places 7 and 8 drop. Up is tested first, so a place inside both ranges
        // rises.
        if (place > 8 - down && hasLower)
        {
            return Romsg.GuildLeagueRankLift.Down;
        }

        return Romsg.GuildLeagueRankLift.None;
    }

    /// <summary>
    /// A score of 7 or more gives place 1, and 0 or less gives place 8; a score of 3 gives place 5.
    /// </summary>
    public static int Place(int score) =>
        8 - Math.Clamp(score, 0, 7);

    public static int Area(int pairIndex) =>
        pairIndex % 2;

    public static Pair[] Draw(IReadOnlyList<long> guilds, Random random)
    {
        var deck = guilds.ToArray();
        // The copy is shuffled, so the caller's list keeps its order.
        random.Shuffle(deck);

        var pairs = new Pair[4];
        for (var i = 0; i < 4; i++)
        {
            // Guild i faces guild i+4 of the shuffled deck. An empty seat becomes 0, and guilds
            // past the eighth are not drawn.
            pairs[i] = new Pair(
                i < deck.Length ? deck[i] : 0,
                i + 4 < deck.Length ? deck[i + 4] : 0);
        }

        return pairs;
    }
}
