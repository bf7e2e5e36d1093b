/*
 * Tracks which sessions are in a vehicle seat, on a mount or on a cannon, and keeps each such
 * state in step with the session's own client and its viewers. The constructor plugs validation,
 * apply and leave handlers into the scene service and a replay handler into the world. NPC
 * interaction requests therefore arrive through ValidateInteraction and ApplyInteractionAsync,
 * while scripts seat players directly through SeatOnSceneActorAsync or SeatOnCannonAsync and get a
 * token back. Two dictionaries are shared state: _active holds one Active record per session, and
 * _seats maps a scene, NPC uid and seat index to its occupant. Both are written on entry for
 * seated rides and cleared together by ExitAsync or DisconnectAsync.
 */
namespace LansaNix.Server.Game;

using System.Text.Json;

using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

/// <summary>Persistent world-object state: vehicle seats, stations and cannon interactions.
/// The actor is the interacting session; every transition is a single InteractChangeNtf to the
/// session and its viewers.</summary>
public sealed class WorldInteractionService
{
    public const uint Change = 32702; // SC_NTF_GAMEPLAY_CHANGENTF
    public const uint Action = 32703; // SC_NTF_USE_INTERACT_ACTION
    public const uint Change3C = 32704; // SC_NTF_CHANGE3CNTF — vehicle 3C body
    public const uint SeatChange = 32708;
    public const uint VehicleSync = 31074; // CL_NTF_SYNC_VEHICLE
    /// <summary>
    /// Status types as read from GameplayStatusConfig._iStatusType; Info casts these same numbers
    /// into the client's interact-state enum.
    /// </summary>
    const int CannonStatusType = 10;
    const int VehicleStatusType = 3;
    const int MountStatusType = 4;
    /// <summary>
    /// While a session already holds a state on the same NPC, this interaction id is treated as the
    /// stand-up request in ApplyInteractionAsync, not as a new interaction.
    /// </summary>
    const int StandUpInteract = 4900025;
    const uint AoiNtf = 31036;
    /// <summary>
    /// Current state per session, at most one at a time, which is why a second stateful interaction
    /// is refused with 806 while an entry exists.
    /// </summary>
    readonly Dictionary<GameSession, Active> _active = [];

    /// <summary>One occupant per seat, keyed by scene, NPC uid and seat index.</summary>
    readonly Dictionary<(long Scene, long NpcUid, int Seat), GameSession> _seats = [];
    readonly GameData _data;
    readonly World _world;
    readonly WorldData _worldData;

    public WorldInteractionService(GameData data, World world, WorldData worldData, SceneService scene)
    {
        _data = data;
        _world = world;
        _worldData = worldData;
        // The scene service calls these two for NPC interaction requests; ApplyInteractionAsync
        // revalidates on its own rather than relying on ValidateInteraction having run.
        scene.ValidateInteraction = ValidateInteraction;
        scene.ApplyInteraction = ApplyInteractionAsync;
        scene.Leaving.Add(LeaveAsync);
        // A session holding any state cannot switch lines: the check answers 806 while it has an
        // entry and 0 otherwise.
        scene.LineSwitchChecks.Add(_ => _active.ContainsKey(_) ? 806 : 0);
        // Lets a player who newly comes into view see an existing ride or cannon state.
        world.PlayerEntered.Add(PlayerEnteredAsync);
    }

    static int Id(JsonElement row, string key) => (int)GameData.Int(row, key);

    /// <summary>
    /// A missing key or a non-array gives an empty array; entries that are not numbers become 0
    /// rather than being dropped, so positions stay aligned with seat indexes.
    /// </summary>
    static int[] Numbers(JsonElement row, string key) => row.TryGetProperty(key, out var one) && one.ValueKind == JsonValueKind.Array
        ? [.. one.EnumerateArray().Select(value => (int)(GameData.Number(value) ?? 0))]
        : [];

