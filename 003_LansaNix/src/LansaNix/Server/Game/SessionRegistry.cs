using Velrozo.Proto;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>
/// Indexes the live game sessions so a presence broadcast or a gameplay effect
/// can reach sessions other than the caller's. The packet router alone can only
/// answer a client about itself; this is what lets the server tell one player
/// that another moved, and what lets one cast reach more than its caster.
/// </summary>
/// <remarks>
/// Two indexes, because their keys mean different things. An account answers
/// "which connection currently holds this login". A role id answers "where is
/// this player", which is what a cast's target names and what a blink's arrival
/// announcement names.
///
/// The indexes are guarded by one lock; readers of <see cref="All" /> and
/// <see cref="Contains" /> use a snapshot published after every change.
/// </remarks>
public sealed class SessionRegistry
{
    private readonly ILogger<SessionRegistry> _log;
    private readonly OwnerRegistry? _owners;
    private readonly RoleHandover? _handover;

    // Disconnect reason the client treats as "logged in elsewhere" before
    // returning to the account screen. It is sent before the old socket is
    // closed so the client still processes it.
    internal const int ReasonKicked = 21;

    private readonly object _sync = new();
    private readonly Dictionary<string, GameSession> _byAccount = new(StringComparer.Ordinal);
    private readonly Dictionary<long, GameSession> _byRole = [];
    private readonly Dictionary<string, long> _generations = new(StringComparer.Ordinal);
    private volatile GameSession[] _snapshot = [];
    private volatile HashSet<GameSession> _members = new(ReferenceEqualityComparer.Instance);

    public SessionRegistry(
        ILogger<SessionRegistry> log,
        OwnerRegistry? owners = null,
        RoleHandover? handover = null)
    {
        _log = log;
        _owners = owners;
        _handover = handover;
        _snapshot = [];
    }

    /// <summary>Test probe for publication ordering; never invoked unless set.</summary>
    internal Action<GameSession>? UnregisteredForTest { get; set; }

    /// <summary>Records the authenticated account and, when asked, registers the session.</summary>
    /// <remarks>
    /// The same connection asking again keeps its place. Only a login that
    /// genuinely changes the account leaves, and only when the earlier
    /// character there has gone: two characters' sessions never share.
    /// </remarks>
    public async Task<bool> SignInAsync(GameSession session, string account, bool register)
    {
        if (session.Account is not null &&
            !string.Equals(session.Account, account, StringComparison.Ordinal))
        {
            if (session.Role is not null)
                return false;
            Unregister(session);
        }

        session.Account = account;
        if (register)
            await RegisterAsync(session);
        return true;
    }

    /// <summary>Enrols a signed-in session so it is part of the world.</summary>
    /// <remarks>
    /// One connection per account. A second <i>session</i> for the same account
    /// — which happens when the client relogs because its own copy was lost,
    /// or simply because a process restarted — must displace the first rather
    /// than sit beside it. Left alone the roster fills with a ghost, so the
    /// player's own character appears twice.
    ///
    /// The displaced connection is closed with a disconnect reason the stock
    /// client already understands as "logged in elsewhere": it returns to the
    /// account scene. Closing the channel here is the hand-off — once nothing
    /// holds that socket, its next send throws and its read loop ends, and
    /// both leave through the same path that runs for a normal logout.
    ///
    /// Closing it is also what keeps the two copies' numbers coherent. Were the
    /// old connection simply forgotten while its socket stayed open, both
    /// would share one account row and one character row.
    /// </remarks>
    public async Task RegisterAsync(GameSession session)
    {
        _owners?.AssertLoop();
        session.Owners = _owners;
        GameSession? previous;
        Task? roleTransfer;
        lock (_sync)
        {
            _byAccount.TryGetValue(session.Account!, out previous);
            _generations.TryGetValue(session.Account!, out var generation);
            // Each registration for an account gets a higher generation, so IsWinner can reject a
            // session that was replaced and then somehow mapped again; checked makes overflow
            // throw instead of wrapping.
            session.AccountGeneration = checked(generation + 1);
            _generations[session.Account!] = session.AccountGeneration;
            _byAccount[session.Account!] = session;
            session.Registry = this;
            if (session.Role is { } role)
                _byRole[role.Id] = session;
            // Publish the session only after every index contains it. A
            // world-tick scheduler reads this snapshot without holding
            // this registry's lock, so it must never observe a session whose
            // role lookup or account generation is still unpublished.
            Publish();
        }

        // Re-registering the same connection, or a first login, has nothing to displace.
        if (previous is null || ReferenceEquals(previous, session))
            return;
        // The new session is already current. Its predecessor fence waits for
        // the old session's own fence and for the role handover to finish.
        roleTransfer = _handover?.Begin(previous) ?? Task.CompletedTask;
        // A transfer or fence still running means two sessions for one account overlap, which is
        // counted as a handover conflict.
        if (!roleTransfer.IsCompleted ||
            !previous.PredecessorFence.IsCompleted)
            if (_owners is not null) _owners.HandoverConflicts++;
        // Fences chain, so the newest session waits for every earlier predecessor and its role
        // handover, not only the latest.
        session.PredecessorFence = Task.WhenAll(
            previous.PredecessorFence,
            roleTransfer);

        _log.LogInformation("{Account} logged in again; closing the older connection {Remote}",
            session.Account, previous.Channel.Remote);

        // The displaced connection did nothing wrong — the player logged in
        // somewhere else — and the reason exists precisely so the stock
        // client shows an accurate message. Sending it must never be the thing that
        // stops the replacement: if it throws, the connection still has to
        // close, or the registry keeps a corpse in the old one's place.
        try { await previous.Channel.SendAsync(GameGateServer.DisconnectClient, new Romsg.DisconnectClientInfo { Reason = ReasonKicked }); }
        catch (Exception ex) { _log.LogWarning(ex, "Optional replacement kick notice failed for {Account}", session.Account); }

        // Closing is attempted even when the notice failed, because the old read loop only ends
        // once its socket is gone.
        try { await previous.Channel.DisposeAsync(); }
        catch (Exception ex) { _log.LogWarning(ex, "Old connection close failed for {Account}; handover remains active", session.Account); }
    }

