/*
 * Runs a game session's role lifecycle: creating a role, selecting one and bringing it into a
 * scene, accepting walk updates, saving settings, and tearing the role down when the session
 * leaves or disconnects. Selection runs in stages. SelectRoleAsync checks ownership, waits for the
 * previous owner and prepares a login snapshot. SelectPreparedRoleAsync then takes the role's
 * reservation keys, resets and loads session state in InitializeSelectedRoleAsync, and
 * PublishSelectedRoleAsync answers the client, syncs settings, starts gameplay systems and enters
 * the map. Between awaits, EnsureSelection checks that the same attachment lease still owns a
 * loading session and throws OperationCanceledException otherwise. Settings are cached on the
 * session as a DBSettingInfo, merged from raw request bytes under a size cap, and sent back to the
 * client as full syncs.
 */
using System.Diagnostics.CodeAnalysis;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Game.Persistence;
using LansaNix.Server.Maps;
using LansaNix.Server.Micro;
using Romsg;

namespace LansaNix.Server.Game;

// ---------------------------------------------------------------------
// The AccountLogin service: create and select a role, plus the
// per-session role teardown. Select pulls the role in through the shared
// pipeline and publishes it to the scene and its friends.
// ---------------------------------------------------------------------
/// <summary>
/// Role session behavior for the Game surface.
/// </summary>
public sealed partial class RoleSessionService
{
    /// <summary>
    /// Role persistence: lookups, creation, positions, settings, offline buffs and login snapshots
    /// all go through this store.
    /// </summary>
    private RoleStore _roles;

    /// <summary>
    /// Game content loaded from the client's data tables.
    /// </summary>
    private readonly GameData _data;

    private BuffService _buffs;

    private SceneService _scene;

    private readonly FriendService _friends;

    private readonly SeasonService _seasons;

    private readonly GuildService _guilds;

    private readonly WildAfkService _afk;

    private readonly TimeProvider _clock;

    private readonly Deadlines _deadlines;

    /// <summary>
    /// Begin on the handover is the shared way a session leaves its role: switching to the role
    /// screen, disconnecting and reselecting while a role is held all go through it.
    /// </summary>
    private readonly RoleHandover _handover;

    /// <summary>
    /// IsWinner gates creation and selection; a session that is not the winner gets no answer at
    /// all.
    /// </summary>
    private readonly SessionRegistry _sessions;

    private readonly PositionPersistence _positions;

    private readonly SettingsPersistence _settings;

    private readonly ReconnectService _reconnects;

    private readonly RoleSystems _systems;

    private readonly ILogger<RoleSessionService> _log;

    private readonly IOptions<ServerOptions> _options;

    public RoleSessionService(
        RoleStore roles,
        GameData data,
        BuffService buffs,
        SceneService scene,
        FriendService friends,
        SeasonService seasons,
        GuildService guilds,
        WildAfkService afk,
        TimeProvider clock,
        Deadlines deadlines,
        RoleHandover handover,
        SessionRegistry sessions,
        PositionPersistence positions,
        SettingsPersistence settings,
        ReconnectService reconnects,
        RoleSystems systems,
        ILogger<RoleSessionService> log,
        IOptions<ServerOptions> options)
    {
        _roles = roles;
        _data = data;
        _buffs = buffs;
        _scene = scene;
        _friends = friends;
        _seasons = seasons;
        _guilds = guilds;
        _afk = afk;
        _clock = clock;
        _deadlines = deadlines;
        _handover = handover;
        _sessions = sessions;
        _positions = positions;
        _settings = settings;
        _reconnects = reconnects;
        _systems = systems;
        _log = log;
        _options = options;
        // The retry budget that CleanupRoleAsync hands to QueueFullPatience for each cleanup run;
        // tests can replace it through the internal setter.
        CleanupQueuePatience = TimeSpan.FromSeconds(60);
    }

    /// <summary>
    /// Every created role starts with this career.
    /// </summary>
    private const int NoviceCareer = 1000;

    /// <summary>The walking speed when the table has none.</summary>
    public const long DefaultSpeed = 700;

    /// <summary>
    /// Used twice: as the job attribute key that gives walking speed, and as the property index of
    /// speed in the default self-entity properties.
    /// </summary>
    private const long AttrSpeed = 113;  // CA_SPEED

    private const long AttrBaseAtkSpeed = 115;  // CA_BASE_ATK_SPEED

    private const int ErrNameExist = 2;  // 角色名已存在

    private const int ErrNameLengthInvalid = 32;  // 角色名长度非法

    /// <summary>
    /// 256 KiB. A settings merge is refused only when the result is above this size and also larger
    /// than the stored settings.
    /// </summary>
    private const int MaxSettingsBytes = 262144;
    private static readonly TimeSpan PositionSaveInterval = TimeSpan.FromSeconds(5);

