/*
 * Keeps two player visibility fields in step with combat state: the stealth flag and the detection
 * radius are recomputed from CombatService on demand, offered to the character's dynamic
 * properties, and rebroadcast as an AOI attribute change after buff, scene-load, skill-learn and
 * job-change events. Damage events feed a per-session hit counter that breaks stealth-type buffs,
 * removing their group and optionally casting a reveal skill on nearby monsters. A landed
 * BackSlide grants Disguise's buff, and a 200 ms tick looks for players holding a Ruwach detector
 * buff, then posts work to the game loop that strips the nearest hostile stealthed player's
 * matching buffs. Per-session state lives in a ConditionalWeakTable, so it needs no cleanup when a
 * session is dropped.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Stealth reveals, the detection-radius broadcast, and the Disguise / BackSlide
/// camouflage refresh.
/// </summary>
public sealed class StealthEffects : IGameTicker
{
    private const uint AoiAttrChange = 31048;
    private const int StealthAttr = 3010, ShowStealthAttr = 3011;
    /// <summary>
    /// Value written to StealthAttr while the player is stealthed; otherwise 0 is sent.
    /// </summary>
    private const int ShowStealth1 = 2;
    /// <summary>
    /// HidingSpeedGroup is compared with a config's BuffId, but RuwachGroup is compared with
    /// ConfigId / 100, so configs 1400500 through 1400599 all count as detectors.
    /// </summary>
    private const int HidingSpeedGroup = 15007, RuwachGroup = 14005;
    private const int BackSlide = 15104, Disguise = 15112;

    private readonly Data.GameData _data;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly SkillService _skills;
    private readonly Maps.World _world;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;

    // Per-player: what was last broadcast, and the hits taken so far keyed by the visible
    // buff's guid (duplicates of one config count independently).
    private readonly ConditionalWeakTable<GameSession, State> _states = new();
    /// <summary>
    /// Starts at zero, so the first Tick always runs its scan.
    /// </summary>
    private TimeSpan _lastTick;

    public StealthEffects(Data.GameData data, CombatService combat, BuffService buffs,
        CharacterService character, SceneService scenes, SkillService skills, Maps.World world,
        SessionRegistry sessions, GameLoop loop)
    {
        _data = data;
        _combat = combat;
        _buffs = buffs;
        _skills = skills;
        _world = world;
        _sessions = sessions;
        _loop = loop;

        character.DynamicProperties.Add(Properties);
        buffs.Changed.Add(PublishAsync);
        scenes.AddOwnedAfterLoaded(PublishAsync);
        skills.Learned.Add(PublishAsync);
        character.JobChanged.Add(PublishAsync);

        // A landed BackSlide grants Disguise's camouflage buff.
        combat.CastLanded.Add(BackSlideCamouflageAsync);

        // Damage dealt or taken counts against breakable stealth.
        combat.DealtAsync.Add((s, _, _, damage) => damage > 0 ? DealtAsync(s) : Task.CompletedTask);
        combat.TakenAsync.Add((_, s, damage) => damage > 0 ? TakenAsync(s) : Task.CompletedTask);
        // In PvP the target's hit is counted before the source's dealt-damage reveal.
        combat.PvpDealtAsync.Add(async (source, target, damage, _) =>
        {
            if (damage <= 0)
                return;
            await TakenAsync(target);
            await DealtAsync(source);
        });
    }

    /// <summary>
    /// Recomputed from current state each time rather than per-buff flags, so
    /// overlapping buffs can't fall out of step.
    /// </summary>
    private (long Stealth, long Show) Visibility(GameSession s) =>
        (_combat.Stealthed(s) ? ShowStealth1 : 0L, _combat.DetectionRadiusCm(s));

    private IEnumerable<(int Field, long Value)> Properties(GameSession s)
    {
        var (stealth, radius) = Visibility(s);
        yield return (StealthAttr, stealth);
        yield return (ShowStealthAttr, radius);
    }

    /// <summary>
    /// AOI AttrChange carrying the visibility fields under the player's id, to the
    /// player and everyone in their view.
    /// </summary>
    private async Task PublishAsync(GameSession s)
    {
        if (s.Role is null)
            return;
        var now = Visibility(s);
        // Sent starts at (0, 0), so a player who is not stealthed and has a zero radius gets no
        // first broadcast.
        var state = _states.GetOrCreateValue(s);
        if (state.Sent == now)
            return;
        state.Sent = now;

        var change = new Romsg.AOIAttrChange
        {
            EntityUuid = (ulong)s.Role.Id,
            Property =
            {
                new Romsg.AoIProperty { Idx = StealthAttr, Data = now.Stealth, BaseData = now.Stealth },
                new Romsg.AoIProperty { Idx = ShowStealthAttr, Data = now.Show, BaseData = now.Show },
            },
        };
        await s.SendGameAsync(AoiAttrChange, change);
        // The player was already sent the change above, so they are skipped among their viewers.
        foreach (var viewer in _world.Viewers(s).Where(v => v != s))
            await viewer.SendGameAsync(AoiAttrChange, change);
    }

    private List<(ActiveBuff Buff, BuffConfig Config)> Breakable(GameSession s)
    {
        var now = MonsterService.NowMs;
        // LogicData layout used below: [0] buff group removed on reveal, [1] equal to 1 breaks on
        // dealing damage, [2] hits taken before breaking, [3] optional reveal skill. Only live
        // buffs with at least three entries that are stealth buffs or in the HidingSpeedGroup
        // qualify.
        return s.Buffs
            .Where(b => b.ExpireMs > now)
            .Select(b => (Buff: b, Config: BuffConfig.Get(_data, b.ConfigId)))
            .Where(x => x.Config is { LogicData.Length: >= 3 }
                && (CombatService.StealthBuff(x.Config.Value) || x.Config.Value.BuffId == HidingSpeedGroup))
            .Select(x => (x.Buff, x.Config!.Value))
            .ToList();
    }

    private async Task DealtAsync(GameSession s)
    {
        foreach (var (buff, row) in Breakable(s).Where(x => x.Config.LogicData[1] == 1))
            await RevealAsync(s, buff, row);
    }

    private async Task TakenAsync(GameSession s)
    {
        // Counts are keyed by buff guid, so two copies of one config break independently.
        var hits = _states.GetOrCreateValue(s).Hits;
        var breakable = Breakable(s);

        // Whatever left the tracked set also loses its hit count.
        foreach (var guid in hits.Keys.Where(guid => breakable.All(x => x.Buff.Guid != guid)).ToArray())
            hits.Remove(guid);

        foreach (var (buff, row) in breakable)
        {
            // A count of zero or less means taking damage never breaks this buff.
            if (row.LogicData[2] <= 0)
                continue;
            // With LogicData[2] = 3, the first two hits store 1 and 2; the third makes used 3 and
            // reveals, and RevealAsync drops the count.
            var used = hits.GetValueOrDefault(buff.Guid) + 1;
            if (used >= row.LogicData[2])
                await RevealAsync(s, buff, row);
            else
                hits[buff.Guid] = used;
        }
    }

    private async Task RevealAsync(GameSession s, ActiveBuff buff, BuffConfig row)
    {
        // The count is cleared before the presence check, so it cannot linger even when the buff
        // is already gone.
        _states.GetOrCreateValue(s).Hits.Remove(buff.Guid);

        // Already gone: nothing to reveal.
        if (!s.Buffs.Any(b => b.Guid == buff.Guid))
            return;

        await _buffs.RemoveAsync(s, buff);
        // Revealing also strips every buff in the group named by LogicData[0].
        await RemoveGroupAsync(s, row.LogicData[0]);

        if (row.LogicData is [_, _, _, var reveal, ..]
            && SkillConfig.Get(_data, reveal) is { } revealRow)
        {
            // The skill's first Range entry is divided by 100 (500 gives 5), and at least one
            // target is taken even when TargetMax is 0.
            var targets = _combat.MonstersNear(s, s.Position, revealRow.Range.FirstOrDefault() / 100f)
                .Take((int)Math.Max(1, revealRow.TargetMax)).ToList();
            await _combat.CastExtraAsync(s, revealRow.Row, targets);
        }
    }

    /// <summary>
    /// Removes every buff of the player whose config belongs to the given group.
    /// </summary>
    private async Task RemoveGroupAsync(GameSession s, long group)
    {
        // The list is snapshotted before removing, so each removal doesn't disturb the
        // enumeration.
        foreach (var buff in s.Buffs.Where(b =>
            BuffConfig.Get(_data, b.ConfigId) is { } row && row.BuffId == group).ToArray())
            await _buffs.RemoveAsync(s, buff);
    }

    /// <summary>
    /// After BackSlide lands, applies the first buff of the learned Disguise level for
    /// the duration given in its description data.
    /// </summary>
    private async Task BackSlideCamouflageAsync(GameSession s, JsonElement row)
    {
        // Runs for every landed cast; only BackSlide by a player with a role and progress
        // continues.
        if (new SkillConfig(row).SkillId != BackSlide || s.Role is null || s.Progress is not { } p)
            return;
        // The Disguise level selects its real skill row through RealId; an unlearned skill (level
        // 0) grants nothing.
        var level = _skills.Level(p, Disguise);
        if (level <= 0 || SkillConfig.Get(_data, _skills.RealId(Disguise, level)) is not { } disguise)
            return;
        // The buff id is the first value of Buff1's first entry, and DescData[3] holds seconds,
        // parsed with the invariant culture: "2.5" becomes 2500 ms. The player is recorded as the
        // caster.
        if (disguise.Buff1 is not [[var id, ..], ..]
            || !double.TryParse(disguise.DescData.ElementAtOrDefault(3), NumberStyles.Float,
                NumberFormatInfo.InvariantInfo, out var seconds))
            return;
        await _buffs.AddAsync(s, (int)id, (int)(seconds * 1000), s.Role.Id);
    }

    /// <summary>
    /// Periodic Ruwach detector; only stealthed hostile players are looked for.
    /// </summary>
    public void Tick(GameTime time)
    {
        // Throttles the scan to at most once per 200 ms of game time.
        if (time.Now - _lastTick < TimeSpan.FromMilliseconds(200))
            return;
        _lastTick = time.Now;
        var now = MonsterService.NowMs;

        foreach (var s in _sessions.All())
        {
            if (s.Role is null || s.Dead || s.SceneLoading)
                continue;

            // The first live detector buff of the Ruwach group names its hit skill.
            var ruwach = s.Buffs.FirstOrDefault(b => b.ExpireMs > now && b.ConfigId / 100 == RuwachGroup);
            // Skips unless the detector's config has a first LogicData entry naming an existing
            // hit skill and a target is in range right now.
            if (ruwach is not { } armed
                || BuffConfig.Get(_data, armed.ConfigId) is not { LogicData: [var source, ..] } detector
                || SkillConfig.Get(_data, source) is not { } hit
                || RuwachTarget(s, hit) is null)
                continue;

            // The removal work is posted to the loop, not awaited here, so RuwachAsync checks its
            // conditions again when it runs.
            _loop.PostLegacy(() => RuwachAsync(s, armed, hit), "ruwach");
        }
    }

    private GameSession? RuwachTarget(GameSession s, SkillConfig hit)
    {
        // Range is compared with the distance multiplied by 100, so a Range of 800 reaches a
        // distance of 8.
        var range = hit.Range.FirstOrDefault();
        // Picks the nearest hostile, living, stealthed player, breaking distance ties by the lower
        // role id so the choice is stable.
        return _world.PlayersIn(s.WorldScene)
            .Where(p => p != s && !p.Dead && p.Role is not null && _combat.Hostile(s, p)
                && _combat.Stealthed(p) && MonsterService.Distance(
                    s.Position.X, s.Position.Z, p.Position.X, p.Position.Z) * 100 <= range)
            .OrderBy(p => MonsterService.Distance(s.Position.X, s.Position.Z, p.Position.X, p.Position.Z))
            .ThenBy(p => p.Role!.Id)
            .FirstOrDefault();
    }

    private async Task RuwachAsync(GameSession s, ActiveBuff ruwach, SkillConfig hit)
    {
        // Death, a vanished detector buff or a target who left range since the tick all cancel the
        // hit.
        if (s.Dead || !s.Buffs.Any(b => b.Guid == ruwach.Guid)
            || RuwachTarget(s, hit) is not { } target)
            return;
        // Buffs whose BuffCategory contains the hit skill's first LogicData value (0 when it has
        // none) are stripped.
        var category = hit.LogicData.FirstOrDefault();
        foreach (var buff in target.Buffs.Where(b => b.ExpireMs > MonsterService.NowMs).ToArray())
        {
            if (BuffConfig.Get(_data, buff.ConfigId) is not { } row
                || !row.BuffCategory.Contains(category) || !target.Buffs.Any(b => b.Guid == buff.Guid))
                continue;
            await _buffs.RemoveAsync(target, buff);
            if (row.LogicData is [var group, ..])
                await RemoveGroupAsync(target, group);
        }

        // The detector buff is used up before the hit skill is cast on the target.
        await _buffs.RemoveAsync(s, ruwach);
        await _combat.CastExtraOnPlayerAsync(s, hit, target);
    }

    private sealed class State
    {
        /// <summary>
        /// Last broadcast pair; PublishAsync sends only when the recomputed pair differs.
        /// </summary>
        public (long Stealth, long Show) Sent;

        /// <summary>guid → hits taken so far for visible buffs that count them.</summary>
        public readonly Dictionary<long, int> Hits = [];
    }
}
