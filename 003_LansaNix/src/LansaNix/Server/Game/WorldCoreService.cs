/*
 * Handles a player's presence in a world scene: typing indicators, area-of-interest and name-board
 * snapshots, the mini-map, fight and life status, replicated custom data, two kinds of flight,
 * several revive flows, scene variables, queued admission to public lines and timed forced leave.
 * The constructor registers the service's callbacks with the scene, combat, dungeon, mount,
 * character, line and GM services, so much of this code runs when those services call back rather
 * than from a client request. Per-player transient state lives in each session's WorldState, and
 * only the visited-map list is persisted, through a role transaction. Two dictionaries are shared
 * across sessions: scene variables keyed by world scene, and pending admissions keyed by session.
 * Tick posts TickAsync onto the game loop, which syncs fight status on every tick and does the
 * other per-player work about once a second.
 */
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Implements IGameTicker, so the game loop drives the periodic work through Tick, while client
/// requests arrive through the public async methods.
/// </summary>
public sealed class WorldCoreService : IGameTicker
{
    public const uint TypeDown = 83718;
    /// <summary>
    /// Id of the custom-data entry that holds the typing state in WorldState.CustomData, next to
    /// any other custom data the player carries.
    /// </summary>
    internal const int TextTypingState = 5_000_013;
    /// <summary>
    /// Typing and ExitTyping are the only request types TypeDownAsync accepts, and
    /// TypingStartsPerWindow caps how many typing starts can be accepted within one window.
    /// </summary>
    private const int Typing = 0, ExitTyping = 1, TypingStartsPerWindow = 10;
    /// <summary>
    /// Length of the typing rate window, 10,000 ms; EscapeAsync reuses it as the stuck-escape
    /// cooldown.
    /// </summary>
    private const long TypingWindowMs = 10_000;
    public const uint VisitedMaps = 1016;
    /// <summary>
    /// Message ids that replies and notifications are sent under, or that are named as the origin
    /// message in an error reply.
    /// </summary>
    public const uint PlayerDetail = 30013, SceneQueue = 30014, QueueCancel = 30015, ServerInfo = 30130;
    public const uint ReliveAccept = 31009, ReliveAccepted = 31010, ReliveHelp = 31011,
        ReliveInvitation = 31012, ReliveItem = 31019, LifeStatus = 31024;
    public const uint AoiInfo = 31036, AoiUnview = 31038, MiniMap = 31042, NameBoards = 31045,
        QueryNpc = 31047, FightStatus = 31050, Hatred = 31051, MonsterLocked = 31052, WatchState = 31055,
        CustomChange = 31018, CustomAll = 31071, MonitorCustom = 31072, MonitorSync = 31073,
        TempLeave = 31077, ForceLeave = 31078, RecoverLeave = 31080,
        FlySwitch = 31083, FlyMove = 31084, FreeFall = 31087, FixLand = 31088,
        TeleportObject = 31089, PerformanceWatch = 31090, StuckEscape = 31136,
        TeamTargets = 30111;
    private readonly World _world;
    private readonly WorldData _worldData;
    private readonly GameData _data;
    private readonly RoleStore _roles;
    private readonly SessionRegistry _sessions;
    private readonly SceneService _scene;
    private readonly CharacterService _character;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly TeamService _teams;
    private readonly TimeProvider _clock;
    private readonly GameLoop _loop;
    private readonly PublicLineManager _lines;
    private readonly DungeonService _dungeons;
    private readonly DailyActivityService _daily;
    private readonly SeasonRefineService _seasonRefine;
    private readonly FirstHeartService _firstHeart;
    private readonly PersonalService _personal;
    /// <summary>
    /// Set while a posted TickAsync is still running, so that Tick does not queue a second run on
    /// top of it.
    /// </summary>
    private bool _ticking;
    /// <summary>
    /// Time in Unix ms at which the next once-per-second pass of TickAsync may run.
    /// </summary>
    private long _nextSnapshotMs;
    /// <summary>
    /// Taken from seasons.StartTime when the service is built and reported to each client at login
    /// as the server open time.
    /// </summary>
    private readonly ulong _serverOpenSeconds;
    private const uint QuestionnaireSync = 5052, WizardSync = 5060;
    /// <summary>
    /// Bit 42 of the session's StatusBits, set while mount flight is active and broadcast through
    /// SetFlyBitAsync.
    /// </summary>
    private const long FlyBit = 1L << 42;
    /// <summary>
    /// Duration of the mount-flight buff, 86,400,000 ms (24 hours); EndMountFlightAsync removes it
    /// explicitly when flight ends.
    /// </summary>
    private const int FlyBuffMs = 86_400_000;
    /// <summary>
    /// Item action id that routes item use to UseQuestWingAsync; registered in the constructor.
    /// </summary>
    internal const int TaskJumpMapAction = 112;
    /// <summary>
    /// Skill id that BelowRevivedBase looks up among the reviver's talent proc buffs to find a
    /// level threshold.
    /// </summary>
    private const long ReviveBuffEffect = 1_422_001;
    public const uint SceneVariables = 30_600, SceneEvent = 30_601;
    /// <summary>
    /// Scene variables per world scene, then per variable id. Entries are dropped when the line
    /// retires, or when an instance scene empties.
    /// </summary>
    private readonly Dictionary<long, Dictionary<int, CommonPublicVar>> _sceneVariables = [];
    /// <summary>
    /// At most one pending admission per session, replaced on re-queue and removed on admission,
    /// cancel, leave or disconnect.
    /// </summary>
    private readonly Dictionary<GameSession, Admission> _admissions = [];
    /// <summary>
    /// Counter that only increases; each new queue entry takes the next value, and that value sets
    /// the entry's position in the queue.
    /// </summary>
    private long _admissionOrder;

    /// <summary>
    /// Holds every argument EnterSceneAsync needs, so that a queued entry can be admitted later
    /// exactly as it was requested.
    /// </summary>
    private sealed record Admission(long Scene, MapPoint? At, int Reason, long Order, SceneService.TransferStart? Transfer);

    public async Task TypeDownAsync(GameSession s, Romsg.GuildVoiceTypeDownMessageReq req)
    {
        // The channel must lie between 1 and the number of ChatChannelConfig rows; with 3 rows,
        // channels 1 to 3 pass. The reply below goes out before the role is checked, so even an
        // invalid or role-less request gets an answer.
        bool valid = req.Type is Typing or ExitTyping && req.ChannelId >= 1 && req.ChannelId <= ChatChannelCount();
        await s.SendGameAsync(83_718, new GuildVoiceTypeDownMessageResp { ErrorCode = valid ? 0 : 82 });
        if (!valid || s.Role is null) return;
        var state = s.WorldState;
        bool current = state.CustomData.TryGetValue(TextTypingState, out var old);
        var next = new CustomData
        {
            Id = TextTypingState,
            CustomParam = new() { Tp = CustomParam.Types.ParamType.ListLong, ListLongParam = { req.Type, req.ChannelId } }
        };
        if (req.Type == Typing)
        {
            // Repeating the exact type and channel already stored changes nothing and does not
            // count toward the rate limit.
            if (current && old.Equals(next)) return;
            long now = Now;
            // The window restarts once 10,000 ms have passed since it opened. For example, a
            // window opened at 0 still covers a request at 9,999, while a request at 10,000 opens
            // a new one.
            if (now - state.TypingWindowStartMs >= TypingWindowMs)
            {
                state.TypingWindowStartMs = now;
                state.TypingInWindow = 0;
            }
            // The counter is raised before the comparison, so starts 1 to 10 in a window are
            // stored and the 11th and later are dropped without any notification.
            if (++state.TypingInWindow > TypingStartsPerWindow) return;
            // A clone is stored, so the stored entry and the object placed in the broadcast below
            // are separate instances.
            state.CustomData[TextTypingState] = next.Clone();
        }
        else
        {
            // Leaving the typing state only matters if an entry is stored; otherwise there is
            // nothing to clear or broadcast.
            if (!current) return;
            state.CustomData.Remove(TextTypingState);
        }
        // The state is recorded even while the scene is still loading. LoadedAsync later sends
        // every stored entry through CustomAll, so only the live broadcast waits for readiness.
        if (!Ready(s)) return;
        // The message is serialized once as a PreparedMessage and shared by every viewer instead
        // of being rebuilt for each one.
        var prepared = new PreparedMessage(CustomChange, new CustomDataChange { EntityId = s.Role.Id, CustomDatas = { next } });
        foreach (var viewer in _world.Viewers(s)) await viewer.SendPreparedAsync(prepared);
    }
    /// <summary>
    /// The number of rows in ChatChannelConfig sets the upper bound of valid channel ids.
    /// </summary>
    private int ChatChannelCount() => _data.Table("ChatChannelConfig").Count;
    public WorldCoreService(World world, WorldData worldData, GameData data, RoleStore roles,
        SessionRegistry sessions, SceneService scene, CharacterService character,
        CombatService combat, BuffService buffs, MonsterService monsters, TeamService teams,
        GameLoop loop, TimeProvider clock, GmCommands gm, DungeonService dungeons,
        SeasonService seasons, DailyActivityService daily, SeasonRefineService seasonRefine,
        FirstHeartService firstHeart, PersonalService personal,
        PublicLineManager lines, ChatService chat, MountService mounts)
    {
        // All dependencies are stored before the callbacks below are registered, so the callbacks
        // can use every field.
        _world = world; _worldData = worldData; _data = data; _roles = roles; _sessions = sessions; _scene = scene; _character = character;
        _combat = combat; _buffs = buffs; _teams = teams; _clock = clock; _loop = loop; _lines = lines; _dungeons = dungeons;
        _daily = daily; _seasonRefine = seasonRefine; _firstHeart = firstHeart; _personal = personal;
        // The season start time is read once here; later changes to the season service do not
        // reach ServerInfo.
        _serverOpenSeconds = (ulong)seasons.StartTime;
        // LoadedAsync runs after a scene finishes loading for a player, and LeavingAsync runs as a
        // player leaves a scene.
        scene.AddOwnedAfterLoaded(LoadedAsync); scene.Leaving.Add(LeavingAsync);
        monsters.TargetChanged.Add(TargetChangedAsync);
        // The combat service calls these delegates for revive offers, revive eligibility,
        // item-skill revives and mount-flight skills.
        combat.ReviveOffer = OfferReviveAsync;
        combat.ReviveCheck = dungeons.ExternalReviveError;
        dungeons.SetCustomData = SetCustomAsync;
        combat.ReviveItemSkill = ReviveItemSkillAsync;
        combat.MountFlightSwitch = MountFlightSwitchAsync;
        mounts.LandFlyingRider = ForceLandAsync;
        character.WingJump = WingJumpAsync;
        character.RegisterItemAction(TaskJumpMapAction, UseQuestWingAsync);
        // Public-line admission that has to wait is handed to QueueAdmissionAsync, and line choice
        // consults PreferredLine.
        scene.QueuePublicAdmission = QueueAdmissionAsync;
        scene.PreferredLine = PreferredLine;
        // The monster and combat pending-work checks are added to the line manager's
        // HasPendingWork list.
        lines.HasPendingWork.Add(monsters.HasPendingWork);
        lines.HasPendingWork.Add(combat.HasPendingMapWork);
        lines.Retiring.Add(monsters.RetireRuntimeAsync);
        lines.Retiring.Add(chat.RetireLineAsync);
        // When a line retires, its scene variables are dropped by its world-scene key.
        lines.Retiring.Add(key =>
        {
            _sceneVariables.Remove(key.WorldScene);
            return Task.CompletedTask;
        });
        gm.Register("line", "[n|new|info] (TEST AID)", scene.LineCommandAsync);
        // The GM arguments go through long.Parse and int.Parse, which throw on non-numeric text,
        // and indexing throws when an argument is missing.
        gm.Register("worldcustom", "id value", async (s, a) => await SetCustomAsync(s, new CustomData
        {
            Id = long.Parse(a[0]),
            CustomParam = new() { Tp = CustomParam.Types.ParamType.Long, LongParam = long.Parse(a[1]) }
        }));
        gm.Register("worldleave", "seconds", (s, a) => BeginTemporaryLeaveAsync(s, int.Parse(a[0])));
        gm.Register("scenevar", "id value", (s, a) => SetSceneVariableAsync(s.WorldScene,
            new CommonPublicVar { VarId = int.Parse(a[0]), Vi64 = { long.Parse(a[1]) } }));
    }
    /// <summary>
    /// Current UTC time in Unix milliseconds from the injected clock. Every timestamp and deadline
    /// in WorldState uses this base.
    /// </summary>
    private long Now => _clock.GetUtcNow().ToUnixTimeMilliseconds();
    /// <summary>
    /// Scans every session and returns the first whose role id matches, or null, so its cost grows
    /// with the number of online sessions.
    /// </summary>
    private GameSession? Player(long uid) => _sessions.All().FirstOrDefault(s => s.Role?.Id == uid);

