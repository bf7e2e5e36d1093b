/*
 * Handles a character's bag: it applies item-use effects, sorts a backpack tab, moves items out of
 * the card tab, checks grants against overflow and tab capacity, builds protobuf item views and
 * commits inventory changes. Mutating paths clone `session.Items` into a staged list, change the
 * clones and pass them to `CommitCharacterAsync`. The commit callback then copies committed values
 * back into the live `InvItem` objects through `ApplyStagedItems`. Tab membership everywhere means
 * items with `Grid == 0` grouped by `Pack`, and a tab's capacity comes from its `BackpackConfig`
 * row.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// Reads the row's `_iUseEffect` array of blocks, where element 0 is the action code and later
    /// elements are parameters. A handled case `continue`s to the next block. A case that `break`s,
    /// or an unknown code, falls through to the "not implemented" log unless the client hosts that
    /// action.
    /// </summary>
    private async Task ApplyUseEffectsAsync(GameSession session, JsonElement row, int count, ItemUseReq? req = null)
    {
        if (!row.TryGetProperty("_iUseEffect", out var effects) || effects.ValueKind != JsonValueKind.Array)
        {
            return;
        }

        foreach (var block in effects.EnumerateArray())
        {
            if (block.ValueKind != JsonValueKind.Array || block.GetArrayLength() == 0)
            {
                continue;
            }

            if (GameData.Number(block[0]) is not { } code)
            {
                continue;
            }

            switch ((int)code)
            {
                // Parameter 1 equal to 2 picks SP, and any other value picks HP. The base amount
                // is param2 plus max times param3 per 10000; for example param2 50, max 2000 and
                // param3 500 give 50 + 100 = 150, which `PotionRecovery` then adjusts for `count`.
                case 100:
                    var stats = Stats(session);
                    var percent = (int)Param(1) == 2;
                    var max = percent ? stats[MaxSp] : stats[MaxHp];
                    var recovery = EquipmentStunts.PotionRecovery(session, Param(2) + max * Param(3) / 10000.0, count, _data);
                    if (percent)
                    {
                        // Passing null leaves the other stat untouched, so an SP potion never
                        // rewrites HP.
                        await SetHpSpAsync(session, null, stats[Sp] + recovery);
                        continue;
                    }

                    await SetHpSpAsync(session, stats[Hp] + recovery, null);
                    continue;
                // The buff id comes from parameter 1. When no `GiveBuff` handler is attached, the
                // block is skipped without being logged.
                case 203:
                    if (GiveBuff is null)
                    {
                        continue;
                    }

                    await GiveBuff(session, (int)Param(1), 0);
                    continue;
                // Code 101 returns to the session's scene entry point. If `WingJump` is unset,
                // `break` lets the block reach the log below.
                case 101:
                    if (WingJump is not null)
                    {
                        await WingJump(session, session.SceneEntry);
                        continue;
                    }

                    break;
                // Code 102 needs a handler, a request and a destination resolved from the row and
                // request; missing any of these falls through to the log.
                case 102:
                    if (WingJump is not null && req is not null && WingDestination(row, req) is { } point)
                    {
                        await WingJump(session, point);
                        continue;
                    }

                    break;
            }

            // Codes the client performs on its own are expected here, so they are not logged.
            if (!ClientHosted((int)code))
            {
                _logger.LogInformation("Item use action {Action} not implemented ({Effect})", (int)code, block.ToString());
            }

            // The local function reads from the current block; a parameter that is not a number
            // becomes 0.
            double Param(int index) => GameData.Number(block[index]) ?? 0;
        }
    }

    /// <summary>
    /// The session lock is held across staging, commit, reply and sync, so another bag operation
    /// cannot interleave. Only backpack items (`Grid == 0`) in the requested pack are reordered: by
    /// configured `_iSort` (0 when the row is missing), then entry, then larger stacks first. They
    /// are renumbered 1..n.
    /// </summary>
    public async Task SortAsync(GameSession session, ArrangeItemReq req)
    {
        using var _ = await LockAsync(session, cancellationToken: default);
        var pack = (int)req.PackType;
        // Sorting works on clones, so the live items change only when the commit callback copies
        // the new `Sort` values back.
        var staged = session.Items.Select(i => i.Clone()).ToList();
        var occupants = staged.Where(i => i.Grid == 0 && i.Pack == pack).OrderBy(i => _data.Row("ItemConfig", i.Entry) is { } row ? GameData.Int(row, "_iSort") : 0).ThenBy(i => i.Entry).ThenByDescending(i => i.Stack).ToList();
        for (var i = 0; i < occupants.Count; i++)
        {
            occupants[i].Sort = i + 1;
        }

        // Conditionally overwrites all backpack rows; a concurrent add of the packed item must
        // conflict, not resurrect the prior order.
        await CommitCharacterAsync(session, "sort", nextItems: staged);
        // The reply and the full item sync are sent only after the commit returns.
        await session.SendGameAsync(PackItems, new ArrangeItemRes
        {
            Result = 0,
            Req = req
        });
        await SyncItemsAsync(session);
    }

    /// <summary>
    /// Items and sort indexes are keyed by Guid. `PackCapacity` is reassigned on every item, so the
    /// last item's pack decides it; with no items it keeps the protobuf default.
    /// </summary>
    private DBPackInfo FullPack(IEnumerable<InvItem> items)
    {
        var pack = new DBPackInfo();
        foreach (var item in items)
        {
            pack.Items[item.Guid] = ItemInfo(item);
            pack.SortedIndex[item.Guid] = item.Sort;
            pack.PackCapacity = PackCapacity(item.Pack);
        }

        return pack;
    }

    /// <summary>
    /// A pack without a config row reports capacity 0, which `PlainGrantError` treats as a full
    /// tab.
    /// </summary>
    private int PackCapacity(int pack) =>
        _data.Row("BackpackConfig", pack) is { } row ? (int)GameData.Int(row, "_iTabCapacity") : 0;

    // Solo, family, honor and combat "cards" are tradable consumables; backpack sort tab 3 is
    // the emblem tab, so shipped rows disagree on the correct display tab. Normalize by content.
    internal static int ConfigPack(JsonElement row)
    {
        // A missing or non-positive `_iBagTab` is clamped to tab 1. An item whose config says card
        // tab but whose type is not a card is redirected to the item tab.
        var pack = (int)Math.Max(1, GameData.Int(row, "_iBagTab"));
        return pack == PackCard && GameData.Int(row, "_iType") != ItemTypeCard ? PackItem : pack;
    }

    /// <summary>
    /// Finds backpack items still in the card tab whose config now maps to another tab. They are
    /// appended to the end of their new tab in their old order, committed synchronously, and then
    /// swapped into the session list.
    /// </summary>
    private void MigrateCardPackItems(GameSession session)
    {
        var stale = session.Items.Where(item =>
            item.Grid == 0 && item.Pack == PackCard && _data.Row("ItemConfig", item.Entry) is { } row &&
            ConfigPack(row) != PackCard).ToList();
        if (stale.Count == 0)
        {
            return;
        }

        // This holds the highest sort per pack, computed once and bumped as each item is appended.
        // Example: item tab max 12 and two stale items gives sorts 13 and 14; a tab with no items
        // starts at 1.
        var sorts = session.Items.Where(item => item.Grid == 0).GroupBy(item => item.Pack)
            .ToDictionary(group => group.Key, group => group.Max(item => item.Sort));
        // Reference equality makes the lookup match the exact session instances, whatever equality
        // `InvItem` defines.
        var replacements = new Dictionary<InvItem, InvItem>(ReferenceEqualityComparer.Instance);
        var plan = _roles.NewTransaction();
        foreach (var item in stale.OrderBy(item => item.Sort).ThenBy(item => item.Guid))
        {
            var migrated = item.Clone();
            // The stale filter already required this config row to exist.
            migrated.Pack = ConfigPack(_data.Row("ItemConfig", migrated.Entry)!.Value);
            migrated.Sort = sorts[migrated.Pack] = sorts.GetValueOrDefault(migrated.Pack) + 1;
            plan.ItemUpdate(migrated);
            replacements[item] = migrated;
        }

        _roles.Commit(plan, "character/card-pack-migration");
        // Unchanged items keep their original references; only migrated ones are replaced by their
        // clones.
        session.Items = session.Items.Select(i => replacements.GetValueOrDefault(i, i)).ToList();
    }

    // Preflight for server-hosted plain-good grants. Client login compensation is excluded:
    // its receiver cannot observe a refusal and would present the notice as granted.
    internal int PlainGrantError(
        GameSession session,
        IReadOnlyList<(int ItemEntry, int Count)> goods,
        IReadOnlyList<InvItem>? exactGoods = null,
        IReadOnlyDictionary<int, long>? currencyGoods = null,
        IReadOnlyList<(int ItemEntry, int Count, int BindType)>? boundGoods = null)
    {
        // Returns 0 when everything fits. It returns 151 for an unknown item, a bad count or a
        // currency mismatch; 82 when experience or currency would pass `long.MaxValue`; and 159
        // when a tab lacks room. Plain goods are merged with bound goods by entry, with plain
        // goods counted as bind type 0.
        var slots = new Dictionary<int, long>();
        var currency = new Dictionary<int, long>();
        foreach (var group in goods.Select(item => (item.ItemEntry, item.Count, BindType: 0))
                     .Concat(boundGoods ?? [])
                     .GroupBy(item => item.ItemEntry))
        {
            // A group is refused when its entry has no config row or none of its counts is
            // positive.
            if (_data.Row("ItemConfig", group.Key) is not { } row ||
                !group.Any(item => item.Count > 0 && item.Count <= int.MaxValue))
            {
                return 151;
            }

            // Summing as long keeps repeated entries from overflowing int.
            var quantity = group.Sum(item => (long)item.Count);
            // Experience items need no slot; only their sum against the current experience total
            // is checked.
            if (group.Key is BaseExpItem or JobExpItem)
            {
                var current = group.Key == BaseExpItem ? session.Progress.Exp : session.Progress.JobExp;
                if (quantity > long.MaxValue - current)
                {
                    return 82;
                }

                continue;
            }

            // Currency items take no slot; their totals are checked against balances further down.
            if (GameData.Int(row, "_iType") == ItemTypeCurrency)
            {
                currency[group.Key] = quantity;
                continue;
            }

            // Equipment never stacks (limit 1), and any other stack limit below 1 is raised to 1.
            var pack = EmblemService.IsEmblem(_data, group.Key) ? ItemPack.Emblem : ConfigPack(row);
            var limit = GameData.Int(row, "_iType") == ItemTypeEquip ? 1 :
                (int)Math.Max(1, GameData.Int(row, "_iStackLimit"));
            foreach (var binding in group.GroupBy(item => item.BindType))
            {
                // Free room is counted only in existing piles with the same entry and the same
                // effective bind type, so bound and unbound goods never share a pile.
                var existing = session.Items.Where(item => item.Grid == 0 && item.Entry == group.Key &&
                        EffectiveBindType(session, item, _data) == binding.Key)
                    .Sum(item => Math.Max(0L, limit - (long)item.Stack));
                var remaining = Math.Max(0, binding.Sum(item => (long)item.Count) - existing);
                // Ceiling division of the shortfall by stack limit. Example: 25 requested, one
                // pile of 3 held, limit 10 gives room 7, remaining 18 and 2 new slots. Existing
                // piles absorb only their free room up to the stack limit.
                slots[pack] = slots.GetValueOrDefault(pack) + (remaining + limit - 1) / limit;
            }
        }

        // Each exact item needs one whole new slot. It must be a backpack item with a positive
        // stack, a known config row and a non-currency type.
        foreach (var item in exactGoods ?? [])
        {
            if (item.Stack <= 0 || item.Grid != 0 || _data.Row("ItemConfig", item.Entry) is not { } row ||
                GameData.Int(row, "_iType") == ItemTypeCurrency)
            {
                return 151;
            }

            var pack = EmblemService.IsEmblem(_data, item.Entry) ? ItemPack.Emblem : ConfigPack(row);
            slots[pack] = slots.GetValueOrDefault(pack) + 1;
        }

        // Explicit currency amounts are added to any currency already totalled from plain goods,
        // with an overflow check on the sum.
        foreach (var (entry, quantity) in currencyGoods ?? new Dictionary<int, long>())
        {
            if (quantity <= 0 || _data.Row("ItemConfig", entry) is not { } row || GameData.Int(row, "_iType") != ItemTypeCurrency)
            {
                return 151;
            }

            var current = currency.GetValueOrDefault(entry);
            if (quantity > long.MaxValue - current)
            {
                return 82;
            }

            currency[entry] = current + quantity;
        }

        // Reject a persistent owned pile before any compensating debit could occur.
        foreach (var (entry, quantity) in currency)
        {
            // A negative stored balance is refused as well as an overflowing one.
            var existing = session.Progress.Currency.GetValueOrDefault(entry);
            if (existing < 0 || quantity > long.MaxValue - existing)
            {
                return 82;
            }
        }

        foreach (var (pack, inserts) in slots)
        {
            // Example: capacity 50 with 49 items held and 2 inserts gives 51 > 50, so the result
            // is 159. A tab whose capacity is 0 refuses every insert.
            var capacity = PackCapacity(pack);
            if (capacity <= 0 || session.Items.Count(item => item.Grid == 0 && item.Pack == pack) + inserts > capacity)
            {
                return 159;
            }
        }

        return 0;
    }

    /// <summary>
    /// An empty pack yields max 0 via `DefaultIfEmpty`, so the first item gets sort 1.
    /// </summary>
    private static long NextSort(GameSession session, int pack) =>
        session.Items.Where(i => i.Grid == 0 && i.Pack == pack).Select(i => i.Sort).DefaultIfEmpty().Max() + 1;

    /// <summary>
    /// Non-equipment yields null.
    /// </summary>
    internal ItemBaseInfo? EquipmentInfo(InvItem item) => IsEquipment(item.Entry) ? ItemInfo(item) : null;

    /// <summary>
    /// Later writes win in `ItemInfos`. Stored `Attrs` override the set-up-source and appraise
    /// defaults, `StringAttrs` override `Attrs` under the same key, and equipment's key 2 is then
    /// overwritten by `EquipmentRating`. The card defaults only fill keys that are still absent.
    /// </summary>
    private ItemBaseInfo ItemInfo(InvItem item)
    {
        var info = new ItemBaseInfo
        {
            ItemGuid = item.Guid,
            ItemEntry = item.Entry,
            Stack = item.Stack,
            IsLocked = item.IsLocked,
            ItemBindInfo = new ItemBindInfo
            {
                ItemBindType = (ItemBindType)item.BindType,
                ExpireTimeStamp = item.BindExpire
            }
        };

        // Items with any non-zero season reset type are tagged with the current season id.
        if (ItemConfig.Get(_data, item.Entry) is { SeasonResetType: not 0 })
        {
            info.Season = _seasons.SeasonId;
        }

        // SeasonResetType=1 is a weekly-season tag, not a binding. Leaving ExpireTm at zero
        // continuously clipped weekly equipment although the retail game displays it normally.
        if (ItemConfig.Get(_data, item.Entry) is { TimeBoundEnum: AcquireTimeBound })
        {
            info.ExpireTm = item.BindExpire;
        }

        info.ItemInfos[AttrSetUpSource] = new ItemAttrValue
        {
            LongVal = 0
        };
        if (IsEquipment(item.Entry))
        {
            info.ItemInfos[AttrAppraise] = new ItemAttrValue
            {
                LongVal = IsAppraised(item) ? 1 : 0
            };
        }

        if (item.Attrs is not null)
        {
            foreach (var (key, value) in item.Attrs)
            {
                info.ItemInfos[key] = new ItemAttrValue
                {
                    LongVal = value
                };
            }
        }

        if (item.StringAttrs is not null)
        {
            foreach (var (key, value) in item.StringAttrs)
            {
                info.ItemInfos[key] = new ItemAttrValue
                {
                    StrVal = value
                };
            }
        }

        if (IsEquipment(item.Entry))
        {
            // Key 2 is recalculated from `EquipmentRating` on every build, replacing any stored
            // value under that key.
            info.ItemInfos[2] = new ItemAttrValue
            {
                LongVal = EquipmentRating.Calculate(item, _data)
            };
        }

        // Cards carry the grade/career the detail sheet paints; missing values default to zero.
        if (IsCard(item.Entry))
        {
            foreach (var attr in new[]
            {
                AttrCardLevel, AttrCardStar, AttrCardType
            })
            {
                if (!info.ItemInfos.ContainsKey(attr))
                {
                    info.ItemInfos[attr] = new ItemAttrValue
                    {
                        LongVal = 0
                    };
                }
            }
        }

        // Each enchantment slot becomes an `EnchantAttr` holding one attribute and its acquisition
        // time.
        foreach (var (key, value) in item.Enchantments)
        {
            var attr = new EnchantAttr
            {
                GetTime = value.GetTime
            };
            attr.Attr.Add(value.Attr);
            info.Enchantment[key] = attr;
        }

        return info;
    }

    // Replaces every staged item with the committed clone (keeping live references — sessions,
    // reward loops), in the caller's order.
    internal static void ApplyStagedItems(
        GameSession session, List<InvItem> staged, long[] ids)
    {
        // Receipt ids are stamped onto the staged items first, so matching by Guid below sees the
        // committed identities.
        ItemSnapshotWritePlan.ApplyGuids(staged, ids);
        // Live items whose Guid is still staged receive the staged values and stay in the list.
        // Live items that are absent from `staged` drop out, and new ones are added as they are.
        var live = session.Items.ToDictionary(item => item.Guid);
        session.Items.Clear();
        foreach (var item in staged)
        {
            if (live.TryGetValue(item.Guid, out var existing))
            {
                CopyItem(existing, item);
                session.Items.Add(existing);
                continue;
            }

            session.Items.Add(item);
        }
    }

    /// <summary>
    /// Removes equip-plan grid entries that point at Guids no longer owned. It works on a clone and
    /// returns null when nothing was removed, so the caller writes no `equip_plans` blob.
    /// </summary>
    private static DBEquipInfo? PrunedEquipmentPlans(GameSession session, IReadOnlyList<InvItem> items)
    {
        var owned = items.Select(item => item.Guid).ToHashSet();
        var pruned = session.EquipmentPlans.Clone();
        var changed = false;
        foreach (var plan in pruned.EquipPlans.Values)
        {
            foreach (var position in plan.ItemsEquipGrid.Where(pair => !owned.Contains(pair.Value))
                         .Select(pair => pair.Key).ToArray())
            {
                changed |= plan.ItemsEquipGrid.Remove(position);
            }
        }

        return changed ? pruned : null;
    }

    // Commits a character-service transaction through the single write owner. The staged
    // inventory value is cloned into ADO.NET before awaiting, then the connection is released;
    // receipts update the existing InvItem objects in place, which session references share.
    private async Task CommitCharacterAsync(
        GameSession session,
        string operation,
        List<InvItem>? nextItems = null,
        RoleProgress? progress = null,
        IReadOnlyDictionary<string, byte[]>? blobs = null,
        Action? apply = null,
        IReadOnlyList<(int ResourceType, long Amount)>? costs = null,
        IReadOnlyList<(int ItemEntry, int Count)>? goods = null)
    {
        RequireOwnedRole(session).BindPresentation(session);
        var roleId = session.Role.Id;
        // Without staged items, an unchanged clone of the current inventory is used.
        nextItems ??= session.Items.Select(item => item.Clone()).ToList();
        // An explicit family blob already carries the equipment-plan mutation; retain the baseline helper
        // for older card-draw callers rather than writing two divergent equipment plans.
        var pruned = blobs?.ContainsKey("equip_plans") == true
            ? null : PrunedEquipmentPlans(session, nextItems);
        var plan = _roles.NewTransaction();
        // The handle returned here is later used to fetch the id array for this delta from the
        // receipts.
        var itemReceipt = plan.ItemDelta(roleId, session.Items, nextItems);
        if (progress is not null)
        {
            plan.Progress(roleId, progress);
        }

        foreach (var (name, payload) in blobs ?? new Dictionary<string, byte[]>())
        {
            plan.RoleBlob(roleId, name, payload);
        }

        if (pruned is not null)
        {
            plan.RoleBlob(roleId, "equip_plans", pruned.ToByteArray());
        }
        // The economy record carries the costs, the goods and a snapshot of the operation's inputs
        // under a per-operation key.
        plan.WithEconomy(FamilyEconomy(
            session, "cd13a/character-" + operation, costs ?? [], goods ?? [],
            new { operation, nextItems, progress, blobs }));

        // Live session state changes only inside this callback, in a fixed order: items, progress,
        // pruned plans, then the caller's `apply`.
        await _roles.CommitAsync(plan, "character/" + operation, receipts =>
        {
            ApplyStagedItems(session, nextItems, (long[])receipts[itemReceipt]);
            if (progress is not null)
            {
                CopyProgress(session.Progress, progress);
            }

            if (pruned is not null)
            {
                session.EquipmentPlans = pruned;
            }

            apply?.Invoke();
        });
    }

    /// <summary>
    /// The bag state is written as a `bag_state` blob. Because that is not `equip_plans`,
    /// equipment-plan pruning still runs; `BagState.Info` is replaced only after the commit.
    /// </summary>
    private Task CommitBagAsync(GameSession session, string operation, DBItemsInfo next) =>
        CommitCharacterAsync(session, operation, blobs: new Dictionary<string, byte[]>
        {
            ["bag_state"] = next.ToByteArray()
        }, apply: () => session.BagState.Info = next);
}
