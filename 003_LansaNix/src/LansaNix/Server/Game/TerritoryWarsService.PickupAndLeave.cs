/*
 * Handles two territory-war session actions: claiming a world pickup for currency 133, and
 * cleaning up when a player leaves a battle scene. A pickup claim validates the session and the
 * pickup under the character lock and `_worldGate`, then builds the next `WorldState` copy and
 * commits it atomically with the currency credit and its economy event. If the commit throws, the
 * persisted state is re-read to tell whether the claim actually landed before the exception is
 * rethrown. Leaving a scene cancels queueing and, for a battle, stamps fatigue only while the
 * session still has the same role, attachment, owner and epoch.
 */
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
namespace LansaNix.Server.Game;
public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// Returns 0 on success or a numeric refusal code; exceptions from the commit propagate to the
    /// caller after the pickup is reconciled.
    /// </summary>
    public async Task<int> CollectWorldPickupAsync(GameSession s, Romsg.NpcInteractionReq req)
    {
        using var owner = await EnterGateAsync("territory/world pickup", s);
        using IDisposable staged = StageState();
        try
        {
            using var locked = await CharacterService.Lock(s);
            await _worldGate.WaitAsync();
            try
            {
                // Any missing or already-taken pickup is refused with 801, as is a stale drop or
                // occurrence further down.
                if (!_worldPickups.TryGetValue(req.NpcUid, out WorldPickupUnit? unit) || unit.Taken) return 801;
                if (s.Role == null || s.Progress == null || s.Dead || s.SceneLoading || s.InstanceId != 0 || s.LineNumber != 1 || s.WorldScene != unit.WorldScene || !IsWorldTerritory(s.SceneEntry)) return 28;
                if (req.InteractionId != unit.InteractionId) return 806;
                if (MonsterService.Distance(s.Position.X, s.Position.Z, unit.X, unit.Z) > 5f) return 804;
                // Comparing against `cap - unit.Amount` avoids overflowing `gold + unit.Amount`;
                // with cap 1000, gold 900 and amount 150, 900 > 850 refuses with 159.
                long cap = WorldCarryLimit(); long gold = s.Progress.Currency.GetValueOrDefault(133); if (unit.Amount <= 0 || gold < 0 || gold > cap - unit.Amount) return 159;
                WorldState? next = null;
                if (unit.DropId != 0)
                {
                    // A drop is claimable only while its recorded amount still matches the unit's
                    // amount.
                    if (!state.WorldDrops.TryGetValue(unit.DropId, out WorldDrop drop) || drop.Amount != unit.Amount) return 801;
                    next = Copy(state); next.WorldDrops.Remove(unit.DropId);
                }
                else
                {
                    WorldPickupOccurrence? occ = state.WorldPickupOccurrences.GetValueOrDefault(unit.Slot);
                    // A slot with no recorded occurrence counts as ordinal 0, and a future
                    // `NextEligible` means the slot has not respawned yet.
                    if ((occ?.Ordinal ?? 0) != unit.Ordinal || occ?.NextEligible > _clock.Now) return 801;
                    // Checked arithmetic throws on overflow rather than wrapping the ordinal or
                    // the respawn time.
                    next = Copy(state); next.WorldPickupOccurrences[unit.Slot] = new WorldPickupOccurrence{Ordinal = checked(unit.Ordinal + 1), NextEligible = checked(_clock.Now + unit.RespawnSeconds)};
                }
                // Set before the awaited exchange and cleared again on every path where nothing
                // was committed.
                unit.Taken = true;
                try
                {
                    EconomyAsset gold133 = new(EconomyAssetKind.Currency, 133, "");
                    EconomyOwner player = new(EconomyOwnerKind.Role, s.Role.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)), escrow = new(EconomyOwnerKind.Escrow, "territory-drop:" + state.Epoch);
                    string sourceRef = unit.DropId != 0 ? $"territory-drop:{state.Epoch}:{unit.DropId}:claim" : $"territory-world-pickup:{state.Epoch}:{unit.Slot}:{unit.Ordinal}";
                    // A drop moves gold out of the epoch's escrow owner into the player, netting
                    // zero. A plain pickup creates the gold as an output credited only to the
                    // player.
                    var movement = new EventEconomyMutation(EventEconomy.Catalog(_data), Guid.NewGuid().ToString("N"), s.Account, s.Role.Id, "event/territory-world-pickup", sourceRef, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Array.Empty<EconomyQuantity>(), unit.DropId != 0 ? Array.Empty<EconomyQuantity>() : [new(gold133, unit.Amount)], unit.DropId != 0 ? [new(escrow, gold133, -unit.Amount), new(player, gold133, unit.Amount)] : [new(player, gold133, unit.Amount)], JsonSerializer.SerializeToUtf8Bytes(new { unit.Uid, unit.DropId, unit.Amount, s.Role.Id }), EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery, null, 2);
                    // The save callback writes `next` and the economy event in the same batch, and
                    // `PublishCommitted` runs only after commit; a null result means the exchange
                    // was refused.
                    if (await _character.ExchangeLockedAsync(s, Array.Empty<(int, long)>(), [(133, unit.Amount)], null, false, false, b => { Save(next!, b); b.WithEventEconomy(movement); }, 0, null, default, null, null, null, 0, 0, null, true, () => PublishCommitted(next!), null, null, null, null) is null) { unit.Taken = false; return 159; }
                }
                catch (Exception)
                {
                    // Committed state has advanced if the occurrence ordinal moved past this
                    // unit's ordinal or the drop is gone, so the pickup is treated as consumed.
                    byte[]? snapshot = await _accounts.ReadAsync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.TerritoryWars));
                    WorldState? latest = snapshot == null ? null : JsonSerializer.Deserialize<WorldState>(snapshot);
                    WorldPickupOccurrence? occurrence = unit.Slot.Length > 0 ? latest?.WorldPickupOccurrences.GetValueOrDefault(unit.Slot) : null;
                    bool occurrenceAlreadyCommitted = occurrence != null && occurrence.Ordinal > unit.Ordinal;
                    bool dropAlreadyCommitted = unit.DropId > 0 && latest != null && !latest.WorldDrops.ContainsKey(unit.DropId);
                    if (latest != null && (occurrenceAlreadyCommitted || dropAlreadyCommitted))
                    {
                        PublishCommitted(latest);
                        _worldPickups.Remove(unit.Uid);
                        await _world.RemoveUnitAsync(unit);
                        if (occurrenceAlreadyCommitted)
                        {
                            long generation = _worldGeneration;
                            // Respawn waits only for the remaining eligibility time, clamped at
                            // zero.
                            _loop.ScheduleRuntime(TimeSpan.FromSeconds(Math.Max(0, occurrence!.NextEligible - _clock.Now)), () => RespawnWorldPickupAsync(unit, generation), "CollectWorldPickupAsync");
                        }
                    }
                    else unit.Taken = false;
                    // Rethrows in both branches, so the caller still sees the failure even when
                    // the claim was committed.
                    throw;
                }
                _worldPickups.Remove(unit.Uid); await _world.RemoveUnitAsync(unit);
                // Only slot-backed pickups with a positive respawn time are rescheduled, and the
                // current `_worldGeneration` is passed along.
                if (unit.Slot.Length > 0 && unit.RespawnSeconds > 0) { long generation = _worldGeneration; _loop.ScheduleRuntime(TimeSpan.FromSeconds(unit.RespawnSeconds), () => RespawnWorldPickupAsync(unit, generation), "CollectWorldPickupAsync"); }
                await _character.ItemsChangedAsync(s);
                // Crystal observers fire only for slot pickups, never for drop claims.
                if (unit.DropId == 0) foreach (System.Action<GameSession> observer in CrystalCollected) observer(s);
                return 0;
            }
            finally { _worldGate.Release(); }
        }
        finally { staged.Dispose(); _gate.Release(); owner?.Dispose(); }
    }
    public async Task OnLeaveSceneAsync(GameSession s)
    {
        // Snapshots are taken before any await so later checks can detect that the session changed
        // hands meanwhile.
        Battle? battle = s.TerritoryBattle;
        Role? role = s.Role;
        AttachmentLease? attachment = s.Attachment;
        RoleOwner? roleOwner = s.Owner;
        long? epoch = roleOwner?.LifecycleEpoch;
        s.TerritoryBattle = null;
        try
        {
            await CancelQueueAsync(s, TerritoryWarQueueExitReason.LeaveScene);
            // Without a battle only the queue cancellation applies.
            if (battle == null) return;
            s.TerritoryMinimapOpen = false;
            if (role != null)
            {
                using LegacyOwnerScope? scope = _loop.Owners is { } owners ? await owners.EnterAsync("territory/battle leave fatigue", ReservationKey.Role(role.Id, "WholeRole")) : null;
                // Skips the fatigue stamp if the role, attachment or owner was replaced, or the
                // owner's lifecycle epoch moved, while waiting for the scope.
                if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment) || !ReferenceEquals(s.Owner, roleOwner) || (roleOwner == null ? epoch.HasValue : roleOwner.LifecycleEpoch != epoch)) return;
                if (roleOwner != null) scope?.Context.Pin(roleOwner);
                RoleState fatigue = LoadRole(role.Id);
                // Records the leave time as the fatigue time in freshly loaded role state, which
                // is saved and then cached on the session.
                fatigue.LastFatigue = _clock.Now;
                await SaveRoleAsync(role.Id, fatigue);
                s.TerritoryWars = fatigue;
            }
            await RemoveBuffAsync(s, (int)Gvg("GVGFieldBuff", 10301));
            await SendCountsAsync(battle);
        }
        catch (Exception e) when (battle != null && ReferenceEquals(s.Role, role) && QueueFullPatience.Refused(e))
        {
            // Restores the battle reference cleared at entry before rethrowing a refusal
            // recognised by `QueueFullPatience`.
            s.TerritoryBattle = battle;
            throw;
        }
    }
}