    /// The public-line reservation follows the party leader.
    private int PreferredLine(GameSession s, long map)
    {
        if (s.Role is null) return 0;
        long leaderId = _teams.TeamOf(s.Role.Id).Leader;
        var leader = leaderId is 0 || leaderId == s.Role.Id ? null : Player(leaderId);
        return leader is null || leader.InstanceId != 0 || leader.SceneLoading || leader.SceneEntry != map
            ? 0 : leader.LineNumber;
    }

    /// <summary>
    /// A session counts as ready once it has a role and progress and is not loading a scene; most
    /// broadcasts and handlers require this.
    /// </summary>
    private static bool Ready(GameSession s) => s.Role is not null && s.Progress is not null && !s.SceneLoading;
    public async Task LoginAsync(GameSession s)
    {
        // WorldState is replaced as a whole, so transient fields start at their defaults. A
        // missing blob, or JSON that deserializes to null, gives a fresh saved state.
        s.WorldState = new() { Saved = _roles.LoadWorldState(s.Role!.Id) is { } state
            ? JsonSerializer.Deserialize<WorldRoleState>(state) ?? new() : new() };
        // The logic time is sent in whole seconds; for example, Now = 1,700,000,123,456 ms is sent
        // as 1,700,000,123.
        await s.SendGameAsync(ServerInfo, new ServerBasicInfo { ServerOpenTime = _serverOpenSeconds, ServerLogicTime = (ulong)(Now / 1000) });
        // The visited-map list is sent only when it has at least one entry.
        if (s.WorldState.Saved.VisitedMaps.Count > 0) await VisitsAsync(s);
        // These presentation records follow the Wizard and questionnaire clients'
        // own gates, not the broad game bootstrap dataset.
        await CharacterService.SyncAsync(s, WizardSync, new DBWizardInfo(), null);
        // Both sync calls send a freshly constructed, empty record.
        await CharacterService.SyncAsync(s, QuestionnaireSync, new DBQuestionnaireData(), null);
    }
    /// <summary>
    /// Map ids are sent in ascending order, whatever order they were added in.
    /// </summary>
    private Task VisitsAsync(GameSession s) => s.SendGameAsync(VisitedMaps,
        new SyncRoleVisitMapInfoNtf { Mapid = { s.WorldState.Saved.VisitedMaps.Order() } });

    // The queried archives are presentation records. Session-scoped packets are
    // reconstructable responses, never durable SQLite world state.
    public async Task AssetsAsync(GameSession s, PlayerAssetReq req)
    {
        var response = new PlayerAssetResp();
        // An empty request means every known archive type; otherwise duplicate types in the
        // request are removed.
        long[] archives = req.AssetType.Count == 0 ? [.. AssetDatasets.Keys] : [.. req.AssetType.Distinct()];
        // Some dataset ids belong to more than one archive, for example 5009 under archives 6 and
        // 19. This set makes sure each dataset is sent once per request, while every archive that
        // holds it is still reported.
        var emitted = new HashSet<uint>();
        foreach (long archive in archives)
        {
            // Archive types missing from AssetDatasets are skipped and left out of the response.
            if (!AssetDatasets.TryGetValue(archive, out var datasets)) continue;
            bool present = false;
            foreach (uint id in datasets)
            {
                if (!s.Synced.TryGetValue(id, out var body)) continue;
                // An archive counts as present as soon as one of its datasets is cached in Synced,
                // even if that dataset was already sent under an earlier archive.
                present = true;
                if (!emitted.Add(id)) continue;
                // Contract evidence, not an independent archive: it has no
                // CRC/expiry of its own, but must come directly after the
                // Daily record it describes. Replay remains controlled by
                // that already-resolved archive.
                if (id == 5059)
                {
                    // The daily snapshot and claim/first-reward evidence are
                    // one transactional delivery boundary.
                    await _daily.ReplayClaimsAsync(s);
                }
                else if (id == 5023)
                {
                    // Durable season-2 adaptation is refine-only: restored
                    // progress is synchronized and replayed together, with no
                    // dependence on unrelated daily/grade output.
                    await _seasonRefine.ReplayAsync(s);
                }
                else if (id == 5049)
                {
                    // The shared per-colony cycle is a daily-reset archive, not
                    // a login bootstrap object or final season evidence.
                    await _firstHeart.ReplayAsync(s);
                }
                else if (id == 5016)
                {
                    // Restored classical writing progress is an existing daily
                    // personal-summary archive; compatibility proofs remain
                    // event-only in PersonalService.
                    await _personal.ReplayAsync(s);
                }
                else
                {
                    // Generic datasets are taken out of Synced and handed back to SyncAsync. The
                    // four ids above keep their Synced entries and are replayed by their own
                    // services instead.
                    s.Synced.Remove(id);
                    await CharacterService.SyncAsync(s, id, body, null);
                }
            }
            // Only archives with at least one cached dataset are listed in the reply.
            if (present) response.AssetType.Add(archive);
        }
        // One reply, under id 1023, lists the archive types that were found, after all dataset
        // syncs have been sent.
        await s.SendGameAsync(1023, response);
    }

