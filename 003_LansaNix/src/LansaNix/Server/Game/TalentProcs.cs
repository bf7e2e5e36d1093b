/*
 * Applies the procs of season talents a player owns, by attaching handlers and hook delegates to
 * the combat, buff and character services when it is constructed. Those services call back into it
 * when a cast resolves, damage is dealt or taken, something is killed, a player dies or buffs
 * change. On a resolved cast, one fixed sequence of proc passes runs for each cast. Per-session
 * counters, charge windows and cooldowns live in ConditionalWeakTables keyed by GameSession, so
 * they do not keep a session alive. Static tables map talents to the buffs, attributes and skill
 * groups they affect.
 */
using System.Globalization;
using System.Text.Json;
using System.Runtime.CompilerServices;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Applies an owned season talent's procs.</summary>
public sealed partial class TalentProcs
{
    private const int SpiralPierce = 11213;
    private const int MagicCrasher = 12201;
    private const int HeavensDrive = 12109;
    private const int Disguise = 15112;
    private const int EnvenomedBlade = 15105;
    private const long VenomSting = 1523001;
    private const int EmberZoneNpc = 1200021;
    // Filled by the static constructor (TalentProcs.StaticTables.cs).
    private static readonly Dictionary<long, Charge> Charges;
    private const long DaggerThrow = 1522901;
    private const long SneakAttack = 1523801;
    private const long EmberZone = 1244301;
    private const int Pierce = 11120;
    private const int BowlingBash = 11104;
    private const int HolyCross = 11411;
    private const int GrandCross = 11412;
    private const int ShieldBoomerang = 11418;
    private const int GloriaDomini = 11501;
    private const int RapidSmiting = 11504;
    private const int TurnUndead = 14118;
    private const int MagnusExorcismus = 14109;
    private const int FireBolt = 12004;
    private const int LightningBolt = 12005;
    private const int ColdBolt = 12006;
    private const int FireBall = 12012;
    private const int EarthSpike = 12100;
    private const int JupitelThunder = 12102;
    private const int FrostNova = 12103;
    private const int MeteorStorm = 12106;
    private const int StormGust = 12108;
    private const int GravitationField = 12212;
    private const int ArrowAttack = 13000;
    private const int DoubleStrafe = 13003;
    private const int ArrowShower = 13004;
    private const int BlitzBeat = 13102;
    private const int AutoBlitzBeat = 13110;
    private const int FalconAssault = 13202;
    private const int SonicBlow = 15102;
    private const int VirusSpread = 15106;
    private const int Grimtooth = 15109;
    private const int SoulDestroyer = 15210;
    private const int MeteorAssault = 15229;
    private const int CartRevolution = 16006;
    private const int HammerFall = 16104;
    private const int HighSpeedCartRam = 16202;
    private const int Smite = 11409;
    private const int Basilica = 14206;
    private const long Neutral = 1, Fire = 4, Poison = 6, Stun = 901601;
    private const long AuraBlade = 11201, Parry = 11210, AutoGuard = 11403, Sacrifice = 11501, BattleChant = 11505,
        MysticalAmplification = 12201;
    private const long CastSpeed = 116, AmplifiedMatk = 1043;
    /// <summary>
    /// Maps a talent to the buff it modifies and (attribute, description index) pairs;
    /// BuffAttributes appends each attribute with the number parsed from the talent's description
    /// at that index, but only while the buff being computed matches.
    /// </summary>
    internal static readonly IReadOnlyDictionary<long, (long Buff, (long Attribute, int Index)[] Effects)> BuffBonuses =
        new Dictionary<long, (long Buff, (long Attribute, int Index)[] Effects)>
        {
            [11213] = (AuraBlade, [(3, 10)]),
            [11104] = (Parry, [(3, 11), (9, 4), (32, 5)]),
            [11120] = (Parry, [(3, 11), (9, 4), (32, 5)]),
            [11412] = (Parry, [(3, 11), (9, 4), (32, 5)]),
            [11418] = (Parry, [(3, 11), (9, 4), (32, 5)]),
            [11412] = (AutoGuard, [(3, 12), (9, 6), (32, 7)]),
            [11509] = (Sacrifice, [(29, 4), (30, 5)]),
            [11510] = (Sacrifice, [(29, 4), (30, 5)]),
            [11501] = (BattleChant, [(40, 7), (9, 1)]),
            [11504] = (BattleChant, [(40, 7), (9, 1)]),
            [12100] = (MysticalAmplification, [(3, 9), (116, 0), (1043, 1)]),
            [12102] = (MysticalAmplification, [(3, 9), (116, 0), (1043, 1)]),
            [12103] = (MysticalAmplification, [(3, 9), (116, 0), (1043, 1)]),
            [12106] = (MysticalAmplification, [(3, 9), (116, 0), (1043, 1)]),
            [12108] = (MysticalAmplification, [(3, 9), (116, 0), (1043, 1)]),
        };
    /// <summary>
    /// A session owning any talent key here gets its stats refreshed by OnBuffsChangedAsync on
    /// every buff change.
    /// </summary>
    internal static readonly IReadOnlyDictionary<long, long> WhileActive = new Dictionary<long, long>
    {
        [EmberZone] = HeavensDrive,
    };

