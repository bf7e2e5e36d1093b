using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The player's seats: who sits where, and what the seat lets them do, starting with quitting.
///
/// A <c>NPCInteractConfig</c> whose gameplay status has <c>StatusType 3</c> is a seat. Sitting
/// down files the rider as a carry of the unit, sets the rider's interaction state and sends
/// the seat's camera setup. The seat's quit button stands the rider back up; other buttons
/// are refused.
/// </summary>
internal sealed class VehicleSeats(GameData data, World world, Func<GameSession, uint, IMessage, Task> send)
{
    /// <summary>The gameplay status type of a seat.</summary>
    public const int StatusType = 3;

    /// <summary>A further condition: this unit has an empty seat of the given type.</summary>
    public const long HasEmptySeat = 12002;

    /// <summary>A further condition: the session is not already sitting in a seat.</summary>
    public const long TakeOnSeat = 12003;

    /// <summary>A further condition: the session sits in a seat, asked for the seat status.</summary>
    public const long InStatus = 12001;

    /// <summary>A further condition: the session is on the unit's side.</summary>
    public const long CheckCamp = 2200;

    /// <summary>
    /// The action id a quit button's Action must mention, and whose ActionConfig must be named
    /// "QuitStatus".
    /// </summary>
    private const int QuitStatusAction = 5004;

    private const int ResultOk = 0;
    private const int ResultNpcDistance = 804;
    private const int ResultCfgError = 806;

    private const long DriverSeat = 0;
    private const long QuitButtonFunc = 0;

    private const uint AoiInfoTotalId = 31036;
    private const uint SyncVehicleId = 31074;
    private const uint InteractChangeNtfId = 32702;
    private const uint UseInteractActionId = 32703;
    private const uint Change3CNtfId = 32704;
    private const uint ChangeVehicleSeatId = 32708;

    /// <summary>
    /// Seats key on the session rather than the unit. The record names the unit rather than
    /// holding it, because it is rewritten whenever a rider moves seat.
    /// </summary>
    private readonly Dictionary<GameSession, Rider> _riders = [];

    /// <summary>Whether this session is sitting in anything, which a walk must be checked against.</summary>
    public bool Riding(GameSession s)=> _riders.ContainsKey(s);

    /// <summary>The seat this session sits in, if it sits in one.</summary>
    public bool TryGetRider(GameSession s, out Rider rider)=>_riders.TryGetValue(s, out rider!);

