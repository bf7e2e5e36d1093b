/*
 * Defines the nested data types the Territory Wars service uses for its status panel, its siege
 * rooms and the units it places in them. PanelView and PanelSiegeCity are immutable snapshots for
 * reporting. ScenePointUnit and SiegeBagUnit turn world units into EntityBase messages for
 * area-of-interest sync. SiegeRun holds a room's live combat objects and looks up its persistent
 * SiegeRunState on each access, matching by epoch and key. It uses either the owner's current
 * state or a parked season-cleanup snapshot.
 */
using Romsg;
using LansaNix.Server.Maps;
using static Romsg.EntityBase.Types;

namespace LansaNix.Server.Game;

/// <summary>
/// Server-driven Territory Wars timeline.
/// </summary>
public sealed partial class TerritoryWarsService : IGameTicker {
    /// <summary>
    /// One city's row in a panel view: attack and defense values, current stage, whether it is
    /// settled, and the winner, as an immutable record.
    /// </summary>
    internal sealed record PanelSiegeCity(
        int City,
        int Zone,
        long Attack,
        long Defense,
        int Stage,
        bool Settled,
        long Winner);
    /// <summary>
    /// Point-in-time panel snapshot. SiegeWindow is a nullable tuple, so it is null when the view
    /// carries no siege window, while Start and End come together when it does.
    /// </summary>
    internal sealed record PanelView(
        TerritoryWarsClock.Stage Current,
        IReadOnlyList<TerritoryWarsClock.Stage> Stages,
        long Now,
        IReadOnlyDictionary<int, long> Owners,
        IReadOnlyList<PanelBattle> Battles,
        (long Start, long End)? SiegeWindow,
        IReadOnlyList<PanelSiegeCity> Cities);
    /// <summary>Siege gate point.</summary>
    public sealed class ScenePoint {
        /// <summary>Point id.</summary>
        public int Id { get; set; }
        /// <summary>Point type.</summary>
        public int Type { get; set; }
        /// <summary>Point status.</summary>
        public int Status { get; set; }
        /// <summary>Ready time.</summary>
        public long ReadyTime { get; set; }
        /// <summary>Owner guild.</summary>
        public long Owner { get; set; }
    }

    /// <summary>
    /// Scene point unit sent to clients with the shared ScenePointNpc template id and entity type
    /// 1, so the template id does not tell one point from another.
    /// </summary>
    internal sealed class ScenePointUnit : WorldUnit {
        public required int PointId { get; init; }
        public MonsterTemplate? Template { get; init; }
        /// <summary>
        /// Copied into BornTimeMs; it stays 0 when the initializer does not set it.
        /// </summary>
        public long BornMs { get; init; }

        /// <summary>
        /// Builds a new EntityBase on each call. ServerTime is read from MonsterService.NowMs when
        /// the message is built, so repeated calls carry the current clock. Camp falls back to 1
        /// when there is no template.
        /// </summary>
        public override EntityBase Entity() {
            EntityBase value = new() {
                Uuid = (ulong)Uid,
                EntityTemplateID = ScenePointNpc,
                EntityType = 1,
                Face = Face,
                State = EntityState.Alive,
                NotifyType = NotifyType.All,
                BornTimeMs = BornMs,
                EntityCamp = Template?.Camp ?? 1,
                MovementInfo = new() {
                    Pos = Pos,
                    Face = Face,
                    ServerTime = MonsterService.NowMs,
                    MoveType = MovementType.MoveTypeNone
                }
            };
            // With a template, adds three properties whose Data and BaseData are equal. For
            // example, MaxHp 5000 and Level 30 give (101, 5000), (2000, 5000) and (2002, 30).
            // Without a template, the entity is sent with no properties.
            if (Template is { } template)
                foreach ((long index, long amount) in new[] {
                    (101L, template.MaxHp),
                    (2000L, template.MaxHp),
                    (2002L, template.Level)
                })
                    value.Property.Add(new AoIProperty {
                        Idx = index,
                        Data = amount,
                        BaseData = amount
                    });
            return value;
        }
    }

    /// <summary>
    /// Guild bag unit sent as entity type 2. Its template id comes from NpcId and its camp from the
    /// required Camp value, not from the template.
    /// </summary>
    internal sealed class SiegeBagUnit : WorldUnit {
        public required int NpcId { get; init; }
        public required long Camp { get; init; }
        public MonsterTemplate? Template { get; init; }

        /// <summary>
        /// Unlike ScenePointUnit, sets no BornTimeMs and builds the position from the X, Y and Z
        /// fields rather than from Pos.
        /// </summary>
        public override EntityBase Entity() {
            EntityBase value = new() {
                Uuid = (ulong)Uid,
                EntityTemplateID = (ulong)NpcId,
                EntityType = 2,
                EntityCamp = Camp,
                Face = Face,
                State = EntityState.Alive,
                NotifyType = NotifyType.All,
                MovementInfo = new() {
                    Pos = new() { X = X, Y = Y, Z = Z },
                    Face = Face,
                    ServerTime = MonsterService.NowMs,
                    MoveType = MovementType.MoveTypeNone
                }
            };
            // Same three-property block as the scene point: MaxHp goes under both 101 and 2000,
            // and Level under 2002, only when a template is present.
            if (Template is { } template)
                foreach ((long index, long amount) in new[] {
                    (101L, template.MaxHp),
                    (2000L, template.MaxHp),
                    (2002L, template.Level)
                })
                    value.Property.Add(new AoIProperty {
                        Idx = index,
                        Data = amount,
                        BaseData = amount
                    });
            return value;
        }
    }

