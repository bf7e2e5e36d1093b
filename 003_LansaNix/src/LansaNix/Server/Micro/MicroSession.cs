/*
 * Holds the state one Micro gate connection carries across frames, and counts over-budget refusals
 * in fixed windows to decide when a signed-in client should be cut off.
 */
using System.Collections.Immutable;
using LansaNix.Server.Game;
using LansaNix.Server.Net;

namespace LansaNix.Server.Micro;

/// <summary>Per-connection state on the Micro gate: the handshake token, the signed-in account and the request budgets.</summary>
public sealed class MicroSession
{
    internal const int MaxRefusedFrames = 1000;
    internal const long RefusalWindowMs = 10000L;
    private long _refusalWindowStart;
    private int _refusedInWindow;

    public MicroSession(VelrozoChannel channel, long id)
    {
        Channel = channel;
        Id = id;
    }

    public VelrozoChannel Channel { get; }

    public long Id { get; }

    public long HandshakeToken { get; set; }

    /// <summary>The signed-in account, or null before signing in.</summary>
    public string? Account { get; internal set; }

    internal bool RefusalLogged { get; set; }

    internal RateBucket? BudgetBeforeSignIn { get; set; }

    internal RateBucket? Budget { get; set; }

    /// <summary>
    /// Counts one refusal in a fixed window that restarts once RefusalWindowMs has elapsed since
    /// its start. For example, the 1001st refusal within 10000 ms returns true, while after a 10 s
    /// gap the count starts again at 1.
    /// </summary>
    internal bool RefusedTooOften(long nowMs)
    {
        if (nowMs - _refusalWindowStart >= RefusalWindowMs)
        {
            _refusalWindowStart = nowMs;
            _refusedInWindow = 0;
        }
        var num = _refusedInWindow + 1;
        _refusedInWindow = num;
        return num > MaxRefusedFrames;
    }

    internal bool OverBudgetLogged { get; set; }

    internal bool UnknownIndexLogged { get; set; }
}
