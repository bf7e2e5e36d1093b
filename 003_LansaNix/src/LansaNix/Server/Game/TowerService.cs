/*
 * Runs a per-player pet tower: it checks and stores the pet formation, starts a floor in an
 * instance room, spawns the floor's monsters with difficulty and power-based modifiers, and
 * settles each attempt as a win or a loss. Control flows from StartAsync into the room, then
 * LoadedAsync (from the scene's loaded hooks) starts the timer, the pets and the spawns. Kills,
 * the player's death, pet deaths and the timeout feed back through combat hooks into SettleAsync.
 * A win is written through the final monster's reward settlement, which BeforeTerminalKillAsync
 * prepares before the kill lands. The live tower state on the session changes only after a durable
 * write succeeds.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The pet climbing tower: formation, floor attempts, settlement and first-pass records.
/// Only floor rows that fit the current playbook are eligible.
/// </summary>
public sealed class TowerService
{
    /// <summary>
    /// Message ids passed to SendGameAsync and SyncAsync for each request, response and
    /// notification this service handles.
    /// </summary>
    public const uint TowerSync = 5065, Start = 32801, End = 32802, SetPets = 32803, Sweep = 32804, Info = 32805, PetDeadState = 32809,
        FirstPassRange = 32807, ClaimFirstPass = 32808, DungeonInfo = 30401, LeaveDungeon = 30402;
    /// <summary>
    /// Config tables: floor rows, pets, NPCs, items, awards, buffs and suppression rows are all
    /// read through it.
    /// </summary>
    private readonly GameData _data;
    /// <summary>Fired once a floor clear has been committed. Hook failures are logged and contained.</summary>
    public List<Action<GameSession>> FloorCleared { get; } = [];
    /// <summary>
    /// Role storage: the tower blob, transactions, the unchanged-blob check and the shared
    /// first-pass records.
    /// </summary>
    private readonly RoleStore _roles;
    private readonly AccountStore _accounts;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly SceneService _scene;
    private readonly WorldData _worldData;
    private readonly World _world;
    private readonly InstanceService _instances;
    private readonly MonsterService _monsters;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<TowerService> _log;
    /// <summary>
    /// Cache of eligible floor rows, filled by FloorTable. It is keyed by the playbook and by the
    /// identity of the table object it was built from, and holds both a floor-ordered list and a
    /// lookup by row id.
    /// </summary>
    private (int PlayBook, object Source, IReadOnlyList<JsonElement> Floors, Dictionary<long, JsonElement> ById)? _floors;
    /// <summary>Fired after an attempt has settled and its outcome was sent. Hook failures are logged and contained.</summary>
    public List<Action<GameSession, bool>> Settled { get; } = [];
    /// <summary>
    /// Uid counter for tower pet units, incremented atomically. It starts at 2^51, so the first pet
    /// gets 2^51 + 1.
    /// </summary>
    private long _nextPetUid = 1L << 51;
    /// <summary>
    /// Maps each spawned monster to its suppression modifiers. The weak table lets an entry go away
    /// together with its monster, and the damage adjusters read it on every hit.
    /// </summary>
    private readonly ConditionalWeakTable<MonsterUnit, StrongBox<Suppression>> _suppressed = new();
    /// <summary>
    /// One floor attempt by one member. It ties the room, the floor row, the spawn list and the
    /// difficulty ratios together with the flags that guard every callback. The Clear* values are
    /// filled when the clear commits, and SettleAsync reads them back.
    /// </summary>
    public sealed class Attempt
    {
        public required InstanceService.Room Room { get; init; }
        public long InstanceId => Room.Id;
        public required JsonElement Floor { get; init; }
        public required int PlayBook { get; init; }
        public required int SeasonId { get; init; }
        public required IReadOnlyList<Spawn> Spawns { get; init; }
        /// <summary>
        /// Monster HP and damage ratios in units of 10,000, where 10,000 means unchanged.
        /// DifficultyRatio lowers them for an aging challenge.
        /// </summary>
        public int HpRatio { get; init; } = 10_000;
        public int DamageRatio { get; init; } = 10_000;
        internal Suppression Suppressed { get; init; }
        public IReadOnlyList<MonsterUnit> Monsters => Room.Monsters;
        public bool Loaded { get; set; }
        public bool Settled { get; set; }
        /// <summary>
        /// Set only inside the clear settlement's Applied callback, once the tower state, the
        /// first-pass record and the rewards have been written.
        /// </summary>
        public bool ClearCommitted { get; set; }
        public bool ClearRecord { get; set; }
        public int ClearGoodsCount { get; set; }
        public long ClearNow { get; set; }
        public int ClearDuration { get; set; }
        public Romsg.GetRewardNotify ClearReward { get; set; }
        public RewardSettlement ClearSettlement { get; set; }
        /// <summary>
        /// The monster whose kill carries the clear settlement. SettleAsync checks whether its kill
        /// was counted and whether its reward commit is still running.
        /// </summary>
        public MonsterUnit TerminalMonster { get; set; }
        public TimeSpan StartedAt { get; set; }
        public long StartTimeMs { get; set; }
        public List<TowerPetUnit> Pets { get; } = [];
        /// <summary>
        /// Pets that died during this attempt. ReconcilePetsAsync skips them, so a dead pet is not
        /// respawned until a new attempt starts.
        /// </summary>
        public HashSet<int> DeadPetIds { get; } = [];
        /// <summary>
        /// Uids of counted kills. The attempt is won when this count reaches the number of spawns.
        /// </summary>
        public HashSet<long> Killed { get; } = [];
    }
    public sealed record Spawn(int NpcId, MapPoint Point, int DelayMs);

    public TowerService(GameData data, RoleStore roles, AccountStore accounts, CharacterService character, FunctionService functions,
        SeasonService seasons, SceneService scene, WorldData worldData, World world, InstanceService instances, MonsterService monsters,
        CombatService combat, BuffService buffs, GameLoop loop, PetFollowerService followers, TimeProvider clock, ILogger<TowerService> log)
    {
        _data = data;
        _roles = roles;
        _accounts = accounts;
        _character = character;
        _functions = functions;
        _seasons = seasons;
        _scene = scene;
        _worldData = worldData;
        _world = world;
        _instances = instances;
        _monsters = monsters;
        _combat = combat;
        _buffs = buffs;
        _loop = loop;
        _clock = clock;
        _log = log;
        // Puts the tower's AbandonAsync immediately before the instance service's, so the tower
        // cleans up its attempt and pets before the room is handled. instances.AbandonAsync must
        // already be in scene.Leaving; otherwise IndexOf gives -1 and Insert throws.
        scene.Leaving.Insert(scene.Leaving.IndexOf(instances.AbandonAsync), AbandonAsync);
        // The pet follower refresh is added before LoadedAsync, so it runs first on each scene
        // load.
        scene.Loaded.Add(followers.RefreshAsync);
        scene.Loaded.Add(LoadedAsync);
        RegisterSuppression();
        combat.Killed.Add(KilledAsync);
        // Inserted first so the clear settlement is attached to the monster before other
        // BeforeKilled hooks run.
        combat.BeforeKilled.Insert(0, BeforeTerminalKillAsync);
        combat.PlayerDied.Add(PlayerDiedAsync);
        combat.TowerPetDied.Add(PetDiedAsync);
    }

    /// <summary>
    /// The tower is usable only with role, tower and progress state loaded and with the session's
    /// season and playbook matching the current ones. Both function checks must also pass.
    /// </summary>
    private bool Open(GameSession s) => s.Role != null && s.Tower != null && s.Progress != null
        && s.SeasonState is { } season && season.SeasonId == _seasons.SeasonId && season.PlayBookId == _seasons.PlayBook
        && _functions.IsOpen(s, 89) && _functions.IsOpen(s, 5001);

    private IReadOnlyList<JsonElement> Floors() => FloorTable().Floors;

    /// <summary>The eligible floor rows ordered by floor, cached until the playbook or the table changes.</summary>
    private (int PlayBook, object Source, IReadOnlyList<JsonElement> Floors, Dictionary<long, JsonElement> ById) FloorTable()
    {
        var playBook = _seasons.PlayBook;
        var table = _data.Table("PetFloorConfig");
        // A cache hit needs the same playbook and the very same table object. Reloading the table
        // yields a new object and forces a rebuild.
        if (_floors is { } cached && cached.PlayBook == playBook && ReferenceEquals(cached.Source, table)) return cached;
        // Rows are sorted by floor number. Floors()[^1] is therefore the highest floor, and
        // ClaimFirstPassAsync walks floors in ascending order.
        var floors = table.Values.Where(r => FitsPlayBook(r, playBook)).OrderBy(r => GameData.Int(r, "_iFloor")).ToList();
        var byId = new Dictionary<long, JsonElement>();
        // TryAdd keeps the first row for a duplicated id, in floor order, and drops later ones.
        foreach (var floor in floors) byId.TryAdd(GameData.Int(floor, "_iID"), floor);
        _floors = (playBook, table, floors, byId);
        return _floors.Value;
    }

    /// <summary>An empty list or a single 0 marks common content, a -1 in second place opens the row from the first PlayBook on,
    /// and otherwise the listed PlayBooks limit the row.</summary>
    internal static bool FitsPlayBook(JsonElement row, int playBook)
    {
        // Examples: a missing or empty array, or [0], fits every playbook. [3, -1] fits playbook 5
        // but not playbook 2. [2, 4] fits only playbooks 2 and 4.
        if (!row.TryGetProperty("_kMultiverseArray", out var universes) || universes.ValueKind != JsonValueKind.Array || universes.GetArrayLength() == 0
            || (universes.GetArrayLength() == 1 && GameData.Number(universes[0]) == 0))
            return true;
        if (universes.GetArrayLength() > 1 && GameData.Number(universes[1]) == -1)
            return playBook >= GameData.Number(universes[0]);
        return universes.EnumerateArray().Any(b => GameData.Number(b) == playBook);
    }

    private JsonElement? Floor(long id) => FloorTable().ById.TryGetValue(id, out var value) ? value : null;
    /// <summary>
    /// The stored LayerConfID is a row id, turned into a floor number through the current eligible
    /// rows. An id the current playbook does not list counts as zero floors cleared.
    /// </summary>
    private int Cleared(GameSession s) => Floor(s.Tower.LayerConfID) is { } cleared ? (int)GameData.Int(cleared, "_iFloor") : 0;
    /// <summary>The highest cleared floor in the active season and playbook, or zero without tower state.</summary>
    public int HighestClearedFloor(GameSession s) => s.Tower is null ? 0 : Cleared(s);

    /// <summary>
    /// Sends a clone of the tower state, so later changes to s.Tower do not alter the message.
    /// </summary>
    private Task SyncAsync(GameSession s) => CharacterService.SyncAsync(s, TowerSync, s.Tower.Clone(), null);

    /// <summary>Persists the tower state. The live state moves only after the durable write succeeds; an unchanged blob is not written.</summary>
    private async Task SaveAsync(GameSession s, Romsg.DBClimTower next)
    {
        var captured = next.ToByteArray();
        // When the stored blob already holds these bytes, only the in-memory state is replaced and
        // no transaction is made.
        if (_roles.BlobUnchanged(s.Role.Id, "tower", captured))
        {
            s.Tower = next;
            return;
        }
        var plan = _roles.NewTransaction();
        plan.RoleBlob(s.Role.Id, "tower", captured);
        // The callback assigns s.Tower only after the commit. If the commit fails, the session
        // keeps its previous state.
        await _roles.CommitAsync(plan, "tower/state", _ => s.Tower = next);
    }

    /// <summary>Lowers the basis by the matching rule's step for each day since the challenge began, up to the rule's cap.
    /// Without a challenge time or a matching rule the basis stands.</summary>
    internal static int DifficultyRatio(JsonElement floor, int attribute, long challengeMs, DateTimeOffset now)
    {
        // A zero or negative challenge time (StartAsync passes 0 for replays) means no aging at
        // all.
        if (challengeMs <= 0) return 10_000;
        if (!floor.TryGetProperty("_kDynamicDifficulty", out var table) || table.ValueKind != JsonValueKind.Array) return 10_000;
        foreach (var rule in table.EnumerateArray())
            if (rule.ValueKind == JsonValueKind.Array && rule.GetArrayLength() >= 3 && GameData.Number(rule[0]) == attribute)
            {
                // A negative step counts as zero. The cap is clamped to 0..9,999, so the ratio
                // never drops below 1.
                var per = Math.Max(0L, (long)(GameData.Number(rule[1]) ?? 0)); var cap = Math.Clamp((long)(GameData.Number(rule[2]) ?? 0), 0, 9_999);
                // Day indexes are counted with a shift of 86,400 / 8 = 10,800 seconds, so each day
                // boundary falls three hours before the UTC midnight.
                var today = (long)Math.Floor((now.ToUnixTimeSeconds() + 86_400L / 8) / 86_400.0);
                var challenge = (long)Math.Floor((challengeMs / 1000 + 86_400L / 8) / 86_400.0);
                var week = Math.Clamp(today - challenge, 0, 9_999);
                // Example: step 500 and cap 3,000. Four days after the challenge, 4 × 500 = 2,000
                // gives 8,000. After seven days, 3,500 is capped at 3,000 and gives 7,000.
                return (int)(10_000 - Math.Min(week * per, cap));
            }
        return 10_000;
    }

    public async Task LoginAsync(GameSession s)
    {
        using var held = await CharacterService.Lock(s);
        var raw = _roles.LoadTower(s.Role.Id);
        // A role without a stored tower starts a new state whose challenge time is now, so a first
        // floor is not aged.
        var tower = raw is null ? new Romsg.DBClimTower { IsNewbeeInit = true, ChallengeTime = _clock.GetUtcNow().ToUnixTimeMilliseconds() } : Romsg.DBClimTower.Parser.ParseFrom(raw);
        while (tower.PetIds.Count < 4) tower.PetIds.Add(0);
        while (tower.PetIds.Count > 4) tower.PetIds.RemoveAt(4);
        // Sweeping is turned off on every login before the state is saved and synced.
        tower.IsCanSweep = false;
        await SaveAsync(s, tower);
        await SyncAsync(s);
    }

    public Task InfoAsync(GameSession s)
    {
        // The info response is sent even when the tower is closed: it carries the error code, plus
        // whatever tower state exists.
        var response = new Romsg.ClimTowerInfoRsp { Result = Open(s) ? 0 : 28 };
        if (s.Tower is { } t)
        {
            response.Layer = Cleared(s);
            response.PetIds.Add(t.PetIds);
            response.CurDay = t.CurDay;
            response.PassedMaxLayerConfID = t.LayerConfID;
            response.LastLayerConfID = t.LastLayerConfID;
            // Time used on the best floor, equal to the limit minus the remaining seconds stored
            // at the clear. A 180 s limit with 60 s remaining gives 120, never below 0.
            response.DurationTime = Floor(t.LayerConfID) is { } floor ? Math.Max(0, (int)GameData.Int(floor, "_iTimeLimit") - t.RemainDuration) : 0;
        }
        return s.SendGameAsync(Info, response);
    }

    public async Task SetPetsAsync(GameSession s, Romsg.SetClimTowerPetsReq req)
    {
        using var held = await CharacterService.Lock(s);
        // While an unsettled attempt exists, the formation cannot change. Otherwise the full
        // formation check runs.
        var open = s.TowerAttempt is { Settled: false } ? 1875 : FormationCode(s, req.Pets.ToArray());
        if (open == 0)
        {
            var next = s.Tower.Clone();
            next.PetIds.Clear();
            // The requested list replaces the old one as is. FormationCode has already checked
            // that it has four entries.
            next.PetIds.Add(req.Pets);
            await SaveAsync(s, next);
        }
        var response = new Romsg.SetClimTowerPetsRes { Result = open };
        // The reply echoes the formation in force after the request, so a rejected request returns
        // the old formation.
        if (s.Tower != null) response.Pets.Add(s.Tower.PetIds);
        await s.SendGameAsync(SetPets, response);
        if (open == 0) await SyncAsync(s);
    }

    /// <summary>Empty slots are legal; every filled slot needs a distinct, owned, spawnable pet in an unlocked slot.</summary>
    private int FormationCode(GameSession s, IReadOnlyList<int> ids)
    {
        if (!Open(s) || s.Pets == null) return 28;
        if (ids.Count != 4) return 82;
        // Zeros are empty slots and are left out of the duplicate check, so [5, 0, 0, 7] passes
        // and [5, 0, 5, 0] returns 1873.
        if (ids.Where(id => id != 0).Distinct().Count() != ids.Count(id => id != 0)) return 1873;
        for (var i = 0; i < ids.Count; i++)
        {
            var id = ids[i];
            if (id == 0) continue;
            var pet = _data.Row("PetBaseConfig", id);
            // The pet row must exist and point to an NPC row of type 7. A missing row and a wrong
            // type both return 1867.
            if (pet is not { } p || _data.Row("NPCConfig", GameData.Int(p, "_iMonster")) is not { } monster || GameData.Int(monster, "_iNPCType") != 7)
                return 1867;
            if (!s.Pets.ListPet.ContainsKey(id)) return 1853;
            if (!TowerPetUnit.CanSpawn(_data, s.Pets, id)) return 1867;
            // Slot numbers are 1-based: list index i is checked as slot i + 1.
            if (!TowerSlotOpen(s, i + 1)) return 1862;
        }
        return 0;
    }

    private bool TowerSlotOpen(GameSession s, int slot)
    {
        // Minimum player level for slots 1 to 4. The slot also needs a PetSetLimitConfig row whose
        // condition is met.
        int[] level = [33, 33, 45, 50];
        return slot is >= 1 and <= 4 && s.Progress.Level >= level[slot - 1]
            && _data.Row("PetSetLimitConfig", slot) is { } limit
            && _functions.ConditionMet(s, GameData.Int(limit, "_iCondition"));
    }

    private async Task ReconcilePetsAsync(GameSession s, Attempt a)
    {
        // Does nothing unless the attempt is live and loaded. Before LoadedAsync marks it loaded,
        // no pets are placed.
        if (!Active(s, a) || s.Pets == null || s.Tower == null) return;
        int slots = (int)GameData.Int(a.Floor, "_iPetOnBattle");
        // The pets wanted are the first formation slots that are filled, alive in this attempt and
        // still owned, up to the floor's on-battle count clamped to 0..4.
        int[] desired = s.Tower.PetIds.Where(id => id != 0 && !a.DeadPetIds.Contains(id) && s.Pets.ListPet.ContainsKey(id))
            .Take(Math.Clamp(slots, 0, 4)).ToArray();
        // The array copy lets a.Pets change inside the loop. Pets no longer wanted are removed
        // first, then missing ones are created.
        foreach (var pet in a.Pets.Where(p => !desired.Contains(p.PetId)).ToArray())
        {
            await _world.RemoveUnitAsync(pet);
            a.Pets.Remove(pet);
        }
        foreach (var id in desired.Where(id => a.Pets.All(p => p.PetId != id)))
        {
            var index = Array.IndexOf(desired, id);
            // The first wanted pet is placed two units to one side of the player and every other
            // pet two units to the other side, one unit further along Z.
            var pet = TowerPetUnit.Create(_data, s.Pets, s, _world, _monsters, _combat, Interlocked.Increment(ref _nextPetUid),
                id, a.InstanceId, s.Position.X + (index == 0 ? -2 : 2), s.Position.Y, s.Position.Z + 1);
            // A pet that cannot be created is skipped, and the others still spawn.
            if (pet == null) continue;
            a.Pets.Add(pet);
            await _world.AddUnitAsync(pet);
        }
    }

    private async Task PetDiedAsync(TowerPetUnit pet)
    {
        var s = pet.Owner;
        // Only deaths of pets that belong to the member's live attempt count. Pets from an older
        // attempt are ignored.
        if (s.TowerAttempt is not { } a || !Active(s, a) || !a.Pets.Contains(pet)) return;
        a.DeadPetIds.Add(pet.PetId);
        await s.SendGameAsync(PetDeadState, new Romsg.ClimbTowerSyncPetDeadStateRes { PetDeadState = { [pet.PetId] = 1 } });
        await _world.RemoveUnitAsync(pet);
        a.Pets.Remove(pet);
        // After the death a reconcile runs, but the dead id is now in DeadPetIds, so it is not
        // brought back.
        await ReconcilePetsAsync(s, a);
    }

    public async Task StartAsync(GameSession s, Romsg.ClimTowerStartReq req)
    {
        var floor = Floor(req.Layer);
        // A dead member may start again only from the room of a settled attempt.
        var trial = s.Dead && s.TowerAttempt is { Settled: true } dead && s.InstanceId == dead.InstanceId;
        // Checks in order: tower open, no scene load in progress, not dead outside a retry, not in
        // another instance, floor known, level limit met, then floor at most one above the cleared
        // floor. The client's in-tower flag must match, and no attempt may still be unsettled.
        int result = !Open(s) ? 28 : s.SceneLoading ? 284 : (s.Dead && !trial) || (s.InstanceId != 0 && s.TowerAttempt == null) ? 28
            : floor == null ? 82 : s.Progress.Level < GameData.Int(floor.Value, "_iLevelLimit") ? 28
            : GameData.Int(floor.Value, "_iFloor") > Cleared(s) + 1
            || req.IsInClimTower != (s.TowerAttempt != null) || s.TowerAttempt is { Settled: false } ? 82 : 0;
        // The stored formation is checked again, since ownership or slot unlocks may have changed
        // since it was saved.
        if (result == 0) result = FormationCode(s, s.Tower.PetIds.ToArray());
        var map = floor is { } row ? GameData.Int(row, "_iMapID") : 0;
        var world = result == 0 ? _worldData.Map(map) : null;
        var spawns = result == 0 && world != null ? Expand(floor!.Value, world) : null;
        // A map with no born point, or a floor whose spawn list is empty or malformed, is rejected
        // with 266.
        if (result == 0 && (world?.Born == null || spawns == null || spawns.Count == 0)) result = 266;
        // A first reward that cannot be resolved blocks the start. This is also what lets
        // BeforeTerminalKillAsync use the award with a null-forgiving operator.
        if (result == 0 && Award(GameData.Int(floor!.Value, "_iFirstReward")) == null) result = 28;
        // A dead member starting again in place is revived first.
        if (result == 0 && trial)
        {
            // The revive claim is released in finally whether or not committing it succeeds, so a
            // failed publish cannot leave the claim held.
            if (!_combat.TryClaimRevive(s)) result = 28;
            else try
            {
                if (_combat.CommitReviveClaim(s))
                    await _combat.PublishReviveAsync(s, null);
            }
            finally
            {
                _combat.ReleaseReviveClaim(s);
            }
        }
        // The result is sent before any room work. The later steps return without another reply if
        // they fail.
        await s.SendGameAsync(Start, new Romsg.ClimTowerStartRes { Result = result });
        if (result != 0) return;
        // A settled attempt on the same map starts again in its own room.
        var existing = InPlace(s, map);
        // A new room is created when the settled room cannot be reused.
        var room = existing ?? _instances.Create(map, [s]);
        // Only the next uncleared floor ages its difficulty from the challenge time.
        var newFloor = GameData.Int(floor!.Value, "_iFloor") == Cleared(s) + 1;
        var challenge = newFloor ? s.Tower.ChallengeTime : 0L;
        var now = _clock.GetUtcNow();
        var hp = DifficultyRatio(floor!.Value, 1011, challenge, now);
        Attempt? attempt = new()
        {
            Room = room,
            Floor = floor!.Value,
            Spawns = spawns!,
            PlayBook = _seasons.PlayBook,
            SeasonId = _seasons.SeasonId,
            HpRatio = hp,
            DamageRatio = DifficultyRatio(floor!.Value, 215, challenge, now),
            Suppressed = Suppress(s, floor!.Value, hp)
        };
        // In-place retry: the reused room is the current attempt's room, so the member is reset
        // inside it instead of entering again.
        if (room == s.TowerAttempt?.Room)
            await ResetFloorAsync(s, attempt, world!.Born!.Value);
        else
        {
            // If entering fails, the new attempt is never stored, so no callback sees it.
            if (!await _instances.EnterAsync(room, s, 4)) return;
            s.TowerAttempt = attempt;
        }
        _log.LogInformation("{Name} starts tower config {Floor} instance {Instance}", s.Role.Name, req.Layer, attempt.InstanceId);
    }

    /// <summary>
    /// Reuse needs a settled attempt whose room is still open, registered under the same id, and on
    /// the same map as both the member and the requested floor.
    /// </summary>
    private InstanceService.Room InPlace(GameSession s, long mapId) => s.TowerAttempt is { Settled: true } a && s.InstanceId == a.InstanceId
        && a.Room.SceneEntry == mapId && s.SceneEntry == mapId && !a.Room.Closed && _instances.Find(a.InstanceId) == a.Room ? a.Room : null;

    /// <summary>Starts a settled attempt again in its retained room: the client resets the dungeon, the member returns
    /// to the born point and the floor loads again.</summary>
    private async Task ResetFloorAsync(GameSession s, Attempt attempt, MapPoint born)
    {
        // The new attempt must be stored before LoadedAsync runs, since LoadedAsync reads it from
        // the session.
        s.TowerAttempt = attempt;
        await s.SendGameAsync(30124, new Romsg.DungeonResetNtf());
        await _scene.TeleportInMapAsync(s, born);
        await LoadedAsync(s);
    }

    internal IReadOnlyList<Spawn> Expand(JsonElement floor, MapWorld map)
    {
        var result = new List<Spawn>();
        // Returns null for any malformed group, negative delay, unknown NPC template, or group
        // without points on the map. StartAsync treats a null result as unusable.
        if (!floor.TryGetProperty("_kMonsterGroup", out var groups) || groups.ValueKind != JsonValueKind.Array) return null;
        foreach (var row in groups.EnumerateArray())
        {
            if (row.ValueKind != JsonValueKind.Array || row.GetArrayLength() < 3) return null;
            int group = (int)(GameData.Number(row[0]) ?? 0), npc = (int)(GameData.Number(row[1]) ?? 0), delay = (int)(GameData.Number(row[2]) ?? -1);
            if (delay < 0 || _monsters.Template(npc) == null || !map.DungeonGroups.TryGetValue(group, out var points) || points.Count == 0) return null;
            // One spawn per point of the group, so a group with three points adds three monsters
            // to the kill target.
            result.AddRange(points.Select(p => new Spawn(npc, new MapPoint(p.X, p.Y, p.Z, p.Face), delay)));
        }
        return result;
    }

    /// <summary>
    /// The gate every scheduled or hook callback passes. It fails once the session holds another
    /// attempt, the attempt is settled or loaded elsewhere, the room has closed, or the member
    /// changed instance or role.
    /// </summary>
    private bool Active(GameSession s, Attempt a) => ReferenceEquals(s.TowerAttempt, a) && !a.Settled && !a.Room.Closed && a.Loaded && !s.SceneLoading && s.InstanceId == a.InstanceId && s.Role != null;
    private async Task LoadedAsync(GameSession s)
    {
        // Runs once per attempt and only inside its instance. A second scene load does not restart
        // the timer or spawns.
        if (s.TowerAttempt is not { } a || a.Loaded || a.Settled || s.InstanceId != a.InstanceId) return;
        a.Loaded = true;
        // The loop clock is used to time kills and the timeout, while wall-clock milliseconds go
        // to the client and the clear record.
        a.StartedAt = _loop.Now;
        a.StartTimeMs = _clock.GetUtcNow().ToUnixTimeMilliseconds();
        int seconds = (int)GameData.Int(a.Floor, "_iTimeLimit");
        await s.SendGameAsync(DungeonInfo, new Romsg.DungeonBaseInfoNotify
        {
            DungeonEntry = s.SceneEntry,
            DungeonId = a.InstanceId,
            Stage = 1,
            Level = 1,
            InitData = new Romsg.DungeonInitData { ClimbTowerInit = new Romsg.ClimbTowerInit { LayerConfID = GameData.Int(a.Floor, "_iID") } },
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
            Vars = { new Romsg.DungeonVar { VarId = 145, Vi64 = { s.Role.Id } } },
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = 1,
                Stage = 1,
                MapStateStartTime = a.StartTimeMs,
                MapStateEndTime = a.StartTimeMs + seconds * 1000L,
                StageStartTime = a.StartTimeMs,
                StageEndTime = a.StartTimeMs + seconds * 1000L
            }
        });
        // An empty dead-state message at load, before any pet dies.
        await s.SendGameAsync(PetDeadState, new Romsg.ClimbTowerSyncPetDeadStateRes());
        await ReconcilePetsAsync(s, a);
        foreach (var spawn in a.Spawns)
            if (spawn.DelayMs == 0) await SpawnAsync(s, a, spawn);
            else _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(spawn.DelayMs), () => SpawnAsync(s, a, spawn));
        // At the time limit, a still-live attempt settles as a loss.
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(seconds), () => Active(s, a) ? SettleAsync(s, a, false) : Task.CompletedTask);
    }

    private async Task SpawnAsync(GameSession s, Attempt a, Spawn spawn)
    {
        if (!Active(s, a)) return;
        // The monster takes the attempt's HP and damage ratios.
        var monster = await _instances.SpawnAsync(a.Room, spawn.NpcId, spawn.Point, a.HpRatio, a.DamageRatio);
        // A monster that cannot be spawned can never be killed, so the attempt settles as a loss
        // at once.
        if (monster == null) { await SettleAsync(s, a, false); return; }
        // Active is checked again after each await, because the attempt may have settled or been
        // abandoned meanwhile.
        if (!Active(s, a)) return;
        if (a.Suppressed.Buff > 0)
        {
            // The modifiers are recorded before the buff is applied, so the damage adjusters use
            // them from the first hit.
            _suppressed.AddOrUpdate(monster, new StrongBox<Suppression>(a.Suppressed));
            await _buffs.AddPermanentAsync(monster, a.Suppressed.Buff, monster.Uid); if (!Active(s, a)) return;
        }
        _monsters.Engage(monster, s);
    }

    private Task KilledAsync(GameSession s, MonsterUnit monster)
    {
        // Only the first counted kill of each monster in this attempt's room passes. Killed.Add
        // rejects a repeat uid.
        if (s.TowerAttempt is not { } a || !Active(s, a) || monster.InstanceId != a.InstanceId || !a.Monsters.Contains(monster) || !a.Killed.Add(monster.Uid)) return Task.CompletedTask;
        // A kill after the time limit loses; the last configured kill in time wins.
        return _loop.Now - a.StartedAt >= TimeSpan.FromSeconds(GameData.Int(a.Floor, "_iTimeLimit"))
            ? SettleAsync(s, a, false) : a.Killed.Count != a.Spawns.Count ? Task.CompletedTask : SettleAsync(s, a, true);
    }

    /// <summary>
    /// The member dying during a live attempt settles it as a loss.
    /// </summary>
    private Task PlayerDiedAsync(GameSession s) => s.TowerAttempt is { } a && Active(s, a) ? SettleAsync(s, a, false) : Task.CompletedTask;

    /// <summary>Before the final kill in time, attaches the floor clear to that monster's reward settlement so the tower
    /// state, the first-pass record and the rewards are written together.</summary>
    private Task BeforeTerminalKillAsync(GameSession s, MonsterUnit monster)
    {
        // Attaches only when this kill would finish the floor: kills already counted, plus the
        // monsters not yet counted that are either this one or already marked durably dead, must
        // equal the spawn count. It also requires that no clear is committed and that the time
        // limit has not passed.
        if (s.TowerAttempt is not { } a || !Active(s, a) || a.ClearCommitted || monster.InstanceId != a.InstanceId || !a.Monsters.Contains(monster)
            || a.Killed.Contains(monster.Uid) || a.Killed.Count + a.Monsters.Count(m => !a.Killed.Contains(m.Uid) && (ReferenceEquals(m, monster) || m.DeathDurable)) != a.Spawns.Count
            || _loop.Now - a.StartedAt >= TimeSpan.FromSeconds(GameData.Int(a.Floor, "_iTimeLimit")))
            return Task.CompletedTask;
        // A season or playbook change leaves the attempt stale.
        if (a.PlayBook != _seasons.PlayBook || a.SeasonId != _seasons.SeasonId) return Task.CompletedTask;
        // A reward that is already being committed is left alone.
        if (monster.RewardCommit != null) return Task.CompletedTask;
        var floor = (int)GameData.Int(a.Floor, "_iFloor");
        var record = floor > Cleared(s);
        var limit = (int)GameData.Int(a.Floor, "_iTimeLimit");
        var now = _clock.GetUtcNow().ToUnixTimeMilliseconds();
        var tower = s.Tower;
        // The first reward is paid only while the floor's reward record is unset. The award cannot
        // be null here, because StartAsync refused floors whose award fails.
        var goods = tower.RewardRecord.TryGetValue(GameData.Int(a.Floor, "_iID"), out var claimed) && claimed ? [] : Award(GameData.Int(a.Floor, "_iFirstReward"))!;
        var next = tower.Clone();
        // Elapsed whole seconds, clamped to 0..limit.
        var duration = Math.Clamp((int)(_loop.Now - a.StartedAt).TotalSeconds, 0, limit);
        next.RewardRecord[GameData.Int(a.Floor, "_iID")] = true;
        // Only a floor above the cleared one moves the best floor, stores the remaining time and
        // resets the challenge time to now. A replay sets only the reward record.
        if (record)
        {
            next.LastLayerConfID = tower.LayerConfID;
            next.LayerConfID = GameData.Int(a.Floor, "_iID");
            next.RemainDuration = limit - duration;
            next.CompleteTime = now;
            next.ChallengeTime = now;
        }
        var first = new Romsg.ClimbTowerFirstPassData
        {
            Layer = floor,
            HasFirstPass = true,
            PlayerId = s.Role.Id,
            PlayerName = s.Role.Name,
            PassTime = now,
            Job = s.Progress.Career,
            Gender = s.Role.Sex
        };
        monster.RewardSource ??= new(_character.RewardRealmId, RewardSourceId.ProcessRun, monster.SpawnGeneration);
        // The stored tower blob must match the in-memory state. If it differs, the clear is
        // refused by throwing, rather than building on a stale state.
        var capturedTower = _accounts.ReadSync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(s.Role.Id, "tower"));
        if (capturedTower.Value is null || !capturedTower.Value.AsSpan().SequenceEqual(tower.ToByteArray()))
            throw new OwnerRevisionConflictException();
        var settlement = monster.RewardSettlement = new RewardSettlement(monster.RewardSource.Key, "monster-kill")
        {
            DeferPresentation = true
        };
        (long Guid, InvItem Item, int Stack)[] before = [];
        // Item stacks are captured just before the extra goods are added, so Applied can work out
        // what the reward changed.
        settlement.BeforeAdditionalGoods = () => before = s.Items.Select(item => (item.Guid, item, item.Stack)).ToArray();
        settlement.AdditionalGoods.AddRange(goods);
        settlement.Enlist = tx =>
        {
            // The guard rejects the transaction if the tower blob changed after the snapshot. The
            // new blob and the first-pass record then go in the same transaction as the monster's
            // rewards.
            tx.Guard(new RoleBlobGuardPlan(s.Role.Id, "tower", capturedTower));
            tx.RoleBlob(s.Role.Id, "tower", next.ToByteArray());
            tx.Add(new TowerFirstPassWritePlan(floor, first.ToByteArray()));
        };
        settlement.Applied = () =>
        {
            // Runs only after the commit. This is the one place where a clear reaches the live
            // state.
            s.Tower = next;
            foreach (var hook in FloorCleared) try { hook(s); } catch (Exception ex) { _log.LogError(ex, "Tower clear hook failed for {Role}", s.Role.Id); }
            var reward = new Romsg.GetRewardNotify { TargetUid = s.Role.Id };
            var changedByGuid = before.Where(item => item.Guid > 0).ToDictionary(item => item.Guid, item => item.Stack);
            var changedByReference = new Dictionary<InvItem, int>(ReferenceEqualityComparer.Instance);
            foreach (var item in before) changedByReference[item.Item] = item.Stack;
            foreach (var group in goods.GroupBy(g => g.Item))
            {
                int remaining = group.Sum(g => g.Qty);
                // Items whose stack grew since the snapshot are matched by guid, or by reference
                // for items without a positive guid. Items new since the snapshot compare against
                // 0.
                foreach (var item in s.Items.Where(item => item.Entry == group.Key && item.Stack > (changedByGuid.TryGetValue(item.Guid, out var stack) ? stack : changedByReference.GetValueOrDefault(item))))
                {
                    if (remaining == 0) break;
                    // Example: a stack of 5 before and 8 now, with 3 of that item awarded, adds 3
                    // to the reward and leaves 0 remaining.
                    var delta = Math.Min(remaining, item.Stack - (changedByGuid.TryGetValue(item.Guid, out var stack) ? stack : changedByReference.GetValueOrDefault(item)));
                    var info = _character.ItemInfoOf(item);
                    info.Stack = delta;
                    reward.Rewards.Add(info);
                    remaining -= delta;
                }
                // Award quantity not found in any grown stack is still shown as a synthesized
                // entry, but only for items of type 1.
                if (remaining > 0 && _data.Row("ItemConfig", group.Key) is { } definition && GameData.Int(definition, "_iType") == 1)
                    reward.Rewards.Add(_character.ItemInfoOf(new InvItem { Entry = group.Key, Stack = remaining }));
            }
            a.ClearCommitted = true;
            a.ClearRecord = record;
            a.ClearGoodsCount = goods.Count;
            a.ClearNow = now;
            a.ClearDuration = duration;
            a.ClearReward = reward;
        };
        a.ClearSettlement = settlement;
        a.TerminalMonster = monster;
        return Task.CompletedTask;
    }

    private async Task SettleAsync(GameSession s, Attempt a, bool won)
    {
        if (!Active(s, a)) return;
        // While the final monster's reward is still being committed, a loss is retried shortly.
        if (!won && a.TerminalMonster is { } terminal && !a.Killed.Contains(terminal.Uid)
            && terminal.RewardCommit?.IsCompleted == false) { _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(50), () => Active(s, a) ? SettleAsync(s, a, false) : Task.CompletedTask); return; }
        // A committed clear whose kill was not counted ends the attempt without an outcome.
        if (!won && a.ClearCommitted && a.TerminalMonster is { } committedTerminal && !a.Killed.Contains(committedTerminal.Uid))
        {
            await AbandonAsync(s);
            return;
        }
        // A season or playbook change during the attempt turns a win into a loss.
        won &= a.PlayBook == _seasons.PlayBook && a.SeasonId == _seasons.SeasonId;
        // Marked settled before any await, so Active turns false and scheduled callbacks stop.
        a.Settled = true;
        s.Attack = null;
        var floor = (int)GameData.Int(a.Floor, "_iFloor");
        var limit = (int)GameData.Int(a.Floor, "_iTimeLimit");
        // A committed clear reports the time and duration it was written with, not values taken at
        // settle time.
        var now = a.ClearCommitted ? a.ClearNow : _clock.GetUtcNow().ToUnixTimeMilliseconds();
        var duration = a.ClearCommitted ? a.ClearDuration : Math.Clamp((int)(_loop.Now - a.StartedAt).TotalSeconds, 0, limit);
        var tower = s.Tower;
        var record = won && (a.ClearCommitted ? a.ClearRecord : floor > Cleared(s));
        var reward = a.ClearReward ?? new Romsg.GetRewardNotify { TargetUid = s.Role.Id };
        var result = 0;
        if (won && a.ClearCommitted)
        {
            // Item sync failures are only logged. The items are already committed.
            if (a.ClearGoodsCount > 0) try { await _character.ItemsChangedAsync(s); }
            catch (Exception ex) { _log.LogWarning(ex, "Tower item sync failed after commit for {Role}", s.Role.Id); }
        }
        else if (won)
        {
            // A win without a committed clear cannot be recorded; a failure is reported instead.
            _log.LogError("Tower final kill lacked a committed floor outcome for role {Role}", s.Role.Id);
            // A kill-based win is reported as a failure with result 24 unless the clear committed.
            won = record = false;
            result = 24;
        }
        await _instances.ClearMonstersAsync(a.Room, false);
        await RemovePetsAsync(a);
        await s.SendGameAsync(End, new Romsg.ClimTowerEndNotify
        {
            Result = result,
            Layer = floor,
            CurTime = now,
            Duration = duration,
            RewardNotify = reward,
            ClimTowerResult = won,
            IsNewRecord = record,
            PassedMaxLayerConfID = tower.LayerConfID
        });
        if (won)
        {
            await SyncAsync(s);
            // State-changed hooks run only for wins, after the tower sync.
            foreach (var hook in _character.StateChanged) hook(s);
        }
        _log.LogInformation("{Name} tower floor {Floor}: {Won}, {Duration}s", s.Role.Name, floor, won, duration);
        // Settled hooks run for every outcome except the uncommitted-win failure. Each hook
        // failure is logged and does not stop the others.
        if (result == 0)
            foreach (var hook in Settled) try { hook(s, won); }
            catch (Exception ex) { _log.LogError(ex, "Tower settlement hook failed for {Role}", s.Role.Id); }
    }

    public Task FirstPassRangeAsync(GameSession s, Romsg.QueryClimbTowerFirstPassRangeReq req)
    {
        var catalog = Floors();
        // The range must start at 1 or above, must not be reversed, and must end at or below the
        // highest eligible floor.
        int result = !Open(s) ? 28 : catalog.Count == 0 || req.MinLayer < 1 || req.MaxLayer < req.MinLayer || req.MaxLayer > GameData.Int(catalog[^1], "_iFloor") ? 82 : 0;
        var response = new Romsg.QueryClimbTowerFirstPassRangeResp { Result = result };
        if (result == 0)
        {
            var rows = _roles.LoadTowerFirstPasses(req.MinLayer, req.MaxLayer);
            foreach (var floor in catalog)
            {
                var number = GameData.Int(floor, "_iFloor");
                if (number >= req.MinLayer && number <= req.MaxLayer)
                    response.Results.Add(rows.TryGetValue(number, out var bytes)
                        ? Romsg.ClimbTowerFirstPassData.Parser.ParseFrom(bytes)
                        : new Romsg.ClimbTowerFirstPassData { Layer = number, HasFirstPass = false });
            }
            // A range that hits no eligible floor number, such as a gap in floor numbers, is
            // rejected.
            if (response.Results.Count == 0) response.Result = 82;
        }
        return s.SendGameAsync(FirstPassRange, response);
    }

    public async Task ClaimFirstPassAsync(GameSession s)
    {
        using var held = await CharacterService.Lock(s);
        int error = Open(s) ? 0 : 28;
        // The watermark is the highest floor already claimed. start keeps its old value for the
        // exchange key.
        long watermark = s.Tower?.ServerFirstPassClaimedLayer ?? 0, start = watermark;
        var goods = new List<(int Item, int Qty)>();
        if (error == 0)
        {
            var claims = _roles.LoadTowerFirstPasses(watermark + 1, long.MaxValue);
            // Claims reward-bearing floors in order while each has a stored first pass; the first gap ends the claim.
            foreach (var floor in Floors().Where(f => GameData.Int(f, "_iFloor") > watermark && GameData.Int(f, "_iServerFirstReward") > 0))
            {
                var number = GameData.Int(floor, "_iFloor");
                if (!claims.ContainsKey(number)) break;
                // Any reward-bearing floor whose award fails aborts the whole claim, and the
                // watermark is not saved.
                if (Award(GameData.Int(floor, "_iServerFirstReward")) is not { } awarded) { error = 28; break; }
                goods.AddRange(awarded); watermark = number;
            }
            if (error == 0 && goods.Count == 0) error = 82;
        }
        if (error == 0)
        {
            var next = s.Tower!.Clone();
            next.ServerFirstPassClaimedLayer = watermark;
            try
            {
                // The exchange key includes the role, the old watermark and the new one, so each
                // distinct claim range gets its own key.
                var money = _character.EconomyForOwnedExchange(s, "cd13e/tower-milestone", $"tower-milestone/{s.Role.Id}/{start}/{watermark}", [], goods,
                    new { start, watermark, Goods = goods.Select(g => new { g.Item, g.Qty }).ToArray() });
                var changed = await _character.ExchangeLockedAsync(s, [], goods, null, false, false,
                    tx => tx.RoleBlob(s.Role.Id, "tower", next.ToByteArray()), 0, null, default, null, null, null, 0, 0,
                    () => s.Tower = next, false, null, null, null, null, money);
                // A null result means no exchange took place. The watermark stays, and the reply
                // carries 154.
                if (changed == null) { error = 154; }
                else { await _character.ItemsChangedAsync(s); await SyncAsync(s); }
            }
            catch (SqliteException ex)
            {
                _log.LogError(ex, "Tower milestone claim could not be saved for role {Role}", s.Role.Id); error = 24;
            }
        }
        // The reply reports the watermark in force after the request, which stays unchanged on any
        // error.
        var response = new Romsg.ClimbTowerClaimFirstPassRewardRes { Result = error, ClaimedUpToLayer = s.Tower?.ServerFirstPassClaimedLayer ?? 0 };
        await s.SendGameAsync(ClaimFirstPass, response);
    }

    private List<(int Item, int Qty)>? Award(long group)
    {
        // Group 0 means no reward, which is valid and empty. A null result means the award cannot
        // be resolved.
        if (group == 0) return [];
        if (_data.Row("MultiverseGroupConfig", group) is not { } row) return null;
        // The playbook-specific award is used when set, with the default award as fallback.
        var award = GameData.Int(row, $"_iValue_{_seasons.PlayBook}"); if (award == 0) award = GameData.Int(row, "_iValue_default");
        if (_data.Row("AwardConfig", award) is not { } root) return null;
        // An award row can be one object or an array of objects. The goods of every object are
        // combined.
        var alternatives = root.ValueKind == JsonValueKind.Array ? root.EnumerateArray().ToArray() : [root];
        var result = new List<(int, int)>();
        foreach (var alternative in alternatives)
        {
            if (!alternative.TryGetProperty("_kAward", out var goods) || goods.ValueKind != JsonValueKind.Array) return null;
            foreach (var entry in goods.EnumerateArray())
            {
                if (entry.ValueKind != JsonValueKind.Array || entry.GetArrayLength() < 2) return null;
                int item = (int)(GameData.Number(entry[0]) ?? 0), qty = (int)(GameData.Number(entry[1]) ?? 0);
                // A single non-positive quantity or unknown item makes the whole award
                // unresolvable.
                if (qty <= 0 || _data.Row("ItemConfig", item) == null) return null;
                result.Add((item, qty));
            }
        }
        return result;
    }

    public async Task LeaveAsync(GameSession s)
    {
        var a = s.TowerAttempt;
        var member = a?.Room.MemberFor(s);
        // The member and role are captured before the awaited response.
        var role = s.Role;
        // Leaving is allowed only from the attempt's own live room, on its map, with no scene load
        // in progress.
        var valid = a != null && member != null && s.Role != null && !s.SceneLoading && s.InstanceId == a.InstanceId
            && s.SceneEntry == a.Room.SceneEntry && _instances.Find(a.InstanceId) == a.Room;
        await s.SendGameAsync(LeaveDungeon, new Romsg.LeaveDungeonRsp { Result = valid ? 0 : 266 });
        // The session may have changed while the response was sent; leave only for the same attempt, role and member.
        if (!valid || !ReferenceEquals(s.TowerAttempt, a) || !ReferenceEquals(s.Role, role) || s.InstanceId != a!.InstanceId
            || s.SceneEntry != a.Room.SceneEntry || s.SceneLoading || _instances.Find(a.InstanceId) != a.Room || a.Room.MemberFor(s) != member) return;
        await _instances.LeaveAsync(s);
    }

    /// <summary>Ends the member's attempt without an outcome, removes its pets and hands the room back to the instance service.</summary>
    public async Task AbandonAsync(GameSession s)
    {
        if (s.TowerAttempt is not { } a) return;
        a.Settled = true;
        s.TowerAttempt = null;
        s.Attack = null;
        await RemovePetsAsync(a);
        // Settled is set and the attempt is cleared first, so callbacks already scheduled fail
        // Active before the room is handed back.
        await _instances.AbandonAsync(a.Room, s);
    }
    /// <summary>Removes the attempt's pets from the world.</summary>
    private async Task RemovePetsAsync(Attempt a)
    {
        foreach (var pet in a.Pets.ToArray()) await _world.RemoveUnitAsync(pet);
        a.Pets.Clear();
    }

    // Applies a suppressed monster's modifiers to the damage it takes and deals.
    private void RegisterSuppression()
    {
        // The first adjuster applies the taken modifier to damage dealt to a monster.
        _combat.DamageAdjusters.Add((_, monster, _, _, damage) => SuppressTaken(monster, damage));
        // For monster damage, the flag decides which modifier applies: dealt when the monster
        // attacks, taken otherwise.
        _combat.MonsterDamageAdjusters.Add((monster, damage, monsterAttacks) => monsterAttacks ? SuppressDealt(monster, damage) : SuppressTaken(monster, damage));
    }
    /// <summary>Scales the damage a suppressed monster deals by its dealt modifier.</summary>
    internal long SuppressDealt(MonsterUnit monster, long damage)
        => damage <= 0 || !_suppressed.TryGetValue(monster, out var suppression) || suppression.Value.Dealt == 0 ? damage
        : Math.Max(0, damage * (10_000 + suppression.Value.Dealt) / 10_000);
    /// <summary>Scales the damage a suppressed monster takes by its taken modifier.</summary>
    internal long SuppressTaken(MonsterUnit monster, long damage)
        => damage <= 0 || !_suppressed.TryGetValue(monster, out var suppression) || suppression.Value.Taken == 0 ? damage
        : Math.Max(0, damage * (10_000 - suppression.Value.Taken) / 10_000);
    /// <summary>
    /// Buff id plus dealt and taken modifiers in units of 10,000. The default value means no
    /// suppression.
    /// </summary>
    internal readonly record struct Suppression(int Buff, long Dealt, long Taken);

    internal Suppression Suppress(GameSession s, JsonElement floor, int difficultyRatio)
    {
        var power = PowerService.Current(s);
        // Normal and season power are added together and compared with the floor's recommended
        // power.
        return Suppress(_data, floor, power.NormalPower + power.SeasonPower, difficultyRatio);
    }
    internal static Suppression Suppress(GameData data, JsonElement floor, long power, int difficultyRatio)
    {
        // A floor with no suppression row gets the default value: no buff, no modifiers.
        if (data.Row("PowerSuppressConfig", GameData.Int(floor, "_iPowerSuppress")) is not { } row) return default;
        // The recommendation is scaled by the difficulty ratio: 10,000 recommended at ratio 8,000
        // gives a target of 8,000.
        var target = GameData.Int(floor, "_iPowerRecommend") * Math.Max(1, difficultyRatio) / 10_000;
        // Power as a percentage of the target. A zero target makes the ratio maximal, so every
        // threshold is met.
        var ratio = target > 0 ? power * 100d / target : double.MaxValue;
        var levels = Numbers(row, "_kApplicableLevel"); var buffs = Numbers(row, "_kApplicableBuff");
        int selected = 0;
        // The last paired threshold the ratio meets wins. Example: ratio 150 with thresholds [100,
        // 120, 200] selects the second buff.
        for (int i = 0; i < levels.Length && i < buffs.Length; i++) if (ratio >= levels[i]) selected = (int)buffs[i];
        if (selected <= 0 || data.Row("BuffConfig", selected) is not { } buff) return new(0, 0, 0);
        long dealt = 0, taken = 0;
        // Attribute 215 entries add to the dealt modifier and 216 entries to the taken modifier.
        // Other attributes are left to the buff itself.
        foreach (var (id, value) in GameData.Pairs(buff, "_kChangeAttri"))
        {
            if (id == 215) dealt += (long)value;
            else if (id == 216) taken += (long)value;
        }
        return new(selected, dealt, taken);
    }
    /// <summary>
    /// A missing or non-array field gives an empty array, and non-numeric entries become 0.
    /// </summary>
    private static long[] Numbers(JsonElement row, string field) => row.TryGetProperty(field, out var a) && a.ValueKind == JsonValueKind.Array
        ? a.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];
}
