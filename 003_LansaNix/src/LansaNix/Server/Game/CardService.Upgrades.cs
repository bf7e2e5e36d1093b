/*
 * Handles three card requests, each under the session's character lock: reverting a card to level
 * and star 0 with a refund, raising its star, and raising its level. Each handler builds one
 * result code, and later checks only run while it is still 0. The card itself changes only inside
 * ExchangeLockedAsync, whose staging callback edits the staged copy while the exchange charges the
 * costs. Upgrades record what was paid in string attributes through RecordCost, 510 to 513 for
 * level and 520 to 529 for star. Revert reads that ledger back, merges it into refund goods and
 * clears it with Reset. Each handler replies with its result code, also on failure.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

public sealed partial class CardService
{
    public async Task RevertAsync(GameSession session, CardRevertReq req)
    {
        // The lock is held through the replies, so a second request for the same session waits
        // until this one has sent its answer.
        using (await CharacterService.Lock(session))
        {
            var card = session.Items.FirstOrDefault(i => i.Guid == req.CardGuid);
            var level = (int)(card?.Attrs?.GetValueOrDefault(501) ?? 0);
            var stars = (int)(card?.Attrs?.GetValueOrDefault(502) ?? 0);
            // Result 150 means no card with that guid. Result 1804 means the card has neither
            // level nor stars, so there is nothing to revert.
            var result = card == null ? 150 : level == 0 && stars == 0 ? 1804 : 0;
            var ledger = new List<PaidCost>();
            if (result == 0)
            {
                // A ledger that cannot be parsed throws InvalidDataException, which becomes result
                // 82 rather than a partial refund.
                try { ledger = ReadLedger(card!); }
                catch (InvalidDataException) { result = 82; }
            }
            // The fee row is the first object row of CardReturnCostConfig, whatever the card's
            // entry. The item row only decides whether it is looked up, so a card missing from
            // ItemConfig gets no fee and so result 82.
            var itemRow = card != null ? _data.Row("ItemConfig", card.Entry) : null;
            var row = itemRow == null
                ? default
                : _data.Table("CardReturnCostConfig").Values.FirstOrDefault(r => r.ValueKind == JsonValueKind.Object);
            var fee = row.ValueKind == JsonValueKind.Object ? Cost(row, "_iCost") : new List<(int Entry, long Count)>();
            if (result == 0 && fee.Count == 0) result = 82;
            var goods = new List<((int Entry, int BindType, long BindExpire, int CardType) Key, long Count)>();
            if (result == 0)
            {
                try
                {
                    // Ledger lines with equal entry, bind type, bind expiry and card type merge.
                    // For example, counts 3 and 2 for the same key become one good of 5.
                    // Enumerable.Sum on long is checked, so an overflowing total throws.
                    goods = ledger
                        .GroupBy(x => (x.Entry, x.BindType, x.BindExpire, x.CardType))
                        .Select(g => (g.Key, Count: g.Sum(x => x.Count)))
                        .ToList();
                }
                catch (OverflowException) { result = 82; }
            }
            // AttributedGood takes an int count, so totals above int.MaxValue are rejected before
            // the cast below.
            if (result == 0 && goods.Any(g => g.Count > int.MaxValue)) result = 82;
            var attributed = result == 0
                ? goods.Select(g => new CharacterService.AttributedGood(g.Key.Entry, (int)g.Count, g.Key.BindType, g.Key.BindExpire, g.Key.CardType)).ToList()
                : new List<CharacterService.AttributedGood>();
            // Every refunded entry must have an ItemConfig row, or nothing is exchanged.
            if (result == 0 && attributed.Any(g => _data.Row("ItemConfig", g.Entry) is null))
            {
                result = 82;
            }
            List<InvItem>? rolled = null;
            // The exchange charges the fee, takes the card back to level and star 0 with an empty
            // ledger and grants the refund. A null return means it failed, and the shortage code
            // is sent instead.
            if (result == 0 && (rolled = await _character.ExchangeLockedAsync(
                    session, fee, Array.Empty<(int, int)>(), null, false, false,
                    null,
                    card!.Guid, attributed, default, null, null, null, 0L, 0L, null, true, null, null,
                    staged => Reset(staged.Single(i => i.Guid == card.Guid)),
                    taken => rolled = taken)) == null)
            {
                // On a failed exchange the reply carries ShortageOf's code for the fee instead of
                // 0.
                result = _character.ShortageOf(session, fee);
            }
            if (result == 0 && card != null) await _character.ItemsChangedAsync(session);
            // The committed card replaces the live one, so the reply reads it afresh.
            card = session.Items.FirstOrDefault(i => i.Guid == req.CardGuid) ?? card;
            // Attribute 530 is the card type, the same value used below to match refunded items.
            var reply = new CardRevertResp { Result = result, CardGuid = req.CardGuid, EntryId = card?.Entry ?? 0, Type = (int)(card?.Attrs?.GetValueOrDefault(530) ?? 0) };
            if (card != null) { reply.IsBind = card.BindType != 0; reply.BindInfo = new ItemBindInfo { ItemBindType = (ItemBindType)card.BindType, ExpireTimeStamp = card.BindExpire }; }
            if (result == 0)
            {
                foreach (var good in attributed)
                {
                    var data = _data.Row("ItemConfig", good.Entry);
                    // Items whose config _iType is 1 are granted but left out of the reply list.
                    if (data.HasValue && GameData.Int(data.Value, "_iType") == 1) continue;
                    // This picks the first returned item that matches all four grouping keys. Its
                    // info gets the grouped count as Stack, so the reply shows the refunded amount
                    // rather than the item's stack size.
                    var taken = rolled!.First(i =>
                        i.Entry == good.Entry && i.BindType == good.BindType && i.BindExpire == good.BindExpire
                        && (i.Attrs?.GetValueOrDefault(530) ?? 0) == good.CardType);
                    var cloned = _character.ItemInfoOf(taken); cloned.Stack = good.Count;
                    reply.RevertCards.Add(cloned);
                }
                // The reverted card itself is always the last entry.
                reply.RevertCards.Add(_character.ItemInfoOf(card!));
            }
            await session.SendGameAsync(Revert, reply);
        }
    }

    static void Reset(InvItem card)
    {
        // Removing 501 and 502 returns level and star to 0. The string keys 510 to 529 cover both
        // the level and the star ledgers. The keys are copied with ToArray so the dictionary is
        // not changed while it is being enumerated.
        card.Attrs?.Remove(501);
        card.Attrs?.Remove(502);
        foreach (var key in card.StringAttrs?.Keys.Where(key => key is >= 510 and <= 529).ToArray() ?? []) card.StringAttrs!.Remove(key);
    }

    public async Task StarUpAsync(GameSession session, CardStarUpReq req)
    {
        using (await CharacterService.Lock(session))
        {
            // The card is found by source type, guid, grid type and slot. MissingTarget maps a
            // miss to a source-specific code.
            var card = ProgressTarget(session, (int)req.SourceType, req.Guid, (int)req.GridType, req.SlotIndex);
            var tier = (int)(card?.Attrs?.GetValueOrDefault(502) ?? 0);
            var row = card == null ? default(JsonElement?) : CardRow(card.Entry, tier);
            int result;
            // Result 1802 means the card is at its top star: a row exists for the current tier but
            // none for tier + 1.
            if (card == null) result = MissingTarget((int)req.SourceType);
            else if (row == null) result = 82;
            else result = CardRow(card.Entry, tier + 1) == null ? 1802 : 0;
            var fee = row.HasValue ? Cost(row.Value, "_kCost") : new List<(int, long)>();
            // PickCosts runs even when an earlier check failed. Its code only counts while the
            // result is still 0.
            var payment = card == null ? default : PickCosts(session, card, fee, normalCards: true);
            if (result == 0 && fee.Count == 0) result = 82;
            if (result == 0 && payment.code != 0) result = payment.code;
            // The ledger for this payment must fit into string attributes 520 to 529, or the
            // star-up is refused.
            if (result == 0 && !LedgerFits(card!, payment.ledger, 520, 529)) result = 82;
            var economyCosts = result == 0 ? CardPaymentCosts(session, payment.costs, payment.picks) : new List<(int, long)>();
            InventoryGridPlan? nextPlans = null;
            DBLibraryInfo? nextLibrary = null;
            var tierGains = new List<(int, int)>();
            // The library change is worked out on clones, so a failed exchange leaves
            // session.Library untouched. The commit callback installs the new library.
            if (result == 0 && session.Library != null)
            {
                var inscribed = card!.Clone();
                (inscribed.Attrs ??= new())[502] = tier + 1;
                var library = session.Library.Clone();
                var before = library.Cards.GetValueOrDefault(card!.Entry);
                var beforeStar = before?.CardStar ?? 0;
                var unlocked = before?.Unlock == true;
                if (Observe(library, inscribed)) nextLibrary = library;
                // Tier points are granted only if the card was already unlocked before this
                // star-up. They depend on its library star before and after Observe.
                var tierPoints = unlocked ? TierPoints(card.Entry, beforeStar, library.Cards[card.Entry].CardStar) : 0;
                if (tierPoints > 0) { var point = Param("LibraryOverviewPointID"); if (point > 0) tierGains.Add((point, tierPoints)); }
            }
            // When the library changed, its serialized blob is written in the same transaction as
            // the item exchange. A null return means the exchange failed, giving result 154.
            if (result == 0 && (await _character.ExchangeLockedAsync(
                    session, payment.costs, tierGains, payment.picks, false, false,
                    nextLibrary == null ? null : tx => tx.RoleBlob(session.Role.Id, "library", nextLibrary.ToByteArray()),
                    card!.Guid, null, default, null, null, null, 0L, 0L,
                    () => { if (nextLibrary != null) session.Library = nextLibrary; },
                    true, null, null,
                    staged =>
                    {
                        // The staged card takes the new star and records what was paid for it.
                        var next = staged.Single(i => i.Guid == card.Guid);
                        (next.Attrs ??= new())[502] = tier + 1;
                        RecordCost(next, payment.ledger, 520, 529);
                    },
                    economy: _character.FamilyEconomy(session, "cd13a/card-star", economyCosts, tierGains, new { card = card.Entry, tier, target = tier + 1 }))) == null) result = 154;
            var response = new CardStarUpResp { Result = result, SourceType = req.SourceType, Guid = req.Guid, SlotIndex = req.SlotIndex, GridType = req.GridType };
            // The new star count is taken before the increment below changes tier.
            response.NewStarNum = result == 0 ? tier + 1 : tier;
            // For an equip-source card with a negative grid, the reply goes out before the item,
            // library and socket syncs. In every other case it goes out after them.
            var sentEarly = result == 0 && req.SourceType == CardLevelSourceType.Equip && card != null && card.Grid < 0;
            if (sentEarly) { await session.SendGameAsync(StarUp, response); }
            // A negative grid also triggers NotifySocketsChangedAsync after the item change is
            // pushed.
            if (result == 0 && card != null) { tier++; await _character.ItemsChangedAsync(session, card.Grid < 0); if (nextPlans != null) await CharacterService.SyncAsync(session, StorageHoleSync, nextPlans.Clone()); if (nextLibrary != null) await CharacterService.SyncAsync(session, LibrarySync, session.Library!.Clone()); if (card.Grid < 0) await NotifySocketsChangedAsync(session); }
            if (!sentEarly) { await session.SendGameAsync(StarUp, response); }
        }
    }

    /// <summary>
    /// Raises a card one level: the upgrade row of its level, part and quality names the cost,
    /// paid from other pristine copies and money, and recorded in ledger attributes 510 to 513 so a
    /// revert can refund it. A card whose next level has no row is at its maximum.
    /// </summary>
    public async Task LevelUpAsync(GameSession session, CardLevelUpReq req)
    {
        using (await CharacterService.Lock(session))
        {
            // Attribute 501 holds the level. A card without it counts as level 0.
            var card = ProgressTarget(session, (int)req.SourceType, req.Guid, (int)req.GridType, req.SlotIndex);
            var level = (int)(card?.Attrs?.GetValueOrDefault(501) ?? 0);
            var row = card == null ? null : UpgradeRow(card, level);
            // Result 1801 means the upgrade row for level + 1 is missing, so the card is at its
            // top level.
            int result = card == null ? MissingTarget((int)req.SourceType)
                : row == null ? 82
                : UpgradeRow(card, level + 1) == null ? 1801 : 0;
            var fee = row.HasValue ? Cost(row.Value, "_iCost") : new List<(int, long)>();
            var payment = card == null ? default : PickCosts(session, card, fee, normalCards: true);
            if (result == 0 && fee.Count == 0) result = 82;
            if (result == 0 && payment.code != 0) result = payment.code;
            // The ledger for this payment must fit into string attributes 510 to 513, or the
            // level-up is refused.
            if (result == 0 && !LedgerFits(card!, payment.ledger, 510, 513)) result = 82;
            // Level-up grants nothing and does not touch the library. Only the paid costs and the
            // staged level and ledger change, and a null return gives result 154.
            if (result == 0 && await _character.ExchangeLockedAsync(session, payment.costs, [], payment.picks, false, false,
                    reservedGuid: card!.Guid, asyncCommit: true,
                    stageItems: staged =>
                    {
                        var next = staged.Single(i => i.Guid == card.Guid);
                        (next.Attrs ??= new())[501] = level + 1;
                        RecordCost(next, payment.ledger, 510, 513);
                    },
                    economy: _character.FamilyEconomy(session, "cd13a/card-level", CardPaymentCosts(session, payment.costs, payment.picks), [],
                        new { card = card.Entry, level, target = level + 1 })) == null) result = 154;
            // Unlike the usual star-up order, the reply is sent before the item change and socket
            // notification are pushed.
            await session.SendGameAsync(LevelUp, new CardLevelUpResp { Result = result, SourceType = req.SourceType, Guid = req.Guid, SlotIndex = req.SlotIndex, GridType = req.GridType, NewLevel = result == 0 ? level + 1 : level });
            if (result == 0)
            {
                await _character.ItemsChangedAsync(session, card!.Grid < 0);
                if (card.Grid < 0) await NotifySocketsChangedAsync(session);
            }
        }
    }
}
