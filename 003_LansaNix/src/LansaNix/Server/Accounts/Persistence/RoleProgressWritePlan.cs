/*
 * Snapshots a role's progression into flat numbers and text and writes them all in one UPDATE on
 * the role row. Capture runs when the plan is built, so later changes to the source object do not
 * reach the write.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record RoleProgressValue(
    int Career, int Level, int JobLevel, long Exp, long JobExp, string Stats, int BonusPoints,
    string Currency, int StarterKit, string Skills, string SkillBar, int ParagonLevel, long ParagonExp)
{
    /// <summary>
    /// Each dictionary becomes comma-joined key:value pairs in enumeration order, so currency
    /// {1:50, 2:7} becomes "1:50,2:7". The starter-kit flag is stored as 1 or 0.
    /// </summary>
    internal static RoleProgressValue Capture(RoleProgress p) => new(
        p.Career, p.Level, p.JobLevel, p.Exp, p.JobExp, string.Join(',', p.Stats),
        p.BonusPoints, string.Join(',', p.Currency.Select(c => $"{c.Key}:{c.Value}")),
        p.StarterKit ? 1 : 0, string.Join(',', p.Skills.Select(s => $"{s.Key}:{s.Value}")),
        string.Join(',', p.SkillBar.Select(s => $"{s.Key}:{s.Value}")), p.ParagonLevel, p.ParagonExp);
/// <summary>
/// These parameter names must match the placeholders in RoleProgressWritePlan's UPDATE text.
/// </summary>
internal void Bind(SqliteCommand cmd)
{
    cmd.Parameters.AddWithValue("$career", Career);
    cmd.Parameters.AddWithValue("$level", Level);
    cmd.Parameters.AddWithValue("$jl", JobLevel);
    cmd.Parameters.AddWithValue("$exp", Exp);
    cmd.Parameters.AddWithValue("$jexp", JobExp);
    cmd.Parameters.AddWithValue("$stats", Stats);
    cmd.Parameters.AddWithValue("$bonus", BonusPoints);
    cmd.Parameters.AddWithValue("$cur", Currency);
    cmd.Parameters.AddWithValue("$kit", StarterKit);
    cmd.Parameters.AddWithValue("$skills", Skills);
    cmd.Parameters.AddWithValue("$bar", SkillBar);
    cmd.Parameters.AddWithValue("$plv", ParagonLevel);
    cmd.Parameters.AddWithValue("$pexp", ParagonExp);
}
}

internal sealed  class RoleProgressWritePlan(long role, RoleProgress value) : DbPlan
{
    private readonly RoleProgressValue _value = RoleProgressValue.Capture(value);

    /// <summary>
    /// Strings totalling 40 characters give 256 + 80 = 336.
    /// </summary>
    internal override int Bytes => 256 + (_value.Stats.Length + _value.Currency.Length + _value.Skills.Length + _value.SkillBar.Length) * 2;

    internal override string Label => "role/write-progress";

    /// <summary>
    /// All thirteen columns share the one "progress" revision key.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey>? RoleWrites => [RevisionStore.Role(role, "progress")];

    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var write = DbSql.Command(db, tx, """
UPDATE role SET career=$career,level=$level,job_level=$jl,exp=$exp,job_exp=$jexp,stats=$stats,
    bonus_points=$bonus,currency=$cur,starter_kit=$kit,skills=$skills,skill_bar=$bar,
    paragon_level=$plv,paragon_exp=$pexp WHERE id=$id
""");
        write.Parameters.AddWithValue("$id", role);
        _value.Bind(write);
        // Returns the changed row count, which is 0 with no error when no role has this id.
        return write.ExecuteNonQuery();
    }
}
