namespace LansaNix.Server.Game.Messaging;

/// <summary>The stage a session has reached, for admitting early-phase messages.</summary>
public static class SessionStages
{
    /// <summary>
    /// The stage follows from what is bound: no account means Connected, an account without a role
    /// means RoleScreen.
    /// </summary>
    public static SessionStage Of(GameSession session) =>
        session.Account is null ? SessionStage.Connected
        : session.Role is null ? SessionStage.RoleScreen
        : SessionStage.World;
}
