using System.Collections.Concurrent;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Google.Protobuf;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Guild MVP (docs/语言服务器-较易功能实现.md). Owns a GuildStore.State materialised from the durable
/// GuildRow on first demand, keeps it coherent with the other sessions, and orchestrates the
/// cross-service protocols — resurrection-by-guild-item (room from ServerRoomService, ground
/// corpses, Property), messengers (Social token), and group mail (Social durable inbox).
/// </summary>
public sealed partial class GuildService
{
    private static readonly int[] GuildCurrencies = { FundsItem, PrestigeItem, ActivityItem, ContributionItem };

    private static readonly WartimeToolType[] ToolTypes = { WartimeToolType.Firearm, WartimeToolType.Vehicle };

    /// <summary>Wartime tool assignment (严格按,位置管理). The requester must hold right 13; the slot
    /// must be for the requester's guild nature (GuildLogic NatureIndexInvalid).</summary>
    private async Task ToolAssignCoreAsync(GameSession s, GuildWartimeToolBelongOperReq req)
    {
        GuildStore.State? g = Own(s);
        long target = req.RoleGuildId;
        // Checks run in order and the first failure wins. A non-zero target must be a guild
        // member, and may not already hold some other tool slot, so one role holds at most one
        // tool; reassigning the target's own current slot passes.
        int result = g == null ? 6001
            : !HasRight(g, s.Role.Id, MachineRight) ? ErrNoPermission
            : !ValidSlot(req.ToolType, req.BagIndex) ? 82
            : target != 0 && !g.Members.ContainsKey(target) ? 454
            : target != 0 && target != Holder(g, req.ToolType, req.BagIndex)
              && ToolOf(g, target) != WartimeToolType.None ? 82 : 0;
        var rsp = new GuildWartimeToolBelongOperRsp { Result = result, ToolType = req.ToolType,
            BagIndex = req.BagIndex, RoleGuildId = target };
        // Read before the slot is rewritten, so the previous holder can still be told they lost
        // permission once the new holder is placed.
        long before = result == 0 ? Holder(g!, req.ToolType, req.BagIndex) : 0;
        // Nothing is saved or pushed on a rejected request or when the slot already belongs to the
        // target; the client still gets the response echoing the request.
        if (result != 0 || before == target) { await s.SendGameAsync(ToolAssign, rsp); return; }
        if (!g!.WartimeSlots.TryGetValue((int)req.ToolType, out var slots))
            g.WartimeSlots[(int)req.ToolType] = slots = new();
        // Target 0 clears the slot instead of storing a zero holder, so a missing key always means
        // an empty slot.
        if (target == 0) slots.Remove(req.BagIndex); else slots[req.BagIndex] = target;
        // The previous holder's mech leaves the field; its stocked item returns with it.
        bool stock = before != 0 && await TakeMachinesAsync(g, before);
        // Saved before any response or push, so every session sees the stored state.
        await SaveGuildAsync(g);
        await s.SendGameAsync(ToolAssign, rsp);
        await PushToolChangesAsync(g,
            new List<(WartimeToolType, int)> { (req.ToolType, req.BagIndex) });
        // Both the old and the new holder get a permission push; a zero or offline role is skipped
        // inside the push.
        await PushToolPermissionAsync(g, before);
        await PushToolPermissionAsync(g, target);
        // The store is pushed only when taking back the previous holder's machines returned a
        // stocked item.
        if (stock) await PushStoreAsync(g);
    }

    /// <summary>Wartime tool exchange: swap the two places the holders occupy (strict placement).</summary>
    private async Task ToolExchangeCoreAsync(GameSession s, GuildWartimeToolExchangeOperReq req)
    {
        GuildStore.State? g = Own(s);
        // A slot cannot be swapped with itself; both indices must be valid for the tool type.
        int result = g == null ? 6001
            : !HasRight(g, s.Role.Id, MachineRight) ? ErrNoPermission
            : !ValidSlot(req.ToolType, req.SrcBagIndex) || !ValidSlot(req.ToolType, req.TargetBagIndex)
              || req.SrcBagIndex == req.TargetBagIndex ? 82 : 0;
        var rsp = new GuildWartimeToolExchangeOperRsp { Result = result, ToolType = req.ToolType,
            SrcBagIndex = req.SrcBagIndex, TargetBagIndex = req.TargetBagIndex };
        long srcHolder = result == 0 ? Holder(g!, req.ToolType, req.SrcBagIndex) : 0;
        long target = result == 0 ? Holder(g!, req.ToolType, req.TargetBagIndex) : 0;
        // Two empty slots, or the same holder on both sides, change nothing, so only the response
        // is sent.
        if (result != 0 || srcHolder == target) { await s.SendGameAsync(ToolExchange, rsp); return; }
        if (!g!.WartimeSlots.TryGetValue((int)req.ToolType, out var slots))
            g.WartimeSlots[(int)req.ToolType] = slots = new();
        // Both holders are read before either write, so the swap needs no temporary value; an
        // empty side clears the other slot.
        Place(slots, req.SrcBagIndex, target);
        Place(slots, req.TargetBagIndex, srcHolder);
        await SaveGuildAsync(g);
        await s.SendGameAsync(ToolExchange, rsp);
        await PushToolChangesAsync(g, new List<(WartimeToolType, int)>
            { (req.ToolType, req.SrcBagIndex), (req.ToolType, req.TargetBagIndex) });
    }

