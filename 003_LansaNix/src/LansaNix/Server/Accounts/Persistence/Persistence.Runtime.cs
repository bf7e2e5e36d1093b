/*
 * Runs SQLite plans for festival rounds and rewards, for delivering mail into a role's stored
 * mailbox, and for friend queries. Each plan executes on a connection inside a transaction it is
 * given. Read plans derive from DbReadPlan. Write plans report a size estimate through Bytes and
 * the revision keys they touch through EntityWrites or RoleWrites. Byte arrays handed to write
 * plans are cloned when the plan is built, so later changes to the caller's array do not change
 * what gets stored. The mail plan reads the mailbox JSON, skips a delivery key it has already
 * seen, assigns an id and writes the mailbox back.
 */
using System.Collections.Concurrent;
using System.Buffers;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class FestivalSchemaPlan : DbPlan {
    internal override int Bytes => 128;
    internal override string Label => "festival/schema";
    /// <summary>
    /// Creates both festival tables, then adds the grants column and seeds revision rows. Every
    /// statement runs in the given transaction.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) {
        using (var c = DbSql.Command(
            db,
            tx,
            "CREATE TABLE IF NOT EXISTS festival_round (cycle INTEGER PRIMARY KEY, state BLOB NOT NULL);\r\n" +
                "CREATE TABLE IF NOT EXISTS festival_reward (\r\n" +
                "    cycle INTEGER NOT NULL, role_id INTEGER NOT NULL, source INTEGER NOT NULL,\r\n" +
                "    award INTEGER NOT NULL, claimed INTEGER NOT NULL DEFAULT 0, grants BLOB,\r\n" +
                "    PRIMARY KEY(cycle,role_id,source));"))
            c.ExecuteNonQuery();
        // CREATE TABLE IF NOT EXISTS leaves an existing festival_reward table unchanged, so the
        // grants column is requested separately here.
        SchemaSql.AddColumn(db, tx, "festival_reward", "grants", "BLOB");
        // Gives each stored round a revision row starting at 0. INSERT OR IGNORE keeps any
        // revision that already exists, so running this again does not reset counters.
        SchemaSql.Execute(
            db,
            tx,
            "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'festival_round',cycle,'state',0 FROM festival_round");
        return 1;
    }
}

internal sealed record FestivalPendingReward(long Cycle, int Source, long Award, byte[] Grants);

/// <summary>
/// The meaning of id depends on kind. It is the cycle for Round and the role for PendingRewards,
/// and LatestRound does not use it.
/// </summary>
internal sealed class FestivalReadPlan(FestivalReadKind kind, long id = 0) : DbReadPlan {
    internal override int Bytes => 128;
    internal override string Label => "festival/read-" + kind;
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) {
        switch (kind) {
            case FestivalReadKind.Round:
            case FestivalReadKind.LatestRound: {
                using var c = DbSql.Command(
                    db,
                    tx,
                    kind == FestivalReadKind.LatestRound
                        ? "SELECT state FROM festival_round ORDER BY cycle DESC LIMIT 1"
                        : "SELECT state FROM festival_round WHERE cycle=$cycle");
                // Only the Round query has a $cycle placeholder, so LatestRound binds nothing.
                if (kind == FestivalReadKind.Round)
                    c.Parameters.AddWithValue("$cycle", id);
                // When no row matches, ExecuteScalar yields null and the plan returns null.
                // Otherwise the blob is copied before it is returned.
                return (c.ExecuteScalar() as byte[])?.ToArray();
            }
            // Returns only unclaimed rewards for the role that have a grants blob. Rows with NULL
            // grants are left out.
            case FestivalReadKind.PendingRewards: {
                using var c = DbSql.Command(
                    db,
                    tx,
                    "SELECT cycle,source,award,grants FROM festival_reward WHERE role_id=$role AND claimed=0 AND grants IS NOT NULL");
                c.Parameters.AddWithValue("$role", id);
                using var r = c.ExecuteReader();
                var values = new List<FestivalPendingReward>();
                while (r.Read())
                    values.Add(new(r.GetInt64(0), r.GetInt32(1), r.GetInt64(2), (byte[])r.GetValue(3)));
                return values;
            }
        }
        throw new ArgumentOutOfRangeException(nameof(kind));
    }
}

/// <summary>
/// Upserts one round's state blob keyed by cycle, replacing any earlier state for that cycle.
/// </summary>
internal sealed class FestivalRoundWritePlan(long cycle, byte[] state) : DbPlan {
    private readonly byte[] _state = (byte[])state.Clone();
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "festival/round";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("festival_round", cycle, "state")];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) {
        using var c = DbSql.Command(
            db,
            tx,
            "INSERT INTO festival_round(cycle,state) VALUES($cycle,$state) ON CONFLICT(cycle) DO UPDATE SET state=excluded.state");
        c.Parameters.AddWithValue("$cycle", cycle);
        c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}