    private async Task LoadedAsync(GameSession s)
    {
        // The handoff and scene generation are captured before the lock, so that after each await
        // the code can tell whether the session has moved on to another load.
        var handoff = s.Handoff; long generation = s.SceneGeneration;
        using var held = await CharacterService.Lock(s);
        // If another handoff, another generation or a new load has begun, this completion is stale
        // and stops here. The same check follows each await below.
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        if (!s.WorldState.Saved.VisitedMaps.Contains(s.SceneEntry))
        {
            // A new state object is built instead of changing Saved, so Saved keeps the old list
            // unless the commit succeeds.
            var next = new WorldRoleState { VisitedMaps = [.. s.WorldState.Saved.VisitedMaps] };
            next.VisitedMaps.Add(s.SceneEntry);
            var plan = _roles.NewTransaction();
            plan.RoleBlob(s.Role!.Id, "world_state", JsonSerializer.SerializeToUtf8Bytes(next));
            // Saved is swapped only in the commit callback, so the in-memory state follows what
            // was persisted.
            await _roles.CommitAsync(plan, "world/visited-map", _ => s.WorldState.Saved = next);
            if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
            await VisitsAsync(s);
        }
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        // The snapshot lists the player first and then each viewer, all tagged with entity type 3,
        // and then each visible unit with its own entity type.
        var aoi = new AoIInfoTotal { AoITickMs = 50, TickNowMs = (ulong)Now };
        aoi.AoiData.Add(new AoIInfoSingle { EntityUuid = (ulong)s.Role!.Id });
        aoi.EntityTypes[(ulong)s.Role.Id] = 3;
        foreach (var visible in _world.Viewers(s))
        {
            aoi.AoiData.Add(new AoIInfoSingle { EntityUuid = (ulong)visible.Role!.Id });
            aoi.EntityTypes[(ulong)visible.Role.Id] = 3;
        }
        foreach (var monster in s.VisibleUnits)
        {
            aoi.AoiData.Add(new AoIInfoSingle { EntityUuid = (ulong)monster.Uid });
            aoi.EntityTypes[(ulong)monster.Uid] = monster.Entity().EntityType;
        }
        await s.SendGameAsync(AoiInfo, aoi);
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        // Passing initial = true forces both the fight-status and life-status broadcasts, even if
        // the cached status already matches.
        await SyncFightAsync(s, true);
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        await BoardsAsync(s);
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        await SceneVariablesAsync(s);
        if (s.Handoff != handoff || s.SceneGeneration != generation || s.SceneLoading) return;
        // All stored custom data, including any typing state kept while loading, is sent in one
        // CustomAll message.
        if (s.WorldState.CustomData.Count > 0)
            await s.SendGameAsync(CustomAll, new CustomDataChange { EntityId = s.Role.Id, CustomDatas = { s.WorldState.CustomData.Values } });
    }

    public async Task LeavingAsync(GameSession s)
    {
        // A pending queue entry for a session that is leaving is dropped.
        _admissions.Remove(s);
        // The leaving player is still counted, so at most one remaining player means the instance
        // is emptying. Public-line scenes keep their variables until the line retires.
        if (s.InstanceId != 0 && _world.PlayersIn(s.WorldScene).Count <= 1)
            _sceneVariables.Remove(s.WorldScene);
        var state = s.WorldState;
        state.ResurrectionCastId = 0;
        // Each monster on the hatred list gets both a hatred removal and a lock removal on the
        // client before the list is cleared.
        if (state.Hatred.Count > 0)
        {
            await s.SendGameAsync(Hatred, new PlayerBeHatredNotify { RemoveEnemyList = { state.Hatred } });
            foreach (long uid in state.Hatred) await s.SendGameAsync(MonsterLocked,
                new PlayerBeMonsterLockedNotify { RemoveEnemy = uid });
        }
        // Clearing MiniMap and NameBoardSnapshot means nothing is pushed until the client reopens
        // the map, and the next board pass always resends.
        state.Hatred.Clear(); state.Monitored.Clear(); state.MiniMap = false;
        // Flying is cleared before EndMountFlightAsync removes the flight buff and clears the fly
        // bit.
        state.Flying = false; await EndMountFlightAsync(s); state.Watching = false;
        state.ReviveSource = 0; state.ReviveExpiresMs = 0; state.NameBoardSnapshot = "";
        state.QueueScene = 0; state.TemporaryLeaveUntilMs = 0;
        state.FightStatus = null;
    }
    public async Task DetailAsync(GameSession s, GetPlayerInSceneDetailReq req)
    {
        var resp = new GetPlayerInSceneDetailResp
        { BGetGuildOfficals = req.BGetGuildOfficals, BGetName = req.BGetName, BGetGuildFull = req.BGetGuildFull };
        // At most 256 distinct ids are answered. Players who are not in the caller's world scene,
        // or who are still loading, are left out without notice.
        foreach (ulong uid in req.Ids.Distinct().Take(256))
        {
            var p = Player((long)uid);
            if (p?.Role is not { } r || p.WorldScene != s.WorldScene || p.SceneLoading) continue;
            resp.Data.Add(new PlayerDetailInScene
            {
                Uid = r.Id, Name = req.BGetName ? r.Name : "",
                GuildId = p.Guild?.GuildId ?? 0,
                Official = req.BGetGuildOfficals || req.BGetGuildFull ? p.Guild?.Official ?? 0 : 0,
                HonorOfficial = req.BGetGuildOfficals || req.BGetGuildFull ? p.Guild?.HonorOfficial ?? 0 : 0,
                GuildName = req.BGetGuildFull ? p.Guild?.GuildName ?? "" : "",
                Icon = req.BGetGuildFull ? p.Guild?.GuildIcon?.Clone() : null
            });
        }
        await s.SendGameAsync(PlayerDetail, resp);
    }
    public async Task MiniMapAsync(GameSession s, MiniMapStatus req)
    {
        // The open flag is stored even when the session is not ready, so the once-per-second pass
        // in TickAsync starts pushing snapshots once it is.
        s.WorldState.MiniMap = req.IsOpen;
        if (req.IsOpen && Ready(s)) await MiniMapSnapshotAsync(s);
    }
    private async Task MiniMapSnapshotAsync(GameSession s)
    {
        var msg = new MiniMapMsg();
        // Every ready player in the scene is included, the caller too, with the value of
        // Stats(p)[2000] as Hp, floored at 0, and camp 1.
        foreach (var p in _world.PlayersIn(s.WorldScene).Where(Ready))
            msg.MiniInfo.Add(new MiniMapInfo { Uid = (ulong)p.Role!.Id, Pos = p.Position.Clone(), Camp = 1, Hp = (ulong)Math.Max(0, _character.Stats(p)[2000]) });
        // Only units visible to the caller that are monsters and alive are listed, using
        // CampOverride when it is set and the template camp otherwise.
        foreach (var monster in s.VisibleUnits.OfType<MonsterUnit>().Where(m => !m.Dead))
            msg.MiniInfo.Add(new MiniMapInfo { Uid = (ulong)monster.Uid, Pos = monster.Pos,
                Camp = (ulong)(monster.CampOverride ?? monster.Template.Camp),
                NpcConfigId = (ulong)monster.Template.NpcId, Hp = (ulong)Math.Max(0, monster.Hp) });
        await s.SendGameAsync(MiniMap, msg);
    }
    public async Task ViewAsync(GameSession s, ulong nameBoardLimit)
    {
        // The limit is capped at 1000, and the snapshot is cleared so that the next board pass is
        // sent even if its content has not changed.
        s.WorldState.NameBoardLimit = Math.Min(nameBoardLimit, 1000);
        s.WorldState.NameBoardSnapshot = "";
        if (Ready(s)) await BoardsAsync(s);
    }
    /// <summary>
    /// Name boards cover ready players in the same scene that are not already in the caller's
    /// visible set, nearest first, up to NameBoardLimit. TickAsync passes one shared boards cache,
    /// so each player's board is built once per pass instead of once for each recipient.
    /// </summary>
    private async Task BoardsAsync(GameSession s, Dictionary<GameSession, EntityNameBoard>? boards = null)
    {
        var notify = new NameBoardListNotify();
        EntityNameBoard Board(GameSession p) => boards is null ? NameBoard(p)
            : boards.TryGetValue(p, out var value) ? value : boards[p] = NameBoard(p);
        foreach (var p in _world.PlayersIn(s.WorldScene).Where(p => p != s && Ready(p) && !s.Visible.Contains(p))
                     .OrderBy(p => Distance(s.Position, p.Position)).Take((int)s.WorldState.NameBoardLimit))
            notify.Datas.Add(Board(p));
        // If no other player qualifies, for example with a limit of 0 or an empty scene, the list
        // carries the caller's own board, so it is never sent empty.
        if (notify.Datas.Count == 0) notify.Datas.Add(Board(s));
        // The serialized packet, encoded as Base64, is the change signature; an identical list is
        // not sent again.
        var signature = Convert.ToBase64String(notify.ToByteArray());
        if (signature == s.WorldState.NameBoardSnapshot) return;
        await s.SendGameAsync(NameBoards, notify);
        s.WorldState.NameBoardSnapshot = signature;
    }
    private EntityNameBoard NameBoard(GameSession p)
    {
        // The maximum HP comes from entity property 101, and falls back to Stats[101] when that
        // property is missing or not positive.
        long max = p.EntityProperties.FirstOrDefault(t => t.Id == 101).Data;
        if (max <= 0) max = _character.Stats(p)[101];
        // Current HP defaults to the maximum and is clamped between 0 and the maximum; for
        // example, CurrentHp 1,500 with a maximum of 1,200 reports 1,200.
        long current = Math.Clamp(p.CurrentHp ?? max, 0, max);
        return new EntityNameBoard
        {
            Uid = (ulong)p.Role!.Id, CampId = 1, Lv = (ulong)p.Progress!.Level,
            GuildId = (ulong)(p.Guild?.GuildId ?? 0), HpMax = (ulong)Math.Max(0, max),
            CurHp = (ulong)Math.Max(0, current),
            PosX = (ulong)(long)MathF.Floor(p.Position.X), PosY = (ulong)(long)MathF.Floor(p.Position.Y), PosZ = (ulong)(long)MathF.Floor(p.Position.Z)
        };
    }
    public Task QueryNpcAsync(GameSession s, QueryCurrentNpcReq req)
    {
        var response = new QueryCurrentNpcResp();
        var map = _worldData.Map(s.SceneEntry);
        // For each of up to 256 distinct points, the point is reported if the map's static NPC
        // list has this config id with an Id or AreaID equal to the point, or if a living monster
        // in the caller's world scene with this NPC id has that home point.
        foreach (int point in req.PointIDs.Distinct().Take(256))
            if (map is not null && map.Npcs.Any(n => n.NpcId == req.NpcConfigID &&
                    (GameData.Int(n.Entry,"Id") == point || GameData.Int(n.Entry,"AreaID") == point)) ||
                _world.AllUnits().OfType<MonsterUnit>().Any(m => m.WorldScene == s.WorldScene &&
                    !m.Dead && m.Home.Id == point && m.Template.NpcId == req.NpcConfigID)) response.PointIDs.Add(point);
        return s.SendGameAsync(QueryNpc, response);
    }
    public Task UnviewAsync(GameSession s, SyncAoIUnviewReq req)
    {
        var response = new AoIViewChangeData();
        // Builds the set of ids the server currently considers visible to the caller, players and
        // units together.
        var current = s.Visible.Where(p => p.Role is not null).Select(p => p.Role!.Id)
            .Concat(s.VisibleUnits.Select(u => u.Uid)).ToHashSet();
        // Requested ids that the server no longer considers visible are echoed back so the client
        // can drop them. The caller's own id is never included, and at most 256 distinct ids are
        // checked.
        foreach (long id in req.Uuids.Distinct().Take(256)) if (id != s.Role!.Id && !current.Contains(id)) response.LeaveAoi.Add((ulong)id);
        return s.SendGameAsync(AoiUnview, response);
    }
    private async Task TargetChangedAsync(MonsterUnit monster, GameSession? before, GameSession? after)
    {
        // Remove and Add return whether the hatred set changed, so notifications go out only on a
        // real change; a repeated target event sends nothing.
        if (before?.Role is not null && before.WorldState.Hatred.Remove(monster.Uid))
        {
            await before.SendGameAsync(Hatred, new PlayerBeHatredNotify { RemoveEnemyList = { monster.Uid } });
            await before.SendGameAsync(MonsterLocked, new PlayerBeMonsterLockedNotify { RemoveEnemy = monster.Uid });
        }
        // The new target is tracked only if it is in the monster's world scene.
        if (after?.Role is not null && after.WorldScene == monster.WorldScene && after.WorldState.Hatred.Add(monster.Uid))
        {
            await after.SendGameAsync(Hatred, new PlayerBeHatredNotify { AddEnemyList = { monster.Uid } });
            await after.SendGameAsync(MonsterLocked, new PlayerBeMonsterLockedNotify { AddEnemy = monster.Uid });
        }
    }
    private async Task SyncFightAsync(GameSession s, bool initial = false)
    {
        // Dead takes precedence; otherwise bit 15 of StatusBits chooses Fight when it is set and
        // Idle when it is clear.
        var next = s.Dead ? EFightStatus.Dead
            : (s.StatusBits & (1L << 15)) == 0 ? EFightStatus.Idle : EFightStatus.Fight;
        if (initial || s.WorldState.FightStatus != next)
        {
            var previous = s.WorldState.FightStatus;
            await ToSelfAndViewersAsync(s, FightStatus, new PlayerFightStatusNotify { PlayerId = s.Role!.Id, Status = next });
            // The operators group as (previous == Dead) != s.Dead. For example, a previous status
            // of Fight with the player now dead gives false != true, so the life status is sent;
            // Idle to Fight gives false != false, so it is not.
            if (initial || previous == EFightStatus.Dead != s.Dead)
                await ToSelfAndViewersAsync(s, LifeStatus, new PlayerLifeStatusNotify
                { EntityId = s.Role.Id, PlayerLifeStatus = s.Dead ? EPlayerLifeStatus.Dead : EPlayerLifeStatus.Alive });
            // The new status is cached only after both broadcasts, so the next pass compares
            // against what was actually sent.
            s.WorldState.FightStatus = next;
        }
    }
    public async Task WatchAsync(GameSession s, ScenePerformaceWatchReq req)
    {
        // A session that is not ready, or a dead player, gets an error reply and the watch state
        // is left unchanged.
        if (!Ready(s) || s.Dead) { await ErrorAsync(s, PerformanceWatch, 284); return; }
        s.WorldState.Watching = req.StartWatch;
        await ToSelfAndViewersAsync(s, WatchState, new EntityWatchStateNotify { Uuid = (ulong)s.Role!.Id, WatchState = req.StartWatch ? Romsg.WatchState.Watching : Romsg.WatchState.None });
    }
    public async Task MonitorAsync(GameSession s, MonitorCustomDataReq req)
    {
        // The request is taken all or nothing: more than 256 ids, or a single id that does not
        // resolve, rejects it and leaves the previous monitor set in place.
        bool valid = req.EntityIds.Count <= 256 && req.EntityIds.All(id => Entity(s, id) is not null);
        if (valid)
        {
            // A valid request replaces the monitor set instead of adding to it.
            s.WorldState.Monitored.Clear();
            s.WorldState.Monitored.UnionWith(req.EntityIds);
            foreach (long id in s.WorldState.Monitored)
            {
                var snapshot = new CustomDataChange { EntityId = id }; snapshot.CustomDatas.Add(Entity(s, id)!.CustomDatas);
                // Entities without custom data send no initial snapshot, but they stay monitored
                // for later SetCustomAsync changes.
                if (snapshot.CustomDatas.Count > 0) await s.SendGameAsync(MonitorSync, snapshot);
            }
        }
        await s.SendGameAsync(MonitorCustom, new MonitorCustomDataResp { Result = valid ? 0 : 82 });
    }
    private EntityBase? Entity(GameSession viewer, long id)
    {
        // An id first resolves as a ready player in the same world scene who is the viewer or is
        // in the viewer's visible set.
        if (Player(id) is { } p && Ready(p) && p.WorldScene == viewer.WorldScene && (p == viewer || viewer.Visible.Contains(p)))
            return RoleSessionService.PlayerEntity(p);
        // Next it tries a unit the viewer can see in the same world scene, and last a static NPC
        // of the viewer's scene entry; if none match, the result is null.
        if (viewer.VisibleUnits.FirstOrDefault(u => u.Uid == id && u.WorldScene == viewer.WorldScene) is { } unit) return unit.Entity();
        var npc = _worldData.Npc(id);
        return npc is null || npc.SceneEntry != viewer.SceneEntry ? null : SceneService.NpcEntity(npc);
    }

