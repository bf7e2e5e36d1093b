using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// The cast pipeline's own steps that the other parts call: the effects of a landed cast, the
/// skill objects' life, the auto-attack swing and the combat status sends.
/// </summary>
public sealed partial class CombatService
{
    /// <summary>Lands a cast's effects around a point: its hits, heals and buffs.</summary>
    private Task ApplyEffectsAsync(GameSession s, ActiveSkillCast action, Vec3 center,
        SkillObject? field = null, IReadOnlyList<MonsterUnit>? targets = null, IReadOnlyList<GameSession>? allies = null)
        => ResolveAsync(s, action, field, center, targets, allies);

    /// <summary>Fires a cast's script at its impact point while the cast is still live.</summary>
    private Task FireScriptAsync(GameSession s, ActiveSkillCast cast)
    {
        if (!Live(s, cast) || cast.Resolved) return Task.CompletedTask;
        cast.Resolved = true;
        return ResolveCastAsync(s, cast);
    }

    /// <summary>Ends a cast that played out: the session lets go of it and viewers see it end.</summary>
    private async Task CompleteCastAsync(GameSession s, ActiveSkillCast cast)
    {
        if (!Live(s, cast)) return;
        s.SkillCast = null;
        s.WalkAllowance.Release(DateTime.UtcNow);
        await ToPlayerAndViewersAsync(s, SkillEnd, new SkillEndNotify
        {
            SrcID = cast.SourceId, SessionId = cast.Id, Type = SkillEndNotify.Types.SkillEndType.Normal,
        });
    }

    /// <summary>The start of a cast as the caster and its viewers see it: the cast bar and animation.</summary>
    private Task PlayerResultAsync(GameSession s, long id, MonsterUnit? target, long hp, long sp, long damage, long heal,
        char phase, Vec3 origin, float face, int chantMs, JsonElement? effectiveRow = null, SkillObject? actor = null)
    {
        if (s.Role is null || s.SkillCast is not { } cast || cast.Id != id) return Task.CompletedTask;
        var row = effectiveRow ?? cast.Row;
        return ToPlayerAndViewersAsync(s, UseInSkill, new UseInSkillInfo
        {
            SrcID = actor?.Uid ?? s.Role.Id, SkillID = (int)GameData.Int(row, "_iID"),
            TargetId = target?.Uid ?? cast.Request.TargetId, TargetPos = cast.Request.TargetPos ?? origin.Clone(),
            Face = face, SessionId = id, ChantMs = chantMs, SkillMs = cast.ActionMs, PlayAct = true, StartTime = cast.StartMs,
        });
    }

    /// <summary>Whether the session is still where an awaited step began: same attachment, scene generation and map.</summary>
    private static bool IsCurrentAttachment(GameSession s, object? lease, long sceneGeneration, long worldScene) =>
        ReferenceEquals(s.Attachment, lease) && s.Attachment?.Cancelled != true && !s.SceneLoading
        && s.SceneGeneration == sceneGeneration && s.WorldScene == worldScene;

    // ---- skill objects ----------------------------------------------------------------------------

    /// <summary>Takes a skill object off the map and out of its owner's list, once.</summary>
    private async Task RemoveSkillObjectAsync(SkillObject obj)
    {
        if (obj.Removing) return;
        obj.Removing = true;
        obj.OwnerSession.SkillObjects.Remove(obj);
        await _world.RemoveUnitAsync(obj);
    }

    /// <summary>Drops everything a session's skills hold in the world: its objects, its cast and its attack loop.</summary>
    internal async Task ClearSkillsAsync(GameSession s)
    {
        s.Attack = null;
        _eventAttacks.Remove(s);
        if (s.SkillCast is { } cast)
        {
            cast.Cancelled = true;
            s.SkillCast = null;
        }
        foreach (var obj in s.SkillObjects.ToArray()) await RemoveSkillObjectAsync(obj);
    }

