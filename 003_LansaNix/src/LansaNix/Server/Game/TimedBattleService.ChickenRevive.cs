/*
 * Runs the revive, signalling, ranking and shop side of the chicken battle mode. A revive begins
 * in StartReviveCoreAsync, which records a ReviveChannel in run.Channels. TickLifeAsync then
 * breaks channels whose reviver died, left or moved, and completes those whose time is up. For
 * each player whose RelifeUntilMs has passed, it calls ReviveAtAsync, which returns the player to
 * combat under a claim held through _combat. Emoji, panel signs and cloth quality travel as role
 * custom data through SetMatchCustomAsync, which drops unchanged values and fans changes out to
 * the room. Shops are placed and stocked by weighted draws, then queried only from within reach.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// Revives the player at x, z, guarded by a per-player claim in _combat. The finally releases
    /// the claim whether the commit fails, a publish throws or the body completes.
    /// </summary>
    private async Task ReviveAtAsync(Match match, ChickenRun run, GameSession player, float x, float z)
    {
        var me = run.Players[player];
        // Another revive is in flight: retry in a second.
        if (!_combat.TryClaimRevive(player))
        {
            me.RelifeUntilMs = NowMs() + 1000;
            return;
        }
        // Cleared before the commit, so a failed commit at the next step leaves no pending timer
        // and the player is not retried.
        me.RelifeUntilMs = 0;
        try
        {
            // Returning here still runs the finally. It also skips every state change and
            // notification below.
            if (!_combat.CommitReviveClaim(player, AutoWatchMs, AutoWatchMs)) return;
            await StopWatchingAsync(match, run, player);
            me.State = Romsg.RoundRoleStatus.InWar;
            me.Revived++;
            // A player already removed from Fallen when his channel completed is unaffected by
            // this.
            match.Fallen.Remove(player);
            await _combat.PublishReviveAsync(player, WalkablePoint(x, z));
        }
        finally
        {
            _combat.ReleaseReviveClaim(player);
        }
        // Visibility is not refreshed while the scene is still loading.
        if (!player.SceneLoading) await _world.RefreshVisibilityAsync(player);
        await player.SendGameAsync(RelifeNotify, new Romsg.ChickenRelifeNotify { RelifeEndTime = 0 });
        await SyncTeamAsync(match, match.Faction[player]);
        await BroadcastHudAsync(match);
    }

    /// <summary>
    /// A reply is sent for every request, carrying 82 when the session is not in a chicken match.
    /// </summary>
    public async Task StartReviveAsync(GameSession session)
    {
        var result = await StartReviveCoreAsync(session);
        await session.SendGameAsync(StartRevive, new Romsg.ChickenStartReviveResp { Result = result });
    }

    /// <summary>
    /// Starts a revive channel where the reviver stands, for every fallen teammate whose identity
    /// card he carries; TickLifeAsync completes it after 20 seconds or breaks it.
    /// </summary>
    private async Task<int> StartReviveCoreAsync(GameSession session)
    {
        // Stays the answer when Chicken(session) does not match, when there are no targets, or
        // when a channel is already open.
        int result = 82;
        if (Chicken(session) is var (match, run, me))
            await RunMatchTransitionAsync(match, "chicken revive", async () =>
            {
                // Any non-zero code from CanAct is returned unchanged.
                if ((result = CanAct(run, me, session)) != 0) return;
                // A target must be another teammate who is dead, in Fallen, not Absent, and whose
                // role id has a card in the reviver's IdentityCards. The card is only checked
                // here; it is consumed when the channel completes.
                var targets = Team(match, match.Faction[session]).Where(mate => mate != session && mate.Dead
                    && match.Fallen.Contains(mate) && !match.Absent.Contains(mate)
                    && me.IdentityCards.ContainsKey(match.Participants[mate].Id)).ToArray();
                // Each reviver can have only one open channel, so a second request while one runs
                // gets 82.
                if (targets.Length == 0 || run.Channels.Any(c => c.Reviver == session)) { result = 82; return; }
                // The start position is stored because TickLifeAsync measures the reviver's
                // movement from X, Z.
                var channel = new ReviveChannel
                {
                    Reviver = session, StartMs = NowMs(), X = session.Position.X, Z = session.Position.Z, Targets = targets,
                };
                run.Channels.Add(channel);
                await NotifyChannelAsync(match, channel, false);
            });
        return result;
    }

    // Revive channels last 20 seconds; the reviver's team members in the room see the progress.
    private Task NotifyChannelAsync(Match match, ReviveChannel channel, bool interrupted)
    {
        var notify = new Romsg.ChickenOtherRevivingNotify
        {
            Reviver = match.Participants[channel.Reviver].Id,
            ReviveStartTime = channel.StartMs,
            Interrupted = interrupted,
            ReviveDuration = ChickenRules.ReliveChantMs,
            BeReviveIds = { channel.Targets.Select(t => match.Participants[t].Id) },
        };
        // Team includes the reviver, since StartReviveCoreAsync has to filter him out of targets,
        // so he gets the notice too.
        return RoleFanout.EachAsync(Team(match, match.Faction[channel.Reviver]).Where(p => InRoom(match).Contains(p)),
            p => p.SendGameAsync(RevivingNotify, notify));
    }

    /// <summary>
    /// The matches are copied with ToArray before removal, because removing from run.Channels while
    /// the Where enumerates it would throw. Each removed channel is announced to the team with
    /// Interrupted set.
    /// </summary>
    private async Task InterruptChannelsAsync(Match match, ChickenRun run, Func<ReviveChannel, bool> which)
    {
        foreach (var c in run.Channels.Where(which).ToArray())
        {
            run.Channels.Remove(c);
            await NotifyChannelAsync(match, c, true);
        }
    }

    /// <summary>
    /// Breaks channels first, so a channel whose reviver moved this tick cannot also complete in
    /// it. It then completes channels, then fires relife timers, then runs the watch tick.
    /// </summary>
    private async Task TickLifeAsync(Match match, ChickenRun run, long now)
    {
        // A reviver who died, left, or moved away from the channel spot breaks the channel.
        await InterruptChannelsAsync(match, run, c => c.Reviver.Dead || Chicken(c.Reviver) is null
            || MonsterService.Distance(c.Reviver.Position.X, c.Reviver.Position.Z, c.X, c.Z) > ChickenRules.ReliveChannelMoveLimit);

        // For example, a channel with StartMs 5000 completes on the first tick where now is at
        // least 5000 plus ReliveChantMs.
        foreach (var channel in run.Channels.Where(c => now >= c.StartMs + ChickenRules.ReliveChantMs).ToArray())
        {
            run.Channels.Remove(channel);
            var reviver = run.Players[channel.Reviver];
            foreach (var target in channel.Targets)
            {
                var roleId = match.Participants[target].Id;
                // Every condition is checked again. A target revived or marked absent during the
                // channel is skipped, and a missing card skips only that target.
                if (target.Dead && match.Fallen.Contains(target) && !match.Absent.Contains(target)
                    && reviver.IdentityCards.TryGetValue(roleId, out var card))
                {
                    // One identity card is used up for each target revived.
                    RemoveFromPack(reviver, card, 1);
                    var revived = run.Players[target];
                    revived.Resurrections++;
                    revived.Rescued++;
                    reviver.Help++;
                    match.Fallen.Remove(target);
                    // Revival takes the faction off EliminatedFactions, so ChickenRanks no longer
                    // places it through that list.
                    run.EliminatedFactions.Remove(match.Faction[target]);
                    // Passes the reviver's current position, not the channel's start point. The
                    // move-limit check at the top of this tick keeps it within
                    // ReliveChannelMoveLimit of that point.
                    await OpenRelifeAsync(target, revived, channel.Reviver.Position.X, channel.Reviver.Position.Z, now);
                }
            }
            // The team is synced once for each completed channel, even if no target qualified.
            await SyncTeamAsync(match, match.Faction[channel.Reviver]);
        }

        // The copy is taken first because ReviveAtAsync changes RelifeUntilMs during the loop.
        foreach (var (player, state) in run.Players
                     .Where(kv => kv.Value.RelifeUntilMs > 0 && now >= kv.Value.RelifeUntilMs).ToArray())
        {
            // A player no longer in the match just has his pending timer dropped.
            if (Chicken(player) is null)
            {
                state.RelifeUntilMs = 0;
                continue;
            }
            // Respawn at the saved spot, or somewhere inside the current circle if it is outside.
            var (cx, cz, radius, _) = CurrentCircle(run, now);
            // For example, with the circle centred at 0,0 and radius 50, a saved spot 60 away
            // gives a random point within 40. A radius of 0.5 still gives a range of 1 because of
            // Math.Max.
            var (x, z) = MonsterService.Distance(state.RelifeX, state.RelifeZ, cx, cz) <= radius
                ? (state.RelifeX, state.RelifeZ)
                : RandomPoint(run, cx, cz, Math.Max(1f, radius * 0.8f));
            await ReviveAtAsync(match, run, player, x, z);
        }
        await TickWatchAsync(match, run, now);
    }

    /// <summary>
    /// Every request is refused with result 28.
    /// </summary>
    public Task RelifeOtherAsync(GameSession session, Romsg.ChickenRelifeOtherReq req)
        => session.SendGameAsync(RelifeOther, new Romsg.ChickenRelifeOtherResp { Result = 28 });

    /// <summary>
    /// Returns true when it has answered the request with refusal 566, which happens for sessions
    /// in a chicken match or a rift fight. Otherwise it returns false and sends nothing.
    /// </summary>
    public async Task<bool> TryRefuseReliveAsync(GameSession session)
    {
        if (Chicken(session) is null && !InRiftFight(session)) return false;
        await session.SendGameAsync(CombatService.Relive,
            new Romsg.EntityReliveAck { Result = 566, EntityID = (ulong)(session.Role?.Id ?? 0) });
        return true;
    }

    /// <summary>
    /// True only while the session's match is in the Fight stage.
    /// </summary>
    private bool OwnsRevive(GameSession session)
        => Chicken(session) is (_, var run, _) && run.Stage == ChickenStage.Fight;

    /// <summary>
    /// Posted to the runtime loop, so Settled is checked again when the callback actually runs.
    /// Settlement happens once at most one faction remains during Fight.
    /// </summary>
    private void PostEndCheck(Match match)
    {
        _loop.PostRuntime(async () =>
        {
            if (match.Settled) return;
            var run = match.Chicken;
            if (run is { Stage: ChickenStage.Fight } && RemainingFactions(match).Count <= 1)
                await SettleMatchAsync(match);
        }, nameof(PostEndCheck));
    }

    /// <summary>
    /// Produces 1-based ranks. Surviving factions come first, ordered by standing members, then
    /// kills, then damage, then faction id. Eliminated factions follow, last-eliminated first, and
    /// any faction still missing is added in ascending order. For example, survivors A and B with
    /// EliminatedFactions [C, D] give A and B ranks 1–2, D 3 and C 4.
    /// </summary>
    private Dictionary<int, int> ChickenRanks(Match match)
    {
        var run = match.Chicken;
        var factions = match.Players.Select(p => match.Faction[p]).Distinct().ToArray();
        var alive = RemainingFactions(match);
        var ordered = alive
            .OrderByDescending(f => match.Players.Count(p => match.Faction[p] == f && !match.Fallen.Contains(p) && !match.Absent.Contains(p)))
            .ThenByDescending(f => match.Players.Where(p => match.Faction[p] == f).Sum(p => match.Kills.GetValueOrDefault(p)))
            .ThenByDescending(f => run is null ? 0L : match.Players.Where(p => match.Faction[p] == f).Sum(p => run.Players[p].Damage))
            .ThenBy(f => f)
            .ToList();
        if (run is not null)
            foreach (var faction in run.EliminatedFactions.AsEnumerable().Reverse())
                if (!ordered.Contains(faction)) ordered.Add(faction);
        foreach (var faction in factions.Order())
            if (!ordered.Contains(faction)) ordered.Add(faction);
        return ordered.Select((faction, index) => (faction, index + 1)).ToDictionary(x => x.faction, x => x.Item2);
    }

    /// <summary>
    /// Interrupts only channels where this player is the reviver; channels that name him as a
    /// target stay open.
    /// </summary>
    private async Task ChickenDetachAsync(Match match, GameSession player)
    {
        player.Synced.Remove(RoundSync);
        ClearChickenCustom(player);
        await ReappearAsync(player);
        await ClearAdventureAsync(player);
        if (match.Chicken is { Channels.Count: > 0 } run)
            await InterruptChannelsAsync(match, run, c => c.Reviver == player);
        // Clear the lease override synchronously so the role can never be persisted with combat HP/SP.
        if (player.Role is not null && player.Progress is not null)
        {
            player.CurrentHp = null;
            player.CurrentSp = null;
            _character.Refresh(player);
        }
    }

    /// <summary>
    /// Returns false, so nothing is sent, when the session is not in a match or no chest of the
    /// match has that uid. Only chests whose NpcId appears in BoxDrop are recorded in OpenedCrates.
    /// </summary>
    private async Task<bool> TryChestInteractAsync(GameSession session, Romsg.NpcInteractionReq req)
    {
        if (Chicken(session) is not (_, var run, var me)
            || run.Chests.FirstOrDefault(c => c.Uid == req.NpcUid) is not { } chest)
            return false;
        if (ChickenRules.BoxDrop.ContainsKey(chest.NpcId)) me.OpenedCrates.Add(chest.Uid);
        await session.SendGameAsync(32700u, new Romsg.NpcInteractionRsp { Result = 0, Req = req });
        return true;
    }

    // Player custom data rows, fanned out to the whole room.
    private static Romsg.CustomData LongCustom(int id, long value) => new()
    {
        Id = id,
        CustomParam = new Romsg.CustomParam { Tp = Romsg.CustomParam.Types.ParamType.Long, LongParam = value },
    };

    /// <summary>
    /// Does nothing for players with no role, players still loading the scene, or players outside
    /// the room. A value equal to the stored one is also dropped, which avoids repeated fan-out. A
    /// clone is stored so the caller's object is not shared, and the change goes to everyone in the
    /// room, including the player.
    /// </summary>
    private async Task SetMatchCustomAsync(Match match, GameSession player, Romsg.CustomData value)
    {
        if (player.Role is null || player.SceneLoading || !InRoom(match).Contains(player)) return;
        if (player.WorldState.CustomData.TryGetValue(value.Id, out var existing) && existing.Equals(value)) return;
        player.WorldState.CustomData[value.Id] = value.Clone();
        var change = new Romsg.CustomDataChange { EntityId = player.Role.Id, CustomDatas = { value } };
        await RoleFanout.EachAsync(InRoom(match), p => p.SendGameAsync(31018u, change));
    }

    // Career, and once the match has started, the quality of the equipped cloth.
    private async Task RefreshLookAsync(Match match, ChickenRun run, GameSession player)
    {
        // A player with no career chosen gets nothing sent.
        if (!run.Players.TryGetValue(player, out var me) || me.Career == 0) return;
        await SetMatchCustomAsync(match, player, LongCustom(CustomCareer, me.Career));
        if (run.Stage < ChickenStage.Fight) return;
        var quality = 0L;
        // If several equipped items are clothes, the last one found sets the quality. With none, 0
        // is sent.
        foreach (var itemId in me.EquipBar.Values)
            if (me.Pack.TryGetValue(itemId, out var item) && ItemRow(item.Entry) is { } row
                && new EatChickenItemConfig(row).SubType == ClothesSubType) quality = new EatChickenItemConfig(row).Quality;
        await SetMatchCustomAsync(match, player, LongCustom(CustomClothQuality, quality));
    }

    // The match's custom data ids leave with the match.
    private static void ClearChickenCustom(GameSession player)
    {
        foreach (var id in ChickenCustomIds) player.WorldState.CustomData.Remove(id);
    }

    public async Task PlayEmojiAsync(GameSession session, int emojiId, Func<int, bool> onWheel)
    {
        // The result stays 82, with no broadcast, when the session is not in a match, the emoji id
        // is 0 or the emoji is not on the wheel.
        int result = 82;
        if (Chicken(session) is ({ } match, _, var me))
            await RunMatchTransitionAsync(match, "chicken emoji", async () =>
            {
                if (emojiId is 0 || !onWheel(emojiId)) return;
                if (me.State != default || session.Dead) { result = 28; return; }
                // Works in seconds. For example, with an interval of 3 and a last emoji at second
                // 100, a request at 102 is rejected and one at 103 goes through.
                var now = NowMs() / 1000;
                var interval = PublicValue("BubbleTime"); // unset rows fall back to 3s
                if (now < me.EmojiAtSec + (interval > 0 ? interval : DefaultBubbleSeconds)) { result = ErrTooFrequent; return; }
                me.EmojiAtSec = now;
                // [emoji id, second] in the role's custom data, fanned out to the room.
                var custom = new Romsg.CustomData
                {
                    Id = CustomEmoji,
                    CustomParam = new Romsg.CustomParam
                    {
                        Tp = Romsg.CustomParam.Types.ParamType.ListLong,
                        ListLongParam = { emojiId, now },
                    },
                };
                await SetMatchCustomAsync(match, session, custom);
                result = 0;
            });
        await session.SendGameAsync(EmojiPlay, new Romsg.DungeonModuleEmojiPlayResp { Result = result });
    }

    /// <summary>Panel sign open/close. Downed players and settled matches may close a panel but not open one.</summary>
    public async Task OpenPanelAsync(GameSession session, Romsg.ChickenOpenPanelReq req)
    {
        // Ids other than the three signs skip the update, but the request is still echoed back.
        int id = (int)req.PanelNum;
        if (id is CustomShopSign or CustomAdventureSign or CustomAmbulanceSign
            && Chicken(session) is ({ } match, _, var me))
            await RunMatchTransitionAsync(match, "chicken panel", async () =>
            {
                // Because && binds tighter than ||, downed or dead players can still close a
                // panel. A settled match blocks both opening and closing.
                if (match.Settled || req.IsOpen && (me.State != default || session.Dead)) return;
                await SetMatchCustomAsync(match, session, LongCustom(id, req.IsOpen ? 1 : 0));
            });
        await session.SendGameAsync(OpenPanel, new Romsg.ChickenOpenPanelResp { Req = req });
    }

    // Every open sign gets closed when the player leaves or is eliminated.
    private async Task ClosePanelSignsAsync(Match match, GameSession player)
    {
        // Only signs stored as open, with LongParam 1, are sent a close.
        foreach (var id in new[] { CustomShopSign, CustomAdventureSign, CustomAmbulanceSign })
            if (player.WorldState.CustomData.TryGetValue(id, out var custom) && custom.CustomParam?.LongParam == 1)
                await SetMatchCustomAsync(match, player, LongCustom(id, 0));
    }

    // -------------------------------------------------------------- shops

    private async Task SpawnShopsAsync(Match match, ChickenRun run)
    {
        // For example, 25 players with perCount 10 and minCount 1 give Math.Max(1, 2), so two
        // shops of that type.
        foreach (var (npc, cx, cz, radius, perCount, minCount) in ShopSpawns)
        {
            if (_data.Row("NPCConfig", npc) is not { } row) continue;
            int count = Math.Max(minCount, match.Players.Length / perCount);
            for (var i = 0; i < count && !match.Settled; i++)
            {
                var (x, z) = RandomPoint(run, cx, cz, radius * 0.8f);
                // A point that is not walkable is skipped without a retry, so fewer shops than
                // count can appear.
                if (WalkablePoint(x, z) is not { } point) continue;
                var unit = new ChickenNpcUnit
                {
                    Uid = ChestUidBase | Interlocked.Increment(ref _chestSerial),
                    SceneEntry = ChickenScene,
                    InstanceId = match.Room.Id,
                    X = point.X,
                    Y = point.Y,
                    Z = point.Z,
                    Face = (float)(run.Rng.NextDouble() * 360),
                    NpcId = npc,
                    Name = NpcName(row),
                };
                var shop = new ChickenShop { Unit = unit };
                // The shop is stocked before placement, but it joins run.Shops only if
                // AddPropAsync reports success.
                StockShop(run, shop);
                if (await _instances.AddPropAsync(match.Room, unit)) run.Shops.Add(shop);
            }
        }
    }

    /// <summary>Each ShopConfig.Group pair is [commodity type, pick count]; the weighted pool of that type
    /// picks the configured count without replacement.</summary>
    private void StockShop(ChickenRun run, ChickenShop shop)
    {
        // Rows that are not JSON objects are left out of every pool.
        var rows = _data.Table("ShopCommodityConfig").Values.Where(r => r.ValueKind == JsonValueKind.Object).ToArray();
        foreach (var row in _data.Table("ShopConfig").Values.Where(r => new ShopConfig(r).ClassId == shop.Unit.NpcId))
        {
            var groups = new ShopConfig(row).Group;
            foreach (var pair in groups.Where(p => p.Length >= 2))
            {
                var candidates = rows.Where(r => new ShopCommodityConfig(r).Group == pair[0]).ToList();
                for (var pick = 0; pick < pair[1] && candidates.Count > 0; pick++)
                {
                    // Weights below 1 count as 1. For example, weights 5, 3 and 2 give a total of
                    // 10. A roll of 6 goes to 1 after the first candidate and to -2 after the
                    // second, so the second is chosen. Removing the chosen candidate prevents
                    // repeats, and the loop ends early once the pool is empty.
                    var total = candidates.Sum(c => Math.Max(1L, new ShopCommodityConfig(c).Weight));
                    var roll = run.Rng.NextInt64(total);
                    var chosen = candidates.First(c => (roll -= Math.Max(1L, new ShopCommodityConfig(c).Weight)) < 0);
                    candidates.Remove(chosen);
                    // If a commodity id is drawn from two groups, the later draw overwrites the
                    // earlier entry.
                    shop.Goods[new ShopCommodityConfig(chosen).Id] = chosen;
                }
            }
        }
    }

    // True while a live match still owns the shop (or, with dice, the dice) with this uid.
    private bool IsMatchNpc(long uid, bool dice)
        => uid > 0 && _matches.Values.Any(m => m.Chicken is { } run &&
           (run.Shops.Any(s => s.Unit.Uid == uid) || (dice && run.Dice.Any(d => d.Uid == uid))));

    // Remaining global stock from the shop's sold map, this player's remaining limit from its bought map.
    private static Romsg.DungeonCommodityInfo GoodsInfo(ChickenShop shop, ChickenPlayer me,
        long id, JsonElement row) => new()
    {
        CommodityId = id,
        RemainCount = Math.Max(0, new ShopCommodityConfig(row).GlobalPurchase - shop.Sold.GetValueOrDefault(id)),
        CanBuyCount = Math.Max(0, new ShopCommodityConfig(row).PurchaseNum - me.Bought.GetValueOrDefault(id)),
    };

    /// <summary>
    /// Reach is a distance of 10 in the X–Z plane.
    /// </summary>
    private static ChickenShop? ShopInReach(ChickenRun run, GameSession session, long uid)
        => run.Shops.FirstOrDefault(s => s.Unit.Uid == uid
           && MonsterService.Distance(session.Position.X, session.Position.Z, s.Unit.X, s.Unit.Z) <= 10);

    /// <summary>
    /// No response is sent when the session is not in a match, the shop is out of reach, or it has
    /// no goods.
    /// </summary>
    public async Task GetDungeonShopAsync(GameSession session, Romsg.GetDungeonShopReq req)
    {
        Romsg.GetDungeonShopResp? resp = null;
        if (Chicken(session) is ({ } match, var run, var me))
            await RunMatchTransitionAsync(match, "chicken shop", () =>
            {
                if (ShopInReach(run, session, req.NpcGuid) is { Goods: { Count: > 0 } goods } shop)
                {
                    resp = new Romsg.GetDungeonShopResp();
                    foreach (var (id, row) in goods) resp.CommodityInfo[id] = GoodsInfo(shop, me, id, row);
                }
                return Task.CompletedTask;
            });
        if (resp is not null) await session.SendGameAsync(DungeonShop, resp);
    }
}
