/*
 * Fills the lookup tables of TalentProcs once, in its static constructor. They are charge entries,
 * buff bonuses, talent-to-buff pairs, while-active mappings, positional Rule entries, a single
 * standalone Rule, per-enemy-hit entries, a set of joint-break ids and cast-reset lists. Most
 * tables are dictionaries keyed by seven-digit long ids, with values that mix named constants such
 * as Smite, Pierce or AuraBlade with a few raw numbers. The runtime finishes this constructor
 * before any static member of the type is first used, so no reader can see a partly built table.
 * Entries are built with positional constructors and tuples, so what each value means depends only
 * on its argument position.
 */
using System.Collections.Generic;

namespace LansaNix.Server.Game;

public sealed partial class TalentProcs
{
    /// <summary>
    /// The runtime runs this once per process, under its own lock, before the first access to any
    /// static member. If any initializer here throws, the type fails with
    /// TypeInitializationException, and every later use of TalentProcs fails the same way.
    /// </summary>
    static TalentProcs()
    {
        // Indexer-style initializers ([key] = value) call the dictionary's setter. A repeated key
        // therefore silently replaces the earlier entry instead of throwing as Add would, and this
        // holds for every dictionary in this constructor. In Charges, the third argument is true
        // only for the Grimtooth entry. The fifth and sixth arguments are set, to 1 and 2, only
        // for SoulDestroyer and MagicCrasher.
        Charges = new Dictionary<long, Charge>
        {
            [1153201] = new([Smite], 0, false, null, null, null),
            [1123101] = new([SpiralPierce], null, false, null, null, null),
            [1524701] = new([SoulDestroyer], 0, false, null, 1, 2),
            [1246201] = new([MagicCrasher], 0, false, null, 1, 2),
            [1523301] = new([Grimtooth], null, true, 1, null, null),
        };

        // Each value pairs one buff with an array of (Msg, Decay) effects, so a single key can
        // carry several effects even though both entries here hold just one.
        BuffBonuses = new Dictionary<long, (long Buff, (long Msg, int Decay)[] Effects)>
        {
            // Both keys point at the same MysticalAmplification buff and differ only in the
            // effect's Msg. One uses the CastSpeed constant and the other a raw number. Decay is 0
            // in both.
            [1249201] = (MysticalAmplification,
                [(CastSpeed, 0)]),
            [1249301] = (MysticalAmplification,
                [(1043, 0)]),
        };

        // The tuple's second item is a nullable bool, so it has three states, and callers must
        // treat null separately from false. Here 1611001 maps to true, 1611101 to false and the
        // other four keys to null.
        TalentBuffs = new Dictionary<long, (long, bool?)>
        {
            // Keys and values come in consecutive pairs, for example 1601001 and 1601101, which
            // map to 1643201 and 1643301.
            [1601001] = (1643201, null),
            [1601101] = (1643301, null),
            [1611001] = (1647201, true),
            [1611101] = (1647301, false),
            [1621001] = (1649201, null),
            [1621101] = (1649301, null),
        };

        // Several keys share one value: three map to AuraBlade, two to AutoGuard, two to
        // BattleChant and one to Sacrifice. A reverse lookup from a value back to a key is
        // therefore not unique.
        WhileActive = new Dictionary<long, long>
        {
            [1123301] = AuraBlade, [1123501] = AuraBlade,
            [1123701] = AuraBlade, [1153701] = AutoGuard,
            [1153901] = AutoGuard, [1155001] = BattleChant,
            [1154801] = BattleChant, [1153501] = Sacrifice,
        };

        // Every Rule takes 29 positional arguments, so adding, dropping or reordering one shifts
        // the meaning of all the arguments after it. In this table, the second argument is true
        // exactly when the first, the skill list, is empty. 1112401 shows this with [] and true,
        // while 1112101 has [Pierce] and false. The 22nd argument is 1 in every entry except
        // 1524201, where it is 6, and 1640301, where it is 4. The 25th to 27th arguments are set
        // only for HammerFall (Stun, 3, 4), and the 28th only for 1155401 (ShieldBoomerang).
        Rules = new Dictionary<long, Rule>
        {
            [1112101] = new([Pierce], false, 0, 0, 3, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1112201] = new([Pierce], false, 0, 0, 5, 1, null, 2, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1112301] = new([BowlingBash], false, 0, 0, null, null, null, null, false, true, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1112401] = new([], true, 3, 0, 3, null, null, null, false, false, true, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1112601] = new([], true, 0, null, 2, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1112701] = new([], true, 0, null, null, 1, null, 2, true, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1151201] = new([HolyCross], false, 0, null, 4, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1151401] = new([GrandCross, HolyCross], false, 0, null, 4, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1151501] = new([ShieldBoomerang], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1155401] = new([RapidSmiting], false, 0, 0, 1, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, ShieldBoomerang, false),
            [1123901] = new([], true, 0, null, 2, null, null, null, false, false, false, Parry, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1124001] = new([], true, 0, null, 4, 0, 1, null, false, false, false, Parry, true, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1151601] = new([GloriaDomini], false, 0, null, null, 0, null, 1, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1151701] = new([GloriaDomini], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1155301] = new([RapidSmiting], false, 0, 0, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1153001] = new([Smite], false, 0, null, 4, 0, null, 1, true, false, false, 0, false, 0,
                false, false, null, false, 2, 3, null, 1, null, false, 0, null, null, 0, false),
            [1151301] = new([GrandCross], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, true, 0, null, null, 0, false),
            [1421101] = new([TurnUndead], false, 0, null, 3, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1421201] = new([TurnUndead], false, 0, null, 4, 0, null, 1, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1421601] = new([], true, 0, null, 3, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1422401] = new([MagnusExorcismus], false, 0, null, null, null, 0, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, true),
            [1422201] = new([TurnUndead], false, 0, 0, 1, null, null, null, false, false, false, 0, false, 0,
                true, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1422601] = new([], true, 8, null, 1, null, null, null, false, false, true, 0, false, 0,
                false, true, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1422701] = new([], true, 8, null, 4, 0, null, 1, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1423401] = new([Basilica], false, 0, null, null, null, null, null, false, false, true, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1423601] = new([Basilica], false, 0, null, null, null, null, null, false, false, true, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1240301] = new([FireBolt, ColdBolt, LightningBolt, EarthSpike], false, 0, null, 2, null, null, null,
                false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1240401] = new([FireBolt, ColdBolt, LightningBolt, EarthSpike], false, 0, null, 4, 0, 1, null,
                false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1242201] = new([FireBall], false, 0, 0, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1242301] = new([FireBall], false, 0, null, null, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1243201] = new([FrostNova], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, true, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1243301] = new([JupitelThunder], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1244201] = new([MeteorStorm], false, 0, null, null, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1245201] = new([StormGust], false, 0, null, null, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1248201] = new([GravitationField], false, 0, null, null, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1321101] = new([ArrowAttack], false, 0, null, 3, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1321201] = new([ArrowAttack], false, 0, null, 4, 0, null, 1, true, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1321401] = new([DoubleStrafe], false, 0, null, 3, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1321501] = new([DoubleStrafe], false, 0, 0, 5, 1, 2, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1321701] = new([BlitzBeat, AutoBlitzBeat], false, 0, 0, 3, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1322001] = new([ArrowShower], false, 0, null, 2, null, null, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1322401] = new([BlitzBeat, AutoBlitzBeat], false, 0, null, 2, null, null, null, false, false, true, 0, false, 1,
                false, false, 1, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1323501] = new([FalconAssault], false, 0, null, 1, null, null, null, false, false, false, 0, false, 0,
                true, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1323601] = new([FalconAssault], false, 0, null, 4, 0, 1, null, false, false, false, 0, false, 1,
                false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false),
            [1522301] = new([], true, 0, 0, 5, 1, 2, null, false, false, false, 0, true, 0,
                false, false, null, false, 3, 4, null, 1, null, false, 0, null, null, 0, false),
            [1522401] = new([], true, 0, 0, 4, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, 2, 3, 1, 1, null, false, 0, null, null, 0, false),
            [1522601] = new([SonicBlow], false, 0, 0, 5, 1, 2, null, false, false, false, 0, true, 0,
                false, false, null, false, 3, 4, null, 1, null, false, 0, null, null, 0, false),
            [1523201] = new([Grimtooth], false, 0, 0, 5, 1, 2, null, false, false, false, 0, false, 0,
                false, false, null, false, 3, 4, null, 1, null, false, 0, null, null, 0, false),
            [1524101] = new([VirusSpread], false, 0, null, null, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, 0, 1, null, 1, null, false, 0, null, null, 0, false),
            [1524201] = new([VirusSpread], false, 0, null, null, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, 2, 3, null, 6, null, true, 0, null, null, 0, false),
            [1524801] = new([SoulDestroyer], false, 0, null, null, 1, 2, null, false, false, false, 0, false, 0,
                false, false, null, false, 3, 4, null, 1, null, false, 0, null, null, 0, false),
            [1525101] = new([MeteorAssault], false, 0, null, null, 0, 1, null, false, false, false, 0, true, 0,
                false, false, null, false, 2, 3, null, 1, null, false, 0, null, null, 0, false),
            [1640201] = new([CartRevolution], false, 0, null, 2, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, 0, 1, null, 1, null, false, 0, null, null, 0, false),
            [1640301] = new([CartRevolution], false, 0, null, 4, 0, 1, null, false, false, false, 0, true, 0,
                false, false, null, false, 2, 3, null, 4, null, false, 0, null, null, 0, false),
            [1642201] = new([HammerFall], false, 0, null, 5, null, 0, null, false, false, false, 0, false, 0,
                false, false, null, true, 1, 2, null, 1, null, false, Stun, 3, 4, 0, false),
            [1646201] = new([HighSpeedCartRam], false, 0, null, 3, null, null, null, false, false, false, 0, false, 0,
                false, false, null, false, 1, 2, null, 1, 0, false, 0, null, null, 0, false),
            [1646301] = new([HighSpeedCartRam], false, 0, null, 4, 0, 1, null, false, false, false, 0, false, 0,
                false, false, null, false, 2, 3, null, 1, null, false, 0, null, null, 0, false),
        };

        // This Rule lives in its own field rather than in Rules, so it is reached directly by name
        // and has no id key. Unlike the Rules entries with an empty skill list, it passes false as
        // its second argument. Its sixth and eighth arguments are 1 and 2, the same as in 1112701.
        BlitzBeatArea = new Rule([], false, 0, null, null, 1, null, 2, false, false, false, 0, false, 0,
            false, false, null, false, null, null, null, 1, null, false, 0, null, null, 0, false);

        // Fixed is an int, so HammerFall, LordOfVermilion and NapalmVulcan must all be usable as
        // int values here. The same HammerFall name also appears as a skill in Rules.
        PerEnemyHit = new Dictionary<long, (int Fixed, bool DmgByGold)>
        {
            // HammerFall is the only entry with DmgByGold false; the other two entries set it
            // true.
            [1642301] = (HammerFall, false),
            [1245301] = (LordOfVermilion, true),
            [1246301] = (NapalmVulcan, true),
        };

        // Holds four ids that rise in steps of 100, from 1122201 to 1122501. Their type comes from
        // the collection expression's target field.
        JointBreaks = [1122201, 1122301, 1122401, 1122501];

        // Every value here is a one-element array, although the int[] type allows more. Three raw
        // keys, 15322, 15323 and 15320, share [15321]. 15323 is also the value stored under 15326,
        // so any follow-through from 15326 to 15321 would take two lookups, because the table
        // itself does not chain them.
        CastResets = new Dictionary<long, int[]>
        {
            [WargBite] = [13323],
            [WargStrike] = [13326],
            [WargHuntMelee] = [13326],
            [WargHuntRanged] = [13326],
            [15322] = [15321],
            [15323] = [15321],
            [15320] = [15321],
            [15326] = [15323],
        };
    }
}