    // StuckEscape is a visible transport action. Its only failure surfaces are
    // a disabled/invalid destination, death, and a separate 10s cooldown; it
    // is neither hostile nor requires an AntiCheat report.
    public async Task EscapeAsync(GameSession s, StuckEscapeReq req)
    {
        // The first matching condition sets the code: not ready 284, dead 181, stuck escape
        // disabled or map config missing 82, then a cooldown of 10,000 ms since the last escape
        // 161.
        int error = !Ready(s) ? 284 : s.Dead ? 181
            : _data.Row("MapConfig", s.SceneEntry) is not { } map || GameData.Int(map, "_StuckEscape") == 0 ? 82
            : Now - s.WorldState.LastEscapeMs < TypingWindowMs ? 161 : 0;
        var at = _worldData.Map(s.SceneEntry)?.Born;
        // A map without a born point replaces any earlier code with 266, because there is nowhere
        // to send the player.
        if (at is null) error = 266;
        await s.SendGameAsync(StuckEscape, new StuckEscapeRsp { Result = error });
        if (error != 0) return;
        // The cooldown is stamped only after a successful reply, so a failed attempt does not
        // restart it.
        s.WorldState.LastEscapeMs = Now;
        await _scene.TeleportInMapAsync(s, at.Value);
    }

    public async Task RecoverAsync(GameSession s)
    {
        // Recovery needs a deadline that is still in the future; with no pending leave the
        // deadline is 0, so the request gets an error.
        if (s.WorldState.TemporaryLeaveUntilMs <= Now)
        { await ErrorAsync(s, RecoverLeave, 82); return; }
        s.WorldState.TemporaryLeaveUntilMs = 0;
        await s.SendGameAsync(TempLeave, new TempLeaveNtf { CountdownSeconds = 0 });
    }

