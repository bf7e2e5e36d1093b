/*
 * Declares selector enums that pick which kind of read or write to run for areas such as roles,
 * guilds, auctions, friends, festivals and two-factor setup. None of these enums sets explicit
 * values, so each member's number is its position, counted from zero in declaration order.
 * Reordering members therefore changes their numbers. The row interface at the end lets generic
 * code read, compare and write rows of any implementing type without first holding an instance.
 */
using Microsoft.Data.Sqlite;
using Google.Protobuf;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using System.Collections.Immutable;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace LansaNix.Server.Accounts.Persistence;

internal enum RoleProjectionKind { ForAccount, ById, ByName, Wardrobe }

/// <summary>
/// WrittenCache is the only public selector in this file, so it alone can appear in public
/// signatures outside the assembly.
/// </summary>
public enum WrittenCache { Guild, AdventureGroup, Auction, AuctionPrebuy, AuctionRun, Market }
internal enum GuildReadKind { Market, Guild, ForRole, List, NameExists }
internal enum AdventureGroupReadKind { Group, ForRole, List, NameExists }
internal enum ItemWriteKind { Insert, Update, Delete, ApplyChanges, UpdateBatch, Equipment }
internal enum AuctionReadKind { All, Open, OfType, Settled, Run, Ids, Item, Prebuys, PendingRuns, RunSnapshot, Bonuses, SourceExists }
internal enum FriendReadKind { Friends, Applicants, Blacklist, BlacklistedBy, AreFriends, HasApplied, Blocks, Metadata, Group, GroupsFor, Intimacy, RecentTeammates }
internal enum FriendWriteKind { Apply, RemoveApplication, Link, Unlink, Block, Unblock, SaveMetadata, CreateGroup, RenameGroup, DismissGroup, ChangeMembers, SetDnd, SetIntimacy, RecordTeammates }
internal enum FestivalReadKind { LatestRound, Round, PendingRewards }
internal enum GuildChallengeReadKind { State, Clear, Pending, Occurrence, AllClears }
internal enum MvpReadKind { States, Cooldowns, Counters }
internal enum MvpWriteKind { State, Deadline, Counters }
internal enum RoleIdentityWriteKind { AllocateInstance, Delete, Create, TouchLogin, Position }
internal enum TotpWriteKind { Begin, Enable, Use, UseRecovery, ReplaceRecovery, Disable }
internal enum RealmStateKind { TerritoryWars, TerritoryEscort, GuildLeague }
/// <summary>
/// The static abstract Table and Read let generic code call TSelf.Table and TSelf.Read on the type
/// itself. The self-referencing constraint means Detach returns, and SameFrozen compares, the same
/// row type as the implementer.
/// </summary>
internal interface IRoleObligationRow<TSelf> where TSelf : class, IRoleObligationRow<TSelf>
{
    static abstract RoleObligationTable Table { get; }
    static abstract TSelf Read(SqliteDataReader reader);
    string SourceKey { get; }
    long RoleId { get; }
    object[] Values();
    TSelf Detach();
    bool SameFrozen(TSelf stored);
}
