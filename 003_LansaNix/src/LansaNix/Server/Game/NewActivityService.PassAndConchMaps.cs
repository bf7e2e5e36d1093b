/*
 * Implements the battle pass actions (claiming track rewards, marking the unlock page viewed,
 * buying levels, gifting premium to a friend) and the exploration conch points shown on world
 * maps. Each pass action first validates against the session's live activity state, then edits a
 * clone and hands it to CommitAsync; responses are filled only when the commit returns 0.
 * ReconcilePassAsync converts EXP currency gains since a stored balance checkpoint into levels,
 * and commits progress, premium activation and the checkpoint in one call. Conch points are built
 * once per map into the _conchMaps cache and filtered per session by ConchShown. SyncConchesAsync
 * diffs them against session.VisibleConches to send AoI enter and leave updates, and CheckConch
 * validates an interaction against that same set.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Numerics;
using System.Text.Json;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>Pass claim: validates the phase, the reward's existence and
    /// distinctness, premium ownership for the premium track and the level
    /// reached, grants the requested track rewards and records the claimed
    /// levels.</summary>
    private async Task<int> ClaimPassAsync(GameSession session, long activityId,
        BattlePassClaimRewardReq req, BattlePassClaimRewardRes res)
    {
        if (ActivityError(session, activityId, PassType, false) is var error and not 0) return error;
        if (PassConfig(activityId) is not { } season) return 8260;
        // RewardType 1 selects the premium track everywhere below and 0 the free track; any other
        // value is rejected.
        if (req.RewardType is not (0 or 1)) return 8264;
        if (req.Levels.Count == 0) return 8266;
        // Duplicates are found by comparing counts, so levels [3, 3] give 2 against 1 distinct and
        // return 8261.
        if (req.Levels.Count != req.Levels.Distinct().Count()) return 8261;
        var pass = session.NewActivities!.ActivityInfo[activityId].ActivityParam.BattlePass;
        if (req.RewardType == 1 && !pass.Premium) return 8265;
        // This reads the live session state rather than a clone, so the validation loop changes
        // nothing.
        var claimed = req.RewardType == 1 ? pass.ClaimedPremiumLevels : pass.ClaimedFreeLevels;
        var entries = new List<long>();
        // Every level is checked before anything is built, so one bad level rejects the whole
        // request and nothing is granted: below 1 or without a reward row gives 8261, above the
        // reached level 8263, already claimed 8262, and a missing or non-positive track entry
        // 2061.
        foreach (var level in req.Levels)
        {
            if (level < 1 || PassReward(activityId, level) is not { } reward) return 8261;
            if (level > pass.Level) return 8263;
            if (claimed.Contains(level)) return 8262;
            long entry = GameData.Int(reward, req.RewardType == 1 ? "_iPremiumReward" : "_iFreeReward");
            if (entry <= 0) return 2061;
            entries.Add(entry);
        }
        // Edits go on a clone, so the session keeps its state when the commit fails.
        var clone = session.NewActivities.Clone();
        var progress = clone.ActivityInfo[activityId].ActivityParam.BattlePass;
        foreach (int level in req.Levels)
            if (req.RewardType == 1) progress.ClaimedPremiumLevels.Add(level);
            else progress.ClaimedFreeLevels.Add(level);
        AwardGrant[]? garments = null;
        // For activity 9201 the entries are resolved up front into direct grants passed in the
        // garments slot, and the plain entry list is passed as null; a resolution failure returns
        // 2061 before anything is committed.
        if (activityId == 9201)
            try { garments = entries.SelectMany(id => _awards.ResolveDirect(session, id).Grants).ToArray(); }
            catch (AwardResolutionException) { return 2061; }
        // The key text sorts the levels, so requests for {5,3} and {3,5} on the same cycle and
        // track produce the same string.
        int status = await CommitAsync(session, clone, activityId == 9201 ? null : entries, null, garments,
            null, null, false, null, null, null,
            $"pass/claim/{activityId}/{clone.ActivityInfo[activityId].CycleStartTime}/{req.RewardType}/{string.Join(',', req.Levels.Order())}",
            null);
        if (status == 0) res.ClaimedLevels.Add(req.Levels);
        return status;
    }

    /// <summary>Marks the pass unlock page as viewed and persists it.</summary>
    private async Task<int> MarkPassViewedAsync(GameSession session, long activityId)
    {
        if (ActivityError(session, activityId, PassType, false) is var error and not 0) return error;
        // An already viewed page returns success without committing, so repeated calls write
        // nothing.
        if (session.NewActivities!.ActivityInfo[activityId].ActivityParam.BattlePass.UnlockPageViewed)
            return 0;
        var clone = session.NewActivities.Clone();
        clone.ActivityInfo[activityId].ActivityParam.BattlePass.UnlockPageViewed = true;
        return await CommitAsync(session, clone, null, null, null, null, null, false, null, null, null, null, null);
    }

    /// <summary>Pass level purchase: spends count × the season's buy-level cost
    /// and raises the level by count, within the catalogue's level cap.</summary>
    private async Task<int> BuyPassLevelAsync(GameSession session, long activityId,
        BattlePassBuyLevelReq req, BattlePassBuyLevelRes res)
    {
        if (ActivityError(session, activityId, PassType, false) is var error and not 0) return error;
        // A missing season and a non-positive count share the code 8261.
        if (PassConfig(activityId) is not { } season || req.Count <= 0) return 8261;
        var pass = session.NewActivities!.ActivityInfo[activityId].ActivityParam.BattlePass;
        int maxLevel = checked((int)GameData.Int(season, "_iMaxLevel"));
        // Comparing Count with maxLevel - Level avoids adding the two. With cap 50 and level 48, a
        // count of 2 passes and a count of 3 returns 8267.
        if (pass.Level >= maxLevel || req.Count > maxLevel - pass.Level) return 8267;
        var consumed = GameData.Pairs(season, "_kBuyLevelConsume").ToArray();
        // The cost must be exactly one pair with a positive item id and a positive whole amount;
        // anything else returns 28.
        if (consumed.Length != 1 || consumed[0].Item1 <= 0 || consumed[0].Item2 <= 0 ||
            consumed[0].Item2 != Math.Floor(consumed[0].Item2)) return 28;
        // With a cost of 100 per level and a count of 5 the total is 500; checked guards the
        // multiplication, and the int.MaxValue test keeps the int cast in the cost tuple from
        // wrapping.
        long total = checked((long)consumed[0].Item2 * req.Count);
        if (total > int.MaxValue) return 8269;
        var clone = session.NewActivities.Clone();
        var progress = clone.ActivityInfo[activityId].ActivityParam.BattlePass;
        progress.Level += req.Count;
        progress.BoughtLevelCount += req.Count;
        // The key ends in a fresh GUID, so each purchase gets its own key, unlike claims.
        int status = await CommitAsync(session, clone, null,
            [((int)consumed[0].Item1, (int)total)], null, null, null, false, null, null, null,
            $"pass/buy/{activityId}/{clone.ActivityInfo[activityId].CycleStartTime}/{Guid.NewGuid():N}", null);
        if (status == 0) res.ActualCount = req.Count;
        return status;
    }

    /// <summary>Pass gift: debits one of the season's gift tokens, mails the
    /// premium entitlement to a friend and notifies the recipient once the
    /// gift is committed.</summary>
    private async Task<int> GiftPassAsync(GameSession session, long activityId,
        BattlePassGiftReq req)
    {
        if (ActivityError(session, activityId, PassType, false) is var error and not 0) return error;
        if (req.TargetPlayerId == session.Role.Id) return 8270;
        // A recipient that cannot be resolved as a friend is notFriend (1224).
        if (req.TargetPlayerId <= 0 ||
            await PinSocialRecipientAsync(req.TargetPlayerId) is null) return 1224;
        if (PassConfig(activityId) is not { } season) return 8260;
        // A zero gift item id cannot be owned, so it falls into the same 8272 as holding no token.
        int token = checked((int)GameData.Int(season, "_iGiftItemId"));
        if (token == 0 || Owned(session, token) < 1) return 8272;
        if (req.GiftMessage.Length > 200) return 8273;
        int entitlement = checked((int)GameData.Int(season, "_iPremiumItemId"));
        // The premium entitlement must exist as an ItemConfig row before anything is mailed.
        if (entitlement <= 0 || _data.Row("ItemConfig", entitlement) is not { }) return 8260;
        MailService.ActivityDeliveryLease? gift = null;
        int status;
        // StateLock serializes this session's state changes, and the token count is checked again
        // inside because it may have changed before the lock was taken.
        await session.StateLock.WaitAsync();
        try
        {
            if (Owned(session, token) < 1) return 8272;
            using var prepared = await _mail.PrepareActivityDeliveryAsync(
                req.TargetPlayerId, session.Role.Id, session.Role.Name, activityId, req.GiftMessage, entitlement);
            // When the prepared delivery reports Pending, 8271 is returned before any debit.
            if (prepared.Pending) return 8271;
            // The economy record books one entitlement into the recipient's mail compartment, with
            // evidence naming recipient, activity, source token, entitlement and message.
            var economy = new EscrowEconomyIntent("activity/pass-gift",
                session.Account ?? "", session.Role.Id, (string?)null,
                0, EconomyReason.TradeEscrow)
                .Source(AdventureAsset(entitlement), 1, EconomyReason.ActivityReward,
                    EconomyCompartment.Mail, new EconomyOwner(EconomyOwnerKind.Role,
                        req.TargetPlayerId.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                .Evidence(new
                {
                    recipient = req.TargetPlayerId, activityId,
                    sourceAssetEntry = token,
                    destinationAssetEntry = entitlement,
                    message = req.GiftMessage
                });
            // The unchanged activity clone is committed with a one-token cost and prepared.Persist
            // in the same CommitAsync call, so the debit and the mail persistence are submitted
            // together.
            status = await CommitAsync(session, session.NewActivities!.Clone(), null,
                [(token, 1)], null, null,
                prepared.Persist,
                true, null, null, null, null,
                economy);
            if (status == 0) gift = prepared;
        }
        finally { session.StateLock.Release(); }
        // The notice is queued after the lock is released and only when the commit succeeded, the
        // recipient has an attached social session and a notices queue exists; a failing notice is
        // logged and leaves the returned status unchanged.
        if (gift is not null && AttachedSocialSession(_loop.Owners.Get(req.TargetPlayerId)) is { } recipient &&
            _loop.Owners.Current?.Notices is { } notices)
            notices.Add(recipient, async () =>
            {
                try { await gift.NotifyAsync(); }
                catch (Exception ex) { _log.LogWarning(ex, "Pass gift committed but mail notice failed for {Recipient}", req.TargetPlayerId); }
            });
        return status;
    }

    /// <summary>Pass progression reconciliation. A changed activity instance
    /// opens a new progress epoch; gains of the EXP currency since the persisted
    /// checkpoint convert into levels, and progress, premium activation and the
    /// checkpoint persist together.</summary>
    private async Task ReconcilePassAsync(GameSession session)
    {
        if (session.NewActivities is null || session.ActivityRuntime is null) return;
        foreach (long id in PassIds)
        {
            // A pass id that fails the activity check or has no season config is skipped; the
            // others are still processed.
            if (ActivityError(session, id, PassType, true) != 0
                || PassConfig(id) is not { } season) continue;
            var present = session.NewActivities.ActivityInfo[id];
            var current = present.ActivityParam.BattlePass;
            // A missing runtime entry counts as not yet initialized.
            var runtime = session.ActivityRuntime.PassProgress.GetValueOrDefault(id) ?? new PassProgressRuntime();
            // A restart means a checkpoint exists but was taken under a different activity
            // instance.
            bool restarted = runtime.Initialized && runtime.ActivityInstance != present.ActivityInstance;
            int currency = checked((int)GameData.Int(season, "_iExpCurrencyId"));
            long balance = Owned(session, currency);
            // A restart starts the new epoch with no gain; a first run counts the whole balance
            // unless _passPlay is set and PassBefore(id) is not null; otherwise only increases
            // count, so a lower balance gives 0 while the checkpoint still moves down to it.
            long delta = restarted ? 0 : !runtime.Initialized
                ? _passPlay && PassBefore(id) is not null ? 0 : balance
                : Math.Max(0, balance - runtime.LastBalance);
            // A balance change alone forces a commit, so the checkpoint follows the balance even
            // when no level is gained.
            bool changed = restarted || !runtime.Initialized || runtime.LastBalance != balance;
            int maxLevel = checked((int)GameData.Int(season, "_iMaxLevel"));
            int level = restarted ? 0 : current.Level, exp = restarted ? 0 : current.Exp;
            if (delta > 0 && level < maxLevel)
            {
                // Trace: level 2, exp 30, delta 150 and thresholds of 100 for levels 3 and 4 give
                // remaining 180, then level 3 with 80 left, which is below 100, so exp ends at 80.
                // The loop also stops at the cap, at a level with no reward row, or at a
                // non-positive requirement.
                long remaining = exp + delta;
                while (level < maxLevel && PassReward(id, level + 1) is { } threshold)
                {
                    long required = GameData.Int(threshold, "_iExpRequired");
                    if (required <= 0 || remaining < required) break;
                    remaining -= required;
                    level++;
                }
                // At the cap leftover EXP is dropped; otherwise it is clamped to the int range.
                exp = level == maxLevel ? 0 : checked((int)Math.Min(remaining, int.MaxValue));
                changed |= level != current.Level || exp != current.Exp;
            }
            int premiumItem = checked((int)GameData.Int(season, "_iPremiumItemId"));
            bool owned = Owned(session, premiumItem) > 0;
            // Premium activates once per epoch, from the held token or the
            // free-premium setting.
            bool premium = (restarted || !current.Premium) && (_freePremiumPass || owned);
            // Activating premium always forces a commit, even with no progress change.
            changed |= premium;
            if (changed)
            {
                var clone = session.NewActivities.Clone();
                // A restart replaces the whole record, dropping claimed levels, premium and
                // privileges before the new level and exp are written.
                if (restarted) clone.ActivityInfo[id].ActivityParam.BattlePass = new PlayerActivityBattlePass();
                var record = clone.ActivityInfo[id].ActivityParam.BattlePass;
                record.Level = level;
                record.Exp = exp;
                if (premium)
                {
                    record.Premium = true;
                    record.PremiumTime = Now;
                    // Privilege ids outside 1 to int.MaxValue are skipped rather than cast.
                    foreach (long privilege in new BattlePassConfig(season).PrivilegeIds)
                        if (privilege is > 0 and <= int.MaxValue)
                            record.ActivatedPrivilegeIds.Add((int)privilege);
                }
                // The runtime checkpoint is cloned and updated so it goes into the same commit as
                // the progress.
                var nextRuntime = CloneRuntime(session);
                nextRuntime.PassProgress[id] = new() { Initialized = true, LastBalance = balance, ActivityInstance = present.ActivityInstance };
                (int, int)[] grants = premium && !_freePremiumPass
                    ? [(premiumItem, 1)] : [];
                // The fourth argument is the slot that carries the level cost and the gift token
                // elsewhere; here it holds one premium item only when activation came from the
                // held item rather than the free-premium setting.
                int status = await CommitAsync(session, clone, null, grants, null, nextRuntime, null,
                    false, null, null, null,
                    $"pass/activate/{id}/{present.ActivityInstance}/{premiumItem}", null);
                // A failed commit ends reconciliation for the remaining pass ids as well.
                if (status != 0) return;
            }
        }
    }

    /// <summary>
    /// Ownership sums the currency balance and every item stack with that entry; a non-positive
    /// entry always counts as 0.
    /// </summary>
    private static long Owned(GameSession session, int entry) => entry <= 0 ? 0 : session.Progress.Currency.GetValueOrDefault(entry) +
        session.Items.Where(item => item.Entry == entry).Sum(item => (long)item.Stack);
    /// <summary>
    /// The map id goes above bit 20 and the point id into the low 20 bits; Conches keeps both below
    /// 1048576, so map 3 and point 5 give ConchUidBase | 0x300005.
    /// </summary>
    internal static long ConchUid(long map, int point) => ConchUidBase | (map << 20) | (uint)point;
    private ConchMap Conches(long map) => _conchMaps.GetOrAdd(map, id =>
    {
        var result = new ConchMap();
        if (id > 0 && id < 1048576 && _worldData.Map(id) is { } world)
            foreach (var placement in ConchPlacements(world))
            {
                // Only placements whose NPC has the conch type and subtype, a positive award and
                // CTimes exactly [0, 1] become points.
                if (placement.Id is > 0 and < 1048576 && placement.ConfigId > 0 &&
                    NPCConfig.Get(_data, placement.ConfigId) is { } npc && npc.NPCType == ConchNpcType &&
                    npc.NPCSubType == ConchNpcSubType && npc.CAward > 0 && npc.CTimes is [0, 1])
                {
                    long uid = ConchUid(id, placement.Id);
                    var coordinate = placement;
                    // NPCs with the plain conch interaction are kept without a trigger; any other
                    // needs the special ranged interaction or a music pillar, plus a readable
                    // trigger.
                    if (npc.InteractId is not [ConchInteraction])
                    {
                        bool ranged = npc.InteractId is [SpecialConchInteraction];
                        if (!ranged && !IsMusicPillar(npc)) continue;
                        if (ReadConchTrigger(world, npc) is not { } trigger) continue;
                        // A ranged conch without an area is dropped, because the area is what
                        // limits where it shows.
                        if (ranged && trigger.Area is null) continue;
                        result.Triggers[uid] = trigger;
                        // Music pillars get their Y replaced by the raised ground height for that
                        // placement.
                        if (!ranged)
                            coordinate = placement with { Y = world.RaisedGroundNpcHeight(placement.Id, placement.X, placement.Y, placement.Z) };
                    }
                    // TryAdd keeps the first placement when a uid repeats.
                    result.Points.TryAdd(uid, coordinate);
                }
            }
        return result;
    });
    private bool IsMusicPillar(NPCConfig npc)
    {
        // A pillar lists exactly two interactions, the second being PillarFinishInteraction, and
        // the first one's EXEC actions must contain a 4-element entry [EnterMusicGameAction,
        // positive, PillarFinishInteraction, that first interaction].
        if (npc.InteractId is not [long interact, PillarFinishInteraction] ||
            NPCInteractConfig.Get(_data, interact)?.EXECAction is not { ValueKind: JsonValueKind.Array } action)
            return false;
        foreach (var pair in action.EnumerateArray())
            if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() == 4 &&
                GameData.Number(pair[0]) == EnterMusicGameAction && GameData.Number(pair[1]) > 0 &&
                GameData.Number(pair[2]) == PillarFinishInteraction && GameData.Number(pair[3]) == interact) return true;
        return false;
    }
    private ConchTrigger? ReadConchTrigger(MapWorld world, NPCConfig npc)
    {
        // The show condition must be a non-inverted type 1 with an array of sub-conditions, and
        // each sub-condition must be a non-inverted type 3.
        if (LCConditionList.Get(_data, npc.NpcShowCondition) is not
            { Type: 1, Inverse: false, SubConditionList: { ValueKind: JsonValueKind.Array } list }) return null;
        MapRegion? region = null;
        ExplorePhaseConfig? phase = null;
        long phaseTarget = 0;
        foreach (var element in list.EnumerateArray())
        {
            var condition = new LCConditionList(element);
            if (condition.Type != 3 || condition.Inverse) return null;
            switch (condition.Data)
            {
                // A three-element function condition naming the current scene sets the region from
                // its third element; a second one matches no case and rejects the trigger.
                case [FunctionOpenCondition, long expected, _] when expected == world.SceneEntry && region is null:
                    if (!world.Regions.TryGetValue(condition.Data[2], out var matched)) return null;
                    region = matched;
                    break;
                // At most one phase is allowed, and it must belong to ExplorationActivity.
                case [ChapterTimeCondition, long phaseId]:
                    if (phase is not null || ExplorePhaseConfig.Get(_data, phaseId) is not { Activityid: ExplorationActivity } level) return null;
                    phase = level;
                    break;
                // The first two-element function condition sets the function to check; later ones
                // are ignored.
                case [FunctionOpenCondition, long targetMap]:
                    if (phaseTarget == 0) phaseTarget = targetMap;
                    break;
                default: return null;
            }
        }
        // A trigger needs a phase whose map list holds this scene and a function target; the
        // region may stay null.
        return phase is { Map: { Length: > 0 } markers } && Array.IndexOf(markers, world.SceneEntry) >= 0 && phaseTarget > 0
            ? new(region, phase.Value, phaseTarget) : null;
    }
    private bool ConchShown(GameSession session, ConchMap map, long uid)
    {
        // Once the fallback quota is reached, every conch is hidden.
        if (MorrocFallbackQuotaReached(session)) return false;
        // Points without a trigger are shown whenever the quota allows.
        if (!map.Triggers.TryGetValue(uid, out var trigger)) return true;
        // A null area accepts any position; the area test uses X and Z only.
        return (trigger.Area?.Contains(session.Position.X, session.Position.Z) ?? true) &&
            WorldPhaseOpen(session, trigger.Phase.Row) && _functions.IsOpen(session, trigger.Function);
    }
    private bool ConchMapOpen(GameSession session) => !session.SceneLoading && session.InstanceId == 0 &&
        session.ActivitiesReady &&
        ExplorePhaseConfig.All(_data).Any(p => p.Activityid == ExplorationActivity && p.Map.Contains(session.SceneEntry) && WorldPhaseOpen(session, p.Row)) &&
        _functions.IsOpen(session, EveConstant("ExploreFunction")) && ActivityError(session, ExplorationActivity, WorldExplorationType, false) == 0;
    /// <summary>
    /// Clearing the visible set first makes the following sync resend every shown conch as a new
    /// entity.
    /// </summary>
    private Task ReloadConchesAsync(GameSession session)
    { session.PlayingPillar = null; session.VisibleConches.Clear(); return SyncConchesAsync(session); }
    /// <summary>
    /// The visible set is cleared without sending leave updates to the client.
    /// </summary>
    private async Task LeaveConchesAsync(GameSession session)
    { session.VisibleConches.Clear(); await InterruptConchAsync(session); }
    private async Task SyncConchesAsync(GameSession session)
    {
        if (session.SceneLoading) return;
        bool open = ConchMapOpen(session);
        // A closed map with nothing visible needs no update, so no message is sent.
        if (!open && session.VisibleConches.Count == 0) return;
        var view = new AoIViewChangeData();
        var next = new HashSet<long>();
        if (open)
        {
            var progress = session.NewActivities!.ActivityInfo[ExplorationActivity].ActivityParam.WorldExploration;
            var collected = progress.MapCollect.GetValueOrDefault(session.SceneEntry);
            var conches = Conches(session.SceneEntry);
            // A point stays hidden once the scene's CollectCount holds its placement id.
            foreach (var (uid, warp) in conches.Points)
                if (collected?.CollectCount.ContainsKey(warp.Id) != true && ConchShown(session, conches, uid))
                {
                    next.Add(uid);
                    // Only newly visible uids get a spawn entity; already visible ones are just
                    // kept in the next set.
                    if (!session.VisibleConches.Contains(uid))
                    {
                        var npc = NPCConfig.Get(_data, warp.ConfigId)!.Value;
                        view.Bases.Add(SceneService.NpcEntity(new(uid, session.SceneEntry, WorldNpcKind.Npc,
                            warp.ConfigId, npc.DisplayName(_data), (int)npc.Camp, warp.X, warp.Y, warp.Z, warp.Face, default)));
                    }
                }
        }
        // Any uid that was visible but is not in the next set is sent as leaving the AoI.
        foreach (long uid in session.VisibleConches) if (!next.Contains(uid)) view.LeaveAoi.Add((ulong)uid);
        session.VisibleConches.Clear();
        session.VisibleConches.UnionWith(next);
        // A message goes out only when something entered or left.
        if (view.Bases.Count + view.LeaveAoi.Count > 0) await session.SendGameAsync(31037u, view);
    }
    private int CheckConch(GameSession session, long uid, out SpawnPoint? point)
    {
        point = null;
        // Codes are checked in order: map closed 3902, conch not visible or hidden 801, player
        // dead 806, too far 804.
        if (!ConchMapOpen(session)) return 3902;
        var conches = Conches(session.SceneEntry);
        if (!session.VisibleConches.Contains(uid) || !conches.Points.TryGetValue(uid, out point) || !ConchShown(session, conches, uid)) return 801;
        if (session.Dead) return 806;
        var npc = NPCConfig.Get(_data, point.ConfigId)!.Value;
        // The distance test is 3D and squared: an InteractDistance of 3 gives a limit of 4.5,
        // squared 20.25, so an offset of (3, 0, 3), squared 18, passes.
        double dx = session.Position.X - point.X, dy = session.Position.Y - point.Y, dz = session.Position.Z - point.Z;
        double limit = npc.InteractDistance + 1.5;
        return dx * dx + dy * dy + dz * dz <= limit * limit ? 0 : 804;
    }
}