    /// <summary>One timer pass of a skill object: it expires, springs when armed, or hits on its interval.</summary>
    private async Task TickSkillObjectAsync(GameSession s, SkillObject obj)
    {
        if (obj.Removing || obj.Busy) return;
        long now = Now;
        if (now >= obj.ExpiresMs || s.Role?.Id != obj.OwnerId || s.WorldScene != obj.WorldScene)
        {
            await RemoveSkillObjectAsync(obj);
            return;
        }
        if (obj.Trap)
        {
            var caught = MonstersNear(s, obj.Pos, obj.Radius);
            if (caught.Count == 0) return;
            obj.Busy = true;
            try { await ResolveAsync(s, obj.Cast, obj, obj.Pos, caught); }
            finally { obj.Busy = false; }
            await RemoveSkillObjectAsync(obj);
            return;
        }
        if (obj.IntervalMs <= 0 || now < obj.NextTickMs) return;
        obj.NextTickMs = now + obj.IntervalMs;
        obj.Busy = true;
        try { await ResolveAsync(s, obj.Cast, obj, obj.Pos); }
        finally { obj.Busy = false; }
        // A counted object is gone once its last charge is spent.
        if (obj.Charges > 0 && --obj.Charges == 0) await RemoveSkillObjectAsync(obj);
    }

    // ---- auto attack and combat status ------------------------------------------------------------

    /// <summary>The attack loop's next swing at its locked target.</summary>
    private Task ResolveSwingAsync(GameSession s, AttackLoop attack) =>
        ReferenceEquals(s.Attack, attack) ? SwingAsync(s, attack.Target, attack.SkillId, ++_sessionIds) : Task.CompletedTask;

    /// <summary>The attack loop stopped while its swing is still casting: the swing runs on, but no longer holds the walk.</summary>
    private Task StopChantSteeringAsync(GameSession s)
    {
        s.WalkAllowance.Release(DateTime.UtcNow);
        return Task.CompletedTask;
    }

    /// <summary>Tells the player and its viewers that the attack loop's skill ended.</summary>
    private Task SendSkillEndAsync(GameSession s, int skillId) => s.Role is null ? Task.CompletedTask
        : ToPlayerAndViewersAsync(s, SkillEnd, new SkillEndNotify
        {
            SrcID = s.Role.Id, SessionId = s.SkillCast?.Request.SkillId == skillId ? s.SkillCast.Id : 0,
            Type = SkillEndNotify.Types.SkillEndType.Normal,
        });

    /// <summary>Publishes a player's status bits after the given bit changed.</summary>
    private Task SendCombatStatusAsync(GameSession s, long bit) => s.Role is null ? Task.CompletedTask
        : ToPlayerAndViewersAsync(s, AoiAttrChange, Status(s.Role.Id, s.StatusBits));

    /// <summary>Publishes a monster's status bits as it enters or leaves combat.</summary>
    private Task SendMonsterCombatAsync(MonsterUnit monster, bool fighting) =>
        _world.ToUnitViewersAsync(monster, AoiAttrChange, Status(monster.Uid, monster.StatusBits));

    /// <summary>Scripts whose cast keeps the caster from being knocked out of it.</summary>
    private static bool EndureWhileCasting(string script) => script.StartsWith("Endure", StringComparison.Ordinal);

    // ---- nearby units and extra casts -------------------------------------------------------------

    /// <summary>Live monsters this session may hit within a radius of a point, nearest first.</summary>
    internal List<MonsterUnit> MonstersNear(GameSession s, Vec3 center, float radius) =>
        [.. _world.Map(s.WorldScene).Near(center.X, center.Z, radius).OfType<MonsterUnit>()
            .Where(m => !m.Dead && m.Hp > 0 && CanHitMonster(s, m) && Distance(center, m.Pos) <= radius)
            .OrderBy(m => Distance(center, m.Pos)).ThenBy(m => m.Uid)];

    /// <summary>Living players of this session's map within a radius of a point who are not its enemies, nearest first.</summary>
    internal List<GameSession> AlliesNear(GameSession s, Vec3 center, float radius) =>
        [.. _world.PlayersIn(s.WorldScene)
            .Where(p => p.Role is not null && !p.Dead && !p.SceneLoading && (p == s || !CanPlayerHit(s, p))
                && Distance(center, p.Position) <= radius)
            .OrderBy(p => Distance(center, p.Position))];