    // -------------------------------------------------------------------
    // AccountLoginDbService
    // -------------------------------------------------------------------

    public async Task SwitchToAccountAsync(GameSession session)
    {
        await _handover.Begin(session);
        _log.LogInformation("{Account} leaves its role for the role screen", session.Account);
        await session.SendRpcAsync("SwitchToAccountCB");
    }

    /// <summary>
    /// The connection is gone. The role leaves the scene at once, the rest
    /// of ExitGameMapService runs later for the reconnect grace period.
    /// </summary>
    public Task OnDisconnectedAsync(GameSession session)
    {
        // Takes the same path as the role-screen switch, but sends nothing back because the
        // connection is gone.
        return _handover.Begin(session);
    }

    /// <summary>One session's own role controls.</summary>
    internal ReservationKey[] CleanupReservation(GameSession session)
    {
        // Collects this session's own keys: the role's lifecycle key, the account key, then
        // whatever leave keys the role systems report. A null role or account contributes an empty
        // array. Example: role 42, account "a" and two leave keys give four keys, in the order
        // Lifecycle(42), Account("a"), leave key 1, leave key 2.
        var role = session.Role;
        ReservationKey[] identity = role is null ? [] : [ReservationKey.Lifecycle(role.Id)];
        var account = session.Account;
        ReservationKey[] login = account is null ? [] : [ReservationKey.Account(account)];
        ReservationKey[] leave = _systems.LeaveKeys(session);
        var all = new ReservationKey[identity.Length + login.Length + leave.Length];
        var at = 0;
        identity.CopyTo(all, at);
        at += identity.Length;
        login.CopyTo(all, at);
        at += login.Length;
        leave.CopyTo(all, at);
        at += leave.Length;
        return all;
    }

    /// <summary>Test seam for a forced failure in one role cleanup step.</summary>
    internal Func<string, GameSession, Exception?>? CleanupFailureForTest { get; set; }

    internal TimeSpan CleanupQueuePatience { get; set; }

    /// <summary>
    /// Runs every leave step, saves the position and offline buffs, and releases
    /// the login snapshot. GameSession calls this under cleanup ownership, so its
    /// own cancelled token is not accepted as permission to abandon the remaining
    /// exit work.
    /// </summary>
    internal async Task CleanupRoleAsync(GameSession session)
    {
        // Failures are collected instead of thrown, so every leave step still runs. They are
        // rethrown together as one AggregateException at the end.
        var failures = new List<Exception>();
        // The role id is captured before any leave step runs, so the offline-buff save and the
        // snapshot release use this id whatever session.Role becomes later.
        var snapshotRole = session.Role?.Id;
        var patience = new QueueFullPatience(CleanupQueuePatience);
        // Offline buffs are read only when this selection loaded them. The flag is cleared at
        // once, so a second cleanup of the same session finds it false and saves nothing.
        byte[]? offlineBuffs = session.OfflineBuffsLoaded
            ? _buffs.OfflineState(session)
            : null;
        session.OfflineBuffsLoaded = false;
        // LeaveAsync receives a runner for each named step and a final save callback. The runner
        // repeats a step while patience.MayRetry accepts its failure, waiting between attempts.
        // Any other failure is recorded, and the step is abandoned so the remaining steps still
        // run.
        await _systems.LeaveAsync(session, async (name, work) =>
        {
            while (true)
            {
                try
                {
                    // In tests, a forced failure goes through the same retry-or-record filters as
                    // a real one.
                    var forcedFailure = CleanupFailureForTest?.Invoke(name, session);
                    if (forcedFailure is not null)
                    {
                        throw forcedFailure;
                    }

                    await work();
                    return;
                }
                catch (Exception failure)
                    when (patience.MayRetry(failure))
                {
                    // A retryable failure is logged, then falls through to the wait below, and the
                    // loop runs the step again.
                    LogCleanupWaits(_log, snapshotRole, name);
                }
                catch (Exception failure)
                {
                    failures.Add(failure);
                    return;
                }

                // Reached only after a retryable failure; success and recorded failures return
                // earlier.
                await patience.WaitAsync();
            }
        },
        () =>
        {
            // SavePosition returns without saving inside instances. Offline buffs are saved only
            // when they were read above and a role id was captured.
            SavePosition(session);
            if (offlineBuffs is not null && snapshotRole.HasValue)
            {
                _roles.SaveOfflineBuffs(snapshotRole.Value, offlineBuffs);
            }
        });
        // Runs after all steps, even when some failed, because failures are only thrown below.
        if (snapshotRole is { } role)
        {
            _roles.ReleaseLoginSnapshot(role);
        }

        if (failures.Count != 0)
        {
            throw new AggregateException("Essential role cleanup failed.", failures);
        }
    }

