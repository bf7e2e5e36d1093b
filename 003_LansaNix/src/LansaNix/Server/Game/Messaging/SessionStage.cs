/*
 * Three session stages, valued 0, 1 and 2 in declaration order.
 */
namespace LansaNix.Server.Game.Messaging
{
    public enum SessionStage
    {
        Connected,
        RoleScreen,
        World,
    }
}
