namespace LansaNix.Server.Game;

// kept out of the build: parts of TimedBattleService written for another server version. Each
// block names the file it was moved from; this server's own members stand in their place.
// They use members that exist nowhere in this server.

public sealed partial class TimedBattleService
{
    // ---- from TimedBattleService.ChickenTick.cs: the magic die and the adventure pick as another version wrote them (die offering locks and skill protection, personal score, exchange credit burnt from GeneralAdditionConfig, fragments, auction prize, diagnostics trace)
    private async Task<bool> TryDieInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (Chicken(session) is not var (match, run, me)
            || run.Dice.FirstOrDefault(d => d.Uid == req.NpcRuntimeId) is not { } die) return false;
        int result = 82;     // EVENT_FAIL
        await RunMatchTransitionAsync(match, "chicken die", async () =>
        {
            // A die with an open offer cannot be used again until that offer is resolved.
            if (session.Dead || me.State != ChickenPlayer.Alive || die.Offering.HasValue) return;
            // A die still inside the opening protection window is locked like
            // any chest: cleared only after ProtectionCd once no enemy is inside.
            if (run.PackageReleased
                && (die.Protection == null || match.Clock >= die.ProtectionStart + die.Protection.ProtectionCd)
                && FindEnemyNear(match, run, session, die.X, die.Z, ChestRateRadius) != null)
            {
                result = 81;     // EVENT_INVALID
                return;
            }
            // Using the die ends its protection.
            die.Protection = null;
            long now = NowMs();
            // AdventureEventConfig 10001: COST / LIMITED_TIMES / PICK (per AdventureDeckConfig 20001)
            var deck = Deck();
            // With no deck configured, the offer carries no cards and a choose count of 0.
            long[] cards = deck is { } d ? DrawCards(run, d.Pool, d.Limit) : [];
            var offer = new AdventureOffer
            {
                OperateId = Interlocked.Increment(ref _chestSerial),
                DieUid = die.Uid, StartMs = now, EndMs = now + 17000,
                ChooseCount = deck?.Limit ?? 0, AutoSelection = (int)(deck?.Auto ?? 0),
                Prize = deck?.Prize ?? [], Cards = cards,
            };
            me.Offers[offer.OperateId] = offer;
            die.Offering = offer.OperateId;
            await SyncAdventureAsync(match, session, me);
            if (_diag.Enabled) _chests.Trace(session,
                $"die {die.Uid} offer {offer.OperateId} cards {string.Join(',', cards)} ends in 17s");
            result = 0;      // EVENT_SUCCESS
        });
        // On success, only the adventure sync answers; the interaction reply is sent only on
        // failure.
        if (result != 0)
            await session.SendGameAsync(32700, new NpcInteractionRsp { Result = result, Req = req });
        return true;
    }

    public async Task RefreshAdventureAsync(GameSession session, AdventureRefreshReq req)
    {
        int result = 82;
        bool changed = false;
        if (Chicken(session) is var (match, run, me))
            await RunMatchTransitionAsync(match, "chicken adventure refresh", () =>
            {
                // Refresh is allowed only in the last 8 s of a 17 s offer, once per offer, and
                // costs 20 score.
                if (session.Dead || me.State != ChickenPlayer.Alive) result = 81;   // EVENT_INVALID
                else if (!me.Offers.TryGetValue(req.OperateId, out var offer) || NowMs() >= offer.EndMs)
                    result = 81;
                else if (offer.EndMs - NowMs() > 8000)
                    result = 84;     // EVENT_ACTION_FORBID
                else if (offer.OfferedCards.Count > 0)
                    result = 81;     // EVENT_INVALID
                else if (me.Score < 20)
                    result = 1044;   // EVENT_NOT_ENOUGH_SCORE
                else
                {
                    AddScore(me, -20);
                    // REFRESH: requires a buff to add the offered cards back into the deck.
                    offer.OfferedCards.AddRange(offer.Cards);
                    changed = true;
                }
                return Task.CompletedTask;
            });
        // The answer is always sent, including the default 82 when the sender is not in a match.
        await session.SendGameAsync(AdventureRefresh, new AdventureRefreshResp { Result = result, Req = req });
        // The panel syncs only after a paid refresh, behind the answer
        if (changed)
            if (Chicken(session) is var (m, _, p))
                await RunMatchTransitionAsync(m, "chicken adventure sync", () => SyncAdventureAsync(m, session, p));
    }

    public async Task SelectAdventureAsync(GameSession session, AdventureEventSelectReq req)
    {
        int result = 82;
        if (Chicken(session) is var (match, run, me))
            await RunMatchTransitionAsync(match, "chicken adventure select", async () =>
            {
                if (session.Dead || me.State != ChickenPlayer.Alive) result = 81;
                else if (!me.Offers.TryGetValue(req.OperateId, out var offer) || NowMs() >= offer.EndMs)
                    result = 81;
                else if (req.CardId.Except(offer.Cards).Any()
                         || req.CardId.Distinct().Count() != req.CardId.Count)
                    // Cards must be offered to the sender, each picked once.
                    result = 81;
                else if (req.CardId.Count != offer.ChooseCount)
                    // Exchange credit: a pick short of ChooseCount must burn
                    // what is owed before it completes. Aid buffs
                    // (622003207/208/209) raise the target; FRAGMENT as the
                    // fourth burn is served by GM_GIVE_TEMPORARY_GOODS's
                    // owner-keyed fragment pool (ChickenItemService), filling
                    // the difference toward ChooseCount = 4.
                    result = 81;
                else
                {
                    // The card cost source depends on the save logic version.
                    long score = req.CardId.Sum(c => _saveOptions.Logic >= 20250214
                        ? ChickenCardInstance(c)?.Cost ?? 0
                        : ChickenCardCost(c));
                    // Exchange: an insufficient personal profit burns what is
                    // owed in dice and knifes into the fragment pool the
                    // same as GM_GIVE_TEMPORARY_GOODS's owner-keyed
                    // fragments. The deficit is screened before split.
                    if (score > me.Score)
                    {
                        // The addition row is looked up only when the player's score is zero or
                        // less; a positive score that still falls short gets result 85.
                        var shop = me.Score <= 0
                            ? _data.Row("AdventureEventConfig", ChickenAdventureEventId)
                            : null;
                        GeneralAdditionConfig? add = null;
                        if (shop != null
                            && new ConfigSource(ConfigFile.Battle).Fetch("GeneralAdditionConfig").TryGetProperty(
                                (((int)new AdventureEventConfig(shop.Value).DeductionType) * 10000 + 1 + me.Career).ToString(), out var row))
                            add = new GeneralAdditionConfig(row);
                        if (add == null || add.DestroyPropResumeType != 1 || add.ResumePropExpr.Length < 3
                            || add.ResumePropExpr[0] != 1)
                        {
                            result = 85;    // Fourteenth frame: short, no fragments to burn
                            await session.SendGameAsync(AdventureSelect, new AdventureEventSelectResp { Result = result, Req = req });
                            if (_diag.Enabled) _chests.Trace(session, $"adventure select {req.OperateId} cards {string.Join(',', req.CardId)} -> {result} short {score}");
                            return;
                        }
                        ChickenItem? dice = me.Pack.Values.FirstOrDefault(i => i.Entry == (int)add.ResumePropExpr[1]);
                        // A die is a stack-1 entry (ItemConfig.json id 10001): 83
                        // soft consumption failure when too few remain.
                        if (dice is not { Stack: 1 })
                        {
                            result = 83;    // CSC_ERR_SYSTEM_RESTRAIN in the client's answer table
                            await session.SendGameAsync(AdventureSelect, new AdventureEventSelectResp { Result = result, Req = req });
                            if (_diag.Enabled) _chests.Trace(session, $"adventure select {req.OperateId} cards {string.Join(',', req.CardId)} -> {result} short {score}");
                            return;
                        }
                        RemoveFromPack(me, dice.Guid, 1);
                        var wish = MapTeam(run, match.Faction[session]).OrderByDescending(p => p.Score).FirstOrDefault();
                        ChickenPlayer? fund = wish != null && add.ResumeBalanceFund[0] == 1 && add.ResumeBalanceFund[1] > 0
                            && match.Participants.TryGetValue(wish.Participant, out var partner)
                            && match.Players.FirstOrDefault(p => p.Id == partner) is { } partnerPlayer
                            && run.Players.TryGetValue(partnerPlayer, out var _) ? run.Players[partnerPlayer] : null;
                        // Fragments come from the top-scoring teammate's fund when one is found;
                        // otherwise the configured amount is used, and a fund type above 1 gives
                        // none.
                        int fragments = (int)(fund != null
                            ? PayOwingsFor(fund, (int)add.ResumeBalanceFund[1])
                            : add.ResumeBalanceFund[0] > 1 ? 0 : add.ResumeBalanceFund[1]);
                        if (fragments > 0 && ItemRow(ChickenItem.Fragment)?.GetProperty("Func").EnumerateArray() is { } funcs) foreach (var func in funcs)
                        {
                            if (func.TryGetProperty("FuncType", out var type) && (int)type.GetInt64() == 1
                                && func.TryGetProperty("Arg", out var arg))
                            {
                                AddScore(me, fragments * (int)arg.GetInt64());
                                break;
                            }
                        }
                        // The cost is reduced by the score the player now holds, but never below
                        // zero.
                        score = Math.Max(0, score - me.Score);
                    }
                    // One up-front reward when the pick is won (DIE_Settlement, frame 3):
                    // the deck's Prize//IntervalTime, per DIE_Performance
                    if (offer.Prize is [> 0, var prize] && prize <= int.MaxValue)
                        AddToPack(run, me, (int)prize, offer.ChooseCount > 0 ? offer.ChooseCount : 1, 0, "");
                    // The deduction is capped at the player's score so it cannot go below zero.
                    if (score > me.Score) score = me.Score;
                    await ChooseCardsAsync(match, run, session, me, offer, [.. req.CardId], false);
                    var die = run.Dice.FirstOrDefault(d => d.Uid == offer.DieUid);
                    // Releasing the die lets it be used again, with new skill protection starting
                    // now.
                    if (die != null) { die.Offering = null; die.Protection = ChickenRules.SkillProtection(NowMs(), match.Clock); }
                    AddScore(me, -score);
                    result = 0;
                }
            });
        // This answer goes out even after an early return, so a 83 or 85 result is sent twice.
        await session.SendGameAsync(AdventureSelect, new AdventureEventSelectResp { Result = result, Req = req });
        // Flush the new total after the verdict
        if (result == 0)
            if (Chicken(session) is var (m, _, p))
                await RunMatchTransitionAsync(m, "chicken adventure sync", () => SyncAdventureAsync(m, session, p));
    }

    // ---- from TimedBattleService.ChickenItems.cs: discarding as taking from a box or corpse by item guid in Pos (run.Things, ChickenUnitType, Positions)
    public async Task DiscardAsync(GameSession session, Romsg.DiscardChickenItemReq req)
    {
        var resp = new Romsg.DiscardChickenItemResp { NpcId = req.NpcId, Pos = req.Pos };
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken discard", async () =>
            {
                result = CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                // NpcId 0 means the player is dropping from their own pack at Pos. Any other id
                // names a box or corpse within ActionDistance whose item is being taken.
                if (req.NpcId == 0)
                {
                    if (!RemoveFromPack(me, req.Pos, req.Count)) result = Romsg.ItemProcessResult.QirInvalidParam;
                    return;
                }
                if (!run.Things.TryGetValue(req.NpcId, out var thing) || thing.Type is not ChickenUnitType.Box and not ChickenUnitType.Dead
                    || run.Positions[session].DistanceXZ(thing.Position) > ActionDistance
                    || thing.Items.FirstOrDefault(x => x.Guid == req.Pos) is not { } item)
                {
                    result = Romsg.ItemProcessResult.QirInvalidParam;
                    return;
                }
                var got = Take(run, me, thing, item, req.Count, []);
                // When nothing could be moved, a corpse reports a bad parameter and a box reports
                // a full bag. Only boxes broadcast a content change.
                if (got == 0) result = thing.Type == ChickenUnitType.Dead
                    ? Romsg.ItemProcessResult.QirInvalidParam : Romsg.ItemProcessResult.QirBagFull;
                else if (thing.Type == ChickenUnitType.Box) await ChestChangedAsync(match, run, thing);
            });
        }
        resp.Result = result;
        await session.SendGameAsync(DiscardItem, resp);
    }

    // ---- from TimedBattleService.ChickenItems.cs, UseAsync: the revive item as a text minigame, once per player (ReviveUsed, ReviveTextDescription, TextConfig)
                    if (me.ReviveUsed) { result = Romsg.ItemProcessResult.QirNoCount; return; }
                    var revive = ReviveTextDescription.Count(session.Role.LocaleId);
                    revive.TryGetValue(item.Entry, out var reviveDescription);
                    if (!TextConfig.TryReviveMinigame(reviveDescription, out _, out _))
                    { result = Romsg.ItemProcessResult.QirInvalidCmd; return; }
                    foreach (var backup in run.Players.Values)
                        backup.ReviveUsed = false;

    // ---- from TimedBattleService.ChickenItems.cs: belongings dropped as magazines and carried equipment, taken by a spy attacker (PemEntry, Carried, MainConfig, BagSpawner, ReloadMapAsync, ChickenUnit)
    private async Task DropBelongingsAsync(Match match, ChickenRun run, GameSession player, ChickenPlayer me)
    {
        var dropped = new List<(int Entry, int Count)>();
        void Move(Dictionary<int, int> carried)
        {
            // Dropped goods go to a spy attacker's config when there is one. Otherwise they go to
            // the victim's own.
            var death = me.Attacker is { } k
            && Session(k) is { EyeType: Romsg.EyeType.Spy } thief ? thief : player;
            foreach (var (entry, bound) in carried.ToArray())
            {
                // Only the amount above the bound count is dropped. For example, carrying 5 with a
                // bound of 2 drops 3.
                var count = Math.Max(0, Count(me, entry) - bound);
                // Kit items that have a row in RiftKitIncidentDropConfig are never dropped here.
                if (count <= 0 || ItemRow(entry) is not { } row
                    || (KitTypes.Contains(ItemType(entry)) && _data.TableHasRow("RiftKitIncidentDropConfig", entry)))
                    continue;
                RemoveFromPack(me, 0, count, entry);
                for (var i = 0; i < count; i++) AddToPack(run, death.MainConfig, entry, 1);
                dropped.Add((entry, count));
            }
        }
        // With no PemEntry, everything carried is dropped. A PemEntry that is not purchased, or
        // not held above its bound, is cleared instead.
        if (me.PemEntry == 0)
        { Move(new(me.Carried)); me.Carried.Clear(); }
        else if (!me.CarriedPurchased.TryGetValue(me.PemEntry, out var bound) || Count(me, me.PemEntry) <= bound)
            me.PemEntry = 0;
        if (me.PemEntry != 0)
        {
            // Move with an empty map drops nothing. Only the PemEntry itself is recorded as a
            // single drop.
            Move(new());
            dropped.Add((me.PemEntry, 1));
            if (me.Attacker is { } thief && Session(thief) is { EyeType: Romsg.EyeType.Spy } thiefSession)
            {
                var family = MagazineFamily(me.PemEntry);
                // The item goes into the first of the spy's six slots that shares its magazine
                // family. Family 0 uses slot 6, and no match falls back to slot 0.
                var slot = family == 0 ? 6 : thiefSession.MainConfig.GameConfig.ChickenInfo.Equipments.Take(6)
                    .Index()
                    .FirstOrDefault(pair => MagazineFamily(pair.Item) == family)
                    .Index;
                var cap = ItemRow(me.PemEntry) is { } row
                    ? new EatChickenItemConfig(row).MaxOnce : 0;
                thiefSession.MainConfig.GameConfig.ChickenInfo.Equipments[slot]
                    = new Romsg.EquipmentInfo(me.PemEntry, cap > 0 ? cap : 30);
                await _character.RefreshStatsAsync(thiefSession);
                await thiefSession.SendGameAsync(PacketTypes.UpdateInfoFightSinglePacket,
                    new Romsg.UpdateInfoFightSingle{ Role = thiefSession.MainConfig.ToProto() });
                await ChickenPanelAsync(thiefSession, run, 5);
            }
        }
        if (dropped.Count == 0) return;
        long x = (int)player.Position.X, y = (int)player.Position.Z;
        foreach (var (entry, count) in dropped) await BagSpawner.DropAsync(run.Map, entry, count > 1 ? 30 : 8, 1, x, y, count);
        // The reloaded unit is registered before the content change is broadcast to everyone.
        if (await ReloadMapAsync(match, run, run.Map) is ChickenUnit unit)
        {
            run.Things[unit.Id] = unit;
            await AllFanoutAsync(async () => await ChestChangedAsync(match, run, unit), run);
        }
    }

    // ---- from TimedBattleService.WatchAndZone.cs: the shop purchase through ChickenRules.TryPurchase, a loaded-city resync and local timed stock (City, ClaimLoadedAsync, SyncMoneyAsync, ConsumeLocalCommodityAsync)
    public async Task<bool> TryBuyAsync(GameSession session, BuyCommodityReq req)
    {
        // Only requests for an NPC that is one of this run's shops are claimed; returning false
        // leaves any other purchase to other handlers.
        if (Chicken(session) is not (var match, var run, var me) || run.Shops.All(s => s.Unit.Uid != req.NpcId)) return false;
        // The result stays 82 unless the transition body overwrites it, so a purchase that never
        // reaches shop resolution is answered with 82.
        int result = 82, price = 0; LongSet? stock = null;
        await RunMatchTransitionAsync(match, "chicken buy", async () =>
        {
            // On failure, TryResolveChickenShop writes its own result code through the out
            // parameter, and the reply carries that code.
            if (!TryResolveChickenShop(run, req, out var shop, out var good, out result)) return;
            if (!ChickenRules.TryPurchase(run, me, req.CommodityId, req.Count, out price))
            {
                // After a refused purchase the client is resynced, with the whole loaded scene
                // when one can be claimed and otherwise with the money alone.
                result = ChickenRules.InsufficientMoney;
                City? city = await _scene.ClaimLoadedAsync(session);
                if (city is not null) await _scene.SendLoadedSceneAsync(session, city, hasOwnership: true, claimAlreadyOwned: true);
                else await SyncMoneyAsync(session, me); return;
            }
            // Only timed goods draw down the shop's local stock, and only then is the updated
            // stock pushed after the reply.
            if (good.Timed) stock = await ConsumeLocalCommodityAsync(shop, req.CommodityId, me);
        });
        // Count and BuyTimes are zero on any failure, so the client never shows a partial
        // purchase.
        await session.SendGameAsync(82332, new BuyCommodityResp { Result = result, CommodityId = req.CommodityId,
            Count = result == 0 ? req.Count : 0, Price = price,
            BuyTimes = result == 0 ? (int)me.Bought.GetValueOrDefault(req.CommodityId) : 0 });
        // The stock update goes after the purchase reply, so the client handles the purchase
        // before the refreshed shop list.
        if (stock is not null) await session.SendGameAsync(DungeonShop, stock);
        return true;
    }

    // ---- from TimedBattleService.DragonIsland.cs, Tick: queue deadlines, detail refreshes and queue transitions (DeadlineOf, QueuedSessions, LastDetailOf, QueueDetailAsync, RunQueueTransitionAsync)
        foreach (var entry in _queue.Keys.ToArray())
            _loop.PostRuntime(async () => { if (now >= DeadlineOf(entry)) { foreach (var player in QueuedSessions(entry)) await DropQueuedAsync(entry, p => p == player, ticket: now - LastDetailOf(entry) * 10 < QueueDetailRefreshSeconds * 10 / 15); await QueueDetailAsync(entry); if (now >= DeadlineOf(entry) + 3) await RunQueueTransitionAsync(entry); } }, nameof(Tick));

    // ---- from TimedBattleService.Settlement.cs, SettleMatchCoreAsync: a per-match TimedBattle state restoring the class skill bar (ClassSkills, FreePrimarySkill, PrimarySkillNtf, GameData.Command, GameSession.Send)
            if (player.TimedBattle != null)
            {
                foreach (var skill in player.TimedBattle.ClassSkills)
                    player.Send(_data.Command("PrimarySkill"), new PrimarySkillNtf
                    {
                        Skill = skill, Free = player.TimedBattle.FreePrimarySkill,
                        Pressed = false,
                    });
                // Clearing TimedBattle comes after restoring the class skill bar, because the loop
                // reads FreePrimarySkill from it.
                player.TimedBattle = null;
            }

    // ---- from TimedBattleService.Settlement.cs, SettleMatchCoreAsync: the room quit notice (ActivityRoom.RoomQuit)
        await RoleFanout.EachAsync(match.Players, async player => await player.SendGameAsync(
            ActivityRoom.RoomQuit, new RoomQuitNotify { RoomId = roomId }));
}