    /// <summary>Whether a button leaves the seat rather than working one of its fire buttons.</summary>
    public static bool QuitsStatus(GameData data, GameplayStatusButtonConfig button)
    {
        // The button's action is matched by its text containing these digits. The configured
        // action's FunctionName then decides.
        if (button.Action is not { } action
            || !action.ToString().Contains(QuitStatusAction.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal)
            || ActionConfig.Get(data, QuitStatusAction) is not { } action5004)
            return false;
        return action5004.FunctionName == "QuitStatus";
    }
    /// <summary>
    /// How a request to sit in a seat is answered, and the seat it names.
    ///
    /// The interaction must be one of the NPC's own and carry a seat status, the player must be
    /// close enough, the seat must be free, and both the interaction's <c>Condition</c> and its
    /// <c>NPCCondition</c> must hold.
    /// </summary>
    /// <param name="other">
    /// Answers a condition this class does not evaluate itself, or gives null where it cannot,
    /// which refuses the seat.
    /// </param>
    public int SeatFor(GameSession s, SeatedVehicle unit, Romsg.NpcInteractionReq req,
        Func<GameSession, SeatedVehicle, bool> sameSide, Func<long, long, bool?>? other, out int seat)
    {
        // Every refusal leaves seat at -1, so a caller that ignores the result still gets no seat
        // index.
        seat = -1;
        // A missing NPC, interaction, or status, an interaction the NPC does not list, or a status
        // type other than 3 is a configuration error. It is never a distance error.
        if (NPCConfig.Get(data, unit.NpcId) is not {} npc
            || !npc.InteractId.Contains(req.InteractionId)
            || NPCInteractConfig.Get(data, req.InteractionId) is not {} option
            || GameplayStatusConfig.Get(data, option.StatusId) is not {StatusType: StatusType})
            return ResultCfgError;
        // The radius is the NPC's own interact distance, at least three metres, with a metre's slack.
        if (MonsterService.Distance(s.Position.X, s.Position.Z, unit.X, unit.Z) > Math.Max(npc.InteractDistance, 3) + 1)
            return ResultNpcDistance;
        // StatusLocation counts from one: location 1 is seat index 0. Location 0 gives -1, which
        // is refused below.
        seat = (int) option.StatusLocation-1;
        // An occupied seat is refused with the same code as a bad index.
        if (seat < 0 || seat >= unit.Seats.Length || unit.Seats[seat] != null)
            return ResultCfgError;
        // The conditions run only once the seat is known to be free. Either failing refuses with
        // the configuration code.
        if (!Condition(s, unit, option.Condition, sameSide, other) || !Condition(s, unit, option.NPCCondition, sameSide, other))
            return ResultCfgError;
        return ResultOk;
    }
    private bool Condition(GameSession s, SeatedVehicle unit, long conditionId,
        Func<GameSession, SeatedVehicle, bool> sameSide, Func<long, long, bool?>? other)
    {
        // Condition id 0 means no condition.
        if (conditionId == 0)
            return true;
        // An id the list does not know refuses rather than passes.
        if (LCConditionList.Get(data, conditionId) is not {} list)
            return false;
        // A list without an array of sub-conditions is itself the single condition.
        if (list.SubConditionList is not {ValueKind: JsonValueKind.Array} subs)
            return SubCondition(s, unit, list, sameSide, other);
        // Every element the list carries must hold.
        return subs.EnumerateArray().All(sub => SubCondition(s, unit, new LCConditionList(sub), sameSide, other));
    }
    private bool SubCondition(GameSession s, SeatedVehicle unit, LCConditionList sub,
        Func<GameSession, SeatedVehicle, bool> sameSide, Func<long, long, bool?>? other)
    {
        // Data needs at least an id and an argument. Anything shorter refuses.
        if (sub.Data is not [var id, var arg, ..])
            return false;
        // Camp and seat conditions are answered here; any other is left to the caller.
        return (id switch
        {
            CheckCamp => sameSide(s, unit),
            InStatus => arg == StatusType && _riders.ContainsKey(s),
            HasEmptySeat => sameSide(s, unit) && Enumerable.Range(0, unit.Seats.Length)
                .Any(i => unit.SeatTypes[i] == arg && unit.Seats[i] == null),
            TakeOnSeat => !_riders.ContainsKey(s),
            _ => other?.Invoke(id, arg),
        }) is {} value && value != sub.Inverse;
    }
    /// <summary>Whether an interaction with the unit is the exit of the seat the rider sits in.</summary>
    public bool IsExit(Rider rider, SeatedVehicle unit, long interaction)
    {
        // The unit is compared by reference. The exit comes from the configuration row of the
        // rider's own seat.
        return rider.Unit == unit
            && interaction == VehicleSeatConfig.Get(data, unit.SeatRows[rider.Seat])?.ExitNpcAction;
    }
    /// <summary>
    /// Distinct sends one copy to a session that is the rider, a viewer of the rider and a viewer
    /// of the unit at once.
    /// </summary>
    private List<GameSession> CarryAudience(GameSession s, SeatedVehicle unit)
        => new[] {s}.Concat(world.Viewers(s)).Concat(unit.Viewers).Distinct().ToList();
    private static Romsg.AoIInfoTotal CarryChange(GameSession s, Romsg.AoICarry beCarried, SeatedVehicle unit, Romsg.AoICarryInfo vehicleCarries)
    {
        // The rider's record takes the carry a ride gives it, and the vehicle's record the
        // change to its carries, so the two descriptions agree.
        return new Romsg.AoIInfoTotal{AoITickMs = 50, TickNowMs = (ulong) MonsterService.NowMs,
            AoiData =
            {
                new Romsg.AoIInfoSingle{EntityUuid = (ulong) s.Role!.Id, CarryInfo = new Romsg.AoICarryInfo{BeCarried=beCarried}},
                new Romsg.AoIInfoSingle{EntityUuid = (ulong) unit.Uid, CarryInfo = vehicleCarries}}};
    }
    /// <summary>
    /// Expects a seat that SeatFor answered ResultOk for. The seat is written here without being
    /// checked again.
    /// </summary>
    public async Task BoardAsync(GameSession s, SeatedVehicle unit, int seat, long interaction)
    {
        // The seat and the rider record are filled before any send, so Riding holds while the
        // notices are awaited.
        unit.Seats[seat] = s;
        _riders[s] = new Rider(unit, seat, interaction);
        Romsg.AoICarry filed = unit.Carry(seat);
        Romsg.AoIInfoTotal change = CarryChange(s, unit.Carrier(seat), unit, new Romsg.AoICarryInfo{AddCarries={filed}});
        foreach (var viewer in CarryAudience(s, unit))
            await send(viewer, AoiInfoTotalId, change);
        await StateAsync(s, _riders[s], false);
        // The camera setup goes only to the rider. A seat without a configuration row sends none.
        if (VehicleSeatConfig.Get(data, unit.SeatRows[seat]) is {} row)
            await send(s, Change3CNtfId, new Romsg.Change3CNtf {CfgId = (int) row.Change3C});
    }
    private async Task StateAsync(GameSession s, Rider? rider, bool interrupt)
    {
        // With no role there is no id to name in the notice, so nothing is sent.
        if (s.Role == null)
            return;
        // The seat's interaction state while riding, and idle once the rider is off.
        var state = rider == null
            ? new Romsg.InteractInfo{EType = Romsg.InteractInfo.Types.EState.Idle}
            : new Romsg.InteractInfo {EType = Romsg.InteractInfo.Types.EState.Vehicle,
                StateId = StatusType, InteractConfigId = (int) rider.Interaction,
                ActiveObjId = rider.Unit.Uid};
        Romsg.InteractChangeNtf ntf = new () {Uid = s.Role.Id, DataInfo = state, Interrupt = interrupt};
        await send(s, InteractChangeNtfId, ntf);
        foreach (var viewer in world.Viewers(s))
            await send(viewer, InteractChangeNtfId, ntf);
    }


