/*
 * Keeps each guild's voice channels in memory and answers the client voice requests routed to it
 * by message id: joining, leaving, speak modes, mic applications, kicks and bans, and invitations.
 * All state sits behind _sync. _byGuild holds each guild's channel array, where each channel has
 * its seats, applications, blocks and mode. _where maps every seated role back to its guild and
 * channel index, and _inviteStates holds each role's invite timing. Each handler checks and
 * changes state under the lock, then replies to the caller outside it, then pushes a fresh channel
 * snapshot to the members still seated. Tick runs a sweep once a second that prunes expired
 * entries and posts rechecks to the game loop for seats whose session or guild no longer matches;
 * the membership and rights hooks also post their work to the loop.
 */
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Messaging;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>Voice channel service.</summary>
public sealed class GuildVoiceService(
    GameData data, GuildStore store, GuildService guilds, SessionRegistry sessions, GameLoop loop, TimeProvider clock) :
    IMessageModule, IGameTicker
{
    /// <summary>Channel service enrolment and query.</summary>
    public const uint JoinMsg = 83700, LeaveMsg = 83701, SetSpeakModeMsg = 83702;
    /// <summary>Channel service requests and permissions.</summary>
    public const uint ApplyMicMsg = 83703, HandleApplyMsg = 83704, KickMsg = 83705;

    /// <summary>Channel service requests and permissions.</summary>
    public const uint UnbanMsg = 83706, UpdateNotify = 83709, KickedNotify = 83711;

    /// <summary>Channel service requests and permissions.</summary>
    public const uint BlackListMsg = 83721, SetSpeakPermissionMsg = 83722, AllMemberCountMsg = 83723;

    /// <summary>Channel invitations.</summary>
    public const uint InviteMsg = 83707, InviteResponseMsg = 83708;

    /// <summary>Channel invitations.</summary>
    public const uint InviteNotify = 83716;

    /// <summary>Channel invitations.</summary>
    public const uint NotInCooldownMsg = 83720;
    /// <summary>Rights for controlling voice channels.</summary>
    public const int VoiceRight = 23;
    /// <summary>Longest reason allowed in a microphone application.</summary>
    public const int MaxReasonLength = 50;
    /// <summary>Number of channels by default.</summary>
    private const int DefaultChannelCount = 3;
    /// <summary>A kick blocks the player from the channel for one day by default.</summary>
    private const long DefaultBlockMs = 24 * 60 * 60 * 1000L;

    /// <summary>
    /// Fallback invite cooldown of 15,000 ms (15 s) and reject window of 600,000 ms (10 min), used
    /// when the guild settings table has no usable value.
    /// </summary>
    private const long DefaultInviteCooldownMs = 15000, DefaultInviteRejectMs = 10 * 60000;
    /// <summary>
    /// Applied after duplicates are removed, so a request listing 150 distinct ids only processes
    /// the first 100.
    /// </summary>
    private const int MaxInviteTargets = 100;
    private static readonly TimeSpan SweepInterval = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Guards every dictionary below and the contents of every Channel. Handlers release it before
    /// awaiting any send, so no network write happens while it is held.
    /// </summary>
    private readonly object _sync = new();
    /// <summary>
    /// Filled lazily by Channels and emptied by PruneBlocks once every channel of a guild is idle,
    /// unblocked and in Free mode.
    /// </summary>
    private readonly Dictionary<long, Channel[]> _byGuild = [];
    /// <summary>
    /// Reverse index from role to seat. It must agree with Channel.Members; Unseat removes from
    /// both so the two stay in step.
    /// </summary>
    private readonly Dictionary<long, (long Guild, int Index)> _where = [];
    /// <summary>
    /// Roles with a recheck already posted, so a slow recheck is not posted again by each later
    /// one-second sweep.
    /// </summary>
    private readonly HashSet<long> _rechecking = [];
    /// <summary>
    /// Per role: when it was last invited and until when it refuses all invites. An entry is
    /// dropped once both times have passed.
    /// </summary>
    private readonly Dictionary<long, (long AtMs, long RejectUntilMs)> _inviteStates = [];
    /// <summary>
    /// Game time of the last sweep; it starts at zero, so the first tick at or after one second
    /// runs a sweep.
    /// </summary>
    private TimeSpan _lastSweep;

    /// <inheritdoc/>
    public void Map(MessageRoutes routes)
    {
        // Needs no request body; the reply is built synchronously by Counts.
        routes.Map(AllMemberCountMsg, "guildVoice", (s, _, _) => s.SendGameAsync(AllMemberCountMsg, Counts(s)));
        // Each handler below parses its request with the generated message parser before any
        // checks run, so a malformed body fails in parsing.
        routes.Map(JoinMsg, "guildVoice",
            (s, _, body) => JoinAsync(s, GuildVoiceChannelJoinReq.Parser.ParseFrom(body.Span)));
        routes.Map(LeaveMsg, "guildVoice",
            (s, _, body) => LeaveAsync(s, GuildVoiceChannelLeaveReq.Parser.ParseFrom(body.Span)));
        routes.Map(SetSpeakModeMsg, "guildVoice",
            (s, _, body) => SetModeAsync(s, GuildVoiceChannelSetSpeakModeReq.Parser.ParseFrom(body.Span)));
        routes.Map(ApplyMicMsg, "guildVoice",
            (s, _, body) => ApplyAsync(s, GuildVoiceChannelApplyMicReq.Parser.ParseFrom(body.Span)));
        routes.Map(HandleApplyMsg, "guildVoice",
            (s, _, body) => HandleApplyAsync(s, GuildVoiceChannelHandleApplyReq.Parser.ParseFrom(body.Span)));
        routes.Map(SetSpeakPermissionMsg, "guildVoice",
            (s, _, body) => SetPermissionAsync(s, GuildVoiceChannelSetSpeakPermissionReq.Parser.ParseFrom(body.Span)));
        routes.Map(KickMsg, "guildVoice",
            (s, _, body) => KickAsync(s, GuildVoiceChannelKickPlayerReq.Parser.ParseFrom(body.Span)));
        routes.Map(UnbanMsg, "guildVoice",
            (s, _, body) => UnbanAsync(s, GuildVoiceChannelUnbanPlayerReq.Parser.ParseFrom(body.Span)));
        routes.Map(BlackListMsg, "guildVoice",
            (s, _, body) => BlackListAsync(s, GuildVoiceChannelGetBlackListReq.Parser.ParseFrom(body.Span)));
        // The list of guild members who could be invited now, built by Invitable.
        routes.Map(NotInCooldownMsg, "guildVoice", (s, _, _) => s.SendGameAsync(NotInCooldownMsg, Invitable(s)));
        routes.Map(InviteMsg, "guildVoice",
            (s, _, body) => InviteAsync(s, GuildVoiceChannelInviteReq.Parser.ParseFrom(body.Span)));
        routes.Map(InviteResponseMsg, "guildVoice",
            (s, _, body) => InviteResponseAsync(s, GuildVoiceChannelInviteResponseReq.Parser.ParseFrom(body.Span)));
    }

    /// <summary>Rechecks the role's voice seat after its guild membership changed.</summary>
    public void OnMembershipChanged(GameSession session)
    {
        // A session with no role has no seat to check.
        if (session.Role is { } role)
        {
            // Posted to the game loop rather than run inline, so the recheck sees the guild store
            // after the change has finished.
            loop.Post(() => RecheckAsync(role.Id));
        }
    }

    /// <summary>Pushes the occupied channels again after the guild's rights changed.</summary>
    public void OnRightsChanged(long guildId) => loop.Post(async () =>
    {
        // If the guild no longer exists there is nothing to push.
        var guild = store.Get(guildId);

        if (guild is null)
        {
            return;
        }

        Channel[] channels;
        // Takes a snapshot of the occupied channels under the lock; empty channels are skipped
        // because a push to them would reach no one.
        lock (_sync)
        {
            channels = _byGuild.TryGetValue(guildId, out var cached)
                ? [.. cached.Where(c => c.Members.Count > 0)]
                : [];
        }

        foreach (var channel in channels)
        {
            // Pushes happen outside the lock. Each one recomputes HasSpeakPermission, which
            // depends on the new rights through IsManager.
            await PushAsync(guild, channel).ConfigureAwait(false);
        }
    });

    /// <inheritdoc/>
    public void Tick(GameTime time)
    {
        // Limits the sweep to once per SweepInterval of game time, no matter how often Tick is
        // called.
        if (time.Now - _lastSweep < SweepInterval)
        {
            return;
        }

        _lastSweep = time.Now;

        List<long> enrolled;
        lock (_sync)
        {
            // Expired blocks and invite states are pruned here as well as lazily, so idle guilds
            // can be removed from _byGuild.
            PruneBlocks();
            PruneInviteStates();
            // Copies the keys so the checks below can run without holding the lock.
            enrolled = [.. _where.Keys];
        }

        if (enrolled.Count == 0)
        {
            return;
        }

        // Maps role id to its live session. A seated role missing from it is treated as offline by
        // OwnsSeat.
        var online = sessions.All().Where(s => s.Role is not null).ToDictionary(s => s.Role!.Id);

        foreach (var role in enrolled)
        {
            // A seat is kept untouched only if the role's live session is the one in the seat and
            // the guild store still puts the role in the seat's guild. For example, a role that
            // moved to another guild fails the second test and gets a recheck.
            if (OwnsSeat(role, online.GetValueOrDefault(role)) && store.ForRole(role)?.Id == Where(role)?.Guild)
            {
                continue;
            }

            lock (_sync)
            {
                // Add returns false when a recheck for this role is still pending, so no duplicate
                // is posted.
                if (!_rechecking.Add(role)) continue;
            }
            loop.Post(async () =>
            {
                // The finally block clears the pending mark even if the recheck throws, so a later
                // sweep can try again.
                try { await RecheckAsync(role).ConfigureAwait(false); }
                finally {
                    lock (_sync)
                    {
                        _rechecking.Remove(role);
                    }
                }
            });
        }
    }

    /// <summary>Server-authoritative &quot;in the seat&quot; judgement.</summary>
    public bool IsSeated(long role, long guildId, int index)
    {
        lock (_sync)
        {
            // True only for an exact match of both guild and channel index.
            return _where.TryGetValue(role, out var at) && at.Guild == guildId && at.Index == index;
        }
    }

    /// <summary>
    /// The server-authoritative permissions to speak are gated by the voice bridge - including the
    /// administrator permissions (23).
    /// </summary>
    public bool MaySpeak(long role)
    {
        lock (_sync)
        {
            // Roles with no seat are not restricted here; the gate only limits seated members of
            // channels that are in Order mode.
            if (!_where.TryGetValue(role, out var seated) || !_byGuild.TryGetValue(seated.Guild, out var channels))
            {
                return true;
            }

            var channel = channels[seated.Index];

            // Free mode lets everyone speak. A role missing from the channel's Members has no seat
            // to restrict.
            if (channel.Mode == GuildSpeakAuthorityType.Free || !channel.Members.TryGetValue(role, out var seat))
            {
                return true;
            }

            var guild = store.Get(seated.Guild);
            // A missing guild also allows speech. Otherwise, in Order mode, the role needs a
            // granted seat or the voice right.
            return guild is null || CanSpeak(guild, channel, role, seat);
        }
    }

    // ---- Channel management ---------------------------------------------
    private GuildVoiceChannelGetAllMemberCountRsp Counts(GameSession s)
    {
        var rsp = new GuildVoiceChannelGetAllMemberCountRsp();
        var guild = Guild(s);

        if (guild is null)
        {
            rsp.ErrorCode = (int)GuildError.NotInGuild;
            return rsp;
        }

        lock (_sync)
        {
            // Channels creates the guild's array if it is missing, so a count query alone brings
            // the channels into being; a later sweep prunes them if they stay idle.
            foreach (var channel in Channels(guild.Id))
            {
                rsp.ChannelCounts.Add(
                    new ChannelMemberCount { ChannelIndex = channel.Index, MemberCount = channel.Members.Count });
            }
        }

        return rsp;
    }

    /// <summary>
    /// Joining and accepting an invite share SeatAsync; only the reply message type differs.
    /// </summary>
    private Task JoinAsync(GameSession s, GuildVoiceChannelJoinReq req) =>
        SeatAsync(s, req.ChannelIndex, (code, info) =>
            s.SendGameAsync(JoinMsg, new GuildVoiceChannelJoinRsp { ErrorCode = code, ChannelInfo = info }));

    private async Task SeatAsync(GameSession s, int index, Func<int, GuildVoiceChannelInfo?, Task> reply)
    {
        // Handlers assume a role-bound session; a session without a role fails here.
        var self = s.Role!.Id;
        var guild = Guild(s);
        int code;
        GuildVoiceChannelInfo? info = null;
        Channel? joined = null;
        Channel? left = null;
        GuildStore.State? formerGuild = null;
        lock (_sync)
        {
            // The role still has a seat, but this session is not the one holding it (for example
            // after a reconnect). The stale seat is cleared first so the role can sit again; its
            // old guild is kept so the departure can be pushed.
            if (_where.TryGetValue(self, out var former) && !OwnsSeat(self, s))
            {
                formerGuild = store.Get(former.Guild);
                left = Unseat(self);
            }

            // The checks run in this order: not in a guild, then an invalid index (reported as
            // MemberNotFound), then already seated in this channel or another one, then blocked.
            // IsBlocked also deletes a block that has expired.
            code = guild is null
                ? (int)GuildError.NotInGuild
                : !ValidIndex(index)
                    ? (int)GuildError.MemberNotFound
                    : _where.TryGetValue(self, out var seated)
                        ? seated.Guild == guild.Id && seated.Index == index
                            ? (int)GuildError.VoiceMemberAlreadyInChannel
                            : (int)GuildError.VoiceMemberAlreadyInOtherChannel
                        : IsBlocked(Channels(guild.Id)[index], self)
                            ? (int)GuildError.VoiceMemberBlocked
                            : 0;

            if (code == 0)
            {
                joined = Channels(guild!.Id)[index];
                // The new seat records this session and the join time, and starts without a speak
                // grant.
                joined.Members[self] = new Seat(s, NowMs());
                _where[self] = (guild.Id, index);
                info = Info(guild, joined);
            }
        }

        // The caller gets its reply and channel snapshot before any member is notified.
        await reply(code, info).ConfigureAwait(false);

        // If the stale seat was in the same channel that was just joined, the push below covers
        // it, so a second push is skipped.
        if (left is not null && !ReferenceEquals(left, joined) && formerGuild is not null)
        {
            await PushAsync(formerGuild, left).ConfigureAwait(false);
        }

        if (joined is not null)
        {
            // The joiner is left out of the push because the reply already carried the same
            // snapshot.
            await PushAsync(guild!, joined, exceptRole: self).ConfigureAwait(false);
        }
    }

    private async Task LeaveAsync(GameSession s, GuildVoiceChannelLeaveReq req)
    {
        var self = s.Role!.Id;
        var guild = Guild(s);
        Channel? left = null;

        lock (_sync)
        {
            // Leaving needs the owning session and the exact guild and channel. A stale or
            // mismatched request unseats nothing and gets VoiceMemberNotInChannel.
            if (guild is not null && OwnsSeat(self, s) && _where.TryGetValue(self, out var seated) &&
                seated.Guild == guild.Id && seated.Index == req.ChannelIndex)
            {
                left = Unseat(self);
            }
        }

        await s.SendGameAsync(LeaveMsg, new GuildVoiceChannelLeaveRsp {
            ErrorCode = guild is null ? (int)GuildError.NotInGuild : left is null
                ? (int)GuildError.VoiceMemberNotInChannel : 0
        }).ConfigureAwait(false);

        if (left is not null)
        {
            await PushAsync(guild!, left).ConfigureAwait(false);
        }
    }

    private async Task SetModeAsync(GameSession s, GuildVoiceChannelSetSpeakModeReq req)
    {
        // Changing the mode requires a manager who is seated in that same channel.
        var (code, guild, channel) = Managed(s, req.ChannelIndex, mustBeSeated: true);

        if (code == 0)
        {
            lock (_sync)
            {
                // Changing to a different mode revokes all grants and clears pending applications;
                // asking for the current mode changes nothing.
                SwitchMode(channel!, req.SpeakMode);
            }
        }

        await s.SendGameAsync(SetSpeakModeMsg, new GuildVoiceChannelSetSpeakModeRsp { ErrorCode = code })
            .ConfigureAwait(false);

        if (code == 0)
        {
            await PushAsync(guild!, channel!).ConfigureAwait(false);
        }
    }

    private async Task ApplyAsync(GameSession s, GuildVoiceChannelApplyMicReq req)
    {
        var self = s.Role!.Id;
        string reason;
        // The applicant must be seated in this channel through this session.
        var (code, guild, channel) = Seated(s, req.ChannelIndex);

        // A missing reason is treated as empty, so it passes the length check.
        reason = req.Reason ?? "";

        lock (_sync)
        {
            if (code == 0)
            {
                // Checks run in this order, and the first failure wins: not seated, Free mode,
                // manager (who can already speak), already granted, already applied, reason too
                // long. For example, a 51-character reason fails only after every earlier check
                // passes.
                code = !channel!.Members.TryGetValue(self, out var seat)
                    ? (int)GuildError.VoiceMemberNotInChannel
                    : channel.Mode == GuildSpeakAuthorityType.Free
                        ? (int)GuildError.VoiceSpeakFree
                        : IsManager(guild!, self)
                            ? (int)GuildError.VoiceManagerIsAuthorized
                            : seat.Granted
                                ? (int)GuildError.VoiceAlreadyAuthorized
                                : channel.Applications.Any(a => a.Role == self)
                                    ? (int)GuildError.VoiceAlreadyApplied
                                    : reason.Length > MaxReasonLength
                                        ? (int)GuildError.VoiceReasonTooLong
                                        : 0;

                if (code == 0)
                {
                    // Applications keep the order they arrived in, and Info lists them in that
                    // order.
                    channel.Applications.Add(new Application(self, reason, NowMs()));
                }
            }
        }

        await s.SendGameAsync(ApplyMicMsg, new GuildVoiceChannelApplyMicRsp { ErrorCode = code })
            .ConfigureAwait(false);

        if (code == 0)
        {
            await PushAsync(guild!, channel!).ConfigureAwait(false);
        }
    }

    private async Task HandleApplyAsync(GameSession s, GuildVoiceChannelHandleApplyReq req)
    {
        var (code, guild, channel) = Managed(s, req.ChannelIndex, mustBeSeated: true);

        lock (_sync)
        {
            if (code == 0)
            {
                // RemoveAll drops the application whether it is approved or refused. A return of 0
                // means there was nothing to handle.
                code = channel!.Mode != GuildSpeakAuthorityType.Order
                    ? (int)GuildError.VoiceNotInOrder
                    : channel.Applications.RemoveAll(a => a.Role == req.TargetPlayerId) == 0
                        ? (int)GuildError.VoiceNotApplied
                        : 0;

                // A grant is only set if the target is still seated; an approval for someone who
                // has left just removes the application.
                if (code == 0 && req.IsAgree && channel.Members.TryGetValue(req.TargetPlayerId, out var seat))
                {
                    seat.Granted = true;
                }
            }
        }

        await s.SendGameAsync(HandleApplyMsg, new GuildVoiceChannelHandleApplyRsp { ErrorCode = code })
            .ConfigureAwait(false);

        if (code == 0)
        {
            await PushAsync(guild!, channel!).ConfigureAwait(false);
        }
    }

    private async Task SetPermissionAsync(GameSession s, GuildVoiceChannelSetSpeakPermissionReq req)
    {
        var (code, guild, channel) = Managed(s, req.ChannelIndex, mustBeSeated: true);

        lock (_sync)
        {
            if (code == 0)
            {
                // Every item is checked before anything changes, so the first bad item rejects the
                // whole request and no grants are applied.
                foreach (var item in req.PermissionItems)
                {
                    if (!channel!.Members.ContainsKey(item.TargetPlayerId))
                    {
                        code = (int)GuildError.VoiceMemberNotInChannel;
                        break;
                    }

                    // Revoking the leader's permission is refused, but granting it is allowed.
                    if (!item.GrantPermission && IsLeader(guild!, item.TargetPlayerId))
                    {
                        code = (int)GuildError.VoiceCannotRestrictLeader;
                        break;
                    }
                }

                if (code == 0)
                {
                    // The mode is switched before the grants are applied, because a mode change
                    // clears all grants and would otherwise wipe the new ones.
                    SwitchMode(channel!, req.SpeakMode);
                }

                if (code == 0)
                {
                    foreach (var item in req.PermissionItems)
                    {
                        // The indexer cannot miss here: each target was checked above while
                        // holding the same lock. If a target appears twice, its last item wins.
                        channel!.Members[item.TargetPlayerId].Granted = item.GrantPermission;
                        channel.Applications.RemoveAll(a => a.Role == item.TargetPlayerId);
                    }
                }
            }
        }

        await s.SendGameAsync(SetSpeakPermissionMsg, new GuildVoiceChannelSetSpeakPermissionRsp { ErrorCode = code })
            .ConfigureAwait(false);

        if (code == 0)
        {
            await PushAsync(guild!, channel!).ConfigureAwait(false);
        }
    }

    private async Task KickAsync(GameSession s, GuildVoiceChannelKickPlayerReq req)
    {
        var self = s.Role!.Id;
        var (code, guild, channel) = Managed(s, req.ChannelIndex, mustBeSeated: true);

        lock (_sync)
        {
            if (code == 0)
            {
                // Checks run in this order: kicking yourself, kicking the leader, and a target who
                // is not in this channel.
                code = req.TargetPlayerId == self
                    ? (int)GuildError.VoiceCannotKickSelf
                    : IsLeader(guild!, req.TargetPlayerId)
                        ? (int)GuildError.VoiceCannotKickLeader
                        : !channel!.Members.ContainsKey(req.TargetPlayerId)
                            ? (int)GuildError.VoiceMemberNotInChannel
                            : 0;

                if (code == 0)
                {
                    // Unseat removes the target from Members, from _where and from the application
                    // list together.
                    Unseat(req.TargetPlayerId);
                    // The block lasts until now plus the configured duration; with the default,
                    // that is now + 86,400,000 ms.
                    channel.Blocked[req.TargetPlayerId] =
                        NowMs() + Setting("GuildVoiceChannelBlacklistDuration", DefaultBlockMs);
                }
            }
        }

        await s.SendGameAsync(KickMsg, new GuildVoiceChannelKickPlayerRsp { ErrorCode = code })
            .ConfigureAwait(false);

        if (code != 0)
        {
            return;
        }

        // Only an online target is told it was kicked. The push that follows reaches the remaining
        // members, because the target has already been removed.
        var target = Online(req.TargetPlayerId);

        if (target is not null)
        {
            await target.SendGameAsync(KickedNotify, new GuildVoiceChannelKickedNotify { ChannelIndex = channel!.Index })
                .ConfigureAwait(false);
        }

        await PushAsync(guild!, channel!).ConfigureAwait(false);
    }

    private async Task UnbanAsync(GameSession s, GuildVoiceChannelUnbanPlayerReq req)
    {
        // Unbanning needs the voice right but not a seat, so a manager can lift a block from
        // outside the channel.
        var (code, _, channel) = Managed(s, req.ChannelIndex, mustBeSeated: false);

        lock (_sync)
        {
            // An entry that had already expired is removed too, but it is reported as
            // VoiceNotBlocked.
            if (code == 0 && (!channel!.Blocked.Remove(req.TargetPlayerId, out var until) || until <= NowMs()))
            {
                code = (int)GuildError.VoiceNotBlocked;
            }
        }

        await s.SendGameAsync(UnbanMsg, new GuildVoiceChannelUnbanPlayerRsp
        {
            ErrorCode = code,
            TargetPlayerId = req.TargetPlayerId
        }).ConfigureAwait(false);
    }

    private async Task BlackListAsync(GameSession s, GuildVoiceChannelGetBlackListReq req)
    {
        var (code, _, channel) = Managed(s, req.ChannelIndex, mustBeSeated: false);
        // The error code is set up front; on failure the reply carries an empty list.
        var rsp = new GuildVoiceChannelGetBlackListRsp { ErrorCode = code };

        lock (_sync)
        {
            if (code == 0)
            {
                var now = NowMs();

                // Expired entries are skipped here and left for PruneBlocks or IsBlocked to
                // remove.
                foreach (var (role, until) in channel!.Blocked)
                {
                    if (until > now)
                    {
                        rsp.BlackList[role] = until;
                    }
                }
            }
        }

        await s.SendGameAsync(BlackListMsg, rsp).ConfigureAwait(false);
    }

    private GuildVoiceGetNotInCdPlayerResp Invitable(GameSession s)
    {
        var rsp = new GuildVoiceGetNotInCdPlayerResp();
        var guild = Guild(s);

        if (guild is null)
        {
            rsp.ErrorCode = (int)GuildError.NotInGuild;
            return rsp;
        }

        // Online sessions are looked up before taking the lock, because the lookup scans every
        // session.
        var online = OnlineRoles(guild.Members.Keys);

        lock (_sync)
        {
            var now = NowMs();
            var cooldown = InviteCooldownMs();

            // Ids come out in ascending order. Left out are the caller, offline members, seated
            // members, and anyone in a cooldown or reject window.
            foreach (var role in guild.Members.Keys.Order())
            {
                if (role != s.Role!.Id && online.ContainsKey(role) && InviteRefusal(role, now, cooldown) == 0)
                {
                    rsp.UserIds.Add(role);
                }
            }
        }

        return rsp;
    }

    private async Task InviteAsync(GameSession s, GuildVoiceChannelInviteReq req)
    {
        // The inviter must be seated in the channel named in the request.
        var (code, guild, _) = Seated(s, req.ChannelIndex);
        var rsp = new GuildVoiceChannelInviteRsp { ErrorCode = code };
        var invited = new List<GameSession>();
        var cooldown = InviteCooldownMs();
        // Duplicate ids are removed before the cap is applied.
        var targets = req.TargetPlayerIds.Distinct().Take(MaxInviteTargets).ToList();

        if (code == 0 && targets.Count == 0)
        {
            // Code 82 is returned when the list has no targets left after duplicates are removed.
            rsp.ErrorCode = 82;
        }
        else if (code == 0)
        {
            var online = OnlineRoles(targets);

            lock (_sync)
            {
                var now = NowMs();

                foreach (var target in targets)
                {
                    online.TryGetValue(target, out var targetSession);
                    // Every target gets a result entry, including successful ones with code 0. The
                    // checks run in this order: not in the guild, offline, then InviteRefusal.
                    var refusal = !guild!.Members.ContainsKey(target)
                        ? (int)GuildError.VoiceInviteTargetNotInGuild
                        : targetSession is null
                            ? (int)GuildError.VoicePlayerOffline
                            : InviteRefusal(target, now, cooldown);
                    rsp.PlayersResult.Add(
                        new GuildVoiceChannelInviteFailedPlayer { PlayerId = target, ErrorCode = refusal });

                    if (refusal == 0)
                    {
                        // Records the invite time, which starts the cooldown, and keeps any reject
                        // window the target already set.
                        _inviteStates[target] = (now, _inviteStates.GetValueOrDefault(target).RejectUntilMs);
                        invited.Add(targetSession!);
                    }
                }
            }

            if (invited.Count == 0)
            {
                // If nobody could be invited, the overall code is the first target's reason. For
                // example, a single offline target gives VoicePlayerOffline.
                rsp.ErrorCode = rsp.PlayersResult[0].ErrorCode;
            }
        }

        await s.SendGameAsync(InviteMsg, rsp).ConfigureAwait(false);
        // The timeout shown to targets is the cooldown in whole seconds: 15000 / 1000 = 15 with
        // the default.
        var notify = new GuildVoiceChannelInviteNotify
        {
            ChannelIndex = req.ChannelIndex,
            InviterPlayerId = s.Role!.Id,
            TimeoutSeconds = (int)(cooldown / 1000)
        };

        foreach (var target in invited)
        {
            // Notifications go out after the inviter's reply and outside the lock.
            await target.SendGameAsync(InviteNotify, notify).ConfigureAwait(false);
        }
    }

    private async Task InviteResponseAsync(GameSession s, GuildVoiceChannelInviteResponseReq req)
    {
        var self = s.Role!.Id;

        if (req.RejectAll)
        {
            lock (_sync)
            {
                // RejectAll starts the reject window and keeps the last invite time. It takes
                // effect even when the same response also accepts.
                _inviteStates[self] = (_inviteStates.GetValueOrDefault(self).AtMs,
                    NowMs() + Setting("GuildVoiceChannelInviteRejectDuration", DefaultInviteRejectMs));
            }
        }

        // Declining without RejectAll leaves no trace.
        if (!req.IsAccept)
        {
            return;
        }

        // Accepting goes through the normal join checks, using the channel index the client sends
        // rather than one stored with the invite.
        await SeatAsync(s, req.ChannelIndex, (code, info) => s.SendGameAsync(InviteResponseMsg,
            new GuildVoiceChannelInviteResponseRsp { ErrorCode = code, ChannelInfo = info })).ConfigureAwait(false);
    }

    /// <summary>
    /// The caller must hold _sync. The order is: seated, then the reject window, then the cooldown.
    /// For example, a role invited at t = 1000 with a 15000 ms cooldown is refused while now &lt;
    /// 16000 and becomes invitable at 16000, because the comparison is strict.
    /// </summary>
    private int InviteRefusal(long role, long now, long cooldown)
    {
        if (_where.ContainsKey(role))
        {
            return (int)GuildError.VoiceInviteTargetInChannel;
        }

        if (!_inviteStates.TryGetValue(role, out var state))
        {
            return 0;
        }

        return state.RejectUntilMs > now
            ? (int)GuildError.VoiceMemberRefusedInvitation
            : state.AtMs + cooldown > now
                ? (int)GuildError.VoiceInviteInCooldown
                : 0;
    }

    private void PruneInviteStates()
    {
        if (_inviteStates.Count == 0)
        {
            return;
        }

        var now = NowMs();
        var cooldown = InviteCooldownMs();

        // Iterates over a copy so entries can be removed during the loop. An entry goes only when
        // both its cooldown and its reject window have ended.
        foreach (var (role, state) in _inviteStates.ToList())
        {
            if (state.AtMs + cooldown <= now && state.RejectUntilMs <= now)
            {
                _inviteStates.Remove(role);
            }
        }
    }

    private long InviteCooldownMs() => Setting("GuildVoiceChannelInviteCooldown", DefaultInviteCooldownMs);

    private Dictionary<long, GameSession> OnlineRoles(IEnumerable<long> roles)
    {
        var wanted = roles.ToHashSet();
        var online = new Dictionary<long, GameSession>();

        foreach (var session in sessions.All())
        {
            if (session.Role is { } role && wanted.Contains(role.Id))
            {
                // TryAdd keeps the first session found for a role if more than one exists.
                online.TryAdd(role.Id, session);
            }
        }

        return online;
    }

    private async Task RecheckAsync(long role)
    {
        // A role with no seat, or whose seat points at a guild that no longer exists, is just
        // unseated, and nothing is pushed.
        var seat = Where(role);
        var guild = seat is null ? null : store.Get(seat.Value.Guild);

        if (guild is null)
        {
            await DropAsync(role).ConfigureAwait(false);
            return;
        }

        // Uses the same two tests as the sweep in Tick: the seat belongs to the live session, and
        // the guild store still puts the role in that guild.
        var still = OwnsSeat(role, Online(role)) && store.ForRole(role)?.Id == guild.Id;
        Channel channel;
        lock (_sync)
        {
            // Channels brings back the array if it was pruned in the meantime, so the index lookup
            // still succeeds.
            channel = Channels(guild.Id)[seat!.Value.Index];

            if (!still)
            {
                Unseat(role);
            }
        }

        // The push goes out either way. After an unseat it tells the others; otherwise it
        // refreshes their view, for example of a changed guild.
        await PushAsync(guild, channel).ConfigureAwait(false);
    }

    /// <summary>
    /// Works synchronously; it returns a Task only so RecheckAsync can await it like the other
    /// paths.
    /// </summary>
    private Task DropAsync(long role)
    {
        lock (_sync)
        {
            Unseat(role);
        }

        return Task.CompletedTask;
    }

    private static void SwitchMode(Channel channel, GuildSpeakAuthorityType requested)
    {
        // Any requested value other than Order is treated as Free.
        var mode = requested == GuildSpeakAuthorityType.Order
            ? GuildSpeakAuthorityType.Order
            : GuildSpeakAuthorityType.Free;

        if (channel.Mode == mode)
        {
            return;
        }

        channel.Mode = mode;

        // A real mode change revokes every grant and clears applications, so a new Order period
        // starts with no one allowed to speak except managers.
        foreach (var seat in channel.Members.Values)
        {
            seat.Granted = false;
        }

        channel.Applications.Clear();
    }

    /// <summary>
    /// The caller must hold _sync. It returns the channel the role left so the caller can push to
    /// it, or null if the role had no seat.
    /// </summary>
    private Channel? Unseat(long role)
    {
        if (!_where.Remove(role, out var seat) || !_byGuild.TryGetValue(seat.Guild, out var channels))
        {
            return null;
        }

        var channel = channels[seat.Index];
        channel.Members.Remove(role);
        channel.Applications.RemoveAll(a => a.Role == role);

        return channel;
    }

    private (int Code, GuildStore.State? Guild, Channel? Channel) Seated(GameSession s, int index)
    {
        var guild = Guild(s);

        if (guild is null)
        {
            return ((int)GuildError.NotInGuild, null, null);
        }

        if (!ValidIndex(index))
        {
            return ((int)GuildError.MemberNotFound, guild, null);
        }

        lock (_sync)
        {
            // Success needs the exact guild and index, and this session must own the seat; a stale
            // seat from an older session does not count.
            return Where(s.Role!.Id) is { } w && w.Guild == guild.Id && w.Index == index && OwnsSeat(s.Role!.Id, s)
                ? (0, guild, Channels(guild.Id)[index])
                : ((int)GuildError.VoiceMemberNotInChannel, guild, null);
        }
    }

    private (int Code, GuildStore.State? Guild, Channel? Channel) Managed(
        GameSession s, int index, bool mustBeSeated = true)
    {
        // Only the seat-and-index checks differ. The voice-right check below applies to both.
        var (code, guild, channel) = mustBeSeated ? Seated(s, index) : Unseated(s, index);

        if (code != 0)
        {
            return (code, guild, channel);
        }

        // On NoRight the guild and channel are still returned, but every caller ignores them
        // unless the code is 0.
        return IsManager(guild!, s.Role!.Id) ? (0, guild, channel) : ((int)GuildError.NoRight, guild, channel);
    }

    private (int Code, GuildStore.State? Guild, Channel? Channel) Unseated(GameSession s, int index)
    {
        var guild = Guild(s);

        if (guild is null)
        {
            return ((int)GuildError.NotInGuild, null, null);
        }

        if (!ValidIndex(index))
        {
            return ((int)GuildError.MemberNotFound, guild, null);
        }

        lock (_sync)
        {
            // Any valid index counts, whether or not the caller is seated.
            return (0, guild, Channels(guild.Id)[index]);
        }
    }

    /// <summary>
    /// The caller must hold _sync. It creates ChannelCount channels with indices 0..n-1, all in the
    /// mode type's default value.
    /// </summary>
    private Channel[] Channels(long guildId)
    {
        if (!_byGuild.TryGetValue(guildId, out var channels))
        {
            _byGuild[guildId] = channels = [.. Enumerable.Range(0, ChannelCount()).Select(i => new Channel(i))];
        }

        return channels;
    }

    private (long Guild, int Index)? Where(long role)
    {
        // A C# lock can be taken again by the thread that holds it, so this and OwnsSeat can be
        // called from code that already holds _sync.
        lock (_sync)
        {
            (long, int)? where = _where.TryGetValue(role, out var at) ? at : null;
            return where;
        }
    }

    private bool OwnsSeat(long role, GameSession? session)
    {
        lock (_sync)
        {
            // A null session never owns a seat. The _byGuild indexer relies on the rule that a
            // guild with a seated role is never pruned, because PruneBlocks keeps any guild that
            // has members.
            return session is not null && _where.TryGetValue(role, out var at) &&
                _byGuild[at.Guild][at.Index].Members.TryGetValue(role, out var seat) && seat.Session == session;
        }
    }

    /// <summary>
    /// The caller must hold _sync. An entry whose end time is at or before now counts as expired
    /// and is deleted as a side effect.
    /// </summary>
    private bool IsBlocked(Channel channel, long role)
    {
        if (!channel.Blocked.TryGetValue(role, out var until))
        {
            return false;
        }

        if (until > NowMs())
        {
            return true;
        }

        channel.Blocked.Remove(role);
        return false;
    }

    private void PruneBlocks()
    {
        var now = NowMs();

        // Works over copies so removals during the loops are allowed.
        foreach (var (guild, channels) in _byGuild.ToList())
        {
            foreach (var channel in channels)
            {
                foreach (var (role, until) in channel.Blocked.ToList())
                {
                    if (until <= now)
                    {
                        channel.Blocked.Remove(role);
                    }
                }
            }

            // A guild's channels are dropped only when none has members or blocks and all are in
            // Free mode. Dropping them otherwise would lose Order settings or active blocks.
            if (channels.All(c => c.Members.Count == 0 && c.Blocked.Count == 0 && c.Mode == GuildSpeakAuthorityType.Free))
            {
                _byGuild.Remove(guild);
            }
        }
    }

    /// <summary>
    /// The valid range follows the current setting, clamped by ChannelCount.
    /// </summary>
    private bool ValidIndex(int index) => index >= 0 && index < ChannelCount();

    private static bool IsLeader(GuildStore.State guild, long role) =>
        guild.Members.TryGetValue(role, out var member) && member.Official == 1;

    private bool IsManager(GuildStore.State guild, long role) => guilds.HasRight(guild, role, VoiceRight);

    /// <summary>
    /// This rule decides both HasSpeakPermission in snapshots and MaySpeak's answer for seated
    /// roles.
    /// </summary>
    private bool CanSpeak(GuildStore.State guild, Channel channel, long role, Seat seat) =>
        channel.Mode == GuildSpeakAuthorityType.Free || seat.Granted || IsManager(guild, role);

    private GuildVoiceChannelInfo Info(GuildStore.State guild, Channel channel)
    {
        var info = new GuildVoiceChannelInfo {
            ChannelIndex = channel.Index,
            SpeakMode = channel.Mode,
            TotalMemberCount = channel.Members.Count
        };

        // Members are listed in join order; the application list keeps its arrival order.
        foreach (var (role, seat) in channel.Members.OrderBy(m => m.Value.JoinMs))
        {
            info.Members.Add(new GuildVoiceChannelMember {
                PlayerId = role,
                JoinTime = seat.JoinMs,
                HasSpeakPermission = CanSpeak(guild, channel, role, seat)
            });
        }

        foreach (var application in channel.Applications)
        {
            info.ApplyList.Add(new ApplyInfo {
                PlayerId = application.Role,
                Reason = application.Reason,
                ApplyTime = application.AtMs
            });
        }

        return info;
    }

    private async Task PushAsync(GuildStore.State guild, Channel channel, long exceptRole = 0)
    {
        GuildVoiceChannelUpdateNotify notify;
        List<(long Role, GameSession Seat)> recipients;

        lock (_sync)
        {
            notify = new GuildVoiceChannelUpdateNotify {
                ChannelIndex = channel.Index,
                ChannelInfo = Info(guild, channel)
            };
            // Recipients and the snapshot are taken together under the lock, so every recipient
            // gets the same state.
            recipients = [.. channel.Members.Where(m => m.Key != exceptRole).Select(m => (m.Key, m.Value.Session))];
        }

        foreach (var (role, seat) in recipients)
        {
            // A member is sent the update only if its currently online session is the same object
            // stored in its seat; seats held by old connections get nothing.
            if (ReferenceEquals(Online(role), seat))
            {
                await seat.SendGameAsync(UpdateNotify, notify).ConfigureAwait(false);
            }
        }
    }

    private GuildStore.State? Guild(GameSession s) => s.Role is null ? null : store.ForRole(s.Role.Id);

    /// <summary>
    /// Scans all sessions and returns the first one bound to the role, or null.
    /// </summary>
    private GameSession? Online(long role) =>
        sessions.All().FirstOrDefault(s => s.Role is not null && s.Role.Id == role);

    /// <summary>
    /// Wall-clock Unix milliseconds, used for blocks, invites and join times. The sweep throttle
    /// uses GameTime instead.
    /// </summary>
    private long NowMs() => clock.GetUtcNow().ToUnixTimeMilliseconds();

    /// <summary>
    /// The setting is clamped to 1..16. For example, 0 gives 1 and 40 gives 16; with no setting the
    /// default is 3.
    /// </summary>
    private int ChannelCount() => (int)Math.Clamp(Setting("GuildVoiceChannelCount", DefaultChannelCount), 1, 16);

    /// <summary>
    /// Reads the row's _kValue from the GuildSettingConfig table. A missing row, a non-numeric
    /// value, or a null from GameData.Number all fall back to the default.
    /// </summary>
    private long Setting(string key, long fallback) =>
        data.Table("GuildSettingConfig").TryGetValue(key, out var row) &&
        row.TryGetProperty("_kValue", out var value) && value.ValueKind == JsonValueKind.Number
            ? (long?)GameData.Number(value) ?? fallback
            : fallback;

    /// <summary>
    /// One occupied place in a channel. Session records which connection sat down, which is how
    /// stale seats are detected.
    /// </summary>
    private sealed class Seat(GameSession session, long joinMs)
    {
        public GameSession Session { get; } = session;

        public long JoinMs { get; } = joinMs;

        /// <summary>
        /// Only matters in Order mode. It is set by an approved application or a permission change
        /// and cleared by a mode switch.
        /// </summary>
        public bool Granted { get; set; }
    }

    private sealed record Application(long Role, string Reason, long AtMs);

    /// <summary>
    /// Mode starts at the enum's default value. Blocked maps a role to the Unix millisecond time
    /// when its kick block ends.
    /// </summary>
    private sealed class Channel(int index)
    {
        public int Index { get; } = index;

        public GuildSpeakAuthorityType Mode { get; set; }

        public Dictionary<long, Seat> Members { get; } = [];

        public List<Application> Applications { get; } = [];

        public Dictionary<long, long> Blocked { get; } = [];
    }
}
