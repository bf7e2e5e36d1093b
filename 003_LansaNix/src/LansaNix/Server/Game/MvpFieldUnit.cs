/*
 * A world unit bound to a boss monster, whose entity snapshot names the boss as owner and AI
 * master.
 */
using Romsg;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

internal sealed class MvpFieldUnit:WorldUnit{
    public required int NpcId{get;init;}
    public required int EntityType{get;init;}
    public required MonsterUnit Boss{get;init;}
    public required long BornMs{get;init;}
    public required long EndMs{get;init;}
    public bool Gone{get;set;}
    /// <summary>
    /// Camp uses the boss's override if set, else its template camp.
    /// </summary>
    public override EntityBase Entity()=>new(){Uuid=(ulong)Uid,EntityTemplateID=(ulong)NpcId,EntityType=EntityType,Owner=Boss.Uid,AiMasterEntityId=(ulong)Boss.Uid,EntityCamp=Boss.CampOverride??Boss.Template.Camp,State=EntityState.Alive,BornTimeMs=BornMs,Face=Face,MovementInfo=new(){Pos=Pos,Face=Face,ServerTime=MonsterService.NowMs},NotifyType=EntityBase.Types.NotifyType.All};
}
