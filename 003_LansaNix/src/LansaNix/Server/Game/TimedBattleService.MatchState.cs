/*
 * Holds the nested state types and static tables behind the timed battle service. Each Match
 * tracks its roster, readiness, faction, kill and absence bookkeeping by GameSession, between an
 * Open and a Deadline value. It also carries at most two optional mode states: ChickenRun with
 * per-player ChickenPlayer records, shops, zone and revive data, and DragonRun. State is the
 * persisted per-character record handled by System.Text.Json, with its nullable dictionaries left
 * out of the output when null. The static arrays at the end hold fixed shop and Dragon spawn data.
 */
namespace LansaNix.Server.Game;

using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;

/// <summary>
/// 时间限制对战 — 随机组队的一组玩家在迎战介入上多只怪物，积分定胜负，赛满结算。
/// </summary>
public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>对局。</summary>
    private sealed class Match
    {
        /// <summary>
        /// Starts as null with the nullable warning suppressed, so it must be assigned before any
        /// code reads it.
        /// </summary>
        public InstanceService.Room Room = null!;
        public required int Entry;
        public required int TeamSize;
        public required GameSession[] Players;
        /// <summary>
        /// Integer division drops leftovers: 7 players with TeamSize 3 give 2 teams, and a TeamSize
        /// of 0 throws DivideByZeroException.
        /// </summary>
        public int TeamCount => Players.Length / TeamSize;
        public bool Settled;
        /// <summary>太空凯旋的独立对局状态；普通时限对战为空，不和小鸡数据混用。</summary>
        public ChickenRun? Chicken;
        /// <summary>云霄求生的独立多区对局状态；普通和小鸡时限对战为空。</summary>
        public DragonRun? Dragon;
        /// <summary>
        /// These Match sets and dictionaries use GameSession's default equality, unlike the
        /// ChickenRun tables, which compare sessions by reference.
        /// </summary>
        public HashSet<GameSession> Ready { get; } = [];
        /// <summary>场景准备完成后才允许发出对局状态和怪物。</summary>
        public HashSet<GameSession> Loaded { get; } = [];
        public Dictionary<GameSession, int> Faction { get; } = [];
        public Dictionary<GameSession, Participant> Participants { get; } = [];
        public Dictionary<GameSession, int> Kills { get; } = [];
        public HashSet<GameSession> Fallen { get; } = [];
        public HashSet<GameSession> Absent { get; } = [];
        public required long Open;
        public required long Deadline;
        /// <summary>Each player's place in Players, the packing order they entered in.</summary>
        public Dictionary<GameSession, int> EntryOrder => Players.Index().ToDictionary(p => p.Item, p => p.Index);
    }

    private sealed partial record Participant
    {
        /// <summary>
        /// Read through Role on every access, so it follows whatever Role currently holds.
        /// </summary>
        public long Id => Role.Id;
    }

    /// <summary>
    /// Mutable state for one space run, present only when Match.Chicken is set; NextOperateId
    /// starts at 0 and NextGuid at 1.
    /// </summary>
    private sealed class ChickenRun
    {
        public long StageStartMs;
        public long StageEndMs;
        public long BattleStartMs;
        public long BattleEndMs;
        /// <summary>
        /// A required per-run Random, so every random choice in a run draws from this one instance.
        /// </summary>
        public required Random Rng;
        public int PickOrder;
        public long LastTickMs;
        public long NextOperateId;
        public int Stage = ChickenRules.StageNone;
        /// <summary>
        /// ReferenceEqualityComparer keys by object identity and ignores any Equals override on
        /// GameSession.
        /// </summary>
        public Dictionary<GameSession, ChickenPlayer> Players { get; } = new(ReferenceEqualityComparer.Instance);
        public List<ChickenChestUnit> Chests { get; } = [];
        public List<ZoneEvent> Zone { get; } = [];
        public List<ZoneShrink> Shrinks { get; } = [];
        /// <summary>
        /// Starts at -1, before the first index of Zone.
        /// </summary>
        public int ZonePublished = -1;
        public List<int> EliminatedFactions { get; } = [];
        public List<ReviveChannel> Channels { get; } = [];
        public long NextGuid = 1;
        public Dictionary<long, long> Follow { get; } = [];
        /// <summary>
        /// Keyed by an ordered pair, so (a, b) and (b, a) are separate entries.
        /// </summary>
        public Dictionary<(long, long), long> InviteCdSec { get; } = [];
        public HashSet<long> TagDropped { get; } = [];
        public List<ChickenShop> Shops { get; } = [];
        public List<ChickenNpcUnit> Dice { get; } = [];
    }

    /// <summary>
    /// Per-player record inside a ChickenRun; State starts at the enum's default value, which is
    /// not necessarily Alive.
    /// </summary>
    private sealed class ChickenPlayer
    {
        /// <summary>The state of a player still fighting.</summary>
        public const Romsg.RoundRoleStatus Alive = Romsg.RoundRoleStatus.InWar;
        public required int TeamIndex;
        public int Career;
        public int PickOrder;
        public bool LandChosen;
        public Romsg.RoundRoleStatus State;
        public long RelifeUntilMs;
        public float RelifeX;
        public float RelifeZ;
        public int Resurrections;
        public int TagDrops;
        public bool GaveUp;
        public long Damage;
        public long Injury;
        public long Cure;
        public long Assists;
        public long Deaths;
        public long Help;
        public long Rescued;
        public long Revived;
        public long EliminatedMs;
        public long EmojiAtSec;
        public long Watching;
        public long AutoWatchAtMs;
        public long WatchSwitchMs;
        public long EventTriggers;
        /// <summary>
        /// LandX and LandZ start at the unchosen sentinels; LandChosen is tracked as a separate
        /// flag.
        /// </summary>
        public int LandX = ChickenRules.UnchosenX;
        public int LandZ = ChickenRules.UnchosenZ;
        public Dictionary<long, ChickenItem> Pack { get; } = [];
        /// <summary>
        /// SortedDictionary enumerates slots in ascending key order, so bar contents come out
        /// sorted by slot.
        /// </summary>
        public SortedDictionary<int, long> SkillBar { get; } = [];
        public SortedDictionary<int, long> EquipBar { get; } = [];
        public SortedDictionary<int, int> ItemBar { get; } = [];
        public Dictionary<long, long> IdentityCards { get; } = [];
        public Dictionary<int, long> ItemCd { get; } = [];
        /// <summary>
        /// Each player starts with the rule's full free-revive allowance.
        /// </summary>
        public int FreeRelifeLeft = ChickenRules.FreeRelifeCount;
        public Dictionary<GameSession, long> LastHitBy { get; } = new(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Each heal entry pairs an amount with the time it lasts until.
        /// </summary>
        public List<(long Amount, long Until)> Heals { get; } = [];
        public Dictionary<int, long> UsedSubType { get; } = [];
        public HashSet<long> OpenedCrates { get; } = [];
        public Dictionary<int, long> EquipQuality { get; } = [];
        public Dictionary<long, long> Bought { get; } = [];
        public Dictionary<long, long> CastFamilies { get; } = [];
        public Dictionary<long, AdventureOffer> Offers { get; } = [];
        public List<long> Cards { get; } = [];
    }

    /// <summary>持久成绩；和小队求队的 <c>State</c> 是两卷文件，互不干涉。</summary>
    public sealed class State
    {
        /// <summary>
        /// 角色当天已累计完成的读奇书模式 id。key 能否命中配置由策划决定（可以配成无上限），这张表照记不误。
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Dictionary<long, int>? OnePieceGains { get; set; }
        /// <summary>读奇书按物品的当日发放量。</summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Dictionary<long, Dictionary<int, int>>? OnePieceItemGains { get; set; }
        /// <summary>读奇书额外次数的日重置点，只用于判断是否重置。</summary>
        public long OnePieceExtraDay { get; set; }
        /// <summary>当天已额外买过的次数。额外次数另起账，不和定额上限互抬。</summary>
        public int OnePieceExtraUsed { get; set; }
        /// <summary>读奇书的周重置点，每周清物品上限表。物品上限按周，金钱上限按天。</summary>
        public long OnePieceWeek { get; set; }
        /// <summary>
        /// Weekly per-item totals, as opposed to the per-mode daily dictionaries above.
        /// </summary>
        public Dictionary<int, int> OnePieceWeekItems { get; set; } = [];
        /// <summary>读奇书按模式记的最佳用时（毫秒），用时历史排行榜据此排序。</summary>
        public Dictionary<long, long> OnePieceBestMilliseconds { get; set; } = [];
        /// <summary>近 20 场记录。</summary>
        public List<CasualRecord> CasualRecords { get; set; } = [];
        /// <summary>历史最佳记录（每项独立取最大）。</summary>
        public CasualStats CasualBest { get; set; } = new();
        /// <summary>战绩统计（累计）。</summary>
        public CasualStats CasualTotal { get; set; } = new();
        /// <summary>临时赛逐场结算防重放；不再从 recent20 反推，recent20 会把旧局挤出导致重复结算。</summary>
        public HashSet<long> CasualSettled { get; set; } = [];
        /// <summary>排位分。</summary>
        public int CasualMmr { get; set; }
        /// <summary>
        /// When System.Text.Json reads an object that lacks one of these properties, the
        /// initializer value stays: 0 for scores, empty sets, and 1 for ranks.
        /// </summary>
        public long ChickenScore { get; set; }
        public int ChickenMatches { get; set; }
        /// <summary>太空凯旋本周期已结算 operateId。</summary>
        public HashSet<long> ChickenSettled { get; set; } = [];
        /// <summary>领取过的排行阶梯奖励。</summary>
        public HashSet<int> DragonRankClaimed { get; set; } = [];
        /// <summary>
        /// Defaults to 1 rather than 0, both for new objects and for JSON without this property.
        /// </summary>
        public int ChickenRank { get; set; } = 1;
        /// <summary>云霄求生本周期已结算对局。</summary>
        public HashSet<long> DragonSettled { get; set; } = [];
        public int DragonRank { get; set; } = 1;
        public long DragonScore { get; set; }
        public long DragonCurrencyDay { get; set; }
        public int DragonCurrencyEarned { get; set; }
        public long DragonRankScore { get; set; }
    }

    /// <summary>近 20 场记录条目（临时赛专属）。</summary>
    public sealed class CasualRecord
    {
        public long BattleTime { get; set; }
        /// <summary>
        /// Defaults to an empty string, so it is never null unless JSON assigns null to it.
        /// </summary>
        public string ResultId { get; set; } = "";
        public int Outcome { get; set; } // BattleOutcome
    }

    /// <summary>积分/伤害/击杀/助攻/受伤/治疗的聚合，best 与 total 各一份。</summary>
    public sealed class CasualStats
    {
        public long PersonalScore { get; set; }
        public long Damage { get; set; }
        public long Kills { get; set; }
        public long Assists { get; set; }
        public long DamageTaken { get; set; }
        public long Healing { get; set; }
    }

    /// <summary>
    /// Record wrapper that carries a single JsonElement as one reference-typed row.
    /// </summary>
    private sealed record JsonElementRow(JsonElement Row);

    /// <summary>
    /// The identity fields are init-only, while RefreshCount and Cards stay writable so an offer
    /// can be refreshed in place.
    /// </summary>
    private sealed class AdventureOffer
    {
        public required long OperateId { get; init; }
        public required int PoolId { get; init; }
        public required int ChooseCount { get; init; }
        public int RefreshCount;
        public long[] Cards = [];
        public required long EndSec { get; init; }
    }

    /// <summary>
    /// Six custom ids, grouped as one set under the chicken mode.
    /// </summary>
    private static readonly int[] ChickenCustomIds =
    [
        CustomCareer, CustomClothQuality, CustomShopSign, CustomAdventureSign, CustomAmbulanceSign, CustomEmoji,
    ];

    /// <summary>
    /// Fixed once created: who is reviving, when and where the channel started, and the sessions
    /// being revived.
    /// </summary>
    private sealed class ReviveChannel
    {
        public required GameSession Reviver { get; init; }
        public required long StartMs { get; init; }
        public required float X { get; init; }
        public required float Z { get; init; }
        public required GameSession[] Targets { get; init; }
    }

    /// <summary>
    /// Two spawn entries. Each gives a shop type, a centre X/Z, a radius, a stock and a limit.
    /// </summary>
    private static readonly (int Type, float X, float Z, float Radius, int Stock, int Limit)[] ShopSpawns =
    [
        (KafraShop, 441, 424, 400, 10, 2), (EquipmentMerchant, 391, 421, 380, 20, 1),
    ];

    private static readonly long[] DragonCampPoints = [23, 26];

    private static readonly long[] DragonSoulPoints = [34, 35, 36, 37];

    /// <summary>
    /// Five times, one per row of DragonGlassGroups and DragonGlassCounts below.
    /// </summary>
    private static readonly long[] DragonGlassSeconds = [30, 90, 150, 210, 240];

    /// <summary>
    /// The first row has two ids and the other four rows repeat the same six.
    /// </summary>
    private static readonly int[][] DragonGlassGroups =
    [
        [38, 171],
        [39, 85, 109, 110, 314, 315],
        [39, 85, 109, 110, 314, 315],
        [39, 85, 109, 110, 314, 315],
        [39, 85, 109, 110, 314, 315],
    ];

    /// <summary>
    /// Each row is the same length as the row at the same index in DragonGlassGroups: 2 in the
    /// first row, 6 in the rest.
    /// </summary>
    private static readonly int[][] DragonGlassCounts =
    [
        [6, 6],
        [6, 6, 6, 6, 4, 4],
        [6, 6, 6, 6, 4, 4],
        [6, 6, 6, 6, 4, 4],
        [6, 6, 6, 6, 4, 4],
    ];

    private static readonly int[] DragonGlasses = [16340002, 16340003, 16340004, 16340005];

    /// <summary>
    /// A placed NPC unit with its goods, keyed by long id, and a per-id sold tally.
    /// </summary>
    private sealed class ChickenShop
    {
        public required ChickenNpcUnit Unit { get; init; }
        public Dictionary<long, JsonElement> Goods { get; } = [];
        public Dictionary<long, long> Sold { get; } = [];
    }

    /// <summary>
    /// Record equality compares Values by array reference, not by contents.
    /// </summary>
    private sealed record ZoneEvent(long AtMs, int VarId, long[] Values);

    /// <summary>
    /// One zone step, moving centre and radius from the From values to the To values between
    /// StartMs and EndMs, tagged with its Circle number.
    /// </summary>
    private sealed record ZoneShrink(long StartMs, long EndMs, float FromX, float FromZ, float ToX, float ToZ, float FromRadius, float ToRadius, int Circle);
}
