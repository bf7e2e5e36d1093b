using System.Linq;
using System.Threading.Tasks;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService
{
    // ---- tick ---------------------------------------------------------

    private async Task ChickenTickAsync(Match match)
    {
        // Results are captured inside the transition and acted on after it, so poison damage and
        // settlement never run while the match transition is held.
        ChickenRun? run = null;
        List<(GameSession Player, long Amount)> damage = [];
        bool settle = false;
        await RunMatchTransitionAsync(match, "chicken tick", async () =>
        {
            if (!match.Settled && match.Chicken is { } r && match.Room != null)
            {
                run = r;
                long now = NowMs();
                // A stage advances at most once per tick, so a long stall moves the match forward
                // one stage at a time.
                if (run.Stage < ChickenStage.Fight && now >= run.StageEndMs)
                    await AdvanceStageAsync(match, run, now);
                // Zone, life, adventure and poison work happens only in the battle stage, and
                // stops once an advance has settled the match.
                if (run.Stage != ChickenStage.Fight || match.Settled) return;
                await PublishZoneAsync(match, run, now);
                await TickLifeAsync(match, run, now);
                await TickAdventureAsync(match, run, now);
                // Poison and heals fire at most once per 1000 ms of wall time, however often the
                // tick itself runs; LastTickMs is reset only when a pulse fires.
                if (now - run.LastTickMs >= ChickenRules.PoisonTickMs)
                {
                    run.LastTickMs = now;
                    damage.AddRange(PoisonVictims(match, run, now));
                    await TickHealsAsync(match, run, now);
                }
                // Settlement is decided inside the transition but run after it, once the poison
                // damage below has been applied.
                settle = RemainingFactions(match).Count <= 1;
            }
        });
        // EnvironmentDamageAsync runs outside the transition: it runs death
        // mechanics and awaits.
        foreach (var (player, amount) in damage)
            if (Chicken(player) is { Me.State: ChickenPlayer.Alive } && !player.Dead)
            {
                await _buffs.AddAsync(player, PoisonBuff(), 1500, match.Room?.Id ?? 0);
                // The callback lets the damage routine confirm the player is still in a chicken
                // match after its own awaits.
                await _combat.EnvironmentDamageAsync(player, amount, () => Chicken(player) != null);
            }
        if (settle) await SettleMatchAsync(match);
    }

    /// <summary>
    /// Moves the run forward exactly one stage (0 to 1, 1 to 2, 2 to 3); stage 3 has no successor
    /// here and ends only through settlement.
    /// </summary>
    private async Task AdvanceStageAsync(Match match, ChickenRun run, long now)
    {
        if (run.Stage == 0)
        {
            // Departed before the safe zone formed: gone, as on STOP
            foreach (var p in match.Players.Where(p => !match.Loaded.Contains(p)).ToArray())
                await DropUnloadedAsync(match, p);
            // Dropping unloaded players can settle the match, and nothing further should be set up
            // on a settled match.
            if (match.Settled) return;
            // At least two distinct factions must remain among present players, or the match
            // aborts instead of starting.
            if (match.Players.Where(p => !match.Absent.Contains(p)).Select(p => match.Faction[p]).Distinct().Count() < 2)
            {
                await AbortMatchAsync(match, null);
                return;
            }
            // Any player who never chose a career is given the default before stats are rebuilt.
            foreach (var player in match.Players)
                if (run.Players[player].Career == 0)
                    run.Players[player].Career = DefaultCareer(match, run, player);
            SetStage(run, 1, now, now + ChickenRules.StageMs[1]);
            foreach (var player in InRoom(match).ToArray())
            {
                // Clearing the stored HP and SP makes the stat refresh start each player from full
                // values for the new career.
                player.CurrentHp = null;
                player.CurrentSp = null;
                await _character.RefreshStatsAsync(player);
            }
            foreach (var f in match.Players.Select(p => match.Faction[p]).Distinct())
                await SyncTeamAsync(match, f);
        }
        else if (run.Stage == 1)
        {
            SetStage(run, 2, now, now + ChickenRules.StageMs[2]);
            // WalkingToDestination for anyone still travelling to land
            await SendFollowAsync(match, run, InRoom(match));
        }
        else if (run.Stage == 2)
        {
            // Only the battle stage carries the match deadline and clock.
            run.BattleStartMs = now;
            run.BattleEndMs = now + ChickenRules.StageMs[3];
            run.LastTickMs = now;
            SetStage(run, ChickenStage.Fight, now, run.BattleEndMs);
            // Deadline is in whole seconds, rounded up: a BattleEndMs of 120500 gives 121.
            match.Deadline = (run.BattleEndMs + 999) / 1000;
            // The zone plan is built before landing and spawning, with the same battle start time.
            PlanZone(run, now);
            // Everyone still in the room lands
            foreach (var player in InRoom(match).ToArray())
                await LandAsync(match, run, player);
            await SpawnCratesAsync(match, run);
            await SpawnShopsAsync(match, run);
            await SpawnDiceAsync(match, run);
        }
        // Base info is broadcast after every advance; the team sync for stage 3 runs after
        // landing, so the new positions are included.
        await BroadcastBaseInfoAsync(match, run);
        if (run.Stage == ChickenStage.Fight)
            foreach (var f in match.Players.Select(p => match.Faction[p]).Distinct())
                await SyncTeamAsync(match, f);
    }

    /// <summary>
    /// Scatters the supply crates over the island as the fight begins: CratesPerPlayer a player,
    /// within MinCrates..MaxCrates, each box drawn by CrateWeights and filled from its BoxDrop
    /// pool. A spot with no walkable ground is skipped.
    /// </summary>
    private async Task SpawnCratesAsync(Match match, ChickenRun run)
    {
        int count = Math.Clamp(match.Players.Length * ChickenRules.CratesPerPlayer, ChickenRules.MinCrates, ChickenRules.MaxCrates);
        for (int i = 0; i < count && !match.Settled; i++)
        {
            int box = Weighted(ChickenRules.CrateWeights, c => c.Weight, run.Rng).Box;
            var (x, z) = RandomPoint(run, ChickenRules.IslandX, ChickenRules.IslandZ, ChickenRules.IslandRadius * 0.8f);
            if (WalkablePoint(x, z) is not { } point) continue;
            await SpawnChestAsync(match, run, box, point, crate =>
            {
                foreach (var (item, amount) in RollPool(run.Rng, ChickenRules.BoxDrop[box])) AddToChest(run, crate, item, amount);
            });
        }
    }

    private async Task DropUnloadedAsync(Match match, GameSession player)
    {
        // Absent keeps the player out of faction counts, and Fallen places them among the losers
        // when ranking.
        match.Absent.Add(player);
        match.Fallen.Add(player);          // sorts alive ties to the loser end
        _active.Remove(player);
        player.EventFaction = 0;
        ClearChickenCustom(player);
        if (match.Room != null)
            await _instances.AbandonAsync(match.Room, player);
    }

    private async Task LandAsync(Match match, ChickenRun run, GameSession player)
    {
        var me = run.Players[player];
        // Bind to the player's leader when they have chosen to stick.
        long leader = FollowLeader(run, match.Participants[player].Id);
        var partner = Team(match, match.Faction[player])
            .FirstOrDefault(p => match.Participants[p].Id == leader && !ReferenceEquals(p, player));
        // Landing anchor: the followed partner if they chose a spot, otherwise the teammate who
        // chose first by PickOrder.
        ChickenPlayer? anchor = partner != null && run.Players[partner].LandChosen
            ? run.Players[partner]
            : Team(match, match.Faction[player]).Select(p => run.Players[p])
                .Where(p => p.LandChosen).OrderBy(p => p.PickOrder).FirstOrDefault();
        float tx, tz;
        // Team members are offset by 2 units per TeamIndex along x so they do not land on one
        // point.
        if (partner != null && ReferenceEquals(anchor, run.Players[partner]))
        {
            tx = anchor!.LandX + me.TeamIndex * 2f;
            tz = anchor.LandZ;
        }
        else if (me.LandChosen)
        {
            tx = me.LandX;
            tz = me.LandZ;
        }
        else if (anchor != null)
        {
            tx = anchor.LandX + me.TeamIndex * 2f;
            tz = anchor.LandZ;
        }
        else
        {
            (tx, tz) = RandomPoint(run, ChickenRules.IslandX, ChickenRules.IslandZ, 320f);
        }
        // If no walkable point is found, the player is not teleported and stays where they are.
        if (WalkablePoint(tx, tz) is { } point) await _scene.TeleportInMapAsync(player, point);
    }

    // A walkable spot near (x, z); widens until one is found on the nav grid.
    private MapPoint? WalkablePoint(float x, float z)
    {
        var map = _worldData.Map(ChickenScene);
        if (map == null) return null;
        var nav = map.Nav;
        // The fixed height of 10 is used only when the map has no nav grid.
        if (nav == null) return new MapPoint(x, 10, z, 0);     // no nav data: trust the target
        // Ring 0 tries the exact point; ring r tries r*8 points at radius 2r, out to radius 40.
        for (int ring = 0; ring <= 20; ring++)
            for (int step = 0; step < Math.Max(1, ring * 8); step++)
            {
                double angle = ring == 0 ? 0 : step * Math.PI * 2 / (ring * 8);
                float cx = x + (float)(Math.Cos(angle) * ring * 2);
                float cz = z + (float)(Math.Sin(angle) * ring * 2);
                if (nav.WalkHeight(cx, cz, 10) is { } h)
                    return new MapPoint(cx, h, cz, 0);
            }
        // Also returned when the map is unknown or nothing on the rings is walkable.
        return null;
    }

    private static (float X, float Z) RandomPoint(ChickenRun run, float cx, float cz, float radius)
    {
        double angle = run.Rng.NextDouble() * Math.PI * 2;
        // The square root spreads points evenly over the disc area instead of bunching them at the
        // centre.
        double d = Math.Sqrt(run.Rng.NextDouble()) * radius;
        return (cx + (float)(Math.Cos(angle) * d), cz + (float)(Math.Sin(angle) * d));
    }

    private int PoisonBuff()
    {
        long buff = PublicValue("EatChickenPoisonBuffId");
        // A missing or non-positive public value falls back to the built-in default.
        return buff > 0 ? (int)buff : ChickenRules.DefaultPoisonBuff;
    }

    private int BagLimit()
    {
        long n = PublicValue("ChickenBagLimit");
        // A missing or non-positive public value falls back to the limit of 200.
        return n > 0 ? (int)n : ChickenRules.DefaultBagLimit;
    }

    // ---- test aids -------------------------------------------------------

    // SKIP the current stage immediately, as the QA button does.
    internal async Task<string> SkipStageAsync(GameSession session)
    {
        if (Chicken(session) is not var (match, run, _)) return "Not in a Survivor Battle match.";
        // Only stages 0 to 2 can be skipped; the skip runs the same advance as the tick.
        if (run.Stage >= ChickenStage.Fight) return "The battle stage runs until the match ends.";
        await RunMatchTransitionAsync(match, "chicken skip", () => AdvanceStageAsync(match, run, NowMs()));
        return $"Stage {run.Stage} (test aid).";
    }

    // Sets the rank and its score floor on a copy of the state, then saves it.
    internal async Task<string> SetChickenRankAsync(GameSession session, int rank)
    {
        if (session.TimedBattle is not { } state) return "No Survivor Battle state.";
        if (_data.Row("EatChickenLevelConfig", rank) == null) return $"No Survivor Battle rank {rank}.";
        // The JSON round trip makes a deep copy, so the live state is changed only by SaveAsync.
        var copy = System.Text.Json.JsonSerializer.Deserialize<State>(System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(state))!;
        copy.ChickenRank = rank;
        // The score is set to the rank's floor so rank and score agree.
        copy.ChickenScore = ChickenRankFloor(rank);
        await SaveAsync(session, copy);
        await SyncBattleStateAsync(session, false);
        return $"Survivor Battle rank {rank} (test aid).";
    }

    // ---- magic die / adventure card events --------------------------------

    private async Task SpawnDiceAsync(Match match, ChickenRun run)
    {
        if (_data.Row("NPCConfig", MagicDie) is not { } row || _data.Row("AdventureEventConfig", AdventureEvent) == null) return;
        // One die per ten players on the field, at least two
        int count = Math.Max(MinDice, match.Players.Length / DiePerPlayers);
        for (int i = 0; i < count && !match.Settled; i++)
        {
            var (x, z) = RandomPoint(run, DieX, DieZ, 320f);
            // A point with no walkable ground is skipped, so fewer than count dice can be placed.
            if (WalkablePoint(x, z) is not { } point) continue;
            var unit = new ChickenNpcUnit
            {
                Uid = ChestUidBase | Interlocked.Increment(ref _chestSerial),
                SceneEntry = ChickenScene, InstanceId = match.Room!.Id,
                X = point.X, Y = point.Y, Z = point.Z,
                Face = (float)(run.Rng.NextDouble() * 360), NpcId = MagicDie,
                Name = NpcName(row),
            };
            // Only a prop the room accepted is tracked.
            if (await _instances.AddPropAsync(match.Room!, unit)) run.Dice.Add(unit);
        }
    }

    // The deck the die draws from: AdventureEventConfig 10001's FunctionId
    // names the AdventureDeckConfig pool, which gives the personal rewards,
    // the draw limit, the auto-selection and the auction prize.
    private (int Pool, int Personal, int Auction, int Limit, int Auto, long[] Prize)? Deck()
    {
        if (_data.Row("AdventureEventConfig", AdventureEvent) is not { } evt) return null;
        var pool = new AdventureEventConfig(evt).FunctionId;
        if (_data.Table("AdventureDeckConfig").Values.FirstOrDefault(
                r => r.ValueKind == System.Text.Json.JsonValueKind.Object
                     && new AdventureDeckConfig(r).PoolId == pool) is not
            { ValueKind: System.Text.Json.JsonValueKind.Object } deck) return null;
        var config = new AdventureDeckConfig(deck);
        var personal = config.RewardStagePersonal;
        long[] auction = config.RewardStageAuction;
        // Without configured values, personal rewards default to 3 and the auction value to 1.
        return ((int)config.PoolId, personal.Length > 0 ? (int)personal[0] : 3,
            personal.Length > 1 ? (int)personal[1] : 1, (int)config.Limit,
            (int)config.AutoSelection,
            auction.Length > 2 && auction[0] == 3 ? auction[2..] : []);
    }

    // The pick's order: selection weighted by AdventureCardConfig.Weight, until
    // `show` distinct cards are chosen or the pool is spent.
    private long[] DrawCards(ChickenRun run, int pool, int show)
    {
        var draw = _data.Table("AdventureCardConfig").Values
            .Where(r => r.ValueKind == System.Text.Json.JsonValueKind.Object
                        && new AdventureCardConfig(r).PoolId == pool)
            .Select(r => new AdventureCardConfig(r))
            .Select(c => (Id: c.CardId, Weight: Math.Max(1L, c.Weight))).ToList();
        var order = new List<long>();
        while (order.Count < show && draw.Count > 0)
        {
            // Weighted pick: with weights 5, 3 and 2, a roll of 6 subtracts 5 (leaving 1), then 3
            // (leaving -2), and picks the second card.
            long pick = run.Rng.NextInt64(draw.Sum(c => c.Weight));
            var card = draw.First(c => (pick -= c.Weight) < 0);
            // Each drawn card is removed, so the offer never repeats a card.
            draw.Remove(card);
            order.Add(card.Id);
        }
        return [.. order];
    }

    internal IReadOnlyList<(long Uid, float X, float Z)> DiceForTest(GameSession session)
    {
        if (Chicken(session) is not var (_, run, _)) return [];
        return [.. run.Dice.Select(d => (d.Uid, d.X, d.Z))];
    }

    /// <summary>
    /// A magic die in reach deals its user an adventure offer from the deck: the drawn cards to
    /// pick from until the offer's end second. On success only the adventure sync answers.
    /// </summary>
    private async Task<bool> TryDieInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (Chicken(session) is not var (match, run, me)
            || run.Dice.FirstOrDefault(d => d.Uid == req.NpcUid) is not { } die) return false;
        int result = 82;     // EVENT_FAIL
        await RunMatchTransitionAsync(match, "chicken die", async () =>
        {
            if (session.Dead || me.State != ChickenPlayer.Alive || Deck() is not { } deck) return;
            if (MonsterService.Distance(session.Position.X, session.Position.Z, die.X, die.Z) > ChickenRules.PickupReach)
            {
                result = 804;
                return;
            }
            long[] cards = DrawCards(run, deck.Pool, deck.Limit);
            var offer = new AdventureOffer
            {
                OperateId = ++run.NextOperateId, PoolId = deck.Pool,
                ChooseCount = Math.Min(deck.Limit, cards.Length), Cards = cards,
                EndSec = NowMs() / 1000 + 17,
            };
            me.Offers[offer.OperateId] = offer;
            me.EventTriggers++;
            await SyncAdventureAsync(match, session, me);
            result = 0;      // EVENT_SUCCESS
        });
        if (result != 0)
            await session.SendGameAsync(32700, new NpcInteractionRsp { Result = result, Req = req });
        return true;
    }

    /// <summary>Re-deals an open offer's cards once, for RefreshPay coins from the pack.</summary>
    public async Task RefreshAdventureAsync(GameSession session, AdventureRefreshReq req)
    {
        int result = 82;
        bool changed = false;
        if (Chicken(session) is var (match, run, me))
            await RunMatchTransitionAsync(match, "chicken adventure refresh", () =>
            {
                if (session.Dead || me.State != ChickenPlayer.Alive
                    || !me.Offers.TryGetValue(req.OperateId, out var offer) || NowMs() / 1000 >= offer.EndSec
                    || offer.RefreshCount > 0)
                    result = 81;     // EVENT_INVALID
                else if (Count(me, ChickenRules.CurrencyItem) < RefreshPay)
                    result = 1044;   // EVENT_NOT_ENOUGH_SCORE
                else
                {
                    PayCoins(me, RefreshPay);
                    offer.Cards = DrawCards(run, offer.PoolId, offer.Cards.Length);
                    offer.RefreshCount++;
                    changed = true;
                    result = 0;
                }
                return Task.CompletedTask;
            });
        await session.SendGameAsync(AdventureRefresh, new AdventureRefreshResp { Result = result, Req = req });
        // The panel and the spent coins sync behind the answer.
        if (changed && Chicken(session) is var (m, r, p))
            await RunMatchTransitionAsync(m, "chicken adventure sync", async () =>
            {
                await SyncAdventureAsync(m, session, p);
                await SyncRoundAsync(m, r, session);
            });
    }

    /// <summary>Takes ChooseCount of the offered cards, each once, and applies them.</summary>
    public async Task SelectAdventureAsync(GameSession session, AdventureEventSelectReq req)
    {
        int result = 82;
        if (Chicken(session) is var (match, run, me))
            await RunMatchTransitionAsync(match, "chicken adventure select", async () =>
            {
                if (session.Dead || me.State != ChickenPlayer.Alive
                    || !me.Offers.TryGetValue(req.OperateId, out var offer) || NowMs() / 1000 >= offer.EndSec
                    || req.CardId.Except(offer.Cards).Any() || req.CardId.Distinct().Count() != req.CardId.Count
                    || req.CardId.Count != offer.ChooseCount)
                {
                    result = 81;     // EVENT_INVALID
                    return;
                }
                await ChooseCardsAsync(match, run, session, me, offer, [.. req.CardId], false);
                result = 0;
            });
        await session.SendGameAsync(AdventureSelect, new AdventureEventSelectResp { Result = result, Req = req });
        // Flush the new cards after the verdict
        if (result == 0 && Chicken(session) is var (m, _, p))
            await RunMatchTransitionAsync(m, "chicken adventure sync", () => SyncAdventureAsync(m, session, p));
    }

    // Applies the chosen cards and drops the offer; with `reply` (a pick that
    // ran out of time) the pick is answered as if the player had selected it.
    private async Task ChooseCardsAsync(Match match, ChickenRun run, GameSession session, ChickenPlayer me,
        AdventureOffer offer, long[] chosen, bool reply)
    {
        // The offer is removed before effects are applied, so it cannot be resolved a second time.
        me.Offers.Remove(offer.OperateId);
        foreach (long card in chosen)
        {
            me.Cards.Add(card);
            // Cards without a config row are still recorded in Cards; they just have no effects.
            if (_data.Table("AdventureCardConfig").Values
                    .FirstOrDefault(r => r.ValueKind == System.Text.Json.JsonValueKind.Object
                                        && new AdventureCardConfig(r).CardId == card)
                    is not { ValueKind: System.Text.Json.JsonValueKind.Object } row) continue;
            // Effects applied at once; other cards are kept as card ids
            foreach (var op in new AdventureCardConfig(row).Effect)
            {
                if (op.Length == 0) continue;
                switch (op[0])
                {
                case CardGiveBuff:   // ADD_BUFF, 0 seconds
                    if (op.Length > 1) await _buffs.AddAsync(session, (int)op[1], 0, session.Role.Id);
                    break;
                case CardGainItem:   // ADD_ITEM: item id and count
                    if (op.Length > 2 && ItemRow((int)op[1]) != null)
                        AddToPack(run, me, (int)op[1], (int)Math.Min(op[2], int.MaxValue), 0, "");
                    break;
                case CardUpgradeAll:   // UPGRADE_EQUIPMENT: worn gear
                    UpgradeWornGear(run, me);
                    break;
                }
            }
        }
        await SyncRoundAsync(match, run, session);
        if (reply)
        {
            var answer = new AdventureEventSelectReq { OperateId = offer.OperateId };
            answer.CardId.AddRange(chosen);
            await session.SendGameAsync(AdventureSelect, new AdventureEventSelectResp { Result = 0, Req = answer });
            await SyncAdventureAsync(match, session, me);
        }
    }

    // Equipped items upgrade to their UpgradeItem.
    private void UpgradeWornGear(ChickenRun run, ChickenPlayer me)
    {
        // Only equipped slots whose item is still in the pack are upgraded; the list is copied
        // because EquipBar is changed in the loop.
        foreach (var (slot, guid) in me.EquipBar.Where(w => me.Pack.ContainsKey(w.Value)).ToArray())
            if (me.Pack[guid] is { } worn && ItemRow(worn.Entry) is { } row)
            {
                var config = new EatChickenItemConfig(row);
                int up = (int)config.UpgradeItem;
                if (up <= 0 || ItemRow(up) == null) continue;
                RemoveFromPack(me, guid, 1);
                // The slot takes the guid of the last entry AddToPack returns.
                me.EquipBar[slot] = AddToPack(run, me, up, 1, 0, "")[^1].Guid;
            }
    }

    // Pays coins from the pack, drawn down by stack, smallest first.
    private void PayCoins(ChickenPlayer me, long amount)
    {
        foreach (var item in me.Pack.Values.Where(i => i.Entry == ChickenRules.CurrencyItem).OrderBy(i => i.Stack).ToArray())
        {
            int take = (int)Math.Min(amount, item.Stack);
            RemoveFromPack(me, item.Guid, take);
            // If the coins run out first, the rest of the amount stays unpaid without an error.
            if ((amount -= take) == 0) return;
        }
    }

    private async Task TickAdventureAsync(Match match, ChickenRun run, long now)
    {
        // CountDown is whole seconds: an offer ending in a partial one counts
        // as already at zero
        long sec = now / 1000;
        // Check-and-select all run inside RunMatchTransitionAsync: EndMs sits in
        // the serialized state and SyncAdventureAsync re-serializes it, so a
        // select handler interleaving across the awaits would save the copy it
        // loaded before, resurrecting the offer it had just resolved.
        foreach (var (player, me) in run.Players.ToArray())
            foreach (var offer in me.Offers.Values.Where(o => sec >= o.EndSec).ToArray())
            {
                // Dead or out of the match: the offer lapses. Otherwise the
                // first offered cards are chosen and answered for the player.
                if (Chicken(player) is not { } owner || player.Dead || me.State != ChickenPlayer.Alive)
                    me.Offers.Remove(offer.OperateId);
                else await ChooseCardsAsync(match, run, player, me, offer, [.. offer.Cards[..offer.ChooseCount]], true);
            }
    }
}
