using System.Collections.Immutable;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
namespace LansaNix.Server.Game;
public sealed class ActiveSkillCast
{
    public required long Id { get; init; }
    public required long OwnerId { get; init; }
    /// <summary>
    /// The skill object acting for the cast is the source when there is one; otherwise it is the
    /// owning player.
    /// </summary>
    public long SourceId => Operator?.Uid ?? OwnerId;
    public required long WorldScene { get; init; }
    public System.Collections.Generic.HashSet<long> StatusLanded { get; set; }
    public long SceneGeneration { get; init; }
    public LansaNix.Server.Game.Ownership.AttachmentLease Attachment { get; init; }
    public required Romsg.CastSkillReq Request { get; init; }
    public required JsonElement Row { get; init; }
    public required Romsg.Vec3 Origin { get; set; }
    public bool StartedWalking { get; set; }
    public System.DateTime WalkFromUtc { get; init; }
    public required long StartMs { get; init; }
    public required int ChantMs { get; init; }
    public required int ActionMs { get; init; }
    public bool Cancelled { get; set; }
    public bool Resolved { get; set; }
    public SkillObject? Operator { get; init; }
    internal Func<bool> SourceEligible { get; init; }
    internal System.Collections.Generic.HashSet<int> RefusedRequests { get; } = new();
    /// <summary>
    /// Starts empty rather than null, so it can be enumerated before any player has been struck.
    /// </summary>
    internal LansaNix.Server.Game.GameSession[] PlayersStruck { get; set; } = Array.Empty<LansaNix.Server.Game.GameSession>();
    internal System.Collections.Generic.Dictionary<long, long> GuardianDamage { get; init; }
    internal System.Threading.SemaphoreSlim GuardianGate { get; init; }
    internal System.Collections.Generic.HashSet<int> GuardianOnce { get; init; }
}
public sealed class AttackLoop
{
    public required MonsterUnit Target { get; init; }
    public required int SkillId { get; set; }
    public long NextSwingMs { get; set; }
    public long OutOfReachSinceMs { get; set; }
    public float StartX { get; set; }
    public float StartZ { get; set; }
    public bool StartedWalking { get; set; }
    public long StartMs { get; init; }
    public float ArrivalSpeed { get; init; }
    public System.DateTime WalkFromUtc { get; init; }
}
// One world-resident entity spawned by a skill (§74) — the "special object" a
// spawn skill puts on the map (bowl, storm cloud, portal, fireball…), modelled
// on the server's SkillObject. It is a real world actor: AddUnitAsync put it in
// Session.Unit/MonsterUnits, so PlayerService.Pulse physics-steps it over the
// cell map and pushes it to exactly its neighbours — the server never decides
// where an object is delivered (design B/D).
public sealed class SkillObject : WorldUnit
{
    public required GameSession OwnerSession { get; init; }
    public required long OwnerId { get; init; }          // owning player's entity id
    public required int NpcId { get; init; }             // EntityTemplateID — which MonsterTemplate profile the client draws
    public required int EntityType { get; init; }        // 4 EntityType_Monster — pure NPC, never ANPC
    public required ActiveSkillCast Cast { get; init; }
    public required long ExpiresMs { get; init; }        // lifetime end
    public long NextTickMs { get; set; }                 // next per-interval hit (0 = none due yet)
    public int IntervalMs { get; init; }                 // ≤0 → only when a trigger fires
    public float Radius { get; init; }                   // hit / trigger radius
    public bool Trap { get; init; }                      // arms rather than hits (level_skill_create_trap)
    public bool Busy { get; set; }                       // a hit / chain is underway
    public bool Removing { get; set; }                   // expiry already claimed its destruction
    public int Charges { get; set; }                     // hits/interactions left; 0 → destroyed
    public int ProtectionDistanceType { get; init; }     // Call advances only if the caster remains in this range
    // Money Cat — "level_skill_money_on" (§74c). The cat is delivered in place and
    // waves its wallet until enough nearby players have collected; the 9001 buff
    // is EQUIPPED onto each of those players as it lands (its own expireTime),
    // rather than granted in one batch when the count is hit. WavesLeft counts
    // those remaining collections (-1 = not the cat skill); the wave and
    // collection loops stop once it reaches zero.
    public int WavesLeft { get; set; } = -1;
    // Money Horse — "level_skill_money_horse" (§74c). Same present-don't-deliver shape
    // as the cat, but the 9001 buff is routed to the caster only, and instead of a
    // count the horse stays until TouchesLeft pokes have landed; on the last it bursts
    // into falling coins. -1 = not the horse skill.
    public int TouchesLeft { get; set; } = -1;
    // Skills this object can answer by id — its own special skill and, when the
    // caster places more than one, those too. Several active objects of one owner
    // never collapse into one cast.
    public System.Collections.Generic.HashSet<int> Skills { get; } = new();
    /// <summary>
    /// The owner is written both as Owner and as AiMasterEntityId, and BornTimeMs comes from the
    /// spawning cast's start.
    /// </summary>
    public override Romsg.EntityBase Entity() => new()
    {
        Uuid = (ulong)Uid, EntityTemplateID = (ulong)NpcId, EntityType = EntityType,
        Owner = OwnerId, AiMasterEntityId = (ulong)OwnerId,           // server fixup :1634-:1636 puts the owner here as well
        EntityCamp = 1, State = Romsg.EntityState.Alive, BornTimeMs = Cast.StartMs,
        Face = Face, MovementInfo = new() { Pos = Pos, Face = Face, ServerTime = MonsterService.NowMs },
        NotifyType = Romsg.EntityBase.Types.NotifyType.All,
    };
}
// Two distinct causes and a third state (§ settlement marker decision moves the
// reward into one local SQLite unit and makes local failure harmless): a faulted
// unit rolled back cleanly (the atomic boundary was reached, so the one retry is safe);
// a unit of unknown outcome (the outer OperationCanceledException or a one-
// minute cap fired after the unit may have committed, so reclaiming the
// lease and retrying could happen-twice — the monster is simply not struck).
internal sealed class EventSettlementRolledBackException(string message, Exception inner)
    : Exception(message, inner);
