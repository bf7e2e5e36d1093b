using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Captured role BLOB plus the role-wide vector observed in the same reader
/// snapshot. The vector never gates a blob-native plan; the blob's immediate
/// execution barrier remains the only predicate.
/// </summary>
internal sealed record RoleBlobSnapshot(bool Exists, byte[]? Value,
    RoleRevisionVector? Vector = null);

/// <summary>Exact-byte read plan that captures one blob and the role-wide revision vector together.</summary>
internal sealed class RoleBlobSnapshotRead(long role,string column):DbReadPlan<RoleBlobSnapshot>
{
    internal override int Bytes=>128;
    internal override string Label=>"role/capture-blob";
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        RoleBlobSnapshot snapshot=Read(db,tx,role,column);
        // The vector is read in the same transaction as the blob, so both come from one snapshot.
        var vector=(RoleRevisionVector)new RoleRevisionReadPlan(role).Execute(db,tx);
        return snapshot with { Vector=vector };
    }
    internal static RoleBlobSnapshot Read(Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx,long role,string column)
    {
        // The column name is concatenated into the SQL, so it must pass this check first.
        RoleColumns.Validate(column);
        using var command=DbSql.Command(db,tx,
            "SELECT "+column+" FROM role WHERE id=$id");
        command.Parameters.AddWithValue("$id",role);
        using var reader=command.ExecuteReader();
        // A missing role row and a NULL column are distinct: Exists=false versus Exists=true with
        // a null Value.
        return reader.Read()?new RoleBlobSnapshot(true,
            reader.IsDBNull(0)?null:(byte[])reader.GetValue(0)):
            new RoleBlobSnapshot(false,null);
    }
}

/// <summary>
/// Re-proves an already-sequenced blob base immediately before an opaque write.
/// Exact bytes, not a role-wide record revision, are the consequential predicate.
/// </summary>
internal sealed class RoleBlobGuardPlan:DbPlan
{
    internal RoleBlobGuardPlan(long role,string column,RoleBlobSnapshot original){
        RoleColumns.Validate(column);
        _role=role;
        Column=column;
        _exists=original.Exists;
        // A snapshot built by Read alone has no vector and cannot be guarded.
        CapturedVector=original.Vector ?? throw new InvalidOperationException(
            "Role blob guard needs the read's captured revision vector.");
        // The bytes are cloned so later changes to the caller's array cannot move the guard's
        // baseline.
        _value=original.Value is null?null:(byte[])original.Value.Clone();
    }

    /// <summary>Role-wide proof captured in the same snapshot as the guarded blob.</summary>
    internal RoleRevisionVector CapturedVector { get; }

    internal string Column { get; }

    internal override IReadOnlyList<long> RolePins=>[_role];
    internal override int Bytes=>128+(_value?.Length??0);
    internal override string Label=>"role/guard-blob";
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        RoleBlobSnapshot current=RoleBlobSnapshotRead.Read(db,tx,_role,Column);
        // Existence, nullness and exact bytes must all match; any difference aborts the
        // transaction.
        if(current.Exists!=_exists || (current.Value is null)!=(_value is null)
                || (current.Value is not null && !current.Value.AsSpan().SequenceEqual(_value)))
            throw new InvalidOperationException(
                $"Role {_role} {Column} changed during transaction capture.");
        return true;
    }
    readonly long _role;
    readonly byte[]? _value;
    readonly bool _exists;
}

/// <summary>
/// A complete-family revision changed after capture. Not durable storage
/// corruption, but indivisible projection-only belief built inside this attempt
/// must be rebuilt strictly after (epoch,revision) has advanced.
/// </summary>
internal class RolePlanConflictException:PersistenceException
{
    public RolePlanConflictException() {}
}
internal sealed class OwnerRevisionConflictException:RolePlanConflictException
{
    public OwnerRevisionConflictException():base() {}
}
