/*
 * Represents an owned pet as a map unit during a tower attempt, built from the owner's pet record
 * and several config rows and driven by Tick. Build checks the pet and gathers its level, element,
 * camp, skills, search interval and attack range. Create and CanSpawn both depend on Build, so a
 * pet that Build rejects is never created. On each tick the unit either fires a ready support
 * skill, or finds the nearest live monster in its instance, walks toward it and attacks, handing
 * every action to CombatService or World as a tracked detached task. Combat stats come fresh from
 * CombatService on every read, and Entity, StateChange and HpChange build the network snapshots.
 */
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using System.Text.Json;
namespace LansaNix.Server.Game;
public sealed class TowerPetUnit : WorldUnit
{
    /// <summary>
    /// Cooldown and action times are in milliseconds. Build derives Range by dividing the config
    /// distance by 100.
    /// </summary>
    public sealed record AttackSkill(int Id, int CooldownMs, int ActionMs, float Range, bool AttackSpeedInfluenced = false);
    /// <summary>
    /// Intermediate result of Build, which Create copies field by field into the new unit.
    /// </summary>
    readonly record struct Stats(int Npc, int Level, int Element, int Camp, AttackSkill[] Skills, AttackSkill[] Support, int SearchMs, float Range, Dictionary<int, double> Attributes);
    internal const long UidBase = 0x0008_0000_0000_0000;
    internal const long UidLimit = 0x0010_0000_0000_0000;
    /// <summary>
    /// _skillReadyMs maps a skill id to the earliest time it may fire again; an id with no entry
    /// reads as 0, so an unused skill is ready at once. _nextAttackMs blocks every action until the
    /// current action time ends, and _moving records whether a stop notice is still owed.
    /// </summary>
    readonly GameSession _owner; readonly World _world; readonly MonsterService _monsters; readonly CombatService _combat; readonly Dictionary<int,long> _skillReadyMs = []; long _nextAttackMs, _nextMoveMs, _nextSearchMs; MonsterUnit? _target; bool _moving;
    public IReadOnlyList<AttackSkill> AttackSkills { get; private init; } = [];
    public IReadOnlyList<AttackSkill> SupportSkills { get; private init; } = [];
    internal IReadOnlyDictionary<int,double> BaseAttributes { get; private init; } = new Dictionary<int,double>();
    /// <summary>
    /// Entity adds every stat index it sends; nothing in this class removes ids.
    /// </summary>
    internal HashSet<int> PublishedAttributeIds { get; } = [];
    private TowerPetUnit(GameSession owner, World world, MonsterService monsters, CombatService combat){_owner=owner;_world=world;_monsters=monsters;_combat=combat;}
    public int PetId { get; private init; }
    public GameSession Owner => _owner;
    public long OwnerId => _owner.Role.Id;
    public int NpcTemplateId { get; private init; }
    public int Level { get; private init; }
    public int Element { get; private init; }
    public int Camp { get; private init; }
    /// <summary>
    /// Recomputed by CombatService on every access, so each stat property below repeats that call
    /// whenever it is read.
    /// </summary>
    public StatSheet CombatStats => _combat.TowerPetStats(this);
    public int SpeedCm => (int)CombatStats[113];
    public int SearchIntervalMs { get; private init; }
    public float AttackRange { get; private init; }
    public long MaxHp => CombatStats[101]; public long MaxSp => CombatStats[102];
    public long Atk => CombatStats[103]; public long Matk => CombatStats[104];
    public long Def => CombatStats[105]; public long Mdef => CombatStats[106];
    public long Hit => CombatStats[109]; public long Flee => CombatStats[110]; public long Cri => CombatStats[111];
    public long Hp { get; set; } public bool Dead { get; set; } public long BornTimeMs { get; private init; }
    public static bool CanSpawn(GameData data, DBPetInfo owned, int id)=>Build(data,owned,id)!=null;
    /// <summary>
    /// Returns null when Build rejects the pet. Starting Hp is computed from the base attributes by
    /// StatCalculator rather than from CombatStats, and is at least 1 so the pet never starts at
    /// zero.
    /// </summary>
    public static TowerPetUnit? Create(GameData data, DBPetInfo owned, GameSession owner, World world, MonsterService monsters, CombatService combat, long uid, int id, long instance, float x, float y, float z)
    {
        var stats=Build(data,owned,id);if(stats==null)return null;
        return new TowerPetUnit(owner,world,monsters,combat){Uid=uid,SceneEntry=owner.SceneEntry,InstanceId=instance,RuntimeMap=owner.RuntimeMap,X=x,Y=y,Z=z,Face=owner.Face,PetId=id,NpcTemplateId=stats.Value.Npc,Level=stats.Value.Level,
            Element=stats.Value.Element,Camp=stats.Value.Camp,AttackSkills=stats.Value.Skills,SupportSkills=stats.Value.Support,AttackRange=stats.Value.Range,SearchIntervalMs=stats.Value.SearchMs,BaseAttributes=stats.Value.Attributes,Hp=Math.Max(1,StatCalculator.Compute(stats.Value.Attributes,data)[101]),BornTimeMs=MonsterService.NowMs};
    }
    static Stats? Build(GameData data, DBPetInfo owned, int id)
    {
        // Rejects a pet that is not in the owner's list, has no PetBaseConfig row, or whose
        // monster NPC row is missing or is not NPC type 7.
        if(!owned.ListPet.TryGetValue(id,out var pet))return null;
        var cfg=data.Row("PetBaseConfig",id);if(cfg is not JsonElement petCfg)return null;
        int monster=(int)GameData.Int(petCfg,"_iMonster");var npc=data.Row("NPCConfig",monster);if(npc==null||GameData.Int(npc.Value,"_iNPCType")!=7)return null;
        int level=Math.Max(1,pet.Level);
        var attributes=PetCombatRules.Attributes(data,id,pet);
        if(attributes==null||PetCombatRules.Star(data,id,pet) is not JsonElement star)return null;
        var skills=new List<AttackSkill>();var support=new List<AttackSkill>();
        // Ids in the star's active skill list that have no SkillConfig row are skipped. Values are
        // clamped to a cooldown of at least 500 ms, an action time of at least 200 ms and a range
        // of at least 1, so a config distance of 350 gives a range of 3.5.
        if(star.TryGetProperty("_kActiveSkill",out var skillIds)&&skillIds.ValueKind==JsonValueKind.Array)foreach(var item in skillIds.EnumerateArray()){
            int sid=(int)(GameData.Number(item)??0);
            if(data.Row("SkillConfig",sid) is not JsonElement skill)continue;
            var built=new AttackSkill(sid,(int)Math.Max(500,GameData.Int(skill,"_iCD")),(int)Math.Max(200,GameData.Int(skill,"_iActionTime")),Math.Max(1,GameData.Int(skill,"_iDistanceMax")/100f),GameData.Int(skill,"_iActionTimeInfluence")!=0);
            // Support skills take precedence, even when the same row also
            // carries a damage-scale list.
            if(PetCombatRules.SupportFor(skill)!=null)support.Add(built);
            else if(skill.TryGetProperty("_kDamageParam1",out var damage)&&damage.ValueKind==JsonValueKind.Array&&damage.GetArrayLength()>0&&GameData.Number(damage[0])>0&&
                GameData.Int(skill,"_iRelease")is 1 or 2&&GameData.Int(skill,"_iRangeType") is 1 or 2)skills.Add(built);
        }
        // The search interval is 100 ms when there is no AI row and never drops below 50 ms.
        // Attack range is the shortest attack skill range, so the pet closes in until every attack
        // skill reaches; a pet with no attack skills uses 2.
        var ai=data.Row("AIConfig",GameData.Int(npc.Value,"_iAI"));
        return new(monster,level,(int)GameData.Int(npc.Value,"_iElement"),(int)GameData.Int(npc.Value,"_iCamp"),skills.ToArray(),support.ToArray(),(int)Math.Max(50,ai is JsonElement a?GameData.Int(a,"_iSearchTime"):100),skills.Count>0?skills.Min(s=>s.Range):2f,attributes);
    }
    /// <summary>
    /// Starts a cast only when no action is running and the skill is off cooldown. It then books
    /// the cooldown and the action lock and halts movement. Within this class it is the only writer
    /// of _skillReadyMs; Tick reads cooldowns but never sets them.
    /// </summary>
    internal bool TryBeginCast(AttackSkill skill,long now)
    {
        if(now<_nextAttackMs||now<_skillReadyMs.GetValueOrDefault(skill.Id))return false;
        _skillReadyMs[skill.Id]=now+skill.CooldownMs;
        _nextAttackMs=now+ActionMsFor(skill);
        StopMoving();
        return true;
    }
    /// <summary>
    /// Skills influenced by attack speed scale by 100 over stat 115. For example, ActionMs 1000
    /// with stat 115 at 125 gives 800 ms. The result never goes below 200 ms, and a stat of 0 or
    /// less is treated as 1.
    /// </summary>
    internal int ActionMsFor(AttackSkill skill)
        => !skill.AttackSpeedInfluenced?skill.ActionMs:(int)Math.Max(200,Math.Ceiling(skill.ActionMs*100d/Math.Max(1,CombatStats[115])));
    public override void Tick(MapInstance map,GameTime time)
    {
        // Acts only while the pet and owner are alive, the owner is not loading, and the owner's
        // tower attempt is loaded, unsettled and in the pet's instance and scene.
        if(Dead||Hp<=0||_owner.Dead||_owner.SceneLoading||_owner.TowerAttempt is not {Loaded:true,Settled:false} attempt||attempt.InstanceId!=InstanceId||_owner.WorldScene!=WorldScene)return;
        long now=MonsterService.NowMs;if(now<_nextAttackMs)return;
        // Support skills take priority over attacks. The last ready one in config order is chosen,
        // and the tick ends after it is dispatched.
        var support=SupportSkills.LastOrDefault(s=>now>=_skillReadyMs.GetValueOrDefault(s.Id));
        if(support!=null)
        {
            _world.TrackDetached("tower pet support",()=>_combat.TowerPetSupportAsync(_owner,this,support.Id));
            return;
        }
        if(AttackSkills.Count==0)return;
        // Picks a new target when the current one is gone or the search interval has passed. The
        // new target is the nearest live monster in the same instance, measured on the X-Z plane.
        if(_target is not {Dead:false,Hp:>0}||now>=_nextSearchMs){_nextSearchMs=now+SearchIntervalMs;_target=map.Units.OfType<MonsterUnit>().Where(m=>!m.Dead&&m.Hp>0&&m.InstanceId==InstanceId).MinBy(m=>MonsterService.Distance(X,Z,m.X,m.Z));}
        if(_target==null){StopMoving();return;}
        float distance=MonsterService.Distance(X,Z,_target.X,_target.Z);Face=MonsterService.Angle(X,Z,_target.X,_target.Z);
        // A target up to 0.25 beyond the attack range counts as in range, so the pet attacks
        // instead of moving.
        if(distance>AttackRange+0.25f)
        {
            // Each step is capped by speed times frame time and stops at 80% of the range. For
            // example, distance 10, range 2, stat 113 of 500 and a 0.1 s frame give min(8.4, 0.5)
            // = 0.5.
            float step=Math.Min(distance-AttackRange*0.8f,SpeedCm/100f*(float)time.Delta.TotalSeconds);
            if(step>0&&distance>0)
            {
                _moving=true;X+=(_target.X-X)/distance*step;Z+=(_target.Z-Z)/distance*step;map.Moved(this);
                // Position updates locally on every tick, but movement notices are sent at most
                // once every 200 ms.
                if(now>=_nextMoveMs){_nextMoveMs=now+200;_world.TrackDetached("tower pet move",()=>_world.MoveUnitAsync(this,new MovementChangeNtf{Uid=Uid,TransType=MovementTransitionType.MoveTransNormal,MovementInfo=new(){Pos=Pos,Face=Face,ServerTime=now,MoveType=MovementType.MoveTypeWalk,MoveDuration=200,MovementWalk=new(){Dir=Face,Speed=SpeedCm/100f,EndHeight=Y}}}));}
            }
            return;
        }
        StopMoving();if(now<_nextAttackMs)return;
        // Prefers the last attack skill in config order that is ready and whose own range, plus
        // 0.25, covers the distance.
        var chosen=AttackSkills.Reverse().FirstOrDefault(s=>now>=_skillReadyMs.GetValueOrDefault(s.Id)&&distance<=s.Range+0.25f);
        if(chosen==null)return;
        _world.TrackDetached("tower pet attack",()=>_combat.TowerPetAttackAsync(_owner,this,_target,chosen.Id));
    }
    /// <summary>
    /// Sends a notice only when the pet changes from walking to idle, so repeated calls send
    /// nothing.
    /// </summary>
    void StopMoving(){if(!_moving)return;_moving=false;_world.TrackDetached("tower pet stop",()=>_world.MoveUnitAsync(this,new MovementChangeNtf{Uid=Uid,TransType=MovementTransitionType.MoveTransNormal,MovementInfo=new(){Pos=Pos,Face=Face,ServerTime=MonsterService.NowMs,MoveType=MovementType.MoveTypeNone}}));}
    public override EntityBase Entity()
    {
        var e=new EntityBase{Uuid=(ulong)Uid,EntityTemplateID=(ulong)NpcTemplateId,Owner=OwnerId,EntityType=7,EntityCamp=Camp,ElementType=Element,
            State=Dead?EntityState.Dead:EntityState.Alive,Name="",Face=Face,BornTimeMs=BornTimeMs,NotifyType=EntityBase.Types.NotifyType.All,
            MovementInfo=new(){Pos=Pos,Face=Face,ServerTime=MonsterService.NowMs}};
        var sheet=CombatStats;
        // Properties are sent in stat index order. Each base value falls back to the current value
        // when no base exists.
        foreach(var (id,cur) in sheet.Data.OrderBy(p=>p.Key))
        {
            e.Property.Add(new AoIProperty{Idx=id,Data=cur,BaseData=sheet.Base.GetValueOrDefault(id,cur)});
            PublishedAttributeIds.Add(id);
        }
        _combat.PopulateTowerPetBuffs(this,e);
        return e;
    }
    /// <summary>
    /// A base-level notice that carries only identity, camp, element and alive or dead state.
    /// </summary>
    public EntityBase StateChange()=>new(){Uuid=(ulong)Uid,NotifyType=EntityBase.Types.NotifyType.Base,State=Dead?EntityState.Dead:EntityState.Alive,EntityTemplateID=(ulong)NpcTemplateId,EntityCamp=Camp,ElementType=Element};
    /// <summary>
    /// Reports the current Hp under property index 2000.
    /// </summary>
    public AOIAttrChange HpChange()=>new(){EntityUuid=(ulong)Uid,Property={new AoIProperty{Idx=2000,Data=Hp}}};
}
