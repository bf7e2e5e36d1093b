/*
 * Database plans for social, festival, guild and activity data. One read plan builds a profile
 * snapshot for each role by running other read plans in turn on the same connection and
 * transaction. Each write plan upserts or updates keyed rows, one table or two for pre-donations.
 * Each write plan declares the role or entity revision keys it touches through RoleWrites or
 * EntityWrites.
 */
using System.Collections.Concurrent;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Everything read for one role's profile: the role row, its revision vector, six raw per-role
/// blobs and the guild stamp. It also holds that guild's state when the stamp names a guild.
/// </summary>
internal sealed record ProfileSnapshot(
    Role Role,
    RoleRevisionVector Vector,
    byte[] Wardrobe,
    byte[] PersonalGuild,
    GuildStamp GuildStamp,
    GuildStore.State? Guild,
    byte[] Personal,
    byte[] PersonalUpvotes,
    byte[] Popularity,
    byte[] SocialOutfit);

internal sealed class ProfileSnapshotReadPlan(IEnumerable<long> roles) : DbReadPlan<Dictionary<long, ProfileSnapshot?>>
{
    /// <summary>
    /// Duplicate ids are dropped, so each role is read once and appears once as a key. For example,
    /// input 5,5,9 reads roles 5 and 9.
    /// </summary>
    private readonly long[] _roles = roles.Distinct().ToArray();
    internal override int Bytes => 128 + _roles.Length * sizeof(long);
    internal override string Label => "social/profile-snapshot";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Guild stamps for all requested roles are fetched up front in one plan. The loop below
        // indexes this dictionary directly, so stamps[roleId] throws if that plan returned no
        // entry for a role that exists and is not deleted.
        Dictionary<long, GuildStamp> stamps = (Dictionary<long, GuildStamp>)new GuildStampReadPlan(_roles).Execute(db, tx);
        Dictionary<long, ProfileSnapshot?> profiles = [];
        foreach (long roleId in _roles)
        {
            Role? role = ((List<Role>)new RoleProjectionRead(RoleProjectionKind.ById, null, roleId).Execute(db, tx)).FirstOrDefault();
            // A missing role maps to null rather than being left out, so every requested id is a
            // key in the result.
            if (role is null)
                profiles[roleId] = null;
            else
            {
                RoleRevisionVector vector = (RoleRevisionVector)new RoleRevisionReadPlan(roleId).Execute(db, tx);
                // A role whose revision vector is marked deleted is also reported as null, even
                // though its role row was found.
                if (vector.Deleted)
                    profiles[roleId] = null;
                else
                {
                    GuildStamp stamp = stamps[roleId];
                    // A stamp id of 0 means no guild, so no guild read is made and Guild stays
                    // null.
                    GuildStore.State? guild = stamp.Id == 0 ? null :
                        (GuildStore.State)new GuildReadPlan(GuildReadKind.Guild, stamp.Id, "").Execute(db, tx);
                    // The blob reads follow the record's parameter order, and each is a separate
                    // query on the same transaction.
                    profiles[roleId] = new ProfileSnapshot(role, vector,
                        (byte[])new RoleBlobReadPlan(roleId, "wardrobe").Execute(db, tx),
                        (byte[])new RoleBlobReadPlan(roleId, "guild_info").Execute(db, tx), stamp, guild,
                        (byte[])new RoleBlobReadPlan(roleId, "personal").Execute(db, tx),
                        (byte[])new RoleBlobReadPlan(roleId, "personal_upvote").Execute(db, tx),
                        (byte[])new RoleBlobReadPlan(roleId, "popularity").Execute(db, tx),
                        (byte[])new RoleBlobReadPlan(roleId, "social_outfit").Execute(db, tx));
                }
            }
        }
        return profiles;
    }
}

/// <summary>
/// Marks a single festival reward, identified by cycle, role and source, as claimed.
/// </summary>
internal sealed class FestivalClaimPlan(long cycle, long role, long source) : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "festival/claim";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [RevisionStore.Role(role, "festival_reward")];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx, "UPDATE festival_reward SET claimed=1 WHERE cycle=$c AND role_id=$r AND source=$s AND claimed=0");
        c.Parameters.AddWithValue("$c", cycle); c.Parameters.AddWithValue("$r", role); c.Parameters.AddWithValue("$s", source);
        // The claimed=0 condition makes the claim one-shot. A second claim, or a reward row that
        // does not exist, changes zero rows and throws instead of reporting success.
        if (c.ExecuteNonQuery() != 1) throw new InvalidOperationException("Festival reward was already settled.");
        return true;
    }
}

/// <summary>
/// Upserts a guild's campfire blob keyed by guild id, cloning the state at construction and
/// returning the affected row count.
/// </summary>
internal sealed class GuildCampfireStatePlan(long guild, byte[] state) : DbPlan
{
    private readonly long _guild = guild;
    private readonly byte[] _state = (byte[])state.Clone();
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "guild_campfire/save";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("guild_campfire", _guild, "state")];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx,
            "INSERT INTO guild_campfire(guild_id,state) VALUES($guild,$state) ON CONFLICT(guild_id) DO UPDATE SET state=excluded.state");
        c.Parameters.AddWithValue("$guild", _guild);
        c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}

