/*
 * Keeps each role's wardrobe of unlocked appearances and serves the client requests that change
 * it: wearing looks, attribute looks, saved plans and favourites, and unlocking looks by redeeming
 * materials, using an item or buying from a shop. Every change clones `session.Wardrobe`, edits
 * the clone, writes it to the role store in a transaction with an economy record that carries a
 * SHA-256 hash of the new bytes, and installs the clone on the session only in the commit
 * callback. It then syncs the client, and publishes the worn look to viewers when that changed.
 * Timed appearances share one deadline per session, set to the earliest expiry; when it fires,
 * expired entries are removed everywhere, defaults are restored and the result is committed. Mount
 * appearances are tied to system mounts, and a purchase that needs a mount persists the mount
 * grant in the same transaction.
 */
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class WardrobeService
{
    readonly GameData _data;
    readonly CharacterService _character;
    readonly RoleStore _roles;
    readonly World _world;
    readonly ILogger<WardrobeService> _log;
    readonly GameLoop _loop;
    readonly Deadlines _deadlines;
    readonly TimeProvider _clock;
    /// <summary>
    /// Key of the single expiry deadline per session; `ArmExpiry` sets or cancels it under this
    /// name.
    /// </summary>
    const string ExpiryKey = "wardrobe-expiry";
    /// <summary>
    /// Message ids: the wardrobe sync, one reply id per client request, and the unlock notice sent
    /// after any successful unlock.
    /// </summary>
    public const uint WardrobeSync = 5034;
    public const uint Use = 31183;
    public const uint UseAttr = 31184;
    public const uint SavePlan = 31185;
    public const uint ApplyPlan = 31186;
    public const uint SetLike = 31187;
    public const uint Redeem = 31188;
    public const uint UnlockNotice = 31189;
    /// <summary>
    /// Carries the worn-look change that goes to the owner and to every viewer in
    /// `PublishAppearanceAsync`.
    /// </summary>
    const uint EntityBaseNotice = 31049;
    /// <summary>
    /// Valid appearance types are 1 to `MaxSlot`; the hair slot is kept filled in the worn look and
    /// in every plan, the mount slot triggers job and mount checks, and plan indexes run from 0 to
    /// `PlanCount - 1`.
    /// </summary>
    const int HairSlot = 7, MountSlot = 6, MaxSlot = 9, PlanCount = 5;

    public WardrobeService(GameData data, CharacterService character, RoleStore roles, World world, Deadlines deadlines, TimeProvider clock, GameLoop loop, SceneService scene, ILogger<WardrobeService> log)
    {
        (_data, _character, _roles, _world, _log) = (data, character, roles, world, log);
        _loop = loop;
        _deadlines = deadlines;
        _clock = clock;
        // Hooks item use and the scene's self step, so appearance items and expiry checks are
        // routed here.
        character.SpecialItemUse.Add(TryUseAppearanceItemAsync);
        scene.BeforeSelf.Add(ReconcileAsync);
    }

    /// <summary>
    /// Sums `_iFashionScore` over permanent entries only (`OverdueTimeMs == 0`), so timed looks add
    /// nothing even before they expire, and ids with no config row add 0. Example: permanent scores
    /// 10 and 5 plus a timed 20 give 15; a null wardrobe gives 0.
    /// </summary>
    public static long FashionScore(GameData data, DBWardRobeInfo? info) => info is null
        ? 0
        : info.AllLightUpAppearances.Values.Where(a => a.OverdueTimeMs == 0)
            .Sum(a => data.Row("WardRobeConfig", a.AppearanceId) is { } r ? GameData.Int(r, "_iFashionScore") : 0);

    public async Task LoginAsync(GameSession session)
    {
        // A missing or empty blob yields a fresh wardrobe, which `EnsureDefaults` always marks as
        // changed because `IsInit` is false.
        var blob = _roles.LoadWardrobe(session.Role.Id);
        var info = blob is { Length: > 0 } ? DBWardRobeInfo.Parser.ParseFrom(blob) : new DBWardRobeInfo();
        // Expired entries go first, then owned mounts light their looks, then defaults run, so the
        // hair fallback and the plans see the final ownership.
        bool changed = RemoveExpired(info);
        if (session.Mounts is not null) changed |= LightMounts(info, session.Mounts.Mounts.Values);
        changed |= EnsureDefaults(session, info);
        session.Wardrobe = info;
        // Saves when anything changed, and also when no blob was stored yet.
        if (changed || blob is null) _roles.SaveWardrobe(session.Role.Id, info.ToByteArray());
        ArmExpiry(session);
        // Sends a clone so that later edits to the session's copy are not shared with the queued
        // sync.
        await CharacterService.SyncAsync(session, WardrobeSync, info.Clone());
    }

    public async Task UseAsync(GameSession session, WardRobeUseAppearanceReq req)
    {
        // Per-session lock; all read-validate-commit steps below run under it.
        using var _ = await CharacterService.Lock(session);
        // Drops expired looks first so that validation sees current ownership.
        await RefreshExpiredAsync(session);
        var info = session.Wardrobe;
        // One appearance per type; a second id of the same type fails `TryAdd`.
        var by_type = new Dictionary<int, int>();
        int result = 0;
        foreach (int id in req.AppearanceIds)
        {
            // A missing config row gives type 0, which the range check rejects.
            int type = Row(id) is { } r ? (int)GameData.Int(r, "_iType") : 0;
            result = Validate(session, info, id);
            // Stops at the first bad id. Validation errors keep their own code; a bad type or a
            // duplicate type gives 82. Example: two owned ids that are both type 2 give 82 on the
            // second one.
            if (result != 0 || type is < 1 or > MaxSlot || !by_type.TryAdd(type, id))
            {
                if (result == 0) result = 82;
                break;
            }
        }
        if (result == 0)
        {
            // The request replaces the whole worn set, and slots it leaves out are cleared; only
            // hair carries over when it is left out. An empty request clears everything except
            // hair.
            if (!by_type.ContainsKey(HairSlot) && info.CurUseAppearances.TryGetValue(HairSlot, out var kept))
                by_type[HairSlot] = kept;
            var next = info.Clone();
            next.CurUseAppearances.Clear();
            foreach (var (type, id) in by_type) next.CurUseAppearances[type] = id;
            // `visible: true` publishes the new look to the owner and to viewers.
            await CommitAsync(session, next, true);
        }
        _log.LogInformation("{Name} wears {Count} appearances: {Result}", session.Role.Name, req.AppearanceIds.Count, result);
        await session.SendGameAsync(Use, new WardRobeUseAppearanceRes { Result = result, Req = req.Clone() });
    }

    public async Task UseAttrAsync(GameSession session, WardRobeUseAppearanceAttrReq req)
    {
        using var _ = await CharacterService.Lock(session);
        await RefreshExpiredAsync(session);
        // Validation requires ownership, so this slot only takes unlocked, unexpired looks.
        int result = Validate(session, session.Wardrobe, req.AppearanceId);
        if (result == 0)
        {
            var next = session.Wardrobe.Clone();
            // `Validate` returned 0, so the row exists and the `!` cannot fail here.
            int type = (int)GameData.Int(Row(req.AppearanceId)!.Value, "_iType");
            // Attribute looks are a separate map from the worn look; the commit is not published,
            // but stats are recomputed after it.
            next.CurUseAppearanceAttrs[type] = req.AppearanceId;
            await CommitAsync(session, next, false);
            await _character.RefreshStatsAsync(session);
        }
        await session.SendGameAsync(UseAttr, new WardRobeUseAppearanceAttrRes { Result = result, Req = req.Clone() });
    }

    public async Task SavePlanAsync(GameSession session, WardRobeSaveAppearancePlanReq req)
    {
        using var _ = await CharacterService.Lock(session);
        await RefreshExpiredAsync(session);
        // Index must be 0 to 4, otherwise 82.
        int result = PlanError(req.Index);
        // Zero ids are allowed here to mean an empty slot, and they are not stored (see the loop
        // below).
        if (result == 0) result = ValidateMap(session, session.Wardrobe, req.Appearances);
        if (result == 0)
        {
            var next = session.Wardrobe.Clone();
            // A missing plan is created unlocked and named with a 1-based number; an existing one
            // is cloned so that the session's plan is untouched until commit.
            if (!next.AppearancePlans.TryGetValue(req.Index, out var plan))
                plan = new DBAppearancePlan { Index = req.Index, IsUnlock = true, Name = $"Plan {req.Index + 1}" };
            else plan = plan.Clone();
            // A locked plan cannot be overwritten and gives 28.
            if (!plan.IsUnlock) result = 28;
            else
            {
                plan.Appearances.Clear();
                foreach (var (type, id) in req.Appearances) if (id != 0) plan.Appearances[type] = id;
                // When the plan leaves hair out, the currently worn hair is stored in it.
                if (!plan.Appearances.ContainsKey(HairSlot) && next.CurUseAppearances.TryGetValue(HairSlot, out var kept))
                    plan.Appearances[HairSlot] = kept;
                next.AppearancePlans[req.Index] = plan;
                await CommitAsync(session, next, false);
            }
        }
        await session.SendGameAsync(SavePlan, new WardRobeSaveAppearancePlanRes { Result = result, Req = req.Clone() });
    }

    public async Task ApplyPlanAsync(GameSession session, WardRobeApplyAppearancePlanReq req)
    {
        using var _ = await CharacterService.Lock(session);
        await RefreshExpiredAsync(session);
        int result = PlanError(req.Index);
        var info = session.Wardrobe;
        // A missing or locked plan gives 28.
        if (result == 0 && (!info.AppearancePlans.TryGetValue(req.Index, out var plan) || !plan.IsUnlock))
            result = 28;
        // The stored plan is checked again, because its looks may have expired or their config may
        // have changed since it was saved.
        if (result == 0) result = ValidateMap(session, info, info.AppearancePlans[req.Index].Appearances);
        if (result == 0)
        {
            var next = info.Clone();
            next.CurUseAppearances.Clear();
            // Worn looks become exactly the plan's nonzero entries, with hair falling back to the
            // current hair.
            foreach (var (type, id) in info.AppearancePlans[req.Index].Appearances) if (id != 0) next.CurUseAppearances[type] = id;
            if (!next.CurUseAppearances.ContainsKey(HairSlot) && info.CurUseAppearances.TryGetValue(HairSlot, out var kept))
                next.CurUseAppearances[HairSlot] = kept;
            await CommitAsync(session, next, true);
        }
        await session.SendGameAsync(ApplyPlan, new WardRobeApplyAppearancePlanRes { Result = result, Req = req.Clone() });
    }

    public async Task SetLikeAsync(GameSession session, WardRobeSetLikeReq req)
    {
        using var _ = await CharacterService.Lock(session);
        await RefreshExpiredAsync(session);
        // Only op 0 (add) and op 1 (remove) are valid, for an id that has a config row; the look
        // need not be owned.
        int result = Row(req.AppreanceId) is not null && req.OpType is 0 or 1 ? 0 : 82;
        if (result == 0)
        {
            var next = session.Wardrobe.Clone();
            // The favourites map is used as a set, with every value 0; removing an id that is
            // absent still commits.
            if (req.OpType == 0) next.LikeAppearance[req.AppreanceId] = 0;
            else next.LikeAppearance.Remove(req.AppreanceId);
            await CommitAsync(session, next, false);
        }
        await session.SendGameAsync(SetLike, new WardRobeSetLikeResp { Result = result });
    }

    public async Task RedeemAsync(GameSession session, WardRobeRedeemUnlockAppearanceReq req)
    {
        using var _ = await CharacterService.Lock(session);
        await RefreshExpiredAsync(session);
        var info = session.Wardrobe;
        var config = Row(req.AppearanceId);
        // Ownership is not required here, but disabled, sex and mount-job rules still apply.
        int result = config is null ? 82 : Validate(session, info, req.AppearanceId, false);
        // An owned look, permanent or still unexpired, gives 2316, so redeeming never extends a
        // timed look.
        if (result == 0 && Owns(info, req.AppearanceId)) result = 2316;
        var costs = config is { } row ? Materials(row) : [];
        // A row with no usable material list (see `Materials`) cannot be redeemed and gives 28.
        if (result == 0 && costs.Count == 0) result = 28;
        // Every cost must have a positive item id and count and an existing item row.
        if (result == 0 && costs.Any(c => c.Item1 <= 0 || c.Item2 <= 0 || _data.Row("ItemConfig", c.Item1) is null)) result = 28;
        if (result == 0)
        {
            var next = info.Clone();
            // The new entry has `OverdueTimeMs` 0, which makes the unlock permanent.
            next.AllLightUpAppearances[req.AppearanceId] = new DBAppearanceInfo { AppearanceId = req.AppearanceId };
            // Materials are taken and the wardrobe blob plus the economy record are written in one
            // transaction; the session gets `next` only in `committed`.
            var bought = await _character.ExchangeLockedAsync(session, costs, [], null, false, persist: tx =>
            {
                tx.RoleBlob(session.Role.Id, "wardrobe", next.ToByteArray());
                tx.WithEconomy(_character.FamilyEconomy(session, "cd13b/wardrobe-redeem", costs, [], new { appearance = req.AppearanceId, wardrobeHash = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
            }, committed: () => { session.Wardrobe = next; ArmExpiry(session); });
            // A failed exchange reports which material is short via `ShortageOf`.
            if (bought is null) result = _character.ShortageOf(session, costs);
            else
            {
                await CharacterService.SyncAsync(session, WardrobeSync, next.Clone());
                await session.SendGameAsync(UnlockNotice, new WardRobeUnLockNtf { AppearanceId = req.AppearanceId });
            }
        }
        _log.LogInformation("{Name} redeems wardrobe {Id}: {Result}", session.Role.Name, req.AppearanceId, result);
        await session.SendGameAsync(Redeem, new WardRobeRedeemUnlockAppearanceResp { Result = result });
    }

    public async Task<int?> TryUseAppearanceItemAsync(GameSession session, ItemUseReq req, InvItem item, JsonElement row, int count)
    {
        // Returns null, meaning not handled here, unless `_iUseEffect` is a non-empty array whose
        // first entry is an array starting with 200.
        if (!row.TryGetProperty("_iUseEffect", out var eff) || eff.ValueKind != JsonValueKind.Array || eff.GetArrayLength() == 0
            || eff[0].ValueKind is not JsonValueKind.Array || eff[0].GetArrayLength() == 0 || (long)GameData.Number(eff[0][0]).GetValueOrDefault() != 200) return null;
        await RefreshExpiredAsync(session);
        // Only a single use (count 1) is accepted, otherwise 82.
        int result = count == 1 ? 0 : 82, appearance_id = 0;
        if (result == 0)
        {
            // The item must be usable and carry exactly one effect entry of at least three
            // elements; the appearance id is element 2. Example: `[[200, x, 1234]]` unlocks 1234.
            if (GameData.Int(row, "_iIsUse") == 0 || eff.GetArrayLength() != 1 || eff[0].GetArrayLength() < 3) result = 28;
            else appearance_id = (int)GameData.Number(eff[0][2]).GetValueOrDefault();
        }
        if (result == 0) result = Validate(session, session.Wardrobe, appearance_id, false);
        if (result == 0 && Owns(session.Wardrobe, appearance_id)) result = 2316;
        if (result == 0)
        {
            var next = session.Wardrobe.Clone();
            next.AllLightUpAppearances[appearance_id] = new DBAppearanceInfo { AppearanceId = appearance_id };
            // The item instance is passed by its guid with count 1, and the economy record lists
            // its entry as the cost.
            var grant = new Dictionary<long, int> { [item.Guid] = 1 };
            var bought = await _character.ExchangeLockedAsync(session, [], [], grant, false, persist: tx =>
            {
                tx.RoleBlob(session.Role.Id, "wardrobe", next.ToByteArray());
                tx.WithEconomy(_character.FamilyEconomy(session, "cd13b/wardrobe-item", [(item.Entry, 1L)], [], new { appearance = appearance_id, item = item.Entry, wardrobeHash = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
            }, committed: () => { session.Wardrobe = next; ArmExpiry(session); });
            // Any failed exchange gives 154.
            if (bought is null) result = 154;
            else
            {
                await CharacterService.SyncAsync(session, WardrobeSync, next.Clone());
                await session.SendGameAsync(UnlockNotice, new WardRobeUnLockNtf { AppearanceId = appearance_id });
            }
        }
        return result;
    }

    internal async Task<int> BuyFromShopLockedAsync(GameSession session, int appearanceId, IReadOnlyList<int> parts, IReadOnlyList<(int, long)> cost, AwardPlan bonus, Action<RoleItemPlanBuilder> persistShop, Action committedShop, object? shopOutcome)
    {
        // 28 when the wardrobe is not loaded for the session.
        if (session.Wardrobe is null) return 28;
        await RefreshExpiredAsync(session);
        var info = session.Wardrobe;
        var looks = new List<int> { appearanceId };
        // The main appearance comes first, then the requested parts and every config row whose
        // `_iMain` is the main id, with duplicates and the main id itself removed.
        looks.AddRange(parts.Concat(SuitPieces(appearanceId)).Where(id => id != appearanceId).Distinct());
        foreach (int id in looks)
        {
            // Returns the first error found: 2315 for a missing row or a bad type, otherwise the
            // code from validation without ownership.
            if (Row(id) is not { } row || GameData.Int(row, "_iType") is < 1 or > MaxSlot) return 2315;
            int error = Validate(session, info, id, false);
            if (error != 0) return error;
        }
        // Only owning the main look blocks the sale; parts already owned are skipped when lighting
        // below.
        if (Owns(info, appearanceId)) return 2316;
        // Awards must be permanent.
        if (bonus.Grants.Any(g => g.ExpireTimeStamp != 0)) return 2324;
        // Riding gear unlocks its mount in the same transaction as the wardrobe row.
        var mounts = looks.Select(SystemMount).Where(id => id > 0).Distinct().ToList();
        // A sale never commits without its ride.
        LinkedMountGrant? ride = null;
        if (mounts.Count > 0)
        {
            // When a mount is needed but no `MountGrant` hook is set, the sale fails with 28
            // before anything is written.
            if (MountGrant is null) return 28;
            // A nonzero code from the hook aborts the sale; its linked grant persists and commits
            // with the wardrobe below.
            var (ok, linked) = MountGrant(session, mounts);
            if (ok != 0) return ok;
            ride = linked;
        }
        var next = info.Clone();
        // Parts that are already owned keep their existing entries; new ones are permanent.
        foreach (int id in looks)
            if (!Owns(next, id)) next.AllLightUpAppearances[id] = new DBAppearanceInfo { AppearanceId = id };
        var grants = bonus.Grants.Select(g => (g.Entry, g.Count, g.BindType)).ToList();
        // Cost, shop state, wardrobe blob, mount grant and economy record are written in one
        // transaction. On commit the shop callback runs first, then the session takes `next`, the
        // expiry is re-armed, and the mount grant commits.
        var bought = await _character.ExchangeLockedAsync(session, cost, [], null, true, true, tx =>
        {
            persistShop(tx);
            tx.RoleBlob(session.Role.Id, "wardrobe", next.ToByteArray());
            ride?.Persist(tx);
            tx.WithEconomy(_character.FamilyEconomy(session, "cd13a/shop-appearance", cost, [.. grants.Select(g => (g.Entry, g.Count))], new { version = 1, shop = shopOutcome, appearances = looks, group = bonus.GroupId, award = bonus.AwardId, grants = grants.Select(g => new { item = g.Entry, count = g.Count, bind = g.BindType }), wardrobeHash = Convert.ToHexString(SHA256.HashData(next.ToByteArray())), mounts = ride?.Mounts ?? Array.Empty<int>(), mountState = ride?.StateHash }));
        }, 0, null, default, grants, committed: () => { committedShop(); session.Wardrobe = next; ArmExpiry(session); ride?.Committed(); });
        // A failed exchange reports the short cost item through `ShortageOf`.
        if (bought is null) return _character.ShortageOf(session, cost);
        await CharacterService.SyncAsync(session, WardrobeSync, next.Clone());
        // The mount publish follows the wardrobe sync, so the client already holds the unlocked
        // look.
        if (ride is not null) await ride.PublishAsync();
        await session.SendGameAsync(UnlockNotice, new WardRobeUnLockNtf { AppearanceId = appearanceId });
        // The logged piece count excludes the main appearance.
        _log.LogInformation("{Name} buys appearance {Id} (+{Parts} pieces, award {Award})", session.Role.Name, appearanceId, looks.Count - 1, bonus.GroupId);
        return 0;
    }

    /// <summary>
    /// Lists positive ids of config rows whose `_iMain` equals `suit`, in ascending order; suit 0
    /// returns nothing, so rows with no main are never gathered as pieces.
    /// </summary>
    IEnumerable<int> SuitPieces(int suit) => suit == 0 ? [] : _data.Table("WardRobeConfig").Values
        .Where(r => GameData.Int(r, "_iMain") == suit).Select(r => (int)GameData.Int(r, "_iID")).Where(id => id > 0).Order();

    async Task RefreshExpiredAsync(GameSession session)
    {
        // Works on a clone; when nothing expired, only the deadline is re-armed and nothing is
        // persisted.
        var info = session.Wardrobe.Clone();
        bool changed = RemoveExpired(info);
        if (!changed) { ArmExpiry(session); return; }
        // Removal may have emptied the hair slot or plan hair, so defaults are restored before the
        // visible commit.
        EnsureDefaults(session, info);
        await CommitAsync(session, info, true);
    }

    // Runs on the game loop; the captured lease lets Deadlines reject a stale callback.
    public Task ReconcileAsync(GameSession session) =>
        _loop.IsOnLoop ? ReconcileCoreAsync(session, _deadlines.Capture(session)) : _loop.InvokeAsync(() => ReconcileCoreAsync(session, _deadlines.Capture(session)));

    async Task ReconcileCoreAsync(GameSession session, DeadlineLease lease)
    {
        // Returns when no role or wardrobe is loaded.
        if (session.Role is null || session.Wardrobe is null) return;
        using var _ = await CharacterService.Lock(session);
        // Checked again under the lock, because the lease may have been replaced or the wardrobe
        // unloaded while waiting.
        if (!_deadlines.IsCurrent(session, lease) || session.Wardrobe is null) return;
        await RefreshExpiredAsync(session);
    }

    void ArmExpiry(GameSession session)
    {
        // Picks the earliest positive expiry; `DefaultIfEmpty` gives 0 when every entry is
        // permanent. Example: expiries 5000 and 3000 give a deadline at Unix ms 3000.
        long due = session.Wardrobe?.AllLightUpAppearances.Values.Where(a => a.OverdueTimeMs > 0)
            .Select(a => a.OverdueTimeMs).DefaultIfEmpty().Min() ?? 0;
        if (due == 0) { _deadlines.Cancel(session, ExpiryKey); return; }
        // The callback gets the lease the deadline was set with, so `ReconcileCoreAsync` can
        // reject it if it is stale.
        _deadlines.Set(session, ExpiryKey, DateTimeOffset.FromUnixTimeMilliseconds(due), (current, _, lease, _) => ExpireAsync(current, lease));
    }

    async Task ExpireAsync(GameSession session, DeadlineLease lease)
    {
        // A failure re-arms under the same key, but only while this lease is still current, and
        // then rethrows.
        try { await ReconcileCoreAsync(session, lease); }
        catch
        {
            // Retry one second after this failed attempt.
            if (_deadlines.IsCurrent(session, lease))
                _deadlines.Set(session, ExpiryKey, _clock.GetUtcNow().AddSeconds(1), (current, _, next, _) => ExpireAsync(current, next));
            throw;
        }
    }

    // Persists the replacement wardrobe, then syncs it and, when visible, publishes the new look.
    async Task CommitAsync(GameSession session, DBWardRobeInfo next, bool visible = false)
    {
        // Taken before the swap: true only when this commit adds the first favourite, and then
        // `WardrobeSync` is removed from `session.Synced` after commit.
        bool first_like = session.Wardrobe.LikeAppearance.Count == 0 && next.LikeAppearance.Count > 0;
        var transaction = _roles.NewTransaction();
        transaction.ItemDelta(session.Role.Id, session.Items, session.Items);
        // The wardrobe blob and its hashed economy record go into one transaction.
        transaction.RoleBlob(session.Role.Id, "wardrobe", next.ToByteArray());
        transaction.WithEconomy(_character.FamilyEconomy(session, "cd13b/wardrobe-state", [], [], new { wardrobeHash = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
        // `next` is installed and the expiry re-armed only inside the commit callback, so the
        // session keeps the old wardrobe until the store acknowledges.
        await _roles.CommitAsync(transaction, "wardrobe/state", _ => { session.Wardrobe = next; ArmExpiry(session); if (first_like) session.Synced.Remove(WardrobeSync); });
        await CharacterService.SyncAsync(session, WardrobeSync, next.Clone());
        if (visible) await PublishAppearanceAsync(session);
    }

    async Task PublishAppearanceAsync(GameSession session)
    {
        // Reads the installed wardrobe, so callers must run this after the swap.
        var info = session.Wardrobe!;
        var change = new EntityBase { Uuid = (ulong)session.Role.Id, NotifyType = EntityBase.Types.NotifyType.WardRobe };
        change.CurUseAppearances.Add(info.CurUseAppearances);
        // Errors from the owner's send propagate to the caller.
        await session.SendGameAsync(EntityBaseNotice, change);
        // Each viewer gets the same notice, and the listed transport and persistence errors are
        // swallowed per viewer so that one bad peer does not stop the rest.
        foreach (var peer in _world.Viewers(session))
            try { await peer.SendGameAsync(EntityBaseNotice, change); }
            catch (Exception e) when (e is System.IO.IOException or ObjectDisposedException or PersistenceException or InvalidOperationException) { }
    }

    JsonElement? Row(int id) => _data.Row("WardRobeConfig", id);

    /// <summary>
    /// More than nine entries, a key outside 1 to 9, or a nonzero id whose row type differs from
    /// its key gives 82; zero ids pass unchecked as empty slots.
    /// </summary>
    int ValidateMap(GameSession session, DBWardRobeInfo info, IDictionary<int, int> map)
    {
        if (map.Count > MaxSlot) return 82;
        foreach (var (type, id) in map)
        {
            if (type is < 1 or > MaxSlot) return 82;
            if (id != 0 && (Row(id) is not { } row || GameData.Int(row, "_iType") != type)) return 82;
            // Nonzero ids must also pass full validation, ownership included, and that code is
            // returned as is.
            if (id != 0 && Validate(session, info, id) is var invalid && invalid != 0) return invalid;
        }
        return 0;
    }

    int Validate(GameSession session, DBWardRobeInfo info, int id, bool require_owned = true)
    {
        // Checks run in this order: bad row or type gives 82, disabled gives 28, wrong sex gives
        // 82 (`_iSexNeed` 0 fits any role), mount job mismatch gives 28, and not owned gives 28
        // when `require_owned` is set.
        if (Row(id) is not { } row || GameData.Int(row, "_iType") is < 1 or > MaxSlot) return 82;
        if (GameData.Int(row, "_iDisable") > 0) return 28;
        int sex = (int)GameData.Int(row, "_iSexNeed");
        if (sex != 0 && sex != session.Role.Sex) return 82;
        // Mount looks check the system mount's `_kJob` list; an empty or missing list allows any
        // job, and a 0 in the list also allows any job.
        if (GameData.Int(row, "_iType") == MountSlot && _data.Row("MountsConfig", SystemMount(id)) is { } mount
            && mount.TryGetProperty("_kJob", out var jobs) && jobs.ValueKind == JsonValueKind.Array && jobs.GetArrayLength() > 0
            && !jobs.EnumerateArray().Any(v => (long)GameData.Number(v).GetValueOrDefault() == 0 || (long)GameData.Number(v).GetValueOrDefault() == session.Progress.Career))
            return 28;
        if (require_owned && !Owns(info, id)) return 28;
        return 0;
    }

    /// <summary>
    /// Owned means present and either permanent or expiring later than now; an expiry equal to now
    /// counts as not owned, matching `RemoveExpired`.
    /// </summary>
    bool Owns(DBWardRobeInfo info, int id) => info.AllLightUpAppearances.TryGetValue(id, out var a)
        ? a.OverdueTimeMs == 0 || a.OverdueTimeMs > _clock.GetUtcNow().ToUnixTimeMilliseconds() : false;

    static int PlanError(int index) => index is >= 0 and < PlanCount ? 0 : 82;

    static List<(int, long)> Materials(JsonElement row)
    {
        var outcome = new List<(int, long)>();
        // A missing or non-array `_kMaterial` yields an empty list, which callers reject.
        if (!row.TryGetProperty("_kMaterial", out var list) || list.ValueKind != JsonValueKind.Array) return outcome;
        // Only exact two-element [item, count] entries are accepted; anything else aborts the redemption.
        foreach (var material in list.EnumerateArray())
        {
            if (material.ValueKind != JsonValueKind.Array || material.GetArrayLength() != 2) return [];
            outcome.Add(((int)GameData.Number(material[0])!.Value, (long)GameData.Number(material[1])!.Value));
        }
        return outcome;
    }

    bool EnsureDefaults(GameSession session, DBWardRobeInfo info)
    {
        // First initialisation counts as a change, so new wardrobes are always saved.
        bool changed = !info.IsInit; info.IsInit = true;
        foreach (var row in _data.Table("WardRobeConfig").Values)
        {
            // Enabled default looks that fit the role's sex are added as permanent; ids already
            // present, even timed ones, are left as they are.
            if (GameData.Int(row, "_iDefaultLightUp") <= 0 || GameData.Int(row, "_iDisable") > 0) continue;
            int sex = (int)GameData.Int(row, "_iSexNeed");
            if (sex != 0 && sex != session.Role.Sex) continue;
            int id = (int)GameData.Int(row, "_iID");
            if (id <= 0 || info.AllLightUpAppearances.ContainsKey(id)) continue;
            info.AllLightUpAppearances[id] = new DBAppearanceInfo { AppearanceId = id };
            changed = true;
        }
        // Uses the role's hair when it is owned, has the hair type and fits the sex; otherwise the
        // lowest owned hair-type id, or 0. Example: hair 50 is not owned and owned hair ids are 12
        // and 8, so 8 is used.
        int hair = session.Role.Hair;
        if (!Owns(info, hair) || Row(hair) is not { } hair_row || GameData.Int(hair_row, "_iType") != HairSlot
            || GameData.Int(hair_row, "_iSexNeed") is not 0 && GameData.Int(hair_row, "_iSexNeed") != session.Role.Sex)
            hair = info.AllLightUpAppearances.Keys.Order().FirstOrDefault(id => Row(id) is { } r && GameData.Int(r, "_iType") == HairSlot);
        // Worn hair is replaced only when missing or no longer owned. With no hair available, the
        // slot stays empty but the result is still flagged as changed.
        if (!info.CurUseAppearances.TryGetValue(HairSlot, out var current) || !Owns(info, current))
        {
            if (hair != 0) info.CurUseAppearances[HairSlot] = hair;
            changed = true;
        }
        // Makes sure plans 0 to 4 exist, unlocked; plan 0 is named "Default" and the rest are
        // numbered from 2.
        for (int i = 0; i < PlanCount; i++)
            if (!info.AppearancePlans.ContainsKey(i))
            {
                var plan = new DBAppearancePlan { Index = i, IsUnlock = true, Name = i == 0 ? "Default" : $"Plan {i + 1}" };
                if (info.CurUseAppearances.TryGetValue(HairSlot, out int kept)) plan.Appearances[HairSlot] = kept;
                info.AppearancePlans[i] = plan;
                changed = true;
            }
        // Any plan without hair gets the worn hair, when there is one.
        foreach (var plan in info.AppearancePlans.Values)
            if (!plan.Appearances.ContainsKey(HairSlot) && info.CurUseAppearances.TryGetValue(HairSlot, out int kept))
            {
                plan.Appearances[HairSlot] = kept;
                changed = true;
            }
        return changed;
    }

    bool RemoveExpired(DBWardRobeInfo info)
    {
        var now_time = _clock.GetUtcNow();
        long now = now_time.ToUnixTimeMilliseconds();
        // Collects entries with a positive expiry at or before now. Example: at now 1000, expiries
        // 900, 0 and 2000 remove only the first.
        var expired = info.AllLightUpAppearances.Where(e => e.Value.OverdueTimeMs > 0 && e.Value.OverdueTimeMs <= now).Select(e => e.Key).ToHashSet();
        // Returns false and leaves `info` untouched when nothing expired.
        if (expired.Count == 0) return false;
        foreach (int id in expired) info.AllLightUpAppearances.Remove(id);
        // References to removed ids are also dropped from worn looks, attribute looks and every
        // plan.
        foreach (int type in info.CurUseAppearances.Where(e => expired.Contains(e.Value)).Select(e => e.Key).ToArray())
            info.CurUseAppearances.Remove(type);
        foreach (int type in info.CurUseAppearanceAttrs.Where(e => expired.Contains(e.Value)).Select(e => e.Key).ToArray())
            info.CurUseAppearanceAttrs.Remove(type);
        foreach (var plan in info.AppearancePlans.Values)
            foreach (int type in plan.Appearances.Where(e => expired.Contains(e.Value)).Select(e => e.Key).ToArray())
                plan.Appearances.Remove(type);
        return true;
    }

    // GM tool: lights up every appearance the role may wear.
    internal async Task<string> GmLightUpAllAsync(GameSession session)
    {
        using var _ = await CharacterService.Lock(session);
        if (session.Wardrobe is null) return "The wardrobe is not loaded for this role.";
        await RefreshExpiredAsync(session);
        var current = session.Wardrobe;
        // Candidates are positive config ids that are not owned and pass validation without the
        // ownership check.
        var looks = WardRobeConfig.All(_data).Select(r => (int)r.Id)
            .Where(id => id > 0 && !Owns(current, id) && Validate(session, current, id, false) == 0).ToList();
        if (looks.Count == 0) return "Every appearance is already unlocked.";
        // One mount grant covers the whole batch.
        var rides = looks.Select(SystemMount).Where(id => id > 0).Distinct().ToList();
        LinkedMountGrant? ride = null;
        // When the hook is set, its linked grant is kept; if the hook fails, the mount looks are
        // left out of the batch.
        if (rides.Count > 0 && MountGrant is { } grant)
        {
            var (ok, linked) = grant(session, rides);
            ride = linked;
            if (ok != 0) looks.RemoveAll(id => SystemMount(id) > 0);
        }
        else looks.RemoveAll(id => SystemMount(id) > 0);
        var next = current.Clone();
        foreach (int id in looks)
            next.AllLightUpAppearances[id] = new DBAppearanceInfo { AppearanceId = id };
        var transaction = _roles.NewTransaction();
        transaction.ItemDelta(session.Role.Id, session.Items, session.Items);
        transaction.RoleBlob(session.Role.Id, "wardrobe", next.ToByteArray());
        ride?.Persist(transaction);
        transaction.WithEconomy(_character.FamilyEconomy(session, "cd13b/mount-gm-appearances", [], [],
            new { count = looks.Count, mounts = ride?.Mounts ?? Array.Empty<int>(), mountState = ride?.StateHash, wardrobeHash = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
        // The replacement is installed once the database acknowledges.
        await _roles.CommitAsync(transaction, "wardrobe/gm-light-up-all", _ => { session.Wardrobe = next; ArmExpiry(session); ride?.Committed(); });
        await CharacterService.SyncAsync(session, WardrobeSync, next.Clone());
        if (ride is not null) await ride.PublishAsync();
        // Stats are recomputed after the commit, as in `UseAttrAsync`.
        await _character.RefreshStatsAsync(session);
        return $"{looks.Count} appearances unlocked" + (ride is { } ? $", {ride.Mounts.Count} mounts with them." : ".");
    }

    /// <summary>
    /// Built once on first use and kept for the life of this service.
    /// </summary>
    FrozenDictionary<long, int>? _mountAppearances;

    // Several appearances may share a mount id; the lowest appearance id represents it.
    internal int MountAppearance(long mountId)
    {
        // Only enabled mount-type rows with a positive system id and a positive appearance id
        // count. Example: rows 300 and 310 both on system 7 map 7 to 300.
        _mountAppearances ??= _data.Table("WardRobeConfig").Values
            .Where(r => GameData.Int(r, "_iType") == MountSlot && GameData.Int(r, "_iDisable") <= 0
                && GameData.Int(r, "_iSystemID") > 0 && GameData.Int(r, "_iID") > 0)
            .GroupBy(r => GameData.Int(r, "_iSystemID")).ToFrozenDictionary(g => g.Key, g => (int)g.Min(r => GameData.Int(r, "_iID")));
        // An unknown mount id gives 0, which callers skip.
        return _mountAppearances.GetValueOrDefault(mountId);
    }

    // An enabled mount appearance names its system mount.
    internal int SystemMount(int appearanceId) => Row(appearanceId) is { } row && GameData.Int(row, "_iType") == MountSlot
        && GameData.Int(row, "_iDisable") <= 0 is var enabled && GameData.Int(row, "_iSystemID") is var sys
        && enabled && sys is > 0 and <= int.MaxValue ? (int)sys : 0;

    /// <summary>
    /// Set from outside; it returns a result code and a grant whose persist, commit and publish
    /// steps are run by the callers in this class.
    /// </summary>
    internal Func<GameSession, IReadOnlyList<int>, (int OK, LinkedMountGrant Grant)>? MountGrant { get; set; }

    /// <summary>
    /// 0 means permanent, and either side being permanent wins; otherwise the later expiry is kept.
    /// Example: 5000 and 8000 give 8000, 0 and 8000 give 0.
    /// </summary>
    static long Lifetime(long have, long buy) => have == 0 || buy == 0 ? 0 : Math.Max(have, buy);

    // Owned mounts light up their appearance. Permanent outranks timed; a later duration never
    // shortens the record.
    bool LightMounts(DBWardRobeInfo info, IEnumerable<DBMount> mounts)
    {
        long now = _clock.GetUtcNow().ToUnixTimeMilliseconds();
        bool changed = false;
        foreach (var mount in mounts)
        {
            // Expired mounts light nothing.
            if (mount.OverdueTimeMs > 0 && mount.OverdueTimeMs <= now) continue;
            int appearance = MountAppearance(mount.MountId);
            if (appearance == 0) continue;
            // A valid existing entry is merged through `Lifetime`; a missing or expired one takes
            // the mount's expiry as it is.
            long overdue = info.AllLightUpAppearances.TryGetValue(appearance, out var have)
                && (have.OverdueTimeMs == 0 || have.OverdueTimeMs > now)
                ? Lifetime(have.OverdueTimeMs, mount.OverdueTimeMs) : mount.OverdueTimeMs;
            // Writes only when the entry is missing or its expiry differs, so the change flag
            // reflects real edits.
            if (have?.AppearanceId != appearance || have.OverdueTimeMs != overdue)
            { info.AllLightUpAppearances[appearance] = new DBAppearanceInfo { AppearanceId = appearance, OverdueTimeMs = overdue }; changed = true; }
        }
        return changed;
    }

    internal DBWardRobeInfo? WithMount(GameSession session, DBMount mount)
    {
        // Returns a lit clone for the caller to persist, or null when the wardrobe is not loaded
        // or nothing changed.
        if (session.Wardrobe is null) return null;
        var next = session.Wardrobe.Clone();
        return LightMounts(next, [mount]) ? next : null;
    }

    internal DBWardRobeInfo? WithoutExpired(GameSession session)
    {
        if (session.Wardrobe is null) return null;
        var next = session.Wardrobe.Clone();
        // Null when nothing expired; otherwise defaults are restored as in `RefreshExpiredAsync`.
        if (!RemoveExpired(next)) return null;
        EnsureDefaults(session, next);
        return next;
    }

    // Called after the caller's transaction acknowledged `next`.
    internal void AdoptCommitted(GameSession session, DBWardRobeInfo next)
    {
        session.Wardrobe = next;
        // Re-arms the expiry deadline for any timed entries in `next`.
        ArmExpiry(session);
    }

    // The reply is the caller's: this is the wardrobe sync plus visible-look publication that
    // `CommitAsync` performs.
    internal async Task PublishCommittedAsync(GameSession session, DBWardRobeInfo before)
    {
        await CharacterService.SyncAsync(session, WardrobeSync, session.Wardrobe!.Clone());
        // Compares the worn maps by content and publishes only when the worn look changed.
        if (!before.CurUseAppearances.Equals(session.Wardrobe!.CurUseAppearances)) await PublishAppearanceAsync(session);
    }

    // A mount grant linked to an appearance unlock, persisted and committed with it.
    internal sealed record LinkedMountGrant(IReadOnlyList<int> Mounts, string StateHash, Action<RoleItemPlanBuilder> Persist, Action Committed, Func<Task> PublishAsync);
}
