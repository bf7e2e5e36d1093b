using System.Globalization;
using LansaNix.Panel;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>A life-job formula as a recipe: its cost in, its weighted outputs ([item, weight, count]) out.</summary>
    private PanelRecipe Formula(LifeFormulaConfig formula, PanelCatalog catalog)
    {
        // Output rows shorter than [item, weight, count], or with an item id of 0 or below, are
        // dropped before the weights are summed.
        var outputs = formula.SuccessOutput.Where(static r => r.Length >= 3 && r[0] > 0).ToList();
        // Each chance is its weight over the total weight: weights 30 and 70 give 0.3 and 0.7. The
        // floor of 1 avoids dividing by zero when all weights are 0, which leaves every chance at
        // 0.
        double weight = Math.Max(1, outputs.Sum(static r => r[1]));
        var name = Plain(formula.FormulaName);
        return new PanelRecipe(formula.FormulaId, CookingKind,
            name.Length > 0 ? name : "Recipe " + formula.FormulaId.ToString(CultureInfo.InvariantCulture),
            Image("items", formula.FormulaIcon), LifeJobRequirement(formula), Amounts(formula.Cost),
            [.. outputs.Select(r => Output(r[0], (int)r[2], (int)r[2], r[1] / weight))],
            [new PanelStat("Time", formula.Time.ToString(CultureInfo.InvariantCulture) + " s"),
             new PanelStat("Vitality", formula.VitalityCost.ToString(CultureInfo.InvariantCulture)),
             new PanelStat("Exp", formula.ExpGained.ToString(CultureInfo.InvariantCulture))],
            Trans(formula.Description));
    }

    /// <summary>An equipment craft as a recipe: its cost in, one piece per quality ([quality, item]) out.</summary>
    private PanelRecipe EquipRecipe(EquipCraftConfig craft)
    {
        // Quality rows without an item are dropped. The remaining pieces are equally likely, so
        // three rows give each a chance of 1/3.
        var outputs = craft.QualityEquipId.Where(static r => r.Length >= 2 && r[1] > 0).ToList();
        // The recipe icon is the first output's icon, or empty when no quality row names an item.
        return new PanelRecipe(craft.Id, EquipmentKind,
            SubTypeName(5, craft.EquipType) is { Length: > 0 } type ? type : "Equipment " + craft.EquipType.ToString(CultureInfo.InvariantCulture),
            outputs.Count > 0 ? ItemIconOf(outputs[0][1]) : "", null, Amounts(craft.Cost),
            [.. outputs.Select(r => Output(r[1], 1, 1, 1d / outputs.Count))],
            [new PanelStat("Rank", craft.Rank.ToString(CultureInfo.InvariantCulture))], []);
    }

    /// <summary>
    /// An item missing from the item config is shown as quality 1.
    /// </summary>
    private PanelRecipeOutput Output(long item, int min, int max, double chance)
        => new(item, ItemName(item), (int)(ItemConfig.Get(_gameData, item)?.Quality ?? 1), ItemIconOf(item), min, max, chance);
}