    // -------------------------------------------------------------------
    [SuppressMessage("Payload",
        "CYS0002:Received unbounded value is used in collection.",
        Justification = "The name is bounded in memory, while its account-role identity is bounded by an account-scoped database key.")]
    internal async Task CreateRoleAsync(GameSession session, AccountLoginCreateRoleReq req)
    {
        // Only the winning session with an open channel may create a role; any other session gets
        // no response.
        if (!_sessions.IsWinner(session) || session.Channel.PeerClosed)
        {
            return;
        }

        // The name is trimmed before its length is checked. Example: " ab " becomes "ab", length
        // 2, and is accepted. A 1- or 17-character name gets ErrNameLengthInvalid without any
        // database call.
        var name = req.RoleName.Trim();
        var result = 0;
        Role? role = null;
        switch (name.Length)
        {
            case < 2 or > 16:
                result = ErrNameLengthInvalid;
                break;
            default:
                {
                    var existing = await _roles.ForAccountAsync(session.Account);
                    // At or above the per-account limit the request is refused and reported.
                    // Example: with a limit of 3 and three existing roles, a fourth create returns
                    // result 82 and no role.
                    if (existing.Count >= _options.Value.AntiCheat.MaxRolesPerAccount)
                    {
                        _scene.Cheats.Refused(session, "role-limit",$"role create past {_options.Value.AntiCheat.MaxRolesPerAccount} roles");
                        result = 82;
                        break;
                    }

                    // When the face key is absent, TryGetValue leaves face at its default of zero.
                    req.Appearances.TryGetValue(7, out var face);  // AT_FACE
                    // Any sex value other than 1 or 2 falls back to 1.
                    var sex = req.Sex is 1 or 2 ? req.Sex : 1;
                    // When BornPoint returns null, the role is stored with scene 0 and zero
                    // coordinates and facing.
                    var born = _scene.BornPoint(10111);
                    role = await _roles.CreateAsync(
                        session.Account,
                        req.AreaId,
                        name,
                        sex,
                        NoviceCareer,
                        face,
                        born is null ? 0 : 10111,
                        born?.X ?? 0,
                        born?.Y ?? 0,
                        born?.Z ?? 0,
                        born?.Face ?? 0);
                    // A null result from CreateAsync is reported as the name already being taken.
                    if (role is null)
                    {
                        result = ErrNameExist;
                    }

                    break;
                }
        }

        _log.LogInformation("Create role '{Name}' for {Account}: result {Result} id {Id}", name, session.Account, result, role?.Id);
        var resp = new AccountLoginCreateRoleResp { Result = result };
        // Base info and appearances are attached only when a role was created.
        if (role is not null)
        {
            resp.RoleBaseInfo = RoleProto.BaseInfo(role, session.ClientAccount);
            resp.Appearances.Add(RoleProto.Appearances(role));
        }

        // Sent for every outcome that passed the winner check, error results included.
        await session.SendGameAsync(1006u, resp);
    }

    /// <summary>
    /// Test hook awaited at named selection phases; only "BeforePublish" is used here.
    /// </summary>
    internal Func<string, GameSession, Task>? SelectionPhaseForTest { get; set; }

    private bool SelectionAvailable(GameSession session) =>
        _sessions.IsWinner(session) && !session.Channel.PeerClosed;

    /// <summary>
    /// Throws unless the session still wins and has an open channel, the lease is not cancelled,
    /// the session and its owner both hold this exact lease, and the owner is still Loading. The
    /// checks run after each await in selection, so a superseded selection stops before it sends or
    /// changes anything more.
    /// </summary>
    private void EnsureSelection(GameSession session, AttachmentLease lease)
    {
        if (!SelectionAvailable(session) ||
            lease.Cancelled ||
            !ReferenceEquals(session.Attachment, lease) ||
            !ReferenceEquals(session.Owner?.Attachment, lease) ||
            session.Owner.State != RoleOwnerState.Loading)
        {
            throw new OperationCanceledException(
                "Role selection was superseded or its connection closed.");
        }
    }

    internal async Task SelectRoleAsync(GameSession session, AccountLoginSelectRoleReq req)
    {
        // First ownership check, made before any waiting. A missing role, or one owned by another
        // account, gets result 1.
        var role = await _roles.GetAsync(req.Id);
        if (role is null || role.Account != session.Account)
        {
            _log.LogWarning("Select role {Id} refused for {Account}", req.Id, session.Account);
            await session.SendGameAsync(
                1007u,
                new AccountLoginSelectRoleResp { Result = 1 });
            return;
        }

        // A new selection may legitimately start before the previous owner has
        // finished its cancellation path. The client's preceding leave request has
        // already won this handoff, so wait for that path now. Only after it has
        // ended may the incoming request inherit the duplicate fence.
        await session.PredecessorFence;
        // A session that still holds a role leaves it through the handover before the new role
        // loads.
        if (session.Role is not null)
        {
            await _handover.Begin(session);
        }
        if (!SelectionAvailable(session))
        {
            return;
        }

        // The boolean result decides whether this call must release the snapshot; false leaves
        // nothing to release here.
        var prepared = await _roles.PrepareLoginSnapshotAsync(req.Id, session.Account);
        try
        {
            if (!SelectionAvailable(session))
            {
                return;
            }

            await SelectPreparedRoleAsync(session, req);
        }
        finally
        {
            // The snapshot is released when it was prepared and the selection did not end with
            // this role attached. This covers early returns, exceptions and cancellation alike.
            // When the role did attach, the snapshot stays held until CleanupRoleAsync releases
            // it.
            if (prepared &&
                (session.Role?.Id != req.Id ||
                 session.Owner?.State != RoleOwnerState.Attached))
            {
                _roles.ReleaseLoginSnapshot(req.Id);
            }
        }
    }