    /// <summary>
    /// Sessions without a role or still loading a scene cannot start or keep a state.
    /// </summary>
    static bool InWorld(GameSession s) => s.Role != null && !s.SceneLoading;

    static bool Near(GameSession s, WorldNpc npc)
    {
        var dx = s.Position.X - npc.X;
        var dz = s.Position.Z - npc.Z;
        // Only horizontal distance counts, compared squared against 36, so the reach is 6 units:
        // dx 3, dz 5 gives 34 and passes; dx 4, dz 5 gives 41 and fails.
        return dx * dx + dz * dz <= 36f;
    }

    /// <summary>True when the actor is still in the world with this exact NPC, and the NPC has
    /// not been recycled or torn out under the seat (scene-actor mounts).</summary>
    bool StillHere(GameSession s, Active a)
        => InWorld(s) && a.Npc.SceneEntry == s.SceneEntry
            && (a.Scripted || _worldData.Npc(a.Npc.Uid)?.NpcId == a.Npc.NpcId);

    /// <summary>
    /// A seat also counts as free when the asking session itself is its occupant.
    /// </summary>
    bool SeatFree(GameSession s, long npcUid, int seat)
        => !_seats.TryGetValue((s.WorldScene, npcUid, seat), out var current) || current == s;

    /// <summary>Condition macros (vehicle_can_ride / vehicle_seat_empty) are checked first,
    /// then the vehicle seat.</summary>
    public int ValidateInteraction(GameSession s, WorldNpc npc, Romsg.NpcInteractionReq req)
    {
        // Return codes: 804 for not in world, another scene entry or out of reach; 806 for a
        // refused state; 28 for a status type this path does not seat; 0 to allow. An interaction
        // with no config row or no status is allowed and carries no state.
        if (!InWorld(s) || s.SceneEntry != npc.SceneEntry || !Near(s, npc)) return 804;
        if (_data.Row("NPCInteractConfig", req.InteractionId) is not { } interact) return 0;
        var statusId = Id(interact, "_iStatusID");
        if (statusId == 0) return 0;
        // The one-state check comes after the status lookup, so stateless interactions stay
        // allowed while seated.
        if (_active.ContainsKey(s)) return 806;
        if (_data.Row("GameplayStatusConfig", statusId) is not { } status) return 806;
        var statusType = Id(status, "_iStatusType");
        // Cannon states (type 10) also get 28 here; they are entered only through
        // SeatOnCannonAsync.
        if (statusType is not VehicleStatusType and not MountStatusType) return 28;

        // The interaction, NPC and status conditions are checked with seat -1, so the seat macros
        // take their seat index from the condition data itself.
        if (!ConditionMet(s, npc, Id(interact, "_iCondition"), -1) || !ConditionMet(s, npc, Id(interact, "_iNPCCondition"), -1) || !ConditionMet(s, npc, Id(status, "_iCondition"), -1)) return 806;
        // Mounts have no seat bookkeeping, so they pass once the conditions hold.
        if (statusType == MountStatusType) return 0;
        // Vehicles need an NPC row of sub type 103 whose _iSubTypeValue names a VehicleConfig row.
        if (_data.Row("NPCConfig", npc.NpcId) is not { } npcRow
            || Id(npcRow, "_iNPCSubType") != 103
            || _data.Row("VehicleConfig", Id(npcRow, "_iSubTypeValue")) is not { } vehicle) return 806;
        // _iStatusLocation is one-based: 1 selects seat index 0, the only seat SyncVehicleAsync
        // lets turn the body, and 0 gives -1, which is refused below.
        var seat = Id(interact, "_iStatusLocation") - 1;
        var seats = Numbers(vehicle, "_kSeats");
        // The index must fall inside _kSeats, its id must have a VehicleSeatConfig row, and no
        // other session may hold that seat.
        return seat < 0 || seat >= seats.Length || _data.Row("VehicleSeatConfig", seats[seat]) is not { } _
            || !SeatFree(s, npc.Uid, seat) ? 806 : 0;
    }

