/*
 * Handles the guild's commerce features: batched template mail, two registered item actions (badge
 * unlocks and member packages), guild store purchases with weekly buy limits, the guild event
 * journal with paged queries, and the league elite roster. Purchase and item handlers follow one
 * pattern. They validate against config rows and return an error code early, change the in-memory
 * guild state, and commit through the character service with the guild save enlisted in the same
 * transaction. If the commit fails they restore the earlier state, and on success they push change
 * notifications. Shared guild state comes from `Own`, `_store` and `_data`.
 */
using System.Text.Json;
using System.Globalization;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>Queues the mail-config template to each listed role that still exists,
    /// commits the whole batch, then notifies the recipients.</summary>
    private async Task GuildMailAsync(IEnumerable<long> recipients, int template, string key,
        params object[] args)
    {
        // Duplicate ids collapse to one recipient, and roles that no longer resolve are dropped
        // before any mail is staged.
        var to = recipients.Distinct().Where(r => _roles.Get(r) != null).ToArray();
        if (to.Length == 0 || _data.Row("MailConfig", template) is null) return;
        // A guild rejoin can race the captured-list letter. Take the mail recipient
        // gates, stage every row, and save the complete recipient batch before
        // signalling anyone.
        using (await _mail.LockRecipientsAsync(to))
        {
            // A single transaction holds every recipient's row, so the batch commits as a whole or
            // not at all.
            var transaction = _roles.NewTransaction();
            foreach (var role in to)
            {
                _mail.QueueTemplateLocked(
                    role, $"{key}:{role}", template, [], transaction, args);
            }
            await _roles.CommitAsync(transaction, "guild/impeach-mail");
        }
        // Notification runs after the recipient lock is released and the rows are already
        // committed.
        foreach (var role in to)
        {
            try
            {
                // Socket, IO and disposal errors are swallowed per recipient, so one dropped
                // connection does not stop the rest; the letter is already stored.
                await _mail.NotifyRecipientAsync(role);
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException
                or System.Net.Sockets.SocketException)
            {
            }
        }
    }

    private void HookItemActions()
    {
        // The flag is set before registering, so repeated calls register each handler only once.
        if (_itemActionsHooked) return;
        _itemActionsHooked = true;
        _character.RegisterItemAction(UnlockBadgeAction, UseBadgeItemAsync, false, OwnGuildKeys);
        _character.RegisterItemAction(MemberPackageAction, UsePackageItemAsync, false, OwnGuildKeys);
    }

    private async Task<int> UseBadgeItemAsync(ItemActionUse use)
    {
        var s = use.Session;
        // Only a single-item use is accepted.
        if (use.Count != 1)
        {
            return 82;
        }
        var g = Own(s);
        if (g == null)
        {
            return 462;
        }
        if (!HasRight(g, s.Role.Id, 5))
        {
            return ErrStorePosition;
        }
        var icons = new List<long>();
        // Each effect must carry an icon id at index 1 that exists in GuildIconConfig with type 1
        // or 2. Any bad effect rejects the whole use before state is touched.
        foreach (var effect in use.Effects)
        {
            if (effect.Length < 2 || _data.Row("GuildIconConfig", effect[1]) is not { } row)
            {
                return 151;
            }
            var type = GameData.Int(row, "_iType");
            if (type is not (1 or 2))
            {
                return 151;
            }
            // Icons that are default-unlocked or already stored are skipped; if every icon was
            // skipped, code 1813 is returned.
            if (!IconUnlocked(g, row)) icons.Add(effect[1]);
        }
        if (icons.Count == 0)
        {
            return 1813;
        }
        // Icons are written into guild state before the commit so that the save enlisted in the
        // transaction contains them; 0 is what later appears as Removetime.
        foreach (var icon in icons) g.UnlockedHeadIcons[icon] = 0;
        var done = false;
        try
        {
            // A RowMissingException for this guild is swallowed, which leaves `done` false and
            // triggers the rollback below.
            done = await _character.CommitSharedItemActionAsync(use, "item-action/guild-badge",
                tx => _store.EnlistSave(
                    g, tx, "guild disappeared during badge unlock"), committed: null);
        }
        catch (RowMissingException e) when (e.Is("guild", g.Id))
        {
        }
        finally
        {
            // Rollback removes only the icons added here; these were not unlocked before, so
            // removing them restores the previous set.
            if (!done) foreach (var icon in icons) g.UnlockedHeadIcons.Remove(icon);
        }
        if (!done) return 154;
        var ntf = new GuildBaseInfoChangeNtf
        {
            Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeUnLockHeadIcon
        };
        // The notification carries the full unlocked list, not just the new icons.
        ntf.UnLockHeadIconData.AddRange(UnlockedIcons(g));
        await PushBase(g, ntf);
        return 0;
    }

    private async Task<int> UsePackageItemAsync(ItemActionUse use)
    {
        var s = use.Session;
        if (use.Count != 1)
        {
            return 82;
        }
        var g = Own(s);
        if (g == null)
        {
            return 462;
        }
        // Args 1–4 give the grant id, template, comparison operator and operand, and the template
        // is narrowed to int.
        var grantId = use.Arg(1);
        var operation = use.Arg(3);
        var operand = use.Arg(4);
        var template = (int)use.Arg(2);
        if (_data.Row("MailConfig", template) == null
            || _data.Row("MultiverseGroupConfig", grantId) == null)
        {
            return 151;
        }
        List<MailService.Attachment> attachments;
        try
        {
            // Awards are resolved before the item is consumed, so a resolution failure returns 151
            // with nothing spent.
            attachments = new(_awards.Resolve(s, grantId).Grants
                .Select(a => new MailService.Attachment(a.Entry, a.Count, a.BindType)));
        }
        catch (AwardResolutionException)
        {
            return 151;
        }
        // Recipients are members whose Official value passes `Compare`, in ascending role order.
        // An unknown operator matches nobody, which yields 82.
        var recipients = g.Members.Values
            .Where(m => Compare(operation, m.Official, operand)).Select(m => m.RoleId)
            .Order().ToArray();
        if (recipients.Length == 0) return 82;
        // The millisecond timestamp makes this use distinct, and the ":role" suffix added per send
        // gives each letter its own source key.
        var source = $"guild-pack:{g.Id}:{s.Role.Id}:{use.Item.Guid}:{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}";
        // The item is consumed and the grant, template and recipient list are recorded before any
        // letter goes out; if this fails, no mail is sent.
        var ok = await _character.CommitItemActionAsync(use, null,
            null,
            new { GuildId = g.Id, GrantId = grantId, Template = template, Recipients = recipients },
            "cd13a/character-item-action");
        if (!ok) return 154;
        // The current ownership context is captured once and passed to every send.
        var context = _owners.Current;
        foreach (var role in recipients)
        {
            try
            {
                // A failed letter is logged and the loop continues, and the item stays consumed;
                // cancellation is not caught and propagates.
                await _mail.SendTemplateOnceAsync(
                    role, template, attachments, source + ":" + role,
                    _ => { }, context);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                _log.LogError(e, "Guild pack {Item} letter to role {Role} failed", use.Item.Entry, role);
            }
        }
        return 0;
    }

    /// <summary>
    /// For example, with op 6 and param 20, an Official of 15 gives 15 &lt;= 20, which is true; any
    /// op outside 1–6 is false.
    /// </summary>
    private static bool Compare(long op, long value, long param) => op switch
    {
        1 => value == param,
        2 => value != param,
        3 => value > param,
        4 => value >= param,
        5 => value < param,
        6 => value <= param,
        _ => false
    };
    private static bool DefaultIcon(JsonElement row) => GameData.Int(row, "_iDefaultUnlock") == 1;

    /// <summary>
    /// With a null guild, only default-unlocked icons count.
    /// </summary>
    private bool IconUnlocked(GuildStore.State? g, JsonElement row)
        => DefaultIcon(row) || g?.UnlockedHeadIcons.ContainsKey(GameData.Int(row, "_iID")) == true;
    private static IEnumerable<UnLockHeadIcon> UnlockedIcons(GuildStore.State g) =>
        g.UnlockedHeadIcons.OrderBy(p => p.Key).Select(p =>
            new UnLockHeadIcon { Id = (int)p.Key, Removetime = p.Value });

    private IEnumerable<ShopCommodityInfo> StoreCounts(GuildStore.State g)
    {
        // Counts stored for an earlier week are reported as 0 without clearing them; the reset
        // happens on the next purchase.
        var current = g.ShopCommodityWeek == WeekStart;
        return _data.Table("ShopCommodityConfig").Values
            .Where(r => GameData.Int(r, "_iClassID") == 2702)
            .Select(r => (int)GameData.Int(r, "_iID")).Order()
            .Select(id => new ShopCommodityInfo
            {
                Commodityid = id,
                Buycount = current ? g.ShopCommodityBuys.GetValueOrDefault(id) : 0
            });
    }

    public Task BuyCommodityAsync(GameSession s, BuyGuildCommodityReq req)
        => RunGuildAsync(s, [], [], () => BuyCommodityCoreAsync(s, req),
            false, false, true);

    private async Task BuyCommodityCoreAsync(GameSession s, BuyGuildCommodityReq req)
    {
        var g = Own(s);
        var row = _data.Row("ShopCommodityConfig", req.CommodityId);
        // 462 is returned when the session has no guild. 82 covers a missing row, a class other
        // than 2702, or a count outside 1–999.
        int code = g == null ? 462
            : row == null || GameData.Int(row.Value, "_iClassID") != 2702
                || req.Count is < 1 or > 999 ? 82 : 0;
        // The price array must start with 104 and carry a non-negative unit price at index 1.
        // Delivery per unit is at least 1.
        var price = code == 0 ? Flat(row!.Value, "_kItemPerPrice") : [];
        var entry = code == 0 ? (int)GameData.Int(row!.Value, "_iItemId") : 0;
        var deliver = code == 0 ? Math.Max(1, (int)GameData.Int(row!.Value, "_iItemPerMount")) : 0;
        if (code == 0 && (price.Length < 2 || price[0] != 104 || price[1] < 0
                || _data.Row("ItemConfig", entry) == null))
        {
            code = 82;
        }
        if (code == 0 && !_functions.ConditionMet(s, GameData.Int(row!.Value, "_iIsBuy")))
        {
            code = ErrStorePosition;
        }
        var week = WeekStart;
        // Earlier purchases count toward the limit only if the stored week is the current week.
        var bought = code == 0 && g!.ShopCommodityWeek == week
            ? g.ShopCommodityBuys.GetValueOrDefault(req.CommodityId) : 0;
        var limit = code == 0 ? GameData.Int(row!.Value, "_iPurchaseNum") : 0;
        // A limit of 0 or less means no limit. Otherwise, with limit 5, 3 already bought and a
        // request for 3, the total of 6 exceeds 5 and the purchase is rejected.
        if (code == 0 && limit > 0 && bought + req.Count > limit) code = ErrStoreLimit;
        // With a unit price of 50 and a count of 4, the debit is 200; overflow throws instead of
        // wrapping.
        var debit = code == 0 ? checked(price[1] * req.Count) : 0L;
        if (code == 0 && g!.Money < debit) code = ErrStoreFunds;
        if (code == 0)
        {
            // The buy dictionary is copied so the rollback can rebuild it exactly.
            var old = (g!.Money, g.ShopCommodityWeek,
                new Dictionary<int, int>(g.ShopCommodityBuys));
            // On a week rollover, the old counts are cleared before the new count is recorded.
            if (g.ShopCommodityWeek != week)
            {
                g.ShopCommodityWeek = week;
                g.ShopCommodityBuys.Clear();
            }
            g.ShopCommodityBuys[req.CommodityId] = bought + req.Count;
            g.Money -= debit;
            // With a count of 4 and 10 delivered per unit, 40 units are granted.
            var units = checked(req.Count * deliver);
            var id = Guid.NewGuid().ToString("N");
            var owner = new EconomyOwner(EconomyOwnerKind.Guild,
                g.Id.ToString(CultureInfo.InvariantCulture));
            var actor = new EconomyOwner(EconomyOwnerKind.Role,
                s.Role.Id.ToString(CultureInfo.InvariantCulture));
            // The ledger always records the item source to the buyer's inventory. A treasury sink
            // leg is added only when something was actually paid.
            var effects = new List<EconomyEffect>
            {
                new(new EconomyAsset(EconomyAssetKind.Item, entry, ""), actor,
                    EconomyCompartment.Inventory, units, EconomyLegKind.Source,
                    EconomyReason.ShopGoods)
            };
            if (debit > 0)
            {
                effects.Add(new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), owner,
                    EconomyCompartment.GuildTreasury, -debit, EconomyLegKind.Sink,
                    EconomyReason.GuildResourceSpend));
            }
            // The same generated id appears in the envelope and its guild-store key.
            var economy = new EconomyEnvelope(id, s.Account, s.Role.Id, "guild-store",
                $"{req.CommodityId}:{req.Count}",
                $"guild-store:{g.Id}:{s.Role.Id}:{id}", NowMs(), effects, []);
            var ok = false;
            try
            {
                // The item grant, the guild save and the economy record share one transaction; a
                // null exchange result counts as failure.
                ok = (await _character.ExchangeLockedAsync(s, [],
                    [(entry, units)], null, true, true, tx =>
                {
                    _store.EnlistSave(g, tx, "guild disappeared during store purchase");
                    tx.WithEconomy(economy);
                })) != null;
            }
            catch (RowMissingException e) when (e.Is("guild", g.Id))
            {
            }
            finally
            {
                // On failure, money, week and buy counts return to the snapshot taken before
                // mutation.
                if (!ok)
                {
                    (g.Money, g.ShopCommodityWeek) = (old.Money, old.ShopCommodityWeek);
                    g.ShopCommodityBuys.Clear();
                    foreach (var (goods, count) in old.Item3) g.ShopCommodityBuys[goods] = count;
                }
            }
            if (!ok) code = 24;
        }
        // The response is sent for every outcome, but the resource and commodity-count
        // notifications go out only on success.
        await s.SendGameAsync(BuyCommodity, new BuyGuildCommodityRes
        {
            Result = code,
            CommodityId = req.CommodityId,
            Count = req.Count
        });
        if (code != 0) return;
        await PushBase(g!, new GuildBaseInfoChangeNtf
        {
            Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource,
            Resource = Resource(g!)
        });
        var state = new GuildBaseInfoChangeNtf
        {
            Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeShopCommodityInfo
        };
        state.ShopCommodityData.AddRange(StoreCounts(g!));
        await PushBase(g!, state);
    }

    /// <summary>
    /// A missing or non-array field yields an empty array, and non-numeric elements become 0.
    /// </summary>
    private static long[] Flat(JsonElement row, string field)
        => row.TryGetProperty(field, out var arr) && arr.ValueKind == JsonValueKind.Array
            ? arr.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];

    private static LanguageParam Str(string value) =>
        new() { Tp = LanguageParamType.Str, StrParam = value };
    private static LanguageParam Int(long value) =>
        new() { Tp = LanguageParamType.Int, IntParam = value };
    /// <summary>
    /// Builds a serialized event stamped with the current UTC time, tagging the listed players and
    /// language params.
    /// </summary>
    internal static byte[] JournalRow(int cfgId, long[] players, params LanguageParam[] values)
    {
        var m = new GuildEventData
        {
            EventCfgID = cfgId,
            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Param = new LanguageData()
        };
        m.PlayerID.AddRange(players);
        m.Param.Param.AddRange(values);
        return m.ToByteArray();
    }

    private void Journal(GuildStore.State g, int cfgId, long[] players, params LanguageParam[] values)
    {
        // The store's journal cap is refreshed from config on every append, clamped to 1–10,000
        // with a default of 500.
        _store.JournalCap = (int)Math.Clamp(Setting("GuildEventDateMaxNum", 500)[0], 1, 10_000);
        g.PendingEvents.Add(JournalRow(cfgId, players, values));
    }

    internal static byte[] AuctionWonRow(long winner, string winnerName, long itemId) =>
        JournalRow(EvAuction, [winner], Str(winnerName), Int(itemId));

    private long JournalType(long cfgId)
    {
        // An unknown event config yields type 0.
        return _data.Row("GuildEventConfig", cfgId) is { } row ? GameData.Int(row, "_iType") : 0;
    }

    public Task EventsAsync(GameSession s, GuildEventReq req)
        => RunGuildAsync(s, [], [], () => EventsCoreAsync(s, req), false, false, false);

    private Task EventsCoreAsync(GameSession s, GuildEventReq req)
    {
        var g = Own(s);
        var res = new GuildEventResp
        {
            FromIndex = req.FromIndex,
            Count = req.Count,
            GetUp = req.GetUp,
            OnlyShowMe = req.OnlyShowMe
        };
        if (g == null)
        {
            res.Result = 462;
            return s.SendGameAsync(Events, res);
        }
        var raw = _store.Journal(g.Id);
        // LastIndex is the index of the first raw entry, or 0 when the journal is empty.
        res.LastIndex = raw.Count == 0 ? 0 : raw[0].Idx;
        // An empty type filter keeps every event.
        var types = req.ValidType.ToHashSet();
        var me = s.Role.Id;
        var rows = raw
            .Select(r => (r.Idx, Data: GuildEventData.Parser.ParseFrom(r.Payload)))
            .Where(r => types.Count == 0 || types.Contains(JournalType(r.Data.EventCfgID)))
            .Where(r => !req.OnlyShowMe || r.Data.PlayerID.Contains(me))
            .ToList();
        // A count of 0 or less means 20, and any request is clamped to 1–100.
        var n = (int)Math.Clamp(req.Count <= 0 ? 20 : req.Count, 1, 100);
        // When paging up, or with no start index, up to n rows at or below FromIndex are taken
        // from the front; otherwise the last n rows above FromIndex are taken. Rows keep the
        // journal's order.
        var page = req.GetUp || req.FromIndex <= 0
            ? rows.Where(r => req.FromIndex <= 0 || r.Idx <= req.FromIndex).Take(n).ToList()
            : rows.Where(r => r.Idx > req.FromIndex).TakeLast(n).ToList();
        res.Datas.AddRange(page.Select(r => new GuildEventResp.Types.eventData
        {
            Data = r.Data,
            Index = r.Idx
        }));
        // The edge flags compare the page ends with the filtered list's ends; an empty page
        // reports both edges reached, so no index is read from an empty list.
        res.ToTop = page.Count == 0 || page[^1].Idx == rows[^1].Idx;
        res.ToBottom = page.Count == 0 || page[0].Idx == rows[0].Idx;
        return s.SendGameAsync(Events, res);
    }

    // GuildGameplayMember01 = [maxnum, operator, param] (official <= 20 by default)
    private long[] EliteRule => Setting("GuildGameplayMember01", 40, 6, 20)!;

    /// <summary>
    /// With the default rule [40, 6, 20], up to 40 elites are allowed.
    /// </summary>
    internal int LeagueEliteMax => (int)Math.Clamp(EliteRule[0], 1, 40);
    private bool ElitePositionOk(int official)
    {
        var rule = EliteRule;
        // Unlike `Compare`, a short rule or an unknown operator allows any position. Under the
        // default rule, an Official of 15 passes because 15 <= 20.
        return rule.Length < 3 || rule[1] switch
        {
            1 => official == rule[2],
            2 => official != rule[2],
            3 => official > rule[2],
            4 => official >= rule[2],
            5 => official < rule[2],
            6 => official <= rule[2],
            _ => true
        };
    }

    /// <summary>
    /// Elite slots whose role has left the guild are filtered out here rather than removed from
    /// state.
    /// </summary>
    internal static Dictionary<int, long> LeagueElites(GuildStore.State g) =>
        g.LeagueElites.Where(p => g.Members.ContainsKey(p.Value)).ToDictionary(p => p.Key, p => p.Value);

    internal static bool IsLeagueElite(GuildStore.State g, long role) =>
        g.Members.ContainsKey(role) && g.LeagueElites.ContainsValue(role);

    private static EliteGroup EliteGroupOf(GuildStore.State g)
    {
        var group = new EliteGroup { LabelType = EnumLabelType.LeagueLabel, Version = g.LeagueEliteVersion };
        group.ElitUnitData.AddRange(LeagueElites(g).OrderBy(p => p.Key)
            .Select(p => new EliteUnit { Index = p.Key, PlayerId = p.Value }));
        return group;
    }

    public Task EliteQueryAsync(GameSession s)
        => RunGuildAsync(s, [], [], () => EliteQueryCoreAsync(s), false, false, false);

    public Task EliteSaveAsync(GameSession s, QuickJoinEliteGroupReq req)
        => RunGuildAsync(s, [], [], () => EliteSaveCoreAsync(s, req), false, false, false);

    private Task EliteQueryCoreAsync(GameSession s)
    {
        var res = new GetEliteGroupDataRes();
        var g = Own(s);
        // Without a guild, an empty response is sent instead of an error.
        if (g != null) res.EliteGroupData.Add(EliteGroupOf(g));
        return s.SendGameAsync(EliteQuery, res);
    }
}
