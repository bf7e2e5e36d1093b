using System.Text.Json;
using Microsoft.Extensions.Logging;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    /// <summary>
    /// Values run from zero in declaration order, so reordering or inserting members changes their
    /// numbers.
    /// </summary>
    internal enum Kind { Guard, Commander, Boss, Courtyard }

    /// <summary>The two camps of a fixture, as <see cref="Match.Camp"/> numbers them.</summary>
    private const int Blue = 1, Red = 2;

    /// <summary>
    /// Registers a tournament: every guild enters with its standing (name, emblem and strength
    /// refreshed), placed in the tiers by strength when the season is new and by its last
    /// standing otherwise; each tier's guilds are drawn into groups of eight and paired for the
    /// first round.
    /// </summary>
    private async Task RegisterAsync(GuildLeagueCalendar.Tournament tournament)
    {
        var next = Copy(_state);
        var newSeason = next.Season != _seasons.SeasonId;
        var eligible = new HashSet<long>();
        foreach (var guild in _guilds.List())
        {
            if (!next.Guilds.TryGetValue(guild.Id, out var standing)) next.Guilds[guild.Id] = standing = new Standing();
            standing.Name = guild.Name;
            standing.Background = guild.Background;
            standing.Icon = guild.Icon;
            standing.Strength = guild.Level;
            eligible.Add(guild.Id);
        }
        Place(next, eligible, newSeason);
        var cup = new Cup
        {
            Index = tournament.Index, Init = tournament.Init,
            Windows = [tournament.Preliminary.Start, tournament.Preliminary.End, tournament.Semifinal.Start,
                tournament.Semifinal.End, tournament.Final.Start, tournament.Final.End],
        };
        foreach (var tier in Tiers)
        {
            var entrants = next.Guilds.Where(p => eligible.Contains(p.Key) && p.Value.Tier == tier)
                .OrderByDescending(p => p.Value.Strength).ThenBy(p => p.Key).Select(p => p.Key).ToList();
            for (var order = 1; order <= Groups(tier) && (order - 1) * 8 < entrants.Count; order++)
            {
                var drawn = entrants.Skip((order - 1) * 8).Take(8).ToList();
                foreach (var id in drawn) next.Guilds[id].Group = order;
                cup.Groups.Add(new Group
                {
                    Tier = tier, Order = order,
                    Pairs = [.. GuildLeagueBracket.Draw(drawn, Random.Shared).Select(p => new[] { p.Blue, p.Red })],
                });
            }
        }
        next.Cup = cup;
        next.Index = tournament.Index;
        next.Season = _seasons.SeasonId;
        await CommitAsync(next, "guild-league/register");
        _log.LogInformation("Guild league tournament {Index} registered: {Groups} groups", tournament.Index, cup.Groups.Count);
    }
}
