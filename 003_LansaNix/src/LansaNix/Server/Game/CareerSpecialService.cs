/*
 * Keeps a role's two special class item lease slots, a pendant slot and a mount slot, each holding
 * a CartRemouldTable row id or zero. Load parses the stored record, clears entries the role is no
 * longer entitled to and caches on the session the pendants the slots grant. Lease, cancel,
 * job-change reconciliation and the GM command each take the character lock, validate, clone the
 * record and commit the clone in a role transaction whose callback swaps the session state, then
 * publish the sync packet, a mount or stats refresh and any pendant change. Lease and cancel send
 * their response between commit and publish.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class CareerSpecialService
{
    /// <summary>
    /// Sync carries the whole record to the client; Lease and CancelLease are the response message
    /// ids.
    /// </summary>
    public const uint Sync = 5002, Lease = 32721, CancelLease = 32722;
    public const int ErrMissing = 1101, ErrLevel = 1102, ErrJob = 1103, ErrQuest = 1104, ErrSkill = 1105,
        ErrNotLeased = 1107, ErrCartNotEmpty = 1111;
    /// <summary>
    /// PendantType and MountType are the _iType values for the two slots, CartPack is the pack
    /// checked for cart contents, and BattleSlotKey is the MountIds key a leased mount occupies.
    /// </summary>
    private const int Function = 16, PendantType = 1, MountType = 2, CartSubType = 1, CartPack = 100, BattleSlotKey = 2;

    private readonly GameData data;
    private readonly CharacterService character;
    private readonly SkillService skills;
    private readonly FunctionService functions;
    private readonly MountService mounts;
    private readonly RoleStore roles;
    private readonly World world;
    private readonly GameLoop loop;

    public CareerSpecialService(GameData data, CharacterService character, SkillService skills,
        FunctionService functions, MountService mounts, RoleStore roles, World world, GameLoop loop)
    {
        this.data = data;
        this.character = character;
        this.skills = skills;
        this.functions = functions;
        this.mounts = mounts;
        this.roles = roles;
        this.world = world;
        this.loop = loop;
        // A job change re-checks entitlement, and a ride change re-sends the hide flag of the
        // mount-slot pendant.
        character.JobChanged.Add(ReconcileAsync);
        mounts.RideChanged.Add(RideChangedAsync);
    }

    /// <summary>
    /// The zero check keeps an empty mount slot from matching id 0.
    /// </summary>
    public static bool IsLeasedMount(GameSession s, long id) => id != 0 && s.CareerSpecial?.MountsSlot?.CartRemouldCfg == id;
    /// <summary>
    /// True when either slot holds a row whose _iSubType equals subType; empty slots are skipped.
    /// </summary>
    public static bool HoldsSubType(GameSession s, GameData data, long subType) =>
        s.CareerSpecial is { } b && new[] { b.PendantSlot?.CartRemouldCfg ?? 0, b.MountsSlot?.CartRemouldCfg ?? 0 }.Any(id =>
            id != 0 && data.Row("CartRemouldTable", id) is { } r && GameData.Int(r, "_iSubType") == subType);

    // The mount-slot pendant hides while its leased mount is being ridden.
    public static void PopulateEntity(GameSession s, EntityBase entity)
    {
        foreach (var pendant in s.CareerPendants) entity.PendantInfo[pendant] = Pendant(s, pendant);
    }
    private static PendantData Pendant(GameSession s, int pendant) => new()
    {
        PendantId = pendant, Piles = 1,
        IsHide = pendant == s.CareerMountPendant && MountService.Rider(s) == s.CareerSpecial?.MountsSlot?.CartRemouldCfg
    };

    /// <summary>
    /// Only the mount-slot pendant depends on riding, so nothing is sent when that slot grants no
    /// pendant.
    /// </summary>
    private Task RideChangedAsync(GameSession s) => s.CareerMountPendant == 0 ? Task.CompletedTask : PendantsAsync(s, s.CareerPendants);

    public void Load(GameSession s)
    {
        var bytes = roles.LoadCareerSpecial(s.Role.Id);
        // Missing or empty stored bytes start the role with an empty record.
        var info = bytes is { Length: > 0 } ? DBCareerSpecial.Parser.ParseFrom(bytes) : new DBCareerSpecial();
        // Both slots must exist before Repair and SetPendants read them.
        Shape(info);
        // The record is written back only when Repair cleared a slot.
        if (Repair(s, info)) roles.SaveCareerSpecial(s.Role.Id, info.ToByteArray());
        s.CareerSpecial = info;
        SetPendants(s, info);
    }

    public Task LoginAsync(GameSession s) => CharacterService.SyncAsync(s, Sync, s.CareerSpecial.Clone());
    private static void Shape(DBCareerSpecial info)
    {
        info.PendantSlot ??= new();
        info.MountsSlot ??= new();
    }

    private JsonElement? Row(long id) => id == 0 ? default : data.Row("CartRemouldTable", id);
    /// <summary>
    /// Yields zero when the id is zero, the row is missing, its _iPendantId is zero or
    /// PendantConfig has no such pendant.
    /// </summary>
    private int PendantOf(long id) => Row(id) is { } r && (int)GameData.Int(r, "_iPendantId") is { } p and not 0 &&
        data.Row("PendantConfig", p) is not null ? p : 0;

    private void SetPendants(GameSession s, DBCareerSpecial info)
    {
        s.CareerMountPendant = PendantOf(info.MountsSlot.CartRemouldCfg);
        // Zeros are dropped and duplicates merged: if both slots grant pendant 7 the list is [7];
        // with the pendant slot empty it holds only the mount pendant.
        s.CareerPendants = new[] { PendantOf(info.PendantSlot.CartRemouldCfg), s.CareerMountPendant }
            .Where(p => p != 0).Distinct().ToArray();
    }

    /// <summary>
    /// Checks run in order missing row, job, level, quest, skill, and the first failure is
    /// returned; a role with the wrong job and too low a level gets ErrJob. Zero means entitled.
    /// </summary>
    private int Entitlement(GameSession s, JsonElement? found)
    {
        if (found is not { } r) return ErrMissing;
        var p = s.Progress;
        if (!(r.TryGetProperty("_kProfessionID", out var careers) && careers.ValueKind == JsonValueKind.Array &&
              careers.EnumerateArray().Any(v => GameData.Number(v) == p.Career))) return ErrJob;
        if (p.Level < GameData.Int(r, "_iUnlockBaseLv")) return ErrLevel;
        var task = GameData.Int(r, "_iTaskId");
        if (task > 0 && !TaskService.IsDelivered(s, task)) return ErrQuest;
        var skill = GameData.Int(r, "_kUnlockSkillID");
        // A skill requirement fails both when its SkillConfig row is missing and when the role's
        // level in that skill is zero or less.
        return skill > 0 && (data.Row("SkillConfig", skill) is not { } sk
               || skills.Level(p, (int)GameData.Int(sk, "_iSkillID")) <= 0) ? ErrSkill : 0;
    }

    /// <summary>
    /// Clears a slot whose row is missing, no longer entitled, or of the other slot's type; returns
    /// whether anything changed.
    /// </summary>
    private bool Repair(GameSession s, DBCareerSpecial info)
    {
        var changed = false;
        // The null-forgiving Row access is reached only when Entitlement returned zero, which
        // requires the row to exist.
        if (info.PendantSlot.CartRemouldCfg != 0 && (Entitlement(s, Row(info.PendantSlot.CartRemouldCfg)) != 0 || GameData.Int(Row(info.PendantSlot.CartRemouldCfg)!.Value, "_iType") != PendantType))
        {
            info.PendantSlot.CartRemouldCfg = 0;
            changed = true;
        }
        if (info.MountsSlot.CartRemouldCfg != 0 && (Entitlement(s, Row(info.MountsSlot.CartRemouldCfg)) != 0 || GameData.Int(Row(info.MountsSlot.CartRemouldCfg)!.Value, "_iType") != MountType))
        {
            info.MountsSlot.CartRemouldCfg = 0;
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// The cart counts as non-empty when any item sits in CartPack at grid 0 with a positive stack.
    /// </summary>
    private static bool CartHasItems(GameSession s) => s.Items.Any(i => i.Grid == 0 && i.Pack == CartPack && i.Stack > 0);
    private bool IsCart(long id) => Row(id) is { } r && GameData.Int(r, "_iSubType") == CartSubType;

    public async Task LeaseAsync(GameSession s, LeaseCareerSpecialItemReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var id = req.CartRemouldCfgId;
        var type = Row(id) is { } r ? (int)GameData.Int(r, "_iType") : 0;
        // Code 28 when the record is not loaded, ErrMissing for an unknown row or a type other
        // than pendant or mount, 2057 when function 16 is closed, otherwise the entitlement
        // result.
        var code = s.CareerSpecial is null ? 28 : type is not (PendantType or MountType) || Row(id) is null ? ErrMissing
            : functions.IsOpen(s, Function) ? Entitlement(s, Row(id)) : 2057;
        var current = code != 0 || s.CareerSpecial is null ? 0 : type == PendantType ? s.CareerSpecial.PendantSlot.CartRemouldCfg : s.CareerSpecial.MountsSlot.CartRemouldCfg;
        // Swapping a cart for a non-cart is refused while the cart holds items; cart to cart, or
        // leasing into a slot not holding a cart, is not blocked here.
        if (code == 0 && current != id && IsCart(current) && !IsCart(id) && CartHasItems(s)) code = ErrCartNotEmpty;
        // Leasing the id already in the slot answers code 0 without a commit. The old pendant list
        // is kept so PublishAsync can detect a change.
        var changed = code == 0 && current != id; var shown = s.CareerPendants;
        if (changed)
        {
            var next = s.CareerSpecial!.Clone(); if (type == PendantType) next.PendantSlot.CartRemouldCfg = id; else next.MountsSlot.CartRemouldCfg = id;
            // A mount lease also writes the leased id into the battle slot, unridden.
            await CommitAsync(s, next, "lease", type == MountType ? BattleSlot(s, id, current) : null);
        }
        await s.SendGameAsync(Lease, new LeaseCareerSpecialItemRsp { ErrCode = code });
        if (changed) await PublishAsync(s, type == MountType, shown);
    }

    public async Task CancelAsync(GameSession s, CancelLeaseCareerSpecialItemReq req)
    {
        using var gate = await CharacterService.Lock(s);
        var id = req.CartRemouldCfgId;
        var type = Row(id) is { } r ? (int)GameData.Int(r, "_iType") : 0;
        // Current is zero for an unknown type, so such a request fails on ErrMissing before the
        // lease comparison matters.
        var current = s.CareerSpecial == null ? 0 : type == PendantType ? s.CareerSpecial.PendantSlot.CartRemouldCfg : type == MountType ? s.CareerSpecial.MountsSlot.CartRemouldCfg : 0;
        var code = s.CareerSpecial is null ? 28 : type is not (PendantType or MountType) || Row(id) is null ? ErrMissing
            : current != id ? ErrNotLeased : IsCart(id) && CartHasItems(s) ? ErrCartNotEmpty : 0;
        var shown = s.CareerPendants;
        if (code == 0)
        {
            var next = s.CareerSpecial!.Clone(); if (type == PendantType) next.PendantSlot.CartRemouldCfg = 0; else next.MountsSlot.CartRemouldCfg = 0;
            await CommitAsync(s, next, "cancel", type == MountType ? BattleSlot(s, 0, id) : null);
        }
        await s.SendGameAsync(CancelLease, new CancelLeaseCareerSpecialItemRsp { ErrCode = code });
        if (code == 0) await PublishAsync(s, type == MountType, shown);
    }

    /// <summary>
    /// Clearing (lease 0) changes the battle slot only when it still holds the previous lease and
    /// that id is not in the role's owned Mounts map; null means the mounts blob is left alone.
    /// </summary>
    private DBMountsInfo? BattleSlot(GameSession s, long lease, long previous)
    {
        if (s.Mounts is null) return null;
        var current = s.Mounts.MountIds.GetValueOrDefault(BattleSlotKey);
        if (lease == 0 && (current is null || current.MountId != previous || s.Mounts.Mounts.ContainsKey(previous))) return null;
        var next = s.Mounts.Clone();
        next.MountIds[BattleSlotKey] = new() { MountId = lease, IsRiding = false }; return next;
    }

    private async Task CommitAsync(GameSession s, DBCareerSpecial next, string action, DBMountsInfo? nextMounts)
    {
        // Record, optional mounts blob and economy entry go into one transaction.
        var plan = roles.NewTransaction(); plan.ItemDelta(s.Role.Id, s.Items, s.Items);
        plan.RoleBlob(s.Role.Id, "career_special", next.ToByteArray());
        if (nextMounts is not null) plan.RoleBlob(s.Role.Id, "mounts", mounts.EncodeBlob(s, nextMounts));
        plan.WithEconomy(character.FamilyEconomy(s, "cd13b/mount-career", [], [],
            new { action, pendant = next.PendantSlot.CartRemouldCfg, mount = next.MountsSlot.CartRemouldCfg,
                mounts = nextMounts is null ? null : Convert.ToHexString(SHA256.HashData(nextMounts.ToByteArray())) }));
        // Session fields change only inside the commit callback.
        await roles.CommitAsync(plan, "career-special/" + action, _ =>
        {
            s.CareerSpecial = next; SetPendants(s, next);
            if (nextMounts is not null) s.Mounts = nextMounts;
        });
    }

    private async Task PublishAsync(GameSession s, bool mountSlot, int[] shown)
    {
        // Sync first, then the mount publish for mount-slot changes or a stats refresh for
        // pendant-slot changes, then pendants, then state listeners.
        await LoginAsync(s);
        if (mountSlot) await mounts.PublishAsync(s);
        else await character.RefreshStatsAsync(s);
        // Pendant packets go out only when the granted pendant list differs from the one before
        // the change.
        if (!shown.SequenceEqual(s.CareerPendants)) await PendantsAsync(s, shown);
        foreach (var action in character.StateChanged) action(s);
    }

    private async Task PendantsAsync(GameSession s, int[] shown)
    {
        var packet = new PendantUpdate { EntityID = s.Role.Id };
        foreach (var p in s.CareerPendants) packet.PendantInfo[p] = Pendant(s, p);
        // Pendants no longer granted are sent hidden so clients drop them.
        foreach (var p in shown.Except(s.CareerPendants)) packet.PendantInfo[p] = new PendantData { PendantId = p, Piles = 1, IsHide = true };
        // The owner always receives the packet; viewers receive it only while presentation is
        // allowed.
        await s.SendGameAsync(31015u, packet);
        if (!s.Owners.AllowsPresentation(s)) return;
        foreach (var other in world.Viewers(s))
        {
            if (!s.Owners.AllowsPresentation(s)) break;
            await other.SendGameAsync(31015u, packet);
        }
    }

    /// <summary>
    /// Reconciliation always runs on the game loop, posting itself there when called from
    /// elsewhere.
    /// </summary>
    public Task ReconcileAsync(GameSession s) => loop.IsOnLoop ? ReconcileCoreAsync(s) : loop.InvokeAsync(() => ReconcileCoreAsync(s));

    private async Task ReconcileCoreAsync(GameSession s)
    {
        if (s.CareerSpecial is null || s.Role is null) return;
        using var gate = await CharacterService.Lock(s);
        // Rechecked after the lock because the record may have been cleared while waiting.
        if (s.CareerSpecial is null) return;
        var next = s.CareerSpecial.Clone(); var previous = next.MountsSlot.CartRemouldCfg;
        if (!Repair(s, next)) return;
        // Only a cleared mount slot touches the battle slot and triggers the mount publish.
        var mountSlot = previous != next.MountsSlot.CartRemouldCfg;
        var shown = s.CareerPendants; await CommitAsync(s, next, "repair", mountSlot ? BattleSlot(s, 0, previous) : null);
        await PublishAsync(s, mountSlot, shown);
    }

    /// <summary>
    /// Returns readable text instead of an error code and skips the function-open check. Re-leasing
    /// the current mount with ride set proceeds, so it can start riding.
    /// </summary>
    internal async Task<string> GmLeaseAsync(GameSession s, long id, bool mount, bool ride)
    {
        using var gate = await CharacterService.Lock(s); var type = mount ? MountType : PendantType;
        if (s.CareerSpecial is null) return "Special Class Items are not loaded for this role.";
        // Uses the typed config row to validate the type and to fill in the failure messages
        // below.
        if (LansaNix.Server.Data.Config.CartRemouldTable.Get(data, id) is not { } configured || configured.Type != type)
            return $"{id} is not a Special Class Item {(mount ? "mount" : "pendant")} (CartRemouldTable _iType {type}).";
        var code = Entitlement(s, Row(id));
        if (code != 0) return $"{id} cannot be leased: " + code switch
        {
            ErrJob => $"not for job {s.Progress.Career}", ErrLevel => $"needs base level {configured.UnlockBaseLv}",
            ErrQuest => $"needs quest {configured.TaskId}", ErrSkill => $"needs skill {configured.UnlockSkillId}",
            _ => $"error {code}"
        } + ".";
        var current = mount ? s.CareerSpecial.MountsSlot.CartRemouldCfg : s.CareerSpecial.PendantSlot.CartRemouldCfg;
        // The same mount id with ride set falls through, so an already leased mount can still be
        // switched to riding.
        if (current == id && (!mount || !ride)) return $"{id} is already leased.";
        if (current != id && IsCart(current) && !IsCart(id) && CartHasItems(s)) return $"{id} cannot replace the cart: the cart is not empty.";
        var next = s.CareerSpecial.Clone();
        if (mount) next.MountsSlot.CartRemouldCfg = id; else next.PendantSlot.CartRemouldCfg = id;
        var nextMounts = mount ? BattleSlot(s, id, current) : null;
        // Marks only the battle-slot entry holding this id as ridden and sets every other entry to
        // not riding.
        if (ride && nextMounts is not null) foreach (var (slot, info) in nextMounts.MountIds) info.IsRiding = slot == BattleSlotKey && info.MountId == id;
        var shown = s.CareerPendants; await CommitAsync(s, next, "gm-lease", nextMounts); await PublishAsync(s, mount, shown);
        return $"Leased {(mount ? "mount" : "pendant")} {id}" + (ride && nextMounts is not null ? ", riding." : ".");
    }
}