    bool ConditionMet(GameSession s, WorldNpc npc, int conditionId, int seat)
    {
        // Zero means no condition; an id without a condition row fails.
        if (conditionId == 0) return true;
        if (_data.Row("LC_ConditionList", conditionId) is not { } condition) return false;
        // With a sub-condition list every entry must pass, so an empty list passes; without one
        // the row itself is treated as a single sub-condition.
        if (condition.TryGetProperty("m_kSubConditionList", out var sub)
            && sub.ValueKind == JsonValueKind.Array)
            return sub.EnumerateArray().All(entry => SubCondition(s, npc, entry, seat));
        return SubCondition(s, npc, condition, seat);
    }

    bool SubCondition(GameSession s, WorldNpc npc, JsonElement row, int seat)
    {
        // m_kData needs at least a macro and a value; a shorter or missing array fails the
        // condition.
        if (!row.TryGetProperty("m_kData", out var data) || data.ValueKind != JsonValueKind.Array || data.GetArrayLength() < 2) return false;
        var macro = (int)(GameData.Number(data[0]) ?? 0);
        var value = (int)(GameData.Number(data[1]) ?? 0);
        // 12001 asks whether the session's current status type equals the value; 12002 and 12003
        // both ask whether a seat is free, using the caller's seat when it is given and otherwise
        // the value as a zero-based seat index.
        var positive = macro switch
        {
            12001 => _active.TryGetValue(s, out var state) && state.StatusType == value,
            12002 or 12003 => SeatFree(s, npc.Uid, seat >= 0 ? seat : value),
            _ => false,
        };
        var inverse = row.TryGetProperty("m_bInverse", out var one) && one.ValueKind == JsonValueKind.True;
        // Inversion applies only to the known macros, so an unknown macro yields false whether or
        // not m_bInverse is set. For example, macro 12001 with value 3 and inverse set passes only
        // when the session has no state or a non-vehicle one.
        return inverse ? !positive && macro is 12001 or 12002 or 12003 : positive;
    }

    public async Task ApplyInteractionAsync(GameSession s, WorldNpc npc, Romsg.NpcInteractionReq req)
    {
        // While a state exists, the only accepted request is stand-up on the same NPC, and only
        // when no script hold blocks it; any other interaction is dropped without a reply.
        if (_active.TryGetValue(s, out var current))
        {
            if (current.Npc.Uid == npc.Uid && req.InteractionId == StandUpInteract
                && !Held(s, current))
                await ExitAsync(s, false);
            return;
        }

        // Validation is repeated here, so a request that reaches this method directly is still
        // checked.
        if (ValidateInteraction(s, npc, req) != 0
            || _data.Row("NPCInteractConfig", req.InteractionId) is not { } interact)
            return;
        var statusId = Id(interact, "_iStatusID");
        if (statusId == 0 || _data.Row("GameplayStatusConfig", statusId) is not { } status) return;
        var statusType = Id(status, "_iStatusType");
        // Only vehicle states occupy a seat; mounts keep -1, which keeps them out of _seats and
        // skips the 3C message.
        var seat = statusType == VehicleStatusType ? Id(interact, "_iStatusLocation") - 1 : -1;
        // The NPC is captured as an Anchor, so later checks compare against its uid, scene entry
        // and NPC id at seating time.
        _active[s] = new(Anchor.Of(npc), req.InteractionId, statusId, statusType, seat);
        if (seat >= 0) _seats[(s.WorldScene, npc.Uid, seat)] = s;
        // The state change goes out before the vehicle body message, and that body message goes to
        // the rider only.
        await NotifyAsync(s, _active[s], false);
        if (seat >= 0) await Send3CAsync(s, _active[s]);
    }

