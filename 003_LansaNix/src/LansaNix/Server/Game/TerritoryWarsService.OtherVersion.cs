using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;
namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService:IGameTicker{
    /// <summary>
    /// Respawn passes the unit and generation held in this scope, so RespawnWorldPickupAsync gets
    /// the values the fields hold when Respawn is called.
    /// </summary>
    private sealed class PickupRespawnScope{
public WorldPickupUnit unit;
public long generation;
public lrs parent;
internal Task Respawn()
{
return parent.buqw.RespawnWorldPickupAsync(unit,generation);
}}
    private sealed class PickupApplyScope{
public TerritoryWarsService owner;
public WorldState next;
public WorldPickupUnit unit;
internal void Publish()
{
        // The test hook runs before PublishCommitted, so a test can act just before next is
        // published.
        owner.BeforeWorldPickupApplyForTest?.Invoke();
        owner.PublishCommitted(next);
}}
    private sealed class PickupCommitScope{
public EventEconomyMutation movement;
public PickupApplyScope apply;
internal void Stage(RoleItemPlanBuilder tx)
{
            // The serialized next state and the economy movement go into the same builder, so both
            // are staged in one plan.
            tx.Add(new RealmStatePlan(RealmStateKind.TerritoryWars,JsonSerializer.SerializeToUtf8Bytes(apply.next)),null);
            tx.WithEventEconomy(movement);
}}
    private sealed class PickupAppliedRespawnScope{
public long generation;
public PickupApplyScope apply;
internal Task Respawn()
{
return apply.owner.RespawnWorldPickupAsync(apply.unit,generation);
}}
    private sealed class PickupRetryRespawnScope{
public long generation;
public PickupApplyScope apply;
internal Task Respawn()
{
return apply.owner.RespawnWorldPickupAsync(apply.unit,generation);
}}
    /// <summary>
    /// Respawns the replaced unit itself, using the generation stored in this scope.
    /// </summary>
    private sealed class ReplacedPickupScope{
public TerritoryWarsService owner;
public WorldPickupUnit old;
public long generation;
internal Task Respawn()
{
return owner.RespawnWorldPickupAsync(old,generation);
}}
    private sealed class ReplacedPickupMatch{
public long ordinal;
public ReplacedPickupScope replaced;
/// <summary>
/// Both slot and ordinal must match; the slot comes from the replaced unit.
/// </summary>
internal bool Matches(WorldPickupUnit unit)
{
return unit.Slot==replaced.old.Slot&&
                           unit.Ordinal==ordinal;
}}
    private sealed class DeathApplyScope{
public TerritoryWarsService owner;
public WorldState next;
public EventEconomyMutation movement;
internal void Stage(RoleItemPlanBuilder tx)
{
            // Staged like a pickup: the state snapshot and the economy movement land in one plan.
            tx.Add(new RealmStatePlan(RealmStateKind.TerritoryWars,JsonSerializer.SerializeToUtf8Bytes(next)),null);
            tx.WithEventEconomy(movement);
}
internal void Publish()
{
            owner.BeforeWorldDeathApplyForTest?.Invoke();
            owner.PublishCommitted(next);
}}
    private sealed class RecoveredDropMatch{
public WorldDrop recovered;
internal bool Matches(WorldPickupUnit actor)
{
return actor.DropId==recovered.Id;
}}
    private sealed class GuildCountScope{
public Battle battle;
public TerritoryWarsService owner;
}
    private sealed class GuildMemberFilter{
public long guild;
public GuildCountScope scope;
/// <summary>
/// Counts only members whose session is in this battle and whose guild matches.
/// </summary>
internal bool Matches(InstanceService.Member m)
{
// Compared by reference, so only sessions attached to this exact Battle object count, not an equal
// one.
if(ReferenceEquals(m.Session.TerritoryBattle,scope.battle))
                {
                    var value=scope.owner.Own(m.Session);
                    // A session whose owner lookup returns null is never counted.
                    if(value==null)return false;
                    return value.Id==guild;
                }
                return false;
}}
    private sealed class GuildCountNotify{
public TerritoryWarsGuildScenePlayerCountNtf msg;
public GuildMemberFilter filter;
internal Task NotifyAsync(GameSession s)
{
return filter.scope.owner.Send(s,
                        83094u,
                        msg);
}}

[StructLayout(LayoutKind.Auto)]
private partial struct ltw:IAsyncStateMachine{
    public int state;
    public AsyncTaskMethodBuilder<int> builder;
    public TerritoryWarsService owner;
    public GameSession s;
    public NpcInteractionReq req;
    private PickupApplyScope apply;
    private PickupCommitScope commit;
    private LegacyOwnerScope ownerScope;
    private IDisposable ownerLease;
    private TaskAwaiter<LegacyOwnerScope> ownerScopeAwaiter;
    private IDisposable commitLock;
    private TaskAwaiter<IDisposable> commitLockAwaiter;
    private TaskAwaiter awaiter;
    private object pendingException;
    private int pendingState;
    private TaskAwaiter<List<InvItem>> itemsAwaiter;
    private WorldPickupOccurrence occurrence;
    private bool applied;
    private TaskAwaiter<byte[]> payloadAwaiter;
}
}
