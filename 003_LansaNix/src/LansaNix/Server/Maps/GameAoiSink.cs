/*
 * Turns spatial events into protobuf notifications for the sessions that can see them. Entities
 * entering and leaving are sent as AoIViewChangeData, movement as MovementChangeNtf, and facing
 * changes as EntityFaceToAll. Movement and PetMovement build the movement payload for players and
 * pets. The batch methods build one PreparedMessage and send it to viewers one after another. The
 * class holds no state beyond its constants.
 */
using System.Runtime.CompilerServices;
using Google.Protobuf;
using Google.Protobuf.Collections;
using LansaNix.Server.Data;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

namespace LansaNix.Server.Maps;

/// <summary>Production spatial sink. Protocol inventory: <c>rair-v3.20-client-lua-semantics.md</c>.</summary>
public sealed class GameAoiSink : IAoiSink
{
    /// <summary>
    /// SyncAoiView carries both entries and departures, MovementChange carries every movement
    /// notification, and EntityFaceToAllId carries facing-only updates.
    /// </summary>
    public const uint SyncAoiView = 31037, MovementChange = 31081, EntityFaceToAllId = 31014;
    // The client teleports at 10m. At walk speed 25 that is a 4-second false movement interval.
    // An ordinary server correction is therefore an unanimated snap, not walk-to-current-position.
    private const float TeleportDistance = 10;
    /// <summary>
    /// Every walk notification, for both players and pets, advertises this one-second move
    /// duration.
    /// </summary>
    private const int WalkDurationMs = 1_000;

    public Task EnterAsync(GameSession viewer, GameSession subject)
    {
        // Bases holds full entity descriptions, so a single enter sends the subject's complete
        // player entity.
        var data = new Romsg.AoIViewChangeData();
        data.Bases.Add(RoleSessionService.PlayerEntity(subject));
        return viewer.SendGameAsync(SyncAoiView, data);
    }

    public Task MoveAsync(GameSession viewer, GameSession subject, Romsg.WalkReq walk)
        => viewer.SendGameAsync(MovementChange, Movement(subject, walk));

    public Task TurnAsync(GameSession viewer, GameSession subject, float face)
        => viewer.SendGameAsync(EntityFaceToAllId, new Romsg.EntityFaceToAll { EntityID = (ulong)subject.Role.Id, Face = face });

    public Task LeaveAsync(GameSession viewer, GameSession subject)
    {
        var data = new Romsg.AoIViewChangeData();
        // A departure needs only the id, cast from long to ulong to match the protocol field.
        data.LeaveAoi.Add((ulong)subject.Role.Id);
        return viewer.SendGameAsync(SyncAoiView, data);
    }

    public Task UnitsChangedAsync(GameSession viewer, IReadOnlyList<WorldUnit> entered, IReadOnlyList<long> left)
    {
        var data = new Romsg.AoIViewChangeData();
        // Entries and departures go out together in one message. Empty lists still produce a
        // message and a send.
        foreach (var unit in entered) data.Bases.Add(unit.Entity());
        foreach (var uid in left) data.LeaveAoi.Add((ulong)uid);
        return viewer.SendGameAsync(SyncAoiView, data);
    }

    public Task UnitMoveAsync(GameSession viewer, Romsg.MovementChangeNtf movement)
        => viewer.SendGameAsync(MovementChange, movement);

