namespace LansaNix.Server.Game;

/// <summary>
/// The bag tabs an item sits in (InvItem.Pack, ItemConfig _iBagTab): ordinary items 1, equipment
/// 2, cards 3, totems 4 and emblems 5.
/// </summary>
internal static class ItemPack
{
    internal const int FirstClass = 1;
    internal const int CoreEquipment = 2;
    internal const int Card = 3;
    internal const int Totem = 4;
    internal const int Emblem = 5;
}
