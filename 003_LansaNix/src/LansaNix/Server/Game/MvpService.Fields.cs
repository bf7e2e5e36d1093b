/*
 * Spawns a boss skill's field unit at a point, adds it to the world and the boss's state, then
 * starts its periodic tick.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Threading.Channels;
using System.Threading.Tasks;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Net;
using LansaNix.Server.Maps;
using LansaNix.Server.Game.Ownership;
namespace LansaNix.Server.Game;
public sealed partial class MvpService:IGameTicker{
async Task SpawnFieldAsync(State st,MonsterUnit boss,BossSkillPlan plan,Romsg.Vec3 at){
    var spec=plan.Field;
    // With no NPCConfig row for the field's NPC, nothing is spawned and no tick is scheduled.
    var npcRow=_data.Row("NPCConfig",spec.Npc);if(npcRow==null){return;}var now=MonsterService.NowMs;
    // The uid ORs a newly incremented serial into FieldUidBase, and the field ends LifeMs after
    // now.
    var field=new MvpFieldUnit{Uid=FieldUidBase|++_fieldSerial,SceneEntry=boss.SceneEntry,InstanceId=boss.InstanceId,RuntimeMap=boss.RuntimeMap,NpcId=spec.Npc,EntityType=(int)GameData.Int(npcRow.Value,"_iNPCType"),Boss=boss,BornMs=now,EndMs=now+spec.LifeMs,X=at.X,Y=at.Y,Z=at.Z,Face=boss.Face};
    st.Fields.Add(field);
    await _world.AddUnitAsync(field);
    // The state may retire or the boss may die during the awaited add, so the field is removed
    // again instead of ticking.
    if(st.Retired||boss.Dead){await RemoveFieldAsync(st,field);return;}
    Schedule(st,TimeSpan.FromMilliseconds(spec.TickMs),()=>TickFieldAsync(st,boss,field,plan),boss);
}
}