    /// <summary>
    /// Cannon info carries the cannon's uid only for cannon states; other types leave it null.
    /// </summary>
    static Romsg.InteractInfo Info(Active state) => new()
    {
        EType = (Romsg.InteractInfo.Types.EState)state.StatusType,
        StateId = state.StatusId,
        InteractConfigId = state.InteractionId,
        ActiveObjId = state.Npc.Uid,
        UpperCannonInfo = state.StatusType == CannonStatusType ? new() { CannonGuId = state.Npc.Uid } : null,
    };

    /// <summary>
    /// Goes to the rider first, then to every session the world reports as viewing the rider; all
    /// of them get the same message object.
    /// </summary>
    async Task NotifyAsync(GameSession s, Active state, bool interrupt)
    {
        Romsg.InteractChangeNtf ntf = new()
        {
            Uid = s.Role!.Id,
            DataInfo = Info(state),
            Interrupt = interrupt,
        };
        await s.SendGameAsync(Change, ntf);
        foreach (var viewer in _world.Viewers(s))
            await viewer.SendGameAsync(Change, ntf);
    }

    /// <param name="interrupt">The client's own dismount carries 0; forced ones (leaving the
    /// scene) carry 1.</param>
    async Task ExitAsync(GameSession s, bool interrupt)
    {
        // Removing from _active first turns any second exit into a no-op, since scene leave,
        // disconnect and scripts can all reach here.
        if (!_active.Remove(s, out var state)) return;
        if (state.SeatIndex >= 0)
            _seats.Remove((s.WorldScene, state.Npc.Uid, state.SeatIndex));
        // The bookkeeping above still runs for such sessions; only the messages and the carry
        // release are skipped.
        if (s.Role == null || s.SceneLoading) return; // disconnect cleanup, nothing to address
        // Idle carries no status, interaction or object ids, unlike the entry message built by
        // Info.
        Romsg.InteractChangeNtf ntf = new()
        {
            Uid = s.Role.Id,
            DataInfo = new() { EType = Romsg.InteractInfo.Types.EState.Idle },
            Interrupt = interrupt,
        };
        await s.SendGameAsync(Change, ntf);
        foreach (var viewer in _world.Viewers(s))
            await viewer.SendGameAsync(Change, ntf);
        // A scene actor's carry is server body state: it ends with the ride.
        if (state.Scripted && state.SeatIndex >= 0)
            await SceneActorCarryAsync(s, state, false);
    }

    /// <summary>
    /// Leaving the scene is a forced exit, so viewers see Interrupt set.
    /// </summary>
    Task LeaveAsync(GameSession s) => ExitAsync(s, true);

    /// <summary>Disconnect: the session is already out of the scene; tell nothing.</summary>
    public Task DisconnectAsync(GameSession s)
    {
        // Does the same bookkeeping as ExitAsync, without messages or carry release.
        if (_active.Remove(s, out var state) && state.SeatIndex >= 0)
            _seats.Remove((s.WorldScene, state.Npc.Uid, state.SeatIndex));
        return Task.CompletedTask;
    }

    async Task PlayerEnteredAsync(GameSession viewer, GameSession subject)
    {
        // The state is replayed only while it still matches its NPC, so a recycled NPC is not
        // shown with a rider; Interrupt stays at its default.
        if (_active.TryGetValue(subject, out var state) && StillHere(subject, state))
            await viewer.SendGameAsync(Change, new Romsg.InteractChangeNtf { Uid = subject.Role!.Id, DataInfo = Info(state) });
    }

    /// <summary>
    /// Action id looked up in ActionConfig; its row must name the QuitStatus function for the
    /// button to count as a quit.
    /// </summary>
    const int QuitStatus = 5004;
    const uint CallbackTypeAction = 0;

