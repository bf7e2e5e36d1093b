/*
 * Card and Codex helpers that stage inventory edits, check socket rules against ItemConfig rows
 * and commit the results. Staging helpers change a shared staged item list in place, splitting,
 * merging or re-sorting bag stacks, and CommitCardStateAsync then writes that list and any card
 * plans in one transaction. Session fields change only in commit callbacks, so a failed write
 * leaves the session as it was. Observers run one after another once socket state has changed.
 */
using System.Data;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Net;


namespace LansaNix.Server.Game
{
    public sealed partial class CardService
    {
        /// <summary>
        /// Works on a clone, so session.Library changes only through the committed callback.
        /// Returns 0 on success and 24 if the award is refused or throws; cancellation still
        /// propagates.
        /// </summary>
        private async Task<int> CommitMonsterUnlockAsync(GameSession session, int monster)
        {
            long role = session.Role.Id;
            DBLibraryInfo next = session.Library.Clone();
            next.Monsters[monster].Unlock = true;
            int points = Param("LibraryMonsterUnlockReward"), item = Param("LibraryOverviewPointID");
            // An empty grant list is used unless both config values are positive, so the unlock
            // can commit without any reward.
            AwardPlan plan = new(0, 0, points <= 0 || item <= 0 ? [] : [new AwardGrant(item, points)]);
            byte[] bytes = next.ToByteArray();
            try
            {
                var source = new CharacterService.OwnedAwardSource("cd13e/library-award",
                    $"library-monster/{role}/{monster}", new { Kind = 1, Monster = monster, Item = item, Points = points });
                bool ok = await _character.ApplyAwardAsync(
                    session, plan, stateLockHeld: true, ownedAward: source,
                    persist: tx => _roles.SaveLibrary(role, bytes, tx),
                    committed: () => session.Library = next);
                if (ok) _log.LogInformation("{Name} unlocks Codex monster {Monster}: {Points} x {Item}",
                    session.Role.Name, monster, points, item);
                return ok ? 0 : 24;
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                _log.LogError(ex, "Codex monster {Monster} unlock failed for {Role}", monster, role);
                return 24;
            }
        }

        /// <summary>
        /// Yields 0 when the key is missing, the value is not a number or it does not fit an int.
        /// </summary>
        private int Param(string key) =>
            _data.Table("PublicParamConfig").TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number
                && v.TryGetInt32(out int value) ? value : 0;
        private async Task NotifySocketsChangedAsync(GameSession session)
        {
            foreach (Func<GameSession, Task> observer in SocketsChanged)
            {
                try { await observer(session); }
                // A presentation observer must never make an already committed socket state disappear.
                catch (Exception ex) { _log.LogError(ex, "Card socket observer failed for role {Role}", session.Role?.Id); }
            }
        }
        internal Task SocketsChangedAsync(GameSession session) => NotifySocketsChangedAsync(session);
        /// <summary>
        /// Returns 0 when the entry has no ItemConfig row. The checks run in order: a duplicate of
        /// a same-card entry gives 1816 before the element check can give 1818.
        /// </summary>
        private int InsertRuleError(int entry, IEnumerable<int> others)
        {
            if (_data.Row("ItemConfig", entry) is not JsonElement row) return 0;
            var existing = others.ToList();
            if (GameData.Int(row, "_iIfSameCard") != 0 && existing.Contains(entry)) return 1816;
            if (GameData.Int(row, "_iIsEleCard") != 0 && existing.Any(IsElementCard)) return 1818;
            long group = GameData.Int(row, "_iCardGroup");
            // A group of 0 means no group, and CardGroup gives 0 for entries without a row, so
            // those never collide.
            if (group != 0 && existing.Any(other => CardGroup(other) == group)) return 1816;
            return 0;
        }
        private bool IsElementCard(int entry) => _data.Row("ItemConfig", entry) is JsonElement row && GameData.Int(row, "_iIsEleCard") != 0;
        private long CardGroup(int entry) => _data.Row("ItemConfig", entry) is JsonElement row ? GameData.Int(row, "_iCardGroup") : 0;
        /// <summary>
        /// Socketed items are those with a negative Grid; the listed sockets are skipped, for
        /// example the socket being replaced.
        /// </summary>
        private static IEnumerable<int> SocketedExcept(IEnumerable<InvItem> items, params (int Slot, int Index)[] excluded) =>
            items.Where(i => i.Grid < 0 && !excluded.Contains(CharacterService.CardSocket(i))).Select(i => i.Entry);

