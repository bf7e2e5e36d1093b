/*
 * Enforces optimistic revision checks for a DbPlan and then advances those revisions, all within
 * one SQLite transaction. Check confirms that every pinned role still has its captured lifecycle
 * epoch and is not deleted. It also confirms that every declared role or entity write still
 * matches its captured revision, and it reads fresh revisions for entity delta keys. Bump then
 * increments each mutated key with a compare-and-set and expects exactly one row per key. A
 * mismatch at any step throws OwnerRevisionConflictException.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Complete revision families. A changed part replaces the belief about that
/// family only; the remaining parts retain their own revision expectation.
/// </summary>
internal static class RevisionStore
{
    /// <summary>
    /// Matches the literal kind='role' used in the SQL below, so role rows and entity rows share
    /// the owner_revision table.
    /// </summary>
    internal const string Kind = "role";

    internal const string Progress= "progress";
    internal const string Inventory= "inventory";
    /// <summary>
    /// The stored part name is "public_position", not the constant's name, so rows must be looked
    /// up by the value.
    /// </summary>
    internal const string Position= "public_position";
    internal const string Identity= "identity";
    internal const string FriendMetadata= "friend_metadata";
    internal const string FriendRelation= "friend_relation";
    internal const string AuctionOrder= "auction_order";
    internal const string AuctionBonus= "auction_bonus";
    internal const string GuildMembership= "guild_membership";
    internal const string FestivalReward= "festival_reward";
    internal const string ActivityDonation= "activity_donation";
    internal const string MvpCounter= "mvp_counter";

    /// <summary>
    /// Lists twelve role part names in addition to the "daily" and "tasks" literals that the daily
    /// plans use.
    /// </summary>
    internal static readonly string[] AdditionalParts= new[]{
        Progress,Inventory,Position,Identity,FriendMetadata,FriendRelation,
        AuctionOrder,AuctionBonus,GuildMembership,FestivalReward,
        ActivityDonation,MvpCounter
    };

    internal static RoleRevisionKey Role(long id,string part)=>new(id,part);
    /// <summary>
    /// The id is formatted with the invariant culture so that keys are stable across locales; for
    /// example, Entity(k, 42) gives id "42" and the default part "state".
    /// </summary>
    internal static OwnerRevisionKey Entity(string kind,object id,string part="state")=>
        new(kind,Convert.ToString(id,CultureInfo.InvariantCulture)!,part);

    internal static IReadOnlyDictionary<OwnerRevisionKey,OwnerRevisionValue> Check(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx,
        DbPlan plan)
    {
        var refreshed= new Dictionary<OwnerRevisionKey,OwnerRevisionValue>();
        var roleWrites= plan.RoleWrites.Distinct().ToArray();
        // Every role that is written is also pinned, so its lifecycle epoch is checked even when
        // the plan lists it only in RoleWrites.
        var rolePins= plan.RolePins.Concat(roleWrites.Select(key=>key.RoleId)).Distinct().ToArray();
        if(rolePins.Length!=0){
            var expected= plan.ExpectedRevisions
                ?? throw new InvalidOperationException("Uncaptured role lifecycle: "+plan.Label);
            // A role fails if no vector was captured for it or if the vector was already marked
            // deleted, before the database is queried. It also fails if the live lifecycle row has
            // a different epoch or deleted is no longer 0.
            foreach(long role in rolePins){
                if(!expected.TryGetValue(role,out var vector)||vector.Deleted)
                    throw new OwnerRevisionConflictException();
                using var command= DbSql.Command(db,tx,
                    "SELECT 1 FROM role_lifecycle WHERE role_id=$role AND epoch=$epoch AND deleted=0");
                command.Parameters.AddWithValue("$role",role);
                command.Parameters.AddWithValue("$epoch",vector.Epoch);
                if(command.ExecuteScalar()==null)throw new OwnerRevisionConflictException();
            }
            // Each write needs an owner_revision row holding exactly the captured revision; a
            // missing row counts as a conflict.
            foreach(var key in roleWrites){
                using var command= DbSql.Command(db,tx,
                    "SELECT 1 FROM owner_revision WHERE kind='role' AND id=$role AND part=$part AND revision=$revision");
                command.Parameters.AddWithValue("$role",key.RoleId);
                command.Parameters.AddWithValue("$part",key.Part);
                command.Parameters.AddWithValue("$revision",expected[key.RoleId].Revision(key.Part));
                if(command.ExecuteScalar()==null)throw new OwnerRevisionConflictException();
            }
        }
        var entityWrites= plan.EntityWrites.Distinct().ToArray();
        if(entityWrites.Length!=0){
            var expected= plan.ExpectedEntities
                ?? throw new InvalidOperationException("Uncaptured entity revisions: "+plan.Label);
            foreach(var key in entityWrites){
                if(!expected.TryGetValue(key,out var proof))
                    throw new InvalidOperationException($"Missing entity expectation for {key}.");
                using var command= DbSql.Command(db,tx,
                    "SELECT revision FROM owner_revision WHERE kind=$kind AND id=$id AND part=$part");
                command.Parameters.AddWithValue("$kind",key.Kind);
                command.Parameters.AddWithValue("$id",key.Id);
                command.Parameters.AddWithValue("$part",key.Part);
                object? found= command.ExecuteScalar();
                // If the captured proof said the row was absent, any row found now is a conflict.
                // Otherwise the row must exist with the same long value. For example, a captured
                // revision of 3 against a stored value of 4 throws.
                if(!proof.Exists? found!=null: found is not long current||current!=proof.Revision)
                    throw new OwnerRevisionConflictException();
            }
        }
        // Delta keys that are not also full entity writes carry no captured expectation, so their
        // current revision is read here. Bump uses these values as the compare-and-set base.
        foreach(var key in plan.EntityDeltaWrites.Distinct().Except(entityWrites)){
            refreshed.Add(key,(OwnerRevisionValue)new OwnerRevisionReadPlan(key).Execute(db,tx));
        }
        return refreshed;
    }

    internal static void Bump(Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx,
        DbPlan plan,
        object? result,
        IReadOnlyDictionary<OwnerRevisionKey,OwnerRevisionValue> deltaRevisions)
    {
        // The update matches only the captured revision. With a captured value of 4, the row
        // becomes 5, but if another writer already moved it to 5, zero rows change and this
        // throws.
        foreach(var key in plan.MutatedRoleWrites(result).Distinct()){
            var expected= plan.ExpectedRevisions![key.RoleId];
            using var command= DbSql.Command(db,tx,
                """
                UPDATE owner_revision SET revision=revision+1
                WHERE kind='role' AND id=$role AND part=$part AND revision=$revision
                """);
            command.Parameters.AddWithValue("$role",key.RoleId);
            command.Parameters.AddWithValue("$part",key.Part);
            command.Parameters.AddWithValue("$revision",expected.Revision(key.Part));
            if(command.ExecuteNonQuery()!=1)throw new OwnerRevisionConflictException();
        }
        foreach(var key in plan.MutatedEntityWrites(result)
            .Concat(plan.MutatedEntityDeltaWrites(result)).Distinct()){
            // A captured expectation takes priority. Otherwise the key must be in the map that
            // Check returned, or the dictionary lookup throws.
            OwnerRevisionValue expected= plan.ExpectedEntities is not null
                && plan.ExpectedEntities.TryGetValue(key,out var captured)
                    ? captured
                    : deltaRevisions[key];
            // An absent key is created at revision 1. A concurrent insert of the same key would
            // then make this statement fail or affect no row rather than silently succeed.
            using var command= DbSql.Command(db,tx,!expected.Exists
                ? "INSERT INTO owner_revision(kind,id,part,revision) VALUES($kind,$id,$part,1)"
                : """
                UPDATE owner_revision SET revision=revision+1
                WHERE kind=$kind AND id=$id AND part=$part AND revision=$revision
                """);
            command.Parameters.AddWithValue("$kind",key.Kind);
            command.Parameters.AddWithValue("$id",key.Id);
            command.Parameters.AddWithValue("$part",key.Part);
            if(expected.Exists)command.Parameters.AddWithValue("$revision",expected.Revision);
            if(command.ExecuteNonQuery()!=1)throw new OwnerRevisionConflictException();
        }
    }
}
