/*
 * Handles a member's guild-side data: claiming the weekly dividend, ranking members by donated
 * money, sending guild-wide mail, and building the per-role guild record and guild snapshots sent
 * to clients. Each public entry point hands its core method to RunGuildAsync. The cores resolve
 * the caller's guild through Own, reduce their checks to one numeric result code, send a single
 * response, and only on success save state and push notifications. The personal record is stored
 * serialized in RoleStore, rebuilt at login by RoleInfo or WithoutGuild, and SyncRole drops reward
 * markers older than WeekStart before syncing it to the client.
 */
using System.Collections.Concurrent;
using System.Buffers;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>Guilds (公会).</summary>
public sealed partial class GuildService
{
    /// <summary>
    /// Keeps only the fields that outlive guild membership (last guild id, history contribution,
    /// invite block, punish and multi-application times); guild id, name, rights, cat shop and
    /// reward markers are left at defaults.
    /// </summary>
    private static Romsg.DBRoleGuildInfo WithoutGuild(Romsg.DBRoleGuildInfo prior) => new()
    {
        LastGuildId = prior.LastGuildId,
        HistoryContribute = prior.HistoryContribute,
        CantBeInvited = prior.CantBeInvited,
        PunishTime = prior.PunishTime,
        MultiApplicationTime = prior.MultiApplicationTime
    };

