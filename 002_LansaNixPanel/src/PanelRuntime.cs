/*
 * Immutable records that carry character panel data, with equipped entries and bags built from the
 * same held-item record.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelCurrency(long ItemId, string Name, string Icon, long Amount);
public sealed record PanelHeldItem(long Instance, long ItemId, string Name, string Icon, int Quality, int Count, bool Locked, bool Bound);
/// <summary>
/// Wraps a held item with its grid and slot position, upgrade levels and a list of enchantment
/// stats.
/// </summary>
public sealed record PanelEquipped(int Grid, string Slot, PanelHeldItem Item, int Strengthen, int Refine, IReadOnlyList<PanelStat> Enchantments);
/// <summary>
/// Groups held items under one pack number and name.
/// </summary>
public sealed record PanelBag(int Pack, string Name, IReadOnlyList<PanelHeldItem> Items);
public sealed record PanelSkill(long Id, string Name, string Icon, int Level);
/// <summary>One page of the character's mail box; the client pages with <see cref="Total"/> / <see cref="PageSize"/>.</summary>
public sealed record PanelMailPage(long CharacterId, string Character, IReadOnlyList<PanelLetter> Mails, int Total,
    int Page, int PageSize, bool Readable);