    /// <summary>
    /// Keyed by a buff a skill tries to grant; the value names the talent the caster must own and
    /// who may receive it: null for anyone, true only the caster, false only others.
    /// </summary>
    private static readonly Dictionary<long, (long Buff, bool? Mine)> TalentBuffs = new()
    {
        [15210] = (15211, null),
        [12209] = (12210, true),
        [15106] = (15107, null),
        [11410] = (11411, true),
        [379_615] = (11411, false),
        [MagicCrasher] = (12001, null),
        [HeavensDrive] = (EmberZone, null),
        [SneakAttack] = (1600901, null),
    };
    private const long TwoHandedSword = 3, Mace = 8;
    private const int BuffAttrType = 2;
    private static readonly Dictionary<long, Rule> Rules;
    private readonly GameData _data;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly CharacterService _character;
    private readonly SessionRegistry _sessions;
    private readonly SkillService _skills;
    private readonly GameLoop _loop;
    private const int DoubleAttack = 15002;
    private const int KatarMastery = 15220;
    private const int DoubleAttackHit = 15115;
    private const int TripleSlashHit = 15236;
    private const long DeadlyPoison = 15211;
    private const long Dagger = 1;
    private const int BuffLogicType = 4;
    private const long TripleSlash = 1523901;
    private static readonly Rule BlitzBeatArea;
    private const long WolfMount = 1500400;
    private const long FalconPendantType = 1;
    private const int LordOfVermilion = 12107;
    private const int NapalmVulcan = 12210;
    private const int SoulDrain = 12209;
    private const int Heal = 14007;
    private const int Sanctuary = 14115;
    private const long Immobilize = 902401;
    private const long AttrMatk = 1043;
    private static readonly Dictionary<long, (int, bool)> PerEnemyHit;
    private const long ResilientSpirit = 1154101;
    private const long SoulReaper = 1247201;
    private const long GravityTrapTalent = 1248301;
    private const long SacredDivineLight = 1421501;
    private const long HolyHealingLight = 1423801;
    private const long PurifyingLightOrbit = 1422101;
    private const long RadiantSanctuary = 1423901;
    private static readonly int[] JointBreaks;
    private const int EnchantPoisonGroup = 15120;
    private const int FearBreezeGroup = 13301;
    private const int MeltDownGroup = 16203;
    private const int ChargeUpGroup = 11604;
    private const int WargAutoGroup = 13317;
    private const long MeteoriteRow = 1235001;
    private const long FearBreezeRows = 13304;
    private const long WargStrike = 13312;
    private const long WargBite = 13325;
    private const int WargKingGroup = 13326;
    private const int WargFollowers = 4;
    private const int SwiftWarg = 13326;
    private const long WargHuntMelee = 13329;
    private const long WargHuntRanged = 13330;
    private const long FireElement = 4;
    private const long UndeadElement = 10;
    private const long BowWeapon = 11;
    private const long WeaponCondition = 2001;
    private const long CrescentWheel = 16308;
    private const long AxeTornado = 16304;
    private const long WargAutoKey = -13317;
    private const long ArrowBarrageKey = -13004;
    private const int WargAutoEveryMs = 2500;
    private static readonly Dictionary<long, int[]> CastResets;
    /// <summary>
    /// Per-session charge counters and windows, created on first use by GetOrCreateValue.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, ChargeState> _charges = [];
    /// <summary>
    /// Per-session map from buff id to the NowMs time before which Ready refuses that proc.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, Dictionary<long, long>> _readyAt = [];
    private readonly Dictionary<long, SkillConfig?> _procRows = [];
    private readonly Dictionary<(long Skill, long Level), JsonElement> _describedHits = [];
    /// <summary>
    /// Random source returning a value in [0, bound); it can be reassigned, and by default it draws
    /// from Random.Shared.
    /// </summary>
    internal Func<int, int> Roll { get; set; } = bound => Random.Shared.Next(bound);
    private readonly ConditionalWeakTable<GameSession, Reaper> _reapers = [];

