/*
 * Settles a finished dungeon attempt once. Guild-challenge and Dracula runs clear the room,
 * broadcast a final snapshot and pass control to their owner's own settlement. Ordinary runs
 * freeze the outcome, deliver each loaded member's pending obligation, fire clear and boss
 * callbacks, and queue that member's result packet. Multi-player wins also record first clears and
 * publish auction rows once the room has no pending obligations. Queued result packets go out only
 * after every delivery and the auction work have finished.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using GameData = LansaNix.Server.Data.GameData;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
	/// <summary>Settles a guild challenge, Dracula wedding, or normal dungeon run.</summary>
	public async Task SettleAsync(Attempt attempt, bool won)
	{
		// In the guild and Dracula branches, Settled is set before the first await, so a second
		// call returns here.
		if (attempt.Settled || attempt.Room.Closed) return;
		if (attempt.GuildChallenge is { } guild)
		{
			attempt.Settled = true;
			await _instances.ClearMonstersAsync(attempt.Room, false);
			await BroadcastAsync(attempt, BaseInfo, Snapshot(attempt));
			TrackRun(attempt, LoadedMembers(attempt), int.MaxValue);
			await guild.Owner.SettleAsync(attempt, won);
			return;
		}
		if (attempt.Dracula is { } dracula)
		{
			attempt.Settled = true;
			await _instances.ClearMonstersAsync(attempt.Room, false);
			attempt.SceneActors.Clear();
			attempt.Companions.Clear();
			await BroadcastAsync(attempt, BaseInfo, Snapshot(attempt));
			TrackRun(attempt, LoadedMembers(attempt), int.MaxValue);
			await dracula.Owner.SettleAsync(attempt, won);
			return;
		}
		// A run whose obligations were frozen but never activated counts as lost when the prepared
		// obligations fail to resolve.
		if (attempt.ObligationsFrozen && !attempt.ObligationsActivated
			&& !await ResolvePreparedAsync(attempt)) won = false;
		await FreezeAsync(attempt, won);
		// The frozen outcome replaces the caller's argument from here on.
		won = attempt.FrozenWin;
		attempt.Settled = true;
		var sceneEntry = attempt.Plan.SceneEntry;
		var room = attempt.Room.Id;
		var waveCount = attempt.Plan.Waves.Count;
		// Wave is zero-based, so Wave 2 of 5 waves gives 3 completed, and an index past the last
		// wave clamps to 5.
		var completedWaveCount = Math.Min(attempt.Wave + 1, waveCount);
		LogSettled(_log, sceneEntry, room, won, completedWaveCount, waveCount);

		// Each recipient owns exactly one durable obligation and receives its server-derived
		// rewards once.
		var members = Present(attempt).Where(attempt.Loaded.Contains).Select(s => (s, s.Role.Id)).ToArray();
		// Results are queued rather than sent inside the loop.
		var completions = new List<Func<Task>>();
		// A cleared run leaves its fallen monsters' bodies on the floor.
		await _instances.ClearMonstersAsync(attempt.Room, won);
		attempt.SceneActors.Clear();
		attempt.Companions.Clear();
		var auctionAwards = new List<ItemBaseInfo>();
		foreach (var (session, roleId) in members)
		{
			// Skips a session whose role changed since members were captured.
			if (session.Role?.Id != roleId) continue;
			session.Attack = null;
			// A missing obligation throws and stops settlement for every remaining member.
			var sourceKey = $"dungeon/{_character.RewardRealmId}/{attempt.Room.Id}/{roleId}";
			var row = _obligations.Pending(roleId).SingleOrDefault(o => o.Key == sourceKey)
				?? throw new InvalidOperationException("Frozen dungeon recipient obligation is missing.");
			var success = row.Success;
			var goods = row.Goods;
			var awardedItems = new List<ItemBaseInfo>();
			var newRecord = row.NewRecord;
			var committed = false;
			// A member already in Paid is not delivered again; committed stays false, so they also
			// get no result packet.
			if (!attempt.Paid.Contains(session)) try
			{
				(committed, awardedItems) = await DeliverAsync(session, row);
				if (committed) attempt.Paid.Add(session);
			}
			catch (Exception ex)
			{
				_log.LogError(ex, "Dungeon settlement failed for {Role}, instance {Instance}", roleId, attempt.Room.Id);
				// Whether or not the session is aborted for recovery, a failed delivery sends no
				// result.
				if (session.Owner?.State == Ownership.RoleOwnerState.RecoveryRequired)
				{
					session.CancelPendingCharacterIntents();
					session.AbortForRecovery();
				}
				continue;
			}
			// Do not announce completion until its durable obligation and reward side effects
			// have been acknowledged.
			if (!committed) continue;
			// A failing callback is logged and does not stop the other callbacks or the
			// settlement.
			if (committed && success)
			{
				foreach (var callback in Completed)
					try { await callback(session, (int)attempt.Plan.SceneEntry, goods.Count > 0); }
					catch (Exception ex)
					{
						_log.LogError(ex, "Dungeon clear callback failed for {Role}, instance {Instance}", roleId, attempt.Room.Id);
					}
				if (attempt.Plan.Boss is { } boss)
				{
					// Every captured member is passed, paid or not.
					var loadedMembers = members.Select(m => m.s).ToArray();
					foreach (var callback in MultiBossCleared)
						try { await callback(session, Data.GameData.Int(boss, "_iBoss"), loadedMembers); }
						catch (Exception ex)
						{
							_log.LogError(ex, "Dungeon boss clear callback failed for {Role}, instance {Instance}", roleId, attempt.Room.Id);
						}
				}
			}
			var result = new DungeonResNotify { DungeonEntry = attempt.Plan.SceneEntry, Res = success ? DungeonRes.Success : DungeonRes.Fail };
			if (success)
			{
				// Counts are summed per entry, so goods of entry 7 with counts 2 and 3 report 5.
				foreach (var group in goods.GroupBy(g => g.Entry)) result.Rewards[group.Key] = group.Sum(g => g.Count);
				// Outside multi-player runs, the owned-inventory gain over the starting inventory
				// is reported as loot.
				if (attempt.Plan.Multi is null)
					foreach (var (entry, count) in Inventory(session))
						if (count > attempt.StartingItems[session].GetValueOrDefault(entry))
							result.Rewards[entry] = count - attempt.StartingItems[session].GetValueOrDefault(entry);
			}
			completions.Add(() => session.SendGameAsync(Result, result));
		}
		// Only members paid in this settlement are recorded as first clearers.
		if (won && attempt.Plan.Multi is not null
			&& attempt.Plan.Boss is { } completedBoss)
			RecordFirstClear(attempt, completedBoss, [.. members.Select(m => m.s).Where(m => attempt.Paid.Contains(m))]);
		// Auction rows are grouped by entry and bind type, each group becoming one stack; a
		// failure is logged and settlement continues.
		if (won && attempt.Plan.Multi is not null && _obligations.PendingRoom(attempt.Room.Id).Count == 0)
			try
			{
				await _auctions.MarkDungeonRunReadyAsync(attempt.Room.Id);
				await _auctions.FinalizeDungeonRunAsync(attempt.Room.Id);
				auctionAwards.AddRange(_auctions.DungeonRows(attempt.Room.Id)
					.GroupBy(row => (row.Entry, BindType: row.Bind))
					.Select(group => _character.ItemInfoOf(new InvItem { Entry = group.Key.Entry,
						Stack = group.Count(), BindType = group.Key.BindType })));
			}
			catch (Exception ex) { _log.LogError(ex, "Auction publication deferred after committed dungeon {Instance}", attempt.Room.Id); }
		// Sends run one after another in member order.
		foreach (var send in completions) await send();
	}
}
