/*
 * Bundles one page of monster summaries with the total count, paging values, and element, race and
 * size options.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelMonsterPage(
    IReadOnlyList<PanelMonsterSummary> Monsters,
    int Total,
    int Page,
    int PageSize,
    IReadOnlyList<PanelOption> Elements,
    IReadOnlyList<PanelOption> Races,
    IReadOnlyList<PanelOption> Sizes);
