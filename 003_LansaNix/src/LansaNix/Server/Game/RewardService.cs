/*
 * Grants kill rewards in two phases tied to combat events. The prepare phase rolls drops and exp
 * once per monster and commits them in one durable exchange under the character lock. The publish
 * phase then presents the settlement, sends the drop notify and runs the granted-drop hooks. The
 * rolled outcome is cached per monster, so a retried commit for the same recipient reuses it
 * instead of rolling again. Drop rolling goes from NPC rows to pools, from pool slots to weighted
 * group rows, with one shared Random used under a lock. Award, pool and auction rolls return lists
 * summed per item or per item and bind, and field-exp rules can be replaced at runtime.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Grants monster drops and experience after combat. Drops are rolled
/// from the NPC's drop tables, pools and groups in the loaded game data.
/// </summary>
public sealed class RewardService
{
    /// <summary>
    /// Per-monster kill result, kept so that commit retries and the later publish step see the same
    /// roll; Role ties it to the recipient it was rolled for.
    /// </summary>
    private sealed class KillOutcome
    {
        internal required Role Role;
        internal required List<(int Entry, int Count)> Items;
        internal ExplorationNoteDrops.Roll? Note;
        /// <summary>
        /// Set only inside the exchange's apply callback, so publish syncs the exploration
        /// restriction only when the note was actually granted.
        /// </summary>
        internal bool NoteGranted;
        internal long BaseExp;
        internal long JobExp;
        /// <summary>
        /// SharesPosted and Published each guard a one-time step: posting party exp and publishing
        /// the notify and hooks.
        /// </summary>
        internal bool SharesPosted;
        internal bool Published;
        /// <summary>
        /// One entry per same-map party member, holding the base exp that member receives.
        /// </summary>
        internal List<(GameSession Member, long Exp)> Shares = [];
        /// <summary>
        /// Inventory items the exchange returned; DropInfos matches them against Items to show
        /// equipment rows.
        /// </summary>
        internal List<InvItem> Granted = [];
    }

    // Pseudo item ids for a kill's base and job exp.
    private const int BaseExpItem = 100, JobExpItem = 101;
    // RewardType for an NPC kill drop.
    private const int RewardDrop = 8;

    private readonly CharacterService _character;
    private readonly TeamService _teams;
    private readonly GameData _data;
    private readonly ILogger<RewardService> _log;
    /// <summary>
    /// Built lazily on the first Correction call and reused after that.
    /// </summary>
    private Dictionary<int, long>? _expCorrection;
    /// <summary>
    /// Keyed by statue level; each value is a bonus in parts per 10000 that is added on top of
    /// field auto-battle exp.
    /// </summary>
    private readonly Dictionary<long, long> _statueFieldExp;
    private readonly DropAttenuation _attenuation;
    private readonly FieldExpRule[] _configuredFieldExp;
    /// <summary>
    /// Volatile array swapped whole by SetFieldExpRules and ResetFieldExpRules, so a roll reads
    /// either the old rules or the new ones without taking a lock.
    /// </summary>
    private volatile FieldExpRule[] _fieldExp;
    private readonly GameLoop? _loop;
    /// <summary>
    /// Null unless the configured party share has Enabled set to true, which turns off sharing
    /// entirely.
    /// </summary>
    private readonly PartyExpShareOptions? _partyShare;
    internal ExplorationNoteDrops? ExplorationNotes { get; set; }
    internal Func<GameSession,LansaNix.Server.Maps.MonsterUnit,bool>? IsFieldAutoBattle { get; set; }
    internal Func<GameSession,Task>? SyncExplorationRestriction { get; set; }
    public Func<GameSession,LansaNix.Server.Maps.MonsterUnit,Task<bool>>? QualifiesForBonus { get; set; }
    /// <summary>
    /// Lets AFK staging see the final item list (including any exploration note) and both exp
    /// values before the exchange commits.
    /// </summary>
    internal Action<GameSession,LansaNix.Server.Maps.MonsterUnit,RewardSettlement,IReadOnlyList<(int Entry,int Count)>,long,long>? StageAfkKill { get; set; }
    internal Action<GameSession,LansaNix.Server.Maps.MonsterUnit,RewardSettlement>? StageHuntKill { get; set; }

    /// <summary>
    /// Not readonly because SeedRollsForTest replaces it; every use is under _randomLock, since
    /// Random is not safe for concurrent use.
    /// </summary>
    private Random _random = new();
    private readonly object _randomLock = new();
    /// <summary>
    /// Hooks receive the granted items plus the exp pseudo items 100 and 101 whenever those are
    /// positive.
    /// </summary>
    public List<Func<GameSession, LansaNix.Server.Maps.MonsterUnit,
        IReadOnlyList<(int ItemEntry, long Number)>, Task>>
        KillDropsGranted { get; } = [];
    /// <summary>
    /// Their output is appended after the table rolls and before exp is summed, so an extra drop
    /// under item 100 also adds base exp.
    /// </summary>
    internal List<Func<GameSession,LansaNix.Server.Maps.MonsterUnit,IEnumerable<(int ItemEntry,int Count)>>>
        ExtraKillDrops { get; } = [];
    /// <summary>
    /// Entries live only as long as the monster object, so a cached outcome needs no explicit
    /// cleanup.
    /// </summary>
    private readonly ConditionalWeakTable<LansaNix.Server.Maps.MonsterUnit, KillOutcome> _outcomes = new();
    public RewardService(CombatService combat, CharacterService character,
        TeamService teams, GameData data, ILogger<RewardService> log,
        GameLoop? loop = null, IOptions<ServerOptions>? options = null)
    {
        _configuredFieldExp=FieldExpRates.Valid(options?.Value);_fieldExp=_configuredFieldExp;_statueFieldExp=ValhallaService.FieldExpBonuses(data);_loop=loop;var configuredShare=options?.Value.PartyExpShare;_partyShare=configuredShare?.Enabled==true?configuredShare:null;_character=character;_teams=teams;_data=data;_log=log;
        _attenuation = new(data);
        // Commit runs before the kill event and publish runs on it; KilledAsync also calls
        // PrepareKilledAsync, so the commit happens even when BeforeKilled did not run first.
        combat.BeforeKilled.Add(PrepareKilledAsync);
        combat.Killed.Add(KilledAsync);
    }
    // Replaces the kill roll in tests.
    internal
    Func<GameSession,
        LansaNix.Server.Maps.MonsterUnit,(List<(int,int)>? drops,long,long)>? ResolveKillForTest
    { get; set; }
    internal Task PrepareKilledAsync(GameSession player,LansaNix.Server.Maps.MonsterUnit monster)
    {
        // Idempotent entry: once committed nothing happens, and while a commit is in flight every
        // caller awaits the same task.
        if(monster.RewardSettlement?.Committed==true)return Task.CompletedTask;
        if(monster.RewardCommit!=null)return monster.RewardCommit;
        if(player.Role==null)throw new OperationCanceledException("Kill has no recipient.");
        // The first caller claims the kill; a different role cannot take over a claimed monster,
        // although the same role can retry it.
        if(monster.RewardRecipient!=0&&monster.RewardRecipient!=player.Role.Id)throw new InvalidOperationException("Staged kill belongs to another recipient.");
        monster.RewardRecipient=player.Role.Id;
        // The source id is built from the spawn generation, and the settlement reuses its key, so
        // the durable store can detect a repeated grant of the same kill.
        monster.RewardSource??=new RewardSourceId(_character.RewardRealmId,RewardSourceId.ProcessRun,monster.SpawnGeneration);
        monster.RewardSettlement??=new RewardSettlement(
            monster.RewardSource.Key,"monster-kill",true){DeferPresentation=true};
        // Presentation is deferred until KilledAsync; the commit task is stored so that concurrent
        // and later callers share it.
        return monster.RewardCommit=CommitKillAsync(player,monster);
    }
    private async Task CommitKillAsync(GameSession player,LansaNix.Server.Maps.MonsterUnit monster)
    {
        var role=player.Role!;
        var afk=player.WildAfk;
        var settlement=monster.RewardSettlement!;
        // Compares the role and wild-AFK objects by reference, so a role switch or AFK change
        // during any await makes the kill stale.
        bool remainsCurrent()=>ReferenceEquals(player.Role,role)&&ReferenceEquals(player.WildAfk,afk)&&player.Progress!=null&&player.Attachment?.Cancelled!=true;
        try
        {
            // If the store already holds this source key, an earlier attempt succeeded; the
            // settlement is only marked committed, which avoids a double grant.
            if(await _character.RewardSourceCommittedAsync(settlement.SourceKey)){settlement.Committed=true;return;}
            var bonus=QualifiesForBonus!=null&&await QualifiesForBonus(player,monster);
            // Dungeon task participants are locked together with the killer, so their task
            // obligations are staged in the same locked section.
            var dungeonTaskKeys=_character.GetKillTaskParticipantKeys?.Invoke(player,monster)??[];
            using(await CharacterService.Lock(player,dungeonTaskKeys))
            {
                // Checked again after the lock is taken, because the awaits for the bonus check
                // and the lock itself can let the session change.
                if(!remainsCurrent())throw new OperationCanceledException("Kill recipient detached before reward admission.");
                // An outcome rolled for another role is dropped so the current recipient gets its
                // own roll.
                if(_outcomes.TryGetValue(monster,out var staleOutcome)&&staleOutcome.Role.Id!=role.Id)_outcomes.Remove(monster);
                if(!_outcomes.TryGetValue(monster,out var outcome))
                {
                    var fieldAuto=IsFieldAutoBattle?.Invoke(player,monster)??false;
                    var (drops,baseExp,jobExp)=ResolveKill(player,monster,bonus,fieldAuto);
                    // The pass boost is applied before caching, so a retry does not boost the
                    // drops twice.
                    drops=PassPrivileges.BoostDrops(_data,player,drops);
                    outcome=new(){Role=role,Items=drops,BaseExp=baseExp,JobExp=jobExp};
                    // Runs before caching because Split mode lowers the cached BaseExp and JobExp
                    // to the killer's share.
                    ShareWithParty(player,outcome);
                    if(fieldAuto)outcome.Note=ExplorationNotes?.Choose(player);
                    _outcomes.Add(monster,outcome);
                }
                _character.StageKillTaskObligations?.Invoke(player,monster,settlement);
                settlement.ResetHuntStage?.Invoke();
                var items=outcome.Items;
                Romsg.DBRestrictInfo?restrict=null;
                // The note is added only when Spend returns a reduced restriction; the
                // restrictions are cloned so the live copy stays unchanged until the exchange
                // applies.
                if(outcome.Note is{}note&&ExplorationNotes?.Spend(player,note) is {} reduced)
                {
                    items=[..items,(note.Item,1)];
                    restrict=player.Restrictions.Clone();
                    restrict.RestrictCount[reduced.Id]=reduced;
                }
                StageAfkKill?.Invoke(player,monster,settlement,items,outcome.BaseExp,outcome.JobExp);
                StageHuntKill?.Invoke(player,monster,settlement);
                settlement.LibraryMonster=monster.Template.NpcId;
                // Grants the items with nothing taken, passes base and job exp, and enlists the
                // settlement and the restriction blob in the same transaction; the final callback
                // installs the new restriction only after the apply succeeds.
                outcome.Granted=await _character.ExchangeLockedAsync(player,[],items,null,false,items.Count>0,tx =>
                {
                    settlement.Enlist?.Invoke(tx);
                    if(restrict!=null)tx.RoleBlob(role.Id,"life_restrict",restrict.ToByteArray());
                },0,null,null,null,null,null,outcome.BaseExp,outcome.JobExp,()=>
                {
                    settlement.Applied?.Invoke();
                    if(restrict==null)return;
                    player.Restrictions=restrict;
                    outcome.NoteGranted=true;
                    outcome.Items=items;
                },false,null,settlement);
                // Normalised to empty so DropInfos can always copy it.
                outcome.Granted??=[];
                // Party exp is posted only after this kill's settlement is committed, which keeps
                // members from gaining exp for a failed grant.
                if(settlement.Committed)PostShares(outcome);
                return;
            }
        }
        catch
        {
            // Failure recovery checks whether the grant became durable anyway: if so, the session
            // is aborted for recovery; if not, RewardCommit is cleared so the next prepare
            // retries. When the check itself fails, the outcome is marked unknown. The original
            // exception is always rethrown.
            try
            {
                if(await _character.RewardSourceCommittedAsync(settlement.SourceKey))
                {
                    settlement.Committed=true;player.CancelPendingCharacterIntents();player.AbortForRecovery();
                }
                else monster.RewardCommit=null;
            }
            catch
            {
                settlement.OutcomeUnknown=true;player.CancelPendingCharacterIntents();player.AbortForRecovery();
            }
            throw;
        }
    }
    // The kill's drops and base-exp base. ResolveKillForTest replaces
    // the roll wholesale; otherwise the dungeon multi-stage restriction
    // applies and the result is the live roll, deterministic under
    // SeedRollsForTest.
    internal (List<(int Item, int Count)>? Drops, long Exp, long JobExp) ResolveKill(
        GameSession player,
        LansaNix.Server.Maps.MonsterUnit monster,
        bool bonus,
        bool fieldAutoBattle=false)
    {
        // The test hook bypasses every rule below, including exp scaling.
        if(ResolveKillForTest!=null)return ResolveKillForTest(player,monster);
        // Kills in the room of a multi-stage dungeon attempt yield no drops and no exp here.
        if(player.DungeonAttempt is { Plan.Multi: not null} multi
            &&monster.InstanceId==multi.Room.Id)return([],0,0);
        if(_data.Row("NPCConfig",monster.Template.NpcId)is not {} npc)return([],0,0);
        List<(int Item, int Count)> drops=[];
        var rate=_teams.DropBonus(player);
        // Each drop row carries its map list; an empty list lets the row roll on any scene.
        foreach(var(row,locations)in KillDropRows(_data,npc,bonus))
            if(locations.Count==0||locations.Contains(player.SceneEntry))
                RollPools(row,player,drops,monster.Template.Level,rate);
        foreach(var extra in ExtraKillDrops)drops.AddRange(extra(player,monster));
        // Base exp rides the drops list under its pseudo item id.
        var exp=drops.Where(d=>d.Item==BaseExpItem).Sum(d=>(long)d.Count);
        // Exp rows and items without an ItemConfig row are not shown.
        var visible=drops.Where(d=>d.Item!=BaseExpItem&&d.Item!=JobExpItem
            &&_data.Row("ItemConfig",d.Item)!=null).ToList();
        // Example: 500 base exp, player level 40 against monster level 30 gives a gap of 10; a
        // correction of 8000 leaves 400, and a team bonus of 12000 makes 480. The gap is clamped
        // to ±200, and the Max keeps at least 1 after the team bonus.
        if(exp>0){
            var gap=player.Progress.Level-monster.Template.Level;
            exp=exp*Correction((int)Math.Clamp(gap,-200,200))/10000;
            exp=Math.Max(1,exp*_teams.ExpBonus(player)/10000);
            exp=ScaleFieldExp(monster.Template.NpcId,player.Progress.Level,exp);
            // The statue bonus applies only to field auto-battle kills and builds on the already
            // scaled exp.
            if(fieldAutoBattle&&player.OdinStatue is {CurLv:>0}statue)
                exp+=exp*_statueFieldExp.GetValueOrDefault(statue.CurLv)/10000;
        }
        // Job exp is derived from the final base exp, after the pursue bonus.
        exp=_character.WithPursueBonus(player.Progress.Level,exp);
        return(visible,exp,_character.JobExpFromBase(exp));
    }
    /// <summary>
    /// Example in Split mode: 300 base exp with 2 same-map members gives 100 each, with the
    /// killer's own share also cut to 100. In the other mode, each member gets the killer's full
    /// base exp. Sharing needs _loop because posting goes through it.
    /// </summary>
    private void ShareWithParty(GameSession player,KillOutcome outcome)
    {
        var share=_partyShare;
        if(share==null||_loop==null||outcome.BaseExp<=0)return;
        var recipients=_teams.SameMapMembers(player);if(recipients.Count==0)return;
        var part=outcome.BaseExp;
        if(share.Mode==PartyExpShareMode.Split){
            part=Math.Max(1,outcome.BaseExp/(recipients.Count+1));
            outcome.BaseExp=part;outcome.JobExp=_character.JobExpFromBase(part);
        }
        outcome.Shares=recipients.Select(member=>(member,part)).ToList();
    }
    private void PostShares(KillOutcome outcome)
    {
        // Each member's grant is posted to that member's own queue; the guard rechecks at run time
        // that the member still has the same role and an attached session.
        if(outcome.SharesPosted||_loop==null)return;outcome.SharesPosted=true;
        foreach(var(member,exp)in outcome.Shares)
        {
            var role=member.Role;
            _loop.PostOwned(member,()=>_character.AddExpAsync(member,exp,0,()=>role!=null&&ReferenceEquals(member.Role,role)&&member.Progress!=null&&member.Attachment?.Cancelled!=true),"party exp share");
        }
    }
    internal long ScaleFieldExp(int npcId,long level,long exp)
    {
        var rules=_fieldExp;
        // Scaling applies only to NPCs whose WildMonsters is 1, and only while rules exist.
        if(rules.Length==0||NPCConfig.Get(_data,npcId)is not{WildMonsters:1})return exp;
        return FieldExpRates.Scale(rules,level,exp);
    }
    internal void SeedRollsForTest(int seed)=>_random=new(seed);

    /// <summary>Atomically active rules, ordered by their inclusive ranges.</summary>
    public IReadOnlyList<FieldExpRule> FieldExpRules=>_fieldExp;
    /// <summary>Atomically replaces active field-EXP rules while rolling kills.</summary>
    public void SetFieldExpRules(IEnumerable<FieldExpRule> rules)=>_fieldExp=FieldExpRates.Valid(rules);
    /// <summary>Restores the startup configuration atomically.</summary>
    public void ResetFieldExpRules()=>_fieldExp=_configuredFieldExp;

    private async Task KilledAsync(GameSession player, LansaNix.Server.Maps.MonsterUnit monster)
    {
        await PrepareKilledAsync(player, monster);
        // Published is set before the role checks, so a publish skipped for a detached player is
        // not attempted again.
        if(!_outcomes.TryGetValue(monster,out var outcome)||outcome.Published)return;outcome.Published=true;var role=outcome.Role;
        if(!ReferenceEquals(player.Role,role)||player.Attachment?.Cancelled==true)return;
        using(await CharacterService.Lock(player))
        {
            // Checked both before and after taking the lock, because the player may detach while
            // waiting for it.
            if(!ReferenceEquals(player.Role,role)||player.Attachment?.Cancelled==true)return;
            await monster.RewardSettlement!.PresentAsync();
            if(outcome.NoteGranted&&SyncExplorationRestriction!=null)
                await SyncExplorationRestriction(player);
            if(outcome.Items.Count>0)
            {
                GetRewardNotify notify=new()
                {
                    Position=monster.Pos, TargetEntry=monster.Template.NpcId,
                    TargetUid=role.Id, RewardType={RewardDrop}
                };
                // One shared copy is consumed across all drops, so each granted equipment row is
                // shown at most once.
                var unshown=new List<InvItem>(outcome.Granted);
                foreach(var (item,count) in outcome.Items)
                    notify.Rewards.AddRange(DropInfos(unshown,item,count));
                await player.SendGameAsync(31322u,notify);
            }
        }
        // Built after the lock is released; a hook loop that stops early because the player
        // detached also skips the log line.
        var granted=outcome.Items.Select(i=>(i.Entry,(long)i.Count)).ToList();
        if(outcome.BaseExp>0) granted.Add((BaseExpItem,outcome.BaseExp));
        if(outcome.JobExp>0) granted.Add((JobExpItem,outcome.JobExp));
        foreach(var hook in KillDropsGranted)
        {
            if(!ReferenceEquals(player.Role,role)||player.Attachment?.Cancelled==true)return;
            await hook(player,monster,granted);
        }
        _log.LogInformation("{Name} durable loot from {Npc}: exp {Exp}, source {Source}",role.Name,monster.Template.NpcId,outcome.BaseExp,monster.RewardSource!.Key);
    }
    // The ItemBaseInfo rows one drop's pile becomes on the wire.
    // Equipment contributes its granted rows one at a time as they are
    // consumed; anything left is a stack a single notify row shows.
    private IEnumerable<ItemBaseInfo> DropInfos(List<InvItem> unshown,int entry,int count)
    {
        // Example: a drop of count 3 with two matching equipment rows yields two equipment infos
        // and then one stack row of 1. A matched item without equipment info is removed but not
        // counted, and the break hands the rest to the stack row.
        for(int i;count>0&&(i=unshown.FindIndex(item=>item.Entry==entry))>=0;count--)
        {
            var item=unshown[i];unshown.RemoveAt(i);
            if(_character.EquipmentInfo(item)is not {} equipment)break;
            yield return equipment;
        }
        if(count>0)yield return new ItemBaseInfo{ItemEntry=entry,Stack=count,ItemInfos={[10001]=new ItemAttrValue{LongVal=0}}};
    }
    // Resolves a multiverse group id to its default value; 0 when the
    // id is not positive or the row is absent.

    private long Resolve(long multiverseId) => Resolve(_data,multiverseId);
    private static long Resolve(GameData data,long multiverseId)
    {
        // Only a positive id is looked up; a missing row resolves to 0, which callers treat as no
        // table.
        if(multiverseId<=0||data.Row("MultiverseGroupConfig",multiverseId)is not {} row)return 0;
        return GameData.Int(row,"_iValue_default");
    }
    // The NPC's special drop row (bonus or not) and its normal drop
    // tables, each with the map ids it applies on; an empty list means
    // every map.
    internal static IEnumerable<(JsonElement Row, IReadOnlyList<long> Locations)> KillDropRows(GameData data,JsonElement npc,bool bonus)
    {
        // The NPC's special row is keyed "1" for bonus kills and "0" otherwise, and applies on
        // every map.
        if(Resolve(data,GameData.Int(npc,"_iDrop"))is>0
            and var id&&data.Row("NPCDropConfig",id)is {ValueKind:JsonValueKind.Object}drops
            &&drops.TryGetProperty(bonus?"1":"0",out var special))
            yield return(special,[]);
        if(!npc.TryGetProperty("_iNormalDrop",out var normal))yield break;
        if(normal.ValueKind!=JsonValueKind.Array)yield break;
        foreach(var element in normal.EnumerateArray())
        {
            // Entries that are not numbers, or that resolve to no table, are skipped silently.
            if(GameData.Number(element)is not {} value
                ||Resolve(data,(long)value)is not(>0 and var table)
                ||data.Row("NpcNormalDropConfig",table)is not {} config)continue;
            List<long> locations=[];
            if(config.TryGetProperty("_iMapId",out var maps)&&maps.ValueKind==JsonValueKind.Array)
                foreach(var map in maps.EnumerateArray())
                    if(GameData.Number(map) is {} location)locations.Add((long)location);
            yield return(config,locations);
        }
    }
    // The drop pools a table row names, in row order.
    internal static IEnumerable<long> DropPools(JsonElement row)
    {
        // Pools are yielded in the JSON property order of the row.
        foreach(var pair in row.EnumerateObject().Where(p=>
            p.Name.StartsWith("_iDropPool",StringComparison.Ordinal)))
            if(GameData.Number(pair.Value) is {} value)yield return(long)value;
    }
    // One pool slot: _iDropGroup_N holds the group, its chance as parts
    // per 1,000,000, and optionally the roll count and the pick count.
    // An absent slot is padding, not group 0.
    internal static IEnumerable<(long Group, double Chance, int Count, int Cap)> PoolSlots(JsonElement pool)
    {
        // Only slots 1 to 16 are read. Example: [5001, 250000] means group 5001 at a 25% chance,
        // with 1 roll and 1 pick. The roll count is clamped to 1..1000 and the pick count is at
        // least 1.
        for(int slot=1;slot<=16;slot++)
            if(pool.TryGetProperty($"_iDropGroup_{slot}",out var entry)
                &&entry.ValueKind==JsonValueKind.Array&&entry.GetArrayLength()>=2)
            {
                var group=(long)GameData.Number(entry[0]).GetValueOrDefault();
                var chance=GameData.Number(entry[1]).GetValueOrDefault();
                var count=entry.GetArrayLength()>=3
                    ?Math.Clamp((int)GameData.Number(entry[2]).GetValueOrDefault(1),1,1000):1;
                var cap=entry.GetArrayLength()>=4
                    ?Math.Max(1,(int)GameData.Number(entry[3]).GetValueOrDefault(1)):1;
                yield return(group,chance,count,cap);
            }
    }
    // Rolls every pool a row names, with the player's active quests
    // gating quest-limited group rows.
    private void RollPools(JsonElement row,GameSession player,
        List<(int Item,int Count)> drops,int monsterLevel,int rate=10000)
    {
        foreach(var pool in DropPools(row))
            RollPool(pool,player.Progress,drops,null,
                monsterLevel,quest=>TaskService.IsActive(player,quest),rate);
    }
    // bound, if given, receives the item/count/bind triples the rolled
    // group rows carry.
    private void RollPool(long poolId,GameSession player,List<(int,int)> drops,
        List<(int,int,int)>? bound=null)
    {
        RollPool(poolId,player.Progress,drops,bound);
    }
    private void RollPool(long poolId,RoleProgress progress,List<(int,int)> drops,
        List<(int,int,int)>? bound=null,int monsterLevel=int.MinValue,
        Func<long,bool>? questActive=null,int rate=10000)
    {
        if(_data.Row("DropPoolConfig",poolId)is not {} pool)return;
        // The lock covers the whole pool; PickFromGroup takes the same lock again, which is
        // allowed because Monitor locks are re-entrant.
        lock(_randomLock)
        foreach(var(group,basis,count,cap)in PoolSlots(pool))
        {
            // The slot's chance is parts per 1,000,000, scaled by the
            // drop bonus rate (10000 = 100%).
            var threshold=Math.Min(1000000,basis*rate/10000.0);
            // Each of the count rolls is independent, so one slot can pick from its group several
            // times.
            for(var i=0;i<count;i++)if(_random.NextDouble()*1000000>=threshold)continue;else
                PickFromGroup(group,progress,drops,bound,monsterLevel,questActive,cap);
        }
    }
    // Rolls the drop pool of the award a multiverse id resolves to and
    // sums duplicate item ids.
    public List<(int Entry,int Count)> RollAward(long multiverseId,GameSession player)
    {
        List<(int Item,int Count)> drops=[];
        var pool=AwardPool(_data,multiverseId);
        if(pool>0)RollPool(pool,player,drops);
        // Sums by item id only, so bind values are lost here.
        return drops.GroupBy(d=>d.Item).Select(g=>(g.Key,g.Sum(d=>d.Count))).ToList();
    }
    // The drop pool of the first row of the award a multiverse id
    // resolves to; 0 when there is none.
    internal static long AwardPool(GameData data,long multiverseId)
    {
        // Only the award's first row is used.
        var id=Resolve(data,multiverseId);
        return (id>0&&data.Row("AwardConfig",id)is {ValueKind:JsonValueKind.Array}row
            &&row.GetArrayLength()>0&&GameData.Int(row[0],"_iDropPool") is>0 and var pool)?pool:0;
    }
    /// <summary>
    /// Rolls one drop pool and returns the picked items with their bind
    /// values, summed per item and bind.
    /// </summary>
    public List<(int Item,int Count,int Bind)> RollPoolBound(long poolId,RoleProgress progress)
    {
        List<(int,int)> drops=[];List<(int,int,int)> bound=[];
        // The plain drops list is thrown away; the bound list carries item, count and bind.
        RollPool(poolId,progress,drops,bound);
        return[..bound.Select(d=>(d.Item1,d.Item2,d.Item3))
            .GroupBy(d=>(d.Item1,d.Item3)).Select(g=>(g.Key.Item1,g.Sum(d=>d.Item2),g.Key.Item2))];
    }
    /// <summary>
    /// Rolls an award's drop pool and returns the picked items with
    /// their bind values, summed per item and bind.
    /// </summary>
    public List<(int Item,int Count,int Bind)> RollAwardBound(long awardId,GameSession player)
        =>RollAwardBound(awardId,player.Progress);
    public List<(int Item,int Count,int Bind)> RollAwardBound(long awardId,RoleProgress progress)
    {
        List<(int Item,int Count,int Bind)> picks=[];
        // The award id is used directly, without multiverse resolution, and the row may be an
        // array (its first element is used) or a single object.
        if(_data.Row("AwardConfig",awardId) is {}row
            &&(row.ValueKind==JsonValueKind.Array?row.GetArrayLength()>0?row[0]:row:row) is {ValueKind:JsonValueKind.Object}award
            &&GameData.Int(award,"_iDropPool") is>0 and var pool)
            RollPool(pool,progress,[],picks);
        return[..picks.Select(p=>(p.Item1,p.Item2,p.Item3))
            .GroupBy(p=>(p.Item1,p.Item3)).Select(g=>(g.Key.Item1,g.Sum(d=>d.Item2),g.Key.Item2))];
    }
    // An auction award: the first row whose `_kServerOpenDay` window
    // covers the server's open day (or that has no window) supplies its
    // fixed `_kAward` rows (item, count, optional bind) and its rolled
    // drop pool; outside every window nothing is awarded.
    public List<(int Item,int Count,int Bind)> RollAuctionAwardBound(
        long awardId,RoleProgress progress,int serverOpenDay)
    {
        // A missing award, or a fixed row with fewer than 2 elements, throws; the checked casts
        // throw when a value does not fit in an int.
        if(_data.Row("AwardConfig",awardId) is null)
            throw new InvalidOperationException($"Invalid auction award {awardId}.");
        var rows=_data.Row("AwardConfig",awardId) is {ValueKind:JsonValueKind.Array} table
            ?[..table.EnumerateArray()]:new[]{_data.Row("AwardConfig",awardId)!.Value};
        // A window with missing bounds defaults to day 1 through int.MaxValue. Example: a window
        // of [3,10] covers open day 5; a row without a usable window matches any day.
        if(rows.FirstOrDefault(candidate=>candidate.ValueKind==JsonValueKind.Object
            &&(!candidate.TryGetProperty("_kServerOpenDay",out var window)
            || window.ValueKind!=JsonValueKind.Array || window.GetArrayLength()<2
            || serverOpenDay>=(GameData.Number(window[0])??1)
            && serverOpenDay<=(GameData.Number(window[1])??int.MaxValue)))
            is not {ValueKind:JsonValueKind.Object}award)return[];
        List<(int Item,int Count,int Bind)> fixedItems=[];
        if(award.TryGetProperty("_kAward",out var fixedRows)
            && fixedRows.ValueKind==JsonValueKind.Array)
            foreach(var fixedRow in fixedRows.EnumerateArray())
            {
                if(fixedRow.ValueKind!=JsonValueKind.Array||fixedRow.GetArrayLength()<2)
                    throw new InvalidOperationException($"Invalid fixed auction award {awardId}.");
                fixedItems.Add((checked((int)(GameData.Number(fixedRow[0])??0)),
                    checked((int)(GameData.Number(fixedRow[1])??0)),
                    fixedRow.GetArrayLength()>2?checked((int)(GameData.Number(fixedRow[2])??0)):0));
            }
        // Rolled picks are appended to the fixed rows, so an item given both ways with the same
        // bind is summed into one entry.
        if(GameData.Int(award,"_iDropPool")is>0 and var pool)
            RollPool(pool,progress,[],fixedItems);
        return [..fixedItems.GroupBy(item=>(item.Item1,item.Item3))
            .Select(group=>(group.Key.Item1,group.Sum(item=>item.Item2),group.Key.Item2))];
    }

    // Picks one or more distinct rows of a weighted drop group. Rows
    // with an activity id, an inactive quest limit, a level outside
    // their bounds or a job limit the player doesn't meet are skipped.
    private void PickFromGroup(long group,GameSession player,
        List<(int Item,int Count)> drops,List<(int,int,int)>? bound=null)
        => PickFromGroup(group,player.Progress,drops,bound);
    internal void PickFromGroup(long group,RoleProgress progress,
        List<(int Item,int Count)> drops,List<(int,int,int)>? bound=null,
        int monsterLevel=int.MinValue,Func<long,bool>? questActive=null,
        int picks=1)
    {
        // Only positive-weight rows without an activity id qualify. A quest-limited row qualifies
        // only when questActive returns true, so it is always excluded when questActive is null. A
        // max level of 0 or less means no upper bound, and an absent or empty job limit allows
        // every career.
        if(_data.Row("DropGroupConfig",group)is not ({ValueKind:JsonValueKind.Array}rows))return;
        var candidates=rows.EnumerateArray().Where(r=>
            GameData.Int(r,"_iWeights")>0&&GameData.Int(r,"_iActivityid")==0
            &&(GameData.Int(r,"_iQuestLimit") is not 0 and var quest
                &&questActive?.Invoke(quest)!=true)is not true
            &&progress.Level>=GameData.Int(r,"_iMinLevelLimit")
            &&(GameData.Int(r,"_iMaxLevelLimit") is <=0||progress.Level<=GameData.Int(r,"_iMaxLevelLimit"))
            &&(!r.TryGetProperty("_iJobLimit",out var jobs)||jobs.ValueKind!=JsonValueKind.Array
                ||jobs.GetArrayLength()==0||jobs.EnumerateArray().Any(j=>
                    GameData.Number(j)==progress.Career))).ToList();
        lock(_randomLock)
        {
        // Distinct rows are chosen with the shared generator while the lock is held.
        var distinct=DropPicks.Distinct(candidates,picks,_random.NextInt64);
        foreach(var row in distinct)
        {
            // The count is uniform over min..max inclusive; a max below the min collapses the
            // range to the min.
            var count=_random.Next((int)GameData.Int(row,"_iMinNumber"),
                (int)Math.Max(GameData.Int(row,"_iMinNumber"),GameData.Int(row,"_iMaxNumber"))+1);
            var entry=(int)GameData.Int(row,"_kDropItem");
            // Attenuation gets at least 1 and may return 0 or less, in which case the row drops
            // nothing.
            count=_attenuation.Apply(row,Math.Max(1,count),progress.Level,monsterLevel,_random);
            if(count>0)
            {
                drops.Add((entry,count));
                bound?.Add((entry,count,(int)GameData.Int(row,"_iBind")));
            }
        }
        }
    }
    // Exp correction keyed by level gap; a gap without a row means no
    // correction.
    private long Correction(int gap)
    {
        // When several rows share a gap, the first one wins; a gap with no row returns 10000,
        // which leaves exp unchanged.
        if(_expCorrection==null)
            _expCorrection=_data.Table("LvExpCorrectionConfig").Values
                .GroupBy(r=>(int)GameData.Int(r,"_iBaseLvGap"))
                .ToDictionary(g=>g.Key,g=>GameData.Int(g.First(),"_iLvDifferenceCorrection"));
        return _expCorrection.GetValueOrDefault(gap,10000);
    }
}