    /// <summary>
    /// Role 0 removes the key, matching how assignment keeps empty slots absent from the map.
    /// </summary>
    private static void Place(Dictionary<int, long> slots, int index, long role)
    {
        if (role == 0) slots.Remove(index);
        else slots[index] = role;
    }

    /// <summary>Guild-side bookkeeping when a member leaves the guild: drop any held wartime slot.
    /// Returns the slots that changed so callers can fan out the info change.</summary>
    private static List<(WartimeToolType, int)> DropWartime(GuildStore.State g, long role)
    {
        var changed = new List<(WartimeToolType, int)>();
        foreach (var (type, slots) in g.WartimeSlots)
        {
            // ToArray copies the matching keys first, because removing entries while enumerating
            // the dictionary would throw.
            foreach (int index in slots.Where(p => p.Value == role).Select(p => p.Key).ToArray())
            {
                slots.Remove(index);
                // Invalid slots are still removed but not reported, so clients never get an index
                // outside the valid layout.
                if (ValidSlot((WartimeToolType)type, index))
                    changed.Add(((WartimeToolType)type, index));
            }
        }
        return changed;
    }

    /// <summary>Fan out a wartime tool info change to the whole guild (docs/protocol/guild.md §24).</summary>
    private async Task PushToolChangesAsync(GuildStore.State g, List<(WartimeToolType Type, int Index)> changed)
    {
        // An empty change list sends nothing.
        if (changed.Count == 0) return;
        var infos = changed.Select(c => new GuildWartimeToolBelongDetailInfo
        {
            ToolType = c.Type, BagIndex = c.Index,
            ToolBelongInfo = new GuildWartimeToolBelongInfo
            {
                RoleGuildId = Holder(g, c.Type, c.Index),
                RoleUsingToolId = MachineOf(Holder(g, c.Type, c.Index), c.Type)
            }
        });
        var ntf = new GuildWartimeToolBelongInfoChangeNtf();
        ntf.InfoList.AddRange(infos);
        foreach (GuildStore.Member m in g.Members.Values)
        {
            // Only online members are notified; offline members read the stored state later.
            GameSession? holder = Online(m.RoleId);
            if (holder != null) await holder.SendGameAsync(ToolChange, ntf);
        }
    }

    /// <summary>Tell a holder their firearm permission (0 = member has none).</summary>
    private async Task PushToolPermissionAsync(GuildStore.State g, long role)
    {
        if (role == 0 || Online(role) is not { } session) return;
        WartimeToolType type = ToolOf(g, role);
        await session.SendGameAsync(ToolPermission, new GuildWartimeToolRolePermissionNtf
        { ToolType = type, RoleUsingToolId = MachineOf(role, type) });
    }

    // ---- vehicle summoning (guild-weapon.md §2) ---------------------------------------------

    /// <summary>The NPC a vehicle/mech item summons — the binding is the item's use-skill config (config
    /// doc §5.1 "载具召唤") naming the logic and its NPC parameter. A bare Vehicle slot holder without
    /// such an item has nothing to summon.</summary>
    internal int VehicleNpc(int item)
    {
        SkillConfig? skill = UseSkill(item);
        // Returns 0 unless the use-skill runs the build logic with at least one parameter that
        // names an existing NPC.
        return skill is { ScriptLogic: BuildMechaScript, LogicData: { Length: >= 1 } d }
            && NPCConfig.Get(_data, d[0]) is { } ? (int)d[0] : 0;
    }

    /// <summary>The repair skill a guild repair item fires (config doc §5.6) — null when the item's
    /// use-skill is not a repair. The vehicle item uses the same binding with the build logic.</summary>
    internal long RepairSkill(int item)
        => UseSkill(item) is { ScriptLogic: RepairAreaScript } skill ? skill.Id : 0;

