/*
 * Manages private rooms, which are server-side instances of a map that a fixed set of sessions
 * enter, leave and abandon, along with the monsters and props each room owns. Create records where
 * each participant will return to, EnterAsync and LeaveAsync move a session through the scene
 * service, and AbandonAsync removes it; when the last session leaves, the room closes and a single
 * detached final cleanup tears it down. Spawns and prop additions are checked against the room's
 * Generation, so work that is still running while the room is cleared or closed throws its unit
 * away. Separately, a dead player leaving with recovery requested gets a per-session reservation,
 * and the scene hooks registered in the constructor use it to revive the player and then notify
 * the client.
 */
using System.Runtime.CompilerServices;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class InstanceService
{
    private readonly RoleStore _roles;
    private readonly SceneService _scene;
    private readonly World _world;
    private readonly MonsterService _monsters;
    private readonly CombatService _combat;
    private readonly GameLoop _loop;
    /// <summary>
    /// Keyed by instance id; a closed room stays here, hidden from Find, until FinalCleanupAsync
    /// removes it.
    /// </summary>
    private readonly Dictionary<long, Room> _rooms = new();
    private readonly object _gate = new();
    /// <summary>
    /// A weak table, so a reservation never keeps its session alive; all access locks the table
    /// itself.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, ReturnRecovery> _pendingReturns = new();

    public InstanceService(RoleStore roles, SceneService scene, World world, MonsterService monsters,
        CombatService combat, GameLoop loop)
    {
        _roles = roles; _scene = scene; _world = world; _monsters = monsters;
        _combat = combat; _loop = loop;
        // Hooks the scene service's Leaving, BeforeSelf and AfterLoaded lists, so abandonment and
        // return recovery run inside its scene transitions.
        scene.Leaving.Add(AbandonAsync);
        scene.BeforeSelf.Add(RecoverOnReturnAsync);
        scene.AfterLoaded.Add(NotifyRecoveredAsync);
    }
    private ReturnRecovery? PendingReturn(GameSession session)
    {
        lock (_pendingReturns) { return _pendingReturns.TryGetValue(session, out var state) ? state : null; }
    }
    /// <summary>
    /// Replacing a reservation first completes the old one's Invalidated, which wakes any
    /// RecoverOnReturnAsync still waiting on it so it stops.
    /// </summary>
    private void SetPendingReturn(GameSession session, ReturnRecovery state)
    {
        lock (_pendingReturns)
        {
            if (_pendingReturns.TryGetValue(session, out var previous)) previous.Invalidated.TrySetResult();
            _pendingReturns.Remove(session);
            _pendingReturns.Add(session, state);
        }
    }
    /// <summary>
    /// With expected set, only that exact reservation is removed, so a stale caller cannot drop a
    /// newer reservation installed for the same session.
    /// </summary>
    private void ClearPendingReturn(GameSession session, ReturnRecovery? expected = null)
    {
        lock (_pendingReturns)
            if (_pendingReturns.TryGetValue(session, out var state) &&
                (expected is null || ReferenceEquals(state, expected)))
            { _pendingReturns.Remove(session); state.Invalidated.TrySetResult(); }
    }
    /// <summary>
    /// True only while the session still matches the reservation exactly: same role and uncancelled
    /// lease, at the recorded generation in both scene and handoff, outside any instance, on the
    /// return scene, fully loaded, and with no tower or dungeon attempt open.
    /// </summary>
    private bool Returned(GameSession session, ReturnRecovery state) =>
        ReferenceEquals(PendingReturn(session), state) && ReferenceEquals(session.Role, state.Role) &&
        ReferenceEquals(session.Attachment, state.Lease) && state.Lease?.Cancelled != true &&
        session.SceneGeneration == state.Generation && session.Handoff?.Generation == state.Generation &&
        session.InstanceId == 0 && session.SceneEntry == state.OutsideScene && !session.SceneLoading &&
        session.TowerAttempt is null && session.DungeonAttempt is null;
    /// <summary>
    /// Runs before the returning player is shown; it revives the player only if they are still dead
    /// and the reservation still holds, and loops until a revive claim succeeds or something
    /// invalidates the reservation.
    /// </summary>
    private async Task RecoverOnReturnAsync(GameSession session)
    {
        var state = PendingReturn(session);
        if (state is null) return;
        // Every check is repeated after the await, because the session or the reservation may have
        // changed while waiting.
        while (true)
        {
            if (!Returned(session, state)) { ClearPendingReturn(session, state); return; }
            if (!session.Dead) return;
            var available = _combat.WaitForReviveAvailabilityAsync(session);
            if (!available.IsCompleted)
                await Task.WhenAny(available, state.Invalidated.Task);
            if (state.Invalidated.Task.IsCompleted) return;
            if (!Returned(session, state)) { ClearPendingReturn(session, state); return; }
            if (!session.Dead) return;
            // A failed claim loops back to wait again; a won claim is always released, even if the
            // commit or refresh throws.
            if (_combat.TryClaimRevive(session))
            {
                try
                {
                    state.Revived = _combat.CommitReviveClaim(session);
                    if (state.Revived) await _combat.RefreshRevivedAsync(session);
                }
                finally { _combat.ReleaseReviveClaim(session); }
                return;
            }
        }
    }
    /// <summary>
    /// The reservation is cleared whether or not a notice is sent, and the revived-state notice
    /// goes out only when the revive committed and the session still matches.
    /// </summary>
    private async Task NotifyRecoveredAsync(GameSession session)
    {
        var state = PendingReturn(session);
        if (state is null) return;
        var recovered = state.Revived && Returned(session, state);
        ClearPendingReturn(session, state);
        if (recovered) await session.SendGameAsync(
            30112u,
            new SyncClientPlayerReviveInfoNtf { BDead = false, SceneEntry = session.SceneEntry });
    }

    public Room? Find(long instanceId) { lock (_gate) return _rooms.GetValueOrDefault(instanceId) is { Closed: false } r ? r : null; }
    /// <summary>
    /// With continuation set, a session already in a private room carries its original return scene
    /// and point into this room, so chaining rooms still sends it back to where it first came from.
    /// </summary>
    public bool AddParticipant(Room room, GameSession session, bool continuation = false)
    {
        if (session.Role is null || session.SceneLoading) return false;
        var existing = continuation ? Find(session.InstanceId)?.MemberFor(session) : null;
        // A session that is in an instance it is not a tracked member of cannot join.
        if (session.InstanceId != 0 && existing is null) return false;
        lock (room.Gate)
        {
            if (room.IsClosed) return false;
            // A session that is already in the room counts as added only if its role, lease and
            // scene generation still match the recorded member.
            if (room.Remaining.Contains(session))
            {
                var current = room.MemberFor(session);
                return current is not null && ReferenceEquals(session.Role, current.Role) && ReferenceEquals(session.Attachment, current.Lease) && session.SceneGeneration == current.SourceGeneration;
            }
            var point = new MapPoint(session.Position.X, session.Position.Y, session.Position.Z, session.Face);
            // A return position is saved only for a fresh entry from the open world; continuations
            // keep the one already saved.
            if (existing is null)
                _roles.SaveReturnPositions(new[]
                {
                    new RoleReturnPosition(session.Role.Id, session.SceneEntry, point.X, point.Y, point.Z, point.Face)
                });
            // Drops any earlier entry for this session so Participants holds one member per
            // session.
            room.Participants.RemoveAll(member => ReferenceEquals(member.Session, session));
            room.Participants.Add(new(session, existing?.ReturnScene ?? session.SceneEntry,
                existing?.ReturnPoint ?? point, session.Role, session.Attachment,
                session.SceneEntry, session.InstanceId, session.SceneGeneration));
            room.Remaining.Add(session);
            return true;
        }
    }
    /// <summary>
    /// Throws rather than returning false; every participant is validated before anything is saved
    /// or allocated, so a bad list leaves no partial room.
    /// </summary>
    public Room Create(long sceneEntry, IReadOnlyList<GameSession> participants)
    {
        if (_scene.BornPoint(sceneEntry) is null || participants.Count == 0 ||
            participants.Distinct().Count() != participants.Count)
            throw new ArgumentException("A private room needs a configured map and distinct participants.");
        var members = new List<Member>(participants.Count);
        foreach (var session in participants)
        {
            if (session.Role is null || session.SceneLoading)
                throw new InvalidOperationException("A room participant must be in a loaded role scene.");
            var existing = Find(session.InstanceId)?.MemberFor(session);
            if (session.InstanceId != 0 && existing is null)
                throw new InvalidOperationException("A participant is in an unrelated private room.");
            members.Add(new(session, existing?.ReturnScene ?? session.SceneEntry,
                existing?.ReturnPoint ?? new(session.Position.X, session.Position.Y, session.Position.Z, session.Face),
                session.Role, session.Attachment, session.SceneEntry, session.InstanceId, session.SceneGeneration));
        }
        // Only members coming from outside an instance get a saved return position; for example,
        // with two sessions where one is already in a room, only one position is written.
        _roles.SaveReturnPositions(members.Where(member => member.Session.InstanceId == 0)
            .Select(member => new RoleReturnPosition(member.Role.Id, member.ReturnScene, member.ReturnPoint.X, member.ReturnPoint.Y, member.ReturnPoint.Z, member.ReturnPoint.Face))
            .ToArray());
        lock (_gate) { var room = new Room(_roles.AllocateInstanceId(), sceneEntry, members.ToArray()); _rooms.Add(room.Id, room); return room; }
    }

    /// <summary>
    /// Entry fails, and the session is abandoned from the room, if the map has no born point, the
    /// transfer does not move the session, or it throws.
    /// </summary>
    public async Task<bool> EnterAsync(Room room, GameSession session, int reason)
    {
        int entryGeneration; Member? member;
        // Entry generation and member are captured together under the gate, so the transfer checks
        // can detect a room that closed or a member that was replaced in between.
        lock (room.Gate)
        {
            if (room.IsClosed || !room.Remaining.Contains(session)) return false;
            entryGeneration = room.EntryGeneration;
            member = room.MemberFor(session);
        }
        var point = _scene.BornPoint(room.SceneEntry);
        if (point is null) { await AbandonAsync(room, session); return false; }
        try
        {
            // The first check requires the session to still be at the exact source scene, instance
            // and generation recorded for the member; the third requires its generation to be
            // exactly one past the source.
            var moved = await _scene.EnterSceneAsync(session, room.SceneEntry, point, reason, room.Id,
                new(current => MemberCurrent(room, entryGeneration, member, current) &&
                    current.SceneEntry == member!.SourceScene &&
                    current.InstanceId == member.SourceInstance &&
                    current.SceneGeneration == member.SourceGeneration,
                    _ => { },
                    current => MemberCurrent(room, entryGeneration, member, current) &&
                        current.SceneGeneration == member!.SourceGeneration + 1));
            if (moved) return true;
        }
        catch { await AbandonAsync(room, session); throw; }
        await AbandonAsync(room, session);
        return false;
    }
    /// <summary>
    /// EntryGeneration changes only when the room closes, so a mismatch means the room was closed
    /// after entry began.
    /// </summary>
    private static bool MemberCurrent(Room room, int entryGeneration, Member? member, GameSession current)
    {
        lock (room.Gate)
            return !room.IsClosed && room.EntryGeneration == entryGeneration &&
                ReferenceEquals(room.MemberFor(current), member) &&
                ReferenceEquals(current.Role, member!.Role) &&
                ReferenceEquals(current.Attachment, member.Lease) &&
                member.Lease?.Cancelled != true;
    }
    /// <summary>
    /// Sends a current member back to its recorded return scene and point; the session still counts
    /// as Remaining until AbandonAsync removes it.
    /// </summary>
    public async Task<bool> LeaveAsync(GameSession session, bool recoverDeadOnReturn = false)
    {
        var room = Find(session.InstanceId); var member = room?.MemberFor(session);
        if (member is null || !ReferenceEquals(session.Role, member.Role) || !ReferenceEquals(session.Attachment, member.Lease) || member.Lease?.Cancelled == true) return false;
        ReturnRecovery? reservation = null;
        SceneService.TransferStart? start = null;
        // Recovery needs the session loaded inside the room's own map; the reservation is created
        // inside the transfer start callback, once the session is confirmed to still be this
        // room's member.
        if (recoverDeadOnReturn)
        {
            if (session.Role is null || session.SceneLoading || session.SceneEntry != room!.SceneEntry) return false;
            var role = session.Role;
            start = new(current =>
            {
                if (!ReferenceEquals(current, session) || !ReferenceEquals(current.Role, role) ||
                    current.SceneLoading || current.InstanceId != room.Id ||
                    current.SceneEntry != room.SceneEntry || !ReferenceEquals(Find(room.Id), room) ||
                    room.MemberFor(current) != member) return false;
                // The expected generation is the current one plus one, matching the increment that
                // the Returned check later compares against.
                reservation = new(role, current.Attachment, current.SceneGeneration + 1,
                    member.ReturnScene, room.Id);
                SetPendingReturn(current, reservation);
                return true;
            }, current =>
            {
                if (reservation is not null) ClearPendingReturn(current, reservation);
            }, null);
        }
        try
        {
            var returned = await _scene.EnterSceneAsync(session, member.ReturnScene, member.ReturnPoint, 0, 0, start);
            // The reservation is dropped if the transfer failed or the session ended up anywhere
            // other than out of instances on the return scene with the same role.
            if (reservation is not null &&
                (!returned || !ReferenceEquals(session.Role, reservation.Role) ||
                 session.InstanceId != 0 || session.SceneEntry != reservation.OutsideScene))
                ClearPendingReturn(session, reservation);
            return returned;
        }
        catch { if (reservation is not null) ClearPendingReturn(session, reservation); throw; }
    }
    /// <summary>
    /// A reservation survives only while the session is still in the instance it came from with the
    /// same role; anything else clears it before the session leaves.
    /// </summary>
    public Task AbandonAsync(GameSession session)
    {
        var pending = PendingReturn(session);
        if (pending is not null && (session.InstanceId != pending.SourceInstance ||
            !ReferenceEquals(session.Role, pending.Role))) ClearPendingReturn(session, pending);
        if (Find(session.InstanceId) is { } room) return AbandonAsync(room, session);
        return Task.CompletedTask;
    }
    /// <summary>
    /// Idempotent per session: a second call finds it already gone from Remaining and does nothing.
    /// </summary>
    public Task AbandonAsync(Room room, GameSession session) => _loop.TrackAsync("room handover", async () =>
    {
        bool last;
        lock (room.Gate)
        {
            if (!room.Remaining.Remove(session)) return;
            last = room.Remaining.Count == 0;
            // Closing bumps Generation, which makes spawns still in flight discard their units,
            // and EntryGeneration, which makes entries still in flight fail their checks.
            if (last) { room.IsClosed = true; ++room.Generation; ++room.EntryGeneration; }
        }
        // Generation, role and lease are captured before the world leave so the leave predicate
        // can skip it if the session has moved on meanwhile.
        var leavingGeneration = session.SceneGeneration;
        var leavingRole = session.Role;
        var leavingLease = session.Attachment;
        try
        {
            if (session.InstanceId == room.Id)
                await _world.LeaveAsync(session, () => session.InstanceId == room.Id &&
                    session.SceneGeneration == leavingGeneration &&
                    ReferenceEquals(session.Role, leavingRole) &&
                    ReferenceEquals(session.Attachment, leavingLease));
        }
        finally { if (last) lock (room.Gate) if (!room.FinalCleanupScheduled)
        { room.FinalCleanupScheduled = true; _loop.TrackRuntimeDetached("room final cleanup", () => FinalCleanupAsync(room)); } }
    });
    /// <summary>
    /// The order matters: clear units, wait for pending spawns to settle, then take the Cleanup
    /// semaphore and verify nothing remains before the world instance and the room entry are
    /// removed.
    /// </summary>
    private async Task FinalCleanupAsync(Room room)
    {
        try
        {
            await ClearMonstersCoreAsync(room);
            Task pending;
            // PendingDone is read under the gate because SpawnStarted replaces it; no new spawn
            // can start once the room is closed.
            lock (room.Gate) pending = room.PendingDone.Task;
            await pending;
            await room.Cleanup.WaitAsync();
            try
            {
                lock (room.Gate)
                    if (room.PendingCount != 0 || room.Actors.Count != 0 || room.Props.Count != 0 ||
                        room.Remaining.Count != 0)
                        throw new InvalidOperationException($"Room {room.Id} still has cleanup obligations.");
                if (!_world.TryRemoveInstance(room.Id))
                    throw new InvalidOperationException($"Room {room.Id} still owns a world scene after cleanup.");
                lock (_gate) _rooms.Remove(room.Id);
            }
            finally { room.Cleanup.Release(); }
        }
        catch
        {
            _loop.ReportCleanupFailure($"room {room.Id} final destruction");
            throw;
        }
    }

    public Task<MonsterUnit?> SpawnAsync(Room room, int npcId, MapPoint point, int hpRatio = 10000, int damageRatio = 10000, MonsterTemplate? customTemplate = null, bool grounded = true)
        => _loop.TrackAsync("room spawn", () => SpawnCoreAsync(room, npcId, point, hpRatio, damageRatio, customTemplate, grounded));
    /// <summary>
    /// The ratios default to 10000, which is passed through unchanged to the monster service.
    /// </summary>
    private async Task<MonsterUnit?> SpawnCoreAsync(Room room, int npcId, MapPoint point, int hpRatio, int damageRatio, MonsterTemplate? customTemplate, bool grounded)
    {
        int generation;
        // Registering as pending before the await lets final cleanup wait for this spawn to
        // settle.
        lock (room.Gate) { if (room.IsClosed) return null; generation = room.Generation; room.SpawnStarted(); }
        try
        {
            var actor = await _monsters.SpawnSingleAsync(room.SceneEntry, npcId, point, room.Id, hpRatio, damageRatio, customTemplate, grounded);
            if (actor is null) return null;
            bool keep;
            // A unit is kept only if no clear or close happened during the spawn; otherwise it is
            // marked dead and removed from the world so no unowned unit is left behind.
            lock (room.Gate) { keep = !room.IsClosed && room.Generation == generation; if (keep) room.Actors.Add(actor); }
            if (keep) return actor;
            actor.Dead = true; actor.Target = null; await _world.RemoveUnitAsync(actor); return null;
        }
        finally { lock (room.Gate) room.SpawnFinished(); }
    }
    public Task<bool> AddPropAsync(Room room, WorldUnit prop)
        => _loop.TrackAsync("room prop", () => AddPropCoreAsync(room, prop));
    /// <summary>
    /// Follows the same generation and pending protocol as SpawnCoreAsync, applied to props.
    /// </summary>
    private async Task<bool> AddPropCoreAsync(Room room, WorldUnit prop)
    {
        int generation;
        lock (room.Gate) { if (room.IsClosed) return false; generation = room.Generation; room.SpawnStarted(); }
        try
        {
            await _world.AddUnitAsync(prop);
            bool keep;
            lock (room.Gate) { keep = !room.IsClosed && room.Generation == generation; if (keep) room.Props.Add(prop); }
            if (!keep) await _world.RemoveUnitAsync(prop);
            return keep;
        }
        finally { lock (room.Gate) room.SpawnFinished(); }
    }

    /// <summary>
    /// Unlike AddPropAsync, it neither adds the unit to the world nor counts as pending, and it
    /// checks only that the room is closed, not its generation.
    /// </summary>
    public Task<bool> TrackPropAsync(Room room, WorldUnit prop) => _loop.TrackAsync("room prop tracking", async () =>
    {
        bool keep;
        lock (room.Gate) { keep = !room.IsClosed; if (keep) room.Props.Add(prop); }
        if (!keep) { if (prop is MonsterUnit monster) monster.Dead = true; await _world.RemoveUnitAsync(prop); }
        return keep;
    });

    /// <summary>
    /// Removes the unit from the world even if the room did not list it.
    /// </summary>
    public Task RemovePropAsync(Room room, WorldUnit prop) => _loop.TrackAsync("room prop removal", async () =>
    {
        lock (room.Gate) room.Props.Remove(prop); if (prop is MonsterUnit m) { m.Dead = true; m.Target = null; } await _world.RemoveUnitAsync(prop);
    });

    /// <summary>
    /// Only a monster still listed in Actors is removed, so repeated or concurrent removals act
    /// once.
    /// </summary>
    public Task RemoveMonsterAsync(Room room, MonsterUnit actor) => _loop.TrackAsync("room actor removal", async () =>
    {
        bool owned;
        lock (room.Gate) owned = room.Actors.Remove(actor);
        if (!owned) return;
        actor.Dead = true; actor.Target = null;
        await _world.RemoveUnitAsync(actor);
    });

    public Task ClearMonstersAsync(Room room, bool keepBodies = false)
        => _loop.TrackAsync("room removal", () => ClearMonstersCoreAsync(room, keepBodies));
    /// <summary>
    /// Serialised with final cleanup by the Cleanup semaphore, and it bumps Generation so spawns
    /// still in flight discard their results.
    /// </summary>
    private async Task ClearMonstersCoreAsync(Room room, bool keepBodies = false)
    {
        await room.Cleanup.WaitAsync();
        try
        {
            MonsterUnit[] actors;
            WorldUnit[] props;
            lock (room.Gate)
            {
                ++room.Generation;
                // With keepBodies set, only live monsters are taken and dead ones stay listed; for
                // example, with 3 alive and 2 dead, 3 are removed and 2 remain in Actors. Without
                // it, all 5 are removed.
                actors = room.Actors.Where(m => !keepBodies || !m.Dead).ToArray();
                foreach (var actor in actors) room.Actors.Remove(actor);
                if (!keepBodies) room.Actors.Clear();
                props = room.Props.ToArray();
                room.Props.Clear();
            }
            foreach (var prop in props)
            {
                if (prop is MonsterUnit m) { m.Dead = true; m.Target = null; }
                await _world.RemoveUnitAsync(prop);
            }
            foreach (var actor in actors)
            {
                actor.Dead = true;
                actor.Target = null;
                await _world.RemoveUnitAsync(actor);
            }
        }
        finally { room.Cleanup.Release(); }
    }
    /// <summary>
    /// A return-revive reservation; Generation is the scene generation the session must have after
    /// returning, and SourceInstance is the room it left.
    /// </summary>
    private sealed class ReturnRecovery(
        Role role,
        AttachmentLease? lease,
        long generation,
        long outsideScene,
        long sourceInstance)
    {
        public Role Role { get; } = role;
        public AttachmentLease? Lease { get; } = lease;
        public long Generation { get; } = generation;
        public long OutsideScene { get; } = outsideScene;
        public long SourceInstance { get; } = sourceInstance;
        public bool Revived { get; set; }
        /// <summary>
        /// Continuations run asynchronously, so completing this while the table lock is held does
        /// not run waiters inline under that lock.
        /// </summary>
        public TaskCompletionSource Invalidated { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }
    /// <summary>
    /// One participant's snapshot: where to send it back, and the scene, instance, generation, role
    /// and lease it had when it was added, which later checks compare against.
    /// </summary>
    public sealed record Member(GameSession Session, long ReturnScene, MapPoint ReturnPoint,
        Role Role, AttachmentLease? Lease, long SourceScene, long SourceInstance,
        long SourceGeneration);
    public sealed class Room
    {
        internal readonly object Gate = new();
        /// <summary>
        /// Gate guards every mutable field; Participants keeps every member ever added, while
        /// Remaining holds only sessions that have not yet abandoned.
        /// </summary>
        internal readonly List<MonsterUnit> Actors = new();
        internal readonly List<WorldUnit> Props = new();
        internal readonly List<Member> Participants;
        internal readonly HashSet<GameSession> Remaining;
        internal readonly SemaphoreSlim Cleanup = new(1, 1);
        internal bool FinalCleanupScheduled;
        private bool _closed;
        /// <summary>
        /// Generation changes on every clear and on close; EntryGeneration changes only on close.
        /// </summary>
        internal int PendingCount, Generation, EntryGeneration;
        /// <summary>
        /// Starts completed so that a room with no spawns never blocks final cleanup.
        /// </summary>
        internal TaskCompletionSource PendingDone = Completed();
        internal Room(long id, long sceneEntry, IReadOnlyList<Member> members)
        { Id = id; SceneEntry = sceneEntry; Participants = members.ToList();
          Remaining = members.Select(m => m.Session).ToHashSet(); }
        public long Id { get; }
        public long SceneEntry { get; }
        public IReadOnlyList<Member> Members { get { lock (Gate) return Participants.ToArray(); } }
        public bool Closed { get { lock (Gate) return _closed; } }
        public IReadOnlyList<MonsterUnit> Monsters { get { lock (Gate) return Actors.ToArray(); } }
        public IReadOnlyList<Member> ActiveMembers { get { lock (Gate) return Members.Where(m => Remaining.Contains(m.Session)).ToArray(); } }
        /// <summary>
        /// Unlocked accessor for callers already holding Gate; Closed takes the lock itself.
        /// </summary>
        internal bool IsClosed { get => _closed; set => _closed = value; }
        /// <summary>
        /// Returns null for a session that has abandoned, even though it is still listed in
        /// Participants. Taking Gate again inside an outer lock on Gate is allowed because the lock
        /// is reentrant.
        /// </summary>
        internal Member? MemberFor(GameSession session) { lock (Gate) return Remaining.Contains(session) ? Members.FirstOrDefault(m => ReferenceEquals(m.Session, session)) : null; }
        private static TaskCompletionSource Completed() { var source = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously); source.SetResult(); return source; }
        /// <summary>
        /// Counts in-flight spawns: going from 0 to 1 installs a fresh incomplete source, and going
        /// from 1 back to 0 completes it. Both must be called while holding Gate.
        /// </summary>
        internal void SpawnStarted() { if (PendingCount++ == 0) PendingDone = new(TaskCreationOptions.RunContinuationsAsynchronously); }
        internal void SpawnFinished() { if (--PendingCount == 0) PendingDone.SetResult(); }
    }
}
