/*
 * Applies one released skill cast. It first confirms that the cast still belongs to the session's
 * current role, scene, generation and attachment. It then picks monster targets and may trim them
 * together with player effect targets. Monsters get damage and hostile buffs, while allies get
 * buffs, heals and cleanses, and the result goes to viewers as one SkillHitInfo payload. Three
 * local predicates re-check validity after awaits, because the caster can die, change scene or
 * lose its attachment while callbacks run. Monsters reaching zero HP that are DeathDurable are
 * killed and published in the try block, and the finally block repeats this so committed deaths
 * complete even when an exception escapes.
 */
using System.Runtime.ExceptionServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Resolves monster targeting, damage and death.
/// </summary>
public sealed partial class CombatService
{
    /// <summary>
    /// Resolves one cast at center. A non-null field means the hit comes from a skill object whose
    /// radius, trap flag and touch count shape selection. chosenTargets and chosenAllies replace
    /// automatic selection when given.
    /// </summary>
    public async Task ResolveAsync(
        GameSession s,
        ActiveSkillCast action,
        SkillObject? field,
        Vec3 center,
        IReadOnlyList<MonsterUnit>? chosenTargets = null,
        IReadOnlyList<GameSession>? chosenAllies = null)
    {
        _character.ReuseStatsInThisWork(s);
        // Stale casts end silently here. A null SourceEligible delegate does not block, because
        // null?.Invoke() == false evaluates to false.
        if (s.Dead || s.Role?.Id != action.OwnerId || s.WorldScene != action.WorldScene ||
            s.SceneLoading || s.SceneGeneration != action.SceneGeneration ||
            (field?.Removing ?? false) || !ReferenceEquals(s.Attachment, action.Attachment) ||
            (action.Attachment?.Cancelled ?? false) || action.SourceEligible?.Invoke() == false)
            return;
        // row may be replaced later by TargetCountRow, so reads after that point see the
        // per-target-count row while earlier selection used this one.
        JsonElement row = action.Row;
        // The role is captured once so IsReleaseCurrent can detect a role swap by reference, and
        // so buffs, logs and statistics credit the role that cast even if s.Role changes
        // mid-resolution.
        LansaNix.Server.Accounts.Role castingRole = s.Role;
        string script = Script(row);
        // The cast's release still stands while its role, attachment, scene and generation are
        // the ones it started under; it is current while, besides, the caster is alive and
        // present and its field (if any) is not being removed; the controller presents it.
        bool IsReleaseCurrent() => ReferenceEquals(s.Role, castingRole) && ReferenceEquals(s.Attachment, action.Attachment)
            && action.Attachment?.Cancelled != true && s.WorldScene == action.WorldScene
            && s.SceneGeneration == action.SceneGeneration;
        // Adds liveness and field checks on top of release identity; this is the predicate most
        // per-target steps use.
        bool IsCurrent() => IsReleaseCurrent() && !s.Dead && !s.SceneLoading && !(field?.Removing ?? false);
        // Omits the death and field checks, so a dead caster can still send the hit packet,
        // statistics and kill follow-ups.
        bool IsController() => IsReleaseCurrent() && !s.SceneLoading;

        // Given targets survive only if the scene still maps their uid to the same instance and
        // they are alive and, with a field, inside its radius. Otherwise chain skills select
        // around the requested target's position (or center if it is gone). Other skills select
        // around center, with the field radius applied only for traps.
        List<MonsterUnit> targets = chosenTargets?.Where(m =>
            FindMonster(s.WorldScene, m.Uid) == m && !m.Dead && m.Hp > 0 &&
            (field is null || Distance(center, m.Pos) <= field.Radius)).ToList()
            ?? (ChainRadius(row) is { } range
            ? SelectEnemies(s, action, FindMonster(s.WorldScene, action.Request.TargetId)?.Pos ?? center, range)
            : SelectEnemies(s, action, center, field?.Trap == true ? field.Radius : null));
        // Sanctuary keeps a monster only if it is of DemonRace or of UndeadElement.
        if (script == "Sanctuary")
            targets.RemoveAll(static m => m.Template.Race != DemonRace && m.Template.Element != UndeadElement);
        var effectTargets = EffectPlayerTargets(s, action, center);
        // Taken before any hit lands, so it reflects slows that existed before this cast.
        var guardianSlowed = GuardianPreviouslySlowed(row, targets, effectTargets);
        if (effectTargets.Length > 0)
        {
            // CGameSession::BeAttacked destroys a surplus effect before it
            // applies anything, leaving only _iTargetMax targets (the nearest).
            int effectMax = (int)Math.Max(1, GameData.Int(row, "_iTargetMax"));
            // Monsters and players are ranked together by distance from center, ties broken by id.
            // For example, with effectMax 2, a player at 1, a monster at 3 and a monster at 5, the
            // player and the nearer monster are kept.
            HashSet<long> selected = [.. targets.Select(m => (m.Uid, Distance(center, m.Pos)))
                .Concat(effectTargets.Select(p => (p.Role.Id, Distance(center, p.Pos))))
                .OrderBy(p => p.Item2).ThenBy(p => p.Item1).Take(effectMax).Select(p => p.Item1)];
            targets.RemoveAll(m => !selected.Contains(m.Uid));
            action.PlayersStruck = [.. effectTargets.Where(p => selected.Contains(p.Role.Id))];
            // The damage accumulator callback is passed only when action.GuardianDamage exists,
            // adding each amount to the running total per uid.
            await HitEventPlayersAsync(s, action.PlayersStruck, row, action.Request.SkillId,
                    HitShowPoint(row), action.Id, IsCurrent,
                    action.GuardianDamage is null ? null : (uid, amount) => action.GuardianDamage[uid] =
                        action.GuardianDamage.GetValueOrDefault(uid) + amount, center);
            // Guardian debuffs go to effect players left out of the selection, not to those
            // already struck.
            if (IsGuardianEffect(row))
                await GuardianPlayerDebuffsAsync(s, row,
                    effectTargets.Where(p => !selected.Contains(p.Role.Id)), guardianSlowed,
                    castingRole.Id, IsCurrent);
        }
        // The player hits above awaited, so the cast may have gone stale before monsters are
        // touched.
        if (!IsCurrent())
            return;
        // Healing or buffing others is enabled by explicit allies or by a friendly relation toward
        // self or others.
        bool healsTargets = chosenAllies is not null || Relation(row, friendly: true, self: true) ||
                            Relation(row, friendly: true, self: false);
        var allies = new List<GameSession>();
        if (healsTargets)
        {
            if (chosenAllies is not null)
                allies.AddRange(chosenAllies.Where(p => Relation(row, true, p == s)));
            else if (GameData.Int(row, "_iRelease") == 1)
            {
                // _iRelease 1 is single-target: the requested target is the caster itself or
                // another player looked up by id.
                GameSession? ally = action.Request.TargetId == s.Role.Id ? s : FindPlayer(s, action.Request.TargetId, false);
                if (ally != null && Relation(row, friendly: true, self: ally == s))
                    allies.Add(ally);
                // Some scripts also affect the caster when it targets someone else, giving two
                // recipients.
                if (ally != null && ally != s && ReachesCasterToo(script))
                    allies.Add(s);
            }
            else
            {
                // Without a field, the radius is the first _kRange value divided by 100; for
                // example, 500 gives 5.0.
                float radius = field?.Radius ?? (float)(Numbers(row, "_kRange").FirstOrDefault() / 100.0);
                // Release 7 or 8, or any field cast, centers on center; other non-field casts
                // center on the cast origin.
                Vec3 around = field is null && new SkillConfig(row).Release is not (7 or 8)
                    ? action.Origin : center;
                // The caster sorts first, since false orders before true, then players by
                // distance. The count comes from FieldTargets when positive, else TargetMax with a
                // minimum of 1.
                allies.AddRange(_world.PlayersIn(s.WorldScene).Where(p => Distance(around, p.Pos) <= radius)
                    .OrderBy(p => p != s).ThenBy(p => Distance(around, p.Pos))
                    .Take(FieldTargets(row) > 0 ? FieldTargets(row)
                        : (int)Math.Max(1, new SkillConfig(row).TargetMax)));
                // An area buff that finds nobody falls back to the caster when self is an allowed
                // relation.
                if (allies.Count == 0 && Relation(row, true, self: true))
                    allies.Add(s);
            }
        }

        var stats = _character.Stats(s);
        int attackerElement = AttackElement(s, row);
        var attacker = new Fighter(stats[103], stats[104], stats[105], stats[111], s.Progress.Level, attackerElement)
        {
            FixedDamage = (s.GmCombat & GmCombatSwitches.FixedDamage) != 0,
            Attributes = PlayerAttributes(s, stats),
            Race = PlayerRace,
            Size = PlayerSize
        };
        // A field hit reports the skill object's uid as source, so clients attribute it to the
        // object rather than to the caster.
        var payload = new Romsg.SkillHitInfo
        {
            SrcID = field?.Uid ?? action.SourceId, SkillId = action.Request.SkillId,
            SessionId = action.Id, RootCtxGuid = action.Id,
            ComboIndex = action.Request.ComboIndex, ShowPoint = HitShowPoint(row),
            Split = HitSplit(row), SrcElement = attackerElement
        };
        List<MonsterUnit> killed = [];
        List<MonsterUnit> hitOrder = [];
        // The row swap happens after targets are final, so its count matches the monsters actually
        // processed.
        if (TargetCountRow is not null && targets.Count > 0)
            row = TargetCountRow(s, row, targets.Count);
        // Any positive value in either parameter list marks the row as damaging; the same flag
        // also gates healing further down.
        bool dealsDamage = Numbers(row, "_kDamageParam1").Any(static v => v > 0) ||
                           Numbers(row, "_kDamageParam2").Any(static v => v > 0);
        try
        {
            foreach (MonsterUnit target in targets)
            {
                // Staleness ends the whole monster loop, while a target that died earlier is only
                // skipped.
                if (!IsCurrent())
                    break;
                if (target.Dead || target.Hp <= 0)
                    continue;
                // Targets are recorded even for non-damaging skills; the record drives viewer
                // fan-out, fighting state and CastResolved later.
                hitOrder.Add(target);

                if (dealsDamage)
                {
                    // shield becomes the portion AbsorbAsync removed; for example, 100 raw with 70
                    // returned gives shield 30.
                    var (damage, hit) = MonsterHitDamage(s, attacker, target, row, script);
                    long shield = damage;
                    // ReduceMonsterActiveShield absorbs before the base hit.
                    damage = await _buffs.AbsorbAsync(target, damage);
                    shield -= damage;
                    long before = target.Hp;
                    // HP is clamped at zero, and dealt is the HP actually lost; for example, HP 50
                    // with damage 70 gives dealt 50.
                    target.Hp = Math.Max(0, before - damage);
                    long dealt = before - target.Hp;
                    // Guardian totals record post-shield damage, not the clamped dealt amount.
                    RecordGuardianDamage(action, target.Uid, damage);
                    // Zero-HP monsters are collected here without being killed; KillAsync runs
                    // after the payload is sent.
                    if (target.Hp == 0)
                        killed.Add(target);
                    // Hit-breakable controls are removed only from monsters that lost HP and
                    // survived.
                    if (dealt > 0 && target.Hp > 0)
                        await _buffs.BreakHitControlsAsync(target);
                    await SettleMonsterHitAsync(s, target, before, damage);
                    // DealtAsync handlers receive post-shield damage and their exceptions
                    // propagate. MonsterDamageApplied handlers below receive dealt, and each
                    // failure is logged and swallowed.
                    if (IsCurrent())
                        foreach (var damaged in DealtAsync)
                        {
                            if (!IsCurrent())
                                break;
                            await damaged(s, target, row, damage);
                        }
                    if (dealt > 0 && IsReleaseCurrent())
                        foreach (var hurt in MonsterDamageApplied)
                        {
                            if (!IsReleaseCurrent())
                                break;
                            try
                            {
                                await hurt(s, target, dealt);
                            }
                            catch (Exception exception)
                            {
                                _log.LogError(exception,
                                    "Monster damage callback failed for {Uid}", target.Uid);
                            }
                        }
                    // Each non-miss hit consumes one touch of a field that still has touches left.
                    if (field is { TouchesLeft: > 0 } && hit != DamageHitResult.Miss)
                        field.TouchesLeft--;

                    payload.Dsts.Add(new Romsg.DamageInfo
                    {
                        DstID = target.Uid, Damage = damage, SheildDamage = shield,
                        HitResult = hit, DstElement = target.Template.Element, IsDead = target.Hp == 0
                    });
                }
                // Each _kBuff2 tuple is rolled separately. HolyLight2 skips targets that are
                // neither demon nor undead, LexDivina skips bosses, and guardian rules may veto a
                // buff when the target was already slowed.
                if (IsCurrent())
                    foreach (var debuff in Tuples(row, "_kBuff2"))
                    {
                        if (!IsCurrent() ||
                            script == "HolyLight2" && target.Template.Race != DemonRace &&
                            target.Template.Element != UndeadElement ||
                            script == "LexDivina" && target.Template.IsBoss ||
                            !GuardianAllowsHostileBuff(row, debuff, guardianSlowed.Contains(target.Uid)) ||
                            !RollHostileBuff(debuff, s, null, null, target, out int status, out int durationMs))
                            continue;
                        await _buffs.AddSupportAsync(target, status, durationMs, castingRole.Id,
                                attributeMultiplier: GuardianPetRules.BuffMultiplier(row),
                                guardianOwned: IsGuardianEffect(row));
                        action.StatusLanded?.Add(target.Uid);
                    }
                // The guaranteed status applies only when StatusLanded exists and no _kBuff2
                // status landed on this target; a null StatusLanded makes the comparison false.
                if (IsCurrent() && row.TryGetProperty("guaranteedStatus", out JsonElement guaranteed) &&
                    action.StatusLanded?.Contains(target.Uid) == false &&
                    RollHostileBuff(guaranteed, s, null, null, target, out int fixedStatus, out int fixedSeconds))
                    await _buffs.AddSupportAsync(target, fixedStatus, fixedSeconds, castingRole.Id);
                if (IsCurrent())
                {
                    if (script is "Provoke" or "Taunt")
                        _monsters.Engage(target, s);
                }
                // Displacement is skipped for targets killed by this hit.
                if (!IsCurrent() || target.Dead || target.Hp <= 0)
                    continue;
                await DisplaceTargetAsync(s, action, target, center);
            }

            // Collects allies that passed at least one buff filter; a buff-only cast uses it for
            // its hit display.
            var effective = new List<GameSession>();
            // Without healing, self-targeted buffs still go to the caster alone.
            foreach (GameSession ally in healsTargets ? allies : [s])
            {
                if (!IsCurrent())
                    break;
                // _iBuffPiled adds the same registered buff repeatedly.
                if (field is null)
                    foreach (var buff in Tuples(row, "_kBuff1"))
                    {
                        // Here staleness only skips the remaining tuples, and the outer loop's
                        // check then breaks.
                        if (!IsCurrent())
                            continue;
                        if (!RollBuff(buff, out int status, out int durationMs) ||
                            SkillBuffAllowed?.Invoke(s, ally, status) == false ||
                            !JobAllowsBuff(script, status, ally) || ComesFromALoop(script, status))
                            continue;
                        if (!effective.Contains(ally))
                            effective.Add(ally);
                        // PilesFor may apply one status several times depending on how many
                        // monsters were targeted.
                        int piles = PilesFor(status, targets.Count);
                        while (piles-- > 0 && IsCurrent())
                            await ApplySkillBuffAsync(stats, ally, status, durationMs, castingRole.Id);
                    }
                if (healsTargets && dealsDamage)
                {
                    double heal = HealRatio(s, ally, row, script);
                    double baseHeal = Numbers(row, "_kDamageParam2").FirstOrDefault();
                    double healFactor = DamageFormula.HealFactor(new(row),
                        id => stats[id], s.Progress.Level);
                    // For example, stats[104] 1000, heal 5000, factor 2 and baseHeal 200 give
                    // 1000*5000*2/10000+200 = 1200, floored at zero.
                    long value = (long)Math.Max(0, Math.Round(stats[104] * heal * healFactor / 10000 + baseHeal));
                    foreach (var handler in ExtraHeal) value = handler(s, value);
                    DamageHitResult healHit = DamageHitResult.Normal;
                    // A critical heal scales value by a multiplier derived from stats[209] and
                    // marks the entry Critical.
                    if (Rolls.Crit() < HealCritRate(stats[111], stats[237], new SkillConfig(row).SkillCri))
                    {
                        value = (long)Math.Round(value * HealCritMultiplier(stats[209]));
                        healHit = DamageHitResult.Critical;
                    }

                    var dstStats = _character.Stats(ally);
                    value = ModifiedHealing(HealerAttributes(s), dstStats, value);
                    // The payload reports the heal capped at stats[101] minus stats[2000], while
                    // SetHpSpAsync receives current plus the full value.
                    long actual = Math.Min(value, Math.Max(0, dstStats[101] - dstStats[2000]));
                    await _character.SetHpSpAsync(ally, dstStats[2000] + value);
                    payload.Dsts.Add(new Romsg.DamageInfo
                    {
                        DstID = ally.Role.Id, Damage = actual,
                        DamageType = DamageType.Heal, HitResult = healHit, DstElement = 1
                    });
                    // Synchronous Healed handlers run before the async ones, both with the capped
                    // amount.
                    foreach (var healed in Healed) healed(s, actual);
                    foreach (var healed in HealedAsync)
                        await healed(s, actual);
                }
                await CleanseByTextAsync(ally, row, script);
                // Buffs whose config matches any listed cleanse kind are removed from a snapshot,
                // so removal doesn't disturb the enumeration.
                int[] kinds = CleanseKinds(row);
                if (kinds is { Length: > 0 })
                {
                    foreach (ActiveBuff buff in ally.Buffs.Where(buff =>
                                 BuffConfig.Get(_data, buff.ConfigId) is { } config && Cleanses(kinds, config)).ToArray())
                        await _buffs.RemoveAsync(ally, buff);
                }
            }

            // Statistics stop being recorded as soon as the caster stops being the controller.
            if (payload.Dsts.Count > 0)
            {
                foreach (var hit in payload.Dsts)
                {
                    if (!IsController())
                        break;
                    await RecordDamageStatisticAsync(s, new DamageStatistics
                    {
                        DamageSourceId = castingRole.Id, DamageTargetId = hit.DstID,
                        DamageValue = hit.Damage, DamageBeShield = hit.SheildDamage,
                        DamageType = hit.DamageType, HitResult = hit.HitResult, SkillId = payload.SkillId
                    });
                }

                // A payload of heals only switches to the heal effect's show point.
                if (payload.Dsts.All(static d => d.DamageType == DamageType.Heal))
                    payload.ShowPoint = HealEffect(new SkillConfig(row).ScriptShow);
                if (IsController() && payload.Dsts.Any(d => d.HitResult != DamageHitResult.Miss))
                    await _buffs.RecoverEnergyOnHitAsync(s, row);
                // The caster and its viewers are added only while it controls; viewers of hit
                // monsters always receive the packet, each once.
                IEnumerable<GameSession> viewers = IsController() ? _world.Viewers(s).Append(s) : [];
                var cells = hitOrder.SelectMany(t => t.Viewers).Concat(viewers).Distinct().ToArray();
                // Bullets are sent even when cells is empty, before the prepared hit message.
                await SendHitBulletsAsync(cells, row, payload, castingRole.Id);
                if (cells.Length > 0)
                {
                    var message = new PreparedMessage(SkillHit, payload);
                    foreach (GameSession viewer in cells)
                        await viewer.SendPreparedAsync(message);
                }
                // A trap reports the summed damage of every payload entry, heals included.
                if (IsController() && field?.Trap == true)
                    await ToPlayerAndViewersAsync(s, TrapDamage, new TrapDamageNtf
                    {
                        SkillConfigId = action.Request.SkillId,
                        DamageValue = payload.Dsts.Sum(static d => d.Damage),
                        Pos = center.Clone()
                    });
            }
            else if (healsTargets && field is null && effective.Count > 0 && ShowsBuffHit(script) && IsController())
                await ShowBuffHitAsync(s, action, row, payload, effective, script);

            // Monster HP broadcasts and fighting state run for damaged targets, skipping zero-HP
            // ones that are not DeathDurable.
            foreach (MonsterUnit target in hitOrder)
            {
                if (!dealsDamage || target.Hp == 0 && !target.DeathDurable)
                    continue;

                await _world.ToUnitViewersAsync(target, AoiAttrChange,
                    MonsterService.Hp(target));
                await FightingAsync(target);
                if (target.Hp > 0 && IsController())
                    _monsters.Engage(target, s);
            }

            if (hitOrder.Count > 0 && IsController())
                await FightingAsync(s);
            // Only collected monsters still at zero HP and DeathDurable are killed; other players
            // locked onto each one get their attack cleared and an interrupted SkillEnd.
            foreach (MonsterUnit target in killed.Where(target => target.Hp == 0 && target.DeathDurable))
            {
                _log.LogInformation("{Name} killed {Monster} ({Npc})",
                    castingRole.Name, target.Uid, target.Template.NpcId);
                await _monsters.KillAsync(target);
                foreach (GameSession nearby in _sessions.All().Where(p =>
                             p.Attack?.Target.Uid == target.Uid && !ReferenceEquals(p, s)))
                {
                    nearby.Attack = null;
                    await nearby.SendGameAsync(SkillEnd, new Romsg.SkillEndNotify
                    {
                        SrcID = nearby.Role.Id,
                        SessionId = action.Id,
                        Type = Romsg.SkillEndNotify.Types.SkillEndType.Interrupted,
                        InterruptedInfo = new Romsg.SkillInterruptedInfo
                        { Type = Romsg.SkillInterruptedInfo.Types.SkillInterruptType.LockerInvalid }
                    });
                }
                // Kill publication is passed IsReleaseCurrent, so it depends on release identity,
                // not on whether the caster is alive.
                await PublishDurableKillAsync(s, target, IsReleaseCurrent);
                await FinalizeLethalPublicationAsync(target);
            }
        }
        finally
        {
            // Deaths already committed are finished even when the hit sequence failed.
            foreach (MonsterUnit target in killed.Where(
                         target => target.Hp == 0 && target.DeathDurable))
            {
                // Only monsters not yet marked Dead are killed here, and a failure is logged so
                // the remaining deaths still finish.
                if (!target.Dead)
                {
                    try
                    {
                        await _monsters.KillAsync(target);
                    }
                    catch (Exception handoffFailure)
                    {
                        _log.LogError(handoffFailure,
                            "Could not finalize reserved monster death for {Uid}", target.Uid);
                    }
                }

                // Both publication calls run for every qualifying target in this block, on the
                // normal path as well as after a failure.
                await PublishDurableKillAsync(s, target, IsReleaseCurrent);
                await FinalizeLethalPublicationAsync(target);
            }
        }

        // CastResolved handlers run only for direct, non-extra casts and receive every processed
        // target, whether or not it was damaged.
        if (field == null && !action.Request.IsExtraSkill)
            foreach (var callback in CastResolved)
            {
                if (!IsCurrent())
                    break;
                await callback(s, action, hitOrder, payload);
            }
    }
}
