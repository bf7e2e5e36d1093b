/*
 * Runs guardian pet "windows": timed proc records that are opened from a skill's description or a
 * reactive pet rule, then checked on every hit the owner deals (GuardianWindowHitAsync) and every
 * hit the owner takes (GuardianTakenAsync), where they fire extra hits, area heals, or buffs on
 * the owner or the target. It also resolves which SkillConfig row applies for a session's active
 * skill mode, through a lazily built (skill, level, mode) index. It pushes parameter-modifier
 * notifications to the client together with cooldown bars for mode changes. A notification is
 * resent only when its serialized bytes differ from the last one sent.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Authoritative PvE skill execution: cast legality, cost/cooldown commit, monster area
/// resolution, damage replication and monster death.</summary>
public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Maps a script name to a window built by the supplied opener, or null for any other script.
    /// Each case's length guard covers the highest description index it reads. The second opener
    /// argument comes from desc[4] or desc[6]. Second-based description values become milliseconds,
    /// so desc[6] = 1.5 gives IntervalMs 1500.
    /// </summary>
    private GuardianWindow? GuardianHitWindow(string script, double[] desc, GuardianPetRules.Skill pet, GuardianWindowOpener open) => script switch
    {
        "WuShiZhiNu" when desc.Length >= 7 => open(GuardianWindowKind.ExtraHit, desc[4], w =>
        {
            w.Effect = GuardianSkillAtStar(23275, pet.Star);
            w.IntervalMs = (int)(desc[6] * 1000);
        }),
        "NvZhanShiLuoLa_HuZhu" when desc.Length >= 11 => open(GuardianWindowKind.ExtraHit, desc[6], w =>
        {
            w.Effect = GuardianSkillAtStar(23266, pet.Star);
            w.IntervalMs = (int)(desc[UndeadElement] * 1000);
        }),
        "Pet_MmSarah_23342" when desc.Length >= 7 => open(GuardianWindowKind.ExtraHit, desc[4], w =>
        {
            w.Effect = GuardianSkillAtStar(23346, pet.Star);
            w.IntervalMs = (int)(desc[6] * 1000);
            // ElementAtOrDefault gives 0 when the active description has no second literal, and
            // ExecuteGuardianWindowAsync clamps that to one hit.
            w.Hits = (int)GuardianPetRules.DescriptionLiterals(pet.Active).ElementAtOrDefault(1);
        }),
        "BlueprintYinYueJiangLin2" when desc.Length >= 9 => open(GuardianWindowKind.BuffSelf, desc[4], w =>
        {
            w.Chance = desc[5];
            // When the owner is farther than this from the target, GuardianWindowHitAsync skips
            // the chance roll and the proc always fires.
            w.GuaranteedDistance = desc[8];
            w.BuffId = GuardianPetRules.BuffAtStar(_data, 23033, pet.Star);
            w.BuffDuration = (int)(desc[6] * 1000);
        }),
        "PetrifyingGaze" when desc.Length >= 8 => open(GuardianWindowKind.BuffEnemy, desc[4], w =>
        {
            // Restricts the proc to hits whose row has _iIsNormalAtk equal to 1.
            w.NormalOnly = true;
            w.Chance = desc[5];
            w.BuffId = 902101;
            w.BuffDuration = (int)(desc[6] * 1000);
            w.IntervalMs = (int)(desc[7] * 1000);
        }),
        "xingxingshike" when desc.Length >= 9 => open(GuardianWindowKind.BuffEnemy, desc[4], w =>
        {
            w.Chance = desc[7];
            w.BuffId = GuardianPetRules.BuffAtStar(_data, 23362, pet.Star);
            w.BuffDuration = (int)(desc[8] * 1000);
        }),
        _ => null,
    };

    // Guardian descriptions carry a star-specific fancy-skill group, not a row id.
    // Only a group with exactly one row at the equipped star yields an effect.
    private JsonElement? GuardianSkillAtStar(int group, int star)
    {
        // Zero or several rows at this star both give null, and GuardianReactiveWindow then
        // registers no extra-hit window.
        var rows = GuardianTables.Of(_data).Skills(group, star);
        return rows.Count == 1 ? rows[0] : null;
    }

    /// <summary>
    /// Builds a reactive window from the pet's description values. A heal window reads radius,
    /// target count and coefficient from Desc(1) to Desc(3). The other kind is a one-target extra
    /// hit. Desc(0) = 4 expires the window 4000 ms from now.
    /// </summary>
    private void GuardianReactiveWindow(GameSession source, GuardianPetRules.Skill pet, ActiveSkillCast action)
    {
        double Desc(int index) => GuardianPetRules.Description(pet, index);
        bool heal = pet.Reactive == GuardianPetRules.Reaction.AliotHealingWindow;
        bool lola = pet.Reactive == GuardianPetRules.Reaction.LolaWindow;
        // A Lola window only opens when the triggering cast actually dealt guardian damage.
        if (lola && (action.GuardianDamage?.Count ?? 0) == 0) return;
        var window = new GuardianWindow
        {
            Pet = pet,
            Cast = action,
            Kind = heal ? GuardianWindowKind.HealOnHit : GuardianWindowKind.ExtraHit,
            Expires = Now + (long)(Desc(0) * 1000),
            IntervalMs = (int)(Desc(heal || lola ? 4 : 2) * 1000),
            Radius = heal ? Desc(1) : 0,
            Maximum = heal ? (int)Desc(2) + 1 : 1,
            Coefficient = heal ? Desc(3) : 0,
            Effect = heal ? null : GuardianSkillAtStar(lola ? 23267 : 23276, pet.Star),
        };
        // An extra-hit window whose effect row could not be resolved is dropped instead of
        // registered.
        if (heal || window.Effect is not null) RegisterGuardianWindow(source, window);
    }

    private Task GuardianWindowMonsterHitAsync(GameSession source, MonsterUnit target, JsonElement row, long damage)
        => GuardianWindowHitAsync(source, target.Uid, target.Pos, row, damage, target.Dead || target.Hp <= 0);

    private async Task GuardianWindowHitAsync(GameSession source, long targetId, Romsg.Vec3 position, JsonElement row, long damage, bool dead)
    {
        // Non-positive damage, rows carrying either guardian marker property, and rows of system
        // type 41 open no windows and consume no charges.
        if (damage <= 0 || row.TryGetProperty("_ro3GuardianProc", out _) || row.TryGetProperty("_ro3GuardianFixedHit", out _) || GameData.Int(row, "_iSystemType") == 41) return;
        // A charge is consumed and stealth is ended on each qualifying hit, before any window is
        // checked and whether or not a proc fires.
        await ConsumeGuardianDamageChargeAsync(source);
        await EndGuardianStealthAsync(source);
        foreach (var window in LiveGuardianWindows(source))
        {
            // Curse-on-kill windows ignore cooldown and chance. They fire only when the hit left
            // the target dead.
            if (window.Kind == GuardianWindowKind.CurseOnKill)
            {
                if (dead) await GuardianKillCurseAsync(source, window, position);
                continue;
            }
            // These kinds are handled elsewhere: on damage taken in GuardianTakenAsync, or during
            // damage scaling in GuardianControlledDamage.
            if (window.Kind is GuardianWindowKind.HealLowHp or GuardianWindowKind.ControlledBonus or GuardianWindowKind.DefenceOnHit or GuardianWindowKind.Stealth) continue;
            if (window.Next > Now || (window.NormalOnly && GameData.Int(row, "_iIsNormalAtk") != 1)) continue;
            // After a kill, extra hits and enemy buffs are skipped, but heal and self-buff windows
            // can still fire.
            if (dead && window.Kind is GuardianWindowKind.ExtraHit or GuardianWindowKind.BuffEnemy) continue;
            bool guaranteed = window.GuaranteedDistance > 0 && Distance(source.Position, position) > window.GuaranteedDistance;
            // Chance is a percentage scaled to the 10000-wide roll, so Chance 25 compares against
            // 2500.
            if (!guaranteed && Rolls.Proc(10000) >= window.Chance * 100) continue;
            // The interval and the Remaining count are committed before the window executes, so a
            // window that aborts on a map or pet check still spends its proc.
            window.Next = Now + window.IntervalMs;
            window.Remaining--;
            await ExecuteGuardianWindowAsync(source, targetId, window);
        }
    }
    private async Task ExecuteGuardianWindowAsync(GameSession source, long targetId, GuardianWindow window)
    {
        // Nothing happens if the owner has left the cast's map or no longer has this guardian
        // equipped.
        if (!CurrentCastMap(source, window.Cast) || !_pets.GuardianEquipped(source, window.Pet)) return;
        switch (window.Kind)
        {
            case GuardianWindowKind.ExtraHit when window.Effect is { } effect:
                // Reuse the selected skill's physical/magic effects for each hit. A
                // nonsensical empty array remains one authentic extra hit.
                var hits = Math.Clamp(window.Hits, 1, 50);
                // For multi-hit windows, the first damage parameter is split evenly across pulses.
                // For example, _kDamageParam1 of 300 over 3 hits gives 100 per pulse.
                var one = hits == 1 ? effect : GuardianPetRules.PulseRow(effect, new(0, Numbers(effect, "_kDamageParam1").FirstOrDefault() / hits));
                // The map is rechecked before each pulse, so leaving the map stops the remaining
                // hits.
                for (int i = 0; i < hits && CurrentCastMap(source, window.Cast); i++)
                    await ApplyEffectsAsync(source, GuardianProcAction(source, window.Pet, window.Cast, one, targetId), source.Position);
                break;
            case GuardianWindowKind.HealOnHit:
                await GuardianAreaHealAsync(source, window.Pet, window.Cast, (float)window.Radius, window.Maximum, window.Coefficient);
                break;
            case GuardianWindowKind.BuffSelf:
                await _buffs.AddGuardianAsync(source, window.BuffId, window.BuffDuration, window.Cast.OwnerId, 0);
                break;
            case GuardianWindowKind.BuffEnemy:
            {
                var monster = FindMonster(source.WorldScene, targetId);
                var player = EventTarget(source, targetId);
                // Wraps the buff in the three-element array shape that RollHostileBuff reads. The
                // window's own chance was already rolled in GuardianWindowHitAsync.
                var entry = System.Text.Json.JsonSerializer.SerializeToElement(new[] { window.BuffId, 10000, window.BuffDuration });
                if (RollHostileBuff(entry, source, null, player, monster, out int buffId, out int duration))
                {
                    // A living monster with this id takes the buff first. Otherwise a player
                    // resolved from the same id is used.
                    if (monster is not null && !monster.Dead && monster.Hp > 0)
                        await _buffs.AddGuardianAsync(monster, buffId, duration, window.Cast.OwnerId);
                    else if (player is not null)
                        await _buffs.AddGuardianAsync(player, buffId, duration, window.Cast.OwnerId);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Runs when a session takes damage. Non-positive damage, a dead target, or a loading scene is
    /// ignored. Otherwise hit-broken controls are removed and buff group 23019 is consumed, then
    /// only the defence, stealth and low-HP heal windows are processed.
    /// </summary>
    private async Task GuardianTakenAsync(GameSession target, long damage)
    {
        if (damage <= 0 || target.Dead || target.SceneLoading) return;
        await _buffs.BreakHitControlsAsync(target);
        await _buffs.ConsumeGuardianGroupAsync(target, 23019);

        foreach (GuardianWindow window in LiveGuardianWindows(target).Where(w => w.Kind is GuardianWindowKind.HealLowHp or GuardianWindowKind.DefenceOnHit or GuardianWindowKind.Stealth))
        {
            if (window.Kind == GuardianWindowKind.DefenceOnHit)
            {
                await _buffs.AddGuardianAsync(target, window.BuffId, window.BuffDuration, window.Cast.OwnerId);
                continue;
            }
            if (window.Kind == GuardianWindowKind.Stealth)
            {
                // Stealth counts hits taken, and the hit that brings Remaining to zero ends it.
                if (--window.Remaining <= 0) await EndGuardianStealthAsync(target);
                continue;
            }
            var stats = _character.Stats(target);
            // The heal fires only when stat 2000 is below HpThreshold percent of stat 101 and the
            // interval has passed. With stat 101 at 10000 and a threshold of 30, stat 2000 must be
            // under 3000.
            if (stats[2000] >= stats[101] * window.HpThreshold / 100 || window.Next > Now) continue;
            window.Remaining--;
            // The heal is a floored percentage of stat 101: 10000 with Coefficient 15 heals 1500.
            long healing = (long)Math.Floor(stats[101] * window.Coefficient / 100);
            // The callback rechecks the map and the equipped pet at the moment the heal applies.
            await GuardianHealAsync(target, target, window.Pet.EffectId, window.Cast.Id, healing, () => CurrentCastMap(target, window.Cast) && _pets.GuardianEquipped(target, window.Pet));
        }
    }

    /// <summary>
    /// Sums every live ControlledBonus coefficient as a percentage. Damage 1000 with a bonus of 20
    /// becomes 1200. A total at or below -100 floors the multiplier at zero.
    /// </summary>
    private long GuardianControlledDamage(GameSession source, bool affected, long damage)
    {
        if (!affected || damage <= 0) return damage;
        double bonus = LiveGuardianWindows(source).Where(w => w.Kind == GuardianWindowKind.ControlledBonus).Sum(w => w.Coefficient);
        return (long)Math.Clamp(Math.Floor(damage * Math.Max(0, 1 + bonus / 100)), 0, long.MaxValue);
    }
    /// <summary>
    /// A monster counts as controlled if it has buff group 9021 or its current speed is below its
    /// template speed.
    /// </summary>
    private bool GuardianControlTarget(MonsterUnit target) => _buffs.UnitHasGroup(target, 9021) || target.SpeedCm(Now) < target.Template.SpeedCm;
    /// <summary>
    /// A player counts as controlled if any unexpired buff belongs to group 9021 or lowers
    /// attribute 1131 or 1132.
    /// </summary>
    private bool GuardianControlTarget(GameSession target) => target.Buffs.Any(b =>
    {
        if (b.ExpireMs <= Now) return false;
        if (_data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") == 9021) return true;
        return b.Changes.Any(c => c.AttrType is 1131 or 1132 && c.Amount < 0);
    });

    /// <summary>
    /// Built once and cached. Rows without a positive skill id and level are left out, and for
    /// duplicate (skill, level, mode) keys the first row wins.
    /// </summary>
    private Dictionary<(int, int, int), int> ConfiguredModeRows => _configuredModeRows ??= _data.Table("SkillConfig").Values
        .Where(r => GameData.Int(r, "_iSkillID") > 0 && GameData.Int(r, "_iLevel") > 0)
        .GroupBy(r => ((int)GameData.Int(r, "_iSkillID"), (int)GameData.Int(r, "_iLevel"), (int)GameData.Int(r, "_iMode")))
        .ToDictionary(g => g.Key, g => (int)GameData.Int(g.First(), "_iID"));

    /// <summary>Resolves the concrete skill row for the session's active mode, with the
    /// session's parameter modifiers applied. A requested row of another mode yields null.</summary>
    public JsonElement? EffectiveSkillRow(GameSession session, int requestedRowId)
    {
        // Resolution depends on session progress, so a session without progress resolves nothing.
        if (session.Progress is null || _data.Row("SkillConfig", requestedRowId) is not { } row) return null;
        int group = (int)GameData.Int(row, "_iSkillID"), level = (int)GameData.Int(row, "_iLevel");
        int active = SkillParameterRules.Mode(group, SkillParameterRules.CategoriesOf(_data, row), SkillParameterRules.Active(session, _data));
        int requestedMode = (int)GameData.Int(row, "_iMode");
        // Requesting a mode row that is not the active mode fails. Requesting the mode-0 base row
        // is allowed in any mode.
        if (requestedMode != 0 && requestedMode != active) return null;
        if (active != 0 && ConfiguredModeRows.TryGetValue((group, level, active), out int modeRow) && _data.Row("SkillConfig", modeRow) is { } mode)
            return SkillParameterRules.Effective(session, _data, mode);
        return requestedMode == 0 ? SkillParameterRules.Effective(session, _data, row) : null;
    }
    // Same resolution, keyed by skill group and level.
    internal JsonElement? ModeRow(GameSession session, int group, int level)
    {
        // Starts from the mode-0 row and, unlike EffectiveSkillRow, returns the raw row without
        // parameter modifiers. It falls back to the base row when the active mode has no row.
        if (!ConfiguredModeRows.TryGetValue((group, level, 0), out int rowId) || _data.Row("SkillConfig", rowId) is not { } row) return null;
        int active = SkillParameterRules.Mode(group, SkillParameterRules.CategoriesOf(_data, row), SkillParameterRules.Active(session, _data));
        return ConfiguredModeRows.TryGetValue((group, level, active), out int modeRow) ? _data.Row("SkillConfig", modeRow) : row;
    }
    /// <summary>
    /// A row is allowed only when resolution returns that same row id.
    /// </summary>
    public bool SkillModeAllowed(GameSession session, JsonElement row) => EffectiveSkillRow(session, (int)GameData.Int(row, "_iID")) is { } active && GameData.Int(active, "_iID") == GameData.Int(row, "_iID");
    public bool CanQueueSkill(GameSession session, int group)
    {
        if (session.Progress is null) return false;
        int level = _skills.Level(session.Progress, group);
        if (level <= 0) return false;
        int rowId = _skills.RealId(group, level);
        if (_data.Row("SkillConfig", rowId) is not { } resolved) return false;
        // The queue flag starts from the row's _iQueue, and each matching Queue modifier is
        // applied in turn. Any nonzero result means the skill can be queued.
        long value = GameData.Int(resolved, "_iQueue");
        int[] tags = SkillParameterRules.CategoriesOf(_data, resolved);
        foreach (var update in SkillParameterRules.Active(session, _data))
            if (update.Type == SkillParameterRules.Modify.Queue && SkillParameterRules.Matches(update, group, tags)) value = SkillParameterRules.Apply(value, update);
        return value != 0;
    }
    /// <summary>
    /// Recomputes which learned skill groups are affected by the active modifiers and reports each
    /// affected field's current value per group. It sends only when the serialized notification
    /// differs from the last one, and always refreshes temporary slots afterwards.
    /// </summary>
    public async Task RefreshSkillParametersAsync(GameSession session)
    {
        if (session.Role is null || session.Progress is null) return;
        var passives = PassiveModifiers(session);
        if (!passives.SequenceEqual(session.PassiveSkillModifiers)) session.PassiveSkillModifiers = passives;
        var active = SkillParameterRules.Active(session, _data);
        var notification = new SkillBeAffectedParamExNotify { IsAll = true, Uuid = session.Role.Id };
        // Scope-0 modifiers name their group directly. Scope-1 modifiers are matched against every
        // learned skill by group and category tags.
        var groups = new SortedSet<int>(active.Where(m => m.Scope == 0).Select(m => m.Group));
        if (active.Any(m => m.Scope == 1)) foreach (int learned in session.Progress.Skills.Keys)
            {
                int level = _skills.Level(session.Progress, learned);
                if (level > 0 && _data.Row("SkillConfig", _skills.RealId(learned, level)) is { } learnedRow && active.Any(m => m.Scope == 1 && SkillParameterRules.Matches(m, learned, SkillParameterRules.CategoriesOf(_data, learnedRow)))) groups.Add(learned);
            }
        var cooldownModes = new Dictionary<int, int>();
        foreach (int group in groups)
        {
            int level = _skills.Level(session.Progress, group);
            if (level <= 0 || _data.Row("SkillConfig", _skills.RealId(group, level)) is not { } baseRow) continue;
            // If mode resolution rejects the base row, the base row's own values are reported.
            var resolved = EffectiveSkillRow(session, (int)GameData.Int(baseRow, "_iID")) ?? baseRow;
            int[] tags = SkillParameterRules.CategoriesOf(_data, baseRow);
            var map = new BeAffectedParamInfoEx();
            // Fields are deduplicated and sorted so that equal states serialize to identical bytes
            // for the signature check.
            foreach (int field in active.Where(m => SkillParameterRules.Matches(m, group, tags)).Select(m => m.Type).Distinct().Order())
            {
                // The mode value is also recorded in cooldownModes, which drives the mode cooldown
                // bars.
                if (field == SkillParameterRules.Modify.Mode)
                    map.AffectParam[field] = new BeAffectedValueEx { AffectValue = cooldownModes[group] = SkillParameterRules.Mode(group, tags, active) };
                else if (field == SkillParameterRules.Modify.Queue)
                    map.AffectParam[field] = new BeAffectedValueEx { AffectValue = CanQueueSkill(session, group) ? 1 : 0 };
                else if (SkillParameterRules.Field(field) is string name)
                {
                    var item = new BeAffectedValueEx();
                    // Range fields are sent as lists, with non-numeric entries reported as 0.
                    if (field is SkillParameterRules.Modify.Ranges or SkillParameterRules.Modify.ActivateRanges)
                    { if (resolved.TryGetProperty(name, out var values) && values.ValueKind == JsonValueKind.Array) foreach (var v in values.EnumerateArray()) item.AffectValueList.Add((long)(GameData.Number(v) ?? 0)); }
                    else item.AffectValue = GameData.Int(resolved, name);
                    map.AffectParam[field] = item;
                }
            }
            if (map.AffectParam.Count > 0) notification.AffectParamDict[group] = map;
        }
        // An empty notification still carries one empty entry under key 0.
        if (notification.AffectParamDict.Count == 0) notification.AffectParamDict[0] = new();
        // The hex of the serialized message acts as the change signature.
        string signature = Convert.ToHexString(notification.ToByteArray());
        if (session.SkillProtocol.ParameterSignature != signature)
        { session.SkillProtocol.ParameterSignature = signature; await SendParametersWithModeCooldownsAsync(session, notification, cooldownModes); }
        await RefreshTemporarySlotsAsync(session);
    }
    private static async Task SendParametersWithModeCooldownsAsync(GameSession session, SkillBeAffectedParamExNotify update, Dictionary<int, int> modes)
    {
        // This is the session's stored per-group mode map. It is rewritten in place below.
        var previous = session.SkillProtocol.GroupModes;
        // The client compares CD_START/CD_END with its local clock and starts a
        // bar. Do not fabricate an interval whose end has already passed.
        var active = new SkillCdNotify { Uuid = update.Uuid };
        var ended = new SkillCdNotify { Uuid = update.Uuid };
        long now = Now;
        foreach (var (group, mode) in modes)
            if (mode > 0 && previous.GetValueOrDefault(group) != mode) active.Infos.Add(ModeCooldown(session, group, mode, now));
        foreach (var (group, mode) in previous)
            if (mode > 0 && modes.GetValueOrDefault(group) != mode)
            {
                // For a mode that was left, a zero-length interval ends its bar. The base-mode
                // cooldown is resent if it is still running.
                ended.Infos.Add(new SkillCdInfo { SkillId = group, SkillMode = mode, CdStartTimestampMs = now, CdEndTimestampMs = now });
                if (CooldownEnd(session, group, 0) > now) ended.Infos.Add(ModeCooldown(session, group, 0, now));
            }
        // Only positive modes are remembered, so returning to mode 0 later counts as a change.
        previous.Clear();
        foreach (var (group, mode) in modes)
            if (mode > 0) previous[group] = mode;
        // Order matters: new-mode cooldowns go out first, then the parameters, then the ended
        // intervals.
        if (active.Infos.Count > 0) await session.SendGameAsync(SkillCdUpdate, active);
        await session.SendGameAsync(SkillAffectedEx, update);
        if (ended.Infos.Count > 0) await session.SendGameAsync(SkillCdUpdate, ended);
    }
    private static SkillCdInfo ModeCooldown(GameSession session, int group, int mode, long now)
    {
        var info = new SkillCdInfo { SkillId = group, SkillMode = mode };
        long end = CooldownEnd(session, group, mode);
        // A cooldown already over leaves both timestamps unset, so no bar starts.
        if (end > now) { info.CdStartTimestampMs = now; info.CdEndTimestampMs = end; }
        return info;
    }
    /// <summary>
    /// Returns the later of the group cooldown and the mode-specific cooldown. A missing entry
    /// counts as 0.
    /// </summary>
    internal static long CooldownEnd(GameSession session, int group, int mode)
        => Math.Max(session.SkillCds.GetValueOrDefault(group), session.SkillModeCds.GetValueOrDefault((group, mode)));
}
