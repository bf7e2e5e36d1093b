using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>The server's half of routing a player on a mount effect's own flight — takeoff
/// (ascend) and landing (descend), one closed-form move each way. The client predicts it, but
/// only through an effect its local config carries: a fresh client's config lacks the effect,
/// its prediction refuses, and it never asks to take off at all. So these moves are announced
/// as the skill <em>runs</em>, in its <see cref="SkillCastResp"/> (see
/// <see cref="MountService.TakeOff"/>), exactly as a blink's are (see <see cref="Movement"/>) —
/// and as the field reads (see <see cref="MapWorld.Grounded"/>): either move is a position
/// change standing, whatever the region grid said where the player stood before.</summary>
internal static class MountFlight
{
    /// <summary>Movement3D, <c>enum em_block_type</c>: vertical.</summary>
    public const int Move3D = 5;

    /// <summary>How far a takeoff's aimed point may lie from the caster, in the client's
    /// metres.</summary>
    public const float Reach = 10f;

    /// <summary>How far a landing's aimed point may lie from the caster. A landing starts in the
    /// air, so its pick may lie farther off than a takeoff's.</summary>
    public const float LandingReach = 100f;

    /// <summary>How far a landing may search to put the caster on a standable cell.</summary>
    private const int LandingSearch = 30;

    /// <summary>How far above its cell's floor a takeoff's aimed point may lie and still be taken
    /// as the end of the move.</summary>
    public const float MaxHeight = 50f;

    /// <summary>The move the skill <paramref name="skillId"/> imposes on its caster, if the
    /// skill's effect is a movement; <see langword="null"/> if it is not (or no end can be
    /// placed). <paramref name="takeOff"/> chooses the move: a rise off the ground, or a landing
    /// back down.</summary>
    public static Move? Plan(GameData data, int skillId, bool takeOff, MapWorld map, Vec3 from,
        Vec3? aimed)
    {
        var skill = SkillConfig.Get(data, skillId);
        var logic = skill?.LogicData;
        if (logic is not { Length: >= 3 })
            return null;
        // Logic data must hold at least three entries: index 1 is the delay before the move and
        // index 2 is the effect id.
        long delayMs = logic[1], effectId = logic[2];
        if (SkillEffectData.Find(data.SkillTemplateTable("Lua_Config_EffectData"), effectId)
            is not { IsMovement: true } effect)
            return null;

        var reach = takeOff ? Reach : LandingReach;
        // A pick with a non-finite coordinate, or one farther than the reach in the horizontal
        // plane, is dropped as if there were none; height is not counted in the distance.
        var aim = aimed is { } a && WorldCoreService.Finite(a)
                  && MonsterService.Distance(from.X, from.Z, a.X, a.Z) <= reach
            ? a : null;

        var end = takeOff ? TakeOffEnd(map, from, aim, effect.MovementHeight)
                          : LandingEnd(map, from, aim);
        // The move lasts at least 1 ms and its delay is never negative; a config of 0 ms, for
        // example, still yields a 1 ms move.
        return end is null ? null : new Move((int)effectId, Math.Max(1, effect.MovementMs),
            (int)Math.Max(0L, delayMs), end);
    }

    /// <summary>Where takeoff carries a caster standing at <paramref name="from"/> with its land
    /// pick at <paramref name="aim"/>. A pick above the caster that lies no more than
    /// <see cref="MaxHeight"/> over its cell's floor is the place they meant; everything else —
    /// no pick, a pick level with or under them, one too high, nothing loaded — is a rise of
    /// <paramref name="height"/> straight up.</summary>
    private static Vec3 TakeOffEnd(MapWorld? map, Vec3 from, Vec3? aim, float height)
    {
        // The 1-unit margins tolerate small height noise: the pick must clear the caster by more
        // than 1, and may sit up to 1 below its cell's floor.
        if (aim is not null && aim.Y > from.Y + 1f && map is not null
            && Floor(map, aim) is { } floor && aim.Y >= floor - 1f && aim.Y <= floor + MaxHeight)
            return aim.Clone();
        // A negative configured height is clamped to zero, so the caster never rises downward.
        return new Vec3 { X = from.X, Y = from.Y + Math.Max(0f, height), Z = from.Z };
    }

    /// <summary>Where landing carries a caster at <paramref name="from"/>: a pick the field reads
    /// as standable if there is one, else the land under them, else the nearest standable land
    /// out from under them. Parked tiles (<see cref="MapWorld.IsWalkable"/>) never count as
    /// standable. Null when no map is loaded.</summary>
    public static Vec3? GroundBelow(MapWorld? map, Vec3 from)
        => LandingEnd(map, from, null);

    private static Vec3? LandingEnd(MapWorld? map, Vec3 from, Vec3? aim)
    {
        if (map is null)
            return null;
        // The pick is tried first, then the spot under the caster.
        if (aim is not null && Standable(map, aim) is { } picked)
            return picked;
        if (Standable(map, from) is { } under)
            return under;

        // With neither the pick nor the spot underneath standable, search outward from this cell's
        // floor, falling back to the caster's own height when the cell has no layer.
        var there = new MapPoint(from.X, Floor(map, from) ?? from.Y, from.Z, 0);
        // This search returns a point unconditionally, so once a map is loaded a landing always
        // has an end.
        var floor = map.Standable(there, LandingSearch);
        return new Vec3 { X = floor.X, Y = floor.Y, Z = floor.Z };
    }

    /// <summary>The point at or under <paramref name="p"/> standing would leave the player on —
    /// the nav grid's own reading, walked down to the ground it names — or null when nothing
    /// there holds (parked, unloaded, or off every slab).</summary>
    private static Vec3? Standable(MapWorld map, Vec3 p)
    {
        // The grid's grounded reading can still land on a parked or unloaded tile, so it only
        // counts when the walkable check below also passes.
        var at = map.Grounded(new MapPoint(p.X, p.Y, p.Z, 0));
        return map.IsWalkable(at.X, at.Y, at.Z) ? new Vec3 { X = at.X, Y = at.Y, Z = at.Z } : null;
    }

    /// <summary>The ground <paramref name="p"/>'s cell holds — the grid's own walkable face,
    /// else its highest layer. Without a nav grid, <paramref name="p"/>'s own height; null where
    /// the cell has no layer.</summary>
    public static float? Floor(MapWorld map, Vec3 p)
        => map.Nav is not { } nav ? p.Y
           : nav.WalkHeight(p.X, p.Z, p.Y) is { } faced ? faced
           : nav.Layers(p.X, p.Z).Max(layer => (float?)layer.Item2);

    /// <summary>A planned mount move: which effect, how long to deliver, and where it ends.</summary>
    public readonly record struct Move(int EffectId, int MoveMs, int DelayMs, Vec3 End);
}