    /// <summary>Leaves the seat, standing the session back up where the unit is.</summary>
    public async Task GetOffAsync(GameSession s, bool interrupt)
    {
        // The record is removed first, so a second call, or one for a session not riding, does
        // nothing.
        if (!_riders.Remove(s, out Rider? rider))
            return;
        SeatedVehicle unit = rider.Unit;
        // The carry is read before the seat is cleared, so it still describes the seat being left.
        Romsg.AoICarry filed = unit.Carry(rider.Seat);
        unit.Seats[rider.Seat] = null;
        // The fire direction goes with the seat, so the next rider starts without one.
        unit.FireDirs.Remove(rider.Seat);
        // The rider's own carry keeps the slot and type but has id 0 and a zero offset.
        var gone = new Romsg.AoICarry{Id = 0, CarrySlot = rider.Seat, CarryOffset = new (), CarryType = filed.CarryType};
        // Neither the rider's state nor the rider's record is sent on this path.
        if (s.Role == null || s.SceneLoading)
        {
            // A move away from this scene: only the unit's viewers are told, about the unit.
            Romsg.AoIInfoTotal total = new() {AoITickMs = 50, TickNowMs = (ulong) MonsterService.NowMs,
                AoiData = {new Romsg.AoIInfoSingle{EntityUuid = (ulong) unit.Uid,
                    CarryInfo = new Romsg.AoICarryInfo{RemoveCarries={filed}}}}};
            // The viewers are copied first, because the set may change while sends are awaited.
            foreach (var viewer in unit.Viewers.ToList())
                await send(viewer, AoiInfoTotalId, total);
            return;
        }
        await StateAsync(s, null, interrupt);
        Romsg.AoIInfoTotal change = CarryChange(s, gone, unit, new Romsg.AoICarryInfo{RemoveCarries={filed}});
        foreach (var viewer in CarryAudience(s, unit))
            await send(viewer, AoiInfoTotalId, change);
    }

