/*
 * Runs the boss-skill side of server combat: hooking the cast, end and chant-time handlers into
 * the monster service, flashing ground warnings ahead of a hit, choosing and damaging victims at
 * each hit moment, shape tests for round, fan and rect areas, knockback, charges, timed summons,
 * show-only casts and final cleanup. A boss's BossSkillRuntime is the state these methods share,
 * and its CastSerial tells whether a cast is still the current one. Scheduled warnings and the hit
 * path recheck BossCastCurrent, so they go quiet once the boss dies, leaves the map, is
 * interrupted or starts another cast. Cast timelines take their session ids from the shared
 * _sessionIds counter.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// Server-driven combat from the configured monster table: aggro scan,
/// engage/strafe/chase, weapon swing windows (with the WEAPON_TYPE reach), per-monster attack cadence,
/// damage (each swing's server-rolled damage rides its own SKILL_HIT_BC, already scaled for whichever
/// monster — and, for the few multi-target skills, multiple co-aggroed monsters — actually struck it),
/// monster buffs and returning home. Per-target accuracy/crit/evade/damage rolls run on the server and
/// ride SkillHitNotify.DamageBasic, already scaled for what was actually struck. A swing can be
/// single-target (the common case — the target's own defense/res, richer hit-effect visuals) or
/// SELECT_MULTIPLE (`_iMaxNum` > 1): every distinct qualifying enemy in the swing's cone/arc is struck
/// with its own independent roll, capped at `_iMaxNum`.
/// </summary>
public sealed partial class CombatService : IGameTicker
{
    const float ChargeStopShort = 1.5f; // so the monster stops where the char lands, not on top of it
    const long GroundUidBase = 0x00C00000_00000000L; // server-side pseudo-uids for ground NPCs
    long _groundSerial;

    public const uint SkillMove = 31112; // SkillMove_BC — the move a charge actually plays
    public const uint TrapDamage = 31128; // SkillTrapDamage_BC
    const string WargHuntScript = "WolvesShadow";
    const int WargHuntDashDesc = 4;

    internal const int SwingJitterMs = 150; // Combat_Swing_Jitter_Value
    internal const double MaxWalkSlackSeconds = 5d; // past a journey's walk-time ceiling: drift snaps home
    internal const float LegJitter = 1f; // Combat_LegList_Jitter_Value
    const int PhenGroup = 20240; // WolfCounterMasterDebuff
    const int EmpoweredWargStrikeBuff = 1333101; // 1333101 Empowered Warg Strike
    const int BladeMeter = 540002; // Status_AttributeScore_AddBuff_540002 — "Blade" per-swing meter
    const int DarkIllusionMarkGroup = 15301; // ShadowBlowTempBuffGrow
    const int CrossRipperGroup = 15302; // ShadowBlowSplitBuffGrow
    const int FirepowerPilesGroup = 16313; // ArmisTempBuffGrow_GD
    const int FirepowerGroup = 16317; // ArmisTempUseGrow_GD
    const int FirepowerBuff = 1631701;
    const int CannonEnhanceBuff = 1632001;
    const int FirepowerAttacks = 3;
    const int EnergyReleaseShield = 1635101; // ElementCritdamage_Shunying
    const int EnergyReleaseRow = 1635201;
    const int ControlImmunity = 903201; // Control_Immunity — LegInterruptImmune + BodyInterruptImmune + PowerInterruptImmune
    const int JointBeatGroup = 11221; // WakKiAtkBuffGrow_GD
    const int ShatteredPartGroups = 11222; // WakKiAtkBuffControlSkill_GD_S9
    const int JetAccelerationBuff = 1634901; // AirGlider_366
    const int UltraBashGroup = 11631;
    const double CompanionHitShare = 0.4; // CombatActor.Interact — companion damage is scaled at the point of application

    const int DefaultHitEffect = 1000002; // DefaultHitEffect_GD — eff_skill/base/skill_base_skillinject.ini
    const long CompanionDpsWindowMs = 600_000; // CompanionGm_DPSCount_GD_Value — 10 minutes

    public const uint LockEnemy = 31029; // LockEnemaBc — cast start
    public const uint UseSkill = 31102; // UseSkillBc
    public const uint UseInSkill = 31100; // UseInSkillBc — what the monster SHOWS the other side: the bar and the cast animation
    public const uint SkillHit = 31101; // SkillHitStcFormat
    public const uint SkillEnd = 31103; // SkillEnd_BC
    public const uint SkillInterrupt = 31124; // SkillInterruptNetFormat
    public const uint AoiAttrChange = 31048; // FkNetProFormat::AoiAttrChangePtc
    public const uint EntityBaseChange = 31049; // FkNetProFormat::EntityBaseChangePtc
    public const uint Relive = 31013; // ReliveBuilder::request_id
    public const uint ReviveInfo = 30112; // SCENE_REVIVE_POINT_INFO_SYN
    const int AttrStatus = 2701;
    const long FightBit = 1L << 15;
    const long CutSceneProtectionMs = 120_000; // HpRegenerationApplier::CutSceneProtecTime
    const long AttackOutOfReachMs = 3000; // ValidateAct — AttackOutOfReachTime
    const long OutOfCombatMs = 10000; // HpRegenerationApplier::OutOfCombatTime
    const long RegenIntervalMs = 5000; // HpRegenerationApplier::HPInterval
    public const uint SkillCdUpdate = 31113; // SkillCdUpdateNtyPtc

    readonly World _world;
    readonly MonsterService _monsters;
    readonly CharacterService _character;
    readonly SkillService _skills;
    readonly SceneService _scene;
    readonly BuffService _buffs;
    readonly WorldData _worldData;
    readonly SessionRegistry _sessions;
    readonly GameData _data;
    readonly GameLoop _loop;
    readonly ILogger<CombatService> _log;
    /// <summary>
    /// Pre-incremented before each use, so the first session id is 1; InterruptBossShowAsync sends
    /// nothing for a session of 0 or less, and EndBossSkillsAsync skips an ActiveSession of 0.
    /// </summary>
    long _sessionIds;
    const int PlayerRace = 2;
    const int PlayerSize = 2;
    internal Func<GameSession, Task>? ReviveBroadcastedForTest;
    const int DemonRace = 3;
    const int UndeadRace = 5;
    const int ShadowElement = 8;
    const int UndeadElement = 10;
    const int SanctuaryNpc = 22000003;
    const int GravitationFieldNpc = 1200013;
    const string FlightTakeOffScript = "normal_leisuremount_upper";
    const string FlightLandingScript = "normal_leisuremount_below";
    const int PoisonedKind = 1;
    const int EndureBuff = 903101;
    Func<GameSession, GameSession, bool>? _eventCanFight;
    Func<GameSession, GameSession, Task>? _eventPlayerKilled;
    readonly PetService _pets;
    const string DeathWitchScript = "Siwanliandao";
    const int ParryGroup = 11210;
    const int ShieldReflectGroup = 11404;
    const int ReflectDamageGroup = 11610;
    const int ShrinkGroup = 11409;
    const int DeathBoundGroup = 11311;
    const int AutoCounterGroup = 11105;
    const int AutoGuardGroup = 11403;
    const int DevotionGroup = 11504;
    const int ReflectGrantsStancePercent = 50;
    const long ParryCooldownMs = 1000;
    const long ReflectDamageCooldownMs = 500;
    const long ShrinkCooldownMs = 3000;
    const long DeathBoundCooldownMs = 200;
    const long ShrinkSkill = 1141600;
    const long DeathBoundSkill = 1131100;
    const long AutoCounterSkill = 1110500;
    const long AutoCounterStrike = 1110600;
    const float DevotionRange = 10f;
    const int DoubleAttackGroup = 15002;
    const int SupersonicBlow = 15103;
    const int ArcaneMastery = 14207;
    const int TurnUndead = 14118;
    const long CritAttribute = 111;
    int[]? _passiveGroups;
    const string KuangFengXiJuan = "KuangFengXiJuan";
    public const uint SkillSlotModify = 31027;
    public const uint UseInSkillHigh = 31106;
    public const uint ExtraUseInSkillHigh = 31107;
    public const uint SkillBulletHigh = 31108;
    public const uint SkillEffectHigh = 31109;
    public const uint SkillAffectedLegacy = 31118;
    public const uint SkillEffect = 31119;
    public const uint SkillBullet = 31120;
    public const uint ExtraUseInSkill = 31121;
    public const uint SkillSelectionChange = 31122;
    public const uint BossSkillCd = 31125;
    public const uint BossClearSkillCds = 31126;
    public const uint BossAllSkillCds = 31127;
    public const uint DamageStatistics = 31129;
    public const uint SkillAffectedEx = 31132;
    public const uint TrainingOperation = 31133;
    Dictionary<(int, int, int), int>? _configuredModeRows;
    const int DisplayGfx = 2;
    const string BlitzBeatLogic = "BlitzBeat";
    const int DisplayPendantShow = 5;
    const int FalconEffectShowScale = 1000;
    const int FalconEffectOffset = 200;
    const string WargStrikeLogic = "WugStrike_";
    const int WolfBullet = 1331605;
    const int WolfEffect = 1331602;
    const int WargHitEffect = 1331204;
    const int WolfDelayMs = 334;
    const int WolfBulletMs = 158;
    const string ArrowStormLogic = "ArrowStorm";
    const int ArrowStormHandGlow = 1330203;
    const int ArrowStormRing = 1330204;
    const int ArrowStormBursts = 1330208;
    internal const int ReadingBuff = 1231001;
    internal const int BookPages = 240001;
    const int ReadingExtraDelayMs = 500;
    JobResonance _resonance;
    TotemRestraint _totemRestraint;
    TitleDamage _titleDamage;
    const double ArrowLineWidth = 1.5;
    const int BlacksmithOnlyBuffGroup = 16108;
    const long CondBuffLayer = 2000;
    const long CondEquip = 2001;
    const long CondMountIs = 2003;
    const long CondMountIsNot = 2004;
    const long CondPendant = 2006;
    const long CondSceneFlyable = 2009;
    const int FlyingBuff = 1632901;
    const int ImpactShieldBuff = 1633301;
    const int PulseBuff = 1633501;
    const int PulseGroup = 16335;
    const int TornadoEnhanceBuff = 1633601;
    const int TornadoEnhanceGroup = 16336;
    const int ShadowEchoGroup = 15329;
    const int ShadowReturnBuffGroup = 115334;
    const string ShadowReturnScript = "RetreatingShadows2";
    const string ShadowReturnSeasonScript = "RetreatingShadows2S1";
    const long PulseRatioBasis = 100;
    const float PulseRadius = 8f;
    const int PulseTargets = 14;
    const int FlightOutlastsMs = 500;
    const int ShadowReturnMs = 200;
    internal const int StealthCategory = 31;
    internal const int DetectionCategory = 109;
    const int SightGroup = 12012;
    const int SightSkill = 1200201;
    const int SightSprout = 12110;
    const int PietyGroup = 11622;
    const int ArmorElementGroup = 9044;
    const int AngelingArmorGroup = 20515;
    const int HolyArmor = 7;
    const int NeutralArmor = 1;

    /// <summary>
    /// Points the monster service's boss delegates at this class: casting, ending a boss's skills,
    /// and working out a skill's effective chant time.
    /// </summary>
    private void WireBossSkills()
    {
        _monsters.CastBossSkill = BossCastAsync;
        _monsters.BossSkillsEnded = EndBossSkillsAsync;
        // Chant time comes from ChantMilliseconds using the skill's config row and the casting
        // monster's own stats.
        _monsters.EffectiveChant = (monster, skill) => ChantMilliseconds(_data, skill.Row, MonsterStats(monster));
    }
    // True while the boss is alive, still in its map, not barred from casting,
    // and this cast is still its current one.
    private bool BossCastCurrent(MonsterUnit boss, long serial) =>
        !boss.Dead && boss.Hp > 0 && _world.Map(boss.WorldScene).Contains(boss)
            && !_buffs.UnitForbidden(boss, (int)StatusEffect.Interrupted)
            && boss.BossSkills is { } rt && rt.CastSerial == serial;
    // Warning effects for the skill's show: every Lua_Config_EffectData row with a warning lead time
    // that the skill template does not already carry flashes that long before the first hit.
    private void BossGroundWarnings(MonsterUnit boss, BossSkill skill, long serial, Vec3 at, long targetId, int chant)
    {
        // With no hit times there is no first hit to lead up to, so no warning is sent.
        if (skill.HitMs.Length == 0) { return; }
        var show = new SkillConfig(skill.Row).ScriptShow;
        var effects = _data.SkillTemplateTable("Lua_Config_EffectData");
        // Raw JSON text of the show's template; any effect id found in it by plain substring match
        // is skipped, since the template plays that effect already.
        var full = _data.SkillTemplate(show) is { } f ? f.GetRawText() : "";
        // First-hit time moved by the gap between the actual chant and the configured one, floored
        // at 0. Example: HitMs[0] 800, ChantMs 1000, chant 1500 gives 800 + 1500 − 1000 = 1300 ms.
        var apply = Math.Max(0, skill.HitMs[0] + chant - skill.ChantMs);
        // Candidate effect ids are the 100 ids from show×100 upward; show 1234 scans 123400 to
        // 123499. The loop runs on long, so the multiply does not overflow int.
        for (var id = show * 100L; id < show * 100L + 100; id++)
        {
            if (effects.TryGetValue(id.ToString(CultureInfo.InvariantCulture), out var effect) && SkillEffectData.WarningSeconds(effect) is { } warn && !full.Contains(id.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal))
            {
                var effectId = (int)id;
                // The position is copied when the warning is scheduled, and that copy is the spot
                // the warning is shown at.
                var point = at.Clone();
                // Delay is the hit time minus the lead time. With apply 1300 ms and a 1 s warning
                // it fires at 300 ms; a lead longer than apply clamps to 0 and fires at once. The
                // callback rechecks the cast, so a dead or superseded boss sends nothing.
                ScheduleRuntime(boss.WorldScene, TimeSpan.FromMilliseconds(Math.Max(0, apply - warn * 1000.0)), () =>
                    BossCastCurrent(boss, serial)
                        ? _world.ToUnitViewersAsync(boss, SkillEffect, new SkillEffectDisplayNotify
                        {
                            SourceId = boss.Uid,
                            MasterId = boss.Uid,
                            TargetId = targetId,
                            EffectId = effectId,
                            EffectType = 2,
                            TargetPos = point,
                            SkillId = skill.Id,
                        })
                        : Task.CompletedTask);
            }
        }
    }
    /// <summary>
    /// One hit moment of a boss cast. The first flag marks the first hit, so self buffs, ground
    /// NPCs and summons happen once per cast while damage repeats on every hit. Victims are chosen
    /// by area, capped by MaxTargets, then damaged and pushed.
    /// </summary>
    private async Task BossSkillHitAsync(MonsterUnit boss, GameSession? player, Role? role, TowerPetUnit? pet, BossSkill skill, long serial, long session, Vec3 origin, Vec3 center, float face, int show, bool first, BossSkillOptions options)
    {
        if (!BossCastCurrent(boss, serial))
        {
            return;
        }
        // Cannot be null here, because BossCastCurrent has just matched BossSkills against the
        // serial.
        var rt = boss.BossSkills!;
        if (first) foreach (var (buffId, rate, max) in skill.SelfBuffs)
        {
            // Each self buff is added when Rolls.Proc(10_000) comes in under its rate; a row with
            // max 0 is never applied.
            if (max > 0 && Rolls.Proc(10_000) < rate) await _buffs.AddSupportAsync(boss, buffId, max, boss.Uid, 0);
        }
        // For Target and AroundTarget areas the ground NPC goes at the target player's feet, but
        // only while that session still holds the same role, is alive and is in the boss's scene;
        // otherwise it goes at the cast center.
        if (first && skill.GroundNpc > 0) await SpawnMvpGroundAsync(boss, rt, skill, skill.Area is BossSkillArea.Target or BossSkillArea.AroundTarget && player is not null && ReferenceEquals(player.Role, role) && !player.Dead && player.WorldScene == boss.WorldScene ? player.Position : center);
        // A summon skill summons on its first hit and returns on every hit, so it never goes on to
        // damage anything.
        if (skill.SummonNpc > 0) { if (first) await SummonAsync(boss, rt, skill, player); return; }
        // A skill that does not hit players stops here, before pets and companions are considered
        // as well.
        if (!skill.HitsPlayers) return;
        var victims = new List<GameSession>();
        var pets = new List<TowerPetUnit>();
        var companions = new List<CompanionUnit>();
        if (skill.Area == BossSkillArea.Target)
        {
            // Single target: only the cast's own target. ReferenceEquals rules out a session that
            // has switched character since the cast began. A target that is loading, airborne or
            // more than reach + 2 m away is missed, and then the tower pet is tried with the same
            // slack.
            if (player is not null && role is not null && ReferenceEquals(player.Role, role) && !player.Dead && !player.SceneLoading && !Airborne(player) && player.WorldScene == boss.WorldScene && MonsterService.Distance(boss, player) <= skill.Reach + 2f) victims.Add(player);
            else if (pet is not null && !pet.Dead && pet.Hp > 0 && pet.WorldScene == boss.WorldScene && MonsterService.Distance(boss.X, boss.Z, pet.X, pet.Z) <= skill.Reach + 2f) pets.Add(pet);
        }
        else
        {
            // Collection radius for a rect is its diagonal, sqrt(Radius² + Width²); Radius 6 and
            // Width 8 collect within 10 m (plus 0.5 m). InBossArea then does the exact shape test.
            var area = skill.Area == BossSkillArea.Rect ? MathF.Sqrt(skill.Radius * skill.Radius + skill.Width * skill.Width) : skill.Radius;
            var players = new List<GameSession>();
            _world.CollectPlayers(boss.WorldScene, center.X, center.Z, area + 0.5f, players);
            foreach (var candidate in players) if (candidate.Role is not null && !candidate.Dead && !candidate.SceneLoading && candidate.WorldScene == boss.WorldScene && !Airborne(candidate) && InBossArea(skill, origin, center, face, candidate.Position.X, candidate.Position.Z)) victims.Add(candidate);
            // Tower pets and companions are only gathered when the boss is in an instance
            // (InstanceId not 0).
            if (boss.InstanceId != 0) foreach (var unit in _world.Map(boss.WorldScene).Near(center.X, center.Z, area + 0.5f)) if (unit is TowerPetUnit towerPet && !towerPet.Dead && towerPet.Hp > 0 && InBossArea(skill, origin, center, face, towerPet.X, towerPet.Z)) pets.Add(towerPet); else if (unit is CompanionUnit companion && !companion.Dead && companion.Hp > 0 && InBossArea(skill, origin, center, face, companion.X, companion.Z)) companions.Add(companion);
            // Nearest to the cast center first, so trimming to MaxTargets keeps the closest
            // players.
            victims.Sort((a, b) => MonsterService.Distance(center.X, center.Z, a.Position.X, a.Position.Z).CompareTo(MonsterService.Distance(center.X, center.Z, b.Position.X, b.Position.Z)));
            if (victims.Count > skill.MaxTargets)
            {
                victims.RemoveRange(skill.MaxTargets, victims.Count - skill.MaxTargets);
            }
            // Players fill MaxTargets first, tower pets get the room left, and companions get what
            // pets leave. Example: MaxTargets 5, 3 players and 4 pets gives 2 pets and 0
            // companions. Pets and companions keep their collection order rather than being sorted
            // by distance.
            var room = Math.Max(0, skill.MaxTargets - victims.Count);
            if (pets.Count > room)
            {
                pets.RemoveRange(room, pets.Count - room);
            }

            room -= pets.Count;
            if (companions.Count > room)
            {
                companions.RemoveRange(room, companions.Count - room);
            }
        }
        // Area skills run every BossAreaLanded hook before any damage, even when no victim was
        // found.
        if (skill.Area != BossSkillArea.Target)
        {
            foreach (var hook in BossAreaLanded)
            {
                await hook(boss, skill, origin, center, face);
            }
        }
        // When the skill does no damage the players are still sent through the hit with a damage
        // percent of 0.
        if (victims.Count > 0) await MonsterSkillHitAsync(boss, skill.Row, victims, boss.Uid, session, skill.Damages ? options.DamagePercent : 0, true, 0);
        // Each push rechecks the cast, because awaiting the earlier push can see the boss die or
        // the cast be replaced.
        if (skill.PushEffect > 0) foreach (var victim in victims) { if (!BossCastCurrent(boss, serial)) break; await PushPlayerAsync(boss, skill, victim); }
        // The pet's own life is checked again because earlier awaits in this hit may already have
        // killed it.
        foreach (var victim in pets) { if (!BossCastCurrent(boss, serial)) break; if (!victim.Dead && victim.Hp > 0 && skill.Damages) await DamageTowerPetAsync(boss, victim, skill.Row, skill.Id, session, show, options.DamagePercent); }
        // A companion is skipped once dead, at 0 HP or removed, and the loop stops as soon as the
        // cast is no longer current.
        foreach (var companion in companions) { if (!BossCastCurrent(boss, serial)) break; if (!companion.Dead && companion.Hp > 0 && !companion.Removed && skill.Damages) await DamageCompanionAsync(boss, companion, skill.Row, skill.Id, session, show, options.DamagePercent); }
    }
    // Area membership: the round test for AroundSelf/AroundTarget, the fan sweep at `_fAngle`
    // (±angle/2 about the facing), or the rect of Radius × Width ahead of the facing.
    internal static bool InBossArea(BossSkill skill, Vec3 origin, Vec3 center, float face, float x, float z)
    {
        switch (skill.Area)
        {
            case BossSkillArea.AroundSelf:
            case BossSkillArea.AroundTarget:
                return MonsterService.Distance(center.X, center.Z, x, z) <= skill.Radius + 0.1f;
            case BossSkillArea.Fan:
            {
                var dx = x - origin.X;
                var dz = z - origin.Z;
                // The fan's radius is checked first, because a point past it is out whatever its
                // angle.
                if (MathF.Sqrt(dx * dx + dz * dz) > skill.Radius + 0.1f)
                {
                    return false; // KRow._iRange — outside it the cast reaches nothing however wide the fan
                }
                // Within 0.5 m of the origin the angle is not measured and the point counts as
                // inside.
                if (dx * dx + dz * dz < 0.25f)
                {
                    return true; // on the caster itself (0.5 m)
                }
                var (forward, side) = FacingOffset(dx, dz, face);
                // AngleDeg·π/360 is half the fan in radians. A 90° fan allows 45° each side;
                // forward 3, side 2 gives atan2(2, 3) ≈ 33.7°, which is inside.
                return Math.Atan2(Math.Abs(side), forward) <= skill.AngleDeg * Math.PI / 360d;
            }
            case BossSkillArea.Rect:
            {
                var dx = x - origin.X;
                var dz = z - origin.Z;
                var (forward, side) = FacingOffset(dx, dz, face);
                // The rect runs from 0.5 m behind the origin to Radius ahead, with Width/2 each
                // side. Radius 6 and Width 4 take in forward 5, side 1.9 and leave out side 2.2.
                return forward >= -0.5 && forward <= skill.Radius + 0.1f && Math.Abs(side) <= skill.Width / 2f + 0.1f;
            }
            default:
                return false;
        }
    }
    // A world offset split into forward along the facing (clockwise from north) and side across it:
    // forward =  dx·sin(face) + dz·cos(face), side = dx·cos(face) − dz·sin(face).
    internal static (double Forward, double Side) FacingOffset(double dx, double dz, float face)
    {
        var radians = face * Math.PI / 180d;
        return (dx * Math.Sin(radians) + dz * Math.Cos(radians), dx * Math.Cos(radians) - dz * Math.Sin(radians));
    }
    Task PushPlayerAsync(MonsterUnit boss, BossSkill skill, GameSession player)
    {
        // A victim who has already changed scene is not knocked back.
        if (player.WorldScene != boss.WorldScene)
        {
            return Task.CompletedTask;
        }
        // Knocks the victim back from the boss by the skill's push distance.
        return KnockPlayerAsync(player, boss.X, boss.Z, skill.PushDistance, skill.Id, skill.PushEffect, skill.PushMs);
    }
    // Server-authored charge: the boss moves toward the target, at most its reach and stopping short,
    // along walkable ground; viewers get the skill move and then the boss's new movement.
    async Task ChargeAsync(MonsterUnit boss, BossSkill skill, Vec3 to)
    {
        var dx = to.X - boss.X;
        var dz = to.Z - boss.Z;
        var length = MathF.Sqrt(dx * dx + dz * dz);
        // The charge stops 1.5 m short of the target and goes no further than Reach. At 10 m with
        // reach 6 it travels 6; at 5 m it travels 3.5. Anything under 2 m away (travel < 0.5),
        // including a target at distance 0, returns before the division below.
        var travel = Math.Min(skill.Reach, length - ChargeStopShort);
        if (travel < 0.5f)
        {
            return;
        }
        var start = boss.Pos;
        // WalkableEnd may stop the line short of the full travel on unwalkable ground.
        var end = WalkableEnd(boss.SceneEntry, start, dx / length * travel, dz / length * travel);
        // The server puts the boss at the end point straight away; viewers see the move played
        // over ChargeMs by the SkillMove notify.
        boss.Moving = false;
        boss.X = end.X;
        boss.Y = end.Y;
        boss.Z = end.Z;
        await _world.ToUnitViewersAsync(boss, SkillMove, new SkillStartMoveNotify
        {
            EntityID = (ulong)boss.Uid,
            StartPos = start,
            EndPos = end,
            SkillConfigId = skill.Id,
            EffectId = skill.ChargeEffect,
            MoveType = 1,
            StartTimestampMs = Now,
            Face = MonsterService.Angle(start.X, start.Z, end.X, end.Z),
            MoveTimeMs = skill.ChargeMs,
        });
        // Sent after the move so viewers pick up the boss's new standing movement at its end
        // point.
        await _world.MoveUnitAsync(boss, new MovementChangeNtf { Uid = boss.Uid, MovementInfo = boss.CurrentMovement(Now) }, null);
    }
    async Task SummonAsync(MonsterUnit boss, BossSkillRuntime rt, BossSkill skill, GameSession? target)
    {
        // Removed summons are dropped first so they do not count toward the cap.
        rt.Summons.RemoveAll(unit => unit.Removed);
        // A new batch starts only while fewer than three batches' worth are alive. With
        // SummonCount 2 it stops at 6 living, but from 5 living a whole batch of 2 still spawns.
        if (rt.Summons.Count(unit => !unit.Dead) >= skill.SummonCount * 3) return;
        if (_monsters.Template(skill.SummonNpc) is not { } template) return;
        var blast = skill.SummonBlast <= 0 ? null : _data.Row("SkillConfig", skill.SummonBlast);
        // A minion that carries a blast is given a copy of the template with no speed, attack
        // range or roam, so it stays where it spawns.
        if (blast is not null) template = template with { SpeedCm = 0, AttackRange = 0, RoamDistance = 0 };
        for (var i = 0; i < skill.SummonCount; i++)
        {
            var bearing = Random.Shared.NextDouble() * Math.PI * 2d;
            // Each minion is placed at a random bearing on a 3 m ring round the boss, at the
            // boss's height and facing.
            var point = new MapPoint(boss.X + (float)Math.Cos(bearing) * 3f, boss.Y, boss.Z + (float)Math.Sin(bearing) * 3f, boss.Face);
            if (await _monsters.SpawnSingleAsync(boss.RuntimeMap, skill.SummonNpc, point, 10000, 10000, template) is not { } minion) continue;
            // The spawn was awaited, so if the boss died or its runtime was replaced meanwhile,
            // this minion is removed and the rest of the batch is dropped without logging.
            if (boss.Dead || boss.BossSkills != rt) { minion.Dead = true; await _world.RemoveUnitAsync(minion); return; }
            rt.Summons.Add(minion);
            if (blast is { } row)
            {
                // The minion shows its own blast row at birth; the damage lands when its life ends.
                var instance = new Romsg.UseInSkillInfo { SrcID = minion.Uid, SkillID = skill.SummonBlast, TargetPos = minion.Pos, Face = minion.Face, SessionId = ++_sessionIds, SkillMs = (int)GameData.Int(row, "_iActionTime"), StartTime = Now };
                // Its blast timeline runs for the row's _iActionTime and takes a fresh session id.
                await SendMonsterTimelineAsync(minion, instance);
            }
            else if (target is not null && !target.Dead)
            {
                // A minion without a blast goes after the cast's target, if that target is still
                // alive.
                _monsters.Engage(minion, target);
            }

            // Each minion has its own life timer, which ends in SummonLifeEndsAsync.
            ScheduleRuntime(boss.WorldScene, TimeSpan.FromMilliseconds(skill.SummonLifeMs), () => SummonLifeEndsAsync(rt, minion, skill));
        }
        _log.LogInformation("Boss {Npc} summons {Count} x {Minion}", boss.Template.NpcId, skill.SummonCount, skill.SummonNpc);
    }
    // When a summon's life ends while it still lives: a blast row damages the nearest players in its
    // range (up to `_iTargetMax` of them), then the minion dies.
    async Task SummonLifeEndsAsync(BossSkillRuntime rt, MonsterUnit minion, BossSkill skill)
    {
        if (minion.Dead) return;
        if (skill.SummonBlast > 0 && _data.Row("SkillConfig", skill.SummonBlast) is { } row)
        {
            var range = BossSkillRadius(row);
            var max = (int)Math.Max(1, GameData.Int(row, "_iTargetMax"));
            var targets = new List<GameSession>();
            _world.CollectPlayers(minion.WorldScene, minion.X, minion.Z, range + 0.5f, targets);
            targets.RemoveAll(p => p.Role is null || p.Dead || p.SceneLoading);
            targets.Sort((a, b) => MonsterService.Distance(minion, a).CompareTo(MonsterService.Distance(minion, b)));
            if (targets.Count > max) targets.RemoveRange(max, targets.Count - max);
            // Blast damage uses the boss options' damage percent.
            await MonsterSkillHitAsync(minion, row, targets, minion.Uid, 0, _monsters.BossOptions.DamagePercent, false, 0);
        }
        // Checked again because the blast was awaited and the minion may have died during it.
        if (!minion.Dead) await _monsters.KillAsync(minion);
    }
    /// <summary>
    /// _kRange is in centimetres. A first value of 350 gives 3.5 m; a missing value or one under
    /// 100 falls back to the configured default radius.
    /// </summary>
    float BossSkillRadius(System.Text.Json.JsonElement row)
    {
        var cm = Numbers(row, "_kRange");
        return cm is { Length: > 0 } && cm[0] >= 100 ? (float)cm[0] / 100f : _monsters.BossOptions.DefaultRadius;
    }
    // A show-only cast of the row on the boss: its timeline and nothing else — no threat, no damage.
    // Returns the session so the show can be interrupted.
    internal async Task<long> PlayBossShowAsync(MonsterUnit boss, int skillId, int ms, Vec3? at = null, float? face = null)
    {
        var session = ++_sessionIds;
        await SendMonsterTimelineAsync(boss, new Romsg.UseInSkillInfo
        {
            SrcID = boss.Uid,
            SkillID = skillId,
            TargetPos = at ?? boss.Pos,
            Face = face ?? boss.Face,
            SessionId = session,
            SkillMs = ms,
            StartTime = Now,
        });
        return session;
    }

    // Ends a show early as interrupted by state.
    internal Task InterruptBossShowAsync(MonsterUnit boss, long session) =>
        session > 0 && !boss.Dead ? _world.ToUnitViewersAsync(boss, SkillEnd, new SkillEndNotify
        {
            SrcID = boss.Uid,
            SessionId = session,
            Type = SkillEndNotify.Types.SkillEndType.Interrupted,
            ClearEffect = true,
            InterruptedInfo = new SkillInterruptedInfo { Type = SkillInterruptedInfo.Types.SkillInterruptType.State },
        }) : Task.CompletedTask;

    // Closes out a boss's skills: optionally interrupts the active cast, then removes its summons and ground zones.
    async Task EndBossSkillsAsync(MonsterUnit boss, BossSkillRuntime rt, bool interrupt)
    {
        if (interrupt && rt.ActiveSession is not 0) await _world.ToUnitViewersAsync(boss, SkillEnd, new SkillEndNotify { SrcID = boss.Uid, SessionId = rt.ActiveSession, Type = SkillEndNotify.Types.SkillEndType.Interrupted, ClearEffect = true, InterruptedInfo = new SkillInterruptedInfo { Type = SkillInterruptedInfo.Types.SkillInterruptType.State } });
        foreach (var minion in rt.Summons.ToArray()) { minion.Dead = true; await _world.RemoveUnitAsync(minion); }
        rt.Summons.Clear();
        foreach (var zone in rt.Grounds.ToArray()) await RemoveGroundAsync(rt, zone);
    }
}