    /// <summary>A cast the caster did not ask for, carried by another skill's row.</summary>
    private ActiveSkillCast ExtraCast(GameSession s, JsonElement row, Vec3 at, long targetId, long id) => new()
    {
        Id = id != 0 ? id : ++_sessionIds,
        OwnerId = s.Role!.Id, WorldScene = s.WorldScene, SceneGeneration = s.SceneGeneration,
        Attachment = s.Attachment, Row = row,
        Request = new CastSkillReq
        {
            SkillId = (int)GameData.Int(row, "_iID"), TargetId = targetId,
            TargetPos = at.Clone(), Face = s.Face, IsExtraSkill = true,
        },
        Origin = s.Position.Clone(), StartMs = Now, ChantMs = 0, ActionMs = 1,
    };

    /// <summary>Lands an extra skill row on the given monsters; a swept cast keeps the statuses its
    /// first pass landed.</summary>
    internal async Task CastExtraAsync(GameSession s, JsonElement row, IReadOnlyList<MonsterUnit> targets,
        bool sweep = false, long id = 0)
    {
        if (s.Role is null || s.Dead || targets.Count == 0) return;
        var first = targets[0];
        var action = ExtraCast(s, row, first.Pos, first.Uid, id);
        if (sweep) action.StatusLanded = [];
        await ResolveAsync(s, action, null, first.Pos, targets);
    }

    /// <summary>Lands an extra skill row's heals and buffs on the given players.</summary>
    internal async Task CastExtraOnAlliesAsync(GameSession s, JsonElement row, IReadOnlyList<GameSession> allies)
    {
        if (s.Role is null || s.Dead || allies.Count == 0) return;
        var action = ExtraCast(s, row, allies[0].Position, allies[0].RoleId, 0);
        await ResolveAsync(s, action, null, allies[0].Position, [], allies);
    }

    /// <summary>Rolls a buff tuple [id, chance out of 10000, duration] with no tag factors.</summary>
    private bool RollBuff(JsonElement tuple, out int id, out int duration)
    {
        id = 0;
        duration = 0;
        if (tuple.ValueKind != JsonValueKind.Array || tuple.GetArrayLength() < 3) return false;
        id = (int)(GameData.Number(tuple[0]) ?? 0);
        duration = (int)(GameData.Number(tuple[2]) ?? 0);
        return id > 0 && Rolls.Proc(10000) < (GameData.Number(tuple[1]) ?? 0);
    }

    /// <summary>How many times a piling buff is added: once per monster struck when the buff piles, else once.</summary>
    private int PilesFor(int buff, int targets) =>
        _data.Row("BuffConfig", buff) is { } row && GameData.Int(row, "_iBuffPiled") > 0 ? Math.Max(1, targets) : 1;

    // ---- kill recipients --------------------------------------------------------------------------

    /// <summary>
    /// The kill's reward recipient is still the one it was at kill time: the same role, the same
    /// live attachment, scene generation and map, that map the monster's, and still registered.
    /// </summary>
    private bool KillRecipientCurrent(GameSession player, MonsterUnit monster, Role? recipient,
        AttachmentLease? attachment, long sceneGeneration, long worldScene) =>
        recipient is not null && ReferenceEquals(player.Role, recipient) && player.Attachment == attachment
        && attachment?.Cancelled != true && !player.SceneLoading && player.SceneGeneration == sceneGeneration
        && player.WorldScene == worldScene && player.WorldScene == monster.WorldScene && _sessions.Contains(player);

    /// <summary>Kill observers run while the killer's own check holds and it is still registered.</summary>
    private bool KillObserversCurrent(GameSession player, Func<bool> current) =>
        player.Role is not null && _sessions.Contains(player) && current();

