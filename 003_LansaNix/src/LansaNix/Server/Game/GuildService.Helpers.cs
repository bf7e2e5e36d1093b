/*
 * Runs a guild's founding-stage helper flow and its wartime stockpile and tools. The helper flow
 * lists, approves or rejects helper applications and invites one player through a short-lived
 * token; the wartime part covers cannon prepays and per-role tool slots with the machines placed
 * in the world. Each public entry passes the session, a list of guild ids, a list of role ids and
 * a private core to RunGuildAsync. Each core reads the caller's guild with Own, turns a chain of
 * checks into one result code, changes guild state and answers the session. The stock is copied
 * from configuration at the first prepay, and items then move between WartimeItems and
 * WartimePrepay one unit at a time. Machine holdings in _cannonOf, _vehicleOf and _building are
 * shared by MachineGoneAsync, MachineOf and TakeMachinesAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using static LansaNix.Server.Accounts.GuildStore;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Only the founder of a guild that is still founding gets entries, oldest ApplyTime first;
    /// anyone else gets an empty list rather than an error code.
    /// </summary>
    private Task PullHelperApplyCoreAsync(GameSession s)
    {
        PullCreateHelperApplyRes res = new();
        State? g = Own(s);
        if (g is not null && IsFounder(g, s.Role.Id) && Founding(g))
        {
            res.CreateHelperApplyData.AddRange(
                LiveResponses(g).OrderBy(a => a.ApplyTime).Select(a =>
                    HelperInfo(a.RoleId, a.Name, a.Level, a.Career, a.ApplyTime)));
        }
        return s.SendGameAsync(PullHelperApply, res);
    }

    /// <summary>
    /// With no ids named, the role list falls back to every pending applicant of the caller's
    /// guild, matching what the core will process; with no guild it is empty.
    /// </summary>
    public Task HelperApplyOpeAsync(GameSession s, CreateHelperApplyOpeReq req)
        => RunGuildAsync(s, [], req.PlayerIDList.Count > 0
            ? req.PlayerIDList
            : (Own(s)?.HelperApplies.Keys.ToArray() ?? []),
            () => HelperApplyOpeCoreAsync(s, req));

    private async Task HelperApplyOpeCoreAsync(GameSession s, CreateHelperApplyOpeReq req)
    {
        State? g = Own(s);
        CreateHelperApplyOpeRes res = new() { Agree = req.Agree, IsBatch = req.IsBatch };
        // Checks run in order: the guild exists, the caller is its founder, it is still founding;
        // the first failure sets the code.
        res.Result = g is null ? 462
            : (!IsFounder(g, s.Role.Id) ? ErrNoPermission
            : (!Founding(g) ? ErrNotResponding : 0));
        if (res.Result == 0)
        {
            // Distinct keeps an id listed twice from being handled twice; the spread copies the
            // keys so the loop can remove entries from HelperApplies while walking them.
            IEnumerable<long> pending = req.PlayerIDList.Count > 0
                ? req.PlayerIDList.Distinct() : [.. g!.HelperApplies.Keys];
            List<long> applicants = pending
                .Where(g!.HelperApplies.ContainsKey).ToList();
            // None of the named ids has a pending application; the save and red-dot push below
            // still run.
            if (applicants.Count == 0)
                res.Result = 482;

            foreach (long id in applicants)
            {
                if (!g!.HelperApplies.ContainsKey(id))
                    continue;
                // Short-circuiting means AdmitHelperAsync runs only for an agreement where the
                // applicant has no guild and the member count is under ResponderLimit; an admitted
                // id skips the Remove below.
                bool ok = req.Agree && _store.ForRole(id) is null
                    && g.Members.Count < ResponderLimit
                    && await AdmitHelperAsync(g, id);
                if (ok)
                {
                    res.PlayerIDList.Add(id);
                    continue;
                }
                // Only the first applicant already in another guild sets this code, and only while
                // no other code is set. Example: agreeing to A and B where B joined elsewhere
                // admits A, drops B, and returns ErrRespondedElsewhere with A in PlayerIDList.
                if (req.Agree && res.Result == 0
                    && _store.ForRole(id) is not null)
                    res.Result = ErrRespondedElsewhere;
                // Every application not admitted is dropped; on rejection the id is echoed back so
                // the response lists what was removed.
                g!.HelperApplies.Remove(id);
                if (!req.Agree)
                    res.PlayerIDList.Add(id);
            }
            // The guild is persisted only when its Status is 1; the red dot is pushed either way.
            if (g!.Status == 1)
                await SaveGuildAsync(g);
            await PushRedDotAsync(g);
        }
        await s.SendGameAsync(HelperApplyOpe, res);
    }

    public Task InviteHelperTokenAsync(GameSession s, InviteCreateHelperTokenReq req)
        => RunGuildAsync(s, [], [req.InvitePlayerId], () => InviteHelperTokenCoreAsync(s, req));

    private async Task InviteHelperTokenCoreAsync(GameSession s, InviteCreateHelperTokenReq req)
    {
        State? g = Own(s);
        GameSession? target = Online(req.InvitePlayerId);
        long now = NowMs();
        // The first failing check sets the code; the target must be online with a role. The last
        // check allows one unexpired invitation per guild and recipient, so a second invite waits
        // until the first one's ExpiresMs passes.
        int code = g is null ? 462
            : !IsFounder(g, s.Role.Id) ? ErrNoPermission
            : !Founding(g) ? ErrNotResponding
            : g.Members.Count >= ResponderLimit ? ErrResponderListFull
            : target?.Role is null ? 1224
            : _store.ForRole(target.Role.Id) is not null ? 463
            : target.Progress.Level < g.JoinLevelLimit ? 10008
            : _helperInvites.Values.Any(i => i.GuildId == g.Id
                && i.Recipient == target.Role.Id && i.ExpiresMs > now) ? ErrInviteAgainLater : 0;

        long token = 0;
        if (code == 0)
        {
            // Expired invitations are purged before adding one; ToArray takes the keys first so
            // removal does not disturb the enumeration.
            foreach (long stale in _helperInvites
                .Where(i => i.Value.ExpiresMs <= now).Select(i => i.Key).ToArray())
                _helperInvites.Remove(stale);
            // Tokens count up from _nextToken, so the first is 1; a failed invite answers with
            // token 0.
            token = ++_nextToken;
            // Expiry uses the first value of the GuildResponseInviteTime setting in seconds,
            // defaulting to 30, giving now + 30000 ms.
            _helperInvites[token] = new HelperInvitation(
                g!.Id, target!.Role!.Id, s.Role.Id,
                now + Setting("GuildResponseInviteTime", 30)[0] * 1000L);
            await target.SendGameAsync(InviteHelperNotify, new InviteCreateHelperNotify
            {
                Token = token, PlayerId = s.Role.Id, GuildId = g.Id,
                HelperCount = g.Members.Count, GuildName = g.Name
            });
        }
        await s.SendGameAsync(InviteHelperToken, new InviteCreateHelperTokenRes
        {
            Token = token, Result = code
        });
    }

    public Task InviteHelperOpeAsync(GameSession s, InviteCreateHelperOpeReq req)
    {
        // The invitation's guild id is looked up here only to pass it to RunGuildAsync; an unknown
        // token passes an empty list, and the core looks the token up again.
        HelperInvitation? invitation = _helperInvites.GetValueOrDefault(req.Token);
        return RunGuildAsync(
            s,
            invitation is null ? [] : [invitation.GuildId],
            [],
            () => InviteHelperOpeCoreAsync(s, req));
    }

    private async Task InviteHelperOpeCoreAsync(GameSession s, InviteCreateHelperOpeReq req)
    {
        HelperInvitation? inv = _helperInvites.GetValueOrDefault(req.Token);
        // Only the invited role may answer; an invitation whose ExpiresMs equals the current time
        // still counts as live here.
        int code = s.Role is null || inv is null || inv.Recipient != s.Role.Id
            ? ErrInvitationInvalid
            : inv.ExpiresMs < NowMs() ? ErrResponseInviteExpired : 0;
        if (code == 0)
        {
            // The token is consumed whether the answer is agree or reject, so it cannot be
            // answered twice; a rejection returns code 0.
            _helperInvites.Remove(req.Token);
            if (req.Agree)
            {
                State? g = _store.Get(inv!.GuildId);
                // The guild is fetched fresh by id, so founding state, capacity, the caller's own
                // guild and level are checked again at the moment of acceptance.
                code = g is null || !Founding(g) ? ErrNotResponding
                    : g.Members.Count >= ResponderLimit ? ErrResponderListFull
                    : Own(s) is not null ? 463
                    : s.Progress.Level < g.JoinLevelLimit ? 10008
                    : await AdmitHelperAsync(g, s.Role.Id) ? 0
                    : 463;
            }
        }
        await s.SendGameAsync(InviteHelperOpe, new InviteCreateHelperOpeRes { Result = code });
    }

    /// <summary>The war side of a session; positive while it is on one.</summary>
    public Func<GameSession, int>? WarSideOf { get; set; }

    /// <summary>The attack-city machine store that removes placed machines.</summary>
    public IWarMachineSite? WarMachines { get; set; }

    /// <summary>
    /// A placed machine is gone with the world — slain or torn down. The
    /// holder's record is freed and the guild is told.
    /// </summary>
    internal async Task MachineGoneAsync(long role, long machine)
    {
        // The non-short-circuit | tries both maps, and each removes only an exact role-and-machine
        // pair, so a stale machine id leaves a newer holding untouched. The method returns when
        // neither map matched or the role has no guild.
        if (!(_cannonOf.TryRemove(new KeyValuePair<long, long>(role, machine))
                | _vehicleOf.TryRemove(new KeyValuePair<long, long>(role, machine)))
            || _store.ForRole(role) is not { } owner)
            return;
        // There is no session here, so null is passed.
        await RunGuildAsync(null, [owner.Id], [], async () =>
        {
            State? g = _store.Get(owner.Id);
            // The role may have left the guild before this delegate runs; then nothing is pushed.
            if (g is null || !g.Members.ContainsKey(role))
                return;
            await PushToolPermissionAsync(g, role);
            await PushToolChangesAsync(g, SlotsOf(g, role).ToList());
        });
    }

    /// <summary>A machine this role holds that the world still remembers; 0 otherwise.</summary>
    private long MachineOf(long role, WartimeToolType type) => type switch
    {
        WartimeToolType.Firearm => _cannonOf.TryGetValue(role, out long c)
            && (WarMachines?.Standing(c) ?? false) ? c : 0,
        WartimeToolType.Vehicle => _vehicleOf.TryGetValue(role, out long v)
            && (WarMachines?.Standing(v) ?? false) ? v : 0,
        _ => 0
    };

    /// <summary>Reclaims a holder's machine (store + world); false if they had none in the store.</summary>
    private async Task<bool> TakeMachinesAsync(State g, long role)
    {
        // The pending prepay goes back first; the result is true if either it or an unfinished
        // build returned an item.
        bool stock = ReturnPrepay(g, role);
        IWarMachineSite? site = WarMachines;
        if (_building.TryRemove(role, out var build))
        {
            // The build entry's second element is the item counted back into the pile, one unit.
            g.WartimeItems[build.Item2] = g.WartimeItems.GetValueOrDefault(build.Item2) + 1;
            stock = true;
            // For an online holder, BuildStateAsync with null is sent for the removed build.
            if (site is not null && Online(role) is { } holder)
                await site.BuildStateAsync(holder, null);
        }
        // Placed machines are dropped from the maps and removed from the world, but no item goes
        // back to the pile for them, so they do not affect the result.
        if (_cannonOf.TryRemove(role, out long machine) && site is not null)
            await site.RemoveAsync(machine);
        if (_vehicleOf.TryRemove(role, out long vehicle) && site is not null)
            await site.RemoveAsync(vehicle);
        return stock;
    }

    /// <summary>
    /// Only firearms and vehicles have slots, ten each; for any other type ValidSlot rejects every
    /// index.
    /// </summary>
    private static int SlotCount(WartimeToolType type)
        => type is WartimeToolType.Firearm or WartimeToolType.Vehicle ? 10 : 0;
    private static bool ValidSlot(WartimeToolType type, int index)
        => index >= 1 && index <= SlotCount(type);
    /// <summary>
    /// Returns 0 for an empty slot or a holder who is no longer a member.
    /// </summary>
    private static long Holder(State g, WartimeToolType type, int index)
        => g.WartimeSlots.TryGetValue((int)type, out Dictionary<int, long>? s)
            && s.TryGetValue(index, out long role) && g.Members.ContainsKey(role)
            ? role : 0;
    /// <summary>
    /// Returns the first type in ToolTypes with a valid slot holding the role; when none does,
    /// Array.Find yields the enum's default value.
    /// </summary>
    internal static WartimeToolType ToolOf(State g, long role)
        => role != 0 && g.Members.ContainsKey(role)
            ? Array.Find(ToolTypes, type => g.WartimeSlots.TryGetValue((int)type, out var s)
                && s.Any(p => p.Value == role && ValidSlot(type, p.Key)))
            : WartimeToolType.None;

    /// <summary>Opening stock by item id: SiegeInitItemList's [item, count] rows.</summary>
    internal IReadOnlyDictionary<int, int> WartimeStock(State g)
    {
        // Once stocked, the live counts come back; before that, a fresh preview is built from
        // configuration and not stored.
        if (g.WartimeStocked)
            return g.WartimeItems;
        SortedDictionary<int, int> opening = [];
        // Rows must be two-element arrays with a positive count; repeated ids add up, so
        // [[7,2],[7,3]] yields 5 of item 7.
        if (_data.Table("PublicParamConfig").TryGetValue("SiegeInitItemList", out JsonElement list)
            && list.ValueKind == JsonValueKind.Array)
            foreach (JsonElement row in list.EnumerateArray())
                if (row.ValueKind == JsonValueKind.Array && row.GetArrayLength() == 2
                    && GameData.Number(row[0]) is { } id && GameData.Number(row[1]) is { } n && n > 0)
                    opening[(int)id] = opening.GetValueOrDefault((int)id) + (int)n;
        return opening;
    }

    /// <summary>A stockpile item's GVGCannonConfig row; null when it is not a gun.</summary>
    private JsonElement? CannonRow(int item) => item <= 0 ? null : _data
        .Table(nameof(GVGCannonConfig)).Values.Where(r => new GVGCannonConfig(r).ItemId == item)
        .Select(r => new JsonElement?(r))
        .FirstOrDefault();

    private bool IsCannonItem(int item) => CannonRow(item) is not null;

    /// <summary>Stocks the opening inventory once, count for count and no more.</summary>
    private void Stock(State g)
    {
        // This guard makes stocking one-time; afterwards counts change only through prepays and
        // returns.
        if (g.WartimeStocked)
            return;
        g.WartimeItems = new Dictionary<int, int>(WartimeStock(g));
        g.WartimeStocked = true;
    }

    /// <summary>Gives a pending prepay back to the pile; false if there was none.</summary>
    private static bool ReturnPrepay(State g, long role)
    {
        // The prepaid item comes back as one unit; a role with no prepay changes nothing.
        if (!g.WartimePrepay.Remove(role, out int item))
            return false;
        g.WartimeItems[item] = g.WartimeItems.GetValueOrDefault(item) + 1;
        return true;
    }

    /// <summary>
    /// One notification is built and sent to every member who is online.
    /// </summary>
    private async Task PushStoreAsync(State g)
    {
        GuildWartimeStoreItemNtf ntf = StoreOf(g);
        foreach (Member holder in g.Members.Values)
            if (Online(holder.RoleId) is { } seat)
                await seat.SendGameAsync(WartimeStore, ntf);
    }

    public Task PrepayAsync(GameSession s, GuildWartimeStorePrepayReq req)
        => RunGuildAsync(s, [], [], () => PrepayCoreAsync(s, req));

    public Task CancelPrepayAsync(GameSession s)
        => RunGuildAsync(s, [], [], () => CancelPrepayCoreAsync(s));

    private async Task PrepayCoreAsync(GameSession s, GuildWartimeStorePrepayReq req)
    {
        State? g = Own(s);
        int item = req.Item?.ItemId ?? 0;
        // Checks in order: the guild exists, the caller is on a war side, the item has a
        // GVGCannonConfig row, and the caller holds a firearm slot.
        int code = g is null ? 6001
            : WarSideOf?.Invoke(s) is not > 0 ? 28
            : !IsCannonItem(item) ? 82
            : ToolOf(g, s.Role.Id) != WartimeToolType.Firearm ? ErrNoPermission : 0;
        if (code == 0)
        {
            Stock(g!);
            long role = s.Role.Id;
            // The caller's own prepay of the same item counts as held. Example: pile 0 with X
            // prepaid gives held 1; the return makes the pile 1, then it drops back to 0 and X
            // stays prepaid.
            int held = g!.WartimeItems.GetValueOrDefault(item)
                + (g.WartimePrepay.GetValueOrDefault(role) == item ? 1 : 0);
            if (held <= 0)
                code = 535;
            else
            {
                // Any earlier prepay, even of another item, goes back first, so a role holds at
                // most one prepaid item.
                ReturnPrepay(g, role);
                g.WartimeItems[item]--;
                g.WartimePrepay[role] = item;
            }
        }
        // On failure nothing is saved or broadcast.
        if (code != 0)
        {
            await s.SendGameAsync(Prepay, new GuildWartimeStorePrepayResp { Result = code });
            return;
        }
        await SaveGuildAsync(g!);
        await s.SendGameAsync(Prepay, new GuildWartimeStorePrepayResp
        {
            PrepayItem = new GuildWartimeItem { ItemId = item, ItemCount = 1 }
        });
        await PushStoreAsync(g!);
    }

    private async Task CancelPrepayCoreAsync(GameSession s)
    {
        State? g = Own(s);
        if (g is null)
        {
            await s.SendGameAsync(CancelPrepay, new GuildWartimeStoreItemCancelUseResp
            {
                Result = 6001
            });
            return;
        }
        // Read before ReturnPrepay removes it; 0 when nothing is prepaid.
        int item = g.WartimePrepay.GetValueOrDefault(s.Role.Id);
        if (!ReturnPrepay(g, s.Role.Id))
        {
            // With nothing prepaid, the reply is empty with a default result, and there is no save
            // or broadcast.
            await s.SendGameAsync(CancelPrepay, new GuildWartimeStoreItemCancelUseResp());
            return;
        }
        await SaveGuildAsync(g);
        await s.SendGameAsync(CancelPrepay, new GuildWartimeStoreItemCancelUseResp
        {
            Item = new GuildWartimeItem { ItemId = item, ItemCount = 1 }
        });
        await PushStoreAsync(g);
    }

    public Task BuildCannonAsync(GameSession s, GuildAttackCityBuildReq req)
        => RunGuildAsync(s, [], [], () => HandleBuildCannonAsync(s, req));

    /// <summary>
    /// Slot keys are cast to the tool type, and indexes outside 1 to SlotCount are skipped.
    /// </summary>
    private static IEnumerable<(WartimeToolType Type, int Slot)> SlotsOf(State g, long role)
        => g.WartimeSlots.SelectMany(p => p.Value.Where(slot => slot.Value == role
            && ValidSlot((WartimeToolType)p.Key, slot.Key))
            .Select(slot => ((WartimeToolType)p.Key, slot.Key)));

    private GuildWartimeStoreItemNtf StoreOf(State? g)
    {
        GuildWartimeStoreItemNtf ntf = new();
        // Uses WartimeStock, so an unstocked guild shows its opening stock; zero counts are left
        // out and items are sorted by id.
        if (g is not null)
            ntf.WartimeItems.AddRange(WartimeStock(g).Where(p => p.Value > 0)
                .OrderBy(p => p.Key)
                .Select(p => new GuildWartimeItem { ItemId = p.Key, ItemCount = p.Value }));
        return ntf;
    }

    private GetGuildWartimeToolBelongListRsp ToolListOf(State g)
    {
        GetGuildWartimeToolBelongListRsp rsp = new();
        foreach (WartimeToolType type in ToolTypes)
        {
            GuildWartimeItemPermissionClient item = new() { ToolType = type };
            // Every slot from 1 to SlotCount is listed, empty ones with role 0.
            for (int slot = 1; slot <= SlotCount(type); slot++)
            {
                long role = Holder(g, type, slot);
                item.InfoList.Add(new GuildWartimeToolBelongInfo
                {
                    RoleGuildId = role,
                    RoleUsingToolId = MachineOf(role, type)
                });
            }
            rsp.ItemPermissionAllData.Add(item);
        }
        return rsp;
    }

    private async Task SendWartimeAsync(GameSession s, State g)
    {
        await s.SendGameAsync(WartimeStore, StoreOf(g));
        // The tool permission goes out only when the role holds a slot.
        if (s.Role is not null && ToolOf(g, s.Role.Id) is var tool and not WartimeToolType.None)
            await s.SendGameAsync(ToolPermission, new GuildWartimeToolRolePermissionNtf
            {
                ToolType = tool,
                RoleUsingToolId = MachineOf(s.Role.Id, tool)
            });
    }

    /// <summary>
    /// Sending empty messages resets the client's stock and tool permission.
    /// </summary>
    private static async Task ClearWartimeAsync(GameSession s)
    {
        await s.SendGameAsync(WartimeStore, new GuildWartimeStoreItemNtf());
        await s.SendGameAsync(ToolPermission, new GuildWartimeToolRolePermissionNtf());
    }

    public Task ToolListAsync(GameSession s)
        => RunGuildAsync(s, [], [], () => ToolListCoreAsync(s));

    public Task ToolAssignAsync(GameSession s, GuildWartimeToolBelongOperReq req)
        => RunGuildAsync(s, [], [], () => ToolAssignCoreAsync(s, req));

    public Task ToolExchangeAsync(GameSession s, GuildWartimeToolExchangeOperReq req)
        => RunGuildAsync(s, [], [], () => ToolExchangeCoreAsync(s, req));

    /// <summary>
    /// A caller with no guild gets result 6001 instead of a list.
    /// </summary>
    private Task ToolListCoreAsync(GameSession s) => s.SendGameAsync(32284,
        Own(s) is { } g ? ToolListOf(g) : new GetGuildWartimeToolBelongListRsp { Result = 6001 });
}
