namespace LansaNix.Server.Game.Ownership;

/// <summary>
/// Collects role-destroyed notices under ownership revalidation and sends at
/// most one copy per exact session generation. A session reconnect or later
/// role rebinding cannot retarget an already queued destruction.
/// </summary>
internal sealed class OwnerNotices : IDisposable
{
    private readonly OwnerContext _context;
    private readonly List<Func<Task>> _notices = new();

    internal OwnerNotices(OwnerContext context)
    {
        context.Registry.AssertCurrent(context);
        // At most one capture per context; a second would split notices across two lists.
        if (context.Notices != null)
        {
            throw new InvalidOperationException("Owner notices already captured.");
        }
        _context = context;
        context.Notices = this;
    }

    internal void Add(GameSession session, Func<Task> send)
    {
        _context.Registry.AssertCurrent(_context);
        // The role and attachment lease are snapshotted now. The notice sends only if both are
        // unchanged and the lease is not cancelled, so a reconnect drops it.
        var role = session.Role;
        var lease = session.Attachment;
        _notices.Add(() =>
        {
            return ReferenceEquals(session.Role, role) &&
                ReferenceEquals(session.Attachment, lease) &&
                lease?.Cancelled != true ? send() : Task.CompletedTask;
        });
    }

    public void Dispose()
    {
        _context.Registry.AssertCurrent(_context);
        // Disposal uninstalls only this capture, so a different one installed later is left alone.
        if (ReferenceEquals(_context.Notices, this))
        {
            _context.Notices = null;
        }
    }

    /// <remarks>
    /// The capture must be disposed before transport; this refuses to run
    /// while it is still installed on the context.
    /// </remarks>
    internal async Task FlushAsync(
        Func<Func<Task>, Task> dispatch = null)
    {
        if (ReferenceEquals(_context.Notices, this))
        {
            throw new InvalidOperationException(
                "Release notice capture before transport.");
        }
        // All notices are dispatched concurrently. If one faults, the list is not cleared and a
        // second flush would resend them.
        await Task.WhenAll(
            _notices.Select(notice => dispatch == null ? notice() : dispatch(notice)).ToArray());
        _notices.Clear();
    }
}