    public void Tick(GameTime time)
    {
        // If the previous run has not finished, this tick is skipped instead of queued, so runs
        // never overlap.
        if (_ticking) return;
        _ticking = true;
        _loop.PostRuntime(async () =>
        {
            // The flag is cleared in finally, so a run that throws does not stop later ticks.
            try { await TickAsync(); }
            finally { _ticking = false; }
        }, "Tick");
    }
    private async Task TickAsync()
    {
        // Fight status is checked on every tick for every ready session, so entering and leaving
        // combat are noticed quickly.
        foreach (var state in _sessions.All().Where(Ready)) await SyncFightAsync(state);
        // The rest runs at most once per 1000 ms. For example, with Now = 5,200 and the next slot
        // at 5,000, it runs and the next slot becomes 6,200.
        if (Now < _nextSnapshotMs) return; _nextSnapshotMs = Now + 1000;
        // SceneLoading and handoff timeouts intentionally advance on snapshot
        // cadence. A stalled client must not monopolize its whole line.
        foreach (var watched in _sessions.All()) _scene.ExpireLineLoad(watched);
        await _lines.RetireEmptyAsync();
        // One board cache is shared by all recipients in this pass.
        var boards = new Dictionary<GameSession, EntityNameBoard>();
        foreach (var s in _sessions.All().Where(Ready))
        {
            await BoardsAsync(s, boards);
            if (s.WorldState.MiniMap) await MiniMapSnapshotAsync(s);
            // A player still flying is forced to land once they can no longer fly here or their
            // mount's flight skill no longer matches the recorded buff.
            if (s.WorldState.Flying && (!CanFly(s) || MountFlightLost(s))) await ForceLandAsync(s);
            // A temporary leave whose deadline has passed without a recover request moves the
            // player out of the scene.
            if (s.WorldState.TemporaryLeaveUntilMs > 0 &&
                s.WorldState.TemporaryLeaveUntilMs <= Now) await ForceLeaveAsync(s);
        }
        // Queued admissions are tried after the per-player work, so players who were just forced
        // out are already in their new state.
        await AdmitQueuedAsync();
        // TeamTargetAndEnemy is a local roster snapshot that ordinarily starts
        // empty. If a team disbands while members are still in its map, one
        // empty packet fully replaces the stale target/enemy cache.
        foreach (var stale in _sessions.All().Where(s => Ready(s) && _teams.TeamOf(s.Role!.Id).Item1 == 0
                     && s.WorldState.TeamTargetSnapshot.Length > 0))
        {
            await stale.SendGameAsync(TeamTargets, new TeamTargetAndEnemy());
            stale.WorldState.TeamTargetSnapshot = "";
        }
        // Every known local team in each current scene shares one leader target
        // and one deterministic enemy union.
        foreach (var local in _sessions.All().Where(Ready).GroupBy(q => (Team: _teams.TeamOf(q.Role!.Id).Item1, q.WorldScene))
                     .Where(g => g.Key.Team != 0))
        {
            var first = local.First(); var leader = Player(_teams.TeamOf(first.Role!.Id).Leader);
            // The leader's lock target is included only when the leader is in this group's world
            // scene; otherwise it is 0.
            var packet = new TeamTargetAndEnemy { LeaderTargetId = leader?.WorldScene == local.Key.WorldScene ? leader.LockTarget : 0 };
            // The enemy list is the sorted union of the members' hatred sets, so the bytes, and
            // therefore the signature, stay the same when nothing has changed.
            packet.TeamEnemyList.Add(local.SelectMany(r => r.WorldState.Hatred).Distinct().Order());
            string signature = Convert.ToBase64String(packet.ToByteArray());
            // Each member gets the packet only if their last stored signature differs.
            foreach (var s in local) if (s.WorldState.TeamTargetSnapshot != signature)
            {
                await s.SendGameAsync(TeamTargets, packet); s.WorldState.TeamTargetSnapshot = signature;
            }
        }
    }
    public async Task ToSelfAndViewersAsync(GameSession s, uint id, IMessage body)
    {
        // The message is prepared once and sent to the player first, then to each current viewer.
        var prepared = new PreparedMessage(id, body); await s.SendPreparedAsync(prepared);
        foreach (var v in _world.Viewers(s)) await v.SendPreparedAsync(prepared);
    }
    /// <summary>
    /// Errors go out as message 99,999, carrying the origin id and one empty string parameter.
    /// </summary>
    public static Task ErrorAsync(GameSession s, uint origin, int code) => s.SendGameAsync(99_999,
        new APIErrorMsg { ErrorCode = code, OriginMsgId = origin, ErrorParams = { new ErrorParam { ParamType = ErrorParamType.ErrorParamString, ParamValue = { "" } } } });

    /// <summary>
    /// Null vectors count as not finite, so one call rejects both missing and NaN or infinite
    /// positions.
    /// </summary>
    internal static bool Finite(Vec3? p) => p is not null && float.IsFinite(p.X) && float.IsFinite(p.Y) && float.IsFinite(p.Z);
    internal static float Distance(Vec3 a, Vec3 b) => MathF.Sqrt(
        (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));

    /// <summary>
    /// Flight needs a ready, living player on a map with _iFly set to 1, plus at least one
    /// unexpired buff whose BuffConfig _kBuffCategory array contains 3100000.
    /// </summary>
    private bool CanFly(GameSession s) => Ready(s) && !s.Dead &&
        _data.Row("MapConfig", s.SceneEntry) is { } map && GameData.Int(map, "_iFly") == 1 &&
        s.Buffs.Any(buff => buff.ExpireMs > Now && _data.Row("BuffConfig", buff.ConfigId) is { } row
            && row.TryGetProperty("_kBuffCategory", out var categories)
            && categories.ValueKind == JsonValueKind.Array
            && categories.EnumerateArray().Any(c => GameData.Number(c) == 3100000));

    /// <summary>
    /// True when a mount-flight buff is recorded and the Land skill that FlySkills now returns
    /// differs from it, including when FlySkills returns null.
    /// </summary>
    private bool MountFlightLost(GameSession session) => session.WorldState.MountFlightBuff != 0
        && MountService.FlySkills(_data, session)?.Land != session.WorldState.MountFlightBuff;

    // It consumes no authoritative MP/resource. Enable adds the exact 1002
    // flight category; disable, card switch, map/death/cancel removal ends it.
    private async Task MountFlightSwitchAsync(GameSession s, int skillId, Vec3 aimed)
    {
        var role = s.Role;
        // Nothing happens without a role or without mount flight skills; the first skill returned
        // enables flight and the second disables it.
        if (role is null || MountService.FlySkills(_data, s) is not (var start, var fly)) return;
        bool enable = skillId == start;
        // A request that matches the current flying state, or a disable request with any skill
        // other than the second one, is ignored.
        if (enable == s.WorldState.Flying || (!enable && skillId != fly)) return;
        var origin = s.Position.Clone();
        // If MountFlight.Plan returns no movement plan, nothing changes: no buff, no state and no
        // broadcast.
        if (MountFlight.Plan(_data, skillId, enable, _worldData.Map(s.SceneEntry), origin, aimed) is not { } move) return;
        if (enable)
        {
            // The buff id that was granted is recorded, so EndMountFlightAsync later removes
            // exactly that buff.
            await _buffs.AddAsync(s, fly, FlyBuffMs, role.Id);
            s.WorldState.Flying = true;
            s.WorldState.MountFlightBuff = fly;
            s.WorldState.LastFlyMs = Now;
            await SetFlyBitAsync(s, true);
        }
        else
        {
            s.WorldState.Flying = false;
            await EndMountFlightAsync(s);
        }
        // The skill carry runs from the original position to the planned end over the planned
        // duration, and the end point is then committed through the world move.
        s.CarryBySkill(origin, move.End, Now, move.MoveMs);
        s.LastWalkUtc = DateTime.UtcNow; s.Walking = false;
        await ToSelfAndViewersAsync(s, 31112, new SkillStartMoveNotify
        {
            EntityID = (ulong)role.Id, StartPos = origin, EndPos = move.End.Clone(),
            SkillConfigId = skillId, EffectId = move.EffectId, StartTimestampMs = Now,
            MoveType = 5, Face = s.Face, MoveTimeMs = move.MoveMs,
        });
        await _world.MoveAsync(s, new WalkReq { Pos = move.End.Clone(), Dir = s.Face, Face = s.Face, BStop = true }, true);
    }

    private async Task EndMountFlightAsync(GameSession s)
    {
        int granted = s.WorldState.MountFlightBuff;
        s.WorldState.MountFlightBuff = 0;
        // All buffs with the granted config id are removed. When none was recorded (0) nothing is
        // removed, but the fly bit is still cleared.
        foreach (var buff in s.Buffs.Where(b => granted != 0 && b.ConfigId == granted).ToList())
            await _buffs.RemoveAsync(s, buff);
        await SetFlyBitAsync(s, false);
    }

    private async Task SetFlyBitAsync(GameSession s, bool flying)
    {
        // The bit is added or masked out; if StatusBits would not change, nothing is broadcast.
        long next = flying ? s.StatusBits | FlyBit : s.StatusBits & ~FlyBit;
        if (next == s.StatusBits) return;
        s.StatusBits = next;
        await ToSelfAndViewersAsync(s, 31048, new AOIAttrChange
        {
            EntityUuid = (ulong)s.Role!.Id,
            StateInfo = new() { Data = new() { Values = { (ulong)s.StatusBits } } }
        });
    }