    /// <summary>
    /// SourceAttributes, SkillBuffAllowed and TargetCountRow are plain assignments, so they replace
    /// whatever hook was set before; the Add calls append to handler lists shared with other
    /// subscribers.
    /// </summary>
    public TalentProcs(GameData data, CombatService combat, BuffService buffs, CharacterService character,
        SessionRegistry sessions, SkillService skills, GameLoop loop)
    {
        _data = data;
        _combat = combat;
        _buffs = buffs;
        _character = character;
        _sessions = sessions;
        _skills = skills;
        _loop = loop;
        buffs.SourceAttributes = BuffAttributes;
        combat.SkillBuffAllowed = SkillBuffAllowed;
        combat.CastResolved.Add(OnCastResolvedAsync);
        combat.DealtAsync.Add(RowProcsOnDealtAsync);
        buffs.Changed.Add(OnBuffsChangedAsync);
        combat.TargetCountRow = TargetCountRow;
        combat.TakenAsync.Add(OnTakenAsync);
        combat.Killed.Add(OnKilledAsync);
        combat.PlayerDied.Add(OnDiedAsync);
        combat.PlayerKilled.Add(OnPlayerKilledAsync);
        character.ExtraAttributes.Add(SoulReaperAttributes);
    }

    private IReadOnlyList<(long Attribute, double Value)> BuffAttributes(long sourceId, JsonElement row,
        IReadOnlyList<(long Attribute, double Value)> pairs)
    {
        // Linear scan of all sessions to find the player whose role id is the buff source; an
        // offline source leaves the pairs untouched.
        GameSession? source = null;
        foreach (GameSession candidate in _sessions.All())
            if (candidate.Role?.Id == sourceId) { source = candidate; break; }
        if (source == null || source.TalentBuffAttributes.Count == 0 && source.TalentProcBuffs.Count == 0)
            return pairs;
        // Every comparison below is against the family BuffId of the row being computed, not its
        // row Id.
        long modifiedBuff = new BuffConfig(row).BuffId;
        List<(long Attribute, double Value)>? result = null;
        foreach ((long talent, string[] description) in source.TalentProcBuffs)
        {
            if (!BuffBonuses.TryGetValue(talent, out var bonus) || bonus.Buff != modifiedBuff) continue;
            // The input list is copied only once something actually changes, so unaffected buffs
            // return the caller's list itself.
            result ??= [.. pairs];
            foreach ((long attribute, int index) in bonus.Effects)
                result.Add((attribute, Value(description, index)));
        }
        foreach (var buff in source.TalentBuffAttributes)
        {
            // Only non-category entries of attribute type 2 for this buff group apply, and only to
            // an index that exists in pairs; anything else is ignored.
            if (buff.ByCategory || buff.Group != modifiedBuff || buff.Type != BuffAttrType || buff.Index < 0 ||
                buff.Index >= pairs.Count)
                continue;
            result ??= [.. pairs];
            var (attribute, value) = result[buff.Index];
            // Operation 1 adds, 2 replaces and 5 scales by basis points, e.g. value 200 with
            // buff.Value 500 becomes 200 × 1.05 = 210; unknown operations keep the value.
            result[buff.Index] = (attribute, buff.Operation switch
            {
                1 => value + buff.Value,
                2 => buff.Value,
                5 => value * (1 + buff.Value / 10_000.0),
                _ => value
            });
        }
        return result ?? pairs;
    }

    /// <summary>
    /// Buffs not listed in TalentBuffs are always allowed; listed ones need the caster to own the
    /// talent.
    /// </summary>
    private static bool SkillBuffAllowed(GameSession caster, GameSession recipient, int buff)
    {
        if (!TalentBuffs.TryGetValue(buff, out var talent))
            return true;
        if (!caster.TalentProcBuffs.Any(t => t.SkillId == talent.Buff))
            return false;
        // Parsed as (caster == recipient) == Mine, so Mine false on a self-cast gives true ==
        // false and blocks the buff.
        return talent.Mine == null || caster == recipient == talent.Mine.Value;
    }

    private async Task OnBuffsChangedAsync(GameSession s)
    {
        if (s.Role == null || !s.TalentProcBuffs.Any(b => WhileActive.ContainsKey(b.SkillId)))
            return;
        // While the scene is loading the synchronous Refresh is used instead of the async stat
        // push.
        if (s.SceneLoading)
            _character.Refresh(s);
        else
            await _character.RefreshStatsAsync(s);
    }

