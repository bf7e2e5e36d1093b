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
        owner.BeforeWorldPickupApplyForTest?.Invoke();
        owner.PublishCommitted(next);
}}
    private sealed class PickupCommitScope{
public EventEconomyMutation movement;
public PickupApplyScope apply;
internal void Stage(RoleItemPlanBuilder tx)
{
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
if(ReferenceEquals(m.Session.TerritoryBattle,scope.battle))
                {
                    var value=scope.owner.Own(m.Session);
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

    /// <summary>
    /// Admits a player into the battle for the current round and zone. State is committed before
    /// the room is touched, so every failure after the commit must run RollbackAsync to restore the
    /// participant list and the prior role.
    /// </summary>
    private async Task AdmitBattleAsync(GameSession s,int zone,bool reply)
    {
        // Round and zone together pick the record, so a new round never reuses an earlier round's
        // battle.
        int key=BattleKey(_clock.Current.Round,zone);
        if(!state.Battles.TryGetValue(key,out BattleState record))
        {
            long statisticsId=await AllocateStatisticsIdAsync();
            state.Battles[key]=MakeBattle(_clock.Current.Round,zone,statisticsId);
            // The new battle is saved before the player is added, so the statistics id stays
            // recorded even if admission later fails.
            await SaveAsync(state,"state");
            record=state.Battles[key];
        }
        var guild=Own(s);
        // A role already listed under another guild is refused with 6071 and nothing is written.
        if(record.Players.TryGetValue(s.Role.Id,out Participant participant)&&participant.Guild!=guild.Id)
        {
            if(reply)
            {
                await Send(s,30400u,new EnterDungeonRsp(){Result=6071});
            }
            return;
        }
        long roleId=s.Role.Id;
        // The attachment is captured so a session that was reattached while awaiting can be
        // detected later.
        AttachmentLease lease=s.Attachment;
        // TryAdd leaves an existing entry untouched; added records whether this call created it,
        // and rollback only removes entries it created.
        bool added=record.Players.TryAdd(roleId,new Participant(){Id=roleId,Guild=guild.Id,Name=s.Role.Name,Job=s.Progress.Career,Level=s.Progress.Level,Joined=_clock.Now});
        // The loaded role is kept unchanged so rollback can write it back, while the copy carries
        // the battle changes.
        RoleState priorRole=LoadRole(roleId);
        RoleState role=Copy(priorRole);
        role.Camp=3;
        role.LastFatigue=_clock.Now;
        RoleItemPlanBuilder tx=_roles.NewTransaction();
        Save(state,tx);
        SaveRole(roleId,role,tx);
        await _roles.CommitAsync(tx,"territory/battle-admit");
        // The published copy is taken only after the commit succeeds, so readers never see
        // uncommitted players.
        _committedState=Copy(state);

        Battle battle=null;
        bool joined;
        try
        {
            // A closed room is replaced rather than joined; creating a room counts as joined
            // because the session is passed in at creation.
            if(!_battles.TryGetValue(key,out battle)||battle.Room.Closed)
            {
                battle=new Battle(this,key,_instances.Create(record.Scene,new pc<GameSession>(s)));
                _battles[key]=battle;
                joined=true;
            }
            else
            {
                joined=_instances.AddParticipant(battle.Room,s,false);
            }
        }
        catch
        {
            await RollbackAsync();
            throw;
        }
        // A refused join undoes the commit and answers 82.
        if(!joined)
        {
            await RollbackAsync();
            if(reply)
            {
                await Send(s,30400u,new EnterDungeonRsp(){Result=82});
            }
            return;
        }

        bool entered;
        try
        {
            // The success reply is sent before entering the room, so a later failure here undoes
            // the state without sending another reply.
            if(reply)
            {
                await Send(s,30400u,new EnterDungeonRsp());
            }
            entered=await _instances.EnterAsync(battle.Room,s,0);
        }
        catch
        {
            // The finally ensures the rollback runs even when leaving the room throws.
            try
            {
                await AbandonAsync();
            }
            finally
            {
                await RollbackAsync();
            }
            throw;
        }
        if(!entered)
        {
            try
            {
                await AbandonAsync();
            }
            finally
            {
                await RollbackAsync();
            }
            return;
        }

        Role current=s.Role;
        // If the session lost its role or attachment while awaiting, the admission stays committed
        // but the session is not bound to the battle.
        if(current==null||current.Id!=roleId||!ReferenceEquals(s.Attachment,lease))
        {
            return;
        }
        s.TerritoryBattle=battle;
        s.TerritoryWars=role;
        await SpawnObjectivesAsync(battle);
        await SpawnScenePointsAsync(battle);
        await SendCountsAsync(battle);

        // The shared state is only rewritten when this call added the player; the role is always
        // restored.
        async Task RollbackAsync()
        {
            if(added)
            {
                record.Players.Remove(roleId);
            }
            RoleItemPlanBuilder rollback=_roles.NewTransaction();
            if(added)
            {
                Save(state,rollback);
            }
            SaveRole(roleId,priorRole,rollback);
            await _roles.CommitAsync(rollback,"territory/battle-admit-rollback");
            if(added)
            {
                _committedState=Copy(state);
            }
        }

        async Task AbandonAsync()
        {
            await _instances.AbandonAsync(battle.Room,s);
            // The map entry is removed only if it still points at this battle, so a room created
            // meanwhile by another admission is kept.
            if(battle.Room.Closed&&
               _battles.TryGetValue(key,out Battle existing)&&
               ReferenceEquals(existing,battle))
            {
                _battles.Remove(key);
            }
        }
    }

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
