using System.Text.Json;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>One skill in a boss's book, with its timing, area and side effects.</summary>
public sealed class BossSkill
{
    public required int Id { get; init; }
    public required JsonElement Row { get; init; }
    public int CdMs { get; init; }
    public int ChantMs { get; init; }
    public int ActionMs { get; init; }
    public int PublicCdMs { get; init; }
    /// <summary>
    /// Phases are counted from 1 as PhaseAt returns them; 0 means no threshold reached.
    /// </summary>
    public int FromPhase { get; init; }
    public bool Once { get; init; }
    public BossSkillArea Area { get; init; }
    public float Radius { get; init; }
    public float Width { get; init; }
    public float AngleDeg { get; init; }
    public float Reach { get; init; }
    public bool HighLevel { get; init; }
    public bool Damages { get; init; }
    public bool HitsPlayers { get; init; }
    public int SummonNpc { get; init; }
    public int SummonCount { get; init; }
    public int SummonLifeMs { get; init; }
    public int SummonBlast { get; init; }
    public int GroundNpc { get; init; }
    public int GroundLifeMs { get; init; }
    public int GroundBlast { get; set; }
    public int ChargeEffect { get; set; }
    public int ChargeMs { get; set; }
    public int PushEffect { get; set; }
    public int PushMs { get; set; }
    public float PushDistance { get; set; }

    /// <summary>How long one cast keeps the boss busy: chant plus action.</summary>
    public int BusyMs => ChantMs + ActionMs;

    public string Logic { get; init; } = "";
    /// <summary>
    /// Defaults to no upper phase limit.
    /// </summary>
    public int ToPhase { get; init; } = int.MaxValue;
    /// <summary>
    /// Defaults to one target.
    /// </summary>
    public int MaxTargets { get; init; } = 1;
    public int[] HitMs { get; init; } = [];
    /// <summary>
    /// Each entry holds three integers.
    /// </summary>
    public (int, int, int)[] SelfBuffs { get; init; } = [];
}

/// <summary>A boss's skills, and the HP thresholds that move it between phases.</summary>
public sealed class BossSkillBook
{
    public required string Family { get; init; }
    public required BossSkill[] Skills { get; init; }

    /// <summary>
    /// The phase for the given HP: the last threshold (in basis points of max HP) that the
    /// current HP is at or below, counted from 1; 0 where none is reached.
    /// </summary>
    public int PhaseAt(long hp, long maxHp)
    {
        // An empty threshold list, or a max HP of zero or less, always means phase 0 and avoids
        // dividing by zero.
        if (PhaseHpBp.Length == 0 || maxHp <= 0) return 0;

        // Basis points of max HP: 3000 of 10000 HP gives 3000, that is 30%. Integer division
        // rounds down.
        var bp = hp * 10000 / maxHp;
        var phase = 0;
        // Every threshold is checked and the last one met wins, so thresholds are expected in
        // descending order; with 7000 and 3000, 30% HP gives phase 2.
        for (var i = 0; i < PhaseHpBp.Length; i++)
            if (bp <= PhaseHpBp[i])
                phase = i + 1;
        return phase;
    }

    public int Phases { get; init; } = 1;
    /// <summary>
    /// Thresholds in basis points of max HP, 10000 meaning full health.
    /// </summary>
    public int[] PhaseHpBp { get; init; } = [];
}

/// <summary>
/// The per-fight state of a boss's skill book: cooldowns, last casts, phase and the cast in progress.
/// </summary>
public sealed class BossSkillRuntime(BossSkillBook book)
{
    public BossSkillBook Book { get; } = book;
    /// <summary>
    /// These per-skill arrays are sized from the book once and indexed in the same order as
    /// Book.Skills.
    /// </summary>
    public long[] ReadyMs { get; } = new long[book.Skills.Length];
    public long[] LastCastMs { get; } = new long[book.Skills.Length];
    public bool[] Opener { get; } = new bool[book.Skills.Length];
    public int Openers { get; set; }
    public bool Engaged { get; set; }
    public int Phase { get; set; }
    /// <summary>
    /// Long-valued; nothing here reads or changes it.
    /// </summary>
    public long CastSerial { get; set; }
    public long ActiveSession { get; set; }
    public int ActiveSkill { get; set; }
    public long ActiveEndMs { get; set; }

    public List<MonsterUnit> Summons { get; } = [];
    internal List<MvpFieldUnit> Grounds { get; } = [];
}
