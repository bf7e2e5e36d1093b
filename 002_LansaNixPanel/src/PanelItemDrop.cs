/*
 * Immutable record of one monster's drop of an item, with its chance and Min-to-Max quantity.
 */
namespace LansaNix.Panel;

public sealed record PanelItemDrop(long MonsterId, string Monster, int Level, string Rank, double Chance,
    int Min, int Max, string Kind, string Icon = "", long ItemId = 0);
