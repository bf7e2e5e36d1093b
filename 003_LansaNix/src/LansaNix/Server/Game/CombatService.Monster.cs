/*
 * Holds the helper objects behind CombatService's monster combat: value pairs of a number and a
 * JSON stage or tick, checks that a session still has the same role, attachment, scene generation
 * and world scene, and a tower pet skill cast. The pet cast checks the pet, the owner and the
 * tower attempt, then picks targets either by radius around the pet or as the single locked
 * target. It works out damage, lowers HP, sends one SkillHit, and then handles survivors and
 * kills. Its finally block still kills and publishes durable kills when an earlier step throws or
 * returns.
 */
namespace LansaNix.Server.Game;

using System.Text.Json;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

public sealed partial class CombatService
{
  private sealed partial class gpb
  {
    /// <summary>
    /// For index i, pairs all[i] with a stage built from ratios[i], using element TetraElements[i]
    /// and the status that TetraStatuses[i] selects; only index 3 also passes statuses[4].
    /// </summary>
    internal (double, JsonElement) asog(int i)
    {
      double point = all[i];
      SkillConfig config = new SkillConfig(asof(ratios[i]));

      return (point, config.AsStage(0L, CombatService.TetraElements[i], [statuses[CombatService.TetraStatuses[i]]], i == 3 ? statuses[4] : null, false));
    }

    /// <summary>
    /// Keeps the caller's point and pairs it with the shared tick unchanged.
    /// </summary>
    internal (double, JsonElement) asoh(double point)
    {
      return (point, tick);
    }

    internal (double, JsonElement) asoi(double point)
    {
      return (point, tick);
    }

    /// <summary>
    /// Gives evenly spaced points from all[0]; with all[0] = 10, gap = 2.5 and i = 4 the point is
    /// 20.
    /// </summary>
    internal (double, JsonElement) asoj(int i)
    {
      return (all[0] + i * gap, tick);
    }
  }

  private sealed class gpc
  {
    public double from;
    public double step;
    public gpb asok;

    /// <summary>
    /// Gives a linear series that reuses gpb's tick; with from = 1, step = 0.5 and i = 3 the point
    /// is 2.5.
    /// </summary>
    internal (double, JsonElement) asol(int i)
    {
      return (from + i * step, asok.tick);
    }
  }

  private sealed class gpg
  {
    public GameSession s;
    public ActiveSkillCast action;

    internal bool asoq()
    {
      return CombatService.Live(s, action);
    }
  }

  private sealed class gps
  {
    public CombatService aspf;
    public MonsterUnit boss;
    public BossSkillRuntime rt;
    public MvpFieldUnit ground;
    public BossSkill skill;

    internal Task aspg()
    {
      return aspf.GroundEndsAsync(boss, rt, ground, skill);
    }
  }

  private sealed class gpt
  {
    public Role recipient;
    public GameSession player;
    public AttachmentLease attachment;
    public long sceneGeneration;
    public long worldScene;
    public MonsterUnit monster;
    public CombatService asph;

    /// <summary>
    /// True only while every captured value still matches; a null recipient fails, a null
    /// attachment passes the cancel test, and the monster must share the player's world scene.
    /// </summary>
    internal bool aspi()
    {
      return recipient != null
        && ReferenceEquals(player.Role, recipient)
        && player.Attachment == attachment
        && attachment?.Cancelled != true
        && !player.SceneLoading
        && player.SceneGeneration == sceneGeneration
        && player.WorldScene == worldScene
        && player.WorldScene == monster.WorldScene
        && asph._sessions.Contains(player);
    }

    internal async Task aspj()
    {
      // Hooks run one after another, and the check is repeated before each one, so a change made
      // by an earlier hook stops the rest with OperationCanceledException; with no hooks nothing
      // happens.
      foreach (Func<GameSession, MonsterUnit, Task> beforeKilled in asph.BeforeKilled)
      {
        if (!aspi())
        {
          throw new OperationCanceledException("Kill recipient changed during reward admission.");
        }

        await beforeKilled(player, monster);
      }
    }
  }

  private sealed class gpx
  {
    public CombatService aspm;
    public MonsterUnit m;
    public Func<GameSession, bool> aspn;

    internal bool aspo(GameSession o)
    {
      // True when the session's current attack target is this monster; a session with no attack
      // gives false.
      return o.Attack?.Target == m;
    }
  }

