using System.Globalization;
using System.Text;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Messaging;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Tavern (bar room) service: rooms, membership, speaker control, moderation,
/// gifts, heat tags and the per-role daily stay and star power record.
///
/// Room state lives in memory. The role's own record (star power, active days,
/// today's stay and an owed drink) is persisted as the "barroom" blob.
/// </summary>
public sealed partial class TavernService : IMessageModule, IGameTicker
{
    // Drinks paid for a completed active day: Grape Wine every seventh day,
    // Craft Brew every third day, Gingerbread otherwise.
    private const int Gingerbread = 1200802;
    private const int CraftBrew = 1200803;
    private const int GrapeWine = 1200804;

    /// <summary>
    /// Item use-effect types read from a gift: 110 = Heat, 111 = Star Power.
    /// Heat grows the room's hot value; Star Power grows the receiver's
    /// popularity and weekly popularity.
    /// </summary>
    private const int EffectHeat = 110;
    private const int EffectStar = 111;

    // GM operation numbers handled by GmOpAsync.
    public const int GmPrint = 134;

    public const int GmSetInfo = 136;

    public const int GmSetTag = 137;

    public const int GmAddStar = 138;

    public const int GmAddQuests = 139;

    public const int GmAddActDays = 140;

    public const int GmAddStay = 141;

    public const uint CreateMsg = 0x14231;
    public const uint EnterMsg = 0x14232;
    public const uint ExitMsg = 0x14233;
    public const uint InviteMsg = 0x14234;
    public const uint InviteNotify = 0x14235;
    public const uint InviteResponseMsg = 0x14236;
    public const uint ApplyMicMsg = 0x14237;
    public const uint DownMicMsg = 0x14238;
    public const uint TransferMsg = 0x14239;
    public const uint MicTypeMsg = 0x1423A;
    public const uint GiftMsg = 0x1423B;
    public const uint HandleApplyMsg = 0x1423C;
    public const uint MicOrderMsg = 0x1423D;
    public const uint SetInfoMsg = 0x1423E;

    public const uint ForbidMsg = 0x14242;
    public const uint UnforbidMsg = 0x14243;
    public const uint KickMsg = 0x14244;
    public const uint UnkickMsg = 0x14245;

    public const uint ShutUpMsg = 0x14248;
    public const uint UnshutUpMsg = 0x14249;

    public const uint InfoChangeNotify = 0x1424A;
    public const uint UserEnterNotify = 0x1424B;

    public const uint GetMsg = 0x1424C;

    public const uint Sync = 0x13B3;

    public const uint MuteMsg = 0x14252;
    // Tells the muted player to apply the mute locally; the group id is the
    // room id as a string.
    public const uint MuteInChannelNotify = 0x12CCB;

    public const long Function = 2410;

    public const int PartyType = 4;

    // BarroomTypeConfig.Type: topics and languages share one table.
    private const long TopicKind = 0;
    private const long LanguageKind = 1;
    private const int DefaultNameLength = 18;
    private const int DefaultSetInfoCdSec = 5;
    private const int DefaultTransferCdSec = 30;
    private const int DefaultPersonNum = 1000;
    private const int DefaultSpeakNum = 10;
    private const int DefaultHeatMiniIncrease = 50;
    private const int DefaultHeatTagsNum = 2;
    private const int DefaultHotTagsNum = 4;
    private const long DefaultForbiddenMs = 86_400_000;
    private const long DefaultHeatTagsMs = 300_000;
    // The daily tavern task: its progress target {106010, seconds} is the
    // stay needed to complete an active day.
    private const long DefaultTaskId = 2000;
    private const long DefaultActSeconds = 1200;
    private const long TargetStay = 106010;

    // The role's persisted tavern record.
    public sealed class RoleState
    {
        public int Version { get; set; } = 1;

        // Star power, raised by gifts with the Star effect. The week counter
        // resets when a new week starts.
        public int Popularity { get; set; }

        public int WeekPopularity { get; set; }

        public long WeekStartMs { get; set; }

        // Active days: days on which the stay reached the task target.
        public int ActDays { get; set; }

        public long DayStartMs { get; set; }

        public int TodaySeconds { get; set; }

        public bool TodayComplete { get; set; }

        // Drink owed for the last completed active day, paid on the next
        // flush or login.
        public int DrinkOwed { get; set; }

        public RoleState Clone() => (RoleState)MemberwiseClone();
    }

    /// <summary>
    /// Applied speakers who have not been granted the floor, first applied,
    /// first handled.
    /// </summary>
    private sealed record Application(long Role, string Reason);

    /// <summary>
    /// Server state of one room: owner, speaker mode and list, applications,
    /// blocked and forbidden lists, hot value and its last window, tags, and
    /// transfer and info cooldowns.
    /// </summary>
    private sealed class Room
    {
        public Room(long guid, long owner, long createSec, int region)
        {
            Guid = guid;
            CreateSec = createSec;
            Region = region;
            Owner = owner;
        }

        public long Guid { get; }

        public long Owner { get; set; }

        public long CreateSec { get; }

        public int Type { get; set; }

        public int Language { get; set; }

        public string Name { get; set; } = "";

        public int Region { get; }

        public Dictionary<long, Member> Members { get; } = [];

        public Dictionary<long, long> Blocked { get; } = [];

        public Dictionary<long, long> Forbidden { get; } = [];

        public List<Application> Applications { get; } = [];

        public List<long> Speakers { get; } = [];

        public SpeakAuthorityType Mode { get; set; }

        public bool MicClosed { get; set; }

        public int Hot { get; set; }

        // Hot value at the end of the last heat window and its growth in it.
        public int LastHot { get; set; }

        public int LastHotAdd { get; set; }

        public Dictionary<RoomTagType, long> Tags { get; } = [];

        public long TransferReadySec { get; set; }

        public long InfoReadySec { get; set; }

        // GM tool adjustment to the head count.
        public int GmCount { get; set; }
    }

    // One member of a room: join time, area, and when they went offline.
    private sealed class Member(long joinSec, int area)
    {
        public long JoinSec { get; } = joinSec;

        public int Area { get; } = area;

        public long OfflineSinceMs { get; set; }
    }

    /// <summary>How long an offline member keeps the seat, in milliseconds.</summary>
    public const long OfflineGraceMs = 300_000;

    private const int FlushSeconds = 60;
    // Generic invalid-argument result.
    private const int funcArgInvalid = 82;

    private const int MaxReasonLength = 50;
    private const int MaxInviteTargets = 50;
    private const int MaxGiftCount = 999;

    // Lifetime of a GM-set room tag.
    private const long GmTagSeconds = 86400;

    private static readonly TimeSpan SweepInterval = TimeSpan.FromSeconds(1);

    private readonly object _sync = new();
    private readonly Dictionary<long, Room> _rooms = [];
    private readonly Dictionary<long, long> _roomOf = [];
    private readonly Dictionary<long, double> _pendingSeconds = [];
    private readonly HashSet<long> _flushing = [];
    private long _nextGuid = (1L << 40) + 1;
    private long _heatWindowEndsMs;

    private readonly GameData _data;
    private readonly RoleStore _roles;
    private readonly CharacterService _character;
    private readonly ChatService _chat;
    private readonly FunctionService _functions;
    private readonly TaskService _tasks;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly IOptions<ServerOptions> _options;
    private readonly TimeProvider _clock;
    private readonly ILogger<TavernService> _log;

    public TavernService(
        GameData data,
        RoleStore roles,
        CharacterService character,
        ChatService chat,
        FunctionService functions,
        TaskService tasks,
        SessionRegistry sessions,
        GameLoop loop,
        GmCommands gm,
        IOptions<ServerOptions> options,
        TimeProvider clock,
        ILogger<TavernService> log)
    {
        _data = data;
        _roles = roles;
        _character = character;
        _chat = chat;
        _functions = functions;
        _tasks = tasks;
        _sessions = sessions;
        _loop = loop;
        _options = options;
        _clock = clock;
        _log = log;
        chat.TavernMember = IsMember;
        tasks.TavernSeconds = TodaySeconds;
        gm.Register("tavern", "[list] (Tavern test aid: the open rooms, or the room you are in)", GmTavernAsync);
    }

    public List<Action<GameSession, int>> TavernQuestsAdded { get; } = [];
    public List<Action<GameSession>> PopularityChanged { get; } = [];

