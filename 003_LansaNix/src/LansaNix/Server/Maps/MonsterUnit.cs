using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Maps;

public class MonsterUnit : WorldUnit
{
    /// <summary>Active walk segment, for server-side position projection
    /// so combat range checks track where the monster *is* instead of
    /// where it happened to be the last time something asked.</summary>
    public float FromX, FromY, FromZ, ToX, ToY, ToZ;
    public long StartMs, EndMs;
    public float SegmentSpeed;

    public required MonsterTemplate Template { get; set; }
    public required SpawnGroup Group { get; init; }
    public required SpawnPoint Home { get; init; }
    public long Hp { get; set; }
    public bool Dead { get; set; }
    /// <summary>Party override (MonsterParty.PartyCamp): a *second* camp,
    /// never <see cref="Template"/>.Camp and never a tag. -1 hits nothing,
    /// 2 keeps the player-AOE exclusion and is friendlies' selection set;
    /// invisible + 2 is the neutral AI shield (NormalInvisible).</summary>
    public int? CampOverride { get; set; }
    public long BornTimeMs { get; init; }

    /// <summary>Who killed it - null while alive, null for the environmental.</summary>
    public RewardSourceId? RewardSource { get; internal set; }
    /// <summary>The committed death settlement. Parties read their one deduped result here.</summary>
    internal RewardSettlement? RewardSettlement { get; set; }
    /// <summary>Closed magnitudes freeze before arbitration; the direct skip
    /// observer owns the final subtraction for the lethal blow's remainder.</summary>
    internal System.Threading.Tasks.Task? RewardCommit { get; set; }
    internal long RewardRecipient { get; set; }
    internal bool DeathDurable { get; set; }
    internal long StagedLethalDamage { get; set; }
    internal bool KillObserversStarted { get; set; }
    /// <summary>Chase/Tower slow (in basis
    /// points), refreshed by hits. Clientside this is SetDebuffMove - a
    /// property *effect*, which is why the server must serve the reduced
    /// speed or SetProp's authoritative 113 overrides it and every
    /// compensating broadcast snaps the entity back to full speed.</summary>
    public int SlowMovementBp { get; set; }
    public long SlowMovementExpireMs { get; set; }
    public int? BuffSpeedCm { get; set; }

    /// <summary>Effective speed: the buffed or template speed, capped by an
    /// active slow taken off <see cref="MonsterTemplate.SpeedCm"/>.</summary>
    public int SpeedCm(long nowMs)
    {
        // The slow scales the template speed, not the buff, and the smaller of the two wins.
        // Example: template 400, slow 2500 bp gives 400 * 7500 / 10000 = 300; a 500 buff still
        // moves at 300 until the slow expires.
        return System.Math.Min(BuffSpeedCm ?? Template.SpeedCm,
            SlowMovementExpireMs > nowMs
                ? (int)System.Math.Max(1L, Template.SpeedCm * (10000L - SlowMovementBp) / 10000L)
                : int.MaxValue);
    }

    // --- AI state, all touched only from the owning map's task ---
    public bool Moving { get; set; }
    public long NextRoamMs { get; set; }
    // ToTarget's cursor; Target, not the route, is the thing that lives
    // across a hit landing mid-walk.
    public GameSession? Target { get; set; }
    public TowerPetUnit? PetTarget { get; set; }
    public long NextSwingMs { get; set; }
    /// <summary>If it doesn't arrive by here, re-route from where it is -
    /// the client walks its own path and a player who outruns the blockers
    /// leaves this one straight-lining into the obstacle they already know.</summary>
    public long NextChaseMs { get; set; }
    public long NextPathMs { get; set; }
    public bool Returning { get; set; }
    /// <summary>HealMonster: this unit's own targets (summons and
    /// allegiance-flipped spawns) must survive leashing and border reset -
    /// ResetAllDamages is issued only at *real* occupancy edges.</summary>
    public bool KeepsDamage { get; set; }
    /// <summary>The fleet minion's staging profile, applied when the squad is
    /// re-derived after a fleet trace. Fleet units join as their own one-member
    /// squads, so the squad shape cannot carry the staging flags.</summary>
    public bool StaysOutOfBattle { get; set; }
    /// <summary>Server time of the last engagement. Voids the direct probe so
    /// the grid route is computed once, at the first swing. NOT wall time -
    /// tasks run before Task.Delay is granted that turn.</summary>
    public long LastCombatMs { get; set; }
    public BossSkillRuntime? BossSkills { get; set; }
    public long BusyUntilMs { get; set; }
    public long NextSpecialMs { get; set; }
    /// <summary>Defeated/Lost scoping (TowerClear.MvpOwned): while this
    /// epoch is alive only its bound MVPs special; when it dies every
    /// unit reborn into a later epoch does - one manifest, not a field
    /// per unit. Set at bind only.</summary>
    public bool SpecialsOwnedByMvp { get; set; }

    /// <summary>Escort state (EscortService.Start, serialized by
    /// EscortService.Clock) - goal, arrival verdict and the route
    /// cursor. Only escorts carry one; nothing else outlives Chase.</summary>
    public MonsterMarch? March { get; set; }

    /// <summary>Attackers whose damage stands even while this unit
    /// passes unhittable (SetIgnore untarget). Non-empty today only
    /// for BossSkillSummonMob's minions, which swing at their summoner.</summary>
    public System.Func<GameSession, bool>? Ignores { get; set; }
    /// <summary>Hurt/roaming status flag bits (SendSetStatus) - IsHurt()
    /// measured off a 1-quantized HP bar, so every RESTONE spawn showed
    /// braced between hits below 30% HP. The map now owns the flag.</summary>
    public long StatusBits { get; set; }

