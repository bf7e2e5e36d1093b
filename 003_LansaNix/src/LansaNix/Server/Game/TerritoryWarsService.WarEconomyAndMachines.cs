/*
 * Tracks siege and territory-war machines (cannons and vehicles) and turns war changes into
 * economy records. WarsEconomy compares wallet holdings before and after a change and builds one
 * economy mutation from the differences. The machine methods keep the _cannons and _vehicles
 * registries in step with room props and guild records. Each teardown path claims a machine with
 * TryRemove before ejecting its crew, ending repairs and notifying guilds. Damage and kill tallies
 * are written to a fighter's participant record only while holding the territory gate.
 */
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Maps;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// Returns null when nothing changed, so callers can skip recording an empty event; overflow in
    /// any sum throws rather than wrapping, because every addition is checked.
    /// </summary>
    private EventEconomyMutation? WarsEconomy(WorldState before, WorldState after, IReadOnlyList<GuildStore.State> oldGuilds, IReadOnlyList<GuildStore.State> newGuilds,
        string kind, string sourceKey, GameSession? actor = null,
        IReadOnlyList<(WorldState State, string Prefix)>? beforeArchives = null,
        IReadOnlyList<(WorldState State, string Prefix)>? afterArchives = null)
    {
        // Wallets are collected into one map per side: active war state, any archived states under
        // their own prefixes, then guild stores.
        var old = WarsHoldings(before, "active/");
        var next = WarsHoldings(after, "active/");
        foreach (var (state, prefix) in beforeArchives ?? [])
            foreach (var wallet in WarsHoldings(state, prefix))
                old.Add(wallet.Key, wallet.Value);
        foreach (var (state, prefix) in afterArchives ?? [])
            foreach (var wallet in WarsHoldings(state, prefix))
                next.Add(wallet.Key, wallet.Value);
        foreach (var wallet in GuildHoldings(oldGuilds))
            old.Add(wallet.Key, wallet.Value);
        foreach (var wallet in GuildHoldings(newGuilds))
            next.Add(wallet.Key, wallet.Value);
        // A key's delta is new minus old, with a missing side counted as zero; for example, old 10
        // and new 4 gives -6, and a key present only after, at 6, gives +6.
        var ledger = old.Keys.Concat(next.Keys).Distinct().Select(key => (Key: key, Delta: checked(next.GetValueOrDefault(key) - old.GetValueOrDefault(key))))
            .Where(x => x.Delta != 0).ToArray();
        if (ledger.Length == 0) return null;
        // Per-owner deltas sum one owner's changes for an asset across all locations and drop any
        // that net to zero.
        var deltas = ledger.GroupBy(x => (x.Key.Owner, x.Key.Asset)).Select(g => new EventEconomyOwnerDelta(g.Key.Owner, g.Key.Asset, g.Aggregate(0L, (n, x) => checked(n + x.Delta)))).Where(x => x.Delta != 0).ToArray();
        // Net deltas per asset span all owners, so a transfer of 6 from one owner to another nets
        // to 0 and lands in neither quantity list below.
        var nets = ledger.GroupBy(x => x.Key.Asset).Select(g => (Asset: g.Key, Delta: g.Aggregate(0L, (n, x) => checked(n + x.Delta)))).ToArray();
        var catalog = EventEconomy.Catalog(_data);
        // Assets whose net fell go into the first quantity list as positive amounts and assets
        // whose net rose go into the second; with no acting session the record is attributed to
        // "realm" with role 0.
        return new(catalog, Guid.NewGuid().ToString("N"), actor?.Account ?? "realm", actor?.Role?.Id ?? 0, $"event/territory-{kind}", sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            [.. nets.Where(x => x.Delta < 0).Select(x => new EconomyQuantity(x.Asset, -x.Delta))], [.. nets.Where(x => x.Delta > 0).Select(x => new EconomyQuantity(x.Asset, x.Delta))], deltas,
            JsonSerializer.SerializeToUtf8Bytes(new { kind, source = sourceKey, ledger = ledger.Select(x => new { x.Key.Owner, x.Key.Asset, Source = x.Key.Location, x.Delta }) }),
            EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery);
    }

    /// <summary>
    /// The spot uses id -1 and is wrapped in a one-spot group, so the machine spawns exactly at the
    /// given point.
    /// </summary>
    private static (SpawnGroup Group, SpawnPoint Spot) MachineHome(int npcId, MapPoint at)
    {
        var spot = new SpawnPoint(-1, at.X, at.Y, at.Z, at.Face, npcId);
        return (new(-1, false, 1, 0, Array.Empty<(int Min, int Max, int Weight)>(), new[] { spot }), spot);
    }

    private static void AddMachineHealth(EntityBase entity, MonsterUnit unit)
    {
        // Key 101 carries the template's max HP, 2000 the current HP (0 once dead) and 2002 the
        // level, each with equal data and base data.
        foreach (var (key, value) in new (long, long)[]
        {
            (101L, unit.Template.MaxHp), (2000L, unit.Dead ? 0 : unit.Hp),
            (2002L, unit.Template.Level)
        }) entity.Property.Add(new AoIProperty { Idx = key, Data = value, BaseData = value });
    }

    /// <summary>A machine stands while it is neither destroyed nor taken out of its room.</summary>
    private static bool MachineAlive(MonsterUnit m) => !m.Dead && !m.Removed;

    /// <summary>
    /// Cannons and vehicles each report their own camp; any other unit gives null.
    /// </summary>
    private static long? MachineCamp(MonsterUnit m) => m is CannonUnit c ? c.Camp : (m as VehicleUnit)?.Camp;

    /// <summary>
    /// A session can hit a machine only in an active siege it belongs to, and only when its camp
    /// differs from the machine's camp.
    /// </summary>
    private bool MachineHittable(GameSession s, SiegeRun battle, long camp) => SiegeActive(battle)
        && SiegeMember(s, battle) && CampOf(s) != camp;

    private async Task MachineDestroyedAsync(MonsterUnit m)
    {
        // TryRemove makes cleanup run once even if a room teardown claims the same machine
        // concurrently.
        if (m is CannonUnit cannon && _cannons.TryRemove(cannon.Uid, out var standing))
        {
            await EjectCannonOperatorAsync(cannon);
            await _guilds.MachineGoneAsync(cannon.Builder, cannon.Uid);
            // The wreck stays visible until the template's body time plus 200 ms has passed.
            RemoveWreck(standing.Room, cannon);
        }
        else if (m is VehicleUnit vehicle && _vehicles.TryRemove(vehicle.Uid, out var parked))
        {
            // Riders are copied to a list first because dismounting can change the seats being
            // iterated.
            foreach (var rider in vehicle.Seats.OfType<GameSession>().ToList()) await GetOffAsync(rider, true);
            await EndRepairAsync(vehicle);
            await _guilds.MachineGoneAsync(vehicle.Owner, vehicle.Uid);
            RemoveWreck(parked.Room, vehicle);
        }
    }

    private void RemoveWreck(InstanceService.Room room, MonsterUnit unit) =>
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(unit.Template.BodyRemainMs + 200), () => _instances.RemovePropAsync(room, unit), nameof(RemoveWreck));

    /// <summary>
    /// Unlike destruction, ending a war removes props right away with no wreck delay.
    /// </summary>
    private async Task EndWarMachinesAsync(InstanceService.Room room)
    {
        foreach (var (uid, cannon) in _cannons.Where(p => p.Value.Room == room).ToList())
            if (_cannons.TryRemove(uid, out _))
            {
                await EjectCannonOperatorAsync(cannon.Unit);
                await _instances.RemovePropAsync(room, cannon.Unit);
                await _guilds.MachineGoneAsync(cannon.Unit.Builder, uid);
            }
        foreach (var (uid, vehicle) in _vehicles.Where(p => p.Value.Room == room).ToList())
            if (_vehicles.TryRemove(uid, out _))
            {
                foreach (var rider in vehicle.Unit.Seats.OfType<GameSession>().ToList()) await GetOffAsync(rider, true);
                await EndRepairAsync(vehicle.Unit);
                await _instances.RemovePropAsync(room, vehicle.Unit);
                await _guilds.MachineGoneAsync(vehicle.Unit.Owner, uid);
            }
    }

    /// <summary>
    /// The battle is found through the first online session with that role id; if none is online,
    /// nothing is cleaned. Only machines already dead or removed are cleared, and the work runs
    /// later on the game loop.
    /// </summary>
    private void SiegeMachinesSettled(long role, long score, bool won)
    {
        var battle = _sessions.All().FirstOrDefault(s => s.Role?.Id == role)?.SiegeBattle;
        if (battle is not null) _loop.PostLegacy(async () =>
        {
            foreach (var (uid, cannon) in _cannons.Where(p => p.Value.Room == battle.Room && !MachineAlive(p.Value.Unit)).ToList())
                if (_cannons.TryRemove(uid, out _))
                {
                    await EjectCannonOperatorAsync(cannon.Unit);
                    await _instances.RemovePropAsync(battle.Room, cannon.Unit);
                    await _guilds.MachineGoneAsync(cannon.Unit.Builder, uid);
                }
            foreach (var (uid, vehicle) in _vehicles.Where(p => p.Value.Room == battle.Room && !MachineAlive(p.Value.Unit)).ToList())
                if (_vehicles.TryRemove(uid, out _))
                {
                    foreach (var rider in vehicle.Unit.Seats.OfType<GameSession>().ToList()) await GetOffAsync(rider, true);
                    await EndRepairAsync(vehicle.Unit);
                    await _instances.RemovePropAsync(battle.Room, vehicle.Unit);
                    await _guilds.MachineGoneAsync(vehicle.Unit.Owner, uid);
                }
        }, nameof(SiegeMachinesSettled));
    }

    /// <summary>
    /// Siege membership is checked before territory membership. An InvalidOperationException or
    /// KeyNotFoundException during lookup yields null instead of propagating.
    /// </summary>
    private Participant? MachineFighter(GameSession s, MonsterUnit m)
    {
        if (s.Role is null) return null;
        try
        {
            var battle = s.SiegeBattle;
            if (battle is not null && m.InstanceId == battle.Room.Id && SiegeActive(battle) && SiegeMember(s, battle))
                return battle.State.Players[s.Role.Id];
            var territory = s.TerritoryBattle;
            if (territory is not null && m.InstanceId == territory.Room.Id && Active(territory) && Member(s, territory))
                return territory.State.Players[s.Role.Id];
        }
        catch (InvalidOperationException) { } catch (KeyNotFoundException) { }
        return null;
    }

    private async Task MachineDamageRecordedAsync(GameSession s, MonsterUnit m, long amount)
    {
        // The cheap check before taking the gate avoids queuing for hits that cannot count.
        if (amount <= 0 || MachineGuild(m) is null || MachineFighter(s, m) is null) return;
        using var reservation = await EnterGateAsync("territory/machine damage", s);
        using var stagedTerritoryState = StageState();
        try
        {
            // Re-read after the gate: the instance may have ended while this task waited.
            var sample = MachineFighter(s, m);
            if (sample is null) return;
            // Damage accumulates across hits; the staged state is saved before the gate is
            // released.
            sample.MachineDamage += amount;
            await SaveAsync(state, "state");
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }

    private async Task MachineKilledAsync(GameSession s, MonsterUnit m)
    {
        // Same gate-then-recheck order as damage recording, so a kill is not counted against a
        // battle that ended while waiting.
        if (MachineGuild(m) is null || MachineFighter(s, m) is null) return;
        using var reservation = await EnterGateAsync("territory/machine kill", s);
        using var stagedTerritoryState = StageState();
        try
        {
            var sample = MachineFighter(s, m);
            if (sample is null) return;
            // Each recorded kill adds exactly one to the fighter's machine kills.
            sample.MachineKills++;
            await SaveAsync(state, "state");
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }
}
