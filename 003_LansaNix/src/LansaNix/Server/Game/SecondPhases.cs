namespace LansaNix.Server.Game;

/// <summary>Spreads periodic session work across the 200 ms tick grid.</summary>
/// <remarks>
/// New round seconds still discover every session after at most
/// <see cref="Count" /> ticks, while each session has a stable phase derived
/// from its role id. This bounds packet construction work per fixed step.
/// </remarks>
internal sealed class SecondPhases
{
    public const int Count = 20;
    private readonly bool[] _due = new bool[Count];
    private long _lastSlot = -1;

    /// <summary>Returns the phases due at <paramref name="now" />, or <c>null</c>.</summary>
    public bool[]? Due(TimeSpan now)
    {
        // The slot counts whole 200 ms ticks since the zero point, so two calls inside one tick
        // share a slot and the second returns null.
        var slot = (long)(now.TotalMilliseconds / GameLoop.TickInterval.TotalMilliseconds);
        if (slot == _lastSlot)
            return null;
        // The same array is reused and returned, so a caller must finish reading it before the
        // next call.
        Array.Clear(_due);
        // After a stall, catch up at most Count slots so each phase is due
        // once rather than once per missed slot.
        var first = _lastSlot < 0 ? slot - (Count - 1) : Math.Max(_lastSlot + 1, slot - (Count - 1));
        for (var s = first; s <= slot; s++)
            _due[(int)((s % Count + Count) % Count)] = true;
        _lastSlot = slot;
        return _due;
    }

    /// <summary>Stable 0–19 phase for a session — independent of login order.</summary>
    public static int PhaseOf(GameSession session) =>
        (int)((ulong)(session.Role?.Id ?? 0) % Count);
}
