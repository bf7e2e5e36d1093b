using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>The field MVPs' per-line state, their kill bookkeeping, respawns and timers.</summary>
public sealed partial class MvpService
{
    /// <summary>One MVPConfig row: the boss, where and how often it lives, and what it pays.</summary>
    internal sealed record Def(int CfgId, int NpcId, long MapId, int Level, long RefreshMs, long First, long Last,
        long Team, long Part, long Rare, int RareChance);

    /// <summary>One participant's fight against the current life of a boss.</summary>
    internal sealed class Stat
    {
        public long TeamId { get; init; }
        public long Leader { get; init; }
        public long Attack { get; set; }
        public long BeAttack { get; set; }
        public long Cure { get; set; }
        public long Dead { get; set; }
    }

    /// <summary>A boss on one map line: its phase, its living unit, the fight so far and the work scheduled for it.</summary>
    internal sealed class State
    {
        public required Def Def { get; init; }
        public required RuntimeMapKey Runtime { get; init; }
        public MVP_STATE Phase { get; set; } = MVP_STATE.Born;
        public long StateTimeMs { get; set; }
        public List<long> DeadMs { get; } = [];
        public Dictionary<(long DeadMs, MVPRankType Tp), MVPReportRankInfo> Reports { get; } = [];
        public Dictionary<long, Stat> Stats { get; } = [];
        public long FirstPlayer { get; set; }
        public MonsterUnit? Unit { get; set; }
        public List<MonsterUnit> Minions { get; } = [];
        public List<MvpFieldUnit> Fields { get; } = [];
        /// <summary>Work due at a loop time, tied to the boss that scheduled it.</summary>
        public List<(TimeSpan Due, Func<Task> Task, MonsterUnit? Boss)> Deadlines { get; } = [];
        public int Pending { get; set; }
        public bool Retired { get; set; }
        /// <summary>Completed once a retired state's last pending work ends.</summary>
        public TaskCompletionSource Quiesced { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public bool Spawning { get; set; }
        public bool Transitioning { get; set; }
        public bool Noticed { get; set; }
        public bool SkillsStopped { get; set; }
        public bool UnFightApplied { get; set; }
        public Dictionary<int, long> SkillReadyMs { get; } = [];
        public long NextCastMs { get; set; }
        public long LastFightMs { get; set; }
    }

    /// <summary>A team (or a player alone, keyed by minus his id) in the kill's ranking.</summary>
    internal sealed record RankedTeam(long Key, long Leader, List<long> Members, long Score, bool Decayed);

    /// <summary>A kill whose settlement committed, waiting for its death to be published and paid.</summary>
    private sealed class PreparedKill
    {
        public required State State { get; init; }
        public required MvpObligationRow[] Obligations { get; init; }
        public required string KillerName { get; init; }
        public bool Finalizing { get; set; }
        public bool DeathBroadcastSent { get; set; }
        public bool DeliveryAttempted { get; set; }
        public bool DeadNoticeSent { get; set; }
    }

    /// <summary>A kill whose settlement outcome could not be read back; the killer is kept to publish it once known.</summary>
    private sealed class UnknownKill
    {
        public required State State { get; init; }
        public required string Source { get; init; }
        public required GameSession Killer { get; init; }
        public Role? KillerRole { get; init; }
        public AttachmentLease? KillerAttachment { get; init; }
        public long KillerSceneGeneration { get; init; }
        public long KillerWorldScene { get; init; }
        public required string KillerName { get; init; }
        public long BeforeHp { get; init; }
        public bool Resolving { get; set; }
    }

    /// <summary>
    /// The bosses whose special skills the field boss manager plays, by boss NPC: each primary
    /// skill with its phase skill. No boss is listed here, so every MVP fights with the generic
    /// combat path of its monster row.
    /// </summary>
    private static readonly Dictionary<int, (int Primary, int Phase)[]> BossSkillIds = [];

    /// <summary>Tells a player on the boss's map that it comes back soon.</summary>
    private Task NoticeAsync(GameSession p, State st) => st.Retired || p.WorldScene != st.Runtime.WorldScene
        ? Task.CompletedTask
        : p.SendGameAsync(PreNotice, new MVPP2SNotice { CfgId = st.Def.CfgId, SceneId = st.Def.MapId });

    /// <summary>The refresh time has passed: the boss is born again and the next tick spawns it.</summary>
    private async Task RespawnAsync(State st)
    {
        st.Pending++;
        try
        {
            if (!st.Retired) await SaveStateAsync(st, MVP_STATE.Born, MonsterService.NowMs, onlyIfReborn: true);
        }
        finally
        {
            st.Transitioning = false;
            EndPending(st);
        }
    }

    /// <summary>The main line's bosses for the panel: alive or when they come back.</summary>
    public IReadOnlyList<MvpTimer> Timers(DateTimeOffset now) => States().Values.OrderBy(st => st.Def.CfgId)
        .Select(st => new MvpTimer(st.Def.CfgId, st.Def.NpcId, st.Def.MapId, st.Def.Level, st.Def.RefreshMs,
            st.Phase == MVP_STATE.Born && st.Unit is { Dead: false }, _lastDeath.GetValueOrDefault(st.Def.CfgId),
            st.Phase == MVP_STATE.Reborn ? st.StateTimeMs + st.Def.RefreshMs : 0))
        .ToArray();
}