    /// <summary>
    /// Selection proper, once the login snapshot is prepared: under the role's login keys the
    /// session binds the role and a fresh attachment, loads it, answers and enters its map; the
    /// owner is attached only when all of that went through.
    /// </summary>
    private async Task SelectPreparedRoleAsync(GameSession session, AccountLoginSelectRoleReq req)
    {
        var owners = session.Owners
            ?? throw new InvalidOperationException("Role selection requires an owner registry.");
        // The scope is held for the rest of the selection and disposed on return or throw.
        using var scope = await EnterSelectAsync(owners, req.Id, session.Account!);
        // The role is read again under its keys: it may have been deleted while waiting.
        var role = await _roles.GetAsync(req.Id);
        if (role is null || role.Account != session.Account)
        {
            await session.SendGameAsync(1007u, new AccountLoginSelectRoleResp { Result = 1 });
            return;
        }
        if (!SelectionAvailable(session))
        {
            return;
        }
        // Earlier load state is cleared before binding. BindLegacySelection gives the session its
        // attachment, which is captured as the lease every later EnsureSelection call compares
        // against.
        session.ClearRoleLoadState();
        session.Role = role;
        owners.BindLegacySelection(session);
        var lease = session.Attachment!;
        var arrival = await InitializeSelectedRoleAsync(session, role);
        EnsureSelection(session, lease);
        await PublishSelectedRoleAsync(session, role, arrival, lease);
        // Set only when publication returned without throwing. SelectRoleAsync's finally block
        // reads this state to decide whether to release the snapshot.
        session.Owner!.State = RoleOwnerState.Attached;
    }

    /// <summary>
    /// Enters under the session's guild keys plus its lifecycle key, then recomputes the guild keys
    /// and checks that the reservation covers them. If the guild changed during the wait, the scope
    /// is dropped and entry is retried. An exception in the check disposes the scope before
    /// rethrowing. The caller owns the returned scope.
    /// </summary>
    internal async Task<LegacyOwnerScope> EnterScenePublicationAsync(
        OwnerRegistry owners,
        GameSession session)
    {
        while (true)
        {
            var scope = await owners.EnterAsync(
                "scene online publication",
                [.. _guilds.OwnGuildKeys(session), .. (session.Role is { } role ? new[] { ReservationKey.Lifecycle(role.Id) } : Array.Empty<ReservationKey>())]);
            try
            {
                if (owners.Reservations.Covers(
                        scope.Context.Operation,
                        [.. _guilds.OwnGuildKeys(session)]))
                {
                    return scope;
                }
            }
            catch
            {
                scope.Dispose();
                throw;
            }

            scope.Dispose();
        }
    }

    /// <summary>
    /// Whole-role, account and lifecycle keys come first, followed by whatever keys the role
    /// systems add for this role.
    /// </summary>
    private async Task<ReservationKey[]> LoginReservationAsync(long roleId, string account)
    {
        List<ReservationKey> keys =
        [
            ReservationKey.Role(roleId, "WholeRole"),
            ReservationKey.Account(account),
            ReservationKey.Lifecycle(roleId),
        ];
        keys.AddRange(await _systems.LoginKeysAsync(roleId));
        return [.. keys];
    }

    /// <summary>
    /// Same enter, verify and retry loop as scene publication. The login keys are computed once for
    /// entry and again for the check, so a scope is only returned when it covers the keys as they
    /// stand after entry.
    /// </summary>
    private async Task<LegacyOwnerScope> EnterSelectAsync(
        OwnerRegistry owners,
        long roleId,
        string account)
    {
        while (true)
        {
            var scope = await owners.EnterAsync(
                "role select",
                await LoginReservationAsync(roleId, account));
            try
            {
                if (owners.Reservations.Covers(
                    scope.Context.Operation,
                    await LoginReservationAsync(roleId, account)))
                {
                    return scope;
                }
            }
            catch
            {
                scope.Dispose();
                throw;
            }

            scope.Dispose();
        }
    }

