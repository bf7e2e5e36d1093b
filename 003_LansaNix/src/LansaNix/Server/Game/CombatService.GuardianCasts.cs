/*
 * Handles guardian pet skill casts. GuardianError validates a request and returns 0 or a numeric
 * rejection code. BeginGuardianAsync builds one shared ActiveSkillCast, starts the cooldown,
 * prepares the owner, sends the response and timeline, and schedules timed pulses. Each pulse
 * resolves under the action's semaphore. The earliest pulse runs support, heals and reactions, and
 * the latest runs core damage. CurrentCastMap is rechecked after nearly every await, because the
 * owner can leave the scene or detach while work is suspended.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using Romsg;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace LansaNix.Server.Game;
public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Returns 0 when the cast may proceed, otherwise the code of the first failing check in this
    /// order. Only Damage and Debuff kinds reach target validation.
    /// </summary>
    private int GuardianError(GameSession s, GuardianPetRules.Skill skill, Romsg.CastSkillReq req)
    {
        // The session must be fully in play and still registered in _sessions, not just non-null.
        if (s.Role is null || s.Progress is null || s.Dead || s.SceneLoading ||
            s.SceneRecoveryRequired || !_sessions.Contains(s) || s.Attachment?.Cancelled == true)
            return 3004;
        if (!_pets.GuardianEquipped(s, skill))
            return 3002;
        if (req.OpUnitId != 0 && req.OpUnitId != s.Role.Id)
            return 3018;
        // TargetPos is optional, but when present every coordinate must be finite, like Face.
        if (!float.IsFinite(req.Face) || req.TargetPos is { } cast && !Finite(cast))
            return 82;
        // && binds tighter than ||. A forbidden state blocks only when the skill neither dispels
        // control nor has a triggered shinobi-dispel guardian. Separately, MatchSkillRule rejects
        // only on an explicit false, so a null hook allows the cast.
        if ((_buffs.HasForbidden(s, 4) || _buffs.HasForbidden(s, 5)) &&
            !GuardianPetRules.DispelsControl(skill) && !GuardianShinobiDispel(s, skill).Any() ||
            MatchSkillRule?.Invoke(s, skill.Id) == false)
            return 3004;
        if (GameData.Int(skill.Active, "_iBasicType") != 1 || GameData.Int(skill.Effect, "_iBasicType") != 1)
            return 3032;
        if (GuardianPetRules.HasCost(skill.Active) || GuardianPetRules.HasCost(skill.Effect))
            return 3018;
        var group = (int)GameData.Int(skill.Active, "_iSkillID");
        var mode = (int)GameData.Int(skill.Active, "_iMode");
        // The later of the group and (group, mode) cooldowns decides. For example, a group
        // cooldown ending at 5000 and a mode cooldown ending at 7000 with Now at 6000 give 7000 >
        // 6000, so the result is 3012.
        if (Math.Max(s.SkillCds.GetValueOrDefault(group), s.SkillModeCds.GetValueOrDefault((group, mode))) > Now)
            return 3012;
        return skill.Kind switch
        {
            GuardianPetRules.Kind.Damage or GuardianPetRules.Kind.Debuff =>
                ValidateTarget(s, GuardianPetRules.TargetRow(skill), req, s.Position, 0f, 0f),
            _ => 0,
        };
    }
    private async Task BeginGuardianAsync(GameSession s, GuardianPetRules.Skill skill, Romsg.CastSkillReq req)
    {
        // The prepared skill replaces the argument, so the action's damage row, timeline ids and
        // pulses all use it.
        skill = GuardianPetRules.Prepare(_data, skill, _pets.Guardians(s));
        var action = GuardianAction(s, skill, req);
        // The cooldown starts before owner preparation, so it stays applied even if preparation
        // aborts below.
        await StartCooldownAsync(s, skill.Active);
        if (!await PrepareGuardianOwnerAsync(s, skill, action))
            return;
        await s.SendGameAsync(UseSkill, new Romsg.CastSkillRsp
        {
            SessionId = action.Id,
            IsAutoCast = req.IsAutoCast,
        });
        if (!CurrentCastMap(s, action))
            return;
        await SendCastTimelineAsync(s, new Romsg.UseInSkillInfo
        {
            SrcID = action.OwnerId,
            SkillID = skill.EffectId,
            PetConfigId = skill.PetId,
            TargetId = action.Request.TargetId,
            TargetPos = action.Request.TargetPos,
            Face = req.Face,
            SessionId = action.Id,
            SkillMs = action.ActionMs,
            StartTime = action.StartMs,
        }, extra: true);
        // Each pulse checks CurrentCastMap itself, so no extra check is needed before scheduling.
        ScheduleGuardianPulses(s, skill, action);
        if (CurrentCastMap(s, action))
            await SyncGuardianWheelAsync(s);
    }
    /// <summary>
    /// Interlocked gives concurrent casts distinct ids. ActionMs is at least 1, even when the
    /// effect row has no action time. The new semaphore and the GuardianOnce set belong to this one
    /// cast and are shared by all of its pulses.
    /// </summary>
    private ActiveSkillCast GuardianAction(
        GameSession s,
        GuardianPetRules.Skill skill,
        Romsg.CastSkillReq req) =>
        new()
        {
            Id = Interlocked.Increment(ref _sessionIds),
            OwnerId = s.Role!.Id,
            WorldScene = s.WorldScene,
            SceneGeneration = s.SceneGeneration,
            Attachment = s.Attachment,
            Row = GuardianPetRules.DamageRow(skill, _character.Stats(s)),
            Request = new()
            {
                SkillId = skill.EffectId,
                TargetId = GuardianRequestTarget(s, skill, req).target,
                TargetPos = GuardianRequestTarget(s, skill, req).position,
                Face = req.Face,
                IsExtraSkill = true,
            },
            Origin = s.Position.Clone(),
            StartMs = Now,
            ChantMs = 0,
            ActionMs = (int)Math.Max(1, GameData.Int(skill.Effect, "_iActionTime")),
            SourceEligible = () => _pets.GuardianEquipped(s, skill),
            GuardianDamage = [],
            GuardianGate = new SemaphoreSlim(1, 1),
            GuardianOnce = [],
        };
    /// <summary>
    /// Damage and Debuff kinds pass the client target through, because GuardianError already
    /// validated them. Other kinds are clamped to what lies within reach of the owner.
    /// </summary>
    private (long target, Romsg.Vec3 position) GuardianRequestTarget(GameSession s, GuardianPetRules.Skill skill, Romsg.CastSkillReq req)
    {
        if (skill.Kind is not (GuardianPetRules.Kind.Damage or GuardianPetRules.Kind.Debuff))
        {
            // ChargeStopShort widens the row's range, giving reach for both the target and the
            // position checks.
            var reach = Range(GuardianPetRules.TargetRow(skill)) + ChargeStopShort;
            // The requested target is kept only when it is the owner or a living viewer within
            // reach; otherwise the owner's id is used.
            var target = req.TargetId == s.Role!.Id || _world.Viewers(s).Any(v =>
                v.Role?.Id == req.TargetId && !v.Dead && PlayerDistance(s, v) <= reach)
                ? req.TargetId : s.Role!.Id;
            var clientPosition = req.TargetPos;
            // Only X/Z distance is checked. A point beyond reach falls back to the owner's
            // position rather than being pulled back onto the edge.
            var position = clientPosition is not null &&
                          MonsterService.Distance(s.Position.X, s.Position.Z, clientPosition.X, clientPosition.Z) <= reach
                ? clientPosition.Clone()
                : s.Position.Clone();
            return (target, position);
        }
        // A missing position becomes the owner's current position. The position is cloned so later
        // moves of the owner don't shift the cast.
        return (req.TargetId, req.TargetPos?.Clone() ?? s.Position.Clone());
    }
    /// <summary>
    /// Returns false as soon as the owner is no longer on the cast map. BeginGuardianAsync then
    /// stops without sending a response.
    /// </summary>
    private async Task<bool> PrepareGuardianOwnerAsync(
        GameSession s, GuardianPetRules.Skill skill, ActiveSkillCast action)
    {
        // The flag goes to DispelControlsAsync and also enables the rolled self-buffs from the
        // active row's _kBuff1.
        var deathWitch = GuardianPetRules.Script(skill.Effect) == DeathWitchScript;
        if (GuardianPetRules.DispelsControl(skill))
            await _buffs.DispelControlsAsync(s, deathWitch);
        if (deathWitch)
            foreach (var buff in Tuples(skill.Active, "_kBuff1"))
                if (CurrentCastMap(s, action) && RollBuff(buff, out var id, out var duration))
                    await _buffs.AddGuardianAsync(s, id, duration, action.OwnerId, 0, false);
        // ToArray snapshots the lazy filter before awaiting, so buff changes made inside the loop
        // can't alter which guardians are visited.
        foreach (var shinobi in GuardianShinobiDispel(s, skill).ToArray())
        {
            if (!CurrentCastMap(s, action)) return false;
            await _buffs.DispelControlsAsync(s, false);
            // The immunity duration is description value 0 in seconds, converted to ms. For
            // example, 2.5 gives 2500.
            if (CurrentCastMap(s, action) && _pets.GuardianEquipped(s, shinobi))
                await _buffs.AddGuardianAsync(
                    s,
                    ControlImmunity,
                    (int)(GuardianPetRules.Description(shinobi, 0) * 1000),
                    action.OwnerId,
                    0,
                    false);
        }
        return CurrentCastMap(s, action);
    }
    /// <summary>
    /// Each pulse's time is the template impact offset plus its optional delay. Sorting by offset
    /// then index makes first and last the earliest and latest pulses in time. For example, offsets
    /// 300, 100, 300 at indices 0, 1, 2 sort to 1, 0, 2, so first is 1 and last is 2. The batches
    /// are then 100 with [1] and 300 with [0, 2].
    /// </summary>
    private void ScheduleGuardianPulses(GameSession s, GuardianPetRules.Skill skill, ActiveSkillCast action)
    {
        var template = _data.SkillTemplate(GameData.Int(skill.Effect, "_iScriptShow"));
        var pulses = GuardianPetRules.Pulses(_data, skill)
            .Select((pulse, index) =>
            (
                pulse,
                index,
                offset: ImpactOffset(template, pulse.Point, 0, action.ActionMs)
                    + (pulse.DelayMs ?? 0)
            ))
            .OrderBy(item => item.offset)
            .ThenBy(item => item.index)
            .ToArray();
        // With no pulses, nothing is scheduled, so support, reactions and core damage never run
        // for this cast.
        if (pulses.Length == 0) return;
        var first = pulses[0].index;
        var last = pulses[^1].index;
        // Script pulses can collapse to the same millisecond; resolve them together
        // instead of scheduling two runtime batches with identical due times.
        foreach (var batch in pulses.GroupBy(item => item.offset))
        {
            var items = batch.ToArray();
            // Each batch is materialised first, and its pulses run in order inside one scheduled
            // callback.
            ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(batch.Key), async () =>
            {
                foreach (var (pulse, index, _) in items)
                    await ResolveGuardianAsync(s, skill, action, pulse, index == first, index == last);
            });
        }
    }
    /// <summary>
    /// The query is lazy, so each enumeration re-reads the guardians currently equipped.
    /// </summary>
    private IEnumerable<GuardianPetRules.Skill> GuardianShinobiDispel(
        GameSession source, GuardianPetRules.Skill primary) =>
        _pets.Guardians(source).Where(p =>
            !p.IsPrimary &&
            p.Reactive == GuardianPetRules.Reaction.ShinobiDispel &&
            GuardianPetRules.ReactionTriggered(p.Reactive, primary.Effect));

    /// <summary>
    /// The shared gate keeps pulses of one cast from interleaving across awaits, even when runtime
    /// batches overlap. Per-pulse hit copies carry no gate, so a null gate simply skips the pulse.
    /// The gate is always released in finally.
    /// </summary>
    private async Task ResolveGuardianAsync(GameSession s, GuardianPetRules.Skill skill,
        ActiveSkillCast action, GuardianPetRules.Pulse pulse, bool first, bool last)
    {
        var gate = action.GuardianGate;
        if (gate is null) return;
        await gate.WaitAsync();
        try
        {
            await ResolveGuardianPulseAsync(s, skill, action, pulse, first, last);
        }
        finally { gate.Release(); }
    }
    private async Task ResolveGuardianPulseAsync(GameSession s, GuardianPetRules.Skill skill,
        ActiveSkillCast action, GuardianPetRules.Pulse pulse, bool first, bool last)
    {
        _character.ReuseStatsInThisWork(s);
        if (!CurrentCastMap(s, action)) return;
        // Each pulse gets its own row, derived from the cast's damage row.
        var row = GuardianPetRules.PulseRow(action.Row, pulse, skill.Active);
        // The request is cloned so that owl retargeting affects only this pulse, not the shared
        // action.
        var request = action.Request.Clone();
        if (GuardianPetRules.Script(skill.Effect) == "PetSkill_2_2_EXiaoNanJue")
            request.TargetId = GuardianOwlTarget(s, skill, action);
        // The per-pulse copy starts with an empty GuardianDamage, so counts below reflect this
        // pulse alone. It stays eligible only while the owner is on the cast map.
        var hit = new ActiveSkillCast
        {
            Id = action.Id,
            OwnerId = action.OwnerId,
            WorldScene = action.WorldScene,
            SceneGeneration = action.SceneGeneration,
            Attachment = action.Attachment,
            Request = request,
            Row = row,
            Origin = action.Origin,
            StartMs = action.StartMs,
            ChantMs = 0,
            ActionMs = action.ActionMs,
            SourceEligible = () => CurrentCastMap(s, action),
            GuardianDamage = [],
        };
        if (skill.Kind is GuardianPetRules.Kind.Damage or GuardianPetRules.Kind.Debuff)
            await ApplyEffectsAsync(s, hit, action.Request.TargetPos ?? action.Origin);
        // This pulse's hits are folded into the cast-wide totals that later support and core
        // damage read.
        foreach (var (target, amount) in hit.GuardianDamage)
            RecordGuardianDamage(action, target, amount);
        if (CurrentCastMap(s, action))
            await GuardianHitReactionsAsync(s, skill, action, hit);
        if (CurrentCastMap(s, action) && hit.GuardianDamage.Count > 0 &&
            GuardianPetRules.Script(skill.Effect) == "JingZhunShouShu")
        {
            // At least five description numbers are needed. Indices 2, 3 and 4 are passed as
            // radius, count and amount.
            var values = Numbers(skill.Active, "_kDescData");
            if (values.Length >= 5)
                await GuardianAreaHealAsync(
                    s, skill, action, (float)values[2], (int)values[3], values[4]);
        }
        if (CurrentCastMap(s, action) && pulse.HealCoefficient is { } healing && hit.GuardianDamage.Count > 0)
        {
            var stats = _character.Stats(s);
            // Healing scales with the number of targets hit this pulse. For example, max(stat 103,
            // stat 104) = 2000, coefficient 5 and 3 hits give 2000 × 5 / 100 × 3 = 300.
            var amount = (long)Math.Floor(Math.Max(stats[103], stats[104]) * healing / 100 * hit.GuardianDamage.Count);
            await GuardianHealAsync(
                s,
                s,
                skill.EffectId,
                action.Id,
                GuardianPetRules.DirectHealing(skill.Effect, amount),
                () => CurrentCastMap(s, action));
        }
        // Movement, support, special support and reactions run only on the earliest pulse, each
        // after rechecking the map.
        if (first && CurrentCastMap(s, action))
            await GuardianShinobiMoveAsync(s, skill, action);
        if (first && CurrentCastMap(s, action))
            await GuardianSupportAsync(s, skill, action);
        if (first && CurrentCastMap(s, action))
            await GuardianSpecialSupportAsync(s, skill, action);
        if (first && CurrentCastMap(s, action))
            await GuardianReactionsAsync(s, skill, action);
        // Core damage runs once, on the latest pulse, after every earlier pulse has added its
        // damage.
        if (last && CurrentCastMap(s, action))
            await GuardianCoreDamageAsync(s, action);
    }
    /// <summary>
    /// The listed scripts and non-heal kinds (except the waveblade script) affect only the caster.
    /// Otherwise recipients are mutually non-hostile, unhittable living players in range, with the
    /// caster first, then nearer, then lower role id, capped at max.
    /// </summary>
    private GameSession[] GuardianAllies(GameSession s, GuardianPetRules.Skill skill)
    {
        var script = GuardianPetRules.Script(skill.Effect);
        if (script is "moqihuanrao" or "shengguanglingyu" or "BaXiLiSiKe_HuZhu" or "renfamizong")
            return [s];
        var waveblade = script == "PetSkill_2_2_ShouRenZhanShiZhang";
        if (skill.Kind is not (default(GuardianPetRules.Kind) or GuardianPetRules.Kind.Heal) && !waveblade)
            return [s];
        // _kRange is divided by 100, so 500 gives a radius of 5. The waveblade script overrides
        // both radius and cap with description values 3 and 4, and a zero cap there yields no
        // recipients.
        var radius = (float)(Numbers(skill.Effect, "_kRange").FirstOrDefault() / 100.0);
        var max = (int)Math.Max(1, GameData.Int(skill.Effect, "_iTargetMax"));
        if (waveblade)
        {
            radius = (float)Numbers(skill.Active, "_kDescData").ElementAtOrDefault(3);
            max = (int)Numbers(skill.Active, "_kDescData").ElementAtOrDefault(4);
        }
        return [.. _world.PlayersIn(s.WorldScene)
            .Where(p => p.Role is not null && !p.Dead && !p.SceneLoading && !p.SceneRecoveryRequired &&
                !(PlayerHostile?.Invoke(s, p) == true) &&
                !(PlayerHostile?.Invoke(p, s) == true) &&
                !CanPlayerHit(s, p) && !CanPlayerHit(p, s) &&
                Distance(s.Position, p.Position) <= radius)
            .OrderBy(p => p == s ? 0 : 1)
            .ThenBy(p => Distance(s.Position, p.Position))
            .ThenBy(p => p.Role!.Id)
            .Take(max)];
    }
    private async Task GuardianSupportAsync(GameSession s, GuardianPetRules.Skill skill, ActiveSkillCast action)
    {
        var ownerStats = _character.Stats(s);
        if (GuardianPetRules.Script(skill.Effect) == "PetSkill_2_2_KuangBaoYueYeMao")
            _guardianDamageCharges.Remove(s);
        foreach (var recipient in GuardianAllies(s, skill))
        {
            var current = GuardianRecipientCurrent(s, recipient, action);
            foreach (var buff in Tuples(skill.Effect, "_kBuff1"))
            {
                // For this script, buffs go only to the caster, but heals still reach other
                // allies.
                if (recipient != s && GuardianPetRules.Script(skill.Effect) == "ShengGuangJiangLin")
                    continue;
                // Once the recipient is no longer current, its remaining buffs are skipped, and
                // the heal below is skipped too.
                if (!current()) break;
                if (RollBuff(buff, out var id, out var duration))
                {
                    var shield = GuardianShield(skill, id, ownerStats, _character.Stats(recipient));
                    // The shield grows with the number of targets damaged so far, up to a cap. For
                    // example, a cap of 3 with 5 damaged gives ×4.
                    if (GuardianPetRules.Script(skill.Effect) == "xianzhenchongfeng")
                        shield *= 1 + Math.Min((int)Numbers(skill.Active, "_kDescData").ElementAtOrDefault(6),
                            action.GuardianDamage?.Count ?? 0);
                    await _buffs.AddGuardianAsync(recipient, id, duration, action.OwnerId, shield, false);
                }
            }
            if (!current()) continue;
            if (skill.Kind == GuardianPetRules.Kind.Heal)
            {
                // The heal is floor(max(stat 103, stat 104) × param / 10000), never below 0. For
                // example, 3000 with 5000 gives 1500.
                var amount = (long)Math.Max(0,
                    Math.Floor(Math.Max(ownerStats[103], ownerStats[104]) *
                               Numbers(skill.Effect, "_kDamageParam1").FirstOrDefault() / 10000.0));
                await GuardianHealAsync(s, recipient, skill.EffectId, action.Id,
                    GuardianPetRules.DirectHealing(skill.Effect, amount), current);
            }
        }
    }
    /// <summary>
    /// Shield kinds and xianzhenchongfeng with a BuffConfig row use the buff's attribute amount.
    /// BoLiPaoPao instead uses max(stat 103, stat 104) × description value 0 / 100. Anything else
    /// gets 0.
    /// </summary>
    private long GuardianShield(GuardianPetRules.Skill skill, int buffId, StatSheet owner, StatSheet recipient)
    {
        if ((skill.Kind is GuardianPetRules.Kind.Shield ||
             GuardianPetRules.Script(skill.Effect) == "xianzhenchongfeng") &&
            _data.Row("BuffConfig", buffId) is { } buff &&
            GuardianPetRules.Script(skill.Effect) != "BoLiPaoPao")
            return PetCombatRules.AttributeAmount(buff, owner, recipient);
        return GuardianPetRules.Script(skill.Effect) == "BoLiPaoPao"
            ? (long)Math.Max(0, Math.Floor(Math.Max(owner[103], owner[104]) *
                Numbers(skill.Active, "_kDescData").FirstOrDefault() / 100.0))
            : 0;
    }
    /// <summary>
    /// Role, attachment and generation are captured now. The returned check fails once the
    /// recipient's role or attachment object changes, or the recipient dies, loads, changes
    /// generation or scene, or is cancelled.
    /// </summary>
    private static Func<bool> GuardianRecipientCurrent(
        GameSession source, GameSession recipient, ActiveSkillCast action)
    {
        var role = recipient.Role;
        var attachment = recipient.Attachment;
        var generation = recipient.SceneGeneration;
        return () => CurrentCastMap(source, action) &&
            role is not null && ReferenceEquals(recipient.Role, role) && !recipient.Dead && !recipient.SceneLoading &&
            recipient.SceneGeneration == generation && recipient.WorldScene == action.WorldScene &&
            ReferenceEquals(recipient.Attachment, attachment) && attachment?.Cancelled != true;
    }
    /// <summary>
    /// ExtraHeal callbacks fold the amount in order, ModifiedHealing scales it, and the result is
    /// clamped to missing HP. For example, max HP 1000, current 800 and amount 500 give actual 200.
    /// </summary>
    private async Task GuardianHealAsync(GameSession source, GameSession recipient, int skillId,
        long castId, long amount, Func<bool> current)
    {
        if (!current() || source.Role is null || recipient.Role is null) return;
        amount = ExtraHeal.Aggregate(
            amount,
            (total, callback) => callback(source, total));
        var stats = _character.Stats(recipient);
        amount = ModifiedHealing(HealerAttributes(source), stats, amount);
        var actual = Math.Min(Math.Max(0, amount), Math.Max(0, stats[101] - stats[2000]));
        // Crossing the persistence await may detach either side. Keep the
        // display event on the source session, which owns this skill frame,
        // while targeting the intended owner on either side of the heal.
        var owner = source.Role.Id;
        var target = recipient.Role.Id;
        await _character.SetHpSpAsync(recipient, stats[2000] + actual);
        // HP is already persisted here, so a stale recipient only loses the display and the
        // callbacks.
        if (!current()) return;
        await ToPlayerAndViewersAsync(source, 31101, new Romsg.SkillHitInfo
        {
            SrcID = owner,
            SkillId = skillId,
            SessionId = castId,
            RootCtxGuid = castId,
            ShowPoint = HealEffect(_data.Row("SkillConfig", skillId) is { } config ? GameData.Int(config, "_iScriptShow") : 0),
            Dsts =
            {
                new Romsg.DamageInfo
                {
                    // The displayed amount is the clamped heal, not the requested one.
                    DstID = target,
                    Damage = actual,
                    DamageType = Romsg.DamageType.Heal,
                    DstElement = 1,
                },
            },
        });
        if (!current()) return;
        // Every synchronous callback runs, but async callbacks stop as soon as the check fails.
        foreach (var callback in Healed) callback(source, actual);
        foreach (var callback in HealedAsync)
        {
            if (!current()) break;
            await callback(source, actual);
        }
    }
    /// <summary>
    /// Each factor is floored at 0 and the result is clamped to be non-negative. For example, 1000
    /// with source +2000 and target −500 gives floor(1000 × 1.2 × 0.95) = 1140.
    /// </summary>
    internal static long ModifiedHealing(StatSheet source, StatSheet target, long amount) =>
        (long)Math.Clamp(
            Math.Floor(amount * Math.Max(0, 1 + (source[207] + source[1207]) / 10000.0) *
                Math.Max(0, 1 + (target[208] + target[1208]) / 10000.0)),
            0,
            long.MaxValue);
    /// <summary>
    /// When totem-owned buffs exist, it returns a sheet holding only 207 and 1207, with
    /// totem-granted 207 changes subtracted. That is enough for ModifiedHealing.
    /// </summary>
    private StatSheet HealerAttributes(GameSession healer)
    {
        var stats = _character.Stats(healer);
        if (!healer.Buffs.Any(b => b.IsTotemOwned)) return stats;
        var reverse = healer.Buffs.Where(b => b.IsTotemOwned)
            .SelectMany(b => b.Changes).Where(c => c.AttrType == 207).Sum(c => c.Amount);
        return new()
        {
            [207] = stats[207] - (long)reverse,
            [1207] = stats[1207],
        };
    }


    /// <summary>
    /// For example, cri 2000, crit chance 1000 and skill cri 10000 give (1000 + 1000) / 10000 × 1 =
    /// 0.2.
    /// </summary>
    internal static double HealCritRate(long cri, long critChance, long skillCri) =>
        Math.Max(0, cri * .5 + critChance) / 10000 * skillCri / 10000;
    /// <summary>
    /// For example, crit damage 5000 gives 1.5 + 0.25 = 1.75.
    /// </summary>
    internal static double HealCritMultiplier(long critDamage) => 1.5 + critDamage / 10000.0 * .5;
    /// <summary>
    /// Non-positive costs become 0. For example, amount 100, stat 1231 = −20 and stat 1232 = 5000
    /// give ceil(80 × 1.5) = 120.
    /// </summary>
    internal static long ModifiedSpCost(StatSheet stats, long amount) =>
        amount > 0
            ? (long)Math.Clamp(
                Math.Ceiling(Math.Max(0, amount + stats[1231]) * Math.Max(0, 1 + stats[1232] / 10000.0)),
                0,
                long.MaxValue)
            : 0;
    /// <summary>
    /// Checks and arms the cooldown in one step, per session and group. For example, cooldown 3000
    /// at Now 10000 returns true and blocks until 13000.
    /// </summary>
    private bool ReactionReady(GameSession p, int group, long cooldownMs)
    {
        var ready = _reactionReady.GetOrCreateValue(p);
        if (Now < ready.GetValueOrDefault(group, 0)) return false;
        ready[group] = Now + cooldownMs;
        return true;
    }
    /// <summary>
    /// Values of 1000000 and above are full ids. Smaller ones combine with the buff's last two
    /// digits, where 0 becomes 1. For example, named 12 with ConfigId 305 gives 12 ×
    /// PulseRatioBasis + 5.
    /// </summary>
    private SkillConfig? ReactionRow(ActiveBuff buff, long named) =>
        SkillConfig.Get(_data, named >= 1000000 ? named : named * PulseRatioBasis + Math.Max(1, buff.ConfigId % 100));
    /// <summary>
    /// Atan2 takes (dx, dz), so facing straight along +Z gives 0 and facing along +X gives 90.
    /// </summary>
    private static float FaceTo(Romsg.Vec3 from, Romsg.Vec3 to) =>
        (float)(Math.Atan2(to.X - from.X, to.Z - from.Z) * 180 / Math.PI);
    /// <summary>
    /// Hostility is checked when the posted work runs, not when it is posted, so the strike is
    /// skipped if the pair can no longer hit.
    /// </summary>
    internal void StrikeBackLater(GameSession holder, SkillConfig row, long damage, GameSession enemy) =>
        _loop.PostRuntime(() => !CanPlayerHit(holder, enemy) ? Task.CompletedTask :
            CastExtraOnPlayerAsync(holder, new(row.AsFixedHit(damage)), enemy), "card reflect");
}
