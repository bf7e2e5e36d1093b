/*
 * Keeps every party in memory. Teams are indexed both by team id and by member role, and the
 * service handles party requests such as create, invite, apply, leave, kick, leader and type
 * changes, flags, follow, rally and recruitment. Results go back to clients as numbered game
 * messages. Request handlers that change a team run their work inside RunTeamAsync, which reserves
 * the roles involved, every member of their teams and the team state keys with the owner registry
 * before the work starts. Joins go through RecordAndJoinAsync and departures through RemoveAsync,
 * and both end with NotifyRosterAsync so unit team ids and RosterChanged hooks follow membership.
 * Every two seconds the tick rebuilds each member's detail and pushes only what changed; the class
 * also answers bonus, matchmaking and directory queries.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using Google.Protobuf;
using MessagePack;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

public sealed class TeamService : IGameTicker
{
    /// <summary>
    /// Lifetime of an entry in _invites, and also the delay after which the scheduled cleanup of
    /// that entry runs.
    /// </summary>
    private static readonly TimeSpan InviteLife = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Indexed by the number of party members in the same scene minus one, clamped to the table
    /// length. For example, three members in the scene give ExpBuff[2] = 15000. Eight members of a
    /// forty-person team clamp to 5 and give 20000. Index 0 is also the value returned when there
    /// is no party.
    /// </summary>
    internal static readonly int[] ExpBuff = [10000, 12500, 15000, 17500, 20000];
    /// <summary>
    /// Used only to find the viewers of a session when a changed team id is broadcast.
    /// </summary>
    private World world;

    /// <summary>
    /// Mutable state of one party. Every per-member collection is keyed by role id. The order of
    /// Members is the team index shown to clients; EditorCoreAsync reorders it, and its first entry
    /// takes over when the leader leaves.
    /// </summary>
    private sealed class Team
    {
        public long Id;
        public TeamType Type;
        public long Leader;
        /// <summary>
        /// Requests with target 0 are stored as NoTarget, and a target that becomes invalid after a
        /// type change is reset to it.
        /// </summary>
        public long Target = NoTarget;
        /// <summary>
        /// Unix seconds at creation; Directory sorts by it.
        /// </summary>
        public long Created;
        public string Description = "";
        public string Name = "";
        public string Area = "";
        public long MinBattlePoint;
        public bool AutoAgree;
        public long PlayBook;
        public readonly Dictionary<int, TeamFlagInfo> Flags = [];
        /// <summary>
        /// Applicant role mapped to the expiry of the application in unix milliseconds, 30 seconds
        /// after applying. Base sends it as the apply list.
        /// </summary>
        public readonly Dictionary<long, long> Applicants = [];
        /// <summary>
        /// Roles that EnterCoreAsync admits without leader approval; CreateEliteTeamCoreAsync adds
        /// them, including offline ones.
        /// </summary>
        public readonly HashSet<long> Elites = [];
        public readonly HashSet<long> ViceLeaders = [];
        /// <summary>
        /// Self-reported state only; Detail reports Offline for any member without a session,
        /// whatever is stored here.
        /// </summary>
        public readonly Dictionary<long, TeamMemberOnlineState> OnlineStates = [];
        public readonly Dictionary<long, TeamMemberChatState> ChatStates = [];
        public readonly HashSet<long> Muted = [];
        public readonly HashSet<long> Following = [];
        /// <summary>
        /// Pending rally per member, with a 15-second expiry. RallyResponseCoreAsync consumes it.
        /// </summary>
        public readonly Dictionary<long, (RallyTeamType Type, DateTimeOffset Expires)> Rallies = [];
        public readonly List<long> Members = [];
        /// <summary>
        /// Unix seconds at which each member joined, reported as JoinTeamTime.
        /// </summary>
        public readonly Dictionary<long, long> Joined = [];
        /// <summary>
        /// Last card (detail without battle info) and last battle info that RefreshAsync saw, so
        /// that only changes are sent.
        /// </summary>
        public readonly Dictionary<long, TeamMemberDetailInfo> LastCard = [];
        public readonly Dictionary<long, TeamMemberBattleInfo> LastBattle = [];
        /// <summary>
        /// Role records loaded from RoleStore for members without a session. Detail drops an entry
        /// as soon as that member has a session again.
        /// </summary>
        public readonly Dictionary<long, Role> Offline = [];
    }

    /// <summary>
    /// ValidTarget accepts this value for either team type, so it is the fallback whenever no
    /// usable target is known.
    /// </summary>
    private const long NoTarget = 1001;
    /// <summary>
    /// MaxHp and MaxSp are indices into the stat array returned by CharacterService.Stats.
    /// </summary>
    private const int MaxHp = 101;
    private const int MaxSp = 102;
    /// <summary>
    /// Message ids passed to SendGameAsync; responses and broadcasts use separate ids.
    /// </summary>
    public const uint TeamCreate = 42000, TeamInvite = 42004, TeamNotifyInvitee = 42005, TeamInviteeResp = 42006;
    public const uint TeamOperate = 42007, TeamOperateBroadcast = 42008, TeamInviteList = 42017, TeamNewMember = 42026, TeamLeave = 42001, TeamChangeMemberState = 42036, TeamBroadcastLeave = 42037, TeamAll = 42048, TeamMemberUpdate = 42050, TeamMemberBattleUpdate = 42051;
    public const uint TeamChangeType = 42002, TeamChangeInfo = 42003, TeamRally = 42009, TeamRallyBroadcast = 42010, TeamRallyResponse = 42011, TeamEditor = 42012, TeamGetList = 42013, TeamEnter = 42014, TeamSetFlag = 42015, TeamApplyList = 42018, TeamRallyResponseNotify = 42023;
    public const uint TeamChangeTypeNotify = 42027, TeamFollow = 42031;
    public const uint TeamRecruit = 42034, TeamBaseUpdate = 42049, TeamMemberIndexUpdate = 42052;
    private readonly SessionRegistry _sessions;
    private readonly CharacterService _character;
    private readonly ChatService _chat;
    private readonly RoleStore _roles;
    private readonly FriendStore _friends;
    private readonly GameData _data;
    private readonly SeasonService _seasons;
    private readonly IOptions<ServerOptions> _options;
    private readonly ILogger<TeamService> _log;
    private readonly GameLoop _loop;
    /// <summary>
    /// _teams maps team id to team, and _byMember maps each member role to its team. The two maps
    /// are kept consistent: Join adds to _byMember, while RemoveAsync and CreateMatchedPartyAsync
    /// remove from both.
    /// </summary>
    private readonly Dictionary<long, Team> _teams = [], _byMember = [];
    /// <summary>
    /// Keyed by invitee role and team id, with the UTC expiry as value. An invite counts only while
    /// its expiry is still in the future.
    /// </summary>
    private readonly Dictionary<(long Role, long Team), DateTime> _invites = [];
    /// <summary>
    /// Pre-incremented at each creation, so the first team gets id 0x0100_0001.
    /// </summary>
    private long _nextId = 0x0100_0000;
    /// <summary>
    /// Accumulates tick deltas until two seconds have passed.
    /// </summary>
    private TimeSpan _sinceUpdate;
    /// <summary>
    /// Per team, the time before which another recruitment post is refused with code 161.
    /// </summary>
    private readonly Dictionary<long, DateTimeOffset> _recruitUntil = [];
    /// <summary>
    /// Awaited in order with the affected role ids after membership or card changes.
    /// </summary>
    internal List<Func<IReadOnlyList<long>, Task>> RosterChanged { get; } = [];
    /// <summary>
    /// Optional provider; when it is set, its serialized result is attached to the details of
    /// online members.
    /// </summary>
    public Func<GameSession, IReadOnlyList<long>, TeamMultiDungeonInfo>? MultiDungeonInfo { get; set; }

    public TeamService(SessionRegistry sessions, CharacterService character, ChatService chat, RoleStore roles, FriendStore friends, GameData data, SeasonService seasons, IOptions<ServerOptions> options, GameLoop loop, World world, ILogger<TeamService> log)
    {
        this.world = world;
        _sessions = sessions;
        _character = character;
        _chat = chat;
        _roles = roles;
        _friends = friends;
        _data = data;
        _seasons = seasons;
        _options = options;
        _log = log;
        _loop = loop;
    }

    /// <summary>
    /// Counts team members, the killer included, whose session is in the killer's WorldScene. A
    /// killer with no role or no party gets ExpBuff[0]; the clamp also covers a count of zero.
    /// </summary>
    public int ExpBonus(GameSession killer)
    {
        if (killer.Role is not { } role || !_byMember.TryGetValue(role.Id, out var t))
            return ExpBuff[0];
        int count = t.Members.Count(m => Session(m) is { } s && s.WorldScene == killer.WorldScene);
        return ExpBuff[Math.Clamp(count, 1, ExpBuff.Length) - 1];
    }

    /// <summary>
    /// Returns teammates other than the killer who are in the same scene with progress loaded,
    /// alive, not loading a scene and not attached to a cancelled attachment. The result is empty
    /// without a party.
    /// </summary>
    internal List<GameSession> SameMapMembers(GameSession killer)
    {
        if (killer.Role is not { } role || !_byMember.TryGetValue(role.Id, out var t))
            return [];
        return t.Members.Where(m => m != role.Id).Select(Session).OfType<GameSession>()
            .Where(s => s.WorldScene == killer.WorldScene && s.Progress is not null && !s.Dead && !s.SceneLoading && s.Attachment?.Cancelled != true).ToList();
    }

    /// <summary>
    /// Grows linearly instead of using the table: ExpBuff[0] + step × (members in scene − 1), where
    /// step is TeamDropBuffWeights from PublicParamConfig, or 0 if that key is missing. For
    /// example, step 500 with three members gives 11000. The result is clamped to the range 10000
    /// to 100000.
    /// </summary>
    public int DropBonus(GameSession killer)
    {
        if (killer.Role is not { } role || !_byMember.TryGetValue(role.Id, out var t))
            return ExpBuff[0];
        int count = t.Members.Count(m => Session(m) is { } s && s.WorldScene == killer.WorldScene);
        long step = _data.Table("PublicParamConfig").TryGetValue("TeamDropBuffWeights", out var weight) ? (long)(GameData.Number(weight) ?? 0) : 0;
        return (int)Math.Clamp(ExpBuff[0] + step * (Math.Clamp(count, 1, ExpBuff.Length) - 1), ExpBuff[0], 100000);
    }

    /// <summary>
    /// First syncs the unit team id of each listed role that has a session, then runs every hook
    /// with the same list. Offline roles are skipped for the sync but still passed to the hooks.
    /// </summary>
    private async Task NotifyRosterAsync(IReadOnlyList<long> roles)
    {
        foreach (var role in roles)
            if (Session(role) is { } s)
                await SyncUnitTeamAsync(s);
        foreach (var hook in RosterChanged)
            await hook(roles);
    }

    /// <summary>
    /// Sends the team-info entity change (31049) to the session and its viewers only when the
    /// cached UnitTeamId differs from the current team. A role without a team has team id 0.
    /// </summary>
    private async Task SyncUnitTeamAsync(GameSession s)
    {
        if (s.Role is not { } role)
            return;
        long teamId = TeamOf(role.Id).TeamId;
        if (s.UnitTeamId == teamId)
            return;
        s.UnitTeamId = teamId;
        var change = new EntityBase { Uuid = (ulong)role.Id, TeamId = teamId, NotifyType = EntityBase.Types.NotifyType.TeamInfo };
        await s.SendGameAsync(31049, change);
        foreach (var v in world.Viewers(s))
            await v.SendGameAsync(31049, change);
    }

    /// <summary>
    /// Ids that are not live teams are open to anyone, while a live team's channel is open only to
    /// its members.
    /// </summary>
    public bool ChannelAllowed(GameSession s, long teamId)
        => !_teams.ContainsKey(teamId) || s.Role is { } role && TeamOf(role.Id).TeamId == teamId;

    /// <summary>
    /// A role without a party gets team 0 and counts as its own leader.
    /// </summary>
    public (long TeamId, long Leader) TeamOf(long role)
        => _byMember.TryGetValue(role, out var team) ? (team.Id, team.Leader) : (0, role);

    /// <summary>
    /// Returns an empty message for a role without a party.
    /// </summary>
    public GlobalCacheTeam CacheTeam(long role)
        => _byMember.TryGetValue(role, out var team)
            ? new() { TeamId = team.Id, Teamstatus = (int)team.Type, Teamnum = team.Members.Count, TeamName = team.Name }
            : new();

    /// <summary>
    /// Returns a copy of the member list, or just the role itself when it has no party.
    /// </summary>
    public IReadOnlyList<long> MembersOf(long role)
        => _byMember.TryGetValue(role, out var team) ? team.Members.ToArray() : [role];

    public bool IsForbiddenChat(long role)
        => _byMember.TryGetValue(role, out var t) && t.Muted.Contains(role);

    /// <summary>
    /// Public handlers like this one wrap their Core method in RunTeamAsync, reserving the
    /// requester and, where given, a second role or a team.
    /// </summary>
    public Task CreateAsync(GameSession s, TeamCreateReq req)
        => RunTeamAsync(s, "team/create", () => CreateCoreAsync(s, req));

    /// <summary>
    /// Returns 1201 if the requester already has a party, and 82 for a type other than Five or
    /// Forty or for an invalid target. The team goes into _teams before RecordAndJoinAsync so later
    /// lookups find it. With no members yet, no teammates are recorded.
    /// </summary>
    private async Task CreateCoreAsync(GameSession s, TeamCreateReq req)
    {
        long self = s.Role!.Id;
        if (_byMember.ContainsKey(self))
        {
            await s.SendGameAsync(TeamCreate, new TeamCreateResp { Result = 1201 });
            return;
        }
        if (req.TeamType is not (TeamType.Five or TeamType.Forty) || !ValidTarget(req.TargetId, req.TeamType))
        {
            await s.SendGameAsync(TeamCreate, new TeamCreateResp { Result = 82 });
            return;
        }
        // An empty area falls back to the cluster id, and play book 0 falls back to the current
        // season's play book.
        var t = new Team
        {
            Id = ++_nextId,
            Type = req.TeamType == TeamType.Forty ? TeamType.Forty : TeamType.Five,
            Leader = self,
            Target = req.TargetId is 0 ? NoTarget : req.TargetId,
            Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            Description = req.TeamDesc,
            Area = req.TeamAreaInfo.Length > 0 ? req.TeamAreaInfo : _options.Value.ClusterId.ToString(),
            MinBattlePoint = req.LimitScore,
            PlayBook = req.PlayBookId is 0 ? _seasons.PlayBook : req.PlayBookId
        };
        _teams[t.Id] = t;
        await RecordAndJoinAsync(t, self);
        _log.LogInformation("{Name} creates party {Team} ({Type})", s.Role.Name, t.Id, t.Type);
        // The creator receives the create result, its own new-member notice and a full snapshot,
        // in that order.
        await s.SendGameAsync(TeamCreate, new TeamCreateResp { Result = 0, TeamId = t.Id, TeamType = t.Type });
        await s.SendGameAsync(TeamNewMember, new BroadCastNewMemberEnter { TeamType = t.Type, DetailInfo = Detail(t, self) });
        await s.SendGameAsync(TeamAll, All(t));
    }

    /// <summary>
    /// Also reserves the invitee, so the invitee's party cannot change while the checks run.
    /// </summary>
    public Task InviteAsync(GameSession s, InviteIntoTeamReq req)
        => RunTeamAsync(s, "team/invite", () => InviteCoreAsync(s, req), req.Guid);

    /// <summary>
    /// Codes are checked in order: 1206 when the inviter has no party, 1224 when the invitee has no
    /// session, 1225 when the invitee already has a party, 1209 when the team is full. Any member
    /// may invite, not only the leader.
    /// </summary>
    private async Task InviteCoreAsync(GameSession s, InviteIntoTeamReq req)
    {
        long self = s.Role!.Id;
        var target = Session(req.Guid);
        int code = !_byMember.TryGetValue(self, out var t) ? 1206
            : target is null ? 1224
            : _byMember.ContainsKey(req.Guid) ? 1225
            : t.Members.Count >= Capacity(t) ? 1209 : 0;
        bool ok = code == 0;
        await s.SendGameAsync(TeamInvite, new InviteIntoTeamResp { Result = code });
        _log.LogInformation("{Name} invites {Target} to party: {Result}", s.Role.Name, req.Guid, ok ? "ok" : "refused");
        if (!ok)
            return;
        var expires = DateTime.UtcNow + InviteLife;
        // Inviting the same role again overwrites the entry with a later expiry.
        _invites[(req.Guid, t.Id)] = expires;
        long invitedTeam = t.Id;
        // The cleanup removes the entry only if it still has this exact expiry and that time has
        // passed, so a newer re-invite survives an older timer. It runs under its own reservation
        // of the invitee and the team.
        _loop.ScheduleRuntime(InviteLife, () => RunTeamAsync("team/invite-expiry", [req.Guid], invitedTeam, () =>
        {
            if (_invites.TryGetValue((req.Guid, invitedTeam), out var at) && at == expires && at <= DateTime.UtcNow)
                _invites.Remove((req.Guid, invitedTeam));
            return Task.CompletedTask;
        }), nameof(InviteCoreAsync));
        var notice = new TeamTotalSimpleInfo { Info = Simple(t) };
        notice.MemberList.Add(t.Members);
        await target!.SendGameAsync(TeamNotifyInvitee, new NotifyInvitee { InviteGuid = self, TeamTotalSimpleInfo = notice });
    }

    public Task InviteeRespAsync(GameSession s, InviteeResp req)
        => RunTeamAsync(s, "team/invite-response", () => InviteeRespCoreAsync(s, req), teamId: req.TeamId);

    /// <summary>
    /// Declining removes the invite and always returns 0, even if no invite existed. Accepting
    /// returns 82 without a live invite, 1202 if the team is gone, 1201 if the role already has a
    /// party, and 1209 if the team is full.
    /// </summary>
    private async Task InviteeRespCoreAsync(GameSession s, InviteeResp req)
    {
        long self = s.Role!.Id;
        bool valid = _invites.TryGetValue((self, req.TeamId), out var expires) && expires > DateTime.UtcNow;
        if (!req.IsAgree)
        {
            _invites.Remove((self, req.TeamId));
            await s.SendGameAsync(TeamInviteeResp, new InviteeRespResp { Result = 0, TeamId = req.TeamId });
            return;
        }
        Team? team = null;
        int code = !valid ? 82
            : !_teams.TryGetValue(req.TeamId, out team) ? 1202
            : _byMember.ContainsKey(self) ? 1201
            : team.Members.Count >= Capacity(team) ? 1209 : 0;
        bool ok = code == 0;
        // The role joins before the response is sent; the other members hear of it only afterwards
        // through PublishAdmissionAsync.
        if (ok)
            await RecordAndJoinAsync(team!, self);
        // The invite is consumed whether the join succeeded or not.
        _invites.Remove((self, req.TeamId));
        await s.SendGameAsync(TeamInviteeResp, new InviteeRespResp { Result = code, TeamId = req.TeamId });
        if (!ok)
            return;
        _log.LogInformation("{Name} joins party {Team}", s.Role.Name, team!.Id);
        await PublishAdmissionAsync(team, self);
    }

    public Task LeaveAsync(GameSession s)
        => RunTeamAsync(s, "team/leave", () => LeaveCoreAsync(s));

    /// <summary>
    /// Returns 1206 when the role has no party; otherwise it removes the role with leave type 0.
    /// </summary>
    private async Task LeaveCoreAsync(GameSession s)
    {
        long self = s.Role!.Id;
        bool ok = _byMember.ContainsKey(self);
        await s.SendGameAsync(TeamLeave, new LeaveTeamResp { Result = ok ? 0 : 1206 });
        if (ok)
            await RemoveAsync(_byMember[self], self, 0);
    }

    public Task OperateAsync(GameSession s, TeamOperateReq req)
        => RunTeamAsync(s, "team/operate", () => OperateCoreAsync(s, req), req.TargetGuid);

    /// <summary>
    /// Only the leader may act, only on another current member, and only with the four listed
    /// operations. At most 7 vice leaders are allowed, but re-appointing an existing vice leader is
    /// accepted even at 7. Removing someone who is not a vice leader returns 82.
    /// </summary>
    private async Task OperateCoreAsync(GameSession s, TeamOperateReq req)
    {
        long self = s.Role!.Id;
        int code = !_byMember.TryGetValue(self, out var t) ? 1206
            : t.Leader != self ? 1204
            : req.TargetGuid == self || req.Oper is not (TeamOperationType.TeamOperTypeKick or TeamOperationType.TeamOperTypeChangeLeader or TeamOperationType.TeamOperTypeAppointViceLeader or TeamOperationType.TeamOperTypeRemovalViceLeader) ? 82
            : !t.Members.Contains(req.TargetGuid) ? 1213
            : req.Oper == TeamOperationType.TeamOperTypeAppointViceLeader && t.ViceLeaders.Count >= 7 && !t.ViceLeaders.Contains(req.TargetGuid) ? 1209
            : req.Oper == TeamOperationType.TeamOperTypeRemovalViceLeader && !t.ViceLeaders.Contains(req.TargetGuid) ? 82
            : 0;
        bool ok = code == 0;
        await s.SendGameAsync(TeamOperate, new TeamOperateResp { Result = code, Oper = req.Oper, TargetGuid = req.TargetGuid });
        if (!ok)
            return;
        if (req.Oper == TeamOperationType.TeamOperTypeKick)
        {
            // The kicked role is told directly, because after RemoveAsync it is no longer a member
            // and broadcasts no longer reach it. The kick uses leave type 1.
            if (Session(req.TargetGuid) is { } target)
            {
                await target.SendGameAsync(TeamOperateBroadcast, new TeamOperateNotify { Oper = req.Oper, TargetGuid = req.TargetGuid });
            }
            await RemoveAsync(t, req.TargetGuid, 1, false);
            return;
        }
        if (req.Oper == TeamOperationType.TeamOperTypeChangeLeader)
        {
            await ChangeLeaderAsync(t, req.TargetGuid);
            return;
        }
        if (req.Oper == TeamOperationType.TeamOperTypeAppointViceLeader)
            t.ViceLeaders.Add(req.TargetGuid);
        else
            t.ViceLeaders.Remove(req.TargetGuid);
        // Everyone, the leader included, receives the operation and then the target's refreshed
        // detail, which carries the new title.
        await ToOthersAsync(t, 0, TeamOperateBroadcast, new TeamOperateNotify { Oper = req.Oper, TargetGuid = req.TargetGuid });
        var roster = new TeamMemberChangeResp { TeamId = t.Id };
        roster.MemberList[req.TargetGuid] = Detail(t, req.TargetGuid);
        await ToOthersAsync(t, 0, TeamMemberUpdate, roster);
    }

    /// <summary>
    /// Resends the full snapshot to a member who enters, then syncs the unit team id; for a role
    /// without a party that clears any stale id to 0.
    /// </summary>
    public async Task OnEnteredAsync(GameSession s)
    {
        if (s.Role is { } role && _byMember.TryGetValue(role.Id, out var t))
            await s.SendGameAsync(TeamAll, All(t));
        await SyncUnitTeamAsync(s);
    }

    /// <summary>
    /// Clears any pending application, appends the role so it takes the last team index, and stamps
    /// the join time. It does not notify anyone or touch _teams; callers do that.
    /// </summary>
    private void Join(Team team, long role)
    {
        team.Applicants.Remove(role);
        team.Members.Add(role);
        team.Joined[role] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        _byMember[role] = team;
    }

    /// <summary>
    /// The name is resolved before the role is removed, from the session or else from RoleStore.
    /// Every per-member trace of the role is cleared so a later rejoin starts fresh.
    /// </summary>
    private async Task RemoveAsync(Team team, long role, int leaveType, bool notifyLeaver = true)
    {
        string name = Session(role)?.Role?.Name ?? _roles.Get(role)?.Name ?? "";
        team.Members.Remove(role);
        team.Applicants.Remove(role);
        team.ViceLeaders.Remove(role);
        team.OnlineStates.Remove(role);
        team.ChatStates.Remove(role);
        team.Muted.Remove(role);
        team.Following.Remove(role);
        team.Joined.Remove(role);
        team.LastCard.Remove(role);
        team.LastBattle.Remove(role);
        team.Offline.Remove(role);
        _byMember.Remove(role);
        _log.LogInformation("{Name} leaves party {Team} ({Left} left)", name, team.Id, team.Members.Count);
        // The leaver is included so that its unit team id is reset to 0 and the hooks see it.
        await NotifyRosterAsync([.. team.Members, role]);
        // An emptied team is dropped without any leave broadcast.
        if (team.Members.Count == 0)
        {
            _teams.Remove(team.Id);
            return;
        }
        // The first remaining member becomes leader before the leave notice is sent, so the notice
        // follows the leader change.
        if (team.Leader == role)
            await ChangeLeaderAsync(team, team.Members[0]);
        // Carries the new indices. For example, if B leaves [A, B, C], the notice holds A→0 and
        // C→1.
        var leave = new BroadCastMemberLeave { TeamId = team.Id, LeaveType = (ELeaveType)leaveType, Guid = role, Name = name };
        for (int i = 0; i < team.Members.Count; i++)
            leave.MemberIndex[team.Members[i]] = i;
        await ToOthersAsync(team, role, TeamBroadcastLeave, leave);
    }

    /// <summary>
    /// The new leader loses vice-leader status. Updated details go to every member for the previous
    /// and new leader, but only for those still present; a departed previous leader is skipped.
    /// </summary>
    private async Task ChangeLeaderAsync(Team team, long next)
    {
        long previous = team.Leader;
        team.Leader = next;
        team.ViceLeaders.Remove(next);
        await ToOthersAsync(team, 0, TeamOperateBroadcast, new TeamOperateNotify { Oper = TeamOperationType.TeamOperTypeChangeLeader, TargetGuid = next });
        var roster = new TeamMemberChangeResp { TeamId = team.Id };
        foreach (long changed in new[] { previous, next }.Where(team.Members.Contains))
            roster.MemberList[changed] = Detail(team, changed);
        await ToOthersAsync(team, 0, TeamMemberUpdate, roster);
    }

    /// <summary>
    /// Refreshes roughly every two seconds of accumulated game time. Any excess over two seconds is
    /// discarded when the counter resets.
    /// </summary>
    public void Tick(GameTime time)
    {
        _sinceUpdate += time.Delta;
        if (_sinceUpdate < TimeSpan.FromSeconds(2))
            return;
        _sinceUpdate = TimeSpan.Zero;
        // Works on a snapshot of the teams and of each team's members. Each refresh runs detached
        // under a reservation of those members and the team.
        foreach (var team in _teams.Values.ToList())
            _loop.TrackRuntimeDetached("team refresh", () => RunTeamAsync("team/refresh", team.Members.ToArray(), team.Id, () => RefreshAsync(team)));
    }

    /// <summary>
    /// Skips teams that were removed, or replaced by another object with the same id, since the
    /// tick.
    /// </summary>
    private async Task RefreshAsync(Team team)
    {
        if (!_teams.TryGetValue(team.Id, out var live) || !ReferenceEquals(team, live))
            return;
        bool cardChanged = false;
        foreach (long m in team.Members.ToList())
        {
            var detail = Detail(team, m);
            var battle = detail.BattleInfo;
            var card = detail.Clone();
            card.BattleInfo = null;
            // The card is the detail with battle info removed. A changed card sends the full
            // detail to everyone; otherwise a changed battle info goes to every member except the
            // one it describes.
            if (!card.Equals(team.LastCard.GetValueOrDefault(m)))
            {
                team.LastCard[m] = card;
                cardChanged = true;
                var change = new TeamMemberChangeResp { TeamId = team.Id };
                change.MemberList[m] = detail;
                await ToOthersAsync(team, 0, TeamMemberUpdate, change);
            }
            else if (!battle.Equals(team.LastBattle.GetValueOrDefault(m)))
            {
                await ToOthersAsync(team, m, TeamMemberBattleUpdate, new TeamMemberBattleInfoChangeRes { Guid = m, BattleInfo = battle });
            }
            // Stored even after a card change, so an identical battle info is not sent again on
            // the next tick.
            team.LastBattle[m] = battle;
        }
        // A changed card, such as a level or map change, also reruns the unit team sync and the
        // roster hooks.
        if (cardChanged)
            await NotifyRosterAsync(team.Members.ToArray());
    }

    /// <summary>
    /// Builds the full snapshot: the base info plus one detail per member.
    /// </summary>
    private TeamTotalDetailInfo All(Team team)
    {
        var all = new TeamTotalDetailInfo { Info = Base(team) };
        foreach (long m in team.Members)
            all.MemberList[m] = Detail(team, m);
        return all;
    }

    private static TeamDetailInfo Base(Team team)
    {
        var info = new TeamDetailInfo { Info = Simple(team) };
        // Slot 0 is always present as an empty flag and is overwritten only if the team has set
        // slot 0.
        info.FlagList[0] = new TeamFlagInfo();
        foreach (var (i, flag) in team.Flags)
            info.FlagList[i] = flag;
        foreach (var (role, date) in team.Applicants)
            info.ApplyerList[role] = date;
        return info;
    }

    private static TeamSimpleInfo Simple(Team team) => new()
    {
        TeamType = team.Type,
        TeamId = team.Id,
        TargetId = team.Target,
        TeamName = team.Name,
        TeamDesc = team.Description,
        MinBattlePoint = team.MinBattlePoint,
        AreaInfo = team.Area,
        PlayBookId = team.PlayBook,
        IsAutoAgree = team.AutoAgree,
        CreatTime = team.Created
    };

    /// <summary>
    /// Builds a member's detail from the session when online, otherwise from the cached offline
    /// role. When neither exists it uses the defaults job 1000, level 1 and sex 1. As a side
    /// effect, an online member's offline cache entry is dropped.
    /// </summary>
    private TeamMemberDetailInfo Detail(Team team, long role)
    {
        var session = Session(role);
        if (session is not null)
            team.Offline.Remove(role);
        var r = session?.Role ?? OfflineRole(team, role);
        var progress = session?.Progress;
        // LineId reports the session's line only outside an instance (InstanceId 0), and 1
        // otherwise. TeamIndex is the position in Members.
        var detail = new TeamMemberDetailInfo
        {
            Guid = role,
            Job = progress?.Career ?? r?.Career ?? 1000,
            Level = progress?.Level ?? r?.Level ?? 1,
            Name = r?.Name ?? "",
            Gender = r?.Sex ?? 1,
            GuildName = "",
            MapId = (int)(session?.SceneEntry ?? r?.SceneEntry ?? 0),
            LineId = session is { InstanceId: 0 } ? session.LineNumber : 1,
            Title = team.Leader == role ? TeamTitleType.Leader : team.ViceLeaders.Contains(role) ? TeamTitleType.ViceLeader : TeamTitleType.None,
            TeamIndex = team.Members.IndexOf(role),
            JoinTeamTime = team.Joined.GetValueOrDefault(role),
            OnlineState = session is null ? TeamMemberOnlineState.Offline : team.OnlineStates.GetValueOrDefault(role),
            ChatState = team.ChatStates.GetValueOrDefault(role),
            IsForbiddenChat = team.Muted.Contains(role),
            IsFollow = team.Following.Contains(role),
        };
        // Offline members get a zero position and maximum values of 1. Online members with
        // progress get real stats, with maximums floored at 1.
        var battle = new TeamMemberBattleInfo { Pos = new(), MaxHpValue = 1, MaxMpValue = 1 };
        if (session?.Progress is not null)
        {
            _character.ReuseStatsInThisWork(session);
            var stats = _character.Stats(session);
            battle.MaxHpValue = Math.Max(1, stats[MaxHp]);
            battle.MaxMpValue = Math.Max(1, stats[MaxSp]);
            // The percent fields receive the current HP or SP, or the maximum when the current
            // value is unknown, capped at int.MaxValue.
            battle.HpPercent = (int)Math.Min(int.MaxValue, session.CurrentHp ?? battle.MaxHpValue);
            battle.MpPercent = (int)Math.Min(int.MaxValue, session.CurrentSp ?? battle.MaxMpValue);
            battle.Pos = new() { X = session.Position.X, Y = session.Position.Y, Z = session.Position.Z };
            battle.PlayerLifeStatus = session.Dead ? EPlayerLifeStatus.Dead : EPlayerLifeStatus.Alive;
        }
        detail.BattleInfo = battle;
        if (session is not null && MultiDungeonInfo is not null)
            detail.MultiDungeonBytes = MultiDungeonInfo(session, team.Members).ToByteString();
        return detail;
    }

    /// <summary>
    /// Loads the role from RoleStore once and caches it in the team. A role missing from the store
    /// is cached as null, and Detail then falls back to its defaults.
    /// </summary>
    private Role OfflineRole(Team team, long role)
    {
        if (!team.Offline.TryGetValue(role, out var r))
            team.Offline[role] = r = _roles.Get(role)!;
        return r;
    }

    /// <summary>
    /// 40 for Forty teams, 5 otherwise.
    /// </summary>
    private static int Capacity(Team team) => team.Type == TeamType.Forty ? 40 : 5;
    private GameSession? Session(long role) => _sessions.ByRole(role);

    /// <summary>
    /// Sends to every member that has a session, one at a time, skipping except. Callers pass 0 to
    /// reach all members.
    /// </summary>
    private async Task ToOthersAsync(Team team, long except, uint msgId, IMessage body)
    {
        foreach (long m in team.Members)
            if (m != except && Session(m) is { } s)
                await s.SendGameAsync(msgId, body);
    }

    /// <summary>
    /// Reserves the requester and the distinct online elites other than the requester. The result
    /// is captured from inside the reserved work and returned afterwards.
    /// </summary>
    public async Task<(int Code, long TeamId)> CreateEliteTeamAsync(GameSession s, IReadOnlyCollection<long> elites)
    {
        long self = s.Role!.Id;
        long[] online = [.. elites.Where(id => id != self && Session(id) is not null).Distinct()];
        (int Code, long TeamId) result = (0, 0);
        await RunTeamAsync("team/elite", online.Prepend(self), 0, async () => result = await CreateEliteTeamCoreAsync(s, elites, online));
        return result;
    }

    /// <summary>
    /// A requester who already has a party must lead it, or gets 1201. That party is turned into a
    /// Forty team, its target is reset if it is no longer valid, and the whole team is told. A
    /// requester without a party gets a new Forty team.
    /// </summary>
    private async Task<(int Code, long TeamId)> CreateEliteTeamCoreAsync(GameSession s, IReadOnlyCollection<long> elites, long[] online)
    {
        long self = s.Role!.Id;
        Team t;
        if (_byMember.TryGetValue(self, out var mine))
        {
            if (mine.Leader != self)
                return (1201, 0);
            t = mine;
            if (t.Type != TeamType.Forty)
            {
                t.Type = TeamType.Forty;
                if (!ValidTarget(t.Target, t.Type))
                    t.Target = NoTarget;
                await ToOthersAsync(t, 0, TeamChangeTypeNotify, All(t));
            }
        }
        else
        {
            t = new()
            {
                Id = ++_nextId,
                Type = TeamType.Forty,
                Leader = self,
                Target = NoTarget,
                Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                Area = _options.Value.ClusterId.ToString(),
                PlayBook = _seasons.PlayBook
            };
            _teams[t.Id] = t;
            await RecordAndJoinAsync(t, self);
            _log.LogInformation("{Name} creates elite team {Team}", s.Role.Name, t.Id);
            await s.SendGameAsync(TeamNewMember, new BroadCastNewMemberEnter { TeamType = t.Type, DetailInfo = Detail(t, self) });
            await s.SendGameAsync(TeamAll, All(t));
        }
        // All elites are recorded, offline ones included, so that any of them can later enter
        // without approval.
        t.Elites.UnionWith(elites);
        var expires = DateTime.UtcNow + InviteLife;
        long teamId = t.Id;
        // Invites go only to online elites without a party and only while the team is below
        // capacity. Invites do not add members, so the capacity check uses the current member
        // count. All invites share one expiry.
        foreach (long elite in online)
            if (!_byMember.ContainsKey(elite) && t.Members.Count < Capacity(t) && Session(elite) is { } target)
            {
                _invites[(elite, teamId)] = expires;
                long invited = elite;
                // Uses the same cleanup rule as InviteCoreAsync, removing the entry only when this
                // exact expiry has passed.
                _loop.ScheduleRuntime(InviteLife, () => RunTeamAsync("team/invite-expiry", [invited], teamId, () =>
                {
                    if (_invites.TryGetValue((invited, teamId), out var at) && at == expires && at <= DateTime.UtcNow)
                        _invites.Remove((invited, teamId));
                    return Task.CompletedTask;
                }), nameof(CreateEliteTeamCoreAsync));
                var notice = new TeamTotalSimpleInfo { Info = Simple(t) };
                notice.MemberList.Add(t.Members);
                await target.SendGameAsync(TeamNotifyInvitee, new NotifyInvitee { InviteGuid = self, TeamTotalSimpleInfo = notice });
            }
        return (0, teamId);
    }

    public Task ChangeTypeAsync(GameSession s, ChangeTeamTypeReq req)
        => RunTeamAsync(s, "team/change-type", () => ChangeTypeCoreAsync(s, req));

    /// <summary>
    /// Checks are 1206 without a party, 1204 if not the leader, 82 for other types, and 1209 when
    /// shrinking to Five with more than 5 members. A target that is invalid for the new type is
    /// reset to NoTarget. The type-change notice goes to every member.
    /// </summary>
    private async Task ChangeTypeCoreAsync(GameSession s, ChangeTeamTypeReq req)
    {
        long self = s.Role!.Id;
        int code = !_byMember.TryGetValue(self, out var t) ? 1206
            : t.Leader != self ? 1204
            : req.TeamType is not (TeamType.Five or TeamType.Forty) ? 82
            : req.TeamType == TeamType.Five && t.Members.Count > 5 ? 1209 : 0;
        if (code == 0)
        {
            t.Type = req.TeamType;
            if (!ValidTarget(t.Target, t.Type))
                t.Target = NoTarget;
        }
        await s.SendGameAsync(TeamChangeType, new ChangeTeamTypeResp { Result = code, TeamType = req.TeamType, NewTeamId = code == 0 ? t.Id : 0, Guid = self });
        if (code != 0)
            return;
        await ToOthersAsync(t, 0, TeamChangeTypeNotify, All(t));
    }

    public Task ChangeInfoAsync(GameSession s, ChangeTeamInfoReq req)
        => RunTeamAsync(s, "team/change-info", () => ChangeInfoCoreAsync(s, req));

    /// <summary>
    /// A requester without a party also gets 1204. The target must be valid for the team's type,
    /// the minimum battle point must not be negative, the description may have at most 512
    /// characters and the name at most 128. A target of 0 is stored as NoTarget.
    /// </summary>
    private async Task ChangeInfoCoreAsync(GameSession s, ChangeTeamInfoReq req)
    {
        int code = !TryLeader(s, out var t) ? 1204
            : !ValidTarget(req.TargetId, t.Type) || req.MinBattlePoint < 0 || req.TeamDesc.Length > 512 || req.TeamName.Length > 128 ? 82 : 0;
        if (code == 0)
        {
            t.Target = req.TargetId == 0 ? NoTarget : req.TargetId;
            t.MinBattlePoint = req.MinBattlePoint;
            t.Description = req.TeamDesc;
            t.Name = req.TeamName;
            t.AutoAgree = req.IsAutoAgree;
        }
        await s.SendGameAsync(TeamChangeInfo, new ChangeTeamInfoResp { Result = code });
        if (code != 0)
            return;
        await PublishBaseAsync(t);
    }

    /// <summary>
    /// Runs without a reservation and only reads.
    /// </summary>
    public async Task GetListAsync(GameSession s, GetTeamListReq req)
    {
        var resp = new GetTeamListResp();
        foreach (var team in PublicTeams(req.TargetId, req.AreaInfo))
            resp.List.Add(TotalSimple(team));
        await s.SendGameAsync(TeamGetList, resp);
    }

    /// <summary>
    /// Lists up to 100 online roles without a party, other than the requester, in registry order.
    /// Each is flagged if it appears among the requester's 100 recent teammates.
    /// </summary>
    public async Task InviteListAsync(GameSession s, TeamInviteListReq req)
    {
        int code = _byMember.ContainsKey(s.Role!.Id) ? 0 : 1206;
        var resp = new TeamInviteListResp { Result = code };
        if (code == 0)
        {
            var recent = _friends.RecentTeammates(s.Role.Id, 100).ToHashSet();
            foreach (var target in _sessions.All().Where(target => target.Role is not null && target.Role.Id != s.Role.Id && !_byMember.ContainsKey(target.Role.Id)).Take(100))
            {
                resp.List.Add(new TeamInvitePlayerInfo
                {
                    Guid = target.Role!.Id,
                    Name = target.Role.Name,
                    Job = target.Progress?.Career ?? target.Role.Career,
                    Level = target.Progress?.Level ?? target.Role.Level,
                    IsRecentlySameTeam = recent.Contains(target.Role.Id)
                });
            }
        }
        await s.SendGameAsync(TeamInviteList, resp);
    }

    public Task EnterAsync(GameSession s, EnterTeamReq req)
        => RunTeamAsync(s, "team/apply", () => EnterCoreAsync(s, req), teamId: req.TeamId);

    /// <summary>
    /// Returns 1202 for an unknown team, 1201 if the role already has a party, and 1209 if the team
    /// is full. It also returns 1209 when an approval-based team already holds 50 applications and
    /// this role is not among them. Auto-agree teams skip that cap.
    /// </summary>
    private async Task EnterCoreAsync(GameSession s, EnterTeamReq req)
    {
        long self = s.Role!.Id;
        int code = !_teams.TryGetValue(req.TeamId, out var t) ? 1202
            : _byMember.ContainsKey(self) ? 1201
            : t.Members.Count >= Capacity(t) ? 1209
            : !t.AutoAgree && t.Applicants.Count >= 50 && !t.Applicants.ContainsKey(self) ? 1209 : 0;
        // Auto-agree teams and recorded elites join immediately. Anyone else gets an application,
        // or a renewed one, that expires 30 seconds later, and the team sees the new apply list.
        bool admitted = code == 0 && (t.AutoAgree || t.Elites.Contains(self));
        if (code == 0)
        {
            if (admitted)
                await RecordAndJoinAsync(t, self);
            else
                t.Applicants[self] = DateTimeOffset.UtcNow.AddSeconds(30).ToUnixTimeMilliseconds();
        }
        await s.SendGameAsync(TeamEnter, new EnterTeamResp { Result = code, TeamId = req.TeamId });
        if (code != 0)
            return;
        if (admitted)
        {
            await PublishAdmissionAsync(t, self);
        }
        else
        {
            await PublishBaseAsync(t);
        }
    }

    public Task ApplyAsync(GameSession s, ApplyListOperateReq req)
        => RunTeamAsync(s, "team/apply-decision", () => ApplyCoreAsync(s, req), req.TargetGuid);

    private async Task ApplyCoreAsync(GameSession s, ApplyListOperateReq req)
    {
        bool isLeader = TryLeader(s, out var t);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // Expiry is checked first, so a stale application is removed and the apply list
        // republished even though the request then fails with 82.
        bool expired = isLeader && req.OperType is ApplyListOperateType.Agree or ApplyListOperateType.Refuse
            && t.Applicants.TryGetValue(req.TargetGuid, out long expiresAt) && expiresAt <= now;
        // Clear always succeeds for the leader. Agree fails with 1209 if the applicant has
        // meanwhile joined a party or the team is full, and with 1224 if the role is unknown or
        // offline.
        int code = !isLeader ? 1204
            : req.OperType is ApplyListOperateType.None ? 82
            : req.OperType == ApplyListOperateType.Clear ? 0
            : req.OperType is not (ApplyListOperateType.Agree or ApplyListOperateType.Refuse) || !t.Applicants.ContainsKey(req.TargetGuid) || expired ? 82
            : req.OperType == ApplyListOperateType.Agree && (_byMember.ContainsKey(req.TargetGuid) || t.Members.Count >= Capacity(t)) ? 1209
            : req.OperType == ApplyListOperateType.Agree && (_roles.Get(req.TargetGuid) is null || Session(req.TargetGuid) is null) ? 1224 : 0;
        if (expired)
            t.Applicants.Remove(req.TargetGuid);
        if (code == 0)
        {
            if (req.OperType == ApplyListOperateType.Clear)
            {
                t.Applicants.Clear();
            }
            else if (req.OperType == ApplyListOperateType.Agree)
            {
                // Join also removes the application, so the apply list published below no longer
                // shows it.
                await RecordAndJoinAsync(t, req.TargetGuid);
            }
            else
            {
                t.Applicants.Remove(req.TargetGuid);
            }
        }
        await s.SendGameAsync(TeamApplyList, new ApplyListOperateResp { Result = code });
        if (expired)
            await PublishBaseAsync(t);
        if (code != 0)
            return;
        if (req.OperType == ApplyListOperateType.Agree)
            await PublishAdmissionAsync(t, req.TargetGuid);
        await PublishBaseAsync(t);
    }

    /// <summary>
    /// The joiner receives its own new-member notice and a full snapshot; every other member
    /// receives only the new member's detail.
    /// </summary>
    private async Task PublishAdmissionAsync(Team t, long role)
    {
        var detail = Detail(t, role);
        var joiner = Session(role);
        if (joiner is not null)
        {
            await joiner.SendGameAsync(TeamNewMember, new BroadCastNewMemberEnter { TeamType = t.Type, DetailInfo = detail });
            await joiner.SendGameAsync(TeamAll, All(t));
        }
        await ToOthersAsync(t, role, TeamNewMember, new BroadCastNewMemberEnter { TeamType = t.Type, DetailInfo = detail });
    }

    public Task EditorAsync(GameSession s, EditorTeamReq req)
        => RunTeamAsync(s, "team/editor", () => EditorCoreAsync(s, req));

    /// <summary>
    /// Only the leader may swap, and only two distinct indices within the list. The response is
    /// sent before the swap.
    /// </summary>
    private async Task EditorCoreAsync(GameSession s, EditorTeamReq req)
    {
        int code = !TryLeader(s, out var t) ? 1204 :
            req.IndexFirst < 0 || req.IndexSecond < 0 || req.IndexFirst >= t.Members.Count || req.IndexSecond >= t.Members.Count || req.IndexFirst == req.IndexSecond ? 82 : 0;
        await s.SendGameAsync(TeamEditor, new EditorTeamResp
        {
            Result = code,
            IndexFirst = req.IndexFirst,
            IndexSecond = req.IndexSecond,
            OperGuid = s.Role!.Id
        });
        if (code != 0)
            return;
        (t.Members[req.IndexFirst], t.Members[req.IndexSecond]) = (t.Members[req.IndexSecond], t.Members[req.IndexFirst]);
        // Sends the whole index map. For example, swapping 0 and 2 in [A, B, C] yields C→0, B→1,
        // A→2.
        var changed = new TeamMemberIndexChangeRes();
        for (int i = 0; i < t.Members.Count; i++)
            changed.MemberIndex[t.Members[i]] = i;
        await ToOthersAsync(t, 0, TeamMemberIndexUpdate, changed);
    }

    public Task SetFlagAsync(GameSession s, TeamSetFlagReq req)
        => RunTeamAsync(s, "team/flag", () => SetFlagCoreAsync(s, req));

    private async Task SetFlagCoreAsync(GameSession s, TeamSetFlagReq req)
    {
        // Returns 0 for the leader with a slot from 0 to 9 and a flag present, 82 for the leader
        // with bad input, and 1204 for anyone else.
        int code = TryLeader(s, out var t) && req.Slot is >= 0 and < 10 && req.FlagInfo is not null ? 0 : TryLeader(s, out _) ? 82 : 1204;
        await s.SendGameAsync(TeamSetFlag, new TeamSetFlagResp { Result = code, Slot = req.Slot, FlagInfo = req.FlagInfo ?? new(), OperGuid = s.Role!.Id });
        if (code != 0)
            return;
        // Stores a copy rather than the request object, and republishes the base so every member
        // sees the flag list.
        t.Flags[req.Slot] = req.FlagInfo!.Clone();
        await PublishBaseAsync(t);
    }

    public Task FollowAsync(GameSession s, TeamFollowOperReq req)
        => RunTeamAsync(s, "team/follow", () => FollowCoreAsync(s, req));

    /// <summary>
    /// Any member may change their own follow state. Following requires type Team or Group, while
    /// unfollowing accepts any type.
    /// </summary>
    private async Task FollowCoreAsync(GameSession s, TeamFollowOperReq req)
    {
        int code = _byMember.TryGetValue(s.Role!.Id, out var t)
            ? req.IsFollow && req.Type is not (ETeamFollowType.Team or ETeamFollowType.Group) ? 82 : 0
            : 1206;
        await s.SendGameAsync(TeamFollow, new TeamFollowOperResp { Result = code, Type = req.Type, IsFollow = req.IsFollow });
        if (code != 0)
            return;
        if (req.IsFollow)
            t.Following.Add(s.Role.Id);
        else
            t.Following.Remove(s.Role.Id);
        await PublishMemberAsync(t, s.Role.Id);
    }

    public Task ChangeMemberStateAsync(GameSession s, ChangeTeamMemberStateReq req)
        => RunTeamAsync(s, "team/member-state", () => ChangeMemberStateCoreAsync(s, req), req.MemberGuid);

    /// <summary>
    /// Members may set only their own online state, to None or SavePower, and only their own chat
    /// state, to None, Listen or Close. Only the leader may mute or unmute, and may target any
    /// member, itself included. Other combinations return 1204; a role without a party gets 1206.
    /// </summary>
    private async Task ChangeMemberStateCoreAsync(GameSession s, ChangeTeamMemberStateReq req)
    {
        long self = s.Role!.Id;
        int code = !_byMember.TryGetValue(self, out var t) ? 1206
            : (req.EOperType == ETeamMemberStateOperEnum.EteamMemberStateOperOnline && req.MemberGuid == self && req.OnlineState is TeamMemberOnlineState.None or TeamMemberOnlineState.SavePower)
              || (req.EOperType == ETeamMemberStateOperEnum.EteamMemberStateOperChat && req.MemberGuid == self && req.ChatState is TeamMemberChatState.None or TeamMemberChatState.Listen or TeamMemberChatState.Close)
              || (req.EOperType == ETeamMemberStateOperEnum.EteamMemberStateForbiddenChat && t.Leader == self && t.Members.Contains(req.MemberGuid)) ? 0 : 1204;
        await s.SendGameAsync(TeamChangeMemberState, new ChangeTeamMemberStateResp { Result = code, Info = req });
        if (code != 0)
            return;
        if (req.EOperType == ETeamMemberStateOperEnum.EteamMemberStateOperOnline)
            t.OnlineStates[self] = req.OnlineState;
        else if (req.EOperType == ETeamMemberStateOperEnum.EteamMemberStateOperChat)
            t.ChatStates[self] = req.ChatState;
        else if (req.IsForbiddenChat)
            t.Muted.Add(req.MemberGuid);
        else
            t.Muted.Remove(req.MemberGuid);
        await PublishMemberAsync(t, req.MemberGuid);
    }

    public Task RallyAsync(GameSession s, RallyTeamReq req)
        => RunTeamAsync(s, "team/rally", () => RallyCoreAsync(s, req));

    /// <summary>
    /// Leader only; a rally type other than Team or Group returns 28.
    /// </summary>
    private async Task RallyCoreAsync(GameSession s, RallyTeamReq req)
    {
        int code = TryLeader(s, out var t) ? req.RallyType is RallyTeamType.Team or RallyTeamType.Group ? 0 : 28 : 1204;
        await s.SendGameAsync(TeamRally, new RallyTeamResp { Result = code, RallyType = req.RallyType });
        if (code != 0)
            return;
        foreach (long m in t.Members.Where(m => m != s.Role!.Id))
        {
            // Every other member gets a pending rally that expires in 15 seconds and replaces any
            // earlier one. Offline members get the entry too but no notice.
            t.Rallies[m] = (req.RallyType, DateTimeOffset.UtcNow.AddSeconds(15));
            if (Session(m) is { } target)
                await target.SendGameAsync(TeamRallyBroadcast, new RallyTeamNotify { RallyType = req.RallyType, OperGuid = s.Role!.Id });
        }
    }

    public Task RallyResponseAsync(GameSession s, RallyTeamMemberResponse req)
        => RunTeamAsync(s, "team/rally-response", () => RallyResponseCoreAsync(s, req));

    /// <summary>
    /// Accepted only with an unexpired pending rally of the same type. The entry is consumed, and
    /// the leader is told of the answer if online.
    /// </summary>
    private async Task RallyResponseCoreAsync(GameSession s, RallyTeamMemberResponse req)
    {
        long self = s.Role!.Id;
        int code = _byMember.TryGetValue(self, out var t) && t.Rallies.TryGetValue(self, out var rally) && rally.Type == req.RallyType && rally.Expires > DateTimeOffset.UtcNow ? 0 : 82;
        await s.SendGameAsync(TeamRallyResponse, new RallyTeamMemberResponseResp { Result = code, RallyType = req.RallyType, IsAgree = req.IsAgree });
        if (code != 0)
            return;
        t.Rallies.Remove(self);
        if (Session(t.Leader) is { } leader)
            await leader.SendGameAsync(TeamRallyResponseNotify, new RallyTeamMemberResponse { RallyType = req.RallyType, IsAgree = req.IsAgree, OperGuid = self, InviteGuid = t.Leader });
    }

    /// <summary>
    /// The chat post is made after the reservation is released, and only when the core step
    /// returned a publication.
    /// </summary>
    public async Task RecruitAsync(GameSession s, TeamRecruitReq req)
    {
        (long Team, int Members, int Capacity, int[] Jobs)? publication = null;
        await RunTeamAsync(s, "team/recruit", async () => publication = await RecruitCoreAsync(s, req));
        if (publication is not { } p)
            return;
        await _chat.PublishTeamRecruitmentAsync(s, req.Content, p.Team, p.Members, p.Capacity, p.Jobs);
    }

    /// <summary>
    /// Leader only. The content must be non-blank and at most 512 characters, and a team that
    /// posted within the last 30 seconds gets 161. On success it returns the team id, member count,
    /// capacity and each member's job in team order.
    /// </summary>
    private async Task<(long Team, int Members, int Capacity, int[] Jobs)?> RecruitCoreAsync(GameSession s, TeamRecruitReq req)
    {
        bool leader = TryLeader(s, out var t);
        int code = !leader ? 1204 : string.IsNullOrWhiteSpace(req.Content) || req.Content.Length > 512 ? 82
            : _recruitUntil.GetValueOrDefault(t.Id) > DateTimeOffset.UtcNow ? 161 : 0;
        await s.SendGameAsync(TeamRecruit, new TeamRecruitResp { Result = code });
        if (code != 0)
            return null;
        _recruitUntil[t.Id] = DateTimeOffset.UtcNow.AddSeconds(30);
        return (t.Id, t.Members.Count, Capacity(t), t.Members.Select(m => Detail(t, m).Job).ToArray());
    }

    /// <summary>
    /// False both for roles without a party and for members who are not the leader.
    /// </summary>
    private bool TryLeader(GameSession s, out Team t)
        => _byMember.TryGetValue(s.Role!.Id, out t!) && t.Leader == s.Role.Id;

    /// <summary>
    /// Accepts 0, 1000 and NoTarget for either type, and rejects negatives. Otherwise the upper 32
    /// bits are a category from 0 to 3 and the lower 32 bits a non-zero id. Categories 2 and 3 pass
    /// without lookup. Categories 0 and 1 need a TeamTargetConfig row whose raid flag is 1 exactly
    /// when the team is Forty. For example, (1 &lt;&lt; 32) | 7 with row 7 flagged 1 is valid only
    /// for a Forty team.
    /// </summary>
    private bool ValidTarget(long target, TeamType type)
    {
        if (target is 0 or 1000 or NoTarget)
            return true;
        if (target < 0)
            return false;
        long category = target >> 32;
        long id = target & uint.MaxValue;
        if (category is < 0 or > 3 || id == 0) return false;
        if (category is 2 or 3)
            return true;
        if (_data.Row("TeamTargetConfig", id) is not { } row)
            return false;
        return GameData.Int(row, "_iIsRaidTarget") == 1 == (type == TeamType.Forty);
    }

    /// <summary>
    /// Sends the base info, including flags and applications, to every member.
    /// </summary>
    private Task PublishBaseAsync(Team t)
    {
        return ToOthersAsync(t, 0, TeamBaseUpdate, Base(t));
    }

    /// <summary>
    /// Sends one member's current detail to every member.
    /// </summary>
    private Task PublishMemberAsync(Team t, long role)
    {
        var update = new TeamMemberChangeResp { TeamId = t.Id };
        update.MemberList[role] = Detail(t, role);
        return ToOthersAsync(t, 0, TeamMemberUpdate, update);
    }

    private static TeamTotalSimpleInfo TotalSimple(Team team)
    {
        var info = new TeamTotalSimpleInfo { Info = Simple(team) };
        info.MemberList.Add(team.Members);
        return info;
    }

    /// <summary>
    /// A team is public while below capacity. Target 0 matches any target and an empty area matches
    /// any area.
    /// </summary>
    private IEnumerable<Team> PublicTeams(long target, string area)
        => _teams.Values.Where(t => (target == 0 || target == t.Target) && (string.IsNullOrEmpty(area) || area == t.Area) && t.Members.Count < Capacity(t));

    /// <summary>
    /// Adds filters on play book and on the leader's current map, where 0 means any. Results are
    /// ordered by creation time, then id. A negative offset counts as 0, and the limit is clamped
    /// to the range 0 to 100. Each entry carries the serialized summary bytes.
    /// </summary>
    public object[] Directory(long target = 0, string area = "", long playBook = 0, int map = 0, int offset = 0, int limit = 100)
        => PublicTeams(target, area).Where(t => (playBook == 0 || t.PlayBook == playBook) && (map == 0 || Detail(t, t.Leader).MapId == map)).OrderBy(t => t.Created).ThenBy(t => t.Id)
            .Skip(Math.Max(0, offset)).Take(Math.Clamp(limit, 0, 100))
            .Select(t => (object)new Dictionary<string, object?> { ["GameSummaryData"] = TotalSimple(t).ToByteArray() })
            .ToArray();

    /// <summary>
    /// Counts every team, full ones included, grouped by target and optionally limited to one area.
    /// </summary>
    public object[] TargetCounts(string area = "")
        => _teams.Values.Where(t => area.Length == 0 || t.Area == area).GroupBy(t => t.Target)
            .Select(g => (object)new Dictionary<string, object?> { ["SubType"] = g.Key, ["Count"] = g.Count() }).ToArray();

    /// <summary>
    /// Returns null for unknown ids. Otherwise it returns serialized member details and base info.
    /// </summary>
    public object? DirectoryParty(long id)
    {
        if (!_teams.TryGetValue(id, out var team))
            return null;
        return new Dictionary<string, object?>
        {
            ["ID"] = team.Id,
            ["PartyType"] = 0,
            ["MemberList"] = team.Members.Select(m => (object)new Dictionary<string, object?> { ["GameMemberData"] = Detail(team, m).ToByteArray() }).ToArray(),
            ["PartyData"] = Base(team).ToByteArray()
        };
    }

    /// <summary>
    /// Returns 82 without a role. A role without a party forms a solo group with team 0. A party
    /// must be a Five team and the requester its leader, otherwise 1204, and any member without a
    /// session or role gives 1224. The requester comes first and the rest keep member order,
    /// because OrderBy is stable.
    /// </summary>
    public (int Code, GameSession[] Members, long Team) MatchGroup(GameSession requester)
    {
        if (requester.Role is not { } role)
            return (82, [], 0);
        if (!_byMember.TryGetValue(role.Id, out var team))
            return (0, [requester], 0);
        if (team.Type != TeamType.Five || team.Leader != role.Id)
            return (1204, [], 0);
        var sessions = team.Members.Select(Session).ToArray();
        if (sessions.Any(s => s?.Role is null))
            return (1224, [], 0);
        var members = sessions.OrderBy(s => ReferenceEquals(s, requester) ? 0 : 1).ToArray();
        return (0, members!, team.Id);
    }

    /// <summary>
    /// A solo group must be exactly the leader, still without a party. A team group must still be a
    /// Five team led by the same leader with the same member set, in any order.
    /// </summary>
    public bool MatchGroupValid(long leader, long teamId, IReadOnlyList<long> members)
    {
        if (members.Count == 0 || !members.Contains(leader))
            return false;
        if (teamId == 0)
            return members.Count == 1 && !_byMember.ContainsKey(leader);
        return _teams.TryGetValue(teamId, out var team) && team.Type == TeamType.Five && team.Leader == leader
            && team.Members.Count == members.Count && team.Members.Order().SequenceEqual(members.Order());
    }

    /// <summary>
    /// Any OperationCanceledException raised while some member's owner is quiescing yields 0
    /// instead of propagating.
    /// </summary>
    public async Task<long> CreateMatchedPartyAsync(GameSession[] members)
    {
        try
        {
        return await RunTeamAsync("team/matched-party", members.Where(member => member.Role is not null).Select(member => member.Role!.Id), async () =>
        {
            int n = members.Length;
            // Needs 2 to 5 distinct members, all with roles and all online; otherwise it returns
            // 0.
            if (n is < 2 or > 5 || members.Any(s => s.Role is null) || members.Select(s => s.Role!.Id).Distinct().Count() != members.Length)
                return 0L;
            long[] ids = [.. members.Select(s => s.Role!.Id)];
            if (ids.Any(id => Session(id) is null))
                return 0L;
            // If the first member already leads or belongs to a Five team with exactly these
            // members, that team is reused.
            if (_byMember.TryGetValue(ids[0], out var existing) && existing.Type == TeamType.Five && existing.Members.Count == ids.Length
                && existing.Members.Order().SequenceEqual(ids.Order()))
                return existing.Id;

            // Every existing party of the members must be a Five team lying wholly inside the new
            // group, or the merge is refused with 0.
            Team[] sourceTeams = [.. ids.Where(_byMember.ContainsKey).Select(id => _byMember[id]).Distinct()];
            if (sourceTeams.Any(t => t.Type != TeamType.Five || t.Members.Any(id => !ids.Contains(id))))
                return 0L;
            await _friends.RecordMatchedTeammatesAsync(ids);

            // Old teams are dissolved silently, removing both the team and its member mappings.
            // The new team then announces the result.
            foreach (var old in sourceTeams)
            {
                _teams.Remove(old.Id);
                foreach (long id in old.Members)
                    _byMember.Remove(id);
            }
            // The first member of the array becomes leader, and members join in array order, which
            // fixes their team indices.
            var team = new Team
            {
                Id = ++_nextId,
                Type = TeamType.Five,
                Leader = ids[0],
                Target = NoTarget,
                Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                Area = _options.Value.ClusterId.ToString(),
                PlayBook = _seasons.PlayBook
            };
            _teams[team.Id] = team;
            foreach (long id in ids)
                Join(team, id);
            await NotifyRosterAsync(team.Members.ToArray());
            foreach (var member in members)
            {
                // A failed send to one member is logged and does not stop delivery to the others
                // or undo the party.
                try
                {
                    await member.SendGameAsync(TeamNewMember, new BroadCastNewMemberEnter { TeamType = team.Type, DetailInfo = Detail(team, member.Role!.Id) });
                    await member.SendGameAsync(TeamAll, All(team));
                }
                catch (Exception ex)
                {
                    _log.LogWarning(ex, "Matched party publication failed for {Role}", member.Role?.Id);
                }
            }
            return team.Id;
        });
        }
        catch (OperationCanceledException) when (members.Any(member => member.Owner?.State == RoleOwnerState.Quiescing))
        {
            return 0;
        }
    }

    /// <summary>
    /// Expands the request into reservation keys. Positive role ids are seeded, the teams of those
    /// roles and the named team are added, and every member of those teams joins the role set. Each
    /// role gets a whole-role key and each team a state key; the named team id gets a key even if
    /// that team no longer exists. For example, A in team T with B, plus an unteamed C, gives keys
    /// for A, B, C and T.
    /// </summary>
    private ReservationKey[] TeamKeys(IEnumerable<long> roles, long teamId = 0)
    {
        var seedRoles = roles.Where(id => id > 0).ToHashSet();
        var teams = seedRoles.Where(_byMember.ContainsKey).Select(id => _byMember[id]).ToHashSet();
        if (_teams.TryGetValue(teamId, out var selected))
            teams.Add(selected);
        foreach (var team in teams)
            seedRoles.UnionWith(team.Members);
        return seedRoles.Select(id => ReservationKey.Role(id, "WholeRole"))
            .Concat(teams.Select(team => ReservationKey.Entity("team", team.Id.ToString(CultureInfo.InvariantCulture), "state")))
            .Concat(teamId > 0 ? [ReservationKey.Entity("team", teamId.ToString(CultureInfo.InvariantCulture), "state")] : [])
            .Distinct().ToArray();
    }

    /// <summary>
    /// Collects the detaching tasks of role owners that are quiescing, once per task.
    /// </summary>
    private static Task[] Handovers(OwnerRegistry owners, ReservationKey[] keys)
        => keys.Where(key => key.Kind == ReservationKind.RolePart)
            .Select(key => long.TryParse(key.Id, out long role) ? owners.Cached(role) : null)
            .Where(owner => owner?.State == RoleOwnerState.Quiescing)
            .Select(owner => owner!.Detaching)
            .OfType<Task>().Distinct().ToArray();

    /// <summary>
    /// Retries until it holds a reservation that still matches current membership and no role
    /// handover is pending.
    /// </summary>
    private async Task RunTeamAsync(string origin, IEnumerable<long> roles, long teamId, Func<Task> work)
    {
        var owners = _loop.Owners ?? throw new InvalidOperationException("Team owner registry is unavailable.");
        long[] participants = [.. roles];
        OwnerNotices? notices = null;
        while (true)
        {
            // Keys are recomputed on each pass because membership may have changed while waiting.
            var keys = TeamKeys(participants, teamId);
            var current = owners.Current;
            // Inside an enclosing scope that is not runtime-only, handover checks are skipped.
            bool inherited = current is not null && !current.RuntimeOnly;
            if (!inherited)
            {
                // Waits for pending handovers before entering the scope, then starts over.
                var pending = Handovers(owners, keys);
                if (pending.Length > 0)
                {
                    await Task.WhenAll(pending);
                    continue;
                }
            }
            var scope = await owners.EnterAsync(origin, keys);
            notices = null;
            bool changed = false;
            Task[] admittedHandovers = [];
            try
            {
                // If membership changed while the scope was being entered, the key set no longer
                // matches. The work is skipped and the loop retries with new keys.
                changed = !keys.ToHashSet().SetEquals(TeamKeys(participants, teamId));
                // Handovers are checked again after admission. If any are found, the work is
                // skipped, the scope released and the handovers awaited before retrying.
                if (!inherited && !changed)
                    admittedHandovers = Handovers(owners, keys);
                if (!changed && admittedHandovers.Length == 0)
                {
                    // Pins the owner of each online reserved role to the scope for the duration of
                    // the work.
                    foreach (var key in keys.Where(key => key.Kind == ReservationKind.RolePart))
                        if (long.TryParse(key.Id, out long role) && Session(role)?.Owner is { } owner)
                            scope.Context.Pin(owner);
                    // Creates a notice collector only when the scope has none; with an enclosing
                    // scope, its collector is used.
                    if (scope.Context.Notices is null)
                        notices = new OwnerNotices(scope.Context);
                    await work();
                }
            }
            finally
            {
                // Notices are disposed before the scope is released, and the scope is always
                // released, even if the work throws.
                notices?.Dispose();
                scope.Dispose();
            }
            if (!changed)
            {
                if (admittedHandovers.Length == 0)
                    break;
                await Task.WhenAll(admittedHandovers);
            }
        }
        // Notices collected by the final successful pass are flushed only after the reservation
        // has been released.
        if (notices is not null)
            await notices.FlushAsync(null);
    }

    /// <summary>
    /// Reserves the requester plus extraRole and teamId when given; 0 adds nothing, because
    /// TeamKeys ignores non-positive ids and a teamId of 0.
    /// </summary>
    private Task RunTeamAsync(GameSession session, string origin, Func<Task> work, long extraRole = 0, long teamId = 0)
        => RunTeamAsync(origin, [session.Role!.Id, extraRole], teamId, work);

    /// <summary>
    /// Runs the work with no named team and hands back its result after the reservation ends.
    /// </summary>
    private async Task<T> RunTeamAsync<T>(string origin, IEnumerable<long> roles, Func<Task<T>> work)
    {
        T result = default!;
        await RunTeamAsync(origin, roles, 0, async () => result = await work());
        return result;
    }

    /// <summary>
    /// Records the existing members as teammates of the joiner before it is added; this is skipped
    /// when the team is empty, as for a new team's creator. All members, the joiner included, are
    /// then notified.
    /// </summary>
    private async Task RecordAndJoinAsync(Team team, long role)
    {
        if (team.Members.Count != 0)
            await _friends.RecordTeammatesAsync(role, team.Members);
        Join(team, role);
        await NotifyRosterAsync(team.Members.ToArray());
    }
}