    private async Task<bool> WingJumpAsync(GameSession s, long scene)
    {
        // Unknown scenes fail. A different scene is entered at its arrival point.
        if (_worldData.Map(scene) is not { } map) return false;
        if (scene != s.SceneEntry) return await _scene.EnterSceneAsync(s,
            scene, map.KafraArrival, 0, 0);
        var spots = await _worldData.RandomSpotsAsync(map, scene);
        // The scene is checked again after the await, because the player may have changed scene
        // while the random spots were being loaded.
        if (spots.Count == 0 || s.SceneEntry != scene) return false;
        await _scene.TeleportInMapAsync(s, spots[Random.Shared.Next(spots.Count)]);
        return true;
    }
    public async Task FlySwitchAsync(GameSession s, FlySwitchReq req)
    {
        // The height must be a finite value from 0 to 50. Taking off also requires CanFly and not
        // already flying.
        if (!Ready(s) || s.Dead || !float.IsFinite(req.Height) || req.Height is < 0 or > 50 ||
            (req.IsFly && (!CanFly(s) || s.WorldState.Flying)))
        { await ErrorAsync(s, FlySwitch, 82); return; }
        // A landing request while not flying does nothing and sends no reply.
        if (!req.IsFly) { if (s.WorldState.Flying) await LandAsync(s, s.Position, s.Face); return; }
        var pos = s.Position.Clone();
        // The rise is capped by the flight speed; for example, a speed of 8 with a requested
        // height of 20 rises 8.
        pos.Y += Math.Min(req.Height, FlightSpeed(s));
        // Take-off is refused if the new height is more than 50 above the ground point below the
        // player.
        if (_worldData.Map(s.SceneEntry) is not { } map || pos.Y > map.Grounded(new MapPoint(pos.X, pos.Y, pos.Z,
            s.Face)).Y + 50)
        { await ErrorAsync(s, FlySwitch, 82); return; }
        s.WorldState.Flying = true;
        s.WorldState.LastFlyMs = Now;
        await MoveFlightAsync(s, pos, s.Face, new Vec3(), true, MovementTransitionType.MoveTransFlyUp);
    }
    /// <summary>
    /// MountFlyMaxSpeed divided by 100, at least 1; without the parameter, the session speed
    /// divided by 100. For example, 600 gives 6 and 50 gives 1.
    /// </summary>
    private float FlightSpeed(GameSession s) => _data.Table("PublicParamConfig")
        .TryGetValue("MountFlyMaxSpeed", out var row) ? Math.Max(1f, (float)(GameData.Number(row) ?? s.Speed) / 100)
        : Math.Max(1f, s.Speed / 100f);
    public async Task FlyMoveAsync(GameSession s, FlyMoveReq req)
    {
        float maximum = FlightSpeed(s);
        var map = _worldData.Map(s.SceneEntry);
        float? floor = !Finite(req.Pos) || map is null ? null : MountFlight.Floor(map, req.Pos);
        // The position and direction must be finite, the direction no longer than 2, and the
        // height from 1 below to 50 above the floor under the target; otherwise the client is told
        // off and snapped back.
        if (!s.WorldState.Flying || !CanFly(s) || !Finite(req.Pos) || !Finite(req.Dir) || !float.IsFinite(req.Face) ||
            Distance(new(), req.Dir) > 2 || floor is not {} f || req.Pos.Y < f - 1 || req.Pos.Y > f + 50)
        { await ErrorAsync(s, FlyMove, 82); await CorrectFlightAsync(s); return; }
        float distance = Distance(s.Position, req.Pos);
        // The flight allowance spends the distance against the maximum speed over elapsed time;
        // overspending is reported as refused and the client is snapped back.
        if (!s.FlightAllowance.TrySpend(DateTime.UtcNow, maximum, distance))
        {
            _scene.Cheats.Refused(s, "flight", $"scene {s.SceneEntry} {distance:F1} m beyond the flight budget at {maximum:F1} m/s");
            await ErrorAsync(s, FlyMove, 82); await CorrectFlightAsync(s); return;
        }
        // The last flight time is stamped only for accepted moves.
        s.WorldState.LastFlyMs = Now;
        await MoveFlightAsync(s, req.Pos, req.Face, req.Dir, req.BStop, MovementTransitionType.MoveTransNormal);
    }
    public async Task FreeFallAsync(GameSession s, FreeFallJumpReq req)
    {
        // A free fall must be to a point within 50 in 3D, no more than 1 above the current height
        // and within 3 horizontally.
        if (!Ready(s) || s.Dead || !s.WorldState.Flying || !Finite(req.ToPos) || !float.IsFinite(req.Face) ||
            Distance(s.Position, req.ToPos) > 50 || req.ToPos.Y > s.Position.Y + 1 ||
            MonsterService.Distance(s.Position.X, s.Position.Z, req.ToPos.X, req.ToPos.Z) > 3)
        { await ErrorAsync(s, FreeFall, 82); return; }
        await LandAsync(s, req.ToPos, req.Face);
    }
    private Task ForceLandAsync(GameSession s)
    {
        // A forced landing uses the ground below when MountFlight.GroundBelow finds one, and
        // otherwise the current position.
        return s.WorldState.Flying ? LandAsync(s,
            MountFlight.GroundBelow(_worldData.Map(s.SceneEntry), s.Position) ?? s.Position, s.Face) : Task.CompletedTask;
    }
    private async Task LandAsync(GameSession s, Vec3 requested, float face)
    {
        var map = _worldData.Map(s.SceneEntry);
        if (map is null) return;
        var at = map.Grounded(new MapPoint(requested.X, requested.Y, requested.Z, face));
        // The grounded point must be walkable; otherwise an error with the FreeFall origin is
        // sent, whichever path called this, and the player stays flying.
        if (!map.IsWalkable(at.X, at.Y, at.Z))
        { await ErrorAsync(s, FreeFall, 82); return; }
        s.WorldState.Flying = false;
        await EndMountFlightAsync(s);
        await MoveFlightAsync(s, new() { X = at.X, Y = at.Y, Z = at.Z }, face, new(),
            true, MovementTransitionType.MoveTransLanding);
        // FixLand tells the player and viewers that the landing is final, after the movement
        // notification.
        await ToSelfAndViewersAsync(s, FixLand, new FixLandNtf { Uuid = s.Role!.Id });
    }
    private async Task CorrectFlightAsync(GameSession s)
    {
        if (s.Role is null) return;
        // Sends a force-teleport back to the position the server holds, so a rejected client
        // movement does not persist on screen.
        await s.SendGameAsync(31081, new MovementChangeNtf { Uid = s.Role.Id,
            TransType = MovementTransitionType.MoveTransForceTeleport,
            MovementInfo = new() { Pos = s.Position.Clone(), Face = s.Face, ServerTime = Now } });
    }
    private async Task MoveFlightAsync(GameSession s, Vec3 pos, float face, Vec3 direction, bool stop,
        MovementTransitionType transition)
    {
        var info = new MovementInfo { Pos = pos.Clone(), Face = face, ServerTime = Now, MoveType = MovementType.MoveTypeNone };
        float length = Distance(new(), direction);
        // A velocity is sent only for a move that does not stop and has a real direction; the
        // velocity is the unit direction times the flight speed. For example, direction (0, 0, 2)
        // at speed 6 gives (0, 0, 6).
        if (!stop && length > .0001f)
        {
            float speed = FlightSpeed(s);
            info.MoveType = MovementType.MoveTypeMove; info.MoveDuration = 1000;
            info.MovementMove = new()
            {
                StartVelocity = new() { X = direction.X / length * speed,
                    Y = direction.Y / length * speed, Z = direction.Z / length * speed },
                AccVelocity = new()
            };
        }
        // The previous position is kept before the move, and combat is told the player moved.
        s.PreviousPosition = s.Position; s.Position = pos.Clone(); s.Face = face;
        s.LastWalkUtc = DateTime.UtcNow; s.Walking = false; _combat.PlayerMoved(s);
        var notify = new MovementChangeNtf { Uid = s.Role!.Id, TransType = transition, MovementInfo = info };
        await s.SendGameAsync(31081, notify);
        // The same notification object goes to the world move, so viewers see the same movement
        // data as the player.
        await _world.MoveAsync(s, new WalkReq { Pos = pos.Clone(), Face = face, BStop = true, SpeedRate = 1 }, false, notify);
    }

    private async Task<int> UseQuestWingAsync(ItemActionUse use)
    {
        var s = use.Session;
        long map = use.Arg(1), point = use.Arg(2);
        // Return code 28 covers instances, scene loading and maps without flight; 151 an unknown
        // target map or point; 154 a failed commit.
        if (s.InstanceId != 0 || s.SceneLoading) return 28;
        if (_data.Row("MapConfig", s.SceneEntry) is not { } current || GameData.Int(current, "_iFly") != 1) return 28;
        if (_data.Row("MapConfig", map) is null || _worldData.Map(map)?.Points.ContainsKey(point) != true)
            return 151;
        // The item action is committed before any teleport; the teleport itself runs only after
        // the reply, through AfterReply.
        bool committed = await _character.CommitItemActionAsync(use, null, null, (map, point), "cd13a/character-item-action");
        if (!committed) return 154;
        use.AfterReply = () => _scene.TaskTrackTeleportAsync(s, map, point);
        return 0;
    }

    private async Task<bool> ReviveItemSkillAsync(GameSession source, GameSession target, JsonElement skill)
    {
        if (!Ready(source) || !Ready(target) || source.Dead || source.WorldScene != target.WorldScene
            || _dungeons.ExternalReviveError(target) != 0 || !_combat.TryClaimRevive(target)) return false;
        try
        {
            // HP and SP default to 1,000 each; each [2, value, 101] or [2, value, 102] entry
            // overwrites them, so the last matching entry wins.
            long hp = 1_000, sp = 1_000;
            if (skill.TryGetProperty("_kDamageParamExtra", out var extra) && extra.ValueKind == JsonValueKind.Array)
                foreach (var p in extra.EnumerateArray())
                    if (p.ValueKind == JsonValueKind.Array && p.GetArrayLength() >= 3 && GameData.Number(p[0]) == 2 &&
                        GameData.Number(p[2]) == 101) hp = (long)(GameData.Number(p[1]) ?? 1_000);
                    else if (p.ValueKind == JsonValueKind.Array && p.GetArrayLength() >= 3 && GameData.Number(p[0]) == 2 &&
                        GameData.Number(p[2]) == 102) sp = (long)(GameData.Number(p[1]) ?? 1_000);
            if (!_combat.CommitReviveClaim(target, hp, sp)) return false;
            _dungeons.RecordExternalRevive(target);
            await _combat.PublishReviveAsync(target);
            await _dungeons.PublishExternalReviveAsync(target);
            return true;
        }
        finally { _combat.ReleaseReviveClaim(target); }
    }

    public async Task HelpAsync(GameSession s, EntityReliveHelpReq req)
    {
        // The cooldown is SOSCD seconds times 1000, or 8,000 ms when it is missing; for example,
        // SOSCD 5 gives 5,000 ms.
        long cooldown = _data.Table("PublicParamConfig").TryGetValue("SOSCD", out var public0)
            ? (long)(GameData.Number(public0) ?? 8) * 1000 : 8_000;
        // Checks run in order: a target other than self, not dead, not ready, then the cooldown.
        int error = req.TargetEntityID != s.Role!.Id ? 82
            : !s.Dead ? 551 : !Ready(s) ? 284
            : Now - s.WorldState.LastHelpMs < cooldown ? 571 : 0;
        await s.SendGameAsync(ReliveHelp, new EntityReliveHelpResp { Result = error });
        if (error != 0) return;
        s.WorldState.LastHelpMs = Now;
        await ToSelfAndViewersAsync(s, LifeStatus, new PlayerLifeStatusNotify { EntityId = s.Role.Id,
            PlayerLifeStatus = EPlayerLifeStatus.Help });
    }

