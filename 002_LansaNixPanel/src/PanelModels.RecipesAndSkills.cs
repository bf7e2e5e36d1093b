namespace LansaNix.Panel;

/// <summary>
/// A recipe as the panel sees it: any displayable cube recipe — an NPC shop listing, a
/// compound, a system action, or an exchange — flattened into one shape. The handler
/// decides what reaching it takes; the panel just lays out materials, outputs and facts.
/// </summary>
public sealed record PanelRecipe(
    long Id, string Kind, string Name, string Icon, string? Requirement,
    IReadOnlyList<PanelAmount> Materials, IReadOnlyList<PanelRecipeOutput> Products,
    IReadOnlyList<PanelStat> Facts, IReadOnlyList<PanelRun> Description);

/// <summary>The recipe browser: everything displayable, with the kinds for the filter.</summary>
public sealed record PanelRecipeBook(IReadOnlyList<PanelRecipe> Recipes, IReadOnlyList<PanelOption> Kinds);

/// <summary>One item's crafting view: what crafts THIS item, and what it crafts into.</summary>
public sealed record PanelItemCrafting(IReadOnlyList<PanelRecipe> From, IReadOnlyList<PanelRecipe> Into);

/// <summary>A class (a career), reduced to the row and its skill-tree count.</summary>
public sealed record PanelClassSummary(long Id, string Name, string Icon, int Rank, long ParentId, int Skills);

/// <summary>A skill, reduced to what browsing a tree shows.</summary>
public sealed record PanelSkillSummary(long Id, string Name, string Icon, int MaxLevel, bool Passive);

/// <summary>One cell of a class's skill tree, placed exactly where the game puts it.</summary>
public sealed record PanelSkillCell(int Row, int Col, PanelSkillSummary Skill);
