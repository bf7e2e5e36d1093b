/*
 * Resolves lethal monster hits that are held back before being shown: a held hit is either rolled
 * back to its earlier HP, or paid and then published. It also computes monster and player damage,
 * runs player-versus-player hits and automatic event attacks, and wires guardian pet reactions
 * into the shared combat hooks. Each tick, TickEventPvP scans _eventAttacks and posts
 * SwingEventAsync to the runtime loop. That method locks the character, checks the cast again and
 * starts it. Landed player hits go through HitEventPlayersAsync, which computes PlayerHitDamage
 * and commits damage only while the captured attacker and victim roles are still current. The
 * commit must set DeathDurable before PublishRetainedLethalHitAsync runs, because publication
 * throws without it.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Maps;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Test hook called last in RestoreUnpublishedLethalHit with the monster, the HP it was
    /// restored to and the HP it reads afterwards.
    /// </summary>
    internal Action<MonsterUnit, long, long> LethalRollbackObservedForTest { get; set; }

    internal void RestoreUnpublishedLethalHit(MonsterUnit monster, long beforeHp)
    {
        // The retained barrier can publish nothing; restoring the cloned
        // snapshot's HP exactly preserves MP/status/work already in the unit.
        monster.Hp = beforeHp;
        // Listeners run after HP is restored, so each one sees the pre-hit value.
        foreach (var changed in LethalHitRolledBack) changed(monster);
        LethalRollbackObservedForTest?.Invoke(monster, beforeHp, monster.Hp);
    }

    /// <summary>
    /// Pays the staged kill reward once and then zeroes the monster's HP. When DeathDurable is
    /// already set, the reward commit is skipped and only HP is written.
    /// </summary>
    internal async Task CommitRetainedLethalRewardAsync(
        GameSession killer,
        Role? role,
        Game.Ownership.AttachmentLease attachment,
        long sceneGeneration,
        long worldScene,
        MonsterUnit monster,
        long beforeHp)
    {
        if (!monster.DeathDurable)
        {
            // The recipient must still be the same role, lease, scene generation and world scene
            // as at the hit, in the monster's scene, not loading and still registered. Otherwise
            // the commit is cancelled with OperationCanceledException and nothing is paid.
            if (role == null || killer.Role != role || killer.Attachment != attachment ||
                (attachment?.Cancelled ?? false) || killer.SceneLoading ||
                killer.SceneGeneration != sceneGeneration ||
                killer.WorldScene != worldScene || killer.WorldScene != monster.WorldScene ||
                !_sessions.Contains(killer))
                throw new OperationCanceledException("Retained kill lost its original reward recipient.");

            // Never fall back to the other experience owner: a transient player
            // identity mismatch would split one staged payment between different
            // rows. The live killer receives the complete exact-once payment.
            await CommitMonsterDeathAsync(killer, monster, beforeHp,
                monster.StagedLethalDamage, role, attachment, sceneGeneration, worldScene);
        }
        // HP is zeroed on both paths, so a call after the death became durable still leaves the
        // unit dead.
        monster.Hp = 0L;
    }

    internal async Task PublishRetainedLethalHitAsync(
        GameSession killer,
        Role? role,
        Game.Ownership.AttachmentLease attachment,
        long sceneGeneration,
        long worldScene,
        MonsterUnit monster)
    {
        // Notify only after the ordinary reward barrier has made the death durable.
        if (!monster.DeathDurable) throw new InvalidOperationException("Retained death lacks its ordinary reward barrier.");
        // The try/finally makes FinalizeLethalPublicationAsync run even when KillAsync or the kill
        // publication throws.
        try
        {
            await _monsters.KillAsync(monster);
            // The recipient check is passed as a closure, so PublishDurableKillAsync can test the
            // killer's identity when it decides, rather than now.
            await PublishDurableKillAsync(killer, monster, () => role != null &&
                killer.Role == role && killer.Attachment == attachment &&
                killer.SceneGeneration == sceneGeneration && killer.WorldScene == worldScene &&
                !killer.SceneLoading && _sessions.Contains(killer));
        }
        finally
        {
            await FinalizeLethalPublicationAsync(monster);
        }
    }

    /// <summary>
    /// Heal and AcolyteBD11 use a fixed branch value of 1. Other scripts take the larger of the
    /// SonicBlow and ordinary damage branches. Critical chance adds the guardian rate to the
    /// skill-parameter rate.
    /// </summary>
    private (long Damage, Romsg.DamageHitResult Result) MonsterHitDamage(GameSession s, Fighter attacker, MonsterUnit target, JsonElement row, string script)
    {
        var (damage, result) = Damage(attacker, MonsterFighter(target), row,
            script == "Heal" || script == "AcolyteBD11" ? 1 : Math.Max(SonicBlowBranch(s, target, row), DamageBranch(s, target, row)),
            GuardianPetRules.CriticalChance(row) + SkillParameterRules.CritChance(s, _data, row),
            GuardianPetRules.CriticalAtHp(row, target.Hp, target.Template.MaxHp));
        // A fixed guardian hit replaces the rolled damage and always reports a Normal hit. It
        // skips the adjusters, the extra damage and pet support resistance.
        if (row.TryGetProperty("_ro3GuardianFixedHit", out JsonElement fixedHit))
            return (GuardianPetRules.DirectDamage(row, fixedHit.GetInt64()), Romsg.DamageHitResult.Normal);
        damage = GuardianPetRules.DirectDamage(row, damage);
        // Adjusters and extras run only when damage is positive. Each adjuster result is floored
        // at zero, and each extra adds a non-negative amount based on the running total. Example:
        // 100 halved by an adjuster to 50, plus an extra of 10, gives 60.
        if (damage > 0)
        {
            foreach (var adjust in DamageAdjusters)
                damage = Math.Max(0, adjust(s, target, row, result, damage));
            foreach (var extra in ExtraHitDamage)
                damage += Math.Max(0, extra(s, target, row, damage));
        }
        // Resistance comes last, using the target's current buff attributes and the attacker's
        // element.
        return (ApplyPetSupportResistance(damage, _buffs.UnitCombatAttributes(target), row, attacker.Element), result);
    }

    /// <summary>Units already slowed before a KuangFengXiJuan guardian hit lands.</summary>
    private HashSet<long> GuardianPreviouslySlowed(JsonElement row, List<MonsterUnit> monsters, GameSession[] players)
    {
        // For any other guardian script the set is empty, so no target counts as already slowed.
        if (GuardianPetRules.Script(row) != KuangFengXiJuan) return new HashSet<long>();
        // A monster counts as slowed if its slow-movement timer has not expired or any unit
        // attribute 1131 is negative.
        var slowed = monsters.Where(m => m.SlowMovementExpireMs > Now ||
                _buffs.UnitCombatAttributes(m).Any(c => c.Attr == 1131 && c.Value < 0))
            .Select(m => m.Uid).ToHashSet();
        // Players go into the same set by role id, while monsters are keyed by Uid. Only unexpired
        // buffs with a negative 1131 change count.
        foreach (var player in players.Where(p => p.Buffs.Any(b => b.ExpireMs > Now &&
                     b.Changes.Any(c => c.AttrType == 1131 && c.Amount < 0))))
            slowed.Add(player.Role!.Id);
        return slowed;
    }

    private async Task GuardianPlayerDebuffsAsync(GameSession s, JsonElement row, IEnumerable<GameSession> players,
        HashSet<long> alreadySlowed, long sourceRoleId, Func<bool> canApply)
    {
        // The player list is copied because the loop awaits. canApply and CanPlayerHit are checked
        // again before each buff roll, since an earlier await can change either.
        foreach (var player in players.ToArray())
            foreach (var tuple in HostileBuffs(row))
                if (canApply() && CanPlayerHit(s, player) &&
                    GuardianAllowsHostileBuff(row, tuple, alreadySlowed.Contains(player.Role!.Id)) &&
                    RollHostileBuff(GuardianPetRules.PlayerBuffTuple(row, tuple), s, null, player, null, out int buff, out int lifetime))
                    await _buffs.AddGuardianAsync(player, buff, lifetime, sourceRoleId, 0, false, 0, GuardianPetRules.BuffMultiplier(row));
    }

    /// <summary>
    /// With no canFight handler set, CanEventHit is always false and only territory rules can allow
    /// a player hit.
    /// </summary>
    public void SetEventPvPHandlers(Func<GameSession, GameSession, bool> canFight, Func<GameSession, GameSession, Task> playerKilled)
    { _eventCanFight = canFight; _eventPlayerKilled = playerKilled; }
    private bool CanEventHit(GameSession source, GameSession target)
    {
        // Both sides need a role, must be alive and must not be loading. They must share a
        // non-zero instance, and the event handler must agree.
        return source != target && source.Role != null && target.Role != null && !source.Dead && !target.Dead &&
            !source.SceneLoading && !target.SceneLoading && source.InstanceId != 0 && source.InstanceId == target.InstanceId &&
            (_eventCanFight?.Invoke(source, target) ?? false);
    }
    private bool CanPlayerHit(GameSession source, GameSession target) => CanEventHit(source, target) || CanTerritoryHit(source, target);
    /// <summary>
    /// Returns the first session with that role id that the source may hit, or null.
    /// </summary>
    private GameSession? EventTarget(GameSession source, long id) => _sessions.All().FirstOrDefault(target => target.Role?.Id == id && CanPlayerHit(source, target));
    private static float PlayerDistance(GameSession a, GameSession b) => MonsterService.Distance(a.Position.X, a.Position.Z, b.Position.X, b.Position.Z);
    private GameSession[] EventAreaTargets(GameSession source, JsonElement row)
    {
        // The radius is the first _kRange value divided by 100, defaulting to 300 (3.0). A 0.5
        // margin is added, so _kRange [450] reaches targets within 5.0.
        float radius = (row.TryGetProperty("_kRange", out var extents) && extents.ValueKind == JsonValueKind.Array && extents.GetArrayLength() > 0 ? (float)(GameData.Number(extents[0]) ?? 300) : 300f) / 100f;
        return _sessions.All().Where(p => CanPlayerHit(source, p) && PlayerDistance(source, p) <= radius + .5f).ToArray();
    }
    private async Task SwingEventAsync(GameSession source, GameSession target, int skillId, long session)
    {
        // A swing needs both a role and progress data, because the skill checks below read them.
        if (source.Role == null || source.Progress == null) return;
        // Claim the character exclusively, then validate ownership, session, and target
        // visibility/range at the moment of the start rather than trusting the tick's scan.
        using var held = await CharacterService.Lock(source);
        // The character lock is held from here, so these checks and the cast start see the same
        // state. A swing still playing out, an unlearned or disallowed skill, or forbidden state 5
        // ends the attempt quietly.
        if (!CanPlayerHit(source, target) || !CanSee(source, target) ||
            !SwingPlayedOut(source.SkillCast, Now) ||
            EffectiveSkillRow(source, skillId) is not JsonElement row ||
            !Learned(source, row) || !SkillModeAllowed(source, row) || _buffs.HasForbidden(source, 5)) return;
        // The request faces the target and aims at a copy of its position, so later movement does
        // not change the aim point.
        var request = new Romsg.CastSkillReq
        {
            SkillId = (int)GameData.Int(row, "_iID"), TargetId = target.Role.Id,
            TargetPos = target.Position.Clone(),
            Face = MonsterService.Angle(source.Position.X, source.Position.Z,
                target.Position.X, target.Position.Z)
        };
        // If the automatic cost is refused, the whole event attack entry is dropped, so the tick
        // stops retrying it.
        if (!await AdmitAutomaticCostAsync(source, row, request, session)) { _eventAttacks.Remove(source); return; }
        await StartCastAsync(source, row, request, session);
    }
    private async Task HitEventPlayersAsync(GameSession source, GameSession[] targets, JsonElement row, int skillId, int show, long session, Func<bool> currentSource,
        Action<long, long>? onHit = null, Romsg.Vec3? center = null)
    {
        // A skill with no positive damage parameter only rolls its debuffs on each target.
        if (FirstNumber(row, "_kDamageParam1") is not > 0 && FirstNumber(row, "_kDamageParam2") is not > 0)
        {
            foreach (var target in targets) await PvpHitDebuffsAsync(source, target, row, currentSource);
            return;
        }
        foreach (var target in targets)
        {
            // Once the source is no longer current, the remaining targets are skipped entirely.
            if (!currentSource()) break;
            if (!CanPlayerHit(source, target)) continue;
            // Event status is recorded before any await, so the kill handler below follows how the
            // fight was classified when the hit began.
            bool eventFight = CanEventHit(source, target);
            // The cast captures the exact roles; a replacement occupant is not consent.
            Role? attackerRole = source.Role;
            Role? targetRole = target.Role;
            var sceneId = source.WorldScene;
            var (damage, result) = PlayerHitDamage(source, target, row);
            if (damage > 0)
                foreach (var adjust in PvpDamageAdjusters)
                    damage = Math.Max(0, adjust(source, row, result, damage));
            // Commit the shield/HP update only while the captured attacker and victim are still current.
            var committed = await CommitPlayerDamageAsync(target, damage, row,
                () => currentSource() && CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId) &&
                    CanPlayerHit(source, target), 1, !new SkillConfig(row).IsFixedHit);
            // A null commit means the captured identities changed or the hit was rejected, so this
            // target gets no packets or listeners.
            if (committed is not (var effectiveDamage, var hp, var effective, var shieldDamage)) continue;
            damage = effectiveDamage;
            // Record the exact committed hit before packets or death listeners.
            onHit?.Invoke(targetRole.Id, damage);
            // Hit-broken controls are cleared only on a victim who survives with real damage
            // taken.
            if (effective > 0 && hp > 0) await _buffs.BreakHitControlsAsync(target);
            try
            {
                // Damage listeners, the target's reaction and the Kyrie break run only for
                // effective damage while both captured roles are unchanged.
                if (effective > 0 && CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId))
                {
                    foreach (var action in PvpDealt) action(source, target, effective, hp == 0);
                    foreach (var action in PvpDealtAsync) await action(source, target, effective, hp == 0);
                    foreach (var action in PvpHitLanded) await action(source, target, row, effective, hp == 0);
                    // Let the target react to confirmed player-vs-player damage taken.
                    await ReactToHitAsync(target, null, source, row, effective);
                    // Holy Light breaks the target's Kyrie.
                    await HolyLightBreaksKyrieAsync(target, row);
                }

                var hit = new Romsg.SkillHitInfo
                {
                    SrcID = attackerRole.Id, SkillId = skillId, ShowPoint = show, Split = HitSplit(row),
                    SessionId = session, SrcElement = AttackElement(source, row), Dsts =
                { new Romsg.DamageInfo { DstID = targetRole.Id, Damage = damage,
                    SheildDamage = shieldDamage, HitResult = result,
                    DstElement = ArmorElement(target), IsDead = hp == 0 } }
                };
                // A source that is no longer current stays out of the viewer set;
                // the target and its viewers still see the hit.
                GameSession[] hitViewers = (!CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId)
                        ? Array.Empty<GameSession>() : _world.Viewers(source).Append(source))
                    .Concat(_world.Viewers(target)).Append(target).Distinct().ToArray();
                await SendHitBulletsAsync(hitViewers, row, hit, attackerRole.Id);
                foreach (var viewer in hitViewers) await viewer.SendGameAsync(SkillHit, hit);
                // A replaced target gets no HP sync, combat state or follow-ups, though the
                // finally block still runs.
                if (target.Role != targetRole) continue;
                await _character.SetHpSpAsync(target);
                // Each send/notification point above can release the global lock,
                // which may replace the target; a replaced target is left alone.
                if (target.Role != targetRole) continue;
                // Reject the attacker side if either identity moved while the
                // hit frames were committing.
                if (CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId)) await FightingAsync(source);
                // The target is marked as fighting even when the attacker side has moved.
                await FightingAsync(target);
                if (hp > 0 && currentSource() && CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId))
                    await DisplacePlayerAsync(source, target, row, skillId, center);
                // Debuffs land only on survivors, and only while the hit stays current.
                if (hp > 0) await PvpHitDebuffsAsync(source, target, row, () => currentSource() && CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId));
                if (hp == 0)
                {
                    if (target.Role != targetRole) continue;
                    await PlayerDiesAsync(target);
                    // Kill credit, the event kill handler and PlayerKilled listeners need
                    // effective damage and unchanged identities after the death notification.
                    if (effective <= 0 || !CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId)) continue;
                    if (eventFight && _eventPlayerKilled != null) await _eventPlayerKilled(source, target);
                    // Scene/tendency never claims a participant that changed while the
                    // earlier awaited corpse notification ran.
                    foreach (var action in PlayerKilled)
                    {
                        // Checked before each listener, because any awaited listener can change
                        // either participant.
                        if (!CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId)) break;
                        await action(source, target);
                    }
                }

                await GuardianPvpFollowUpsAsync(source, target, targetRole, row, effective, hp == 0,
                    () => currentSource() && CurrentPlayerHit(source, target, attackerRole, targetRole, sceneId));
            }
            finally
            {
                // A dead victim's death publication is released on every path above,
                // whichever branch returned or raised.
                if (hp == 0) ReleaseDeathPublication(target);
            }
        }
    }
    /// <summary>Rolls the skill's hostile buffs on a PvP victim.</summary>
    private async Task PvpHitDebuffsAsync(GameSession source, GameSession target, JsonElement row, Func<bool> current)
    {
        // Guardian effects and Holy Light apply their debuffs through their own paths.
        if (IsGuardianEffect(row) || Script(row) == "HolyLight2") return;
        // current and CanPlayerHit are tested again before every roll, since an earlier buff's
        // await can change the target.
        foreach (var tuple in HostileBuffs(row))
            if (current() && CanPlayerHit(source, target) &&
                RollHostileBuff(tuple, source, null, target, null, out int buff, out int lifetime))
                await _buffs.AddAsync(target, buff, lifetime, source.Role!.Id);
    }
    /// <summary>Applies one rolled status effect through the same BuffService.AddAsync
    /// path automatic hits use, source being the player the card was used on.</summary>
    internal async Task LandCardStatusAsync(GameSession source, GameSession target, int id, int ms)
    {
        // Wraps the status id and duration in a three-number tuple, so RollHostileBuff handles it
        // like a skill's _kBuff2 entry.
        if (RollHostileBuff(JsonSerializer.SerializeToElement(new[] { id, 10000, ms }),
            source, null, target, null, out int buff, out int lifetime))
            await _buffs.AddAsync(target, buff, lifetime, source.Role!.Id);
    }
    private static IEnumerable<JsonElement> HostileBuffs(JsonElement row) => Tuples(row, "_kBuff2");
    private void TickEventPvP(long now)
    {
        // A snapshot is iterated because entries are removed or replaced during the scan.
        foreach (var entry in _eventAttacks.ToArray())
        {
            var (source, attack) = entry;
            // The attack is dropped when the target can't be hit or seen, is more than 30 away, or
            // the attacker has moved more than ChargeStopShort from where the attack started.
            if (!CanPlayerHit(source, attack.Target) || !CanSee(source, attack.Target) ||
                PlayerDistance(source, attack.Target) > 30 ||
                MonsterService.Distance(attack.StartX, attack.StartZ, source.Position.X, source.Position.Z) > ChargeStopShort)
                _eventAttacks.Remove(source);
            else if (now >= attack.NextSwing && SwingPlayedOut(source.SkillCast, now) &&
                     _data.Row("SkillConfig", attack.SkillId) is JsonElement row &&
                     PlayerDistance(source, attack.Target) <= Range(row) + ChargeStopShort)
            {
                // The next swing time is stored before posting, so the next tick does not post a
                // second swing for the same slot.
                _eventAttacks[source] = attack with { NextSwing = NextSwing(attack.NextSwing, now, SkillMs(source, row)) };
                // SwingEventAsync writes attacker/target state while its (possibly awaited)
                // body runs, so the CPU scan must not own it: a ticker iteration is bounded
                // and never awaits.
                _loop.PostRuntime(() => SwingEventAsync(source, attack.Target, attack.SkillId, ++_sessionIds), "TickEventPvP");
            }
        }
    }
    /// <summary>Guardian reactions that follow a landed PvP hit while the hit stays current.</summary>
    private async Task GuardianPvpFollowUpsAsync(GameSession source, GameSession target, Role targetRole,
        JsonElement row, long effective, bool killed, Func<bool> current)
    {
        // The guardian's damage-taken reaction needs only the target role to be unchanged. The
        // later reactions also need the whole hit to stay current.
        if (effective <= 0 || target.Role != targetRole) return;
        await GuardianTakenAsync(target, effective);
        if (!current()) return;
        await GuardianWindowHitAsync(source, targetRole.Id, target.Position, row, effective, killed);
        if (!current()) return;
        await GuardianPlayerDamageReactionAsync(source, target, row, effective, current);
    }
    /// <summary>
    /// Builds attacker and defender fighters from each player's stat array. The defender's attack
    /// values are zero, and its defence, flee and critical resistance come from its own stats.
    /// </summary>
    private (long Damage, Romsg.DamageHitResult Result) PlayerHitDamage(GameSession source, GameSession target, JsonElement row)
    {
        // Both sides use the characters' final combat attributes; the defender's
        // Flee takes part in the roll.
        var a = _character.Stats(source);
        var b = _character.Stats(target);
        var att = new Fighter(a[103], a[104], a[109], a[111], source.Progress!.Level, AttackElement(source, row))
        { FixedDamage = (source.GmCombat & GmCombatSwitches.FixedDamage) != 0, Attributes = PlayerAttributes(source, a), Race = PlayerRace, Size = PlayerSize };
        var def = new Fighter(0, 0, 0, 0, target.Progress!.Level, ArmorElement(target))
        { Def = b[105], Mdef = b[106], Flee = b[110], ResCri = b[112],
          FixedDamage = (target.GmCombat & GmCombatSwitches.FixedDamage) != 0, Attributes = PlayerAttributes(target, b), Race = PlayerRace, Size = PlayerSize };
        var (damage, result) = Damage(att, def, row, DamageBranch(source, null, row),
            GuardianPetRules.CriticalChance(row), GuardianPetRules.CriticalAtHp(row, b[2000], b[101]));
        damage = GuardianPetRules.DirectDamage(row, damage);
        damage = GuardianOutgoingDamage(source, row, damage);
        damage = GuardianControlledDamage(source, GuardianControlTarget(target), damage);
        // Restraints reduce only hits that did not miss.
        if (result != Romsg.DamageHitResult.Miss) damage = ApplyPlayerRestraints(source, target, damage);
        // A fixed guardian hit returns its raw value here, unlike the monster path, which still
        // passes it through DirectDamage.
        return row.TryGetProperty("_ro3GuardianFixedHit", out JsonElement fixedHit)
            ? (fixedHit.GetInt64(), Romsg.DamageHitResult.Normal) : (damage, result);
    }

    /// <summary>
    /// Registration order decides hook order: guardian outgoing damage is adjusted before
    /// controlled-target damage.
    /// </summary>
    private void WireGuardians()
    {
        _skills.PetWheel = _pets.GuardianWheel;
        _pets.Changed.Add(SyncGuardianWheelAsync);
        _scene.Loaded.Add(SyncGuardianWheelAsync);
        DealtAsync.Add(GuardianDamageReactionAsync);
        DealtAsync.Add(GuardianWindowMonsterHitAsync);
        DealtAsync.Add((_, target, _, damage) =>
            damage > 0 ? _buffs.ConsumeGuardianGroupAsync(target, 23019) : Task.CompletedTask);
        TakenAsync.Add((_, target, amount) => GuardianTakenAsync(target, amount));
        DamageAdjusters.Add((s, _, row, _, damage) => GuardianOutgoingDamage(s, row, damage));
        CastResolved.Add(AutoCounterOnCastAsync);
        CastResolved.Add(SupportSkillOnCastAsync);
        DamageAdjusters.Add((s, target, _, _, damage) => GuardianControlledDamage(s, GuardianControlTarget(target), damage));
        _buffs.UnitChanged.Add(PublishMonsterAttributesAsync);
        _monsters.Forbidden = _buffs.UnitForbidden;
        // A monster sees a player only when the player is neither stealthed nor airborne and the
        // buff service lets the monster see that position.
        _monsters.TargetVisible = (m, p) => !Stealthed(p) && !Airborne(p) && _buffs.CanSeePosition(m, p.Position);
    }

    /// <summary>
    /// Sessions without loaded skill plans are skipped, since there is no wheel to sync.
    /// </summary>
    private Task SyncGuardianWheelAsync(GameSession session) =>
        session.SkillPlans != null ? _skills.SyncAsync(session) : Task.CompletedTask;

    private async Task CastGuardianAsync(GameSession s, Romsg.CastSkillReq req)
    {
        var skill = _pets.Guardians(s).FirstOrDefault(g =>
            g.IsPrimary && g.Id == req.SkillId && g.Kind != GuardianPetRules.Kind.Unsupported);
        // A missing, non-primary or unsupported guardian is refused with code 3002. Otherwise
        // GuardianError decides, and any non-zero code refuses the cast.
        int error = skill == null ? 3002 : GuardianError(s, skill, req);
        if (error != 0)
        {
            await RefuseCastAsync(s, req, error, 0);
            return;
        }
        if (skill != null) await BeginGuardianAsync(s, skill, req);
    }
}