    private async Task<MapPoint> InitializeSelectedRoleAsync(GameSession session, Role role)
    {
        // Each per-role session field is reset here, so nothing carries over from a role
        // previously selected on the same session.
        _deadlines.Attach(session);
        session.SkillPlans = null;
        session.SkillPlanSwitchUtc = default;
        session.Lottery = null;
        session.LotteryDay = 0;
        session.Training = null;

        // The session position comes from the returned arrival point, not directly from the stored
        // coordinates.
        var arrival = _scene.LoginPoint(role.SceneEntry,
            new Vec3 { X = role.X, Y = role.Y, Z = role.Z },
            role.Face);
        session.SceneRecoveryRequired = false;
        session.Handoff = null;
        session.LineNumber = 1;
        session.RuntimeKind = RuntimeMapKind.PublicLine;
        session.SceneEntry = role.SceneEntry;
        session.Position = new Vec3 { X = arrival.X, Y = arrival.Y, Z = arrival.Z };
        session.Face = arrival.Face;
        session.RolePositionReady = true;
        session.LastWalkUtc = DateTime.UtcNow;
        // Speed comes from the career's AttrSpeed job attribute. A career without that attribute
        // walks at DefaultSpeed, 700.
        session.Speed = _data.JobAttributes(role.Career).GetValueOrDefault(AttrSpeed, DefaultSpeed);
        session.PositionSavedUtc = DateTime.UtcNow;
        session.DeferFunctionSync = true;
        session.DeferTaskSync = true;
        session.SkillProtocol = new CombatService.ProtocolState();
        session.SkillModeCds.Clear();
        session.SkillCds.Clear();
        session.Buffs.Clear();
        // Restored after the buff list is cleared. The flag then tells CleanupRoleAsync to save
        // offline buffs again at exit.
        _buffs.RestoreOffline(session, _roles.LoadOfflineBuffs(role.Id));
        session.OfflineBuffsLoaded = true;
        session.BuffEffectCds.Clear();
        session.ImmuneDeathOffer = null;
        session.ImmuneRecoveryUntilMs = 0;
        session.StatusBits = 0;
        session.CurrentHp = null;
        session.CurrentSp = null;
        session.Dead = false;
        session.CareerSpecial = null;
        session.CareerPendants = [];
        session.CareerMountPendant = 0;
        session.Personal = null;
        session.Mounts = null;
        session.MountState = new MountService.SavedState();
        session.Wardrobe = null;
        session.Totems = null;
        session.Genre = null;
        session.TotemSwitchUtc = default;
        // WalkAsync drops walks while this flag is set.
        session.SceneLoading = true;

        await _systems.LoadAsync(session);
        // The log shows the stored coordinates, which can differ from the arrival point used for
        // the session.
        _log.LogInformation("Role {Name} ({Id}) of {Account} enters scene {Scene} at {X},{Z}",
            role.Name, role.Id, session.Account, role.SceneEntry, role.X, role.Z);
        return arrival;
    }

    private async Task PublishSelectedRoleAsync(
        GameSession session,
        Role role,
        MapPoint arrival,
        AttachmentLease lease)
    {
        // The hook runs before the first check, so a test can supersede the selection at this
        // point.
        if (SelectionPhaseForTest is { } selectionPhase)
        {
            await selectionPhase("BeforePublish", session);
        }
        EnsureSelection(session, lease);
        // The last await may still complete after the client's leave request. Send no
        // selected-role response in that interval: a success would otherwise follow the
        // leave response, and a failure would spend char_id on a hasSelected=false client.
        await session.SendGameAsync(
            1007u,
            new AccountLoginSelectRoleResp
            {
                Result = 0,
                RoleAssets = new RoleAssets
                {
                    BasicInfo = RoleProto.BaseInfo(role, session.ClientAccount),
                    ServerTimeMs = NowMs(),
                    ServerInfo = new ServerBasicInfo
                    {
                        ServerOpenTime = (ulong)_seasons.StartTime,
                        ServerLogicTime = (ulong)_clock.GetUtcNow().ToUnixTimeSeconds(),
                    },
                },
            });
        EnsureSelection(session, lease);

        // The avatar id is "ava-" plus the role id; for example, role 42 gives "ava-42".
        await _reconnects.CreateAvatarAsync(session, $"ava-{role.Id}");

        // Settings before the travel block: the client produces nothing for SaveSetting until its own
        // line has been locked, so this arrives before anything the player does, and its answer has its
        // info to write into rather than being appended when it arrives late.
        EnsureSelection(session, lease);
        // Settings are reloaded from storage. When the classic-movement repair changes them, the
        // change is only marked dirty, not saved at once, and the client still receives the
        // repaired full sync.
        session.Settings = LoadSettings(role.Id);
        session.SettingsPart = null;
        if (RepairClassicMovement(session.Settings))
        {
            _settings.MarkDirty(session, false);
        }

        await session.SendGameAsync(
            5061u, SettingsSync(session.Settings));

        // Gameplay controls go live here, while selection still owns the session. A failure anywhere
        // above disconnects without firing the controls' cleanup; reconnect gets a fresh instance.
        EnsureSelection(session, lease);
        // The callback lets the systems re-run EnsureSelection between their own login steps.
        await _systems.LoginAsync(
            session,
            () =>
            {
                EnsureSelection(session, lease);
            });
        // Friends are told the role is online before scene entry; the check that follows catches a
        // selection that was superseded during this await.
        await _friends.OnlineChangedAsync(role.Id, true);
        EnsureSelection(session, lease);
        var entered = await _scene.EnterSceneAsync(session, role.SceneEntry, arrival);
        // When the saved scene refuses entry, the move is logged with the reason from Unplaceable
        // ("refused" when that is null), and the role enters map 10111 without an arrival point.
        if (!entered)
        {
            EnsureSelection(session, lease);
            LogMovedToSpawn(_log, role.Name, role.Id, role.SceneEntry,
                _data.MapName(role.SceneEntry),
                _scene.Unplaceable(role.SceneEntry) ?? "refused", 10111);
            await _scene.EnterSceneAsync(session, 10111);
            EnsureSelection(session, lease);
        }

        // A final check, so SelectPreparedRoleAsync marks the owner Attached only while this
        // selection still holds the session.
        EnsureSelection(session, lease);
    }

