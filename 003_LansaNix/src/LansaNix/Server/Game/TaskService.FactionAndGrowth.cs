/*
 * Keeps per-player quest state for a daily faction points track, rank-gated growth modules, a
 * chain of growth titles and guild events, and stages event credit as commit plans. Faction points
 * go into `TaskRuntime.FactionPoints` under a daily cap, and every running faction-points target
 * gains them. The accept methods add or remove tasks and return how many changed.
 * `StartFactionDay` clears the faction tasks and their totals once the stamped day differs from
 * the current daily epoch. `StageEventTarget` works on a cloned task set that replaces
 * `session.Tasks` only when the plan's commit action runs.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TaskService {
    /// <summary>
    /// When this delegate is null, `FactionTier` treats the player as camp 1.
    /// </summary>
    public Func<GameSession,int> FactionCamp { get; set; }
    public Func<GameSession,GameSession,bool> FactionRivals { get; set; }
    public Action<GameSession,long> FactionGuildAward { get; set; }
    /// <summary>
    /// Both task ids come from `PublicParamConfig` and use the literal only when the key is absent
    /// or not numeric.
    /// </summary>
    private long FactionQuest => FactionParam("TerritoryWorldTaskID",1101000);
    private long FactionClaim => FactionParam("TerritoryWarDailyRewardTask",1101001);
    private long FactionParam(string key,long fallback)
        => _data.Table("PublicParamConfig").TryGetValue(key,out var value) ? (long)(GameData.Number(value)??fallback) : fallback;
    /// <summary>
    /// Nothing is queued unless the session holds a task with a crystal target, and each call adds
    /// 1.
    /// </summary>
    public void OnFactionCrystalCollected(GameSession s) { if (Holds(s,TFactionCrystal)) _loop.PostOwned(s,()=>ProgressAsync(s,TFactionCrystal,1),"quest faction crystal",null); }
    internal Task OnFactionPlayerKilledAsync(GameSession killer,GameSession victim) {
        // A null `FactionRivals` delegate yields no progress. The work is posted to the loop, so
        // the returned task completes at once.
        if (Holds(killer,TRivalKill) && FactionRivals?.Invoke(killer,victim)==true) _loop.PostOwned(killer,()=>ProgressAsync(killer,TRivalKill,0,t=>t[0]==TFactionPoints),"quest faction kill",null);
        return Task.CompletedTask;
    }
    public void OnFactionCampChanged(GameSession s) {
        var tier=FactionTier(s);
        // A refresh is queued only when the session holds a tiered faction task whose tier no
        // longer matches the camp.
        if (s.Tasks is {} t&&FactionTiers().Any(r=>r.Value!=tier&&t.Infos.ContainsKey(r.Key))) QueueRefresh(s);
    }
    private void AddFactionPoints(GameSession s,long taskId,AwardPlan a) {
        if(taskId==FactionQuest) FactionGuildAward?.Invoke(s,s.Daily?.DailyEpoch??0);
        if (s.Tasks==null || !FactionPoints().TryGetValue(taskId,out var points)) return;
        // The day is stamped before points are added, so `StartFactionDay` can later see that the
        // total is stale.
        TakeFactionDay(s);
        var runtime=s.TaskRuntime;
        // With a limit of 3000, 2900 points already earned and a task worth 250, only 100 are
        // added. At the cap the result is 0 and the method returns.
        points=Math.Min(points,Math.Max(0L,FactionParam("TerritoryWarzoneTaskPointsLimit",3000)-runtime.FactionPoints));
        if (points<=0) return;
        runtime.FactionPoints+=points;
        foreach (var i in s.Tasks.Infos.Values.Where(i=>i.Status==Running)) {
            var d=Defs()[i.TaskId];
            for(int k=0;k<d.Targets.Length&&k<i.CompleteNum.Count;k++) {
                var t=d.Targets[k];
                // Only two-element faction-points targets with a positive requirement gain points,
                // and a negative count is treated as 0. For example, a requirement of 500 at 450
                // plus 100 points gives 500.
                if (t!=null&&t.Length==2&&t[0]==TFactionPoints&&t[1]>0) i.CompleteNum[k]=Math.Min(t[1],Math.Max(0,i.CompleteNum[k])+points);
            }
        }
    }
    /// <summary>
    /// Maps each faction sub-task id to the points parsed from the second element of its `Name`
    /// array as an invariant integer string. Entries that fail to parse or are not positive are
    /// dropped. The result is cached.
    /// </summary>
    private Dictionary<long,long> FactionPoints()=>_factionPoints??=TaskConfig.All(_data)
        .Where(r=>r.TaskType==FactionSubTaskType)
        .Select(r=>(id:r.TaskId,
            points:r.Name is {ValueKind:JsonValueKind.Array} name&&name.GetArrayLength()>=2&&name[1].ValueKind==JsonValueKind.String
                &&long.TryParse(name[1].GetString(),System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture,out var v)?v:0L))
        .Where(r=>r.points>0).ToDictionary(r=>r.id,r=>r.points);
    /// <summary>
    /// Groups the faction sub-tasks by the type of their first target and ranks each group by
    /// points, then by id. The rank is the required tier, so points of 100, 200 and 300 give tiers
    /// 1, 2 and 3.
    /// </summary>
    private Dictionary<long,int> FactionTiers()=>_factionTiers??=FactionPoints()
        .Where(kv=>Defs().TryGetValue(kv.Key,out var d)&&d.Targets.Length>0)
        .GroupBy(kv=>Defs()[kv.Key].Targets[0][0])
        .SelectMany(g=>g.OrderBy(kv=>kv.Value).ThenBy(kv=>kv.Key).Select((kv,i)=>(kv.Key,i+1)))
        .ToDictionary(p=>p.Key,p=>p.Item2);
    /// <summary>
    /// Camps 2 and 4 map to tier 2, camps 3 and 5 to tier 3, and any other camp to tier 1.
    /// </summary>
    private int FactionTier(GameSession s) => (FactionCamp?.Invoke(s)??1) switch {2 or 4=>2,3 or 5=>3,_=>1};
    private int AcceptFactionTasks(GameSession session) {
        if(!Defs().ContainsKey(FactionQuest)) return 0;
        // A day rollover is counted even when the faction function is closed.
        var n=StartFactionDay(session);
        if(!_functions.IsOpen(session,FactionFunction)) return n;
        TakeFactionDay(session);
        if(!Active(session,FactionQuest)&&!IsDelivered(session,FactionQuest)&&Ready(session,Defs()[FactionQuest])) { Accept(session,FactionQuest); n++; }
        var open=session.TaskRuntime.FactionPoints < FactionParam("TerritoryWarzoneTaskPointsLimit",3000);
        var tier=FactionTier(session);
        foreach(var(id,requiredTier) in FactionTiers()) {
            // Once the daily cap is reached, or the tier differs, the sub-task is removed instead
            // of accepted, and each removal counts as a change.
            if (!open||requiredTier!=tier) { if (session.Tasks.Infos.Remove(id)) n++; continue; }
            if(!Active(session,id)) { Accept(session,id); n++; }
        }
        return n;
    }
    private int StartFactionDay(GameSession session) {
        var day=session.Daily?.DailyEpoch??0; var runtime=session.TaskRuntime;
        // The reset needs a known current day, a stamped day and a difference between them. `n`
        // starts at 1 so that the reset itself counts as a change.
        if(day<=0 || runtime.FactionDay==0 || runtime.FactionDay==day) return 0;
        int n=1;
        // The main quest and the claim task are wiped along with the sub-tasks, so all of them can
        // be accepted again on the new day.
        foreach(long id in FactionPoints().Keys.Append(FactionQuest).Append(FactionClaim)) {
            if(session.Tasks.Infos.Remove(id)) n++;
            session.Tasks.CompleteTaskNum.Remove(id);
        }
        runtime.FactionDay=0; runtime.FactionPoints=0;
        return n;
    }
    /// <summary>
    /// A stamp of 0 means unstamped, so only the first gain or accept of a day records the epoch.
    /// </summary>
    private static void TakeFactionDay(GameSession session) { if(session.TaskRuntime.FactionDay==0) session.TaskRuntime.FactionDay=session.Daily?.DailyEpoch??0; }
    public Func<GameSession,Task> SyncGrowthClass { get; set; }
    /// <summary>
    /// Keeps rows with a positive rank, an existing module row and a known task definition, keyed
    /// by task id to (module, rank).
    /// </summary>
    internal IReadOnlyDictionary<long,(long Module,int Rank)> GrowthClassTasks()=>_growthClass??=_data.Table("TaskConfig").Values
        .Where(r=>r.ValueKind==JsonValueKind.Object && GameData.Int(r,"_iTaskType")==GrowthClassType && GameData.Int(r,"_iStrongerRank")>0
            && _data.Row("BecomeStrongerConfig",GameData.Int(r,"_iTaskSonType"))!=null && Defs().ContainsKey(GameData.Int(r,"_iTaskID")))
        .ToDictionary(r=>GameData.Int(r,"_iTaskID"),r=>(GameData.Int(r,"_iTaskSonType"),(int)GameData.Int(r,"_iStrongerRank")));
    /// <summary>
    /// Both the overall function and the module row's own `_iFunction` must be open.
    /// </summary>
    internal bool GrowthModuleOpen(GameSession session,long module) => _functions.IsOpen(session,BecomeStrongerFunction)
        && _data.Row("BecomeStrongerConfig",module) is {} moduleRow && _functions.IsOpen(session,GameData.Int(moduleRow,"_iFunction"));
    internal int GrowthStage(GameSession session,long module) {
        var ranks=GrowthClassTasks().Where(t=>t.Value.Module==module).GroupBy(t=>t.Value.Rank).OrderBy(g=>g.Key).ToList();
        int stage=1;
        foreach(var rank in ranks) {
            // Ranks are walked in ascending order. A gap in the ranks, or any undelivered task in
            // a rank, stops the advance.
            if(rank.Key>stage||!rank.All(t=>IsDelivered(session,t.Key))) break;
            stage=rank.Key+1;
        }
        // With ranks 1, 2 and 3 and only rank 1 delivered, the stage is 2. When every rank is
        // delivered, 4 is capped to 3. With no ranks the stage is 1.
        return Math.Min(stage,ranks.Count==0?1:ranks[^1].Key);
    }
    private int AcceptGrowthClass(GameSession session) {
        int n=0;
        foreach(var module in GrowthClassTasks().Values.Select(t=>t.Module).Distinct()) {
            if(!GrowthModuleOpen(session,module)) continue;
            int stage=GrowthStage(session,module);
            foreach(var(id,row) in GrowthClassTasks()) {
                // Every task at or below the stage that is neither active nor delivered is
                // accepted.
                if(row.Module!=module||row.Rank>stage||Active(session,id)||IsDelivered(session,id)) continue;
                Accept(session,id); n++;
            }
        }
        return n;
    }
    /// <summary>
    /// Titles are ordered by level, then id, and rows whose parent task has no definition are
    /// skipped.
    /// </summary>
    private List<(long Parent,long[] Children)> GrowthTitles()=>_growthTitles??=_data.Table("NewbieTitlesConfig").Values
        .Where(r=>r.ValueKind==JsonValueKind.Object && GameData.Int(r,"_iTaskID")>0)
        .OrderBy(r=>GameData.Int(r,"_iLev")).ThenBy(r=>GameData.Int(r,"_iID"))
        .Select(r=>(Parent:GameData.Int(r,"_iTaskID"),Children:Longs(r,"_iSubTaskId")))
        .Where(t=>Defs().ContainsKey(t.Parent)).ToList();
    private int AcceptGrowthTitle(GameSession session) {
        int n=0;
        // Only the first undelivered title is handled, and the loop breaks after it whether or not
        // the parent was found.
        foreach(var(parent,children) in GrowthTitles()) {
            if (IsDelivered(session,parent)) continue;
            // Children are accepted before their parent.
            foreach(long id in children.Append(parent)) if (Defs().ContainsKey(id)&&!Active(session,id)&&!IsDelivered(session,id)) { Accept(session,id); n++; }
            if(!session.Tasks.Infos.TryGetValue(parent,out var info)) break;
            // The chapter is locked when the parent carries a nonzero condition that is not met.
            info.IsChapterLocked=Defs()[parent].Condition!=0 && !_functions.ConditionMet(session,Defs()[parent].Condition);
            break;
        }
        return n;
    }
    private static bool ChapterLocked(Romsg.TaskInfo info) => info.IsChapterLocked;
    private bool GuildEventTask(long task) => GuildEventTasks.Values.Any(tasks=>tasks.Contains(task));
    public void OnGuildEventJoined(GameSession s,GuildEvent guildEvent) {
        // Two-element targets add their second element, and only tasks listed for this event
        // progress.
        var tasks=GuildEventTasks[guildEvent]; _loop.PostOwned(s,()=>ProgressAsync(s,TBarroomActTime,t=>t.Length==2?t[1]:0,def=>tasks.Contains(def.Id)),"quest guild event",null);
    }
    public void OnGuildEventJoined(long role,GuildEvent guildEvent) {
        // Roles without an online session are ignored.
        if (_sessions.All().FirstOrDefault(s=>s.Role.Id==role) is {} s) OnGuildEventJoined(s,guildEvent);
    }
    public void OnTerritoryBattleSettled(long role,int round)
        => OnGuildEventJoined(role,round>=2?GuildEvent.BarbarianInvasion:GuildEvent.MonsterSiege);
    public void OnGuildWarScored(long role) {
        if (_sessions.All().FirstOrDefault(s=>s.Role.Id==role) is {} session) QueueRefresh(session);
    }
    internal CharacterService.FirstCardSightPlan StageMvpParticipant(GameSession session,string source,long npc=0,bool withParty=false)
        => StageEventTarget(session,"mvp/"+source,(long[] target)=>target[0] is TMvp or TMvpOnce || ConnectMvp(target,npc,withParty));
    /// <summary>Stages an MVP kill's credit to a participant's MVP targets, for the kill settlement to commit.</summary>
    internal CharacterService.FirstCardSightPlan PrepareFirstCardSight(GameSession session)
        => StageMvpParticipant(session,"kill/"+session.Role.Id+"/"+_clock.GetUtcNow().ToUnixTimeMilliseconds());
    internal CharacterService.FirstCardSightPlan StageTimedBattleSettlement(GameSession session,int entry,string source,Func<long[],long> weekly=null) {
        // Entries other than 2 and 6 stage nothing.
        if (entry!=2&&entry!=6) return null;
        // A timed-battle target gets 1. Any other target gets the weekly delegate's amount, or 0
        // when the delegate is null.
        return StageEventTarget(session,"timed-battle/"+source,(long[] target)=>TimedBattleTarget(target,entry)?1L:weekly?.Invoke(target)??0L);
    }
    internal CharacterService.FirstCardSightPlan StageOnePieceReward(GameSession session,string source)
        => StageEventTarget(session,"one-piece/"+source,(long[] target)=>target[0]==TOnePieceCount&&target.Length>=4&&target[1]==200||VaultTarget(target));
    private CharacterService.FirstCardSightPlan StageEventTarget(GameSession session,string source,Func<long[],bool> matches)
        => StageEventTarget(session,source,(long[] target)=>matches(target)?1L:0L);
    private CharacterService.FirstCardSightPlan StageEventTarget(GameSession session,string source,Func<long[],long> amount) {
        // Returns null without tasks or progress. Otherwise the live `session.Tasks` is not
        // touched until the plan commits.
        if (session.Tasks==null||session.Progress==null) return null;
        session.Owners?.Current?.AssertRole(session.Role.Id);
        var next=session.Tasks.Clone();
        bool changed=false;
        foreach (var info in next.Infos.Values.Where(i=>i.Status==Running)) {
            if (!Defs().TryGetValue(info.TaskId,out var def)) continue;
            for (int k=0;k<def.Targets.Length&&k<info.CompleteNum.Count;k++) {
                var target=def.Targets[k];
                long add=amount(target);
                if (add<=0) continue;
                long required=Required(session,target);
                if (required<=0) continue;
                // A stored count of 12 against a requirement of 10 clamps to 10, and adding 1
                // still gives 10, so nothing changes. A count of 7 plus 2 gives 9.
                long value=Math.Min(required,Math.Clamp(info.CompleteNum[k],0L,required)+add);
                changed|=value!=info.CompleteNum[k];
                info.CompleteNum[k]=value;
            }
        }
        // A plan is built only when at least one count changed. It writes the cloned tasks as the
        // role's `tasks` blob and records the follow-up source.
        if (!changed) return null;
        return new CharacterService.FirstCardSightPlan((RoleItemPlanBuilder builder)=>{
            builder.RoleBlob(session.Role.Id,"tasks",next.ToByteArray());
            builder.TaskFollowup(session.Role.Id,source);
        },()=>session.Tasks=next);
    }
    /// <summary>
    /// Returns the required count for each target shape, or -1 for a null or unknown target. For
    /// example, a three-element chat target requires its third element, and a map-award target
    /// requires 1.
    /// </summary>
    private static long MiscRequired(long[] t) => t is null ? -1 : t.Length switch {
        2 when t[0] is TFactionPoints or TRivalKill or TTitle or TTradeJoin or TGuildAuctionJoin or TOnHookTime or TBonfireJoin or TLeagueJoinCount or TBranchChosen or TVaultJoin or TWaitSeconds or TMapAwards or TAreaAwards => t[1],
        2 when t[0] is TMapAward => 1,
        3 when t[0] is TNowMount => t[1],
        3 when t[0] is TChatNum or TFactionCrystal => t[2],
        _ => -1,
    };
    /// <summary>
    /// Checks that the config a target refers to exists. Target types not listed here pass.
    /// </summary>
    private bool MiscSupported(long[] t) => t[0] switch {
        TNowMount => MountsConfig.Get(_data,t[2])!=null || CartRemouldTable.Get(_data,t[2])!=null,
        TTitle => TitleConfig.Get(_data,t[1])!=null,
        TMapAward => AreaConcurMapConfig.Get(_data,t[1])!=null,
        TChatNum => Enum.IsDefined((ChatChannelType)(int)t[1]),
        _ => true,
    };
}