    /// <summary>Pressing a status-scope action button whose action chain holds QuitStatus
    /// (5004) leaves the status with a plain InteractChangeNtf Idle.</summary>
    public async Task UseActionAsync(GameSession s, Romsg.UseInteractActionReq req)
    {
        // A reply is sent in every case; any failed test below leaves this code.
        var code = 806; // LC_ERR_GAMEPLAY_NOT_EXIST
        // The _kAction value is searched as text for the digits of QuitStatus rather than parsed.
        // After that each type has its own button rule: mounts accept only button 42, cannons
        // accept any button that got this far, and vehicles need the button listed in the current
        // seat's _kGameplayBtnId.
        if (_active.TryGetValue(s, out var state) && StillHere(s, state) && !Held(s, state)
            && _data.Row("GameplayStatusButtonConfig", req.ButtonId) is { } button
            && Id(button, "_iButtonFuncType") == (int)CallbackTypeAction
            && button.TryGetProperty("_kAction", out var chains)
            && chains.ToString().Contains(QuitStatus.ToString(), StringComparison.Ordinal)
            && _data.Row("ActionConfig", QuitStatus) is { } quit
            && quit.GetProperty("_iFunctionName").GetString() == "QuitStatus"
            && ((state.StatusType == MountStatusType && req.ButtonId == 42)
                || state.StatusType == CannonStatusType
                || (state.StatusType == VehicleStatusType
                    && VehicleSeats(state) is { Length: > 0 } seats
                    && state.SeatIndex >= 0 && state.SeatIndex < seats.Length
                    && _data.Row("VehicleSeatConfig", seats[state.SeatIndex]) is { } seatRow
                    && Numbers(seatRow, "_kGameplayBtnId").Contains((int)req.ButtonId))))
        {
            // A quit the player pressed is not forced, so Interrupt stays false.
            await ExitAsync(s, false);
            code = 0;
        }

        await s.SendGameAsync(Action, new Romsg.UseInteractActionRes { Result = code });
    }

    /// <summary>
    /// Empty whenever the NPC or vehicle row is missing, which makes every seat-index range check
    /// fail.
    /// </summary>
    int[] VehicleSeats(Active state)
        => _data.Row("NPCConfig", state.Npc.NpcId) is { } row
            && _data.Row("VehicleConfig", Id(row, "_iSubTypeValue")) is { } vehicle
            ? Numbers(vehicle, "_kSeats") : [];

    /// <summary>
    /// Sent only to the rider, and not at all when the seat index or seat row no longer resolves.
    /// </summary>
    async Task Send3CAsync(GameSession s, Active state)
    {
        var seats = VehicleSeats(state);
        if (state.SeatIndex >= 0 && state.SeatIndex < seats.Length
            && _data.Row("VehicleSeatConfig", seats[state.SeatIndex]) is { } seat)
            await s.SendGameAsync(Change3C, new Romsg.Change3CNtf { CfgId = Id(seat, "_iChange3C") });
    }

    public async Task ChangeSeatAsync(GameSession s, Romsg.ChangeVehicleSeatReq req)
    {
        var code = 806;
        // Needs a vehicle state still anchored to its NPC; otherwise the reply carries 806.
        if (_active.TryGetValue(s, out var state) && state.StatusType == VehicleStatusType && StillHere(s, state))
        {
            var seats = VehicleSeats(state);
            // Moving to the seat already held is refused, even though SeatFree would accept it.
            if (req.SeatIdx >= 0 && req.SeatIdx < seats.Length
                && req.SeatIdx != state.SeatIndex
                && _data.Row("VehicleSeatConfig", seats[req.SeatIdx]) is not null
                && SeatFree(s, state.Npc.Uid, req.SeatIdx))
            {
                // The old key is dropped before the new one is written, and a record copy replaces
                // the state, so _active and _seats stay in agreement. Example: moving from seat 0
                // to 2 removes (scene, uid, 0) and adds (scene, uid, 2).
                _seats.Remove((s.WorldScene, state.Npc.Uid, state.SeatIndex));
                _seats[(s.WorldScene, state.Npc.Uid, req.SeatIdx)] = s;
                _active[s] = state with { SeatIndex = req.SeatIdx };
                code = 0;
            }
        }

        // The reply echoes the requested index even on failure; the new 3C body follows only on
        // success.
        await s.SendGameAsync(SeatChange, new Romsg.ChangeVehicleSeatRes { SeatIdx = req.SeatIdx, Result = code });
        if (code == 0)
            await Send3CAsync(s, _active[s]);
    }

