/*
 * Turns finished guild league matches into recorded outcomes and replay reports, then pays out
 * personal mail rewards and guild auctions for each outcome. CloseRoundsAsync advances the cup one
 * round at a time once a round's end time has passed. It ends and commits that round's matches,
 * then fills in outcomes for bracket pairs no match produced. RewardPendingAsync later scans every
 * outcome and runs RewardAsync and AuctionAsync for those whose Rewarded or AuctionDone flag is
 * still false. Each shown state change edits a Copy of _state and hands it to CommitAsync.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using Google.Protobuf;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    /// <summary>
    /// Pairs title type ids with the fighter stat each is judged on; main only switches which id
    /// the Score and GetFlags entries use, and the other six entries are the same either way.
    /// </summary>
    static IEnumerable<(int Type, Func<Fighter, long> Value)> Titles(bool main) =>
    [
        (1014, f => f.Kills),
        main ? (1015, f => f.Score) : (1016, f => f.Score),
        main ? (1017, f => f.GetFlags) : (1018, f => f.GetFlags),
        (1019, f => f.Damage),
        (1020, f => f.Taken),
        (1021, f => f.Heal),
        (1022, f => f.Assists),
        (1023, f => f.Revives),
    ];

    async Task CommitMatchAsync(Match m)
    {
        var next = Copy(_state);
        var group = next.Cup?.Index == m.Index
            ? next.Cup.Groups.FirstOrDefault(g => g.Tier == m.Tier && g.Order == m.Order)
            : null;
        // A match from another cup index, with no matching group, or whose round and pair already
        // has an outcome is only marked committed, so a repeated call never adds a second outcome
        // for the same slot.
        if (group is null || group.Outcomes.Any(o => o.Round == m.Round && o.Pair == m.Pair))
        {
            m.Committed = true;
            return;
        }

        var outcome = new Outcome
        {
            Round = m.Round, Pair = m.Pair, Blue = m.Blue, Red = m.Red,
            Winner = m.Winner,
            BluePoints = m.Points[m.Blue], RedPoints = m.Points[m.Red],
            Time = m.EndedAt, Report = m.Key,
        };
        // Fighters from the main and sub instances are merged by role into rows of [guild, total
        // score]; a role seen in both gets the two scores added, and the guild from the first one
        // seen.
        foreach (var f in m.Main.Fighters.Values.Concat(m.Sub.Fighters.Values))
        {
            if (!outcome.Players.TryGetValue(f.Role, out var row))
                row = outcome.Players[f.Role] = [f.Guild, 0];
            row[1] += f.Score;
        }
        group.Outcomes.Add(outcome);
        var history = History(m, group, outcome);
        next.Reports.Add(new Report
        {
            Id = m.Key,
            Time = m.EndedAt,
            Guilds = [m.Blue, m.Red],
            History = history.ToByteArray(),
        });
        Prune(next);
        // Committed is set only after CommitAsync returns, so if the commit throws, the match
        // stays uncommitted and CloseRoundsAsync picks it up again.
        await CommitAsync(next, "match");
        m.Committed = true;
        var totals = outcome.Players.ToDictionary(p => p.Key, p => p.Value[1]);
        // Each hook runs in its own try block, so one failing hook is logged and neither stops the
        // others nor the result notice.
        foreach (var hook in MatchCommitted)
        {
            try { hook(m.Round, totals); }
            catch (Exception ex) { _log.LogError(ex, "Guild League match hook failed for {Match}", m.Key); }
        }
        await SendAllAsync(Present(m), ResultNotify, new Romsg.GuildLeagueDungeonResultNtf { History = history });
    }

    Romsg.GuildLeagueHistory History(Match m, Group group, Outcome outcome)
    {
        var history = new Romsg.GuildLeagueHistory
        {
            ResultId = m.Key,
            OwnerId = "",
            ResultInfo = new()
            {
                RankType = m.Tier,
                BlueGuild = Dungeon(m.Blue, group, -1, true),
                RedGuild = Dungeon(m.Red, group, -1, true),
                Result = outcome.Winner == m.Blue ? 0 : 1,
                Time = outcome.Time,
                CurStage = m.Round,
            },
        };
        foreach (var (role, stats) in Boards(m))
            history.DungeonRolesInfo[role] = stats;
        return history;
    }

    /// <summary>
    /// Keeps, for each guild, its newest keep reports by Time; a report survives if it is among the
    /// newest for either of its guilds. With keep 2 and guild A in reports at times 1, 2 and 3, the
    /// time 1 report is dropped unless it is also among the two newest for its other guild.
    /// </summary>
    void Prune(LeagueState next)
    {
        var keep = (int)Setting("GuildLeagueHistoryReportNum", GuildHold);
        var kept = new HashSet<Report>();
        foreach (var guild in next.Reports.SelectMany(r => r.Guilds).Distinct())
            foreach (var report in next.Reports.Where(r => r.Guilds.Contains(guild))
                         .OrderByDescending(r => r.Time).Take(keep))
                kept.Add(report);
        next.Reports.RemoveAll(r => !kept.Contains(r));
    }

    async Task CloseRoundsAsync(long now)
    {
        // Settles at most one round per pass and never beyond round 3; the loop stops at the first
        // round whose end time is still ahead of now.
        while (_state.Cup is { Settled: false, SettledRound: < 3 } cup)
        {
            var round = cup.SettledRound + 1;
            if (now < cup.Round(round).End)
                break;
            // Unfinished matches are ended before the commit pass, so CommitMatchAsync records
            // their final points and winner.
            foreach (var m in _matches.Values.Where(m => m.Index == cup.Index && m.Round == round && !m.Ended).ToArray())
                End(m, now);
            foreach (var m in _matches.Values.Where(m => m.Index == cup.Index && m.Round == round && !m.Committed).ToArray())
                await CommitMatchAsync(m);

            var next = Copy(_state);
            var committed = next.Cup!;
            foreach (var group in committed.Groups)
            {
                // Pairings are rebuilt from the preliminary seeding and standings up to the
                // previous round, so pair index i matches the Pair stored by played matches.
                var pairs = GuildLeagueBracket.Pairs(Preliminary(group), Scores(group, round - 1), round);
                for (var i = 0; i < pairs.Length; i++)
                {
                    if (group.Outcomes.Any(o => o.Round == round && o.Pair == i))
                        continue;
                    var blue = pairs[i].Blue;
                    var red = pairs[i].Red;
                    // Pairs with no played outcome are settled in blue's favour unless blue is 0,
                    // in which case red wins. They are marked Rewarded and AuctionDone, so
                    // RewardPendingAsync never pays for them.
                    var winner = blue == 0 ? red : blue;
                    group.Outcomes.Add(new Outcome
                    {
                        Round = round,
                        Pair = i,
                        Blue = blue,
                        Red = red,
                        Winner = winner,
                        Time = committed.Round(round).End,
                        Rewarded = true,
                        AuctionDone = true,
                    });
                }
            }
            committed.SettledRound = round;
            await CommitAsync(next, "round");
        }
    }

    async Task RewardPendingAsync()
    {
        var cup = _state.Cup;
        if (cup is null)
            return;
        foreach (var group in cup.Groups)
            foreach (var outcome in group.Outcomes.ToArray())
            {
                if (!outcome.Rewarded)
                    await RewardAsync(cup.Index, group, outcome);
                if (!outcome.AuctionDone)
                    await AuctionAsync(cup.Index, group, outcome);
            }
    }

    static string OutcomeKey(int index, Group group, Outcome o) =>
        MatchKey(index, o.Round, group.Tier, group.Order, o.Pair);

    /// <summary>
    /// Locates the given outcome inside a fresh copy by tier, order, round and pair; Single throws
    /// if that slot is missing or appears twice.
    /// </summary>
    Outcome Find(LeagueState next, Group group, Outcome outcome) =>
        next.Cup!.Groups.Single(g => g.Tier == group.Tier && g.Order == group.Order)
            .Outcomes.Single(o => o.Round == outcome.Round && o.Pair == outcome.Pair);

    async Task RewardAsync(int index, Group group, Outcome outcome)
    {
        var key = OutcomeKey(index, group, outcome);
        var need = Setting("GuildLeaguePersonAwardNeedScore", 20L);
        var awards = new Dictionary<long, List<MailService.Attachment>>();
        // When Rank gives no row for the tier, no one is mailed, but the outcome is still marked
        // Rewarded below.
        if (Rank(group.Tier) is { } tier)
            foreach (var (role, row) in outcome.Players)
                if (row[1] >= need && _roles.Get(role) is not null)
                {
                    var awardGroup = GameData.Int(tier, row[0] == outcome.Winner ? "_iPersonAwardID" : "_iPersonLoseAwardID");
                    var attachments = Award(awardGroup);
                    if (attachments.Count > 0)
                        awards[role] = attachments;
                }
        var next = Copy(_state);
        Find(next, group, outcome).Rewarded = true;
        var template = (int)Setting("GuildLeagueJoinAwardMailID", 1038);
        // Recipients stay locked while the Rewarded flag, the queued mails and the economy source
        // are written in one CommitAsync call.
        using (await _mail.LockRecipientsAsync(awards.Keys))
            await CommitAsync(next, "rewards", tx =>
            {
                foreach (var (role, attachments) in awards)
                    _mail.QueueTemplateLocked(role, $"guild-league:{key}:{role}", template, attachments, tx);
                var source = AwardSource(awards, "guild-league-award:" + key);
                if (source is not null)
                    tx.WithEventEconomy(source);
            });
        // Notices go out after the commit and outside the lock; a failed notice is only logged,
        // since the mail is already stored.
        foreach (var role in awards.Keys)
        {
            try
            {
                await _mail.NotifyRecipientAsync(role);
            }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Guild League reward mail notice deferred for {Role}", role);
            }
        }
    }

    async Task AuctionAsync(int index, Group group, Outcome outcome)
    {
        var key = OutcomeKey(index, group, outcome);
        var guildNeed = Setting("GuildLeagueAuctionAwardNeedScore", 1_000L);
        var personalNeed = Setting("GuildLeagueAuctionNeedScore", 20L);
        var countNeed = Setting("GuildLeagueAuctionNeedNum", 20L);
        var refused = new List<long>();
        // Guild id 0 is skipped, so a bye yields at most one auction.
        foreach (var guild in new[] { outcome.Blue, outcome.Red }.Where(g => g > 0))
        {
            var value = guild == outcome.Blue ? outcome.BluePoints : outcome.RedPoints;
            var roles = outcome.Players.Where(p => p.Value[0] == guild && p.Value[1] >= personalNeed)
                .Select(p => p.Key).ToArray();
            // An auction needs both guild points of at least guildNeed and enough qualifying
            // members. A guild with 1200 points but only 15 members at 20 or more points, against
            // a countNeed of 20, gets no auction, and each of its existing roles receives the
            // failure mail.
            if (value >= guildNeed && roles.Length >= countNeed)
            {
                var result = await _auctions.PublishGuildLeagueAsync(key, guild, group.Tier, guild == outcome.Winner, roles);
                // A refused publish is only logged; the outcome is still marked AuctionDone below.
                if (result != (int)Romsg.AuctionResult.Ok)
                    _log.LogWarning("Guild League auction {Key} for guild {Guild} refused: {Result}", key, guild, result);
            }
            else
                refused.AddRange(outcome.Players.Where(p => p.Value[0] == guild).Select(p => p.Key)
                    .Where(role => _roles.Get(role) is not null));
        }
        var next = Copy(_state);
        Find(next, group, outcome).AuctionDone = true;
        var template = (int)Setting("GuildLeagueJoinAwardFailedMailID", 1124);
        using (await _mail.LockRecipientsAsync(refused))
            await CommitAsync(next, "auctions", tx =>
            {
                foreach (var role in refused)
                    _mail.QueueTemplateLocked(role, $"guild-league:{key}:no-auction:{role}", template, [], tx,
                        guildNeed, countNeed);
            });
        foreach (var role in refused)
            try { await _mail.NotifyRecipientAsync(role); }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Guild League auction mail notice deferred for {Role}", role);
            }
    }

    List<MailService.Attachment> Award(long groupId)
    {
        // Only groups whose _itype is 0 are handled, and any other type yields no attachments.
        if (_data.Row("MultiverseGroupConfig", groupId) is not { } group || GameData.Int(group, "_itype") != 0)
            return [];
        // The value column for the current playbook wins, and _iValue_default is used when it
        // reads 0.
        var id = GameData.Int(group, $"_iValue_{_seasons.PlayBook}");
        if (id == 0)
            id = GameData.Int(group, "_iValue_default");
        if (_data.Row("AwardConfig", id) is not { } row)
            return [];
        // An AwardConfig row stored as an array contributes only its first element.
        var reward = row.ValueKind == JsonValueKind.Array ? row[0] : row;
        if (!reward.TryGetProperty("_kAward", out var attachments) || attachments.ValueKind != JsonValueKind.Array)
            return [];
        // Each _kAward entry must be an array of at least two numbers, with an optional third that
        // defaults to 0. Entries whose Count is not positive or whose Entry is not in ItemConfig
        // are dropped.
        return attachments.EnumerateArray().Where(a => a.ValueKind == JsonValueKind.Array && a.GetArrayLength() >= 2)
            .Select(a => new MailService.Attachment((int)GameData.Number(a[0]).GetValueOrDefault(), (int)GameData.Number(a[1]).GetValueOrDefault(),
                a.GetArrayLength() > 2 ? (int)GameData.Number(a[2]).GetValueOrDefault() : 0))
            .Where(a => a.Count > 0 && _data.Row("ItemConfig", a.Entry) is not null).ToList();
    }
}
