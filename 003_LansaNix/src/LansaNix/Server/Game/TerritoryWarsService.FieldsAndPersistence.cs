/*
 * Holds the territory war service's shared state and wires the service into the scene, combat,
 * guild, character and activity services when it is built. It also supplies the persistence,
 * config-lookup and routing helpers the rest of the class relies on. The constructor loads the
 * realm-wide war state synchronously, appends handlers to the other services' hook lists, and
 * replaces their single-delegate hooks. SaveAsync and CommitAsync write the serialized WorldState
 * in a role-store transaction, with an economy record computed against _committedState, and
 * refresh that baseline only after the commit returns. Role records are loaded per role and, when
 * the clock's epoch changes, rolled over into a per-season archive.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    readonly Dictionary<long, Dictionary<long, long>> _gloryHits = [];
    readonly Dictionary<GameSession, CannonUnit> _operators = [];
    /// <summary>
    /// Created with initial and maximum count 1, so at most one caller holds it at a time.
    /// </summary>
    readonly SemaphoreSlim _gate = new(1, 1);
    /// <summary>
    /// The state as last written to storage. SaveAsync and CommitAsync diff against it to build the
    /// economy record, and replace it with a JSON copy after a successful commit so that later
    /// edits to the live object leave it unchanged.
    /// </summary>
    WorldState _committedState = new();
    /// <summary>
    /// AsyncLocal gives each async flow its own value, so a staged state is seen only by the flow
    /// that set it and the calls it awaits.
    /// </summary>
    readonly AsyncLocal<StateStage?> _stagedState = new();
    readonly Dictionary<int, Battle> _battles = [];
    readonly Dictionary<string, SiegeRun> _siegeBattles = [];
    string _siegePublishedState = "";
    /// <summary>
    /// Keyed weakly by session: an entry does not keep its session alive and goes away once the
    /// session is collected.
    /// </summary>
    readonly ConditionalWeakTable<GameSession, StrongBox<long>> _siegePublishedGuild = [];
    readonly Dictionary<GameSession, QueueEntry> _queue = [];
    readonly AsyncLocal<ActivityBatch?> _pendingActivity = new();
    /// <summary>
    /// Until something replaces it, every guild scores 0 for any argument.
    /// </summary>
    public Func<long, int, long> GuildEscortScore { get; set; } = (_, _) => 0;
    public List<Action<GameSession, long, long, int>> SiegeTracked { get; } = [];
    public List<Action<GameSession>> CampChanged { get; } = [];
    readonly HashSet<long> _seasonRoleProjectionPending = [];
    public List<Action<long, long, bool>> SiegeSettled { get; } = [];
    public List<Action<long, int>> BattleSettled { get; } = [];
    readonly Dictionary<GameSession, Activation> _activators = [];
    long _cannonBuffGuid = 108086391056891904;
    /// <summary>
    /// Concurrent dictionaries keyed by uid, pairing each live unit with the room it sits in.
    /// </summary>
    readonly ConcurrentDictionary<long, (CannonUnit Unit, InstanceService.Room Room)> _cannons = new();
    readonly Dictionary<VehicleUnit, RepairZoneUnit> _repairing = [];
    long _vehicleBuffGuid = 90071992547409920;
    readonly ConcurrentDictionary<long, (VehicleUnit Unit, InstanceService.Room Room)> _vehicles = new();
    /// <summary>
    /// A second single-entry semaphore, separate from _gate.
    /// </summary>
    readonly SemaphoreSlim _worldGate = new(1, 1);
    readonly HashSet<long> _worldMapsLoaded = [];
    readonly Dictionary<long, WorldPickupUnit> _worldPickups = [];
    readonly Dictionary<int, MonsterUnit> _worldActivities = [];
    readonly Dictionary<int, long> _worldActivityOrdinals = [];
    public List<Action<GameSession>> CrystalCollected { get; } = [];
    private readonly GameData _data;
    private readonly AccountStore _accounts;
    private readonly RoleStore _roles;
    private readonly GuildStore _guildStore;
    private readonly GuildService _guilds;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly TerritoryWarsClock _clock;
    private readonly TimedTodoSchedule _siegeSchedule;
    private readonly SessionRegistry _sessions;
    private readonly InstanceService _instances;
    private readonly SceneService _scene;
    private readonly WorldData _maps;
    private readonly World _world;
    private readonly MonsterService _monsters;
    private readonly BuffService _buffs;
    private readonly CombatService _combat;
    private readonly AwardService _awards;
    private readonly RewardService _rewards;
    private readonly MailService _mail;
    private readonly NewActivityService _activities;
    private readonly TeamService _teams;
    private readonly GameLoop _loop;
    private readonly Microsoft.Extensions.Logging.ILogger<TerritoryWarsService> _log;
    /// <summary>The season's cleared state, held until it is committed in place of the live one.</summary>
    private WorldState? _seasonCleanupState;
    private long _worldGeneration;
    private bool? _siegeTestOpen;
    private long _siegeTestStart, _siegeTestClosedUntil;
    private bool _siegeDirty, _glorySettling, _ticking, _reconciledOnce;
    private TimeSpan _lastTick;
    private long _glorySettleRetryAt;
    private long _nextWorldPickupUid, _cannonSerial, _scenePointSerial, _vehicleSerial, _siegeBagSerial, _repairSerial, _bulletSerial;
    private VehicleSeats? _vehicleSeats;
    private (int Point, int Npc)[]? _siegeVehicleRows;
    private Dictionary<int, int>? _platformVehicleNpcs;
    private BattleGloryRules? _gloryRules;
    /// <summary>Milliseconds per second: the wire carries times in milliseconds, the war clock seconds.</summary>
    private const long MsPerSecond = 1000;

    // Message ids (MSG_Type), by the message each one carries.
    const uint MapNotify = 83002, GuildNotify = 83003, Camp = 83007, LegacyBid = 83010, LegacyQuery = 83011,
        StageNotify = 83013, History = 83014, ResultNotify = 83015, AuctionTimeNotify = 83016, MarkerNotify = 83017,
        FatigueNotify = 83019, QueueEnter = 83021, QueueArea = 83023, SubmitDrop = 83024, GloryRankReward = 83400,
        AutoSet = 84033, AutoCancel = 84034, WarHall = 84081, ActivityNotify = 82977,
        SiegeBaseQuery = 44402, SiegeHistoryQuery = 44403, SiegeResultNotify = 44404,
        GlobalObjectNotify = 30115, ScenePointNotify = 30129, SetMark = 30407, MarkNotify = 30408, GatherMark = 30431,
        CommandMark = 30436, CommandMarkNotify = 30437, CommandSkillNotify = 30439,
        TeleportInvite = 30118, TeleportResponse = 30119, TeleportClear = 30120, TeleportCount = 30122,
        NpcSkillCd = 32705, SystemBroadcast = 1022;
    /// <summary>The battle glory record goes out as the sync of asset type 60 (Asset_BattleGlory).</summary>
    const uint GlorySync = 5001;
    /// <summary>Mail ids, currency, chat lines and the siege's daily activity.</summary>
    const int GlorySeasonMail = 10502, GloryCurrency = 137, GatherChat = 4111011, SiegeActivity = 3401;
    /// <summary>An emergency call takes at most this many players and lasts CallMs.</summary>
    const int CallMaxPlayers = 20, MarkSlots = 10, EmergencyCall = 4909301, BattlefieldCommandRight = GuildHuntingService.CommanderRight;
    /// <summary>
    /// 15000 ms is 15 s for a call; 10000 ms is 10 s of shared command cooldown.
    /// </summary>
    const long CallMs = 15000, CommandCommonCdMs = 10000;
    // Interaction condition kinds (LCConditionList data[0]).
    const long CheckCamp = VehicleSeats.CheckCamp, InStatus = VehicleSeats.InStatus, CheckHaveBuff = 2002,
        CheckBuilder = 2201, SameAttackGuild = 2202, GvgPermission = 2203;
    // Custom data slots of machines, rings and the camera.
    const long BelongGuild = 10003, InteractionCurrentProgress = 10001, InteractionRate = 10002, BulletRestNum = 10004,
        CameraFollowBullet = TimedBattleService.CustomCamera;
    const double MaxFlightSeconds = 12, CannonReachSlack = 2;
    const long BulletNpcType = 9;
    // Uid ranges of the war's own units, beside the cannon shells' 0x0002_0100_0000_0000.
    const long ScenePointUidBase = 0x0002_0200_0000_0000L, CannonUidBase = 0x0002_0300_0000_0000L,
        VehicleUidBase = 0x0002_0400_0000_0000L, RepairZoneUidBase = 0x0002_0500_0000_0000L,
        SiegeBagUidBase = 0x0002_0600_0000_0000L, SiegeBagUidMask = ~0xFF_FFFF_FFFFL,
        WorldPickupUidBase = 0x0002_0700_0000_0000L, WorldPickupUidEnd = 0x0002_0800_0000_0000L;
    // The stronghold's scene points and platforms.
    const long StrongholdScene = 2230201;
    const int ScenePointNpc = 4905010, OpenRingNpc = 4905011, GuildRingNpc = 4905012, DefendersPlatform = 49,
        PlatformRechargeSeconds = 180, RepairZoneNpc = 4902001, RepairBuff = 4902001;
    const string RepairFormula = "T_AXaddBadd3_etc";
    // The siege scene, its authored points and units.
    const long SiegeScene = 2230101;
    const int SiegeGatePoint = 36, SiegeCrystalPoint = 44, SiegeRamPoint = 48, SiegeRamEnd = 37,
        SiegeCampGatePoint = 214, SiegeContestedAttackerRevive = 287, SiegeCrystal = 4900001, SiegeArcherNpc = 4903001,
        BattleStartProtection = 4900101;
    const float SiegeRamEscortRadius = 10;
    // Dungeon vars of the siege top bar, beside the wall var 133.
    const int TopBarStateVar = 130, TopBarTimestampVar = 131, StageCountdownVar = 132, GateNpcUidVar = 134;

    /// <summary>
    /// Hook lists receive handlers in the order written, so handlers on the same list run in that
    /// order. Assignments such as WalkBlocked or PlayerHostile replace whatever delegate was set
    /// before.
    /// </summary>
    public TerritoryWarsService(
        GameData data, AccountStore accounts, RoleStore roles, GuildStore guildStore, GuildService guilds, CharacterService character,
        FunctionService functions, TerritoryWarsClock clock, TimedTodoSchedule siegeSchedule, SessionRegistry sessions, InstanceService instances,
        SceneService scene, WorldData maps, World world, MonsterService monsters, CombatService combat, BuffService buffs, RewardService rewards,
        MailService mail, NewActivityService activities, TeamService teams, AwardService awards, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<TerritoryWarsService> log)
    {
        _data = data;
        _accounts = accounts;
        _roles = roles;
        _guildStore = guildStore;
        _guilds = guilds;
        _character = character;
        _functions = functions;
        _clock = clock;
        _siegeSchedule = siegeSchedule;
        _sessions = sessions;
        _instances = instances;
        _scene = scene;
        _maps = maps;
        _world = world;
        _monsters = monsters;
        _buffs = buffs;
        _combat = combat;
        _awards = awards;
        _rewards = rewards;
        _mail = mail;
        _activities = activities;
        _teams = teams;
        activities.TerritoryWarState = BuildActivityState;
        _loop = loop;
        _log = log;
        // The read blocks the constructor. A null result means nothing is stored yet, so the
        // service starts from a fresh WorldState.
        var loaded = accounts.ReadSync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.TerritoryWars));
        state = loaded is null ? new() : JsonSerializer.Deserialize<WorldState>(loaded);
        scene.Loaded.Add(LoadedAsync);
        scene.Loaded.Add(EnterAsync);
        scene.Loaded.Add(WorldLoadedAsync);
        scene.LoadedKeys.Add(SceneKeys);
        scene.Leaving.Add(OnLeaveSceneAsync);
        scene.Leaving.Add(SiegeLeavingAsync);
        scene.Leaving.Add(GloryLeavingAsync);
        scene.Leaving.Add(CannonLeavingAsync);
        scene.Leaving.Add(VehicleLeavingAsync);
        scene.WalkBlocked = SiegeWalkBlocked;
        scene.WalkBridged = SiegeWalkBridged;
        monsters.Spares = SiegeSpares;
        combat.Killed.Add(KilledAsync);
        combat.Killed.Add(SiegeKilledAsync);
        combat.Killed.Add(WorldKilledAsync);
        combat.PlayerDied.Add(DiedAsync);
        // Claims revive info only for sessions in a territory battle whose state lists the
        // session's role among its players.
        combat.ReviveInfoOwners.Add(session => session.TerritoryBattle is { } battle && session.Role is { } role
            && battle.State.Players.ContainsKey(role.Id));
        combat.PlayerDied.Add(WorldDiedAsync);
        combat.PlayerDied.Add(CannonDiedAsync);
        combat.PlayerDied.Add(VehicleDiedAsync);
        combat.PlayerDied.Add(PlatformLeavingAsync);
        // The same handler runs both when the player dies and when the player leaves a scene.
        scene.Leaving.Add(PlatformLeavingAsync);
        world.PlayerEntered.Add(PlatformActivatorSeenAsync);
        combat.GrantedSkill.Add(SeatSkill);
        combat.AfterLethalPublication.Add(MachineDestroyedAsync);
        combat.Killed.Add(MachineKilledAsync);
        SiegeSettled.Add(SiegeMachinesSettled);
        world.PlayerEntered.Add(VehicleRiderSeenAsync);
        combat.EventDamageRecorded.Add(DamageRecordedAsync);
        combat.EventDamageRecorded.Add(SiegeDamageRecordedAsync);
        combat.EventDamageRecorded.Add(MachineDamageRecordedAsync);
        combat.PlayerHostile = Hostile;
        combat.MonsterTargetAllowed = CanHitObjective;
        combat.SkillLineBlocked = SiegeSkillLineBlocked;
        // Adapts the five-argument adjuster to SiegeTagDamage, dropping the first and fourth
        // arguments.
        combat.DamageAdjusters.Add((_, target, row, _, damage) => SiegeTagDamage(target, row, damage));
        combat.PvpDealtAsync.Add(PvpRecordedAsync);
        combat.PvpDealtAsync.Add(SiegePvpRecordedAsync);
        combat.HealedAsync.Add(BattleHealRecordedAsync);
        combat.HealedAsync.Add(SiegeHealRecordedAsync);
        combat.OwnSkillAdmit = CommandSkillAdmit;
        combat.OwnSkillCast = CommandSkillCastAsync;
        combat.OwnSkillLanded = CommandSkillLandedAsync;
        combat.PlayerKilled.Add(GloryKilledAsync);
        combat.PvpDealtAsync.Add(GloryHitAsync);
        // The task is discarded, so the state-change callback never waits for the glory sync and
        // does not observe its failures.
        character.StateChanged.Add(s => { _ = SyncGloryAsync(s); });
        guilds.WarSideOf = WarSide;
        guilds.WarMachines = new MachineSite(this);
    }

    /// <summary>
    /// Round-trips the value through UTF-8 JSON bytes, producing an independent object graph. Only
    /// members the serializer writes and reads survive the copy.
    /// </summary>
    static T Copy<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.SerializeToUtf8Bytes(value))!;
    /// <summary>
    /// Writes the world state without guild changes, so the economy record is computed with empty
    /// guild lists. Unlike CommitAsync, it leaves the live state alone.
    /// </summary>
    async Task SaveAsync(WorldState value, string kind = "state", GameSession? actor = null,
        string? sourceKey = null)
    {
        var tx = _roles.NewTransaction();
        Save(value, tx);
        // WarsEconomy receives "state-only" when no key is given. If that diff still yields an
        // economic change, the check below throws before anything is committed.
        var economy = WarsEconomy(_committedState, value, [], [], kind, sourceKey ?? "state-only", actor);
        if (economy is not null)
        {
            if (sourceKey is null)
            {
                throw new InvalidOperationException("Territory economic state save needs a natural source key.");
            }

            if (actor?.Role is { } pinned)
            {
                tx.PinRole(pinned.Id);
            }

            tx.WithEventEconomy(economy);
        }

        // If the commit throws, _committedState keeps its old value, so the next diff still
        // measures against what storage last accepted.
        await _roles.CommitAsync(tx, "territory/save");
        _committedState = Copy(value);
    }
    /// <summary>
    /// Saves the changed guilds, the next world state and any economy record in one transaction. It
    /// then publishes next as the live state.
    /// </summary>
    async Task CommitAsync(WorldState next,
        IEnumerable<GuildStore.State>? changed = null, string kind = "transition",
        GameSession? actor = null, string? sourceKey = null)
    {
        var tx = _roles.NewTransaction();
        // DistinctBy keeps the first entry per guild id, so a guild passed twice is saved once.
        var guilds = (changed ?? []).DistinctBy(g => g.Id).ToArray();
        // The store's current record for each changed guild id, with ids that have no record
        // dropped. These are handed to WarsEconomy alongside the changed copies.
        var participantGuilds = guilds.Select(g => _guildStore.Get(g.Id)).Cast<GuildStore.State>().Where(g => g is not null).ToArray();
        foreach (var guild in guilds)
        {
            // Guild saves are enlisted in the same transaction as the war state written below.
            _guildStore.EnlistSave(guild, tx, "Guild changed during territory transaction");
        }
        Save(next, tx);
        var economy = WarsEconomy(_committedState, next, participantGuilds, guilds, kind,
            sourceKey ?? "state-only", actor);
        if (economy is not null)
        {
            if (sourceKey is null)
            {
                throw new InvalidOperationException("Territory economic transition needs a natural source key.");
            }

            if (actor?.Role is { } pinned)
            {
                tx.PinRole(pinned.Id);
            }

            tx.WithEventEconomy(economy);
        }

        await _roles.CommitAsync(tx, "territory/commit");
        // Publishing happens only after the commit returns, so a failed commit leaves both the
        // live state and the baseline untouched.
        PublishCommitted(next);
    }
    /// <summary>
    /// The baseline gets a copy, but the live state becomes the passed object itself. Later edits
    /// to it change the live state without touching the baseline.
    /// </summary>
    void PublishCommitted(WorldState value)
    {
        _committedState = Copy(value);
        state = value;
    }
    string Epoch => _clock.Epoch;
    /// <summary>
    /// Rolls a role record into the clock's current epoch. For example, a record in epoch "A" with
    /// Honor 50, read in epoch "B", archives Honor 50 under Seasons["A"]. It then restores
    /// Seasons["B"] if present, otherwise zeros. The rolled record is not saved here.
    /// </summary>
    RoleState LoadRole(long id)
    {
        var loaded = _roles.LoadTerritoryWars(id);
        var s = loaded is null ? new() : JsonSerializer.Deserialize<RoleState>(loaded)!;
        if (s.Epoch == Epoch) return s;
        // A record that has never had an epoch has nothing to archive.
        if (s.Epoch.Length > 0) s.Seasons[s.Epoch] = new RoleSeason(s.Honor, s.Valor, s.Donated, s.Donations);
        var old = s.Seasons.GetValueOrDefault(Epoch);
        s.Epoch = Epoch; s.Honor = old?.Honor ?? 0; s.Valor = old?.Valor ?? 0; s.Donated = old?.Donated ?? 0;
        // Fatigue is not archived, so it restarts at zero even when returning to a previously
        // archived season.
        s.Donations = old?.Donations ?? []; s.Fatigue = 0; s.FatigueKills = 0; s.LastFatigue = _clock.Now;
        return s;
    }
    async Task SaveRoleAsync(long id, RoleState value)
    {
        var tx = _roles.NewTransaction();
        SaveRole(id, value, tx);
        await _roles.CommitAsync(tx, "territory/role");
    }
    /// <summary>
    /// Allocates a fresh instance id through an account transaction. The value returned by Add is
    /// the plan's position, used to pick its result after commit.
    /// </summary>
    async Task<long> AllocateStatisticsIdAsync()
    {
        var tx = _accounts.NewTransaction();
        var index = tx.Add(new RoleIdentityWritePlan(RoleIdentityWriteKind.AllocateInstance, 0, 0, 0,
            null, null, 0, 0, 0, 0, 0f, 0f, 0f, 0f));
        var results = await tx.CommitAsync(_accounts, "territory/statistics-id");
        return (long)results[index]!;
    }
    /// <summary>
    /// Stored as the role's "territory_wars" blob, which LoadRole reads back through
    /// LoadTerritoryWars.
    /// </summary>
    static void SaveRole(long id, RoleState value, RoleItemPlanBuilder tx) => tx.RoleBlob(id, "territory_wars",
        JsonSerializer.SerializeToUtf8Bytes(value));
    static void Save(WorldState value, RoleItemPlanBuilder tx) => tx.Add(new RealmStatePlan(
        RealmStateKind.TerritoryWars, JsonSerializer.SerializeToUtf8Bytes(value)));
    GuildStore.State? Own(GameSession s) => s.Role is null ? null : _guildStore.ForRole(s.Role.Id);
    /// <summary>
    /// Returns 0 for a session without a role. Otherwise it prefers the session's guild id, then
    /// the store's guild for the role, then 0.
    /// </summary>
    long OwnId(GameSession s) => s.Role is null ? 0L : (s.Guild?.GuildId ?? Own(s)?.Id ?? 0L);
    /// <summary>
    /// A role outside the guild holds no right. Official 1 passes every right. Any other rank must
    /// be listed under that right; for example, with Rights[5] = [2, 3], rank 3 passes and rank 4
    /// fails.
    /// </summary>
    static bool Right(GuildStore.State g, long role, int right)
    {
        if (!g.Members.TryGetValue(role, out var m)) return false;
        return m.Official == 1 || (g.Rights.GetValueOrDefault(right)?.Contains(m.Official) ?? false);
    }

    /// <summary>
    /// A missing name or a non-numeric value yields the fallback. Numbers are truncated to long by
    /// the cast.
    /// </summary>
    long Param(string name, long fallback = 0) => _data.Table("PublicParamConfig").TryGetValue(name, out var p)
        ? (long)(GameData.Number(p) ?? fallback) : fallback;
    long Gvg(string name, long fallback) =>
        _data.Table("GVGConfig").TryGetValue(name, out var c) ? (long)(GameData.Number(c) ?? fallback) : fallback;
    /// <summary>
    /// A missing or non-array entry yields an empty array. Elements that are not numbers become 0.
    /// </summary>
    long[] ParamArray(string name) => _data.Table("PublicParamConfig").TryGetValue(name, out var p) && p.ValueKind == JsonValueKind.Array
        ? p.EnumerateArray().Select(x => (long)GameData.Number(x).GetValueOrDefault()).ToArray() : [];
    IEnumerable<JsonElement> Zones => _data.Table("GVGWarZoneConfig").Values;
    JsonElement? Zone(int id) => _data.Row("GVGWarZoneConfig", id);
    /// <summary>
    /// Gives 0 for an unknown zone or a zone with no parent; RootOf stops on that 0.
    /// </summary>
    int Parent(int id) => Zone(id) is { } z ? (int)GameData.Int(z, "_iBelongID") : 0;
    int ZoneType(int id) => Zone(id) is { } z ? (int)GameData.Int(z, "_iType") : 0;
    public long OwnerOf(int id) => state.Owners.GetValueOrDefault(id);
    /// <summary>
    /// Ignores non-positive zones and winners. For a type-2 zone, every type-4 zone whose direct
    /// parent it is gets the same owner. For example, winning zone 10 with type-4 children 11 and
    /// 12 records the winner on all three.
    /// </summary>
    void AssignTerritoryOwner(WorldState next, int zone, long winner)
    {
        if (zone <= 0 || winner <= 0) return;
        next.Owners[zone] = winner;
        // A map is indivisible; its governed grounds carry one recorded owner.
        if (ZoneType(zone) == 2)
        {
            foreach (var z in Zones.Where(z => GameData.Int(z, "_iType") == 4 && Parent((int)Id(z)) == zone))
            {
                next.Owners[(int)Id(z)] = winner;
            }
        }
    }
    /// <summary>
    /// The lowest-numbered type-3 zone the guild owns, or 0 if it owns none.
    /// </summary>
    public int GuildPoint(long id) => state.Owners.Where(x => x.Value == id && ZoneType(x.Key) == 3)
        .Select(x => x.Key).Order().FirstOrDefault();
    int RootOf(int id) { while (Parent(id) != 0) id = Parent(id); return id; }
    static long Id(JsonElement row) => GameData.Int(row, "_iID");

    /// <summary>
    /// Delivery to a closed connection (IO, disposed or socket errors) is logged at debug level and
    /// dropped. Any other exception still reaches the caller.
    /// </summary>
    async Task Send(GameSession s, uint id, Google.Protobuf.IMessage msg)
    {
        try
        {
            await s.SendGameAsync(id, msg);
        }
        catch (Exception ex) when (ex is System.IO.IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
        {
            _log.LogDebug(ex, "Territory notification {Id} to closed role {Role}", id, s.Role?.Id);
        }
    }
    /// <summary>
    /// Always sends a CommonErrorNtf on message id 2. Failures are not caught here, unlike Send.
    /// </summary>
    Task Error(GameSession s, uint request, int error) => s.SendGameAsync(2, new CommonErrorNtf { ErrorCode = error });

    /// <summary>
    /// Ids this service handles unconditionally; IsSharedOwnerRequest covers the ids it takes only
    /// in some cases.
    /// </summary>
    internal static bool IsOwnerRequest(uint id) => id is 30119 or 30407 or 30431 or 30436 or 32275
        or 44402 or 44403 or 44404 or 83001 or 83002 or 83003 or 83007 or 83008 or 83010 or 83011 or 83012
        or 83013 or 83014 or 83015 or 83016 or 83017 or 83018 or 83019 or 83020 or 83021 or 83022 or 83023
        or 83024 or 83400 or 84031 or 84032 or 84033 or 84034 or 84035 or 84036 or 84037 or 84081;

    /// <summary>
    /// Decides whether a shared message id belongs to this service, in some cases by parsing the
    /// body.
    /// </summary>
    internal bool IsSharedOwnerRequest(GameSession session, uint id, ReadOnlyMemory<byte> body)
    {
        // An NPC interaction belongs here only when its uid falls in the world pickup range, which
        // includes the base and excludes the end.
        if (id == 32700)
            return NpcInteractionReq.Parser.ParseFrom(body.Span).NpcUid is >= WorldPickupUidBase and < WorldPickupUidEnd;
        if (id == 30400)
        {
            var request = EnterDungeonReq.Parser.ParseFrom(body.Span);
            // Entering the siege scene, any entry with a territory parameter, or a dungeon named
            // by any war zone.
            return request.SceneEntry == SiegeScene || request.Param?.Territory is not null
                || Zones.Any(zone => GameData.Int(zone, "_iDungeonID") == request.SceneEntry);
        }
        // Every id outside 30106, 30110, 30114, 30116 and 30117 is refused at this point.
        if (id != 30106 && id != 30110 && id != 30114 && id is not (30116 or 30117)) return false;
        var stats = new HashSet<long>();
        if (id == 30114)
            stats.UnionWith(Romsg.DungeonStatisticsInfoWithDungeonReq.Parser.ParseFrom(body.Span).StaisticsIds);
        // The battle-bound ids need the session to be in a territory or siege battle. Id 30114
        // matches only when a requested statistics id belongs to a recorded battle or siege run,
        // so a request with no ids is refused.
        return id is 30106 or 30110 or 30116 or 30117
            ? session.TerritoryBattle is not null || session.SiegeBattle is not null
            : stats.Any(stat =>
                state.Battles.Values.Any(b => b.StatisticsId == stat)
                || state.SiegeRuns.Values.Any(b => b.StatisticsId == stat));
    }
}
