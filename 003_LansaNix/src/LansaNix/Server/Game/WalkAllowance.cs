namespace LansaNix.Server.Game;

/// <summary>
/// The distance the server will hold a session moving. The client walks however it likes,
/// and without a bound an edited one walks wherever it pleases, so the server refuses or
/// shortens a move that covers more ground than the session's own pace allows, with a
/// tolerance on top.
/// </summary>
internal sealed class WalkAllowance
{
    /// <summary>The factor applied to the session's pace when banking ground.</summary>
    internal const double Tolerance = 1.5;

    /// <summary>
    /// How much movement the session may bank without being held to its pace: it can walk
    /// flat out for this long and be refused from then on.
    /// </summary>
    internal const double CapSeconds = 5;

    /// <summary>
    /// A floor on the allowance, added on top of what the pace gives.
    /// </summary>
    internal const double FloorMetres = 1.5;

    /// <summary>
    /// What the session could cover next, in metres: the time since the move before it times
    /// its pace, on top of whatever it had banked, up to the cap.
    /// </summary>
    internal double Available(DateTime now, double metresPerSecond)
    {
        // For example, at 4 m/s the bank tops out at 4 × 1.5 × 5 + 1.5 = 31.5 m.
        Refill(now, metresPerSecond);
        return _metres;
    }

    /// <summary>Whether the bank covers covering that ground, taking it off it if so.</summary>
    internal bool TrySpend(DateTime now, double metresPerSecond, double metres)
    {
        Refill(now, metresPerSecond);
        // The 0.001 m slack absorbs rounding in the distance sums.
        if (metres > _metres + 0.001)
            return false;
        // The bank is floored at zero because a negative value means "never answered" and would
        // refill it in full.
        _metres = Math.Max(0, _metres - metres);
        return true;
    }

    /// <summary>
    /// Takes ground off the bank without checking there was any, flooring it at zero.
    /// </summary>
    internal void Drain(DateTime now, double metresPerSecond, double metres)
    {
        Refill(now, metresPerSecond);
        // The floor matters here too: without it a large drain would leave the bank negative and
        // earn a full refill next time.
        _metres = Math.Max(0, _metres - metres);
    }

    /// <summary>
    /// Caps the bank at what the given walking time allows and keeps it from growing until the
    /// hold ends. A later end extends the hold; an earlier one leaves it.
    /// </summary>
    internal void Hold(DateTime now, DateTime until, double metresPerSecond, double walkingSeconds)
    {
        Refill(now, metresPerSecond);
        // For example, at 4 m/s with 2 s of walking the bank is cut to at most 4 × 1.5 × 2 + 1.5 =
        // 13.5 m. Negative walking time leaves just the 1.5 m floor.
        _metres = Math.Min(_metres, metresPerSecond * Tolerance * Math.Max(0, walkingSeconds) + FloorMetres);
        // The hold end only ever moves later.
        if (until > _heldUntil)
            _heldUntil = until;
    }

    /// <summary>
    /// Ends a hold early.
    /// </summary>
    internal void Release(DateTime now)
    {
        // The hold end only ever moves earlier, and never before now.
        if (_heldUntil > now)
            _heldUntil = now;
    }

    private void Refill(DateTime now, double metresPerSecond)
    {
        double cap = metresPerSecond * Tolerance * CapSeconds + FloorMetres;
        // A negative bank only ever means "not yet answered".
        if (_metres < 0)
        {
            // The first answer credits the full bank at once.
            _metres = cap;
            _since = now;
            return;
        }
        // Growth counts from the later of the last answer and the hold's end. For example, last
        // answer at 0 s, held until 3 s, now 5 s: 2 s × 4 m/s × 1.5 = 12 m is credited.
        DateTime from = _since > _heldUntil ? _since : _heldUntil;
        if (now > from)
            _metres = Math.Min(cap, _metres + (now - from).TotalSeconds * metresPerSecond * Tolerance);
        // The mark never moves back, so an earlier clock reading cannot credit the same time
        // twice.
        if (now > _since)
            _since = now;
    }

    /// <summary>The walk the client is owed, banked since the last answered move; negative until the first answer.</summary>
    private double _metres = -1;

    /// <summary>The last answered move, which what the client is owed is counted from.</summary>
    private DateTime _since;

    /// <summary>Until when the bank does not grow.</summary>
    private DateTime _heldUntil;
}
