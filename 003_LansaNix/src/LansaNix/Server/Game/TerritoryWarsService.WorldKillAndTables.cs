/*
 * Processes a kill of a world-territory activity monster and declares the static siege tables and
 * data shapes the rest of the service uses. The kill path checks that the monster is a registered
 * world actor whose runtime ordinal matches the persisted occurrence. It then advances a copy of
 * the world state and, when the killer qualifies, adds a weekly-limited award plus an optional
 * owner-guild bonus. State, role and economy changes commit in one role transaction, and a failed
 * commit re-reads stored state to decide whether the kill actually landed. Either way the actor is
 * removed and a respawn is scheduled, and award delivery runs only after every gate is released.
 */
using System.Text.Json;
using Google.Protobuf;
using MessagePack;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
{
    // ——— world artillery / wall art ————————————————————————————————

    internal sealed partial class CannonBullet : WorldUnit
    {
        public required int NpcId { get; init; }
        public required long Shooter { get; init; }
        public required long Camp { get; init; }
        public required Vec3 Velocity { get; init; }
        public required float Gravity { get; init; }
        public required long LaunchMs { get; init; }
        public required int FlightMs { get; init; }
        public required int EntityType { get; init; }

        /// <summary>
        /// Ballistic position after time t from the unit's own X/Y/Z: X and Z move linearly, and Y
        /// subtracts half of gravity times t squared. For example, Velocity.Y 10, Gravity 10 and t
        /// 1 give Y + 10 - 5 = Y + 5. t must use the same time unit as Velocity and Gravity.
        /// </summary>
        public Vec3 At(double t) => new()
        {
            X = (float)(X + Velocity.X * t),
            Y = (float)(Y + Velocity.Y * t - Gravity * t * t / 2),
            Z = (float)(Z + Velocity.Z * t)
        };
    }

    // ——— world activities ————————————————————————————————

    public async Task WorldKilledAsync(GameSession killer, MonsterUnit monster)
    {
        if (!monster.Dead || monster.Hp > 0 || monster.InstanceId != 0 || monster.LineNumber != 1 ||
            !IsWorldTerritory(monster.SceneEntry))
            return;
        // Role and attachment are captured before the awaits so later reference checks can tell
        // whether the session switched role or attachment while waiting.
        Role? killerRole = killer.Role;
        AttachmentLease? killerAttachment = killer.Attachment;
        // Stays 0 unless an award was committed; delivery then happens after all gates are
        // released.
        long deliverRole = 0;
        using LegacyOwnerScope? reservation = await EnterGateAsync("territory/world actor kill", killer, null, false);
        using IDisposable stagedTerritoryState = StageState();
        try
        {
            // Serializes access to _worldActivities and _worldActivityOrdinals with other
            // world-activity operations.
            await _worldGate.WaitAsync();
            try
            {
                // The activity id is found by reference identity. A monster no longer registered,
                // such as one already handled by an earlier kill, yields a null Value and the
                // method returns.
                KeyValuePair<int, MonsterUnit> pair = _worldActivities.FirstOrDefault(x => ReferenceEquals(x.Value, monster));
                if (pair.Value is null || _data.Row("GVGLandActivityConfig", pair.Key) is not { } activity)
                    return;
                long occurrence = _worldActivityOrdinals.GetValueOrDefault(pair.Key);
                // A persisted occurrence that differs from the runtime ordinal means this actor's
                // kill is stale, so nothing is changed.
                if (state.WorldActivityOccurrences.GetValueOrDefault(pair.Key) != occurrence)
                    return;
                // Edits go to a copy so live state changes only through PublishCommitted after
                // saving succeeds.
                WorldState next = Copy(state);
                // Respawn delay in seconds, floored at 1, so a cooldown shorter than MsPerSecond
                // still waits one second.
                long respawn = Math.Max(1, GameData.Int(activity, "_iRespawnCD") / MsPerSecond);
                next.WorldActivityRespawns[pair.Key] = _clock.Now + respawn;
                // Checked arithmetic throws on overflow instead of wrapping the counter.
                next.WorldActivityOccurrences[pair.Key] = checked(occurrence + 1);
                // The role is loaded only when the session still holds the same role and
                // attachment captured before the gates.
                RoleState? role = ReferenceEquals(killer.Role, killerRole) &&
                                  ReferenceEquals(killer.Attachment, killerAttachment) && killerRole is not null
                    ? LoadRole(killerRole.Id)
                    : null;
                DateTime today = DateTimeOffset.FromUnixTimeSeconds(_clock.Now).UtcDateTime;
                // Start of the current ISO week, Monday 00:00 UTC: Sunday (0) steps back (0+6)%7 =
                // 6 days, Monday steps back 0, and Wednesday (3) steps back 2.
                long week = new DateTimeOffset(today.Date.AddDays(-(((int)today.DayOfWeek + 6) % 7)), TimeSpan.Zero)
                    .ToUnixTimeSeconds();
                // Claim counts are keyed by epoch, week start and activity, so the limit resets
                // each week and each epoch.
                string claim = $"{Epoch}:{week}:{pair.Key}";
                // A missing restrict row yields a limit of 0, which fails the limit > 0 test below
                // and disables awards entirely.
                int limit = _data.Row("RestrictConfig", GameData.Int(activity, "_iRestrictId")) is { } restrict
                    ? (int)GameData.Int(restrict, "_iMaxRestrictNum")
                    : 0;
                // The killer must still be on the main world line, not loading, in the monster's
                // scene and below the weekly claim limit.
                if (role is not null && killer.Role is not null && killer.InstanceId == 0 && killer.LineNumber == 1 &&
                    !killer.SceneLoading && killer.WorldScene == monster.WorldScene && limit > 0 &&
                    role.WorldLandClaims.GetValueOrDefault(claim) < limit)
                {
                    List<Grant> grants = [];
                    AddAward(grants, GameData.Int(activity, "_iAward"), killer);
                    // Zone id of the first zone whose map matches the monster's scene, or 0 when
                    // none matches.
                    int zone = Zones.Where(z => GameData.Int(z, "_iMapID") == monster.SceneEntry)
                        .Select(z => (int)Id(z)).FirstOrDefault();
                    long holder = OwnerOf(zone);
                    long guild = Own(killer)?.Id ?? 0;
                    // The config stores range in hundredths, so _iOwnerRange 500 becomes 5.0.
                    // Distance uses X and Z only.
                    double range = GameData.Int(activity, "_iOwnerRange") / 100d;
                    // The bonus requires a holder for the zone, the killer's guild to be that
                    // holder, a positive range and a killer within it.
                    if (holder != 0 && guild == holder && range > 0 &&
                        MonsterService.Distance(killer.Position.X, killer.Position.Z, monster.X, monster.Z) <= range)
                        AddAward(grants, GameData.Int(activity, "_iExtraAward"), killer);
                    role.WorldLandClaims[claim] = role.WorldLandClaims.GetValueOrDefault(claim) + 1;
                    // The pending key carries the new claim count, so each claim in a week gets a
                    // distinct entry; a third claim ends in ":3".
                    role.Pending[$"world-land:{claim}:{role.WorldLandClaims[claim]}"] = grants;
                    // World state, role and economy mutation go into one transaction so they
                    // commit or fail together.
                    RoleItemPlanBuilder transaction = _roles.NewTransaction();
                    Save(next, transaction);
                    SaveRole(killer.Role.Id, role, transaction);
                    // The economy source key combines epoch, activity and occurrence, so each kill
                    // occurrence has its own key.
                    EventEconomyMutation? economy = PendingSource(
                        new Dictionary<long, List<Grant>> { [killer.Role.Id] = grants }, "world-land",
                        $"territory-world-land:{Epoch}:{pair.Key}:{occurrence}");
                    if (economy is not null)
                        transaction.WithEventEconomy(economy);
                    try
                    {
                        await _roles.CommitAsync(transaction, "territory/world-kill", null);
                    }
                    catch
                    {
                        // The commit may have landed even though it threw. Recovery re-reads
                        // stored state before the exception propagates.
                        await RecoverWorldActivityAfterFaultAsync(pair.Key, occurrence);
                        throw;
                    }
                    // The session's cached role state is replaced only after the commit succeeds.
                    killer.TerritoryWars = role;
                    deliverRole = killer.Role.Id;
                }
                else
                {
                    // Without an award, only the advanced world state (respawn time and
                    // occurrence) is saved.
                    await SaveAsync(next, "state", null, null);
                }
                PublishCommitted(next);
                _worldActivities.Remove(pair.Key);
                _worldActivityOrdinals.Remove(pair.Key);
                // The generation current at scheduling time is passed to the respawn callback.
                long generation = _worldGeneration;
                _loop.ScheduleRuntime(TimeSpan.FromSeconds(respawn),
                    () => RespawnWorldActivityAsync(pair.Key, generation), nameof(WorldKilledAsync));
            }
            finally
            {
                _worldGate.Release();
            }
        }
        finally
        {
            // Releases run in reverse order of acquisition: staged state, the main gate, then the
            // reservation.
            stagedTerritoryState.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
        // Delivery runs outside the gates and only if the session still holds the role that
        // received the grants.
        if (deliverRole != 0 && killer.Role?.Id == deliverRole)
            await DeliverAsync(killer);
    }

    /// <summary>
    /// Called after a failed kill commit. If the stored occurrence for the activity is above the
    /// one being killed, the write landed, so it publishes that state and mirrors the success path
    /// of removing the actor and scheduling its respawn. Otherwise it returns and the live actor
    /// stays registered.
    /// </summary>
    private async Task RecoverWorldActivityAfterFaultAsync(int id, long occurrence)
    {
        byte[]? raw = await _accounts.ReadAsync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.TerritoryWars));
        WorldState? stored = raw is null ? null : JsonSerializer.Deserialize<WorldState>(raw);
        // A missing record or an unadvanced occurrence means the kill was not persisted.
        if (stored is null || stored.WorldActivityOccurrences.GetValueOrDefault(id) <= occurrence)
            return;
        PublishCommitted(stored);
        _worldActivities.Remove(id);
        _worldActivityOrdinals.Remove(id);
        long generation = _worldGeneration;
        // Remaining delay to the stored respawn time, clamped at 0. A respawn 40 s ahead waits 40
        // s, and one already past fires at once.
        long delay = Math.Max(0, stored.WorldActivityRespawns.GetValueOrDefault(id) - _clock.Now);
        _loop.ScheduleRuntime(TimeSpan.FromSeconds(delay),
            () => RespawnWorldActivityAsync(id, generation), nameof(RecoverWorldActivityAfterFaultAsync));
    }

    // ——— siege tables ————————————————————————————————

    private static readonly Dictionary<int, CommandSkillRule> SiegeCommandSkills = new()
    {
        [4909001] = new CommandSkillRule(2, 20000, 180000),
        [4909101] = new CommandSkillRule(1, 360000, 360000),
        [4909201] = new CommandSkillRule(1, 600000, 600000),
        [4909301] = new CommandSkillRule(1, 900000, 900000)
    };

    /// <summary>
    /// Same keys as SiegeCommandSkills; only the second value of the 4909001 rule differs.
    /// </summary>
    private static readonly Dictionary<int, CommandSkillRule> TerritoryCommandSkills = new()
    {
        [4909001] = new CommandSkillRule(2, 180000, 180000),
        [4909101] = new CommandSkillRule(1, 360000, 360000),
        [4909201] = new CommandSkillRule(1, 600000, 600000),
        [4909301] = new CommandSkillRule(1, 900000, 900000)
    };

    private static readonly int[] PanelSiegeCities = [1001, 1101, 1102, 1103];

    private static readonly IReadOnlyDictionary<int, int> StrongholdGameplayPoints = new Dictionary<int, int>
    {
        [34] = 7, [41] = 8, [49] = 9, [51] = 10, [55] = 12, [56] = 12, [57] = 9, [59] = 7,
        [63] = 11, [66] = 11, [74] = 7, [81] = 12, [83] = 9, [85] = 12, [86] = 12
    };

    private static readonly (int, int)[] SiegeBagNpcs = [(4900201, 75), (4900202, 73)];

    private static readonly Dictionary<int, SiegeObjectType> SiegeNpcData = new()
    {
        [36] = SiegeObjectType.CityGate,
        [38] = SiegeObjectType.OuterTower,
        [39] = SiegeObjectType.OuterTower,
        [40] = SiegeObjectType.OuterTower,
        [41] = SiegeObjectType.InnerTower,
        [42] = SiegeObjectType.InnerTower,
        [43] = SiegeObjectType.InnerTower,
        [44] = SiegeObjectType.Crystal,
        [46] = SiegeObjectType.Ladder,
        [47] = SiegeObjectType.Ladder,
        [48] = SiegeObjectType.Car,
        [286] = SiegeObjectType.Revive
    };

    private static readonly HashSet<long> SiegeSpawnedNpcs =
    [
        4900005, 4901011, 4901012, 4900022, 4903002, 4900010, 4901021,
        4901022, 4900012, 4900000, 4900002, 4901001, 4903001
    ];

    private static readonly long[] SiegeStageMaxSeconds = [300, 1500, 3000, 3000];
    private static readonly int[] SiegeInnerTowers = [41, 42, 43];

    private static readonly string[] SiegeTagDamageParams =
        ["ArtilleryAttackCityGateReduceDamage", "GuardAttackOtherReduceDamage"];

    private static readonly HashSet<int> SiegeDuplicatePoints = [20, 34];

    private static readonly SiegeLadder[] SiegeLadders =
    [
        new SiegeLadder(46, 18, 65, [67, 68]),
        new SiegeLadder(47, 30, 19, [32, 33])
    ];

    private static readonly Dictionary<int, (int, int)> SiegeRefreshMs = new()
    {
        [46] = (70000, 75000),
        [47] = (70000, 75000),
        [48] = (20000, 60000)
    };

    private static readonly long[] SiegeKillAddSeconds = [120, 300];

    private static readonly HashSet<long> SiegeFixedVehicleNpcs =
        [4901004, 4901005, 4901006, 4901007, 4901008, 4901009];

    private static readonly long[] SiegeGateWalls = [72, 74];
    private static readonly long[] SiegeCampWalls = [71, 264, 265];

    private static readonly Dictionary<int, long> SiegeBarricadeWalls = new()
    {
        [321] = 322, [80] = 117, [81] = 231, [83] = 232, [90] = 233,
        [93] = 234, [97] = 235, [101] = 243, [103] = 245, [107] = 247
    };

    private static readonly Dictionary<int, long[]> SiegeFortressWalls = new()
    {
        [41] = [221, 240, 241],
        [42] = [224, 238, 239],
        [43] = [225, 236, 237]
    };

    private static readonly IReadOnlyDictionary<int, (int Opened, int Captured)> PlatformChats = new Dictionary<int, (int, int)>
    {
        [49] = (4111013, 4111018),
        [57] = (4111014, 4111019),
        [83] = (4111015, 4111020)
    };

    /// <summary>
    /// Returns the stored array for the key, or creates, stores and returns a new MarkSlots-length
    /// array, so writes through the result persist in the dictionary.
    /// </summary>
    internal static Vec3[] MarksFor(Dictionary<long, Vec3[]> marks, long key) =>
        marks.TryGetValue(key, out Vec3[]? found) ? found : marks[key] = new Vec3[MarkSlots];

    private bool SiegeConfigMissing(int id) => _data.Row("SiegeConfig", id) is null;

    /// <summary>
    /// Builds a diagnostic line containing the room, stage and living archer count. It lists
    /// non-archer objects whose NPC config has NoSelected 0, ordered by key, with HP or dead status
    /// and march state. Pending refreshes follow with their remaining seconds. Refresh times are in
    /// milliseconds against _clock.Now * 1000; 12 500 ms left prints "12s" through integer division
    /// and clamps at 0.
    /// </summary>
    private string DescribeSiege(SiegeRun b) =>
        $"room {b.Room.Id} stage {b.State.Stage}, " +
        $"archers {b.Objects.Values.Count(o => o.Template.NpcId == SiegeArcherNpc && !o.Dead)}: " +
        string.Join(", ", b.Objects.OrderBy(o => o.Key)
            .Where(o => o.Value.Template.NpcId != SiegeArcherNpc &&
                        NPCConfig.Get(_data, o.Value.Template.NpcId) is { NoSelected: 0 })
            .Select(o => $"{o.Key}={o.Value.Template.NpcId}#{o.Value.Uid} " +
                         (o.Value.Dead ? "dead" : $"{o.Value.Hp}/{o.Value.Template.MaxHp}") +
                         (o.Value.March is { } march ? march.Arrived ? " arrived" : march.Halted ? " held" : " marching" : "")))
        + (b.State.Refresh.Count > 0 ? "; back: " + string.Join(", ",
            b.State.Refresh.Select(p => $"{p.Key} in {Math.Max(0, p.Value[1] - _clock.Now * 1000) / 1000}s")) : "");

    /// <summary>
    /// Seat type from VehicleSeatConfig, or 0 when the seat has no config row.
    /// </summary>
    private long SeatType(long seat) => VehicleSeatConfig.Get(_data, seat) is { } s ? s.Type : 0;

    // ——— auction ————————————————————————————

    public sealed class AuctionRound
    {
        public int Round { get; set; }
        public Dictionary<int, AuctionZone> Zones { get; set; } = [];
        public long FinalEnd { get; set; }
        public bool Settled { get; set; }
        public Dictionary<long, AutoBidPlan> Auto { get; set; } = [];
    }

    public sealed class AuctionZone
    {
        public int Id { get; set; }
        public int Seats { get; set; }
        public List<BidEntry> Entries { get; set; } = [];
        public HashSet<long> Bidded { get; set; } = [];
    }

    public sealed class BidEntry
    {
        public long GuildId { get; set; }
        public long Amount { get; set; }
        public long Time { get; set; }
        public bool Occupier { get; set; }
        public bool Legacy { get; set; }
        public long EscortScore { get; set; }
    }

    public sealed class AutoBidPlan
    {
        public long Creator { get; set; }
        public int Zone { get; set; }
        public long Initial { get; set; }
        public long Maximum { get; set; }
        public int Style { get; set; }
        public int State { get; set; }
        public long Next { get; set; }
    }

    // ——— Battle Merit ———————————————————————————————————————————

    public sealed class GloryState
    {
        public string Epoch { get; set; } = "";
        public long Points { get; set; }
        /// <summary>
        /// Rank starts at 1, not 0.
        /// </summary>
        public long Rank { get; set; } = 1;
        public HashSet<long> Claimed { get; set; } = [];
        public Dictionary<string, int> Counts { get; set; } = [];
        public int Day { get; set; }
        public long DayGain { get; set; }
    }

    public sealed class BattleState
    {
        public int Zone { get; set; }
        public int Round { get; set; }
        public long Scene { get; set; }
        public long StatisticsId { get; set; }
        public long Start { get; set; }
        public long End { get; set; }
        public long LastTick { get; set; }
        public bool Settled { get; set; }
        public long Winner { get; set; }
        public byte[]? Result { get; set; }
        public List<long> Guilds { get; set; } = [];
        public Dictionary<long, long> Scores { get; set; } = [];
        public Dictionary<long, long> Resources { get; set; } = [];
        public Dictionary<int, CapturePoint> Points { get; set; } = [];
        public Dictionary<int, ScenePoint> ScenePoints { get; set; } = [];
        public Dictionary<long, Participant> Players { get; set; } = [];
    }

    public sealed class Participant
    {
        public long Id { get; set; }
        public long Guild { get; set; }
        public string Name { get; set; } = "";
        public int Job { get; set; }
        public int Level { get; set; }
        public long Damage { get; set; }
        public long Taken { get; set; }
        public long Healed { get; set; }
        public long Score { get; set; }
        public int Kills { get; set; }
        public int Assists { get; set; }
        public long CityDamage { get; set; }
        public long DefenseValue { get; set; }
        public long MachineDamage { get; set; }
        public int MachineKills { get; set; }
        public int Deaths { get; set; }
        public long DeadUntil { get; set; }
        public long Joined { get; set; }
        public bool Loaded { get; set; }
    }

    public sealed class CapturePoint
    {
        public int Id { get; set; }
        public int Npc { get; set; }
        public int EditorPoint { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public long Owner { get; set; }
        public long Challenger { get; set; }
        public long Progress { get; set; }
        public long GuardUntil { get; set; }
        public long RespawnAt { get; set; }
        public long Hp { get; set; }
        public int Captures { get; set; }
        public bool Crystal { get; set; }
        /// <summary>
        /// Builds a new MapPoint from the stored coordinates on each access, with 0 as its fourth
        /// value.
        /// </summary>
        public MapPoint Position => new(X, Y, Z, 0);
    }

    public sealed class Battle(TerritoryWarsService owner, int key, InstanceService.Room room)
    {
        public int Key { get; } = key;
        /// <summary>
        /// Captured at construction so State can refuse data from any later epoch.
        /// </summary>
        public string Epoch { get; } = owner.state.Epoch;
        public InstanceService.Room Room { get; } = room;

        public BattleState State
        {
            // Prefers the retiring cleanup state when its epoch matches this battle, and uses the
            // live state only while its epoch still matches. It throws when neither holds the
            // battle, so a battle never reads another epoch's data.
            get
            {
                WorldState? cleanup = owner._seasonCleanupState;
                if (cleanup is not null && cleanup.Epoch == Epoch)
                    return cleanup.Battles.GetValueOrDefault(Key)
                        ?? throw new InvalidOperationException("Retiring territory battle state is missing.");
                return owner.state.Epoch == Epoch && owner.state.Battles.TryGetValue(Key, out BattleState? next)
                    ? next
                    : throw new InvalidOperationException("Territory battle has no active or retiring epoch state.");
            }
        }

        internal Dictionary<int, MonsterUnit> Actors { get; } = [];
        internal CommandBoard Command { get; } = new();
        internal HashSet<long> CapturedActors { get; } = [];
        internal Dictionary<int, ScenePointUnit> ScenePointActors { get; } = [];
        internal Dictionary<int, PlatformRing> PlatformRings { get; } = [];
        internal Dictionary<int, VehicleUnit> PlatformVehicles { get; } = [];
        /// <summary>
        /// A plain mutable field, unlike the other get-only members.
        /// </summary>
        internal bool Spawning;
    }

    private sealed class QueueEntry
    {
        public required int Zone;
        public required long Scene;
        public required Vec3 Position;
        public required long Joined;
        public long EnterAt;
        public long AwaySince;
    }
}
