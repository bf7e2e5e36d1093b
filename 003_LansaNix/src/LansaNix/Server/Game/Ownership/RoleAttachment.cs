namespace LansaNix.Server.Game.Ownership;

/// <summary>
/// The single answer to "is this role in someone's hands" — every gate that
/// asks answers here.
/// Attached means a session, an owner, or a lease says so. Detaching counts,
/// because cleanup has not finished. Loading does not: its owner exists
/// precisely so that a conflicting detach can cancel it.
/// </summary>
public static class RoleAttachment
{
    /// <summary>
    /// Detached, Loading and Deleted owners do not count as attached, but a lease or a detach in progress
    /// still counts in any state.
    /// </summary>
    public static bool IsAttached(OwnerRegistry owners, SessionRegistry sessions, long roleId)
    {
        var cached = owners.Cached(roleId);
        if (cached is { State: not (RoleOwnerState.Detached or RoleOwnerState.Loading or RoleOwnerState.Deleted) } ||
            cached?.Attachment != null || cached?.Detaching != null)
            return true;
        // Without a cached owner, every live session is scanned through its role, owner and lease.
        return sessions.All().Any(s =>
            s.Role?.Id == roleId || s.Owner?.RoleId == roleId ||
            s.Attachment?.RoleId == roleId);
    }
}
