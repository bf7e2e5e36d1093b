/*
 * Handles a player's backpack in a match mode: picking up chest contents, discarding, placing
 * items on the item, skill and equip bars, using items, upgrading skill items, and the match hooks
 * for damage, healing, kills, casts, death, giving up and relife. Each public handler gets the
 * player's match state through Chicken(session), makes its changes inside RunMatchTransitionAsync
 * under a label, and then sends its response, so a reply goes out even when there is no match
 * state. Per-player state lives on ChickenPlayer (Pack, the three bars, ItemCd, Heals and
 * counters), and changes reach clients through SyncRoundAsync, chest updates, team syncs and HUD
 * broadcasts.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    // MARK: Backpack and rules

    public async Task PickupAllAsync(GameSession session, Romsg.PickUpAllChickenItemReq req)
    {
        // This default is the reply when the session has no match state, or when the transition
        // never assigns a result.
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken pickup all", async () =>
            {
                // CanAct returns an int that is cast to the result enum. Any code other than
                // success stops the handler before a chest is touched.
                result = (Romsg.ItemProcessResult)CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                var picked = new List<Romsg.ItemBaseInfo>();
                var chests = new List<ChickenChestUnit>();
                var full = false;
                // Distinct makes a chest id that is listed twice get processed only once.
                foreach (var id in req.NpcIds.Distinct())
                {
                    var chest = ChestInReach(run, session, id, out var error);
                    result = (Romsg.ItemProcessResult)error;
                    if (chest is null) continue;
                    chests.Add(chest);
                    // The items are copied to an array because Take can remove entries from
                    // chest.Items during the loop.
                    foreach (var it in chest.Items.Values.ToArray())
                    {
                        Take(run, me, chest, it, it.Stack, picked);
                        // An item that is still in the chest after Take means it did not fully
                        // fit, so the result can report a full pack.
                        if (chest.Items.ContainsKey(it.Guid)) full = true;
                    }
                }
                // Picking up anything gives result 0, even if some items stayed behind. With
                // nothing picked, the result is QirSuccessAndFull when something was blocked,
                // otherwise QirInvalidParam (for example, no chest in reach, or all chests empty).
                result = picked.Count > 0 ? 0 : full
                    ? Romsg.ItemProcessResult.QirSuccessAndFull
                    : Romsg.ItemProcessResult.QirInvalidParam;
                // Follow-up work runs only when items moved. Every chest that was reached is
                // passed on, including chests that were already empty.
                if (picked.Count > 0) await AfterPickupAsync(match, run, session, picked, chests);
            });
        }
        await session.SendGameAsync(PickupAll, new Romsg.PickUpAllChickenItemResp
        {
            Result = (int)result,
            NpcIds = { req.NpcIds }
        });
    }

    /// <summary>
    /// Runs inside the caller's transition. It updates the equipment-quality tally, syncs the
    /// round, tells the picker what was taken, then re-sends each touched chest.
    /// </summary>
    private async Task AfterPickupAsync(Match match, ChickenRun run, GameSession session,
        List<Romsg.ItemBaseInfo> picked, IEnumerable<ChickenChestUnit> chests)
    {
        var me = run.Players[session];
        foreach (var p in picked)
        {
            // Each picked equip entry adds one to its quality bucket, counted per entry and not by
            // stack size. For example, two picked equips of quality 3 raise EquipQuality[3] from 0
            // to 2.
            if (ItemRow(p.ItemEntry) is { } row
                && new EatChickenItemConfig(row).Type == ItemTypeEquip)
            {
                var quality = (int)new EatChickenItemConfig(row).Quality;
                me.EquipQuality[quality] = me.EquipQuality.GetValueOrDefault(quality) + 1;
            }
        }
        await SyncRoundAsync(match, run, session);
        await session.SendGameAsync(PickupNotify, new Romsg.PickChickenItemNotify
        { PickItems = { picked } });
        // Distinct keeps a chest from being re-sent twice.
        foreach (var chest in chests.Distinct().ToArray()) await ChestChangedAsync(match, run, chest);
    }

    public async Task DiscardAsync(GameSession session, Romsg.DiscardChickenItemReq req)
    {
        var resp = new Romsg.DiscardChickenItemResp { NpcId = req.NpcId, Pos = req.Pos };
        // The reply uses the same failure code as ForceDeadAsync's default when the player has no
        // match state.
        var result = 82;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken discard", async () =>
                result = await DiscardChickenItemAsync(match, run, me, session, req, resp));
        }
        resp.Result = result;
        await session.SendGameAsync(DiscardItem, resp);
    }

    public async Task InsertAsync(GameSession session, Romsg.InsertChickenItemReq req)
    {
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken insert", async () =>
            {
                result = (Romsg.ItemProcessResult)CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                var type = (int)req.Type;
                // Valid slots are 1 to 10 on any bar. For example, Index 0 or 11 is rejected with
                // QirInvalidCmd before any state changes.
                if (type is not (ItemTypeItem or ItemTypeSkill or ItemTypeEquip) || req.Index is < 1 or > 10)
                { result = Romsg.ItemProcessResult.QirInvalidCmd; return; }
                var equip = type == ItemTypeEquip;
                // An ItemGuid of 0 empties the slot at Index on the chosen bar instead of placing
                // anything.
                if (req.ItemGuid == 0)
                {
                    if (type == ItemTypeItem) me.ItemBar.Remove(req.Index);
                    else if (type == ItemTypeSkill) me.SkillBar.Remove(req.Index);
                    else me.EquipBar.Remove(req.Index);
                }
                else
                {
                    // The pack item must exist and its configured type must match the bar it is
                    // being placed on.
                    if (!me.Pack.TryGetValue(req.ItemGuid, out var item) || ItemType(item.Entry) != type)
                    { result = Romsg.ItemProcessResult.QirNotExitItem; return; }
                    if (type == ItemTypeItem)
                    {
                        // The item bar stores entry ids, not guids. Any slot already holding the
                        // same entry is cleared first, so an entry sits in at most one slot.
                        foreach (var slot in me.ItemBar.Where(s => s.Value == item.Entry).Select(s => s.Key).ToArray())
                            me.ItemBar.Remove(slot);
                        me.ItemBar[req.Index] = item.Entry;
                    }
                    else if (type == ItemTypeSkill)
                    {
                        // The skill bar is keyed by guid, so placing an already-slotted copy moves
                        // it rather than duplicating it. The cooldown after this uses Math.Max,
                        // which keeps a longer cooldown that is already running.
                        foreach (var slot in me.SkillBar.Where(s => s.Value == item.Guid).Select(s => s.Key).ToArray())
                            me.SkillBar.Remove(slot);
                        me.SkillBar[req.Index] = item.Guid;
                        // Placing a skill always starts its five-second cooldown.
                        me.ItemCd[item.Entry] = Math.Max(me.ItemCd.GetValueOrDefault(item.Entry), NowMs() + ChickenRules.AssemblySkillCdMs);
                    }
                    else
                    {
                        // An equip with no config row is treated as sub type 0.
                        var subType = ItemRow(item.Entry) is { } row ? new EatChickenItemConfig(row).SubType : 0;
                        // Clears any slot holding this guid and any slot holding an equip of the
                        // same sub type. At most one piece per sub type stays equipped: equipping
                        // a second sub type 2 item at index 4 frees the slot of the first.
                        foreach (var slot in me.EquipBar.Where(s => s.Value == item.Guid || (me.Pack.TryGetValue(s.Value, out var other)
                            && ItemRow(other.Entry) is { } otherRow && new EatChickenItemConfig(otherRow).SubType == subType)).Select(s => s.Key).ToArray())
                            me.EquipBar.Remove(slot);
                        me.EquipBar[req.Index] = item.Guid;
                    }
                }
                result = Romsg.ItemProcessResult.QirSucceeded;
                // Only equip bar changes call RefreshStatsAsync. Item and skill bar changes only
                // resync the round.
                if (equip) await _character.RefreshStatsAsync(session);
                await SyncRoundAsync(match, run, session);
            });
        }
        await session.SendGameAsync(InsertItem, new Romsg.InsertChickenItemResp
        {
            Result = (int)result, Type = req.Type, Index = req.Index, ItemGuid = req.ItemGuid
        });
    }

    public async Task UseAsync(GameSession session, Romsg.UseChickenItemReq req)
    {
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        // This flag carries the revive decision out of the transition, so StartReviveCoreAsync
        // runs after the transition has finished.
        var reviveChannel = false;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken use", async () =>
            {
                result = (Romsg.ItemProcessResult)CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                // The total count of this entry across the pack must cover the request. A Count of
                // 0 or less is treated as 1.
                if (!me.Pack.TryGetValue(req.ItemGuid, out var item) || Count(me, item.Entry) < Math.Max(1, req.Count))
                { result = Romsg.ItemProcessResult.QirNotExitItem; return; }
                // These entries skip the config and cooldown checks below and start a revive
                // channel instead.
                if (item.Entry is 101 or 108 or 110 or 184 or 200)
                {
                    reviveChannel = true;
                    return;
                }
                if (ItemRow(item.Entry) is not { } row) { result = Romsg.ItemProcessResult.QirInvalidParam; return; }
                // Only config type 0 can be used directly. Skill and equip items are refused with
                // QirNotPermitUse.
                if (new EatChickenItemConfig(row).Type != 0) { result = Romsg.ItemProcessResult.QirNotPermitUse; return; }
                // ItemCd holds an absolute millisecond deadline per entry, so the item is blocked
                // until NowMs passes it.
                if (me.ItemCd.GetValueOrDefault(item.Entry) > NowMs()) { result = Romsg.ItemProcessResult.QirInCd; return; }
                await EffectAsync(match, run, session, me, row);
                result = Romsg.ItemProcessResult.QirSucceeded;
            });
        }
        // The revive core's int result replaces the response code, so this reply reflects the
        // channel start and not the item checks.
        if (reviveChannel) result = (Romsg.ItemProcessResult)await StartReviveCoreAsync(session);
        await session.SendGameAsync(UseItem, new Romsg.UseChickenItemResp
        {
            Result = (int)result, ItemGuid = req.ItemGuid, Count = req.Count
        });
    }

    /// <summary>
    /// Uses one piece of the item: its entry's cooldown starts, the use counts for its sub type,
    /// and each use effect gives the buff it names (healing over the buff's time).
    /// </summary>
    private async Task EffectAsync(Match match, ChickenRun run, GameSession session, ChickenPlayer me, JsonElement row)
    {
        var config = new EatChickenItemConfig(row);
        int entry = (int)config.Id, subType = (int)config.SubType;
        var now = NowMs();
        // One piece comes from the first pack item with this entry. If none is found, nothing is
        // removed but the effects still apply.
        if (me.Pack.Values.FirstOrDefault(i => i.Entry == entry) is { } piece) RemoveFromPack(me, piece.Guid, 1);
        // A Cd of 0 leaves any existing cooldown for the entry unchanged.
        if (config.Cd > 0) me.ItemCd[entry] = now + config.Cd;
        me.UsedSubType[subType] = me.UsedSubType.GetValueOrDefault(subType) + 1;
        // Only the second value of each pair is used, as a buff id. The effect type is not read
        // here.
        foreach (var (_, buff) in UseEffects(row)) await ApplyItemBuffAsync(session, me, buff, now);
        await SyncRoundAsync(match, run, session);
    }

    // Client effect table: "_iUseEffect": [[effect_type, value], ...].
    private static IEnumerable<(int Effect, int Value)> UseEffects(JsonElement row)
    {
        // A missing or non-array property yields no effects. Pairs that are too short or not
        // numeric are skipped one by one.
        if (!row.TryGetProperty("_iUseEffect", out var pairs) || pairs.ValueKind != JsonValueKind.Array) yield break;
        foreach (var pair in pairs.EnumerateArray())
            if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() >= 2
                && GameData.Number(pair[0]) is { } effect && GameData.Number(pair[1]) is { } value)
                yield return ((int)effect, (int)value);
    }

    /// <summary>
    /// Always adds the buff first. Healing follows only if a BuffConfig row exists and
    /// AttributeAmount is positive, with the same stats passed for both sides. In that case it
    /// heals once right away and registers the same amount as a repeating heal until now plus
    /// _iTime, with at least 1000 ms (an _iTime of 0 gives 1000 ms).
    /// </summary>
    private async Task ApplyItemBuffAsync(GameSession session, ChickenPlayer me, int buffId, long now)
    {
        await _buffs.AddAsync(session, buffId, 0, session.Role.Id);
        if (_data.Row("BuffConfig", buffId) is not { } config) return;
        var per = PetCombatRules.AttributeAmount(config, _character.Stats(session), _character.Stats(session));
        if (per <= 0) return;
        var duration = Math.Max(1000, GameData.Int(config, "_iTime"));
        await HealAsync(session, me, per);
        me.Heals.Add((per, now + duration));
    }

    /// <summary>
    /// Raises the stat at key 2000 by amount, capped at the stat at key 101, and counts only the
    /// real gain in Cure. For example, before 900, cap 1000 and amount 300 give after 1000 and Cure
    /// +100. Dead players and non-positive amounts are ignored.
    /// </summary>
    private async Task HealAsync(GameSession session, ChickenPlayer me, long amount)
    {
        if (session.Dead || amount <= 0) return;
        var stats = _character.Stats(session);
        var before = stats[2000];
        var after = Math.Min(stats[101], before + amount);
        if (after <= before) return;
        me.Cure += after - before;
        await _character.SetHpSpAsync(session, after);
    }

    /// <summary>
    /// Expired heals are dropped first. For a dead player all heals are dropped, since the
    /// RemoveAll test is true for every entry. Each remaining entry then heals its own amount, so
    /// overlapping heals stack.
    /// </summary>
    private async Task TickHealsAsync(Match match, ChickenRun run, long now)
    {
        foreach (var player in InRoom(match).ToArray())
        {
            var me = run.Players[player];
            if (me.Heals.Count == 0) continue;
            me.Heals.RemoveAll(h => h.Until <= now || player.Dead);
            foreach (var amount in me.Heals.Select(h => h.Amount).ToArray())
                await HealAsync(player, me, amount);
        }
    }

    public async Task UpgradeAsync(GameSession session, Romsg.ChickenItemUpgradeReq req)
    {
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        long guid = 0;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken upgrade", async () =>
            {
                result = (Romsg.ItemProcessResult)CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                // UpgradeOnce sets result through its out parameter. A guid of 0 means nothing was
                // created.
                guid = UpgradeOnce(run, me, req.ItemConfigId, out result);
            });
        }
        await session.SendGameAsync(ItemUpgrade, new Romsg.ChickenItemUpgradeResp
        {
            Result = (int)result, ItemConfigId = req.ItemConfigId, NewItemGuid = (ulong)guid
        });
    }

    public async Task UpgradeAllAsync(GameSession session)
    {
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        var created = new List<ulong>();
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken upgrade all", async () =>
            {
                result = (Romsg.ItemProcessResult)CanAct(run, me, session);
                if (result != Romsg.ItemProcessResult.QirSucceeded) return;
                // Each distinct entry is tried once, from a snapshot, because UpgradeOnce changes
                // the pack while the loop runs.
                foreach (var entry in me.Pack.Values.Select(i => i.Entry).Distinct().ToArray())
                    if (UpgradeOnce(run, me, entry, out var status) is var id and > 0) created.Add((ulong)id);
                else if (status != Romsg.ItemProcessResult.QirInvalidCmd) result = status;
            });
        }
        await session.SendGameAsync(ItemUpgradeAll, new Romsg.ChickenItemUpgradeAllResp
        {
            Result = (int)result, NewItemGuids = { created }
        });
    }

    /// <summary>
    /// Turns count copies of a skill entry into one item of its UpgradeItem entry. Copies that are
    /// not on the skill bar are used up first. If a slotted copy was consumed and its slot is empty
    /// afterwards, the new item takes that slot. For example, count 3 with stacks 2 (unslotted) and
    /// 1 (slot 5) removes both and places the new guid in slot 5.
    /// </summary>
    private long UpgradeOnce(ChickenRun run, ChickenPlayer me, int entry, out Romsg.ItemProcessResult result)
    {
        result = Romsg.ItemProcessResult.QirInvalidCmd;
        if (ItemRow(entry) is not { } row || new EatChickenItemConfig(row).Type != ItemTypeSkill) return 0;
        var source = (int)new EatChickenItemConfig(row).UpgradeItem;
        var count = (int)new EatChickenItemConfig(row).UpdateCount;
        if (source <= 0 || count <= 0 || ItemRow(source) is null) return 0;
        var copies = me.Pack.Values.Where(i => i.Entry == entry).OrderBy(i => me.SkillBar.ContainsValue(i.Guid) ? 1 : 0).ToList();
        if (copies.Sum(i => i.Stack) < count) { result = Romsg.ItemProcessResult.QirNoCount; return 0; }
        // DefaultIfEmpty(0) gives slot 0 when no copy is slotted. Slot 0 is outside the valid
        // range 1 to 10 and means "none".
        var slot = me.SkillBar.Where(s => copies.Any(c => c.Guid == s.Value)).Select(s => s.Key).DefaultIfEmpty(0).First();
        var needed = count;
        foreach (var copy in copies)
        {
            if (needed <= 0) break;
            var drop = Math.Min(needed, copy.Stack);
            RemoveFromPack(me, copy.Guid, drop);
            needed -= drop;
        }
        var added = AddToPack(run, me, source, 1);
        // The guid of the last item AddToPack returns becomes the result and the bar entry.
        var guid = added[^1].Guid;
        if (slot > 0 && !me.SkillBar.ContainsKey(slot)) me.SkillBar[slot] = guid;
        result = Romsg.ItemProcessResult.QirSucceeded;
        return guid;
    }

    // MARK: Match integration

    private void ChickenDealt(GameSession source, GameSession target, long damage, bool lethal)
    {
        if (Chicken(source) is not { } state) return;
        var (match, run, me) = state;
        if (!run.Players.TryGetValue(target, out var victim)) return;
        // Damage is counted for the dealer and injury for the target, with no faction check here.
        me.Damage += damage; victim.Injury += damage;
        // The hit time feeds the assist window in ChickenKillAsync.
        victim.LastHitBy[source] = NowMs();
    }

    /// <summary>
    /// Healing from outside this file's item heals also adds to Cure.
    /// </summary>
    private void ChickenHealed(GameSession player, long amount)
    { if (Chicken(player) is { } state) state.Me.Cure += amount; }

    private Task ChickenKillAsync(Match match, GameSession killer, GameSession victim)
    {
        var run = match.Chicken;
        // Kills count only in the Fight stage, with both players in the run and on different
        // factions.
        if (run is null || run.Stage != ChickenStage.Fight || !run.Players.TryGetValue(victim, out _)
            || !run.Players.ContainsKey(killer) || match.Faction[killer] == match.Faction[victim])
            return Task.CompletedTask;
        match.Kills[killer] = match.Kills.GetValueOrDefault(killer) + 1;
        var now = NowMs();
        var assisters = new List<GameSession> { killer };
        // An assist goes to every other damager on a faction other than the victim's whose last
        // hit came within AutoWatchMs before the kill.
        foreach (var (damager, stamp) in run.Players[victim].LastHitBy)
            if (damager != killer && now - stamp <= AutoWatchMs && run.Players.TryGetValue(damager, out var assist)
                && match.Faction[damager] != match.Faction[victim])
            { assist.Assists++; assisters.Add(damager); }
        // The victim's hit record is cleared, so old hits do not count toward a later kill of the
        // same player.
        run.Players[victim].LastHitBy.Clear();
        return CountersAsync(match, assisters);
    }

    /// <summary>
    /// Counters go only to players who are loaded and not absent. The assist count is 0 when there
    /// is no run entry.
    /// </summary>
    private Task CountersAsync(Match match, IEnumerable<GameSession> players) => RoleFanout.EachAsync(
        players.Where(p => match.Loaded.Contains(p) && !match.Absent.Contains(p)), p => p.SendGameAsync(DungeonService.PlayerStatistics,
            DungeonService.PlayerCounters(match.Participants[p].Id, match.Kills.GetValueOrDefault(p),
                match.Chicken?.Players.GetValueOrDefault(p)?.Assists ?? 0)));

    private Task ChickenCastAsync(GameSession caster, JsonElement skill)
    {
        // Casts are counted per SkillConfig.SkillId only during Fight. Ids of 0 or less are
        // ignored.
        if (Chicken(caster) is { Run: { Stage: ChickenStage.Fight } run } state
            && new SkillConfig(skill).SkillId is > 0 and var family)
            state.Me.CastFamilies[family] = state.Me.CastFamilies.GetValueOrDefault(family) + 1;
        return Task.CompletedTask;
    }

    // MARK: Death, watching and ending

    private async Task ChickenDiedAsync(GameSession player)
    {
        if (Chicken(player) is not { } state || state.Run.Stage != ChickenStage.Fight) return;
        var (match, run, me) = state;
        var now = NowMs();
        me.Deaths++;
        me.State = Romsg.RoundRoleStatus.Death;
        me.Heals.Clear();
        // Channels where the dead player was the reviver are interrupted.
        await InterruptChannelsAsync(match, run, c => c.Reviver == player);
        await ClosePanelSignsAsync(match, player);
        // A free relife needs the player not to have given up, relifes left, and the death to fall
        // within RiftFightMilliseconds of battle start. Otherwise the player is eliminated, drops
        // belongings and is offered watching.
        if (!me.GaveUp && me.FreeRelifeLeft > 0 && now < run.BattleStartMs + RiftFightMilliseconds)
        {
            me.FreeRelifeLeft--;
            await OpenRelifeAsync(player, me, player.Position.X, player.Position.Z, now);
        }
        else
        {
            Eliminate(match, run, player, now);
            await DropBelongingsAsync(match, run, player, me);
            await OfferWatchAsync(match, run, player, now);
        }
        await SyncTeamAsync(match, match.Faction[player]);
        await BroadcastHudAsync(match);
        // The end check runs after the team and HUD syncs, so the final state has already been
        // sent.
        PostEndCheck(match);
    }

    /// <summary>
    /// A dead player waiting on a relife gives up: no relife is offered any more, he is out of
    /// the match, drops his belongings and may watch. A living player cannot give up (82).
    /// </summary>
    public async Task ForceDeadAsync(GameSession session)
    {
        int result = 82;     // EVENT_FAIL
        if (Chicken(session) is var (match, run, me) && run.Stage == ChickenStage.Fight)
            await RunMatchTransitionAsync(match, "chicken force dead", async () =>
            {
                // Only a dead player who has not already given up and is not eliminated can give
                // up, so repeated requests keep the default result.
                if (!session.Dead || me.GaveUp || me.EliminatedMs != 0) return;
                me.GaveUp = true;
                var now = NowMs();
                Eliminate(match, run, session, now);
                await DropBelongingsAsync(match, run, session, me);
                await OfferWatchAsync(match, run, session, now);
                await SyncTeamAsync(match, match.Faction[session]);
                await BroadcastHudAsync(match);
                PostEndCheck(match);
                result = 0;
            });
        await session.SendGameAsync(ForceDead, new Romsg.ChickenPlayerForceDeadResp { Result = result });
    }

    /// <summary>
    /// Closes any relife window, stamps the elimination time, and marks the player fallen before
    /// recording faction eliminations.
    /// </summary>
    private void Eliminate(Match match, ChickenRun run, GameSession player, long now)
    {
        var me = run.Players[player];
        me.RelifeUntilMs = 0;
        me.EliminatedMs = now;
        match.Fallen.Add(player);
        RecordEliminations(match, run);
    }

    /// <summary>
    /// Factions missing from RemainingFactions are appended once. Several factions falling at the
    /// same moment are added in ascending faction order, so the list keeps the order of
    /// elimination.
    /// </summary>
    private static void RecordEliminations(Match match, ChickenRun run)
    {
        var remaining = RemainingFactions(match);
        foreach (var faction in match.Players.Select(p => match.Faction[p]).Distinct().Order())
            if (!remaining.Contains(faction) && !run.EliminatedFactions.Contains(faction))
                run.EliminatedFactions.Add(faction);
    }

    /// <summary>
    /// An eliminated player's pack falls into a death crate where he fell, together with his
    /// identity card (at most IdentityDropLimit times a match), which lets a teammate who picks it
    /// up revive him. His pack and bars are left empty.
    /// </summary>
    private async Task DropBelongingsAsync(Match match, ChickenRun run, GameSession player, ChickenPlayer me)
    {
        // The pack is snapshotted before it is cleared below.
        var dropped = me.Pack.Values.ToArray();
        var owner = match.Participants[player];
        // The card is limited to IdentityDropLimit drops per player. TagDrops only rises when a
        // card actually drops.
        bool card = me.TagDrops < ChickenRules.IdentityDropLimit;
        me.Pack.Clear(); me.SkillBar.Clear(); me.EquipBar.Clear(); me.ItemBar.Clear(); me.IdentityCards.Clear();
        // No crate spawns when there are no items and no card.
        if (dropped.Length == 0 && !card) return;
        if (card) { me.TagDrops++; run.TagDropped.Add(owner.Id); }
        // Without a walkable point, the crate goes at the exact death position.
        var spot = WalkablePoint(player.Position.X, player.Position.Z)
            ?? new MapPoint(player.Position.X, player.Position.Y, player.Position.Z, 0f);
        await SpawnChestAsync(match, run, ChickenRules.DeathCrate, spot, crate =>
        {
            foreach (var item in dropped)
                AddToChest(run, crate, item.Entry, item.Stack, item.OwnerId, item.OwnerName);
            if (card) AddToChest(run, crate, ChickenRules.IdentityCardItem, 1, owner.Id, owner.Name);
        });
    }

    private static async Task OpenRelifeAsync(GameSession player, ChickenPlayer me, float x, float z, long now)
    {
        // The relife window lasts AutoWatchMs. The notify sends the Z coordinate in PositionY.
        me.RelifeUntilMs = now + AutoWatchMs;
        me.RelifeX = x; me.RelifeZ = z;
        await player.SendGameAsync(RelifeNotify, new Romsg.ChickenRelifeNotify
        { RelifeEndTime = me.RelifeUntilMs, PositionX = (int)x, PositionY = (int)z });
    }

    public async Task RelifeAsync(GameSession session, Romsg.ChickenRelifeReq req)
    {
        var result = Romsg.ItemProcessResult.QirInvalidCmd;
        if (Chicken(session) is { } state)
        {
            var (match, run, me) = state;
            await RunMatchTransitionAsync(match, "chicken relife", async () =>
            {
                // Relife needs the Fight stage, an open window and a dead player.
                if (run.Stage != ChickenStage.Fight || me.RelifeUntilMs == 0 || !session.Dead)
                { result = Romsg.ItemProcessResult.QirNotRelifeTime; return; }
                // An out-of-range position returns with QirInvalidCmd still set, so the failure
                // reply below carries that code.
                if (req.PositionX is < ChickenRules.MapMin or > ChickenRules.MapMax || req.PositionY is < ChickenRules.MapMin or > ChickenRules.MapMax) return;
                result = Romsg.ItemProcessResult.QirSucceeded;
                me.RelifeX = req.PositionX; me.RelifeZ = req.PositionY;
                // The success reply is sent before ReviveAtAsync, so the client gets it before the
                // revive messages. The send after the transition covers only failures, so success
                // is never sent twice.
                await session.SendGameAsync(Relife, new Romsg.ChickenRelifeResp { Result = (int)result });
                await ReviveAtAsync(match, run, session, req.PositionX, req.PositionY);
            });
        }
        if (result != Romsg.ItemProcessResult.QirSucceeded)
            await session.SendGameAsync(Relife, new Romsg.ChickenRelifeResp { Result = (int)result });
    }
}
