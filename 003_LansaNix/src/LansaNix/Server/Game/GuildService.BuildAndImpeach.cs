/*
 * Handles a guild's building upgrades, the founding phase's helper joins, leaves and cancellation,
 * and chairman impeachment votes, plus the periodic reconciliation that expires or completes each
 * timed process. Handlers check their preconditions in a fixed order into one result code, then
 * mutate the in-memory GuildStore.State, save it and only after that notify online members. A
 * building upgrade only spends contribution and starts a timer; ReconcileCoreAsync raises the
 * level once the end time has passed. Impeachment state is the group ImpeachOwner, ImpeachEndMs,
 * ImpeachNeed and ImpeachResponders, and every path that ends a vote clears it through EndImpeach,
 * which also starts the cooldown.
 */
using System.Buffers;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>The result codes the build, helper and impeach replies name.</summary>
    static class Err
    {
        /// <summary>
        /// Each local name is bound to a shared ErrorCodes value, so the wire codes come from
        /// ErrorCodes and these names only label them.
        /// </summary>
        public const int Succeed = 0, Argument = ErrorCodes.Parameter;
        public const int GuildNotJoin = ErrorCodes.NotInGuild, GuildAlreadyJoin = ErrorCodes.AlreadyInGuild;
        public const int GuildBuildNotEnoughMoney = ErrorCodes.GuildFundsShort, GuildBuildConstructing = ErrorCodes.GuildBuildBusy,
            GuildBuildNotMeetLimit = ErrorCodes.GuildHallLow, GuildBuildMaxLevel = ErrorCodes.GuildBuildMax;
        public const int GuildImpeachNotSelfCancel = ErrorCodes.ImpeachCancelState, GuildImpeachAlreadyResponse = ErrorCodes.ImpeachRepeat,
            GuildImpeachGiveUpError = ErrorCodes.ImpeachNotInProgress;
    }

    /// <summary>
    /// With no League handler attached, the client still gets a reply: an empty GuildLeagueInfo
    /// here, and NotOpen for the group info below.
    /// </summary>
    private Task LeagueInfoCoreAsync(GameSession s, uint msgId) =>
        League is { } h ? h.Info(s, msgId) : s.SendGameAsync(msgId, new GetGuildLeagueInfoRsp { Info = new GuildLeagueInfo() });

    private Task LeagueGroupInfoCoreAsync(GameSession s, uint msgId) =>
        League is { } h ? h.GroupInfo(s, msgId) : s.SendGameAsync(msgId, new GetGuildLeagueGroupInfoRsp { EStatus = GuildLeagueStatus.NotOpen });

    // levels only move over the construction timer; the tick applies completions
    private async Task BuildUpgradeCoreAsync(GameSession s, GuildBuildLevelUpReq req)
    {
        // Reconciling first applies any construction that has already finished, so the level
        // checks below see current levels and a finished timer no longer counts as busy.
        await ReconcileCoreAsync();
        var g = Own(s);
        var type = req.BuildingID;
        // The checks run in order and the first failure wins: no guild, then missing right 11,
        // then an unknown building type, then any building of the guild still under construction,
        // which blocks upgrades to all the others.
        var code = g == null ? Err.GuildNotJoin
            : !HasRight(g, s.Role.Id, 11) ? ErrNoPermission
            : !g.Buildings.TryGetValue(type, out _) ? Err.Argument
            : g.BuildingEndTimes.Values.Any(end => end > NowMs()) ? Err.GuildBuildConstructing : Err.Succeed;
        JsonElement config = default, upgrade = default;
        if (code == Err.Succeed && g != null)
        {
            // The current-level row supplies the cost, time and _kLimit requirements; the
            // next-level row only has to exist. If either is missing the building is reported as
            // max level.
            config = _data.Table("GuildBuildingConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iType") == type && GameData.Int(r, "_iLv") == g.Buildings[type]);
            upgrade = _data.Table("GuildBuildingConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iType") == type && GameData.Int(r, "_iLv") == g.Buildings[type] + 1);
            if (config.ValueKind != JsonValueKind.Object || upgrade.ValueKind != JsonValueKind.Object) code = Err.GuildBuildMaxLevel;
            else if (GameData.Pairs(config, "_kLimit").Any(limit => g.Buildings.GetValueOrDefault(limit.Key) < limit.Value))
                code = Err.GuildBuildNotMeetLimit;
        }
        if (code == Err.Succeed && g != null)
        {
            // _iNewCostMoney is read as a [resource, amount] array. Anything shorter yields 0 for
            // both, which fails the ContributionItem check and returns Argument.
            var cost = config.GetProperty("_iNewCostMoney");
            var resource = cost.ValueKind == JsonValueKind.Array && cost.GetArrayLength() > 1 ? (long)(GameData.Number(cost[0]) ?? 0) : 0;
            var amount = cost.ValueKind == JsonValueKind.Array && cost.GetArrayLength() > 1 ? (long)(GameData.Number(cost[1]) ?? 0) : 0;
            if (resource != ContributionItem || amount <= 0) code = Err.Argument;
            else if (g.Contribute < amount) code = Err.GuildBuildNotEnoughMoney;
            else
            {
                // For example, with _iTime 30 the timer ends 30 × 60,000 = 1,800,000 ms from now;
                // the level itself is unchanged until reconciliation.
                g.Contribute -= amount;
                g.BuildingEndTimes[type] = NowMs() + GameData.Int(config, "_iTime") * 60_000;
                // The journal records the level being built toward, Buildings[type] + 1, while the
                // economy keys below use the current level.
                Journal(g, EvBuilding, new[] { s.Role.Id }, Str(s.Role.Name), Int(amount), Int(type), Int(g.Buildings[type] + 1));
                // The second string combines guild, building type and current level, so each
                // level's upgrade spend gets the same key.
                var envelope = new EconomyEnvelope(Guid.NewGuid().ToString("N"), s.Account, s.Role.Id, "guild-build",
                    $"{g.Id}:{type}:{g.Buildings[type]}", $"guild-build:{g.Id}:{type}:{g.Buildings[type]}", NowMs(),
                    [new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 2, ""),
                        new EconomyOwner(EconomyOwnerKind.Guild, g.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                        EconomyCompartment.GuildTreasury, -amount,
                        EconomyLegKind.Sink, EconomyReason.GuildResourceSpend, 0)], Array.Empty<byte>());
                // The row and the economy entry are saved before the reply and pushes, so clients
                // are only told about a change that has been stored.
                await SaveGuildAsync(g, economy: envelope);
                await s.SendGameAsync(BuildUpgrade, new GuildBuildLevelUpResp { Result = Err.Succeed, BuildingID = type, EndLevelUpTime = g.BuildingEndTimes[type] });
                await PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource, Resource = Resource(g) });
                await PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeBuilding, Build = BuildingInfo(g, type) });
                return;
            }
        }
        await s.SendGameAsync(BuildUpgrade, new GuildBuildLevelUpResp { Result = code, BuildingID = type });
    }

    /// <summary>Pushes a fresh GuildBaseInfoChangeNtf (GuildResource) to every online member of the guild,
    /// after a currency change the client cannot infer on its own.</summary>
    public Task RefreshResourceAsync(long guildId)
    {
        // An unknown guild id is a no-op.
        var g = _store.Get(guildId);
        return g is null ? Task.CompletedTask
            : PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource, Resource = Resource(g) });
    }

    private async Task PushBase(GuildStore.State g, GuildBaseInfoChangeNtf change)
    {
        // Only members with an online session receive the push; offline members get nothing queued
        // here. Sends run one after another.
        foreach (var m in g.Members.Values)
        {
            var d = Online(m.RoleId);
            if (d != null) await d.SendGameAsync(BaseChange, change);
        }
    }

    public Task ReconcileOnHeartbeatAsync()
    {
        // fires on every heartbeat, but the intervals it serves are minutes or hours - a second's laziness is
        // invisible and the disk write it saves is not
        var now = NowMs();
        // Example: heartbeats at 10,000 and 10,400 ms make the second return at once. A negative
        // difference, when the clock moved back, is not throttled and runs reconciliation again.
        if (_lastReconcileMs.HasValue && now - _lastReconcileMs.Value is >= 0 and < 1_000) return Task.CompletedTask;
        _lastReconcileMs = now;
        return ReconcileAsync();
    }

    private async Task ReconcileCoreAsync()
    {
        // Applications, helper periods, impeachments and merges are settled before buildings
        // complete, each over the guild list as it stands after the previous step.
        await ExpireApplicationsAsync();
        await ExpireHelpersAsync();
        await ExpireImpeachmentsAsync();
        await RunMergesAsync();
        var now = NowMs();
        foreach (var g in _store.List().Where(g => g.BuildingEndTimes.Values.Any(end => end > 0 && end <= now)))
        {
            // The finished types are copied with ToArray because the loop removes them from
            // BuildingEndTimes while iterating.
            foreach (var type in g.BuildingEndTimes.Where(k => k.Value > 0 && k.Value <= now).Select(k => k.Key).ToArray())
            {
                g.BuildingEndTimes.Remove(type);
                // A finished timer raises the level by exactly one; removing the end time first
                // stops the same completion from applying twice.
                g.Buildings[type]++;
                if (type == 1) g.Level = (int)g.Buildings[type]; // the guild level follows building 1
                // Saved once per finished building, before that building's push.
                await SaveGuildAsync(g);
                await PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeBuilding, Build = BuildingInfo(g, type) });
                // the guild level changed - members re-fetch what derives from it
                if (type == 1) await RefreshMembers(g);
            }
        }
    }

    /// <summary>Validates a proposed permission matrix against GuildPermissionConfig: every shown permission exactly
    /// once, officials only from its _iDetail choices; choice 0 forbids granting, choice 3 requires it.</summary>
    private int CheckRights(GuildOfficalRight proposed)
    {
        if (proposed == null) return Err.Argument;
        // Only rows with _iIsShow 1 take part, keyed by _iID.
        var ids = _data.Table("GuildPermissionConfig").Values.Where(r => GameData.Int(r, "_iIsShow") == 1)
            .ToDictionary(r => (int)GameData.Int(r, "_iID"));
        // The count check plus the distinct check require each shown permission exactly once. For
        // example, with 5 shown rows, 5 entries that repeat one type fail with Argument.
        if (proposed.Data.Count != ids.Count || proposed.Data.Select(r => r.RightType).Distinct().Count() != ids.Count) return Err.Argument;
        foreach (var row in proposed.Data)
        {
            if (!ids.TryGetValue((int)row.RightType, out var config)) return Err.Argument;
            // _iDetail pairs an official id with its choice
            var choices = GameData.Pairs(config, "_iDetail").ToDictionary(p => (int)p.Key, p => (int)p.Value);
            foreach (var (id, choice) in choices)
            {
                var granted = row.AbledOfficial.Contains(id);
                // A forced-grant or forbidden-grant violation returns ErrNoPermission rather than
                // Argument.
                if ((choice == 0 && granted) || (choice == 3 && !granted)) return ErrNoPermission;
            }
            // Officials listed twice, or officials with no _iDetail entry for this permission, are
            // rejected.
            if (row.AbledOfficial.Distinct().Count() != row.AbledOfficial.Count || row.AbledOfficial.Any(o => !choices.ContainsKey((int)o))) return Err.Argument;
        }
        return Err.Succeed;
    }

    /// <summary>
    /// Always true.
    /// </summary>
    public bool MarketReady => true;

    private async Task CancelCreateCoreAsync(GameSession s)
    {
        var guild = Own(s);
        // Only the member with official 1 of a guild in status 1 may cancel.
        var code = guild == null ? Err.GuildNotJoin
            : guild.Status != 1 || guild.Members[s.Role.Id].Official != 1 ? ErrNoPermission : Err.Succeed;
        if (code == Err.Succeed)
        {
            await EndFoundingAsync(guild!, s.Role.Id);
            await s.SendGameAsync(CancelCreate, new GuildCancleCreateResp { Result = Err.Succeed });
            // Each member still listed after EndFoundingAsync who is online has their guild view
            // cleared.
            foreach (var uid in guild!.Members.Keys) if (Online(uid) is { } d) await ClearMember(d, guild);
        }
        else await s.SendGameAsync(CancelCreate, new GuildCancleCreateResp { Result = code });
    }

    /// <summary>One sub-result per requested guild, in request order.</summary>
    private async Task HelperOpeCoreAsync(GameSession s, GuildCreateHelperOpeReq req)
    {
        var rsp = new GuildCreateHelperOpeResp();
        // A request with no guild ids, or from a role already in a guild, gets one overall code
        // and no per-guild entries.
        if (s.Role == null || req.GuildIds.Count == 0) rsp.Result = Err.Argument;
        else if (Own(s) != null) rsp.Result = Err.GuildAlreadyJoin;
        else
        {
            var failure = Err.Succeed;
            // Duplicate ids are dropped and at most 50 are handled.
            foreach (var id in req.GuildIds.Distinct().Take(50))
            {
                // Membership is checked again each pass: if an earlier response left the role in a
                // guild, the remaining ids all report GuildAlreadyJoin.
                var code = Own(s) != null ? Err.GuildAlreadyJoin : await RespondAsync(s, _store.Get(id));
                // Only the first failing code is kept for the overall result.
                if (code != Err.Succeed && failure == Err.Succeed) failure = code;
                rsp.HelperResult.Add(new GuildCreateHelperOpeResp.Types.helperResultData { GuildId = id, Success = code == Err.Succeed });
            }
            // nothing accepted => the first refusal is the whole answer
            if (!rsp.HelperResult.Any(x => x.Success)) rsp.Result = failure;
        }
        await s.SendGameAsync(HelperOpe, rsp);
    }

    private async Task HelperLeaveCoreAsync(GameSession s, GuildCreateHelperLeaveReq req)
    {
        var guild = Own(s);
        // The founder, official 1, cannot leave this way, and only guilds in status 1 accept
        // helper leaves.
        var code = guild == null || guild.Id != req.GuildId ? Err.GuildNotJoin
            : guild.Status != 1 || guild.Members[s.Role.Id].Official == 1 ? ErrNoPermission : Err.Succeed;
        if (code == Err.Succeed)
        {
            var member = guild!.Members[s.Role.Id];
            // The member is removed before saving, and the removed id is passed so the save can
            // drop that member too.
            guild.Members.Remove(member.RoleId);
            await SaveGuildAsync(guild, removed: new[] { member.RoleId });
            await s.SendGameAsync(HelperLeave, new GuildCreateHelperLeaveResp { Result = Err.Succeed, GuildId = guild.Id });
            // The remaining online members are told the helper is gone before the leaver's own
            // view is cleared.
            foreach (var m in guild.Members.Values)
                if (Online(m.RoleId) is { } d) await d.SendGameAsync(HelperChange, new GuildCreateHelperMemberChangeNtf { Status = GuildCreateHelperMemberChangeNtf.Types.ChangeType.Delete, Info = new GuildCreateHelperInfo { PlayerID = member.RoleId } });
            await ClearMember(s, guild);
        }
        else await s.SendGameAsync(HelperLeave, new GuildCreateHelperLeaveResp { Result = code, GuildId = req.GuildId });
    }

    private async Task ExpireHelpersAsync()
    {
        // Every guild in status 1 whose helper deadline has passed is ended, with the official-1
        // member passed as the acting role.
        foreach (var guild in _store.List().Where(g => g.Status == 1 && g.HelperDeadlineMs <= NowMs()))
        {
            await EndFoundingAsync(guild, guild.Members.Values.First(m => m.Official == 1).RoleId);
            foreach (var uid in guild.Members.Keys) if (Online(uid) is { } d) await ClearMember(d, guild);
        }
    }

    /// <summary>
    /// An ImpeachOwner of 0 means no vote is running.
    /// </summary>
    private static bool Impeaching(GuildStore.State g) => g.ImpeachOwner != 0;

    /// <summary>A running vote is always reportable; otherwise the chairman must have been offline at least
    /// ActiveImpeachChairmanOffineTimeLimit days (7).</summary>
    private bool CanImpeach(GuildStore.State g)
    {
        if (Impeaching(g)) return true;
        var official = g.Members.Values.FirstOrDefault(m => m.Official == 1);
        if (official == null) return false; // no chairman to report against
        // an online chairman cannot be impeached, whatever OfflineTime says
        var offline = Online(official.RoleId) != null ? -1L : official.OfflineTime;
        // OfflineTime is compared with NowSec, so it is in seconds. With the default 7 days the
        // chairman must have been offline for at least 7 × 24 × 3600 = 604,800 s.
        return offline > 0 && NowSec() - offline >= Setting("ActiveImpeachChairmanOffineTimeLimit", new long[] { 7 })[0] * 24 * 3600;
    }

    private GuildPeachInfo PeachInfo(GuildStore.State g)
    {
        var info = new GuildPeachInfo { IsPeaching = Impeaching(g), NextPeachTime = g.NextImpeachMs, CanPeach = CanImpeach(g), PeachOwnerID = g.ImpeachOwner, NeedCount = g.ImpeachNeed, PeachEndTime = g.ImpeachEndMs };
        info.PeachPlayerIDs.AddRange(g.ImpeachResponders);
        return info;
    }

    /// <summary>
    /// Uses the same ChangeType channel as resource and building pushes, with the Peach field
    /// filled.
    /// </summary>
    private Task PushPeach(GuildStore.State g) =>
        PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangePeach, Peach = PeachInfo(g) });

    /// <summary>ActiveImpeachOnlineScale percent (rounded up, at least one) of the members active within
    /// ActiveImpeachOnlineDayNum days; online members and those without an OfflineTime count as active.</summary>
    private int ImpeachNeed(GuildStore.State g)
    {
        // With the default of 1 day, a member counts as active if they went offline at most 86,400
        // s ago.
        var since = NowSec() - Setting("ActiveImpeachOnlineDayNum", new long[] { 1 })[0] * 24 * 3600;
        var active = g.Members.Values.Count(m => Online(m.RoleId) != null || m.OfflineTime < 0 || m.OfflineTime >= since);
        var scale = Setting("ActiveImpeachOnlineScale", new long[] { 50 })[0];
        // Example: 7 active members at 50% need (350 + 99) / 100 = 4 votes; 0 active members still
        // need 1.
        return (int)Math.Max(1, (active * scale + 99) / 100);
    }

    /// <summary>ActiveImpeachTime is in minutes, rounded up to whole hours (at least one).</summary>
    private long ImpeachHours => Math.Max(1, (Setting("ActiveImpeachTime", new long[] { 60 })[0] + 59) / 60);

    public Task PeachAsync(GameSession s, GuildPeachReq req) => RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () =>
        req.IsCancle ? CancelPeachCoreAsync(s) : ImpeachAsync(s), false, false, !req.IsCancle);

    public Task PeachApplyAsync(GameSession s) => RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () => PeachApplyCoreAsync(s), false, false, false);

    private async Task CancelPeachCoreAsync(GameSession s)
    {
        var g = Own(s);
        // Only a running vote can be cancelled, and only by the member who started it.
        var code = g == null ? Err.GuildNotJoin
            : !Impeaching(g) ? Err.GuildImpeachGiveUpError : g.ImpeachOwner != s.Role.Id ? Err.GuildImpeachNotSelfCancel : Err.Succeed;
        if (code != Err.Succeed) { await s.SendGameAsync(Peach, new GuildPeachResp { Result = code, IsCancle = true }); return; }
        // The names and end time are read before EndImpeach clears them; the end time keeps the
        // mail key distinct for each vote.
        var initiator = g!.Members[g.ImpeachOwner].Name;
        var master = MasterName(g);
        var end = g.ImpeachEndMs;
        EndImpeach(g);
        await SaveGuildAsync(g);
        await s.SendGameAsync(Peach, new GuildPeachResp { Result = Err.Succeed, IsCancle = true });
        await PushPeach(g);
        await GuildMailAsync(g.Members.Keys, ImpeachMail(2), $"guild-impeach:{g.Id}:{end}:cancel", initiator, master);
    }

    private async Task PeachApplyCoreAsync(GameSession s)
    {
        var g = Own(s);
        var code = g == null ? Err.GuildNotJoin : !Impeaching(g) ? Err.GuildImpeachGiveUpError
            : g.ImpeachResponders.Contains(s.Role.Id) ? Err.GuildImpeachAlreadyResponse : Err.Succeed;
        if (code == Err.Succeed)
        {
            // The responder is added in memory even when the quorum is reached, so
            // ResolveImpeachAsync sees the final count.
            g!.ImpeachResponders.Add(s.Role.Id);
            if (g.ImpeachResponders.Count < g.ImpeachNeed)
                await SaveGuildAsync(g); // the quorum resolution below saves the row anyway
        }
        // The reply goes out before the vote is resolved or the new count is pushed.
        await s.SendGameAsync(PeachApply, new GuildPeachApplyResp { Result = code });
        if (code != Err.Succeed) return;
        if (g.ImpeachResponders.Count >= g.ImpeachNeed) await ResolveImpeachAsync(g, success: true);
        else await PushPeach(g);
    }

    private async Task ExpireImpeachmentsAsync()
    {
        var now = NowMs();
        // A vote that times out wins if responders still meet ImpeachNeed, and fails otherwise.
        foreach (var g in _store.List().Where(g => g.ImpeachOwner != 0 && g.ImpeachEndMs <= now))
            await ResolveImpeachAsync(g, success: g.ImpeachResponders.Count >= g.ImpeachNeed);
    }

    /// <summary>A successful vote switches designations: the master steps down into an elite (right 20)
    /// and the initiating member holds the chairman right instead.</summary>
    private async Task ResolveImpeachAsync(GuildStore.State g, bool success)
    {
        var initiatorId = g.ImpeachOwner;
        var end = g.ImpeachEndMs;
        // If the initiator is no longer a member, the vote ends quietly: the state is saved and
        // pushed, but no one is mailed.
        if (!g.Members.TryGetValue(initiatorId, out var initiator))
        {
            EndImpeach(g);
            await SaveGuildAsync(g);
            await PushPeach(g);
            return;
        }
        var master = g.Members.Values.FirstOrDefault(m => m.Official == 1);
        var masterName = master?.Name ?? "";
        if (success && master != null)
        {
            // Only the Official values change; guild leadership is swapped by designation alone.
            master.Official = EliteRight;
            initiator.Official = 1;
            Journal(g, EvLeader, new[] { master.RoleId, initiator.RoleId }, Str(master.Name), Str(initiator.Name));
        }
        // The vote is cleared and saved whether it won or lost.
        EndImpeach(g);
        await SaveGuildAsync(g);
        await PushPeach(g);
        // the whole membership is mailed the result
        if (success && master != null)
        {
            // After a takeover, members refresh first, then both changed members are pushed
            // individually.
            await RefreshMembers(g);
            await PushMember(g, initiator, GuildMemberInfoChangeNtf.Types.ChangeType.Update, 0);
            await PushMember(g, master, GuildMemberInfoChangeNtf.Types.ChangeType.Update, 0);
            await GuildMailAsync(g.Members.Keys, ImpeachMail(1), $"guild-impeach:{g.Id}:{end}:success", initiator.Name, masterName);
        }
        else await GuildMailAsync(g.Members.Keys, ImpeachMail(4), $"guild-impeach:{g.Id}:{end}:fail", initiator.Name);
    }

    /// <summary>Every impeach exit (timeout, resolution, withdrawal) starts the same ActiveImpeachCD cooldown (hours).</summary>
    private void EndImpeach(GuildStore.State g)
    {
        g.ImpeachOwner = 0;
        g.ImpeachEndMs = 0;
        g.ImpeachNeed = 0;
        g.ImpeachResponders = new List<long>();
        // Example: the default 24 hours gives NextImpeachMs = now + 86,400,000 ms.
        g.NextImpeachMs = NowMs() + Setting("ActiveImpeachCD", new long[] { 24 })[0] * 3_600_000;
    }

    /// <summary>Members are leaving during a running vote. A leaving sponsor ends the vote (the returned callback
    /// pushes the change and mails the members); leaving responders take their votes off the ballot. Returns null
    /// when nothing changed.</summary>
    private Func<Task> DropImpeacher(GuildStore.State g, IReadOnlyCollection<GuildStore.Member> leaving)
    {
        if (!Impeaching(g)) return null;
        // Only the sponsor ends the vote; leaving responders only lose their votes.
        var initiator = leaving.FirstOrDefault(m => m.RoleId == g.ImpeachOwner);
        if (initiator != null)
        {
            var masterName = MasterName(g);
            var end = g.ImpeachEndMs;
            // The state is cleared at once; the push and mail wait in the returned callback, which
            // captures the old end time and the sponsor for the mail key and text.
            EndImpeach(g);
            return async () => { await PushPeach(g); await GuildMailAsync(g.Members.Keys, ImpeachMail(3), $"guild-impeach:{g.Id}:{end}:left", initiator.Name, masterName); };
        }
        // Returns a callback only if at least one leaving member had voted.
        return g.ImpeachResponders.RemoveAll(r => leaving.Any(m => m.RoleId == r)) > 0 ? () => PushPeach(g) : null;
    }

    /// <summary>
    /// Empty when no member holds official 1.
    /// </summary>
    private static string MasterName(GuildStore.State g) => g.Members.Values.FirstOrDefault(m => m.Official == 1)?.Name ?? "";

    /// <summary>
    /// The setting name is GuildMail0 followed by n, for example GuildMail01 for n = 1, with 1000 +
    /// n as the default id.
    /// </summary>
    private int ImpeachMail(int n) => (int)Setting($"GuildMail0{n}", new long[] { 1000 + n })[0];
}
