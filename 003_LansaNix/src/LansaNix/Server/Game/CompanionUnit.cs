using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// A friendly creature standing with the party in a scripted dungeon scene: it holds its point,
/// strikes the monsters that come within its skills' reach, is fought back like a player and
/// falls like a monster. Its hits are credited through the player DungeonService names.
/// </summary>
public sealed class CompanionUnit(CompanionUnit.Kit kit, World world, CombatService combat) : WorldUnit
{
    /// <summary>One skill of the companion's rotation, from its SkillConfig row.</summary>
    public sealed record Skill(int Id, int ActionMs, float Range, long CooldownMs);

    /// <summary>What a companion of one npc fights with: its template and skills.</summary>
    public sealed record Kit(MonsterTemplate Template, IReadOnlyList<Skill> Skills);

    /// <summary>The kit of an npc: its monster template, with its normal attack and the skills its
    /// NPCConfig row lists; null when the npc has no template or no usable skill.</summary>
    public static Kit? Build(GameData data, MonsterService monsters, int npcId)
    {
        if (monsters.Template(npcId) is not { } template) return null;
        IEnumerable<long> ids = [template.NormalSkill];
        if (data.Row("NPCConfig", npcId) is { } npc && npc.TryGetProperty("_kSkills", out var listed)
            && listed.ValueKind == System.Text.Json.JsonValueKind.Array)
            ids = ids.Concat(listed.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)));
        var skills = ids.Where(id => id > 0).Distinct()
            .Select(id => data.Row("SkillConfig", id) is { } row
                ? new Skill((int)id, (int)Math.Max(1, GameData.Int(row, "_iActionTime")),
                    GameData.Int(row, "_iDistanceMax") is > 0 and var reach ? reach / 100f : template.AttackRange,
                    Math.Max(0, GameData.Int(row, "_iCD")))
                : null)
            .OfType<Skill>().ToArray();
        return skills.Length == 0 ? null : new Kit(template, skills);
    }

    /// <summary>
    /// The skill to use now at a target that far away (0: any reach): the ready one with the
    /// longest cooldown, so specials go before the normal attack; null when none is ready.
    /// </summary>
    public static Skill? Pick(Kit kit, IReadOnlyDictionary<int, long> ready, long now, float distance) =>
        kit.Skills.Where(s => ready.GetValueOrDefault(s.Id) <= now && (distance <= 0 || s.Range >= distance))
            .OrderByDescending(s => s.CooldownMs).ThenBy(s => s.Id).FirstOrDefault();

    /// <summary>When the companion may attack again after using a skill at <paramref name="now"/>.</summary>
    public static long NextAttackMs(Kit kit, Skill skill, long now) =>
        now + Math.Max(skill.ActionMs, kit.Template.SwingIntervalMs);

    private readonly Dictionary<int, long> _ready = [];
    private long _nextAttackMs;
    private MonsterUnit? _target;

    public MonsterTemplate Template => kit.Template;
    public int NpcId => kit.Template.NpcId;
    /// <summary>The scenario point it was placed at.</summary>
    public long Point { get; init; }
    /// <summary>Where it holds: targets are sought around this spot.</summary>
    public float HomeX { get; init; }
    public float HomeZ { get; init; }
    /// <summary>The player its hits and kills are credited to, or null when none is present.</summary>
    public required Func<GameSession?> Credit { get; init; }
    /// <summary>Run once when it falls.</summary>
    public required Func<CompanionUnit, Task> Fell { get; init; }
    public long Hp { get; set; } = kit.Template.MaxHp;
    public bool Dead { get; set; }

    public override void Tick(MapInstance map, GameTime time)
    {
        long now = MonsterService.NowMs;
        if (Dead || Removed || now < _nextAttackMs) return;
        if (_target is not { Dead: false, Hp: > 0 } || _target.WorldScene != WorldScene
            || MonsterService.Distance(HomeX, HomeZ, _target.X, _target.Z) > Template.ViewRange)
            _target = map.Near(HomeX, HomeZ, Template.ViewRange).OfType<MonsterUnit>()
                .Where(m => !m.Dead && m.Hp > 0 && m.InstanceId == InstanceId)
                .OrderBy(m => MonsterService.Distance(X, Z, m.X, m.Z)).ThenBy(m => m.Uid).FirstOrDefault();
        if (_target is not { } target) return;
        var distance = MonsterService.Distance(X, Z, target.X, target.Z);
        if (Pick(kit, _ready, now, distance) is not { } skill) return;
        _ready[skill.Id] = now + skill.CooldownMs;
        _nextAttackMs = NextAttackMs(kit, skill, now);
        Face = MonsterService.Angle(X, Z, target.X, target.Z);
        world.TrackDetached("companion attack", () => combat.CompanionAttackAsync(this, target, skill));
    }

    public override EntityBase Entity()
    {
        var e = new EntityBase
        {
            Uuid = (ulong)Uid, EntityTemplateID = (ulong)Template.NpcId, EntityType = 1,
            EntityCamp = 1, ElementType = Template.Element, Name = "", Face = Face,
            State = Dead ? EntityState.Dead : EntityState.Alive,
            MovementInfo = new MovementInfo { Pos = Pos, Face = Face, ServerTime = MonsterService.NowMs },
            NotifyType = EntityBase.Types.NotifyType.All,
        };
        foreach (var (idx, value) in new[] { (101L, Template.MaxHp), (2000L, Dead ? 0 : Hp), (2002L, (long)Template.Level) })
            e.Property.Add(new AoIProperty { Idx = idx, Data = value, BaseData = value });
        return e;
    }

    /// <summary>Its current HP for the viewers' bars.</summary>
    public AOIAttrChange HpChange() => new()
    {
        EntityUuid = (ulong)Uid,
        Property = { new AoIProperty { Idx = AttributeId.Hp, Data = Dead ? 0 : Hp } },
    };

    /// <summary>Its life state alone, complete enough for the client to act on.</summary>
    public EntityBase StateChange() => new()
    {
        Uuid = (ulong)Uid, NotifyType = EntityBase.Types.NotifyType.Base,
        State = Dead ? EntityState.Dead : EntityState.Alive,
        EntityTemplateID = (ulong)Template.NpcId, EntityCamp = 1, ElementType = Template.Element,
    };
}