    // -------------------------------------------------------------------
    // WalkDataFacadeService
    // -------------------------------------------------------------------

    internal async Task WalkAsync(GameSession session, WalkReq walk)
    {
        // Walks are ignored when there is no role or position, or while the scene is still
        // loading.
        if (session.Role is null || walk.Pos is null || session.SceneLoading)
        {
            return;
        }

        // A dead role goes through the same HoldWalk as a forbidding effect, with its current
        // Walking flag passed along.
        if (session.Dead || _buffs.HasForbidden(session, 3))
        {
            // Taunt and similar effects hold motion.
            SceneService.HoldWalk(session, DateTime.UtcNow, session.Walking);
            return;
        }

        // A walk issued after a skill's acceptance point may run while the server records the
        // attack. A walk sent before that point still overrules the predicted result.
        var carry = session.Carry;
        if (carry is not null && carry.Predates(walk.Pos, MonsterService.NowMs))
        {
            return;
        }

        // When the scene rejects the walk, no session state changes.
        var accepted = await _scene.AcceptWalkAsync(session, walk);
        if (!accepted)
        {
            return;
        }

        // The old position is kept before being overwritten.
        session.PreviousPosition = session.Position;
        session.Position = walk.Pos;
        session.Face = walk.Face;

        // A NaN or infinite Dir falls back to Face.
        session.WalkDir = float.IsFinite(walk.Dir) ? walk.Dir : walk.Face;
        session.LastWalkUtc = DateTime.UtcNow;
        // The role counts as walking only on a non-stop step with a positive speed rate. For
        // example, BStop false with SpeedRate 0 counts as standing.
        session.Walking = !walk.BStop && walk.SpeedRate > 0;
        // Position is saved later through the persister, which also receives whether this step was
        // a stop.
        _positions.MarkDirty(session, walk.BStop);
        await _systems.MovedAsync(session, walk);
    }

    // -------------------------------------------------------------------
    // The avatar the entity list delivers
    // -------------------------------------------------------------------

    /// <summary>The player's entity, from the entity list: what the client uses for MySelf().</summary>
    public static EntityBase PlayerEntity(GameSession session)
    {
        return SelfEntity(session);
    }

    // -------------------------------------------------------------------
    // Location, so the next login is where this one ended
    // -------------------------------------------------------------------

    private void SavePosition(GameSession session)
    {
        var role = session.Role;
        // Positions inside instances (nonzero InstanceId) are not saved, so the stored location
        // stays the last one saved outside an instance.
        if (role is null || session.InstanceId != 0)
        {
            return;
        }

        var p = session.Position;
        _roles.SavePosition(role.Id, session.SceneEntry, p.X, p.Y, p.Z, session.Face);
        // The save time is recorded and the persister is told the position is stored.
        session.PositionSavedUtc = DateTime.UtcNow;
        _positions.Persisted(session);
    }

    // -------------------------------------------------------------------
    // UtilitySetterService
    // -------------------------------------------------------------------