    public void Load(GameSession s)
    {
        var json = _roles.LoadBarRoom(s.Role.Id);
        // A missing or empty blob, or JSON that deserializes to null, starts a fresh record;
        // malformed JSON throws from Deserialize.
        var state = json is { Length: > 0 } ? JsonSerializer.Deserialize<RoleState>(json) ?? new RoleState() : new RoleState();
        // Rolling on load clears a stale day's stay and a stale week's star power before anything
        // reads them.
        s.Tavern = Rolled(state);
    }

    public async Task LoginAsync(GameSession s)
    {
        if (s.Tavern == null)
            Load(s);
        lock (_sync)
        {
            // A re-login inside the offline grace window keeps the seat.
            if (_roomOf.TryGetValue(s.Role.Id, out var guid) && _rooms[guid].Members.TryGetValue(s.Role.Id, out var member))
                member.OfflineSinceMs = 0;
        }
        await SyncAsync(s);
        await PayOwedDrinkAsync(s);
    }

    public async Task LeaveRoleAsync(GameSession s)
    {
        if (s.Role == null || s.Tavern == null)
            return;
        // Persist the accrued seconds before the role's record goes away.
        await FlushNowAsync(s);
    }

    private async Task SyncAsync(GameSession s)
    {
        if (s.Role == null || s.Tavern == null)
            return;
        var state = Rolled(s.Tavern);
        var info = new DBBarRoomInfo
        {
            Popularity = state.Popularity, ActDays = state.ActDays,
            IsToDayActComplete = state.TodayComplete, WeekPopularity = state.WeekPopularity,
        };
        lock (_sync)
        {
            // The synced stay includes seconds still waiting in the accumulator, so the client
            // sees time that is not yet saved.
            info.InBarRoomTime = AddClamped(state.TodaySeconds, (long)_pendingSeconds.GetValueOrDefault(s.Role.Id));
            if (_roomOf.TryGetValue(s.Role.Id, out var guid) && _rooms[guid].Members.TryGetValue(s.Role.Id, out var member))
            {
                info.BarRoomId = guid;
                info.BeginBarRoomTime = member.JoinSec;
            }
        }
        await CharacterService.SyncAsync(s, Sync, info, null);
    }

    private void QueueFlush(GameSession s)
    {
        var role = s.Role.Id;
        lock (_sync)
            if (!_flushing.Add(role))
                return;
        // The last delegate runs when the owned post is dropped instead of run, so the role is not
        // left marked as flushing forever.
        _loop.PostOwned(s, async () =>
        {
            try
            {
                // Nothing flushed means nothing new to pay or report, so the drink and task hooks
                // are skipped.
                if (!await FlushNowAsync(s))
                    return;
                await PayOwedDrinkAsync(s);
                _tasks.OnTavernStay(s);
            }
            finally
            {
                lock (_sync)
                    _flushing.Remove(role);
            }
        }, "tavern stay", () => { lock (_sync) _flushing.Remove(role); });
    }

    private async Task<bool> FlushNowAsync(GameSession s)
    {
        if (s.Role == null || s.Tavern == null)
            return false;
        int seconds;
        lock (_sync)
        {
            // Only whole seconds are taken; the fraction stays behind and keeps accumulating, e.g.
            // 60.7 pending flushes 60 and leaves 0.7.
            seconds = (int)_pendingSeconds.GetValueOrDefault(s.Role.Id);
            if (seconds <= 0)
                return false;
            _pendingSeconds[s.Role.Id] -= seconds;
            // A role that has left every room keeps a leftover fraction only while it is at least
            // one second; smaller remainders are dropped.
            if (!_roomOf.ContainsKey(s.Role.Id) && _pendingSeconds[s.Role.Id] < 1)
                _pendingSeconds.Remove(s.Role.Id);
        }
        var next = Rolled(s.Tavern).Clone();
        next.TodaySeconds = AddClamped(next.TodaySeconds, seconds);
        // Completing the day here, on the same record that gains the seconds, lets the owed drink
        // be saved in the same commit.
        CompleteDay(next);
        try
        {
            await CommitAsync(s, next, "tavern/stay");
        }
        catch (Exception ex) when (QueueFullPatience.Refused(ex))
        {
            // The persistence queue refused the write: the seconds go back to
            // the pending accumulator for the next flush.
            lock (_sync)
                _pendingSeconds[s.Role.Id] = _pendingSeconds.GetValueOrDefault(s.Role.Id) + seconds;
            // The exception is rethrown after the seconds are restored, so the caller still sees
            // the refusal.
            throw;
        }
        return true;
    }

    internal void AddStayForTest(long role, double seconds)
    {
        lock (_sync)
            _pendingSeconds[role] = _pendingSeconds.GetValueOrDefault(role) + seconds;
    }

    /// <summary>Completes the day once today's stay reaches the task target, and owes its drink.</summary>
    private void CompleteDay(RoleState state)
    {
        // A day completes at most once; TodayComplete is reset only by Rolled when a new day
        // starts.
        if (state.TodayComplete || state.TodaySeconds < ActSeconds())
            return;
        state.TodayComplete = true;
        state.ActDays = AddClamped(state.ActDays, 1);
        if (_options.Value.TavernDayDrinks)
            state.DrinkOwed = state.ActDays % 7 == 0 ? GrapeWine : state.ActDays % 3 == 0 ? CraftBrew : Gingerbread;
    }

    // Pays one owed drink; the cleared record is saved in the same transaction.
    private async Task PayOwedDrinkAsync(GameSession s)
    {
        // Only a positive DrinkOwed pays, and the record checked is the one in the session, not a
        // rolled copy.
        if (s.Role == null || s.Tavern is not { DrinkOwed: > 0 } state)
            return;
        var drink = state.DrinkOwed;
        var next = state.Clone();
        next.DrinkOwed = 0;
        // The cleared record is serialized before the exchange so the item grant and the blob
        // write commit together.
        var saved = JsonSerializer.SerializeToUtf8Bytes(next);
        // A role serves one day at a time, so (role, day start, active days)
        // names the settled day.
        var source = $"tavern/day/{s.Role.Id}/{state.DayStartMs}/{state.ActDays}";
        // The last delegate replaces the session record only after the exchange commits.
        await _character.ExchangeAsync(s, [], [(drink, 1)], null, true, true,
            tx =>
            {
                tx.RoleBlob(s.Role.Id, "barroom", saved);
                tx.WithEventEconomy(EventEconomy.ForRole(_data, s,
                    "tavern-day", source, [], [new AwardGrant(drink, 1)],
                    new { Drink = drink, state.ActDays }));
            },
            () => s.Tavern = next);
    }

    /// <summary>
    /// Applies gift Star Power: it joins both the current value and the week
    /// counter, then the popularity listeners are told.
    /// </summary>
    private async Task CreditStarAsync(GameSession s, int star)
    {
        if (s.Role == null || s.Tavern == null)
            return;
        var next = Rolled(s.Tavern).Clone();
        // Both counters clamp at int.MaxValue instead of overflowing.
        next.Popularity = AddClamped(next.Popularity, star);
        next.WeekPopularity = AddClamped(next.WeekPopularity, star);
        await CommitAsync(s, next, "tavern/star");
        foreach (var change in PopularityChanged)
            change(s);
    }

    private async Task CommitAsync(GameSession s, RoleState next, string label)
    {
        var tx = _roles.NewTransaction();
        tx.RoleBlob(s.Role.Id, "barroom", JsonSerializer.SerializeToUtf8Bytes(next));
        // The session record is replaced only in the commit callback, so a failed commit leaves
        // the old record in place.
        await _roles.CommitAsync(tx, label, _ => s.Tavern = next);
        await SyncAsync(s);
    }

    /// <summary>
    /// Rolls the record into the current day and week: a new day clears
    /// today's stay, a new week clears the weekly star power.
    /// </summary>
    private RoleState Rolled(RoleState state)
    {
        var dayStart = DayStartMs();
        var weekStart = PersonalService.WeekStartMs(_clock);
        // The same instance comes back when nothing rolled, so callers that change it must Clone
        // first.
        if (state.DayStartMs == dayStart && state.WeekStartMs == weekStart)
            return state;
        var next = state.Clone();
        if (next.DayStartMs != dayStart)
        {
            next.DayStartMs = dayStart;
            next.TodaySeconds = 0;
            next.TodayComplete = false;
        }
        if (next.WeekStartMs != weekStart)
        {
            next.WeekStartMs = weekStart;
            next.WeekPopularity = 0;
        }
        return next;
    }

