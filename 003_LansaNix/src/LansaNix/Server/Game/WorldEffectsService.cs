/*
 * Keeps per-scene and per-monster effect state on the server and sends it to clients as protocol
 * notifications. Each public setter validates its input, returns false rather than throwing when
 * it rejects it, stores the state and then notifies either the unit's viewers or every player in
 * the scene. Scene state (movement latency and force fields) is sent again to a player after a
 * scene load or resync. Monster state is sent again when that monster enters a player's view, and
 * it is dropped when the unit leaves the world. GM commands parse their arguments, call the same
 * setters and throw ArgumentException on failure.
 */
using Microsoft.Extensions.Logging;
using Romsg;
using System.Globalization;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class WorldEffectsService
{
    /// <summary>
    /// Message ids passed to SendGameAsync; each setter and each replay sends one of these together
    /// with its matching notification type.
    /// </summary>
    public const uint Pendant = 31015, HitRules = 31023, ForceFields = 31025, Animation = 31026,
        BossShout = 31028, Camp = 31070, Enforce = 31075, BeEnforced = 31076,
        Turning = 31085, LocalFace = 31086, MovementConfig = 31091;
    private readonly World _world; private readonly GameData _data; private readonly GameLoop _loop;
    /// <summary>
    /// Force fields keyed by world scene, then by field Uuid; a scene's inner dictionary is removed
    /// once its last field goes, so ReplayAsync finds nothing for that scene.
    /// </summary>
    private readonly Dictionary<long, Dictionary<uint, ForceFieldInfo>> _fields = new();
    /// <summary>
    /// Latency per world scene, holding only values that passed the 0..2000 check; ReplayAsync
    /// sends it to players who arrive later.
    /// </summary>
    private readonly Dictionary<long, long> _latency = new();
    /// <summary>
    /// Replay state per monster, keyed by the unit instance; Effects creates entries on demand and
    /// RemovedAsync deletes them.
    /// </summary>
    private readonly Dictionary<MonsterUnit, UnitEffects> _units = new();
    public WorldEffectsService(World world, GameData data, SceneService scene,
        MonsterService monsters, GmCommands gm, GameLoop loop, ILogger<WorldEffectsService> log)
    {
        _world = world; _data = data; _loop = loop;
        // Both hooks run ReplayAsync, so a client that reloads or resyncs receives the latency and
        // active fields again.
        scene.AfterLoaded.Add(ReplayAsync); scene.Resync.Add(ReplayAsync);
        world.UnitEntered.Add(UnitEnteredAsync); world.UnitRemoved.Add(RemovedAsync);
        monsters.TargetChanged.Add(TargetChangedAsync);
        gm.Register("worldlatency", "<0..2000 ms>", SetLatencyCommandAsync);
        gm.Register("worldface", "<0..360 degrees>", FaceCommandAsync);
        gm.Register("bossshout", "<visible boss uid> <ChatConfig id>", BossShoutCommandAsync);
        gm.Register("forcefield", "<id> <radius> <direction> <speed> <seconds>", ForceFieldCommandAsync);
        gm.Register("removeforcefield", "<id>", RemoveForceFieldCommandAsync);
        log.LogInformation("World effect lifecycle registered");
    }
    private static bool Finite(float value) => float.IsFinite(value);
    private static bool FiniteVec(Vec3 value) => value is not null && Finite(value.X) && Finite(value.Y) && Finite(value.Z);
    private static bool ValidScene(GameSession s) => s.Role is not null && !s.SceneLoading;
    /// <summary>
    /// A unit counts as active only if it is alive and still in the world's unit list; every unit
    /// setter checks this first.
    /// </summary>
    private bool Active(MonsterUnit unit) => !unit.Dead && _world.AllUnits().Contains(unit);

    /// <summary>Scene-wide movement synchronization timing.</summary>
    public async Task<bool> SetMovementLatencyAsync(long worldScene, long milliseconds)
    {
        if (milliseconds is < 0 or > 2000) return false;
        _latency[worldScene] = milliseconds;
        var packet = new MovementConfigSyncNtf();
        packet.Params["movement_latency_ms"] = milliseconds;
        // Reaches only players in the scene at this moment; players who join later get the value
        // through ReplayAsync.
        foreach (var player in _world.PlayersIn(worldScene)) await player.SendGameAsync(MovementConfig, packet);
        return true;
    }
    private static bool Angle(float value) => Finite(value) && value is >= 0 and <= 360;
    /// <summary>Scene area-effect publication with a lifetime of at most 5 minutes.</summary>
    public async Task<bool> PutForceFieldAsync(long worldScene, ForceFieldInfo field, TimeSpan lifetime)
    {
        // Rejects zero ids and Remove-flagged infos (removal goes through RemoveForceFieldAsync).
        // A Direction field needs ForceDir in 0..360 and a Target field needs a finite target
        // position. Speed must be in (0, 100], the shape must pass ValidRange, and the lifetime
        // must be in (0, 5 min].
        if (field.Uuid == 0 || field.Remove || field.CustomField is not { } custom ||
            custom.FieldType is not (ForceFieldType.Target or ForceFieldType.Direction) ||
            custom.FieldType == ForceFieldType.Direction && !Angle(custom.ForceDir) ||
            custom.FieldType == ForceFieldType.Target && !FiniteVec(custom.ForceTargetPos) ||
            !Finite(custom.ForceSpeed) || custom.ForceSpeed <= 0 || custom.ForceSpeed > 100 ||
            custom.ForceRangeInfo is not { } range || !ValidRange(range) ||
            lifetime <= TimeSpan.Zero || lifetime > TimeSpan.FromMinutes(5)) return false;
        if (!_fields.TryGetValue(worldScene, out var fields))
            _fields[worldScene] = fields = new();
        // A duplicate id in the same scene is refused, not replaced, so the existing field and its
        // removal timer stay as they are.
        if (fields.ContainsKey(field.Uuid)) return false;
        // The stored and broadcast object is a protobuf Clone, so later changes to the caller's
        // field do not alter what is kept or replayed.
        var copy = field.Clone(); fields.Add(copy.Uuid, copy);
        await BroadcastSceneAsync(worldScene, ForceFields, new ForceFieldNotify { ForceFields = { copy } });
        // The timer passes the stored instance. If that id was removed by hand and added again,
        // the old timer fails the reference check in RemoveForceFieldAsync and leaves the new
        // field in place.
        _loop.ScheduleLegacy(lifetime, () => RemoveForceFieldAsync(worldScene, copy.Uuid, copy), nameof(PutForceFieldAsync));
        return true;
    }
    /// <summary>
    /// Allowed bounds: circle radius (0, 100]; rectangle length and height (0, 200] with angle
    /// 0..360; sector span (0, 360] and radius (0, 100]. Any other range type is rejected.
    /// </summary>
    private static bool ValidRange(ShapeRange range) => range.Type switch
    {
        RangeType.Circle => range.CircleRange is { } c && FiniteVec(c.Center) && Finite(c.Radius) && c.Radius is > 0 and <= 100,
        RangeType.Rect => range.RectRange is { } r && FiniteVec(r.Center) && Angle(r.Angle) && Finite(r.Length) && Finite(r.Height) && r.Length is > 0 and <= 200 && r.Height is > 0 and <= 200,
        RangeType.CircularSector => range.SectorRange is { } s && FiniteVec(s.Center) && Angle(s.Face) && Finite(s.Section) && s.Section is > 0 and <= 360 && Finite(s.Radius) && s.Radius is > 0 and <= 100,
        _ => false
    };
    public Task<bool> RemoveForceFieldAsync(long worldScene, uint id) => RemoveForceFieldAsync(worldScene, id, null);
    private async Task<bool> RemoveForceFieldAsync(long worldScene, uint id, ForceFieldInfo? expected)
    {
        // A null expected value, which is the public path, removes whatever field holds the id; a
        // non-null value removes only that exact instance.
        if (!_fields.TryGetValue(worldScene, out var fields) || !fields.TryGetValue(id, out var current) ||
            expected is not null && !ReferenceEquals(expected, current)) return false;
        fields.Remove(id);
        if (fields.Count == 0) _fields.Remove(worldScene);
        // Clients are told of a removal by an info carrying only the Uuid with Remove set to true.
        await BroadcastSceneAsync(worldScene, ForceFields,
            new ForceFieldNotify { ForceFields = { new ForceFieldInfo { Uuid = id, Remove = true } } });
        return true;
    }
    /// <summary>Boss speech through ChatConfig content.</summary>
    public async Task<bool> ShoutAsync(MonsterUnit boss, int chatId)
    {
        // Requires an active unit, an existing ChatConfig row and an NPCConfig row whose
        // _iNPCSubType is 3, 4 or 6.
        if (!Active(boss) || _data.Row("ChatConfig", chatId) is not { } chat ||
            _data.Row("NPCConfig", boss.Template.NpcId) is not { } npc ||
            GameData.Int(npc, "_iNPCSubType") is not (3 or 4 or 6)) return false;
        var content = _data.TextOf(chat, "_iContent");
        // Blank text is refused, as is text containing any of the sequences "${", "@{" or "^{".
        if (string.IsNullOrWhiteSpace(content) || content.Contains("${", StringComparison.Ordinal) ||
            content.Contains("@{", StringComparison.Ordinal) || content.Contains("^{", StringComparison.Ordinal)) return false;
        // Only the NPC id and chat id are sent, and only to the boss's viewers.
        await _world.ToUnitViewersAsync(boss, BossShout,
            new SceneBossShoutNotify { MonsterId = boss.Template.NpcId, ShoutId = chatId });
        return true;
    }
    /// <summary>Normal turn and target-facing entry point.</summary>
    public async Task<bool> TurnAsync(MonsterUnit unit, float face, float degreesPerSecond = 0, int durationMs = 0)
    {
        // Speed and duration default to 0; durationMs must lie in 0..30000 and the speed must be
        // finite and non-negative.
        if (!Active(unit) || !Angle(face) || !Finite(degreesPerSecond) || degreesPerSecond < 0 ||
            durationMs is < 0 or > 30000) return false;
        // The face is stored on the unit before the broadcast, so anything that reads it later
        // gets the new value.
        unit.Face = face;
        await _world.ToUnitViewersAsync(unit, Turning, new ContinueTurningChangeNtf
        {
            Uid = unit.Uid,
            TurningInfo = new ContinueTurningInfo
            {
                Face = face, ServerTime = MonsterService.NowMs,
                AngleSpeed = degreesPerSecond, TurnDuration = durationMs
            }
        });
        return true;
    }
    private Task TargetChangedAsync(MonsterUnit monster, GameSession? previous, GameSession? target)
    {
        // No turn happens when the target is cleared, when the monster is moving, or when the
        // target is in a different scene.
        if (target is null || monster.Moving || target.WorldScene != monster.WorldScene)
            return Task.CompletedTask;
        // The facing comes from the X/Z positions only and is applied as an instant turn, with
        // speed 0 and duration 0.
        return TurnAsync(monster, MonsterService.Angle(monster.X, monster.Z,
            target.Position.X, target.Position.Z));
    }
    /// <summary>Authoritative player facing correction.</summary>
    public async Task<bool> SetLocalFaceAsync(GameSession player, float face)
    {
        // ValidScene requires a role and a scene that is not loading.
        if (!ValidScene(player) || !Angle(face)) return false;
        player.Face = face;
        // The player is corrected directly first; then World.TurnAsync passes the facing on
        // through the world.
        await player.SendGameAsync(LocalFace, new LocalPlayerFaceChangeNtf { Face = face });
        await _world.TurnAsync(player, face);
        return true;
    }
    /// <summary>Temporary unit positioning/velocity substitution.</summary>
    public async Task<bool> SetEnforceAsync(MonsterUnit unit, EntityEnforceInfo info)
    {
        // Rejects a negative EnforceType, a non-finite or negative speed, a non-finite direction
        // and any non-finite or negative Size component.
        if (!Active(unit) || info.EnforceType < 0 || !Finite(info.EnforceSpeed) ||
            info.EnforceSpeed < 0 || !Finite(info.EnforceDir) ||
            info.Size.Any(v => !Finite(v) || v < 0))
            return false;
        // A clone is stored for replay, while the caller's instance is the one broadcast.
        Effects(unit).EnforceInfo = info.Clone();
        await _world.ToUnitViewersAsync(unit, Enforce, new EntityEnforceChange { Uuid = unit.Uid, EnforceInfo = info });
        return true;
    }
    /// <summary>Units in the same scene that enforce this unit.</summary>
    public async Task<bool> SetBeEnforcedAsync(MonsterUnit unit, IReadOnlyCollection<long> sourceUids)
    {
        // Allows at most 32 sources, each a positive uid of a unit in the same scene. Every id
        // requires a scan of all units, so the cost grows with ids times units.
        if (!Active(unit) || sourceUids.Count > 32 || sourceUids.Any(id => id <= 0 ||
            !_world.AllUnits().Any(other => other.Uid == id && other.WorldScene == unit.WorldScene)))
            return false;
        // The array snapshot keeps the replayed list fixed even if the caller's collection changes
        // later.
        Effects(unit).BeEnforcedUids = sourceUids.ToArray();
        await _world.ToUnitViewersAsync(unit, BeEnforced, new EntityBeEnforcedChange
        { Uuid = unit.Uid, BeEnforcedUids = { sourceUids } });
        return true;
    }
    /// <summary>Configured pendant state.</summary>
    public async Task<bool> SetPendantsAsync(MonsterUnit unit, IReadOnlyDictionary<int, PendantData> pendants)
    {
        // Allows at most 16 entries. Each key needs a PendantConfig row, the value's PendantId
        // must equal its key, and Piles must be non-negative.
        if (!Active(unit) || pendants.Count > 16 || pendants.Any(p =>
            _data.Row("PendantConfig", p.Key) is null || p.Value.PendantId != p.Key || p.Value.Piles < 0)) return false;
        Effects(unit).Pendants = pendants.ToDictionary(p => p.Key, p => p.Value.Clone());
        var packet = new PendantUpdate { EntityID = unit.Uid };
        foreach (var (entry, value) in pendants) packet.PendantInfo[entry] = value;
        await _world.ToUnitViewersAsync(unit, Pendant, packet);
        return true;
    }
    /// <summary>Bounded hit-reaction rules.</summary>
    public async Task<bool> SetHitRulesAsync(MonsterUnit unit, IReadOnlyCollection<int> rules)
    {
        // Allows at most 32 rule ids, all non-negative.
        if (!Active(unit) || rules.Count > 32 || rules.Any(id => id < 0)) return false;
        Effects(unit).HitDecorateRules = rules.ToArray();
        await _world.ToUnitViewersAsync(unit, HitRules, new HitDecorateRulesNotify
        {
            EntityId = unit.Uid,
            HitDecorateRules = { rules }
        });
        return true;
    }
    /// <summary>Animation overrides by slot.</summary>
    public async Task<bool> SetAnimationOverridesAsync(MonsterUnit unit, IReadOnlyDictionary<int, int> overrides)
    {
        // Allows at most 64 slots, with non-negative keys and values.
        if (!Active(unit) || overrides.Count > 64 || overrides.Any(p => p.Key < 0 || p.Value < 0)) return false;
        Effects(unit).Animations = overrides.ToDictionary(p => p.Key, p => p.Value);
        var packet = new UpdateEntityAnimation { EntityID = unit.Uid };
        foreach (var (slot, name) in overrides) packet.AnimationInfo[slot] = name;
        await _world.ToUnitViewersAsync(unit, Animation, packet);
        return true;
    }
    /// <summary>Positive faction assignment.</summary>
    public async Task<bool> SetCampAsync(MonsterUnit unit, int camp)
    {
        if (!Active(unit) || camp <= 0) return false;
        // The camp is written onto the unit itself rather than into UnitEffects, so
        // UnitEnteredAsync does not replay it.
        unit.CampOverride = camp;
        await _world.ToUnitViewersAsync(unit, Camp, new EntityChangeCampNotify { EntityId = unit.Uid, Camp = camp });
        return true;
    }
    /// <summary>
    /// Creates an empty entry on first use, so a unit only gets state once one of the setters has
    /// succeeded for it.
    /// </summary>
    private UnitEffects Effects(MonsterUnit unit)
        => _units.TryGetValue(unit, out var value) ? value : _units[unit] = new();
    private Task RemovedAsync(WorldUnit unit)
    {
        // Only monsters have entries, so other unit types need no clean-up.
        if (unit is MonsterUnit monster) _units.Remove(monster);
        return Task.CompletedTask;
    }
    private async Task ReplayAsync(GameSession player)
    {
        if (_latency.TryGetValue(player.WorldScene, out var milliseconds))
        {
            var packet = new MovementConfigSyncNtf();
            packet.Params["movement_latency_ms"] = milliseconds;
            await player.SendGameAsync(MovementConfig, packet);
        }
        // All fields of the scene go out together in a single notification.
        if (_fields.TryGetValue(player.WorldScene, out var fields) && fields.Count > 0)
        { var packet = new ForceFieldNotify(); packet.ForceFields.Add(fields.Values);
            await player.SendGameAsync(ForceFields, packet); }
    }
    private async Task UnitEnteredAsync(GameSession player, WorldUnit entered)
    {
        // Replays only for a monster the player can actually see that has stored effect state.
        if (entered is not MonsterUnit unit || !player.VisibleUnits.Contains(unit) ||
            !_units.TryGetValue(unit, out var state)) return;
        // Each piece of state is sent only if it was set; for example, a unit that only has
        // pendants produces a single Pendant message.
        if (state.EnforceInfo is not null)
            await player.SendGameAsync(Enforce, new EntityEnforceChange { Uuid = unit.Uid, EnforceInfo = state.EnforceInfo });
        if (state.BeEnforcedUids is not null)
            await player.SendGameAsync(BeEnforced, new EntityBeEnforcedChange { Uuid = unit.Uid, BeEnforcedUids = { state.BeEnforcedUids } });
        if (state.Pendants is not null)
        { var packet = new PendantUpdate { EntityID = unit.Uid }; packet.PendantInfo.Add(state.Pendants);
            await player.SendGameAsync(Pendant, packet); }
        if (state.HitDecorateRules is not null)
            await player.SendGameAsync(HitRules, new HitDecorateRulesNotify { EntityId = unit.Uid, HitDecorateRules = { state.HitDecorateRules } });
        if (state.Animations is not null)
        { var packet = new UpdateEntityAnimation { EntityID = unit.Uid }; packet.AnimationInfo.Add(state.Animations);
            await player.SendGameAsync(Animation, packet); }
    }
    private async Task BroadcastSceneAsync(long worldScene, uint msg, Google.Protobuf.IMessage payload)
    {
        foreach (var player in _world.PlayersIn(worldScene)) await player.SendGameAsync(msg, payload);
    }
    /// <summary>
    /// These parsers use the invariant culture, so "1.5" reads the same on every server locale;
    /// malformed or out-of-range text throws from Parse.
    /// </summary>
    private static int I(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    private static uint U(string s) => uint.Parse(s, CultureInfo.InvariantCulture);
    private static long L(string s) => long.Parse(s, CultureInfo.InvariantCulture);
    private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    private async Task SetLatencyCommandAsync(GameSession s, string[] args)
    {
        // A latency outside 0..2000 makes the setter return false, and that turns into
        // ArgumentException here.
        if (!ValidScene(s) || args.Length != 1 || !await SetMovementLatencyAsync(s.WorldScene, L(args[0]))) throw new ArgumentException("latency");
        await GmCommands.ReplyAsync(s, "Movement latency updated for this scene.");
    }
    private async Task FaceCommandAsync(GameSession s, string[] args)
    {
        if (args.Length != 1 || !await SetLocalFaceAsync(s, F(args[0]))) throw new ArgumentException("face");
        await GmCommands.ReplyAsync(s, "Facing updated.");
    }
    private async Task BossShoutCommandAsync(GameSession s, string[] args)
    {
        if (!ValidScene(s) || args.Length != 2)
            throw new ArgumentException("boss shout");
        // The uid must belong to a monster in the GM's scene that the GM can currently see;
        // args[0] is parsed again for each unit checked.
        var boss = _world.AllUnits().OfType<MonsterUnit>().FirstOrDefault(m =>
            m.Uid == L(args[0]) && m.WorldScene == s.WorldScene && m.Viewers.Contains(s));
        if (boss is null || !await ShoutAsync(boss, I(args[1]))) throw new ArgumentException("visible boss or ChatConfig id");
        await GmCommands.ReplyAsync(s, "Boss shout sent.");
    }
    private async Task ForceFieldCommandAsync(GameSession s, string[] args)
    {
        if (!ValidScene(s) || args.Length != 5) throw new ArgumentException("force field");
        var id = U(args[0]); var radius = F(args[1]); var direction = F(args[2]);
        var speed = F(args[3]); var seconds = I(args[4]);
        // Only direction and lifetime (1..300 seconds) are checked here; radius and speed are
        // checked by PutForceFieldAsync.
        if (!Angle(direction) || seconds is < 1 or > 300) throw new ArgumentException("direction or lifetime");
        // Example: "forcefield 7 10 90 5 60" creates field 7 as a Direction field with dir 90 and
        // speed 5, shaped as a circle of radius 10 at the GM's position, which expires after 60
        // seconds.
        var field = new ForceFieldInfo { Uuid = id, CustomField = new CustomForceField
        {
            FieldType = ForceFieldType.Direction, ForceDir = direction, ForceSpeed = speed,
            ForceRangeInfo = new ShapeRange { Type = RangeType.Circle,
                CircleRange = new CircleShape { Center = s.Position.Clone(), Radius = radius } }
        } };
        if (!await PutForceFieldAsync(s.WorldScene, field, TimeSpan.FromSeconds(seconds)))
            throw new ArgumentException("field shape or duplicate id");
        await GmCommands.ReplyAsync(s, "Force field active.");
    }
    private async Task RemoveForceFieldCommandAsync(GameSession s, string[] args)
    {
        if (!ValidScene(s) || args.Length != 1 || !await RemoveForceFieldAsync(s.WorldScene, U(args[0])))
            throw new ArgumentException("field id");
        await GmCommands.ReplyAsync(s, "Force field removed.");
    }
    /// <summary>
    /// A null member means that effect was never set for the unit, and UnitEffectsAsync skips it
    /// during replay.
    /// </summary>
    private sealed class UnitEffects
    {
        public EntityEnforceInfo? EnforceInfo;
        public long[]? BeEnforcedUids;
        public Dictionary<int, PendantData>? Pendants;
        public int[]? HitDecorateRules;
        public Dictionary<int, int>? Animations;
    }
}
