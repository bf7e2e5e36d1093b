/*
 * Covers weekly guild activity bookkeeping, moving a role's guild currencies into its guild, the
 * weekly activity chest claim and the dividend preview. Weekly totals are keyed by WeekStart: the
 * read helpers reinterpret an outdated stored week without writing, while RollActivity writes the
 * carry-over before a mutation. A state-change hook queues one detached deposit per session, and
 * DepositCoreAsync snapshots the guild, mutates it, then runs one award pass that also enlists the
 * guild save and an economy envelope, restoring from the snapshot if the pass fails. Chest claims
 * write the updated role guild blob inside the award transaction, and dividends pick salary rows
 * by activity band and push the summed preview.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// The uint constants are message ids handed to SendGameAsync, as ReceiveWeekActiveReward and
    /// BaseChange are below; the int Err constants are result codes placed in responses.
    /// </summary>
    public const uint TakeActivityBonus = 32300, ReceiveWeekActiveReward = 32311, MoneyRank = 32291;
    /// <summary>
    /// Currency ids DepositCoreAsync drains from the role: funds feed Money and ContributeMoney,
    /// prestige feeds Reputation, activity feeds both guild and member weekly activity,
    /// contribution feeds Contribute.
    /// </summary>
    const int FundsItem = 104, PrestigeItem = 105, ActivityItem = 106, ContributionItem = 107;
    const int Zeny = 1;
    public const int ErrActivityShort = 547, ErrActivityClaimed = 548, ErrActivityRewardId = 1511, ErrDividendClaimed = 10035;
    /// <summary>
    /// Filters GenericStageRewardsConfig rows by _iType so only weekly chest rows can be claimed.
    /// </summary>
    const int ChestType = 9;
    /// <summary>
    /// Key 0 in ActiveRewardReceived; ClaimPersonalAsync stores WeekStart under it rather than the
    /// current time, so PushDividendAsync can test it with plain equality.
    /// </summary>
    const int DividendMarker = 0;
    const int DividendFunction = 1333;
    /// <summary>
    /// Seconds in a week, matching the Unix-seconds WeekStart; WeekStart - Week identifies the
    /// directly preceding week.
    /// </summary>
    const long Week = 604800;
    public const uint GuildSync = 5047;
    public const uint Create = 32210, Recommend = 32211, HelperList = 32212, Full = 32213;
    public const uint MemberChange = 32214;
    public const uint CheckSensitive = 10003;
    public const uint Apply = 32223, ApplyOpe = 32224, ApplyChange = 32225;
    public const uint Edit = 32230, BaseChange = 32231, ChangeOfficial = 32232, Kick = 32233, Leave = 32234;
    public const uint Invite = 32237, InviteNtf = 32238, InviteAck = 32239;
    public const uint Detail = 32290;
    public const uint BroadEmail = 32241; // broad email
    const int SendMailRight = 6;
    public const uint BuildUpgrade = 32242;
    public const uint MarketBooth = 83900, MarketItems = 83903, MarketList = 83901, MarketUnlist = 83902;
    public const uint MemberIds = 32269, SceneGuildId = 32322, SyncOnce = 32323;
    public const uint MarketBuy = 83904, MarketSellRecords = 83905, MarketBuyRecords = 83906, MarketRecordNotice = 83907, MarketUpdate = 83908;
    public const uint CancelCreate = 32215, HelperOpe = 32220, HelperLeave = 32221, HelperChange = 32222;
    public const uint Recruit = 32257;
    public const uint Peach = 32235, PeachApply = 32236;
    const int ImpeachItem = 3;
    public const uint BuyCommodity = 32301;
    internal const int UnlockBadgeAction = 113, MemberPackageAction = 114;
    public const int ErrStorePosition = 10039, ErrStoreFunds = 10041, ErrStoreLimit = 10044;
    const int GuildStoreClass = 2702;
    const int FundsCurrency = 104;
    const int IconRight = 5;
    public const uint Events = 32228;
    const int EvApproved = 1, EvLeft = 2, EvKicked = 3, EvPosition = 4, EvLeader = 6, EvJoined = 8, EvBuilding = 9,
        EvPurchase = 12, EvFounded = 13, EvAuction = 14;
    const int GuildMaterialItem = 126;
    public const uint EliteSave = 32302, EliteQuery = 32303, EliteTeam = 32313, EliteChange = 32321;
    const int EliteRight = 20;
    public const uint MergePull = 32314, MergeRecommend = 32315, MergeDetail = 32316, MergeMembers = 32317, MergeOpe = 32318, MergeAsk = 32319;
    const int MergeRight = 21;
    public const uint Convene = 32297, ConveneNotify = 32298, ConfirmConvene = 32299;
    public const int ErrRallyExpired = 10030, ErrRallyArea = 10031, ErrRallyCooldown = 10032, ErrRallyTargetArea = 10033;
    const int RallyRight = 22;
    public const uint RecommendPlayers = 82211;
    public const int ErrRecommendTooFrequent = 10023;
    const long RecommendCooldownMs = 3000;
    public const uint PullHelperApply = 32292, HelperApplyOpe = 32293, InviteHelperToken = 32294, InviteHelperOpe = 32295, InviteHelperNotify = 32310;
    public const uint RedDot = 32320;
    public const int ErrNoPermission = 466, ErrNotResponding = 467, ErrInvitationInvalid = 481;
    public const int ErrResponderListFull = 10016, ErrResponderPersonalLimit = 10017, ErrRespondedElsewhere = 10018;
    public const int ErrInviteAgainLater = 10021, ErrResponseInviteExpired = 10022;
    public const uint WartimeStore = 32273;
    public const uint ToolAssign = 32282, ToolExchange = 32283, ToolList = 32284, ToolPermission = 32285, ToolChange = 32286;
    public const uint Prepay = 32270, BuildCannon = 32271, CancelPrepay = 32272;
    const int MachineRight = 13;
    internal const int FirearmSlots = 10, VehicleSlots = 10;
    public const uint VehicleUse = 32281;
    const long UseSkillEffect = 606;
    const string BuildMechaScript = "GVG_S0_BuildMecha";
    const string RepairAreaScript = "GVG_S0_RepairArea";

    readonly System.Collections.Generic.Dictionary<long, Invitation> _invites = new();
    long _nextToken;
    long? _lastReconcileMs;
    readonly System.Collections.Generic.Dictionary<long, long> _guildlessRecruitMs = new();
    bool _itemActionsHooked;
    readonly System.Collections.Generic.Dictionary<long, Rally> _rallies = new();
    readonly System.Collections.Generic.Dictionary<long, long> _lastRallyMs = new();
    readonly System.Collections.Generic.Dictionary<long, long> _lastRecommendMs = new();
    readonly System.Collections.Generic.Dictionary<long, HelperInvitation> _helperInvites = new();
    readonly System.Collections.Concurrent.ConcurrentDictionary<long, long> _cannonOf = new();
    readonly System.Collections.Concurrent.ConcurrentDictionary<long, (long, int)> _building = new();
    long _buildSerial;
    readonly System.Collections.Concurrent.ConcurrentDictionary<long, long> _vehicleOf = new();

    /// <summary>
    /// Only stores the injected services; no hooks are installed here.
    /// </summary>
    public GuildService(GameData data, GuildStore store, RoleStore roles, CharacterService characters,
        FunctionService functions, Microsoft.Extensions.Options.IOptions<ServerOptions> options, SessionRegistry registry,
        OwnerRegistry owner, AwardService awards, TimeProvider clock, GameLoop loop, SceneService scenes, ChatService chat,
        TeamService teams, MailService mail, Microsoft.Extensions.Logging.ILogger<GuildService> log)
    {
        _data = data;
        _store = store;
        _roles = roles;
        _sessions = registry;
        _character = characters;
        _functions = functions;
        _chat = chat;
        _options = options;
        _clock = clock;
        _owners = owner;
        _awards = awards;
        _loop = loop;
        _scene = scenes;
        _teams = teams;
        _mail = mail;
        _log = log;
    }

    // WeekStart is last Monday 05:00 local; week numbers step by 604800.
    long WeekStart
    {
        get
        {
            // Shifting back five hours before taking the date makes 00:00 to 04:59 count as the
            // previous day. Example: Tuesday 03:00 becomes Monday 22:00, date Monday, DayOfWeek 1
            // gives (1+6)%7 = 0, so the result is that Monday 05:00; a Sunday gives (0+6)%7 = 6
            // days back.
            var local = _clock.GetLocalNow();
            var date = local.AddHours(-5).Date; // The day rolls over at 05:00.
            int mondayBased = ((int)date.DayOfWeek + 6) % 7;
            return new DateTimeOffset(date.AddDays(-mondayBased).AddHours(5), local.Offset).ToUnixTimeSeconds();
        }
    }

    // Totals count only in the stored week; a week crossed keeps the current count as last and reads 0.
    long CurActivity(GuildStore.State g) => g.ActivityWeek == WeekStart ? g.CurActivity : 0;
    internal long WeekActivityOf(GuildStore.State g) => CurActivity(g);
    /// <summary>
    /// Read-only view of last week: a current stored week returns the stored value, a stored week
    /// exactly one week old means its current count is last week's, anything older reads 0.
    /// Example: ActivityWeek = WeekStart - Week and CurActivity 300 reads as 300.
    /// </summary>
    long LastWeekActivity(GuildStore.State g) => g.ActivityWeek == WeekStart ? g.LastWeekActivity
        : g.ActivityWeek == WeekStart - Week ? g.CurActivity : 0;
    internal long LastWeekActivityOf(GuildStore.State g) => LastWeekActivity(g);
    /// <summary>
    /// Same three cases as the guild-level overload, applied to one member's totals while using the
    /// guild's ActivityWeek.
    /// </summary>
    long LastWeekActivity(GuildStore.State g, GuildStore.Member m) => g.ActivityWeek == WeekStart ? m.LastWeekActivity
        : g.ActivityWeek == WeekStart - Week ? m.WeekActivity : 0;

    // Carry the stored totals across a week change: the passed week's counts become last-week counts, the new week starts empty.
    bool RollActivity(GuildStore.State g)
    {
        long week = WeekStart;
        // Returns false with nothing changed when the stored week is already current, so repeated
        // calls in one week are harmless.
        if (g.ActivityWeek == week) return false;
        // A gap of two or more weeks zeroes last-week totals instead of carrying stale counts;
        // e.g. ActivityWeek two weeks back gives LastWeekActivity 0.
        bool consecutive = g.ActivityWeek == week - Week;
        g.LastWeekActivity = consecutive ? g.CurActivity : 0;
        g.CurActivity = 0;
        foreach (var member in g.Members.Values)
        {
            member.LastWeekActivity = consecutive ? member.WeekActivity : 0;
            member.WeekActivity = 0;
        }
        g.ActivityWeek = week;
        return true;
    }

    /// <summary>
    /// Uses the read helpers, so the values are correct even when RollActivity has not yet run this
    /// week.
    /// </summary>
    GuildActivityInfo ActivityInfo(GuildStore.State g) => new() { CurActivity = CurActivity(g), LastWeekActivity = LastWeekActivity(g) };

    // Claimed guild currency is moved into the guild once per queued session.
    readonly System.Collections.Generic.HashSet<GameSession> _depositQueued = new();
    bool _depositHooked;

    void HookDeposits()
    {
        // The flag keeps repeated calls from adding the handler more than once.
        if (_depositHooked) return;
        _depositHooked = true;
        _character.StateChanged.Add(s =>
        {
            // Queues only when the role is in a guild and holds a positive guild currency;
            // HashSet.Add returning false skips a session whose deposit is already pending.
            if (s.Role is null || s.Progress is not { } p || !GuildCurrencies.Any(c => p.Currency.GetValueOrDefault(c) > 0)
                || _store.ForRole(s.Role.Id) is null || !_depositQueued.Add(s)) return;
            // The session is removed from the queue before depositing, so a state change during
            // the deposit can queue another pass; a vanished role or a cancelled attachment skips
            // the deposit.
            _loop.TrackRuntimeDetached("guild/deposit", async () => { _depositQueued.Remove(s); if (s.Role is not null && s.Attachment?.Cancelled != true) await DepositAsync(s); });
        });
    }

    // The role's currency leaves and the guild resources grow in one journaled award pass;
    // a failed pass reverts the guild totals so the currency is retried on a later transition.
    public Task DepositAsync(GameSession s) => RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(), () => DepositCoreAsync(s), characterGate: true);

    async Task DepositCoreAsync(GameSession s)
    {
        // Quietly returns when the role, progress or guild is gone or the role is no longer in the
        // member list.
        if (s.Role is not { } r || s.Progress is not { } p || Own(s) is not { } g || !g.Members.TryGetValue(r.Id, out var m)) return;
        var amounts = GuildCurrencies.Select(c => (c, amount: p.Currency.GetValueOrDefault(c))).Where(x => x.amount > 0).ToArray();
        if (amounts.Length == 0) return;
        long Deposited(int currency) => amounts.Where(a => a.c == currency).Sum(a => a.amount);
        long funds = Deposited(FundsItem), prestige = Deposited(PrestigeItem), activity = Deposited(ActivityItem), contribution = Deposited(ContributionItem);
        // The snapshot is taken before RollActivity, so Restore can undo the week roll together
        // with the added amounts.
        var before = JsonSerializer.SerializeToUtf8Bytes(g);
        RollActivity(g);
        // checked turns an overflow in any total into an OverflowException instead of a wrapped
        // value.
        checked
        {
            g.Money += funds; g.Reputation += prestige; g.Contribute += contribution;
            g.CurActivity += activity;
            m.WeekActivity += activity;
            m.ContributeMoney += funds;
        }
        var roleOwner = new EconomyOwner(EconomyOwnerKind.Role, r.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        var guildOwner = new EconomyOwner(EconomyOwnerKind.Guild, g.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Each positive currency becomes one Source leg on the role owner; the loop below adds one
        // guild treasury leg for each positive funds, contribution or prestige grant, and activity
        // gets no treasury leg.
        var effects = amounts.Select(a => new EconomyEffect(new(EconomyAssetKind.Currency, a.c, ""), roleOwner, EconomyCompartment.Currency, a.amount, EconomyLegKind.Source, EconomyReason.GuildDeposit)).ToList();
        foreach (var (resource, grant) in new[] { (1L, funds), (2L, contribution), (4L, prestige) })
            if (grant > 0) effects.Add(new(new(EconomyAssetKind.GuildResource, resource, ""), guildOwner, EconomyCompartment.GuildTreasury, grant, EconomyLegKind.Source, EconomyReason.GuildResourceGrant));
        // A fresh key per deposit makes both the envelope key and the source string unique for
        // every pass.
        var key = Guid.NewGuid().ToString("N");
        var envelope = new EconomyEnvelope(key, s.Account, r.Id, "guild-deposit", string.Join(",", amounts.Select(a => $"{a.c}:{a.amount}")), $"guild-deposit:{g.Id}:{r.Id}:{key}", NowMs(), effects, []);
        bool balanced = false;
        try
        {
            // The currency list casts each amount checked to int, so an amount above int.MaxValue
            // throws; the callback enlists the guild save and the economy envelope in the same
            // transaction as the currency change.
            balanced = await _character.ApplyAwardAsync(s, new AwardPlan(0, 0, Array.Empty<AwardGrant>()), 0, amounts.Select(a => (a.c,
                checked((int)a.amount))).ToList(), null, null, 1, null, null, null, tx =>
            {
                _store.EnlistSave(g, tx, "Guild disappeared during deposit.");
                tx.WithEconomy(envelope);
            }, true, null, null, null, true, null);
        }
        finally
        {
            // Running in finally restores the guild both when the pass returns false and when it
            // throws.
            if (!balanced) Restore(g, before);
        }
        if (!balanced) return;
        // Notifications go out only after a balanced pass, with resources and activity pushed as
        // separate change types.
        if (funds > 0 || prestige > 0 || contribution > 0) await PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource, Resource = Resource(g) });
        if (activity > 0) await PushBase(g, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeGuildActivity, Activity = ActivityInfo(g) });
    }

    // A failed balance pass reverts the guild resources, activity and the member's totals.
    static void Restore(GuildStore.State g, byte[] before)
    {
        // Copies back only resource, activity and per-member totals; members missing from the
        // snapshot keep their current values.
        var snapshot = JsonSerializer.Deserialize<GuildStore.State>(before)!;
        g.Money = snapshot.Money; g.Reputation = snapshot.Reputation; g.Contribute = snapshot.Contribute; g.CurActivity = snapshot.CurActivity; g.LastWeekActivity = snapshot.LastWeekActivity; g.ActivityWeek = snapshot.ActivityWeek;
        foreach (var (id, m) in g.Members)
            if (snapshot.Members.TryGetValue(id, out var old)) { m.WeekActivity = old.WeekActivity; m.LastWeekActivity = old.LastWeekActivity; m.ContributeMoney = old.ContributeMoney; }
    }

    // The personal chest claim against RoleGuildInfo.ActiveRewardReceived.
    public Task ReceiveWeekRewardAsync(GameSession s, ReceiveGuildWeekActiveRewardReq req) =>
        RunGuildAsync(s, Array.Empty<long>(), Array.Empty<long>(),
            () => ReceiveWeekRewardCoreAsync(s, req), characterGate: true);

    /// <summary>
    /// Keeps only markers stamped at or after WeekStart, so last week's claims count as unclaimed;
    /// a null blob yields an empty map.
    /// </summary>
    Dictionary<long, long> Received(DBRoleGuildInfo? personal) => personal?.ActiveRewardReceived.Where(r => r.Value >= WeekStart)
        .ToDictionary(r => r.Key, r => r.Value) ?? new();

    async Task ReceiveWeekRewardCoreAsync(GameSession s, ReceiveGuildWeekActiveRewardReq req)
    {
        int code = 0;
        var g = Own(s);
        // A missing row leaves the default JsonElement, whose ValueKind is Undefined, which yields
        // ErrActivityRewardId.
        var reward = _data.Table("GenericStageRewardsConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iID") == req.RewardId && GameData.Int(r, "_iType") == ChestType);
        // Checks run in order: guild membership, reward row, activity score, then an existing
        // claim this week.
        if (g is null || s.Guild is null) code = 462;
        else if (reward.ValueKind != JsonValueKind.Object) code = ErrActivityRewardId;
        else if (CurActivity(g) < GameData.Int(reward, "_iScore")) code = ErrActivityShort;
        else if (Received(s.Guild).ContainsKey(req.RewardId)) code = ErrActivityClaimed;
        if (code == 0)
            // _iAward is an award group, not a row id.
            code = await ClaimPersonalAsync(s, new[] { GameData.Int(reward, "_iAward") }, req.RewardId, $"guild-chest/{s.Role!.Id}/{WeekStart}/{req.RewardId}");
        // The response is sent for every outcome, but the role is re-synced only after a
        // successful claim.
        await s.SendGameAsync(ReceiveWeekActiveReward, new ReceiveGuildWeekActiveRewardRes { Result = code, RewardId = req.RewardId });
        if (code == 0) await SyncRole(s);
    }

    // The role blob is written in the same transaction as the award;
    // the mutated copy is adopted only on success, an award failure leaves the id unclaimed.
    async Task<int> ClaimPersonalAsync(GameSession s, IReadOnlyList<long> awardGroups, long markerKey, string source)
    {
        AwardPlan[] plans;
        // A group that fails to resolve returns an error code before anything is cloned or
        // written.
        try { plans = awardGroups.Select(group => _awards.Resolve(s, group)).ToArray(); } catch (AwardResolutionException) { return 2061; }
        var next = s.Guild!.Clone();
        // Rebuilding from Received prunes entries from earlier weeks so the stored blob does not
        // grow without bound.
        next.ActiveRewardReceived.Clear();
        foreach (var (keep, week) in Received(s.Guild)) next.ActiveRewardReceived[keep] = week;
        // Key 0 stores WeekStart and other keys store the current time; both are at least
        // WeekStart, so Received counts either as claimed this week.
        next.ActiveRewardReceived[markerKey] = markerKey == 0 ? WeekStart : NowSec();
        var bytes = next.ToByteArray();
        long role = s.Role!.Id;
        // The blob bytes are written in the award transaction and s.Guild is swapped to the clone
        // only on success; the call maps true to 0 and false to a failure code.
        return await _character.ApplyAwardAsync(s, new AwardPlan(0, 0, plans.SelectMany(p => p.Grants)),
            0, (List<(int, int)>?)null, null, null, 1, null, null, null, tx => tx.RoleBlob(role, "guild_info", bytes),
            true, () => s.Guild = next, null, new CharacterService.OwnedAwardSource("cd13e/guild-award", source,
                new { Kind = 1, Marker = markerKey, Awards = plans.Select(p => p.AwardId).ToArray() }), false, null)
            ? 0 : 24;
    }

    // The dividend rows whose _kActive bands the totals reach, highest band first.
    JsonElement? Salary(int type, long value) => _data.Table("GuildSalaryConfig").Values
        .Where(r => GameData.Int(r, "_iType") == type && r.TryGetProperty("_kActive", out var band) && band.GetArrayLength() >= 1 && value >= GameData.Number(band[0]).GetValueOrDefault())
        .OrderByDescending(r => GameData.Number(r.GetProperty("_kActive")[0]).GetValueOrDefault()).Select(r => (JsonElement?)r).FirstOrDefault();

    long[] DividendAwards(GuildStore.State g, GuildStore.Member m)
    {
        // EnterTime is in milliseconds, so dividing by 1000 compares it with WeekStart's seconds;
        // a member who joined this week receives no dividend.
        if (m.EnterTime / 1000 >= WeekStart) return Array.Empty<long>();
        var guildSalary = Salary(1, LastWeekActivity(g));
        // Whole weeks since creation, 604800000 being a week in milliseconds; e.g. a guild created
        // 10 days ago is in week 1.
        long week = (NowMs() - g.CreateTime) / 604800000;
        // Setting is called with 2 as the default for both the protection period and the protected
        // level.
        if (week < Setting("GuildSpecialWeekActiveTime", new long[] { 2 })[0])
        {
            // Young guilds are paid at least at the protected server rate.
            long protectedLevel = Setting("GuildSpecialWeekActiveLevel", new long[] { 2 })[0];
            // With no matching row, or one whose _iServerRate exceeds the protected level, the
            // type-1 row at exactly that level replaces it if one exists; otherwise the original
            // choice stays.
            if (guildSalary is not { } salary || GameData.Int(salary, "_iServerRate") > protectedLevel)
            {
                var fallback = _data.Table("GuildSalaryConfig").Values
                    .Where(x => GameData.Int(x, "_iType") == 1 && GameData.Int(x, "_iServerRate") == protectedLevel)
                    .Select(x => (JsonElement?)x).FirstOrDefault();
                guildSalary = fallback.HasValue ? fallback : guildSalary;
            }
        }
        var personalSalary = Salary(2, LastWeekActivity(g, m));
        // Type 3 is matched against 0, so only rows whose band starts at or below 0 qualify.
        var specialSalary = Salary(3, 0);

        // Missing rows and award groups of 0 or below are dropped, so the array may be empty.
        return new[] { guildSalary, personalSalary, specialSalary }
            .Where(r => r.HasValue).Select(r => GameData.Int(r!.Value, "_iAward")).Where(a => a > 0).ToArray();
    }

    // The summed grant amount the client previews in the bonus list.
    long Amount(GameSession s, long[] groups) => groups.Sum(group => _awards.Resolve(s, group).Grants.Sum(x => (long)x.Count));

    Task PushDividendAsync(GameSession s, GuildStore.State g)
    {
        // The notification is sent even when the role is not a member or earns nothing, carrying
        // an empty bonus.
        var bonus = new GuildBonusInfo();
        if (g.Members.TryGetValue(s.Role!.Id, out var m))
        {
            var groups = DividendAwards(g, m);
            if (groups is { Length: > 0 })
            {
                long amount = Amount(s, groups);
                if (amount > 0)
                {
                    bonus.BonusItems.Add(new ItemBaseInfo { ItemEntry = Zeny, Stack = checked((int)amount) });
                    // Reports the dividend as taken only when marker 0 holds this week's
                    // WeekStart, matching what ClaimPersonalAsync stores.
                    bonus.HasSendActivityBonus = s.Guild?.ActiveRewardReceived.GetValueOrDefault(DividendMarker) == WeekStart;
                }
            }
        }
        return s.SendGameAsync(BaseChange, new GuildBaseInfoChangeNtf { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeActivityBonus, GuildBonusData = bonus });
    }
}
