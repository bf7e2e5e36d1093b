using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// Listens for gear, socket and scene changes to keep card passives registered, and hooks the
/// combat pipeline to roll card procs on hits dealt and taken. Per-session proc state lives in a
/// weak table, so it goes away with the session.
/// </summary>
public sealed class CardEffects
{
    private readonly Data.GameData _data;
    private readonly CharacterService _character;
    private readonly BuffService _buffs;
    private readonly SkillService _skills;
    private readonly CombatService _combat;
    private readonly SessionRegistry _sessions;
    /// <summary>
    /// Returns a value in [0, bound). Every chance is compared as Roll(10000) &lt; chance, so
    /// chances are in basis points: 2500 lands a quarter of the time, and 0 never lands.
    /// </summary>
    internal Func<int, int> Roll { get; set; } = bound => Random.Shared.Next(bound);

    public CardEffects(Data.GameData data, CharacterService character, BuffService buffs,
        CardService cards, CombatService combat, SceneService scenes, SkillService skills,
        SessionRegistry sessions)
    {
        _data = data;
        _sessions = sessions;
        _skills = skills;
        _character = character;
        _buffs = buffs;
        _combat = combat;
        // These subscriptions all resync the passives through one idempotent pass. A repeated
        // event re-adds nothing that is already registered.
        cards.SocketsChanged.Add(RefreshAsync);
        character.WornGearChanged.Add(RefreshAsync);
        scenes.Loaded.Add(RefreshAsync);
        combat.DamageAdjusters.Add(AdjustDamage);
        combat.DealtAsync.Add(OnDealtAsync);
        combat.CastResolved.Add(OnCastResolvedAsync);
        combat.PlayerDamageAdjusters.Add(AdjustDamageTaken);
        combat.CardHitReactions.Add(ReflectAsync);
        combat.PvpDamageAdjusters.Add(AdjustPvpDamage);
        combat.PvpHitLanded.Add(OnPvpHitAsync);
        // a hit taken, from a monster or from a player, may kick off 20514's status
        combat.TakenAsync.Add((_, s, damage) => OnHitTakenAsync(s, damage));
        // Both monster and PvP damage taken go through one handler, so 20514 rolls the same way
        // whichever kind of attacker struck.
        combat.PvpDealtAsync.Add((_, target, damage, _) => OnHitTakenAsync(target, damage));
    }

    // 20508/20509: the splash skill row holds [effect, radius in hundredths of a unit], its first
    // DamageParamExtra entry ends with the damage ratio in basis points and the buff's last
    // DescData is the lockout in seconds; a row whose fields don't parse yields no splash.
    internal static Splash? SplashOf(Data.Config.BuffConfig buff, Data.Config.SkillConfig row)
    {
        // Every field must parse or no splash is produced. The seconds come from the last DescData
        // entry, so extra trailing descriptions move the lockout.
        if (buff.BuffId is not (20508 or 20509)
            || row.LogicData is not [var effect, var radius]
            || row.DamageParamExtra is not [{ Length: > 0 } extra, ..]
            || buff.DescData is not { Length: > 0 } desc
            || !double.TryParse(desc[^1], System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var seconds))
            return null;
        // The chance defaults to 10000 (always) when the buff's logic has fewer than two entries.
        // Example: desc[^1] = 1.5 gives a 1500 ms lockout, and radius 250 gives 2.5 units.
        return new Splash(buff.LogicData.Length >= 2 ? buff.LogicData[0] : 10000,
            (long)(seconds * 1000), radius / 100f, (int)row.TargetMax, extra[^1], effect);
    }

