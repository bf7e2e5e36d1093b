/*
 * Handles the guild economy and flow around disbanding, guild-paid fees, rallies, recruit
 * recommendations and the founding phase in which helpers respond to a new guild. A rally runs
 * through a chain of calls. ConveneCoreAsync charges guild money, saves, stores a token in
 * _rallies and notifies members. ConfirmConveneAsync later checks that token and then moves the
 * player. Founding follows its own path. RespondAsync either admits a helper at once through
 * AdmitHelperAsync or queues an application. AdmitHelperAsync sets the guild to status 2 once
 * membership reaches ResponderLimit. EndFoundingAsync mails back the founding item and records the
 * disband through EnlistDisband in one committed transaction. The timestamp dictionaries
 * _lastRallyMs and _lastRecommendMs hold the per-guild and per-role cooldowns.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Removes the guild's market stalls, enlists the guild delete and empty views into the
    /// caller's transaction, and returns an envelope describing where every balance goes. The
    /// caller must attach that envelope to the same transaction and commit it.
    /// </summary>
    EconomyEnvelope EnlistDisband(GuildStore.State guild, RoleItemPlanBuilder transaction,
        IEnumerable<long> clearViews, long actorId, EconomyEffect? refund = null)
    {
        var market = _store.LoadMarket();
        // The remaining count is summed before RemoveAll, because the stalls are gone afterwards.
        // For example, two stalls with 4 and 6 left give a returnedCount of 10.
        long returnedCount = market.Stalls.Where(stall => stall.GuildId == guild.Id).Sum(stall => stall.RemainCount);
        // The market is only re-enlisted when at least one stall was actually removed.
        if (market.Stalls.RemoveAll(stall => stall.GuildId == guild.Id) > 0)
            _store.EnlistMarket(market, transaction);
        _store.EnlistRecoverDelete(guild, transaction, returnedCount);
        // A state carrying only the Id is pushed to the listed roles, so their views show an
        // emptied guild.
        GuildStore.State cleared = new() { Id = guild.Id };
        EnlistViews(cleared, transaction, clearViews, false);
        var actor = _roles.Get(actorId);
        var owner = new EconomyOwner(EconomyOwnerKind.Guild, guild.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        var effects = new List<EconomyEffect>();
        // Both legs have the same size with opposite signs, so the market-to-recovery transfer
        // nets to zero.
        if (returnedCount > 0)
        {
            // 拍卖行中剩余的标的从商会拍卖仓转入恢复池。
            effects.Add(new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 3, ""), owner, EconomyCompartment.GuildMarket,
                -returnedCount, EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, 6));
            effects.Add(new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 3, ""), owner, EconomyCompartment.Recovery,
                returnedCount, EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, 6));
        }
        // 解散前的五种商会资源从金库转入恢复池；恢复账户固定使用同一拥有者，保证每种资源都有借贷两边。
        var frozen = _store.Get(guild.Id);
        // Balances are reread from the store instead of taken from the passed guild. Each nonzero
        // resource gets a debit from the treasury and an equal credit to recovery. For example,
        // Money 500 becomes -500 treasury and +500 recovery.
        foreach (var resource in new[] { (1L, frozen.Money), (2L, frozen.Contribute), (3L, frozen.Materials),
            (4L, frozen.Reputation), (5L, frozen.AuctionMaterials) })
        {
            long resourceId = resource.Item1;
            long balance = resource.Item2;
            if (balance == 0) continue;
            effects.Add(new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, resourceId, ""), owner, EconomyCompartment.GuildTreasury,
                -balance, EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, (int)resourceId));
            effects.Add(new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, resourceId, ""), owner, EconomyCompartment.Recovery,
                balance, EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, (int)resourceId));
        }
        // The refund is a single unbalanced Source leg, added after the transfer pairs.
        if (refund != null) effects.Add(refund);
        // The first key is a fresh GUID on every call, while the last key is fixed per guild id.
        return new EconomyEnvelope(Guid.NewGuid().ToString("N"), actor.Account, actor.Id, "guild-disband",
            "guild:" + guild.Id, "guild-disband:" + guild.Id, NowMs(), effects, []);
    }

    // ItemConfig 中 _iType 为 1 的条目按商会资源扣除，其余按背包道具扣除。
    EconomyEnvelope GuildPayment(GameSession actor, string kind, int entry, long amount)
    {
        // If the ItemConfig row is missing, the charge is treated as an item taken from the
        // inventory. Either way, the owner is the acting role.
        var row = _data.Row("ItemConfig", entry);
        bool resource = row.HasValue && GameData.Int(row.Value, "_iType") == 1;
        var effect = new EconomyEffect(
            new EconomyAsset(resource ? EconomyAssetKind.GuildResource : EconomyAssetKind.Item, entry, ""),
            new EconomyOwner(EconomyOwnerKind.Role, actor.Role.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),
            resource ? EconomyCompartment.GuildTreasury : EconomyCompartment.Inventory, -amount,
            EconomyLegKind.Sink, EconomyReason.GuildServiceCost, 0);
        // A new GUID per call makes every payment a distinct request. The kind string serves as
        // both the type and the target.
        string idempotency = Guid.NewGuid().ToString("N");
        return new EconomyEnvelope(idempotency, actor.Account, actor.Role.Id, kind, kind, kind + ":" + idempotency,
            NowMs(), [effect], []);
    }

    // 副本或地图配置中 _kGuildWhitelist 的白名单：缺失或非 1 的配置一律拒绝。
    bool GuildWhitelisted(GameSession s, int index)
    {
        // The dungeon row is consulted only inside an instance. If that row is absent, the map row
        // is used instead.
        var config = s.InstanceId != 0 ? _data.Row("DungeonConfig", s.SceneEntry) : null;
        config ??= _data.Row("MapConfig", s.SceneEntry);
        // Index 0 is checked for calling a rally and index 1 for answering one. For example, a
        // whitelist of [1,0] allows calling a rally but rejects answering it.
        return config is { } row && row.TryGetProperty("_kGuildWhitelist", out var guild)
            && guild.ValueKind == JsonValueKind.Array && guild.GetArrayLength() > index
            && GameData.Number(guild[index]) is 1;
    }

    /// <summary>
    /// The core runs inside RunGuildAsync with the same three false flags that PullHelperApplyAsync
    /// uses.
    /// </summary>
    public Task ConveneAsync(GameSession s) => RunGuildAsync(s, [], [], () => ConveneCoreAsync(s), false, false, false);

    async Task ConveneCoreAsync(GameSession s)
    {
        var guild = Own(s);
        long now = NowMs();
        // The cost is the second element of the setting, or 5 when the array has fewer than two
        // entries.
        long[] fee = Setting("GuildGatherCost", 104, 5);
        long cost = fee.Length > 1 ? fee[1] : 5;
        // The checks run in order and the first failure sets the code. A guild with no stored
        // rally time reads as 0, so it passes the cooldown check. For example, with the last rally
        // at 1,000,000 ms and a GuildGatherCD of 300, a new rally is blocked until after 1,300,000
        // ms.
        int code = guild is null ? 462
            : guild.Status != 2 ? 28
            : !HasRight(guild, s.Role.Id, RallyRight) ? ErrNoPermission
            : _lastRallyMs.GetValueOrDefault(guild.Id) + Setting("GuildGatherCD", 300)[0] * 1000L > now
                ? ErrRallyCooldown
            : !GuildWhitelisted(s, 0) ? ErrRallyArea
            : (s.StatusBits & 32768L) != 0 ? ErrRallyArea
            : guild.Money < cost ? 484
            : 0;
        // An envelope exists only when every check passed. Its key includes now, so two rallies by
        // one guild never share a key.
        EconomyEnvelope? request = code == 0
            ? new EconomyEnvelope(Guid.NewGuid().ToString("N"), s.Account, s.Role.Id, "guild-rally", guild!.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), $"guild-rally:{guild.Id}:{now}", now,
                [new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), new EconomyOwner(EconomyOwnerKind.Guild, guild.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    EconomyCompartment.GuildTreasury, -cost, EconomyLegKind.Sink, EconomyReason.GuildResourceSpend)], [])
            : null;
        if (request is not null)
        {
            // The money is deducted in memory first. A failed save turns the result into 464, and
            // the rally does not start.
            guild!.Money -= cost;
            if (!await SaveGuildAsync(guild, null, request)) code = 464;
        }
        // The caller hears the result before any rally state is recorded, and a nonzero code stops
        // the method here.
        await s.SendGameAsync(Convene, new GuildConveneRes { Result = code });
        if (code != 0) return;
        // The cooldown is stamped only after a successful save.
        _lastRallyMs[guild!.Id] = now;
        // Expired rallies are pruned each time a new rally starts. The keys are copied first so
        // the dictionary is not changed while it is being enumerated.
        foreach (long token in _rallies.Where(r => r.Value.ExpiresMs <= now).Select(r => r.Key).ToArray())
            _rallies.Remove(token);
        // Tokens come from an increasing counter, so a fresh rally never reuses a live key.
        long rallyToken = ++_nextToken;
        // The caller's scene, position and facing are captured now. The expiry is
        // GuildGatherInviteTime seconds from now.
        _rallies[rallyToken] = new Rally(guild.Id, s.Role.Id, s.SceneEntry, new MapPoint(s.Position.X, s.Position.Y, s.Position.Z, s.Face),
            now + Setting("GuildGatherInviteTime", 60)[0] * 1000L);
        await PushBase(guild, new GuildBaseInfoChangeNtf
        {
            Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource,
            Resource = Resource(guild),
        });
        // The caller is skipped, and offline members receive nothing.
        foreach (var member in guild.Members.Values.Where(m => m.RoleId != s.Role.Id))
        {
            var session = Online(member.RoleId);
            if (session is not null)
                await session.SendGameAsync(ConveneNotify, new GuildConveneNtf { PlayerId = s.Role.Id, Token = rallyToken });
        }
    }

    /// <summary>
    /// The player is moved only after RunGuildAsync has returned. The lambda sets go only when the
    /// core returns a rally.
    /// </summary>
    public async Task ConfirmConveneAsync(GameSession s, ConfirmConveneReq req)
    {
        Rally? go = null;
        await RunGuildAsync(s, [], [], async () => { go = await ConfirmConveneCoreAsync(s, req); });
        if (go is null) return;
        // Within the same scene the player is teleported directly; otherwise a full scene entry is
        // made.
        if (go.Scene == s.SceneEntry)
            await _scene.TeleportInMapAsync(s, go.Point);
        else
            await _scene.EnterSceneAsync(s, go.Scene, go.Point, 0, 0, null, 0, SwitchSceneSourceType.SwitchSceneSourceNone);
    }

    async Task<Rally?> ConfirmConveneCoreAsync(GameSession s, ConfirmConveneReq req)
    {
        var guild = Own(s);
        Rally? go;
        // An unknown token, a rally from another guild or the caller's own rally all count as
        // invalid. Expiry is checked next, then the player's state and whitelist index 1. The
        // rally is not removed here, so several members can answer it until it expires.
        int code = !_rallies.TryGetValue(req.Token, out go) || guild is null || go.GuildId != guild.Id || go.Caller == s.Role.Id
            ? ErrInvitationInvalid
            : go.ExpiresMs < NowMs() ? ErrRallyExpired
            : (s.StatusBits & 32768L) != 0 || s.SceneLoading || s.InstanceId != 0
                || !GuildWhitelisted(s, 1) ? ErrRallyTargetArea
            : 0;
        await s.SendGameAsync(ConfirmConvene, new ConfirmConveneRes { Result = code });
        return code == 0 ? go : null;
    }

    public Task RecommendPlayersAsync(GameSession s, PullRecommendPlayersReq req) =>
        RunGuildAsync(s, [], [], () => RecommendPlayersCoreAsync(s, req));

    /// <summary>
    /// The result code is computed first, and the list is built only when that code is 0.
    /// </summary>
    Task RecommendPlayersCoreAsync(GameSession s, PullRecommendPlayersReq req)
    {
        var response = new PullRecommendPlayersRes { Type = req.Type, Label = req.Label };
        var guild = Own(s);
        long now = NowMs();
        // The label selects the rule. InviteJoinGuild needs status 2 and right 7.
        // InviteJoinGuildHelper needs status 1 and an Official value of 1. Any other label yields
        // 82.
        response.Result = s.Role is null || guild is null ? 462
            : req.Label == RecommendLabel.InviteJoinGuild
                ? guild.Status != 2 ? 28
                : !HasRight(guild, s.Role.Id, 7) ? ErrNoPermission : 0
            : req.Label == RecommendLabel.InviteJoinGuildHelper
                ? guild.Status != 1 || guild.Members[s.Role.Id].Official != 1
                    ? ErrNoPermission : 0
            : 82;
        // The per-role cooldown is checked only after the permission checks, and it is stamped
        // only when the list is actually produced.
        if (response.Result == 0 && _lastRecommendMs.TryGetValue(s.Role.Id, out long last) && now - last < RecommendCooldownMs)
            response.Result = ErrRecommendTooFrequent;
        if (response.Result == 0)
        {
            _lastRecommendMs[s.Role.Id] = now;
            int level = s.Progress!.Level;
            // The set holds players who still have an unexpired invite to this guild, used to mark
            // IsInvited.
            var invited = _invites.Values.Where(i => i.GuildId == guild!.Id && i.ExpiresMs > now).Select(i => i.Recipient).ToHashSet();
            // Candidates are other online players at or above the join level, not opted out, and
            // in no guild. They are ordered by level distance, then by role id. For example, at
            // level 30 a level-28 player precedes a level-33 one (distance 2 versus 3). The list
            // size is clamped to between 1 and 100.
            var recommended = _sessions.All().Where(p => p.Role is not null && p.Progress is not null && p.Role.Id != s.Role.Id)
                .Where(p => p.Progress!.Level >= guild!.JoinLevelLimit && p.Guild?.CantBeInvited != true)
                .Where(p => _store.ForRole(p.Role!.Id) is null)
                .OrderBy(p => Math.Abs(p.Progress!.Level - level)).ThenBy(p => p.Role!.Id)
                .Take((int)Math.Clamp(Setting("GuildRecruitInviteListNum", 20)[0], 1L, 100L));
            response.RecommendList.AddRange(recommended.Select(p => new RecommendPlayerInfo
            {
                PlayerId = p.Role!.Id, Area = _options.Value.ClusterId, IsInvited = invited.Contains(p.Role.Id),
            }));
        }
        return s.SendGameAsync(RecommendPlayers, response);
    }

    int ResponderLimit => (int)Setting("GuildResponsePeopleLimit", 3)[0];

    /// <summary>
    /// A guild is in founding only while its status is 1 and the helper deadline is still ahead.
    /// </summary>
    bool Founding(GuildStore.State g) => g.Status == 1 && g.HelperDeadlineMs > NowMs();

    bool IsFounder(GuildStore.State g, long roleId) =>
        g.Members.TryGetValue(roleId, out var member) && member.Official == 1;

    /// <summary>
    /// Applicants who have since joined any guild are excluded, so the counts drop without editing
    /// HelperApplies.
    /// </summary>
    IEnumerable<GuildStore.Application> LiveResponses(GuildStore.State g) =>
        g.HelperApplies.Values.Where(a => _store.ForRole(a.RoleId) is null);

    GuildCreateHelperInfo HelperInfo(long roleId, string name, int level, int career, long timeMs) => new()
    {
        PlayerID = roleId, Name = name, Level = level, Career = career, CreateTime = timeMs,
        BornAreaId = _options.Value.ClusterId, IsOnline = Online(roleId) is not null,
    };

    /// <summary>
    /// Only the first member whose Official value is 1 is notified, with the current count of live
    /// responses.
    /// </summary>
    async Task PushRedDotAsync(GuildStore.State g)
    {
        var founder = g.Members.Values.FirstOrDefault(m => m.Official == 1);
        if (founder is null) return;
        var session = Online(founder.RoleId);
        if (session is not null)
            await session.SendGameAsync(RedDot, new GuildRedotNotify
            {
                ChangeType = GuildRedotNotify.Types.ChangeType.CreateHelper,
                Count = LiveResponses(g).Count(),
            });
    }

    /// <summary>
    /// Without a founding item, without a positive count, without the mail template or without the
    /// founder's role, the guild is simply deleted.
    /// </summary>
    async Task EndFoundingAsync(GuildStore.State guild, long founder, IEnumerable<long>? removed = null)
    {
        int template = (int)Setting("GuildMail18", 1018)[0];
        if (guild.FoundingItem == 0 || guild.FoundingCount <= 0
            || _data.Row("MailConfig", template) is null || _roles.Get(founder) is null)
        {
            await DeleteGuildAsync(guild, removed);
            return;
        }
        // The current members and the explicitly removed roles are merged and deduplicated, so
        // each of them gets its view cleared.
        long[] prior = guild.Members.Keys.Concat(removed ?? []).Distinct().ToArray();
        using (await _mail.LockRecipientsAsync([founder]))
        {
            var transaction = _roles.NewTransaction();
            // The first mail argument converts GuildResponseTimeLimit from seconds to hours, so
            // the default 86400 becomes 24.
            _mail.QueueTemplateLocked(founder, $"guild-found-refund:{guild.Id}", template,
                [new MailService.Attachment(guild.FoundingItem, (int)guild.FoundingCount, 0)], transaction,
                new object[] { (int)(Setting("GuildResponseTimeLimit", 86400)[0] / 3600), ResponderLimit });
            var refund = new EconomyEffect(new EconomyAsset(EconomyAssetKind.Item, guild.FoundingItem, ""),
                new EconomyOwner(EconomyOwnerKind.Role, founder.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                EconomyCompartment.Mail, guild.FoundingCount, EconomyLegKind.Source, EconomyReason.GuildFoundingRefund, 0);
            // The refund mail and the disband record are committed together while the founder's
            // mail lock is held.
            transaction.WithEconomy(EnlistDisband(guild, transaction, prior, founder, refund));
            await _roles.CommitAsync(transaction, "guild/founding-refund", null);
        }
        try
        {
            // The notification is sent after the lock is released, and only the listed I/O errors
            // are swallowed.
            await _mail.NotifyRecipientAsync(founder);
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
        {
            // 退款邮件已提交，通知失败不影响结果。
        }
    }

    /// <summary>
    /// Returns false when the role is unknown, the role already belongs to a guild, or the save
    /// fails.
    /// </summary>
    async Task<bool> AdmitHelperAsync(GuildStore.State guild, long roleId)
    {
        var online = Online(roleId);
        var role = online?.Role ?? _roles.Get(roleId);
        if (role is null || _store.ForRole(roleId) is not null) return false;
        // A live session is preferred as the source of member data; otherwise the stored role is
        // used.
        var member = online is not null ? NewMember(online, EliteRight) : NewMember(role, EliteRight);
        guild.Members[member.RoleId] = member;
        guild.HelperApplies.Remove(roleId);
        // For example, with a limit of 3, the founder plus one helper makes 2, so the guild is not
        // yet formed. The second helper makes 3 and forms it.
        bool formed = guild.Members.Count >= ResponderLimit;
        if (formed)
        {
            // Clearing the founding fields ends founding. EndFoundingAsync then sees a
            // FoundingItem of 0 and takes the plain delete path.
            guild.Status = 2;
            guild.HelperDeadlineMs = 0;
            guild.HelperApplies.Clear();
            guild.FoundingItem = 0;
            guild.FoundingCount = 0;
            // Members with an Official value of 1 sort first, then by entry time. The journal
            // entry is written only when exactly three such members are found.
            var founders = guild.Members.Values.OrderBy(m => m.Official != 1).ThenBy(m => m.EnterTime).Take(3).ToArray();
            if (founders.Length == 3)
                Journal(guild, EvFounded, founders.Select(m => m.RoleId).ToArray(), founders.Select(m => Str(m.Name)).ToArray());
        }
        // Nothing is pushed unless the save succeeded.
        if (!await SaveGuildAsync(guild, null, null)) return false;
        if (online is not null)
        {
            await SyncRole(online);
            await SendFull(online, guild, true);
        }
        var info = HelperInfo(member.RoleId, member.Name, member.Level, member.Career, member.EnterTime);
        // The loop includes the new member, so they see their own addition.
        foreach (var other in guild.Members.Values)
        {
            var session = Online(other.RoleId);
            if (session is not null)
                await session.SendGameAsync(HelperChange, new GuildCreateHelperMemberChangeNtf
                {
                    Status = GuildCreateHelperMemberChangeNtf.Types.ChangeType.Add,
                    Info = info,
                });
        }
        // Once formed, the member list is refreshed and mail goes to the members whose Official
        // value is 1.
        if (formed)
        {
            await RefreshMembers(guild);
            await GuildMailAsync(guild.Members.Values.Where(m => m.Official == 1).Select(m => m.RoleId),
                (int)Setting("GuildMail17", 1017)[0], $"guild-founded:{guild.Id}", new object[] { guild.Name });
        }
        await PushRedDotAsync(guild);
        return true;
    }

    /// <summary>
    /// A role that has already applied gets 0 without a second save. The global and per-person
    /// limits apply only to queued applications.
    /// </summary>
    async Task<int> RespondAsync(GameSession s, GuildStore.State? guild)
    {
        if (guild is null || !Founding(guild)) return ErrNotResponding;
        if (guild.Members.Count >= ResponderLimit) return ErrResponderListFull;
        if (s.Progress!.Level < guild.JoinLevelLimit) return 10008;
        // Auto-admission skips the response limits and goes straight to AdmitHelperAsync.
        if (guild.AutoCreateHelper)
            return await AdmitHelperAsync(guild, s.Role.Id) ? 0 : 463;
        if (guild.HelperApplies.ContainsKey(s.Role.Id)) return 0;
        // Only live responses count toward GuildResponseMaxNum.
        if (LiveResponses(guild).Count() >= Setting("GuildResponseMaxNum", 50)[0])
            return ErrResponderListFull;
        // Counts the other guilds still in founding where this role has a pending application.
        if (_store.List().Count(g => g.Id != guild.Id && Founding(g) && g.HelperApplies.ContainsKey(s.Role.Id))
            >= Setting("GuildPersonResponseMaxNum", 10)[0])
            return ErrResponderPersonalLimit;
        guild.HelperApplies[s.Role.Id] = new GuildStore.Application
        {
            RoleId = s.Role.Id, Name = s.Role.Name, Level = s.Progress.Level, Career = s.Progress.Career, ApplyTime = NowMs(),
        };
        // The application is kept only if the save succeeds; otherwise the result is 464.
        if (!await SaveGuildAsync(guild, null, null)) return 464;
        await PushRedDotAsync(guild);
        return 0;
    }

    /// <summary>
    /// Runs the pull through RunGuildAsync with the same three false flags that ConveneAsync uses.
    /// </summary>
    public Task PullHelperApplyAsync(GameSession s) =>
        RunGuildAsync(s, [], [], () => PullHelperApplyCoreAsync(s), false, false, false);
}
