/*
 * Tracks each session's owned mounts, the mount chosen and ridden in each rider slot, a quest-ride
 * override, etchant plans and pending etchant previews, and stores them as one JSON blob that
 * wraps a protobuf record. Request handlers take the character lock and validate the request. They
 * then build a cloned DBMountsInfo and SavedState and commit them in a role transaction whose
 * callback swaps the new values onto the session. ChangedAsync then rearms the expiry deadline,
 * resyncs the client, refreshes stats and broadcasts a rider entity notice. Timed mounts are
 * dropped by ReconcileCoreAsync, reached from the earliest-expiry deadline, the one-second Tick,
 * job changes and scene entry; it commits only when normalizing a clone changed something.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>Player mount and rider-slot state, appearance etchants, and mount rental expiry.</summary>
public sealed class MountService : IGameTicker
{
    /// <summary>
    /// Message ids for responses and the login sync; Sync is sent by LoginAsync, the rest by the
    /// matching handlers.
    /// </summary>
    public const uint Sync = 5012, SetConfig = 32743, ScoreAward = 32744, Ride = 32745, Unlock = 32747,
        EtchantRefresh = 32748, EtchantSave = 32749, EtchantPlan = 32750;
    readonly GameData _data;
    readonly CharacterService _character;
    readonly RoleStore _roles;
    readonly FunctionService _functions;
    readonly World _world;
    readonly GameLoop _loop;
    readonly SessionRegistry _sessions;
    readonly Deadlines _deadlines;
    readonly TimeProvider _clock;
    readonly WardrobeService _wardrobe;
    /// <summary>
    /// Name of the single per-session expiry deadline; ArmExpiry replaces or cancels it.
    /// </summary>
    private const string ExpiryKey = "mount-expiry";
    /// <summary>
    /// MountIds index for mounts from MountsConfig; index 2 holds CartRemouldTable entries, as
    /// Slot() shows.
    /// </summary>
    private const int SystemSlot = 1;
    /// <summary>
    /// QuickUse mode that IsAutoUsedVoucher requires before an item is used automatically on
    /// receipt.
    /// </summary>
    private const int FastUseAuto = 3;
    /// <summary>
    /// Delay in milliseconds handed back to combat when a cast forces a dismount.
    /// </summary>
    public const int DismountMs = 500;
    /// <summary>
    /// Run by ChangedAsync after stats are refreshed.
    /// </summary>
    internal List<Func<GameSession, Task>> RideChanged { get; } = [];
    /// <summary>
    /// Run after every owned-mount resync, including shop grants that skip ChangedAsync.
    /// </summary>
    public List<Func<GameSession, Task>> Changed { get; } = [];

    /// <summary>
    /// Game time of the last accepted Tick, used to limit scans to one per second.
    /// </summary>
    TimeSpan _lastTick;

    /// <summary>
    /// Persisted envelope: Info is DBMountsInfo protobuf bytes, Claimed holds claimed score-award
    /// levels, Previews maps "mount:plan:part" to a rolled etchant id awaiting save, and a nonzero
    /// QuestMount overrides the rider.
    /// </summary>
    public sealed class SavedState
    {
        public int QuestMount { get; set; }
        public byte[] Info { get; set; } = [];
        public HashSet<long> Claimed { get; set; } = new();
        public Dictionary<string, int> Previews { get; set; } = new();
    }

    public MountService(GameData data, CharacterService character, RoleStore roles, FunctionService functions, World world, GameLoop loop, SessionRegistry sessions, SceneService scenes, Deadlines deadlines, TimeProvider clock, WardrobeService wardrobe, CombatService combat)
    {
        _wardrobe = wardrobe;
        // Before each cast, the dismount check may return a delay.
        combat.BeforeCast.Add(DismountForCastAsync);
        // The fly/land switch skill counts as granted only in the matching state: the land skill
        // while flying, otherwise the fly skill.
        combat.GrantedSkill.Add((s, id) => FlySkills(data, s) is { } pair && id == (s.WorldState.Flying ? pair.Land : pair.Fly));
        (_data, _character, _roles, _functions, _world, _loop, _sessions, _deadlines, _clock) = (data, character, roles, functions, world, loop, sessions, deadlines, clock);
        character.ExtraAttributes.Add(Attributes);
        character.SpecialItemUse.Add(TryUseItemAsync);
        // When awarded items include an auto-used voucher, queue the use of every held voucher.
        character.ItemsAwarded.Add((s, items) => { if (items.Any(i => IsAutoUsedVoucher(i.Item1))) UseHeldVouchers(s); });
        // Shop purchases of mount appearances are planned here and committed by the wardrobe.
        wardrobe.MountGrant = PlanShopGrant;
        character.JobChanged.Add(ReconcileAsync);
        scenes.BeforeSelf.Add(ReconcileAsync);
    }

    /// <summary>
    /// Order matters: deserialize, drop expired or invalid selections, adopt wardrobe looks, save,
    /// then arm expiry. A missing blob yields empty state, and the blob is written back even when
    /// nothing changed.
    /// </summary>
    public void Load(GameSession s)
    {
        var state = _roles.LoadMounts(s.Role.Id);
        s.MountState = state is null ? new SavedState() : JsonSerializer.Deserialize<SavedState>(state) ?? new();
        s.Mounts = s.MountState.Info.Length == 0 ? new DBMountsInfo() : DBMountsInfo.Parser.ParseFrom(s.MountState.Info);
        Normalize(s);
        AdoptBoughtLooks(s);
        Save(s);
        ArmExpiry(s);
    }

    // Older saves owned these appearances without producing an inventory item.
    private void AdoptBoughtLooks(GameSession s)
    {
        // Nothing to adopt when the wardrobe blob is absent or empty.
        if (_roles.LoadWardrobe(s.Role.Id) is not { Length: > 0 } raw) return;
        foreach (var look in DBWardRobeInfo.Parser.ParseFrom(raw).AllLightUpAppearances.Values)
        {
            // Only permanent looks (OverdueTimeMs 0) map to a mount; timed looks are skipped.
            var mount = look.OverdueTimeMs == 0 ? _wardrobe.SystemMount(look.AppearanceId) : 0;
            if (mount != 0 && Config(mount) is not null) Grant(s.Mounts!, mount);
        }
    }

    /// <summary>
    /// Returns false when the mount is already owned permanently. Otherwise a timed entry is cloned
    /// and made permanent, which keeps its etchants, or a new entry is created with the id as
    /// UniqueId and its slot as Type.
    /// </summary>
    private bool Grant(DBMountsInfo info, int id)
    {
        if (info.Mounts.TryGetValue(id, out var current) && current.OverdueTimeMs == 0) return false;
        var mount = current?.Clone() ?? new DBMount { MountId = id, UniqueId = id, Type = Slot(id) };
        mount.OverdueTimeMs = 0;
        InitializeEtchants(mount);
        info.Mounts[id] = mount;
        return true;
    }

    /// <summary>
    /// Works on a clone, so the session changes only when the wardrobe runs the apply step. Any
    /// unconfigured id rejects the whole batch, and duplicates are ignored.
    /// </summary>
    private (int error, WardrobeService.LinkedMountGrant? grant) PlanShopGrant(GameSession s, IReadOnlyList<int> ids)
    {
        if (s.Mounts is null) return (28, null);
        if (ids.Any(id => Config(id) is null)) return ((int)ErrorCode.MOUNT_UNSAME_WIZARD_TYPE, null);
        var next = s.Mounts.Clone();
        var granted = new List<int>();
        foreach (var id in ids.Distinct())
        {
            if (Grant(next, id)) granted.Add(id);
        }

        // Every id already owned permanently: succeed with nothing to persist.
        if (granted.Count == 0) return (0, null);
        // The grant carries the granted ids, a SHA-256 hex of the encoded blob, a persist step
        // that writes the blob, an apply step that swaps Mounts and rearms expiry, and a publish
        // step.
        var saved = Encode(s, next, null);
        return (0, new WardrobeService.LinkedMountGrant(
            granted,
            Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(saved)),
            tx => tx.RoleBlob(s.Role.Id, "mounts", saved),
            () => { s.Mounts = next; ArmExpiry(s); },
            () => PublishOwnedAsync(s)));
    }

    /// <summary>
    /// Sends a clone of the full mount record so later edits to the session copy don't reach the
    /// message.
    /// </summary>
    public Task LoginAsync(GameSession s) => CharacterService.SyncAsync(s, Sync, s.Mounts!.Clone());

    /// <summary>
    /// Builds a fresh envelope from the given info and state, defaulting to the session's, so
    /// callers can serialize a proposed next state without touching the session.
    /// </summary>
    byte[] Encode(GameSession s, DBMountsInfo? info = null, SavedState? state = null)
    {
        state ??= s.MountState;
        return JsonSerializer.SerializeToUtf8Bytes(new SavedState { Info = (info ?? s.Mounts!).ToByteArray(), Claimed = state.Claimed, Previews = state.Previews, QuestMount = state.QuestMount });
    }
    void Save(GameSession s) => _roles.SaveMounts(s.Role.Id, Encode(s));
    internal byte[] EncodeBlob(GameSession s, DBMountsInfo next) => Encode(s, next);
    internal Task PublishAsync(GameSession s) => ChangedAsync(s);
    /// <summary>
    /// Bind buffs and subtype of the current rider: the cart table wins; otherwise the mount's
    /// buffs with subtype 0, or no buffs when neither table has the id.
    /// </summary>
    internal (long[] binds, long subType) Ridden(GameSession s)
    {
        var rider = Rider(s);
        if (CartRemouldTable.Get(_data, rider) is { } cart) return (cart.BindBuff, cart.SubType);
        return (MountsConfig.Get(_data, rider)?.BindBuff ?? [], 0);
    }

    /// <summary>
    /// Optional hook that reconciliation awaits before committing while the player is flying.
    /// </summary>
    internal Func<GameSession, Task>? LandFlyingRider { get; set; }

    /// <summary>
    /// The quest mount wins; otherwise the riding slot with the lowest index. Example: slot 1 not
    /// riding and slot 2 riding cart X gives X; nothing riding gives 0.
    /// </summary>
    public static long Rider(GameSession s) => s.MountState.QuestMount != 0 ? s.MountState.QuestMount :
        s.Mounts?.MountIds.OrderBy(p => p.Key).FirstOrDefault(p => p.Value.IsRiding).Value?.MountId ?? 0;
    /// <summary>
    /// Only for a non-quest ride in the system slot whose config lists at least two positive
    /// FlySwitchSkills; the first is the fly skill and the second the land skill.
    /// </summary>
    public static (int Fly, int Land)? FlySkills(GameData data, GameSession s)
    {
        if (s.MountState.QuestMount != 0 || s.Mounts?.MountIds.TryGetValue(SystemSlot, out var slot) != true || !slot.IsRiding ||
            MountsConfig.Get(data, slot.MountId) is not { FlySwitchSkills: [> 0 and var fly, > 0 and var land, ..] }) return null;
        return ((int)fly, (int)land);
    }
    IEnumerable<(long id, double value)> Attributes(GameSession s) =>
        Config((int)Rider(s)) is { } json ? GameData.Pairs(json, "_kAttr") : [];
    /// <summary>
    /// Mount table first, then the cart table.
    /// </summary>
    private JsonElement? Config(long id) => _data.Row("MountsConfig", id) ?? _data.Row("CartRemouldTable", id);
    /// <summary>
    /// 1 for mounts, 2 for carts, 0 for unknown ids; handlers compare this with the requested slot.
    /// </summary>
    private int Slot(long id) => _data.Row("MountsConfig", id) != null ? SystemSlot : _data.Row("CartRemouldTable", id) != null ? 2 : 0;
    /// <summary>
    /// Numeric value from PublicParamConfig, or the fallback when the entry is missing or not a
    /// number.
    /// </summary>
    private int Param(string name, int fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(name, out var param) && GameData.Number(param) is { } value ? (int)value : fallback;
    private long Now => _clock.GetUtcNow().ToUnixTimeMilliseconds();
    private void ArmExpiry(GameSession s)
    {
        // Earliest positive expiry among owned mounts. Example: expiries 0, 5000 and 3000 give
        // 3000. With no timed mounts this is 0 and the deadline is cancelled.
        var next = s.Mounts?.Mounts.Values.Where(m => m.OverdueTimeMs > 0).Select(m => m.OverdueTimeMs).DefaultIfEmpty().Min() ?? 0;
        if (next == 0) { _deadlines.Cancel(s, ExpiryKey); return; }
        _deadlines.Set(s, ExpiryKey, DateTimeOffset.FromUnixTimeMilliseconds(next), (session, _, lease, _) => ExpireAsync(session, lease));
    }
    private async Task ExpireAsync(GameSession session, DeadlineLease lease)
    {
        // On failure, if the lease is still current, retry a second later, then rethrow.
        try { await ReconcileCoreAsync(session, lease); }
        catch
        {
            if (_deadlines.IsCurrent(session, lease)) _deadlines.Set(session, ExpiryKey, _clock.GetUtcNow().AddSeconds(1), (current, _, next, _) => ExpireAsync(current, next));
            throw;
        }
    }

    /// <summary>
    /// Checked in order: unconfigured, career-leased (accepted without ownership), not owned,
    /// expired, then career. A non-empty _kJob array rejects the player unless it has 0 or the
    /// player's career; [0] allows every career.
    /// </summary>
    private int OwnedError(GameSession s, long id)
    {
        if (Config(id) is not { } config) return (int)ErrorCode.MOUNT_UNSAME_WIZARD_TYPE;
        if (CareerSpecialService.IsLeasedMount(s, id)) return 0;
        if (s.Mounts is null || !s.Mounts.Mounts.TryGetValue(id, out var owned)) return (int)ErrorCode.NO_MOUNT;
        if (owned.OverdueTimeMs > 0 && owned.OverdueTimeMs <= Now) return (int)ErrorCode.MOUNT_EXPIRE;
        if (config.TryGetProperty("_kJob", out var job) && job.ValueKind == JsonValueKind.Array && job.GetArrayLength() > 0 && !job.EnumerateArray().Any(v => GameData.Number(v) == 0 || GameData.Number(v) == s.Progress.Career)) return (int)ErrorCode.CAREER_NOT_MATCH;
        return 0;
    }
    /// <summary>
    /// Checks run in order: dead, scene loading, status bit 15 (system slot only), then the map's
    /// _kRiderForbidden flag, read at index 0 for slot 2 and index 1 for other slots. A nonzero
    /// flag forbids riding.
    /// </summary>
    private int RidingError(GameSession s, long id, int slot)
    {
        if (s.Dead) return (int)ErrorCode.CHA_DEAD;
        if (s.SceneLoading) return (int)ErrorCode.SCENE_CHANGE_INTERRUPT;
        if (slot == SystemSlot && (s.StatusBits & (1L << 15)) != 0) return (int)ErrorCode.MOUNT_FORBID_RIDE;
        if (_data.Row("MapConfig", s.SceneEntry) is { } map &&
            map.TryGetProperty("_kRiderForbidden", out var forbidden) && forbidden.ValueKind == JsonValueKind.Array &&
            forbidden.GetArrayLength() > (slot == 2 ? 0 : 1) && GameData.Number(forbidden[slot == 2 ? 0 : 1]) != 0)
            return (int)ErrorCode.CUR_MAP_FORBID_MOUNT;
        return 0;
    }

    /// <summary>
    /// Selects the mount for a slot; MountId 0 clears it. The slot stays ridden only if it was
    /// ridden before and the new id is nonzero, and riding checks run only in that case. Any change
    /// clears the quest mount.
    /// </summary>
    public async Task SetAsync(GameSession s, PlayerMountsSetCfgReq req)
    {
        using var gate = await CharacterService.Lock(s);
        // Tp 0 means the system slot; anything outside 1..2 fails as MISS_PARA.
        var slot = (int)(req.Tp == 0 ? Ro3RiderType.System : req.Tp);
        var error = !_functions.IsOpen(s, 27) ? (int)ErrorCode.BLOCK_FORBAIDDEN
            : slot is < SystemSlot or > 2 ? (int)ErrorCode.MISS_PARA
            : s.WorldState.Flying ? (int)ErrorCode.FLYING_UNNORMAL
            : req.MountId != 0 && Slot(req.MountId) != slot ? (int)ErrorCode.MOUNT_UNSAME_WIZARD_TYPE
            : req.MountId != 0 ? OwnedError(s, req.MountId) : 0;
        var riding = s.Mounts!.MountIds.TryGetValue(slot, out var next) && next.IsRiding;
        if (error == 0 && riding && req.MountId != 0) error = RidingError(s, req.MountId, slot);
        if (error == 0)
        {
            var info = s.Mounts.Clone();
            info.MountIds[slot] = new MountInfo { MountId = req.MountId, IsRiding = riding && req.MountId != 0 };
            var state = CopyState(s);
            state.QuestMount = 0;
            await CommitAsync(s, info, state);
        }
        await s.SendGameAsync(SetConfig, new PlayerMountsSetCfgResp { Result = error, ChangeTp = slot, MountId = req.MountId });
    }

    /// <summary>
    /// Types 0 and 1 use the system slot, 2 and 3 slot 2; odd types mount and even types dismount.
    /// Mounting slot 2 (type 3) clears riding on every other slot, while mounting the system slot
    /// leaves slot 2 as it was. Any success clears the quest mount.
    /// </summary>
    public async Task RideAsync(GameSession s, PlayerRiderMountReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var type = (int)req.Tp;
        var slot = type < 2 ? SystemSlot : 2;
        var mounted = type is 1 or 3;
        var current = s.Mounts!.MountIds.GetValueOrDefault(slot);
        // Ownership is checked against the mount selected in the slot, or id 0 when the slot is
        // empty.
        var error = type is < 0 or > 3 ? (int)ErrorCode.MISS_PARA : s.WorldState.Flying ? (int)ErrorCode.FLYING_UNNORMAL :
            mounted && !_functions.IsOpen(s, 27) ? (int)ErrorCode.BLOCK_FORBAIDDEN :
            mounted ? OwnedError(s, current?.MountId ?? 0) : 0;
        if (error == 0 && mounted) error = RidingError(s, current!.MountId, slot);
        if (error == 0)
        {
            var info = s.Mounts.Clone();
            var state = CopyState(s);
            state.QuestMount = 0;
            foreach (var (index, mount) in info.MountIds)
            {
                if (index == slot) mount.IsRiding = mounted;
                else if (mounted && slot == 2) mount.IsRiding = false;
                // Pet clear deliberately leaves the party-form source state intact.
            }
            await CommitAsync(s, info, state);
        }
        await s.SendGameAsync(Ride, new PlayerRiderMountResp { Result = error, Tp = type });
    }

    // Damage delay dismounts first, but only for the current system slot, not forms or party/pet sources.
    private async Task<int> DismountForCastAsync(GameSession s, int skillId)
    {
        var rider = s.Mounts is null ? 0 : Rider(s);
        if (rider == 0 || Slot(rider) != SystemSlot || s.WorldState.Flying ||
            FlySkills(_data, s) is (var fly, var land) && (skillId == fly || skillId == land)) return 0;
        var info = s.Mounts!.Clone();
        if (info.MountIds.TryGetValue(SystemSlot, out var slot)) slot.IsRiding = false;
        var state = CopyState(s);
        state.QuestMount = 0;
        await CommitAsync(s, info, state);
        return DismountMs;
    }

    /// <summary>
    /// Deep copy through a JSON round trip, so edits before commit don't touch the session's state.
    /// </summary>
    private SavedState CopyState(GameSession s) =>
        JsonSerializer.Deserialize<SavedState>(Encode(s))!;

    /// <summary>
    /// One transaction writes the mounts blob, an optional wardrobe blob and an economy record
    /// holding the SHA-256 of the encoded next state. Session fields change only inside the commit
    /// callback; publishing follows.
    /// </summary>
    private async Task CommitAsync(GameSession s, DBMountsInfo next, SavedState? state = null, DBWardRobeInfo? look = null)
    {
        state ??= s.MountState;
        // Snapshot taken before commit so the wardrobe publish can diff against it.
        var before = s.Wardrobe;
        var tx = _roles.NewTransaction();
        // The current item list is passed as both the before and the after side.
        tx.ItemDelta(s.Role.Id, s.Items, s.Items);
        tx.RoleBlob(s.Role.Id, "mounts", Encode(s, next, state));
        if (look is not null) tx.RoleBlob(s.Role.Id, "wardrobe", look.ToByteArray());
        tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/mount-state", [], [], new { stateContinuationSha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encode(s, next, state))) }));
        await _roles.CommitAsync(tx, "mount/state", _ =>
        {
            s.Mounts = next;
            s.MountState = state;
            if (look is not null) _wardrobe.AdoptCommitted(s, look);
        });
        await ChangedAsync(s);
        if (look is not null) await _wardrobe.PublishCommittedAsync(s, before);
    }

    private async Task PublishOwnedAsync(GameSession s)
    {
        await LoginAsync(s);
        foreach (var changed in Changed) await changed(s);
    }

    /// <summary>
    /// Order: rearm expiry, resync owned mounts, refresh stats, run RideChanged hooks, then send
    /// the rider entity notice to self and to viewers.
    /// </summary>
    private async Task ChangedAsync(GameSession s)
    {
        ArmExpiry(s);
        await PublishOwnedAsync(s);
        await _character.RefreshStatsAsync(s);
        foreach (var ride in RideChanged) await ride(s);
        var entity = RoleSessionService.PlayerEntity(s);
        entity.NotifyType = EntityBase.Types.NotifyType.Rider;
        await s.SendGameAsync(31049, entity);
        if (!s.Owners.AllowsPresentation(s)) return;
        foreach (var other in _world.Viewers(s))
        {
            // Presentation permission is checked again before each viewer send, and the loop stops
            // at the first refusal.
            if (!s.Owners.AllowsPresentation(s)) break;
            await other.SendGameAsync(31049, entity);
        }
    }

    /// <summary>
    /// Mutates the target in place: removes expired owned mounts, clears slot selections that fail
    /// ownership, and drops the riding flag when riding is no longer allowed. Riding checks are
    /// skipped during scene loading. Returns whether anything changed.
    /// </summary>
    bool Normalize(GameSession s, DBMountsInfo? target = null)
    {
        var info = target ?? s.Mounts!;
        var changed = false;
        foreach (var (id, m) in info.Mounts.ToArray())
            if (m.OverdueTimeMs > 0 && m.OverdueTimeMs <= Now) { info.Mounts.Remove(id); changed = true; }
        foreach (var (index, slot) in info.MountIds)
        {
            if (slot.MountId == 0) continue;
            if (OwnedError(s, slot.MountId) != 0) { slot.MountId = 0; slot.IsRiding = false; changed = true; }
            else if (slot.IsRiding && !s.SceneLoading && RidingError(s, slot.MountId, index) != 0) { slot.IsRiding = false; changed = true; }
        }
        return changed;
    }

    /// <summary>
    /// Runs the reconcile on the game loop, capturing the current deadline lease at that point.
    /// </summary>
    public Task ReconcileAsync(GameSession s) => _loop.IsOnLoop
        ? ReconcileCoreAsync(s, _deadlines.Capture(s))
        : _loop.InvokeAsync(() => ReconcileCoreAsync(s, _deadlines.Capture(s)));
    private async Task ReconcileCoreAsync(GameSession s, DeadlineLease lease)
    {
        // Cheap exit before waiting on the lock.
        if (s.Mounts is null) return;
        using var gate = await CharacterService.Lock(s);
        // Rechecked after the lock because a newer lease or an unload may have arrived while
        // waiting.
        if (!_deadlines.IsCurrent(s, lease) || s.Mounts is null) return;
        var next = s.Mounts.Clone();
        // Nothing changed: no commit and no publish.
        if (!Normalize(s, next)) return;
        // Land first so the player isn't left flying on a mount that was just removed.
        if (s.WorldState.Flying && LandFlyingRider is { } land) await land(s);
        // Expired wardrobe looks are dropped in the same commit.
        await CommitAsync(s, next, look: _wardrobe.WithoutExpired(s));
    }

    public void Tick(GameTime time)
    {
        // Runs at most once per second of game time.
        if (time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now;
        // Only sessions with a rider are scanned; other timed mounts rely on the expiry deadline.
        foreach (var s in _sessions.All().Where(s => s.Role is not null && s.Mounts is not null && Rider(s) != 0))
        {
            var lease = _deadlines.Capture(s);
            _loop.PostOwned(s, () => ReconcileCoreAsync(s, lease), "Tick");
        }
    }

    /// <summary>
    /// Returns null for items whose effect isn't a single mount entry, so other handlers can take
    /// them. The accepted shape is [[type, renewalSeconds, mountId]]. The count must be 1 and
    /// renewal non-negative; an already permanent mount is rejected.
    /// </summary>
    private async Task<int?> TryUseItemAsync(GameSession s, ItemUseReq req, InvItem item, JsonElement row, int count)
    {
        if (!row.TryGetProperty("_iUseEffect", out var effect) || effect.ValueKind != JsonValueKind.Array || effect.GetArrayLength() != 1 ||
            effect[0].ValueKind != JsonValueKind.Array || effect[0].GetArrayLength() != 3 || GameData.Number(effect[0][0]) != (double)ItemConfig.UseEffectType.Mount) return null;
        var id = (int)(GameData.Number(effect[0][2]) ?? 0); var renewal = (int)(GameData.Number(effect[0][1]) ?? -1);
        var error = count != 1 || renewal < 0 ? (int)ErrorCode.MISS_PARA : Config(id) is null ? (int)ErrorCode.MOUNT_UNSAME_WIZARD_TYPE
            : s.Progress.Level < GameData.Int(row, "_iLevelNeed") ? (int)ErrorCode.BLOCK_FORBAIDDEN
            : s.Mounts!.Mounts.TryGetValue(id, out var owned) && owned.OverdueTimeMs == 0 ? (int)ErrorCode.MOUNT_RIDE_ALREADY_OWN : 0;
        if (error == 0)
        {
            var next = s.Mounts!.Clone();
            // Renewal 0 means permanent. Otherwise the time extends from the later of now and the
            // current expiry; example: expiry at now+100 s with renewal 3600 gives now+3700 s.
            var expiry = renewal == 0 ? 0L : Math.Max(Now, next.Mounts.GetValueOrDefault(id)?.OverdueTimeMs ?? 0) + renewal * 1000L;
            var mount = next.Mounts.GetValueOrDefault(id)?.Clone() ?? new DBMount { MountId = id, UniqueId = id, Type = Slot(id) };
            mount.OverdueTimeMs = expiry;
            InitializeEtchants(mount);
            next.Mounts[id] = mount;
            var look = _wardrobe.WithMount(s, mount);
            // Debits one of this exact item; the persist step adds the mount and wardrobe blobs to
            // the same transaction, and the session is swapped only on commit.
            var debit = await _character.ExchangeLockedAsync(s, [], [], new Dictionary<long, int> { [item.Guid] = 1 }, false, persist: tx =>
            {
                tx.RoleBlob(s.Role.Id, "mounts", Encode(s, next));
                if (look is not null) tx.RoleBlob(s.Role.Id, "wardrobe", look.ToByteArray());
                tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/mount-unlock", new[] { (item.Entry, 1L) }, [], new { itemId = item.Entry, mountId = id, stateContinuationSha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encode(s, next))) }));
            }, committed: () => { s.Mounts = next; ArmExpiry(s); if (look is not null) _wardrobe.AdoptCommitted(s, look); });
            // A null debit means the item could not be taken.
            if (debit is null) error = (int)ErrorCode.BAG_ITEM_ID_NOT_EXIST;
            else
            {
                // Only a successful use resyncs mounts, the wardrobe (when the look changed) and
                // sends the unlock notice with the new end time.
                await PublishOwnedAsync(s);
                if (look is not null) await CharacterService.SyncAsync(s, 5034, s.Wardrobe.Clone());
                await s.SendGameAsync(Unlock, new PlayerMountUnLockNtf { RiderId = id, EndTime = expiry });
            }
        }
        return error;
    }

    internal void UseHeldVouchers(GameSession s)
    {
        // Only items in grid 0 count; the actual use is queued on the game loop.
        if (!s.Items.Any(i => i.Grid == 0 && IsAutoUsedVoucher(i.Entry))) return;
        _loop.PostOwned(s, () => UseHeldVouchersAsync(s), "UseHeldVouchers");
    }
    private async Task UseHeldVouchersAsync(GameSession s)
    {
        // Guids are copied to an array first because each use changes the item list.
        foreach (var guid in s.Items.Where(i => i.Grid == 0 && IsAutoUsedVoucher(i.Entry)).Select(i => i.Guid).ToArray())
            await _character.AutoUseItemAsync(s, guid);
    }
    /// <summary>
    /// A voucher needs QuickUse exactly [FastUseAuto, 0] and a single mount use effect of three
    /// values.
    /// </summary>
    private bool IsAutoUsedVoucher(int entry) =>
        ItemConfig.Get(_data, entry) is { QuickUse: [FastUseAuto, 0], UseEffect: { ValueKind: JsonValueKind.Array } effect } &&
        effect.GetArrayLength() == 1 && effect[0].ValueKind == JsonValueKind.Array && effect[0].GetArrayLength() == 3 &&
        GameData.Number(effect[0][0]) == (double)ItemConfig.UseEffectType.Mount;

    /// <summary>
    /// Rows for this appearance; part 0 means every part.
    /// </summary>
    private IEnumerable<JsonElement> Etchants(long mount, int part) =>
        _data.Table("AppearanceEtchConfig").Values.Where(r => GameData.Int(r, "_iAppearanceID") == mount &&
            (part == 0 || GameData.Int(r, "_iPart") == part));
    private void InitializeEtchants(DBMount mount)
    {
        // Only rows flagged _iDefault = 1 seed new plans; with none, the mount keeps its plans as
        // they are.
        var defaults = Etchants(mount.MountId, 0).Where(r => GameData.Int(r, "_iDefault") == 1).ToArray();
        if (defaults.Length == 0) return;
        // Fills each missing plan index below EtchantPlanMax (4 by default) and keeps existing
        // ones. Example: plans 0 and 2 present gives new plans 1 and 3.
        for (var plan = 0; plan < Param("EtchantPlanMax", 4); plan++)
        {
            if (mount.EtChantInfo.ContainsKey(plan)) continue;
            var info = new MountEtchant();
            foreach (var row in defaults) info.EtChantData[(int)GameData.Int(row, "_iPart")] = (int)GameData.Int(row, "_iID");
            mount.EtChantInfo[plan] = info;
        }
    }
    private int EtchantError(GameSession s, int mount, int plan, int part = 0)
    {
        var error = OwnedError(s, mount);
        if (error != 0) return error;
        // A career-leased mount passes OwnedError but has no owned entry to hold etchants.
        if (s.Mounts?.Mounts.ContainsKey(mount) != true) return (int)ErrorCode.NO_MOUNT;
        // The plan must lie in 0..EtchantPlanMax-1 and the mount must have etchant rows for the
        // part (any part when 0).
        return plan >= 0 && plan < Param("EtchantPlanMax", 4) && Etchants(mount, part).Any()
            ? 0 : (int)ErrorCode.MISS_PARA;
    }
    /// <summary>
    /// Key format for Previews, shared by refresh and save.
    /// </summary>
    private static string PreviewKey(int mount, int plan, int part) => $"{mount}:{plan}:{part}";
    public async Task RefreshEtchantAsync(GameSession s, MountEtchantRefreshReq req)
    {
        using var gate = await CharacterService.Lock(s);
        // Plan id 0 and part 0 are rejected here.
        var error = req.PlanId != 0 && req.Part > 0 ? EtchantError(s, (int)req.MountId, (int)req.PlanId, (int)req.Part) : (int)ErrorCode.MISS_PARA;
        var selected = 0;
        // Cost item and count come from PublicParamConfig, defaulting to item 2 and 1000.
        var cost = new[] { (elementId: Param("EtchantRefreshItemId", 2), value: (long)Param("EtchantRefreshItemCount", 1000)) };
        if (error == 0)
        {
            var rows = Etchants(req.MountId, (int)req.Part).Where(r => GameData.Int(r, "_iWeight") > 0).ToArray();
            // Weighted pick: weights 10 and 30 give a roll in [0, 40); a roll of 12 leaves 2 after
            // the first row and goes negative on the second, so the second wins. With no positive
            // weights the list is empty, the roll is 0 and selected stays 0.
            var roll = Random.Shared.NextInt64(rows.Sum(r => GameData.Int(r, "_iWeight")));
            foreach (var row in rows)
                if ((roll -= GameData.Int(row, "_iWeight")) < 0) { selected = (int)GameData.Int(row, "_iID"); break; }

            // The response and successful display cache are one persisted/exactly-once operation.
            var state = JsonSerializer.Deserialize<SavedState>(Encode(s))!;
            state.Previews[PreviewKey(req.MountId, (int)req.PlanId, (int)req.Part)] = selected;
            // The preview write and the cost debit share one transaction; the session state
            // changes only on commit.
            var debit = await _character.ExchangeLockedAsync(s, cost, [], persist: tx =>
            {
                tx.RoleBlob(s.Role.Id, "mounts", Encode(s, state: state));
                tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/mount-etchant-refresh", cost, [], new { req.MountId, part = req.Part, resultId = selected, stateContinuationSha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encode(s, state: state))) }));
            }, committed: () => s.MountState = state);
            // On a failed debit, the reported error is whatever the character service says is
            // short.
            if (debit is null) error = _character.ShortageOf(s, cost);
        }
        await s.SendGameAsync(EtchantRefresh, new MountEtchantRefreshResp { Result = error, CfgId = error == 0 ? selected : 0, Req = req });
    }

    public async Task SaveEtchantAsync(GameSession s, MountEtchantSaveReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var error = req.PlanId != 0 && req.Part > 0 ? EtchantError(s, (int)req.MountId, (int)req.PlanId, (int)req.Part) : (int)ErrorCode.MISS_PARA;
        var key = PreviewKey(req.MountId, (int)req.PlanId, (int)req.Part);
        // Saving requires a stored preview for this key whose id equals the requested CfgId.
        if (error == 0 && (!s.MountState.Previews.TryGetValue(key, out var cached) || cached != (int)req.CfgId)) error = (int)ErrorCode.MISS_PARA;
        if (error == 0)
        {
            var info = s.Mounts!.Clone();
            var state = CopyState(s);
            // Plans that are still missing are filled with defaults, or created empty when there
            // are no defaults, so the plan entry exists when the part is written.
            var mount = info.Mounts[req.MountId]; InitializeEtchants(mount); if (!mount.EtChantInfo.TryGetValue((int)req.PlanId, out var plan)) mount.EtChantInfo[(int)req.PlanId] = plan = new MountEtchant(); plan.EtChantData[(int)req.Part] = (int)req.CfgId;
            // The preview is consumed so the same roll can't be saved twice.
            state.Previews.Remove(key);
            await CommitAsync(s, info, state);
        }
        await s.SendGameAsync(EtchantSave, new MountEtchantSaveResp { Result = error });
    }

    public async Task SetEtchantPlanAsync(GameSession s, MountSetEtchantPlanReq req)
    {
        using var gate = await CharacterService.Lock(s);
        // Part 0 here only checks that the mount has etchant rows at all.
        var error = EtchantError(s, (int)req.MountId, (int)req.PlanId);
        if (error == 0)
        {
            // Sets the active plan; the plan contents are left as they are.
            var info = s.Mounts!.Clone(); info.Mounts[req.MountId].EtChantId = req.PlanId;
            await CommitAsync(s, info);
        }
        await s.SendGameAsync(EtchantPlan, new MountSetEtchantPlanResp { Result = error });
    }

    public async Task ClaimScoreAsync(GameSession s, PlayerGetMountScoreAwardReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var resp = new PlayerGetMountScoreAwardResp();
        // Score sums _iFashionScore from WardRobeConfig over permanently owned mounts; timed
        // mounts don't count.
        var score = s.Mounts!.Mounts.Values.Where(m => m.OverdueTimeMs == 0).Sum(
            m => _data.Row("WardRobeConfig", m.MountId) is { } w ? GameData.Int(w, "_iFashionScore") : 0);
        var goods = new List<(int item, int count)>();
        // Each index needs a config row, no earlier claim, and enough score; the first failure
        // stops the loop.
        foreach (var index in req.Index)
        {
            var config = _data.Table("MountsSpecialConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iSLev") == index);
            // FirstOrDefault yields a default element whose kind is Undefined when no row matches.
            if (config.ValueKind != JsonValueKind.Object) { resp.Result = (int)ErrorCode.MOUNT_SCORE_AWARD_NOT_EXIST; break; }
            if (s.MountState.Claimed.Contains(index)) { resp.Result = (int)ErrorCode.MALL_ALREADY_BUY; break; }
            if (GameData.Int(config, "_iSValue") > score) { resp.Result = (int)ErrorCode.MOUNT_NO_REACH_SCORE; break; }
            goods.AddRange(GameData.Pairs(config, "_kAward").Select(p => ((int)p.Key, (int)p.Value)));
        }
        // An empty or duplicated index list overrides any earlier result with MISS_PARA.
        if (req.Index.Count == 0 || req.Index.Distinct().Count() != req.Index.Count) resp.Result = (int)ErrorCode.MISS_PARA;
        if (resp.Result == 0)
        {
            var state = JsonSerializer.Deserialize<SavedState>(Encode(s))!;
            state.Claimed.UnionWith(req.Index);
            // Rewards and the updated claim set commit together; a null result is reported as a
            // full bag and nothing is claimed.
            var reward = await _character.ExchangeLockedAsync(s, [], goods, null, true, persist: tx =>
            {
                tx.RoleBlob(s.Role.Id, "mounts", Encode(s, state: state));
                tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/mount-score", [], goods, new { indexes = req.Index.ToArray(), stateContinuationSha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encode(s, state: state))) }));
            }, committed: () => s.MountState = state);
            if (reward is null) resp.Result = (int)ErrorCode.ITEM_BAG_FULL; else resp.Index.Add(req.Index);
        }
        await s.SendGameAsync(ScoreAward, resp);
    }

    public bool IsConfigured(int mount) => Config(mount) is not null;

    /// <summary>
    /// Adds the quest-ride blob to the caller's builder without touching the session; 0 clears the
    /// ride. The session itself is changed by ApplyQuestRideCore, and clients see it after
    /// PublishQuestRideAsync.
    /// </summary>
    public void PersistQuestRide(GameSession s, int mount, RoleItemPlanBuilder builder)
    {
        if (mount != 0 && !IsConfigured(mount)) throw new ArgumentException("Invalid configured quest mount", nameof(mount));
        var state = JsonSerializer.Deserialize<SavedState>(Encode(s))!;
        state.QuestMount = mount;
        builder.RoleBlob(s.Role.Id, "mounts", Encode(s, state: state));
    }
    public async Task PublishQuestRideAsync(GameSession s, int mount)
    {
        using var gate = await CharacterService.Lock(s);
        await ChangedAsync(s);
    }

    internal void ApplyQuestRideCore(GameSession s, OwnerContext context, int mount)
    {
        // Refuses a context that belongs to a different role before the session is changed.
        context.AssertRole(s.Role.Id);
        s.MountState.QuestMount = mount;
    }
}
