/*
 * Handles equipment and item economy requests: strengthening, refining, crafting, combining,
 * dismantling, decompose locks and auto-decompose settings. Each handler takes the session's
 * character lock, checks the request against config tables, and builds the next state on copies.
 * It then pays and persists through one exchange or transaction whose committed callback swaps the
 * copy into the session, so a failed payment leaves session state untouched. Refine and craft also
 * hold a whole-role ownership reservation and run their completion hooks only after the character
 * lock is released. The constructor hands AutoReturns to CharacterService, which reuses the
 * dismantle return rules for automatic decomposition.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class EquipmentService
{
	/// <summary>
	/// Message ids used as the first argument of SendGameAsync for each handler's response.
	/// </summary>
	public const uint ItemCombine = 31326; public const uint ItemDecompose = 31327;
	public const uint Strengthen = 31404; public const uint Refine = 31405;
	public const uint Craft = 31409;
	/// <summary>
	/// FunctionCraft and FunctionDecompose are function ids checked with FunctionService.IsOpen;
	/// ItemTypeEquip is the ItemConfig _iType that makes Returns look for equipment-specific return
	/// rows.
	/// </summary>
	const int MaxStrengthenBatch = 5, FunctionCraft = 43, ItemTypeEquip = 5;
	/// <summary>
	/// Quality thresholds for crafting pity counters; a drawn quality at or above a threshold
	/// resets that counter.
	/// </summary>
	const int QualityOrange = 5, QualityRed = 6;
	readonly GameData _data;
	readonly CharacterService _character;
	readonly FunctionService _functions;
	readonly ItemStore _items;
	readonly RoleStore _roles;
	readonly ILogger<EquipmentService> _log;
	public const uint ItemAutoDecomposeSetting = 31328, ItemLockDecompose = 31329, ItemAutoDecomposeNotice = 31330;
	const int FunctionDecompose = 2602;
	/// <summary>Completion hooks keep task/season semantics in their services without making this pay-rule exchange know them.</summary>
	public List<Func<GameSession, int, int, int, Task>> Crafted { get; } = [];
	/// <summary>
	/// Subscribers run after a paid refine, success or failure, outside the character lock but
	/// still inside the ownership reservation.
	/// </summary>
	public List<Func<GameSession, Task>> Refined { get; } = [];
	/// <summary>
	/// Randomness is injectable: RefineRoll(10000) must return 0..9999 and CraftRoll(total)
	/// 0..total-1, matching the Random.Shared defaults.
	/// </summary>
	internal Func<int, int> RefineRoll { get; set; } = Random.Shared.Next;
	internal Func<long, long> CraftRoll { get; set; } = Random.Shared.NextInt64;

	public EquipmentService(GameData data, CharacterService character,
		FunctionService functions, ItemStore items, RoleStore roles, ILogger<EquipmentService> log)
	{
		_data = data;
		_character = character;
		_functions = functions;
		_items = items;
		_roles = roles;
		_log = log;
		// Registers the auto-decompose rule so CharacterService can ask this service what an item
		// would return without knowing the config tables.
		character.AutoDecomposeReturns = AutoReturns;
	}

	public async Task StrengthenAsync(GameSession session, StrengthenEquipmentReq req)
	{
		using var gate = await CharacterService.Lock(session);
		var grid = (int)req.EquipPos;
		// A request of 0 still strengthens once and 9 is capped at 5; from level 3 a request of 9
		// checks and charges levels 4 through 8.
		var steps = Math.Clamp(req.StrengthenNum, 1, MaxStrengthenBatch);
		var levels = session.EquipLevels;
		var level = levels.Strength.GetValueOrDefault(grid);
		var cost = new List<(int Entry, long Count)>();
		Fail? error = null;
		// Every level in the batch must exist and be unlocked by the character's base level,
		// otherwise nothing is charged; the costs of all levels are summed into one payment.
		for (var next = level + 1; next <= level + steps && error is null; next++)
			if (_character.StrengthenRow(grid, next) is not { } row) error = new(668, $"no level {next}");
			else if (GameData.Int(row, "_iLev") > session.Progress.Level)
				error = new(668, $"level {next} needs base {GameData.Int(row, "_iLev")}");
			else cost.AddRange(Pairs(row, "_kDeplete"));
		// Levels are copied so the session only sees the new strength level if the exchange
		// commits.
		var nextLevels = error is null ? CopyLevels(levels) : null;
		if (nextLevels is not null) nextLevels.Strength[grid] = level + steps;
		// A null exchange result means the cost could not be paid; the persisted blob and economy
		// record are then discarded with it.
		if (error is null && await _character.ExchangeLockedAsync(session, cost, [], persist: tx =>
		{
			tx.RoleBlob(session.Role.Id, "equip_levels", JsonSerializer.SerializeToUtf8Bytes(nextLevels));
			tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-strengthen", cost, [], new { grid, level, target = level + steps, steps }));
		}, committed: () => session.EquipLevels = nextLevels!) is null) error = new(669, "payment short");
		_log.LogInformation("{Name} strengthens grid {Grid} +{Steps} from {Level}: {Result}", session.Role.Name, grid, steps, level, error?.Why ?? "ok");
		// The response carries the reached level on success and the unchanged level on any error.
		if (error is null) level += steps;
		await session.SendGameAsync(Strengthen, new StrengthenEquipmentRsp { Result = error?.Code ?? 0, EquipPos = req.EquipPos, StrengthenLv = level, StrengthenEffectLv = _character.Resonance(session, "StrengthenEffectTable") }); await AfterUpgradeAsync(session, error is null);
	}

	public async Task RefineAsync(GameSession session, RefineEquipmentReq req)
	{
		// The whole-role reservation is entered before the character lock and released after it,
		// so the Refined hooks still run under the reservation.
		using var owner = session.Owners is null ? null : await session.Owners.EnterAsync("equipment/refine",
			ReservationKey.Role(session.Role.Id, "WholeRole"));
		bool success, paid; EquipLevels nextLevels; List<(int Entry, long Count)> cost;
		int grid, level;
		using (await CharacterService.Lock(session))
		{ grid = (int)req.EquipPos;
		var levels = session.EquipLevels;
		level = levels.Refine.GetValueOrDefault(grid);
		var luck = levels.Luck.GetValueOrDefault(grid);
		var row = _character.RefineRow(grid, level + 1);
		// The row for the next level both gates the attempt (missing row means max level) and
		// supplies cost, blessings and odds.
		Fail? error = row is null ? new Fail(670, "max level") : GameData.Int(row.Value, "_iLev") > session.Progress.Level ? new Fail(670, "base level") : null;
		var protect = false; long bonus = 0; cost = [];
		// A minor blessing row is [entry, count]; a major one is [entry, count, bonus]; each
		// offered blessing must match one of them exactly, and the matched items are charged on
		// top of the base cost.
		if (error is null) { cost.AddRange(Pairs(row!.Value, "_kDeplete")); var minor = Flat(row.Value, "_kBlessingDeplete01"); var major = Flat(row.Value, "_kBlessingDeplete02");
			foreach (var blessing in req.ExtraItems)
			{
				if (minor.Length >= 2 && blessing.ItemEntry == minor[0] && blessing.ItemCount == minor[1]) protect = true;
				else if (major.Length >= 3 && blessing.ItemEntry == major[0] && blessing.ItemCount == major[1]) { protect = true; bonus = major[2]; }
				else { error = new Fail(670, $"blessing {blessing.ItemEntry}x{blessing.ItemCount} not for this level"); break; }
				cost.Add((blessing.ItemEntry, blessing.ItemCount));
			} }
		success = false;
		var successRoll = -1; var demoteRoll = -1; nextLevels = CopyLevels(levels);
		if (error is null)
		{
			// Chance is out of 10000: with _iSuccess 6000, luck 500 and a major bonus 1000, a roll
			// of 7499 succeeds and 7500 fails.
			var successChance = GameData.Int(row!.Value, "_iSuccess") + luck + bonus;
			successRoll = RefineRoll(10000); success = successRoll < successChance;
			// Success moves up one level and clears the accumulated luck for this grid.
			if (success) { nextLevels.Refine[grid] = level + 1; nextLevels.Luck.Remove(grid); }
			else if (level != 0)
			{
				// Failure at level 0, or at a level whose own row has a nonzero _iSafeLev, changes
				// nothing; otherwise luck grows by the failed row's _iSuccessNum and an
				// unprotected attempt may also drop a level.
				if (_character.RefineRow(grid, level) is not { } previous || GameData.Int(previous, "_iSafeLev") == 0)
				{
					nextLevels.Luck[grid] = luck + (int)GameData.Int(row.Value, "_iSuccessNum");
					if (!protect)
					{
						demoteRoll = RefineRoll(10000);
						if (demoteRoll < GameData.Int(row.Value, "_iDemote")) nextLevels.Refine[grid] = level - 1;
					}
				}
			}
			// The cost is charged whether the roll succeeded or not; the blob and the economy
			// record, including both rolls, are written only if payment succeeds.
			paid = await _character.ExchangeLockedAsync(session, cost, [], persist: tx =>
			{
				tx.RoleBlob(session.Role.Id, "equip_levels", JsonSerializer.SerializeToUtf8Bytes(nextLevels));
				tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-refine", cost, [], new { grid, level, luck, refine = nextLevels.Refine.GetValueOrDefault(grid), nextLuck = nextLevels.Luck.GetValueOrDefault(grid), success, successRoll, demoteRoll, protect, bonus }));
			}, committed: () => session.EquipLevels = nextLevels) is not null;
			if (!paid) error = new(671, "payment short");
		}
		// Re-read after the exchange so the log and response show the committed levels, or the old
		// ones when payment failed.
		levels = session.EquipLevels;
		_log.LogInformation("{Name} refines grid {Grid} +{Level}: {Result}", session.Role.Name, grid, level, error?.Why ?? (success ? "success" : $"failed, now +{levels.Refine.GetValueOrDefault(grid)}"));
		// RefineLv is the session's refine level for this grid on success or error, and 0 on a
		// paid failure; a paid failure is followed by SendFullLevelsAsync.
		await session.SendGameAsync(Refine, new RefineEquipmentRsp { Result = error?.Code ?? 0, EquipPos = req.EquipPos, RefineLv = error is not null || success ? levels.Refine.GetValueOrDefault(grid) : 0, RefineEffectLv = _character.Resonance(session, "RefiningEffectTable"), RefineLuckyAdd = levels.Luck.GetValueOrDefault(grid) });
		if (error is null && !success) await SendFullLevelsAsync(session);
		await AfterUpgradeAsync(session, error is null);
		// From here paid means a refine was charged, which decides whether the hooks run after the
		// lock is released.
		paid = error is null; }
		if (paid) foreach (var hook in Refined) await hook(session);
	}

	async Task SendFullLevelsAsync(GameSession session)
	{
		// Removes 5007 from session.Synced before raising the non-incremental level change.
		session.Synced.Remove(5007u);
		await _character.EquipLevelsChangedAsync(session, false);
	}

	async Task AfterUpgradeAsync(GameSession session, bool paid)
	{
		// Rejected or unpaid upgrades send only the response; paid ones refresh items before
		// levels.
		if (!paid) return;
		await _character.ItemsChangedAsync(session, false);
		await _character.EquipLevelsChangedAsync(session, false);
	}

	/// <summary>
	/// Returns null and changes nothing if any grid lacks a row for the target level or the level
	/// is negative; level 0 needs no row and resets the grid.
	/// </summary>
	internal async Task<string?> GmSetLevelAsync(GameSession session, IReadOnlyList<int> grids, int level, bool refine)
	{
		using var gate = await CharacterService.Lock(session);
		foreach (var g in grids)
			if (level < 0 || level > 0 && (refine ? _character.RefineRow(g, level) : _character.StrengthenRow(g, level)) is null) return null;
		var next = CopyLevels(session.EquipLevels);
		// Setting a refine level also discards that grid's luck, as a successful refine does.
		foreach (var g in grids) { (refine ? next.Refine : next.Strength)[g] = level; if (refine) next.Luck.Remove(g); }
		// This path assigns the session value directly; it writes no role blob and no economy
		// record.
		session.EquipLevels = next;
		await SendFullLevelsAsync(session); return $"{(refine ? "Refine" : "Strengthen")} +{level} on grids {string.Join(',', grids)}.";
	}

	/// <summary>
	/// New dictionaries for all three maps, so edits to the copy never reach the session's current
	/// levels.
	/// </summary>
	static EquipLevels CopyLevels(EquipLevels source) => new()
	{ Strength = new(source.Strength), Refine = new(source.Refine), Luck = new(source.Luck) };

	public async Task CraftAsync(GameSession session, EquipCraftReq req)
	{
		using var owner = session.Owners is null ? null : await session.Owners.EnterAsync(
			"equipment/craft",
			ReservationKey.Role(session.Role.Id, "WholeRole"));
		LansaNix.Server.Accounts.InvItem? made;
		using (await CharacterService.Lock(session))
		{
			// FirstOrDefault on JsonElement yields a default element whose ValueKind is Undefined,
			// which the next line treats as no recipe.
			var recipe = _data.Table("EquipCraftConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iRank") == req.Rank && GameData.Int(r, "_iEquipType") == req.Subtype);
			Fail? error = recipe.ValueKind != JsonValueKind.Object ? new Fail(661, "no recipe") : _functions.IsOpen(session, FunctionCraft) ? null : new Fail(28, "craft closed");
			made = null;
			if (error is null)
			{
				// _kQualityEquipID maps quality to item entry; each output gets its weight from
				// EquipCraftQualityConfig for this rank and quality.
				var outputs = Pairs(recipe, "_kQualityEquipID").Select(o => (Quality: o.Entry, Entry: (int)o.Count, Weight: WeightOf(req.Rank, o.Entry))).ToList();
				var recipeId = (int)GameData.Int(recipe, "_iID");
				var counter = session.EquipmentPlans.CraftInfo.TryGetValue(recipeId, out var current) ? current.Clone() : new DBEquipCraftInfo { Rank = req.Rank, EquipType = req.Subtype };
				var orangeMax = GameData.Int(recipe, "_iOrangeGuarantee");
				var redMax = GameData.Int(recipe, "_iRedGuarantee");
				var redEligible = redMax > 0 && outputs.Any(o => o.Quality >= QualityRed);
				var orangeEligible = orangeMax > 0 && outputs.Any(o => o.Quality >= QualityOrange);
				// Pity fires on the craft that would reach the limit: with _iRedGuarantee 50 and a
				// counter of 49, this craft may only draw quality 6 or higher. Red takes
				// precedence over orange.
				var redDue = redEligible && counter.RedGuarantee + 1 >= redMax;
				var orangeDue = orangeEligible && counter.OrangeGuarantee + 1 >= orangeMax;
				var floor = redDue ? QualityRed : orangeDue ? QualityOrange : 0;
				var eligible = outputs.Where(o => o.Quality >= floor).ToList();
				var weighted = eligible.Where(o => o.Weight > 0).Select(o => (o.Entry, o.Weight)).ToList();
				// Unconfigured ranks have zero weights; choose uniformly without fake odds.
				if (weighted.Count == 0 && floor > 0) weighted = [.. eligible.Select(o => (o.Entry, 1L))];
				var drawn = Draw(weighted);
				var quality = outputs.FirstOrDefault(o => o.Entry == drawn).Quality;
				// The counter is advanced before payment but is only stored through nextPlans or
				// the committed callback, so an unpaid or empty draw leaves saved counters
				// unchanged.
				counter.CraftCount++;
				if (redEligible) counter.RedGuarantee = quality >= QualityRed ? 0 : counter.RedGuarantee + 1;
				if (orangeEligible)
					counter.OrangeGuarantee = quality >= QualityOrange ? 0 : counter.OrangeGuarantee + 1;
				var nextPlans = session.EquipmentPlans.Clone();
				ApplyCraftCounter(nextPlans, recipeId, counter);
				if (drawn == 0) error = new Fail(661, "no output");
				else if (await _character.ExchangeLockedAsync(session, Pairs(recipe, "_kCost"), [(drawn, 1)], null, false, true, tx =>
				{
					tx.RoleBlob(session.Role.Id, "equip_plans", nextPlans.ToByteArray());
					tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-craft", Pairs(recipe, "_kCost"), [(drawn, 1)], new { req.Rank, req.Subtype, entry = drawn }));
				}, committed: () => {
					// The callback reapplies the counter to the session's current plans rather
					// than reusing nextPlans, which was built before the exchange awaited.
					var next = session.EquipmentPlans.Clone();
					ApplyCraftCounter(next, recipeId, counter);
					session.EquipmentPlans = next;
				}) is { Count: > 0 } outcome) made = outcome[0];
				else error = new Fail(662, "payment short");
			}
			_log.LogInformation("{Name} crafts rank {Rank} subtype {Subtype}: {Result}",
				session.Role.Name, req.Rank, req.Subtype, error?.Why ?? $"item {made!.Entry}");
			var rsp = new EquipCraftResp { Result = error?.Code ?? 0 };
			if (made is not null) rsp.Item = _character.ItemInfoOf(made);
			await session.SendGameAsync(Craft, rsp);
			if (made is not null) await _character.SyncEquipmentAsync(session);
		}
		if (made is not null) foreach (var hook in Crafted)
			await hook(session, made.Entry, req.Rank, req.Subtype);
	}

	/// <summary>
	/// Replaces the recipe's counter with a copy and moves the per-rank total by the change in
	/// CraftCount: prior 7, new 8 and rank total 20 give 21; a first craft adds 1.
	/// </summary>
	static void ApplyCraftCounter(DBEquipInfo info, int recipeId, DBEquipCraftInfo counter)
	{
		var previous = info.CraftInfo.TryGetValue(recipeId, out var prior) ? prior.CraftCount : 0;
		info.CraftInfo[recipeId] = counter.Clone();
		info.CraftRankCount[counter.Rank] = info.CraftRankCount.GetValueOrDefault(counter.Rank) + counter.CraftCount - previous;
	}

	/// <summary>
	/// Yields 0 when no row matches, which removes that output from the weighted draw.
	/// </summary>
	long WeightOf(int rank, long quality) => _data.Table("EquipCraftQualityConfig").Values.Where(
		r => GameData.Int(r, "_iRank") == rank && GameData.Int(r, "_iQuality") == quality).Select(r => GameData.Int(r, "_iWeight")).FirstOrDefault();

	/// <summary>
	/// Cumulative weight pick: weights (A,3),(B,1) give total 4; values 0 to 2 return A, value 3
	/// becomes 0 after subtracting 3 and returns B. Returns 0 when the total is not positive.
	/// </summary>
	int Draw(List<(int Entry, long Weight)> outputs)
	{
		var total = outputs.Sum(o => o.Weight);
		if (total <= 0) return 0;
		var value = CraftRoll(total);
		foreach (var (entry, weight) in outputs)
			if (value < weight) return entry;
			else value -= weight;
		// With positive weights this is reached only if CraftRoll returns a value outside
		// 0..total-1.
		return outputs[^1].Entry;
	}

	public async Task CombineAsync(GameSession session, ItemCombineReq req)
	{
		using var gate = await CharacterService.Lock(session);
		var row = _data.Row("ItemConfig", req.ItemId);
		// Per-unit _kCombine costs are multiplied by the requested count: {1001:3} with ItemCount
		// 4 charges 12 of item 1001.
		var cost = row is { } item
			? Pairs(item, "_kCombine").Select(c => (c.Entry, Count: c.Count * req.ItemCount)).ToList()
			: new List<(int Entry, long Count)>();
		Fail? error = row is null ? new Fail(151, "no item")
			: cost.Count == 0 ? new Fail(82, "not combinable")
			: req.ItemCount < 1 ? new Fail(82, "bad count")
			: req.CostItem.Count > 0 && !req.CostItem.OrderBy(c => c.Key)
				.Select(c => ((int)c.Key, (long)c.Value)).SequenceEqual(cost.OrderBy(c => c.Entry)) ? new Fail(82, "cost differs") : null;
		if (error is null && await _character.ExchangeLockedAsync(session, cost, [(req.ItemId, req.ItemCount)], null, false, true, tx =>
			tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-combine", cost, [(req.ItemId, req.ItemCount)], new { req.ItemId, req.ItemCount }))) is null) error = new(154, "materials short");
		_log.LogInformation("{Name} combines {Count}x {Item}: {Result}", session.Role.Name, req.ItemCount, req.ItemId, error?.Why ?? "ok");
		await session.SendGameAsync(ItemCombine, new ItemCombineResp { Result = error?.Code ?? 0 });
	}

	public async Task DecomposeAsync(GameSession session, ItemDecomposeReq req)
	{
		using var gate = await CharacterService.Lock(session);
		var goods = new Dictionary<int, long>();
		var instances = new Dictionary<long, int>();
		// Season-lapse returns are refused outright; otherwise the function must be open and at
		// least one item listed.
		Fail? error = req.IsLapseDecompose ? new Fail(28, "season-lapse return is not qualified") : !_functions.IsOpen(session, FunctionDecompose) ? new Fail(28, "dismantle closed") : req.DecomposeItem.Count == 0 ? new Fail(193, "nothing") : null;
		foreach (var (guid, count) in req.DecomposeItem) {
			if (error is not null) break;
			// Each listed instance must exist, be unlocked, be unworn, have no season reset type
			// and have returns, and its count must lie between 1 and its stack size; the first
			// failure stops the loop.
			var item = session.Items.FirstOrDefault(i => i.Guid == guid);
			if (item is null) error = new(150, $"no item {guid}");
			else if (item.IsLocked) error = new(3357, $"{guid} is protected");
			else if (item.Grid != 0) error = new(663, $"{guid} is worn or socketed");
			else if (_data.Row("ItemConfig", item.Entry) is { } source && GameData.Int(source, "_iSeasonResetType") != 0)
				error = new(28, $"{item.Entry} requires authoritative season state");
			else if (Returns(item) is not { Count: > 0 } entries) error = new(82, $"{item.Entry} has no returns");
			else if (count < 1 || count > item.Stack) error = new(count < 1 ? 82 : 154, $"bad count {count}");
			else { instances[guid] = count; foreach (var (entry, value) in entries) {
				// Returns are summed per entry across all instances: returns (2001,5) for a count
				// of 3 add 15; totals must stay within 1..int.MaxValue so the int cast below is
				// exact.
				var total = goods.GetValueOrDefault(entry) + value * count;
				if (total is < 1 or > int.MaxValue) { error = new(82, "return count overflow"); break; }
				goods[entry] = total; } }
		}
		List<(int Entry, int Count)> goodList = [.. goods.Select(g => (Entry: g.Key, Count: (int)g.Value))];
		var inputs = error is null ? instances.Select(g => (Entry: session.Items.Single(i => i.Guid == g.Key).Entry, Count: (long)g.Value)).ToList() : [];
		// Nothing is charged as cost; the guid-to-count map goes to the exchange alongside the
		// pooled returns, and a null result reports code 154.
		if (error is null && await _character.ExchangeLockedAsync(session, [], goodList, instances, false, true, tx =>
			tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-decompose", inputs, goodList, new { instances = instances.OrderBy(p => p.Key).ToArray(), goods = goodList.OrderBy(g => g.Entry).ToArray() })))
			is null) error = new(154, "bad count");
		_log.LogInformation("{Name} dismantles {Items}: {Result}", session.Role.Name, string.Join(",", req.DecomposeItem.Keys), error?.Why ?? "ok");
		await session.SendGameAsync(ItemDecompose, new ItemDecomposeResp { Result = error?.Code ?? 0 });
	}

	/// <summary>
	/// Equipment whose EquipReturnConfig row matches rank, quality, affix entry count and special
	/// count uses that row's _kReturn when non-empty; every other item falls back to its
	/// _kDecompose list, and an item without config returns nothing.
	/// </summary>
	List<(int Entry, long Count)> Returns(InvItem instance)
	{
		if (_data.Row("ItemConfig", instance.Entry) is not { } item) return [];
		if (GameData.Int(item, "_iType") == ItemTypeEquip && GameData.Int(item, "_iEquipId") is var equipId and > 0
			&& _data.Row("EquipConfig", equipId) is { } equip)
		{
			var rank = GameData.Int(equip, "_iRank"); var quality = GameData.Int(item, "_iQuality");
			if (_data.Table("EquipReturnConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iRank") == rank && GameData.Int(r, "_iQuality") == quality && GameData.Int(r, "_iEntriesNum") == EntryCount(instance) && GameData.Int(r, "_iSpecialNum") == SpecialCount(instance)) is { ValueKind: JsonValueKind.Object } explicitReturn)
			{ var explicitRewards = Pairs(explicitReturn, "_kReturn"); if (explicitRewards is { Count: > 0 }) return explicitRewards; }
		}
		return Pairs(item, "_kDecompose");
	}

	static List<(int Entry, long Count)> Pairs(JsonElement row, string field) => [.. GameData.Pairs(row, field).Select(p => ((int)p.Key, (long)p.Value))];
	/// <summary>
	/// Missing or non-array fields give an empty array; non-numeric elements become 0.
	/// </summary>
	static long[] Flat(JsonElement row, string field) => row.TryGetProperty(field, out var array) && array.ValueKind == JsonValueKind.Array ? [.. array.EnumerateArray().Select(element => (long)(GameData.Number(element) ?? 0))] : [];

	public async Task LockDecomposeAsync(GameSession session, ItemLockDecomposeReq req)
	{
		using var gate = await CharacterService.Lock(session);
		session.Owners?.Current.BindPresentation(session);
		var item = session.Items.FirstOrDefault(i => i.Guid == req.ItemGuid);
		// The flag is set on a cloned list so the transaction can record the delta between current
		// and next items.
		if (item is not null) { var next = session.Items.Select(i => i.Clone()).ToList(); next.Single(i => i.Guid == item.Guid).IsLocked = req.IsLocked;
		var tx = _roles.NewTransaction();
		tx.ItemDelta(session.Role.Id, session.Items, next);
		tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-lock", [], [], new { item.Guid, req.IsLocked }));
		// The live item is only changed by the commit callback, and the response reads its
		// IsLocked, so the reply shows whatever that callback set.
		await _roles.CommitAsync(tx, "equipment/lock", _ => item.IsLocked = req.IsLocked);
		// Worn items are refreshed through the equipment sync, unworn ones through the item change
		// notification.
		if (item.Grid > 0) await _character.SyncEquipmentAsync(session); else await _character.ItemsChangedAsync(session, false); }
		await session.SendGameAsync(ItemLockDecompose, new ItemLockDecomposeResp { Result = item is null ? 150 : 0, ItemGuid = req.ItemGuid, IsLocked = item?.IsLocked ?? false });
	}

	public async Task AutoDecomposeSettingAsync(GameSession session, ItemAutoDecomposeSettingReq req)
	{
		using var gate = await CharacterService.Lock(session);
		session.Owners?.Current.BindPresentation(session);
		var result = ValidateSetting(req);
		if (result == 0 && !_functions.IsOpen(session, FunctionDecompose)) result = 28;
		if (result == 0)
		{
			// Each tab keeps one setting; a new request for a tab replaces the stored copy.
			var next = session.AutoDecompose.Clone();
			next.TabOptionSetting[req.TabId] = req.Clone();
			var tx = _roles.NewTransaction();
			tx.ItemDelta(session.Role.Id, session.Items, session.Items);
			tx.RoleBlob(session.Role.Id, "auto_decompose", next.ToByteArray());
			// The economy record stores a SHA-256 hex of the new settings bytes instead of the
			// settings themselves.
			tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/equipment-auto-decompose-setting", [], [], new { req.TabId, hash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(next.ToByteArray())) }));
			await _roles.CommitAsync(tx, "equipment/auto-decompose-setting", _ => session.AutoDecompose = next);
			await _character.ItemsChangedAsync(session, false);
		}
		await session.SendGameAsync(ItemAutoDecomposeSetting, new ItemAutoDecomposeSettingResp { Result = result });
	}

	/// <summary>
	/// Returns 183 for an unknown tab and 82 when the tab has no automatic conditions or any
	/// condition or option is not allowed or repeated; an empty option map is valid.
	/// </summary>
	int ValidateSetting(ItemAutoDecomposeSettingReq req)
	{
		if (_data.Row("DecomposeConfig", req.TabId) is not { } rule) return 183;
		var automatic = Flat(rule, "_kAutomatic"); if (automatic.Length == 0) return 82;
		foreach (var (condition, group) in req.OptionSetting)
		{
			if (!Array.Exists(automatic, v => v == condition) || _data.Row("DecomposeConditionConfig", condition) is not { } predicate) return 82;
			var options = Flat(predicate, "_kParam");
			if (group.Options.Distinct().Count() != group.Options.Count || group.Options.Any(o => !Array.Exists(options, v => v == o))) return 82;
		}
		return 0;
	}

	IReadOnlyList<(int Entry, long Count)> AutoReturns(GameSession session, InvItem item)
	{
		// Locked, worn or unconfigured items, or a closed function, never auto-decompose.
		if (item.IsLocked || item.Grid != 0 || !_functions.IsOpen(session, FunctionDecompose) || _data.Row("ItemConfig", item.Entry) is not { } row)
			return [];
		foreach (var setting in session.AutoDecompose.TabOptionSetting.Values)
		{
			// Stored settings are revalidated against current config, so a tab whose rules changed
			// is skipped instead of failing.
			if (!setting.IsOpen || ValidateSetting(setting) != 0 || _data.Row("DecomposeConfig", setting.TabId) is not { } rule) continue;
			var type = GameData.Int(row, "_iType"); var subtype = GameData.Int(row, "_iSubType");
			// The item qualifies by its type in the tab's _iType list or by a (type, subtype) pair
			// in _iSubType.
			if (!Flat(rule, "_iType").Contains(type) && !GameData.Pairs(rule, "_iSubType").Any(p => p.Key == type && p.Value == subtype)) continue;
			var groups = setting.OptionSetting.Where(g => g.Value.Options.Count > 0).ToList();
			// At least one non-empty group is required and every such group must match through one
			// of its options; ValidateSetting has already ensured each condition row exists. The
			// first matching tab decides the returns.
			if (groups.Count != 0 && groups.All(g => g.Value.Options.Any(o => Matches(item, row, (int)GameData.Int(_data.Row("DecomposeConditionConfig", g.Key)!.Value, "_iType"), o))))
				return Returns(item);
		}
		return [];
	}

	static bool Matches(InvItem item, JsonElement row, int type, int option) => type switch
	{
		1 => GameData.Int(row, "_iQuality") == option,
		2 => GameData.Int(row, "_iEquipPart") == option,
		3 => CharacterService.IsAppraised(item) && EntryCount(item) == option,
		4 => CharacterService.IsAppraised(item) && SpecialCount(item) == 0 == (option == 0),
		_ => false,
	};
	static int EntryCount(InvItem item) => EquipmentAffixes.Entries(item).Count();
	static int SpecialCount(InvItem item) => EquipmentAffixes.Specials(item).Count();
	/// <summary>
	/// Code is sent to the client as Result; Why is only logged.
	/// </summary>
	readonly record struct Fail(int Code, string Why);
}
