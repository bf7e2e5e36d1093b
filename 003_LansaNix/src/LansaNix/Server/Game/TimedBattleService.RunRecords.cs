using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>rifts/battles: the round-and-round, the bosses, and the drops and marks</summary>
public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>One participant as they stood the instant the round was cut. Picking snapshots
    /// this - once it comes off the active list nothing re-reads the roster, and the member's own
    /// re-lease can be refused, so Settle must spend what was paid, not look it up afresh.</summary>
    private sealed partial record Participant(Role Role, string Name, int Career, RoleOwner Owner, AttachmentLease? Lease, long? Epoch);

    /// <summary>
    /// One score change: what was just added for a player, the score it was added to, and the
    /// rank before and after.
    /// </summary>
    private sealed record ChickenScoreChange(long Added, long Previous, int PreviousRank, int CurrentRank);

    /// <summary>
    /// One dragon run: its Stage, its boss and soul, the score each camp and each player has
    /// made, the damage dealt to the boss and the pickups lying on the map.
    /// </summary>
    private sealed class DragonRun
    {
        /// <summary>
        /// The run's Stage; the boss, soul and pickup fields below all belong to this one run.
        /// </summary>
        public int Stage;
        public MonsterUnit? Boss;
        public bool BossSpawned;
        public bool BossStruck;
        /// <summary>
        /// Counts glass waves already sent, so the same wave is not raised twice.
        /// </summary>
        public int GlassWaves;
        /// <summary>
        /// The point at which the soul is due; SoulSpawned marks that it has already appeared.
        /// </summary>
        public long SoulAt;
        public bool SoulSpawned;
        /// <summary>
        /// Null while nobody holds the soul.
        /// </summary>
        public GameSession? SoulCarrier;

        /// <summary>
        /// Both camps start at zero, so reading either camp's score never misses a key, even before
        /// anyone has scored.
        /// </summary>
        public readonly Dictionary<int, long> CampScore = new() { [1] = 0, [2] = 0 };
        /// <summary>
        /// Per-player score, kept apart from CampScore so both a player and a camp ranking can be
        /// given.
        /// </summary>
        public readonly Dictionary<GameSession, long> Score = new();
        /// <summary>
        /// Damage each player dealt to the boss, kept per session so rewards can be split by share.
        /// </summary>
        public readonly Dictionary<GameSession, long> BossDamage = new();
        /// <summary>
        /// Keyed by the pickup's unit id; each pickup keeps its monster and the skill a cast on it
        /// must name.
        /// </summary>
        public readonly Dictionary<long, (MonsterUnit Npc, int Skill)> Pickups = new();
    }

    /// <summary>
    /// One Fortune Chest in the running: drawn where it sat, spawned the moment its whole
    /// party was standing in the room at once. The marker is elapsed game time, not wall
    /// clock, so a stalled map does not spend the guardian on sight (10x4k).
    /// </summary>
    private sealed class Treasure
    {
        /// <summary>
        /// The Leader is taken to be one of Members; both are fixed when the chest is drawn.
        /// </summary>
        public required GameSession Leader;
        public required GameSession[] Members;
        public required InstanceService.Room Room;
        public required int Monster;
        /// <summary>
        /// Elapsed game time, not wall clock, so a map that stalls does not count the wait against
        /// the guardian.
        /// </summary>
        public required long Started;
        public required RiftStone Stone;
        /// <summary>
        /// A member is added once they stand in the room; the chest spawns only when this holds
        /// every member of Members at once.
        /// </summary>
        public HashSet<GameSession> Loaded { get; } = [];
        public MonsterUnit? Boss;
        /// <summary>
        /// Set while the guardian is being spawned so a second pass in the same window does not
        /// spawn another.
        /// </summary>
        public bool Spawning;
        /// <summary>
        /// Once true, the chest has been paid out and must not settle again.
        /// </summary>
        public bool Settled;
    }

    /// <summary>
    /// A Portal taken on a rift map and not yet answerable. Nothing returns until every
    /// member is back - a teammate still swimming in the rift the Leader came out of is
    /// standing where they stood, and the ack that replays their map is generated - and not
    /// then, if someone left the server on their way out: that one goes through home, which
    /// settles the room and drops the tether instead of leaving it to lapse.
    /// </summary>
    private sealed class RiftVote
    {
        /// <summary>
        /// Members is fixed when the Portal is taken, so a player who joins afterwards never holds
        /// up the vote.
        /// </summary>
        public required GameSession Leader;
        public required GameSession[] Members;
        public required RiftStone Stone;
        public required long TeamId;
        /// <summary>
        /// The vote answers only when every member is back here; a set keeps a repeated ack from
        /// being counted twice.
        /// </summary>
        public HashSet<GameSession> Ready { get; } = [];
        /// <summary>
        /// Once closed, later acks for this vote are ignored.
        /// </summary>
        public bool Closed;
    }

    /// <summary>
    /// One player's treasure payout: the state it moves them to, the journal row and the grants
    /// it delivers, and the task plan it was worked out with.
    /// </summary>
    private sealed record TreasurePay(GameSession Player, State Next, TimedBattleObligationRow Obligation, AwardGrant[] Grants, CharacterService.FirstCardSightPlan TaskPlan);

    /// <summary>
    /// One distributed item plus the stakes split's earlier word about it. `Cap` is what the
    /// table charges the STAKED boss's offering set; a Stage that does not name the item at all
    /// has no Cap and nothing to count against.
    /// </summary>
    private sealed record RestrictedItem(AwardGrant Grant, int? Cap);

    /// <summary>
    /// A rift stone: the map it stands on, the rift it opens, the Stage and boss it arms, and
    /// the player it is reserved for.
    /// </summary>
    internal sealed class RiftStone
    {
        /// <summary>MapPointList.MapUID - the rift map itself, the key InstanceService stores rooms under</summary>
        public required long Uid { get; init; }

        /// <summary>MapPointList.Parent - the map the stone stands on, where a team is formed</summary>
        public required long Map { get; init; }
        /// <summary>
        /// Where on the parent map the stone stands.
        /// </summary>
        public required MapPoint Point { get; init; }

        /// <summary>MapPointList.Monster - the stone itself, and the layout its first click arms</summary>
        public required int StoneNpc { get; init; }

        /// <summary>TimedBattle_Monster.Level, the first of this Stage's five rows - the key
        /// Ranking.TWMonstersProgress is kept under (16k)</summary>
        public required int Star { get; init; }

        /// <summary>TimedBattle_Monster.Scene, the instance this Stage swims in</summary>
        public required long Scene { get; init; }

        /// <summary>TimedBattle_Boss.Boss for this Stage, the monster its strike conjures</summary>
        public required int Boss { get; init; }

        /// <summary>The Player the stone is reserved for once it is armed, or null (16k)</summary>
        public GameSession? Challenger { get; set; }
    }

    /// <summary>
    /// The journal's typed rows for this service - the source labels the old raw helpers wrote
    /// are now literal arguments to these.
    /// </summary>
    private static class Obligations
    {
        internal static ReservationKey Key(string source)
        {
            // Every helper here passes straight to RoleObligations bound to
            // TimedBattleObligationRow, so this service's rows all go through one journal shape.
            return RoleObligations<TimedBattleObligationRow>.Key(source);
        }

        internal static DbPlan CreatePlan(IEnumerable<TimedBattleObligationRow> rows)
        {
            return RoleObligations<TimedBattleObligationRow>.CreatePlan(rows);
        }

        internal static DbPlan DeliverPlan(TimedBattleObligationRow row)
        {
            return RoleObligations<TimedBattleObligationRow>.DeliverPlan(row);
        }

        /// <summary>
        /// Rows still owed to the role, to be delivered later when the role is next loaded.
        /// </summary>
        internal static Task<List<TimedBattleObligationRow>> PendingAsync(AccountStore accounts, long role)
        {
            return RoleObligations<TimedBattleObligationRow>.PendingAsync(accounts, role);
        }
    }

    /// <summary>
    /// TimedBattle_Require B0: one entry code plus the count of that token it swallows.
    /// Stones and gem spheres are the same currency at different tiers, so a settlement
    /// names no specific item - it collects from a stock.
    /// </summary>
    private sealed record SettlementCost(int Entry, int Count);

    /// <summary>
    /// What was knowable about one recipient AT FREEZE TIME when their child had to flush.
    /// Settle's clean reconciliation and the house-share write need the same money figure and
    /// the same TaskPlan the recorded world launches were conjured with - computing either from
    /// the post-flush world would make the two arguments differ.
    /// </summary>
    private sealed record FrozenRecipient(GameSession Player, State Next, RoleProgress PaidProgress, TimedBattleObligationRow Obligation, CharacterService.FirstCardSightPlan TaskPlan)
    {
        /// <summary>The recipient's lines of the settlement's economy record: what he is credited
        /// and charged, and the owner deltas of both.</summary>
        public IReadOnlyList<Economy.EconomyQuantity> Grants { get; init; } = [];
        public IReadOnlyList<Economy.EconomyQuantity> Costs { get; init; } = [];
        public IReadOnlyList<Economy.EventEconomyOwnerDelta> OwnerDeltas { get; init; } = [];
    }
}
