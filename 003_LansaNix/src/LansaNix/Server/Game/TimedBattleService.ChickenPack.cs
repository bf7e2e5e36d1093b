/*
 * Handles a player's side of a chicken-mode match: adventure card sync, follow chains between
 * teammates, pack weight and stack bookkeeping, drop-pool rolls, and looting NPC chests. The
 * request handlers SelectFollowAsync and PickupAsync do their checks and changes inside
 * RunMatchTransitionAsync. They record a result code in a captured local and send the response
 * only after the transition finishes. Pack changes go through Fits, AddToPack and RemoveFromPack,
 * which keep stack limits, weight and the skill, equip, item and identity-card bars consistent.
 * Chests are filled with AddToChest (often from RollPool), spawned with SpawnChestAsync, emptied
 * through Take and dropped from the room by ChestChangedAsync once empty.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// Builds one DBAdventureInfo keyed by the deck's pool and the room id, holding the player's
    /// cards, the pending offers keyed by OperateId and an optional progress entry. It sends
    /// nothing when the session has no role, is not in the room, or Deck() yields nothing.
    /// </summary>
    private Task SyncAdventureAsync(Match match, GameSession session, ChickenPlayer me)
    {
        if (session.Role is null || !InRoom(match).Contains(session) || Deck() is not { } deck)
            return Task.CompletedTask;
        var info = new DBAdventureInfo
        {
            CurActiveFunctionId = deck.Pool,
            CurActiveSourceId = match.Room.Id,
        };
        var cards = new AdventureCardDeck { FunctionId = deck.Pool, CreateTime = match.Open };
        // Card entries are keyed by their position in me.Cards.
        for (var i = 0; i < me.Cards.Count; i++)
            cards.Cards[i] = new AdventureCardInfo { CardId = me.Cards[i] };
        foreach (var offer in me.Offers.Values)
        {
            var pick = new AdventureEventSelectInfo
            {
                OperateId = offer.OperateId, PoolId = offer.PoolId, RefreshCount = offer.RefreshCount,
                ChooseCount = offer.ChooseCount, EndTime = offer.EndSec,
            };
            for (var i = 0; i < offer.Cards.Length; i++) pick.Cards[i] = offer.Cards[i];
            cards.NeedSelectMap[offer.OperateId] = pick;
        }
        // A progress entry is written only once the player has triggered the event at least once.
        if (me.EventTriggers > 0)
            cards.ProgressInfo[AdventureEvent] = new AdventureProgress
            {
                AdventureId = AdventureEvent, TriggerTimes = me.EventTriggers,
            };
        var functions = new AdventureFunctionInfo();
        functions.Deck[match.Room.Id] = cards;
        info.FunctionInfos[deck.Pool] = functions;
        return CharacterService.SyncAsync(session, AdventureSync, info);
    }

    /// <summary>
    /// Only a session that was previously sent this sync key gets the empty info, so sessions that
    /// never synced receive nothing.
    /// </summary>
    private static Task ClearAdventureAsync(GameSession session)
    {
        if (!session.Synced.ContainsKey(AdventureSync)) return Task.CompletedTask;
        return CharacterService.SyncAsync(session, AdventureSync, new DBAdventureInfo());
    }

    /// <summary>Follows the aim chain; capped against cycles.</summary>
    private static long FollowLeader(ChickenRun run, long role)
    {
        // Walks the Follow map from role to followed role and returns the last role reached.
        // Example: with A→B and B→C, starting at A gives B, then C, and C has no entry, so C is
        // returned. With a cycle A→B and B→A, the walk stops after FollowChainLimit hops.
        var cursor = role;
        for (var hop = 0; hop < FollowChainLimit && run.Follow.TryGetValue(cursor, out var next); hop++)
            cursor = next;
        return cursor;
    }

    public async Task SelectFollowAsync(GameSession session, SelectFollowReq req)
    {
        // Stays 82 when the session is not in a live chicken match; otherwise the transition
        // closure overwrites it.
        var result = 82;
        if (Chicken(session) is { } live)
        {
            var (match, run, me) = live;
            await RunMatchTransitionAsync(match, "chicken follow", () =>
            {
                if (run.Stage != 2)
                {
                    result = 99;
                    return Task.CompletedTask;
                }
                // The target must be another in-room session of the caller's faction whose
                // participant id equals FollowedRoleId.
                if (!InRoom(match).Any(p => p != session && match.Faction[p] == match.Faction[session]
                    && match.Participants.TryGetValue(p, out var ally) && ally.Id == req.FollowedRoleId))
                {
                    result = 827;
                    return Task.CompletedTask;
                }
                if (me.State != 0)
                {
                    result = 160;
                    return Task.CompletedTask;
                }
                // Rejects a loop. Example: B already follows A, and A asks to follow B;
                // FollowLeader(run, B) reaches A, which is the caller, so the result is 826.
                if (FollowLeader(run, req.FollowedRoleId) == match.Participants[session].Id)
                {
                    result = 826;
                    return Task.CompletedTask;
                }
                // Replaces any earlier choice by the caller, then notifies only the caller's
                // faction.
                run.Follow[match.Participants[session].Id] = req.FollowedRoleId;
                result = 0;
                return SendFollowAsync(match, run, InRoom(match)
                    .Where(p => match.Faction[p] == match.Faction[session]));
            });
        }
        await session.SendGameAsync(SelectFollow, new SelectFollowResp { Result = result });
    }

    /// <summary>One follow notify per faction.</summary>
    private async Task SendFollowAsync(Match match, ChickenRun run, IEnumerable<GameSession> to)
    {
        // Each faction gets its own notify, holding the follows and invite cooldowns of that
        // faction's members only, with membership taken from Team.
        foreach (var team in to.GroupBy(p => match.Faction[p]))
        {
            var ids = Team(match, team.Key).Select(p => match.Participants[p].Id).ToHashSet();
            var notify = new ChickenSelectFollowResp();
            foreach (var (aim, leader) in run.Follow
                         .Where(kv => ids.Contains(kv.Key)))
                notify.FollowedMap[aim] = leader;
            // Converted to seconds to compare with InviteCdSec values.
            var now = NowMs() / 1000;
            // Keys are (inviter, player) pairs, and expired entries are skipped. When several
            // teammates have a cooldown on the same player, the latest expiry wins.
            foreach (var ((_, player), until) in run.InviteCdSec
                         .Where(kv => ids.Contains(kv.Key.Item1) && kv.Value > now))
                notify.InviteCd[player] = Math.Max(until, notify.InviteCd.GetValueOrDefault(
                    player));
            // An empty map is sent as a single 0→0 entry, so the notify never carries an empty
            // FollowedMap or InviteCd.
            if (notify.FollowedMap.Count == 0) notify.FollowedMap[0] = 0;
            if (notify.InviteCd.Count == 0) notify.InviteCd[0] = 0;
            await RoleFanout.EachAsync(team, p => p.SendGameAsync(FollowNotify, notify));
        }
    }

    /// <summary>
    /// Removes the player's own follow and every follow aimed at them; the keys are copied to an
    /// array before removal. Followers further down a chain keep their entries. The faction is
    /// notified only if something was removed and the stage is 2.
    /// </summary>
    private async Task DropFollowAsync(Match match, ChickenRun run, GameSession player)
    {
        var id = match.Participants[player].Id;
        var changed = run.Follow.Remove(id);
        foreach (var aim in run.Follow.Where(kv => kv.Value == id).Select(kv => kv.Key).ToArray())
            changed |= run.Follow.Remove(aim);
        if (changed && run.Stage is 2)
            await SendFollowAsync(match, run, InRoom(match)
                .Where(p => match.Faction[p] == match.Faction[player]));
    }

    private string NpcName(JsonElement npc) => _data.TextOf(npc, "_kName");

    /// <summary>
    /// Unknown entries give type 0.
    /// </summary>
    private int ItemType(int entry) =>
        ItemRow(entry) is { } item ? (int)new EatChickenItemConfig(item).Type : 0;

    /// <summary>
    /// Total weight is the entry weight times the stack, summed over all stacks. Example: two
    /// stacks of a weight-3 entry holding 2 and 5 pieces weigh 21.
    /// </summary>
    private static long Weight(ChickenPlayer me, Func<int, long> weightOf)
    {
        return me.Pack.Values.Sum(i => weightOf(i.Entry) * i.Stack);
    }

    private long Weight(ChickenPlayer me) => Weight(me, ItemWeight);

    /// <summary>How many pieces of the entry the pack holds, over all its stacks.</summary>
    private static int Count(ChickenPlayer me, int entry) => me.Pack.Values.Where(i => i.Entry == entry).Sum(i => i.Stack);

    private long ItemWeight(int entry) =>
        ItemRow(entry) is { } item ? new EatChickenItemConfig(item).Weight : 0;

    /// <summary>How many of <paramref name="wanted"/> still fit under the bag's
    /// weight limit and the item's maximum quantity.</summary>
    private int Fits(ChickenPlayer me, int entry, int wanted)
    {
        // Returns 0 for an entry with no row or a non-positive request.
        if (ItemRow(entry) is not { } row || wanted <= 0) return 0;
        var free = wanted;
        var config = new EatChickenItemConfig(row);
        var weight = config.Weight;
        // Integer division of the spare weight. Example: BagLimit 100, current weight 85, item
        // weight 4 gives 3, so a request of 10 becomes 3. An over-full bag clamps to 0.
        if (weight > 0) free = (int)Math.Min(free, Math.Max(0, (BagLimit()
            - Weight(me)) / weight));
        var limit = config.MaxQuantity;
        // MaxQuantity counts pieces across all stacks of the entry. Example: limit 5 with 4 held
        // allows 1 more.
        if (limit > 0) free = (int)Math.Min(free, Math.Max(0, limit
            - me.Pack.Values.Where(i => i.Entry == entry).Sum(i => (long)i.Stack)));
        return (int)Math.Max(0, free);
    }

    /// <summary>
    /// Merge into a non-full stack of the same item and owner, else open new
    /// slots of the stack limit. Returns the stacks that received the pieces.
    /// </summary>
    private List<ChickenItem> AddToPack(ChickenRun run, ChickenPlayer me, int entry, int amount,
        long ownerId = 0, string ownerName = "")
    {
        var changed = new List<ChickenItem>();
        // Stack limit is at least 1, and an entry with no row also uses 1.
        var limit = ItemRow(entry) is { } row
            ? (int)Math.Max(1, new EatChickenItemConfig(row).StackLimit)
            : 1;
        // Fills existing non-full stacks of the same entry and owner first. This does not check
        // weight; Take calls Fits before it.
        foreach (var item in me.Pack.Values.Where(i => i.Entry == entry
                     && i.OwnerId == ownerId && i.Stack < limit).ToArray())
        {
            if (amount <= 0) break;
            var add = Math.Min(amount, limit - item.Stack);
            item.Stack += add;
            amount -= add;
            changed.Add(item);
        }
        // Leftover pieces open new stacks with guids drawn from run.NextGuid. Example: limit 10,
        // amount 23 and one stack at 8: the merge adds 2, then new stacks of 10, 10 and 1 are
        // opened.
        while (amount > 0)
        {
            var stack = Math.Min(amount, limit);
            var item = new ChickenItem(run.NextGuid++, entry, stack)
                { OwnerId = ownerId, OwnerName = ownerName };
            me.Pack[item.Guid] = item;
            amount -= stack;
            changed.Add(item);
        }
        return changed;
    }

    /// <summary>Removes pieces; an emptied stack also leaves the bars and the
    /// identity cards.</summary>
    private bool RemoveFromPack(ChickenPlayer me, long guid, int count)
    {
        // An unknown guid, a non-positive count or more than the stack holds changes nothing and
        // returns false.
        if (!me.Pack.TryGetValue(guid, out var item) || count <= 0 || count > item.Stack) return false;
        item.Stack -= count;
        if (item.Stack > 0) return true;
        me.Pack.Remove(guid);
        // Skill and equip bars hold stack guids, so any slot pointing at the emptied stack is
        // cleared.
        foreach (var slot in me.SkillBar.Where(s => s.Value == guid).Select(s => s.Key).ToArray())
            me.SkillBar.Remove(slot);
        foreach (var slot in me.EquipBar.Where(s => s.Value == guid).Select(s => s.Key).ToArray())
            me.EquipBar.Remove(slot);
        // The item bar holds entries, so a slot is cleared only when no other stack of that entry
        // remains.
        if (me.Pack.Values.All(i => i.Entry != item.Entry))
            foreach (var slot in me.ItemBar.Where(s => s.Value == item.Entry)
                         .Select(s => s.Key).ToArray())
                me.ItemBar.Remove(slot);
        foreach (var card in me.IdentityCards.Where(c => c.Value == guid).Select(c => c.Key).ToArray())
            me.IdentityCards.Remove(card);
        return true;
    }

    /// <summary>
    /// Returns 28 outside the fight stage, 181 when dead or in a non-zero state, and 0 otherwise.
    /// </summary>
    private static int CanAct(ChickenRun run, ChickenPlayer me, GameSession session)
    {
        if (run.Stage != ChickenStage.Fight) return 28;
        return session.Dead || me.State != 0 ? 181 : 0;
    }

    /// <summary>The live chest plus the shared distance check.</summary>
    private ChickenChestUnit? ChestInReach(ChickenRun run, GameSession session, long uid,
        out int error)
    {
        // A missing uid gives 801, and a chest beyond PickupReach on the X/Z plane gives 804.
        // Either way the method returns null.
        var chest = run.Chests.FirstOrDefault(c => c.Uid == uid);
        error = chest is null ? 801
            : MonsterService.Distance(session.Position.X, session.Position.Z, chest.X, chest.Z) > ChickenRules.PickupReach ? 804 : 0;
        return error == 0 ? chest : null;
    }

    /// <summary>Groups are independent chances against the same pool.</summary>
    private List<(int Item, int Count)> RollPool(Random rng, int pool)
    {
        // Checks groups _iDropGroup_1 to _iDropGroup_9, each an array of group id, chance out of
        // 10000, and optional roll count and multiplier. Example: chance 2500 passes when
        // rng.Next(10_000) is below 2500, i.e. 25% of draws.
        var drops = new List<(int Item, int Count)>();
        if (_data.Row("EatChickenDropPoolConfig", pool) is not { } config) return drops;
        for (var group = 1; group <= 9; group++)
            if (config.TryGetProperty($"_iDropGroup_{group}", out var spec)
                && spec.ValueKind == JsonValueKind.Array && spec.GetArrayLength() >= 2)
            {
                var drop = (int)(GameData.Number(spec[0]) ?? 0);
                var chance = (int)(GameData.Number(spec[1]) ?? 0);
                var rolls = spec.GetArrayLength() > 2 ? (int)(GameData.Number(spec[2]) ?? 1) : 1;
                var multiplier = spec.GetArrayLength() > 3 ? (int)(GameData.Number(spec[3]) ?? 1) : 1;
                if (rng.Next(10_000) >= chance
                    || _data.Row("EatChickenDropGroupConfig", drop) is not { } set
                    || set.ValueKind != JsonValueKind.Array) continue;
                // One pick per roll of the whole group: weights select exactly
                // one row each time.
                var rows = set.EnumerateArray()
                    .Select(r => (Row: r, Weight: Math.Max(0, GameData.Int(r, "_iWeights"))))
                    .ToArray();
                var total = rows.Sum(c => c.Weight);
                // A group whose weights total zero or less yields nothing.
                if (total <= 0) continue;
                for (var roll = 0; roll < Math.Max(1, rolls); roll++)
                {
                    // Subtracts weights in order until the remainder goes negative. Example:
                    // weights 3, 0, 5 (total 8) with pick 4 gives 1, then 1, then -4, so the third
                    // row is chosen. Zero-weight rows are never chosen.
                    var pick = rng.NextInt64(total);
                    var row = rows.First(c => (pick -= c.Weight) < 0).Row;
                    // A row without _iDropItem drops CurrencyItem, and missing bounds default to
                    // 1.
                    var item = row.TryGetProperty("_iDropItem", out _) ? (int)GameData.Int(row, "_iDropItem") : ChickenRules.CurrencyItem;
                    var min = row.TryGetProperty("_iMinNumber", out _) ? (int)GameData.Int(row, "_iMinNumber") : 1;
                    var max = row.TryGetProperty("_iMaxNumber", out _) ? (int)GameData.Int(row, "_iMaxNumber") : 1;
                    // Example: min 2, max 4 and multiplier 3 give 6 to 12 pieces. When max is not
                    // above min, min (at least 1) is used.
                    var amount = Math.Max(1, multiplier) * (max > min
                        ? rng.Next(min, max + 1) : Math.Max(1, min));
                    // Items with no item row are left out of the drops.
                    if (ItemRow(item) is not null) drops.Add((item, amount));
                }
            }
        return drops;
    }

    /// <summary>Adds pieces to a chest, merging into non-full stacks of the
    /// same item and owner.</summary>
    private void AddToChest(ChickenRun run, ChickenChestUnit chest, int entry, int amount,
        long ownerId = 0, string ownerName = "")
    {
        // Merges the same way AddToPack does, but returns nothing and stops as soon as the amount
        // is used up.
        var limit = ItemRow(entry) is { } row
            ? (int)Math.Max(1, new EatChickenItemConfig(row).StackLimit)
            : 1;
        foreach (var item in chest.Items.Values.Where(i => i.Entry == entry
                     && i.OwnerId == ownerId && i.Stack < limit).ToArray())
        {
            var add = Math.Min(amount, limit - item.Stack);
            item.Stack += add;
            amount -= add;
            if (amount <= 0) return;
        }
        while (amount > 0)
        {
            var stack = Math.Min(amount, limit);
            var item = new ChickenItem(run.NextGuid++, entry, stack)
                { OwnerId = ownerId, OwnerName = ownerName };
            chest.Items[item.Guid] = item;
            amount -= stack;
        }
    }

    /// <summary>Spawns an NPC chest as a prop of the match's room and fills it.</summary>
    private async Task<ChickenChestUnit?> SpawnChestAsync(Match match, ChickenRun run,
        int npcId, MapPoint at, Action<ChickenChestUnit> fill)
    {
        // Without an NPCConfig row, no chest is created.
        if (_data.Row("NPCConfig", npcId) is not { } npc) return null;
        var chest = new ChickenChestUnit
        {
            Uid = ChestUidBase | Interlocked.Increment(ref _chestSerial),
            SceneEntry = ChickenScene,
            InstanceId = match.Room.Id,
            X = at.X, Y = at.Y, Z = at.Z, Face = at.Face,
            NpcId = npcId, Name = NpcName(npc),
            Quality = ChickenRules.BoxDrop.ContainsKey(npcId) && npcId < 15_000_600
                ? npcId - 15_000_500 : 0,
            Wire = item => Wire(item),
        };
        // The chest is filled before it is added as a prop, so it appears in the room with its
        // contents.
        fill(chest);
        var added = await _instances.AddPropAsync(match.Room, chest);
        // Only a chest the room accepted is tracked in run.Chests.
        if (!added) return null;
        run.Chests.Add(chest);
        return chest;
    }

    /// <summary>Keeps the client's chest list in step with the picking.</summary>
    private async Task ChestChangedAsync(Match match, ChickenRun run, ChickenChestUnit chest)
    {
        // An emptied chest leaves both run.Chests and the room. Otherwise its viewers receive
        // chest.Change().
        if (chest.Items.Count == 0)
        {
            run.Chests.Remove(chest);
            if (match.Room is not null) await _instances.RemovePropAsync(match.Room, chest);
            return;
        }
        await _world.ToUnitViewersAsync(chest, 31049u, chest.Change());
    }

    internal IReadOnlyList<ChickenChestUnit> ChestsForTest(GameSession session) =>
        Chicken(session) is { } live ? live.Item2.Chests.ToArray() : Array.Empty<ChickenChestUnit>();

    internal async Task<long> PlaceChestForTestAsync(GameSession near, int npcId,
        params (int Item, int Count)[] items)
    {
        if (Chicken(near) is not { } live) return 0;
        var (match, run, _) = live;
        // Places the test chest at the session's position with face 0.
        var at = new MapPoint(near.Position.X, near.Position.Y, near.Position.Z, 0f);
        var chest = await SpawnChestAsync(match, run, npcId, at, c =>
        {
            foreach (var (item, count) in items) AddToChest(run, c, item, count);
        });
        return chest?.Uid ?? 0;
    }

    /// <summary>
    /// Moves up to <paramref name="wanted"/> pieces of one chest stack into the
    /// pack; an identity card remembers its new stack under its owner.
    /// </summary>
    private int Take(ChickenRun run, ChickenPlayer me, ChickenChestUnit chest, ChickenItem item,
        int wanted, List<ItemBaseInfo> picked)
    {
        // Capped by the request, by the chest stack and by Fits.
        var amount = Fits(me, item.Entry, Math.Min(wanted, item.Stack));
        if (amount <= 0) return 0;
        // Pieces keep the chest stack's owner, so they merge only with same-owner stacks in the
        // pack.
        var changed = AddToPack(run, me, item.Entry, amount, item.OwnerId, item.OwnerName);
        // An owned identity card maps its owner to the last stack that received it.
        if (item.Entry == ChickenRules.IdentityCardItem && item.OwnerId > 0 && changed.Count > 0)
            me.IdentityCards[item.OwnerId] = changed[^1].Guid;
        item.Stack -= amount;
        if (item.Stack <= 0) chest.Items.Remove(item.Guid);
        // Opened is set and a wire entry for the moved amount is recorded whenever anything is
        // taken.
        chest.Opened = true;
        picked.Add(Wire(item, amount));
        return amount;
    }

    public async Task PickupAsync(GameSession session, PickUpChickenItemReq req)
    {
        var resp = new PickUpChickenItemResp { NpcId = req.NpcId, ItemGuid = req.ItemGuid };
        var result = 82;
        if (Chicken(session) is { } live)
        {
            var (match, run, me) = live;
            await RunMatchTransitionAsync(match, "chicken pickup", () =>
            {
                if (run.Stage != ChickenStage.Fight)
                {
                    result = 28;
                    return Task.CompletedTask;
                }
                var chest = ChestInReach(run, session, req.NpcId, out result);
                if (chest is null) return Task.CompletedTask;
                var picked = new List<ItemBaseInfo>();
                // ItemGuid 0 takes everything, which needs a RoleConfig row with non-zero
                // PickAble. Stacks are taken in order, and looting stops at the first stack that
                // could not be taken whole, leaving later stacks in the chest.
                if (req.ItemGuid == 0)
                {
                    if (_data.Row("RoleConfig", chest.NpcId) is not { } npc
                        || new RoleConfig(npc).PickAble == 0)
                    {
                        result = 699;
                        return Task.CompletedTask;
                    }
                    foreach (var item in chest.Items.Values.ToArray())
                        if (Take(run, me, chest, item, item.Stack, picked) < item.Stack) break;
                }
                else if (!chest.Items.TryGetValue(req.ItemGuid, out var item))
                    result = 802;
                else
                {
                    // A non-positive Count asks for the whole stack; 803 means nothing fitted.
                    var amount = req.Count > 0 ? req.Count : item.Stack;
                    if (Take(run, me, chest, item, amount, picked) == 0) result = 803;
                }
                // The chest change is published only when at least one piece moved.
                return picked.Count > 0 ? ChestChangedAsync(match, run, chest) : Task.CompletedTask;
            });
        }
        resp.Result = result;
        await session.SendGameAsync(PickupItem, resp);
    }
}
