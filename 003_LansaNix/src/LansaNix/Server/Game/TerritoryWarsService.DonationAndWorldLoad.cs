/*
 * Runs two territory-war flows: a player giving their whole balance of currency 133 to their guild
 * while near an NPC, and populating a world scene when a player finishes loading it. A donation is
 * checked, checked again under the character lock, and then staged on copies of the world state.
 * It commits through one item exchange whose plan callback also enlists the guild, role, world and
 * economy-ledger writes. The new world state is published and clients notified only after that
 * exchange returns rows.
 */
using System.Text.Json;
using System.Threading.Channels;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
    : IGameTicker
{
    public async Task DonateMaterialsAsync(GameSession s)
    {
        // The guild and nearby-NPC lookups run before the lock as a fast rejection; the NPC must
        // be within 180 of the player on the X/Z plane.
        var guild = Own(s);
        var map = _maps.Map(s.SceneEntry);
        var near = map?.Npcs.FirstOrDefault(n => n.Kind == WorldNpcKind.Npc &&
            MonsterService.Distance(n.X, n.Z, s.Position.X, s.Position.Z) <= 180.0);
        if (guild is null)
        {
            await Error(s, SubmitDrop, 6001);
            return;
        }
        if (s.Dead || s.SceneLoading || near is null)
        {
            await Error(s, SubmitDrop, 6035);
            return;
        }
        using var _ = await CharacterService.Lock(s);
        // Membership is read again under the lock because it may have changed while waiting for
        // it; only this result is used for the writes.
        guild = Own(s);
        if (guild is null)
        {
            await Error(s, SubmitDrop, 6001);
            return;
        }
        // The entire held balance is donated, not a chosen amount; a missing or zero balance fails
        // with code 82.
        var count = s.Progress.Currency.GetValueOrDefault(133);
        if (count <= 0)
        {
            await Error(s, SubmitDrop, 82);
            return;
        }
        var role = LoadRole(s.Role.Id);
        // Changes go into a copy of the world state, which replaces the live state through
        // PublishCommitted only after the exchange succeeds.
        var next = Copy(state);
        // Checked arithmetic throws on overflow instead of wrapping the totals.
        role.Donated = checked(role.Donated + count);
        // Entries are keyed by the current clock value, so two donations at the same clock value
        // add into one entry.
        role.Donations[_clock.Now] = checked(role.Donations.GetValueOrDefault(_clock.Now) + count);
        next.Donations[s.Role.Id] = role.Donated;
        guild.Materials = checked(guild.Materials + count);
        // Takes count of currency 133 and gives nothing; the callback adds its writes to the same
        // plan so everything commits together, and a null result means nothing was applied.
        var rows = await _character.ExchangeLockedAsync(s,
            [(133, count)],
            [],
            null, false, false,
            plan => Donation(plan, s, count, guild, role, next));
        if (rows is null)
        {
            guild.Materials = checked(guild.Materials - count);
            await Error(s, SubmitDrop, 82);
            return;
        }
        PublishCommitted(next);
        s.TerritoryWars = role;
        await _character.ItemsChangedAsync(s);
        await _guilds.RefreshResourceAsync(guild.Id);
        await Send(s, SubmitDrop, new NullArg());
    }

    /// <summary>
    /// The donation's writes, in the exchange that takes the materials from the donor: the guild's
    /// stock, the donor's record, the world's donation table and the move of the materials.
    /// </summary>
    private void Donation(RoleItemPlanBuilder plan, GameSession s, long count, GuildStore.State guild, RoleState role, WorldState next)
    {
        _guildStore.EnlistSave(guild, plan, "Guild changed during territory donation");
        SaveRole(s.Role!.Id, role, plan);
        Save(next, plan);
        // The ledger entry moves count of currency 133 out of the role and the same count of guild
        // resource 3 into the guild. Its key joins epoch, role id, clock and the running Donated
        // total, so with 10 already given, a donation of 5 by role 7 ends in ":7:{now}:15".
        var material = new EconomyAsset(EconomyAssetKind.Currency, 133, "");
        var stock = new EconomyAsset(EconomyAssetKind.GuildResource, 3, "");
        plan.WithEventEconomy(new EventEconomyMutation(EventEconomy.Catalog(_data), Guid.NewGuid().ToString("N"), s.Account, s.Role.Id,
            "event/territory-donation", $"territory-donation:{Epoch}:{s.Role.Id}:{_clock.Now}:{role.Donated}", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            [new EconomyQuantity(material, count)], [new EconomyQuantity(stock, count)],
            [new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Role, s.Role.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)), material, -count),
             new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Guild, guild.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)), stock, count)],
            JsonSerializer.SerializeToUtf8Bytes(new { role = s.Role.Id, guild = guild.Id, count })));
    }

    public async Task WorldLoadedAsync(GameSession s)
    {
        if (!WorldScene(s))
            return;
        // The scope, stage and _gate are released in the outer finally, so an exception anywhere
        // after entry still frees them.
        using var scope = await EnterGateAsync("territory/world loaded", s);
        using var stage = StageState();
        try
        {
        await _worldGate.WaitAsync();
        try
        {
        if (_worldMapsLoaded.Add(s.SceneEntry))
        {
            if (_maps.Map(s.SceneEntry) is {} map)
            {
                // Groups are skipped if they have no points or if none of their limits is for a
                // type with a positive supply amount.
                foreach (var group in map.SpawnGroups.Where(group =>
                    group.Points.Count > 0 &&
                    group.Limits.Any(limit => SupplyAmount(limit.Type) > 0)))
                {
                    // Points are shuffled by a random sort key. A single index runs across all
                    // limits, so a point is used at most once per group, capped by group.Total.
                    // For example, with 5 points, Total 4 and two limits of MaxAlive 3, three
                    // points go to the first limit and one to the second.
                    var points = group.Points
                        .OrderBy(_ => Random.Shared.Next())
                        .ToArray();
                    var index = 0;
                    for (var limitIndex = 0; limitIndex < group.Limits.Count; limitIndex++)
                    {
                        var limit = group.Limits[limitIndex];
                        if (SupplyAmount(limit.Type) <= 0)
                            continue;
                        for (var instance = 0;
                            instance < limit.MaxAlive && index < points.Length && index < group.Total;
                            instance++)
                        {
                            var point = points[index++];
                            var grounded = map.Grounded(new(
                                point.X,point.Y,point.Z,point.Face));
                            // The slot is the same on every load, so it finds the saved ordinal
                            // and cooldown for this position.
                            var slot=$"{s.SceneEntry}:{group.Id}:{limitIndex}:{instance}";
                            var prior=state.WorldPickupOccurrences.GetValueOrDefault(slot);
                            // The uid sets the base bits on a rising counter, and RespawnSeconds
                            // is held to at least 1.
                            var unit=new WorldPickupUnit {
                                Uid=WorldPickupUidBase | ++_nextWorldPickupUid,
                                SceneEntry=s.SceneEntry,
                                X=grounded.X,
                                Y=grounded.Y,
                                Z=grounded.Z,
                                Face=grounded.Face,
                                NpcId=limit.Type,
                                Amount=SupplyAmount(limit.Type),
                                InteractionId=7000004,
                                Slot=slot,
                                Ordinal=prior?.Ordinal??0,
                                RespawnSeconds=Math.Max(1,group.RespawnSeconds)
                            };
                            // A saved cooldown still running delays the spawn by the seconds left.
                            // The captured generation drops that spawn if _worldGeneration changes
                            // first; with no saved entry the comparison is false and the spawn is
                            // immediate.
                            if (prior?.NextEligible>_clock.Now)
                            {
                                var generation=_worldGeneration;
                                _loop.ScheduleRuntime(
                                    TimeSpan.FromSeconds(prior.NextEligible-_clock.Now),
                                    async()=>{if(generation==_worldGeneration)await AddWorldPickupAsync(unit);},
                                    nameof(WorldLoadedAsync));
                            }
                            else await AddWorldPickupAsync(unit);
                        }
                    }
                }
            }
            foreach (var drop in state.WorldDrops.Values
                .Where(drop => drop.Scene == s.SceneEntry))
                await AddWorldDropActorAsync(drop);
        }
        foreach (var row in WorldLandRows(s.SceneEntry))
            await SpawnWorldActivityAsync(row);
        }
        finally
        {
            _worldGate.Release();
        }
        }
        finally
        {
            stage.Dispose();
            _gate.Release();
            scope?.Dispose();
        }
    }

    /// <summary>
    /// Values begin at 1, so 0 is not a kind.
    /// </summary>
    internal enum GloryKind
    {
        Kill = 1,
        Assist = 2,
        Death = 3,
    }

    private enum SiegeObjectType
    {
        Ladder = 0,
        Car = 1,
        CityGate = 2,
        OuterTower = 3,
        InnerTower = 4,
        Revive = 5,
        Crystal = 6,
    }

    internal enum WarKind
    {
        Siege = 0,
        Territory = 1,
    }
}