    internal async Task SaveSettingAsync(GameSession session, SaveSettingReq req, ReadOnlyMemory<byte> wire)
    {
        var role = session.Role;
        // Without a role, or without settings in the request, nothing is stored, but the reply
        // still reports success.
        if (role is not null && req.DbSettingInfo is not null)
        {
            // Cached settings are loaded lazily on the first save.
            var stored = session.Settings ??= LoadSettings(role.Id);
            // Validate the complete merge before changing persisted or cached state.
            var candidate = stored.Clone();
            MergeSettings(candidate, wire);
            if (candidate.CalculateSize() > MaxSettingsBytes &&
                candidate.CalculateSize() > stored.CalculateSize())
            {
                _scene.Cheats.Refused(session, "payload", $"settings of {candidate.CalculateSize()} bytes");
                await session.SendGameAsync(
                    39000u,
                    new SaveSettingResp { Result = 82 });
                return;
            }

            // After the check passes, the same wire bytes are merged into the cached settings.
            MergeSettings(stored, wire);

            var repaired = RepairClassicMovement(stored);

            // A WildAfk change is saved at once and pushed to the AFK service and the client.
            // Other changes are only marked dirty, with a full sync sent only when the repair
            // changed something.
            if (req.Type.Contains(SettingType.WildAfk) && stored.WildAFKInfo is not null)
            {
                _roles.SaveSettings(role.Id, stored.ToByteArray());
                _settings.Persisted(session);
                await _afk.SettingsChangedAsync(session, stored.WildAFKInfo);
                await session.SendGameAsync(
                    5061u, SettingsSync(stored));
            }
            else if (repaired)
            {
                _settings.MarkDirty(session, false);
                await session.SendGameAsync(
                    5061u, SettingsSync(stored));
            }
            else
            {
                _settings.MarkDirty(session, false);
            }
        }

        // Final success reply for every path that did not return early with the size refusal.
        await session.SendGameAsync(39000u, new SaveSettingResp { Result = 0 });
    }

    /// <summary>
    /// Merges the request's settings field (field 2) into the given settings, skipping every other field.
    /// </summary>
    private static void MergeSettings(DBSettingInfo into, ReadOnlyMemory<byte> wire)
    {
        // Tag 18 is field 2 with the length-delimited wire type. Its bytes go through MergeFrom,
        // so under protobuf merge rules set fields overwrite, repeated fields append and map
        // entries replace by key. Repeated occurrences of the field merge in order.
        using var message = new CodedInputStream(wire.ToArray());
        uint tag;
        // ReadTag returns 0 at the end of input, which ends the loop.
        while ((tag = message.ReadTag()) != 0)
        {
            if (tag != 18)
            {
                message.SkipLastField();
                continue;
            }

            into.MergeFrom(message.ReadBytes());
        }
    }

    /// <summary>
    /// Loads the saved settings, filling in a missing WildAFKInfo.
    /// </summary>
    private DBSettingInfo LoadSettings(long roleId)
    {
        var bytes = _roles.LoadSettings(roleId);
        // When nothing is stored, empty settings are used.
        var stored = bytes is null ? new DBSettingInfo() : DBSettingInfo.Parser.ParseFrom(bytes);
        // The returned settings always carry a WildAFKInfo, so the WildAfk save path and the sync
        // always have it to work with.
        stored.WildAFKInfo ??= new SettingWildAFKInfo();
        return stored;
    }

    /// <summary>
    /// When client setting 10 selects the classic game mode and client setting 15 is
    /// absent or unreadable, writes a mouse-move keyboard setting into 15.
    /// Returns whether the settings changed.
    /// </summary>
    internal static bool RepairClassicMovement(DBSettingInfo settings)
    {
        // Without a mode setting there is nothing to repair.
        if (!settings.ClientSetting.TryGetValue(10, out var modeBytes))
        {
            return false;
        }

        GameModeSetting mode;
        try
        {
            // An unreadable mode setting leaves the settings unchanged.
            mode = GameModeSetting.Parser.ParseFrom(modeBytes);
        }
        catch (InvalidProtocolBufferException)
        {
            return false;
        }

        if (mode.GameMode != 1)
        {
            return false;
        }

        // A readable keyboard setting is left as it is. An unreadable one is treated as absent and
        // replaced.
        var hasKeyBoard = settings.ClientSetting.TryGetValue(15, out var keyBytes);
        var keyboard = new KeyBoardInfo();
        if (hasKeyBoard)
        {
            try
            {
                keyboard = KeyBoardInfo.Parser.ParseFrom(keyBytes);
            }
            catch (InvalidProtocolBufferException)
            {
                keyboard = new KeyBoardInfo();
                hasKeyBoard = false;
            }
        }

        if (hasKeyBoard)
        {
            return false;
        }

        // The fresh keyboard record turns mouse move on and keyboard move off, zeroes the buttons
        // and camera mode, and sets KeyBoardMode 1. It is stored as bytes under key 15.
        keyboard.EnableMouseMove = true;
        keyboard.EnableKeyboardMove = false;
        keyboard.SelectBtn = 0;
        keyboard.MoveBtn = 0;
        keyboard.CameraMode = 0;
        keyboard.KeyBoardMode = 1;
        settings.ClientSetting[15] = keyboard.ToByteString();
        return true;
    }

