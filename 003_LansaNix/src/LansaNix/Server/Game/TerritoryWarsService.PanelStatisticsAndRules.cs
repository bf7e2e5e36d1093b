using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    internal PanelView PanelSnapshot()
    {
        // The panel's requesting tick calls this on a Kestrel request thread while the
        // game loop mutates state. Refuse the unsafe overlap rather than hang the handler
        // forever (request threads are plentiful; a stuck one is one less for the game).
        if (_loop.IsWorkerActive && !_loop.IsOnLoop)
        {
            throw new InvalidOperationException("The territory map is read on the game loop.");
        }

        long now = _clock.Now;
        var current = _clock.Current;
        // Start is inclusive and End exclusive, so a battle drops off the map at its exact end
        // tick.
        var battles = state.Battles.Values
            .Where(b => !b.Settled && b.Start <= now && now < b.End)
            .Select(b => new PanelBattle(
                b.Zone,
                b.Round,
                b.Start,
                b.End,
                new Dictionary<long, long>(b.Scores),
                // Live-object truth: the active members of the zone's live room, keyed on
                // the same BattleKey. Battles without a room report none.
                _battles.GetValueOrDefault(BattleKey(b.Round, b.Zone))?.Room.ActiveMembers.Count ?? 0))
            .ToList();
        // Only the current siege window reports a climb: with no window open, every
        // city reads as idle, not mid-siege.
        var window = SiegeWindow();
        // The whole hand-arranged matrix of what is actually running, so the map stops
        // looking idle while a siege runs.
        var sieges = PanelSiegeCities.Select(city =>
        {
            var (owner, challenger) = SiegeGuilds(city);
            // The run key includes the window start, so a run left from an earlier window never
            // reports.
            var run = window is not null ? state.SiegeRuns.GetValueOrDefault(SiegeKey(city, window.Start)) : null;
            return new PanelSiegeCity(
                city,
                SiegeZone(city),
                owner,
                challenger,
                run is { Settled: false } ? run.Stage : -1,
                run?.Settled == true,
                run?.Winner ?? 0);
        }).ToList();
        // Owners and the stage list are copied for the same reason.
        return new PanelView(current, [.. _clock.Stages], now, new Dictionary<int, long>(state.Owners), battles, window is not null ? (window.Start, window.End) : null, sieges);
    }

    // Tracker overrides for the Siege-of-Dimensions counters mirror the session's LIVE
    // battle: target 200001 carries Score, 210003 Assists; anything else is -1.
    public long SiegeTrackerValue(GameSession s, int target)
    {
        // Counters read -1 unless the session is inside that battle's own room and listed as a
        // player.
        var run = s.SiegeBattle;
        return run is not null
            && s.Role is not null
            && s.InstanceId == run.Room.Id
            && run.State.Players.TryGetValue(s.Role.Id, out var participant)
            ? target switch
            {
                200001 => participant.Score,
                210003 => participant.Assists,
                _ => -1,
            }
            : -1;
    }

    // Hits record when each attacker last damaged a victim; on a kill, any OTHER fight
    // participant who dealt the victim damage within 10s counts as an assist.
    static void SiegeHit(SiegeRun battle, long attacker, long victim, long now)
        => (battle.Hits.TryGetValue(victim, out var sources) ? sources : battle.Hits[victim] = [])[attacker] = now;

    static long[] SiegeAssists(SiegeRun battle, long killer, long victim, long now)
    {
        // Remove clears the victim's hit history, so the next kill of the same victim counts only
        // fresh hits.
        if (!battle.Hits.Remove(victim, out var sources))
        {
            return [];
        }
        // The window is inclusive: a hit 10,000 ms before the kill still counts. Attackers no
        // longer in the player table are skipped, which keeps the index below from throwing.
        var assists = sources.Where(h => h.Key != killer && now - h.Value <= 10_000 && battle.State.Players.ContainsKey(h.Key)).Select(h => h.Key).ToArray();
        foreach (var a in assists)
        {
            battle.State.Players[a].Assists++;
        }
        return assists;
    }

    void SiegeTrack(SiegeRun battle, IEnumerable<long> roles)
    {
        // Stage 0 reports step 0; every later stage reports step 1.
        int step = battle.State.Stage >= 1 ? 1 : 0;
        // roles is searched again for each member, so a cheap-to-enumerate collection is expected.
        foreach (var member in battle.Room.ActiveMembers.Where(m => m.Session.Role is { } r && roles.Contains(r.Id)))
        {
            foreach (var track in SiegeTracked)
            {
                track(member.Session, SiegeScene, battle.Room.Id, step);
            }
        }
    }

    Romsg.SceneStatisticsInfo Statistics(BattleState r)
    {
        var info = new Romsg.SceneStatisticsInfo { SceneId = r.StatisticsId, DungeonId = (int)r.Scene };
        foreach (var p in r.Players.Values)
        {
            info.RoleStatistics[p.Id] = new Romsg.RoleStatisticsInfo
            {
                BaseInfo = new Romsg.StatisticsRoleBaseInfo { Id = p.Id, Area = 1, Name = p.Name, Job = p.Job, GuildId = p.Guild, RewardData = new Romsg.StatisticsAwardCheckData { PlayerLevel = p.Level, Job = p.Job } },
                TotalDamage = p.Damage,
                TotalBeDamage = p.Taken,
                TotalCure = p.Healed,
                Totalscore = p.Score,
                ExtraData =
                {
                    [(int)Romsg.StatisticsExtraType.BattleDamageCount] = new() { LongValue = p.Damage },
                    [(int)Romsg.StatisticsExtraType.BattleBeDamage] = new() { LongValue = p.Taken },
                    [(int)Romsg.StatisticsExtraType.BattleHealCount] = new() { LongValue = p.Healed },
                    [(int)Romsg.StatisticsExtraType.BattleKillEnemyCount] = new() { LongValue = p.Kills },
                    [(int)Romsg.StatisticsExtraType.FollowingWarAssistPlayerCount] = new() { LongValue = p.Assists },
                    [(int)Romsg.StatisticsExtraType.BattleTerritoryMachineKill] = new() { LongValue = p.MachineKills },
                    [(int)Romsg.StatisticsExtraType.BattleTerritoryMachineDamage] = new() { LongValue = p.MachineDamage },
                    [(int)Romsg.StatisticsExtraType.TerritoryCenterMachineCumulativeScore] = new() { LongValue = p.Score },
                },
            };
        }
        // Guild tallies carry the names and icons the ranking renders; guilds that left
        // the world are skipped rather than shown nameless.
        foreach (var guildId in r.Guilds)
        {
            // Looked up on every report, so a renamed guild shows its current name.
            if (_guildStore.Get(guildId) is { } guild)
            {
                info.GuildStatistics[guildId] = new Romsg.GuildStatisticsInfo
                {
                    GuildId = guildId,
                    GuildName = guild.Name,
                    GuildIcon = new Romsg.GuildHeadIcon { IconType = guild.Icon, BackgroundType = guild.Background },
                };
            }
        }
        return info;
    }

    Romsg.DungeonStatisticsInfoWithDungeon StatisticsReport(BattleState r)
        => new()
        {
            StatisticsId = r.StatisticsId,
            DungeonId = (int)r.Scene,
            // Client reads ms; a settled battle reports its end.
            StatisticsTime = (r.Settled ? r.End : _clock.Now) * MsPerSecond,
            SceneStatistics = { [r.StatisticsId] = Statistics(r) },
        };

    JsonElement? ResultRule(int id)
        => _data.Table("TerritoryWarResultRuleConfig").Values.Where(r => Data.GameData.Int(r, "_iRuleID") == id).Select(r => (JsonElement?)r).FirstOrDefault();

    private IReadOnlyCollection<Accounts.GuildStore.State> ApplyAuctionResultRule(WorldState next, AuctionRound round)
    {
        // Only rule type 1 acts on an auction round; a missing rule id reads as 0, and when no
        // config matches it the round is left untouched and nothing is refunded.
        int rule = _clock.RoundStage(round.Round, 16, 17, 18)?.ResultRule ?? 0;
        if (ResultRule(rule) is not { } config || Data.GameData.Int(config, "_iRuleType") != 1)
        {
            return [];
        }

        // A negative limit clamps to zero, which selects nobody and refunds every non-occupier.
        int count = (int)Math.Max(0, Data.GameData.Int(config, "_iLimitCount"));
        // Occupiers rank first, then higher bid, higher escort score, earlier time and lower guild
        // id, so ties always resolve the same way. Distinct keeps a guild's best entry, so a guild
        // bidding in several zones takes one slot.
        var selected = round.Zones.Values
            .SelectMany(zone => zone.Entries)
            .OrderByDescending(entry => entry.Occupier).ThenByDescending(BidValue).ThenByDescending(entry => entry.EscortScore).ThenBy(entry => entry.Time).ThenBy(entry => entry.GuildId)
            .Select(entry => entry.GuildId)
            .Distinct().Take(count).ToList();
        next.RuleResults[rule] = selected;
        var changed = new Dictionary<long, Accounts.GuildStore.State>();
        foreach (var zone in round.Zones.Values)
        {
            // Occupiers are never refunded, even when they miss the cut; their entries are still
            // removed below.
            foreach (var entry in zone.Entries.Where(entry => !selected.Contains(entry.GuildId) && !entry.Occupier))
            {
                // Each guild is loaded once and reused across zones, so several refunds to one
                // guild add onto the same object. Guilds no longer in the store are skipped.
                if (!changed.TryGetValue(entry.GuildId, out var guild) && _guildStore.Get(entry.GuildId) is { } stored)
                {
                    changed[stored.Id] = guild = stored;
                }
                if (guild is not null)
                {
                    // checked throws on overflow instead of wrapping the balance. Legacy entries
                    // return to Materials, the rest to AuctionMaterials.
                    if (entry.Legacy) guild.Materials = checked(guild.Materials + entry.Amount);
                    else guild.AuctionMaterials = checked(guild.AuctionMaterials + entry.Amount);
                }
            }
            // Removal runs after the refund loop for this zone, so every losing entry has been
            // refunded before it is dropped.
            zone.Entries.RemoveAll(entry => !selected.Contains(entry.GuildId));
        }
        return changed.Values;
    }

    async Task ApplyBattleResultRulesAsync()
    {
        // Evaluate each battle-result rule once, after its stage has ended and every
        // battle of its round has settled.
        foreach (var stage in _clock.Stages.Where(s => s.Type is (int)Romsg.TerritoryWarStageType.PointWarType or (int)Romsg.TerritoryWarStageType.CapitalWarType or (int)Romsg.TerritoryWarStageType.SiegeWarType && s.EndTime <= _clock.Now))
        {
            // A stored result makes the rule run once; only rule type 2 is a battle-result rule.
            if (state.RuleResults.ContainsKey(stage.ResultRule) || ResultRule(stage.ResultRule) is not { } rule || Data.GameData.Int(rule, "_iRuleType") != 2)
            {
                continue;
            }
            var battles = state.Battles.Values.Where(b => b.Round == stage.Round).ToArray();
            // Waits while any battle of the round is unsettled and retries on a later call. A
            // round with no battles at all yields an empty result.
            if (battles.Any(b => !b.Settled)) continue;
            // Guilds rank by their summed score over the battles they won, ties to the lower id.
            // For example, wins scoring 300 and 200 give 500, which beats a single win of 450.
            var selected = battles
                .Where(b => b.Winner > 0)
                .GroupBy(b => b.Winner)
                .OrderByDescending(g => g.Sum(b => b.Scores.GetValueOrDefault(g.Key)))
                .ThenBy(g => g.Key)
                .Take((int)Math.Max(0, Data.GameData.Int(rule, "_iLimitCount")))
                .Select(g => g.Key)
                .ToList();
            state.RuleResults[stage.ResultRule] = selected;
            // Saves after each rule so a stored result survives even if a later rule fails.
            await SaveAsync(state);
        }
    }

    public long GuildWarPoints(GameSession s)
        // Session-visible cumulative war points: the guild's score aggregated over all
        // its battle rooms, so the Occupation Guild tab moves with the scoreboards.
        => OwnId(s) is > 0 and var guild
            ? state.Battles.Values.Sum(b => b.Scores.GetValueOrDefault(guild))
            : 0;
}
