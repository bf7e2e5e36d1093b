/*
 * Write plans for guild deletion, saving, material contributions and caravan rewards, plus a read
 * plan for member ids. Save and delete compute their role revision keys by reading current
 * membership through AccountStore.ReadSync with GuildMemberIdsReadPlan. That happens in
 * ResolveRoleWrites, which must run before RoleWrites is read, or RoleWrites throws. The
 * contribution and caravan plans load the guild state, adjust its totals with checked arithmetic,
 * and persist it by calling GuildSavePlan.Execute inside their own transaction. For that reason
 * they declare the guild state as an EntityDeltaWrites key and do not resolve role writes.
 */
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

sealed class GuildDeletePlan(long guild) : DbPlan
{
    long _id = guild;
    long[]? _members;

    internal override int Bytes => 128;
    internal override string Label => "guild/delete";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites
        => [RevisionStore.Entity("guild", _id, "state")];

    internal override void ResolveRoleWrites(AccountStore accounts)
    {
        // The member list is captured once and reused, so later membership changes do not alter
        // the keys; each former member gets a guild_membership key.
        _members ??= accounts.ReadSync<long[]>(new GuildMemberIdsReadPlan(_id));
    }

    internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
        [.. (_members ?? throw new InvalidOperationException(
            "Guild membership was not captured before deletion."))
            .Select(role => RevisionStore.Role(role, "guild_membership"))];

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.Guild);
        // Member and event rows are removed before the guild row that guild_member references.
        using var cmd = DbSql.Command(db, tx,
            "DELETE FROM guild_member WHERE guild_id=$id; DELETE FROM guild_event WHERE guild_id=$id; DELETE FROM guild WHERE id=$id");
        cmd.Parameters.AddWithValue("$id", _id);
        return cmd.ExecuteNonQuery();
    }
}

sealed class GuildSavePlan : DbPlan
{
    /// <summary>
    /// The state is serialized here, so later edits to it are not saved; an Id of 0 marks a guild
    /// that Execute will create.
    /// </summary>
    internal GuildSavePlan(GuildStore.State state, string missingMessage)
    {
        _id = state.Id;
        _name = state.Name;
        _state = JsonSerializer.SerializeToUtf8Bytes(state);
        _members = state.Members.Keys.ToArray();
        _missingMessage = missingMessage;
    }

    readonly long _id;
    readonly string _name;
    readonly string _missingMessage;
    readonly byte[] _state;
    readonly long[] _members;
    long[]? _changedMembers;
    internal override int Bytes => 128 + _state.Length + _members.Length * 8 + (_name.Length + _missingMessage.Length) * 2;
    internal override string Label => "guild/save";
    internal override void ResolveRoleWrites(AccountStore accounts)
    {
        if (_changedMembers is not null) return;
        // A guild being created has no stored members to compare against.
        var existing = _id == 0
            ? []
            : accounts.ReadSync<long[]>(new GuildMemberIdsReadPlan(_id));
        // Only roles that joined or left get keys. For example, new members {1,2,3} against
        // existing {2,4} gives {1,3,4}.
        _changedMembers = _members.Except(existing).Concat(existing.Except(_members)).Distinct().ToArray();
    }
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
        [.. (_changedMembers ?? throw new InvalidOperationException(
            "Guild membership was not resolved before submission."))
            .Select(role => RevisionStore.Role(role, "guild_membership"))];
    /// <summary>
    /// A guild being created has no revision row yet; Execute inserts one at revision 1.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        _id == 0 ? [] : [RevisionStore.Entity("guild", _id, "state")];

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.Guild);
        var id = _id;
        var state = _state;
        // The insert uses an empty blob only to obtain the new id; the JSON is then rewritten with
        // that Id, and the UPDATE below stores it. A duplicate name fails here on the NOCASE
        // unique constraint.
        if (id == 0)
        {
            using var insert = DbSql.Command(db, tx, "INSERT INTO guild(name,state) VALUES($name,$state) RETURNING id");
            insert.Parameters.AddWithValue("$name", _name);
            insert.Parameters.AddWithValue("$state", Array.Empty<byte>());
            id = (long)insert.ExecuteScalar()!;
            var stored = JsonSerializer.Deserialize<GuildStore.State>(_state)!;
            stored.Id = id;
            state = JsonSerializer.SerializeToUtf8Bytes(stored);
            using var revision = DbSql.Command(db, tx,
                "INSERT INTO owner_revision(kind,id,part,revision) VALUES('guild',$id,'state',1)");
            revision.Parameters.AddWithValue("$id", id);
            revision.ExecuteNonQuery();
        }

        using (var update = DbSql.Command(db, tx, "UPDATE guild SET name=$name,state=$state WHERE id=$id"))
        {
            update.Parameters.AddWithValue("$name", _name);
            update.Parameters.AddWithValue("$state", state);
            update.Parameters.AddWithValue("$id", id);
            // This covers a guild deleted since its state was loaded; the caller supplies the
            // message.
            if (update.ExecuteNonQuery() != 1)
                throw new RowMissingException("guild", id, _missingMessage);
        }

        // Membership is replaced wholesale; inserting a role that another guild already holds
        // fails on the role_id primary key.
        using (var clear = DbSql.Command(db, tx, "DELETE FROM guild_member WHERE guild_id=$id"))
        {
            clear.Parameters.AddWithValue("$id", id);
            clear.ExecuteNonQuery();
        }
        foreach (var role in _members)
        {
            using var insert = DbSql.Command(db, tx,
                "INSERT INTO guild_member(role_id,guild_id) VALUES($role,$guild)");
            insert.Parameters.AddWithValue("$role", role);
            insert.Parameters.AddWithValue("$guild", id);
            insert.ExecuteNonQuery();
        }
        // The return value is the new id on create and the existing id on update.
        return id;
    }
}

