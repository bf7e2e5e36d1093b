/*
 * Immutable records for map details: a monster's experience rows and taken element factors, plus
 * each NPC's identity, functions, shop and count.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelMonsterCombat(IReadOnlyList<PanelExpRow> Exp,
    IReadOnlyList<PanelElementFactor> Taken);

public sealed record PanelMapNpc(long NpcId, string Name, string Title, string Icon, IReadOnlyList<string> Functions,
    long ShopId, int Count);