/// <summary>
/// The primary key is (cycle, role_id, source), so a repeat insert for the same triple is ignored.
/// The first award and grants are kept and Execute returns 0 instead of 1.
/// </summary>
internal sealed class FestivalRewardInsertPlan(long cycle, long role, int source, long award, byte[] grants) : DbPlan {
    private readonly byte[] _grants = (byte[])grants.Clone();
    internal override int Bytes => 128 + _grants.Length;
    internal override string Label => "festival/reward";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [RevisionStore.Role(role, "festival_reward")];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) {
        using var c = DbSql.Command(
            db,
            tx,
            "INSERT OR IGNORE INTO festival_reward(cycle,role_id,source,award,grants) VALUES($cycle,$role,$source,$award,$grants)");
        c.Parameters.AddWithValue("$cycle", cycle);
        c.Parameters.AddWithValue("$role", role);
        c.Parameters.AddWithValue("$source", source);
        c.Parameters.AddWithValue("$award", award);
        c.Parameters.AddWithValue("$grants", _grants);
        return c.ExecuteNonQuery();
    }
}

internal sealed class FinancialMailAppendPlan : DbPlan {
    private readonly long _role;
    private readonly long _utcTicks;
    private readonly string _key;
    private readonly byte[] _letter;
    internal FinancialMailAppendPlan(long role, string key, Game.MailService.Letter letter, long utcTicks) {
        _role = role;
        _key = key;
        _utcTicks = utcTicks;
        // The letter is stored as JSON when the plan is built and parsed again in Execute, so each
        // run works on a fresh Letter object.
        _letter = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(letter);
    }
    /// <summary>
    /// Treats the key as two bytes per character when estimating size.
    /// </summary>
    internal override int Bytes => 128 + _key.Length * 2 + _letter.Length;
    internal override string Label => "mail/financial-append";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [RevisionStore.Role(_role, "mailbox")];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) {
        using var r = DbSql.Command(db, tx, "SELECT mailbox FROM role WHERE id=$role AND deleted_time=0");
        r.Parameters.AddWithValue("$role", _role);
        var m = r.ExecuteScalar();
        // A null scalar means no live role row, either missing or deleted. A row whose mailbox is
        // NULL yields DBNull instead and gets an empty mailbox below.
        if (m is null)
            throw new InvalidOperationException("Invalid auction mail recipient, template or attachment.");
        var mailbox = m is byte[] b ? System.Text.Json.JsonSerializer.Deserialize<Game.MailService.Mailbox>(b) ?? new() : new Game.MailService.Mailbox();
        // A letter with an empty DeliveryKey takes its SourceKey value. SourceKey is then cleared
        // on every letter, so the duplicate check below compares DeliveryKey alone.
        foreach (var old in mailbox.Letters) { if (old.DeliveryKey.Length == 0 && old.SourceKey is { Length: > 0 }) old.DeliveryKey = old.SourceKey!; old.SourceKey = null; }
        // A letter with the same key already in the mailbox makes the append a no-op that returns
        // 0, so delivering the same key twice adds one letter.
        if (mailbox.Letters.Any(x => x.DeliveryKey == _key)) return 0;
        var letter = System.Text.Json.JsonSerializer.Deserialize<Game.MailService.Letter>(_letter)!;
        // Keeps ids strictly increasing while following the clock. For example, NextId 100 with
        // utcTicks 50 gives 101, and NextId 100 with utcTicks 5000 gives 5000.
        mailbox.NextId = Math.Max(mailbox.NextId + 1, _utcTicks);
        // Pads to 18 digits, so 101 becomes "000000000000000101".
        letter.Id = mailbox.NextId.ToString("D18", CultureInfo.InvariantCulture);
        mailbox.Letters.Add(letter);
        using var w = DbSql.Command(db, tx, "UPDATE role SET mailbox=$mailbox WHERE id=$role AND deleted_time=0");
        w.Parameters.AddWithValue("$role", _role);
        w.Parameters.AddWithValue("$mailbox", System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(mailbox));
        // The update must touch exactly one live row. Any other count throws, which lets the
        // caller abort the transaction.
        return w.ExecuteNonQuery() == 1
            ? 1
            : throw new InvalidOperationException("Invalid auction mail recipient, template or attachment.");
    }
}

