/*
 * Keeps a role's card library in step with its inventory and turns collected cards into unlocks.
 * Gained items and kills are folded into the library as new entries, highest star, the treasured
 * flag and wild-monster kill counts; it is saved and then pushed to the client by a detached sync
 * only while the same attachment is still live. Unlocks, whether requested by the client or queued
 * for cards in the collection set, run under the role's owner and character lock. They commit the
 * library together with any point award and replace session.Library only from the commit callback.
 * Publishing then syncs the library and runs refresh and change callbacks.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using Romsg;
namespace LansaNix.Server.Game;
public sealed partial class CardService
{
    private static bool Pristine(InvItem item)
    {
        // True only when attributes 501, 502 and 530 are absent or zero and the item has no string
        // attributes; a null attribute map counts as empty.
        return (item.Attrs?.GetValueOrDefault(501) ?? 0L) == 0L && (item.Attrs?.GetValueOrDefault(502) ?? 0L) == 0L && (item.Attrs?.GetValueOrDefault(530) ?? 0L) == 0L && (item.StringAttrs?.Count ?? 0) == 0;
    }
    private static List<PaidCost> ReadLedger(InvItem card)
    {
        var result = new List<PaidCost>();
        // Only string attributes 510–513 and 520–529 are ledger slots; every other key is skipped.
        // Entries come out in the dictionary's enumeration order.
        foreach (var (key, value) in card.StringAttrs ?? new())
        {
            if (key is < 510 or > 529 or (> 513 and < 520)) continue;
            string[] parts = value.Split('|');
            // Each slot holds at least five '|'-separated fields. One malformed or out-of-range
            // slot makes the whole read throw instead of returning a partial list, e.g.
            // "7|100|0|0|3" fails because the last field must be 0–2.
            if (parts.Length < 5 || !int.TryParse(parts[0], out int item) || !long.TryParse(parts[1], out long cents) ||
                !int.TryParse(parts[2], out int a) || !long.TryParse(parts[3], out long l) ||
                !int.TryParse(parts[4], out int b) || item <= 0 || cents <= 0 || a is < 0 or > 2 || l < 0 || b is < 0 or > 2)
                throw new InvalidDataException("invalid card cost history");
            result.Add(new(item, cents, a, l, b));
        }
        return result;
    }

    private void OnItemGained(GameSession session, int entry, int count)
    {
        if (session.Library is null || !_character.IsCard(entry)) return;
        bool changed = false;
        // A gained card gets a library entry even before any inventory item is observed, so a
        // missing entry alone counts as a change.
        if (!session.Library.Cards.ContainsKey(entry)) { session.Library.Cards[entry] = new() { CardId = entry }; changed = true; }
        // Every inventory stack with this entry is observed, so the highest star or treasured flag
        // among duplicates wins.
        foreach (var card in session.Items.Where(i => i.Entry == entry))
            changed |= Observe(session.Library, card);
        if (changed)
        {
            SaveLibrary(session);
            var attachment = session.Attachment;
            // The attachment is captured before scheduling, so a sync that runs after a reconnect
            // or cancellation becomes a no-op instead of writing to a newer attachment.
            _loop.TrackRuntimeDetached("card library sync", () => attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment)
                ? CharacterService.SyncAsync(session, LibrarySync, session.Library.Clone(), null) : Task.CompletedTask);
        }
        // Runs whether or not anything changed, so cards already owned but not yet collected are
        // still picked up.
        QueueCollection(session);
    }

    private CharacterService.FirstCardSightPlan? StageFirstCardSight(GameSession session, IReadOnlyList<int> entries, int monster)
    {
        if (session.Library is null) return null;
        // Work is done on a clone; session.Library is replaced only by the commit callback below,
        // so a failed or abandoned plan leaves the live library untouched.
        var next = session.Library.Clone();
        bool changed = CountMonsterKill(next, monster);
        foreach (var entry in entries.Distinct())
            if (_character.IsCard(entry) && !next.Cards.ContainsKey(entry)) { next.Cards[entry] = new() { CardId = entry }; changed = true; }
        var gained = entries.ToHashSet();
        foreach (var card in session.Items.Where(i => gained.Contains(i.Entry))) changed |= Observe(next, card);
        // Returning null tells the caller there is nothing to stage, neither a kill count nor a
        // card change.
        if (!changed) return null;
        var attachment = session.Attachment;
        // Computed before the plan runs: these are the cards that will be new relative to the live
        // library, sorted so follow-up keys are added in a stable order.
        int[] newCards = next.Cards.Keys.Except(session.Library.Cards.Keys).Order().ToArray();
        long role = session.Role.Id; long epoch = session.Owner?.LifecycleEpoch ?? 0;
        return new CharacterService.FirstCardSightPlan(builder =>
        {
            // A kill count or star change without new cards writes only the library blob and
            // leaves the follow-up set unread and unchanged.
            if (newCards.Length == 0) { builder.RoleBlob(role, "library", next.ToByteArray()); return; }
            // An existing follow-up blob is merged with the new keys; an empty or missing blob
            // starts an empty set, and the set's uniqueness keeps a repeated key from being stored
            // twice.
            var followup = _roles.ReadTaskFollowup(builder, role) is { Length: > 0 } blob ? JsonSerializer.Deserialize<HashSet<string>>(blob) ?? [] : [];
            foreach (int item in newCards) followup.Add($"card-sight/{role}/{epoch}/{item}");
            builder.RoleBlob(role, "library", next.ToByteArray());
            builder.RoleBlob(role, "task_followup", JsonSerializer.SerializeToUtf8Bytes(followup));
        }, () => { session.Library = next; if (attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment))
                _loop.TrackRuntimeDetached("card library sync", () => attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment) ? CharacterService.SyncAsync(session, LibrarySync, session.Library.Clone(), null) : Task.CompletedTask); });
    }

    public async Task UnlockAsync(GameSession session, LibraryCardUnlockReq req)
    {
        // The whole-role reservation keeps this unlock from interleaving with other role-wide
        // work; it is released in the finally block even if the unlock throws.
        var owner = await session.Owners.EnterAsync("card/unlock", ReservationKey.Role(session.Role.Id, "WholeRole"));
        try
        {
        var context = owner.Context;
        context.AssertRole(session.Role.Id); context.BindPresentation(session);
        var attachment = session.Attachment;
        bool failed = false;
        bool ok;
        int error;
        using (await CharacterService.Lock(session, context))
        {
            // A request is accepted only when the card is in the library and the requested kind
            // (normal or treasure) is not yet unlocked.
            ok = session.Library?.Cards.TryGetValue(req.CardId, out var current) == true && (req.IsTreasure ? !current.TreasureUnlock : !current.Unlock);
            if (ok)
            {
                ok = await CommitUnlockAsync(session, req.CardId, req.IsTreasure, true);
                failed = !ok;
            }
            // Error mapping: 24 for no library or a failed commit, 150 for a card missing from the
            // library, otherwise 1813, which is also the already-unlocked case. It is ignored when
            // ok is true.
            error = session.Library is null || failed ? 24 : !session.Library.Cards.ContainsKey(req.CardId) ? 150 : 1813;
        }
        // Publishing happens after the character lock is released but still inside the owner
        // reservation.
        if (ok) await PublishUnlockAsync(session, context, attachment);
        if (attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment))
            await session.SendGameAsync(LibraryCardUnlock, new LibraryCardUnlockResp { Result = ok ? 0 : error, CardId = req.CardId });
        }
        finally { owner.Dispose(); }
    }

    private async Task<bool> CommitUnlockAsync(GameSession session, int card, bool treasure, bool notice)
    {
        // The caller must have checked that the library exists and contains the card; the indexer
        // throws otherwise.
        var next = session.Library!.Clone();
        var entry = next.Cards[card];
        if (treasure) entry.TreasureUnlock = true; else entry.Unlock = true;
        long role = session.Role.Id, epoch = session.Owner!.LifecycleEpoch;
        byte[] bytes = next.ToByteArray();
        // Treasure unlocks never award points. A normal unlock at star 2 sums the configured
        // points for tiers 0, 1 and 2.
        int points = treasure ? 0 : CardUnlockPoints(card, entry.CardStar), item = Param("LibraryOverviewPointID");
        // With no points or no configured point item the unlock is committed on its own.
        // Exceptions here are not caught, unlike the award path.
        if (points <= 0 || item <= 0)
        {
            await _roles.CommitCardUnlockAsync(role, epoch, card, treasure, bytes, session.Items, _character.FamilyEconomy(session, "cd13a/card-unlock", [], [], new { card, treasure }), () => session.Library = next); return true;
        }
        try
        {
            // The library bytes are staged inside the award transaction, so the points and the
            // unlock flag commit together; the session's library is swapped only after that
            // commit.
            bool succeeded = await _character.ApplyAwardAsync(session, new AwardPlan(0, 0, [new AwardGrant(item, points, 0, 0)]), 0, null, null, null, 1, null, null, null,
                builder => _roles.StageCardUnlock(builder, role, epoch, card, false, bytes), true, () => session.Library = next, null,
                new CharacterService.OwnedAwardSource("cd13e/library-award", $"library-card/{role}/{card}", new { Kind = 1, Card = card, Item = item, Points = points }), !notice, null);
            if (succeeded) _log.LogInformation("{Name} unlocks card {Card} (treasure {Treasure}): {Points} x {Item}",
                session.Role.Name, card, treasure, points, item);
            return succeeded;
        }
        catch (Exception fault) when (fault is not OperationCanceledException)
        {
            // Any non-cancellation failure becomes false, which UnlockAsync reports as error 24;
            // cancellation still propagates.
            _log.LogError(fault, "Card {Card} unlock failed for {Role}", card, role); return false;
        }
    }

    private async Task PublishUnlockAsync(GameSession session, OwnerContext context, AttachmentLease? attachment)
    {
        // The library sync is sent only to the attachment captured before the unlock started.
        if (attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment)) await CharacterService.SyncAsync(session, LibrarySync, session.Library!.Clone(), null);
        var refresh = RequiredCollectionRefresh;
        // The required refresh runs even when the client has detached; its failure is logged and
        // does not stop the callbacks below.
        if (refresh != null) try { await refresh(session, context); }
        catch (Exception fault) { _log.LogError(fault, "Mandatory card quest refresh remains pending for role {Role}", session.Role.Id); }
        if (attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment))
            foreach (var callback in CollectionChanged)
                try { await callback(session); } catch (Exception fault) { _log.LogError(fault, "Card collection callback failed for role {Role}", session.Role.Id); }
    }
    /// <summary>
    /// Passing -1 as the exclusive start makes the sum include tier 0 up to the reached star.
    /// </summary>
    private int CardUnlockPoints(int card, int reachedStar) => TierPoints(card, -1, reachedStar);
    private void SaveLibrary(GameSession session) => _roles.SaveLibrary(session.Role.Id, session.Library!.ToByteArray(), null);

    private int RollFlashOutput(JsonElement outputRow)
    {
        // Returns 0 when the row has no output pool array.
        if (!outputRow.TryGetProperty("_kOutputPool", out var groups) || groups.ValueKind != JsonValueKind.Array) return 0;
        var rows = new List<JsonElement>();
        // Rows are gathered per listed group, so a group listed twice contributes its rows twice
        // and doubles their share of the weight.
        foreach (var group in groups.EnumerateArray())
            rows.AddRange(_data.Table("FlashCardPoolConfig").Values.Where(row =>
                GameData.Int(row, "_iGroupID") == group.GetInt32() && GameData.Int(row, "_iWeight") > 0 &&
                row.TryGetProperty("_kCardList", out var cards) && cards.ValueKind == JsonValueKind.Array && cards.GetArrayLength() > 0));
        // Zero is returned when no eligible row exists, because a total of 0 cannot be rolled.
        long total = rows.Sum(row => GameData.Int(row, "_iWeight")); if (total <= 0) return 0;
        var random = Random.Shared.NextInt64(total);
        // Weighted pick in a fixed _iID order: with weights 3 and 5 the roll is in 0–7, 0–2 picks
        // the first row and 3–7 the second. A card is then chosen uniformly from that row's list.
        foreach (var row in rows.OrderBy(row => GameData.Int(row, "_iID")))
        {
            random -= GameData.Int(row, "_iWeight"); if (random >= 0) continue;
            var cards = row.GetProperty("_kCardList"); return cards[Random.Shared.Next(cards.GetArrayLength())].GetInt32();
        }
        return 0;
    }

    private bool Observe(DBLibraryInfo library, InvItem card)
    {
        // Non-card items are ignored and never create library entries.
        if (!_character.IsCard(card.Entry)) return false;
        bool changed = false;
        if (!library.Cards.TryGetValue(card.Entry, out var info)) { library.Cards[card.Entry] = info = new() { CardId = card.Entry }; changed = true; }
        int star = (int)(card.Attrs?.GetValueOrDefault(502) ?? 0L);
        // Star only rises; a lower-star copy never lowers the recorded star.
        if (star > info.CardStar) { info.CardStar = star; changed = true; }
        // The treasured flag is only ever set here, never cleared.
        if ((card.Attrs?.GetValueOrDefault(530) ?? 0L) == 1L && info.Treasured != 1) { info.Treasured = 1; changed = true; }
        return changed;
    }
    private void QueueCollection(GameSession session)
    {
        if (session.Library is not { } library || !library.Cards.Values.Any(Uncollected)) return;
        // Collection is posted to the role's owner queue rather than run inline, so it runs under
        // the owner context CollectOwnedAsync reads.
        _loop.PostOwned(session, () => CollectOwnedAsync(session), "card collection", null);
    }
    /// <summary>
    /// Unlocks, one by one, the cards the library still shows as uncollected; runs posted on the
    /// role's owner and publishes once when any unlocked. A card that fails is logged and the
    /// others still go ahead.
    /// </summary>
    private async Task CollectOwnedAsync(GameSession session)
    {
        // Assumes it runs on the owner loop, where a current context is always present.
        var context = _loop.Owners!.Current!;
        var attachment = session.Attachment;
        bool unlocked = false;
        using (await CharacterService.Lock(session, context))
            foreach (var entry in session.Library?.Cards.Values.Where(Uncollected).ToArray() ?? [])
            {
                int card = entry.CardId;
                try
                {
                    if (UncollectedNormal(entry)) unlocked |= await CommitUnlockAsync(session, card, false, true);
                    // Re-read from session.Library because a successful normal unlock just swapped
                    // in a new library, which makes the snapshot entry stale.
                    if (UncollectedTreasure(session.Library!.Cards[card])) unlocked |= await CommitUnlockAsync(session, card, true, true);
                }
                catch (Exception fault) when (fault is not OperationCanceledException) { LogCollectionFailed(_log, fault, card, session.Role.Id); }
            }
        if (unlocked) await PublishUnlockAsync(session, context, attachment);
    }
    private bool Uncollected(LibraryCardInfo entry) => UncollectedNormal(entry) || UncollectedTreasure(entry);
    private bool UncollectedNormal(LibraryCardInfo entry) => !entry.Unlock && CollectionCards.Contains(entry.CardId);
    /// <summary>
    /// Treasure collection also needs the card's item quality to reach CollectorQuality; a card
    /// with no item config never qualifies.
    /// </summary>
    private bool UncollectedTreasure(LibraryCardInfo entry) => entry.Treasured == 1 && !entry.TreasureUnlock && CollectionCards.Contains(entry.CardId) && ItemConfig.Get(_data, entry.CardId) is { } item && item.Quality >= CollectorQuality;
    /// <summary>
    /// Built once from the cards marked ShowLibrary == 1 and cached for the life of this service.
    /// </summary>
    private HashSet<int> CollectionCards => _collectionCards ??=
        [.. CardConfig.All(_data).Where(row => row.ShowLibrary == 1).Select(row => (int)row.CardId)];

    [LoggerMessage(Level = LogLevel.Error, Message = "Card {Card} collection failed for {Role}")]
    private static partial void LogCollectionFailed(ILogger logger, Exception fault, int card, long role);

    private int TierPoints(int card, int tier)
    {
        // Any missing item row, reward config, quality entry or tier value yields 0 points, not an
        // error.
        if (_data.Row("ItemConfig", card) is not { } item || !_data.Table("PublicParamConfig")
            .TryGetValue("LibraryCardUnlockReward", out var config) || config.ValueKind != JsonValueKind.Object) return 0;
        long quality = GameData.Int(item, "_iQuality");
        if (!config.TryGetProperty(quality.ToString(), out var qualityRow) ||
            qualityRow.ValueKind != JsonValueKind.Object ||
            !qualityRow.TryGetProperty("PointValue", out var values) ||
            values.ValueKind != JsonValueKind.Object ||
            !values.TryGetProperty(tier.ToString(), out var point) ||
            point.ValueKind != JsonValueKind.Number ||
            !point.TryGetInt32(out int value)) return 0;
        // Negative configured values are clamped to 0.
        return Math.Max(0, value);
    }

    private int TierPoints(int card, int fromExclusive, int toInclusive)
    {
        // Absent or invalid tiers contribute zero.
        long total = 0;
        // The sum is kept in a long and capped at int.MaxValue, so large configured values
        // saturate instead of wrapping.
        for (int tier = Math.Max(0, fromExclusive + 1); tier <= toInclusive; tier++) total += TierPoints(card, tier);
        return (int)Math.Min(int.MaxValue, total);
    }

    private async Task<int> UseLibraryPageItemAsync(ItemActionUse use)
    {
        var session = use.Session;
        if (session.Library is not { } library) return 28;
        if (use.Count != 1) return 82;
        // The page id is the second effect value; an effect with one value or none maps to page 0,
        // which is looked up like any other page.
        var pages = use.Effects.Select(e => e.Length > 1 ? (int)e[1] : 0).Distinct().ToList();
        // Fails with 151 if any page lacks config or has _kPageItem 0, before anything changes.
        if (pages.Any(page => _data.Row("LibraryPageConfig", page) is not { } row || GameData.Int(row, "_kPageItem") == 0)) return 151;
        // Returns 1813 only when every page is already past None; if some are, the rest are still
        // granted.
        if (pages.All(page => library.Pages.TryGetValue(page, out var state) && state.State != LibraryPageState.None)) return 1813;
        var next = library.Clone();
        // Only absent or None pages move to Gain, so pages in later states are left as they are.
        foreach (int page in pages.Where(page => !next.Pages.TryGetValue(page, out var state) || state.State == LibraryPageState.None))
            next.Pages[page] = new() { PageId = page, State = LibraryPageState.Gain };
        byte[] saved = next.ToByteArray();
        bool result = await _character.CommitItemActionAsync(use,
            tx => tx.RoleBlob(session.Role.Id, "library", saved), () => session.Library = next, new { pages }, "cd13a/character-item-action");
        // The library is swapped only when the item action commits, so a failed use returns 154
        // with the library unchanged.
        if (!result) return 154;
        await CharacterService.SyncAsync(session, LibrarySync, session.Library.Clone(), null);
        return 0;
    }

    private bool CountMonsterKill(DBLibraryInfo library, int npc)
    {
        // Only NPCs flagged as wild monsters are counted; zero or negative ids and unknown NPCs
        // are ignored.
        if (npc <= 0 || _data.Row("NPCConfig", npc) is not { } row || GameData.Int(row, "_iWildMonsters") != 1) return false;
        if (!library.Monsters.TryGetValue(npc, out var monster)) library.Monsters[npc] = monster = new() { MonsterId = npc };
        // The count saturates at int.MaxValue, yet the method still reports a change, so a kill
        // always restages the library.
        if (monster.KillCount < int.MaxValue) monster.KillCount++;
        return true;
    }
}
