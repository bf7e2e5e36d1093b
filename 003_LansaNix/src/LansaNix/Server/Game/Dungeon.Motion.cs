/*
 * Moves scripted-scene carriers and their riders along guide paths, and starts each scripted step
 * by bringing the scene's actors in line with the step. TryStartRide builds a Ride and schedules
 * RideTickAsync after a lead delay. Each tick turns elapsed time into distance walked, moves
 * riders through any path corners passed, sends the carrier a movement notice when a new leg
 * begins, and reschedules itself until the ride is done. A finished ride may hand over to a
 * player-driven Drive, which DroveAsync ends once the session reaches a scene region. Rides and
 * drives carry the StepGeneration they began in and are ignored after BeginStepAsync increments
 * it.
 */
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>
    /// Returns the point lying `metres` along the path, measured in X and Z only, with Y
    /// interpolated and Face set to the heading of the segment holding that point. Negative
    /// distances clamp to 0. On path (0,0,0),(3,0,4),(3,0,14) at 8 m, the first segment spans 5 and
    /// leaves 3, and the second spans 10, so t=0.3 gives (3,0,7). A single-point path returns that
    /// point with face 0.
    /// </summary>
    internal static (float X, float Y, float Z, float Face) RideAt(IReadOnlyList<(float X, float Y, float Z)> path, float metres)
    {
        float left = Math.Max(0f, metres);
        for (int i = 1; i < path.Count; i++)
        {
            var from = path[i - 1];
            var to = path[i];
            float span = MonsterService.Distance(from.X, from.Z, to.X, to.Z);
            float face = MonsterService.Angle(from.X, from.Z, to.X, to.Z);
            // The last segment takes whatever distance is left, and the cap of t at 1 keeps an
            // overshoot at the path's end.
            if (left <= span || i == path.Count - 1)
            {
                // A zero-length segment uses t=1 to avoid dividing by zero.
                float t = span <= 0f ? 1f : Math.Min(1f, left / span);
                return (from.X + (to.X - from.X) * t, from.Y + (to.Y - from.Y) * t, from.Z + (to.Z - from.Z) * t, face);
            }
            left -= span;
        }
        return (path[0].X, path[0].Y, path[0].Z, 0f);
    }

    /// <summary>
    /// Returns the index and end points of the segment holding the distance. It uses a strict &lt;
    /// where RideAt uses &lt;=, so a distance that falls exactly on a corner belongs to the next
    /// leg: at 5 m on the path above it returns leg 1, starting at (3,0,4).
    /// </summary>
    internal static (int Leg, (float X, float Y, float Z) From, (float X, float Y, float Z) To) RideLeg(IReadOnlyList<(float X, float Y, float Z)> path, float metres)
    {
        float left = Math.Max(0f, metres);
        for (int i = 1; i < path.Count; i++)
        {
            float span = MonsterService.Distance(path[i - 1].X, path[i - 1].Z, path[i].X, path[i].Z);
            if (left < span || i == path.Count - 1)
            {
                return (i - 1, path[i - 1], path[i]);
            }
            left -= span;
        }
        return (0, path[0], path[0]);
    }

    /// <summary>
    /// Starts a ride only when the step names a ride route, a carrier exists and the catalog has
    /// that guide path. It returns false in every other case, logging why when a ride was asked
    /// for, so the caller can fall through.
    /// </summary>
    private bool TryStartRide(Attempt a, ReconstructedDungeons.ScriptedStep step, SceneActorUnit carrier, Func<Task> arrived)
    {
        IReadOnlyList<(float, float, float)>? ride0;
        if (step.RideAfter != 0 && carrier != null && (ride0 = _catalog.GuidePath(a.Plan.SceneEntry, step.RideAfter)) != null)
        {
            // The speed is the carrier's ride speed scaled by the step's percent. Duration is
            // length over speed: 30 m at 5 m/s gives Paced(6000) ms.
            float speed = RideSpeed(carrier) * step.RideSpeedPercent / 100f, length = RideLength(ride0);
            if (speed <= 0f || length <= 0f)
            {
                LogRideNotStartedSpeed(a.Plan.SceneEntry, step.RideAfter, speed, length);
                return false;
            }

            // The lead delay is a paced 1500 ms when riders exist, RideAloneDelayMs for a ride
            // alone, otherwise zero.
            var lead = a.Riders.Count > 0
                ? Paced(1500)
                : (step.RideAlone ? Paced(RideAloneDelayMs) : TimeSpan.Zero);
            // StartMs lies in the future by the lead, so the first tick sees about zero progress.
            // The ride captures the current StepGeneration so a later step can invalidate it.
            Ride start = new Ride(ride0, carrier, length, a.StepGeneration, MonsterService.NowMs + (long)lead.TotalMilliseconds, Paced((int)(length / speed * 1000f)).TotalMilliseconds)
            {
                // SpeedCm stays 0 at 100 percent, which SetCarrierSpeedAsync treats as no change.
                // At 4.5 m/s it becomes 450.
                DriveTo = step.DriveAfter,
                SpeedCm = step.RideSpeedPercent != 100 ? (long)MathF.Round(speed * 100f) : 0L,
                Alone = step.RideAlone
            };
            long leadMs = (long)lead.TotalMilliseconds;
            (float, float, float) first = ride0[0], last = ride0[^1];
            LogRideStarts(a.Plan.SceneEntry, step.RideAfter, leadMs, length, speed, step.RideAlone, carrier.NpcId, carrier.X, carrier.Z, first.Item1, first.Item3, last.Item1, last.Item3);
            if (step.RideAlone)
            {
                // A ride alone clears the carrier's buffs by setting an empty list.
                _loop.PostLegacy(() => SetActorBuffsAsync(carrier, Array.Empty<int>()), "dungeon ride");
            }

            _loop.ScheduleLegacy(lead, () => RideTickAsync(a, start, arrived), "dungeon ride");
            return true;
        }

        // Reached only when no ride started. The log reports whether both carrier and route were
        // present.
        if (step.RideAfter != 0)
        {
            bool found = carrier != null && _catalog.GuidePath(a.Plan.SceneEntry, step.RideAfter) != null;
            LogRideNotStartedCarrier(a.Plan.SceneEntry, step.RideAfter, carrier?.NpcId ?? 0, found);
        }
        return false;
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Scripted scene {Scene} ride: moving unit {Npc} failed")]
    private partial void LogRideMoveFailed(Exception e, long scene, int npc);
    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} ride {Route} not started: carrier {Carrier}, route found {Found}")]
    private partial void LogRideNotStartedCarrier(long scene, long route, int carrier, bool found);
    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} ride {Route} not started: speed {Speed} m/s, length {Length} m")]
    private partial void LogRideNotStartedSpeed(long scene, long route, float speed, float length);
    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} ride {Route} starts in {Delay} ms: {Length:0.0} m at {Speed:0.0} m/s, alone {Alone}, carrier {Carrier} at {X:0.0},{Z:0.0}, route from {FromX:0.0},{FromZ:0.0} to {ToX:0.0},{ToZ:0.0}")]
    private partial void LogRideStarts(long scene, long route, long delay, float length, float speed, bool alone, int carrier, float x, float z, float fromX, float fromZ, float toX, float toZ);
    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} carrier {Carrier} shown again at {X:0.0},{Z:0.0} as {Uid}")]
    private partial void LogCarrierShownAgain(long scene, int carrier, float x, float z, long uid);
    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} ride ended: carrier {Carrier} at {X:0.0},{Z:0.0}")]
    private partial void LogRideEnded(long scene, int carrier, float x, float z);

    /// <summary>
    /// Yields the positions of path vertices whose running distance lies strictly between from and
    /// to, so riders pass through each corner crossed within one tick. With vertices at 0, 5 and 15
    /// m, from 3 and to 16 yields the points at 5 and 15. A negative from also yields the vertex at
    /// 0.
    /// </summary>
    internal static IEnumerable<(float X, float Y, float Z, float Face)> RideCorners(IReadOnlyList<(float X, float Y, float Z)> path, float from, float to)
    {
        float reached = 0f;
        for (int i = 0; i < path.Count; i++)
        {
            if (i > 0)
            {
                reached += MonsterService.Distance(path[i - 1].X, path[i - 1].Z, path[i].X, path[i].Z);
            }
            if (reached > from && reached < to)
            {
                yield return RideAt(path, reached);
            }
        }
    }

    /// <summary>
    /// Skips non-positive or unchanged speeds. Otherwise it stores the new speed and sends it to
    /// viewers of the carrier as attribute 113.
    /// </summary>
    private async Task SetCarrierSpeedAsync(SceneActorUnit carrier, long speedCm)
    {
        if (speedCm <= 0 || carrier.CarrySpeed == speedCm)
        {
            return;
        }
        carrier.CarrySpeed = speedCm;
        await _world.ToUnitViewersAsync(carrier, 31048u, new AOIAttrChange
        {
            EntityUuid = (ulong)carrier.Uid,
            Property = { new AoIProperty { Idx = 113, Data = speedCm, BaseData = speedCm } }
        });
    }

    /// <summary>
    /// A drive starts only for a step with a drive region and no ride, with a carrier and at least
    /// one rider seated on a scene actor.
    /// </summary>
    private async Task<bool> TryStartDriveAsync(Attempt a, ReconstructedDungeons.ScriptedStep step, SceneActorUnit carrier, Func<Task> arrived)
    {
        if (step.DriveAfter == 0 || step.RideAfter != 0 || carrier == null || !a.Riders.Keys.Any(_vehicles.IsSeatedOnSceneActor))
        {
            return false;
        }
        if (step.RideSpeedPercent != 100)
        {
            // RideSpeed times percent equals the m/s speed times 100 divided by 100, the same
            // centimetre value a ride would use: 5 m/s at 90 percent gives 450.
            await SetCarrierSpeedAsync(carrier, (long)MathF.Round(RideSpeed(carrier) * step.RideSpeedPercent));
        }
        // The drive keeps the arrival callback and generation that DroveAsync checks on each call.
        a.Driving = new Drive(carrier, step.DriveAfter, arrived, a.StepGeneration);
        return true;
    }

    /// <summary>
    /// Replaces the carrier with a copy under a new uid at its current position and facing. The
    /// copy keeps the carry speed but not the buffs. Nothing happens if the carrier is no longer
    /// listed or the attempt is settled or closed.
    /// </summary>
    private async Task ReshowCarrierAsync(Attempt a, SceneActorUnit old)
    {
        int index = a.SceneActors.IndexOf(old);
        if (index < 0 || a.Settled || a.Room.Closed)
        {
            return;
        }
        SceneActorUnit unit = new SceneActorUnit
        {
            Uid = SceneActorUidBase | Interlocked.Increment(ref _sceneActorSerial),
            SceneEntry = old.SceneEntry,
            InstanceId = old.InstanceId,
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Face = old.Face,
            NpcId = old.NpcId,
            Point = old.Point,
            EntityType = old.EntityType,
            Camp = old.Camp,
            Name = old.Name,
            Template = old.Template,
            BornMs = MonsterService.NowMs,
            CarrySpeed = old.CarrySpeed
        };
        // The old uid is retired before the prop is removed.
        a.RetiredActors.Add(old.Uid);
        await _instances.RemovePropAsync(a.Room, old);
        bool added = await _instances.AddPropAsync(a.Room, unit);
        if (added)
        {
            a.SceneActors[index] = unit;
        }
        else
        {
            // If the room refuses the copy, the actor is dropped from the list rather than left
            // pointing at a removed unit.
            a.SceneActors.RemoveAt(index);
        }
        LogCarrierShownAgain(a.Plan.SceneEntry, unit.NpcId, unit.X, unit.Z, unit.Uid);
    }

    private async Task RideTickAsync(Attempt a, Ride ride, Func<Task> arrived)
    {
        // Stops the tick chain once the attempt ends or a new step has begun.
        if (a.Settled || a.Room.Closed || a.StepGeneration != ride.Generation)
        {
            return;
        }
        // A negative Walked marks the first tick, which sends the carrier speed once.
        if (ride.Walked < 0f)
        {
            await SetCarrierSpeedAsync(ride.Carrier, ride.SpeedCm);
        }
        // Progress is the elapsed fraction of the duration, capped at 1. With StartMs 10000,
        // DurationMs 6000 and now 13000, done is 0.5 and a 30 m ride has walked 15 m.
        double done = Math.Min(1d, (MonsterService.NowMs - ride.StartMs) / Math.Max(1d, ride.DurationMs));
        float walked = (float)(done * ride.Length);
        // Corners go before the final position so that riders follow the path's bends instead of
        // cutting across them.
        foreach (var corner in RideCorners(ride.Path, ride.Walked, walked))
        {
            await MoveRidersAsync(a, ride, corner);
        }
        // Walked is stored before the moves, so the next tick's corner range starts at this
        // distance.
        ride.Walked = walked;
        await MoveRidersAsync(a, ride, RideAt(ride.Path, walked));
        await WalkLegAsync(a, ride, walked);
        if (done >= 1d)
        {
            LogRideEnded(a.Plan.SceneEntry, ride.Carrier.NpcId, ride.Carrier.X, ride.Carrier.Z);
            if (ride.Alone)
            {
                await ReshowCarrierAsync(a, ride.Carrier);
            }
            // A finished ride with a drive region and a seated rider becomes a Drive instead of
            // arriving.
            if (ride.DriveTo != 0 && a.Riders.Keys.Any(_vehicles.IsSeatedOnSceneActor))
            {
                a.Driving = new Drive(ride.Carrier, ride.DriveTo, arrived, ride.Generation);
                return;
            }
            // Whether riders existed is read before they are put down. With riders, arrival waits
            // RideExitDelayMs; otherwise it runs at once.
            bool seated = a.Riders.Count > 0;
            await PutDownRidersAsync(a);
            if (seated)
            {
                _loop.ScheduleLegacy(Paced(RideExitDelayMs), arrived, "dungeon ride end");
            }
            else
            {
                await arrived();
            }
        }
        else
        {
            // The ride is not finished yet, so another tick is scheduled after a paced 100 ms.
            _loop.ScheduleLegacy(Paced(100), () => RideTickAsync(a, ride, arrived), "dungeon ride");
        }
    }

    private async Task DroveAsync(Attempt a, GameSession s)
    {
        // Ignored unless a drive from the current step is active on a live attempt.
        Drive? drive = a.Driving;
        if (drive == null || a.Settled || a.Room.Closed || a.StepGeneration != drive.Generation)
        {
            return;
        }
        // A session seated on a scene actor sets the carrier's position and facing to its own.
        bool seated = a.Riders.ContainsKey(s) && _vehicles.IsSeatedOnSceneActor(s);
        if (seated)
        {
            drive.Carrier.X = s.Position.X;
            drive.Carrier.Y = s.Position.Y;
            drive.Carrier.Z = s.Position.Z;
            drive.Carrier.Face = s.Face;
        }
        MapRegion? region = _catalog.SceneRegion(a.Plan.SceneEntry, drive.Region);
        if (region == null || !Reached(s, region.Contains, seated))
        {
            return;
        }
        // The drive is cleared before any await, so a later call finds no drive and cannot finish
        // it twice.
        a.Driving = null;
        bool seated2 = a.Riders.Count > 0;
        await PutDownRidersAsync(a);
        if (seated2)
        {
            _loop.ScheduleLegacy(Paced(RideExitDelayMs), drive.Arrived, "dungeon ride end");
        }
        else
        {
            await drive.Arrived();
        }
    }

    /// <summary>
    /// Always updates the carrier's stored position. For a ride alone no player is moved.
    /// </summary>
    private async Task MoveRidersAsync(Attempt a, Ride ride, (float, float, float, float) at)
    {
        ride.Carrier.X = at.Item1;
        ride.Carrier.Y = at.Item2;
        ride.Carrier.Z = at.Item3;
        ride.Carrier.Face = at.Item4;
        if (ride.Alone)
        {
            return;
        }
        // Only present members that have loaded the scene and are not loading it again are moved.
        var members = Present(a).Where(m => a.Loaded.Contains(m) && !m.SceneLoading);
        foreach (GameSession member in members)
        {
            try
            {
                // Seated riders get only their stored position updated. Everyone else is walked
                // with a server-controlled move.
                if (a.Riders.ContainsKey(member) && _vehicles.IsSeatedOnSceneActor(member))
                {
                    member.PreviousPosition = member.Position;
                    member.Position = new Vec3 { X = at.Item1, Y = at.Item2, Z = at.Item3 };
                    continue;
                }
                await WalkRiderAsync(member, at);
            }
            catch (Exception e)
            {
                // A failure for one member is logged with npc 0 and does not stop the rest.
                LogRideMoveFailed(e, a.Plan.SceneEntry, 0);
            }
        }
    }

    /// <summary>
    /// Sends the member a server-controlled movement notice, updates its stored position and
    /// facing, then passes the same position through the world's walk handling.
    /// </summary>
    private async Task WalkRiderAsync(GameSession member, (float, float, float, float) at)
    {
        Vec3 pos = new Vec3 { X = at.Item1, Y = at.Item2, Z = at.Item3 };
        await member.SendGameAsync(31081u, new MovementChangeNtf
        {
            Uid = member.Role.Id,
            TransType = MovementTransitionType.MoveTransServerControl,
            MovementInfo = new MovementInfo { Pos = pos, Face = at.Item4, ServerTime = MonsterService.NowMs }
        });
        member.PreviousPosition = member.Position;
        member.Position = pos;
        member.Face = at.Item4;
        await _world.MoveAsync(member, new WalkReq { Pos = pos, Face = at.Item4, BStop = false, SpeedRate = 1f });
    }

    /// <summary>
    /// Sends the carrier one movement notice per leg, only when the leg index changes.
    /// </summary>
    private async Task WalkLegAsync(Attempt a, Ride ride, float walked)
    {
        (int leg, (float, float, float) from, (float, float, float) to) = RideLeg(ride.Path, walked);
        if (leg == ride.Leg)
        {
            return;
        }
        ride.Leg = leg;
        float span = MonsterService.Distance(from.Item1, from.Item3, to.Item1, to.Item3);
        // The average speed in m/s is length over duration: 30 m over 6000 ms gives 5.
        float speed = (float)(ride.Length / Math.Max(1d, ride.DurationMs) * 1000d);
        float dir = MonsterService.Angle(from.Item1, from.Item3, to.Item1, to.Item3);
        try
        {
            // With a seated rider the carrier is placed at the leg's end under server control.
            // Otherwise it walks from the leg's start, so 10 m at 5 m/s takes 2000 ms, never less
            // than 1.
            await _world.MoveUnitAsync(ride.Carrier, a.Riders.Keys.Any(_vehicles.IsSeatedOnSceneActor)
                ? new MovementChangeNtf
                {
                    Uid = ride.Carrier.Uid,
                    TransType = MovementTransitionType.MoveTransServerControl,
                    MovementInfo = new MovementInfo { Pos = new Vec3 { X = to.Item1, Y = to.Item2, Z = to.Item3 }, Face = dir, ServerTime = MonsterService.NowMs }
                }
                : new MovementChangeNtf
                {
                    Uid = ride.Carrier.Uid,
                    TransType = MovementTransitionType.MoveTransNormal,
                    MovementInfo = new MovementInfo
                    {
                        Pos = new Vec3 { X = from.Item1, Y = from.Item2, Z = from.Item3 },
                        ServerTime = MonsterService.NowMs,
                        MoveDuration = (int)Math.Max(1f, span / speed * 1000f),
                        Face = dir,
                        MoveType = MovementType.MoveTypeWalk,
                        MovementWalk = new MovementWalk { Dir = dir, Speed = speed, Acc = 0f, EndHeight = to.Item2 }
                    }
                });
        }
        catch (Exception e)
        {
            LogRideMoveFailed(e, a.Plan.SceneEntry, ride.Carrier.NpcId);
        }
    }

    /// <summary>
    /// Null once the wave index is past the plan's waves.
    /// </summary>
    private static ReconstructedDungeons.ScriptedStep? Step(Attempt a)
        => a.Wave < a.Plan.Waves.Count ? a.Plan.Waves[a.Wave].Step : null;

    /// <summary>
    /// Resets the step's seen, held and hold-over state and puts down any riders. A step with no
    /// completion conditions counts as done at once.
    /// </summary>
    private async Task BeginStepAsync(Attempt a, ReconstructedDungeons.ScriptedStep step)
    {
        a.StepSeen.Clear();
        a.StepHeld = a.StepHoldOver = false;
        if (a.Riders.Count > 0)
        {
            await PutDownRidersAsync(a);
        }
        a.StepDone = step.Complete.Count == 0;
        await SyncSceneActorsAsync(a, step.Actors);
        // The actor summary is built only when Information logging is on.
        var actors = _log.IsEnabled(LogLevel.Information)
            ? string.Join("; ", a.SceneActors.Select(u =>
                $"{u.NpcId} at {u.X:0.0},{u.Z:0.0} buffs [{string.Join(',', u.Buffs.Select(b => b.ConfigId))}]"))
            : "";
        LogStepBegins(a.Plan.SceneEntry, a.Wave + 1, step.Stage, actors);
        await SyncCompanionsAsync(a, step.Companions);
        // The increment comes after actors and companions are synced but before the step's seek,
        // shelter, reaction and slide start, so any ride or drive from the last step stops.
        a.StepGeneration++;
        if (step.Seek is { } seek)
        {
            StartSeek(a, seek);
        }
        if (step.Shelter is { } shelter)
        {
            StartShelter(a, shelter);
        }
        if (step.React is { } reaction)
        {
            StartReaction(a, reaction);
        }
        if (step.Slide is { } slide)
        {
            await StartSlideAsync(a, slide);
        }
        await ShowStepGuideWaysAsync(a);
        // The step's story value goes out as a dungeon variable change, unless the attempt has
        // ended.
        if (step.Story != 0 && !a.Settled && !a.Room.Closed)
        {
            await BroadcastAsync(a, Event, new DungeonEventNotify
            {
                DungeonEntry = a.Plan.SceneEntry,
                EventType = DungeonEventType.DungeonEventDungeonVarChange,
                StageNum = a.Wave + 1,
                LevelNum = 1,
                Vars = { new DungeonVar { VarId = StoryVar, Vi64 = { step.Story } } }
            });
        }
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Scripted scene {Scene} step {Step} '{Stage}' begins; actors {Actors}")]
    private partial void LogStepBegins(long scene, int step, string stage, string actors);

    /// <summary>
    /// Matches wanted actors to existing units by NpcId and Point. It keeps matches and updates
    /// their buffs, removes and retires leftovers, and spawns the rest.
    /// </summary>
    private async Task SyncSceneActorsAsync(Attempt a, IReadOnlyList<ReconstructedDungeons.SceneActor> wanted)
    {
        var existing = a.SceneActors.ToList();
        var kept = new List<(SceneActorUnit Unit, ReconstructedDungeons.SceneActor Spec)>();
        var added = new List<ReconstructedDungeons.SceneActor>();
        foreach (var spec in wanted)
        {
            var match = existing.FirstOrDefault(u => u.NpcId == spec.NpcId && u.Point == spec.Point);
            if (match == null)
            {
                added.Add(spec);
            }
            else
            {
                // Each unit can match only one spec: with two units of the same npc and point and
                // one wanted, one is kept and one retired.
                existing.Remove(match);
                kept.Add((match, spec));
            }
        }
        foreach (var gone in existing)
        {
            a.SceneActors.Remove(gone);
            a.RetiredActors.Add(gone.Uid);
            await _instances.RemovePropAsync(a.Room, gone);
        }
        foreach (var (keptUnit, keptSpec) in kept)
        {
            await SetActorBuffsAsync(keptUnit, keptSpec.Buffs);
        }
        foreach (var spec in added)
        {
            // Stops spawning once the attempt ends, leaving the remaining specs unspawned.
            if (a.Settled || a.Room.Closed)
            {
                return;
            }
            // A spec whose scene point or NPCConfig row is missing is skipped.
            if (_catalog.ScenePoint(a.Plan.SceneEntry, spec.Point) is not { } point
                || _data.Row("NPCConfig", spec.NpcId) is not { } row)
            {
                continue;
            }
            // NPC type 2 gets a name and type 1 a monster template. Carry speed comes from the
            // unit config only when a VehicleConfig row exists, otherwise 0.
            var type = (int)GameData.Int(row, "_iNPCType");
            var unit = new SceneActorUnit
            {
                Uid = SceneActorUidBase | Interlocked.Increment(ref _sceneActorSerial),
                SceneEntry = a.Plan.SceneEntry,
                InstanceId = a.Room.Id,
                X = point.X + spec.Dx,
                Y = point.Y,
                Z = point.Z + spec.Dz,
                Face = point.Face,
                NpcId = spec.NpcId,
                Point = spec.Point,
                EntityType = type,
                Camp = GameData.Int(row, "_iCamp"),
                Name = type == 2 ? _data.TextOf(row, "_kName") : "",
                Template = type == 1 ? _monsters.Template(spec.NpcId) : null,
                BornMs = MonsterService.NowMs,
                CarrySpeed = _data.Row("VehicleConfig", spec.NpcId).HasValue
                    && NPCConfig.Get(_data, spec.NpcId) is { } npc
                    && UnitConfig.Get(_data, npc.UnitId) is { } config
                    ? (long)config.Speed
                    : 0L
            };
            unit.Buffs.AddRange(spec.Buffs.Select(id => ActorBuff(unit, id)));
            // The unit joins SceneActors only if the room accepts the prop.
            if (await _instances.AddPropAsync(a.Room, unit))
            {
                a.SceneActors.Add(unit);
            }
        }
    }

    /// <summary>
    /// Each buff gets a fresh guid, no expiry or duration, one stack, and the actor as its source.
    /// </summary>
    private BuffInfo ActorBuff(SceneActorUnit unit, int configId) => new BuffInfo
    {
        BuffGuid = Interlocked.Increment(ref _sceneActorBuffGuid),
        ConfigId = configId,
        ExpireTime = 0,
        Duration = 0,
        PileCount = 1,
        SourceId = unit.Uid
    };
}
