/*
 * Relays chat between game sessions over an IM tunnel. Upward frames reach TunnelAsync with an
 * 8-byte header (a little-endian command id, then an error code) followed by a protobuf body, and
 * replies go back through DownAsync/DownRawAsync inside TunnelDown game messages. Channel
 * membership is kept twice, in _groups and in each session's ChatGroups, and both are changed only
 * under _sync; _online maps role ids to sessions for private lines. Each sent line passes size,
 * rate, membership, command and flood checks before fan-out. Non-private lines go into a bounded
 * per-target backlog that is replayed to fresh joiners. Recruitment posts, guild-team posts and
 * the horn item action push notices outside the tunnel path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Buffers.Binary;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using Romsg;
using Tencent.IM;
using LansaNix.Server.Accounts;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>IM subsystem: chat and recruitment service.</summary>
public sealed partial class ChatService
{
    private readonly GmCommands _gm;
    private readonly FeedbackService _feedback;
    private readonly GuildStore _guilds;
    private readonly FriendStore _friends;
    private readonly CharacterService _character;
    private readonly Data.GameData _data;
    private readonly SessionRegistry _sessions;
    private readonly IOptions<ServerOptions> _options;
    private readonly ChatFloodGuard _flood;
    private readonly ILogger<ChatService> _log;
    private readonly CheatMonitor _cheats;

    public ChatService(GmCommands gm, FeedbackService feedback, GuildStore guilds,
        FriendStore friends, CharacterService character, Data.GameData data,
        SessionRegistry sessions, IOptions<ServerOptions> options,
        ChatFloodGuard flood, ILogger<ChatService> log, CheatMonitor cheats)
    {
        _cheats = cheats; _gm = gm; _feedback = feedback; _guilds = guilds; _friends = friends; _character = character; _data = data; _sessions = sessions;
        _options = options; _flood = flood; _log = log;
        // Makes horn uses reach UseHornAsync: CharacterService calls it for item action
        // SoundTransmissionAction.
        character.RegisterItemAction(SoundTransmissionAction, UseHornAsync, true, null);
    }

    public FeedbackService Feedback => _feedback;

    /// <summary>
    /// Command ids read from the first four bytes of each tunnel frame. Ids without a case in
    /// TunnelAsync, including JoinChannel and NotifyNewText, get the empty reply there.
    /// </summary>
    private enum Cmd : uint
    {
        JoinChannel = 0x00,     // JoinChatChannelReq/Rsp
        QuitChannel = 0x01,     // QuitChannelRequest/Response
        GetJoinedChannel = 0x02,// GetJoined.../Response (empty body)
        SendText = 0x03,        // SendTextChatMessageRequest/Response
        NotifyNewText = 0x04,   // NotifyNewTextChatMessage (push)
        GetHistory = 0x0B,      // GetHistoryMessageRequest/Response
        DeleteHistory = 0x0C,   // DeleteHistoryMessageRequest/Response
    }

    // Game message ids for the IM signature and the channel join.
    public const uint ImUserSig = 77001;
    public const uint JoinChannel = 77002;

    // IM tunnel message ids.
    public const uint TunnelUp = 77010;
    public const uint TunnelDown = 77011;

    public const uint FunctionOpenSync = 5056;
    // IM service app id.
    private const int SdkAppId = 0;
    /// <summary>
    /// Enumerable.Range(2401, 11) yields the eleven ids 2401 through 2411.
    /// </summary>
    private static readonly long[] ChatFunctions = Enumerable.Range(2401, 11).Select(i => (long)i).ToArray();
    /// <summary>
    /// Joins the literal ids, the ten ids 3201 through 3210 and a final literal list into one
    /// array.
    /// </summary>
    private static readonly long[] BagFunctions = new List<long> { 26, 2601, 2602, 2603, 15, 1501, 1502, 1503, 1504, 28, 29, 22, 2201, 2202, 2203, 11, 14, 21, 32 }
        .Concat(Enumerable.Range(3201, 10).Select(i => (long)i)).Concat(new long[] { 45L, 4501, 4502, 4503, 4504, 4505, 57, 97 }).ToArray();

    private const uint ChatTypePrivate = 1;
    private readonly object _sync = new();
    /// <summary>
    /// Group id to member sessions. It must stay mirrored by each session's ChatGroups: Join,
    /// Leave, OnRoleLeft, TavernClosed and RetireLineAsync update both sides under _sync. Emptied
    /// member sets are left in place.
    /// </summary>
    private readonly Dictionary<string, HashSet<GameSession>> _groups = new();
    /// <summary>
    /// Role id to its latest session. OnRoleLeft removes an entry only when it still points at the
    /// leaving session, so a newer session for the same role keeps its place.
    /// </summary>
    private readonly Dictionary<long, GameSession> _online = new();    // role -> session, for private chat
    /// <summary>
    /// Seeded with the current Unix time in milliseconds and advanced with Interlocked.Increment,
    /// so concurrent senders in this process each get a distinct id.
    /// </summary>
    private long _nextMessageId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    // Last lines per target. Map channels are keyed with their world scene.
    private const int RecentLines = 20;
    /// <summary>
    /// The Scene part is the sender's world scene for map channels and 0 for every other target.
    /// Remember trims each queue to RecentLines.
    /// </summary>
    private readonly Dictionary<(string Target, long Scene), Queue<TextChatMessage>> _recent = new();
    public const string TavernPrefix = "10_";
    /// <summary>
    /// Called with the sender and the numeric prefix of the channel id, only for non-private lines,
    /// after the sender has its success reply.
    /// </summary>
    public List<Action<GameSession, int>> TextSent { get; } = new();
    internal const int MutedChat = 7501;
    private const int GuildChannelType = 2;
    private const int TeamChannelType = 3;
    private const int FriendGroupChannelType = 5;
    internal const int SoundTransmissionAction = 105;
    private const uint SystemBroadcast = 1022;
    /// <summary>
    /// Keys include the leading '/', because PlayerCommand looks up the text up to the first space
    /// or tab. Lookup ignores case.
    /// </summary>
    public Dictionary<string, Func<GameSession, string, Task>> PlayerCommands { get; } = new(StringComparer.OrdinalIgnoreCase);

    public async Task PublishRecruitmentAsync(GameSession sender, string content, long guildId = 0, bool preCreate = false, int helperCount = 0)
    {
        List<(string group, GameSession[] recipients)> groups;
        // Snapshots the world groups ("8_" and "@TGS#_8_") and copies their members under the
        // lock, so the awaited sends below run without holding it.
        lock (_sync)
            groups = _groups.Where(x => x.Key.StartsWith("8_", StringComparison.Ordinal) || x.Key.StartsWith("@TGS#_8_", StringComparison.Ordinal)).Select(x => (x.Key, x.Value.ToArray())).ToList();

        // With guildId 0 the extra parameter is empty. Otherwise it is Type 100 with GuildID and
        // HelperNum for a pre-creation, or Type 101 with GuildID and PlayerID. Info is a JSON
        // string nested inside JSON.
        string extra = guildId == 0 ? "" : JsonSerializer.Serialize(new { Type = preCreate ? 100 : 101, Info = preCreate
            ? JsonSerializer.Serialize(new { GuildID = guildId, HelperNum = helperCount })
            : JsonSerializer.Serialize(new { GuildID = guildId, PlayerID = sender.Role.Id.ToString() }) });
        foreach (var (group, recipients) in groups)
        {
            // Each group gets its own message with its own id, so one post to three world groups
            // uses three ids.
            var message = new TextChatMessage
            {
                MessageId = Interlocked.Increment(ref _nextMessageId).ToString(),
                SenderId = sender.Role.Id.ToString(), ReceiveId = group,
                SendTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                Content = content, ExtraParam = extra,
            };
            // Called without a sender, so the backlog key uses scene 0.
            Remember(message);
            var push = new NotifyNewTextChatMessage { Msg = message };
            foreach (var p in recipients)
            {
                try { await DownAsync(p, Cmd.NotifyNewText, push); }
                // A recipient that fails must not stop the remaining ones.
                catch (Exception e) when (e is System.IO.IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
            }
        }
    }

    public async Task OnRoleEnteredAsync(GameSession session)
    {
        // A later session for the same role replaces the earlier one.
        lock (_sync) _online[session.Role.Id] = session;
        await Task.CompletedTask;
    }

    public void OnRoleLeft(GameSession session)
    {
        lock (_sync)
        {
            if (session.Role is not null && _online.TryGetValue(session.Role.Id, out var s) && s == session)
                _online.Remove(session.Role.Id);
            // Walks the session's own ChatGroups rather than scanning every group, which relies on
            // the two-sided mirroring kept by Join and Leave.
            foreach (var g in session.ChatGroups)
                if (_groups.TryGetValue(g, out var members)) members.Remove(session);
            session.ChatGroups.Clear();
        }
    }

    public Task UserSigAsync(GameSession session)
    {
        // Replies with a fixed signature and SdkAppId, with an expiry one day after now in Unix
        // seconds.
        return session.SendGameAsync((uint)ImUserSig, new IMSDKUserSigRsp
        {
            Result = 0,
            UserSig = "lansanix",
            SdkAppID = SdkAppId,
            ExpireTime = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds(),
        });
    }

    public async Task JoinAsync(GameSession session, JoinChatChannelReq req)
    {
        // A refused join echoes the request, with code 2578 when the id has the tavern prefix and
        // 462 otherwise.
        if (!GuildAllowed(session, req.GroupId)) { await session.SendGameAsync((uint)JoinChannel,
            new JoinChatChannelRsp { Result = req.GroupId.StartsWith(TavernPrefix, StringComparison.Ordinal) ? 2578 : 462, Req = req }); return; }
        // Join reports false when the session was already in the group, which skips the backlog
        // replay.
        var newlyJoined = Join(session, req.GroupId);
        // The join reply goes out before any backlog line.
        await session.SendGameAsync((uint)JoinChannel, new JoinChatChannelRsp { Result = 0, Req = req });
        if (!newlyJoined)
            return;
        // Only a fresh subscription gets the backlog of last lines.
        List<TextChatMessage> backlog;
        // Copies the queue under the lock, so the awaited replay neither holds _sync nor sees
        // Remember change the queue mid-loop.
        lock (_sync) backlog = _recent.TryGetValue(HistoryKey(req.GroupId, session), out var q) ? new(q) : new();
        // The scene and its generation are captured before the awaits, because the session can
        // change instance while the replay runs.
        var scene = session.WorldScene; var generation = session.SceneGeneration;
        foreach (var m in backlog)
        {
            // Stop replaying a map channel as soon as the session leaves the captured instance.
            if (MapChannel(req.GroupId) && (session.SceneLoading || session.Handoff is not null
                || session.WorldScene != scene || session.SceneGeneration != generation)) break;
            await DownAsync(session, Cmd.NotifyNewText, new NotifyNewTextChatMessage { Msg = m });
        }
    }

    private static bool GuildChannel(string group) => group.StartsWith("2_", StringComparison.Ordinal);
    /// <summary>
    /// Despite its name, this is the membership check for every restricted channel kind. Tavern,
    /// friend, team and guild ids are checked in that order, and any other id is allowed. Tavern,
    /// friend and guild numbers must parse, be positive and round-trip exactly, so "10_007" parses
    /// to 7 but fails because "10_7" differs.
    /// </summary>
    private bool GuildAllowed(GameSession session, string group)
    {
        // Tavern membership comes from the TavernMember delegate; if it is unset, joins are
        // refused.
        if (group.StartsWith(TavernPrefix, StringComparison.Ordinal))
            return long.TryParse(group.AsSpan(TavernPrefix.Length), out var room) && room > 0 && group == TavernPrefix + room && session.Role is not null && (TavernMember?.Invoke(session.Role.Id, room) ?? false);
        // For "5_12" the friend store is asked for group "12", and the session's role must be one
        // of its members.
        if (group.StartsWith("5_", StringComparison.Ordinal))
            return long.TryParse(group.AsSpan(2), out var friendRoom) && friendRoom > 0 && group == "5_" + friendRoom && session.Role is not null && _friends.Group(friendRoom.ToString()) is { } f && f.Members.Any(m => m.Role == session.Role.Id);
        // Team channels need a role and defer to TeamChannelAllowed, which allows the channel when
        // unset.
        if (TeamChannelId(group) is { } teamId)
            return session.Role is not null && (TeamChannelAllowed?.Invoke(session, teamId) ?? true);
        if (!GuildChannel(group))
            return true;
        // Guild channel "2_N" is allowed only when the role's current guild id equals N.
        return long.TryParse(group.AsSpan(2), out var g) && g > 0 && group == "2_" + g && session.Role is not null && _guilds.ForRole(session.Role.Id)?.Id == g;
    }

    /// <summary>Reason to refuse a chat line, or null: an oversized line or extra
    /// parameter first, then the per-session line rate, which GM commands from
    /// allowed senders skip.</summary>
    private string? ChatRefusal(GameSession sender, SendTextChatMessageRequest req)
    {
        var limits = _options.Value.AntiCheat;
        // The extra parameter may be up to eight times the content limit: with a limit of 100, 101
        // content characters are refused while an 800-character extra passes.
        if (req.Content.Length > limits.ChatMaxLength || req.ExtraParam.Length > limits.ChatMaxLength * 8)
            return $"line of {req.Content.Length} characters (extra {req.ExtraParam.Length}) to {req.ReceiveId}";
        // GM commands from allowed senders skip the rate bucket but not the size check above.
        if (_gm.IsCommand(req.Content) && _gm.Allowed(sender))
            return null;
        // Each session gets its bucket on first use, parsed from configuration, with new(1, 10)
        // when parsing yields null.
        sender.ChatLines ??= RateBucket.Parse(limits.ChatLines) ?? new(1, 10);
        // Environment.TickCount64 is a monotonic millisecond count, so wall-clock changes do not
        // refill or drain the bucket.
        return sender.ChatLines.TryTake(Environment.TickCount64) ? null : $"line to {req.ReceiveId} over the chat rate";
    }

    /// <summary>Decides whether a session may use a team channel; unset allows it.</summary>
    public Func<GameSession, long, bool>? TeamChannelAllowed { get; set; }

    private static long? TeamChannelId(string group)
    {
        // Takes the part after "@TGS#_3_" or "3_"; any other id leaves an empty string, which
        // fails to parse and gives null.
        var raw = group.StartsWith("@TGS#_3_", StringComparison.Ordinal) ? group[8..]
            : group.StartsWith("3_", StringComparison.Ordinal) ? group[2..] : "";
        // NumberStyles.None rejects signs and whitespace, and the round-trip rejects leading
        // zeros: "3_42" gives 42, while "3_042" and "3_-1" give null.
        return long.TryParse(raw, NumberStyles.None, CultureInfo.InvariantCulture, out var id)
            && id.ToString(CultureInfo.InvariantCulture) == raw ? id : null;
    }

    /// <summary>
    /// Leaves only the bare "2_" form of the former guild's group.
    /// </summary>
    public void GuildMembershipChanged(GameSession session, long formerGuildId) => Leave(session, $"2_{formerGuildId}");

    /// <summary>
    /// Takes a role id and a tavern room and answers membership.
    /// </summary>
    public Func<long, long, bool>? TavernMember { get; set; }
    public void TavernLeft(GameSession session, long room) => Leave(session, TavernPrefix + room);
    public void TavernClosed(long room)
    {
        string group = TavernPrefix + room;
        // Tavern ids are not map channels, so their backlog lives under scene 0. Each member's
        // ChatGroups entry is cleared along with the group.
        lock (_sync) { _recent.Remove((group, 0)); if (_groups.Remove(group, out var members)) foreach (var p in members) p.ChatGroups.Remove(group); }
    }
    public void FriendMembershipChanged(GameSession session, string formerGroupId) => Leave(session, "5_" + formerGroupId);
    // Map channels, bare or with the @TGS#_ prefix.
    private static bool MapChannel(string group) => group.StartsWith("4_", StringComparison.Ordinal) || group.StartsWith("@TGS#_4_", StringComparison.Ordinal);

    /// <summary>
    /// Separate instances that share a map channel id keep separate backlogs: "4_5" sent from world
    /// scene 900 is keyed ("4_5", 900).
    /// </summary>
    private static (string Target, long Scene) HistoryKey(string group, GameSession session)
        => (group, MapChannel(group) ? session.WorldScene : 0);

    /// <summary>Drops the scene's last lines and every membership in its map
    /// channels (bare and prefixed ids).</summary>
    public Task RetireLineAsync(RuntimeMapKey map)
    {
        lock (_sync)
        {
            // Removes every backlog queue stored under the retired scene.
            foreach (var key in _recent.Keys.Where(k => k.Scene == map.WorldScene).ToArray())
                _recent.Remove(key);
            // Map channel ids are built from the world scene number, in both bare and prefixed
            // form. Both sides of each membership are cleared.
            foreach (var group in new[] { $"4_{map.WorldScene}", $"@TGS#_4_{map.WorldScene}" })
                if (_groups.Remove(group, out var members)) foreach (var p in members) p.ChatGroups.Remove(group);
        }
        return Task.CompletedTask;
    }

    private void Remember(TextChatMessage message, GameSession? sender = null)
    {
        lock (_sync)
        {
            // Without a sender the key always uses scene 0, even for map channel ids. The
            // recruitment and guild posts use this form.
            var key = sender is null ? (message.ReceiveId, 0L) : HistoryKey(message.ReceiveId, sender);
            if (!_recent.TryGetValue(key, out var q)) _recent[key] = q = new();
            q.Enqueue(message);
            while (q.Count > RecentLines) q.Dequeue();
        }
    }

    /// <summary>True for an upward tunnel text frame that carries an event-owner GM command.</summary>
    internal static bool IsEventOwnerRequest(uint message, ReadOnlyMemory<byte> frame)
    {
        // Reads the same header layout as TunnelAsync, without needing a session or a role.
        if (message != TunnelUp || frame.Length < 8 || (Cmd)BinaryPrimitives.ReadUInt32LittleEndian(frame.Span) != Cmd.SendText)
            return false;
        try
        {
            // The body starts after the 8-byte header, and surrounding whitespace is trimmed
            // before the command check.
            return GmCommands.IsEventOwnerCommand(SendTextChatMessageRequest.Parser.ParseFrom(frame.Span[8..]).Content.Trim());
        }
        catch (InvalidProtocolBufferException)
        {
            // A malformed body counts as not an event-owner request; other exceptions are not
            // caught here.
            return false;
        }
    }

    /// <summary>Handles one IM tunnel frame: channel quit and listing, text chat
    /// and history queries; any other command gets an empty reply.</summary>
    public async Task TunnelAsync(GameSession session, ReadOnlyMemory<byte> frame)
    {
        // Frames shorter than the header, or from a session without a role, are dropped with no
        // reply.
        if (frame.Length < 8 || session.Role is null) return;
        var cmd = (Cmd)BinaryPrimitives.ReadUInt32LittleEndian(frame.Span);
        // The error field in bytes 4 to 7 of an upward frame is not read.
        var body = frame.Slice(8);
        switch (cmd)
        {
            case Cmd.QuitChannel:
            {
                // ParseFrom throws on a malformed body, and the exception leaves TunnelAsync
                // uncaught.
                var r = QuitChannelRequest.Parser.ParseFrom(body.Span);
                Leave(session, r.ChannelId);
                // Quit reports success whether or not the session was in the channel.
                await DownAsync(session, cmd, new QuitChannelResponse { ChatResult = true, ChannelId = r.ChannelId });
                break;
            }
            case Cmd.GetJoinedChannel:
            {
                var r = new GetJoinedChannelResponse { ChatResult = true };
                // Read under the lock because ChatGroups is changed under _sync elsewhere.
                lock (_sync) r.ChannelList.AddRange(session.ChatGroups);
                await DownAsync(session, cmd, r);
                break;
            }
            case Cmd.SendText:
            {
                var req = SendTextChatMessageRequest.Parser.ParseFrom(body.Span);
                await SendTextAsync(session, req);
                break;
            }
            case Cmd.GetHistory:
            {
                var r = GetHistoryMessageRequest.Parser.ParseFrom(body.Span);
                // Echoes the target and chat type without any messages; the stored backlog reaches
                // a client only through JoinAsync.
                await DownAsync(session, cmd, new GetHistoryMessageResponse { ChatResult = true, TargetId = r.TargetId, ChatType = r.ChatType });
                break;
            }
            case Cmd.DeleteHistory:
            {
                var r = DeleteHistoryMessageRequest.Parser.ParseFrom(body.Span);
                await DownAsync(session, cmd, new DeleteHistoryMessageResponse { ChatResult = true, ChatType = r.ChatType });
                break;
            }
            default:
                _log.LogDebug("chat cmd {Cmd} from {Name} refused", (uint)cmd, session.Role.Name);
                // Echoes the command id with error 0 and an empty body.
                await DownRawAsync(session, (uint)cmd, 0, Array.Empty<byte>());
                break;
        }
    }

    private async Task SendTextAsync(GameSession sender, SendTextChatMessageRequest req)
    {
        // Size and rate refusals are reported to CheatMonitor before the sender gets a false
        // reply.
        if (ChatRefusal(sender, req) is { } refusal)
        {
            _cheats.Refused(sender, "chat", refusal);
            await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = false });
            return;
        }
        // Membership is checked before the message is built.
        if (!GuildAllowed(sender, req.ReceiveId)) { await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = false }); return; }
        // Built before command dispatch, so feedback, player and GM command replies can echo it.
        var message = new TextChatMessage
        {
            MessageId = Interlocked.Increment(ref _nextMessageId).ToString(),
            SenderId = sender.Role.Id.ToString(),
            ReceiveId = req.ReceiveId,
            SendTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            Content = req.Content,
            ExtraParam = req.ExtraParam,
        };

        // A feedback report typed into chat goes to the feedback service.
        if (FeedbackService.TryParseChatCommand(req.Content, out var report))
        {
            // Feedback, player-command and GM lines get a success reply but are not remembered or
            // fanned out.
            await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = true, Msg = message });
            await _feedback.SubmitAsync(sender, report, "chat");
            return;
        }

        // '/name args' player shorthands run ahead of GM and fan-out handling.
        if (PlayerCommand(req.Content) is (var command, var args))
        {
            await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = true, Msg = message });
            await command(sender, args);
            return;
        }
        if (_gm.IsCommand(req.Content))
        {
            await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = true, Msg = message });
            // Every line GmCommands recognizes gets a success reply before RunAsync runs.
            await _gm.RunAsync(sender, req.Content.Trim());
            return;
        }

        // The flood guard sees only ordinary lines, because every command path has already
        // returned.
        if (await FloodRefusedAsync(sender, req))
            return;

        // ChatType 1 is private (ChatTypePrivate), so a private line to a map-like id is not
        // treated as local.
        bool local = req.ChatType != 1 && MapChannel(req.ReceiveId);
        // Captured before the awaits so the fan-out can tell whether the sender moved in the
        // meantime.
        var scene = sender.WorldScene; var generation = sender.SceneGeneration;
        // A map line sent while loading or handing off is refused.
        if (local && (sender.SceneLoading || sender.Handoff is not null))
        {
            await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = false });
            return;
        }

        List<GameSession> recipients;
        lock (_sync)
        {
            if (req.ChatType == 1)
            {
                recipients = new() { sender };
                // For private chat ReceiveId is a role id. The sender is always included for the
                // echo, and an offline or unparsable target leaves only the sender.
                if (long.TryParse(req.ReceiveId, out var to) && _online.TryGetValue(to, out var s) && s != sender) recipients.Add(s);
            }
            else
            {
                // Snapshot copy, so the list can be filtered and awaited on outside the lock.
                recipients = _groups.TryGetValue(req.ReceiveId, out var m) ? m.ToList() : new();
                // Map chat stays within the sender's instance.
                if (MapChannel(req.ReceiveId)) recipients = recipients.Where(p => !p.SceneLoading && p.WorldScene == sender.WorldScene).ToList();
                // The sender always gets the push, even when it is not a member of the group.
                if (!recipients.Contains(sender)) recipients.Add(sender);
            }
        }

        // The friend check is repeated after the earlier awaits. Each recipient is also rechecked
        // against the friend store, so sessions no longer in the friend group get nothing.
        if (req.ChatType != 1 && req.ReceiveId.StartsWith("5_", StringComparison.Ordinal))
        {
            if (!GuildAllowed(sender, req.ReceiveId)) { await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = false }); return; }
            recipients = recipients.Where(p => GuildAllowed(p, req.ReceiveId)).ToList();
        }
        // Team recipients are filtered through GuildAllowed, which consults TeamChannelAllowed,
        // but the sender is kept.
        if (req.ChatType != 1 && TeamChannelId(req.ReceiveId) is not null)
            recipients = recipients.Where(p => p == sender || GuildAllowed(p, req.ReceiveId)).ToList();

        // Private lines are never stored. Map lines are stored under the sender's scene.
        if (req.ChatType != 1) Remember(message, sender);

        _log.LogInformation("Chat {Name} -> {Target} ({Count} recipient(s)): {Text}", sender.Role.Name, req.ReceiveId, recipients.Count, req.Content);
        // Reply to the sender, then tell the TextSent observers the channel type.
        await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = true, Msg = message });
        // Parses the digits before the first underscore: "8_1" gives 8. Both "@TGS#_8_1" (prefix
        // "@TGS#") and an id without an underscore (empty span) fail to parse, so no observer
        // runs.
        if (req.ChatType != 1 && int.TryParse(req.ReceiveId.AsSpan(0, Math.Max(0, req.ReceiveId.IndexOf('_'))), NumberStyles.None, CultureInfo.InvariantCulture, out var textChannel))
            foreach (var observe in TextSent) observe(sender, textChannel);

        var push = new NotifyNewTextChatMessage { Msg = message };
        // One recipient's failed connection must not fail the sender.
        foreach (var recipient in recipients)
            if (!local || (sender.SceneGeneration == generation && sender.Handoff is null && !recipient.SceneLoading && recipient.Handoff is null && recipient.WorldScene == scene))
            {
                try { await DownAsync(recipient, Cmd.NotifyNewText, push); }
                catch (Exception e) when (e is System.IO.IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
            }
    }

    /// <summary>'/name args' shorthand dispatch: the command word, if known,
    /// with its raw argument remainder; null hands the line back to GM and
    /// fan-out handling.</summary>
    private (Func<GameSession, string, Task> Command, string Args)? PlayerCommand(string content)
    {
        // A null content is treated as empty and yields null.
        var text = (content ?? "").TrimStart();
        if (!text.StartsWith('/')) return null;
        // For "/roll 1 100" the word is "/roll" and the args are "1 100"; a line without a space
        // or tab has empty args.
        var space = text.IndexOfAny(new[] { ' ', '\t' });
        var word = space < 0 ? text : text[..space];
        if (!PlayerCommands.TryGetValue(word, out var command)) return null;
        return (command, space < 0 ? "" : text[(space + 1)..].Trim());
    }

    /// <summary>Posts a team recruitment (kind 1) to every world chat group,
    /// with the team, sender, text, member counts and wanted jobs.</summary>
    public async Task PublishTeamRecruitmentAsync(
        GameSession sender, string content, long teamId, int current, int capacity, IReadOnlyList<int> jobs)
    {
        // Type 1. TeamID and PlayerID are sent as strings, alongside the member counts and the
        // wanted job list, all nested as a JSON string in Info.
        string extra = JsonSerializer.Serialize(new { Type = 1, Info = JsonSerializer.Serialize(new { TeamID = teamId.ToString(), PlayerID = sender.Role.Id.ToString(), InformText = content, CurrentNum = current, AimNum = capacity, JobList = jobs }) });
        List<(string group, GameSession[] recipients)> groups;
        // Same world-group snapshot as PublishRecruitmentAsync, copied under the lock so sends run
        // outside it.
        lock (_sync)
            // World chat groups only; guild boards get their own post.
            groups = _groups.Where(p => p.Key.StartsWith("@TGS#_8_", StringComparison.Ordinal) || p.Key.StartsWith("8_", StringComparison.Ordinal)).Select(p => (p.Key, p.Value.ToArray())).ToList();
        foreach (var (group, recipients) in groups)
        {
            var message = new TextChatMessage
            {
                MessageId = Interlocked.Increment(ref _nextMessageId).ToString(),
                SenderId = sender.Role.Id.ToString(),
                ReceiveId = group, SendTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                Content = content, ExtraParam = extra,
            };
            // Stored under scene 0, since no sender is passed.
            Remember(message);
            var push = new NotifyNewTextChatMessage { Msg = message };
            foreach (var p in recipients)
            {
                try { await DownAsync(p, Cmd.NotifyNewText, push); }
                catch (Exception e) when (e is System.IO.IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
            }
        }
    }

    /// <summary>Posts a team announcement (kind 102) to the guild's own chat
    /// group only, delivered to members still allowed in it.</summary>
    public async Task PublishGuildTeamAsync(GameSession sender, long guildId, long teamId, string content)
    {
        // Only the bare "2_" form of the guild group receives the post.
        var group = $"2_{guildId}";
        GameSession[] recipients;
        lock (_sync)
            recipients = _groups.TryGetValue(group, out var members) ? members.ToArray() : Array.Empty<GameSession>();
        var message = new TextChatMessage
        {
            MessageId = Interlocked.Increment(ref _nextMessageId).ToString(),
            SenderId = sender.Role.Id.ToString(), ReceiveId = group,
            SendTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            Content = content,
            ExtraParam = JsonSerializer.Serialize(new { Type = 102, Info = JsonSerializer.Serialize(new { GuildID = guildId, TeamID = teamId.ToString(), PlayerID = sender.Role.Id.ToString() }) }),
        };
        Remember(message);
        // Members whose role is no longer in this guild are skipped, even if their membership
        // entry remains.
        foreach (var p in recipients.Where(r => GuildAllowed(r, group)))
        {
            try { await DownAsync(p, Cmd.NotifyNewText, new NotifyNewTextChatMessage { Msg = message }); }
            catch (Exception e) when (e is System.IO.IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
        }
    }

    /// <summary>Joins a session to a chat group; true if it was not a member yet.</summary>
    private bool Join(GameSession session, string group)
    {
        lock (_sync)
        {
            // Creates the member set on first join.
            if (!_groups.TryGetValue(group, out var members)) _groups[group] = members = new();
            var updated = members.Add(session);
            session.ChatGroups.Add(group);
            // HashSet.Add is false for a repeat join; JoinAsync uses this to skip the backlog.
            return updated;
        }
    }

    private void Leave(GameSession session, string group)
    {
        lock (_sync)
        {
            // Leaving a group the session is not in changes nothing.
            if (_groups.TryGetValue(group, out var members)) members.Remove(session);
            session.ChatGroups.Remove(group);
        }
    }

    private Task DownAsync(GameSession session, Cmd cmd, IMessage body)
        => DownRawAsync(session, (uint)cmd, 0, body.ToByteArray());

    private static Task DownRawAsync(GameSession session, uint cmd, int error, byte[] body)
    {
        // Frame layout: command as little-endian uint32 at offset 0, error as little-endian int32
        // at offset 4, body from offset 8; the whole frame is sent as a TunnelDown game message.
        var frame = new byte[8 + body.Length];
        BinaryPrimitives.WriteUInt32LittleEndian(frame, cmd);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), error);
        body.CopyTo(frame, 8);
        return session.SendGameRawAsync((uint)TunnelDown, frame);
    }

    private async Task<bool> FloodRefusedAsync(GameSession sender, SendTextChatMessageRequest req)
    {
        // Disabled flood checking, or a sender with GM rights, always passes.
        if (!_options.Value.ChatFlood.Enabled || _gm.Allowed(sender)) return false;
        // Guild (2), team (3) and friend (5) channels and private lines are checked as
        // non-regular; every other channel type is regular.
        bool regular = req.ChatType != 1 && ChannelType(req.ReceiveId) is not (2 or 3 or 5);
        var (verdict, until) = _flood.Check(sender.Account, req.ReceiveId, regular, req.Content);
        if (verdict == ChatFloodGuard.Verdict.Pass) return false;
        // Every non-pass verdict gets a false reply first.
        await DownAsync(sender, Cmd.SendText, new SendTextChatMessageResponse { ChatResult = false });
        // A duplicate line is dropped with no notice.
        if (verdict == ChatFloodGuard.Verdict.Duplicate) return true;
        // The mute is logged only when it starts; later refused lines still get the notice below.
        if (verdict == ChatFloodGuard.Verdict.MuteStarted) LogMuted(_log, sender.Role.Name, sender.Account, until);
        // The original is suppressed, so the sender needs a visible receipt; this one
        // is the client's own 7501 template with its end time.
        string ts = until.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        var ntf = new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = MutedChat };
        // ParamList is keyed by position; the end time goes in slot 1 as a timestamp.
        ntf.ParamList[1] = new ChatParameter { Params = { ts }, Type = ChatParamType.ChatParamTimestamp };
        await sender.SendGameAsync((uint)SystemBroadcast, ntf);
        return true;
    }

    [LoggerMessage(LogLevel.Information, "Chat flood: {Name} ({Account}) muted until {Until:u}")]
    private static partial void LogMuted(ILogger logger, string name, string account, DateTimeOffset until);

    /// <summary>Channel type of a group id: the number before the first underscore,
    /// after an optional "@TGS#_" prefix; 0 when there is none.</summary>
    internal static int ChannelType(string group)
    {
        // Examples: "@TGS#_8_3" gives 8, "2_15" gives 2, "_x" gives 0 (underscore at index 0) and
        // "abc" gives 0.
        var span = group.AsSpan();
        if (span.StartsWith("@TGS#_".AsSpan(), StringComparison.Ordinal)) span = span[6..];
        var underscore = span.IndexOf('_');
        return underscore > 0 && int.TryParse(span[..underscore], NumberStyles.None, CultureInfo.InvariantCulture, out var type) ? type : 0;
    }

    private async Task<int> UseHornAsync(ItemActionUse use)
    {
        var s = use.Session;
        // The chat id comes from the item's first argument.
        int chatId = (int)use.Arg(1);
        // The use must have a count of 1 and exactly one chat-customize parameter carrying a
        // SoundTransmission, or it fails with 82.
        if (use.Count != 1 || use.Request.ItemParam.Count != 1 || use.Request.ItemParam[0].VarCase != ItemUseParamInfo.VarOneofCase.ChatCustomizeData || use.Request.ItemParam[0].ChatCustomizeData.SoundTransmission is not { } st) return 82;
        // An unknown chat id fails with 151 before any word checks.
        if (_data.Row("ChatConfig", chatId) is null) return 151;
        string words = st.Words ?? "";
        // The word limit comes from TrumpetWordLimit in PublicParamConfig and falls back to 50
        // when it is missing or not a number.
        long cap = _data.Table("PublicParamConfig").TryGetValue("TrumpetWordLimit", out var cap0) && Data.GameData.Number(cap0) is { } capValue ? (long)capValue : 50;
        // Counts text elements, so a surrogate pair or a base letter with a combining mark counts
        // as one.
        int length = new System.Globalization.StringInfo(words).LengthInTextElements;
        // Blank words, or more text elements than the cap, fail with 82.
        if (words.Trim().Length == 0 || length > cap) return 82;
        // Blank list entries are skipped. Any configured word found as a case-insensitive
        // substring fails the use with 33.
        if (_options.Value.GuildBlockedWords.Any(word => !string.IsNullOrWhiteSpace(word) && words.Contains(word, StringComparison.OrdinalIgnoreCase))) return 33;
        // The item action is committed before the broadcast; if the commit fails the result is 154
        // and nothing is broadcast.
        if (!await _character.CommitItemActionAsync(use, null, null, new { ChatId = chatId, Words = words }, "cd13a/character-item-action")) return 154;
        var ntf = new SystemBoardCastMsgNtf { Source = MsgSource.Player, ChatId = chatId, PlayerId = s.Role.Id };
        // Slot 1 carries "id:name" of the user, and slot 2 carries the words.
        ntf.ParamList[1] = new ChatParameter { Params = { $"{s.Role.Id}:{s.Role.Name}" }, Type = ChatParamType.ChatParamString };
        ntf.ParamList[2] = new ChatParameter { Params = { words }, Type = ChatParamType.ChatParamString };
        // Every session with a role gets the notice, including the user's own session.
        await RoleFanout.EachAsync(_sessions.All().Where(p => p.Role is not null), p => p.SendGameAsync(SystemBroadcast, ntf));
        _log.LogInformation("{Name} horn {Item}: {Words}", s.Role.Name, use.Item.Entry, words);
        return 0;
    }
}
