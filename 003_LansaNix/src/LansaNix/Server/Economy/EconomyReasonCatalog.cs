/*
 * Classifies economy reasons by the single leg kind each one may appear as. It also defines
 * immutable records for one ledger leg and for the receipt of an operation. Allows is a pure
 * lookup: a caller pairs a reason with a leg kind and gets true only when the reason's switch arm
 * names that kind. Both records carry CommitSequence and OperationId fields, and the receipt also
 * records a LegCount.
 */
namespace LansaNix.Server.Economy;

public static class EconomyReasonCatalog
{
    /// <summary>
    /// Public constant string tag for this reason catalog; nothing in this file reads it.
    /// </summary>
    public const string Version = "economy-reasons-v16";

    /// <summary>
    /// The first switch arm that matches a reason fixes the only kind it accepts. For example,
    /// Allows(EconomyReason.MailClaim, EconomyLegKind.Transfer) is true, while the same reason with
    /// Source is false. A reason in no arm, including any enum value not listed, returns false for
    /// every kind. Enum values 301 through 303 count as sinks through a numeric range rather than
    /// by name. GuildDeposit sits in the source arm, so it passes only as Source.
    /// </summary>
    public static bool Allows(EconomyReason reason, EconomyLegKind kind) => reason switch
    {
        EconomyReason.StarterGrant or EconomyReason.MonsterDrop or EconomyReason.QuestReward or EconomyReason.DailyReward
            or EconomyReason.ActivityReward or EconomyReason.GatherYield or EconomyReason.GmGrant or EconomyReason.NpcShopGoods
            or EconomyReason.NpcShopBuyback or EconomyReason.CraftOutput or EconomyReason.DecomposeOutput or EconomyReason.PetRefund
            or EconomyReason.GuildResourceGrant or EconomyReason.SystemRestock or EconomyReason.MountGoods or EconomyReason.WardrobeGoods or EconomyReason.TotemGoods
            or EconomyReason.EmblemGoods or EconomyReason.GenreGoods or EconomyReason.PetGoods or EconomyReason.TotemRefund
            or EconomyReason.ParagonGoods or EconomyReason.GuildFoundingRefund or EconomyReason.OwnedGrant
            or EconomyReason.AchievementReward or EconomyReason.AdventureGroupReward or EconomyReason.MonsterHuntReward
            or EconomyReason.GuildReward or EconomyReason.GrowthClassReward or EconomyReason.LibraryReward or EconomyReason.FirstHeartReward
            or EconomyReason.EnchantRefund or EconomyReason.CardOutput or EconomyReason.ShopGoods or EconomyReason.ItemBoxGoods or EconomyReason.LifeGoods
            or EconomyReason.SeasonGoods or EconomyReason.SeasonRefund or EconomyReason.SkillPlanRefund or EconomyReason.CastAdmissionRefund
            or EconomyReason.HelperMail or EconomyReason.AdminMail or EconomyReason.GuildDeposit => kind == EconomyLegKind.Source,
        EconomyReason.MailDelivery or EconomyReason.MailClaim or EconomyReason.MailReturn or EconomyReason.TradeEscrow
            or EconomyReason.AuctionReserve or EconomyReason.AuctionRefund or EconomyReason.AuctionSettlement or EconomyReason.GuildResourceTransfer
            or EconomyReason.InventoryRelocation or EconomyReason.DungeonRewardDelivery or EconomyReason.CaravanPendingDelivery
            or EconomyReason.ChallengePendingDelivery => kind == EconomyLegKind.Transfer,
        EconomyReason.NpcShopPayment or EconomyReason.CraftInput or EconomyReason.DecomposeInput or EconomyReason.ItemUse or EconomyReason.RefineCost
            or EconomyReason.GmRemove or EconomyReason.SkillCost or EconomyReason.PetCost or EconomyReason.MarketTax or EconomyReason.StallTax
            or EconomyReason.AuctionFee or EconomyReason.MailExpiry or EconomyReason.GuildResourceSpend
            or EconomyReason.GuildMarketCapDiscard or EconomyReason.SystemRetire or EconomyReason.SeasonReset or EconomyReason.ExplicitDestruction
            or EconomyReason.MountCost or EconomyReason.WardrobeCost or EconomyReason.TotemCost or EconomyReason.EmblemCost
            or EconomyReason.GenreCost or EconomyReason.FriendGiftCost or EconomyReason.GuildActivityCost or EconomyReason.GuildServiceCost
            or EconomyReason.ValhallaCost or EconomyReason.ParagonCost or EconomyReason.OwnedAwardCost or EconomyReason.DailyReset
            or EconomyReason.EquipmentCost or EconomyReason.AppraisalCost or EconomyReason.EnchantCost
            or EconomyReason.CardInput or EconomyReason.ShopPayment or EconomyReason.LifeCost
            or EconomyReason.SeasonCost or EconomyReason.SkillPlanCost or EconomyReason.CastAdmissionCost
            or (>= (EconomyReason)301 and <= (EconomyReason)303) => kind == EconomyLegKind.Sink,
        EconomyReason.ItemMetadata => kind == EconomyLegKind.Metadata,
        _ => false
    };
}

/// <summary>
/// One ledger entry of an operation, keyed by CommitSequence, OperationId and LegNumber. Delta is a
/// signed amount for Asset at Location. EdgeNumber, Counterparty, the two fingerprints and
/// SourceKey are optional and default to 0, null, null, null and an empty string.
/// </summary>
public sealed record EconomyLeg(long CommitSequence, string OperationId, int LegNumber, EconomyLegKind Kind, EconomyReason Reason, EconomyAsset Asset, EconomyLocation Location, long Delta, int EdgeNumber = 0, EconomyLocation? Counterparty = null, string? BeforeFingerprint = null, string? AfterFingerprint = null, string SourceKey = "");

/// <summary>
/// Summary of one operation. Committed defaults to true and CommitOrder to 0, and SourceKeys may be
/// null when no keys are supplied.
/// </summary>
public sealed record EconomyReceipt(long CommitSequence, string OperationId, int LegCount, IReadOnlyList<string>? SourceKeys = null, bool Committed = true, int CommitOrder = 0)
{
    /// <summary>
    /// Init-only properties sit outside the positional parameters, so they are set with an object
    /// initializer and default to 0, an empty string or null.
    /// </summary>
    public long ActorRoleId { get; init; }
    public string CommandKind { get; init; } = "";
    public EconomyRewardEvidence? RewardEvidence { get; init; }
    /// <summary>
    /// Both progress revisions are nullable, so a receipt may carry neither, one or both of them.
    /// </summary>
    public long? BeforeProgressRevision { get; init; }
    public long? AfterProgressRevision { get; init; }
}
