/*
 * Runs skill casts and periodic buff damage and heals, and ends a boss's lasting ground shapes. A
 * cast enters through CastAsync, which holds one cast per player at a time, lands any shown hit
 * and locks the character. It then sends guardian skills to their own path and everything else to
 * CastCoreAsync. CastCoreAsync reduces its checks to a single rejection code, collects and pays
 * costs, and then starts the cast. Periodic effects come back from BuffService through the
 * delegates set in WireBuffRules and are routed by PeriodicTickAsync to a heal, player damage or
 * monster damage. Ground shapes carry a Gone flag that both ending paths check.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Skill casting and periodic damage. The server validates casts and actors,
/// applies damage and heals to the owned actors, and runs deaths.
/// </summary>
public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// A boss's lasting ground shape ends. If its skill has a ground blast and
    /// the boss is alive and still runs the same skill set, the blast hits the
    /// living players standing in it; the shape is then removed.
    /// </summary>
    private async Task GroundEndsAsync(MonsterUnit boss, BossSkillRuntime rt, MvpFieldUnit ground, BossSkill skill)
    {
        if (ground.Gone)
            return;                                 // a revisit already ended it
        // The blast fires only while the boss still holds the same runtime object that made this
        // shape. If the skill set was replaced, the shape ends without a hit but is still removed.
        if (skill.GroundBlast > 0 && !boss.Dead && ReferenceEquals(boss.BossSkills, rt))
            if (_data.Row("SkillConfig", skill.GroundBlast) is { } blast)
            {
                // Players are gathered half a unit past the blast radius: a radius of 3 collects
                // players up to 3.5 from the shape's centre.
                float radius = BossSkillRadius(blast);
                var victims = new List<GameSession>();
                _world.CollectPlayers(ground.WorldScene, ground.X, ground.Z, radius + 0.5f, victims);
                // Players without a role, dead or still loading a scene are dropped before the
                // hit.
                victims.RemoveAll(p =>
                    p.Role == null || p.Dead || p.SceneLoading);
                // The shape's own Uid is passed as the hit's source, and the boss damage percent
                // comes from the monster options.
                if (victims.Count > 0)
                    await MonsterSkillHitAsync(boss, blast, victims, ground.Uid, 0,
                        _monsters.BossOptions.DamagePercent, false);
            }
        // Removal happens on every path past the Gone guard, including when the skill has no blast
        // or its SkillConfig row is missing.
        await RemoveGroundAsync(rt, ground);
    }

    /// <summary>
    /// Sets Gone before the awaited world removal, so a second call reaching here during that await
    /// returns at the guard instead of removing the shape twice.
    /// </summary>
    private async Task RemoveGroundAsync(BossSkillRuntime rt, MvpFieldUnit ground)
    {
        if (ground.Gone)
            return;
        ground.Gone = true;
        rt.Grounds.Remove(ground);
        await _world.RemoveUnitAsync(ground);
    }

    /// <summary>
    /// Hands the buff service the combat rules it cannot reach on its own.
    /// </summary>
    private void WireBuffRules()
    {
        // These delegates are how BuffService reaches combat: sources and ticks for periodic
        // effects, a control change that can break a running cast, and the hostility tests used by
        // halos.
        _buffs.ResolvePeriodicSource = ResolvePeriodicSource;
        _buffs.PeriodicTick = PeriodicTickAsync;
        _buffs.ControlChanged = BreakForbiddenCastAsync;
        // A missing PlayerHostile handler yields false, so halos then treat other players as not
        // hostile.
        _buffs.HaloHostilePlayer = (carrier, other) => PlayerHostile?.Invoke(carrier, other) == true;
        _buffs.HaloEnemyMonster = CanHitMonster;
    }

    /// <summary>Rolls one buff tuple (id, chance, duration) and applies its rule
    /// tags: formula 1 tags scale the chance, the others scale how long the
    /// state lasts. False keeps the target untouched.</summary>
    private bool RollHostileBuff(JsonElement tuple, GameSession? sourcePlayer, WorldUnit? sourceUnit,
        GameSession? targetPlayer, WorldUnit? targetUnit, out int id, out int duration)
    {
        // Both outs are zeroed first, so every early false leaves them defined.
        id = 0;
        duration = 0;
        // A tuple with fewer than three entries is refused with id 0.
        if (tuple.GetArrayLength() < 3)
            return false;
        // Missing numbers read as 0, and an id of 0 or less refuses the roll.
        id = (int)(GameData.Number(tuple[0]) ?? 0);
        duration = (int)(GameData.Number(tuple[2]) ?? 0);
        // The chance is on the 10000 scale used by the roll at the end.
        double percent = GameData.Number(tuple[1]) ?? 0;
        if (id <= 0)
            return false;
        var rules = BuffRuleTables.For(_data);
        if (rules.TagsByBuff.TryGetValue(id, out var tags))
        {
            // Factors from tags with other formulas multiply together: factors 0.8 and 0.5 give
            // 0.4.
            double multiplier = 1;
            foreach (var tag in tags)
            {
                double factor = rules.TagFactor(TagAttribute(sourcePlayer, sourceUnit, tag.AttackAttr),
                    TagAttribute(targetPlayer, targetUnit, tag.DefenseAttr), tag.Formula);
                if (tag.Formula == 1)
                    percent *= factor;
                else
                    multiplier *= factor;
            }
            // Duration is rescaled only when some factor moved it. A tuple duration of 0 or less
            // falls back to BuffConfig _iTime.
            if (multiplier != 1)
            {
                int d = duration > 0 ? duration
                    : _data.Row("BuffConfig", id) is { } buffRow ? (int)GameData.Int(buffRow, "_iTime") : 0;
                // For example, 3000 with a multiplier of 0.4 gives 1200. A base of 1 with 0.4
                // rounds to 0, and the buff is then refused rather than applied with no length.
                if (d > 0)
                    duration = (int)Math.Round(d * multiplier);
                if (d > 0 && duration <= 0)
                    return false;
            }
        }
        // The chance, possibly scaled by formula 1 tags, is tested once against a roll on the
        // 10000 scale.
        return Rolls.Proc(10000) < percent;
    }

    /// <summary>A tag reads one attribute off whichever endpoint names it:
    /// live players from CharacterService, other units from their buff
    /// attributes.</summary>
    private long TagAttribute(GameSession? player, WorldUnit? unit, int attr)
    {
        // A live player with progress reads its full stat sheet. Any other unit sums its buff
        // attributes for that id, and no unit gives 0.
        if (player?.Role != null && player.Progress != null)
            return _character.Stats(player)[attr];
        if (unit == null)
            return 0;
        double sum = 0;
        foreach (var (a, amount) in _buffs.UnitAttributes(unit))
            if (a == attr)
                sum += amount;
        // The fraction is truncated: amounts 1.5 and 2.7 sum to 4.2 and give 4.
        return (long)sum;
    }

    /// <summary>The live player or monster a periodic effect names as its
    /// source, with its attack stats read at tick time.</summary>
    private BuffService.PeriodicSource? ResolvePeriodicSource(long sourceId, long worldScene)
    {
        // Players are searched first by role id across every session, in any scene. Stat slots 103
        // and 104 supply attack, the element is fixed at 1, and the first match wins.
        foreach (GameSession player in _sessions.All())
            if (player.Role?.Id == sourceId && player.Progress != null)
            {
                StatSheet stats = _character.Stats(player);
                return new(sourceId, stats[103], stats[104],
                    player.Progress.Level, 1, player);
            }
        // Monsters are searched only in the given world scene, by Uid, taking their template
        // stats. Null means neither was found, and the tick is dropped.
        var map = _world.Map(worldScene);
        for (int i = 0; i < map.Units.Count; i++)
            if (map.Units[i] is MonsterUnit monster && monster.Uid == sourceId)
                return new(monster.Uid, monster.Template.Atk, monster.Template.Matk,
                    monster.Template.Level, monster.Template.Element, null);
        return null;
    }

    /// <summary>One periodic tick: heals go to the player carrying the buff,
    /// damage from the resolved source to the player or monster carrying it.</summary>
    private Task PeriodicTickAsync(BuffService.PeriodicEffect effect, ActiveBuff buff)
    {
        // Heals land only on player carriers, so a heal buff on a non-player unit does nothing.
        if (effect.Rule.Kind == BuffRuleTables.PeriodicKind.Heal)
            return effect.Player is { } healed ? PeriodicHealAsync(healed, effect, buff) : Task.CompletedTask;
        BuffService.PeriodicSource? source = effect.Source;
        if (source == null)
            return Task.CompletedTask;
        // The attacker is built fresh each tick from the source resolved for this effect.
        Fighter attacker = new(source.Atk, source.Matk, 0, 0, source.Level, source.Element);
        if (effect.Player is { } player)
            return PeriodicPlayerDamageAsync(player, effect, buff, attacker);
        if (effect.Unit is MonsterUnit monster)
            return PeriodicMonsterDamageAsync(monster, effect, buff, attacker);
        return Task.CompletedTask;
    }

    /// <summary>The base damage formula times the pile count: a period never
    /// rounds below 1.</summary>
    private long PeriodicAmount(Fighter attacker, Fighter defender, BuffRuleTables.PeriodicRule rule, int piles)
        => Math.Max(1, (long)Math.Round(Math.Max(0.0,
            BaseDamage(attacker, defender, rule.Row, 0, out _, false)) * Math.Max(1, piles)));

    /// <summary>
    /// The heavy lifting is in the commit: it reports the damage actually applied and the shield
    /// share, and returns null when the guard fails.
    /// </summary>
    private async Task PeriodicPlayerDamageAsync(GameSession p, BuffService.PeriodicEffect effect, ActiveBuff buff, Fighter attacker)
    {
        Role? role = p.Role;
        // The effect must still name this role, and a dead, loading or progress-less player takes
        // no tick.
        if (role == null || role.Id != effect.TargetId || p.Dead || p.SceneLoading || p.Progress == null)
            return;
        // Scene and generation are captured so the commit's check can see whether the player
        // changed scene while it awaited.
        long scene = p.WorldScene, generation = p.SceneGeneration;
        StatSheet stats = _character.Stats(p);
        // Defence slots 105 and 106 feed the defender, with the player's armour element.
        Fighter defender = new(0, 0, 0, 0, p.Progress.Level, ArmorElement(p))
        {
            Def = stats[105], Mdef = stats[106],
            Attributes = PlayerAttributes(p, stats), Race = PlayerRace, Size = PlayerSize
        };
        var rule = effect.Rule;
        // Pile scaling happens here, so three piles of a 12.4 base give 37.
        long damage = PeriodicAmount(attacker, defender, rule, buff.PileCount);
        // The only interleaving point: a disconnect or scene change during the
        // commit abandons it.
        var committed = await CommitPlayerDamageAsync(p, damage,
            rule.Row, () => ReferenceEquals(p.Role, role) && p.WorldScene == scene
                && p.SceneGeneration == generation, rule.Element);
        if (committed == null)
            return;
        (damage, long hp, _, long shieldDamage) = committed.Value;
        try
        {
            await ToPlayerAndViewersAsync(p, SkillHit, new SkillHitInfo
            {
                SessionId = ++_sessionIds, SrcID = effect.Source.Uid,
                SrcElement = rule.Element,
                Dsts = { new DamageInfo { DstID = role.Id, Damage = damage,
                    SheildDamage = shieldDamage, DstElement = ArmorElement(p),
                    IsDead = hp == 0 } }
            });
            // HP and SP are synced to the client after the visible hit and before any death
            // handling.
            await _character.SetHpSpAsync(p);
            // The damage is recorded for the source player while it still holds that role.
            if (effect.Source.Player is { } sourcePlayer
                && sourcePlayer.Role?.Id == effect.Source.Uid)
                await RecordDamageStatisticAsync(sourcePlayer, new Romsg.DamageStatistics
                {
                    DamageSourceId = sourcePlayer.Role.Id, DamageTargetId = role.Id,
                    DamageValue = damage, DamageBeShield = shieldDamage, BuffId = buff.ConfigId
                });
            await FightingAsync(p);
            // Death runs only after the hit and statistics, and the finally releases the death
            // publication even if something above throws.
            if (hp == 0)
                await PlayerDiesAsync(p);
        }
        finally
        {
            // Released once the visible hit and the death bookkeeping are done.
            if (hp == 0)
                ReleaseDeathPublication(p);
        }
    }

    private async Task PeriodicMonsterDamageAsync(MonsterUnit m, BuffService.PeriodicEffect effect, ActiveBuff buff, Fighter attacker)
    {
        // The source player must still be live in the monster's scene and
        // allowed to hit it.
        if (effect.Source.Player is not { } s || s.Role is not { } role || role.Id != effect.Source.Uid
            || s.SceneLoading || s.Dead || s.WorldScene != m.WorldScene || m.Dead || m.Hp <= 0 || !CanHitMonster(s, m))
            return;
        // The lease, generation and scene are captured so StillLive can tell after each await
        // whether the source player is still the same attached presence.
        Ownership.AttachmentLease? attachment = s.Attachment;
        long generation = s.SceneGeneration, scene = s.WorldScene;
        bool StillLive() => ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, attachment)
            && s.SceneGeneration == generation && s.WorldScene == scene;
        var rule = effect.Rule;
        // HP is lowered before settlement and floored at 0: a monster at 50 HP taking 80 drops to
        // 0 and the tick is lethal.
        long amount = PeriodicAmount(attacker, MonsterFighter(m), rule, buff.PileCount);
        long before = m.Hp;
        m.Hp = Math.Max(0, before - amount);
        bool lethal = m.Hp == 0;
        try
        {
            try
            {
                // An exception other than EventSettlementOutcomeUnknownException is logged and the
                // tick ends. Any other exception leaves through the finally, which still closes a
                // lethal durable death.
                await SettleMonsterHitAsync(s, m, before, amount);
            }
            catch (Exception error) when (error is not EventSettlementOutcomeUnknownException)
            {
                // Known not applied: this tick is skipped.
                _log.LogDebug(error, "Periodic tick of {Buff} on {Uid} not settled", buff.ConfigId, m.Uid);
                return;
            }
            var hit = new SkillHitInfo
            {
                SessionId = ++_sessionIds, SrcID = role.Id, SrcElement = rule.Element,
                Dsts = { new DamageInfo { DstID = m.Uid, Damage = amount,
                    DstElement = m.Template.Element, IsDead = m.Hp == 0 } }
            };
            // Viewers plus the source are deduplicated and copied first, so changes to the viewer
            // set during the awaited sends do not disturb the loop.
            foreach (GameSession viewer in m.Viewers.Append(s).Distinct().ToArray())
                await viewer.SendGameAsync(SkillHit, hit);
            await RecordDamageStatisticAsync(s, new Romsg.DamageStatistics
            {
                DamageSourceId = role.Id, DamageTargetId = m.Uid,
                DamageValue = amount, BuffId = buff.ConfigId
            });
            // A lethal tick on a monster without durable death does nothing more in this block.
            if (m.Hp != 0 || m.DeathDurable)
            {
                await _world.ToUnitViewersAsync(m, AoiAttrChange, MonsterService.Hp(m));
                await FightingAsync(m);
                if (m.Hp > 0)
                {
                    // The monster engages the source only if that player is still live after the
                    // awaits above.
                    if (StillLive())
                        _monsters.Engage(m, s);
                }
                else if (lethal)
                {
                    _log.LogInformation("{Name} killed {Monster} ({Npc}) with {Buff}",
                        role.Name, m.Uid, m.Template.NpcId, buff.ConfigId);
                    await _monsters.KillAsync(m);
                    // Every player auto-attacking the dead monster loses that attack and is told
                    // it was interrupted because its lock target is gone.
                    foreach (GameSession player in _sessions.All().Where(p => ReferenceEquals(p.Attack?.Target, m)))
                    {
                        player.Attack = null;
                        await player.SendGameAsync(SkillEnd, new SkillEndNotify
                        {
                            SrcID = player.Role!.Id,
                            Type = SkillEndNotify.Types.SkillEndType.Interrupted,
                            InterruptedInfo = new SkillInterruptedInfo { Type = SkillInterruptedInfo.Types.SkillInterruptType.LockerInvalid }
                        });
                    }
                    // The finally below still runs after this return, since the death is lethal
                    // and durable.
                    await PublishDurableKillAsync(s, m, StillLive);
                    return;
                }
            }
        }
        finally
        {
            // A lethal tick on a durable death is always finished, also after
            // a fault above.
            if (lethal && m.Hp == 0 && m.DeathDurable)
            {
                // The kill is attempted only if it has not already happened. A failure is logged
                // so that publication still goes ahead.
                if (!m.Dead)
                    try { await _monsters.KillAsync(m); }
                    catch (Exception error) { _log.LogError(error, "Could not finalize periodic kill of {Uid}", m.Uid); }
                await PublishDurableKillAsync(s, m, StillLive);
                await FinalizeLethalPublicationAsync(m);
            }
        }
    }
    private async Task PeriodicHealAsync(GameSession p, BuffService.PeriodicEffect effect, ActiveBuff buff)
    {
        // A cheap check before taking the lock. It is repeated under the lock because the player
        // can change while waiting.
        if (p.Role == null || p.Role.Id != effect.TargetId || p.Progress == null)
            return;
        using var held = await CharacterService.Lock(p);
        if (p.Role == null || p.Role.Id != effect.TargetId || p.Dead || p.SceneLoading)
            return;
        var rule = effect.Rule;
        var stats = _character.Stats(p);
        // Integer arithmetic with HealRatioBp in basis points: HealFlat 100 plus stat 5000 at 2000
        // gives 100 + 1000 = 1100, and two piles make 2200.
        long amount = rule.HealFlat + (rule.HealRatioBp != 0 && rule.HealAttr > 0
            ? stats[rule.HealAttr] * rule.HealRatioBp / 10_000 : 0);
        amount *= Math.Max(1, buff.PileCount);
        // The healer's heal factor and the target's own healed factor apply
        // before the missing-HP clamp.
        amount = ModifiedHealing(HealerAttributes(FindPlayer(p, buff.SourceId, false) ?? p), stats, amount);
        // The heal is clamped to missing HP from slots 101 and 2000. At 2500 of 3000 a heal of
        // 2200 lands as 500, and at full HP nothing is applied or sent.
        long actual = Math.Min(amount, Math.Max(0, stats[101] - stats[2000]));
        if (actual <= 0)
            return;
        await _character.SetHpSpAsync(p, stats[2000] + actual);
        await ToPlayerAndViewersAsync(p, SkillHit, new SkillHitInfo
        {SessionId = ++_sessionIds, SrcID = p.Role.Id,
            Dsts = { new DamageInfo {DstID = p.Role.Id, Damage = actual, DamageType = DamageType.Heal, DstElement = 1 } } });
    }

    /// <summary>
    /// Public casts are never lineup casts, so the client always gets a response or a refusal.
    /// </summary>
    public Task CastAsync(GameSession s, CastSkillReq request) => CastAsync(s, request, false);

    /// <summary>
    /// A lineup cast is neither confirmed nor refused to the client.
    /// </summary>
    private async Task CastAsync(GameSession s, CastSkillReq request, bool lineup)
    {
        // One cast at a time per player: through the owner registry when it
        // exists and the player has a role, else through the session's gate.
        LegacyOwnerScope? admission = null;
        OwnerNotices? castNotices = null;
        var owners = s.Owners;
        if (owners is not null && s.Role is { } role)
            admission = await owners.EnterWithGateAsync("combat/cast", s.SkillCastGate,
                [ReservationKey.Role(role.Id)]);
        else
            await s.SkillCastGate.WaitAsync();
        try
        {
            // Arrival time is taken before any await, so that CastYields later judges the cast by
            // when it came in.
            long arrivedMs = Now;
            await LandShownHitAsync(s, arrivedMs);
            using (await CharacterService.Lock(s))
            {
                // Notices are created only for an owned scope that has none yet. They are disposed
                // inside the finally and flushed after the gate and admission are released.
                if (s.Owners?.Current is { } owned && owned.Notices == null)
                    castNotices = new OwnerNotices(owned);
                if (IsGuardianRequest(request))
                    await CastGuardianAsync(s, request.Clone());
                else
                    await CastCoreAsync(s, request, arrivedMs, lineup);
            }
        }
        finally
        {
            castNotices?.Dispose();
            s.SkillCastGate.Release();
            admission?.Dispose();
        }
        if (castNotices is not null)
            await castNotices.FlushAsync(null);
    }

    /// <summary>
    /// Skill config system types 8 and 41 are cast through the guardian path.
    /// </summary>
    private bool IsGuardianRequest(CastSkillReq request)
        => _data.Row("SkillConfig", request.SkillId) is { } row
           && GameData.Int(row, "_iSystemType") is 8 or 41;

    private async Task CastCoreAsync(GameSession s, CastSkillReq request, long arrivedMs,
        bool lineup = false)
    {
        _character.ReuseStatsInThisWork(s);
        // The request is cloned so that normalising SkillId does not touch the caller's copy. GM
        // override, range and cooldown mode still read the original request.SkillId.
        CastSkillReq req = request.Clone();
        JsonElement? row = EffectiveSkillRow(s, req.SkillId);
        // A cast through an object the player created needs that object to be in the same scene
        // and not expired. An OpUnitId of 0 or the player's own id means an own cast.
        SkillObject? owned = req.OpUnitId != 0 && req.OpUnitId != s.Role?.Id
            ? s.SkillObjects.FirstOrDefault(created => created.Uid == req.OpUnitId
                && created.WorldScene == s.WorldScene && created.ExpiresMs > Now)
            : null;
        // First gate: 3004 for no role, dead or loading; 3001 for an unknown skill row; 3018 for a
        // missing object; 82 for a non-finite facing or target position.
        int rejection =
            s.Role == null || s.Progress == null || s.Dead || s.SceneLoading ? 3004
            : row == null ? 3001
            : req.OpUnitId is not 0
              && req.OpUnitId != s.Role.Id
              && owned == null ? 3018
            : float.IsFinite(req.Face) && (req.TargetPos is not { } aimed || Finite(aimed)) ? 0 : 82;
        int? own = null;
        if (rejection == 0)
        {
            // The effective row can differ from the requested id, so SkillId is replaced by the
            // row's own _iID.
            req.SkillId = (int)GameData.Int(row!.Value, "_iID");
            // OwnSkillAdmit is asked only for own casts. A nonzero answer rejects. A zero answer
            // skips the learned check, the condition check, the cooldown and the swing lock, and
            // hands the cooldown to OwnSkillCast.
            own = owned is null ? OwnSkillAdmit?.Invoke(s, req.SkillId) : null;
            if (own is { } restriction && restriction != 0)
                rejection = restriction;
            else if (own is null && (owned is not null ? !owned.Skills.Contains(req.SkillId)
                : !Learned(s, row!.Value) && s.GmCastSkill != request.SkillId
                  && !GrantedSkill.Exists(granted => granted(s, req.SkillId))))
                rejection = 3002;
            else if (!SkillModeAllowed(s, row!.Value)) rejection = 3018;
            else if (own is null && owned is null && s.GmCastSkill != request.SkillId
                && !SkillConditionMet(s, row!.Value)) rejection = 3018;
            else if (GameData.Int(row!.Value, "_iBasicType") != 1) rejection = 3032;
            // Basic attacks check the can't-attack control, other skills the
            // can't-use-skill one.
            else if (_buffs.HasForbidden(s, new SkillConfig(row!.Value).IsNormalAttack(_data) ? 5 : 4))
                rejection = 3004;
            // The world tree skill also answers item bans.
            else if (req.SkillId == PublicSkill("WorldTreeSkillId") && _buffs.HasForbidden(s, 12))
                rejection = 180;
            else if (req.SkillId == PublicSkill("WorldTreeSkillId") && !ItemAllowedInMap(s, (int)PublicSkill("WorldTreeItemId")))
                rejection = 178;
            else if (req.IsExtraSkill && owned is null && GameData.Int(row.Value, "_iExtraType") == 0)
                rejection = 3018;
        }
        // Range and targeting are measured from the skill object when casting through one,
        // otherwise from the player.
        Romsg.Vec3 cast = owned?.Pos ?? s.Position;
        if (rejection == 0)
        {
            int skillId = (int)GameData.Int(row!.Value, "_iSkillID");
            int mode = (int)GameData.Int(row.Value, "_iMode");
            // A normal attack may arrive 150 ms early: with a lock until 10000, it passes at 9900
            // and is refused at 9800.
            if (own is null && CooldownEnd(s, skillId, mode) > Now)
                rejection = 3012;
            else if (own is null && Now < s.SwingLockUntilMs - 150
                && new SkillConfig(row.Value).IsNormalAttack(_data))
                rejection = 3005;
            else if (s.SkillCast is { } active && !active.Cancelled
                && Now < active.StartMs + active.ChantMs + active.ActionMs
                && !CastYields(active, row.Value, req, arrivedMs))
                rejection = 3005;
            else
                rejection = ValidateTarget(s, row.Value, req, cast,
                    owned is null ? WalkSlack(s) : 0,
                    _data.Row("SkillConfig", request.SkillId) is { } configured
                        ? Range(configured) : 0);
        }
        // With the GM unlimited switch, costs and energy are neither checked nor spent.
        bool unlimited = (s.GmCombat & GmCombatSwitches.Unlimited) != 0;
        CastCosts costs = rejection == 0 && row is { } costRow && !unlimited
            ? ResolveCosts(s, costRow)
            : new CastCosts();
        long lacking = 0;
        if (rejection == 0)
            (rejection, lacking) = ValidateCosts(s, costs);
        if (rejection == 0 && !unlimited && !_buffs.CanSpendEnergy(s, row!.Value))
            rejection = 3033;
        // Lineup casts are refused silently.
        if (rejection != 0)
        {
            if (!lineup)
                await RefuseCastAsync(s, req, rejection, lacking);
            return;
        }
        long id = ++_sessionIds;
        Ownership.AttachmentLease? lease = s.Attachment;
        long scene = s.SceneGeneration, worldScene = s.WorldScene;
        bool collected = await AdmitCastCostAsync(s, row!.Value, req, costs, id);
        if (!collected)
        {
            if (!lineup)
                await RefuseCastAsync(s, req, 3013, costs.Items[0].Pos);
            return;
        }
        // The player moved on during the collection await: the old cast must
        // not cancel, spend or begin its chant.
        if (lease?.Cancelled == true || !ReferenceEquals(s.Attachment, lease)
            || s.SceneGeneration != scene || s.WorldScene != worldScene || s.SceneLoading)
            return;
        // The unfinished swing of the previous cast carries into this one.
        // Own casts only (see SwingLeft).
        int turn = owned is null ? SwingLeft(s.SkillCast, row!.Value) : 0;
        // The previous cast is cancelled only after every check and the collection have passed.
        // Its event attack is dropped and costs are paid after that.
        await CancelCastAsync(s, SkillInterruptedInfo.Types.SkillInterruptType.Skill);
        _eventAttacks.Remove(s);
        await PayCostsAsync(s, costs);
        if (!unlimited)
            await _buffs.SpendEnergyAsync(s, row!.Value);
        // The carried swing plus each BeforeCast modifier delays the next swing and the cast
        // start.
        int offered = turn;
        if (owned is null)
            foreach (var modifier in BeforeCast)
                offered += await modifier(s, req.SkillId);
        if (!lineup)
            await s.SendGameAsync(UseSkill, new CastSkillRsp { SessionId = id, IsAutoCast = req.IsAutoCast });
        MonsterUnit? target = FindMonster(s.WorldScene, req.TargetId);
        GameSession? eventTarget = EventTarget(s, req.TargetId);
        int weapon = new SkillConfig(row!.Value).IsNormalAttack(_data) ? req.SkillId : _skills.CurrentAttack(s);
        // With _iIfAutoAtk 2, a hittable monster target gets an auto-attack. With 200 offered, an
        // 800 ms skill and a 500 ms chant, the first swing comes at Now plus 1500.
        if (GameData.Int(row.Value, "_iIfAutoAtk") == 2 && owned is null
            && target != null && CanHitMonster(s, target))
            s.Attack = new()
            {
                Target = target, SkillId = weapon,
                NextSwingMs = Now + offered + SkillMs(s, row.Value) + ChantMs(s, row.Value),
                StartX = s.Position.X, StartZ = s.Position.Z,
                StartedWalking = s.Walking, StartMs = Now, ArrivalSpeed = s.Speed / 100f,
                WalkFromUtc = s.LastWalkUtc
            };
        // Only skills marked to keep it leave a running auto-attack alone.
        else if (new SkillConfig(row.Value).IfAutoAtk != 1)
            s.Attack = null;
        // Event targets get a separate auto-attack entry, due one millisecond after the same sum.
        if (GameData.Int(row.Value, "_iIfAutoAtk") == 2
            && owned is null && eventTarget != null)
            _eventAttacks[s] = new(eventTarget, weapon,
                Now + offered + SkillMs(s, row.Value) + ChantMs(s, row.Value) + 1,
                s.Position.X, s.Position.Z);
        if (own is not null)
            await OwnSkillCast!(s, req.SkillId);
        else
            await StartCooldownAsync(s, row.Value,
                SkillConfig.Get(_data, request.SkillId) is { } configuredSkill ? (int)configuredSkill.Mode : null);
        // For own learned casts, the follow-up status linked to this skill is removed before the
        // cast starts.
        if (own is null && owned is null)
        {
            var status = _skills.FollowUpStatus(s, new SkillConfig(row.Value));
            if (status is not null)
                await _buffs.RemoveAsync(s, status);
        }
        await StartCastAsync(s, WargHuntRow(s, row.Value, req), req, id,
            owned, offered);
        // System type 6 starts a lineup from an own cast, but never from a cast that is itself
        // part of a lineup.
        if (owned is null && !lineup && new SkillConfig(row.Value).SystemType == 6)
            StartLineup(s, s.SkillCast);
    }
}
