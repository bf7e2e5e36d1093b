/*
 * Three map kinds, valued 0 to 2 in declaration order.
 */
namespace LansaNix.Server.Maps
{
    public enum RuntimeMapKind
    {
        PublicLine,
        PrivateInstance,
        Event
    }
}
