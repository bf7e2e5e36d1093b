using Google.Protobuf;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading.Channels;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    // The party service can't be a constructor dependency, so the friendly-target test is wired in here.
    public Func<GameSession, GameSession, bool> SameParty { get; set; } = null!;

    // By each buff that reaches its caster too. `selectorRange_!` doesn't exist in any of the seven — the selector
    // clause still *names* the recipient (the caster), so everything else about the skill is unchanged. Verified
    // against the bundle to include every living buff whose `selectorRange_0` is a real class constant but lacks the
    // bang.
    private static bool ReachesCasterToo(string script) =>
        script is "Heal" or "HighHeal" or "S1_Poem" or "Kyrie_Eleison" or "Aspersio";

    // All three of them carry a real `selectorRange_!` of their own — so the instance branch DOES run (the skill goes
    // off as usual), and the apostle's own filter *then* keeps every ally no matter which selector. Only a
    // non-member outs — and that's a server decision, precisely because the seal's own fuhao_ table doesn't name the
    // three itself. (Verified: the skill's branch is still taken for an Enemy cast, where the instance filter then
    // throws everything away.)
    private static bool ReachesAlliesDespiteSelector(string script) =>
        script is "Magnificat" or "ImpositioManus" or "Assumptio";

    // `amIInMyParty(recipient) ? do : out` — outside the party, the recipient is never even looked at afterwards.
    private static bool PartyOnly(string script) =>
        script is "Praefatio" or "Cantocandidus" or "Epiclesis" or "Offertorium";

    // This is Coliseum's mirror of an exception its seal makes (the TRUE literal again: `amIInMyParty(member) ||
    // scriptName === ColuseoHeal`) — the only *different* npc whose caster passes `amIInMyParty`. The bundle itself
    // never evaluates that for anyone, so there is no shipped answer to copy, and this one is a server decision: the
    // member is kept on the same condition the bundle waits for it to use — being one of this caster's batches'
    // recipients (the exact `heal(member) != 0` in `LansaNix.Server.Maps.MonstroCrystalUnit.cs`).
    private bool OutsideThePartyAsLast(GameSession s, GameSession p, string script) =>
        script == "ColuseoHeal" && !ReferenceEquals(p, s) && SameParty?.Invoke(s, p) != true;

    private double HealRatio(GameSession healer, GameSession recipient, JsonElement row, string script)
    {
        // `_kDamageParam1` is a WybDoubleList: every skill authors one entry, and Harmony's is the pair
        // self-minimum-own, other-maximum-party. Only a party member receives the document's second value.
        double[] docs = Numbers(row, "_kDamageParam1");
        // Only the Harmony heal between party members takes the second entry; any other skill, a
        // self-heal or a non-member takes the first, and a row with no entries yields 0.
        return script == "Harmony_Heal" && docs.Length > 1 && SameParty?.Invoke(healer, recipient) == true
            ? docs[1]
            : docs.FirstOrDefault();
    }

    private static bool ShowsBuffHit(string script) => script is
        "Blessing" or "IncreaseAGI" or "CrazyUproar" or "PowerThrust" or "BattleChant" or "Angelus" or
        "Magnificat" or "Suffragium" or "ImpositioManus" or "AdrenalineRush" or "Assumptio" or "CartBoost" or
        "PowerMaximize" or "ShieldReflect" or "DefendingAura" or "ShatteringStrike" or "Guard" or "Shrink";
    private static bool ShowsOnTargetOnly(string script) => script == "ImpositioManus";

    private async Task ShowBuffHitAsync(GameSession s, ActiveSkillCast action, JsonElement row,
        SkillHitInfo hit, IReadOnlyList<GameSession> buffed, string script)
    {
        // The seal carries the hit's effect beside the same references whose first and third selectors name the skill
        // object and the recipients; the damage-shown list independently authors the real durations.
        int show = BuffHitEffect(new SkillConfig(row).ScriptShow);
        // A skill whose show resolves to zero or less sends nothing.
        if (show <= 0) return;
        hit.ShowPoint = show;
        List<GameSession> dsts = ShowsOnTargetOnly(script)
            ? buffed.Where(p => p.Role.Id == action.Request.TargetId).ToList()
            : buffed.ToList();
        // When the target filter leaves nobody but the caster was buffed, the caster is shown
        // instead, so a self-cast still gets an effect.
        if (dsts.Count == 0 && ShowsOnTargetOnly(script) && buffed.Contains(s)) dsts.Add(s);
        foreach (var p in dsts)
            hit.Dsts.Add(new DamageInfo { DstID = p.Role.Id, DamageType = DamageType.DamageShare,
                HitResult = DamageHitResult.Normal, DstElement = 1 });
        // Nothing is sent when no recipient ended up in the list.
        if (hit.Dsts.Count == 0) return;
        // Viewers, the caster and the recipients are merged and de-duplicated, so nobody gets the
        // same hit twice.
        foreach (var viewer in _world.Viewers(s).Append(s).Concat(dsts).Distinct().ToArray())
            await viewer.SendGameAsync(SkillHit, hit);
    }

    private Task SupportSkillOnCastAsync(GameSession s, ActiveSkillCast action,
        IReadOnlyList<MonsterUnit> processed, SkillHitInfo hit) => Script(action.Row) switch
    {
        "Offertorium" => HymnOfDevotionAsync(s, action),
        "GaBanTaYin" => GanbanteinAsync(s, action),
        "Envenom" => EnvenomPoisonAsync(s, action, processed),
        _ => Task.CompletedTask,
    };

    private async Task EnvenomPoisonAsync(GameSession s, ActiveSkillCast action, IReadOnlyList<MonsterUnit> processed)
    {
        // `WybSkillRange` authors the client-side burst, but the settled wire has no child damage row. Preserve the
        // skill instead of inventing either packets or damage: only a cast that processed no monster lets its
        // pre-authored poison materialize on the first living player it struck.
        if (processed.Count > 0 || new SkillConfig(action.Row).LogicData is not [var poisonSkill, ..] ||
            SkillConfig.Get(_data, poisonSkill) is not { } poison) return;
        GameSession? target = action.PlayersStruck.FirstOrDefault(p => !p.Dead);
        // Only the first living struck player is tried, and only when CanPlayerHit allows it.
        if (target is not null && CanPlayerHit(s, target)) await CastExtraOnPlayerAsync(s, poison, target);
    }

    private Task HymnOfDevotionAsync(GameSession s, ActiveSkillCast action)
    {
        if (new SkillConfig(action.Row).DescData is not [var radius, var rowMagnitude, var absoluteHp, var duration, ..]
            || s.Role is not { } role) return Task.CompletedTask;
        float metres = (float)ParseDesc(radius);
        // The heal row drops its first buff and takes the description's magnitude times 100 plus
        // its absolute HP as damage parameters. Example: a magnitude of 5 becomes 500.
        var heal = new SkillConfig(new SkillConfig(new SkillConfig(action.Row).WithoutBuff1())
            .WithDamage([(long)(ParseDesc(rowMagnitude) * 100)], [(long)ParseDesc(absoluteHp)]));
        // The deadline is fixed when the cast happens. Example: a duration of 10 gives ends = Now
        // + 10000 ms, checked against each one-second tick's start.
        long generation = s.SceneGeneration, ends = Now + (long)(ParseDesc(duration) * 1000);
        // The party heal pulses once a second, the first a second after the cast.
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(1), () => ParryxAsync(s, role, generation, ends, metres, heal.Row,
            p => p == s || SameParty?.Invoke(s, p) == true), "hymn of devotion");
        return Task.CompletedTask;
    }

    private async Task GanbanteinAsync(GameSession s, ActiveSkillCast action)
    {
        if (new SkillConfig(action.Row).DescData is not [_, var radius, var count, ..])
            return;
        // Without a target position the sweep centres on the caster.
        Vec3 center = action.Request.TargetPos ?? s.Position;
        // Only traps not already being removed count toward the limit, so a trap in mid-removal
        // does not use up one of the count slots.
        foreach (var trap in _world.Map(s.WorldScene).Units.OfType<SkillObject>()
            .Where(u => !u.Removing && Distance(u.Pos, center) <= ParseDesc(radius))
            .Take((int)ParseDesc(count)).ToArray())
            await RemoveSkillObjectAsync(trap);
    }

    // Damage fold 5: elemental enchantments. An active enchant buff's family decides the attacker's element;
    // without one the element is 0.
    private static int ElementFromBuff(GameSession s)
    {
        foreach (var b in s.Buffs)
        {
            // Expired buffs are skipped even when they are still in the list.
            if (b.ExpireMs <= Now) continue;
            // A buff's family is its config id divided by 100. The first matching active buff
            // decides, so list order matters when several enchants overlap.
            switch (b.ConfigId / 100)
            {
                case 11002 or 20921: return 4;
                case 14113: return 7;
                case 15120: return 6;
            }
        }
        return 0;
    }

    // Equipment-derived armour buffs: the Piety group always yields 7, an active element-armour copy overrides at
    // once, and among passive copies the last match wins. Without any, the element is 1.
    internal int ArmorElement(GameSession p)
    {
        int element = 1;
        foreach (var b in p.Buffs)
        {
            if (b.ExpireMs <= Now) continue;
            int group = b.ConfigId / 100;
            // Piety returns 7 at once, before any armour copy that might come later in the list.
            if (group == PietyGroup) return 7;
            if (group is not (ArmorElementGroup or AngelingArmorGroup) ||
                BuffConfig.Get(_data, b.ConfigId) is not { LogicData: [var raw, ..] }) continue;
            // Copies whose logic data is missing or empty are skipped rather than changing the
            // element.
            if (!b.IsPassive) return (int)raw;   // an active copy overrides the passive ones
            element = (int)raw;
        }
        return element;
    }

    private static DamageAttributes.Kind KindOf(MonsterTemplate t) => t.IsBoss ? DamageAttributes.Kind.Boss : DamageAttributes.Kind.Normal;

    private async Task CleanseByTextAsync(GameSession recipient, JsonElement row, string script)
    {
        // Dragon Howling carries a removal row without a hidden `_kRemoveBuff` selector. Until that frozen purge
        // schema is authored, tuples cannot disprove it; keep text discovery from inventing Heretic/fear knowledge.
        long[]? categories = script switch
        {
            "DragonHowling" => [],
            "KingsGrace" or "BombSuicide1" => [37L],
            "CartBoost" => [33L],
            "Praefatio" => [37L, 33L],
            _ => null,
        };
        // Skills not listed cleanse nothing. DragonHowling maps to an empty list, so it matches no
        // buff but still walks the buffs.
        if (categories is null) return;
        // Most skills use the client's default _kRemoveBuff; only brand keeps its authored exclusion.
        // Praefatio's second row is the bundle's separate junk/punishment list, with no punishment exclusion.
        foreach (var b in recipient.Buffs.ToArray().Where(b => _data.Row("BuffConfig", b.ConfigId) is { } buffRow
            && Script(buffRow) != "Abyss_Eye" && categories.Any(c => CategoryId(buffRow) == c)))
            await _buffs.RemoveAsync(recipient, b);
    }

    private async Task HolyLightBreaksKyrieAsync(GameSession target, JsonElement row)
    {
        // Holy Light's authored `_kRemoveBuff` row is 19/bullet-proof; Kyrie carries that group. This is the
        // damage-resolution branch, not Kyrie's own tick-10 expiry, so both finite and infinite copies leave.
        if (Script(row) != "HolyLight" || new SkillConfig(row).LogicData is not [var group, ..]) return;
        // Every buff in the logic group is removed, whatever its expiry.
        foreach (var b in target.Buffs.ToArray().Where(b => b.ConfigId / 100 == group))
            await _buffs.RemoveAsync(target, b);
    }

    // Recompute the pet's base attributes plus every attribute buff on it.
    internal StatSheet TowerPetStats(TowerPetUnit pet)
    {
        Dictionary<int, double> sheet = pet.BaseAttributes.ToDictionary(p => p.Key, p => p.Value);
        foreach (var (kind, magnitude) in _buffs.UnitAttributes(pet))
            sheet[(int)kind] = sheet.GetValueOrDefault((int)kind) + magnitude;
        StatSheet stats = StatCalculator.Compute(sheet, _data);
        // Attribute 101 is floored at 1, so the stat sheet never publishes a zero or negative
        // value for it.
        stats[101] = Math.Max(1, stats[101]);
        // Slots 2000 to 2002 carry the pet's current HP, the value of stat 102 and the pet's
        // level.
        stats[2000] = pet.Hp; stats[2001] = stats[102]; stats[2002] = pet.Level;
        return stats;
    }

    internal void PopulateTowerPetBuffs(TowerPetUnit pet, EntityBase entity) => _buffs.PopulateEntity(pet, entity);

    private Task PublishTowerPetStatsAsync(WorldUnit unit)
    {
        if (unit is not TowerPetUnit pet) return Task.CompletedTask;
        // CrChangeComp00042 updates its same-instance local mirror before replication. Unlike the player's
        // full attrs table, this service later consumes the named 871/872 deltas independently.
        AOIAttrChange change = new() { EntityUuid = (ulong)pet.Uid };
        StatSheet stats = pet.CombatStats;
        // Ids published before are sent again even when they are absent now, so viewers get their
        // current value instead of keeping a stale one. Ids are sent in ascending order.
        foreach (int index in stats.Data.Keys.Union(pet.PublishedAttributeIds).Order().ToArray())
        {
            change.Property.Add(new AoIProperty { Idx = index, Data = stats[index], BaseData = stats.Base.GetValueOrDefault(index) });
            pet.PublishedAttributeIds.Add(index);
        }
        return _world.ToUnitViewersAsync(pet, AoiAttrChange, change);
    }

    private bool LiveTowerPet(GameSession owner, TowerPetUnit pet) =>
        ReferenceEquals(owner, pet.Owner) && owner.Role is not null && !owner.Dead && !owner.SceneLoading &&
        !pet.Dead && pet.Hp > 0 && owner.WorldScene == pet.WorldScene &&
        owner.TowerAttempt is { Loaded: true, Settled: false } attempt &&
        attempt.InstanceId == pet.InstanceId && attempt.Pets.Contains(pet);

    public async Task TowerPetSupportAsync(GameSession owner, TowerPetUnit pet, int skillId)
    {
        // The cast is refused unless the pet is live, the row exists, it maps to a support kind,
        // the pet owns the skill in that support lane and TryBeginCast accepts it.
        if (!LiveTowerPet(owner, pet) || _data.Row("SkillConfig", skillId) is not { } row ||
            PetCombatRules.SupportFor(row) is not { } support ||
            pet.SupportSkills.FirstOrDefault(s => s.Id == skillId) is not { } skill ||
            !pet.TryBeginCast(skill, Now)) return;
        long castId = ++_sessionIds;
        int actionMs = pet.ActionMsFor(skill);
        var use = new Romsg.UseInSkillInfo { SrcID = pet.Uid, SkillID = skillId, PetConfigId = pet.PetId, TargetId = pet.Uid, TargetPos = pet.Pos,
            Face = pet.Face, SessionId = castId, SkillMs = actionMs, StartTime = Now };
        await _world.ToUnitViewersAsync(pet, UseInSkill, use);
        // A pet has no separate personal-aoi connection. The owner is not necessarily a member of its unit-aoi set.
        if (!pet.Viewers.Contains(owner)) await owner.SendGameAsync(UseInSkill, use);

        // The effect is delayed by a share of the action time and everything is re-validated then,
        // because the pet, the owner or the attempt can end in between.
        var cast = new PetSupportCast
        {
            skillId = skillId, service = this, owner = owner, pet = pet, role = owner.Role!, row = row,
            support = support, castId = castId,
        };
        ScheduleRuntime(pet.WorldScene, TimeSpan.FromMilliseconds(actionMs * CompanionHitShare), cast.RunAsync);
    }

    private static long ApplyPetSupportResistance(long damage, IEnumerable<(long Kind, double Magnitude)> changes, JsonElement? skill, int fallbackElement)
    {
        // Zero or negative damage passes through untouched, so a heal or a miss is never scaled.
        if (damage <= 0) return damage;
        // Changes of the same kind are summed before lookup, so duplicate entries stack instead of
        // the last one winning.
        var totals = changes.GroupBy(p => p.Kind).ToDictionary(g => g.Key, g => g.Sum(p => p.Magnitude));
        // Kinds 1216 and 216 are summed with the rest in hundredths of a percent, since the total
        // is divided by 10000.
        double percent = totals.GetValueOrDefault(1216) + totals.GetValueOrDefault(216);
        int element = fallbackElement;
        if (skill is { } row)
        {
            bool physical = GameData.Int(row, "_iDmgType") != 2;
            percent += totals.GetValueOrDefault(physical ? 1212 : 1214);
            if (GameData.Int(row, "_iDistanceType") == 2 && physical) percent += totals.GetValueOrDefault(1230);
            int rowElement = (int)GameData.Int(row, "_iEleType");
            // Only a row element above 1 replaces the caller's fallback, so a row that authors 0
            // or 1 keeps the fallback element.
            if (rowElement > 1) element = rowElement;
        }
        // Per-element resistance kinds run consecutively from 311, so element 1 reads kind 311 and
        // element 3 reads kind 313; elements outside 1..UndeadElement add nothing.
        if (element >= 1 && element <= UndeadElement) percent += totals.GetValueOrDefault(311 + element - 1);
        // The resistance multiplier is clamped to 0..10, so a summed percent above 10000 zeroes
        // the damage and a negative one can at most multiply it by ten. Example: 1500 damage with
        // 2500 summed resistance gives 1500 * 0.75 = 1125.
        return Math.Max(0, (long)Math.Round(damage * Math.Clamp(1 - percent / 10000d, 0d, 10d)));
    }

    internal async Task<bool> MonsterStrikeAsync(
        MonsterUnit source, MonsterUnit target, float reach, Func<long, long> adjust)
    {
        // False means nothing was sent. True means a cast was started, although the delayed hit
        // can still be dropped.
        if (!Strikes(source, target, reach)) return false;
        long castId = ++_sessionIds;
        source.Face = MonsterService.Angle(source.X, source.Z, target.X, target.Z);
        if (SkillConfig.Get(_data, source.Template.NormalSkill) is not { } skill)
        {
            // A template without a normal skill hits at once, with no cast packet and no delay.
            await StrikeAsync(source, target, null, castId, adjust);
            return true;
        }
        await _world.ToUnitViewersAsync(source, UseInSkill, new Romsg.UseInSkillInfo
        {
            SrcID = source.Uid, SkillID = source.Template.NormalSkill, TargetId = target.Uid,
            TargetPos = target.Pos, Face = source.Face, SessionId = castId,
            SkillMs = source.Template.SkillMs, StartTime = Now,
        });
        ScheduleRuntime(source.WorldScene, TimeSpan.FromSeconds(source.Template.HitPointSeconds),
            () => Strikes(source, target, reach + 2f)
                ? StrikeAsync(source, target, skill, castId, adjust) : Task.CompletedTask);
        return true;
    }

    private static bool Strikes(MonsterUnit source, MonsterUnit target, float reach) =>
        !source.Dead && source.Hp > 0 && !target.Dead && target.Hp > 0 &&
        source.InstanceId == target.InstanceId && source.WorldScene == target.WorldScene &&
        MonsterService.Distance(source.X, source.Z, target.X, target.Z) <= reach;

    private async Task StrikeAsync(MonsterUnit source, MonsterUnit target, SkillConfig? skill,
        long castId, Func<long, long> adjust)
    {
        long raw; DamageHitResult hitResult;
        // A skill-less strike deals the template attack, floored at 1.
        if (skill is not { } usedSkill) (raw, hitResult) = (Math.Max(1, source.Template.Atk), DamageHitResult.Normal);
        else (raw, hitResult) = Damage(MonsterFighter(source), MonsterFighter(target), usedSkill.Row, 0, 0, false);
        // CrDamageOrHealOwnerLogic installs DamageCalc then BuffCalc with OWNER as both the player fighter and the
        // calculator fighter. The attacker's red stacked cast resolves this same-layer domain; the emitted
        // `Damage` is n2.getVal(6), i.e. after both the legacy +1000 wire offset and the target's frozen defence.
        long damage = Math.Max(0,
            adjust(MonsterBuffDamage(source, skill?.Row, ScaleMonsterDamage(raw, source.DamageRatio))));
        target.Hp = Math.Max(0, target.Hp - damage);
        bool lethal = target.Hp == 0;
        var hit = new SkillHitInfo
        {
            SrcID = source.Uid, SkillId = source.Template.NormalSkill,
            ShowPoint = skill is { } s ? HitEffect(s.ScriptShow) : DefaultHitEffect, SessionId = castId,
            SrcElement = source.Template.Element,
            Dsts = { new DamageInfo { DstID = target.Uid, Damage = damage, HitResult = hitResult,
                DstElement = target.Template.Element, IsDead = lethal } },
        };
        // The union covers viewers of both monsters, each sent once.
        foreach (var viewer in target.Viewers.Union(source.Viewers).ToArray())
            await viewer.SendGameAsync(SkillHit, hit);
        // A non-lethal hit publishes the new HP. A lethal hit runs the kill and then the final
        // publication, in that order.
        if (!lethal) await _world.ToUnitViewersAsync(target, AoiAttrChange, MonsterService.Hp(target));
        else
        {
            await _monsters.KillAsync(target);
            await FinalizeLethalPublicationAsync(target);
        }
    }
}