    /// <summary>What this unit does besides end up dead. Null means it
    /// does nothing of its own volition; it owns everything below this
    /// line and the base tick owns everything above it.</summary>
    public IMonsterBrain? Brain { get; init; }
    /// <summary>
    /// In basis points: 10000 is 1x.
    /// </summary>
    public int DamageRatio { get; init; } = 10000;
    /// <summary>
    /// The value is fixed when the unit is built, so each new MonsterUnit instance gets its own
    /// generation string.
    /// </summary>
    internal string SpawnGeneration { get; } = System.Guid.NewGuid().ToString("N");
    public List<GameSession> Hated { get; } = [];
    public Dictionary<int, long> BossSkillCds { get; } = [];

    /// <summary>The generation's inline proto-18 leaves - assigned once at
    /// bind (a custom-data change mints a new generation), reused per tick.</summary>
    public List<CustomData> CustomData { get; } = [];
    /// <summary>Race markings - an extra outer entity field the bind step
    /// wires per EntityRaceMarkTemplate, frozen with the generation.</summary>
    public Action<EntityBase>? EntityExtras { get; set; }

    public override void Tick(MapInstance map, GameTime time) => Brain?.Tick(this, map);

    /// <summary>CanBeSelected/BeSelected: a monster goes unselectable while
    /// it runs its own script (SetLifeTime / GetObj.hp = 0), or nothing
    /// around it has opened - the client defines it not visible until AOI.</summary>
    internal override bool Resting => Viewers.Count == 0 ? Brain?.Dormant(this) ?? true : false;

    /// <summary>Where the monster is right now, interpolated along its
    /// current walk segment - the same numbers <see cref="CurrentMovement"/>
    /// hands the client, so server checks agree with what's on screen.</summary>
    public void Advance(long nowMs)
    {
        if (!Moving) return;
        var span = EndMs - StartMs;
        // A zero or negative span puts the unit straight on the segment end instead of dividing by
        // zero. Clamping holds it between the endpoints before StartMs and after EndMs.
        var t = span <= 0 ? 1f : System.Math.Clamp((float)(nowMs - StartMs) / span, 0f, 1f);
        X = FromX + (ToX - FromX) * t;
        Y = FromY + (ToY - FromY) * t;
        Z = FromZ + (ToZ - FromZ) * t;
    }

    public MovementInfo CurrentMovement(long nowMs)
    {
        var info = new MovementInfo { Pos = Pos, Face = Face, ServerTime = nowMs };
        // Once EndMs has passed, no walk is sent and the frame carries only the position. Call
        // Advance first, or Pos can still be the segment start.
        if (Moving && EndMs > nowMs)
        {
            // Y, not Z: Z is forward and horizontal, Y is height - walking
            // "to Pos.Z" sent a ramp-climbing wanderer off the ramp.
            info.MoveType = MovementType.MoveTypeWalk;
            // The client gets the time left on the segment, not its full length, so a late frame
            // still arrives on schedule.
            info.MoveDuration = (int)(EndMs - nowMs);
            info.MovementWalk = new MovementWalk { Dir = Face, Speed = SegmentSpeed, Acc = 0, EndHeight = ToY };
        }
        return info;
    }

    public override EntityBase Entity()
    {
        // One clock for the whole frame - the spawn hand-off arrives as a
        // tiny segment, and a per-property utcnow left Speed and Pos
        // stamped a millisecond apart.
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var e = new EntityBase
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)Template.NpcId,
            EntityType = 1,
            EntityCamp = CampOverride ?? Template.Camp,
            ElementType = Template.Element,
            Name = "",
            Face = Face,
            State = Dead ? EntityState.Dead : EntityState.Alive,
            BornTimeMs = BornTimeMs,
            MovementInfo = CurrentMovement(now),
            NotifyType = EntityBase.Types.NotifyType.All,
        };
        // The HP slot reads 0 once dead, whatever Hp still holds. MaxSp fills both 102 and 2001.
        foreach (var (idx, value) in new[]
                 {
                     (101L, Template.MaxHp), (2000L, Dead ? 0 : Hp), (2002L, (long)Template.Level),
                     (113L, SpeedCm(now)), (102L, Template.MaxSp), (2001L, Template.MaxSp),
                 })
        {
            // Data and BaseData carry the same value, so these properties never show a buffed or
            // debuffed split.
            e.Property.Add(new AoIProperty { Idx = idx, Data = value, BaseData = value });
        }
        if (CustomData.Count > 0)
        {
            // The clone keeps the per-tick list shared by this generation from being changed
            // through the message.
            e.CustomDatas.Add(CustomData.Select(static c => c.Clone()));
        }
        // Runs last, so the extras can overwrite any field set above.
        EntityExtras?.Invoke(e);
        return e;
    }

    /// <summary>Life-state only, the server's answer to
    /// OnC2S_SetMonsterObjectHp (template Hp = 100): the client runs
    /// AOIEntitySceneMonster::SetDead the moment NotifyType carries State,
    /// independent of the property mirror - hp in this frame is ignored.
    /// EntityTemplateID and EntityCamp accompany it because the daemon
    /// downgrades a zero-template packet into a *query* - including every
    /// retry until it answers in full, so a death packet must be complete.</summary>
    public EntityBase StateChange()
    {
        return new EntityBase
        {
            Uuid = (ulong)Uid,
            NotifyType = EntityBase.Types.NotifyType.Base,
            State = Dead ? EntityState.Dead : EntityState.Alive,
            EntityTemplateID = (ulong)Template.NpcId,
            EntityCamp = CampOverride ?? Template.Camp,
            ElementType = Template.Element,
        };
    }
}
