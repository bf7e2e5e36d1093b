using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    // The number of secondary roots granted by the role's career.
    private long SecondaryRoots(GameSession s)
    {
        // Career is taken from the progress first, then the role; with neither present the lookup
        // uses row 0.
        var job = _data.Row("JobConfig", s.Progress?.Career ?? s.Role?.Career ?? 0);
        // A missing JobConfig row yields zero roots rather than failing.
        return job is { } row ? GameData.Int(row, "_iSecondaryRoots") : 0L;
    }

    // An item entry without a positive count or a known item is unusable.
    private bool IsUnusableItem((int Id, int Count, int) item)
    {
        // The Id is looked up only for a positive count; an unknown id then makes the entry
        // unusable.
        if (item.Count > 0)
            return !_data.Row("ItemConfig", item.Id).HasValue;
        // A non-positive count is rejected before any lookup, so an item with a zero or negative
        // count counts as unusable even when ItemConfig knows its id.
        return true;
    }

    public sealed class Attempt
    {
        internal Drive Driving { get; set; }
        public required InstanceService.Room Room { get; init; }
        public required DungeonCatalog.Plan Plan { get; init; }
        public required long Leader { get; init; }
        public required long TeamId { get; init; }
        public required int PlayBook { get; init; }

        public required int SeasonId { get; init; }

        public bool Matched { get; init; }

        // Step-driven spawning. A step wave holds its spawn until every
        // trigger has fired; the generation ends the engagement.
        public int StepGeneration { get; set; }
        public bool StepHeld { get; set; }
        public bool StepHoldOver { get; set; }
        /// <summary>
        /// Each trigger is recorded once by kind and id, so a repeated firing of the same trigger
        /// does not count twice toward releasing the held wave.
        /// </summary>
        public HashSet<(ReconstructedDungeons.TriggerKind Kind, long Id)> StepSeen { get; } = [];
        public int SeekRound { get; set; }

        // The carrier is released only after its last feedable obligation
        // closes during activation-completion or during a later wait for a
        // freshly materialized deadline. Monster death was never that event.
        public bool ObligationsFrozen { get; set; }
        public bool ObligationsActivated { get; set; }
        public bool FrozenWin { get; set; }
        public HashSet<long> Searched { get; } = [];
        public HashSet<long> Precounted { get; } = [];
        /// <summary>
        /// Starts with one free slot, so at most one caller at a time can work on the frozen
        /// obligations.
        /// </summary>
        internal SemaphoreSlim FreezeGate { get; } = new(1, 1);
        public MonsterUnit? TerminalMonster { get; set; }
        public long TerminalKillerRole { get; set; }
        public AttachmentLease TerminalKillerAttachment { get; set; }
        public string TerminalKillSource { get; set; }
        public RewardSettlement ActivationSettlement { get; set; }

        public Dictionary<long, Romsg.RoleStatisticsInfo> Stats { get; } = [];
        public Dictionary<GameSession, Dictionary<int, long>> StartingItems { get; } = [];
        public HashSet<GameSession> Paid { get; } = [];

        // Revivals, per role. The limit counts only revivals actually bought
        // and performed; their cost rises with every one of them. A finite wait
        // may revive without spending against the regular automatic count; the
        // immortal wait cannot, and therefore revives only by player request.
        public Dictionary<long, int> RevivesUsed { get; } = [];
        public Dictionary<long, long> AutoReviveAt { get; } = [];
        public HashSet<GameSession> Reviving { get; } = [];

        /// <summary>
        /// An attempt begins in the entering state, before it has started.
        /// </summary>
        public bool Entering { get; set; } = true;
        public bool Started { get; set; }
        public bool Settled { get; set; }

        public int Wave { get; set; }
        public int Spawned { get; set; }
        public int WaveBase { get; set; }
        public long StartMs { get; set; }
        public TimeSpan StartedAt { get; set; }

        public bool Advancing { get; set; }
        public bool Spawning { get; set; }
        public bool StepDone { get; set; }

        // Sequencing set while the attempt's group of players crosses to the
        // next scene region.
        public bool Preparing { get; set; }
        public HashSet<GameSession> Loaded { get; } = [];
        internal Dictionary<GameSession, long> Riders { get; } = [];
        public List<long> Slots { get; } = [];
        public HashSet<long> Killed { get; } = [];

        /// <summary>
        /// Minus one marks that no full wave has been set as the goal yet.
        /// </summary>
        public int GoalFullWave { get; set; } = -1;

        public JsonElement? Blessing { get; set; }

        // Guild-challenge weekly matches run on the same engagement: their
        // stages are dungeons too, entered and scored by the rules of the
        // match rather than by a difficulty tier.
        internal GuildChallengeService.Run GuildChallenge { get; set; }
        internal RaidRun Raid { get; set; }
        internal DraculaWeddingService.Run Dracula { get; set; }

        // Region-mounted carrier units, persistent and therefore visible to a
        // session joining the map during an active drive.
        internal List<SceneActorUnit> SceneActors { get; } = [];
        /// <summary>
        /// Holds actor ids that have been retired, alongside the live units kept in SceneActors.
        /// </summary>
        internal HashSet<long> RetiredActors { get; } = [];
        internal List<CompanionUnit> Companions { get; } = [];
        /// <summary>
        /// Keyed by template and claiming role, so one fallen companion is tracked once per role
        /// that claimed it.
        /// </summary>
        internal HashSet<(int Template, long ClaimedBy)> FallenCompanions { get; } = [];
    }

    private sealed class Preparation
    {
        public required DungeonCatalog.Plan Plan;
        public required GameSession Leader;
        public required GameSession[] Members;
        public required long TeamId;
        public bool Closed;
        /// <summary>
        /// Starts empty; members are added here as they report ready.
        /// </summary>
        public readonly HashSet<GameSession> Ready = [];
    }

    public sealed record JourneyVictory(
        string Source,
        long SceneEntry,
        long ActId,
        long NodeId,
        long ActivityStart,
        long ActivityEnd,
        long PlayBook);

    // A raid being worked through its trials, in wall-clock time, like
    // an antler path.
    internal sealed class RaidRun
    {
        public RaidRun(ReconstructedDungeons.RaidScript script)
        {
            Script = script;
            // One due time per trial, indexed like Script.Trials; every entry starts at zero until
            // the trial is first mapped.
            NextDueMs = new long[script.Trials.Count];
            HpFired = [];
        }

        public ReconstructedDungeons.RaidScript Script { get; }

        public long EngagedAtMs { get; set; }

        // When each trial comes due next: first mapping, then remapping at
        // a fixed interval while the chosen monster refuses to die.
        public long[] NextDueMs { get; }

        /// <summary>
        /// Records which health thresholds have already fired for which trial, so a threshold fires
        /// at most once per trial and hit point value.
        /// </summary>
        public HashSet<(int TrialIndex, int Hp)> HpFired { get; }

        public TrialRun Active { get; set; }

        public long QuietUntilMs { get; set; }
    }

    // A carrier or ordinary prop being staged toward a ritual circle. Its
    // staging/return movement remains scripted; a carrier now owns a real
    // monster AI, survives until its normal killer-role rewards claim it, and
    // only then vanishes. The acting player may mark one additional actor
    // without making the losing prop a carrier.
    internal sealed class TrialRun
    {
        public required ReconstructedDungeons.RaidTrial Trial { get; init; }
        public required int Index { get; init; }
        public required MonsterUnit Boss { get; init; }
        public required long EndsAtMs { get; init; }
        public required int Players { get; init; }
        public List<TrialUnit> Objects { get; } = [];
        public HashSet<long> Marked { get; } = [];
        public long ShowSession { get; set; }
        public bool Over { get; set; }
    }

    // One actor belonging to a trial. Ordinary carriers are invisible until
    // free `use`; melee boss snares have an independent chosen target but no
    // carry obligation, so they first enter normal boss aggression.
    internal sealed class TrialUnit
    {
        public required WorldUnit Unit { get; init; }
        public required ReconstructedDungeons.TrialObject Spec { get; init; }
        /// <summary>
        /// Minus one means the unit carries no colour.
        /// </summary>
        public int Color { get; init; } = -1;
        public bool Chosen { get; init; }
        public bool Gone { get; set; }
        /// <summary>
        /// Only units whose spec has a use kind other than None can be picked up.
        /// </summary>
        public bool Pickup => Spec.Use != ReconstructedDungeons.TrialUse.None;
    }

    private sealed record Ride(
        IReadOnlyList<(float X, float Y, float Z)> Path,
        SceneActorUnit Carrier,
        float Length,
        int Generation,
        long StartMs,
        double DurationMs)
    {
        /// <summary>
        /// Minus one marks a ride that has not yet walked any distance or entered a leg.
        /// </summary>
        public float Walked { get; set; } = -1;
        public int Leg { get; set; } = -1;
        /// <summary>
        /// Zero when not set, which leaves the ride with no drive target.
        /// </summary>
        public long DriveTo { get; init; }

        // Speed scales with numbers: one player walks the path in the spec
        // time, four together already arrive on time at the same physical
        // speed. Zero keeps the authored speed.
        public long SpeedCm { get; init; }
        public bool Alone { get; init; }
    }

    // The obligation to arrive at a travel region. The delivery — moving
    // to the region and settling there — is whatever callback the carrying
    // cause supplies: the reason the carrier is moving must not be a
    // property of the movement.
    internal sealed record Drive(
        SceneActorUnit Carrier,
        long Region,
        Func<Task> Arrived,
        int Generation);

    // A scene-owned point unit: persists the Point(type=3) actors of a
    // region, including carriers that may become active boss threats.
    internal sealed partial class SceneActorUnit : WorldUnit
    {
        public required int NpcId { get; init; }
        public required long Point { get; init; }
        public required int EntityType { get; init; }
        public required long Camp { get; init; }
        public required string Name { get; init; }
        public MonsterTemplate Template { get; init; }
        /// <summary>
        /// Birth time in milliseconds, on the same clock as the other Ms fields.
        /// </summary>
        public long BornMs { get; init; }
        public long CarrySpeed { get; set; }
    }
}