    /// <summary>Start of the current day (05:00 local), as unix milliseconds.</summary>
    private long DayStartMs()
    {
        var now = _clock.GetLocalNow();
        // Shifting back five hours before taking the date makes 00:00 to 04:59 count as the
        // previous day; at 03:00 the day starts at 05:00 yesterday.
        var date = now.AddHours(-5).Date.AddHours(5);
        return new DateTimeOffset(date, now.Offset).ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Today's tavern seconds: the saved stay plus the seconds not yet flushed.
    /// </summary>
    public long TodaySeconds(GameSession s)
    {
        if (s.Role == null || s.Tavern == null)
            return 0;
        lock (_sync)
            return Rolled(s.Tavern).TodaySeconds + (long)_pendingSeconds.GetValueOrDefault(s.Role.Id);
    }

    /// <summary>The role's star power.</summary>
    public long? Popularity(GameSession s) => s.Tavern?.Popularity;

    public async Task<string> GmOpAsync(GameSession s, int op, string[] args)
    {
        // A missing or non-numeric argument reads as 0.
        long Arg(int i) => i < args.Length && long.TryParse(args[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
        switch (op)
        {
            case GmPrint:
                return List(s);
            case GmSetInfo:
                return SetRoom(Arg(0), args, Arg(1), Arg(2), Arg(3));
            case GmSetTag:
                return SetTag(Arg(0), (int)Arg(1), Arg(2) == 1);
            case GmAddStar:
                // The star amount is also passed separately so GmAddAsync can credit the week
                // counter and tell the listeners.
                return await GmAddAsync(s, st => st.Popularity = AddClamped(st.Popularity, Arg(0)), (int)Arg(0));
            case GmAddQuests:
                foreach (var quests in TavernQuestsAdded)
                    quests(s, (int)Math.Clamp(Arg(0), 0, int.MaxValue));
                return $"Tavern quest completions +{Arg(0)} (achievement 106007).";
            case GmAddActDays:
                return await GmAddAsync(s, st => st.ActDays = AddClamped(st.ActDays, Arg(0)));
            case GmAddStay:
                return await GmAddAsync(s, st => st.TodaySeconds = AddClamped(st.TodaySeconds, Arg(0)));
            default:
                return $"GM op {op} is no Tavern op.";
        }
    }

    private async Task<string> GmAddAsync(GameSession s, Action<RoleState> change, int star = 0)
    {
        if (s.Tavern == null)
            return "No Tavern state loaded.";
        var next = Rolled(s.Tavern).Clone();
        change(next);
        CompleteDay(next);
        // Added star power counts for the week too.
        if (star > 0)
            next.WeekPopularity = AddClamped(next.WeekPopularity, star);
        await CommitAsync(s, next, "tavern/gm");
        await PayOwedDrinkAsync(s);
        if (star > 0)
            foreach (var notify in PopularityChanged)
                notify(s);
        _tasks.OnTavernStay(s);
        return $"Tavern: Star Power {next.Popularity} (week {next.WeekPopularity}), active days {next.ActDays}, today {next.TodaySeconds} s.";
    }

    /// <summary>Sets a room's hot value, last-window growth and extra head
    /// count; an empty argument leaves that value alone.</summary>
    private string SetRoom(long guid, string[] args, long heat, long gain, long heads)
    {
        lock (_sync)
        {
            if (!_rooms.TryGetValue(guid, out var room))
                return $"No Tavern room {guid}.";
            // Presence is tested on the raw text because Arg returns 0 both for "0" and for an
            // empty argument.
            if (args.Length > 1 && args[1].Length > 0)
                room.Hot = room.LastHot = (int)Math.Clamp(heat, 0, int.MaxValue);
            if (args.Length > 2 && args[2].Length > 0)
                room.LastHotAdd = (int)Math.Clamp(gain, 0, int.MaxValue);
            if (args.Length > 3 && args[3].Length > 0)
                room.GmCount = (int)Math.Clamp(heads, 0, int.MaxValue);
            return $"Tavern room {guid}: heat {room.Hot}, gain {room.LastHotAdd}, extra head count {room.GmCount}.";
        }
    }

    /// <summary>Sets a day-long room tag (1 red envelope, 2 promote, 3 heat,
    /// 4 cheers), or removes it.</summary>
    private string SetTag(long guid, int tag, bool remove)
    {
        if (tag is < 1 or > 4)
            return "Tag 1 red envelope, 2 promote, 3 heat, 4 cheers (BarroomTagConfig).";
        // GM tags 1 to 4 map to RoomTagType values 0 to 3.
        var type = (RoomTagType)(tag - 1);
        lock (_sync)
        {
            if (!_rooms.TryGetValue(guid, out var room))
                return $"No Tavern room {guid}.";
            if (remove)
                room.Tags.Remove(type);
            else
                room.Tags[type] = NowSec() + GmTagSeconds;
            return $"Tavern room {guid}: tag {type} {(remove ? "removed" : "set for a day")}.";
        }
    }

    /// <summary>!tavern list: the open rooms, or the speaker's own room.</summary>
    private async Task GmTavernAsync(GameSession s, string[] args)
    {
        await GmCommands.ReplyAsync(s, List(s));
    }

    private string List(GameSession s)
    {
        var text = new StringBuilder();
        lock (_sync)
        {
            // A role inside a room sees only that room; otherwise every open room is listed.
            List<Room> rooms = _roomOf.TryGetValue(s.Role.Id, out var mine) ? [_rooms[mine]] : _rooms.Values.ToList();
            if (rooms.Count == 0)
                return "No Tavern room is open.";
            foreach (var room in rooms)
                text.Append(CultureInfo.InvariantCulture,
                        $"{room.Guid} \"{room.Name}\" owner {room.Owner}, {room.Members.Count} member(s), ")
                    .Append(CultureInfo.InvariantCulture, $"{room.Mode} mode, list [{string.Join(",", room.Speakers)}], heat {room.Hot}")
                    .Append(room.MicClosed ? ", mics closed" : "")
                    .Append('\n');
        }
        return text.ToString().TrimEnd();
    }

    public void Map(MessageRoutes routes)
    {
        routes.Map(CreateMsg, "tavern", (s, _, body) => CreateAsync(s, CreateBarRoomReq.Parser.ParseFrom(body.Span)));
        routes.Map(EnterMsg, "tavern", (s, _, body) => EnterAsync(s, EnterBarRoomReq.Parser.ParseFrom(body.Span)));
        routes.Map(ExitMsg, "tavern", (s, _, body) => ExitAsync(s, ExitBarRoomReq.Parser.ParseFrom(body.Span)));
        routes.Map(GetMsg, "tavern", (s, _, _) => GetAsync(s));
        routes.Map(InviteMsg, "tavern", (s, _, body) => InviteAsync(s, InviteEnterBarRoomReq.Parser.ParseFrom(body.Span)));
        routes.Map(InviteResponseMsg, "tavern", (s, _, body) => InviteResponseAsync(s, ResponseInviteEnterBarRoomReq.Parser.ParseFrom(body.Span)));
        routes.Map(ApplyMicMsg, "tavern", (s, _, body) => ApplyMicAsync(s, ApplyOpenMicReq.Parser.ParseFrom(body.Span)));
        routes.Map(DownMicMsg, "tavern", (s, _, body) => DownMicAsync(s, DownMicReq.Parser.ParseFrom(body.Span)));
        routes.Map(HandleApplyMsg, "tavern", (s, _, body) => HandleApplyAsync(s, OwnerHandleOpenMicReq.Parser.ParseFrom(body.Span)));
        routes.Map(MicTypeMsg, "tavern", (s, _, body) => MicTypeAsync(s, ModifyControlMicTypeReq.Parser.ParseFrom(body.Span)));
        routes.Map(MicOrderMsg, "tavern", (s, _, body) => MicOrderAsync(s, SetMicOrderReq.Parser.ParseFrom(body.Span)));
        routes.Map(TransferMsg, "tavern", (s, _, body) => TransferAsync(s, TransferOwnerReq.Parser.ParseFrom(body.Span)));
        routes.Map(SetInfoMsg, "tavern", (s, _, body) => SetInfoAsync(s, SetBarRoomInfoReq.Parser.ParseFrom(body.Span)));
        routes.Map(ForbidMsg, "tavern", (s, _, body) => ForbidAsync(s, ForbiddenUserReq.Parser.ParseFrom(body.Span)));
        routes.Map(UnforbidMsg, "tavern", (s, _, body) => UnforbidAsync(s, CanecelForbiddenUserReq.Parser.ParseFrom(body.Span)));
        routes.Map(KickMsg, "tavern", (s, _, body) => KickAsync(s, KickUserReq.Parser.ParseFrom(body.Span)));
        routes.Map(UnkickMsg, "tavern", (s, _, body) => UnkickAsync(s, CancelKickUserReq.Parser.ParseFrom(body.Span)));
        routes.Map(ShutUpMsg, "tavern", (s, _, body) => CloseMicsAsync(s, ShutUpAllReq.Parser.ParseFrom(body.Span).BarRoomGuid, true));
        routes.Map(UnshutUpMsg, "tavern", (s, _, body) => CloseMicsAsync(s, CancelShutUpAllReq.Parser.ParseFrom(body.Span).BarRoomGuid, false));
        routes.Map(MuteMsg, "tavern", (s, _, body) => MuteAsync(s, MuteBarRoomPlayerReq.Parser.ParseFrom(body.Span)));
        routes.Map(GiftMsg, "tavern", (s, _, body) => GiftAsync(s, PresentGiftReq.Parser.ParseFrom(body.Span)));
    }

    /// <summary>Whether the role is in the room whose channel this talks in.</summary>
    public bool IsMember(long role, long roomId)
    {
        lock (_sync)
            return _roomOf.TryGetValue(role, out var guid) && guid == roomId;
    }

    /// <summary>Whether the role may speak in the room now.</summary>
    public bool MaySpeak(long role, long roomId)
    {
        lock (_sync)
        {
            if (!_rooms.TryGetValue(roomId, out var room) || !room.Members.ContainsKey(role))
                return false;
            if (room.Owner == role)
                return true;
            if (room.MicClosed || IsForbidden(room, role, NowSec()))
                return false;
            // The owner may always speak, even with mics closed, and closed mics silence everyone
            // else even in Free mode.
            return room.Mode == SpeakAuthorityType.Free || room.Speakers.Contains(role);
        }
    }
    private TimeSpan _lastSweep;

    // Once a second: accrue online members' stay, mark and expire offline
    // members, prune expired bans and tags, and roll the heat window.
    public void Tick(GameTime time)
    {
        // The sweep runs at most once per SweepInterval, however often the loop ticks.
        if (time.Now - _lastSweep < SweepInterval)
            return;
        // The first sweep only sets the baseline and credits nothing, so startup time is never
        // counted as stay.
        var elapsed = _lastSweep == TimeSpan.Zero ? 0 : (time.Now - _lastSweep).TotalSeconds;
        _lastSweep = time.Now;
        var now = NowMs();
        // One pass over the connections snapshot, not one scan per member.
        var online = _sessions.All().Where(s => s.Role != null).GroupBy(s => s.Role!.Id)
            .ToDictionary(g => g.Key, g => g.First());
        List<long> expired = [];
        List<GameSession> sweep = [];
        lock (_sync)
        {
            // Returning here skips PruneLocked, so the heat window does not roll while no room is
            // open.
            if (_rooms.Count == 0 && _pendingSeconds.Count == 0)
                return;
            foreach (var room in _rooms.Values)
                foreach (var (role, member) in room.Members)
                {
                    if (online.TryGetValue(role, out var session))
                    {
                        member.OfflineSinceMs = 0;
                        if (session.Tavern != null && Accrue(session, role, elapsed))
                            sweep.Add(session);
                    }
                    else if (member.OfflineSinceMs == 0)
                        member.OfflineSinceMs = now;
                    else if (now - member.OfflineSinceMs >= OfflineGraceMs)
                        expired.Add(role);
                }
            PruneLocked(now);
        }
        foreach (var session in sweep)
            QueueFlush(session);
        foreach (var role in expired)
            _loop.Post(() => RemoveAsync(role, null, "offline"));
    }

    /// <summary>Adds the sweep time; true once a persist is due (called under the service lock).</summary>
    private bool Accrue(GameSession session, long role, double seconds)
    {
        var pending = _pendingSeconds.GetValueOrDefault(role) + seconds;
        _pendingSeconds[role] = pending;
        // A flush is due every FlushSeconds of pending stay, or earlier as soon as the pending
        // stay would complete the day.
        if (pending >= FlushSeconds)
            return true;
        var state = Rolled(session.Tavern!);
        return !state.TodayComplete && state.TodaySeconds + (int)pending >= ActSeconds();
    }

    /// <summary>
    /// Drops expired bans and tags, and rolls the heat window once it ends.
    /// </summary>
    private void PruneLocked(long nowMs)
    {
        var nowSec = nowMs / 1000;
        foreach (var room in _rooms.Values)
        {
            // ToList copies the entries so they can be removed while the loop runs.
            foreach (var (role, until) in room.Forbidden.ToList())
                if (until <= nowSec)
                    room.Forbidden.Remove(role);
            foreach (var (tag, end) in room.Tags.ToList())
                if (end <= nowSec)
                    room.Tags.Remove(tag);
        }
        if (nowMs < _heatWindowEndsMs)
            return;
        var heatTime = Param("BarroomHeatTagsTime", DefaultHeatTagsMs);
        // The next window is measured from this sweep, not from the previous end, so a late sweep
        // shifts later windows.
        _heatWindowEndsMs = nowMs + heatTime;
        // The tags handed out now last until the end of the new window.
        HeatWindowLocked(nowSec + heatTime / 1000);
    }

    /// <summary>Whether the role is in the given room (0: any room): 0, 2578 not in
    /// the room, 2552 no such room.</summary>
    private int InRoomLocked(long role, long guid, out Room room)
    {
        room = null!;
        if (!_roomOf.TryGetValue(role, out var current))
            return guid == 0 || _rooms.ContainsKey(guid) ? 2578 : 2552;
        if (guid != 0 && guid != current)
            return _rooms.ContainsKey(guid) ? 2578 : 2552;
        room = _rooms[current];
        return 0;
    }

    /// <summary>InRoomLocked plus the owner check (2554 not the owner).</summary>
    private int HostedLocked(long role, long guid, out Room room)
    {
        var code = InRoomLocked(role, guid, out room);
        // A role not in the room keeps the InRoomLocked code; only a member who is not the owner
        // gets 2554.
        return code == 0 && room.Owner != role ? 2554 : code;
    }

    private static bool IsForbidden(Room room, long role, long now) =>
        room.Forbidden.TryGetValue(role, out var until) && until > now;

    /// <summary>
    /// This scans every session, so the cost grows with the number of connections.
    /// </summary>
    private GameSession? Online(long role) => _sessions.All().FirstOrDefault(s => s.Role?.Id == role);

    private long NowMs() => _clock.GetUtcNow().ToUnixTimeMilliseconds();
    private long NowSec() => _clock.GetUtcNow().ToUnixTimeSeconds();

    private long Param(string key, long fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Number
            ? (long)(GameData.Number(value) ?? fallback) : fallback;

    private long[] ParamList(string key) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];

    /// <summary>
    /// The speaker limit is held between 1 and 100 whatever the table says.
    /// </summary>
    private int SpeakNum() => (int)Math.Clamp(Param("BarroomSpeakNum", DefaultSpeakNum), 1, 100);

    public long TaskId() => Param("BarroomTaskID", DefaultTaskId);

    // TaskConfig.ProgressTarget {106010, seconds}: the stay needed for an active day.
    private int ActSeconds() =>
        (int)Math.Clamp(TaskConfig.Get(_data, TaskId())?.ProgressTarget?.FirstOrDefault(t => t != null && t.Length == 2 && t[0] == TargetStay)?[1] ?? DefaultActSeconds, 1, int.MaxValue);

    /// <summary>
    /// The sum is taken as a long before clamping, so a negative delta stops at 0 and a large one
    /// at int.MaxValue.
    /// </summary>
    private static int AddClamped(int value, long delta) => (int)Math.Clamp(value + delta, 0, int.MaxValue);

    // PresentGift: the gift's Heat grows the room's hot value and its Star Power
    // is credited to the receiver, for every copy given. The receiver must be
    // online, in the same room and area, and not the giver.
    private async Task GiftAsync(GameSession s, PresentGiftReq req)
    {
        var self = s.Role.Id;
        var (heat, star) = GiftValues(req.GiftId);
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = InRoomLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                // Refusals are checked in order: a gift without Heat or Star Power or a count
                // outside 1 to 999, giving to oneself, a target not in the room, then a different
                // area.
                code = (heat > 0 || star > 0) && req.GiftNum > 0 && req.GiftNum <= MaxGiftCount
                    ? req.TargetGuid == self ? 2574
                        : room.Members.TryGetValue(req.TargetGuid, out var target) ? target.Area == room.Members[self].Area ? 0 : 2564
                        : 2555
                    : funcArgInvalid;
            }
        }
        // The receiver is looked up outside the lock, so it may have gone offline since the room
        // check.
        var receiver = code == 0 ? Online(req.TargetGuid) : null;
        if (code == 0 && receiver is null)
            code = 2563;
        // The gift could not be paid from the giver's bag.
        if (code == 0 && !await PayGiftAsync(s, req))
            code = 154;
        if (code != 0)
        {
            await s.SendGameAsync(GiftMsg, new PresentGiftResp { Result = code });
            return;
        }
        // Totals are computed in long and capped at int.MaxValue, e.g. heat 5,000,000 times 999
        // caps instead of wrapping.
        var hotAdd = (int)Math.Min(int.MaxValue, (long)heat * req.GiftNum);
        var starAdd = (int)Math.Min(int.MaxValue, (long)star * req.GiftNum);
        lock (_sync)
            if (_rooms.TryGetValue(guid, out var hostRoom))
                hostRoom.Hot = AddClamped(hostRoom.Hot, hotAdd);
        await s.SendGameAsync(GiftMsg, new PresentGiftResp
        {
            Result = 0, ItemId = req.GiftId, ItemNum = req.GiftNum,
            GifterUser = s.Role.Name, ReceiveUser = req.TargetGuid, UserBarRoomHot = starAdd,
            HotAdd = hotAdd,
        });
        LogGift(_log, s.Role.Name, req.GiftNum, req.GiftId, guid, hotAdd, starAdd, req.TargetGuid);
        if (starAdd > 0)
            _loop.PostOwned(receiver!, () => CreditStarAsync(receiver!, starAdd), "tavern star power", null);
        await PushChangeAsync(guid, self);
    }

    [LoggerMessage(LogLevel.Information, "{Name} gives {Count}x {Item} in Tavern room {Room}: +{Heat} heat, +{Star} Star Power to {Target}")]
    private static partial void LogGift(ILogger logger, string name, int count, int item, long room, int heat, int star, long target);

    /// <summary>
    /// Takes the gift items from the giver in one transaction; false when the
    /// bag lacks them or the exchange fails.
    /// </summary>
    private async Task<bool> PayGiftAsync(GameSession s, PresentGiftReq req)
    {
        if (_character.CountOf(s, req.GiftId) < req.GiftNum)
            return false;
        var source = $"tavern/gift/{s.Role.Id}/{Guid.NewGuid():N}";
        return await _character.ExchangeAsync(s, [(req.GiftId, (long)req.GiftNum)], [],
            null, false, true, tx =>
            tx.WithEventEconomy(EventEconomy.ForRole(_data, s,
                "tavern-gift", source, [(req.GiftId, (long)req.GiftNum)], [],
                new { req.BarRoomGuid, req.TargetGuid, req.GiftId, req.GiftNum }))) is not null;
    }

    /// <summary>The gift's Heat (110) and Star Power (111), summed over the
    /// item's use-effect rows.</summary>
    private (int Heat, int Star) GiftValues(int item)
    {
        if (ItemConfig.Get(_data, item)?.UseEffect is not { ValueKind: JsonValueKind.Array } effect)
            return (0, 0);
        int heat = 0, star = 0;
        // Rows that are not arrays, have fewer than two entries or do not parse as integers are
        // skipped; numbers and strings both parse through Text.
        foreach (var row in effect.EnumerateArray())
            if (row.ValueKind == JsonValueKind.Array && row.GetArrayLength() >= 2 &&
                int.TryParse(Text(row[0]), out var type) && int.TryParse(Text(row[1]), out var value))
            {
                if (type == EffectHeat)
                    heat += value;
                else if (type == EffectStar)
                    star += value;
            }
        return (heat, star);
    }

    private static string Text(JsonElement value) => value.ValueKind == JsonValueKind.String ? value.GetString() ?? "" : value.GetRawText();

    /// <summary>
    /// Ends the heat window for every room: the window's growth becomes the
    /// room's last growth, then the tags are handed out again with ties
    /// broken by room number.
    /// </summary>
    private void HeatWindowLocked(long ends)
    {
        foreach (var room in _rooms.Values)
        {
            // A room whose hot value fell since the last window records a growth of 0, not a
            // negative one.
            room.LastHotAdd = Math.Max(0, room.Hot - room.LastHot);
            room.LastHot = room.Hot;
            room.Tags.Remove(RoomTagType.Spark);
            room.Tags.Remove(RoomTagType.Boom);
        }
        var minimum = Param("BarroomHeatTagsMiniIncrease", DefaultHeatMiniIncrease);
        // The rooms with the largest growth in the window are Spark.
        foreach (var room in _rooms.Values.Where(r => r.LastHotAdd >= minimum)
            .OrderByDescending(r => r.LastHotAdd).ThenBy(r => r.Guid).Take((int)Param("BarroomHeatTagsNum", DefaultHeatTagsNum)))
            room.Tags[RoomTagType.Spark] = ends;
        // The hottest rooms are Boom.
        foreach (var room in _rooms.Values.Where(r => r.Hot > 0).OrderByDescending(r => r.Hot)
            .ThenBy(r => r.Guid).Take((int)Param("BarroomHotTagsNum", DefaultHotTagsNum)))
            room.Tags[RoomTagType.Boom] = ends;
    }

    /// <summary>
    /// The public room directory: rooms matching every condition, ordered by
    /// the weighted hot value and head count, ties broken by room number.
    /// </summary>
    public object[] Directory(IReadOnlyList<(string Key, long Min, long Max)> conditions, int offset, int limit)
    {
        var weights = ParamList("BarroomSortParam");
        // Without a configured list, heat weighs 6000 and head count 4000.
        var heatWeight = weights.Length > 0 ? weights[0] : 6000;
        var headWeight = weights.Length > 1 ? weights[1] : 4000;
        lock (_sync)
            return _rooms.Values.Where(r => conditions.All(c => Matches(r, c)))
                .OrderByDescending(r => r.Hot * heatWeight + HeadCount(r) * headWeight).ThenBy(r => r.Guid)
                .Skip(Math.Max(0, offset)).Take(Math.Clamp(limit, 0, 100))
                .Select(r => (object)new Dictionary<string, object> { ["GameSummaryData"] = Summary(r).ToByteArray() })
                .ToArray();
    }

    /// <summary>Members plus the GM-set extra head count.</summary>
    private static long HeadCount(Room room) => room.Members.Count + room.GmCount;

    public object[] Counts()
    {
        lock (_sync)
            return _rooms.Values.GroupBy(r => r.Type).OrderBy(g => g.Key)
                .Select(g => (object)new Dictionary<string, object> { ["SubType"] = g.Key, ["Count"] = g.Count() })
                .ToArray();
    }

    // Inclusive range conditions; unknown keys match every room.
    private static bool Matches(Room room, (string Key, long Min, long Max) condition) => condition.Key switch
    {
        "BaroomCreateTime" => room.CreateSec >= condition.Min && room.CreateSec <= condition.Max,
        "BaroomHeadCount" => HeadCount(room) >= condition.Min && HeadCount(room) <= condition.Max,
        _ => true
    };

    private async Task ApplyMicAsync(GameSession s, ApplyOpenMicReq req)
    {
        var self = s.Role.Id;
        var reason = req.Reason ?? "";
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = InRoomLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                // Refusals are checked in order: a free room or its owner, already a speaker,
                // banned, already applied, then a reason over 50 characters.
                code = room.Mode == SpeakAuthorityType.Free || room.Owner == self ? 2567
                    : room.Speakers.Contains(self) ? 2560
                    : IsForbidden(room, self, NowSec()) ? 2558
                    : room.Applications.Any(a => a.Role == self) ? 2568
                    : reason.Length > MaxReasonLength ? funcArgInvalid : 0;
                if (code == 0)
                    room.Applications.Add(new Application(self, reason));
            }
        }
        await s.SendGameAsync(ApplyMicMsg, new ApplyOpenMicResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, self);
    }

    private async Task DownMicAsync(GameSession s, DownMicReq req)
    {
        var self = s.Role.Id;
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = InRoomLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                // The owner cannot step down this way; a non-speaker gets 2562.
                code = room.Owner == self ? 2561 : room.Speakers.Remove(self) ? 0 : 2562;
            }
        }
        await s.SendGameAsync(DownMicMsg, new DownMicResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, self);
    }

    // The owner handles an application: no such application, or the speaker
    // list is full. On success the applicant gets the same response.
    private async Task HandleApplyAsync(GameSession s, OwnerHandleOpenMicReq req)
    {
        var self = s.Role.Id;
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                var index = room.Applications.FindIndex(a => a.Role == req.ApplyerId);
                code = index < 0 ? 2569
                    : req.IsAgree && room.Speakers.Count >= SpeakNum() ? 2559 : 0;
                if (code == 0)
                {
                    room.Applications.RemoveAt(index);
                    if (req.IsAgree && !room.Speakers.Contains(req.ApplyerId))
                        room.Speakers.Add(req.ApplyerId);
                }
            }
        }
        var reply = new OwnerHandleOpenMicResp { Result = code, IsAgree = req.IsAgree };
        await s.SendGameAsync(HandleApplyMsg, reply);
        if (code != 0)
            return;
        if (req.ApplyerId != self)
            if (Online(req.ApplyerId) is { } applicant)
                await applicant.SendGameAsync(HandleApplyMsg, reply);
        await PushChangeAsync(guid, self);
    }

    // Changes the speaker mode and sets the speaker list with it.
    private async Task MicTypeAsync(GameSession s, ModifyControlMicTypeReq req)
    {
        var (code, reply, guid) = SetSpeakers(s, req.BarRoomGuid, req.ControlMicType, req.MicOrder?.SpeakUsers);
        var response = new ModifyControlMicTypeResp { Result = code };
        if (code == 0)
            response.MicOrder = reply;
        await s.SendGameAsync(MicTypeMsg, response);
        if (code == 0)
            await PushChangeAsync(guid, s.Role.Id);
    }

    // Sets the speaker list, keeping the room's current mode.
    private async Task MicOrderAsync(GameSession s, SetMicOrderReq req)
    {
        SpeakAuthorityType mode;
        lock (_sync)
        {
            // The mode is read before SetSpeakers takes the lock, so a mode change in between is
            // overwritten by this one.
            mode = _roomOf.TryGetValue(s.Role.Id, out var current) ? _rooms[current].Mode : SpeakAuthorityType.Free;
        }
        var (code, _, guid) = SetSpeakers(s, req.BarRoomGuid, mode, req.SpeakUsers);
        await s.SendGameAsync(MicOrderMsg, new SetMicOrderResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, s.Role.Id);
    }

    private (int Code, SetMicOrderReq Reply, long Guid) SetSpeakers(
        GameSession s, long guid, SpeakAuthorityType mode, IEnumerable<CurSpeakUsers>? users)
    {
        var self = s.Role.Id;
        var reply = new SetMicOrderReq { BarRoomGuid = guid };
        lock (_sync)
        {
            var code = HostedLocked(self, guid, out var room);
            if (code != 0)
                return (code, reply, 0);
            if (!Enum.IsDefined(mode))
                return (funcArgInvalid, reply, 0);
            // The list in order; the owner and users not in the room drop out.
            var list = (users ?? []).OrderBy(u => u.MicOrder).Select(u => u.UserId)
                .Where(id => id != self && room.Members.ContainsKey(id)).Distinct().ToList();
            if (list.Count > SpeakNum())
                return (2559, reply, 0);
            var now = NowSec();
            // One banned listed user refuses the whole list and leaves the room unchanged.
            if (list.Any(id => IsForbidden(room, id, now)))
                return (2558, reply, 0);
            room.Mode = mode;
            room.Speakers.Clear();
            room.Speakers.AddRange(list);
            // Free mode clears every application; otherwise the listed users
            // stop waiting.
            room.Applications.RemoveAll(a => mode == SpeakAuthorityType.Free || list.Contains(a.Role));
            for (var i = 0; i < list.Count; i++)
                reply.SpeakUsers.Add(new CurSpeakUsers { UserId = list[i], MicOrder = i + 1 });
            return (0, reply, room.Guid);
        }
    }

    // TransferOwner: not to oneself, not to a blocked or absent member, not to
    // a forbidden member, and not within the transfer cooldown.
    private async Task TransferAsync(GameSession s, TransferOwnerReq req)
    {
        var self = s.Role.Id;
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                var now = NowSec();
                // Refusals are checked in order: oneself, blacklisted, absent, banned, then the
                // cooldown.
                code = req.TargetGuid == self ? 2554
                    : room.Blocked.ContainsKey(req.TargetGuid) ? 2557
                    : !room.Members.ContainsKey(req.TargetGuid) ? 2578
                    : IsForbidden(room, req.TargetGuid, now) ? 2558
                    : room.TransferReadySec > now ? 2575 : 0;
                if (code == 0)
                {
                    room.Owner = req.TargetGuid;
                    // The cooldown starts when ownership passes, so the new owner cannot hand it
                    // on again at once.
                    room.TransferReadySec = now + Param("BarRoomTransferRoomCd", DefaultTransferCdSec);
                    // The new owner leaves the speaker and application lists.
                    room.Speakers.Remove(req.TargetGuid);
                    room.Applications.RemoveAll(a => a.Role == req.TargetGuid);
                }
            }
        }
        await s.SendGameAsync(TransferMsg, new TransferOwnerResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid);
    }

    // SetBarRoomInfo: the name, topic and language must be valid, and the
    // change is gated by a cooldown.
    private async Task SetInfoAsync(GameSession s, SetBarRoomInfoReq req)
    {
        var self = s.Role.Id;
        var name = (req.BarRoomName ?? "").Trim();
        // The name and configuration checks run first, but a failing owner check replaces their
        // code.
        var code = InfoRefusal(name, req.BarRoomType, req.LanguageType);
        long guid = 0;
        lock (_sync)
        {
            var hosted = HostedLocked(self, req.BarRoomGuid, out var room);
            if (hosted != 0)
                code = hosted;
            else if (code == 0)
            {
                guid = room.Guid;
                var now = NowSec();
                code = room.InfoReadySec > now ? 2573 : 0;
                if (code == 0)
                {
                    room.Name = name;
                    room.Type = req.BarRoomType;
                    room.Language = req.LanguageType;
                    room.InfoReadySec = now + Param("BarRoomSetInfoCd", DefaultSetInfoCdSec);
                }
            }
        }
        await s.SendGameAsync(SetInfoMsg, new SetBarRoomInfoResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, self);
    }

    private async Task ForbidAsync(GameSession s, ForbiddenUserReq req)
    {
        var self = s.Role.Id;
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                var now = NowSec();
                code = req.TargetGuid == self ? 2554
                    : !room.Members.ContainsKey(req.TargetGuid) ? 2578
                    : IsForbidden(room, req.TargetGuid, now) ? 2558 : 0;
                if (code == 0)
                    room.Forbidden[req.TargetGuid] = now + Param("BarroomForbiddentime", DefaultForbiddenMs) / 1000;
            }
        }
        var reply = new ForbiddenUserResp { Result = code };
        await s.SendGameAsync(ForbidMsg, reply);
        if (code != 0)
            return;
        if (Online(req.TargetGuid) is { } target)
            await target.SendGameAsync(ForbidMsg, reply);
        await PushChangeAsync(guid, self);
    }

    // Lifts a ban that is still running.
    private async Task UnforbidAsync(GameSession s, CanecelForbiddenUserReq req)
    {
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(s.Role.Id, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                // A ban that had already expired is still removed but answers 2570, as if none
                // existed.
                code = room.Forbidden.Remove(req.TargetGuid, out var until) && until > NowSec() ? 0 : 2570;
            }
        }
        await s.SendGameAsync(UnforbidMsg, new CanecelForbiddenUserResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, s.Role.Id);
    }

    // KickUser: blacklist the target, then remove them from the room; the
    // kicked player is told the room changed.
    private async Task KickAsync(GameSession s, KickUserReq req)
    {
        var self = s.Role.Id;
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(self, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                code = req.TargetGuid == self ? 2554
                    : !room.Members.ContainsKey(req.TargetGuid) ? 2578 : 0;
                if (code == 0)
                    room.Blocked[req.TargetGuid] = NowSec();
            }
        }
        await s.SendGameAsync(KickMsg, new KickUserResp { Result = code });
        if (code != 0)
            return;
        var target = Online(req.TargetGuid);
        await RemoveAsync(req.TargetGuid, target, "removed by the owner");
        if (target != null)
            await target.SendGameAsync(InfoChangeNotify, new BarRoomInfoUpdateNotify { BarRoomGuid = guid });
    }

    private async Task UnkickAsync(GameSession s, CancelKickUserReq req)
    {
        long guid = 0;
        int code;
        lock (_sync)
        {
            code = HostedLocked(s.Role.Id, req.BarRoomGuid, out var room);
            if (code == 0)
            {
                guid = room.Guid;
                code = room.Blocked.Remove(req.TargetGuid) ? 0 : 2566;
            }
        }
        await s.SendGameAsync(UnkickMsg, new CancelKickUserResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, s.Role.Id);
    }

    // Closes or reopens every mic in the room; owner only.
    private async Task CloseMicsAsync(GameSession s, long guid, bool close)
    {
        int code;
        lock (_sync)
        {
            code = HostedLocked(s.Role.Id, guid, out var room);
            if (code == 0)
            {
                // The resolved room id replaces the requested one, which may be 0.
                guid = room.Guid;
                room.MicClosed = close;
            }
        }
        if (close)
            await s.SendGameAsync(ShutUpMsg, new ShutUpAllResp { Result = code });
        else
            await s.SendGameAsync(UnshutUpMsg, new CancelShutUpAllResp { Result = code });
        if (code == 0)
            await PushChangeAsync(guid, s.Role.Id);
    }

    // Mute a room member: owner only, and the target must be in the room. The
    // caller gets the response and the target the channel mute notify, both
    // keyed by the room id as a string.
    private async Task MuteAsync(GameSession s, MuteBarRoomPlayerReq req)
    {
        int code;
        lock (_sync)
        {
            code = HostedLocked(s.Role.Id, req.BarRoomUid, out var room);
            if (code == 0 && !room.Members.ContainsKey(req.TargetPlayerUid))
                code = 2578;
        }
        // The group id is built from the requested room id, not from the room found.
        var group = req.BarRoomUid.ToString(CultureInfo.InvariantCulture);
        await s.SendGameAsync(MuteMsg, new MuteBarRoomPlayerResp
        {
            Result = code, GroupId = group,
            IsMute = req.IsMute, TargetPlayerUid = req.TargetPlayerUid,
        });
        // Muting oneself sends no channel notify.
        if (code == 0 && req.TargetPlayerUid != s.Role.Id &&
            Online(req.TargetPlayerUid) is { } target)
            await target.SendGameAsync(MuteInChannelNotify,
                new MutePlayerInChannelNotify { ChatChannelGroupId = group, IsMute = req.IsMute });
    }

    /// <summary>Creates a room after the function and info checks; the creator leaves any current room.</summary>
    private async Task CreateAsync(GameSession s, CreateBarRoomReq req)
    {
        var self = s.Role.Id;
        var name = (req.BarRoomName ?? "").Trim();
        // Function 28 is checked before the name and configuration checks.
        var code = !_functions.IsOpen(s, Function) ? 28 : InfoRefusal(name, req.BarRoomType, req.LanguageType);
        if (code != 0)
        {
            await s.SendGameAsync(CreateMsg, new CreateBarRoomResp { Result = code });
            return;
        }
        // The creator leaves the old room before the new one exists, so the two rooms never share
        // a member.
        await RemoveAsync(self, s, "create");
        BarRoomTotalDetail info;
        Room room;
        lock (_sync)
        {
            var now = NowSec();
            // Room ids start above 2^40, so they never overlap small ids.
            room = new Room(_nextGuid++, self, now, s.Role.Area)
            {
                Type = req.BarRoomType,
                Language = req.LanguageType,
                Name = name,
            };
            room.Members[self] = new Member(now, s.Role.Area);
            _rooms[room.Guid] = room;
            _roomOf[self] = room.Guid;
            info = Detail(room);
        }
        LogOpened(_log, s.Role.Name, room.Guid, name);
        await s.SendGameAsync(CreateMsg, new CreateBarRoomResp { Result = 0, Info = info });
        await SyncAsync(s);
    }

    // Checks come first (function, room exists, already in, blacklisted,
    // full); only then does the player leave the old room.
    private Task EnterAsync(GameSession s, EnterBarRoomReq req) =>
        JoinAsync(s, req.BarRoomGuid, (code, info) =>
            s.SendGameAsync(EnterMsg, new EnterBarRoomResp { Result = code, Info = info }));

    private async Task JoinAsync(GameSession s, long guid, Func<int, BarRoomTotalDetail?, Task> reply)
    {
        var self = s.Role.Id;
        var open = _functions.IsOpen(s, Function);
        int code;
        lock (_sync)
        {
            code = !open ? 28
                : !_rooms.TryGetValue(guid, out var room) ? 2552
                : room.Members.ContainsKey(self) ? 2571
                : room.Blocked.ContainsKey(self) ? 2553
                : room.Members.Count >= Param("BarroomPersonNum", DefaultPersonNum) ? 2572 : 0;
        }
        if (code != 0)
        {
            await reply(code, null);
            return;
        }
        // The checks ran under an earlier lock, so the target room is looked up again after
        // leaving the old one.
        await RemoveAsync(self, s, "switch");
        BarRoomTotalDetail? info = null;
        List<GameSession> others = [];
        lock (_sync)
        {
            if (_rooms.TryGetValue(guid, out var target))
            {
                target.Members[self] = new Member(NowSec(), s.Role.Area);
                _roomOf[self] = guid;
                info = Detail(target);
                others = OnlineMembersLocked(target, self);
            }
        }
        // 2551 means the target room closed while the old room was being left.
        await reply(info == null ? 2551 : 0, info);
        if (info == null)
            return;
        await SyncAsync(s);
        var enter = new BarRoomUserEnterNotify { UserId = self };
        foreach (var other in others)
            await other.SendGameAsync(UserEnterNotify, enter);
    }

    /// <summary>ExitBarRoom: a room the caller is not in answers with the InRoomLocked code.</summary>
    private async Task ExitAsync(GameSession s, ExitBarRoomReq req)
    {
        int code;
        lock (_sync)
            code = InRoomLocked(s.Role.Id, req.BarRoomGuid, out _);
        await s.SendGameAsync(ExitMsg, new ExitBarRoomResp { Result = code });
        if (code == 0)
            await RemoveAsync(s.Role.Id, s, "exit");
    }

    // The detail of the caller's current room, else the not-in-room code.
    private async Task GetAsync(GameSession s)
    {
        var reply = new BarRoomGetResp();
        lock (_sync)
        {
            reply.Result = InRoomLocked(s.Role.Id, 0, out var room);
            if (reply.Result == 0)
                reply.Info = Detail(room);
        }
        await s.SendGameAsync(GetMsg, reply);
    }

    // Removes the role from its room: off the member, speaker and application
    // lists; an emptied room closes, else ownership passes on if needed and
    // the remaining members are told.
    private async Task RemoveAsync(long role, GameSession? session, string why)
    {
        Room room;
        List<GameSession> others = [];
        bool closed;
        lock (_sync)
        {
            // A role not in any room returns here; this makes repeated removals harmless.
            if (!_roomOf.Remove(role, out var guid) || !_rooms.TryGetValue(guid, out room))
                return;
            room.Members.Remove(role);
            room.Speakers.Remove(role);
            room.Applications.RemoveAll(a => a.Role == role);
            closed = room.Members.Count == 0;
            if (closed)
            {
                // An emptied room is dropped at once; its tags and hot value go with it.
                _rooms.Remove(guid);
            }
            else
            {
                if (room.Owner == role)
                {
                    // The new owner leaves the speaker and application lists.
                    room.Owner = NextOwnerLocked(room);
                    room.Speakers.Remove(room.Owner);
                    room.Applications.RemoveAll(a => a.Role == room.Owner);
                }
                others = OnlineMembersLocked(room);
            }
        }
        // A kick passes the target session, an offline expiry passes null and looks it up.
        session ??= Online(role);
        // An offline role's unflushed seconds are dropped; an online one's are saved.
        if (session == null)
        {
            lock (_sync)
                _pendingSeconds.Remove(role);
        }
        else
        {
            _chat.TavernLeft(session, room.Guid);
            // The stay is saved after leaving the room, so FlushNowAsync may drop a leftover
            // fraction below one second.
            await FlushNowAsync(session);
            await SyncAsync(session);
        }
        if (closed)
            _chat.TavernClosed(room.Guid);
        LogLeft(_log, role, room.Guid, why, closed ? ", room closed" : "");
        var change = new BarRoomInfoUpdateNotify { BarRoomGuid = room.Guid };
        foreach (var other in others)
            await other.SendGameAsync(InfoChangeNotify, change);
    }

    /// <summary>The next owner: the first online speaker, else the earliest-joined
    /// online member, else the earliest-joined member.</summary>
    private static long NextOwnerLocked(Room room)
    {
        var online = room.Members.Where(m => m.Value.OfflineSinceMs == 0).Select(m => m.Key).ToHashSet();
        // Speakers are tried in mic order.
        foreach (var speaker in room.Speakers)
            if (online.Contains(speaker))
                return speaker;
        var members = online.Count > 0 ? room.Members.Where(m => online.Contains(m.Key)) : room.Members;
        // Room members are never empty here, because an emptied room was closed first.
        return members.OrderBy(m => m.Value.JoinSec).ThenBy(m => m.Key).First().Key;
    }

    // Invite: the inviter must be in the room and name 1 to 50 targets.
    // Targets already in the room, offline, or without the function unlocked
    // are skipped; the rest are listed in the response and get the invite.
    private async Task InviteAsync(GameSession s, InviteEnterBarRoomReq req)
    {
        var self = s.Role.Id;
        var reply = new InviteEnterBarRoomResp { BarRoomGuid = req.BarRoomGuid };
        var roomName = "";
        var roomGuid = 0L;
        HashSet<long> members = [];
        lock (_sync)
        {
            reply.Result = InRoomLocked(self, req.BarRoomGuid, out var room);
            if (reply.Result == 0)
            {
                roomName = room.Name;
                roomGuid = room.Guid;
                members = room.Members.Keys.ToHashSet();
            }
        }
        // The 1 to 50 limit is checked on the raw list, before duplicates are removed.
        if (reply.Result == 0 && (req.TargetGuidList.Count == 0 || req.TargetGuidList.Count > MaxInviteTargets))
            reply.Result = funcArgInvalid;
        List<GameSession> invited = [];
        if (reply.Result == 0)
            foreach (var target in req.TargetGuidList.Distinct().Take(MaxInviteTargets * 4))
            {
                if (members.Contains(target))
                    continue;
                var online = Online(target);
                if (online != null && _functions.IsOpen(online, Function))
                {
                    invited.Add(online);
                    reply.TargetGuidList.Add(target);
                }
            }
        await s.SendGameAsync(InviteMsg, reply);
        // The invitee's dialog: inviter name, job and level, and the room's name.
        var notify = new InviteEnterBarRoomNotify
        {
            BarRoomGuid = roomGuid, InviterGuid = self, RoomName = roomName,
            InviterName = s.Role.Name, InviterJob = s.Progress?.Career ?? s.Role.Career,
            InviterLevel = s.Progress?.Level ?? s.Role.Level,
        };
        foreach (var online in invited)
            await online.SendGameAsync(InviteNotify, notify);
    }

    // The invitee's answer: accept joins through the ordinary enter path;
    // on success the inviter is told the answer.
    private async Task InviteResponseAsync(GameSession s, ResponseInviteEnterBarRoomReq req)
    {
        var self = s.Role.Id;
        var code = 0;
        BarRoomTotalDetail? info = null;
        if (req.IsAccept)
            await JoinAsync(s, req.BarRoomGuid, (c, detail) => { code = c; info = detail; return Task.CompletedTask; });
        var reply = new ResponseInviteEnterBarRoomResp
        {
            Result = code, BarRoomGuid = req.BarRoomGuid, InviterGuid = self, IsAccept = req.IsAccept,
        };
        if (info != null)
            reply.Info = info;
        await s.SendGameAsync(InviteResponseMsg, reply);
        // Only a successful accept or a decline is reported to the inviter; a failed join is not.
        if (code != 0 || req.InviterGuid == self)
            return;
        if (Online(req.InviterGuid) is { } inviter)
            await inviter.SendGameAsync(InviteResponseMsg, new ResponseInviteEnterBarRoomResp
            {
                Result = 0, BarRoomGuid = req.BarRoomGuid, InviterGuid = self, IsAccept = req.IsAccept,
            });
    }

    private int InfoRefusal(string name, int type, int language)
    {
        // An empty or control-character name gives 2577; the length limit is checked next and
        // gives 2576.
        if (name.Length == 0 || name.Any(char.IsControl))
            return 2577;
        if (name.Length > Param("BarRoomNameLen", DefaultNameLength))
            return 2576;
        // Topic and language share BarroomTypeConfig, so each must be found under its own kind.
        if (BarroomTypeConfig.Get(_data, type) is not { Type: TopicKind })
            return 2579;
        if (BarroomTypeConfig.Get(_data, language) is not { Type: LanguageKind })
            return 2580;
        return 0;
    }

    // The room summary: id, topic, language, name, hot value, region, tags
    // and the members in join order.
    private static BarRoomSummary Summary(Room room)
    {
        var summary = new BarRoomSummary
        {
            BarRoomGuid = room.Guid, BarRoomType = room.Type, LanguageType = room.Language, BarRoomName = room.Name,
            HotValue = room.Hot, RegionId = room.Region,
        };
        foreach (var (type, until) in room.Tags.OrderBy(t => t.Key))
            summary.BarRoomTags.Add(new RoomTagInfo { Type = type, Endtime = until });
        foreach (var (id, member) in room.Members.OrderBy(m => m.Value.JoinSec).ThenBy(m => m.Key))
            summary.MemberList.Add(new MemberInfo { MemberId = id, AreaId = member.Area, JoinTime = member.JoinSec });
        return summary;
    }

    // The room detail: summary, mode, mics, blacklist, owner, creation time,
    // transfer cooldown, running bans, applications, speakers, GM head count
    // and the last heat window.
    private BarRoomTotalDetail Detail(Room room)
    {
        var now = NowSec();
        var detail = new BarRoomTotalDetail
        {
            BarRoomSummary = Summary(room), ControlMicType = room.Mode, IsCloseMic = room.MicClosed,
            OwnerGuid = room.Owner, CreateTime = room.CreateSec, TransferCd = room.TransferReadySec,
            GmSpRoomCount = room.GmCount,
            HistoryHot = new HistoryHotInfo { LastHot = room.LastHot, LastHotAdd = room.LastHotAdd },
        };
        foreach (var (role, until) in room.Blocked)
            detail.BlackList[role] = until;
        // Bans that have expired but are not yet pruned are left out.
        foreach (var (role, until) in room.Forbidden.Where(f => f.Value > now))
            detail.ForbiddenSpeaker[role] = until;
        foreach (var application in room.Applications)
            detail.ApplyUsers[application.Role] = application.Reason;
        for (var i = 0; i < room.Speakers.Count; i++)
            detail.CurSpeaks.Add(new CurSpeakUsers { UserId = room.Speakers[i], MicOrder = i + 1 });
        return detail;
    }

    private List<GameSession> OnlineMembersLocked(Room room, long except = 0)
    {
        List<GameSession> sessions = [];
        foreach (var session in _sessions.All())
        {
            var role = session.Role;
            if (role != null && role.Id != except && room.Members.ContainsKey(role.Id) &&
                !sessions.Any(o => o.Role.Id == role.Id))
                sessions.Add(session);
        }
        return sessions;
    }

    private async Task PushChangeAsync(long guid, long except = 0)
    {
        List<GameSession> others;
        lock (_sync)
            others = _rooms.TryGetValue(guid, out var room) ? OnlineMembersLocked(room, except) : [];
        var change = new BarRoomInfoUpdateNotify { BarRoomGuid = guid };
        foreach (var other in others)
            await other.SendGameAsync(InfoChangeNotify, change);
    }

    [LoggerMessage(LogLevel.Information, "{Name} opens Tavern room {Room} \"{Title}\"")]
    private static partial void LogOpened(ILogger logger, string name, long room, string title);

    [LoggerMessage(LogLevel.Information, "Role {Role} leaves Tavern room {Room} ({Why}){Closed}")]
    private static partial void LogLeft(ILogger logger, long role, long room, string why, string closed);
}