    /// <summary>The reward admission of a durable kill: each BeforeKilled hook, the recipient checked before each.</summary>
    private async Task DurableKillRewardAsync(GameSession player, MonsterUnit monster, Role? recipient,
        AttachmentLease? attachment, long sceneGeneration, long worldScene)
    {
        foreach (var beforeKilled in BeforeKilled)
        {
            if (!KillRecipientCurrent(player, monster, recipient, attachment, sceneGeneration, worldScene))
                throw new OperationCanceledException("Kill recipient changed during reward admission.");
            await beforeKilled(player, monster);
        }
    }

    /// <summary>A monster's hit on a player still counts while the monster lives, targets may be taken and the player is present.</summary>
    private bool MonsterTargetingAllowed(MonsterUnit m, GameSession p) =>
        !m.Dead && m.Hp > 0 && !p.Dead && !p.SceneLoading && p.Role is not null && p.WorldScene == m.WorldScene
        && MonsterTargetAllowed?.Invoke(p, m) != false;

    // ---- movement --------------------------------------------------------------------------------

    /// <summary>
    /// Where a move of (dx, dz) from a point ends on walkable ground: the line is walked in
    /// half-metre steps and stops before the first step the map's grid refuses.
    /// </summary>
    private Vec3 WalkableEnd(long sceneEntry, Vec3 start, float dx, float dz)
    {
        var nav = _worldData.Map(sceneEntry)?.Nav;
        var length = MathF.Sqrt(dx * dx + dz * dz);
        if (nav is null || length <= 0) return new Vec3 { X = start.X + dx, Y = start.Y, Z = start.Z + dz };
        float x = start.X, y = start.Y, z = start.Z;
        int steps = Math.Max(1, (int)MathF.Ceiling(length / 0.5f));
        for (int i = 1; i <= steps; i++)
        {
            float nx = start.X + dx * i / steps, nz = start.Z + dz * i / steps;
            if (!nav.CanWalk(x, y, z, nx, nz) || nav.WalkHeight(nx, nz, y) is not { } ny) break;
            x = nx; y = ny; z = nz;
        }
        return new Vec3 { X = x, Y = y, Z = z };
    }

    /// <summary>
    /// The movement effect of a skill show: the first effect of the show's hundred block
    /// (show*100 to show*100+99) that carries a movement point, with its time and name; (0, 0, "")
    /// when the show moves nothing.
    /// </summary>
    internal static (int Effect, int Ms, string Primary) FindMovementEffect(GameData data, long scriptShow)
    {
        var effects = data.SkillTemplateTable("Lua_Config_EffectData");
        for (long id = scriptShow * 100L; id < scriptShow * 100L + 100L; id++)
            if (SkillEffectData.Find(effects, id) is { IsMovement: true } effect)
                return ((int)id, effect.MovementMs,
                    effect.Row.TryGetProperty("m_kName", out var name) && name.ValueKind == JsonValueKind.String ? name.GetString() ?? "" : "");
        return (0, 0, "");
    }

    /// <summary>The move a skill show plays and how long it takes, in milliseconds (200 when unauthored).</summary>
    private (int Effect, int Time) MovementEffect(long scriptShow) =>
        FindMovementEffect(_data, scriptShow) is var (effect, ms, _) ? (effect, ms > 0 ? ms : 200) : default;

    /// <summary>The caster's own move of a skill row, when its script moves the caster.</summary>
    private static (DisplaceKind Kind, int Arg, float Scale)? AlsoMovesCaster(JsonElement row) =>
        Displacements.TryGetValue(Script(row), out var move)
        && move.Kind is DisplaceKind.CasterForward or DisplaceKind.CasterBack or DisplaceKind.CasterToTarget or DisplaceKind.CasterToPoint
            ? move : null;

    /// <summary>The distance a displacement covers: the description value it names, or its scale.</summary>
    private static float DisplaceDistance(JsonElement row, int arg, float scale) =>
        arg >= 0 && new SkillConfig(row).DescData is { } desc && arg < desc.Length
        && float.TryParse(desc[arg], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var metres)
            ? metres : scale;

