/*
 * Holds the set of visited map ids for a role.
 */
namespace LansaNix.Server.Game;

public sealed class WorldRoleState
{
    public HashSet<long> VisitedMaps { get; set; } = new();
}
