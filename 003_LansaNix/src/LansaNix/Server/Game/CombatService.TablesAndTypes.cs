/*
 * Builds fixed combat lookup data for CombatService: sets and maps keyed by skill script name or
 * by numeric id, weapon-type groups, and small holder types. The tables overlap by key: every key
 * of MovementEffectOverrides is also a key of Displacements, ShieldsProtection is in both
 * ChannelScripts and Displacements, and every key of MasteryWeapons is also a key of OwnBuffs. All
 * tables are static and built once, when the type is initialized. The nested types either carry
 * mutable counters, locks and cost collections, or hold a fighter's stats as an immutable record.
 */
namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    #region combat allow list

    /// <summary>
    /// The HashSet uses the default string comparer, so a lookup matches only the exact spelling
    /// and case.
    /// </summary>
    private static readonly HashSet<string> ChannelScripts = ["VolleyArrows", "HighAltitudeBombing", "ShieldsProtection"];
    /// <summary>
    /// The two Tetra arrays hold four entries each. Editing one without the other breaks that
    /// match.
    /// </summary>
    private static readonly long[] TetraElements = [5, 4, 3, 2];
    private static readonly int[] TetraStatuses = [3, 1, 2, 0];
    /// <summary>
    /// The ten names are in a fixed order, so an index picks one: index 0 is _iNone and index 9 is
    /// _iUndead.
    /// </summary>
    private static readonly string[] ElementColumns = ["_iNone", "_iWind", "_iEarth", "_iFire", "_iWater", "_iPoison", "_iHoly", "_iShadow", "_iGhost", "_iUndead"];
    /// <summary>
    /// The only value here is 5, which is also in Spears.
    /// </summary>
    private static readonly long[] TwoHandedSpear = [5];

    /// <summary>
    /// Lookups are by case-sensitive script name, so HesperusLits1 and a spelling like
    /// HesperusLitS1 would be different keys. In every entry whose Arg is -1, Scale is nonzero (1f
    /// or 3f), and every other entry has Scale 0f. For example, PowerSwing is (CasterToTarget, -1,
    /// 1f) and PileBunker is (TargetPush, 5, 0f). The indexer initializer lets a repeated key
    /// silently replace the earlier entry instead of throwing.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, (DisplaceKind Kind, int Arg, float Scale)> Displacements = new Dictionary<string, (DisplaceKind Kind, int Arg, float Scale)>
    {
        ["BackSlide"] = (DisplaceKind.CasterBack, 0, 0f),
        ["yingliu"] = (DisplaceKind.CasterForward, 0, 0f),
        ["yingliuS1"] = (DisplaceKind.CasterForward, 0, 0f),
        ["hesehuanying"] = (DisplaceKind.CasterToTarget, 4, 0f),
        ["hesehuanyingS1"] = (DisplaceKind.CasterToTarget, 4, 0f),
        ["DarkIllusion"] = (DisplaceKind.CasterForward, 1, 0f),
        ["RetreatingShadows"] = (DisplaceKind.CasterBack, 0, 0f),
        ["RetreatingShadowsS1"] = (DisplaceKind.CasterBack, 0, 0f),
        ["WolvesDash"] = (DisplaceKind.CasterForward, 0, 0f),
        ["Charge_Attack"] = (DisplaceKind.CasterToTarget, 3, 0f),
        ["PowerSwing"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["PowerSwing2"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["PowerSwing3"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["WolfAttack"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["WolfAttackPlus"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["IgnitionBreak"] = (DisplaceKind.CasterToPoint, 0, 0f),
        ["HesperusLit"] = (DisplaceKind.CasterToPoint, 1, 0f),
        ["HesperusLits1"] = (DisplaceKind.CasterToPoint, 1, 0f),
        ["ShieldsProtection"] = (DisplaceKind.TargetPush, 4, 0f),
        ["WugStrike"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["WolvesShadowFar"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["WolvesShadowFarBD"] = (DisplaceKind.CasterToTarget, -1, 1f),
        ["HighspeedSlide"] = (DisplaceKind.CasterForward, 0, 0f),
        ["HighspeedSlideMecha"] = (DisplaceKind.CasterForward, 0, 0f),
        ["PinpointAttack"] = (DisplaceKind.CasterForward, 3, 0f),
        ["ArrowRepel"] = (DisplaceKind.TargetPush, 3, 0f),
        ["PileBunker"] = (DisplaceKind.TargetPush, 5, 0f),
        ["Spear_Stab"] = (DisplaceKind.TargetPush, 3, 0f),
        ["Sightrasher"] = (DisplaceKind.TargetPush, 4, 0f),
        ["Jupitel_Thunder"] = (DisplaceKind.TargetPush, 3, 0f),
        ["PinpointAttack2"] = (DisplaceKind.TargetPush, -1, 3f),
        ["PinpointAttack3"] = (DisplaceKind.TargetPush, -1, 3f),
        ["Fire_Wall"] = (DisplaceKind.CenterPush, 4, 0f),
        ["bianhualuanwu"] = (DisplaceKind.TargetPush, 7, 0f),
        ["lianhuanbaopo"] = (DisplaceKind.TargetPush, -1, 3f),
        ["PetSkill_2_2_BuChongJin"] = (DisplaceKind.TargetPush, 3, 0f),
        ["PhantomThrust"] = (DisplaceKind.TargetPull, -1, 1f),
        ["MoonSlasher2"] = (DisplaceKind.TargetPull, -1, 1f),
        ["MoonSlasher2s1"] = (DisplaceKind.TargetPull, -1, 1f),
        ["AxeTornadoProS1BD1"] = (DisplaceKind.TargetPull, -1, 1f),
        ["AxeLeapAttackS1BD2"] = (DisplaceKind.TargetPull, -1, 1f),
        ["AxeLeapAttack2S1BD2"] = (DisplaceKind.TargetPull, -1, 1f),
        ["QunTiShouShu"] = (DisplaceKind.TargetPull, -1, 1f),
        ["Pet_AncientTree_23452"] = (DisplaceKind.TargetPull, -1, 1f),
        ["TetraVortex"] = (DisplaceKind.CenterPull, -1, 1f),
        ["TetraVortex2"] = (DisplaceKind.CenterPull, -1, 1f),
        ["TetraVortexcopy"] = (DisplaceKind.CenterPull, -1, 1f),
        ["TetraVortex2copy"] = (DisplaceKind.CenterPull, -1, 1f),
        ["VectorShock"] = (DisplaceKind.CenterPull, -1, 1f),
        ["VectorShock1"] = (DisplaceKind.CenterPull, -1, 1f),
        ["VectorShock_Copy"] = (DisplaceKind.CenterPull, -1, 1f),
        ["VectorShock1_Copy"] = (DisplaceKind.CenterPull, -1, 1f)
    };

    /// <summary>
    /// Holds 18 entries, all keyed by names that also appear in Displacements. Several names share
    /// one value, such as 1631405 for Spear_Stab, Sightrasher and bianhualuanwu.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, int> MovementEffectOverrides = new Dictionary<string, int>
    {
        ["yingliuS1"] = 1542101,
        ["hesehuanyingS1"] = 1540104,
        ["HesperusLits1"] = 1160707,
        ["Spear_Stab"] = 1631405,
        ["Sightrasher"] = 1631405,
        ["PinpointAttack2"] = 1162412,
        ["PinpointAttack3"] = 1631405,
        ["bianhualuanwu"] = 1631405,
        ["lianhuanbaopo"] = 1631405,
        ["MoonSlasher2"] = 1234212,
        ["MoonSlasher2s1"] = 1234212,
        ["AxeTornadoProS1BD1"] = 1234212,
        ["AxeLeapAttackS1BD2"] = 1234212,
        ["AxeLeapAttack2S1BD2"] = 1234212,
        ["QunTiShouShu"] = 1234212,
        ["Pet_AncientTree_23452"] = 2345207,
        ["VectorShock1"] = 1234212,
        ["VectorShock1_Copy"] = 1234212
    };

    private static readonly int[] PublishedMonsterAttributes = [103, 104, 105, 106, 109, 110, 111, 116];

    /// <summary>
    /// Many ids map to themselves, while some map to another id: 11401 maps to 11101 and 13105 maps
    /// to 13104. A repeated key in this indexer initializer would overwrite its earlier value.
    /// </summary>
    internal static readonly IReadOnlyDictionary<int, int> OwnBuffs = new Dictionary<int, int>
    {
        [11003] = 11003, [11009] = 11009, [11101] = 11101, [11401] = 11101,
        [11103] = 11103, [11313] = 11313, [11421] = 11412, [11508] = 11510,
        [11637] = 11640, [12003] = 12014, [12209] = 12209, [13105] = 13104,
        [14002] = 14002, [14101] = 14101, [14104] = 14104, [14203] = 14203,
        [14204] = 14204, [14207] = 14207, [14306] = 14306, [14307] = 14307,
        [14311] = 14311, [15002] = 15002, [15101] = 15111, [15107] = 15115,
        [15220] = 15220, [16101] = 16101, [16302] = 16302, [16303] = 16307
    };

    #endregion combat allow lists

    /// <summary>
    /// Record equality compares Members by list reference, not by content, so two steps with equal
    /// member lists built separately are not equal.
    /// </summary>
    private sealed record LineupStep(
        GameSession Session,
        object Run,
        List<(int OrderId, int GID)> Members,
        long Generation,
        long WorldScene);
    /// <summary>
    /// The collections are get-only but still mutable, so one instance is filled in place. Items is
    /// a list, so the same Pos can appear more than once, unlike the keyed dictionaries.
    /// </summary>
    private sealed class CastCosts
    {
        public Dictionary<int, long> Attrs { get; } = [];
        public List<(int Pos, long PriceId)> Items { get; } = [];
        public Dictionary<int, long> Buffs { get; } = [];
        public Dictionary<int, long> Energy { get; } = [];
        public bool Invalid { get; set; }
    }
    /// <summary>
    /// Count is a public field on a class, so it can be shared by reference and passed by ref.
    /// </summary>
    private sealed class Swings { public int Count; }
    private sealed class InstanceDeathGate
    {
        /// <summary>
        /// The initial and maximum count of 1 means one holder at a time.
        /// </summary>
        internal readonly SemaphoreSlim Semaphore = new(1, 1);
        internal int Users;
    }

    private sealed class LethalFinalization
    {
        /// <summary>
        /// As an int, unlike a bool, this field works with Interlocked.Exchange and
        /// CompareExchange.
        /// </summary>
        internal int Started;
    }

    /// <summary>
    /// These arrays are shared objects: Shields backs three MasteryWeapons entries, so changing one
    /// element changes every entry that uses that array.
    /// </summary>
    private static readonly long[] Swords = [2, 3], Spears = [4, 5], Maces = [8], AxesAndMaces = [6, 7, 8], Katars = [12], Daggers = [1], Shields = [50];
    private static readonly Dictionary<int, long[]> MasteryWeapons = new()
    {
        [11009] = Swords, [11101] = Spears, [11401] = Spears, [11103] = Swords,
        [11421] = Shields, [11508] = Shields, [11637] = Shields, [14101] = Maces,
        [15101] = Katars, [15107] = Daggers, [16302] = AxesAndMaces
    };
    /// <summary>
    /// Keys and values form disjoint sets; for example, 12302 maps to 12328.
    /// </summary>
    private static readonly Dictionary<long, long> ReadingCopies = new()
    {
        [12302] = 12328, [12308] = 12321, [12310] = 12322, [12312] = 12323,
        [12314] = 12324, [12315] = 12325, [12316] = 12326, [12342] = 12347
    };
    #region skill
    private sealed partial record Fighter(long Atk, long Matk, long Hit, long Cri, int Level, int Element)
    {
        /// <summary>
        /// Init-only properties not set in an initializer keep their defaults: 0, false, or null
        /// for Attributes. A with-expression copies the rest.
        /// </summary>
        public long Def { get; init; }
        public long Mdef { get; init; }
        public long Flee { get; init; }
        public long ResCri { get; init; }
        public bool FixedDamage { get; init; }
        public Func<int, long>? Attributes { get; init; }
        public int Race { get; init; }
        public int Size { get; init; }
        public DamageAttributes.Kind Kind { get; init; }
    }
    #endregion skill
}