    public async Task UnitMoveManyAsync(IReadOnlyList<GameSession> viewers, Romsg.MovementChangeNtf movement)
    {
        // One construction per actor movement, not one per viewer.
        var prepared = new PreparedMessage(MovementChange, movement);
        foreach (var viewer in viewers)
        {
            // Viewers are awaited one at a time. Only IO, socket and disposed-object failures are
            // ignored so the remaining viewers still receive the message. Any other exception ends
            // the loop.
            try { await viewer.SendPreparedAsync(prepared); }
            catch (Exception ex) when (ex is IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
        }
    }

    public async Task MoveManyAsync(IReadOnlyList<GameSession> viewers, GameSession subject, Romsg.WalkReq walk, Romsg.MovementChangeNtf? movement)
    {
        // Preserve MoveAsync's teleport decision. A null shared notification from a
        // correction/turn would otherwise emit a no-op walk instead of a snap.
        var prepared = new PreparedMessage(MovementChange, movement ?? Movement(subject, walk));
        foreach (var viewer in viewers)
        {
            try { await viewer.SendPreparedAsync(prepared); }
            catch (Exception ex) when (ex is IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
        }
    }

    public Task PetEnterAsync(GameSession viewer, PetFollowerActor pet)
    {
        var data = new Romsg.AoIViewChangeData();
        data.Bases.Add(pet.Entity());
        return viewer.SendGameAsync(SyncAoiView, data);
    }

    public Task PetLeaveAsync(GameSession viewer, PetFollowerActor pet)
    {
        var data = new Romsg.AoIViewChangeData();
        data.LeaveAoi.Add((ulong)pet.Uid);
        return viewer.SendGameAsync(SyncAoiView, data);
    }

    public Task PetMoveAsync(GameSession viewer, GameSession owner, PetFollowerActor pet, Romsg.WalkReq walk)
        => viewer.SendGameAsync(MovementChange, PetMovement(owner, pet, walk));

    public Task PetTurnAsync(GameSession viewer, PetFollowerActor pet, float face)
        => viewer.SendGameAsync(EntityFaceToAllId, new Romsg.EntityFaceToAll { EntityID = (ulong)pet.Uid, Face = face });

    public static Romsg.MovementChangeNtf PetMovement(GameSession owner, PetFollowerActor pet, Romsg.WalkReq walk)
    {
        var info = new Romsg.MovementInfo { Pos = pet.Position.Clone(), ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Face = pet.Face, MoveType = Romsg.MovementType.MoveTypeNone };
        // The pet moves at its owner's speed. Speed is divided by 100 and scaled by SpeedRate
        // clamped to [0, 1]. For example, Speed 250 with SpeedRate 1.5 gives 2.5 × 1 = 2.5.
        var speed = owner.Speed / 100f * Math.Clamp(walk.SpeedRate, 0, 1);
        // The pet walks only when it is not stopped, not teleported and has positive speed.
        // Otherwise it stays MoveTypeNone at its current position.
        if (!walk.BStop && !pet.Teleported && speed > 0)
        {
            info.MoveType = Romsg.MovementType.MoveTypeWalk; info.MoveDuration = WalkDurationMs;
            info.MovementWalk = new Romsg.MovementWalk { Dir = walk.Dir, Speed = speed, Acc = 0, EndHeight = pet.Position.Y };
        }
        // Const.MovementTransType: NORMAL=0, FAST_EVACUATE=1, FORCE_TELEPORT=2.
        return new Romsg.MovementChangeNtf { Uid = pet.Uid, TransType = pet.Teleported ? Romsg.MovementTransitionType.MoveTransForceTeleport : Romsg.MovementTransitionType.MoveTransNormal,
            MovementInfo = info };
    }

    /// <summary>Builds the driver's owner movement object. <c>BStop</c> is an explicit stop, not zero speed.</summary>
    public static Romsg.MovementChangeNtf Movement(GameSession subject, Romsg.WalkReq walk)
    {
        // The reported position comes from the request, not from the subject's stored position.
        var info = new Romsg.MovementInfo { Pos = walk.Pos.Clone(), ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Face = walk.Face };
        var transition = Romsg.MovementTransitionType.MoveTransNormal;
        // RunServer sends a WalkReq to a visible player even when its speed already matches.
        // Keep that true each refresh; otherwise the client stops dead-reckoning and constantly
        // interpolates back to the previous authoritative position.
        var speed = subject.Speed / 100f * Math.Clamp(walk.SpeedRate, 0, 1);
        // This compares horizontal distance only. From (0,0) to (6,8) is exactly 10, which is not
        // greater than 10, so the move walks. Going to (6,9) gives about 10.8, so the move snaps.
        var teleport = Distance(subject.PreviousPosition, walk.Pos) > TeleportDistance;
        // A teleport takes priority over stop and zero-speed checks, and it clears any walk data.
        if (teleport) { transition = Romsg.MovementTransitionType.MoveTransForceTeleport; info.MoveType = Romsg.MovementType.MoveTypeNone; }
        else if (walk.BStop || speed <= 0) info.MoveType = Romsg.MovementType.MoveTypeNone;
        else
        {
            info.MoveType = Romsg.MovementType.MoveTypeWalk; info.MoveDuration = WalkDurationMs;
            info.MovementWalk = new Romsg.MovementWalk { Dir = walk.Dir, Speed = speed, Acc = 0, EndHeight = walk.Pos.Y };
        }
        return new Romsg.MovementChangeNtf { Uid = subject.Role.Id, TransType = transition, MovementInfo = info };
    }

    /// <summary>
    /// Y is ignored, so height changes alone never trigger a teleport.
    /// </summary>
    private static float Distance(Romsg.Vec3 a, Romsg.Vec3 b)
    {
        var dx = a.X - b.X;
        var dz = a.Z - b.Z;
        return MathF.Sqrt(dx * dx + dz * dz);
    }
}
