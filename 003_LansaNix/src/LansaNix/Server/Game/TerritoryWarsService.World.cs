/*
 * Runs the open-world side of territory wars: deciding when two players on a world-territory scene
 * are hostile or rivals, spawning and respawning configured activity NPCs, and turning a death
 * into a dropped pile of currency 133 that others can pick up. The collections _worldActivities,
 * _worldActivityOrdinals, _worldPickups and _worldMapsLoaded are changed under _worldGate.
 * _worldGeneration stamps every scheduled respawn, so a reset makes the pending ones do nothing. A
 * death drop is saved with the territory state in the same character exchange plan. Its pickup
 * actor is added only after that commit, and only if the scene's map is loaded.
 */
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// A scene counts only when its MapConfig row has scene type 8 and some zone row names it as
    /// its _iMapID.
    /// </summary>
    bool IsWorldTerritory(long sceneId)=>_data.Row("MapConfig",sceneId) is {} m&&GameData.Int(m,"_iSceneType")==8&&Zones.Any(z=>GameData.Int(z,"_iMapID")==sceneId);
    public bool WorldHostile(GameSession a,GameSession b)
    {
        // Either session missing a role, both sessions sharing one role, loading, an instance, a
        // line other than 1, different world scenes, or a scene with no non-empty _kPVPMod array
        // means no hostility.
        if(a.Role==null||b.Role==null||a.Role.Id==b.Role.Id||a.SceneLoading||b.SceneLoading||a.InstanceId!=0||b.InstanceId!=0||a.LineNumber!=1||b.LineNumber!=1||a.WorldScene!=b.WorldScene||!IsWorldTerritory(a.SceneEntry)||_data.Row("MapConfig",a.SceneEntry) is not {} config||!config.TryGetProperty("_kPVPMod",out var modes)||modes.ValueKind!=JsonValueKind.Array||modes.GetArrayLength()==0)return false;
        // Two sessions with the same nonzero owner are never hostile; an owner of 0 means none and
        // blocks nothing here.
        long ownerA=Own(a)?.Id??0,ownerB=Own(b)?.Id??0;if(ownerA!=0&&ownerA==ownerB)return false;
        int campA=a.TerritoryWars?.Camp??LoadRole(a.Role.Id).Camp;
        // Only a's camp decides, so the result can differ when the arguments are swapped: camp 2
        // is always hostile, camp 3 only with an owner, and any other camp never.
        return campA==2||(campA==3&&ownerA!=0);
    }
    public int WorldCampOf(GameSession s)=>s.TerritoryWars?.Camp??1;
    public bool WorldRivals(GameSession killer,GameSession victim)
    {
        if(!WorldHostile(killer,victim))return false;
        // Rivals also need both sides to have a positive owner id and the two ids to differ.
        long killerOwner=OwnId(killer);if(killerOwner<=0)return false;
        long owner=OwnId(victim);
        return owner>0&&killerOwner!=owner;
    }
    bool WorldScene(GameSession s)=>s.Role!=null&&!s.SceneLoading&&s.InstanceId==0&&s.LineNumber==1&&IsWorldTerritory(s.SceneEntry);
    /// <summary>
    /// Mutation keys are returned only while the session is on the open-world scene or inside the
    /// room of its own territory or siege battle; otherwise no keys are reserved.
    /// </summary>
    ReservationKey[] SceneKeys(GameSession s)=>WorldScene(s)||s.TerritoryBattle is {} b&&s.InstanceId==b.Room.Id||s.SiegeBattle is {} siege&&s.InstanceId==siege.Room.Id?MutationKeys(s):[];
    async Task ResetWorldAsync()
    {
        await _worldGate.WaitAsync();
        try
        {
            // Bumping the generation makes every respawn already scheduled fail its generation
            // check, so removed activities do not come back.
            _worldGeneration++;
            foreach(var unit in _worldPickups.Values.ToArray())await _world.RemoveUnitAsync(unit);
            foreach(var unit in _worldActivities.Values.ToArray())await _world.RemoveUnitAsync(unit);
            _worldPickups.Clear();_worldActivities.Clear();_worldActivityOrdinals.Clear();_worldMapsLoaded.Clear();
        }
        finally{_worldGate.Release();}
        // Sessions are reloaded after _worldGate is released, each posted under its own mutation
        // keys.
        foreach(var peer in _sessions.All().Where(s=>!s.SceneLoading&&s.InstanceId==0&&s.LineNumber==1&&IsWorldTerritory(s.SceneEntry)).ToArray())
            _loop.PostOwned(peer,MutationKeys(peer),()=>WorldLoadedAsync(peer),"territory/world reset");
    }
    IEnumerable<JsonElement> WorldLandRows(long sceneId) =>
        _data.Table("GVGLandActivityConfig").Values.Where(r=>GameData.Int(r,"_iGamePlayType")==1&&GameData.Int(r,"_iMapResourceID")==sceneId);
    async Task SpawnWorldActivityAsync(JsonElement row)
    {
        int id=(int)Id(row);
        if(_worldActivities.ContainsKey(id))return;
        // A stored respawn time still in the future defers the spawn to a scheduled respawn tagged
        // with the current generation.
        long availableAt=state.WorldActivityRespawns.GetValueOrDefault(id);
        if(availableAt>_clock.Now)
        {
            long generation=_worldGeneration;
            _loop.ScheduleRuntime(TimeSpan.FromSeconds(availableAt-_clock.Now),()=>RespawnWorldActivityAsync(id,generation),nameof(SpawnWorldActivityAsync));
            return;
        }
        long mapId=GameData.Int(row,"_iMapResourceID");
        var map=_maps.Map(mapId);if(map==null)return;
        long pointId=GameData.Int(row,"_iPointID");
        // When the configured point is missing, the two listed map and point pairs fall back to
        // another point id; any other miss, or a failed fallback, leaves point null and ends the
        // spawn.
        if(!map.Points.TryGetValue(pointId,out var point)
            &&(mapId,pointId) is (30311,100001) or (30336,100001)
            &&map.Points.TryGetValue(mapId==30311?1000001:10001,out point)){}
        else if(point==null)return;
        if(await _monsters.SpawnSingleAsync(mapId,(int)GameData.Int(row,"_iNPCid"),point,0,10000,10000,null,true) is {} unit)
        {
            _worldActivities[id]=unit;
            // The occurrence count at spawn time is kept so that reconcile can tell whether this
            // death was already recorded.
            _worldActivityOrdinals[id]=state.WorldActivityOccurrences.GetValueOrDefault(id);
        }
    }
    async Task RespawnWorldActivityAsync(int id,long generation)
    {
        using var reservation=await EnterGateAsync("territory/world activity respawn",null);
        using var stagedTerritoryState=StageState();
        try{
        await _worldGate.WaitAsync();try{
        // Respawns from an older generation, rows no longer in the table, and maps not currently
        // loaded are dropped.
        if(generation!=_worldGeneration||_data.Row("GVGLandActivityConfig",id) is not {} row||!_worldMapsLoaded.Contains(GameData.Int(row,"_iMapResourceID")))return;
        await SpawnWorldActivityAsync(row);
        }finally{_worldGate.Release();}
        }finally{stagedTerritoryState.Dispose();_gate.Release();reservation?.Dispose();}
    }
    async Task ReconcileWorldActorsLockedAsync()
    {
        await _worldGate.WaitAsync();
        try
        {
        foreach(var entry in _worldActivities.ToArray())
        {
            var (id,unit)=(entry.Key,entry.Value);
            // Only activities that are dead and already gone from their world map are handled.
            if(!unit.Dead||_world.Map(unit.WorldScene).Contains(unit)||_data.Row("GVGLandActivityConfig",id) is not {} row)continue;
            // The cooldown is divided by MsPerSecond and never goes below one second; a quotient
            // of 0 still waits one second.
            long respawn=Math.Max(1,GameData.Int(row,"_iRespawnCD")/MsPerSecond);
            long generationOrdinal=_worldActivityOrdinals.GetValueOrDefault(id);
            // A changed occurrence count means the death was already recorded, so the entry is
            // only dropped and the respawn scheduled for whatever time remains.
            if(state.WorldActivityOccurrences.GetValueOrDefault(id)!=generationOrdinal)
            {
                _worldActivities.Remove(id);_worldActivityOrdinals.Remove(id);
                long delay=Math.Max(0,state.WorldActivityRespawns.GetValueOrDefault(id)-_clock.Now);
                long knownGeneration=_worldGeneration;
                _loop.ScheduleRuntime(TimeSpan.FromSeconds(delay),()=>RespawnWorldActivityAsync(id,knownGeneration),nameof(ReconcileWorldActorsLockedAsync));
                continue;
            }
            var next=Copy(state);
            // checked makes an overflowing occurrence count throw instead of wrapping.
            next.WorldActivityRespawns[id]=_clock.Now+respawn;next.WorldActivityOccurrences[id]=checked(generationOrdinal+1);
            await SaveAsync(next);PublishCommitted(next);
            _worldActivities.Remove(id);_worldActivityOrdinals.Remove(id);
            long generation=_worldGeneration;
            _loop.ScheduleRuntime(TimeSpan.FromSeconds(respawn),()=>RespawnWorldActivityAsync(id,generation),nameof(ReconcileWorldActorsLockedAsync));
        }
        }finally{_worldGate.Release();}
    }
    int SupplyAmount(int npcId)
    {
        if(npcId is not (4910101 or 4910102 or 4910103)||_data.Row("NPCConfig",npcId) is not {} npc)return 0;
        long group=GameData.Int(npc,"_iCAward");if(_data.Row("MultiverseGroupConfig",group) is not {} row)return 0;
        // The award id comes from the current play book's column, and a value of 0 falls back to
        // the default column.
        long award=GameData.Int(row,$"_iValue_{_clock.PlayBook}");if(award==0)award=GameData.Int(row,"_iValue_default");
        if(_data.Row("AwardConfig",award) is not {} a)return 0;
        var value=a.ValueKind==JsonValueKind.Array?a[0]:a;
        // Sums the second element of every [133, n] pair. For example, [[133,5],[7,1],[133,3]]
        // gives 8; an array-valued award row uses its first element.
        return value.TryGetProperty("_kAward",out var items)&&items.ValueKind==JsonValueKind.Array?items.EnumerateArray().Where(g=>g.ValueKind==JsonValueKind.Array&&g.GetArrayLength()>=2&&GameData.Number(g[0])==133).Sum(g=>(int)GameData.Number(g[1]).GetValueOrDefault()):0;
    }
    async Task AddWorldPickupAsync(WorldPickupUnit unit)
    {
        _worldPickups[unit.Uid]=unit;
        await _world.AddUnitAsync(unit);
    }
    Task AddWorldDropActorAsync(WorldDrop drop)
    {
        // The uid is WorldPickupUidBase OR'ed with a rising counter; the NPC id comes from a
        // parameter with 4910104 as fallback.
        var unit=new WorldPickupUnit{Uid=WorldPickupUidBase|++_nextWorldPickupUid,SceneEntry=drop.Scene,X=drop.X,Y=drop.Y,Z=drop.Z,NpcId=(int)Param("TerritoryWorldDeathDropItem",4910104),Amount=drop.Amount,InteractionId=491000301,DropId=drop.Id};
        return AddWorldPickupAsync(unit);
    }
    public async Task<bool> WorldSharedAsync(GameSession s,uint id,ReadOnlyMemory<byte> body)
    {
        if(id!=32700u) return false;
        var req=NpcInteractionReq.Parser.ParseFrom(body.Span);
        // Uids outside [WorldPickupUidBase, WorldPickupUidEnd) return false without sending any
        // reply.
        if(req.NpcUid is < WorldPickupUidBase or >= WorldPickupUidEnd) return false;
        await Send(s,id,new NpcInteractionRsp{Result=await CollectWorldPickupAsync(s,req),Req=req});
        return true;
    }
    /// <summary>
    /// When the parameter is missing or not a number, the carry limit falls back to
    /// 10000.
    /// </summary>
    long WorldCarryLimit()=>_data.Table("PublicParamConfig").TryGetValue("TerritoryWorldDropItemCarryLimit",out var table)&&table.ValueKind==JsonValueKind.Object&&table.TryGetProperty("133",out var v)?(long)(GameData.Number(v)??10000):10000;
    public async Task WorldDiedAsync(GameSession victim)
    {
        // A cheap first check before waiting on any gate; the same conditions are checked again
        // once the locks are held.
        if(victim.Role==null||victim.Progress==null||victim.InstanceId!=0||victim.LineNumber!=1||!IsWorldTerritory(victim.SceneEntry))return;
        var role=victim.Role;var attachment=victim.Attachment;
        using var reservation=await EnterGateAsync("territory/world death",victim);
        using var stagedTerritoryState=StageState();
        try
        {
        // A role or attachment swapped while waiting for the gate means this death belongs to an
        // earlier session state, so it is ignored.
        if(!ReferenceEquals(victim.Role,role)||!ReferenceEquals(victim.Attachment,attachment))return;
        WorldDrop? committedDrop=null;
        using(await CharacterService.Lock(victim))
        {
        await _worldGate.WaitAsync();
        try
        {
        if(!victim.Dead||victim.SceneLoading||victim.InstanceId!=0||victim.LineNumber!=1||!IsWorldTerritory(victim.SceneEntry))return;
        int camp=victim.TerritoryWars?.Camp??LoadRole(victim.Role.Id).Camp;
        var rates=_data.Table("PublicParamConfig").GetValueOrDefault("TerritoryWorldDeathDropRate");
        // Camp is a 1-based index into the rate array; camps outside its range drop nothing.
        if(rates.ValueKind!=JsonValueKind.Array||camp<1||camp>rates.GetArrayLength())return;
        double rate=GameData.Number(rates[camp-1])??0;
        long owned=victim.Progress.Currency.GetValueOrDefault(133);
        // The rate is clamped to [0,1] and the amount rounded up. For example, 250 owned at 0.1
        // drops 25, and 7 owned at 0.1 drops 1.
        int dropped=(int)Math.Min(int.MaxValue,Math.Ceiling(owned*Math.Clamp(rate,0,1)));
        if(dropped<=0)return;
        var next=Copy(state);
        var drop=new WorldDrop{Id=next.NextWorldDropId++,Scene=victim.SceneEntry,X=victim.Position.X,Y=victim.Position.Y,Z=victim.Position.Z,Amount=dropped};
        next.WorldDrops.Add(drop.Id,drop);
        var asset=new EconomyAsset(EconomyAssetKind.Currency,133);
        // The movement takes the dropped amount from the role and puts it in an escrow owner named
        // by the state epoch, under a key built from the epoch and the drop id.
        var movement=new EventEconomyMutation(EventEconomy.Catalog(_data),Guid.NewGuid().ToString("N"),victim.Account,victim.Role.Id,"event/territory-world-death",$"territory-drop:{state.Epoch}:{drop.Id}:create",DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),[],[],new[]{new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Role,victim.Role.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),asset,-dropped),new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Escrow,"territory-drop:"+state.Epoch),asset,dropped)},JsonSerializer.SerializeToUtf8Bytes(new{drop=drop.Id,amount=drop.Amount,owner=victim.Role.Id}),EconomyReason.ActivityReward,EconomyReason.ItemUse,EconomyReason.MailDelivery);
        try
        {
            // The currency removal, the territory state save and the economy movement go into one
            // plan; the new state is published only once it commits, and a null result leaves no
            // drop.
            var pickup=await _character.ExchangeLockedAsync(victim,[(133,dropped)],[],null,false,false,plan=>{Save(next,plan);plan.WithEventEconomy(movement);},committed: ()=>PublishCommitted(next));
            if(pickup==null)return;
        }catch{
            // After a failure, the saved state is read back; if the drop was stored anyway, that
            // state is published and its actor added unless one exists, and the exception is still
            // rethrown.
            byte[]? saved=await _accounts.ReadAsync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.TerritoryWars));
            var recoveredWorld=saved==null?null:JsonSerializer.Deserialize<WorldState>(saved);
            if(recoveredWorld is not null&&recoveredWorld.WorldDrops.TryGetValue(drop.Id,out var recovered)&&recovered.Amount==drop.Amount&&recovered.Scene==drop.Scene)
            {
                PublishCommitted(recoveredWorld);
                if(_worldMapsLoaded.Contains(recovered.Scene)&&!_worldPickups.Values.Any(u=>u.DropId==drop.Id))await AddWorldDropActorAsync(recovered);
            }
            throw;
        }
        committedDrop=drop;
        }finally{_worldGate.Release();}
        }
        // The actor is added after _worldGate and the character lock are released, and only when
        // the drop's scene map is loaded.
        if(committedDrop is not null&&_worldMapsLoaded.Contains(committedDrop.Scene))await AddWorldDropActorAsync(committedDrop);
        if(committedDrop!=null) await _character.ItemsChangedAsync(victim);
        }
        finally{stagedTerritoryState.Dispose();_gate.Release();reservation?.Dispose();}
    }
}
