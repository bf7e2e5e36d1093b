using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class MvpService : IGameTicker
{
    public const uint PreNotice=43008, BriefInfo=43009, AwardNum=43011, ReportRank=43012, DeadNotify=43013, ResultNtf=43014;
    private const uint SystemBroadcast=1022;
    private const int RefreshMessage=603, DieMessage=604, TeamCap=3, JoinCap=5, FirstCap=3, EndCap=3, ResetHour=5, RankedTeams=10;
    private const long NoticeBeforeMs=120_000;
    private readonly GameData _data;
    private readonly TestingSwitches _testing;
    private readonly AccountStore _accounts;
    private readonly MonsterService _monsters;
    private readonly WorldData _worldData;
    private readonly CharacterService _character;
    private readonly RewardService _rewards;
    private readonly TaskService _tasks;
    private readonly TeamService _teams;
    private readonly SessionRegistry _sessions;
    private readonly ILogger<MvpService> _log;
    private readonly World _world;
    private readonly GameLoop _loop;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private const int LordsMane=1_009_015;
    internal int LordsManePercent{get;set;}=10;
    private Dictionary<int,State> _states;
    private TimeSpan _sinceCheck;
    private readonly Random _random=new();
    /// <summary>
    /// Per-line boss states keyed by public line runtime. Only lines with Id above 1 get an entry,
    /// and only for bosses whose map is that line's scene entry.
    /// </summary>
    private readonly Dictionary<RuntimeMapKey,Dictionary<int,State>> _lineStates=[];
    /// <summary>
    /// Death times per config, read by ActivateLine so a newly opened line inherits an active
    /// respawn cooldown.
    /// </summary>
    private readonly Dictionary<int,long> _lastDeath=[];
    private readonly Dictionary<MonsterUnit,PreparedKill> _preparedKills=[];
    private readonly Dictionary<MonsterUnit,(long KillerId,long Damage,long FirstPlayer,bool Created)> _unpublishedLethalHits=[];
    private readonly Dictionary<MonsterUnit,UnknownKill> _unknownKills=[];
    private readonly Dictionary<int,IReadOnlyList<BossSkillPlan>> _plans=[];
    private readonly RoleObligations<MvpObligationRow> _awardObligations;
    private const int SummonCount=3, SelfDestructBuff=5_002_801, DefaultMinionLifeMs=15_000;
    private const long FieldUidBase=36_028_797_018_963_968;
    private long _fieldSerial;
    private HashSet<int> _frenzyNpcs;
    internal Func<string,Task>? BeforeSettlementProbeForTest{get;set;}
    internal Func<string,Task>? AfterSettlementCommitForTest{get;set;}
    internal Func<string,Task>? BeforeRetainedPublicationForTest{get;set;}
    public List<Action<GameSession>> ParticipantSettled{get;}=[];
    public MvpService(GameData data,AccountStore accounts,MonsterService monsters,WorldData worldData,CharacterService character,RewardService rewards,TaskService tasks,TeamService teams,CombatService combat,BuffService buffs,SessionRegistry sessions,World world,GameLoop loop,SceneService scene,PublicLineManager lines,ILogger<MvpService> log,TestingSwitches testing)
    {
        _testing=testing;_buffs=buffs;_data=data;_accounts=accounts;_monsters=monsters;monsters.Born.Add(ApplyBornBuffsAsync);_worldData=worldData;_character=character;_rewards=rewards;_tasks=tasks;_teams=teams;_sessions=sessions;_log=log;_world=world;_loop=loop;_combat=combat;
        // Award payments are tied to a role. The obligation finds the role's live session and pays
        // through PayAsync only once that session has Progress loaded.
        _awardObligations=new("MVP award",accounts,loop,TimeProvider.System,role=>sessions.All().FirstOrDefault(s=>s.Role?.Id==role),s=>s.Progress!=null,PayAsync,ObligationRetry.NextRecovery,log);
        combat.EventDamageRecorded.Add((s,m,damage)=>{OnDealt(s,m,damage);return Task.CompletedTask;});
        // Kill handling is split across combat stages: prepare before a lethal hit is published,
        // finalize after it, and undo when the hit is rolled back.
        combat.Taken.Add(OnTaken);combat.BeforeLethalPublication.Add(PrepareKilledAsync);combat.AfterLethalPublication.Add(FinalizePreparedAsync);combat.LethalHitRolledBack.Add(RollbackUnpublishedLethal);combat.Killed.Add(OnKilledAsync);
        combat.IncomingDamageAdjusters.Add((m,_,_,damage)=>Task.FromResult(FrenzyDealt(m,damage)));
        combat.DamageAdjusters.Add((_,m,_,_,damage)=>FrenzyTaken(m,damage));
        scene.PublicLineOpened.Add(ActivateLine);
        lines.HasPendingWork.Add(HasPendingWork);
        // Inserted at the front of Retiring, so this cleanup is placed ahead of any retire
        // handlers added earlier.
        lines.Retiring.Insert(0,RetireLineAsync);
    }
    public Task BriefAsync(GameSession s)
    {
        var rsp=new MVPBriefInfoRsp{Result=0};
        // A player on a public line above 1, standing in the boss's own scene, sees that line's
        // state instead of the line-1 state when the line has one.
        foreach(var x in States().Values.OrderBy(x=>x.Def.CfgId)){var st=x;if(s.RuntimeMap.Kind==RuntimeMapKind.PublicLine&&s.LineNumber>1&&s.SceneEntry==st.Def.MapId&&_lineStates.TryGetValue(s.RuntimeMap,out var line)&&line.TryGetValue(st.Def.CfgId,out var lineState))st=lineState;rsp.Infos.Add(new MVPBriefInfo{CfgId=st.Def.CfgId,State=st.Phase,StateTime=st.StateTimeMs,Level=st.Def.Level});}
        return s.SendGameAsync(BriefInfo,rsp);
    }
    public async Task AwardNumAsync(GameSession s)
    {
        var role=s.Role!.Id;
        // Holds a role reservation while counters are loaded and possibly rewritten. Without an
        // owner registry there is no scope.
        using var scope=_loop.Owners is {}owners?await owners.EnterAsync("mvp/daily-counter",ReservationKey.Role(role)):null;
        (MVPPlayerInfo Info,bool Mutated)=await LoadCountersAsync(role);
        // Counters that changed on load, such as after a daily reset, are written back before
        // replying.
        if(Mutated){var plan=new RoleItemPlanBuilder(_accounts);plan.Add(new MvpWritePlan(role,CounterRow(Info)));await plan.CommitAsync(_accounts,"mvp/daily-counter-reset");}
        // In testing mode the client gets empty counters that keep only LastTime. The stored row
        // is unchanged because the commit already happened.
        if(_testing.UnlimitedRewards)Info=new MVPPlayerInfo{PlayerId=role,LastTime=Info.LastTime};
        await s.SendGameAsync(AwardNum,new MVPAwardNumRsp{Result=0,Info=Info});
    }
    public Task ReportAsync(GameSession s,MVPReportRankReq req)
    {
        var rsp=new MVPReportRankRsp{Result=0};
        // Versions are death times, sent newest first. A request version of 0 means the latest
        // death, and LastOrDefault gives 0 when the boss has never died, which finds no report.
        if(States().TryGetValue((int)req.CfgId,out var st)){if(s.RuntimeMap.Kind==RuntimeMapKind.PublicLine&&s.LineNumber>1&&s.SceneEntry==st.Def.MapId&&_lineStates.TryGetValue(s.RuntimeMap,out var line)&&line.TryGetValue(st.Def.CfgId,out var lineState))st=lineState;rsp.VersionList.Add(st.DeadMs.AsEnumerable().Reverse());var v=req.ReportVersion!=0?req.ReportVersion:st.DeadMs.LastOrDefault();if(st.Reports.TryGetValue((v,req.Tp),out var info))rsp.Info=info;}
        return s.SendGameAsync(ReportRank,rsp);
    }
    public async Task<string> GmAsync(string[] args)
    {
        var states=States();
        // With a third argument above 1, the command targets that line's states for the boss named
        // in args[1]. An unparsable config becomes 0 and finds nothing.
        if(args.Length>=3&&int.TryParse(args[2],out var line)&&line>1&&states.TryGetValue(int.TryParse(args[1],out var requestedCfg)?requestedCfg:0,out var requested)&&_lineStates.TryGetValue(RuntimeMapKey.Public(requested.Def.MapId,line),out var lineStates))states=lineStates;
        if(args.Length>=2&&int.TryParse(args[1],out var cfg)&&states.TryGetValue(cfg,out var st)){var cfgText=cfg.ToString(CultureInfo.InvariantCulture);using var scope=args[0]is "spawn"or "weaken"&&_loop.Owners is {} owners?await owners.EnterAsync("mvp/gm",args[0]=="spawn"&&st.Runtime.LineNumber==1?[ReservationKey.Entity("mvp_cooldown",cfgText,"state"),ReservationKey.Entity("mvp_state",cfgText,"state")]:[ReservationKey.Entity("mvp_cooldown",cfgText,"state")]):null;switch(args[0]){case "spawn":if(st.Unit is{Dead:false})return $"MVP {cfg} is alive on {st.Def.MapId}.";await SaveStateAsync(st,MVP_STATE.Born,MonsterService.NowMs,false);return $"MVP {cfg} {NpcName(st.Def.NpcId)} respawns on {st.Def.MapId} {_data.MapName(st.Def.MapId)}.";case "weaken":if(st.Unit is not{Dead:false} u)return $"MVP {cfg} is not alive.";if(u.Hp<=0||st.Phase!=MVP_STATE.Born||_preparedKills.ContainsKey(u)||_unknownKills.ContainsKey(u))return $"MVP {cfg} is settling its death.";u.Hp=1;return $"MVP {cfg} has 1 HP.";case "where":return st.Unit is{} n?FormattableString.Invariant($"{st.Def.MapId} {n.X:0.0} {n.Z:0.0}"):$"MVP {cfg} is not alive ({st.Phase}).";}}
        // Remaining cooldown uses whole minutes with integer division. For example, a state time
        // of 0, refresh of 600000 and now of 300000 gives 5 min.
        return string.Join("; ",states.Values.OrderBy(x=>x.Def.CfgId).Select(x=>$"{x.Def.CfgId} {NpcName(x.Def.NpcId)} @{x.Def.MapId} {x.Phase}{(x.Phase==MVP_STATE.Reborn?$" in {((x.StateTimeMs+x.Def.RefreshMs-MonsterService.NowMs)/60000)} min":"")}"));
    }
    public void ActivateLine(RuntimeMapKey runtime)
    {
        if(runtime.Kind!=RuntimeMapKind.PublicLine||runtime.Id==1||_lineStates.ContainsKey(runtime))return;
        var states=new Dictionary<int,State>();var now=MonsterService.NowMs;
        // The later of the recorded death and a line-1 Reborn time decides the phase. With dead
        // 1000 and refresh 60000, now 30000 gives Reborn at 1000, while now 70000 gives Born at
        // 70000.
        foreach(var x in States().Values.Where(s=>s.Def.MapId==runtime.SceneEntry)){var dead=Math.Max(_lastDeath.GetValueOrDefault(x.Def.CfgId),x.Phase==MVP_STATE.Reborn?x.StateTimeMs:0);states[x.Def.CfgId]=new State{Def=x.Def,Runtime=runtime,Phase=dead>0&&now<dead+x.Def.RefreshMs?MVP_STATE.Reborn:MVP_STATE.Born,StateTimeMs=dead>0&&now<dead+x.Def.RefreshMs?dead:now};}
        _lineStates[runtime]=states;
    }

    /// <summary>
    /// The line is busy while any boss has work in flight or deadlines still queued.
    /// </summary>
    public bool HasPendingWork(RuntimeMapKey runtime)=>_lineStates.TryGetValue(runtime,out var states)&&states.Values.Any(s=>s.Pending>0||s.Deadlines.Count>0);
    public async Task RetireLineAsync(RuntimeMapKey runtime)
    {
        // Removing the entry first stops lookups through _lineStates from reaching these states
        // again.
        if(!_lineStates.Remove(runtime,out var states))return;
        // Kill bookkeeping that belongs to this line's states is dropped, so no settlement
        // continues for them.
        foreach(var monster in _preparedKills.Where(kv=>states.ContainsValue(kv.Value.State)).Select(kv=>kv.Key).ToArray())_preparedKills.Remove(monster);
        foreach(var monster in _unknownKills.Where(kv=>states.ContainsValue(kv.Value.State)).Select(kv=>kv.Key).ToArray())_unknownKills.Remove(monster);
        foreach(var monster in _unpublishedLethalHits.Where(kv=>states.Values.Any(s=>s.Unit==kv.Key)).Select(kv=>kv.Key).ToArray())_unpublishedLethalHits.Remove(monster);
        // Retired stops Schedule from queuing new work and makes queued work skip its body.
        foreach(var st in states.Values){st.Retired=true;st.Deadlines.Clear();}
        // Waits only for states with work in flight. EndPending completes Quiesced when the last
        // piece finishes on a retired state.
        await Task.WhenAll(states.Values.Where(s=>s.Pending>0).Select(s=>s.Quiesced.Task));
        foreach(var st in states.Values)
        {
            // Teardown happens after quiescing, so running work never sees the unit, minions,
            // fields or stats vanish.
            st.Unit=null;st.Minions.Clear();foreach(var field in st.Fields.ToList())await RemoveFieldAsync(st,field);st.Stats.Clear();
        }
    }
    private static void EndPending(State st){if(--st.Pending==0&&st.Retired)st.Quiesced.TrySetResult();}
    private void Schedule(State st,TimeSpan delay,Func<Task> work,MonsterUnit? actor=null)
    {
        // The deadline is loop time plus delay. The optional actor is stored with the work.
        if(!st.Retired)st.Deadlines.Add((_loop.Now+delay,work,actor));
    }
    private async Task RunDeadlineAsync(State st,Func<Task> work)
    {
        // Retired is checked again because the line may retire between scheduling and execution.
        // Failures are logged, and the finally block always ends the pending count.
        try{if(!st.Retired)await work();}
        catch(Exception ex){_log.LogError(ex,"MVP deadline failed for {Cfg} on {Runtime}",st.Def.CfgId,st.Runtime);}
        finally{EndPending(st);}
    }
}