    private static bool BelowRevivedBase(GameSession source, GameSession target)
    {
        // The first proc buff entry for ReviveBuffEffect supplies the first value, parsed with
        // invariant culture, as a level threshold; the target must be below it. No entry, a value
        // that does not parse, or a null level gives false.
        if (source.TalentProcBuffs.FirstOrDefault(t => t.SkillId == ReviveBuffEffect).Buffs is { Length: >= 1 } values &&
            double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double below))
            return target.Progress?.Level < below;
        return false;
    }

    internal static (long Hp, long Sp) ReviveRates(JsonElement skill, bool raised)
    {
        long? hp = null, sp = null;
        if (skill.TryGetProperty("_kDamageParamExtra", out var extra) && extra.ValueKind == JsonValueKind.Array)
            foreach (var p in extra.EnumerateArray())
                if (p.ValueKind == JsonValueKind.Array && p.GetArrayLength() >= 3 && GameData.Number(p[0]) == 2)
                {
                    long value = (long)(GameData.Number(p[1]) ?? 0);
                    // When raised is set, the first 101 and 102 entries win; otherwise later
                    // entries overwrite earlier ones. For example, [2,3000,101] followed by
                    // [2,6000,101] gives 3000 when raised and 6000 when not.
                    if (GameData.Number(p[2]) == 101 && (!raised || hp is null)) hp = value;
                    if (GameData.Number(p[2]) == 102 && (!raised || sp is null)) sp = value;
                }
        // Rates that no entry supplies default to 10,000.
        return (hp ?? 10_000, sp ?? 10_000);
    }

    private async Task OfferReviveAsync(GameSession source, GameSession target, JsonElement skill)
    {
        if (!target.Dead || !Ready(source) || !Ready(target) || source.WorldScene != target.WorldScene ||
            _dungeons.ExternalReviveError(target) != 0) return;
        var state = target.WorldState;
        state.ReviveSource = source.Role!.Id;
        // A new invitation overwrites any earlier one from another source and expires 30,000 ms
        // after it is made.
        state.ReviveExpiresMs = Now + 30_000;
        (state.ReviveHpRate, state.ReviveSpRate) = ReviveRates(skill, BelowRevivedBase(source, target));
        await target.SendGameAsync(ReliveInvitation, new EntityReliveReceiveInviteNotify { SourceEntityID = source.Role.Id,
            TargetEntityID = target.Role.Id, Position = target.Position.Clone(), EndTimestampMs = state.ReviveExpiresMs });
    }
    public async Task AcceptReviveAsync(GameSession s, EntityReliveInviteAcceptReq req)
    {
        var state = s.WorldState;
        var source = Player(req.SourceEntityID);
        // Checks run in order: the player must be dead, the source must match a live invitation
        // that has not expired, and both players must be ready in the same scene; then dungeon
        // rules apply.
        int error = !s.Dead ? 551
            : state.ReviveSource != req.SourceEntityID || state.ReviveSource == 0 ? 572 : state.ReviveExpiresMs <= Now ? 563
            : source is null || source.Dead || !Ready(source) || !Ready(s) || source.WorldScene != s.WorldScene ? 566
            : _dungeons.ExternalReviveError(s);
        long hp = state.ReviveHpRate, sp = state.ReviveSpRate;
        bool claimed = false;
        // Vanilla cast/channel interruption first presents EReviveError 28.
        // A terminal failure is still not a live ReviveReceiver or a channel
        // interruption; it must not restore the target, close the consent
        // state or publish accepted/immediate relive packets.
        if (error == 0 && req.IsAccept)
        {
            // Accepting commits the revive with the rates stored when the invitation was offered.
            claimed = _combat.TryClaimRevive(s);
            if (!claimed || !_combat.CommitReviveClaim(s, hp, sp))
            { error = s.Dead ? 28 : 551; }
            else _dungeons.RecordExternalRevive(s);
        }
        // A declined invitation is cleared only when no error was found.
        if (error == 0 && !req.IsAccept) { state.ReviveSource = 0; state.ReviveExpiresMs = 0; }
        try
        {
        await s.SendGameAsync(ReliveAccept, new EntityReliveInviteAcceptResp { Result = error,
            SourceEntityID = req.SourceEntityID, TargetEntityID = s.Role.Id });
        // Error replies end here, and no relive notifications are published.
        if (error != 0) return;
        var notify = new EntityReliveInviteInfoNotify { SourceEntityID = req.SourceEntityID,
            TargetEntityID = s.Role.Id, IsAccept = req.IsAccept };
        await ToSelfAndViewersAsync(s, ReliveAccepted, notify);
        // The source also gets the notification when it is not already among the target's viewers.
        if (source != s && !_world.Viewers(s).Contains(source)) await source.SendGameAsync(ReliveAccepted, notify);
        if (req.IsAccept)
        { await _combat.PublishReviveAsync(s); await _dungeons.PublishExternalReviveAsync(s); }
        }
        finally { if (claimed) _combat.ReleaseReviveClaim(s); }
    }

    public async Task ItemReviveAsync(GameSession s)
    {
        // Checks run in order: not dead 551, not ready 284, then dungeon rules.
        int error = !s.Dead ? 551 : !Ready(s) ? 284 : _dungeons.ExternalReviveError(s);
        int itemType = 0; long price = 0;
        // The map's _kItemRevive must be an array of exactly two values: the item type and the
        // price.
        if (_data.Row("MapConfig", s.SceneEntry) is { } map && map.TryGetProperty("_kItemRevive", out var pay)
            && pay.ValueKind == JsonValueKind.Array && pay.GetArrayLength() == 2)
        { itemType = (int)(GameData.Number(pay[0]) ?? 0); price = (long)(GameData.Number(pay[1]) ?? 0); }
        // A price must be from 1 to int.MaxValue, and the item type must be positive.
        if (error == 0 && (itemType <= 0 || price <= 0 || price > int.MaxValue)) error = 567;
        bool claimed = false, committed = false;
        // The role and attachment are captured so that a replacement during the exchange can be
        // detected later.
        var role = s.Role; var attachment = s.Attachment;
        if (error == 0 && !(claimed = _combat.TryClaimRevive(s))) error = s.Dead ? 28 : 551;
        // ??= keeps the first death-source token, so repeated attempts for the same death use the
        // same settlement source string.
        string source = error == 0 ? $"world-revive/{_character.RewardRealmId}/{s.Role!.Id}/{s.ReviveDeathSource ??= RewardSourceId.ProcessRun + "/" + Guid.NewGuid().ToString("N")}" : "";
        try
        {
        // Default CostItem is a normal, traceable economy mutation. The
        // intent/recovery ledger decides whether the already-running intent
        // is "Applied"; success itself must not leave an intent active.
        if (error == 0)
        {
            try
            {
                // The success callback commits the revive while the exchange holds the character,
                // so the payment and the revive are applied together.
                if (await _character.ExchangeAsync(s, [(itemType, price)], [], null, false, false, null,
                    () => { if (!_combat.CommitReviveClaim(s, 10_000, 10_000)) throw new InvalidOperationException(
                        "Paid revive lost its exclusive claim after commit."); committed = true;
                        _dungeons.RecordExternalRevive(s); }, new RewardSettlement(source, "world-revive", false), null) is null) error = 154;
            }
            catch
            {
                // An Apply fault may occur after the revive-specific success
                // callback already restored the exact character under the
                // exchange's hold. Recovery then owns the durable outcome;
                // only unproven or not-yet-relived state is aborted here.
                if (!await _character.RewardSourceCommittedAsync(source)) throw;
                if (s.Owner?.State is RoleOwnerState.RecoveryRequired || s.Attachment?.Cancelled == true)
                {
                    s.CancelPendingCharacterIntents(); s.AbortForRecovery();
                    throw new InvalidOperationException("Paid revive needs role recovery after committed Apply fault.");
                }
                // The payment is committed but the revive was not yet applied, so it is applied
                // here with the same full rates.
                if (!committed)
                {
                    if (!_combat.CommitReviveClaim(s, 10_000, 10_000)) throw new InvalidOperationException(
                        "Committed paid revive lost its exclusive claim.");
                    committed = true; _dungeons.RecordExternalRevive(s);
                }
            }
        }
        // Authenticate/mapserver may cancel while the economy commit is
        // pending. A stale player object must be followed by the latest
        // replacement; never answer an ordinary failure for a removed actor.
        if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment)) return;
        // If the role or attachment has been replaced, no reply is sent to the stale actor. The
        // item change is sent before the relive reply.
        if (committed) await _character.ItemsChangedAsync(s);
        await s.SendGameAsync(ReliveItem, new EntityReliveCostItemResp { Result = error });
        if (committed && s.Role is not null) { await _combat.PublishReviveAsync(s);
            await _dungeons.PublishExternalReviveAsync(s); }
        }
        finally { if (claimed) _combat.ReleaseReviveClaim(s); }
    }

    public async Task SetSceneVariableAsync(long worldScene, CommonPublicVar value)
    {
        // Rejects non-positive ids and any non-finite double or vector values.
        if (value.VarId <= 0 || value.Vd64.Any(v => !double.IsFinite(v)) || value.ListVec3.Any(v => !Finite(v)))
            throw new ArgumentException("A scene variable needs a positive id and finite values.");
        if (!_sceneVariables.TryGetValue(worldScene, out var vars)) _sceneVariables[worldScene] = vars = [];
        // A delete removes the stored variable, and the broadcast still carries the variable with
        // its delete flag.
        if (value.IsDelete) vars.Remove(value.VarId); else vars[value.VarId] = value.Clone();
        var packet = new SceneEventNotify { SceneId = worldScene };
        packet.Vars[value.VarId] = value.Clone();
        // Every player in the scene receives the change, including players who are still loading.
        foreach (var s in _world.PlayersIn(worldScene)) await s.SendGameAsync(SceneEvent, packet);
    }
    private Task SceneVariablesAsync(GameSession s)
    {
        // Sends nothing when the scene has no variables; otherwise it sends a full snapshot marked
        // All.
        if (!_sceneVariables.TryGetValue(s.WorldScene, out var vars) || vars.Count == 0) return Task.CompletedTask;
        var packet = new SceneBaseInfoNotify { SceneId = s.WorldScene, ChangeType = PublicVarChangeType.All };
        foreach (var (id, value) in vars) packet.Vars[id] = value.Clone();
        return s.SendGameAsync(SceneVariables, packet);
    }
    private async Task<bool> QueueAdmissionAsync(GameSession s, long scene, MapPoint? at, int reason,
        SceneService.TransferStart? transfer)
    {
        if (s.Role is null) return false;
        // Re-queuing for the same scene keeps the old position; queuing for a different scene goes
        // to the back with a new number.
        long order = _admissions.TryGetValue(s, out var old) && old.Scene == scene ? old.Order : ++_admissionOrder;
        _admissions[s] = new(scene, at, reason, order, transfer);
        s.WorldState.QueueScene = scene; await QueueSnapshotAsync(s, _admissions[s]);
        return true;
    }
    private Task QueueSnapshotAsync(GameSession s, Admission a) => s.SendGameAsync(SceneQueue,
        new SceneQueuingRes { SceneId = a.Scene, SceneEntryId = a.Scene, LineOrder = _admissions.Count(q => q.Value.Scene == a.Scene && q.Value.Order <= a.Order), EstimateSeconds = 0 });
    public Task QueueAsync(GameSession s, SceneQueuingReq req)
    {
        // A query for a scene the player is not queued for gets an error.
        if (!_admissions.TryGetValue(s, out var a) || a.Scene != req.SceneId)
            return ErrorAsync(s, SceneQueue, 82);
        return QueueSnapshotAsync(s, a);
    }
    public Task CancelQueueAsync(GameSession s, SceneQueuingCancel req)
    {
        // Cancelling a scene other than the queued one does nothing and sends no reply.
        if (_admissions.TryGetValue(s, out var a) && a.Scene == req.SceneId)
        { _admissions.Remove(s); s.WorldState.QueueScene = 0; }
        return Task.CompletedTask;
    }
    private async Task AdmitQueuedAsync()
    {
        var active = _sessions.All().ToHashSet();
        // The loop works on an ordered snapshot, so admissions changed during awaits do not
        // disturb it.
        foreach (var (s, a) in _admissions.OrderBy(p => p.Value.Order).ToArray())
        {
            // Entries that were replaced or removed while an earlier admission was awaiting are
            // skipped.
            if (!_admissions.TryGetValue(s, out var current) || !ReferenceEquals(current, a)) continue;
            if (!active.Contains(s) || s.Role is null) { _admissions.Remove(s); continue; }
            // A session that is still loading or in a handoff keeps its place and does not block
            // the entries behind it.
            if (s.SceneLoading || s.Handoff is not null) continue;
            // An entry is admitted only when a line can be reserved for it, using the leader's
            // line as the preferred line.
            if (_lines.TryReserve(s, a.Scene, 0, PreferredLine(s, a.Scene), false) is null) continue;
            _admissions.Remove(s); s.WorldState.QueueScene = 0;
            try
            {
                await s.SendGameAsync(SceneQueue, new SceneQueuingRes { SceneId = a.Scene, SceneEntryId = a.Scene, LineOrder = 0 });
                await _scene.EnterSceneAsync(s, a.Scene, a.At, a.Reason, 0, a.Transfer);
            }
            finally { if (s.Handoff is null) _lines.Release(s); }
        }
    }

    // Semantic custom data always replicates to self, every visible viewer and
    // monitor records.
    public async Task SetCustomAsync(GameSession s, CustomData value)
    {
        // Throws for a session that is not ready, a non-positive id or a missing parameter.
        if (!Ready(s) || value.Id <= 0 || value.CustomParam is null)
            throw new ArgumentException("Custom data needs a positive id and typed value.");
        s.WorldState.CustomData[value.Id] = value.Clone();
        var change = new CustomDataChange { EntityId = s.Role!.Id, CustomDatas = { value } };
        await ToSelfAndViewersAsync(s, CustomChange, change);
        // Monitors in the same world scene get the change as well; a monitor who is also a viewer
        // receives it twice under two message ids.
        foreach (var monitor in _sessions.All().Where(v => Ready(v) && v.WorldScene == s.WorldScene
                     && v.WorldState.Monitored.Contains(s.Role.Id)))
            await monitor.SendGameAsync(MonitorSync, change);
    }

    // Sends the client-targeted countdown. A recover request before the
    // deadline clears the pending leave.
    public async Task BeginTemporaryLeaveAsync(GameSession s, int seconds)
    {
        // Accepts 1 to 600 seconds; for example, 30 sets the deadline to Now plus 30,000.
        if (!Ready(s) || seconds is < 1 or > 600) throw new ArgumentException("Countdown must be 1..600 seconds.");
        s.WorldState.TemporaryLeaveUntilMs = Now + seconds * 1000L;
        await s.SendGameAsync(TempLeave, new TempLeaveNtf { CountdownSeconds = seconds });
    }
    private async Task ForceLeaveAsync(GameSession s)
    {
        // The deadline is cleared before the moves, so the next tick does not fire the leave
        // again.
        s.WorldState.TemporaryLeaveUntilMs = 0;
        await s.SendGameAsync(ForceLeave, new ForceLeaveNtf { LeaveFromSceneEntry = s.SceneEntry });
        // The player is moved to scene entry 10_100, with no spawn point and reason 0.
        await _scene.EnterSceneAsync(s, 10_100, null, 0, 0);
    }
    public void Disconnected(GameSession s)
    {
        _admissions.Remove(s);
        _lines.Release(s);
        // Instance variables are dropped once no players remain in the scene.
        if (s.InstanceId != 0 && _world.PlayersIn(s.WorldScene).Count == 0) _sceneVariables.Remove(s.WorldScene);
        // WorldState is reset so nothing from this session carries over.
        s.WorldState = new();
    }
    /// <summary>
    /// Maps each asset archive type to the Synced dataset ids it covers; some ids appear under more
    /// than one archive, for example 5057 under both 19 and 37.
    /// </summary>
    private static readonly Dictionary<long, uint[]> AssetDatasets = new()
    {
        // Proto enum values are independent of every response field number.
        // Field 5018 in CRoleDataMsg is RoleOtherData. RoleSkyScore and the
        // skill record are therefore fields 5020 and 5056.
        [0] = [5021],                      // RoleInfo
        [1] = [5066],                      // RoleAsset
        [3] = [5056],                      // EUT_ROLE_SKILLS
        [4] = [5012], [5] = [5025],        // tasks
        [6] = [5009], [7] = [5026],        // currencies/account
        [8] = [5007],                      // RoleEquipment
        [9] = [5047],                      // equipped appearance
        [10] = [5031], [11] = [5035], [12] = [5059], [14] = [5061], // guild/activity/vote
        [15] = [5019],                     // RoleItemList
        [17] = [5065],                     // EUT_ROLE_SCOREHIDE
        [18] = [5004],                     // EUT_ROLE_CARD
        [19] = [5009, 5026, 5057],         // RoleAstrolabe
        [20] = [5040],                     // EUT_ROLE_COLONYSTATE
        [21] = [5017],                     // EUT_ROLE_DAILYACTS
        [22] = [5011],                     // EUT_ROLE_MIRRORWORLD
        [23] = [5027],                     // EUT_ROLE_ASTROLABE_EQUIPMENT
        [26] = [5034],                     // EUT_ROLE_CONVERT_ITEM
        [27] = [5058],                     // equipped weapon proto
        [30] = [5060],                     // EUT_ROLE_WIZARDINFO
        [31] = [5067],                     // EUT_ROLE_SCORE_V2
        [35] = [5024], [36] = [5032],      // OnlineGift/EUT_ROLE_STAR
        [37] = [5057],                     // EUT_ROLE_EQUIPMENT_V2
        [38] = [5005],                     // EUT_ROLE_WARGINFO
        [39] = [5062],                     // RoleExclusiveActsDataQuiz
        [40] = [5016], [41] = [5043],      // summary/task log
        [43] = [5006, 5041],
        [44] = [5003],                     // EUT_ROLE_SIMPLEINFO
        [46] = [5008],                     // EUT_ROLE_ATTRINFO
        [47] = [5022],                     // EUT_ROLE_WARDROBE_ONEKEY
        [48] = [5013],                     // EUT_ROLE_UIDATA
        [51] = [5015],                     // EUT_ROLE_MOVETYPES
        [52] = [5033],                     // server config/badge node
        [54] = [5023],                     // RoleSeasonData
        [55] = [5018],                     // EUT_ROLE_OTHERDATA (RoleOtherData)
        [56] = [5020],                     // EUT_ROLE_SKYSCORE (RoleSkyScore)
        [57] = [5064],
        [58] = [5063],                     // RoleSkillAggregated
        [59] = [5010],
        [60] = [5001],                     // channel proof metadata, never asset bytes
        [63] = [5002],                     // role RecommendPetsInfo custom sync
        [64] = [5038], [65] = [5039], [66] = [5042], [68] = [5044],
        [69] = [5045], [71] = [5046], [72] = [5049], [73] = [5050], [75] = [5052],
        [76] = [5053], [78] = [5055], [79] = [5068], [81] = [5069], [82] = [5070],
        [84] = [5071]
    };
}