    // a hit taken may land 20514's status on the wearer — [chance bp, status, level] on logic,
    // locked out for the last DescData value in seconds
    private async Task OnHitTakenAsync(GameSession s, long damage)
    {
        // Zero or negative damage, a session with no role, or a dead wearer rolls nothing. A dead
        // wearer cannot receive the status.
        if (damage <= 0 || s.Role is null || s.Dead)
            return;
        // The dedupe is by buff id, so two cards carrying 20514 still roll once per hit.
        foreach (var passive in Passives(s).DistinctBy(p => p.Id))
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            if (buff.BuffId != 20514) continue;
            if (buff.LogicData is not [var chance, var id, var level]
                || Description(passive.Row) is not { Length: >= 1 } desc)
                continue;
            // The chance is rolled before Ready. A failed roll leaves the lockout unarmed, while a
            // success arms it even if AddAsync later has no effect.
            if (Roll(10000) >= chance || !Ready(s, 20514, (long)(desc[^1] * 1000)))
                continue;
            await _buffs.AddAsync(s, (int)id, (int)level, s.Role!.Id);
        }
    }

    // a direct-hit magic strike against the player is nullified outright when 20510/20511's chance
    // (logic[0]) lands, locked out for desc[1] seconds; 20260 cuts the damage taken while silenced.
    internal long AdjustDamageTaken(GameSession s, JsonElement? row, bool directHit, long damage)
    {
        // This sums 20260's per-card reduction in basis points. The sum is not capped, so 10000 or
        // more wipes the damage, and more than 10000 turns it negative.
        long silence = 0;
        foreach (var passive in Passives(s).DistinctBy(p => p.Id))
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            // The silence reduction applies only while a silenced status (state 20) is unexpired,
            // and it skips the nullify check for that passive.
            if (buff.BuffId == Ladybug
                && buff.LogicData is [var silencePerSp, ..]
                && s.Buffs.Any(b => b.StateOrdinal == SilencedState && b.ExpireMs > MonsterService.NowMs))
            {
                silence += silencePerSp;
                continue;
            }
            if (buff.BuffId is not (ShadowNullify or CardNullify) || !directHit || !SkillShieldRules.IsMagic(row))
                continue;
            if (buff.LogicData is not [var chance, ..])
                continue;
            if (Description(passive.Row) is not { Length: >= 2 } nullify)
                continue;
            // A separate lockout per buff id means 20510 and 20511 cool down independently.
            if (Roll(10000) >= chance || !Ready(s, buff.BuffId, (long)(nullify[1] * 1000)))
                continue;
            // Returning here skips the silence reduction from any passives not yet visited, since
            // the whole hit is void.
            return 0; // the skill doesn't land: no damage and no hit preview
        }
        // Example: damage 1000 with silence 1500 gives 1000 − 150 = 850. The floor keeps the cut
        // from rounding up.
        return damage - (long)Math.Floor(damage * silence / 10000d);
    }

    // a reflected strike takes damage × share — the base share tuple[6], plus tuple[2] per point of
    // vit (capped at maxSharePercent) when set — capped by tuple[4] and by the attacker's max hp × tuple[8].
    internal static long ReflectedDamage(long damage, long vit, long attackerMaxHp, long[] tuple, double maxSharePercent)
    {
        // The tuple needs exactly nine entries. Any other shape reflects nothing.
        if (tuple is not [_, _, var perVit, _, var cap, _, var baseShare, _, var hpShare])
            return 0;
        // maxSharePercent is a percent, so ×100 turns it into basis points. The vit bonus is
        // capped; the base share alone is not.
        var share = perVit > 0 ? Math.Min(baseShare + perVit * vit, (long)(maxSharePercent * 100)) : baseShare;
        // Example: damage 2000, share 3000, cap 800, attacker max hp 5000 and hpShare 1000 give
        // min(800, 600, 500) = 500.
        return Math.Min(cap, Math.Min((long)Math.Floor(damage * share / 10000d), (long)Math.Floor(attackerMaxHp * hpShare / 10000d)));
    }

    private Task ReflectAsync(GameSession s, GameSession? enemy, JsonElement? struck, long damage)
    {
        if (enemy?.Role is null || struck is not { } row)
            return Task.CompletedTask;
        var skill = new Data.Config.SkillConfig(row);
        // Only single-target, non-normal-attack skills that are not fixed hits are reflected.
        // Excluding fixed hits keeps reflected strikes from bouncing back again.
        if (skill.IsFixedHit || skill.IsNormalAttack(_data) || !skill.Skilltag.Contains(SingleTargetTag))
            return Task.CompletedTask;
        foreach (var passive in Passives(s).DistinctBy(p => p.Id))
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            var matches = skill.DmgType switch
            {
                MagicDamage => buff.BuffId is ShadowMagicReflect or CardMagicReflect,
                PhysicalDamage => buff.BuffId is ShadowPhysicalReflect or CardPhysicalReflect,
                _ => false,
            };
            if (!matches || Description(passive.Row) is not { Length: > 0 } desc || buff.LogicData is not [var id, ..]
                || Data.Config.SkillConfig.Get(_data, id) is not { } reflect || reflect.DamageParamExtra is not [var fields, ..])
                continue;
            // Stat 3 is the wearer's vit and stat 101 the attacker's max hp. desc[4] is the vit
            // share cap in percent when present.
            var reflected = ReflectedDamage(damage, _character.Stats(s)[3], _character.Stats(enemy)[101], fields,
                desc.Length >= 5 ? desc[4] : 0);
            // The lockout arms only when something would actually be reflected.
            if (reflected > 0 && Ready(s, buff.BuffId, (long)(desc[^1] * 1000)))
                _combat.StrikeBackLater(s, reflect, reflected, enemy);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Entries that don't parse become 0, so the array's length still matches the JSON array.
    /// </summary>
    private static long[] Numbers(JsonElement row, string field) =>
        row.TryGetProperty(field, out var list) && list.ValueKind == JsonValueKind.Array
            ? [.. list.EnumerateArray().Select(v => (long)Data.GameData.Number(v).GetValueOrDefault())]
            : [];

    private static double[] Description(JsonElement row) =>
        row.TryGetProperty("_kDescData", out var list) && list.ValueKind == JsonValueKind.Array
            ? [.. list.EnumerateArray().Select(v => Data.GameData.Number(v).GetValueOrDefault())]
            : [];

    /// <summary>
    /// The pending next-hit charge and the buff a crit armed persist between hits. Registered maps
    /// each (card, buff) pair to its live buff guid, and Cooldowns holds proc lockouts by family.
    /// </summary>
    private sealed class Runtime
    {
        // the next-hit charge being spent and the one a critical hit armed, both settled on the next hit
        public ActiveBuff? NextHitSpent;
        public (int Id, int Level)? NextHitArmed;
        /// <summary>
        /// This lets a re-landed passive take over the effect cooldowns of the instance it
        /// replaced.
        /// </summary>
        public readonly Dictionary<(long Card, int Id), long> Registered = [];
        /// <summary>
        /// Keys are buff ids, except that cooldown resets use the negated skill id so they cannot
        /// collide with a buff id.
        /// </summary>
        public readonly Dictionary<long, long> Cooldowns = [];
    }
    private readonly ConditionalWeakTable<GameSession, Runtime> _runtime = [];

    // every worn card's special-effect slot [2, buff] whose BuffConfig row exists — not deduped,
    // each caller dedupes as it needs
    private IEnumerable<Passive> Passives(GameSession s)
    {
        foreach (var (card, effects) in EquipmentStunts.CardEffects(s, _data))
            if (_data.Row("SpecialEffectConfig", effects) is { } effectRow)
                foreach (var slot in EquipmentAffixes.Rows(effectRow, "_kSpecialEffect"))
                    if (slot is [2, var grantId] && _data.Row("BuffConfig", grantId) is { } grantRow)
                        yield return new(card, (int)grantId, grantRow);
    }

    /// <summary>
    /// Totem-owned passives are excluded; this method and the refresh touch only card-sourced ones.
    /// </summary>
    internal IReadOnlyList<(long Card, int Id)> Registered(GameSession s) =>
        [.. s.Buffs.Where(b => b is { IsPassive: true, IsTotemOwned: false }).Select(b => (b.SourceId, b.ConfigId))];

    public async Task RefreshAsync(GameSession s)
    {
        if (s.Role is null) return;
        // Keyed by card guid, so the same buff on two cards registers twice.
        var wanted = Passives(s).Select(p => (p.Card.Guid, p.Id)).ToHashSet();
        var state = _runtime.GetOrCreateValue(s);
        var statsChanged = false;
        // remove before adding: an offset pair retires and a later one re-lands
        foreach (var old in s.Buffs.Where(b => b.IsPassive && !b.IsTotemOwned
                     && !wanted.Contains((b.SourceId, b.ConfigId))).ToArray())
        {
            // Stats are recomputed only if a removed or added buff actually changed attributes.
            statsChanged |= old.Changes.Count > 0;
            state.Registered.Remove((old.SourceId, old.ConfigId));
            await _buffs.RemoveAsync(s, old);
        }
        foreach (var (source, id) in wanted)
            if (!s.Buffs.Any(b => b.IsPassive && !b.IsTotemOwned && b.SourceId == source && b.ConfigId == id))
            {
                await _buffs.AddPassiveAsync(s, id, source);
                var landed = s.Buffs.FirstOrDefault(b => b.IsPassive && !b.IsTotemOwned && b.SourceId == source && b.ConfigId == id);
                // a re-land inherits the old instance's effect cooldowns
                if (landed is not null)
                {
                    statsChanged |= landed.Changes.Count > 0;
                    // The guid changes on a re-land. Moving the cooldown entry to the new guid
                    // keeps an unequip and re-equip from resetting effect cooldowns.
                    if (state.Registered.TryGetValue((source, id), out var previous) && s.BuffEffectCds.Remove(previous, out var released))
                        s.BuffEffectCds[landed.Guid] = released;
                    state.Registered[(source, id)] = landed.Guid;
                }
            }
        await GrantSkillsAsync(s);
        if (statsChanged)
        {
            // During scene load the synchronous refresh is used in place of the async stats push.
            if (s.SceneLoading)
                _character.Refresh(s);
            else
                await _character.RefreshStatsAsync(s);
        }
    }

    // a [3, skill] special effect grants that skill while its gear is worn — the grants follow the
    // loadout, the highest level wins, and the skill list is resynced when they change.
    private async Task GrantSkillsAsync(GameSession s)
    {
        if (s.Progress is not { } progress) return;
        Dictionary<int, int> fromCards = [];
        foreach (var (_, card) in EquipmentStunts.CardEffects(s, _data))
            if (Data.Config.SpecialEffectConfig.Get(_data, card) is { } effect)
                foreach (var slot in effect.SpecialEffect)
                    if (slot is [SkillOp, var skillConfig] && Data.Config.SkillConfig.Get(_data, skillConfig) is { } row && row.SkillId > 0)
                        fromCards[(int)row.SkillId] = Math.Max(fromCards.GetValueOrDefault((int)row.SkillId), (int)row.Level);
        // Unchanged grants return early, which avoids clearing the list and resyncing skills on
        // every refresh.
        if (fromCards.Count == progress.GrantedSkills.Count && fromCards.All(g => progress.GrantedSkills.GetValueOrDefault(g.Key) == g.Value))
            return;
        progress.GrantedSkills.Clear();
        foreach (var (id, level) in fromCards)
            progress.GrantedSkills[id] = level;
        if (s.SkillPlans is not null)
            await _skills.SyncAsync(s);
    }

    // each [_, group, 4, 1, chance] attribute of a buff row adds a proc chance to that group
    private static IEnumerable<(long Group, long Chance)> ChanceModifiers(JsonElement row)
    {
        if (!row.TryGetProperty("_kBuffAttributeList", out var modifiers) || modifiers.ValueKind != JsonValueKind.Array)
            yield break;
        foreach (var modifier in modifiers.EnumerateArray())
        {
            // Attributes shorter than five entries are skipped, so fields[4] is always in range.
            if (modifier.ValueKind != JsonValueKind.Array || modifier.GetArrayLength() < 5)
                continue;
            var fields = modifier.EnumerateArray().Select(v => (long)Data.GameData.Number(v).GetValueOrDefault()).ToArray();
            if (fields[2] == 4 && fields[3] == 1)
                yield return (fields[1], fields[4]);
        }
    }

    private bool Ready(GameSession s, long family, long cooldownMs)
    {
        var state = _runtime.GetOrCreateValue(s);
        var now = MonsterService.NowMs;
        // The check and the set happen under one lock, so two concurrent hits cannot both pass the
        // same lockout.
        lock (state)
        {
            if (state.Cooldowns.GetValueOrDefault(family) > now)
                return false;
            // A zero cooldown lets the proc through without arming a lockout, so it can fire on
            // every hit.
            if (cooldownMs > 0)
                state.Cooldowns[family] = now + cooldownMs;
            return true;
        }
    }

    // a buff's proc chance is the sum of its group's chance modifiers; the spares are the longest
    // description among the rows that contributed them
    private IEnumerable<(JsonElement Row, long BuffId, long Chance, double[] Spares)> Procs(IReadOnlyList<Passive> passives)
    {
        // Modifiers come from every passive, not only the one they boost, so one card can raise
        // another card's proc chance.
        var modifiers = passives.SelectMany(p => ChanceModifiers(p.Row).Select(m => (m.Item1, m.Item2, Description(p.Row)))).ToList();
        foreach (var passive in passives.DistinctBy(p => p.Id))
        {
            var passiveId = Data.GameData.Int(passive.Row, "_iBuffID");
            var group = modifiers.Where(m => m.Item1 == passiveId).ToList();
            if (group.Count != 0)
                yield return (passive.Row, passiveId, group.Sum(m => m.Item2), group.OrderByDescending(m => m.Item3.Length).First().Item3);
        }
    }

    private async Task SettleNextHitAsync(GameSession s)
    {
        if (!_runtime.TryGetValue(s, out var state)) return;
        // Removing the spent charge before adding the armed one means a crit re-arms after the old
        // charge is consumed rather than being removed with it.
        if (state.NextHitSpent is { } spent)
        {
            state.NextHitSpent = null;
            await _buffs.RemoveAsync(s, spent);
        }
        // A buff armed by a crit lands only on the attacker's next dealt hit, never on the hit
        // that crit.
        if (state.NextHitArmed is not var (buffId, level)) return;
        state.NextHitArmed = null;
        if (s.Role is not null && !s.Dead)
            await _buffs.AddAsync(s, buffId, level, s.Role.Id);
    }

    internal async Task OnDealtAsync(GameSession s, MonsterUnit target, JsonElement skillRow, long damage)
    {
        // The previous hit's charge is settled first, so this hit's AdjustDamage has already
        // claimed at most one charge.
        await SettleNextHitAsync(s);
        await DealtProcsAsync(s, damage,
            () => !target.Dead && target.Hp > 0,
            (id, ms) => _buffs.ShowOnUnitAsync(target, id, ms, s.Role!.Id));
    }

    // the proc rows land on a struck player as card statuses, and the SP burn rides the same hit
    private async Task OnPvpHitAsync(GameSession s, GameSession target, JsonElement row, long damage, bool lethal)
    {
        // Fixed hits, such as splash and reflected strikes, never trigger procs, which stops the
        // procs from chaining.
        if (new Data.Config.SkillConfig(row).IsFixedHit) return;
        await SettleNextHitAsync(s);
        await DealtProcsAsync(s, damage,
            () => !lethal && !target.Dead,
            (id, ms) => _combat.LandCardStatusAsync(s, target, id, ms));
        if (damage > 0 && !lethal && !target.Dead)
            await BurnSpAsync(s, target);
    }

    // the target loses percent of its SP, at most most
    internal static long SpBurned(long sp, long percent, long most) => Math.Min(most, sp * percent / 100);

    // lowers the struck player's current SP by the burn of 20230's skill row [percent, most]
    private async Task BurnSpAsync(GameSession s, GameSession target)
    {
        foreach (var (row, passiveId, chance, spares) in Procs([.. Passives(s)]))
        {
            if (passiveId != SpBurn) continue;
            if (new Data.Config.BuffConfig(row).LogicData is not [_, var skillId]
                || Data.Config.SkillConfig.Get(_data, skillId)?.LogicData is not [var percent, var most]
                || spares.Length == 0 || Roll(10000) >= chance || !Ready(s, SpBurn, (long)(spares[^1] * 1000)))
                continue;
            var sp = _character.Stats(target)[Sp];
            await _character.SetHpSpAsync(target, null, sp - SpBurned(sp, percent, most));
        }
    }

    private async Task DealtProcsAsync(GameSession s, long damage, Func<bool> targetLives, Func<int, int, Task> landStatus)
    {
        if (damage <= 0 || s.Role is null || s.Dead) return;
        List<Passive> passives = [.. Passives(s)];
        if (passives.Count == 0) return;
        foreach (var (row, passiveId, chance, spares) in Procs(passives))
        {
            var data = Numbers(row, "_kLogicData");
            if (passiveId == LifeStealGroup)
            {
                // spares[1] is the heal percent, spares[2] the heal cap and spares[3] the lockout
                // in seconds. Example: damage 900, 5% and a cap of 40 heal min(40, 45) = 40.
                if (spares.Length >= 4 && Roll(10000) < chance && Ready(s, passiveId, (long)(spares[3] * 1000)))
                {
                    var heal = Math.Min((long)spares[2], (long)Math.Floor(damage * spares[1] / 100));
                    if (heal > 0)
                    {
                        var hp = _character.Stats(s)[2000];
                        await _character.SetHpSpAsync(s, hp + heal, null);
                    }
                }
            }
            else if (data is [0, var buff, var buffLevel] && buffLevel > 0
                     && _data.Row("BuffConfig", buff) is not null && targetLives())
            {
                // Rows without a third description entry have no lockout.
                var cooldown = spares.Length >= 3 ? (long)(spares[2] * 1000) : 0;
                if (Roll(10000) < chance && Ready(s, passiveId, cooldown))
                    await landStatus((int)buff, (int)buffLevel);
            }
        }
        // a share of the damage dealt also restores the attacker's SP
        foreach (var passive in passives.Where(p => p.Id == SpAbsorb).DistinctBy(p => p.Id))
        {
            var data = Numbers(passive.Row, "_kLogicData");
            var spares = Description(passive.Row);
            // logic[0] is the chance in basis points. This proc has no lockout, so it can roll on
            // every hit.
            if (data is not [var entry, ..] || spares.Length < 2 || Roll(10000) >= entry) continue;
            var absorb = (long)Math.Floor(damage * spares[1] / 100);
            if (absorb <= 0) continue;
            var stats = _character.Stats(s);
            await _character.SetHpSpAsync(s, null, stats[Sp] + absorb);
        }
    }

    // 20508/20509: a melee normal attack may splash a fixed share of the primary target's damage
    // onto monsters near it that the attack didn't reach
    private async Task SplashAsync(GameSession s, ActiveSkillCast action, Data.Config.SkillConfig cast,
        IReadOnlyList<MonsterUnit> processed, Romsg.SkillHitInfo hit, IReadOnlyList<Passive> passives)
    {
        if (processed.Count == 0 || cast.DistanceType != Melee || !cast.IsNormalAttack(_data))
            return;
        // The primary target is the requested target when it was processed, otherwise the first
        // monster struck.
        var primary = processed.FirstOrDefault(m => m.Uid == action.Request.TargetId) ?? processed[0];
        var struck = hit.Dsts.FirstOrDefault(d => d.DstID == primary.Uid);
        if (struck is null || struck.Damage <= 0)
            return;
        foreach (var passive in passives)
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            if (buff.BuffId is not (SplashChance or SplashAlways)
                || buff.LogicData is not [.., var skillId]
                || Data.Config.SkillConfig.Get(_data, skillId) is not { } row
                || SplashOf(buff, row) is not { } splash)
                continue;
            if (Roll(10000) >= splash.Chance || !Ready(s, buff.BuffId, splash.CooldownMs))
                continue;
            var extra = _combat.MonstersNear(s, primary.Pos, splash.Radius)
                .Where(m => !processed.Contains(m)).Take(splash.Extra).ToList();
            if (extra.Count == 0)
                continue;
            await _combat.SendGfxAtAsync(s, primary, splash.Effect, row.Id);
            // At least 1 damage is dealt. Example: 750 damage at a ratio of 2000 splashes 150.
            var splashed = Math.Max(1, (long)Math.Floor(struck.Damage * splash.Ratio / 10000d));
            await _combat.CastExtraAsync(s, row.AsFixedHit(splashed), extra);
        }
    }

    private async Task OnCastResolvedAsync(GameSession s, ActiveSkillCast action, IReadOnlyList<MonsterUnit> processed,
        Romsg.SkillHitInfo hit)
    {
        if (s.Role is null) return;
        List<Passive> passives = [.. Passives(s)];
        if (passives.Count == 0) return;
        var cast = new Data.Config.SkillConfig(action.Row);
        // The order matters: splash and autocasts read this cast's hit before the cooldown reset
        // can clear its cooldown.
        await SplashAsync(s, action, cast, processed, hit, passives);
        await AutocastsAsync(s, action, cast, processed, hit, passives);
        await HealAutocastAsync(s, hit, passives);
        await CooldownResetAsync(s, cast, passives);
    }

    // the first other player a heal reached, then the caster; the caster alone when none
    internal static long[] DivineLightTargets(long caster, IEnumerable<Romsg.DamageInfo> dsts) =>
        dsts.FirstOrDefault(d => d.DamageType == Romsg.DamageType.Heal && d.DstID != caster) is { } healed
            ? [healed.DstID, caster]
            : [caster];

    // 20531: a cast that heals may trigger [chance, skill] as an extra healing cast on the allies
    // it reached, locked out for desc[1] seconds
    private async Task HealAutocastAsync(GameSession s, Romsg.SkillHitInfo hit, IReadOnlyList<Passive> passives)
    {
        if (!hit.Dsts.Any(d => d.DamageType == Romsg.DamageType.Heal))
            return;
        foreach (var passive in passives.DistinctBy(p => p.Id))
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            if (buff.BuffId != HealAutocast
                || buff.LogicData is not [var chance, var skillId]
                || Data.Config.SkillConfig.Get(_data, skillId) is not { } heal
                || Description(passive.Row) is not { Length: >= 2 } spares)
                continue;
            if (Roll(10000) >= chance || !Ready(s, HealAutocast, (long)(spares[1] * 1000)))
                continue;
            List<GameSession> allies = [];
            // At most two targets come back, and a TargetMax of 0 still heals one.
            foreach (var target in DivineLightTargets(s.Role!.Id, hit.Dsts).Take((int)Math.Max(1, heal.TargetMax)))
            {
                if (target == s.Role.Id)
                    allies.Add(s);
                else if (_sessions.All().FirstOrDefault(p => p.Role?.Id == target) is { } ally)
                    allies.Add(ally);
            }
            await _combat.CastExtraOnAlliesAsync(s, heal.Row, allies);
        }
    }

    /// <summary>
    /// The multiple is in basis points. Example: a 12000 ms cooldown with multiple 5000 gives a
    /// 6000 ms lockout.
    /// </summary>
    internal static long ResetLockoutMs(long cooldownMs, long multiple) => cooldownMs * multiple / 10000;

    // 20529: a cast still cooling down may have its cooldown reset — the chance on logic[0], the
    // lockout logic[2] / 10000 of the reduced cooldown
    private async Task CooldownResetAsync(GameSession s, Data.Config.SkillConfig cast, IReadOnlyList<Passive> passives)
    {
        if (cast.Cd <= 0 || cast.IsNormalAttack(_data))
            return;
        var group = (int)cast.SkillId;
        var now = MonsterService.NowMs;
        // Only a skill whose cooldown is still running can be reset.
        if (!s.SkillModeCds.Any(c => c.Key.Item1 == group && c.Value > now))
            return;
        foreach (var passive in passives.DistinctBy(p => p.Id))
        {
            var buff = new Data.Config.BuffConfig(passive.Row);
            if (buff.BuffId != CooldownReset || buff.LogicData is not [var chance, _, var multiple]
                || Roll(10000) >= chance)
                continue;
            var cooldown = CombatService.ReducedCooldown(cast.Cd, _character.Stats(s)[205]);
            // The skill group is negated so the reset lockout keys apart from buff-id lockouts in
            // the same dictionary.
            if (Ready(s, -group, ResetLockoutMs(cooldown, multiple)))
                await CombatService.ResetCooldownAsync(s, group);
        }
    }

    internal static bool TriggersAutocast(long group, long damageType, bool normalAttack) =>
        group switch
        {
            20190 or 20200 => damageType == PhysicalDamage,
            20210 => normalAttack, // a normal attack only, not any physical hit
            _ => false,
        };

    // autocast procs: the extra skill lands on the attack's target or a monster the attack reached,
    // else on a struck player
    private async Task AutocastsAsync(GameSession s, ActiveSkillCast action, Data.Config.SkillConfig cast,
        IReadOnlyList<MonsterUnit> processed, Romsg.SkillHitInfo hit, IReadOnlyList<Passive> passives)
    {
        // the hit rows carry struck players too — a solo PvP strike rides the preview with dsts empty
        if (hit.Dsts.Count == 0 && action.PlayersStruck.Length == 0)
            return;
        foreach (var (row, group, chance, spares) in Procs(passives).ToList())
        {
            if (!TriggersAutocast(group, cast.DmgType, cast.IsNormalAttack(_data)))
                continue;
            if (spares.Length < 2 || new Data.Config.BuffConfig(row) is not { LogicData: [_, var skill] }
                || Data.Config.SkillConfig.Get(_data, skill) is not { } extra)
                continue;
            // the attack's own target, or the first living monster the attack reached
            var bullet = processed.FirstOrDefault(m => m.Uid == action.Request.TargetId && m.Hp > 0)
                ?? processed.FirstOrDefault(m => m.Hp > 0);
            // otherwise one struck player
            var stung = action.PlayersStruck.FirstOrDefault(p => p.Role?.Id == action.Request.TargetId && !p.Dead)
                ?? action.PlayersStruck.FirstOrDefault(p => !p.Dead);
            // Chance and lockout are rolled only when a living target exists. A monster target
            // takes precedence over a player.
            if (bullet is not null || stung is not null)
                if (Roll(10000) < chance && Ready(s, group, (long)(spares[1] * 1000)))
                    if (bullet is not null)
                        await _combat.CastExtraAsync(s, extra.Row, [bullet]);
                    else
                        await _combat.CastExtraOnPlayerAsync(s, extra, stung!);
        }
    }

    // the NPC tag each family of damage buffs gates on; 0 for none
    internal static long FamilyTag(long group) =>
        group switch
        {
            >= 20150 and <= 20153 => 1000,
            >= 20220 and <= 20223 => 1001,
            20532 or 20533 => 1002,
            >= 20290 and <= 20293 => 1003,
            >= 20270 and <= 20273 => 1004,
            >= 20280 and <= 20283 => 1005,
            _ => 0,
        };

    // 20507: a critical hit arms the next-hit buff; a live charge of it adds its logic[0] and is
    // spent when the next hit settles
    private long NextHitBonus(GameSession s, Data.Config.BuffConfig passive, Romsg.DamageHitResult result)
    {
        if (passive.LogicData is not [var id, var bonus]) return 0;
        var state = _runtime.GetOrCreateValue(s);
        if (result is Romsg.DamageHitResult.Critical or Romsg.DamageHitResult.DoubleCritical)
            state.NextHitArmed = ((int)id, (int)bonus);
        var now = MonsterService.NowMs;
        var charge = s.Buffs.FirstOrDefault(b =>
            b.ConfigId == id && b.ExpireMs > now && !ReferenceEquals(b, state.NextHitSpent));
        // a row that doesn't parse leaves the charge unspent
        if (charge is null || Data.Config.BuffConfig.Get(_data, id)?.LogicData is not [var percent, ..])
            return 0;
        state.NextHitSpent = charge;
        return percent;
    }

    // in PvP only the next-hit charge adds to outgoing damage; fixed hits take none
    private long AdjustPvpDamage(GameSession s, JsonElement row, Romsg.DamageHitResult result, long damage)
    {
        if (new Data.Config.SkillConfig(row).IsFixedHit)
            return damage;
        var extra = 0L;
        // Dedupe here is per card, so 20507 on two cards adds its bonus twice.
        foreach (var passive in Passives(s).DistinctBy(p => (p.Card.Guid, p.Id)))
            if (new Data.Config.BuffConfig(passive.Row) is { BuffId: 20507 } buff)
                extra += NextHitBonus(s, buff, result);
        // Example: damage 1000 with extra 1500 gives 1150.
        return extra > 0 ? damage + (long)Math.Floor(damage * extra / 10000d) : damage;
    }

    // per-caster outgoing-damage modifiers: 20501 always and 20500 on a chance against sized
    // targets; the family bonuses gate on the target's NPC tags
    internal long AdjustDamage(GameSession s, MonsterUnit target, JsonElement skillRow,
        Romsg.DamageHitResult result, long damage)
    {
        if (damage <= 0) return damage;
        // Sizes 1 to 3 count as sized targets; any other size disables 20500 and 20501.
        var sizeKind = target.Template.Size is >= 1 and <= 3;
        long[]? tags = null;
        long extra = 0;
        foreach (var passive in Passives(s).DistinctBy(p => (p.Card.Guid, p.Id)))
        {
            var buffId = Data.GameData.Int(passive.Row, "_iBuffID");
            var logic = Numbers(passive.Row, "_kLogicData");
            if (buffId == 20501 && sizeKind && logic is [var always, ..])
                extra += always;
            else if (buffId == 20500 && sizeKind && logic is [var chance, var sizeBonus, ..] && Roll(10000) < chance)
                extra += sizeBonus;
            else if (FamilyTag(buffId) is var family && family != 0 && logic is [var bonus, ..])
            {
                // NPC tags are looked up once per hit and only when a family buff is present. An
                // unknown NPC has no tags.
                tags ??= Data.Config.NPCConfig.Get(_data, target.Template.NpcId)?.NpcTag ?? [];
                if (tags.Contains(family))
                    extra += bonus;
            }
            else if (buffId == NextHitAfterCrit)
                extra += NextHitBonus(s, new(passive.Row), result);
        }
        return extra > 0 ? damage + (long)Math.Floor(damage * extra / 10000d) : damage;
    }

    private sealed record Passive(InvItem Card, int Id, JsonElement Row);

    internal readonly record struct Splash(long Chance, long CooldownMs, float Radius, int Extra, long Ratio, long Effect);

    // the single-target skill tag (SkillConfig.SkillTag)
    private const long SingleTargetTag = 102;
    private const long MagicDamage = 2; // SkillConfig.DamageType "MAGICDAMAGE"

    private const long SkillOp = 3;
    private const int SilencedState = 20;
    private const int Vit = 3; // CharacterTable:real_vit
    private const int Sp = 2001;              // CharacterTable:real_sp
    private const int SpBurn = 20230;
    private const int LifeStealGroup = 20170;
    private const int SpAbsorb = 2050401;
    private const int SizeAlways = 20501;
    private const int SizeChance = 20500;
    private const int SplashChance = 20508;
    private const int SplashAlways = 20509;
    private const int NextHitAfterCrit = 20507;
    private const int BashAutocast = 20190;
    private const int JupitelAutocast = 20200;
    private const int DoubleAttackProc = 20210;
    private const int ArmorOnHit = 20514;
    private const int HealAutocast = 20531;
    private const int CooldownReset = 20529;
    private const int ShadowNullify = 20510;
    private const int CardNullify = 20511;
    private const int Ladybug = 20260;
    private const int ShadowMagicReflect = 20512;
    private const int CardMagicReflect = 20513;
    private const int ShadowPhysicalReflect = 20516;
    private const int CardPhysicalReflect = 20517;
    private const long Melee = 1;
    private const long PhysicalDamage = 1;
}
