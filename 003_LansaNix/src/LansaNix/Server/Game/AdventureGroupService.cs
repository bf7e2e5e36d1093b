/*
 * Serves the adventure group feature: request handlers read a group record from
 * AdventureGroupStore, check it, change it in memory and commit it through SaveAsync in a
 * role-store transaction, replying and notifying online members after the commit. Own finds the
 * caller's group through the store's per-role lookup and Online finds a session with loaded
 * progress. Views are built from a cloned, rolled copy so reading never writes the record.
 * Tunables come from PublicParamConfig with fallbacks in code, and day and week counters roll at
 * 05:00 local time. Invitations, rallies and rituals live only in memory and are swept once a
 * minute by Tick, which also posts the disbanding of expired helper groups; group experience comes
 * from delivered group quests.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Google.Protobuf.Collections;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Adventure group — the guild system (冒险团), behind Function <see cref="Function"/>.
///
/// Two species share every record. A helper group (互助团) recruits for twelve hours; the owner's team
/// then enters a dungeon room, picks a sapling, waters it and declares under it, and the group becomes a
/// normal group (正式团), which levels on weekly-capped experience from group quests. Only a normal group
/// tends its sapling day by day. The small pointer row kept per role answers which group the player
/// belongs to.
/// </summary>
public sealed partial class AdventureGroupService : IGameTicker
{
    /// <summary>
    /// Message ids used as the first argument of SendGameAsync for the replies and notices of each
    /// operation.
    /// </summary>
    public const uint Create = 34000;
    public const uint Delete = 34001;
    public const uint HelperList = 34002;
    public const uint HelperApplicants = 34004;
    public const uint HelperOpe = 34005;
    public const uint StartBrothers = 34006;
    public const uint Edit = 34007;
    public const uint NormalList = 34008;
    public const uint NormalOpe = 34009;
    public const uint MemberData = 34010;
    public const uint FullData = 34011;
    public const uint ChangeNotify = 34012;
    public const uint CheckBrothers = 34013;
    public const uint EnterRitual = 34014;
    public const uint SelectSapling = 34015;
    public const uint Declare = 34016;
    public const uint Convene = 34017;
    public const uint ConveneNotify = 34018;
    public const uint ConfirmConvene = 34019;
    public const uint Commemorate = 34020;
    public const uint Water = 34021;
    public const uint SaplingData = 34022;
    public const uint Detail = 34023;
    public const uint CreatedNotify = 34024;
    /// <summary>
    /// Key under which the personal relation is synced to the client.
    /// </summary>
    public const uint RelationSync = 5068;

    /// <summary>
    /// Function id checked by Open before applying, founding or using quest conditions.
    /// </summary>
    public const long Function = 1000000;

    /// <summary><c>_eStatus</c> of a helper group: recruiting, twelve hours, no enrolment after founding.</summary>
    public const int StatusHelper = 1;
    /// <summary>
    /// Given to a group founded at the NPC while it waits for its ritual, and set again when the
    /// ritual is entered.
    /// </summary>
    public const int StatusTemp = 2;
    public const int StatusNormal = 3;

    /// <summary>
    /// Result codes placed in reply Result fields; 0 is success in every handler.
    /// </summary>
    internal const int ErrJoined = 10200;          // ADVENTURE_GROUP_ALREADY_JOINED
    internal const int ErrCreating = 10201;        // already founding one
    internal const int ErrMaxGroups = 10202;       // MAX_ADVENTURE_GROUP
    internal const int ErrNameTaken = 10203;       // NAME_IS_USED
    internal const int ErrNameInvalid = 10204;     // NAME_INVALID
    internal const int ErrDeclaration = 10205;     // DECLARE_CONTENT_ERROR
    internal const int ErrNotInGroup = 10206;
    internal const int ErrPermission = 10207;
    internal const int ErrNotHelperGroup = 10208;  // GROUP_TYPE_NOT_HELPER
    internal const int ErrApplied = 10209;
    internal const int ErrApplyLimit = 10210;      // APPLY_LIMIT_MAX
    internal const int ErrFull = 10211;            // ADVENTURE_GROUP_FULL
    internal const int ErrInGroup = 10212;         // ALREADY_IN_ADVENTURE_GROUP
    internal const int ErrNoApplication = 10213;
    internal const int ErrOwnerCooldown = 10214;   // CHANGE_GROUP_OWNER_INTERVAL
    internal const int ErrFewMembers = 10216;      // CHECK_SUCCESS_TEAM_MEMBER_NUMBER
    internal const int ErrNotNearby = 10217;       // TEAM_DIS_MIN
    internal const int ErrOtherGroup = 10218;
    internal const int ErrNotInDungeon = 10219;    // NOT_IN_RITUAL_DUNGEON
    internal const int ErrWrongSapling = 10220;    // SAPLING_NOT_CORRESPONDING
    internal const int ErrWatered = 10221;         // ADVENTURE_GROUP_ALREADY_WARTERING (sic)
    internal const int ErrNoGroup = 10222;
    internal const int ErrNoTask = 10223;
    internal const int ErrNoSaplingMember = 10224;
    internal const int ErrNoSaplingOwner = 10225;
    internal const int ErrCooldown = 10226;        // IN_PUNSIHMENT_CD
    internal const int ErrFriendsOnly = 10227;     // INVAITED_PLAYER_ISNOT_FRIEND
    internal const int ErrInviteExpired = 10228;
    internal const int ErrNoInvite = 10229;        // INVAITED_PLAYER_ERROR_STATUS
    internal const int ErrNoRally = 10231;
    internal const int ErrRallyCooldown = 10232;
    internal const int ErrNameEmpty = 10234;       // GROUP_NAME_CANT_NIL
    internal const int ErrAnnounceEmpty = 10235;
    internal const int ErrRecruitExpired = 10236;  // RECRUIT_END
    internal const int ErrHelperLimit = 10237;     // HELPER_GROUP_THAN_FIVE
    internal const int ErrRallyArea = 10238;       // JOIN_AREA_NOT_NUM
    internal const int ErrRallyBattle = 10239;     // IN_BATTLE_STATUS
    internal const int ErrClaimed = 10240;         // ADVENTURE_REWARD_TAKEN
    internal const int ErrLevel = 10241;           // ADVENTURE_LEVEL_NOT_ENOUGH
    internal const int ErrAcceptLimit = 10242;     // APPLY_LIMIT_ACCEPT
    internal const int ErrRallyStartArea = 10243;  // CALL_MEN_AREA_NOT_NUM
    internal const int ErrRallyAcceptArea = 10244; // JOIN_AREA_NOT_NUM_ACCPET
    internal const int ErrSaplingTaken = 10246;    // SELECT_SNAPLING_OVER
    internal const int ErrBanned = 10248;          // BlackListContentType
    internal const int ErrTeamLocked = 10249;      // TEAM_LOCK_TEAM

    /// <summary>Adventure bond: the award entry that counts as group experience.</summary>
    public const int BondPoints = 130;

    /// <summary>The master who gives and accepts the three-task chain.</summary>
    internal const int OathNpc = 200042;

    private readonly GameData _data;
    private readonly AdventureGroupStore _store;
    private readonly RoleStore _roles;
    private readonly FriendStore _friends;
    private readonly SessionRegistry _sessions;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly AwardService _awards;
    private readonly TaskService _tasks;
    private readonly DailyActivityService _daily;
    private readonly TeamService _teams;
    private readonly InstanceService _instances;
    private readonly SceneService _scene;
    /// <summary>
    /// Supplies the current ownership context for Pin and runs posted and scheduled work.
    /// </summary>
    private readonly GameLoop _loop;
    private readonly System.TimeProvider _clock;
    private readonly IOptions<ServerOptions> _options;
    private readonly ILogger<AdventureGroupService> _log;

    /// <summary>Open rallies: token → (group, owner, scene, site, death).</summary>
    private readonly Dictionary<long, (long Group, long Owner, long Scene, MapPoint Site, long Death)> _rallies = new();

    /// <summary>Sent invitations: token → (group, inviter, invitee, death).</summary>
    private readonly Dictionary<long, (long Group, long Inviter, long Invitee, long Death)> _invites = new();

    /// <summary>Living rituals, one per founding group in each dungeon room.</summary>
    private readonly Dictionary<long, Ritual> _rituals = new();

    /// <summary>
    /// Task type whose delivered awards are counted as group experience.
    /// </summary>
    private const int GroupQuestType = 23;

    /// <summary>The ten sapling NPCs; the first is the sapling a GM-founded group starts with.</summary>
    internal static readonly int[] SaplingNpcs = { 200032, 200033, 200034, 200035, 200036, 200037, 200038, 200039, 200040, 200041 };

    /// <summary>
    /// Per-ritual state kept only in memory; Step runs 0 before the sapling, 1 while watering, 2
    /// while declaring and 3 once founded, and the sets hold the role ids that entered, watered and
    /// declared.
    /// </summary>
    private sealed class Ritual
    {
        public long GroupId;
        public InstanceService.Room Room;
        public long Leader;
        public long StartMs;
        public int Step;
        public readonly HashSet<long> Participants = new();
        public readonly HashSet<long> Watered = new();
        public readonly HashSet<long> Declared = new();
    }

    /// <summary>Twenty-four hours: the life of an invitation.</summary>
    private static readonly TimeSpan InviteLife = TimeSpan.FromHours(24);
    /// <summary>
    /// Unix seconds of the last sweep; starts at 0 so the first Tick runs the sweep.
    /// </summary>
    private long _lastMaintenance;

    public AdventureGroupService(GameData data, AdventureGroupStore store, RoleStore roles, FriendStore friends,
        SessionRegistry sessions, CharacterService character, FunctionService functions, AwardService awards,
        TaskService tasks, DailyActivityService daily, TeamService teams, InstanceService instances,
        SceneService scene, WorldData world, GmCommands gm, GameLoop loop, System.TimeProvider clock, IOptions<ServerOptions> options, ILogger<AdventureGroupService> log)
    {
        _data = data; _store = store; _roles = roles; _friends = friends; _sessions = sessions;
        _character = character; _functions = functions; _awards = awards; _tasks = tasks; _daily = daily;
        _teams = teams; _instances = instances; _scene = scene; _loop = loop; _clock = clock; _options = options; _log = log;
        // The background item's use is handled by UseBackgroundItemAsync and reserves the Realm
        // key.
        character.RegisterItemAction(UnlockBackgroundAction, UseBackgroundItemAsync, keys: _ => new[] { ReservationKey.Realm });
        // Eleven points: ten saplings and the master who runs the oath.
        world.PlacePointNpcs(DungeonScene, [.. SaplingNpcs.Select((npc, i) => (npc, 26 + i)), (OathNpc, 36)]);
        // Quest condition checks pass through GroupQuestCondition, which returns null for
        // everything outside its own range.
        functions.ConditionOverride = GroupQuestCondition;
        // Delivered quests, scene loads and the GM command are hooked here; the handlers live in
        // both parts of the class.
        tasks.QuestDelivered.Add(OnTaskDelivered);
        scene.Loaded.Add(OnSceneLoadedAsync);
        gm.Register("advguild", "create <name> | add <role name> | exp <n> | water | info | disband (Adventure Group test aid)", GmAsync);
    }

    // --- configuration, all named in PublicParamConfig (GetParam) ---------------------------------

    private JsonElement? Param(string key) => _data.Table("PublicParamConfig").TryGetValue(key, out var p) ? p : null;
    /// <summary>
    /// The fallback is used when the key is absent or its value is not numeric; a fractional value
    /// is truncated by the cast.
    /// </summary>
    private long Number(string key, long fallback)
        => Param(key) is { } p && GameData.Number(p) is { } n ? (long)n : fallback;
    /// <summary>
    /// Needs an array of at least two entries; otherwise both defaults apply, and a non-numeric
    /// entry falls back to its own default only.
    /// </summary>
    private (long Min, long Max) Range(string key, long min, long max)
        => Param(key) is { ValueKind: JsonValueKind.Array } p && p.GetArrayLength() >= 2
            ? ((long)(GameData.Number(p[0]) ?? min), (long)(GameData.Number(p[1]) ?? max)) : (min, max);

    /// <summary>The ritual dungeon room (id 1010001).</summary>
    internal long DungeonScene => Number("AdventureGroupDungeonSceneId", 1010001);
    /// <summary>The scene the normal group's sapling stands in (10100).</summary>
    internal long SaplingScene => Number("AdventureGroupCreateSnaplingSceneId", 10100);
    private int MemberLimit => (int)Number("AdventureGroupMemberLimit", 10);
    private int MinimumMembers => (int)Number("AdventureGroupHelperCreateSuccessLimit", 3);
    /// <summary>
    /// Configured in hours; the default 12 becomes 43200 seconds.
    /// </summary>
    private long HelperLifeSeconds => Number("AdventureGroupHelperCreateTimeLimit", 12) * 3600;
    /// <summary>
    /// Helper groups one player may hold pending applications in at once.
    /// </summary>
    private int HelperApplyLimit => (int)Number("AdventureGroupApplyHelperLimit", 5);
    /// <summary>
    /// Normal groups one player may hold pending applications in at once.
    /// </summary>
    private int NormalApplyLimit => (int)Number("AdventureGroupApplyNormalLimit", 10);
    /// <summary>
    /// Pending applications a single group may hold.
    /// </summary>
    private int GroupApplicationLimit => (int)Number("AdventureGroupNormalApplyLimit", 20);
    /// <summary>
    /// Seconds a role that left a normal group must wait before applying or founding again.
    /// </summary>
    private long LeavePunishSeconds => Number("AdventureGroupLeavePunish", 1800);
    private long ChangeOwnerCooldown => Number("AdventureGroupChangeOwnerCD", 86400);
    /// <summary>
    /// Experience a group may gain per week, tracked in WeekMoney.
    /// </summary>
    private int WeeklyExpLimit => (int)Number("AdventureGroupMoneyWeeklyLimit", 1000);
    private int WaterLimit => (int)Number("AdventureGroupWaterSaplingLimit", 1);
    private int EventLimit => (int)Number("AdventureGroupMaxEventLimit", 100);

    /// <summary>Tasks 2000500-2000502, in order (AdventureGroupSwornTask).</summary>
    private long[] SwornTasks
    {
        // A configured array is used whatever its length, with non-numeric entries becoming 0; the
        // ritual reads the first, second and last entries.
        get
        {
            if (Param("AdventureGroupSwornTask") is not { ValueKind: JsonValueKind.Array } p)
            {
                return new long[] { 2000500, 2000501, 2000502 };
            }
            return p.EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0)).ToArray();
        }
    }

    /// <summary>Level → (exp needed, reward award, convene uses) (AdventureGroupLevelAwardConfig).</summary>
    private SortedDictionary<int, (long Need, long Award, int Convene)> Levels()
    {
        // Rebuilt from the table on every call; rows with level 0 or below are skipped, and the
        // sorted keys let LevelFor walk levels in ascending order.
        var levels = new SortedDictionary<int, (long, long, int)>();
        foreach (var row in _data.Table("AdventureGroupLevelAwardConfig").Values)
        {
            int level = (int)GameData.Int(row, "_iLevel");
            if (level > 0)
            {
                levels[level] = (GameData.Int(row, "_iNum"), GameData.Int(row, "_iLevelAward"), (int)GameData.Int(row, "_iConveneNum"));
            }
        }
        return levels;
    }
    /// <summary>Card backgrounds. A default card is unlocked without any inventory row.</summary>
    private bool CardUnlocked(AdventureGroupStore.State g, int card)
        => _data.Row("AdventureGroupCardConfig", card) is { } row && (GameData.Int(row, "_iDefaultUnlock") == 1 || g.AvailableBackgrounds.Contains(card));
    /// <summary>
    /// Unlike CardUnlocked this ignores the group's catalogue, so founding accepts only cards
    /// marked as default.
    /// </summary>
    private bool DefaultCard(int card)
        => _data.Row("AdventureGroupCardConfig", card) is { } row && GameData.Int(row, "_iDefaultUnlock") == 1;

    // --- clock -----------------------------------------------------------------------------------

    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
    // Daily and weekly resets roll at 05:00 server-local time.
    private long DayStart
    {
        get
        {
            var now = _clock.GetLocalNow();
            // Shifting back five hours before taking the date finds the reset day: at 03:00 on the
            // 10th this gives 05:00 on the 9th, at 06:00 on the 10th it gives 05:00 on the 10th.
            return new DateTimeOffset(now.AddHours(-5).Date.AddHours(5), now.Offset).ToUnixTimeSeconds();
        }
    }
    private long WeekStart
    {
        get
        {
            var now = _clock.GetLocalNow();
            var day = now.AddHours(-5).Date;
            // Days back to Monday: Monday gives 0, Sunday gives (0 + 6) % 7 = 6; at 04:00 on a
            // Monday the reset day is Sunday, so the week start is 05:00 of the previous Monday.
            int monday = ((int)day.DayOfWeek + 6) % 7;
            return new DateTimeOffset(day.AddDays(-monday).AddHours(5), now.Offset).ToUnixTimeSeconds();
        }
    }

    // --- state -----------------------------------------------------------------------------------

    /// <summary>Brings the rolling exp allowances up to date. Returns true when something changed.</summary>
    private bool Roll(AdventureGroupStore.State g)
    {
        // Mutates the record it is given; callers either save afterwards or pass a clone, as
        // BaseInfo does.
        bool dirty = false;
        long day = DayStart, week = WeekStart;
        // A new day clears the convene uses.
        if (g.DayResetTime < day)
        {
            g.DayResetTime = day;
            g.ConveneUseTime = 0;
            dirty = true;
        }
        // A new week clears the weekly experience allowance.
        if (g.WeekResetTime < week)
        {
            g.WeekResetTime = week;
            g.WeekMoney = 0;
            dirty = true;
        }
        return dirty;
    }

    /// <summary>
    /// A count stored on an earlier day reads as 0 without any write.
    /// </summary>
    private int TodayWatering(AdventureGroupStore.Member m) => m.WaterDay == DayStart ? m.WateringCount : 0;

    // --- who is here -----------------------------------------------------------------------------

    private GameSession? Online(long id)
        => _sessions.All().FirstOrDefault(s => s.Role?.Id == id && s.Progress != null);

    /// <summary>The caller's group — owner or not.</summary>
    private AdventureGroupStore.State? Own(GameSession s)
        => s.Role is null ? null : _store.ForRole(s.Role.Id);

    /// <summary>Whether this character may use the feature at all.</summary>
    private bool Open(GameSession s) => _functions.IsOpen(s, Function);

    /// <summary>
    /// A null group is not normal.
    /// </summary>
    private static bool Normal(AdventureGroupStore.State? g) => g?.Status == StatusNormal;

    /// <summary>
    /// Case-insensitive substring match against the configured words; blank entries are skipped so
    /// they never match every text.
    /// </summary>
    private bool Banned(string text)
        => _options.Value.GuildBlockedWords.Any(w => !string.IsNullOrWhiteSpace(w)
            && text.Contains(w, StringComparison.OrdinalIgnoreCase));

    /// <summary>Text length in text elements: surrogate pairs and combining marks are one character.</summary>
    private static int TextLength(string text) => new StringInfo(text).LengthInTextElements;

    /// <summary>The length and content checks for a group name, counted in text elements.</summary>
    private int CheckName(string name, long except = 0)
    {
        // Checks run in order: blank, length and surrounding spaces, blocked words, then
        // uniqueness, where except names a group id the uniqueness lookup is given to leave out.
        if (string.IsNullOrWhiteSpace(name))
        {
            return ErrNameEmpty;
        }
        // Length is counted in text elements and defaults to 2 to 7; a name with leading or
        // trailing spaces fails even inside the range.
        var (min, max) = Range("AdventureGroupNameLimit", 2, 7);
        int length = TextLength(name);
        if (length < min || length > max || name != name.Trim())
        {
            return ErrNameInvalid;
        }
        if (Banned(name))
        {
            return ErrBanned;
        }
        return _store.NameExists(name, except) ? ErrNameTaken : 0;
    }

    /// <summary>
    /// Only an upper bound applies, default 30, so an empty announcement passes; an overlong one
    /// reuses ErrNameInvalid.
    /// </summary>
    private int CheckAnnounce(string announce)
    {
        var (_, max) = Range("AdventureGroupAnnounceLimit", 0, 30);
        return TextLength(announce) > max ? ErrNameInvalid : Banned(announce) ? ErrBanned : 0;
    }

    /// <summary>
    /// At most the configured count (default 6), no repeats, each label from 1 to 1000; anything
    /// else gives 82.
    /// </summary>
    private int CheckLabels(IReadOnlyCollection<int> labels)
    {
        var (_, max) = Range("AdventureGroupLabelLimit", 0, 6);
        return labels.Count <= max && labels.Distinct().Count() == labels.Count && labels.All(l => l > 0 && l <= 1000)
            ? 0 : 82;
    }

    // --- views -----------------------------------------------------------------------------------

    private AdventureGroupBaseInfo BaseInfo(AdventureGroupStore.State g)
    {
        // Rolling a clone shows a stale day or week as already reset without changing or saving
        // the stored record.
        var snapshot = Clone(g);
        Roll(snapshot);
        return new Romsg.AdventureGroupBaseInfo
        {
            Name = snapshot.Name, Level = snapshot.Level, Announce = snapshot.Announce,
            CreateTime = (int)snapshot.CreateTime, Status = snapshot.Status,
            AutoAgreeHelperApply = snapshot.AutoAgreeHelperApply, Background = snapshot.Background,
            Owner = snapshot.Owner, AutoAgreeApply = snapshot.AutoAgreeApply,
            RecruitTime = (int)snapshot.RecruitTime, ChangeOwnerTime = (int)snapshot.ChangeOwnerTime,
            ChatGroupid = "", CanSeeMemberAnnounce = snapshot.CanSeeMemberAnnounce,
            CreateType = (Romsg.AdventureGroupCreateType)snapshot.CreateType,
            SaplingData = new Romsg.SaplingData
                { SaplingId = snapshot.SaplingId, WateringCount = snapshot.SaplingWatering, UpvoteCount = snapshot.SaplingUpvote },
            ResourceData = new Romsg.Resource { AdventGroupMoney = snapshot.Money, WeekMoney = snapshot.WeekMoney },
            WeekResetTime = (int)snapshot.WeekResetTime, DayResetTime = (int)snapshot.DayResetTime,
            ConveneData = new Romsg.ConveneData { UseTime = snapshot.ConveneUseTime, LastConveneTime = (int)snapshot.LastConveneTime },
            SeasonState = new Romsg.SeasonState(),
            LastUpdateTime = (int)snapshot.LastUpdateTime,
            Label = { snapshot.Labels }, Availablebackground = { snapshot.AvailableBackgrounds },
        };
    }

    /// <summary>
    /// OffTime is 0 for a role online now, otherwise its last login time, or 0 when the role is
    /// unknown.
    /// </summary>
    private Romsg.PlayerBaseInfo MemberInfo(AdventureGroupStore.Member m)
    {
        var info = new Romsg.PlayerBaseInfo
        {
            PlayerID = m.RoleId, EnterTime = (int)m.EnterTime, BornAreaId = _options.Value.ClusterId,
            OffTime = Online(m.RoleId) is not null ? 0 : (int)(_roles.Get(m.RoleId)?.LastLoginTime ?? 0),
            Nickname = m.Nickname, WateringCount = TodayWatering(m),
            UserName = m.Name,
        };
        // A stored declaration is copied into the view; an empty or missing voice becomes an empty
        // byte string.
        if (m.Declaration is { } d)
        {
            info.DeclarationData = new Romsg.DeclarationInfo
            {
                Content = d.Content, DeclarationType = (Romsg.DeclarationType)d.Type,
                VoiceDuration = d.VoiceDuration,
                Voice = d.Voice is { Length: > 0 } voice ? Google.Protobuf.ByteString.CopyFrom(voice) : Google.Protobuf.ByteString.Empty,
            };
        }
        return info;
    }

    private Romsg.PlayerBaseInfo ApplicantInfo(AdventureGroupStore.Applicant a)
        => new Romsg.PlayerBaseInfo
        {
            PlayerID = a.RoleId, EnterTime = (int)a.Time, BornAreaId = _options.Value.ClusterId, UserName = a.Name,
            OffTime = Online(a.RoleId) is not null ? 0 : (int)(_roles.Get(a.RoleId)?.LastLoginTime ?? 0),
        };

    /// <summary>
    /// Owner first, then earliest entry, with role id breaking ties so the order is stable between
    /// calls.
    /// </summary>
    private IEnumerable<AdventureGroupStore.Member> Ordered(AdventureGroupStore.State g)
        => g.Members.Values.OrderBy(m => m.RoleId == g.Owner ? 0 : 1).ThenBy(m => m.EnterTime).ThenBy(m => m.RoleId);

    /// <summary>
    /// IsApply is worked out for the viewer, so the same group reads differently for different
    /// callers.
    /// </summary>
    private Romsg.AdventureGroupData GroupData(AdventureGroupStore.State g, long viewer)
    {
        var data = new Romsg.AdventureGroupData
        {
            Uuid = g.Id, Data = BaseInfo(g), IsApply = g.Applications.ContainsKey(viewer),
            MemberData = { Ordered(g).Select(MemberInfo) },
        };
        return data;
    }

    /// <summary>
    /// Deep copy by a JSON round trip; the copy is given the source's captured revision.
    /// </summary>
    private static AdventureGroupStore.State Clone(AdventureGroupStore.State g)
    {
        var copy = JsonSerializer.Deserialize<AdventureGroupStore.State>(JsonSerializer.SerializeToUtf8Bytes(g))!;
        copy.CapturedRevision = g.CapturedRevision;
        return copy;
    }

    /// <summary>The personal pointer, loaded once per session from the role's stored blob.</summary>
    private Romsg.DBAdventureGroupRelationData Personal(GameSession s)
    {
        // Loaded once and cached on the session; an empty or missing blob gives an empty message.
        // LoginAsync clears the cache.
        s.AdventureGroupRole ??= _roles.LoadAdventureGroup(s.Role!.Id) is { Length: > 0 } b
            ? Romsg.DBAdventureGroupRelationData.Parser.ParseFrom(b) : new Romsg.DBAdventureGroupRelationData();
        return s.AdventureGroupRole;
    }

    /// <summary>
    /// Group fields come from the record, or are 0 when there is none; lock time, punish time,
    /// social money limit and claimed levels always come from the personal row.
    /// </summary>
    private Romsg.DBAdventureGroupRelationData Relation(GameSession s, AdventureGroupStore.State? g)
    {
        var p = Personal(s);
        var relation = new Romsg.DBAdventureGroupRelationData
        {
            AdventureGroupId = g?.Id ?? 0, LockApplyTime = p.LockApplyTime, ChatGroupid = "",
            Status = (Romsg.AdventureGroupStatus)(g?.Status ?? 0), Owner = g?.Owner ?? 0,
            CreateType = (Romsg.AdventureGroupCreateType)(g?.CreateType ?? 0),
            ManagerLeavePunishTime = p.ManagerLeavePunishTime, Level = g?.Level ?? 0,
            SocialMoneyWeekLimit = p.SocialMoneyWeekLimit, TakenGroupRewardLevel = { p.TakenGroupRewardLevel },
        };
        if (g is not null)
        {
            relation.Availablebackground.Add(g.AvailableBackgrounds);
        }
        return relation;
    }

    private Task SyncRelationAsync(GameSession s, AdventureGroupStore.State? g)
        => CharacterService.SyncAsync(s, RelationSync, Relation(s, g));

    /// <summary>
    /// The session's cached pointer is replaced only in the commit callback.
    /// </summary>
    private async Task SavePersonalAsync(GameSession s, Romsg.DBAdventureGroupRelationData next)
    {
        var tx = _roles.NewTransaction();
        tx.RoleBlob(s.Role!.Id, "adventure_group", next.ToByteArray());
        // A failed commit leaves the old row on disk, so the old pointer stays and a retry applies.
        await _roles.CommitAsync(tx, "advguild/personal", _ => s.AdventureGroupRole = next);
    }

    // --- broadcasts ------------------------------------------------------------------------------

    private Task SendFullAsync(GameSession s, AdventureGroupStore.State g, bool joined = false)
        => s.SendGameAsync(FullData, new Romsg.AdventureGroupDataNotify
        {
            Data = GroupData(g, s.Role!.Id), IsJoin = joined,
            ApplyData = { g.Applications.Values.OrderBy(a => a.Time).Select(ApplicantInfo) },
        });

    /// <summary>
    /// An empty notice clears the client's group view.
    /// </summary>
    private static Task SendClearAsync(GameSession s)
        => s.SendGameAsync(FullData, new Romsg.AdventureGroupDataNotify());

    /// <summary>
    /// Members without an online session are skipped.
    /// </summary>
    private IEnumerable<GameSession> OnlineMembers(AdventureGroupStore.State g)
        => g.Members.Keys.Select(Online).OfType<GameSession>();

    /// <summary>
    /// Sends one by one, awaiting each; a member whose id equals except is skipped.
    /// </summary>
    private async Task BroadcastAsync(AdventureGroupStore.State g, Romsg.AdventureGroupDataChangeNotify change,
        long except = 0)
    {
        foreach (var m in OnlineMembers(g))
        {
            if (m.Role!.Id != except)
            {
                await m.SendGameAsync(ChangeNotify, change);
            }
        }
    }

    /// <summary>
    /// Carries a fresh BaseInfo, so the day and week counters appear rolled.
    /// </summary>
    private Task BroadcastBaseAsync(AdventureGroupStore.State g)
        => BroadcastAsync(g, new Romsg.AdventureGroupDataChangeNotify
            { Tp = Romsg.ChangeType.ChangeBaseData, ChangeBaseData = BaseInfo(g) });

    private Task BroadcastMemberAsync(AdventureGroupStore.State g, AdventureGroupStore.Member m,
        Romsg.ChangeType type, long except = 0)
        => BroadcastAsync(g, new Romsg.AdventureGroupDataChangeNotify { Tp = type, ApplyData = MemberInfo(m) }, except);

    private Task BroadcastApplicantAsync(AdventureGroupStore.State g, AdventureGroupStore.Applicant a, bool added)
        => BroadcastAsync(g, new Romsg.AdventureGroupDataChangeNotify
            { Tp = added ? Romsg.ChangeType.ChangeApplyAdd : Romsg.ChangeType.ChangeApplyDel, ApplyData = ApplicantInfo(a) });

    // --- commits ---------------------------------------------------------------------------------

    private void AddEvent(AdventureGroupStore.State g, Romsg.AdventureGroupEventType type, long first = 0,
        long second = 0, string third = "")
    {
        // Appends, then trims the oldest: with a limit of 100 and 101 events, the entry at index 0
        // is removed. The limit never drops below 1.
        g.Events.Add(new AdventureGroupStore.GroupEvent { Type = (int)type, Time = Now, First = first, Second = second, Third = third });
        int limit = Math.Max(1, EventLimit);
        if (g.Events.Count > limit)
        {
            g.Events.RemoveRange(0, g.Events.Count - limit);
        }
    }

    /// <summary>Saves the state blob. Returns false on a revision conflict, which carries no retry.</summary>
    private async Task<bool> SaveAsync(AdventureGroupStore.State g, Action<RoleItemPlanBuilder>? also = null)
    {
        // LastUpdateTime is stamped before the state is enlisted; also lets a caller add its own
        // writes to the same transaction.
        g.LastUpdateTime = Now;
        var tx = _roles.NewTransaction();
        _store.EnlistSave(g, tx);
        also?.Invoke(tx);
        try
        {
            await _roles.CommitAsync(tx, "advguild/save");
            return true;
        }
        catch (Exception e) when (AdventureGroupStore.IsConflict(e))
        {
            return false;
        }
    }

    /// <summary>
    /// Same commit and conflict rule as SaveAsync, for removing the record.
    /// </summary>
    private async Task<bool> DeleteAsync(AdventureGroupStore.State g)
    {
        var tx = _roles.NewTransaction();
        _store.EnlistDelete(g, tx);
        try
        {
            await _roles.CommitAsync(tx, "advguild/delete");
            return true;
        }
        catch (Exception e) when (AdventureGroupStore.IsConflict(e))
        {
            return false;
        }
    }

    // --- login -----------------------------------------------------------------------------------

    public async Task LoginAsync(GameSession s)
    {
        // Always starts empty: a live group record is delivered below, an absent one is the client's
        // own clear.
        s.AdventureGroupRole = null;
        var g = Own(s);
        // Sent even with no group, so the client learns the personal fields and a zero group id.
        await SyncRelationAsync(s, g);
        if (g is not null)
        {
            await SendFullAsync(s, g);
        }
    }

    // --- quests ----------------------------------------------------------------------------------

    /// <summary>Quest conditions 88000081-88000085 hold while the character is in a normal group.</summary>
    private bool? GroupQuestCondition(GameSession s, long condition)
    {
        // Returns null for conditions outside this range, for sessions without role or progress,
        // and when the feature is closed.
        if (condition is < 88000081 or > 88000085 || s.Role is null || s.Progress is null)
        {
            return null;
        }
        if (!Open(s))
        {
            return null;
        }
        return Normal(Own(s));
    }

    /// <summary>Feeds adventure-bond awards from group quests into the group's experience.</summary>
    private void OnTaskDelivered(GameSession s, long taskId, AwardPlan plan)
    {
        // Only delivered tasks of GroupQuestType count; the BondPoints grants in the award plan
        // are summed.
        if (s.Role is null || _tasks.TypeOf(taskId) != GroupQuestType)
        {
            return;
        }
        long amount = plan.Grants.Where(g => g.Entry == BondPoints).Sum(g => g.Count);
        if (amount <= 0)
        {
            return;
        }
        long role = s.Role.Id;
        // The role id, not the session, is captured; the experience is added later on the loop.
        _loop.PostLegacy(() => AddExpAsync(role, amount), nameof(OnTaskDelivered));
    }

    // --- lookups ---------------------------------------------------------------------------------

    /// <summary>Op 34010: the members of the caller's own group.</summary>
    public async Task MemberDataAsync(GameSession s)
    {
        var resp = new Romsg.PullNormalAdventureGroupMemberRes();
        if (Own(s) is { } g)
        {
            resp.MemberData.Add(Ordered(g).Select(MemberInfo));
        }
        await s.SendGameAsync(MemberData, resp);
    }

    /// <summary>Op 34023: one group's full data for the show card.</summary>
    public Task DetailAsync(GameSession s, Romsg.GetAdventureGroupDetailDataReq req)
    {
        // The request's LastAdventureGroupId field is used as the id of the group to show.
        var g = _store.Get(req.LastAdventureGroupId);
        var resp = new Romsg.GetAdventureGroupDetailDataRes { Result = g is null ? ErrNoGroup : 0 };
        if (g is not null)
        {
            resp.Data = GroupData(g, s.Role?.Id ?? 0);
        }
        return s.SendGameAsync(Detail, resp);
    }

    /// <summary>Op 34020: the commemoration scroll, newest first, capped by AdventureGroupMaxEventLimit.</summary>
    public Task CommemorateAsync(GameSession s)
    {
        var resp = new Romsg.AdventureCommemorateRes();
        if (Own(s) is { } g)
        {
            // Events are stored oldest first, as AddEvent appends, so reversing gives newest
            // first.
            resp.EventData.Add(g.Events.AsEnumerable().Reverse().Select(e => new Romsg.EventData
                { EventType = (Romsg.AdventureGroupEventType)e.Type, EventTime = (int)e.Time,
                  EventFirstParam = e.First, EventSecondParam = e.Second, EventThirdParam = e.Third }));
        }
        return s.SendGameAsync(Commemorate, resp);
    }

    /// <summary>Op 34022: groups growing the requested sapling, most watered first.</summary>
    public Task SaplingDataAsync(GameSession s, Romsg.GetSaplingDataReq req)
    {
        var resp = new Romsg.GetSaplingDataRes();
        // Helper groups and groups without a sapling are left out; equal watering counts are
        // ordered by group id.
        resp.SaplingDataList.Add(_store.List()
            .Where(g => g.SaplingId != 0 && g.SaplingId == req.SaplingId && g.Status != StatusHelper)
            .OrderByDescending(g => g.SaplingWatering).ThenBy(g => g.Id)
            .Select(g => new Romsg.AdventureGroupSaplingData
                { WateringCount = g.SaplingWatering, UpvoteCount = g.SaplingUpvote, AdventureId = g.Id, Background = g.Background, Name = g.Name }));
        return s.SendGameAsync(SaplingData, resp);
    }

    // --- search ----------------------------------------------------------------------------------

    private bool Matches(AdventureGroupStore.State g, string search, Romsg.ConditionJoin? condition)
    {
        // An empty search matches every group; otherwise a case-insensitive part of the name or
        // the exact id must match, so "12" finds group 12 and any name containing 12.
        if (search.Length > 0
            && !g.Name.Contains(search, StringComparison.OrdinalIgnoreCase)
            && g.Id.ToString(CultureInfo.InvariantCulture) != search)
        {
            return false;
        }
        if (condition is not null)
        {
            if (condition.Label > 0 && !g.Labels.Contains(condition.Label))
            {
                return false;
            }
            // Free slots left under the member limit.
            int free = MemberLimit - g.Members.Count;
            // JoinGreaterThanLevelFive keeps groups with fewer than 5 free slots and
            // JoinLessThanFive those with 5 or more; with limit 10, a group of 6 has 4 free and
            // passes only the first.
            bool fits = condition.JoinType switch
            {
                Romsg.JoinLimit.JoinGreaterThanLevelFive => free < 5,
                Romsg.JoinLimit.JoinLessThanFive => free >= 5,
                _ => true,
            };
            if (!fits)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>A helper group still recruiting within its lifetime (AdventureGroupHelperCreateTimeLimit).</summary>
    private bool HelperLive(AdventureGroupStore.State g) => g.Status == StatusHelper && g.CreateTime + HelperLifeSeconds > Now;

    public Task HelperListAsync(GameSession s, Romsg.PullHelperAdventureGroupListReq req)
    {
        long self = s.Role!.Id;
        var all = _store.List();
        // Only helper groups still inside their lifetime are listed, and the total is counted
        // before paging.
        var matching = all.Where(g => HelperLive(g) && Matches(g, req.SearchName, req.ConditionJoinData)).ToList();
        var resp = new Romsg.PullHelperAdventureGroupListRes
        {
            SearchName = req.SearchName, TotalAdventureGroupCount = matching.Count,
            ConditionJoinData = req.ConditionJoinData,
            AlreadyHelperCount = all.Count(g => g.Status == StatusHelper && g.Applications.ContainsKey(self)),
        };
        // Pages by id: only ids above the cursor, at most Count clamped to 1..200.
        resp.Data.Add(matching.Where(g => g.Id > req.LastAdventureGroupId).Take(Math.Clamp(req.Count, 1, 200))
            .Select(g => GroupData(g, self)));
        return s.SendGameAsync(HelperList, resp);
    }

    public Task NormalListAsync(GameSession s, Romsg.PullAdventureGroupReq req)
    {
        long self = s.Role!.Id;
        // Only normal groups with room left are listed; they are sorted by id before the cursor is
        // applied.
        var matching = _store.List().Where(g => g.Status == StatusNormal
            && g.Members.Count < MemberLimit && Matches(g, req.SearchName, req.ConditionJoinData)).ToList();
        var resp = new Romsg.PullAdventureGroupRes
        {
            SearchName = req.SearchName, TotalAdventureGroupCount = matching.Count,
            ConditionJoinData = req.ConditionJoinData,
        };
        resp.Data.Add(matching.Where(g => g.Id > req.LastAdventureGroupId).OrderBy(g => g.Id).Take(Math.Clamp(req.Count, 1, 200))
            .Select(g => GroupData(g, self)));
        return s.SendGameAsync(NormalList, resp);
    }

    public Task HelperApplicantsAsync(GameSession s, Romsg.PullHelperAdventureGroupApplyerReq req)
    {
        var g = _store.Get(req.AdventureGroupId);
        // Owner only; the group's status is not checked.
        int code = g is null ? ErrNoGroup : g.Owner != s.Role!.Id ? ErrPermission : 0;
        var resp = new Romsg.PullHelperAdventureGroupApplyerRes { Result = code, AdventureGroupId = req.AdventureGroupId };
        if (code == 0)
        {
            resp.Applyer.Add(g!.Applications.Values.OrderBy(a => a.Time).Select(ApplicantInfo));
        }
        return s.SendGameAsync(HelperApplicants, resp);
    }

    // --- levels ----------------------------------------------------------------------------------

    /// <summary>The level a group's total experience reaches by the level table.</summary>
    private int LevelFor(long money)
    {
        // Each level whose row threshold is reached moves to the next level if that row exists.
        // With rows 1:100, 2:300 and 3, 350 experience gives 2 then 3 and stops, since no row 4
        // exists; an empty table gives 1.
        var levels = Levels();
        int level = levels.Count == 0 ? 1 : levels.Keys.First();
        foreach (var (current, row) in levels)
        {
            if (money >= row.Need && levels.ContainsKey(current + 1))
            {
                level = current + 1;
            }
        }
        return level;
    }

    /// <summary>Adds experience to the role's normal group within the weekly limit. Returns what was gained.</summary>
    internal async Task<long> AddExpAsync(long roleId, long amount)
    {
        // Only a normal group gains experience; a missing group, another status or a non-positive
        // amount returns 0 without any write.
        var g = _store.ForRole(roleId);
        if (g is null || g.Status != StatusNormal || amount <= 0)
        {
            return 0;
        }
        // Rolled first so a new week's allowance is available before the cap is applied.
        Roll(g);
        // Capped by what is left this week: limit 1000, WeekMoney 900 and 250 offered give 100.
        long gained = Math.Min(amount, Math.Max(0, WeeklyExpLimit - g.WeekMoney));
        if (gained <= 0)
        {
            return 0;
        }
        g.WeekMoney += (int)gained;
        g.Money += gained;
        int before = g.Level;
        // The level never goes down even if the table changed.
        int after = Math.Max(before, LevelFor(g.Money));
        // One level-up event per level crossed, so jumping from 2 to 4 records 3 and 4.
        for (int level = before + 1; level <= after; level++)
        {
            AddEvent(g, Romsg.AdventureGroupEventType.EventTypeLevelUp, level);
        }
        g.Level = after;
        if (!await SaveAsync(g))
        {
            // A failed save reports nothing gained.
            return 0;
        }
        await BroadcastBaseAsync(g);
        // Relations are resent only on a level change, since they carry Level.
        if (after != before)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "Adventure group {Id} {Name} reaches level {Level}", g.Id, g.Name, after);
            foreach (var member in OnlineMembers(g))
            {
                await SyncRelationAsync(member, g);
            }
        }
        return gained;
    }

    /// <summary>The caller's one-time reward for a level the group has reached.</summary>
    private async Task<int> ClaimLevelRewardAsync(GameSession s, int level)
    {
        var g = Own(s);
        if (g is null || g.Status != StatusNormal)
        {
            return ErrNotInGroup;
        }
        // A level without a table row gives 82; a level above the group's gives ErrLevel.
        if (!Levels().TryGetValue(level, out var row))
        {
            return 82;
        }
        if (g.Level < level)
        {
            return ErrLevel;
        }
        var personal = Personal(s);
        if (personal.TakenGroupRewardLevel.Contains(level))
        {
            return ErrClaimed;
        }
        // The claimed level goes into a clone; the session's cached pointer changes only when the
        // commit succeeds.
        var next = personal.Clone();
        next.TakenGroupRewardLevel.Add(level);
        long role = s.Role!.Id;
        AwardPlan plan;
        try
        {
            // The play book id comes from the season info in the session's synced data, when
            // present.
            int? playBook = (s.Synced.GetValueOrDefault(5021u) as Romsg.DBSeasonInfo)?.Current?.PlayBookId;
            plan = _awards.Resolve(s, row.Award, playBook);
        }
        catch (AwardResolutionException e)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(_log, "Adventure group level {Level} reward unresolved for {Role}: {Reason}", level, role, e.Message);
            return 24;
        }
        byte[] bytes = next.ToByteArray();
        bool granted;
        try
        {
            // An award with no grants saves only the personal row; otherwise the grant and the
            // personal blob are written in one transaction through the callback, with a source key
            // built from the role and level.
            granted = plan.Grants.Count == 0
                ? await SaveClaimOnlyAsync(s, next)
                : await _character.ApplyAwardAsync(s, plan, 0, null, null, null, 1, null, null, null,
                    tx => _roles.SaveAdventureGroup(role, bytes, tx), false, () => s.AdventureGroupRole = next, null,
                    new CharacterService.OwnedAwardSource("cd13e/advguild-award", $"advguild-level/{role}/{level}",
                        new { Version = 1, Group = g.Id, Level = level, Award = row.Award, plan.AwardId }),
                    false, null);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogError(_log, e, "Adventure group level {Level} reward failed for {Role}", level, role);
            return 24;
        }
        if (!granted)
        {
            return 24;
        }
        await SyncRelationAsync(s, g);
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "{Name} claims adventure group level {Level} reward", s.Role.Name, level);
        return 0;
    }

    /// <summary>
    /// Returns true once SavePersonalAsync has finished; an exception from it is caught in
    /// ClaimLevelRewardAsync.
    /// </summary>
    private async Task<bool> SaveClaimOnlyAsync(GameSession s, Romsg.DBAdventureGroupRelationData next)
    {
        await SavePersonalAsync(s, next);
        return true;
    }

    // --- enrolment -------------------------------------------------------------------------------

    /// <summary>Applications, acceptance, exit and kick. Op 34005.</summary>
    public async Task HelperOpeAsync(GameSession s, Romsg.HelperAdventureGroupApplyerOpeReq req)
    {
        long self = s.Role!.Id;
        var resp = new Romsg.HelperAdventureGroupApplyerOpeRes { Op = req.Op, TargetPlayerid = req.TargetPlayerid, AdventureGroupId = req.AdventureGroupId };
        int code;
        switch (req.Op)
        {
            case Romsg.OpeType.OpeHelperApply:
                code = await HelperApplyAsync(s, _store.Get(req.AdventureGroupId), resp);
                break;

            case Romsg.OpeType.OpeHelperCancel:
                // The named group, else the caller's own; normal groups are refused since this op
                // serves the founding stage.
                var g = _store.Get(req.AdventureGroupId) ?? Own(s);
                if (g is null || g.Status == StatusNormal)
                {
                    code = ErrNotHelperGroup;
                    break;
                }
                resp.AdventureGroupId = g.Id;
                // A pending application is withdrawn first; otherwise a non-owner member leaves
                // the group; an owner with no application gets ErrNoApplication.
                if (g.Applications.Remove(self, out var mine))
                {
                    bool saved = await SaveAsync(g);
                    code = saved ? 0 : 24;
                }
                else if (g.Members.ContainsKey(self) && g.Owner != self)
                {
                    bool left = await RemoveAsync(g, self, false, self);
                    code = left ? 0 : 24;
                }
                else
                {
                    code = ErrNoApplication;
                    break;
                }
                // After leaving, mine is null, so only a withdrawn application is broadcast here;
                // RemoveAsync announces the departure itself.
                if (code == 0 && mine is not null)
                {
                    await BroadcastApplicantAsync(g, mine, false);
                }
                break;

            case Romsg.OpeType.OpeAgree:
            case Romsg.OpeType.OpeReject:
            case Romsg.OpeType.OpeKick:
                // Agree, reject and kick are for the owner of a group that is not yet normal.
                g = Own(s);
                code = g is null ? ErrNotInGroup : g.Owner != self ? ErrPermission
                    : g.Status == StatusNormal ? ErrNotHelperGroup : 0;
                if (code != 0)
                {
                    break;
                }
                resp.AdventureGroupId = g!.Id;
                long target = req.TargetPlayerid;
                if (req.Op == Romsg.OpeType.OpeKick)
                {
                    // Kicking oneself or a non-member gives 82.
                    code = target == self || !g.Members.ContainsKey(target) ? 82
                        : await RemoveAsync(g, target, true, self) ? 0 : 24;
                    break;
                }
                if (!g.Applications.TryGetValue(target, out var applicant))
                {
                    code = ErrNoApplication;
                    break;
                }
                if (req.Op == Romsg.OpeType.OpeReject)
                {
                    g.Applications.Remove(target);
                    code = await SaveAsync(g) ? 0 : 24;
                    if (code != 0)
                    {
                        break;
                    }
                    await BroadcastApplicantAsync(g, applicant, false);
                }
                else
                {
                    // A target already in a group has the application dropped and ErrInGroup
                    // returned even when that drop saved; a full group gives ErrHelperLimit and
                    // keeps the application.
                    code = _store.ForRole(target) is not null ? ErrInGroup
                        : g.Members.Count >= MemberLimit ? ErrHelperLimit : 0;
                    if (code == ErrInGroup)
                    {
                        g.Applications.Remove(target);
                        if (await SaveAsync(g))
                        {
                            await BroadcastApplicantAsync(g, applicant, false);
                        }
                    }
                    else if (code == 0 && !await AdmitAsync(g, target))
                    {
                        code = ErrInGroup;
                    }
                }
                break;

            default:
                code = 82;
                break;
        }

        resp.Result = code;
        await s.SendGameAsync(HelperOpe, resp);
    }

    private async Task<int> HelperApplyAsync(GameSession s, AdventureGroupStore.State? g, Romsg.HelperAdventureGroupApplyerOpeRes resp)
    {
        long self = s.Role!.Id;
        int remaining = 0;
        // 28 when the feature is closed; otherwise the leave cooldown, whose remaining seconds go
        // into PunishTime only for ErrCooldown.
        int punishment = !Open(s) ? 28 : Cooldown(s, out remaining);
        resp.PunishTime = punishment == ErrCooldown ? remaining : 0;
        if (punishment != 0)
        {
            return punishment;
        }
        if (g is null)
        {
            return ErrNoGroup;
        }
        if (g.Status != StatusHelper)
        {
            return ErrNotHelperGroup;
        }
        if (!HelperLive(g))
        {
            return ErrRecruitExpired;
        }
        if (Own(s) is not null)
        {
            return ErrJoined;
        }
        if (g.Applications.ContainsKey(self))
        {
            return ErrApplied;
        }
        // Counts helper groups of any age holding the caller's application.
        var others = _store.List();
        if (others.Count(x => x.Status == StatusHelper && x.Applications.ContainsKey(self)) >= HelperApplyLimit)
        {
            return ErrApplyLimit;
        }
        if (g.Members.Count >= MemberLimit)
        {
            return ErrHelperLimit;
        }
        if (g.Applications.Count >= GroupApplicationLimit)
        {
            return ErrAcceptLimit;
        }
        // Auto-agree admits at once instead of queueing; a failed save is reported as ErrJoined.
        if (g.AutoAgreeHelperApply)
        {
            return await AdmitAsync(g, self) ? 0 : ErrJoined;
        }
        var applicant = new AdventureGroupStore.Applicant { RoleId = self, Name = s.Role.Name, Time = Now };
        g.Applications[self] = applicant;
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastApplicantAsync(g, applicant, true);
        return 0;
    }

    /// <summary>Applications, acceptance and leaving, the owner's changes, the invitation, the nickname,
    /// recruiting and level rewards. Op 34009.</summary>
    public async Task NormalOpeAsync(GameSession s, Romsg.NormalAdventureGroupOpeReq req)
    {
        // A missing payload is treated as empty; the reply echoes a copy that the handlers below
        // may fill in.
        var data = req.Opedata ?? new Romsg.NormalOpeData();
        var resp = new Romsg.NormalAdventureGroupOpeRes { Tp = req.Tp, Opedata = data.Clone() };
        int code;
        switch (req.Tp)
        {
            case Romsg.OpeType.OpeApply:
                // A non-zero invite token turns an apply into accepting that invitation.
                code = data.InviteToken != 0 ? await AcceptInviteAsync(s, data, resp) : await ApplyAsync(s, data, resp);
                break;
            case Romsg.OpeType.OpeCancelApply:
                code = await CancelApplyAsync(s, data);
                break;
            case Romsg.OpeType.OpeAgreeApply:
                code = await AnswerApplicationAsync(s, data);
                break;
            case Romsg.OpeType.OpeLeave:
                code = await LeaveAsync(s);
                break;
            case Romsg.OpeType.OpeKick:
                code = await KickAsync(s, data.InvitedPlayerId);
                break;
            case Romsg.OpeType.OpeChangeOwner:
                code = await TransferAsync(s, data.InvitedPlayerId);
                break;
            case Romsg.OpeType.OpeInvite:
                code = await InviteAsync(s, data, resp);
                break;
            case Romsg.OpeType.OpeEditNickName:
                code = await NicknameAsync(s, data.Nickname);
                break;
            case Romsg.OpeType.OpeChangeRecruit:
                code = await RecruitAsync(s, data.IsRecruit);
                break;
            case Romsg.OpeType.OpeTakenLevelUpReward:
                code = await ClaimLevelRewardAsync(s, data.LevelReward);
                break;
            default:
                code = 82;
                break;
        }
        resp.Result = code;
        await s.SendGameAsync(NormalOpe, resp);
    }

    private async Task<int> ApplyAsync(GameSession s, Romsg.NormalOpeData data, Romsg.NormalAdventureGroupOpeRes resp)
    {
        long self = s.Role!.Id;
        int remaining = 0;
        // Same punishment rule as the helper application.
        int punishment = !Open(s) ? 28 : Cooldown(s, out remaining);
        resp.PunishTime = punishment == ErrCooldown ? remaining : 0;
        if (punishment != 0)
        {
            return punishment;
        }
        var g = _store.Get(data.AdventureId);
        if (g is null || g.Status != StatusNormal)
        {
            return ErrNoGroup;
        }
        if (Own(s) is not null)
        {
            return ErrJoined;
        }
        if (g.Applications.ContainsKey(self))
        {
            return ErrApplied;
        }
        if (g.Members.Count >= MemberLimit)
        {
            return ErrFull;
        }
        // Counts normal groups holding the caller's application.
        if (_store.List().Count(x => x.Status == StatusNormal && x.Applications.ContainsKey(self)) >= NormalApplyLimit)
        {
            return ErrApplyLimit;
        }
        if (g.Applications.Count >= GroupApplicationLimit)
        {
            return ErrAcceptLimit;
        }
        if (g.AutoAgreeApply)
        {
            return await AdmitAsync(g, self) ? 0 : ErrJoined;
        }
        var applicant = new AdventureGroupStore.Applicant { RoleId = self, Name = s.Role.Name, Time = Now };
        g.Applications[self] = applicant;
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastApplicantAsync(g, applicant, true);
        return 0;
    }

    private async Task<int> CancelApplyAsync(GameSession s, Romsg.NormalOpeData data)
    {
        var g = _store.Get(data.AdventureId);
        // A missing group and a missing application both give ErrNoApplication.
        if (g is null || !g.Applications.Remove(s.Role!.Id, out var applicant))
        {
            return ErrNoApplication;
        }
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastApplicantAsync(g, applicant, false);
        return 0;
    }

    private async Task<int> AnswerApplicationAsync(GameSession s, Romsg.NormalOpeData data)
    {
        var g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        if (g.Owner != s.Role!.Id)
        {
            return ErrPermission;
        }
        long target = data.InvitedPlayerId;
        if (!g.Applications.TryGetValue(target, out var applicant))
        {
            return ErrNoApplication;
        }
        // Admits only on agree when the target is in no group and there is room; every other case
        // drops the application.
        if (data.IsAgree && _store.ForRole(target) is null && g.Members.Count < MemberLimit)
        {
            return await AdmitAsync(g, target) ? 0 : ErrInGroup;
        }
        g.Applications.Remove(target);
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastApplicantAsync(g, applicant, false);
        // A reject reports 0; an agree that could not be honoured reports ErrFull for a full group
        // and ErrInGroup otherwise.
        return !data.IsAgree ? 0 : g.Members.Count >= MemberLimit ? ErrFull : ErrInGroup;
    }

    private async Task<int> LeaveAsync(GameSession s)
    {
        var g = Own(s);
        long self = s.Role!.Id;
        if (g is null)
        {
            return ErrNotInGroup;
        }
        // An owner with other members must hand the group over first; a sole member's leave
        // disbands the group.
        if (g.Owner == self && g.Members.Count > 1)
        {
            return ErrPermission;               // the owner names a successor first
        }
        bool left = g.Members.Count == 1 ? await DisbandAsync(g) : await RemoveAsync(g, self, false, self);
        if (!left)
        {
            return 24;
        }
        // The leave cooldown applies only to normal groups: the default 1800 makes the role wait
        // half an hour before applying again.
        if (g.Status == StatusNormal)
        {
            var pointer = Personal(s).Clone();
            pointer.LockApplyTime = (int)(Now + LeavePunishSeconds);
            await SavePersonalAsync(s, pointer);
            // Sent after the personal save so the client sees the new LockApplyTime.
            await SyncRelationAsync(s, null);
        }
        return 0;
    }

    private async Task<int> KickAsync(GameSession s, long target)
    {
        var g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        // Owner only, and the owner cannot be the target.
        if (g.Owner != s.Role!.Id || target == g.Owner)
        {
            return ErrPermission;
        }
        if (!g.Members.ContainsKey(target))
        {
            return 82;
        }
        return await RemoveAsync(g, target, true, s.Role.Id) ? 0 : 24;
    }

    private async Task<int> TransferAsync(GameSession s, long target)
    {
        var g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        // Only the owner of a normal group may hand it to another member.
        if (g.Owner != s.Role!.Id || target == g.Owner || g.Status != StatusNormal)
        {
            return ErrPermission;
        }
        if (!g.Members.ContainsKey(target))
        {
            return 82;
        }
        // A ChangeOwnerTime of 0 means no earlier handover; otherwise, with the default 86400, a
        // handover at time T allows the next one only after T + 86400.
        if (g.ChangeOwnerTime != 0 && g.ChangeOwnerTime + ChangeOwnerCooldown > Now)
        {
            return ErrOwnerCooldown;
        }
        g.Owner = target;
        g.ChangeOwnerTime = Now;
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastBaseAsync(g);
        // Every online member gets the full record and a relation, since both carry the owner.
        foreach (var member in OnlineMembers(g))
        {
            await SendFullAsync(member, g);
            await SyncRelationAsync(member, g);
        }
        return 0;
    }

    private async Task<int> InviteAsync(GameSession s, Romsg.NormalOpeData data, Romsg.NormalAdventureGroupOpeRes resp)
    {
        var g = Own(s);
        long target = data.InvitedPlayerId;
        long self = s.Role!.Id;
        if (g is null || g.Status != StatusNormal)
        {
            return ErrNotInGroup;
        }
        // Self and unknown roles give 82; only friends may be invited.
        if (target == self || _roles.Get(target) is null)
        {
            return 82;
        }
        if (!await _friends.AreFriendsAsync(self, target))
        {
            return ErrFriendsOnly;
        }
        if (_store.ForRole(target) is not null)
        {
            return ErrInGroup;
        }
        if (g.Members.Count >= MemberLimit)
        {
            return ErrFull;
        }
        // The invitation lives only in memory for InviteLife; the token goes back to the caller in
        // the reply, and nothing is sent to the invitee here.
        long token = NewToken();
        _invites[token] = (g.Id, self, target, Now + (long)InviteLife.TotalSeconds);
        resp.Opedata.InvitedPlayerId = target;
        resp.Opedata.InviteToken = token;
        resp.Opedata.Inviter = self;
        return 0;
    }

    private async Task<int> AcceptInviteAsync(GameSession s, Romsg.NormalOpeData data, Romsg.NormalAdventureGroupOpeRes resp)
    {
        long self = s.Role!.Id;
        // The token must exist and name the caller as invitee and the stated inviter.
        if (!_invites.TryGetValue(data.InviteToken, out var invite) || invite.Invitee != self || invite.Inviter != data.Inviter)
        {
            return ErrNoInvite;
        }
        // An expired invitation is removed on first use.
        if (invite.Death < Now)
        {
            _invites.Remove(data.InviteToken);
            return ErrInviteExpired;
        }
        int remaining = 0;
        int punishment = !Open(s) ? 28 : Cooldown(s, out remaining);
        resp.PunishTime = punishment == ErrCooldown ? remaining : 0;
        if (punishment != 0)
        {
            return punishment;              // the invitation stays for a later attempt
        }
        var g = _store.Get(invite.Group);
        if (g is null || g.Status != StatusNormal)
        {
            return ErrNoGroup;
        }
        if (Own(s) is not null)
        {
            return ErrJoined;
        }
        if (g.Members.Count >= MemberLimit)
        {
            return ErrFull;
        }
        // The token is spent before admission, so it cannot be reused even if the save fails.
        _invites.Remove(data.InviteToken);
        resp.Opedata.AdventureId = g.Id;
        return await AdmitAsync(g, self) ? 0 : ErrJoined;
    }

    private async Task<int> NicknameAsync(GameSession s, string nickname)
    {
        var g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        // Up to 4 text elements by default; an empty nickname is accepted.
        var (_, max) = Range("AdventureGroupNickNameLength", 0, 4);
        if (TextLength(nickname) > max)
        {
            return 82;
        }
        if (Banned(nickname))
        {
            return ErrBanned;
        }
        var member = g.Members[s.Role!.Id];
        member.Nickname = nickname;
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastMemberAsync(g, member, Romsg.ChangeType.ChangePlayerChange, s.Role.Id);
        return 0;
    }

    private async Task<int> RecruitAsync(GameSession s, bool recruit)
    {
        var g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        if (g.Owner != s.Role!.Id || g.Status != StatusNormal)
        {
            return ErrPermission;
        }
        // Stores the start time when turned on and 0 when off.
        g.RecruitTime = recruit ? Now : 0;
        if (!await SaveAsync(g))
        {
            return 24;
        }
        await BroadcastBaseAsync(g);
        return 0;
    }

    /// <summary>Title, notice, cover, tags and the three switches, for the owner. Op 34007.</summary>
    public async Task EditAsync(GameSession s, Romsg.AdventureGroupEditReq req)
    {
        var g = Own(s);
        var data = req.Data ?? new Romsg.editData();
        // Only the owner may edit, in any status.
        int code = g is null ? ErrNotInGroup : g.Owner != s.Role!.Id ? ErrPermission : 0;
        string renamed = "";
        if (code == 0)
        {
            switch (req.Tp)
            {
                case Romsg.EditType.EditName:
                    // An unchanged name passes without checks; a new one is checked against other
                    // groups' names.
                    code = data.Name == g!.Name ? 0 : CheckName(data.Name, g.Id);
                    if (code == 0 && data.Name != g!.Name)
                    {
                        renamed = data.Name;
                        g.Name = data.Name;
                    }
                    break;
                case Romsg.EditType.EditAnnounce:
                    code = CheckAnnounce(data.Announce);
                    if (code == 0)
                    {
                        g!.Announce = data.Announce;
                    }
                    break;
                case Romsg.EditType.EditBackground:
                    // The card must be a default card or one in the group's catalogue; otherwise
                    // 82.
                    code = CardUnlocked(g!, data.Background) ? 0 : 82;
                    if (code == 0)
                    {
                        g!.Background = data.Background;
                    }
                    break;
                case Romsg.EditType.EditLabel:
                    code = CheckLabels(data.Label.ToArray());
                    if (code == 0)
                    {
                        g!.Labels = data.Label.ToList();
                    }
                    break;
                // The three switches are stored without checks.
                case Romsg.EditType.EditAutoAcceptApply:
                    g!.AutoAgreeApply = data.AutoAcceptApply;
                    break;
                case Romsg.EditType.EditAutoCreateHelper:
                    g!.AutoAgreeHelperApply = data.AutoCreateHelper;
                    break;
                case Romsg.EditType.EditCanSeeAnnounce:
                    g!.CanSeeMemberAnnounce = data.CanSeeAnnounce;
                    break;
                default:
                    code = 82;
                    break;
            }
        }
        if (code == 0)
        {
            // A rename is written into the commemoration only for a normal group.
            if (renamed.Length > 0 && g!.Status == StatusNormal)
            {
                AddEvent(g, Romsg.AdventureGroupEventType.EventTypeRename, s.Role!.Id, 0, renamed);
            }
            if (!await SaveAsync(g!))
            {
                // A failed save after a rename is reported as a taken name; any other failed edit
                // as 24.
                code = renamed.Length > 0 ? ErrNameTaken : 24;
            }
        }
        var resp = new Romsg.AdventureGroupEditRes { Result = code, Tp = (int)req.Tp };
        // The reply carries the values on the current record whatever the result.
        var current = Own(s);
        if (current is not null)
        {
            resp.Data = new Romsg.editData
            {
                Name = current.Name, Announce = current.Announce, Background = current.Background,
                AutoAcceptApply = current.AutoAgreeApply, AutoCreateHelper = current.AutoAgreeHelperApply,
                CanSeeAnnounce = current.CanSeeMemberAnnounce, Label = { current.Labels },
            };
        }
        await s.SendGameAsync(Edit, resp);
        if (code == 0 && current is not null)
        {
            await BroadcastBaseAsync(current);
        }
    }

    // --- convene ---------------------------------------------------------------------------------

    /// <summary>Whether the caller's dungeon or map row allows the feature: index 0 to start a rally,
    /// index 1 to answer one (_kAdventureGroupWhitelist).</summary>
    private bool Whitelisted(GameSession s, int index)
    {
        // Inside an instance the dungeon row is used, falling back to the map row; outside, the
        // map row. A list [1, 0] allows starting a rally but not answering one.
        var row = (s.InstanceId == 0 ? null : _data.Row("DungeonConfig", s.SceneEntry)) ?? _data.Row("MapConfig", s.SceneEntry);
        return row is { } r && r.TryGetProperty("_kAdventureGroupWhitelist", out var list)
            && list.ValueKind == JsonValueKind.Array && list.GetArrayLength() > index
            && GameData.Number(list[index]) == 1;
    }

    /// <summary>Op 34017: the gather point opens in every member of the caller's group.</summary>
    public async Task ConveneAsync(GameSession s)
    {
        var g = Own(s);
        long self = s.Role!.Id;
        int code = g is null || g.Status != StatusNormal ? ErrNotInGroup : 0;
        if (code == 0)
        {
            // Rolled first so a new day's uses are free again.
            Roll(g!);
            // The daily cap is the level row's convene count, or 3 when the row is missing or
            // shows 0.
            int cap = Levels().TryGetValue(g!.Level, out var level) && level.Convene > 0 ? level.Convene : 3;
            // Checks run in order: uses left, the AdventureGroupConveneCD cooldown (default 10
            // seconds) since the last rally, the start whitelist, then the battle bit.
            code = g.ConveneUseTime >= cap ? ErrNoRally
                : g.LastConveneTime + Number("AdventureGroupConveneCD", 10) > Now ? ErrRallyCooldown
                : !Whitelisted(s, 0) ? ErrRallyStartArea
                : (s.StatusBits & 32768) != 0 ? ErrRallyBattle
                : 0;
        }
        if (code == 0)
        {
            g!.ConveneUseTime++;
            g.LastConveneTime = Now;
            if (!await SaveAsync(g))
            {
                code = 24;
            }
        }
        await s.SendGameAsync(Convene, new Romsg.AdventureGroupConveneRes { Result = code, UseConveneTimes = g?.ConveneUseTime ?? 0 });
        if (code != 0)
        {
            return;
        }
        long token = NewToken();
        // The site is the caller's position and facing now; the rally expires after
        // AdventureGroupConveneTime, default 30 seconds.
        _rallies[token] = (g!.Id, self, s.SceneEntry, new MapPoint(s.Position.X, s.Position.Y, s.Position.Z, s.Face),
            Now + Number("AdventureGroupConveneTime", 30));
        await BroadcastBaseAsync(g);
        // The caller is not notified of their own rally.
        foreach (var m in OnlineMembers(g).Where(m => m.Role!.Id != self))
        {
            await m.SendGameAsync(ConveneNotify, new Romsg.AdventureGroupConveneNtf { PlayerId = self, Token = token });
        }
    }

    /// <summary>Op 34019: yes teleports to the owner's point; no only answers.</summary>
    public async Task ConfirmConveneAsync(GameSession s, Romsg.AdventureGroupConfirmConveneReq req)
    {
        var g = Own(s);
        // The token must name a rally of the caller's own group.
        if (!_rallies.TryGetValue(req.Token, out var rally) || g is null || rally.Group != g.Id)
        {
            await s.SendGameAsync(ConfirmConvene, new Romsg.AdventureGroupConfirmConveneRes { Result = ErrNoInvite });
            return;
        }
        if (rally.Death < Now)
        {
            await s.SendGameAsync(ConfirmConvene, new Romsg.AdventureGroupConfirmConveneRes { Result = ErrInviteExpired });
            return;
        }
        int code = 0;
        if (req.IsAgree)
        {
            // An answer of yes needs no battle bit, the open world outside any instance and not
            // loading, and the answer whitelist; the convener answering their own rally gets 82.
            code = (s.StatusBits & 32768) != 0 ? ErrRallyBattle
                : s.SceneLoading || s.InstanceId != 0 || !Whitelisted(s, 1) ? ErrRallyAcceptArea : rally.Owner == s.Role!.Id ? 82 : 0;
        }
        await s.SendGameAsync(ConfirmConvene, new Romsg.AdventureGroupConfirmConveneRes { Result = code });
        if (code != 0 || !req.IsAgree)
        {
            return;
        }
        // Same scene: straight move. Another scene: a scene switch to the rally site.
        if (rally.Scene == s.SceneEntry)
        {
            await _scene.TeleportInMapAsync(s, rally.Site);
        }
        else
        {
            await _scene.EnterSceneAsync(s, rally.Scene, rally.Site);
        }
    }

    // --- ticks -----------------------------------------------------------------------------------

    public void Tick(GameTime time)
    {
        // Runs the sweep at most once every 60 seconds.
        long now = Now;
        if (now - _lastMaintenance < 60)
        {
            return;
        }
        _lastMaintenance = now;
        // Iterates a copy so entries can be removed from the dictionary during the loop.
        foreach (var (token, invite) in _invites.ToArray())
        {
            if (invite.Death < now)
            {
                _invites.Remove(token);             // nothing came back: just gone
            }
        }
        foreach (var (token, rally) in _rallies.ToArray())
        {
            if (rally.Death < now)
            {
                _rallies.Remove(token);
            }
        }
        foreach (var (id, ritual) in _rituals.ToArray())
        {
            // Founded rituals (step 3) are left for the scheduled cleanup in FoundAsync.
            if (ritual.Room.Closed && ritual.Step < 3)
            {
                _rituals.Remove(id);            // everyone left before they built: nothing to keep
            }
        }
        // Expired helper groups without a running ritual are disbanded.
        _loop.PostLegacy(ExpireSupportGroupsAsync, nameof(Tick));
    }

    private async Task ExpireSupportGroupsAsync()
    {
        // Only helper status is swept; groups waiting for a ritual (StatusTemp) are not disbanded
        // here.
        foreach (var g in _store.List().Where(g => g.Status == StatusHelper && !HelperLive(g) && RitualOf(g.Id) is null))
        {
            await DisbandAsync(g);
        }
    }

    // --- GM test aid -----------------------------------------------------------------------------

    private async Task GmAsync(GameSession s, string[] args)
    {
        // With no argument the command shows the caller's group info.
        string sub = args.Length > 0 ? args[0].ToLowerInvariant() : "info";
        long self = s.Role!.Id;
        string reply;
        switch (sub)
        {
            // Founds a normal group at once with CreateType 2 and the first sapling, skipping the
            // name and party checks.
            case "create" when args.Length > 1:
                string name = string.Join(' ', args.Skip(1));
                if (Own(s) is not null)
                {
                    reply = "Already in an adventure group.";
                }
                else if (_store.NameExists(name))
                {
                    reply = "Name taken.";
                }
                else
                {
                    var g = new AdventureGroupStore.State
                        { Name = name, Status = StatusNormal, CreateType = 2, CreateTime = Now, Owner = self, Level = 1,
                          SaplingId = SaplingNpcs[0], DayResetTime = DayStart, WeekResetTime = WeekStart };
                    g.Members[self] = NewMember(self);
                    AddEvent(g, Romsg.AdventureGroupEventType.EventTypeCreate, self, 0, name);
                    bool created = await SaveAsync(g);
                    if (!created)
                    {
                        reply = "Create failed (name or membership conflict).";
                        break;
                    }
                    await SendFullAsync(s, g, true);
                    await SyncRelationAsync(s, g);
                    await RefreshGroupQuestsAsync(s);
                    reply = $"Adventure group {g.Id} '{name}' founded (normal, sapling {g.SaplingId}).";
                    break;
                }
                break;

            // Adds a role by name through AdmitAsync, subject only to the group check and the
            // member limit.
            case "add" when args.Length > 1 && Own(s) is { } add:
                var target = await _roles.FindByNameAsync(string.Join(' ', args.Skip(1)));
                if (target is null)
                {
                    reply = "No such role.";
                }
                else if (_store.ForRole(target.Id) is not null)
                {
                    reply = "That role is already in a group.";
                }
                else if (add.Members.Count >= MemberLimit)
                {
                    reply = "Group full.";
                }
                else
                {
                    bool added = await AdmitAsync(add, target.Id);
                    reply = added ? target.Name + " joined " + add.Name + "." : "Add failed.";
                }
                break;

            case "exp" when args.Length > 1 && long.TryParse(args[1], out long exp):
                if (Own(s) is not { } money || money.Status != StatusNormal)
                {
                    reply = "Not in a normal adventure group.";
                    break;
                }
                // The week's allowance is cleared and saved first so the first chunk is not
                // capped.
                money.WeekMoney = 0;
                money.WeekResetTime = WeekStart;
                if (!await SaveAsync(money))
                {
                    reply = "Save failed.";
                    break;
                }
                long gained = 0, left = exp;
                // Adds in chunks of WeeklyExpLimit, clearing WeekMoney between chunks so the cap
                // never stops the total: 2500 with limit 1000 goes in as 1000, 1000 and 500.
                while (left > 0)
                {
                    long step = Math.Min(left, WeeklyExpLimit);
                    long g = await AddExpAsync(self, step);
                    if (g <= 0)
                    {
                        break;
                    }
                    gained += g;
                    left -= step;
                    if (left > 0 && _store.ForRole(self) is { } group)
                    {
                        group.WeekMoney = 0;
                        await SaveAsync(group);
                    }
                }
                var after = Own(s)!;
                reply = $"+{gained} group EXP: {after.Money}, level {after.Level}.";
                break;

            case "water" when Own(s) is { } water:
                // Only the stored count is zeroed; WaterDay is left as it is.
                water.Members[self].WateringCount = 0;
                bool saved = await SaveAsync(water);
                reply = saved ? "Today's watering reset." : "Save failed.";
                if (water.Members.TryGetValue(self, out var mine))
                {
                    await BroadcastMemberAsync(water, mine, Romsg.ChangeType.ChangePlayerChange);
                }
                break;

            case "disband" when Own(s) is { } gone:
                reply = await DisbandAsync(gone) ? "Disbanded." : "Disband failed.";
                break;

            // The default case also shows the ritual step, or a dash when no ritual is open.
            default:
                var info = Own(s);
                reply = info is null ? "Not in an adventure group."
                    : $"{info.Id} '{info.Name}' status {info.Status} level {info.Level} exp {info.Money} (week {info.WeekMoney}) members {info.Members.Count} "
                      + $"sapling {info.SaplingId} watered {info.SaplingWatering} ritual step {RitualOf(info.Id)?.Step.ToString() ?? "-"}";
                break;
        }
        await GmCommands.ReplyAsync(s, reply);
    }

    // --- background cards ------------------------------------------------------------------------

    /// AwardItem's action code for the group-background item.
    internal const int UnlockBackgroundAction = 118;
    /// AdventureGroupContentType.NoNewBackend: every card of the item is already unlocked.
    internal const int ErrCardUnlocked = 10247;

    /// <summary>Consumes the item into the group's card catalogue. A failed commit restores the group's
    /// cards, events and update time.</summary>
    private async Task<int> UseBackgroundItemAsync(ItemActionUse use)
    {
        var s = use.Session;
        // Exactly one item per use; anything else gives 82.
        if (use.Count != 1)
        {
            return 82;
        }
        if (Own(s) is not { } g || !Normal(g))
        {
            return ErrNotInGroup;
        }
        // The card id is the second number of each effect; an effect with fewer than two numbers
        // yields 0. Duplicates are removed.
        var cards = use.Effects.Select(e => e.Length > 1 ? (int)e[1] : 0).Distinct().ToList();
        if (cards.Any(card => _data.Row("AdventureGroupCardConfig", card) is null))
        {
            return 151;                                     // GENERAL_TABLE_MAP_NOT_FOUND
        }
        // Refused when every card is already available to the group.
        if (cards.All(card => CardUnlocked(g, card)))
        {
            return ErrCardUnlocked;
        }
        // Cards, events and update time are copied so the finally block can restore them.
        var backgrounds = g.AvailableBackgrounds.ToList();
        var events = g.Events.ToList();
        long updated = g.LastUpdateTime;
        foreach (int card in cards.Where(card => !CardUnlocked(g, card)))
        {
            g.AvailableBackgrounds.Add(card);
        }
        AddEvent(g, Romsg.AdventureGroupEventType.EventTypeUnlockBg, s.Role!.Id);
        g.LastUpdateTime = Now;
        bool done = false;
        try
        {
            // Consuming the item and saving the group go through one shared commit.
            done = await _character.CommitSharedItemActionAsync(use, "item-action/advguild-background",
                tx => _store.EnlistSave(g, tx), committed: null);
        }
        finally
        {
            // Runs on a false result and on an exception alike, putting back the copies taken
            // above.
            if (!done)
            {
                g.AvailableBackgrounds = backgrounds;
                g.Events.Clear();
                g.Events.AddRange(events);
                g.LastUpdateTime = updated;
            }
        }
        if (!done)
        {
            return 154;                                     // COMMAND_PROCESSING
        }
        await BroadcastBaseAsync(g);
        foreach (var member in OnlineMembers(g))
        {
            await SyncRelationAsync(member, g);
        }
        return 0;
    }

    /// <summary>
    /// Never 0, so a request carrying token 0 never matches an invitation or rally.
    /// </summary>
    private static long NewToken() => Random.Shared.NextInt64(1, long.MaxValue);

    private int Cooldown(GameSession s, out int remaining)
    {
        // Seconds until LockApplyTime; a time in the past gives 0 and no cooldown.
        remaining = (int)Math.Max(0, Personal(s).LockApplyTime - Now);
        return remaining > 0 ? ErrCooldown : 0;
    }

    /// <summary>
    /// The name comes from the online session, then the role store, else an empty string.
    /// </summary>
    private AdventureGroupStore.Member NewMember(long roleId)
        => new()
        {
            RoleId = roleId,
            Name = Online(roleId)?.Role?.Name ?? _roles.Get(roleId)?.Name ?? "",
            EnterTime = Now,
        };

    /// <summary>One group per character. Pending applications elsewhere are withdrawn so a player cannot
    /// sit on every group at once and be accepted by another later.</summary>
    private async Task WithdrawApplicationsAsync(long roleId, long exceptGroup)
    {
        // Each other group holding the role's application drops it; a group whose save conflicts
        // keeps it.
        foreach (var other in _store.List().Where(x => x.Id != exceptGroup && x.Applications.ContainsKey(roleId)))
        {
            var application = other.Applications[roleId];
            other.Applications.Remove(roleId);
            if (await SaveAsync(other))
            {
                await BroadcastApplicantAsync(other, application, false);
            }
        }
    }

    private async Task<bool> AdmitAsync(AdventureGroupStore.State g, long roleId)
    {
        // No capacity or membership check happens here; every caller checks before admitting.
        var member = NewMember(roleId);
        g.Members[roleId] = member;
        var applicant = g.Applications.GetValueOrDefault(roleId);
        g.Applications.Remove(roleId);
        // Only a normal group records joins in its commemoration.
        if (g.Status == StatusNormal)
        {
            AddEvent(g, Romsg.AdventureGroupEventType.EventTypeJoin, roleId);
        }
        if (!await SaveAsync(g))
        {
            return false;
        }
        if (applicant is not null)
        {
            await BroadcastApplicantAsync(g, applicant, false);
        }
        // The joiner is excluded; they get the full record below instead.
        await BroadcastMemberAsync(g, member, Romsg.ChangeType.ChangeMemberAdd, roleId);

        var joined = Online(roleId);
        if (joined is not null)
        {
            await SendFullAsync(joined, g, true);
            await SyncRelationAsync(joined, g);
            await RefreshGroupQuestsAsync(joined);
        }
        // Runs after the join is committed, clearing the joiner's applications everywhere else.
        await WithdrawApplicationsAsync(roleId, g.Id);
        return true;
    }

    private async Task<bool> RemoveAsync(AdventureGroupStore.State g, long roleId, bool kicked, long actor)
    {
        // A role that is not a member gives false without saving.
        if (!g.Members.Remove(roleId, out var member))
        {
            return false;
        }
        if (g.Status == StatusNormal)
        {
            AddEvent(g, kicked ? Romsg.AdventureGroupEventType.EventTypeKick : Romsg.AdventureGroupEventType.EventTypeLeave,
                roleId, kicked ? actor : 0, member.Name);
        }
        if (!await SaveAsync(g))
        {
            return false;
        }
        // Sent after removal, so the departing role is not among the recipients.
        await BroadcastMemberAsync(g, member, Romsg.ChangeType.ChangeMemberDel);

        var former = Online(roleId);
        if (former is not null)
        {
            await SendClearAsync(former);
            await SyncRelationAsync(former, null);
        }
        return true;
    }

    private async Task<bool> DisbandAsync(AdventureGroupStore.State g)
    {
        // The record is deleted first; only on success are the ritual entry dropped and online
        // members cleared.
        bool deleted = await DeleteAsync(g);
        if (!deleted)
        {
            return false;
        }
        AbortRitual(g.Id);
        foreach (var s in OnlineMembers(g))
        {
            await SendClearAsync(s);
            await SyncRelationAsync(s, null);
        }
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "Adventure group {Id} {Name} disbanded", g.Id, g.Name);
        return true;
    }

    /// <summary>Op 34000: founds a helper group by recruitment, or — for a team at the NPC — a group
    /// that waits for its ritual. A member's leave cooldown refuses the founding.</summary>
    public async Task CreateAsync(GameSession s, Romsg.CreateAdventureGroupReq req)
    {
        var resp = new Romsg.CreateAdventureGroupRes { Req = req.Clone() };
        int remaining = 0;
        int punishment = !Open(s) ? 28 : Cooldown(s, out remaining);
        resp.PunishTime = punishment == ErrCooldown ? remaining : 0;

        long self = s.Role!.Id;
        var labels = req.Label.ToList();
        bool npc = req.CreateType == Romsg.AdventureGroupCreateType.CreateTypeNpc;
        // A punishment code carries straight into the result and skips all later checks.
        int code = punishment;
        if (code == 0 && Own(s) is not null)
        {
            code = ErrJoined;
        }
        // Only recruitment and NPC founding are accepted; any other type gives 82.
        if (code == 0 && req.CreateType is not (Romsg.AdventureGroupCreateType.CreateTypeRecruit or Romsg.AdventureGroupCreateType.CreateTypeNpc))
        {
            code = 82;
        }
        if (code == 0)
        {
            code = CheckName(req.Name);
        }
        if (code == 0)
        {
            code = CheckAnnounce(req.Announce);
        }
        if (code == 0)
        {
            code = CheckLabels(labels);
        }
        // A background of 0 means card 1, and the card must be a default card.
        int background = req.Background == 0 ? 1 : req.Background;
        if (code == 0 && !DefaultCard(background))
        {
            code = 82;
        }
        // Founding is refused once the store holds AdventureGroupMaxCreateLimit groups (default
        // 100000).
        if (code == 0 && _store.List().Count >= Number("AdventureGroupMaxCreateLimit", 100000))
        {
            code = ErrMaxGroups;
        }
        // NPC founding needs the party rule with no group; the team joins the record later, when
        // the ritual is entered.
        if (code == 0 && npc)
        {
            code = PartyCheck(s, null);
        }
        if (code == 0)
        {
            // NPC founding starts as StatusTemp, recruitment as StatusHelper, with day and week
            // counters set to the current periods.
            var g = new AdventureGroupStore.State
            {
                Name = req.Name, Announce = req.Announce, Labels = labels, Background = background,
                Status = npc ? StatusTemp : StatusHelper, CreateType = npc ? (int)Romsg.AdventureGroupCreateType.CreateTypeNpc : (int)Romsg.AdventureGroupCreateType.CreateTypeRecruit,
                CreateTime = Now, Owner = self,
                AutoAgreeHelperApply = req.AutoAgreeHelperApply,
                DayResetTime = DayStart, WeekResetTime = WeekStart,
            };
            g.Members[self] = NewMember(self);
            bool saved = await SaveAsync(g);
            if (!saved)
            {
                // A failed save is reported as a taken name when another group now holds it,
                // otherwise as ErrJoined.
                code = _store.NameExists(req.Name) ? ErrNameTaken : ErrJoined;
            }
            else
            {
                // On success the reply goes out first with Result left at 0, then the record and
                // relation, then applications elsewhere are withdrawn.
                await s.SendGameAsync(Create, resp);
                await SendFullAsync(s, g, true);
                await SyncRelationAsync(s, g);
                await WithdrawApplicationsAsync(self, g.Id);
                Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "{Name} creates adventure group {Id} {Group} ({Type})", s.Role.Name, g.Id, g.Name, npc ? "mentor" : "recruit");
                return;
            }
        }
        resp.Result = code;
        await s.SendGameAsync(Create, resp);
    }

    /// <summary>The owner's close-out: a normal group only while the owner is alone in it.</summary>
    public async Task DeleteAsync(GameSession s)
    {
        var g = Own(s);
        // A normal group may be deleted only while the owner is its sole member; a helper or
        // pending group is deleted with its members.
        int code = g is null ? ErrNotInGroup : g.Owner != s.Role!.Id ? ErrPermission
            : (g.Status == StatusNormal && g.Members.Count > 1) ? ErrPermission : 0;
        if (code == 0 && !await DisbandAsync(g!))
        {
            code = 24;
        }
        await s.SendGameAsync(Delete, new Romsg.DeleteAdventureGroupRes { Result = code });
    }
}
