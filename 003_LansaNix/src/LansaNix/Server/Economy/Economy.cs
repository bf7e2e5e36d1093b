/*
 * Defines the numeric vocabulary of the economy ledger: denomination ids for guild and escort
 * resources, and enums for owners, compartments, asset kinds, reasons, leg kinds, verdicts and
 * issue kinds. Explicit values pin each member's number regardless of declaration order, so moving
 * a member in the source does not change what it maps to.
 */
namespace LansaNix.Server.Economy;

public static class EconomyDenominations
{
    /// <summary>
    /// These are plain long constants rather than an enum, so EscortGoods and GuildMoney both equal
    /// 1 and the compiler cannot tell them apart. Callers must know which group a number belongs
    /// to.
    /// </summary>
    public const long GuildMoney = 1L;
    public const long GuildContribution = 2L;
    public const long GuildMaterials = 3L;
    public const long GuildReputation = 4L;
    public const long GuildAuctionMaterials = 5L;
    public const long EscortGoods = 1L;
}

/// <summary>
/// Values start at 1, so default(EconomyOwnerKind), which is 0, matches no named member.
/// </summary>
public enum EconomyOwnerKind { Role = 1, Guild = 2, System = 3, Escrow = 4, Recovery = 5 }
/// <summary>
/// Compartments run from 1 to 23 with no gaps, and 0 again names nothing.
/// </summary>
public enum EconomyCompartment
{ Inventory = 1, Currency = 2, Mail = 3, TradeListing = 4, TradePreorder = 5, Stall = 6,
  LegacyMail = 7, AuctionLot = 8, AuctionReserve = 9, AuctionPrebuy = 10, AuctionBonus = 11,
  GuildTreasury = 12, GuildMarket = 13, CaravanPending = 14, TerritoryPending = 15,
  TerritoryDrop = 16, TerritoryBid = 17, EscortGoods = 18, EscortListing = 19,
  EscortCart = 20, EscortCargo = 21, Pending = 22, Recovery = 23 }
/// <summary>
/// Asset kinds also start at 1, leaving 0 unnamed as the default.
/// </summary>
public enum EconomyAssetKind { Item = 1, Currency = 2, GuildResource = 3, EventResource = 4 }
/// <summary>
/// Numbers are stored in the ledger. Gaps group reasons by block: 67 to 119, 130 to 139, 149 to 199
/// and 209 to 300 are unused, so new reasons go into a free slot of the fitting block.
/// </summary>
public enum EconomyReason
{ Unknown = 0, StarterGrant = 1, MonsterDrop = 2, QuestReward = 3, DailyReward = 4,
  /// <summary>
  /// Unknown is 0, so an EconomyReason that was never set reads as Unknown and not as a real
  /// reason.
  /// </summary>
  ActivityReward = 5, GatherYield = 6, GmGrant = 7, GmRemove = 8, NpcShopGoods = 9,
  NpcShopPayment = 10, NpcShopBuyback = 11, CraftInput = 12, CraftOutput = 13,
  DecomposeInput = 14, DecomposeOutput = 15, ItemUse = 16, RefineCost = 17,
  SkillCost = 18, PetCost = 19, PetRefund = 20, MarketTax = 21, StallTax = 22,
  AuctionFee = 23, MailDelivery = 24, MailClaim = 25, MailReturn = 26, MailExpiry = 27,
  TradeEscrow = 28, AuctionReserve = 29, AuctionRefund = 30, AuctionSettlement = 31,
  GuildResourceGrant = 32, GuildResourceSpend = 33, GuildResourceTransfer = 34,
  GuildMarketCapDiscard = 35, SystemRestock = 36, SystemRetire = 37, SeasonReset = 38,
  ExplicitDestruction = 39, ItemMetadata = 40, InventoryRelocation = 41, MountCost = 42,
  MountGoods = 43, WardrobeCost = 44, WardrobeGoods = 45, TotemCost = 46, TotemGoods = 47,
  EmblemCost = 48, EmblemGoods = 49, GenreCost = 50, GenreGoods = 51, PetGoods = 52,
  TotemRefund = 53, DungeonRewardDelivery = 54, FriendGiftCost = 55, CaravanPendingDelivery = 56,
  GuildActivityCost = 57, GuildServiceCost = 58, ChallengePendingDelivery = 59,
  ValhallaCost = 60, ParagonCost = 61, ParagonGoods = 62, GuildFoundingRefund = 63,
  HelperMail = 64, AdminMail = 65, GuildDeposit = 66,
  /// <summary>
  /// This block starts right after the unused gap that ends at 119.
  /// </summary>
  OwnedGrant = 120, OwnedAwardCost = 121, DailyReset = 122, AchievementReward = 123,
  AdventureGroupReward = 124, MonsterHuntReward = 125, GuildReward = 126,
  GrowthClassReward = 127, LibraryReward = 128, FirstHeartReward = 129,
  EquipmentCost = 140, AppraisalCost = 141, EnchantCost = 142, EnchantRefund = 143,
  CardInput = 144, CardOutput = 145, ShopPayment = 146, ShopGoods = 147,
  ItemBoxGoods = 148, LifeCost = 200, LifeGoods = 201, SeasonCost = 202,
  SeasonGoods = 203, SeasonRefund = 204, SkillPlanCost = 205, SkillPlanRefund = 206,
  /// <summary>
  /// The values from 301 on start a separate block above the unused range that ends at 300.
  /// </summary>
  CastAdmissionCost = 207, CastAdmissionRefund = 208, MarketSlotUnlock = 301,
  StallOpenFee = 302, GuildMarketFee = 303 }
/// <summary>
/// Leg kinds start at 1, so a zero leg kind is unnamed.
/// </summary>
public enum EconomyLegKind { Source = 1, Sink = 2, Transfer = 3, Metadata = 4 }
/// <summary>
/// No explicit values are given here, so Pass is 0 and is what an unset verdict defaults to.
/// </summary>
public enum EconomyVerdict { Pass, Fail, NotMeasured }

/// <summary>
/// Issue kinds start at 1, and 0 is left unnamed.
/// </summary>
public enum EconomyIssueKind { Corruption = 1, UnknownSchema = 2, Coverage = 3, RecoveryDebt = 4 }
