/*
 * Runs the training ground, where a player hits a fixed dummy monster and, in challenge mode, has
 * the damage summed over a timed window to set a best DPS that unlocks claimable rewards. Spawn
 * points for the three training maps are read from scene files at construction, and hooks on scene
 * load, scene leave and combat damage tie each session's Attempt to its room and dummy. Requests
 * enter or switch maps, restyle the dummy, start or reset a timed run, or claim rewards. Tick
 * notices expired runs and posts FinishAsync, which turns total damage into DPS, persists a higher
 * best and notifies listeners.
 */
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Economy;
using Microsoft.Extensions.Options;
using Google.Protobuf;

namespace LansaNix.Server.Game;

public sealed class TrainingService : IGameTicker
{
    /// <summary>
    /// Message ids used for the responses and the Sync push sent by this service.
    /// </summary>
    public const uint Sync = 5069, ChallengeMode = 84061, AimAward = 84062, ExitChallengeMode = 84063,
        UpdateWoodNpc = 84064, Reconnect = 84065, ChallengeReconnect = 84066, ChallengeReset = 84067;
    private readonly GameData _data; private readonly RoleStore _roles; private readonly CharacterService _character; private readonly FunctionService _functions; private readonly ActivityClock _clock; private readonly InstanceService _instances; private readonly MonsterService _monsters; private readonly AwardService _awards; private readonly GameLoop _loop;
    private long Now => _clock.UtcNow.ToUnixTimeMilliseconds();
    /// <summary>
    /// Challenge length in seconds; falls back to 60 when the key or its number is missing, and the
    /// checked cast throws if the configured value does not fit an int.
    /// </summary>
    private int Duration => _data.Table("PublicParamConfig").TryGetValue("TrainingChallengeTimeLimit", out var v) ? checked((int)(GameData.Number(v) ?? 60)) : 60;
    /// <summary>
    /// One spawn point per training dungeon entry; a map with no point here is refused on entry
    /// with 266.
    /// </summary>
    private readonly Dictionary<long, MapPoint> _points = new();
    /// <summary>
    /// The live attempt per session; removed when the session leaves its scene or role.
    /// </summary>
    private readonly Dictionary<GameSession, Attempt> _attempts = new();
    /// <summary>
    /// Callbacks run after a challenge run has been settled and saved.
    /// </summary>
    public List<Action<GameSession>> ChallengeSettled { get; } = new();
    public TrainingService(GameData data, RoleStore roles, CharacterService character, FunctionService functions, ActivityClock clock, InstanceService instances, SceneService scene, MonsterService monsters, CombatService combat, AwardService awards, GameLoop loop, IOptions<ServerOptions> options)
    {
        (_data,_roles,_character,_functions,_clock,_instances,_monsters,_awards,_loop)=(data,roles,character,functions,clock,instances,monsters,awards,loop);
        // For each training dungeon only the first entry of m_kMonsterSpawnPoints is kept, because
        // the loop breaks after storing it; a missing row, file or key leaves that entry without a
        // point.
        foreach (var entry in new long[]{2100009,2100010,2100011}) if (data.Row("DungeonConfig",entry) is {} dungeon && dungeon.TryGetProperty("_kResSceneEditorName",out var map) && DataFiles.Find(Path.Combine(options.Value.GameDataDir ?? options.Value.DataDir,"sceneeditor"),map.GetString()+".json") is {} path) using (var json=JsonDocument.Parse(File.ReadAllBytes(path))) if (json.RootElement.TryGetProperty("m_kMonsterSpawnPoints",out var spawns)) foreach (var item in spawns.EnumerateObject()) { var point=item.Value.GetProperty("position"); _points[entry]=new MapPoint(point.GetProperty("x").GetSingle(),point.GetProperty("y").GetSingle(),point.GetProperty("z").GetSingle(),item.Value.GetProperty("direction").GetSingle()); break; }
        scene.Loaded.Add(LoadedAsync);
        scene.Leaving.Add(s=>{_attempts.Remove(s);return Task.CompletedTask;});
        combat.EventDamageRecorded.Add((s,m,amount)=>
        {
            // Damage counts only when it hits this session's current dummy inside its own room and
            // no scene load is in progress.
            if(!_attempts.TryGetValue(s,out var a)||!ReferenceEquals(a.Dummy,m)||s.InstanceId!=a.Room.Id||s.SceneLoading)
                return Task.CompletedTask;
            // Hits before Start or after End are not summed, and non-positive amounts are ignored;
            // the checked add throws on overflow.
            if(a.Running&&Now<a.End&&amount>0)
                a.Damage=checked(a.Damage+amount);
            // The dummy is healed to full and cleared of its target after every counted hit, so it
            // never dies.
            m.Hp=m.Template.MaxHp;
            m.Target=null;
            return Task.CompletedTask;
        });
    }
    public async Task LoginAsync(GameSession s)
    {
        // A role with no saved blob starts from an empty record, and the client gets a clone so
        // later edits to s.Training are not shared with the sent message.
        var bytes=_roles.LoadTraining(s.Role.Id); s.Training=bytes==null?new DBTrainingGroundInfo():DBTrainingGroundInfo.Parser.ParseFrom(bytes); await CharacterService.SyncAsync(s,Sync,s.Training.Clone());
    }
    public Task LeaveRoleAsync(GameSession s) {_attempts.Remove(s);return Task.CompletedTask;}
    /// <summary>
    /// Returns 0 when the activity is usable, 3902 when the session or config row is not ready,
    /// 2057 when the open condition fails, and 5801 when the current second lies outside the
    /// activity window.
    /// </summary>
    private int Gate(GameSession s)
    {
        if(!s.ActivitiesReady||s.Role==null||s.Training==null||_data.Row("NewActivityConfig",119)is not {} config)return 3902;
        if(!_functions.ConditionMet(s,GameData.Int(config,"_kOpenCondition")))return 2057;
        return _clock.ResolveActivity(config,Now/1000,s.Role.CreateTime,101).Contains(Now/1000)?0:5801;
    }
    /// <summary>
    /// Decides whether a raw message belongs here: an enter request for one of the three training
    /// maps, or a dungeon event carrying one of the three pile commands.
    /// </summary>
    internal bool IsOwnerRequest(GameSession session,uint message,ReadOnlyMemory<byte> body)
        => session.Role!=null && (message==30400u
            ? EnterDungeonReq.Parser.ParseFrom(body.Span).SceneEntry is 2100009 or 2100010 or 2100011
            : message==30106u && ClientDungeonEvent.Parser.ParseFrom(body.Span).StrCmd is "OnPileChallengeStart" or "OnPileChallengeReset" or "OnPileChallengeEnterOrExit");
    /// <summary>
    /// Returns false only for non-training maps so the caller can route them elsewhere; every
    /// training request gets a 30400 reply, even when refused.
    /// </summary>
    public async Task<bool> TryEnterAsync(GameSession s,EnterDungeonReq req)
    {
        if(req.SceneEntry is not (2100009 or 2100010 or 2100011)) return false;
        using var scope=s.Role!=null && _loop.Owners is {} owners ? await owners.EnterAsync("training/enter",ReservationKey.Role(s.Role.Id)) : (LegacyOwnerScope?)null;
        int result=Gate(s); if(result==0 && (s.SceneLoading||s.Dead))result=284;
        // 7107 refuses entry from any other instance; moving between training maps is allowed
        // because the session already has an attempt.
        if(result==0&&s.InstanceId!=0&&!_attempts.ContainsKey(s))result=7107; if(result==0&&!_points.ContainsKey(req.SceneEntry))result=266;
        await s.SendGameAsync(30400u,new EnterDungeonRsp{Result=result});
        if(result==0)await EnterAsync(s,req.SceneEntry);return true;
    }
    private async Task EnterAsync(GameSession s,long map)
    {
        // Race, element and size carry over from the previous attempt so switching modes keeps the
        // dummy's look; the new attempt starts stopped with no damage.
        var room=_instances.Create(map,[s]); var old=_attempts.GetValueOrDefault(s);
        // If entering fails no new attempt is stored, so the old one, if any, stays.
        if(!await _instances.EnterAsync(room,s,3))return;
        _attempts[s]=new Attempt{Room=room,Challenge=map==2100011,Race=old?.Race??2,Element=old?.Element??1,Size=old?.Size??2};
    }
    private async Task LoadedAsync(GameSession s)
    {
        // Spawning waits for the client to finish loading the attempt's room, and loads of any
        // other room are ignored.
        if(!_attempts.TryGetValue(s,out var a)||s.InstanceId!=a.Room.Id)return;
        await SpawnAsync(s,a);await SnapshotAsync(s,a);
    }
    private async Task SpawnAsync(GameSession s,Attempt a)
    {
        // Existing monsters are cleared first so a respawn replaces the dummy; the challenge uses
        // template 3500001, the practice map 3500000.
        await _instances.ClearMonstersAsync(a.Room,false);var id=a.Challenge?3500001:3500000;var template=_monsters.Template(id);if(template==null)return;
        // The dummy cannot move, attack or roam, and only the practice dummy takes the chosen
        // race, element and size.
        template=template with {SpeedCm=0,AttackRange=0,Aggressive=false,RoamDistance=0}; if(!a.Challenge)template=template with {Race=a.Race,Element=a.Element,Size=a.Size};
        a.Dummy=await _instances.SpawnAsync(a.Room,id,_points[a.Room.SceneEntry],10000,10000,template,true);
    }
    /// <summary>
    /// Stage 105 marks a running challenge and 104 an idle one; var 3500000 carries the end time in
    /// milliseconds, or 0 when not running.
    /// </summary>
    private Task SnapshotAsync(GameSession s,Attempt a) => s.SendGameAsync(30401u,new DungeonBaseInfoNotify{DungeonEntry=a.Room.SceneEntry,DungeonId=a.Room.Id,Level=1,Stage=a.Running?105:104,ChangeType=DungeonBaseInfoNotify.Types.eChangeType.All,
        Vars={new DungeonVar{VarId=3500000,Vi64={a.Running?a.End:0}}}});
    public async Task<bool> TryEventAsync(GameSession s,ClientDungeonEvent req)
    {
        if(req.StrCmd is not ("OnPileChallengeStart" or "OnPileChallengeReset" or "OnPileChallengeEnterOrExit")) return false;
        using var held=await CharacterService.Lock(s);
        if(Gate(s)==0 && _attempts.TryGetValue(s,out var a) && a.Challenge && !s.SceneLoading && !s.Dead)
        {
            // Start is ignored while a run is going; with a 60 second Duration, End becomes Now
            // plus 60000 ms. EnterOrExit only gets the acknowledgement.
            if(req.StrCmd=="OnPileChallengeStart" && !a.Running){a.Damage=0;a.End=Now+Duration*1000L;a.Running=true;await SnapshotAsync(s,a);} else if(req.StrCmd=="OnPileChallengeReset") await ResetAttemptAsync(s,a);
        }
        // The acknowledgement is sent even when the gate or attempt checks fail.
        await s.SendGameAsync(30106u,new NullArg()); return true;
    }
    public async Task ModeAsync(GameSession s,bool challenge)
    {
        using var scope=s.Role!=null && _loop.Owners is {} owners ? await owners.EnterAsync("training/mode",ReservationKey.Role(s.Role.Id)) : (LegacyOwnerScope?)null;
        // Switching modes needs an existing attempt and re-enters the other map, so the run state
        // is rebuilt from scratch.
        int result=Gate(s); if(result==0 && (!_attempts.ContainsKey(s) || s.SceneLoading || s.Dead))result=266;
        if(challenge)await s.SendGameAsync(ChallengeMode,new TrainingChallengeModeResp{Result=result});else await s.SendGameAsync(ExitChallengeMode,new TrainingExitChallengeModeResp{Result=result});
        if(result==0)await EnterAsync(s,challenge?2100011:2100009);
    }
    public async Task UpdateAsync(GameSession s,TrainingUpdateWoodNpcAttrReq req)
    {
        using var scope=s.Role!=null && _loop.Owners is {} owners ? await owners.EnterAsync("training/update",ReservationKey.Role(s.Role.Id)) : (LegacyOwnerScope?)null;
        int result=Gate(s); if(result==0 && (!_attempts.TryGetValue(s,out var a) || a.Challenge || s.SceneLoading))result=266;
        // Race must be 1 to 12, element 1 to 10 and body type 1 to 3, else 82.
        if(result==0 && !((req.Race is >=1 and <=12) && (req.Element is >=1 and <=10) && (req.BodyType is >=1 and <=3))) result=82;
        if(result==0) {var x=_attempts[s];x.Race=req.Race;x.Element=req.Element;x.Size=req.BodyType;await SpawnAsync(s,x);}
        await s.SendGameAsync(UpdateWoodNpc,new TrainingUpdateWoodNpcAttrResp{Result=result});
    }
    public async Task ReconnectAsync(GameSession s,bool challenge)
    {
        var a=_attempts.GetValueOrDefault(s);
        // Neither reply checks the gate; with no attempt the defaults match Attempt's own defaults
        // of 2, 1 and 2.
        if(challenge)await s.SendGameAsync(ChallengeReconnect,new TrainingChallengeReconnectRes{EndTime=a is {Running:true}?a.End:0,TotalDamage=a?.Damage??0});
        else await s.SendGameAsync(Reconnect,new TrainingReconnectRes{Race=a?.Race??2,Ele=a?.Element??1,Body=a?.Size??2,IsChallenge=a?.Challenge==true?1:0});
    }
    public async Task ResetAsync(GameSession s)
    {
        using var held=await CharacterService.Lock(s);int result=Gate(s);
        if(result==0&&(!_attempts.TryGetValue(s,out var a)||!a.Challenge||s.SceneLoading))result=266;
        if(result==0)await ResetAttemptAsync(s,_attempts[s]);
        await s.SendGameAsync(ChallengeReset,new TrainingChallengeResetRes{Result=result});
    }
    /// <summary>
    /// Settling is cleared too, so Tick can settle the next run of this attempt.
    /// </summary>
    private async Task ResetAttemptAsync(GameSession s,Attempt a)
    {
        a.Running=false;
        a.Damage=0;
        a.End=0;
        a.Settling=false;
        await SpawnAsync(s,a);
        await SnapshotAsync(s,a);
    }
    public async Task ClaimAsync(GameSession s,TrainingAimAwardReq req)
    {
        using var held=await CharacterService.Lock(s,new[]{ReservationKey.Entity("training-claims",s.Role.Id.ToString(),"state")});
        int result=Gate(s);
        // An empty or duplicated id list fails as a whole with 82.
        if(result==0 && (req.AimAwardIds.Count==0 || req.AimAwardIds.Distinct().Count()!=req.AimAwardIds.Count))
            result=82;
        var root=RootJob(_data,s.Progress?.Career ?? 0);
        // Claims are built on a clone so a failed check or failed save leaves s.Training
        // untouched.
        var grants=new List<AwardGrant>(); var next=s.Training?.Clone()??new DBTrainingGroundInfo();
        if(result==0) foreach(var id in req.AimAwardIds)
        {
            if(_data.Row("TrainingAimAwardConfig",id) is not {} config){result=1511;break;}
            // 2062 for an id already recorded as claimed; 105 when the reward is for another root
            // job or the best DPS is below its threshold.
            if(next.ClaimedAwardIds.Contains(id)){result=2062;break;}
            if(GameData.Int(config,"_iRootJob")!=root || next.MaxDps<GameData.Int(config,"_iDps")){result=105;break;}
            // Groups without a MultiverseGroupConfig row are resolved directly; otherwise they go
            // through Resolve with 101.
            var group=GameData.Int(config,"_iAward");grants.AddRange((_data.Row("MultiverseGroupConfig",group)==null ? _awards.ResolveDirect(s,group) : _awards.Resolve(s,group,101)).Grants);next.ClaimedAwardIds.Add(id);
        }
        if(result==0)
        {
            var claimed=next.ToByteArray();
            // Ids are sorted, so claiming 7 and 3 in either order gives the same key ending in
            // 3-7.
            var key="training/claim/"+s.Role.Id+"/"+string.Join('-',req.AimAwardIds.Order());
            var economy=EventEconomy.ForRole(_data,s,"training-claim",key,Array.Empty<(int,long)>(),grants,(req.AimAwardIds.Order().ToArray(),next.MaxDps,grants.Select(g=>(g.Entry,g.Count,g.BindType,g.ExpireTimeStamp)).ToArray()));
            // The training blob and economy record are written in the award transaction, and
            // s.Training is replaced only through the success callback.
            var ok=await _character.ApplyAwardAsync(s,new AwardPlan(0,0,grants),0,null,null,null,1,null,null,null,tx=>{tx.RoleBlob(s.Role.Id,"training",claimed);tx.WithEventEconomy(economy);},true,()=>s.Training=next);
            if(!ok)result=159;
            else await CharacterService.SyncAsync(s,Sync,next.Clone());
        }
        await s.SendGameAsync(AimAward,new TrainingAimAwardResp{Result=result});
    }
    /// <summary>
    /// Walks parent links to the job just below 1000: for example a job whose parent is 1200, whose
    /// parent is 1000, yields 1200, and 1000 itself yields 1000. A missing row or more than ten
    /// hops yields 0.
    /// </summary>
    internal static long RootJob(GameData data,long job)
    {
        for(int hop=0;hop<10;hop++)
        {
            if(job==1000)return job;
            if(data.Row("JobConfig",job) is not {} row)break;
            long parent=GameData.Int(row,"_iParentId");if(parent==1000)return job;job=parent;
        }
        return 0;
    }
    private async Task FinishAsync(GameSession s,Attempt a)
    {
        try{
        // Checked once before taking the lock and again after, since the run may have been reset,
        // replaced or moved while waiting.
        if(!a.Running||Now<a.End||!_attempts.TryGetValue(s,out var current)||!ReferenceEquals(current,a)||s.InstanceId!=a.Room.Id)return;
        // DPS is total damage over the full duration in whole seconds, so 125000 damage in 60
        // seconds gives 2083; Max guards a zero duration.
        var dps=a.Damage/Math.Max(1,Duration);
        using var held=await CharacterService.Lock(s);
        if(!a.Running||Now<a.End||!_attempts.TryGetValue(s,out current)||!ReferenceEquals(current,a)||s.InstanceId!=a.Room.Id)return;
        var next=s.Training.Clone();next.MaxDps=Math.Max(next.MaxDps,dps);
        var tx=_roles.NewTransaction();
        tx.RoleBlob(s.Role.Id,"training",next.ToByteArray());
        // s.Training and Running change only once the commit reports back, so the best DPS only
        // rises.
        await _roles.CommitAsync(tx,"training/result",_=>{s.Training=next;a.Running=false;});
        await s.SendGameAsync(30403u,new DungeonResNotify{DungeonEntry=a.Room.SceneEntry,Res=DungeonRes.Success,Data=new DungeonResData{TrainingGroundData=new TrainingGroundResData{MaxDps=dps,SumDamage=a.Damage}}});
        await CharacterService.SyncAsync(s,Sync,next.Clone());await SnapshotAsync(s,a);
        // The finally clears Settling on every exit, early returns included, so a run that was not
        // settled can be picked up again.
        if(a.Challenge)foreach(var listener in ChallengeSettled)listener(s);}finally{a.Settling=false;}
    }
    public void Tick(GameTime time)
    {
        // The dictionary is copied because FinishAsync and leave hooks may change it; Settling
        // stops a run being posted twice, and the post is given a callback that clears Settling
        // again.
        foreach(var (s,a)in _attempts.ToArray())if(a.Running&&!a.Settling&&Now>=a.End){a.Settling=true;_loop.PostOwned(s,()=>FinishAsync(s,a),"training finish",()=>a.Settling=false);}
    }
    /// <summary>
    /// Mutable per-session state; End and Damage are milliseconds and summed hit points, and the
    /// look defaults match the reconnect defaults.
    /// </summary>
    private sealed class Attempt{public required InstanceService.Room Room;public MonsterUnit? Dummy;public bool Challenge,Running;public long End,Damage;public bool Settling;public int Race=2,Element=1,Size=2;}
}
