/*
 * Writes a role's daily, tasks and progress blobs within the revision framework. The reset plan
 * overwrites without a value predicate and relies on the pinned role revisions. The award plan
 * performs its own compare-and-set on the previous daily blob and, optionally, the previous tasks
 * blob. The ring plan reports a lost compare-and-set as false instead of throwing. Each
 * constructor clones the arrays it receives, so the caller can reuse its buffers afterwards.
 */
using System;
using Microsoft.Data.Sqlite;
using System.Collections.Generic;
using System.Data.Common;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Advance the deterministic daily boundary and clear stale login work.</summary>
internal sealed class RoleDailyResetPlan:DbPlan
{
    internal RoleDailyResetPlan(long id,byte[] daily,byte[] tasks,string currency){
        _id=id;_daily=(byte[])daily.Clone();_tasks=(byte[])tasks.Clone();_currency=currency;
    }
    /// <summary>
    /// The size estimate counts currency at two bytes per character.
    /// </summary>
    internal override int Bytes=>128+_daily.Length+_tasks.Length+_currency.Length*2;
    internal override string Label=>"role/daily-reset";
    internal override IReadOnlyList<long> RolePins=>[_id];
    /// <summary>
    /// These three parts are checked against the captured revisions before the unconditional
    /// UPDATE, which is what makes it safe to run without a value predicate.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites=>
        [RevisionStore.Role(_id,"daily"),
         RevisionStore.Role(_id,"tasks"),
         RevisionStore.Role(_id,RevisionStore.Progress)];
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,Microsoft.Data.Sqlite.SqliteTransaction tx){
        using var command=DbSql.Command(db,tx,
            "UPDATE role SET daily=$daily,tasks=$tasks,currency=$currency WHERE id=$id");
        command.Parameters.AddWithValue("$id",_id);
        command.Parameters.AddWithValue("$daily",_daily);
        command.Parameters.AddWithValue("$tasks",_tasks);
        command.Parameters.AddWithValue("$currency",_currency);
        // Zero rows means the role row is gone, which is reported as an invalid operation rather
        // than a conflict.
        if(command.ExecuteNonQuery()!=1)throw new InvalidOperationException($"No role {_id} for daily reset");
        return true;
    }
    readonly long _id;
    readonly byte[] _daily;
    readonly byte[] _tasks;
    readonly string _currency;
}

/// <summary>Commit one reward with its exact reset/task base as the optimistic authority.</summary>
internal sealed class RoleDailyAwardPlan:DbPlan
{
    internal RoleDailyAwardPlan(long id,byte[] previousDaily,byte[] daily,
        RoleProgress progress,byte[]? previousTasks,byte[]? tasks){
        _id=id;_previousDaily=(byte[])previousDaily.Clone();_daily=(byte[])daily.Clone();
        _previousTasks=previousTasks==null?null:(byte[])previousTasks.Clone();
        _tasks=tasks==null?null:(byte[])tasks.Clone();
        _progress=RoleProgressValue.Capture(progress);
    }
    internal override int Bytes=>256+_previousDaily.Length+_daily.Length+
        (_previousTasks?.Length??0)+(_tasks?.Length??0)+
        (_progress.Stats.Length+_progress.Currency.Length+_progress.Skills.Length+
        _progress.SkillBar.Length)*2;
    internal override string Label=>"role/daily-award";
    /// <summary>
    /// The "tasks" part is declared only when tasks are written, so an award without tasks neither
    /// checks nor bumps that revision.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites=>_tasks==null
        ? [RevisionStore.Role(_id,"daily"),
           RevisionStore.Role(_id,RevisionStore.Progress)]
        : [RevisionStore.Role(_id,"daily"),
           RevisionStore.Role(_id,"tasks"),
           RevisionStore.Role(_id,RevisionStore.Progress)];
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,Microsoft.Data.Sqlite.SqliteTransaction tx){
        // With $tasks null, COALESCE keeps the stored tasks and the task predicate passes. With
        // $tasks set, the stored tasks must equal $previousTasks, and IS treats two nulls as
        // equal. The daily blob must always still equal the previous daily blob.
        using var command=DbSql.Command(db,tx,
            """
            UPDATE role SET daily=$daily,tasks=COALESCE($tasks,tasks),career=$career,level=$level,job_level=$jobLevel,
                exp=$exp,job_exp=$jobExp,currency=$currency,stats=$stats,skills=$skills,skill_bar=$skillBar
            WHERE id=$id AND daily=$previous AND ($tasks IS NULL OR tasks IS $previousTasks)
            """);
        command.Parameters.AddWithValue("$daily",_daily);
        command.Parameters.AddWithValue("$previous",_previousDaily);
        command.Parameters.AddWithValue("$tasks",(object?)_tasks??DBNull.Value);
        command.Parameters.AddWithValue("$previousTasks",(object?)_previousTasks??DBNull.Value);
        command.Parameters.AddWithValue("$career",_progress.Career);
        command.Parameters.AddWithValue("$level",_progress.Level);
        command.Parameters.AddWithValue("$jobLevel",_progress.JobLevel);
        command.Parameters.AddWithValue("$exp",_progress.Exp);
        command.Parameters.AddWithValue("$jobExp",_progress.JobExp);
        command.Parameters.AddWithValue("$currency",_progress.Currency);
        command.Parameters.AddWithValue("$stats",_progress.Stats);
        command.Parameters.AddWithValue("$skills",_progress.Skills);
        command.Parameters.AddWithValue("$skillBar",_progress.SkillBar);
        command.Parameters.AddWithValue("$id",_id);
        // A lost compare-and-set means the base changed since capture, so it is reported as a plan
        // conflict to be rebuilt.
        if(command.ExecuteNonQuery()!=1)throw new RolePlanConflictException();
        return true;
    }
    readonly long _id;
    readonly byte[] _previousDaily;
    readonly byte[] _daily;
    readonly byte[]? _previousTasks;
    readonly byte[]? _tasks;
    readonly RoleProgressValue _progress;
}

/// <summary>CAS-only MVP/ring acceptance: duplicate deliveries find a different record.</summary>
internal sealed class RoleRingAcceptPlan:DbPlan<bool>
{
    internal RoleRingAcceptPlan(long id,byte[] previous,byte[] daily,byte[] tasks){
        _id=id;_previous=(byte[])previous.Clone();_daily=(byte[])daily.Clone();_tasks=(byte[])tasks.Clone();
    }
    internal override int Bytes=>128+_previous.Length+_daily.Length+_tasks.Length;
    internal override string Label=>"role/ring-accept";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites=>
        [RevisionStore.Role(_id,"daily"),
         RevisionStore.Role(_id,"tasks")];
    /// <summary>
    /// Only daily is compared, so a second delivery built from the same previous daily finds the
    /// already-updated value and changes nothing.
    /// </summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,Microsoft.Data.Sqlite.SqliteTransaction tx){
        using var command=DbSql.Command(db,tx,"UPDATE role SET daily=$daily,tasks=$tasks WHERE id=$id AND daily=$previous");
        command.Parameters.AddWithValue("$daily",_daily);
        command.Parameters.AddWithValue("$tasks",_tasks);
        command.Parameters.AddWithValue("$id",_id);
        command.Parameters.AddWithValue("$previous",_previous);
        // Returns false rather than throwing when no row matched.
        return command.ExecuteNonQuery()==1;
    }
    readonly long _id;
    readonly byte[] _previous;
    readonly byte[] _daily;
    readonly byte[] _tasks;
}
