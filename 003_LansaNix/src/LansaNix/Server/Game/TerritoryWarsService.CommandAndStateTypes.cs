/*
 * Declares the nested data types TerritoryWarsService works with: a cannon projectile's entity
 * snapshot, per-side command boards with skill cooldowns and emergency calls, staged world state
 * tied to a work permit, per-batch peer attachments, and the role and world records. Most types
 * are plain containers that other members fill and change. The only behaviour here is building the
 * projectile's entity message and running a lease's release action once.
 */
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    internal sealed partial class CannonBullet : WorldUnit
    {
        /// <summary>
        /// Builds a new message on each call. The client can extrapolate flight from LaunchMs,
        /// FlightMs, the start velocity and a downward-only acceleration. For example, Gravity 9.8
        /// gives AccVelocity (0, -9.8, 0), so the path is a parabola. Cloning Velocity keeps later
        /// changes to the bullet from altering a message already built.
        /// </summary>
        public override EntityBase Entity() => new()
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)NpcId,
            EntityType = EntityType,
            Owner = Shooter,
            EntityCamp = Camp,
            Face = Face,
            State = EntityState.Alive,
            NotifyType = EntityBase.Types.NotifyType.All,
            MovementInfo = new MovementInfo
            {
                Pos = new Vec3 { X = X, Y = Y, Z = Z },
                Face = Face,
                ServerTime = LaunchMs,
                MoveDuration = FlightMs,
                MoveType = MovementType.MoveTypeMove,
                MovementMove = new MovementMove
                {
                    StartVelocity = Velocity.Clone(),
                    AccVelocity = new Vec3 { Y = -Gravity },
                },
            },
        };
    }

    /// <summary>
    /// The dictionaries are get-only and created once, so callers change them in place and never
    /// swap them out.
    /// </summary>
    internal sealed class CommandBoard
    {
        public Dictionary<long, Vec3[]> CommanderMarks { get; } = new();
        public Dictionary<long, Vec3[]> TeamMarks { get; } = new();
        public Dictionary<long, long[]> CommandMarks { get; } = new();
        public Dictionary<long, CommandSkillState> Skills { get; } = new();
    }

    /// <summary>
    /// Bundles a board with its guild and that side's member sessions, so they can be passed around
    /// as one value.
    /// </summary>
    private readonly record struct CommandSide(CommandBoard Board, long Guild, GameSession[] Members);

    /// <summary>
    /// The properties are declared explicitly but take their values from the primary-constructor
    /// parameters. They still receive the constructor values and can be changed with init or a with
    /// expression.
    /// </summary>
    private readonly record struct CommandSkillRule(int MaxUses, long CdMs, long RecoverMs)
    {
        public int MaxUses { get; init; } = MaxUses;
        public long CdMs { get; init; } = CdMs;
        public long RecoverMs { get; init; } = RecoverMs;
    }

    /// <summary>
    /// CommonCdStart and CommonCdEnd store one cooldown window shared by the side's skills. Skills
    /// holds per-skill info keyed by int. Call is null whenever no emergency call is stored.
    /// </summary>
    internal sealed class CommandSkillState
    {
        public long CommonCdStart { get; set; }
        public long CommonCdEnd { get; set; }
        public EmergencyCallState? Call { get; set; }
        public Dictionary<int, DungeonCommandSkillInfo> Skills { get; } = new();
    }

    /// <summary>
    /// Invited and Accepted are separate sets, so one id can be recorded in both. Adding a
    /// duplicate id to either set is a no-op.
    /// </summary>
    internal sealed class EmergencyCallState
    {
        public long Inviter { get; init; }
        public long Until { get; init; }
        public Vec3 Origin { get; init; } = new();
        public HashSet<long> Invited { get; } = new();
        public HashSet<long> Accepted { get; } = new();
    }

    /// <summary>
    /// Active starts true and is a public mutable field. It can be cleared without replacing the
    /// stage or its permit.
    /// </summary>
    private sealed class StateStage
    {
        public WorldState Value;
        public readonly GameLoop.WorkPermit Permit;
        public bool Active;

        public StateStage(WorldState value, GameLoop.WorkPermit permit)
        {
            Value = value;
            Permit = permit;
            Active = true;
        }
    }

    /// <summary>
    /// Interlocked.Exchange sets the flag to 1 and returns the old value in one atomic step.
    /// Release therefore runs only on the first Dispose, even when several threads dispose at once,
    /// and later calls do nothing.
    /// </summary>
    private sealed class StageLease(Action release) : IDisposable
    {
        private int _disposed;

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) == 0) release();
        }
    }

    /// <summary>
    /// Peers starts empty and maps each session to its role and attachment lease. Adding the same
    /// session twice through the indexer replaces its entry.
    /// </summary>
    private sealed class ActivityBatch
    {
        public readonly GameLoop.WorkPermit Permit;
        public readonly Dictionary<GameSession, (long Role, AttachmentLease Attachment)> Peers;
        public bool Active;

        public ActivityBatch(GameLoop.WorkPermit permit)
        {
            Permit = permit;
            Peers = new Dictionary<GameSession, (long Role, AttachmentLease Attachment)>();
            Active = true;
        }
    }

    /// <summary>
    /// Every collection has a setter and a non-null default, so a new instance is usable at once.
    /// Camp defaults to 1 and Epoch to an empty string.
    /// </summary>
    public sealed class RoleState
    {
        public long LastCampChange { get; set; }
        public long Honor { get; set; }
        public long Valor { get; set; }
        public int Fatigue { get; set; }
        public int FatigueKills { get; set; }
        public long LastFatigue { get; set; }
        public long Donated { get; set; }
        public string Epoch { get; set; } = "";
        public Dictionary<string, RoleSeason> Seasons { get; set; } = new();
        public int Camp { get; set; } = 1;
        public Dictionary<long, long> Donations { get; set; } = new();
        public Dictionary<string, int> WorldLandClaims { get; set; } = new();
        public Dictionary<string, List<Grant>> Pending { get; set; } = new();
        public HashSet<string> Paid { get; set; } = new();
        public GloryState Glory { get; set; } = new();
        public Dictionary<string, GloryState> GlorySeasons { get; set; } = new();
    }

    public sealed record Grant(int Entry, int Count, int Bind = 0);

    public sealed record RoleSeason(long Honor, long Valor, long Donated, Dictionary<long, long> Donations);

    /// <summary>
    /// NextWorldDropId starts at 1. A fresh state therefore begins its drop ids above zero.
    /// </summary>
    public sealed class WorldState
    {
        public int LastStage { get; set; }
        public string Epoch { get; set; } = "";
        public Dictionary<int, long> Owners { get; set; } = new();
        public Dictionary<int, AuctionRound> Rounds { get; set; } = new();
        public Dictionary<int, BattleState> Battles { get; set; } = new();
        public Dictionary<int, List<byte[]>> Results { get; set; } = new();
        public Dictionary<int, List<byte[]>> SiegeHistory { get; set; } = new();
        public Dictionary<string, SiegeRunState> SiegeRuns { get; set; } = new();
        public Dictionary<long, long> Donations { get; set; } = new();
        public Dictionary<int, List<long>> RuleResults { get; set; } = new();
        public Dictionary<long, WorldDrop> WorldDrops { get; set; } = new();
        public long NextWorldDropId { get; set; } = 1L;
        public Dictionary<int, long> WorldActivityRespawns { get; set; } = new();
        public Dictionary<int, long> WorldActivityOccurrences { get; set; } = new();
        public Dictionary<string, WorldPickupOccurrence> WorldPickupOccurrences { get; set; } = new();
        public List<string> GlorySettle { get; set; } = new();
    }

    /// <summary>
    /// Scores is read-only here, so holders of a PanelBattle can read the scores but not change
    /// them through it.
    /// </summary>
    internal sealed record PanelBattle(int Zone, int Round, long Start, long End, IReadOnlyDictionary<long, long> Scores, int Players);
}
