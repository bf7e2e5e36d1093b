/*
 * Declares sealed positional records holding card lookup data: a card list with part and quality
 * options, per-tier and per-level details, a full card that bundles these with drops, decompose
 * amounts and rules, and recipe outputs.
 */
namespace LansaNix.Panel;

/// <summary>
/// Record equality compares each field, so two lists are equal only when the list fields themselves
/// are equal, which for most list types means the same instance.
/// </summary>
public sealed record PanelCardList(
	IReadOnlyList<PanelCardSummary> Cards,
	IReadOnlyList<PanelOption> Parts,
	IReadOnlyList<PanelOption> Qualities);

public sealed record PanelCardTier(
	int Tier,
	int LevelCap,
	int Power,
	IReadOnlyList<IReadOnlyList<PanelRun>> Effects,
	IReadOnlyList<IReadOnlyList<PanelRun>> FlashEffects,
	long Copies);

public sealed record PanelCardLevel(
	int Level,
	IReadOnlyList<PanelStat> Bonus,
	IReadOnlyList<PanelAmount> Cost);

public sealed record PanelCard(
	PanelCardSummary Card,
	IReadOnlyList<PanelCardTier> Tiers,
	IReadOnlyList<PanelCardLevel> Levels,
	IReadOnlyList<PanelItemDrop> DroppedBy,
	IReadOnlyList<PanelAmount> Decompose,
	IReadOnlyList<string> Rules,
	PanelAmount ReturnCost);

public sealed record PanelRecipeOutput(
	long ItemId,
	string Item,
	int Quality,
	string Icon,
	int Min,
	int Max,
	double Chance);