    /// <summary>Contest state.</summary>
    public sealed class SiegeRunState {
        /// <summary>City.</summary>
        public int City { get; set; }
        /// <summary>Round start.</summary>
        public long Start { get; set; }
        /// <summary>Round end.</summary>
        public long End { get; set; }
        /// <summary>Attack profile.</summary>
        public long Attack { get; set; }
        /// <summary>Defense profile.</summary>
        public long Defense { get; set; }
        /// <summary>Client statistics row.</summary>
        public long StatisticsId { get; set; }
        /// <summary>Security/base crystal HP.</summary>
        public long CrystalHp { get; set; }
        /// <summary>Current siege stage index.</summary>
        public int Stage { get; set; }
        /// <summary>Stage start.</summary>
        public long StageStart { get; set; }
        /// <summary>Stage added value.</summary>
        public long StageAdded { get; set; }
        /// <summary>Next increase.</summary>
        public long LastAdded { get; set; }
        /// <summary>Preparation end.</summary>
        public long PrepareEnd { get; set; }
        /// <summary>Attack encoded snapshot.</summary>
        public byte[] AttackSnapshot { get; set; } = Array.Empty<byte>();
        /// <summary>Defense encoded snapshot.</summary>
        public byte[] DefenseSnapshot { get; set; } = Array.Empty<byte>();
        /// <summary>Static object HP and destroyed state.</summary>
        public Dictionary<int, long> ObjectHp { get; set; } = new();
        /// <summary>Destroyed structures.</summary>
        public List<int> Destroyed { get; set; } = new();
        /// <summary>Refresh points and intervals.</summary>
        public Dictionary<int, long[]> Refresh { get; set; } = new();
        /// <summary>Placed ladders.</summary>
        public HashSet<int> PlacedLadders { get; set; } = new();
        /// <summary>Settlement time.</summary>
        public long SettledAt { get; set; }
        /// <summary>Players.</summary>
        public Dictionary<long, Participant> Players { get; set; } = new();
        /// <summary>Settled.</summary>
        public bool Settled { get; set; }
        /// <summary>Winner token.</summary>
        public long Winner { get; set; }
        /// <summary>Encoded result.</summary>
        public byte[]? Result { get; set; }
    }

    /// <summary>Live Combatants for one siege.</summary>
    public sealed class SiegeRun(TerritoryWarsService owner, string key, InstanceService.Room room) {
        /// <summary>Stable reconnect key.</summary>
        public string Key { get; } = key;
        /// <summary>Persistent territory war epoch this room belongs to.</summary>
        public string Epoch { get; } = owner.state.Epoch;
        /// <summary>Siege room.</summary>
        public InstanceService.Room Room { get; } = room;
        /// <summary>
        /// Persistent siege state. Normally resolved from the current epoch map; after reset,
        /// only already-started rooms may retain the snapshot parked in _seasonCleanupState.
        /// </summary>
        public SiegeRunState State {
            // The run's Epoch is fixed when it is constructed. After the service moves to a new
            // epoch, an older run can only reach its state through the parked cleanup snapshot.
            // The parked snapshot is checked first, and the current epoch map is the fallback.
            get {
                var parked = owner._seasonCleanupState;
                // When the parked epoch matches, a missing key throws here instead of falling
                // through to the current state, so a retiring room never reads the new epoch's
                // data.
                if (parked is not null && parked.Epoch == Epoch)
                    return parked.SiegeRuns.GetValueOrDefault(Key)
                        ?? throw new InvalidOperationException("Retiring territory siege state is missing.");
                // An epoch mismatch and a missing key both end in the same exception. Callers must
                // be ready for State to throw instead of returning null.
                if (owner.state.Epoch != Epoch || !owner.state.SiegeRuns.TryGetValue(Key, out SiegeRunState? value))
                    throw new InvalidOperationException("Territory siege has no active or retiring epoch state.");
                return value;
            }
        }
        /// <summary>Self City Crystal.</summary>
        public MonsterUnit? Crystal { get; set; }
        /// <summary>Static objects.</summary>
        internal Dictionary<int, MonsterUnit> Objects { get; } = new();
        /// <summary>Last AoI values.</summary>
        internal Dictionary<int, long> SentHp { get; } = new();
        /// <summary>Guild bags.</summary>
        internal Dictionary<long, SiegeBagUnit> Bags { get; } = new();
        /// <summary>Confirmation board.</summary>
        internal CommandBoard Command { get; } = new();
        /// <summary>Scene is loading.</summary>
        public bool Spawning { get; set; }
        /// <summary>Recent structure and monster damage (player uid by target id; totals per player uid).</summary>
        internal Dictionary<long, Dictionary<long, long>> Hits { get; } = new();
    }
    /// <summary>
    /// Lane is an array, so record equality compares it by reference, not by element.
    /// </summary>
    private sealed record SiegeLadder(int Point, int End, long Wall, long[] Lane);
    /// <summary>
    /// Groups a battle, its platform ring, an interaction value and a start position into one
    /// immutable record.
    /// </summary>
    private sealed record Activation(Battle Battle, PlatformRing Ring, long Interaction, Vec3 Start);
    internal sealed partial class PlatformRing : WorldUnit {
        public required int PointId { get; init; }
        public required int NpcId { get; init; }
        public MonsterTemplate? Template { get; init; }
        public long BornMs { get; init; }
        /// <summary>
        /// Guild, Progress and Rate can change after creation. PointId, NpcId, Template, BornMs and
        /// Total are fixed when the ring is initialized.
        /// </summary>
        public long Guild { get; set; }
        public long Total { get; init; }
        public long Progress { get; set; }
        public long Rate { get; set; }
    }
}
