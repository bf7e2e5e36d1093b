/*
 * NPC kinds with explicit values 2, 26 and 28; other numbers have no name.
 */
namespace LansaNix.Server.Maps
{
    public enum WorldNpcKind
    {
        Npc = 2,
        Portal = 26,
        Kafra = 28
    }
}
