/*
 * Keeps timed, stacked, passive and shield buffs on players, in each session's Buffs list, and on
 * world units, in a uid-keyed dictionary held here. Incoming buffs first pass immunity,
 * control-charge and diminishing-return checks, then stack or replace an instance of the same
 * logic group. Each add or remove notifies the owner and its viewers, recomputes the control
 * status, forbidden and stagger bits, refreshes stats and runs change callbacks. Tick, driven by
 * the game loop, fires periodic effects, reconciles auras around carriers, prunes decay tracks,
 * posts expiry removals through the loop, recovers energy meters and times out immune-death
 * offers. The same class also runs damage absorption, energy meters, lethal-hit saves and buff
 * persistence across logout.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Game;
/// <summary>
/// Applies and tracks buffs, debuffs and skill effects on players and world units,
/// removing each buff on its expiry and notifying the owner and its viewers.
/// </summary>
public sealed class BuffService : IGameTicker
{
    // AOI property indices of the blind overlay.
    private const int DarkShowState = 2704, DarkRadius = 2705, DarkSelectRadius = 2710;
    /// <summary>Visual radius of the blind overlay.</summary>
    internal const int BlindRadiusCm = 500;
    // Buff category shared by control debuffs.
    private const int ControlBuffTag = 37,
        // _iType 2 marks a negative buff.
        NegativeBuffType = 2,
        ControlChargeGroup = 9101,
        DisplacementImmunityCategory = 19,
        ControlImmunityCategory = 20,
        DebuffImmunityCategory = 21,
        AllNegativeImmunityCategory = 22,
        // Every slowed state has the same slow category value.
        SlowCategory = 33,
        BerserkGroup = 11214, EddgaGroup = 20523,
        StunCategory = 13,
        // Moonlight Flower ignores slows; Orc Hero ignores stuns.
        MoonlightFlowerGroup = 20525,
        OrcHeroGroup = 20527,
        PraefatioGroup = 14302;
    /// <summary>
    /// Base id for the Praefatio charge lookup. SpendImmunityChargeAsync adds the held buff's level
    /// (ConfigId % 100, at least 1) to it, so a held buff 1430203 reads skill 1430203.
    /// </summary>
    private const long PraefatioSkill = 1430200;
    /// <summary>Client message ids.</summary>
    public const uint BuffUpdate = 31104, BuffRemove = 31105,
        WidgetUpdate = 31130, WidgetRemove = 31131, WorldTreeRevive = 31331,
        ClientRemoveBuff = 31332, BuffEffectCd = 31333, EnergyNotify = 31334;
    /// <summary>
    /// Message id of the AOI attribute change. It carries buff add and remove rows, the control
    /// masks, the blind overlay properties and shield property 2003.
    /// </summary>
    private const uint AoiAttrChange = 31048;
    /// <summary>
    /// Dependencies are set once in the constructor. The constructor also installs callbacks into
    /// _character and _world that lead back here.
    /// </summary>
    private readonly GameData _data;
    private readonly World _world;
    private readonly SessionRegistry _sessions;
    private readonly CharacterService _character;
    private readonly GameLoop _loop;
    private readonly ILogger<BuffService> _log;
    /// <summary>
    /// Every new buff draws the next value from this counter, so the first guid issued is 900001.
    /// Player and unit buffs share the sequence. Shield absorption sorts by guid, so a lower guid
    /// counts as an older shield. A buff that replaces one of the same config keeps the old guid
    /// instead.
    /// </summary>
    private long _guids = 900000;
    /// <summary>
    /// Remaining Praefatio charges, keyed by the charge buff's guid. An entry exists only after the
    /// first spend; before that the count comes from the skill's description data.
    /// </summary>
    private readonly Dictionary<ulong, int> _immunityCharges = [];
    /// <summary>
    /// Buff lists of world units, keyed by uid. UnitBuffList creates a list on demand. ForgetUnit
    /// drops the key when the list empties, when the unit leaves the world, or when Tick empties
    /// the list.
    /// </summary>
    private readonly Dictionary<long, List<ActiveBuff>> _unitBuffs = [];
    /// <summary>
    /// The WorldUnit object behind each _unitBuffs key. Tick needs it to send removal notices for
    /// expired unit buffs. Without it, Tick only drops the expired entries from the list.
    /// </summary>
    private readonly Dictionary<long, WorldUnit> _unitOwners = [];
    /// <summary>
    /// Maps a buff guid to the time its expiry removal was posted. ExpireOnce reads it so the
    /// per-tick scan does not post the same removal again while one is still pending.
    /// </summary>
    private readonly Dictionary<long, long> _expiring = [];
    /// <summary>
    /// If a posted removal has not cleared its _expiring entry within 10 s, the next tick posts it
    /// again.
    /// </summary>
    private const long ExpiryRetryMs = 10000;
    /// <summary>
    /// Logic buff groups, matching a BuffConfig row's _iBuffID. Some checks read a buff's group
    /// from its row, others as ConfigId / 100. The second form matches only when the config id is
    /// the group followed by two digits, e.g. 902501 gives 9025, BlindGroup.
    /// </summary>
    internal const int StunGroup = 9016, KnockBackGroup = 9017, KnockUpGroup = 9018,
        FreezeGroup = 9020, PetrifyGroup = 9021, SleepGroup = 9022, SilenceGroup = 9023,
        RootGroup = 9024, BlindGroup = 9025, SuperArmorGroup = 9031,
        ControlImmunityGroup = 9032, DebuffImmunityGroup = 9033;
    /// <summary>
    /// One hour in milliseconds, the same span that AddUntilSpentAsync gives until-spent buffs.
    /// </summary>
    internal const int UntilSpentBoundMs = 3600000;
    /// <summary>
    /// Awaited one by one, in order, after a player's buff set or energy meters change.
    /// </summary>
    public List<Func<GameSession, Task>> Changed { get; } = [];
    /// <summary>
    /// Awaited one by one after a unit buff that changes attributes or control state is added or
    /// removed, including permanent buffs.
    /// </summary>
    public List<Func<WorldUnit, Task>> UnitChanged { get; } = [];
    /// <summary>
    /// Diminishing-return tracks keyed by target uid and decay rule id. ApplyDecay creates a track
    /// when a buff first lands, and SweepDecay removes idle ones.
    /// </summary>
    private readonly Dictionary<(long Uid, int Id), BuffRuleTables.DecayTrack> _decay = [];
    /// <summary>
    /// One entry per aura carrier and granting buff guid. TickHalos scans the list and TrackHalo
    /// adds to it.
    /// </summary>
    private readonly List<HaloInstance> _halos = [];
    /// <summary>
    /// These scratch lists are refilled and cleared by CollectHaloTargets on each scan, so their
    /// contents only mean something during that call.
    /// </summary>
    private readonly List<GameSession> _haloPlayers = [];
    private readonly List<WorldUnit> _haloUnits = [];
    private readonly List<(float Distance, object Target)> _haloCandidates = [];
    /// <summary>
    /// Periodic effects scanned by TickPeriodic. _periodicByGuid indexes the same objects so a
    /// refreshed buff updates its existing effect instead of adding a second one.
    /// </summary>
    private readonly List<PeriodicEffect> _periodic = [];
    private readonly Dictionary<long, PeriodicEffect> _periodicByGuid = [];
    /// <summary>
    /// Earliest time SweepDecay will scan _decay again.
    /// </summary>
    private long _nextDecaySweepMs;
    /// <summary>
    /// Built from _data on first use through Rules and kept afterwards.
    /// </summary>
    private BuffRuleTables? _rules;
    /// <summary>
    /// Distinct mount ids named by any EnergyConfig row, cached on first use by EnergyMounts.
    /// </summary>
    private long[]? _energyMounts;
    /// <summary>Furious Storm buff and the spear/shield energy meters.</summary>
    internal const int FuriousStorm = 1132401;
    /// <summary>
    /// Energy meter ids, which are EnergyConfig _iID values. StartFuriousStormAsync and
    /// AddShieldStanceAsync also look up rows 140003 and 141002 by literal; these equal
    /// EnhanceSpearCharges and ShieldStance.
    /// </summary>
    private const int RainSpearCharges = 140002, EnhanceSpearCharges = 140003,
        PrecisionCounter = 140001, ShieldStance = 141002,
        // A full Shield Stance meter grants this three-charge Ultra Bash buff.
        UltraBashBuff = 1163101, UltraBashCharges = 3, UltraBashMs = 3600_000;
    // Scheherazade's aura group stacks slows; five stacks become a one-second Stun.
    private const int KingsGraceAuraGroup = 11620, KingsGraceSlowGroup = 11621,
        KingsGraceStacks = 5, Stun = 901601, KingsGraceStunMs = 1000;
    /// <summary>
    /// Lex Aeterna buffs of this group break on damage together with freeze, petrify and sleep; see
    /// BreaksOnDamage.
    /// </summary>
    private const int LexAeternaGroup = 14102;
    /// <summary>
    /// Message ids for the immune-death offer notice and for the response to the player's confirm
    /// request.
    /// </summary>
    public const uint ImmuneDeathNotify = 31134, ImmuneDeathConfirm = 31135;
    /// <summary>
    /// Buff category that, on a revive row, grants ReviveReduction for the number of seconds in the
    /// row's fourth DescData entry.
    /// </summary>
    private const long ReducesAfterRevive = 5006;
    private const int ReviveReduction = 2090401;

    /// <summary>A player is blinded while a guardian-owned blind buff is live.</summary>
    internal bool Blinded(GameSession player)
        => player.Buffs.Any(b => b.IsGuardianOwned && b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row
            && GameData.Int(row, "_iBuffID") == BlindGroup);

    /// <summary>
    /// A blinded player sees only positions within 5 units on the X/Z plane. Height is ignored.
    /// </summary>
    internal bool CanSeePosition(GameSession player, Vec3 position)
        => !Blinded(player) || MonsterService.Distance(player.Position.X, player.Position.Z, position.X, position.Z) <= 5f;

    /// <summary>
    /// Units use a different test from players. Any live buff whose ConfigId / 100 is BlindGroup
    /// counts, whether guardian-owned or not, and a unit with no buff list sees everything.
    /// </summary>
    internal bool CanSeePosition(WorldUnit unit, Vec3 position)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
            && buffs.Any(b => b.ExpireMs > MonsterService.NowMs && b.ConfigId / 100 == BlindGroup)
                ? MonsterService.Distance(unit.X, unit.Z, position.X, position.Z) <= 5f
                : true;

    /// <summary>
    /// Registered as a dynamic property source in the constructor, so these three AOI indices go
    /// out whenever the character's properties are collected.
    /// </summary>
    private IEnumerable<(int Idx, long Data)> BlindProperties(GameSession player)
    {
        // 1 shows the overlay, 0 hides it. The value is recomputed from the live buffs on each
        // collection, while both radii stay at BlindRadiusCm.
        yield return (DarkShowState, Blinded(player) ? 1 : 0);
        yield return (DarkRadius, BlindRadiusCm);
        yield return (DarkSelectRadius, BlindRadiusCm);
    }

    /// <summary>
    /// Called when a guardian-owned BlindGroup buff is added or removed, so the owner and viewers
    /// get the overlay state straight away. A player without a role gets nothing.
    /// </summary>
    private Task PublishBlindAsync(GameSession player) => player.Role is null ? Task.CompletedTask
        : ToPlayerAndViewersAsync(player, AoiAttrChange, new AOIAttrChange
        {
            EntityUuid = (ulong)player.Role.Id,
            Property = { BlindProperties(player).Select(p => new AoIProperty { Idx = (int)p.Idx, Data = p.Data }) },
        });

    /// <summary>
    /// Spends one charge of the live Praefatio buff after it has blocked a negative buff. The
    /// starting count is the third DescData entry of the matching skill, or 1 if that entry is
    /// missing or cannot be parsed.
    /// </summary>
    private async Task SpendImmunityChargeAsync(GameSession player)
    {
        var charge = player.Buffs.FirstOrDefault(b => b.ExpireMs > MonsterService.NowMs
            && b.ConfigId / 100 == PraefatioGroup);
        if (charge is null) return;
        // Example: a starting count of 3 stores 2, then 1, and the third spend removes the stored
        // entry and the buff itself.
        int remaining = _immunityCharges.TryGetValue((ulong)charge.Guid, out var counted) ? counted
            : SkillConfig.Get(_data, PraefatioSkill + Math.Max(1, charge.ConfigId % 100)) is { DescData: [_, _, var amount, ..] }
                && int.TryParse(amount, out var rawAmount) ? rawAmount : 1;
        // Prefix decrement, so a buff with a count of 1 goes on its first spend.
        if (--remaining > 0) { _immunityCharges[(ulong)charge.Guid] = remaining; return; }
        _immunityCharges.Remove((ulong)charge.Guid);
        await RemoveAsync(player, charge);
    }

    /// <summary>
    /// Runs before a player buff is built. It returns true when the buff must be dropped: either a
    /// held immunity blocks it, spending a Praefatio charge, or the buff is a negative control and
    /// a guardian control-charge buff absorbs it by losing one pile. guardianOwned is not read
    /// here.
    /// </summary>
    private async Task<bool> RejectIncomingAsync(GameSession player, JsonElement incoming, bool guardianOwned, long sourceId)
    {
        if (ImmuneTo(player.Buffs, incoming))
        {
            await SpendImmunityChargeAsync(player);
            return true;
        }
        // Only negative buffs that carry the control category can use up a control charge.
        if (GameData.Int(incoming, "_iType") != NegativeBuffType ||
            !GuardianPetRules.Numbers(incoming, "_kBuffCategory").Contains(ControlBuffTag)) return false;
        var charge = player.Buffs.FirstOrDefault(b => b.IsGuardianOwned && b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row
            && GameData.Int(row, "_iBuffID") == ControlChargeGroup);
        // No pile is spent when the control comes from the player itself, or when a decay rule
        // would refuse it. In both cases the buff goes on to AddCoreAsync's own decay step.
        if (charge is null || (sourceId != player.Role.Id
            && DecayRefuses(player.Role.Id, player.SceneEntry, (int)GameData.Int(incoming, "_iID"))))
            return false;
        // With one pile left the charge buff goes. Otherwise AddCoreAsync re-adds the same config
        // with one pile fewer, at its remaining time (at least 1 ms), as guardian-owned. Because
        // the config is the same, the buff is replaced in place and keeps its guid.
        if (charge.PileCount <= 1) await RemoveAsync(player, charge);
        else await AddCoreAsync(player, charge.ConfigId, (int)Math.Clamp(charge.ExpireMs - MonsterService.NowMs, 1, int.MaxValue),
            charge.SourceId, charge.PileCount - 1, 0, true, false, 0, 1, false, false);
        return true;
    }

    /// <summary>Whether a held immunity buff blocks an incoming negative buff.</summary>
    private bool ImmuneTo(IEnumerable<ActiveBuff> active, JsonElement incoming)
    {
        // Only _iType 2 buffs, which are negative, can be blocked.
        if (GameData.Int(incoming, "_iType") != NegativeBuffType) return false;
        long now = MonsterService.NowMs;
        // A live shield flagged ShieldDebuffImmunity blocks every negative buff as long as any
        // shield amount remains.
        if (active.Any(b => b.ExpireMs > now && b.ShieldDebuffImmunity && b.ShieldRemaining > 0)) return true;
        var categories = GuardianPetRules.Numbers(incoming, "_kBuffCategory");
        bool control = categories.Contains(ControlBuffTag);
        long logicBuff = GameData.Int(incoming, "_iBuffID");
        // Displacement is detected by logic group, knockback or knock-up, not by category.
        bool displacement = logicBuff is KnockBackGroup or KnockUpGroup;
        bool slow = categories.Contains(SlowCategory);
        bool stun = categories.Contains(StunCategory);
        // Each held buff is read through its BuffConfig row. Control-charge rows are skipped
        // because RejectIncomingAsync spends them separately. Debuff and all-negative immunity
        // block any negative buff, while the other categories block only their kind. Three boss
        // groups block by ConfigId / 100: Eddga blocks displacement, Berserk and Moonlight Flower
        // block slows, and Orc Hero blocks stuns.
        return active.Any(b => b.ExpireMs > now
            && _data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") != ControlChargeGroup
            && GuardianPetRules.Numbers(row, "_kBuffCategory") is var held
            && (held.Contains(DebuffImmunityCategory) || held.Contains(AllNegativeImmunityCategory)
                || control && held.Contains(ControlImmunityCategory)
                || displacement && (held.Contains(DisplacementImmunityCategory) || b.ConfigId / 100 == EddgaGroup)
                || slow && b.ConfigId / 100 is BerserkGroup or MoonlightFlowerGroup
                || stun && b.ConfigId / 100 == OrcHeroGroup));
    }

    /// <summary>
    /// Eddga's group, or a displacement, control or all-negative immunity
    /// category, resists knockback and lift.
    /// </summary>
    private bool HoldsDisplacementImmunity(IEnumerable<ActiveBuff> active)
        => active.Any(b => b.ExpireMs > MonsterService.NowMs
            && (b.ConfigId / 100 == EddgaGroup
                || BuffConfig.Get(_data, b.ConfigId) is { } row
                    && row.BuffCategory.Any(c => c is DisplacementImmunityCategory or ControlImmunityCategory or AllNegativeImmunityCategory)));

    /// <summary>
    /// Same test AddCoreAsync's immunity uses for displacement, exposed so movement code can skip
    /// knockback and lift on the player.
    /// </summary>
    internal bool ResistsDisplacement(GameSession player)
        => HoldsDisplacementImmunity(player.Buffs);

    /// <summary>
    /// A unit without a buff list resists nothing.
    /// </summary>
    internal bool ResistsDisplacement(WorldUnit unit)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs) && HoldsDisplacementImmunity(buffs);

    /// <summary>
    /// Units only. A held control-immunity category, outside the control-charge group, resists
    /// negative control buffs. AddSupportAsync checks this before ImmuneTo so the ControlResisted
    /// callbacks can fire. No charge is spent.
    /// </summary>
    private bool UnitResistsControl(IEnumerable<ActiveBuff> active, JsonElement incoming)
    {
        // Wraps the incoming row so its type and categories are read through BuffConfig, not raw
        // JSON.
        BuffConfig row = new(incoming);
        if (row.Type != NegativeBuffType || !row.BuffCategory.Contains(ControlBuffTag)) return false;
        long now = MonsterService.NowMs;
        return active.Any(b => b.ExpireMs > now
            && BuffConfig.Get(_data, b.ConfigId) is { } heldRow
            && heldRow.BuffId != ControlChargeGroup
            && heldRow.BuffCategory.Contains(ControlImmunityCategory));
    }

    /// <summary>
    /// Removes dispellable negative control buffs, or every dispellable debuff
    /// when <paramref name="allDebuffs"/> is set.
    /// </summary>
    internal async Task DispelControlsAsync(GameSession player, bool allDebuffs = false)
    {
        // Snapshots with ToArray because RemoveAsync changes player.Buffs. Only rows with a
        // non-zero _iDisperse qualify, and passive buffs are skipped.
        foreach (var buff in player.Buffs.Where(b => !b.IsPassive
            && _data.Row("BuffConfig", b.ConfigId) is { } row
            && GameData.Int(row, "_iType") == NegativeBuffType && GameData.Int(row, "_iDisperse") != 0
            && (allDebuffs || GuardianPetRules.Numbers(row, "_kBuffCategory").Contains(ControlBuffTag))).ToArray())
            await RemoveAsync(player, buff);
    }

    /// <summary>
    /// A unit is forbidden an ordinal when the SpecialStatusConfig row of any live buff's state
    /// ordinal lists that ordinal in _kForbidden.
    /// </summary>
    internal bool UnitForbidden(WorldUnit unit, int ordinal)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
            && buffs.Any(b => b.ExpireMs > MonsterService.NowMs && b.StateOrdinal > 0
                && _data.Row("SpecialStatusConfig", b.StateOrdinal) is { } row
                && GuardianPetRules.Numbers(row, "_kForbidden").Contains(ordinal));

    /// <summary>
    /// Any live buff whose row has Type 2, the negative type, counts as a debuff.
    /// </summary>
    internal bool UnitHasDebuff(WorldUnit unit) => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
        && buffs.Any(b => b.ExpireMs > MonsterService.NowMs
            && BuffConfig.Get(_data, b.ConfigId) is { Type: 2 });

    /// <summary>
    /// Matches the group through the row's _iBuffID, not through ConfigId / 100.
    /// </summary>
    internal bool UnitHasGroup(WorldUnit unit, int group) => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
        && buffs.Any(b => b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") == group);

    /// <summary>
    /// State ordinal n sets bit n-1. Only ordinals 1 to 32 count, since 33 is SlowCategory; e.g.
    /// ordinal 18 sets bit 17.
    /// </summary>
    internal ulong UnitStatus(WorldUnit unit)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return 0;
        return buffs.Where(b => b.ExpireMs > MonsterService.NowMs
            && b.StateOrdinal is > 0 and < SlowCategory)
            .Aggregate(0UL, (mask, b) => mask | (1UL << (b.StateOrdinal - 1)));
    }

    /// <summary>
    /// Stagger type t sets bit t itself, not t-1, for t from 1 to 63. The type comes from the
    /// SpecialStatusConfig row of each live buff's state ordinal.
    /// </summary>
    internal ulong UnitStaggerMask(WorldUnit unit)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return 0;
        ulong mask = 0;
        foreach (var buff in buffs)
        {
            if (buff.ExpireMs <= MonsterService.NowMs || buff.StateOrdinal is <= 0 or >= SlowCategory
                || SpecialStatusConfig.Get(_data, buff.StateOrdinal) is not { } row) continue;
            long bit = row.StaggerType; if (bit is > 0 and < 64) mask |= 1UL << (int)row.StaggerType;
        }
        return mask;
    }

    /// <summary>
    /// Probes ordinals 1 to 31 one at a time through UnitForbidden and maps each through
    /// ForbiddenMask. Ordinals that ForbiddenMask does not list add no bit.
    /// </summary>
    internal ulong UnitForbiddenMask(WorldUnit unit)
    {
        ulong mask = 0;
        for (int ordinal = 1; ordinal < 32; ordinal++)
            if (UnitForbidden(unit, ordinal)) mask |= ForbiddenMask(ordinal);
        return mask;
    }

    /// <summary>
    /// Invoked by RefreshControlAsync only when a player's status, forbidden or stagger bits have
    /// actually changed.
    /// </summary>
    internal Func<GameSession, Task>? ControlChanged { get; set; }
    /// <summary>Adjusts a buff's attribute changes by its source before they apply.</summary>
    internal Func<long, JsonElement, IReadOnlyList<(long Attr, double Value)>, IReadOnlyList<(long Attr, double Value)>>? SourceAttributes { get; set; }
    /// <summary>Fires whenever a unit resists an incoming control debuff.</summary>
    internal List<Func<WorldUnit, long, JsonElement, Task>> ControlResisted { get; } = [];
    /// <summary>
    /// Wires itself into CharacterService. Buff grants from character code go through AddAsync with
    /// the player as source, item use is forbidden while ordinal 12 is forbidden, and the shield
    /// and blind properties become dynamic properties. When a unit leaves the world, its buff list
    /// is dropped.
    /// </summary>
    public BuffService(GameData data, World world, SessionRegistry sessions, CharacterService character, GameLoop loop, ILogger<BuffService> log)
    {
        _data = data;
        _world = world;
        _sessions = sessions;
        _character = character;
        _loop = loop;
        _log = log;
        character.GiveBuff = (p, buff, ms) => AddAsync(p, buff, ms, p.Role.Id);
        character.IsItemUseForbidden = p => HasForbidden(p, 12);
        character.DynamicProperties.Add(SupportShieldProperties);
        character.DynamicProperties.Add(BlindProperties);
        world.UnitRemoved.Add(unit => { ForgetUnit(unit.Uid); return Task.CompletedTask; });
    }

    /// <summary>The client's status bit for buff groups that carry a control state.</summary>
    private static int StateFor(int buffGroup, bool guardianOwned) => buffGroup switch
    {
        StunGroup => 18,
        SleepGroup => DisplacementImmunityCategory,
        SilenceGroup => ControlImmunityCategory,
        FreezeGroup => 11,
        PetrifyGroup => 12,
        RootGroup => DebuffImmunityCategory,
        KnockUpGroup => 3,
        9034 => 25,
        49090 => 66,
        _ => guardianOwned ? GuardianStateFor(buffGroup) : 0,
    };

    /// <summary>
    /// Rows without a named state group fall back to their control categories,
    /// except _iType 1 rows.
    /// </summary>
    private int StateFor(int configId, int buffGroup, bool guardianOwned)
    {
        // Named groups win. Otherwise, for rows not of _iType 1, the first category with a control
        // mapping supplies the state. E.g. a row with no named group and categories [33, 9] gets
        // 11 from category 9.
        int group = StateFor(buffGroup, guardianOwned);
        if (group != 0 || BuffConfig.Get(_data, configId) is not { } row || row.Type == 1) return group;
        foreach (var category in row.BuffCategory) if (ControlCategoryState(category) is { } mask and > 0) return mask;
        return 0;
    }

    /// <summary>Maps a control buff category to the same client status bit as its named group.</summary>
    private static int ControlCategoryState(long category) => category switch
    {
        13 => 18,
        12 => DisplacementImmunityCategory,
        6 => ControlImmunityCategory,
        9 => 11,
        10 => 12,
        8 => DebuffImmunityCategory,
        16 => 3,
        _ => 0,
    };

    /// <summary>Status bits only guardian-owned buffs carry.</summary>
    private static int GuardianStateFor(int buffGroup) => buffGroup switch
    {
        SuperArmorGroup => AllNegativeImmunityCategory,
        ControlImmunityGroup => 23,
        DebuffImmunityGroup => 24,
        23022 => 2,
        _ => 0,
    };

    /// <summary>Grants a skill/spell buff, replacing an existing instance of the same buff.</summary>
    public Task AddAsync(GameSession p, int configId, int durationMs, long sourceId)
        => AddCoreAsync(p, configId, durationMs, sourceId);

    /// <summary>
    /// Forces the pile count to the given value (at least 1) instead of adding one pile to the
    /// existing instance.
    /// </summary>
    public Task SetPileCountAsync(GameSession p, int configId, int durationMs, long sourceId, int pileCount)
        => AddCoreAsync(p, configId, durationMs, sourceId, Math.Max(1, pileCount));

    /// <summary>
    /// The shield amount is set, not added: a replaced instance's remaining shield is discarded.
    /// </summary>
    public Task AddSupportAsync(GameSession p, int configId, int durationMs, long sourceId, long shieldAmount = 0)
        => AddCoreAsync(p, configId, durationMs, sourceId, shieldAmount: shieldAmount);

    /// <summary>
    /// stackShield makes the new shield combine the replaced instance's live shield with the
    /// per-pile amount through SkillShieldRules.Stacked.
    /// </summary>
    internal Task AddSkillShieldAsync(GameSession p, int configId, int durationMs, long sourceId, long shieldPerPile)
        => AddCoreAsync(p, configId, durationMs, sourceId, shieldAmount: shieldPerPile, stackShield: true);

    /// <summary>Guardian-owned buff on a player.</summary>
    internal Task AddGuardianAsync(GameSession p, int configId, int durationMs, long sourceId,
        long shieldAmount = 0, bool shieldDebuffImmunity = false, int hpFloorBasisPoints = 0,
        double attributeMultiplier = 1)
        => AddCoreAsync(p, configId, durationMs, sourceId, shieldAmount: shieldAmount,
            guardianOwned: true, shieldDebuffImmunity: shieldDebuffImmunity,
            hpFloorBasisPoints: hpFloorBasisPoints, attributeMultiplier: attributeMultiplier);

    /// <summary>
    /// Common path for timed player buffs: rejection, default duration, decay, stacking,
    /// replacement, attribute scaling, then notices. Rejection runs before decay, so a blocked buff
    /// leaves no decay track. An existing buff of another config in the same group is removed
    /// before the new one is built.
    /// </summary>
    private async Task AddCoreAsync(GameSession p, int configId, int durationMs, long sourceId,
        int? explicitPileCount = null, long shieldAmount = 0, bool guardianOwned = false,
        bool shieldDebuffImmunity = false, int hpFloorBasisPoints = 0,
        double attributeMultiplier = 1, bool stackShield = false, bool untilSpent = false)
    {
        // Players without a role, missing rows and rows without a positive _iBuffID are ignored.
        if (p.Role is null || _data.Row("BuffConfig", configId) is not { } row
            || GameData.Int(row, "_iBuffID") <= 0) return;
        if (await RejectIncomingAsync(p, row, guardianOwned, sourceId)) return;
        // A non-positive duration falls back to the row's _iTime, then to 60 s.
        if (durationMs <= 0) durationMs = (int)GameData.Int(row, "_iTime");
        if (durationMs <= 0) durationMs = 60_000;
        // Decay applies only to buffs from another source. It may shorten the duration or refuse
        // the buff, in which case nothing else happens.
        if (sourceId != p.Role.Id && !ApplyDecay(p.Role.Id, p.SceneEntry, configId, ref durationMs)) return;
        long now = MonsterService.NowMs;
        int group = (int)GameData.Int(row, "_iBuffID");
        bool multiSource = GameData.Int(row, "_iMultiSource") != 0;
        // The existing instance is the non-passive, non-totem buff of the same group. With
        // _iMultiSource each source keeps its own instance.
        var existing = p.Buffs.FirstOrDefault(b => !b.IsPassive && !b.IsTotemOwned
            && _data.Row("BuffConfig", b.ConfigId) is { } found && GameData.Int(found, "_iBuffID") == group
            && (!multiSource || b.SourceId == sourceId));
        int stackType = (int)GameData.Int(row, "_iStackType");
        int maxStack = (int)Math.Max(1, GameData.Int(row, "_iMaxStack"));
        // Stack types 1, 2, 3 and 7 add one pile to a live existing instance, capped at _iMaxStack
        // (at least 1). Other types, or an expired instance, start again at 1. E.g. with a cap of
        // 5, 4 piles become 5 and 5 stay 5.
        int pile = explicitPileCount ?? (existing is not null && existing.ExpireMs > now
            && stackType is 1 or 2 or 3 or 7 ? Math.Min(maxStack, existing.PileCount + 1) : 1);
        // A different config in the same group, such as another level, is removed first with its
        // own notices, so the new buff gets a fresh guid.
        if (existing is not null && existing.ConfigId != configId)
        {
            await RemoveAsync(p, existing);
            existing = null;
        }

        // SourceAttributes, when set, may rewrite the row's attribute pairs for this source before
        // they are scaled.
        var source = SourceAttributes is null ? GameData.Pairs(row, "_kChangeAttri")
            : SourceAttributes(sourceId, row, [.. GameData.Pairs(row, "_kChangeAttri")]);
        // Each change is multiplied by the pile count and the multiplier: 20 per pile at 3 piles
        // with multiplier 1.5 gives 90.
        var changes = source.Select(c => (c.Key, c.Value * pile * attributeMultiplier)).ToList();
        // A replaced instance of the same config lends its guid, so the notices refer to the same
        // buff row as before.
        var buff = new ActiveBuff(existing?.Guid ?? Interlocked.Increment(ref _guids), configId, now + durationMs,
            durationMs, changes, sourceId, pile, false, false,
            StateFor(configId, group, guardianOwned), true,
            ShieldRemaining: stackShield ? SkillShieldRules.Stacked(LiveShield(existing), shieldAmount, pile) : Math.Max(0, shieldAmount),
            IsGuardianOwned: guardianOwned,
            ShieldDebuffImmunity: shieldDebuffImmunity, HpFloorBasisPoints: hpFloorBasisPoints,
            UntilSpent: untilSpent);
        if (existing is not null) p.Buffs.Remove(existing);
        p.Buffs.Add(buff);
        // For a kept guid, TrackPeriodic only refreshes the effect's source and TrackHalo finds
        // the aura already tracked.
        TrackPeriodic(p, null, buff);
        TrackHalo(p, buff);
        _log.LogInformation("{Name} gets buff {Buff} x{Pile} for {Ms} ms", p.Role.Name, configId, pile, durationMs);

        // The same BuffInfo goes out twice: as a BuffUpdate, and as an AOI buff addition for
        // viewers' entity state.
        var info = Wire(buff);
        await ToPlayerAndViewersAsync(p, BuffUpdate, new BuffUpdateNotify { UnitId = p.Role.Id, Buffs = { info } });
        await ToPlayerAndViewersAsync(p, AoiAttrChange, new AOIAttrChange
        {
            EntityUuid = (ulong)p.Role.Id, BuffInfo = new AoIBuffInfo { AddBuffs = { info } }
        });
        // Control bits are recomputed when the state ordinal changed or the new buff carries one.
        if (existing?.StateOrdinal != buff.StateOrdinal || buff.StateOrdinal != 0) await RefreshControlAsync(p);
        if (guardianOwned && group == BlindGroup) await PublishBlindAsync(p);
        // Stats refresh only if the new buff or the one it replaced changes attributes or holds a
        // shield.
        if (buff.Changes.Count > 0 || existing?.Changes.Count > 0
            || buff.ShieldRemaining > 0 || existing?.ShieldRemaining > 0)
            await _character.RefreshStatsAsync(p);
        foreach (var changed in Changed) await changed(p);
    }

    /// <summary>A permanent equipment-granted buff, reported to the client's buff bar only when its row shows an icon.</summary>
    public async Task AddPassiveAsync(GameSession p, int configId, long sourceId, bool totemOwned = true)
    {
        // Passive buffs never expire (ExpireMs is long.MaxValue) and keep only non-zero attribute
        // pairs. A duplicate by config, source and ownership is ignored. No stat refresh or change
        // callback runs here.
        if (_data.Row("BuffConfig", configId) is not { } row
            || p.Buffs.Any(b => b.IsPassive && b.IsTotemOwned == totemOwned && b.ConfigId == configId && b.SourceId == sourceId)) return;
        var buff = new ActiveBuff(++_guids, configId, long.MaxValue, 0,
            [.. GameData.Pairs(row, "_kChangeAttri").Where(c => c.Value != 0)], sourceId, 1, true, totemOwned, 0, GameData.Int(row, "_iShowIcon") != 0);
        p.Buffs.Add(buff);
        TrackHalo(p, buff);
        // While the scene loads, or when the row shows no icon, the client is not told.
        if (!p.SceneLoading && GameData.Int(row, "_iShowIcon") != 0)
            await ToPlayerAndViewersAsync(p, BuffUpdate, new BuffUpdateNotify
            {
                UnitId = p.Role.Id,
                IsViewSync = false,
                Buffs = { new BuffInfo { BuffGuid = buff.Guid, ConfigId = configId, ExpireTime = 0, Duration = 0, PileCount = 1, SourceId = sourceId } },
            });
    }

    /// <summary>
    /// Stacks a totem-owned buff up to the given maximum, scaling its attribute changes by the pile count.
    /// </summary>
    public async Task AddStackAsync(GameSession p, int configId, int durationMs, long sourceId, int maximum)
    {
        // Each call adds one pile up to maximum and rebuilds the changes from the row times the
        // new count, e.g. 10 per pile at 3 piles gives 30. The existing instance's piles count
        // whether or not it has expired. Only a BuffUpdate is sent, with no AOI change.
        if (p.Role is null || durationMs <= 0 || maximum <= 0 || _data.Row("BuffConfig", configId) is not { } row) return;
        var existing = p.Buffs.FirstOrDefault(b => b.IsTotemOwned && !b.IsPassive && b.ConfigId == configId && b.SourceId == sourceId);
        int count = Math.Min(maximum, (existing?.PileCount ?? 0) + 1);
        var change = GameData.Pairs(row, "_kChangeAttri").Where(c => c.Value != 0).Select(c => (c.Key, c.Value * count)).ToArray();
        long now = MonsterService.NowMs;
        var buff = new ActiveBuff(existing?.Guid ?? ++_guids, configId, now + durationMs, durationMs, change, sourceId, count, false, true, 0, true);
        if (existing is not null) p.Buffs.Remove(existing);
        p.Buffs.Add(buff);
        await ToPlayerAndViewersAsync(p, BuffUpdate, new BuffUpdateNotify
        {
            UnitId = p.Role.Id, IsViewSync = false,
            Buffs = { new BuffInfo { BuffGuid = buff.Guid, ConfigId = configId, ExpireTime = buff.ExpireMs, Duration = durationMs, PileCount = count, SourceId = sourceId } },
        });
        if (change.Length > 0) await _character.RefreshStatsAsync(p);
    }

    /// <summary>
    /// Totem-owned buff, refreshed per summon: one instance per config and source.
    /// </summary>
    public async Task AddSourcedAsync(GameSession p, int configId, int durationMs, long sourceId)
    {
        // Always a single pile. The instance with the same config and source is replaced and keeps
        // its guid, and the new timer starts from now.
        if (p.Role is null || durationMs <= 0 || _data.Row("BuffConfig", configId) is not { } row) return;
        var existing = p.Buffs.FirstOrDefault(b => b.IsTotemOwned && !b.IsPassive && b.ConfigId == configId && b.SourceId == sourceId);

        long now = MonsterService.NowMs;
        var buff = new ActiveBuff(existing?.Guid ?? ++_guids, configId, now + durationMs, durationMs,
            [.. GameData.Pairs(row, "_kChangeAttri").Where(c => c.Value != 0)], sourceId, 1, false, true, 0, true);
        if (existing is not null) p.Buffs.Remove(existing);
        p.Buffs.Add(buff);
        await ToPlayerAndViewersAsync(p, BuffUpdate, new BuffUpdateNotify
        {
            UnitId = p.Role.Id, IsViewSync = false,
            Buffs = { new BuffInfo { BuffGuid = buff.Guid, ConfigId = configId, ExpireTime = buff.ExpireMs, Duration = durationMs, PileCount = 1, SourceId = sourceId } },
        });
        if (buff.Changes.Count > 0) await _character.RefreshStatsAsync(p);
    }

    /// <summary>A guardian-owned buff on a world unit, keyed by unit uid.</summary>
    internal Task AddGuardianAsync(WorldUnit unit, int configId, int durationMs, long sourceId,
        double attributeMultiplier = 1)
    => AddSupportAsync(unit, configId, durationMs, sourceId,
        attributeMultiplier: attributeMultiplier, guardianOwned: true);
    /// <summary>
    /// Plain unit buff with no shield, multiplier 1 and not guardian-owned.
    /// </summary>
    public Task ShowOnUnitAsync(WorldUnit unit, int configId, int durationMs, long sourceId)
        => AddSupportAsync(unit, configId, durationMs, sourceId);

    /// <summary>A monster's entities carry their own buff data; wire shape matches players'.</summary>
    public async Task AddSupportAsync(WorldUnit unit, int configId, int durationMs, long sourceId, long shieldAmount = 0,
        double attributeMultiplier = 1, bool guardianOwned = false)
    {
        // Unit counterpart of AddCoreAsync, without control charges, SourceAttributes, halos or
        // shield stacking. A buff whose source is the unit itself skips control resistance and
        // decay, but not ImmuneTo.
        if (_data.Row("BuffConfig", configId) is not { } row || GameData.Int(row, "_iBuffID") <= 0) return;
        // active is null while the unit has no list. UnitBuffList creates the list only after the
        // checks pass, so a refused buff leaves no entry behind.
        _unitBuffs.TryGetValue(unit.Uid, out var active);
        if (active is not null && sourceId != unit.Uid && UnitResistsControl(active, row))
        {
            // The resisted buff is passed on with its source so the callbacks can react to the
            // resist, and the buff is then dropped.
            foreach (var changed in ControlResisted) await changed(unit, sourceId, row);
            return;
        }
        if (active is not null && ImmuneTo(active, row)) return;
        if (durationMs <= 0) durationMs = (int)GameData.Int(row, "_iTime");
        if (durationMs <= 0) durationMs = 60_000;
        if (sourceId != unit.Uid && !ApplyDecay(unit.Uid, unit.SceneEntry, configId, ref durationMs)) return;
        var buffs = UnitBuffList(unit);
        int group = (int)GameData.Int(row, "_iBuffID");
        bool multiSource = GameData.Int(row, "_iMultiSource") != 0;
        // Unlike the player path, permanent (passive) unit buffs of the same group also count as
        // the existing instance.
        var existing = buffs.FirstOrDefault(b => _data.Row("BuffConfig", b.ConfigId) is { } found
            && GameData.Int(found, "_iBuffID") == group && (!multiSource || b.SourceId == sourceId));
        int stackType = (int)GameData.Int(row, "_iStackType");
        int maxStack = (int)Math.Max(1, GameData.Int(row, "_iMaxStack"));
        bool liveStack = existing is not null && existing.ExpireMs > MonsterService.NowMs;
        int pile = liveStack && stackType is 1 or 2 or 3 or 7 ? Math.Min(maxStack, existing!.PileCount + 1) : 1;
        if (existing is not null && existing.ConfigId != configId) { await RemoveUnitBuffAsync(unit, existing); existing = null; }
        var changes = GameData.Pairs(row, "_kChangeAttri")
            .Select(c => (c.Key, c.Value * pile * attributeMultiplier)).ToList();
        var buff = new ActiveBuff(existing?.Guid ?? Interlocked.Increment(ref _guids), configId,
            MonsterService.NowMs + durationMs, durationMs, changes, sourceId, pile, false, false, StateFor(configId, group, guardianOwned),
            true, ShieldRemaining: Math.Max(0, shieldAmount), IsGuardianOwned: guardianOwned);
        if (existing is not null) buffs.Remove(existing);
        buffs.Add(buff);
        TrackPeriodic(null, unit, buff);
        var info = Wire(buff);
        await _world.ToUnitViewersAsync(unit, BuffUpdate, new BuffUpdateNotify { UnitId = unit.Uid, Buffs = { info } });
        var attr = new AOIAttrChange { EntityUuid = (ulong)unit.Uid, BuffInfo = new AoIBuffInfo { AddBuffs = { info } } };
        // Property 2003 is refreshed with the unit's total live shield when the new or replaced
        // buff holds one.
        if (buff.ShieldRemaining > 0 || existing?.ShieldRemaining > 0)
            attr.Property.Add(new AoIProperty { Idx = 2003, Data = ShieldAmount(unit) });
        await _world.ToUnitViewersAsync(unit, AoiAttrChange, attr);
        // UnitChanged fires only when attributes or control states are involved on either the new
        // or the replaced buff.
        if (buff.Changes.Count > 0 || existing?.Changes.Count > 0
            || buff.StateOrdinal > 0 || existing?.StateOrdinal > 0)
            foreach (var changed in UnitChanged) await changed(unit);
    }

    /// <summary>
    /// Does nothing unless the buff was still in the list, so a second removal of the same buff has
    /// no effect. During scene loading a totem-owned buff is dropped quietly: only a plain stat
    /// refresh, with no notices or callbacks.
    /// </summary>
    public async Task RemoveAsync(GameSession p, ActiveBuff buff)
    {
        if (p.Role is null || !p.Buffs.Remove(buff)) return;
        if (buff.IsTotemOwned && p.SceneLoading)
        {
            if (buff.Changes.Count > 0) _character.Refresh(p);
            return;
        }
        // Passive buffs without an icon were never shown, so no removal notices go out for them.
        if (Visible(buff)) await ToPlayerAndViewersAsync(p, BuffRemove, new BuffRemoveNotify { UnitId = p.Role.Id, BuffGuids = { buff.Guid } });
        if (Visible(buff)) await ToPlayerAndViewersAsync(p, AoiAttrChange, new AOIAttrChange
        { EntityUuid = (ulong)p.Role.Id, BuffInfo = new AoIBuffInfo { RemoveBuffs = { buff.Guid } } });
        // Only buffs that carried a state ordinal can change the control bits.
        if (buff.StateOrdinal != 0) await RefreshControlAsync(p);
        if (buff.IsGuardianOwned && buff.ConfigId / 100 == BlindGroup) await PublishBlindAsync(p);
        if (buff.Changes.Count > 0 || buff.ShieldRemaining > 0) await _character.RefreshStatsAsync(p);
        foreach (var changed in Changed) await changed(p);
    }

    /// <summary>
    /// A client may remove only a live buff whose row allows hand removal (_iHandRemove non-zero).
    /// Any other request gets result 82 and nothing changes. The response is sent before the
    /// removal's own notices.
    /// </summary>
    public async Task RemoveByRequestAsync(GameSession p, ClientRemoveBuffReq req)
    {
        var point = p.Buffs.FirstOrDefault(b => b.Guid == req.BuffGuid && b.ExpireMs > MonsterService.NowMs);
        int result = point is not null && _data.Row("BuffConfig", point.ConfigId) is { } row
            && GameData.Int(row, "_iHandRemove") != 0 ? 0 : 82;
        await p.SendGameAsync(ClientRemoveBuff, new ClientRemoveBuffRsp { Result = result, BuffGuid = req.BuffGuid });
        if (result == 0) await RemoveAsync(p, point!);
    }

    /// <summary>Tells a World Tree recipient the name of the player it revived.</summary>
    public Task NotifyWorldTreeReviveAsync(GameSession recipient, string revivedPlayerName)
        => recipient.Role is not null && !string.IsNullOrWhiteSpace(revivedPlayerName)
            ? recipient.SendGameAsync(WorldTreeRevive, new ItemWorldTreeReviveNtf { WorldTreePlayerName = revivedPlayerName })
            : throw new ArgumentException("A successful World Tree revive needs its actual player name", nameof(revivedPlayerName));

    /// <summary>
    /// Until-spent buffs live for one hour but report no expiry or duration to the client; see
    /// Wire.
    /// </summary>
    internal Task AddUntilSpentAsync(GameSession p, int configId, long sourceId, int? piles = null)
        => AddCoreAsync(p, configId, 3_600_000, sourceId, piles, untilSpent: true);

    /// <summary>How many of a buff group's piles a unit currently carries.</summary>
    internal int UnitPiles(WorldUnit unit, int buffGroup) => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
        ? buffs.Where(b => b.ExpireMs > MonsterService.NowMs && b.ConfigId / 100 == buffGroup).Sum(b => b.PileCount)
        : 0;

    /// <summary>
    /// count must be positive. Piles are summed over every live buff whose row's _iBuffID equals
    /// the group.
    /// </summary>
    public bool HasBuffPiles(GameSession p, int buffGroup, int count)
        => count > 0 && p.Buffs.Where(b => b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row
            && GameData.Int(row, "_iBuffID") == buffGroup).Sum(b => b.PileCount) >= count;

    /// <summary>
    /// Consumes piles from a buff group, removing each buff whose piles are used up.
    /// </summary>
    public async Task<bool> ConsumeBuffPilesAsync(GameSession p, int buffGroup, int count)
    {
        // Fails without any change unless the group holds enough piles. Buffs are drained in list
        // order: asking for 3 from buffs holding 2 and 4 removes the first and leaves the second
        // with 3.
        if (!HasBuffPiles(p, buffGroup, count) || p.Role is null) return false;
        foreach (var buff in p.Buffs.Where(b => b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") == buffGroup).ToList())
        {
            int take = Math.Min(count, buff.PileCount);
            count -= take;
            if (take == buff.PileCount) await RemoveAsync(p, buff);
            else
            {
                // A partial use rebuilds the buff with fewer piles and recomputes its changes from
                // the row, without a multiplier or SourceAttributes. The guid stays the same.
                p.Buffs.Remove(buff);
                var row = _data.Row("BuffConfig", buff.ConfigId)!.Value;
                var updated = buff with
                {
                    PileCount = buff.PileCount - take,
                    Changes = [.. GameData.Pairs(row, "_kChangeAttri")
                        .Select(c => (c.Key, c.Value * (buff.PileCount - take)))],
                };
                p.Buffs.Add(updated);
                var info = Wire(updated);
                // The BuffUpdate goes to the owner alone, while the AOI change goes to the owner
                // and the viewers.
                await p.SendGameAsync(BuffUpdate, new BuffUpdateNotify { UnitId = p.Role.Id, Buffs = { info } });
                await ToPlayerAndViewersAsync(p, AoiAttrChange,
                    new AOIAttrChange { EntityUuid = (ulong)p.Role.Id, BuffInfo = new AoIBuffInfo { AddBuffs = { info } } });
                if (buff.Changes.Count > 0) await _character.RefreshStatsAsync(p);
                foreach (var changed in Changed) await changed(p);
            }
            // Stops once the requested piles are used up, leaving later buffs of the group
            // untouched.
            if (count == 0) break;
        }
        return true;
    }

    /// <summary>On death, removes every buff flagged _iDeadClear.</summary>
    public Task ClearOnDeathAsync(GameSession p) => ClearWhereAsync(p, "_iDeadClear");
    /// <summary>
    /// Control bits are recomputed after the sweep even when no removed buff carried a state.
    /// </summary>
    public async Task ClearOnSceneAsync(GameSession p) { await ClearWhereAsync(p, "_iSceneClear"); await RefreshControlAsync(p); }
    /// <summary>
    /// Removes buffs whose row has the given field equal to 1, and also every buff whose config row
    /// cannot be found. Works on a copy because RemoveAsync changes the list.
    /// </summary>
    private async Task ClearWhereAsync(GameSession p, string field)
    {
        foreach (var buff in p.Buffs.ToList())
        {
            if (_data.Row("BuffConfig", buff.ConfigId) is { } row && GameData.Int(row, field) != 1)
                continue;
            await RemoveAsync(p, buff);
        }
    }

    /// <summary>Login reconciliation: drops buffs that ran out and re-sends the visible set in one view-sync notify.</summary>
    public async Task ResendAsync(GameSession p)
    {
        // Expired buffs are removed first, each with full notices. Then a single view-sync
        // BuffUpdate carries the visible remainder, or nothing is sent if none remain.
        long now = MonsterService.NowMs;
        foreach (var expired in p.Buffs.Where(b => b.ExpireMs <= now).ToList()) await RemoveAsync(p, expired);
        if (p.Role is null || p.Buffs.Count == 0) return;
        var notify = new BuffUpdateNotify { UnitId = p.Role.Id, IsViewSync = true };
        notify.Buffs.Add(p.Buffs.Where(Visible).Select(Wire));
        if (notify.Buffs.Count == 0) return;
        await p.SendGameAsync(BuffUpdate, notify);
    }

    /// <summary>
    /// EntityInfo buff rows plus the player's status, forbidden and stagger masks.
    /// </summary>
    public static void PopulateEntity(GameSession p, EntityBase entity)
    {
        // Static, so a passive buff counts as visible only through its stored ShowIcon flag, not a
        // row lookup. The masks are whatever RecomputeControl last stored on the session.
        var now = MonsterService.NowMs;
        var visible = p.Buffs.Where(b => b.ExpireMs > now && (!b.IsPassive || b.ShowIcon)).ToList();
        if (visible.Count > 0)
        {
            entity.BuffData = new();
            entity.BuffData.AddBuffs.Add(visible.Select(Wire));
        }
        entity.ObjState = new AoiObjStateInfo { Data = Mask((ulong)p.StatusBits) };
        entity.ObjForbid = new AoiObjForbidInfo { Data = Mask(p.ForbiddenBits) };
        entity.ObjStagger = new AoiObjStaggerInfo { StaggerMask = p.StaggerBits };
    }

    /// <summary>Whether any source (buffs, immune death, immune recovery) forbids the ordinal.</summary>
    public bool HasForbidden(GameSession p, int ordinal) => p.ForbiddenOrdinals.Contains(ordinal)
        || p.ImmuneDeathOffer is not null && ordinal == 9
        || p.ImmuneRecoveryUntilMs > MonsterService.NowMs
        && ordinal is 3 or 4 or 5 or 9;

    /// <summary>
    /// Recomputes the status, forbidden and stagger bits from the live buffs
    /// and notifies the viewers and the control callback when they change.
    /// </summary>
    private async Task RefreshControlAsync(GameSession p)
    {
        // The old bits are captured before RecomputeControl, so the notice and ControlChanged
        // happen only on a real change.
        if (p.Role is null) return;
        var status = (ulong)p.StatusBits;
        var forbidden = p.ForbiddenBits;
        var stagger = p.StaggerBits;
        RecomputeControl(p);
        if (p.StatusBits == (long)status && p.ForbiddenBits == forbidden && p.StaggerBits == stagger) return;

        await ToPlayerAndViewersAsync(p, AoiAttrChange, new AOIAttrChange
        {
            EntityUuid = (ulong)p.Role.Id,
            StateInfo = new AoiObjStateInfo { Data = Mask((ulong)p.StatusBits) },
            ForbidInfo = new AoiObjForbidInfo { Data = Mask(p.ForbiddenBits) },
            StaggerInfo = new AoiObjStaggerInfo { StaggerMask = p.StaggerBits },
        });
        if (ControlChanged is not null) await ControlChanged(p);
    }

    /// <summary>
    /// Rebuilds the bits from scratch. ForbiddenOrdinals is cleared first so ordinals from removed
    /// or expired buffs do not linger for HasForbidden.
    /// </summary>
    private void RecomputeControl(GameSession p)
    {
        ulong state = 0, forbidden = 0, stagger = 0;
        p.ForbiddenOrdinals.Clear();
        foreach (var buff in p.Buffs.Where(b => b.StateOrdinal is > 0 and < SlowCategory && b.ExpireMs > MonsterService.NowMs))
        {
            // Same layout as UnitStatus: state ordinal n sets bit n-1, for live buffs with
            // ordinals 1 to 32.
            state |= 1UL << (buff.StateOrdinal - 1);
            if (_data.Row("SpecialStatusConfig", buff.StateOrdinal) is not { } row) continue;
            // Each ordinal in the state row's _kForbidden is recorded for HasForbidden and mapped
            // to its client bit through ForbiddenMask.
            if (row.TryGetProperty("_kForbidden", out var banned) && banned.ValueKind == JsonValueKind.Array)
            {
                foreach (var number in banned.EnumerateArray())
                    if (GameData.Number(number) is { } value) { p.ForbiddenOrdinals.Add((int)value); forbidden |= ForbiddenMask((int)value); }
            }
            // Stagger type t sets bit t for t from 1 to 63, as in UnitStaggerMask.
            int staggerType = (int)GameData.Int(row, "_iStaggerType");
            if (staggerType is > 0 and < 64)
                stagger |= 1UL << staggerType;
        }
        if (p.ImmuneDeathOffer is not null)
        {
            // Status bit 24 marks immune death.
            state |= 1UL << 24;
            forbidden |= ForbiddenMask(9);
        }
        // While immune recovery lasts, status bits 24, 9 and 8 are set and ordinals 3, 4, 5 and 9
        // are forbidden, matching HasForbidden.
        if (p.ImmuneRecoveryUntilMs > MonsterService.NowMs)
        {
            state |= (1UL << 24) | (1UL << 9) | (1UL << 8);
            forbidden |= ForbiddenMask(3) | ForbiddenMask(4) | ForbiddenMask(5)
                | ForbiddenMask(9);
        }
        // Only the bits owned by this method are replaced: the previous buff bits are cleared from
        // StatusBits and the new ones added, so status bits set elsewhere survive. E.g. StatusBits
        // 0b1010, old buff bits 0b0010 and new state 0b0100 give 0b1100.
        p.StatusBits = (p.StatusBits & ~(long)p.BuffStatusBits) | (long)state;
        p.BuffStatusBits = state;
        p.ForbiddenBits = forbidden;
        p.StaggerBits = stagger;
    }

    /// <summary>Client forbidden-mask bit for a forbidden ordinal.</summary>
    private static ulong ForbiddenMask(int ordinal) => ordinal switch
    {
        1 => 1UL << 0,
        2 => 1UL << 1,
        3 => 1UL << 2,
        4 => 1UL << 3,
        5 => 1UL << 4,
        6 => 1UL << 5,
        7 => 1UL << 6,
        8 => 1UL << 7,
        9 => 1UL << 8,
        10 => 1UL << 9,
        11 => 1UL << 10,
        12 => 1UL << 11,
        13 => 1UL << 12,
        14 => 1UL << 13,
        15 => 1UL << 14,
        16 => 1UL << 16,
        23 => 1UL << 22,
        24 => 1UL << 23,
        25 => 1UL << 24,
        27 => 1UL << 26,
        _ => 0,
    };

    /// <summary>
    /// Wraps a 64-bit mask as the single value of a CommonBigMask.
    /// </summary>
    private static CommonBigMask Mask(ulong bits) => new() { Values = { bits } };

    /// <summary>_iShowIcon==1 passives surface on the buff bar.</summary>
    private bool Visible(ActiveBuff buff)
        => !buff.IsPassive || (_data.Row("BuffConfig", buff.ConfigId) is { } row && GameData.Int(row, "_iShowIcon") != 0);

    /// <summary>
    /// Client buff row. Passive and until-spent buffs carry no expiry.
    /// </summary>
    private static BuffInfo Wire(ActiveBuff buff) => new()
    {
        BuffGuid = buff.Guid,
        ConfigId = buff.ConfigId,
        ExpireTime = buff.IsPassive || buff.UntilSpent ? 0 : buff.ExpireMs,
        Duration = buff.UntilSpent ? 0 : buff.DurationMs,
        PileCount = buff.PileCount,
        IsTotalTime = true,
        SourceId = buff.SourceId,
    };

    /// <summary>
    /// Per tick: periodic effects, auras and the decay sweep, then each player's expiry posts,
    /// energy recovery and immune-death timers, and finally unit buff expiry. Removals are not
    /// awaited here; ExpireOnce posts them to the game loop.
    /// </summary>
    public void Tick(GameTime time)
    {
        long now = MonsterService.NowMs;
        TickPeriodic(now);
        TickHalos(now);
        SweepDecay(now);
        foreach (var p in _sessions.All())
        {
            // The cheap AnyExpired scan avoids building a snapshot list for players with nothing
            // expired.
            if (AnyExpired(p.Buffs, now))
                foreach (var buff in p.Buffs.Where(b => b.ExpireMs <= now).ToList())
                    ExpireOnce(buff, "buff expiration", () => RemoveAsync(p, buff), owner: p);
            TickEnergy(p, now);
            TickImmuneDeath(p, now);
        }
        // Uids whose lists are empty or hold expired buffs are gathered first and handled in a
        // second pass.
        List<long>? emptied = null;
        foreach (var (uid, buffs) in _unitBuffs)
        {
            if (buffs.Count == 0 || AnyExpired(buffs, now))
                (emptied ??= []).Add(uid);
        }
        if (emptied is null) return;
        foreach (var uid in emptied)
        {
            var buffs = _unitBuffs[uid];
            foreach (var buff in buffs.Where(b => b.ExpireMs <= now).ToList())
            {
                // A unit with no recorded owner object cannot be notified, so its expired buffs
                // are removed from the list directly.
                var unit = _unitOwners.GetValueOrDefault(uid);
                if (unit is not null)
                    ExpireOnce(buff, "unit buff expiration", () => RemoveUnitBuffAsync(unit, buff), runtime: true);
                else buffs.Remove(buff);
            }
            // Lists left empty are forgotten at once. Lists whose removals are still pending stay
            // until those removals run or a later tick finds them empty.
            if (buffs.Count == 0) ForgetUnit(uid);
        }
    }

    private static bool AnyExpired(List<ActiveBuff> buffs, long now)
    {
        foreach (var buff in buffs) if (buff.ExpireMs <= now) return true;
        return false;
    }

    /// <summary>
    /// Player removals are posted to the owner's queue with a cancel callback that clears the
    /// guard. Unit removals go to the runtime detached queue and any others to the legacy one. The
    /// finally clears the guard once the removal has run, even if it threw.
    /// </summary>
    private void ExpireOnce(ActiveBuff buff, string name, Func<Task> remove,
        bool runtime = false, GameSession? owner = null)
    {
        long now = MonsterService.NowMs;
        if (_expiring.TryGetValue(buff.Guid, out var started)
            && now - started < ExpiryRetryMs)
            return;
        _expiring[buff.Guid] = now;
        Func<Task> apply = async () =>
        {
            try { await remove(); }
            finally { _expiring.Remove(buff.Guid); }
        };
        if (owner is not null)
            _loop.PostOwned(owner, apply, name, () => _expiring.Remove(buff.Guid));
        else if (runtime)
            _loop.TrackRuntimeDetached(name, apply);
        else _loop.TrackLegacyDetached(name, apply);
    }

    /// <summary>
    /// With no viewers the message goes straight to the player. Otherwise it is prepared once and
    /// shared, and the owner is skipped in the viewer loop in case it appears in its own viewer
    /// list.
    /// </summary>
    private async Task ToPlayerAndViewersAsync(GameSession p, uint msgId, IMessage body)
    {
        var viewers = _world.Viewers(p);
        if (viewers.Count == 0)
        {
            await p.SendGameAsync(msgId, body);
            return;
        }
        var prepared = new PreparedMessage(msgId, body);
        await p.SendPreparedAsync(prepared);
        foreach (var viewer in viewers)
        {
            if (!ReferenceEquals(viewer, p)) await viewer.SendPreparedAsync(prepared);
        }
    }

    /// <summary>
    /// Rule tables are built lazily from _data on first access and reused afterwards.
    /// </summary>
    private BuffRuleTables Rules => _rules ??= BuffRuleTables.For(_data);

    /// <summary>
    /// Read-only check: reports whether any decay rule of the scene's decay type would refuse this
    /// buff for the target, without changing any track.
    /// </summary>
    internal bool DecayRefuses(long targetUid, long sceneEntry, int configId)
    {
        if (!Rules.DecaysByBuff.TryGetValue(configId, out var rules)) return false;
        int type = Rules.DecayTypeOf(sceneEntry);
        long now = MonsterService.NowMs;
        return rules.Any(rule => rule.DecayType == type
            && _decay.TryGetValue((targetUid, rule.Id), out var track)
            && BuffRuleTables.WouldRefuse(rule, track, now));
    }

    /// <summary>
    /// Lands the buff on every matching rule's track, creating tracks on first use. A refusal
    /// rejects the buff, and rules checked before it have already landed. Otherwise the duration is
    /// scaled by the smallest step factor, rounded and kept at least 1 ms: 4000 ms with factors 0.5
    /// and 0.25 gives 1000 ms.
    /// </summary>
    internal bool ApplyDecay(long targetUid, long sceneEntry, int configId, ref int durationMs)
    {
        if (!Rules.DecaysByBuff.TryGetValue(configId, out var rules)) return true;
        int type = Rules.DecayTypeOf(sceneEntry);
        long now = MonsterService.NowMs;
        double factor = 1;
        foreach (var rule in rules.Where(r => r.DecayType == type))
        {
            if (!_decay.TryGetValue((targetUid, rule.Id), out var track))
                _decay[(targetUid, rule.Id)] = track = new();
            if (!BuffRuleTables.Land(rule, track, now, out var step)) return false;
            factor = Math.Min(factor, step);
        }
        durationMs = (int)Math.Max(1, Math.Round(durationMs * factor));
        return true;
    }

    /// <summary>
    /// Runs at most once every 10 s. A track is removed once its immunity has ended and it has been
    /// idle for more than 60 s.
    /// </summary>
    private void SweepDecay(long now)
    {
        if (now < _nextDecaySweepMs || _decay.Count == 0) return;
        _nextDecaySweepMs = now + 10000;
        foreach (var (key, track) in _decay)
            if (now >= track.ImmuneUntilMs && now - track.LastMs > 60000) _decay.Remove(key);
    }

    /// <summary>
    /// Login bootstrap: seeds each energy meter of the job and owned mounts and notifies its value.
    /// </summary>
    public async Task InitializeEnergyAsync(GameSession p)
    {
        // Clearing the meters and setting EnergyCareer and EnergyMounts to 0 makes
        // ReconcileEnergyAsync rebuild every meter.
        if (p.Role is null || p.Progress is null) return;
        p.Energy.Clear();
        p.EnergyCareer = 0;
        p.EnergyMounts = 0;
        await ReconcileEnergyAsync(p);
    }

    /// <summary>
    /// Skips the work while the career and the count of owned energy mounts are unchanged.
    /// Otherwise it drops meters that belong to neither the job nor an owned mount, keeps surviving
    /// meters at their values, and seeds new ones.
    /// </summary>
    public async Task ReconcileEnergyAsync(GameSession p)
    {
        if (p.Role is null || p.Progress is null) return;
        int mounts = OwnedEnergyMounts(p);
        if (p.EnergyCareer == p.Progress.Career && p.EnergyMounts == mounts) return;
        int career = p.Progress.Career;
        var rows = _data.Table("EnergyConfig").Values
            .Where(row => BelongsToJob(row, career) || BelongsToOwnedMount(row, p))
            .Select(row => ((int)GameData.Int(row, "_iID"), row))
            .Where(x => x.Item1 > 0).ToList();
        var ids = rows.Select(x => x.Item1).ToHashSet();
        foreach (int id in p.Energy.Keys.Where(id => !ids.Contains(id)).ToList()) p.Energy.Remove(id);
        p.EnergyCareer = career; p.EnergyMounts = mounts;
        long now = MonsterService.NowMs;
        // A new meter starts at _iInitializeValue clamped to 0.._iLimitValue. Its first recovery
        // is due one interval from now, or never if the interval is not positive. Each is sent
        // with the login-init reason.
        foreach (var (id, row) in rows)
        {
            if (p.Energy.ContainsKey(id)) continue;
            long interval = GameData.Int(row, "_iAutoRecoverInterval");
            p.Energy[id] = new PlayerEnergyState
            {
                Value = Math.Clamp(GameData.Int(row, "_iInitializeValue"), 0, GameData.Int(row, "_iLimitValue")),
                LastRecoverMs = now,
                NextRecoverMs = interval > 0 ? now + interval : 0,
            };
            await SendEnergyAsync(p, id, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonLoginInit, true);
        }
    }

    /// <summary>
    /// Re-evaluates the meters after the owned mounts change; only mounts
    /// listed in a row's _iBelongMount create a meter.
    /// </summary>
    public Task MountsChangedAsync(GameSession p)
        => p.EnergyCareer == 0 ? Task.CompletedTask : ReconcileEnergyAsync(p);

    /// <summary>
    /// A row belongs to a job when its _iBelongJob array lists the career number.
    /// </summary>
    private static bool BelongsToJob(JsonElement row, int career)
        => row.TryGetProperty("_iBelongJob", out var jobs) && jobs.ValueKind == JsonValueKind.Array
            && jobs.EnumerateArray().Any(j => GameData.Number(j) == career);
    private static bool BelongsToOwnedMount(JsonElement row, GameSession p)
    {
        long mount = GameData.Int(row, "_iBelongMount");
        return mount > 0 && p.Mounts?.Mounts.ContainsKey(mount) == true;
    }
    /// <summary>
    /// Counts only owned mounts named by some EnergyConfig row. ReconcileEnergyAsync compares this
    /// count, not the set of mounts.
    /// </summary>
    private int OwnedEnergyMounts(GameSession p)
    {
        if (p.Mounts is null || p.Mounts.Mounts.Count == 0) return 0;
        int count = 0;
        foreach (long mount in EnergyMounts()) if (p.Mounts.Mounts.ContainsKey(mount)) count++;
        return count;
    }
    /// <summary>
    /// Distinct positive _iBelongMount ids across the whole EnergyConfig table, computed once.
    /// </summary>
    private long[] EnergyMounts() => _energyMounts ??= _data.Table("EnergyConfig").Values
        .Select(row => GameData.Int(row, "_iBelongMount")).Where(id => id > 0).Distinct().ToArray();

    /// <summary>
    /// Sums energy costs per meter from _kCost. Entries whose first value is not 8 are skipped. A
    /// malformed entry, an unknown meter, a negative input or a total past long.MaxValue fails the
    /// whole skill.
    /// </summary>
    private bool TryEnergyCosts(JsonElement skill, out List<(int Energy, long Amount)> result)
    {
        result = [];
        // A skill without a _kCost array has no energy cost, which counts as success with an empty
        // list.
        if (!skill.TryGetProperty("_kCost", out var costs) || costs.ValueKind != JsonValueKind.Array) return true;
        var totals = new Dictionary<int, long>();
        foreach (var cost in costs.EnumerateArray())
        {
            // Energy cost entries: { 8, energy id, percent of the meter limit, fixed amount }.
            if (cost.ValueKind != JsonValueKind.Array || cost.GetArrayLength() == 0) return false;
            if (GameData.Number(cost[0]) is 8)
            {
                if (cost.GetArrayLength() < 4) return false;
                int id = (int)(GameData.Number(cost[1]) ?? 0);
                if (id <= 0 || _data.Row("EnergyConfig", id) is not { } meter) return false;
                long limit = GameData.Int(meter, "_iLimitValue");
                double? percent = GameData.Number(cost[2]), fixedCost = GameData.Number(cost[3]);
                if (limit < 0 || percent is not >= 0 || fixedCost is not >= 0) return false;
                // The percent value is divided by 10000 and rounded up, and the larger of that and
                // the fixed amount wins. Limit 300 with 2500 and fixed 50 costs max(75, 50) = 75.
                long  scaled = (long)Math.Ceiling(limit * percent.Value / 10000), fixedAmount = (long)fixedCost.Value;
                long amount = Math.Max(scaled, fixedAmount);
                // Rejects a sum that would overflow long for this meter.
                if (amount > long.MaxValue - totals.GetValueOrDefault(id)) return false;
                totals[id] = totals.GetValueOrDefault(id) + amount;
            }
        }
        result.AddRange(totals.Select(kv => (kv.Key, kv.Value)));
        return true;
    }

    /// <summary>Every listed meter must cover its energy cost.</summary>
    public bool CanSpendEnergy(GameSession p, JsonElement skill)
        => TryEnergyCosts(skill, out var costs) && costs.All(c => p.Energy.TryGetValue(c.Energy, out var meter) && meter.Value >= c.Amount);

    /// <summary>
    /// Rechecks every cost before deducting anything, so either every listed meter is charged or
    /// none is. Each change is sent with the skill-cost reason.
    /// </summary>
    public async Task SpendEnergyAsync(GameSession p, JsonElement skill)
    {
        if (!TryEnergyCosts(skill, out var costs) || costs.Any(c => !p.Energy.TryGetValue(c.Energy, out var m) || m.Value < c.Amount)) return;
        foreach (var (energy, amount) in costs)
        {
            var meter = p.Energy[energy];

            meter.Value -= amount;
            await SendEnergyAsync(p, energy, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonSkillCost, true);
        }
        // An empty enhanced spear meter ends Furious Storm.
        if (costs.Any(c => c.Energy == EnhanceSpearCharges) && p.Energy[EnhanceSpearCharges].Value == 0)
            foreach (var buff in p.Buffs.Where(b => b.ConfigId == FuriousStorm).ToArray()) await RemoveAsync(p, buff);
    }

    /// <summary>Adds energy to a meter, clamped to its limit.</summary>
    internal async Task AddEnergyAsync(GameSession p, int energy, long amount)
    {
        // Ignored for non-positive amounts, for meters the player does not hold, and for missing
        // rows. Unlike the hit and Shield Stance paths, it never triggers a conversion.
        if (amount <= 0 || !p.Energy.TryGetValue(energy, out var meter)
            || EnergyConfig.Get(_data, energy) is not { } row) return;
        meter.Value = Math.Clamp(meter.Value + amount, 0, row.LimitValue);
        await SendEnergyAsync(p, energy, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonAttack);
    }

    /// <summary>
    /// A full Shield Stance meter empties into the three-charge Ultra Bash buff.
    /// </summary>
    private async Task UltraBashAtFullAsync(GameSession p, int id, PlayerEnergyState meter, long limit)
    {
        // Only the Shield Stance meter converts. The meter is zeroed before the buff is added, and
        // the caller then sends the zeroed value.
        if (id != ShieldStance || meter.Value < limit) return;
        meter.Value = 0;
        await AddCoreAsync(p, UltraBashBuff, UltraBashMs, p.Role.Id,
            explicitPileCount: UltraBashCharges);
    }

    /// <summary>
    /// Credits one Shield Stance; a full meter becomes Ultra Bash.
    /// </summary>
    internal async Task AddShieldStanceAsync(GameSession p)
    {
        // Adds one to the meter, capped at its limit. The full-meter check runs before the notice,
        // so the client sees 0 instead of the full value.
        if (!p.Energy.TryGetValue(ShieldStance, out var meter)
            || EnergyConfig.Get(_data, 141002) is not { } row) return;
        meter.Value = Math.Clamp(meter.Value + 1, 0, row.LimitValue);
        await UltraBashAtFullAsync(p, ShieldStance, meter, row.LimitValue);
        await SendEnergyAsync(p,
            ShieldStance,
            EPlayerEnergyChangeReason.PlayerEnergyChangeReasonAttack);
    }

    /// <summary>Energy-costing effects (skill auras, item uses): deduct immediately, fail cleanly when the meter is empty.</summary>
    internal async Task<bool> TrySpendEnergyAsync(GameSession p, int energy, long amount)
    {
        // An unknown meter or too little value returns false with no change. Otherwise the amount
        // is deducted and sent with the skill-cost reason.
        if (!p.Energy.TryGetValue(energy, out var meter) || meter.Value < amount) return false;
        meter.Value -= amount;
        await SendEnergyAsync(p, energy, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonSkillCost, true);
        return true;
    }

    /// <summary>Furious Storm start: rain meter to 0, enhanced meter full.</summary>
    internal async Task StartFuriousStormAsync(GameSession p)
    {
        // Needs both spear meters and the enhanced meter's row. The rain meter is set to 0 and the
        // enhanced meter to its limit, each sent with the buff-effect reason.
        if (!p.Energy.TryGetValue(RainSpearCharges, out var rain)
            || !p.Energy.TryGetValue(EnhanceSpearCharges, out var enhanced)
            || EnergyConfig.Get(_data, 140003) is not { } row) return;
        rain.Value = 0;
        enhanced.Value = row.LimitValue;
        await SendEnergyAsync(p, RainSpearCharges, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonBuffEffect, true);
        await SendEnergyAsync(p, EnhanceSpearCharges, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonBuffEffect, true);
    }

    /// <summary>
    /// Credited per hit of a skill with _kHitRecoverEnergy: { energy id, amount }.
    /// </summary>
    public async Task RecoverEnergyOnHitAsync(GameSession p, JsonElement skill)
    {
        // _kHitRecoverEnergy must be an array of at least two values: meter id, then amount. A
        // missing meter or a non-positive amount does nothing.
        if (!skill.TryGetProperty("_kHitRecoverEnergy", out var pair) || pair.ValueKind != JsonValueKind.Array || pair.GetArrayLength() < 2) return;
        int id = (int)(GameData.Number(pair[0]) ?? 0);
        long amount = (long)(GameData.Number(pair[1]) ?? 0);
        if (amount <= 0 || !p.Energy.TryGetValue(id, out var meter) || _data.Row("EnergyConfig", id) is not { } row) return;
        long limit = GameData.Int(row, "_iLimitValue");
        meter.Value = Math.Clamp(meter.Value + amount, 0, limit);
        // A full Precision meter empties into one Rain charge.
        if (id == PrecisionCounter && meter.Value >= limit)
        {
            meter.Value = 0;
            await AddEnergyAsync(p, RainSpearCharges, 1);
        }
        await UltraBashAtFullAsync(p, id, meter, limit);
        await SendEnergyAsync(p, id, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonAttack);
    }

    /// <summary>
    /// Time-based recovery for every meter whose recovery timer elapsed,
    /// catching up on missed intervals.
    /// </summary>
    private void TickEnergy(GameSession p, long now)
    {
        // Catches up on every missed interval. With recovery due at 1000, interval 500 and now
        // 2100, due = 1 + 1100 / 500 = 3, so three recoveries apply, LastRecoverMs becomes 2000
        // and NextRecoverMs 2500.
        if (p.Role is null) return;
        List<int>? recovered = null;
        foreach (var (id, meter) in p.Energy)
        {
            if (meter.NextRecoverMs == 0 || meter.NextRecoverMs > now) continue;
            if (_data.Row("EnergyConfig", id) is not { } row) continue;
            long interval = GameData.Int(row, "_iAutoRecoverInterval");
            // A row without a positive interval stops the meter's timer for good.
            if (interval <= 0) { meter.NextRecoverMs = 0; continue; }
            long due = 1 + (now - meter.NextRecoverMs) / interval;
            long recover = GameData.Int(row, "_iAutoRecoverValue");
            meter.Value = Math.Clamp(meter.Value + due * recover, 0, GameData.Int(row, "_iLimitValue"));
            meter.LastRecoverMs = meter.NextRecoverMs + (due - 1) * interval;
            meter.NextRecoverMs += due * interval;
            (recovered ??= []).Add(id);
        }
        // Notices are posted to the owner's queue rather than awaited inside the tick.
        if (recovered is not null)
            _loop.PostOwned(p, () => SendRecoveredAsync(p, recovered), "energy recovery send");
    }

    /// <summary>
    /// Meters removed before the post runs are skipped. The Changed callbacks run once for the
    /// whole batch.
    /// </summary>
    private async Task SendRecoveredAsync(GameSession p, List<int> ids)
    {
        foreach (var id in ids)
            if (p.Energy.ContainsKey(id)) await SendEnergyAsync(p, id, EPlayerEnergyChangeReason.PlayerEnergyChangeReasonTick, false);
        foreach (var changed in Changed) await changed(p);
    }

    /// <summary>
    /// Reads the meter through the indexer, so callers must make sure it exists.
    /// </summary>
    private async Task SendEnergyAsync(GameSession p, int id, EPlayerEnergyChangeReason reason, bool notifyChanged = true)
    {
        var m = p.Energy[id];
        await p.SendGameAsync(EnergyNotify, new PlayerEnergyNotify
        {
            EnergyConfigId = id, EnergyValue = m.Value, ChangeReason = reason,
            LastRecoverTimeMs = m.LastRecoverMs, NextRecoverTimeMs = m.NextRecoverMs,
        });
        if (notifyChanged) foreach (var changed in Changed) await changed(p);
    }

    /// <summary>Removes every live guardian-owned buff of a group from a player.</summary>
    internal async Task ConsumeGuardianGroupAsync(GameSession target, int group)
    {
        // Matches the group through the row's _iBuffID. Only live guardian-owned buffs are
        // removed, each with full notices.
        foreach (var buff in target.Buffs.Where(b => b.IsGuardianOwned && b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") == group).ToArray())
            await RemoveAsync(target, buff);
    }

    /// <summary>
    /// Unit counterpart: any live buff of the group is removed, whatever its ownership.
    /// </summary>
    internal async Task ConsumeGuardianGroupAsync(WorldUnit target, int group)
    {
        if (!_unitBuffs.TryGetValue(target.Uid, out var buffs)) return;
        foreach (var buff in buffs.Where(b => b.ExpireMs > MonsterService.NowMs
            && _data.Row("BuffConfig", b.ConfigId) is { } row && GameData.Int(row, "_iBuffID") == group).ToArray())
            await RemoveUnitBuffAsync(target, buff);
    }

    /// <summary>
    /// Decides whether a nearby player is hostile to the carrier. When unset, every other player
    /// counts as friendly.
    /// </summary>
    internal Func<GameSession, GameSession, bool>? HaloHostilePlayer { get; set; }
    /// <summary>
    /// Only an explicit false excludes a monster; a monster is included when the callback is unset
    /// or returns true.
    /// </summary>
    internal Func<GameSession, MonsterUnit, bool>? HaloEnemyMonster { get; set; }
    /// <summary>
    /// Number of tracked auras.
    /// </summary>
    internal int HaloCount => _halos.Count;

    /// <summary>
    /// Runtime state of one aura: the carrier and its role id at start, the granting buff's guid
    /// and the rule. It also holds the next tick time, a Busy flag while a reconcile runs, the
    /// refresh horizon, and the affected and desired target sets, which compare targets by
    /// reference.
    /// </summary>
    private sealed class HaloInstance(GameSession carrier, long carrierId, long guid,
        BuffRuleTables.HaloRule rule)
    {
        public GameSession Carrier { get; } = carrier;
        public long CarrierId { get; } = carrierId;
        public long Guid { get; } = guid;
        public BuffRuleTables.HaloRule Rule { get; } = rule;
        public long NextMs;
        public bool Busy;
        /// <summary>
        /// Targets whose aura buff would expire before this time are granted it again.
        /// </summary>
        public long RefreshBefore;
        public HashSet<object> Affected { get; } = new(ReferenceEqualityComparer.Instance);
        public HashSet<object> Desired { get; } = new(ReferenceEqualityComparer.Instance);
    }

    /// <summary>
    /// Orders candidates by squared distance, nearest first.
    /// </summary>
    private sealed class NearestFirst : IComparer<(float Distance, object Target)>
    {
        public static readonly NearestFirst Instance = new();
        public int Compare((float Distance, object Target) a, (float Distance, object Target) b)
            => a.Distance.CompareTo(b.Distance);
    }

    /// <summary>
    /// Only buffs whose config has an aura rule with at least one applied buff start an aura. A
    /// second call for the same guid and carrier is ignored. The first tick is due at once.
    /// </summary>
    private void TrackHalo(GameSession carrier, ActiveBuff buff)
    {
        if (carrier.Role is null || !Rules.Halos.TryGetValue(buff.ConfigId, out var rule)
            || rule.Applied.Length == 0) return;
        foreach (var held in _halos)
            if (held.Guid == buff.Guid && ReferenceEquals(held.Carrier, carrier)) return;
        _halos.Add(new HaloInstance(carrier, carrier.Role.Id, buff.Guid, rule)
            { NextMs = MonsterService.NowMs });
    }

    /// <summary>
    /// The carrier's live buff with this aura's guid, or null once the carrier
    /// changed, died, is loading, or the buff expired.
    /// </summary>
    private static ActiveBuff? CarrierBuff(HaloInstance halo, long now)
    {
        var carrier = halo.Carrier;
        // A changed role id, death or scene loading ends the aura just like the buff running out.
        if (carrier.Role?.Id != halo.CarrierId || carrier.Dead || carrier.SceneLoading) return null;
        foreach (var buff in carrier.Buffs)
        {
            if (buff.Guid == halo.Guid) return buff.ExpireMs > now ? buff : null;
        }
        return null;
    }

    /// <summary>
    /// Iterates backwards so swap-removal of ended auras does not skip entries. Busy auras wait
    /// until their reconcile finishes.
    /// </summary>
    private void TickHalos(long now)
    {
        for (int i = _halos.Count - 1; i >= 0; i--)
        {
            var halo = _halos[i];
            if (halo.Busy || now < halo.NextMs) continue;
            halo.NextMs = now + halo.Rule.TickMs;
            var live = CarrierBuff(halo, now);
            if (live is null)
            {
                // Swap-with-last removal, since the order of _halos does not matter. With Desired
                // emptied, the final reconcile only takes the aura away from affected targets.
                _halos[i] = _halos[^1];
                _halos.RemoveAt(_halos.Count - 1);
                halo.Desired.Clear();
                if (halo.Affected.Count == 0) continue;
                halo.Busy = true;
                _loop.TrackRuntimeDetached("aura end", () => ReconcileHaloAsync(halo, 0));
                continue;
            }

            CollectHaloTargets(halo);
            // Two ticks ahead, but never past the carrier buff's end: with ticks of 1000 ms, now
            // 5000 and the buff ending at 6500, the horizon is 6499.
            halo.RefreshBefore = Math.Min(now + 2L * halo.Rule.TickMs, live.ExpireMs - 1);
            // A reconcile is needed when the target set changed or an affected target's aura buff
            // runs out before the horizon.
            bool change = !halo.Desired.SetEquals(halo.Affected);
            if (!change)
                foreach (var held in halo.Affected)
                    if (!HoldsAura(held, halo, halo.RefreshBefore)) { change = true; break; }
            if (!change) continue;
            // A permanent carrier buff grants an hour. Otherwise the aura lasts for the carrier's
            // remaining time, but at least three ticks.
            long left = live.ExpireMs == long.MaxValue ? 3_600_000 : live.ExpireMs - now;
            int duration = (int)Math.Clamp(left, halo.Rule.TickMs * 3, int.MaxValue);
            halo.Busy = true;
            _loop.TrackRuntimeDetached("aura tick", () => ReconcileHaloAsync(halo, duration));
        }
    }

    /// <summary>
    /// Players within the radius that are alive and not loading join when their hostility matches
    /// the rule. The carrier joins only with IncludeSelf, at distance -1 so it sorts first. Hostile
    /// auras also take living monsters. Beyond TargetMax, candidates are sorted by squared distance
    /// and the nearest kept.
    /// </summary>
    private void CollectHaloTargets(HaloInstance halo)
    {
        var a = halo.Carrier;
        var rule = halo.Rule;
        float x = a.Position.X, z = a.Position.Z;
        long scene = a.WorldScene;
        _haloCandidates.Clear();
        _haloPlayers.Clear();
        _world.CollectPlayers(scene, x, z, rule.Radius, _haloPlayers);
        foreach (var player in _haloPlayers)
        {
            if (player.Role is null || player.Dead || player.SceneLoading) continue;
            if (ReferenceEquals(player, a)) { if (rule.IncludeSelf) _haloCandidates.Add((-1, player)); continue; }
            bool enemy = HaloHostilePlayer?.Invoke(a, player) ?? false;
            if (enemy != rule.Hostile) continue;
            float dx = player.Position.X - x, dz = player.Position.Z - z;
            _haloCandidates.Add((dx * dx + dz * dz, player));
        }
        if (rule.Hostile)
        {
            _haloUnits.Clear();
            _world.Map(scene).CollectNear(x, z, rule.Radius, _haloUnits);
            foreach (var unit in _haloUnits)
            {
                if (unit is not MonsterUnit monster || monster.Dead || monster.Hp <= 0
                    || HaloEnemyMonster?.Invoke(a, monster) == false) continue;
                float dx = monster.X - x, dz = monster.Z - z;
                _haloCandidates.Add((dx * dx + dz * dz, monster));
            }
        }
        if (_haloCandidates.Count > rule.TargetMax)
            _haloCandidates.Sort(NearestFirst.Instance);
        halo.Desired.Clear();
        for (int i = 0; i < _haloCandidates.Count && i < rule.TargetMax; i++)
            halo.Desired.Add(_haloCandidates[i].Target);
    }

    /// <summary>
    /// True only if the target holds every applied config with an expiry after until. A unit
    /// without a buff list holds none.
    /// </summary>
    private bool HoldsAura(object target, HaloInstance halo, long until)
    {
        foreach (var configId in halo.Rule.Applied)
        {
            bool found = false;
            if (target is GameSession player)
            {
                foreach (var buff in player.Buffs)
                    if (buff.ConfigId == configId && buff.ExpireMs > until) { found = true; break; }
            }
            else if (target is WorldUnit unit && _unitBuffs.TryGetValue(unit.Uid, out var buffs))
                foreach (var buff in buffs)
                    if (buff.ConfigId == configId && buff.ExpireMs > until) { found = true; break; }
            if (!found) return false;
        }
        return true;
    }

    /// <summary>
    /// New targets, every target of a King's Grace aura, and targets whose aura ends before
    /// RefreshBefore receive it. Affected then becomes Desired. Busy is cleared in the finally, so
    /// a failed reconcile does not freeze the aura.
    /// </summary>
    private async Task ReconcileHaloAsync(HaloInstance halo, int durationMs)
    {
        // Remove before adding: a leaving target always exits before a joiner is granted.
        try
        {
            foreach (var held in halo.Affected)
                    if (!halo.Desired.Contains(held)) await TakeAuraAsync(held, halo);
        foreach (var target in halo.Desired)
                if (!halo.Affected.Contains(target) || StacksEveryTick(halo)
                    || !HoldsAura(target, halo, halo.RefreshBefore)) await GiveAuraAsync(target, halo, durationMs);
        halo.Affected.Clear();
        halo.Affected.UnionWith(halo.Desired);
        }
        finally
        {
            halo.Busy = false;
        }
    }

    /// <summary>
    /// King's Grace auras re-apply on every reconcile so their slow piles keep growing.
    /// </summary>
    private static bool StacksEveryTick(HaloInstance halo)
        => halo.Rule.Id / 100 == KingsGraceAuraGroup;

    /// <summary>
    /// King's Grace on a unit still in its map re-applies each applied buff. At five slow piles the
    /// aura buffs are taken off and a one-second Stun from the carrier lands. Other targets skip
    /// any config they already hold past RefreshBefore. A zero duration grants nothing.
    /// </summary>
    private async Task GiveAuraAsync(object target, HaloInstance halo, int durationMs)
    {
        if (durationMs <= 0) return;
        if (StacksEveryTick(halo) && target is WorldUnit stacked && _world.Map(stacked.WorldScene).Contains(stacked))
        {
            foreach (int applied in halo.Rule.Applied)
                await AddSupportAsync(stacked, applied, durationMs, halo.CarrierId);
            if (UnitPiles(stacked, KingsGraceSlowGroup) >= KingsGraceStacks)
            {
                await TakeAuraAsync(stacked, halo);
                await AddSupportAsync(stacked, Stun, KingsGraceStunMs, halo.CarrierId);
            }
            return;
        }
        foreach (int id in halo.Rule.Applied)
        {
            if (target is GameSession player)
            {
                if (player.Role is null || player.Buffs.Any(b => b.ConfigId == id
                    && b.ExpireMs > halo.RefreshBefore)) continue;
                await AddAsync(player, id, durationMs, halo.CarrierId);
            }
            else if (target is WorldUnit unit && _world.Map(unit.WorldScene).Contains(unit))
            {
                if (_unitBuffs.TryGetValue(unit.Uid, out var held)
                    && held.Any(b => b.ConfigId == id && b.ExpireMs > halo.RefreshBefore)) continue;
                await AddSupportAsync(unit, id, durationMs, halo.CarrierId);
            }
        }
    }

    /// <summary>
    /// Removes only buffs from this carrier, so another carrier's copy of the same aura stays.
    /// </summary>
    private async Task TakeAuraAsync(object target, HaloInstance halo)
    {
        foreach (int id in halo.Rule.Applied)
        {
            if (target is GameSession player)
            {
                if (player.Buffs.FirstOrDefault(b => b.ConfigId == id && b.SourceId == halo.CarrierId)
                    is { } own) await RemoveAsync(player, own);
            }
            else if (target is WorldUnit unit && _unitBuffs.TryGetValue(unit.Uid, out var held)
                && held.FirstOrDefault(b => b.ConfigId == id && b.SourceId == halo.CarrierId)
                    is { } own) await RemoveUnitBuffAsync(unit, own);
        }
    }

    /// <summary>Freeze, petrify, sleep and Lex Aeterna break when the carrier is hit.</summary>
    private static bool BreaksOnDamage(ActiveBuff buff)
    {
        // Matches by group from ConfigId / 100. For non-guardian buffs it also matches by state
        // ordinal 11, 12 or 19, the states that StateFor gives freeze, petrify and sleep.
        int group = buff.ConfigId / 100;
        return group is FreezeGroup or PetrifyGroup or SleepGroup or LexAeternaGroup
            || (!buff.IsGuardianOwned && buff.StateOrdinal
                is 11 or 12 or DisplacementImmunityCategory);
    }

    /// <summary>Removes the hit-breakable controls from a player.</summary>
    internal async Task BreakHitControlsAsync(GameSession player)
    {
        // Each broken buff may convert through its row's _kLogicData pair, follow-up config and
        // duration in ms, into a new buff with the same source and ownership.
        foreach (var buff in player.Buffs.Where(BreaksOnDamage).ToArray())
        {
            await RemoveAsync(player, buff);
            if (_data.Row("BuffConfig", buff.ConfigId) is not { } row) continue;
            var conversion = GuardianPetRules.Numbers(row, "_kLogicData");
            // _kLogicData names a follow-up buff and its duration.
            if (conversion.Length != 2 || conversion[1] <= 0) continue;
            if (buff.IsGuardianOwned) await AddGuardianAsync(player, (int)conversion[0],
                (int)conversion[1], buff.SourceId);
            else await AddAsync(player, (int)conversion[0], (int)conversion[1], buff.SourceId);
        }
    }

    /// <summary>
    /// Unit counterpart: the same conversion, through the unit add paths with multiplier 1 for
    /// guardian-owned follow-ups.
    /// </summary>
    internal async Task BreakHitControlsAsync(WorldUnit unit)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return;
        foreach (var buff in buffs.Where(BreaksOnDamage).ToArray())
        {
            await RemoveUnitBuffAsync(unit, buff);
            if (_data.Row("BuffConfig", buff.ConfigId) is not { } row) continue;
            var conversion = GuardianPetRules.Numbers(row, "_kLogicData");
            if (conversion.Length != 2 || conversion[1] <= 0) continue;
            if (buff.IsGuardianOwned) await AddGuardianAsync(unit, (int)conversion[0],
                (int)conversion[1], buff.SourceId, 1);
            else await AddSupportAsync(unit, (int)conversion[0], (int)conversion[1], buff.SourceId);
        }
    }

    /// <summary>DeclineImmuneDeath's callback: CombatService injects its death handling after construction.</summary>
    public Func<GameSession, Task>? ImmuneDeathDeclined { get; set; }
    /// <summary>CombatService death interceptor, tried when no buff prevents the lethal hit.</summary>
    internal Func<GameSession, Task<bool>>? PassiveLethalSave { get; set; }
    /// <summary>
    /// Tries the saves in order. A pending unexpired offer or an immune-recovery window keeps the
    /// player alive. Next, a passive save buff is consumed and HP set to 30% or 100% of stat 101.
    /// Next, an off-cooldown buff of group 20520 or 20521 opens an offer. Finally PassiveLethalSave
    /// decides.
    /// </summary>
    public async Task<bool> TryPreventLethalAsync(GameSession p)
    {
        if (p.Role is null || p.Dead) return false;
        long now = MonsterService.NowMs;
        if (p.ImmuneDeathOffer is { } pending)
        {
            if (pending.ExpiresMs > now) return true;
            // An expired offer is cleared here so the remaining checks can run.
            p.ImmuneDeathOffer = null;
        }
        if (p.ImmuneRecoveryUntilMs > now) return true;
        var active = p.Buffs.Where(b => b.ExpireMs > now).ToList();
        var passive = active.FirstOrDefault(b => b.ConfigId is 1430501 or 15400401 or 16340401);
        if (passive is not null)
        {
            int percent = passive.ConfigId == 16340401 ? 100 : 30;
            await RemoveAsync(p, passive);
            var sheet = _character.Stats(p);
            await _character.SetHpSpAsync(p, Math.Max(1, sheet[101] * percent / 100),
                null);
            return true;
        }
        var choice = active.FirstOrDefault(b => _data.Row("BuffConfig", b.ConfigId) is { } row
            && GameData.Int(row, "_iBuffID") is 20520 or 20521
            && p.BuffEffectCds.GetValueOrDefault(b.Guid) <= now);
        if (choice is null) return PassiveLethalSave is not null && await PassiveLethalSave(p);
        // The confirm window comes from PublicParamConfig, defaults to 5000 ms and is clamped to 1
        // to 30 s.
        long confirmMs = _data.Table("PublicParamConfig").TryGetValue("ImmuneDeadConfirmTimeMs", out var confirm)
            ? (long)GameData.Number(confirm).GetValueOrDefault(5000) : 5000;
        confirmMs = Math.Clamp(confirmMs, 1000, 30000);
        p.ImmuneDeathOffer = new(choice.Guid, choice.ConfigId, now + confirmMs);
        long cooldown = InternalCooldownMs(choice.ConfigId);
        // The internal cooldown starts when the offer opens, so a declined offer still uses up the
        // buff's cooldown.
        if (cooldown > 0) { p.BuffEffectCds[choice.Guid] = now + cooldown; await p.SendGameAsync(BuffEffectCd, new BuffEffectCdNotify { BuffGuid = choice.Guid, StartTimestampMs = now, EndTimestampMs = now + cooldown }); }
        // HP is held at 1 while the offer is pending. RefreshControlAsync then sets the
        // immune-death status bit and forbids ordinal 9.
        await _character.SetHpSpAsync(p, 1, null);
        await RefreshControlAsync(p);
        await p.SendGameAsync(ImmuneDeathNotify, new PlayerOnEnterImmuneDeadNotify { BuffConfigId = choice.ConfigId, ExpireTimestampMs = p.ImmuneDeathOffer.ExpiresMs });
        return true;
    }

    /// <summary>The player's answer to a pending immune-death offer: revive or die.</summary>
    public async Task ConfirmImmuneDeathAsync(GameSession p, PlayerConfirmImmuneDeadReq req)
    {
        // Answers 82 when there is no offer, the offer has expired or the player is dead.
        // Declining, or a missing row, ends in death through DeclineImmuneDeathAsync.
        var offer = p.ImmuneDeathOffer;
        bool valid = offer is not null && offer.ExpiresMs >= MonsterService.NowMs && !p.Dead;
        await p.SendGameAsync(ImmuneDeathConfirm, new PlayerConfirmImmuneDeadRsp { Result = valid ? 0 : 82 });
        if (!valid) return;
        p.ImmuneDeathOffer = null;
        if (!req.IsConfirm)
        {
            await DeclineImmuneDeathAsync(p);
            return;
        }
        var sheet = _character.Stats(p);
        if (_data.Row("BuffConfig", offer!.BuffConfigId) is not { } row)
        {
            await DeclineImmuneDeathAsync(p);
            return;
        }
        int group = (int)GameData.Int(row, "_iBuffID");
        var description = row.GetProperty("_iDescription");
        // The revive percent is the second description value (default 100), clamped to 1..100.
        int percent = (int)Math.Clamp(DescriptionNumber(description, 1, 100), 1, 100);
        // Group 20520 enters a 3 s immune recovery at 1 HP and keeps the fifth description value
        // (default 20) for EndImmuneRecoveryAsync. Other groups revive at once and may add the
        // post-revive reduction.
        if (group == 20520)
        {
            p.ImmuneRecoveryUntilMs = MonsterService.NowMs + 3000;
            p.ImmuneRecoveryPercent = (int)Math.Clamp(DescriptionNumber(description, 4, 20), 1, 100);
            await _character.SetHpSpAsync(p, 1, null);
        }
        else
        {
            await _character.SetHpSpAsync(p, Math.Max(1, sheet[101] * percent / 100),
                Math.Max(1, sheet[102] * percent / 100));
            await ReduceDamageAfterReviveAsync(p, new BuffConfig(row));
        }
        await RefreshControlAsync(p);
    }

    /// <summary>
    /// Needs the ReducesAfterRevive category and a parsable fourth DescData entry, read as seconds:
    /// 2.5 gives a 2500 ms ReviveReduction buff from the player itself.
    /// </summary>
    private async Task ReduceDamageAfterReviveAsync(GameSession p, BuffConfig revive)
    {
        if (!revive.BuffCategory.Contains(ReducesAfterRevive) || revive.DescData is not [_, _, _, var text, ..]
            || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) return;
        await AddAsync(p, ReviveReduction, (int)(seconds * 1000), p.Role.Id);
    }

    /// <summary>
    /// Reads the entry at index from the _iDescription array as an invariant-culture number.
    /// Returns the fallback when the array is too short or the entry cannot be parsed.
    /// </summary>
    private static double DescriptionNumber(JsonElement description, int index, double fallback)
        => description.ValueKind == JsonValueKind.Array && description.GetArrayLength() > index
            && double.TryParse(description[index].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
                ? value : fallback;

    /// <summary>
    /// Minutes from the description, the sixth entry for group 20520 and the third otherwise,
    /// converted to ms: 2 becomes 120000. A missing row or entry means no cooldown.
    /// </summary>
    private long InternalCooldownMs(int configId)
    {
        if (_data.Row("BuffConfig", configId) is not { } row) return 0;
        var description = row.GetProperty("_iDescription");
        int group = (int)GameData.Int(row, "_iBuffID");
        return (long)(DescriptionNumber(description, group == 20520 ? 5 : 2, 0) * 60000);
    }

    /// <summary>
    /// Control bits are refreshed first, dropping the immune-death bit now that the offer is gone.
    /// Then HP goes to 0 and the death callback runs; if it is unset, only an error is logged.
    /// </summary>
    private async Task DeclineImmuneDeathAsync(GameSession p)
    {
        await RefreshControlAsync(p);
        await _character.SetHpSpAsync(p, 0, null);
        if (ImmuneDeathDeclined is null) _log.LogError("Immune-death decline has no CombatService death callback for {Name}", p.Role?.Name);
        else await ImmuneDeathDeclined(p);
    }

    /// <summary>
    /// Each timer is cleared before its follow-up is posted, so a later tick does not post it
    /// again. The recovery percent is captured before it is zeroed.
    /// </summary>
    private void TickImmuneDeath(GameSession p, long now)
    {
        if (p.ImmuneDeathOffer is { } pending && pending.ExpiresMs < now)
        {
            p.ImmuneDeathOffer = null;
            _loop.TrackLegacyDetached("immune death decline", () => DeclineImmuneDeathAsync(p));
        }
        if (p.ImmuneRecoveryUntilMs > 0 && p.ImmuneRecoveryUntilMs <= now)
        {
            p.ImmuneRecoveryUntilMs = 0;
            int percent = p.ImmuneRecoveryPercent;
            p.ImmuneRecoveryPercent = 0;
            _loop.TrackLegacyDetached("immune recovery end", () => EndImmuneRecoveryAsync(p, percent));
        }
    }

    /// <summary>
    /// Skipped if the player has died or lost its role. Otherwise HP and SP are restored to the
    /// stored percent of stats 101 and 102, at least 1 each, and the recovery bits are cleared.
    /// </summary>
    private async Task EndImmuneRecoveryAsync(GameSession p, int percent)
    {
        if (p.Role is null || p.Dead) return;
        var sheet = _character.Stats(p);
        await _character.SetHpSpAsync(p, Math.Max(1, sheet[101] * percent / 100),
            Math.Max(1, sheet[102] * percent / 100));
        await RefreshControlAsync(p);
    }

    /// <summary>
    /// Buff save/restore across logout: timed rows with _iOffline == 2 that are
    /// not cleared on scene change persist at their remaining duration.
    /// </summary>
    private BuffConfig? SurvivesLogout(int configId)
    {
        // Rows with _iOffline 2, no _iSceneClear and a positive _iTime survive logout. Any other
        // row, or a missing one, returns null.
        if (_data.Row("BuffConfig", configId) is not { } row) return null;
        var buff = new BuffConfig(row);
        return buff.Offline == 2 && buff.SceneClear == 0 && buff.Time > 0 ? buff : null;
    }

    /// <summary>Serialized surviving buffs of the player, with their attribute changes.</summary>
    internal byte[] OfflineState(GameSession p)
    {
        // Shields and passive, totem-owned or guardian-owned buffs are not saved. Changes are
        // stored already scaled, so restoring keeps the amounts they had.
        long now = MonsterService.NowMs;
        return JsonSerializer.SerializeToUtf8Bytes(new OfflineBuffState([.. p.Buffs
            .Where(b => !b.IsPassive && !b.IsTotemOwned && !b.IsGuardianOwned
                && b.ShieldRemaining == 0 && b.ExpireMs > now && SurvivesLogout(b.ConfigId) is not null)
            .Select(b => new OfflineBuff(b.ConfigId, b.ExpireMs, b.DurationMs, b.SourceId, b.PileCount,
                [.. b.Changes.Select(c => new OfflineChange(c.AttrType, c.Amount))])) ]));
    }

    /// <summary>
    /// Malformed data is ignored entirely. Entries whose stored expiry has passed, or whose row no
    /// longer survives logout, are skipped. The rest get fresh guids, restart periodic and aura
    /// tracking, and are not announced here.
    /// </summary>
    internal void RestoreOffline(GameSession p, byte[]? state)
    {
        if (state is null) return;
        OfflineBuff[]? buffs;
        try { buffs = JsonSerializer.Deserialize<OfflineBuffState>(state)?.Buffs; } catch (JsonException) { return; }
        long now = MonsterService.NowMs;
        foreach (var b in buffs ?? [])
        {
            if (b.ExpireMs <= now || SurvivesLogout(b.ConfigId) is not { } row) continue;
            var buff = new ActiveBuff(Interlocked.Increment(ref _guids), b.ConfigId, b.ExpireMs, b.DurationMs,
                [.. b.Changes.Select(c => (c.Attr, c.Value))], b.SourceId, b.PileCount, false, false,
                StateFor(b.ConfigId, (int)row.BuffId, false), true);
            p.Buffs.Add(buff);
            TrackPeriodic(p, null, buff);
            TrackHalo(p, buff);
        }
    }

    /// <summary>
    /// Snapshot of a damage source's attack values, level and element, with its session when the
    /// source is a player.
    /// </summary>
    public sealed record PeriodicSource(long Uid, long Atk, long Matk, int Level, int Element, GameSession? Player);

    /// <summary>Resolves the live source of a periodic damage buff by source id and scene.</summary>
    internal Func<long, long, PeriodicSource?>? ResolvePeriodicSource { get; set; }
    /// <summary>Callback for each periodic tick of a live buff.</summary>
    internal Func<PeriodicEffect, ActiveBuff, Task>? PeriodicTick { get; set; }
    /// <summary>
    /// Number of tracked periodic effects.
    /// </summary>
    internal int PeriodicCount => _periodic.Count;
    /// <summary>
    /// Mutable tick state of one periodic buff: its rule, its target (a player or a unit with its
    /// id), the buff guid, the resolved source, the next due time and a Busy flag while a tick
    /// runs.
    /// </summary>
    internal sealed class PeriodicEffect
    {
        public required BuffRuleTables.PeriodicRule Rule { get; init; }
        public GameSession? Player { get; init; }
        public WorldUnit? Unit { get; init; }
        public required long TargetId { get; init; }
        public required long Guid { get; init; }
        public PeriodicSource? Source { get; set; }
        public long NextMs { get; set; }
        public bool Busy { get; set; }
    }

    /// <summary>Starts the periodic cadence of a buff, or refreshes the source of the one already tracked.</summary>
    private void TrackPeriodic(GameSession? player, WorldUnit? unit, ActiveBuff buff)
    {
        // Damage effects need a resolved source; without one nothing is tracked. A buff already
        // tracked by guid, such as a refreshed instance, only updates its source.
        if (!Rules.Periodic.TryGetValue(buff.ConfigId, out var rule)) return;
        // Exactly one of player and unit is given; the unit is used when there is no player.
        long scene = player?.WorldScene ?? unit!.WorldScene;
        var source = rule.Kind == BuffRuleTables.PeriodicKind.Damage
            ? ResolvePeriodicSource?.Invoke(buff.SourceId, scene) : null;
        if (_periodicByGuid.TryGetValue(buff.Guid, out var held))
        {
            if (source is not null) held.Source = source;
            return;
        }
        if (rule.Kind == BuffRuleTables.PeriodicKind.Damage && source is null) return;
        var effect = new PeriodicEffect
        {
            Rule = rule, Player = player, Unit = unit,
            TargetId = player?.Role?.Id ?? unit!.Uid,
            Guid = buff.Guid,
            Source = source,
            // A restored buff must not fire before one interval has passed.
            NextMs = buff.ExpireMs - buff.DurationMs
                + Math.Min(rule.IntervalMs, Math.Max(0, buff.DurationMs)),
        };
        // Added to both the scan list and the guid index so refreshes find the existing effect.
        _periodic.Add(effect); _periodicByGuid[buff.Guid] = effect;
    }

    /// <summary>
    /// The live buff an effect tracks, or null once its player changed or the buff is gone.
    /// </summary>
    private ActiveBuff? LiveBuff(PeriodicEffect effect)
    {
        // For players, the role id must still match the one tracked, or the effect is treated as
        // gone.
        var player = effect.Player;
        if (player is not null)
        {
            if (player.Role?.Id != effect.TargetId) return null;
            foreach (var buff in player.Buffs) if (buff.Guid == effect.Guid) return buff;
            return null;
        }
        if (!_unitBuffs.TryGetValue(effect.TargetId, out var buffs)) return null;
        foreach (var buff in buffs) if (buff.Guid == effect.Guid) return buff;
        return null;
    }

    /// <summary>
    /// Fires each due periodic effect once and drops effects whose buff is gone.
    /// </summary>
    private void TickPeriodic(long now)
    {
        // An effect is dropped when its buff is gone or its next tick would fall after the buff's
        // expiry. A missed cadence resets to now plus one interval instead of firing repeatedly:
        // NextMs 1000, interval 500, now 2200 gives 2700. The buff as found at scheduling time
        // goes to the callback.
        for (int index = _periodic.Count - 1; index >= 0; index--)
        {
            var effect = _periodic[index];
            if (effect.Busy || now < effect.NextMs) continue;
            var live = LiveBuff(effect);
            if (live is null || effect.NextMs > live.ExpireMs)
            {
                _periodic[index] = _periodic[^1]; _periodic.RemoveAt(_periodic.Count - 1);
                _periodicByGuid.Remove(effect.Guid);
                continue;
            }
            effect.NextMs += effect.Rule.IntervalMs;
            if (effect.NextMs <= now) effect.NextMs = now + effect.Rule.IntervalMs;
            // Without a callback the cadence still advances, but nothing fires.
            var tick = PeriodicTick;
            if (tick is null) continue;
            effect.Busy = true;
            _loop.TrackRuntimeDetached("periodic buff tick", async () =>
            {
                try { await tick(effect, live); }
                finally { effect.Busy = false; }
            });
        }
    }

    // ---- shields --------------------------------------------------------

    /// <summary>Sums the live shield amounts, saturating at long.MaxValue.</summary>
    private static long LiveShield(IEnumerable<ActiveBuff> buffs)
        => buffs.Where(b => b.ExpireMs > MonsterService.NowMs && b.ShieldRemaining > 0)
            .Aggregate(0L, (total, buff) => buff.ShieldRemaining > long.MaxValue - total
                ? long.MaxValue : total + buff.ShieldRemaining);

    /// <summary>
    /// A single buff's shield counts only while the buff is live; null gives 0.
    /// </summary>
    private static long LiveShield(ActiveBuff? buff)
        => buff is not null && buff.ExpireMs > MonsterService.NowMs ? buff.ShieldRemaining : 0;

    // AOI property 2003 carries the player's total live shield.
    private IEnumerable<(int Idx, long Data)> SupportShieldProperties(GameSession player)
    {
        yield return (2003, LiveShield(player.Buffs));
    }
    /// <summary>
    /// Same total that property 2003 reports for the player.
    /// </summary>
    public long ShieldAmount(GameSession player) => LiveShield(player.Buffs);
    public long ShieldAmount(WorldUnit unit)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs) ? LiveShield(buffs) : 0;

    /// <summary>Guardian-owned buffs and negative buffs with changes count in a unit's combat stats.</summary>
    private bool CountsInUnitStats(ActiveBuff buff) => buff.ExpireMs > MonsterService.NowMs
        && (buff.IsGuardianOwned
            || buff.Changes.Count > 0 && BuffConfig.Get(_data, buff.ConfigId) is { Type: 2 });

    /// <summary>Attribute changes of a unit's buffs that count in its combat stats.</summary>
    internal IEnumerable<(long Attr, double Value)> UnitCombatAttributes(WorldUnit unit)
        => !_unitBuffs.TryGetValue(unit.Uid, out var buffs) ? []
            : buffs.Where(CountsInUnitStats)
                .SelectMany(b => b.Changes.Select(change => (change.AttrType, change.Amount))).ToArray();

    /// <summary>Guardian- and totem-owned buffs, and buffs from sources in the own-damage id range.</summary>
    internal static bool HasOwnDamagePath(ActiveBuff buff) => buff.IsGuardianOwned
        || buff.IsTotemOwned || buff.SourceId is >= 0x8000000000000L and < 0x10000000000000L;

    /// <summary>
    /// Sums the change amounts per attribute over those buffs and computes a sheet from them
    /// through StatCalculator.
    /// </summary>
    internal StatSheet OwnDamagePathAttributes(GameSession p)
    {
        var rows = new Dictionary<int, double>();
        foreach (var buff in p.Buffs.Where(HasOwnDamagePath))
            foreach (var (attribute, value) in buff.Changes)
                rows[(int)attribute] = rows.GetValueOrDefault((int)attribute) + value;
        return StatCalculator.Compute(rows, _data);
    }

    /// <summary>
    /// True when any live buff would contribute to the unit's combat attributes.
    /// </summary>
    internal bool HasUnitCombatBuffs(WorldUnit unit)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs) && buffs.Any(CountsInUnitStats);

    /// <summary>Every live attribute change on a unit -- monsters resolve their sheet through here.</summary>
    public IEnumerable<(long Attr, double Value)> UnitAttributes(WorldUnit unit)
    {
        // Unlike UnitCombatAttributes, every live buff counts here, including passive and positive
        // ones.
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return [];
        return buffs.Where(b => b.ExpireMs > MonsterService.NowMs)
            .SelectMany(b => b.Changes.Select(change => (change.AttrType, change.Amount))).ToArray();
    }

    /// <summary>Longest remaining time of matching unit buffs from one source.</summary>
    internal int UnitBuffRemainingMs(WorldUnit unit, int configId, long sourceId)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs)
            ? (int)Math.Clamp(buffs.Where(b => b.ConfigId == configId && b.SourceId == sourceId)
                .Select(b => b.ExpireMs - MonsterService.NowMs).DefaultIfEmpty().Max(), 0, int.MaxValue) : 0;

    /// <summary>
    /// Merges into masks the entity may already carry, adding bits into the first mask word instead
    /// of replacing it. A unit without a buff list is left untouched.
    /// </summary>
    public void PopulateEntity(WorldUnit unit, EntityBase entity)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return;
        var status = UnitStatus(unit);
        if (status != 0)
        {
            entity.ObjState ??= new AoiObjStateInfo { Data = new CommonBigMask() };
            if (entity.ObjState.Data.Values.Count == 0) entity.ObjState.Data.Values.Add(0UL);
            entity.ObjState.Data.Values[0] |= status;
        }
        var forbidden = UnitForbiddenMask(unit);
        if (forbidden != 0)
        {
            entity.ObjForbid ??= new AoiObjForbidInfo { Data = new CommonBigMask() };
            if (entity.ObjForbid.Data.Values.Count == 0) entity.ObjForbid.Data.Values.Add(0UL);
            entity.ObjForbid.Data.Values[0] |= forbidden;
        }
        var stagger = UnitStaggerMask(unit);
        if (stagger != 0) entity.ObjStagger = new() { StaggerMask = stagger };
        var visible = buffs.Where(b => b.ExpireMs > MonsterService.NowMs && (!b.IsPassive || b.ShowIcon)).ToArray();
        if (visible.Length > 0) (entity.BuffData ??= new()).AddBuffs.Add(visible.Select(Wire));
        long shield = ShieldAmount(unit);
        // An existing 2003 entry is overwritten even with 0. A new entry is added only for a
        // positive shield.
        if (entity.Property.FirstOrDefault(p => p.Idx == 2003) is { } held) held.Data = shield;
        else if (shield > 0) entity.Property.Add(new AoIProperty { Idx = 2003, Data = shield });
    }

    // ---- shield absorption ----------------------------------------------

    /// <summary>
    /// Absorbs damage with the player's live shields, oldest first; magic damage skips physical-only shields.
    /// </summary>
    public async Task<long> AbsorbAsync(GameSession target, long damage, bool magic = false)
    {
        // Returns the damage left after shields. Expired shields are removed first. Live shields
        // then absorb in guid order, removing each one that is used up.
        if (damage <= 0) return 0;
        if (target.Role is null) return damage;
        foreach (var expired in target.Buffs.Where(b => b.ShieldRemaining > 0 && b.ExpireMs <= MonsterService.NowMs).ToArray())
            await RemoveAsync(target, expired);
        foreach (var buff in target.Buffs.Where(b => b.ShieldRemaining > 0
            && b.ExpireMs > MonsterService.NowMs && (!magic || !PhysicalOnly(b)))
            .OrderBy(b => b.Guid).ToArray())
        {
            // Example: 150 damage against shields of 100 and 80 removes the first, leaves 30 on
            // the second and returns 0.
            long absorbed = Math.Min(damage, buff.ShieldRemaining);
            damage -= absorbed;
            if (absorbed == buff.ShieldRemaining) await RemoveAsync(target, buff);
            else
            {
                // The buff is replaced at the same index so the list order holds. The stat refresh
                // updates the shield property for the client.
                target.Buffs[target.Buffs.IndexOf(buff)] = buff with { ShieldRemaining = buff.ShieldRemaining - absorbed };
                await _character.RefreshStatsAsync(target);
            }
            if (damage == 0) break;
        }
        return damage;
    }

    private bool PhysicalOnly(ActiveBuff buff)
        => BuffConfig.Get(_data, buff.ConfigId) is { } config
            && SkillShieldRules.AbsorbsPhysicalOnly(config);

    /// <summary>Absorbs damage with a unit's live shields, oldest first.</summary>
    public async Task<long> AbsorbAsync(WorldUnit target, long damage)
    {
        // Unit counterpart without the magic filter. A partly used shield pushes the new total as
        // property 2003 to viewers.
        if (damage <= 0) return 0;
        if (!_unitBuffs.TryGetValue(target.Uid, out var buffs)) return damage;
        foreach (var expired in buffs.Where(b => b.ShieldRemaining > 0 && b.ExpireMs <= MonsterService.NowMs).ToArray())
            await RemoveUnitBuffAsync(target, expired);
        foreach (var buff in buffs.Where(b => b.ShieldRemaining > 0 && b.ExpireMs > MonsterService.NowMs)
            .OrderBy(b => b.Guid).ToArray())
        {
            long absorbed = Math.Min(damage, buff.ShieldRemaining);
            damage -= absorbed;
            if (absorbed == buff.ShieldRemaining) await RemoveUnitBuffAsync(target, buff);
            else
            {
                buffs[buffs.IndexOf(buff)] = buff with { ShieldRemaining = buff.ShieldRemaining - absorbed };
                await _world.ToUnitViewersAsync(target, AoiAttrChange, new AOIAttrChange
                {
                    EntityUuid = (ulong)target.Uid, Property = { new AoIProperty { Idx = 2003, Data = ShieldAmount(target) } },
                });
            }
            if (damage == 0) break;
        }
        return damage;
    }

    /// <summary>Clears the unit's whole buff set.</summary>
    public async Task ClearUnitAsync(WorldUnit unit)
    {
        // Removes every buff through RemoveUnitBuffAsync, so viewers get one notice per buff and
        // the unit is forgotten when the list empties.
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return;
        foreach (var buff in buffs.ToArray()) await RemoveUnitBuffAsync(unit, buff);
    }

    /// <summary>
    /// Forgets the unit as soon as its list empties, before the notices. Property 2003 is then
    /// computed with no list and reads 0.
    /// </summary>
    private async Task RemoveUnitBuffAsync(WorldUnit unit, ActiveBuff buff)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs) || !buffs.Remove(buff)) return;
        if (buffs.Count == 0) ForgetUnit(unit.Uid);
        await _world.ToUnitViewersAsync(unit, BuffRemove, new BuffRemoveNotify { UnitId = unit.Uid, BuffGuids = { buff.Guid } });
        var change = new AOIAttrChange { EntityUuid = (ulong)unit.Uid, BuffInfo = new AoIBuffInfo { RemoveBuffs = { buff.Guid } } };
        if (buff.ShieldRemaining > 0) change.Property.Add(new AoIProperty { Idx = 2003, Data = ShieldAmount(unit) });
        await _world.ToUnitViewersAsync(unit, AoiAttrChange, change);
        if (buff.Changes.Count > 0 || buff.StateOrdinal > 0)
            foreach (var changed in UnitChanged) await changed(unit);
    }

    /// <summary>
    /// Permanent unit buffs never expire, keep only non-zero attribute pairs, carry no state
    /// ordinal, and are deduplicated by config among passives.
    /// </summary>
    public async Task AddPermanentAsync(WorldUnit unit, int configId, long sourceId)
    {
        if (_data.Row("BuffConfig", configId) is not { } row || GameData.Int(row, "_iBuffID") <= 0) return;
        var buffs = UnitBuffList(unit);
        if (buffs.Any(b => b.ConfigId == configId && b.IsPassive)) return;
        var buff = new ActiveBuff(Interlocked.Increment(ref _guids), configId, long.MaxValue, 0,
            [.. GameData.Pairs(row, "_kChangeAttri").Where(c => c.Value != 0)], sourceId, 1, true, false, 0, true);
        buffs.Add(buff);
        var info = Wire(buff);
        await _world.ToUnitViewersAsync(unit, BuffUpdate, new BuffUpdateNotify { UnitId = unit.Uid, Buffs = { info } });
        await _world.ToUnitViewersAsync(unit, AoiAttrChange, new AOIAttrChange
        { EntityUuid = (ulong)unit.Uid, BuffInfo = new AoIBuffInfo { AddBuffs = { info } } });
        if (buff.Changes.Count > 0) foreach (var changed in UnitChanged) await changed(unit);
    }

    /// <summary>Live unit buffs for rule evaluation.</summary>
    internal IReadOnlyList<ActiveBuff> UnitBuffs(WorldUnit unit)
        => _unitBuffs.TryGetValue(unit.Uid, out var buffs) ? buffs : [];

    /// <summary>
    /// Removes every instance with this config, from any source.
    /// </summary>
    public async Task RemoveUnitConfigAsync(WorldUnit unit, int configId)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) return;
        foreach (var buff in buffs.Where(b => b.ConfigId == configId).ToArray()) await RemoveUnitBuffAsync(unit, buff);
    }

    /// <summary>
    /// Creates the list on demand and records the unit object on every call, so Tick can notify
    /// viewers when buffs expire.
    /// </summary>
    private List<ActiveBuff> UnitBuffList(WorldUnit unit)
    {
        if (!_unitBuffs.TryGetValue(unit.Uid, out var buffs)) _unitBuffs[unit.Uid] = buffs = [];
        _unitOwners[unit.Uid] = unit;
        return buffs;
    }

    /// <summary>Drops every trace of a unit's buff set -- called when its entity leaves the scene.</summary>
    private void ForgetUnit(long uid)
    {
        // Removes both the buff list and the owner record.
        _unitBuffs.Remove(uid);
        _unitOwners.Remove(uid);
    }
    /// <summary>
    /// JSON shapes for OfflineState and RestoreOffline. Each change is stored as an attribute and
    /// its already-scaled value.
    /// </summary>
    private sealed record OfflineChange(long Attr, double Value);
    private sealed record OfflineBuff(int ConfigId, long ExpireMs, int DurationMs, long SourceId, int PileCount, OfflineChange[] Changes);
    private sealed record OfflineBuffState(OfflineBuff[] Buffs);
}
