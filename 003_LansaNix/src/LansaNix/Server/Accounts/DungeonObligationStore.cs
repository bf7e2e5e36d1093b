/*
 * Keeps dungeon reward obligations in the account database by handing plan objects to
 * AccountStore. Freezing and cancelling go through its asynchronous writes, and lookups go through
 * its sync or async reads. Activation and completion are not written on their own: they are added
 * to a RoleItemPlanBuilder the caller already holds, so they commit with that caller's other
 * changes. DungeonRewardObligation carries one reward's outcome, timing, record flag, state bytes
 * and goods.
 */
using System.Collections.Generic;
using LansaNix.Server.Accounts.Persistence;
using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using System.Text.Json;
using System.Text.Json.Serialization;
using LansaNix.Server.Economy;


using System.Threading.Tasks;
namespace LansaNix.Server.Accounts;

/// <summary>Durable dungeon rewards whose inventory changes are settled elsewhere.</summary>
public sealed class DungeonObligationStore(AccountStore accounts)
{
    /// <summary>
    /// The whole list goes into a single plan, handed to the store's asynchronous write.
    /// </summary>
    public Task FreezeAsync(IReadOnlyList<DungeonRewardObligation> obligations) =>
        accounts.WriteAsync(new DungeonObligationFreezePlan(obligations));

    /// <summary>
    /// Looks up by role, passing zero for the room and false for frozen.
    /// </summary>
    public IReadOnlyList<DungeonRewardObligation> Pending(long role) => accounts.ReadSync(
        new DungeonObligationReadPlan(role, 0, false));

    /// <summary>
    /// The same query as Pending, through the store's asynchronous read.
    /// </summary>
    public async Task<IReadOnlyList<DungeonRewardObligation>> PendingAsync(long role) =>
        await accounts.ReadAsync(new DungeonObligationReadPlan(role, 0, false));

    /// <summary>
    /// The mirror of Pending: zero for the role, the room filled in, still not frozen.
    /// </summary>
    public IReadOnlyList<DungeonRewardObligation> PendingRoom(long room) => accounts.ReadSync(
        new DungeonObligationReadPlan(0, room, false));

    /// <summary>The room's frozen obligations.</summary>
    public IReadOnlyList<DungeonRewardObligation> FrozenRoom(long room) => accounts.ReadSync(
        new DungeonObligationReadPlan(0, room, true));

    /// <summary>Whether the room's obligations were activated.</summary>
    public bool IsActivated(long room) => accounts.ReadSync(new DungeonObligationActivatedReadPlan(room));

    /// <summary>Removes the room's prepared obligations.</summary>
    public Task<int> CancelPreparedAsync(long room) =>
        accounts.WriteAsync(new DungeonObligationCancelPreparedPlan(room));

    /// <summary>Rides the caller's transaction.</summary>
    internal void EnlistActivate(long room, string killSourceKey, RoleItemPlanBuilder transaction) =>
        transaction.Add(new DungeonObligationActivatePlan(room, killSourceKey));

    /// <summary>Rides the caller's transaction.</summary>
    internal void EnlistComplete(string key, RoleItemPlanBuilder transaction) =>
        transaction.Add(new DungeonObligationCompletePlan(key));
}

/// <summary>Grants and personal-best changes not yet folded into the role's inventory image.</summary>
public sealed class DungeonRewardObligation
{
    /// <summary>
    /// The value EnlistComplete is given to mark this obligation done.
    /// </summary>
    public required string Key { get; init; }
    public required long RoleId { get; init; }
    public required long RoomId { get; init; }
    public required long SceneEntry { get; init; }
    public required bool Success { get; init; }
    public required long DurationMs { get; init; }
    public required bool NewRecord { get; init; }
    /// <summary>
    /// Raw bytes for the state before and after this reward.
    /// </summary>
    public required byte[] BaseState { get; init; }
    public required byte[] NextState { get; init; }
    public required List<DungeonRewardGood> Goods { get; init; }
    public required long GuildId { get; init; }
    public required int AuctionSourceType { get; init; }
    public required int PlayBook { get; init; }
    public required Dictionary<int, long> AuctionTiers { get; init; }
    public required bool RequiresKill { get; init; }
    /// <summary>
    /// Read together with RequiresKill; EnlistActivate is given a kill source key alongside the
    /// room.
    /// </summary>
    public required string KillSourceKey { get; init; }
}

/// <summary>
/// One granted line: an entry, a count, a bind value and its economy asset kind.
/// </summary>
public readonly record struct DungeonRewardGood(int Entry, int Count, int Bind,
    EconomyAssetKind Kind);
