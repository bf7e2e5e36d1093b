/*
 * Keeps two per-player blobs: performance progress (`DBEmojiPlayInfo`) and emoticons
 * (`DBEmojiInfo`). Both are loaded at login, persisted through `RoleStore` and pushed to the
 * client as sync messages. Performance unlocks are re-derived from config conditions whenever
 * character progress changes and every few seconds from `Tick`. A live emote sits in
 * `session.Emote` and moves from prepare to play to idle, and `_active` lists every session that
 * `Tick` must watch. A paired emote starts with an invite in `_invites` and, once accepted, both
 * players go into prepare. `Tick` runs on the game loop and posts any ending work to the runtime
 * queue, and `_queued` keeps batches from overlapping.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Maps;
using Romsg;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Emoticons, performances and emoji invites. Everything an emote does is synthesised from
/// <c>PerformanceConfig</c>: a row with Sort 1 is a single-player emoticon, Sort 2 a two-player
/// pairing that puts both players into <c>EObjectStateSMEmojiPlay</c> together, and Sort 4 a
/// player's chosen idle animation. An emoji counts only once its
/// <c>LC_ConditionList.m_kSubConditionList</c> conditions hold, which is what feeds the
/// "perform emojis" quest goal.
/// </summary>
public sealed class EmojiService : IGameTicker
{
    /// <summary>
    /// Message ids passed to `SendGameAsync` or `CharacterService.SyncAsync`; `Sync` carries the
    /// `DBEmojiPlayInfo` blob, the others pair with the request and notify messages named alongside
    /// them.
    /// </summary>
    public const uint Sync = 5006, Invite = 82601,
        StartPlay = 82602, SetIdle = 82603,
        InviteNtf = 82604, Accept = 82605,
        Refuse = 82606, StopPlay = 82607,
        AddCollection = 82608, DelCollection = 82609,
        InviteResponseNtf = 82610;
    /// <summary>
    /// Message id of the `AOIAttrChange` that `ToPlayerAndViewersAsync` sends to the performer and
    /// to every viewer.
    /// </summary>
    private const uint AoiAttrChange = 31048;

    /// <summary>
    /// Result codes written into response `Result` fields; 0 means success everywhere in this
    /// class, and the first failing check decides which code is reported.
    /// </summary>
    private const int NoConfig = 3601, Locked = 3602,
        Busy = 3603, CannotInvite = 3605,
        RepeatInvite = 3607, NoInvite = 3608,
        InviteExpired = 3609, NoInviter = 3610,
        TooFar = 3611, InCombat = 3612,
        AlreadyPerforming = 3618, TooFrequent = 1211,
        Dead = 49, ForbiddenHere = 813;

    /// <summary>
    /// Values of `_iSort` in `PerformanceConfig`: `StartAsync` asks `Validate` for `SingleSort`,
    /// `InviteAsync` for `DoubleSort`, and only `SetIdleAsync` accepts `IdleSort` rows, which
    /// `CollectionAsync` rejects.
    /// </summary>
    private const int SingleSort = 1, DoubleSort = 2, IdleSort = 4;
    /// <summary>
    /// Bit of `session.StatusBits` tested by both `Validate` (giving `InCombat`) and `Free`.
    /// </summary>
    private const long FightBit = 32768;
    /// <summary>
    /// `Tick` ends a prepare state this old whether or not it is `Ready`, so a paired emote whose
    /// partner never confirms is dropped after ten seconds.
    /// </summary>
    private const long PrepareTimeoutMs = 10_000;
    /// <summary>
    /// Interval, measured on `GameTime.Now`, between `Tick`'s rechecks of every online player's
    /// unlocks.
    /// </summary>
    private const long UnlockRecheckMs = 5_000;

    private readonly GameData _data;
    private readonly RoleStore _roles;
    private readonly World _world;
    private readonly SessionRegistry _sessions;
    private readonly TaskService _tasks;
    private readonly CharacterService _character;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<EmojiService> _log;
    private readonly string _sceneEditorDir;
    /// <summary>
    /// Sessions holding an `Emote` that `Tick` inspects; being a set, a replaced solo emote keeps a
    /// single entry.
    /// </summary>
    private readonly HashSet<GameSession> _active = [];
    /// <summary>
    /// Pending invites scanned linearly; entries leave on accept, refuse, expiry in `Tick`,
    /// `CancelInvites`, or the pair-wide purge in `AcceptAsync`.
    /// </summary>
    private readonly List<PendingInvite> _invites = [];
    /// <summary>
    /// Per-map cache of region id to `Region`, filled lazily by `RegionsOf`; a map with no file
    /// caches an empty dictionary, so the file lookup is not repeated.
    /// </summary>
    private readonly Dictionary<long, Dictionary<long, Region>> _regions = [];
    private TimeSpan _lastUnlockCheck;
    /// <summary>
    /// True while a posted `Tick` batch runs; `Tick` does nothing at all, not even invite expiry,
    /// until that batch's finally clears it.
    /// </summary>
    private bool _queued;
    /// <summary>
    /// Sync id for the emoticon blob, distinct from `Sync`, which carries the performance blob.
    /// </summary>
    public const uint EmoticonSync = 5041;
    internal const int EmoticonCollectionAction = 212;
    private const int ErrEmotesUnlocked = 2001;
    public const uint DungeonEmojiInstall = 43304;
    /// <summary>
    /// `InstallDungeonEmojiAsync` accepts only these two dungeon ids, and every stored wheel is
    /// padded with zeros to `WheelSlots` entries.
    /// </summary>
    private const int WheelChicken = 0, WheelOther = 1, WheelSlots = 6;
    private const int SurvivorEmoticonType = 1;

    public EmojiService(GameData data, RoleStore roles, World world, SessionRegistry sessions,
        TaskService tasks, CharacterService character, CombatService combat, SceneService scene,
        GameLoop loop, TimeProvider clock, IOptions<ServerOptions> options, ILogger<EmojiService> log)
    {
        _data = data; _roles = roles; _world = world; _sessions = sessions; _tasks = tasks;
        _character = character; _loop = loop; _clock = clock; _log = log;
        // `GameDataDir` wins when set, otherwise `DataDir`; `RegionsOf` searches the `sceneeditor`
        // folder under it.
        _sceneEditorDir = Path.Combine(options.Value.GameDataDir ?? options.Value.DataDir, "sceneeditor");
        // Hooks: character progress re-derives unlocks, item action 212 grants emoticons, death
        // ends the emote with the dead player announced, and leaving a scene cancels invites and
        // ends silently.
        character.ProgressHandlers.Add(RefreshUnlocksAsync);
        character.RegisterItemAction(EmoticonCollectionAction, UseEmoticonItemAsync);
        combat.PlayerDied.Add(s => EndAsync(s, false));
        scene.Leaving.Add(LeavingAsync);
    }

    private long NowMs => _clock.GetUtcNow().ToUnixTimeMilliseconds();
    /// <summary>
    /// Missing key or non-numeric value yields `fallback`; a numeric value is truncated to long.
    /// </summary>
    private long Param(string key, long fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out var value) && GameData.Number(value) is { } n ? (long)n : fallback;
    private JsonElement? Row(int emojiId) => _data.Row("PerformanceConfig", emojiId);

    // -------------------------------------------------- login: server owns the progress blob

    /// <summary>Recompute the catalogue from the player, persist it, and hand it to the client.</summary>
    public async Task LoginAsync(GameSession session)
    {
        var blob = _roles.LoadEmojiPlay(session.Role.Id);
        // No stored blob means a fresh, empty catalogue.
        session.EmojiPlay = blob == null ? new DBEmojiPlayInfo() : DBEmojiPlayInfo.Parser.ParseFrom(blob);
        // A login never resumes a performance from an earlier session.
        session.Emote = null;
        // The blob is written only when recomputation changed it, so an unchanged catalogue costs
        // no store write.
        if (Recompute(session))
            Save(session);
        // Sends a clone of the performance blob, then loads and pushes the separate emoticon blob.
        await CharacterService.SyncAsync(session, Sync, session.EmojiPlay.Clone());
        await LoginEmoticonsAsync(session);
    }

    /// <summary>Re-derive <see cref="DBEmojiPlayInfo.EmojiUnlocks"/>. True when it changed.</summary>
    private bool Recompute(GameSession session)
    {
        var info = session.EmojiPlay;
        // Ids are sorted ascending so the comparison with the stored list ignores config order;
        // for example, stored [3,1] against computed [1,3] counts as changed and is rewritten as
        // [1,3]. Ids of 0 or below are dropped.
        var unlocked = _data.Table("PerformanceConfig").Values.Where(r => Unlocked(session, r))
            .Select(r => (int)GameData.Int(r, "_iID")).Where(id => id > 0).Order().ToList();
        var changed = !info.EmojiUnlocks.SequenceEqual(unlocked);
        if (changed)
        {
            info.EmojiUnlocks.Clear();
            info.EmojiUnlocks.AddRange(unlocked);
        }

        // A collected or idle emoji that is no longer unlocked is dropped with the condition change.
        foreach (var id in info.EmojiCollections.Where(id => !unlocked.Contains(id)).ToArray())
        {
            // The loop runs over an array snapshot, so removing from the live list is allowed
            // here.
            info.EmojiCollections.Remove(id);
            changed = true;
        }
        // 0 means no idle animation; `PopulateEntity` sends `IdleInfo` only for a positive id.
        if (info.IdleEmojiID != 0 && !unlocked.Contains(info.IdleEmojiID))
        {
            info.IdleEmojiID = 0;
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// Every <c>m_kSubConditionList</c> subcondition of the emoji's unlock condition must hold for
    /// the emoji to be available; a subcondition of an unsupported kind keeps it locked.
    /// </summary>
    private bool Unlocked(GameSession session, JsonElement row)
    {
        // Looks up the condition row named by the emoji's `_iUnlockCondition`.
        var condition = _data.Row("LC_ConditionList", GameData.Int(row, "_iUnlockCondition"));
        // With no such row, only condition id 0 counts as unlocked; a non-zero id pointing at a
        // missing row keeps the emoji locked.
        if (condition == null)
            return GameData.Int(row, "_iUnlockCondition") == 0;
        // A condition without a subcondition array counts as satisfied.
        if (!condition.Value.TryGetProperty("m_kSubConditionList", out var subs) || subs.ValueKind != JsonValueKind.Array)
            return true;
        foreach (var sub in subs.EnumerateArray())
        {
            // A subcondition with fewer than two data entries is skipped rather than failing the
            // emoji.
            if (!sub.TryGetProperty("m_kData", out var parameters) || parameters.ValueKind != JsonValueKind.Array || parameters.GetArrayLength() < 2)
                continue;
            // Entry 0 selects the check and entry 1 is its argument; a non-numeric entry reads as
            // 0.
            var kind = (long)(GameData.Number(parameters[0]) ?? 0);
            var value = (long)(GameData.Number(parameters[1]) ?? 0);
            if (kind == 1002)
            {
                // Kind 1002 needs `Progress.Level` at least `value`; with `Progress` null the
                // lifted comparison is false, so the emoji stays locked. For example, [[1002,20]]
                // unlocks at level 25 but not at 15.
                if (!(session.Progress?.Level >= value))
                    return false;
            }
            else if (kind == 1104)
            {
                // Kind 1104 needs `value` as a key of the wardrobe's `AllLightUpAppearances`; a
                // null wardrobe keeps the emoji locked.
                if (session.Wardrobe?.AllLightUpAppearances.ContainsKey((int)value) != true)
                    return false;
            }
            else
                return false;
        }
        return true;
    }

    private async Task RefreshUnlocksAsync(GameSession session)
    {
        // Skips sessions whose blob is not loaded yet and unchanged catalogues, so the periodic
        // recheck normally does no I/O or network work.
        if (session.EmojiPlay == null || !Recompute(session))
            return;
        Save(session);
        await SyncAsync(session);
    }

    /// <summary>
    /// Stored as protobuf bytes, and `LoginAsync` reads them back with `ParseFrom`.
    /// </summary>
    private void Save(GameSession session) => _roles.SaveEmojiPlay(session.Role.Id, session.EmojiPlay.ToByteArray());
    private Task SyncAsync(GameSession session) => CharacterService.SyncAsync(session, Sync, session.EmojiPlay.Clone());

    // ------------------------------------------------------- idle emoji (EMT_SET_IDLE)

    public async Task SetIdleAsync(GameSession session, SetIdleEmojiReq req)
    {
        // Emoji id 0 clears the idle animation without any config lookup. Any other id must be an
        // idle-sort row whose `Sex` is 0 or the role's sex, or the result is `NoConfig` rather
        // than `Locked`; it must also be unlocked.
        var error = session.EmojiPlay == null ? Busy
            : req.EmojiId == 0 ? 0
            : PerformanceConfig.Get(_data, req.EmojiId) is { } row && row.Sort == IdleSort
              && (row.Sex == 0 || row.Sex == session.Role?.Sex)
            ? session.EmojiPlay.EmojiUnlocks.Contains(req.EmojiId) ? 0 : Locked
            : NoConfig;
        if (error == 0)
        {
            // Error 0 implies that the first branch passed, so `EmojiPlay` is not null here.
            session.EmojiPlay!.IdleEmojiID = req.EmojiId;
            Save(session);
        }
        // The response always goes out, while the sync and scene broadcast below happen only on
        // success.
        await session.SendGameAsync(SetIdle, new SetIdleEmojiRsp { Result = error, EmojiId = req.EmojiId });
        if (error != 0)
            return;
        await SyncAsync(session);
        // Tell the scene about the new idle animation now rather than at the next snapshot.
        await ToPlayerAndViewersAsync(session, new AOIAttrChange
        {
            EntityUuid = (ulong)session.Role.Id,
            IdleInfo = new AoiIdleInfo { EmojiId = req.EmojiId },
        });
    }

    // --------------------------------------------- collections (EMT_ADD/DEL_COLLECTION)

    public async Task CollectionAsync(GameSession session, int emojiId, bool add)
    {
        var info = session.EmojiPlay;
        // Idle rows cannot be collected; only adding checks unlock state, so removal works even
        // for an id that has since been locked.
        var error = info == null ? Busy
            : Row(emojiId) is not { } row ? NoConfig
            : GameData.Int(row, "_iSort") == IdleSort ? NoConfig
            : add && !info.EmojiUnlocks.Contains(emojiId) ? Locked
            : 0;
        if (error == 0)
        {
            // For add, `changed` means the id was absent. For remove, `Remove`'s return says
            // whether it was present; a duplicate add or a missing remove still succeeds but skips
            // the save.
            var changed = add ? !info!.EmojiCollections.Contains(emojiId) : info!.EmojiCollections.Remove(emojiId);
            if (add && changed)
                info.EmojiCollections.Add(emojiId);
            if (changed)
                Save(session);
        }
        if (add)
            await session.SendGameAsync(AddCollection, new AddEmojiCollectionRsp { Result = error, EmojiId = emojiId });
        else
            await session.SendGameAsync(DelCollection, new DelEmojiCollectionRsp { Result = error, EmojiId = emojiId });
        // Any success syncs, even when nothing changed.
        if (error == 0)
            await SyncAsync(session);
    }

    // ---------------------------------------------- emoticons (item 212) + login sync

    private async Task<int> UseEmoticonItemAsync(ItemActionUse use)
    {
        var s = use.Session;
        // The emoticon blob is loaded by `LoginEmoticonsAsync`; until then the item cannot be
        // used. Non-zero returns are passed back as the item action's result.
        if (s.EmojiInfo == null)
            return 28;
        // Only a single-item use is handled.
        if (use.Count != 1)
            return 82;
        var granted = new List<long>();
        foreach (var effect in use.Effects)
        {
            // Each effect array gives the emoticon type at index 1 and the tab id at index 2, with
            // 0 when absent.
            var type = effect.Length > 1 ? effect[1] : 0L;
            var tab = effect.Length > 2 ? effect[2] : 0L;
            // One effect naming a tab without an `_iIndex` array aborts the whole use before
            // anything is granted.
            if (_data.Row("EmoticonTabConfig", tab) is not { } t || !t.TryGetProperty("_iIndex", out var idx) || idx.ValueKind != JsonValueKind.Array)
                return 151;
            foreach (var raw in idx.EnumerateArray())
            {
                if (GameData.Number(raw) is not { } nd)
                    continue;
                var id = (long)nd;
                // Ids listed in the tab whose `EmoticonsConfig` type differs from the effect's
                // type are skipped.
                if (_data.Row("EmoticonsConfig", id) is not { } e
                    || new EmoticonsConfig(e).Type != type)
                    continue;
                granted.Add(id);
            }
        }
        if (granted.Count == 0)
            return 151; // configured effect produced no valid emoticon
        // Duplicates across tabs and already-owned ids are dropped; if nothing new remains, the
        // item returns `ErrEmotesUnlocked`.
        var fresh = granted.Distinct().Where(id => !s.EmojiInfo.EmojiInfo.Contains(id)).ToList();
        if (fresh.Count == 0)
            return ErrEmotesUnlocked;
        // Works on a clone: the `emoji_info` blob write and the callback that swaps the clone into
        // the session are both handed to `CommitItemActionAsync`, and a false result returns 154
        // without the sync.
        var next = s.EmojiInfo.Clone();
        next.EmojiInfo.AddRange(fresh);
        var saved = next.ToByteArray();
        var ok = await _character.CommitItemActionAsync(use, tx => tx.RoleBlob(s.Role.Id, "emoji_info", saved),
            () => s.EmojiInfo = next, fresh);
        if (!ok)
            return 154;
        await SyncEmoticonsAsync(s);
        return 0;
    }

    private async Task LoginEmoticonsAsync(GameSession session)
    {
        var blob = _roles.LoadEmojiInfo(session.Role.Id);
        // A missing or zero-length blob starts an empty emoticon set.
        session.EmojiInfo = blob == null || blob.Length == 0 ? new DBEmojiInfo() : DBEmojiInfo.Parser.ParseFrom(blob);
        await SyncEmoticonsAsync(session);
    }

    private Task SyncEmoticonsAsync(GameSession session)
    {
        // The client receives an augmented copy; these defaults are never written to the store
        // here.
        var copy = session.EmojiInfo!.Clone();
        // An empty roster is sent as the single id 0.
        if (copy.EmojiInfo.Count == 0)
            copy.EmojiInfo.Add(0); // default roster
        // Dungeon 0 gets `DefaultWheel` when the player never installed one.
        if (!copy.DungeonEmojiInstalls.ContainsKey(0))
            copy.DungeonEmojiInstalls[0] = new DBDungeonEmojiInstall { DungeonId = 0, EmojiIds = { DefaultWheel() } };
        return CharacterService.SyncAsync(session, EmoticonSync, copy);
    }

    /// <summary>
    /// Takes the lowest survivor-type, assemble-1 ids and pads with zeros; for example, matches
    /// [3,7,9,12] give [3,7,9,12,0,0], and more than six matches keep the six smallest.
    /// </summary>
    private int[] DefaultWheel() => _data.Table("EmoticonsConfig").Values
        .Select(row => new EmoticonsConfig(row))
        .Where(e => e.Type == SurvivorEmoticonType && e.Assemble == 1)
        .Select(e => (int)e.Id).Order().Take(WheelSlots).Concat(Enumerable.Repeat(0, WheelSlots)).Take(WheelSlots).ToArray();

    public async Task InstallDungeonEmojiAsync(GameSession session, DungeonEmojiInstallReq req)
    {
        // Any failed check below is reported as 82.
        var err = 82;
        // Requires at most six ids, each 0 or wheel-eligible, with non-zero ids distinct; for
        // example, [5,0,5] has one distinct non-zero id against two non-zero entries and is
        // rejected.
        if (session.Role != null && session.EmojiInfo != null && req.DungeonId is WheelChicken or WheelOther
            && req.EmojiIds.Count <= WheelSlots && req.EmojiIds.All(id => id == 0 || WheelEmoji(session, id))
            && req.EmojiIds.Where(id => id != 0).Distinct().Count() == req.EmojiIds.Count(id => id != 0))
        {
            var next = session.EmojiInfo.Clone();
            var install = new DBDungeonEmojiInstall { DungeonId = req.DungeonId, EmojiIds = { req.EmojiIds } };
            // Short wheels are padded, so [4,9] is stored as [4,9,0,0,0,0].
            while (install.EmojiIds.Count < WheelSlots)
                install.EmojiIds.Add(0);
            next.DungeonEmojiInstalls[req.DungeonId] = install;
            var tx = _roles.NewTransaction();
            tx.RoleBlob(session.Role.Id, "emoji_info", next.ToByteArray());
            // The session's blob is swapped in by the commit callback, and the sync then sends the
            // result.
            await _roles.CommitAsync(tx, "emoji/wheel", _ => session.EmojiInfo = next);
            await SyncEmoticonsAsync(session);
            err = 0;
        }
        await session.SendGameAsync(DungeonEmojiInstall, new DungeonEmojiInstallResp { Result = err });
    }

    /// <summary>An emoticon the player may put on the wheel.</summary>
    internal bool WheelEmoji(GameSession session, long id)
    {
        // Ids missing from config or of a non-survivor type never go on the wheel.
        if (_data.Row("EmoticonsConfig", id) is not { } row
            || new EmoticonsConfig(row).Type != SurvivorEmoticonType)
            return false;
        // Unlock type 0 is available to every player without owning it.
        if (new EmoticonsConfig(row).UnlockType == 0)
            return true;
        // Otherwise the id must be owned and either have no expiry entry, an expiry of 0, or an
        // expiry later than now; expiry is compared in Unix seconds, unlike the millisecond clocks
        // elsewhere.
        return session.EmojiInfo is { } info && info.EmojiInfo.Contains(id)
            && (!info.EmojiExpireTime.TryGetValue(id, out var expire) || expire == 0
                || expire > _clock.GetUtcNow().ToUnixTimeSeconds());
    }

    /// <summary>
    /// Reads only dungeon 0's installed wheel, falling back to the computed default.
    /// </summary>
    internal IReadOnlyList<int> Wheel(GameSession session)
        => session.EmojiInfo?.DungeonEmojiInstalls.TryGetValue(0, out var d) == true ? d.EmojiIds : DefaultWheel();

    // ------------------------------------------------------------------ state

    public sealed class Emote
    {
        /// <summary>
        /// Either prepare or play; ending clears the whole object rather than setting idle.
        /// </summary>
        public ObjectState State { get; set; }
        public int EmojiId { get; set; }
        /// <summary>
        /// Set when the client sends `StartPlay` again for the same emoji while in prepare.
        /// </summary>
        public bool Ready { get; set; }
        /// <summary>
        /// Unix ms when the current state began; `Tick` measures the prepare timeout from it.
        /// </summary>
        public long StateMs { get; set; }
        /// <summary>
        /// Unix ms when play ends; 0 never expires on time.
        /// </summary>
        public long EndMs { get; set; }
        /// <summary>
        /// `LastCombatMs` captured at state start; `Tick` ends the emote once the session's value
        /// differs.
        /// </summary>
        public long CombatMark { get; set; }
        /// <summary>
        /// 1 for solo and for the inviter, 2 for the invitee.
        /// </summary>
        public int PlayIndex { get; set; } = 1;
        /// <summary>
        /// Empty for solo; for a pair, the partner's role id, which `Group` and `Tick` both check.
        /// </summary>
        public long[] Targets { get; set; } = [];
    }

    /// <summary>
    /// `ExpireMs` is Unix ms; `Tick` purges entries at or past it.
    /// </summary>
    private sealed record PendingInvite(long Owner, long Invitee, int EmojiId, long ExpireMs);

    // ---------------------------------------------------------- performance (EMT_START_PLAY)

    public async Task StartAsync(GameSession session, EmojiStartPlayReq req)
    {
        var now = NowMs;
        var caught = session.Emote;
        // Second step of the handshake. The same path confirms a pair prepared by `AcceptAsync`,
        // since both partners hold a non-ready prepare for the same emoji.
        if (caught is { State: ObjectState.EObjectStateSmemojiPlayPrepare, Ready: false } && caught.EmojiId == req.EmojiId)
        {
            caught.Ready = true;
            await session.SendGameAsync(StartPlay, new EmojiStartPlayRsp());
            await PlayWhenReadyAsync(session);
            return;
        }
        // First step: validate as a solo emote and enter prepare, not yet ready.
        var code = Validate(session, req.EmojiId, SingleSort, now);
        if (code == 0)
        {
            // The cooldown clock is stamped only on success, so rejected requests do not extend
            // it.
            session.LastEmoteRequestMs = now;
            session.Emote = new Emote { State = ObjectState.EObjectStateSmemojiPlayPrepare, EmojiId = req.EmojiId, StateMs = now, CombatMark = session.LastCombatMs };
            _active.Add(session);
        }
        // The response precedes the broadcast so the requester learns the result first.
        await session.SendGameAsync(StartPlay, new EmojiStartPlayRsp { Result = code });
        if (code == 0)
            await BroadcastStateAsync(session);
    }

    /// <summary>Preconditions shared by both emote kinds. Returns the wire error code.</summary>
    private int Validate(GameSession session, int emojiId, int sort, long now)
    {
        // Checks run in this order, and the first failure decides the code.
        if (session.Role == null || session.EmojiPlay == null || session.SceneLoading)
            return Busy;
        if (session.Dead)
            return Dead;
        if ((session.StatusBits & FightBit) != 0)
            return InCombat;
        if (Row(emojiId) is not { } row || GameData.Int(row, "_iSort") != sort)
            return NoConfig;
        if (!session.EmojiPlay.EmojiUnlocks.Contains(emojiId))
            return Locked;
        var sex = (int)GameData.Int(row, "_iSex");
        // A sex mismatch reports `NoConfig`, not `Locked`.
        if (sex != 0 && sex != session.Role.Sex)
            return NoConfig;
        if (Forbidden(session.SceneEntry))
            return ForbiddenHere;
        // For example, with `_iPerformanceCD` 3000 and the last request at 10000, a request at
        // 12000 is 2000 ms in and gets `TooFrequent`.
        if (now - session.LastEmoteRequestMs < GameData.Int(row, "_iPerformanceCD"))
            return TooFrequent;
        // Only a paired emote blocks; a solo emote in progress is replaced when a new `StartAsync`
        // succeeds.
        if (session.Emote is { Targets.Length: > 0 })
            return AlreadyPerforming;
        return 0;
    }

    /// <summary>
    /// A map or dungeon can ban performances outright through <c>_iPerformanceForbidden</c>.
    /// </summary>
    private bool Forbidden(long scene)
    {
        // The scene id is looked up as both a map and a dungeon, and a flag of 1 on either
        // forbids.
        if (_data.Row("MapConfig", scene) is { } map && GameData.Int(map, "_iPerformanceForbidden") == 1)
            return true;
        return _data.Row("DungeonConfig", scene) is { } dungeon && GameData.Int(dungeon, "_iPerformanceForbidden") == 1;
    }

    /// <summary>
    /// Start the performance once every member of the group is prepared and ready; an unready
    /// prepare state is ended by <see cref="Tick"/> after the prepare timeout.
    /// </summary>
    private async Task PlayWhenReadyAsync(GameSession session)
    {
        var group = Group(session);
        // For a solo emote the group is the caster alone; for a pair, the first partner to confirm
        // returns here and the second one starts both.
        if (group.Any(s => s.Emote is not { State: ObjectState.EObjectStateSmemojiPlayPrepare, Ready: true }))
            return;
        var now = NowMs;
        foreach (var member in group)
        {
            var emote = member.Emote!;
            emote.State = ObjectState.EObjectStateSmemojiPlay;
            emote.StateMs = now;
            // `_iDuration` is in milliseconds; a missing row or a non-positive duration leaves the
            // play open-ended.
            var duration = Row(emote.EmojiId) is { } row ? GameData.Int(row, "_iDuration") : 0;
            emote.EndMs = duration > 0 ? now + duration : 0; // 0 = open-ended
            // Resets the combat baseline, so combat during prepare does not end the play.
            emote.CombatMark = member.LastCombatMs;
        }
        // Every member's state is switched before any broadcast, and quest progress is counted
        // after all broadcasts, once per member.
        foreach (var member in group)
        {
            await BroadcastStateAsync(member);
        }
        foreach (var member in group)
            await QuestAsync(member);
    }

    /// <summary>The caster plus the live partner who targeted it, first one being the caster.</summary>
    private List<GameSession> Group(GameSession session)
    {
        var group = new List<GameSession> { session };
        foreach (var id in session.Emote?.Targets ?? [])
        {
            // Partner lookup scans all sessions, including those in handoff, unlike `Online`.
            var partner = _sessions.All().FirstOrDefault(s => s.Role?.Id == id);
            // A partner joins only when it targets this session back on the same emoji.
            if (partner?.Emote is { } emote && emote.EmojiId == session.Emote!.EmojiId
                && emote.Targets.Contains(session.Role.Id))
                group.Add(partner);
        }
        return group;
    }

    public async Task StopAsync(GameSession session)
    {
        // The acknowledgement is sent even when no emote is running, in which case `EndAsync` does
        // nothing.
        await session.SendGameAsync(StopPlay, new EmojiStopPlayRsp());
        await EndAsync(session);
    }

    /// <summary>
    /// Server-driven end (time, movement, death, partner broke off): reset every member of the
    /// group to idle and broadcast the change; when silent, the session itself is not announced.
    /// </summary>
    public async Task EndAsync(GameSession session, bool silent = false)
    {
        if (session.Emote == null)
            return;
        var group = Group(session);
        foreach (var member in group)
        {
            var emote = member.Emote;
            // Each member is cleared and removed from `_active` before its announcement.
            member.Emote = null;
            _active.Remove(member);
            // `silent` skips only the calling session; a partner is announced in every case. The
            // message carries the previous state and its parameters as `LastState` and
            // `LastParam`.
            if (emote != null && (!silent || member != session))
            {
                await ToPlayerAndViewersAsync(member, new AOIAttrChange
                {
                    EntityUuid = (ulong)member.Role.Id,
                    BehaviorStateMachine = new AoiBehaviorStateMachineInfo { CurState = ObjectState.EObjectStateSmidle, LastState = emote.State, StartStateTime = NowMs, LastParam = Param(emote) },
                });
            }
        }
    }

    /// <summary>A player who despawns (logout, transfer, gate) walks away from any emote.</summary>
    private async Task LeavingAsync(GameSession session)
    {
        // Invites go first, then the emote ends without announcing the departing player.
        CancelInvites(session.Role?.Id ?? 0);
        await EndAsync(session, true);
    }

    /// <summary>A walking performer stops the emote.</summary>
    public Task PlayerMovedAsync(GameSession session)
    {
        // Only walking during play ends it; a prepare state ignores movement.
        if (session.Emote is not { State: ObjectState.EObjectStateSmemojiPlay } || !session.Walking)
            return Task.CompletedTask;
        return EndAsync(session);
    }

    private static StateParam Param(Emote emote)
    {
        // Shared by the live-state broadcast and by `EndAsync`'s `LastParam`.
        var play = new StateParamEmojiPlay { EmojiId = emote.EmojiId, PlayIndex = emote.PlayIndex, IsReady = emote.Ready };
        play.TargetPlayerIds.AddRange(emote.Targets);
        return new StateParam { EmojiPlay = play };
    }

    private static AoiBehaviorStateMachineInfo Info(Emote emote) =>
        new() { CurState = emote.State, Param = Param(emote), StartStateTime = emote.StateMs };

    private Task BroadcastStateAsync(GameSession session) => ToPlayerAndViewersAsync(session, new AOIAttrChange
    {
        EntityUuid = (ulong)session.Role.Id,
        BehaviorStateMachine = Info(session.Emote!),
    });

    /// <summary>
    /// Everything an AOI snapshot or attribute change should carry for this player's emote and
    /// idle animation, so a viewer that loads mid-emote stages the same state.
    /// </summary>
    public static void PopulateEntity(GameSession session, EntityBase entity)
    {
        if (session.Emote is { } emote)
            entity.BehaviorStateMachineInfo = Info(emote);
        if (session.EmojiPlay is { IdleEmojiID: > 0 } plan)
            entity.IdleInfo = new AoiIdleInfo { EmojiId = plan.IdleEmojiID };
    }

    private async Task ToPlayerAndViewersAsync(GameSession p, IMessage body)
    {
        // The performer gets its own change first, then every viewer other than itself.
        await p.SendGameAsync(AoiAttrChange, body);
        foreach (var viewer in _world.Viewers(p).Where(v => v != p))
            await viewer.SendGameAsync(AoiAttrChange, body);
    }

    /// <summary>
    /// The task service supplies a map and region id; the goal matches only when the player is on
    /// that map and inside that region.
    /// </summary>
    private Task QuestAsync(GameSession session) => _tasks.OnEmotePlayedAsync(session, session.Emote!.EmojiId,
        (map, region) => session.SceneEntry == map && RegionsOf(map).TryGetValue(region, out var area) && area.Contains(session.Position));

    /// <summary>A designer region from <c>sceneeditor/{scene}.json</c>: a rectangle rotated by Direction degrees about its centre.</summary>
    private sealed record Region(float X, float Z, float Width, float Length, float Direction)
    {
        public bool Contains(Vec3 p)
        {
            // Rotates the offset into the region's frame. For example, with Direction 90 and the
            // point 3 units along +Z, `along` is 3 and `across` is 0, so the width must be at
            // least 6.
            var angle = Direction * Math.PI / 180;
            var dx = p.X - X;
            var dz = p.Z - Z;
            var along = Math.Abs(dx * Math.Cos(angle) + dz * Math.Sin(angle));
            var across = Math.Abs(dz * Math.Cos(angle) - dx * Math.Sin(angle));
            return along <= Width / 2f && across <= Length / 2f;
        }
    }

    private Dictionary<long, Region> RegionsOf(long map)
    {
        if (_regions.TryGetValue(map, out var cached))
            return cached;
        var data = new Dictionary<long, Region>();
        // The file name comes from the map's `_kResSceneEditorName` plus `.json`; no row, no name
        // or no file caches an empty map.
        if (_data.Row("MapConfig", map) is { } map0 && map0.TryGetProperty("_kResSceneEditorName", out var res)
            && DataFiles.Find(_sceneEditorDir, res.GetString() + ".json") is { } path)
        {
            using var doc = JsonDocument.Parse(File.ReadAllBytes(path));
            // Regions sit under the key `m_kRegins`, itself keyed by id strings.
            if (doc.RootElement.TryGetProperty("m_kRegins", out var r) && r.ValueKind == JsonValueKind.Object)
            {
                foreach (var entry in r.EnumerateObject())
                {
                    // Non-numeric keys are ignored.
                    if (!long.TryParse(entry.Name, out var id))
                        continue;
                    var region = entry.Value;
                    // Entries without `center` are skipped, and a missing `direction` means no
                    // rotation.
                    if (region.TryGetProperty("center", out var c))
                        data[id] = new Region(c.GetProperty("x").GetSingle(), c.GetProperty("z").GetSingle(),
                            region.GetProperty("width").GetSingle(), region.GetProperty("length").GetSingle(),
                            region.TryGetProperty("direction", out var d) ? d.GetSingle() : 0);
                }
            }
        }
        return _regions[map] = data;
    }

    // ------------------------------------------------------------ invite (EMT_INVITE)

    private GameSession? Online(long roleId) => _sessions.All()
        .FirstOrDefault(s => s.Role?.Id == roleId && s.Handoff == null);

    /// <summary>
    /// Both ends must be present: same map and line, and within the configured distance.
    /// </summary>
    private bool Near(GameSession a, GameSession b)
    {
        var dx = a.Position.X - b.Position.X;
        var dz = a.Position.Z - b.Position.Z;
        // Config distance is divided by 100; the default 1000 gives 10 units, so dx 6 and dz 8
        // give 100 ≤ 100 and count as near. Height is ignored.
        var d = Param("PerformanceDistance", 1000) / 100f;
        return a.SceneEntry == b.SceneEntry && a.LineNumber == b.LineNumber && dx * dx + dz * dz <= d * d;
    }

    /// <summary>A player is free when alive, loaded, out of combat, and neither paired nor preparing an emote.</summary>
    private static bool Free(GameSession s) => s is { Dead: false, SceneLoading: false }
        && (s.StatusBits & FightBit) == 0 && s.Emote is not { Targets.Length: > 0 }
        && s.Emote?.State != ObjectState.EObjectStateSmemojiPlayPrepare;

    public async Task InviteAsync(GameSession session, EmojiInviteReq req)
    {
        var now = NowMs;
        // Exactly one uuid is accepted, otherwise the target is null and the invite fails with
        // `CannotInvite`; `Online` also rejects a player in handoff.
        var target = req.Uuids.Count == 1 ? Online((long)req.Uuids[0]) : null;
        var err = Validate(session, req.EmojiId, DoubleSort, now);
        // Only after the inviter passes `Validate` is the target checked, in this order.
        // `RepeatInvite` applies only to the same inviter, invitee and emoji while still
        // unexpired.
        if (err == 0)
            err = target == null || target == session ? CannotInvite
                : !Near(session, target) ? TooFar
                : !Free(target) ? Busy
                : _invites.Any(i => i.Owner == session.Role.Id && i.Invitee == target.Role.Id
                    && i.EmojiId == req.EmojiId && i.ExpireMs > now) ? RepeatInvite
                : 0;
        var response = new EmojiInviteRsp { Result = err, EmojiId = req.EmojiId };
        if (err != 0)
        {
            await session.SendGameAsync(Invite, response);
            return;
        }
        // The cooldown is stamped on the inviter only when the invite goes out.
        session.LastEmoteRequestMs = now;
        // Waiting time defaults to 30000 ms.
        var expire = now + Param("InviteWaitingTime", 30_000);
        _invites.Add(new PendingInvite(session.Role.Id, target!.Role.Id, req.EmojiId, expire));
        response.ExpireTime = expire;
        response.InviteeId.Add((ulong)target.Role.Id);
        await session.SendGameAsync(Invite, response);
        await target.SendGameAsync(InviteNtf, new EmojiInviteNtf
        {
            OwnerId = session.Role.Id,
            OwnerName = session.Role.Name,
            EmojiId = req.EmojiId,
            ExpireTime = expire,
        });
    }

    public async Task AcceptAsync(GameSession session, EmojiInviteAcceptReq req)
    {
        var now = NowMs;
        var me = session.Role?.Id ?? 0;
        // Matches on owner, invitee and emoji, and takes the first hit.
        var invite = _invites.FirstOrDefault(i => i.Owner == req.OwnerId && i.Invitee == me && i.EmojiId == req.EmojiId);
        var owner = Online(req.OwnerId);
        var err = invite == null ? NoInvite
            : invite.ExpireMs <= now ? InviteExpired
            : owner == null ? NoInviter
            : !Near(owner, session) ? TooFar
            : !Free(owner) || !Free(session) || owner.Dead || session.Dead ? Busy
            : 0;
        // Accepted or expired invites are consumed; other failures keep the invite so the invitee
        // may retry until it expires.
        if (invite != null && (err == 0 || err == InviteExpired))
            _invites.Remove(invite);
        await session.SendGameAsync(Accept, new EmojiInviteAcceptRsp { Result = err });
        if (err != 0)
            return;
        // Both commit to this pose, so drop every invite either of them holds.
        _invites.RemoveAll(i => i.Owner == me || i.Invitee == me || i.Owner == owner!.Role.Id || i.Invitee == owner.Role.Id);
        await owner!.SendGameAsync(InviteResponseNtf, new EmojiInviteResponseNtf { IsAccept = true, EmojiId = req.EmojiId, InviteeId = me });
        // Each side targets the other, which `Group` and `Tick`'s partner check both rely on.
        foreach (var (a, b, index) in new[] { (owner, session, 1), (session, owner, 2) })
        {
            // Both start in prepare and not ready; each client must send `StartPlay` for this
            // emoji, or `Tick` ends them after the prepare timeout.
            a.Emote = new Emote { State = ObjectState.EObjectStateSmemojiPlayPrepare, EmojiId = req.EmojiId, PlayIndex = index, Targets = [b.Role.Id], StateMs = now, CombatMark = a.LastCombatMs };
            _active.Add(a);
        }
        await BroadcastStateAsync(owner);
        await BroadcastStateAsync(session);
    }

    public async Task RefuseAsync(GameSession session, EmojiInviteRefuseReq req)
    {
        var me = session.Role?.Id ?? 0;
        // Expiry is not checked, so an expired invite that `Tick` has not yet purged is still
        // refused with 0.
        var invite = _invites.FirstOrDefault(i => i.Owner == req.OwnerId && i.Invitee == me && i.EmojiId == req.EmojiId);
        if (invite != null)
            _invites.Remove(invite);
        await session.SendGameAsync(Refuse, new EmojiInviteRefuseRsp { Result = invite == null ? NoInvite : 0 });
        // The owner is told only when online.
        if (invite != null && Online(req.OwnerId) is { } owner)
            await owner.SendGameAsync(InviteResponseNtf,
                new EmojiInviteResponseNtf { IsAccept = false, EmojiId = req.EmojiId, InviteeId = me });
    }

    private void CancelInvites(long roleId)
    {
        // 0 stands for a session with no role, so there is nothing to cancel.
        if (roleId == 0)
            return;
        foreach (var invite in _invites.Where(i => i.Owner == roleId || i.Invitee == roleId).ToArray())
        {
            _invites.Remove(invite);
            // Only when the departing player was the invitee is the owner notified. The send is
            // posted to the loop because this method is synchronous.
            if (invite.Invitee == roleId && Online(invite.Owner) is { } owner)
                _loop.PostRuntime(() => owner.SendGameAsync(InviteResponseNtf, new EmojiInviteResponseNtf
                {
                    IsAccept = false,
                    EmojiId = invite.EmojiId,
                    InviteeId = roleId,
                    ErrorCode = CannotInvite,
                }), "CancelInvites");
        }
    }

    // ------------------------------------------------------ server-side tidy-up

    public void Tick(GameTime time)
    {
        if (_queued)
            return;
        var now = NowMs;
        // Expired invites vanish without notifying anyone.
        _invites.RemoveAll(i => i.ExpireMs <= now);
        // This snapshot is reused inside the posted batch, so both stages use the same online set.
        var online = _sessions.All();
        var ending = new List<GameSession>();
        foreach (var session in _active)
        {
            if (session.Emote is not { } emote || session.Role == null || !online.Contains(session))
            {
                ending.Add(session);
                continue;
            }
            // A solo emote has no targets and is never `gone`. A pair is `gone` when the partner
            // is offline, in handoff, idle or on another emoji.
            var gone = emote.Targets.Any(id => Online(id) is not { Emote: { } mine } || mine.EmojiId != emote.EmojiId);
            // For example, `EndMs` 50000 expires from `now` 50000 on; `EndMs` 0 never does.
            var expired = emote.State == ObjectState.EObjectStateSmemojiPlay && emote.EndMs > 0 && now >= emote.EndMs;
            // For example, a prepare begun at 20000 is ended from 30000.
            var prepared = emote.State == ObjectState.EObjectStateSmemojiPlayPrepare && now - emote.StateMs >= PrepareTimeoutMs;
            // Any combat after `CombatMark` was taken ends the emote.
            if (session.Dead || session.LastCombatMs != emote.CombatMark || gone || expired || prepared)
                ending.Add(session);
        }
        var recheck = time.Now - _lastUnlockCheck >= TimeSpan.FromMilliseconds(UnlockRecheckMs);
        if (ending.Count == 0 && !recheck)
            return;
        // The clock is stamped when the batch is scheduled, not when it finishes.
        if (recheck)
            _lastUnlockCheck = time.Now;
        _queued = true;
        _loop.PostRuntime(async () =>
        {
            try
            {
                foreach (var session in ending)
                {
                    // Sessions that vanished without despawning are cleaned up silently; live ones
                    // end normally, which also announces their partners.
                    if (!online.Contains(session) || session.Role == null)
                    {
                        // Logged out without despawning.
                        _active.Remove(session);
                        CancelInvites(session.Role?.Id ?? 0);
                        if (session.Emote != null)
                            await EndAsync(session, true);
                    }
                    else
                        await EndAsync(session);
                }
                // Rechecks only sessions with a role, a loaded blob and no handoff, over a
                // snapshot.
                if (recheck)
                    foreach (var session in _sessions.All().Where(s => s.Role != null && s.EmojiPlay != null && s.Handoff == null).ToArray())
                        await RefreshUnlocksAsync(session);
            }
            catch (Exception ex)
            {
                // The first failure stops the batch; sessions not yet ended stay in `_active`, and
                // a later tick evaluates them again.
                _log.LogWarning(ex, "emote tick");
            }
            finally
            {
                // Reopens `Tick` even after a failure.
                _queued = false;
            }
        }, "Tick");
    }
}
