/*
 * Handles two jobs for the guild service. Expired market stalls hand their remaining count back to
 * their guild's materials, up to a cap. Guild merges move through several steps: an invite is
 * stored on the receiving guild, the receiver accepts, declines or cancels it, and the absorbed
 * side picks which members come along. Accepting pairs both guilds through the same four fields
 * (PendingMergeGuildId, MergeAbsorbs, MergeAtSec, MergeMemberIds), and those fields shape later
 * detail, member and invite replies. Each public entry point runs its core handler through
 * RunGuildAsync.
 */
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    private async Task ExpireMarketAsync(GuildStore.MarketState market, HashSet<string> expiredIds, Ownership.OwnerNotices notices)
    {
        // ToArray takes a snapshot, so removing stalls from market.Stalls inside the loop does not
        // disturb the enumeration.
        var entries = market.Stalls.Where(stall => expiredIds.Contains(stall.Id))
            .Select(stall => (stall, guild: _store.Get(stall.GuildId))).ToArray();
        // With nothing expired the method returns before any save or capture.
        if (entries.Length == 0) return;
        var guilds = new Dictionary<long, GuildStore.State>();
        // The economy context built here is passed to every MarketDiscard call and to the final
        // save.
        var c = MarketEconomy(null, "expire", (expiredIds.Order().ToArray(), Setting("GuildMaterialsMax", [1_000_000])[0]));
        foreach (var (f, g) in entries)
        {
            // A stall whose guild no longer exists is moved to RecoveryStalls, and no guild state
            // is touched.
            if (g is null) { market.RecoveryStalls.Add(f); market.Stalls.Remove(f); continue; }
            // Several stalls of one guild add to the first state kept for that guild id, so each
            // guild is saved once with the combined total.
            if (!guilds.TryGetValue(g.Id, out var s)) guilds.Add(g.Id, s = g);
            long before = s.Materials;
            // checked throws on long overflow, and the sum is clamped to the cap. Example:
            // Materials 999,000 plus 5,000 remaining with cap 1,000,000 gives 1,000,000.
            s.Materials = Math.Min(Setting("GuildMaterialsMax", [1_000_000])[0], checked(s.Materials + f.RemainCount));
            // Discards whatever the cap cut off: in the example, 999,000 + 5,000 - 1,000,000 =
            // 4,000.
            MarketDiscard(c, checked(before + f.RemainCount - s.Materials));
            market.Stalls.Remove(f);
        }
        // Resources are captured for notices only when the market save reports success.
        if (await _store.SaveMarketAsync(market, guilds.Values, c))
            CaptureMarketResources(notices, [.. guilds.Values]);
    }

    // ===================================================== [Union] guild merge

    private long MergeLapseSec => Setting("GuildMergeLapseTimeLimit", [24])[0] * 3600;
    /// <summary>
    /// Caps both a guild's outgoing invites and a target's incoming live invites.
    /// </summary>
    private long MergeListLimit => Setting("GuildMergeListNumLimit", [5])[0];
    /// <summary>
    /// A guild counts as cooling while the current time is before its stored cooldown end.
    /// </summary>
    private bool MergeCooling(GuildStore.State g) => NowSec() < g.MergeCooldownSec;

    /// Invites from a guild that still exists and has not gone stale.
    private List<GuildStore.MergeInvite> LiveInvites(GuildStore.State g)
        => g.MergeInvites.Where(i => NowSec() - i.RecvSec < MergeLapseSec && _store.Get(i.From) is not null).ToList();

    /// <summary>
    /// Outgoing invites are not stored on the sender, so this scans every guild for live invites
    /// from g.
    /// </summary>
    private IEnumerable<GuildStore.State> InvitedBy(GuildStore.State g) => _store.List()
        .Where(o => o.Id != g.Id && LiveInvites(o).Any(i => i.From == g.Id));

    /// <summary>
    /// The detail and member calls also pass the pending partner's id, or 0 when there is none.
    /// </summary>
    public Task MergePullAsync(GameSession s) => RunGuildAsync(s, [], [], () => MergePullCoreAsync(s));
    public Task MergeRecommendAsync(GameSession s) => RunGuildAsync(s, [], [], () => MergeRecommendCoreAsync(s));
    public Task MergeDetailAsync(GameSession s, Romsg.MergeGuildDetailDataReq req)
        => RunGuildAsync(s, [req.Guildid, Own(s)?.PendingMergeGuildId ?? 0], [], () => MergeDetailCoreAsync(s, req));
    public Task MergeMembersAsync(GameSession s, Romsg.SaveMergeMemberReq req)
        => RunGuildAsync(s, [req.Guildid, Own(s)?.PendingMergeGuildId ?? 0], [], () => MergeMembersCoreAsync(s, req));
    public Task MergeOpeAsync(GameSession s, Romsg.MergeGuildOpeReq req)
        => RunGuildAsync(s, [req.Guildid], [], () => MergeOpeCoreAsync(s, req));
    public Task MergeAskAsync(GameSession s, Romsg.InviteMergeGuildReq req)
        => RunGuildAsync(s, [req.Guildid], [], () => MergeAskCoreAsync(s, req));

    /// <summary>
    /// Result 462 means the caller has no guild.
    /// </summary>
    private Task MergePullCoreAsync(GameSession s)
    {
        var res = new Romsg.PullMergeGuildDataRes();
        var g = Own(s);
        if (g is null) res.Result = 462;
        else
        {
            // Leaves out an invite from the guild this one is already paired with, since that
            // pairing is no longer an open offer.
            res.RecvInvite.AddRange(LiveInvites(g).Where(i => i.From != g.PendingMergeGuildId)
                .Select(i => Snapshot(_store.Get(i.From), 0)));
            res.SendInvite.AddRange(InvitedBy(g).Select(o => Snapshot(o, 0)));
        }
        return s.SendGameAsync(MergePull, res);
    }

    /// <summary>
    /// Lists the largest guilds first, with ties going to the lower id, and returns at most
    /// EliteRight of them.
    /// </summary>
    private Task MergeRecommendCoreAsync(GameSession s)
    {
        var g = Own(s);
        var res = new Romsg.PullRecommendMergeGuildDataRes();
        // Active, unengaged guilds carrying a high-rank (Official = 1) member.
        if (g is null) res.Result = 462;
        else res.Data.AddRange(_store.List()
            .Where(o => o.Id != g.Id && o.Status == (int)Romsg.GuildStatus.Normal && o.PendingMergeGuildId == 0
                && o.Members.Values.Any(m => m.Official == 1))
            .OrderByDescending(o => o.Members.Count).ThenBy(o => o.Id).Take(EliteRight)
            .Select(o => Snapshot(o, 0)));
        return s.SendGameAsync(MergeRecommend, res);
    }

    /// (absorber, absorbed) of one merge pair – the mine/other roles switch with the flag.
    private (GuildStore.State absorber, GuildStore.State absorbed)? MergePair(GuildStore.State g, long other, bool isInvite)
    {
        // With other == 0 the pair comes from g's own engagement, and MergeAbsorbs decides which
        // side absorbs.
        if (other == 0) // my own absorption
        {
            var o = g.PendingMergeGuildId == 0 ? null : _store.Get(g.PendingMergeGuildId);
            return o is null ? null : g.MergeAbsorbs ? (g, o) : (o, g);
        }
        // Naming your own guild yields no pair. When isInvite is true, g is the absorber.
        var b = other == g.Id ? null : _store.Get(other);
        // Detail shows a genuinely pending merge, which may have been sought from either side.
        return b is null ? null : isInvite ? (g, b) : (b, g);
    }

    /// <summary>
    /// Clamped at zero: MaxMembers 50 with 48 members gives 2, and an overfull guild gives 0.
    /// </summary>
    private int MergeRoom(GuildStore.State absorber) => (int)Math.Max(0, MaxMembers(absorber) - absorber.Members.Count);

    /// Members the absorbed guild would arrive with, most valuable first.
    private List<long> MergeMembersOf(GuildStore.State absorbed, GuildStore.State absorber)
    {
        // A saved selection counts only while absorbed is paired with this absorber. It is
        // filtered to current members, so anyone who has left drops out. Without one, members are
        // ranked by lowest Official first, then earliest EnterTime, then RoleId.
        var all = absorbed.PendingMergeGuildId == absorber.Id && absorbed.MergeMemberIds.Count > 0
            ? absorbed.MergeMemberIds.Where(absorbed.Members.ContainsKey).ToList()
            : absorbed.Members.Values.OrderBy(m => m.Official).ThenBy(m => m.EnterTime).ThenBy(m => m.RoleId)
                .Select(m => m.RoleId).ToList();
        // A saved selection is returned in full. The default ranking is cut to the absorber's free
        // room: with room 2 and 5 members, the first two ranked come along.
        return absorbed.MergeMemberIds.Count > 0 && absorbed.PendingMergeGuildId == absorber.Id
            ? all : [.. all.Take(MergeRoom(absorber))];
    }

    /// <summary>
    /// Activity is clamped to int.MaxValue before the cast to int.
    /// </summary>
    private Romsg.GuildMergeInfo MergeInfo(GuildStore.State g, int members) => new()
    {
        Guid = g.Id, Name = g.Name, Level = g.Level, MemberCount = members,
        Activity = (int)Math.Min(int.MaxValue, CurActivity(g)), IconInfo = Icon(g),
        Buildind = { g.Buildings.Select(b => BuildingInfo(g, b.Key)) },
    };

    private Task MergeDetailCoreAsync(GameSession s, Romsg.MergeGuildDetailDataReq req)
    {
        var res = new Romsg.MergeGuildDetailDataRes();
        var g = Own(s);
        // Result 464 means no valid pair could be formed.
        if (g is null) res.Result = 462;
        else if (MergePair(g, req.Guildid, req.IsInvite) is not { } pair) res.Result = 464;
        else
        {
            var (absorber, absorbed) = pair;
            var ids = MergeMembersOf(absorbed, absorber);
            res.TargetGuildData = MergeInfo(absorbed, absorbed.Members.Count);
            res.InvitedGuildData = MergeInfo(absorber, absorber.Members.Count);
            // Shows the absorber's count after the arriving members join.
            res.NewGuildData = MergeInfo(absorber, absorber.Members.Count + ids.Count);
            res.CanMergeCount = MergeRoom(absorber);
            // Uses the announce on the invite that absorbed received from absorber, or an empty
            // string.
            res.Announce = absorbed.MergeInvites.FirstOrDefault(i => i.From == absorber.Id)?.Announce ?? "";
            res.Memberids.AddRange(ids);
            // A merge time is shown only when this exact pair is engaged.
            res.LastMergeTime = absorber.PendingMergeGuildId == absorbed.Id ? absorber.MergeAtSec : 0;
        }
        return s.SendGameAsync(MergeDetail, res);
    }

    private async Task MergeMembersCoreAsync(GameSession s, Romsg.SaveMergeMemberReq req)
    {
        var g = Own(s);
        var other = g is not null && g.PendingMergeGuildId != 0 ? _store.Get(g.PendingMergeGuildId) : null;
        // Duplicates are removed before the count and room checks.
        var ids = req.Memberids.Distinct().ToList();
        // Checked in order: guild, permission, then being the absorbed side of a live pairing
        // (otherwise 10061), ids that are all current members (82), and room in the partner
        // (10053).
        int code = g is null ? 462 : !HasRight(g, s.Role.Id, MergeRight) ? ErrNoPermission
            : other is null || g.MergeAbsorbs ? 10061
            : ids.Count == 0 || ids.Any(id => !g.Members.ContainsKey(id)) ? 82
            : ids.Count > MergeRoom(other) ? 10053 : 0;
        if (code == 0)
        {
            g!.MergeMemberIds = ids;
            await SaveGuildAsync(g);
        }
        var res = new Romsg.SaveMergeMemberRes { Guildid = req.Guildid, Result = code };
        // On failure the stored list is echoed back, or an empty list when the caller has no
        // guild.
        res.Memberids.AddRange(code == 0 ? ids : g?.MergeMemberIds ?? []);
        await s.SendGameAsync(MergeMembers, res);
    }

    /// <summary>
    /// IsAgree false withdraws g's invite; this succeeds whenever target holds any invite from g,
    /// stale ones included.
    /// </summary>
    private async Task MergeAskCoreAsync(GameSession s, Romsg.InviteMergeGuildReq req)
    {
        var g = Own(s);
        var target = req.Guildid == 0 || req.Guildid == g?.Id ? null : _store.Get(req.Guildid);
        // Only the last element is used, as the maximum announce length.
        var limit = Setting("GuildMergeNoticeLimitNew", [0, 50]);
        int code = g is null ? 462 : !HasRight(g, s.Role.Id, MergeRight) ? ErrNoPermission
            : target is null || target.Status != (int)Romsg.GuildStatus.Normal ? 464
            : !req.IsAgree ? (target.MergeInvites.Any(i => i.From == g.Id) ? 0 : 10057)
            : (req.Announce ?? "").Length > limit[^1] || Sensitive(req.Announce ?? "") ? 10056
            : g.PendingMergeGuildId != 0 || target.PendingMergeGuildId != 0 ? 10061
            : Impeaching(g) ? 10060 : Impeaching(target) ? 10075 : MergeCooling(g) ? 10063 : MergeCooling(target) ? 10078
            : LiveInvites(target).Any(i => i.From == g.Id) ? 10055
            : InvitedBy(g).Count() >= MergeListLimit ? 10052
            : LiveInvites(target).Count >= MergeListLimit ? 10051 : 0;
        if (code == 0)
        {
            // Rebuilding the list drops stale invites and any earlier invite from g, so a
            // withdrawal also prunes the target's expired entries.
            target!.MergeInvites = LiveInvites(target).Where(i => i.From != g!.Id).ToList();
            if (req.IsAgree)
                target.MergeInvites.Add(new GuildStore.MergeInvite
                    { From = g!.Id, RecvSec = NowSec(), Announce = req.Announce ?? "" });
            await SaveGuildAsync(target);
        }
        await s.SendGameAsync(MergeAsk, new Romsg.InviteMergeGuildRes
            { Guildid = req.Guildid, IsAgree = req.IsAgree, Result = code });
    }

    /// <summary>
    /// g is the receiving guild and inviter the guild that sent the invite.
    /// </summary>
    private async Task MergeOpeCoreAsync(GameSession s, Romsg.MergeGuildOpeReq req)
    {
        var g = Own(s);
        var inviter = req.Guildid == 0 || req.Guildid == g?.Id ? null : _store.Get(req.Guildid);
        int code = g is null ? 462 : !HasRight(g, s.Role.Id, MergeRight) ? ErrNoPermission
            : inviter is null ? 464 : 0;
        var invite = code == 0 ? g!.MergeInvites.FirstOrDefault(i => i.From == inviter!.Id) : null;
        // Declining toward the guild g is already paired with cancels that pairing instead of
        // removing a single invite.
        bool cancel = code == 0 && !req.IsAgree && g!.PendingMergeGuildId == inviter!.Id;
        // A plain decline skips the staleness and state checks, while acceptance needs a fresh
        // invite and two unpaired guilds that are neither impeaching nor cooling.
        if (code == 0 && !cancel)
            code = invite is null ? 10057
                : !req.IsAgree ? 0
                : NowSec() - invite.RecvSec >= MergeLapseSec ? 10050
                : g!.PendingMergeGuildId != 0 || inviter!.PendingMergeGuildId != 0 ? 10061
                : Impeaching(g) ? 10060 : Impeaching(inviter!) ? 10075 : MergeCooling(g) ? 10063 : MergeCooling(inviter!) ? 10078 : 0;
        if (code == 0)
        {
            // An agreed merge takes effect at the next day boundary.
            if (cancel) { g!.MergeInvites.RemoveAll(i => i.From == inviter!.Id); ClearMerge(g); ClearMerge(inviter!); await SaveGuildAsync(inviter!); }
            else if (!req.IsAgree) g!.MergeInvites.Remove(invite!);
            else
            {
                // Both guilds get the same effective time, one day after DayStart.
                long absorbAt = DayStart + 86400;
                g!.PendingMergeGuildId = inviter!.Id; g.MergeAbsorbs = false; g.MergeAtSec = absorbAt;
                // Runs after the pairing is set, so with no saved list g gets the default ranking
                // capped by inviter's free room.
                g.MergeMemberIds = MergeMembersOf(g, inviter);
                inviter.PendingMergeGuildId = g.Id; inviter.MergeAbsorbs = true; inviter.MergeAtSec = absorbAt;
                await SaveGuildAsync(inviter);
            }
            await SaveGuildAsync(g!);
        }
        await s.SendGameAsync(MergeOpe, new Romsg.MergeGuildOpeRes { Guildid = req.Guildid, Result = code });
        // Base changes are pushed to both guilds only when the pairing itself changed, and only
        // after the response has been sent.
        if (code == 0 && (cancel || req.IsAgree)) { await PushBase(g!, BaseChangeOf(g!)); await PushBase(inviter!, BaseChangeOf(inviter!)); }
    }

    /// <summary>
    /// Resets the fields in memory only; callers must save the guild afterwards.
    /// </summary>
    private static void ClearMerge(GuildStore.State g)
    {
        g.PendingMergeGuildId = 0; g.MergeAbsorbs = false; g.MergeAtSec = 0; g.MergeMemberIds = [];
    }

    /// Base change with the current merge engagement, for the parties to the pairing or its removal.
    private Romsg.GuildBaseInfoChangeNtf BaseChangeOf(GuildStore.State g) => new()
    {
        Tp = Romsg.GuildBaseInfoChangeNtf.Types.ChangeType.ChangeBase,
        Base = new Romsg.GuildBaseInfoChangeNtf.Types.BaseChangeInfo
        {
            Name = g.Name, Level = g.Level, Announce = g.Announce, Notice = g.Notice,
            Status = (Romsg.GuildStatus)g.Status, MaxMemberCount = MaxMembers(g),
            LastChangeNameTime = g.LastChangeNameTime, LastChangeNoticeTime = (int)g.LastChangeNoticeTime,
            PendingMergeGuildId = g.PendingMergeGuildId,
            HistoryNames = { g.HistoryNames.Count > 0 ? g.HistoryNames : [g.Name] },
        },
    };
}
