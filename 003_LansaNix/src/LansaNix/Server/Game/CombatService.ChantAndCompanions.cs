/*
 * Turns channelled skills into timed damage rounds and schedules them from the cast start. It also
 * computes chant time from stats and the PublicParamConfig table, and runs per-script side effects
 * after a cast. The rest drives companion combat. CompanionAttackAsync announces a cast and
 * schedules CompanionHitAsync, which rechecks reach, lowers HP first and then broadcasts, sending
 * kills through CompanionKillAsync. Going the other way, WireCompanions hooks
 * MonsterAttackCompanionAsync into the monster service, and that damages companions through
 * DamageCompanionAsync. Cast ids come from the shared _sessionIds counter, and CompanionDps
 * simulates a companion's skill rotation offline.
 */
using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    // 一次持续性释放展开成的伤害轮；第二个元素是本轮（已烙入）的技能行。
    internal static (double At, JsonElement Row)[] ChannelHits(JsonElement row, JsonElement? show)
    {
        var skill = new SkillConfig(row);
        var points = SkillShow.AttackPoints(show).ToArray();
        // A staged expansion takes precedence and is returned as-is; the attack-point logic below
        // only runs when StagedHits yields null.
        var staged = StagedHits(skill, points);
        if (staged != null) return staged;
        var every = HitsEveryPoint(skill, points.Length);
        // An empty result means the row is not a channel, which StartChannelAsync reports by
        // returning false.
        if (!every && !ChannelScripts.Contains(Script(row))) return [];
        // When not every point hits, the first attack point is dropped: points at 0.2, 0.5 and 0.8
        // give rounds at 0.5 and 0.8.
        var rounds = every ? points : points.Skip(1).ToArray();
        if (rounds.Length == 0) return [];
        // StartChannelAsync rolls Buff1 once from the original row, so the per-round rows drop it.
        var linkedRow = skill.WithoutBuff1();
        // With DamageParam1 = [100, 300], the final round damages with [300] only, paired with
        // DamageParam2's second entry when it has one; otherwise DamageParam2 is kept whole.
        var tail = skill.DamageParam1 is [_, var damage, ..]
            ? new SkillConfig(linkedRow).WithDamage([damage], skill.DamageParam2 is [_, var readiness, ..] ? [readiness] : skill.DamageParam2)
            : linkedRow;
        // Despite its name, this row is used for every round except the last; only PinpointAttack3
        // rewrites it to stage 0.
        var lastHit = skill.ScriptLogic is "PinpointAttack3"
            ? new SkillConfig(linkedRow).AsStage(0, 0, null, null) : linkedRow;
        // Each attack point is paired with its row, and only the last index gets tail.
        return rounds.Select((point, index) => (point, index == rounds.Length - 1 ? tail : lastHit)).ToArray();
    }

    /// <summary>
    /// Returns false without rolling buffs or scheduling anything when ChannelHits yields no
    /// rounds.
    /// </summary>
    private async Task<bool> StartChannelAsync(GameSession s, ActiveSkillCast action)
    {
        var show = _data.SkillTemplate(new SkillConfig(action.Row).ScriptShow);
        var hits = ChannelHits(action.Row, show);
        if (hits.Length == 0) return false;
        foreach (var rule in new SkillConfig(action.Row).Buff1)
        {
            if (rule is not [var buff, var rate, var duration, ..]) continue;
            // Non-positive buff ids are skipped, and a buff is applied only when Rolls.Proc(10000)
            // comes out below its rate.
            if (buff <= 0 || Rolls.Proc(10000) >= rate) continue;
            // A null SkillBuffAllowed hook counts as permission.
            if (SkillBuffAllowed?.Invoke(s, s, (int)buff) ?? true) await _buffs.AddAsync(s, (int)buff, (int)duration, s.Role.Id);
        }
        for (var i = 0; i < hits.Length; i++)
        {
            var row = hits[i].Row;
            var first = i == 0;
            // ImpactOffset maps the round's attack point to a millisecond offset from StartMs,
            // using the chant and action durations.
            var at = action.StartMs + ImpactOffset(show, hits[i].At, action.ChantMs, action.ActionMs);
            // Rounds already due are run at once because the delay is clamped to zero. Row and
            // first are loop-body locals, so each closure keeps its own values instead of the
            // shared loop index.
            ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(Math.Max(0, at - Now)), () => ApplyRowAsync(s, action, first, row));
        }
        return true;
    }

    /// <summary>
    /// Uses the session's current stat sheet, so changed stats alter the next chant.
    /// </summary>
    internal int ChantMs(GameSession s, JsonElement row) => ChantMilliseconds(_data, row, _character.Stats(s));

    // 吟唱是否打不断：魂石组 Buff 生效期间。
    private static bool ControlCannotInterrupt(GameSession s) =>
        s.Buffs.Any(b => b.ConfigId / 100 == PhenGroup && b.ExpireMs > Now);

    /// <summary>
    /// Gives A·c/(B + C·c), where c is cast speed floored at 0 and capped by the second element of
    /// FinalAtkSpdThdAndCastSpdThd. With A=0.5, B=100, C=1 and c=100, that is 0.5·100/200 = 0.25.
    /// </summary>
    private static double VariableChantReduction(GameData data, double castSpeed)
    {
        var parameters = data.Table("PublicParamConfig");
        // Missing or non-numeric parameters read as 0, so an absent B and C make the denominator 0
        // and the reduction 0.
        double Parameter(string key) => parameters.TryGetValue(key, out var value) ? GameData.Number(value) ?? 0 : 0;
        var castSpeedHardCap = Math.Max(0, castSpeed);
        if (parameters.TryGetValue("FinalAtkSpdThdAndCastSpdThd", out var hardCaps)
            && hardCaps.ValueKind == JsonValueKind.Array
            && hardCaps.GetArrayLength() > 1)
            castSpeedHardCap = Math.Min(castSpeedHardCap, GameData.Number(hardCaps[1]) ?? castSpeedHardCap);
        var denominator = Parameter("VariableChantPerParamB") + Parameter("VariableChantPerParamC") * castSpeedHardCap;
        return denominator > 0 ? Parameter("VariableChantPerParamA") * castSpeedHardCap / denominator : 0;
    }

    /// <summary>
    /// The variable part is max(0, _iChantVar + stat 201) times max(0, 1 + (stat 202 + stat
    /// 1335)/10000 − reduction). The fixed part is max(0, _iChantFix + stat 203) times max(0, 1 +
    /// stat 204/10000). For example, 2000 at a factor of 0.75 plus 500 at 1.0 gives 2000 ms.
    /// </summary>
    internal static int ChantMilliseconds(GameData data, JsonElement row, StatSheet stats)
    {
        var varMs = Math.Max(0, GameData.Int(row, "_iChantVar") + stats[201]);
        var reduction = VariableChantReduction(data, stats[116]);
        var varFactor = Math.Max(0.0, 1 + (stats[202] + stats[1335]) / 10000.0 - reduction);
        var fixMs = Math.Max(0, GameData.Int(row, "_iChantFix") + stats[203]);
        var fixFactor = Math.Max(0.0, 1 + stats[204] / 10000.0);
        return (int)Math.Clamp(Math.Floor(varMs * varFactor + fixMs * fixFactor), 0, int.MaxValue);
    }

    /// <summary>
    /// Ordinal prefix match, so any script name beginning with ArmCannon qualifies.
    /// </summary>
    private static bool IsArmCannon(string script) => script.StartsWith("ArmCannon", StringComparison.Ordinal);

    /// <summary>
    /// Buff ids divided by 100 give their group, so 1234567 falls in group 12345. True for
    /// Firepower-group buffs from VulcanArm or FlameLauncher, and for exactly 1634601 from
    /// AxeLeapAttack2.
    /// </summary>
    private static bool ComesFromALoop(string script, int buff) =>
        (buff / 100 == FirepowerGroup && script is "VulcanArm" or "FlameLauncher") ||
        (script == "AxeLeapAttack2" && buff == 1634601);

    /// <summary>
    /// The if/else chain picks at most one script branch. The AxeTornado, ArmCannon and Qiaoda
    /// checks after it run independently and can add to it.
    /// </summary>
    private async Task ClassLoopsOnCastAsync(GameSession s, ActiveSkillCast action, IReadOnlyList<MonsterUnit> processed, Romsg.SkillHitInfo hit)
    {
        var skill = new SkillConfig(action.Row);
        var script = skill.ScriptLogic;
        if (script == "WolfAttack" && skill.DescData.Length >= 6)
        {
            // A counter kept per session counts WolfAttack swings across casts.
            var count = _wargSwings.GetOrCreateValue(s);
            // Once the count reaches the threshold (2 by default), it resets and grants the
            // empowered buff until spent.
            if (++count.Count >= WargStrikesToEmpower(skill))
            {
                count.Count = 0;
                await _buffs.AddUntilSpentAsync(s, EmpoweredWargStrikeBuff, s.Role.Id);
            }
        }
        else if (script == "WolfAttackPlus")
        {
            // Snapshotting with ToArray lets buffs be removed without altering the sequence being
            // enumerated; WolfAttackPlus clears every empowered stack.
            foreach (var buff in s.Buffs.Where(b => b.ConfigId == EmpoweredWargStrikeBuff).ToArray())
                await _buffs.RemoveAsync(s, buff);
        }
        else if ((script == "VulcanArm"
            && _buffs.HasBuffPiles(s, FirepowerPilesGroup, (int)skill.DescInt(4)) && await _buffs.ConsumeBuffPilesAsync(s, FirepowerPilesGroup, (int)skill.DescInt(4)))
            || script == "FlameLauncher")
        {
            // VulcanArm reaches this branch only when it both has and successfully consumes
            // DescInt(4) Firepower piles, whereas FlameLauncher always reaches it.
            await _buffs.AddUntilSpentAsync(s, FirepowerBuff, s.Role.Id, 3);
            await _buffs.AddUntilSpentAsync(s, CannonEnhanceBuff, s.Role.Id);
        }
        else if (script == "AxeLeapAttack2") await HighEnergyLandingAsync(s, skill, processed);
        else if (script == "HighAltitudeBombing")
        {
            // Both buffs last the action's duration, and Math.Max keeps them at least 1 ms even
            // for a zero-length action.
            await _buffs.AddAsync(s, JetAccelerationBuff, Math.Max(1, action.ActionMs), s.Role.Id);
            await _buffs.AddAsync(s, ControlImmunity, Math.Max(1, action.ActionMs), s.Role.Id);
        }
        else if (script == "Smite2") await _buffs.ConsumeBuffPilesAsync(s, UltraBashGroup, 1);
        else if (script is "huixuandaoren" or "huixuandaorenS1" && processed.Count > 0)
            await _buffs.AddEnergyAsync(s, BladeMeter, skill.DescInt(5));
        else if (script is "hesehuanyingS1" or "hesehuanying")
            await _buffs.AddEnergyAsync(s, BladeMeter, skill.DescInt(8));
        // Checked outside the chain, so every AxeTornado variant pulses regardless of the branches
        // above.
        if (script.StartsWith("AxeTornado", StringComparison.Ordinal)) await HighEnergyPulsesAsync(s, skill);
        // In mode 1, an ArmCannon cast spends one Firepower pile. CannonEnhance is stripped only
        // when that spend succeeds and leaves no pile behind.
        if (IsArmCannon(script) && skill.Mode == 1 && await _buffs.ConsumeBuffPilesAsync(s, FirepowerGroup, 1)
            && !_buffs.HasBuffPiles(s, FirepowerGroup, 1))
            foreach (var buff in s.Buffs.Where(b => b.ConfigId == CannonEnhanceBuff).ToArray()) await _buffs.RemoveAsync(s, buff);
        // The part-break duration is the third element of the first Buff2 rule; monsters already
        // at 0 HP are skipped.
        if (script == "Qiaoda" && skill.Buff2 is [[_, _, var partMs, ..], ..])
            foreach (var m in processed.Where(m => m.Hp > 0))
            {
                // 「有几个关节击打就选择相对应的几段」：1–4。
                var piles = _buffs.UnitPiles(m, JointBeatGroup);
                // With 6 joint piles, the count is capped at 4, giving group ShatteredPartGroups +
                // 3 and buff id group·100 + 1.
                if (piles > 0) await _buffs.AddSupportAsync(m, (ShatteredPartGroups + Math.Min(piles, 4) - 1) * 100 + 1, (int)partMs, s.Role.Id);
            }
    }

    /// <summary>
    /// Reads the last Description entry as a positive integer, so ["…", "3"] gives 3. A missing,
    /// non-string, non-numeric or non-positive entry falls back to 2.
    /// </summary>
    private static int WargStrikesToEmpower(SkillConfig skill) =>
        skill.Description is { ValueKind: JsonValueKind.Array } description
        && description.GetArrayLength() > 0
        && description[description.GetArrayLength() - 1] is { ValueKind: JsonValueKind.String } text
        && int.TryParse(text.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var count) && count > 0 ? count : 2;

    /// <summary>
    /// All blade energy is spent, and one dark-mark pile is consumed. For example, 2 blades with a
    /// mark and DamageParam1 [100, 150] give damage [150·2·3 = 900]. Zero blades still count as 1.
    /// </summary>
    private async Task<JsonElement> CrossRipperRowAsync(GameSession s, JsonElement row)
    {
        var skill = new SkillConfig(row);
        var blades = s.Energy.TryGetValue(BladeMeter, out var state) ? state.Value : 0;
        if (blades > 0) await _buffs.TrySpendEnergyAsync(s, BladeMeter, blades);
        var charged = await _buffs.ConsumeBuffPilesAsync(s, DarkIllusionMarkGroup, 1);
        var count = Math.Max(1, blades) * (charged ? 3 : 1);
        // Without a second DamageParam1 entry a charged cast falls back to the first, and an empty
        // list gives a ratio of 0.
        var ratio = charged && skill.DamageParam1 is [_, var fullRatio, ..] ? fullRatio : skill.DamageParam1.FirstOrDefault();
        // 耗尽蓄能不照旧走回冷却。
        if (blades >= 4) await ResetCooldownAsync(s, CrossRipperGroup);
        return skill.WithDamage([ratio * count], skill.DamageParam2);
    }

    /// <summary>
    /// Copies the cast with only Row replaced, so effects run on a rewritten row while ownership,
    /// scene and timing stay with the original cast.
    /// </summary>
    private static ActiveSkillCast WithRow(ActiveSkillCast action, JsonElement row) =>
        new()
        {
            Id = action.Id,
            OwnerId = action.OwnerId,
            WorldScene = action.WorldScene,
            SceneGeneration = action.SceneGeneration,
            Attachment = action.Attachment,
            Request = action.Request,
            Row = row,
            Origin = action.Origin,
            StartMs = action.StartMs,
            ChantMs = action.ChantMs,
            ActionMs = action.ActionMs,
            Operator = action.Operator
        };

    /// <summary>
    /// Applies the skill's effects with its damage emptied and grants control immunity and a
    /// shield. After the countdown, it fires the blast row at nearby monsters and drains HP.
    /// </summary>
    private async Task EnergyReleaseAsync(GameSession s, ActiveSkillCast action)
    {
        var skill = new SkillConfig(action.Row);
        var applied = WithRow(action, skill.WithDamage([], []));
        await ApplyEffectsAsync(s, applied, action.Origin);
        var stats = _character.Stats(s);
        // The countdown is the third element of the first Buff1 rule, or 3000 ms when absent; the
        // same value times both the immunity and the blast.
        var countdown = skill.Buff1 is [{ Length: >= 3 } one, ..] ? (int)one[2] : 3000;
        await _buffs.AddAsync(s, ControlImmunity, countdown, s.Role.Id);
        // The shield lasts DescData[5] seconds, or 5 seconds when that entry is missing or
        // unparsable.
        await ApplySkillBuffAsync(stats, s, EnergyReleaseShield, skill.DescData.Length > 5 && int.TryParse(skill.DescData[5], CultureInfo.InvariantCulture, out var seconds) ? seconds * 1000 : 5000, s.Role.Id);
        if (SkillConfig.Get(_data, EnergyReleaseRow) is not { } blast) return;
        ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(countdown), async () =>
        {
            // After the delay, nothing happens if the player died, switched role or changed scene.
            if (s.Dead || s.Role?.Id != action.OwnerId || s.WorldScene != action.WorldScene) return;
            // Range is divided by 100, so the 1000 default searches radius 10, and at least one
            // target is allowed.
            var targets = MonstersNear(s, s.Position, blast.Range.FirstOrDefault(1000) / 100f).Take((int)Math.Max(1, blast.TargetMax)).ToList();
            if (targets.Count > 0) await CastExtraAsync(s, blast.Row, targets, false, 0);
            // The death and role check is repeated because CastExtraAsync is awaited in between.
            if (s.Dead || s.Role?.Id != action.OwnerId) return;
            var refreshed = _character.Stats(s);
            // Drain is stat 101 times the DescData[4] percent (default 50, truncated to a whole
            // number by the long cast) divided by PulseRatioBasis. The result is floored at 1, so
            // the drain never kills.
            var drain = refreshed[101] * (long)(skill.DescData.Length > 4
                && double.TryParse(skill.DescData[4], NumberStyles.Float, CultureInfo.InvariantCulture, out var percent) ? percent : 50) / PulseRatioBasis;
            await _character.SetHpSpAsync(s, Math.Max(1, refreshed[2000] - drain));
        });
    }

    /// <summary>
    /// Lets the monster service start monster-versus-companion attacks through this class.
    /// </summary>
    private void WireCompanions() => _monsters.AttackCompanion = MonsterAttackCompanionAsync;

    // 玩家跟随单位开火：每次点名重新核实施法者与目标。
    internal async Task CompanionAttackAsync(CompanionUnit companion, MonsterUnit target, CompanionUnit.Skill skill)
    {
        // Checks with a slack of 1; the later hit check allows 2, so a little movement during the
        // wind-up still lands.
        if (!Reaches(companion, target, skill, 1)) return;
        if (SkillConfig.Get(_data, skill.Id) is not { } config) return;
        // One id ties together the UseInSkill announcement, the SkillHit and any SkillEnd
        // interrupts for this cast.
        var castId = ++_sessionIds;
        await _world.ToUnitViewersAsync(companion, UseInSkill, new Romsg.UseInSkillInfo
        {
            SrcID = companion.Uid,
            SkillID = skill.Id,
            TargetId = target.Uid,
            TargetPos = target.Pos,
            Face = companion.Face,
            SessionId = castId,
            SkillMs = skill.ActionMs,
            StartTime = Now
        });
        // The hit lands at ActionMs times CompanionHitShare after the announcement.
        ScheduleRuntime(companion.WorldScene, TimeSpan.FromMilliseconds(skill.ActionMs * CompanionHitShare), () => CompanionHitAsync(companion, target, skill, config.Row, castId));
    }

    private static bool Reaches(CompanionUnit companion, MonsterUnit target, CompanionUnit.Skill skill, float slack) =>
        !companion.Dead && companion.Hp > 0 && !companion.Removed &&
        !target.Dead && target.Hp > 0 && target.InstanceId == companion.InstanceId && target.WorldScene == companion.WorldScene &&
        MonsterService.Distance(companion.X, companion.Z, target.X, target.Z) <= skill.Range + slack;

    /// <summary>
    /// Builds a fighter from the companion's template only, so buffs and owner stats play no part.
    /// </summary>
    private static Fighter CompanionFighter(MonsterTemplate t) => new(t.Atk, t.Matk, t.Hit, t.Cri, t.Level, t.Element) { Def = t.Def, Mdef = t.Mdef, Flee = t.Flee };

    private async Task CompanionHitAsync(CompanionUnit companion, MonsterUnit target, CompanionUnit.Skill skill, JsonElement row, long castId)
    {
        if (!Reaches(companion, target, skill, 2)) return;
        // Companions without a credited session that has a role deal no damage.
        if (companion.Credit() is not { Role: { } role } player) return;
        // The attachment and scene generation are captured now, so the kill callback can detect a
        // player who moved or reloaded during the awaits.
        var attachment = player.Attachment;
        var generation = player.SceneGeneration;
        var (damage, result) = Damage(CompanionFighter(companion.Template), MonsterFighter(target), row, 0, 0, false);
        // 权威掉血先行，血条不会「开枪才掉」。
        var remainingBefore = target.Hp;
        // HP drops before settlement and broadcasts, so every later step sees the post-hit value.
        target.Hp = Math.Max(0, target.Hp - damage);
        var lethal = target.Hp == 0;
        await SettleMonsterHitAsync(player, target, remainingBefore, damage);
        var hit = new Romsg.SkillHitInfo
        {
            SrcID = companion.Uid,
            SkillId = skill.Id,
            ShowPoint = HitEffect(new SkillConfig(row).ScriptShow),
            SessionId = castId,
            SrcElement = companion.Template.Element,
            Dsts = { new Romsg.DamageInfo { DstID = target.Uid, Damage = damage, HitResult = result, DstElement = target.Template.Element, IsDead = target.Hp == 0 } }
        };
        // The union sends one SkillHit to each session that watches either unit.
        foreach (var watcher in target.Viewers.Union(companion.Viewers).ToArray()) await watcher.SendGameAsync(SkillHit, hit);
        // A non-durable death stops here. Durable deaths go on to broadcast HP and then the kill.
        if (target.Hp == 0 && !target.DeathDurable) return;
        await _world.ToUnitViewersAsync(target, AoiAttrChange, MonsterService.Hp(target));
        if (target.Hp > 0) { _monsters.Engage(target, companion); await FightingAsync(target); }
        else if (lethal)
        {
            // 等击杀持久化，玩家和猎犬在 await 回来前都可能消失。
            await CompanionKillAsync(player, target, castId, () => ReferenceEquals(player.Role, role) && ReferenceEquals(player.Attachment, attachment) && !player.SceneLoading && player.SceneGeneration == generation && player.WorldScene == target.WorldScene);
        }
    }

    /// <summary>
    /// Kills the target and interrupts every session locked onto it. It then publishes a durable
    /// kill, gated by the current check. The finally block publishes the lethal result whenever the
    /// target ends up dead, even when an earlier step throws.
    /// </summary>
    private async Task CompanionKillAsync(GameSession player, MonsterUnit target, long castId, Func<bool> current)
    {
        try
        {
            await _monsters.KillAsync(target);
            foreach (var viewer in _sessions.All().Where(o => o.Attack?.Target == target))
            {
                // The lock is cleared before SkillEnd is sent, so the interrupt cannot be followed
                // by further attacks on this target.
                viewer.Attack = null;
                await viewer.SendGameAsync(SkillEnd, new Romsg.SkillEndNotify { SrcID = viewer.Role.Id, SessionId = castId, Type = Romsg.SkillEndNotify.Types.SkillEndType.Interrupted, InterruptedInfo = new Romsg.SkillInterruptedInfo { Type = Romsg.SkillInterruptedInfo.Types.SkillInterruptType.LockerInvalid } });
            }
            await PublishDurableKillAsync(player, target, current);
        }
        finally
        {
            if (target.Dead) await FinalizeLethalPublicationAsync(target);
        }
    }

    /// <summary>
    /// Announces the monster's normal skill. After HitPointSeconds it rechecks that both units are
    /// alive, in one scene, and within AttackRange + 2 before dealing damage.
    /// </summary>
    private async Task MonsterAttackCompanionAsync(MonsterUnit monster, CompanionUnit companion)
    {
        if (companion.Dead || companion.Hp <= 0 || monster.Dead || monster.Hp <= 0) return;
        var castId = ++_sessionIds;
        await _world.ToUnitViewersAsync(monster, UseInSkill, new Romsg.UseInSkillInfo
        {
            SrcID = monster.Uid, SkillID = monster.Template.NormalSkill, TargetId = companion.Uid, TargetPos = companion.Pos,
            Face = monster.Face, SessionId = castId, SkillMs = monster.Template.SkillMs, StartTime = Now
        });
        ScheduleRuntime(monster.WorldScene, TimeSpan.FromSeconds(monster.Template.HitPointSeconds), async () =>
        {
            if (companion.Dead || companion.Hp <= 0 || companion.Removed || monster.Dead || monster.Hp <= 0
                || monster.WorldScene != companion.WorldScene
                || MonsterService.Distance(monster.X, monster.Z, companion.X, companion.Z) > monster.Template.AttackRange + 2)
                return;
            // The row is null when the normal skill has no config, and DamageCompanionAsync then
            // deals the monster's Atk, at least 1.
            await DamageCompanionAsync(monster, companion, SkillConfig.Get(_data, monster.Template.NormalSkill)?.Row, monster.Template.NormalSkill, castId, DefaultHitEffect);
        });
    }

    /// <summary>
    /// Raw damage is scaled by DamageRatio and monster buffs first. A damagePercent of 0 or less
    /// then zeroes it, and 100 leaves it unchanged.
    /// </summary>
    private async Task DamageCompanionAsync(MonsterUnit monster, CompanionUnit companion, JsonElement? row, int skillId, long castId, int showPoint, int damagePercent = 100)
    {
        var t = companion.Template;
        var defender = new Fighter(0, 0, 0, 0, t.Level, t.Element) { Def = t.Def, Mdef = t.Mdef, Flee = t.Flee };
        var (single, result) = row is { } hitConfiguration
            ? Damage(MonsterFighter(monster), defender, hitConfiguration, 0, 0, false)
            : (Math.Max(1, monster.Template.Atk), Romsg.DamageHitResult.Normal);
        var damage = MonsterBuffDamage(monster, row, ScaleMonsterDamage(single, monster.DamageRatio));
        if (damagePercent != 100) damage = damagePercent <= 0 ? 0 : ScaleMonsterDamage(damage, damagePercent * 100);
        companion.Hp = Math.Max(0, companion.Hp - damage);
        // Dead is derived from HP, so a zero-damage hit never revives a companion.
        companion.Dead = companion.Hp == 0;
        var hit = new Romsg.SkillHitInfo
        {
            SrcID = monster.Uid, SkillId = skillId, ShowPoint = showPoint, SessionId = castId,
            SrcElement = monster.Template.Element,
            Dsts = { new Romsg.DamageInfo { DstID = companion.Uid, Damage = damage, HitResult = result, DstElement = t.Element, IsDead = companion.Dead } }
        };
        await _world.ToUnitViewersAsync(monster, SkillHit, hit);
        await _world.ToUnitViewersAsync(companion, AoiAttrChange, companion.HpChange());
        if (!companion.Dead) return;
        // State is broadcast before Fell runs, so viewers see the death even if the handler
        // removes the unit.
        await _world.ToUnitViewersAsync(companion, EntityBaseChange, companion.StateChange());
        await companion.Fell(companion);
    }

    // 猎犬技能轮播在固定窗口内的期望 DPS。
    internal double CompanionDps(CompanionUnit.Kit kit, MonsterTemplate target)
    {
        // The defender's hit slot takes target.Flee, and its other offensive stats are zero.
        var defender = new Fighter(0, 0, target.Flee, 0, target.Level, target.Element) { Def = target.Def, Mdef = target.Mdef, Flee = target.Flee };
        var ready = new Dictionary<int, long>();
        double total = 0;
        // An event-driven clock in which ready maps each skill id to the millisecond it comes off
        // cooldown.
        for (long now = 0; now < CompanionDpsWindowMs;)
        {
            var skill = CompanionUnit.Pick(kit, ready, now, 0);
            // With nothing usable, time jumps to the earliest future cooldown, or by 1 ms when
            // none is pending.
            if (skill == null) now = ready.Values.Where(v => v > now).DefaultIfEmpty(now + 1).Min();
            else
            {
                // A skill without config still uses its cooldown and attack time but adds no
                // damage.
                if (SkillConfig.Get(_data, skill.Id) is { } config) total += ExpectedDamage(CompanionFighter(kit.Template), defender, config.Row);
                ready[skill.Id] = now + skill.CooldownMs;
                now = CompanionUnit.NextAttackMs(kit, skill, now);
            }
        }
        // Converts the window total to damage per second; 6000 over a 30000 ms window gives 200.
        return total * 1000 / CompanionDpsWindowMs;
    }
}