/// <summary>
/// Upserts one blob per activity and cycle start. The revision entity id joins the two values, so
/// activity 12 with cycle 300 gives "12:300".
/// </summary>
internal sealed class ActivityEveGlobalPlan(long activity, long cycle, byte[] blob) : DbPlan
{
    private readonly long _activity = activity, _cycle = cycle;
    private readonly byte[] _blob = (byte[])blob.Clone();
    internal override int Bytes => 128 + _blob.Length;
    internal override string Label => "activity/eve-global";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("activity_eve_global", $"{_activity}:{_cycle}", "state")];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx, """
INSERT INTO activity_eve_global(activity_id,cycle_start,blob) VALUES($activity,$cycle,$blob)
ON CONFLICT(activity_id,cycle_start) DO UPDATE SET blob=excluded.blob
""");
        c.Parameters.AddWithValue("$activity", _activity);
        c.Parameters.AddWithValue("$cycle", _cycle);
        c.Parameters.AddWithValue("$blob", _blob);
        return c.ExecuteNonQuery();
    }
}

/// <summary>
/// Adds one donation to running totals: an area score per activity and cycle, and a donated amount
/// per area, day and role.
/// </summary>
internal sealed class ActivityPreDonationPlan(
    long activity, long cycle, long area, long day, long role, long score, long amount) : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "activity/pre-donation";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
        [RevisionStore.Role(role, "activity_donation")];
    /// <summary>
    /// Both upserts add to the stored value instead of replacing it. Sending score 10 twice for the
    /// same activity, cycle and area raises that area's score by 20, and amounts accumulate the
    /// same way per day and role.
    /// </summary>
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx, """
INSERT INTO activity_pre_progress(activity_id,cycle_start,area,score)
VALUES($activity,$cycle,$area,$score)
ON CONFLICT(activity_id,cycle_start,area) DO UPDATE SET score=score+excluded.score;
INSERT INTO activity_pre_donation_area(activity_id,cycle_start,area,day,role_id,amount)
VALUES($activity,$cycle,$area,$day,$role,$amount)
ON CONFLICT(activity_id,cycle_start,area,day,role_id) DO UPDATE SET amount=amount+excluded.amount
""");
        c.Parameters.AddWithValue("$activity", activity);
        c.Parameters.AddWithValue("$cycle", cycle);
        c.Parameters.AddWithValue("$area", area);
        c.Parameters.AddWithValue("$day", day);
        c.Parameters.AddWithValue("$role", role);
        c.Parameters.AddWithValue("$score", score);
        c.Parameters.AddWithValue("$amount", amount);
        return c.ExecuteNonQuery();
    }
}

/// <summary>
/// Stores a guild challenge clear as JSON alongside indexed columns for guild, season, cycle,
/// difficulty and pending status.
/// </summary>
internal sealed class GuildChallengeClearPlan(LansaNix.Server.Game.GuildChallengeService.Clear clear) : DbPlan
{
    private readonly string _id = clear.Id;
    private readonly long _guild = clear.Guild;
    private readonly long _cycle = clear.Cycle;
    private readonly int _season = clear.Season;
    private readonly int _difficulty = clear.Difficulty;
    /// <summary>
    /// A clear is pending while its auction is unpublished or fewer personal rewards are delivered
    /// than exist. For example, 3 of 4 delivered stays pending even after the auction is published.
    /// </summary>
    private readonly bool _pending = !clear.AuctionPublished || clear.Delivered.Count < clear.Personal.Count;
    /// <summary>
    /// The JSON is captured at construction, so changes made to the clear object afterwards do not
    /// reach the stored state.
    /// </summary>
    private readonly byte[] _state = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(clear);
    internal override int Bytes => 128 + _id.Length * sizeof(char) + _state.Length;
    internal override string Label => "guild_challenge/clear";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("guild_challenge_clear", _id, "state")];
    /// <summary>
    /// On conflict only pending and state are replaced, so guild, season, cycle and difficulty keep
    /// the values from the first insert.
    /// </summary>
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand c = DbSql.Command(db, tx, """
INSERT INTO guild_challenge_clear(id,guild_id,season,cycle,difficulty,pending,state)
VALUES($id,$guild,$season,$cycle,$difficulty,$pending,$state)
ON CONFLICT(id) DO UPDATE SET pending=excluded.pending,state=excluded.state
""");
        c.Parameters.AddWithValue("$id", _id);
        c.Parameters.AddWithValue("$guild", _guild);
        c.Parameters.AddWithValue("$season", _season);
        c.Parameters.AddWithValue("$cycle", _cycle);
        c.Parameters.AddWithValue("$difficulty", _difficulty);
        c.Parameters.AddWithValue("$pending", _pending);
        c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}