    /// <summary>
    /// Builds a full wire sync from the role's current settings.
    /// </summary>
    private static DBSettingInfoIncrement SettingsSync(DBSettingInfo s)
    {
        // Version 1 with SyncAllMark set. Each present message field and every map entry is sent
        // through All, carrying its whole value rather than a change.
        var inc = new DBSettingInfoIncrement { Version = 1, SyncAllMark = true };
        if (s.GuildSettingInfo is not null)
        {
            inc.GuildSettingInfo = new DBSettingInfoIncrement.Types.guildSettingInfoFieldIncrement { All = s.GuildSettingInfo };
        }

        if (s.ShowDetailInfo is not null)
        {
            inc.ShowDetailInfo = new DBSettingInfoIncrement.Types.showDetailInfoFieldIncrement { All = s.ShowDetailInfo };
        }

        if (s.WildAFKInfo is not null)
        {
            inc.WildAFKInfo = new DBSettingInfoIncrement.Types.wildAFKInfoFieldIncrement { All = s.WildAFKInfo };
        }

        foreach (var (k, v) in s.ClientSetting)
        {
            inc.ClientSetting[k] = new DBSettingInfoIncrement.Types.clientSettingFieldIncrement { All = v };
        }

        foreach (var (k, v) in s.CommonSetting)
        {
            inc.CommonSetting[k] = new DBSettingInfoIncrement.Types.commonSettingFieldIncrement { All = v };
        }

        return inc;
    }

    // -------------------------------------------------------------------
    // The player's own entity at arrival, with default vital numbers when
    // no entity properties have been computed yet.
    // -------------------------------------------------------------------
    private static EntityBase SelfEntity(GameSession session)
    {
        // Requires a selected role; a null Role would throw here.
        var role = session.Role!;
        var p = session.Position;
        var face = session.Face;
        var entity = new EntityBase
        {
            State = (EntityState)(session.Dead ? 1 : 0),
            PlayerLifeStatus = session.Dead ? EPlayerLifeStatus.Dead : EPlayerLifeStatus.Alive,
            WatchState = session.WorldState.Watching ? WatchState.Watching : WatchState.None,
            Uuid = (ulong)role.Id,
            EntityTemplateID = (ulong)role.Career,
            EntityType = 3,
            Gender = role.Sex,
            Name = role.Name,
            // Without an event faction the camp is 1; a process event supplies its own camp.
            EntityCamp = session.EventFaction is > 0 ? session.EventFaction : 1,
            TeamId = session.UnitTeamId,
            GuildId = session.Guild?.GuildId ?? 0,
            Face = face,
            MovementInfo = new MovementInfo
            {
                Pos = p.Clone(), Face = face,
                ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            },
            NotifyType = EntityBase.Types.NotifyType.All,
        };
        // Uses wardrobe appearances once the wardrobe is loaded, and the role's stored appearances
        // otherwise.
        entity.CurUseAppearances.Add(session.Wardrobe?.CurUseAppearances.ToDictionary(p => p.Key, p => p.Value)
            ?? RoleProto.Appearances(role));
        entity.CurRider = MountService.Rider(session);
        // Without computed properties, six default (index, current, base) entries are used. The
        // speed entry carries the session speed; for example, (113, 700, 700) at the default
        // speed.
        var properties = session.EntityProperties.Length != 0
            ? session.EntityProperties
        : [(101, 100, 100), (2000, 100, 100), (102, 50, 50), (2001, 50, 50),
            (AttrSpeed, session.Speed, session.Speed),
            (AttrBaseAtkSpeed, 100, 100)];
        foreach (var (index, current, value) in properties)
        {
            entity.Property.Add(new AoIProperty
            {
                Idx = index,
                Data = current,
                BaseData = value,
            });
        }

        entity.EquipInfo.Add(session.EquipLook);
        // Buffs, emoji and career specials each add their own parts to the entity.
        BuffService.PopulateEntity(session, entity);
        EmojiService.PopulateEntity(session, entity);
        CareerSpecialService.PopulateEntity(session, entity);
        entity.CustomDatas.Add(session.WorldState.CustomData.Values);
        return entity;
    }


    // -------------------------------------------------------------------
    internal ulong NowMs() => (ulong)_clock.GetUtcNow().ToUnixTimeMilliseconds();

    /// <summary>
    /// The role is nullable because cleanup can run for a session that never had a role.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Warning, Message = "Role {Role} cleanup step {Step} waits for room in a full database queue")]
    private static partial void LogCleanupWaits(ILogger logger, long? role, string step);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Role {Name} ({Id}) was saved on scene {Scene} {Map}, where it cannot log in ({Why}): moved to the spawn map {Spawn}")]
    private static partial void LogMovedToSpawn(ILogger logger,
        string name, long id, long scene, string map, string why, long spawn);
}
