/*
 * Manages adventure groups: one JSON state blob per group plus a membership table that maps each
 * role to its group. The schema plan creates both tables and backfills a revision-0 owner_revision
 * row for each existing group. Reads attach the current owner revision to every state they return,
 * so a later save can be checked against it. Saves rewrite the blob and replace the group's whole
 * member list in one pass. Deletes remove the members before the group row. Save and delete both
 * register the AdventureGroup cache with DbWriter.AfterJob before writing.
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class AdventureGroupSchemaPlan : DbPlan
{
    internal override int Bytes => 128;

    internal override string Label => "advguild/schema";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        SchemaSql.Execute(
            db,
            tx,
            """
            CREATE TABLE IF NOT EXISTS adventure_group (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                name TEXT NOT NULL UNIQUE COLLATE NOCASE,
                state BLOB NOT NULL
            );
            CREATE TABLE IF NOT EXISTS adventure_group_member (
                role_id INTEGER PRIMARY KEY,
                group_id INTEGER NOT NULL REFERENCES adventure_group(id)
            );
            CREATE INDEX IF NOT EXISTS adventure_group_member_group ON adventure_group_member(group_id);
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'adventure_group',id,'state',0 FROM adventure_group;
            """);
        return 1;
    }
}
internal sealed class AdventureGroupReadPlan : DbReadPlan
{
    private readonly AdventureGroupReadKind _kind;
    private readonly long _id;
    private readonly string _name;

    /// <summary>
    /// _id means a group id for Group and NameExists, but a role id for ForRole.
    /// </summary>
    public AdventureGroupReadPlan(AdventureGroupReadKind kind, long id = 0, string name = "")
    {
        _kind = kind;
        _id = id;
        _name = name;
    }

    internal override int Bytes => 128 + _name.Length * 2;

    /// <summary>
    /// The enum member name is embedded, for example advguild/read-ForRole.
    /// </summary>
    internal override string Label => $"advguild/read-{_kind}";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        return _kind switch
        {
            AdventureGroupReadKind.Group => Read(db, tx, "SELECT state FROM adventure_group WHERE id=$id", _id),
            AdventureGroupReadKind.ForRole => Read(db, tx, "SELECT g.state FROM adventure_group_member m JOIN adventure_group g ON g.id=m.group_id WHERE m.role_id=$role", _id, "$role"),
            AdventureGroupReadKind.List => List(db, tx),
            AdventureGroupReadKind.NameExists => Exists(db, tx),
            _ => throw new ArgumentOutOfRangeException("kind")
        };
    }

    private static AdventureGroupStore.State Parse(byte[] row)
    {
        return JsonSerializer.Deserialize<AdventureGroupStore.State>(row)
            ?? throw new InvalidDataException("Null adventure group state.");
    }

    private static AdventureGroupStore.State WithRevision(
        SqliteConnection db, SqliteTransaction tx, AdventureGroupStore.State state)
    {
        // The revision read runs inline in the same transaction and is keyed by the Id inside the
        // JSON, not by the row id.
        state.CapturedRevision = (OwnerRevisionValue)new OwnerRevisionReadPlan(
            RevisionStore.Entity("adventure_group", state.Id, "state")).Execute(db, tx);
        return state;
    }

    private static AdventureGroupStore.State Read(SqliteConnection db, SqliteTransaction tx, string sql, long id, string column = "$id")
    {
        using SqliteCommand command = DbSql.Command(db, tx, sql);
        command.Parameters.AddWithValue(column, id);
        // A missing row or a non-blob value returns null, and no revision lookup happens.
        return command.ExecuteScalar() is not byte[] row ? null : WithRevision(db, tx, Parse(row));
    }

    private static List<AdventureGroupStore.State> List(SqliteConnection db, SqliteTransaction tx)
    {
        var result = new List<AdventureGroupStore.State>();
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT state FROM adventure_group ORDER BY id");
        using SqliteDataReader reader = command.ExecuteReader();
        while (reader.Read()) result.Add(Parse((byte[])reader[0]));
        // The reader is closed before the per-group revision queries run on the same connection
        // and transaction.
        reader.Close();
        foreach (var state in result)
        {
            WithRevision(db, tx, state);
        }
        return result;
    }

    private bool Exists(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT 1 FROM adventure_group WHERE name=$name COLLATE NOCASE AND id<>$id");
        command.Parameters.AddWithValue("$name", _name);
        command.Parameters.AddWithValue("$id", _id);
        return command.ExecuteScalar() is not null;
    }
}
internal sealed class AdventureGroupSavePlan : DbPlan
{
    private readonly long _id;
    private readonly string _name;
    private readonly byte[] _state;
    private readonly long[] _members;

    internal AdventureGroupSavePlan(AdventureGroupStore.State state)
    {
        _id = state.Id;
        _name = state.Name;
        // The state is serialized at construction, so later edits to the state object are not
        // saved.
        _state = JsonSerializer.SerializeToUtf8Bytes(state);
        _members = [.. state.Members.Keys];
    }

    internal override int Bytes => 128 + _state.Length + _members.Length * 8 + _name.Length * 2;

    internal override string Label => "advguild/save";

    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        _id == 0 ? [] : [RevisionStore.Entity("adventure_group", _id, "state")];

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.AdventureGroup);
        long id = _id;
        byte[] state = _state;
        if (id == 0)
        {
            using SqliteCommand insert = DbSql.Command(db, tx, "INSERT INTO adventure_group(name,state) VALUES($name,$state) RETURNING id");
            insert.Parameters.AddWithValue("$name", _name);
            insert.Parameters.AddWithValue("$state", Array.Empty<byte>());
            id = (long)insert.ExecuteScalar();
            AdventureGroupStore.State loaded = JsonSerializer.Deserialize<AdventureGroupStore.State>(_state)!;
            loaded.Id = id;
            state = JsonSerializer.SerializeToUtf8Bytes(loaded);
            using SqliteCommand revision = DbSql.Command(
                db, tx,
                "INSERT INTO owner_revision(kind,id,part,revision) VALUES('adventure_group',$id,'state',1)");
            revision.Parameters.AddWithValue("$id", id);
            revision.ExecuteNonQuery();
        }
        using (SqliteCommand save = DbSql.Command(db, tx, "UPDATE adventure_group SET name=$name,state=$state WHERE id=$id"))
        {
            save.Parameters.AddWithValue("$name", _name);
            save.Parameters.AddWithValue("$state", state);
            save.Parameters.AddWithValue("$id", id);
            // Covers an existing id whose row is gone. For a new group, the row was inserted just
            // above.
            if (save.ExecuteNonQuery() != 1) throw new RowMissingException("adventure_group", id, "Adventure group disappeared during save.");
        }
        // Membership is replaced wholesale. Roles dropped from Members lose their row here.
        using (SqliteCommand clear = DbSql.Command(db, tx, "DELETE FROM adventure_group_member WHERE group_id=$id")) { clear.Parameters.AddWithValue("$id", id); clear.ExecuteNonQuery(); }
        foreach (long role in _members)
        {
            using SqliteCommand add = DbSql.Command(db, tx, "INSERT INTO adventure_group_member(role_id,group_id) VALUES($role,$group)");
            add.Parameters.AddWithValue("$role", role);
            add.Parameters.AddWithValue("$group", id);
            add.ExecuteNonQuery();
        }
        return id;
    }
}
internal sealed class AdventureGroupDeletePlan(long group) : DbPlan
{
    private readonly long _group = group;

    internal override int Bytes => 128;

    internal override string Label => "advguild/delete";

    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("adventure_group", _group, "state")];

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.AdventureGroup);
        using SqliteCommand command = DbSql.Command(db, tx, "DELETE FROM adventure_group_member WHERE group_id=$id; DELETE FROM adventure_group WHERE id=$id");
        command.Parameters.AddWithValue("$id", _group);
        return command.ExecuteNonQuery();
    }
}