        private async Task CommitCardStateAsync(GameSession session, List<InvItem> staged,
            DBStorageHoleInfo? plans, string kind, object outcome)
        {
            session.Owners.Current.BindPresentation(session);
            var tx = _roles.NewTransaction();
            // The returned index picks this delta's result out of the commit results, which
            // ApplyStagedItems needs.
            int itemReceipt = tx.ItemDelta(session.Role.Id, session.Items, staged);
            if (plans != null) tx.RoleBlob(session.Role.Id, "card_plans", plans.ToByteArray());
            tx.WithEconomy(_character.FamilyEconomy(session, kind, [], [], outcome));
            // The session items and card plans are updated only inside the commit callback, after
            // the transaction has succeeded.
            await _roles.CommitAsync(tx, kind, rs => { CharacterService.ApplyStagedItems(session, staged, (long[])rs[itemReceipt]); if (plans != null) session.CardPlans = plans; });
        }

        private InvItem StageTakeOne(List<InvItem> staged, InvItem stack)
        {
            // A single card is taken whole and stays the same instance; a larger stack loses one,
            // and a CloneOne copy is staged as the taken card.
            if (stack.Stack <= 1) return stack;
            stack.Stack--;
            InvItem one = CloneOne(stack);
            staged.Add(one);
            return one;
        }

        private InvItem StageToBag(List<InvItem> staged, InvItem card)
        {
            // Falls back to a limit of 1 when the row is missing, and raises a configured value
            // below 1 to 1.
            int limit = _data.Row("ItemConfig", card.Entry) is { } row ? (int)Math.Max(1, GameData.Int(row, "_iStackLimit")) : 1;
            InvItem? stack = staged.FirstOrDefault(i => i.Grid == 0 && i.Entry == card.Entry
                && i.Stack < limit && SameState(i, card) && i.IsLocked == card.IsLocked);
            // When merging, the card is removed from staged because its count now lives in the
            // existing stack.
            if (stack != null) { stack.Stack++; staged.Remove(card); return stack; }
            card.Grid = 0;
            // The new sort is one past the highest in the same pack's bag, or 0 if that bag is
            // empty.
            card.Sort = staged.Where(i => i.Grid == 0 && i.Pack == card.Pack).Select(i => i.Sort).DefaultIfEmpty(-1).Max() + 1;
            return card;
        }

        private static void StageSingleTarget(List<InvItem> staged, InvItem card)
        {
            // Splitting keeps the target at one card. Stack 3 leaves the card at 1 and adds a
            // clone of 2, sorted last in the bag.
            if (card.Stack <= 1) return;
            InvItem single = CloneOne(card);
            single.Stack = card.Stack - 1;
            single.Sort = staged.Where(i => i.Grid == 0 && i.Pack == card.Pack).Select(i => i.Sort).DefaultIfEmpty(-1).Max() + 1;
            card.Stack = 1;
            staged.Add(single);
        }

        private readonly record struct PaidCost(int Entry, long Count, int BindType, long BindExpire, int CardType);

        private static List<(int Entry, long Count)> CardPaymentCosts(GameSession session,
            IReadOnlyList<(int Entry, long Count)> currency, IReadOnlyDictionary<long, int> instances) =>
            currency.Concat(instances.Select(p => (session.Items.Single(item => item.Guid == p.Key).Entry, (long)p.Value))).ToList();


    }
}
