/*
 * Runs support effects for the combat service. A hymn pulse heals eligible allies near a session
 * once a second until an end time, rescheduling itself through the game loop. A pet support cast
 * picks targets among pets and the owner, applies rolled buffs, adds heals for heal kinds, and
 * broadcasts one hit message listing the heals.
 */
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;
namespace LansaNix.Server.Game;
public sealed partial class CombatService : IGameTicker
{
async Task ParryxAsync(GameSession s, LansaNix.Server.Accounts.Role role, long generation, long ends, float metres,
    JsonElement healRow, Func<GameSession, bool> eligible)
{
    // The role and generation captured at scheduling are compared, so a pulse queued before a role
    // switch or scene change does nothing; the end check allows PulseRatioBasis of slack past
    // ends.
    if (!ReferenceEquals(s.Role, role) || s.Dead || s.SceneLoading || s.SceneGeneration != generation || Now > ends + PulseRatioBasis)
        return;
    var group = AlliesNear(s, s.Position, metres).Where(eligible).ToList();
    if (group.Count > 0)
        await CastExtraOnAlliesAsync(s, healRow, group);
    // A new pulse is queued only while one more cooldown still fits before ends, so the chain
    // stops on its own.
    if (Now + ParryCooldownMs <= ends)
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(1), () => ParryxAsync(s, role, generation, ends, metres, healRow, eligible), "hymn of devotion");
}

/// <summary>
/// Captures what one pet support cast needs so RunAsync can run later; castId becomes the SessionId
/// of the hit message.
/// </summary>
sealed class PetSupportCast
{
    public int skillId;
    public CombatService service;
    public GameSession owner;
    public TowerPetUnit pet;
    public LansaNix.Server.Accounts.Role role;
    public JsonElement row;
    public PetCombatRules.Support support;
    public long castId;

    internal bool IsSkill(TowerPetUnit.AttackSkill s) => s.Id == skillId;
    internal async Task RunAsync()
    {
        if (!service.LiveTowerPet(owner, pet) || !ReferenceEquals(role, owner.Role)) return;
        // Range is stored in hundredths, so a first _kRange value of 500 gives a radius of 5.
        var radius = (float)(Numbers(row, "_kRange").FirstOrDefault() / 100.0);
        var count = (int)Math.Max(1, LansaNix.Server.Data.GameData.Int(row, "_iTargetMax"));
        if (Script(row) == "PetSkill_1_QiaoKeHou")
            count = (int)Numbers(row, "_kDescData").ElementAtOrDefault(1);
        var targets = owner.TowerAttempt!.Pets.Where(p => !p.Dead && p.Hp > 0 && p.WorldScene == pet.WorldScene &&
            (ReferenceEquals(p, pet) || (!support.SelfOnly && MonsterService.Distance(pet.X, pet.Z, p.X, p.Z) <= radius)))
            .Select(p => (UnitId: p.Uid, Unit: (TowerPetUnit?)p, D: MonsterService.Distance(pet.X, pet.Z, p.X, p.Z)))
            .ToList();
        // The owner is added with a null unit, so later steps use the character stats and the lock
        // path.
        if (!support.SelfOnly && MonsterService.Distance(pet.X, pet.Z, owner.Position.X, owner.Position.Z) <= radius)
            targets.Add((owner.Role.Id, null, MonsterService.Distance(pet.X, pet.Z, owner.Position.X, owner.Position.Z)));
        var source = pet.CombatStats;
        var hit = new SkillHitInfo { SrcID = pet.Uid, SkillId = skillId, SessionId = castId, SrcElement = pet.Element, ShowPoint = service.HealEffect(LansaNix.Server.Data.GameData.Int(row, "_iScriptShow")) };
        // The pet comes first, then nearer units, with ids breaking ties, before the target count
        // is applied.
        foreach (var r in targets.OrderBy(r => r.UnitId == pet.Uid ? 0 : 1).ThenBy(r => r.D).ThenBy(r => r.UnitId).Take(count))
        {
            // Awaits below can let the pet die or the role change, so liveness is checked again
            // for each target.
            if (!service.LiveTowerPet(owner, pet) || !ReferenceEquals(role, owner.Role)) return;
            var target = r.Unit?.CombatStats ?? service._character.Stats(owner);
            foreach (var t in Tuples(row, "_kBuff1"))
            {
                if (!service.RollBuff(t, out var buffId, out var durationMs) || service._data.Row("BuffConfig", buffId) is not { } buffRow) continue;
                var amount = PetCombatRules.AttributeAmount(buffRow, source, target);
                if (r.Unit is { } supportedPet)
                    await service._buffs.AddSupportAsync(supportedPet, buffId, durationMs, pet.Uid, amount, 1d, false);
                else await service._buffs.AddSupportAsync(owner, buffId, durationMs, pet.Uid, amount);
            }
            var effect = support.Kind switch
            {
                PetCombatRules.SupportKind.AttributeHeal => PetCombatRules.AttributeAmount(row, source, target),
                PetCombatRules.SupportKind.MagicHeal => Math.Max(0L, (long)Math.Floor(source[104] * Numbers(row, "_kDamageParam1").FirstOrDefault() / 10000.0 + Numbers(row, "_kDamageParam2").FirstOrDefault())),
                _ => 0L
            };
            // Buffs are still applied for a buff support; only the heal and hit entry are skipped.
            if (support.Kind == PetCombatRules.SupportKind.Buff) continue;
            // The heal is capped by the gap between stat 101 and stat 2000: effect 300 with 1000
            // and 900 gives 100, and a negative gap gives 0.
            var gain = Math.Min(effect, Math.Max(0, target[101] - target[2000]));
            if (r.Unit is { } healed)
            {
                healed.Hp += gain;
                await service._world.ToUnitViewersAsync(healed, AoiAttrChange, healed.HpChange());
            }
            else
            {
                using (await CharacterService.Lock(owner))
                {
                    if (owner.Dead || owner.SceneLoading || !ReferenceEquals(role, owner.Role)) return;
                    var stats = service._character.Stats(owner);
                    // Recomputed inside the lock because the owner's stats may have changed while
                    // earlier targets were awaited.
                    gain = Math.Min(effect, Math.Max(0, stats[101] - stats[2000]));
                    await service._character.SetHpSpAsync(owner, stats[2000] + gain);
                }
            }
            hit.Dsts.Add(new Romsg.DamageInfo { DstID = r.UnitId, Damage = gain, DamageType = Romsg.DamageType.Heal });
            foreach (var heal in service.Healed) heal(owner, gain);
            foreach (var heal in service.HealedAsync) await heal(owner, gain);
        }
        // Nothing is sent when no heal entry was added, as for a buff support.
        if (hit.Dsts.Count == 0) return;
        // Appending the owner and taking Distinct sends the hit to the owner once even if they are
        // already a viewer.
        foreach (var v in pet.Viewers.Append(owner).Distinct()) await v.SendGameAsync(SkillHit, hit);
    }
}
}
