/*
 * Holds the mutable world state of one player session: flags, snapshot strings, id sets, per-id
 * custom data, and millisecond timestamps for cooldowns and expiries. Saved holds the role's
 * WorldRoleState. The collection properties have no setters, so callers change them in place
 * instead of replacing them.
 */
using Romsg;

namespace LansaNix.Server.Game;

public sealed class WorldSessionState
{
    public WorldRoleState Saved { get; set; } = new();
    public bool MiniMap { get; set; }
    public string NameBoardSnapshot { get; set; } = "";
    public string TeamTargetSnapshot { get; set; } = "";
    public ulong NameBoardLimit { get; set; }
    public bool Flying { get; set; }
    public int MountFlightBuff { get; set; }
    public long LastFlyMs { get; set; }
    public HashSet<long> Hatred { get; } = new();
    public HashSet<long> Monitored { get; } = new();
    public Dictionary<long, CustomData> CustomData { get; } = new();
    public bool Watching { get; set; }
    public EFightStatus? FightStatus { get; set; }
    public long QueueScene { get; set; }
    public long LastEscapeMs { get; set; }
    public long LastHelpMs { get; set; }
    public long ReviveSource { get; set; }
    public long ReviveExpiresMs { get; set; }
    /// <summary>
    /// Both revive rates start at 10000 unless they are set to another value.
    /// </summary>
    public long ReviveHpRate { get; set; } = 10000;
    public long ReviveSpRate { get; set; } = 10000;
    public long ResurrectionCastId { get; set; }
    public long TemporaryLeaveUntilMs { get; set; }
    /// <summary>
    /// TypingInWindow counts events since TypingWindowStartMs; the two values are read together.
    /// </summary>
    public long TypingWindowStartMs { get; set; }
    public int TypingInWindow { get; set; }
}
