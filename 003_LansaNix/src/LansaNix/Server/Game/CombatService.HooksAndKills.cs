/*
 * Holds the hook lists and delegates that other services register into, and its constructor plugs
 * this service into the monster, buff, skill, scene, character and world services. It also picks
 * effect points from the effect data table and settles hits on monsters. A non-lethal hit ends
 * with the Dealt handlers. A lethal hit runs BeforeLethalPublication, then CommitMonsterDeathAsync
 * admits the durable kill reward under a per-instance gate, and any failure either rolls the hit
 * back or forces the kill through. Killed observers and AfterLethalPublication finalizers run
 * separately, and each runs at most once per monster.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// ConditionalWeakTable entries stay alive only as long as their session key does, so these
    /// per-session values need no explicit removal.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, StrongBox<int>> _castOnNextWalk = new();

    private readonly ConditionalWeakTable<GameSession, Swings> _wargSwings = new();

    internal CombatRolls Rolls { get; set; } = new CombatRolls();

    private long _regenSlot = -1;

    /// <summary>
    /// Entries are dropped when the world removes the unit (see the UnitRemoved handler in the
    /// constructor), so this set never holds removed units.
    /// </summary>
    private readonly HashSet<MonsterUnit> _fightingMonsters = new();

    /// <summary>
    /// Run by PublishDurableKillAsync only after the death is durable; an observer that throws is
    /// logged and the remaining observers still run.
    /// </summary>
    public List<Func<GameSession, MonsterUnit, Task>> Killed { get; } = [];

    public List<Func<GameSession, MonsterUnit, Task>> BeforeKilled { get; } = [];

    /// <summary>
    /// One gate per monster instance id, created on first use and removed once its last user
    /// releases it.
    /// </summary>
    private readonly Dictionary<long, InstanceDeathGate> _instanceDeathGates = [];
    /// <summary>
    /// Weakly keyed by monster; the Started flag inside ensures AfterLethalPublication finalizers
    /// start only once per monster.
    /// </summary>
    private readonly ConditionalWeakTable<MonsterUnit, LethalFinalization> _finalizedLethalPublications = [];

    public List<Func<GameSession, Task>> PlayerDied { get; } = [];

    public List<Func<GameSession, bool>> ReviveInfoOwners { get; } = [];
    public List<Func<TowerPetUnit, Task>> TowerPetDied { get; } = [];

    /// <summary>
    /// Synchronous handlers run after a non-lethal hit settles, or after a durable kill reward when
    /// the kill recipient is still current.
    /// </summary>
    public List<Action<GameSession, MonsterUnit, long>> Dealt { get; } = [];

    public List<Func<GameSession, MonsterUnit, long, Task>> MonsterDamageApplied { get; } = [];

    public List<Action<GameSession, GameSession, long, bool /* direct */>> PvpDealt { get; } = [];

    public List<Func<GameSession, GameSession, Task>> PlayerKilled { get; } = [];
    public List<Action<MonsterUnit, GameSession, long, bool>> Taken { get; } = [];
    internal List<Func<MonsterUnit, BossSkill, Vec3, Vec3, float, Task>> BossAreaLanded { get; } = [];
    public List<Action<GameSession, long>> Healed { get; } = [];
    public List<Func<GameSession, JsonElement, Task>> CastLanded { get; } = [];
    internal List<Func<GameSession, ActiveSkillCast, IReadOnlyList<MonsterUnit>, SkillHitInfo, Task>> CastResolved { get; } = [];
    public List<Func<GameSession, MonsterUnit, JsonElement, DamageHitResult, long, long>> DamageAdjusters { get; } = [];
    public List<Func<GameSession, MonsterUnit, JsonElement, long, long>> ExtraHitDamage { get; } = [];
    public List<Func<GameSession, MonsterUnit, JsonElement, long, Task>> DealtAsync { get; } = [];
    public List<Func<GameSession, long, long>> ExtraHeal { get; } = [];
    public List<Func<MonsterUnit, GameSession, DamageHitResult, long, Task<long>>> IncomingDamageAdjusters { get; } = [];
    public List<Func<MonsterUnit, GameSession, long, Task>> TakenAsync { get; } = [];

    public Func<GameSession, GameSession, bool> PlayerHostile { get; set; }

    public Func<GameSession, MonsterUnit, bool> MonsterTargetAllowed { get; set; }

    public Func<GameSession, MonsterUnit, Vec3, Vec3, bool> SkillLineBlocked { get; set; }

    internal Func<GameSession, JsonElement, int, JsonElement>? TargetCountRow { get; set; }

    internal Func<GameSession, GameSession, int, bool>? SkillBuffAllowed { get; set; }

    public Func<GameSession, int, bool?>? MatchSkillRule { get; set; }

    public Func<GameSession, int, int?>? OwnSkillAdmit { get; set; }

    public Func<GameSession, int, Task>? OwnSkillCast { get; set; }

    public Func<GameSession, JsonElement, Task>? OwnSkillLanded { get; set; }

    public Func<GameSession, int, Vec3, Task>? MountFlightSwitch { get; set; }

    public Func<GameSession, int, bool>? AimsFromSeat { get; set; }

    public Func<GameSession, GameSession, JsonElement, Task>? ReviveOffer { get; set; }
    public Func<GameSession, int>? ReviveCheck { get; set; }
    public Func<GameSession, GameSession, JsonElement, Task<bool>>? ReviveItemSkill { get; set; }
    public List<Func<GameSession, int, Task<int>>> BeforeCast { get; } = [];
    public List<Func<GameSession, int, bool>> GrantedSkill { get; } = [];
    private readonly HashSet<GameSession> _reviveClaims = [];
    private readonly HashSet<GameSession> _deathPublications = [];
    private readonly Dictionary<GameSession, TaskCompletionSource> _reviveAvailabilityWaiters = [];
    private long _skillObjectIds = 105_553_116_266_496;

    private readonly ConcurrentDictionary<long, (int UnitId, int EffectId)> _movementEffects = new();
    private readonly Dictionary<GameSession, EventAttack> _eventAttacks = new();

    /// <summary>
    /// Awaited with the monster's HP before the hit; a throw here makes SettleMonsterHitAsync
    /// restore the unpublished lethal hit.
    /// </summary>
    public List<Func<GameSession, MonsterUnit, long, Task>> BeforeLethalPublication { get; } = [];
    /// <summary>
    /// Run by FinalizeLethalPublicationAsync, only for dead monsters and only on the first call per
    /// monster.
    /// </summary>
    public List<Func<MonsterUnit, Task>> AfterLethalPublication { get; } = [];
    public List<Action<MonsterUnit>> LethalHitRolledBack { get; } = [];
    public List<Func<GameSession, GameSession, long, bool /* direct */, Task>> PvpDealtAsync { get; } = [];
    internal List<Func<GameSession, GameSession, JsonElement, long, bool /* direct */, Task>> PvpHitLanded { get; } = [];

    internal List<Func<GameSession, JsonElement, DamageHitResult, long, long>> PvpDamageAdjusters { get; } = [];

    public List<Func<GameSession, MonsterUnit, long, Task>> EventDamageRecorded { get; } = [];
    public List<Func<GameSession, long, Task>> HealedAsync { get; } = [];

    internal List<Func<GameSession, JsonElement?, bool /* guard */, long, long>> PlayerDamageAdjusters { get; } = [];

    public List<Func<GameSession, Task>> PlayerRevived { get; } = [];

    private readonly ConditionalWeakTable<GameSession, Dictionary<int, long>> _reactionReady = [];
    private readonly ConditionalWeakTable<GameSession, StrongBox<bool>> _parried = [];
    internal List<Func<GameSession, GameSession, JsonElement?, long, Task>> CardHitReactions { get; } = [];

    private readonly Dictionary<long, int> _pendingSceneWork = [];

    private readonly Dictionary<long, PassiveAttrs> _passiveAttrs = [];
    private readonly ConcurrentDictionary<int, int[]> _initialPassives = [];
    private readonly ConditionalWeakTable<GameSession, Dictionary<long, int>> _guardianDamageCharges = [];
    private readonly ConditionalWeakTable<GameSession, RoleReactionCooldowns> _guardianReactionCds = [];
    private readonly ConditionalWeakTable<GameSession, List<GuardianWindow>> _guardianWindows = [];
    private readonly ConcurrentDictionary<long, int> _bulletEffects = [];
    private readonly ConditionalWeakTable<GameSession, ShadowSpot> _shadowSpots = [];
    private readonly ConcurrentDictionary<int, bool> _stealthRows = [];

    internal List<Func<MonsterUnit, long, bool /* guard */, long>> MonsterDamageAdjusters { get; } = [];

    /// <summary>
    /// The talents service is not stored; it is used only to subscribe RefreshSkillParametersAsync
    /// to its EffectsChanged list.
    /// </summary>
    public CombatService(World world, MonsterService monsters, CharacterService character, SkillService skills,
        SceneService scene, BuffService buffs, WorldData worldData, SessionRegistry sessions,
        GameData data, GameLoop loop, ILogger<CombatService> log,
        PetService pets, SeasonTalentService talents)
    {
        _world = world; _monsters = monsters; _character = character; _skills = skills;
        _scene = scene; _buffs = buffs; _worldData = worldData; _sessions = sessions;
        _data = data; _loop = loop; _log = log; _pets = pets;
        WireGuardians();
        // These are single delegates, so assigning them replaces any handler set earlier on the
        // monster and buff services.
        monsters.Attack = MonsterAttackAsync;
        buffs.ImmuneDeathDeclined = PlayerDiesAsync;
        scene.Leaving.Add(ClearSkillsAsync);
        scene.Leaving.Add(buffs.ClearOnSceneAsync);
        character.ExtraAttributes.Add(PassiveAttributes);
        character.ExtraAttributes.Add(ResonanceAttributes);
        // Keeps _fightingMonsters in step with the world; non-monster units are ignored.
        world.UnitRemoved.Add(unit => { if (unit is MonsterUnit m) _fightingMonsters.Remove(m); return Task.CompletedTask; });
        skills.Learned.Add(RefreshSkillParametersAsync);
        skills.Learned.Add(character.RefreshStatsAsync);
        buffs.Changed.Add(RefreshSkillParametersAsync);
        buffs.Changed.Add(skills.RefreshFollowUpsAsync);
        // A skill counts as granted only when its config exists and the skill service reports a
        // non-null follow-up status for it.
        GrantedSkill.Add((s, id) => SkillConfig.Get(_data, id) is { } config && skills.FollowUpStatus(s, config) != null);
        talents.EffectsChanged.Add(RefreshSkillParametersAsync);
        scene.Loaded.Add(RefreshSkillParametersAsync);
        scene.Leaving.Add(ClearSceneSkillProtocolAsync);
        skills.QueueEligibility = CanQueueSkill;
        character.ProgressHandlers.Add(buffs.ReconcileEnergyAsync);
        CastResolved.Add(ReadingExtraCastAsync);
        CastResolved.Add(ClassLoopsOnCastAsync);
        monsters.AttackPet = MonsterAttackPetAsync;
        buffs.UnitChanged.Add(PublishTowerPetStatsAsync);
        WireBuffRules();
        WireBossSkills();

        WireCompanions();
    }

    private static long Now => MonsterService.NowMs;

    /// <summary>
    /// Stores the requested enemy id as given, with no check that it exists or is hostile; the
    /// request is only logged.
    /// </summary>
    public void Lock(GameSession s, LockEnemyReq req)
    {
        s.LockTarget = req.EnemyId;
        _log.LogDebug("{Name} locks {Target}", s.Role?.Name, req.EnemyId);
    }

    /// <summary>
    /// HealPoint receives both the script show id and the point chosen by HitEffect; the result is
    /// narrowed to int.
    /// </summary>
    private int HealEffect(long scriptShow)
    {
        return (int)SkillEffectData.HealPoint(
            _data.SkillTemplateTable("Lua_Config_EffectData"), scriptShow, HitEffect(scriptShow));
    }

    /// <summary>
    /// Scans the 100 pulse ids of one script show, e.g. scriptShow 12 covers 1200 through 1299. It
    /// returns the first damaging pulse that has a hit reaction, or else the first damaging pulse.
    /// If no pulse deals damage, it returns DefaultHitEffect.
    /// </summary>
    private int HitEffect(long scriptShow)
    {
        var effects = _data.SkillTemplateTable("Lua_Config_EffectData");
        // Zero marks that no damaging pulse has been found yet.
        var first = 0;
        for (var pulse = scriptShow * 100; pulse < scriptShow * 100 + 100; pulse++)
        {
            if (SkillEffectData.Find(effects, pulse) is not { HasDamage: true } e) continue;
            if (e.HasHitReaction) return (int)pulse;
            first = first == 0 ? (int)pulse : first;
        }
        return first == 0 ? DefaultHitEffect : first;
    }

    private int BuffHitEffect(long scriptShow)
    {
        var point = HitEffect(scriptShow);
        // Returns 0 when HitEffect fell back to a point outside this show's range (e.g. outside
        // 1200–1299 for show 12) or when that point has no hit visual.
        if (point < scriptShow * 100 || point >= (scriptShow + 1) * 100
            || SkillEffectData.Find(_data.SkillTemplateTable("Lua_Config_EffectData"), point) is not { HasHitVisual: true })
            return 0;
        return point;
    }

    /// <summary>
    /// Uses the first ShowDmg value as the number of pieces, never less than 1: [3, …] gives 3, an
    /// empty list gives 1 and a 0 gives 1.
    /// </summary>
    private static int HitSplit(JsonElement row)
        => (int)Math.Max(1, new SkillConfig(row).ShowDmg.FirstOrDefault(1));

    private async Task FinalizeLethalPublicationAsync(MonsterUnit monster)
    {
        if (!monster.Dead) return;
        var finalization = _finalizedLethalPublications.GetValue(monster, static _ => new LethalFinalization());
        // Only the caller that flips Started from 0 to 1 runs the finalizers, so concurrent or
        // repeated calls return at once.
        if (Interlocked.Exchange(ref finalization.Started, 1) != 0) return;
        foreach (var finalizer in AfterLethalPublication)
        {
            try
            {
                await finalizer(monster);
            }
            catch (Exception e)
            {
                // One failed finalizer is logged and the loop moves on, so later finalizers still
                // run.
                _log.LogError(e, "Postcommit death finalizer failed for {Uid}", monster.Uid);
            }
        }
    }

    /// <summary>
    /// Monsters with a non-zero InstanceId are serialized through a shared per-instance semaphore,
    /// so deaths in one instance commit one at a time; InstanceId 0 skips the gate.
    /// </summary>
    private async Task CommitMonsterDeathAsync(GameSession player, MonsterUnit monster, long previousHp, long damage,
        Role recipient, AttachmentLease attachment, long sceneGeneration, long worldScene)
    {
        bool Current() => KillRecipientCurrent(player, monster, recipient, attachment, sceneGeneration, worldScene);

        InstanceDeathGate? gate = null;
        if (monster.InstanceId != 0)
        {
            if (!_instanceDeathGates.TryGetValue(monster.InstanceId, out gate))
                _instanceDeathGates[monster.InstanceId] = gate = new InstanceDeathGate();
            // Users is raised before waiting so that a holder releasing in the meantime does not
            // see zero and dispose the semaphore this call is about to wait on.
            gate.Users++;
            await gate.Semaphore.WaitAsync();
        }
        monster.StagedLethalDamage = damage;
        try
        {
            try
            {
                // The reward is refused if the player, role, attachment, scene generation or world
                // scene no longer match the snapshot taken when the hit began.
                if (!Current())
                    throw new OperationCanceledException("Kill recipient changed before reward admission.");
                await _loop.TrackAsync("durable kill reward",
                    () => DurableKillRewardAsync(player, monster, recipient, attachment, sceneGeneration, worldScene));
                // Set only after the tracked reward completes, so a throw from the reward leaves
                // the death non-durable unless the settlement reports it committed.
                monster.DeathDurable = true;
                if (Current())
                {
                    foreach (var handler in Dealt)
                        handler(player, monster, damage);
                }
            }
            catch
            {
                // Once the reward is committed or the death is durable, the kill is forced through
                // (HP 0, KillAsync) and the error is still rethrown. If the settlement outcome is
                // unknown, the monster is left untouched. In every other case HP and the reward
                // fields are restored.
                if ((monster.RewardSettlement?.Committed ?? false) || monster.DeathDurable)
                {
                    monster.DeathDurable = true;
                    monster.Hp = 0;
                    await _monsters.KillAsync(monster);
                }
                else if (monster.RewardSettlement?.OutcomeUnknown != true)
                {
                    monster.Hp = previousHp;
                    monster.RewardCommit = null;
                    monster.RewardSettlement = null;
                    monster.RewardRecipient = 0;
                }
                throw;
            }
        }
        finally
        {
            if (gate != null)
            {
                gate.Semaphore.Release();
                // The last user to leave removes the gate from the map and disposes its semaphore.
                if (--gate.Users == 0)
                {
                    _instanceDeathGates.Remove(monster.InstanceId);
                    gate.Semaphore.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Expects monster.Hp to already reflect the hit, with previousHp as the value before it. It
    /// snapshots the recipient's role, attachment, scene generation and world scene on entry so
    /// later checks can detect a change.
    /// </summary>
    private async Task SettleMonsterHitAsync(GameSession player, MonsterUnit monster, long previousHp, long damage)
    {
        var role = player.Role;
        var attachment = player.Attachment;
        var sceneGeneration = player.SceneGeneration;
        var worldScene = player.WorldScene;
        bool Current() => KillRecipientCurrent(player, monster, role, attachment, sceneGeneration, worldScene);

        try
        {
            // Lethal damage is staged before the event handlers run so they can see it.
            if (monster.Hp == 0)
                monster.StagedLethalDamage = damage;
            foreach (var handler in EventDamageRecorded)
                await handler(player, monster, damage);
            if (!Current())
                throw new OperationCanceledException("Monster hit lost its original recipient during damage bookkeeping.");
            if (monster.Hp > 0)
            {
                foreach (var handler in Dealt)
                    handler(player, monster, damage);
                return;
            }
            foreach (var handler in BeforeLethalPublication)
                await handler(player, monster, previousHp);
            if (!Current())
                throw new OperationCanceledException("Kill recipient changed before the ordinary reward barrier.");
            await CommitMonsterDeathAsync(player, monster, previousHp, damage, role, attachment, sceneGeneration, worldScene);
        }
        catch (EventSettlementOutcomeUnknownException)
        {
            throw;
        }
        catch
        {
            // A rollback happens only when the hit is still lethal, the death is not durable and
            // the outcome is known not to be unknown.
            if (monster.Hp == 0 && !monster.DeathDurable && monster.RewardSettlement?.OutcomeUnknown != true)
                RestoreUnpublishedLethalHit(monster, previousHp);
            throw;
        }
    }

    /// <summary>
    /// Runs only for durable deaths whose observers have not started and whose recipient is still
    /// current.
    /// </summary>
    private async Task PublishDurableKillAsync(GameSession player, MonsterUnit monster, Func<bool> current)
    {
        if (!monster.DeathDurable || monster.KillObserversStarted || !KillObserversCurrent(player, current))
            return;
        // The flag is set before the first await, so a second call made while observers are
        // running returns at the guard.
        monster.KillObserversStarted = true;
        // Iterates over a snapshot of the list, so handlers may change Killed during iteration.
        // The loop stops early if the recipient stops being current.
        foreach (var observer in Killed.ToArray())
        {
            if (!KillObserversCurrent(player, current)) break;
            try
            {
                await observer(player, monster);
            }
            catch (Exception e)
            {
                _log.LogError(e, "Postcommit kill observer failed for {Source}", monster.RewardSource?.Key);
            }
        }
    }
}
