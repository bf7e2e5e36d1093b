/*
 * Keeps each role's personal homepage record (DBPersonalInfo) on the session and pushes a built
 * view of it to the client under the Sync id. LoginAsync loads the record from RoleStore and
 * shapes it to three plans. The appearance, current-plan, plan-name and upvote handlers each take
 * the character lock, run Gate and then their own checks, and commit a cloned record in a
 * role-store transaction whose callback swaps it into the session. They then reply with a Result
 * code and re-sync on success. Decoration items add stored unlocks, and the gift helpers credit
 * popularity and affection with a weekly counter that resets at Monday 05:00 local.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>cd13a/personal — homepage plans, card images, performance, showcase, upvotes.</summary>
public sealed class PersonalService {
    // Reads (cd13a/personal_sync 0x1398, notify) and mutations.
    public const uint Sync = 0x1398;
    /// <summary>
    /// Each reply is sent back under the same id as its request.
    /// </summary>
    public const uint UpdateAppearance = 0x14279, Upvote = 0x1427A,
        UpdateCurPlan = 0x1427F, UpdatePlanName = 0x14280;

    // cd13a/personal response Result codes.
    public const int ErrConfig = 0xD17, ErrParameter = 0xD18, ErrFunction = 0xD1A,
        ErrLocked = 0xD1D, ErrStickers = 0xD1E, ErrUnlocked = 0xD1C, ErrUpvoted = 0xD1F,
        ErrUpvoteSelf = 0xD21, ErrUpvoteCooldown = 0xD22, ErrPreset = 0xD23,
        ErrSignLength = 0xD24, ErrSignSensitive = 0xD25, ErrNameLength = 0xD26, ErrNameSensitive = 0xD27;

    // FunctionConfig rows: PersonalHomepage; effect 108 votes, 109 affection.
    const int EffectPopularity = 108, EffectCharity = 109, Function = 63;
    // PersonalUnlockType: home theme, background, emoticon action.
    const int UnlockTheme = 4, UnlockBackground = 5, UnlockAction = 6;
    // PersonalHomepageImageType values.
    const int ImageTheme = 1, ImageBackground = 2, ImageMood = 3;
    // PersonalShowcaseFunction: card function id to UpdatePersonalRoleInfo.Type.
    const int ShowcaseCard = 1, ShowcasePage = 2, ShowcaseHonor = 3;
    /// <summary>
    /// Plan ids 1..Presets are the only valid ones; Shape creates them and Preset checks against
    /// the same bound.
    /// </summary>
    public const int Presets = 3;

    readonly GameData data;
    readonly RoleStore roles;
    readonly FunctionService functions;
    readonly CharacterService character;
    readonly Microsoft.Extensions.Options.IOptions<ServerOptions> options;
    readonly TimeProvider clock;

    /// <summary>
    /// Called in list order with the voter's session, only after a successful upvote has been
    /// replied to and re-synced.
    /// </summary>
    public List<Action<GameSession>> Upvoted { get; } = [];

    public PersonalService(GameData data, RoleStore roles, FunctionService functions,
        CharacterService character,
        Microsoft.Extensions.Options.IOptions<ServerOptions> options,
        TimeProvider clock) {
        this.data = data;
        this.roles = roles;
        this.functions = functions;
        this.character = character;
        this.options = options;
        this.clock = clock;
        // Progress changes re-run RefreshAsync, so condition-based unlocks reach the client
        // without a separate request.
        character.ProgressHandlers.Add(RefreshAsync);
        character.RegisterItemAction(UnlockDecorationAction, UseDecorationItemAsync, false, null);
    }

    public async Task LoginAsync(GameSession s) {
        byte[] stored = roles.LoadPersonal(s.Role.Id);
        // A missing or empty blob starts a fresh record; Shape runs before the record is stored on
        // the session, so later code can index PlanInfos[1..3] directly.
        DBPersonalInfo info = stored is { Length: > 0 } ? DBPersonalInfo.Parser.ParseFrom(stored) : new DBPersonalInfo();
        Shape(info);
        s.Personal = info;
        await SyncAsync(s);
    }

    public async Task SyncAsync(GameSession s) {
        if (s.Personal is null) return;
        DBPersonalInfo view = Build(s);
        // The placeholder entry sits under role id 0 with time 0, only in the clone; the real view
        // is sent right after it.
        if (!s.Synced.ContainsKey(Sync) && view.UpvoteTimes.Count == 0) {
            // Old clients require popularity before Result on an empty startup sync.
            DBPersonalInfo first = view.Clone();
            first.UpvoteTimes[0] = 0;
            await CharacterService.SyncAsync(s, Sync, first);
        }
        await CharacterService.SyncAsync(s, Sync, view);
    }
    // Full sync after login.
    public Task ReplayAsync(GameSession s) {
        // Dropping the Sync key makes the next SyncAsync count as a first sync again, so the
        // placeholder message can be resent.
        s.Synced.Remove(Sync);
        return SyncAsync(s);
    }
    // Unlock/presence state changes.
    private Task RefreshAsync(GameSession s) =>
        s.Personal is not null && s.Synced.ContainsKey(Sync) ? SyncAsync(s) : Task.CompletedTask;

    // Stored plans plus unlocks the rows grant right now.
    DBPersonalInfo Build(GameSession s) {
        // Works on a clone so config-granted unlocks never reach the stored record; a type with no
        // ids keeps whatever the stored record has.
        DBPersonalInfo info = s.Personal!.Clone();
        foreach ((int type, List<int> ids) in Unlocks(s)) {
            DBPersonalUnlockInfo unlock = new();
            foreach (int id in ids) unlock.UnlockMap[id] = true;
            if (unlock.UnlockMap.Count > 0) info.UnlockInfos[type] = unlock;
        }
        return info;
    }

    // Themes/backgrounds per ImageType, actions per PerformanceConfig, met through
    // their unlock condition.
    IEnumerable<(int Type, List<int> Ids)> Unlocks(GameSession s) {
        // Yields exactly three lists: themes, backgrounds and actions. An id counts when its row
        // condition is met or it has a stored item unlock, so stored grants stay in the view.
        IEnumerable<JsonElement> images = data.Table("PersonalHomepageImageConfig").Values;
        yield return (UnlockTheme, [..images.Where(r =>
            Data.GameData.Int(r, "_iImageType") == ImageTheme && (Unlocked(s, r) || ItemUnlocked(s, UnlockTheme, Id(r)))).Select(Id)]);
        yield return (UnlockBackground, [..images.Where(r =>
            Data.GameData.Int(r, "_iImageType") == ImageBackground && (Unlocked(s, r) || ItemUnlocked(s, UnlockBackground, Id(r)))).Select(Id)]);
        yield return (UnlockAction,
            [..data.Table("PersonalPerformanceConfig").Values.Where(r => Unlocked(s, r) || ItemUnlocked(s, UnlockAction, Id(r))).Select(Id)]);
    }

    /// <summary>
    /// Rows are keyed by their _iID column.
    /// </summary>
    static int Id(JsonElement row) => (int)Data.GameData.Int(row, "_iID");
    bool Unlocked(GameSession s, JsonElement row) {
        // A zero or negative condition never unlocks by condition, and neither does a session that
        // has no Progress yet.
        long condition = Data.GameData.Int(row, "_iUnlockCondition");
        return condition > 0 && s.Progress is not null && functions.ConditionMet(s, condition);
    }
    /// <summary>
    /// Rebuilds all three lists from the tables on every call; Validate calls it several times per
    /// request.
    /// </summary>
    bool IsUnlocked(GameSession s, int type, int id) =>
        Unlocks(s).Any(u => u.Type == type && u.Ids.Contains(id));

    // Three plans always exist, curplan selects the active one, none may be absent.
    void Shape(DBPersonalInfo info) {
        // Plans that are missing are filled with defaults and existing ones are kept, e.g. a
        // record holding only plan 2 gains plans 1 and 3.
        for (int i = 1; i <= Presets; i++)
            if (!info.PlanInfos.ContainsKey(i)) info.PlanInfos[i] = DefaultPlan();
        // A proto default of 0 becomes plan 1.
        if (info.CurPlanId is < 1 or > Presets) info.CurPlanId = 1;
    }
    // Personal card content: defaults plus showcases from the function switches.
    PersonalInfo DefaultPlan() {
        // Each id falls back to the literal when the PublicParamConfig key is absent or not
        // numeric.
        PersonalInfo plan = new() {
            ThemeId = (int)Param("PersonalDefaultTheme", 1001),
            BackgroundId = (int)Param("PersonalDefaultBackground", 2001),
            Mood = (int)Param("PersonalEmoEmpty", 3001),
        };
        // Function ids that ShowcaseOf does not map are skipped, and mapped duplicates collapse,
        // e.g. 6302 and 630332 both give ShowcasePage once.
        foreach (long id in ParamList("PersonalShowcaseDefault"))
            if (ShowcaseOf(id) is {} showcase && !plan.ShowcaseVisibleList.Contains(showcase))
                plan.ShowcaseVisibleList.Add(showcase);
        return plan;
    }

    // Small popup function ids -> UpdatePersonalRoleInfo.Type.
    static int? ShowcaseOf(long function) => function switch {
        6301 => ShowcaseCard,
        6302 or 630332 => ShowcasePage,
        6307 or 630331 => ShowcaseHonor,
        _ => null,
    };

    /// <summary>
    /// The fallback also applies when the stored element does not read as a number.
    /// </summary>
    double Param(string key, double fallback) =>
        data.Table("PublicParamConfig").TryGetValue(key, out JsonElement element) && GameData.Number(element) is {} value ? value : fallback;
    // PublicParamConfig array value (list ids).
    IEnumerable<long> ParamList(string key) =>
        data.Table("PublicParamConfig").TryGetValue(key, out JsonElement element) && element.ValueKind == JsonValueKind.Array
            ? element.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault()).Where(v => v > 0) : [];

    /// <summary>cd13a/game_map_player_characteristic — the current plan DBPersonalInfo.CurPlanId selects.</summary>
    public static PersonalInfo? Current(DBPersonalInfo? info) =>
        info is not null && info.PlanInfos.TryGetValue(info.CurPlanId, out PersonalInfo? plan) ? plan : null;
    /// <summary>Popup card content: current plan, or the defaults when none is stored.</summary>
    internal PersonalInfo PublicCard(DBPersonalInfo? info) => Current(info) ?? DefaultPlan();

    // cd13a/personal +4.2 0x14279 — edit one 1..3 plan's content. Unlocks against
    // their conditions; stickers against the item bag; ids against their configs.
    public async Task UpdateAppearanceAsync(GameSession s, UpdatePersonalAppearanceReq req) {
        using IDisposable? held = await CharacterService.Lock(s);
        // Checks run in a chain, so the first failing code sticks and later checks are skipped;
        // because Validate runs only after the null check, req.Info! cannot be null there.
        int result = Gate(s);
        if (result == 0 && !Preset(req.PlanId)) result = ErrPreset;
        if (result == 0 && req.Info is null) result = ErrParameter;
        if (result == 0) result = Validate(s, req.Info!);
        if (result == 0) {
            DBPersonalInfo next = s.Personal!.Clone();
            PersonalInfo info = req.Info!.Clone();
            info.PlanName = next.PlanInfos[req.PlanId].PlanName; // names have their own request
            // The whole plan is replaced by the client's copy, so any field the client leaves out
            // is reset in that plan.
            next.PlanInfos[req.PlanId] = info;
            await CommitAsync(s, next, "appearance");
        }
        // The reply echoes the request even on failure, and the state is re-synced only on
        // success.
        await s.SendGameAsync(UpdateAppearance, new UpdatePersonalAppearanceResp { Result = result, Req = req });
        if (result == 0) await SyncAsync(s);
    }

    // cd13a +4.2 0x1427f — switch the displayed plan.
    public async Task UpdateCurPlanAsync(GameSession s, UpdateCurPersonalPlanReq req) {
        using IDisposable? held = await CharacterService.Lock(s);
        int result = Gate(s);
        if (result == 0 && !Preset(req.PlanId)) result = ErrPreset;
        // Choosing the plan that is already current commits nothing but still returns success and
        // re-syncs.
        if (result == 0 && s.Personal!.CurPlanId != req.PlanId) {
            DBPersonalInfo next = s.Personal.Clone();
            next.CurPlanId = req.PlanId;
            await CommitAsync(s, next, "current");
        }
        await s.SendGameAsync(UpdateCurPlan, new UpdateCurPersonalPlanResp { Result = result, PlanId = req.PlanId });
        if (result == 0) await SyncAsync(s);
    }

    // cd13a +4.2 0x14280 — rename one 1..3 plan.
    public async Task UpdatePlanNameAsync(GameSession s, UpdatePersonalPlanNameReq req) {
        using IDisposable? held = await CharacterService.Lock(s);
        string name = req.PlanName ?? "";
        // Length counts text elements, so a character built from several code points counts once
        // against the limit (7 by default).
        int length = new StringInfo(name).LengthInTextElements;
        int result = Gate(s);
        if (result == 0 && !Preset(req.PlanId)) result = ErrPreset;
        // Names that are empty or only whitespace are rejected through Trim.
        if (result == 0 && (name.Trim().Length == 0 || length > Param("PersonalTemplateLimit", 7)))
            result = ErrNameLength;
        if (result == 0 && Sensitive(name)) result = ErrNameSensitive;
        // Indexing PlanInfos directly relies on Shape having created every preset; an unchanged
        // name skips the commit but still succeeds.
        if (result == 0 && s.Personal!.PlanInfos[req.PlanId].PlanName != name) {
            DBPersonalInfo next = s.Personal.Clone();
            next.PlanInfos[req.PlanId].PlanName = name;
            await CommitAsync(s, next, "name");
        }
        await s.SendGameAsync(UpdatePlanName, new UpdatePersonalPlanNameResp { Result = result, Req = req });
        if (result == 0) await SyncAsync(s);
    }

    // Item action id for DecorationUnlock items.
    internal const int UnlockDecorationAction = 620;

    /// <summary>A stored item-unlock id.</summary>
    static bool ItemUnlocked(GameSession s, int type, int id) =>
        (s.Personal?.UnlockInfos.TryGetValue(type, out DBPersonalUnlockInfo? unlock) ?? false)
        && unlock.UnlockMap.GetValueOrDefault(id);
    async Task<int> UseDecorationItemAsync(ItemActionUse use) {
        GameSession s = use.Session;
        // Returns the same code Gate uses when the session has no personal or progress state.
        if (s.Personal is null || s.Progress is null) return 0x1C;
        // In each effect array, index 1 is the unlock type and index 2 the id; a short array
        // yields 0, which fails the row lookup below.
        var grants = use.Effects.Select(e => (Type: e.Length > 1 ? (int)e[1] : 0, Id: e.Length > 2 ? (int)e[2] : 0)).ToList();
        foreach ((int type, int id) in grants) {
            // Theme and background ids must be image rows of the matching image type, and action
            // ids must be performance rows; any other type gives no row.
            JsonElement? row = type is UnlockTheme or UnlockBackground
                ? data.Row("PersonalHomepageImageConfig", id) is {} c && Data.GameData.Int(c, "_iImageType") == (type == UnlockTheme ? ImageTheme : ImageBackground) ? c : null
                : type == UnlockAction ? data.Row("PersonalPerformanceConfig", id) : null;
            // One bad grant rejects the whole item before anything is changed.
            if (row is null) return ErrConfig;
        }
        // This value equals ErrUnlocked; it applies only when every grant is already unlocked, by
        // condition or by item, and partly new grants apply in full.
        if (grants.All(p => IsUnlocked(s, p.Type, p.Id))) return 0xD1C;

        // Grants go into a clone and a missing per-type map is created on first use.
        DBPersonalInfo next = s.Personal.Clone();
        foreach ((int type, int id) in grants) {
            if (!next.UnlockInfos.TryGetValue(type, out DBPersonalUnlockInfo? unlock))
                next.UnlockInfos[type] = unlock = new();
            unlock.UnlockMap[id] = true;
        }
        // The blob is serialized before the commit, so the write carries exactly the record that
        // the callback puts on the session.
        byte[] saved = next.ToByteArray();
        bool committed = await character.CommitItemActionAsync(
            use, tx => tx.RoleBlob(s.Role.Id, "personal", saved), () => s.Personal = next,
            new { personal = grants.Select(p => new[] { p.Type, p.Id }).ToArray() }, "cd13a/character-item-action");
        // When the commit fails the handler returns 0x9A and does not sync.
        if (!committed) return 0x9A;
        await SyncAsync(s);
        return 0;
    }

    // cd13a/personal +4.2 0x1427a — record one upvote.
    public async Task UpvoteAsync(GameSession s, UpvotePersonalReq req) {
        using IDisposable? held = await CharacterService.Lock(s);
        long target = req.RoleId;
        // Vote times and cooldowns are milliseconds since the Unix epoch.
        long now = clock.GetUtcNow().ToUnixTimeMilliseconds();
        int result = Gate(s);
        if (result == 0 && target == s.Role.Id) result = ErrUpvoteSelf;
        // Missing and tombstoned targets fail alike.
        if (result == 0 && (target <= 0 || await roles.GetAsync(target) is null
            || (await roles.ReadRevisionVectorAsync(target)).Deleted)) result = ErrParameter;
        // This class never removes UpvoteTimes entries, so a second vote for the same target
        // always fails.
        if (result == 0 && s.Personal!.UpvoteTimes.ContainsKey(target)) result = ErrUpvoted;
        // The cooldown runs from the newest vote, e.g. a last vote at 5000 and now at 5600 is 600
        // < 1000 by default, which fails.
        if (result == 0 && s.Personal!.UpvoteTimes.Count > 0
            && now - s.Personal.UpvoteTimes.Values.Max() < Param("PersonalLikeCD", 1000)) result = ErrUpvoteCooldown;
        if (result == 0) {
            DBPersonalInfo next = s.Personal!.Clone();
            next.UpvoteTimes[target] = now;
            // Both records go in one transaction.
            RoleItemPlanBuilder transaction = roles.NewTransaction();
            // The target's vote list is read through the same transaction; a repeat entry for this
            // voter is overwritten with the new time.
            byte[] votes = roles.LoadPersonalUpvotes(target, transaction);
            PersonalUpvoteList list = votes is { Length: > 0 } ? PersonalUpvoteList.Parser.ParseFrom(votes) : new();
            list.Infos[s.Role.Id] = now;
            transaction.RoleBlob(s.Role.Id, "personal", next.ToByteArray());
            roles.SavePersonalUpvotes(target, list.ToByteArray(), transaction);
            // The session takes the new record only inside the commit callback.
            await roles.CommitAsync(transaction, "personal/upvote", _ => s.Personal = next);
        }
        await s.SendGameAsync(Upvote, new UpvotePersonalResp { Result = result, Req = req });
        if (result == 0) {
            await SyncAsync(s);
            // Listeners run after the client already has the updated view.
            foreach (Action<GameSession> counted in Upvoted) counted(s);
        }
    }

    /// <summary>A stored vote map, or null when empty.</summary>
    public static PersonalUpvoteList? Upvotes(byte[]? stored) =>
        stored is { Length: > 0 } ? PersonalUpvoteList.Parser.ParseFrom(stored) is { Infos: { Count: > 0 } } v ? v : null : null;

    // === Item and gift receiving ===
    /// <summary>Vote/affection totals of an ItemConfig entry at a given count.</summary>
    public (int Vote, int Affection) GiftValues(long item, int count) {
        // An unknown item is worth nothing.
        if (data.Row("ItemConfig", item) is not JsonElement row) return (0, 0);
        var effects = GameData.Pairs(row, "_iUseEffect").ToList();
        // Sums are taken in long and capped at int.MaxValue, e.g. effect 108 entries of 5 and 3 at
        // count 4 give 32 votes.
        int Sum(int effect) => (int)Math.Min(int.MaxValue, effects.Where(e => e.Key == effect).Sum(e => (long)e.Value * count));
        return (Sum(EffectPopularity), Sum(EffectCharity));
    }
    /// <summary>Credit the receiver's popularity and the sender's affection.</summary>
    public async Task CreditGiftAsync(long sender, long receiver, int popularity, int affection) {
        // When both values are non-positive no transaction is opened; otherwise each non-positive
        // side is skipped.
        if (popularity <= 0 && affection <= 0) return;
        long now = clock.GetUtcNow().ToUnixTimeMilliseconds();
        // The anchor is computed once, so both records are judged against the same week.
        long weekStart = WeekStartMs(clock);
        RoleItemPlanBuilder transaction = roles.NewTransaction();
        if (popularity > 0) {
            // Loading through Popularity clears a stale weekly count before the addition.
            DBPopularityStar star = Popularity(roles.LoadPopularity(receiver, transaction), weekStart);
            star.Popularity = Add(star.Popularity, popularity);
            star.PopularityWeekly = Add(star.PopularityWeekly, popularity);
            star.UpdateTime = now;
            roles.SavePopularity(receiver, star.ToByteArray(), transaction);
        }
        if (affection > 0) {
            DBPopularityStar star = Popularity(roles.LoadPopularity(sender, transaction), weekStart);
            star.Affection = Add(star.Affection, affection);
            star.UpdateTime = now;
            roles.SavePopularity(sender, star.ToByteArray(), transaction);
        }
        // No callback is passed, because neither role's session state is touched here.
        await roles.CommitAsync(transaction, "personal/popularity", null);
    }

    /// <summary>
    /// Saturates instead of wrapping, e.g. 2147483000 + 1000 gives 2147483647.
    /// </summary>
    static int Add(int value, int delta) => (int)Math.Min(int.MaxValue, (long)value + delta);

    /// <summary>A stored PopularityStar, with the weekly count cleared when it predates the week start.</summary>
    public static DBPopularityStar Popularity(byte[]? stored, long weekStartMs) {
        DBPopularityStar star = stored is { Length: > 0 } ? DBPopularityStar.Parser.ParseFrom(stored) : new DBPopularityStar();
        // Only the weekly count is cleared; the lifetime popularity and affection are kept.
        if (star.UpdateTime < weekStartMs) star.PopularityWeekly = 0;
        return star;
    }

    /// <summary>Monday 05:00 local as the PopularityStar weekly-reset anchor.</summary>
    public static long WeekStartMs(TimeProvider clock) {
        DateTimeOffset now = clock.GetLocalNow();
        // Shifting back five hours makes times before 05:00 belong to the previous day, e.g.
        // Monday 03:00 counts as Sunday.
        DateTime day = now.AddHours(-5).Date;
        // DayOfWeek has Sunday as 0, so (d + 6) % 7 gives the days since Monday, e.g. Sunday gives
        // 6 and the anchor is the previous Monday 05:00.
        int monday = ((int)day.DayOfWeek + 6) % 7;
        // The anchor uses the current local offset.
        return new DateTimeOffset(day.AddDays(-monday).AddHours(5), now.Offset).ToUnixTimeMilliseconds();
    }

    // FunctionConfig row 63 PersonalHomepage gates every homepage mutation.
    int Gate(GameSession s) =>
        s.Personal is null || s.Progress is null ? 0x1C
        : functions.IsOpen(s, Function) ? 0 : ErrFunction;

    /// <summary>
    /// Plan ids are valid only in the range 1..Presets.
    /// </summary>
    static bool Preset(int plan) => plan is >= 1 and <= Presets;

    // Every id resolves in its config; unlocks respect their condition; cabinet sizes hold.
    int Validate(GameSession s, PersonalInfo info) {
        // Theme and background must be in the unlock view, so 0 is rejected there, unlike the
        // optional fields below where 0 means unset.
        if (!IsUnlocked(s, UnlockTheme, info.ThemeId) || !IsUnlocked(s, UnlockBackground, info.BackgroundId))
            return ErrLocked;
        // A nonzero mood has to be a PersonalHomepageImageConfig row of the mood image type.
        if (info.Mood != 0 && (data.Row("PersonalHomepageImageConfig", info.Mood) is not {} mood
            || Data.GameData.Int(mood, "_iImageType") != ImageMood)) return ErrConfig;
        // The row is known to exist from the previous check; mood unlocks are judged only by the
        // row's own condition.
        if (info.Mood != 0 && !Unlocked(s, data.Row("PersonalHomepageImageConfig", info.Mood)!.Value)) return ErrLocked;
        if (info.AvatarId != 0 && data.Row("PersonalAvatarConfig", info.AvatarId) is null) return ErrConfig;
        if (info.AvatarFrameId != 0 && data.Row("PersonalAvatarFrameConfig", info.AvatarFrameId) is null) return ErrConfig;
        if (info.PersonalTitleId != 0 && data.Row("PersonalTitleConfig", info.PersonalTitleId) is null) return ErrConfig;
        // Text elements are counted as for plan names, with a default limit of 30.
        if (new StringInfo(info.Sign ?? "").LengthInTextElements > Param("PersonalSignatureLimit", 30)) return ErrSignLength;
        if (Sensitive(info.Sign ?? "")) return ErrSignSensitive;

        // Showcase ids must stay within 1..3, be unique, and number no more than
        // PersonalMaxCabinet (3 by default).
        if (info.ShowcaseVisibleList.Count > Param("PersonalMaxCabinet", 3)
            || info.ShowcaseVisibleList.Any(v => v is < 1 or > 3)
            || info.ShowcaseVisibleList.Distinct().Count() != info.ShowcaseVisibleList.Count) return ErrParameter;
        if (info.RoleInfos.Count > Param("PersonalMaxCharacter", 1)) return ErrParameter;
        // An action is allowed when the emoji unlocks contain it or the homepage action view does.
        if (info.RoleInfos.Any(r => r.ActionId != 0
            && s.EmojiPlay?.EmojiUnlocks.Contains(r.ActionId) != true && !IsUnlocked(s, UnlockAction, r.ActionId))) return ErrLocked;
        if (info.DecalInfos.Count > Param("PersonalMaxSticker", 20)) return ErrParameter;
        // Stickers come from your own bag.
        foreach (var group in info.DecalInfos.GroupBy(d => d.DecalId)) {
            // Each sticker id must be an ItemConfig row whose _iSubType is 123.
            if (data.Row("ItemConfig", group.Key) is not {} icon || Data.GameData.Int(icon, "_iSubType") != 123) return ErrConfig;
            if (character.CountOf(s, group.Key) < group.Count()) return ErrStickers;
        }
        return 0;
    }

    /// <summary>
    /// Checks for a case-insensitive substring match against GuildBlockedWords and skips blank
    /// entries.
    /// </summary>
    bool Sensitive(string text) =>
        options.Value.GuildBlockedWords.Any(word => !string.IsNullOrWhiteSpace(word) && text.Contains(word, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Writes the blob under the role's "personal" key and labels the commit with the action; the
    /// session is updated only in the commit callback.
    /// </summary>
    async Task CommitAsync(GameSession s, DBPersonalInfo next, string action) {
        var tx = roles.NewTransaction();
        tx.RoleBlob(s.Role.Id, "personal", next.ToByteArray());
        await roles.CommitAsync(tx, "personal/" + action, _ => s.Personal = next);
    }
}