    /// <summary>
    /// A missing index or an unparsable entry yields 0; invariant culture makes "1.5" parse the
    /// same under any locale.
    /// </summary>
    private static double Value(string[] description, int index)
        => index < description.Length &&
           double.TryParse(description[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
            ? value
            : 0;

    /// <summary>
    /// Returns false while the stored time is still ahead; on success it arms the next cooldown
    /// only when cooldownMs is positive. Example: now 1000, cooldown 3000 stores 4000, so a call at
    /// 3999 fails and one at 4000 passes.
    /// </summary>
    private bool Ready(GameSession s, long buff, long cooldownMs)
    {
        var readyAt = _readyAt.GetOrCreateValue(s);
        long now = MonsterService.NowMs;
        if (readyAt.GetValueOrDefault(buff) > now) return false;
        if (cooldownMs > 0) readyAt[buff] = now + cooldownMs;
        return true;
    }

    private async Task OnCastResolvedAsync(GameSession s, ActiveSkillCast action,
        IReadOnlyList<MonsterUnit> processed, SkillHitInfo hit)
    {
        // The first four passes run for any player; charges, heals, gravity trap and rule procs
        // only run when the session holds talent proc buffs.
        if (s.Role == null) return;
        var cast = new SkillConfig(action.Row);
        await PassiveProcsAsync(s, action, cast, processed, hit);
        await RowProcsAsync(s, action, cast, processed);
        await LoneEnemyHitAsync(s, cast, processed);
        await JointDestructionAsync(s, cast, processed);
        if (s.TalentProcBuffs.Count == 0) return;
        await ChargesAsync(s, action, cast, processed);
        await HealProcsAsync(s, action, cast, hit);
        GravityTrap(s, action, cast);
        await RuleProcsAsync(s, action, cast, processed);
    }

    private async Task ChargesAsync(GameSession s, ActiveSkillCast action, SkillConfig cast, IReadOnlyList<MonsterUnit> processed)
    {
        ChargeState state = _charges.GetOrCreateValue(s);
        int group = (int)cast.SkillId;
        long now = MonsterService.NowMs;
        // The requested target is preferred; otherwise the first processed monster is used, and
        // with nothing processed there is no target.
        MonsterUnit? target = processed.FirstOrDefault(m => m.Uid == action.Request.TargetId) ??
            (processed.Count > 0 ? processed[0] : null);
        foreach ((long buff, string[] description) in s.TalentProcBuffs)
        {
            if (Charges.TryGetValue(buff, out var charge)) await ChargeAsync(s, state, buff, charge, description, group);
            else if (buff == DaggerThrow && group == EnvenomedBlade && target != null)
            {
                // Counts Envenomed Blade casts up to description[0]; e.g. with 3, casts 1 and 2
                // are stored and the third resets to 0 and fires.
                int casts = state.Casts.GetValueOrDefault(buff) + 1;
                state.Casts[buff] = casts < Math.Max(1, (int)Value(description, 0)) ? casts : 0;
                if (casts >= Math.Max(1, (int)Value(description, 0)) && ProcRow(VenomSting) is { } venom)
                    for (int i = 0; i < Math.Max(1, (int)Value(description, 1)) && target.Hp > 0; i++)
                        await _combat.CastExtraAsync(s, venom.Row, [target]);
            }
            else if (buff == SneakAttack)
            {
                // Disguise opens a sneak window lasting the buff row's second logic value, and
                // continue skips the damage check for this cast.
                if (group == Disguise &&
                    BuffConfig.Get(_data, buff) is { } row && row.LogicData is { Length: >= 2 })
                {
                    state.SneakUntil = now + row.LogicData[1];
                    continue;
                }
                // The first damaging cast in the window consumes it and adds description[1] extra
                // hits sized by description[2] × 100 and description[3].
                if (state.SneakUntil > now && target != null && target.Hp > 0 && cast.DamageParam1.Any(v => v > 0) &&
                    SkillConfig.Get(_data, cast.Id) is { } bonus)
                {
                    state.SneakUntil = 0;
                    var hit = DescribedHit(bonus, buff, (long)(Value(description, 2) * 100), (long)Value(description, 3), 1);
                    for (int i = 0; i < Math.Max(1, (int)Value(description, 1)) && target.Hp > 0; i++)
                        await _combat.CastExtraAsync(s, hit, [target]);
                }
            }
            else if (buff == EmberZone)
            {
                // Heaven's Drive opens a window of description[0] seconds; a Meteor Storm inside
                // it closes the window and spawns the zone at the target position or, without one,
                // at the caster.
                if (group == HeavensDrive) state.EmberUntil = now + (long)(Value(description, 0) * 1000);
                else if (group == MeteorStorm && state.EmberUntil >= now &&
                    SkillConfig.Get(_data, cast.Id) is { } storm)
                {
                    state.EmberUntil = 0;
                    await _combat.CreateZoneAsync(s,
                        DescribedHit(storm, buff, (long)(Value(description, 4) * 100), (long)Value(description, 5),
                            4, (long)Value(description, 3)),
                        EmberZoneNpc, action.Request.TargetPos ?? s.Position,
                        (int)(Value(description, 2) * 1000), (int)(Value(description, 1) * 1000));
                }
            }
        }
    }

    /// <summary>Timed and counted grants, plus consumed caster state. The assigned buff row supplies its logic values.</summary>
    private async Task ChargeAsync(GameSession s, ChargeState state, long buff, Charge charge,
        string[] description, int group)
    {
        // The talent's buff row lists the granted buff id first and, for timed charges, the grant
        // duration second.
        BuffConfig? row = BuffConfig.Get(_data, buff);
        long[] logic = row?.LogicData ?? [];
        BuffConfig? granted = logic is [var id, ..] ? BuffConfig.Get(_data, id) : null;
        // A timed charge counts as blocked once the session no longer carries the granted buff's
        // group.
        bool blocked = charge.Timed && granted != null &&
            !SkillParameterRules.HasBuffGroup(s, _data, granted.Value.BuffId);
        if (state.Left.TryGetValue(buff, out int remaining))
        {
            // A live charge is spent only by a cast whose group it covers; it ends when blocked or
            // on its last use, and a used counted charge returns so the consuming cast is not also
            // counted toward the next grant.
            bool used = !blocked && Charged(charge, granted).Contains(group);
            if (used) remaining--;
            if (blocked || remaining <= 0) await EndChargeAsync(s, state, buff, granted);
            else state.Left[buff] = remaining;
            if (used && !charge.Timed) return;
        }
        // Only listed groups advance the counter; e.g. with Every pointing at the value 3, the
        // third counted cast arms the charge with Uses charges, default 1.
        if (Array.IndexOf(charge.Counted, group) < 0) return;
        int casts = state.Casts.GetValueOrDefault(buff) + 1;
        int every = charge.Every is int everyIndex ? Math.Max(1, (int)Value(description, everyIndex)) : 1;
        if (casts < every)
        {
            state.Casts[buff] = casts;
            return;
        }
        state.Casts[buff] = 0;
        state.Left[buff] = charge.Uses is int usesIndex ? Math.Max(1, (int)Value(description, usesIndex)) : 1;
        // Ratio charges become attribute 29 and 30 modifiers on each counted group (ratio × 100
        // and an optional flat value), and the session's modifier list is rebuilt from every
        // active charge.
        if (charge.Ratio is { } ratioIndex)
        {
            state.Bonuses[buff] = charge.Counted
                .SelectMany(counted => new SkillParameterRules.Modifier[]
                {
                    new(counted, 29, 1, (long)(Value(description, ratioIndex) * 100), 0),
                    new(counted, 30, 1, charge.Flat is int flatIndex ? (long)Value(description, flatIndex) : 0, 0)
                })
                .ToArray();
            s.TalentChargeModifiers = [.. state.Bonuses.Values.SelectMany(m => m)];
        }
        else if (granted != null)
            await _buffs.AddAsync(s, (int)granted.Value.Id, charge.Timed && logic.Length > 1 ? (int)logic[1] : 0, s.Role.Id);
    }

    /// <summary>
    /// Timed charges with a granted buff apply to the groups of that buff's scope-0 modifiers; all
    /// others apply to their counted groups.
    /// </summary>
    private int[] Charged(Charge charge, BuffConfig? granted)
        => charge.Timed && granted != null
            ? SkillParameterRules.BuffModifiers(_data, (int)granted.Value.Id).Where(m => m.Scope == 0).Select(m => m.Group).Distinct().ToArray()
            : charge.Counted;

    /// <summary>
    /// Ends a charge by dropping its remaining uses and either its modifiers or every active buff
    /// of the granted family.
    /// </summary>
    private async Task EndChargeAsync(GameSession s, ChargeState state, long buff, BuffConfig? granted)
    {
        state.Left.Remove(buff);
        if (state.Bonuses.Remove(buff))
            s.TalentChargeModifiers = [.. state.Bonuses.Values.SelectMany(m => m)];
        else if (granted is { } row)
            foreach (var active in s.Buffs.Where(b => BuffConfig.Get(_data, b.ConfigId)?.BuffId == row.BuffId).ToArray())
                await _buffs.RemoveAsync(s, active);
    }
}
