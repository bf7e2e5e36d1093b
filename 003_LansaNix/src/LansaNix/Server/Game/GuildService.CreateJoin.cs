/*
 * Creates guilds, adds members to them, and builds the messages that describe a guild to clients.
 * FullInfo turns a stored guild State into the complete guild notification, and SendFull sends it
 * together with wartime data; the refresh helpers resend it to online members once state has been
 * committed. CreateCoreAsync validates the name, icon and announcement, then builds a new State.
 * It saves that State either inside the locked currency exchange that pays the creation cost or
 * directly. JoinAsync saves the new member before any client is told, and the CanJoin overloads
 * decide eligibility beforehand for a live session or a stored role id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Net;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Helper lists are filled only while Status is 1, the founding state. When no names have been
    /// recorded, HistoryNames falls back to the current name, so it is never empty.
    /// </summary>
    private GuildFullInfoNtf FullInfo(GuildStore.State g, bool isJoin)
    {
        // MaxCreateHelperNum is the first entry of GuildResponsePeopleLimit, which defaults to 3.
        // LastChangeNoticeTime is cast to int, so values above int range are truncated.
        GuildFullInfoNtf full = new()
        {
            Guid = g.Id, ShortUid = g.Id, Name = g.Name, Level = g.Level,
            HistoryNames = { g.HistoryNames.Count > 0 ? g.HistoryNames : new List<string> { g.Name } },
            Announce = g.Announce, Notice = g.Notice, CreateTime = g.CreateTime, Status = (Romsg.GuildStatus)g.Status,
            MaxMemberCount = MaxMembers(g), IconInfo = Icon(g), OfficalRight = Rights(g), Resource = Resource(g),
            Items = ItemDataOf?.Invoke(g.Id) ?? new GuildItemData(),
            AutoAcceptApply = g.AutoAccept, AutoCreateHelper = g.AutoCreateHelper, CreateHelperEndTime = g.HelperDeadlineMs,
            MaxCreateHelperNum = Setting("GuildResponsePeopleLimit", 3)[0], JoinLevelLimit = g.JoinLevelLimit,
            LastChangeNameTime = g.LastChangeNameTime, LastChangeNoticeTime = (int)g.LastChangeNoticeTime, IsJoin = isJoin,
            ActivityInfo = ActivityInfo(g), NextBroadEmailTime = g.NextBroadEmailMs, BroadEmailLimit = BroadEmailsToday(g),
            PeachInfo = PeachInfo(g), PendingMergeGuildId = g.PendingMergeGuildId
        };
        full.MemberInfo.AddRange(g.Members.Values.Select(m => MemberInfo(m, 0)));
        if (g.Status == 1)
        {
            // OrderBy on a bool sorts false before true, so members whose Official is 1 come last.
            // Within each group, members are ordered by EnterTime.
            full.CreateHelperInfo.AddRange(g.Members.Values.OrderBy(m => m.Official == 1).ThenBy(m => m.EnterTime).Select(m => HelperInfo(m.RoleId, m.Name, m.Level, m.Career, m.EnterTime)));
            full.CreateHelperApplyData.AddRange(LiveResponses(g).OrderBy(a => a.ApplyTime).Select(a => HelperInfo(a.RoleId, a.Name, a.Level, a.Career, a.ApplyTime)));
        }
        full.ApplyInfo.AddRange(g.Applications.Values.Select(ApplyInfo));
        full.Building.AddRange(g.Buildings.Select(k => BuildingInfo(g, k.Key)));
        full.UnLockHeadIconData.AddRange(UnlockedIcons(g));
        full.ShopCommodityData.AddRange(StoreCounts(g));
        return full;
    }
    /// <summary>
    /// The g.Buildings indexer throws for an unknown type, so callers pass keys taken from
    /// g.Buildings itself. EndLevelUpTime is 0 when the building has no timer.
    /// </summary>
    private static Romsg.GuildBuilding BuildingInfo(GuildStore.State g, long type) => new() { BuildingID = type, Level = g.Buildings[type], EndLevelUpTime = g.BuildingEndTimes.GetValueOrDefault(type) };
    private static Romsg.GuildApplyEnterInfo ApplyInfo(GuildStore.Application a) => new() { PlayerID = a.RoleId, Name = a.Name, Level = a.Level, Career = a.Career, ApplyTime = a.ApplyTime };
    private async Task SendFull(GameSession s, GuildStore.State g, bool joined)
    {
        // IsLeagueElite is set only when the session has a role. Wartime data is sent after the
        // full info.
        var full = FullInfo(g, joined); full.IsLeagueElite = s.Role is not null && IsLeagueElite(g, s.Role.Id);
        await s.SendGameAsync(Full, full);
        await SendWartimeAsync(s, g);
    }
    /// <summary>
    /// Returns silently when the guild is missing. Views are committed before any member is sent
    /// data, and sessions that are cancelled or quiescing are skipped.
    /// </summary>
    public async Task RefreshCaravanResourcesAsync(long guildId)
    {
        var g = _store.Get(guildId); if (g is null) return;
        var plan = _roles.NewTransaction();
        EnlistViews(g, plan, deferUnavailable: true); await _roles.CommitAsync(plan, "guild/caravan-projections");
        foreach (var m in g.Members.Values) if (Online(m.RoleId) is { } o && o.Attachment?.Cancelled != true && o.Owner?.State != LansaNix.Server.Game.Ownership.RoleOwnerState.Quiescing) { await SyncRole(o); await SendFull(o, g, false); }
    }
    /// <summary>
    /// The same notification goes to every online member, including the member who changed.
    /// </summary>
    private async Task PushMember(GuildStore.State g, GuildStore.Member member, GuildMemberInfoChangeNtf.Types.ChangeType kind, long excludeOnlineRole = 0)
    {
        GuildMemberInfoChangeNtf ntf = new() { Status = kind }; ntf.Info.Add(MemberInfo(member, excludeOnlineRole));
        foreach (var roleId in g.Members.Keys) if (Online(roleId) is { } session) await session.SendGameAsync(MemberChange, ntf);
    }
    /// <summary>
    /// Only online members holding right 2 receive application changes.
    /// </summary>
    private async Task PushApplications(GuildStore.State g, GuildStore.Application a, GuildEnterApplyChangeNtf.Types.ChangeType kind)
    {
        GuildEnterApplyChangeNtf ntf = new(); ntf.Change.Add(new GuildEnterApplyChangeNtf.Types.ApplyChange { ChangeType = kind, Info = ApplyInfo(a) });
        foreach (var member in g.Members.Values) if (HasRight(g, member.RoleId, 2) && Online(member.RoleId) is { } session) await session.SendGameAsync(ApplyChange, ntf);
    }
    /// <summary>
    /// Unlike RefreshCaravanResourcesAsync, this does not skip cancelled or quiescing sessions.
    /// </summary>
    private async Task RefreshMembers(GuildStore.State g) { foreach (var member in g.Members.Values) if (Online(member.RoleId) is { } s) { await SyncRole(s); await SendFull(s, g, false); } }
    /// <summary>
    /// The role is synced first, then the client receives an empty guild view, and chat is told
    /// last, with the former guild id.
    /// </summary>
    private async Task ClearMember(GameSession s, GuildStore.State former)
    {
        await SyncRole(s);
        await SendMemberClear(s, former);
        _chat.GuildMembershipChanged(s, former.Id);
    }
    private async Task SendMemberClear(GameSession s, GuildStore.State former)
    {
        // Guid 0 and Status None mark the client as guildless. The former guild's history names
        // and building levels are still sent.
        Romsg.GuildFullInfoNtf empty = new() { Guid = 0, ShortUid = 0, Status = Romsg.GuildStatus.None, IconInfo = new(), OfficalRight = new(), Resource = new() };
        empty.HistoryNames.AddRange(former.HistoryNames.Count > 0 ? former.HistoryNames : new List<string> { former.Name });
        empty.Building.AddRange(former.Buildings.Select(k => BuildingInfo(former, k.Key)));
        await s.SendGameAsync(Full, empty);
        await ClearWartimeAsync(s);
    }
    /// <summary>
    /// Checks run in a fixed order and the first failure is returned; 0 means valid. For example,
    /// "12345" fails as all digits, and "ab!" fails the character pattern. " ab" passes the regex
    /// but fails the Trim comparison, so it also returns CannotIncludeSpecialChar. except is
    /// forwarded to NameExists.
    /// </summary>
    private int CheckName(string name, long except = 0)
    {
        long[] bounds = Setting("GuildNameNumNew", 2, 7);
        // Length bounds come from GuildNameNumNew as [min, max], defaulting to 2..7. The
        // configured value must have two entries, or bounds[1] throws.
        if (name.Length < bounds[0] || name.Length > bounds[1]) return(int)ErrorCode.InvalidContent;
        if (name.All(char.IsDigit)) return(int)ErrorCode.CannotIncludeAllNumber;
        if (!Regex.IsMatch(name, @"^[\p{L}\p{N} _-]+$") || name != name.Trim()) return(int)ErrorCode.CannotIncludeSpecialChar;
        if (Sensitive(name)) return(int)ErrorCode.ContentHasSensitiveWord;
        return _store.NameExists(name, except) ? (int)ErrorCode.NameExist : 0;
    }
    /// <summary>
    /// Case-insensitive substring match. Blank or whitespace entries in the word list are ignored.
    /// </summary>
    private bool Sensitive(string text) => _options.Value.GuildBlockedWords.Any(word => !string.IsNullOrWhiteSpace(word) && text.Contains(word, StringComparison.OrdinalIgnoreCase));
    /// <summary>
    /// Uses double parsing with NumberStyles.Float, so "1e5", "-3.5" and " 12 " all count as
    /// numeric. An empty string returns false.
    /// </summary>
    private static bool AllNumeric(string text) => text.Length > 0 && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
    public Task CheckSensitiveAsync(GameSession s, CheckSensitiveWordReq req) => s.SendGameAsync(CheckSensitive, new CheckSensitiveWordResp { Key = req.Key, Content = req.Content, Result = (uint)(Sensitive(req.Content) ? ErrorCode.ContentHasSensitiveWord : ErrorCode.None) });
    /// <summary>
    /// Returns the value of the first GuildSettingConfig row whose _kSetting equals name. An array
    /// value yields one long per entry, and non-numeric entries become 0. A single number yields a
    /// one-element array. A missing row, a missing _kValue or a non-numeric scalar returns
    /// fallback; for example, Setting("GuildNameNumNew", 2, 7) with no row returns [2, 7].
    /// </summary>
    private long[] Setting(string name, params long[] fallback)
    {
        var row = _data.Table("GuildSettingConfig").Values.FirstOrDefault(r => r.TryGetProperty("_kSetting", out var v) && v.GetString() == name);
        if (row.ValueKind != JsonValueKind.Object || !row.TryGetProperty("_kValue", out var value)) return fallback;
        if (value.ValueKind == JsonValueKind.Array) return value.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault()).ToArray();
        double? n = GameData.Number(value); return n is null ? fallback : [(long)n.Value];
    }
    private int CheckIcon(GuildHeadIcon? icon, GuildStore.State? guild = null)
    {
        // A null icon reports NeedLogin.
        if (icon is null) return(int)ErrorCode.NeedLogin;
        var background = _data.Row("GuildIconConfig", icon.BackgroundType);
        var foreground = _data.Row("GuildIconConfig", icon.IconType);
        // The background must be an _iType 1 row and the foreground an _iType 2 row. Each must be
        // unlocked for the guild and have a non-zero _iCreateShow; each side has its own error
        // code.
        if (background is not { } normalizedBackground || GameData.Int(normalizedBackground, "_iType") != 1 || !IconUnlocked(guild, normalizedBackground) || GameData.Int(normalizedBackground, "_iCreateShow") == 0) return(int)ErrorCode.InvalidIcon;
        if (foreground is not { } normalizedForeground || GameData.Int(normalizedForeground, "_iType") != 2 || !IconUnlocked(guild, normalizedForeground) || GameData.Int(normalizedForeground, "_iCreateShow") == 0) return(int)ErrorCode.InvalidHeadIcon;
        return(int)ErrorCode.None;
    }
    private async Task CreateCoreAsync(GameSession s, GuildCreateReq req, bool instant = false)
    {
        // Checks are chained so that only the first failure is reported.
        int c = s.Role is null ? (int)ErrorCode.NeedLogin : !_functions.IsOpen(s, (long)FunctionEnum.FunctionGuild) ? (int)ErrorCode.FunctionNotOpen : Own(s) is not null ? (int)ErrorCode.AlreadyInGuild : CheckName(req.Name);
        if (c == 0) c = CheckIcon(req.Icon);
        if (c == 0 && Sensitive(req.Announce)) c = (int)ErrorCode.ContentHasSensitiveWord;
        if (c == 0 && AllNumeric(req.Announce)) c = (int)ErrorCode.ContentIsAllNumber;
        // The limit is the second entry of GuildNoticeContentNumNew, which defaults to 80.
        if (c == 0 && req.Announce.Length > Setting("GuildNoticeContentNumNew", 0, 80)[1]) c = (int)ErrorCode.ContentTooLong;
        // With OnlyCheck, nothing is created and the validation result is sent at the end.
        if (c == 0 && !req.OnlyCheck)
        {
            // Founding mode applies only when instant is false and GuildFounding is "responders".
            // It creates a Status 1 guild with a helper deadline and reads the GuildCreateCostShow
            // cost; otherwise the guild starts at Status 2.
            var founding = !instant && _options.Value.GuildFounding == "responders";
            long[] cost = Setting(founding ? "GuildCreateCostShow" : "GuildCreateCost");
            // Funding needs an item and a count that are both positive. FoundingItem and
            // FoundingCount are recorded only in founding mode.
            bool hasFunding = cost.Length >= 2 && cost[0] > 0 && cost[1] > 0;
            var g = new GuildStore.State
            {
                Name = req.Name,
                Announce = req.Announce,
                CreateTime = NowMs(),
                Background = req.Icon.BackgroundType,
                Icon = req.Icon.IconType,
                Rights = DefaultRights(),
                Status = founding ? 1 : 2,
                HelperDeadlineMs = founding ? NowMs() + Setting("GuildResponseTimeLimit", 86400)[0] * 1000 : 0,
                AutoCreateHelper = req.AutoCreateHelper,
                FoundingItem = founding && hasFunding ? (int)cost[0] : 0,
                FoundingCount = founding && hasFunding ? cost[1] : 0
            };
            // Every building type that has a level-1 row starts at level 1.
            foreach (var row in _data.Table("GuildBuildingConfig").Values.Where(r => GameData.Int(r, "_iLv") == 1)) g.Buildings[GameData.Int(row, "_iType")] = 1;
            // The creator joins with Official 1.
            g.Members[s.Role!.Id] = NewMember(s, 1);
            // A SQLite constraint error is mapped the same way as a failed save: NameExist if the
            // name is now taken, otherwise AlreadyInGuild.
            try
            {
                List<InvItem>? funding = null;
                if (hasFunding)
                {
                    // The guild save, its views and the economy record are enlisted in the
                    // exchange's persist plan. A null result means the cost could not be paid and
                    // becomes NotMoney.
                    funding = await _character.ExchangeLockedAsync(s, [((int)cost[0], cost[1])], [], persist: plan =>
                    {
                        _store.EnlistSave(g, plan, "Guild disappeared during save.");
                        EnlistViews(g, plan);
                        plan.WithEconomy(GuildPayment(s, "guild-create", (int)cost[0], cost[1]));
                    });
                    if (funding is null) c = (int)ErrorCode.NotMoney;
                }
                else
                {
                    var committed = await SaveGuildAsync(g);
                    // A false commit is reported as a name clash when the name now exists,
                    // otherwise as AlreadyInGuild.
                    if (!committed) c = _store.NameExists(req.Name) ? (int)ErrorCode.NameExist : (int)ErrorCode.AlreadyInGuild;
                }
            } catch (SqliteException e) when (e.SqliteErrorCode == SQLitePCL.raw.SQLITE_CONSTRAINT) { c = _store.NameExists(req.Name) ? (int)ErrorCode.NameExist : (int)ErrorCode.AlreadyInGuild; }
            if (c == 0)
            {
                await s.SendGameAsync(Create, new GuildCreateResp { Result = (int)ErrorCode.None });
                await SyncRole(s);
                // isJoin is true only for an instantly active guild, not one still in founding.
                await SendFull(s, g, !founding);
                return;
            }
        }
        // Reached on validation failure, on save failure, and after a successful OnlyCheck, which
        // returns 0.
        await s.SendGameAsync(Create, new GuildCreateResp { Result = c });
    }
    /// <summary>
    /// A member built from a live session gets OfflineTime -1. One built from a stored role gets
    /// the current time in seconds.
    /// </summary>
    private GuildStore.Member NewMember(GameSession s, int official) => new() { RoleId = s.Role!.Id, Name = s.Role.Name, Level = s.Progress.Level, Career = s.Progress.Career, EnterTime = NowMs(), OfflineTime = -1, Official = official };
    private GuildStore.Member NewMember(Role role, int official)
    {
        // Level and career come from stored progress, not a session.
        var progress = _roles.LoadProgress(role.Id);
        return new GuildStore.Member { RoleId = role.Id, Name = role.Name, Level = progress.Level, Career = progress.Career, EnterTime = NowMs(), OfflineTime = NowSec(), Official = official };
    }
    private Task RecommendCoreAsync(GameSession s, GuildRecommendListReq req)
    {
        // Only Status 2 guilds with ids above LastGuildShortId are listed, which pages results by
        // id. The name filter is case-insensitive, and IsCanJoin drops full guilds.
        var guilds = _store.List().Where(g => g.Status == 2 && (req.SearchName.Length == 0 || g.Name.Contains(req.SearchName, StringComparison.OrdinalIgnoreCase))
            && (!req.IsCanJoin || g.Members.Count < MaxMembers(g)) && g.Id > req.LastGuildShortId).ToList();
        GuildRecommendListResp response = new() { Result = guilds.Count == 0 ? (uint)ErrorCode.GuildNotExist : (int)ErrorCode.None, SearchName = req.SearchName, TotalGuildCount = guilds.Count };
        // TotalGuildCount counts every match, but at most Count guilds are returned, clamped to
        // 1..100; a Count of 0 returns one guild.
        response.Guilds.AddRange(guilds.Take(Math.Clamp((int)req.Count, 1, 100)).Select(g => Snapshot(g, s.Role?.Id ?? 0)));
        return s.SendGameAsync(Recommend, response);
    }
    private Task HelperListCoreAsync(GameSession s, GuildCreateHelperListReq req)
    {
        // Only founding guilds whose helper deadline is still in the future are listed.
        var helpers = _store.List().Where(g => g.Status == 1 && g.HelperDeadlineMs > NowMs() && (req.SearchName.Length == 0 || g.Name.Contains(req.SearchName, StringComparison.OrdinalIgnoreCase))).ToArray();
        GuildCreateHelperListResp response = new() { Result = helpers.Length == 0 ? (int)ErrorCode.GuildNotExist : (int)ErrorCode.None, SearchName = req.SearchName };
        response.Data.AddRange(helpers.Select(g => new GuildCreateHelperListResp.Types.GuildHelperInfo { Guild = Snapshot(g, s.Role?.Id ?? 0), FinishTime = g.HelperDeadlineMs }));
        return s.SendGameAsync(HelperList, response);
    }
    private Task DetailCoreAsync(GameSession s, GuildDetailInfoReq req)
    {
        var g = _store.Get(req.GuildId);
        var resp = new GuildDetailInfoResp { Result = g is null ? (int)ErrorCode.GuildNotExist : (int)ErrorCode.None, GuildId = req.GuildId };
        if (g is not null)
        {
            resp.SnapshotData = Snapshot(g, s.Role?.Id ?? 0);
            resp.BuildData.AddRange(g.Buildings.Select(k => new DBGuildBuilding { BuildingID = k.Key, Level = k.Value, EndLevelUpTime = g.BuildingEndTimes.GetValueOrDefault(k.Key) }));
            // HistoryContribute is capped at int.MaxValue before the cast.
            resp.PlayerHistoryData.AddRange(g.Members.Values.Select(m => new PlayerHistoryInfo { PlayerId = m.RoleId, Official = m.Official, HistoryContribute = (int)Math.Min(int.MaxValue, m.HistoryContribute) }));
        }
        return s.SendGameAsync(Detail, resp);
    }
    private Task SceneGuildIdCoreAsync(GameSession s) => s.SendGameAsync(SceneGuildId, new SwitchSceneSyncGuildId { Guildid = Own(s)?.Id ?? 0 });
    private async Task SyncOnceCoreAsync(GameSession s, SyncGuildDataOnceReq req)
    {
        var guild = Own(s); await s.SendGameAsync(SyncOnce, new SyncGuildDataOnceRes());
        // The acknowledgement is always sent. Full info follows only when the role has a guild and
        // the requested id is 0 or matches it.
        if (guild is not null && (req.Guildid == 0 || guild.Id == req.Guildid)) await SendFull(s, guild, false);
    }
    private Task MemberIdsCoreAsync(GameSession s, GuildMemberIDListReq req)
    {
        // With no guild, the null id never equals the requested id, so the result is
        // NotGuildMember.
        var guild = Own(s); GuildMemberIDListResp resp = new() { Result = guild?.Id == req.GuildID ? (int)ErrorCode.None : (int)ErrorCode.NotGuildMember };
        if (resp.Result == (int)ErrorCode.None) resp.PlayerIDList.AddRange(guild!.Members.Keys);
        return s.SendGameAsync(MemberIds, resp);
    }
    /// <summary>
    /// Callers are expected to have passed CanJoin, because the offline path dereferences
    /// _roles.Get without a null check. The pending application is removed, and the journal entry
    /// names the approver when there is one. The guild is saved before anyone is notified; a failed
    /// save throws. The join notice also reaches the new member.
    /// </summary>
    private async Task JoinAsync(long roleId, GuildStore.State g, GuildStore.Member? approver = null)
    {
        var online = Online(roleId);
        var member = online is not null
        ? NewMember(online, EliteRight)
        : NewMember(_roles.Get(roleId)!, EliteRight);
        g.Members[member.RoleId] = member;
        g.Applications.Remove(member.RoleId);
        if (approver is not null) Journal(g, EvApproved, [approver.RoleId, member.RoleId], Str(approver.Name), Str(member.Name), Str(member.Name));
        else Journal(g, EvJoined, [member.RoleId], Str(member.Name));
        var committed = await SaveGuildAsync(g);
        if (!committed) throw new InvalidOperationException("exclusive guild membership changed during join");
        if (online is not null) { await SyncRole(online); await SendFull(online, g, true); }
        await PushMember(g, member, GuildMemberInfoChangeNtf.Types.ChangeType.Join);
    }
    /// <summary>
    /// Checks run in order: login, guild existence, existing membership, Status 2, capacity, then
    /// join level; 0 means the role may join.
    /// </summary>
    private int CanJoin(GameSession s, GuildStore.State? g) => s.Role is null ? (int)ErrorCode.NeedLogin : g is null ? (int)ErrorCode.GuildNotExist : Own(s) is not null ? (int)ErrorCode.AlreadyInGuild : g.Status != 2 ? (int)ErrorCode.CannotJoinGuild : g.Members.Count >= MaxMembers(g) ? (int)ErrorCode.OutOfConstraints : s.Progress.Level < g.JoinLevelLimit ? (int)ErrorCode.MemberLevelTooLowToJoin : 0;
    /// <summary>
    /// Same order as the session overload, but the role, its membership and its level are all
    /// looked up from storage.
    /// </summary>
    private int CanJoin(long roleId, GuildStore.State? g) => _roles.Get(roleId) is null ? (int)ErrorCode.RoleNotExist : g is null ? (int)ErrorCode.GuildNotExist : _store.ForRole(roleId) is not null ? (int)ErrorCode.AlreadyInGuild : g.Status != 2 ? (int)ErrorCode.CannotJoinGuild : g.Members.Count >= MaxMembers(g) ? (int)ErrorCode.OutOfConstraints : _roles.LoadProgress(roleId).Level < g.JoinLevelLimit ? (int)ErrorCode.MemberLevelTooLowToJoin : 0;
}
