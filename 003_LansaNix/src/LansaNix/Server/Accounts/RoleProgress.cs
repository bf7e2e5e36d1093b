/*
 * Holds a role's mutable progression: levels and experience, six stat values, currency and skill
 * maps, and an optional source revision, each starting from the defaults set here.
 */
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Net;

namespace LansaNix.Server.Accounts;

// Mutable gameplay-owned state for roles.
public sealed class RoleProgress
{
    /// <summary>
    /// Stays null until something inside the assembly assigns it.
    /// </summary>
    internal RoleRevisionVector? SourceRevision { get; set; }

    public int Level { get; set; } = 1;
    public int Career { get; set; }
    public long Exp { get; set; }
    public int JobLevel { get; set; } = 1;
    public long JobExp { get; set; }
    public int BonusPoints { get; set; }
    public bool StarterKit { get; set; }
    public int ParagonLevel { get; set; }
    public long ParagonExp { get; set; }
    /// <summary>
    /// Always six entries, each starting at 1; elements can change, but the array can't be
    /// replaced.
    /// </summary>
    public int[] Stats { get; } = [1, 1, 1, 1, 1, 1];
    public Dictionary<int, long> Currency { get; } = [];
    public Dictionary<int, int> Skills { get; } = [];
    public Dictionary<int, int> SkillBar { get; } = [];
    internal Dictionary<int, int> GrantedSkills { get; } = [];
}
