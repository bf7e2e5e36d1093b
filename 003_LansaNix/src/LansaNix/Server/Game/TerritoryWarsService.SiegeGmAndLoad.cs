/*
 * Runs game-master siege test commands and sets up players as they load into a siege battle room.
 * SiegeGmAsync handles one action per call. Some actions only change in-memory test overrides,
 * while others settle runs, shorten preparation, or write a finished earlier battle into saved
 * state. All of this happens while the service gate and a staged-state handle are held, and
 * cleanup runs in the finally block. EnterAsync runs when a session enters an instance: it removes
 * non-members, marks the player as loaded, sends the room's initial data and moves the player to a
 * side-specific map point.
 */
using System.Globalization;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    internal async Task<string> SiegeGmAsync(string[] args)
    {
        // "seed" needs exactly four arguments (action, city, attack guild, defense guild), and
        // every other action needs exactly one. "state" has no case in the switch, so it only
        // publishes and reports.
        var seed = args.Length == 4 && args[0].Equals("seed", StringComparison.OrdinalIgnoreCase);
        if (!seed && (args.Length != 1 || args[0].ToLowerInvariant() is not ("open" or "close" or "state" or "prepare" or "objects")))
            throw new ArgumentException("open|close|state|prepare|objects|seed <city> <attackGuild> <defenseGuild>");
        // A bad guild number throws FormatException here, before the gate is entered; actions
        // other than seed pass an empty guild list.
        long[] guilds = seed ? [long.Parse(args[2], CultureInfo.InvariantCulture), long.Parse(args[3], CultureInfo.InvariantCulture)] : [];
        using var owner = await EnterGateAsync("territory/siege gm", null, guilds, includeParticipants: true);
        using var frozen = StageState();
        try
        {
            switch (args[0].ToLowerInvariant())
            {
                case "open":
                    var window = SiegeWindow();
                    // If the current siege window is 1000-2000 and now is 1500, the test start is
                    // 1000; outside any window it is the current time.
                    _siegeTestStart = window?.Contains(_clock.Now) == true ? window.Start : _clock.Now;
                    _siegeTestOpen = true;
                    break;
                case "close":
                    var closed = SiegeWindow();
                    // With the same window at 1500 the override lasts until 2000; otherwise it
                    // lasts until one unit past now.
                    _siegeTestClosedUntil = closed?.Contains(_clock.Now) == true ? closed.End : _clock.Now + 1;
                    _siegeTestOpen = false;
                    // The keys are copied to an array before settling, so the awaited settle calls
                    // never run while SiegeRuns is being enumerated. Each run's Defense guild is
                    // passed to SiegeSettleAsync.
                    foreach (var id in state.SiegeRuns.Where(x => !x.Value.Settled).Select(x => x.Key).ToArray())
                        await SiegeSettleAsync(id, state.SiegeRuns[id].Defense);
                    break;
                case "prepare":
                    // End the preparation stage immediately.
                    foreach (var run in state.SiegeRuns.Values.Where(r => !r.Settled && r.Stage == 0))
                        run.PrepareEnd = Math.Max(run.Start, _clock.Now);
                    await SaveAsync(state);
                    // Apply the new stage now instead of waiting for the minute tick.
                    var live = _siegeBattles.Values.Where(b => !b.Room.Closed).ToList();
                    foreach (var battle in live)
                    {
                        await SiegeAdvanceStageAsync(battle);
                        await SiegeUnitsClockAsync(battle);
                    }
                    break;
                case "objects":
                    // Returns early, so nothing is published, but the finally block still runs.
                    // Only living archers are counted. Other objects are listed by key, and only
                    // when their NPC config exists with NoSelected equal to 0.
                    return string.Join("; ", _siegeBattles.Values.Where(b => !b.Room.Closed).Select(b =>
                        $"room {b.Room.Id} stage {b.State.Stage}, archers {b.Objects.Values.Count(o => o.Template.NpcId == SiegeArcherNpc && !o.Dead)}: " +
                        string.Join(", ", b.Objects.Where(o => o.Value.Template.NpcId != SiegeArcherNpc &&
                            NPCConfig.Get(_data, o.Value.Template.NpcId) is { } config && config.NoSelected == 0L)
                            .OrderBy(o => o.Key).Select(o =>
                            $"{o.Key}={o.Value.Template.NpcId}#{o.Value.Uid} {(o.Value.Dead ? "dead" : $"{o.Value.Hp}/{o.Value.Template.MaxHp}")}{(o.Value.March is { } m ? m.Arrived ? " arrived" : m.Halted ? " held" : " marching" : "")}")) +
                            (b.State.Refresh.Count > 0 ? "; back: " + string.Join(", ", b.State.Refresh.Select(p =>
                                $"{p.Key} in {Math.Max(0, p.Value[1] - _clock.Now * MsPerSecond) / MsPerSecond}s")) : "")));
                case "seed":
                    var city = int.Parse(args[1], CultureInfo.InvariantCulture);
                    var zone = SiegeZone(city);
                    var left = long.Parse(args[2], CultureInfo.InvariantCulture);
                    var right = long.Parse(args[3], CultureInfo.InvariantCulture);
                    if (zone == 0)
                        throw new ArgumentException($"no siege zone for city {city}");
                    if (left == right || _guildStore.Get(left) == null || _guildStore.Get(right) == null)
                        throw new ArgumentException("two different existing guilds");
                    // Zones of type 1 get round 3, and all other zones get round 2.
                    var round = ZoneType(zone) == 1 ? 3 : 2;
                    // The defense guild becomes the zone owner and the winner of a settled battle.
                    // The attacking guild is recorded with a score of 1.
                    state.Owners[zone] = right;
                    state.Battles[BattleKey(round, zone)] = new BattleState
                    {
                        Zone = zone,
                        Round = round,
                        Settled = true,
                        Winner = right,
                        Guilds = [left, right],
                        Scores = new() { [left] = 1 },
                    };
                    await SaveAsync(state);
                    break;
            }
            await PublishSiegeIfChangedAsync();
            var current = SiegeWindow();
            return $"Siege TEST AID: {SiegeActivityState(current)}; window {current?.Start ?? 0}-{current?.End ?? 0}; cities {_data.Table("SiegeConfig").Count}. Override is in memory only.";
        }
        finally
        {
            // Runs on every path, including the objects return and any exception, and flushes
            // activity after the handles are released.
            frozen.Dispose();
            _gate.Release();
            owner?.Dispose();
            await FlushActivityAsync();
        }
    }

    public async Task EnterAsync(GameSession s)
    {
        // Only sessions whose instance is their own siege room are handled.
        if (s.SiegeBattle is not { } battle || s.InstanceId != battle.Room.Id)
            return;
        if (!SiegeMember(s, battle))
        {
            // Players who don't belong to this siege are sent out of the room.
            await _instances.LeaveAsync(s);
            return;
        }
        // The loaded flag is saved before any room data is sent.
        var player = battle.State.Players[s.Role.Id];
        player.Loaded = true;
        await SaveAsync(state);
        await Send(s, 30401, SiegeBaseInfo(battle));
        await SendSiegeObjectsAsync(s, battle);
        SiegeTrack(battle, [player.Id]);
        await SendCommandBoardAsync(s);
        await SiegePlayerStatisticsAsync(battle, [player.Id]);
        // Defenders use map point 73 and everyone else uses 75. No teleport happens if the map or
        // the point is missing.
        if (_maps.Map(SiegeScene)?.Points.GetValueOrDefault(player.Guild == battle.State.Defense ? 73 : 75) is { } point)
            await _scene.TeleportInMapAsync(s, point);
    }
}
