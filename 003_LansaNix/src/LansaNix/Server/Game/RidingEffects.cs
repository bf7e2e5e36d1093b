namespace LansaNix.Server.Game;

using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Romsg;

/// <summary>Keeps the buffs and attributes that the player's passives, job and gear grant to their current ride in step
/// with the ride, and casts the wolf's howl while the wolf is leased but not ridden.</summary>
public sealed class RidingEffects : IGameTicker
{
    /// <summary>
    /// Marks the special-effect arm that grants ride attributes; RideAttributes reads only the arms
    /// tagged with it.
    /// </summary>
    private const int RideAttribute = 17;
    // The ride's subtype selects which passive grant applies: a dragon's training or a wolf's fang.
    private const long DragonSubType = 6, WolfSubType = 4;
    private const int DragonTraining = 11307, DragonTrainingBuff = 11318, WolfsFang = 13311,
        WolfTaming = 13310;
    private const int WolfMount = 1500400;
    /// <summary>Duration of each ride grant; the sync adds it again once it has expired.</summary>
    private const int PermanentMs = 86_400_000;
    private const int HowlBuff = 1332501;
    private static readonly int[] RideSpeedPassives = { 11107, 11407, 11307 };

    private readonly GameData _data;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly MountService _mounts;
    private readonly HashSet<int> _ridingBuffs;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    // per-session, because each session keeps its own howl cadence.
    private readonly ConditionalWeakTable<GameSession, StrongBox<long>> _nextHowl = new();
    private TimeSpan _lastTick;

    public RidingEffects(GameData data, CombatService combat, BuffService buffs, MountService mounts,
        CharacterService character, SceneService scenes, SkillService skills, SessionRegistry sessions, GameLoop loop)
    {
        _sessions = sessions;
        _loop = loop;
        _data = data;
        _combat = combat;
        _buffs = buffs;
        _mounts = mounts;
        _ridingBuffs = AllRidingBuffs(data);
        character.ExtraAttributes.Add(RideAttributes);
        mounts.RideChanged.Add(SyncAsync);
        // The attack lock and the fly skills follow the ridden mount, so a ride change re-syncs both.
        mounts.RideChanged.Add(skills.AttackInputChangedAsync);
        mounts.RideChanged.Add(skills.SyncAsync);
        skills.MountFlyWheel = session =>
        {
            var flying = MountService.FlySkills(data, session);
            return flying is { } pair ? (new SkillWheelSlot { SkillConfigId = pair.Item1, Enable = true }, new SkillWheelSlot { SkillConfigId = pair.Item2, Enable = true }) : null;
        };
        // A gear change can lock or unlock weapon-gated skills without any learn, job or ride event of its own.
        character.WornGearChanged.Add(skills.AttackInputChangedAsync);
        scenes.AddOwnedAfterLoaded(SyncAsync);
        skills.Learned.Add(SyncAsync);
        character.JobChanged.Add(SyncAsync);
    }

    /// <summary>Every buff a ride can grant, so a sync can retire those the current ride no longer names.</summary>
    private static HashSet<int> AllRidingBuffs(GameData data)
    {
        var set = new HashSet<int>();
        foreach (var e in data.Table("CartRemouldTable").Values)
            set.UnionWith(new CartRemouldTable(e).BindBuff.Select(id => (int)id));
        foreach (var e in data.Table("MountsConfig").Values)
            set.UnionWith(new MountsConfig(e).BindBuff.Select(id => (int)id));
        for (int level = 1; level <= 10; level++)
        {
            if (BuffConfig.Get(data, 1131800L + level) is { } dragon) set.Add((int)dragon.Id);
            // For the wolf, the granted buff is the first LogicData entry, not the config's own
            // id.
            if (BuffConfig.Get(data, 1331100L + level) is { LogicData: [var buff, ..] } wolf) set.Add((int)buff);
        }
        return set;
    }

