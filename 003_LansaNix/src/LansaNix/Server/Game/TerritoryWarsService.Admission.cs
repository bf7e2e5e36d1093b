/*
 * Admits a session's role into the territory battle for the current round and zone, creating the
 * battle record if needed. The participant entry and a role update (camp and fatigue time) are
 * committed in one transaction before any live instance is touched. It then joins or creates the
 * instance and enters it, and each failure undoes the admission through the local RollbackAsync
 * and, after entry was tried, AbandonAsync.
 */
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
    private async Task AdmitBattleAsync(GameSession s,int zone,bool reply)
    {
        // One record per round and zone, so a new round starts a fresh record for the same zone.
        int key=BattleKey(_clock.Current.Round,zone);
        // A record created here is saved at once and stays even if admission later rolls back.
        if(!state.Battles.TryGetValue(key,out BattleState record))
        {
            long statisticsId=await AllocateStatisticsIdAsync();
            state.Battles[key]=MakeBattle(_clock.Current.Round,zone,statisticsId);
            await SaveAsync(state,"state");
            record=state.Battles[key];
        }
        var guild=Own(s);
        // A role already listed under a different guild is refused with result 6071, and nothing
        // is changed.
        if(record.Players.TryGetValue(s.Role.Id,out Participant participant)&&participant.Guild!=guild.Id)
        {
            if(reply)
            {
                await Send(s,30400u,new EnterDungeonRsp(){Result=6071});
            }
            return;
        }
        long roleId=s.Role.Id;
        AttachmentLease lease=s.Attachment;
        // TryAdd is false when the role is already listed for this guild, so rollback then leaves
        // that existing entry in place.
        bool added=record.Players.TryAdd(roleId,new Participant(){Id=roleId,Guild=guild.Id,Name=s.Role.Name,Job=s.Progress.Career,Level=s.Progress.Level,Joined=_clock.Now});
        RoleState priorRole=LoadRole(roleId);
        // Changes go to a copy so priorRole stays intact for RollbackAsync to restore.
        RoleState role=Copy(priorRole);
        role.Camp=3;
        role.LastFatigue=_clock.Now;
        RoleItemPlanBuilder tx=_roles.NewTransaction();
        Save(state,tx);
        SaveRole(roleId,role,tx);
        await _roles.CommitAsync(tx,"territory/battle-admit");
        _committedState=Copy(state);

        Battle battle=null;
        bool joined;
        try
        {
            // A missing or closed room is replaced by a new instance created with this session
            // inside, which counts as joined.
            if(!_battles.TryGetValue(key,out battle)||battle.Room.Closed)
            {
                battle=new Battle(this,key,_instances.Create(record.Scene,[s]));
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
            // The success reply goes out before EnterAsync, so a failed entry follows a success
            // reply.
            if(reply)
            {
                await Send(s,30400u,new EnterDungeonRsp());
            }
            entered=await _instances.EnterAsync(battle.Room,s,0);
        }
        catch
        {
            // Abandon runs first, and the rollback sits in finally so it still runs if abandoning
            // throws.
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
        // After the awaits the session may hold another role or attachment; then the battle is not
        // bound to it, though the admission stays committed.
        if(current==null||current.Id!=roleId||!ReferenceEquals(s.Attachment,lease))
        {
            return;
        }
        s.TerritoryBattle=battle;
        s.TerritoryWars=role;
        await SpawnObjectivesAsync(battle);
        await SpawnScenePointsAsync(battle);
        await SendCountsAsync(battle);

        // Undoes only what this call added, but always restores the role as first loaded.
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
            // The map entry is removed only if it still holds this battle, not a replacement
            // created meanwhile.
            if(battle.Room.Closed&&
               _battles.TryGetValue(key,out Battle existing)&&
               ReferenceEquals(existing,battle))
            {
                _battles.Remove(key);
            }
        }
    }
}