  private sealed class gpy
  {
    public GameSession s;
    public Role role;
    public AttachmentLease attachment;
    public long generation;
    public long scene;
    public gpx aspp;

    internal bool aspq()
    {
      // The same session checks as aspi, but with no cancel test and no monster scene check.
      return ReferenceEquals(s.Role, role) && s.Attachment == attachment && !s.SceneLoading && s.SceneGeneration == generation && s.WorldScene == scene && aspp.aspm._sessions.Contains(s);
    }
  }

  private sealed partial class gqa
  {
    public int skillId;
    public TowerPetUnit pet;
    public GameSession owner;
    public Role castingRole;
    public JsonElement row;
    public CombatService aspu;

    public MonsterUnit target;

    /// <summary>
    /// Sent as SessionId in both the SkillHit and the SkillEnd notices, so clients can link them to
    /// this cast.
    /// </summary>
    public long castId;

    public AttachmentLease castingAttachment;

    public long castingSceneGeneration;

    internal async Task asqb()
    {
      gqb shared = new();
      shared.asqe = this;

      // If the pet is dead, or the owner is dead, still loading, or now on another role, the cast
      // does nothing.
      if (!pet.Dead && pet.Hp > 0 && !owner.Dead && !owner.SceneLoading && ReferenceEquals(owner.Role, castingRole))
      {
        TowerService.Attempt attempt = owner.TowerAttempt;
        // The owner's attempt must be loaded, unsettled, on the pet's instance and must list this
        // pet.
        if (attempt != null && attempt.Loaded && !attempt.Settled && attempt.InstanceId == pet.InstanceId && attempt.Pets.Contains(pet))
        {
          // Radius is the first _kRange value divided by 100, so 350 gives 3.5; a missing or empty
          // array, or a null number, gives 0.
          shared.radius = row.TryGetProperty("_kRange", out JsonElement range) && range.ValueKind == JsonValueKind.Array && range.GetArrayLength() > 0 ? (float)(LansaNix.Server.Data.GameData.Number(range[0]) ?? 0) / 100f : 0;
          // Clamped so that a zero or negative _iTargetMax still allows one target.
          int targetMax = (int)Math.Max(1L, LansaNix.Server.Data.GameData.Int(row, "_iTargetMax"));
          // Range type 2 with a positive radius searches radius + 1 and keeps the nearest
          // targetMax monsters that pass asqf; otherwise only the locked target counts, and only
          // while it is alive, on the same instance and within the skill Range + 2.
          List<MonsterUnit> targets = LansaNix.Server.Data.GameData.Int(row, "_iRangeType") == 2 && shared.radius > 0
            ? aspu._world.Map(pet.WorldScene).Near(pet.X, pet.Z, shared.radius + 1f).OfType<MonsterUnit>().Where(shared.asqf).OrderBy(m => MonsterService.Distance(pet.X, pet.Z, m.X, m.Z)).Take(targetMax).ToList()
            : !target.Dead && target.Hp > 0 && target.InstanceId == pet.InstanceId && MonsterService.Distance(pet.X, pet.Z, target.X, target.Z) <= pet.AttackSkills.First(s => s.Id == skillId).Range + 2
              ? [target]
              : [];
          if (targets.Count != 0)
          {
            var combatStats = pet.CombatStats;
            var petFighter = new Fighter(combatStats[CombatStat.Str], combatStats[CombatStat.Int], combatStats[CombatStat.Dex], combatStats[CombatStat.Luk], pet.Level, pet.Element);
            SkillHitInfo hit = new()
            {
              SrcID = pet.Uid,
              SkillId = skillId,
              ShowPoint = aspu.HitEffect(LansaNix.Server.Data.GameData.Int(row, "_iScriptShow")),
              SessionId = castId,
              SrcElement = pet.Element
            };
            List<MonsterUnit> acted = [];
            List<MonsterUnit> killed = [];
            try
            {
              foreach (MonsterUnit monster in targets)
              {
                // Skips monsters that are already dead, so they get no damage entry and are not in
                // acted.
                if (monster.Dead || monster.Hp <= 0)
                {
                  continue;
                }
                acted.Add(monster);
                Fighter monsterFighter = aspu.MonsterFighter(monster);
                Romsg.DamageInfo dst = new();
                var (rawDamage, hitResult) = aspu.Damage(petFighter, monsterFighter, row, 0, 0, false);

                long damage = rawDamage;

                // Adjusters are chained: each one gets the previous result, so their order
                // matters.
                foreach (Func<MonsterUnit, long, bool, long> adjust in aspu.MonsterDamageAdjusters)
                {
                  damage = adjust(monster, damage, false);
                }

                long before = monster.Hp;
                // HP is clamped at zero; with Hp 40 and damage 100, Hp becomes 0 and the monster
                // goes into killed.
                monster.Hp = Math.Max(0L, monster.Hp - damage);
                if (monster.Hp == 0)
                {
                  killed.Add(monster);
                }

                await aspu.SettleMonsterHitAsync(owner, monster, before, damage);
                dst.DstID = monster.Uid;
                dst.Damage = damage;
                dst.HitResult = hitResult;
                dst.DstElement = monster.Template.Element;
                dst.IsDead = monster.Hp == 0;
                hit.Dsts.Add(dst);
              }
              // Every viewer of a hit monster, plus the owner, gets the hit exactly once, since
              // Distinct removes sessions that watch several targets.
              foreach (GameSession session in acted
                .SelectMany(static m => m.Viewers)
                .Append(owner)
                .Distinct())
              {
                await session.SendGameAsync(MessageId.SkillHit, hit);
              }
              foreach (MonsterUnit monster in acted)
              {
                gqc kill = new()
                {
                  asqg = shared,
                  monster = monster
                };
                // A return here still runs the finally block, so durable kills are processed even
                // when the attempt settles or the owner dies.
                if (attempt.Settled || owner.Dead)
                {
                  return;
                }
                // Monsters at zero HP without durable death are skipped in this loop: no HP update
                // and no kill call here.
                if (kill.monster.Hp == 0 && !kill.monster.DeathDurable)
                {
                  continue;
                }
                await aspu._world.ToUnitViewersAsync(kill.monster, MessageId.AoiAttrChange, MonsterService.Hp(kill.monster));
                // Survivors are engaged with the pet and enter fighting, and the loop then moves
                // on to the next monster.
                if (kill.monster.Hp > 0)
                {
                  aspu._monsters.Engage(kill.monster, pet);
                  await aspu.FightingAsync(kill.monster);
                  continue;
                }
                // Only monsters that this cast brought to zero go on to the kill steps.
                if (!killed.Contains(kill.monster))
                {
                  continue;
                }
                await aspu._monsters.KillAsync(kill.monster);
                // Sessions picked by asqi lose their attack and are told that their lock is no
                // longer valid.
                foreach (GameSession session in aspu._sessions.All().Where(kill.asqi))
                {
                  session.Attack = null;
                  await session.SendGameAsync(MessageId.SkillEnd, new SkillEndNotify()
                  {
                    SrcID = session.Role.Id,
                    SessionId = castId,
                    Type = SkillEndNotify.Types.SkillEndType.Interrupted,
                    InterruptedInfo = new SkillInterruptedInfo()
                    {
                      Type = SkillInterruptedInfo.Types.SkillInterruptType.LockerInvalid
                    }
                  });
                }
                await aspu.PublishDurableKillAsync(owner, kill.monster, kill.asqj);
              }
            }
            finally
            {
              // Runs for each killed monster still at zero HP with durable death, and calls
              // PublishDurableKillAsync whether or not the try loop already reached it.
              foreach (MonsterUnit monster in killed.Where(static m => m.Hp == 0 && m.DeathDurable))
              {
                gqd durable = new()
                {
                  asqk = shared,
                  monster = monster
                };
                if (!durable.monster.Dead)
                {
                  // A KillAsync failure is logged and not rethrown, so publication is still
                  // attempted.
                  try
                  {
                    await aspu._monsters.KillAsync(durable.monster);
                  }
                  catch (Exception ex)
                  {
                    aspu._log.LogError(ex, "Could not publish durable pet kill {Source}", durable.monster.RewardSource?.Key);
                  }
                }
                await aspu.PublishDurableKillAsync(owner, durable.monster, durable.asql);
                // Finalization runs only if the monster is marked Dead after the kill and publish
                // steps.
                if (durable.monster.Dead)
                {
                  await aspu.FinalizeLethalPublicationAsync(durable.monster);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Uses the same pet-to-monster distance that orders the radius targets.
    /// </summary>
    internal float asqc(MonsterUnit m)
    {
      return MonsterService.Distance(pet.X, pet.Z, m.X, m.Z);
    }
  }
}