    /// <summary>Moves the caster as its skill's script says: forward, back, to the target or to the aimed point.</summary>
    private async Task MoveCasterAsync(GameSession s, ActiveSkillCast action, (DisplaceKind Kind, int Arg, float Scale)? move = null)
    {
        if (s.Role is null || (move ?? AlsoMovesCaster(action.Row)) is not { } displace) return;
        var start = s.Position.Clone();
        float distance = DisplaceDistance(action.Row, displace.Arg, displace.Scale);
        double radians = action.Request.Face * Math.PI / 180d;
        float dx, dz;
        switch (displace.Kind)
        {
            case DisplaceKind.CasterForward or DisplaceKind.CasterBack:
                float sign = displace.Kind == DisplaceKind.CasterBack ? -1 : 1;
                dx = (float)Math.Sin(radians) * distance * sign;
                dz = (float)Math.Cos(radians) * distance * sign;
                break;
            default:
                // To the target: the locked monster's spot, else the aimed point, stopping the
                // scale short when the distance is a scale; to the point: the aimed point itself.
                var to = displace.Kind == DisplaceKind.CasterToTarget
                    ? FindMonster(s.WorldScene, action.Request.TargetId)?.Pos ?? action.Request.TargetPos
                    : action.Request.TargetPos;
                if (to is null) return;
                dx = to.X - start.X;
                dz = to.Z - start.Z;
                var length = MathF.Sqrt(dx * dx + dz * dz);
                if (length <= 0) return;
                var travel = displace.Kind == DisplaceKind.CasterToTarget && displace.Arg < 0
                    ? Math.Max(0, length - displace.Scale)
                    : displace.Arg >= 0 && displace.Kind == DisplaceKind.CasterToTarget ? Math.Min(length, distance) : length;
                dx = dx / length * travel;
                dz = dz / length * travel;
                break;
        }
        if (dx == 0 && dz == 0) return;
        var end = WalkableEnd(s.SceneEntry, start, dx, dz);
        var (effect, time) = MovementEffect(new SkillConfig(action.Row).ScriptShow);
        if (MovementEffectOverrides.TryGetValue(Script(action.Row), out var overridden)) effect = overridden;
        await ToPlayerAndViewersAsync(s, SkillMove, new SkillStartMoveNotify
        {
            EntityID = (ulong)s.Role.Id, StartPos = start, EndPos = end, SkillConfigId = action.Request.SkillId,
            EffectId = effect, StartTimestampMs = Now, MoveType = 1, Face = action.Request.Face, MoveTimeMs = time,
        });
        s.CarryBySkill(start, end, Now, time);
        await _world.MoveAsync(s, new WalkReq { Pos = end, Dir = s.Face, Face = s.Face, BStop = true }, true);
    }

    /// <summary>Where a displacement of a target standing at a point ends, from the caster's spot or the cast's center.</summary>
    private static (float Dx, float Dz) DisplaceOffset(DisplaceKind kind, Vec3 from, Vec3 around, Vec3 target, float distance)
    {
        var anchor = kind is DisplaceKind.CenterPush or DisplaceKind.CenterPull ? around : from;
        float dx = target.X - anchor.X, dz = target.Z - anchor.Z;
        var length = MathF.Sqrt(dx * dx + dz * dz);
        if (length <= 0) return (0, 0);
        // Pushes go away from the anchor; pulls bring the target to it, at most the distance.
        var travel = kind is DisplaceKind.TargetPush or DisplaceKind.CenterPush ? distance : -Math.Min(distance, length);
        return (dx / length * travel, dz / length * travel);
    }