    private SkillConfig? UseSkill(int item)
    {
        // A non-positive id, a missing item, or a use effect that is not a JSON array yields no
        // skill.
        if (item <= 0 || ItemConfig.Get(_data, item)?.UseEffect
            is not { ValueKind: JsonValueKind.Array } effects) return null;
        // The first [effect, skillId] pair whose effect is the use-skill code and whose skill
        // exists wins; shorter or non-array entries are skipped.
        foreach (JsonElement effect in effects.EnumerateArray())
            if (effect.ValueKind == JsonValueKind.Array
                && effect.GetArrayLength() >= 2
                && GameData.Number(effect[0]) == UseSkillEffect
                && GameData.Number(effect[1]) is { } id
                && SkillConfig.Get(_data, (long)id) is { } skill)
                return skill;
        return null;
    }

    /// <summary>Consume a purchased vehicle/mech; the clicked item id selects the build NPC, or the
    /// repair skill for a repair item (guild-weapon.md §2–3).</summary>
    public Task VehicleUseAsync(GameSession s, GuildVehicleUseReq req) =>
        RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(),
            () => VehicleUseCoreAsync(s, req), false, false, false);

    private async Task VehicleUseCoreAsync(GameSession s, GuildVehicleUseReq req)
    {
        GuildStore.State? g = Own(s);
        int item = req.VehicleItem?.ItemId ?? 0;
        int npc = VehicleNpc(item);
        // An item that summons an NPC is never treated as a repair, even if it also qualifies as
        // one.
        long repair = npc == 0 ? RepairSkill(item) : 0;
        IWarMachineSite? site = WarMachines;
        // A mech only hatches inside a battle zone (the original's GroupWarIn gate, guild-weapon.md
        // §2; classrooms have no battles) and for a Vehicle slot holder; the stocked item is consumed
        // first and refunded when the spawn fails.
        int result = g == null ? 6001
            : WarSideOf?.Invoke(s) is not > 0 || site == null ? 28
            : npc == 0 && repair == 0 ? 82
            : ToolOf(g, s.Role.Id) != WartimeToolType.Vehicle ? ErrNoPermission : 0;
        if (result == 0)
        {
            // Stock refreshes the guild's wartime items before the count check; a missing item
            // counts as zero and gives 535.
            Stock(g!);
            if (g!.WartimeItems.GetValueOrDefault(item) <= 0) result = 535;
        }
        if (result != 0) { await s.SendGameAsync(VehicleUse, new GuildVehicleUseRsp { Result = result }); return; }
        // Decremented and saved before the spawn, so two concurrent uses cannot both take the last
        // item; each failure path below adds it back and saves again.
        g!.WartimeItems[item]--;
        await SaveGuildAsync(g);
        if (repair != 0) { await RepairUseAsync(s, g, item, repair, site!); return; }
        long uid = await site!.RaiseVehicleAsync(s, npc);
        if (uid == 0)
        {
            g.WartimeItems[item]++;
            await SaveGuildAsync(g);
            await s.SendGameAsync(VehicleUse, new GuildVehicleUseRsp { Result = 28 });
            return;
        }
        long role = s.Role.Id;
        // A role keeps one live vehicle, so a different earlier one is removed from the site.
        if (_vehicleOf.TryGetValue(role, out long old) && old != uid) await site.RemoveAsync(old);
        _vehicleOf[role] = uid;
        await s.SendGameAsync(VehicleUse, new GuildVehicleUseRsp());
        await PushStoreAsync(g);
        await PushToolPermissionAsync(g, role);
        // The holder's slots are re-broadcast so the guild sees the new machine id.
        await PushToolChangesAsync(g, SlotsOf(g, role).ToList());
    }

    /// <summary>Drop the guild repair zone for the caller (CS_ACTUIONMAP_CREATION): the kit is
    /// refunded when the server refuses the zone (no scene, out of range, ...).</summary>
    private async Task RepairUseAsync(GameSession s, GuildStore.State g, int item,
        long skill, IWarMachineSite site)
    {
        bool ok = await site.RaiseRepairZoneAsync(s, item, skill);
        // On refusal the repair kit is refunded, mirroring the vehicle spawn failure path, and the
        // caller gets result 28.
        if (!ok)
        {
            g.WartimeItems[item]++;
            await SaveGuildAsync(g);
            await s.SendGameAsync(VehicleUse, new GuildVehicleUseRsp { Result = 28 });
            return;
        }
        await s.SendGameAsync(VehicleUse, new GuildVehicleUseRsp());
        await PushStoreAsync(g);
    }

    /// <summary>The wartime tool the caller is nominated for, or None.</summary>
    internal WartimeToolType ToolOfRole(GameSession s) =>
        Own(s) is { } g ? ToolOf(g, s.Role.Id) : WartimeToolType.None;

    private sealed record Invitation(long GuildId, long Recipient, long Inviter, long ExpiresMs);

    internal sealed record LeagueHooks(Func<GameSession, uint, Task> MgrData,
        Func<GameSession, uint, Task> Info, Func<GameSession, uint, Task> GroupInfo);

    private sealed record Rally(long GuildId, long Caller, long Scene, MapPoint Point, long ExpiresMs);
}