    /// <summary>Driver orientation sync (CL_NTF_SYNC_VEHICLE): only the driver's seat turns
    /// the body.</summary>
    public async Task SyncVehicleAsync(GameSession s, Romsg.SyncVehicleReq req)
    {
        // Face must be a finite angle from 0 to 360 inclusive, and only the occupant of seat index
        // 0 in a live vehicle state may turn.
        if (!float.IsFinite(req.Face) || req.Face is < 0 or > 360
            || !_active.TryGetValue(s, out var state)
            || state.StatusType != VehicleStatusType || state.SeatIndex != 0
            || !StillHere(s, state)) return;
        await _world.TurnAsync(s, req.Face);
    }

    /// <summary>
    /// True only when the interaction has a positive status whose type is the vehicle type.
    /// </summary>
    public bool IsRide(long interactionId)
        => NPCInteractConfig.Get(_data, interactionId) is { } interact
            && interact.StatusId > 0
            && GameplayStatusConfig.Get(_data, interact.StatusId) is { StatusType: VehicleStatusType };

    /// <summary>Scene-actor carry: a scripted ride onto a scene actor's display body; the rider
    /// is server body state and the actor is declared as its carry owner.</summary>
    public async Task<long> SeatOnSceneActorAsync(GameSession s, long actorUid, int npcId, int interactionId)
    {
        // Returns 0 on any refusal; tokens start at 1, so 0 never names a seat.
        if (!InWorld(s) || _active.ContainsKey(s) || !IsRide(interactionId)
            || NPCInteractConfig.Get(_data, interactionId) is not { } interact)
            return 0;
        var statusId = (int)interact.StatusId;
        var seat = (int)interact.StatusLocation - 1;
        // The anchor takes the session's own scene entry and the given NPC id, which VehicleSeats
        // uses to find the seat list. The counter is bumped before the seat checks, so a refused
        // attempt still uses up a number.
        Active state = new(new(actorUid, s.SceneEntry, npcId), interactionId, statusId,
            VehicleStatusType, seat, Scripted: true, Token: ++_seatToken);
        var seats = VehicleSeats(state);
        if (seat < 0 || seat >= seats.Length || _data.Row("VehicleSeatConfig", seats[seat]) is null
            || !SeatFree(s, actorUid, seat)) return 0;
        // Order: record the state and seat, declare the carry, then send the state change and the
        // rider's 3C body.
        _active[s] = state;
        _seats[(s.WorldScene, actorUid, seat)] = s;
        await SceneActorCarryAsync(s, state, true);
        await NotifyAsync(s, state, false);
        await Send3CAsync(s, state);
        return state.Token;
    }

    /// <summary>Cannon-mount seat: the gunner sits on the trigger NPC's display body with an
    /// InteractChangeNtf cannon state — no Change3C, no seat-condition macros.</summary>
    public async Task<long> SeatOnCannonAsync(GameSession s, long cannonUid, int npcId, int interactionId)
    {
        // No seat slot and no condition macros; a refusal returns 0, as with scene-actor seats.
        if (!InWorld(s) || _active.ContainsKey(s)
            || NPCInteractConfig.Get(_data, interactionId) is not { } interact
            || interact.StatusId <= 0
            || GameplayStatusConfig.Get(_data, interact.StatusId) is not { StatusType: CannonStatusType })
            return 0;
        // Seat index -1 keeps cannons out of _seats and out of the carry release in ExitAsync.
        Active state = new(new(cannonUid, s.SceneEntry, npcId), interactionId,
            (int)interact.StatusId, CannonStatusType, -1, Scripted: true, Token: ++_seatToken);
        _active[s] = state;
        await NotifyAsync(s, state, false);
        return state.Token;
    }