internal sealed class EventSettlementOutcomeUnknownException(string message, Exception inner)
    : Exception(message, inner);
public sealed partial class CombatService : IGameTicker
{
    internal enum DisplaceKind
    {
        CasterForward,
        CasterBack,
        CasterToTarget,
        CasterToPoint,
        TargetPush,
        TargetPull,
        CenterPush,
        CenterPull,
    }
    private enum TextShape
    {
        // "R" — a ring both the caster and every victim stand inside.
        AroundTarget,
        // "L" — the caster down to the committed target point.
        LineToTarget,
        // "" — extends forward from the caster.
        FrontRectangle,
    }
    private enum GuardianWindowKind
    {
        ExtraHit, HealOnHit, HealLowHp, BuffEnemy, BuffSelf, ControlledBonus, DefenceOnHit, CurseOnKill, Stealth,
    }
    private delegate GuardianWindow GuardianWindowOpener(GuardianWindowKind kind, double seconds, Action<GuardianWindow> configure);
    /// <summary>
    /// Windows open before the per-script effects; a script name not listed here gets only those
    /// windows.
    /// </summary>
    private async Task GuardianActiveAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast action)
    {
        GuardianPrimaryWindows(source, pet, action);
        var desc = Numbers(pet.Active, "_kDescData");
        switch (GuardianPetRules.Script(pet.Effect))
        {
            case "ShengGuangJiangLin":
                // The seventh description value sets how many one-second ticks run; each tick
                // re-reads the current target, so a later tick can hit a different monster or none
                // at all.
                if (desc.Length >= 7)
                    for (int second = 1; second <= desc[6]; second++)
                        ScheduleRuntime(action.WorldScene, TimeSpan.FromSeconds(second), async () =>
                        {
                            var target = source.CurrentTarget;
                            // A tick is skipped when the target has died or dropped to zero Hp, or
                            // when the cast holds no attachment lease to pass to the area hit.
                            if (target is { Dead: false, Hp: > 0 } && action.Attachment is not null)
                                await AreaSkillHitAsync(source, action, 0, 0, target.X, target.Y, target.Z, action.Attachment);
                        });
                break;
            case "moqihuanrao":
                if (desc.Length >= 7 && GuardianLinkedAuxiliary(pet.Active, pet.Star, "emodiyu") is { } aura)
                {
                    ScheduleGuardianAura(source, pet, action, aura, desc[6], desc[1]);
                }
                break;
            case "shengguanglingyu":
                if (desc.Length >= 6 && GuardianLinkedAuxiliary(pet.Active, pet.Star, "shengguangjianglin2") is { } shield)
                {
                    // The first value is the interval and the sixth the total span, so 1 and 5
                    // give hits at 1, 2, 3, 4 and 5 seconds; the desc[0] > 0 test stops a zero or
                    // negative interval from looping forever.
                    for (double delay = desc[0]; desc[0] > 0 && delay <= desc[5]; delay += desc[0])
                        ScheduleRuntime(action.WorldScene, TimeSpan.FromSeconds(delay), () => AreaDamageAsync(source, action, shield.GetProperty("_kLogicData"), pet.Star));
                }
                break;
            case "GuoShuGui_HuZhu" when desc.Length >= 7:
                // The opening heal scales with how many entries GuardianDamage holds: 7 entries
                // with desc[5] = 3 and desc[6] = 50 heal floor(7 / 3) * 50 = 100. Math.Max keeps a
                // zero divisor at 1.
                await GuardianHealAsync(source, source, pet.EffectId, action.Id,
                    (long)(Math.Floor((action.GuardianDamage?.Count ?? 0) / Math.Max(1, desc[5])) * desc[6]), () => action.OwnerId == source.CharacterId);
                // After the opening heal, a flat desc[6] heal lands once a second for desc[1]
                // seconds; each one checks again that the cast still belongs to this character.
                for (int second = 1; second <= desc[1]; second++)
                    ScheduleRuntime(action.WorldScene, TimeSpan.FromSeconds(second), () =>
                        GuardianHealAsync(source, source, pet.EffectId, action.Id, (long)desc[6], () => action.OwnerId == source.CharacterId));
                break;
        }
    }
    /// <summary>
    /// Applies the guardian core to a monster or player it has just hit; it stops early when the
    /// core is absent, has fewer than three description values, or the target is dead or not found.
    /// </summary>
    private async Task GuardianWanderCoreAsync(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast action, long targetId, long beforeHp, long maxHp)
    {
        if (pet.Core is not JsonElement core) return;
        var desc = GuardianPetRules.DescriptionLiterals(core);
        if (desc.Length < 3) return;
        MonsterUnit? target = FindMonster(source.WorldScene, targetId);
        GameSession? playerTarget = EventTarget(source, targetId);
        if (target is { Dead: true } || target?.Hp <= 0 || (target is null && playerTarget is null)) return;
        // The threshold is a percentage of max Hp: with desc[0] = 60 and maxHp 1000, only a
        // beforeHp above 600 counts as above.
        bool above = beforeHp > maxHp * desc[0] / 100.0;
        if (above)
        {
            // The buff power is given in thousandths, so desc[1] = 2.5 becomes 2500.
            var attacker = JsonSerializer.SerializeToElement(new[] { 901601, 10_000, (int)(desc[1] * 1000) });
            if (RollHostileBuff(attacker, source, null, playerTarget, target, out var owner, out var power))
            {
                if (target is not null) await _buffs.AddGuardianAsync(target, owner, power, action.OwnerId);
                else if (playerTarget is not null) await _buffs.AddGuardianAsync(playerTarget, owner, power, action.OwnerId, 0, false);
            }
        }
        // Everything below needs the source to still be on the map where the cast began; the
        // above-threshold buff has already been rolled by this point.
        if (!CurrentCastMap(source, action)) return;
        bool llorente = target is null
            ? playerTarget is not null && playerTarget.Buffs.Any(b => b.ExpireMs > Now && b.ConfigId / 100 == 9016)
            : _buffs.UnitHasGroup(target, 9016);
        // A target above the threshold that already carries a 9016-group buff gets no burn.
        if (above && llorente) return;
        if (GuardianAuxiliary(pet, "Pet_Wanderman_23176") is not { } spell ||
            _data.Row("BuffConfig", (int)Numbers(spell, "_kLogicData").FirstOrDefault()) is not { } applied)
            return;
        int burn = (int)Numbers(applied, "_kLogicData").ElementAtOrDefault(1);
        // A burn row that changes the current shield or heal bonus is refused rather than applied
        // as a burn.
        if (_data.Row("BuffConfig", burn) is not { } burnRow ||
            GameData.Pairs(burnRow, "_kChangeAttri").Any(p => p.Item1 == (long)WdAttr.CurShield || p.Item1 == (long)WdAttr.HealAdd))
            return;
        int burnPower = (int)(GuardianPetRules.CoreDescription(pet, 2) * 1000);
        if (target is not null) await _buffs.AddGuardianAsync(target, burn, burnPower, action.OwnerId);
        else if (playerTarget is not null) await _buffs.AddGuardianAsync(playerTarget, burn, burnPower, action.OwnerId, 0, false);
    }
    /// <summary>
    /// Puts a boss skill's temporary field on the map at the given point and schedules its removal
    /// after the field's lifetime.
    /// </summary>
    private async Task SpawnMvpGroundAsync(MonsterUnit boss, BossSkillRuntime rt, BossSkill skill, Romsg.Vec3 at)
    {
        long now = Now;
        var ground = new MvpFieldUnit
        {
            Uid = GroundUidBase | ++_groundSerial,
            SceneEntry = boss.SceneEntry,
            InstanceId = boss.InstanceId,
            RuntimeMap = boss.RuntimeMap,
            NpcId = skill.GroundNpc,
            EntityType = 4,
            Boss = boss,
            BornMs = now,
            EndMs = now + skill.GroundLifeMs,
            X = at.X,
            Y = at.Y,
            Z = at.Z,
            Face = boss.Face,
        };
        // The ground joins the boss runtime before it enters the world, so the runtime already
        // tracks a field that becomes visible.
        rt.Grounds.Add(ground);
        await _world.AddUnitAsync(ground);
        // Removal is timed off GroundLifeMs, the same value that sets EndMs, so the field leaves
        // the world when its end time comes.
        ScheduleRuntime(boss.WorldScene, TimeSpan.FromMilliseconds(skill.GroundLifeMs),
            () => GroundEndsAsync(boss, rt, ground, skill));
    }
}
