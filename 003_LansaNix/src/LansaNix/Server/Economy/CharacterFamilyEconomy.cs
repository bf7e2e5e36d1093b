/*
 * Classifies the character-family kinds, all prefixed "cd13a/", and maps each to the state blobs
 * it may change and the economy reasons for what it takes in and gives out. IsKind accepts a kind;
 * AllowedBlobs and Reasons then look it up. Both lookups check a few exact kinds first and
 * otherwise fall back to the family word between the six-character prefix and the first dash.
 */
namespace LansaNix.Server.Economy;

/// <summary>
/// The cd13a character-family kinds: which state blobs each may touch and the
/// economy reasons for what it takes in and gives out.
/// </summary>
internal static class CharacterFamilyEconomy
{
    internal const string ShopAppearanceKind = "cd13a/shop-appearance";
    internal const string ItemActionKind = "cd13a/character-item-action";

    /// <summary>
    /// The prefix test runs first, so the slice never runs on a string shorter than six characters.
    /// The family must be followed by a dash: "cd13a/shop-buy" passes, but a bare "cd13a/shop" does
    /// not.
    /// </summary>
    internal static bool IsKind(string kind) =>
        kind.StartsWith("cd13a/", StringComparison.Ordinal) &&
        new[] { "character", "equipment", "appraisal", "enchant", "card", "shop" }
            .Any(family => kind[6..].StartsWith(family + "-", StringComparison.Ordinal));

    /// <summary>
    /// Expects a kind that passes IsKind, because a string shorter than six characters throws at
    /// the slice. A family with no entry throws instead of returning an empty set.
    /// </summary>
    internal static IReadOnlySet<string> AllowedBlobs(string kind)
    {
        // The two exact kinds get their own lists instead of their family's list. For example, the
        // item action gets the bag and outfit blobs, not the "character" list.
        string[] owns = kind == ShopAppearanceKind
            ? ["shop", "wardrobe", "mounts", "equip_plans", "gifts"]
            : kind == ItemActionKind ? ["bag_state", "emoji_info", "personal", "social_outfit"]
            : kind[6..].Split('-')[0] switch
            {
                "character" => ["bag_state", "equip_plans", "stat_plans", "activity_runtime", "title"],
                "equipment" => ["equip_levels", "equip_plans", "auto_decompose"],
                "appraisal" or "enchant" => ["equip_plans"],
                "card" => ["card_plans", "library", "equip_plans"],
                "shop" => ["shop", "equip_plans"],
                _ => throw new InvalidOperationException("Unknown E05a family.")
            };
        // Every kind may also touch these blobs.
        return new HashSet<string>([.. owns, "library", "tasks", "task_runtime", "task_followup"], StringComparer.Ordinal);
    }

    /// <summary>
    /// Exact kinds win over the family fallback. "cd13a/equipment-refine" gives (RefineCost,
    /// CraftOutput), while any other "cd13a/equipment-..." kind falls through and gives
    /// (EquipmentCost, CraftOutput).
    /// </summary>
    internal static (EconomyReason Ingress, EconomyReason Egress) Reasons(string kind) => kind switch
    {
        "cd13a/equipment-refine" => (EconomyReason.RefineCost, EconomyReason.CraftOutput),
        "cd13a/equipment-craft" or "cd13a/equipment-combine" => (EconomyReason.CraftInput, EconomyReason.CraftOutput),
        "cd13a/equipment-decompose" => (EconomyReason.DecomposeInput, EconomyReason.DecomposeOutput),
        "cd13a/character-use" or "cd13a/character-treasure-use" => (EconomyReason.ItemUse, EconomyReason.CraftOutput),
        "cd13a/character-box" => (EconomyReason.ItemUse, EconomyReason.ItemBoxGoods),
        "cd13a/character-gm-remove" or "cd13a/character-gm-grant" or "cd13a/character-gm-clear"
            => (EconomyReason.GmRemove, EconomyReason.GmGrant),
        "cd13a/character-starter-kit" => (EconomyReason.ItemUse, EconomyReason.StarterGrant),
        _ => kind[6..].Split('-')[0] switch
        {
            "equipment" => (EconomyReason.EquipmentCost, EconomyReason.CraftOutput),
            "appraisal" => (EconomyReason.AppraisalCost, EconomyReason.CraftOutput),
            "enchant" => (EconomyReason.EnchantCost, EconomyReason.EnchantRefund),
            "card" => (EconomyReason.CardInput, EconomyReason.CardOutput),
            "shop" => (EconomyReason.ShopPayment, EconomyReason.ShopGoods),
            "character" => (EconomyReason.ItemUse, EconomyReason.CraftOutput),
            _ => throw new InvalidOperationException("Unknown E05a reason namespace.")
        }
    };
}