    /// <summary>The session is seated on a cannon.</summary>
    internal bool IsOnCannon(GameSession s)
        => _active.TryGetValue(s, out var state) && state.StatusType == CannonStatusType;

    async Task SceneActorCarryAsync(GameSession s, Active state, bool seated)
    {
        // Assumes SeatIndex lies inside the seat list, as both callers' states were checked on
        // entry; the seat's Type becomes the carry type, or 0 when the row is gone.
        var type = VehicleSeatConfig.Get(_data, VehicleSeats(state)[state.SeatIndex])?.Type ?? 0;
        // AoiData[0] is the session's own row.
        Romsg.AoIInfoTotal all = new()
        {
            AoITickMs = 50,
            TickNowMs = (ulong)MonsterService.NowMs,
        };
        // One carry entry describes the rider held in its seat slot; that entry is added to or
        // removed from the actor's row.
        Romsg.AoICarry carry = new()
        {
            Id = (ulong)s.Role!.Id, CarrySlot = state.SeatIndex,
            CarryOffset = new(), CarryType = (int)type,
        };
        // The rider's own row points back at the actor while seated and carries id 0 on release.
        all.AoiData.Add(new Romsg.AoIInfoSingle
        {
            EntityUuid = (ulong)s.Role.Id,
            CarryInfo = new()
            {
                BeCarried = new()
                {
                    Id = (ulong)(seated ? state.Npc.Uid : 0), CarrySlot = state.SeatIndex,
                    CarryOffset = new(), CarryType = (int)type,
                },
            },
        });
        // The actor's row gains the carry when seating and loses it on release.
        all.AoiData.Add(new Romsg.AoIInfoSingle
        {
            EntityUuid = (ulong)state.Npc.Uid,
            CarryInfo = seated ? new() { AddCarries = { carry } } : new() { RemoveCarries = { carry } },
        });
        // The rider and all viewers receive the same AoI message.
        await s.SendGameAsync(AoiNtf, all);
        foreach (var viewer in _world.Viewers(s))
            await viewer.SendGameAsync(AoiNtf, all);
    }

    /// <summary>Script-driven leave (Unseat op): ends a scripted seat with the matching token.</summary>
    public Task PutDownFromSceneActorAsync(GameSession s, long token)
        => !_active.TryGetValue(s, out var state) || !state.Scripted || state.Token != token
            ? Task.CompletedTask : ExitAsync(s, false);

    /// <summary>The session is seated on a scripted mount.</summary>
    internal bool IsSeatedOnSceneActor(GameSession s) => _active.TryGetValue(s, out var state) && state.Scripted;

    /// <summary>Scripted seated-state hold: while it returns true, exits that are not the
    /// script's own are refused.</summary>
    internal Func<GameSession, bool>? ExitHeld { get; set; }

    /// <summary>
    /// Only scripted states can be held, and an unset hook never holds. Stand-up and action-button
    /// quits check it; scene leave, disconnect and PutDownFromSceneActorAsync do not.
    /// </summary>
    bool Held(GameSession s, Active state) => state.Scripted && (ExitHeld?.Invoke(s) ?? false);

    /// <summary>
    /// Snapshot of the NPC's identity at seating time, which StillHere compares against live data.
    /// </summary>
    readonly record struct Anchor(long Uid, long SceneEntry, int NpcId)
    {
        public static Anchor Of(WorldNpc npc) => new(npc.Uid, npc.SceneEntry, npc.NpcId);
    }

    /// <summary>
    /// Shared by scene-actor and cannon seats and incremented before use, so the first token is 1.
    /// </summary>
    long _seatToken;

    /// <summary>
    /// SeatIndex is -1 for mounts and cannons. Scripted marks states made by the script entry
    /// points, which skip the live NPC check and may be held.
    /// </summary>
    sealed record Active(Anchor Npc, int InteractionId, int StatusId, int StatusType, int SeatIndex,
        bool Scripted = false, long Token = 0);
}