/// <summary>
/// Argument a is the subject role or group id and b is the second role for pair checks. max and
/// cutoff apply only to RecentTeammates.
/// </summary>
internal sealed class FriendReadPlan(FriendReadKind kind, long a, long b = 0, int max = 100, long cutoff = 0)
    : DbReadPlan {
    internal override int Bytes => 128;
    internal override string Label => "friend/read";
    /// <summary>
    /// The yes/no kinds reuse Ids with a pair filter and report whether any row came back.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) => kind switch {
        FriendReadKind.Friends => Ids(db, tx, "SELECT other FROM friend WHERE owner=$a ORDER BY since", a, b),
        FriendReadKind.Applicants => Ids(db, tx, "SELECT applicant FROM friend_apply WHERE target=$a ORDER BY time", a, b),
        FriendReadKind.Blacklist => Ids(db, tx, "SELECT other FROM blacklist WHERE owner=$a", a, b),
        FriendReadKind.BlacklistedBy => Ids(db, tx, "SELECT owner FROM blacklist WHERE other=$a", a, b),
        FriendReadKind.AreFriends => Ids(db, tx, "SELECT other FROM friend WHERE owner=$a AND other=$b", a, b).Count != 0,
        FriendReadKind.HasApplied => Ids(db, tx, "SELECT applicant FROM friend_apply WHERE target=$a AND applicant=$b", a, b).Count != 0,
        FriendReadKind.Blocks => Ids(db, tx, "SELECT other FROM blacklist WHERE owner=$a AND other=$b", a, b).Count != 0,
        FriendReadKind.Metadata => Metadata(db, tx, a),
        FriendReadKind.Group => Group(db, tx, a),
        FriendReadKind.GroupsFor => GroupsFor(db, tx, a),
        FriendReadKind.Intimacy => Intimacy(db, tx, a, b),
        FriendReadKind.RecentTeammates => Recent(db, tx, a, max, cutoff),
        _ => throw new ArgumentOutOfRangeException(nameof(kind)),
    };
    /// <summary>
    /// Binds both $a and $b for every query and returns the first column of each row as a long, in
    /// the order the SQL gives.
    /// </summary>
    private static List<long> Ids(SqliteConnection db, SqliteTransaction tx, string sql, long a, long b) {
        using var c = DbSql.Command(db, tx, sql);
        c.Parameters.AddWithValue("$a", a);
        c.Parameters.AddWithValue("$b", b);
        var r = new List<long>();
        using var d = c.ExecuteReader();
        while (d.Read()) r.Add(d.GetInt64(0));
        return r;
    }
    /// <summary>
    /// The data blob is null when the role has no metadata row. The role's groups are loaded either
    /// way.
    /// </summary>
    private static (byte[]? Data, IReadOnlyList<FriendStore.ChatGroup> Groups) Metadata(SqliteConnection db, SqliteTransaction tx, long role) {
        using var c = DbSql.Command(db, tx, "SELECT data FROM friend_metadata WHERE role=$role");
        c.Parameters.AddWithValue("$role", role);
        return ((c.ExecuteScalar() as byte[])?.ToArray(), GroupsFor(db, tx, role));
    }
    /// <summary>
    /// Reads the group header first and closes that reader, then lists members ordered by role. It
    /// returns null when no group has this id.
    /// </summary>
    internal static FriendStore.ChatGroup? Group(SqliteConnection db, SqliteTransaction tx, long id) {
        using var c = DbSql.Command(db, tx, "SELECT owner,name,created FROM friend_chat_group WHERE id=$id");
        c.Parameters.AddWithValue("$id", id);
        using var r = c.ExecuteReader();
        if (!r.Read()) return null;
        var owner = r.GetInt64(0);
        var created = r.GetInt64(2);
        var name = r.GetString(1);
        r.Close();
        using var members = DbSql.Command(
            db,
            tx,
            "SELECT role,dnd FROM friend_chat_member WHERE group_id=$id ORDER BY role");
        members.Parameters.AddWithValue("$id", id);
        var values = new List<FriendStore.ChatMember>();
        using var reader = members.ExecuteReader();
        while (reader.Read())
            values.Add(new(reader.GetInt64(0), reader.GetInt64(1) != 0));
        return new(
            id.ToString(), owner, name, created,
            Array.AsReadOnly(values.ToArray()));
    }
    private static IReadOnlyList<FriendStore.ChatGroup> GroupsFor(SqliteConnection db, SqliteTransaction tx, long role) {
        // Loads each group the role belongs to, in group_id order. A membership whose group row is
        // missing makes Group return null and is dropped.
        var ids = Ids(db, tx, "SELECT group_id FROM friend_chat_member WHERE role=$a ORDER BY group_id", role, 0);
        var groups = new List<FriendStore.ChatGroup>();
        groups.AddRange(ids.Select(id => Group(db, tx, id)).Where(x => x is not null).Cast<FriendStore.ChatGroup>());
        return groups.AsReadOnly();
    }
    private static int Intimacy(SqliteConnection db, SqliteTransaction tx, long owner, long other) {
        using var c = DbSql.Command(db, tx, "SELECT intimacy FROM friend WHERE owner=$a AND other=$b");
        c.Parameters.AddWithValue("$a", owner);
        c.Parameters.AddWithValue("$b", other);
        // Returns 0 when the two roles have no friend row.
        return Convert.ToInt32(c.ExecuteScalar() ?? 0);
    }
    /// <summary>
    /// Returns peers seen at or after cutoff, newest first. The result holds at most max entries.
    /// </summary>
    private static IReadOnlyList<long> Recent(SqliteConnection db, SqliteTransaction tx, long role, int max, long cutoff) {
        using var c = DbSql.Command(db, tx, "SELECT other FROM recent_team_peer WHERE owner=$role AND last_seen >= $cutoff ORDER BY last_seen DESC LIMIT $max");
        c.Parameters.AddWithValue("$role", role);
        c.Parameters.AddWithValue("$cutoff", cutoff);
        c.Parameters.AddWithValue("$max", max);
        var values = new List<long>();
        using var r = c.ExecuteReader();
        while (r.Read()) values.Add(r.GetInt64(0));
        return values;
    }
}
