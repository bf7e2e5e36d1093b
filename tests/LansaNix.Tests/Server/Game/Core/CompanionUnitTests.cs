using LansaNix.Server.Game;
using LansaNix.Server.Maps;

namespace LansaNix.Tests.Server.Game.Core;

public sealed class CompanionUnitTests
{
    private static MonsterTemplate Template(int swingMs) => new(
        NpcId: 1200021, Level: 10, MaxHp: 1000, MaxSp: 0, Atk: 10, Matk: 10, Def: 0, Mdef: 0,
        Hit: 0, Flee: 0, Cri: 0, SpeedCm: 300, Element: 1, Race: 0, Size: 0, Camp: 1,
        Aggressive: true, RoamDistance: 0, RoamTimeMs: 0, ViewRange: 8, LeashDistance: 0,
        NormalSkill: 100, SkillMs: 0, HitPointSeconds: 0, SwingIntervalMs: swingMs, AttackRange: 2, BodyRemainMs: 0);

    /// <summary>
    /// The third value is the reach checked against distance; the second is the action time that
    /// NextAttackMs weighs against the swing.
    /// </summary>
    private static readonly CompanionUnit.Skill Normal = new(100, 500, 2f, 0);
    private static readonly CompanionUnit.Skill Special = new(200, 800, 6f, 10_000);

    [Fact]
    public void A_ready_special_goes_before_the_normal_attack()
    {
        var kit = new CompanionUnit.Kit(Template(1000), [Normal, Special]);
        // An empty map means no skill is waiting on a cooldown.
        Assert.Equal(Special, CompanionUnit.Pick(kit, new Dictionary<int, long>(), now: 0, distance: 1));
    }

    [Fact]
    public void A_special_on_cooldown_leaves_the_normal_attack()
    {
        var kit = new CompanionUnit.Kit(Template(1000), [Normal, Special]);
        var ready = new Dictionary<int, long> { [Special.Id] = 5_000 };
        // Ready at 5000: at 4999 the special is one millisecond short, and at 5000 it is usable,
        // so the bound is inclusive.
        Assert.Equal(Normal, CompanionUnit.Pick(kit, ready, now: 4_999, distance: 1));
        Assert.Equal(Special, CompanionUnit.Pick(kit, ready, now: 5_000, distance: 1));
    }

    [Fact]
    public void A_target_beyond_every_reach_gets_no_skill()
    {
        var kit = new CompanionUnit.Kit(Template(1000), [Normal, Special]);
        // 5 is past the normal attack's reach of 2 but within the special's reach of 6; 7 is past
        // both.
        Assert.Equal(Special, CompanionUnit.Pick(kit, new Dictionary<int, long>(), now: 0, distance: 5));
        Assert.Null(CompanionUnit.Pick(kit, new Dictionary<int, long>(), now: 0, distance: 7));
    }

    [Fact]
    public void The_next_attack_waits_for_the_longer_of_the_action_and_the_swing()
    {
        // First case: swing 1000 against action 500 waits 1000. Second: swing 300 against action
        // 800 waits 800.
        Assert.Equal(1_000 + 1_000, CompanionUnit.NextAttackMs(new(Template(1000), [Normal]), Normal, 1_000));
        Assert.Equal(1_000 + 800, CompanionUnit.NextAttackMs(new(Template(300), [Special]), Special, 1_000));
    }
}