    private IEnumerable<(long AttributeId, double Value)> RideAttributes(GameSession s)
    {
        var (_, subType) = _mounts.Ridden(s);
        // Subtype 0 means nothing is ridden, so no ride attributes apply.
        if (subType is 0) yield break;
        foreach (int pid in RideSpeedPassives)
        {
            if (_combat.LearnedPassive(s, pid) is not { } passive) continue;
            foreach (long eid in passive.SpecialEffect)
                if (SpecialEffectConfig.Get(_data, eid) is { } effect)
                    foreach (long[] triple in effect.SpecialEffect)
                        // Only the arm authored for the ridden mount's subtype counts.
                        if (triple is [RideAttribute, var armSubType, var attrId, var value] && armSubType == subType)
                            yield return (attrId, value);
        }
    }

    /// <summary>
    /// Parses invariant-culture seconds into milliseconds, so "2.5" gives 2500; unparsable text
    /// gives 0.
    /// </summary>
    private static long Seconds(string value) =>
        double.TryParse(value, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out double seconds)
            ? (long)(seconds * 1000) : 0;

    private HashSet<int> Wanted(GameSession s)
    {
        var (effects, subType) = _mounts.Ridden(s);
        var set = effects.Select(id => (int)id).ToHashSet();
        // Every grant is tied to the ride being held, so the wanted set carries nothing once the ride is gone and the
        // sync below retires what was granted while it was.
        if (subType is DragonSubType && _combat.LearnedPassive(s, DragonTraining) is { Level: var dragon } &&
            BuffConfig.Get(_data, 1131800L + dragon) is { } dragonBuff)
            set.Add((int)dragonBuff.Id);
        if (subType is WolfSubType && _combat.LearnedPassive(s, WolfsFang) is { Level: var fang } &&
            BuffConfig.Get(_data, 1331100L + fang) is { LogicData: [var fangBuff, ..] })
            set.Add((int)fangBuff);
        return set;
    }

    private async Task SyncAsync(GameSession s)
    {
        // A dead or role-less session is left untouched, so its ride buffs are not removed or
        // granted.
        if (s.Role is not { } mine || s.Dead) return;
        var wanted = Wanted(s);
        long now = MonsterService.NowMs;

        // Riding buffs the current ride no longer grants are removed; missing or expired ones are added again.
        foreach (var buff in s.Buffs.Where(b => _ridingBuffs.Contains(b.ConfigId) && !wanted.Contains(b.ConfigId)).ToList())
            await _buffs.RemoveAsync(s, buff);

        // A wanted buff that is present and unexpired is not added again, so repeated syncs do not
        // stack it.
        foreach (int id in wanted)
            if (!s.Buffs.Any(b => b.ConfigId == id && b.ExpireMs > now))
                await _buffs.AddAsync(s, id, PermanentMs, mine.Id);
    }

    public void Tick(GameTime time)
    {
        // Runs at most once per second, however often the loop ticks.
        if (time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now;
        long now = MonsterService.NowMs;
        foreach (var s in _sessions.All())
        {
            if (s.Role is not { } mine || s.Dead || s.SceneLoading) continue;
            // The howl runs while the wolf is leased but not ridden.
            if (!CareerSpecialService.IsLeasedMount(s, WolfMount) || MountService.Rider(s) == WolfMount) continue;
            // DescData holds the howl timing: the second entry is the wait and the fourth the
            // duration, both in seconds.
            if (_combat.LearnedPassive(s, WolfTaming) is not { DescData: [_, var wait, _, var duration, ..] }) continue;
            var due = _nextHowl.GetOrCreateValue(s);
            // A new session's slot starts at 0, so its first howl fires on the first eligible
            // tick.
            if (now < due.Value) continue;
            // A slot missed by under a second keeps its cadence; a longer stall restarts from now instead of bursting.
            due.Value = (due.Value > 0 && now - due.Value < 1000 ? due.Value : now) + Seconds(wait);
            int length = (int)Seconds(duration);
            // The buff is posted onto the session's owned queue instead of being added from inside
            // the tick.
            _loop.PostOwned(s, () => _buffs.AddAsync(s, HowlBuff, length, mine.Id), "wolf howl");
        }
    }
}
