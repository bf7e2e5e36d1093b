/*
 * Runs guild commands under role and guild reservations, processes scheduled guild merges, and
 * writes guild state and per-role guild views through role transactions. Each public entry point
 * wraps a core command in RunGuildAsync. That method builds reservation keys with GuildKeys, can
 * take the actor's state lock, and retries while owners are detaching or reservations are busy. It
 * then runs the command inside an owner scope and flushes notices after the scope is released.
 * Saves go through EnlistViews, whose post-commit callbacks update online sessions and raise the
 * membership events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Works in two passes: it prunes stale merge invites first, then settles every absorbing guild
    /// whose scheduled merge time has arrived.
    /// </summary>
    private async Task RunMergesAsync()
    {
        var now = NowSec();

        // A guild qualifies when any received invite is at least MergeLapseSec old or its sender
        // guild no longer exists. ToArray snapshots the matches before any save runs.
        foreach (var invitee in _store.List()
                     .Where(g => g.MergeInvites.Any(i =>
                         now - i.RecvSec >= MergeLapseSec ||
                         _store.Get(i.From) == null)).ToArray())
        {
            invitee.MergeInvites = LiveInvites(invitee);
            await SaveGuildAsync(invitee);
        }

        // Only the absorbing side of a pending pair is driven here. The partner is reached through
        // PendingMergeGuildId.
        foreach (var a in _store.List().Where(g =>
                     g.MergeAbsorbs && g.PendingMergeGuildId != 0 &&
                     g.MergeAtSec <= now).ToArray())
        {
            var b = _store.Get(a.PendingMergeGuildId);
            // The merge proceeds only if the partner still exists and points back at this guild;
            // otherwise members stays null and the merge is cancelled.
            var members = b == null || b.PendingMergeGuildId != a.Id
                ? null
                : MergeMembersOf(b, a);
            // The merge is cancelled when there is nobody to move or too many to fit; for example,
            // 7 moving members with a MergeRoom of 5 cancels it.
            if (members == null || members.Count == 0 ||
                members.Count > MergeRoom(a))
            {
                ClearMerge(a);
                await SaveGuildAsync(a);
                await PushBase(a, BaseChangeOf(a));
                // The partner is cleared only if it still points at this guild, so a partner that
                // is now paired elsewhere is left alone.
                if (b != null && b.PendingMergeGuildId == a.Id)
                {
                    ClearMerge(b);
                    await SaveGuildAsync(b);
                    await PushBase(b, BaseChangeOf(b));
                }

                continue;
            }

            await MergeAsync(a, b, members);
        }
    }

    /// <summary>
    /// Copies the moving members into the absorber and disbands the absorbed guild for everyone
    /// else. Roster, views and economy are committed in one transaction before sessions are
    /// refreshed and mail is sent.
    /// </summary>
    private async Task MergeAsync(GuildStore.State absorber, GuildStore.State absorbed,
        List<long> moving)
    {
        // Members of the absorbed guild who are not in the moving list are handed to
        // EnlistDisband.
        var staying = absorbed.Members.Keys.Where(id => !moving.Contains(id)).ToArray();
        // The moving members' records are captured before EnlistDisband is enlisted.
        var snapshot = moving.Select(id => absorbed.Members[id]).ToArray();
        var now = NowMs();
        var transaction = _roles.NewTransaction();
        // The absorber's member with Official 1 is passed to the disband; First throws if the
        // absorber has no such member.
        var economy = EnlistDisband(absorbed, transaction, staying,
            absorber.Members.Values.First(m => m.Official == 1).RoleId);
        foreach (var m in snapshot)
        {
            // Contributions and offline time carry over, but rank resets to EliteRight and
            // EnterTime is the merge time in milliseconds.
            absorber.Members[m.RoleId] = new GuildStore.Member
            {
                RoleId = m.RoleId, Name = m.Name, Level = m.Level,
                Career = m.Career, Official = EliteRight,
                EnterTime = now, OfflineTime = m.OfflineTime,
                CurContribute = m.CurContribute,
                HistoryContribute = m.HistoryContribute
            };
            Journal(absorber, EvJoined, [m.RoleId], [Str(m.Name)]);
        }

        ClearMerge(absorber);
        // The cooldown is the current second plus the first value of the GuildMergeTimeCD setting,
        // which defaults to one Week.
        absorber.MergeCooldownSec = NowSec() +
                                    Setting("GuildMergeTimeCD", [Week])[0];
        // Invites from the absorbed guild are dropped together with the lapsed ones.
        absorber.MergeInvites = LiveInvites(absorber).Where(i =>
            i.From != absorbed.Id).ToList();
        _store.EnlistSave(absorber, transaction, "Guild merge roster write failed");
        EnlistViews(absorber, transaction);
        transaction.WithEconomy(economy);
        await _roles.CommitAsync(transaction, "guild/merge");
        // Session-side updates run only after the commit has succeeded.
        await RefreshMembers(absorber);
        foreach (var id in staying)
        {
            var s = Online(id);
            if (s != null)
                await ClearMember(s, absorbed);
        }

        // The mail key combines both guild ids, for example guild-merge:10:20.
        await GuildMailAsync(absorber.Members.Keys, (int)Setting("GuildMail21", [1121])[0],
            $"guild-merge:{absorber.Id}:{absorbed.Id}",
            absorbed.Name);
    }

    /// <summary>
    /// Loops until it holds an owner scope covering every needed key. Every path that loops or
    /// throws gives the state lock back first, because a continue inside the try still runs the
    /// finally block.
    /// </summary>
    private async Task RunGuildAsync(GameSession? actor, IEnumerable<long> guildIds,
        IEnumerable<long> roleIds, Func<Task> command, bool maintenance = false,
        bool disband = false, bool characterGate = false)
    {
        var owners = _owners;
        // Non-positive ids are dropped and duplicates removed before keys are built.
        var requestedGuilds = guildIds.Where(id => id > 0).Distinct().ToArray();
        var requestedRoles = roleIds.Where(id => id > 0).Distinct().ToArray();
        // Role and attachment are captured so the command can be refused if the session is
        // re-attached while this call waits.
        var attachment = actor?.Attachment;
        var requestedRole = actor?.Role;
        OwnerNotices? notices;
        while (true)
        {
            // Keys are recomputed on each pass because guild membership can change while this call
            // waits.
            var keys = GuildKeys(actor, actor?.Role?.Id, requestedGuilds, requestedRoles,
                maintenance, disband);
            // The state lock is taken before the reservation attempt and is released before any
            // wait.
            if (characterGate)
                await actor!.StateLock.WaitAsync();

            var context = owners.Current;
            // With no context, or only a runtime-only one, the loop first waits for any quiescing
            // role owners named by RolePart keys to finish detaching.
            if (context is not { RuntimeOnly: false })
            {
                var detaching = keys.Where(key =>
                        key.Kind == ReservationKind.RolePart)
                    .Select(key => owners.Get(long.Parse(key.Id, System.Globalization.CultureInfo.InvariantCulture)))
                    .Where(owner => owner?.State ==
                                    RoleOwnerState.Quiescing)
                    .Select(owner => owner!.Detaching)
                    .Distinct()
                    .OfType<Task>()
                    .ToArray();
                if (detaching.Length > 0)
                {
                    if (characterGate)
                        actor!.StateLock.Release();

                    await Task.WhenAll(detaching);
                    continue;
                }
            }

            LegacyOwnerScope? scope;
            try
            {
                scope = owners.TryEnter("guild/ordinary", keys);
            }
            catch
            {
                if (characterGate)
                    actor!.StateLock.Release();

                throw;
            }

            // A null scope means the keys are busy. The Changed task is read before the lock is
            // released, and the loop retries once it completes.
            if (scope == null)
            {
                var changed = owners.Reservations.Changed;
                if (characterGate)
                    actor!.StateLock.Release();

                await changed;
                continue;
            }

            notices = null;
            try
            {
                // Keys are built again inside the scope. If the reservations no longer cover them
                // and the audit rejects the gap, the scope is released and the loop retries.
                if (!owners.Reservations.Covers(scope.Context.Operation,
                        GuildKeys(actor, actor?.Role?.Id, requestedGuilds, requestedRoles,
                            maintenance, disband)) &&
                    !owners.AuditUncovered(
                        "guild/ordinary under " + scope.Context.Origin +
                        " needs " + string.Join(",", keys)))
                {
                    continue;
                }

                // A replaced role or attachment aborts the command with OperationCanceledException
                // instead of running it against a different character.
                if (actor != null && (!ReferenceEquals(actor.Role, requestedRole) ||
                                      !ReferenceEquals(actor.Attachment, attachment)))
                {
                    throw new OperationCanceledException(
                        "Guild requester changed attachment.");
                }

                if (actor?.Owner is { } owner)
                    scope.Context.Pin(owner);

                // Notices are created only when the context has none yet. Nested calls therefore
                // reuse the outer collector, and only the creator flushes.
                notices = scope.Context.Notices == null
                    ? new OwnerNotices(scope.Context) : null;
                await command();
            }
            finally
            {
                // Notices are disposed first, then the scope, then the state lock.
                notices?.Dispose();
                scope.Dispose();
                if (characterGate)
                    actor!.StateLock.Release();
            }

            break;
        }

        // Flushing happens after the scope and lock are released.
        if (notices != null)
            await notices.FlushAsync();
    }

    internal ReservationKey[] OwnGuildKeys(GameSession s) =>
        GuildKeys(s, s.Role?.Id, [], [], false, false);

    /// <summary>
    /// Maintenance reserves every guild; otherwise only the requested guilds plus the actor's
    /// current guild. For example, an actor with role 7 in guild 3 (members 7 and 8) who requests
    /// role 9 gets keys guild 3, the ordinary catalog, and WholeRole for 7, 8 and 9.
    /// </summary>
    private ReservationKey[] GuildKeys(GameSession? actor, long? roleId,
        long[] requestedGuilds, long[] requestedRoles,
        bool maintenance, bool disband)
    {
        var guilds = maintenance
            ? _store.List()
            : new List<GuildStore.State>(requestedGuilds
                .Append(actor?.Role == null
                    ? 0
                    : _store.ForRole(actor.Role.Id)?.Id ?? 0)
                .Where(id => id > 0).Distinct().Select(_store.Get).OfType<GuildStore.State>());

        var keys = new List<ReservationKey>();
        keys.AddRange(guilds.Select(g => ReservationKey.Entity(
            "guild", g.Id.ToString(), "state")));
        // The catalog key is always included.
        keys.Add(ReservationKey.Entity("guild-catalog", "ordinary", "state"));
        // The market key is added only for maintenance or disband.
        keys.AddRange(maintenance || disband
            ? [ReservationKey.Entity("guild_market", "1", "state")]
            : []);
        keys.AddRange(guilds.SelectMany(g => g.Members.Keys)
            .Concat(requestedRoles).Concat(roleId.HasValue ? [roleId.Value] : (long[])[])
            .Distinct().Select(id => ReservationKey.Role(id, "WholeRole")));
        return keys.ToArray();
    }

    public Task CreateAsync(GameSession s, GuildCreateReq req) =>
        RunGuildAsync(s, [], [], () => CreateCoreAsync(s, req), characterGate: true);

    internal Task CreateInstantAsync(GameSession s, GuildCreateReq req) =>
        RunGuildAsync(s, [], [], () => CreateCoreAsync(s, req, instant: true),
            characterGate: true);

    /// <summary>
    /// The positional true is the maintenance flag, so applying reserves every guild and the market
    /// key, not just the requested guilds. The same holds for ApplyOpeAsync and BuildUpgradeAsync.
    /// </summary>
    public Task ApplyAsync(GameSession s, GuildEnterApplyReq req) =>
        RunGuildAsync(s, req.GuildIds, [], () => ApplyCoreAsync(s, req), true);

    public Task ApplyOpeAsync(GameSession s, GuildEnterApplyOpeReq req) =>
        RunGuildAsync(s, [], req.PlayerIds, () => ApplyOpeCoreAsync(s, req), true);

    public Task InviteAsync(GameSession s, GuildInviteReq req) =>
        RunGuildAsync(s, [], req.TarPlayerID, () => InviteCoreAsync(s, req));

    public Task InviteAckAsync(GameSession s, GuildInviteAckReq req) =>
        RunGuildAsync(s, [req.GuildID], [], () => InviteAckCoreAsync(s, req));

    public Task ChangeOfficialAsync(GameSession s, GuildChangeOfficialReq req) =>
        RunGuildAsync(s, [], [req.TarPlayerID], () => ChangeOfficialCoreAsync(s, req));

    public Task LeaveAsync(GameSession s) =>
        RunGuildAsync(s, [], [], () => LeaveCoreAsync(s), disband: true);

    public Task KickAsync(GameSession s, GuildMemberKickReq req) =>
        RunGuildAsync(s, [], req.TarPlayerIDs, () => KickCoreAsync(s, req));

    /// <summary>
    /// The state lock is taken only for a real rename, not for a name check.
    /// </summary>
    public Task EditAsync(GameSession s, GuildEditReq req) =>
        RunGuildAsync(s, [], [], () => EditCoreAsync(s, req),
            characterGate: req.Tp == GuildEditReq.Types.EditType.EditName && !req.IsCheck);

    public Task BuildUpgradeAsync(GameSession s, GuildBuildLevelUpReq req) =>
        RunGuildAsync(s, [], [], () => BuildUpgradeCoreAsync(s, req), true);

    public Task RecruitAsync(GameSession s, GuildRecruitReq req) =>
        RunGuildAsync(s, [], [], () => HandleRecruitAsync(s, req));

    public Task CancelCreateAsync(GameSession s) =>
        RunGuildAsync(s, [], [], () => CancelCreateCoreAsync(s), disband: true);

    public Task HelperOpeAsync(GameSession s, GuildCreateHelperOpeReq req) =>
        RunGuildAsync(s, req.GuildIds, [], () => HelperOpeCoreAsync(s, req));

    public Task HelperLeaveAsync(GameSession s, GuildCreateHelperLeaveReq req) =>
        RunGuildAsync(s, [], [], () => HelperLeaveCoreAsync(s, req));

    /// <summary>
    /// When a non-runtime-only context is already current, login runs directly inside it instead of
    /// acquiring a new scope.
    /// </summary>
    public Task LoginAsync(GameSession s) =>
        _owners.Current is { RuntimeOnly: false }
            ? LoginCoreAsync(s)
            : RunGuildAsync(s, [], [], () => LoginCoreAsync(s));

    public Task OnlineChangedAsync(GameSession s, bool online) =>
        RunGuildAsync(s, [], [], () => OnlineChangedCoreAsync(s, online));

    /// <summary>
    /// Runs with no actor and reserves every guild.
    /// </summary>
    public Task ReconcileAsync() =>
        RunGuildAsync(null, [], [], ReconcileCoreAsync, maintenance: true);

    public Task RecommendAsync(GameSession s, GuildRecommendListReq req) =>
        RunGuildAsync(s, [], [], () => RecommendCoreAsync(s, req));

    public Task HelperListAsync(GameSession s, GuildCreateHelperListReq req) =>
        RunGuildAsync(s, [], [], () => HelperListCoreAsync(s, req));

    public Task DetailAsync(GameSession s, GuildDetailInfoReq req) =>
        RunGuildAsync(s, [req.GuildId], [], () => DetailCoreAsync(s, req));

    public Task SceneGuildIdAsync(GameSession s) =>
        RunGuildAsync(s, [], [], () => SceneGuildIdCoreAsync(s));

    public Task SyncOnceAsync(GameSession s, SyncGuildDataOnceReq req) =>
        RunGuildAsync(s, [], [], () => SyncOnceCoreAsync(s, req));

    public Task MemberIdsAsync(GameSession s, GuildMemberIDListReq req) =>
        RunGuildAsync(s, [], [], () => MemberIdsCoreAsync(s, req));

    public Task LeagueMgrDataAsync(GameSession s, uint id) =>
        RunGuildAsync(s, [], [], () => LeagueMgrDataCoreAsync(s, id));

    public Task LeagueInfoAsync(GameSession s, uint id) =>
        RunGuildAsync(s, [], [], () => LeagueInfoCoreAsync(s, id));

    public Task LeagueGroupInfoAsync(GameSession s, uint id) =>
        RunGuildAsync(s, [], [], () => LeagueGroupInfoCoreAsync(s, id));

    /// <summary>
    /// Adds one view write for each current member and each removed role, skipping writes that
    /// would change nothing. When deferUnavailable is set, roles whose owner cannot be pinned by
    /// the active context are skipped.
    /// </summary>
    private void EnlistViews(
        GuildStore.State guild,
        RoleItemPlanBuilder transaction,
        IEnumerable<long>? removed = null,
        bool deferUnavailable = false)
    {
        foreach (var roleId in guild.Members.Keys.Concat(removed ?? [])
                     .Distinct())
        {
            if (deferUnavailable)
            {
                var activeContext = _owners.Current;
                if (activeContext is { } && !activeContext.CanPin(_owners.Get(roleId)))
                    continue;
            }
            var online = Online(roleId);
            // The baseline view comes from the online session if there is one, otherwise from
            // Personal.
            var current = online?.Guild ?? Personal(roleId);
            var hasMember = guild.Members.TryGetValue(roleId, out var member);
            // Members get their in-guild view; removed roles get a guildless view that keeps this
            // guild as LastGuildId.
            var view = hasMember ? RoleInfo(guild, member!, current) : WithoutGuild(current);
            if (!hasMember)
                view.LastGuildId = guild.Id;

            // A guild id of 0 marks a generated view. The unchanged check is skipped for it, and
            // the id is copied into the view in the commit callback.
            var generated = guild.Id == 0 && hasMember;
            var bytes = view.ToByteArray();
            if (!generated)
            {
                // The write is skipped when the stored bytes already match and any online view is
                // equal.
                var currentBytes = _roles.LoadGuildInfo(roleId);
                if (currentBytes != null &&
                    currentBytes.AsSpan().SequenceEqual(bytes) &&
                    (online == null || Equals(online.Guild, view)))
                {
                    continue;
                }
            }

            // The callback runs after commit and swaps the session view. Chat and GuildIdChanged
            // are notified only when the guild id changes; MembershipChanged fires when the guild
            // id or the official rank changes.
            transaction.Add(
                new GuildRoleViewWritePlan(roleId, view, generated),
                _ =>
                {
                    if (generated)
                        view.GuildId = guild.Id;
                    if (online != null)
                    {
                        var previousGuild = online.Guild?.GuildId ?? 0L;
                        var previousOfficial = online.Guild?.Official ?? 0L;
                        online.Guild = view;
                        if (previousGuild != view.GuildId)
                        {
                            _chat.GuildMembershipChanged(online, previousGuild);
                            foreach (var changed in GuildIdChanged)
                                changed(online);
                        }
                        if (previousGuild != view.GuildId ||
                            previousOfficial != view.Official)
                        {
                            foreach (var changed in MembershipChanged)
                                changed(online);
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Returns false only for SQLite primary-key (1555) or unique (2067) constraint failures; any
    /// other exception propagates.
    /// </summary>
    private async Task<bool> SaveGuildAsync(GuildStore.State guild,
        IEnumerable<long>? removed = null, EconomyEnvelope? economy = null)
    {
        var transaction = _roles.NewTransaction();
        _store.EnlistSave(guild, transaction, "Guild disappeared during save.");
        EnlistViews(guild, transaction, removed);
        if (economy != null)
            transaction.WithEconomy(economy);
        try
        {
            await _roles.CommitAsync(transaction, "guild/ordinary-save");
            return true;
        }
        catch (SqliteException exception)
            when (exception.SqliteExtendedErrorCode is 1555 or 2067)
        {
            return false;
        }
    }

    private async Task SavePersonalAsync(GameSession session, DBRoleGuildInfo view)
    {
        var blob = view.ToByteArray();
        // When the blob is unchanged, no transaction is made and the session view is simply
        // replaced.
        if (_roles.BlobUnchanged(session.Role.Id, "guild_info", blob))
        {
            session.Guild = view;
            return;
        }
        var transaction = _roles.NewTransaction();
        transaction.RoleBlob(session.Role.Id, "guild_info", blob);
        await _roles.CommitAsync(transaction, "guild/personal",
            _ => session.Guild = view);
    }

    /// <summary>
    /// Commits only the disband economy, for every current member and removed role. The first of
    /// those roles is passed as the receiving role, and First throws if both lists are empty.
    /// </summary>
    private async Task DeleteGuildAsync(
        GuildStore.State guild,
        IEnumerable<long>? removed = null)
    {
        var transaction = _roles.NewTransaction();
        var recoveryRoles = guild.Members.Keys.Concat(removed ?? [])
            .Distinct().ToArray();
        transaction.WithEconomy(
            EnlistDisband(guild, transaction, recoveryRoles, recoveryRoles.First()));
        await _roles.CommitAsync(transaction, "guild/disband-recovery");
    }
}
