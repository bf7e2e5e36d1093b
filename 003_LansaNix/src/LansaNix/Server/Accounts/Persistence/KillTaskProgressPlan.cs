/*
 * Applies frozen kill-task progress to role rows as compare-and-swap updates inside the caller's
 * transaction. The constructor validates and snapshots the input. Execute writes each role in
 * ascending RoleId order, and the plan reports the two role columns it touches as revision writes.
 * If any role's stored values no longer match the captured "before" values, a conflict is raised.
 */
namespace LansaNix.Server.Accounts.Persistence;

using Microsoft.Data.Sqlite;

/// <summary>
/// A null Before value means the column is expected to be NULL at write time.
/// </summary>
internal sealed record KillTaskProgress(long RoleId, byte[]? BeforeTasks, byte[] AfterTasks, byte[]? BeforeFollowup, byte[] AfterFollowup);

internal sealed class KillTaskProgressPlan : DbPlan
{
    private readonly KillTaskProgress[] _progress;
    internal KillTaskProgressPlan(string sourceKey, IReadOnlyList<KillTaskProgress> progress)
    {
        // Rejects a blank source key, an empty list, non-positive RoleIds and duplicate RoleIds,
        // so each role is updated at most once.
        if (string.IsNullOrWhiteSpace(sourceKey) || progress.Count == 0 || progress.Any(x => x.RoleId <= 0) || progress.Select(x => x.RoleId).Distinct().Count() != progress.Count) throw new ArgumentException("Invalid frozen kill task progress.", nameof(progress));
        SourceKey = sourceKey;
        // Sorts by RoleId and clones every byte array, so later changes to the caller's arrays
        // cannot alter what gets written.
        _progress = [.. progress.OrderBy(x => x.RoleId).Select(x => new KillTaskProgress(x.RoleId, x.BeforeTasks is null ? null : (byte[])x.BeforeTasks.Clone(), (byte[])x.AfterTasks.Clone(), x.BeforeFollowup is null ? null : (byte[])x.BeforeFollowup.Clone(), (byte[])x.AfterFollowup.Clone()))];
    }
    internal string SourceKey { get; }
    internal IReadOnlyList<long> CreditedRoles => [.. _progress.Select(x => x.RoleId)];
    /// <summary>
    /// Size estimate of 128 plus, per role, the four array lengths plus 128. For example, two roles
    /// with four 10-byte arrays each give 128 + 2 × (40 + 128) = 464.
    /// </summary>
    internal override int Bytes => 128 + _progress.Sum(x => (x.BeforeTasks?.Length ?? 0) + x.AfterTasks.Length + (x.BeforeFollowup?.Length ?? 0) + x.AfterFollowup.Length + 128);
    internal override string Label => "task/kill-progress";
    /// <summary>
    /// Each role yields two keys, one for "tasks" and one for "task_followup", matching the two
    /// columns the UPDATE sets.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [.. _progress.SelectMany(x => new[] { RevisionStore.Role(x.RoleId, "tasks"), RevisionStore.Role(x.RoleId, "task_followup") })];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        foreach (var task in _progress)
        {
            // IS rather than = lets a NULL expected value match a NULL column, so a row that was
            // never set can still be claimed.
            using var cmd = DbSql.Command(db, tx, """
UPDATE role SET tasks=$tasks,task_followup=$followup
WHERE id=$role AND tasks IS $beforeTasks AND task_followup IS $beforeFollowup
""");
            cmd.Parameters.AddWithValue("$role", task.RoleId);
            cmd.Parameters.AddWithValue("$tasks", task.AfterTasks);
            cmd.Parameters.AddWithValue("$followup", task.AfterFollowup);
            cmd.Parameters.AddWithValue("$beforeTasks", (object?)task.BeforeTasks ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$beforeFollowup", (object?)task.BeforeFollowup ?? DBNull.Value);
            // Zero matched rows means the role is missing or its columns changed since capture.
            // Any count other than 1 aborts the remaining roles with a conflict.
            if (cmd.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        }
        return _progress.Select(x => x.RoleId).ToArray();
    }
}