sealed class GuildMemberIdsReadPlan(long guild) : DbReadPlan
{
    long _guild = guild;
    internal override int Bytes => 128;
    internal override string Label => "guild/read-member-ids";
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // This returns an empty array for a guild with no members or no row; row order is not
        // specified.
        using var cmd = DbSql.Command(db, tx, "SELECT role_id FROM guild_member WHERE guild_id=$guild");
        cmd.Parameters.AddWithValue("$guild", _guild);
        using var r = cmd.ExecuteReader();
        var roles = new List<long>();
        while (r.Read()) roles.Add(r.GetInt64(0));
        return roles.ToArray();
    }
}

sealed class GuildMaterialContributionPlan(long role, long guild, long amount) : DbPlan
{
    long _role = role;
    long _guild = guild;
    long _amount = amount;
    internal override int Bytes => 128;
    internal override string Label => "guild/escort-materials";
    /// <summary>
    /// The submitting role is pinned for this write.
    /// </summary>
    internal override IReadOnlyList<long> RolePins => [_role];
    internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites =>
        [RevisionStore.Entity("guild", _guild, "state")];
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.Guild);
        // The join returns nothing unless the role is still a member of that guild, which leads to
        // the throw below.
        using var read = DbSql.Command(db, tx,
            "SELECT g.state FROM guild g JOIN guild_member m ON m.guild_id=g.id WHERE g.id=$guild AND m.role_id=$role");
        read.Parameters.AddWithValue("$guild", _guild);
        read.Parameters.AddWithValue("$role", _role);
        GuildStore.State state = read.ExecuteScalar() is byte[] bytes
            ? JsonSerializer.Deserialize<GuildStore.State>(bytes)!
            : null!;
        if (state is null) throw new InvalidOperationException("Escort submitter left guild");
        state.Materials = checked(state.Materials + _amount);
        // The id is nonzero here, so the save takes its update path; membership is unchanged, and
        // no role writes are needed.
        return new GuildSavePlan(state, "Escort pack guild vanished").Execute(db, tx);
    }
}

sealed class GuildCaravanRewardPlan(long guild, long role, long funds, long contribution) : DbPlan
{
    long _guild = guild;
    long _role = role;
    long _funds = funds;
    long _contribution = contribution;

    internal override int Bytes => 128;
    internal override string Label => "guild/caravan-reward";
    internal override IReadOnlyList<long> RolePins =>
        _role > 0 ? [_role] : [];
    internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites =>
        [RevisionStore.Entity("guild", _guild, "state")];

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.Guild);
        using (var read = DbSql.Command(db, tx,
            "SELECT state FROM guild WHERE id=$id"))
        {
            read.Parameters.AddWithValue("$id", _guild);
            // If the guild has been deleted, the funds go into its recovery snapshot instead; if
            // no snapshot exists either, the plan throws.
            if (read.ExecuteScalar() is not byte[] bytes)
            {
                using var recovery = DbSql.Command(db, tx,
                    "SELECT state FROM guild_recovery WHERE guild_id=$id");
                recovery.Parameters.AddWithValue("$id", _guild);
                if (recovery.ExecuteScalar() is not byte[] recoveryBytes)
                    throw new InvalidOperationException("Missing guild recovery owner; caravan entitlement remains pending.");
                var capture = JsonSerializer.Deserialize<GuildStore.State>(recoveryBytes)!;
                capture.Money = checked(capture.Money + _funds);
                using var update = DbSql.Command(db, tx,
                    "UPDATE guild_recovery SET state=$state WHERE guild_id=$id");
                update.Parameters.AddWithValue("$state", JsonSerializer.SerializeToUtf8Bytes(capture));
                update.Parameters.AddWithValue("$id", _guild);
                update.ExecuteNonQuery();
                return true;
            }
            var state = JsonSerializer.Deserialize<GuildStore.State>(bytes)!;
            state.Money = checked(state.Money + _funds);
            // Money is credited even when the role has left the guild. For example, funds 300 and
            // contribution 5 add 300 to Money and, for a current member, 5 to CurContribute and
            // HistoryContribute and 300 to ContributeMoney.
            if (state.Members.TryGetValue(_role, out var member))
            {
                member.CurContribute = checked(member.CurContribute + _contribution);
                member.HistoryContribute = checked(member.HistoryContribute + _contribution);
                member.ContributeMoney = checked(member.ContributeMoney + _funds);
            }
            new GuildSavePlan(state, "Guild caravan guild update failed")
                .Execute(db, tx);
        }
        return true;
    }
}
