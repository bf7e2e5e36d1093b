/*
 * Respawns world pickups on a timer and runs a text command that sets a territory battle scene
 * point's state, ready time and owner. Both methods enter the gate through EnterGateAsync and open
 * a StageState scope. In their finally blocks they dispose the stage, release _gate and then
 * dispose the scope. The respawn path also holds _worldGate while it checks the world generation,
 * the loaded maps and the slot's occurrence record, and while it adds the new pickup.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using MessagePack;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix;
using LansaNix.Server;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;
public sealed partial class TerritoryWarsService : IGameTicker {
    /// <summary>
    /// Rebuilds a pickup from the removed unit under a fresh uid, copying its position, NPC,
    /// amount, interaction, slot and respawn seconds. If the slot is not yet eligible, it schedules
    /// itself again instead.
    /// </summary>
    private async Task RespawnWorldPickupAsync(WorldPickupUnit old, long generation) {
            using (LegacyOwnerScope scope = await EnterGateAsync("territory/world pickup respawn"))
            using (IDisposable stage = StageState()) {
                try {
                    await _worldGate.WaitAsync();
                    try {
                        // A generation mismatch means the world was reset after this respawn was
                        // scheduled, so the stale callback does nothing. An unloaded scene or an
                        // empty slot also ends it.
                        if (generation != _worldGeneration || !_worldMapsLoaded.Contains(old.SceneEntry) ||
                            old.Slot.Length == 0) {
                            return;
                        }
                        WorldPickupOccurrence? occurrence =
                            state.WorldPickupOccurrences.GetValueOrDefault(old.Slot);
                        long? eligible = occurrence?.NextEligible;
                        long now = _clock.Now;
                        // If the slot's next eligible time is still ahead, the respawn queues
                        // itself again for the rest of the wait. For example, eligible 130 at now
                        // 100 waits 30 seconds. It keeps the same generation, so a later reset
                        // still cancels it.
                        if (eligible.HasValue && eligible.Value > now) {
                            _loop.ScheduleRuntime(TimeSpan.FromSeconds(occurrence!.NextEligible - _clock.Now),
                                () => RespawnWorldPickupAsync(old, generation), "RespawnWorldPickupAsync");
                            return;
                        }
                        // A slot with no occurrence record respawns with ordinal 0.
                        long ordinal = occurrence?.Ordinal ?? 0;
                        // If a pickup with the same scene, NPC and ordinal already exists, nothing
                        // is added, so a duplicate callback cannot create a second pickup.
                        if (_worldPickups.Values.Any(unit => unit.SceneEntry == old.SceneEntry &&
                                unit.NpcId == old.NpcId && unit.Ordinal == ordinal)) {
                            return;
                        }
                        // The uid counter is pre-incremented without overflow checks and OR-ed
                        // with WorldPickupUidBase.
                        await AddWorldPickupAsync(new WorldPickupUnit {
                            Uid = WorldPickupUidBase | unchecked(++_nextWorldPickupUid),
                            SceneEntry = old.SceneEntry,
                            X = old.X,
                            Y = old.Y,
                            Z = old.Z,
                            Face = old.Face,
                            NpcId = old.NpcId,
                            Amount = old.Amount,
                            InteractionId = old.InteractionId,
                            Slot = old.Slot,
                            Ordinal = ordinal,
                            RespawnSeconds = old.RespawnSeconds
                        });
                    }
                    finally {
                        // Released here, before the outer finally, so _worldGate is let go ahead
                        // of _gate.
                        _worldGate.Release();
                    }
                }
                finally {
                    stage.Dispose();
                    _gate.Release();
                    scope?.Dispose();
                }
            }
    }
    /// <summary>
    /// Parses "pointId state [readySeconds] [owner|self]", checks that the caller is in their
    /// battle's room, writes the point and returns a status line. Bad usage throws; a wrong
    /// location or an unknown point returns a message.
    /// </summary>
    public async Task<string> RunPointCommandAsync(string[] args, GameSession s) {
            if (args.Length is < 2 or > 4 || !int.TryParse(args[0], out int pointId)
                || args[1].ToLowerInvariant() is not ("unready" or "ready" or "complete")) {
                throw new ArgumentException("point unready|ready|complete [readySeconds] [owner|self]");
            }
            EnumGlobalScenePoint state = args[1].ToLowerInvariant() switch {
                "unready" => EnumGlobalScenePoint.UnReady,
                "ready" => EnumGlobalScenePoint.Ready,
                _ => EnumGlobalScenePoint.Complete
            };
            // long.Parse throws FormatException on a non-numeric third argument rather than the
            // usage error.
            long readySeconds = args.Length > 2 ? long.Parse(args[2], CultureInfo.InvariantCulture) : 0;
            using (LegacyOwnerScope scope = await EnterGateAsync("territory/scene point gm", s))
            using (IDisposable stage = StageState()) {
                try {
                    Battle? battle = s.TerritoryBattle;
                    if (battle == null || s.InstanceId != battle.Room.Id) {
                        return "Not in a territory battle.";
                    }
                    // For an unknown id, the reply lists the point ids in this battle's state in
                    // sorted order.
                    if (!ScenePointsOf(battle.State).TryGetValue(pointId, out ScenePoint? point)) {
                        return
                            $"No gameplay point {pointId} here: {string.Join(" ", ScenePointsOf(battle.State).Keys.Order())}";
                    }
                    // The owner defaults to the point's current owner. "self" in any case uses the
                    // caller's id, or 0 when Own returns null; any other fourth argument is parsed
                    // as a number.
                    long owner = args.Length < 4 ? point.Owner :
                        args[3].Equals("self", StringComparison.OrdinalIgnoreCase) ? Own(s)?.Id ?? 0 :
                        long.Parse(args[3], CultureInfo.InvariantCulture);
                    // A positive seconds value becomes an absolute time from now, scaled by
                    // MsPerSecond; otherwise 0.
                    long readyTime = readySeconds > 0 ? (_clock.Now + readySeconds) * MsPerSecond : 0;
                    await SetScenePointAsync(battle, pointId, state, readyTime, owner);
                    return
                        $"Point {pointId}: {state}, readyTime {readyTime}, owner {owner}.";
                }
                finally {
                    // Same release order as the respawn path: stage, then _gate, then scope.
                    stage.Dispose();
                    _gate.Release();
                    scope?.Dispose();
                }
            }
    }
}
