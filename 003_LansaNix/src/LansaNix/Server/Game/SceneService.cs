/*
 * Moves a game session between scenes and public lines, and checks what a player does inside a
 * scene. EnterSceneAsync queues on the session's transition gate and reserves a line, or hands the
 * request to the admission queue. It then runs the leave hooks, detaches from the world, installs
 * the new position and sends the switch response, leaving a SceneHandoff with a load deadline.
 * SceneLoadedAsync completes that handoff: it runs the BeforeSelf, Loaded and AfterLoaded hooks,
 * sends the self and npc views, and joins the world. After each await, the code checks the session
 * against the role, attachment and handoff it captured earlier. Any failure or timeout goes
 * through RequireReconnect, which releases the line reservation and makes the client rebuild. The
 * remaining handlers cover npc and treasure interaction, teleports, line info and switching,
 * region reach, and checks of walk speed and path.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class SceneService
{
    /// <summary>
    /// Collaborators set once by the constructor. lines owns every line reservation taken and
    /// released here, and cheats receives every travel or walk refusal reported by TravelPasses and
    /// AcceptWalkAsync.
    /// </summary>
    private IOptions<ServerOptions> options; private World world; private WorldData worldData; private MonsterService monsters; private BuffService buffs; private GameData data; private ILogger<SceneService> log;
    private PublicLineManager lines; private TimeProvider clock;
    private CheatMonitor cheats;

    /// <summary>
    /// Message ids. NpcInteraction, SceneTeleport and CustomJumpMap are also the ids of the
    /// responses this class sends back for those requests.
    /// </summary>
    public const uint NpcInteraction = 32700u;
    public const uint SceneTeleport = 30012u;
    public const uint CustomJumpMap = 30131u;
    public const uint ClientNpcInteract = 31208u;
    public const uint DialogueActionTrigger = 31207u;
    public const uint ClientEnterArea = 31209u;
    /// <summary>
    /// Interaction ids handled here rather than by the minigame delegates. Both answer first and
    /// then move the player, and neither passes through ValidateInteraction or ApplyInteraction.
    /// </summary>
    private const int InteractPortal = 8;
    private const int InteractKafraTeleport = 9;
    private const float InteractSlack = 8f;
    /// <summary>
    /// Always counted as a main city by IsMainCity, on top of the cities named in
    /// PublicParamConfig.
    /// </summary>
    private const long FailedLoadCity = 10100L;
    /// <summary>
    /// The only destination TravelAllowed grants from a territory-war scene, or from a scene
    /// without a MapConfig row, unless another rule already allowed it.
    /// </summary>
    private const long GvgTransferTarget = 10110L;
    private const long TerritoryWarsSceneType = 8L;
    /// <summary>
    /// Compared by text with the first element of an authored action step. AsText makes a numeric
    /// and a string element compare alike.
    /// </summary>
    private const string JumpMapArea = "141";
    /// <summary>
    /// Id of the custom data entry on the treasure npc's entity; its long parameter carries the
    /// hunt's current point id.
    /// </summary>
    private const long ScenePointIdCustomData = 105L;
    private const int TreasureNpcId = 21070002;
    /// <summary>
    /// OR-ed with the role id in TreasureUid, so each player gets a single treasure npc uid,
    /// recomputed wherever it is needed.
    /// </summary>
    internal const long TreasureUidPrefix = 70368744177664L;

    /// <summary>
    /// Null until the first AuthoredJumps call. It is then built once from the config tables and
    /// reused, and is not rebuilt afterwards.
    /// </summary>
    private HashSet<(long, long)>? _authoredJumps;

    public SceneService(IOptions<ServerOptions> options, World world, WorldData worldData,
        MonsterService monsters,
        BuffService buffs,
        GameData data, ILogger<SceneService> log, PublicLineManager lines, TimeProvider clock, CheatMonitor cheats)
    { this.options = options; this.world = world; this.worldData = worldData; this.monsters = monsters; this.buffs = buffs; this.data = data; this.log = log; this.lines = lines; this.clock = clock; this.cheats = cheats; }

    // Hooks other services hang on a scene switch. A scene switch is a
    // reset: scene-local state never survives into the next scene.
    public List<Func<GameSession, Task>> Leaving { get; } = new();
    /// <summary>
    /// Runs after SceneLoading is cleared and without an owner scope. After each handler the
    /// handoff is checked again, and a handler that starts a new load ends this completion.
    /// </summary>
    public List<Func<GameSession, Task>> BeforeSelf { get; } = new(); // before any self info is sent
    /// <summary>
    /// Runs inside the hook owner scope, after the npc view is sent and before the world join.
    /// </summary>
    public List<Func<GameSession, Task>> Loaded { get; } = new();
    /// <summary>
    /// Runs after the world join and the reservation release. Each handler gets its own owner
    /// scope, unless it was registered through AddOwnedAfterLoaded.
    /// </summary>
    public List<Func<GameSession, Task>> AfterLoaded { get; } = new();
    /// <summary>
    /// Membership decides, per handler, whether SceneLoadedAsync skips taking a scope for it.
    /// </summary>
    private readonly HashSet<Func<GameSession, Task>> _ownedAfterLoaded = new();
    /// <summary>
    /// Each entry adds the reservation keys its own hook needs, so the hook owner scope covers them
    /// too.
    /// </summary>
    public List<Func<GameSession, ReservationKey[]>> LoadedKeys { get; } = new();
    /// <summary>
    /// Built fresh on each call: the role's WholeRole and lifecycle keys, if a role is attached,
    /// followed by every LoadedKeys contributor's keys. A contributor that changes its keys between
    /// two calls yields a different array.
    /// </summary>
    private ReservationKey[] HookKeys(GameSession s) =>
        [
            .. (s.Role is { } role
                ? new[] { ReservationKey.Role(role.Id, "WholeRole"), ReservationKey.Lifecycle(role.Id) }
                : []),
            .. LoadedKeys.SelectMany(keys => keys(s)),
        ];
    /// <summary>
    /// Acquires an owner scope covering the current hook keys. The keys are computed again after
    /// acquisition. If the operation no longer covers them, for example because a contributor added
    /// a key while this call waited, the scope is disposed and the loop tries again. There is no
    /// retry limit; the loop ends only when coverage holds.
    /// </summary>
    private async Task<LegacyOwnerScope> EnterHooksAsync(
        OwnerRegistry owners, string origin, GameSession s)
    {
        // EnterAsync resolves its snapshot before acquisition. A roster changed
        // while waiting is released and resolved again.
        while (true)
        {
            var scope = await owners.EnterAsync(origin, HookKeys(s));
            if (owners.Reservations.Covers(scope.Context.Operation, HookKeys(s)))
                return scope;

            scope.Dispose();
        }
    }

    // An after-loaded hook added here runs without the owner scope the
    // other after-loaded hooks take.
    internal void AddOwnedAfterLoaded(Func<GameSession, Task> handler)
    {
        // Registered in both collections: the list fixes the run order, and the set exempts the
        // handler from the per-handler scope.
        AfterLoaded.Add(handler);
        _ownedAfterLoaded.Add(handler);
    }

    // The minigame NPCs (fortune teller, vault, enchant, evolution,
    // forge) publish their checks and effects here. The host knows who
    // may do business with what and what it costs and grants; the
    // servant owns the session and the wire.
    public Func<GameSession, Maps.WorldNpc, NpcInteractionReq, int>? ValidateInteraction { get; set; }  // == 0 if served
    /// <summary>
    /// Called only after a success response has been sent, and only for interactions other than
    /// portal and Kafra.
    /// </summary>
    public Func<GameSession, Maps.WorldNpc, NpcInteractionReq, Task>? ApplyInteraction { get; set; }

    /// <summary>
    /// Used when no line can be reserved and the request neither pins a line nor creates one. Its
    /// result becomes EnterSceneAsync's result; when it is unset, such a request returns false.
    /// </summary>
    public Func<GameSession, long, MapPoint?, int, TransferStart?, Task<bool>>? QueuePublicAdmission { get; set; }
    /// <summary>
    /// Passed to TryReserve as the preferred line; 0 when unset.
    /// </summary>
    public Func<GameSession, long, int>? PreferredLine { get; set; }
    /// <summary>
    /// Invoked on every public-line entry, before monsters are made sure of for that runtime map.
    /// </summary>
    public List<Action<RuntimeMapKey>> PublicLineOpened { get; } = new();

    // lineNumber pins the destination line; blank picks load-balanced. Every
    // normal movement source resolves to the same atomic manager operation; the
    // paths differ only in loading screens and detailed diagnostics.
    public sealed record TransferStart(
        Func<GameSession, bool> Begin,
        Action<GameSession> Cancel,
        Func<GameSession, bool>? Valid = null);

    /// <summary>
    /// Captures role, attachment, generation, scene and instance before waiting on the gate. Once
    /// inside, it returns false if any of them changed or the lease was cancelled, so a request
    /// queued behind another transition does not act on a route that has gone. Otherwise it returns
    /// the core result. The gate is released in finally, even on a throw.
    /// </summary>
    public async Task<bool> EnterSceneAsync(
        GameSession s,
        long scene,
        MapPoint? at = null,
        int reason = 0,
        long instanceId = 0,
        TransferStart? transfer = null,
        int lineNumber = 0,
        SwitchSceneSourceType source = SwitchSceneSourceType.SwitchSceneSourceNone,
        bool createLine = false)
    {
        var role = s.Role;
        var lease = s.Attachment;
        var generation = s.SceneGeneration;
        var sourceScene = s.SceneEntry;
        var sourceInstance = s.InstanceId;
        // One transition per session at a time. SwitchLineAsync treats a CurrentCount of 0 as a
        // transition in progress.
        await s.SceneTransitionGate.WaitAsync();
        try
        {
            // Queueing for the gate can outlive the caller's route. Execute
            // only against the same role/route snapshot that reached us.
            if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, lease)
                || lease?.Cancelled == true || s.SceneGeneration != generation
                || s.SceneEntry != sourceScene || s.InstanceId != sourceInstance)
                return false;
            return await EnterSceneCoreAsync(
                s, scene, at, reason, instanceId, transfer, lineNumber, source,
                createLine);
        }
        finally
        { s.SceneTransitionGate.Release(); }
    }

    /// <summary>
    /// Does the work while holding the gate. Returns false on a refusal, or when the route stops
    /// being current, and true once the switch response has gone out with the handoff still
    /// current. It throws after forcing a reconnect when a hook or send fails.
    /// </summary>
    private async Task<bool> EnterSceneCoreAsync(
        GameSession s,
        long scene,
        MapPoint? at = null,
        int reason = 0,
        long instanceId = 0,
        TransferStart? transfer = null,
        int lineNumber = 0,
        SwitchSceneSourceType source = SwitchSceneSourceType.SwitchSceneSourceNone,
        bool createLine = false)
    {
        var role = s.Role;
        var attachment = s.Attachment;

        var sceneMap = worldData.Map(scene);
        // Refusals that change nothing: a scene with no map while MapConfig has rows (an empty
        // table lets unextracted scenes through), a dungeon scene without an instance, a scene
        // closed to the client, a pending recovery, or a handoff still loading.
        if ((sceneMap is null && data.Table("MapConfig").Count > 0)
            || (data.Row("DungeonConfig", scene) is not null && instanceId == 0)
            || (sceneMap is not null && !worldData.ClientCanEnter(scene))
            || s.SceneRecoveryRequired || s.Handoff is { Completing: false })
            return false;
        if (s.Handoff is { Completing: true } completing
            && completing.Destination.SceneEntry == scene)
        {
            if (createLine || instanceId != s.InstanceId
                || (lineNumber > 0 && lineNumber != s.LineNumber))
            {
                return false;
            }
            if (instanceId == 0)
                lineNumber = s.LineNumber;
        }
        // The old handoff must already release the old route. A still-loading
        // scene-backfill or adventure transfer would otherwise keep its server
        // owner while this operation starts the confirmation timeout.
        if (s.Handoff?.Reservation is PublicLineManager.Reservation supersededReservation)
            lines.Release(s, supersededReservation);
        // Only public scenes (instanceId 0) take a line reservation; an instance runs on a private
        // runtime map instead.
        PublicLineManager.Reservation? reservation = null;
        if (instanceId == 0)
        {
            reservation = lines.TryReserve(
                s, scene, lineNumber, PreferredLine?.Invoke(s, scene) ?? 0,
                createLine);
            if (reservation is null)
            {
                // Queueing is possible only for an unpinned, non-creating request that found no
                // line, and only if the queue delegate is set.
                var queue = lineNumber == 0 && !createLine
                    && QueuePublicAdmission is not null;
                return queue
                    && await QueuePublicAdmission!(s, scene, at, reason, transfer);
            }
        }
        // The landing point is the requested point if one is given. Otherwise it is the map's born
        // point, or the current position and facing when the scene has no map. It is grounded
        // whenever the map exists.
        var requested = at is null
            ? sceneMap?.Born ?? new MapPoint(s.Position.X, s.Position.Y, s.Position.Z, s.Face)
            : at.Value;
        if (sceneMap is not null)
            requested = sceneMap.Grounded(requested);
        try
        {
            // A transfer that declines to begin releases the reservation and returns false before
            // any session state changes. A throwing Begin releases it, cancels the transfer and
            // rethrows.
            if (transfer is not null && !transfer.Begin(s))
            {
                if (reservation is not null)
                    lines.Release(s, reservation);
                return false;
            }
        }
        catch
        {
            if (reservation is not null)
                lines.Release(s, reservation);
            transfer?.Cancel(s);
            throw;
        }
        var runtimeMap = reservation?.Map
            ?? RuntimeMapKey.Private(scene, instanceId);
        var validAdmission = transfer?.Valid;
        // Bumping the generation invalidates checks captured under the old generation. The
        // handoff's deadline is now plus LoadTimeoutSeconds, and ExpireLineLoad compares against
        // it.
        var generation = ++s.SceneGeneration;
        var handoff = new SceneHandoff(
            generation, runtimeMap,
            clock.GetUtcNow().AddSeconds(LoadTimeoutSeconds), reservation)
        {
            AdmissionValid = validAdmission
        };
        s.Handoff = handoff;
        // Current only while this handoff is installed, no recovery is pending, role and
        // attachment are unchanged, the lease is live and the transfer's admission predicate, if
        // any, still holds.
        bool Valid()
            => s.Handoff == handoff
                && !s.SceneRecoveryRequired
                && ReferenceEquals(s.Role, role)
                && ReferenceEquals(s.Attachment, attachment)
                && attachment?.Cancelled != true
                && (handoff.AdmissionValid?.Invoke(s) ?? true);
        // Same identity checks as Valid, but without the recovery and admission parts. This is the
        // guard world.LeaveAsync detaches under.
        bool Detach()
            => s.Handoff == handoff
                && ReferenceEquals(s.Role, role)
                && ReferenceEquals(s.Attachment, attachment)
                && attachment?.Cancelled != true;

        try
        {
        // Every leave hook finishes before the world detach.
        foreach (var handler in Leaving) await handler(s);
        // Detach only after every route consumer has finished its own leave
        // hook.
        await world.LeaveAsync(s, Detach);
        // A leave hook can replace or release the handoff; installing old
        // coordinates after that must not resurrect its stale guard.
        if (!Valid())
        {
            // Releases the reservation. A reconnect is forced only if this handoff is still
            // installed and no recovery is under way, so a handoff that replaced this one is left
            // alone.
            if (reservation is not null)
                lines.Release(s, reservation);
            if (s.Handoff == handoff && !s.SceneRecoveryRequired)
                RequireReconnect(s, handoff);
            return false;
        }
        // Scene-local combat state is dropped. PreviousPosition equals Position, so the landing
        // does not count as a walk step. SceneLoading stays true until SceneLoadedAsync.
        s.Attack = null;
        s.LockTarget = 0;
        s.SceneEntry = scene; s.InstanceId = instanceId;
        s.RuntimeKind = runtimeMap.Kind;
        s.LineNumber = runtimeMap.LineNumber;
        s.Position = new Vec3 { X = requested.X, Y = requested.Y, Z = requested.Z };
        s.PreviousPosition = s.Position;
        s.Face = requested.Face;
        s.LastWalkUtc = DateTime.UtcNow;
        s.Walking = false;
        s.SceneLoading = true;
        // Public lines notify openers and make sure the line's monsters exist. That await can
        // outlive the handoff, so currency is checked again.
        if (instanceId == 0)
        {
            foreach (var opened in PublicLineOpened)
                opened(runtimeMap);
            await monsters.EnsureSpawnedAsync(runtimeMap);
            if (!Valid())
            {
                if (s.Handoff == handoff && !s.SceneRecoveryRequired)
                    RequireReconnect(s, handoff);
                return false;
            }
        }
        log.LogInformation("{Name} -> scene {Scene} {Map} at {X:F1} {Y:F1} {Z:F1}",
            s.Role?.Name, scene, data.MapName(scene), requested.X, requested.Y, requested.Z);

        // This is also the success answer to a line switch; SwitchLineAsync sends its own 70010
        // only on refusal.
        await s.SendGameAsync(70010u, new SwitchSceneLineResp {
            Result = 0, SceneEntry = scene, SceneID = runtimeMap.WorldScene,
            Linenum = runtimeMap.LineNumber, Reason = (SwitchSceneReasonType)reason,
            ESource = source });
        if (!Valid())
        {
            // Past this point the route is already installed, so a send that outlives the handoff
            // always forces a rebuild. RequireReconnect still only clears state that belongs to
            // this handoff.
            RequireReconnect(s, handoff);
            return false;
        }
        return true;
        }
        catch
        {
            // Covers failures from the leave hooks onward, when the handoff is already installed.
            // Cancel runs first, RequireReconnect runs in finally even if Cancel throws, and the
            // original exception is rethrown.
            try
            {
                transfer?.Cancel(s);
            }
            finally
            {
                // A failure after the route mutation/map join leaves role and
                // world snapshots uncertain. The client must rebuild.
                RequireReconnect(s, handoff);
            }
            throw;
        }
    }

    /// <summary>
    /// Human-readable reason a scene cannot be entered directly, following the same rules as the
    /// first refusals in EnterSceneCoreAsync. It returns null for an unmapped scene while MapConfig
    /// is empty, and otherwise passes on WhyClientCannotEnter's answer.
    /// </summary>
    public string? Unplaceable(long scene)
        => worldData.Map(scene) is null
            ? data.Table("MapConfig").Count > 0 ? "there is no such scene" : null
           : data.Row("DungeonConfig", scene) is not null ? "it is a dungeon scene, entered only through its dungeon"
           : worldData.WhyClientCannotEnter(scene);

    // The map's recorded spawn, for joins and reconnects. Null when the
    // scene has no extract (the client's own scene, a placeholder).
    public Maps.MapPoint? BornPoint(long scene)
        => worldData.Map(scene) is { Born: { } b } m ? m.Grounded(b) : null;
    // Where a player returns to: logging in, or coming back from a shutdown.
    // The saved position, grounded on the map; one that is not walkable
    // falls back to the map's spawn. An unextracted scene has nothing to
    // ground against, and keeps its coordinates.
    public Maps.MapPoint LoginPoint(long scene, Vec3 saved, float face)
    {
        var map = worldData.Map(scene);
        var p = new Maps.MapPoint(saved.X, saved.Y, saved.Z, face);
        if (map is null) return p;
        var g = map.Grounded(p);
        // When the saved point is not walkable and the map has no born point, the grounded saved
        // point is still returned.
        if (!map.IsWalkable(g.X, g.Y, g.Z))
            return map.Born is { } b
                    ? map.Grounded(b)
                    : g;
        return g;
    }

    /// <summary>
    /// Ends the loading phase of the installed handoff. The request must match the loading scene
    /// and the handoff must not yet be completing. Marking it Completing stops ExpireLineLoad's
    /// timeout and limits new entries to the same line. Response 30005 is sent either way, with
    /// result 0 or 266, and only a valid request goes on.
    /// </summary>
    public async Task SceneLoadedAsync(GameSession s, SceneLoadedReq req)
    {
        log.LogInformation("{Account} loaded scene {Scene}", s.Account, req.SceneId);
        var role = s.Role;
        var lease = s.Attachment;
        var handoff = s.Handoff;
        bool Valid()
            => s.Role != null && s.SceneLoading && handoff != null
                && !handoff.Completing
                && req.SceneId == s.SceneEntry
                && current(s, role, lease, handoff);
        var valid = Valid();
        if (valid) handoff!.Completing = true; // after this, a late leave notice cannot interrupt the barrier
        if (valid && req.ViewMaxCount > 0)
            s.ViewLimit = (int)Math.Min(req.ViewMaxCount, 149); // the client already has this many actors besides itself
        await s.SendGameAsync(30005u, new SceneLoadedResp {
            Result = valid ? 0 : 266, SceneId = req.SceneId,
            ViewMaxCount = req.ViewMaxCount,
            NameBoardMaxCount = req.NameBoardMaxCount,
            LodHighCount = req.LodHighCount });
        if (!valid) return;
        // The full currency check, used after every await: same role and live lease, the same
        // handoff at the same generation, the session's runtime map equal to the handoff's
        // destination, no recovery, and admission still valid.
        static bool current(GameSession s, Role? role, AttachmentLease? lease,
            SceneHandoff? handoff)
            => ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, lease)
                && lease?.Cancelled != true
                && s.Handoff == handoff && handoff != null
                && s.SceneGeneration == handoff.Generation
                && s.RuntimeMap == handoff.Destination
                && !s.SceneRecoveryRequired
                && (handoff.AdmissionValid?.Invoke(s) ?? true);
        if (!current(s, role, lease, handoff) || !s.SceneLoading) return;
        try
        {
        s.SceneLoading = false; // pet/task/chat hooks may exchange protocol immediately
        // A handler that replaces the handoff or sets SceneLoading again ends this completion
        // without error. The handoff is then left for whoever took over.
        foreach (var handler in BeforeSelf)
        {
            await handler(s);
            if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        }
        // Null when the session has no owner registry. The scope is held through self info, the
        // npc view, the Loaded hooks, the join and the reservation release, then disposed before
        // the AfterLoaded hooks.
        var hookAuthority =
            s.Owners is null ? null : await EnterHooksAsync(s.Owners, "scene loaded hooks", s);
        try
        {
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        // Self entity first, then the end-of-frame notice, then buffs resent so the client's actor
        // gets the rebuilt attributes.
        await s.SendGameAsync(31005u, new EntitySelf { Base = RoleSessionService.PlayerEntity(s) });
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        await s.SendGameAsync(31053u, new SelfInfoEndFrameNotify());
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        // A skill's stat work rebuilds the player entity; the client
        // must be told, or its local actor keeps the old attributes.
        if (s.Buffs.Count > 0) await buffs.ResendAsync(s);
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;

        // The server's npcs, described in the client's own construct.
        var reconnectAoiPending = s.ReconnectAoiPending;
        // The reconnect flag is consumed here. A reconnecting client gets an AoI view message even
        // when the map places no npcs, in which case the message is empty.
        s.ReconnectAoiPending = false;
        var map = worldData.Map(s.SceneEntry);
        if (map is { Npcs.Count: > 0 })
        {
            var aoiData = new AoIViewChangeData();
            foreach (var n in map.Npcs) aoiData.Bases.Add(NpcEntity(n));
            await s.SendGameAsync(31037u, aoiData);
        }
        else if (reconnectAoiPending)
        {
            await s.SendGameAsync(31037u, new AoIViewChangeData());
        }
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        foreach (var handler in Loaded) { await handler(s); if (!current(s, role, lease, handoff) || s.SceneLoading) return; }
        // The join runs under a guard that requires the load to still be current and not
        // restarted.
        await world.JoinAsync(s, () => current(s, role, lease, handoff)
            && !s.SceneLoading);
        if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        // The line reservation is released only after the join, and only if the session is still
        // current.
        if (handoff.Reservation is { } reservation) lines.Release(s, reservation);
        }
        finally
        {
            hookAuthority?.Dispose();
        }
        // Each handler's scope is disposed at the end of its own iteration by the using
        // declaration. Owned handlers, or sessions without owners, run with a null scope.
        foreach (var handler in AfterLoaded)
        {
            using var handlerAuthority = _ownedAfterLoaded.Contains(handler)
                ? null : s.Owners is { } owners
                    ? await EnterHooksAsync(owners, "scene after-loaded hook", s)
                    : null;
            if (!current(s, role, lease, handoff) || s.SceneLoading) return;
            await handler(s);
            if (!current(s, role, lease, handoff) || s.SceneLoading) return;
        }
        // Cleared only after every AfterLoaded handler has run on a still-current session; an
        // early return above leaves the handoff in place.
        s.Handoff = null;
        }
        catch (Exception e)
        {
            // The handoff is not null here, since validity required it. Any hook failure logs,
            // forces a rebuild and rethrows.
            log.LogWarning(e, "Scene {Scene} loaded hooks failed for {Role}; the client must reconnect",
                s.SceneEntry, s.Role?.Id);
            RequireReconnect(s, handoff!);
            throw;
        }
    }

    public List<Func<GameSession, Task>> Resync { get; } = new();
    // The whole scene, laid out again for a player that missed it. Each job
    // here sends the client's whole copy of a kind of data.
    public async Task ResyncAsync(GameSession s, Func<bool> current)
    {
        await s.SendGameAsync(31005u, new EntitySelf { Base = RoleSessionService.PlayerEntity(s) });
        if (!current()) return;
        await s.SendGameAsync(31053u, new SelfInfoEndFrameNotify());
        if (!current()) return;
        if (s.Buffs.Count > 0) await buffs.ResendAsync(s);
        if (!current()) return;
        var view = new AoIViewChangeData();
        var map = worldData.Map(s.SceneEntry);
        if (map is { Npcs.Count: > 0 }) foreach (var n in map.Npcs) view.Bases.Add(NpcEntity(n));
        await s.SendGameAsync(31037u, view);
        if (!current()) return;
        await world.ReplayViewAsync(s, current);
        foreach (var hook in Resync) { if (!current()) return; await hook(s); }
    }

    /// <summary>
    /// Builds the npc's wire entity with entity type 2, its uid and template id, position and
    /// facing, stamped with the current server time in Unix milliseconds.
    /// </summary>
    public static EntityBase NpcEntity(WorldNpc npc) => new()
    {
        Uuid=(ulong)npc.Uid, EntityTemplateID=(ulong)npc.NpcId, EntityType=2, Name=npc.Name,
        EntityCamp=npc.Camp, Face=npc.Face,
        MovementInfo = new MovementInfo { Pos = new Vec3 { X = npc.X, Y = npc.Y, Z = npc.Z }, Face = npc.Face, ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
        NotifyType=EntityBase.Types.NotifyType.All,
    };

    /// <summary>
    /// The first failing check sets the result code. ValidateInteraction is consulted only when
    /// every local check passed. The response echoes the request, and only a zero result goes on to
    /// ApplyInteraction or to the portal or Kafra move.
    /// </summary>
    public async Task InteractAsync(GameSession s, NpcInteractionReq req)
    {
        // Treasure quietly answers, and only on its own: any other uid takes
        // the ordinary path, where it finds no npc and gets 801.
        if (await TryTreasureInteractAsync(s, req)) return;

        var npc = worldData.Npc(req.NpcUid);
        int result;
        // Order matters: a dead player trying a portal gets 828 even when too far away, and a
        // loading player gets 284 before any range check. An npc from another scene reads as
        // unknown, 801.
        if (npc is null || npc.SceneEntry != s.SceneEntry) result = 801;
        else if (s.SceneLoading) result = 284;
        else if (s.Dead && req.InteractionId is InteractPortal or InteractKafraTeleport) result = 828;
        else if (req.SceneConfigId != 0 && req.SceneConfigId != s.SceneEntry) result = 806; // the spawn belongs to another scene
        else if (req.Pos is not null && !WorldCoreService.Finite(req.Pos)) result = 806;
        else if (!Near(s, npc)) result = 804;
        else if (data.Row("NPCConfig", npc.NpcId) is not { } row || !HasInteraction(row, req.InteractionId, npc.Kind))
            result = 806;
        // A Kafra jump must name a destination the jump list actually has.
        else if (req.InteractionId == InteractKafraTeleport && !worldData.IsKafraDestination(req.TargetSceneEntry)) result = 806;
        else result = 0;
        // Portal/Kafra jumps answer and move below, once the response shape is known.
        if (result == 0 && req.InteractionId is not (InteractPortal or InteractKafraTeleport) && ValidateInteraction != null)
            result = ValidateInteraction(s, npc, req);
        var ok = result == 0;
        log.LogInformation("{Name} interacts {Interaction} with {Npc} {NpcName} -> {Target}: {Ok}",
            s.Role?.Name, req.InteractionId, npc?.NpcId, npc?.Name, req.TargetSceneEntry, ok ? "ok" : "refused");
        await s.SendGameAsync(NpcInteraction, new NpcInteractionRsp { Result = result, Req = req });
        if (!ok) return;
        if (req.InteractionId is not (InteractPortal or InteractKafraTeleport) && ApplyInteraction != null)
            await ApplyInteraction(s, npc!, req);
        // A portal whose arrival lies in the current scene moves the player within the map.
        // Otherwise it enters the target scene, where a missing arrival falls back to the born
        // point.
        if (req.InteractionId == InteractPortal && npc!.Target is { } portal)
        {
            var (dScene, dArea) = portal;
            var pArr = worldData.Map(dScene)?.Portal(dArea)?.Arrival;
            if (dScene == s.SceneEntry && pArr is { } arrival) await TeleportInMapAsync(s, arrival);
            else await EnterSceneAsync(s, dScene, pArr);
        }
        else if (req.InteractionId == InteractKafraTeleport)
        {
            // The Kafra destination was already checked against the jump list above; its arrival
            // point comes from the target map.
            var kArr = worldData.Map(req.TargetSceneEntry)?.KafraArrival;
            if (req.TargetSceneEntry == s.SceneEntry && kArr is { } arrival) await TeleportInMapAsync(s, arrival);
            else await EnterSceneAsync(s, req.TargetSceneEntry, kArr);
        }
    }

    /// <summary>
    /// Horizontal distance only, Y is ignored, with a reach of 12. For example, dx 9 and dz 8 give
    /// about 12.04, which is refused.
    /// </summary>
    private static bool Near(GameSession s, WorldNpc npc)
    {
        float dx = s.Position.X - npc.X, dz = s.Position.Z - npc.Z;
        return MathF.Sqrt(dx*dx + dz*dz) <= 12f;
    }

    // The spawn definition carries its kind; an entry the client lists
    // under InteractID that the kind's table lacks is a config gap.
    private static bool HasInteraction(JsonElement row, int id, WorldNpcKind kind) =>
        id == InteractKafraTeleport && kind == WorldNpcKind.Kafra
        || row.TryGetProperty("_iInteractID", out var ids) && ids.ValueKind == JsonValueKind.Array
            && ids.EnumerateArray().Any(x => GameData.Number(x) == id);

    /// <summary>
    /// A teleport during a still-loading handoff is answered 284 and forces a reconnect. Otherwise
    /// the result is 266 for a target that is not a mapped, open table scene, 828 for a dead player
    /// going anywhere but their own scene or a main city, and 82 when travel is refused in enforce
    /// mode.
    /// </summary>
    public async Task SceneTeleportAsync(GameSession s, SceneTeleportReq req)
    {
        var pending = s.Handoff;
        if (pending is { Completing: false })
        {
            await s.SendGameAsync(SceneTeleport, new SceneTeleportRsp { Result = 284 }); // switching
            RequireReconnect(s, pending);
            return;
        }
        // A scene must be in the MapConfig table, extracted, and open to the client.
        bool table = data.Row("MapConfig", req.TargetMapId) is not null;
        bool ok = table && worldData.Map(req.TargetMapId) is not null && worldData.ClientCanEnter(req.TargetMapId);
        var result = !ok ? 266                                                // not a scene of ours
            : s.Dead && !RescueTarget(s, req.TargetMapId) ? 828               // the dead only get up to a scene that heals
            : TravelPasses(s, TravelAllowed(s, req.TargetMapId),
                $"30012 scene {s.SceneEntry} -> {req.TargetMapId}, reason {req.TeleportReason?.EType}") ? 0 : 82;
        await s.SendGameAsync(SceneTeleport, new SceneTeleportRsp { Result = result });
        if (result == 0)
            await EnterSceneAsync(s, req.TargetMapId);
    }

    private bool RescueTarget(GameSession s, long target) => target == s.SceneEntry || IsMainCity(target);  // where death leaves you

    // 30131 — a jump to a destination the authored jump actions carry.
    public async Task CustomJumpAsync(GameSession s, ClientCustomJumpMapReq req)
    {
        // Death is answered 828 before loading is answered 284.
        if (s.Dead || s.SceneLoading)
        {
            await s.SendGameAsync(CustomJumpMap,
                new ClientCustomJumpMapResp { Result = s.Dead ? 828 : 284 });
            return;
        }
        // A scene without a MapConfig row is treated as having no map, which gives 266.
        var area = data.Row("MapConfig", req.SceneId) is null ? null
            : worldData.Map(req.SceneId);
        // TravelPasses runs only when the point exists, so a missing point gives 82 without a
        // refusal report. A point that is not among the authored jumps is reported and, in enforce
        // mode, also gives 82.
        MapPoint? dest = area is not null && area.Points.TryGetValue(req.PointId, out var p)
            && TravelPasses(s, AuthoredJumps().Contains((req.SceneId, req.PointId)),
                $"30131 scene {s.SceneEntry} -> {req.SceneId} point {req.PointId}")
            ? p : null;
        await s.SendGameAsync(CustomJumpMap, new ClientCustomJumpMapResp
        { Result = dest != null ? 0 : area is null ? 266 : 82 });
        if (dest != null)
            await EnterSceneAsync(s, req.SceneId, dest);
    }

    // A task tracker's jump to a configured point of a table scene.
    public async Task<bool> TaskTrackTeleportAsync(GameSession s, long sceneEntry, long pointId)
    {
        // Used by task tracking, not by a client request: nothing is sent back, and there is no
        // travel check beyond the table and map lookups. A point in the current scene moves the
        // player within the map and returns true.
        if (s.SceneLoading || s.Dead) return false;
        if (data.Row("MapConfig", sceneEntry) is not { } t) return false;
        var area = worldData.Map(sceneEntry);
        if (area is null || !area.Points.TryGetValue(pointId, out var dest)) return false;
        if (sceneEntry == s.SceneEntry) { await TeleportInMapAsync(s, dest); return true; }
        return await EnterSceneAsync(s, sceneEntry, dest);
    }

    // The scene whose movement runs on the horizontal plane alone, as
    // PublicParamConfig names it.
    public bool MovesOnSurface(long sceneEntry)
        => sceneEntry != 0 && data.Table("PublicParamConfig") is var table
        && table.TryGetValue("NoviceDungeonReverseDungeonID", out var e) && GameData.Number(e) == sceneEntry;

    /// <summary>
    /// Requires an attached role. The client is told first, using a reset for the surface-only
    /// scene and a forced teleport elsewhere. Then the session's position is updated and the world
    /// is moved with a stop step. AfterTeleport runs last.
    /// </summary>
    public async Task TeleportInMapAsync(GameSession s, MapPoint at)
    {
        // Places the player on the current route, grounded like every
        // other landing.
        if (worldData.Map(s.SceneEntry) is { } route)
            at = route.Grounded(at);
        var pos = new Vec3 { X = at.X, Y = at.Y, Z = at.Z };
        await s.SendGameAsync(31081u, new MovementChangeNtf {
            Uid = s.Role!.Id,
            TransType = MovesOnSurface(s.SceneEntry)
                ? MovementTransitionType.MoveTransResetPos : MovementTransitionType.MoveTransForceTeleport,
            MovementInfo = new MovementInfo {
                Pos = pos, Face = at.Face,
                ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            }
        });
        // The old position is recorded before it is overwritten.
        s.PreviousPosition = s.Position;
        s.Position = pos; s.Face = at.Face; s.LastWalkUtc = DateTime.UtcNow; s.Walking = false;
        await world.MoveAsync(s, new WalkReq
        {
            Pos = pos, Face = at.Face, BStop = true, SpeedRate = 1f
        }, true);
        if (AfterTeleport != null) await AfterTeleport(s);
    }
    /// <summary>
    /// Runs after every in-map teleport, including the pull-back of a refused walk.
    /// </summary>
    internal Func<GameSession, Task>? AfterTeleport { get; set; }

    /// <summary>
    /// WalkBlocked refuses a move as crossing an air wall. WalkBridged lets a move skip the
    /// navigation grid. WalkOnRide lets a moving point skip every distance check.
    /// </summary>
    public Func<GameSession, Vec3, Vec3, bool>? WalkBlocked { get; set; }
    public Func<GameSession, Vec3, Vec3, bool>? WalkBridged { get; set; }
    public Func<GameSession, bool>? WalkOnRide { get; set; }  // piloting: the point is the craft's, not a walker's

    // Each subsystem that holds the player out of the line board names the
    // reason; 0 means it may proceed.
    public List<Func<GameSession, int>> LineSwitchChecks { get; } = new();
    /// <summary>
    /// Lists lines only for the caller's own public scene, with area 0 and the caller's own or a
    /// zero uuid. Any other request gets 82 and an empty list. The local named data shadows the
    /// field.
    /// </summary>
    public Task LineInfoAsync(GameSession s, GetSceneLineInfoReq req)
    {
        var scene = req.SceneEntry == 0 ? s.SceneEntry : req.SceneEntry;
        var valid = s.Role is not null && s.InstanceId == 0 && scene == s.SceneEntry
            && req.Area == 0
            && (req.PlayerUUID == 0 || (long)req.PlayerUUID == s.Role.Id);
        var data = new GetSceneLineInfoResp { Result = valid ? 0 : 82,
            PlayerUUID = (ulong)(s.Role?.Id ?? 0), SceneEntry = scene };
        if (valid) foreach (var line in lines.Snapshot(scene))
            data.LineInfo.Add(new SceneLineInfo { SceneID = line.Map.WorldScene,
                SceneEntry = scene, Linenum = line.Map.LineNumber,
                Currolenum = line.Load });
        return s.SendGameAsync(70009u, data);
    }

    public async Task SwitchLineAsync(GameSession s, SwitchSceneLineReq req)
    {
        // Malformed or foreign requests give 82, an active transition gives 284, the status bit
        // gives 47, and a dead player or the current line gives 82.
        int result = s.Role is null || s.InstanceId != 0
            || (req.SceneEntry != 0 && req.SceneEntry != s.SceneEntry)
            || (req.PlayerUUID != 0 && (long)req.PlayerUUID != s.Role.Id)
            || req.Area != 0 || req.Linenum <= 0
            || req.ESource is not (SwitchSceneSourceType.SwitchSceneSourceNone
                or SwitchSceneSourceType.SwitchSceneSourceFollow
                or SwitchSceneSourceType.SwitchSceneSourceManual)
            ? 82
            : s.SceneLoading || s.Handoff is not null || s.SceneRecoveryRequired
                    || s.SceneTransitionGate.CurrentCount == 0 ? 284
            : (s.StatusBits & 32768L) != 0 ? 47 : s.Dead || req.Linenum == s.LineNumber ? 82 : 0;
        if (result == 0)
            result = LineSwitchChecks.Select(check => check(s)).FirstOrDefault(code => code != 0);
        if (result == 0)
        {
            var at = new MapPoint(s.Position.X, s.Position.Y, s.Position.Z, s.Face);
            // Moves at the current position with reason 1. On success the switch response has
            // already been sent by EnterSceneCoreAsync. A refused entry is answered here with 266.
            if (await EnterSceneAsync(s, s.SceneEntry, at, 1,
                lineNumber: req.Linenum, source: req.ESource))
                return;
            result = 266;
        }
        await s.SendGameAsync(70010u, new SwitchSceneLineResp
            { Result = result, ESource = req.ESource });
    }
    /// <summary>
    /// The handoff's reservation is always released, even for a replaced handoff. Session state is
    /// reset only while this handoff is still current: recovery is set, loading closes
    /// participation, the handoff is cleared, the generation is bumped and the socket is aborted.
    /// </summary>
    private void RequireReconnect(GameSession s, SceneHandoff handoff)
    {
        // A timeout belonging to one replaced attempt must not erase newer
        // reservation ownership or the world route. The current handoff alone
        // owns its reservation.
        if (handoff.Reservation is { } reservation)
            lines.Release(s, reservation);
        if (s.Handoff != handoff) return;
        s.SceneRecoveryRequired = true;
        s.SceneLoading = true;   // closes recovery-phase participation
        s.Handoff = null;
        ++s.SceneGeneration;   // abandon callbacks already queued
        // Closing the attached socket cancels this identity's command/action and
        // key lifecycle. The role remains cached for the replacement login.
        s.AbortForRecovery();
    }
    /// <summary>
    /// The same state reset as RequireReconnect, without aborting the socket. The release passes
    /// null rather than a particular reservation.
    /// </summary>
    public void DisconnectLine(GameSession s)
    {
        s.SceneRecoveryRequired = true;
        s.SceneLoading = true;
        s.Handoff = null;
        ++s.SceneGeneration;
        lines.Release(s, null);
    }

    /// <summary>
    /// At least 10 seconds; a configured 5 gives 10.
    /// </summary>
    private int LoadTimeoutSeconds => Math.Max(10, options.Value.SceneLoadTimeoutSeconds);

    /// <summary>
    /// Only a handoff that is still loading and past its deadline is expired. A completing handoff,
    /// or no handoff, is left alone.
    /// </summary>
    public void ExpireLineLoad(GameSession s)
    {
        var handoff = s.Handoff;
        if (handoff is null || handoff.Completing || clock.GetUtcNow() < handoff.Deadline) return;
        LogLoadTimedOut(log, s.Role?.Id ?? 0, handoff.Destination.SceneEntry, LoadTimeoutSeconds);
        RequireReconnect(s, handoff);
    }

    // ---- GM line commands ----
    public async Task LineCommandAsync(GameSession s, string[] args)
    {
        // No argument or info lists the scene's lines. new creates a line at the current position
        // when the session is on a public line and not switching. Any other argument is parsed as
        // a line number and goes through the normal switch.
        if (args.Length == 0 || args[0].Equals("info", StringComparison.OrdinalIgnoreCase))
        {
            await GmCommands.ReplyAsync(s, "TEST AID !line: " + string.Join("; ",
                lines.Snapshot(s.SceneEntry)
                    .Select(l => $"line {l.Map.Id}: {l.Players} players + {l.Reservations} loading / {l.SoftLimit} soft / {l.HardLimit} hard")));
            return;
        }
        if (args[0].Equals("new", StringComparison.OrdinalIgnoreCase))
        {
            if (s.InstanceId != 0 || s.SceneLoading || s.Handoff is not null
                || !await EnterSceneAsync(
                    s, s.SceneEntry,
                    new MapPoint(s.Position.X, s.Position.Y, s.Position.Z, s.Face),
                    1, createLine: true))
                await GmCommands.ReplyAsync(s, "TEST AID: line creation refused by map limits or an active handoff.");
            return;
        }
        await SwitchLineAsync(s, new SwitchSceneLineReq
        { Linenum = int.Parse(args[0]), ESource = SwitchSceneSourceType.SwitchSceneSourceManual });
    }

    /// <summary>
    /// The logging method is generated from this attribute.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Warning,
        Message = "Role {Role} did not finish loading scene {Scene} within {Seconds} s; it must reconnect (LansaNix:SceneLoadTimeoutSeconds)")]
    private static partial void LogLoadTimedOut(ILogger logger, long role, long scene, int seconds);

    // ---- regions, npcs and travel ----
    // A region the server hosts: its first action runs on the server side,
    // and the player stands within its reach.
    public MapRegion? ServerHostedRegion(GameSession s, long areaId)
    {
        // The region must exist in the current map and the session must not be loading. The first
        // '|' token of Actions is read as an ActionConfig id; for example, Actions "305|12" gives
        // action 305. That row's _iEXECHost must be 1 or 2, and the player must be within reach.
        MapRegion? region = null;
        if (s.SceneLoading || worldData.Map(s.SceneEntry)?.Regions.TryGetValue(areaId, out region) != true)
            return null;
        if (!int.TryParse(region!.Actions.Split('|')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var action)
            || data.Row("ActionConfig", action) is not { } row
            || GameData.Int(row, "_iEXECHost") is not (1 or 2))
            return null;
        return Near(s, region) ? region : null;
    }

    /// <summary>
    /// An unknown region passes; only a known region is measured.
    /// </summary>
    public bool NearRegion(GameSession s, long areaId)
    {
        MapRegion? region = null;
        return worldData.Map(s.SceneEntry)?.Regions.TryGetValue(areaId, out region) != true || Near(s, region!);
    }

    /// <summary>
    /// Unlike NearRegion, an unknown region fails.
    /// </summary>
    public bool NearKnownRegion(GameSession s, long areaId)
    {
        MapRegion? region = null;
        return worldData.Map(s.SceneEntry)?.Regions.TryGetValue(areaId, out region) == true && Near(s, region!);
    }

    // An npc the scene does not place cannot be measured against, and passes.
    public bool NearNpc(GameSession s, long npcId, float reach)
    {
        // Compares squared horizontal distances and passes if any placement of that npc id is
        // within reach.
        var npcs = worldData.Map(s.SceneEntry)?.Npcs.Where(n => n.NpcId == npcId).ToList()
            ?? new List<WorldNpc>();
        return npcs.Count == 0 || npcs.Any(n =>
            (s.Position.X - n.X) * (s.Position.X - n.X) + (s.Position.Z - n.Z) * (s.Position.Z - n.Z) <= reach * reach);
    }

    // A walking player gets up to two seconds of travel as slack.
    private static bool Near(GameSession s, MapRegion region)
    {
        // Slack applies only to a walking player whose last walk was at most 5 seconds ago. For
        // example, speed 600 and 3 seconds give 6 times 2, which is 12. Reach is the larger side
        // of the region plus 5 plus the slack: width 4 and length 10 give 27. A loading session is
        // never near.
        double since = (DateTime.UtcNow - s.LastWalkUtc).TotalSeconds;
        float slack = s.Walking && since >= 0 && since <= 5 ? s.Speed / 100f * (float)Math.Min(since, 2) : 0f;
        float dx = s.Position.X - region.X, dz = s.Position.Z - region.Z;
        float reach = Math.Max(region.Width, region.Length) + 5f + slack;
        return !s.SceneLoading && dx * dx + dz * dz <= reach * reach;
    }

    /// <summary>
    /// Mode off passes everything. Otherwise every disallowed travel is reported, and only enforce
    /// turns the report into a refusal; any other mode value reports and allows.
    /// </summary>
    private bool TravelPasses(GameSession s, bool allowed, string detail)
    {
        var mode = options.Value.TravelCheck;
        if (allowed || mode == "off") return true;
        cheats.Refused(s, "travel", detail);
        return mode != "enforce";
    }

    /// <summary>
    /// Allowed: the same scene, a main city, flying, or any territory-war scene. The GvG target is
    /// also allowed from a territory-war scene or from a scene with no MapConfig row.
    /// </summary>
    internal bool TravelAllowed(GameSession s, long target)
    {
        if (target == s.SceneEntry || IsMainCity(target) || s.WorldState.Flying) return true;
        if (MapConfig.Get(data, target) is { SceneType: TerritoryWarsSceneType }) return true;
        if (target != GvgTransferTarget) return false;
        return MapConfig.Get(data, s.SceneEntry) is not { } current || current.SceneType == TerritoryWarsSceneType;
    }

    /// <summary>
    /// A main city is the fixed FailedLoadCity, the auto-battle return city, or the first entry of
    /// OnHookReturnMap.
    /// </summary>
    private bool IsMainCity(long target)
    {
        if (target == FailedLoadCity) return true;
        var table = data.Table("PublicParamConfig");
        if (table.TryGetValue("AutoBattleAutoBackMainCityID", out var city) && GameData.Number(city) == target)
            return true;
        return table.TryGetValue("OnHookReturnMap", out var hook) && hook.ValueKind == JsonValueKind.Array
            && hook.GetArrayLength() > 0 && GameData.Number(hook[0]) == target;
    }

    internal HashSet<(long, long)> AuthoredJumps()
        => _authoredJumps ??= new HashSet<(long, long)>(JumpActions());

    // Every (scene, point) a task, dialogue or typewriter action jumps to.
    private IEnumerable<(long, long)> JumpActions()
    {
        // Collects each task's EXECAction and Track, each dialogue's EXECAction and each
        // typewriter's Action. Each action is an array of steps. A step with at least three
        // elements whose first is JumpMapArea yields its scene and point; for example, a step of
        // JumpMapArea, "2001", "7" yields (2001, 7). Elements that do not parse are skipped.
        var actions = TaskConfig.All(data).SelectMany(t => new[] { t.EXECAction, t.Track })
            .Concat(DialogueConfig.All(data).Select(d => d.EXECAction))
            .Concat(TypewriterConfig.All(data).Select(t => t.Action));
        foreach (var action in actions)
        {
            if (action is not { ValueKind: JsonValueKind.Array } list) continue;
            foreach (var step in list.EnumerateArray())
                if (step.ValueKind == JsonValueKind.Array && step.GetArrayLength() >= 3
                    && AsText(step[0]) == JumpMapArea
                    && long.TryParse(AsText(step[1]), CultureInfo.InvariantCulture, out var scene)
                    && long.TryParse(AsText(step[2]), CultureInfo.InvariantCulture, out var point))
                    yield return (scene, point);
        }
    }

    // ---- treasure hunt ----
    internal Func<GameSession, Task<int>>? TreasureComplete { get; set; }

    /// <summary>
    /// Requires an attached role.
    /// </summary>
    private static long TreasureUid(GameSession session) => TreasureUidPrefix | session.Role!.Id;

    /// <summary>
    /// The row names the map and the point. The point's height is replaced by the navigation grid's
    /// walk height when the map has a grid.
    /// </summary>
    internal (long Scene, MapPoint Point)? TreasurePoint(long pointId)
    {
        if (data.Row("TreasureHuntMapPointConfig", pointId) is not { } row) return null;
        var scene = GameData.Int(row, "_iMapId");
        var pointKey = GameData.Int(row, "_iMapPointId");
        if (worldData.Map(scene) is not { } map || !map.Points.TryGetValue(pointKey, out var point)) return null;
        var grounded = point with { Y = map.Nav?.WalkHeight(point.X, point.Z, point.Y) ?? point.Y };
        return (scene, grounded);
    }

    /// <summary>
    /// Returns the raw configured point, without grounding.
    /// </summary>
    internal MapPoint? ConfiguredPoint(long sceneEntry, long pointId)
        => worldData.Map(sceneEntry) is { } map && map.Points.TryGetValue(pointId, out var point) ? point : null;

    // The hunt's npc shows only for its own player, for three hours from
    // the start, in the scene of the current point.
    internal async Task SpawnTreasureNpcAsync(GameSession session)
    {
        // The npc is sent only to this session as an AoI entry, not placed in the world. The hunt
        // expires once Began plus 10800 seconds is at or before now. It shows only when the
        // cursor's point lies in the player's current scene.
        if (session.Role is null || session.SceneLoading) return;
        var cursor = session.ActivityRuntime.AdventureTreasure;
        if (cursor.PointId == 0 || cursor.Began + 10800 <= clock.GetUtcNow().ToUnixTimeSeconds()
            || TreasurePoint(cursor.PointId) is not { } spot || spot.Scene != session.SceneEntry
            || data.Row("NPCConfig", TreasureNpcId) is not { } row)
            return;
        var npc = new WorldNpc(TreasureUid(session), spot.Scene, WorldNpcKind.Npc, TreasureNpcId,
            data.TextOf(row, "_kName"), (int)GameData.Int(row, "_iCamp"),
            spot.Point.X, spot.Point.Y, spot.Point.Z, spot.Point.Face, default);
        var entity = NpcEntity(npc);
        entity.CustomDatas.Add(new CustomData
        {
            Id = ScenePointIdCustomData,
            CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.Long, LongParam = cursor.PointId }
        });
        var view = new AoIViewChangeData();
        view.Bases.Add(entity);
        await session.SendGameAsync(31037u, view);
    }

    internal Task RemoveTreasureNpcAsync(GameSession session)
    {
        var view = new AoIViewChangeData();
        // Removes the entity under the same per-player uid it was shown with.
        view.LeaveAoi.Add((ulong)TreasureUid(session));
        return session.SendGameAsync(31037u, view);
    }

    internal Task<MonsterUnit> SpawnTreasureMonsterAsync(GameSession session, int npcId, MapPoint at)
        => monsters.SpawnSingleAsync(session.SceneEntry, npcId, at, 0, 10000, 10000, null, true);

    internal Task RemoveTreasureMonsterAsync(MonsterUnit monster) => world.RemoveUnitAsync(monster);

    /// <summary>
    /// True only for a live monster with that uid.
    /// </summary>
    internal bool HasTreasureMonster(long uid)
        => world.AllUnits().Any(u => u.Uid == uid && u is MonsterUnit { Dead: false });

    /// <summary>
    /// Returns false, so the ordinary npc path runs, unless the uid is this player's treasure uid
    /// and the treasure npc's configured interactions include the request's. Once it matches, it
    /// always answers: 801 without a valid point, 284 while loading or in another scene, 804 beyond
    /// 12, otherwise TreasureComplete's code, or 28 when that is unset.
    /// </summary>
    private async Task<bool> TryTreasureInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (session.Role is null || req.NpcUid != TreasureUid(session)
            || NPCConfig.Get(data, TreasureNpcId) is not { } config
            || !config.InteractId.Contains((long)req.InteractionId))
            return false;
        var cursor = session.ActivityRuntime.AdventureTreasure;
        int result;
        if (cursor.PointId == 0 || TreasurePoint(cursor.PointId) is not { } spot) result = 801;
        else if (session.SceneLoading || spot.Scene != session.SceneEntry) result = 284;
        else if (MonsterService.Distance(session.Position.X, session.Position.Z, spot.Point.X, spot.Point.Z) > 12f) result = 804;
        else result = TreasureComplete is null ? 28 : await TreasureComplete(session);
        await session.SendGameAsync(NpcInteraction, new NpcInteractionRsp { Result = result, Req = req });
        return true;
    }

    internal CheatMonitor Cheats => cheats;

    public async Task<bool> AcceptWalkAsync(GameSession s, WalkReq walk)
    {
        // Mode off accepts without touching the allowance. An accepted walk drains its spend and
        // stamps LastWalkUtc; Position itself is not updated here.
        var mode = options.Value.WalkCheck;
        if (mode == "off") return true;
        var now = DateTime.UtcNow;
        var from = s.Position;
        string? problem = WalkProblem(s, from, walk.Pos, now, out float spend);
        if (problem == null)
        {
            s.WalkAllowance.Drain(now, WalkSpeed(s), spend);
            s.LastWalkUtc = now;
            return true;
        }
        cheats.Refused(s, "walk",
            $"scene {s.SceneEntry} {from.X:F1},{from.Z:F1} -> {walk.Pos.X:F1},{walk.Pos.Y:F1},{walk.Pos.Z:F1}: {problem}");
        // Outside "enforce" a finite walk is only reported; "enforce" pulls
        // the player back.
        if (mode != "enforce" && Finite(walk.Pos))
        {
            s.WalkAllowance.Drain(now, WalkSpeed(s), spend);
            s.LastWalkUtc = now;
            return true;
        }
        // A refused walk pulls the player back to the position held before the walk and returns
        // false.
        await TeleportInMapAsync(s, new MapPoint(from.X, from.Y, from.Z, s.Face));
        return false;
    }

    // An authored hold: time spent standing still is not travel speed
    // banked for later.
    public static void HoldWalk(GameSession s, DateTime until, bool walking)
        => s.WalkAllowance.Hold(
            DateTime.UtcNow, until, WalkSpeed(s),
            walking ? (DateTime.UtcNow - s.LastWalkUtc).TotalSeconds : 0);

    /// <summary>
    /// Speed in metres per second, with a floor of 1: Speed 550 gives 5.5, and Speed 50 gives 1.
    /// </summary>
    internal static double WalkSpeed(GameSession s) => Math.Max(1, s.Speed / 100.0);

    /// <summary>
    /// Moves of at most StandStill spend nothing and pass. A ride passes with the distance as its
    /// spend. Otherwise the grid check, then the air wall, then the allowance: a spend of 6.0
    /// against 5.5 available is too fast.
    /// </summary>
    private string? WalkProblem(GameSession s, Vec3 from, Vec3 to, DateTime now, out float spend)
    {
        spend = 0;
        if (!Finite(to)) return "position is not a number";
        float dx = to.X - from.X, dz = to.Z - from.Z;
        float distance = MathF.Sqrt(dx * dx + dz * dz);
        if (distance <= StandStill) return null;
        spend = distance;
        if (WalkOnRide?.Invoke(s) == true) return null;
        double speed = WalkSpeed(s);
        // A bridged move skips the navigation grid.
        double available = s.WalkAllowance.Available(now, speed);
        if (WalkBridged?.Invoke(s, from, to) != true && worldData.Map(s.SceneEntry)?.Nav is { } nav
            && NavProblem(nav, from, to, available, ref spend) is { } blocked)
            return blocked;
        if (WalkBlocked?.Invoke(s, from, to) == true) return "path crosses an air wall";
        return spend > available + 0.001
            ? $"too fast ({spend:F1} m, {available:F1} m allowed at {speed:F1} m/s)" : null;
    }

    // Against the extracted grid: the landing cell, then the straight ray,
    // then a bounded path search whose length must fit the allowance.
    private static string? NavProblem(NavGrid nav, Vec3 from, Vec3 to, double available, ref float spend)
    {
        // An origin with no walkable cell within radius 1 passes, and a target with none fails. A
        // straight ray from the raw origin or from its snapped cell passes. Otherwise a path
        // search limited to DetourNodes must exist, and its route length, if longer, replaces the
        // spend.
        if (nav.NearestWalkable(from.X, from.Z, from.Y, 1) is not var (sx, sy, sz)) return null;
        if (nav.NearestWalkable(to.X, to.Z, to.Y, 1) is not var (gx, gy, gz)) return "unwalkable cell";
        if (nav.CanWalk(from.X, sy, from.Z, to.X, to.Z) || nav.CanWalk(sx, sy, sz, gx, gz))
            return null;
        if (nav.FindPath(sx, sy, sz, gx, gz, float.MaxValue, DetourNodes)
                is not { } route)
            return "path crosses unwalkable cells";
        spend = Math.Max(spend, NavGrid.RouteLength(sx, sz, route));
        return spend > available + 0.001
            ? "path crosses unwalkable cells (no way round within the allowance)" : null;
    }

    private static bool Finite(Vec3 p) => float.IsFinite(p.X) && float.IsFinite(p.Y) && float.IsFinite(p.Z);

    /// <summary>
    /// A string yields its unquoted value; any other kind yields its raw text, so 141 and "141"
    /// compare equal.
    /// </summary>
    internal static string? AsText(JsonElement value)
        => value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();

    /// <summary>
    /// Horizontal moves up to this distance count as standing still.
    /// </summary>
    private const float StandStill = 0.05f;
    /// <summary>
    /// Node limit for the detour path search in NavProblem.
    /// </summary>
    private const int DetourNodes = 4000;
}