    /// <summary>Pushes or pulls a monster struck by a displacing script; bosses stand firm.</summary>
    private async Task DisplaceTargetAsync(GameSession s, ActiveSkillCast action, MonsterUnit target, Vec3 center)
    {
        if (!Displacements.TryGetValue(Script(action.Row), out var move) || target.Template.IsBoss
            || move.Kind is DisplaceKind.CasterForward or DisplaceKind.CasterBack or DisplaceKind.CasterToTarget or DisplaceKind.CasterToPoint)
            return;
        var (dx, dz) = DisplaceOffset(move.Kind, action.Origin, center, target.Pos,
            DisplaceDistance(action.Row, move.Arg, move.Scale));
        if (dx == 0 && dz == 0) return;
        var start = target.Pos;
        var end = WalkableEnd(target.SceneEntry, start, dx, dz);
        target.Moving = false;
        target.X = end.X; target.Y = end.Y; target.Z = end.Z;
        var (effect, time) = MovementEffect(new SkillConfig(action.Row).ScriptShow);
        if (MovementEffectOverrides.TryGetValue(Script(action.Row), out var overridden)) effect = overridden;
        await _world.ToUnitViewersAsync(target, SkillMove, new SkillStartMoveNotify
        {
            EntityID = (ulong)target.Uid, StartPos = start, EndPos = end, SkillConfigId = action.Request.SkillId,
            EffectId = effect, StartTimestampMs = Now, MoveType = 1, Face = target.Face, MoveTimeMs = time,
        });
        await _world.MoveUnitAsync(target, new MovementChangeNtf { Uid = target.Uid, MovementInfo = target.CurrentMovement(Now) });
    }

    /// <summary>Pushes or pulls a player struck by a displacing script in player combat.</summary>
    private async Task DisplacePlayerAsync(GameSession source, GameSession target, JsonElement row, int skillId, Vec3 center)
    {
        if (!Displacements.TryGetValue(Script(row), out var move)
            || move.Kind is DisplaceKind.CasterForward or DisplaceKind.CasterBack or DisplaceKind.CasterToTarget or DisplaceKind.CasterToPoint)
            return;
        var (dx, dz) = DisplaceOffset(move.Kind, source.Position, center, target.Position, DisplaceDistance(row, move.Arg, move.Scale));
        var (effect, time) = MovementEffect(new SkillConfig(row).ScriptShow);
        await MovePlayerAsync(target, dx, dz, skillId, effect, time);
    }

    /// <summary>Knocks a player away from a point by a distance, with the given move effect and time.</summary>
    private Task KnockPlayerAsync(GameSession player, float fromX, float fromZ, float distance, int skillId, int effect, int ms)
    {
        float dx = player.Position.X - fromX, dz = player.Position.Z - fromZ;
        var length = MathF.Sqrt(dx * dx + dz * dz);
        // A player on the very spot is knocked along its facing.
        if (length <= 0) { dx = MathF.Sin(player.Face * MathF.PI / 180f); dz = MathF.Cos(player.Face * MathF.PI / 180f); length = 1; }
        return MovePlayerAsync(player, dx / length * distance, dz / length * distance, skillId, effect, ms);
    }

    private async Task MovePlayerAsync(GameSession player, float dx, float dz, int skillId, int effect, int ms)
    {
        if (player.Role is null || player.Dead || dx == 0 && dz == 0) return;
        var start = player.Position.Clone();
        var end = WalkableEnd(player.SceneEntry, start, dx, dz);
        await ToPlayerAndViewersAsync(player, SkillMove, new SkillStartMoveNotify
        {
            EntityID = (ulong)player.Role.Id, StartPos = start, EndPos = end, SkillConfigId = skillId,
            EffectId = effect, StartTimestampMs = Now, MoveType = 1, Face = player.Face, MoveTimeMs = Math.Max(1, ms),
        });
        player.CarryBySkill(start, end, Now, ms);
        await _world.MoveAsync(player, new WalkReq { Pos = end, Dir = player.Face, Face = player.Face, BStop = true }, true);
    }

    /// <summary>A field object's own row: the extra damage block when the skill has one.</summary>
    private static JsonElement ExtraRow(GameSession s, JsonElement row)
    {
        var skill = new SkillConfig(row);
        return skill.DamageParamExtra is { Length: > 0 } extra
            ? skill.WithDamage(extra[0], extra.Length > 1 ? extra[1] : [])
            : row;
    }