    /// <summary>
    /// A player seated in a unit becomes visible to someone who came within range after them:
    /// their record names the seat as a carry, and the interaction they are sitting in.
    /// </summary>
    public async Task RiderSeenAsync(GameSession viewer, GameSession subject)
    {
        // A subject that is not riding, or has no role, shows nothing extra.
        if (!_riders.TryGetValue(subject, out Rider? rider) || subject.Role == null)
            return;
        Romsg.AoIInfoTotal total = new() {AoITickMs = 50, TickNowMs = (ulong) MonsterService.NowMs,
            AoiData = {new Romsg.AoIInfoSingle{EntityUuid = (ulong) subject.Role.Id,
                CarryInfo = new Romsg.AoICarryInfo{BeCarried=rider.Unit.Carrier(rider.Seat)}}}};
        await send(viewer, AoiInfoTotalId, total);
        await send(viewer, InteractChangeNtfId, new Romsg.InteractChangeNtf
        {
            Uid = subject.Role.Id, DataInfo = new Romsg.InteractInfo
            {
                EType = Romsg.InteractInfo.Types.EState.Vehicle, StateId = StatusType,
                InteractConfigId = (int) rider.Interaction, ActiveObjId = rider.Unit.Uid,
            },
        });
    }
    /// <summary>Handles a message belonging to the session sitting in a seat, if that is where it has one.</summary>
    public async Task<bool> RiderMessageAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        // False leaves the message to the caller: the session is not riding, or the id is not one
        // handled here.
        if (!_riders.TryGetValue(s, out Rider? rider))
            return false;
        switch (id)
        {
            case UseInteractActionId:
                // The result is answered on the request's own message id.
                await send(s, id,
                    new Romsg.UseInteractActionRes {Result = await ButtonAsync(s, rider, Romsg.UseInteractActionReq.Parser.ParseFrom(body.Span))});
                return true;
            case ChangeVehicleSeatId:
                // The seat change sends its own reply, including on refusal.
                await ChangeSeatAsync(s, rider, Romsg.ChangeVehicleSeatReq.Parser.ParseFrom(body.Span));
                return true;
            case SyncVehicleId:
                await SyncAsync(s, rider, Romsg.SyncVehicleReq.Parser.ParseFrom(body.Span));
                return true;
            default:
                return false;
        }
    }
    /// <summary>The buttons this unit's seat offers and what each does.</summary>
    private async Task<int> ButtonAsync(GameSession s, Rider rider, Romsg.UseInteractActionReq req)
    {
        // Only a quit button of the seat's own layout does anything here: it leaves the seat.
        // Every other button is refused.
        if (VehicleSeatConfig.Get(data, rider.Unit.SeatRows[rider.Seat]) is {} seat
            && seat.GameplayBtnId.Contains(req.ButtonId)
            && GameplayStatusButtonConfig.Get(data, req.ButtonId) is {} button
            && button.ButtonFuncType == QuitButtonFunc
            && QuitsStatus(data, button))
            await GetOffAsync(s, false);
        else
            return ResultCfgError;
        // Reached only after a quit button has taken the rider off.
        return ResultOk;
    }
    private async Task ChangeSeatAsync(GameSession s, Rider rider, Romsg.ChangeVehicleSeatReq req)
    {
        SeatedVehicle unit = rider.Unit;
        // SeatIdx counts from zero, unlike StatusLocation.
        int to = req.SeatIdx;
        // Only a free seat other than the current one can be taken.
        int code = to >= 0 && to < unit.Seats.Length && to != rider.Seat && unit.Seats[to] == null ? ResultOk : ResultCfgError;
        // The reply goes out before any seat changes, and also when the change is refused.
        await send(s, ChangeVehicleSeatId,
            new Romsg.ChangeVehicleSeatRes {SeatIdx = to, Result = code});
        if (code != ResultOk)
            return;
        // The old seat's fire direction is dropped with it, as on getting off.
        unit.Seats[rider.Seat] = null;
        unit.FireDirs.Remove(rider.Seat);
        unit.Seats[to] = s;
        // The record is immutable. The copy keeps the unit and the interaction and changes only
        // the seat.
        _riders[s] = rider with {Seat = to};
        // Every seat's carry is filed again, because the offsets are what the rider is sitting
        // at and the carry id is what names them.
        Romsg.AoICarryInfo carries = new ();
        // AllCarries lists every occupied seat, replacing what viewers held.
        for (var i = 0; i < unit.Seats.Length; i++)
            if (unit.Seats[i] != null)
                carries.AllCarries.Add(unit.Carry(i));
        Romsg.AoIInfoTotal change = CarryChange(s, unit.Carrier(to), unit, carries);
        foreach (var viewer in CarryAudience(s, unit))
            await send(viewer, AoiInfoTotalId, change);
        // The camera setup of the new seat.
        if (VehicleSeatConfig.Get(data, unit.SeatRows[to]) is {} row)
            await send(s, Change3CNtfId, new Romsg.Change3CNtf {CfgId = (int) row.Change3C});

    }
    private async Task SyncAsync(GameSession s, Rider rider, Romsg.SyncVehicleReq req)
    {
        // The driver turns the unit; any other seat sets the direction it fires in.
        if (!float.IsFinite(req.Face) || req.Face is < -360f or > 720f)
            return;
        SeatedVehicle unit = rider.Unit;
        // Seat type 0 is the driver's seat.
        if (unit.SeatTypes[rider.Seat] == DriverSeat)
        {
            // Only the facing changes. The unit keeps its position.
            unit.Face = req.Face;
            Romsg.MovementChangeNtf sync = new ()
            {
                Uid = unit.Uid, TransType = Romsg.MovementTransitionType.MoveTransNormal,
                MovementInfo = new () {Pos = unit.Pos, Face = unit.Face,
                    ServerTime = MonsterService.NowMs, MoveType = Romsg.MovementType.MoveTypeNone},
            };
            await world.MoveUnitAsync(unit, sync, s);
            return;
        }
        // Fire directions are keyed by seat index.
        unit.FireDirs[rider.Seat] = req.Face;
        Romsg.AoIInfoTotal fire = new () {AoITickMs = 50, TickNowMs = (ulong) MonsterService.NowMs,
            AoiData = {new Romsg.AoIInfoSingle {EntityUuid = (ulong) unit.Uid, VehicleDetail = unit.Detail()}}};
        // The sender is skipped.
        foreach (var viewer in unit.Viewers.ToList())
            if (viewer != s)
                await send(viewer, AoiInfoTotalId, fire);
    }
    /// <summary>
    /// A driver walking moves the unit they are riding, and every other rider goes with it.
    /// </summary>
    public async Task MovedAsync(GameSession s, Romsg.WalkReq walk)
    {
        // Only a driver moves the unit, and never a unit marked Removed.
        if (!_riders.TryGetValue(s, out Rider? rider) || rider.Unit.SeatTypes[rider.Seat] != DriverSeat || rider.Unit.Removed)
            return;
        SeatedVehicle unit = rider.Unit;
        // The unit takes the walk's position as sent.
        unit.X = walk.Pos.X;
        unit.Y = walk.Pos.Y;
        unit.Z = walk.Pos.Z;
        unit.Face = walk.Face;
        Romsg.MovementChangeNtf change = GameAoiSink.Movement(s, walk);
        // The walker's movement notice is reused under the unit's Uid.
        change.Uid = unit.Uid;
        await world.MoveUnitAsync(unit, change, s);
        // The other riders are copied out before any await. Each is placed at the walk position
        // and marks the move as stopped.
        foreach (var rode in unit.Seats.OfType<GameSession>().Where(p => p != s).ToList())
        {
            rode.PreviousPosition = rode.Position;
            rode.Position = walk.Pos.Clone();
            await world.MoveAsync(rode, new()
            {
                Pos = walk.Pos.Clone(),
                Face = walk.Face,
                BStop = true,
                SpeedRate = 1,
            }, false, null);
        }
    }
    /// <summary>Whether a claimed skill is a seat skill, on the session riding: a pilot's or a seated passenger's.</summary>
    public bool SeatSkill(GameSession s, int skill)
    {
        if (!_riders.TryGetValue(s, out Rider? rider))
            return false;
        return VehicleSeatConfig.Get(data, rider.Unit.SeatRows[rider.Seat]) is {} row
            && (row.MainSkills.Contains(skill) || row.Skills.Contains(skill));
    }

    /// <summary>A session riding a seat on the unit.</summary>
    public sealed record Rider(SeatedVehicle Unit, int Seat, long Interaction);
}
