using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class MonsterService : IMonsterBrain, IGameTicker
{
    private BossSkillSets? _bossSkillSets;
    private const int CompanionFirstSwingMs = 300;
    private const int CompanionChaseMs = 400;
    private const float CompanionReachSlack = 0.5f;
    private const float CompanionApproachShare = 0.8f;
    private readonly World _world;
    private readonly WorldData _worldData;
    private readonly GameData _data;
    private readonly GameLoop _loop;
    private readonly ILogger<MonsterService> _log;
    private readonly ReconstructedDungeons? _reconstructed;
    private readonly BossSkillOptions _bossOptions;
    private readonly Dictionary<(long Scene, int Npc), int> _spawnLimits;
    /// <summary>Monster uids are this base with a running serial.</summary>
    private const long UidBase = 2199023255552L;
    private const int AggressiveAi = 20000004;
    private const float MaxSegment = 12f;
    private const int ChaseRepathMs = 400;
    internal const float MinChaseStep = 0.2f;
    private const float ApproachShare = 0.8f;
    private long _serial;
    /// <summary>The out-of-fight buff that heals a monster back to full.</summary>
    internal const long ResetHealBuff = 900101L;
    private BossNormalAttacks? _bossAttacks;
    private const int LookEveryTicks = 4;
    private const float ReachSlack = 0.5f;
    private const int PathBackoffMs = 1000;
    internal const int MarchGiveUp = 3;
    private readonly HashSet<int> _ro1Aggressive;
    private readonly int _ro1MaxLevelGap;
    private const long OutSideScene = 1L;
    private readonly Dictionary<int, int> _ro1Hp;

    internal BossSkillSets BossSkillSets => _bossSkillSets ??= new(_data, _bossOptions);
    internal BossSkillOptions BossOptions => _bossOptions;
    /// <summary>Cast one of a boss's special skills. MapService implements it: it tracks every
    /// participant that is in range, applies the skill's changes to the real players, and announces
    /// the cast with its client message. Returns when the cast (for instant skills, its action) started.</summary>
    public Func<MonsterUnit, GameSession, TowerPetUnit?, BossSkill, long, Task>? CastBossSkill { get; set; }
    /// <summary>The chant time of a boss skill for this monster. Supplied by composition; without it
    /// the skill's own chant time is used.</summary>
    internal Func<MonsterUnit, BossSkill, int>? EffectiveChant { get; set; }
    internal int BossChant(MonsterUnit monster, BossSkill skill) => EffectiveChant?.Invoke(monster, skill) ?? skill.ChantMs;
    /// <summary>A boss whose skills end — dead, removed or out of the fight — while a cast was still
    /// running or its summons are out. MapService resolves what its skills were still doing; the flag
    /// says the running cast was cut short.</summary>
    public Func<MonsterUnit, BossSkillRuntime, bool, Task>? BossSkillsEnded { get; set; }

    public MonsterService(World world, WorldData worldData, GameData data, GameLoop loop, ILogger<MonsterService> log, ReconstructedDungeons? reconstructed = null, IOptions<ServerOptions>? options = null)
    {
        _reconstructed = reconstructed;
        _bossOptions = options?.Value.BossSkills ?? new();
        _ro1Aggressive = Ro1Aggressive(options?.Value);
        _ro1MaxLevelGap = options?.Value.Ro1AggressiveMaxLevelGap ?? 0;
        // Only entries with an npc and a non-negative max are kept; for duplicate scene and npc
        // pairs, the last entry wins.
        _spawnLimits = (options?.Value.SpawnLimits ?? [])
            .Where(r => r is { Npc: > 0, Max: >= 0 })
            .GroupBy(r => (r.Scene, r.Npc))
            .ToDictionary(g => g.Key, g => g.Last().Max);
        _ro1Hp = Ro1Hp(options?.Value);
        _world = world;
        _worldData = worldData;
        _data = data;
        _loop = loop;
        _log = log;
        world.UnitRemoved.Add(unit =>
        {
            // Removed units leave their spawn set, so retirement and respawn never handle them
            // again.
            if (unit is MonsterUnit monster && _spawns.TryGetValue(monster.RuntimeMap, out var state))
            {
                state.Units.Remove(monster);
            }
            // A boss removed mid-fight still has its running skills resolved, though not as an
            // interrupted cast.
            return unit is MonsterUnit { BossSkills: not null } boss
                ? EndBossSkillsTask(boss, interrupt: false) ?? Task.CompletedTask
                : Task.CompletedTask;
        });
        world.UnitRemoved.Add(ForgetCompanionTargets);
        world.UnitRemoved.Add(ForgetSurroundSlot);
    }

    /// <summary>Make a monster's normal attack on a player.</summary>
    public Func<MonsterUnit, GameSession, Task>? Attack { get; set; }

    /// <summary>Make a monster's normal attack on a tower pet.</summary>
    public Func<MonsterUnit, TowerPetUnit, Task>? AttackPet { get; set; }

    public static long NowMs => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>The special skills of a boss, or null for a monster without any.</summary>
    private BossSkillBook? BossBook(int npcId, JsonElement npc, int normalSkill)
    {
        if (!_bossOptions.Enabled)
        {
            return null;
        }
        // The MVP and the mini-boss SubTypes in NPCConfig.
        var subType = GameData.Int(npc, "_iNPCSubType");
        if (subType is not 3 and not 4 and not 6)
        {
            return null;
        }
        return BossSkillSets.For(npcId, normalSkill);
    }
    /// <summary>Ask a boss to spend its own magic: cast a skill only it has, under one that serves every
    /// monster too. Returns true when it did, after which that boss makes no normal attack this tick.</summary>
    internal bool TryBossSkill(MonsterUnit m, long now)
    {
        var player = m.Target;
        return player is not null && !m.Dead && m.BusyUntilMs <= now
            && TryBossSkill(m, player, null, Distance(m, player), now);
    }
    private bool TryBossSkill(MonsterUnit m, GameSession? player, TowerPetUnit? pet, float dist, long now)
    {
        // A monster without special skills keeps attacking normally. One that is stunned, silenced or
        // frozen cannot take part in its own fight: its attack timer simply waits out the condition.
        if (CastBossSkill is null || m.Template.Skills is not { } book || Forbidden?.Invoke(m, (int)StatusEffect.Interrupted) == true)
        {
            return false;
        }
        var rt = m.BossSkills ??= new(book);
        // Everything is left up when something attacks: the attack is itself the signal to start.
        if (!rt.Engaged)
        {
            rt.Engaged = true;
            var first = now + _bossOptions.FirstCastDelayMs;
            for (var i = 0; i < book.Skills.Length; i++)
            {
                // A once-only skill tied to a later phase stays locked until that phase is crossed
                // and marks it as an opener; every other skill first becomes ready
                // FirstCastDelayMs after the fight starts.
                rt.ReadyMs[i] = book.Skills[i].Once && book.Skills[i].FromPhase > 0 ? long.MaxValue : first;
            }
        }
        var threshold = book.PhaseAt(m.Hp, m.Template.MaxHp);
        // A large hit can skip several phases at once; stepping one phase at a time still arms
        // each skipped phase's openers and retires any whose range has already passed.
        while (rt.Phase < threshold)
        {
            rt.Phase++;
            for (var i = 0; i < book.Skills.Length; i++)
            {
                var s = book.Skills[i];
                if (s.FromPhase == rt.Phase && !rt.Opener[i])
                {
                    rt.ReadyMs[i] = now;
                    rt.Opener[i] = true;
                    rt.Openers++;
                }
                else if (rt.Opener[i] && s.ToPhase < rt.Phase)
                {
                    // The phase it opens belongs to has passed.
                    rt.Opener[i] = false;
                    rt.Openers--;
                }
            }
        }
        // The public rule. Opening skills are the lines the boss crosses to; everything else waits its turn.
        if (rt.Openers == 0 && now < m.NextSpecialMs)
        {
            return false;
        }
        var index = PickBossSkill(m, rt, dist, now);
        if (index < 0)
        {
            return false;
        }
        StartBossSkill(m, player, pet, rt, index, now);
        return true;
    }
    /// <summary>The skill a boss uses now: ready and in reach, openers first, then the one cast longest ago.</summary>
    private static int PickBossSkill(MonsterUnit m, BossSkillRuntime rt, float dist, long now)
    {
        var skills = rt.Book.Skills;
        var canStartSkill = now >= m.NextSpecialMs;
        var chosen = -1;
        var chosenOpener = false;
        var chosenLast = long.MaxValue;
        for (var i = 0; i < skills.Length; i++)
        {
            var s = skills[i];
            if (rt.Phase < s.FromPhase || rt.Phase > s.ToPhase || rt.ReadyMs[i] > now)
            {
                continue;
            }
            var opener = rt.Opener[i];
            if (!opener && !canStartSkill)
            {
                continue;
            }
            // Has to be reachable: a skill ordered at an empty spot wastes the boss's magic on the floor.
            if (dist > s.Reach + ReachSlack)
            {
                continue;
            }
            // Openers beat non-openers; between two of the same kind, the one cast longest ago
            // wins. LastCastMs starts at zero, so a skill never cast is preferred.
            if (chosen < 0 || (!chosenOpener || opener) && (chosenOpener != opener || rt.LastCastMs[i] < chosenLast))
            {
                chosen = i;
                chosenOpener = opener;
                chosenLast = rt.LastCastMs[i];
            }
        }
        return chosen;
    }
    /// <summary>Start a boss skill: reserve its recovery on the boss and let MapService deliver it. The reservation
    /// is made first, synchronously, so the boss's own timer is correct on the very next tick.</summary>
    private void StartBossSkill(MonsterUnit m, GameSession? player, TowerPetUnit? pet, BossSkillRuntime rt, int index, long now)
    {
        var skill = rt.Book.Skills[index];
        // A once-only skill is parked at long.MaxValue so it never comes ready again; others wait
        // at least PathBackoffMs even when the data gives a shorter cooldown.
        rt.ReadyMs[index] = skill.Once ? long.MaxValue : now + Math.Max(PathBackoffMs, skill.CdMs);
        rt.LastCastMs[index] = now;
        if (rt.Opener[index])
        {
            // The first trip across a line is the one it exists to mark; it is cast once.
            rt.Opener[index] = false;
            rt.Openers--;
        }
        // The boss is busy for chant, action and charge together; the next special waits at least
        // that plus the global cooldown, or the skill's public cooldown if longer.
        var busy = BossChant(m, skill) + skill.ActionMs + skill.ChargeMs;
        m.BusyUntilMs = now + busy;
        m.NextSpecialMs = now + Math.Max(busy + _bossOptions.GlobalCooldownMs, skill.PublicCdMs);
        // Push the boss's own attack timer past the skill, so it does not swing while it is casting.
        m.NextSwingMs = Math.Max(m.NextSwingMs, m.BusyUntilMs);
        if (player is not null)
        {
            m.Face = Angle(m.X, m.Z, player.Position.X, player.Position.Z);
        }
        else if (pet is not null)
        {
            m.Face = Angle(m.X, m.Z, pet.X, pet.Z);
        }
        // The serial goes to the cast so that a later EndBossSkillsTask, which bumps it, can tell
        // the cast's pending actions that they are stale.
        var serial = ++rt.CastSerial;
        rt.ActiveSkill = skill.Id;
        rt.ActiveSession = 0;
        rt.ActiveEndMs = m.BusyUntilMs;
        if (m.Moving)
        {
            m.Moving = false;
            SendStop(m, now);
        }
        var cast = CastBossSkill!;
        // player may be null when the target is a pet; the callback is passed it as is and has to
        // check for that itself.
        _loop.TrackRuntimeDetached("boss skill", () => cast(m, player!, pet, skill, serial));
    }
    /// <summary>Clear the cast lock when the boss dies or is removed, so a corpse cannot keep casting.</summary>
    private void EndBossSkills(MonsterUnit m, bool interrupt)
    {
        if (EndBossSkillsTask(m, interrupt) is { } task)
        {
            _loop.TrackRuntimeDetached("boss skills end", () => task);
        }
    }
    private Task? EndBossSkillsTask(MonsterUnit m, bool interrupt)
    {
        // Cleared even for a monster without a skill runtime, so no cast lock outlives death or
        // removal.
        m.BusyUntilMs = 0;
        if (m.BossSkills is not { } rt)
        {
            return null;
        }
        m.BossSkills = null;
        m.NextSpecialMs = 0;
        // Bumping the serial retires any of the cast's own actions still waiting to run.
        rt.CastSerial++;
        // A cast only counts as cut short if a session was recorded for it and its action had not
        // ended yet.
        var swinging = interrupt && rt.ActiveSession != 0 && rt.ActiveEndMs > NowMs;
        // The ended handler runs only when there is something to resolve: an interrupted cast or
        // summons still out.
        if (BossSkillsEnded is { } ended && (swinging || rt.Summons.Count > 0))
        {
            return ended(m, rt, swinging);
        }
        return null;
    }
    /// <inheritdoc />
    public async Task<string> BossGmAsync(GameSession s, string[] args)
    {
        var op = args.Length > 0 ? args[0].ToLowerInvariant() : "skills";
        switch (op)
        {
            case "spawn":
            {
                // Builds the monster through the same path as any spawned monster, in front of the
                // player, and aggroes it, so its skills and phases can be seen in play.
                var npc = int.Parse(args[1], CultureInfo.InvariantCulture);
                if (Template(npc) is null)
                {
                    return $"NPC {npc} is not a monster.";
                }
                var radians = s.Face * Math.PI / 180d;
                var at = new MapPoint(
                    s.Position.X + (float)Math.Sin(radians) * 4f, s.Position.Y,
                    s.Position.Z + (float)Math.Cos(radians) * 4f, s.Face + 180f);
                if (await SpawnSingleAsync(s.RuntimeMap, npc, at, grounded: true) is not { } m)
                {
                    return $"Could not spawn {npc} here.";
                }
                Engage(m, s);
                return $"Spawned {NpcName(npc)} ({npc}, uid {m.Uid}) with {m.Template.Skills?.Skills.Length ?? 0} special skill(s); it attacks you.";
            }
            case "skills":
            {
                // Naming a monster catalogues it without it needing to be spawned; with no argument,
                // it is the nearest boss with special skills.
                if (args.Length > 1)
                {
                    var npc = int.Parse(args[1], CultureInfo.InvariantCulture);
                    var m = Template(npc);
                    return m is null ? $"NPC {npc} is not a monster."
                        : Describe(npc, m.Skills, null, NowMs);
                }
                return NearestBoss(s) is { } b ? Describe(b.Template.NpcId, b.Template.Skills, b, NowMs)
                    : "No boss with special skills near you.";
            }
            case "phase":
            {
                // Put a boss at a line it has not crossed yet, by setting its HP into the phase below,
                // so a third can be exercised without waiting for a boss to whittle itself down. The
                // boss's own phase then advances at its next attack, exactly as in play.
                var boss = NearestBoss(s);
                if (boss?.Template.Skills is not { } book)
                {
                    return "No boss with special skills near you.";
                }
                var phase = int.Parse(args[1], CultureInfo.InvariantCulture);
                // PhaseHpBp holds one entry for each line, so phase n is selected through index
                // n-1.
                if (phase < 1 || phase > book.PhaseHpBp.Length)
                {
                    return $"{NpcName(boss.Template.NpcId)} has phases 0..{book.Phases - 1}.";
                }
                // One point below the top of the phase, so the phase is entered rather than started at.
                boss.Hp = Math.Max(1L, boss.Template.MaxHp * book.PhaseHpBp[phase - 1] / 10000L - 1);
                SendHealth(boss);
                if (boss.Target is null)
                {
                    // Left to itself the boss would never close with a player who has not attacked it.
                    Engage(boss, s);
                }
                return $"{NpcName(boss.Template.NpcId)} HP set to {boss.Hp}/{boss.Template.MaxHp}: phase {phase} begins.";
            }
            case "cast":
            {
                // Cast a named skill of the nearest boss now, aimed at the GM.
                var boss = NearestBoss(s);
                if (boss is null)
                {
                    return "No boss with special skills near you.";
                }
                return GmCastBossSkill(boss, s, int.Parse(args[1], CultureInfo.InvariantCulture));
            }
            case "kill":
            {
                var boss = NearestBoss(s, anyMonster: true);
                if (boss is null)
                {
                    return "No monster near you.";
                }
                await KillAsync(boss);
                return NpcName(boss.Template.NpcId) + " removed (no rewards).";
            }
            default:
                // Any other op is an error; parsing a missing argument also throws.
                throw new ArgumentException(nameof(op));
        }
    }

    /// <summary>Cast a boss skill at a target right away, unless the boss is dead or still busy.</summary>
    internal bool CastBossSkillNow(MonsterUnit boss, GameSession target, int id)
    {
        var now = NowMs;
        if (boss.Dead || boss.BusyUntilMs > now || boss.Template.Skills is not { } book)
        {
            return false;
        }
        var index = Array.FindIndex(book.Skills, k => k.Id == id);
        if (index < 0)
        {
            return false;
        }
        var rt = boss.BossSkills ??= new BossSkillRuntime(book);
        rt.Engaged = true;
        StartBossSkill(boss, target, null, rt, index, now);
        return true;
    }

    /// <summary>A GM casting a named skill of a boss at themselves, in addition to the monster's ordinary move.</summary>
    internal string GmCastBossSkill(MonsterUnit boss, GameSession s, int id)
    {
        if (boss.Template.Skills is not { } book)
        {
            return NpcName(boss.Template.NpcId) + " has no special skills in its data.";
        }
        var index = Array.FindIndex(book.Skills, k => k.Id == id);
        if (index < 0)
        {
            return $"Skill {id} is not in {NpcName(boss.Template.NpcId)}'s set.";
        }
        if (boss.Target != s)
        {
            // The target is where the skill is aimed; engage so the boss attacks nobody else meanwhile.
            Engage(boss, s);
        }
        var rt = boss.BossSkills ??= new BossSkillRuntime(book);
        rt.Engaged = true;
        StartBossSkill(boss, s, null, rt, index, NowMs);
        return $"{NpcName(boss.Template.NpcId)} casts {_data.TextOf(book.Skills[index].Row, "_iName")} ({id}).";
    }

    /// <summary>The nearest living boss with special skills (or any monster) within 40 metres.</summary>
    private MonsterUnit? NearestBoss(GameSession s, bool anyMonster = false)
    {
        MonsterUnit? best = null;
        var range = 40f;
        foreach (var unit in _world.Map(s.WorldScene).Units)
        {
            if (unit is MonsterUnit m && !m.Dead && (anyMonster || m.Template.Skills is not null)
                && Distance(m, s) is var d && d < range)
            {
                best = m;
                range = d;
            }
        }
        return best;
    }

    internal string NpcName(int npc) => _data.Row("NPCConfig", npc) is { } row
        ? _data.TextOf(row, "_kName") : npc.ToString(CultureInfo.InvariantCulture);

    private string Describe(int npc, BossSkillBook? book, MonsterUnit? live, long now)
    {
        if (book is null)
        {
            return $"{NpcName(npc)} ({npc}) has no special skills in its data: normal attack only.";
        }
        var text = new System.Text.StringBuilder();
        text.Append(CultureInfo.InvariantCulture, $"{NpcName(npc)} ({npc}), {book.Family}: {book.Skills.Length} skill(s)");
        if (book.Phases > 1)
        {
            text.Append(CultureInfo.InvariantCulture, $", phases at HP {string.Join("/", book.PhaseHpBp.Select(p => (p / 100) + "%"))}");
        }
        if (live?.BossSkills is { } rt)
        {
            text.Append(CultureInfo.InvariantCulture, $", now phase {rt.Phase}");
        }
        for (var i = 0; i < book.Skills.Length; i++)
        {
            var s = book.Skills[i];
            text.Append('\n');
            text.Append(CultureInfo.InvariantCulture, $"{s.Id} {_data.TextOf(s.Row, "_iName")} [{s.Logic}] cd {s.CdMs / 1000.0:0.#}s cast {s.BusyMs / 1000.0:0.#}s {s.Area} {s.Radius:0.#}m");
            if (s.FromPhase > 0 || s.ToPhase != int.MaxValue)
            {
                text.Append(CultureInfo.InvariantCulture, $" phase {s.FromPhase}{(s.ToPhase == int.MaxValue ? "+" : s.ToPhase > s.FromPhase ? "-" + s.ToPhase : "")}");
            }
            if (s.Once)
            {
                text.Append(" once");
            }
            if (s.SummonNpc > 0)
            {
                text.Append(CultureInfo.InvariantCulture, $" summons {s.SummonCount}x{s.SummonNpc}");
            }
            if (s.ChargeEffect > 0)
            {
                text.Append(" charge");
            }
            if (s.GroundNpc > 0)
            {
                text.Append(CultureInfo.InvariantCulture, $" places {s.GroundNpc}{(s.GroundBlast > 0 ? $" (blast {s.GroundBlast})" : "")}");
            }
            if (live?.BossSkills is { } runtime)
            {
                text.Append(runtime.ReadyMs[i] == long.MaxValue ? " (spent)"
                    : runtime.ReadyMs[i] <= now ? " (ready)"
                    : string.Create(CultureInfo.InvariantCulture, $" (ready in {(runtime.ReadyMs[i] - now) / 1000.0:0.#}s)"));
            }
        }
        return text.ToString();
    }

    /// <summary>The companion the server has put this monster on, besides — but never instead of — its players.</summary>
    private readonly Dictionary<MonsterUnit, CompanionUnit> _companionTargets = new();

    /// <summary>Attack a companion: the player's partner-monster, an ordinary creature of the map
    /// the client is shown like one.</summary>
    internal Func<MonsterUnit, CompanionUnit, Task>? AttackCompanion { get; set; }

    internal void Engage(MonsterUnit m, CompanionUnit companion)
    {
        if (m.Dead || m.Hp <= 0 || companion.Dead || companion.Hp <= 0
            || m.WorldScene != companion.WorldScene)
        {
            return;
        }
        // First to bite, first served: a creature in the middle of a fight keeps it.
        if (_companionTargets.TryGetValue(m, out var current) && !current.Dead)
        {
            return;
        }
        if (m.Target is null)
        {
            // Wound up, not just set: reaching it is not the same as being allowed to swing, so it
            // does not bite in the second it stops walking.
            m.NextSwingMs = NowMs + CompanionFirstSwingMs;
        }
        _companionTargets[m] = companion;
    }

    /// <summary>A creature that is gone — dead, put away, or with its owner — chases nothing.</summary>
    private Task ForgetCompanionTargets(WorldUnit unit)
    {
        // Checked first so that units removed from a map with no companion targets cost nothing.
        if (_companionTargets.Count == 0)
        {
            return Task.CompletedTask;
        }
        if (unit is MonsterUnit monster)
        {
            _companionTargets.Remove(monster);
        }
        else if (unit is CompanionUnit companion)
        {
            foreach (var chaser in _companionTargets.Where(p => p.Value == companion).Select(p => p.Key).ToArray())
            {
                _companionTargets.Remove(chaser);
            }
        }
        return Task.CompletedTask;
    }

    /// <summary>Chase, hit and lose the companion, the way <see cref="Fight"/> handles a player.</summary>
    private bool FightsCompanion(MonsterUnit m, MapInstance map, long now)
    {
        if (!_companionTargets.TryGetValue(m, out var c))
        {
            return false;
        }
        if (c.Dead || c.Hp <= 0 || c.WorldScene != m.WorldScene || OutOfLeash(m, c.X, c.Z))
        {
            _companionTargets.Remove(m);
            Disengage(m, map);
            return true;
        }
        var dist = Distance(m.X, m.Z, c.X, c.Z);
        // A monster in the middle of a cast counts as in reach, so it does not step away from its
        // cast.
        var inReach = m.BusyUntilMs > now || dist <= m.Template.AttackRange + CompanionReachSlack;
        if (!inReach && m.Template.SpeedCm <= 0)
        {
            // No legs and out of reach: give the companion up.
            _companionTargets.Remove(m);
            return false;
        }
        // A player in sight takes precedence over the companion.
        if (TakesPlayer(m))
        {
            return true;
        }
        m.Returning = false;
        if (inReach)
        {
            if (m.Moving)
            {
                m.Moving = false;
                SendStop(m, now);
            }
            if (m.BusyUntilMs <= now && now >= m.NextSwingMs && AttackCompanion is not null)
            {
                SwingAtCompanion(m, c, now);
            }
            return true;
        }
        if (!m.Moving || now >= m.NextChaseMs)
        {
            m.NextChaseMs = now + CompanionChaseMs;
            var step = Math.Min(MaxSegment, dist - m.Template.AttackRange * CompanionApproachShare);
            if (step > MinChaseStep)
            {
                WalkTo(m, map, m.X + (c.X - m.X) / dist * step, m.Z + (c.Z - m.Z) / dist * step);
            }
        }
        return true;
    }

    /// <summary>Look around between fights and let a player who reaches monster range pick the fight.</summary>
    private bool TakesPlayer(MonsterUnit m)
    {
        if (m.Viewers.Count == 0 || m.Returning || !AttacksOnSight(m) || NearestTarget(m) is not { } player)
        {
            return false;
        }
        Engage(m, player);
        return m.Target == player;
    }

    private void SwingAtCompanion(MonsterUnit m, CompanionUnit target, long now)
    {
        m.NextSwingMs = now + m.Template.SwingIntervalMs;
        m.Face = Angle(m.X, m.Z, target.X, target.Z);
        _loop.TrackRuntimeDetached("monster companion attack", () => AttackCompanion!(m, target));
    }

    private readonly Dictionary<int, MonsterTemplate?> _templates = [];
    private readonly Dictionary<RuntimeMapKey, SpawnState> _spawns = [];
    private readonly Random _random = new();
    private readonly Dictionary<int, MonsterTemplate?> _machineTemplates = [];
    private long _tickNowMs = NowMs;

    /// <summary>Handlers run once for each monster right after it is placed on the map, before it
    /// is handed back to the caller.</summary>
    public List<Func<MonsterUnit, Task>> Born { get; } = [];

    /// <summary>Told of every change of a monster's player target: the monster, the previous target
    /// and the new one.</summary>
    public List<Func<MonsterUnit, GameSession?, GameSession?, Task>> TargetChanged { get; } = [];

    /// <summary>Marching routes between the same pair of spots are the same routes: cache rather than
    /// resolve them again. Keyed by the map and the whole-metre cells of both ends.</summary>
    private readonly Dictionary<(long Scene, int FromCell, int FromCellZ, int ToCell, int ToCellZ), List<(float, float, float)>?> _routes = [];

    private readonly Dictionary<long, HashSet<int>> _ro1PassiveOn = [];
    private readonly Dictionary<SurroundRing, Dictionary<MonsterUnit, int>> _surroundSlots = [];
    private readonly Dictionary<MonsterUnit, SurroundRing> _surroundRings = [];

    public MonsterTemplate? Template(int npcId)
    {
        if (!_templates.TryGetValue(npcId, out var template))
        {
            _templates[npcId] = template = Build(npcId, machine: false);
        }
        return template;
    }

    public MonsterTemplate? MachineTemplate(int npcId)
    {
        if (!_machineTemplates.TryGetValue(npcId, out var template))
        {
            _machineTemplates[npcId] = template = Build(npcId, machine: true);
        }
        return template;
    }

    /// <summary>A monster's attributes: its attribute row, scaled by the NPC's own attribute scales.</summary>
    internal static Dictionary<long, double> TemplateAttributes(GameData data, JsonElement npc, int level)
    {
        var id = GameData.Int(npc, "_iAttribute");
        if (id == 0)
        {
            // Without a direct attribute id, the row id is the variation times 1000 plus the
            // level. For example, variation 12 at level 35 gives 12035.
            id = GameData.Int(npc, "_iAttributeVariated") * 1000 + level;
        }
        var attributes = new Dictionary<long, double>();
        if (data.Row("AttriMonsterConfig", id) is { } row)
        {
            foreach (var (key, value) in GameData.Pairs(row, "_kAttri"))
            {
                attributes[key] = value;
            }
        }
        foreach (var (key, scale) in GameData.Pairs(npc, "_kAttriScale"))
        {
            if (attributes.TryGetValue(key, out var value))
            {
                // The scales are in basis points, so 15000 multiplies the attribute by 1.5.
                attributes[key] = value * scale / 10000d;
            }
        }
        return attributes;
    }

    private MonsterTemplate? Build(int npcId, bool machine)
    {
        if (_data.Row("NPCConfig", npcId) is not { } npc || !machine && GameData.Int(npc, "_iNPCType") != 1)
        {
            return null;
        }
        var level = (int)GameData.Int(npc, "_iLevel");
        var attr = TemplateAttributes(_data, npc, level);
        var ai = (int)GameData.Int(npc, "_iAI");
        var aiRow = _data.Row("AIConfig", ai);
        long A(long id) => (long)Math.Round(attr.GetValueOrDefault(id));
        float Cm(string field, float fallback) => aiRow is { } row && GameData.Int(row, field) is > 0 and var cm ? cm / 100f : fallback;

        var skill = 0;
        var actionMs = 1000;
        var cdMs = 2000;
        var hitPoint = 0.2f;
        var range = 2f;
        var normal = NormalAttack(npcId, npc);
        if (normal == 0 && _reconstructed?.AttackSource(npcId) is { } source && _data.Row("NPCConfig", source) is { } sourceNpc)
        {
            normal = NormalAttack(source, sourceNpc);
        }
        if (normal != 0 && _data.Row("SkillConfig", normal) is { } skillRow)
        {
            skill = (int)normal;
            // The action time is at least 300 ms, and the cooldown never shorter than the action.
            actionMs = (int)Math.Max(300, GameData.Int(skillRow, "_iActionTime"));
            cdMs = (int)Math.Max(actionMs, GameData.Int(skillRow, "_iCD"));
            range = Math.Max(1f, GameData.Int(skillRow, "_iDistanceMax") / 100f);
            if (_data.SkillTemplate(GameData.Int(skillRow, "_iScriptShow")) is { } show
                && show.TryGetProperty("m_kAtkPoints", out var points) && points.ValueKind == JsonValueKind.Array && points.GetArrayLength() > 0
                && GameData.Number(points[0]) is { } point)
            {
                hitPoint = (float)point;
            }
        }
        var speed = (int)(attr.ContainsKey(113) ? A(113) : GameData.Int(npc, "_iSpeed"));
        if (_reconstructed?.SoloTuning(npcId) is { } tuning)
        {
            foreach (var id in new long[] { 101, 103, 104 }.Where(attr.ContainsKey))
            {
                // Solo tuning scales attribute 101 by the first factor and 103 and 104 by the
                // second, in basis points.
                attr[id] = attr[id] * (id == 101 ? tuning.Item1 : tuning.Item2) / 10000d;
            }
        }
        var template = new MonsterTemplate(npcId, level,
            _ro1Hp.TryGetValue(npcId, out var ro1Hp) ? ro1Hp : Math.Max(1L, A(101)),
            A(102), A(103), A(104), A(105), A(106),
            attr.ContainsKey(109) ? A(109) : level + 1,
            attr.ContainsKey(110) ? A(110) : level,
            A(111), speed,
            (int)GameData.Int(npc, "_iElement"), (int)GameData.Int(npc, "_iRace"), (int)GameData.Int(npc, "_iSize"),
            Math.Max(1, (int)GameData.Int(npc, "_iCamp")),
            ai == AggressiveAi || _ro1Aggressive.Contains(npcId),
            speed > 0 ? Cm("_iRoamDis", 0f) : 0f,
            aiRow is { } roam ? (int)Math.Max(2000, GameData.Int(roam, "_iRoamTime")) : 8000,
            Cm("_iViewRange", 5f),
            aiRow is { } unFight && unFight.TryGetProperty("_iUnFightParam", out var param) && param.ValueKind == JsonValueKind.Array
                && param.GetArrayLength() > 0 && GameData.Number(param[0]) is { } leash
                ? (float)leash / 100f : Cm("_iChaseDistance", 18f),
            skill, actionMs, hitPoint, cdMs, range,
            (int)Math.Max(500, GameData.Int(npc, "_iBodyRemainTime")))
        {
            Skills = BossBook(npcId, npc, skill),
            CastSpeed = A(116),
            SurroundDistance = SurroundSpacing(_data, ai),
        };
        AIConfig? aiConfig = aiRow is { } aiElement ? new AIConfig(aiElement) : null;
        template = template with
        {
            BattleCallRange = aiConfig is { BattleCallType: 1 } call ? call.BattleCallDistance / 100f : 0f,
            DamageRadius = DamageRadiusOf(npc),
            IsBoss = new NPCConfig(npc).NPCSubType is 3 or 4 or 6,
            AnswersBattleCall = aiConfig is { BattleCallResponse: 1 },
            // Without AI data a monster heals on return; with it, only when the reset heal buff is
            // among its out-of-fight buffs.
            HealsOnReturn = aiConfig is not { } heal || heal.UnFightBUFF.Contains(ResetHealBuff),
        };
        return template;
    }

    private float DamageRadiusOf(JsonElement npc)
    {
        var config = new NPCConfig(npc);
        var minRadius = _data.Table("PublicParamConfig").TryGetValue("MinCollisionCircleRadius", out var value)
            ? (long)GameData.Number(value).GetValueOrDefault(110d) : 110L;
        return UnitConfig.Get(_data, config.UnitId) is { } unit ? unit.DamageRadius(config, minRadius) : 0f;
    }

    private BossNormalAttacks BossAttacks => _bossAttacks ??= new(_data);

    /// <summary>The skill a monster swings with: a boss's known attack, else the skill marked as normal
    /// attack, else its quickest named swing.</summary>
    private long NormalAttack(int npcId, JsonElement npc)
    {
        var boss = BossAttacks.For(npcId);
        if (boss > 0)
        {
            return boss;
        }
        var skills = new List<(long Id, JsonElement Row)>();
        if (npc.TryGetProperty("_kSkills", out var list) && list.ValueKind == JsonValueKind.Array)
        {
            foreach (var entry in list.EnumerateArray())
            {
                if (GameData.Number(entry) is { } id && _data.Row("SkillConfig", (long)id) is { } row)
                {
                    skills.Add(((long)id, row));
                }
            }
        }
        foreach (var (id, row) in skills)
        {
            if (GameData.Int(row, "_iIsNormalAtk") == 1)
            {
                return id;
            }
        }
        // The fallback swing is the named swing with the shortest cooldown; 0 when none is found.
        return skills.Where(s => BossNormalAttacks.IsNamedSwing(s.Row))
            .OrderBy(s => GameData.Int(s.Row, "_iCD"))
            .Select(s => s.Id)
            .FirstOrDefault();
    }

    /// <summary>
    /// A negative limit means unlimited.
    /// </summary>
    internal static int LimitedCount(int count, int limit) => limit >= 0 ? Math.Min(count, limit) : count;

    private sealed class SpawnState
    {
        public bool InitialSpawned;
        public bool Retired;
        public int Pending;
        // Spawn points already taken by a live monster, per group.
        public readonly Dictionary<int, HashSet<int>> UsedPoints = [];
        public readonly HashSet<MonsterUnit> Units = [];
        public readonly List<(TimeSpan At, Func<Task> Work)> Deadlines = [];
        public readonly TaskCompletionSource Quiesced = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    public Task EnsureSpawnedAsync(long scene)
        => EnsureSpawnedAsync(RuntimeMapKey.Public(scene, 1));

    public async Task EnsureSpawnedAsync(RuntimeMapKey runtime)
    {
        if (runtime.Kind != RuntimeMapKind.PublicLine || _worldData.Map(runtime.SceneEntry) is not { } map)
        {
            return;
        }
        if (!_spawns.TryGetValue(runtime, out var state))
        {
            _spawns[runtime] = state = new SpawnState();
        }
        if (state.InitialSpawned || state.Retired)
        {
            return;
        }
        state.InitialSpawned = true;
        state.Pending++;
        var spawned = 0;
        try
        {
            foreach (var group in map.SpawnGroups)
            {
                if (state.Retired)
                {
                    break;
                }
                if (group.Points.Count == 0)
                {
                    continue;
                }
                if (group.Pool)
                {
                    // A random pool spawns its monsters once, all together, and lets the AI wander them.
                    foreach (var (npcId, min, max) in group.Limits)
                    {
                        if (state.Retired)
                        {
                            break;
                        }
                        if (Template(npcId) is null)
                        {
                            continue;
                        }
                        // Random.Next's upper bound is exclusive, so max+1 makes max itself
                        // possible.
                        var count = LimitedCount(_random.Next(min, max + 1), _spawnLimits.GetValueOrDefault((runtime.SceneEntry, npcId), -1));
                        for (var i = 0; i < count && !state.Retired; i++)
                        {
                            if (await SpawnAsync(runtime, state, map, group, npcId))
                            {
                                spawned++;
                            }
                        }
                    }
                }
                else
                {
                    // A fixed group fills at least one point and never more points than it has,
                    // chosen at random.
                    var total = Math.Min(Math.Max(1, group.Total), group.Points.Count);
                    foreach (var point in group.Points.OrderBy(_ => _random.Next()).Take(total))
                    {
                        if (state.Retired || Template(point.ConfigId) is null)
                        {
                            continue;
                        }
                        if (await SpawnAsync(runtime, state, map, group, point.ConfigId, point))
                        {
                            spawned++;
                        }
                    }
                }
            }
        }
        finally
        {
            EndPending(state);
        }
        _log.LogInformation("Spawned {Count} monsters on {Runtime} {Name}", spawned, runtime, _data.MapName(runtime.SceneEntry));
    }
    private async Task<bool> SpawnAsync(RuntimeMapKey runtime, SpawnState state, MapWorld map, SpawnGroup group, int npcId, SpawnPoint? at = null)
    {
        if (state.Retired)
        {
            return false;
        }
        if (!state.UsedPoints.TryGetValue(group.Id, out var used))
        {
            state.UsedPoints[group.Id] = used = [];
        }
        var point = at ?? group.Points.Where(p => !used.Contains(p.Id)).OrderBy(_ => _random.Next()).FirstOrDefault();
        if (point is null || Template(npcId) is not { } npc)
        {
            return false;
        }
        used.Add(point.Id);
        // The spawn point is snapped to the ground and then to a standable spot.
        var grounded = map.Standable(map.Grounded(new MapPoint(point.X, point.Y, point.Z, point.Face)), 8);
        var unit = new MonsterUnit
        {
            Uid = UidBase | ++_serial,
            SceneEntry = runtime.SceneEntry,
            RuntimeMap = runtime,
            X = grounded.X, Y = grounded.Y, Z = grounded.Z, Face = point.Face,
            Template = npc, Group = group,
            Home = point, Hp = npc.MaxHp,
            BornTimeMs = NowMs,
            NextRoamMs = NowMs + _random.Next(npc.RoamTimeMs),
            Brain = this,
        };
        state.Units.Add(unit);
        await _world.AddUnitAsync(unit);
        // The same retirement race as in SpawnSingleAsync: a unit added after retirement began is
        // removed again at once.
        if (state.Retired)
        {
            if (state.Units.Remove(unit))
            {
                await _world.RemoveUnitAsync(unit);
            }
            return false;
        }
        foreach (var handler in Born)
        {
            await handler(unit);
        }
        return true;
    }

    /// <summary>
    /// Quiesced completes only once the last pending piece of work ends after retirement;
    /// RetireRuntimeAsync awaits it.
    /// </summary>
    private void EndPending(SpawnState state)
    {
        // Each Pending++ must be matched by exactly one call here, including on failure, or a
        // retirement would wait forever.
        if (--state.Pending == 0 && state.Retired)
        {
            state.Quiesced.TrySetResult();
        }
    }
    public bool HasPendingWork(RuntimeMapKey runtime)
        => _spawns.TryGetValue(runtime, out var state) && (state.Pending > 0 || state.Deadlines.Count > 0);
    private void Schedule(SpawnState state, TimeSpan delay, Func<Task> work)
    {
        state.Deadlines.Add((_loop.Now + delay, work));
    }

    public void Tick(GameTime time)
    {
        _tickNowMs = NowMs;
        List<SpawnState>? due = null;
        foreach (var state in _spawns.Values)
        {
            if (!state.Retired && state.Deadlines.Count > 0 && state.Deadlines.Exists(d => d.At <= time.Now))
            {
                (due ??= []).Add(state);
            }
        }
        if (due is not null)
        {
            foreach (var state in due)
            {
                RunDue(state, time.Now);
            }
        }
    }

    private void RunDue(SpawnState state, TimeSpan now)
    {
        // Due work is copied and removed before it starts, so a deadline never runs twice; work
        // that schedules more adds to the list for later ticks.
        var due = state.Deadlines.Where(d => d.At <= now).ToArray();
        state.Deadlines.RemoveAll(d => d.At <= now);
        foreach (var deadline in due)
        {
            // Counted as pending here, before the task starts; RunDeadlineAsync releases it in its
            // finally block.
            state.Pending++;
            _loop.TrackRuntimeDetached("monster deadline", () => RunDeadlineAsync(state, deadline.Work));
        }
    }

    private async Task RunDeadlineAsync(SpawnState state, Func<Task> work)
    {
        try
        {
            if (!state.Retired)
            {
                await work();
            }
        }
        catch (Exception failure)
        {
            _log.LogError(failure, "Monster deadline failed");
        }
        finally
        {
            EndPending(state);
        }
    }

    /// <summary>
    /// The state is removed from _spawns before anything else, so ticks and new spawns no longer
    /// see it while units are being taken down.
    /// </summary>
    public async Task RetireRuntimeAsync(RuntimeMapKey runtime)
    {
        if (!_spawns.Remove(runtime, out var state))
        {
            return;
        }
        state.Retired = true;
        state.Deadlines.Clear();
        foreach (var unit in state.Units.ToArray())
        {
            if (state.Units.Remove(unit))
            {
                await _world.RemoveUnitAsync(unit);
            }
        }
        if (state.Pending > 0)
        {
            await state.Quiesced.Task;
        }
        state.UsedPoints.Clear();
    }

    public Task<MonsterUnit?> SpawnSingleAsync(long scene, int npcId, MapPoint at, long instanceId = 0, int hpRatio = 10000, int damageRatio = 10000, MonsterTemplate? customTemplate = null, bool grounded = true)
        => SpawnSingleAsync(instanceId == 0 ? RuntimeMapKey.Public(scene, 1) : RuntimeMapKey.Private(scene, instanceId), npcId, at, hpRatio, damageRatio, customTemplate, grounded);

    public async Task<MonsterUnit?> SpawnSingleAsync(RuntimeMapKey runtime, int npcId, MapPoint at, int hpRatio = 10000, int damageRatio = 10000, MonsterTemplate? customTemplate = null, bool grounded = true)
    {
        var npc = customTemplate ?? Template(npcId);
        // Both ratios are in basis points and may only scale down, from 1 to 10000; a custom
        // template has to match the npcId it is requested as.
        if (npc is null || npc.NpcId != npcId || _worldData.Map(runtime.SceneEntry) is not { } map || hpRatio is < 1 or > 10000 || damageRatio is < 1 or > 10000)
        {
            return null;
        }
        SpawnState? state = null;
        if (runtime.Kind == RuntimeMapKind.PublicLine)
        {
            if (!_spawns.TryGetValue(runtime, out state))
            {
                _spawns[runtime] = state = new SpawnState();
            }
            if (state.Retired)
            {
                return null;
            }
            // Pending is raised so that a retirement waits on Quiesced until this spawn has
            // finished its await.
            state.Pending++;
        }
        try
        {
            // This scales MaxHp by hpRatio/10000 in two parts, the quotient and the rounded
            // remainder, so large HP values do not overflow long. For example, 123456 at 5000
            // gives 12*5000 + (3456*5000+5000)/10000 = 60000+1728 = 61728.
            npc = npc with { MaxHp = Math.Max(1, npc.MaxHp / 10_000 * hpRatio + (npc.MaxHp % 10_000 * hpRatio + 5_000) / 10_000) };
            // A command spawn is one monster by itself and belongs to no group.
            var point = new SpawnPoint(-1, at.X, at.Y, at.Z, at.Face, npcId);
            var spot = grounded ? map.Grounded(at) : at;
            var unit = new MonsterUnit
            {
                Uid = UidBase | ++_serial,
                SceneEntry = runtime.SceneEntry,
                RuntimeMap = runtime,
                InstanceId = runtime.Kind == RuntimeMapKind.PublicLine ? 0 : runtime.Id,
                X = spot.X, Y = spot.Y, Z = spot.Z, Face = at.Face,
                Template = npc,
                Group = new SpawnGroup(-1, false, 1, 0, [], [point]),
                Home = point, Hp = npc.MaxHp,
                BornTimeMs = NowMs, DamageRatio = damageRatio,
                NextRoamMs = NowMs + _random.Next(npc.RoamTimeMs),
                Brain = this,
            };
            state?.Units.Add(unit);
            await _world.AddUnitAsync(unit);
            // The map may retire while AddUnitAsync is awaited; in that case the unit is taken
            // back out and no Born handlers run.
            if (state?.Retired == true)
            {
                if (state.Units.Remove(unit)) await _world.RemoveUnitAsync(unit);
                return null;
            }
            // Born handlers run in order and are each awaited before the unit is returned.
            foreach (var handler in Born) await handler(unit);
            return unit;
        }
        finally
        {
            if (state is not null) EndPending(state);
        }
    }

    private void SendStop(MonsterUnit m, long now)
    {
        _loop.TrackRuntimeDetached("monster stop", () => _world.MoveUnitAsync(m, Stop(m, now)));
    }

    private void SendSpeed(MonsterUnit m, long now)
    {
        _loop.TrackRuntimeDetached("monster speed", () => _world.ToUnitViewersAsync(m, CombatService.AoiAttrChange, SpeedChange(m, now)));
    }

    private void SendHealth(MonsterUnit m)
    {
        _loop.TrackRuntimeDetached("monster health", () => _world.ToUnitViewersAsync(m, CombatService.AoiAttrChange, Hp(m)));
    }

    /// <summary>The nearest player who can see this monster, within its view range, that it may attack.</summary>
    private GameSession? NearestTarget(MonsterUnit m)
    {
        GameSession? best = null;
        var bestDistance = float.MaxValue;
        foreach (var player in m.Viewers)
        {
            if (player.Role is null || player.Dead || TargetVisible?.Invoke(m, player) == false
                || Spares?.Invoke(m, player) == true || m.Ignores?.Invoke(player) == true)
            {
                continue;
            }
            var distance = Distance(m, player);
            if (distance <= m.Template.ViewRange && distance < bestDistance)
            {
                bestDistance = distance;
                best = player;
            }
        }
        return best;
    }

    /// <summary>Whether a monster can see a player at all.</summary>
    internal Func<MonsterUnit, GameSession, bool>? TargetVisible { get; set; }

    /// <summary>Whether a monster leaves a player alone.</summary>
    internal Func<MonsterUnit, GameSession, bool>? Spares { get; set; }

    /// <summary>Whether a status effect currently forbids a unit something.</summary>
    internal Func<WorldUnit, int, bool>? Forbidden { get; set; }

    private void StopWhenRooted(MonsterUnit monster, long now)
    {
        if (!monster.Moving || Forbidden?.Invoke(monster, (int)StatusEffect.MovementProhibited) != true)
        {
            return;
        }
        monster.Advance(now);
        monster.Moving = false;
        SendStop(monster, now);
    }

    public void Tick(MonsterUnit m, MapInstance map)
    {
        // A dormant, unseen monster only advances its roam timer, so it does not wake to a backlog
        // of wanders.
        if (m.Viewers.Count == 0 && Dormant(m))
        {
            // A monster nobody can see and nobody is after is not modelled at all until
            // someone looks at it. Only its roam schedule is kept up.
            if (_tickNowMs >= m.NextRoamMs && !m.Dead && m.Hp > 0 && m.Template.RoamDistance > 0)
            {
                ScheduleRoam(m, _tickNowMs);
            }
            return;
        }
        // A public monster whose spawn state is gone or retired is mid-teardown and is given no
        // more AI.
        if (m.RuntimeMap.Kind == RuntimeMapKind.PublicLine && (!_spawns.TryGetValue(m.RuntimeMap, out var spawn) || spawn.Retired)) return;
        if (m.Dead || m.Hp <= 0)
        {
            return;
        }
        var now = NowMs;
        StopWhenRooted(m, now);
        // When a slow expires, any walk in progress is cut and resent at full speed; a monster
        // returning home restarts its walk at double speed.
        if (m.SlowMovementExpireMs > 0 && now >= m.SlowMovementExpireMs)
        {
            m.SlowMovementBp = 0; m.SlowMovementExpireMs = 0;
            if (m.Moving) { m.Advance(now); m.Moving = false; SendStop(m, now); }
            m.NextChaseMs = 0; SendSpeed(m, now);
            if (m.Returning && m.Target is null) WalkTo(m, map, m.Home.X, m.Home.Z, 2f);
        }

        // Complete the current walk first, so everything below sees the real position.
        if (m.Moving)
        {
            m.Advance(now);
            map.Moved(m);
            if (now >= m.EndMs)
            {
                m.Moving = false;
                // A march reports nothing on arrival until it has arrived; where the march is
                // being held, the stop has already been sent.
                if (m.Target is null && (m.March is not { } onArrival || onArrival.Arrived))
                {
                    SendStop(m, now);
                }
            }
        }
        if (m.PetTarget is not null)
        {
            FightPet(m, map, now);
            return;
        }
        if (m.Target is not null)
        {
            Fight(m, map, now);
            return;
        }
        if (_companionTargets.Count > 0 && FightsCompanion(m, map, now))
        {
            return;
        }

        if (m.Viewers.Count > 0 && !m.Returning && LooksAround(m) && AttacksOnSight(m) && NearestTarget(m) is { } nearby)
        {
            Engage(m, nearby);
            return;
        }
        // A monster on a march goes on with it.
        if (m.March is { } march)
        {
            March(m, map, march, now);
            return;
        }
        if (m.Returning && !m.Moving)
        {
            m.Returning = false;
            if (m.Hp < m.Template.MaxHp && !m.KeepsDamage && m.Template.HealsOnReturn)
            {
                m.Hp = m.Template.MaxHp;
                SendHealth(m);
            }
        }
        if (!m.Moving && m.Template.RoamDistance > 0 && ScheduleRoam(m, now) && m.Viewers.Count > 0)
        {
            Roam(m, map);
        }
    }

    /// <summary>A living monster with nothing to do and nobody to be aggressive about.</summary>
    public bool Dormant(MonsterUnit monster) =>
        monster.Dead || monster.Hp <= 0 || !monster.Moving && monster.Target is null
        && monster.PetTarget is null && monster.March is null && !monster.Returning
        && monster.SlowMovementExpireMs == 0
        && (_companionTargets.Count == 0 || !_companionTargets.ContainsKey(monster));

    /// <summary>A monster looks for players on one tick in four, staggered by its uid.</summary>
    private bool LooksAround(MonsterUnit m) => (_tickNowMs / 50 + m.Uid) % LookEveryTicks == 0;

    /// <summary>Set the next wander, and tell the caller whether one was due.</summary>
    private bool ScheduleRoam(MonsterUnit m, long now)
    {
        if (now < m.NextRoamMs)
        {
            return false;
        }
        // The next wander comes after RoamTimeMs plus or minus a quarter of it. For example, 8000
        // gives 6000 to 9999 ms.
        m.NextRoamMs = now + m.Template.RoamTimeMs + _random.Next(-m.Template.RoamTimeMs / 4, m.Template.RoamTimeMs / 4);
        return true;
    }

    /// <summary>Lower how fast a monster moves for a while, rather than freezing it.</summary>
    public async Task ApplySlowAsync(MonsterUnit m, int reductionBp, int durationMs)
    {
        if (m.Dead || m.Template.SpeedCm <= 0 || reductionBp <= 0 || durationMs <= 0) return;
        var now = NowMs;
        // A slow still in force keeps the stronger of the two reductions; a reduction is capped at
        // 9000 bp so the monster never stops entirely.
        m.SlowMovementBp = Math.Max(m.SlowMovementExpireMs > now ? m.SlowMovementBp : 0,
            Math.Clamp(reductionBp, 0, 9000));
        m.SlowMovementExpireMs = Math.Max(m.SlowMovementExpireMs, now + durationMs);
        if (m.Moving)
        {
            m.Advance(now); m.Moving = false;
            await _world.MoveUnitAsync(m, Stop(m, now));
        }
        m.NextChaseMs = 0;
        await _world.ToUnitViewersAsync(m, CombatService.AoiAttrChange, SpeedChange(m, now));
        if (m.Returning && m.Target is null) WalkTo(m, _world.Map(m.WorldScene), m.Home.X, m.Home.Z, 2f);
    }
    private static AOIAttrChange SpeedChange(MonsterUnit m, long now) => new()
    {
        EntityUuid = (ulong)m.Uid,
        Property = { new AoIProperty { Idx = AttributeId.Speed, Data = m.SpeedCm(now), BaseData = m.Template.SpeedCm } },
    };
    internal async Task SetBuffSpeedAsync(MonsterUnit monster, int? speed)
    {
        // A buffed speed never drops to 0 for a monster that can walk, so it is not frozen by a
        // buff.
        int? applied = speed is { } requested ? Math.Max(monster.Template.SpeedCm > 0 ? 1 : 0, requested) : null;
        var changed = (applied ?? monster.Template.SpeedCm) != (monster.BuffSpeedCm ?? monster.Template.SpeedCm);
        monster.BuffSpeedCm = applied;
        if (!changed) return;
        var now = NowMs;
        if (monster.Moving)
        {
            monster.Advance(now);
            monster.Moving = false;
            await _world.MoveUnitAsync(monster, Stop(monster, now));
        }
        monster.NextChaseMs = 0;
        await _world.ToUnitViewersAsync(monster, CombatService.AoiAttrChange, SpeedChange(monster, now));
    }

    /// <inheritdoc />
    public void Engage(MonsterUnit m, GameSession target) => Engage(m, target, false);

    /// <param name="called">
    /// Engagements relayed by a nearby monster's battle call do not relay again: a call carries one jump,
    /// not a chain. Without this, two monsters that answer calls keep each other fighting forever, because
    /// each one's swing invites someone else in.
    /// </param>
    private void Engage(MonsterUnit m, GameSession target, bool called)
    {
        if (m.Dead || m.StaysOutOfBattle || m.WorldScene != target.WorldScene
            || TargetVisible?.Invoke(m, target) == false || Spares?.Invoke(m, target) == true
            || m is { Template.SpeedCm: 0, Template.AttackRange: <= 0f })
        {
            return;
        }
        var wasIdle = m.Target is null;
        if (wasIdle)
        {
            // The first swing waits for its wind-up.
            m.NextSwingMs = NowMs + 300;
        }
        if (!m.Hated.Contains(target))
        {
            m.Hated.Add(target);
        }
        SetTarget(m, target);
        // Wanting a fight is not the same as having lost one, so a walk back does not set this.
        m.Returning = false;
        // Only the first engagement from idle shouts for help, and never one that was itself a
        // reply to a call.
        if (wasIdle && !called && m.Template.BattleCallRange > 0)
        {
            CallIntoBattle(m, target);
        }
    }

    /// <summary>A monster answers a shout for help if it is awake, on the same side, within earshot and
    /// standing in the same place as the caller.</summary>
    private void CallIntoBattle(MonsterUnit caller, GameSession target)
    {
        // Read once rather than per candidate.
        var camp = caller.CampOverride ?? caller.Template.Camp;
        foreach (var unit in _world.Map(caller.WorldScene).Near(caller.X, caller.Z, caller.Template.BattleCallRange).ToList())
        {
            // Helpers must be idle, alive, answering calls, in the same instance and camp, and
            // within the caller's range; Near is filtered again by exact distance.
            if (unit is MonsterUnit m && m != caller && !m.Dead && m.Hp > 0 && m.Target is null
                && m.Template.AnswersBattleCall && m.InstanceId == caller.InstanceId
                && (m.CampOverride ?? m.Template.Camp) == camp
                && Distance(m.X, m.Z, caller.X, caller.Z) <= caller.Template.BattleCallRange)
            {
                Engage(m, target, called: true);
            }
        }
    }

    /// <summary>Change a monster's player target and tell every <see cref="TargetChanged"/> handler.</summary>
    private void SetTarget(MonsterUnit monster, GameSession? target)
    {
        var previous = monster.Target;
        if (previous == target)
        {
            return;
        }
        monster.Target = target;
        if (previous is null && target is not null)
        {
            LeaveRoute(monster);
        }
        // A new target means a new ring: the old slot is given up.
        ReleaseSurroundSlot(monster);
        foreach (var handler in TargetChanged)
        {
            _loop.TrackRuntimeDetached("monster target change", () => handler(monster, previous, target));
        }
    }

    /// <inheritdoc />
    public void Engage(MonsterUnit m, TowerPetUnit target)
    {
        if (m.Dead || m.Hp <= 0 || target.Dead || target.Hp <= 0 || m.InstanceId == 0 || m.WorldScene != target.WorldScene)
        {
            return;
        }
        if (m.PetTarget is null)
        {
            m.NextSwingMs = NowMs + 300;
            if (m.Target is null)
            {
                LeaveRoute(m);
            }
        }
        m.PetTarget = target;
        m.Returning = false;
    }

    private void FightPet(MonsterUnit m, MapInstance map, long now)
    {
        var p = m.PetTarget!;
        if (p.Dead || p.Hp <= 0 || p.Owner.SceneLoading
            || p.WorldScene != m.WorldScene || OutOfLeash(m, p.X, p.Z))
        {
            m.PetTarget = null;
            if (m.Target is null)
            {
                Disengage(m, map);
            }
            return;
        }
        if (m.BusyUntilMs > now)
        {
            if (m.Moving)
            {
                m.Moving = false;
                SendStop(m, now);
            }
            return;
        }
        var dist = Distance(m.X, m.Z, p.X, p.Z);

        // A boss spends its special skills before it resorts to a normal attack.
        if (m.Template.Skills is not null && !m.SpecialsOwnedByMvp && TryBossSkill(m, null, p, dist, now))
        {
            return;
        }
        if (dist <= m.Template.AttackRange + ReachSlack)
        {
            if (m.Moving)
            {
                m.Moving = false;
                SendStop(m, now);
            }
            if (now >= m.NextSwingMs && AttackPet is not null)
            {
                m.NextSwingMs = now + m.Template.SwingIntervalMs;
                m.Face = Angle(m.X, m.Z, p.X, p.Z);
                _loop.TrackRuntimeDetached("monster pet attack", () => AttackPet(m, p));
            }
            return;
        }
        if (m.Template.SpeedCm <= 0)
        {
            return;
        }
        if (!m.Moving || now >= m.NextChaseMs)
        {
            m.NextChaseMs = now + ChaseRepathMs;
            var dx = p.X - m.X; var dz = p.Z - m.Z;
            var step = Math.Min(MaxSegment, dist - m.Template.AttackRange * ApproachShare);
            if (step > MinChaseStep && !WalkTo(m, map, m.X + dx / dist * step, m.Z + dz / dist * step))
            {
                WalkAround(m, map, p.X, p.Z, now);
            }
        }
    }

    private void Fight(MonsterUnit m, MapInstance map, long now)
    {
        var target = m.Target!;
        if (target.Role is null || target.Dead || target.SceneLoading
            || TargetVisible?.Invoke(m, target) is false || target.WorldScene != m.WorldScene
            || OutOfLeash(m, target.Position.X, target.Position.Z))
        {
            if (NextHated(m, target) is { } next)
            {
                SetTarget(m, next);
                return;
            }
            Disengage(m, map);
            return;
        }
        if (m.BusyUntilMs > now)
        {
            // Casting: whatever the monster was walking toward is no longer the plan.
            if (m.Moving)
            {
                m.Moving = false;
                SendStop(m, now);
            }
            return;
        }
        var dist = Distance(m, target);

        // A boss with special skills makes those its own plan, out of range or in.
        if (m.Template.Skills is not null && !m.SpecialsOwnedByMvp && TryBossSkill(m, target, null, dist, now))
        {
            return;
        }
        var inReach = dist <= m.Template.AttackRange + ReachSlack;
        // Out of reach, or between swings, a monster that surrounds takes its place in the ring first.
        if ((!inReach || !SwingHolds(m, now))
            && SurroundSlot(m, target) is { } slot && WalksToSlot(m, map, slot, inReach, now))
        {
            return;
        }
        if (inReach)
        {
            Swing(m, target, now);
            return;
        }
        if (m.Template.SpeedCm <= 0)
        {
            return; // a stationary monster: the target just leaves its reach
        }
        if (!m.Moving || now >= m.NextChaseMs)
        {
            m.NextChaseMs = now + ChaseRepathMs;
            var dx = target.Position.X - m.X;
            var dz = target.Position.Z - m.Z;
            var dist2 = MathF.Sqrt(dx * dx + dz * dz);
            // The monster closes to 80% of its attack range rather than the edge, with each leg
            // capped at MaxSegment so it re-aims every ChaseRepathMs.
            var step = Math.Min(MaxSegment, dist2 - m.Template.AttackRange * ApproachShare);
            // When the straight line is blocked, it falls back to a navmesh path, tried at most
            // once per PathBackoffMs.
            if (step > MinChaseStep && !WalkTo(m, map, m.X + dx / dist2 * step, m.Z + dz / dist2 * step))
            {
                WalkAround(m, map, target.Position.X, target.Position.Z, now);
            }
        }
    }
    private static bool OutOfLeash(MonsterUnit m, float x, float z)
        => Distance(LeashX(m), LeashZ(m), x, z) > m.Template.LeashDistance + (m.Template.SpeedCm > 0 ? m.Template.AttackRange + ReachSlack : 0f);

    private void Swing(MonsterUnit m, GameSession target, long now)
    {
        if (m.Moving)
        {
            m.Moving = false;
            SendStop(m, now);
        }
        if (now >= m.NextSwingMs && Attack is not null)
        {
            // The countdown starts only once the swing has actually been sent.
            m.NextSwingMs = now + m.Template.SwingIntervalMs;
            m.Face = Angle(m.X, m.Z, target.Position.X, target.Position.Z);
            _loop.TrackRuntimeDetached("monster attack", () => Attack(m, target));
        }
    }

    /// <summary>
    /// A monster leaves its victim and tries the nearest one left in its hatred. Players who have stopped
    /// being fighting targets are dropped from the list first.
    /// </summary>
    private GameSession? NextHated(MonsterUnit m, GameSession lost)
    {
        m.Hated.Remove(lost);
        // Invalid entries are pruned before picking, so the next target is the nearest valid one.
        m.Hated.RemoveAll(p => p.Role is null || p.Dead || p.SceneLoading
            || p.WorldScene != m.WorldScene
            || TargetVisible?.Invoke(m, p) is false || OutOfLeash(m, p.Position.X, p.Position.Z));
        return m.Hated.Count == 0 ? null
            : m.Hated.MinBy(p => Distance(m.X, m.Z, p.Position.X, p.Position.Z));
    }
    private bool WalkAround(MonsterUnit m, MapInstance map, float x, float z, long now)
    {
        // Failed path searches back off for PathBackoffMs, so a monster stuck behind a wall does
        // not pathfind every tick.
        if (now < m.NextPathMs || _worldData.Map(m.SceneEntry)?.Nav is not { } nav) return false;
        m.NextPathMs = now + PathBackoffMs;
        var path = nav.FindPath(m.X, m.Y, m.Z, x, z, MaxSegment, 60000);
        if (path is null) return false;
        foreach (var (px, _, pz) in path)
        {
            // The monster walks only to the first waypoint that is further than MinChaseStep away;
            // the chase repaths again later.
            if (Distance(m.X, m.Z, px, pz) > MinChaseStep) return WalkTo(m, map, px, pz);
        }
        return false;
    }

    /// <summary>
    /// The target got away (dead or logged out): drop it and walk back to where this
    /// monster was born.
    /// </summary>
    private void Disengage(MonsterUnit m, MapInstance map)
    {
        m.Hated.Clear();
        // The fight is over: whatever a boss still had running stops with it.
        EndBossSkills(m, interrupt: true);
        // SetTarget already released this monster's slot in the ring.
        SetTarget(m, null);
        m.PetTarget = null;
        // A marching monster leaves its fight to resume the march from where it is, without
        // walking home; its route is replanned.
        if (m.March is { } march)
        {
            // Back on the march, from wherever the fight left it.
            march.Route.Clear();
            march.Arrived = false;
            march.Failures = 0;
            return;
        }
        m.Returning = true;
        if (m.Template.SpeedCm > 0)
        {
            WalkTo(m, map, m.Home.X, m.Home.Z, 2f);
        }
    }

    private void Roam(MonsterUnit m, MapInstance map)
    {
        var angle = _random.NextDouble() * Math.PI * 2;
        var distance = (float)(_random.NextDouble() * m.Template.RoamDistance);
        WalkTo(m, map, m.Home.X + (float)Math.Cos(angle) * distance, m.Home.Z + (float)Math.Sin(angle) * distance);
    }

    private bool WalkTo(MonsterUnit m, MapInstance map, float x, float z, float speedFactor = 1f)
    {
        if (m.Dead || Forbidden?.Invoke(m, (int)StatusEffect.MovementProhibited) == true)
        {
            return false;
        }
        var nav = _worldData.Map(m.SceneEntry)?.Nav;
        var height = nav?.WalkHeight(x, z, m.Y) ?? m.Y;
        if (nav is not null && !nav.CanWalk(m.X, m.Y, m.Z, x, z))
        {
            return false; // water or a wall between us and it
        }
        var dx = x - m.X;
        var dz = z - m.Z;
        var total = MathF.Sqrt(dx * dx + dz * dz);
        // Moves shorter than 10 cm are skipped, which also keeps the division below from using a
        // near-zero distance.
        if (total < 0.1f)
        {
            return false;
        }
        var now = NowMs;
        var speed = m.SpeedCm(now) / 100f * speedFactor;
        m.FromX = m.X; m.FromY = m.Y; m.FromZ = m.Z;
        m.ToX = x; m.ToY = height; m.ToZ = z;
        m.StartMs = now;
        // The move lasts at least 1 ms. For example, 5 m at 250 cm/s is 2000 ms; a factor of 2
        // makes it 1000 ms.
        m.EndMs = now + (long)Math.Max(1, total / speed * 1000f);
        m.SegmentSpeed = speed;
        m.Moving = true;
        m.Face = Angle(m.X, m.Z, x, z);

        _loop.TrackRuntimeDetached("monster move", () => _world.MoveUnitAsync(m, new MovementChangeNtf
        {
            Uid = m.Uid,
            TransType = MovementTransitionType.MoveTransNormal,
            MovementInfo = new MovementInfo
            {
                Pos = new Vec3 { X = m.X, Y = m.Y, Z = m.Z },
                ServerTime = now,
                MoveDuration = (int)(m.EndMs - now),
                Face = m.Face,
                MoveType = MovementType.MoveTypeWalk,
                MovementWalk = new MovementWalk { Dir = m.Face, Speed = speed, Acc = 0f, EndHeight = height },
            },
        }));
        return true;
    }

    private static MovementChangeNtf Stop(MonsterUnit m, long now) => new()
    {
        Uid = m.Uid,
        TransType = MovementTransitionType.MoveTransNormal,
        MovementInfo = new MovementInfo { Pos = m.Pos, ServerTime = now, Face = m.Face, MoveType = MovementType.MoveTypeNone },
    };

    public static AOIAttrChange Hp(MonsterUnit m) => new()
    {
        EntityUuid = (ulong)m.Uid,
        Property = { new AoIProperty { Idx = AttributeId.Hp, Data = m.Dead ? 0 : m.Hp } },
    };

    public async Task KillAsync(MonsterUnit m)
    {
        if (m.Dead)
        {
            return;
        }
        if (m.Moving)
        {
            var now = NowMs;
            m.Advance(now);
            m.Moving = false;
            await _world.MoveUnitAsync(m, new MovementChangeNtf
            {
                Uid = m.Uid,
                MovementInfo = m.CurrentMovement(now),
            });
        }
        m.Dead = true;
        m.Moving = false;
        m.Hated.Clear();
        EndBossSkills(m, interrupt: true);
        SetTarget(m, null);
        m.PetTarget = null;
        await _world.ToUnitViewersAsync(m, CombatService.AoiAttrChange, Hp(m));
        await _world.ToUnitViewersAsync(m, CombatService.EntityBaseChange, m.StateChange());

        if (m.RuntimeMap.Kind != RuntimeMapKind.PublicLine)
        {
            // A private instance has no spawn state: its corpse is simply removed after the body
            // time.
            _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(m.Template.BodyRemainMs + 200), () => _world.RemoveUnitAsync(m));
            return;
        }
        // The corpse is taken off the map, and the group's timer puts a fresh one in its place.
        if (!_spawns.TryGetValue(m.RuntimeMap, out var state) || state.Retired)
        {
            return;
        }
        // The corpse stays for the body time plus 200 ms before removal; the respawn timer starts
        // only after that, and at no less than 1 second.
        Schedule(state, TimeSpan.FromMilliseconds(m.Template.BodyRemainMs + 200), async () =>
        {
            // Units.Remove doubles as a claim, so a corpse already taken down by retirement is
            // neither removed twice nor respawned.
            if (state.Retired || !state.Units.Remove(m))
            {
                return;
            }
            await _world.RemoveUnitAsync(m);
            // A command spawn has group id -1 and is never respawned.
            if (state.Retired || m.Group.Id < 0)
            {
                return;
            }
            if (state.UsedPoints.TryGetValue(m.Group.Id, out var used))
            {
                used.Remove(m.Home.Id);
            }
            Schedule(state, TimeSpan.FromSeconds(Math.Max(1, m.Group.RespawnSeconds)), async () =>
            {
                if (!state.Retired && _worldData.Map(m.SceneEntry) is { } map)
                {
                    await SpawnAsync(m.RuntimeMap, state, map, m.Group, m.Template.NpcId);
                }
            });
        });
    }

    public static float Distance(WorldUnit u, GameSession p) => Distance(u.X, u.Z, p.Position.X, p.Position.Z);

    public static float Distance(float ax, float az, float bx, float bz)
    {
        var ddx = ax - bx;
        var ddz = az - bz;
        return MathF.Sqrt(ddx * ddx + ddz * ddz);
    }

    /// <summary>
    /// 0‒360 yaw that makes a model facing +Z face a vector.
    /// atan2(dx, dz): 0 faces +Z, 90 faces +X. Used directly as the monster's Face.
    /// </summary>
    public static float Angle(float fromX, float fromZ, float toX, float toZ)
    {
        var a = MathF.Atan2(toX - fromX, toZ - fromZ) * 180f / MathF.PI;
        return a < 0 ? a + 360f : a;
    }

    /// <summary>
    /// The centre a monster is kept close to: its current march's, else the spot it was born at.
    /// </summary>
    private static float LeashX(MonsterUnit m) => m.March?.LeashX ?? m.Home.X;
    private static float LeashZ(MonsterUnit m) => m.March?.LeashZ ?? m.Home.Z;

    /// <summary>
    /// A marching monster's leash moves to where it picks its fight, so it is not dragged back to the
    /// spot it was born at.
    /// </summary>
    private static void LeaveRoute(MonsterUnit m)
    {
        if (m.March is { } march)
        {
            march.LeashX = m.X;
            march.LeashZ = m.Z;
        }
    }

    /// <summary>
    /// Walks a commanded monster along its route, then holds it there. Returning home and fighting
    /// both preempt it, so an encounter on the way costs nothing.
    /// </summary>
    private void March(MonsterUnit m, MapInstance map, MonsterMarch march, long now)
    {
        if (march.Arrived || march.Halted || march.Failures >= MarchGiveUp || m.Moving || m.Template.SpeedCm <= 0 || m.BusyUntilMs > now)
        {
            return;
        }
        // Arrival is checked before any planning, so a march already at its goal never pathfinds.
        if (Distance(m.X, m.Z, march.GoalX, march.GoalZ) <= march.ArriveRadius)
        {
            march.Arrived = true;
            march.Route.Clear();
            SendStop(m, now);
            return;
        }
        // A point left over from an earlier leg of the trip may already be behind us.
        while (march.Route.Count > 0 && Distance(m.X, m.Z, march.Route[0].Item1, march.Route[0].Item3) < MinChaseStep)
        {
            march.Route.RemoveAt(0);
        }
        if (march.Route.Count > 0 || PlanMarch(m, march))
        {
            if (WalkTo(m, map, march.Route[0].Item1, march.Route[0].Item3))
            {
                march.Route.RemoveAt(0);
                march.Failures = 0;
                return;
            }
            march.Route.Clear();
        }
        // After MarchGiveUp failures in a row, March returns early until the march is reset.
        if (++march.Failures >= MarchGiveUp)
        {
            // Giving up: the monster stays where it ended up.
            SendStop(m, now);
        }
    }

    /// <summary>
    /// Holds a marching monster where it stands, or lets it go on. Returns false for a monster that is
    /// not on a march at all, and for an order already in force.
    /// </summary>
    internal async Task<bool> HoldMarchAsync(MonsterUnit m, bool hold)
    {
        if (m.March is not { } march || march.Halted == hold)
        {
            return false;
        }
        march.Halted = hold;
        if (!hold)
        {
            return true;
        }
        march.Route.Clear();
        if (m.Moving)
        {
            var now = NowMs;
            m.Advance(now);
            m.Moving = false;
            await _world.MoveUnitAsync(m, Stop(m, now));
        }
        return true;
    }

    /// <summary>
    /// Finds a way to the march's goal, end to end so the walk can turn at each bend the path has.
    /// False means no way was found.
    /// </summary>
    private bool PlanMarch(MonsterUnit m, MonsterMarch march)
    {
        if (_worldData.Map(m.SceneEntry)?.Nav is not { } nav)
        {
            // No walkability data for this map: go straight.
            march.Route.Add((march.GoalX, m.Y, march.GoalZ));
            return true;
        }
        // The cache key uses whole-metre cells, so nearby starts share one route. When the cache
        // is full it is emptied whole rather than evicted entry by entry.
        var key = (m.SceneEntry, (int)MathF.Floor(m.X), (int)MathF.Floor(m.Z), (int)MathF.Floor(march.GoalX), (int)MathF.Floor(march.GoalZ));
        // Re-answer a failure: the cached answer may be what keeps it stuck.
        if (march.Failures > 0 || !_routes.TryGetValue(key, out var points))
        {
            if (_routes.Count >= RouteCacheSize)
            {
                _routes.Clear();
            }
            _routes[key] = points = nav.FindPath(m.X, m.Y, m.Z, march.GoalX, march.GoalZ, MaxSegment, 60000);
        }
        if (points is null || points.Count == 0)
        {
            return false;
        }
        march.Route.AddRange(points);
        return true;
    }

    /// <summary>Distinct pairs of route ends kept before the cache is cleared.</summary>
    private const int RouteCacheSize = 512;

    private static HashSet<int> Ro1Aggressive(ServerOptions? options)
        => options?.Ro1AggressiveMonsters == true ? [.. LoadRo1AggressiveMonsters().Keys] : [];

    /// <summary>
    /// Whether a monster attacks players it sees: it is aggressive, and not made passive on this open map.
    /// </summary>
    private bool AttacksOnSight(MonsterUnit m)
        => m.Template.Aggressive
           && (m.InstanceId != 0 || !Ro1PassiveOn(m.SceneEntry).Contains(m.Template.NpcId));

    internal IReadOnlySet<int> Ro1PassiveOn(long scene)
    {
        // With no gap configured, or an empty aggressive list, nothing is gated.
        if (_ro1MaxLevelGap <= 0 || _ro1Aggressive.Count == 0)
        {
            return NoneGated;
        }
        if (!_ro1PassiveOn.TryGetValue(scene, out var found))
        {
            _ro1PassiveOn[scene] = found = MapConfig.Get(_data, scene) is { } config && config.SceneType == OutSideScene
                && config.CaveBelongsTo == 0 && _worldData.Map(scene) is { } map
                ? Ro1PassiveNpcs(map.SpawnGroups, PoolMonster, _ro1MaxLevelGap)
                : [];
        }
        return found;
    }

    /// <summary>A pool monster's level, and whether its aggression may be gated: it is on the
    /// aggressive list, but aggressive by neither its own AI nor its boss rank.</summary>
    private (int Level, bool Gated)? PoolMonster(int npcId)
    {
        if (Template(npcId) is not { } template)
        {
            return null;
        }
        var gated = _ro1Aggressive.Contains(npcId) && NPCConfig.Get(_data, npcId) is { } row
            && row.Ai != AggressiveAi
            && row.NPCSubType is not (3 or 4 or 6);
        return (template.Level, gated);
    }

    /// <summary>A monster counts toward a map's lowest level only if it makes up at least this share,
    /// in percent, of the map's spawns.</summary>
    internal const int Ro1GateMinSharePercent = 10;

    /// <summary>The gated monsters of a map whose level lies more than <paramref name="gap"/> above the
    /// lowest level among the map's common monsters: they stay passive there.</summary>
    internal static HashSet<int> Ro1PassiveNpcs(IEnumerable<SpawnGroup> groups, Func<int, (int Level, bool Gated)?> monster, int gap)
    {
        var counts = new Dictionary<int, (int Level, bool Gated, long Count)>();
        foreach (var group in groups)
        {
            IEnumerable<(int Npc, long Count)> entries = group.Pool
                ? group.Limits.Where(l => l.Item3 > 0).Select(l => (l.Item1, (long)l.Item3))
                : group.Points.Select(p => (p.ConfigId, 1L));
            foreach (var (npc, count) in entries)
            {
                if (counts.TryGetValue(npc, out var known))
                {
                    counts[npc] = (known.Level, known.Gated, known.Count + count);
                }
                else if (monster(npc) is { Level: > 0 } found)
                {
                    counts[npc] = (found.Level, found.Gated, count);
                }
            }
        }
        var total = counts.Values.Sum(m => m.Count);
        // A monster counts as common when it makes up at least 10% of the map's spawns. For
        // example, with 200 spawns in total, it needs at least 20.
        var common = counts.Values.Where(m => m.Count * 100 >= total * Ro1GateMinSharePercent).ToList();
        if (common.Count == 0)
        {
            return [];
        }
        var lowest = common.Min(m => m.Level);
        // Only gated monsters are made passive, and only when their level is more than gap above
        // the lowest level among common monsters.
        return counts.Where(e => e.Value.Gated && e.Value.Level - lowest > gap).Select(e => e.Key).ToHashSet();
    }

    /// <summary>
    /// Embedded list of monsters that attack on sight, written by reconstruction and read by the server.
    /// </summary>
    public const string Ro1AggressiveResource = "LansaNix.Server.Reconstructed.ro1-aggressive-monsters.json";

    public sealed record Ro1AggressiveMonster(int NpcId, string Name, int Ro1Id, string AegisName, string Ro1Name, string Match, string Why);

    public static IReadOnlyDictionary<int, Ro1AggressiveMonster> LoadRo1AggressiveMonsters()
    {
        using var stream = typeof(MonsterService).Assembly.GetManifestResourceStream(Ro1AggressiveResource)
            ?? throw new InvalidOperationException("Embedded Reconstructed/ro1-aggressive-monsters.json is missing.");
        using var document = JsonDocument.Parse(stream);
        var monsters = new Dictionary<int, Ro1AggressiveMonster>();
        foreach (var entry in document.RootElement.GetProperty("monsters").EnumerateObject())
        {
            var npc = int.Parse(entry.Name, CultureInfo.InvariantCulture);
            var value = entry.Value;
            var ro1 = value.GetProperty("ro1");
            monsters[npc] = new(npc, value.GetProperty("name").GetString() ?? "", ro1.GetProperty("id").GetInt32(),
                ro1.GetProperty("aegisName").GetString() ?? "", ro1.GetProperty("name").GetString() ?? "",
                value.GetProperty("match").GetString() ?? "", value.GetProperty("why").GetString() ?? "");
        }
        return monsters;
    }

    /// <summary>Embedded list of monster HP overrides, written by reconstruction and read by the server.</summary>
    public const string Ro1MonsterHpResource = "LansaNix.Server.Reconstructed.ro1-monster-hp.json";

    public sealed record Ro1MonsterHpEntry(int NpcId, string Name, int Ro1Id, int Ro1Hp, int Hp, string Why);

    private static Dictionary<int, int> Ro1Hp(ServerOptions? options)
        => options?.Ro1MonsterHp == true ? LoadRo1MonsterHp().ToDictionary(e => e.Key, e => e.Value.Hp) : [];

    public static IReadOnlyDictionary<int, Ro1MonsterHpEntry> LoadRo1MonsterHp()
    {
        using var stream = typeof(MonsterService).Assembly.GetManifestResourceStream(Ro1MonsterHpResource)
            ?? throw new InvalidOperationException("Embedded Reconstructed/ro1-monster-hp.json is missing.");
        using var document = JsonDocument.Parse(stream);
        var monsters = new Dictionary<int, Ro1MonsterHpEntry>();
        foreach (var value in document.RootElement.GetProperty("monsters").EnumerateArray())
        {
            var entry = new Ro1MonsterHpEntry(value.GetProperty("npc").GetInt32(), value.GetProperty("name").GetString() ?? "",
                value.GetProperty("ro1Id").GetInt32(), value.GetProperty("ro1Hp").GetInt32(), value.GetProperty("hp").GetInt32(),
                value.GetProperty("why").GetString() ?? "");
            monsters[entry.NpcId] = entry;
        }
        return monsters;
    }

    /// <summary>The spacing between monsters that surround their target, or 0 for an AI that does not.</summary>
    private static float SurroundSpacing(GameData data, int ai)
    {
        if (AIConfig.Get(data, ai) is { } config && config.IsSurround == 1 && config.SurroundDistance > 0)
        {
            return config.SurroundDistance / 100f;
        }
        return 0f;
    }

    /// <summary>The spot on the ring around the target that this monster holds, or null when it does
    /// not surround or its spot cannot be reached from the target.</summary>
    private (float X, float Z)? SurroundSlot(MonsterUnit m, GameSession target)
    {
        var spacing = m.Template.SurroundDistance;
        if (spacing <= 0 || m.Template.SpeedCm <= 0)
        {
            return null;
        }
        var radius = m.Template.AttackRange * ApproachShare;
        // The ring's slot count follows from its circumference. For example, a 2.5 m range gives
        // radius 2 m; with 1 m spacing that is floor(2π·2/1) = 12 slots. There is always at least
        // one.
        var ring = new SurroundRing(target, radius, Math.Max(1, (int)(MathF.Tau * radius / spacing)));
        var angle = MathF.Tau * ClaimSlot(m, ring) / ring.Slots;
        var centre = target.Position;
        var x = centre.X + radius * MathF.Cos(angle);
        var z = centre.Z + radius * MathF.Sin(angle);
        // A slot the target cannot walk to is dropped and released, and the monster then chases
        // directly.
        if (_worldData.Map(m.SceneEntry)?.Nav is not { } nav || nav.CanWalk(centre.X, centre.Y, centre.Z, x, z))
        {
            return (x, z);
        }
        ReleaseSurroundSlot(m);
        return null;
    }

    /// <summary>Whether the monster would swing now: it is due, or still inside the first part of its last swing.</summary>
    private bool SwingHolds(MonsterUnit m, long now)
        => Attack is not null && (now >= m.NextSwingMs || now < m.NextSwingMs - m.Template.SwingIntervalMs + m.Template.SkillMs);

    /// <summary>Walk toward the ring spot; true while that walk is what the monster does this tick.</summary>
    private bool WalksToSlot(MonsterUnit m, MapInstance map, (float X, float Z) slot, bool inReach, long now)
    {
        var dist = Distance(m.X, m.Z, slot.X, slot.Z);
        // Inside reach, the monster counts as settled within half the spacing or the 20% reach
        // margin, whichever is smaller, so it does not keep shuffling.
        var settle = Math.Min(m.Template.SurroundDistance / 2f, m.Template.AttackRange * (1f - ApproachShare));
        var headedThere = Distance(m.ToX, m.ToZ, slot.X, slot.Z) <= MinChaseStep;
        if (inReach && !m.Moving && (dist <= MinChaseStep || dist <= settle && !headedThere))
        {
            return false;
        }
        if (m.Moving && (inReach && headedThere || now < m.NextChaseMs))
        {
            return true;
        }
        if (dist <= MinChaseStep)
        {
            return false;
        }
        var step = Math.Min(MaxSegment, dist);
        if (!WalkTo(m, map, m.X + (slot.X - m.X) / dist * step, m.Z + (slot.Z - m.Z) / dist * step))
        {
            return false;
        }
        m.NextChaseMs = now + ChaseRepathMs;
        return true;
    }

    private int ClaimSlot(MonsterUnit m, SurroundRing ring)
    {
        // A ring is a record struct of target, radius and slot count, so a change in any of them
        // claims a fresh slot.
        if (_surroundRings.TryGetValue(m, out var current) && current == ring)
        {
            return _surroundSlots[ring][m];
        }
        ReleaseSurroundSlot(m);
        if (!_surroundSlots.TryGetValue(ring, out var taken))
        {
            _surroundSlots[ring] = taken = [];
        }
        var centre = ring.Target.Position;
        var slot = NearestSlot(ring.Slots, MathF.Atan2(m.Z - centre.Z, m.X - centre.X), taken);
        taken[m] = slot;
        _surroundRings[m] = ring;
        return slot;
    }

    /// <summary>The free slot nearest to the monster's bearing, else the nearest slot of all.</summary>
    private static int NearestSlot(int slots, float bearing, Dictionary<MonsterUnit, int> taken)
    {
        var free = -1;
        var nearest = 0;
        var freeGap = float.MaxValue;
        var nearestGap = float.MaxValue;
        for (var i = 0; i < slots; i++)
        {
            // IEEERemainder wraps the angle difference into the range -π..π, so its absolute value
            // is the shortest arc either way.
            var gap = MathF.Abs(MathF.IEEERemainder(MathF.Tau * i / slots - bearing, MathF.Tau));
            if (gap < nearestGap)
            {
                nearest = i;
                nearestGap = gap;
            }
            if (gap < freeGap && !taken.ContainsValue(i))
            {
                free = i;
                freeGap = gap;
            }
        }
        // When every slot is taken, monsters share the nearest slot instead of getting none.
        return free < 0 ? nearest : free;
    }

    private void ReleaseSurroundSlot(MonsterUnit m)
    {
        if (!_surroundRings.Remove(m, out var ring))
        {
            return;
        }
        // A ring's entry is dropped when its last holder leaves, so the slot map does not grow
        // with old targets.
        if (_surroundSlots.TryGetValue(ring, out var taken) && taken.Remove(m) && taken.Count == 0)
        {
            _surroundSlots.Remove(ring);
        }
    }

    private Task ForgetSurroundSlot(WorldUnit unit)
    {
        if (unit is MonsterUnit monster)
        {
            ReleaseSurroundSlot(monster);
        }
        return Task.CompletedTask;
    }

    private static readonly HashSet<int> NoneGated = [];

    private readonly record struct SurroundRing(GameSession Target, float Radius, int Slots);
}