    /// <summary>Tells the caster and its viewers that a cast played out.</summary>
    private Task BroadcastSkillEndAsync(GameSession s, ActiveSkillCast action, Vec3 at) =>
        ToPlayerAndViewersAsync(s, SkillEnd, new SkillEndNotify
        {
            SrcID = action.SourceId, SessionId = action.Id, Type = SkillEndNotify.Types.SkillEndType.Normal,
        });

    /// <summary>
    /// A protecting ground on the target's spot takes the hit: Safety Wall (1) stops hits from
    /// close by and spends a charge each, Pneuma (2) stops hits from afar.
    /// </summary>
    private async Task<bool> GroundProtectsAsync(GameSession target, JsonElement? row)
    {
        int wanted = row is { } hit && Range(hit) > 4f ? 2 : 1;
        foreach (var ground in _world.UnitsIn(target.WorldScene).OfType<SkillObject>())
        {
            if (ground.Removing || ground.ProtectionDistanceType != wanted || ground.ExpiresMs <= Now
                || Distance(ground.Pos, target.Position) > ground.Radius) continue;
            if (wanted == 1 && --ground.Charges <= 0) await RemoveSkillObjectAsync(ground);
            return true;
        }
        return false;
    }

    /// <summary>A monster stands in a skill's area around a point: within its reach plus the
    /// monster's body, and within its height band when it has one.</summary>
    private static bool InsideArea(JsonElement row, MonsterUnit m, Vec3 center, float height)
    {
        var range = new SkillConfig(row).Range;
        float reach = (range.Length == 0 ? 300 : range[0]) / 100f + m.Template.DamageRadius;
        return Distance(center, m.Pos) <= reach && (height <= 0 || MathF.Abs(m.Y - center.Y) <= height);
    }

    /// <summary>A buff row's first category (_kBuffCategory), 0 when it has none.</summary>
    private static long CategoryId(JsonElement buffRow) => (long)Numbers(buffRow, "_kBuffCategory").FirstOrDefault();

    // ---- text-described areas -------------------------------------------------------------------

    /// <summary>A point lies on a line of the given width running forward from an origin along a facing.</summary>
    private static bool PointIsOnLine(Vec3 p, Vec3 origin, float face, double width)
    {
        var (along, across) = FacingOffset(p.X - origin.X, p.Z - origin.Z, face);
        return along >= 0 && Math.Abs(across) <= width / 2;
    }

    /// <summary>A point lies in the rectangle of the given width and depth in front of an origin.</summary>
    private static bool PointIsInFrontRectangle(Vec3 p, Vec3 origin, float face, double width, double depth)
    {
        var (along, across) = FacingOffset(p.X - origin.X, p.Z - origin.Z, face);
        return along >= 0 && along <= depth && Math.Abs(across) <= width / 2;
    }

    /// <summary>The ground distance between two points in centimetres.</summary>
    private static float DistanceCm(Vec3 a, Vec3 b) => Distance(a, b) * 100f;

    /// <summary>A point is within the height band (metres) of the caster's height; no band allows any height.</summary>
    private static bool PointIsInEffectHeight(Vec3 p, Vec3 caster, float height) =>
        height <= 0 || MathF.Abs(p.Y - caster.Y) <= height;

    /// <summary>
    /// The players a hostile cast strikes where player combat is allowed: the named player for a
    /// single-target skill, else every hittable player within the skill's reach of the center.
    /// </summary>
    private GameSession[] EffectPlayerTargets(GameSession s, ActiveSkillCast action, Vec3 center)
    {
        var row = action.Row;
        if (!Relation(row, friendly: false)) return [];
        if (GameData.Int(row, "_iRangeType") != SkillRelease.Area)
            return EventTarget(s, action.Request.TargetId) is { Dead: false, Role: not null } one && CanPlayerHit(s, one) ? [one] : [];
        float radius = (new SkillConfig(row).Range is { Length: > 0 } range ? range[0] : 300) / 100f;
        return [.. _world.PlayersIn(s.WorldScene).Where(p => p != s && p.Role is not null && !p.Dead && !p.SceneLoading
            && CanPlayerHit(s, p) && Distance(center, p.Position) <= radius)];
    }
}
