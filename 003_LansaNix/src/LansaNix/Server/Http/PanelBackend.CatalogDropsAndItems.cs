/*
 * Builds the item and monster-drop views for the panel catalog from the game tables. Monster drops
 * come from kill drop rows and the monster's first MVP configuration; each reward pool goes
 * through PoolDrops, which turns weighted drop groups into one chance per item and map set. Item
 * pulls the rows for all items sharing a name: where they drop, where they are sold, and the stats
 * from equipment or card rows.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Net;
using LansaNix.Server.Updates;
namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
	sealed partial class PanelCatalog
	{
		/// <summary>
		/// Only the first MVP row for this monster adds rewards, and the combined list is cut to
		/// DetailRows after the MVP entries are appended.
		/// </summary>
		List<PanelMonsterDrop> Drops(NPCConfig npc)
		{
			List<PanelMonsterDrop> drops = PoolDrops(RewardService.KillDropRows(_backend.Tables, npc.Row, false)
				.SelectMany(r => RewardService.DropPools(r.Item1).Select(pool => (pool, r.Item2))), "", 1);
			foreach (MVPConfig mvp in MVPConfig.All(_backend.Tables).Where(m => m.NPCId == npc.Id).Take(1))
				drops.AddRange(MvpRewards(mvp));
			return [.. drops.Take(DetailRows)];
		}

		IEnumerable<PanelMonsterDrop> MvpRewards(MVPConfig mvp)
		{
			GameData data = _backend.Tables;
			// The probability is stored in ten-thousandths, so 2500 gives 0.25.
			double rare = Math.Clamp(mvp.RareRewardProbability / 10000d, 0, 1);
			(string Kind, long Award, double Chance)[] awards =
			[
				("First strike", mvp.FirstDamageAward, 1),
				("Final blow", mvp.LastDamageAward, 1),
				("Top 10 parties", mvp.TeamAward, 1),
				("Participation", mvp.PartAward, 1),
				("Rare winner", mvp.RareAward, rare),
			];
			foreach ((string kind, long award, double chance) in awards)
			{
				long pool = RewardService.AwardPool(data, award);
				// Awards with no pool are left out rather than listed with zero chance.
				if (pool <= 0) continue;
				foreach (PanelMonsterDrop drop in PoolDrops([(pool, Array.Empty<long>())], kind, chance))
					yield return drop;
			}
			// This entry is added separately at the configured percent, always as a single unit
			// and with no maps.
			int percent = Math.Clamp(_backend.LordsManePercent, 0, 100);
			if (percent > 0 && _items.TryGetValue(LordsMane, out ItemEntry? mane))
				yield return new PanelMonsterDrop(LordsMane, mane.Summary.Name, mane.Summary.Quality, percent / 100d, 1, 1, [],
					"Rare winner", mane.Summary.Icon);
		}

		/// <summary>
		/// The dictionary value named Chance holds the chance that the item does not drop. Pools
		/// multiply together as independent misses, and the result is inverted and scaled by
		/// listChance at the end.
		/// </summary>
		public List<PanelMonsterDrop> PoolDrops(
			IEnumerable<(long Id, IReadOnlyList<long> Maps)> pools,
			string kind,
			double listChance)
		{
			GameData data = _backend.Tables;
			// What one roll can award from each pool, with the chance that it does not drop at all
			Dictionary<(long Item, string Maps), (double Chance, int Fewest, int Most, IReadOnlyList<long> From)> awards = [];
			foreach ((long poolId, IReadOnlyList<long> maps) in pools)
			{
				if (data.Row("DropPoolConfig", poolId) is not { } row) continue;
				foreach ((long table, double rate, int times, int repeat) in RewardService.PoolSlots(row))
				{
					List<DropGroupConfig> groups = [.. DropGroupConfig.Get(data, table).Where(r
						=> r.Weights > 0 && r.QuestLimit == 0 && r.Activityid == 0)];
					double weight = groups.Sum(r => r.Weights);
					if (weight <= 0) continue;
					// The rate is in millionths, so 500000 means the slot fires half the time.
					double chance = Math.Clamp(rate / 1_000_000, 0, 1);
					foreach (DropGroupConfig r in groups)
					{
						long item = r.DropItem;
						if (!_items.ContainsKey(item)) continue;
						double initial = r.Weights / weight;
						// "Drop each item once" makes the later attempts more likely: each one draws from what has not dropped yet
						double missPerAttempt = 1 - chance + chance * (repeat >= groups.Count ? 0 : Math.Pow(1 - initial, repeat));
						double missEveryAttempt = Math.Pow(missPerAttempt, times);
						(long Item, string Maps) key = (item, string.Join(',', maps));
						int fewest = (int)Math.Max(1, r.MinNumber);
						int most = (int)Math.Max(fewest, r.MaxNumber);
						// A second source for the same item and maps multiplies the miss chances
						// and widens the amount range.
						awards[key] = awards.TryGetValue(key, out (double Chance, int Fewest, int Most, IReadOnlyList<long> From) got)
							? (got.Chance * missEveryAttempt, Math.Min(got.Fewest, fewest), Math.Max(got.Most, most), maps) : (missEveryAttempt, fewest, most, maps);
					}
				}
			}
			return [.. awards
				.Select(m => new PanelMonsterDrop(m.Key.Item, _items[m.Key.Item].Summary.Name, _items[m.Key.Item].Summary.Quality,
					listChance * (1 - m.Value.Chance), m.Value.Fewest, m.Value.Most, [.. m.Value.From.Select(_backend.MapName)], kind,
					_items[m.Key.Item].Summary.Icon))
				.OrderByDescending(d => d.Chance).ThenBy(d => d.Item, StringComparer.OrdinalIgnoreCase)];
		}

		public PanelItem? Item(long id)
		{
			if (!_items.TryGetValue(id, out ItemEntry? item)) return null;
			ItemConfig config = item.Row;
			List<long> ids = IdsOf(id);
			List<string> jobs = [.. config.JobNeed.Where(j => j > 0).Select(j => _backend.ClassName(j))];
			string trading = config.Trade switch { 1 => "Exchange", 2 => "Stalls", _ => "Not tradeable" };
			// A hidden name refers only to the first id; otherwise every item with that name is
			// listed by level, quality and id.
			List<PanelItemSummary> referred = Hidden(item.Summary.Name) ? [_items[ids[0]].Summary] : [.. (_itemNames.GetValueOrDefault(item.Summary.Name) ?? [])
				.OrderBy(v => v.Level).ThenBy(v => v.Quality).ThenBy(v => v.Id)];
			// Drop rows from every id of a variant are relabelled with that variant's id, so
			// duplicates collapse before the top DetailRows are kept.
			List<PanelItemDrop> dropped = [.. referred.SelectMany(v => IdsOf(v.Id).SelectMany(i => _droppedBy.GetValueOrDefault(i) ?? [])
				.Select(d => d with { ItemId = v.Id })).Distinct().OrderByDescending(d => d.Chance).ThenBy(d => d.Level).Take(DetailRows)];
			List<PanelShopOffer> sold = [.. referred.SelectMany(v => IdsOf(v.Id)).SelectMany(i => _shops.GetValueOrDefault(i) ?? []).Distinct()];
			// Pictures starting with item_null give no image.
			string image = config.Pic.StartsWith("item_null", StringComparison.OrdinalIgnoreCase) ? "" : _backend.Image("items", config.Pic);
			return new PanelItem(item.Summary, Description(config), (int)config.StackLimit, trading, config.IsUse == 1, jobs, Stats(config),
				dropped, sold, ids, referred, image);
		}

		List<PanelStat> Stats(ItemConfig item)
		{
			GameData data = _backend.Tables;
			List<PanelStat> rows = [];
			if (item.EquipId > 0 && EquipConfig.Get(data, item.EquipId) is { } equip)
				foreach (long[] bonus in equip.BasicAttribute.Where(a => a.Length >= 2))
				{
					string low = _backend.AttributeValue(bonus[0], bonus[1]);
					// A high value is shown only when a third entry exists and differs, so [id, 5,
					// 8] reads "+5-8" and [id, 5, 5] reads "+5".
					string high = bonus.Length > 2 && bonus[2] != bonus[1] ? _backend.AttributeValue(bonus[0], bonus[2]) : "";
					rows.Add(new(_backend.AttributeName(bonus[0]), "+" + low + (high.Length > 0 ? "-" + high : "")));
				}
			if (_cards.TryGetValue(item.Id, out JsonElement cardRow))
				foreach (long[] bonus in new CardConfig(cardRow).BasicAttribute.Where(a => a.Length >= 2))
					rows.Add(new(_backend.AttributeName(bonus[0]), "+" + _backend.AttributeValue(bonus[0], bonus[1])));
			return rows;
		}
	}

	sealed partial record CharacterState(
		Role Role,
		RoleProgress Progress,
		List<InvItem> Items,
		EquipLevels Levels,
		long Scene,
		double X,
		double Y,
		double Z,
		bool Live);
}