    public Task TakeActivityBonusAsync(GameSession s) =>
        RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () => TakeActivityBonusCoreAsync(s), false, false, true);

    private async Task TakeActivityBonusCoreAsync(GameSession s)
    {
        var g = Own(s);
        // The first failing check sets the code: 462 if there is no guild, no personal record or
        // no membership; 2057 if the dividend function is closed; ErrDividendClaimed if the marker
        // already equals the current WeekStart.
        var code = g == null || s.Guild == null || !g.Members.TryGetValue(s.Role.Id, out _) ? 462
            : !_functions.IsOpen(s, DividendFunction) ? 2057
            : s.Guild.ActiveRewardReceived.GetValueOrDefault(DividendMarker) == WeekStart ? ErrDividendClaimed
            : 0;
        // A zero code implies g is non-null and the caller is in g.Members, so the null-forgiving
        // access and the indexer rely on the checks above.
        long[] awards = code == 0 ? DividendAwards(g!, g!.Members[s.Role.Id]) : Array.Empty<long>();
        // An empty award list becomes code 2061, so no claim is attempted for nothing.
        if (code == 0 && awards.Length == 0)
        {
            code = 2061;
        }

        // The amount is taken from the award list before claiming, so the response can report it.
        var zeny = code == 0 ? Amount(s, awards) : 0L;
        if (code == 0)
        {
            // The claim key includes the role id and WeekStart, so a new week gives a new key. The
            // claim's result replaces code, so a failed claim sends a nonzero result and no item
            // info.
            code = await ClaimPersonalAsync(s, awards, DividendMarker, $"guild-dividend/{s.Role.Id}/{WeekStart}");
        }

        var res = new Romsg.TakeActivityBonusRes { Result = code };
        if (code == 0)
        {
            // checked throws OverflowException instead of wrapping when the amount exceeds
            // int.MaxValue.
            res.BaseInfo.Add(new Romsg.ItemBaseInfo { ItemEntry = Zeny, Stack = checked((int)zeny) });
        }

        await s.SendGameAsync(TakeActivityBonus, res);
        if (code == 0)
        {
            // The response goes out first; the role sync and dividend push follow only on success.
            await SyncRole(s);
            await PushDividendAsync(s, g!);
        }
    }

    public Task MoneyRankAsync(GameSession s) =>
        RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () => MoneyRankCoreAsync(s), false, false, false);

    private Task MoneyRankCoreAsync(GameSession s)
    {
        var res = new Romsg.GuildMoneyRankResp();
        var g = Own(s);
        if (g != null)
        {
            // OrderByDescending is stable, so ties keep dictionary order. HistoryContribute is
            // clamped to int.MaxValue before narrowing. A caller without a guild gets an empty
            // list.
            res.PlayerHistoryData.AddRange(g.Members.Values
                .OrderByDescending(m => m.ContributeMoney)
                .Select(m => new Romsg.PlayerHistoryInfo
                {
                    PlayerId = m.RoleId, ContributeMoney = m.ContributeMoney, Official = m.Official,
                    HistoryContribute = (int)Math.Min(int.MaxValue, m.HistoryContribute)
                }));
        }

        return s.SendGameAsync(MoneyRank, res);
    }

    private long DayStart
    {
        get
        {
            var now = _clock.GetLocalNow();
            // The day starts at 05:00 local time. At 03:00, subtracting 5 hours lands on the
            // previous date, so DayStart is 05:00 of the previous day. At 06:00 it is 05:00 of the
            // same day.
            return new DateTimeOffset(now.AddHours(-5).Date.AddHours(5), now.Offset).ToUnixTimeSeconds();
        }
    }

    /// <summary>
    /// The daily counter resets lazily: a stored day that differs from the current DayStart reads
    /// as 0, so no write is needed at the day change.
    /// </summary>
    private int BroadEmailsToday(GuildStore.State g) => g.BroadEmailDay != DayStart ? 0 : g.BroadEmailCount;

    public Task BroadEmailAsync(GameSession s, Romsg.GuildBroadEmailReq req) =>
        RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () => BroadEmailCoreAsync(s, req), false, false, false);

    private async Task BroadEmailCoreAsync(GameSession s, Romsg.GuildBroadEmailReq req)
    {
        var g = Own(s);
        // A missing request or content becomes an empty string, which the whitespace check rejects
        // with 10026.
        var content = req.Req?.Content ?? "";
        var now = NowMs();
        int code;
        if (g == null)
        {
            code = 462;
        }
        else if (!HasRight(g, s.Role.Id, (int)Setting("GuildSendEmailPermission", [SendMailRight])[0]))
        {
            code = ErrNoPermission;
        }
        else if (string.IsNullOrWhiteSpace(content))
        {
            code = 10026;
        }
        else
        {
            // Only the last element of the setting is used, as the maximum content length in
            // UTF-16 chars (default 80).
            var limits = Setting("GuildEmailContentNumNew", [0, 80]);
            // Checks run in order: length, sensitive words, daily count against GuildMassEmailNum
            // (default 10), then the cooldown in milliseconds.
            code = content.Length > limits[^1] ? 10027
                : Sensitive(content) ? 33
                : BroadEmailsToday(g) >= Setting("GuildMassEmailNum", [10])[0] ? 10025
                : now < g.NextBroadEmailMs ? 161
                : 0;
        }

        // A failure still reports the current cooldown and today's count; without a guild both are
        // 0.
        if (code != 0 || g == null)
        {
            await s.SendGameAsync(BroadEmail, new Romsg.GuildBroadEmailResp
            {
                Result = code,
                NextBroadEmailTime = g?.NextBroadEmailMs ?? 0,
                BroadEmailLimit = g == null ? 0 : BroadEmailsToday(g)
            });
            return;
        }

        // Counting from BroadEmailsToday means the first send on a new day stores 1. The cooldown
        // setting is in seconds (default 3600) and becomes 3,600,000 ms.
        g.BroadEmailCount = BroadEmailsToday(g) + 1;
        g.BroadEmailDay = DayStart;
        g.NextBroadEmailMs = now + Setting("GuildMassEmailCD", [3600])[0] * 1000;
        // State is saved before the responses and the mailing, so the count and cooldown hold even
        // if individual mails fail.
        await SaveGuildAsync(g);
        await s.SendGameAsync(BroadEmail, new Romsg.GuildBroadEmailResp
        {
            Result = 0, NextBroadEmailTime = g.NextBroadEmailMs, BroadEmailLimit = g.BroadEmailCount
        });
        await PushBase(g, new Romsg.GuildBaseInfoChangeNtf
        {
            Tp = Romsg.GuildBaseInfoChangeNtf.Types.ChangeType.ChangeBroadEmail,
            NextBroadEmailTime = g.NextBroadEmailMs,
            BroadEmailLimit = g.BroadEmailCount
        });
        // The owner context is captured once and passed to every send in the loop.
        var context = _owners.Current;
        // Mail goes to every member, the sender included, in ascending role id order.
        foreach (var role in g.Members.Keys.Order())
        {
            try
            {
                await _mail.SendGuildAsync(role, g.Name, content, s.Role.Name, s.Role.Id, context);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                LogGroupMailFailed(_log, e, g.Id, role);
            }
        }
    }

    [LoggerMessage(Level = LogLevel.Error, Message = "Guild {Guild} group mail to role {Role} failed")]
    private static partial void LogGroupMailFailed(ILogger logger, Exception error, long guild, long role);

    readonly GameData _data;
    readonly GuildStore _store;
    readonly RoleStore _roles;
    readonly SessionRegistry _sessions;
    readonly CharacterService _character;
    readonly FunctionService _functions;
    readonly ChatService _chat;
    readonly IOptions<ServerOptions> _options;
    readonly TimeProvider _clock;
    readonly Ownership.OwnerRegistry _owners;
    readonly AwardService _awards;
    readonly GameLoop _loop;
    readonly SceneService _scene;
    readonly TeamService _teams;
    readonly MailService _mail;
    readonly ILogger<GuildService> _log;

    public GuildService(
        GameData data, GuildStore store, RoleStore roles, SessionRegistry sessions,
        CharacterService character, FunctionService functions, ChatService chat,
        IOptions<ServerOptions> options, TimeProvider clock, Ownership.OwnerRegistry ownerRegistry,
        AwardService awards, GameLoop loop, SceneService scene, TeamService teams, MailService mail,
        ILogger<GuildService> log)
    {
        _data = data;
        _store = store;
        _roles = roles;
        _sessions = sessions;
        _character = character;
        _functions = functions;
        _chat = chat;
        _options = options;
        _clock = clock;
        _owners = ownerRegistry;
        _awards = awards;
        _loop = loop;
        _scene = scene;
        _teams = teams;
        _mail = mail;
        _log = log;
    }

    public List<Action<GameSession>> MembershipChanged { get; } = [];
    public List<Action<GameSession>> GuildIdChanged { get; } = [];

    public List<Action<long>> RightsChanged { get; } = [];

    public Func<long, Romsg.GuildItemData?>? ItemDataOf { get; set; }

    private long NowMs() => _clock.GetUtcNow().ToUnixTimeMilliseconds();

    private long NowSec() => _clock.GetUtcNow().ToUnixTimeSeconds();
    /// <summary>
    /// A session matches by its own role id. Sessions with no role never match a real id.
    /// </summary>
    private GameSession? Online(long id) => _sessions.All().FirstOrDefault(s => s.Role?.Id == id);

    // — Manager data ————————————————————————————————————————————————————————————————————————————

    private GuildStore.State? Own(GameSession session) => session.Role == null ? null : _store.ForRole(session.Role.Id);

    /// <summary>
    /// A non-member has no rights. Official 1 has every right. Otherwise the member's official must
    /// appear in the grant list for that right, and a right with no entry grants nothing.
    /// </summary>
    internal bool HasRight(GuildStore.State g, long actor, int right)
    {
        if (!g.Members.TryGetValue(actor, out var m))
        {
            return false;
        }

        return m.Official == 1 || (g.Rights.GetValueOrDefault(right)?.Contains(m.Official) ?? false);
    }

    internal bool HasRight(long guildId, long actor, int right)
    {
        var g = _store.Get(guildId);
        return g != null && HasRight(g, actor, right);
    }

    internal Func<long, bool>? HuntingBusy { get; set; }
    /// <summary>
    /// Hooks are attached before anything else. The personal record is rebuilt from the current
    /// guild, or stripped by WithoutGuild. guild.Members[...] throws if the guild found by ForRole
    /// lacks this role. The guild is synced and sent in full before the dividend push and, for the
    /// founder when Status is 1, the red-dot push.
    /// </summary>
    private async Task LoginCoreAsync(GameSession session)
    {
        HookDeposits();
        HookItemActions();
        var guild = Own(session);
        var prior = Personal(session.Role.Id);
        await SavePersonalAsync(
            session,
            guild == null ? WithoutGuild(prior) : RoleInfo(guild, guild.Members[session.Role.Id], prior));
        await SyncRole(session);
        if (guild != null)
        {
            await SendFull(session, guild, joined: false);
            await PushDividendAsync(session, guild);
            if (guild.Status == 1 && IsFounder(guild, session.Role.Id))
            {
                await PushRedDotAsync(guild);
            }
        }
    }

    private Romsg.DBRoleGuildInfo Personal(long roleId)
    {
        var raw = _roles.LoadGuildInfo(roleId);
        // A role with no stored data gets an empty record.
        return raw == null ? new Romsg.DBRoleGuildInfo() : Romsg.DBRoleGuildInfo.Parser.ParseFrom(raw);
    }

    private async Task OnlineChangedCoreAsync(GameSession session, bool online)
    {
        // When a stale session goes offline while another session for the same role is registered,
        // the call returns early so the newer session's online state is not overwritten.
        if (!online && session.Role != null)
        {
            var current = Online(session.Role.Id);
            if (current != null && !ReferenceEquals(current, session))
            {
                return;
            }
        }

        var guild = Own(session);
        if (guild == null || !guild.Members.TryGetValue(session.Role.Id, out var member))
        {
            return;
        }

        // Level and career are refreshed only when the session has progress data.
        member.Level = session.Progress?.Level ?? member.Level;
        member.Career = session.Progress?.Career ?? member.Career;
        // -1 marks the member as online; otherwise it is the offline time in Unix seconds.
        member.OfflineTime = online ? -1 : NowSec();
        await SaveGuildAsync(guild);
        // When going offline, this role is excluded from the online lookup in MemberInfo, because
        // its session may still be registered.
        await PushMember(guild, member, Romsg.GuildMemberInfoChangeNtf.Types.ChangeType.Update,
            excludeOnlineRole: online ? 0 : member.RoleId);
    }

    private Task SyncRole(GameSession session)
    {
        var prior = session.Guild ?? new Romsg.DBRoleGuildInfo();
        // Markers older than WeekStart are removed from a clone, and the session then takes the
        // clone. A marker equal to the current WeekStart survives, which is what the dividend
        // check reads.
        if (prior.ActiveRewardReceived.Any(r => r.Value < WeekStart))
        {
            prior = prior.Clone();
            foreach (var key in prior.ActiveRewardReceived
                .Where(r => r.Value < WeekStart).Select(r => r.Key).ToArray())
            {
                prior.ActiveRewardReceived.Remove(key);
            }

            session.Guild = prior;
        }

        return CharacterService.SyncAsync(session, GuildSync, prior);
    }

    private static Romsg.DBRoleGuildInfo RoleInfo(
        GuildStore.State guild, GuildStore.Member member, Romsg.DBRoleGuildInfo? prior = null)
    {
        // Single throws unless exactly one member has Official 1.
        var founder = guild.Members.Values.Single(m => m.Official == 1);
        // Cat shop data and reward markers carry over only when the prior record belongs to the
        // same guild; joining a different guild starts them empty.
        var info = new Romsg.DBRoleGuildInfo
        {
            GuildId = guild.Id,
            GuildName = guild.Name,
            Official = member.Official,
            Status = guild.Status,
            GuildIcon = Icon(guild),
            GuildLeaderId = founder.RoleId,
            GuildLeaderName = founder.Name,
            GuildLeaderJob = founder.Career,
            HistoryContribute = Math.Max(member.HistoryContribute, prior?.HistoryContribute ?? 0),
            Right = Rights(guild),
            LastGuildId = prior?.LastGuildId ?? 0,
            CantBeInvited = prior?.CantBeInvited ?? false,
            PunishTime = prior?.PunishTime ?? 0,
            MultiApplicationTime = prior?.MultiApplicationTime ?? 0,
            CatShopInfo = prior?.GuildId == guild.Id
                ? prior.CatShopInfo?.Clone() ?? new Romsg.DBGuildCatShopInfo()
                : new Romsg.DBGuildCatShopInfo(),
            IsCatShopAllSubmit = prior?.GuildId == guild.Id && prior.IsCatShopAllSubmit
        };
        // Add copies the prior map's entries into the new record's map.
        info.ActiveRewardReceived.Add(prior?.GuildId == guild.Id
            ? prior.ActiveRewardReceived
            : new Google.Protobuf.Collections.MapField<long, long>());
        return info;
    }


    internal static Romsg.GuildHeadIcon Icon(GuildStore.State g) =>
        new() { BackgroundType = g.Background, IconType = g.Icon };

    private static Romsg.GuildResource Resource(GuildStore.State g) => new()
    {
        Money = g.Money, Contribute = g.Contribute, Materials = g.Materials,
        Reputation = g.Reputation, AuctionMaterials = g.AuctionMaterials
    };

    private static Romsg.GuildOfficalRight Rights(GuildStore.State g)
    {
        var rights = new Romsg.GuildOfficalRight();
        // Ordering by right id keeps the output deterministic.
        foreach (var (key, value) in g.Rights.OrderBy(kv => kv.Key))
        {
            var right = new Romsg.OfficalRight { RightType = key };
            right.AbledOfficial.AddRange(value.Select(v => (long)v));
            rights.Data.Add(right);
        }

        return rights;
    }

    private Dictionary<int, List<int>> DefaultRights()
    {
        var grants = new Dictionary<int, List<int>>();
        foreach (var row in _data.Table("GuildPermissionConfig").Values)
        {
            var right = (int)GameData.Int(row, "_iID");
            // For each config row, only the first elements of _iDetail pairs whose second element
            // is at least 2 are kept. A later row with the same id overwrites an earlier one.
            grants[right] = GameData.Pairs(row, "_iDetail").Where(p => p.Item2 >= 2).Select(p => (int)p.Item1).ToList();
        }

        return grants;
    }

    internal long MaxMembers(GuildStore.State g)
    {
        // Matches the type-1 building at the guild's level for building 1 (default 1). With no
        // match, FirstOrDefault yields a default JsonElement whose ValueKind is Undefined, so the
        // limit falls back to 80.
        var row = _data.Table("GuildBuildingConfig").Values.FirstOrDefault(r =>
            GameData.Int(r, "_iType") == 1 && GameData.Int(r, "_iLv") == g.Buildings.GetValueOrDefault(1, 1));
        return row.ValueKind != JsonValueKind.Object ? 80 : GameData.Int(row, "_iPeople");
    }

    private Romsg.GuildMemberInfo MemberInfo(GuildStore.Member m, long excludeOnlineRole = 0)
    {
        var info = new Romsg.GuildMemberInfo
        {
            PlayerID = m.RoleId, Name = m.Name, Level = m.Level, Career = m.Career,
            Official = m.Official, EnterTime = m.EnterTime,
            OfflineTime = m.RoleId != excludeOnlineRole && Online(m.RoleId) != null ? -1 : m.OfflineTime,
            CurContribute = m.CurContribute, HistoryContribute = m.HistoryContribute
        };
        var theirs = _store.ForRole(m.RoleId);
        // Activity is computed against the guild found for that member's role; it is 0 when none
        // is found and is clamped to int.MaxValue.
        info.LastWeekActivity = theirs != null
            ? (int)Math.Min(int.MaxValue, LastWeekActivity(theirs, m)) : 0;
        return info;
    }

    internal Romsg.GuildSnapInfo Snapshot(GuildStore.State g, long viewer = 0)
    {
        // Single throws unless exactly one member has Official 1.
        var founder = g.Members.Values.Single(m => m.Official == 1);
        var snap = new Romsg.GuildSnapInfo
        {
            Guid = g.Id, ShortUid = g.Id, Name = g.Name, Level = g.Level, Announce = g.Announce,
            MemberCount = g.Members.Count, TotalMemberCount = MaxMembers(g), Icon = Icon(g),
            LeaderId = founder.RoleId, LeaderName = founder.Name, AutoAcceptApply = g.AutoAccept,
            IsApplyed = g.Applications.ContainsKey(viewer) || g.HelperApplies.ContainsKey(viewer),
            JoinLevelLimit = g.JoinLevelLimit, Reputation = g.Reputation
        };
        // A guild with no recorded history names reports its current name as the only entry.
        snap.HistoryNames.AddRange(g.HistoryNames.Count > 0 ? g.HistoryNames : [g.Name]);

        // Members whose official is EliteRight or MergeRight are left out of the manager list; all
        // others are listed, the founder included.
        snap.GuildManagerData.AddRange(g.Members.Values
            .Where(m => m.Official is not EliteRight and not MergeRight)
            .Select(m => new Romsg.GuildManagerInfo { PlayerID = m.RoleId, RightType = m.Official }));
        return snap;
    }
}