    /// <summary>Authoritative final validation at the actual commit point.</summary>
    public bool IsWinner(GameSession session)
    {
        _owners?.AssertLoop();
        // Both the mapping and the generation must match; the generation entry always exists once
        // an account has registered.
        lock (_sync) return session.Account is not null &&
            _byAccount.TryGetValue(session.Account, out var current) &&
            ReferenceEquals(current, session) && _generations[session.Account] == session.AccountGeneration;
    }

    /// <summary>Removes a session on disconnect; a no-op for one never signed in.</summary>
    /// <remarks>
    /// Removes only an entry that is still <i>this</i> session. On a re-login the
    /// account already maps to its replacement, and unregistering that here would
    /// evict the live connection rather than the dead one — the exact inverse of
    /// what this method exists for.
    /// </remarks>
    public void Unregister(GameSession session)
    {
        lock (_sync)
        {
            // The account entry is checked first, so a displaced session leaves the role index
            // alone too, since its role entry may already point at the replacement.
            if (session.Account is not null && _byAccount.TryGetValue(session.Account, out var current)
                && ReferenceEquals(current, session))
            {
                _byAccount.Remove(session.Account);
                if (session.Role is { } role && _byRole.TryGetValue(role.Id, out var bound)
                    && ReferenceEquals(bound, session))
                    _byRole.Remove(role.Id);
                // Registry is cleared only for the current holder, which stops RoleBound from
                // re-adding a role for a session that has left.
                session.Registry = null;
                Publish();
                // The probe runs inside the lock after Publish, so a test sees the snapshot
                // already without this session.
                UnregisteredForTest?.Invoke(session);
            }
        }
    }

    /// <summary>Applies a role-id change made after registration.</summary>
    internal void RoleBound(GameSession session, long oldRoleId, long newRoleId)
    {
        lock (_sync)
        {
            // The old role entry is removed only while it still points at this session; a newer
            // session holding that id keeps it.
            if (oldRoleId != 0 && _byRole.TryGetValue(oldRoleId, out var bound)
                && ReferenceEquals(bound, session))
                _byRole.Remove(oldRoleId);
            // A session that is not registered here gains no role entry, so a late bind after
            // Unregister is ignored.
            if (newRoleId != 0 && ReferenceEquals(session.Registry, this))
                _byRole[newRoleId] = session;
        }
    }

    /// <summary>
    /// The live session bound to a character, or <c>null</c>. The id is checked
    /// against the session's current character, so a stale role entry cannot
    /// hand back a connection that has since logged in as someone else.
    /// </summary>
    public GameSession? ByRole(long roleId)
    {
        if (roleId == 0) return null;
        lock (_sync)
            return _byRole.TryGetValue(roleId, out var session)
                && session.Role?.Id == roleId
                    ? session
                    : null;
    }

    /// <summary>Every registered session, including whoever is being asked about.</summary>
    /// <remarks>
    /// The caller's own included deliberately: a player's own position has to
    /// reach their own client, because that is the only channel through which
    /// it learns the server accepted the move. Callers exclude via the channel
    /// comparison each broadcast already does.
    /// </remarks>
    public IReadOnlyList<GameSession> All() => _snapshot;

    public bool Contains(GameSession session) => _members.Contains(session);

    private void Publish()
    {
        // The snapshot comes from the account index only, so a session is listed once however many
        // role ids it has held.
        var unique = _byAccount.Values.ToArray();
        // The set is assigned before the array; a reader needs each field to be consistent on its
        // own, not with the other.
        _members = new HashSet<GameSession>(unique, ReferenceEqualityComparer.Instance);
        _snapshot = unique;
    }
}
